/*
 * Builds shear-modulus and damping curves against strain for one soil layer, and fills the results
 * grid from grouped analysis results. EvaluateSite chooses a curve model from the layer's
 * description prefix. It then either derives four coefficients and passes them to a strain-curve
 * builder, or takes a fixed or interpolated table through BuildStressPoints, or projects a decoded
 * profile. Every table-based builder walks the shared PeriodSteps array, so each table must have
 * at least that many entries. RefreshGrid rebuilds the grid from scratch for each group, and each
 * row has six cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns the curve and reports through out parameters the description, the coefficients and
    /// the effective depth. A null coefficient means the chosen model did not derive it. An
    /// unrecognised model, or a profile that fails to decode, gives an empty list.
    /// </summary>
    private static IReadOnlyList<BoreholeSample> EvaluateSite(SoilLayer2 layer, double depth, double confiningStress, double maxShearModulus, double depthLimit, out string description, out double? referenceStrain, out double? curvature, out double? minDamping, out double? scaling, out double effectiveDepth)
    {
        // The context carries the depth limit as ScaleFactor and, in the decoded-profile branch,
        // the decoded source info; its CreatePoint method is the projection used for that branch's
        // items.
        ProfileContext context = new ProfileContext();
        context.ScaleFactor = depthLimit;
        description = string.Empty;
        // Every out parameter has to be assigned before the early returns below, so all
        // coefficients start as null and effectiveDepth starts at the depth limit. Only the
        // decoded-profile branch changes effectiveDepth.
        referenceStrain = curvature = minDamping = scaling = null;
        effectiveDepth = context.ScaleFactor;
        string model = layer.GetDescription();
        IReadOnlyList<BoreholeSample> curve;
        // The guards are tested top to bottom and the first case-insensitive prefix match wins, so
        // the order of the cases decides the model when one prefix is the start of another.
        switch (true)
        {
            case bool _ when model.StartsWith(Resources.Messages.BVt(), StringComparison.OrdinalIgnoreCase):
                {
                    description = GetSiteClass(layer.GetPorosity(), layer.GetVoidRatio());
                    // The coefficients come from the site class string just built and the sample
                    // depth. The tuple order (strain, shape, damping, factor) must match what the
                    // helper returns.
                    var (strain, shape, damping, factor) = GetSoilCoefficients(description, depth);
                    referenceStrain = strain;
                    curvature = shape;
                    minDamping = damping;
                    scaling = factor;
                    // Only this branch feeds its coefficients to BuildStrainCurveTableRatio; the
                    // other coefficient branches use BuildStrainCurveTable.
                    curve = BuildStrainCurveTableRatio(referenceStrain.Value, curvature.Value, minDamping.Value, scaling.Value, maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.BVU(), StringComparison.OrdinalIgnoreCase):
                {
                    description = $"{Resources.Messages.BFf()}{layer.GetPorosity().ToString(Resources.Messages.cf())}{Resources.Messages.BWx()}{layer.GetUnitWeight().ToString(Resources.Messages.cD())}";
                    // Derives the stress-dependent coefficients from the layer's porosity, unit
                    // weight, max depth and sampling interval, together with the confining stress.
                    var (strain, shape, damping, factor) = ComputeStressDependentCoefficients(layer.GetPorosity(), layer.GetUnitWeight(), confiningStress, layer.GetMaxDepth(), layer.GetSamplingInterval());
                    referenceStrain = strain;
                    curvature = shape;
                    minDamping = damping;
                    scaling = factor;
                    curve = BuildStrainCurveTable(referenceStrain.Value, curvature.Value, minDamping.Value, scaling.Value, maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.BWY(), StringComparison.OrdinalIgnoreCase):
                {
                    description = $"{Resources.Messages.BFf()}{layer.GetPorosity().ToString(Resources.Messages.cf())}{Resources.Messages.BWy()}{confiningStress.ToString(Resources.Messages.cf())}{Resources.Messages.BQz()}";
                    // Builds the curve directly from porosity and confining stress, so no
                    // coefficients are reported and minDamping is filled in after the switch.
                    curve = BuildStressSeries(layer.GetPorosity(), confiningStress, maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.BvK(), StringComparison.OrdinalIgnoreCase):
                {
                    description = $"{Resources.Messages.BWZ()}{layer.GetSpacingFactor().ToString(Resources.Messages.cD())}{Resources.Messages.BWz()}{layer.GetDecayRate().ToString(Resources.Messages.Cw())}{Resources.Messages.BwA()}{confiningStress.ToString(Resources.Messages.cf())}{Resources.Messages.BQz()}";
                    // Passes the spacing factor, decay rate, confining stress and max depth as
                    // ComputeCoefficients' four inputs, in that order.
                    var (strain, shape, damping, factor) = ComputeCoefficients(layer.GetSpacingFactor(), layer.GetDecayRate(), confiningStress, layer.GetMaxDepth());
                    referenceStrain = strain;
                    curvature = shape;
                    minDamping = damping;
                    scaling = factor;
                    curve = BuildStrainCurveTable(referenceStrain.Value, curvature.Value, minDamping.Value, scaling.Value, maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.Bwa(), StringComparison.OrdinalIgnoreCase):
                {
                    description = $"{Resources.Messages.BFf()}{layer.GetPorosity().ToString(Resources.Messages.cf())}{Resources.Messages.BwB()}";
                    // Interpolates between tabulated curves by porosity; none of the coefficients
                    // are derived here.
                    curve = BuildRdSeries(layer.GetPorosity(), maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.Bwb(), StringComparison.OrdinalIgnoreCase):
                {
                    description = Resources.Messages.abD();
                    // A fixed table that ignores the layer's properties apart from the maximum
                    // shear modulus.
                    curve = BuildLinearProfile(maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.BwC(), StringComparison.OrdinalIgnoreCase):
                {
                    description = Resources.Messages.aVz();
                    curve = BuildAlternateProfile(maxShearModulus);
                    break;
                }
            case bool _ when model.StartsWith(Resources.Messages.abW(), StringComparison.OrdinalIgnoreCase):
                {
                    // The decoded profile is written straight into the context's SourceInfo field,
                    // where CreatePoint reads it. A failed decode returns an empty list and leaves
                    // the description empty.
                    if (!TryDecodeProfile(layer.GetIdentifier(), out context.SourceInfo, out _))
                        return Array.Empty<BoreholeSample>();
                    description = context.SourceInfo.Code + (context.SourceInfo.Description == Resources.Messages.BRq() ? Resources.Messages.BwD() : Resources.Messages.Bwc());
                    bool isRelative = context.SourceInfo.Description == Resources.Messages.BRq();
                    // profileMax is the largest GetCalibrationA value over the decoded items, or 0
                    // when there are none. The delegate is created on first use and then reused
                    // from the cache.
                    double profileMax = context.SourceInfo.Items.Count > 0 ? context.SourceInfo.Items.Max(DelegateCache.ItemValue26 ?? (DelegateCache.ItemValue26 = new Func<Layer, double>(DelegateCache.Instance.GetCalibrationA))) : 0.0;
                    // For a relative profile the effective depth stays at the limit. For an
                    // absolute one it grows to cover the profile; for example, a limit of 30 with
                    // a profileMax of 45 gives 45.
                    effectiveDepth = isRelative ? context.ScaleFactor : Math.Max(context.ScaleFactor, profileMax);
                    // There are four notes. An absolute profile either reports that it exceeds the
                    // limit or states both values. A relative profile gets an extra note with
                    // profileMax when that value is below 0.95; otherwise only the limit is
                    // stated.
                    string note = !isRelative
                        ? profileMax > context.ScaleFactor
                            ? $"{Resources.Messages.BwF()}{profileMax.ToString(Resources.Messages.cD(), b())}{Resources.Messages.Bwf()}"
                            : $"{Resources.Messages.Bwd()}{context.ScaleFactor.ToString(Resources.Messages.cD(), b())}{Resources.Messages.BwE()}{profileMax.ToString(Resources.Messages.cD(), b())}{Resources.Messages.Bwe()}"
                        : profileMax < 0.95
                            ? $"{Resources.Messages.Bwd()}{context.ScaleFactor.ToString(Resources.Messages.cD(), b())}{Resources.Messages.BwG()}{profileMax.ToString(Resources.Messages.Cw(), b())}{Resources.Messages.Bwg()}"
                            : $"{Resources.Messages.Bwd()}{context.ScaleFactor.ToString(Resources.Messages.cD(), b())}{Resources.Messages.BQz()}";
                    description += note;
                    // Projects each decoded item into a sample and materialises the result into a
                    // list, so Count and Min below do not re-run the projection.
                    curve = context.SourceInfo.Items.Select(context.CreatePoint).ToList();
                    break;
                }
            default: return Array.Empty<BoreholeSample>();
        }

        // Branches that set no minDamping (the table, series and decoded-profile models) take the
        // smallest GetPickG value of the curve instead. An empty curve leaves minDamping null,
        // because Min would throw on an empty sequence.
        bool missingMinimum = !minDamping.HasValue && curve.Count > 0;
        if (missingMinimum)
        {
            minDamping = curve.Min(DelegateCache.ItemValue27 ?? (DelegateCache.ItemValue27 = new Func<BoreholeSample, double>(DelegateCache.Instance.GetPickG)));
        }

        return curve;
    }

    /// <summary>
    /// Returns (referenceStrain, curvature, minDamping, scaling) in that order. The inputs are
    /// first clamped, so out-of-range values cannot produce negative or undefined powers or
    /// logarithms.
    /// </summary>
    private static (double, double, double, double) ComputeCoefficients(double plasticityIndex, double frequency, double meanStress, double cycles)
    {
        // Mean stress is divided by 101.325 and floored at 1e-06, which keeps both the Log10 and
        // the fractional powers defined for zero or negative stress.
        double pressureRatio = Math.Max(1e-06, meanStress / 101.325);
        double clampedFrequency = Math.Clamp(frequency, 0.001, 1000.0);
        double clampedIndex = Math.Clamp(plasticityIndex, 1.0, 100.0);
        // Curvature is 0.86 when pressureRatio is 1 and rises by 0.1 for each tenfold rise in the
        // ratio, within 0.45 to 1.25.
        double curvature = Math.Clamp(0.86 + 0.1 * Math.Log10(pressureRatio), 0.45, 1.25);
        // For example, with pressureRatio 1 and index 20 the stress term is 1 and the result is
        // 0.12 × 20^-0.6 ≈ 0.12 × 0.166 ≈ 0.0199.
        double referenceStrain = 0.12 * Math.Pow(clampedIndex, -0.6) * Math.Pow(pressureRatio, 0.5 * Math.Pow(clampedIndex, -0.15));
        // With index 20, frequency 1 and pressureRatio 1 this gives 0.55 × 20^0.1 ≈ 0.55 × 1.349 ≈
        // 0.742.
        double minDamping = 0.55 * Math.Pow(clampedIndex, 0.1) * Math.Pow(clampedFrequency, -0.3) * Math.Pow(pressureRatio, -0.08);
        // Any cycle count of 1 or less yields 0.6329. Ten cycles give 0.6329 − 0.0057 × ln 10 ≈
        // 0.6198.
        double scaling = 0.6329 - 0.0057 * Math.Log(Math.Max(1.0, cycles));
        // The floors keep the reference strain positive, which matters because later steps may
        // divide by it, and stop damping and scaling from going negative.
        return (Math.Max(1e-08, referenceStrain), curvature, Math.Max(0.0, minDamping), Math.Max(0.0, scaling));
    }

    /// <summary>
    /// Produces one sample per PeriodSteps entry from closed-form expressions in plasticity index
    /// and mean stress, so its length always equals PeriodSteps.Length.
    /// </summary>
    private static IReadOnlyList<BoreholeSample> BuildStressSeries(double plasticityIndex, double meanStress, double maxShearModulus)
    {
        // The stress floor keeps Math.Pow(stress, …) real for zero or negative input, and negative
        // indices are treated as 0.
        double stress = Math.Max(1e-06, meanStress);
        double index = Math.Max(0.0, plasticityIndex);
        // The exponent is piecewise in the index, with the boundaries 15 and 70 belonging to the
        // lower band. Index 0 gives 0, and index 20 gives 7e-07 × 20^1.976 ≈ 2.6e-04.
        double exponent = index <= 0.0
            ? 0.0
            : index <= 15.0
                ? 3.37e-06 * Math.Pow(index, 1.404)
                : index <= 70.0
                    ? 7.0e-07 * Math.Pow(index, 1.976)
                    : 2.7e-05 * Math.Pow(index, 1.115);
        List<BoreholeSample> points = new(PeriodSteps.Length);
        foreach (double step in PeriodSteps)
        {
            // Each period step is read as a percentage, so a step of 0.1 becomes a strain of
            // 0.001.
            double strain = step / 100.0;
            // The 1e-30 floor keeps the logarithm's argument positive.
            double baseRatio = 0.5 * (1.0 + Math.Tanh(0.492 * Math.Log(Math.Max(1e-30, (0.000102 + exponent) / strain))));
            double stressExponent = 0.272 * (1.0 - Math.Tanh(0.4 * Math.Log(Math.Max(1e-30, 0.000556 / strain)))) * Math.Exp(-0.0145 * Math.Pow(index, 1.3));
            double modulusRatio = Math.Clamp(baseRatio * Math.Pow(stress, stressExponent), 0.001, 1.0);
            double dampingFactor = 0.333 * (1.0 + Math.Exp(-0.0145 * Math.Pow(index, 1.3))) / 2.0;
            // The damping polynomial equals 0.039 when modulusRatio is 1. At index 0 the factor is
            // 0.333, so the damping is about 100 × 0.333 × 0.039 ≈ 1.3. As the ratio falls toward
            // 0.001 the damping approaches about 33.3.
            double damping = 100.0 * dampingFactor * (0.586 * modulusRatio * modulusRatio - 1.547 * modulusRatio + 1.0);
            BoreholeSample point = new BoreholeSample();
            point.SetStartFrequency(step);
            point.SetEndFrequency(modulusRatio);
            point.SetCenterFrequency(Math.Max(0.0, damping));
            // The frequency-step slot stores the maximum shear modulus times modulus ratio times
            // strain, using the same setter layout as BuildStressPoints.
            point.SetFrequencyStep(maxShearModulus * modulusRatio * strain);
            points.Add(point);
        }

        return points;
    }

    /// <summary>
    /// Picks two neighbouring rows of tabulated curves by plasticity index and blends them with a
    /// linear fraction. Each row has 13 entries, so PeriodSteps must not be longer than that.
    /// </summary>
    private static IReadOnlyList<BoreholeSample> BuildRdSeries(double plasticityIndex, double maxShearModulus)
    {
        DepthLookup lookup = new DepthLookup();
        double[] indices = { 0.0, 15.0, 30.0, 50.0, 100.0, 200.0 };
        double[][] modulusCurves =
        {
            new[] { 1.0, 0.995, 0.985, 0.955, 0.880, 0.740, 0.510, 0.315, 0.205, 0.155, 0.075, 0.032, 0.018 },
            new[] { 1.0, 0.998, 0.992, 0.975, 0.925, 0.835, 0.655, 0.470, 0.345, 0.290, 0.160, 0.082, 0.052 },
            new[] { 1.0, 0.999, 0.996, 0.985, 0.955, 0.895, 0.770, 0.610, 0.495, 0.430, 0.270, 0.155, 0.105 },
            new[] { 1.0, 1.0, 0.998, 0.991, 0.972, 0.935, 0.850, 0.735, 0.645, 0.590, 0.420, 0.275, 0.200 },
            new[] { 1.0, 1.0, 1.0, 0.996, 0.985, 0.965, 0.915, 0.845, 0.785, 0.745, 0.610, 0.480, 0.390 },
            new[] { 1.0, 1.0, 1.0, 0.998, 0.992, 0.982, 0.955, 0.915, 0.880, 0.855, 0.760, 0.660, 0.585 }
        };
        double[][] dampingCurves =
        {
            new[] { 1.0, 1.0, 1.1, 1.4, 2.2, 4.0, 8.0, 13.0, 17.0, 19.0, 24.0, 27.5, 29.0 },
            new[] { 0.9, 0.9, 1.0, 1.2, 1.7, 2.8, 5.5, 9.0, 12.5, 14.5, 19.5, 23.0, 25.0 },
            new[] { 0.8, 0.8, 0.9, 1.0, 1.4, 2.2, 4.0, 6.8, 9.5, 11.0, 15.5, 19.0, 21.0 },
            new[] { 0.7, 0.7, 0.8, 0.9, 1.2, 1.8, 3.0, 5.0, 7.2, 8.5, 12.5, 16.0, 18.0 },
            new[] { 0.6, 0.6, 0.7, 0.8, 1.0, 1.4, 2.2, 3.4, 4.8, 5.8, 8.8, 11.8, 14.0 },
            new[] { 0.5, 0.5, 0.6, 0.7, 0.8, 1.1, 1.6, 2.4, 3.3, 4.0, 6.2, 8.5, 10.2 }
        };
        // The clamp keeps the threshold inside the indices table's 0 to 200 span.
        lookup.Threshold = Math.Clamp(plasticityIndex, 0.0, 200.0);
        int upper = Array.FindIndex(indices, lookup.IsAtLeastThreshold);
        // A result of -1 (no match) or 0 (first entry) both collapse to row 0, with lower also at
        // 0 and fraction 0, so the first row is used unblended.
        if (upper <= 0) upper = 0;
        int lower = Math.Max(0, upper - 1);
        // For example, if the lookup picks index 3 (value 50) for a threshold of 40, lower is 2
        // (value 30) and the fraction is (40 − 30) / (50 − 30) = 0.5.
        double fraction = upper == lower ? 0.0 : (lookup.Threshold - indices[lower]) / (indices[upper] - indices[lower]);
        return BuildStressPoints(modulusCurves[lower], modulusCurves[upper], dampingCurves[lower], dampingCurves[upper], fraction, maxShearModulus);
    }

    private static IReadOnlyList<BoreholeSample> BuildLinearProfile(double maxShearModulus)
    {
        double[] modulus = { 1.0, 0.998, 0.992, 0.975, 0.93, 0.84, 0.64, 0.43, 0.285, 0.235, 0.12, 0.058, 0.034 };
        double[] damping = { 0.6, 0.6, 0.7, 0.9, 1.4, 2.5, 5.5, 9.8, 14.0, 16.0, 21.0, 24.0, 25.5 };
        // The same arrays are passed as both bounds with fraction 0, so the fixed table is emitted
        // as it stands.
        return BuildStressPoints(modulus, modulus, damping, damping, 0.0, maxShearModulus);
    }

    private static IReadOnlyList<BoreholeSample> BuildAlternateProfile(double maxShearModulus)
    {
        double[] modulus = { 1.0, 0.999, 0.996, 0.987, 0.955, 0.895, 0.755, 0.585, 0.455, 0.395, 0.245, 0.145, 0.095 };
        double[] damping = { 0.7, 0.7, 0.8, 1.0, 1.5, 2.4, 4.5, 7.5, 10.5, 12.0, 16.0, 19.0, 21.0 };
        return BuildStressPoints(modulus, modulus, damping, damping, 0.0, maxShearModulus);
    }

    /// <summary>
    /// Walks PeriodSteps by position, reading element i of all four lists, so each list needs at
    /// least PeriodSteps.Length entries or the indexer throws.
    /// </summary>
    private static IReadOnlyList<BoreholeSample> BuildStressPoints(IReadOnlyList<double> lowerModulus, IReadOnlyList<double> upperModulus, IReadOnlyList<double> lowerDamping, IReadOnlyList<double> upperDamping, double fraction, double maxShearModulus)
    {
        List<BoreholeSample> points = new(PeriodSteps.Length);
        for (int i = 0; i < PeriodSteps.Length; i++)
        {
            double modulusRatio = Lerp(lowerModulus[i], upperModulus[i], fraction);
            double damping = Lerp(lowerDamping[i], upperDamping[i], fraction);
            // Like BuildStressSeries, each step is read as a percentage strain.
            double strain = PeriodSteps[i] / 100.0;
            BoreholeSample point = new BoreholeSample();
            point.SetStartFrequency(PeriodSteps[i]);
            point.SetEndFrequency(modulusRatio);
            point.SetCenterFrequency(damping);
            point.SetFrequencyStep(maxShearModulus * modulusRatio * strain);
            points.Add(point);
        }

        return points;
    }

    /// <summary>
    /// Clearing the rows first means repeated refreshes do not stack duplicate rows.
    /// </summary>
    private void RefreshGrid()
    {
        PrintSheetMatrixGrid.Rows.Clear();
        // Groups are emitted in the order of the GetRecordTextAlt key. The key delegate, like the
        // others here, is cached on first use.
        foreach (AnalysisResult5 group in groupsByName.Values.OrderBy(DelegateCache.ItemLabel12 ?? (DelegateCache.ItemLabel12 = new Func<AnalysisResult5, string>(DelegateCache.Instance.GetRecordTextAlt))))
        {
            // The first summary row counts the entries of Zs that pass IsPositive. The second
            // shows the number of Forces.
            int positiveCount = group.Zs.Count(DelegateCache.DoubleTest1 ?? (DelegateCache.DoubleTest1 = new Func<double, bool>(DelegateCache.Instance.IsPositive)));
            PrintSheetMatrixGrid.Rows.Add(new object[]
            {
                Resources.Messages.aLT(),
                group.Description,
                Resources.Messages.ah(),
                Resources.Messages.wL(),
                positiveCount.ToString(b()),
                Resources.Messages.au()
            });
            PrintSheetMatrixGrid.Rows.Add(new object[]
            {
                Resources.Messages.aLT(),
                group.Description,
                Resources.Messages.ah(),
                Resources.Messages.Ra(),
                group.Forces.Count.ToString(b()),
                Resources.Messages.au()
            });

            // A sample set is listed only when at least one Load passes the entry's IsNearExpected
            // test for that depth. Each listed depth adds eight rows.
            foreach ((double depth, SoilLayer layer) in group.SampleSets)
            {
                DepthEntry entry = new DepthEntry();
                entry.ExpectedValue = depth;
                if (!group.Loads.Any(entry.IsNearExpected)) continue;
                string depthText = entry.ExpectedValue.ToString(Resources.Messages.es(), b());
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.arr(),
                    group.Description,
                    depthText,
                    Resources.Messages.BwH(),
                    layer.Energy.ToString(Resources.Messages.Bwh(), b()),
                    Resources.Messages.BK()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.arr(),
                    group.Description,
                    depthText,
                    Resources.Messages.agU(),
                    layer.Damping.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bl()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.arr(),
                    group.Description,
                    depthText,
                    Resources.Messages.agK(),
                    layer.Depth.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.Rl(),
                    group.Description,
                    depthText,
                    Resources.Messages.BwI(),
                    layer.Pressure.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.Rl(),
                    group.Description,
                    depthText,
                    Resources.Messages.Bwi(),
                    layer.Stress.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.Rl(),
                    group.Description,
                    depthText,
                    Resources.Messages.ahA(),
                    layer.Strain.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.anW(),
                    group.Description,
                    depthText,
                    Resources.Messages.BwJ(),
                    layer.Amplitude.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bl()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.anW(),
                    group.Description,
                    depthText,
                    Resources.Messages.Bwj(),
                    layer.Phase.ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
            }

            // Taking the shortest of the four lists keeps every indexer below in range when their
            // lengths differ.
            int levelCount = new[]
                {
                    group.Levels.Count, group.Factors.Count, group.Limits.Count, group.Areas.Count
                }.Min();
            for (int i = 0; i < levelCount; i++)
            {
                string levelText = group.Levels[i].ToString(Resources.Messages.es(), b());
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.abB(),
                    group.Description,
                    levelText,
                    Resources.Messages.Bj(),
                    group.Factors[i].ToString(Resources.Messages.Bwh(), b()),
                    Resources.Messages.BK()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.abB(),
                    group.Description,
                    levelText,
                    Resources.Messages.agU(),
                    group.Limits[i].ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bl()
                });
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.abB(),
                    group.Description,
                    levelText,
                    Resources.Messages.agK(),
                    group.Areas[i].ToString(Resources.Messages.es(), b()),
                    Resources.Messages.Bm()
                });
            }

            // The case-insensitive Title prefix switches the unit cells of the frequency,
            // amplitude and phase rows between two sets.
            bool isPrefixed = group.Title.StartsWith(Resources.Messages.BJM(), StringComparison.OrdinalIgnoreCase);
            string unitText = isPrefixed ? Resources.Messages.aEj() : Resources.Messages.Es();
            // Widths drives the loop, and each quantity row is added only while its own list still
            // has an element at i, so shorter lists simply add fewer rows.
            for (int i = 0; i < group.Widths.Count; i++)
            {
                string widthText = group.Widths[i].ToString(Resources.Messages.es(), b());
                if (i < group.Velocities.Count)
                {
                    PrintSheetMatrixGrid.Rows.Add(new object[]
                    {
                        Resources.Messages.BwK(),
                        group.Description,
                        widthText,
                        Resources.Messages.acL(),
                        group.Velocities[i].ToString(Resources.Messages.eN(), b()),
                        Resources.Messages.eZ()
                    });
                }

                if (i < group.Damping.Count)
                {
                    PrintSheetMatrixGrid.Rows.Add(new object[]
                    {
                        Resources.Messages.BwK(),
                        group.Description,
                        widthText,
                        Resources.Messages.Bwk(),
                        group.Damping[i].ToString(Resources.Messages.es(), b()),
                        Resources.Messages.aP()
                    });
                }

                if (i < group.Frequencies.Count)
                {
                    PrintSheetMatrixGrid.Rows.Add(new object[]
                    {
                        Resources.Messages.BwK(),
                        group.Description,
                        widthText,
                        Resources.Messages.Bmk(),
                        group.Frequencies[i].ToString(Resources.Messages.Bwh(), b()),
                        unitText
                    });
                }

                if (i < group.Amplitudes.Count)
                {
                    PrintSheetMatrixGrid.Rows.Add(new object[]
                    {
                        Resources.Messages.BwK(),
                        group.Description,
                        widthText,
                        Resources.Messages.alc(),
                        group.Amplitudes[i].ToString(Resources.Messages.es(), b()),
                        isPrefixed ? Resources.Messages.jG() : Resources.Messages.eZ()
                    });
                }

                if (i >= group.Phases.Count) continue;
                PrintSheetMatrixGrid.Rows.Add(new object[]
                {
                    Resources.Messages.BwK(),
                    group.Description,
                    widthText,
                    Resources.Messages.BVF(),
                    group.Phases[i].ToString(Resources.Messages.cI(), b()),
                    isPrefixed ? Resources.Messages.aTk() : Resources.Messages.Bb()
                });
            }

            // After this group's rows are written, the group is handed on to PopulateResultsGrid.
            PopulateResultsGrid(group);
        }
    }
}
