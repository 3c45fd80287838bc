/*
 * Builds PNG images for back-analysis results: a c–phi chart drawn directly on a Raster, and
 * cross-section figures handed to SectionFigure. Render sizes its axes from reached curve points,
 * lab points, the old pair, the selected pair and an optional correlation band. It rounds those
 * ranges with AdimBul, then draws the grid, the band, the fill between the extreme target curves,
 * the curves themselves and the markers. KissaptanYuzey turns stored coordinate lists into
 * polygonal SlipSurface objects for both section renderers. KritikSecimi picks the point whose
 * surface can be passed to DenemeKesitPng as the selected one.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
namespace Renvefen.Core.Uygulama;

/// <summary>Geri analiz sonuclarinin c-phi grafigi ve kesit cizimleri.</summary>
public static class GeriAnalizGrafik
{
    /// <summary>
    /// RGB triples used by Render and its marker helpers; Render draws curves with target below 1
    /// in EslikEgrisi, above 1 in AkmaEgrisi, and exactly 1 in OnerilenEgri.
    /// </summary>
    private static readonly (byte, byte, byte) Arka = (252, 251, 249), Izgara = (222, 222, 226), Eksen = (90, 90, 95),
        AkmaEgrisi = (200, 40, 40), EslikEgrisi = (40, 90, 200), OnerilenEgri = (25, 25, 28),
        Yines = (130, 60, 170), YinesYuzey = (30, 150, 70), Eski = (130, 130, 135), EskiYuzey = (225, 232, 245),
        ArkaKritik = (255, 205, 130), ArkaOnerilen = (205, 120, 15);

    /// <summary>Araligi yaklasik <paramref name="parcaSayisi"/> parcaya bolen yuvarlak eksen adimi (1, 2, 2.5, 5, 10 katlari).</summary>
    private static double AdimBul(double deger, int parcaSayisi)
    {
        // Both inputs are floored so a zero range or piece count cannot give zero or a division by
        // zero; for example deger 37 and 8 pieces give ham 4.625.
        double ham = Math.Max(deger, 1e-9) / Math.Max(parcaSayisi, 1);
        double b = Math.Pow(10, Math.Floor(Math.Log10(ham)));
        // Continuing the example, b is 1 and the first candidate at least 4.625 is 5, so the step
        // is 5.
        return new[] { 1.0, 2.0, 2.5, 5.0, 10.0 }.Select(k => k * b).FirstOrDefault(k => k >= ham, 10 * b);
    }

    /// <summary>Hedef guvenlik sayilarina ait c-phi egrilerini PNG olarak cizer; eksen bilgisi
    /// <paramref name="eksenNotu"/> ile doner. Yeterli nokta yoksa null.</summary>
    public static byte[]? Render(GeriAnalizSonucu ga, out string eksenNotu)
    {
        // The out value is set before the early return, so callers receive an empty note together
        // with a null image.
        eksenNotu = "";
        // Only reached points with finite c and phi shape the axes; if fewer than two remain, no
        // image is drawn.
        var egri = ga.Noktalar.Where(n => n.Ulasildi && double.IsFinite(n.C) && double.IsFinite(n.Phi)).ToList();
        if (egri.Count < 2) return null;     // bos imaj uretilmez

        // The phi range is widened by every lab point and by the old phi, so these markers always
        // land inside the plot.
        double pMin = egri.Min(n => n.Phi), pMax = egri.Max(n => n.Phi);
        foreach (var ln in ga.LabNoktalari)
        {
            pMin = Math.Min(pMin, ln.Phi);
            pMax = Math.Max(pMax, ln.Phi);
        }
        pMin = Math.Min(pMin, ga.EskiPhi);
        pMax = Math.Max(pMax, ga.EskiPhi);
        // When there are no lab points, 0 stands in for their maximum c and leaves cMax unchanged.
        double cMax = Math.Max(egri.Max(n => n.C),
            Math.Max(ga.EskiC, ga.LabNoktalari.Count > 0 ? ga.LabNoktalari.Max(n => n.C) : 0));
        if (ga.CiftSecildi) cMax = Math.Max(cMax, ga.SeciliC);

        // Korelasyon onerisi bandi eksene de dahil edilir: band daima gorunsun.
        GeriAnalizBandi? band = ga.KorelasyonBandi is { Gorunur: true } kb ? ga.KorelasyonBandi : null;
        if (band != null)
        {
            if (band.PhiVar) { pMin = Math.Min(pMin, band.PhiAlt); pMax = Math.Max(pMax, band.PhiUst); }
            if (band.CVar) cMax = Math.Max(cMax, band.CUst);
        }

        // Ranges are floored at 1 so a single-phi curve still gets a step; for example phi 24.3 to
        // 31.7 gives step 1, and the axis runs from 24 to 32.
        double pAdim = AdimBul(Math.Max(pMax - pMin, 1.0), 8), cAdim = AdimBul(Math.Max(cMax, 1.0), 8);
        double pMinE = Math.Floor(pMin / pAdim) * pAdim, pMaxE = Math.Ceiling(pMax / pAdim) * pAdim;
        if (pMaxE - pMinE < pAdim) pMaxE = pMinE + pAdim;
        // A 5% headroom is added before rounding up; for example cMax 18 gives step 2.5, 18.9 /
        // 2.5 = 7.56 rounds up to 8, and cMaxE is 20.
        double cMaxE = Math.Ceiling(cMax * 1.05 / cAdim) * cAdim;
        if (cMaxE < cAdim) cMaxE = cAdim;

        // The plot area spans x 90–1460 and y 40–870 of the 1500×950 image, and Py puts c = 0 at
        // the bottom edge.
        var r = new Raster(1500, 950, Arka);
        double Px(double phi) => 90 + (phi - pMinE) / (pMaxE - pMinE) * 1370;
        double Py(double c) => 870 - c / cMaxE * 830;
        List<(double, double)> EgriNoktalari(double hedef) =>
            ga.Egri(hedef).Where(n => n.Ulasildi && double.IsFinite(n.C)).Select(n => (Px(n.Phi), Py(n.C))).ToList();
        // The 1e-9 tolerance keeps the last grid line despite accumulated floating-point error in
        // the step.
        for (double phi = pMinE; phi <= pMaxE + 1e-9; phi += pAdim)
        {
            double x = Px(phi);
            r.Line(x, 40, x, 870, Izgara); r.Line(x, 870, x, 880, Eksen, 2);
        }
        for (double c = 0; c <= cMaxE + 1e-9; c += cAdim)
        {
            double y = Py(c);
            r.Line(90, y, 1460, y, Izgara); r.Line(80, y, 90, y, Eksen, 2);
        }
        r.Polyline(new List<(double, double)> { (90, 40), (90, 870), (1460, 870) }, Eksen, 2.5);

        if (band != null)
        {
            // A band without phi limits spans the whole phi axis, and one without c limits spans 0
            // to cMaxE; negative c bounds are clipped to 0.
            double ix0 = Px(band.PhiVar ? band.PhiAlt : pMinE), iy0 = Py(band.CVar ? Math.Max(0, band.CAlt) : 0);
            double ix1 = Px(band.PhiVar ? band.PhiUst : pMaxE), iy1 = Py(band.CVar ? Math.Max(0, band.CUst) : cMaxE);
            // Band edges closer than 8 px are spread to 8 px around their midpoint, so a band that
            // is limited on one axis only stays visible.
            if (Math.Abs(ix1 - ix0) < 8) // tek eksende anlamli bant icin asgari kalinlik
            {
                double m = (ix0 + ix1) / 2; ix0 = m - 4; ix1 = m + 4;
            }
            if (Math.Abs(iy0 - iy1) < 8)
            {
                double my = (iy0 + iy1) / 2; iy0 = my + 4; iy1 = my - 4;
            }
            var bantPts = new List<(double, double)> { (ix0, iy0), (ix1, iy0), (ix1, iy1), (ix0, iy1) };
            r.FillPolygon(bantPts, ArkaKritik, 0.55);
            // The copy repeats the first corner so the outline closes.
            var bantKapali = new List<(double, double)>(bantPts) { (ix0, iy0) };
            r.Polyline(bantKapali, ArkaOnerilen, 2.5);
        }

        // First and Last require at least one target.
        var aksar = ga.Hedefler.OrderBy(h => h).ToList();
        double minH = aksar.First(), maxH = aksar.Last();
        if (aksar.Count >= 2) // en dusuk ve en yuksek hedef egrileri arasi doldurulur
        {
            // The highest target's points are appended in reverse, so the fill polygon runs out
            // along the lowest curve and back along the highest.
            var us = EgriNoktalari(minH); var alt = EgriNoktalari(maxH);
            if (us.Count >= 2 && alt.Count >= 2)
            {
                var dol = new List<(double, double)>(us);
                for (int i = alt.Count - 1; i >= 0; i--) dol.Add(alt[i]);
                r.FillPolygon(dol, EskiYuzey, 0.9);
            }
        }
        foreach (double h in aksar)
        {
            // A target within 1e-9 of 1 is drawn with a thicker 4.5 px line.
            var ham = EgriNoktalari(h); bool akma = Math.Abs(h - 1) < 1e-9;
            var (r0, g0, b0) = akma ? OnerilenEgri : h < 1 ? EslikEgrisi : AkmaEgrisi;
            if (ham.Count >= 2) r.Polyline(ham, (r0, g0, b0), akma ? 4.5 : 2.5);
            foreach (var (x, y) in ham) Nokta(r, x, y, 5, (r0, g0, b0));
        }
        foreach (var ln in ga.LabNoktalari)
        {
            double x = Px(ln.Phi), y = Py(ln.C);
            Elmas(r, x, y, 12, Yines);
        }
        // The old pair is always drawn as a square; the selected pair gets a larger square only
        // when CiftSecildi is set.
        double ex = Px(ga.EskiPhi), ey = Py(ga.EskiC);
        Yarim(r, ex, ey, 9, Eski);
        if (ga.CiftSecildi)
        {
            double sx = Px(ga.SeciliPhi), sy = Py(ga.SeciliC);
            Yarim(r, sx, sy, 12, YinesYuzey);
        }
        // The note reports the rounded phi bounds, the steps and cMaxE with the 0.## format in
        // OrtakDil.Kultur.
        eksenNotu = string.Format(OrtakDil.Kultur, R.Pick("GrafikEksenNotu", "GrafikEksenNotu"), pMinE.ToString("0.##", OrtakDil.Kultur), pMaxE.ToString("0.##", OrtakDil.Kultur), pAdim.ToString("0.##", OrtakDil.Kultur), cMaxE.ToString("0.##", OrtakDil.Kultur), cAdim.ToString("0.##", OrtakDil.Kultur));
        return r.ToPng();
    }

    /// <summary>Egri noktasi isareti.</summary>
    private static void Nokta(Raster r, double x, double y, double b, (byte r, byte g, byte b) c) => Yarim(r, x, y, b, c);

    /// <summary>Kare isaret.</summary>
    private static void Yarim(Raster r, double x, double y, double b, (byte r, byte g, byte b) c)
        => r.FillPolygon(new List<(double, double)> { (x - b, y - b), (x + b, y - b), (x + b, y + b), (x - b, y + b) }, c, 1);

    /// <summary>
    /// Diamond marker whose corners lie b pixels from the centre.
    /// </summary>
    private static void Elmas(Raster r, double x, double y, double b, (byte r, byte g, byte b) c)
        => r.FillPolygon(new List<(double, double)> { (x, y - b), (x + b, y), (x, y + b), (x - b, y) }, c, 1);

    /// <summary>Yuzey noktalarindan poligonal kayma yuzeyi; gecersizse null.</summary>
    internal static SlipSurface? KissaptanYuzey(GeriAnalizYuzey k)
    {
        // Fewer than two points cannot form a polygon, so null is returned.
        if (k.Noktalar.Count < 2) return null;
        try
        {
            // Entries with fewer than two coordinates are skipped, and points are sorted by X; any
            // exception from MakePolygonal becomes null.
            var pts = k.Noktalar.Where(n => n is { Length: >= 2 }).Select(n => new Pt(n[0], n[1]))
                .OrderBy(p => p.X).ToList();
            return SlipSurface.MakePolygonal(pts);
        }
        catch (Exception) { return null; }
    }

    /// <summary>Surface-specific, deterministic selection used for automatic rendering.</summary>
    public static (List<GeriAnalizNoktasi> Egri, GeriAnalizNoktasi? KritikEgriUzeri) KritikSecimi(GeriAnalizSonucu ga)
    {
        // Points on the target-1 curve are preferred, ordered by phi; if there are none, all
        // reached points with a surface are used, ordered by target and then phi.
        var egri = ga.Noktalar.Where(n => Math.Abs(n.Hedef - 1) < 1e-9 && n.Ulasildi && n.Yuzey != null).OrderBy(n => n.Phi).ToList();
        if (egri.Count == 0)
            egri = ga.Noktalar.Where(n => n.Ulasildi && n.Yuzey != null).OrderBy(n => n.Hedef).ThenBy(n => n.Phi).ToList();
        if (egri.Count == 0) return (egri, null);
        // With a selected pair, the point nearest its phi is chosen; otherwise the middle element
        // is taken, for example index 2 of both 4 and 5 points.
        var onerilen = ga.CiftSecildi
            ? egri.OrderBy(n => Math.Abs(n.Phi - ga.SeciliPhi)).First()
            : egri[egri.Count / 2];
        return (egri, onerilen);
    }

    /// <summary>Deneme yuzeyleri, zarf ve secili kritik yuzeyle kesit cizimi.</summary>
    public static byte[]? DenemeKesitPng(SlopeModel model, GeriAnalizSonucu ga, GeriAnalizNoktasi? secilen, int genislik = 1600, int yukseklik = 900)
    {
        // Returns null when there are no trial surfaces or the ground surface has fewer than two
        // points.
        if (ga.DenemeYuzeyleri.Count == 0 || model.GroundSurface.Count < 2) return null;
        // Trial surfaces that cannot be built are dropped without error.
        var deneme = ga.DenemeYuzeyleri.Select(KissaptanYuzey).Where(k => k != null).Select(k => k!).ToList();
        var zarf = new[] { ga.EnSigYuzey, ga.EnDerinYuzey }
            .Where(k => k != null).Select(k => KissaptanYuzey(k!)).Where(k => k != null).Select(k => k!).ToList();
        var opts = new FigureOptions
        {
            Width = genislik,
            Height = yukseklik,
            Trials = deneme,
            TrialOpacity = 0.45,
            TrialWidth = 1.2,
            Envelope = zarf,
            Critical = secilen?.Yuzey == null ? null : KissaptanYuzey(secilen.Yuzey),
        };
        // In GirisCikis mode the entry and exit x values are marked on the ground; otherwise the
        // left and right end ranges are shown, but only when the left minimum and the right
        // maximum are finite.
        if (ga.Kip == GeriAnalizKipi.GirisCikis)
        {
            var nokta = new List<Pt>();
            foreach (double x in new[] { ga.GirisX, ga.CikisX })
            {
                // Marker y is read from the ground surface, and points that are not finite are
                // skipped.
                double y = model.GroundSurface.YAt(x);
                if (double.IsFinite(x) && double.IsFinite(y)) nokta.Add(new Pt(x, y));
            }
            opts.Markers = nokta;
        }
        else if (double.IsFinite(ga.DenemeSolUcMin) && double.IsFinite(ga.DenemeSagUcMax))
            opts.GroundRanges = new List<(double, double)> {
                (ga.DenemeSolUcMin, ga.DenemeSolUcMax),
                (ga.DenemeSagUcMin, ga.DenemeSagUcMax) };
        return SectionFigure.Render(model, opts);
    }

    /// <summary>Secili noktanin kayma yuzeyi kritik, diger noktalarinkiler deneme olarak cizilir.</summary>
    public static byte[]? KesitPng(SlopeModel model, IReadOnlyList<GeriAnalizNoktasi> noktalar, GeriAnalizNoktasi secilen)
    {
        if (secilen.Yuzey == null) return null;
        var kritik = KissaptanYuzey(secilen.Yuzey);
        if (kritik == null) return null;
        // Only the selected point itself is excluded, compared by reference, so an equal copy in
        // the list is still drawn as a trial.
        var deneme = noktalar.Where(n => !ReferenceEquals(n, secilen) && n.Yuzey != null).Select(n => KissaptanYuzey(n.Yuzey!)).Where(k => k != null).Select(k => k!).ToList();
        var opts = new FigureOptions { Critical = kritik, Trials = deneme };
        return SectionFigure.Render(model, opts);
    }
}
