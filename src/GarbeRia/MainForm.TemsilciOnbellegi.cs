/*
 * Gathers small instance methods inside MainForm that each take one value and return a field, a
 * test result, a tuple or a row of display strings, in the shape of a one-argument function. They
 * keep no state of their own between calls: each result comes from the argument and its members,
 * the Resources.Messages texts, b() and the helpers EscapeCsvField, ParseDouble and FormatValue.
 * Several methods form pairs that must run in order. A test such as HasThirdValue, HasOptionalR,
 * IsMeasurementEPositive, HasAtLeastThree or IsOrderedQuad admits a value, and only then may the
 * matching projection read it. Tuples built from soil layers put the top depth first and the
 * bottom depth second, the order the ordered-tuple checks compare.
 */
using QuadeLin.Cizim;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Returns only the first item of the six-item tuple. The other five items, including the
        /// label that HasLabel tests, are not read here.
        /// </summary>
        public double GetLeadingValue(ValueTuple<double, double, double, double, bool, string> x)
        {
            return x.Item1;
        }
        public bool HasLabel(ValueTuple<double, double, double, double, bool, string> x)
        {
            // A label that is only whitespace counts as missing.
            return !string.IsNullOrWhiteSpace(x.Item6);
        }
        /// <summary>
        /// This is the exact complement of HasNoEntries, so every result with a non-null Lookup
        /// passes exactly one of the two.
        /// </summary>
        public bool HasEntries(AnalysisResult5 result)
        {
            // Lookup must not be null. Only its Count is read.
            return result.Lookup.Count > 0;
        }
        /// <summary>
        /// Description is returned as it is, so a null Description stays null for the caller.
        /// </summary>
        public string GetRecordText(AnalysisResult5 result)
        {
            return result.Description;
        }
        /// <summary>
        /// Returns its argument unchanged, so as a key selector it orders or groups integers by
        /// their own value.
        /// </summary>
        public int IdentityInt(int value)
        {
            return value;
        }
        /// <summary>
        /// Reads the Id field, the same field GetSampleNumber returns.
        /// </summary>
        public int GetSampleIndex(AnalysisResult6 sample)
        {
            return sample.Id;
        }
        /// <summary>
        /// Applies the HasEntries test to the value of a dictionary entry, so entry.Value and its
        /// Lookup must both be non-null.
        /// </summary>
        public bool EntryHasRecords(KeyValuePair<string, AnalysisResult5> entry)
        {
            return entry.Value.Lookup.Count > 0;
        }
        /// <summary>
        /// Reads Description from the entry's value. The key is ignored here and read by
        /// GetEntryKey instead.
        /// </summary>
        public string GetEntryText(KeyValuePair<string, AnalysisResult5> entry)
        {
            return entry.Value.Description;
        }
        public string GetEntryKey(KeyValuePair<string, AnalysisResult5> entry)
        {
            return entry.Key;
        }
        public int GetSampleNumber(AnalysisResult6 sample)
        {
            return sample.Id;
        }
        /// <summary>
        /// Only the IsEnabled flag decides the result. MinValue, MaxValue and the other fields of
        /// the reading are not checked.
        /// </summary>
        public bool IsReadingValid(AnalysisOptions3 reading)
        {
            return reading.IsEnabled;
        }
        public bool HasNoEntries(AnalysisResult5 result)
        {
            return result.Lookup.Count == 0;
        }
        /// <summary>
        /// Returns the Depth field. Most of the sample getters below read Depth too, while
        /// GetSampleTimeQ and GetSampleQ read Bias and GetSampleTimeR and GetSampleRate read Limit.
        /// </summary>
        public double GetSampleMagnitude(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleAmplitude(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        /// <summary>
        /// Reads Bias, not Depth, unlike the getters on either side of it.
        /// </summary>
        public double GetSampleTimeQ(AnalysisResult6 sample)
        {
            return sample.Bias;
        }
        public double GetSampleFrequency(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        /// <summary>
        /// Reads Limit, the same field GetSampleRate returns.
        /// </summary>
        public double GetSampleTimeR(AnalysisResult6 sample)
        {
            return sample.Limit;
        }
        public double GetSampleOffset(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleGain(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleBias(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleWeight(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleQ(AnalysisResult6 sample)
        {
            return sample.Bias;
        }
        public double GetSampleBase(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleRate(AnalysisResult6 sample)
        {
            return sample.Limit;
        }
        public double GetSampleSpan(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleLimit(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        public double GetSampleScale(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
        /// <summary>
        /// Returns MaxDepth of the record, the same value GetWaveEvuAlt returns.
        /// </summary>
        public double GetWaveEvu(ListRecord record)
        {
            return record.MaxDepth;
        }
        public double GetWaveEvuAlt(ListRecord record)
        {
            return record.MaxDepth;
        }
        /// <summary>
        /// Maps one character of a proposed file name. The invalid set comes from
        /// Path.GetInvalidFileNameChars and so depends on the platform. For example, mapping each
        /// character of "run/1" gives "run_1", because '/' is invalid on every platform.
        /// </summary>
        public char SanitizeFileChar(char ch)
        {
            // Every character is tested, and a disallowed one becomes '_' rather than being
            // dropped, so the output length matches the input.
            if (!Path.GetInvalidFileNameChars().Contains(ch)) { return ch; }
            return '_';
        }
        /// <summary>
        /// The header text goes through the same EscapeCsvField call as the cell values in
        /// GetCellText, so header and data rows are escaped alike.
        /// </summary>
        public string GetColumnHeaderText(DataGridViewColumn column)
        {
            return EscapeCsvField(column.HeaderText);
        }
        public string GetCellText(DataGridViewCell cell)
        {
            // A null cell value is turned into an empty string before escaping.
            return EscapeCsvField(cell.Value?.ToString() ?? string.Empty);
        }
        /// <summary>
        /// Applies the same replacement rule as SanitizeFileChar.
        /// </summary>
        public char SanitizeFileCharAlt(char ch)
        {
            if (!Path.GetInvalidFileNameChars().Contains(ch)) { return ch; }
            return '_';
        }
        /// <summary>
        /// Builds 29 values in a fixed order. Safety, SafetyTop, Damping, DampingTop, Bearing,
        /// Moment and MomentTop become null when NaN or infinite, a Count of 0 becomes null, and a
        /// null Title becomes an empty string. Blank Notes are replaced by one of two messages
        /// chosen by HasError. IsComplete and HasWarning are turned into message text.
        /// </summary>
        public object[] WaveRecordToValues(ListRecord record)
        {
            // Each value is identified only by its position in this array, so adding, removing or
            // moving an entry changes what every later index holds.
            return new object[]{record.IsComplete ? Resources.Messages.Bly() : Resources.Messages.BUe(), record.LayerCount, record.MaxDepth, record.Iterations, record.MaxAcceleration, record.Period, record.PeriodTop, record.Displacement, record.DisplacementTop, record.Stress, record.StressTop, record.Strain, record.StrainTop,
double.IsFinite(record.Safety) ? (object)record.Safety : null, double.IsFinite(record.SafetyTop) ? (object)record.SafetyTop : null, double.IsFinite(record.Damping) ? (object)record.Damping : null, double.IsFinite(record.DampingTop) ? (object)record.DampingTop : null,
record.Liquefaction, record.Status, record.HasWarning ? Resources.Messages.BSj() : string.Empty,
string.IsNullOrWhiteSpace(record.Notes) ? (record.HasError ? Resources.Messages.BUf() : Resources.Messages.BLo()) : record.Notes,
record.Settlement, double.IsFinite(record.Bearing) ? (object)record.Bearing : null, record.Count == 0 ? null : (object)record.Count, record.Total, double.IsFinite(record.Moment) ? (object)record.Moment : null,
double.IsFinite(record.MomentTop) ? (object)record.MomentTop : null, record.Title ?? string.Empty, record.BearingTop};
        }
        /// <summary>
        /// Layers() is called once and only its Count is read. A list with a single entry also
        /// counts as having too few points.
        /// </summary>
        public bool HasFewPoints(SoilLayer3 layer)
        {
            // An empty list also counts as having too few points.
            return layer.Layers().Count < 2;
        }
        public string ObjectToText(object value)
        {
            // value must not be null. The ?? covers a ToString override that returns null.
            return value.ToString() ?? string.Empty;
        }
        /// <summary>
        /// Uses the same test as HasEntries.
        /// </summary>
        public bool HasEntriesAlt(AnalysisResult5 result)
        {
            return result.Lookup.Count > 0;
        }
        /// <summary>
        /// Returns IsLocked unchanged, despite the method name.
        /// </summary>
        public bool IsRecordCheckedFlag(AnalysisResult5 result)
        {
            return result.IsLocked;
        }
        /// <summary>
        /// Returns the raw MethodId, with no offset and no range check.
        /// </summary>
        public int GetReadingIndex(AnalysisOptions3 reading)
        {
            return reading.MethodId;
        }
        public System.Numerics.Complex ToComplex(double value)
        {
            // The imaginary part is zero, so the value enters complex arithmetic as a pure real
            // number.
            return new System.Numerics.Complex(value, 0d);
        }
        /// <summary>
        /// The clamp applies only to the divisor. The yield is used as it is, so a negative yield
        /// gives a negative ratio.
        /// </summary>
        public double GetMeasurementRatio(SoilLayer3 layer)
        {
            // The divisor is clamped to at least 1e-09, so a zero or negative thickness does not
            // throw or give infinity. For example, yield 2 with thickness 0 gives 2 / 1e-09 = 2e9,
            // and thickness 0.5 gives 4.
            return layer.GetYield() / Math.Max(1e-09, layer.GetThickness());
        }
        public BlockItem CreateLayer(int index)
        {
            // The index is ignored and each call builds a new instance, so a sequence of N indexes
            // yields N distinct objects.
            return new BlockItem();
        }
        /// <summary>
        /// The index is ignored and each call returns a new empty list, so no two indexes share a
        /// list.
        /// </summary>
        public List<double> CreateDoubleList(int index)
        {
            return new List<double>();
        }
        /// <summary>
        /// Returns its argument unchanged, so as a key selector it sorts doubles by their own
        /// value.
        /// </summary>
        public double IdentityDouble(double value)
        {
            return value;
        }
        /// <summary>
        /// The base level is set on the new point before it is returned, so the caller never
        /// receives a point without it.
        /// </summary>
        public SpectrumPoint CreateInterval(double value)
        {
            SpectrumPoint point = new SpectrumPoint();
            point.SetBaseLevel(value);
            return point;
        }
        /// <summary>
        /// Returns the block's Top value.
        /// </summary>
        public double GetLayerValue(BlockItem block)
        {
            return block.Top;
        }
        /// <summary>
        /// Math.Abs keeps NaN as NaN and turns negative infinity into positive infinity, so a later
        /// finiteness check still sees these values.
        /// </summary>
        public double AbsoluteValue2(double value)
        {
            return Math.Abs(value);
        }
        /// <summary>
        /// Returns the key of the entry. The SpectrumPoint value is not read.
        /// </summary>
        public double GetSpectrumKey(KeyValuePair<double, SpectrumPoint> entry)
        {
            return entry.Key;
        }
        /// <summary>
        /// Behaves the same as AbsoluteValue2, and so do AbsoluteValueC through AbsoluteValueI
        /// below.
        /// </summary>
        public double AbsoluteValueB(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueC(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueD(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueE(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueF(double value)
        {
            return Math.Abs(value);
        }
        /// <summary>
        /// After this call, a missing factor and a stored 0 give the same result.
        /// </summary>
        public double GetMeasurementDefault(SoilLayer3 layer)
        {
            // A null SoilFactor yields 0.
            return layer.SoilFactor().GetValueOrDefault();
        }
        /// <summary>
        /// Returns the same list instance rather than a copy, so any later change to the list shows
        /// through the returned sequence.
        /// </summary>
        public IEnumerable<double> AsEnumerable(List<double> list)
        {
            return list;
        }
        public double AbsoluteValueG(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueH(double value)
        {
            return Math.Abs(value);
        }
        public double AbsoluteValueI(double value)
        {
            return Math.Abs(value);
        }
        /// <summary>
        /// Builds the same pure real complex value as ToComplex.
        /// </summary>
        public System.Numerics.Complex ToComplexAlt(double value)
        {
            return new System.Numerics.Complex(value, 0d);
        }
        /// <summary>
        /// Returns its argument unchanged, like IdentityDouble.
        /// </summary>
        public double IdentityDoubleAlt(double value)
        {
            return value;
        }
        /// <summary>
        /// Returns the bottom depth, as do GetMeasurementBAlt, GetMeasurementBQ, GetMeasurementBR,
        /// GetMeasurementBS, GetMeasurementBT and GetMeasurementBU.
        /// </summary>
        public double GetMeasurementB(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        public bool HasFiniteThird(ValueTuple<double, double, double> v)
        {
            // This check and HasNonFiniteThird are exact complements, so every tuple passes
            // exactly one of them.
            return double.IsFinite(v.Item3);
        }
        /// <summary>
        /// Builds a new tuple from the same three items. Because the tuple is a value type, the
        /// result equals the input item for item.
        /// </summary>
        public ValueTuple<double, double, double> CopyTriple(ValueTuple<double, double, double> v)
        {
            return new(v.Item1, v.Item2, v.Item3);
        }
        public bool HasNonFiniteThird(ValueTuple<double, double, double> v)
        {
            return !double.IsFinite(v.Item3);
        }
        /// <summary>
        /// Returns the frequency step, the same value GetPickC returns.
        /// </summary>
        public double GetPickB(BoreholeSample pick)
        {
            return pick.GetFrequencyStep();
        }
        /// <summary>
        /// Puts thickness first and velocity second, so GetPairFirst applied to this pair yields
        /// the thickness.
        /// </summary>
        public ValueTuple<double, double> ToPairCD(SoilLayer3 layer)
        {
            return (layer.GetThickness(), layer.GetVelocity());
        }
        /// <summary>
        /// Returns the layer's Depth(), the value ToTripleAOM puts third.
        /// </summary>
        public double GetMeasurementM(SoilLayer3 layer)
        {
            return layer.Depth();
        }
        /// <summary>
        /// Returns the layer's Label() text unchanged.
        /// </summary>
        public string GetMeasurementText(SoilLayer3 layer)
        {
            return layer.Label();
        }
        /// <summary>
        /// Returns the grouping key. The layers in the group are not enumerated.
        /// </summary>
        public string GetGroupKey(IGrouping<string, SoilLayer3> group)
        {
            return group.Key;
        }
        /// <summary>
        /// The count is formatted with the parameterless ToString and not with b(). For example, a
        /// group keyed "Clay" holding 3 layers gives "Clay", then the Bx() text, then "3".
        /// </summary>
        public string DescribeGroup(IGrouping<string, SoilLayer3> group)
        {
            // Count() enumerates the whole group each time this is called.
            return group.Key + Resources.Messages.Bx() + group.Count().ToString();
        }
        public double GetPairFirst(ValueTuple<double, double> x)
        {
            return x.Item1;
        }
        /// <summary>
        /// Returns the top depth, the value every layer tuple below puts first.
        /// </summary>
        public double GetMeasurementA(SoilLayer3 layer)
        {
            return layer.GetTopDepth();
        }
        public double GetMeasurementBAlt(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        /// <summary>
        /// Returns the center frequency, the same value GetPickG returns.
        /// </summary>
        public double GetPickBAlt(BoreholeSample pick)
        {
            return pick.GetCenterFrequency();
        }
        public double GetPickC(BoreholeSample pick)
        {
            return pick.GetFrequencyStep();
        }
        /// <summary>
        /// Returns the start frequency, the same value GetPickAAlt returns.
        /// </summary>
        public double GetPickA(BoreholeSample pick)
        {
            return pick.GetStartFrequency();
        }
        public double GetPickAAlt(BoreholeSample pick)
        {
            return pick.GetStartFrequency();
        }
        /// <summary>
        /// Gives (top, bottom, velocity) in the order IsOrderedTriple tests, which requires the
        /// bottom depth to be at least the top depth.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleAOB(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.GetVelocity());
        }
        /// <summary>
        /// Uses the same top and bottom order as ToTripleAOB, with the yield as the third item.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleAOJ(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.GetYield());
        }
        public bool IsSpectrumHValid(BlockRecord block)
        {
            // Only finiteness is checked here, so a zero or negative Offset passes. The Threshold,
            // Weight and Gain checks also require a value above zero.
            return double.IsFinite(block.Offset);
        }
        /// <summary>
        /// Puts the frequency range first and Offset third, so IsOrderedTriple also requires
        /// MaxFrequency to be at least MinFrequency.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleBCH(BlockRecord block)
        {
            return (block.MinFrequency, block.MaxFrequency, block.Offset);
        }
        public bool IsSpectrumIPositive(BlockRecord block)
        {
            // Zero is rejected as well as NaN and infinity.
            return double.IsFinite(block.Threshold) && block.Threshold > 0d;
        }
        /// <summary>
        /// Same layout as ToTripleBCH, with Threshold as the third item.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleBCI(BlockRecord block)
        {
            return (block.MinFrequency, block.MaxFrequency, block.Threshold);
        }
        /// <summary>
        /// Zero, negative, NaN and infinite weights are all rejected.
        /// </summary>
        public bool IsSpectrumJPositive(BlockRecord block)
        {
            return double.IsFinite(block.Weight) && block.Weight > 0d;
        }
        /// <summary>
        /// Same layout as ToTripleBCH, with Weight as the third item.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleBCJ(BlockRecord block)
        {
            return (block.MinFrequency, block.MaxFrequency, block.Weight);
        }
        /// <summary>
        /// Same layout as ToTripleBCH, with Stiffness as the third item.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleBCF(BlockRecord block)
        {
            return (block.MinFrequency, block.MaxFrequency, block.Stiffness);
        }
        /// <summary>
        /// Zero, negative, NaN and infinite gains are all rejected.
        /// </summary>
        public bool IsSpectrumKPositive(BlockRecord block)
        {
            return double.IsFinite(block.Gain) && block.Gain > 0d;
        }
        /// <summary>
        /// Same layout as ToTripleBCH, with Gain as the third item.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleBCK(BlockRecord block)
        {
            return (block.MinFrequency, block.MaxFrequency, block.Gain);
        }
        /// <summary>
        /// Puts Depth() third after the top and bottom depths.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleAOM(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.Depth());
        }
        public bool HasThirdValue(ValueTuple<double, double, double?> x)
        {
            return x.Item3.HasValue;
        }
        public ValueTuple<double, double, double> ToTriple(ValueTuple<double, double, double?> x)
        {
            // Item3.Value throws InvalidOperationException when Item3 is null, so filter with
            // HasThirdValue first.
            return (x.Item1, x.Item2, x.Item3.Value);
        }
        /// <summary>
        /// Uses the same test as HasThirdValue and guards ToTripleB in the same way.
        /// </summary>
        public bool HasThirdValueB(ValueTuple<double, double, double?> x)
        {
            return x.Item3.HasValue;
        }
        /// <summary>
        /// Like ToTriple, this throws when Item3 is null, so it must run only after HasThirdValueB
        /// passes.
        /// </summary>
        public ValueTuple<double, double, double> ToTripleB(ValueTuple<double, double, double?> x)
        {
            return (x.Item1, x.Item2, x.Item3.Value);
        }
        /// <summary>
        /// Puts two readings third and fourth, so GetQuadMin and GetQuadMax can return the smaller
        /// and larger of VerticalAcceleration() and Magnitude() for the same depth range.
        /// </summary>
        public ValueTuple<double, double, double, double> ToQuadAOBK(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.VerticalAcceleration(), layer.Magnitude());
        }
        /// <summary>
        /// Uses the same test as HasThirdValue and guards ToTripleC.
        /// </summary>
        public bool HasThirdValueC(ValueTuple<double, double, double?> x)
        {
            return x.Item3.HasValue;
        }
        public ValueTuple<double, double, double> ToTripleC(ValueTuple<double, double, double?> x)
        {
            return (x.Item1, x.Item2, x.Item3.Value);
        }
        public bool IsMeasurementEPositive(SoilLayer3 layer)
        {
            // Strictly greater than 1e-09, so zero, negative and tiny stiffness values are all
            // rejected.
            return layer.GetStiffness() > 1e-09;
        }
        public ValueTuple<double, double, double> ToTripleAOLE(SoilLayer3 layer)
        {
            // The third item divides by GetStiffness with no guard here. Use this only on layers
            // that pass IsMeasurementEPositive, which tests the same value against 1e-09. A zero
            // stiffness would give an infinity or NaN.
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.Distance() / layer.GetStiffness());
        }
        /// <summary>
        /// Uses the same test as HasThirdValue and guards ToTripleD.
        /// </summary>
        public bool HasThirdValueD(ValueTuple<double, double, double?> x)
        {
            return x.Item3.HasValue;
        }
        public ValueTuple<double, double, double> ToTripleD(ValueTuple<double, double, double?> x)
        {
            return (x.Item1, x.Item2, x.Item3.Value);
        }
        /// <summary>
        /// Width() is called here and again in ToTripleAOR, so the two calls must agree for the
        /// check to protect that projection.
        /// </summary>
        public bool HasOptionalR(SoilLayer3 layer)
        {
            return layer.Width().HasValue;
        }
        public ValueTuple<double, double, double> ToTripleAOR(SoilLayer3 layer)
        {
            // Width.Value throws when Width is null. Pair this with HasOptionalR.
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.Width().Value);
        }
        /// <summary>
        /// Puts permeability third and cohesion fourth, in the order IsOrderedQuad and
        /// GetQuadMin/GetQuadMax read them.
        /// </summary>
        public ValueTuple<double, double, double, double> ToQuadAOFF(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.GetPermeability(), layer.GetCohesion());
        }
        /// <summary>
        /// Same layout as ToQuadAOFF, with settlement rate third and saturation fourth.
        /// </summary>
        public ValueTuple<double, double, double, double> ToQuadAOGH(SoilLayer3 layer)
        {
            return (layer.GetTopDepth(), layer.GetBottomDepth(), layer.GetSettlementRate(), layer.GetSaturation());
        }
        public double GetMeasurementBQ(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        /// <summary>
        /// Returns Coefficient7, the same value GetLevelDAlt returns.
        /// </summary>
        public double GetLevelD(ColumnSample sample)
        {
            return sample.Coefficient7;
        }
        public double GetLevelDAlt(ColumnSample sample)
        {
            return sample.Coefficient7;
        }
        public bool IsOrderedTriple(ValueTuple<double, double, double> v)
        {
            // Rejects NaN and infinity in any item and any pair whose second value is below the
            // first. Equal values are accepted, so (2, 2, 5) passes and (3, 2, 5) fails.
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3);
        }
        /// <summary>
        /// For triples built from layers, Item1 is the top depth, so this key sorts them from the
        /// shallowest top depth down.
        /// </summary>
        public double GetTripleFirst(ValueTuple<double, double, double> v)
        {
            return v.Item1;
        }
        public bool IsOrderedQuad(ValueTuple<double, double, double, double> v)
        {
            // Same rule as the triple checks, with the fourth item also required to be finite.
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3) && double.IsFinite(v.Item4);
        }
        /// <summary>
        /// Returns Item1 of a quad, which for the layer quads is the top depth.
        /// </summary>
        public double GetQuadFirst(ValueTuple<double, double, double, double> v)
        {
            return v.Item1;
        }
        public double GetMeasurementBR(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        /// <summary>
        /// Returns Item3, the value carried after the depth or frequency range.
        /// </summary>
        public double GetTripleThird(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleThirdA(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetQuadMin(ValueTuple<double, double, double, double> v)
        {
            // Math.Min returns NaN if either item is NaN. Filtering with IsOrderedQuad first keeps
            // both items finite.
            return Math.Min(v.Item3, v.Item4);
        }
        /// <summary>
        /// Example: for (0, 2, 3.5, 1.2), GetQuadMin gives 1.2 and this gives 3.5. The fourth item
        /// is not checked for order against the third.
        /// </summary>
        public double GetQuadMax(ValueTuple<double, double, double, double> v)
        {
            return Math.Max(v.Item3, v.Item4);
        }
        /// <summary>
        /// Applies the same rule as IsOrderedTriple. IsOrderedTripleB and IsOrderedTripleC do as
        /// well.
        /// </summary>
        public bool IsOrderedTripleA(ValueTuple<double, double, double> v)
        {
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3);
        }
        public double GetTripleFirstA(ValueTuple<double, double, double> v)
        {
            return v.Item1;
        }
        public bool IsOrderedTripleB(ValueTuple<double, double, double> v)
        {
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3);
        }
        public double GetTripleFirstB(ValueTuple<double, double, double> v)
        {
            return v.Item1;
        }
        public double GetMeasurementBS(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        public double GetTripleThirdB(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleThirdC(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleThirdD(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleThirdE(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleFirstC(ValueTuple<double, double, double> x)
        {
            return x.Item1;
        }
        public bool IsOrderedTripleC(ValueTuple<double, double, double> v)
        {
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3);
        }
        public double GetTripleFirstD(ValueTuple<double, double, double> v)
        {
            return v.Item1;
        }
        public double GetMeasurementBT(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        public double GetTripleThirdF(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        public double GetTripleThirdG(ValueTuple<double, double, double> v)
        {
            return v.Item3;
        }
        /// <summary>
        /// Applies the same rule as IsOrderedQuad.
        /// </summary>
        public bool IsOrderedQuadB(ValueTuple<double, double, double, double> v)
        {
            return double.IsFinite(v.Item1) && double.IsFinite(v.Item2) && v.Item2 >= v.Item1 && double.IsFinite(v.Item3) && double.IsFinite(v.Item4);
        }
        public double GetQuadFirstAlt(ValueTuple<double, double, double, double> v)
        {
            return v.Item1;
        }
        public double GetMeasurementBU(SoilLayer3 layer)
        {
            return layer.GetBottomDepth();
        }
        /// <summary>
        /// Same as GetQuadMin, so it also returns NaN when either item is NaN.
        /// </summary>
        public double GetQuadMinAlt(ValueTuple<double, double, double, double> v)
        {
            return Math.Min(v.Item3, v.Item4);
        }
        public double GetQuadMaxAlt(ValueTuple<double, double, double, double> v)
        {
            return Math.Max(v.Item3, v.Item4);
        }
        /// <summary>
        /// Returns the name key. The SeismicRecord value is not read.
        /// </summary>
        public string GetRecordName(KeyValuePair<string, SeismicRecord> entry)
        {
            return entry.Key;
        }
        /// <summary>
        /// Returns the record from a (name, record) pair, as GetRecord does.
        /// </summary>
        public SeismicRecord GetSecond(ValueTuple<string, SeismicRecord> x)
        {
            return x.Item2;
        }
        public IEnumerable<string> TakeFirstName(List<string> names)
        {
            // An empty list yields an empty sequence rather than throwing.
            return names.Take(1);
        }
        public SeismicRecord GetRecord(ValueTuple<string, SeismicRecord> x)
        {
            return x.Item2;
        }
        public bool HasAtLeastThree(List<string> names)
        {
            // Three is the number of entries ParseTripleFromNames reads by index.
            return names.Count >= 3;
        }
        /// <summary>
        /// Uses the same count test as HasAtLeastThree.
        /// </summary>
        public bool HasAtLeastThreeAlt(List<string> names)
        {
            return names.Count >= 3;
        }
        public ValueTuple<double, double, double> ParseTripleFromNames(List<string> names)
        {
            // This reads indexes 0 to 2, so the list must hold at least three names, as
            // HasAtLeastThree checks. NaN is passed as the default so that a failed value cannot
            // pass IsOrderedPositiveTriple.
            return (ParseDouble(names[0], double.NaN), ParseDouble(names[1], double.NaN), ParseDouble(names[2], double.NaN));
        }
        public bool IsOrderedPositiveTriple(ValueTuple<double, double, double> x)
        {
            // This is stricter than IsOrderedTriple: the second item must exceed the first, and
            // the third must be above zero. For example, (1, 1, 5) and (1, 2, 0) both fail, while
            // (1, 2, 0.5) passes.
            return double.IsFinite(x.Item1) && double.IsFinite(x.Item2) && Double.IsFinite(x.Item3) && x.Item2 > x.Item1 && x.Item3 > 0d;
        }
        /// <summary>
        /// Returns Item1, which for triples from ParseTripleFromNames is the parsed first name.
        /// </summary>
        public double GetTripleFirstE(ValueTuple<double, double, double> x)
        {
            return x.Item1;
        }
        public string GetCellValueText(DataGridViewCell cell)
        {
            // Convert.ToString returns an empty string for a null value. Unlike GetCellText, the
            // result is not passed through EscapeCsvField.
            return Convert.ToString(cell.Value) ?? string.Empty;
        }
        /// <summary>
        /// Returns the layer's Bottom value, as GetCalibrationA does.
        /// </summary>
        public double GetCalibrationB(Layer layer)
        {
            return layer.Bottom;
        }
        public bool IsLocalNameMatchA(System.Xml.Linq.XElement element)
        {
            // Only the local name is compared, so any namespace on the element is ignored. The
            // match is ordinal and case-sensitive.
            return element.Name.LocalName == Resources.Messages.bDJ();
        }
        /// <summary>
        /// Matches the local name against BsO(), the same text IsLocalNameMatchD uses.
        /// </summary>
        public bool IsLocalNameMatchB(System.Xml.Linq.XElement element)
        {
            return element.Name.LocalName == Resources.Messages.BsO();
        }
        /// <summary>
        /// XElement.Value joins the text of all descendant text nodes, so nested child elements add
        /// their text to the result.
        /// </summary>
        public string GetElementValue(System.Xml.Linq.XElement element)
        {
            return element.Value;
        }
        public bool IsLocalNameMatchC(System.Xml.Linq.XElement element)
        {
            return element.Name.LocalName == Resources.Messages.EM();
        }
        public bool IsLocalNameMatchD(System.Xml.Linq.XElement element)
        {
            return element.Name.LocalName == Resources.Messages.BsO();
        }
        public string GetElementText(System.Xml.Linq.XElement element)
        {
            return element.Value;
        }
        /// <summary>
        /// Compares against bDj(), a different member from the bDJ() used by IsLocalNameMatchA.
        /// Because the comparison is case-sensitive, the two checks can match different names.
        /// </summary>
        public bool IsLocalNameMatchE(System.Xml.Linq.XElement element)
        {
            return element.Name.LocalName == Resources.Messages.bDj();
        }
        public double GetCalibrationA(Layer layer)
        {
            return layer.Bottom;
        }
        public double GetPickG(BoreholeSample pick)
        {
            return pick.GetCenterFrequency();
        }
        public string GetRecordTextAlt(AnalysisResult5 result)
        {
            return result.Description;
        }
        /// <summary>
        /// Zero and NaN both fail, while positive infinity passes.
        /// </summary>
        public bool IsPositive(double value)
        {
            return value > 0d;
        }
        public bool NameStartsWithPrefix(AnalysisResult5 result)
        {
            // Title must not be null. The prefix match ignores case, using ordinal rules.
            return result.Title.StartsWith(Resources.Messages.BJM(), StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Applies the same prefix rule as NameStartsWithPrefix, so Title must not be null here
        /// either.
        /// </summary>
        public bool NameStartsWithPrefixAlt(AnalysisResult5 result)
        {
            return result.Title.StartsWith(Resources.Messages.BJM(), StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns eight cells. The index passes only b(), while depths, thickness, density and
        /// shear modulus use the cI() format with b().
        /// </summary>
        public IReadOnlyList<string> DescribeSummaryA(SoilLayer2 layer)
        {
            return new[] { layer.GetLayerIndex().ToString(b()), layer.GetName(), layer.GetTopDepth().ToString(Resources.Messages.cI(), b()), layer.GetBottomDepth().ToString(Resources.Messages.cI(), b()), 
                layer.GetThickness().ToString(Resources.Messages.cI(), b()), layer.GetLabel(), layer.GetDensity().ToString(Resources.Messages.cI(), b()), layer.GetShearModulus().ToString(Resources.Messages.cI(), b()) };
        }
        public IReadOnlyList<string> DescribeSummaryB(SoilLayer2 layer)
        {
            // The values joined with Bfi() are formatted without b(), so they follow the current
            // culture, while the other cells pass b().
            return new[] { layer.GetLayerIndex().ToString(b()), layer.GetPoissonRatio().ToString(Resources.Messages.cD()) + Resources.Messages.Bfi() + layer.GetDampingRatio().ToString(Resources.Messages.cD()), 
                layer.GetShearWaveVelocity().ToString(Resources.Messages.cD()) + Resources.Messages.Bfi() + layer.GetCompressionWaveVelocity().ToString(Resources.Messages.cD()), layer.GetElasticModulus().ToString(Resources.Messages.cD(), b()), 
                layer.GetBulkModulus().ToString(Resources.Messages.cD(), b()), layer.GetPorosity().ToString(Resources.Messages.cD(), b()), layer.GetVoidRatio().ToString(Resources.Messages.cD(), b()), layer.GetDescription() };
        }
        public bool SummaryHasPrefix(SoilLayer2 layer)
        {
            // GetDescription must not return null. The prefix match ignores case.
            return layer.GetDescription().StartsWith(Resources.Messages.BVU(), StringComparison.OrdinalIgnoreCase);
        }
        public IReadOnlyList<string> DescribeSummaryC(SoilLayer2 layer)
        {
            // For a saturated layer, a fixed message takes the place of the stiffness factor.
            return new[] { layer.GetLayerIndex().ToString(b()), layer.GetName(), layer.GetPorosity().ToString(Resources.Messages.cD(), b()), layer.GetUnitWeight().ToString(Resources.Messages.cI(), b()), 
                layer.GetIsSaturated() ? Resources.Messages.aGG() : layer.GetStiffnessFactor().ToString(Resources.Messages.es(), b()), layer.GetMaxDepth().ToString(Resources.Messages.eX(), b()), layer.GetSamplingInterval().ToString(Resources.Messages.cI(), b()) };
        }
        public IReadOnlyList<string> DescribeReading(AnalysisOptions3 reading)
        {
            // MethodId is shown one-based, so 0 is displayed as "1", while GetReadingIndex returns
            // the raw value.
            return new[] { (reading.MethodId + 1).ToString(b()), reading.Label, reading.Note, reading.IsEnabled ? Resources.Messages.MT() : Resources.Messages.zW(), reading.MaxValue.ToString(Resources.Messages.cI(), b()), 
                reading.MinValue.ToString(Resources.Messages.cI(), b()), reading.ShowGrid ? Resources.Messages.BtM() : Resources.Messages.aDF(), reading.Unit, reading.UseLogScale ? Resources.Messages.aGG() : Resources.Messages.aDF(), reading.Format, 
                reading.Weight.ToString(Resources.Messages.es(), b()), reading.Factor.ToString(Resources.Messages.es(), b()), reading.Caption };
        }
        public IReadOnlyList<string> ReadRowPairText(DataGridViewRow row)
        {
            // The row must have at least two cells. 0 is passed as the default for each parsed
            // value.
            return new[] { ParseDouble(row.Cells[0].Value, 0d).ToString(Resources.Messages.es(), b()), ParseDouble(row.Cells[1].Value, 0d).ToString(Resources.Messages.cI(), b()) };
        }
        public IReadOnlyList<string> FormatBlockRow(BlockRecord block)
        {
            // Threshold and Weight fall back to the ah() text when they are not finite. The other
            // doubles are formatted as they are.
            return new[] { block.SampleCount.ToString(b()), block.Label, block.Midpoint.ToString(Resources.Messages.es(), b()), block.Step.ToString(Resources.Messages.cK(), b()), 
                block.Amplitude.ToString(Resources.Messages.cI(), b()), block.Damping.ToString(Resources.Messages.cI(), b()), 
                double.IsFinite(block.Threshold) ? block.Threshold.ToString(Resources.Messages.cK(), b()) : Resources.Messages.ah(), 
                double.IsFinite(block.Weight) ? block.Weight.ToString(Resources.Messages.cK(), b()) : Resources.Messages.ah(), block.Offset.ToString(Resources.Messages.cK(), b()), 
                block.Stiffness.ToString(Resources.Messages.cK(), b()), block.Gain.ToString(Resources.Messages.gd(), b()), block.Bias.ToString(Resources.Messages.es(), b()), 
                block.LowerBound.ToString(Resources.Messages.es(), b()), block.Tolerance.ToString(Resources.Messages.eX(), b()), block.UpperBound.ToString(Resources.Messages.es(), b()), 
                block.Period.ToString(Resources.Messages.cI(), b()), block.Unit };
        }
        /// <summary>
        /// Returns eight cells. Depths and thickness use the es() format, velocity and Depth() use
        /// cK(), and attenuation uses cI(), each with b().
        /// </summary>
        public IReadOnlyList<string> FormatLayerSummary(SoilLayer3 layer)
        {
            return new[] { layer.GetLayerNumber().ToString(b()), layer.GetTopDepth().ToString(Resources.Messages.es(), b()), layer.GetBottomDepth().ToString(Resources.Messages.es(), b()), 
                layer.GetThickness().ToString(Resources.Messages.es(), b()), layer.GetTag(), layer.GetVelocity().ToString(Resources.Messages.cK(), b()), layer.GetAttenuation().ToString(Resources.Messages.cI(), b()), 
                layer.Depth().ToString(Resources.Messages.cK(), b()) };
        }
        public IReadOnlyList<string> FormatLayerDetails(SoilLayer3 layer)
        {
            // Blank Notes are replaced by the Es() message. The nullable values go through
            // FormatValue.
            return new[] { layer.GetLayerNumber().ToString(b()), layer.Label(), string.IsNullOrWhiteSpace(layer.Notes()) ? Resources.Messages.Es() : layer.Notes(), 
                FormatValue(layer.Period(), Resources.Messages.gd()), FormatValue(layer.Damping(), Resources.Messages.es()), FormatValue(layer.SoilFactor(), Resources.Messages.es()), FormatValue(layer.Frequency(), Resources.Messages.es()) };
        }
        public bool IsResultLocked(AnalysisResult4 result)
        {
            return result.IsLocked;
        }
        /// <summary>
        /// Returns the raw LayerIndex, with no offset.
        /// </summary>
        public int GetResultLayerIndex(AnalysisResult4 result)
        {
            return result.LayerIndex;
        }
        /// <summary>
        /// Joins the BpW() text with the index formatted through b(). FormatLayerCaptionInvariant
        /// builds the same kind of caption with a different prefix and culture.
        /// </summary>
        public string FormatLayerCaption(AnalysisResult4 result)
        {
            return Resources.Messages.BpW() + result.LayerIndex.ToString(b());
        }
        public string FormatLayerCaptionInvariant(AnalysisResult4 result)
        {
            // This formats with InvariantCulture instead of b(), so the digits do not depend on
            // b().
            return Resources.Messages.bDi() + result.LayerIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        public string IdentityText(string text)
        {
            return text;
        }
        public string GetRecordTextB(AnalysisResult5 result)
        {
            return result.Description;
        }
        public double AbsoluteEntryKey(KeyValuePair<double, SoilLayer> entry)
        {
            // The sign of the key is dropped, so -0.5 and 0.5 give the same value.
            return Math.Abs(entry.Key);
        }
        /// <summary>
        /// Returns nine cells with the key first. Energy uses the Bwh() format, and the key and the
        /// other seven values use es(), each with b().
        /// </summary>
        public IReadOnlyList<string> FormatLayerRow(KeyValuePair<double, SoilLayer> entry)
        {
            return new[] { entry.Key.ToString(Resources.Messages.es(), b()), entry.Value.Energy.ToString(Resources.Messages.Bwh(), b()), 
                entry.Value.Damping.ToString(Resources.Messages.es(), b()), entry.Value.Depth.ToString(Resources.Messages.es(), b()), entry.Value.Pressure.ToString(Resources.Messages.es(), b()), 
                entry.Value.Stress.ToString(Resources.Messages.es(), b()), entry.Value.Strain.ToString(Resources.Messages.es(), b()), entry.Value.Amplitude.ToString(Resources.Messages.es(), b()), 
                entry.Value.Phase.ToString(Resources.Messages.es(), b()) };
        }
        /// <summary>
        /// Negates Enabled, so only disabled checks pass.
        /// </summary>
        public bool IsCheckNotSet(Check check)
        {
            return !check.Enabled;
        }
        /// <summary>
        /// Returns GeophoneCount as an integer. No range check is made.
        /// </summary>
        public int GetCheckIndex(Check check)
        {
            return check.GeophoneCount;
        }
        /// <summary>
        /// Returns Spacing unchanged, including zero, negative or non-finite values.
        /// </summary>
        public double GetCheckValue(Check check)
        {
            return check.Spacing;
        }
        public IReadOnlyList<string> DescribeStatistics(BandResult band)
        {
            // A and a are joined without b() and so use the current culture. C, c and D show the
            // ah() text when they are not finite.
            return new[] { band.A().ToString(Resources.Messages.cK()) + Resources.Messages.Es() + band.a().ToString(Resources.Messages.cK()), 
                band.B().ToString(Resources.Messages.BRf(), b()), band.b().ToString(Resources.Messages.BRf(), b()), 
                double.IsFinite(band.C()) ? band.C().ToString(Resources.Messages.gd(), b()) : Resources.Messages.ah(), 
                double.IsFinite(band.c()) ? band.c().ToString(Resources.Messages.BRf(), b()) : Resources.Messages.ah(), 
                double.IsFinite(band.D()) ? band.D().ToString(Resources.Messages.gd(), b()) : Resources.Messages.ah() };
        }
        /// <summary>
        /// Returns the IsValid flag unchanged.
        /// </summary>
        public bool IsSampleDFlag(AnalysisResult6 sample)
        {
            return sample.IsValid;
        }
        /// <summary>
        /// Returns Depth, like GetSampleGain.
        /// </summary>
        public double GetSampleGainAlt(AnalysisResult6 sample)
        {
            return sample.Depth;
        }
    }
}
