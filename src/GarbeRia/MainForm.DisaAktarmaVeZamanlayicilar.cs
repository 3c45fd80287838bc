/*
 * Prepares selected analysis results for display and export, sets up run cancellation and analysis
 * options, and resamples seismic series. Readings for the selected sounding are filtered by the
 * current mode, sorted, and shown in the trace grid. The same readings are exported as CSV from
 * the grid or as a zipped sheet from the raw values. PrepareRun and FinishRun bracket a run around
 * a shared CancellationTokenSource. BuildSpectrum upsamples records through InterpolateSeries,
 * which reuses two static transform plans across calls.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Numerics;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns a series for the selected sounding, or null when none is selected or fewer than two
    /// points are available. The second mode reads and fills result.Groups, the other mode
    /// result.Profiles. A series built here is stored in that cache, so later calls return it
    /// directly.
    /// </summary>
    private Series? BuildChannelGroup(AnalysisResult5 result)
    {
        RecordFlagFilter filter = new();
        SoilLayer3? layer = GetSelectedSounding();
        if (layer == null)
        {
            return null;
        }
        filter.ExpectedFlag = IsSecondModeSelected();
        Dictionary<int, Series> cache = filter.ExpectedFlag ? result.Groups : result.Profiles;
        // A cached series with one offset or less is ignored and rebuilt.
        if (cache.TryGetValue(layer.GetLayerNumber(), out Series? cached) && cached.Offsets.Count > 1)
        {
            return cached;
        }
        // The count check here is on all records; the filtered count is checked again below, since
        // filtering can leave fewer than two.
        if (result.Assignments.TryGetValue(layer.GetLayerNumber(), out List<ListRecord>? records) && records.Count > 1)
        {
            // Sorting by MaxDepth orders the points before they are copied into the three parallel
            // lists.
            List<ListRecord> sorted = records.Where(filter.MatchesFlag).OrderBy(static item => item.MaxDepth).ToList();
            if (sorted.Count > 1)
            {
                Series series = new()
                {
                    Channel = layer.GetLayerNumber()
                };
                foreach (ListRecord record in sorted)
                {
                    series.FirstArrivals.Add(record.MaxDepth);
                    series.Offsets.Add(record.Period);
                    series.Times.Add(record.PeriodTop);
                }
                cache[layer.GetLayerNumber()] = series;
                return series;
            }
        }
        // Only the first mode falls back to LayerMap; in the second mode an unbuildable series
        // gives null.
        if (!filter.ExpectedFlag && result.LayerMap.TryGetValue(layer.GetLayerNumber(), out Series? fallback) && fallback.Offsets.Count > 1)
        {
            return fallback;
        }
        return null;
    }

    /// <summary>
    /// Yields the selected sounding's records that pass the mode's alternate flag filter, ordered
    /// by Iterations. The query is lazy, so callers use ToList to fix the list once. It is empty
    /// when no sounding is selected or the sounding has no assignments.
    /// </summary>
    private IEnumerable<ListRecord> GetSortedReadings(AnalysisResult5 result)
    {
        AltRecordFlagFilter filter = new();
        SoilLayer3? layer = GetSelectedSounding();
        if (layer == null)
        {
            return [];
        }
        if (!result.Assignments.TryGetValue(layer.GetLayerNumber(), out List<ListRecord>? records))
        {
            return [];
        }
        filter.ExpectedAltFlag = IsSecondModeSelected();
        return records.Where(filter.MatchesAltFlag).OrderBy(static item => item.Iterations);
    }

    private void RefreshResultGrid()
    {
        if (PrintSheetTraceGrid == null)
        {
            return;
        }
        // autoRefresh is cleared before the rows are rebuilt.
        autoRefresh = false;
        PrintSheetTraceGrid.Rows.Clear();
        AnalysisResult5? result = GetSelectedGroup();
        SoilLayer3? layer = GetSelectedSounding();
        // Only results whose title starts with the BJM text, in any case, get rows; otherwise the
        // label shows a message and the grid stays empty.
        if (result == null || layer == null || !result.Title.StartsWith(Resources.Messages.BJM(), StringComparison.OrdinalIgnoreCase))
        {
            PrintSheetCountLabel.Text = Lang.Translate(Resources.Messages.aKd());
            return;
        }
        List<ListRecord> readings = this.GetSortedReadings(result).ToList();
        if (readings.Count == 0)
        {
            PrintSheetCountLabel.Text = Lang.Translate(Resources.Messages.aKn());
            return;
        }
        double maxSettlement = 0;
        double maxDisplacement = 0;
        double maxBearing = 0;
        int warningCount = 0;
        // Each reading adds one row and updates the absolute maxima and warning count used in the
        // summary label.
        foreach (ListRecord item in readings)
        {
            ListRecord reading = item;
            maxSettlement = Math.Max(maxSettlement, Math.Abs(reading.Settlement));
            maxDisplacement = Math.Max(maxDisplacement, Math.Abs(reading.DisplacementTop));
            maxBearing = Math.Max(maxBearing, Math.Abs(reading.BearingTop));
            if (reading.HasWarning)
            {
                warningCount++;
            }
            // The argument order sets the column order. Non-finite values and a zero Count show
            // the ah text instead of a number, and the sign of Status picks one of three texts.
            int rowIndex = PrintSheetTraceGrid.Rows.Add(reading.IsComplete ? Resources.Messages.Bly() : Resources.Messages.BUe(), reading.LayerCount, reading.MaxDepth.ToString(Resources.Messages.eN(), GetCulture()), reading.Iterations, reading.MaxAcceleration.ToString(Resources.Messages.eN(), GetCulture()), reading.Period.ToString(Resources.Messages.BUF(), GetCulture()), reading.PeriodTop.ToString(Resources.Messages.eN(), GetCulture()), reading.Displacement.ToString(Resources.Messages.eN(), GetCulture()), reading.DisplacementTop.ToString(Resources.Messages.BFx(), GetCulture()), reading.Stress.ToString(Resources.Messages.BUF(), GetCulture()), reading.StressTop.ToString(Resources.Messages.eN(), GetCulture()), reading.Strain.ToString(Resources.Messages.BUF(), GetCulture()), reading.StrainTop.ToString(Resources.Messages.BUF(), GetCulture()), double.IsFinite(reading.Safety) ? reading.Safety.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), double.IsFinite(reading.SafetyTop) ? reading.SafetyTop.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), double.IsFinite(reading.Damping) ? reading.Damping.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), double.IsFinite(reading.DampingTop) ? reading.DampingTop.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), reading.Liquefaction.ToString(Resources.Messages.eN(), GetCulture()), reading.Status > 0 ? Resources.Messages.BDW() : reading.Status < 0 ? Resources.Messages.Es() : Resources.Messages.eX(), reading.HasWarning ? Resources.Messages.BSj() : string.Empty, string.IsNullOrWhiteSpace(reading.Notes) ? reading.HasError ? Resources.Messages.BUf() : Resources.Messages.BLo() : reading.Notes, reading.Settlement.ToString(Resources.Messages.BFx(), GetCulture()), double.IsFinite(reading.Bearing) ? reading.Bearing.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), reading.Count == 0 ? Resources.Messages.ah() : reading.Count.ToString(GetCulture())
            , reading.Total.ToString(GetCulture()), double.IsFinite(reading.Moment) ? reading.Moment.ToString(Resources.Messages.BUF(), GetCulture()) : Resources.Messages.ah(), double.IsFinite(reading.MomentTop) ? reading.MomentTop.ToString(Resources.Messages.eN(), GetCulture()) : Resources.Messages.ah(), reading.Title ?? string.Empty, reading.BearingTop.ToString(Resources.Messages.BFx(), GetCulture()));
            DataGridViewRow row = PrintSheetTraceGrid.Rows[rowIndex];
            // Colours are applied in order, so a warning row with an out-of-range value ends
            // MistyRose; for example DisplacementTop 2e-7 exceeds 1e-7 and overrides the warning
            // colour.
            if (reading.HasWarning)
            {
                row.DefaultCellStyle.BackColor = Color.FromArgb(255, 250, 225);
            }
            if (Math.Abs(reading.DisplacementTop) > 1e-07 || Math.Abs(reading.Settlement) > 1e-07 || Math.Abs(reading.BearingTop) > 1e-05)
            {
                row.DefaultCellStyle.BackColor = Color.MistyRose;
            }
            else if (!string.IsNullOrWhiteSpace(reading.Title))
            {
                row.DefaultCellStyle.BackColor = Color.Honeydew;
            }
        }
        // Settlement and displacement use the 1e-7 limit and bearing uses 1e-5, the same limits
        // that colour the rows.
        string settlementState = (maxSettlement <= 1e-07 ? Resources.Messages.P() : Resources.Messages.bL());
        string displacementState = (maxDisplacement <= 1e-07 ? Resources.Messages.P() : Resources.Messages.bL());
        string bearingState = maxBearing <= 1e-05 ? Resources.Messages.P() : Resources.Messages.BUG();
        PrintSheetCountLabel.Text = Lang.Translate(string.Concat(readings.Count, Resources.Messages.BUg(), warningCount, Resources.Messages.BUH(), settlementState, Resources.Messages.Bx(), maxSettlement.ToString(Resources.Messages.BRf(), GetCulture()), Resources.Messages.BUh(), displacementState, Resources.Messages.Bx(), maxDisplacement.ToString(Resources.Messages.BRf(), GetCulture()), Resources.Messages.BUI(), bearingState, Resources.Messages.Bx(), maxBearing.ToString(Resources.Messages.BRf(), GetCulture()), Resources.Messages.BQz()));
    }

    /// <summary>
    /// Copies every grid row by selecting all, taking the clipboard content and then clearing the
    /// selection. Passing true to SetDataObject keeps the data on the clipboard after the
    /// application exits.
    /// </summary>
    private void CopyGridToClipboard(object? sender, EventArgs e)
    {
        if (PrintSheetTraceGrid.Rows.Count == 0)
        {
            return;
        }
        PrintSheetTraceGrid.SelectAll();
        DataObject? content = PrintSheetTraceGrid.GetClipboardContent();
        if (content != null)
        {
            Clipboard.SetDataObject(content, true);
        }
        PrintSheetTraceGrid.ClearSelection();
        statusLabel.Text = Lang.Translate(Resources.Messages.aEf());
    }

    /// <summary>
    /// Writes the grid as it is shown to a file chosen by the user. Cells are the formatted display
    /// strings, not raw values.
    /// </summary>
    private void ExportCsv(object? sender, EventArgs e)
    {
        AnalysisResult5? result = GetSelectedGroup();
        SoilLayer3? layer = GetSelectedSounding();
        if (result == null || layer == null || PrintSheetTraceGrid.Rows.Count == 0)
        {
            return;
        }
        // Replacing '/' with '_' keeps the description from adding a folder level to the suggested
        // file name.
        string safeName = new(result.Description.Select(static ch => ch == '/' ? '_' : ch).ToArray());
        ReportSaveDialog.FileName = Lang.Translate(string.Concat(Resources.Messages.BUi(), safeName, Resources.Messages.Btb(), layer.GetLayerNumber(), Resources.Messages.El(), IsSecondModeSelected() ? Resources.Messages.BUj() : Resources.Messages.BUJ(), Resources.Messages.Ha()));
        if (ReportSaveDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        StringBuilder builder = new();
        // The header line uses the column header texts, with CN() as the separator for both header
        // and rows.
        builder.AppendLine(string.Join(Resources.Messages.CN(), PrintSheetTraceGrid.Columns.Cast<DataGridViewColumn>().Select(static c => c.HeaderText)));
        foreach (DataGridViewRow row in PrintSheetTraceGrid.Rows)
        {
            // The empty new-row placeholder, if present, is skipped.
            if (!row.IsNewRow)
            {
                builder.AppendLine(string.Join(Resources.Messages.CN(), row.Cells.Cast<DataGridViewCell>().Select(static c => EscapeCsvField(c.Value?.ToString() ?? string.Empty))));
            }
        }
        // UTF8Encoding(true) writes a byte order mark at the start of the file.
        File.WriteAllText(ReportSaveDialog.FileName, builder.ToString(), new UTF8Encoding(true));
        statusLabel.Text = Lang.Translate(string.Concat(Resources.Messages.aEd(), ReportSaveDialog.FileName));
    }

    /// <summary>
    /// Exports the raw readings, not the grid text, into a zip package. The readings are fetched
    /// again, so the grid does not need to be filled.
    /// </summary>
    private void ExportZip(object? sender, EventArgs e)
    {
        AnalysisResult5? result = GetSelectedGroup();
        SoilLayer3? layer = GetSelectedSounding();
        if (result == null || layer == null)
        {
            return;
        }
        List<ListRecord> readings = this.GetSortedReadings(result).ToList();
        if (readings.Count == 0)
        {
            return;
        }
        string safeName = new(result.Description.Select(static ch => ch == '/' ? '_' : ch).ToArray());
        ImageSaveDialog.FileName = Lang.Translate(string.Concat(Resources.Messages.BUi(), safeName, Resources.Messages.Btb(), layer.GetLayerNumber(), Resources.Messages.El(), IsSecondModeSelected() ? Resources.Messages.BUj() : Resources.Messages.BUJ(), Resources.Messages.BUK()));
        if (ImageSaveDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The 29 header texts pair by position with the 29 values in each row below; adding a
        // column means changing both lists in the same place.
        string[] headers =
        [
            Resources.Messages.BMc(), Resources.Messages.aYB(), Resources.Messages.arO(), Resources.Messages.mC(), Resources.Messages.BMF(), Resources.Messages.BMG(), Resources.Messages.BMH(), Resources.Messages.BMI(), Resources.Messages.BMJ(), Resources.Messages.BMK(), Resources.Messages.BML(), Resources.Messages.BMM(), Resources.Messages.BMN(), Resources.Messages.BMO(), Resources.Messages.BMP(), Resources.Messages.BMQ(),
            Resources.Messages.BMR(), Resources.Messages.BMS(), Resources.Messages.aRE(), Resources.Messages.BMt(), Resources.Messages.BMu(), Resources.Messages.BMv(), Resources.Messages.BMw(), Resources.Messages.BMx(), Resources.Messages.BMy(), Resources.Messages.BMz(), Resources.Messages.Bma(), Resources.Messages.Bmb(), Resources.Messages.Bmc()
        ];
        // The row projection is lazy and runs while WriteZipPackage writes the sheet. A zero Count
        // becomes null, written as an empty cell; the two booleans are not numeric and are written
        // as text.
        IEnumerable<object?[]> rows = readings.Select(static item => new object?[]
        {
            item.Settlement, item.BearingTop, item.MaxDepth, item.Status, item.Liquefaction, item.Iterations, item.PeriodTop, item.LayerCount, item.MaxAcceleration, item.HasError,
            item.HasWarning, item.Bearing, item.Safety, item.SafetyTop, item.Moment, item.DisplacementTop, item.Total, item.Displacement, item.Stress, item.StressTop,
            item.Damping, item.DampingTop, item.MomentTop, item.Strain, item.StrainTop, item.Title ?? string.Empty, item.Count == 0 ? null : (object)item.Count, item.Period, item.Notes ?? string.Empty
        });
        WriteZipPackage(ImageSaveDialog.FileName, Resources.Messages.BUk(), headers, rows);
        statusLabel.Text = Lang.Translate(string.Concat(Resources.Messages.aEe(), ImageSaveDialog.FileName));
    }

    /// <summary>
    /// Creates the zip at path, replacing any existing file: four fixed entries first, then the
    /// sheet entry streamed row by row. The header row is row 1 and data rows follow from 2. The
    /// using declarations dispose the writer before the archive and the archive before the stream,
    /// so the sheet is flushed before the archive is finished.
    /// </summary>
    private static void WriteZipPackage(string path, string sheetName, IReadOnlyList<string> headers, IEnumerable<object?[]> rows)
    {
        // The old file is deleted first because FileMode.CreateNew throws if the path already
        // exists.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        using FileStream stream = new(path, FileMode.CreateNew, FileAccess.Write, FileShare.None);
        using ZipArchive archive = new(stream, ZipArchiveMode.Create);
        WriteZipEntry(archive, Resources.Messages.BUL(), Resources.Messages.BUl());
        WriteZipEntry(archive, Resources.Messages.BUM(), Resources.Messages.BUm());
        // SecurityElement.Escape turns XML special characters in the sheet name into entities
        // before the name is placed between the fixed texts.
        WriteZipEntry(archive, Resources.Messages.BUN(), Resources.Messages.BUn() + SecurityElement.Escape(sheetName) + Resources.Messages.BUO());
        WriteZipEntry(archive, Resources.Messages.BUo(), Resources.Messages.BUP());
        using StreamWriter writer = new(archive.CreateEntry(Resources.Messages.BUp(), CompressionLevel.Optimal).Open(), new UTF8Encoding(false));
        writer.Write(Resources.Messages.BUQ());
        int rowNumber = 1;
        WriteSheetRow(writer, rowNumber++, headers.Cast<object?>().ToArray());
        foreach (object?[] row in rows)
        {
            WriteSheetRow(writer, rowNumber++, row);
        }
        writer.Write(Resources.Messages.BUq());
    }

    /// <summary>
    /// Writes one row: the row opening text, then one cell per value with a reference such as C5
    /// for column 3 of row 5, then the closing text. Null gives a cell with only its reference. The
    /// listed numeric types are written in invariant culture, and any other value is escaped text.
    /// </summary>
    private static void WriteSheetRow(StreamWriter writer, int rowNumber, IReadOnlyList<object?> values)
    {
        writer.Write(string.Concat(Resources.Messages.BUR(), rowNumber, Resources.Messages.BUr()));
        for (int column = 0; column < values.Count; column++)
        {
            string cellRef = ColumnLetter(column + 1) + rowNumber.ToString(CultureInfo.InvariantCulture);
            object? value = values[column];
            if (value == null)
            {
                writer.Write(string.Concat(Resources.Messages.BUS(), cellRef, Resources.Messages.BUs()));
                continue;
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                string number = Convert.ToString(value, CultureInfo.InvariantCulture) ?? Resources.Messages.eX();
                writer.Write(string.Concat(Resources.Messages.BUS(), cellRef, Resources.Messages.BUT(), number, Resources.Messages.BUt()));
                continue;
            }
            string text = SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty) ?? string.Empty;
            writer.Write(string.Concat(Resources.Messages.BUS(), cellRef, Resources.Messages.BUU(), text, Resources.Messages.BUu()));
        }
        writer.Write(Resources.Messages.BUV());
    }

    /// <summary>
    /// Converts a 1-based column number to letters in bijective base 26. For 28: 27 gives 'B' and
    /// 27/26 = 1; then 0 gives 'A', so the result is "AB". Zero or a negative number gives an empty
    /// string.
    /// </summary>
    private static string ColumnLetter(int index)
    {
        StringBuilder builder = new();
        for (int remaining = index; remaining > 0; remaining /= 26)
        {
            // Decrementing before the remainder makes 26 map to 'Z' and 27 to "AA", since this
            // system has no zero digit.
            remaining--;
            builder.Insert(0, (char)('A' + (remaining % 26)));
        }
        return builder.ToString();
    }

    /// <summary>
    /// A field containing a semicolon, a double quote or a line break is wrapped in the Ct text
    /// with each inner Ct replaced by CU; other fields are returned unchanged.
    /// </summary>
    private static string EscapeCsvField(string value)
    {
        if (value.Contains(';') || value.Contains('"') || value.Contains('\r') || value.Contains('\n'))
        {
            return Resources.Messages.Ct() + value.Replace(Resources.Messages.Ct(), Resources.Messages.CU()) + Resources.Messages.Ct();
        }
        return value;
    }

    /// <summary>
    /// Zeroes the shared static counters and stores the current Stopwatch timestamp in
    /// ThreadStepCount9 as the new start point.
    /// </summary>
    private static void ResetTimers()
    {
        ThreadStepCount1 = 0L;
        SolverTicks = 0L;
        ThreadStepCount3 = 0L;
        ThreadStepCount4 = 0L;
        SolverCalls = 0L;
        CgIterations = 0L;
        ThreadStepCount7 = 0L;
        CgNonConvergence = 0L;
        ThreadStepCount10 = 0L;
        ThreadStepCount11 = 0L;
        ThreadStepCount12 = 0L;
        ThreadStepCount9 = Stopwatch.GetTimestamp();
    }

    /// <summary>
    /// With Stopwatch.Frequency at 10,000,000, 25,000 ticks give 2.5 ms.
    /// </summary>
    private static double TicksToMilliseconds(long ticks)
    {
        return ticks * 1000.0 / Stopwatch.Frequency;
    }

    /// <summary>
    /// bufferSize is clamped to 8..2048, multiplied by 1,048,576 and divided by 208, then truncated
    /// to int. For 64: 67,108,864 / 208 = 322,638.77, so 322,638.
    /// </summary>
    private int ComputeBufferSize()
    {
        return (int)Math.Clamp(Math.Clamp(bufferSize, 8, 2048) * 1048576.0 / 208.0, 4096, 1073741823.5);
    }

    /// <summary>
    /// Call before a run: it replaces any previous token source with a fresh one and enables the
    /// cancel and run buttons.
    /// </summary>
    private void PrepareRun()
    {
        ChartCancellation?.Dispose();
        ChartCancellation = new CancellationTokenSource();
        if (PrintCancelButton != null)
        {
            ((Control)PrintCancelButton).Enabled = true;
        }
        ((Control)runButton).Enabled = true;
        ((Control)runButton).Text = Lang.Translate(Resources.Messages.BBd());
    }

    /// <summary>
    /// Call after a run: it disables cancel and disposes the token source. The null value left here
    /// makes OnCancelClicked ignore later clicks.
    /// </summary>
    private void FinishRun()
    {
        if (PrintCancelButton != null)
        {
            ((Control)PrintCancelButton).Enabled = false;
        }
        ChartCancellation?.Dispose();
        ChartCancellation = null;
    }

    private void OnCancelClicked(object? sender, EventArgs e)
    {
        // Clicks with no active run or after a cancel was already requested do nothing, so Cancel
        // is requested only once per run.
        if (ChartCancellation == null || ChartCancellation.IsCancellationRequested)
        {
            return;
        }
        ((Control)PrintCancelButton).Enabled = false;
        ((Control)runButton).Enabled = false;
        ((Control)runButton).Text = Lang.Translate(Resources.Messages.BUv());
        ((Control)ModeDescriptionLabel).Text = Lang.Translate(Resources.Messages.axL());
        ((Control)ModeDescriptionLabel).ForeColor = Color.DarkOrange;
        statusLabel.Text = Lang.Translate(Resources.Messages.nH());
        // Cancel is requested last, after the buttons are disabled, so the user cannot start or
        // cancel again while the run stops.
        ChartCancellation.Cancel();
    }

    /// <summary>
    /// Shows a load message. When groups were loaded, it refreshes every dependent panel in the
    /// order below and then opens the report. With none loaded, only the message and status change.
    /// </summary>
    private void ReportLoadStatus(string message)
    {
        int groupCount = groupsByName.Count;
        if (groupCount > 0)
        {
            RefreshLayerTable();
            RefreshLayerSelection();
            RefreshGrid();
            RefreshRangeInputs();
            RefreshDisplayOptions();
            RefreshSeismicPanels();
            RefreshSites();
            RefreshManualInputs();
            InvalidateAllControls();
            UpdateControlsEnabled();
        }
        ModeDescriptionLabel.Text = Lang.Translate(
            groupCount <= 0
                ? message + Resources.Messages.BUW()
                : message + Resources.Messages.BUw() + groupCount + Resources.Messages.BUX());
        ((Control)ModeDescriptionLabel).ForeColor = Color.DarkOrange;
        statusLabel.Text = Lang.Translate(Resources.Messages.nG());
        if (groupCount > 0)
        {
            ShowReport();
        }
    }

    private AnalysisOptions4 BuildAnalysisOptions()
    {
        // Layers must not be empty, since the last layer's bottom depth bounds the depth values
        // below.
        double bottomDepth = Layers[^1].GetBottomDepth();
        bool manual = ManualRadio.Checked;
        // ReadParameters runs before the option values are read from the form.
        ReadParameters();
        AnalysisOptions4 options = new();
        options.SetFilterFrequency(Math.Clamp((double)FilterFrequencyBox.Value, 0.1, 50.0));
        options.SetCalibrated(manual);
        // In manual mode this value is the bottom depth; otherwise it is the form value clamped to
        // 0..bottom depth.
        options.SetMinFrequency(manual ? bottomDepth : Math.Clamp((double)BedrockDepthBox.Value, 0.0, bottomDepth));
        options.SetMaxFrequency(Math.Max(1.0, (double)CurveSmoothingBox.Value));
        options.SetLowCutoff(Math.Max(1.0, (double)IterationLimitBox.Value));
        options.SetHighCutoff(Math.Max(0.0, (double)DampingOffsetBox.Value));
        options.SetTimeStep(Math.Max(1.0, (double)PrintScaleInput.Value));
        options.SetUseWindow(PrimaryModeCombo.SelectedIndex == 0);
        options.SetTolerance(Math.Max(1e-6, (double)LimitInput.Value));
        // ShowGrid is true only when both combos are at index 0; BuildSpectrum upsamples only in
        // that case.
        options.SetShowGrid(PrimaryModeCombo.SelectedIndex == 0 && PrintFlagCombo.SelectedIndex == 0);
        options.SetShowMarkers(OverrideCheck.Checked);
        options.SetDamping(Math.Max(1e-6, (double)OverrideValueInput.Value));
        options.SetFrequencies(BuildFrequencyPoints(bottomDepth));
        options.SetVelocities(BuildVelocityPoints(bottomDepth));
        options.SetIsLocked(ModeEnabledCheck != null && ModeEnabledCheck.Checked);
        options.SetOptions(GetResultMode());
        options.SetFilter(GetReferenceMode());
        // A null reference depth is passed when AutoDepthCheck is checked.
        options.SetReferenceDepth(AutoDepthCheck.Checked ? null : (double)thresholdInput.Value);
        options.SetSmoothingFactor(GetUpperRatio());
        options.SetNoiseThreshold(GetLowerRatio());
        options.SetConfidenceLevel(GetCoefficient());
        // ToDictionary throws ArgumentException if two input records share a MethodId.
        options.SetTraces(ReadInputRecords().ToDictionary(static x => x.MethodId));
        return options;
    }

    /// <summary>
    /// Wraps a record for integration, upsampled when ShowGrid is on and the record has at least
    /// four offsets. Otherwise the record is used as is with factor 1 and its Depth as the time
    /// step.
    /// </summary>
    private static Integrator BuildSpectrum(SeismicRecord record, AnalysisOptions4 options)
    {
        if (!options.GetShowGrid() || record.Offsets.Count < 4)
        {
            return new Integrator
            {
                Record = record,
                IsUpsampled = false,
                Factor = 1,
                TimeStep = record.Depth
            };
        }
        // The factor starts at 16 and halves while count × factor exceeds 1,000,000, but never
        // drops below 2. For 100,000 offsets: 1.6M is too many, so the factor is 8. For 600,000 it
        // stops at 2, giving 1.2M.
        int factor = 16;
        while (factor > 2 && (long)record.Offsets.Count * factor > 1_000_000L)
        {
            factor /= 2;
        }
        double[] upsampledOffsets = InterpolateSeries(record.Offsets, factor);
        // Amplitudes whose count differs from the offsets are replaced by zeros of matching length
        // before upsampling.
        double[] upsampledAmplitudes = InterpolateSeries(record.Amplitudes.Count == record.Offsets.Count ? (IReadOnlyList<double>)record.Amplitudes : Enumerable.Repeat(0.0, record.Offsets.Count).ToArray(), factor);
        return new Integrator
        {
            Record = record,
            IsUpsampled = true,
            Factor = factor,
            TimeStep = record.Depth / factor,
            Offsets = upsampledOffsets,
            Amplitudes = upsampledAmplitudes
        };
    }

    /// <summary>
    /// Returns the cached plan when its size matches; otherwise it builds a new plan and updates
    /// both fields through ref.
    /// </summary>
    private static FourierTransform GetOrCreatePlan(ref FourierTransform? plan, ref int planSize, int size)
    {
        if (plan == null || planSize != size)
        {
            plan = new FourierTransform(size);
            planSize = size;
        }
        return plan;
    }

    /// <summary>
    /// Resamples by zero-padding in the frequency domain. The forward spectrum of count points is
    /// copied into a spectrum factor times longer, its inverse is taken, and the real parts are
    /// kept. Fewer than two values, or a factor of 1 or less, return a copy. The two transform
    /// plans are static and shared by all calls.
    /// </summary>
    private static double[] InterpolateSeries(IReadOnlyList<double> values, int factor)
    {
        int count = values.Count;
        if (count < 2 || factor <= 1)
        {
            return values.ToArray();
        }
        // checked throws OverflowException instead of wrapping when count × factor overflows.
        int paddedCount = checked(count * factor);
        Complex[] spectrum = GetOrCreatePlan(ref ThreadBlock, ref ThreadBlockIndex, count).Transform(values.Select(static x => new Complex(x, 0.0)).ToArray(), false);
        Complex[] padded = new Complex[paddedCount];
        // Each copied bin is multiplied by factor, the ratio of the two transform lengths.
        // Positive bins go at the start and negative bins at the end of the padded array.
        padded[0] = factor * spectrum[0];
        if ((count & 1) == 0)
        {
            int half = count / 2;
            for (int i = 1; i < half; i++)
            {
                padded[i] = factor * spectrum[i];
                padded[paddedCount - i] = factor * spectrum[count - i];
            }
            // For even count, the Nyquist bin is split in half between its positive and negative
            // positions, which keeps the padded spectrum symmetric.
            Complex nyquist = 0.5 * factor * spectrum[half];
            padded[half] = nyquist;
            padded[paddedCount - half] = nyquist;
        }
        else
        {
            // An odd count has no Nyquist bin, so bins 1..(count−1)/2 and their mirrors are copied
            // whole.
            for (int half = (count - 1) / 2, i = 1; i <= half; i++)
            {
                padded[i] = factor * spectrum[i];
                padded[paddedCount - i] = factor * spectrum[count - i];
            }
        }
        Complex[] restored = GetOrCreatePlan(ref ThreadSecondBlock, ref ThreadSecondBlockIndex, paddedCount).Transform(padded, true);
        // The result is trimmed to end at the last original sample. For count 4 and factor 16, 64
        // points are computed and 49 are kept.
        int resultCount = ((count - 1) * factor) + 1;
        double[] result = new double[resultCount];
        for (int i = 0; i < resultCount; i++)
        {
            result[i] = restored[i].Real;
        }
        return result;
    }
}
