/*
 * Holds the state that MainForm's nested helper types pass between one another: curve statistics,
 * an HVSR result, processing and analysis options, and an analysis result. Each is a private
 * sealed class of plain fields behind Get/Set method pairs. No method here computes anything: each
 * getter returns its field as stored, and each setter overwrites it with no range or null check,
 * so callers must validate values before storing them. The list accessors hand out and take in the
 * list instances themselves, so a list stays shared between whoever set it and whoever later reads
 * it. Defaults differ by class: CurveStatistics starts its doubles at NaN, HvsrResult at zero, and
 * the two option classes at explicit starting values.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private sealed partial class CurveStatistics
        {
            /// <summary>
            /// Doubles start at NaN rather than 0, so an unset value can be told apart from a real
            /// zero. Test them with double.IsNaN, because NaN == NaN is false. Any arithmetic
            /// involving one stays NaN; for example, 3.0 + NaN is NaN.
            /// </summary>
            private double setting36 = double.NaN;
            private double endTime = double.NaN;
            private double setting39 = double.NaN;
            private double preDelay = double.NaN;
            private double postDelay = double.NaN;
            /// <summary>
            /// Peak and base both begin as NaN, so a difference such as peakValue - baseValue is
            /// NaN until both have been assigned.
            /// </summary>
            private double peakValue = double.NaN;
            private double baseValue = double.NaN;
            private double sampleRate = double.NaN;
            /// <summary>
            /// Created empty at construction, so readers can enumerate it without a null check.
            /// </summary>
            private List<SeriesRange> samples = new List<SeriesRange>();
            private double dampingValue = double.NaN;
            private double weightValue = double.NaN;
            private double thresholdValue = double.NaN;
            /// <summary>
            /// Both lists start empty, not null. SetOffsets and SetTimes replace them with whatever
            /// reference is passed, including null.
            /// </summary>
            private List<double> offsetList = new List<double>();
            private List<double> timeList = new List<double>();

            /// <summary>
            /// Stores the value with no check, so NaN, infinities and negative numbers all pass
            /// through unchanged.
            /// </summary>
            public void SetOffset(double value)
            {
                offsetValue = value;
            }

            /// <summary>
            /// Spacing is kept in reserve01, so SetSpacing(x) followed by GetSpacing() returns x.
            /// </summary>
            public double GetSpacing()
            {
                return reserve01;
            }

            public void SetSpacing(double value)
            {
                reserve01 = value;
            }

            public double GetFrequency()
            {
                return frequencyValue;
            }

            public void SetFrequency(double value)
            {
                frequencyValue = value;
            }

            /// <summary>
            /// Returns NaN until SetDamping has been called, because dampingValue starts as NaN.
            /// </summary>
            public double GetDamping()
            {
                return dampingValue;
            }

            public void SetDamping(double value)
            {
                dampingValue = value;
            }

            /// <summary>
            /// Like damping, weight and threshold return NaN until their setters have run.
            /// </summary>
            public double GetWeight()
            {
                return weightValue;
            }

            public void SetWeight(double value)
            {
                weightValue = value;
            }

            public double GetThreshold()
            {
                return thresholdValue;
            }

            public void SetThreshold(double value)
            {
                thresholdValue = value;
            }

            /// <summary>
            /// Returns the stored list itself, not a copy, so adding to or clearing the result also
            /// changes this object's offsets.
            /// </summary>
            public List<double> GetOffsets()
            {
                return offsetList;
            }

            /// <summary>
            /// Keeps the caller's reference, so later changes the caller makes to that list show up
            /// through GetOffsets.
            /// </summary>
            public void SetOffsets(List<double> value)
            {
                offsetList = value;
            }

            /// <summary>
            /// Shares the list the same way GetOffsets does: the returned list is the live
            /// instance.
            /// </summary>
            public List<double> GetTimes()
            {
                return timeList;
            }

            public void SetTimes(List<double> value)
            {
                timeList = value;
            }
        }

        /// <summary>
        /// Its scalar fields take the C# default of 0, unlike the NaN defaults in CurveStatistics,
        /// so a reader cannot tell an unset gain or cutoff from a computed zero. Its lists start
        /// empty and are replaced whole by their setters.
        /// </summary>
        private sealed class HvsrResult
        {
            private List<double> positionsList = new List<double>();
            private List<double> velocitiesList = new List<double>();
            private List<double> depthsList = new List<double>();
            private List<double> amplitudesList = new List<double>();
            private List<double> frequenciesList = new List<double>();
            private List<double> phasesList = new List<double>();
            private double gainValue;
            private double biasValue;
            private double minValue;
            private double maxValue;
            private double scaleValue;
            private double shiftValue;
            private double ratioValue;
            private double exponentValue;
            private double toleranceValue;
            private double decayValue;
            private double limitValue;
            private double cutoffValue;

            /// <summary>
            /// Returns the live list. A caller that needs an independent snapshot must copy it, for
            /// example with new List&lt;double&gt;(GetPositions()).
            /// </summary>
            public List<double> GetPositions()
            {
                return positionsList;
            }

            /// <summary>
            /// Nothing here keeps positions, velocities, depths, amplitudes, frequencies and phases
            /// the same length; each setter accepts a list of any size.
            /// </summary>
            public void SetPositions(List<double> value)
            {
                positionsList = value;
            }

            public List<double> GetVelocities()
            {
                return velocitiesList;
            }

            public void SetVelocities(List<double> value)
            {
                velocitiesList = value;
            }

            public List<double> GetDepths()
            {
                return depthsList;
            }

            public void SetDepths(List<double> value)
            {
                depthsList = value;
            }

            public List<double> GetAmplitudes()
            {
                return amplitudesList;
            }

            public void SetAmplitudes(List<double> value)
            {
                amplitudesList = value;
            }

            /// <summary>
            /// Frequencies and phases are separate lists, so index i in one matches index i in the
            /// other only if the caller filled them that way.
            /// </summary>
            public List<double> GetFrequencies()
            {
                return frequenciesList;
            }

            public void SetFrequencies(List<double> value)
            {
                frequenciesList = value;
            }

            public List<double> GetPhases()
            {
                return phasesList;
            }

            public void SetPhases(List<double> value)
            {
                phasesList = value;
            }

            /// <summary>
            /// Gain and bias are stored independently; nothing here applies one to the other.
            /// </summary>
            public double GetGain()
            {
                return gainValue;
            }

            public void SetGain(double value)
            {
                gainValue = value;
            }

            public double GetBias()
            {
                return biasValue;
            }

            public void SetBias(double value)
            {
                biasValue = value;
            }

            /// <summary>
            /// Min and max are stored independently, so callers must keep min no greater than max
            /// themselves. For example, SetMinValue(5) followed by SetMaxValue(2) is accepted as
            /// given.
            /// </summary>
            public double GetMinValue()
            {
                return minValue;
            }

            public void SetMinValue(double value)
            {
                minValue = value;
            }

            public double GetMaxValue()
            {
                return maxValue;
            }

            public void SetMaxValue(double value)
            {
                maxValue = value;
            }

            public double GetScale()
            {
                return scaleValue;
            }

            public void SetScale(double value)
            {
                scaleValue = value;
            }

            public double GetShift()
            {
                return shiftValue;
            }

            public void SetShift(double value)
            {
                shiftValue = value;
            }

            /// <summary>
            /// Ratio, exponent and tolerance are all 0 on a new instance, so dividing by or raising
            /// to one of them before it is set uses 0.
            /// </summary>
            public double GetRatio()
            {
                return ratioValue;
            }

            public void SetRatio(double value)
            {
                ratioValue = value;
            }

            public double GetExponent()
            {
                return exponentValue;
            }

            public void SetExponent(double value)
            {
                exponentValue = value;
            }

            /// <summary>
            /// This tolerance belongs to HvsrResult and is separate from
            /// ProcessingOptions.GetTolerance; setting one does not change the other.
            /// </summary>
            public double GetTolerance()
            {
                return toleranceValue;
            }

            public void SetTolerance(double value)
            {
                toleranceValue = value;
            }

            public double GetDecay()
            {
                return decayValue;
            }

            public void SetDecay(double value)
            {
                decayValue = value;
            }

            public double GetLimit()
            {
                return limitValue;
            }

            public void SetLimit(double value)
            {
                limitValue = value;
            }

            public double GetCutoff()
            {
                return cutoffValue;
            }

            public void SetCutoff(double value)
            {
                cutoffValue = value;
            }
        }

        /// <summary>
        /// Settings bag with one flag, one label and several doubles. All numeric fields start at 0
        /// and enabledFlag at false, so a new instance stays disabled until SetEnabled(true) is
        /// called.
        /// </summary>
        private sealed class ProcessingOptions
        {
            private bool enabledFlag;
            private double toleranceValue;
            /// <summary>
            /// The starting label comes from a call to Resources.Messages.xD(), made once for each
            /// instance at construction; SetLabel replaces it afterward.
            /// </summary>
            private string labelText = Resources.Messages.xD();
            private double timeoutValue;
            private double spacingValue;
            private double depthValue;
            private double widthValue;
            private double heightValue;
            private double marginValue;

            public bool GetEnabled()
            {
                return enabledFlag;
            }

            public void SetEnabled(bool value)
            {
                enabledFlag = value;
            }

            public double GetTolerance()
            {
                return toleranceValue;
            }

            public void SetTolerance(double value)
            {
                toleranceValue = value;
            }

            public string GetLabel()
            {
                return labelText;
            }

            /// <summary>
            /// Accepts null or empty strings as given, and GetLabel then returns exactly that
            /// value.
            /// </summary>
            public void SetLabel(string value)
            {
                labelText = value;
            }

            public double GetTimeout()
            {
                return timeoutValue;
            }

            /// <summary>
            /// Timeout is a plain double with no unit enforced here, and 0 is both its default and
            /// an accepted value.
            /// </summary>
            public void SetTimeout(double value)
            {
                timeoutValue = value;
            }

            public double GetSpacing()
            {
                return spacingValue;
            }

            public void SetSpacing(double value)
            {
                spacingValue = value;
            }

            public double GetDepth()
            {
                return depthValue;
            }

            public void SetDepth(double value)
            {
                depthValue = value;
            }

            /// <summary>
            /// Width, height and margin start at 0 and accept negative values, so callers must
            /// check them before using them as sizes.
            /// </summary>
            public double GetWidth()
            {
                return widthValue;
            }

            public void SetWidth(double value)
            {
                widthValue = value;
            }

            public double GetHeight()
            {
                return heightValue;
            }

            public void SetHeight(double value)
            {
                heightValue = value;
            }

            public double GetMargin()
            {
                return marginValue;
            }

            public void SetMargin(double value)
            {
                marginValue = value;
            }
        }

        /// <summary>
        /// Option set with non-zero defaults: repeat count 1, threshold 0.1, limit 25, factor 2,
        /// passes 1, smoothing on and window 5. The remaining numbers start at 0, and every flag
        /// except smoothing starts false.
        /// </summary>
        private sealed class AnalysisOptions
        {
            private bool activeFlag;
            /// <summary>
            /// Caption and footer are each set by their own call to Resources.Messages.ai() at
            /// construction. They begin with the same text and differ only after SetCaption or
            /// SetFooter.
            /// </summary>
            private string captionText = Resources.Messages.ai();
            private bool visibleFlag;
            private int repeatCount = 1;
            private bool lockedFlag;
            private int indexValue;
            private double thresholdValue = 0.1;
            private double limitValue = 25d;
            private int factorValue = 2;
            private int passesValue = 1;
            private bool smoothingFlag = true;
            private double windowValue = 5d;
            private int stepsValue;
            private double bandwidthValue;
            private double scaleValue;
            private double sensitivityValue;
            private double precisionValue;
            private string footerText = Resources.Messages.ai();

            public bool GetActive()
            {
                return activeFlag;
            }

            public void SetActive(bool value)
            {
                activeFlag = value;
            }

            public string GetCaption()
            {
                return captionText;
            }

            public void SetCaption(string value)
            {
                captionText = value;
            }

            public bool GetVisible()
            {
                return visibleFlag;
            }

            public void SetVisible(bool value)
            {
                visibleFlag = value;
            }

            public int GetRepeats()
            {
                return repeatCount;
            }

            /// <summary>
            /// Takes any int, including 0 or a negative count; the default of 1 holds only until
            /// the setter is first called.
            /// </summary>
            public void SetRepeats(int value)
            {
                repeatCount = value;
            }

            public bool GetLocked()
            {
                return lockedFlag;
            }

            public void SetLocked(bool value)
            {
                lockedFlag = value;
            }

            public int GetIndex()
            {
                return indexValue;
            }

            /// <summary>
            /// The index is stored as given, with no bounds check against any list.
            /// </summary>
            public void SetIndex(int value)
            {
                indexValue = value;
            }

            public double GetThreshold()
            {
                return thresholdValue;
            }

            /// <summary>
            /// Overwrites the 0.1 default with no range check, so negative or NaN thresholds are
            /// kept.
            /// </summary>
            public void SetThreshold(double value)
            {
                thresholdValue = value;
            }

            public double GetLimit()
            {
                return limitValue;
            }

            public void SetLimit(double value)
            {
                limitValue = value;
            }

            public int GetFactor()
            {
                return factorValue;
            }

            /// <summary>
            /// Factor and passes are ints, while threshold, limit and window are doubles. Passing a
            /// fractional value to SetFactor needs an explicit cast, which truncates; for example,
            /// (int)2.7 is 2.
            /// </summary>
            public void SetFactor(int value)
            {
                factorValue = value;
            }

            public int GetPasses()
            {
                return passesValue;
            }

            public void SetPasses(int value)
            {
                passesValue = value;
            }

            public bool GetSmoothing()
            {
                return smoothingFlag;
            }

            /// <summary>
            /// Smoothing is the only flag in this class that defaults to true, so a new instance
            /// has it on.
            /// </summary>
            public void SetSmoothing(bool value)
            {
                smoothingFlag = value;
            }

            public double GetWindow()
            {
                return windowValue;
            }

            /// <summary>
            /// Window starts at 5 and takes any double, including 0 or a negative value.
            /// </summary>
            public void SetWindow(double value)
            {
                windowValue = value;
            }

            public int GetSteps()
            {
                return stepsValue;
            }

            public void SetSteps(int value)
            {
                stepsValue = value;
            }

            public double GetBandwidth()
            {
                return bandwidthValue;
            }

            public void SetBandwidth(double value)
            {
                bandwidthValue = value;
            }

            public double GetScale()
            {
                return scaleValue;
            }

            public void SetScale(double value)
            {
                scaleValue = value;
            }

            /// <summary>
            /// Sensitivity and precision have no non-zero default, unlike threshold and limit, so
            /// both read 0 until set.
            /// </summary>
            public double GetSensitivity()
            {
                return sensitivityValue;
            }

            public void SetSensitivity(double value)
            {
                sensitivityValue = value;
            }

            public double GetPrecision()
            {
                return precisionValue;
            }

            public void SetPrecision(double value)
            {
                precisionValue = value;
            }

            public string GetFooter()
            {
                return footerText;
            }

            public void SetFooter(string value)
            {
                footerText = value;
            }
        }

        private sealed partial class AnalysisResult
        {
            /// <summary>
            /// The grid, legend, axes and highlight flags default to false and all the doubles here
            /// to 0, so a new instance has every flag off and all sizes at zero until its setters
            /// run.
            /// </summary>
            private bool showGridFlag;
            private bool showLegendFlag;
            private double widthValue;
            private bool showAxesFlag;
            private double heightValue;
            private double marginValue;
            private bool highlightFlag;
            private double leftValue;
            private double topValue;
            private double rightValue;
            private double bottomValue;
            private double zoomValue;
            private bool extraFlagOne;
            private bool extraFlagTwo;
            private double extraValueOne;
            private double extraValueTwo;
            private double density;
            private double depth;
            private double extraValueFive;
            private double extraValueSix;
            private double damping;

            public bool GetShowGrid()
            {
                return showGridFlag;
            }

            public void SetShowGrid(bool value)
            {
                showGridFlag = value;
            }

            public bool GetShowLegend()
            {
                return showLegendFlag;
            }

            public void SetShowLegend(bool value)
            {
                showLegendFlag = value;
            }

            public string GetTitle()
            {
                return title;
            }

            public void SetTitle(string value)
            {
                title = value;
            }

            /// <summary>
            /// Footer is stored as given, so SetFooter(null) makes GetFooter return null.
            /// </summary>
            public string GetFooter()
            {
                return footerText;
            }

            public void SetFooter(string value)
            {
                footerText = value;
            }

            public double GetWidth()
            {
                return widthValue;
            }

            public void SetWidth(double value)
            {
                widthValue = value;
            }

            public bool GetShowAxes()
            {
                return showAxesFlag;
            }

            public void SetShowAxes(bool value)
            {
                showAxesFlag = value;
            }

            public double GetHeight()
            {
                return heightValue;
            }

            public void SetHeight(double value)
            {
                heightValue = value;
            }

            public double GetMargin()
            {
                return marginValue;
            }

            public void SetMargin(double value)
            {
                marginValue = value;
            }

            /// <summary>
            /// Spacing is kept in peak1, scale in peak4 and rotation in peak5; each Get returns
            /// what its matching Set last stored.
            /// </summary>
            public double GetSpacing()
            {
                return peak1;
            }

            public void SetSpacing(double value)
            {
                peak1 = value;
            }

            public double GetPadding()
            {
                return paddingValue;
            }

            public void SetPadding(double value)
            {
                paddingValue = value;
            }

            public double GetOpacity()
            {
                return opacityValue;
            }

            public void SetOpacity(double value)
            {
                opacityValue = value;
            }

            public double GetScale()
            {
                return peak4;
            }

            public void SetScale(double value)
            {
                peak4 = value;
            }

            public double GetRotation()
            {
                return peak5;
            }

            public void SetRotation(double value)
            {
                peak5 = value;
            }

            public bool GetHighlight()
            {
                return highlightFlag;
            }

            public void SetHighlight(bool value)
            {
                highlightFlag = value;
            }

            /// <summary>
            /// Left, top, right and bottom are stored independently, so callers must keep left ≤
            /// right and top ≤ bottom themselves.
            /// </summary>
            public double GetLeft()
            {
                return leftValue;
            }

            public void SetLeft(double value)
            {
                leftValue = value;
            }

            public double GetTop()
            {
                return topValue;
            }

            public void SetTop(double value)
            {
                topValue = value;
            }

            public double GetRight()
            {
                return rightValue;
            }

            public void SetRight(double value)
            {
                rightValue = value;
            }

            public double GetBottom()
            {
                return bottomValue;
            }

            public void SetBottom(double value)
            {
                bottomValue = value;
            }

            public double GetZoom()
            {
                return zoomValue;
            }

            /// <summary>
            /// Zoom defaults to 0, not 1, so GetZoom on a new instance returns 0 until SetZoom
            /// runs.
            /// </summary>
            public void SetZoom(double value)
            {
                zoomValue = value;
            }
        }
    }
}
