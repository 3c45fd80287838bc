/*
 * Nested MainForm types that hold layer, profile and analysis data, with no logic beyond defaults
 * and a tolerant comparer. SoilLayer3 and AnalysisSettings keep their values in private fields
 * reached through paired getter and setter methods. DepthComparer orders doubles but treats values
 * closer than 1e-08 as equal. ProfileEntry and ProfileFile are plain property bags: a file is a
 * version number, a UTC creation time and a list of entries. No type here shares state with
 * another or needs calls in a set order; a getter returns its field's default until the matching
 * setter runs.
 */
using QuadeLin.Cizim;
using Messages = GarbeRia.Resources.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class SoilLayer3
    {
        private string tag = string.Empty;
        /// <summary>
        /// label and notes start as empty strings, so Label() and Notes() return "" rather than
        /// null until set; the setters store any value given, null included.
        /// </summary>
        private string label = string.Empty;
        private string notes = string.Empty;
        /// <summary>
        /// Starts as an empty array, so Layers() is non-null by default. SetLayers keeps the
        /// caller's reference, so later changes made through a mutable list passed in are seen
        /// here.
        /// </summary>
        private IReadOnlyList<BoreholeSample> layers = Array.Empty<BoreholeSample>();

        /// <summary>
        /// Getters and setters here are paired by field, not by name: HorizontalAcceleration reads
        /// reliability, which SetYield writes. Match on the field when changing either side.
        /// </summary>
        public double HorizontalAcceleration()
        {
            return reliability;
        }

        public void SetYield(double value)
        {
            reliability = value;
        }

        /// <summary>
        /// VerticalAcceleration and SetUncertainty both use uncertainty; Magnitude/SetRoughness,
        /// Distance/SetWeighting and Depth/SetResolution pair the same way below.
        /// </summary>
        public double VerticalAcceleration()
        {
            return uncertainty;
        }

        public void SetUncertainty(double value)
        {
            uncertainty = value;
        }

        public double Magnitude()
        {
            return roughness;
        }

        public void SetRoughness(double value)
        {
            roughness = value;
        }

        public double Distance()
        {
            return weighting;
        }

        public void SetWeighting(double value)
        {
            weighting = value;
        }

        public double Depth()
        {
            return resolution;
        }

        public void SetResolution(double value)
        {
            resolution = value;
        }

        public string Label()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }

        public string Notes()
        {
            return notes;
        }

        public void SetNotes(string value)
        {
            notes = value;
        }

        /// <summary>
        /// The nullable getters let null mean "not given". Period reads minSpeed, written by
        /// SetMinSpeed; Damping reads maxSpeed, written by SetMaxSpeed.
        /// </summary>
        public double? Period()
        {
            return minSpeed;
        }

        public void SetMinSpeed(double? value)
        {
            minSpeed = value;
        }

        public double? Damping()
        {
            return maxSpeed;
        }

        public void SetMaxSpeed(double? value)
        {
            maxSpeed = value;
        }

        /// <summary>
        /// SoilFactor reads minStress and Frequency reads maxStress. Nothing checks that a min
        /// value stays at or below its max.
        /// </summary>
        public double? SoilFactor()
        {
            return minStress;
        }

        public void SetMinStress(double? value)
        {
            minStress = value;
        }

        public double? Frequency()
        {
            return maxStress;
        }

        public void SetMaxStress(double? value)
        {
            maxStress = value;
        }

        /// <summary>
        /// Returns the stored reference itself, not a copy.
        /// </summary>
        public IReadOnlyList<BoreholeSample> Layers()
        {
            return layers;
        }

        public void SetLayers(IReadOnlyList<BoreholeSample> value)
        {
            layers = value;
        }

        /// <summary>
        /// Stiffness and Weight here read minStrain and maxStrain. They are separate from the
        /// Stiffness() and Weight() methods on AnalysisSettings.
        /// </summary>
        public double? Stiffness()
        {
            return minStrain;
        }

        public void SetMinStrain(double? value)
        {
            minStrain = value;
        }

        public double? Weight()
        {
            return maxStrain;
        }

        public void SetMaxStrain(double? value)
        {
            maxStrain = value;
        }

        /// <summary>
        /// Height reads minPressure and Width reads maxPressure. Both are null until their setters
        /// are called.
        /// </summary>
        public double? Height()
        {
            return minPressure;
        }

        public void SetMinPressure(double? value)
        {
            minPressure = value;
        }

        public double? Width()
        {
            return maxPressure;
        }

        public void SetMaxPressure(double? value)
        {
            maxPressure = value;
        }
    }

    /// <summary>
    /// Orders depths with an absolute tolerance, so two values that differ only by rounding noise
    /// sort as the same key.
    /// </summary>
    private sealed class DepthComparer : IComparer<double>
    {
        public int Compare(double x, double y)
        {
            double diff = x - y;
            // Example: Compare(2.0, 2.000000005) gives diff -5e-9, whose magnitude is below 1e-08,
            // so it returns 0. Compare(1.0, 1.5) gives -0.5 and returns -1.
            if (Math.Abs(diff) < 1e-08)
            {
                return 0;
            }
            // If either argument is NaN, diff is NaN. The tolerance test and diff < 0 are then
            // both false, so the result is 1.
            return diff < 0d ? -1 : 1;
        }
    }

    /// <summary>
    /// Every list and string property starts non-null, so a new entry can be read without null
    /// checks.
    /// </summary>
    private sealed class ProfileEntry
    {
        public string Name { get; set; } = string.Empty;

        public string Code { get; set; } = string.Empty;

        public double Thickness { get; set; }

        /// <summary>
        /// Unit's default comes from the Messages resource, evaluated each time an entry is
        /// constructed.
        /// </summary>
        public string Unit { get; set; } = Messages.BK();

        public int Index { get; set; }

        public bool IsSaturated { get; set; }

        /// <summary>
        /// Depths and Values are independent lists. Nothing here keeps their lengths equal.
        /// </summary>
        public List<double> Depths { get; set; } = new List<double>();

        public List<double> Values { get; set; } = new List<double>();
    }

    private sealed class ProfileFile
    {
        /// <summary>
        /// A new ProfileFile reports version 1 unless the value is set afterwards.
        /// </summary>
        public int VersionNumber { get; set; } = 1;

        /// <summary>
        /// Stamped with the UTC time when the object is constructed. Assigning the property
        /// afterwards replaces it.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

        public List<ProfileEntry> Layers { get; set; } = new List<ProfileEntry>();
    }

    private sealed partial class AnalysisSettings : QuadeLin.Ortak.ITasarimYonetmeligiSahibi
    {
        /// <summary>
        /// sampleCountSetting (default 13) backs SampleCount(). It is a different field from
        /// sampleCount, which starts at 0.
        /// </summary>
        private int sampleCountSetting = 13;
        private int sampleStep = 1;
        private DateTime lastUpdated = DateTime.UtcNow;
        /// <summary>
        /// projectName, designCode and projectTitle take their defaults from the Messages resource
        /// when the settings object is created.
        /// </summary>
        private string projectName = Messages.BfD();
        private string designCode = Messages.BCv();
        private int iterations;
        private int rounds;
        private int retries;
        private bool useCache;
        private double tolerance;
        private double viscosity;
        private double gravity;
        private double stiffness;
        private double mass;
        /// <summary>
        /// maxLoad starts at 10 and minLoad at 0. The setters do not check the order between them.
        /// </summary>
        private double maxLoad = 10d;
        private double minLoad;
        private double scaleFactor = 1d;
        private int passes = 1;
        /// <summary>
        /// ratioValue (0.9) backs Ratio() and SetRatio(). The separate ratio field defaults to
        /// 0.005.
        /// </summary>
        private double ratioValue = 0.9;
        private List<List<string>> tables = new List<List<string>>();
        private double offset;
        private double spacing;
        private double span;
        private double elevation;
        private bool isEnabled;
        private double threshold;
        private double limit;
        private double multiplier = 1d;
        private bool isStrict;
        private double bias;
        private double weight;
        private double scale;
        /// <summary>
        /// StartIndex() uses startIndexValue, not startIndex. EndIndex2() uses endIndex2 (default
        /// 1), not endIndex.
        /// </summary>
        private int startIndexValue;
        private int endIndex2 = 1;
        private List<List<string>> headers = new List<List<string>>();
        private List<List<string>> rows = new List<List<string>>();
        private int columns;
        private int lineDepth;
        private double precision;
        private bool verbose;
        private string projectTitle = Messages.aGG();
        private double peakGroundAcceleration;
        private double soilFactor;
        private List<ProfileEntry> zones = new List<ProfileEntry>();
        private bool isDesignSafe;
        private double designDepth;
        private int zoneCount;
        private double damping;
        private double period;
        private bool isLocalSoil = true;
        private double shearWaveSpeed = 0.001;
        private int sampleCount;
        private double ratio = 0.005;
        private int layerCount = 64;
        private int minIndex;
        private int maxIndex;
        private List<string> notes = new List<string>();
        private bool isApproved;
        private int columnCount;
        private int rowCount;
        private int startIndex;
        private int endIndex;
        private int priority;
        private List<ChannelSettings> boreholes = new List<ChannelSettings>();

        /// <summary>
        /// Implemented explicitly, so YonetmelikKapsami is reachable only through an
        /// ITasarimYonetmeligiSahibi reference. It returns a resource string, not a stored field.
        /// </summary>
        string QuadeLin.Ortak.ITasarimYonetmeligiSahibi.YonetmelikKapsami => Messages.BWD();

        public int SampleCount()
        {
            return sampleCountSetting;
        }

        public void SetSampleCount(int value)
        {
            sampleCountSetting = value;
        }

        public int SampleStep()
        {
            return sampleStep;
        }

        public void SetSampleStep(int value)
        {
            sampleStep = value;
        }

        public DateTime LastUpdated()
        {
            return lastUpdated;
        }

        public void SetLastUpdated(DateTime value)
        {
            lastUpdated = value;
        }

        public string ProjectName()
        {
            return projectName;
        }

        public void SetProjectName(string value)
        {
            projectName = value;
        }

        /// <summary>
        /// Implements the interface's design-code value with designCode as its backing field. The
        /// setter stores the string as given.
        /// </summary>
        public string TasarimYonetmeligi
        {
            get
            {
                return designCode;
            }
            set
            {
                designCode = value;
            }
        }

        public int Iterations()
        {
            return iterations;
        }

        public void SetIterations(int value)
        {
            iterations = value;
        }

        public int Rounds()
        {
            return rounds;
        }

        public void SetRounds(int value)
        {
            rounds = value;
        }

        public int Retries()
        {
            return retries;
        }

        public void SetRetries(int value)
        {
            retries = value;
        }

        public bool UseCache()
        {
            return useCache;
        }

        public void SetUseCache(bool value)
        {
            useCache = value;
        }

        public double Tolerance()
        {
            return tolerance;
        }

        public void SetTolerance(double value)
        {
            tolerance = value;
        }

        public double Viscosity()
        {
            return viscosity;
        }

        public void SetViscosity(double value)
        {
            viscosity = value;
        }

        public double Gravity()
        {
            return gravity;
        }

        public void SetGravity(double value)
        {
            gravity = value;
        }

        public double Stiffness()
        {
            return stiffness;
        }

        public void SetStiffness(double value)
        {
            stiffness = value;
        }

        public double Mass()
        {
            return mass;
        }

        public void SetMass(double value)
        {
            mass = value;
        }

        public double MaxLoad()
        {
            return maxLoad;
        }

        public void SetMaxLoad(double value)
        {
            maxLoad = value;
        }

        public double MinLoad()
        {
            return minLoad;
        }

        public void SetMinLoad(double value)
        {
            minLoad = value;
        }

        public double ScaleFactor()
        {
            return scaleFactor;
        }

        public void SetScaleFactor(double value)
        {
            scaleFactor = value;
        }

        public int Passes()
        {
            return passes;
        }

        public void SetPasses(int value)
        {
            passes = value;
        }

        public double Ratio()
        {
            return ratioValue;
        }

        public void SetRatio(double value)
        {
            ratioValue = value;
        }

        /// <summary>
        /// Tables, Headers and Rows return the live nested lists. Changes a caller makes to them
        /// change these settings directly.
        /// </summary>
        public List<List<string>> Tables()
        {
            return tables;
        }

        /// <summary>
        /// Stores the reference passed in. Passing null makes Tables() return null.
        /// </summary>
        public void SetTables(List<List<string>> value)
        {
            tables = value;
        }

        public double Offset()
        {
            return offset;
        }

        public void SetOffset(double value)
        {
            offset = value;
        }

        public double Spacing()
        {
            return spacing;
        }

        public void SetSpacing(double value)
        {
            spacing = value;
        }

        public double Span()
        {
            return span;
        }

        public void SetSpan(double value)
        {
            span = value;
        }

        public double Elevation()
        {
            return elevation;
        }

        public void SetElevation(double value)
        {
            elevation = value;
        }

        public bool IsEnabled()
        {
            return isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        public double Threshold()
        {
            return threshold;
        }

        public void SetThreshold(double value)
        {
            threshold = value;
        }

        public double Limit()
        {
            return limit;
        }

        public void SetLimit(double value)
        {
            limit = value;
        }

        public double Multiplier()
        {
            return multiplier;
        }

        public void SetMultiplier(double value)
        {
            multiplier = value;
        }

        public bool IsStrict()
        {
            return isStrict;
        }

        public void SetIsStrict(bool value)
        {
            isStrict = value;
        }

        public double Bias()
        {
            return bias;
        }

        public void SetBias(double value)
        {
            bias = value;
        }

        public double Weight()
        {
            return weight;
        }

        public void SetWeight(double value)
        {
            weight = value;
        }

        public double Scale()
        {
            return scale;
        }

        public void SetScale(double value)
        {
            scale = value;
        }

        /// <summary>
        /// Reads startIndexValue, default 0.
        /// </summary>
        public int StartIndex()
        {
            return startIndexValue;
        }

        public void SetStartIndex(int value)
        {
            startIndexValue = value;
        }

        /// <summary>
        /// Reads endIndex2, which starts at 1 rather than 0.
        /// </summary>
        public int EndIndex2()
        {
            return endIndex2;
        }

        public void SetEndIndex2(int value)
        {
            endIndex2 = value;
        }

        public List<List<string>> Headers()
        {
            return headers;
        }

        public void SetHeaders(List<List<string>> value)
        {
            headers = value;
        }

        public List<List<string>> Rows()
        {
            return rows;
        }

        public void SetRows(List<List<string>> value)
        {
            rows = value;
        }

        public int Columns()
        {
            return columns;
        }

        public void SetColumns(int value)
        {
            columns = value;
        }

        public int LineDepth()
        {
            return lineDepth;
        }

        public void SetLineDepth(int value)
        {
            lineDepth = value;
        }

        /// <summary>
        /// precision starts at 0 and nothing here validates the value set.
        /// </summary>
        public double Precision()
        {
            return precision;
        }

        public void SetPrecision(double value)
        {
            precision = value;
        }

        /// <summary>
        /// verbose starts false and changes only through SetVerbose.
        /// </summary>
        public bool Verbose()
        {
            return verbose;
        }

        public void SetVerbose(bool value)
        {
            verbose = value;
        }
    }
}
