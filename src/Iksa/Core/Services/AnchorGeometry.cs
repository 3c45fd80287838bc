using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Position of an anchor's grouted root. The anchor leaves the wall at its head depth and runs
/// down at its inclination; the root begins after the free length.
/// </summary>
public static class AnchorGeometry
{
    /// <summary>
    /// Root midpoint as (distance behind the wall, depth below the wall top), in metres: the point
    /// FreeLength + RootLength / 2 along the anchor.
    /// </summary>
    public static (double Distance, double Depth) RootMidPoint(AnchorModel anchor)
    {
        double inclination = anchor.Inclination * Math.PI / 180.0;
        double along = anchor.FreeLength + anchor.RootLength / 2.0;
        return (along * Math.Cos(inclination), anchor.Depth + along * Math.Sin(inclination));
    }

    /// <summary>Depth of the root midpoint below the wall top, in metres.</summary>
    public static double RootMidDepth(AnchorModel anchor) => RootMidPoint(anchor).Depth;
}
