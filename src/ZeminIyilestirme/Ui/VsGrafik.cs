/*
 * Draws a depth-versus-Vs chart as PNG bytes from the rows that VsHedefi.Hesapla returns for the
 * project. Hedefli rows form the plotted lines and target dots, while Hedefsiz rows become grey
 * bands that also break both lines. The current line takes each row's Vs from the first soil layer
 * containing its elevation, and the target line uses the row's HedefVsMs. The local XPx and YPx
 * map values to pixels using scales fixed before any drawing starts.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Ui;

/// <summary>Rapor için mevcut Vs profili + hedef Vs grafiği (System.Drawing ile PNG).</summary>
public static class VsGrafik
{
    /// <summary>
    /// Returns null when the calculation did not run, yields no rows, or anything throws while
    /// drawing, so callers must cope with a missing image.
    /// </summary>
    public static byte[]? Png(ProjeModeli p)
    {
        try
        {
            VsHedefi.Sonuc sonuc = VsHedefi.Hesapla(p);
            if (!sonuc.Hesaplandi || sonuc.Satirlar.Count == 0) return null;

            var kapsamIci = sonuc.Satirlar.Where(Satir => Satir.Durum == VsHedefi.SatirDurumu.Hedefli).ToList();
            // The Vs axis gets 15% headroom over the largest target and is never shorter than 100;
            // a largest target of 300 gives 345. With no targeted rows it falls back to 400.
            double xMax = kapsamIci.Count > 0 ? Math.Max(100, kapsamIci.Max(Satir => Satir.HedefVsMs) * 1.15) : 400;
            // The depth axis runs one unit past the deepest row and is at least 2 long.
            double yMax = Math.Max(2, sonuc.Satirlar.Max(Satir => Satir.DerinlikM) + 1);

            // The margins leave a plot area 1500-110-40 = 1350 pixels wide and 1100-70-80 = 950
            // pixels tall.
            const int en = 1500, boy = 1100, solM = 110, sagM = 40, ustM = 70, altM = 80;
            using System.Drawing.Bitmap bmp = new(en, boy);
            using var g = System.Drawing.Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(System.Drawing.Color.White);

            using var tBaslik = new System.Drawing.Font(OrtakDil.Sabit("Geoteknik.Dejavu"), 15, System.Drawing.FontStyle.Bold);
            using var tEksen  = new System.Drawing.Font(OrtakDil.Sabit("Geoteknik.Dejavu"), 11);
            using var tSayi   = new System.Drawing.Font(OrtakDil.Sabit("Geoteknik.Dejavu"), 9.5f);
            using var sYazi   = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(40, 45, 55));
            using var penGrid = new System.Drawing.Pen(System.Drawing.Color.FromArgb(228, 231, 236), 1);
            using var penAxis = new System.Drawing.Pen(System.Drawing.Color.FromArgb(90, 96, 108), 1.6f);

            g.DrawString(OrtakDil.Metin(UiMetinleri.VsGrafikBaslik), tBaslik, sYazi, 110, 18);

            // Grid spacing coarsens for wide ranges; the 1e-9 tolerance keeps a tick that falls
            // exactly on the maximum despite rounding.
            int xAraligi = xMax > 600 ? 100 : 50;
            for (double h = 0; h <= xMax + 1e-9; h += xAraligi)
            {
                g.DrawLine(penGrid, XPx(h), ustM, XPx(h), boy - altM);
                g.DrawString(h.ToString(UiMetinleri.Sys), tSayi, sYazi, XPx(h) - 14, boy - altM + 8);
            }

            int yAraligi = yMax > 24 ? 4 : 2;
            for (double y = 0; y <= yMax + 1e-9; y += yAraligi)
            {
                g.DrawLine(penGrid, solM, YPx(y), en - sagM, YPx(y));
                g.DrawString(y.ToString(UiMetinleri.Sys), tSayi, sYazi, solM - 34, YPx(y) - 9);
            }

            g.DrawLine(penAxis, solM, ustM, solM, boy - altM);
            g.DrawLine(penAxis, solM, boy - altM, en - sagM, boy - altM);
            g.DrawString(OrtakDil.Metin(UiMetinleri.VsAxisX), tEksen, sYazi, en - 130, boy - altM + 32);
            g.DrawString(OrtakDil.Metin(UiMetinleri.VsAxisY), tEksen, sYazi, 20, ustM - 8);

            // Each Hedefsiz row gets a semi-transparent band one unit tall, centred on its depth,
            // across the full plot width.
            using (var s = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(70, 150, 150, 155)))
                foreach (VsHedefi.Satir Satir in sonuc.Satirlar.Where(Satir => Satir.Durum == VsHedefi.SatirDurumu.Hedefsiz))
                {
                    g.FillRectangle(s, solM, YPx(Satir.DerinlikM - 0.5), en - solM - sagM,
                        YPx(Satir.DerinlikM + 0.5) - YPx(Satir.DerinlikM - 0.5));
                    g.DrawString(OrtakDil.Metin(UiMetinleri.VsGevsekAlt), tSayi, sYazi, en - sagM - 130, YPx(Satir.DerinlikM) - 9);
                }

            using var penMevcut = new System.Drawing.Pen(System.Drawing.Color.FromArgb(60, 110, 200), 2.4f)
                { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            using var penHedef = new System.Drawing.Pen(System.Drawing.Color.FromArgb(200, 45, 45), 3.6f);

            // This lambda is only called for Hedefli rows; First throws when no layer contains the
            // elevation, and the outer catch turns that into a null result.
            Cizgi(Satir => p.Zemin.Tabakalar.First(t => t.Icinde(Satir.KotM)).VsMs, penMevcut);
            Cizgi(Satir => Satir.HedefVsMs, penHedef);

            using (var sNokta = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(200, 45, 45)))
                foreach (VsHedefi.Satir Satir in kapsamIci)
                    g.FillEllipse(sNokta, XPx(Satir.HedefVsMs) - 4.5f, YPx(Satir.DerinlikM) - 4.5f, 9, 9);

            // The legend sits inside the plot's top-left corner, with the target entry above the
            // current one.
            int legY = ustM + 6;
            g.DrawLine(penHedef, solM + 16, legY + 9, solM + 66, legY + 9);
            g.DrawString(OrtakDil.Metin(UiMetinleri.VsLegendHedef(sonuc.HedefKatsayisi)), tSayi, sYazi, solM + 74, legY);
            g.DrawLine(penMevcut, solM + 16, legY + 33, solM + 66, legY + 33);
            g.DrawString(OrtakDil.Metin(UiMetinleri.VsLegendMevcut), tSayi, sYazi, solM + 74, legY + 24);

            using var ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();

            // Vs grows rightward from the left margin and depth grows downward from the top
            // margin, so depth 0 is at y=70 and yMax is at y=1020.
            float XPx(double vs) => solM + (float)(vs / xMax * (en - solM - sagM));
            float YPx(double derinlik) => ustM + (float)(derinlik / yMax * (boy - ustM - altM));

            // Walks rows by increasing depth and collects points for consecutive Hedefli rows; any
            // other row flushes the current run. Runs with fewer than two points are dropped,
            // since DrawLines needs at least two.
            void Cizgi(Func<VsHedefi.Satir, double> deger, System.Drawing.Pen kalem)
            {
                var noktalar = new List<System.Drawing.PointF>();
                foreach (VsHedefi.Satir satir in sonuc.Satirlar.OrderBy(Satir => Satir.DerinlikM))
                    if (satir.Durum == VsHedefi.SatirDurumu.Hedefli)
                        noktalar.Add(new System.Drawing.PointF(XPx(deger(satir)), YPx(satir.DerinlikM)));
                    else
                    {
                        if (noktalar.Count >= 2) g.DrawLines(kalem, noktalar.ToArray());
                        noktalar.Clear();
                    }
                // Flushes the run still open after the deepest row.
                if (noktalar.Count >= 2) g.DrawLines(kalem, noktalar.ToArray());
            }
        }
        catch { return null; }
    }
}
