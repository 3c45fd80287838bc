/*
 * Draws a plan of a well group on a custom control and shows the drawdown under the mouse pointer.
 * Goster stores the group definition and optional result, then asks for a repaint. OnPaint fits
 * every point into the client area, storing the offset and scale in kaymaX, kaymaY and birim. It
 * then draws the boundary line, drawdown contours, excavation polygon, lowest control point,
 * wells, north arrow, scale bar and summary text. OnMouseMove reuses that stored transform to map
 * the pointer back to a grid cell, so its readings follow the last paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Hesap;

namespace QuadeLin.Garnerex.Ui;

/// <summary>Kuyu grubu plan tuvali: kazı çokgeni, kuyular, sınır çizgisi ve eş düşüm eğrileri.
/// Fare imleci ızgara üzerinde gezerken o noktadaki düşüm okunur.</summary>
public sealed class PlanKuyuTuvali : Control
{
    private KuyuGrubuTanimi? grup;
    private KuyuGrubuSonucu? sonuc;
    private string imlecBilgi = "";

    // dünya (m) → ekran (px) dönüşümü: son çizimde hesaplanır
    private double kaymaX, kaymaY;
    /// <summary>
    /// Pixels per metre. OnPaint sets this to zero or less when the control is smaller than its
    /// margins, and OnMouseMove then stops.
    /// </summary>
    private double birim = 1.0;

    public PlanKuyuTuvali()
    {
        // Double buffering keeps the control from flickering, since a mouse move can trigger a
        // full repaint. ResizeRedraw repaints on resize so the fit to the new size is recomputed.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                 ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        BackColor = Tema.TuvalZemin;
        Font = Tema.Govde(8.5f);
    }

    /// <summary>Planı gösterir: grup tanımı ve (varsa) hesap sonucu.</summary>
    public void Goster(KuyuGrubuTanimi? tanim, KuyuGrubuSonucu? son)
    {
        grup = tanim;
        sonuc = son;
        // The old pointer reading refers to the previous result's grid, so it is dropped.
        imlecBilgi = "";
        Invalidate();
    }

    /// <summary>Dünya (m) → ekran (px).</summary>
    private PointF Dnk(double dx, double dy) =>
        new((float)(kaymaX + dx * birim), (float)(kaymaY - dy * birim));

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        var s = sonuc;
        if (s is null || !s.Basarili || birim <= 0) return;
        // This is the inverse of Dnk; screen y grows downward, so y is flipped. For example, with
        // kaymaY = 400, birim = 2 and e.Y = 300, y = 50 m.
        double x = (e.X - kaymaX) / birim;
        double y = (kaymaY - e.Y) / birim;
        // Snaps to the nearest grid node. With X0 = 0, Adim = 5 and x = 12.6, i = round(2.52) = 3.
        int i = (int)Math.Round((x - s.X0) / s.Adim);
        int j = (int)Math.Round((y - s.Y0) / s.Adim);
        string yeni;
        if (i < 0 || j < 0 || i >= s.Nx || j >= s.Ny)
            yeni = "";
        else
        {
            // The grid is stored row by row, with Nx values per row.
            double dusum = s.Izgara[j * s.Nx + i];
            string dusumYazi = double.IsNaN(dusum)
                ? la.mz.bv()
                : dusum.ToString(la.mz.bP(), OrtakDil.Kultur) + la.mz.O();
            yeni = OrtakDil.K(la.mz.ED(), new object[] { x, y, dusumYazi });
        }
        // Repaints only when the text changes, not on every pixel of movement.
        if (yeni != imlecBilgi)
        {
            imlecBilgi = yeni;
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs olaylar)
    {
        var g = olaylar.Graphics;
        g.Clear(BackColor);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // With no group, or an empty group and no successful result, only a centred message is
        // drawn.
        if (grup is null || (grup.Kuyular.Count == 0 && grup.KaziCokgeni.Count == 0 && sonuc is not { Basarili: true }))
        {
            TextRenderer.DrawText(g, OrtakDil.C(la.mz.Ed()), Font, ClientRectangle, Tema.SolukMetin,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            return;
        }
        // The fit covers the polygon vertices plus the well positions, taken from a successful
        // result when there is one and otherwise from the definition.
        var noktalar = new List<Nk>(grup.KaziCokgeni);
        noktalar.AddRange(sonuc is { Basarili: true }
            ? sonuc.Kuyular.Select(k => new Nk(k.XM, k.YM))
            : grup.Kuyular.Select(k => new Nk(k.XM, k.YM)));
        if (noktalar.Count == 0) return;

        // When SinirYakinNoktasi returns a point, it joins the fit so the boundary line falls
        // inside the view.
        if (KuyuGrubuCizim.SinirYakinNoktasi(grup, noktalar) is { } sinirNokta)
            noktalar.Add(sinirNokta);

        double minX = noktalar.Min(k => k.X), maxX = noktalar.Max(k => k.X), minY = noktalar.Min(k => k.Y), maxY = noktalar.Max(k => k.Y);
        // The margin on each side is 45% of the larger extent, at least 15 m. An extent of 100 ×
        // 40 m gives o = 45, so the x range becomes 190 m.
        double o = Math.Max(15, Math.Max(maxX - minX, maxY - minY) * 0.45);
        minX -= o; maxX += o; minY -= o; maxY += o;
        if (maxX - minX < 1) { minX -= 10; maxX += 10; } if (maxY - minY < 1) { minY -= 10; maxY += 10; }
        // The margins are 72 px across and 96 px down, with 24 extra for the text lines at the
        // top. Taking the smaller ratio keeps metres equal in both directions.
        birim = Math.Min((Width - 72) / (maxX - minX), (Height - 72 - 24) / (maxY - minY));
        if (birim <= 0) return;
        // Centres the fitted box: minX lands at 36 px plus half the spare width, and maxY lands at
        // 60 px plus half the spare height.
        kaymaX = 36 + (Width - 72 - (maxX - minX) * birim) / 2 - minX * birim;
        kaymaY = 60 + (Height - 72 - 24 + (maxY - minY) * birim) / 2 + minY * birim;
        g.SetClip(new Rectangle(0, 0, Width, Height));
        // Holds the rectangles already used by contour labels, well markers and placed labels.
        // Later labels avoid them, so drawing order sets priority.
        var alanlar = new List<Rectangle>();

        // A SinirTuru of zero means no boundary line is drawn. Besleme draws a solid line in the
        // water colour; other types draw a dashed grey line.
        if (grup.SinirTuru != 0)
        {
            var s1 = Dnk(grup.SinirA.X, grup.SinirA.Y); var s2 = Dnk(grup.SinirB.X, grup.SinirB.Y);
            bool besleme = grup.SinirTuru == SinirTuruPlan.Besleme;
            using Pen sinir = besleme
                ? new Pen(Tema.KesitSu, 4f)
                : new Pen(Color.FromArgb(90, 90, 96), 4f) { DashStyle = DashStyle.Dash };
            g.DrawLine(sinir, s1, s2);
            string sinirAd = OrtakDil.C(besleme ? la.mz.Ee() : la.mz.EE());
            var sinirOlcu = TextRenderer.MeasureText(sinirAd, Font);
            PointF? et = null;
            // Samples 61 points along the segment and keeps the highest one on screen that lies
            // within the margins. On ties the earlier sample wins.
            for (int i = 0; i <= 60; i++)
            {
                var p = new PointF(s1.X + (s2.X - s1.X) * i / 60f, s1.Y + (s2.Y - s1.Y) * i / 60f);
                if (p.X < 10 || p.X > Width - 10 || p.Y < 60 || p.Y > Height - 30) continue;
                if (et is not null && p.Y >= et.Value.Y) continue; et = p;
            }
            if (et is not null)
            {
                // On the right half of the control the label goes to the left of the point, so it
                // stays inside.
                var e = et.Value; bool sag = e.X > Width / 2f;
                TextRenderer.DrawText(g, sinirAd, Font,
                    EtiketYeri(sinirAd, new Point((int)(sag ? e.X - sinirOlcu.Width - 6 : e.X + 6), (int)e.Y + 4)),
                    besleme ? Tema.KesitSu : Tema.SolukMetin);
            }
        }

        if (sonuc is { Basarili: true })
        {
            using Pen eP = new(Tema.EsPotansiyel, 1.2f);
            foreach (var (esRenvefen, yol) in sonuc.EsDusumler)
            {
                foreach (var (n1, n2) in yol)
                    g.DrawLine(eP, Dnk(n1.X, n1.Y), Dnk(n2.X, n2.Y));
                // The label sits at the midpoint of the segment lying furthest right, measured by
                // the sum of its end X values.
                var (a1, a2) = yol.OrderByDescending(z => z.Item1.X + z.Item2.X).First();
                var orta = Dnk((a1.X + a2.X) / 2, (a1.Y + a2.Y) / 2);
                string yazi = esRenvefen.ToString(la.mz.V(), OrtakDil.Kultur);
                var olcu = TextRenderer.MeasureText(yazi, Font);
                var kutu = new Rectangle((int)orta.X - olcu.Width / 2, (int)orta.Y - olcu.Height / 2, olcu.Width, olcu.Height);
                // A contour label is drawn only if it fits fully inside, stays below the top 40 px
                // of text and overlaps nothing placed earlier; otherwise it is skipped.
                if (kutu.Left >= 0 && kutu.Right <= Width && kutu.Top >= 40 && kutu.Bottom <= Height &&
                    !alanlar.Any(r => r.IntersectsWith(kutu)))
                {
                    alanlar.Add(kutu);
                    using (var zemin = new SolidBrush(Color.FromArgb(230, 255, 255, 255)))
                        g.FillRectangle(zemin, kutu);
                    TextRenderer.DrawText(g, yazi, Font, kutu.Location, Tema.EsPotansiyel);
                }
            }
        }

        // At least three vertices are needed to form a polygon.
        if (grup.KaziCokgeni.Count >= 3)
        {
            var cokgen = grup.KaziCokgeni.Select(n => Dnk(n.X, n.Y)).ToArray();
            using (var tarama = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(150, 150, 160), Color.Transparent))
                g.FillPolygon(tarama, cokgen);
            using (var kenar = new Pen(Tema.Metin, 2f))
                g.DrawPolygon(kenar, cokgen);
        }

        if (sonuc is { Basarili: true } && sonuc.KontrolNoktalari.Count > 0)
        {
            // Marks the control point with the lowest non-NaN drawdown, green or warning-coloured
            // depending on HedefSaglandi.
            var bbtk = sonuc.KontrolNoktalari.Where(n => !double.IsNaN(n.DusumM)).OrderBy(n => n.DusumM).FirstOrDefault();
            if (bbtk is not null)
            {
                var a = Dnk(bbtk.XM, bbtk.YM);
                var r = sonuc.HedefSaglandi ? Tema.Basari : Tema.Uyari;
                using (SolidBrush dr = new(r)) g.FillEllipse(dr, a.X - 4, a.Y - 4, 8, 8);
                var acc = OrtakDil.K(la.mz.EF(), new object[] { bbtk.DusumM });
                TextRenderer.DrawText(g, acc, Font, EtiketYeri(acc, new Point((int)a.X + 6, (int)a.Y + 4)), r);
            }
        }

        // Wells from the definition are never flagged as drying, because no result exists for them
        // yet.
        var kuyular = sonuc is { Basarili: true }
            ? sonuc.Kuyular.Select(k => (Ad: k.Ad, X: k.XM, Y: k.YM, Debi: k.DebiLs, Kurur: k.Kurur)).ToList()
            : grup.Kuyular.Select(k => (Ad: k.Ad, X: k.XM, Y: k.YM, Debi: k.DebiLs, Kurur: false)).ToList();
        // When every discharge matches after rounding to three decimals, labels show only names.
        // An empty list gives a count of 0, so this is false.
        bool ayni = kuyular.Select(k => Math.Round(k.Debi, 3)).Distinct().Count() == 1;
        // All markers are drawn and registered before any label is placed, so no label covers
        // another well's marker.
        foreach (var (_, kX, kY, _, kurur) in kuyular)
        {
            var p = Dnk(kX, kY);
            using (var di = new SolidBrush(kurur ? Tema.Uyari : Color.FromArgb(200, 40, 40))) g.FillEllipse(di, p.X - 5, p.Y - 5, 10, 10);
            using (var kr = new Pen(Color.White, 1.5f)) g.DrawEllipse(kr, p.X - 5, p.Y - 5, 10, 10);
            alanlar.Add(new Rectangle((int)p.X - 5, (int)p.Y - 5, 10, 10));
        }
        foreach (var (ad, kX, kY, debi, _) in kuyular)
        {
            var p = Dnk(kX, kY);
            string etiket = ayni ? ad : ad + la.mz.bi() + debi.ToString(la.mz.V(), OrtakDil.Kultur);
            TextRenderer.DrawText(g, etiket, Font, EtiketYeri(etiket, new Point((int)p.X + 7, (int)p.Y - 8)), Color.FromArgb(170, 30, 30));
        }

        using (var kalin = new Pen(Tema.Metin, 1.5f))
        {
            // kuzey oku
            float kuzeyX = Width - 26, kuzeyY = 34f;
            g.DrawLine(kalin, kuzeyX, kuzeyY + 26, kuzeyX, kuzeyY);
            g.FillPolygon(Brushes.Black, new[] { new PointF(kuzeyX - 5, kuzeyY + 8), new PointF(kuzeyX + 5, kuzeyY + 8), new PointF(kuzeyX, kuzeyY) });
            TextRenderer.DrawText(g, OrtakDil.C(la.mz.Ef()), Tema.Baslik(9f), new Point((int)kuzeyX - 5, (int)kuzeyY + 28), Tema.Metin);

            // ölçek çubuğu: ~120 px'e sığan en büyük 1-2-5 adımı
            double hamUzunluk = 120d / birim;
            // Example: with birim = 2.5, hamUzunluk = 48 m and basamak = 10. The largest of 10,
            // 20, 50 and 100 that does not exceed 48 is 20 m, drawn as 50 px. Since basamak never
            // exceeds hamUzunluk, Last always finds a value.
            double basamak = Math.Pow(10, Math.Floor(Math.Log10(hamUzunluk)));
            double olcuM = new[] { 1, 2, 5, 10 }.Select(c => c * basamak).Last(v => v <= hamUzunluk);
            float olcuPx = (float)(olcuM * birim);
            float solKoord = 16f, altKoord = Height - 18;
            g.DrawLine(kalin, solKoord, altKoord, solKoord + olcuPx, altKoord);
            g.DrawLine(kalin, solKoord, altKoord - 4, solKoord, altKoord + 4);
            g.DrawLine(kalin, solKoord + olcuPx, altKoord - 4, solKoord + olcuPx, altKoord + 4);
            TextRenderer.DrawText(g, olcuM.ToString(la.mz.V(), OrtakDil.Kultur) + la.mz.O(), Font,
                new Point((int)(solKoord + olcuPx + 6), (int)altKoord - 8), Tema.Metin);
        }

        string ed;
        // The summary holds the total discharge, the shared discharge when all wells match, and
        // the target status. A NaN target has its own status text.
        if (sonuc is null || !sonuc.Basarili) ed = OrtakDil.C(la.mz.EG());
        else
        {
            string debiYazi = sonuc.Kuyular.Count > 0 && sonuc.Kuyular.Select(k => Math.Round(k.DebiLs, 3)).Distinct().Count() == 1
                ? OrtakDil.K(la.mz.EH(), new object[] { sonuc.Kuyular[0].DebiLs })
                : "";
            string durum = double.IsNaN(sonuc.HedefDusumM) ? OrtakDil.C(la.mz.Ei())
                : sonuc.HedefSaglandi ? OrtakDil.C(la.mz.EI()) : OrtakDil.C(la.mz.Eh());
            ed = OrtakDil.K(la.mz.Eg(), new object[] { sonuc.ToplamDebiLs, debiYazi, durum });
        }
        // The warning colour is used only when a target exists and was not met.
        TextRenderer.DrawText(g, ed, Tema.Baslik(9f), new Point(8, 6),
            sonuc is { Basarili: true } && !sonuc.HedefSaglandi && !double.IsNaN(sonuc.HedefDusumM) ? Tema.Uyari : Tema.Metin);
        if (imlecBilgi.Length > 0) TextRenderer.DrawText(g, imlecBilgi, Font, new Point(8, 26), Tema.SolukMetin);

        // Etiketi, çizilmiş alanlarla çakışmayan ilk dikey konuma yerleştirir.
        Point EtiketYeri(string yazi, Point tercih)
        {
            var boyut = TextRenderer.MeasureText(yazi, Font);
            // Tries the preferred spot first, then alternates one, two and three label heights
            // below and above it, with X clamped inside the width. If every try collides, the
            // preferred point is returned unclamped and is not registered.
            foreach (int kaydir in new[] { 0, 1, -1, 2, -2, 3, -3 })
            {
                var kutu = new Rectangle(Math.Clamp(tercih.X, 2, Math.Max(2, Width - boyut.Width - 2)),
                    tercih.Y + kaydir * (boyut.Height + 1), boyut.Width, boyut.Height);
                if (!alanlar.Any(r => r.IntersectsWith(kutu)))
                {
                    alanlar.Add(kutu);
                    return kutu.Location;
                }
            }
            return tercih;
        }
    }
}
