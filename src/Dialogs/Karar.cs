/*
 * Computes model results and chart axis layouts. ChartCalculations sends each input point through
 * SegmentMath.SolveEquivalentLinear and ApplyDegradation, integrates a weighted profile with
 * Simpson's rule, and turns the per-point values into RMS and maximum deviation figures;
 * CollectWarnings checks the same parameters beforehand. TickGenerator turns a numeric range into
 * an AxisScale: it may rescale by 0.001 with a changed unit, picks 1-2-5 tick steps, formats
 * labels and blanks those that would overlap, lowering the tick count until every label fits.
 * AxisScale and SeriesRange only hold values through get/set pairs.
 */
using Resources = GarbeRia.Resources;
using System.Globalization;

namespace Dialogs;

internal static class ChartCalculations
{
    public const double DefaultMultiplier = 10;
    public const double MinimumCoverage = 0.95;
    public const double ScaleFactor = 0.75;

    /// <summary>
    /// Built once when the type is first used; an unknown culture name makes GetCultureInfo throw,
    /// so the failure shows up as a type initialization error on first use of ChartCalculations.
    /// </summary>
    private static readonly CultureInfo DisplayCulture = CultureInfo.GetCultureInfo(Resources.Messages.bN());

    private static string FormatLocal(double value, string format)
        => value.ToString(format, DisplayCulture);

    private static string FormatInvariant(double value, string format)
        => value.ToString(format, CultureInfo.InvariantCulture);

    /// <summary>
    /// Returns 0 when level is essentially zero or the full-level solution du is not positive.
    /// Otherwise it samples bd + 1 points evenly across [-level, level]. At each point it solves at
    /// the two half-distances to the interval ends, takes the positive part of (-du + 2·F7) - (du -
    /// 2·F8), and sums with Simpson's weights. The sum is divided by 2π·du·level and scaled by 100.
    /// </summary>
    public static double IntegrateWeighted(double level, double height, double velocity, double ratio, double alpha, double beta, double gamma, double delta, double epsilon)
    {
        if(level <= 1e-12)
            return 0;
        var (du, _) = SegmentMath.SolveEquivalentLinear(level, height, velocity, ratio, alpha, beta, gamma, delta, epsilon);
        // Written as a negated comparison so a NaN du also returns 0.
        if(!(du > 1e-12))
            return 0;
        // Must stay even, because Simpson's 1,4,2,…,4,1 weighting needs an even number of
        // intervals. With level 1, stepWidth is 2/160 = 0.0125.
        const int bd = 160;
        double stepWidth = 2d * level / bd;
        double sum = 0;
        for(int i = 0; i <= bd; i++)
        {
            double d1 = -level + i * stepWidth;
            // P5 and P6 always sum to level and stay in [0, level]. At i = 0, d1 = -level, so P5 =
            // 0 and P6 = level. At i = bd it is the other way round.
            double P5 = Math.Max(0, (d1 + level) * 0.5), P6 = Math.Max(0, (level - d1) * 0.5);
            var (F7, _) = SegmentMath.SolveEquivalentLinear(P5, height, velocity, ratio, alpha, beta, gamma, delta, epsilon);
            var (F8, _) = SegmentMath.SolveEquivalentLinear(P6, height, velocity, ratio, alpha, beta, gamma, delta, epsilon);
            double AY = -du + 2 * F7, AZ = du - 2 * F8;
            double BA = Math.Max(0, AY - AZ);
            int nG = i == 0 || i == bd ? 1 : i % 2 == 0 ? 2 : 4;
            sum += nG * BA;
        }
        // Simpson's rule is h/3 times the weighted sum. The Math.Max floor only prevents division
        // by zero and does not change normal results.
        double BB = stepWidth * sum / 3 / Math.Max(1e-15, 2 * Math.PI * du * level);
        double BC = Math.Max(0, BB * 100);
        return BC;
    }

    /// <summary>
    /// Subtracts 0.75·factor·amount and clamps at zero. For example, value 10, factor 2, amount 4
    /// gives 10 - 6 = 4, while amount 8 gives -2, which is clamped to 0.
    /// </summary>
    public static double ClampedReduction(double value, double factor, double amount)
        => Math.Max(0, value - ScaleFactor * factor * amount);

    /// <summary>
    /// Uses only the first point; any others are ignored. An empty list returns 0. As in
    /// BuildSummary, the point's First value is divided by 100 to get the level, and height is not
    /// checked before ratio is computed.
    /// </summary>
    public static double ComputeSingleResult(IReadOnlyList<Quadruple> points, double height, double velocity, ModelParameters parameters)
    {
        if(points.Count == 0)
            return 0;
        double ratio = velocity / height;
        var first = points[0];
        double level = first.First / 100;
        double secondary = SegmentMath.SolveEquivalentLinear(level, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c()).Item2;
        double integral = IntegrateWeighted(level, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c());
        double degradation = SegmentMath.ApplyDegradation(secondary, parameters.D(), parameters.d(), parameters.E());
        return ClampedReduction(first.Third, degradation, integral);
    }

    /// <summary>
    /// Builds one ModeShape per item from the solver, integral and degradation. The modelled value
    /// stored in c() is baseValue + degradation·integral. It then summarizes deviations of B() from
    /// a() and of c() from b(). Coverage is the solver's first result at a fixed level of 0.1,
    /// divided by velocity.
    /// </summary>
    public static SummaryStatistics BuildSummary(IReadOnlyList<Quadruple> items, double height, double velocity, ModelParameters parameters, double baseValue, double threshold)
    {
        double ratio = velocity / height;
        var points = new List<ModeShape>(items.Count);
        foreach(var item in items)
        {
            double level = item.First / 100;
            var solution = SegmentMath.SolveEquivalentLinear(level, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c());
            double primary = solution.Item1, secondary = solution.Item2;
            double integral = IntegrateWeighted(level, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c());
            double degradation = SegmentMath.ApplyDegradation(secondary, parameters.D(), parameters.d(), parameters.E());
            var point = new ModeShape();
            point.A(item.First);
            point.a(item.Second);
            point.B(secondary);
            point.b(item.Third);
            point.C(integral);
            point.c(baseValue + degradation * integral);
            point.D(item.Fourth);
            point.d(primary);
            point.E(degradation);
            points.Add(point);
        }
        // With no items, only the base value is set and the statistics it can't compute are NaN.
        // Fields not set here keep whatever default SummaryStatistics gives them.
        if(points.Count == 0)
        {
            var empty = new SummaryStatistics();
            empty.A(baseValue);
            empty.a(double.NaN);
            empty.b(double.NaN);
            empty.D(double.NaN);
            empty.E(double.NaN);
            return empty;
        }
        // Points whose First value is at most threshold (with 1e-12 tolerance) count as within. If
        // none qualify, all points are used, so Average and Max never run on an empty list.
        var within = points.Where(x => x.A() <= threshold + 1e-12).ToList();
        if(within.Count == 0)
            within = points;
        double rmsWithin = Math.Sqrt(within.Average(x => Math.Pow(x.B() - x.a(), 2)));
        double maxWithin = within.Max(x => Math.Abs(x.B() - x.a()));
        double rmsAll = Math.Sqrt(points.Average(x => Math.Pow(x.B() - x.a(), 2)));
        double maxAll = points.Max(x => Math.Abs(x.B() - x.a()));
        // Uses the same tolerance as the within filter, so each point falls in exactly one of the
        // two groups. With no points beyond, the maximum is reported as 0.
        var beyond = points.Where(x => x.A() > threshold + 1e-12).ToList();
        double maxBeyond = beyond.Count > 0 ? beyond.Max(x => Math.Abs(x.B() - x.a())) : 0;
        double rmsGap = Math.Sqrt(points.Average(x => Math.Pow(x.c() - x.b(), 2)));
        double maxGap = points.Max(x => Math.Abs(x.c() - x.b()));
        double coverage = SegmentMath.SolveEquivalentLinear(0.1, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c()).Item1;
        var result = new SummaryStatistics();
        // A is overloaded: this call stores the point list and the next stores the base value.
        result.A(points);
        result.A(baseValue);
        result.a(rmsWithin);
        result.B(maxWithin);
        result.b(rmsAll);
        result.C(maxAll);
        result.c(maxBeyond);
        result.D(rmsGap);
        result.d(maxGap);
        result.E(coverage / velocity);
        return result;
    }

    /// <summary>
    /// Runs in two stages. Any non-finite parameter produces an issue and returns at once, so the
    /// range checks below only ever see finite numbers. Each issue carries the affected keys plus a
    /// display-culture message and an invariant-culture message. Several problems can be reported
    /// together.
    /// </summary>
    public static List<ValidationIssue> CollectWarnings(ModelParameters parameters, double height, double velocity)
    {
        var issues = new List<ValidationIssue>();
        foreach((ParameterKey kind, double value, string label) in new (ParameterKey, double, string)[]
        {
            (ParameterKey.ShearModulus, parameters.a(), Resources.Messages.ed()),
            (ParameterKey.Density, parameters.B(), Resources.Messages.eE()),
            (ParameterKey.Depth, parameters.b(), Resources.Messages.ee()),
            (ParameterKey.Velocity, parameters.C(), Resources.Messages.eF()),
            (ParameterKey.Damping, parameters.c(), Resources.Messages.ef()),
            (ParameterKey.Porosity, parameters.D(), Resources.Messages.eG()),
            (ParameterKey.Saturation, parameters.d(), Resources.Messages.eg()),
            (ParameterKey.YieldStrain, parameters.E(), Resources.Messages.eH())
        })
        {
            if(!double.IsFinite(value))
                issues.Add(new ValidationIssue(new[] { kind }, label + Resources.Messages.eh(), label + Resources.Messages.eI()));
        }
        if(issues.Count > 0)
            return issues;
        // The negated comparison form keeps NaN-like cases on the failing side. Depth must be
        // strictly positive.
        if(!(parameters.b() > 0))
            issues.Add(new ValidationIssue(new[] { ParameterKey.Depth }, Resources.Messages.ei(), Resources.Messages.eJ()));
        if(!(parameters.C() > 0))
            issues.Add(new ValidationIssue(new[] { ParameterKey.Velocity }, Resources.Messages.ej(), Resources.Messages.eK()));
        if(parameters.c() < 0)
            issues.Add(new ValidationIssue(new[] { ParameterKey.Damping }, Resources.Messages.ek(), Resources.Messages.eL()));
        // new ParameterKey[1] is an array holding one default-valued key. The else branch runs
        // only when a() is at most 1.
        if(parameters.a() > 1 + 1e-12)
            issues.Add(new ValidationIssue(new ParameterKey[1], Resources.Messages.el(), Resources.Messages.eM()));
        else if(parameters.C() > 0 && parameters.c() >= 0)
        {
            // With effectively zero c(), B is weighted by C/(1+C) before the sum is compared with
            // 1. For example, C = 1 gives share 0.5, and with a = 0.6 and B = 0.9 the total is
            // 1.05, which is flagged.
            if(parameters.c() <= 1e-14)
            {
                double share = parameters.C() / (1 + parameters.C()), total = parameters.a() + share * parameters.B();
                if(total > 1 + 1e-12)
                    issues.Add(new ValidationIssue(new[] { ParameterKey.ShearModulus, ParameterKey.Density }
                    , Resources.Messages.em() + FormatLocal(total, Resources.Messages.eN()) + Resources.Messages.en()
                    , Resources.Messages.em() + FormatInvariant(total, Resources.Messages.eN()) + Resources.Messages.eO()));
            }
            else if(parameters.B() > 0 && parameters.a() + parameters.B() > 1 + 1e-12)
            {
                double total = parameters.a() + parameters.B();
                issues.Add(new ValidationIssue(new[] { ParameterKey.ShearModulus, ParameterKey.Density }
                , Resources.Messages.eo() + FormatLocal(total, Resources.Messages.eN()) + Resources.Messages.en()
                , Resources.Messages.eo() + FormatInvariant(total, Resources.Messages.eN()) + Resources.Messages.eO()));
            }
        }
        // Porosity must lie in (0, 1], saturation in [0, 1], and yield strain must be strictly
        // positive.
        if(!(parameters.D() > 0) || parameters.D() > 1)
            issues.Add(new ValidationIssue(new[] { ParameterKey.Porosity }, Resources.Messages.eP(), Resources.Messages.ep()));
        if(parameters.d() < 0 || parameters.d() > 1)
            issues.Add(new ValidationIssue(new[] { ParameterKey.Saturation }, Resources.Messages.eQ(), Resources.Messages.eq()));
        if(!(parameters.E() > 0))
            issues.Add(new ValidationIssue(new[] { ParameterKey.YieldStrain }, Resources.Messages.eR(), Resources.Messages.er()));
        // The coverage solve runs only when every solver input passed the checks above. Coverage
        // below 0.95 (with 1e-9 slack) or non-finite is flagged.
        if(parameters.b() > 0 && parameters.C() > 0 && parameters.c() >= 0 && height > 0 && velocity > 0)
        {
            double ratio = velocity / height;
            double coverage = SegmentMath.SolveEquivalentLinear(0.1, height, velocity, ratio, parameters.a(), parameters.B(), parameters.b(), parameters.C(), parameters.c()).Item1 / velocity;
            if(!double.IsFinite(coverage) || coverage + 1e-9 < MinimumCoverage)
                issues.Add(new ValidationIssue(new[] { ParameterKey.ShearModulus, ParameterKey.Density }
                , Resources.Messages.eS() + FormatLocal(coverage, Resources.Messages.es()) + Resources.Messages.eT()
                , Resources.Messages.et() + FormatInvariant(coverage, Resources.Messages.es()) + Resources.Messages.eU()));
        }
        return issues;
    }
}

/// <summary>
/// Plain holder for one axis. Min, max and step are in the caller's original units, while tick
/// labels are formatted in scaled units. The scale factor defaults to 1 and both tick lists default
/// to empty.
/// </summary>
internal sealed class AxisScale
{
    private double minValue, maxValue, stepValue;
    public double GetMinValue() => minValue;
    public void SetMinValue(double value) => minValue = value;

    public double GetMaxValue() => maxValue;
    public void SetMaxValue(double value) => maxValue = value;

    public double GetStepValue() => stepValue;
    public void SetStepValue(double value) => stepValue = value;

    private double scaleFactor = 1;
    public double GetScaleFactor() => scaleFactor;
    public void SetScaleFactor(double value) => scaleFactor = value;

    /// <summary>
    /// Stays null unless set. BuildAxisScale passes the unit from GetUnitScale, which is null when
    /// no rescaling applies.
    /// </summary>
    private readonly string unit = null!;
    public string Unit { get => unit; init => unit = value; }

    private IReadOnlyList<double> tickValues = Array.Empty<double>();
    public IReadOnlyList<double> GetTickValues() => tickValues;
    public void SetTickValues(IReadOnlyList<double> values) => tickValues = values;

    private IReadOnlyList<string> tickLabels = Array.Empty<string>();
    public IReadOnlyList<string> GetTickLabels() => tickLabels;
    public void SetTickLabels(IReadOnlyList<string> labels) => tickLabels = labels;
}

internal static class TickGenerator
{
    public const double PixelsPerTick = 45;
    public const int MaxTickCount = 8;

    /// <summary>
    /// Returns the smallest of 1, 2, 5 or 10 times a power of ten that is at least value, allowing
    /// a 1e-7 relative slack. For example, 0.37 has magnitude 0.1 and fraction 3.7, so it rounds to
    /// 0.5. Non-finite or non-positive input gives 1.
    /// </summary>
    public static double RoundToNiceStep(double value)
    {
        if(!double.IsFinite(value) || value <= 0)
            return 1;
        double magnitude = Math.Pow(10, Math.Floor(Math.Log10(value)));
        double fraction = value / magnitude;
        return (fraction <= 1.000_000_1 ? 1 : fraction <= 2.000_000_1 ? 2 : fraction <= 5.000_000_1 ? 5 : 10) * magnitude;
    }

    /// <summary>
    /// Non-finite bounds give (0, 1, 0.5). Reversed bounds are swapped. includeZero stretches the
    /// range to touch zero, and a zero-width range is padded by 10% of |max| (at least 1e-6). For
    /// example, 3..97 with 5 ticks gives 94/4 = 23.5, which rounds to step 50 and range 0..100 with
    /// 3 ticks, so the loop stops at once.
    /// </summary>
    public static (double Min, double Max, double Step) ComputeNiceRange(double min, double max, int tickCount, bool includeZero)
    {
        if(!double.IsFinite(min) || !double.IsFinite(max))
            return (0, 1, 0.5);
        if(max < min)
            (min, max) = (max, min);
        if(includeZero)
        {
            if(min >= 0)
                min = 0;
            else if(max <= 0)
                max = 0;
        }
        if(max - min < 1e-14)
        {
            double padding = Math.Max(1e-6, Math.Abs(max) * 0.1);
            min -= padding;
            max += padding;
        }
        int count = Math.Max(2, tickCount);
        double step = RoundToNiceStep((max - min) / (count - 1));
        double lower = 0, upper = 0;
        // Retries at most 12 times. If the count still exceeds the limit, the last computed range
        // is returned anyway.
        for(int attempt = 0; attempt < 12; attempt++)
        {
            lower = Math.Floor(min / step + 1e-9) * step;
            upper = Math.Ceiling(max / step - 1e-9) * step;
            if(upper <= lower)
                upper = lower + step;
            if((int)Math.Round((upper - lower) / step) + 1 <= count)
                break;
            // Multiplying by 1.5 before re-rounding moves to the next nice step: 1 → 2, 2 → 5, 5 →
            // 10.
            step = RoundToNiceStep(step * 1.5);
        }
        return (SnapToStep(lower, step), SnapToStep(upper, step), step);
    }

    /// <summary>
    /// Ticks start at the first multiple of step at or above min, and at most 64 are generated per
    /// pass. Invalid or empty ranges, or fewer than two ticks, fall back to just the two endpoints.
    /// </summary>
    public static List<double> ComputeTickValues(double min, double max, int tickCount)
    {
        var ticks = new List<double>();
        if(!double.IsFinite(min) || !double.IsFinite(max) || max <= min)
            return new List<double> { min, max };
        int count = Math.Max(2, tickCount);
        double step = RoundToNiceStep((max - min) / (count - 1));
        for(int attempt = 0; attempt < 12; attempt++)
        {
            ticks.Clear();
            for(double value = Math.Ceiling(min / step - 1e-9) * step; value <= max + step * 1e-8 && ticks.Count < 64; value += step)
                ticks.Add(SnapToStep(value, step));
            if(ticks.Count <= count)
                break;
            step = RoundToNiceStep(step * 1.5);
        }
        if(ticks.Count < 2)
            return new List<double> { min, max };
        return ticks;
    }

    /// <summary>
    /// Number of decimals needed to show a step: 0.01 gives 2 and 50 gives 0. The result is clamped
    /// to 0–8, and bad input gives 0.
    /// </summary>
    public static int ComputeDecimalDigits(double step)
    {
        if(!double.IsFinite(step) || step <= 0)
            return 0;
        return Math.Clamp((int)Math.Ceiling(-Math.Log10(step) - 1e-9), 0, 8);
    }

    /// <summary>
    /// Magnitude is the larger absolute bound. A specific unit switches to a resource unit at 1000
    /// or above; otherwise values of 10000 or above scale by 0.001 and get a prefixed (or default)
    /// unit. When nothing applies, the result is scale 1 with a null unit.
    /// </summary>
    public static (double Scale, string Unit) GetUnitScale(double magnitude, string unit)
    {
        if(!double.IsFinite(magnitude))
            return (1, null!);
        if(string.Equals(unit, Resources.Messages.aP(), StringComparison.Ordinal) && magnitude >= 1000)
            return (0.001, Resources.Messages.eu());
        if(magnitude >= 10000)
            return (0.001
                , string.IsNullOrWhiteSpace(unit) ? Resources.Messages.ev() : Resources.Messages.eV() + unit);
        return (1, null!);
    }

    /// <summary>
    /// Returns the trimmed text inside the last parenthesized group, such as "m" from "Depth (m)".
    /// It returns null when there is no pair or the parentheses are empty. close &gt; 0 is needed
    /// because a ')' at index 0 cannot have a '(' before it.
    /// </summary>
    public static string ExtractUnit(string label)
    {
        if(string.IsNullOrEmpty(label))
            return null!;
        int close = label.LastIndexOf(')');
        int open = close > 0 ? label.LastIndexOf('(', close - 1) : -1;
        if(open < 0 || close <= open + 1)
            return null!;
        return label.Substring(open + 1, close - open - 1).Trim();
    }

    /// <summary>
    /// Replaces the last occurrence of the old unit token; if the token is not found, the new unit
    /// is appended instead. The token is built from the same resource pieces used to write the
    /// replacement.
    /// </summary>
    public static string ReplaceUnit(string label, string eskiBirim, string newUnit)
    {
        if(!string.IsNullOrEmpty(eskiBirim))
        {
            string oldToken = Resources.Messages.eW() + eskiBirim + Resources.Messages.cO();
            int index = label.LastIndexOf(oldToken, StringComparison.Ordinal);
            if(index >= 0)
                return label.Substring(0, index) + Resources.Messages.eW() + newUnit + Resources.Messages.cO()
                    + label.Substring(index + oldToken.Length);
        }
        return label + Resources.Messages.cu() + newUnit + Resources.Messages.cO();
    }

    /// <summary>
    /// Labels are centred on their positions. The first label is always shown, and each later one
    /// is shown only if its left edge is at least minGap past the right edge of the last shown
    /// label. Afterwards, if the final label is hidden, the last shown label may be swapped for it.
    /// For example, positions 0, 40, 80, 100 with width 30 and gap 6 show the first three, then
    /// swap so the fourth replaces the third.
    /// </summary>
    public static bool[] ComputeNonOverlapMask(IReadOnlyList<double> positions, IReadOnlyList<double> widths, double minGap)
    {
        int count = Math.Min(positions.Count, widths.Count);
        var visible = new bool[count];
        if(count == 0)
            return visible;
        visible[0] = true;
        int lastShown = 0;
        for(int index = 1; index < count; index++)
        {
            double previousEnd = positions[lastShown] + widths[lastShown] / 2;
            double currentStart = positions[index] - widths[index] / 2;
            if(currentStart >= previousEnd + minGap)
            {
                visible[index] = true;
                lastShown = index;
            }
        }
        // lastShown > 0 keeps the first label from ever being dropped by the swap.
        if(count > 1 && !visible[count - 1] && lastShown > 0)
        {
            int previousShown = -1;
            for(int index = lastShown - 1; index >= 0; index--)
                if(visible[index])
                {
                    previousShown = index;
                    break;
                }
            if(previousShown >= 0)
            {
                double previousEnd = positions[previousShown] + widths[previousShown] / 2;
                double lastStart = positions[count - 1] - widths[count - 1] / 2;
                if(lastStart >= previousEnd + minGap)
                {
                    visible[lastShown] = false;
                    visible[count - 1] = true;
                }
            }
        }
        return visible;
    }

    /// <summary>
    /// Scales the range, then tries tick counts from floor(length/45)+1 (clamped to 2..maxTicks)
    /// down to 2. For example, 300 pixels starts at 7. The first layout whose labels all fit is
    /// returned. If none fits, the count-2 layout is returned with hidden labels replaced by empty
    /// strings. The loop always runs at least once, so result is never null on return.
    /// </summary>
    public static AxisScale BuildAxisScale(double min, double max, double availableLength, Func<string, double> measureLabel, bool includeZero, string birim
        , System.IFormatProvider formatProvider, double minGap = 6, int maxTicks = 8)
    {
        if(!double.IsFinite(min) || !double.IsFinite(max))
        {
            min = 0;
            max = 1;
        }
        var (scale, unit) = GetUnitScale(Math.Max(Math.Abs(min), Math.Abs(max)), birim);
        double scaledMin = min * scale, scaledMax = max * scale;
        int startCount = Math.Clamp((int)Math.Floor(Math.Max(0, availableLength) / PixelsPerTick) + 1, 2, Math.Max(2, maxTicks));
        AxisScale result = null!;
        for(int count = startCount; count >= 2; count--)
        {
            var (rangeMin, rangeMax, step) = ComputeNiceRange(scaledMin, scaledMax, count, includeZero);
            var ticks = new List<double>();
            for(double value = rangeMin; value <= rangeMax + step * 1e-8 && ticks.Count < 64; value += step)
                ticks.Add(SnapToStep(value, step));
            string format = ComputeDecimalDigits(step) == 0 ? Resources.Messages.eX() : Resources.Messages.ew() + new string('0', ComputeDecimalDigits(step));
            var labels = ticks.Select(x => x.ToString(format, formatProvider)).ToList();
            var widths = labels.Select(measureLabel).ToList();
            // Maps each tick linearly onto 0..availableLength. The 1e-300 floor only guards
            // against a zero span.
            var positions = ticks.Select(x => (x - rangeMin) / Math.Max(1e-300, rangeMax - rangeMin) * availableLength).ToList();
            var visible = ComputeNonOverlapMask(positions, widths, minGap);
            result = new AxisScale { Unit = unit };
            result.SetMinValue(rangeMin / scale);
            result.SetMaxValue(rangeMax / scale);
            result.SetStepValue(step / scale);
            result.SetScaleFactor(scale);
            // Values are divided by scale back into original units, while the labels keep the
            // scaled numbers.
            result.SetTickValues(ticks.Select(x => x / scale).ToList());
            result.SetTickLabels(labels.Select((label, index) => visible[index] ? label : string.Empty).ToList());
            if(visible.All(x => x))
                return result;
        }
        return result;
    }

    /// <summary>
    /// Returns the nearest integer multiple of step. Values within a billionth of a step of zero
    /// come back as exactly 0.
    /// </summary>
    private static double SnapToStep(double value, double step)
    {
        if(Math.Abs(value) < step * 1e-9)
            return 0;
        return Math.Round(value / step) * step;
    }
}

/// <summary>
/// Plain holder for five values; nothing here keeps them consistent with one another.
/// </summary>
internal sealed class SeriesRange
{
    public double GetLower() => lower;
    public void SetLower(double value) => lower = value;
    private double lower;
    public double GetUpper() => upper;
    public void SetUpper(double value) => upper = value;
    private double upper;
    public double GetCenter() => center;
    public void SetCenter(double value) => center = value;
    private double center;
    public double GetWidth() => width;
    public void SetWidth(double value) => width = value;
    private double width;
    public double GetOffset() => offset;
    public void SetOffset(double value) => offset = value;
    private double offset;
}
