using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

internal static partial class AnalysisMath
{
    /// <summary>
    /// Otomatik e–log(p) çözümü (Casagrande): en büyük eğrilik noktası, oradaki teğet ve yatayın
    /// açıortayı; bakir kol (en büyük eğrilikten sonraki ilk yükleme noktaları) doğrusal regresyonla
    /// Cc'yi, boşaltma kolu Cr/Cs'yi verir; σ′p bakir doğru ile açıortayın kesişimidir.
    /// </summary>
    internal static ConsolidationCurveCalculation CalculateConsolidationCurve(
        IEnumerable<ConsolidationLaboratoryPoint> source,
        decimal inSituEffectiveStressKpa)
        => AutomaticConsolidationCurve(source, inSituEffectiveStressKpa, pachecoSilva: false);

    /// <summary>Otomatik çözüm, σ′p Pacheco Silva yapımıyla.</summary>
    internal static ConsolidationCurveCalculation CalculateConsolidationCurveV2(
        IEnumerable<ConsolidationLaboratoryPoint> source,
        decimal inSituEffectiveStressKpa)
        => AutomaticConsolidationCurve(source, inSituEffectiveStressKpa, pachecoSilva: true);

    private static ConsolidationCurveCalculation AutomaticConsolidationCurve(
        IEnumerable<ConsolidationLaboratoryPoint> source,
        decimal inSituEffectiveStressKpa,
        bool pachecoSilva)
    {
        var measured = (source ?? Enumerable.Empty<ConsolidationLaboratoryPoint>()).ToList();
        var empty = Array.Empty<ConsolidationCurvePoint>();
        ConsolidationCurveCalculation Fail(string message, IReadOnlyList<ConsolidationCurvePoint> pts) =>
            new(false, message, pts, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        if (measured.Count < 4)
            return Fail("Otomatik çözüm için en az 4 deney noktası gerekir.", empty);

        var points = measured
            .Select(point => new ConsolidationCurvePoint(point.PressureKpa > 0m ? point.PressureKpa : point.LoadKn, point.VoidRatio))
            .ToList();
        if (points.Any(point => point.PressureKpa <= 0m || point.VoidRatio < 0m))
            return Fail("Otomatik çözümde bütün basınçlar sıfırdan büyük ve e değerleri sıfır veya daha büyük olmalıdır.", points);

        // The first loading branch runs up to the first pressure drop; the unloading branch starts
        // at the highest pressure of that branch.
        int firstDrop = points.Count;
        for (int i = 1; i < points.Count; i++)
            if (points[i].PressureKpa < points[i - 1].PressureKpa) { firstDrop = i; break; }
        var loading = BuildMonotonicSequence(points.Take(firstDrop), increasing: true);
        var unloading = BuildMonotonicSequence(points.Skip(Math.Max(0, firstDrop - 1)), increasing: false);
        if (loading.Count < 3)
            return Fail("İlk yükleme kolunda en az 3 artan basınç noktası gerekir.", points);

        var xs = loading.Select(p => Math.Log10((double)p.PressureKpa)).ToList();
        var ys = loading.Select(p => (double)p.VoidRatio).ToList();

        // Largest curvature κ = |e''| / (1 + e'²)^1.5 at an interior point, by finite differences
        // on the uneven log spacing.
        int maxIndex = 1;
        double maxCurvature = double.MinValue, tangentSlope = 0;
        for (int i = 1; i < loading.Count - 1; i++)
        {
            double h1 = xs[i] - xs[i - 1], h2 = xs[i + 1] - xs[i];
            double d1 = (ys[i + 1] - ys[i - 1]) / (h1 + h2);
            double d2 = 2 * ((ys[i + 1] - ys[i]) / h2 - (ys[i] - ys[i - 1]) / h1) / (h1 + h2);
            double kappa = Math.Abs(d2) / Math.Pow(1 + d1 * d1, 1.5);
            if (kappa > maxCurvature) { maxCurvature = kappa; maxIndex = i; tangentSlope = d1; }
        }

        // Virgin branch: the loading points after the largest curvature, at least the last two.
        int virginStart = Math.Min(maxIndex + 1, loading.Count - 2);
        var virginFit = LinearRegression(xs.Skip(virginStart).ToList(), ys.Skip(virginStart).ToList());
        if (virginFit.Slope >= 0)
            return Fail("Bakir sıkışma kolunda e basınçla azalmıyor; Cc belirlenemedi.", points);

        // Cr/Cs from the unloading branch; without one, from the loading points before the largest
        // curvature (recompression).
        var crPoints = unloading.Count >= 2 ? unloading : loading.Take(maxIndex + 1).ToList();
        var crFit = LinearRegression(crPoints.Select(p => Math.Log10((double)p.PressureKpa)).ToList(),
            crPoints.Select(p => (double)p.VoidRatio).ToList());

        double xm = xs[maxIndex], ym = ys[maxIndex];
        double bisectorSlope = Math.Tan(0.5 * Math.Atan(tangentSlope));
        double bisectorIntercept = ym - bisectorSlope * xm;
        double casagrandeLog = Math.Abs(virginFit.Slope - bisectorSlope) < 1e-12
            ? double.NaN
            : (bisectorIntercept - virginFit.Intercept) / (virginFit.Slope - bisectorSlope);
        double casagrande = Math.Pow(10.0, casagrandeLog);

        double pacheco = 0;
        if (pachecoSilva)
        {
            // Pacheco Silva: the horizontal through e of the first loading point meets the virgin
            // line; the curve's e below that pressure, carried horizontally back to the virgin
            // line, gives σ′p.
            double xA = (ys[0] - virginFit.Intercept) / virginFit.Slope;
            double pA = Math.Pow(10.0, xA);
            double eCurve = TryInterpolateVoidRatioOnLoadingCurve(loading, (decimal)Math.Max(1e-9, Math.Min(pA, 1e12)), out var ec)
                ? (double)ec
                : (pA <= (double)loading[0].PressureKpa ? ys[0] : ys[^1]);
            pacheco = Math.Pow(10.0, (eCurve - virginFit.Intercept) / virginFit.Slope);
        }

        double preConsolidation = pachecoSilva ? pacheco : casagrande;
        if (double.IsNaN(preConsolidation) || double.IsInfinity(preConsolidation) || preConsolidation <= 0.0)
            return Fail("Eğriden sonlu ve pozitif bir ön konsolidasyon basıncı üretilemedi.", points);

        var effectivePressure = Math.Max(0.000001m, inSituEffectiveStressKpa);
        decimal e0;
        if (effectivePressure <= loading[0].PressureKpa) e0 = loading[0].VoidRatio;
        else if (effectivePressure >= loading[^1].PressureKpa) e0 = loading[^1].VoidRatio;
        else if (!TryInterpolateVoidRatioOnLoadingCurve(loading, effectivePressure, out e0)) e0 = loading[0].VoidRatio;

        var cc = Math.Abs(virginFit.Slope);
        var cr = Math.Abs(crFit.Slope);
        var method = pachecoSilva ? "Pacheco Silva" : "Casagrande";
        var note = $"Otomatik öneri ({method}): Cc={cc:0.####} (R²={virginFit.R2:0.###}), Cr/Cs={cr:0.####}, σ′p={preConsolidation:0.##} kPa, e₀={e0:0.####}; en büyük eğrilik ≈{Math.Pow(10.0, xm):0.##} kPa.";
        return new ConsolidationCurveCalculation(
            true,
            note,
            points,
            (decimal)cc,
            (decimal)cr,
            e0,
            (decimal)preConsolidation,
            (decimal)Math.Pow(10.0, xm),
            (decimal)tangentSlope,
            (decimal)bisectorSlope,
            (decimal)virginFit.Slope,
            (decimal)virginFit.Intercept,
            (decimal)crFit.Slope,
            (decimal)crFit.Intercept,
            (decimal)virginFit.R2,
            (decimal)crFit.R2,
            (decimal)ym,
            pachecoSilva ? (decimal)pacheco : 0m);
    }
}
