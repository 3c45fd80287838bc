/*
 * Defines private nested data holders that MainForm uses to keep chart limits and analysis
 * results. ChartState keeps two mutable min/max pairs and can restore their defaults when a pair
 * is non-positive or inverted. AnalysisResult3, ActiveSelection, CurvePairing and ColumnSample are
 * mostly init-only property bags, but their list and dictionary members stay mutable through the
 * returned references. AlternativeScenario points to a CurvePairing and derives a weighted scale
 * and a scaled ratio list each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Holds two independent min/max pairs that setters change freely. Nothing stops a caller
    /// storing an inverted or non-positive pair, and such a pair stays as stored until
    /// EnsureValidLimits is called.
    /// </summary>
    private sealed class ChartState
    {
        /// <summary>
        /// Default limits for the first pair. The field initializers below and the reset in
        /// EnsureValidLimits write the same numbers as literals rather than using these constants,
        /// so changing a default here means changing those places too.
        /// </summary>
        public const double DefaultFirstMin = 0.2;

        public const double DefaultFirstMax = 1.0;

        /// <summary>
        /// Default limits for the second pair. As with the first pair, the same values appear as
        /// literals in the field initializers and in EnsureValidLimits.
        /// </summary>
        public const double DefaultSecondMin = 1.0;

        public const double DefaultSecondMax = 5.0;

        /// <summary>
        /// The fields start at the defaults, so a new ChartState already passes EnsureValidLimits
        /// without change.
        /// </summary>
        private double firstMin = 0.2;

        private double firstMax = 1.0;

        private double secondMin = 1.0;

        private double secondMax = 5.0;

        /// <summary>
        /// The setters check nothing on assignment, so FirstMin may briefly exceed FirstMax while a
        /// caller updates both ends one after the other.
        /// </summary>
        public double FirstMin
        {
            get
            {
                return this.firstMin;
            }
            set
            {
                this.firstMin = value;
            }
        }

        public double FirstMax
        {
            get
            {
                return this.firstMax;
            }
            set
            {
                this.firstMax = value;
            }
        }

        public double SecondMin
        {
            get
            {
                return this.secondMin;
            }
            set
            {
                this.secondMin = value;
            }
        }

        public double SecondMax
        {
            get
            {
                return this.secondMax;
            }
            set
            {
                this.secondMax = value;
            }
        }

        /// <summary>
        /// Checks each pair on its own and replaces only a pair that breaks the rule, leaving a
        /// valid pair as it is. A pair is valid when its minimum is strictly positive and its
        /// maximum strictly exceeds that minimum. The negated comparisons make NaN count as
        /// invalid, because any comparison with NaN is false. Example: FirstMin 0.5 with FirstMax
        /// 0.5 fails the strict test and becomes 0.2 and 1.0, while SecondMin 2 with SecondMax 8 is
        /// kept.
        /// </summary>
        public void EnsureValidLimits()
        {
            // A zero or negative minimum, or a maximum equal to or below it, resets both values of
            // the first pair. There is no upper limit, so an infinite maximum passes.
            if (!(this.FirstMin > 0.0) || !(this.FirstMax > this.FirstMin))
            {
                this.FirstMin = 0.2;
                this.FirstMax = 1.0;
            }

            // Same rule for the second pair; a failure here leaves the first pair untouched.
            if (!(this.SecondMin > 0.0) || !(this.SecondMax > this.SecondMin))
            {
                this.SecondMin = 1.0;
                this.SecondMax = 5.0;
            }
        }
    }

    private sealed partial class AnalysisResult3
    {
        /// <summary>
        /// Name defaults to the value returned by Resources.Messages.BJp(). Field initializers run
        /// when each instance is constructed, before any object initializer, so this call is made
        /// even when Name is supplied through init.
        /// </summary>
        private readonly string name = Resources.Messages.BJp();

        /// <summary>
        /// The range defaults equal ChartState's defaults (0.2 to 1 and 1 to 5). They are fixed
        /// after initialization and never validated, so an inverted or non-positive range can be
        /// stored here.
        /// </summary>
        private readonly double firstMin = 0.2;

        private readonly double firstMax = 1D;

        private readonly double secondMin = 1D;

        private readonly double secondMax = 5D;

        private readonly double offset;

        private readonly double spacing;

        private readonly double amplitude;

        /// <summary>
        /// frequency, sampleCount, isEnabled, bias and scale are not marked readonly, yet the
        /// properties that expose them offer only get and init.
        /// </summary>
        private double frequency;

        private readonly double velocity;

        private int sampleCount;

        /// <summary>
        /// Each list starts empty rather than null, but an object initializer may replace it with
        /// any list, null included. The getter then returns the caller's own instance, so later
        /// changes made by either side are shared.
        /// </summary>
        private readonly List<double> times = new List<double>();

        private readonly List<double> amplitudes = new List<double>();

        private readonly List<Curve> layers = new List<Curve>();

        private readonly double thickness;

        private readonly double depth;

        private readonly double weight;

        private readonly double damping;

        private readonly bool isReversed;

        private bool isEnabled;

        /// <summary>
        /// MinDepth and MaxDepth default to NaN rather than 0 when not initialized. Every ordinary
        /// comparison with NaN is false, so reading code needs double.IsNaN to tell an unset value
        /// apart.
        /// </summary>
        private readonly double minDepth = double.NaN;

        private readonly double maxDepth = double.NaN;

        private readonly double gain;

        private double bias;

        private readonly bool isLocked;

        private readonly double tolerance;

        private double scale;

        private readonly double ratio;

        private readonly double exponent;

        private readonly List<double> residuals = new List<double>();

        private readonly List<double> predictions = new List<double>();

        private readonly List<string> notes = new List<string>();

        /// <summary>
        /// Captured in local time when the instance is built, unless the CreatedAt initializer
        /// replaces it.
        /// </summary>
        private readonly DateTime createdAt = DateTime.Now;

        /// <summary>
        /// Defaults to the empty string, so it is not null unless an initializer assigns null.
        /// </summary>
        public string Description { get; init; } = string.Empty;

        public string Name
        {
            get
            {
                return this.name;
            }
            // An init accessor may assign a readonly field because it runs only during
            // construction or an object initializer. After that point every property of this class
            // is read-only from outside.
            init
            {
                this.name = value;
            }
        }

        public double FirstMin
        {
            get
            {
                return this.firstMin;
            }
            init
            {
                this.firstMin = value;
            }
        }

        public double FirstMax
        {
            get
            {
                return this.firstMax;
            }
            init
            {
                this.firstMax = value;
            }
        }

        public double SecondMin
        {
            get
            {
                return this.secondMin;
            }
            init
            {
                this.secondMin = value;
            }
        }

        public double SecondMax
        {
            get
            {
                return this.secondMax;
            }
            init
            {
                this.secondMax = value;
            }
        }

        public double Offset
        {
            get
            {
                return this.offset;
            }
            init
            {
                this.offset = value;
            }
        }

        public double Spacing
        {
            get
            {
                return this.spacing;
            }
            init
            {
                this.spacing = value;
            }
        }

        public double Amplitude
        {
            get
            {
                return this.amplitude;
            }
            init
            {
                this.amplitude = value;
            }
        }

        public double Frequency
        {
            get
            {
                return this.frequency;
            }
            init
            {
                this.frequency = value;
            }
        }

        public double Velocity
        {
            get
            {
                return this.velocity;
            }
            init
            {
                this.velocity = value;
            }
        }

        public int SampleCount
        {
            get
            {
                return this.sampleCount;
            }
            init
            {
                this.sampleCount = value;
            }
        }

        /// <summary>
        /// Times is init-only, but the list it returns is not. Callers can still add or clear items
        /// after construction.
        /// </summary>
        public List<double> Times
        {
            get
            {
                return this.times;
            }
            init
            {
                this.times = value;
            }
        }

        public List<double> Amplitudes
        {
            get
            {
                return this.amplitudes;
            }
            init
            {
                this.amplitudes = value;
            }
        }

        public List<Curve> Layers
        {
            get
            {
                return this.layers;
            }
            init
            {
                this.layers = value;
            }
        }

        public double Thickness
        {
            get
            {
                return this.thickness;
            }
            init
            {
                this.thickness = value;
            }
        }

        public double Depth
        {
            get
            {
                return this.depth;
            }
            init
            {
                this.depth = value;
            }
        }

        public double Weight
        {
            get
            {
                return this.weight;
            }
            init
            {
                this.weight = value;
            }
        }

        public double Damping
        {
            get
            {
                return this.damping;
            }
            init
            {
                this.damping = value;
            }
        }

        public bool IsReversed
        {
            get
            {
                return this.isReversed;
            }
            init
            {
                this.isReversed = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            init
            {
                this.isEnabled = value;
            }
        }

        public double MinDepth
        {
            get
            {
                return this.minDepth;
            }
            init
            {
                this.minDepth = value;
            }
        }

        public double MaxDepth
        {
            get
            {
                return this.maxDepth;
            }
            init
            {
                this.maxDepth = value;
            }
        }

        public double Gain
        {
            get
            {
                return this.gain;
            }
            init
            {
                this.gain = value;
            }
        }

        public double Bias
        {
            get
            {
                return this.bias;
            }
            init
            {
                this.bias = value;
            }
        }

        public bool IsLocked
        {
            get
            {
                return this.isLocked;
            }
            init
            {
                this.isLocked = value;
            }
        }

        public double Tolerance
        {
            get
            {
                return this.tolerance;
            }
            init
            {
                this.tolerance = value;
            }
        }

        public double Scale
        {
            get
            {
                return this.scale;
            }
            init
            {
                this.scale = value;
            }
        }

        public double Ratio
        {
            get
            {
                return this.ratio;
            }
            init
            {
                this.ratio = value;
            }
        }

        public double Exponent
        {
            get
            {
                return this.exponent;
            }
            init
            {
                this.exponent = value;
            }
        }

        public List<double> Residuals
        {
            get
            {
                return this.residuals;
            }
            init
            {
                this.residuals = value;
            }
        }

        public List<double> Predictions
        {
            get
            {
                return this.predictions;
            }
            init
            {
                this.predictions = value;
            }
        }

        public List<string> Notes
        {
            get
            {
                return this.notes;
            }
            init
            {
                this.notes = value;
            }
        }

        public DateTime CreatedAt
        {
            get
            {
                return this.createdAt;
            }
            init
            {
                this.createdAt = value;
            }
        }
    }

    private sealed partial class ActiveSelection
    {
        /// <summary>
        /// The min, max and average are stored as given. Nothing here derives them from Samples, so
        /// they can disagree with the list contents when a caller sets them separately.
        /// </summary>
        private readonly double minValue;

        private readonly double maxValue;

        private readonly double averageValue;

        private readonly List<double> samples = new List<double>();

        /// <summary>
        /// Keys are compared with ordinal, case-insensitive rules, so "A" and "a" reach the same
        /// list. A dictionary passed through the SamplesByName initializer keeps its own comparer
        /// instead of this one.
        /// </summary>
        private readonly Dictionary<string, List<double>> samplesByName = new Dictionary<string, List<double>>(StringComparer.OrdinalIgnoreCase);

        private readonly List<double> residuals = new List<double>();

        /// <summary>
        /// Uses the same case-insensitive key rule as samplesByName, with the same exception when
        /// ResidualsByName is replaced by an initializer.
        /// </summary>
        private readonly Dictionary<string, List<double>> residualsByName = new Dictionary<string, List<double>>(StringComparer.OrdinalIgnoreCase);

        private readonly List<double> lows = new List<double>();

        private readonly List<double> highs = new List<double>();

        private readonly List<double> peaks = new List<double>();

        /// <summary>
        /// count and threshold back the only two properties of this class with public setters. They
        /// can change after construction, while every other member is fixed by init.
        /// </summary>
        private int count;

        private double threshold;

        /// <summary>
        /// Local time at construction unless an initializer supplies another value.
        /// </summary>
        private readonly DateTime timestamp = DateTime.Now;

        public double MinValue
        {
            get
            {
                return this.minValue;
            }
            init
            {
                this.minValue = value;
            }
        }

        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }
            init
            {
                this.maxValue = value;
            }
        }

        public double AverageValue
        {
            get
            {
                return this.averageValue;
            }
            init
            {
                this.averageValue = value;
            }
        }

        public List<double> Samples
        {
            get
            {
                return this.samples;
            }
            init
            {
                this.samples = value;
            }
        }

        public Dictionary<string, List<double>> SamplesByName
        {
            get
            {
                return this.samplesByName;
            }
            init
            {
                this.samplesByName = value;
            }
        }

        public List<double> Residuals
        {
            get
            {
                return this.residuals;
            }
            init
            {
                this.residuals = value;
            }
        }

        public Dictionary<string, List<double>> ResidualsByName
        {
            get
            {
                return this.residualsByName;
            }
            init
            {
                this.residualsByName = value;
            }
        }

        public List<double> Lows
        {
            get
            {
                return this.lows;
            }
            init
            {
                this.lows = value;
            }
        }

        public List<double> Highs
        {
            get
            {
                return this.highs;
            }
            init
            {
                this.highs = value;
            }
        }

        public List<double> Peaks
        {
            get
            {
                return this.peaks;
            }
            init
            {
                this.peaks = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        public double Threshold
        {
            get
            {
                return this.threshold;
            }
            set
            {
                this.threshold = value;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return this.timestamp;
            }
            init
            {
                this.timestamp = value;
            }
        }
    }

    /// <summary>
    /// Links two SeismicRecord values under an id, a label and a tag, all set once through init.
    /// Start and End stay null unless initialized, while Label and Tag default to the empty string.
    /// </summary>
    private sealed class CurvePairing
    {
        private readonly int id;

        private readonly string label = string.Empty;

        private readonly SeismicRecord start;

        private readonly SeismicRecord end2;

        private readonly string tag = string.Empty;

        public int Id
        {
            get
            {
                return this.id;
            }
            init
            {
                this.id = value;
            }
        }

        public string Label
        {
            get
            {
                return this.label;
            }
            init
            {
                this.label = value;
            }
        }

        public SeismicRecord Start
        {
            get
            {
                return this.start;
            }
            init
            {
                this.start = value;
            }
        }

        /// <summary>
        /// End is backed by the field end2.
        /// </summary>
        public SeismicRecord End
        {
            get
            {
                return this.end2;
            }
            init
            {
                this.end2 = value;
            }
        }

        public string Tag
        {
            get
            {
                return this.tag;
            }
            init
            {
                this.tag = value;
            }
        }
    }

    /// <summary>
    /// Couples a CurvePairing with lists of values, gains, biases and ratios and with a mutable
    /// scale and weight. Of these, only Ratios, Scale and Weight feed the computed members below.
    /// </summary>
    private sealed class AlternativeScenario
    {
        private readonly CurvePairing edge;

        private readonly List<double> values = new List<double>();

        private readonly List<double> gains = new List<double>();

        private readonly List<double> biases = new List<double>();

        private readonly List<double> ratios = new List<double>();

        /// <summary>
        /// scale starts at 0.0 and weight at 1.0. A fresh instance therefore has WeightedScale 0
        /// and ScaledValues made of zeros, and once Scale is set, WeightedScale equals Scale until
        /// a weight is assigned.
        /// </summary>
        private double scale;

        private double weight = 1.0;

        public CurvePairing Edge
        {
            get
            {
                return this.edge;
            }
            init
            {
                this.edge = value;
            }
        }

        public List<double> Values
        {
            get
            {
                return this.values;
            }
            init
            {
                this.values = value;
            }
        }

        public List<double> Gains
        {
            get
            {
                return this.gains;
            }
            init
            {
                this.gains = value;
            }
        }

        public List<double> Biases
        {
            get
            {
                return this.biases;
            }
            init
            {
                this.biases = value;
            }
        }

        public List<double> Ratios
        {
            get
            {
                return this.ratios;
            }
            init
            {
                this.ratios = value;
            }
        }

        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }

        public double Weight
        {
            get
            {
                return this.weight;
            }
            set
            {
                this.weight = value;
            }
        }

        /// <summary>
        /// Recomputed on every read, so it reflects the current Scale and Weight. Example: Scale 2
        /// and Weight 0.5 give 1.
        /// </summary>
        public double WeightedScale => this.Scale * this.Weight;

        /// <summary>
        /// Builds a new list on each access by multiplying every ratio by WeightedScale, which the
        /// lambda reads again for each element. Example: Ratios [1, 3] with Scale 2 and Weight 1.5
        /// give WeightedScale 3 and the list [3, 9]. Empty Ratios give an empty list, and changing
        /// the returned list does not change Ratios.
        /// </summary>
        public List<double> ScaledValues => this.Ratios.Select((double ratio) => ratio * this.WeightedScale).ToList();
    }

    private sealed partial class ColumnSample
    {
        /// <summary>
        /// Porosity is set once through init and defaults to 0. The coefficient fields below are
        /// mutable and also start at 0.
        /// </summary>
        private readonly double porosity;

        private double coefficient1;

        private double coefficient2;

        private double coefficient3;

        private double coefficient4;

        private double coefficient5;

        private double coefficient6;

        private double coefficient7;

        private double coefficient8;

        public double Porosity
        {
            get
            {
                return this.porosity;
            }
            init
            {
                this.porosity = value;
            }
        }
    }
}
