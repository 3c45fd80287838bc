/*
 * Fills the print-sheet grids from `groupsByName` and `Layers`, and keeps three linked combo boxes
 * (group, depth and layer) consistent with each other. Rebuilding runs as a cascade:
 * `RefreshGroupSelector` calls `RefreshDepthSelector`, which calls `RefreshLayerSelector` and
 * `RefreshSoundingList`, and `RefreshLayerSelector` ends in `SyncLayerSelection`. Each rebuild
 * raises `isLoading` and later restores its earlier value, so the selection handlers return early
 * while items are being replaced, and a nested call never clears a flag that an outer caller set.
 * The `ratios` list is filled in step with the depth combo's items, and `GetSelectedDepth` relies
 * on the two sharing indexes. `UpdateRunState` separately decides whether the run button is
 * enabled and what the mode label says.
 */
using Dialogs;
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Picks one of two layouts for the whole grid: if any group has at least one borehole, every
    /// group is listed by its boreholes and no group's `Points` are shown.
    /// </summary>
    private void RefreshListGrid()
    {
        PrintSheetListGrid.Rows.Clear();

        if (groupsByName.Values.Any(g => g.Boreholes.Count > 0))
        {
            string[] checkHeaders = [Resources.Messages.gF(), Resources.Messages.MM(), Resources.Messages.arn(), Resources.Messages.aeb(), Resources.Messages.Pd(), Resources.Messages.BRE(), Resources.Messages.BRe(), Resources.Messages.BRF(), Resources.Messages.aYC(), Resources.Messages.Cj()];
            // Only the first min(header count, column count) headers are renamed, so a grid with
            // fewer columns does not throw, and any extra columns keep their old headers.
            for (int i = 0; i < Math.Min(checkHeaders.Length, PrintSheetListGrid.Columns.Count); i++)
                PrintSheetListGrid.Columns[i].HeaderText = Lang.Translate(checkHeaders[i]);

            // Groups are sorted by `Description`, and each borehole becomes one row; the group's
            // `Acceleration` is repeated on every row of that group.
            foreach (var group in groupsByName.Values.OrderBy(g => g.Description))
                foreach (var check in group.Boreholes)
                    PrintSheetListGrid.Rows.Add(
                        group.Description,
                        check.ShotCount,
                        check.Offset.ToString(Resources.Messages.es(), Culture()),
                        check.GeophoneCount,
                        check.Spacing.ToString(Resources.Messages.BRf(), Culture()),
                        check.StartTime.ToString(Resources.Messages.eN(), Culture()),
                        check.EndTime.ToString(Resources.Messages.es(), Culture()),
                        check.Interval.ToString(Resources.Messages.gd(), Culture()),
                        group.Acceleration.ToString(Resources.Messages.eN(), Culture()),
                        check.Enabled ? Resources.Messages.BGE() : Resources.Messages.axg());
            // Returning here keeps the point layout below from also adding rows.
            return;
        }

        // Point layout, reached only when no group has any boreholes.
        string[] eventHeaders = [Resources.Messages.gF(), Resources.Messages.axP(), Resources.Messages.mD(), Resources.Messages.Bmi(), Resources.Messages.Bmj(), Resources.Messages.Bmk(), Resources.Messages.alf(), Resources.Messages.BmM(), Resources.Messages.BmN(), Resources.Messages.Cj()];
        for (int i = 0; i < Math.Min(eventHeaders.Length, PrintSheetListGrid.Columns.Count); i++)
            PrintSheetListGrid.Columns[i].HeaderText = Lang.Translate(eventHeaders[i]);

        foreach (var group in groupsByName.Values.OrderBy(g => g.Description))
            foreach (var item in group.Points)
                PrintSheetListGrid.Rows.Add(
                    group.Description,
                    item.Rows,
                    item.Columns,
                    item.Width.ToString(Resources.Messages.eN(), Culture()),
                    item.Height.ToString(Resources.Messages.eN(), Culture()),
                    item.Spacing.ToString(Resources.Messages.gd(), Culture()),
                    item.Offset.ToString(Resources.Messages.es(), Culture()),
                    item.Radius.ToString(Resources.Messages.cI(), Culture()),
                    item.Angle.ToString(Resources.Messages.cI(), Culture()),
                    item.IsEnabled ? Resources.Messages.BGE() : Resources.Messages.BRG());
    }

    /// <summary>
    /// Rebuilds the index grid (one row per analysed group) and the bottom result grid (one row per
    /// band); it does nothing unless both grids exist.
    /// </summary>
    private void RefreshSummaryGrids()
    {
        if (PrintSheetIndexGrid == null || BottomResultGrid == null)
            return;

        PrintSheetIndexGrid.Rows.Clear();
        BottomResultGrid.Rows.Clear();

        // The local formatters all format with `Culture()`. `Finite` shows the `ah()` placeholder
        // for NaN or infinity. `Thousandths` divides by 1000, so 2500 shows as 2.5 before
        // formatting. `Percent` shows the placeholder when the total is zero or negative; for
        // example, 250 of 1000 gives 25.
        string Fixed(IFormattable value, string format) => value.ToString(format, Culture());
        string Finite(double value, string format) => double.IsFinite(value) ? value.ToString(format, Culture()) : Resources.Messages.ah();
        string Thousandths(double value) => (value / 1000d).ToString(Resources.Messages.cI(), Culture());
        string Percent(double part, double total) => total > 0d ? (100d * part / total).ToString(Resources.Messages.cK(), Culture()) : Resources.Messages.ah();

        foreach (var group in groupsByName.Values.OrderBy(g => g.Description))
        {
            var summary = group.Settings;
            // A group without `Settings` is skipped for both grids, including its band rows,
            // because this `continue` comes before the band loop.
            if (summary == null)
                continue;

            // Negative `IterationCount` and `FailedCount` values show the placeholder. The sample
            // mean is `SampleSum` divided by `SampleTotal` as doubles, for example 30 / 4 = 7.5,
            // and shows the placeholder when the total is not positive. The three percentages are
            // shares of `TotalTime`.
            PrintSheetIndexGrid.Rows.Add(
                group.Description,
                summary.ProjectName,
                summary.SiteName,
                Fixed(summary.Latitude, Resources.Messages.eN()),
                Fixed(summary.Longitude, Resources.Messages.eN()),
                summary.Zone,
                summary.BoreholeCount,
                summary.Rows,
                Fixed(summary.Temperature, Resources.Messages.eN()),
                Finite(summary.MeanVelocity, Resources.Messages.eN()),
                Finite(summary.FundamentalPeriod, Resources.Messages.es()),
                Fixed(summary.MeanDensity, Resources.Messages.eN()),
                summary.Columns,
                summary.PageCount,
                summary.LayerCount(),
                Fixed(summary.TotalThickness, Resources.Messages.BRf()),
                Fixed(summary.MinVelocity, Resources.Messages.eN()),
                Fixed(summary.MaxVelocity, Resources.Messages.eN()),
                Fixed(summary.PeakPeriod, Resources.Messages.es()),
                Finite(summary.MinRatio, Resources.Messages.gd()),
                Finite(summary.MaxRatio, Resources.Messages.gd()),
                Finite(summary.MinFactor, Resources.Messages.gd()),
                Finite(summary.MaxFactor, Resources.Messages.gd()),
                Fixed(summary.MeanStress, Resources.Messages.eN()),
                Fixed(summary.MeanStrain, Resources.Messages.eN()),
                summary.IterationCount >= 0 ? summary.IterationCount.ToString(Culture()) : Resources.Messages.ah(),
                Finite(summary.ConvergencePeriod, Resources.Messages.es()),
                Finite(summary.MinError, Resources.Messages.gd()),
                Finite(summary.MaxError, Resources.Messages.gd()),
                Finite(summary.MeanError, Resources.Messages.gd()),
                summary.FailedCount >= 0 ? summary.FailedCount.ToString(Culture()) : Resources.Messages.ah(),
                Finite(summary.MeanModulus, Resources.Messages.eN()),
                Finite(summary.MinDamping, Resources.Messages.gd()),
                Finite(summary.MinModulus, Resources.Messages.eN()),
                Finite(summary.MaxModulus, Resources.Messages.eN()),
                Finite(summary.MaxDamping, Resources.Messages.gd()),
                Finite(summary.MeanDamping, Resources.Messages.gd()),
                summary.StepCount(),
                Finite(summary.MinStep, Resources.Messages.BFx()),
                Finite(summary.MaxStep, Resources.Messages.BFx()),
                Finite(summary.MeanStep, Resources.Messages.BFx()),
                summary.RejectedCount(),
                summary.Sequence,
                Fixed(summary.Pressure, Resources.Messages.BFx()),
                summary.Index,
                summary.Rank2,
                summary.Retries,
                summary.Status,
                summary.StartTicks,
                summary.EndTicks,
                summary.ElapsedTicks,
                Fixed(summary.Elevation, Resources.Messages.cK()),
                summary.Revision,
                summary.Priority,
                Thousandths(summary.TotalTime),
                Thousandths(summary.SolveTime),
                Thousandths(summary.AssemblyTime),
                Thousandths(summary.OutputTime),
                Percent(summary.SolveTime, summary.TotalTime),
                Percent(summary.AssemblyTime, summary.TotalTime),
                Percent(summary.OutputTime, summary.TotalTime),
                summary.CallCount,
                summary.SampleTotal,
                summary.SampleTotal > 0L ? ((double)summary.SampleSum / (double)summary.SampleTotal).ToString(Resources.Messages.cK(), Culture()) : Resources.Messages.ah(),
                summary.CacheHits,
                summary.CacheMisses,
                Thousandths(summary.LoadTime),
                Thousandths(summary.RenderTime),
                Thousandths(summary.ExportTime));

            // The second cell joins the low and high frequency with the `BGg()` separator between
            // them.
            foreach (var band in group.Rows)
                BottomResultGrid.Rows.Add(
                    group.Description,
                    string.Concat(Fixed(band.LowFrequency, Resources.Messages.cK()), Resources.Messages.BGg(), Fixed(band.HighFrequency, Resources.Messages.cK())),
                    Fixed(band.MeanAmplification, Resources.Messages.BFx()),
                    Fixed(band.PeakAmplification, Resources.Messages.BFx()),
                    Finite(band.PeakFrequency, Resources.Messages.gd()),
                    Finite(band.MeanRatio, Resources.Messages.BFx()),
                    Finite(band.PeakPeriod, Resources.Messages.gd()));
        }
    }

    /// <summary>
    /// Clears `CachedBounds`, then refills the group combo with the dictionary keys in sorted
    /// order. It reselects the previously selected name if it is still present, otherwise the first
    /// item.
    /// </summary>
    private void RefreshGroupSelector()
    {
        CachedBounds = null;
        string? previous = PrintSheetColorCombo.SelectedItem?.ToString();
        bool wasLoading = isLoading;
        // `isLoading` stays raised while items change, so `OnPrintSelectionChanged` ignores the
        // intermediate selection events.
        isLoading = true;
        try
        {
            PrintSheetColorCombo.Items.Clear();
            foreach (var name in groupsByName.Keys.OrderBy(k => k))
                PrintSheetColorCombo.Items.Add(name);

            if (PrintSheetColorCombo.Items.Count > 0)
            {
                int index = previous == null ? -1 : PrintSheetColorCombo.Items.IndexOf(previous);
                PrintSheetColorCombo.SelectedIndex = index >= 0 ? index : 0;
            }
        }
        finally
        {
            isLoading = wasLoading;
        }
        // Called after `isLoading` is restored, so the depth list follows the newly selected
        // group.
        RefreshDepthSelector();
    }

    /// <summary>
    /// Lists each depth of the selected group's `SampleSets` that also has a load within 1e-6. Each
    /// label is paired with the rounded depth at the same index in `ratios`.
    /// </summary>
    private void RefreshDepthSelector()
    {
        string? groupName = PrintSheetColorCombo.SelectedItem?.ToString();
        string? previous = PrintSheetFontCombo.SelectedItem?.ToString();
        bool wasLoading = isLoading;
        isLoading = true;
        try
        {
            PrintSheetFontCombo.Items.Clear();
            ratios.Clear();

            if (groupName != null && groupsByName.TryGetValue(groupName, out var group))
            {
                // When there are no layers `bottom` is NaN, so the bottom-depth test below never
                // succeeds, because a comparison with NaN is false.
                double bottom = Layers.Count > 0 ? Layers[Layers.Count - 1].GetBottomDepth() : double.NaN;

                foreach (double depth in group.SampleSets.Keys)
                {
                    if (!group.Loads.Any(v => Math.Abs(v - depth) < 1e-06))
                        continue;

                    string label;
                    // Depths at or below 1e-8 count as the surface. A depth equal to the last
                    // layer's bottom gets the bottom label. A depth equal to a layer's top gets
                    // that layer's 1-based number; for example, a match at index 2 is shown as 3.
                    // Any other depth is shown with the `BCP()` suffix.
                    if (depth <= 1e-08)
                    {
                        label = Resources.Messages.aRT();
                    }
                    else if (Math.Abs(depth - bottom) < 1e-06)
                    {
                        label = Resources.Messages.BRg() + depth.ToString(Resources.Messages.cI(), Culture()) + Resources.Messages.BRH();
                    }
                    else
                    {
                        int layerIndex = Layers.FindIndex(l => Math.Abs(l.GetTopDepth() - depth) < 1e-06);
                        label = layerIndex < 0
                            ? depth.ToString(Resources.Messages.cI(), Culture()) + Resources.Messages.BCP()
                            : $"{depth.ToString(Resources.Messages.cI(), Culture())}{Resources.Messages.BRh()}{layerIndex + 1}{Resources.Messages.BRI()}";
                    }

                    PrintSheetFontCombo.Items.Add(label);
                    // Added straight after the label so that `ratios[i]` always describes combo
                    // item i.
                    ratios.Add(RoundSixDecimals(depth));
                }
            }

            if (PrintSheetFontCombo.Items.Count > 0)
            {
                // Reselection goes by label text, and labels include layer numbers, so a change in
                // layering can make the old text vanish and fall back to the first item.
                int index = previous == null ? -1 : PrintSheetFontCombo.Items.IndexOf(previous);
                PrintSheetFontCombo.SelectedIndex = index >= 0 ? index : 0;
            }
        }
        finally
        {
            isLoading = wasLoading;
        }
        RefreshLayerSelector();
        RefreshSoundingList();
    }

    /// <summary>
    /// Lists only layers whose rounded top depth has both a load and a sample set in the selected
    /// group, since the depth combo offers only those depths.
    /// </summary>
    private void RefreshLayerSelector()
    {
        if (PrintSheetLayerCombo == null)
            return;

        int previousIndex = PrintSheetLayerCombo.SelectedIndex;
        string? groupName = PrintSheetColorCombo.SelectedItem?.ToString();
        bool wasLoading = isLoading;
        isLoading = true;
        try
        {
            PrintSheetLayerCombo.Items.Clear();

            if (groupName != null && groupsByName.TryGetValue(groupName, out var group))
            {
                foreach (var layer in Layers)
                {
                    double top = RoundSixDecimals(layer.GetTopDepth());
                    bool hasLoad = group.Loads.Any(v => Math.Abs(v - top) < 1e-06);
                    bool hasSamples = group.SampleSets.Keys.Any(v => Math.Abs(v - top) < 1e-06);
                    if (hasLoad & hasSamples)
                        PrintSheetLayerCombo.Items.Add($"{Resources.Messages.BpW()}{layer.GetLayerNumber()}{Resources.Messages.HN()}{top.ToString(Resources.Messages.cI(), Culture())}{Resources.Messages.BRi()}");
                }
            }

            // Keeps the previous index rather than the text, clamped to the new range; for
            // example, a previous index of 4 with three items becomes 2, and -1 becomes 0.
            // `SyncLayerSelection` then moves it to the layer matching the selected depth when one
            // is found.
            PrintSheetLayerCombo.SelectedIndex = PrintSheetLayerCombo.Items.Count > 0
                ? Math.Clamp(previousIndex, 0, PrintSheetLayerCombo.Items.Count - 1)
                : -1;
        }
        finally
        {
            isLoading = wasLoading;
        }
        SyncLayerSelection();
    }

    /// <summary>
    /// Runs when the user picks a layer. It reads the layer number from capture group 1 of the
    /// `NL()` pattern, then selects the first depth item whose text starts with that layer's top
    /// depth. For a top at or below 1e-8 it looks instead for the `aRS()` prefix.
    /// </summary>
    private void OnLayerSelectorChanged(object sender, EventArgs e)
    {
        if (isLoading || PrintSheetLayerCombo.SelectedIndex < 0)
            return;

        var match = Regex.Match(PrintSheetLayerCombo.SelectedItem?.ToString() ?? string.Empty, Resources.Messages.NL());
        // Items whose text does not match, or whose number does not parse, are ignored and leave
        // the depth selection unchanged.
        if (!match.Success || !int.TryParse(match.Groups[1].Value, out int layerNumber))
            return;

        var layer = Layers.FirstOrDefault(l => l.GetLayerNumber() == layerNumber);
        if (layer == null)
            return;

        double depth = RoundSixDecimals(layer.GetTopDepth());
        for (int i = 0; i < PrintSheetFontCombo.Items.Count; i++)
        {
            string text = PrintSheetFontCombo.Items[i]?.ToString() ?? string.Empty;
            bool matches = depth <= 1e-08
                ? text.StartsWith(Resources.Messages.aRS(), StringComparison.OrdinalIgnoreCase)
                : text.StartsWith(depth.ToString(Resources.Messages.cI(), Culture()), StringComparison.OrdinalIgnoreCase);
            if (matches)
            {
                PrintSheetFontCombo.SelectedIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// Selects the layer item that matches the current depth. It uses the layer whose rounded top
    /// equals the depth, or failing that the layer with the nearest top; for example, depth 7.2
    /// with tops 0, 5 and 10 picks the layer at 5 (2.2 away rather than 2.8).
    /// </summary>
    private void SyncLayerSelection()
    {
        if (PrintSheetLayerCombo == null || PrintSheetFontCombo.SelectedItem == null)
            return;

        var group = GetSelectedGroup();
        if (group == null)
            return;

        double depth = RoundSixDecimals(GetSelectedDepth(group));
        var layer = Layers.FirstOrDefault(l => Math.Abs(RoundSixDecimals(l.GetTopDepth()) - depth) < 1e-06);
        if (layer == null && Layers.Count > 0)
            layer = Layers.OrderBy(l => Math.Abs(l.GetTopDepth() - depth)).First();
        if (layer == null)
            return;

        for (int i = 0; i < PrintSheetLayerCombo.Items.Count; i++)
        {
            string text = PrintSheetLayerCombo.Items[i]?.ToString() ?? string.Empty;
            string prefix = $"{Resources.Messages.BpW()}{layer.GetLayerNumber()}{Resources.Messages.Dj()}";
            // If no item starts with this prefix, the layer combo keeps its current selection.
            if (text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                bool wasLoading = isLoading;
                // Raising `isLoading` makes `OnLayerSelectorChanged` return at once, so this
                // change does not move the depth selection again.
                isLoading = true;
                try
                {
                    PrintSheetLayerCombo.SelectedIndex = i;
                }
                finally
                {
                    isLoading = wasLoading;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Writes a status summary into the fifth row of the target grid. Cell 1 shows the number of
    /// analysed groups out of all groups; cell 2 depends on whether any group has boreholes.
    /// </summary>
    private void UpdateTargetGridSummary()
    {
        if (PrintTargetGrid.Rows.Count < 5 || groupsByName.Count == 0)
            return;

        int analyzed = groupsByName.Values.Count(g => g.Settings != null);
        var row = PrintTargetGrid.Rows[Math.Min(4, PrintTargetGrid.Rows.Count - 1)];
        row.Cells[1].Value = $"{Resources.Messages.BRJ()}{analyzed}{Resources.Messages.GF()}{groupsByName.Count}{Resources.Messages.BRj()}";

        if (groupsByName.Values.Any(g => g.Boreholes.Count > 0))
        {
            // `First()` follows the dictionary's enumeration order, not the sorted order used by
            // the grids.
            var first = groupsByName.Values.First();
            row.Cells[2].Value = $"{Resources.Messages.BRK()}{Layers.Count}{Resources.Messages.BRk()}{first.Acceleration.ToString(Resources.Messages.aO(), Culture())}{Resources.Messages.Bcl()}";
            return;
        }

        // These two values are formatted with `ToString(string)`, which uses the current culture
        // rather than `Culture()`.
        row.Cells[2].Value = $"{Resources.Messages.BRL()}{Layers.Count}{Resources.Messages.BRl()}{((double)DampingRatioBox.Value).ToString(Resources.Messages.cD())}{Resources.Messages.BRM()}{((double)PrintPaddingInput.Value).ToString(Resources.Messages.cD())}";
    }

    /// <summary>
    /// Enables the run button only when the layers are ready (data loaded, at least one layer, and
    /// every velocity positive), `CanAnalyzeProjects` passes, and at least one checked section item
    /// passes `HasSourceKey`. The label text reports the first condition that fails, in that order;
    /// when all pass, it depends on whether mode index 1 is selected.
    /// </summary>
    private void UpdateRunState()
    {
        bool detailMode = ModeSelector.SelectedIndex == 1;
        bool layersReady = HasData && Layers.Count > 0 && Layers.All(l => l.GetVelocity() > 0);
        bool hasSource = PrintSectionList.CheckedItems.Cast<object>().Any(HasSourceKey);
        bool canAnalyze = CanAnalyzeProjects();

        runButton.Enabled = layersReady & canAnalyze & hasSource;

        string buttonText;
        if (layersReady)
        {
            buttonText = canAnalyze
                ? (!hasSource ? Resources.Messages.MF() : Resources.Messages.MJ())
                : $"{Resources.Messages.BRm()}{resultsById.Count}{Resources.Messages.GF()}{Layers.Count}";
        }
        else
        {
            buttonText = Resources.Messages.MG();
        }
        runButton.Text = Lang.Translate(buttonText);
        // Called before the label checks return early, so control states are refreshed in every
        // case.
        UpdateControlsEnabled();

        if (!layersReady)
        {
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.awb());
            ModeDescriptionLabel.ForeColor = Color.DimGray;
            return;
        }
        if (!canAnalyze)
        {
            ModeDescriptionLabel.Text = Lang.Translate($"{Resources.Messages.BRN()}{resultsById.Count}{Resources.Messages.GF()}{Layers.Count}{Resources.Messages.BRn()}");
            ModeDescriptionLabel.ForeColor = Color.DarkOrange;
            return;
        }
        if (!hasSource)
        {
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.Qy());
            ModeDescriptionLabel.ForeColor = Color.DimGray;
            return;
        }
        if (detailMode)
        {
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.Qx());
            ModeDescriptionLabel.ForeColor = Color.DarkGreen;
            return;
        }
        ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.Qw());
        ModeDescriptionLabel.ForeColor = Color.DarkGreen;
    }

    /// <summary>
    /// Shared handler that tells the group combo from the depth combo by `sender`, and does nothing
    /// while a refresh is running. A group change rebuilds the depth list, which cascades down the
    /// selectors. A depth change only resyncs the layer combo. Any other sender still clears the
    /// cache and invalidates the slot panels.
    /// </summary>
    private void OnPrintSelectionChanged(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        bool groupChanged = ReferenceEquals(sender, PrintSheetColorCombo);
        bool depthChanged = ReferenceEquals(sender, PrintSheetFontCombo);
        if (groupChanged)
            RefreshDepthSelector();
        else if (depthChanged)
            SyncLayerSelection();

        CachedBounds = null;
        if (groupChanged)
        {
            // After a group change, the result grid is refreshed only if the final tab is showing,
            // and the chart panels are invalidated as well.
            autoRefresh = true;
            if (PrintSheetSubTabs?.SelectedTab == PrintSheetFinalTab)
                RefreshResultGrid();
        }
        InvalidatePrintPanels(groupChanged);
    }

    /// <summary>
    /// Panels have their cached image cleared through `ClearPanelImage`; other controls are only
    /// invalidated. The nine slot and zone controls are always handled, and the eighteen chart and
    /// zone controls only when `includeCharts` is true.
    /// </summary>
    private void InvalidatePrintPanels(bool includeCharts)
    {
        foreach (Control control in new Control[] { PrintSheetSlot1Panel, PrintSheetSlot2Panel, PrintSheetSlot3Panel, PrintSheetSlot4Panel, GridlessPanel, PrintSheetSlot6Panel, PrintSheetSlot7Panel, PrintSheetZone11Panel, PrintSheetZone12Panel })
        {
            if (control is Panel panel)
                ClearPanelImage(panel);
            else
                control.Invalidate();
        }

        if (!includeCharts)
            return;

        foreach (Control control in new Control[] { ChartPanel1, ChartPanel22, ChartPanel3, ChartPanel4, ChartPanel5, ChartPanel6, ChartPanel7, ChartPanel8, PrintSheetZone01Panel, PrintSheetZone02Panel, PrintSheetZone03Panel, PrintSheetZone04Panel, PrintSheetZone05Panel, PrintSheetZone06Panel, PrintSheetZone07Panel, PrintSheetZone08Panel, PrintSheetZone09Panel, PrintSheetZone10Panel })
        {
            if (control is Panel panel)
                ClearPanelImage(panel);
            else
                control.Invalidate();
        }
    }

    /// <summary>
    /// Returns null when nothing is selected or the selected name is no longer a key in
    /// `groupsByName`.
    /// </summary>
    private AnalysisResult5? GetSelectedGroup()
    {
        string? name = PrintSheetColorCombo.SelectedItem?.ToString();
        if (name == null || !groupsByName.TryGetValue(name, out var group))
            return null;
        return group;
    }

    /// <summary>
    /// Normally returns `ratios` at the selected index. When that index is outside `ratios`, it
    /// falls back to reading the item text: the `aRS()` prefix gives 0, the `BRO()` prefix gives
    /// the last layer's bottom, and otherwise it parses the first space-separated token.
    /// </summary>
    private double GetSelectedDepth(AnalysisResult5 group)
    {
        int index = PrintSheetFontCombo.SelectedIndex;
        if (index >= 0 && index < ratios.Count)
            return ratios[index];

        string text = PrintSheetFontCombo.SelectedItem?.ToString() ?? Resources.Messages.ai();
        if (text.StartsWith(Resources.Messages.aRS(), StringComparison.OrdinalIgnoreCase))
            return 0d;
        if (text.StartsWith(Resources.Messages.BRO(), StringComparison.OrdinalIgnoreCase))
            return Layers[Layers.Count - 1].GetBottomDepth();

        if (!TryParseNumber(text.Split(' ', StringSplitOptions.None)[0], out double depth))
            return group.SampleSets.Keys.FirstOrDefault();
        return depth;
    }
}
