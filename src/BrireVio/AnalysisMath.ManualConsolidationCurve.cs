/*
 * Gathers numeric helpers for consolidation tests and raft-soil interaction. The manual
 * consolidation routine turns laboratory points into pressure and void-ratio pairs, checks the
 * user-picked index pairs, and fits a straight line in e versus log10 p through each pair. It then
 * intersects the Cc line with the half-angle bisector of the virgin line to get σ′p, and reads e₀
 * from the first loading branch. Every rejected input yields an unsuccessful result with a message
 * rather than an exception. The raft routine repeatedly builds and solves a mixed plate and soil
 * system, adjusting the set of contact cells until that set stops changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

internal static partial class AnalysisMath
{
    internal static ConsolidationCurveCalculation CalculateManualConsolidationCurve(
        IEnumerable<ConsolidationLaboratoryPoint> source,
        decimal inSituEffectiveStressKpa,
        int virginPoint1Index,
        int virginPoint2Index,
        int ccPoint1Index,
        int ccPoint2Index,
        int crPoint1Index,
        int crPoint2Index)
    {
        // A null source is treated as empty, so it fails the four-point check below rather than
        // throwing.
        var measured = (source ?? Enumerable.Empty<ConsolidationLaboratoryPoint>()).ToList();
        var empty = Array.Empty<ConsolidationCurvePoint>();
        if (measured.Count < 4)
        {
            return new ConsolidationCurveCalculation(false, "Manuel çözüm için en az 4 deney noktası gerekir.", empty, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // Pressure falls back to LoadKn only when PressureKpa is zero or negative; the next check
        // rejects the point if that fallback is also not positive.
        var points = measured
            .Select(point => new ConsolidationCurvePoint(point.PressureKpa > 0m ? point.PressureKpa : point.LoadKn, point.VoidRatio))
            .ToList();
        if (points.Any(point => point.PressureKpa <= 0m || point.VoidRatio < 0m))
        {
            return new ConsolidationCurveCalculation(false, "Manuel çözümde bütün basınçlar sıfırdan büyük ve e değerleri sıfır veya daha büyük olmalıdır.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // All six indices must lie inside the point list before any are used, so the direct
        // indexing further down cannot go out of range.
        if (new[] { virginPoint1Index, virginPoint2Index, ccPoint1Index, ccPoint2Index, crPoint1Index, crPoint2Index }
            .Any(index => index < 0 || index >= points.Count))
        {
            return new ConsolidationCurveCalculation(false, "Manuel seçim tamamlanmadı. Virgin/teğet, Cc ve Cr/Cs doğrularının her biri için ikişer nokta seçin.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // Fits the exact line through two points with x = log10 pressure and y = void ratio. Equal
        // pressures give a zero x-span, so it returns NaN slope and intercept with 0 as the third
        // value, which the NaN check after the fits turns into an error message.
        LinearFit FitTwo(ConsolidationCurvePoint first, ConsolidationCurvePoint second)
        {
            var x1 = Math.Log10((double)first.PressureKpa);
            var x2 = Math.Log10((double)second.PressureKpa);
            if (Math.Abs(x2 - x1) < 1e-12)
            {
                return new LinearFit(double.NaN, double.NaN, 0);
            }

            var slope = ((double)second.VoidRatio - (double)first.VoidRatio) / (x2 - x1);
            return new LinearFit(slope, (double)first.VoidRatio - slope * x1, 1);
        }

        // Identical indices would fit a line through one point, which the FitTwo zero-span check
        // would also catch; this check rejects them earlier with a clearer message.
        if (virginPoint1Index == virginPoint2Index || ccPoint1Index == ccPoint2Index || crPoint1Index == crPoint2Index)
        {
            return new ConsolidationCurveCalculation(false, "İki noktalı seçimlerde aynı deney noktası iki kez kullanılamaz.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // Collects the first loading branch: it starts at point 0, skips repeats of the previous
        // pressure, and stops at the first drop. Example: pressures 25, 50, 50, 100, 50 give
        // indices 0, 1, 3.
        var increasingLoadingIndices = new List<int> { 0 };
        for (var index = 1; index < points.Count; index++)
        {
            if (points[index].PressureKpa < points[index - 1].PressureKpa)
            {
                break;
            }

            if (points[index].PressureKpa > points[index - 1].PressureKpa)
            {
                increasingLoadingIndices.Add(index);
            }
        }

        if (increasingLoadingIndices.Count < 3)
        {
            return new ConsolidationCurveCalculation(false, "İlk yükleme kolunda en az 3 artan basınç noktası gerekir.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // The virgin and Cc pairs must come from that branch. The Cr pair may be any valid points,
        // including unloading ones.
        if (!increasingLoadingIndices.Contains(virginPoint1Index) || !increasingLoadingIndices.Contains(virginPoint2Index))
        {
            return new ConsolidationCurveCalculation(false, "Virgin/teğet doğrusu noktaları ilk yükleme kolundan seçilmelidir.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        if (!increasingLoadingIndices.Contains(ccPoint1Index) || !increasingLoadingIndices.Contains(ccPoint2Index))
        {
            return new ConsolidationCurveCalculation(false, "Cc doğrusu noktaları ilk yükleme / bakir sıkışma kolundan seçilmelidir.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        var virginFit = FitTwo(points[virginPoint1Index], points[virginPoint2Index]);
        var ccFit = FitTwo(points[ccPoint1Index], points[ccPoint2Index]);
        var crFit = FitTwo(points[crPoint1Index], points[crPoint2Index]);
        if (double.IsNaN(virginFit.Slope) || double.IsNaN(ccFit.Slope) || double.IsNaN(crFit.Slope))
        {
            return new ConsolidationCurveCalculation(false, "Seçilen iki noktada basınçlar birbirinden farklı olmalıdır.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        var virginX1 = Math.Log10((double)points[virginPoint1Index].PressureKpa);
        var virginX2 = Math.Log10((double)points[virginPoint2Index].PressureKpa);
        // The bisector passes through the midpoint of the two virgin points in log space and has
        // half the virgin line's angle to the log-pressure axis. Example: virgin points (10 kPa,
        // 1.0) and (100 kPa, 0.9) give slope −0.1, midpoint (1.5, 0.95), bisector slope ≈ −0.0499
        // and intercept ≈ 1.0248.
        var virginMidX = 0.5 * (virginX1 + virginX2);
        var virginMidY = virginFit.Slope * virginMidX + virginFit.Intercept;
        var bisectorSlope = Math.Tan(0.5 * Math.Atan(virginFit.Slope));
        var bisectorIntercept = virginMidY - bisectorSlope * virginMidX;
        // Parallel lines have no intersection, and dividing by the near-zero slope difference
        // below would blow up.
        if (Math.Abs(ccFit.Slope - bisectorSlope) < 1e-12)
        {
            return new ConsolidationCurveCalculation(false, "Cc doğrusu ile Casagrande açıortayı kesiştirilemedi. Seçilen noktaları kontrol edin.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        // Solves bisector = Cc line for log10 p. Continuing the example, a Cc line through (100
        // kPa, 0.9) and (1000 kPa, 0.6) has slope −0.3 and intercept 1.5, giving x ≈ 1.90 and σ′p
        // ≈ 79 kPa.
        var intersectionLogPressure = (bisectorIntercept - ccFit.Intercept) / (ccFit.Slope - bisectorSlope);
        var preConsolidationPressure = Math.Pow(10.0, intersectionLogPressure);
        if (double.IsNaN(preConsolidationPressure) || double.IsInfinity(preConsolidationPressure) || preConsolidationPressure <= 0.0)
        {
            return new ConsolidationCurveCalculation(false, "Seçilen doğrulardan sonlu ve pozitif bir ön konsolidasyon basıncı üretilemedi.", points, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        }

        var loadingSequence = increasingLoadingIndices.Select(i => points[i]).ToList();
        // The in-situ stress is floored at a tiny positive value, so the log interpolation never
        // sees zero or a negative number.
        var effectivePressure = Math.Max(0.000001m, inSituEffectiveStressKpa);
        decimal e0;
        string e0Source;
        // e₀ is clamped to the branch end points outside its pressure span. Inside the span it is
        // interpolated linearly in log pressure. The last branch is a fallback if interpolation
        // reports no segment.
        if (effectivePressure <= loadingSequence[0].PressureKpa)
        {
            e0 = loadingSequence[0].VoidRatio;
            e0Source = "ilk yükleme noktasına sınırlandı";
        }
        else if (effectivePressure >= loadingSequence[^1].PressureKpa)
        {
            e0 = loadingSequence[^1].VoidRatio;
            e0Source = "son yükleme noktasına sınırlandı";
        }
        else if (TryInterpolateVoidRatioOnLoadingCurve(loadingSequence, effectivePressure, out var interpolatedE0))
        {
            e0 = interpolatedE0;
            e0Source = "ilk yükleme eğrisinde log enterpolasyon";
        }
        else
        {
            e0 = loadingSequence[0].VoidRatio;
            e0Source = "ilk yükleme noktası";
        }

        // Both compression indices are reported as magnitudes, while the signed slopes and
        // intercepts are also returned for drawing the lines.
        var cc = Math.Abs(ccFit.Slope);
        var cr = Math.Abs(crFit.Slope);
        // Yalnızca bilgilendirme: bulunan σ'ₚ ilk yükleme kolunun basınç aralığının dışındaysa
        // çözüm yine de üretilir; kullanıcıya açık bir uyarı dönülür.
        var loadingMin = (double)loadingSequence.Min(point => point.PressureKpa);
        var loadingMax = (double)loadingSequence.Max(point => point.PressureKpa);
        var rangeWarning = (preConsolidationPressure < loadingMin || preConsolidationPressure > loadingMax)
            ? " UYARI: σ′p girilen ilk yükleme basınç aralığının dışındadır; seçilen doğruları kontrol edin."
            : string.Empty;
        // The antilog of the mean log pressure is the geometric mean of the two virgin pressures,
        // for example √(10·100) ≈ 31.62 kPa.
        var interpolation = Math.Pow(10.0, virginMidX);
        var note = $"Manuel doğrular: Cc={cc:0.####}, Cr/Cs={cr:0.####}, σ′p={preConsolidationPressure:0.##} kPa, e₀={e0:0.####} ({e0Source}). Virgin/teğet referansı ≈{interpolation:0.##} kPa.{rangeWarning}";
        return new ConsolidationCurveCalculation(
            true,
            note,
            points,
            (decimal)cc,
            (decimal)cr,
            e0,
            (decimal)preConsolidationPressure,
            (decimal)interpolation,
            (decimal)virginFit.Slope,
            (decimal)bisectorSlope,
            (decimal)ccFit.Slope,
            (decimal)ccFit.Intercept,
            (decimal)crFit.Slope,
            (decimal)crFit.Intercept,
            1m,
            1m,
            0m,
            0m);
    }

    /// <summary>
    /// Reduces a point stream to a strictly monotonic sequence. A point at the same pressure as the
    /// last kept point replaces it, so the later void ratio wins. A point moving the wrong way is
    /// skipped without ending the scan. Example, increasing: 10, 20, 15, 20, 40 keeps 10, 20 (the
    /// second one), 40.
    /// </summary>
    private static List<ConsolidationCurvePoint> BuildMonotonicSequence(IEnumerable<ConsolidationCurvePoint> source, bool increasing)
    {
        var output = new List<ConsolidationCurvePoint>();
        foreach (var point in source)
        {
            if (output.Count == 0)
            {
                output.Add(point);
                continue;
            }

            var last = output[^1];
            if (point.PressureKpa == last.PressureKpa)
            {
                output[^1] = point;
                continue;
            }

            if (increasing && point.PressureKpa > last.PressureKpa)
            {
                output.Add(point);
            }
            else if (!increasing && point.PressureKpa < last.PressureKpa)
            {
                output.Add(point);
            }
        }

        return output;
    }

    /// <summary>
    /// Expects loading in ascending pressure order. It returns false for an empty list, a
    /// non-positive pressure, or a pressure outside every segment. A single point returns its void
    /// ratio for any positive pressure.
    /// </summary>
    private static bool TryInterpolateVoidRatioOnLoadingCurve(IReadOnlyList<ConsolidationCurvePoint> loading, decimal effectivePressureKpa, out decimal voidRatio)
    {
        voidRatio = 0m;
        if (loading.Count == 0 || effectivePressureKpa <= 0m)
        {
            return false;
        }

        if (loading.Count == 1)
        {
            voidRatio = loading[0].VoidRatio;
            return true;
        }

        var pressure = Math.Log10((double)effectivePressureKpa);
        for (var index = 0; index < loading.Count - 1; index++)
        {
            var left = loading[index];
            var right = loading[index + 1];
            // The first segment whose closed range contains the pressure is used, so a pressure
            // equal to a shared end point takes the lower segment.
            if (effectivePressureKpa < left.PressureKpa || effectivePressureKpa > right.PressureKpa)
                continue;
            var leftLog = Math.Log10((double)left.PressureKpa);
            var rightLog = Math.Log10((double)right.PressureKpa);
            if (Math.Abs(rightLog - leftLog) < 1e-12)
            {
                voidRatio = left.VoidRatio;
                return true;
            }

            // Linear interpolation of e against log10 p. Example: (50 kPa, 0.90) and (200 kPa,
            // 0.80) at 100 kPa gives ratio ≈ 0.5 and e ≈ 0.85.
            var ratio = (decimal)((pressure - leftLog) / (rightLog - leftLog));
            voidRatio = left.VoidRatio + ratio * (right.VoidRatio - left.VoidRatio);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ordinary least squares of y on x. Empty or mismatched inputs return all zeros. One point
    /// gives a horizontal line through it with 1 as the third value, and otherwise the third value
    /// is R².
    /// </summary>
    private static LinearFit LinearRegression(IReadOnlyList<double> xs, IReadOnlyList<double> ys)
    {
        if (xs.Count == 0 || xs.Count != ys.Count)
        {
            return new LinearFit(0, 0, 0);
        }
        if (xs.Count == 1)
        {
            return new LinearFit(0, ys[0], 1);
        }

        var avgX = xs.Average();
        var avgY = ys.Average();
        var sxx = 0.0;
        var sxy = 0.0;
        for (var index = 0; index < xs.Count; index++)
        {
            var dx = xs[index] - avgX;
            sxx += dx * dx;
            sxy += dx * (ys[index] - avgY);
        }

        // When all x values coincide, the slope is taken as 0 and the line becomes the mean of y.
        var slope = Math.Abs(sxx) < 1e-18 ? 0 : sxy / sxx;
        var intercept = avgY - slope * avgX;
        var total = 0.0;
        var residual = 0.0;
        for (var index = 0; index < xs.Count; index++)
        {
            var fitted = slope * xs[index] + intercept;
            var dy = ys[index] - avgY;
            var error = ys[index] - fitted;
            total += dy * dy;
            residual += error * error;
        }

        // Constant y gives zero total variance, which is reported as a perfect fit of 1. Otherwise
        // R² is clamped to [0, 1].
        var r2 = total < 1e-18 ? 1 : Math.Clamp(1 - residual / total, 0, 1);
        return new LinearFit(slope, intercept, r2);
    }

    /// <summary>
    /// Picks the coefficient by string prefix of soil type, then falls back to substrings of
    /// condition. The order matters: the "Kum ve" prefix must be tested before "Kum", which would
    /// also match it. For "Kil", the overconsolidated case takes priority over the disturbed case.
    /// </summary>
    private static decimal MenardAlpha(string soilType, string condition)
    {
        var overconsolidated = condition.StartsWith("Aşırı", StringComparison.OrdinalIgnoreCase);
        var disturbed = condition.StartsWith("Ayrışmış", StringComparison.OrdinalIgnoreCase);
        if (soilType.StartsWith("Turba", StringComparison.OrdinalIgnoreCase))
            return 1m;
        if (soilType.StartsWith("Kil", StringComparison.OrdinalIgnoreCase))
            return overconsolidated ? 1m : disturbed ? 0.50m : 2 / 3.0m;
        if (soilType.StartsWith("Silt", StringComparison.OrdinalIgnoreCase))
            return overconsolidated ? 2 / 3.0m : 0.50m;
        if (soilType.StartsWith("Kum ve", StringComparison.OrdinalIgnoreCase))
            return overconsolidated ? 1 / 3.0m : 0.25m;
        if (soilType.StartsWith("Kum", StringComparison.OrdinalIgnoreCase))
            return overconsolidated ? 0.50m : 1 / 3.0m;
        if (condition.Contains("çok çatlaklı", StringComparison.OrdinalIgnoreCase))
            return 1 / 3.0m;
        if (condition.Contains("az çatlaklı", StringComparison.OrdinalIgnoreCase))
            return 2 / 3.0m;
        return 0.50m;
    }

    /// <summary>
    /// Depth selection is half-open [start, end), so a point exactly at a zone boundary belongs
    /// only to the deeper zone.
    /// </summary>
    private static decimal ZoneHarmonic(IEnumerable<PressuremeterPoint> points, decimal start, decimal end)
        => HarmonicMean(points.Where(p => p.Depth >= start && p.Depth < end).Select(p => p.Em));

    /// <summary>
    /// Non-positive values are dropped before taking exp of the mean natural log, and an empty
    /// result gives 0. Example: 2 and 8 give 4.
    /// </summary>
    private static decimal GeometricMean(IEnumerable<decimal> source)
    {
        var values = source.Where(value => value > 0m).Select(value => (double)value).ToList();
        return values.Count == 0
            ? 0m
            : (decimal)Math.Exp(values.Average(value => Math.Log(value)));
    }

    /// <summary>
    /// Non-positive values are dropped, which also avoids division by zero. Example: 2 and 8 give 2
    /// / (0.5 + 0.125) = 3.2.
    /// </summary>
    private static decimal HarmonicMean(IEnumerable<decimal> source)
    {
        var values = source.Where(value => value > 0m).ToList();
        return values.Count == 0
            ? 0m
            : values.Count / values.Sum(value => 1 / value);
    }

    /// <summary>
    /// Piecewise-linear table lookup, clamped to the first and last y outside the table. Each loop
    /// step is reached only with x above xs[index], so a segment is used only when its x-span is
    /// positive.
    /// </summary>
    private static decimal Interpolate(decimal x, IReadOnlyList<decimal> xs, IReadOnlyList<decimal> ys)
    {
        if (x <= xs[0])
        {
            return ys[0];
        }

        for (var index = 0; index < xs.Count - 1; index++)
        {
            if (x <= xs[index + 1])
            {
                var ratio = (x - xs[index]) / (xs[index + 1] - xs[index]);
                return ys[index] + ratio * (ys[index + 1] - ys[index]);
            }
        }

        return ys[^1];
    }

    /// <summary>
    /// Aktif temas hücresi döngüsü: MITC4 Mindlin plak rijitliği ile zemin esneklik matrisini
    /// birlikte çözer; çekme tepkisi veren hücreleri temastan çıkarır, zeminden ayrılıp yeniden
    /// oturan hücreleri temasa geri alır. Aynı temas durumu tekrar ederse çevrim hatası verir.
    /// </summary>
    internal static MindlinRaftInteractionResult CalculateMindlinRaftInteractionMasked(
        IReadOnlyList<RigidRaftCell> cells,
        IReadOnlyList<int[]> elementNodes,
        int nodeCount,
        decimal cellB, decimal cellL,
        decimal[,] soilFlexibility,
        IReadOnlyList<decimal> appliedPressures,
        decimal concreteElasticModulus, decimal concretePoisson, decimal thickness,
        decimal shearCorrection = 0.833333333333333333m)
    {
        // Validation throws on bad input instead of returning a failure object, unlike the
        // consolidation routine.
        if (cells == null || cells.Count < 3)
            throw new ArgumentException("Mindlin radye çözümü için en az 3 aktif temas hücresi gerekir.", nameof(cells));
        if (elementNodes == null || elementNodes.Count != cells.Count)
            throw new ArgumentException("Aktif eleman bağlantıları hücre sayısıyla uyumlu değil.", nameof(elementNodes));
        if (nodeCount < 4)
            throw new ArgumentOutOfRangeException(nameof(nodeCount));
        if (elementNodes.Any(e => e == null || e.Length != 4 || e.Any(n => n < 0 || n >= nodeCount)))
            throw new ArgumentException("MITC4 eleman bağlantıları geçersiz.", nameof(elementNodes));
        if (cellB <= 0m || cellL <= 0m)
            throw new ArgumentOutOfRangeException(nameof(cellB));
        if (concreteElasticModulus <= 0m)
            throw new ArgumentOutOfRangeException(nameof(concreteElasticModulus));
        if (thickness <= 0m)
            throw new ArgumentOutOfRangeException(nameof(thickness));
        if (soilFlexibility.GetLength(0) != cells.Count || soilFlexibility.GetLength(1) != cells.Count)
            throw new ArgumentException("Zemin esneklik matrisi hücre sayısıyla uyumlu değil.", nameof(soilFlexibility));
        if (appliedPressures == null || appliedPressures.Count != cells.Count)
            throw new ArgumentException("Uygulanan basınç dizisi hücre sayısıyla uyumlu değil.", nameof(appliedPressures));

        var cellCount = cells.Count;
        // Each node carries three unknowns in the order vertical displacement, rotation θx and
        // rotation θy. The averaging below reads them at node*3, node*3+1 and node*3+2.
        var displacementCount = nodeCount * 3;
        // Poisson's ratio is clamped to [0, 0.49] and the shear factor to [0.1, 1] before the
        // plate stiffness is built once for the whole iteration.
        var poisson = Math.Clamp((double)concretePoisson, 0d, 0.49d);
        var elastic = (double)concreteElasticModulus;
        var thick = (double)thickness;
        var shear = Math.Clamp((double)shearCorrection, 0.1d, 1.0d);
        var kPlateApplied = BuildMindlinMitc4MaskedPlateStiffness(elementNodes, nodeCount,
            (double)cellB, (double)cellL, elastic, poisson, thick, shear);
        var active = Enumerable.Repeat(true, cellCount).ToArray();
        var reactions = new decimal[cellCount];
        // These arrays hold one value per cell, namely the average of that cell's four nodes, not
        // one value per node.
        var nodeUz = new decimal[cellCount];
        var nodeTx = new decimal[cellCount];
        var nodeTy = new decimal[cellCount];
        var displacements = new double[displacementCount];

        decimal applied = 0m;
        for (var index = 0; index < cellCount; index++)
            applied += appliedPressures[index] * cells[index].Area;
        if (applied <= 0m)
            throw new InvalidOperationException("Mindlin radye çözümü için net pozitif düşey dış yük bulunamadı.");
        var meanPressure = Math.Abs(applied) / cells.Sum(c => c.Area);
        // The tension threshold scales with the mean applied pressure. Example: 150 mean pressure
        // gives 1.5e-4, and very small loads use the 1e-6 floor.
        var tolerance = Math.Max(1e-6m, meanPressure * 1e-6m);
        var seenStates = new HashSet<string>(StringComparer.Ordinal);
        var iter = 0;
        for (; iter < 60; iter++)
        {
            var activeIndices = Enumerable.Range(0, cellCount).Where(i => active[i]).ToList();
            if (activeIndices.Count < 3)
                throw new InvalidOperationException("Mindlin radye aktif temas alanı yetersiz kaldı.");

            // Plak rijitliği, aktif temas tepkisi sütunları ve zemin uyum satırlarıyla karma
            // denklem sistemi kurulur; her satır en büyük mutlak katsayısına göre ölçeklenir.
            int n = displacementCount + activeIndices.Count;
            // Unknowns are all plate displacements followed by one reaction pressure per currently
            // active cell, so the system size changes whenever the active set changes.
            var a = new double[n, n];
            var b = new double[n];
            for (var r = 0; r < displacementCount; r++)
                for (var c = 0; c < displacementCount; c++)
                    a[r, c] = kPlateApplied[r, c];
            // Applied load goes to every cell, active or not, with a quarter of pressure times
            // area placed on each of its four nodes' vertical rows.
            for (var e = 0; e < cellCount; e++)
            {
                var q = (double)(appliedPressures[e] * cells[e].Area / 4m);
                foreach (var node in elementNodes[e])
                    b[node * 3] += q;
            }
            // An active cell's reaction pressure enters the same vertical rows with weight area/4,
            // so it acts against the applied load in equilibrium.
            for (var column = 0; column < activeIndices.Count; column++)
            {
                var cell = activeIndices[column];
                var patch = (double)(cells[cell].Area / 4m);
                foreach (var node in elementNodes[cell])
                    a[node * 3, displacementCount + column] += patch;
            }
            // Each compatibility row makes the mean vertical displacement of the cell's four nodes
            // equal the soil settlement from all active reactions. Its right-hand side stays zero.
            for (var row = 0; row < activeIndices.Count; row++)
            {
                var targetCell = activeIndices[row];
                var raw = displacementCount + row;
                foreach (var node in elementNodes[targetCell])
                    a[raw, node * 3] += 0.25;
                for (var column = 0; column < activeIndices.Count; column++)
                {
                    var sourceCell = activeIndices[column];
                    a[raw, displacementCount + column] = -(double)soilFlexibility[targetCell, sourceCell];
                }
            }

            for (var i = 0; i < n; i++)
            {
                var rowMax = 0d;
                for (var c = 0; c < n; c++)
                    rowMax = Math.Max(rowMax, Math.Abs(a[i, c]));
                if (rowMax <= 1e-20d)
                    continue;
                for (var c = 0; c < n; c++)
                    a[i, c] /= rowMax;
                b[i] /= rowMax;
            }
            // Row scaling divides each equation by a constant, so the solution is unchanged.
            var x = SolveLinearSystem(a, b);
            Array.Copy(x, 0, displacements, 0, displacementCount);
            Array.Fill(reactions, 0m);
            for (var row = 0; row < activeIndices.Count; row++)
                reactions[activeIndices[row]] = (decimal)x[displacementCount + row];
            // Her hücre için Uz, θx, θy değerleri dört düğümün ortalaması olarak üretilir.
            for (var cell = 0; cell < cellCount; cell++)
            {
                var uz = 0d;
                var txAverage = 0d;
                var tyAverage = 0d;
                foreach (var node in elementNodes[cell])
                {
                    uz += 0.25d * displacements[node * 3];
                    txAverage += 0.25d * displacements[node * 3 + 1];
                    tyAverage += 0.25d * displacements[node * 3 + 2];
                }
                nodeUz[cell] = (decimal)uz;
                nodeTx[cell] = (decimal)txAverage;
                nodeTy[cell] = (decimal)tyAverage;
            }

            var changed = false;
            // Any active cell pulling on the soil beyond the tolerance is released. Reactivation
            // is tested only in a pass where nothing was released.
            foreach (var cell in activeIndices)
            {
                if (reactions[cell] < -tolerance)
                {
                    active[cell] = false;
                    changed = true;
                }
            }
            if (!changed)
            {
                for (var cell = 0; cell < cellCount; cell++)
                {
                    if (active[cell])
                        continue;
                    // The predicted settlement uses only positive reactions from active cells. If
                    // the plate under an inactive cell settles more than that, plus a small
                    // margin, the cell is pressing on the soil again and rejoins contact.
                    var predicted = 0m;
                    for (var source = 0; source < cellCount; source++)
                        if (active[source])
                            predicted += soilFlexibility[cell, source] * Math.Max(0m, reactions[source]);
                    if (nodeUz[cell] > predicted + 1e-7m)
                    {
                        active[cell] = true;
                        changed = true;
                    }
                }
            }
            // Inactive and negative reactions are zeroed, so the returned pressures are never
            // negative.
            for (var cell = 0; cell < cellCount; cell++)
            {
                if (!active[cell] || reactions[cell] < 0m)
                    reactions[cell] = 0m;
            }

            // Each distinct active set is stored as a 0/1 string. Reaching a set already stored
            // means the releases and reactivations are cycling.
            var stateSignature = new string(active.Select(value => value ? '1' : '0').ToArray());
            if (!changed)
            {
                // Incrementing before the break makes iter the number of passes solved. A
                // first-pass convergence reports 1.
                iter++;
                break;
            }
            if (!seenStates.Add(stateSignature))
                throw new InvalidOperationException("Mindlin radye temas iterasyonu çevrime girdi.");
        }
        if (iter >= 60)
            throw new InvalidOperationException("Mindlin radye temas iterasyonu yakınsamadı.");

        // Resultants and first moments about the cell X and Y coordinates are summed for both
        // applied load and soil reaction. Their differences, returned below, show any imbalance.
        decimal totalApplied = 0m;
        decimal contactAppliedMoment = 0m;
        decimal contactAppliedMomentX = 0m;
        decimal totalSoil = 0m;
        decimal contactSoilMoment = 0m;
        decimal contactSoilMomentX = 0m;
        var lifted = 0;
        for (var index = 0; index < cellCount; index++)
        {
            var pressure = appliedPressures[index];
            var reaction = Math.Max(0m, reactions[index]);
            reactions[index] = reaction;
            var area = cells[index].Area;
            totalApplied += pressure * area;
            contactAppliedMoment += pressure * area * cells[index].Y;
            contactAppliedMomentX += pressure * area * cells[index].X;
            totalSoil += reaction * area;
            contactSoilMoment += reaction * area * cells[index].Y;
            contactSoilMomentX += reaction * area * cells[index].X;
            // This counts cells whose reaction exceeds the tolerance, so liftedRatio is that count
            // divided by all cells.
            if (reaction > tolerance)
                lifted++;
        }
        var liftedRatio = (decimal)lifted / cellCount;

        return new MindlinRaftInteractionResult(
            reactions,
            nodeUz,
            nodeTx,
            nodeTy,
            active.ToArray(),
            liftedRatio,
            iter,
            totalSoil - totalApplied,
            contactSoilMoment - contactAppliedMoment,
            contactSoilMomentX - contactAppliedMomentX);
    }
}
