/*
 * Computes a layered depth profile from validated soil input and publishes it to the form's grids,
 * combos and labels, or wipes all of it when the input changes. Input edits go through
 * OnInputChanged2 to ClearResults. The calculate and run buttons go through OnCalculateClick to
 * Calculate, which validates the input, collects sorted depth boundaries, subdivides each
 * interval, derives stress, coefficient and strength values for each slice into SoilLayer3 objects
 * in Layers, and then fills PrintChartGrid, PrintLayoutCombo and the summary labels. Layers,
 * resultsById, HasData and the progress bar are shared across these methods. If any slice matches
 * ComputeContext2.MatchesLibrary, the whole result is thrown away.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Dialogs;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Resets every result collection, cache and dependent control to the empty state and shows the
    /// default label texts. It returns early while isLoading is set and when HasData is already
    /// false, so repeated input events do nothing after the first clear.
    /// </summary>
    private void ClearResults()
    {
        if (isLoading || !HasData) return;

        HasData = false;
        Layers.Clear();
        resultsById.Clear();
        resultsByKey.Clear();
        ActiveScalingStrategy = null;
        DisposeBitmapCache();
        RefreshResultGrid3();
        groupsByName.Clear();
        currentResult = null;
        ResetChartPanels();
        PrintCopyButton.Enabled = false;
        runButton.Enabled = false;
        PrimaryButton.Enabled = false;
        PrintSheetStopButton.Enabled = false;
        PrintSheetPauseButton.Enabled = false;
        PrintPasteButton.Enabled = false;
        PrintChartGrid.Rows.Clear();
        PrintLayoutCombo.Items.Clear();
        if (PrintSelectCombo is not null) PrintSelectCombo.Items.Clear();
        if (layerSelectCombo is not null) layerSelectCombo.Items.Clear();
        if (PrintCopyProgress is not null) PrintCopyProgress.Value = 0;
        resultsGrid.Rows.Clear();
        PrintFormatLabel.Text = Lang.Translate(Resources.Messages.LB());
        PrintInfoLabel.Text = Lang.Translate(Resources.Messages.me());
        PrintResultLabel.Text = Lang.Translate(Resources.Messages.ahO());
        PrintWarnLabel.Text = Lang.Translate(Resources.Messages.ahR());
        DetailLabel.Text = Lang.Translate(Resources.Messages.LA());
        DetailLabel.ForeColor = System.Drawing.Color.DarkOrange;
        InvalidateAllControls();
    }

    /// <summary>
    /// Any input change discards the current results. Only thresholdInput also triggers
    /// RefreshResults2, which runs after the clear.
    /// </summary>
    private void OnInputChanged2(object sender, EventArgs e)
    {
        ClearResults();
        if (sender == thresholdInput) RefreshResults2();
    }

    private void OnCalculateClick(object sender, EventArgs e)
    {
        // The progress bar and status label are reset and repainted with Refresh before the
        // calculation, so the new state is visible even though Calculate runs synchronously on the
        // UI thread.
        if (PrintCopyProgress is not null) { PrintCopyProgress.Value = 0; PrintCopyProgress.Refresh(); }
        DetailLabel.Text = Lang.Translate(Resources.Messages.BVS());
        DetailLabel.ForeColor = System.Drawing.Color.FromArgb(45, 90, 130);
        DetailLabel.Refresh();

        // ShowWarnings and the tab switch happen only on success. On failure the form stays on its
        // current tab and the reason is shown in DetailLabel.
        if (!this.Calculate(true)) return;
        ShowWarnings();
        ShortcutTabs.SelectedTab = PrintGridTab;
    }

    private void OnRunClick(object sender, EventArgs e)
    {
        // Switches mainTabs2 to PrintMarginTab before delegating, so a successful run also ends
        // with ShortcutTabs on PrintGridTab.
        mainTabs2.SelectedTab = PrintMarginTab;
        OnCalculateClick(sender, e);
    }

    /// <summary>
    /// Returns true only when validation passes and no slice matches the library check.
    /// showMessages decides whether a failure also opens a dialog; DetailLabel gets the failure
    /// text either way, and HasData is set to false.
    /// </summary>
    private bool Calculate(bool showMessages)
    {
        if (!ValidateInput(out var soilLayers, out var segments, out var errors))
        {
            HasData = false;
            // The label lists at most the first three errors, while the dialog below lists at most
            // twelve.
            DetailLabel.Text = Lang.Translate(Resources.Messages.aIA() + string.Join(Resources.Messages.HN(), errors.Take(3)));
            DetailLabel.ForeColor = Color.Firebrick;
            if (showMessages)
            {
                MessageDialogs.ShowMessage(this,
                    Lang.Translate(Resources.Messages.aID() + string.Join(Resources.Messages.BVs(), errors.Take(12))),
                    Lang.Translate(Resources.Messages.BVT()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }

        if (PrintCopyProgress is not null) { PrintCopyProgress.Value = 10; PrintCopyProgress.Refresh(); }
        DetailLabel.Text = Lang.Translate(Resources.Messages.yT());
        DetailLabel.Refresh();

        // soilLayers[^1] needs at least one validated layer, and the total depth is taken from the
        // bottom of the last one.
        double totalDepth = soilLayers[^1].GetBottomDepth();
        // The step is floored at 1.0, so an input of 0.5 still subdivides with a step of 1.
        double step = Math.Max(1.0, (double)PrintScaleInput.Value);

        // With AutoDepthCheck checked, waterDepth is null and every pore-pressure term below is
        // zero.
        double? waterDepth = AutoDepthCheck.Checked
            ? null
            : (double?)thresholdInput.Value;

        // The SortedSet keeps boundaries ordered by DepthComparer and drops any value the comparer
        // treats as equal to one already present, so shared layer tops and bottoms yield a single
        // boundary.
        var boundaries = new SortedSet<double>(new DepthComparer()) { 0, totalDepth };

        foreach (var soil in soilLayers)
        {
            boundaries.Add(soil.GetTopDepth());
            boundaries.Add(soil.GetBottomDepth());
            // For layers whose description starts with BVt(), compared case-insensitively, the
            // fixed depths 10, 20, 40, 80 and 160 become extra boundaries when they lie strictly
            // inside the layer within 1e-8. For example, a layer from 5 to 30 adds only 10 and 20.
            if (soil.GetDescription().StartsWith(Resources.Messages.BVt(), StringComparison.OrdinalIgnoreCase))
            {
                foreach (var depth in new[] { 10.0, 20.0, 40.0, 80.0, 160.0 })
                {
                    if (depth > soil.GetTopDepth() + 1e-8 && depth < soil.GetBottomDepth() - 1e-8) boundaries.Add(depth);
                }
            }
        }

        // In standard mode, segment starts and ends strictly between 0 and totalDepth are added; 0
        // and totalDepth themselves are already in the set.
        if (IsStandardMode())
        {
            foreach (var segment in segments)
            {
                if (segment.Start > 1e-8 && segment.Start < totalDepth - 1e-8) boundaries.Add(segment.Start);
                if (segment.End > 1e-8 && segment.End < totalDepth - 1e-8) boundaries.Add(segment.End);
            }
        }

        // The water depth becomes a boundary only if it lies strictly between 0 and totalDepth.
        if (waterDepth.HasValue && waterDepth.Value > 0 && waterDepth.Value < totalDepth) boundaries.Add(waterDepth.Value);
        var depths = boundaries.ToList();

        Layers.Clear();
        resultsById.Clear();
        int number = 1;
        double defaultCoefficient = GetDampingRatio();
        // Each adjacent pair of boundaries goes to SubdivideInterval with the segments and the
        // step. Every (top, bottom) pair it returns becomes one slice, numbered consecutively from
        // 1 across all intervals.
        for (int i = 0; i < depths.Count - 1; i++)
        {
            foreach (var (top, bottom) in SegmentMath.SubdivideInterval(depths[i], depths[i + 1], segments, step))
            {
                double mid = 0.5 * (top + bottom);
                var soil = FindLayerAt(soilLayers, mid);
                double shearVelocity = ComputeTravelTime(segments, top, bottom);
                double unitWeight = GetUnitWeight(soil, mid, waterDepth);
                double totalStress = ComputeTotalStress(soilLayers, mid, waterDepth);
                // Pore pressure is 9.807 times the depth below the water depth, and zero above it
                // or when there is no water depth. For example, mid 7 with water at 3 gives 9.807
                // × 4 = 39.228. Effective stress is then floored at zero.
                double porePressure = waterDepth.HasValue && mid > waterDepth.Value ? 9.807 * (mid - waterDepth.Value) : 0;
                double effectiveStress = Math.Max(0, totalStress - porePressure);

                // position is the slice midpoint's fraction through its soil layer, from 0 at the
                // layer top to 1 at its bottom, and 0 for a layer thinner than 1e-12. Lerp uses it
                // with the GetPoissonRatio/GetBulkModulus pair for frictionAngle and the
                // GetShearWaveVelocity/GetCompressionWaveVelocity pair for cohesion.
                double position = soil.GetThickness() <= 1e-12 ? 0 : Math.Clamp((mid - soil.GetTopDepth()) / soil.GetThickness(), 0, 1);
                double frictionAngle = Lerp(soil.GetPoissonRatio(), soil.GetBulkModulus(), position);
                double cohesion = Lerp(soil.GetShearWaveVelocity(), soil.GetCompressionWaveVelocity(), position);
                double frictionRadians = frictionAngle * Math.PI / 180.0;
                // Below 1 degree, the base falls back to GetDampingRatio() and the exponent to 0,
                // so the power term is 1. Otherwise the base is 1 − sin φ clamped to [0.05, 1.5],
                // scaled by max(1, GetUnitWeight())^sin φ. For example, φ = 30 and a unit weight
                // of 4 give 0.5 × 4^0.5 = 1.0, and the result is clamped to [0.05, 2.5].
                bool noFriction = frictionAngle < 1;
                double baseCoefficient = noFriction ? defaultCoefficient : Math.Clamp(1 - Math.Sin(frictionRadians), 0.05, 1.5);
                double exponent = noFriction ? 0 : Math.Sin(frictionRadians);
                double computedCoefficient = Math.Clamp(baseCoefficient * Math.Pow(Math.Max(1, soil.GetUnitWeight()), exponent), 0.05, 2.5);
                // For descriptions starting with BVU() where GetIsSaturated is false,
                // GetStiffnessFactor clamped to [0.05, 2.5] replaces the computed coefficient.
                double coefficient = soil.GetDescription().StartsWith(Resources.Messages.BVU(), StringComparison.OrdinalIgnoreCase) && !soil.GetIsSaturated()
                    ? Math.Clamp(soil.GetStiffnessFactor(), 0.05, 2.5)
                    : computedCoefficient;
                // Mean stress is effective × (1 + 2k) / 3. For example, effective 90 with k = 0.5
                // gives 60. The top and bottom means below reuse the same k.
                double meanStress = effectiveStress * (1 + 2 * coefficient) / 3.0;

                // The top and bottom edges repeat the midpoint's total, pore and effective stress
                // steps, so each slice also records the stress at both of its ends.
                double topTotal = ComputeTotalStress(soilLayers, top, waterDepth);
                double topPore = waterDepth.HasValue && top > waterDepth.Value ? 9.807 * (top - waterDepth.Value) : 0;
                double topEffective = Math.Max(0, topTotal - topPore);
                double bottomTotal = ComputeTotalStress(soilLayers, bottom, waterDepth);
                double bottomPore = waterDepth.HasValue && bottom > waterDepth.Value ? 9.807 * (bottom - waterDepth.Value) : 0;
                double bottomEffective = Math.Max(0, bottomTotal - bottomPore);

                double topMean = topEffective * (1 + 2 * coefficient) / 3.0;
                double bottomMean = bottomEffective * (1 + 2 * coefficient) / 3.0;

                // maxShearModulus is unitWeight × v² / 9.807, where v is the value returned by
                // ComputeTravelTime for the slice.
                double maxShearModulus = unitWeight * shearVelocity * shearVelocity / 9.807;
                double topPosition = soil.GetThickness() <= 1e-12 ? 0 : Math.Clamp((top - soil.GetTopDepth()) / soil.GetThickness(), 0, 1);
                double bottomPosition = soil.GetThickness() <= 1e-12 ? 0 : Math.Clamp((bottom - soil.GetTopDepth()) / soil.GetThickness(), 0, 1);
                double topFriction = Lerp(soil.GetPoissonRatio(), soil.GetBulkModulus(), topPosition);
                double bottomFriction = Lerp(soil.GetPoissonRatio(), soil.GetBulkModulus(), bottomPosition);
                double topCohesion = Lerp(soil.GetShearWaveVelocity(), soil.GetCompressionWaveVelocity(), topPosition);
                double bottomCohesion = Lerp(soil.GetShearWaveVelocity(), soil.GetCompressionWaveVelocity(), bottomPosition);
                // Each strength is cohesion plus effective stress × tan(angle), evaluated at the
                // top, the bottom and the midpoint with the interpolated values for each.
                double topStrength = topCohesion + topEffective * Math.Tan(topFriction * Math.PI / 180.0);
                double bottomStrength = bottomCohesion + bottomEffective * Math.Tan(bottomFriction * Math.PI / 180.0);
                double strength = cohesion + effectiveStress * Math.Tan(frictionRadians);

                // These values use the soil layer's own top and bottom rather than the slice's,
                // and the raw end parameters rather than interpolated ones, so every slice in one
                // soil layer gets the same pair.
                double layerTopStress = ComputeEffectiveStress(soilLayers, soil.GetTopDepth(), waterDepth);
                double layerBottomStress = ComputeEffectiveStress(soilLayers, soil.GetBottomDepth(), waterDepth);
                double layerTopStrength = soil.GetShearWaveVelocity() + layerTopStress * Math.Tan(soil.GetPoissonRatio() * Math.PI / 180.0);
                double layerBottomStrength = soil.GetCompressionWaveVelocity() + layerBottomStress * Math.Tan(soil.GetBulkModulus() * Math.PI / 180.0);

                // siteFrequency is v / (4 × thickness), with the thickness floored at 1e-9 to
                // avoid dividing by zero. For example, v = 200 over 5 gives 10.
                double siteFrequency = shearVelocity / (4 * Math.Max(1e-9, bottom - top));
                var samples = EvaluateSite(soil, mid, meanStress, maxShearModulus, strength,
                    out string method, out var firstParameter, out var secondParameter, out var thirdParameter, out var fourthParameter, out double siteValue);

                double? peak = null;
                double? peakRatio = null;
                double? peakAngle = null;
                // peak is the largest GetCenterFrequency among the samples. With no samples, peak,
                // peakRatio and peakAngle all stay null, and the ratio and angle also need an
                // effective stress above 1e-9.
                if (samples.Count > 0)
                {
                    peak = samples.Max(sample => sample.GetCenterFrequency());
                    if (effectiveStress > 1e-9) peakRatio = peak.Value / effectiveStress;
                }

                if (effectiveStress > 1e-9 && peak.HasValue && peak.Value >= 0)
                {
                    peakAngle = Math.Atan(peak.Value / effectiveStress) * 180.0 / Math.PI;
                }

                // siteAngle is atan(siteValue / effective) in degrees. It is null when siteValue
                // is negative or the effective stress is near zero.
                double? siteAngle = effectiveStress > 1e-9 && siteValue >= 0
                    ? Math.Atan(siteValue / effectiveStress) * 180.0 / Math.PI
                    : null;

                // Values are stored by setter position: SetPermeability and SetCohesion take the
                // top and bottom effective stress, SetFrictionAngle the mean stress, SetDrainage
                // the friction angle and SetOverburden the cohesion. Readers such as
                // FillSegmentGrid must use the matching getters.
                var slice = new SoilLayer3();
                slice.SetLayerNumber(number++);
                slice.SetTopDepth(top);
                slice.SetBottomDepth(bottom);
                slice.SetSampleCount(soil.GetLayerIndex());
                slice.SetTag(soil.GetName());
                slice.SetVelocity(shearVelocity);
                slice.SetAttenuation(unitWeight);
                slice.SetStiffness(effectiveStress);
                slice.SetPermeability(topEffective);
                slice.SetCohesion(bottomEffective);
                slice.SetFrictionAngle(meanStress);
                slice.SetSettlementRate(topMean);
                slice.SetSaturation(bottomMean);
                slice.SetCompaction(coefficient);
                slice.SetDrainage(frictionAngle);
                slice.SetOverburden(cohesion);
                slice.SetYield(maxShearModulus);
                slice.SetWeighting(strength);
                slice.SetElasticity(layerTopStrength);
                slice.SetLayerBottomStrength(layerBottomStrength);
                slice.SetTopShearStrength(topStrength);
                slice.SetBottomShearStrength(bottomStrength);
                slice.SetSiteValue(siteValue);
                slice.SetSiteFrequency(siteFrequency);
                slice.SetDescription(soil.GetDescription());
                slice.SetMethod(method);
                slice.SetFirstParameter(firstParameter);
                slice.SetSecondParameter(secondParameter);
                slice.SetThirdParameter(thirdParameter);
                slice.SetFourthParameter(fourthParameter);
                slice.SetSamples(samples);
                slice.SetPeakValue(peak);
                slice.SetPeakRatio(peakRatio);
                slice.SetPeakAngle(peakAngle);
                slice.SetSiteAngle(siteAngle);
                Layers.Add(slice);
            }
        }

        // The grid and combos are filled before the library check and are refilled empty if that
        // check fails.
        FillSegmentGrid();
        FillSegmentCombo();
        ReloadLayerCombo();
        if (PrintCopyProgress is not null) { PrintCopyProgress.Value = 25; PrintCopyProgress.Refresh(); }

        // period is 4 times the compliance summed over (thickness, velocity) pairs, and frequency
        // is 1 / period. With no layers, frequency is NaN, and minValue is NaN as well.
        double compliance = SegmentMath.SumCompliance(Layers.Select(layer => (layer.GetThickness(), layer.GetVelocity())));
        double period = 4 * compliance;
        double frequency = period > 0 ? 1 / period : double.NaN;
        double minValue = Layers.Count > 0 ? Layers.Min(layer => layer.Depth()) : double.NaN;

        PrintProgressLabel.Text = Lang.Translate(Resources.Messages.BVu() + totalDepth.ToString(Resources.Messages.cI(), FormatCulture()) + Resources.Messages.BCP());
        PrintWarnLabel.Text = Lang.Translate(Resources.Messages.BVV() + (double.IsFinite(period) ? period.ToString(Resources.Messages.es(), FormatCulture()) : Resources.Messages.ah()) + Resources.Messages.Bcl());
        PrintResultLabel.Text = Lang.Translate(Resources.Messages.BVv() + (double.IsFinite(frequency) ? frequency.ToString(Resources.Messages.es(), FormatCulture()) : Resources.Messages.ah()) + Resources.Messages.BEQ());
        PrintInfoLabel.Text = Lang.Translate(Resources.Messages.BVW() + Layers.Count);
        DetailLabel.Text = Lang.Translate(Resources.Messages.BVw() + soilLayers.Count + Resources.Messages.BVX() + Layers.Count + Resources.Messages.BVx() + minValue.ToString(Resources.Messages.cK(), FormatCulture()) + Resources.Messages.BVY() + step.ToString(Resources.Messages.cK(), FormatCulture()) + Resources.Messages.BVy());
        // The label turns green when the smallest Depth() is at least step within 1e-8, and orange
        // otherwise. A NaN minValue compares false, so it shows orange.
        DetailLabel.ForeColor = minValue + 1e-8 >= step ? Color.DarkGreen : Color.DarkOrange;

        // Periods are set to the same five depths used for boundaries. The first slice that
        // matches aborts the run: Layers is cleared, HasData is set to false, and the label names
        // that slice's number.
        var libraryCheck = new ComputeContext2();
        libraryCheck.Periods = new[] { 10.0, 20.0, 40.0, 80.0, 160.0 };
        var invalidLayer = Layers.FirstOrDefault(libraryCheck.MatchesLibrary);
        if (invalidLayer != null)
        {
            HasData = false;
            int invalidNumber = invalidLayer.GetLayerNumber();
            Layers.Clear();
            FillSegmentGrid();
            FillSegmentCombo();
            ReloadLayerCombo();
            DetailLabel.Text = Lang.Translate(Resources.Messages.BVZ() + invalidNumber + Resources.Messages.BVz());
            DetailLabel.ForeColor = Color.Firebrick;
            if (showMessages) MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.aJK()), Lang.Translate(Resources.Messages.aJL()), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        HasData = true;
        UpdateResultPanels();
        // resultsById is emptied again right before RefreshResults and RunFollowUpChecks. The
        // summary grid later reports resultsById.Count against Layers.Count.
        resultsById.Clear();
        if (PrintTextGrid is not null) PrintTextGrid.Rows.Clear();
        PrintFormatLabel.Text = Lang.Translate(Resources.Messages.BvA() + Layers.Count + Resources.Messages.FO());
        PrintFormatLabel.ForeColor = Color.FromArgb(45, 90, 130);
        UpdateProjectButtons();
        RefreshResults();

        // derivedOk only chooses the status texts of the last two summary rows. A false result
        // does not make Calculate return false.
        bool derivedOk = RunFollowUpChecks(false, true);
        PrintTargetGrid.Rows.Clear();
        PrintTargetGrid.Rows.Add(new object[] { Resources.Messages.Bva(), Resources.Messages.YH(), soilLayers.Count + Resources.Messages.BvB() + totalDepth.ToString(Resources.Messages.cI(), FormatCulture()) + Resources.Messages.BCP() });
        PrintTargetGrid.Rows.Add(new object[] { Resources.Messages.mr(), Resources.Messages.YH(), Layers.Count + Resources.Messages.Bvb() + minValue.ToString(Resources.Messages.cK(), FormatCulture()) + Resources.Messages.BEQ() });
        // Counts the slices for each Label(), orders the labels case-insensitively and joins
        // entries such as "A: 3" with HN().
        string classSummary = string.Join(Resources.Messages.HN(), Layers.GroupBy(layer => layer.Label())
            .OrderBy(group => group.Key, StringComparer.OrdinalIgnoreCase)
            .Select(group => group.Key + ": " + group.Count()));
        PrintTargetGrid.Rows.Add(new object[] { Resources.Messages.aJE(), Resources.Messages.YH(), classSummary + Lang.Translate(Resources.Messages.JD()) });
        PrintTargetGrid.Rows.Add(new object[] { Resources.Messages.Bqe(), derivedOk ? Resources.Messages.aGL() : Resources.Messages.BvC(), resultsById.Count + Resources.Messages.GF() + Layers.Count + Resources.Messages.Bvc() });
        PrintTargetGrid.Rows.Add(new object[] { Resources.Messages.NZ(), derivedOk ? Resources.Messages.YH() : Resources.Messages.Bqg(), derivedOk ? Resources.Messages.ahZ() : Resources.Messages.UT() });

        RefreshSummaryViews();
        InvalidateAllControls();

        return true;
    }

    /// <summary>
    /// Rebuilds PrintChartGrid with one row per slice in Layers order, then recolours it with
    /// ColorGridRows. Nullable results go through FormatValue, so missing or non-finite values show
    /// the ah() placeholder.
    /// </summary>
    private void FillSegmentGrid()
    {
        PrintChartGrid.Rows.Clear();
        foreach (var layer in Layers)
        {
            PrintChartGrid.Rows.Add(
                layer.GetLayerNumber().ToString(FormatCulture()),
                layer.GetTopDepth().ToString(Resources.Messages.es(), FormatCulture()),
                layer.GetBottomDepth().ToString(Resources.Messages.es(), FormatCulture()),
                layer.GetThickness().ToString(Resources.Messages.es(), FormatCulture()),
                layer.GetTag(),
                layer.GetVelocity().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.GetAttenuation().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.GetStiffness().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.GetFrictionAngle().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.Label(),
                string.IsNullOrWhiteSpace(layer.Notes()) ? Resources.Messages.ah() : layer.Notes(),
                FormatValue(layer.Period(), Resources.Messages.es()),
                FormatValue(layer.Damping(), Resources.Messages.cI()),
                FormatValue(layer.SoilFactor(), Resources.Messages.cI()),
                FormatValue(this.GetSummaryValue(layer), Resources.Messages.eN()),
                FormatValue(layer.Frequency(), Resources.Messages.cI()),
                layer.GetYield().ToString(Resources.Messages.cK(), FormatCulture()),
                layer.GetElasticity().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.HorizontalAcceleration().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.VerticalAcceleration().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.Magnitude().ToString(Resources.Messages.cI(), FormatCulture()),
                layer.Distance().ToString(Resources.Messages.cI(), FormatCulture()),
                FormatValue(layer.Stiffness(), Resources.Messages.cI()),
                FormatValue(this.GetMaxLayerValue(layer), Resources.Messages.cI()),
                FormatValue(this.GetNormalizedValue(layer), Resources.Messages.eN()),
                FormatValue(this.GetAngleDegrees(layer), Resources.Messages.es()),
                layer.Depth().ToString(Resources.Messages.cI(), FormatCulture()));
        }
        ColorGridRows();
    }

    /// <summary>
    /// Remembers the selected item's text, rebuilds the list and reselects the item with the same
    /// text, or the first item if none matches, then calls RefreshResults. The depths here use the
    /// Cw() format without FormatCulture, so they follow the current culture.
    /// </summary>
    private void FillSegmentCombo()
    {
        string previous = PrintLayoutCombo.SelectedItem?.ToString();
        PrintLayoutCombo.Items.Clear();
        foreach (var layer in Layers)
        {
            PrintLayoutCombo.Items.Add(Resources.Messages.BpW() + layer.GetLayerNumber() + Resources.Messages.HN() + layer.GetTopDepth().ToString(Resources.Messages.Cw()) +
                                       Resources.Messages.Es() + layer.GetBottomDepth().ToString(Resources.Messages.Cw()) + Resources.Messages.BvD() + layer.GetTag());
        }

        if (PrintLayoutCombo.Items.Count > 0)
        {
            int previousIndex = previous is null ? -1 : PrintLayoutCombo.Items.IndexOf(previous);
            PrintLayoutCombo.SelectedIndex = previousIndex >= 0 ? previousIndex : 0;
        }
        RefreshResults();
    }

    /// <summary>
    /// Returns the ah() placeholder for null, NaN or infinite values, and otherwise formats the
    /// value with FormatCulture.
    /// </summary>
    private static string FormatValue(double? value, string format)
    {
        if (!value.HasValue || !double.IsFinite(value.Value)) return Resources.Messages.ah();
        return value.Value.ToString(format, FormatCulture());
    }
}
