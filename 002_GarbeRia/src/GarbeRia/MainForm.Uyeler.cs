// Accessors of the workbench's records that the partial files call and no part declares.
// A getter reads the field its setter writes; where the first commit already has one of the pair,
// the other uses the same field.
using System;
using System.Collections.Generic;
using Dialogs;

namespace GarbeRia;

public partial class MainForm
{
    private sealed partial class Accumulator
    {
            private double _aValue;
            private double _b;
            private double _bValue;
            private bool _c;
            private bool _d;
            private bool _accepted;
            public void a(double value) => _aValue = value;
            public void A(int value) => _aValue = value;
            public double b() => _b;
            public void B(double value) => _bValue = value;
            public bool c() => _c;
            public double C() => _c;
            public bool D() => _d;
            public void SetAccepted(bool value) => _accepted = value;
    }

    private sealed partial class ActiveSelection
    {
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
            private bool _a;
            private bool _calibrated;
            private double _confidenceLevel;
            private double _damping;
            private FilterKind _filter;
            private SortedSet<double> _frequencies;
            private double _lowCutoff;
            private double _maxFrequency;
            private double _minFrequency;
            private AnalysisMode2 _options;
            private double _referenceDepth;
            private bool _relativeOutput;
            private bool _showGrid;
            private bool _showMarkers;
            private double _smoothingFactor;
            private double _timeStep;
            private Dictionary<int, AnalysisOptions3> _traces;
            private bool _useWindow;
            private IEnumerable<double> _velocities;
            private double _filterFrequency;
            private double _highCutoff;
            private double _noiseThreshold;
            public bool a() => _a;
            public double A() => _a;
            public bool GetCalibrated() => _calibrated;
            public double GetConfidenceLevel() => _confidenceLevel;
            public double GetDamping() => _damping;
            public FilterKind GetFilter() => _filter;
            public SortedSet<double> GetFrequencies() => _frequencies;
            public bool GetIsLocked() => IsLocked;
            public double GetLowCutoff() => _lowCutoff;
            public double GetMaxFrequency() => _maxFrequency;
            public double GetMinFrequency() => _minFrequency;
            public AnalysisMode2 GetOptions() => _options;
            public double GetReferenceDepth() => _referenceDepth;
            public bool GetRelativeOutput() => _relativeOutput;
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
            public void SetReferenceDepth(double value) => _referenceDepth = value;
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
            public double PerformedSteps { get; set; }
            public double Phase { get; set; }
            public double SubCount { get; set; }
            public double SubIndex { get; set; }
            public int TotalSteps { get; set; }
    }

    private sealed partial class AnalysisResult2
    {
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
            public double Tip { get; set; }
    }

    private sealed partial class AnalysisResult3
    {
            public string? Message { get; set; }
    }

    private sealed partial class AnalysisResult5
    {
            private MainForm _isSelectedInValue;
            public double IsAnalyzed { get; set; }
            public void IsSelectedIn(MainForm value) => _isSelectedInValue = value;
    }

    private sealed partial class AnalysisSummary
    {
            private double _acceptedCount;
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
            public double AssemblyTime { get; set; }
            public void b(long value) => _bValue = value;
            public void c(double value) => _cValue = value;
            public void C(double value) => _cValue = value;
            public double CacheHits { get; set; }
            public double CacheMisses { get; set; }
            public double CallCount { get; set; }
            public double CandidateCount() => _candidateCount;
            public double ConvergencePeriod { get; set; }
            public void d(double value) => _dValue = value;
            public void D(double value) => _dValue = value;
            public void e(double value) => _eValue = value;
            public void E(double value) => _eValue = value;
            public double EvaluationCount() => _evaluationCount;
            public double ExportTime { get; set; }
            public void f(double value) => _fValue = value;
            public void F(double value) => _fValue = value;
            public int FailedCount { get; set; }
            public double FitError() => _fitError;
            public double FitQuality() => _fitQuality;
            public double FundamentalPeriod { get; set; }
            public void g(double value) => _gValue = value;
            public void G(double value) => _gValue = value;
            public void h(int value) => _hValue = value;
            public void H(double value) => _hValue = value;
            public void i(double value) => _iValue = value;
            public void I(double value) => _iValue = value;
            public int IterationCount { get; set; }
            public void j(double value) => _jValue = value;
            public void J(double value) => _jValue = value;
            public void k(double value) => _kValue = value;
            public void K(double value) => _kValue = value;
            public void l(double value) => _lValue = value;
            public void L(double value) => _lValue = value;
            public double LayerCount() => _layerCount;
            public double LayerDepth() => _layerDepth;
            public double LoadTime { get; set; }
            public void m(double value) => _mValue = value;
            public void M(double value) => _mValue = value;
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
            public void N(double value) => _nValue = value;
            public void o(double value) => _oValue = value;
            public void O(double value) => _oValue = value;
            public double OutputTime { get; set; }
            public double OutputTimeMs() => _outputTimeMs;
            public void p(double value) => _pValue = value;
            public void P(double value) => _pValue = value;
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
            public void Q(double value) => _qValue = value;
            public void r(double value) => _rValue = value;
            public void R(double value) => _rValue = value;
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
            public void S(double value) => _sValue = value;
            public double SampleSum { get; set; }
            public long SampleTotal { get; set; }
            public double ScoreA() => _scoreA;
            public double ScoreB() => _scoreB;
            public double ScoreC() => _scoreC;
            public double SetupTimeMs() => _setupTimeMs;
            public double SolveTime { get; set; }
            public double SolveTimeMs() => _solveTimeMs;
            public double StepCount() => _stepCount;
            public void t(double value) => _tValue = value;
            public void T(double value) => _tValue = value;
            public double TotalThickness { get; set; }
            public double TotalTime { get; set; }
            public double TotalTimeMs() => _totalTimeMs;
    }

    private sealed partial class BandResult
    {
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
            public double a() => _a;
            public double A() => _a;
            public double b() => _b;
            public double B() => _b;
            public double c() => _c;
            public double D() => _d;
            public double HighFrequency { get; set; }
            public double LowFrequency { get; set; }
            public double MeanAmplification { get; set; }
            public double MeanRatio { get; set; }
            public double PeakAmplification { get; set; }
            public double PeakFrequency { get; set; }
            public double PeakPeriod { get; set; }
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

    private sealed partial class CurveStatistics
    {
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
            public double A() => _a;
            public double b() => _b;
            public double GetAccelerationIntensity() => _accelerationIntensity;
            public double GetAriasIntensity() => _ariasIntensity;
            public double GetBracketEnd() => _bracketEnd;
            public double GetBracketStart() => _bracketStart;
            public double GetBracketThreshold() => _bracketThreshold;
            public double GetDuration() => _duration;
            public double GetIntensity() => _intensity;
            public double GetMean() => _mean;
            public double GetMeanSpectralAcceleration() => _meanSpectralAcceleration;
            public double GetPeak() => _peak;
            public double GetPeakAcceleration() => _peakAcceleration;
            public double GetRms() => _rms;
            public double GetRmsAcceleration() => _rmsAcceleration;
            public double GetTime5() => _time5;
            public double GetTime75() => _time75;
            public double GetTime95() => _time95;
            public double GetVelocityIntensity() => _velocityIntensity;
            public double k() => _k;
            public double N() => _n;
            public void p(double value) => _pValue = value;
            public void SetAccelerationIntensity(double value) => _accelerationIntensity = value;
            public void SetAreaPeak(double value) => _areaPeak = value;
            public void SetAriasIntensity(double value) => _ariasIntensity = value;
            public void SetBracketedDuration(double value) => _bracketedDuration = value;
            public void SetBracketEnd(double value) => _bracketEnd = value;
            public void SetBracketStart(double value) => _bracketStart = value;
            public void SetBracketThreshold(double value) => _bracketThreshold = value;
            public void SetCharacteristicIntensity(double value) => _characteristicIntensity = value;
            public void SetCumulativeAbsoluteVelocity(double value) => _cumulativeAbsoluteVelocity = value;
            public void SetDuration(double value) => _duration = value;
            public void SetDuration575(double value) => _duration575 = value;
            public void SetDuration595(double value) => _duration595 = value;
            public void SetEnergyAmplitude(double value) => _energyAmplitude = value;
            public void SetEnergyDuration(double value) => _energyDuration = value;
            public void SetEnergyEnd(double value) => _energyEnd = value;
            public void SetEnergyStart(double value) => _energyStart = value;
            public void SetFifthPeakAcceleration(double value) => _fifthPeakAcceleration = value;
            public void SetFifthPeakDisplacement(double value) => _fifthPeakDisplacement = value;
            public void SetFifthPeakVelocity(double value) => _fifthPeakVelocity = value;
            public void SetFilteredPeak(double value) => _filteredPeak = value;
            public void SetMaxAcceleration(double value) => _maxAcceleration = value;
            public void SetMeanSpectralAcceleration(double value) => _meanSpectralAcceleration = value;
            public void SetMinAcceleration(double value) => _minAcceleration = value;
            public void SetPathLength(double value) => _pathLength = value;
            public void SetPeakAcceleration(double value) => _peakAcceleration = value;
            public void SetPeakDisplacement(double value) => _peakDisplacement = value;
            public void SetPeakVelocity(double value) => _peakVelocity = value;
            public void SetRanges(List<SeriesRange> value) => _ranges = value;
            public void SetRmsAcceleration(double value) => _rmsAcceleration = value;
            public void SetRmsDisplacement(double value) => _rmsDisplacement = value;
            public void SetRmsVelocity(double value) => _rmsVelocity = value;
            public void SetSpecificEnergy(double value) => _specificEnergy = value;
            public void SetStandardizedCav(double value) => _standardizedCav = value;
            public void SetSummaryValue1(double value) => _summaryValue1 = value;
            public void SetSummaryValue2(double value) => _summaryValue2 = value;
            public void SetSummaryValue3(double value) => _summaryValue3 = value;
            public void SetSummaryValue4(double value) => _summaryValue4 = value;
            public void SetThirdPeakAcceleration(double value) => _thirdPeakAcceleration = value;
            public void SetThirdPeakDisplacement(double value) => _thirdPeakDisplacement = value;
            public void SetThirdPeakVelocity(double value) => _thirdPeakVelocity = value;
            public void SetThresholdCav(double value) => _thresholdCav = value;
            public void SetTime5(double value) => _time5 = value;
            public void SetTime50(double value) => _time50 = value;
            public void SetTime75(double value) => _time75 = value;
            public void SetTime95(double value) => _time95 = value;
            public void SetVelocityIntensity(double value) => _velocityIntensity = value;
            public void SetVelocityToAccelerationRatio(double value) => _velocityToAccelerationRatio = value;
            public void w(double value) => _wValue = value;
            public void W(double value) => _wValue = value;
            public void X(double value) => _xValue = value;
        public double p() => _pValue;
        public double w() => _wValue;
        public double W() => _wValue;
        public double X() => _xValue;
    }

    private sealed partial class Integrator
    {
            private bool _a;
            private double _b;
            public bool a() => _a;
            public double[] Amplitudes { get; set; }
            public double B() => _b;
            public int Factor { get; set; }
            public bool IsUpsampled { get; set; }
            public double[] Offsets { get; set; }
            public SeismicRecord Record { get; set; }
            public double TimeStep { get; set; }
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
            private double _thickness;
            private double _topDepth;
            private double _unitWeight;
            private double _voidRatio;
            private string _notes;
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
            public double GetThickness() => _thickness;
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
            private double _midpoint;
            private double _permeability;
            private int _sampleCount;
            private double _saturation;
            private double _settlementRate;
            private double _stiffness;
            private string _tag;
            private double _thickness;
            private double _topDepth;
            private double _velocity;
            private double _bottomShearStrength;
            private double _description;
            private double _drainage;
            private double? _firstParameter;
            private double? _fourthParameter;
            private double _layerBottomStrength;
            private string _method;
            private double _overburden;
            private double? _peakAngle;
            private double? _peakRatio;
            private double? _peakValue;
            private IReadOnlyList<BoreholeSample> _samples;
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
            public double GetMidpoint() => _midpoint;
            public double GetPermeability() => _permeability;
            public int GetSampleCount() => _sampleCount;
            public double GetSaturation() => _saturation;
            public double GetSettlementRate() => _settlementRate;
            public double GetStiffness() => _stiffness;
            public string GetTag() => _tag;
            public double GetThickness() => _thickness;
            public double GetTopDepth() => _topDepth;
            public double GetVelocity() => _velocity;
            public double GetYield() => reliability;
            public void SetAttenuation(double value) => _attenuation = value;
            public void SetBottomDepth(double value) => _bottomDepth = value;
            public void SetBottomShearStrength(double value) => _bottomShearStrength = value;
            public void SetCohesion(double value) => _cohesion = value;
            public void SetCompaction(double value) => _compaction = value;
            public void SetDescription(double value) => _description = value;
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
            public void SetSamples(IReadOnlyList<BoreholeSample> value) => _samples = value;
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
            public int ShearVelocity { get; set; }
    }

    private sealed partial class SpectrumPoint
    {
            private int _residuals;
            private List<double> _samples;
            private int _timestamps;
            private double _baseLevel;
            public int GetResiduals() => _residuals;
            public List<double> GetSamples() => _samples;
            public int GetTimestamps() => _timestamps;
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
        public static Coefficients A(double modulus, double stressLimit, double referenceStrain)
            => FromPolyline(modulus, stressLimit, referenceStrain);

        public static Coefficients FromLayer(SoilLayer3 layer, double referenceStrain)
            => FromPoint(layer, referenceStrain);

        public double Modulus() => Depth;
        public double StressLimit() => Velocity;
        public double ReferenceStrain() => Time;
        public bool ClampsStress() => IsSurface;
    }

    private sealed partial class DelegateCache
    {
        public static readonly DelegateCache Instance = new DelegateCache();
        public static Func<double, bool> DoubleTest1;
        public static Func<AnalysisResult5, string> ItemLabel12;
        public static Func<Layer, double> ItemValue26;
        public static Func<BoreholeSample, double> ItemValue27;
    }
}
