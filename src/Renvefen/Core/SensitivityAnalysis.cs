/*
 * Measures how the critical factor of safety reacts when one soil or load parameter is scaled by
 * set percentages. Run searches the unchanged model for a reference. Then, for each chosen
 * parameter and each offset, it searches a cloned model with only that parameter changed. Each
 * outcome is recorded as a point on that parameter's curve. Curves report their spread relative to
 * the reference and the smallest change that drops below the required factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core
{
public sealed partial class SensitivitySettings
{
    public double MaximumPercent { set; get; } = 20;
    public double StepPercent { set; get; } = 5;
    public HashSet<SensitivityParameter> Parameters { get; } = [
        SensitivityParameter.Cohesion, SensitivityParameter.FrictionAngle, SensitivityParameter.UnitWeight];

    /// <summary>
    /// Steps of StepPercent from -MaximumPercent to +MaximumPercent, extremes and reference included;
    /// 20 with step 5 gives -20, -15, ..., +20. A step that is not positive or not below the maximum
    /// gives only the two extremes and the reference.
    /// </summary>
    public IEnumerable<double> Offsets()
    {
        if (StepPercent <= 0 || StepPercent >= MaximumPercent)
        {
            yield return -MaximumPercent;
            yield return 0;
            yield return MaximumPercent;
            yield break;
        }
        // The 1e-9 tolerance keeps 20/5 from flooring to 3 when floating error gives 3.9999999.
        int count = (int)System.Math.Floor(MaximumPercent / StepPercent + 1e-9);
        // Maximum 20 with step 6 gives count 3, and 18 < 20, so the output is -20, -18, -12, -6,
        // 0, 6, 12, 18, 20.
        bool partial = count * StepPercent < MaximumPercent - 1e-9;
        if (partial) yield return -MaximumPercent;
        for (int i = -count; i <= count; i++) yield return i * StepPercent;
        if (partial) yield return MaximumPercent;
    }
}

public sealed class SensitivityPoint
{
    public double Percent { get; init; }
    public double Value { get; init; }
    public double FactorOfSafety { get; init; }
    /// <summary>
    /// NaN or non-positive factors come from failed or empty searches and are left out of every
    /// statistic.
    /// </summary>
    public bool Valid => !double.IsNaN(FactorOfSafety) && FactorOfSafety > 0;
}

public sealed class SensitivityCurve
{
    public SensitivityParameter Parameter { get; init; }
    public string Name { get; init; } = string.Empty;
    public string Unit { get; init; } = string.Empty;
    public List<SensitivityPoint> Points { get; } = [];
    public double Reference { get; init; }

    public double Range
    {
        get
        {
            // Spread of the valid factors as a percent of the reference: 1.2 to 1.5 with reference
            // 1.35 gives 0.3/1.35·100 ≈ 22.2. Fewer than two valid points or a reference near zero
            // gives 0.
            var Valid = Points.Where(k => k.Valid).ToList();
            if (Valid.Count < 2 || Reference < 1e-9) return 0;
            return (Valid.Max(k => k.FactorOfSafety) - Valid.Min(k => k.FactorOfSafety)) / Reference * 100;
        }
    }

    // A curve that did not reach the design limit cannot answer which direction is dangerous.
    public bool ReferenceIsAdequate(double required)
        => Reference >= required;

    // The smallest change in the dangerous direction that fails the design.
    public double FailurePercent(double required)
    {
        // A NaN reference also fails this check, so the result is NaN.
        if (!ReferenceIsAdequate(required)) return double.NaN;
        double worst = double.NaN;
        foreach (var p in Points.Where(p => p.Valid))
        {
            if (p.FactorOfSafety >= required) continue;
            // Keeps the failing offset with the smallest magnitude, and the first one seen on a
            // tie; NaN when no valid point fails.
            if (double.IsNaN(worst) || System.Math.Abs(p.Percent) < System.Math.Abs(worst)) worst = p.Percent;
        }
        return worst;
    }
}

public sealed class SensitivityResult
{
    public List<SensitivityCurve> Curves { get; } = [];
    public double Reference { get; init; }
    public double RequiredFactor { get; init; }

    public SensitivityCurve? MostSensitive
        => Curves.Count == 0 ? null : Curves.OrderByDescending(k => k.Range).First();
}

public static class SensitivityAnalysis
{
    public static SensitivityResult Run(
        Renvefen.Core.SlopeModel model, Renvefen.Core.SearchSettings search, Renvefen.Core.SensitivitySettings settings,
        AnalysisCase analysisCase = AnalysisCase.Static,
        Action<double, string>? progress = null)
    {
        // The reference is NaN when the search returns no critical surface.
        var Reference = SurfaceSearch.Run(model, analysisCase, search).Critical?.FactorOfSafety ?? double.NaN;
        var result = new SensitivityResult { Reference = Reference, RequiredFactor = model.Settings.RequiredFactorFor(analysisCase) };
        var parameters = settings.Parameters.ToList();
        var Offsets = settings.Offsets().ToList();
        // Max with 1 avoids dividing by zero in the progress fraction when there are no parameters
        // or offsets.
        int Total = System.Math.Max(parameters.Count * Offsets.Count, 1), Done = 0;
        foreach (var parameter in parameters)
        {
            var Curve = new SensitivityCurve { Parameter = parameter, Name = NameOf(parameter), Unit = UnitOf(parameter), Reference = Reference };
            foreach (var percent in Offsets)
            {
                // Progress is reported before each search, so the fraction counts finished runs;
                // the format writes signed offsets such as +5 or -20.
                progress?.Invoke((double)Done / Total, $"{NameOf(parameter)} %{percent:+0;-0}");
                Done++;
                // The zero offset is searched again rather than reusing the reference.
                var Variant = Perturb(model, parameter, percent);
                var Analysis = SurfaceSearch.Run(Variant, analysisCase, search);
                Curve.Points.Add(new SensitivityPoint
                {
                    Percent = percent, Value = AverageValue(Variant, parameter),
                    FactorOfSafety = Analysis.Critical?.FactorOfSafety ?? double.NaN
                });
            }
            result.Curves.Add(Curve);
        }
        progress?.Invoke(1, Renvefen.Core.Dil.Sv());
        return result;
    }

    private static Renvefen.Core.SlopeModel Perturb(Renvefen.Core.SlopeModel model, SensitivityParameter parameter, double percent)
    {
        // Percent -20 gives factor 0.8 and +20 gives 1.2; all changes go to the clone.
        double Factor = 1 + percent / 100;
        var Variant = model.Clone();
        switch (parameter)
        {
            case SensitivityParameter.Cohesion:
                foreach (var layer in Variant.Layers)
                {
                    // Cohesion scaling also scales undrained shear strength, so drained and
                    // undrained layers move together.
                    layer.Cohesion = layer.Cohesion * Factor;
                    layer.UndrainedShearStrength = layer.UndrainedShearStrength * Factor;
                }
                break;
            case SensitivityParameter.FrictionAngle:
                // Friction is clamped to 0..60 degrees, so 55 scaled by 1.2 becomes 60, not 66.
                foreach (var layer in Variant.Layers) layer.FrictionAngle = System.Math.Clamp(layer.FrictionAngle * Factor, 0, 60);
                break;
            case SensitivityParameter.UnitWeight:
                foreach (var layer in Variant.Layers)
                {
                    layer.UnitWeight = layer.UnitWeight * Factor;
                    // Saturated weight moves with dry weight so that the wet/dry ratio stays the
                    // same.
                    layer.SaturatedUnitWeight = layer.SaturatedUnitWeight * Factor;
                }
                break;
            case SensitivityParameter.Surcharge:
                foreach (var Sym in Variant.Surcharges)
                {
                    Sym.Q1 *= Factor; Sym.Q2 *= Factor;
                    // Each point is rebuilt with its X unchanged and only Q scaled.
                    for (int Say = 0; Say < Sym.Points.Count; Say++) Sym.Points[Say] = new SurchargePoint { X = Sym.Points[Say].X, Q = Sym.Points[Say].Q * Factor };
                }
                break;
            case SensitivityParameter.WaterLevel:
                if (Variant.Water.Enabled && Variant.Water.Level.Count >= 2)
                {
                    // Percent of the slope height, applied equal to every water point.
                    double Height = Variant.GroundSurface.Points.Max(p => p.Y) - Variant.GroundSurface.Points.Min(p => p.Y);
                    // Ground spanning 0 to 10 with +20% raises every water point by 2; without
                    // enabled water of two or more points the variant keeps its water unchanged.
                    double Rise = Height * percent / 100;
                    var Water = Variant.Water.Level.Points.Select(q => new Pt(q.X, q.Y + Rise)).ToList();
                    Variant.Water.Level = new Renvefen.Core.Polyline(Water);
                }
                break;
        }
        return Variant;
    }

    private static double AverageValue(Renvefen.Core.SlopeModel model, SensitivityParameter parameter)
    {
        // Only soil layers are averaged, and having none returns 0 for every parameter, surcharge
        // included.
        var Layers = model.Layers.Where(k => k.Kind == Renvefen.Core.MaterialKind.Soil).ToList();
        if (Layers.Count == 0) return 0;
        return parameter switch
        {
            SensitivityParameter.Cohesion => Layers.Average(k => k.Cohesion),
            SensitivityParameter.FrictionAngle => Layers.Average(k => k.FrictionAngle),
            SensitivityParameter.UnitWeight => Layers.Average(k => k.UnitWeight),
            SensitivityParameter.Surcharge => model.Surcharges.Count > 0 ? model.Surcharges.Average(k => k.Q1) : 0,
            _ => 0
        };
    }

    /// <summary>
    /// Unlisted parameters, such as water level, fall back to the default label.
    /// </summary>
    public static string NameOf(SensitivityParameter parameter) => parameter switch
    {
        SensitivityParameter.Cohesion => Dil.Sn(),
        SensitivityParameter.FrictionAngle => Dil.Sx(),
        SensitivityParameter.UnitWeight => Dil.SI(),
        SensitivityParameter.Surcharge => Dil.Sr(),
        _ => Dil.Sia()
    };

    /// <summary>
    /// Cohesion and surcharge share the same unit label.
    /// </summary>
    public static string UnitOf(SensitivityParameter parameter) => parameter switch
    {
        SensitivityParameter.Cohesion => Dil.Su(),
        SensitivityParameter.FrictionAngle => Dil.Sw(),
        SensitivityParameter.UnitWeight => Dil.Ss(),
        SensitivityParameter.Surcharge => Dil.Su(),
        _ => Dil.Sq()
    };
}
}
