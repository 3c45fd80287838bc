/*
 * Small helper classes for MainForm. Most of them hold one or two values and expose predicate,
 * distance or reader methods over soil layers, depth values or parallel plot arrays. Depth
 * comparisons use absolute tolerances between 1E-12 and 1E-06. Plot helpers drop non-finite points
 * and, when asked, non-positive ones. For batch analysis, BatchContext is shared by every
 * ItemContext, and its ItemIndex decides which item may update the labels. RunContext.Step folds
 * each accepted integration step into per-layer statistics, rebuilds the damping matrix in
 * Detailed mode, appends history, and then calls Report, which throttles progress records before
 * they reach the sink.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GarbeRia;

using Messages = GarbeRia.Resources.Messages;

public partial class MainForm : Form
{
   private sealed partial class NearValueChecker
   {
      /// <summary>
      /// Compares the layer's top depth with Target using a strict absolute tolerance of 1E-06: a
      /// top of 2.0000004 matches a target of 2.0, but 2.000002 does not.
      /// </summary>
      internal bool IsNearTarget(MainForm.SoilLayer3 ca)
      {
         return Math.Abs(ca.GetTopDepth() - this.Target) < 1E-06;
      }
   }

   /// <summary>
   /// Holds one target value; both methods apply the same strict 1E-06 absolute test, so either can
   /// serve as the predicate.
   /// </summary>
   private sealed class NearDoubleFilter
   {
      public double TargetDouble;

      internal bool IsNearTarget(double ca)
      {
         return Math.Abs(ca - this.TargetDouble) < 1E-06;
      }

      internal bool IsWithinTolerance(double ca)
      {
         return Math.Abs(ca - this.TargetDouble) < 1E-06;
      }
   }

   /// <summary>
   /// Exact integer match on the layer number, with no tolerance.
   /// </summary>
   private sealed class IntMatchFilter
   {
      public int TargetInt;

      internal bool MatchesTargetInt(MainForm.SoilLayer3 ca)
      {
         return ca.GetLayerNumber() == this.TargetInt;
      }
   }

   /// <summary>
   /// Both methods pass the layer's top depth through RoundSixDecimals before comparing it with
   /// TargetDerived. MatchesDerivedTarget turns that gap into a 1E-06 test. DerivedDistance returns
   /// the raw gap, so it can rank layers by closeness.
   /// </summary>
   private sealed class DerivedValueFilter
   {
      public double TargetDerived;

      internal bool MatchesDerivedTarget(MainForm.SoilLayer3 ca)
      {
         return Math.Abs(MainForm.RoundSixDecimals(ca.GetTopDepth()) - this.TargetDerived) < 1E-06;
      }

      internal double DerivedDistance(MainForm.SoilLayer3 ca)
      {
         return Math.Abs(MainForm.RoundSixDecimals(ca.GetTopDepth()) - this.TargetDerived);
      }
   }

   /// <summary>
   /// Gives how far an entry's key lies from ReferenceKey. With a reference of 3.0, keys 1.0 and
   /// 3.5 give 2.0 and 0.5, so ordering by this puts 3.5 first.
   /// </summary>
   private sealed class KeyDistanceSelector
   {
      public double ReferenceKey;

      internal double KeyDistance(KeyValuePair<double, MainForm.SoilLayer> ca)
      {
         return Math.Abs(ca.Key - this.ReferenceKey);
      }
   }

   private sealed class RangeFilter
   {
      public double RangeValue;

      /// <summary>
      /// Inclusive test with 1E-07 slack: RangeValue counts as on the layer top when it is within
      /// 1E-07 of it.
      /// </summary>
      internal bool IsAtBoundary(MainForm.SoilLayer3 ca)
      {
         return Math.Abs(this.RangeValue - ca.GetTopDepth()) <= 1E-07;
      }

      /// <summary>
      /// Strictly inside, with a 1E-08 margin at both ends. For a layer from 2 to 5, the value
      /// 2.00000001 fails because it must exceed 2 + 1E-08. Values on or near a boundary are
      /// therefore left to IsAtBoundary.
      /// </summary>
      internal bool IsInsideRange(MainForm.SoilLayer3 ca)
      {
         return this.RangeValue > ca.GetTopDepth() + 1E-08 && this.RangeValue < ca.GetBottomDepth() - 1E-08;
      }

      /// <summary>
      /// Measures the distance from the layer's midpoint, not from either end, so ordering by it
      /// prefers the layer whose centre is nearest RangeValue.
      /// </summary>
      internal double EndDistance(MainForm.SoilLayer3 ca)
      {
         return Math.Abs(ca.GetMidpoint() - this.RangeValue);
      }
   }

   private sealed class ImportContext
   {
      public string TargetName;

      /// <summary>
      /// Ordinal, case-insensitive comparison of the item's ToString text. Items must be non-null,
      /// because ToString is called on each one.
      /// </summary>
      internal bool MatchesName(object ca)
      {
         return string.Equals(ca.ToString(), this.TargetName, StringComparison.OrdinalIgnoreCase);
      }
   }

   private sealed class DeferredComputation
   {
      public MainForm.SeismicRecord Profile;

      public bool ShouldRecompute;

      public bool ShouldResample;

      public List<double> SampledPoints;

      public List<double> ResampledValues;
      /// <summary>
      /// Recompute runs before resample, so when both flags are set the resampling reads the
      /// profile after UpdateRecordSpectra has run on it. When ShouldResample is false,
      /// SampledPoints and ResampledValues keep whatever they held before, which is null unless set
      /// elsewhere.
      /// </summary>
      internal void Run()
      {
         if (this.ShouldRecompute)
         {
            MainForm.UpdateRecordSpectra(this.Profile);
         }
         if (this.ShouldResample)
         {
            this.SampledPoints = MainForm.DefaultFrequencyList();
            this.ResampledValues = MainForm.ComputeRecordSpectrum(this.Profile, this.SampledPoints, 5.0);
         }
      }
   }

   /// <summary>
   /// Treats XValues and YValues as parallel arrays, so every index passed in must be valid for
   /// both lists.
   /// </summary>
   private sealed class PlotSeries
   {
      public IReadOnlyList<double> XValues;

      public IReadOnlyList<double> YValues;

      public bool RequirePositiveX;

      public bool RequirePositiveY;

      public double MinX;

      public double MaxX;
      /// <summary>
      /// A point is valid only if both coordinates are finite and, when the matching flag is set,
      /// strictly positive. With RequirePositiveX, x = 0 is rejected, while y = 0 is still accepted
      /// if RequirePositiveY is off.
      /// </summary>
      internal bool IsValidPoint(int ca)
      {
         if (double.IsFinite(this.XValues[ca]) && double.IsFinite(this.YValues[ca]))
         {
            if (!this.RequirePositiveX || this.XValues[ca] > 0.0)
            {
               return !this.RequirePositiveY || this.YValues[ca] > 0.0;
            }
         }
         return false;
      }

      internal double ReadX(int ca)
      {
         return this.XValues[ca];
      }

      internal double ReadXFast(int ca)
      {
         return this.XValues[ca];
      }

      /// <summary>
      /// Inclusive range test with 1E-12 slack, so a value rounded just past MinX or MaxX is still
      /// kept.
      /// </summary>
      internal bool IsInXRange(int ca)
      {
         return this.XValues[ca] >= this.MinX - 1E-12 && this.XValues[ca] <= this.MaxX + 1E-12;
      }

      internal double ReadXSecond(int ca)
      {
         return this.XValues[ca];
      }

      internal double ReadY(int ca)
      {
         return this.YValues[ca];
      }

      internal double ReadYSecond(int ca)
      {
         return this.YValues[ca];
      }
   }

   /// <summary>
   /// Two parallel x/y series. The positivity flags named for the first series are applied to both,
   /// and both range tests use MinXSecond and MaxXSecond, so the two curves share one filter and
   /// one x-window.
   /// </summary>
   private sealed class ComparisonPlotSeries
   {
      public IReadOnlyList<double> XFirst;

      public IReadOnlyList<double> YFirst;

      public bool RequirePositiveFirstX;

      public bool RequirePositiveFirstY;

      public IReadOnlyList<double> XSecond;

      public IReadOnlyList<double> YSecond;

      public double MinXSecond;

      public double MaxXSecond;
      internal bool IsValidFirst(int ca)
      {
         if (double.IsFinite(this.XFirst[ca]) && double.IsFinite(this.YFirst[ca]))
         {
            if (!this.RequirePositiveFirstX || this.XFirst[ca] > 0.0)
            {
               return !this.RequirePositiveFirstY || this.YFirst[ca] > 0.0;
            }
         }
         return false;
      }

      internal bool IsValidSecond(int ca)
      {
         if (double.IsFinite(this.XSecond[ca]) && double.IsFinite(this.YSecond[ca]))
         {
            if (!this.RequirePositiveFirstX || this.XSecond[ca] > 0.0)
            {
               return !this.RequirePositiveFirstY || this.YSecond[ca] > 0.0;
            }
         }
         return false;
      }

      internal double ReadFirstX(int ca)
      {
         return this.XFirst[ca];
      }

      internal double ReadSecondX(int ca)
      {
         return this.XSecond[ca];
      }

      internal double ReadFirstXFast(int ca)
      {
         return this.XFirst[ca];
      }

      internal double ReadSecondXFast(int ca)
      {
         return this.XSecond[ca];
      }

      internal bool IsInFirstRange(int ca)
      {
         return this.XFirst[ca] >= this.MinXSecond - 1E-12 && this.XFirst[ca] <= this.MaxXSecond + 1E-12;
      }

      internal bool IsInSecondRange(int ca)
      {
         return this.XSecond[ca] >= this.MinXSecond - 1E-12 && this.XSecond[ca] <= this.MaxXSecond + 1E-12;
      }

      internal double ReadFirstY(int ca)
      {
         return this.YFirst[ca];
      }

      internal double ReadSecondY(int ca)
      {
         return this.YSecond[ca];
      }
   }

   private sealed class ChartContext3
   {
      public MainForm.Series Series;

      public RectangleF PlotArea;

      public MainForm.ViewBounds Axis;

      public Graphics Canvas;
      /// <summary>
      /// HasPoint and HasFinitePoint perform the same test; Offsets is the horizontal data and
      /// Times the vertical data.
      /// </summary>
      internal bool HasPoint(int ca)
      {
         return double.IsFinite(this.Series.Offsets[ca]) && double.IsFinite(this.Series.Times[ca]);
      }

      internal bool HasFinitePoint(int ca)
      {
         return double.IsFinite(this.Series.Offsets[ca]) && double.IsFinite(this.Series.Times[ca]);
      }

      /// <summary>
      /// Maps a data point linearly into PlotArea. Axis.Width to Axis.Height spans the full width,
      /// and Axis.Depth to Axis.Offset spans upward from the bottom edge. For example, with Width
      /// 0, Height 10, Left 50 and a 200-pixel width, an offset of 5 lands at x = 150.
      /// </summary>
      internal void DrawPoint(int ca, Brush cb)
      {
         double cc = this.Series.Offsets[ca];
         double cd = this.Series.Times[ca];
         float ce = this.PlotArea.Left + (float)((cc - this.Axis.Width) / (this.Axis.Height - this.Axis.Width) * (double)this.PlotArea.Width);
         float cf = this.PlotArea.Bottom - (float)((cd - this.Axis.Depth) / (this.Axis.Offset - this.Axis.Depth) * (double)this.PlotArea.Height);
         // Points mapped outside the plot area are skipped. If an axis range is zero, the division
         // yields an infinite or NaN position that Contains rejects, so nothing is drawn.
         if (this.PlotArea.Contains(ce, cf))
         {
            // Draws a 7-pixel disk centred on the mapped position.
            this.Canvas.FillEllipse(cb, ce - 3.5f, cf - 3.5f, 7f, 7f);
         }
      }
   }

   private sealed class PointSet
   {
      public IReadOnlyList<double> XSeries;

      public IReadOnlyList<double> YSeries;
      /// <summary>
      /// A point is drawable only if both of its parallel values are finite; nothing else is
      /// checked.
      /// </summary>
      internal bool IsFinitePoint(int ca)
      {
         return double.IsFinite(this.XSeries[ca]) && double.IsFinite(this.YSeries[ca]);
      }

      internal double ReadX(int ca)
      {
         return this.XSeries[ca];
      }

      internal double ReadXFast(int ca)
      {
         return this.XSeries[ca];
      }

      internal double ReadY(int ca)
      {
         return this.YSeries[ca];
      }
   }

   private sealed class MatchByLimitFilter
   {
      public MainForm.Event TargetLimit;

      /// <summary>
      /// Matches layers whose layer number equals the Columns value of the target event.
      /// </summary>
      internal bool MatchesLimit(MainForm.SoilLayer3 ca)
      {
         return ca.GetLayerNumber() == this.TargetLimit.Columns;
      }
   }

   private sealed class DeferredWriteAction
   {
      public Dialogs.SpreadsheetExporter Writer;

      public string Text;
      /// <summary>
      /// Writer and Text must both be set before Execute runs; it performs one Save with the stored
      /// text.
      /// </summary>
      internal void Execute()
      {
         this.Writer.Save(this.Text);
      }
   }

   private sealed class ExportState
   {
      public ReportProgressForm Form;
      /// <summary>
      /// Maps the step count onto a progress value of 5 + ca / 2, using integer division and capped
      /// at 58. For example, 40 gives 25, 106 gives 58, and 200 stays at 58. DurdurulduysaAt is
      /// then called on the form after each progress update.
      /// </summary>
      internal void UpdateProgress(int ca, string cb)
      {
         this.Form.SetProgress(Math.Min(58, 5 + ca / 2), cb);
         this.Form.DurdurulduysaAt();
      }
   }

   private sealed class DepthSample
   {
      public double ExpectedValue;

      internal bool MatchesExpected(double ca)
      {
         return Math.Abs(ca - this.ExpectedValue) < 1E-06;
      }
   }

   private sealed class IdMatchFilter
   {
      public int TargetId;

      internal bool MatchesId(MainForm.SoilLayer3 ca)
      {
         return ca.GetLayerNumber() == this.TargetId;
      }
   }

   private sealed class FilterContext
   {
      public int Category;

      public double Scale;

      /// <summary>
      /// A layer qualifies only if its sample count equals Category and its stiffness is above
      /// 1E-09, which excludes zero and negative stiffness.
      /// </summary>
      internal bool IsCategoryValid(MainForm.SoilLayer3 ca)
      {
         return ca.GetSampleCount() == this.Category && ca.GetStiffness() > 1E-09;
      }

      /// <summary>
      /// Feeds the layer's velocity and stiffness, together with the shared Scale, into
      /// EvaluateLiquefaction and returns its six-part tuple unchanged.
      /// </summary>
      internal ValueTuple<double, double, double, double, bool, string> ComputeTuple(MainForm.SoilLayer3 ca)
      {
         return MainForm.EvaluateLiquefaction(ca.GetVelocity(), ca.GetStiffness(), this.Scale);
      }

      /// <summary>
      /// ProjectFirst and ProjectScaled compute the same value: Item1 of the tuple passed with
      /// Scale to ComputeSiteFactor.
      /// </summary>
      internal double ProjectFirst(ValueTuple<double, double, double, double, bool, string> x)
      {
         return MainForm.ComputeSiteFactor(x.Item1, this.Scale);
      }

      internal double ProjectScaled(ValueTuple<double, double, double, double, bool, string> x)
      {
         return MainForm.ComputeSiteFactor(x.Item1, this.Scale);
      }
   }

   private sealed class CandidateFilter
   {
      public double? Threshold;

      public List<MainForm.AnalysisOptions3> Candidates;

      /// <summary>
      /// Threshold must hold a value, since reading Value on an empty nullable throws
      /// InvalidOperationException. The tests run in order and short-circuit, so the candidate scan
      /// runs only for layers whose midpoint is above Threshold + 1E-09 and whose friction angle is
      /// above 1E-09.
      /// </summary>
      internal bool HasMatchingCandidate(MainForm.SoilLayer3 ca)
      {
         MainForm.CandidateMatcher cb = new MainForm.CandidateMatcher();
         cb.Sample = ca;
         return cb.Sample.GetMidpoint() > this.Threshold.Value + 1E-09 && cb.Sample.GetFrictionAngle() > 1E-09 && Enumerable.Any<MainForm.AnalysisOptions3>(this.Candidates, new Func<MainForm.AnalysisOptions3, bool>(cb.MatchesSample));
      }
   }

   private sealed class CandidateMatcher
   {
      public MainForm.SoilLayer3 Sample;

      /// <summary>
      /// A candidate matches when its MethodId equals the layer's sample count and it is enabled.
      /// </summary>
      internal bool MatchesSample(MainForm.AnalysisOptions3 ca)
      {
         return ca.MethodId == this.Sample.GetSampleCount() && ca.IsEnabled;
      }
   }

   private sealed class PanelContext
   {
      public MainForm.AnalysisResult6 Stage;

      /// <summary>
      /// Height left after ca, floored at zero. A height of 10 with ca = 4 gives 6; with ca = 12 it
      /// gives 0, not -2.
      /// </summary>
      internal double RemainingAfter(double ca)
      {
         return Math.Max(0.0, this.Stage.Height - ca);
      }
   }

   private sealed class ChartSeries
   {
      public IReadOnlyList<double> FirstSeries;

      public IReadOnlyList<double> SecondSeries;

      /// <summary>
      /// ChartSeries, ClampedChartSeries and SeriesData share this pattern: a finite test on two
      /// parallel lists, plus readers that return the stored elements unchanged.
      /// </summary>
      internal bool IsFinitePair(int ca)
      {
         return double.IsFinite(this.FirstSeries[ca]) && double.IsFinite(this.SecondSeries[ca]);
      }

      internal double ReadFirst(int ca)
      {
         return this.FirstSeries[ca];
      }

      internal double ReadFirstFast(int ca)
      {
         return this.FirstSeries[ca];
      }

      internal double ReadSecond(int ca)
      {
         return this.SecondSeries[ca];
      }

      internal double ReadSecondFast(int ca)
      {
         return this.SecondSeries[ca];
      }
   }

   private sealed class ClampedChartSeries
   {
      public IReadOnlyList<double> First;

      public IReadOnlyList<double> Second;
      internal bool HasFiniteValues(int ca)
      {
         return double.IsFinite(this.First[ca]) && double.IsFinite(this.Second[ca]);
      }

      internal double ReadFirst(int ca)
      {
         return this.First[ca];
      }

      internal double ReadFirstFast(int ca)
      {
         return this.First[ca];
      }

      internal double ReadSecond(int ca)
      {
         return this.Second[ca];
      }
   }

   private sealed class SeriesData
   {
      public IReadOnlyList<double> Primary;

      public IReadOnlyList<double> Secondary;
      internal bool HasFiniteEntry(int ca)
      {
         return double.IsFinite(this.Primary[ca]) && double.IsFinite(this.Secondary[ca]);
      }

      internal double ReadPrimary(int ca)
      {
         return this.Primary[ca];
      }

      internal double ReadSecondary(int ca)
      {
         return this.Secondary[ca];
      }
   }

   private sealed class ReportContext
   {
      public MainForm.AnalysisResult6 Stage;

      /// <summary>
      /// Same clamped subtraction as PanelContext.RemainingAfter: Height minus ca, never below
      /// zero.
      /// </summary>
      internal double SlackAfter(double ca)
      {
         return Math.Max(0.0, this.Stage.Height - ca);
      }
   }

   private sealed class PhaseMatchFilter
   {
      public MainForm.LayerRecord Phase;

      /// <summary>
      /// Matches layers whose layer number equals the Index of the given layer record.
      /// </summary>
      internal bool MatchesPhase(MainForm.SoilLayer3 ca)
      {
         return ca.GetLayerNumber() == this.Phase.Index;
      }
   }

   private sealed class SampleIdMatchFilter
   {
      public MainForm.SoilLayer3 Sample;

      /// <summary>
      /// Matches any layer sharing the sample's layer number, including the sample itself.
      /// </summary>
      internal bool MatchesSampleId(MainForm.SoilLayer3 ca)
      {
         return ca.GetLayerNumber() == this.Sample.GetLayerNumber();
      }
   }

   private sealed class RecordFlagFilter
   {
      public bool ExpectedFlag;

      /// <summary>
      /// Keeps records whose IsComplete equals ExpectedFlag; AltRecordFlagFilter applies the same
      /// test with its own field.
      /// </summary>
      internal bool MatchesFlag(MainForm.ListRecord ca)
      {
         return ca.IsComplete == this.ExpectedFlag;
      }
   }

   private sealed class AltRecordFlagFilter
   {
      public bool ExpectedAltFlag;

      internal bool MatchesAltFlag(MainForm.ListRecord ca)
      {
         return ca.IsComplete == this.ExpectedAltFlag;
      }
   }

   private sealed class KeyLookupFilter
   {
      public MainForm Owner;

      public List<string> Keys;

      /// <summary>
      /// Empty or whitespace keys are rejected before the owner's entriesByName lookup is made.
      /// </summary>
      internal bool IsKnownKey(string ca)
      {
         return !string.IsNullOrWhiteSpace(ca) && this.Owner.entriesByName.ContainsKey(ca);
      }
   }

   /// <summary>
   /// One instance is shared by every ItemContext in a batch. ItemIndex names the item now being
   /// analysed, and KeyFilter.Keys.Count gives the batch size shown in progress text.
   /// </summary>
   private sealed class BatchContext
   {
      public int ItemIndex;

      public MainForm.AnalysisOptions4 RunOptions;

      public CancellationToken CancelToken;

      public MainForm.KeyLookupFilter KeyFilter;
   }

   private sealed class ItemContext
   {
      public string Label;

      public int Index;

      public MainForm.SeismicRecord Profile;

      public Progress<MainForm.AnalysisProgress2> Progress;

      public MainForm.BatchContext Context;
      internal void ReportItem(MainForm.AnalysisProgress2 ca)
      {
         // Progress reports from an item that is no longer current are dropped, so a late report
         // cannot overwrite the text of the item that is running.
         if (this.Context.ItemIndex != this.Index)
         {
            return;
         }
         this.Context.KeyFilter.Owner.ShowProgressFraction(this.Index, this.Context.KeyFilter.Keys.Count, ca.Amplitude);
         // Converts the clamped fraction to a percentage: 0.437 becomes 43.7, and 1.3 becomes 100.
         double cb = Math.Clamp(ca.Amplitude, 0.0, 1.0) * 100.0;
         string cc;
         // The shot segment appears only for a positive ShotIndex.
         if (ca.ShotIndex <= 0)
         {
            cc = "";
         }
         else
         {
            cc = Messages.bDK() + ca.ShotIndex.ToString(Messages.cg());
         }
         string cd;
         // The negated test also empties the offset segment when MaxOffset is NaN, not only when
         // it is zero or negative.
         if (!(ca.MaxOffset > 0.0))
         {
            cd = "";
         }
         else
         {
            cd = Messages.bDk() + ca.FirstBreak.ToString(Messages.cI()) + Messages.GF() + ca.MaxOffset.ToString(Messages.cI()) + Messages.Bcl();
         }
         string ce = "";
         // The detailed block needs a finite, positive MinOffset. Inside it, the threshold piece
         // and the frequency piece are each left empty when their value is not finite.
         if (double.IsFinite(ca.MinOffset) && ca.MinOffset > 0.0)
         {
            string cl;
            if (!double.IsFinite(ca.Threshold))
            {
               cl = "";
            }
            else
            {
               cl = Messages.bDL() + ca.Threshold.ToString(Messages.cI());
            }
            string ch = cl;
            string co;
            if (!double.IsFinite(ca.Frequency))
            {
               co = "";
            }
            else
            {
               string cm = Messages.bDl() + ca.Frequency.ToString(Messages.es()) + Messages.bDM() + ca.Bandwidth.ToString(Messages.es()) + Messages.bDm() + ca.Damping.ToString(Messages.es());
               string cn;
               // The polarity and energy piece is added only for a positive Polarity.
               if (ca.Polarity <= 0)
               {
                  cn = "";
               }
               else
               {
                  cn = Messages.bDN() + ca.Polarity + Messages.bDn() + ca.Energy.ToString(Messages.cI()) + Messages.BCP();
               }
               co = cm + cn;
            }
            string ci = co;
            ce = Messages.bDO() + ca.MinOffset.ToString(Messages.eN()) + Messages.bDo() + ca.SampleCount + ch + Messages.bDP() + ca.Channel + Messages.bDp() + ca.Weight.ToString(Messages.bDQ()) + ci;
         }
         string cf = ca.IsValid ? string.Concat(Messages.bDq(), Lang.Translate(Messages.JH())) : "";
         System.Windows.Forms.Label cq = this.Context.KeyFilter.Owner.ModeDescriptionLabel;
         // Builds the mode label from the item label, its 1-based position (Index 0 of 3 keys
         // shows as 1 of 3), the percentage and the translated detail pieces.
         cq.Text = Lang.Translate(Messages.JE()) + Messages.Bx() + this.Label + Messages.cu() + (this.Index + 1) + Messages.GF() + this.Context.KeyFilter.Keys.Count + Messages.Btu() + Lang.Translate(Messages.JF()) + Messages.BDm() + cb.ToString(Messages.cK()) + Messages.HN() + Lang.Translate(ca.Label) + Lang.Translate(cd) + Lang.Translate(cc) + Lang.Translate(ce) + Lang.Translate(cf);
         // A valid report turns the label Firebrick; any other report turns it DarkOrange.
         this.Context.KeyFilter.Owner.ModeDescriptionLabel.ForeColor = (ca.IsValid ? Color.Firebrick : Color.DarkOrange);
         ToolStripStatusLabel ct = this.Context.KeyFilter.Owner.statusLabel;
         // The status bar gets a shorter form of the same text, without the offset, shot or detail
         // pieces.
         ct.Text = Lang.Translate(Messages.JE()) + Messages.HN() + Lang.Translate(Messages.JF()) + Messages.Dj() + (this.Index + 1) + Messages.GF() + this.Context.KeyFilter.Keys.Count + Messages.bDR() + cb.ToString(Messages.cK()) + Messages.HN() + Lang.Translate(ca.Label) + (ca.IsValid ? (Messages.HN() + Lang.Translate(Messages.JH())) : "");
      }

      internal MainForm.AnalysisResult5 Solve()
      {
         // Runs the analysis on this item's profile with the batch-wide options and cancellation
         // token. Progress goes through this item's own Progress object, so ReportItem receives
         // it.
         return this.Context.KeyFilter.Owner.RunAnalysis(this.Profile, this.Context.RunOptions, this.Progress, this.Context.CancelToken);
      }
   }

   private sealed partial class RunContext
   {
      /// <summary>
      /// When null, Report returns at once and no progress is produced.
      /// </summary>
      public IProgress<MainForm.AnalysisProgress2>? ProgressSink;

      /// <summary>
      /// LastFraction and LastReportTicks hold the last sent fraction and its tick time, which
      /// Report uses to throttle and to keep progress from moving backward.
      /// </summary>
      public double LastFraction;

      public long LastReportTicks;

      public MainForm.AnalysisOptions4 Options;

      public MainForm.SeismicRecord Profile;

      public int StepCount;

      public double MaxSpan;

      public MainForm Owner;

      /// <summary>
      /// Incremented on every Step call, and checked against ReportEvery to decide which steps are
      /// sampled into SeriesByKey.
      /// </summary>
      public int EvalCount;

      public int AcceptedCount;

      public double MinValue;

      public int MaxIndex;

      public double MaxValueSeen;

      public double MaxTime;

      /// <summary>
      /// Cleared by the first Step whose cd argument is false; RestartCount counts every such step.
      /// </summary>
      public bool FreshStart;

      public int RestartCount;

      public MainForm.BlockItem[] Sections;

      public Dictionary<int, MainForm.AnalysisResult6> StageByKey;

      public Dictionary<int, MainForm.Result> ResultByKey;

      public double[] Frequencies;

      public double[] Damping;

      /// <summary>
      /// The entry for a column must be non-null whenever that column's Mode can grow, because Step
      /// adds to it without a null check.
      /// </summary>
      public List<double>?[] HistoryPerSegment;

      public double BestFraction;

      public double BestPoint;

      public int BestKey;

      public double[] PeakPercent;

      public double[] PeakSlope;

      public MainForm.LayerResult[] LastSegments;

      public Dictionary<int, MainForm.LayerStats> TrackerByKey;

      /// <summary>
      /// Must be non-zero, because Step takes EvalCount modulo this value.
      /// </summary>
      public int ReportEvery;

      public Dictionary<int, MainForm.Series> SeriesByKey;

      public int ColumnCount;

      /// <summary>
      /// Holds the per-column values used at the last matrix rebuild. Later steps measure their
      /// relative change against these values.
      /// </summary>
      public double[] PrevFlows;

      public double[] Solution;

      public double[] BaseMatrix;

      public double[] Rhs;

      public bool HasCorrection;

      /// <summary>
      /// Solution is read as a row-major Dimension by Dimension array, so Correction lands on its
      /// last diagonal element.
      /// </summary>
      public int Dimension;

      public double Correction;

      public int Depth;

      public MainForm.Integrator Integrator;

      public double[] Velocities;

      public double[] Displacements;

      public double[] Accelerations;

      /// <summary>
      /// XHistory stays strictly increasing, and YHistory holds one value for each of its entries.
      /// </summary>
      public List<double>? XHistory;

      public List<double>? YHistory;

      public int PendingSteps;

      public int RefineCount;
      internal void Report(double ca, string cb, int cc = 0, int cd = 0, double ce = 0.0, bool cf = false, double cg = double.NaN, int ch = 0, double ci = double.NaN, int cj = 0, double ck = double.NaN, double cl = double.NaN, double cm = double.NaN, double cn = double.NaN, int co = 0, double cp = double.NaN)
      {
         if (this.ProgressSink == null)
         {
            return;
         }
         // Clamps the fraction to [0, 1] before any throttling decision is made.
         ca = Math.Clamp(ca, 0.0, 1.0);
         long cq = Environment.TickCount64;
         // Unless forced by cf, a report is dropped when the fraction has risen by less than 0.002
         // and under 180 ms have passed. For example, after 0.500 sent at tick 1000, a report of
         // 0.501 at tick 1100 is dropped, but at tick 1180 it is sent.
         if (!cf && ca < this.LastFraction + 0.002 && cq - this.LastReportTicks < 180L)
         {
            return;
         }
         // Keeps the reported fraction from moving backward, even for a forced report with a lower
         // value.
         ca = Math.Max(ca, this.LastFraction);
         this.LastFraction = ca;
         this.LastReportTicks = cq;
         double cr = this.Options.GetTolerance();
         // Ratio of ci to the tolerance, or NaN when either value is unusable.
         double cs = (double.IsFinite(ci) && cr > 0.0) ? (ci / cr) : double.NaN;
         bool cu;
         bool cv;
         // Below 6 samples, a report is valid when cg is positive and at most Depth / 64 (0.5 for
         // a depth of 32), or when the ratio reaches 0.95. From 6 samples up, every report counts
         // as valid.
         if (ch < 6)
         {
            cu = (double.IsFinite(cg) && cg > 0.0 && cg <= this.Profile.Depth / 64.0);
            cv = (cu || (double.IsFinite(cs) && cs >= 0.95));
         }
         else
         {
            cv = true;
         }
         bool ct = cv;
         MainForm.AnalysisProgress2 cx = new MainForm.AnalysisProgress2();
         cx.Amplitude = ca;
         cx.Label = cb;
         cx.ShotIndex = cc;
         // Index and first-break values are clamped into their ranges, and a negative MaxSpan is
         // treated as 0.
         cx.ReceiverIndex = Math.Clamp(cd, 0, this.StepCount);
         cx.TraceCount = this.StepCount;
         cx.FirstBreak = Math.Clamp(ce, 0.0, Math.Max(0.0, this.MaxSpan));
         cx.MaxOffset = Math.Max(0.0, this.MaxSpan);
         cx.MinOffset = cg;
         cx.SampleCount = ch;
         cx.StackFold = ci;
         cx.Gain = cr;
         cx.Threshold = cs;
         cx.Channel = cj;
         cx.Weight = ck;
         cx.Frequency = cl;
         cx.Bandwidth = cm;
         cx.Damping = cn;
         cx.Polarity = co;
         cx.Energy = cp;
         cx.IsValid = ct;
         this.ProgressSink.Report(cx);
      }

      internal double ComputeFraction(MainForm.SoilLayer3 ca)
      {
         MainForm.AnalysisResult4 tfrConfig;
         // Uses the MassFactor from resultsById when the layer number is present there; otherwise
         // it uses the layer's SoilFactor. A null from either source becomes 0.5. The value is
         // then divided by 100 and clamped to [0.0001, 0.3], so 12 gives 0.12, 50 gives 0.3, and
         // null gives 0.005.
         return Math.Clamp(((this.Owner.resultsById.TryGetValue(ca.GetLayerNumber(), out tfrConfig) ? tfrConfig.MassFactor : ca.SoilFactor()) ?? 0.5) / 100.0, 0.0001, 0.3);
      }

      internal void Step(int ca, double cb, double cc, bool cd, int ce, double cf, double cg, double ch, MainForm.LayerResult[] ci, double cj, double ck, MainForm.Accumulator cl, int cm)
      {
         // Runs once per accepted step, with segment index ca and fraction cb within that segment.
         // It updates the counters and extremes, folds each layer's result into Sections and the
         // trackers, optionally rebuilds the matrix and solves increments, extends the history,
         // and finally reports progress.
         int cx = this.EvalCount;
         this.EvalCount = cx + 1;
         cx = this.AcceptedCount;
         this.AcceptedCount = cx + 1;
         this.MinValue = Math.Min(this.MinValue, cc);
         this.MaxIndex = Math.Max(this.MaxIndex, ce);
         this.MaxValueSeen = Math.Max(this.MaxValueSeen, cf);
         this.MaxTime = Math.Max(this.MaxTime, cj);
         if (!cd)
         {
            this.FreshStart = false;
            cx = this.RestartCount;
            this.RestartCount = cx + 1;
         }
         MainForm.Accumulator dy = cl;
         cx = dy.A();
         dy.A(cx + 1);
         cl.a(Math.Max(cl.a(), ce));
         cl.A(Math.Max(cl.B(), cf));
         cl.a(Math.Max(cl.b(), cg));
         cl.B(Math.Max(cl.C(), ch));
         cl.A(cl.c() & cd);
         // Marks the final step: the last segment index (Offsets.Count - 2) reached at a fraction
         // of practically 1.
         bool cn = ca == this.Profile.Offsets.Count - 2 && cb >= 0.999999999999;
         // Absolute position of the step. It uses Samples[ca] when available, otherwise (ca + cb)
         // times Depth; for example, ca = 2, cb = 0.25 and Depth = 4 give 9.
         double co = (this.Profile.Samples.Count > ca) ? (this.Profile.Samples[ca] + cb * this.Profile.Depth) : (((double) ca + cb) * this.Profile.Depth);
         double cp = double.NaN;
         double cq = double.NaN;
         double cr = double.NaN;
         int cs = 0;
         double ct = double.NaN;
         bool cu = false;
         for (int cy = 0; cy < this.ColumnCount; cy++)
         {
            int cz = this.Sections[cy].Mode;
            double da = this.Sections[cy].Top;
            double db = this.Sections[cy].Bottom;
            int dc = this.Owner.Layers[cy].GetLayerNumber();
            MainForm.AnalysisResult6 dd;
            MainForm.Result de;
            // Only layers with both a stage and a result entry are integrated; other layers still
            // have their Sections and trackers updated below.
            if (this.StageByKey.TryGetValue(dc, out dd) && this.ResultByKey.TryGetValue(dc, out de))
            {
               double dh = this.Frequencies[cy];
               MainForm.IntegrateStep(de, dd, db, da, ci[cy].Profile.Bottom, ci[cy].Profile.Top, co, cc);
               double di = de.Mean;
               // In Detailed mode, a layer whose mean moved by more than 1E-14 is refined from the
               // old and new values, and cu records that an increment solve is needed after the
               // loop.
               if (this.Options.GetOptions() == MainForm.AnalysisMode2.Detailed && Math.Abs(di - dh) > 1E-14)
               {
                  double dn = (cy < this.Damping.Length) ? this.Damping[cy] : 1.0;
                  ci[cy] = this.Owner.RefineCandidate(cy, ci[cy], dh, di, dn);
                  cu = true;
               }
               this.Frequencies[cy] = di;
               double dj = Math.Clamp(di, 0.0, 1.0);
               double dk = (cy < this.Damping.Length) ? this.Damping[cy] : 1.0;
               double dl;
               double dm;
               MainForm.ComputeRatios(dj, dk, out dl, out dm);
               // Tracks the layer with the highest clamped mean, and the smallest of each ratio,
               // across the layers processed in this step.
               if (!double.IsFinite(cp) || dj > cp)
               {
                  cp = dj;
                  cs = this.Owner.Layers[cy].GetLayerNumber();
                  ct = this.Owner.Layers[cy].GetMidpoint();
               }
               cq = (!double.IsFinite(cq) ? dl : Math.Min(cq, dl));
               cr = (!double.IsFinite(cr) ? dm : Math.Min(cr, dm));
            }
            this.Sections[cy] = ci[cy].Profile;
            // Sections still holds the previous profile until this point, so cz is compared with
            // the new Mode. A rise records the new MinValue and may update the best fraction seen
            // across all layers.
            if (this.Sections[cy].Mode > cz && double.IsFinite(this.Sections[cy].MinValue))
            {
               this.HistoryPerSegment[cy].Add(this.Sections[cy].MinValue);
               if (double.IsFinite(this.Sections[cy].MaxValue) && (!double.IsFinite(this.BestFraction) || this.Sections[cy].MaxValue > this.BestFraction))
               {
                  this.BestFraction = this.Sections[cy].MaxValue;
                  this.BestPoint = this.Sections[cy].MinValue;
                  this.BestKey = this.Owner.Layers[cy].GetLayerNumber();
               }
            }
            this.PeakPercent[cy] = Math.Max(this.PeakPercent[cy], Math.Abs(this.Sections[cy].Top) * 100.0);
            this.PeakSlope[cy] = Math.Max(this.PeakSlope[cy], Math.Abs(this.Sections[cy].Bottom));
            this.LastSegments[cy] = ci[cy];
            int df = this.Owner.Layers[cy].GetLayerNumber();
            long dg = Stopwatch.GetTimestamp();
            MainForm.LayerStats ef = this.TrackerByKey[df];
            MainForm.ListRecord hs = MainForm.BuildOutputRow(ci[cy], this.EvalCount, co, this.Owner.Layers[cy], false);
            ef.AddPoint(in hs);
            // The non-short-circuit | joins the sampling test with the final-step flag. The row is
            // plotted when EvalCount is a multiple of ReportEvery, on the final step, or when the
            // layer is saturated.
            if (this.EvalCount % this.ReportEvery == 0 | cn || ci[cy].IsSaturated)
            {
               this.SeriesByKey[df].FirstArrivals.Add(co);
               this.SeriesByKey[df].Offsets.Add(this.Sections[cy].Top * 100.0);
               this.SeriesByKey[df].Times.Add(this.Sections[cy].Bottom);
            }
            // Adds the time spent on this layer's bookkeeping to the static counter
            // ThreadStepCount3.
            MainForm.ThreadStepCount3 += Stopwatch.GetTimestamp() - dg;
         }
         if (this.Options.GetOptions() == MainForm.AnalysisMode2.Detailed)
         {
            bool dp = false;
            double[] dq = new double[this.ColumnCount];
            for (int dr = 0; dr < this.ColumnCount; dr++)
            {
               double ds;
               double dt;
               double du;
               // Each column's new value is the larger of the smoothing factor and its ratio. A
               // change of more than 5% against PrevFlows, whose floor is 1E-09 to avoid dividing
               // by zero, triggers a rebuild. For example, a previous value of 0.10 and a new
               // value of 0.106 differ by 6%.
               MainForm.ComputeRatios(this.Frequencies[dr], (dr < this.Damping.Length) ? this.Damping[dr] : 1.0, out ds, out du);
               dq[dr] = Math.Max(this.Options.GetSmoothingFactor(), ds);
               dt = Math.Max(1E-09, this.PrevFlows[dr]);
               if (Math.Abs(dq[dr] - dt) / dt > 0.05)
               {
                  dp = true;
               }
            }
            if (dp)
            {
               double[] dv = new double[this.ColumnCount];
               for (int dw = 0; dw < this.ColumnCount; dw++)
               {
                  // Per-column coefficient: yield times the new value, divided by a thickness with
                  // a floor of 1E-09.
                  dv[dw] = this.Owner.Layers[dw].GetYield() * dq[dw] / Math.Max(1E-09, this.Owner.Layers[dw].GetThickness());
               }
               this.Solution = this.Owner.BuildModalDampingMatrix(this.BaseMatrix, dv, this.Rhs);
               if (this.HasCorrection)
               {
                  this.Solution[(this.Dimension - 1) * this.Dimension + (this.Dimension - 1)] += this.Correction;
               }
               // PrevFlows changes only when a rebuild happens, so a slow drift is measured
               // against the last rebuild, not the previous step, and still triggers once it
               // passes 5%.
               Array.Copy(dq, this.PrevFlows, this.ColumnCount);
               cx = this.Depth;
               this.Depth = cx + 1;
            }
         }
         // The non-short-circuit & still needs both Detailed mode and at least one refined layer
         // in this step before increments are solved.
         if (this.Options.GetOptions() == MainForm.AnalysisMode2.Detailed & cu)
         {
            double dx = this.Integrator.A(ca, cb).Item2;
            this.Owner.SolveIncrements(this.Options, this.BaseMatrix, this.Solution, this.Correction, ck, dx, this.Velocities, this.Displacements, this.Accelerations, this.Sections);
         }
         // The first acceleration, or 0 when there is none, has ck added unless Options.a()
         // returns true.
         double cv = this.Options.a() ? ((this.Accelerations.Length != 0) ? this.Accelerations[0] : 0.0) : (((this.Accelerations.Length != 0) ? this.Accelerations[0] : 0.0) + ck);
         // A position above the last one by more than 1E-12 is appended; an equal position
         // overwrites the last y; a smaller position is ignored.
         if (this.XHistory.Count == 0 || co > this.XHistory[this.XHistory.Count - 1] + 1E-12)
         {
            this.XHistory.Add(co);
            this.YHistory.Add(cv);
         }
         else if (Math.Abs(co - this.XHistory[this.XHistory.Count - 1]) <= 1E-12)
         {
            this.YHistory[this.YHistory.Count - 1] = cv;
         }
         // Maps step progress into the 0.02–0.88 band. For example, ca = 4, cb = 0.5 and StepCount
         // = 9 give 0.5, which becomes 0.45.
         double cw = Math.Clamp(((double) ca + cb) / this.StepCount, 0.0, 1.0);
         this.Report(0.02 + 0.86 * cw, Messages.aSa(), this.AcceptedCount, ca + 1, co, false, cc, cm, cj, ce, cf, cp, cq, cr, cs, ct);
      }
   }
}
