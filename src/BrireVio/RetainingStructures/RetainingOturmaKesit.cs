/*
 * Draws a soil cross-section under a retaining-wall footing from one settlement result. Goster
 * stores the result and base width, then triggers a repaint. Icerik runs only when VeriVar allows
 * it. It draws the layer bands coloured by stress increase, the footing block, the base-pressure
 * arrows, an exaggerated settlement trough, a rotation note and a colour key in a right-hand
 * strip. Skala is the colour ramp shared by the bands and the key, so both read against the same
 * normaliser ds0.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Temel altı kesiti — her alt tabakanın gerilme artışı Δσ ve
/// oturması, taban basıncı ve temel oturma teknesi. Oturma teknesi abartılmış
/// ölçekte çizilir, geometri gerçek ölçektedir.</summary>
internal sealed class RetainingOturmaKesit : GrafikKontrol
{
    RetainingOturmaSonucu? _o;
    double _b = 1.0;

    public RetainingOturmaKesit()
    {
        Baslik = "Temel altı kesiti — oturma teknesi ve gerilme artışı Δσ";
        BosMesaj = "Oturma hesaplanamadı.";
    }

    public void Goster(RetainingOturmaSonucu o, double baseWidth)
    {
        _o = o;
        // Widths below 0.2 m are raised to 0.2, which keeps the x range and the footing rectangle
        // from collapsing; Invalidate queues the repaint that calls Icerik.
        _b = Math.Max(0.2, baseWidth);
        Invalidate();
    }

    /// <summary>
    /// Requiring a successful result with at least one layer contribution lets Icerik use `_o!` and
    /// call Max/Min on Katkilar without an empty-sequence exception.
    /// </summary>
    protected override bool VeriVar => _o is { Basarili: true, Katkilar: { Count: > 0 } };

    /// <summary>
    /// Two-segment linear ramp from blue at 0, through yellow at 0.5, to red at 1, with
    /// out-of-range t clamped; e.g. t=0.25 gives u=0.5 and colour (139,138,104).
    /// </summary>
    static Color Skala(double t)
    {
        t = Math.Clamp(t, 0, 1);
        var (a, b) = t < 0.5
            ? ((38, 76, 148), (240, 200, 60))
            : ((240, 200, 60), (186, 52, 42));
        double u = t < 0.5 ? t / 0.5 : (t - 0.5) / 0.5;
        return Color.FromArgb(
            (int)(a.Item1 + (b.Item1 - a.Item1) * u),
            (int)(a.Item2 + (b.Item2 - a.Item2) * u),
            (int)(a.Item3 + (b.Item3 - a.Item3) * u));
    }

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var o = _o!;
        var katki = o.Katkilar;
        // Vertical extent is the depth span of all layers, floored at 0.5 m so a very thin profile
        // still gets a usable axis.
        double dMax = Math.Max(0.5, katki.Max(x => x.AltDerinlik) - katki.Min(x => x.UstDerinlik));
        // Layer depths are drawn relative to the shallowest layer top, so the footing base sits at
        // depth 0.
        double ustYuzey = katki.Min(x => x.UstDerinlik);
        double qn = o.QNetOrt;
        bool netQ = qn > 1e-6;
        // Colour normaliser: the net base pressure when it is positive, otherwise the largest
        // layer Δσ, floored at 1e-6 so the division in Skala never hits zero.
        double ds0 = netQ ? qn : Math.Max(1e-6, katki.Max(x => x.DeltaSigmaOrt));

        // Renk skalası için ayrı sağ şerit (tekne ile çakışmasın)
        const float skalaW = 74f;
        // The plot keeps at least 60 px even when the area is narrower than the key strip.
        float cizW = Math.Max(60f, alan.Width - skalaW);
        var kiz = new RectangleF(alan.Left, alan.Top, cizW, alan.Height);

        // Quarter-width margins on each side of the footing, which spans x = 0 to B.
        double xlo = -0.25 * _b, xhi = 1.25 * _b;
        // The negative top of the axis reserves room above depth 0 for the footing block, labels
        // and trough.
        double ylo = -0.22 * dMax;
        var e = GrafikEksen.Kur(kiz, "x [m]  (0 = burun, B = topuk)",
            "temel altı derinlik [m]", xlo, xhi, ylo, dMax, dikeyTers: true);
        e.Cerceve(g);

        // abartılmış oturma çarpanı: en cok oturan → teknenin düzgün okunması için
        // oturma ekseninin ~%14'ü (tasarım yanında; geometri zaten ölçeklidir)
        double abart;

        // ---- tabakalar: Δσ renk şeritleri ----
        foreach (var k in katki)
        {
            // Layer bands and their labels are drawn before the footing, arrows and trough, so
            // those later elements sit on top.
            float y1 = e.SY(k.UstDerinlik - ustYuzey);
            float y0 = e.SY(k.AltDerinlik - ustYuzey);
            var renk = Skala(k.DeltaSigmaOrt / ds0);
            using var band = new SolidBrush(Color.FromArgb(150, renk));
            g.FillRectangle(band, e.SX(xlo), y1, e.SX(xhi) - e.SX(xlo),
                Math.Max(1f, y0 - y1));
            using var ayr = Ciz.Kalem(Color.FromArgb(90, Ciz.Koyu), 1f);
            g.DrawLine(ayr, e.SX(xlo), y0, e.SX(xhi), y0);
            using var fnt = Ciz.Kucuk;
            using var fb = new SolidBrush(Ciz.Koyu);
            string etiket = $"{k.Tabaka}   Δσ={Ciz.S(k.DeltaSigmaOrt)} t/m²   " +
                            $"oturma {Ciz.S(k.ElastikMm + k.KonsolidasyonMm, 1)} mm";
            // A layer's label is written only when its band is taller than 13 px; thinner bands
            // get colour and a divider only.
            if (y0 - y1 > 13)
                g.DrawString(OrtakDil.Metin(etiket), fnt, fb, e.SX(xlo) + 6,
                    (y1 + y0) / 2 - 7);
        }

        // ---- temel kesiti (gösterim ölçeğinde) ----
        float yTB = e.SY(0), ySB = e.SY(ylo * 0.55);
        using (var duvarDolgu = new SolidBrush(Ciz.DuvarDolgu))
        using (var duvarKalem = Ciz.Kalem(Ciz.DuvarKenar, 1.8f))
        {
            // The footing block spans 0..B and reaches up to 55% of the reserved top margin, a
            // display thickness rather than a real one.
            var dikd = new RectangleF(e.SX(0), ySB, e.SX(_b) - e.SX(0), yTB - ySB);
            g.FillRectangle(duvarDolgu, dikd);
            g.DrawRectangle(duvarKalem, dikd.X, dikd.Y, dikd.Width, dikd.Height);
        }

        // ---- taban basıncı yayılı yükü (yukarı oklar) ----
        if (o.TabanBasinci is { Count: > 1 })
        {
            // Arrow lengths are proportional to pressure over its maximum, floored at 1e-9 to
            // avoid dividing by zero; the tallest arrow is hMax, at least 18 px.
            double qmak = Math.Max(1e-9, o.TabanBasinci.Max(t => t.Item2));
            float hMax = Math.Max(18f, (yTB - e.Alan.Top) * 0.18f);
            using var dolgu = Ciz.Kalem(Ciz.Direnc, 1.6f);
            using var brs = new SolidBrush(Ciz.Direnc);
            var uc = new List<PointF>();
            foreach (var (x, q2) in o.TabanBasinci)
            {
                float dx = e.SX(x);
                float h = (float)(hMax * q2 / qmak);
                // Arrows start below the base line and point upward, since the pressure is the
                // soil reaction on the footing.
                float ucY = yTB + hMax + 2; // tabanın altından YUKARI (zemin tepkisi)
                float ocY = ucY - h;
                uc.Add(new PointF(dx, ocY));
                // Arrows under 1.5 px are skipped, but their tips still join the outline polyline.
                if (h >= 1.5f)
                {
                    g.DrawLine(dolgu, dx, ucY, dx, ocY);
                    g.FillPolygon(brs, new[]
                    {
                        new PointF(dx, ocY), new PointF(dx - 2.6f, ocY + 5), new PointF(dx + 2.6f, ocY + 5)
                    });
                }
            }
            if (uc.Count > 1)
            {
                using var ustPen = Ciz.Kalem(Color.FromArgb(200, Ciz.Direnc), 1.8f);
                g.DrawLines(ustPen, uc.ToArray());
            }
            using (var fnt2 = Ciz.Kucuk)
            using (var b2 = new SolidBrush(Ciz.Direnc))
                g.DrawString(OrtakDil.Metin($"taban basıncı — qmaks {Ciz.S(qmak)} t/m² " +
                    "(zemin tepkisi; oklar YUKARI)"),
                    fnt2, b2, e.SX(xlo) + 6, yTB + hMax + 6);
        }

        // ---- taban (oturaklı) çizgisi ----
        using (var tabanCizgi = Ciz.Kalem(Ciz.Olcu, 1.2f))
        {
            tabanCizgi.DashStyle = DashStyle.Dash;
            g.DrawLine(tabanCizgi, e.SX(xlo), yTB, e.SX(xhi), yTB);
        }

        // ---- oturma teknesi (abartılmış, düşeyde uzatıldı) ----
        double sTepe = Math.Max(1e-6, Math.Max(o.BurunMm, Math.Max(o.OrtaMm, o.OkceMm)));
        double hedefAbart = 0.14 * dMax;
        // Exaggeration makes the largest settlement span 14% of dMax, e.g. dMax 5 m and 35 mm
        // gives 0.7/0.035 = ×20. It is clamped to 1..20000, so zero settlements hit the upper
        // limit.
        abart = Math.Clamp(hedefAbart / (sTepe / 1000.0), 1, 20000);
        double abartli(double mm) => mm / 1000.0 * abart;
        var teknik = new (double x, double mm, string etiket)[]
        {
            (0, o.BurunMm, "burun"), (_b / 2, o.OrtaMm, "orta"), (_b, o.OkceMm, "topuk"),
        };
        // Trough points are at the toe, midpoint and heel, joined by a cardinal curve with tension
        // 0.5.
        var pts = teknik.Select(n => e.P(n.x, abartli(n.mm))).ToArray();
        using (var tekne = Ciz.Kalem(Ciz.Etkiyen, 2.6f))
            g.DrawCurve(tekne, pts, 0.5f);
        using (var noktaF = Ciz.Vurgu)
        using (var noktaB = new SolidBrush(Ciz.Etkiyen))
        using (var noktaYaziB = new SolidBrush(Ciz.Gri))
        using (var ff = Ciz.Kucuk)
        {
            // Each point gets a dotted guide up to the base line, its value in mm below it, and
            // its name centred just above the base line.
            for (int i = 0; i < teknik.Length; i++)
            {
                var p = pts[i];
                g.FillEllipse(noktaB, p.X - 3.5f, p.Y - 3.5f, 7, 7);
                using (var kilavuz = Ciz.Kalem(Color.FromArgb(120, Ciz.Etkiyen), 1f))
                {
                    kilavuz.DashStyle = DashStyle.Dot;
                    g.DrawLine(kilavuz, p.X, yTB, p.X, p.Y);
                }
                string sm = Ciz.S(teknik[i].mm, 1) + " mm";
                float gw = g.MeasureString(OrtakDil.Metin(sm), noktaF).Width;
                g.DrawString(OrtakDil.Metin(sm), noktaF, noktaB, p.X - gw / 2, p.Y + 6);
                string ad = teknik[i].etiket;
                float aw = g.MeasureString(OrtakDil.Metin(ad), ff).Width;
                g.DrawString(OrtakDil.Metin(ad), ff, noktaYaziB, p.X - aw / 2, yTB - 15);
            }
        }
        // dönme ve ölçek notu
        using (var fb2 = Ciz.Kucuk)
        using (var fbr = new SolidBrush(Ciz.Gri))
        {
            // Equal toe and heel settlements are reported as rotation toward the heel.
            string donmeYonu = o.OkceMm >= o.BurunMm ? "topuğa" : "buruna";
            g.DrawString(OrtakDil.Sec(
                $"dönme {Ciz.S(o.DonmeRad * 1000.0, 2)} mrad — {donmeYonu} doğru" +
                $"   ·   oturma ölçeği ×{Ciz.S(abart, 0)} (abartılmış, geometri gerçek ölçekte)",
                $"rotation {Ciz.S(o.DonmeRad * 1000.0, 2)} mrad — towards the {(o.OkceMm >= o.BurunMm ? "heel" : "toe")}" +
                $"   ·   settlement scale ×{Ciz.S(abart, 0)} (exaggerated, geometry to true scale)"),
                fb2, fbr, e.Alan.Left + 4, e.Alan.Bottom + 20);
        }

        // ---- renk skalası (sağ şerit) ----
        float sx = alan.Right - skalaW + 12;
        float syUst = e.Alan.Top + 6, syAlt = e.Alan.Bottom - 6;
        // The key is filled one pixel row at a time, with t running from 1 at the top to 0 at the
        // bottom, so the top is labelled ds0 and the bottom 0.
        for (float y = syUst; y < syAlt; y += 1f)
        {
            double t = 1 - (y - syUst) / Math.Max(1f, syAlt - syUst);
            using var fb = new SolidBrush(Skala(t));
            g.FillRectangle(fb, sx, y, 16, 1);
        }
        using (var kn = Ciz.Kalem(Ciz.Eksen, 1f))
            g.DrawRectangle(kn, sx, syUst, 16, syAlt - syUst);
        using (var skalaF = Ciz.Kucuk)
        using (var skalaB = new SolidBrush(Ciz.Koyu))
        {
            g.DrawString(OrtakDil.Metin("Δσ" + (netQ ? " / qnet" : "")),
                skalaF, skalaB, sx - 2, syUst - 15);
            g.DrawString(OrtakDil.Metin(Ciz.S(ds0) + (netQ ? " = qnet" : "")), skalaF, skalaB, sx + 19, syUst - 4);
            g.DrawString(OrtakDil.Metin("0"), skalaF, skalaB, sx + 19, syAlt - 10);
        }
    }
}
