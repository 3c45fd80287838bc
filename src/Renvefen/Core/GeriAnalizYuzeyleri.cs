/*
 * Builds candidate slip surfaces through two chosen ground points for back analysis. GirisCikis
 * orders the points and makes circles through both with Hdx. It either scans radius factors or,
 * when a target depth is given, uses H and Ht to keep circles whose deepest point lies near that
 * depth, screening them with Slicer. Each kept circle can add composite surfaces along the
 * impenetrable boundary or material interfaces when Teması finds enough contact. PolyganSurface
 * then adds flat-based wedges unless the solver choice is Tbdy2018Only, and every result goes into
 * one list tagged by its generator.
 */
namespace Renvefen.Core;

/// <summary>
/// Geri analiz için iki arazi noktası arasında kayma yüzeyi adayları üretir. Adaylar daireler, zayıf tabaka veya
/// geçirimsiz sınırla bileşik daireler ve kama yüzeyleridir.
/// </summary>
public static class GeriAnalizYuzeyleri
{
    /// <summary>
    /// İki arazi noktasından geçen daire adaylarını üretir. Derinlik verilmişse hedef derinlikten sapması en küçük
    /// olan daireler seçilir. Derinlik verilmemişse yarıçap katsayısı geometrik olarak taranır. Ardından bileşik ve
    /// kama yüzeyleri eklenir.
    /// </summary>
    /// <param name="derinlikUlasilamadi">Aranan derinliğe yeterince yakın hiçbir daire bulunamadıysa true.</param>
    public static List<(SlipSurface Surface, SurfaceGenerator Generator)> GirisCikis(
        SlopeModel model,
        double xA,
        double xB,
        double derinlik,
        SearchSettings st,
        out bool derinlikUlasilamadi)
    {
        derinlikUlasilamadi = false;
        List<(SlipSurface, SurfaceGenerator)> liste = new();
        double xSol = Math.Min(xA, xB);
        double xSag = Math.Max(xA, xB);
        double yA = model.GroundSurface.YAt(xSol);
        double yB = model.GroundSurface.YAt(xSag);
        // The method returns an empty list when either ground elevation is undefined or the two x
        // values nearly coincide, so Hdx and PolyganSurface always receive a real chord.
        if (!double.IsFinite(yA) || !double.IsFinite(yB) || xSag - xSol < 1e-6)
            return liste;

        // This is the straight chord between the two ground points. Circles are sized as span/2
        // times a factor, so a factor of 1 would be a semicircle.
        double span = Math.Sqrt((xSag - xSol) * (xSag - xSol) + (yB - yA) * (yB - yA));
        bool derinlikModu = double.IsFinite(derinlik) && derinlik > 0;

        List<SlipSurface> besin = new();

        if (derinlikModu)
        {
            // Hedef derinliğe ulaşan daire doğrudan çözülür, ardından yarıçap taraması yapılır.
            double h = H(model, xSol, yA, xSag, yB, span, derinlik, out bool pLocked);
            var olDenetimli = new List<(SlipSurface Surface, double Deviation)>();
            // The directly solved circle is kept with deviation 0 only if H did not stop at a
            // bracket end too far from the target, and only if the slicer accepts it.
            SlipSurface? hHdx = Hdx(xSol, yA, xSag, yB, span / 2.0 * h);
            if (hHdx != null && !pLocked && Slicer.Build(model, hHdx).IsValid)
                olDenetimli.Add((hHdx, 0));

            for (int k = 0; k < 64; k++)
            {
                // Factors run geometrically from 1.002 at k=0 to max(RadiusFactorMax, 2) at k=63.
                // For example, with a maximum of 8, each step multiplies the factor by about
                // 1.034.
                double aTrial = 1.002 * Math.Pow(Math.Max(st.RadiusFactorMax, 2.0) / 1.002, k / 63.0);
                double R_k = span / 2.0 * aTrial;
                SlipSurface? yuzey = Hdx(xSol, yA, xSag, yB, R_k);
                if (yuzey == null)
                    continue;

                double maxHedefAltama =
                    Math.Abs(Ht(model, yuzey, xSol, xSag) - derinlik);
                // Circles the slicer rejects are dropped and never compete on deviation.
                if (Slicer.Build(model, yuzey).IsValid)
                    olDenetimli.Add((yuzey, maxHedefAltama));
            }

            // When no circle is valid, besin stays empty, so no entry-exit or composite surfaces
            // come out, though wedges may still be added.
            if (olDenetimli.Count == 0)
                derinlikUlasilamadi = true;
            else
            {
                double enKucukSapma = olDenetimli.Min(p => p.Deviation);
                // The tolerance is 10% of the target plus 0.05, so a target of 5 allows 0.55.
                double sapmaEsigi = 0.10 * derinlik + 0.05;
                // The flag is raised only when even the best circle misses the tolerance. Because
                // the filter below uses the larger of the tolerance and the minimum deviation, the
                // best circle always survives.
                derinlikUlasilamadi = enKucukSapma > sapmaEsigi;

                // Sapması eşiğin ya da en küçük sapmanın altında kalan daireler alınır.
                foreach ((SlipSurface Surface, double Deviation) aday in olDenetimli
                    .Where(p => p.Deviation <= Math.Max(sapmaEsigi, enKucukSapma + 1e-9)))
                {
                    (SlipSurface surface, _) = aday;
                    besin.Add(surface);
                }
            }
        }
        else
        {
            // Yarıçap katsayısının geometrik taraması.
            for (int k = 0; k < 48; k++)
            {
                // This is the same geometric spacing with 48 steps, and here circles go in without
                // a slicer check.
                double er = 1.002 * Math.Pow(Math.Max(st.RadiusFactorMax, 2.0) / 1.002, k / 47.0);
                SlipSurface? es2 = Hdx(xSol, yA, xSag, yB, span / 2.0 * er);
                if (es2 != null)
                    besin.Add(es2);
            }
        }

        foreach (SlipSurface s in besin)
            liste.Add((s, SurfaceGenerator.EntryExit));

        // --- Geçirimsiz sınır ve malzeme arayüzleriyle bileşik yüzeyler ---
        Polyline kaya = model.Profile.ImpenetrableBoundary;
        if (kaya != null && kaya.Count >= 2)
        {
            foreach (SlipSurface s in besin)
            {
                // The composite reuses the circle's centre and radius and is added only when the
                // contact length reaches WeakLayerMinimumContact.
                if (Teması(s, kaya, model, xSol, xSag) >= st.WeakLayerMinimumContact)
                    liste.Add(
                        (SlipSurface.MakeComposite(s.CenterX, s.CenterY, s.Radius, kaya),
                            SurfaceGenerator.Composite));
            }
        }

        int parcala = 0;
        foreach (Polyline aray in model.Profile.MaterialInterfaces())
        {
            // At most max(WeakLayerMaximumInterfaces, 1) interfaces are used. Interfaces skipped
            // for having fewer than two points, or for being the boundary object itself, do not
            // count toward the cap, since parcala grows only after those checks.
            if (parcala >= Math.Max(st.WeakLayerMaximumInterfaces, 1))
                break;
            if (aray.Count < 2)
                continue;
            if (kaya != null && ReferenceEquals(aray, kaya))
                continue;
            parcala++;
            foreach (SlipSurface s in besin)
            {
                if (Teması(s, aray, model, xSol, xSag) >= st.WeakLayerMinimumContact)
                    liste.Add(
                        (SlipSurface.MakeComposite(s.CenterX, s.CenterY, s.Radius, aray),
                            SurfaceGenerator.WeakLayer));
            }
        }

        // Outside depth mode NaN is passed, which makes PolyganSurface use stepped base levels
        // instead of one depth.
        if (st.Solver != SolverChoice.Tbdy2018Only)
            PolyganSurface(model, xSol, yA, xSag, yB, derinlikModu ? derinlik : double.NaN, liste);

        return liste;
    }

    /// <summary>İki arazi noktasından geçen, verilen yarıçaplı daireyi kurar; yarıçap kirişin yarısından küçükse null döner.</summary>
    internal static SlipSurface? Hdx(double xSol, double yA, double xSag, double yB, double rSearchRadius)
    {
        double xOrta = (xSol + xSag) / 2.0;
        double yOrta = (yA + yB) / 2.0;
        double sembolikR = Math.Sqrt((xSag - xSol) * (xSag - xSol) + (yB - yA) * (yB - yA));
        if (sembolikR < 1e-9 || rSearchRadius < sembolikR / 2.0)
            return null;

        // This is the distance from the chord midpoint to the centre, by Pythagoras on radius and
        // half chord.
        double ayirici = Math.Sqrt(Math.Max(rSearchRadius * rSearchRadius - sembolikR / 2.0 * (sembolikR / 2.0), 0));
        double gSol = -(yB - yA) / sembolikR;
        double gSeg = (xSag - xSol) / sembolikR;
        // The flip keeps the normal's y component non-negative, so the centre sits above the chord
        // and the lower arc joins the two points.
        if (gSeg < 0)
        {
            gSol = -gSol;
            gSeg = -gSeg;
        }

        // For example, points (0,0) and (10,0) with radius 13 give a half chord of 5, an offset of
        // 12 and a centre of (5,12).
        return SlipSurface.FromCircle(xOrta + gSol * ayirici, yOrta + gSeg * ayirici, rSearchRadius);
    }

    /// <summary>Yüzeyin arazi altındaki en büyük düşey derinliği; aralık 121 noktada örneklenir.</summary>
    private static double Ht(SlopeModel model, SlipSurface surface, double xSol, double xSag)
    {
        // Starting at 0 means a surface lying wholly above the ground reports depth 0, never a
        // negative value.
        double derinlik = 0;
        for (int k = 0; k <= 120; k++)
        {
            double x = xSol + (xSag - xSol) * k / 120.0;
            double ySurface = surface.YAt(x);
            double yBaslangic = model.GroundSurface.YAt(x);
            // Samples where either curve is undefined, such as outside the circle's x range, are
            // ignored.
            if (!double.IsFinite(ySurface) || !double.IsFinite(yBaslangic))
                continue;
            derinlik = Math.Max(derinlik, yBaslangic - ySurface);
        }

        return derinlik;
    }

    /// <summary>
    /// Daire derinliği hedef derinliğe eşit olan yarıçap katsayısını (yarıçap / yarım kiriş) [1.0005, 400] aralığında
    /// geometrik ikiye bölmeyle bulur. Hedef aralığın dışındaysa uç değer döner; sapma %2'yi aşarsa
    /// <paramref name="forceFactorOutsideBracket"/> true olur.
    /// </summary>
    private static double H(
        SlopeModel model,
        double xSag,
        double ySol,
        double xSag2,
        double ySag,
        double span,
        double derinlik,
        out bool forceFactorOutsideBracket)
    {
        forceFactorOutsideBracket = false;
        double GetirH(double fh)
        {
            SlipSurface? candidate = Hdx(xSag, ySol, xSag2, ySag, span / 2.0 * fh);
            return candidate == null ? double.NaN : Ht(model, candidate, xSag, xSag2);
        }

        // A factor of 1.0005 is nearly a semicircle and gives the deepest circle, while 400 gives
        // an almost flat arc. Depth falls as the factor grows, and the bisection relies on that.
        double lower = 1.0005;
        double upper = 400.0;
        double derin = GetirH(lower);
        double sığ = GetirH(upper);
        if (!double.IsFinite(derin) || derinlik >= derin)
        {
            // For example, if the deepest circle reaches 10, a target of 10.3 exceeds 10.2 and is
            // flagged, while 10.1 returns the lower end unflagged.
            forceFactorOutsideBracket = !double.IsFinite(derin) || (derinlik > derin * 1.02);
            return lower;
        }

        if (!double.IsFinite(sığ) || derinlik <= sığ)
        {
            // If the shallow depth is NaN, the comparison is false, so the flag stays false while
            // the upper end is returned.
            forceFactorOutsideBracket = derinlik < sığ * 0.98;
            return upper;
        }

        for (int i = 0; i < 60; i++)
        {
            // A geometric midpoint splits the 1-to-400 range evenly on a log scale.
            double mid = Math.Sqrt(lower * upper);
            double d = GetirH(mid);
            // An undefined depth is handled by moving the upper end down to mid.
            if (!double.IsFinite(d))
            {
                upper = mid;
                continue;
            }

            // A circle deeper than the target needs a flatter arc, so the lower factor rises.
            if (d > derinlik)
                lower = mid;
            else
                upper = mid;

            // The search stops once the bracket ratio is under 1.00001, or after 60 halvings.
            if (upper / lower < 1.00001)
                break;
        }

        return Math.Sqrt(lower * upper);
    }

    /// <summary>
    /// Measures the horizontal length over which the circle's lower arc runs below the given
    /// interface. A sample counts only where the interface lies at least a clearance below the
    /// ground, and callers compare the total with WeakLayerMinimumContact.
    /// </summary>
    private static double Teması(
        SlipSurface surface,
        Polyline interface1,
        SlopeModel model,
        double xSol,
        double xSag)
    {
        double arazYuksekligi = model.GroundSurface.Points.Max(q => q.Y);
        double arazMin = model.GroundSurface.Points.Min(q => q.Y);
        const int adim = 64;
        // The clearance is 5% of the ground's elevation range, but at least 0.5. For example,
        // ground from 10 to 30 gives 1.0.
        double noktaArali = Math.Max((arazYuksekligi - arazMin) * 0.05, 0.5);
        double dx = (xSag - xSol) / adim;
        double toplam = 0;
        // There are 65 samples, each adding dx, so full contact totals (xSag - xSol) × 65/64,
        // slightly more than the width.
        for (int k = 0; k <= adim; k++)
        {
            double x = xSol + k * dx;
            double yTirs = CircleGeometry.LowerArcY(surface.CenterX, surface.CenterY, surface.Radius, x);
            double yZemin = interface1.YAt(x);
            double yA = model.GroundSurface.YAt(x);
            // Arayüz arazinin yeterince altındaysa ve daire arayüzü kesiyorsa temas sayılır.
            if (double.IsFinite(yTirs) && double.IsFinite(yZemin) && double.IsFinite(yA) &&
                yA - yZemin >= noktaArali && yTirs < yZemin)
                toplam += dx;
        }

        return toplam;
    }

    /// <summary>
    /// İki arazi noktasını yatay bir tabanla birleştiren kama yüzeyleri üretir. <paramref name="derinlik"/> verilmişse
    /// taban yüksek ucun bu kadar altına, NaN ise alçak ucun altındaki 14 kademeye konur.
    /// </summary>
    private static void PolyganSurface(
        SlopeModel model,
        double xSol,
        double ySol,
        double xSag,
        double yDis,
        double derinlik,
        List<(SlipSurface surface, SurfaceGenerator generator)> liste)
    {
        // This is true when the left end is higher or level. The steep angles then go on the left
        // face and the shallow ones on the right.
        bool sağDis = ySol >= yDis;
        double lTop = Math.Min(ySol, yDis);
        double lSon = Math.Max(ySol, yDis);

        // Faces at the higher end use 45–75 degrees and faces at the lower end use 15–45, giving
        // 16 combinations per base level.
        double[] hiroDegerleri = { 45, 55, 65, 75 };
        double[] hiroA = { 15, 25, 35, 45 };
        // For example, a width of 20 gives 12, so undirected bases step down from the lower end by
        // 12/14 ≈ 0.86 to 12 below it.
        double tabanAraligi = Math.Max((xSag - xSol) * 0.6, 3.0);

        List<double> hAdaylari = new();
        if (double.IsFinite(derinlik))
        {
            hAdaylari.Add(lSon - derinlik);
        }
        else
        {
            for (int q = 1; q <= 14; q++)
                hAdaylari.Add(lTop - tabanAraligi * q / 14.0);
        }

        foreach (double yKisi in hAdaylari)
        {
            // A base must lie at least 0.2 below the lower end. A small target depth can therefore
            // leave no wedges at all.
            if (yKisi > lTop - 0.2)
                continue;

            foreach (double aR in hiroDegerleri)
            {
                foreach (double aS in hiroA)
                {
                    // For example, with ends (0,10) and (20,4) and depth 8, the base is at 2. At
                    // 45° on both faces, dR = 8 and dS = 2, giving base points (8,2) and (18,2).
                    double dR = ((sağDis ? ySol : yDis) - yKisi) / Math.Tan(aR * Math.PI / 180.0);
                    double dS = ((sağDis ? yDis : ySol) - yKisi) / Math.Tan(aS * Math.PI / 180.0);

                    Pt pDis;
                    Pt pUc;
                    if (sağDis)
                    {
                        pDis = new Pt(xSol + dR, yKisi);
                        pUc = new Pt(xSag - dS, yKisi);
                    }
                    else
                    {
                        pDis = new Pt(xSol + dS, yKisi);
                        pUc = new Pt(xSag - dR, yKisi);
                    }

                    // Angle pairs whose faces meet or cross, leaving a base shorter than 0.5, are
                    // discarded.
                    if (pUc.X - pDis.X < 0.5)
                        continue;

                    liste.Add((SlipSurface.MakePolygonal(new[]
                    {
                        new Pt(xSol, ySol),
                        pDis,
                        pUc,
                        new Pt(xSag, yDis)
                    }), SurfaceGenerator.Wedge));
                }
            }
        }
    }
}
