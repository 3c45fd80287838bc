// Accessors of the workbench's records that the partial files call and no part declares.
// A getter reads the field its setter writes; where a part already has one of the pair,
// the other uses the same field.
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Dialogs;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Short accessors of a scan range. Getters follow the declaration order: A ScanStart, a ScanEnd,
    /// B ScanStep, b ScanThreshold, C ScanGain, c ScanEnabled, D ScanInverted. The setters are
    /// overloaded by value type and write the same properties (int: ScanStart/ScanEnd, double:
    /// ScanStep/ScanThreshold/ScanGain, bool: ScanEnabled), as the integrator's step update uses them.
    /// </summary>
    private sealed partial class Accumulator
    {
        /// <summary>
        /// The seven getters return their scan properties as stored, with no range check or
        /// conversion. After A(12), A() gives 12; after A(0.5), A() still gives the old start,
        /// because that call wrote ScanStep and not ScanStart.
        /// </summary>
        public int A() => ScanStart;
        public int a() => ScanEnd;
        public double B() => ScanStep;
        public double b() => ScanThreshold;
        public double C() => ScanGain;
        public bool c() => ScanEnabled;
        public bool D() => ScanInverted;
        /// <summary>
        /// The setter is picked by the argument's compile-time type as well as its name: A(5)
        /// writes ScanStart, A(5.0) writes ScanStep and A(true) writes ScanEnabled. If an int
        /// variable is passed where a step is meant, the scan start moves instead, so pass a double
        /// when the step is intended.
        /// </summary>
        public void A(int value) => ScanStart = value;
        /// <summary>
        /// a splits the same way: a(40) sets ScanEnd and a(0.2) sets ScanThreshold. A long or float
        /// argument picks the double overload, because neither converts implicitly to int, so
        /// a(40L) writes ScanThreshold.
        /// </summary>
        public void a(int value) => ScanEnd = value;
        public void A(double value) => ScanStep = value;
        public void a(double value) => ScanThreshold = value;
        /// <summary>
        /// B has only a double overload, so B(3) widens the int to 3.0 and writes ScanGain. B()
        /// with no argument is the getter of ScanStep, not of ScanGain; C() is the one that reads
        /// ScanGain back.
        /// </summary>
        public void B(double value) => ScanGain = value;
        /// <summary>
        /// A(bool) is the only writer of ScanEnabled among these overloads, and c() reads it back.
        /// No overload writes the value D() returns, so ScanInverted keeps its current value
        /// whatever these setters do.
        /// </summary>
        public void A(bool value) => ScanEnabled = value;
            private bool _accepted;
            /// <summary>
            /// SetAccepted stores the flag as given; repeated calls overwrite it and the last call
            /// wins.
            /// </summary>
            public void SetAccepted(bool value) => _accepted = value;
    }

    private sealed partial class ActiveSelection
    {
            /// <summary>
            /// These four doubles have getters here but no writers, so each reads as 0.0 until
            /// something assigns the field. A span computed as RangeEnd() - RangeStart() on an
            /// untouched selection is therefore 0.
            /// </summary>
            private double _rangeEnd;
            private double _rangeStart;
            private double _spacing;
            private double _step;
            public double RangeEnd() => _rangeEnd;
            public double RangeStart() => _rangeStart;
            public double Spacing() => _spacing;
            public double Step() => _step;
    }

    private sealed partial class AnalysisOptions4
    {
            /// <summary>
            /// _calibrated is read by three accessors, a(), GetCalibrated() and
            /// GetRelativeOutput(). A single SetCalibrated(true) switches all three, so they can
            /// never disagree.
            /// </summary>
            private bool _calibrated;
            private double _confidenceLevel;
            private double _damping;
            private FilterKind _filter;
            /// <summary>
            /// GetFrequencies returns the stored set object itself, so adding to or clearing the
            /// returned set changes these options too. The SortedSet keeps its values ascending and
            /// ignores duplicates: adding 2.0 twice leaves one entry. The field has no initializer,
            /// so it is null until SetFrequencies runs.
            /// </summary>
            private SortedSet<double> _frequencies;
            private double _lowCutoff;
            private double _maxFrequency;
            private double _minFrequency;
            private AnalysisMode2 _options;
            /// <summary>
            /// A null reference depth means none was given. GetReferenceDepth passes the nullable
            /// through unchanged, so callers test HasValue before reading Value.
            /// </summary>
            private double? _referenceDepth;
            private bool _showGrid;
            private bool _showMarkers;
            private double _smoothingFactor;
            private double _timeStep;
            /// <summary>
            /// _traces is held by reference. SetTraces, declared further down, stores the
            /// dictionary it receives and GetTraces returns that same instance, so later edits by
            /// either side are seen by both.
            /// </summary>
            private Dictionary<int, AnalysisOptions3> _traces;
            private bool _useWindow;
            /// <summary>
            /// _velocities keeps the sequence object passed to SetVelocities. If that object is a
            /// deferred LINQ query, each enumeration of GetVelocities() runs the query again
            /// against its source's current contents.
            /// </summary>
            private IEnumerable<double> _velocities;
            /// <summary>
            /// _filterFrequency goes by two names: SetFilterFrequency writes it and the one-letter
            /// A() reads it.
            /// </summary>
            private double _filterFrequency;
            private double _highCutoff;
            private double _noiseThreshold;
            // The elastic base (manual bedrock; its node motions are then total ones) and the
            // spectral damping (%) are what BuildAnalysisOptions sets as calibrated and as filter
            // frequency.
            public bool a() => _calibrated;
            public double A() => _filterFrequency;
            public bool GetCalibrated() => _calibrated;
            public double GetConfidenceLevel() => _confidenceLevel;
            public double GetDamping() => _damping;
            public FilterKind GetFilter() => _filter;
            public SortedSet<double> GetFrequencies() => _frequencies;
            /// <summary>
            /// GetIsLocked, GetTolerance and their setters forward to the IsLocked and Tolerance
            /// members rather than to a field listed above. These accessors and any direct use of
            /// those members therefore see the same value.
            /// </summary>
            public bool GetIsLocked() => IsLocked;
            public double GetLowCutoff() => _lowCutoff;
            public double GetMaxFrequency() => _maxFrequency;
            public double GetMinFrequency() => _minFrequency;
            public AnalysisMode2 GetOptions() => _options;
            public double? GetReferenceDepth() => _referenceDepth;
            public bool GetRelativeOutput() => _calibrated;
            public bool GetShowGrid() => _showGrid;
            public bool GetShowMarkers() => _showMarkers;
            public double GetSmoothingFactor() => _smoothingFactor;
            public double GetTimeStep() => _timeStep;
            public double GetTolerance() => Tolerance;
            public Dictionary<int, AnalysisOptions3> GetTraces() => _traces;
            public bool GetUseWindow() => _useWindow;
            public IEnumerable<double> GetVelocities() => _velocities;
            public void SetCalibrated(bool value) => _calibrated = value;
            public void SetConfidenceLevel(double value) => _confidenceLevel = value;
            public void SetDamping(double value) => _damping = value;
            public void SetFilter(FilterKind value) => _filter = value;
            public void SetFilterFrequency(double value) => _filterFrequency = value;
            public void SetFrequencies(SortedSet<double> value) => _frequencies = value;
            public void SetHighCutoff(double value) => _highCutoff = value;
            public void SetIsLocked(bool value) => IsLocked = value;
            public void SetLowCutoff(double value) => _lowCutoff = value;
            public void SetMaxFrequency(double value) => _maxFrequency = value;
            public void SetMinFrequency(double value) => _minFrequency = value;
            public void SetNoiseThreshold(double value) => _noiseThreshold = value;
            public void SetOptions(AnalysisMode2 value) => _options = value;
            public void SetReferenceDepth(double? value) => _referenceDepth = value;
            public void SetShowGrid(bool value) => _showGrid = value;
            public void SetShowMarkers(bool value) => _showMarkers = value;
            public void SetSmoothingFactor(double value) => _smoothingFactor = value;
            public void SetTimeStep(double value) => _timeStep = value;
            public void SetTolerance(double value) => Tolerance = value;
            public void SetUseWindow(bool value) => _useWindow = value;
            public void SetVelocities(IEnumerable<double> value) => _velocities = value;
    }

    private sealed partial class AnalysisProgress2
    {
            /// <summary>
            /// Only TotalSteps is an int; the other counters are doubles, so PerformedSteps /
            /// TotalSteps divides in floating point. Three done of eight gives 0.375, and a
            /// TotalSteps of 0 gives infinity or NaN rather than an exception.
            /// </summary>
            public double PerformedSteps { get; set; }
            public double Phase { get; set; }
            public double SubCount { get; set; }
            public double SubIndex { get; set; }
            public int TotalSteps { get; set; }
    }

    private sealed partial class AnalysisResult2
    {
            /// <summary>
            /// The list-valued properties here (Bounds, Costs, ScaledCosts, ScaledTargets and
            /// TargetValues) have no initializer. Each is null until assigned, so a caller that
            /// wants to add to one must create the list first.
            /// </summary>
            public double ActualPga { get; set; }
            public double ActualPgv { get; set; }
            public int BatchSize { get; set; }
            public List<double> Bounds { get; set; }
            public bool Clamp { get; set; }
            public double ConvergenceTolerance { get; set; }
            public List<double> Costs { get; set; }
            public int DegenerateLimit { get; set; }
            public bool EnableLogging { get; set; }
            public int MaxEvaluations { get; set; }
            public string MethodLabel { get; set; }
            public double MinStep { get; set; }
            public string Note { get; set; }
            public double PgaError { get; set; }
            public double PgvError { get; set; }
            public int PopulationSize { get; set; }
            public List<double> ScaledCosts { get; set; }
            public List<double> ScaledTargets { get; set; }
            public string Status { get; set; }
            public double Target { get; set; }
            public List<double> TargetValues { get; set; }
            /// <summary>
            /// Tip defaults to CombinationType.Standard, the enum member with value 0. A result
            /// whose kind was never set therefore reads as plain scaling rather than NFGM or Monte
            /// Carlo.
            /// </summary>
            public CombinationType Tip { get; set; }
    }

    private sealed partial class AnalysisResult3
    {
            /// <summary>
            /// Message is declared nullable: null means there is no message, so readers must not
            /// assume text is present.
            /// </summary>
            public string? Message { get; set; }
    }

    private sealed partial class AnalysisResult5
    {
            /// <summary>
            /// IsAnalyzed has no initializer, so like any bool auto-property it starts false.
            /// </summary>
            public bool IsAnalyzed { get; set; }
            /// <summary>True when this group's record is checked in the form's record list.</summary>
            public bool IsSelectedIn(MainForm form) => form.PrintSectionList.CheckedItems.Cast<object>()
                .Any(item => string.Equals(item?.ToString(), Description, StringComparison.OrdinalIgnoreCase));
    }

    private sealed partial class AnalysisSummary
    {
            /// <summary>
            /// Values reach these fields through two kinds of accessor: getter methods such as
            /// AcceptedCount() or FitError(), which only read, and one-letter setters further down,
            /// which only write.
            /// </summary>
            private double _acceptedCount;
            /// <summary>
            /// _bValue is the only long among these fields and is written by b(long). An int
            /// argument widens to it implicitly, but a double argument needs an explicit cast.
            /// </summary>
            private long _bValue;
            private double _cValue;
            private double _candidateCount;
            private double _dValue;
            private double _eValue;
            private double _evaluationCount;
            private double _fValue;
            private double _fitError;
            private double _fitQuality;
            private double _gValue;
            private int _hValue;
            private double _iValue;
            private double _jValue;
            private double _kValue;
            private double _lValue;
            private double _layerCount;
            private double _layerDepth;
            private double _mValue;
            private double _maxTimeMs;
            private double _meanTimeMs;
            private double _minTimeMs;
            private double _modeCount;
            private double _modeScore;
            private double _modeValue;
            private double _nValue;
            private double _oValue;
            private double _outputTimeMs;
            private double _pValue;
            private double _peakRatio;
            private double _peakValue;
            private double _qValue;
            private double _rValue;
            private double _rangeLowerA;
            private double _rangeLowerB;
            private double _rangeMiddle;
            private double _rangeTop;
            private double _rangeUpperA;
            private double _rangeUpperB;
            private double _ratioA;
            private double _ratioB;
            private double _ratioC;
            private double _ratioD;
            private double _rejectedCount;
            private double _sValue;
            private double _scoreA;
            private double _scoreB;
            private double _scoreC;
            private double _setupTimeMs;
            private double _solveTimeMs;
            private double _stepCount;
            private double _tValue;
            private double _totalTimeMs;
            public double AcceptedCount() => _acceptedCount;
            /// <summary>
            /// AssemblyTime and the other auto-properties have their own hidden backing storage.
            /// They share nothing with the similarly named fields declared above.
            /// </summary>
            public double AssemblyTime { get; set; }
            public void b(long value) => _bValue = value;
            public void c(double value) => _cValue = value;
            private double _CUpperValue;
            /// <summary>
            /// C writes _CUpperValue, a separate field from the _cValue that c writes. Typing the
            /// wrong case stores the number in the other slot with no error. The same split holds
            /// for every letter pair from C/c to T/t.
            /// </summary>
            public void C(double value) => _CUpperValue = value;
            public double CacheHits { get; set; }
            public double CacheMisses { get; set; }
            public double CallCount { get; set; }
            public double CandidateCount() => _candidateCount;
            public double ConvergencePeriod { get; set; }
            public void d(double value) => _dValue = value;
            private double _DUpperValue;
            public void D(double value) => _DUpperValue = value;
            public void e(double value) => _eValue = value;
            private double _EUpperValue;
            public void E(double value) => _EUpperValue = value;
            public double EvaluationCount() => _evaluationCount;
            public double ExportTime { get; set; }
            public void f(double value) => _fValue = value;
            private double _FUpperValue;
            public void F(double value) => _FUpperValue = value;
            public int FailedCount { get; set; }
            public double FitError() => _fitError;
            public double FitQuality() => _fitQuality;
            public double FundamentalPeriod { get; set; }
            public void g(double value) => _gValue = value;
            private double _GUpperValue;
            public void G(double value) => _GUpperValue = value;
            /// <summary>
            /// h has two overloads: h(int) here writes _hValue, and h(double), declared further
            /// down, writes _hDouble. The argument's type decides which runs, so h(3) and h(3.0)
            /// fill different fields.
            /// </summary>
            public void h(int value) => _hValue = value;
            private double _HUpperValue;
            public void H(double value) => _HUpperValue = value;
            public void i(double value) => _iValue = value;
            private double _IUpperValue;
            public void I(double value) => _IUpperValue = value;
            /// <summary>
            /// IterationCount and FailedCount are ints while the neighbouring counters are doubles;
            /// any arithmetic mixing them widens to double.
            /// </summary>
            public int IterationCount { get; set; }
            public void j(double value) => _jValue = value;
            private double _JUpperValue;
            public void J(double value) => _JUpperValue = value;
            public void k(double value) => _kValue = value;
            private double _KUpperValue;
            public void K(double value) => _KUpperValue = value;
            public void l(double value) => _lValue = value;
            private double _LUpperValue;
            public void L(double value) => _LUpperValue = value;
            public double LayerCount() => _layerCount;
            public double LayerDepth() => _layerDepth;
            public double LoadTime { get; set; }
            public void m(double value) => _mValue = value;
            private double _MUpperValue;
            public void M(double value) => _MUpperValue = value;
            public double MaxDamping { get; set; }
            public double MaxError { get; set; }
            public double MaxFactor { get; set; }
            public double MaxModulus { get; set; }
            public double MaxRatio { get; set; }
            public double MaxStep { get; set; }
            public double MaxTimeMs() => _maxTimeMs;
            public double MaxVelocity { get; set; }
            public double MeanDamping { get; set; }
            public double MeanDensity { get; set; }
            public double MeanError { get; set; }
            public double MeanModulus { get; set; }
            public double MeanStep { get; set; }
            public double MeanStrain { get; set; }
            public double MeanStress { get; set; }
            public double MeanTimeMs() => _meanTimeMs;
            public double MeanVelocity { get; set; }
            public double MinDamping { get; set; }
            public double MinError { get; set; }
            public double MinFactor { get; set; }
            public double MinModulus { get; set; }
            public double MinRatio { get; set; }
            public double MinStep { get; set; }
            public double MinTimeMs() => _minTimeMs;
            public double MinVelocity { get; set; }
            public double ModeCount() => _modeCount;
            public double ModeScore() => _modeScore;
            public double ModeValue() => _modeValue;
            public void n(double value) => _nValue = value;
            private double _NUpperValue;
            public void N(double value) => _NUpperValue = value;
            public void o(double value) => _oValue = value;
            private double _OUpperValue;
            public void O(double value) => _OUpperValue = value;
            public double OutputTime { get; set; }
            /// <summary>
            /// OutputTimeMs() reads _outputTimeMs, which is not the OutputTime property. Setting
            /// OutputTime = 12 leaves OutputTimeMs() unchanged, and TotalTime and TotalTimeMs() are
            /// independent in the same way.
            /// </summary>
            public double OutputTimeMs() => _outputTimeMs;
            public void p(double value) => _pValue = value;
            private double _PUpperValue;
            public void P(double value) => _PUpperValue = value;
            public double Parameter1 { get; set; }
            public double Parameter10 { get; set; }
            public double Parameter11 { get; set; }
            public double Parameter12 { get; set; }
            public double Parameter13 { get; set; }
            public double Parameter14 { get; set; }
            public double Parameter2 { get; set; }
            public double Parameter3 { get; set; }
            public double Parameter4 { get; set; }
            public double Parameter5 { get; set; }
            public double Parameter6 { get; set; }
            public double Parameter7 { get; set; }
            public double Parameter8 { get; set; }
            public double Parameter9 { get; set; }
            public double PeakPeriod { get; set; }
            public double PeakRatio() => _peakRatio;
            public double PeakValue() => _peakValue;
            public void q(double value) => _qValue = value;
            private double _QUpperValue;
            public void Q(double value) => _QUpperValue = value;
            public void r(double value) => _rValue = value;
            private double _RUpperValue;
            public void R(double value) => _RUpperValue = value;
            public double RangeLowerA() => _rangeLowerA;
            public double RangeLowerB() => _rangeLowerB;
            public double RangeMiddle() => _rangeMiddle;
            public double RangeTop() => _rangeTop;
            public double RangeUpperA() => _rangeUpperA;
            public double RangeUpperB() => _rangeUpperB;
            public double RatioA() => _ratioA;
            public double RatioB() => _ratioB;
            public double RatioC() => _ratioC;
            public double RatioD() => _ratioD;
            public double RejectedCount() => _rejectedCount;
            public double RenderTime { get; set; }
            public void s(double value) => _sValue = value;
            private double _SUpperValue;
            public void S(double value) => _SUpperValue = value;
            public double SampleSum { get; set; }
            /// <summary>
            /// SampleTotal is a long and SampleSum a double, so SampleSum / SampleTotal divides in
            /// floating point. A sum of 7.5 over 3 samples gives 2.5, and a zero total yields
            /// infinity or NaN, not an exception.
            /// </summary>
            public long SampleTotal { get; set; }
            public double ScoreA() => _scoreA;
            public double ScoreB() => _scoreB;
            public double ScoreC() => _scoreC;
            public double SetupTimeMs() => _setupTimeMs;
            public double SolveTime { get; set; }
            public double SolveTimeMs() => _solveTimeMs;
            public double StepCount() => _stepCount;
            public void t(double value) => _tValue = value;
            private double _TUpperValue;
            public void T(double value) => _TUpperValue = value;
            public double TotalThickness { get; set; }
            public double TotalTime { get; set; }
            public double TotalTimeMs() => _totalTimeMs;
    }

    /// <summary>A band's values read in short form: A/a start and end, B/b base and surface RMS,
    /// C their ratio, c/D the anti-aliased RMS and ratio.</summary>
    private sealed partial class BandResult
    {
            /// <summary>
            /// The single-letter fields _a to _d, and _AUpper, _BUpper and _DUpper further down,
            /// are not what the same-letter getters read. Those getters read the named band fields
            /// instead.
            /// </summary>
            private double _a;
            private double _b;
            private double _c;
            private double _d;
            private double _antiAliasedRatio;
            private double _antiAliasedRms;
            private double _bandEnd;
            private double _bandStart;
            private double _baseRms;
            private double _ratio;
            private double _surfaceRms;
            public double a() => _bandEnd;
            private double _AUpper;
            public double A() => _bandStart;
            public double b() => _surfaceRms;
            private double _BUpper;
            public double B() => _baseRms;
            public double c() => _antiAliasedRms;
            private double _DUpper;
            public double C() => _ratio;
            public double D() => _antiAliasedRatio;
            /// <summary>
            /// The frequency, period and amplification properties are independent auto-properties.
            /// PeakPeriod is not derived from PeakFrequency, so whoever sets one keeps the other
            /// consistent, for example a 2.5 Hz peak with a 0.4 s period.
            /// </summary>
            public double HighFrequency { get; set; }
            public double LowFrequency { get; set; }
            public double MeanAmplification { get; set; }
            public double MeanRatio { get; set; }
            public double PeakAmplification { get; set; }
            public double PeakFrequency { get; set; }
            public double PeakPeriod { get; set; }
            /// <summary>
            /// C() returns only what SetRatio stored; nothing here computes it from the RMS values.
            /// A caller with RMS values 0.4 and 0.2 computes the ratio it wants, such as 2.0, and
            /// passes it to SetRatio. D() and SetAntiAliasedRatio work the same way.
            /// </summary>
            public void SetAntiAliasedRatio(double value) => _antiAliasedRatio = value;
            public void SetAntiAliasedRms(double value) => _antiAliasedRms = value;
            public void SetBandEnd(double value) => _bandEnd = value;
            public void SetBandStart(double value) => _bandStart = value;
            public void SetBaseRms(double value) => _baseRms = value;
            public void SetRatio(double value) => _ratio = value;
            public void SetSurfaceRms(double value) => _surfaceRms = value;
            public double Value1 { get; set; }
            public double Value2 { get; set; }
            public double Value3 { get; set; }
            public double Value4 { get; set; }
            public double Value5 { get; set; }
            public double Value6 { get; set; }
            public double Value7 { get; set; }
    }

    private sealed partial class BoreholeSample
    {
            /// <summary>
            /// The four frequencies are stored as set, with no check that start ≤ center ≤ end or
            /// that the step is positive. The delegate cache reads them as a fit point in the order
            /// start, end, center, step, and takes the center as the sample's depth value.
            /// </summary>
            private double _centerFrequency;
            private double _endFrequency;
            private double _frequencyStep;
            private double _startFrequency;
            public double GetCenterFrequency() => _centerFrequency;
            public double GetEndFrequency() => _endFrequency;
            public double GetFrequencyStep() => _frequencyStep;
            public double GetStartFrequency() => _startFrequency;
            public void SetCenterFrequency(double value) => _centerFrequency = value;
            public void SetEndFrequency(double value) => _endFrequency = value;
            public void SetFrequencyStep(double value) => _frequencyStep = value;
            public void SetStartFrequency(double value) => _startFrequency = value;
    }

    /// <summary>
    /// The intensity measures of a record in the order the record processing sets them (settingNN).
    /// The short getters A, a, B, b, … read the same fields in that order; W, w and X are the three
    /// values set after them.
    /// </summary>
    private sealed partial class CurveStatistics
    {
        /// <summary>
        /// Each setter fills one numbered slot in order, and the short getters read the slots back
        /// in alternating-case letter order. So SetDuration goes to setting01 and is read by A(),
        /// SetPeakAcceleration goes to setting02 and is read by a(), and SetAriasIntensity goes to
        /// setting17 and is read by I().
        /// </summary>
        public void SetDuration(double value) => setting01 = value;
        public void SetPeakAcceleration(double value) => setting02 = value;
        public void SetMaxAcceleration(double value) => setting03 = value;
        public void SetMinAcceleration(double value) => setting04 = value;
        public void SetPeakVelocity(double value) => setting05 = value;
        public void SetPeakDisplacement(double value) => setting06 = value;
        public void SetVelocityToAccelerationRatio(double value) => setting07 = value;
        public void SetRmsAcceleration(double value) => setting08 = value;
        public void SetRmsVelocity(double value) => setting09 = value;
        public void SetRmsDisplacement(double value) => setting10 = value;
        public void SetThirdPeakAcceleration(double value) => setting11 = value;
        public void SetFifthPeakAcceleration(double value) => setting12 = value;
        public void SetThirdPeakVelocity(double value) => setting13 = value;
        public void SetFifthPeakVelocity(double value) => setting14 = value;
        public void SetThirdPeakDisplacement(double value) => setting15 = value;
        public void SetFifthPeakDisplacement(double value) => setting16 = value;
        /// <summary>
        /// Arias intensity and the Time5/50/75/95 marks sit in slots 17 to 21, read by I(), i(),
        /// J(), j() and K(). The two significant durations that follow go to slots 22 and 23, read
        /// by k() and L().
        /// </summary>
        public void SetAriasIntensity(double value) => setting17 = value;
        public void SetTime5(double value) => setting18 = value;
        public void SetTime50(double value) => setting19 = value;
        public void SetTime75(double value) => setting20 = value;
        public void SetTime95(double value) => setting21 = value;
        public void SetDuration575(double value) => setting22 = value;
        public void SetDuration595(double value) => setting23 = value;
        /// <summary>
        /// The bracket threshold, start, end and bracketed duration occupy slots 24 to 27, read as
        /// l(), M(), m() and N(). GetBracketThreshold, GetBracketStart and GetBracketEnd read those
        /// same slots.
        /// </summary>
        public void SetBracketThreshold(double value) => setting24 = value;
        public void SetBracketStart(double value) => setting25 = value;
        public void SetBracketEnd(double value) => setting26 = value;
        public void SetBracketedDuration(double value) => setting27 = value;
        public void SetCumulativeAbsoluteVelocity(double value) => setting28 = value;
        public void SetSpecificEnergy(double value) => setting29 = value;
        public void SetCharacteristicIntensity(double value) => setting30 = value;
        public void SetAreaPeak(double value) => setting31 = value;
        public void SetPathLength(double value) => setting32 = value;
        public void SetStandardizedCav(double value) => setting33 = value;
        public void SetThresholdCav(double value) => setting34 = value;
        public void SetEnergyAmplitude(double value) => setting35 = value;
        public void SetFilteredPeak(double value) => setting36 = value;
        /// <summary>
        /// SetEnergyDuration writes setting37, which starts as NaN, so S() reports NaN until this
        /// runs. The energy start and end go to slots 38 and 39, read by s() and T().
        /// </summary>
        public void SetEnergyDuration(double value) => setting37 = value;
        public void SetEnergyStart(double value) => setting38 = value;
        public void SetEnergyEnd(double value) => setting39 = value;
        /// <summary>
        /// The four summary values fill slots 40 to 43, read by t(), U(), u() and V(). All four
        /// slots start as NaN, so an unset summary value reads as NaN rather than 0.
        /// </summary>
        public void SetSummaryValue1(double value) => setting40 = value;
        public void SetSummaryValue2(double value) => setting41 = value;
        public void SetSummaryValue3(double value) => setting42 = value;
        public void SetSummaryValue4(double value) => setting43 = value;
        public double A() => setting01;
        public double a() => setting02;
        public double B() => setting03;
        public double b() => setting04;
        public double C() => setting05;
        public double c() => setting06;
        public double D() => setting07;
        public double d() => setting08;
        public double E() => setting09;
        public double e() => setting10;
        public double F() => setting11;
        public double f() => setting12;
        public double G() => setting13;
        public double g() => setting14;
        public double H() => setting15;
        public double h() => setting16;
        public double I() => setting17;
        public double i() => setting18;
        public double J() => setting19;
        public double j() => setting20;
        public double K() => setting21;
        public double k() => setting22;
        public double L() => setting23;
        public double l() => setting24;
        public double M() => setting25;
        public double m() => setting26;
        public double N() => setting27;
        public double n() => setting28;
        public double O() => setting29;
        public double o() => setting30;
        public double P() => setting31;
        public double p() => setting32;
        public double Q() => setting33;
        public double q() => setting34;
        public double R() => setting35;
        public double r() => setting36;
        public double S() => setting37;
        public double s() => setting38;
        public double T() => setting39;
        public double t() => setting40;
        public double U() => setting41;
        public double u() => setting42;
        public double V() => setting43;
        /// <summary>
        /// v() reads setting44, which starts as NaN and is written by none of these methods. It
        /// returns NaN unless something else assigns it.
        /// </summary>
        public double v() => setting44;
        /// <summary>
        /// W(), w() and X() read slots 45 to 47. Unlike the earlier slots, these are written only
        /// by the same-letter overloads W(double), w(double) and X(double) below.
        /// </summary>
        public double W() => setting45;
        public double w() => setting46;
        public double X() => setting47;
        /// <summary>
        /// p(double) writes setting32, the same slot SetPathLength writes. So p() and GetParameterU
        /// return whichever of the two calls ran last.
        /// </summary>
        public void p(double value) => setting32 = value;
        public void w(double value) => setting46 = value;
        public void W(double value) => setting45 = value;
        public void X(double value) => setting47 = value;
            /// <summary>
            /// These underscore fields are separate from the settingNN slots. The Set-named measure
            /// setters above write slots, not these fields, so for example SetAriasIntensity never
            /// touches _ariasIntensity.
            /// </summary>
            private double _a;
            private double _b;
            private double _accelerationIntensity;
            private double _ariasIntensity;
            private double _bracketEnd;
            private double _bracketStart;
            private double _bracketThreshold;
            private double _duration;
            private double _intensity;
            private double _mean;
            private double _meanSpectralAcceleration;
            private double _peak;
            private double _peakAcceleration;
            private double _rms;
            private double _rmsAcceleration;
            private double _time5;
            private double _time75;
            private double _time95;
            private double _velocityIntensity;
            private double _k;
            private double _n;
            private double _pValue;
            private double _areaPeak;
            private double _bracketedDuration;
            private double _characteristicIntensity;
            private double _cumulativeAbsoluteVelocity;
            private double _duration575;
            private double _duration595;
            private double _energyAmplitude;
            private double _energyDuration;
            private double _energyEnd;
            private double _energyStart;
            private double _fifthPeakAcceleration;
            private double _fifthPeakDisplacement;
            private double _fifthPeakVelocity;
            private double _filteredPeak;
            private double _maxAcceleration;
            private double _minAcceleration;
            private double _pathLength;
            private double _peakDisplacement;
            private double _peakVelocity;
            private List<SeriesRange> _ranges;
            private double _rmsDisplacement;
            private double _rmsVelocity;
            private double _specificEnergy;
            private double _standardizedCav;
            private double _summaryValue1;
            private double _summaryValue2;
            private double _summaryValue3;
            private double _summaryValue4;
            private double _thirdPeakAcceleration;
            private double _thirdPeakDisplacement;
            private double _thirdPeakVelocity;
            private double _thresholdCav;
            private double _time50;
            private double _velocityToAccelerationRatio;
            private double _wValue;
            private double _xValue;
            private double _AUpper;
            /// <summary>
            /// The getters come in two kinds. Some read a numbered slot (GetAriasIntensity reads
            /// setting17, GetDuration setting01, GetTime95 setting21); others read an underscore
            /// field (GetAccelerationIntensity, GetIntensity, GetMean, GetPeak, GetRms). Only the
            /// slot-backed ones reflect the numbered-slot setters.
            /// </summary>
            public double GetAccelerationIntensity() => _accelerationIntensity;
            public double GetAriasIntensity() => setting17;
            public double GetBracketEnd() => setting26;
            public double GetBracketStart() => setting25;
            public double GetBracketThreshold() => setting24;
            public double GetDuration() => setting01;
            public double GetIntensity() => _intensity;
            public double GetMean() => _mean;
            public double GetMeanSpectralAcceleration() => _meanSpectralAcceleration;
            public double GetPeak() => _peak;
            public double GetPeakAcceleration() => setting02;
            public double GetRms() => _rms;
            public double GetRmsAcceleration() => setting08;
            public double GetTime5() => setting18;
            public double GetTime75() => setting20;
            public double GetTime95() => setting21;
            public double GetVelocityIntensity() => _velocityIntensity;
            private double _NUpper;
            /// <summary>
            /// SetAccelerationIntensity, SetMeanSpectralAcceleration and SetVelocityIntensity write
            /// underscore fields, which their matching Get methods read back directly.
            /// </summary>
            public void SetAccelerationIntensity(double value) => _accelerationIntensity = value;
            public void SetMeanSpectralAcceleration(double value) => _meanSpectralAcceleration = value;
            /// <summary>
            /// SetRanges keeps the list reference it is given, so later changes to that list show
            /// through.
            /// </summary>
            public void SetRanges(List<SeriesRange> value) => _ranges = value;
            public void SetVelocityIntensity(double value) => _velocityIntensity = value;
            private double _WUpperValue;
            private double _XUpperValue;
        private double _WUpper;
        private double _XUpper;
        /// <summary>
        /// These six slots start as NaN instead of 0, so a measure that was never set reads as NaN.
        /// Test for it with double.IsNaN, because NaN compares unequal to every value, itself
        /// included.
        /// </summary>
        private double setting37 = double.NaN;
        private double setting40 = double.NaN;
        private double setting41 = double.NaN;
        private double setting42 = double.NaN;
        private double setting43 = double.NaN;
        private double setting44 = double.NaN;
    }


    /// <summary>
    /// The names the solver and the record builder use for the integrator's parts: Record the
    /// source record, TimeStep the spacing, Factor the point count, Offsets/Amplitudes the dense
    /// depth and value arrays, IsUpsampled the flag that they are usable; Evaluate and A read a
    /// point between two samples.
    /// </summary>
    private sealed partial class Integrator
    {
        /// <summary>
        /// Each property forwards both get and set to another member of the same object, so the two
        /// names hold one value. After Factor = 200, PointCount and B() both return 200, and after
        /// Record = r, Source is r.
        /// </summary>
        public SeismicRecord Record { get => Source; set => Source = value; }
        public double TimeStep { get => Spacing; set => Spacing = value; }
        public int Factor { get => PointCount; set => PointCount = value; }
        /// <summary>
        /// Offsets and Amplitudes store and return array references, not copies; writing an element
        /// of a returned array changes the integrator's data.
        /// </summary>
        public double[] Offsets { get => DepthValues; set => DepthValues = value; }
        public double[] Amplitudes { get => ValueSeries; set => ValueSeries = value; }
        /// <summary>
        /// IsUpsampled, a() and IsValid are one flag under three names.
        /// </summary>
        public bool IsUpsampled { get => IsValid; set => IsValid = value; }
        public bool a() => IsValid;
        public int B() => PointCount;
        /// <summary>
        /// Evaluate and A both pass the same arguments to PointAt, so for the same index and
        /// fraction they return the same pair.
        /// </summary>
        public (double, double) Evaluate(int requested, double fraction) => PointAt(requested, fraction);
        public (double, double) A(int requested, double fraction) => PointAt(requested, fraction);
    }

    private sealed partial class SoilLayer2
    {
            private double _bottomDepth;
            private double _bulkModulus;
            private double _compressionWaveVelocity;
            private double _dampingRatio;
            private double _decayRate;
            private double _density;
            private string _description;
            private double _elasticModulus;
            private string _identifier;
            private bool _isSaturated;
            private string _label;
            private int _layerIndex;
            private double _maxDepth;
            private string _name;
            private double _poissonRatio;
            private double _porosity;
            private double _samplingInterval;
            private double _shearModulus;
            private double _shearWaveVelocity;
            private string _source;
            private double _spacingFactor;
            private double _stiffnessFactor;
            private double _topDepth;
            private double _unitWeight;
            private double _voidRatio;
            private string _notes;
            /// <summary>
            /// None of the string fields has an initializer, so each is null until its setter runs.
            /// </summary>
            public double GetBottomDepth() => _bottomDepth;
            public double GetBulkModulus() => _bulkModulus;
            public double GetCompressionWaveVelocity() => _compressionWaveVelocity;
            public double GetDampingRatio() => _dampingRatio;
            public double GetDecayRate() => _decayRate;
            public double GetDensity() => _density;
            public string GetDescription() => _description;
            public double GetElasticModulus() => _elasticModulus;
            public string GetIdentifier() => _identifier;
            public bool GetIsSaturated() => _isSaturated;
            public string GetLabel() => _label;
            public int GetLayerIndex() => _layerIndex;
            public double GetMaxDepth() => _maxDepth;
            public string GetName() => _name;
            public double GetPoissonRatio() => _poissonRatio;
            public double GetPorosity() => _porosity;
            public double GetSamplingInterval() => _samplingInterval;
            public double GetShearModulus() => _shearModulus;
            public double GetShearWaveVelocity() => _shearWaveVelocity;
            public string GetSource() => _source;
            public double GetSpacingFactor() => _spacingFactor;
            public double GetStiffnessFactor() => _stiffnessFactor;
            /// <summary>
            /// Thickness is computed on each call as bottom minus top, not stored. Top 3 and bottom
            /// 8 give 5, and a bottom above the top gives a negative value.
            /// </summary>
            public double GetThickness() => _bottomDepth - _topDepth;
            public double GetTopDepth() => _topDepth;
            public double GetUnitWeight() => _unitWeight;
            public double GetVoidRatio() => _voidRatio;
            public void SetBottomDepth(double value) => _bottomDepth = value;
            public void SetBulkModulus(double value) => _bulkModulus = value;
            public void SetCompressionWaveVelocity(double value) => _compressionWaveVelocity = value;
            public void SetDampingRatio(double value) => _dampingRatio = value;
            public void SetDecayRate(double value) => _decayRate = value;
            public void SetDensity(double value) => _density = value;
            public void SetDescription(string value) => _description = value;
            public void SetElasticModulus(double value) => _elasticModulus = value;
            public void SetIdentifier(string value) => _identifier = value;
            public void SetIsSaturated(bool value) => _isSaturated = value;
            public void SetLabel(string value) => _label = value;
            public void SetLayerIndex(int value) => _layerIndex = value;
            public void SetMaxDepth(double value) => _maxDepth = value;
            public void SetName(string value) => _name = value;
            public void SetNotes(string value) => _notes = value;
            public void SetPoissonRatio(double value) => _poissonRatio = value;
            public void SetPorosity(double value) => _porosity = value;
            public void SetSamplingInterval(double value) => _samplingInterval = value;
            public void SetShearModulus(double value) => _shearModulus = value;
            public void SetShearWaveVelocity(double value) => _shearWaveVelocity = value;
            public void SetSource(string value) => _source = value;
            public void SetSpacingFactor(double value) => _spacingFactor = value;
            public void SetStiffnessFactor(double value) => _stiffnessFactor = value;
            public void SetTopDepth(double value) => _topDepth = value;
            public void SetUnitWeight(double value) => _unitWeight = value;
            public void SetVoidRatio(double value) => _voidRatio = value;
    }

    private sealed partial class SoilLayer3
    {
            private double _attenuation;
            private double _bottomDepth;
            private double _cohesion;
            private double _compaction;
            private double _elasticity;
            private double _frictionAngle;
            private int _layerNumber;
            private double _permeability;
            private int _sampleCount;
            private double _saturation;
            private double _settlementRate;
            private double _stiffness;
            private string _tag;
            private double _topDepth;
            private double _velocity;
            private double _bottomShearStrength;
            private string _description;
            private double _drainage;
            /// <summary>
            /// The nullable parameters stay null until set, which lets a reader tell "not given"
            /// apart from a stored 0.
            /// </summary>
            private double? _firstParameter;
            private double? _fourthParameter;
            private double _layerBottomStrength;
            private string _method;
            private double _overburden;
            private double? _peakAngle;
            private double? _peakRatio;
            private double? _peakValue;
            private double? _secondParameter;
            private double? _siteAngle;
            private double _siteFrequency;
            private double _siteValue;
            private double? _thirdParameter;
            private double _topShearStrength;
            public double GetAttenuation() => _attenuation;
            public double GetBottomDepth() => _bottomDepth;
            public double GetCohesion() => _cohesion;
            public double GetCompaction() => _compaction;
            public double GetElasticity() => _elasticity;
            public double GetFrictionAngle() => _frictionAngle;
            public int GetLayerNumber() => _layerNumber;
            /// <summary>
            /// The midpoint is the mean of top and bottom, so 2 and 6 give 4. Like the thickness
            /// below, it does not check the order of the two depths.
            /// </summary>
            public double GetMidpoint() => 0.5 * (_topDepth + _bottomDepth);
            public double GetPermeability() => _permeability;
            public int GetSampleCount() => _sampleCount;
            public double GetSaturation() => _saturation;
            public double GetSettlementRate() => _settlementRate;
            public double GetStiffness() => _stiffness;
            public string GetTag() => _tag;
            public double GetThickness() => _bottomDepth - _topDepth;
            public double GetTopDepth() => _topDepth;
            public double GetVelocity() => _velocity;
            public double GetYield() => reliability;
            public void SetAttenuation(double value) => _attenuation = value;
            public void SetBottomDepth(double value) => _bottomDepth = value;
            public void SetBottomShearStrength(double value) => _bottomShearStrength = value;
            public void SetCohesion(double value) => _cohesion = value;
            public void SetCompaction(double value) => _compaction = value;
            public void SetDescription(string value) => _description = value;
            public void SetDrainage(double value) => _drainage = value;
            public void SetElasticity(double value) => _elasticity = value;
            public void SetFirstParameter(double? value) => _firstParameter = value;
            public void SetFourthParameter(double? value) => _fourthParameter = value;
            public void SetFrictionAngle(double value) => _frictionAngle = value;
            public void SetLayerBottomStrength(double value) => _layerBottomStrength = value;
            public void SetLayerNumber(int value) => _layerNumber = value;
            public void SetMethod(string value) => _method = value;
            public void SetOverburden(double value) => _overburden = value;
            public void SetPeakAngle(double? value) => _peakAngle = value;
            public void SetPeakRatio(double? value) => _peakRatio = value;
            public void SetPeakValue(double? value) => _peakValue = value;
            public void SetPermeability(double value) => _permeability = value;
            public void SetSampleCount(int value) => _sampleCount = value;
            /// <summary>
            /// SetSamples passes the list to SetLayers unchanged.
            /// </summary>
            public void SetSamples(IReadOnlyList<BoreholeSample> value) => SetLayers(value);
            public void SetSaturation(double value) => _saturation = value;
            public void SetSecondParameter(double? value) => _secondParameter = value;
            public void SetSettlementRate(double value) => _settlementRate = value;
            public void SetSiteAngle(double? value) => _siteAngle = value;
            public void SetSiteFrequency(double value) => _siteFrequency = value;
            public void SetSiteValue(double value) => _siteValue = value;
            public void SetStiffness(double? value) => minStrain = value;
            public void SetTag(string value) => _tag = value;
            public void SetThirdParameter(double? value) => _thirdParameter = value;
            public void SetTopDepth(double value) => _topDepth = value;
            public void SetTopShearStrength(double value) => _topShearStrength = value;
            public void SetVelocity(double value) => _velocity = value;
            /// <summary>
            /// ShearVelocity is another name for the value GetVelocity returns, so SetVelocity
            /// changes both.
            /// </summary>
            public double ShearVelocity => _velocity;
    }

    private sealed partial class SpectrumPoint
    {
            /// <summary>
            /// The three lists start empty, so a fresh point never returns null from these getters.
            /// The getters hand out the live lists, and callers fill them in place.
            /// </summary>
            private List<double> _residuals = new List<double>();
            private List<double> _samples = new List<double>();
            private List<double> _timestamps = new List<double>();
            private double _baseLevel;
            public List<double> GetResiduals() => _residuals;
            public List<double> GetSamples() => _samples;
            public List<double> GetTimestamps() => _timestamps;
            public void SetBaseLevel(double value) => _baseLevel = value;
    }

}

public partial class MainForm
{
    /// <summary>
    /// The backbone coefficients of a layer: Depth holds the small-strain modulus, Velocity the
    /// stress limit and Time the reference strain (their ratio); IsSurface marks a limit that
    /// clamps the stress.
    /// </summary>
    private readonly partial record struct Coefficients
    {
        /// <summary>
        /// A forwards to FromPolyline, and FromLayer to FromPoint, keeping the argument order. A
        /// does not derive the reference strain from its other two arguments; the caller passes it
        /// in, for example 100 / 50 000 = 0.002.
        /// </summary>
        public static Coefficients A(double modulus, double stressLimit, double referenceStrain)
            => FromPolyline(modulus, stressLimit, referenceStrain);

        public static Coefficients FromLayer(SoilLayer3 layer, double referenceStrain)
            => FromPoint(layer, referenceStrain);

        /// <summary>
        /// The four readers only expose stored members. Because the record struct is readonly they
        /// cannot change them, and a copy of a Coefficients value carries the same numbers.
        /// </summary>
        public double Modulus() => Depth;
        public double StressLimit() => Velocity;
        public double ReferenceStrain() => Time;
        public bool ClampsStress() => IsSurface;
    }

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Instance is created once, when the type is first used, and shared afterwards; being
        /// static readonly, it cannot be replaced.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
        /// <summary>
        /// The four static delegate fields start null. Each must be assigned before it is invoked
        /// or handed to LINQ, which throws on a null selector or predicate.
        /// </summary>
        public static Func<double, bool> DoubleTest1;
        public static Func<AnalysisResult5, string> ItemLabel12;
        public static Func<Layer, double> ItemValue26;
        public static Func<BoreholeSample, double> ItemValue27;
    }

    /// <summary>
    /// The small selectors the partial files hand to LINQ and to the chart and table builders.
    /// Record series: Offsets/Amplitudes/Residuals are the acceleration (m/s²), velocity (m/s) and
    /// displacement (m) of the record, Readings/ArrivalTimes/Velocities those of its first
    /// component; charts show g (÷ 9.807) and cm (× 100).
    /// </summary>
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Chart values are divided by this constant to turn m/s² into g: 4.9035 / 9.807 = 0.5 g.
        /// </summary>
        private const double Gravity = 9.807;

        /// <summary>
        /// The record selectors return the record's own list, unchanged and uncopied.
        /// AlternateSign, GetSampleValues13 and GetSampleValues19 return Offsets; Halve and
        /// GetSampleValues14/20 return Amplitudes; SquareSum and GetSampleValues15/21 return
        /// Residuals. Editing a returned list edits the record.
        /// </summary>
        public List<double> AlternateSign(SeismicRecord r) => r.Offsets;
        public List<double> Halve(SeismicRecord r) => r.Amplitudes;
        public List<double> SquareSum(SeismicRecord r) => r.Residuals;
        /// <summary>
        /// GetSampleValues10 to 12 and 16 to 18 return the component series Readings, ArrivalTimes
        /// and Velocities in the same way, again without copying.
        /// </summary>
        public List<double> GetSampleValues10(SeismicRecord r) => r.Readings;
        public List<double> GetSampleValues11(SeismicRecord r) => r.ArrivalTimes;
        public List<double> GetSampleValues12(SeismicRecord r) => r.Velocities;
        public List<double> GetSampleValues13(SeismicRecord r) => r.Offsets;
        public List<double> GetSampleValues14(SeismicRecord r) => r.Amplitudes;
        public List<double> GetSampleValues15(SeismicRecord r) => r.Residuals;
        public List<double> GetSampleValues16(SeismicRecord r) => r.Readings;
        public List<double> GetSampleValues17(SeismicRecord r) => r.ArrivalTimes;
        public List<double> GetSampleValues18(SeismicRecord r) => r.Velocities;
        public List<double> GetSampleValues19(SeismicRecord r) => r.Offsets;
        public List<double> GetSampleValues20(SeismicRecord r) => r.Amplitudes;
        public List<double> GetSampleValues21(SeismicRecord r) => r.Residuals;
        /// <summary>
        /// A record counts as ready only when it has at least two samples and two offsets; a single
        /// point or none gives false. The null test comes first and &amp;&amp; stops there, so a
        /// null record returns false without touching Samples.
        /// </summary>
        public bool IsRecordReady(SeismicRecord r) => r != null && r.Samples.Count > 1 && r.Offsets.Count > 1;

        /// <summary>
        /// Four of these selectors divide by Gravity and seven multiply by 100. For example, 0.035
        /// m becomes 3.5 cm and 1.96 m/s² becomes about 0.2 g. NaN passes through both kinds as
        /// NaN.
        /// </summary>
        public double DivideByGravityValue(double v) => v / Gravity;
        public double ConvertOffset1(double v) => v / Gravity;
        public double ConvertOffset2(double v) => v / Gravity;
        public double ConvertOffset3(double v) => v / Gravity;
        public double ConvertAmplitude1(double v) => v * 100.0;
        public double ConvertAmplitude2(double v) => v * 100.0;
        public double ConvertResidual1(double v) => v * 100.0;
        public double ConvertResidual2(double v) => v * 100.0;
        public double MapLeftAmplitude(double v) => v * 100.0;
        public double MapRightAmplitude(double v) => v * 100.0;
        public double MapRightResidual(double v) => v * 100.0;
        /// <summary>
        /// The PeakValue selectors take the absolute value, so a peak found with Max over a mapped
        /// series counts negative swings: for -0.3 and 0.2 the result is 0.3, not 0.2.
        /// </summary>
        public double PeakValue1(double v) => Math.Abs(v);
        public double PeakValue2(double v) => Math.Abs(v);
        public double PeakValue3(double v) => Math.Abs(v);
        public double PeakValue4(double v) => Math.Abs(v);
        public double PeakValue5(double v) => Math.Abs(v);
        /// <summary>
        /// KeyOf, ValueOf and Identity return their input, for APIs that ask for a key or value
        /// selector.
        /// </summary>
        public double KeyOf(double v) => v;
        public double ValueOf(double v) => v;
        public int Identity(int v) => v;
        /// <summary>
        /// A period passes only when it is strictly positive and finite. 0.5 passes, while 0, -1,
        /// NaN (NaN &gt; 0 is false) and positive infinity (not finite) all fail.
        /// </summary>
        public bool IsWithinRange(double period) => period > 0 && double.IsFinite(period);

        // Scaling results (records2): Beta is the scale factor, Delta the misfit.
        public double GetFirstAverage(AnalysisResult2 r) => r.Alpha;
        /// <summary>
        /// GetSecondAverage and GetSegmentValue4 both read Beta, the scale factor;
        /// IsSegmentAccepted returns the Enabled flag as it is.
        /// </summary>
        public double GetSecondAverage(AnalysisResult2 r) => r.Beta;
        public bool IsSegmentAccepted(AnalysisResult2 r) => r.Enabled;
        public double GetSegmentValue4(AnalysisResult2 r) => r.Beta;
        public double GetSegmentValue5(AnalysisResult2 r) => r.Delta;
        public double GetSegmentCount1(AnalysisResult2 r) => r.Iterations;
        /// <summary>
        /// GetTopDepth, GetUpperValue and GetBottomDepth all return Delta, the misfit, just as
        /// GetSegmentValue5 does.
        /// </summary>
        public double GetTopDepth(AnalysisResult2 r) => r.Delta;
        public double GetUpperValue(AnalysisResult2 r) => r.Delta;
        public double GetBottomDepth(AnalysisResult2 r) => r.Delta;
        /// <summary>
        /// A scale factor is flagged when it is below 0.25 or above 4.0, and the bounds themselves
        /// are not flagged: 0.25 and 4.0 pass, while 0.2 and 5.0 are flagged. A NaN Beta fails both
        /// comparisons and is not flagged.
        /// </summary>
        public bool IsScaleFlagged(AnalysisResult2 r) => r.Beta < 0.25 || r.Beta > 4.0;
        /// <summary>
        /// Both note tests treat null, empty and whitespace-only notes as absent, so a Notes of
        /// three spaces counts as no notes.
        /// </summary>
        public bool HasNotes(AnalysisResult2 r) => !string.IsNullOrWhiteSpace(r.Notes);
        public bool SelectsNotes(AnalysisResult2 r) => !string.IsNullOrWhiteSpace(r.Notes);

        // Layer inversions (AnalysisResult4).
        public bool HasWarning(AnalysisResult4 r) => !r.IsAcceptable;
        /// <summary>
        /// HasShallowReversal reads IsMeasured directly. HasHighRms negates IsValid while
        /// IsLayerProcessed returns it as is, so for any result exactly one of those two is true.
        /// </summary>
        public bool HasShallowReversal(AnalysisResult4 r) => r.IsMeasured;
        public bool HasHighRms(AnalysisResult4 r) => !r.IsValid;
        /// <summary>
        /// GetRms returns ErrorRatio. GetIndex and GetLayerOrder both return LayerIndex, so sorting
        /// by either gives the same order.
        /// </summary>
        public double GetRms(AnalysisResult4 r) => r.ErrorRatio;
        public int GetIndex(AnalysisResult4 r) => r.LayerIndex;
        public bool IsLayerProcessed(AnalysisResult4 r) => r.IsValid;
        public int GetLayerOrder(AnalysisResult4 r) => r.LayerIndex;
        /// <summary>
        /// Both labels format the same index. The first follows the current culture; the second
        /// uses the invariant culture, so its text does not depend on the machine's regional
        /// settings.
        /// </summary>
        public string GetLayerLabel(AnalysisResult4 r) => r.LayerIndex.ToString(CultureInfo.CurrentCulture);
        public string GetLayerLabelEnglish(AnalysisResult4 r) => r.LayerIndex.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Layers with the same layer number share this key, so grouping by it puts them together,
        /// and DescribeGroup then averages their midpoints.
        /// </summary>
        public int LayerGroupKey(SoilLayer3 layer) => layer.GetLayerNumber();

        // A scored point of a layer fit becomes a column sample: the level and the eight values.
        public ColumnSample ToColumnSample(ModeShape m) => new ColumnSample
        {
            Porosity = m.A(),
            Coefficient1 = m.a(),
            Coefficient2 = m.B(),
            Coefficient3 = m.b(),
            Coefficient4 = m.C(),
            Coefficient5 = m.c(),
            Coefficient6 = m.D(),
            Coefficient7 = m.d(),
            Coefficient8 = m.E(),
        };
        /// <summary>
        /// The column selectors come in pairs whose first member always returns Porosity: 1/2 pair
        /// it with Coefficient1, 3/4 with Coefficient2, 5/6 with Coefficient3, 7/8 with
        /// Coefficient5, 9/10 with Coefficient8 and 11/12 with Coefficient6. Coefficient4 and
        /// Coefficient7 have no selector here.
        /// </summary>
        public double ColumnValue1(ColumnSample c) => c.Porosity;
        public double ColumnValue2(ColumnSample c) => c.Coefficient1;
        public double ColumnValue3(ColumnSample c) => c.Porosity;
        public double ColumnValue4(ColumnSample c) => c.Coefficient2;
        public double ColumnValue5(ColumnSample c) => c.Porosity;
        public double ColumnValue6(ColumnSample c) => c.Coefficient3;
        public double ColumnValue7(ColumnSample c) => c.Porosity;
        public double ColumnValue8(ColumnSample c) => c.Coefficient5;
        public double ColumnValue9(ColumnSample c) => c.Porosity;
        public double ColumnValue10(ColumnSample c) => c.Coefficient8;
        public double ColumnValue11(ColumnSample c) => c.Porosity;
        public double ColumnValue12(ColumnSample c) => c.Coefficient6;

        // A borehole sample as the four values of a fit point.
        public Quadruple ToQuadruple(BoreholeSample s) => new Quadruple(s.GetStartFrequency(), s.GetEndFrequency(), s.GetCenterFrequency(), s.GetFrequencyStep());
        public double GetSampleDepth(BoreholeSample s) => s.GetCenterFrequency();

        /// <summary>
        /// The count check keeps LINQ Min and Max off an empty list, where they throw. An empty
        /// scenario yields NaN for both bounds instead.
        /// </summary>
        public double GetScenarioLowerValue(AlternativeScenario s) => s.Values.Count > 0 ? s.Values.Min() : double.NaN;
        public double GetScenarioUpperValue(AlternativeScenario s) => s.Values.Count > 0 ? s.Values.Max() : double.NaN;
        public string GetPairingLabel(CurvePairing p) => p.Label;

        /// <summary>
        /// A scenario row has seven cells: edge label, scale, lower value, upper value, edge tag,
        /// weighted scale and weight. A null Edge gives empty label and tag cells. Numbers use
        /// "0.###" in the current culture, so 1.23456 shows as 1.235 and 2 as 2, with the culture's
        /// decimal separator; an empty Values list shows the culture's NaN symbol.
        /// </summary>
        public IReadOnlyList<string> ToScenarioRow(AlternativeScenario s) => new[]
        {
            s.Edge?.Label ?? string.Empty,
            s.Scale.ToString("0.###", CultureInfo.CurrentCulture),
            (s.Values.Count > 0 ? s.Values.Min() : double.NaN).ToString("0.###", CultureInfo.CurrentCulture),
            (s.Values.Count > 0 ? s.Values.Max() : double.NaN).ToString("0.###", CultureInfo.CurrentCulture),
            s.Edge?.Tag ?? string.Empty,
            s.WeightedScale.ToString("0.###", CultureInfo.CurrentCulture),
            s.Weight.ToString("0.###", CultureInfo.CurrentCulture),
        };

        /// <summary>
        /// A block row has eight cells. Its numbers are rounded to three decimals with trailing
        /// zeros dropped; a null Unit becomes an empty cell, while Label is placed as it is.
        /// </summary>
        public IReadOnlyList<string> DescribeBlockRecord(BlockRecord r) => new[]
        {
            r.Label, r.SampleCount.ToString(CultureInfo.CurrentCulture), r.MinFrequency.ToString("0.###", CultureInfo.CurrentCulture),
            r.MaxFrequency.ToString("0.###", CultureInfo.CurrentCulture), r.Amplitude.ToString("0.###", CultureInfo.CurrentCulture),
            r.Damping.ToString("0.###", CultureInfo.CurrentCulture), r.Period.ToString("0.###", CultureInfo.CurrentCulture), r.Unit ?? string.Empty,
        };

        /// <summary>
        /// A layer row has eight cells. Depths and thickness show up to two decimals and velocity
        /// up to one, so a layer from 2.5 to 7.75 shows a thickness of 5.25, and a velocity of
        /// 180.04 shows as 180.
        /// </summary>
        public IReadOnlyList<string> DescribeLayerRow(SoilLayer3 l) => new[]
        {
            l.GetLayerNumber().ToString(CultureInfo.CurrentCulture), l.GetTopDepth().ToString("0.##", CultureInfo.CurrentCulture),
            l.GetBottomDepth().ToString("0.##", CultureInfo.CurrentCulture), l.GetThickness().ToString("0.##", CultureInfo.CurrentCulture),
            l.GetVelocity().ToString("0.#", CultureInfo.CurrentCulture), l.GetStiffness().ToString("0.###", CultureInfo.CurrentCulture),
            l.GetYield().ToString("0.###", CultureInfo.CurrentCulture), l.GetSampleCount().ToString(CultureInfo.CurrentCulture),
        };

        /// <summary>
        /// The detail row has seven cells and shows the midpoint in place of top and bottom: a
        /// layer from 2 to 6 shows 4.
        /// </summary>
        public IReadOnlyList<string> DescribeLayerDetail(SoilLayer3 l) => new[]
        {
            l.GetLayerNumber().ToString(CultureInfo.CurrentCulture), l.GetMidpoint().ToString("0.##", CultureInfo.CurrentCulture),
            l.GetFrictionAngle().ToString("0.#", CultureInfo.CurrentCulture), l.GetAttenuation().ToString("0.###", CultureInfo.CurrentCulture),
            l.GetStiffness().ToString("0.###", CultureInfo.CurrentCulture), l.GetYield().ToString("0.###", CultureInfo.CurrentCulture),
            l.GetSampleCount().ToString(CultureInfo.CurrentCulture),
        };

        /// <summary>
        /// The entry row has nine cells: the key to three decimals, the layer's ToString text
        /// (empty when the value is null), and seven empty cells.
        /// </summary>
        public IReadOnlyList<string> DescribeEntry(KeyValuePair<double, SoilLayer> e) => new[]
        {
            e.Key.ToString("0.###", CultureInfo.CurrentCulture), e.Value?.ToString() ?? string.Empty,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        };

        // The intensity-measure table rows (BuildParameterDefinitions) read the measures in order.
        public double GetParameterA(CurveStatistics s) => s.A();
        /// <summary>
        /// Each table getter calls one short CurveStatistics getter, so the value shown is whatever
        /// slot that letter reads. For example, GetParameterB calls b(), which reads setting04, the
        /// slot SetMinAcceleration writes.
        /// </summary>
        public double GetParameterB(CurveStatistics s) => s.b();
        public double GetParameterC(CurveStatistics s) => s.C();
        public double GetParameterD(CurveStatistics s) => s.c();
        public double GetParameterE(CurveStatistics s) => s.D();
        public double GetParameterF(CurveStatistics s) => s.d();
        public double GetParameterG(CurveStatistics s) => s.E();
        public double GetParameterH(CurveStatistics s) => s.e();
        public double GetParameterI(CurveStatistics s) => s.F();
        public double GetParameterJ(CurveStatistics s) => s.f();
        public double GetParameterK(CurveStatistics s) => s.G();
        public double GetParameterL(CurveStatistics s) => s.g();
        public double GetParameterM(CurveStatistics s) => s.H();
        public double GetParameterN(CurveStatistics s) => s.h();
        /// <summary>
        /// GetParameterO reads m(), slot 26 written by SetBracketEnd, and GetParameterP reads N(),
        /// slot 27 written by SetBracketedDuration.
        /// </summary>
        public double GetParameterO(CurveStatistics s) => s.m();
        public double GetParameterP(CurveStatistics s) => s.N();
        public double GetParameterQ(CurveStatistics s) => s.n();
        public double GetParameterR(CurveStatistics s) => s.O();
        public double GetParameterS(CurveStatistics s) => s.o();
        public double GetParameterT(CurveStatistics s) => s.P();
        public double GetParameterU(CurveStatistics s) => s.p();
        public double GetParameterV(CurveStatistics s) => s.Q();
        public double GetParameterW(CurveStatistics s) => s.R();
        public double GetParameterX(CurveStatistics s) => s.q();
        public double GetParameterY(CurveStatistics s) => s.R();
        public double GetParameterZ(CurveStatistics s) => s.r();
        public double GetParameterAA(CurveStatistics s) => s.S();
        public double GetParameterAB(CurveStatistics s) => s.s();
        public double GetParameterAC(CurveStatistics s) => s.T();
        public double GetParameterAD(CurveStatistics s) => s.t();
        public double GetParameterAE(CurveStatistics s) => s.U();
        public double GetParameterAF(CurveStatistics s) => s.u();
        /// <summary>
        /// GetParameterAG and GetParameterAH read V() and v(), slots 43 and 44, both NaN until
        /// assigned. GetParameterAI reads W(), slot 45, which only W(double) writes.
        /// </summary>
        public double GetParameterAG(CurveStatistics s) => s.V();
        public double GetParameterAH(CurveStatistics s) => s.v();
        public double GetParameterAI(CurveStatistics s) => s.W();
    }

    private sealed partial class DelegateCache
    {
        // Row filters of the layer charts: a row is drawn when its value is known.
        public bool GetSecond((double top, double bottom, double? speed) row) => row.speed.HasValue;
        /// <summary>
        /// All four filters drop a row whose speed is null, whatever its depths: (3, 6, null) fails
        /// and (3, 6, 150) passes.
        /// </summary>
        public bool GetPairFirst((double top, double bottom, double? speed) row) => row.speed.HasValue;
        public bool GetQuadMax((double top, double bottom, double? speed) row) => row.speed.HasValue;
        public bool GetQuadFirstAlt((double top, double bottom, double? speed) row) => row.speed.HasValue;
        /// <summary>
        /// GetSecond has three overloads told apart by argument type: the row filter above, this
        /// one returning the candidate's Second value, and the next one returning the curve's
        /// Secondary series.
        /// </summary>
        public double GetSecond((double First, double Second, double Exponent, double Error) candidate) => candidate.Second;
        public IEnumerable<double> GetSecond((SeismicRecord Record, ProfileSection Curve) item) => item.Curve.Secondary;
        /// <summary>
        /// EntryHasRecords returns the layer stored in the entry, which is null if the dictionary
        /// holds null for that key; GetEntryKey returns the entry's double key.
        /// </summary>
        public SoilLayer EntryHasRecords(KeyValuePair<double, SoilLayer> entry) => entry.Value;
        public double GetEntryKey(KeyValuePair<double, SoilLayer> entry) => entry.Key;
    }

    private sealed partial class AnalysisOptions4
    {
        /// <summary>
        /// SetTraces stores the dictionary reference it receives, and GetTraces returns that same
        /// object.
        /// </summary>
        public void SetTraces(Dictionary<int, AnalysisOptions3> value) => _traces = value;
    }

    private sealed partial class AnalysisSummary
    {
        /// <summary>The run number the summary belongs to; -1 when it has none.</summary>
        public int RunCount { get; set; } = -1;

        /// <summary>
        /// h(double) writes _hDouble, not the _hValue that h(int) writes. The argument's type
        /// decides which runs: h(2) goes to _hValue, h(2.0) to _hDouble.
        /// </summary>
        public void h(double value) => _hDouble = value;
        private double _hDouble;
    }

    private sealed partial class DelegateCache
    {
        // Point makers of the layer charts: a kept row as (top, bottom, value).
        public (double, double, double) CopyTriple((double top, double bottom, double? speed) row) => (row.top, row.bottom, row.speed ?? double.NaN);
        /// <summary>
        /// All four point makers map a row the same way, turning a null speed into NaN: (2, 5, 180)
        /// gives (2, 5, 180) and (2, 5, null) gives (2, 5, NaN).
        /// </summary>
        public (double, double, double) GetLeadingValue((double top, double bottom, double? speed) row) => (row.top, row.bottom, row.speed ?? double.NaN);
        public (double, double, double) GetTripleThird((double top, double bottom, double? speed) row) => (row.top, row.bottom, row.speed ?? double.NaN);
        public (double, double, double) GetQuadMinAlt((double top, double bottom, double? speed) row) => (row.top, row.bottom, row.speed ?? double.NaN);
        // Layer groups (by layer number): the key, and the group's mid depth.
        public int GetGroupKey(IGrouping<int, SoilLayer3> group) => group.Key;
        /// <summary>
        /// A group's value is the mean midpoint of its layers. Layers 0–2 and 4–8 sharing one
        /// number have midpoints 1 and 6, so the result is 3.5. GroupBy never yields an empty
        /// group, so Average does not throw here.
        /// </summary>
        public double DescribeGroup(IGrouping<int, SoilLayer3> group) => group.Average(layer => layer.GetMidpoint());
    }

    /// <summary>Channel settings rebuilt from a stored layer fit (the inverse of ExtractPeaks).</summary>
    private sealed partial class ChannelSettings
    {
        /// <summary>
        /// This empty constructor has to be declared because the ColumnInfo constructor exists;
        /// without it, new ChannelSettings() would not compile. It runs no code of its own.
        /// </summary>
        public ChannelSettings()
        {
        }

        /// <summary>
        /// Copies a stored fit back into the settings one value at a time, with no scaling or
        /// checks, so a SampleCount of 8 gives Channel 8. The last eight settings all come from
        /// info.Matrix.
        /// </summary>
        public ChannelSettings(ColumnInfo info)
        {
            Channel = info.SampleCount;
            Gain = info.StartTime;
            Offset = info.EndTime;
            Unit = info.Label;
            MinValue = info.Matrix.ShearModulus;
            MaxValue = info.Matrix.Density;
            StepSize = info.Matrix.Depth;
            Resolution = info.Matrix.Velocity;
            Threshold = info.Matrix.Damping;
            Window = info.Matrix.Porosity;
            Smoothing = info.Matrix.Saturation;
            Delay = info.Matrix.YieldStrain;
        }
    }

    /// <summary>The start and end of the range both series cover (min and max over both).</summary>
    private static (double, double) TryGetRange(List<double> first, List<double> second)
    {
        // Merges both series, keeps only finite values and takes their extremes, so the result
        // spans the union: [1, NaN, 5] with [-2, +∞] gives (-2, 5). Neither list may be null,
        // because Concat rejects a null source.
        var all = first.Concat(second).Where(double.IsFinite).ToList();
        // When nothing finite remains (both lists empty, or all NaN or infinite), the pair is
        // (NaN, NaN) rather than an exception from Min, so callers test the result with
        // double.IsNaN.
        return all.Count == 0 ? (double.NaN, double.NaN) : (all.Min(), all.Max());
    }
}
