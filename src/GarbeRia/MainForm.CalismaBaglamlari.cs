/*
 * Nested helper classes of MainForm. Each one keeps the few values that a callback, predicate or
 * selector needs, and then either works on them directly or forwards them to one MainForm method.
 * RunContext.Subdivide is the largest piece: it solves a time interval, compares column tops
 * before and after, and when the change or the solve is not acceptable it restores the saved state
 * and recurses on the two halves. FftContext.ComputePeaks builds each period's displacement,
 * velocity and acceleration peaks from a frequency-domain response plus a free-vibration
 * correction. The other classes handle chart coordinate mapping, dialog cell editing, tolerance
 * matching and forwarding workers.
 */
using Dialogs;
using QuadeLin.Cizim;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class RunContext
    {
        /// <summary>
        /// Solves the interval from cb to cc at recursion depth cd, with cg as the maximum depth.
        /// cf turns on the column-change check and ch is the step used at depth 0. Velocities,
        /// Displacements and Accelerations are passed by ref and change in place, so an interval
        /// that is rejected must put back the copies taken at entry before each half runs. At most
        /// 2^cg leaf intervals come from one call made at depth 0.
        /// </summary>
        internal void Subdivide(int ca, double cb, double cc, int cd, Accumulator ce, bool cf, int cg, double ch)
        {
            // At depth 0 with a finite ch, ch is used as given; otherwise the step is the interval
            // length times Profile.Depth. Example: cb=0, cc=1, Depth=0.01 and cd=1 give 0.01, and
            // the half from 0 to 0.5 gives 0.005.
            double ci = ((cd != 0 || !double.IsFinite(ch)) ? ((cc - cb) * Profile.Depth) : ch);
            // Copies taken before the solver runs, so that a rejected attempt can start each half
            // from the same state.
            double[] cj = (double[])Velocities.Clone();
            double[] ck = (double[])Displacements.Clone();
            double[] cl = (double[])Accelerations.Clone();
            // Column tops before the step, compared later with the solver's modes to measure how
            // far each column moved.
            double[] cm = (from hw in Sections
                           select hw.Top).ToArray();
            (double, double) tuple = Integrator.Evaluate(ca, cc);
            double item = tuple.Item1;
            double item2 = tuple.Item2;
            int area;
            double totalMass;
            double effectiveMassRatio;
            double minShear;
            LayerResult[] modes;
            // The Detailed mode uses SolveProfile with frequencies and damping; every other mode
            // uses SolveTimeHistory. flag is false when the chosen solver reports failure.
            bool flag = ((Options.GetOptions() == AnalysisMode2.Detailed) ? Owner.SolveProfile(ci, item, item2, Options, BaseMatrix, Solution, Correction, ref Velocities, ref Displacements, ref Accelerations, Sections, Frequencies, Damping, out area, out totalMass, out effectiveMassRatio, out minShear, out modes) : Owner.SolveTimeHistory(ci, item, item2, Options, BaseMatrix, Solution, Correction, ref Velocities, ref Displacements, ref Accelerations, Sections, out area, out totalMass, out effectiveMassRatio, out minShear, out modes, null, null));
            double num = 0.0;
            // Records the largest top change, times 100, over the first ColumnCount columns.
            // Example: a top that moves from 2.000 to 2.003 gives 0.3.
            for (int i = 0; i < ColumnCount; i++)
            {
                double num2 = modes[i].Profile.Top;
                num = Math.Max(num, Math.Abs(num2 - cm[i]) * 100.0);
            }
            // Only counts as too large when cf is set. The extra 1E-12 keeps a change exactly at
            // the tolerance from forcing a split because of rounding.
            bool num3 = cf && num > Options.GetTolerance() + 1E-12;
            // A split happens only while depth remains; once cd reaches cg, the step is accepted
            // even when it failed or moved too far.
            if ((num3 || !flag) && cd < cg)
            {
                Velocities = cj;
                Displacements = ck;
                Accelerations = cl;
                // Flags the accumulator and counts the split in the shared static counter before
                // recursing.
                ce.SetAccepted(true);
                MainForm.ThreadStepCount7++;
                // PendingSteps is counted only when the split comes from a failed solve with the
                // change check turned off.
                if (!cf)
                {
                    int num4 = PendingSteps;
                    PendingSteps = num4 + 1;
                }
                // Both halves inherit cf, cg and ch. Below depth 0 the step comes from the half's
                // length, so ch no longer applies.
                double num5 = 0.5 * (cb + cc);
                Subdivide(ca, cb, num5, cd + 1, ce, cf, cg, ch);
                Subdivide(ca, num5, cc, cd + 1, ce, cf, cg, ch);
            }
            else
            {
                // Counts a step that still exceeded the tolerance but could not be split further.
                if (num3 && cd >= cg)
                {
                    int num4 = RefineCount;
                    RefineCount = num4 + 1;
                }
                // Commits the solved interval, passing the measured change num, the evaluated
                // value item and the depth to Step.
                Step(ca, cc, ci, flag, area, totalMass, effectiveMassRatio, minShear, modes, num, item, ce, cd);
            }
        }

        /// <summary>
        /// Prefers the MassFactor stored in the owner's results for this layer number. Without one
        /// it uses the layer's own SoilFactor, or zero when that is empty.
        /// </summary>
        internal double LookupValue(SoilLayer3 ca)
        {
            if (!Owner.resultsById.TryGetValue(ca.GetLayerNumber(), out AnalysisResult4 cb))
            {
                return ca.SoilFactor().GetValueOrDefault();
            }
            return cb.MassFactor;
        }
    }

    private sealed class PairContext
    {
        public SoilLayer3 Target;

        /// <summary>
        /// Two layers match when their layer numbers are equal; nothing else is compared.
        /// </summary>
        internal bool MatchesId(SoilLayer3 ca)
        {
            return ca.GetLayerNumber() == Target.GetLayerNumber();
        }
    }

    private sealed class ItemWorker
    {
        public SeismicRecord FirstRecord;

        public SeismicRecord SecondRecord;

        public AnalysisInput Parameters;

        /// <summary>
        /// Forwards both records and the shared input's target, damping, scale and profile to
        /// BuildAnalysisResult.
        /// </summary>
        internal AnalysisResult2 BuildPair()
        {
            return BuildAnalysisResult(FirstRecord, SecondRecord, Parameters.Target, Parameters.Damping2, Parameters.Scale2, Parameters.Profile);
        }
    }

    private sealed class FrequencyItem
    {
        public double Value;

        /// <summary>
        /// Absolute tolerance of 1E-06, strict: a difference of exactly 1E-06 does not match.
        /// </summary>
        internal bool IsNear(double ca)
        {
            return Math.Abs(ca - Value) < 1E-06;
        }
    }

    private sealed class ArrayReader
    {
        public double[] Values;

        internal double ReadValue(int ca)
        {
            return Values[ca];
        }
    }

    private sealed class TextMeasureContext
    {
        public Graphics Canvas;

        public Font LabelFont;

        internal double MeasureWidth(string ca)
        {
            return Canvas.MeasureString(ca, LabelFont).Width;
        }
    }

    private sealed class LabelLayoutContext
    {
        public IReadOnlyList<float> Samples;

        public double Fallback;

        /// <summary>
        /// The float and double readers return the same list entry at the same index.
        /// </summary>
        internal float GetSample(int ca)
        {
            return Samples[ca];
        }

        internal double GetSampleValue(int ca)
        {
            return Samples[ca];
        }

        /// <summary>
        /// Ignores the index and returns the same constant for every position.
        /// </summary>
        internal double GetFallback(int ca)
        {
            return Fallback;
        }
    }

    private sealed class TabBinding
    {
        public TableLayoutPanel Layout;

        public TabPage Tab;

        /// <summary>
        /// Sizes the layout so each column gets at least 160 pixels and the page scrolls
        /// horizontally instead of squeezing columns. Called on both resize and show so the size
        /// follows the tab.
        /// </summary>
        internal void ApplySize()
        {
            // Example: 3 columns with 10 pixels of horizontal padding need 490 pixels. Zero
            // columns still reserve one column's width.
            int ca = Math.Max(1, Layout.ColumnCount) * 160 + Layout.Padding.Horizontal;
            Size cb = Tab.ClientSize;
            // When the page is narrower than needed, a horizontal scroll bar will take space at
            // the bottom, so its height is subtracted unless the bar is already visible.
            bool cc = cb.Width < ca;
            int cd = cb.Height - ((cc && !Tab.HorizontalScroll.Visible) ? SystemInformation.HorizontalScrollBarHeight : 0);
            // Width never drops below the required width, and height never drops below 120.
            Layout.Size = new Size(Math.Max(cb.Width, ca), Math.Max(120, cd));
        }

        internal void OnTabResized(object ca, EventArgs cb)
        {
            ApplySize();
        }

        internal void OnTabShown(object ca, EventArgs cb)
        {
            ApplySize();
        }
    }

    private sealed class ComputeContext2
    {
        public double[] Periods;

        internal bool MatchesLibrary(SoilLayer3 ca)
        {
            // A fresh RangeTest carries the layer into the Any predicate below.
            RangeTest cb = new RangeTest();
            cb.Record = ca;
            // Requires a case-insensitive label prefix match and at least one period strictly
            // inside the layer's depth span.
            return cb.Record.Label().StartsWith(Resources.Messages.BVt(), StringComparison.OrdinalIgnoreCase) && Periods.Any(cb.IsInsideRange);
        }
    }

    private sealed class RangeTest
    {
        public SoilLayer3 Record;

        internal bool IsInsideRange(double ca)
        {
            // Both ends are pulled in by 1E-08, so a value equal to the top or bottom depth counts
            // as outside.
            return ca > Record.GetTopDepth() + 1E-08 && ca < Record.GetBottomDepth() - 1E-08;
        }
    }

    private sealed class ChannelFilter
    {
        public int Channel;

        public double Reference;

        /// <summary>
        /// Layers with no entries in Layers() are excluded even when the sample count matches.
        /// </summary>
        internal bool MatchesChannel(SoilLayer3 ca)
        {
            return ca.GetSampleCount() == Channel && ca.Layers().Count > 0;
        }

        /// <summary>
        /// Absolute midpoint distance, usable as a key to pick the layer nearest Reference.
        /// </summary>
        internal double DistanceFromReference(SoilLayer3 ca)
        {
            return Math.Abs(ca.GetMidpoint() - Reference);
        }
    }

    private sealed class LogPointMapper
    {
        public RectangleF PlotArea;

        public double LogMin;

        public double LogMax;

        public bool UseFirstValue;

        public bool UseSecondValue;

        public double ValueMax;

        /// <summary>
        /// Maps a sample to screen space: a log-scaled start frequency on x and one chosen value on
        /// y.
        /// </summary>
        internal PointF MapPoint(BoreholeSample ca)
        {
            // Frequencies below 1E-08 are raised to it before Log10, so zero or negative input
            // still gives a finite position.
            double cb = Math.Log10(Math.Max(1E-08, ca.GetStartFrequency()));
            float x = PlotArea.Left + (float)((cb - LogMin) / (LogMax - LogMin) * (double)PlotArea.Width);
            // UseFirstValue takes precedence over UseSecondValue; with neither set, the frequency
            // step is plotted.
            double value = (UseFirstValue ? ca.GetEndFrequency() : (UseSecondValue ? ca.GetCenterFrequency() : ca.GetFrequencyStep()));
            // The value is normalised by ValueMax (floored at 1E-12), clamped to 0..1, and
            // measured up from the bottom edge. Example: value 5 with ValueMax 10 lands halfway
            // up.
            float y = PlotArea.Bottom - (float)(Math.Clamp(value / Math.Max(1E-12, ValueMax), 0.0, 1.0) * (double)PlotArea.Height);
            return new PointF(x, y);
        }
    }

    private sealed class LinearPointMapper
    {
        public RectangleF PlotBounds;

        public double MinX;

        public double MaxX;

        public double MaxY;

        /// <summary>
        /// ca is the vertical value, measured down from the top, and cb is the horizontal one.
        /// Example: MinX=0, MaxX=2 and cb=1 give the horizontal midpoint. The x span is floored at
        /// 1E-12; MaxY is used as is.
        /// </summary>
        internal PointF MapXY(double ca, double cb)
        {
            return new PointF(PlotBounds.Left + (float)((cb - MinX) / Math.Max(1E-12, MaxX - MinX) * (double)PlotBounds.Width), PlotBounds.Top + (float)(ca / MaxY * (double)PlotBounds.Height));
        }

        /// <summary>
        /// H goes to the vertical axis and Sa to the horizontal axis; both tuple overloads map the
        /// same way.
        /// </summary>
        internal PointF MapTuple((double H, double Sa) v)
        {
            return MapXY(v.H, v.Sa);
        }

        internal PointF MapTupleAlt((double H, double Sa) v)
        {
            return MapXY(v.H, v.Sa);
        }
    }

    private sealed class AltLinearPointMapper
    {
        public RectangleF PlotBounds2;

        public double MinX2;

        public double MaxX2;

        public double MaxY2;

        /// <summary>
        /// Same mapping as LinearPointMapper, over a separate set of bounds.
        /// </summary>
        internal PointF MapXYAlt(double ca, double cb)
        {
            return new PointF(PlotBounds2.Left + (float)((cb - MinX2) / Math.Max(1E-12, MaxX2 - MinX2) * (double)PlotBounds2.Width), PlotBounds2.Top + (float)(ca / MaxY2 * (double)PlotBounds2.Height));
        }

        internal PointF MapTupleBounds((double H, double Sa) v)
        {
            return MapXYAlt(v.H, v.Sa);
        }

        internal PointF MapTupleBoundsAlt((double H, double Sa) v)
        {
            return MapXYAlt(v.H, v.Sa);
        }
    }

    private sealed class CurveChartContext
    {
        public RectangleF PlotSpan;

        public double MinSpan;

        public double MaxSpan;

        public double MaxSpanY;

        /// <summary>
        /// Same mapping again, with first argument vertical from the top and second argument
        /// horizontal, using this chart's span.
        /// </summary>
        internal PointF MapSpanXY(double ca, double cb)
        {
            return new PointF(PlotSpan.Left + (float)((cb - MinSpan) / Math.Max(1E-12, MaxSpan - MinSpan) * (double)PlotSpan.Width), PlotSpan.Top + (float)(ca / MaxSpanY * (double)PlotSpan.Height));
        }

        internal PointF MapSpanTuple((double H, double Sa) v)
        {
            return MapSpanXY(v.H, v.Sa);
        }
    }

    private sealed class IntervalChartContext
    {
        public RectangleF PlotRange;

        public double RangeMin;

        public double RangeMax;

        public double RangeMaxY;

        /// <summary>
        /// Same mapping again, using this chart's range fields.
        /// </summary>
        internal PointF MapRangeXY(double ca, double cb)
        {
            return new PointF(PlotRange.Left + (float)((cb - RangeMin) / Math.Max(1E-12, RangeMax - RangeMin) * (double)PlotRange.Width), PlotRange.Top + (float)(ca / RangeMaxY * (double)PlotRange.Height));
        }

        internal PointF MapRangeTuple((double H, double Sa) v)
        {
            return MapRangeXY(v.H, v.Sa);
        }
    }

    private sealed class ParallelRecordRunner
    {
        public IReadOnlyList<SeismicRecord> Records;

        public MainForm Host;

        public Exception[] Errors;

        /// <summary>
        /// Runs one record by index. Each call writes only its own slot in Errors, so runs in
        /// parallel do not share results, and a failing record does not stop the others.
        /// </summary>
        internal void RunRecord(int ca)
        {
            // RebuildSeries runs before SyncRecordData on the same record; if it throws, the sync
            // is skipped for that record.
            try
            {
                RebuildSeries(Records[ca]);
                Host.SyncRecordData(Records[ca]);
            }
            catch (Exception ex)
            {
                Errors[ca] = ex;
            }
        }
    }

    private sealed partial class DetailContext
    {
        public DataGridViewRow ActiveRow;

        public NumericUpDown FirstInput;

        public NumericUpDown SecondInput;

        public MainForm MainWindow;

        public Form Dialog;

        public DataGridView LibraryGrid;

        public DataGridView PreviewGrid;

        public Label StatusLabel;

        public int LoadCount;

        /// <summary>
        /// Writes both inputs into cells 29 and 30 as formatted text, then clears results because
        /// they were based on the old values.
        /// </summary>
        internal void SaveValues(object ca, EventArgs cb)
        {
            ActiveRow.Cells[29].Value = ((double)FirstInput.Value).ToString(Resources.Messages.cI(), GetNumberFormat());
            ActiveRow.Cells[30].Value = ((double)SecondInput.Value).ToString(Resources.Messages.es(), GetNumberFormat());
            MainWindow.ClearResults();
            MessageDialogs.ShowMessage(Dialog, Lang.Translate(Resources.Messages.aDY()), Lang.Translate(Resources.Messages.aDW()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Does nothing without a selected library row or when its first cell is not one of
        /// UnitLabels (case-insensitive).
        /// </summary>
        internal void SelectFromLibrary(object ca, EventArgs cb)
        {
            if (LibraryGrid.CurrentRow == null)
            {
                return;
            }
            // A null cell value becomes an empty string, which then fails the UnitLabels check
            // unless that list contains it.
            string text = Convert.ToString(LibraryGrid.CurrentRow.Cells[0].Value) ?? string.Empty;
            if (!UnitLabels.Contains(text, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }
            ActiveRow.Cells[16].Value = text;
            // isLoading is set while the selector index changes and restored in finally, even on
            // an exception, so code that checks the flag can tell this change apart from a user
            // edit.
            bool isLoading = MainWindow.isLoading;
            MainWindow.isLoading = true;
            try
            {
                MainWindow.MaterialSelector.SelectedIndex = MainWindow.MaterialSelector.Items.IndexOf(text);
            }
            finally
            {
                MainWindow.isLoading = isLoading;
            }
            MainWindow.ClearResults();
            MainWindow.UpdateControlStates();
            MessageDialogs.ShowMessage(Dialog, Lang.Translate(text + Resources.Messages.JL()), Lang.Translate(Resources.Messages.aiX()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Rebuilds the preview from the encoded profile stored in cell 33, clearing old rows first
        /// so that repeated calls do not add duplicates.
        /// </summary>
        internal void RefreshPreview()
        {
            PreviewGrid.Rows.Clear();
            // On failure the second out value is shown in the status line in orange.
            if (TryDecodeProfile(Convert.ToString(ActiveRow.Cells[33].Value), out var file, out var text))
            {
                // One type label, chosen by whether the description equals the resource text, is
                // used for every row of the profile.
                string text2 = ((file.Description == Resources.Messages.BRq()) ? Resources.Messages.bDS() : Resources.Messages.bDr());
                foreach (Layer p in file.Items)
                {
                    PreviewGrid.Rows.Add(p.Left.ToString(Resources.Messages.BcV(), GetNumberFormat()), p.Top.ToString(Resources.Messages.eN(), GetNumberFormat()), p.Right.ToString(Resources.Messages.es(), GetNumberFormat()), p.Bottom.ToString(Resources.Messages.eN(), GetNumberFormat()), text2);
                }
                // The status line reports the code, the item count and the chosen type label,
                // shown in green.
                StatusLabel.Text = Lang.Translate(Resources.Messages.bDs() + file.Code + Resources.Messages.HN() + file.Items.Count + Resources.Messages.bDT() + text2 + Resources.Messages.bDt());
                StatusLabel.ForeColor = Color.DarkGreen;
            }
            else
            {
                StatusLabel.Text = Lang.Translate(text + Resources.Messages.JM());
                StatusLabel.ForeColor = Color.DarkOrange;
            }
        }

        internal void ShowHelp(object ca, EventArgs cb)
        {
            ExportDataFile(Dialog);
        }

        /// <summary>
        /// Cancelling the file dialog leaves the row unchanged. A load error shows a warning and
        /// also leaves the row unchanged.
        /// </summary>
        internal void BrowseFile(object ca, EventArgs cb)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = Lang.Translate(Resources.Messages.tD()),
                Title = Lang.Translate(Resources.Messages.aCA())
            };
            using OpenFileDialog openFileDialog2 = openFileDialog;
            if (((CommonDialog)openFileDialog2).ShowDialog(Dialog) != DialogResult.OK)
            {
                return;
            }
            // The dialog is disposed when the method exits because of the using declaration.
            if (!TryLoadArchive(((FileDialog)openFileDialog2).FileName, out var file, out var error))
            {
                MessageDialogs.ShowMessage(Dialog, Lang.Translate(error), Lang.Translate(Resources.Messages.TY()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Cells 31–33 get the code, the description and the Base64 JSON of the loaded file.
            // Cell 33 is what RefreshPreview decodes.
            ActiveRow.Cells[31].Value = file.Code;
            ActiveRow.Cells[32].Value = file.Description;
            ActiveRow.Cells[33].Value = ToBase64Json(file);
            ActiveRow.Cells[16].Value = Resources.Messages.aCC();
            // Same isLoading guard as SelectFromLibrary, restored even if setting the selector
            // throws.
            bool isLoading = MainWindow.isLoading;
            MainWindow.isLoading = true;
            try
            {
                MainWindow.MaterialSelector.SelectedIndex = MainWindow.MaterialSelector.Items.IndexOf(Resources.Messages.aCC());
            }
            finally
            {
                MainWindow.isLoading = isLoading;
            }
            MainWindow.ClearResults();
            // The preview runs after cell 33 is written, so it shows the file that was just
            // loaded.
            RefreshPreview();
            MainWindow.UpdateControlStates();
            MessageDialogs.ShowMessage(Dialog, Lang.Translate(file.Code + Resources.Messages.Bx() + file.Items.Count + Resources.Messages.bDU() + (LoadCount + 1) + Resources.Messages.bDu()), Lang.Translate(Resources.Messages.TZ()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Empties the stored profile and resets the code cell, then clears results and rebuilds
        /// the preview from the empty value.
        /// </summary>
        internal void ClearSelection(object ca, EventArgs cb)
        {
            ActiveRow.Cells[33].Value = string.Empty;
            ActiveRow.Cells[31].Value = Resources.Messages.aCz();
            MainWindow.ClearResults();
            RefreshPreview();
        }
    }

    private sealed class ProfileContext
    {
        public double ScaleFactor;

        public ImportResult SourceInfo;

        /// <summary>
        /// Copies Left, Top, Right and Bottom into start, end, center and step. Bottom is
        /// multiplied by ScaleFactor only when the description equals the same resource text that
        /// RefreshPreview tests.
        /// </summary>
        internal BoreholeSample CreatePoint(Layer ck)
        {
            BoreholeSample sample = new BoreholeSample();
            sample.SetStartFrequency(ck.Left);
            sample.SetEndFrequency(ck.Top);
            sample.SetCenterFrequency(ck.Right);
            sample.SetFrequencyStep((SourceInfo.Description == Resources.Messages.BRq()) ? (ck.Bottom * ScaleFactor) : ck.Bottom);
            return sample;
        }
    }

    private sealed class DepthLookup
    {
        public double Threshold;

        /// <summary>
        /// Inclusive: a value equal to Threshold passes.
        /// </summary>
        internal bool IsAtLeastThreshold(double ca)
        {
            return ca >= Threshold;
        }
    }

    private sealed class ExportProgressContext
    {
        public ReportProgressForm ProgressDialog;

        /// <summary>
        /// Updates the dialog first, then calls DurdurulduysaAt on it after every progress report.
        /// </summary>
        internal void ReportProgress(int ca, string cb)
        {
            ProgressDialog.SetProgress(ca, cb);
            ProgressDialog.DurdurulduysaAt();
        }
    }

    private sealed class DeferredCall
    {
        public ReportBuilder Service;

        public string Argument;

        internal void Invoke2()
        {
            Service.SaveDocument(Argument);
        }
    }

    private sealed class FrequencyMatchFilter
    {
        public AnalysisResult5 FrequencyList;

        /// <summary>
        /// True when any load lies within 1E-06 of the entry's key; a new matcher is made for each
        /// entry.
        /// </summary>
        internal bool HasMatchingFrequency(KeyValuePair<double, SoilLayer> ca)
        {
            KeyMatchTest matcher = new KeyMatchTest();
            matcher.Entry = ca;
            return FrequencyList.Loads.Any(matcher.MatchesKey);
        }
    }

    private sealed class KeyMatchTest
    {
        public KeyValuePair<double, SoilLayer> Entry;

        internal bool MatchesKey(double ca)
        {
            return Math.Abs(ca - Entry.Key) < 1E-06;
        }
    }

    private sealed class ColumnCountFilter
    {
        public int ColumnIndex;

        /// <summary>
        /// Rows with too few amplitudes fail here, so filtering with this before ReadColumn keeps
        /// the index in range.
        /// </summary>
        internal bool HasColumn(AnalysisResult2 ca)
        {
            return ca.Amplitudes.Count > ColumnIndex;
        }

        /// <summary>
        /// No bounds check of its own; it relies on HasColumn having filtered first.
        /// </summary>
        internal double ReadColumn(AnalysisResult2 ca)
        {
            return ca.Amplitudes[ColumnIndex];
        }
    }

    private sealed class SecondColumnFilter
    {
        public int SecondColumnIndex;

        internal bool HasSecondColumn(AnalysisResult2 ca)
        {
            return ca.Amplitudes.Count > SecondColumnIndex;
        }

        internal double ReadSecondColumn(AnalysisResult2 ca)
        {
            return ca.Amplitudes[SecondColumnIndex];
        }
    }

    private sealed class DepthEntry
    {
        public double ExpectedValue;

        internal bool IsNearExpected(double ca)
        {
            return Math.Abs(ca - ExpectedValue) < 1E-06;
        }
    }

    private sealed class FrequencyDistance
    {
        public double TargetFrequency;

        /// <summary>
        /// Absolute key distance, used as a key so the entry nearest the target comes first.
        /// </summary>
        internal double DistanceToTarget(KeyValuePair<double, SoilLayer> ca)
        {
            return Math.Abs(ca.Key - TargetFrequency);
        }
    }

    private sealed class KeyDistance
    {
        public double ReferenceFrequency;

        internal double DistanceToReference(KeyValuePair<double, SoilLayer> ca)
        {
            return Math.Abs(ca.Key - ReferenceFrequency);
        }
    }

    private sealed class PointFilterContext
    {
        public AnalysisResult6 Reference;

        /// <summary>
        /// Matches when the layer number equals the reference's Id.
        /// </summary>
        internal bool MatchesCode(SoilLayer3 ca)
        {
            return ca.GetLayerNumber() == Reference.Id;
        }
    }

    private sealed class PointFilterContextAlt
    {
        public AnalysisResult6 ExpectedCode;

        internal bool FindByCode(SoilLayer3 ca)
        {
            return ca.GetLayerNumber() == ExpectedCode.Id;
        }
    }

    private sealed class InRangeTest
    {
        public double UpperBound;

        /// <summary>
        /// Both bounds are exclusive with a 1E-08 margin, so H equal to 0 or to UpperBound is
        /// rejected.
        /// </summary>
        internal bool IsInRange((double H, double Sa) x)
        {
            return x.H > 1E-08 && x.H < UpperBound - 1E-08;
        }
    }

    private sealed class RecordSelection
    {
        public SoilLayer3 Item;

        /// <summary>
        /// The first cell is parsed with NaN as the fallback. Any comparison with NaN is false, so
        /// a row that parses to NaN never matches.
        /// </summary>
        internal bool RowMatches(DataGridViewRow ca)
        {
            return Math.Abs(ParseDouble(ca.Cells[0].Value, double.NaN) - Item.GetTopDepth()) < 1E-06;
        }
    }

    private sealed class ExtendedAnalysisRequest
    {
        public List<double> Values2;

        public double Start;

        public double End;

        /// <summary>
        /// Forwards the stored list and the Start and End bounds to AnalyzeTrace.
        /// </summary>
        internal AnalysisResult BuildFromList()
        {
            return AnalyzeTrace(Values2, Start, End);
        }
    }

    private sealed class MultiListBuilder
    {
        public List<double> Frequencies2;

        public List<double> Amplitudes;

        public List<double> Phases;

        public double Gain;

        public double Scale;

        internal AnalysisResult BuildFromLists()
        {
            return AnalyzeSeismicResponse(Frequencies2, Amplitudes, Phases, Gain, Scale);
        }
    }

    private sealed class OffsetSubtractor
    {
        public double Baseline;

        /// <summary>
        /// Example: Baseline 2.5 turns 10 into 7.5.
        /// </summary>
        internal double Subtract(double ca)
        {
            return ca - Baseline;
        }
    }

    private sealed class AbsoluteSeriesReader
    {
        public SeismicRecord Record2;

        /// <summary>
        /// All three readers return magnitudes, so the sign is dropped from readings, arrival times
        /// and velocities.
        /// </summary>
        internal double ReadPrimary(int ca)
        {
            return Math.Abs(Record2.Readings[ca]);
        }

        internal double ReadSecondary(int ca)
        {
            return Math.Abs(Record2.ArrivalTimes[ca]);
        }

        internal double ReadTertiary(int ca)
        {
            return Math.Abs(Record2.Velocities[ca]);
        }
    }

    private sealed class FftContext
    {
        public List<double> Periods2;

        public double DampingRatio;

        public int SampleTotal;

        public double[] ForcingFrequencies;

        public Complex[] ModalAmplitudes;

        public int[] HarmonicCounts;

        public Dictionary<int, FourierTransform> FftPlans;

        public SeismicRecord InputRecord;

        public double[] PeakDisplacements;

        public double[] PeakVelocities;

        public double[] PeakAccelerations;

        /// <summary>
        /// For period index ca, builds the relative displacement response to the input spectrum,
        /// converts it to time samples, adds a free-vibration term, and stores the peak. Each call
        /// writes only slot ca of the three peak arrays.
        /// </summary>
        internal void ComputePeaks(int ca)
        {
            double num = Periods2[ca];
            // Natural circular frequency 2π/T. Example: T=0.5 gives about 12.566.
            double num2 = 6.2831853071795862 / num;
            // Damped frequency. The 1E-16 floor keeps the square root and the later division
            // finite when the damping ratio reaches 1.
            double num3 = num2 * Math.Sqrt(Math.Max(1E-16, 1.0 - DampingRatio * DampingRatio));
            Complex[] array = new Complex[SampleTotal];
            Complex complex = Complex.Zero;
            // For each forcing frequency, divides the negated input amplitude by the oscillator's
            // complex stiffness term ω² − ωᵢ² + i·2ζωωᵢ.
            for (int i = 0; i < SampleTotal; i++)
            {
                double num4 = ForcingFrequencies[i];
                Complex complex2 = new Complex(num2 * num2 - num4 * num4, 2.0 * DampingRatio * num2 * num4);
                Complex complex3 = (-ModalAmplitudes[i]) / complex2;
                array[i] = complex3;
                // Multiplying by iωᵢ gives the velocity terms, whose average later yields the
                // starting velocity.
                complex += Complex.ImaginaryOne * num4 * complex3;
            }
            // The harmonic count picks both the transform plan and the oversampling factor, so
            // FftPlans must contain a plan for every count in use.
            int num5 = HarmonicCounts[ca];
            FourierTransform transform = FftPlans[num5];
            Complex[] array2;
            double num6;
            // With no oversampling, InputRecord.Depth is taken as the time step between samples.
            if (num5 == 1)
            {
                array2 = transform.Transform(array, true);
                num6 = InputRecord.Depth;
            }
            else
            {
                // Oversampling pads the spectrum to SampleTotal·k bins: non-negative bins stay at
                // the start, negative bins move to the end, and the middle stays zero.
                int num7 = SampleTotal * num5;
                Complex[] array3 = new Complex[num7];
                // Example: SampleTotal=8 and k=2 give 16 bins; bins 0–4 stay at 0–4 and bins 5–7
                // move to 13–15.
                int num8 = SampleTotal / 2;
                for (int j = 0; j <= num8 && j < SampleTotal; j++)
                {
                    array3[j] = array[j];
                }
                for (int k = num8 + 1; k < SampleTotal; k++)
                {
                    array3[num7 - (SampleTotal - k)] = array[k];
                }
                // For an even length the middle bin is split in half between its two positions. In
                // the example, bin 4 is halved into positions 4 and 12.
                if (SampleTotal % 2 == 0 && num8 > 0)
                {
                    Complex complex4 = array[num8] * 0.5;
                    array3[num8] = complex4;
                    array3[num7 - num8] = complex4;
                }
                // The larger transform is used with the same flag as the single-length case.
                array2 = transform.Transform(array3, true);
                // Every sample is multiplied by k to make up for the longer length.
                for (int l = 0; l < num7; l++)
                {
                    array2[l] *= (double)num5;
                }
                // The time step shrinks by the same factor k.
                num6 = InputRecord.Depth / (double)num5;
            }
            // Starting velocity of the response, taken as the mean of the velocity terms.
            double num9 = (complex / (double)SampleTotal).Real;
            // Negative of the starting displacement, so the correction term below cancels it at
            // t=0.
            double num10 = 0.0 - array2[0].Real;
            // Chosen so the correction's velocity at t=0, −ζω·num10 + ωd·num15, equals −num9. With
            // the starting displacement also cancelled, the oscillator starts at rest.
            double num15 = (0.0 - num9 + DampingRatio * num2 * num10) / num3;
            double num11 = 0.0;
            // Takes the peak absolute displacement over every sample of the corrected series.
            for (int m = 0; m < array2.Length; m++)
            {
                double num12 = (double)m * num6;
                // Free vibration: exponential decay at rate ζω times cosine and sine terms at the
                // damped frequency.
                double num13 = Math.Exp(-DampingRatio * num2 * num12) * (num10 * Math.Cos(num3 * num12) + num15 * Math.Sin(num3 * num12));
                double num14 = array2[m].Real + num13;
                num11 = Math.Max(num11, Math.Abs(num14));
            }
            // Velocity and acceleration peaks come from the displacement peak times ω and ω².
            PeakDisplacements[ca] = num11;
            PeakVelocities[ca] = num2 * num11;
            // The acceleration is divided by 9.807 (gravity in m/s²).
            PeakAccelerations[ca] = num2 * num2 * num11 / 9.807;
        }
    }

    private sealed class ComputationContext
    {
        public SeismicRecord Record3;

        public int SegmentCount;

        public double Interval;

        internal (List<double>, List<double>, List<double>, List<double>) SplitSeries()
        {
            return ComputeResponseByMethod(Record3, SegmentCount, Interval);
        }
    }

    private sealed class BelowLimitTest
    {
        public double Limit;

        /// <summary>
        /// Zero is excluded, and so is Limit itself.
        /// </summary>
        internal bool IsPositiveBelowLimit(double ca)
        {
            return ca > 0.0 && ca < Limit;
        }
    }

    private sealed class DatasetNameMatcher
    {
        public string ExpectedName;

        /// <summary>
        /// Ordinal, case-insensitive comparison of names.
        /// </summary>
        internal bool NameMatches(SeismicRecord ca)
        {
            return ca.Name.Equals(ExpectedName, StringComparison.OrdinalIgnoreCase);
        }
    }

    private sealed class ImportBatch
    {
        public ScalingImportDefinition Definition;
    }

    private sealed class DatasetNameBuilder
    {
        public string Name;

        /// <summary>
        /// The static string.Equals also accepts a null record name.
        /// </summary>
        internal bool NameEquals(SeismicRecord ca)
        {
            return string.Equals(ca.Name, Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    private sealed class FileImportItem
    {
        public string FilePath2;

        public ImportBatch ImportHolder;

        /// <summary>
        /// Reads Definition through the shared ImportBatch, so every item that shares a holder sees
        /// the same definition.
        /// </summary>
        internal (SeismicRecord, string) LoadImport()
        {
            return ParseImportFile(FilePath2, ImportHolder.Definition);
        }
    }

    private sealed class AnalysisContext
    {
        public TargetSpectrumDefinition TargetSpectrum;

        public List<double> PeriodList;

        public MainForm Host2;
    }

    private sealed class PeriodWorker
    {
        public SeismicRecord InputRecord2;

        public AnalysisContext Settings;

        /// <summary>
        /// alphaList is read from the host at call time, not stored when the worker is set up.
        /// </summary>
        internal AnalysisResult2 BuildSpectrum()
        {
            return ScaleRecordToTarget(InputRecord2, Settings.TargetSpectrum, Settings.PeriodList, Settings.Host2.alphaList);
        }
    }

    private sealed class AnalysisInput
    {
        public TargetSpectrumDefinition Target;

        public double Damping2;

        public double Scale2;

        public AnalysisInput2 Profile;
    }

    private sealed class ScaledSpectrumEvaluator
    {
        public TargetSpectrumDefinition Spectrum;

        public double Multiplier;

        /// <summary>
        /// The two interpolation methods and the two scaling methods in this class are identical.
        /// </summary>
        internal double EvaluateSpectrum(double ca)
        {
            return InterpolateSpectrum(Spectrum, ca);
        }

        internal double ScaleBy(double ca)
        {
            return ca * Multiplier;
        }

        internal double EvaluateSpectrumPoint(double ca)
        {
            return InterpolateSpectrum(Spectrum, ca);
        }

        internal double ScalePoint(double ca)
        {
            return ca * Multiplier;
        }
    }

    private sealed class ScaleContext2
    {
        public double Factor;

        internal double Scale(double ca)
        {
            return ca * Factor;
        }

        internal double Multiply(double ca)
        {
            return ca * Factor;
        }
    }

    private sealed class CalculationContext
    {
        public TargetSpectrumDefinition SpectrumSource;

        public double IndexStep;

        public AnalysisInput2 ProfileSettings;

        internal double EvaluateAt(double ca)
        {
            return InterpolateSpectrum(SpectrumSource, ca);
        }

        /// <summary>
        /// Turns an index into an abscissa. Example: index 3 with step 0.05 gives 0.15.
        /// </summary>
        internal double ScaleIndex(int ca)
        {
            return ca * IndexStep;
        }

        internal double EvaluateSpectrumValue(double ca)
        {
            return InterpolateSpectrum(SpectrumSource, ca);
        }

        internal double ScaleByProfile(double ca)
        {
            return ca * ProfileSettings.Alpha;
        }

        internal double EvaluateSpectrumSample(double ca)
        {
            return InterpolateSpectrum(SpectrumSource, ca);
        }
    }

    private sealed class SpectrumPlotContext
    {
        public TargetSpectrumDefinition SpectrumDefinition;

        /// <summary>
        /// Pairs the given abscissa with the spectral acceleration at the same index, so cb must be
        /// a valid index into SpectralAccelerations.
        /// </summary>
        internal Curve<double, double> CreateSpectrumPoint(double ca, int cb)
        {
            return new Curve<double, double>(ca, SpectrumDefinition.SpectralAccelerations[cb]);
        }
    }

    private sealed class SpectrumFunctionSet
    {
        public MainForm MainWindow2;

        public double Coefficient;

        public Func<double, double> ScaleFunction;

        public Func<double, double> InverseFunction;

        public Func<double, double> ResultFunction;

        /// <summary>
        /// Interpolates the host's current targetSpectrum, read at call time.
        /// </summary>
        internal double Evaluate(double ca)
        {
            return InterpolateSpectrum(MainWindow2.targetSpectrum, ca);
        }

        internal double ScaleValue(double ca)
        {
            return ca * Coefficient;
        }

        internal double ScaleSample(double ca)
        {
            return ca * Coefficient;
        }

        internal double ScaleResult(double ca)
        {
            return ca * Coefficient;
        }
    }

    private sealed class ListIndexReader
    {
        public int Index;

        /// <summary>
        /// Reads the same position from each list, for example one column across many rows.
        /// </summary>
        internal double ReadAt(List<double> ca)
        {
            return ca[Index];
        }
    }

    private sealed partial class ModelMatcher
    {
        /// <summary>
        /// The record used by the other parts of ModelMatcher.
        /// </summary>
        public SeismicRecord Record4;
    }

}
