/*
 * Adds members to helper types nested in MainForm. AnalysisSummary gets pass-through get/set
 * pairs, and BandResult and Accumulator get settable properties with defaults. Integrator turns an
 * index plus a fraction into an (X, Z) point, read either from its own depth and value arrays or
 * from its Source record. Coefficients is a value record with two factories that differ only in
 * the IsSurface flag, and AnalysisOptions4 holds option state with defaults.
 */
using System;

namespace GarbeRia;

public partial class MainForm
{
    private sealed partial class AnalysisSummary
    {
        /// <summary>
        /// Both names start as empty strings rather than null, so reading them before assignment
        /// needs no null check.
        /// </summary>
        private string ProjectName2 = string.Empty;
        private string SiteName2 = string.Empty;

        /// <summary>
        /// Every accessor pair below reads or writes its field unchanged, with no range checks, so
        /// any value, including NaN or a negative, is stored as given.
        /// </summary>
        public void SetShearWaveVelocity(double value) => ShearWaveVelocity = value;

        public double GetDensityValue() => DensityValue;
        public void SetDensityValue(double value) => DensityValue = value;

        public int GetCategory() => Category;
        public void SetCategory(int value) => Category = value;

        public double GetDepthTop() => DepthTop;
        public void SetDepthTop(double value) => DepthTop = value;

        public double GetDepthBottom() => DepthBottom;
        public void SetDepthBottom(double value) => DepthBottom = value;

        public double GetPermeability() => Permeability;
        public void SetPermeability(double value) => Permeability = value;

        public double GetConductivity() => Conductivity;
        public void SetConductivity(double value) => Conductivity = value;

        public double GetBulkModulus() => BulkModulus;
        public void SetBulkModulus(double value) => BulkModulus = value;

        public double GetDampingRatio() => DampingRatio;
        public void SetDampingRatio(double value) => DampingRatio = value;

        public double GetElasticLimit() => ElasticLimit;
        public void SetElasticLimit(double value) => ElasticLimit = value;

        public double GetAcidity() => Acidity;
        public void SetAcidity(double value) => Acidity = value;

        public double GetCohesionValue() => CohesionValue;
        public void SetCohesionValue(double value) => CohesionValue = value;

        public double GetCarbon() => Carbon;
        public void SetCarbon(double value) => Carbon = value;

        public double GetNitrogen() => Nitrogen;
        public void SetNitrogen(double value) => Nitrogen = value;

        public double GetPorePressure() => PorePressure;
        public void SetPorePressure(double value) => PorePressure = value;

        public double GetConfiningStress() => ConfiningStress;
        public void SetConfiningStress(double value) => ConfiningStress = value;

        public double GetCalcium() => Calcium;
        public void SetCalcium(double value) => Calcium = value;

        public int GetGrade() => Grade;
        public void SetGrade(int value) => Grade = value;

        public double GetMagnesium() => Magnesium;
        public void SetMagnesium(double value) => Magnesium = value;

        public double GetSodium() => Sodium;
        public void SetSodium(double value) => Sodium = value;

        public double GetPotassium() => Potassium;
        public void SetPotassium(double value) => Potassium = value;

        public double GetChloride() => Chloride;
        public void SetChloride(double value) => Chloride = value;

        public int GetBin() => Bin;
        public void SetBin(int value) => Bin = value;

        public double GetSand() => Sand;
        public void SetSand(double value) => Sand = value;

        public double GetOffsetDistance() => OffsetDistance;
        public void SetOffsetDistance(double value) => OffsetDistance = value;

        public double GetClay() => Clay;
        public void SetClay(double value) => Clay = value;

        public double GetGravel() => Gravel;
        public void SetGravel(double value) => Gravel = value;

        public double GetAmplitude() => Amplitude;
        public void SetAmplitude(double value) => Amplitude = value;

        public double GetCarbonate() => Carbonate;
        public void SetCarbonate(double value) => Carbonate = value;

        public int GetFilterOrder() => FilterOrder;
        public void SetFilterOrder(int value) => FilterOrder = value;

        public double GetBulk() => Bulk;
        public void SetBulk(double value) => Bulk = value;

        public double GetDry() => Dry;
        public void SetDry(double value) => Dry = value;

        public double GetSampleInterval() => SampleInterval;
        public void SetSampleInterval(double value) => SampleInterval = value;

        public int GetCycle() => Cycle;
        public void SetCycle(int value) => Cycle = value;

        public double GetStackFold() => StackFold;
        public void SetStackFold(double value) => StackFold = value;

        public double GetGainFactor() => GainFactor;
        public void SetGainFactor(double value) => GainFactor = value;

        public double GetModulus() => Modulus;
        public void SetModulus(double value) => Modulus = value;

        public double GetRatio() => Ratio;
        public void SetRatio(double value) => Ratio = value;

        /// <summary>
        /// These long values are stored and returned as-is, with no conversion or ordering check
        /// between them.
        /// </summary>
        public long GetBegan() => Began;
        public void SetBegan(long value) => Began = value;

        public long GetEndTicks3() => EndTicks3;
        public void SetEndTicks3(long value) => EndTicks3 = value;

        public long GetCreatedTicks() => CreatedTicks;
        public void SetCreatedTicks(long value) => CreatedTicks = value;

        public long GetModifiedTicks() => ModifiedTicks;
        public void SetModifiedTicks(long value) => ModifiedTicks = value;

        public long GetDeadline() => Deadline;
        public void SetDeadline(long value) => Deadline = value;

        public double GetOffset() => Offset;
        public void SetOffset(double value) => Offset = value;

        public double GetRiseTime() => RiseTime;
        public void SetRiseTime(double value) => RiseTime = value;

        public double GetBias() => Bias;
        public void SetBias(double value) => Bias = value;
    }

    private sealed partial class BandResult
    {
        public double MinDepth { get; set; }
        public double MaxDepth { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double StepSize { get; set; }
        /// <summary>
        /// Both limits default to NaN rather than 0, so an unset limit is found with double.IsNaN;
        /// ordinary &lt; and &gt; comparisons against NaN are always false.
        /// </summary>
        public double LowerLimit { get; set; } = double.NaN;
        public double UpperLimit { get; set; } = double.NaN;
    }

    private sealed partial class Accumulator
    {
        public int ScanStart { get; set; }
        public int ScanEnd { get; set; }
        public double ScanStep { get; set; }
        public double ScanThreshold { get; set; }
        public double ScanGain { get; set; }
        /// <summary>
        /// Scanning starts enabled and not inverted; the int and double settings start at 0.
        /// </summary>
        public bool ScanEnabled { get; set; } = true;
        public bool ScanInverted { get; set; }
    }

    private sealed partial class Integrator
    {
        /// <summary>
        /// The null-forgiving initializer means Source must be assigned before PointAt runs,
        /// because the fallback path reads it directly.
        /// </summary>
        public SeismicRecord Source { get; set; } = null!;
        public bool IsValid { get; set; }
        /// <summary>
        /// PointCount starts at 1, which sends PointAt down the Source-based fallback until it is
        /// raised above 1.
        /// </summary>
        public int PointCount { get; set; } = 1;
        public double Spacing { get; set; }
        public double[] DepthValues { get; set; } = Array.Empty<double>();
        public double[] ValueSeries { get; set; } = Array.Empty<double>();

        /// <summary>
        /// Values of fraction outside 0 to 1 are clamped first, so the result stays between two
        /// neighbouring samples, or on an end sample.
        /// </summary>
        public (double X, double Z) PointAt(int requested, double fraction)
        {
            fraction = Math.Clamp(fraction, 0, 1);
            // The fallback runs when the integrator is not valid, has at most one point per step,
            // or has no depth samples. Source.Offsets must then hold at least one entry, or the
            // clamp bounds become 0 and -1.
            if (!IsValid || PointCount <= 1 || DepthValues.Length == 0)
            {
                // When requested is the last offset index, left and right are the same, so X is
                // that offset whatever the fraction.
                int left = Math.Clamp(requested, 0, Source.Offsets.Count - 1);
                int right = Math.Clamp(requested + 1, 0, Source.Offsets.Count - 1);
                double x = Lerp(Source.Offsets[left], Source.Offsets[right], fraction);
                // Missing amplitudes give 0 for the left sample, and the right sample falls back
                // to the left one, so a short Amplitudes list never throws.
                double z = Source.Amplitudes.Count > left ? Source.Amplitudes[left] : 0;
                double nextZ = Source.Amplitudes.Count > right ? Source.Amplitudes[right] : z;
                return (x, Lerp(z, nextZ, fraction));
            }

            // Each requested step spans PointCount samples. For example, requested 2, fraction 0.3
            // and PointCount 4 give scaled 9.2, index 9, next 10 and localFraction about 0.2.
            double scaled = (requested + fraction) * PointCount;
            // Index is clamped to the array, so a negative request lands on sample 0, and a
            // request past the end lands on the last sample.
            int index = Math.Clamp((int)Math.Floor(scaled), 0, DepthValues.Length - 1);
            int next = Math.Min(DepthValues.Length - 1, index + 1);
            // Past the end, scaled minus index exceeds 1 and is clamped to 1, with next equal to
            // index, giving the last sample exactly. Below 0, it clamps to 0 and gives the first
            // sample.
            double localFraction = Math.Clamp(scaled - index, 0, 1);
            double nx = Lerp(DepthValues[index], DepthValues[next], localFraction);
            // Z is blended only when ValueSeries has as many entries as DepthValues; any length
            // mismatch yields 0 instead of reading out of range.
            double z2 = ValueSeries.Length == DepthValues.Length ? Lerp(ValueSeries[index], ValueSeries[next], localFraction) : 0;
            return (nx, z2);
        }
    }

    private readonly partial record struct Coefficients(double Depth, double Velocity, double Time, bool IsSurface)
    {
        /// <summary>
        /// Depth comes from point.GetYield() and Velocity from point.Distance(), with IsSurface
        /// false.
        /// </summary>
        public static Coefficients FromPoint(SoilLayer3 point, double time)
            => new(point.GetYield(), point.Distance(), time, false);

        /// <summary>
        /// This factory passes its arguments straight through and marks the record as surface with
        /// IsSurface true.
        /// </summary>
        public static Coefficients FromPolyline(double depth, double velocity, double time)
            => new(depth, velocity, time, true);
    }

    private sealed partial class AnalysisOptions4
    {
        /// <summary>
        /// These fields start at their defaults: false for the bools, 0 for the doubles, the
        /// default value of AnalysisMode2 for Status, and null for OptionalValue.
        /// </summary>
        private bool IsEnabled;
        private double BaseLevel;
        private double Offset;
        private double Tolerance;
        private double MinLimit;
        private double MaxLimit;
        private bool IsLocked;
        private double Weight;
        private bool IsVisible;
        private bool IsSelected;
        private double Scale;
        private bool IsDirty;
        private AnalysisMode2 Status;
        private double? OptionalValue;

        public double GetReadingValue() => ReadingValue;

        public void SetReadingValue(double value) => ReadingValue = value;

        public bool GetIsEnabled() => IsEnabled;
    }
}
