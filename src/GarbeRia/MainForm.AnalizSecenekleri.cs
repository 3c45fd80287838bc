/*
 * Declares data holders nested in MainForm: two option classes whose properties can be assigned
 * only in an object initializer, a mutable statistics summary, and a wide result record that mixes
 * init-only inputs with values that stay settable. The init-only properties sit over private
 * fields, so a field that has an initializer keeps that default whenever the caller leaves the
 * property out. Result and the later members of AnalysisResult6 use set accessors instead, so code
 * can fill them in after construction. ResultArrays only holds storage that starts empty rather
 * than null.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text.Json;
using System.IO.Compression;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class ResultArrays
    {
        /// <summary>
        /// Both arrays start as empty arrays rather than null, so code that reads Length or loops
        /// over them sees zero elements before any values are stored.
        /// </summary>
        private double[] primaryValues = Array.Empty<double>();
        private double[] secondaryValues = Array.Empty<double>();
        /// <summary>
        /// Maps an integer key to a Series; each instance creates its own empty dictionary, so
        /// instances never share entries.
        /// </summary>
        private Dictionary<int, Series> layerMap = new Dictionary<int, Series>();
    }

    /// <summary>
    /// Every property here is init-only. A readonly field can still be assigned from an init
    /// accessor because that accessor runs during construction, so once the initializer ends, these
    /// properties cannot change the values.
    /// </summary>
    private sealed class AnalysisOptions2
    {
        private readonly int iterations;
        public int Iterations { get { return iterations; } init { iterations = value; } }

        private readonly double tolerance;
        public double Tolerance { get { return tolerance; } init { tolerance = value; } }

        /// <summary>
        /// When an initializer leaves Damping out, the field keeps 5.0; supplying Damping replaces
        /// it.
        /// </summary>
        private readonly double damping = 5.0;
        public double Damping { get { return damping; } init { damping = value; } }

        private double frequency;
        public double Frequency { get { return frequency; } init { frequency = value; } }

        private readonly bool converged;
        public bool Converged { get { return converged; } init { converged = value; } }

        private readonly double depth;
        public double Depth { get { return depth; } init { depth = value; } }

        private double density;
        public double Density { get { return density; } init { density = value; } }

        private readonly double velocity;
        public double Velocity { get { return velocity; } init { velocity = value; } }

        private double stiffness;
        public double Stiffness { get { return stiffness; } init { stiffness = value; } }

        /// <summary>
        /// A SortedSet keeps its values in ascending order and ignores duplicate adds. For example,
        /// adding 2.0, 0.5 and 2.0 leaves two entries, enumerated as 0.5 then 2.0.
        /// </summary>
        private readonly SortedSet<double> frequencies = new SortedSet<double>();
        /// <summary>
        /// Init assigns a whole set in place of the default empty one. Without init, each instance
        /// gets its own empty set. The getter returns the live set, so callers can still add to it
        /// after construction.
        /// </summary>
        public SortedSet<double> Frequencies { get { return frequencies; } init { frequencies = value; } }

        private readonly SortedSet<double> periods = new SortedSet<double>();
        public SortedSet<double> Periods { get { return periods; } init { periods = value; } }
    }

    /// <summary>
    /// As in AnalysisOptions2, every property is init-only. The string fields default to
    /// string.Empty, so reading one that an initializer did not set returns no null.
    /// </summary>
    private sealed class AnalysisOptions3
    {
        private readonly int methodId;
        public int MethodId { get { return methodId; } init { methodId = value; } }

        private readonly string label = string.Empty;
        public string Label { get { return label; } init { label = value; } }

        private readonly string note = string.Empty;
        public string Note { get { return note; } init { note = value; } }

        private bool isEnabled;
        public bool IsEnabled { get { return isEnabled; } init { isEnabled = value; } }

        private readonly bool showGrid;
        public bool ShowGrid { get { return showGrid; } init { showGrid = value; } }

        private double scale;
        public double Scale { get { return scale; } init { scale = value; } }

        private readonly double offset;
        public double Offset { get { return offset; } init { offset = value; } }

        private readonly string unit = string.Empty;
        public string Unit { get { return unit; } init { unit = value; } }

        private readonly string format = string.Empty;
        public string Format { get { return format; } init { format = value; } }

        private readonly double minValue;
        public double MinValue { get { return minValue; } init { minValue = value; } }

        private readonly double maxValue;
        public double MaxValue { get { return maxValue; } init { maxValue = value; } }

        private readonly bool useLogScale;
        public bool UseLogScale { get { return useLogScale; } init { useLogScale = value; } }

        private readonly double step;
        public double Step { get { return step; } init { step = value; } }

        /// <summary>
        /// Weight defaults to 1.0 and Factor to 3.5 when omitted. Every other numeric field here
        /// defaults to 0 and every bool to false.
        /// </summary>
        private readonly double weight = 1.0;
        public double Weight { get { return weight; } init { weight = value; } }

        private readonly double factor = 3.5;
        public double Factor { get { return factor; } init { factor = value; } }

        private readonly bool visible;
        public bool Visible { get { return visible; } init { visible = value; } }

        private readonly string caption = string.Empty;
        public string Caption { get { return caption; } init { caption = value; } }
    }

    /// <summary>
    /// Unlike the option classes, every property has a public setter, so one instance can be filled
    /// in or updated after it is created.
    /// </summary>
    private sealed class Result
    {
        private double minimum;
        public double Minimum { get { return minimum; } set { minimum = value; } }

        private double maximum;
        public double Maximum { get { return maximum; } set { maximum = value; } }

        private double mean;
        public double Mean { get { return mean; } set { mean = value; } }

        private double deviation;
        public double Deviation { get { return deviation; } set { deviation = value; } }

        /// <summary>
        /// The bounds and Target are nullable, so null means no value was assigned, which is
        /// distinct from a stored 0.0. SampleCount starts at 0.
        /// </summary>
        private double? lowerBound;
        public double? LowerBound { get { return lowerBound; } set { lowerBound = value; } }

        private double? upperBound;
        public double? UpperBound { get { return upperBound; } set { upperBound = value; } }

        private double? target;
        public double? Target { get { return target; } set { target = value; } }

        private int sampleCount;
        public int SampleCount { get { return sampleCount; } set { sampleCount = value; } }
    }

    private sealed partial class AnalysisResult6
    {
        /// <summary>
        /// Id through Attenuation, IsCompleted and Comment are init-only and fixed once the
        /// initializer completes. IsRunning and the members from Ratio on have setters and can
        /// change afterwards.
        /// </summary>
        private readonly int id;
        public int Id { get { return id; } init { id = value; } }

        private readonly int rank;
        public int Rank { get { return rank; } init { rank = value; } }

        public string Name { get { return name; } init { name = value; } }

        private readonly double depth;
        public double Depth { get { return depth; } init { depth = value; } }

        private readonly double thickness;
        public double Thickness { get { return thickness; } init { thickness = value; } }

        private readonly double height;
        public double Height { get { return height; } init { height = value; } }

        private readonly bool isValid;
        public bool IsValid { get { return isValid; } init { isValid = value; } }

        private readonly double pressure;
        public double Pressure { get { return pressure; } init { pressure = value; } }

        private readonly double stress;
        public double Stress { get { return stress; } init { stress = value; } }

        private readonly double strain;
        public double Strain { get { return strain; } init { strain = value; } }

        private readonly double modulus;
        public double Modulus { get { return modulus; } init { modulus = value; } }

        private readonly bool isSaturated;
        public bool IsSaturated { get { return isSaturated; } init { isSaturated = value; } }

        private readonly double porosity;
        public double Porosity { get { return porosity; } init { porosity = value; } }

        private readonly double unitWeight;
        public double UnitWeight { get { return unitWeight; } init { unitWeight = value; } }

        private readonly double cohesion;
        public double Cohesion { get { return cohesion; } init { cohesion = value; } }

        private readonly double friction;
        public double Friction { get { return friction; } init { friction = value; } }

        /// <summary>
        /// The field is not readonly, but the property still accepts a FilterKind only through
        /// init.
        /// </summary>
        private FilterKind settings;
        public FilterKind Settings { get { return settings; } init { settings = value; } }

        public double Amplitude { get { return amplitude; } init { amplitude = value; } }

        private readonly double period;
        public double Period { get { return period; } init { period = value; } }

        public double Acceleration { get { return acceleration; } init { acceleration = value; } }

        public double ShearVelocity { get { return magnitude; } init { magnitude = value; } }

        public double Attenuation { get { return attenuation; } init { attenuation = value; } }

        /// <summary>
        /// IsRunning can be set at any time, unlike IsCompleted, which is fixed at creation.
        /// </summary>
        private bool isRunning;
        public bool IsRunning { get { return isRunning; } set { isRunning = value; } }

        /// <summary>
        /// The list properties have only a getter, so callers cannot swap in another list. They can
        /// still add, remove or clear elements of the returned list, and every holder of this
        /// instance sees those changes.
        /// </summary>
        public List<double> Samples { get { return depths; } }

        public List<double> Spectrum { get { return spectrum; } }

        private readonly bool isCompleted;
        public bool IsCompleted { get { return isCompleted; } init { isCompleted = value; } }

        public string Comment { get { return comment; } init { comment = value; } }

        public List<double> Layers { get { return layers; } }

        public List<double> Accelerations { get { return accelerations; } }

        public List<double> Displacements { get { return displacements; } }

        public List<double> Forces { get { return dampingRatios; } }

        private double ratio;
        public double Ratio { get { return ratio; } set { ratio = value; } }

        private double bias;
        public double Bias { get { return bias; } set { bias = value; } }

        private double gain;
        public double Gain { get { return gain; } set { gain = value; } }

        private double limit;
        public double Limit { get { return limit; } set { limit = value; } }

        private double threshold;
        public double Threshold { get { return threshold; } set { threshold = value; } }

        /// <summary>
        /// MinRatio, MaxRatio and ExpectedValue use null to mean unset, so a check for a missing
        /// value must test HasValue rather than compare with zero.
        /// </summary>
        private double? minRatio;
        public double? MinRatio { get { return minRatio; } set { minRatio = value; } }

        private double? maxRatio;
        public double? MaxRatio { get { return maxRatio; } set { maxRatio = value; } }

        private double? expectedValue;
        public double? ExpectedValue { get { return expectedValue; } set { expectedValue = value; } }

        /// <summary>
        /// RunCount starts at 0 and is settable; nothing in this class increments it, so callers
        /// keep the count.
        /// </summary>
        private int runCount;
        public int RunCount { get { return runCount; } set { runCount = value; } }
    }
}
