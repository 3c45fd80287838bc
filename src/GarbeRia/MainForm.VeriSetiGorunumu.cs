/*
 * Draws log-frequency curves and markers for the main form, keeps its grids and chart panels in
 * step with the selected seismic record, and imports scan files into records. Selecting a record
 * runs RefreshAllViews4, which reloads the shared depth, velocity and density lists through
 * ReloadSeriesData, sets virtual-grid row counts and column headers, and redraws only the visible
 * tab. The grids then pull each cell through the CellValueNeeded handlers, which read the selected
 * record or those shared lists. ParseImportFile turns a text file into a record or a failure
 * reason, and the dataset handlers keep groundMotions and ReportSectionList in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Maps each point to pixels with a base-10 log x axis and a linear y axis. With plot.Left 50,
    /// Width 400, xmin 0.1 and xmax 10, the log span is 2, so x = 1 lands at 50 + (0 - (-1)) / 2 *
    /// 400 = 250. Points that are skipped do not break the line: the next accepted point is joined
    /// to the last one drawn.
    /// </summary>
    private static void DrawLogPolyline(Graphics graphics, Rectangle plot, List<double> x, List<double> y, double factor, Color color, double xmin, double xmax, double ymin, double ymax, float width = 1.1f, DashStyle dash = DashStyle.Solid)
    {
        int count = Math.Min(x.Count, y.Count);
        // A log axis needs a positive lower bound and a real range, and a line needs at least two
        // points, so these cases draw nothing.
        if (count < 2 || xmin <= 0 || xmax <= xmin)
        {
            return;
        }
        using Pen pen = new Pen(color, width)
        {
            DashStyle = dash,
            LineJoin = LineJoin.Round
        };
        double xRange = Math.Log10(xmin);
        double xMaxLog = Math.Log10(xmax);
        // The 1e-20 floors guard the divisions against a zero span, which the guards above do not
        // fully rule out for y.
        double xSpan = Math.Max(1e-20, xMaxLog - xRange);
        double ySpan = Math.Max(1e-20, ymax - ymin);
        PointF? previous = null;
        for (int index = 0; index < count; index++)
        {
            double xValue = x[index];
            // factor scales only y, so callers can draw the same series at another scale without
            // copying it.
            double yValue = y[index] * factor;
            // Points that are non-finite, non-positive or outside [xmin, xmax] are skipped,
            // because the log is undefined for them and they would fall outside the plot
            // horizontally.
            if (!double.IsFinite(xValue) || !double.IsFinite(yValue) || xValue <= 0 || xValue < xmin || xValue > xmax)
            {
                continue;
            }
            float xPixel = plot.Left + (float)((Math.Log10(xValue) - xRange) / xSpan * plot.Width);
            float yPixel = plot.Bottom - (float)((yValue - ymin) / ySpan * plot.Height);
            PointF point = new PointF(xPixel, yPixel);
            if (previous.HasValue)
            {
                graphics.DrawLine(pen, previous.Value, point);
            }
            previous = point;
        }
    }

    /// <summary>
    /// Draws a dashed vertical line at x on the same log axis as DrawLogPolyline, so a marker sits
    /// exactly on the curve. The translated label is written 3 px to the right of the line and 26
    /// px below the plot top. Values outside the axis range draw nothing.
    /// </summary>
    private static void DrawLogMarker(Graphics graphics, Rectangle plot, double x, double xmin, double xmax, string label, Color color)
    {
        if (!double.IsFinite(x) || x <= 0 || x < xmin || x > xmax || xmin <= 0)
        {
            return;
        }
        double xRange = Math.Log10(xmin);
        double xMaxLog = Math.Log10(xmax);
        float xPixel = plot.Left + (float)((Math.Log10(x) - xRange) / Math.Max(1e-20, xMaxLog - xRange) * plot.Width);
        using Pen pen = new Pen(color, 1.2f)
        {
            DashStyle = DashStyle.Dash
        };
        using Font font = new Font(Resources.Messages.k(), 7.5f, FontStyle.Bold);
        using Brush brush = new SolidBrush(color);
        graphics.DrawLine(pen, xPixel, plot.Top, xPixel, plot.Bottom);
        graphics.DrawString(Lang.Translate(label), font, brush, xPixel + 3f, plot.Top + 26);
    }

    /// <summary>
    /// The new bitmap is stored before the old one is disposed, so the field never refers to a
    /// disposed image between the two steps.
    /// </summary>
    private static void ReplaceBitmap(ref Bitmap? target, Bitmap replacement)
    {
        Bitmap? was = target;
        target = replacement;
        was?.Dispose();
    }

    private void OnInputChanged3(object sender, EventArgs e)
    {
        RefreshActiveTab();
        InvalidateCharts();
    }

    /// <summary>
    /// While this flag is set, OnMouseUpRefresh does nothing, so a batch of changes does not
    /// trigger repeated refreshes.
    /// </summary>
    private void OnUpdateSuspended(object sender, EventArgs e)
    {
        isLayoutSuspended = true;
    }

    private void OnUpdateResumed(object sender, EventArgs e)
    {
        // The flag is cleared before refreshing, and one refresh here catches up on everything
        // skipped while suspended.
        isLayoutSuspended = false;
        RefreshActiveTab();
        InvalidateCharts();
    }

    private void OnMouseUpRefresh(object sender, MouseEventArgs e)
    {
        if (!isLayoutSuspended)
        {
            RefreshActiveTab();
            InvalidateCharts();
        }
    }

    /// <summary>
    /// Releases the GDI resources of the cached chart images when the form closes. Null fields are
    /// skipped.
    /// </summary>
    private void OnFormClosedDisposeImages(object sender, FormClosedEventArgs e)
    {
        ChartBitmap1?.Dispose();
        ChartBitmap2?.Dispose();
        ChartBitmap3?.Dispose();
        ChartBitmap4?.Dispose();
        ChartBitmap5?.Dispose();
        ChartBitmap6?.Dispose();
        ChartBitmap7?.Dispose();
        ChartBitmap8?.Dispose();
        ChartBitmap9?.Dispose();
        ChartBitmap10?.Dispose();
        ChartBitmap11?.Dispose();
        ChartBitmap12?.Dispose();
        ChartBitmap13?.Dispose();
        ChartBitmap14?.Dispose();
    }

    /// <summary>
    /// Only marks these panels for repaint. The actual drawing happens later in their Paint
    /// handlers.
    /// </summary>
    private void InvalidateCharts()
    {
        HeaderPanel.Invalidate();
        FooterPanel.Invalidate();
        LeftPanel.Invalidate();
        RightPanel.Invalidate();
        TopRightPanel.Invalidate();
        MidLeftPanel.Invalidate();
        MidRightPanel.Invalidate();
        BottomRightPanel.Invalidate();
        TableHostPanel.Invalidate();
        GraphHostPanel.Invalidate();
        SummaryHostPanel.Invalidate();
        plotPanel.Invalidate();
        SpectrumToolPanel.Invalidate();
        SpectrumStatusPanel.Invalidate();
    }

    /// <summary>
    /// Selected items are cleared only when the record really changes, so selecting the same record
    /// again keeps them.
    /// </summary>
    private void SelectDataset(SeismicRecord? site)
    {
        if (selectedRecord != site)
        {
            ClearSelectedItems();
        }
        selectedRecord = site;
        // Views are refreshed with the new selection before the analysis is started for it.
        RefreshAllViews4();
        RunAnalysisAsync(site);
    }

    /// <summary>
    /// The shared refresh steps run for every tab, then only the visible tab's panels are redrawn,
    /// which keeps work off hidden tabs. The label falls back to a fixed text when nothing is
    /// selected.
    /// </summary>
    private void RefreshAllViews4()
    {
        RefreshGridRows();
        ReloadSeriesData();
        PopulateFileList();
        RefreshSummary();
        UpdateSiteSelection();
        RefreshRecordList();
        RefreshView();
        if (mainTabs.SelectedTab == RecordTab)
        {
            RefreshSummaryTab();
        }
        else if (mainTabs.SelectedTab == ScalingTab)
        {
            RefreshPlotTab();
        }
        else if (mainTabs.SelectedTab == ReportTab)
        {
            ResizeChartBuffers();
            TableHostPanel.Invalidate();
            GraphHostPanel.Invalidate();
        }
        else if (mainTabs.SelectedTab == SettingsTab)
        {
            RenderPlotIfNeeded();
            plotPanel.Invalidate();
        }
        else if (mainTabs.SelectedTab == ProfileTab)
        {
            RedrawPlots();
            SpectrumToolPanel.Invalidate();
            SpectrumStatusPanel.Invalidate();
        }
        DistanceLabel.Text = Lang.Translate(selectedRecord?.Name ?? Resources.Messages.Es());
    }

    private void RefreshSummaryTab()
    {
        RedrawResponsePanels();
        HeaderPanel.Invalidate();
        RightPanel.Invalidate();
    }

    private void RefreshPlotTab()
    {
        RedrawFourierPanels();
        TopRightPanel.Invalidate();
    }

    /// <summary>
    /// These grids run in virtual mode, so RowCount decides which rows the CellValueNeeded handlers
    /// are asked for. The grids filled elsewhere are reset to zero rows here.
    /// </summary>
    private void RefreshGridRows()
    {
        int rowCount = selectedRecord?.Samples.Count ?? 0;
        RecordGrid.RowCount = rowCount;
        ScaleGrid.RowCount = 0;
        PeriodGrid.RowCount = 0;
        // Profile choice 3 lists the series lists instead of samples. UpdateResultColumns, called
        // below, then sets the real row count from depthValues.
        LayerGrid.RowCount = ((ProfileSelectCombo.SelectedIndex == 3) ? 0 : rowCount);
        CurveGrid.RowCount = 0;
        TableGrid.RowCount = 0;
        UpdateColumnHeaders();
        UpdateResultColumns();
        UpdateSecondGridColumns();
        RecordGrid.Invalidate();
        LayerGrid.Invalidate();
    }

    private void UpdateColumnHeaders()
    {
        RecordNameColumn.HeaderText = Lang.Translate(Resources.Messages.arn());
        // Headers follow SoilClassCombo, and OnGridCellValueNeeded uses the same three-way choice,
        // so the column title matches the quantity shown.
        RecordPathColumn.HeaderText = Lang.Translate(SoilClassCombo.SelectedIndex switch
        {
            1 => Resources.Messages.ZH(),
            2 => Resources.Messages.Re(),
            _ => Resources.Messages.axS(),
        });
        RecordGroup.Text = Lang.Translate(SoilClassCombo.SelectedIndex switch
        {
            1 => Resources.Messages.ZK(),
            2 => Resources.Messages.Rh(),
            _ => Resources.Messages.axV(),
        });
    }

    private void UpdateResultColumns()
    {
        // An index of -1 (nothing selected) is treated as choice 0.
        int fieldIndex = Math.Max(0, ProfileSelectCombo.SelectedIndex);
        if (fieldIndex == 3)
        {
            // Choice 3 shows one row per entry of the shared series lists rather than per sample.
            LayerGrid.RowCount = depthValues.Count;
            LayerNameColumn.HeaderText = Lang.Translate(Resources.Messages.BEX());
            LayerTopColumn.HeaderText = Lang.Translate(Resources.Messages.xF());
            LayerThicknessColumn.HeaderText = Lang.Translate(Resources.Messages.aYQ());
            LayerGroup.Text = Lang.Translate(Resources.Messages.uG());
            return;
        }
        LayerGrid.RowCount = selectedRecord?.Samples.Count ?? 0;
        LayerNameColumn.HeaderText = Lang.Translate(Resources.Messages.arn());
        LayerTopColumn.HeaderText = Lang.Translate((fieldIndex == 1) ? Resources.Messages.xM() : ((fieldIndex == 2) ? Resources.Messages.xK() : Resources.Messages.YA()));
        LayerThicknessColumn.HeaderText = Lang.Translate((fieldIndex == 1) ? Resources.Messages.aYV() : ((fieldIndex == 2) ? Resources.Messages.aYS() : Resources.Messages.ayB()));
        LayerGroup.Text = Lang.Translate((fieldIndex == 1) ? Resources.Messages.xI() : ((fieldIndex == 2) ? Resources.Messages.xH() : Resources.Messages.xJ()));
    }

    private void UpdateSecondGridColumns()
    {
        // Rows are shown only for a saved record. Otherwise the grid stays empty.
        int rowCount = ((selectedRecord?.IsSaved ?? false) ? selectedRecord.Spectrum.Count : 0);
        ResultGrid.RowCount = rowCount;
        RecordIndexColumn.HeaderText = Lang.Translate(DirectionCombo.SelectedIndex switch
        {
            1 => Resources.Messages.BFu(),
            2 => Resources.Messages.BFV(),
            _ => Resources.Messages.BFv(),
        });
    }

    /// <summary>
    /// Smooths amplitudes on a log-frequency scale. Each output point is a weighted mean of the
    /// points within ±4/b decades of its frequency fc, with weight (sin z / z)^4 and z =
    /// b·log10(f/fc). The result has one value per input pair, and when the inputs are empty the
    /// result is empty.
    /// </summary>
    private static List<double> SmoothSeries(IReadOnlyList<double> frequency, IReadOnlyList<double> amplitude, double smoothingB)
    {
        int n = Math.Min(frequency.Count, amplitude.Count);
        List<double> output = new List<double>(n);
        if (n == 0)
        {
            return output;
        }
        // b is clamped to [1, 500]. With b = 40 the window is ±0.1 decade, so at fc = 1 it covers
        // about 0.794 to 1.259.
        smoothingB = Math.Clamp(smoothingB, 1, 500);
        double smoothingDecades = 4 / smoothingB;
        for (int offsetIndex = 0; offsetIndex < n; offsetIndex++)
        {
            double fc = frequency[offsetIndex];
            // Points with a non-positive or NaN frequency, or a non-finite amplitude, are copied
            // through unchanged.
            if (!(fc > 0) || !double.IsFinite(amplitude[offsetIndex]))
            {
                output.Add(amplitude[offsetIndex]);
                continue;
            }
            double low = fc * Math.Pow(10, -smoothingDecades);
            double high = fc * Math.Pow(10, smoothingDecades);
            double numerator = 0;
            double denominator = 0;
            for (int current = 0; current < n; current++)
            {
                double value = frequency[current];
                if (value <= 0 || value < low)
                {
                    continue;
                }
                if (value > high)
                {
                    // The break assumes the frequencies rise in order, so no point inside the
                    // window comes after the first one above it.
                    break;
                }
                if (!double.IsFinite(amplitude[current]))
                {
                    continue;
                }
                double z = smoothingB * Math.Log10(value / fc);
                // Near z = 0, sin z / z tends to 1, so a fixed 1 avoids dividing by zero at the
                // centre point.
                double weight = Math.Abs(z) < 1e-9 ? 1 : Math.Sin(z) / z;
                weight = weight * weight * weight * weight;
                numerator += weight * amplitude[current];
                denominator += weight;
            }
            // If nothing in the window carried weight, the original amplitude is kept.
            output.Add(denominator > 1e-30 ? numerator / denominator : amplitude[offsetIndex]);
        }
        return output;
    }

    private void OnDataChangedRefresh(object sender, EventArgs e)
    {
        ReloadSeriesData();
        BottomRightPanel.Invalidate();
    }

    /// <summary>
    /// Rebuilds the shared depth, velocity and density lists that the layer and series grids read.
    /// It must run before those grids are painted after the selection or settings change.
    /// </summary>
    private void ReloadSeriesData()
    {
        depthValues.Clear();
        velocityValues.Clear();
        densityValues.Clear();
        if (selectedRecord == null)
        {
            GraphGrid.RowCount = 0;
            LayerGrid.RowCount = 0;
            return;
        }
        if (!selectedRecord.IsVisible)
        {
            // Spectra are recomputed first for a record that is not visible, so its settings
            // results are current before they are read.
            UpdateRecordSpectra(selectedRecord);
        }
        HvsrResult original = selectedRecord.FrontSettings;
        HvsrResult converted = selectedRecord.BackSettings;
        // All three lists are cut to the shorter of the two results, so they always have equal
        // length and any index valid for depthValues is valid for the others.
        int count = Math.Min(original.GetPositions().Count, converted.GetPositions().Count);
        depthValues = original.GetPositions().Take(count).ToList();
        velocityValues = original.GetVelocities().Take(count).ToList();
        densityValues = converted.GetVelocities().Take(count).ToList();
        // When the checkbox is on, both value lists are smoothed over depthValues, using
        // PrintMarginsInput as the smoothing width b.
        if (PrintUnitsCheck != null && PrintUnitsCheck.Checked)
        {
            double smoothingB = (double)PrintMarginsInput.Value;
            velocityValues = SmoothSeries(depthValues, velocityValues, smoothingB);
            densityValues = SmoothSeries(depthValues, densityValues, smoothingB);
        }
        GraphGrid.RowCount = 0;
        UpdateResultColumns();
        LayerGrid.Invalidate();
    }

    /// <summary>
    /// Supplies RecordGrid cells on demand. Column 0 shows the sample value, and the other column
    /// shows a quantity chosen by SoilClassCombo.
    /// </summary>
    private void OnGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        if (selectedRecord == null || e.RowIndex < 0 || e.RowIndex >= selectedRecord.Samples.Count)
        {
            return;
        }
        int index = e.RowIndex;
        if (sender != RecordGrid)
        {
            return;
        }
        if (e.ColumnIndex == 0)
        {
            e.Value = FormatValue(selectedRecord.Samples[index]);
            return;
        }
        // Choices 1 and 2 are multiplied by 100. The default divides by 9.807, the same factor the
        // import uses for the "g" unit, so it shows the value in g.
        e.Value = FormatAdaptive(SoilClassCombo.SelectedIndex switch
        {
            1 => selectedRecord.Amplitudes[index] * 100,
            2 => selectedRecord.Residuals[index] * 100,
            _ => selectedRecord.Offsets[index] / 9.807,
        });
    }

    /// <summary>
    /// Serves the result grid only for a saved record, reading the spectrum in column 0 and a
    /// DirectionCombo-chosen series in the other columns.
    /// </summary>
    private void OnSecondGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        if (selectedRecord?.IsSaved != true || e.RowIndex < 0 || e.RowIndex >= selectedRecord.Spectrum.Count)
        {
            return;
        }
        int index = e.RowIndex;
        if (e.ColumnIndex == 0)
        {
            e.Value = FormatValue(selectedRecord.Spectrum[index]);
            return;
        }
        double value = DirectionCombo.SelectedIndex switch
        {
            1 => selectedRecord.Picks[index] * 100,
            2 => selectedRecord.Errors[index] * 100,
            _ => selectedRecord.Fit[index],
        };
        e.Value = FormatAdaptive(value);
    }

    /// <summary>
    /// With profile choice 3, rows come from the shared series lists. Otherwise column 0 is the
    /// sample, column 1 one member of each pair and later columns the other member, with the same
    /// scaling as RecordGrid.
    /// </summary>
    private void OnResultGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        if (sender != LayerGrid || selectedRecord == null || e.RowIndex < 0)
        {
            return;
        }
        int fieldIndex = Math.Max(0, ProfileSelectCombo.SelectedIndex);
        int index = e.RowIndex;
        if (fieldIndex == 3)
        {
            if (index >= depthValues.Count)
            {
                return;
            }
            e.Value = e.ColumnIndex switch
            {
                0 => FormatAdaptive(depthValues[index]),
                1 => FormatAdaptive(velocityValues[index]),
                _ => FormatAdaptive(densityValues[index]),
            };
            return;
        }
        if (index >= selectedRecord.Samples.Count)
        {
            return;
        }
        if (e.ColumnIndex == 0)
        {
            e.Value = FormatValue(selectedRecord.Samples[index]);
            return;
        }
        bool converted = e.ColumnIndex == 1;
        double value = fieldIndex switch
        {
            1 => (converted ? selectedRecord.ArrivalTimes[index] : selectedRecord.Amplitudes[index]) * 100,
            2 => (converted ? selectedRecord.Velocities[index] : selectedRecord.Residuals[index]) * 100,
            _ => (converted ? selectedRecord.Readings[index] : selectedRecord.Offsets[index]) / 9.807,
        };
        e.Value = FormatAdaptive(value);
    }

    /// <summary>
    /// Formats the series lists directly with fixed format strings, and only for rows within
    /// depthValues.
    /// </summary>
    private void OnSeriesGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        int index = e.RowIndex;
        if (index < 0 || index >= depthValues.Count)
        {
            return;
        }
        e.Value = e.ColumnIndex switch
        {
            0 => depthValues[index].ToString(Resources.Messages.gd(), FormatCulture()),
            1 => velocityValues[index].ToString(Resources.Messages.BFx(), FormatCulture()),
            _ => densityValues[index].ToString(Resources.Messages.BFx(), FormatCulture()),
        };
    }

    private static string FormatValue(double value)
    {
        return value.ToString(Resources.Messages.Cw(), FormatCulture());
    }

    /// <summary>
    /// Non-finite values get a fixed text. Magnitudes below 5e-16 are treated as zero. Zero and
    /// magnitudes in [1e-9, 1e9) use one format, and everything else uses the other, so 0.25 and
    /// 3e-12 come out in different forms.
    /// </summary>
    private static string FormatAdaptive(double value)
    {
        if (!double.IsFinite(value))
        {
            return Resources.Messages.ai();
        }
        if (Math.Abs(value) < 5e-16)
        {
            value = 0;
        }
        double absolute = Math.Abs(value);
        return ((absolute == 0 || (absolute >= 1e-09 && absolute < 1000000000.0)) ? value.ToString(Resources.Messages.BDS(), FormatCulture()) : value.ToString(Resources.Messages.BFY(), FormatCulture()));
    }

    /// <summary>
    /// Rebuilds the list from scratch, so it is left empty when no record is selected.
    /// </summary>
    private void PopulateFileList()
    {
        ProfileList.Items.Clear();
        if (selectedRecord != null)
        {
            foreach (string item in selectedRecord.Labels)
            {
                ProfileList.Items.Add(item);
            }
        }
    }

    private void AddDataset(SeismicRecord site, bool loadProfileData)
    {
        // The flag stays set while the item is added and selected, so handlers can tell a
        // programmatic change. The finally block clears it even if Add throws.
        IsRecordsLoaded = true;
        try
        {
            int index = RecordCheckList.Items.Add(site, loadProfileData);
            RecordCheckList.SelectedIndex = index;
            FaultLabel.Text = Lang.Translate(records.Count.ToString());
        }
        finally
        {
            IsRecordsLoaded = false;
        }
    }

    /// <summary>
    /// Returns baseName unchanged when it is free, compared without regard to case. Otherwise it
    /// adds an increasing counter between two fixed pieces, starting at 2, and always builds from
    /// baseName so suffixes do not pile up.
    /// </summary>
    private string MakeUniqueFileName(string baseName)
    {
        string text = baseName;
        int next = 2;
        while (records.Any((SeismicRecord saved) => string.Equals(saved.Name, text, StringComparison.OrdinalIgnoreCase)))
        {
            text = $"{baseName}{Resources.Messages.cu()}{next++}{Resources.Messages.cO()}";
        }
        return text;
    }

    /// <summary>
    /// Compares each step between consecutive periods with the nominal step. If the largest
    /// relative difference is over 1%, it reports the value and the row with AppendStatus. With a
    /// nominal 0.01 s, a step of 0.0102 s is 2% off and triggers the message.
    /// </summary>
    private void CheckSampleSpacing(List<double> periods, double nominalTaSeconds)
    {
        // At least three periods and a positive nominal step are needed. Steps that are not finite
        // are ignored.
        if (periods.Count < 3 || !(nominalTaSeconds > 0))
        {
            return;
        }
        double maxRelativeError = 0;
        int worstIndex = -1;
        for (int index = 1; index < periods.Count; index++)
        {
            double delta = periods[index] - periods[index - 1];
            if (!double.IsFinite(delta))
            {
                continue;
            }
            double relativeError = Math.Abs(delta - nominalTaSeconds) / nominalTaSeconds;
            if (relativeError > maxRelativeError)
            {
                maxRelativeError = relativeError;
                worstIndex = index;
            }
        }
        if (!(maxRelativeError <= 0.010))
        {
            AppendStatus($"Girdi tarama aralığı ({nominalTaSeconds.ToString("0.######", FormatCulture())} s), dosyadaki Ta+/Ta- değerlerinden %{(maxRelativeError * 100).ToString("0.##", FormatCulture())} farklı. En sapan satır: {worstIndex}. Yanlış Ta değeri d / L hesabına taşınır.");
        }
    }

    /// <summary>
    /// Its result is taken as the time step of time-column imports and must be positive to be
    /// accepted.
    /// </summary>
    private static double ComputeStatistic(List<double> periods)
    {
        return ResponseSpectra.MedianPositiveStep(periods);
    }

    private static string GetModeLabel2(int mode)
    {
        return mode switch
        {
            1 => Resources.Messages.BfC(),
            0 => Resources.Messages.Bfc(),
            _ => Resources.Messages.Bfb(),
        };
    }

    private void ShowError(string message)
    {
        MessageDialogs.ShowMessage(this, Lang.Translate(message), Lang.Translate(Resources.Messages.BfD()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Reads a scan file into a record. It returns either the record with an empty reason, or null
    /// with a reason, and any exception is turned into its message rather than thrown.
    /// </summary>
    private static (SeismicRecord? site, string reason) ParseImportFile(string path, ScalingImportDefinition request)
    {
        try
        {
            if (!File.Exists(path))
            {
                return (null, "Tarama dosyası bulunamadı.");
            }
            int importMode = request.ImportModeIndex;
            // Mode 3 asks the file itself for its layout. A header that can be parsed then
            // overrides the first line and the step, and forces layout 2.
            int layout = ((importMode == 3) ? ReadProfileClass(path) : importMode);
            int skipLines = request.SkipLines;
            // lastLine is an exclusive line index. Automatic mode reads to the end of the file.
            int lastLine = (request.LastLineAutomatic ? int.MaxValue : request.LastLine);
            // The requested columns count from 1 and are turned into 0-based indexes here.
            int timeColumn = request.TimeColumn - 1;
            int valueColumn = request.AccelerationColumn - 1;
            double timeStep = request.TimeStep;
            double multiplier = request.Multiplier;
            string accelerationUnit = request.AccelerationUnit;
            string[] lines = File.ReadAllLines(path);
            int firstLine = Math.Clamp(skipLines, 0, lines.Length);
            if (importMode == 3 && TryParseHeader(lines, out int headerLines, out double headerStep, out _))
            {
                firstLine = headerLines;
                timeStep = headerStep;
                layout = 2;
            }
            CombinationKey parser = DetectFormat(lines, firstLine, CombinationKey.Default);
            List<double> times = new List<double>();
            List<double> values = new List<double>();
            for (int lineIndex = firstLine; lineIndex < lines.Length && lineIndex < lastLine; lineIndex++)
            {
                List<double> numbers = ParseValues(lines[lineIndex], parser);
                if (numbers.Count == 0)
                {
                    continue;
                }
                // Layout 0 takes the first number on each line and layout 1 a time/value pair. Any
                // other layout adds every number on the line in order, so 4 lines of 3 numbers
                // give 12 samples.
                if (layout == 0)
                {
                    values.Add(numbers[0] * multiplier);
                }
                else if (layout == 1)
                {
                    // Rows missing either column are skipped entirely, so times and values stay
                    // aligned.
                    if (timeColumn < numbers.Count && valueColumn < numbers.Count)
                    {
                        times.Add(numbers[timeColumn]);
                        values.Add(numbers[valueColumn] * multiplier);
                    }
                }
                else
                {
                    foreach (double number in numbers)
                    {
                        values.Add(number * multiplier);
                    }
                }
            }
            if (values.Count < 2)
            {
                return (null, "Dosyada yeterli veri yok.");
            }
            // Without a time column, times are made as index × step, so the step must be positive.
            // A step of 0.01 gives 0, 0.01, 0.02 and so on.
            if (layout != 1)
            {
                if (timeStep <= 0.0)
                {
                    return (null, "Tarama periyodu/zaman adımı 0'dan büyük olmalı.");
                }
                times.Clear();
                for (int sample = 0; sample < values.Count; sample++)
                {
                    times.Add(sample * timeStep);
                }
            }
            else
            {
                if (times.Count != values.Count || times.Count < 2)
                {
                    return (null, "Zaman ve değer sütun sayısı eşleşmiyor.");
                }
                timeStep = ComputeStatistic(times);
                if (timeStep <= 0.0)
                {
                    return (null, "Okunan zaman sütunu artan periyot olarak çözülemedi.");
                }
            }
            // The unit is converted to m/s²: g by 9.807, cm/sn² by 0.01, mm/s² by 0.001, and any
            // other unit is left as read.
            double unitFactor = (accelerationUnit == "g") ? 9.807 : (accelerationUnit == "cm/sn²") ? 0.01 : (accelerationUnit == "mm/s²") ? 0.001 : 1;
            for (int sample = 0; sample < values.Count; sample++)
            {
                values[sample] *= unitFactor;
            }
            SeismicRecord record = new SeismicRecord();
            record.Name = Path.GetFileNameWithoutExtension(path);
            record.Code = path;
            record.Depth = timeStep;
            record.Remark = accelerationUnit;
            // Readings and Offsets get separate copies of the values, so changing one series does
            // not alter the other.
            record.Samples = times;
            record.Readings = new List<double>(values);
            record.Offsets = new List<double>(values);
            return (record, string.Empty);
        }
        catch (Exception ex)
        {
            return (null, ex.Message);
        }
    }

    /// <summary>
    /// Uses the same suffix scheme as MakeUniqueFileName, but checks names against groundMotions.
    /// </summary>
    private string MakeUniqueDatasetName(string baseName)
    {
        string name = baseName;
        int next = 2;
        while (groundMotions.Any((SeismicRecord saved) => string.Equals(saved.Name, name, StringComparison.OrdinalIgnoreCase)))
        {
            name = baseName + Resources.Messages.cu() + next++ + Resources.Messages.cO();
        }
        return name;
    }

    private void OnDatasetListSelectionChanged(object sender, EventArgs e)
    {
        // PendingMode becomes null if the selected item is not a record.
        PendingMode = ReportSectionList.SelectedItem as SeismicRecord;
        RefreshResultsView();
    }

    /// <summary>
    /// ItemCheck fires before the new check state is applied, so the refresh is queued with
    /// BeginInvoke to see the updated state. BeginInvoke needs a window handle, hence the guard.
    /// </summary>
    private void OnDatasetItemChecked(object sender, ItemCheckEventArgs e)
    {
        if (base.IsHandleCreated)
        {
            BeginInvoke(new Action(RefreshResultsView));
        }
    }

    private void OnCheckAllClicked(object sender, EventArgs e)
    {
        // Each SetItemChecked call raises ItemCheck, which queues more refreshes in addition to
        // the direct one below.
        for (int index = 0; index < ReportSectionList.Items.Count; index++)
        {
            ReportSectionList.SetItemChecked(index, value: true);
        }
        RefreshResultsView();
    }

    private void OnRemoveDatasetClicked(object sender, EventArgs e)
    {
        if (!(ReportSectionList.SelectedItem is SeismicRecord item))
        {
            return;
        }
        // The index is taken before removal, so the neighbouring item can be selected. The clamp
        // moves it to the new last item when the last entry was removed.
        int selectedIndex = ReportSectionList.SelectedIndex;
        groundMotions.Remove(item);
        ReportSectionList.Items.Remove(item);
        // Pairs, caches and results are cleared because they may have been computed from the
        // removed record.
        ClearPairs();
        ClearAllCaches();
        ResetResults();
        PendingMode = groundMotions.FirstOrDefault();
        if (ReportSectionList.Items.Count > 0)
        {
            ReportSectionList.SelectedIndex = Math.Clamp(selectedIndex, 0, ReportSectionList.Items.Count - 1);
        }
        ProgressLabel.Text = Lang.Translate("Yüklü tarama dosyası: " + groundMotions.Count + " adet");
        RefreshResultsView();
    }

    /// <summary>
    /// Empties the dataset list and the list box together and clears all derived state, so nothing
    /// refers to a removed record.
    /// </summary>
    private void OnClearDatasetsClicked(object sender, EventArgs e)
    {
        groundMotions.Clear();
        ReportSectionList.Items.Clear();
        ClearPairs();
        ClearAllCaches();
        ResetResults();
        PendingMode = null;
        ProgressLabel.Text = Lang.Translate("Yüklü tarama dosyası bulunmuyor");
        RefreshResultsView();
    }
}
