/*
 * Numeric helpers for soil and foundation checks. The SPT liquefaction path takes a blow count and
 * fines content through an iterative overburden correction, then cyclic resistance, depth
 * reduction, magnitude and overburden factors, and finally a factor of safety. Other helpers
 * compute net contact pressure, a rock bearing value with a spacing factor, the vertical stress
 * under a uniformly loaded rectangle, and linear base pressure under moments. Two routines measure
 * angular distortion on a settlement grid; the corner-to-center one interpolates its center value
 * with SettlementAt. All members are static and share no state: decimals are turned into doubles
 * for exp, pow and trigonometry, then turned back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio;

internal static partial class AnalysisMath
{
    internal const string SwellingClayMissing = "C girilmedi";

    internal static decimal CalculateBi2014DeltaN(decimal fineContentPercent)
    {
        // The 0.01 shift keeps FC = 0 from dividing by zero. There the squared term (15.7/0.01)²
        // dominates, so the exponent is hugely negative and the result is effectively 0. At FC =
        // 35 the exponent is 1.63 + 0.277 − 0.201 ≈ 1.706, giving about 5.51 blows.
        var fc = (double)Math.Clamp(fineContentPercent, 0m, 100m) + 0.01;
        var delta = Math.Exp(1.63 + 9.7 / fc - Math.Pow(15.7 / fc, 2));
        return (decimal)Math.Max(0.0, delta);
    }

    internal static (decimal CN, decimal N1_60, decimal N1_60Cs) CalculateBi2014Cn(
        decimal n60,
        decimal effectiveStressKpa,
        decimal fineContentPercent,
        bool cnBir = false)
    {
        // When cnBir is set, no overburden correction is applied: CN is fixed at 1, and N1_60cs is
        // just N60 plus the fines increment.
        if (cnBir)
        {
            var cn = 1m;
            return (cn, Math.Max(0, n60), Math.Max(0, n60) + CalculateBi2014DeltaN(fineContentPercent));
        }

        // A zero or negative effective stress would make 100/σ' undefined. Such stresses get the
        // 1.7 upper cap on CN instead of an iteration.
        if (effectiveStressKpa <= 0)
        {
            const decimal fallbackCn = 1.7m;
            return (fallbackCn, fallbackCn * Math.Max(0, n60), fallbackCn * Math.Max(0, n60) + CalculateBi2014DeltaN(fineContentPercent));
        }

        var n = (double)Math.Max(0, n60);
        var sigma = (double)effectiveStressKpa;
        var delta = (double)CalculateBi2014DeltaN(fineContentPercent);
        var cnCurrent = 1.0;
        var n1 = n + delta;
        // CN depends on N1_60cs and N1_60cs depends on CN, so this fixed-point loop repeats until
        // N1_60cs changes by less than 1e-6 or 50 passes run out. In the exponent N1 is limited to
        // 0..46, and CN itself never exceeds 1.7. At σ' = 100 kPa the ratio is 1, so CN = 1
        // whatever the exponent.
        for (var i = 0; i < 50; i++)
        {
            var exponent = 0.784 - 0.0768 * Math.Sqrt(Math.Min(46.0, Math.Max(0.0, n1)));
            var next = Math.Min(1.7, Math.Pow(100.0 / sigma, exponent));
            var nextN1 = next * n + delta;
            var converge = Math.Abs(nextN1 - n1);
            cnCurrent = next;
            n1 = nextN1;
            if (converge < 0.000001) break;
        }

        // N1_60 is CN·N60 without the fines increment, while the third tuple item is n1, which
        // already includes delta.
        var n1Value = cnCurrent * n;
        return ((decimal)cnCurrent, (decimal)n1Value, (decimal)n1);
    }

    internal static decimal CalculateBi2014Crr75(decimal n1_60cs)
    {
        var n = (double)Math.Max(0, n1_60cs);
        // At 37.5 or above the soil is treated as non-liquefiable and the resistance is pinned at
        // the 2.0 cap. Below that, N = 0 gives exp(−2.8) ≈ 0.061.
        if (n >= 37.5) return 2.0m;

        var crr = Math.Exp(n / 14.1 + Math.Pow(n / 126.0, 2.0) - Math.Pow(n / 23.6, 3.0) + Math.Pow(n / 25.4, 4.0) - 2.8);
        return (decimal)Math.Min(2.0, crr);
    }

    internal static decimal CalculateBi2014Rd(decimal depth, decimal mw)
    {
        var d = (double)Math.Max(0m, depth);
        var m = (double)Math.Max(0.01m, mw);
        var alpha = -1.012 - 1.126 * Math.Sin(d / 11.73 + 5.133);
        var beta = 0.106 + 0.118 * Math.Sin(d / 11.28 + 5.142);
        // The result is clamped to 0..1. At depth 0 and Mw 7.5, alpha ≈ 0.016 and beta ≈ −0.0013
        // give exp(0.006) ≈ 1.006, which the clamp turns into 1.
        return (decimal)Math.Clamp(Math.Exp(alpha + beta * m), 0.0, 1.0);
    }

    internal static decimal CalculateBi2014Msf(decimal mw, decimal n1_60cs)
    {
        var m = (double)Math.Max(0.01m, mw);
        var n1 = (double)Math.Max(0m, n1_60cs);
        var msfMax = Math.Min(2.2, 1.09 + Math.Pow(n1 / 31.5, 2.0));
        // At Mw 7.5, 8.64·exp(−1.875) ≈ 1.325 cancels the 1.325 term, so MSF ≈ 1 for any N1_60cs.
        // Smaller magnitudes raise it toward msfMax, and the result is floored at 0.1.
        var msf = 1.0 + (msfMax - 1.0) * (8.64 * Math.Exp(-m / 4.0) - 1.325);
        return (decimal)Math.Max(0.1, msf);
    }

    internal static decimal CalculateBi2014KSigma(decimal effectiveStressKpa, decimal n1_60cs)
    {
        // A zero or negative stress cannot go into the logarithm, so the 1.1 cap is returned
        // directly. At σ' = 100 kPa, ln(1) = 0 gives Kσ = 1. Higher stresses give values below 1.
        if (effectiveStressKpa <= 0) return 1.1m;

        var n1 = Math.Min(37.0, (double)Math.Max(0m, n1_60cs));
        var c = Math.Min(0.3, 1.0 / (18.9 - 2.55 * Math.Sqrt(n1)));
        var ksigma = 1.0 - c * Math.Log((double)effectiveStressKpa / 100.0);
        return (decimal)Math.Min(1.1, ksigma);
    }

    internal static decimal Bi2014N60(
        int n,
        decimal ce,
        decimal cr,
        decimal cs,
        decimal cb)
        => CalculateN60(n, ce, cr, cs, cb, true);

    internal static BoulangerIdrissSptCalculation CalculateBoulangerIdriss2014(
        decimal n60,
        decimal fineContentPercent,
        decimal totalStressKpa,
        decimal effectiveStressKpa,
        decimal depth,
        decimal mw,
        decimal amaxOverG,
        bool cnBir = false)
    {
        // CN is computed first because N1_60cs feeds the liquefiability test, CRR, MSF and Kσ.
        var cn = CalculateBi2014Cn(n60, effectiveStressKpa, fineContentPercent, cnBir);
        var delta = CalculateBi2014DeltaN(fineContentPercent);
        var canLiquefy = effectiveStressKpa > 0 && cn.N1_60Cs < 37.5m;
        var crr75 = canLiquefy ? CalculateBi2014Crr75(cn.N1_60Cs) : 0m;
        var rd = CalculateBi2014Rd(depth, mw);
        var msf = CalculateBi2014Msf(mw, cn.N1_60Cs);
        var ksigma = CalculateBi2014KSigma(effectiveStressKpa, cn.N1_60Cs);
        // The stress ratio is left at 0 unless the total stress, the effective stress and the
        // acceleration are all positive. For example, amax/g 0.3, σ 100, σ' 50 and rd 0.9 give
        // 0.65·0.3·2·0.9 = 0.351.
        var csr = totalStressKpa > 0 && effectiveStressKpa > 0 && amaxOverG > 0
            ? 0.65m * amaxOverG * (totalStressKpa / effectiveStressKpa) * rd
            : 0m;
        var fsCanCompute = canLiquefy && csr > 0;
        // A factor of safety of 0 is also returned when it could not be computed. The canLiquefy
        // and fsCanCompute flags in the result tell that case apart from a real zero.
        var fs = fsCanCompute ? crr75 * msf * ksigma / csr : 0m;

        return new BoulangerIdrissSptCalculation(
            cn.CN,
            cn.N1_60,
            delta,
            cn.N1_60Cs,
            crr75,
            rd,
            msf,
            ksigma,
            csr,
            fs,
            canLiquefy,
            fsCanCompute);
    }

    internal static decimal CalculatePositiveNetContactPressure(
        decimal contactPressure,
        decimal excavationEffectiveStress)
        => Math.Max(0m, contactPressure - Math.Max(0m, excavationEffectiveStress));

    internal static EurocodeAnnexGRockCalculation CalculateEurocodeAnnexGRockBearing(
        int rockGroup,
        decimal ucsMpa,
        decimal discontinuitySpacingMm,
        bool jointsOpenOrInfilled)
    {
        var group = Math.Clamp(rockGroup, 1, 4);
        var ucs = Math.Max(0.01m, ucsMpa);
        var spacing = Math.Max(1m, discontinuitySpacingMm);
        // Inputs outside UCS 1.25–100 MPa or spacing 60–1000 mm still produce intermediate values,
        // but the effective bearing value becomes 0.
        var isValid = ucs >= 1.25m && ucs <= 100m && spacing >= 60m && spacing <= 1000m;
        // This coefficient table matches EurocodeAnnexGGroupCoefficient. A change to one should be
        // made to both.
        var alpha = group switch
        {
            1 => 1.10m,
            2 => 0.62m,
            3 => 0.29m,
            _ => 0.14m
        };
        var spacingFactor = EurocodeAnnexGSpacingFactor(spacing);
        // Group 1, UCS 10 MPa and spacing 200 mm (factor 1.0) give 1.10·10^0.78 ≈ 6.63 MPa. That
        // is below the 10 MPa concrete limit, so 6.63 MPa is the effective value.
        var quRock = alpha * (decimal)Math.Pow((double)ucs, 0.78) * spacingFactor;
        var concreteLimit = ucs * (jointsOpenOrInfilled ? 0.50m : 1.00m);
        var effective = isValid ? Math.Max(0m, Math.Min(quRock, concreteLimit)) : 0m;
        // The five state labels are chosen by UCS thresholds at 1.25, 5, 12.5 and 50 MPa.
        var state = ucs < 1.25m
            ? "Çok zayıf"
            : ucs < 5m ? "Zayıf"
            : ucs < 12.5m ? "Orta zayıf"
            : ucs < 50m ? "Orta sağlam" : "Sağlam";

        // The effective value is reported in MPa, in kPa (×1000) and in tonne-force per square
        // metre (×101.97).
        return new EurocodeAnnexGRockCalculation(
            group,
            ucs,
            spacing,
            quRock,
            concreteLimit,
            effective,
            effective * 1000m,
            effective * 101.9716213m,
            state,
            isValid);
    }

    internal static decimal EurocodeAnnexGSpacingFactor(decimal discontinuitySpacingMm)
    {
        var s = Math.Max(1m, discontinuitySpacingMm);
        // The factor is piecewise linear and continuous: 0.55 up to 60 mm, 1.00 at 200, 1.30 at
        // 600 and 1.42 at 1000 mm. It then rises 0.08 per further 1000 mm, capped at 1.50. For
        // example, 400 mm gives 1.00 + 0.5·0.30 = 1.15.
        if (s <= 60m) return 0.55m;
        if (s <= 200m) return 0.55m + (s - 60m) / 140m * 0.45m;
        if (s <= 600m) return 1.00m + (s - 200m) / 400m * 0.30m;
        if (s <= 1000m) return 1.30m + (s - 600m) / 400m * 0.12m;
        return Math.Min(1.50m, 1.42m + (s - 1000m) / 1000m * 0.08m);
    }

    internal static decimal EurocodeAnnexGGroupCoefficient(int rockGroup) =>
        Math.Clamp(rockGroup, 1, 4) switch { 1 => 1.10m, 2 => 0.62m, 3 => 0.29m, _ => 0.14m };

    internal static decimal CalculateRectangularUniformLoadInfluence(
        decimal x1,
        decimal x2,
        decimal y1,
        decimal y2,
        decimal depth)
    {
        // Gives the influence of a loaded rectangle with one corner above the observation point
        // and sides x and y at depth z. A zero-width side contributes nothing. Atan2 on the signed
        // product x·y lets corners on either side of the point add or subtract correctly.
        double Primitive(double x, double y, double z)
        {
            if (Math.Abs(x) < 1e-15 || Math.Abs(y) < 1e-15) return 0.0;
            var r = Math.Sqrt(x * x + y * y + z * z);
            var atan = Math.Atan2(x * y, z * r);
            var term = x * y * z / r * (1.0 / (x * x + z * z) + 1.0 / (y * y + z * z));
            return (atan + term) / (2.0 * Math.PI);
        }

        if (depth <= 0)
        {
            // Derinlik sıfır olunca integral yalnızca yüke değen/kesişen dikdörtgen bölgeye
            // indirgenir. Analitik ilkelde üstte gözlem noktasında tekillik oluşmasın diye
            // etki katsayısı yüklü alanın içinde 1, dışında 0 verilir.
            if (x1 <= 0m && x2 >= 0m && y1 <= 0m && y2 >= 0m) return 1m;
            return 0m;
        }

        var z = (double)depth;
        // The four signed corner terms combine by superposition into the influence of the
        // rectangle spanning x1..x2 and y1..y2. Rounding is then clamped into 0..1.
        var influence = Primitive((double)x2, (double)y2, z)
            - Primitive((double)x1, (double)y2, z)
            - Primitive((double)x2, (double)y1, z)
            + Primitive((double)x1, (double)y1, z);
        return Math.Clamp((decimal)influence, 0m, 1m);
    }

    internal static decimal CalculateRectangularUniformLoadStressIncrease(
        decimal pressure,
        decimal foundationB,
        decimal foundationL,
        decimal observationX,
        decimal observationY,
        decimal depthBelowFoundation)
    {
        // The foundation is centred on the origin, and the rectangle is re-expressed relative to
        // the observation point. For example, B = 2, L = 4 and a point at (0, 0) give x −1..1 and
        // y −2..2.
        if (pressure <= 0 || foundationB <= 0 || foundationL <= 0) return 0m;

        var halfX = foundationB / 2m;
        var halfY = foundationL / 2m;
        var x1 = -halfX - observationX;
        var x2 = halfX - observationX;
        var y1 = -halfY - observationY;
        var y2 = halfY - observationY;
        return pressure * CalculateRectangularUniformLoadInfluence(x1, x2, y1, y2, depthBelowFoundation);
    }

    // q(x,y)=q_B(x)q_L(y)/q_c yaklaşımında projeksiyon oranı,f katmanı aynı şekli
    // (q_B/q_c)·(q_L/q_c) diye yeniden hesaplamadan kullanabilsin.
    internal static decimal CalculateSeparablePressureSurface(
        decimal qB,
        decimal qL,
        decimal centerPressure)
    {
        // A non-positive center pressure or a negative factor gives 0. For example, qB 120, qL 90
        // and a center pressure of 100 give 108.
        if (centerPressure <= 0 || qB < 0 || qL < 0) return 0m;
        return qB * qL / centerPressure;
    }

    internal static decimal CalculateLinearBasePressure(
        decimal verticalLoad,
        decimal momentX,
        decimal momentY,
        decimal foundationB,
        decimal foundationL,
        decimal x,
        decimal y)
    {
        if (verticalLoad <= 0 || foundationB <= 0 || foundationL <= 0) return 0m;
        var area = foundationB * foundationL;
        var inertiaX = foundationB * foundationL * foundationL * foundationL / 12m;
        var inertiaY = foundationL * foundationB * foundationB * foundationB / 12m;
        // The pressure is the average V/A plus the two bending terms, and it is not floored at
        // zero, so a corner can come out negative. For example, V 1000, B = L = 2, My 200 and x =
        // 1 give 250 + 200·1/1.333 = 400.
        var pressure = verticalLoad / area;

        if (inertiaX > 0) pressure += momentX * y / inertiaX;
        if (inertiaY > 0) pressure += momentY * x / inertiaY;

        return pressure;
    }

    internal static AngularDistortionResult CalculateMaximumAdjacentAngularDistortion(
        IReadOnlyList<SettlementSurfacePoint> points)
    {
        if (points == null || points.Count < 2)
        {
            return new AngularDistortionResult(false, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // Sorted distinct coordinates define grid indices, so neighbours are found by index even
        // when the spacing is uneven. The map keeps the last point for each duplicated coordinate.
        var xs = points.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var ys = points.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();

        if (xs.Count == 0 || ys.Count == 0)
        {
            return new AngularDistortionResult(false, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        var map = points
            .GroupBy(p => (p.X, p.Y))
            .ToDictionary(g => g.Key, g => g.Last());

        // The −1 start marks that no pair has been found yet. In that case the result's validity
        // flag is false and the distortion is reported as 0.
        decimal maxDistortion = -1m;
        decimal pairDeltaCm = 0m;
        decimal pairDistanceM = 0m;
        SettlementSurfacePoint pairA = default;
        SettlementSurfacePoint pairB = default;

        (int DxIndex, int DyIndex)[] directions =
        {
            (1, 0),   // X yönünde
            (0, 1),   // Y yönünde
            (1, 1),   // çapraz
            (1, -1)   // çapraz ters yön
        };

        for (var yi = 0; yi < ys.Count; yi++)
        {
            for (var xi = 0; xi < xs.Count; xi++)
            {
                var key = (xs[xi], ys[yi]);
                if (!map.TryGetValue(key, out var a)) continue;

                // Only the forward directions are checked (right, up, diagonal, anti-diagonal), so
                // each adjacent pair is compared once. Missing neighbours are skipped.
                foreach (var (dxIndex, dyIndex) in directions)
                {
                    var ai = xi + dxIndex;
                    var aj = yi + dyIndex;

                    if (ai < 0 || ai >= xs.Count || aj < 0 || aj >= ys.Count) continue;

                    var nextKey = (xs[ai], ys[aj]);
                    if (!map.TryGetValue(nextKey, out var b)) continue;

                    var dx = b.X - a.X;
                    var dy = b.Y - a.Y;
                    var distanceM = (decimal)Math.Sqrt((double)(dx * dx + dy * dy));
                    if (distanceM <= 0) continue;

                    var deltaCm = Math.Abs(b.SettlementCm - a.SettlementCm);
                    // Centimetres are turned into metres to give a dimensionless slope. For
                    // example, 2 cm over 5 m is 0.004, reported as a tilt of 1/250.
                    var distortion = deltaCm / 100m / distanceM;

                    // The strict comparison keeps the first pair found when several share the
                    // maximum.
                    if (distortion > maxDistortion)
                    {
                        maxDistortion = distortion;
                        pairDeltaCm = deltaCm;
                        pairDistanceM = distanceM;
                        pairA = a;
                        pairB = b;
                    }
                }
            }
        }

        var xMin = xs[0];
        var xMax = xs[^1];
        var yMin = ys[0];
        var yMax = ys[^1];

        // Each edge value is the mean settlement along the extreme grid line. The edge-to-edge
        // slopes below divide their difference by the full span and are signed.
        var yAtXMin = points.Where(p => p.X == xMin).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
        var yAtXMax = points.Where(p => p.X == xMax).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
        var xAtYMin = points.Where(p => p.Y == yMin).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
        var yAtYMax = points.Where(p => p.Y == yMax).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();

        var spanX = xMax - xMin;
        var spanY = yMax - yMin;

        var distortionX = spanX > 0 ? (yAtXMax - yAtXMin) / 100m / spanX : 0m;
        var distortionY = spanY > 0 ? (yAtYMax - xAtYMin) / 100m / spanY : 0m;
        var tilt = maxDistortion > 0 ? 1m / maxDistortion : 0m;

        return new AngularDistortionResult(
            maxDistortion >= 0m,
            pairA.X,
            pairA.Y,
            pairB.X,
            pairB.Y,
            pairDeltaCm,
            pairDistanceM,
            Math.Max(0m, maxDistortion),
            tilt,
            distortionX,
            distortionY);
    }

    private static decimal GridStep(IReadOnlyList<decimal> sorted)
    {
        decimal step = 0m;
        for (var i = 1; i < sorted.Count; i++)
        {
            var d = sorted[i] - sorted[i - 1];
            if (d > 0.000001m && (step == 0m || d < step)) step = d;
        }
        return step;
    }

    // Exact grid point or bilinear interpolation inside a valid inspection cell.
    // Points outside the sampled grid are intentionally unavailable instead of clamped.
    private static decimal? SettlementAt(
        Dictionary<(decimal X, decimal Y), SettlementSurfacePoint> map,
        IReadOnlyList<decimal> xs,
        IReadOnlyList<decimal> ys,
        decimal x,
        decimal y)
    {
        // The four cell corners must all exist, otherwise null is returned. A point on a shared
        // grid line falls in the lower cell, which is the first interval matched. Distinct sorted
        // coordinates keep the divisors non-zero. For example, corners 1, 2, 3 and 4 cm at tx = ty
        // = 0.5 give 2.5 cm.
        if (map.TryGetValue((x, y), out var exact)) return exact.SettlementCm;

        var xIndex = -1;
        var yIndex = -1;
        for (var i = 0; i + 1 < xs.Count; i++)
            if (xs[i] <= x && x <= xs[i + 1]) { xIndex = i; break; }
        for (var j = 0; j + 1 < ys.Count; j++)
            if (ys[j] <= y && y <= ys[j + 1]) { yIndex = j; break; }
        if (xIndex < 0 || yIndex < 0) return null;

        if (!map.TryGetValue((xs[xIndex], ys[yIndex]), out var c00)
            || !map.TryGetValue((xs[xIndex + 1], ys[yIndex]), out var c10)
            || !map.TryGetValue((xs[xIndex], ys[yIndex + 1]), out var c01)
            || !map.TryGetValue((xs[xIndex + 1], ys[yIndex + 1]), out var c11)) return null;

        var tx = (x - xs[xIndex]) / (xs[xIndex + 1] - xs[xIndex]);
        var ty = (y - ys[yIndex]) / (ys[yIndex + 1] - ys[yIndex]);
        return c00.SettlementCm * (1m - tx) * (1m - ty)
               + c10.SettlementCm * tx * (1m - ty)
               + c01.SettlementCm * (1m - tx) * ty
               + c11.SettlementCm * tx * ty;
    }

    // Köşe noktalarından merkeze bağıl çökme farkı ve açısal distorsiyon.
    // Merkezde grid noktası yoksa grid içindeki bilineer değerden alınır.
    internal static AngularDistortionResult CalculateCornerToCenterDistortion(
        IReadOnlyList<SettlementSurfacePoint> points)
    {
        var none = new AngularDistortionResult(false, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        if (points == null || points.Count < 4) return none;

        var xs = points.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var ys = points.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
        if (xs.Count < 2 || ys.Count < 2) return none;

        var map = points
            .GroupBy(p => (p.X, p.Y))
            .ToDictionary(g => g.Key, g => g.Last());

        // The center is the midpoint of the grid's extent, not the centroid of the points.
        var cx = (xs[0] + xs[^1]) / 2m;
        var cy = (ys[0] + ys[^1]) / 2m;

        var centerSettlement = SettlementAt(map, xs, ys, cx, cy);
        if (centerSettlement is null) return none;

        decimal maxDistortion = -1m;
        decimal deltaCm = 0m;
        decimal distanceM = 0m;
        decimal pairX = 0m;
        decimal pairY = 0m;

        decimal[] cornerXs = { xs[0], xs[^1] };
        decimal[] cornerYs = { ys[0], ys[^1] };

        foreach (var kx in cornerXs)
        {
            foreach (var ky in cornerYs)
            {
                // A missing bounding corner is replaced by the point nearest to it by squared
                // distance. On a tie the first such point in input order is used.
                var found = map.TryGetValue((kx, ky), out var p)
                    ? p
                    : points.OrderBy(q =>
                        (q.X - kx) * (q.X - kx) + (q.Y - ky) * (q.Y - ky)).First();

                var dx = cx - found.X;
                var dy = cy - found.Y;
                var d = (decimal)Math.Sqrt((double)(dx * dx + dy * dy));
                // A corner point that sits on the center is skipped. If all are skipped, the
                // result is the invalid one.
                if (d <= 0m) continue;

                var dCm = Math.Abs(found.SettlementCm - centerSettlement.Value);
                var distortion = dCm / 100m / d;

                if (distortion > maxDistortion)
                {
                    maxDistortion = distortion;
                    deltaCm = dCm;
                    distanceM = d;
                    pairX = found.X;
                    pairY = found.Y;
                }
            }
        }

        if (maxDistortion < 0m) return none;

        // The second point of the pair is always the center. The edge-slope fields are left at
        // zero here.
        return new AngularDistortionResult(
            true,
            pairX,
            pairY,
            cx,
            cy,
            deltaCm,
            distanceM,
            maxDistortion,
            maxDistortion > 0m ? 1m / maxDistortion : 0m,
            0m,
            0m);
    }

}
