/*
 * Draws a simple 2D line chart from a GrafikTanimi onto any Graphics surface, and offers it both
 * as a WinForms control and as PNG bytes. Ciz collects every series point and label to find the
 * data ranges. Sinirla turns each range into a padded Eksen, and Isaretler picks tick values from
 * that axis. Local mapping functions then convert data values to pixels inside the plot rectangle.
 * GrafikPanel keeps one chart and redraws it on each paint. Its context menu copies the chart to
 * the clipboard or saves it as a PNG, and both render into a fresh bitmap through the same Ciz
 * call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Araclar;
using QuadeLin.Ortak;

namespace BrireVio.AracEkranlari;

/// <summary>Sade 2B çizgi grafiği çizici — GrafikTanimi.</summary>
internal static class GrafikCizici
{
    /// <summary>
    /// Eight colors; a series or label color index picks from them through Renk and wraps around.
    /// </summary>
    static readonly Color[] Palet =
    {
        Color.FromArgb(31, 119, 180), Color.FromArgb(214, 39, 40), Color.FromArgb(44, 160, 44),
        Color.FromArgb(255, 127, 14), Color.FromArgb(110, 110, 110), Color.FromArgb(148, 103, 189),
        Color.FromArgb(23, 190, 207), Color.FromArgb(188, 189, 34),
    };

    /// <summary>
    /// The double modulo keeps negative indices inside the array: i = -1 gives ((-1 % 8) + 8) % 8 =
    /// 7, the last color, and i = 9 gives 1.
    /// </summary>
    static Color Renk(int i) => Palet[((i % Palet.Length) + Palet.Length) % Palet.Length];

    /// <summary>
    /// Splits the range into about hedef parts and rounds the raw step to 1, 2, 5 or 10 times a
    /// power of ten. For example, range 37 with target 8 gives ham 4.625, taban 1 and r 4.625, so
    /// the step is 5. A non-positive range returns 1 so callers never divide by zero.
    /// </summary>
    static double GuzelAdim(double aralik, int hedef)
    {
        if (aralik <= 0) return 1;
        double ham = aralik / hedef;
        double taban = Math.Pow(10, Math.Floor(Math.Log10(ham)));
        double r = ham / taban;
        double adim = r < 1.5 ? 1 : r < 3 ? 2 : r < 7 ? 5 : 10;
        return adim * taban;
    }

    /// <summary>
    /// Values within 1e-12 of zero print as "0", which hides floating-point residue on ticks near
    /// zero. Magnitudes of at least 100000 or below 0.001 use scientific notation, and all others
    /// show up to four decimals, both in OrtakDil.Kultur.
    /// </summary>
    static string Sayi(double v)
    {
        if (Math.Abs(v) < 1e-12) return "0";
        if (Math.Abs(v) >= 100000 || Math.Abs(v) < 0.001)
            return v.ToString("0.##E+0", OrtakDil.Kultur);
        return v.ToString("0.####", OrtakDil.Kultur);
    }

    /// <summary>Grafiği bir Graphics yüzeyine çizer (ekranda veya PNG bitmap'te).</summary>
    public static void Ciz(Graphics g, Rectangle alan, GrafikTanimi t)
    {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        g.Clear(Color.White);
        using var fBaslik = new Font("Segoe UI", 10, FontStyle.Bold);
        using var fEksen = new Font("Segoe UI", 8.5f);
        using var yaziFircasi = new SolidBrush(Color.FromArgb(40, 40, 40));
        using var izgara = new Pen(Color.FromArgb(225, 225, 225));
        using var eksen = new Pen(Color.FromArgb(120, 120, 120));

        // The margins leave room for the Y tick labels (64 px left), the title (30 px top) and the
        // X ticks plus X label (48 px bottom). The 40 px minimum keeps the plot drawable on very
        // small areas.
        const int solY = 64, ustY = 30, sagY = 16, altY = 48;
        var plot = new Rectangle(alan.Left + solY, alan.Top + ustY,
            Math.Max(40, alan.Width - solY - sagY), Math.Max(40, alan.Height - ustY - altY));
        g.DrawString(t.Baslik, fBaslik, yaziFircasi, alan.Left + solY, alan.Top + 5);

        // Veri aralıkları
        var tumX = new List<double>();
        var tumY = new List<double>();
        foreach (var s in t.Seriler)
            foreach (var (x, y) in s.Noktalar) { tumX.Add(x); tumY.Add(y); }
        foreach (var e in t.Etiketler) { tumX.Add(e.X); tumY.Add(e.Y); }
        // On log axes, non-positive values are dropped before the ranges are found, since log10 is
        // undefined there. An empty result ends in the "no data" frame, and this early return is
        // what keeps Sinirla from ever receiving an empty list.
        if (t.XLog) tumX = tumX.Where(v => v > 0).ToList();
        if (t.YLog) tumY = tumY.Where(v => v > 0).ToList();
        if (tumX.Count == 0 || tumY.Count == 0)
        {
            g.DrawRectangle(eksen, plot);
            g.DrawString(D.T("Veri yok", "No data"), fEksen, yaziFircasi, plot.Left + 10, plot.Top + 10);
            return;
        }
        var ex = Sinirla(tumX, t.XLog, t.XTers);
        var ey = Sinirla(tumY, t.YLog, t.YTers);

        // Eşit ölçek: lineer eksenlerde birim uzunluklar eşit olsun diye plot alanı düzeltilir.
        if (t.EsitOlcek && !t.XLog && !t.YLog)
        {
            double dx = ex.Max - ex.Min, dy = ey.Max - ey.Min;
            if (dx > 0 && dy > 0)
            {
                double ol = Math.Min(plot.Width / dx, plot.Height / dy);
                int nw = (int)(dx * ol), nh = (int)(dy * ol);
                plot = new Rectangle(plot.Left, plot.Top, Math.Max(40, nw), Math.Max(40, nh));
            }
        }

        // Maps a value by its fraction along the axis in transformed (linear or log10) space. A
        // zero-width axis puts every value at the center, and a reversed axis flips the fraction.
        // These functions read plot when called, so they see the equal-scale size set above.
        float mX(double deger)
        {
            double u = ex.Doniustur(deger), mn = ex.Doniustur(ex.Min), mx = ex.Doniustur(ex.Max);
            double f = (mx - mn) == 0 ? 0.5 : (u - mn) / (mx - mn);
            if (ex.Ters) f = 1 - f;
            return (float)(plot.Left + f * plot.Width);
        }
        float mY(double deger)
        {
            double u = ey.Doniustur(deger), mn = ey.Doniustur(ey.Min), mx = ey.Doniustur(ey.Max);
            double f = (mx - mn) == 0 ? 0.5 : (u - mn) / (mx - mn);
            // Screen y grows downward, so a normal Y axis is the one that flips; a reversed Y axis
            // leaves the fraction as it is.
            if (!ey.Ters) f = 1 - f;
            return (float)(plot.Top + f * plot.Height);
        }

        // Izgara ve eksen işaretçileri
        var xIsaret = Isaretler(ex);
        var yIsaret = Isaretler(ey);
        using var fmt = new StringFormat { Alignment = StringAlignment.Center };
        foreach (var deger in xIsaret)
        {
            float px = mX(deger);
            // A tolerance of 1 px lets ticks that fall on an edge, after rounding, still be drawn.
            if (px < plot.Left - 1 || px > plot.Right + 1) continue;
            g.DrawLine(izgara, px, plot.Top, px, plot.Bottom);
            g.DrawString(Sayi(deger), fEksen, yaziFircasi, px, plot.Bottom + 3, fmt);
        }
        using var fmtSol = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
        foreach (var deger in yIsaret)
        {
            float py = mY(deger);
            if (py < plot.Top - 1 || py > plot.Bottom + 1) continue;
            g.DrawLine(izgara, plot.Left, py, plot.Right, py);
            g.DrawString(Sayi(deger), fEksen, yaziFircasi, plot.Left - 4, py, fmtSol);
        }
        g.DrawRectangle(eksen, plot);
        g.DrawString(t.XEtiket, fEksen, yaziFircasi, plot.Left + plot.Width / 2f, plot.Bottom + 24, fmt);
        // Y etiketi (dikey)
        var st = g.Save();
        g.TranslateTransform(alan.Left + 12, plot.Top + plot.Height / 2f);
        g.RotateTransform(-90);
        g.DrawString(t.YEtiket, fEksen, yaziFircasi, 0, 0, fmt);
        g.Restore(st);

        // Çizim alanı — dışarı taşan çizgileri kırp
        g.SetClip(plot);
        // Seriler
        foreach (var s in t.Seriler)
        {
            var renk = Renk(s.Renk);
            // Each point is filtered with the same log rule used for the ranges; that rule was
            // applied to the combined lists, not to each series.
            var noktalar = s.Noktalar
                .Where(p => (!t.XLog || p.X > 0) && (!t.YLog || p.Y > 0))
                .Select(p => new PointF(mX(p.X), mY(p.Y))).ToArray();
            if (noktalar.Length == 0) continue;
            // Cizgi, CizgiNokta and Kesikli draw a polyline, which needs at least two points.
            // Nokta and CizgiNokta draw 7 px dots. A lone point is drawn as a dot whatever the
            // style, so it does not vanish.
            bool cizgi = s.Stil is SeriStili.Cizgi or SeriStili.CizgiNokta or SeriStili.Kesikli;
            bool isaret = s.Stil is SeriStili.Nokta or SeriStili.CizgiNokta;
            if (cizgi && noktalar.Length >= 2)
            {
                using var kalem = new Pen(renk, s.Stil == SeriStili.Kesikli ? 1.4f : 2f);
                if (s.Stil == SeriStili.Kesikli) kalem.DashStyle = DashStyle.Dash;
                g.DrawLines(kalem, noktalar);
            }
            if (isaret || noktalar.Length == 1)
            {
                using var f = new SolidBrush(renk);
                foreach (var p in noktalar) g.FillEllipse(f, p.X - 3.5f, p.Y - 3.5f, 7f, 7f);
            }
        }
        // Etiketler
        foreach (var et in t.Etiketler)
        {
            // A label goes to the right of and above its point. It is pulled left to stay within
            // the plot's right edge and pushed down to stay below its top, over a semi-transparent
            // white box.
            if (t.XLog && et.X <= 0 || t.YLog && et.Y <= 0) continue;
            float px = mX(et.X), py = mY(et.Y);
            var olcu = g.MeasureString(et.Metin, fEksen);
            var x0 = Math.Min(px + 6, plot.Right - olcu.Width - 2);
            var y0 = Math.Max(plot.Top + 2, py - olcu.Height - 4);
            using var arka = new SolidBrush(Color.FromArgb(215, 255, 255, 255));
            g.FillRectangle(arka, x0 - 1, y0, olcu.Width, olcu.Height);
            using var f = new SolidBrush(Renk(et.Renk));
            g.DrawString(et.Metin, fEksen, f, x0, y0);
        }
        g.ResetClip();
        // Lejant (sadece adlı seriler)
        var lejant = t.Seriler.Where(s => s.Ad.Length > 0).Take(8).ToList();
        if (lejant.Count > 0)
        {
            float gen = lejant.Max(s => g.MeasureString(s.Ad, fEksen).Width) + 26;
            float yuk = lejant.Count * 15 + 6;
            float lx = plot.Right - gen - 6, ly = plot.Bottom - yuk - 6;
            using var beyaz = new SolidBrush(Color.FromArgb(220, 255, 255, 255));
            g.FillRectangle(beyaz, lx, ly, gen, yuk);
            g.DrawRectangle(izgara, lx, ly, gen, yuk);
            for (int i = 0; i < lejant.Count; i++)
            {
                using var kalem = new Pen(Renk(lejant[i].Renk), 2f);
                if (lejant[i].Stil == SeriStili.Kesikli) kalem.DashStyle = DashStyle.Dash;
                g.DrawLine(kalem, lx + 4, ly + 10 + i * 15, lx + 20, ly + 10 + i * 15);
                g.DrawString(lejant[i].Ad, fEksen, yaziFircasi, lx + 22, ly + 3 + i * 15);
            }
        }
    }

    /// <summary>
    /// Min and Max are in data units. Doniustur clamps values to at least 1e-12 before log10, so
    /// zero or negative input gives -12 instead of an infinity or NaN.
    /// </summary>
    sealed class Eksen
    {
        public double Min, Max;
        public bool Log, Ters;
        public double Doniustur(double v) => Log ? Math.Log10(Math.Max(v, 1e-12)) : v;
    }

    /// <summary>
    /// Precondition: v is non-empty, because Min and Max throw on an empty list. A log axis widens
    /// to whole decades: 3..450 becomes 1..1000, and 100..100 becomes 100..1000. A linear axis
    /// widens a near-zero width (relative to the values' magnitude) by ±1, or more for very large
    /// values, then snaps to step multiples.
    /// </summary>
    static Eksen Sinirla(List<double> v, bool log, bool ters)
    {
        double amin = v.Min(), amax = v.Max();
        var e = new Eksen { Log = log, Ters = ters };
        if (log)
        {
            e.Min = Math.Pow(10, Math.Floor(Math.Log10(amin)));
            e.Max = Math.Pow(10, Math.Ceiling(Math.Log10(amax)));
            if (e.Max <= e.Min) e.Max = e.Min * 10;
        }
        else
        {
            double pay = 1e-12 * Math.Max(1, Math.Max(Math.Abs(amin), Math.Abs(amax)));
            if (amax - amin < pay) { amin -= Math.Max(1, pay); amax += Math.Max(1, pay); }
            // Ends are snapped outward to step multiples: 3..47 has width 44, the step is 5, and
            // the axis becomes 0..50.
            double adim = GuzelAdim(amax - amin, 8);
            e.Min = Math.Floor(amin / adim) * adim;
            e.Max = Math.Ceiling(amax / adim) * adim;
        }
        return e;
    }

    /// <summary>
    /// A log axis marks each decade. When that gives fewer than three marks, 2x and 5x marks below
    /// Max are appended, so 1..10 yields 1, 10, 2, 5 (unsorted, which drawing does not mind). A
    /// linear axis recomputes the step from the padded width. Rounding each value to a step
    /// multiple removes drift from repeated addition, and the small epsilon keeps the last tick.
    /// </summary>
    static List<double> Isaretler(Eksen e)
    {
        var l = new List<double>();
        if (e.Log)
        {
            for (double d = e.Min; d <= e.Max * 1.0001; d *= 10) l.Add(d);
            // seyrek kalırsa ara işaretler
            if (l.Count < 3)
                for (double d = e.Min; d <= e.Max * 1.0001; d *= 10)
                    foreach (var k in new[] { 2, 5 })
                        if (d * k < e.Max) l.Add(d * k);
        }
        else
        {
            double adim = GuzelAdim(e.Max - e.Min, 8);
            for (double d = e.Min; d <= e.Max + adim * 1e-6; d += adim) l.Add(Math.Round(d / adim) * adim);
        }
        return l;
    }

    /// <summary>Grafiği PNG bayt dizisi olarak üretir (rapora gömmek için). Hata halinde null.</summary>
    public static (byte[] Png, int Genislik, int Yukseklik)? Png(GrafikTanimi t, int w = 1100, int h = 720)
    {
        try
        {
            if (t.EsitOlcek) h = 900; // eşit ölçekte dikey uzun — PNG da aynı oran
            using var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp)) Ciz(g, new Rectangle(0, 0, w, h), t);
            using var ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return (ms.ToArray(), w, h);
        }
        catch { return null; }
    }
}

/// <summary>Grafik gösteren kontrol; sağ tık ile "resmi kopyala" / "PNG olarak kaydet".</summary>
internal sealed class GrafikPanel : Control
{
    /// <summary>
    /// While this is null the panel paints plain white; set it through Grafik so that a repaint is
    /// requested.
    /// </summary>
    GrafikTanimi? _grafik;

    public GrafikPanel()
    {
        // The layout depends on the control size, so every resize triggers a full repaint, and
        // double buffering avoids flicker.
        DoubleBuffered = true;
        ResizeRedraw = true;
        BackColor = Color.White;
        var menu = new ContextMenuStrip();
        var kopyala = new ToolStripMenuItem(D.T("Resmi kopyala", "Copy image"));
        kopyala.Click += (_, _) =>
        {
            if (_grafik == null) return;
            try
            {
                // The clipboard image uses the same size rule as Png's defaults: 1100 wide, and
                // 900 or 720 high.
                using var bmp = new Bitmap(1100, _grafik.EsitOlcek ? 900 : 720);
                using (var g = Graphics.FromImage(bmp))
                    GrafikCizici.Ciz(g, new Rectangle(0, 0, bmp.Width, bmp.Height), _grafik);
                Clipboard.SetImage(bmp);
            }
            catch (Exception ex) { Mesaj.Show(ex.Message); }
        };
        var kaydet = new ToolStripMenuItem(D.T("PNG olarak kaydet...", "Save as PNG..."));
        kaydet.Click += (_, _) =>
        {
            if (_grafik == null) return;
            using var sfd = new SaveFileDialog() { Filter = "PNG (*.png)|*.png", FileName = "grafik.png" };
            // If Png returns null, nothing is written and no message is shown.
            if (sfd.ShowDialog(this) != DialogResult.OK) return;
            var png = GrafikCizici.Png(_grafik);
            if (png != null) File.WriteAllBytes(sfd.FileName, png.Value.Png);
        };
        menu.Items.Add(kopyala);
        menu.Items.Add(kaydet);
        ContextMenuStrip = menu;
    }

    /// <summary>
    /// The context menu built in the constructor is released along with the control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing) ContextMenuStrip?.Dispose();
        base.Dispose(disposing);
    }

    public GrafikTanimi? Grafik { get => _grafik; set { _grafik = value; Invalidate(); } }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        if (_grafik == null) { e.Graphics.Clear(Color.White); return; }
        GrafikCizici.Ciz(e.Graphics, new Rectangle(0, 0, Width, Height), _grafik);
    }
}
