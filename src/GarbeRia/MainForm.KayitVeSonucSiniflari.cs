/*
 * Holds the data objects that MainForm keeps for each loaded record and its analysis results,
 * nested inside the form. SeismicRecord is the central type: it owns lists of values, three
 * LayerCurves, two AnalysisResult objects and several settings objects, all created when the
 * record is constructed. AnalysisResult2 pairs two SeismicRecord references with a set of numeric
 * parameters and a sample list. Every property reads or writes its backing field directly, with no
 * validation or copying, so callers share list instances with the owning object and a setter can
 * replace a default with any value, including null. ToString on SeismicRecord is the only
 * behaviour beyond storage.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class AnalysisResult
    {
        /// <summary>
        /// IsValid reads and writes extraFlagOne directly, and IsLocked works the same way with
        /// extraFlagTwo, so the property names and field names differ.
        /// </summary>
        public bool IsValid
        {
            get => extraFlagOne;
            set => extraFlagOne = value;
        }

        public bool IsLocked
        {
            get => extraFlagTwo;
            set => extraFlagTwo = value;
        }

        /// <summary>
        /// Vs and Vp are stored in extraValueOne and extraValueTwo, and Thickness and Frequency
        /// below in extraValueFive and extraValueSix. When tracing writes, search for both the
        /// property and the field name.
        /// </summary>
        public double Vs
        {
            get => extraValueOne;
            set => extraValueOne = value;
        }

        public double Vp
        {
            get => extraValueTwo;
            set => extraValueTwo = value;
        }

        public double Density
        {
            get => density;
            set => density = value;
        }

        public double Depth
        {
            get => depth;
            set => depth = value;
        }

        public double Thickness
        {
            get => extraValueFive;
            set => extraValueFive = value;
        }

        public double Frequency
        {
            get => extraValueSix;
            set => extraValueSix = value;
        }

        public double Damping
        {
            get => damping;
            set => damping = value;
        }

        /// <summary>
        /// Each list getter hands out the stored list itself, so Add or Clear through Depths
        /// changes this result. The setter stores whatever list it is given, including null, in
        /// place of the empty list created at construction.
        /// </summary>
        public List<double> Depths
        {
            get => depths;
            set => depths = value;
        }

        public List<double> Velocities
        {
            get => velocities;
            set => velocities = value;
        }

        public List<double> Amplitudes
        {
            get => amplitudes;
            set => amplitudes = value;
        }

        public List<double> Times
        {
            get => times;
            set => times = value;
        }

        public List<double> Frequencies
        {
            get => frequencies;
            set => frequencies = value;
        }

        /// <summary>
        /// title and footerText take their starting text from Resources.Messages, evaluated again
        /// for every new AnalysisResult.
        /// </summary>
        private string title = Resources.Messages.BFi();

        private string footerText = Resources.Messages.ai();

        /// <summary>
        /// These five double fields start as NaN rather than 0, so every comparison with them, even
        /// peak1 == peak1, is false until a value is assigned. A test for an unassigned value needs
        /// double.IsNaN.
        /// </summary>
        private double peak1 = double.NaN;

        private double paddingValue = double.NaN;

        private double opacityValue = double.NaN;

        private double peak4 = double.NaN;

        private double peak5 = double.NaN;

        /// <summary>
        /// Each new instance creates its own five empty lists, so two AnalysisResult objects never
        /// share a list unless a setter gives both the same one.
        /// </summary>
        private List<double> depths = new List<double>();

        private List<double> velocities = new List<double>();

        private List<double> amplitudes = new List<double>();

        private List<double> times = new List<double>();

        private List<double> frequencies = new List<double>();
    }

    /// <summary>
    /// LayerCurves groups four curve lists with an on/off flag. isEnabled has no initializer and is
    /// false, so a new instance starts disabled with four empty curves.
    /// </summary>
    private sealed class LayerCurves
    {
        private bool isEnabled;

        public List<double> PrimaryCurve
        {
            get => primaryCurve;
            set => primaryCurve = value;
        }

        public List<double> SecondaryCurve
        {
            get => secondaryCurve;
            set => secondaryCurve = value;
        }

        public List<double> TertiaryCurve
        {
            get => tertiaryCurve;
            set => tertiaryCurve = value;
        }

        public List<double> ResidualCurve
        {
            get => residualCurve;
            set => residualCurve = value;
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set => isEnabled = value;
        }

        /// <summary>
        /// As in the other classes, the getters return these list objects themselves and the
        /// setters accept any list, so assigning a curve swaps the reference rather than copying
        /// values.
        /// </summary>
        private List<double> primaryCurve = new List<double>();

        private List<double> secondaryCurve = new List<double>();

        private List<double> tertiaryCurve = new List<double>();

        private List<double> residualCurve = new List<double>();
    }

    /// <summary>
    /// SeismicRecord holds one record's data and everything computed or chosen for it. None of its
    /// list, array or object fields is null after construction; only a setter can later make one
    /// null.
    /// </summary>
    private sealed class SeismicRecord
    {
        private double depth;

        /// <summary>
        /// selectedIndex and count have no initializer and start at 0. By contrast, firstIndex,
        /// lastIndex, activeLayer and mode start at -1.
        /// </summary>
        private int selectedIndex;

        private bool isSaved;

        private int count;

        private bool isVisible;

        private int index;

        public string Name
        {
            get => name;
            set => name = value;
        }

        public string Code
        {
            get => code;
            set => code = value;
        }

        public double Depth
        {
            get => depth;
            set => depth = value;
        }

        public string Remark
        {
            get => remark;
            set => remark = value;
        }

        public List<double> Samples
        {
            get => samples;
            set => samples = value;
        }

        public List<double> Readings
        {
            get => readings;
            set => readings = value;
        }

        public List<double> Offsets
        {
            get => offsets;
            set => offsets = value;
        }

        public List<double> ArrivalTimes
        {
            get => arrivalTimes;
            set => arrivalTimes = value;
        }

        public List<double> Velocities
        {
            get => velocities;
            set => velocities = value;
        }

        public List<double> Amplitudes
        {
            get => amplitudes;
            set => amplitudes = value;
        }

        public List<double> Residuals
        {
            get => residuals;
            set => residuals = value;
        }

        public List<string> Labels
        {
            get => labels;
            set => labels = value;
        }

        public Color HighlightColor
        {
            get => highlightColor;
            set => highlightColor = value;
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set => selectedIndex = value;
        }

        public List<double> Spectrum
        {
            get => spectrum;
            set => spectrum = value;
        }

        /// <summary>
        /// Fit is backed by the field fit2.
        /// </summary>
        public List<double> Fit
        {
            get => fit2;
            set => fit2 = value;
        }

        public List<double> Picks
        {
            get => picks;
            set => picks = value;
        }

        public List<double> Errors
        {
            get => errors;
            set => errors = value;
        }

        /// <summary>
        /// Layers and Flags are get-only over readonly arrays, so the arrays themselves can't be
        /// replaced. Their elements can still be changed through the returned array, for example
        /// record.Layers[1] = new LayerCurves() or record.Flags[2] = true.
        /// </summary>
        public LayerCurves[] Layers => layers;

        public bool IsSaved
        {
            get => isSaved;
            set => isSaved = value;
        }

        public List<double> LowerBound
        {
            get => lowerBound;
            set => lowerBound = value;
        }

        public List<double> UpperBound
        {
            get => upperBound;
            set => upperBound = value;
        }

        public int FirstIndex
        {
            get => firstIndex;
            set => firstIndex = value;
        }

        public int LastIndex
        {
            get => lastIndex;
            set => lastIndex = value;
        }

        public bool[] Flags => flags;

        public int ActiveLayer
        {
            get => activeLayer;
            set => activeLayer = value;
        }

        public int Count
        {
            get => count;
            set => count = value;
        }

        public CurveStatistics PrimaryPick
        {
            get => primaryPick;
            set => primaryPick = value;
        }

        public CurveStatistics SecondaryPick
        {
            get => secondaryPick;
            set => secondaryPick = value;
        }

        public HvsrResult FrontSettings
        {
            get => frontSettings;
            set => frontSettings = value;
        }

        public HvsrResult BackSettings
        {
            get => backSettings;
            set => backSettings = value;
        }

        public bool IsVisible
        {
            get => isVisible;
            set => isVisible = value;
        }

        public List<double> Filtered
        {
            get => filtered;
            set => filtered = value;
        }

        public List<double> Smoothed
        {
            get => smoothed;
            set => smoothed = value;
        }

        public int Mode
        {
            get => mode;
            set => mode = value;
        }

        public int Index
        {
            get => index;
            set => index = value;
        }

        public ProcessingOptions ViewSettings
        {
            get => viewSettings;
            set => viewSettings = value;
        }

        public AnalysisResult LeftData
        {
            get => leftData;
            set => leftData = value;
        }

        public AnalysisResult RightData
        {
            get => rightData;
            set => rightData = value;
        }

        /// <summary>
        /// ToString returns Name, so anything that formats the record as text, such as WinForms
        /// list controls showing their items, shows its Name. If Name has been set to null, this
        /// returns null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// name and code start with the same Resources.Messages string, while remark starts with a
        /// different one.
        /// </summary>
        private string name = Resources.Messages.ai();

        private string code = Resources.Messages.ai();

        private string remark = Resources.Messages.BK();

        private List<double> samples = new List<double>();

        private List<double> readings = new List<double>();

        private List<double> offsets = new List<double>();

        private List<double> arrivalTimes = new List<double>();

        private List<double> velocities = new List<double>();

        private List<double> amplitudes = new List<double>();

        private List<double> residuals = new List<double>();

        private List<string> labels = new List<string>();

        private Color highlightColor = Color.Blue;

        private List<double> spectrum = new List<double>();

        private List<double> fit2 = new List<double>();

        private List<double> picks = new List<double>();

        private List<double> errors = new List<double>();

        /// <summary>
        /// Three separate LayerCurves instances are created, so valid indexes into Layers are 0 to
        /// 2. The flags array below also has three entries.
        /// </summary>
        private readonly LayerCurves[] layers = new LayerCurves[] { new LayerCurves(), new LayerCurves(), new LayerCurves() };

        private List<double> lowerBound = new List<double>();

        private List<double> upperBound = new List<double>();

        /// <summary>
        /// The -1 starting value of firstIndex, lastIndex, activeLayer and mode is not a valid
        /// index into any array or list. Code that indexes with these fields must check for it
        /// first.
        /// </summary>
        private int firstIndex = -1;

        private int lastIndex = -1;

        private readonly bool[] flags = new bool[3];

        private int activeLayer = -1;

        /// <summary>
        /// The CurveStatistics, HvsrResult, ProcessingOptions and AnalysisResult objects below are
        /// new for each record. Changing one record's settings or results therefore never affects
        /// another record, unless a setter assigns a shared instance.
        /// </summary>
        private CurveStatistics primaryPick = new CurveStatistics();

        private CurveStatistics secondaryPick = new CurveStatistics();

        private HvsrResult frontSettings = new HvsrResult();

        private HvsrResult backSettings = new HvsrResult();

        private List<double> filtered = new List<double>();

        private List<double> smoothed = new List<double>();

        private int mode = -1;

        private ProcessingOptions viewSettings = new ProcessingOptions();

        private AnalysisResult leftData = new AnalysisResult();

        private AnalysisResult rightData = new AnalysisResult();
    }

    private sealed partial class AnalysisResult2
    {
        /// <summary>
        /// first and second have no initializer and stay null until First and Second are set, so
        /// code reading them must handle null.
        /// </summary>
        private SeismicRecord first;

        private SeismicRecord second;

        /// <summary>
        /// None of the double, int or bool fields below has an initializer, so the numbers start at
        /// 0 and the flags at false.
        /// </summary>
        private double alpha;

        private double beta;

        private double gamma;

        private double delta;

        private double density;

        private double stiffness;

        private double eta;

        private double frequency;

        private double iota;

        private int sampleCount;

        private bool isEnabled;

        private double scale;

        private bool isAutoScale;

        /// <summary>
        /// minX, maxX, minY and maxY all start at 0, so a range taken from them before assignment
        /// has zero width, e.g. maxX - minX = 0.
        /// </summary>
        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        private double bias;

        private bool enabled;

        public SeismicRecord First
        {
            get => first;
            set => first = value;
        }

        public SeismicRecord Second
        {
            get => second;
            set => second = value;
        }

        /// <summary>
        /// Alpha through Delta have no range checks, so any double, including NaN or infinity, is
        /// stored exactly as given.
        /// </summary>
        public double Alpha
        {
            get => alpha;
            set => alpha = value;
        }

        public double Beta
        {
            get => beta;
            set => beta = value;
        }

        public double Gamma
        {
            get => gamma;
            set => gamma = value;
        }

        public double Delta
        {
            get => delta;
            set => delta = value;
        }

        /// <summary>
        /// Returns the input list object itself, not a copy, so changes made through Samples change
        /// this object's data. Setting it replaces the input list.
        /// </summary>
        public List<double> Samples { get => input; set => input = value; }
    }
}
