/*
 * Supplies small helpers that MainForm's list, grid, chart and analysis code can pass where a
 * selector, predicate or callback is expected. DelegateCache turns result records into
 * culture-formatted string rows for export, pulls single values or value triples out of records,
 * tests numbers for finiteness and sign, and reads DataGridView cells into text or number pairs.
 * The other nested classes hold public fields that their one-line methods read, such as a target
 * spectrum, a damping value, an index, a centre or a tolerance target, so those fields must be
 * assigned before any method is called. SpectrumComputation is the largest: for one index it
 * transforms two input spectra, records their peaks and builds a thinned Series.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Windows.Forms;
using QuadeLin.Cizim;
using Dialogs;
namespace GarbeRia;
public partial class MainForm : Form
{
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Builds a 12-entry row in which each string's position is its column, so inserting or
        /// reordering entries shifts every later column. Every number is formatted with
        /// MainForm.GetCulture(), so decimal separators follow that culture. A non-finite Modulus
        /// (NaN or infinity) becomes the not-available text instead of a number, and the last
        /// column shows the comment prefix followed by Comment only when IsCompleted is true.
        /// </summary>
        internal IReadOnlyList<string> ExportFullRow(AnalysisResult6 item)
        {
            return new string[]
            {
                item.Id.ToString(MainForm.GetCulture()),
                item.Name,
                item.Depth.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.Pressure.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                item.Height.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.Stress.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                item.Strain.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                double.IsFinite(item.Modulus) ? item.Modulus.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()) : Resources.Messages.NotAvailableText(),
                item.Porosity.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                item.IsSaturated ? Resources.Messages.SaturatedText() : Resources.Messages.UnsaturatedText(),
                item.Friction.ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                item.IsCompleted ? Resources.Messages.CommentPrefix() + item.Comment : Resources.Messages.DefaultMarkText()
            };
        }

        /// <summary>
        /// Returns Depth, the same value that ReadPeriodValue returns.
        /// </summary>
        internal double ReadPeriod(AnalysisResult6 item)
        {
            return item.Depth;
        }

        /// <summary>
        /// Builds a 13-entry row. Unlike ExportFullRow it adds unit weight, period, reference mode,
        /// amplitude, acceleration, shear velocity and thickness, and Period goes through
        /// NumberFormatting.FormatNumber with 4 rather than through a resource format string.
        /// </summary>
        internal IReadOnlyList<string> ExportShortRow(AnalysisResult6 item)
        {
            return new string[]
            {
                item.Id.ToString(MainForm.GetCulture()),
                item.Name,
                item.Depth.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.Porosity.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                item.UnitWeight.ToString(Resources.Messages.StressFormat(), MainForm.GetCulture()),
                item.Friction.ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                NumberFormatting.FormatNumber(item.Period, MainForm.GetCulture(), 4),
                MainForm.DescribeReferenceMode(item.Settings),
                item.Amplitude.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.Acceleration.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.ShearVelocity.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.Height.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.Thickness.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture())
            };
        }

        /// <summary>
        /// Builds a 10-entry row. The eighth column is Height minus Limit floored at zero, so
        /// Height 5 and Limit 7 give 0, and Height 9 and Limit 7 give 2. The last two columns come
        /// from GetMinFiniteL and GetMinFiniteM applied to the whole item.
        /// </summary>
        internal IReadOnlyList<string> ExportDetailRow(AnalysisResult6 item)
        {
            return new string[]
            {
                item.Id.ToString(MainForm.GetCulture()),
                item.Depth.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                NumberFormatting.FormatNumber(item.Ratio, MainForm.GetCulture(), 4),
                item.Bias.ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                item.Gain.ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                item.Limit.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.Threshold.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                Math.Max(0d, item.Height - item.Limit).ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                MainForm.GetMinFiniteL(item).ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                MainForm.GetMinFiniteM(item).ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture())
            };
        }

        /// <summary>
        /// Builds a 9-entry row where each optional value shows the not-available text when it has
        /// no value instead of a number.
        /// </summary>
        internal IReadOnlyList<string> ExportSummaryRow(AnalysisResult6 item)
        {
            // Local helper shared by the nullable columns; every value it formats uses
            // LengthFormat, whichever column it fills.
            string FormatOptional(double? value)
            {
                return value.HasValue
                    ? value.Value.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture())
                    : Resources.Messages.NotAvailableText();
            }

            // The two FirstDepthAtLevel columns use levels 0.9 and 0.99 and sit on either side of
            // ExpectedValue, so the column order is not sorted by level.
            return new string[]
            {
                item.Id.ToString(MainForm.GetCulture()),
                item.Depth.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                FormatOptional(item.MinRatio),
                FormatOptional(item.MaxRatio),
                FormatOptional(MainForm.FirstDepthAtLevel(item, 0.9)),
                FormatOptional(item.ExpectedValue),
                FormatOptional(MainForm.FirstDepthAtLevel(item, 0.99)),
                item.RunCount.ToString(MainForm.GetCulture()),
                item.IsCompleted ? Resources.Messages.CommentPrefix() + item.Comment : Resources.Messages.DefaultMarkText()
            };
        }

        /// <summary>
        /// True when Bias is at least 0.95; a Bias of exactly 0.95 counts, and NaN fails.
        /// </summary>
        internal bool HasHighConfidence(AnalysisResult6 item)
        {
            return item.Bias >= 0.95;
        }

        /// <summary>
        /// Threshold 0.8 is lower than the one in HasHighConfidence, so every item that passes that
        /// test also passes this one. A Bias of 0.9 passes only this one.
        /// </summary>
        internal bool HasMediumConfidence(AnalysisResult6 item)
        {
            return item.Bias >= 0.8;
        }

        internal double ReadConfidence(AnalysisResult6 item)
        {
            return item.Bias;
        }

        internal double ReadPeriodValue(AnalysisResult6 item)
        {
            return item.Depth;
        }

        /// <summary>
        /// Builds an 8-entry row. StartTime uses FormatNumber with 4 while EndTime uses
        /// LengthFormat, so the two times can show different precision. The last column shows the
        /// default mark when Enabled is true and the disabled text otherwise.
        /// </summary>
        internal IReadOnlyList<string> ExportComponentRow(Check item)
        {
            return new string[]
            {
                item.ShotCount.ToString(MainForm.GetCulture()),
                item.Offset.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.GeophoneCount.ToString(MainForm.GetCulture()),
                item.Spacing.ToString(Resources.Messages.SpacingFormat(), MainForm.GetCulture()),
                NumberFormatting.FormatNumber(item.StartTime, MainForm.GetCulture(), 4),
                item.EndTime.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.Interval.ToString(Resources.Messages.RatioFormat(), MainForm.GetCulture()),
                item.Enabled ? Resources.Messages.DefaultMarkText() : Resources.Messages.DisabledText()
            };
        }

        /// <summary>
        /// Uses the layer number from GetLayerNumber as the index value.
        /// </summary>
        internal int ReadSampleIndex(SoilLayer3 layer)
        {
            return layer.GetLayerNumber();
        }

        /// <summary>
        /// Builds a 9-entry row. Width and Height go through FormatNumber with 4, Spacing uses the
        /// angle format, and the last column shows the default mark when IsEnabled is true and the
        /// inactive text otherwise.
        /// </summary>
        internal IReadOnlyList<string> ExportModeRow(Event item)
        {
            return new string[]
            {
                item.Rows.ToString(MainForm.GetCulture()),
                item.Columns.ToString(MainForm.GetCulture()),
                NumberFormatting.FormatNumber(item.Width, MainForm.GetCulture(), 4),
                NumberFormatting.FormatNumber(item.Height, MainForm.GetCulture(), 4),
                item.Spacing.ToString(Resources.Messages.AngleFormat(), MainForm.GetCulture()),
                item.Offset.ToString(Resources.Messages.LengthFormat(), MainForm.GetCulture()),
                item.Radius.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.Angle.ToString(Resources.Messages.ValueFormat(), MainForm.GetCulture()),
                item.IsEnabled ? Resources.Messages.DefaultMarkText() : Resources.Messages.InactiveText()
            };
        }

        internal string ReadLabel(AnalysisResult3 item)
        {
            return item.Name;
        }

        /// <summary>
        /// Pairs the text, unchanged, with false.
        /// </summary>
        internal (string, bool) WrapLabel(string text)
        {
            return (text, false);
        }

        internal string ReadName(AnalysisResult3 item)
        {
            return item.Name;
        }

        /// <summary>
        /// Each MakeTriple method returns MinFrequency and MaxFrequency as the first two items and
        /// a different record field as the third, so ReadTupleFirst on any of them yields
        /// MinFrequency.
        /// </summary>
        internal (double, double, double) MakeTripleD(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Step);
        }

        internal (double, double, double) MakeTripleH(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Offset);
        }

        /// <summary>
        /// Tests Threshold, the same field MakeTripleI places third, so NaN or infinite thresholds
        /// can be told apart before that triple is used.
        /// </summary>
        internal bool IsIntensityFinite(BlockRecord item)
        {
            return double.IsFinite(item.Threshold);
        }

        internal (double, double, double) MakeTripleI(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Threshold);
        }

        /// <summary>
        /// Tests Weight, the field MakeTripleJ places third.
        /// </summary>
        internal bool IsJValueFinite(BlockRecord item)
        {
            return double.IsFinite(item.Weight);
        }

        internal (double, double, double) MakeTripleJ(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Weight);
        }

        internal (double, double, double) MakeTripleF(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Stiffness);
        }

        internal (double, double, double) MakeTripleK(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Gain);
        }

        internal (double, double, double) MakeTripleE(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Amplitude);
        }

        internal (double, double, double) MakeTripleEpsilon(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Damping);
        }

        internal (double, double, double) MakeTripleDigit(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Tolerance);
        }

        internal (double, double, double) MakeTripleL(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.UpperBound);
        }

        internal (double, double, double) MakeTripleM(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Period);
        }

        internal (double, double, double) MakeTripleKappa(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.Bias);
        }

        internal (double, double, double) MakeTripleLambda(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, item.LowerBound);
        }

        /// <summary>
        /// Third item encodes two flags as a number: 0 when Enabled is false, whatever Verbose is;
        /// 2 when enabled and Verbose; 1 when enabled but not Verbose.
        /// </summary>
        internal (double, double, double) MakeTripleClass(BlockRecord item)
        {
            return (item.MinFrequency, item.MaxFrequency, !item.Enabled ? 0d : item.Verbose ? 2d : 1d);
        }

        internal double ReadTupleFirst((double, double, double) x)
        {
            return x.Item1;
        }

        internal double ReadSpectrumA(BoreholeSample sample)
        {
            return sample.GetStartFrequency();
        }

        /// <summary>
        /// True only for finite values above zero; 0, negative numbers, NaN and infinities all
        /// fail. The IsPositiveFinite B to F variants apply the same test.
        /// </summary>
        internal bool IsPositiveFinite(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        internal bool IsPositiveFiniteB(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        internal double ReadSpectrumA2(BoreholeSample sample)
        {
            return sample.GetEndFrequency();
        }

        /// <summary>
        /// ReadPeriodB, C and D read Coefficient2, Coefficient5 and Coefficient7, the same three
        /// fields that ChartContext2.ToScreenPointB chooses among.
        /// </summary>
        internal double ReadPeriodB(ColumnSample sample)
        {
            return sample.Coefficient2;
        }

        internal double ReadSpectrumB(BoreholeSample sample)
        {
            return sample.GetCenterFrequency();
        }

        internal double ReadPeriodC(ColumnSample sample)
        {
            return sample.Coefficient5;
        }

        internal double ReadSpectrumB2(BoreholeSample sample)
        {
            return sample.GetFrequencyStep();
        }

        internal double ReadPeriodD(ColumnSample sample)
        {
            return sample.Coefficient7;
        }

        /// <summary>
        /// Divides by 9.807, so 19.614 gives 2 and 4.9035 gives 0.5. The B and C variants do the
        /// same.
        /// </summary>
        internal double ToGravityUnits(double value)
        {
            return value / 9.807;
        }

        /// <summary>
        /// Multiplies by 100, so 0.05 gives 5. The B to F variants do the same.
        /// </summary>
        internal double ToPercent(double value)
        {
            return value * 100d;
        }

        internal double ToPercentB(double value)
        {
            return value * 100d;
        }

        internal double ToGravityUnitsB(double value)
        {
            return value / 9.807;
        }

        internal double ToGravityUnitsC(double value)
        {
            return value / 9.807;
        }

        internal double ToPercentC(double value)
        {
            return value * 100d;
        }

        internal double ToPercentD(double value)
        {
            return value * 100d;
        }

        internal double ToPercentE(double value)
        {
            return value * 100d;
        }

        internal double ToPercentF(double value)
        {
            return value * 100d;
        }

        internal bool IsPositiveFiniteC(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        internal bool IsPositiveFiniteD(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        internal bool IsPositiveFiniteE(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        internal bool IsPositiveFiniteF(double value)
        {
            return double.IsFinite(value) && value > 0d;
        }

        /// <summary>
        /// Uses the key's magnitude, so keys -3 and 3 give the same value.
        /// </summary>
        internal double AbsKey(KeyValuePair<double, SoilLayer> entry)
        {
            return Math.Abs(entry.Key);
        }

        internal SoilLayer ReadSpectrumValue(KeyValuePair<double, SoilLayer> entry)
        {
            return entry.Value;
        }

        /// <summary>
        /// The prefix match ignores case, so a title that begins with the header prefix in any
        /// letter case is rejected.
        /// </summary>
        internal bool IsNotHeaderRow(AnalysisResult5 item)
        {
            return !item.Title.StartsWith(Resources.Messages.HeaderPrefix(), StringComparison.OrdinalIgnoreCase);
        }

        internal string ReadRowText(AnalysisResult5 item)
        {
            return item.Description;
        }

        /// <summary>
        /// Compares second to first rather than first to second, so a sort using this comparer puts
        /// larger Northing values first.
        /// </summary>
        internal int CompareByB(OrderedItem first, OrderedItem second)
        {
            return second.Northing.CompareTo(first.Northing);
        }

        internal string ReadColumnHeader(DataGridViewColumn column)
        {
            return column.HeaderText;
        }

        /// <summary>
        /// A null cell value gives an empty string. Otherwise each of the three break texts is
        /// replaced in turn with the same replacement text, so the result can be written as a
        /// single line of cell text.
        /// </summary>
        internal string ReadCellText(DataGridViewCell cell)
        {
            return cell.Value?.ToString()?.Replace(Resources.Messages.CellBreakText1(), Resources.Messages.CellBreakReplacement()).Replace(Resources.Messages.CellBreakText2(), Resources.Messages.CellBreakReplacement()).Replace(Resources.Messages.CellBreakText3(), Resources.Messages.CellBreakReplacement()) ?? string.Empty;
        }

        internal object ReadCellValue(DataGridViewCell cell)
        {
            return cell.Value;
        }

        /// <summary>
        /// Cells 0 and 1 must exist. A value that ParseDouble cannot read falls back to NaN, which
        /// then fails the IsFinite checks in GetLeadingValue and GetQuadMaxAlt.
        /// </summary>
        internal (double, double) ReadRowPair(DataGridViewRow row)
        {
            return (MainForm.ParseDouble(row.Cells[0].Value, double.NaN), MainForm.ParseDouble(row.Cells[1].Value, double.NaN));
        }

        /// <summary>
        /// Accepts a pair only when the first item is finite and zero or more and the second is
        /// finite and strictly positive. For example (0, 150) passes, while (0, 0) and (NaN, 150)
        /// fail.
        /// </summary>
        internal bool GetLeadingValue((double, double) x)
        {
            return double.IsFinite(x.Item1) && x.Item1 >= 0d && double.IsFinite(x.Item2) && x.Item2 > 0d;
        }

        internal double GetQuadMax((double, double) x)
        {
            return x.Item1;
        }

        internal double GetTripleThird((double, double) x)
        {
            return x.Item1;
        }

        /// <summary>
        /// Rounds to 8 decimals, so 1.000000001 and 1.000000004 both give 1 and come out equal.
        /// </summary>
        internal double GetQuadFirstAlt((double, double) x)
        {
            return Math.Round(x.Item1, 8);
        }

        /// <summary>
        /// Returns the last element of the group, not its key; a group is never empty, so Last does
        /// not fail here.
        /// </summary>
        internal (double, double) GetGroupKey(IGrouping<double, (double, double)> group)
        {
            return group.Last();
        }

        internal double GetQuadMinAlt((double, double) x)
        {
            return x.Item1;
        }

        /// <summary>
        /// Calls ToString on value directly, so value must not be null. The empty-string fallback
        /// only applies when ToString itself returns null.
        /// </summary>
        internal string ToTextOrEmpty(object value)
        {
            return value.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Same parsing as ReadRowPair, but the tuple items are named z and vs for callers that
        /// read them by name.
        /// </summary>
        internal (double z, double vs) ReadRowPairB(DataGridViewRow row)
        {
            return (MainForm.ParseDouble(row.Cells[0].Value, double.NaN), MainForm.ParseDouble(row.Cells[1].Value, double.NaN));
        }

        /// <summary>
        /// Same acceptance rule as GetLeadingValue with the checks in a different order.
        /// </summary>
        internal bool GetQuadMaxAlt((double, double) x)
        {
            return double.IsFinite(x.Item1) && double.IsFinite(x.Item2) && x.Item1 >= 0d && x.Item2 > 0d;
        }

        internal double IsOrderedTripleB((double, double) x)
        {
            return x.Item1;
        }

        internal double GetTripleFirstB((double, double) x)
        {
            return x.Item1;
        }

        /// <summary>
        /// GetTripleThirdB and GetTripleThirdC return the second item, while most other pair
        /// selectors here return the first.
        /// </summary>
        internal double GetTripleThirdB((double, double) x)
        {
            return x.Item2;
        }

        internal double GetTripleThirdC((double, double) x)
        {
            return x.Item2;
        }
    }

    /// <summary>
    /// Holds one record and a damping ratio, and gives three spectrum sets for that record, one per
    /// method.
    /// </summary>
    private sealed class AnalysisInput3
    {
        public SeismicRecord Record;
        public double DampingRatio;

        /// <summary>
        /// Record.Layers needs at least three entries. For each of layers 0, 1 and 2, an enabled
        /// layer reuses its four stored curves. A disabled layer has its four lists computed by the
        /// matching method (exact, Newmark or FFT) from Record and DampingRatio, so only the
        /// disabled layers cost a computation.
        /// </summary>
        internal ((List<double>, List<double>, List<double>, List<double>), (List<double>, List<double>, List<double>, List<double>), (List<double>, List<double>, List<double>, List<double>)) BuildSpectra()
        {
            (List<double>, List<double>, List<double>, List<double>) exact = Record.Layers[0].IsEnabled
                ? (Record.Layers[0].PrimaryCurve, Record.Layers[0].SecondaryCurve, Record.Layers[0].TertiaryCurve, Record.Layers[0].ResidualCurve)
                : MainForm.ComputeExactResponse(Record, DampingRatio);
            (List<double>, List<double>, List<double>, List<double>) newmark = Record.Layers[1].IsEnabled
                ? (Record.Layers[1].PrimaryCurve, Record.Layers[1].SecondaryCurve, Record.Layers[1].TertiaryCurve, Record.Layers[1].ResidualCurve)
                : MainForm.ComputeNewmarkResponse(Record, DampingRatio);
            (List<double>, List<double>, List<double>, List<double>) fft = Record.Layers[2].IsEnabled
                ? (Record.Layers[2].PrimaryCurve, Record.Layers[2].SecondaryCurve, Record.Layers[2].TertiaryCurve, Record.Layers[2].ResidualCurve)
                : MainForm.ComputeFftResponse(Record, DampingRatio);
            // The result order is exact, Newmark, FFT, matching the layer indices 0, 1 and 2.
            return (exact, newmark, fft);
        }
    }

    /// <summary>
    /// Target must be set before TargetValueAt, and Groups before GroupAt.
    /// </summary>
    private sealed class ComparisonSession
    {
        public TargetSpectrumDefinition Target;
        public List<SeismicRecord[]> Groups;

        internal double TargetValueAt(double period)
        {
            return MainForm.InterpolateSpectrum(Target, period);
        }

        /// <summary>
        /// Returns the stored array itself at that index; the index must be within Groups.
        /// </summary>
        internal IEnumerable<SeismicRecord> GroupAt(int index)
        {
            return Groups[index];
        }
    }

    private sealed class ComputeContext
    {
        public List<double> Periods;
        public TargetSpectrumDefinition Target;
    }

    /// <summary>
    /// Record, Input, Input.Periods and Input.Target must all be set, because the damping comes
    /// from Input.Target.DampingPercent.
    /// </summary>
    private sealed class CurveContext
    {
        public SeismicRecord Record;
        public ComputeContext Input;

        internal List<double> ComputeDampedList()
        {
            return MainForm.ComputeRecordSpectrum(Record, Input.Periods, Input.Target.DampingPercent);
        }
    }

    private sealed class ChartContext
    {
        public TargetSpectrumDefinition Target;

        internal double TargetSpectrumAt(double period)
        {
            return MainForm.InterpolateSpectrum(Target, period);
        }
    }

    private sealed class PeriodSample
    {
        public double Damping;

        /// <summary>
        /// Reads the Primary and Secondary curves from the tuple's ProfileSection and passes them
        /// to InterpolateCurve at the Damping field; the SeismicRecord item is not read.
        /// </summary>
        internal double ComputeScaledValue((SeismicRecord, ProfileSection) x)
        {
            return MainForm.InterpolateCurve(x.Item2.Primary, x.Item2.Secondary, Damping);
        }
    }

    /// <summary>
    /// The two ranges A and B are checked separately by their own predicates. Keys fixes the x
    /// positions at which BuildSeriesFromKey samples each curve.
    /// </summary>
    private sealed class DesignInput
    {
        public double Center;
        public double LowerBoundA;
        public double UpperBoundA;
        public double LowerBoundB;
        public double UpperBoundB;
        public List<double> Keys;
        public Func<KeyValuePair<double, SoilLayer>, double> Selector;

        internal double AbsDistanceFromCenter(KeyValuePair<double, SoilLayer> entry)
        {
            return Math.Abs(entry.Key - Center);
        }

        /// <summary>
        /// Accepts a point whose first item lies in [LowerBoundA, UpperBoundA] widened by 1e-10 on
        /// each side, and whose second item is finite. With bounds 1 to 2, 2.00000000005 passes,
        /// and so does 1.5 when paired with a finite value, but a NaN second item fails.
        /// </summary>
        internal bool BuildSeriesFromKey((double, double) p)
        {
            return p.Item1 >= LowerBoundA - 1e-10 && p.Item1 <= UpperBoundA + 1e-10 && double.IsFinite(p.Item2);
        }

        internal bool IsInSecondRange((double, double) p)
        {
            return p.Item1 >= LowerBoundB - 1e-10 && p.Item1 <= UpperBoundB + 1e-10 && double.IsFinite(p.Item2);
        }

        /// <summary>
        /// Returns a curve captioned with the entry's name, holding one value per key in Keys
        /// order, each found by interpolating the entry's Stresses and Weights at that key. An
        /// empty Keys gives an empty Values list.
        /// </summary>
        internal Curve BuildSeriesFromKey((string, SoilLayer) entry)
        {
            EntryEvaluator evaluator = new EntryEvaluator();
            evaluator.Entry = entry;
            Curve curve = new Curve();
            curve.Caption = evaluator.Entry.Item1;
            curve.Values = Keys.Select(evaluator.EvaluateAt).ToList();
            return curve;
        }
    }

    private sealed class DampingEvaluator
    {
        public double Damping;

        /// <summary>
        /// Interpolates the entry's Stresses and Weights at the fixed Damping, whereas
        /// EntryEvaluator takes the position as its argument.
        /// </summary>
        internal double ComputeSpectrumValue((string, SoilLayer) entry)
        {
            return MainForm.InterpolateCurve(entry.Item2.Stresses, entry.Item2.Weights, Damping);
        }
    }

    private sealed class EntryEvaluator
    {
        public (string, SoilLayer) Entry;

        internal double EvaluateAt(double value)
        {
            return MainForm.InterpolateCurve(Entry.Item2.Stresses, Entry.Item2.Weights, value);
        }
    }

    private sealed class IndexReader
    {
        public int Index;

        /// <summary>
        /// Guards ReadValueAtIndex: true only when Index is below Count and the value there is
        /// finite.
        /// </summary>
        internal bool HasValueAtIndex(List<double> values)
        {
            return Index < values.Count && double.IsFinite(values[Index]);
        }

        /// <summary>
        /// Does no checks itself, so callers are expected to filter with HasValueAtIndex first.
        /// </summary>
        internal double ReadValueAtIndex(List<double> values)
        {
            return values[Index];
        }
    }

    private sealed class DistanceCalculator
    {
        public double Center;

        /// <summary>
        /// Distance is taken in both directions, so with Center 5 the keys 3 and 7 both give 2.
        /// </summary>
        internal double AbsDistanceFromOffset(KeyValuePair<double, SoilLayer> entry)
        {
            return Math.Abs(entry.Key - Center);
        }
    }

    private sealed class SpectrumScaler
    {
        public TargetSpectrumDefinition Target;

        internal double TargetValueAtB(double period)
        {
            return MainForm.InterpolateSpectrum(Target, period);
        }
    }

    private sealed class FactorScaler
    {
        public AlternativeScenario Scale;

        internal double ScaleByFactor(double value)
        {
            // Multiplies by the scenario's Scale property, read on each call, so Scale must be set
            // before use.
            return value * Scale.Scale;
        }
    }

    private sealed class CompareContext
    {
        public MainForm Form;
        public List<CurvePairing> Records;
        public TargetSpectrumDefinition Target;
        public List<double> Periods;

        /// <summary>
        /// Hands the stored records, target and periods to the form's ScorePairs; all four fields
        /// must be set first.
        /// </summary>
        internal List<AlternativeScenario> ComputeModes()
        {
            return Form.ScorePairs(Records, Target, Periods);
        }
    }

    /// <summary>
    /// Ties one scenario to a context shared by several OutcomeComputation objects.
    /// </summary>
    private sealed class ModeState
    {
        public AlternativeScenario Modes;
        public CompareContext Context;
    }

    private sealed class OutcomeComputation
    {
        public SeismicRecord Record;
        public string Label;
        public ModeState State;

        internal AnalysisResult2 ComputeOutcome()
        {
            // Reaches through State.Context for the form, target and periods, so State and its
            // Context must both be set along with Record and Label.
            return State.Context.Form.BuildFitResult(Record, State.Context.Target, State.Context.Periods, State.Modes, Label);
        }
    }

    private sealed class ScaleContext
    {
        public TargetSpectrumDefinition Target;
        public double Factor;

        /// <summary>
        /// TargetAtA and TargetAtB give the same result for the same period.
        /// </summary>
        internal double TargetAtA(double period)
        {
            return MainForm.InterpolateSpectrum(Target, period);
        }

        internal double ScaleByGain(double value)
        {
            return value * Factor;
        }

        internal double TargetAtB(double period)
        {
            return MainForm.InterpolateSpectrum(Target, period);
        }
    }

    private sealed class AverageContext
    {
        public int Index;

        /// <summary>
        /// Index must be within the list's range; there is no bounds check.
        /// </summary>
        internal double ReadIndexed(IReadOnlyList<double> values)
        {
            return values[Index];
        }
    }

    private sealed class LayerFilter
    {
        public double Limit;

        /// <summary>
        /// Keeps samples whose start frequency is at most Limit plus 1e-12, so a value a hair above
        /// Limit from rounding still passes.
        /// </summary>
        internal bool IsWithinLimit(BoreholeSample sample)
        {
            return sample.GetStartFrequency() <= Limit + 1e-12;
        }
    }

    private sealed class ChartContext2
    {
        public RectangleF Bounds;
        public double MinLog;
        public double MaxLog;
        public double MaxValue;
        public bool UseFirst;
        public bool UseSecond;

        /// <summary>
        /// Maps x on a log10 scale and y on a linear scale into Bounds, with y rising upward. For
        /// example, with MinLog -2, MaxLog 1 and x = 1, logX is 0, so px is Left + 2/3 of Width.
        /// MaxLog must differ from MinLog, or the division has no finite result.
        /// </summary>
        internal PointF ToScreenPoint(double x, double y)
        {
            // Floors x at 1e-08 so zero or negative x still has a finite logarithm, -8.
            double logX = Math.Log10(Math.Max(1e-08, x));
            float px = Bounds.Left + (float)((logX - MinLog) / (MaxLog - MinLog) * Bounds.Width);
            // y is divided by MaxValue, floored at 1e-12, and clamped to 0..1, so values above
            // MaxValue sit on the top edge and negative values sit on the bottom edge.
            float py = Bounds.Bottom - (float)(Math.Clamp(y / Math.Max(1e-12, MaxValue), 0d, 1d) * Bounds.Height);
            return new PointF(px, py);
        }

        internal PointF ToScreenPointA(BoreholeSample sample)
        {
            // UseFirst takes precedence over UseSecond; when neither is set, the frequency step is
            // plotted.
            return ToScreenPoint(sample.GetStartFrequency(), UseFirst ? sample.GetEndFrequency() : UseSecond ? sample.GetCenterFrequency() : sample.GetFrequencyStep());
        }

        internal PointF ToScreenPointB(ColumnSample sample)
        {
            // Same flag precedence as ToScreenPointA, with porosity on the log axis.
            return ToScreenPoint(sample.Porosity, UseFirst ? sample.Coefficient2 : UseSecond ? sample.Coefficient5 : sample.Coefficient7);
        }
    }

    private sealed class KeyMatcher
    {
        public ColumnInfo Key;

        /// <summary>
        /// Matches only when the layer number equals SampleCount, both depths are within 1e-06 of
        /// StartTime and EndTime, and the label is equal with case-sensitive ordinal comparison.
        /// </summary>
        internal bool MatchesKey(SoilLayer3 layer)
        {
            return layer.GetLayerNumber() == Key.SampleCount
                && Math.Abs(layer.GetTopDepth() - Key.StartTime) < 1e-06
                && Math.Abs(layer.GetBottomDepth() - Key.EndTime) < 1e-06
                && string.Equals(layer.Label(), Key.Label, StringComparison.Ordinal);
        }
    }

    private sealed class IdMatcher
    {
        public List<int> Ids;

        /// <summary>
        /// Ids must be non-empty; only its first element is compared.
        /// </summary>
        internal bool MatchesFirstId(SoilLayer3 layer)
        {
            return layer.GetLayerNumber() == Ids[0];
        }
    }

    private sealed class AnalysisContext2
    {
        public AnalysisOptions2 Token;
        public CancellationToken CancelToken;
        public MainForm Form;
    }

    private sealed class AnalysisRunner3
    {
        public SeismicRecord Record;
        public AnalysisContext2 Context;

        internal AnalysisResult5 RunAnalysis()
        {
            // Passes the shared options and cancellation token from Context to RunInversion, so
            // Context and its Form must be set.
            return Context.Form.RunInversion(Record, Context.Token, Context.CancelToken);
        }
    }

    private sealed class SpectrumComputation
    {
        public int Count;
        public FourierTransform Transformer;
        public Complex[][] SpectrumA;
        public Complex[][] SpectrumB;
        public double[] Peaks;
        public double[] PeaksB;
        public MainForm Form;
        public int SampleLimit;
        public int Step;
        public SeismicRecord Record;
        public Series[] Results;

        /// <summary>
        /// The index argument is not read; each call returns a new array of Count zero values.
        /// </summary>
        internal Complex[] AllocateSpectrum(int index)
        {
            return new Complex[Count];
        }

        internal Complex[] AllocateSpectrumB(int index)
        {
            return new Complex[Count];
        }

        /// <summary>
        /// SpectrumA, SpectrumB, Peaks, PeaksB and Results must all have an entry for index, and
        /// each transformed array must have at least Count elements. Different indices write to
        /// different slots, so each index is handled on its own.
        /// </summary>
        internal void ComputeSpectralPeaks(int index)
        {
            Complex[] first = Transformer.Transform(SpectrumA[index], true);
            Complex[] second = Transformer.Transform(SpectrumB[index], true);
            double maxFirst = 0d;
            double maxSecond = 0d;
            int firstPeakIndex = 0;
            int secondPeakIndex = 0;
            // Finds the largest absolute real part in each transform. Ties keep the earlier index,
            // and all-zero input leaves both peak indices at 0.
            for (int i = 0; i < Count; i++)
            {
                double absFirst = Math.Abs(first[i].Real);
                double absSecond = Math.Abs(second[i].Real);
                if (absFirst > maxFirst)
                {
                    maxFirst = absFirst;
                    firstPeakIndex = i;
                }
                if (absSecond > maxSecond)
                {
                    maxSecond = absSecond;
                    secondPeakIndex = i;
                }
            }
            // The first peak is stored multiplied by 100 while the second is stored as found,
            // matching how Offsets and Times are scaled below.
            Peaks[index] = maxFirst * 100d;
            PeaksB[index] = maxSecond;

            Series series = new Series();
            series.Channel = Form.Layers[index].GetLayerNumber();

            // SampleLimit must be at least 1 for the last-sample mark, and Step must be positive
            // for the loop to end.
            bool[] keep = new bool[SampleLimit];
            for (int i = 0; i < SampleLimit; i += Step)
            {
                keep[i] = true;
            }
            // Always keeps every Step-th sample, the final sample and both peak positions that
            // fall below SampleLimit. For example, SampleLimit 10, Step 4 and peaks at 2 and 12
            // keep 0, 2, 4, 8 and 9.
            keep[SampleLimit - 1] = true;
            if (firstPeakIndex < SampleLimit)
            {
                keep[firstPeakIndex] = true;
            }
            if (secondPeakIndex < SampleLimit)
            {
                keep[secondPeakIndex] = true;
            }
            for (int i = 0; i < SampleLimit; i++)
            {
                if (keep[i])
                {
                    // Kept samples are added in increasing order, and their x positions are the
                    // sample index times Record.Depth.
                    series.FirstArrivals.Add(i * Record.Depth);
                    series.Offsets.Add(first[i].Real * 100d);
                    series.Times.Add(second[i].Real);
                }
            }
            Results[index] = series;
        }
    }

    private sealed class PeriodClamp
    {
        public double MaxValue;
        public double Target;
        public int Size;

        /// <summary>
        /// MaxValue must be at least 0, or Math.Clamp throws. The value is limited to [0, MaxValue]
        /// and then passed to RoundSixDecimals.
        /// </summary>
        internal double ClampToPeriod(double value)
        {
            return MainForm.RoundSixDecimals(Math.Clamp(value, 0d, MaxValue));
        }

        internal bool IsNearTarget(double value)
        {
            // Tolerance here is 1e-09, much tighter than the 1e-06 used by FrequencyContext and
            // NearValueChecker.
            return Math.Abs(value - Target) < 1e-09;
        }

        /// <summary>
        /// The value argument is not read; each call returns a new array of Size zero values.
        /// </summary>
        internal Complex[] AllocateBuffer(double value)
        {
            return new Complex[Size];
        }
    }

    private sealed class FrequencyContext
    {
        public double Target;

        internal bool IsNearTargetStrict(double value)
        {
            return Math.Abs(value - Target) < 1e-06;
        }
    }

    private sealed class DepthContext
    {
        public double Value;

        internal bool IsWithinRange(SoilLayer3 layer)
        {
            // Inclusive range with 1e-08 slack on both ends: with top 2 and bottom 5, 5.000000005
            // passes and 5.1 fails.
            return Value <= layer.GetBottomDepth() + 1e-08 && Value >= layer.GetTopDepth() - 1e-08;
        }
    }

    private sealed partial class NearValueChecker
    {
        public double Target;

        /// <summary>
        /// True when value is within 1e-06 of Target in either direction; a NaN value or Target
        /// always fails.
        /// </summary>
        internal bool IsNearValue(double value)
        {
            return Math.Abs(value - Target) < 1e-06;
        }
    }
}
