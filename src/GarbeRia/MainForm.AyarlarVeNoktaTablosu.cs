/*
 * Moves the form's analysis settings and named seismic records between the UI controls and
 * serializable objects, and loads records from a JSON profile file. LoadSurveyFile and
 * ApplySettings both turn profile entries into SeismicRecord objects and compute them all in
 * parallel through FormatShotIds. Only after that do they register the records in entriesByName in
 * entry order. CollectSettings and ApplySettings are near inverses over the same controls, and
 * both rely on the shared entriesByName dictionary and the PrintSectionList items, which are
 * matched by name. The static helpers at the end clamp values to control ranges and copy grid rows
 * to and from string lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Appends records from the profile file to the existing ones without removing any. Any
    /// failure, including an exception from a record's computation, ends in the catch, which only
    /// shows a message in the label.
    /// </summary>
    private void LoadSurveyFile()
    {
        string path;
        // A failure to get the path is treated the same as a missing file: the method returns
        // without changing anything.
        try { path = GetDataFilePath(); } catch { return; }
        if (!File.Exists(path)) return;

        try
        {
            // AllowNamedFloatingPointLiterals lets the file hold NaN or Infinity as JSON strings
            // for double values instead of failing.
            var file = JsonSerializer.Deserialize<ProfileFile>(File.ReadAllText(path),
                new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals });
            if (file?.Layers == null || file.Layers.Count == 0) return;

            // Records are collected here first so that none reaches entriesByName until every
            // record has been computed.
            var pending = new List<(string Name, SeismicRecord Record)>();
            // Seeded with the names already loaded and compared case-insensitively, so "Layer" and
            // "layer" count as the same name.
            var usedNames = new HashSet<string>(entriesByName.Keys, StringComparer.OrdinalIgnoreCase);
            foreach (var entry in file.Layers)
            {
                // Entries without values produce no record and use up no number in the default
                // name.
                if (entry.Values.Count == 0) continue;
                // Running position across old and new records; it numbers unnamed entries (index +
                // 1) and picks their palette color.
                int index = entriesByName.Count + pending.Count;
                string baseName = !string.IsNullOrWhiteSpace(entry.Name) ? entry.Name.Trim() : Resources.Messages.BWb() + (index + 1);
                string uniqueName = baseName;
                int suffix = 2;
                while (usedNames.Contains(uniqueName)) uniqueName = $"{baseName}{Resources.Messages.cu()}{suffix++}{Resources.Messages.cO()}";
                var record = new SeismicRecord();
                {
                    record.Name = uniqueName;
                    record.Code = entry.Code;
                    // A non-positive thickness falls back to the spacing of the first two depths,
                    // or 0.01 when that spacing is missing.
                    record.Depth = entry.Thickness > 0 ? entry.Thickness : GetValueStep(entry.Depths);
                    record.Remark = string.IsNullOrWhiteSpace(entry.Unit) ? Resources.Messages.BK() : entry.Unit;
                    // An Index of 0 means "no stored color" and picks a palette color cyclically;
                    // any other value is read as an ARGB integer.
                    record.HighlightColor = entry.Index == 0 ? seriesColors[index % seriesColors.Length] : Color.FromArgb(entry.Index);
                    // Depths are used only when they pair one-to-one with the values. Otherwise
                    // evenly spaced samples are built: 3 values with thickness 0.02 give 0, 0.02,
                    // 0.04, and thickness 0 gives 0, 0.01, 0.02.
                    record.Samples = entry.Depths.Count == entry.Values.Count
                        ? new List<double>(entry.Depths)
                        : BuildLinearValues(entry.Values.Count, entry.Thickness);
                    record.Readings = new List<double>(entry.Values);
                    // Readings and Offsets start as two separate copies of the same values.
                    record.Offsets = new List<double>(entry.Values);
                };
                // Added to the set at once so later entries in the same file cannot take this
                // name.
                usedNames.Add(uniqueName);
                pending.Add((uniqueName, record));
            }

            var errors = FormatShotIds(pending.Select(item => item.Record).ToList());
            for (int i = 0; i < pending.Count; i++)
            {
                var error = errors[i];
                // Rethrows the first failed record in entry order with its original stack trace.
                // Records before it in this loop have already been added to the dictionary and
                // list.
                if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
                var (name, loaded) = pending[i];
                // New records start hidden and unchecked in the list.
                loaded.IsVisible = false;
                entriesByName[name] = loaded;
                PrintSectionList.Items.Add(name, false);
            }

            // Selects the first item only when nothing is selected, so a selection the user
            // already made is kept.
            if (PrintSectionList.Items.Count > 0 && PrintSectionList.SelectedIndex < 0) PrintSectionList.SelectedIndex = 0;
            PrintSectionLabel.Text = Lang.Translate(Resources.Messages.BWC() + entriesByName.Count + Resources.Messages.BWc() + path);
            RefreshCurveCombos();
            RefreshSeriesViews();
        }
        catch { PrintSectionLabel.Text = Lang.Translate(Resources.Messages.zM()); }
    }

    /// <summary>
    /// Runs ComputeSiteResponse on every record in parallel and returns an array aligned with the
    /// input, holding null or the caught exception for each record. Each task writes only its own
    /// slot, and exceptions are stored rather than thrown, so all records are attempted before the
    /// caller inspects the results.
    /// </summary>
    private Exception?[] FormatShotIds(IReadOnlyList<SeismicRecord> records)
    {
        var errors = new Exception?[records.Count];
        Parallel.For(0, records.Count, index =>
        {
            try { ComputeSiteResponse(records[index]); errors[index] = null; }
            catch (Exception ex) { errors[index] = ex; }
        });
        return errors;
    }

    /// <summary>
    /// Sets the help menu text to the translated resource message.
    /// </summary>
    private void UpdateStatusStripText()
    {
        HelpMenuItem.Text = Lang.Translate(Resources.Messages.BIG());
    }

    private void OnRegulationClick(
        object? sender, EventArgs e)
    {
        // The dialog starts from the current defaultTitle, which changes only when the user
        // confirms with OK.
        using var dialog = new RegulationForm(Resources.Messages.BWD(), defaultTitle);
        if (dialog.ShowDialog(this) == DialogResult.OK) defaultTitle = dialog.GetSelectedValue();
    }

    /// <summary>
    /// Takes a snapshot of the form's controls into a new AnalysisSettings. Combo indexes of -1
    /// become 0, and one ProfileEntry is added per PrintSectionList item, in list order.
    /// </summary>
    private AnalysisSettings CollectSettings()
    {
        // MaxIndex encodes the selected radio as 1, 2 or 3 and otherwise 0; ApplySettings decodes
        // it with the same numbers. Notes flattens every cell of every CustomDepthsGrid row into
        // one list.
        var settings = new AnalysisSettings
        {
            TasarimYonetmeligi = defaultTitle,
            ProjectTitle = PrintFooterNoteBox.Text,
            PeakGroundAcceleration = (double)PrintLineInput.Value,
            SoilFactor = (double)PrintSpacingInput.Value,
            IsDesignSafe = ManualRadio.Checked,
            DesignDepth = (double)BedrockDepthBox.Value,
            ZoneCount = (int)MinLayerSplitBox.Value,
            Damping = (double)DampingRatioBox.Value,
            Period = (double)PrintPaddingInput.Value,
            IsLocalSoil = OverrideCheck.Checked,
            ShearWaveSpeed = (double)OverrideValueInput.Value,
            SampleCount2 = Math.Max(0, PrimaryModeCombo.SelectedIndex),
            Ratio2 = (double)LimitInput.Value,
            LayerCount = (int)PrintDepthInput.Value,
            MinIndex = Math.Max(0, PrintFlagCombo.SelectedIndex),
            MaxIndex = PrintPortraitRadio.Checked ? 1 : PrintDuplexRadio.Checked ? 2 : PrintSimplexRadio.Checked ? 3 : 0,
            Notes = ReadGridRows(CustomDepthsGrid).SelectMany(row => row).ToList(),
            IsApproved = IncludeSurfaceCheck.Checked,
            ColumnCount = mainTabs2.SelectedIndex,
            RowCount = ColorTabs.SelectedIndex,
            StartIndex2 = ShortcutTabs.SelectedIndex,
            EndIndex = PrintTabs.SelectedIndex,
            Priority = ExportTabs.SelectedIndex,
            Boreholes = CaptureSnapshots(),
        };
        settings.SetIterations(Math.Max(0, ModeSelector.SelectedIndex));
        // Same result as Math.Max(0, …): no selection is stored as index 0.
        settings.SetSampleStep(PrintQualityCombo.SelectedIndex < 0 ? 0 : PrintQualityCombo.SelectedIndex);
        settings.SetRounds(Math.Max(0, OrientationCombo.SelectedIndex));
        settings.SetRetries(Math.Max(0, PrinterCombo.SelectedIndex));
        settings.SetUseCache(AutoDepthCheck.Checked);
        settings.SetTolerance((double)thresholdInput.Value);
        settings.SetViscosity((double)CurveSmoothingBox.Value);
        settings.SetGravity((double)IterationLimitBox.Value);
        settings.SetStiffness((double)DampingOffsetBox.Value);
        settings.SetMass((double)PrintScaleInput.Value);
        settings.SetMaxLoad((double)PrintSheetRowsInput.Value);
        settings.SetMinLoad((double)ExtraDepthBox.Value);
        settings.SetScaleFactor((double)PrintSheetGapInput.Value);
        settings.SetPasses(Math.Max(0, PrintSheetLayoutCombo.SelectedIndex));
        settings.SetRatio((double)PrintSheetScaleInput.Value);
        settings.SetTables(ReadGridRows(sheetRowsGrid));
        settings.SetOffset(chartState.FirstMin);
        settings.SetSpacing(chartState.FirstMax);
        settings.SetSpan(chartState.SecondMin);
        settings.SetElevation(chartState.SecondMax);
        settings.SetIsEnabled(PrintSheetShowCheck.Checked);
        settings.SetThreshold((double)PrintSheetMarginInput.Value);
        settings.SetLimit((double)PrintSheetOffsetInput.Value);
        settings.SetMultiplier((double)PrintSheetIndexInput.Value);
        settings.SetIsStrict(ModeEnabledCheck.Checked);
        settings.SetStartIndex(Math.Max(0, ModeCombo.SelectedIndex));
        settings.SetEndIndex2(Math.Max(0, PrintColorCombo.SelectedIndex));
        // When these inputs are null, fixed values are stored instead: 0.05, 0.02 and 0.95.
        settings.SetBias(PrintDeviceCountInput is not null ? (double)PrintDeviceCountInput.Value : 0.05);
        settings.SetWeight(PrintMediaCountInput is not null ? (double)PrintMediaCountInput.Value : 0.02);
        settings.SetScale(ConfidenceInput is not null ? (double)ConfidenceInput.Value : 0.95);
        settings.SetHeaders(ReadGridRows(layerGrid));
        settings.SetRows(ReadGridRows(PointGrid));
        settings.SetColumns(LayerSelector.SelectedIndex);
        settings.SetLineDepth(MaterialSelector.SelectedIndex);
        settings.SetPrecision((double)PrintFontSizeInput.Value);
        settings.SetVerbose(PrintBoldCheck.Checked);

        for (int i = 0; i < PrintSectionList.Items.Count; i++)
        {
            // A null item falls back to the same numbered default name that loading uses.
            string name = PrintSectionList.Items[i]?.ToString() ?? Resources.Messages.BWb() + (i + 1);
            var entry = new ProfileEntry
            {
                Name = name,
                IsSaturated = PrintSectionList.GetItemChecked(i)
            };
            // A list item without a loaded record still produces an entry, holding only its name
            // and checked state.
            if (entriesByName.TryGetValue(name, out var record))
            {
                entry.Code = record.Code;
                entry.Thickness = record.Depth;
                entry.Unit = record.Remark;
                entry.Index = record.HighlightColor.ToArgb();
                entry.Depths = new List<double>(record.Samples);
                // Offsets are saved when present, otherwise Readings; loading then restores both
                // lists from these values.
                IReadOnlyList<double> values = record.Offsets.Count > 0 ? record.Offsets : record.Readings;
                entry.Values = new List<double>(values);
            }
            settings.Zones.Add(entry);
        }

        return settings;
    }

    /// <summary>
    /// Restores controls and records from settings, clears cached results and leaves the form
    /// needing a new run. SampleCount() thresholds decide which saved fields are used; below each
    /// threshold a fixed default is written instead.
    /// </summary>
    private void ApplySettings(AnalysisSettings settings)
    {
        // Drops grouped data, cached results, the current result and bitmaps before anything is
        // applied.
        groupsByName.Clear(); resultsByKey.Clear(); ActiveScalingStrategy = null; currentResult = null; DisposeBitmapCache();
        defaultTitle = OrtakYonetmelik.Duzelt(Resources.Messages.BWD(), settings.TasarimYonetmeligi);
        // Set while controls are written and reset in the finally block, even when a record
        // computation throws.
        isLoading = true;
        try
        {
        SetComboIndex(ModeSelector, settings.Iterations());
        SetComboIndex(OrientationCombo, settings.Rounds());
        SetComboIndex(PrinterCombo, settings.Retries());
        AutoDepthCheck.Checked = settings.UseCache();
        SetNumericValue(thresholdInput, settings.Tolerance());
        SetNumericValue(CurveSmoothingBox, settings.Viscosity());
        SetNumericValue(IterationLimitBox, settings.Gravity());
        SetNumericValue(DampingOffsetBox, settings.Stiffness());
        SetNumericValue(PrintScaleInput, settings.Mass());
        // The sheet layout fields are read only when SampleCount() is at least 5; non-positive row
        // and scale values become 10 and 1, and the ratio has a floor of 0.8.
        if (settings.SampleCount() >= 5)
        {
            SetNumericValue(PrintSheetRowsInput, settings.MaxLoad() > 0 ? settings.MaxLoad() : 10);
            SetNumericValue(ExtraDepthBox, Math.Max(0, settings.MinLoad()));
            SetNumericValue(PrintSheetGapInput, settings.ScaleFactor() > 0 ? settings.ScaleFactor() : 1);
            SetNumericValue(PrintSheetScaleInput, Math.Max(0.8, settings.Ratio()));
            SetComboIndex(PrintSheetLayoutCombo, settings.Passes());
            if (settings.Tables().Count > 0) WriteGridRows(sheetRowsGrid, settings.Tables());
        }

        // A pair of limits replaces the chart limits only when both values are positive;
        // EnsureValidLimits then runs in every case.
        if (settings.Offset() > 0 && settings.Spacing() > 0) { chartState.FirstMin = settings.Offset(); chartState.FirstMax = settings.Spacing(); }
        if (settings.Span() > 0 && settings.Elevation() > 0) { chartState.SecondMin = settings.Span(); chartState.SecondMax = settings.Elevation(); }
        chartState.EnsureValidLimits();

        if (settings.SampleCount() >= 6)
        {
            PrintSheetShowCheck.Checked = settings.IsEnabled();
            SetNumericValue(PrintSheetMarginInput, Math.Max(0, settings.Threshold()));
            SetNumericValue(PrintSheetOffsetInput, Math.Max(0, settings.Limit()));
            SetNumericValue(PrintSheetIndexInput, settings.Multiplier() > 0 ? settings.Multiplier() : 1);
        }
        else
        {
            // Below threshold 6 the sheet options are reset to fixed defaults instead of keeping
            // their previous state.
            PrintSheetShowCheck.Checked = false;
            SetNumericValue(PrintSheetMarginInput, 0);
            SetNumericValue(PrintSheetOffsetInput, 0);
            SetNumericValue(PrintSheetIndexInput, 1);
        }
        UpdateSheetPreview();

        ModeEnabledCheck.Checked = settings.SampleCount() >= 9 && settings.IsStrict();
        // A non-positive stored value leaves that control at its current value.
        if (settings.Bias() > 0) SetNumericValue(PrintDeviceCountInput, settings.Bias());
        if (settings.Weight() > 0) SetNumericValue(PrintMediaCountInput, settings.Weight());
        if (settings.Scale() > 0) SetNumericValue(ConfidenceInput, settings.Scale());
        // The stored index is clamped to the combo's items, and an empty combo still gets 0.
        ModeCombo.SelectedIndex = settings.SampleCount() >= 10 ? Math.Clamp(settings.StartIndex(), 0, Math.Max(0, ModeCombo.Items.Count - 1)) : 0;
        PrintColorCombo.SelectedIndex = Math.Clamp(settings.EndIndex2(), 0, Math.Max(0, PrintColorCombo.Items.Count - 1));

        WriteGridRows(layerGrid, settings.Headers());
        if (settings.SampleCount() < 11)
        {
            // Below threshold 11, column 28 of every layer row is overwritten with a fixed
            // resource value, as long as the row has more than 28 cells.
            foreach (DataGridViewRow row in layerGrid.Rows)
            {
                if (row.Cells.Count > 28) row.Cells[28].Value = Resources.Messages.aDF();
            }
        }
        // Below threshold 13 the quality combo is set to index 1 rather than the stored step.
        SetComboIndex(PrintQualityCombo, settings.SampleCount() >= 13 ? settings.SampleStep() : 1);
        UpdateTypeLabel();
        FillPointTable(settings);
        // Only when SampleCount() is exactly 1 are cells 17–21 of the chosen layer row filled from
        // the top-level fields. ProjectTitle is parsed as a number with a default of 0.5, and
        // SoilFactor has a floor of 0.1.
        if (settings.SampleCount() == 1 && layerGrid.Rows.Count > 0)
        {
            var rowIndex = Math.Clamp(settings.Columns(), 0, layerGrid.Rows.Count - 1);
            var row = layerGrid.Rows[rowIndex];
            FillDefaultCells2(row);
            row.Cells[17].Value = settings.Precision().ToString(Resources.Messages.cI(), GetNumberFormat());
            row.Cells[18].Value = settings.Verbose() ? Resources.Messages.ez() : Resources.Messages.eX();
            row.Cells[19].Value = ParseDouble(settings.ProjectTitle, 0.5).ToString(Resources.Messages.es(), GetNumberFormat());
            row.Cells[20].Value = settings.PeakGroundAcceleration.ToString(Resources.Messages.eX(), GetNumberFormat());
            row.Cells[21].Value = Math.Max(0.1, settings.SoilFactor).ToString(Resources.Messages.cI(), GetNumberFormat());
        }
        SetNumericValue(PrintFontSizeInput, settings.Precision());
        PrintBoldCheck.Checked = settings.Verbose();
        PrintFooterNoteBox.Text = string.IsNullOrWhiteSpace(settings.ProjectTitle) ? Resources.Messages.aGG() : settings.ProjectTitle;
        SetNumericValue(PrintLineInput, settings.PeakGroundAcceleration);
        SetNumericValue(PrintSpacingInput, settings.SoilFactor);

        ManualRadio.Checked = settings.IsDesignSafe;
        PrintModeManualRadio.Checked = !settings.IsDesignSafe;
        SetNumericValue(BedrockDepthBox, settings.DesignDepth);
        SetNumericValue(MinLayerSplitBox, settings.ZoneCount);
        SetNumericValue(DampingRatioBox, settings.Damping);
        SetNumericValue(PrintPaddingInput, settings.Period);

        // Below threshold 3 the override is forced on and its speed is set to 0.001.
        OverrideCheck.Checked = settings.SampleCount() < 3 || settings.IsLocalSoil;
        SetNumericValue(OverrideValueInput, settings.SampleCount() >= 3 && settings.ShearWaveSpeed > 0 ? settings.ShearWaveSpeed : 0.001);
        PrimaryModeCombo.SelectedIndex = settings.SampleCount() >= 4 ? Math.Clamp(settings.SampleCount2, 0, Math.Max(0, PrimaryModeCombo.Items.Count - 1)) : 0;
        SetNumericValue(LimitInput, settings.SampleCount() >= 4 && settings.Ratio2 > 0 ? settings.Ratio2 : 0.005);
        // A saved count of 4 becomes 8, 5000 becomes 2048, and 0 or less gives 64.
        SetNumericValue(PrintDepthInput, settings.LayerCount > 0 ? Math.Clamp(settings.LayerCount, 8, 2048) : 64);
        // Read back from the control after SetNumericValue, so bufferSize matches any further
        // clamp to the control's own range.
        bufferSize = (int)PrintDepthInput.Value;
        // Below threshold 4 the combo gets index 1 when it has at least two items, otherwise 0.
        PrintFlagCombo.SelectedIndex = settings.SampleCount() >= 4 ? Math.Clamp(settings.MinIndex, 0, Math.Max(0, PrintFlagCombo.Items.Count - 1)) : Math.Min(1, Math.Max(0, PrintFlagCombo.Items.Count - 1));
        UpdateOverrideState();
        PrintLandscapeRadio.Checked = settings.MaxIndex == 0;
        PrintPortraitRadio.Checked = settings.MaxIndex == 1;
        PrintDuplexRadio.Checked = settings.MaxIndex == 2;
        PrintSimplexRadio.Checked = settings.MaxIndex == 3;
        CustomDepthsGrid.Rows.Clear();
        foreach (var depth in settings.Notes) CustomDepthsGrid.Rows.Add(depth);
        IncludeSurfaceCheck.Checked = settings.IsApproved;

        // Every item is unchecked first, so items the settings do not mention stay in the list but
        // end up unchecked.
        for (int i = 0; i < PrintSectionList.Items.Count; i++) PrintSectionList.SetItemChecked(i, false);
        var pending = new List<(string Name, SeismicRecord Record)>();
        foreach (var entry in settings.Zones)
        {
            // Unnamed entries are numbered from the list's current count, which grows as entries
            // are added.
            string name = !string.IsNullOrWhiteSpace(entry.Name) ? entry.Name : Resources.Messages.BWb() + (PrintSectionList.Items.Count + 1);
            // Matching is exact on the item object. A name already present only has its check
            // state updated, and a new name is appended.
            int itemIndex = PrintSectionList.Items.IndexOf(name);
            if (itemIndex < 0)
            {
                PrintSectionList.Items.Add(name, entry.IsSaturated);
                itemIndex = PrintSectionList.Items.Count - 1;
            }
            else PrintSectionList.SetItemChecked(itemIndex, entry.IsSaturated);

            // Entries without values only touch the list and create no record.
            if (entry.Values.Count > 0)
            {
                var record = new SeismicRecord();
                {
                    record.Name = name;
                    record.Code = entry.Code;
                    record.Depth = entry.Thickness > 0 ? entry.Thickness : GetValueStep(entry.Depths);
                    record.Remark = string.IsNullOrWhiteSpace(entry.Unit) ? Resources.Messages.BK() : entry.Unit;
                    // Palette colors are chosen by the item's position in the list, not by the
                    // entry's position in the settings.
                    record.HighlightColor = entry.Index == 0
                        ? seriesColors[Math.Max(0, itemIndex) % seriesColors.Length]
                        : Color.FromArgb(entry.Index);
                    record.Samples = entry.Depths.Count == entry.Values.Count
                        ? new List<double>(entry.Depths)
                        : BuildLinearValues(entry.Values.Count, entry.Thickness);
                    record.Readings = new List<double>(entry.Values);
                    record.Offsets = new List<double>(entry.Values);
                };
                pending.Add((name, record));
            }
        }

        // Doğrudan şablon yüklemesi de tüm kayıtları paralelde yeniden hesaplar.
        var errors = FormatShotIds(pending.Select(item => item.Record).ToList());
        for (int i = 0; i < pending.Count; i++)
        {
            var error = errors[i];
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            var (loadedName, loaded) = pending[i];
            loaded.IsVisible = false;
            // Replaces any existing record with the same name; the list item was already handled
            // above.
            entriesByName[loadedName] = loaded;
        }
        // Profiles are saved only when at least one record was loaded.
        if (pending.Count > 0) SaveProfiles();

        SetTabIndex(mainTabs2, settings.ColumnCount);
        SetTabIndex(ColorTabs, settings.RowCount);
        SetTabIndex(ShortcutTabs, settings.StartIndex2);
        SetTabIndex(PrintTabs, settings.EndIndex);
        int exportTab = settings.Priority;
        // Below threshold 9, a saved export tab of 10 or more is moved up by one, so 10 becomes 11
        // before clamping.
        if (settings.SampleCount() < 9 && exportTab >= 10) exportTab++;
        SetTabIndex(ExportTabs, exportTab);
        }
        finally
        {
            isLoading = false;
        }
        // Runs after isLoading is cleared.
        RecalculateLayers();

        // Applied after RecalculateLayers and clamped to the item count present at that point.
        if (LayerSelector.Items.Count > 0) LayerSelector.SelectedIndex = Math.Clamp(settings.Columns(), 0, LayerSelector.Items.Count - 1);
        SetComboIndex(MaterialSelector, settings.LineDepth());
        ApplyModeState();
        OnAutoDepthChanged(null, EventArgs.Empty);
        UpdateControlStates();
        UpdateRecordControls();
        RefreshCurveCombos();
        InvalidateAllControls();
        PrintSectionLabel.Text = Lang.Translate(settings.Zones.Count > 0 ? Resources.Messages.BWd() + settings.Zones.Count + Resources.Messages.BWE() : Resources.Messages.aIL());

        // From here, previous results, grids and result combos are cleared and the run and copy
        // buttons are disabled, so the user must run the analysis again.
        HasData = false;
        Layers.Clear();
        resultsById.Clear();
        ExtractPeaks(settings.Boreholes);
        ResetResultViews();
        RefreshResultGrid3();
        PrintChartGrid.Rows.Clear();
        resultsGrid.Rows.Clear();
        PrintLayoutCombo.Items.Clear();
        PrintSelectCombo?.Items.Clear();
        extraSelectCombo?.Items.Clear();
        if (PrintCopyProgress != null) PrintCopyProgress.Value = 0;
        PrintCopyButton.Enabled = false;
        PrintPasteButton.Enabled = false;
        runButton.Enabled = false;
        PrimaryButton.Enabled = false;
        PrintSheetStopButton.Enabled = false;
        PrintSheetPauseButton.Enabled = false;
        DetailLabel.Text = Lang.Translate(Resources.Messages.azV());
        DetailLabel.ForeColor = Color.DarkOrange;
        PrintFormatLabel.Text = Lang.Translate(Resources.Messages.azW());
        PrintInfoLabel.Text = Lang.Translate(Resources.Messages.azX());
        PrintResultLabel.Text = Lang.Translate(Resources.Messages.azY());
        PrintWarnLabel.Text = Lang.Translate(Resources.Messages.azZ());
    }

    /// <summary>
    /// Fills PointGrid in one of three ways. At threshold 8 or above, or when no row has three
    /// cells, it copies the first two cells of each row. Otherwise rows are read as start, end and
    /// value intervals.
    /// </summary>
    private void FillPointTable(AnalysisSettings settings)
    {
        PointGrid.Rows.Clear();
        if (settings.Rows().Count == 0) return;

        if (settings.SampleCount() >= 8)
        {
            foreach (var row in settings.Rows())
                if (row.Count >= 2) PointGrid.Rows.Add(row[0], row[1]);
            return;
        }

        // Interval rows are parsed, rows with any non-finite number are dropped, and the rest are
        // sorted by start. For (0,2,150) and (2,5,300) the output is (0,150), (2,300), plus a
        // closing point (5,300) built from the last interval's end.
        if (settings.Rows().Any(row => row.Count >= 3))
        {
            var points = settings.Rows()
                .Where(row => row.Count >= 3)
                .Select(row => (Start: ParseDouble(row[0], double.NaN), End: ParseDouble(row[1], double.NaN), Value: ParseDouble(row[2], double.NaN)))
                .Where(point => double.IsFinite(point.Start) && double.IsFinite(point.End) && double.IsFinite(point.Value))
                .OrderBy(point => point.Start)
                .ToList();
            foreach (var point in points)
                PointGrid.Rows.Add(
                    point.Start.ToString(Resources.Messages.cI(), GetNumberFormat()),
                    point.Value.ToString(Resources.Messages.cI(), GetNumberFormat()));
            if (points.Count > 0)
                PointGrid.Rows.Add(
                    points[points.Count - 1].End.ToString(Resources.Messages.cI(), GetNumberFormat()),
                    points[points.Count - 1].Value.ToString(Resources.Messages.cI(), GetNumberFormat()));
            return;
        }

        foreach (var row in settings.Rows())
            if (row.Count >= 2) PointGrid.Rows.Add(row[0], row[1]);
    }

    /// <summary>
    /// Skips the grid's placeholder new row and turns null cells into empty strings, so every row
    /// keeps one string per column.
    /// </summary>
    private static List<List<string>> ReadGridRows(DataGridView grid)
    {
        var result = new List<List<string>>();
        foreach (DataGridViewRow row in grid.Rows)
        {
            if (row.IsNewRow) continue;
            result.Add(row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value) ?? "").ToList());
        }
        return result;
    }

    /// <summary>
    /// Each stored row is padded with empty strings or cut to the grid's current column count.
    /// </summary>
    private static void WriteGridRows(DataGridView grid, IEnumerable<List<string>> rows)
    {
        grid.Rows.Clear();
        foreach (var row in rows)
        {
            var values = new object[grid.ColumnCount];
            for (int col = 0; col < values.Length; col++)
                values[col] = col < row.Count ? row[col] : "";
            grid.Rows.Add(values);
        }
    }

    /// <summary>
    /// NaN, infinity and values beyond decimal's range make Convert.ToDecimal throw, which falls
    /// back to the control's Minimum. Every value is then clamped to the control's own range.
    /// </summary>
    private static void SetNumericValue(NumericUpDown input, double number)
    {
        decimal value;
        try { value = Convert.ToDecimal(number); }
        catch { value = input.Minimum; }
        input.Value = Math.Clamp(value, input.Minimum, input.Maximum);
    }

    /// <summary>
    /// Does nothing on an empty combo; otherwise -1 becomes 0 and too-large indexes become the last
    /// item.
    /// </summary>
    private static void SetComboIndex(ComboBox combo, int index)
    {
        if (combo.Items.Count == 0) return;
        combo.SelectedIndex = Math.Clamp(index, 0, combo.Items.Count - 1);
    }

    /// <summary>
    /// Same clamping as SetComboIndex, applied to tab pages.
    /// </summary>
    private static void SetTabIndex(TabControl tabs, int index)
    {
        if (tabs.TabPages.Count == 0) return;
        tabs.SelectedIndex = Math.Clamp(index, 0, tabs.TabPages.Count - 1);
    }

    /// <summary>
    /// Uses the gap between the first two values when it is positive; [0, 0.005, …] gives 0.005,
    /// while fewer than two values or a non-increasing start give 0.01.
    /// </summary>
    private static double GetValueStep(IReadOnlyList<double> values)
    {
        if (values.Count >= 2)
        {
            double step = values[1] - values[0];
            if (step > 0) return step;
        }

        return 0.01;
    }

    /// <summary>
    /// A non-positive step is replaced by 0.01, so index 3 with step 0 gives 0.03.
    /// </summary>
    private static double MultiplyByStep(int index, double step) => index * (step > 0 ? step : 0.01);

    private static List<double> BuildLinearValues(int count, double step)
    {
        var result = new List<double>(count);
        for (int i = 0; i < count; i++) result.Add(MultiplyByStep(i, step));
        return result;
    }

    /// <summary>
    /// Copies the record's descriptive fields and Samples, and fills both Readings and Offsets from
    /// Offsets, or from Readings when Offsets is empty. It then calls RebuildSeries on the copy;
    /// IsVisible is not copied.
    /// </summary>
    private static SeismicRecord CloneSeries(SeismicRecord record)
    {
        IReadOnlyList<double> time = record.Offsets.Count > 0 ? record.Offsets : record.Readings;
        var clone = new SeismicRecord();
        clone.Name = record.Name;
        clone.Code = record.Code;
        clone.Depth = record.Depth;
        clone.Remark = record.Remark;
        clone.Samples = new List<double>(record.Samples);
        clone.Readings = new List<double>(time);
        clone.Offsets = new List<double>(time);
        clone.HighlightColor = record.HighlightColor;
        RebuildSeries(clone);
        return clone;
    }

    /// <summary>
    /// Acts only on rows with at least 34 cells and fills cells 29–32 only where they are blank, so
    /// values already present are kept.
    /// </summary>
    private void FillDefaultCells(DataGridViewRow row)
    {
        if (row.Cells.Count <= 33) return;
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[29].Value))) row.Cells[29].Value = Resources.Messages.BWe();
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[30].Value))) row.Cells[30].Value = Resources.Messages.BCO();
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[31].Value))) row.Cells[31].Value = Resources.Messages.aCz();
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[32].Value))) row.Cells[32].Value = Resources.Messages.BWF();
    }
}
