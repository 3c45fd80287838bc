/*
 * Holds a target spectrum's inputs and results as settable properties with defaults: 5 percent
 * damping, mapped accelerations of 1 and 0.3, a transition period of 6, and text taken from the
 * Messages resources.
 */
using GarbeRia.Resources;

namespace GarbeRia;

public sealed class TargetSpectrumDefinition
{
    public string Source { get; set; } = Messages.bCQ();
    public double DampingPercent { get; set; } = 5;
    public double MappedShortAcceleration { get; set; } = 1;
    public double MappedOneSecondAcceleration { get; set; } = 0.3;
    public string SoilClass { get; set; } = Messages.bCq();
    /// <summary>
    /// These values and the plateau periods start at zero until something assigns them.
    /// </summary>
    public double ShortPeriodSiteFactor { get; set; }
    public double LongPeriodSiteFactor { get; set; }
    public double DesignShortAcceleration { get; set; }
    public double DesignOneSecondAcceleration { get; set; }
    public double PlateauStartPeriod { get; set; }
    public double PlateauEndPeriod { get; set; }
    public double LongPeriodTransition { get; set; } = 6;
    /// <summary>
    /// Both lists start empty, and nothing here keeps their lengths equal.
    /// </summary>
    public List<double> Periods { get; set; } = [];
    public List<double> SpectralAccelerations { get; set; } = [];
}
