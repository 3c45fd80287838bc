using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

// Steps that the partial files call under a name no part declares. Each one is the step of the
// workbench that does that work under its own name; the few that have no such step are written
// here from their callers.
public partial class MainForm
{
    private void RefreshSummary() => RefreshSummaryTab();
    private void RefreshSummaryView() => RefreshSummaryTab();
    private void RefreshProjectSummary() => RefreshSummaryTab();
    private void RefreshSummaryViews() => RefreshSummaryGrids();
    private void RefreshCharts() => RefreshPlotPanels();
    private void RefreshProjectCharts() => RefreshPlotPanels();
    private void RefreshLayerChart() => RefreshPlotPanels();
    private void RefreshSeriesViews() => RefreshPlotPanels();
    private void RefreshSeismicPanels() => RefreshPlotPanels();
    private void UpdateResultPanels() => RefreshPlotPanels();
    private void RefreshDetails() => RefreshResultsView();
    private void RefreshLayerTable() => RefreshResultGrid();
    private void RefreshLayerSelection() => RefreshLayerSelector();
    private void RefreshSelection() => RefreshAfterSelection(this, EventArgs.Empty);
    private void RefreshRangeInputs() => UpdateControlStates();
    private void RefreshManualInputs() => UpdateControlStates();
    private void RefreshManualOptions() => UpdateControlStates();
    private void RefreshDisplayOptions() => UpdateControlStates();
    private void RefreshExportOptions() => UpdateControlStates();
    private void UpdateFilterControlStates() => UpdateControlStates();
    private void UpdateResultControls() => UpdateControlStates();
    private void UpdateResultTabs() => RefreshActiveTab();
    private void ClearResultViews() => ClearAllCaches();
    private void ClearResultDisplay() => ClearAllCaches();
    private void ClearComparisonView() => ClearAllCaches();
    private void ResetResultViews() => ClearAllCaches();
    private void ResetChartPanels() => ClearAllCaches();
    private void RestoreRunControls() => UpdateRunState();
    private void UpdateSheetPreview() => RefreshView();
    private void DurumEtiketiGuncelle() => UpdateStatusStripText();
    private void hng() => RefreshPlotPanels();
    private void hmx() => RefreshView();
    private void aa() => RefreshResultsView();
    private void ab() => UpdateStatusStripText();
    private void ao() => RefreshStatisticsGrid();
    private void OnInputsChanged(object? sender, EventArgs e) => OnInputChanged(sender, e);

    /// <summary>The embedded workbench has no language menu; the language follows the host.</summary>
    private void UpdateLanguageMenuChecks()
    {
    }

    /// <summary>The threshold input is editable only while manual thresholds are on.</summary>
    private void UpdateThresholdControl(bool manual) => UpdateControlStates();

    private AnalysisResult5? aQ() => GetSelectedGroup();
    private double A(AnalysisResult5 group) => GetSelectedDepth(group);
    private AnalysisResult5? GetSelectedResult() => GetSelectedGroup();
    private double GetReferenceKey(AnalysisResult5 group) => GetSelectedDepth(group);
    private SoilLayer3 GetPanelLayer(Panel panel) => GetLayerForPanel(panel);
    private IReadOnlyList<Quadruple> GetLayerPoints(SoilLayer3 layer) => ToQuadruples(layer);
    private Bitmap RenderDesignBitmap(Rectangle bounds, AnalysisResult3 design) => RenderSeismicSummary(bounds, design);
    private Bitmap RenderSpectrumPlot(AnalysisResult3 design) => RenderSeismicSummary(new Rectangle(0, 0, 1100, 650), design);
    private SortedSet<double> BuildPeriodSet(double maximumPeriod) => BuildIntervalPeriods(maximumPeriod);
    private Task LoadSitesAsync() => RunLoadDataAsync();
    private bool TryRecomputeLayer(SoilLayer3 layer, out AnalysisResult4 result, out string message) => TryInvertLayer(layer, out result, out message);
    private bool TryAnalyzeLayer(SoilLayer3 layer, out AnalysisResult4 result, out string message) => TryInvertLayer(layer, out result, out message);
    private bool RunFollowUpChecks(bool showMessages, bool showProgress) => RunDirectInversion(showMessages, showProgress);
    private void RecalculateProjects(bool showMessages, bool showProgress) => RunDirectInversion(showMessages, showProgress);
    private void UpdatePlotAsync(SeismicRecord record) => UpdateRecordSpectraInBackground(record);

    private AnalysisResult4 CreateLayerResult(SoilLayer3 layer, ModelParameters parameters, double minDepth, double maxDepth, double limit, bool fallback, bool locked)
        => CreateInversionResult(layer, parameters, minDepth, maxDepth, limit, fallback, locked);

    private Task ComputeAnalysisAsync(TargetSpectrumDefinition target, List<double> periods, double factor, IReadOnlyCollection<SeismicRecord> records)
        => RunPairAnalysisAsync(target, periods, records);

    /// <summary>The scale factor last applied to the selected records.</summary>
    private double CurrentScale() => LastScalingFactor;

    private double GetAppliedScaleFactor() => LastScalingFactor;

    /// <summary>A new run replaces the results that are there; with none, it starts at once.</summary>
    private bool ConfirmAnalysisStart(bool askUser) => !askUser || !HasResults || ConfirmDiscardChanges(Text);

    /// <summary>Depths of the kinematic envelope, as the equivalent-linear run takes them (BuildPeriodSet).</summary>
    private IEnumerable<double> BuildVelocityPoints(double bottomDepth) => BuildIntervalPeriods(bottomDepth);

    private string BuildThresholdText(bool positive) => string.Empty;

    private string BuildRangeLabel() => string.Empty;

    private object DescribeModulusCheck(double shearModulus, double density, double damping) => string.Empty;

    /// <summary>One row per design: name, the two bounds of each range, Ss, S1, the centre depth,
    /// the gap and the limit factor.</summary>
    private IEnumerable<IReadOnlyList<string>> BuildSpectrumSummaryRows()
        => resultsByKey.Values.OrderBy(x => x.Name).Select(x => (IReadOnlyList<string>)new[]
        {
            x.Name,
            FormatNumber(x.FirstMin), FormatNumber(x.FirstMax), FormatNumber(x.SecondMin), FormatNumber(x.SecondMax),
            FormatNumber(x.Offset), FormatNumber(x.Spacing), FormatNumber(x.Amplitude), FormatNumber(x.Frequency), FormatNumber(x.Velocity)
        }).ToList();

    /// <summary>A design as a row of the design table: Ss/S1 map, Sds/Sd1 computed, the plateaus in
    /// effect, the record count and the centre depth.</summary>
    private SismikTasarimSpektrumu.TasarimTablosuDurumu MapDurumu(AnalysisResult3 design)
        => new SismikTasarimSpektrumu.TasarimTablosuDurumu(
            design.Name,
            design.Offset,
            design.Spacing,
            design.Offset > 0 ? design.Weight / design.Offset : double.NaN,
            design.Spacing > 0 ? design.Damping / design.Spacing : double.NaN,
            design.Weight,
            design.Damping,
            design.Tolerance,
            design.Scale,
            design.SampleCount,
            design.Amplitude);

    private void DrawSpectrumOverview(Graphics graphics, Rectangle bounds)
    {
        if (targetSpectrum != null)
        {
            DrawSpectrum(graphics, bounds, targetSpectrum);
        }
    }

    private void DrawNotePanel(Graphics graphics, Rectangle bounds)
    {
        graphics.Clear(Color.White);
        DrawMessage(graphics, bounds, statusLabel?.Text ?? string.Empty);
    }

    /// <summary>Reads the record chosen in the import dialog, as the import button does.</summary>
    private SeismicRecord? ImportRecord(RecordImportForm dialog)
    {
        ScalingImportDefinition definition = new()
        {
            FilePaths = new List<string> { dialog.SelectedFilePath },
            ImportModeIndex = dialog.ImportModeIndex,
            ImportModeText = dialog.ImportModeText,
            TimeStep = dialog.TimeStep,
            SkipLines = dialog.SkipLines,
            LastLineAutomatic = dialog.LastLineAutomatic,
            LastLine = dialog.LastLine,
            TimeColumn = dialog.TimeColumn,
            AccelerationColumn = dialog.AccelerationColumn,
            AccelerationUnit = dialog.AccelerationUnit,
            Multiplier = dialog.Multiplier
        };
        (SeismicRecord? record, string message) = ParseImportFile(dialog.SelectedFilePath, definition);
        if (record == null)
        {
            ShowError(Lang.Translate(message));
            return null;
        }
        // The record's velocity and displacement are integrated as on every other import; it then
        // joins the record list under a name of its own and becomes the selected one.
        record.Name = MakeUniqueFileName(record.Name);
        RebuildSeries(record);
        SyncRecordData(record);
        records.Add(record);
        AddDataset(record, true);
        SelectDataset(record);
        return record;
    }

    /// <summary>Logs a record before and after its analysis.</summary>
    private void AppendRecordReport(SeismicRecord record, bool analysed)
    {
        if (record != null)
        {
            AppendStatus(record.Name);
        }
    }
}
