/*
 * Defines three nested data holders inside the main form: a per-layer record of numeric lists, a
 * large result record, and a small set of arrays plus a series map. None of them contains logic.
 * Every member is a field with a get/set property that hands out the field itself, so a caller
 * reading a list or dictionary shares it with the holder, and changes made through either
 * reference are visible to both. Each collection declared with an initializer starts empty rather
 * than null. Any setter can replace a collection, including with null, so code reading a
 * collection after another assignment should not assume it is non-null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class SoilLayer
    {
        /// <summary>
        /// Each list starts empty, and nothing ties the lists to one another. Equal lengths or
        /// matching indexes across Depths, Pressures and the rest are not enforced and must be kept
        /// by whoever fills them.
        /// </summary>
        private List<double> depths = new();
        private List<double> pressures = new();
        private List<double> stresses = new();
        private List<double> strains = new();
        private List<double> weights = new();
        private List<double> moduli = new();
        private List<double> ratios = new();

        /// <summary>
        /// The scalar properties and the list properties are independent: setting Depth does not
        /// add to Depths, and filling Depths does not change Depth.
        /// </summary>
        public double Depth { get => depth; set => depth = value; }
        public double Pressure { get => pressure; set => pressure = value; }
        public double Stress { get => stress; set => stress = value; }
        public double Strain { get => acceleration; set => acceleration = value; }
        /// <summary>
        /// List setters swap the whole reference, so a caller still holding the old list keeps
        /// editing a list this layer no longer uses.
        /// </summary>
        public List<double> Depths { get => depths; set => depths = value; }
        public List<double> Pressures { get => pressures; set => pressures = value; }
        public List<double> Stresses { get => stresses; set => stresses = value; }
        public List<double> Strains { get => strains; set => strains = value; }
        public List<double> Weights { get => weights; set => weights = value; }
        public List<double> Moduli { get => moduli; set => moduli = value; }
        public List<double> Ratios { get => ratios; set => ratios = value; }
    }

    private sealed partial class AnalysisResult5
    {
        /// <summary>
        /// Title and Code take the values returned by resource methods when the object is
        /// constructed, and Description starts as an empty string. Fields without an initializer
        /// start at their type's default, so Count, Index and Total are 0 and the flags are false
        /// until set.
        /// </summary>
        private string title = Resources.Messages.tM();
        private string description = string.Empty;
        private SeismicRecord location;
        private bool isEnabled;
        private double scale;
        private bool isLocked;
        private int count;
        private List<LayerState> layers = new();
        private List<Event> points = new();
        /// <summary>
        /// Keys are doubles kept in ascending order, so enumerating SampleSets yields layers from
        /// the smallest key up. Add with a key already present throws, while assigning through the
        /// indexer overwrites the existing layer.
        /// </summary>
        private SortedDictionary<double, SoilLayer> sampleSets = new();
        /// <summary>
        /// These lists have no shared length rule. Pairing Xs[i] with Ys[i] and Zs[i] only holds if
        /// every writer appends to all of them together.
        /// </summary>
        private List<double> xs = new();
        private List<double> ys = new();
        private List<double> zs = new();
        private List<double> offsets = new();
        private List<double> forces = new();
        private List<double> moments = new();
        private List<double> loads = new();
        private List<double> heights = new();
        private int index;
        private int total;
        /// <summary>
        /// MinValue, MaxValue and Tolerance are stored exactly as given. No check keeps MinValue at
        /// or below MaxValue, or keeps Tolerance non-negative.
        /// </summary>
        private double minValue;
        private double maxValue;
        private double tolerance;
        private List<double> levels = new();
        private List<double> widths = new();
        private List<double> factors = new();
        private List<double> limits = new();
        private List<double> areas = new();
        private List<double> velocities = new();
        private List<double> periods = new();
        private List<double> damping = new();
        private List<double> frequencies = new();
        private List<double> amplitudes = new();
        private List<double> phases = new();
        private List<Check> boreholes = new();
        /// <summary>
        /// The three maps share the same key and value types but are separate instances, so an int
        /// key present in LayerMap says nothing about Profiles or Groups.
        /// </summary>
        private Dictionary<int, Series> layerMap = new();
        private Dictionary<int, Series> profiles = new();
        private Dictionary<int, Series> groups = new();
        /// <summary>
        /// Each entry holds its own list. Reading a key that was never added throws
        /// KeyNotFoundException, so a reader needs TryGetValue or ContainsKey before indexing.
        /// </summary>
        private Dictionary<int, List<ListRecord>> assignments = new();
        private int mode;
        private double acceleration;
        private AnalysisSummary settings;
        private List<BandResult> rows = new();
        private SeismicRecord origin;
        private SeismicRecord target;
        private bool isVisible;
        private bool isValid;
        private string code = Resources.Messages.zw();
        /// <summary>
        /// Lookup starts empty, and reading a missing int key through its indexer throws rather
        /// than returning null.
        /// </summary>
        private Dictionary<int, AnalysisResult6> lookup = new();

        /// <summary>
        /// The properties expose the fields directly, with no validation or change notification.
        /// Setting IsLocked or IsValid only stores the flag and enforces nothing by itself.
        /// </summary>
        public string Title { get => title; set => title = value; }
        public string Description { get => description; set => description = value; }
        public SeismicRecord Location { get => location; set => location = value; }
        public bool IsEnabled { get => isEnabled; set => isEnabled = value; }
        public double Scale { get => scale; set => scale = value; }
        public bool IsLocked { get => isLocked; set => isLocked = value; }
        public int Count { get => count; set => count = value; }
        public List<LayerState> Layers { get => layers; set => layers = value; }
        public List<Event> Points { get => points; set => points = value; }
        public SortedDictionary<double, SoilLayer> SampleSets { get => sampleSets; set => sampleSets = value; }
        public List<double> Xs { get => xs; set => xs = value; }
        public List<double> Ys { get => ys; set => ys = value; }
        public List<double> Zs { get => zs; set => zs = value; }
        public List<double> Offsets { get => offsets; set => offsets = value; }
        public List<double> Forces { get => forces; set => forces = value; }
        public List<double> Moments { get => moments; set => moments = value; }
        public List<double> Loads { get => loads; set => loads = value; }
        public List<double> Heights { get => heights; set => heights = value; }
        public int Index { get => index; set => index = value; }
        public int Total { get => total; set => total = value; }
        public double MinValue { get => minValue; set => minValue = value; }
        public double MaxValue { get => maxValue; set => maxValue = value; }
        public double Tolerance { get => tolerance; set => tolerance = value; }
        public List<double> Levels { get => levels; set => levels = value; }
        public List<double> Widths { get => widths; set => widths = value; }
        public List<double> Factors { get => factors; set => factors = value; }
        public List<double> Limits { get => limits; set => limits = value; }
        public List<double> Areas { get => areas; set => areas = value; }
        public List<double> Velocities { get => velocities; set => velocities = value; }
        public List<double> Periods { get => periods; set => periods = value; }
        public List<double> Damping { get => damping; set => damping = value; }
        public List<double> Frequencies { get => frequencies; set => frequencies = value; }
        public List<double> Amplitudes { get => amplitudes; set => amplitudes = value; }
        public List<double> Phases { get => phases; set => phases = value; }
        public List<Check> Boreholes { get => boreholes; set => boreholes = value; }
        public Dictionary<int, Series> LayerMap { get => layerMap; set => layerMap = value; }
        public Dictionary<int, Series> Profiles { get => profiles; set => profiles = value; }
        public Dictionary<int, Series> Groups { get => groups; set => groups = value; }
        public Dictionary<int, List<ListRecord>> Assignments { get => assignments; set => assignments = value; }
        public int Mode { get => mode; set => mode = value; }
        public double Acceleration { get => acceleration; set => acceleration = value; }
        public AnalysisSummary Settings { get => settings; set => settings = value; }
        public List<BandResult> Rows { get => rows; set => rows = value; }
        public SeismicRecord Origin { get => origin; set => origin = value; }
        public SeismicRecord Target { get => target; set => target = value; }
        public bool IsVisible { get => isVisible; set => isVisible = value; }
        public bool IsValid { get => isValid; set => isValid = value; }
        public string Code { get => code; set => code = value; }
        public Dictionary<int, AnalysisResult6> Lookup { get => lookup; set => lookup = value; }
    }

    private sealed partial class ResultArrays
    {
        /// <summary>
        /// Values and Weights pass the arrays through by reference, so writing an element through
        /// either property changes the stored array itself.
        /// </summary>
        public double[] Values { get => primaryValues; set => primaryValues = value; }
        public double[] Weights { get => secondaryValues; set => secondaryValues = value; }
        /// <summary>
        /// Samples reads and writes the field named layerMap, so the same map is reached whichever
        /// name is used.
        /// </summary>
        public Dictionary<int, Series> Samples { get => layerMap; set => layerMap = value; }
    }
}
