/*
 * Holds plain section-building settings, which default to zero and false.
 */
namespace Renvefen.Core.Uygulama;

public sealed class SectionBuildOptions
{
    public double LeftExtension { get; set; }
    public double RightExtension { get; set; }
    public double BottomDepth { get; set; }
    public bool NormaliseElevations { get; set; }
    public double SimplifyTolerance { get; set; }
}
