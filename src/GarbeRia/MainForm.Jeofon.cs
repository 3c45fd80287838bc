/*
 * Two settings holders nested privately in MainForm, so only the form can create them.
 * AnalysisResult2 carries depth, frequency, amplitude and other numeric series plus numeric, text
 * and flag settings. AnalysisInput2 carries a smaller set of numeric and boolean parameters.
 * Neither computes or validates anything: each property reads or writes one field directly, so
 * out-of-range numbers or null lists are stored as given. Lists are assigned by reference, so a
 * caller that keeps a list it assigned shares it with the object.
 */
namespace GarbeRia;

public partial class MainForm
{
    private sealed partial class AnalysisResult2
    {
        /// <summary>
        /// Input has only a setter, so this list can be replaced from outside but not read back
        /// through a property.
        /// </summary>
        private List<double> input = [];
        private List<double> depths = [];
        private List<double> frequencies = [];
        private List<double> amplitudes = [];
        /// <summary>
        /// Title, label, unit and notes start from Resources.Messages calls that run for each new
        /// instance; unit and notes start from the same call.
        /// </summary>
        private string title = Resources.Messages.WX();
        /// <summary>
        /// These defaults hold only until a setter runs, and no setter checks sign or range; for
        /// example, a zero or negative WindowSize or Iterations is stored unchanged.
        /// </summary>
        private double gain = 1;
        private double cutoff = 5;
        private int iterations = 30;
        private double tolerance = 0.0001;
        private int order = 3;
        private int windowSize = 20;
        private double damping = 0.7;
        private int maxSamples = 250;
        private bool useSmoothing = true;
        private List<double> offsets = [];
        private string label = Resources.Messages.ah();
        private List<string> names = [];
        private double limit = 5.0;
        private List<double> layers = [];
        private List<double> residuals = [];
        private List<double> predictions = [];
        private string unit = Resources.Messages.ai();
        private string notes = Resources.Messages.ai();

        public List<double> Input { set => input = value; }
        public List<double> Depths { get => depths; set => depths = value; }
        public List<double> Frequencies { get => frequencies; set => frequencies = value; }
        public List<double> Amplitudes { get => amplitudes; set => amplitudes = value; }
        /// <summary>
        /// Some properties wrap a field under a different name, for example Period reads and writes
        /// eta and Tension uses iota, so edit by field, not by property name.
        /// </summary>
        public double Density { get => density; set => density = value; }
        public double Stiffness { get => stiffness; set => stiffness = value; }
        public double Period { get => eta; set => eta = value; }
        public double Frequency { get => frequency; set => frequency = value; }
        public double Tension { get => iota; set => iota = value; }
        public string Title { get => title; set => title = value; }
        public int SampleCount { get => sampleCount; set => sampleCount = value; }
        /// <summary>
        /// IsEnabled and the later Enabled property wrap different fields, isEnabled and enabled,
        /// so setting one leaves the other unchanged.
        /// </summary>
        public bool IsEnabled { get => isEnabled; set => isEnabled = value; }
        public double Scale { get => scale; set => scale = value; }
        public double Gain { get => gain; set => gain = value; }
        public double Cutoff { get => cutoff; set => cutoff = value; }
        public int Iterations { get => iterations; set => iterations = value; }
        public double Tolerance { get => tolerance; set => tolerance = value; }
        public int Order { get => order; set => order = value; }
        public int WindowSize { get => windowSize; set => windowSize = value; }
        public double Damping { get => damping; set => damping = value; }
        public int MaxSamples { get => maxSamples; set => maxSamples = value; }
        public bool IsAutoScale { get => isAutoScale; set => isAutoScale = value; }
        public bool UseSmoothing { get => useSmoothing; set => useSmoothing = value; }
        public List<double> Offsets { get => offsets; set => offsets = value; }
        public string Label { get => label; set => label = value; }
        /// <summary>
        /// Spacing, Threshold, Ratio and Weight store into minX, maxX, minY and maxY in that order.
        /// </summary>
        public double Spacing { get => minX; set => minX = value; }
        public double Threshold { get => maxX; set => maxX = value; }
        public double Ratio { get => minY; set => minY = value; }
        public double Weight { get => maxY; set => maxY = value; }
        public List<string> Names { get => names; set => names = value; }
        public double Limit { get => limit; set => limit = value; }
        public List<double> Layers { get => layers; set => layers = value; }
        public List<double> Residuals { get => residuals; set => residuals = value; }
        public List<double> Predictions { get => predictions; set => predictions = value; }
        public string Unit { get => unit; set => unit = value; }
        /// <summary>
        /// Offset stores into bias.
        /// </summary>
        public double Offset { get => bias; set => bias = value; }
        public bool Enabled { get => enabled; set => enabled = value; }
        public string Notes { get => notes; set => notes = value; }
    }

    /// <summary>
    /// Rounds has no initializer and starts at 0, while every other field has an explicit default,
    /// and both flags start true.
    /// </summary>
    private sealed class AnalysisInput2
    {
        private int rounds;
        private double alpha = 1.0;
        private double beta = 10.0;
        private double gamma = 5.0;
        private int steps = 30;
        private double epsilon = 0.01;
        private int horizon = 40;
        private int lag = 20;
        /// <summary>
        /// This bias belongs to AnalysisInput2, so changing Bias here does not affect
        /// AnalysisResult2.Offset, which uses its own field of that name.
        /// </summary>
        private double bias = 1;
        private int maxIterations = 250;
        private bool smooth = true;
        private bool clamp = true;

        public int Rounds { get => rounds; set => rounds = value; }
        public double Alpha { get => alpha; set => alpha = value; }
        public double Beta { get => beta; set => beta = value; }
        public double Gamma { get => gamma; set => gamma = value; }
        public int Steps { get => steps; set => steps = value; }
        public double Epsilon { get => epsilon; set => epsilon = value; }
        public int Horizon { get => horizon; set => horizon = value; }
        public int Lag { get => lag; set => lag = value; }
        public double Bias { get => bias; set => bias = value; }
        public int MaxIterations { get => maxIterations; set => maxIterations = value; }
        public bool Smooth { get => smooth; set => smooth = value; }
        public bool Clamp { get => clamp; set => clamp = value; }
    }
}
