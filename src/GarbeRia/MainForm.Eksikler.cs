/*
 * Adds members to classes nested in MainForm. BoreholeSample, SoilLayer2 and SpectrumPoint get
 * none here, SoilLayer3 gets five double fields and four pairs of nullable minimum and maximum
 * fields, and AnalysisOptions4 gets one double field.
 */
namespace GarbeRia;

public partial class MainForm
{
    private sealed partial class BoreholeSample
    {
    }

    private sealed partial class SoilLayer2
    {
    }

    private sealed partial class SpectrumPoint
    {
    }

    private sealed partial class SoilLayer3
    {
        private double reliability;
        private double uncertainty;
        private double weighting;
        private double roughness;
        private double resolution;
        private double? minPressure;
        private double? maxPressure;
        private double? minSpeed;
        private double? maxSpeed;
        private double? minStrain;
        private double? maxStrain;
        private double? minStress;
        private double? maxStress;
    }

    private sealed partial class AnalysisOptions4
    {
        private double ReadingValue;
    }
}
