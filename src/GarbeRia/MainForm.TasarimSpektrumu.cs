/*
 * Builds a design spectrum from the sample sets in groupsByName and shows it in a result grid and
 * a chart panel. BuildDesign takes the sample set nearest the center value from each group and
 * averages a spectrum value per key across groups. It takes the peak of those means in two key
 * ranges and keeps, for each range, the larger of that peak and the limit factor times a code
 * value (ss·Fa or s1·Fv). It then generates spectrum points and raises any below the lower limit.
 * OnManualToggled rebuilds the active result from user-entered values, stores it in
 * ActiveScalingStrategy, refreshes the grid and repaints the chart through a bitmap cache.
 * ShowManualLimits sets IsStrategyLocked while it changes controls, so OnManualToggled returns
 * early during those changes.
 */
using Dialogs;
using QuadeLin.Cizim;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns null in five cases: no groups, TryReadLayer fails, some group has no sample set at
    /// the center, no group has usable samples, or either key range is empty. showMessages only
    /// controls the dialogs; AppendStatus calls happen either way, and the warning label is set
    /// only when a result is returned.
    /// </summary>
    private AnalysisResult3? BuildDesign(bool showMessages)
    {
        DesignInput design = new();

        if (groupsByName.Count == 0)
        {
            if (showMessages)
                MessageDialogs.ShowMessage(
                    this,
                    Lang.Translate(Resources.Messages.awo()),
                    Lang.Translate(Resources.Messages.anF()),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            return null;
        }

        // TryReadLayer supplies the name and the two code inputs ss and s1, and gets showMessages
        // so it can decide for itself whether to report a failure.
        if (!TryReadLayer(
                out string name,
                out double ss,
                out double s1,
                showMessages))
            return null;

        design.Center = (double)ExtraDepthBox.Value;
        double frequencyValue = (double)PrintSheetGapInput.Value;
        double limitFactor = (double)PrintSheetScaleInput.Value;
        // EnsureValidLimits runs before the four bounds are read, so the design gets the bounds as
        // they stand after that call.
        dst.EnsureValidLimits();
        design.LowerBoundA = dst.FirstMin;
        design.UpperBoundA = dst.FirstMax;
        design.LowerBoundB = dst.SecondMin;
        design.UpperBoundB = dst.SecondMax;
        List<(string, SoilLayer)> samples = new();
        List<string> skipped = new();
        List<(string Kaynak, bool ElleDeger)> sources = new();
        // Groups are visited in Description order, so samples, sources and skipped share that
        // order, and samples[0] (which sets the keys below) is the first usable group by
        // description.
        foreach (AnalysisResult5 group in groupsByName.Values
                     .OrderBy(g => g.Description))
        {
            // Picks the sample set whose key is closest to the center. On an empty SampleSets,
            // FirstOrDefault yields a default pair whose Value is null, and the check below
            // catches it.
            KeyValuePair<double, SoilLayer> nearest = group.SampleSets
                .OrderBy(design.AbsDistanceFromCenter).FirstOrDefault();
            // One group without a set within 1E-04 of the center aborts the whole build. With
            // center 10.0, a key of 10.00005 is accepted and 10.001 is rejected.
            if (nearest.Value == null
                || Math.Abs(nearest.Key - design.Center) > 1E-04)
            {
                if (showMessages)
                    MessageDialogs.ShowMessage(
                        this,
                        Lang.Translate(
                            group.Description
                            + Resources.Messages.Boq()
                            + design.Center.ToString(Resources.Messages.Cw())
                            + Resources.Messages.BoR()),
                        Lang.Translate(Resources.Messages.anQ()),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                return null;
            }
            // A set with fewer than two stresses, or with a weight count that differs from its
            // stress count, is skipped and reported rather than aborting the build.
            if (nearest.Value.Stresses.Count < 2
                || nearest.Value.Weights.Count != nearest.Value.Stresses.Count)
            {
                skipped.Add(group.Description);
                continue;
            }

            samples.Add((group.Description, nearest.Value));
            sources.Add((group.Description, group.IsLocked));
        }

        // Reached only when every group was skipped; this path returns without a dialog.
        if (samples.Count == 0)
            return null;

        (List<string> notes, string convergenceMessage) = SismikTasarimSpektrumu
            .YakinsamamaNotu(sources, samples.Count);
        // YakinsamamaNotu got each source's description and locked flag plus the sample count. Its
        // notes go into the result, and its message, when present, goes to the status and to the
        // end of the label text.
        if (convergenceMessage != null)
            AppendStatus(convergenceMessage);
        // Skipped groups are reported with their count, their descriptions joined, and the number
        // of samples kept, first to the status and then optionally in a dialog.
        if (skipped.Count > 0)
        {
            string skippedText = string.Join(Resources.Messages.Fn(), skipped);
            AppendStatus(
                Resources.Messages.Bor()
                + skipped.Count
                + Resources.Messages.BoS()
                + skippedText
                + Resources.Messages.BCq()
                + Resources.Messages.Bos()
                + samples.Count
                + Resources.Messages.BoT());
            if (showMessages)
                MessageDialogs.ShowMessage(
                    this,
                    Lang.Translate(
                        skipped.Count.ToString()
                        + Resources.Messages.Bot()
                        + skippedText
                        + Resources.Messages.E()
                        + Resources.Messages.Bos()
                        + samples.Count
                        + Resources.Messages.BoU()),
                    Lang.Translate(Resources.Messages.anG()),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }

        // Keys come only from the first sample's Stresses, and means is built index-aligned with
        // them; later zips depend on that alignment.
        design.Keys = samples[0].Item2.Stresses.ToList();
        List<double> means = new(design.Keys.Count);
        // For each key, a fresh evaluator with Damping set to the key computes one value per
        // sample. Non-finite values are dropped, and a key with no finite values gets NaN as its
        // mean.
        for (int i = 0; i < design.Keys.Count; i++)
        {
            DampingEvaluator evaluator = new();
            evaluator.Damping = design.Keys[i];
            List<double> values = samples
                .Select(evaluator.ComputeSpectrumValue)
                .Where(double.IsFinite)
                .ToList();
            means.Add((values.Count > 0) ? values.Average() : double.NaN);
        }

        // Pairs each key with its mean, then keeps the means whose pairs pass BuildSeriesFromKey
        // (the first range) or IsInSecondRange (the second range).
        List<double> shortRange = design.Keys.Zip(means, (f, c) => (f, c))
            .Where(design.BuildSeriesFromKey)
            .Select(p => p.c)
            .ToList();
        List<double> longRange = design.Keys.Zip(means, (f, c) => (f, c))
            .Where(design.IsInSecondRange)
            .Select(p => p.c)
            .ToList();
        // Both ranges must contain at least one mean, because Max below throws on an empty list.
        if (shortRange.Count == 0 || longRange.Count == 0)
        {
            if (showMessages)
                MessageDialogs.ShowMessage(
                    this,
                    Lang.Translate(Resources.Messages.aRC()),
                    Lang.Translate(Resources.Messages.anF()),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            return null;
        }

        // Each design value is the larger of the measured peak and limitFactor times the code
        // value. For example, ss = 1.0 and Fa = 1.2 give sds = 1.2; with a factor of 0.8 the floor
        // is 0.96, so a peak of 0.9 yields designShort = 0.96 and ratioShort = 0.96.
        double peakShort = shortRange.Max();
        double peakLong = longRange.Max();
        double fa = ShortPeriodFactor(ss);
        double fv = LongPeriodFactor(s1);
        double sds = ss * fa;
        double sd1 = s1 * fv;
        double designShort = Math.Max(peakShort, limitFactor * sds);
        double designLong = Math.Max(peakLong, limitFactor * sd1);
        double ratioShort = designShort / ss;
        double ratioLong = designLong / s1;
        // Corner periods come from the code values sds and sd1, not from the design values. The
        // first list returned is used as the periods and the second as the ordinates, as the clamp
        // call below shows.
        var (upper, lower) = GenerateSpectrumPoints(
            designShort,
            designLong,
            GetCornerPeriods(sds, sd1));
        // raise is true, so ordinates below the lower limit are replaced by it. The out values
        // report whether any ordinate was below its limit, the lowest value-to-limit ratio, and
        // the period where that ratio occurred.
        List<double> limited = ClampSpectrumToLimit(
            upper,
            lower,
            limitFactor,
            sds,
            sd1,
            true,
            out bool clamped,
            out double minRatio,
            out double minRatioPeriod);
        // OnManualToggled relies on this field mapping: Offset/Spacing hold ss/s1, Weight/Damping
        // hold sds/sd1, and Velocity holds the limit factor. Gain/Bias keep the computed design
        // values, Tolerance/Scale hold the values in use, and IsReversed records that raising was
        // applied.
        AnalysisResult3 result = new AnalysisResult3
        {
            Message = LastErrorMessage,
            Name = name,
            FirstMin = design.LowerBoundA,
            FirstMax = design.UpperBoundA,
            SecondMin = design.LowerBoundB,
            SecondMax = design.UpperBoundB,
            Offset = ss,
            Spacing = s1,
            Amplitude = design.Center,
            Frequency = frequencyValue,
            Velocity = limitFactor,
            SampleCount = samples.Count,
            Times = design.Keys,
            Amplitudes = means,
            Layers = samples.Select(design.BuildSeriesFromKey).ToList(),
            Thickness = peakShort,
            Depth = peakLong,
            Weight = sds,
            Damping = sd1,
            IsReversed = true,
            IsEnabled = clamped,
            MinDepth = minRatio,
            MaxDepth = minRatioPeriod,
            Gain = designShort,
            Bias = designLong,
            IsLocked = false,
            Tolerance = designShort,
            Scale = designLong,
            Ratio = ratioShort,
            Exponent = ratioLong,
            Residuals = upper,
            Predictions = limited,
            Notes = notes,
        };
        // Eleven or more samples selects a different count suffix. The same threshold, together
        // with an empty notes list, also decides the label color below.
        string countText = ((samples.Count >= 11)
            ? (samples.Count.ToString() + Resources.Messages.BoV())
            : (samples.Count.ToString() + Resources.Messages.Bou()));
        // The limit sentence has two forms, depending on whether any ordinate fell below the lower
        // limit. Both forms include the factor, the lowest ratio and its period.
        string limitText = !clamped
            ? (Resources.Messages.Bov()
                + limitFactor.ToString(Resources.Messages.cI())
                + Resources.Messages.BoW()
                + minRatio.ToString(Resources.Messages.Cw())
                + Resources.Messages.BGW()
                + minRatioPeriod.ToString(Resources.Messages.cD()) + Resources.Messages.Bow())
            : (Resources.Messages.Bov()
                + limitFactor.ToString(Resources.Messages.cI())
                + Resources.Messages.BoX()
                + minRatio.ToString(Resources.Messages.Cw())
                + Resources.Messages.BGW()
                + minRatioPeriod.ToString(Resources.Messages.cD()) + Resources.Messages.Box());
        string summary = name + Resources.Messages.HN() + countText
            + Resources.Messages.BoY()
            + design.Center.ToString(Resources.Messages.cD())
            + Resources.Messages.Boy()
            + peakShort.ToString(Resources.Messages.Cw())
            + Resources.Messages.BoQ()
            + peakLong.ToString(Resources.Messages.Cw())
            + Resources.Messages.Bov()
            + limitFactor.ToString(Resources.Messages.cI())
            + Resources.Messages.BoZ()
            + designShort.ToString(Resources.Messages.Cw())
            + Resources.Messages.BoQ()
            + designLong.ToString(Resources.Messages.Cw()) + limitText
            + Resources.Messages.FO();
        // The convergence message, when present, is appended after a resource separator.
        PrintSheetWarnLabel.Text = Lang.Translate(summary)
            + ((convergenceMessage != null)
                ? (Resources.Messages.HN() + convergenceMessage)
                : string.Empty);
        // Green only when there are at least 11 samples and no convergence notes; otherwise
        // orange.
        PrintSheetWarnLabel.ForeColor = ((samples.Count >= 11) && notes.Count == 0)
            ? Color.DarkGreen
            : Color.DarkOrange;
        return result;
    }

    /// <summary>
    /// Linear interpolation over xs, which is expected to be ascending, with x clamped to the end
    /// values outside the range. Only the shorter list's length is used, and an empty list gives
    /// NaN. For xs {0,1,2}, ys {0,10,30} and x = 1.5, the search ends with low = 1 and high = 2, t
    /// = 0.5, and the result is 20.
    /// </summary>
    private static double InterpolateCurve(
        IReadOnlyList<double> xs,
        IReadOnlyList<double> ys,
        double x)
    {
        int count = Math.Min(xs.Count, ys.Count);
        if (count == 0)
            return double.NaN;

        if (x <= xs[0])
            return ys[0];

        if (x >= xs[count - 1])
            return ys[count - 1];

        int low = 0;
        int high = count - 1;
        // Binary search keeps xs[low] ≤ x < xs[high] until the two indices are adjacent, giving
        // the bracketing segment in logarithmic time.
        while (high - low > 1)
        {
            int mid = (low + high) / 2;
            if (xs[mid] <= x)
                low = mid;
            else
                high = mid;
        }

        // Two equal xs would make t divide by zero, so the left y is returned instead.
        double span = xs[high] - xs[low];
        if (Math.Abs(span) < 1E-15)
            return ys[low];

        double t = (x - xs[low]) / span;
        return ys[low] + t * (ys[high] - ys[low]);
    }

    /// <summary>
    /// Linear-scan version of the interpolation for arrays. xs must be non-empty, or xs[0] throws
    /// IndexOutOfRangeException, and ys must be at least as long as xs.
    /// </summary>
    private static double InterpolateAt(double x, double[] xs, double[] ys)
    {
        if (x <= xs[0])
            return ys[0];

        if (x >= xs[^1])
            return ys[^1];

        for (int i = 0; i < xs.Length - 1; i++)
        {
            if (x <= xs[i + 1])
            {
                double t = (x - xs[i]) / (xs[i + 1] - xs[i]);
                return ys[i] + t * (ys[i + 1] - ys[i]);
            }
        }

        // Reached when x is NaN, since every comparison above is false; the last y is returned
        // then.
        return ys[^1];
    }

    private static double ShortPeriodFactor(double ss) => SismikTasarimSpektrumu.InterpolateFa(ss);

    private static double LongPeriodFactor(double s1) => SismikTasarimSpektrumu.InterpolateFv(s1);

    /// <summary>
    /// Works on a copy, so the caller's values are never modified. A factor that is not positive,
    /// or an sds that is not above 1E-12 (NaN included), returns the copy unchanged with belowLimit
    /// false and NaN ratios.
    /// </summary>
    private static List<double> ClampSpectrumToLimit(
        IReadOnlyList<double> periods,
        IReadOnlyList<double> values,
        double factor,
        double sds,
        double sd1,
        bool raise,
        out bool belowLimit,
        out double minRatio,
        out double minRatioPeriod)
    {
        belowLimit = false;
        minRatio = double.NaN;
        minRatioPeriod = double.NaN;
        List<double> list = new List<double>(values);
        if (!(factor > 0.0) || !(sds > 1E-12))
            return list;

        int count = Math.Min(periods.Count, values.Count);
        double lowest = double.PositiveInfinity;
        for (int i = 0; i < count; i++)
        {
            double limit = SismikTasarimSpektrumu.AltSinirOrdinati(
                periods[i],
                factor,
                sds,
                sd1);
            // A limit that is not positive (including NaN) is skipped, so it affects neither the
            // ratio nor the flag.
            if (!(limit > 0.0))
                continue;

            // The ratio uses the original value, not a raised one. For value 0.5 and limit 0.8 the
            // ratio is 0.625, belowLimit becomes true, and 0.8 is written only when raise is set.
            // On equal ratios, the first period is kept.
            double ratio = values[i] / limit;
            if (ratio < lowest)
            {
                lowest = ratio;
                minRatioPeriod = periods[i];
            }

            if (values[i] < limit)
            {
                belowLimit = true;
                if (raise)
                    list[i] = limit;
            }
        }

        // minRatio stays NaN when no index had a positive limit.
        if (double.IsFinite(lowest))
            minRatio = lowest;

        return list;
    }

    private static (List<double> Upper, List<double> Lower) GenerateSpectrumPoints(
        double shortValue,
        double longValue,
        IEnumerable<double>? cornerPeriods = null)
    {
        return SismikTasarimSpektrumu.Uret(shortValue, longValue, cornerPeriods);
    }

    /// <summary>
    /// Packs the two corner periods from Koseler into an array for GenerateSpectrumPoints.
    /// </summary>
    private static double[] GetCornerPeriods(double sds, double sd1)
    {
        var (first, second) = SismikTasarimSpektrumu.Koseler(sds, sd1);
        return new double[2] { first, second };
    }

    /// <summary>
    /// Stored results that pass IsDifferentItem are sorted by name, and the active manual result is
    /// appended last. Every result gets a summary row, then every result gets a detail row, so each
    /// appears twice.
    /// </summary>
    private void RefreshResultGrid3()
    {
        if (PrintSheetRowGrid == null)
            return;

        PrintSheetRowGrid.Rows.Clear();
        List<AnalysisResult3> results = resultsByKey.Values
            .Where(IsDifferentItem)
            .OrderBy(r => r.Name)
            .ToList();
        if (ActiveScalingStrategy != null)
            results.Add(ActiveScalingStrategy);

        foreach (AnalysisResult3 result in results)
            AddSummaryRow(result);

        foreach (AnalysisResult3 result in results)
            AddDetailRow(result);
    }

    /// <summary>
    /// Fa and Fv are recomputed from Offset/Spacing (ss/s1). The sds/sd1 pair fills both value
    /// column pairs, and the 13 cells must match the grid's column order.
    /// </summary>
    private void AddSummaryRow(AnalysisResult3 result)
    {
        string shortText = result.Weight.ToString(Resources.Messages.Cw(), GetCulture());
        string longText = result.Damping.ToString(Resources.Messages.Cw(), GetCulture());
        PrintSheetRowGrid.Rows.Add(
            Resources.Messages.GJ(),
            result.Name,
            result.Offset.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Spacing.ToString(Resources.Messages.Cw(), GetCulture()),
            SismikTasarimSpektrumu.InterpolateFa(result.Offset).ToString(Resources.Messages.Gj(), GetCulture()),
            SismikTasarimSpektrumu.InterpolateFv(result.Spacing).ToString(Resources.Messages.Gj(), GetCulture()),
            shortText,
            longText,
            shortText,
            longText,
            Lang.Translate(Resources.Messages.BCi()),
            Resources.Messages.ah(),
            Resources.Messages.ah());
    }

    /// <summary>
    /// Shows the ratios, the computed design values (Gain/Bias), the values in use
    /// (Tolerance/Scale), the manual flag, the sample count and the center value.
    /// </summary>
    private void AddDetailRow(AnalysisResult3 result)
    {
        PrintSheetRowGrid.Rows.Add(
            Resources.Messages.GK(),
            result.Name,
            result.Offset.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Spacing.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Ratio.ToString(Resources.Messages.Gj(), GetCulture()),
            result.Exponent.ToString(Resources.Messages.Gj(), GetCulture()),
            result.Gain.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Bias.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Tolerance.ToString(Resources.Messages.Cw(), GetCulture()),
            result.Scale.ToString(Resources.Messages.Cw(), GetCulture()),
            result.IsLocked ? Resources.Messages.abW() : Resources.Messages.aII(),
            result.SampleCount.ToString(GetCulture()),
            result.Amplitude.ToString(Resources.Messages.Cw(), GetCulture()));
    }

    /// <summary>
    /// Sets the manual check box, the two inputs and the label from a result, or disables the
    /// inputs when result is null.
    /// </summary>
    private void ShowManualLimits(AnalysisResult3? result)
    {
        if (PrintSheetEnableCheck == null || PrintSheetDepthInput == null || dpi == null)
            return;

        // Held true while controls are set, so change handlers that check it return early. The
        // finally block resets it even on the early return or an exception.
        IsStrategyLocked = true;
        try
        {
            bool hasResult = result != null;
            PrintSheetEnableCheck.Enabled = hasResult;
            PrintSheetEnableCheck.Checked = result?.IsLocked ?? false;
            PrintSheetDepthInput.Enabled = hasResult && PrintSheetEnableCheck.Checked;
            dpi.Enabled = hasResult && PrintSheetEnableCheck.Checked;
            if (result != null)
            {
                // Values are clamped into each input's Minimum..Maximum range before assignment.
                PrintSheetDepthInput.Value = Math.Clamp(
                    (decimal)result.Tolerance,
                    PrintSheetDepthInput.Minimum,
                    PrintSheetDepthInput.Maximum);
                dpi.Value = Math.Clamp((decimal)result.Scale, dpi.Minimum, dpi.Maximum);
                PrintSheetErrorLabel.Text = Lang.Translate(
                    Resources.Messages.Boz()
                    + result.Gain.ToString(Resources.Messages.Cw())
                    + Resources.Messages.BPA()
                    + result.Bias.ToString(Resources.Messages.Cw()));
                return;
            }

            PrintSheetDepthInput.Enabled = false;
            dpi.Enabled = false;
            PrintSheetErrorLabel.Text = Lang.Translate(Resources.Messages.awn());
        }
        finally
        {
            IsStrategyLocked = false;
        }
    }

    /// <summary>
    /// Rebuilds the active design from the manual inputs when the box is checked, or from the
    /// computed Gain/Bias when it is not.
    /// </summary>
    private void OnManualToggled(object sender, EventArgs e)
    {
        if (IsStrategyLocked)
            return;

        AnalysisResult3? current = GetActiveDesign();
        if (current == null)
        {
            ShowManualLimits(null);
            return;
        }

        bool manual = PrintSheetEnableCheck.Checked;
        PrintSheetDepthInput.Enabled = manual;
        dpi.Enabled = manual;
        double shortValue = manual ? (double)PrintSheetDepthInput.Value : current.Gain;
        double longValue = manual ? (double)dpi.Value : current.Bias;
        // Corner periods come from the stored sds/sd1 (Weight/Damping), so they match BuildDesign
        // regardless of the manual values.
        var (upper, lower) = GenerateSpectrumPoints(
            shortValue,
            longValue,
            GetCornerPeriods(current.Weight, current.Damping));
        // raise is !manual, so manual ordinates are only checked against the limit and never
        // raised, while automatic ones are raised as in BuildDesign.
        lower = ClampSpectrumToLimit(
            upper,
            lower,
            current.Velocity,
            current.Weight,
            current.Damping,
            !manual,
            out bool clamped,
            out double minRatio,
            out double minRatioPeriod);
        // Gain and Bias are copied unchanged, so unchecking the box restores the computed values
        // even after manual edits. The ratios use a 1E-12 guard and are NaN for zero ss or s1.
        AnalysisResult3 updated = new AnalysisResult3
        {
            Message = current.Message,
            Name = current.Name,
            FirstMin = current.FirstMin,
            FirstMax = current.FirstMax,
            SecondMin = current.SecondMin,
            SecondMax = current.SecondMax,
            Offset = current.Offset,
            Spacing = current.Spacing,
            Amplitude = current.Amplitude,
            Frequency = current.Frequency,
            Velocity = current.Velocity,
            SampleCount = current.SampleCount,
            Times = current.Times,
            Amplitudes = current.Amplitudes,
            Layers = current.Layers,
            Thickness = current.Thickness,
            Depth = current.Depth,
            Weight = current.Weight,
            Damping = current.Damping,
            IsReversed = !manual,
            IsEnabled = clamped,
            MinDepth = minRatio,
            MaxDepth = minRatioPeriod,
            Gain = current.Gain,
            Bias = current.Bias,
            IsLocked = manual,
            Tolerance = shortValue,
            Scale = longValue,
            Ratio = current.Offset > 1E-12 ? shortValue / current.Offset : double.NaN,
            Exponent = current.Spacing > 1E-12 ? longValue / current.Spacing : double.NaN,
            Residuals = upper,
            Predictions = lower,
            Notes = current.Notes,
        };
        // The new result becomes the active design. Cached bitmaps are disposed before the grid
        // refresh and repaint so the chart is redrawn for it.
        ActiveScalingStrategy = updated;
        DisposeBitmapCache();
        RefreshResultGrid3();
        PrintSheetRowPanel.Invalidate();
        // Flags manual values below the computed ones, with a 1E-12 tolerance. A short value of
        // 0.9 against Gain 0.96 sets it, which adds the extra warning text and turns the label
        // orange.
        bool belowCode = shortValue + 1E-12 < current.Gain || longValue + 1E-12 < current.Bias;
        string text;
        if (!manual)
        {
            text = Resources.Messages.BPa()
                + current.Gain.ToString(Resources.Messages.Cw())
                + Resources.Messages.BoQ()
                + current.Bias.ToString(Resources.Messages.Cw())
                + Resources.Messages.FO();
        }
        else
        {
            text = Resources.Messages.BPB()
                + shortValue.ToString(Resources.Messages.Cw())
                + Resources.Messages.BoQ()
                + longValue.ToString(Resources.Messages.Cw())
                + Resources.Messages.BPb()
                + current.Gain.ToString(Resources.Messages.Cw())
                + Resources.Messages.BoQ()
                + current.Bias.ToString(Resources.Messages.Cw())
                + Resources.Messages.FO()
                + (belowCode ? Resources.Messages.JB() : string.Empty);
        }

        PrintSheetWarnLabel.Text = Lang.Translate(text);
        PrintSheetWarnLabel.ForeColor = manual && belowCode
            ? Color.DarkOrange
            : Color.FromArgb(45, 90, 130);
    }

    /// <summary>
    /// Priority order: the manual result, then the result keyed by the combo selection, then the
    /// most recently created stored result. Returns null when nothing is stored.
    /// </summary>
    private AnalysisResult3? GetActiveDesign()
    {
        if (ActiveScalingStrategy != null)
            return ActiveScalingStrategy;

        string key = PrintSheetLayoutCombo?.SelectedItem?.ToString() ?? string.Empty;
        if (!string.IsNullOrWhiteSpace(key) && resultsByKey.TryGetValue(key, out AnalysisResult3? found))
            return found;

        return resultsByKey.Values
            .OrderByDescending(r => r.CreatedAt)
            .FirstOrDefault();
    }

    /// <summary>
    /// Panels 2 pixels or smaller in either dimension are not drawn. Without a design, a
    /// placeholder text is drawn on white.
    /// </summary>
    private void OnChartPaint(object sender, PaintEventArgs e)
    {
        Rectangle bounds = PrintSheetRowPanel.ClientRectangle;
        if (bounds.Width <= 2 || bounds.Height <= 2)
            return;

        AnalysisResult3? design = GetActiveDesign();
        if (design == null)
        {
            e.Graphics.Clear(Color.White);
            using (Font font = new Font(Resources.Messages.k(), 8f))
            {
                e.Graphics.DrawString(
                    Lang.Translate(Resources.Messages.jI()),
                    font,
                    Brushes.DimGray,
                    12f,
                    14f);
            }
        }
        else
        {
            // Bitmaps are cached per key built from the bounds and the design, so repaints of the
            // same size and design reuse the rendered image instead of drawing it again.
            string key = BuildBitmapCacheKey(bounds, design);
            if (!bitmapCache2.TryGetValue(key, out Bitmap? bitmap))
            {
                bitmap = RenderDesignBitmap(bounds, design);
                bitmapCache2[key] = bitmap;
            }

            e.Graphics.DrawImageUnscaled(bitmap, bounds.Left, bounds.Top);
        }
    }
}
