/*
 * Runs MainForm's slow computations off the UI thread and writes their results back into
 * SeismicRecord objects. Small helper classes each hold one captured value, such as a scale
 * factor, a baseline, an index or a target record, and expose instance methods used as delegates
 * in queries and event handlers. Each async method starts its work with Task.Run, resumes on the
 * UI thread, stores the result on the record and repaints the affected panels. Each one first
 * checks a marker so that it does not start duplicate work: the knownNames set, the grid and
 * legend flags on the record's data, or the record's per-mode Flags entry. RunLoadDataAsync
 * chooses which of the two site-data builders to run.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class ModelMatcher
    {
        /// <summary>
        /// Compares candidate.First with Record4 using ==, so the match depends on how
        /// SeismicRecord equality behaves.
        /// </summary>
        internal bool Matches(AnalysisResult2 candidate) => candidate.First == Record4;
    }

    /// <summary>
    /// Pairs a series selector with a scale factor. ScaleAbsolute returns the magnitude of the
    /// scaled value, so -0.4 with a factor of 2.5 gives 1.0.
    /// </summary>
    private sealed class ScaleContext3
    {
        public Func<SeismicRecord, List<double>> SeriesSelector;

        public double ScaleFactor;
        public ScaleContext3()
        {
        }
        internal IEnumerable<double> SelectSeries(SeismicRecord record)
        {
            return SeriesSelector.Invoke(record);
        }

        internal double ScaleAbsolute(double value)
        {
            return Math.Abs(value * ScaleFactor);
        }
    }

    private sealed class ContextMenuBinding
    {
        public MainForm Owner;
        public ToolStripMenuItem MenuItem;

        public Panel[] Panels;
        public ContextMenuBinding()
        {
        }
        /// <summary>
        /// Copies the menu item's check state into Owner.IsInitialized, then repaints every panel.
        /// Null entries in Panels are skipped, but the array itself must be set.
        /// </summary>
        internal void OnCheckedChanged(object sender, EventArgs e)
        {
            Owner.IsInitialized = MenuItem.Checked;
            Panel[] array = Panels;
            foreach (Panel panel in array)
            {
                panel?.Invalidate();
            }
        }
    }

    private sealed class LabelWidthMeasurer
    {
        public Graphics Canvas;

        public Font LabelFont;
        public LabelWidthMeasurer()
        {
        }
        /// <summary>
        /// Adds a fixed 28 units to the width of the translated label, measured with LabelFont on
        /// Canvas. A label measuring 60 therefore gives 88.
        /// </summary>
        internal float MeasureEntry((Color Color, string Label) entry)
        {
            return 28f + Canvas.MeasureString(Lang.Translate(entry.Label), LabelFont).Width;
        }
    }

    private sealed class BaselineShifter
    {
        public double Baseline;

        public int SkipCount;
        public BaselineShifter()
        {
        }
        /// <summary>
        /// When Baseline is 1e-9 or less, including zero and negative values, the same record
        /// instance is returned and SkipCount is not applied. Otherwise a new record drops the
        /// first SkipCount items of Samples, Readings, ArrivalTimes and Velocities. Example:
        /// Samples [1.0, 1.2, 1.5] with SkipCount 1 and Baseline 1.0 gives [0.2, 0.5].
        /// </summary>
        internal SeismicRecord CloneWithOffset(SeismicRecord record)
        {
            if (!(Baseline <= 1E-09))
            {
                SeismicRecord copy = new SeismicRecord();
                copy.Name = record.Name;
                copy.Depth = record.Depth;
                copy.HighlightColor = record.HighlightColor;
                copy.Samples = record.Samples.Skip(SkipCount).Select(SubtractBaseline).ToList();
                copy.Readings = record.Readings.Skip(SkipCount).ToList();
                // Offsets, Amplitudes and Residuals are assigned by reference and keep their full
                // length, so the copy shares these lists with the source record.
                copy.Offsets = record.Offsets;
                copy.ArrivalTimes = record.ArrivalTimes.Skip(SkipCount).ToList();
                copy.Velocities = record.Velocities.Skip(SkipCount).ToList();
                copy.Amplitudes = record.Amplitudes;
                copy.Residuals = record.Residuals;
                return copy;
            }
            return record;
        }

        internal double SubtractBaseline(double value)
        {
            return value - Baseline;
        }
    }

    private sealed class AverageContext2
    {
        public int ExpectedCount;

        public Func<AnalysisResult2, bool> CountPredicate;
        public AverageContext2()
        {
        }

        /// <summary>
        /// Returns true only when Samples and Amplitudes both hold exactly ExpectedCount entries.
        /// </summary>
        internal bool MatchesCounts(AnalysisResult2 result)
        {
            return result.Samples.Count == ExpectedCount && result.Amplitudes.Count == ExpectedCount;
        }
    }

    private sealed class IndexValueSelector
    {
        public int Index;
        public IndexValueSelector()
        {
        }
        internal double SelectValue(AnalysisResult2 result)
        {
            // Reads through the List indexer, so an Index outside the Amplitudes range throws
            // ArgumentOutOfRangeException.
            return result.Amplitudes[Index];
        }
    }

    private sealed class SafeIndexReader
    {
        public int Position;
        public SafeIndexReader()
        {
        }
        /// <summary>
        /// Positions at or past the end yield 0.0 instead of throwing; for example, Position 3 on a
        /// three-element list returns 0.0.
        /// </summary>
        internal double ReadOrZero(List<double> values)
        {
            if (Position >= values.Count)
            {
                return 0.0;
            }
            return values[Position];
        }
    }

    private sealed class ExportContext
    {
        public ReportProgressForm Form;
        public ExportContext()
        {
        }
        /// <summary>
        /// Pushes the progress to the form first, and DurdurulduysaAt runs after it on every
        /// report.
        /// </summary>
        internal void Report(int percent, string message)
        {
            Form.SetProgress(percent, message);
            Form.DurdurulduysaAt();
        }
    }

    private sealed class ModelRefMatcher
    {
        public SeismicRecord Target;
        public ModelRefMatcher()
        {
        }
        internal bool Matches(AnalysisResult2 result) => result.First == Target;
    }

    private sealed class LabeledSeriesScaler
    {
        public Func<SeismicRecord, List<double>> SeriesSelector;

        public double ScaleFactor;
        public LabeledSeriesScaler()
        {
        }
        /// <summary>
        /// Only the Project part of the tuple reaches SeriesSelector; the color and display name
        /// are ignored.
        /// </summary>
        internal IEnumerable<double> SelectLabeledSeries((SeismicRecord Project, Color Color, string DisplayName) x)
        {
            return SeriesSelector.Invoke(x.Project);
        }

        internal double ScaleAbsolute(double value)
        {
            return Math.Abs(value * ScaleFactor);
        }
    }

    private sealed class FileNameSanitizer
    {
        public char[] ForbiddenChars;
        public FileNameSanitizer()
        {
        }
        /// <summary>
        /// Replaces any character found in ForbiddenChars with '_'. Applied per character, with ':'
        /// forbidden, "a:b" becomes "a_b".
        /// </summary>
        internal char Sanitize(char c)
        {
            if (!ForbiddenChars.Contains(c))
            {
                return c;
            }
            return '_';
        }
    }

    /// <summary>
    /// async void, so callers cannot await it. Its effect appears only through the record's
    /// Spectrum and Fit and the refresh at the end.
    /// </summary>
    private async void UpdateRecordSpectraInBackground(SeismicRecord record)
    {
        DeferredComputation job = new DeferredComputation();
        job.Profile = record;
        string key = job.Profile.Name;
        // A null name maps to the empty string, so all unnamed records share one key.
        if (key == null)
        {
            key = string.Empty;
        }
        // knownNames.Add returns false when the key is already present, so a second call for a
        // name that is still being processed returns at once. Records sharing a name also block
        // each other.
        if (!knownNames.Add(key))
        {
            return;
        }
        bool succeeded = false;
        try
        {
            try
            {
                // Hidden records are marked for recomputation, and records without the standard
                // grid are marked for resampling.
                job.ShouldRecompute = !job.Profile.IsVisible;
                job.ShouldResample = !HasStandardGrid(job.Profile);
                job.SampledPoints = null;
                job.ResampledValues = null;
                await Task.Run(job.Run).ConfigureAwait(continueOnCapturedContext: true);
                // Spectrum and Fit are replaced only when the job produced both outputs; otherwise
                // the record keeps its old values.
                if (job.SampledPoints != null && job.ResampledValues != null)
                {
                    job.Profile.Spectrum = job.SampledPoints;
                    job.Profile.Fit = job.ResampledValues;
                }
                succeeded = true;
            }
            catch
            {
            }
        }
        finally
        {
            // The key is released in finally so that the name can be processed again, even after
            // an exception.
            knownNames.Remove(key);
        }
        // The view is refreshed only after success, on a live form, and only if this record is
        // still the selected one.
        if (!succeeded || IsDisposed || GetSelectedRecord2() != job.Profile)
        {
            return;
        }
        RefreshStatisticsGrid();
        InvalidateAllControls();
    }

    private async Task ProcessSiteAsync(SeismicRecord record)
    {
        MultiListBuilder builder = new MultiListBuilder();
        // A set grid or legend flag means the right-side data is either already built or still
        // being built, so only the view is refreshed.
        if (record.RightData.GetShowGrid() || record.RightData.GetShowLegend())
        {
            RefreshView();
            return;
        }
        // The legend flag marks the build as in progress until the result replaces RightData.
        record.RightData.SetShowLegend(true);
        statusLabel.Text = Lang.Translate(record.Name + Resources.Messages.bDV());
        RefreshView();
        builder.Frequencies2 = record.Offsets.ToList();
        builder.Amplitudes = record.Amplitudes.Select(DelegateCache.Instance.MapRightAmplitude).ToList();
        builder.Phases = record.Residuals.Select(DelegateCache.Instance.MapRightResidual).ToList();
        builder.Gain = record.Depth;
        // An empty Samples list gives a Scale of 0.0 instead of throwing.
        builder.Scale = ((record.Samples.Count > 0) ? record.Samples[0] : 0.0);
        try
        {
            AnalysisResult result = await Task.Run(builder.BuildFromLists);
            result.SetFooter(record.Name);
            // Grid on and legend off marks a finished result, so later calls take the early return
            // above.
            result.SetShowGrid(true);
            result.SetShowLegend(false);
            record.RightData = result;
            RefreshView();
            RedrawPlots();
            SpectrumToolPanel.Invalidate();
            SpectrumStatusPanel.Invalidate();
            statusLabel.Text = Lang.Translate(Resources.Messages.YH());
        }
        catch (Exception ex)
        {
            // On failure RightData becomes a fresh AnalysisResult. The scale labels turn red, and
            // the log records the record name with the exception message.
            record.RightData = new AnalysisResult();
            ScaleFactorLabel.Text = Lang.Translate(Resources.Messages.MD());
            ScaleFactorLabel.ForeColor = Color.Firebrick;
            ScaleUnitLabel.Text = Lang.Translate(Resources.Messages.aAB());
            ScaleUnitLabel.ForeColor = Color.Firebrick;
            statusLabel.Text = Lang.Translate(Resources.Messages.aIZ());
            AppendStatus(Resources.Messages.bDv() + record.Name + Resources.Messages.BcI() + ex.Message);
        }
    }

    private async Task GetPlotArea(SeismicRecord record)
    {
        ExtendedAnalysisRequest request = new ExtendedAnalysisRequest();
        // Follows the same in-progress and finished pattern as ProcessSiteAsync, but for LeftData.
        // It builds from the amplitudes alone, with Start taken from Depth and End from the first
        // sample.
        if (record.LeftData.GetShowGrid() || record.LeftData.GetShowLegend())
        {
            RefreshView();
            return;
        }
        record.LeftData.SetShowLegend(true);
        statusLabel.Text = Lang.Translate(record.Name + Resources.Messages.bDW());
        RefreshView();
        request.Values2 = record.Amplitudes.Select(DelegateCache.Instance.MapLeftAmplitude).ToList();
        request.Start = record.Depth;
        request.End = ((record.Samples.Count > 0) ? record.Samples[0] : 0.0);
        try
        {
            AnalysisResult result = await Task.Run(request.BuildFromList);
            result.SetFooter(record.Name);
            result.SetShowGrid(true);
            result.SetShowLegend(false);
            record.LeftData = result;
            RefreshView();
            RedrawPlots();
            SpectrumToolPanel.Invalidate();
            SpectrumStatusPanel.Invalidate();
            statusLabel.Text = Lang.Translate(Resources.Messages.YH());
        }
        catch (Exception ex)
        {
            // On failure LeftData becomes a fresh AnalysisResult, and the labels and log report
            // the error the same way as for the right side.
            record.LeftData = new AnalysisResult();
            ScaleFactorLabel.Text = Lang.Translate(Resources.Messages.MD());
            ScaleFactorLabel.ForeColor = Color.Firebrick;
            ScaleUnitLabel.Text = Lang.Translate(Resources.Messages.@or());
            ScaleUnitLabel.ForeColor = Color.Firebrick;
            statusLabel.Text = Lang.Translate(Resources.Messages.aIZ());
            AppendStatus(Resources.Messages.bDw() + record.Name + Resources.Messages.BcI() + ex.Message);
        }
    }

    private async Task RunLoadDataAsync()
    {
        SeismicRecord record = GetComparisonRecord();
        if (record == null)
        {
            return;
        }
        // UsesPrimarySource selects whether the right-side (ProcessSiteAsync) or left-side
        // (GetPlotArea) data is built for the comparison record.
        if (UsesPrimarySource())
        {
            await ProcessSiteAsync(record);
        }
        else
        {
            await GetPlotArea(record);
        }
    }

    private async Task RunAnalysisAsync(SeismicRecord record)
    {
        ComputationContext context = new ComputationContext();
        context.Record3 = record;
        // The mode index comes from UnitCombo clamped to the range 0 to 2, so -1 becomes 0 and 5
        // becomes 2.
        context.SegmentCount = Math.Clamp(UnitCombo.SelectedIndex, 0, 2);
        // An enabled layer for this mode already holds a result, which is applied without
        // recomputing.
        if (context.Record3.Layers[context.SegmentCount].IsEnabled)
        {
            ApplyStoredResult(context.Record3, context.SegmentCount);
            return;
        }
        // A set flag means an analysis for this mode is already running on this record.
        if (context.Record3.Flags[context.SegmentCount])
        {
            return;
        }
        // Count serves as a version stamp. If it changes while the split runs, the result is
        // discarded at the check below.
        int startVersion = context.Record3.Count;
        context.Record3.Flags[context.SegmentCount] = true;
        statusLabel.Text = Lang.Translate(context.Record3.Name + Resources.Messages.Bx() + GetModeLabel(context.SegmentCount) + Resources.Messages.bDX());
        Stopwatch timer = Stopwatch.StartNew();
        try
        {
            try
            {
                context.Interval = maxDepthStep;
                (List<double> depths, List<double> xData, List<double> yData, List<double> auxData) tuple = await Task.Run(context.SplitSeries);
                if (context.Record3.Count != startVersion)
                {
                    return;
                }
                StoreResponseResult(context.Record3, context.SegmentCount, tuple);
                // The flag records whether the user still has the same mode selected; the UI is
                // updated only in that case, although the result is always stored.
                bool flag = Math.Clamp(UnitCombo.SelectedIndex, 0, 2) == context.SegmentCount;
                if (flag)
                {
                    ApplyStoredResult(context.Record3, context.SegmentCount);
                }
                if (flag)
                {
                    ComputeSiteResponse(context.Record3);
                }
                if (selectedRecord == context.Record3 & flag)
                {
                    UpdateSecondGridColumns();
                    ResultGrid.Invalidate();
                    RebuildParameterGrids();
                    if (mainTabs.SelectedTab == ReportTab)
                    {
                        ResizeChartBuffers();
                        TableHostPanel.Invalidate();
                        GraphHostPanel.Invalidate();
                        SummaryHostPanel.Invalidate();
                    }
                }
                if (mainTabs.SelectedTab == RecordTab & flag)
                {
                    RedrawAccelerationPanel();
                    RightPanel.Invalidate();
                }
                timer.Stop();
                // Elapsed time is logged only for mode 2.
                if (context.SegmentCount == 2)
                {
                    AppendStatus(Resources.Messages.bDx() + context.Record3.Name + Resources.Messages.Fn() + timer.Elapsed.TotalSeconds.ToString(Resources.Messages.Cw()) + Resources.Messages.bDY());
                }
                ReportLowFrequencyWarning(context.Record3, context.SegmentCount);
                statusLabel.Text = Lang.Translate(Resources.Messages.YH());
            }
            catch (Exception ex)
            {
                statusLabel.Text = Lang.Translate(Resources.Messages.aLV());
                AppendStatus(Resources.Messages.bDy() + context.Record3.Name + Resources.Messages.Fn() + GetModeLabel(context.SegmentCount) + Resources.Messages.BcI() + ex.Message);
            }
        }
        finally
        {
            // The running flag is cleared in finally, so this mode can be analysed again even
            // after an exception or a discarded result.
            context.Record3.Flags[context.SegmentCount] = false;
        }
    }
}
