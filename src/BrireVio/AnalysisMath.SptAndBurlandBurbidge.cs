/*
 * Geotechnical and seismic design arithmetic, all on decimal with double used only inside Math
 * calls. It covers stress increase below a footing, SPT blow-count corrections, site soil factors
 * and design spectrum values, SPT-based bearing capacity, Burland–Burbidge settlement with its
 * depth and thickness helpers, swelling potential, and volumetric strain from N1,60 and CSR. The
 * methods share no state. Each clamps its own inputs, so callers may chain results, such as the
 * thickness and z1 helpers feeding CalculateBurlandBurbidge, without checking signs first.
 */
namespace BrireVio;

internal static partial class AnalysisMath
{
    internal static decimal CalculateFoundationStressIncrease(
        decimal qnet,
        decimal b,
        decimal l,
        decimal area,
        string foundationType,
        decimal depthBelowFoundation,
        string method)
    {
        // Returns zero for non-positive load or size, and returns the full qnet at or above the
        // base, where there is no depth to spread over.
        if (qnet <= 0m || b <= 0m || l <= 0m)
            return 0m;
        if (depthBelowFoundation <= 0m)
            return qnet;

        string type = (foundationType ?? string.Empty).Trim();
        bool isStrip = type == "Sürekli";
        bool isCircular = type == "Dairesel Tekil";

        // The load-spread branch widens each plan dimension by 2z/tan(63.5°). For z = 1,
        // tan(63.5°) ≈ 2.006, so the allowance ≈ 0.997; a 2 m strip then carries 2/2.997 ≈ 0.667
        // of qnet.
        if (method.StartsWith("63", StringComparison.Ordinal) || method.Contains("2:1", StringComparison.Ordinal))
        {
            decimal spreadAllowance = 2m * depthBelowFoundation / (decimal)Math.Tan(63.5 * Math.PI / 180d);
            if (isStrip)
                return qnet * b / Math.Max(0.000001m, b + spreadAllowance);
            if (isCircular)
            {
                decimal radius = (decimal)Math.Sqrt((double)(4m * Math.Max(0.000001m, area) / (decimal)Math.PI));
                decimal spreadRadius = radius + spreadAllowance;
                return qnet * radius * radius / Math.Max(0.000001m, spreadRadius * spreadRadius);
            }

            return qnet * b * l / ((b + spreadAllowance) * (l + spreadAllowance));
        }

        double depth = (double)depthBelowFoundation;
        if (isStrip)
        {
            double halfB = Math.Max(0.000001d, (double)b / 2d);
            // Boussinesq strip ratio under the centre line. For b = 2 and z = 1, halfB = 1, giving
            // (2/π)(π/4 + 0.5) ≈ 0.818.
            double ratio = 2d / Math.PI * (Math.Atan(halfB / depth) + halfB * depth / (halfB * halfB + depth * depth));
            return qnet * (decimal)Math.Clamp(ratio, 0d, 1d);
        }

        if (isCircular)
        {
            double radius = Math.Sqrt((double)Math.Max(0.000001m, area) / Math.PI);
            // Centre ratio under a uniformly loaded circle, 1 − 1/(1+(r/z)²)^1.5; at r = z it is 1
            // − 2^-1.5 ≈ 0.646.
            double ratio = 1d - 1d / Math.Pow(1d + (radius / depth) * (radius / depth), 1.5d);
            return qnet * (decimal)Math.Clamp(ratio, 0d, 1d);
        }

        // alpha and beta use half the footing sides, so each is a corner term of a quarter
        // rectangle. Dividing by π instead of 4π sums all four quarters to give the centre value.
        double alpha = (double)b / (2d * depth);
        double beta = (double)l / (2d * depth);
        double r = Math.Sqrt(alpha * alpha + beta * beta + 1d);
        double nz = 2d * alpha * beta * r /
            Math.Max(0.000001d, alpha * alpha + beta * beta + alpha * alpha * beta * beta + 1d) *
            ((alpha * alpha + beta * beta + 2d) / (alpha * alpha + beta * beta + 1d));
        double m = alpha * alpha + beta * beta - alpha * alpha * beta * beta + 1d;
        // Atan2 keeps the angle in (0, π) when m turns negative for wide footings at shallow
        // depth, where a plain Atan would jump to the wrong branch.
        double angleTerm = Math.Atan2(2d * alpha * beta * r, m);
        double rectangularRatio = Math.Clamp((nz + angleTerm) / Math.PI, 0d, 1d);
        return qnet * (decimal)rectangularRatio;
    }

    /// <summary>
    /// Negative counts and factors are floored to zero. Without full correction only the energy
    /// factor ce is applied; with it, cr, cs and cb multiply in as well.
    /// </summary>
    internal static decimal CalculateN60(int n, decimal ce, decimal cr, decimal cs, decimal cb, bool useFullCorrection)
    {
        decimal factor = Math.Max(0m, ce);
        decimal result = Math.Max(0, n) * factor;
        if (useFullCorrection)
        {
            result *= Math.Max(0m, cr) * Math.Max(0m, cs) * Math.Max(0m, cb);
        }
        return result;
    }

    internal static decimal CalculateN1_60(int n, decimal ce, decimal cr, decimal cs, decimal cb, decimal cn)
    {
        // All six factors are applied at once, with no optional step; any negative factor becomes
        // zero and so zeroes the result.
        return Math.Max(0, n) * Math.Max(0m, ce) * Math.Max(0m, cr) * Math.Max(0m, cs) * Math.Max(0m, cb) * Math.Max(0m, cn);
    }


    internal static decimal LocalSoilFactorFs(string siteClass, decimal ss)
    {
        // The class is matched after trimming and upper-casing, so " zd" selects the ZD row; an
        // unknown class yields a row of zeros and therefore a factor of 0.
        string z = (siteClass ?? string.Empty).Trim().ToUpperInvariant();
        decimal[] xs = { 0.25m, 0.50m, 0.75m, 1.00m, 1.25m, 1.50m };
        decimal[] ys = z switch
        {
            "ZA" => new[] { 0.8m, 0.8m, 0.8m, 0.8m, 0.8m, 0.8m },
            "ZB" => new[] { 0.9m, 0.9m, 0.9m, 0.9m, 0.9m, 0.9m },
            "ZC" => new[] { 1.3m, 1.3m, 1.2m, 1.2m, 1.2m, 1.2m },
            "ZD" => new[] { 1.6m, 1.4m, 1.2m, 1.1m, 1.0m, 1.0m },
            "ZE" => new[] { 2.4m, 1.7m, 1.3m, 1.1m, 0.9m, 0.8m },
            _ => new[] { 0m, 0m, 0m, 0m, 0m, 0m }
        };
        // Interpolated on Ss and held flat outside 0.25–1.50. For ZD at Ss = 0.6: t = 0.4 between
        // 1.4 and 1.2, giving 1.32.
        return InterpolateClamped(ss, xs, ys);
    }

    internal static decimal LocalSoilFactorF1(string siteClass, decimal s1)
    {
        string z = (siteClass ?? string.Empty).Trim().ToUpperInvariant();
        decimal[] xs = { 0.10m, 0.20m, 0.30m, 0.40m, 0.50m, 0.60m };
        decimal[] ys = z switch
        {
            "ZA" => new[] { 0.8m, 0.8m, 0.8m, 0.8m, 0.8m, 0.8m },
            "ZB" => new[] { 0.8m, 0.8m, 0.8m, 0.8m, 0.8m, 0.8m },
            "ZC" => new[] { 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.4m },
            "ZD" => new[] { 2.4m, 2.2m, 2.0m, 1.9m, 1.8m, 1.7m },
            "ZE" => new[] { 4.2m, 3.3m, 2.8m, 2.4m, 2.2m, 2.0m },
            _ => new[] { 0m, 0m, 0m, 0m, 0m, 0m }
        };
        // Same scheme on S1 over 0.10–0.60. For ZE at S1 = 0.15: halfway from 4.2 to 3.3, giving
        // 3.75.
        return InterpolateClamped(s1, xs, ys);
    }

    internal static (decimal Sms, decimal Sm1, decimal Sds, decimal Sd1)
        CalculateDesignSpectrumParameters(decimal ss, decimal s1, decimal fs, decimal f1)
    {
        // Site factors scale mapped accelerations, with negatives floored to zero before
        // multiplying.
        decimal sms = Math.Max(0m, ss) * Math.Max(0m, fs);
        decimal sm1 = Math.Max(0m, s1) * Math.Max(0m, f1);
        decimal sds = sms;
        decimal sd1 = sm1;
        return (sms, sm1, sds, sd1);
    }

    /// <summary>
    /// Expects xs strictly ascending and the same length as ys; values beyond either end return the
    /// end ordinate rather than extrapolating.
    /// </summary>
    private static decimal InterpolateClamped(decimal x, decimal[] xs, decimal[] ys)
    {
        if (x <= xs[0]) return ys[0];
        if (x >= xs[^1]) return ys[^1];
        for (int i = 0; i < xs.Length - 1; i++)
        {
            if (x >= xs[i] && x <= xs[i + 1])
            {
                decimal t = (x - xs[i]) / (xs[i + 1] - xs[i]);
                return ys[i] + t * (ys[i + 1] - ys[i]);
            }
        }
        return ys[^1];
    }


    internal static SptBearingCalculation CalculateSptBearing(decimal averageN, decimal b, decimal df, decimal zoneTop, decimal zoneBottom)
    {
        averageN = Math.Max(0m, averageN);
        b = Math.Max(0.01m, b);
        df = Math.Max(0m, df);
        // The depth factor is capped at 1.33; for df = 1 and b = 1 it reaches exactly 1.33.
        decimal cdf = Math.Min(1.33m, 1m + 0.33m * df / b);
        // Narrow footings up to 1.2 m use the linear form. Wider ones use the ((b+0.3)/b)² width
        // term; for b = 2 that term is 1.3225.
        decimal qa = b <= 1.2m
            ? 20m * averageN * cdf
            : 12.5m * averageN * (decimal)Math.Pow((double)((b + 0.3m) / b), 2) * cdf;
        // The fourth value is qa divided by 9.807; the zone bounds pass through unchanged.
        return new(averageN, cdf, Math.Max(0m, qa), Math.Max(0m, qa / 9.807m), zoneTop, zoneBottom);
    }

    internal static BurlandBurbidgeCalculation CalculateBurlandBurbidge(
        decimal averageN60, decimal b, decimal l, decimal qnetKpa, decimal dz, decimal z1, string soilType,
        bool dynamicLongTerm, decimal years = 40m)
    {
        // With no usable N60, a zeroed record keeps the depth inputs, the μ pair and qnet, and
        // carries the literal label in place of a z1 rule.
        if (averageN60 <= 0m)
            return new(0m, 0m, 0m, 0m, Math.Max(0m, z1), Math.Max(0m, dz), 0m,
                dynamicLongTerm ? 0.70m : 0.30m, dynamicLongTerm ? 0.80m : 0.20m,
                0m, Math.Max(0m, qnetKpa), 0m, 0m, "SPT-N60 yok", soilType);

        averageN60 = Math.Max(0.01m, averageN60);
        b = Math.Max(0.01m, b);
        // Length is forced to at least the width, so L/B ≥ 1 and the shape factor never falls
        // below 1.
        l = Math.Max(b, l);
        dz = Math.Max(0m, dz);
        z1 = Math.Max(0.01m, z1);
        // Years are floored at 3, so log10(years/3) is never negative and ft is at least 1 +
        // muLong.
        years = Math.Max(3m, years);

        decimal n = averageN60;
        if (soilType.Contains("İnce", StringComparison.OrdinalIgnoreCase) ||
            soilType.Contains("Silt", StringComparison.OrdinalIgnoreCase))
        {
            // For soils matching "İnce" or "Silt", counts above 15 are halved in excess: N60 = 25
            // becomes 20. Soils matching "Çakıl" are raised by 25%.
            if (averageN60 > 15m) n = averageN60 - 0.5m * (averageN60 - 15m);
        }
        else if (soilType.Contains("Çakıl", StringComparison.OrdinalIgnoreCase))
        {
            n = 1.25m * averageN60;
        }
        n = Math.Max(0.01m, n);
        decimal fs = 1.71m / (decimal)Math.Pow((double)n, 1.4d);
        decimal lb = l / b;
        // Shape factor ((1.25·L/B)/(L/B+0.25))²; a square gives exactly 1, and it tends towards
        // 1.5625 as L/B grows.
        decimal fb = (decimal)Math.Pow((double)(1.25m * lb / (lb + 0.25m)), 2);
        // Thickness correction for a compressible layer thinner than z1; dz = z1/2 gives 0.5 × 1.5
        // = 0.75.
        decimal fh = dz < z1 ? (dz / z1) * (2m - dz / z1) : 1m;
        fh = Math.Clamp(fh, 0m, 1m);
        decimal muLong = dynamicLongTerm ? 0.70m : 0.30m;
        decimal muShort = dynamicLongTerm ? 0.80m : 0.20m;
        decimal ft = 1m + muLong + muShort * (decimal)Math.Log10((double)(years / 3m));
        // The settlement combines fb, fh, ft, qnet, B^0.7 and the compressibility index fs. The
        // next figure divides it by 10.
        decimal displacementMm = fb * fh * ft * Math.Max(0m, qnetKpa) * (decimal)Math.Pow((double)b, 0.7d) * fs;
        return new(
            averageN60,
            n,
            fs,
            fb,
            z1,
            dz,
            fh,
            muLong,
            muShort,
            ft,
            Math.Max(0m, qnetKpa),
            Math.Max(0m, displacementMm),
            Math.Max(0m, displacementMm / 10m),
            z1 < 2m * b * 0.999m ? "N sabit/artıyor → z1=B^0,75" : "N azalıyor → z1=2B",
            soilType);
    }

    internal static SwellingCalculation CalculateSwelling(decimal plasticityIndex, decimal clayPercent)
    {
        // A missing or zero clay fraction returns an unflagged result; a positive one avoids
        // division by zero in the ratio.
        if (clayPercent <= 0m)
            return new(false, 0m, 0m, SwellingClayMissing, SwellingClayMissing, 0);

        decimal ofsa = Math.Max(0m, plasticityIndex) / clayPercent;
        decimal sp = ofsa > 0m ? 0.000036m * (decimal)Math.Pow((double)ofsa, 2.44d) * (decimal)Math.Pow((double)clayPercent, 3.44d) : 0m;
        string ofsaClass = ofsa <= 0m ? "PI yok (NP)" : ofsa < 0.75m ? "Düşük" : ofsa <= 1.25m ? "Orta" : "Yüksek";
        // Rank bands are <15, <24, ≤46 and above, so 46 exactly is rank 3 and 46.01 is rank 4.
        int spRank = sp < 15m ? 1 : sp < 24m ? 2 : sp <= 46m ? 3 : 4;
        string spClass = spRank switch
        {
            1 => "Düşük",
            2 => "Orta",
            3 => "Yüksek",
            _ => "Çok yüksek"
        };
        return new(true, ofsa, sp, ofsaClass, spClass, spRank);
    }

    internal static decimal BurlandBurbidgeZ1(decimal b, bool nDecreasing)
    {
        b = Math.Max(0.01m, b);
        // For B = 4, a non-decreasing N gives 4^0.75 ≈ 2.83 m, while a decreasing N gives 8 m.
        return nDecreasing ? 2m * b : (decimal)Math.Pow((double)b, 0.75d);
    }

    internal static decimal BurlandBurbidgeCompressibleThickness(IEnumerable<(decimal Top, decimal Bottom, bool IsGranular)> layers, decimal df, decimal boreholeDepth)
    {
        decimal maxDepth = Math.Max(0.01m, boreholeDepth - df);
        bool fineSoilActive = false;
        decimal cumulativeThickness = df;
        // Layers ending at or above the base are skipped. Granular ground before any fine layer
        // returns the full depth below the base. Otherwise contiguous fine layers accumulate,
        // stopping at granular ground or at a gap over 1 mm.
        foreach (var layer in layers.OrderBy(item => item.Top))
        {
            if (layer.Bottom <= df) continue;
            if (layer.IsGranular && fineSoilActive) break;
            if (layer.IsGranular) return maxDepth;
            if (fineSoilActive && layer.Top > cumulativeThickness + 0.001m) break;
            fineSoilActive = true;
            cumulativeThickness = Math.Max(cumulativeThickness, layer.Bottom);
        }
        if (!fineSoilActive) return maxDepth;
        // Example: df = 1, fine 0–3, fine 3–5, sand 5–8, borehole 10 gives a cumulative bottom of
        // 5 and a thickness of 4.
        return Math.Max(0.01m, Math.Min(boreholeDepth, cumulativeThickness) - df);
    }

    internal static decimal EstimateTokimatsuSeedVolumetricStrain(decimal n160, decimal csrM75)
    {
        n160 = Math.Max(0m, n160);
        csrM75 = Math.Clamp(csrM75, 0m, 0.55m);
        if (csrM75 <= 0m)
            return 0m;

        // The low-N limits reach full size only at CSR ≥ 0.10; at 0.05 they are halved, so the 10%
        // limit becomes 0.735.
        decimal highFactor = Math.Clamp(csrM75 / 0.10m, 0m, 1m);
        decimal n10Limit() => 1.47m * highFactor;
        decimal n5Limit() => 3.59m * highFactor;
        decimal n4Limit() => 5.56m * highFactor;
        decimal n3Limit() => 7.68m * highFactor;

        decimal Curve(decimal[] xs, decimal[] ys) => Interpolate(csrM75, xs, ys);
        decimal[] xs = { 0m, 0.05m, 0.10m, 0.15m, 0.20m, 0.25m, 0.30m, 0.35m, 0.40m, 0.45m, 0.50m };

        decimal n2 = Curve(xs, new[] { 0m, 5.0m, 10.1m, 12.9m, 14.1m, 14.2m, 14.35m, 14.4m, 14.4m, 14.4m, 14.4m });
        decimal n1 = Curve(xs, new[] { 0m, 5.2m, 11.6m, 15.4m, 18.6m, 22.5m, 25.3m, 27.1m, 27.8m, 28.3m, 28.5m });
        decimal n05 = Curve(xs, new[] { 0m, 5.3m, 12.3m, 17.2m, 20.3m, 24.5m, 27.1m, 29.4m, 31.2m, 32.2m, 33.0m });
        decimal n02 = Curve(xs, new[] { 0m, 5.4m, 12.8m, 17.8m, 22.1m, 26.0m, 29.7m, 30.6m, 33.0m, 34.0m, 34.8m });
        decimal n01 = Curve(xs, new[] { 0m, 5.5m, 13.2m, 18.4m, 22.6m, 27.0m, 31.0m, 32.0m, 34.6m, 35.5m, 36.0m });

        // Points run from high strain to low, with N1,60 rising. A segment whose end is not beyond
        // its start is skipped, so only rising segments are interpolated.
        var points = new (decimal N160, decimal Strain)[]
        {
            (n10Limit(), 10m),
            (n5Limit(), 5m),
            (n4Limit(), 4m),
            (n3Limit(), 3m),
            (n2, 2m),
            (n1, 1m),
            (n05, 0.5m),
            (n02, 0.2m),
            (n01, 0.1m)
        };

        if (n160 <= points[0].N160) return 10m;
        for (int i = 0; i < points.Length - 1; i++)
        {
            var start = points[i];
            var end = points[i + 1];
            if (end.N160 <= start.N160 || n160 > end.N160) continue;
            decimal t = (n160 - start.N160) / (end.N160 - start.N160);
            return Math.Max(0m, start.Strain + t * (end.Strain - start.Strain));
        }

        // Past the 0.1% point, strain falls linearly to zero over 5 more blows; at n01 + 2.5 it is
        // 0.05.
        decimal cutoff = n01 + 5m;
        if (n160 >= cutoff) return 0m;
        return 0.1m * (cutoff - n160) / Math.Max(0.0001m, cutoff - n01);
    }
}
