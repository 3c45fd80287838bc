/*
 * Plain data holders passed between the rectangular section engines: reinforcement layers going
 * in, and capacity results and interaction-diagram points coming out.
 */
namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// One steel layer: an area in cm² at a coordinate in cm, as built by CreateSymmetricLayers.
    /// </summary>
    public sealed class RectangularLayer
    {
        public double AreaCm2 { get; set; }
        public double CoordinateCm { get; set; }
    }

    /// <summary>
    /// A default instance has Converged false, so callers treat a section that was never solved as
    /// failing.
    /// </summary>
    public sealed class RectangularCapacityResult
    {
        public bool Converged { get; set; }
        public int Iterations { get; set; }
        public double NeutralAxisCm { get; set; }
        public double TargetAxialForceKn { get; set; }
        public double AxialForceKn { get; set; }
        public double ResidualKn { get; set; }
        public double MomentCapacityKnm { get; set; }
        public double PureCompressionKn { get; set; }
        public double PureTensionKn { get; set; }
        public double K1 { get; set; }
        public double EquivalentBlockDepthCm { get; set; }
    }

    public sealed class RectangularInteractionPoint
    {
        public double AxialForceKn { get; set; }
        public double MomentKnm { get; set; }
        public double NeutralAxisCm { get; set; }
        public double EquivalentBlockDepthCm { get; set; }
        public string Label { get; set; } = string.Empty;
        public bool IsSpecial { get; set; }
    }
}
