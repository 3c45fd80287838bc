/*
 * Yields the profile's boundary segments first. When water is enabled and has points, it then
 * yields consecutive water-level point pairs. A level with one point adds no segment.
 */
using System.Collections.Generic;

namespace Renvefen.Core;

public static partial class Slicer {
    public static IEnumerable<(Pt P, Pt Q)> WaterLines(SlopeModel m) {
        foreach (var (a, b) in m.Profile.BoundarySegments()) yield return (a, b);
        if (m.Water.Enabled && m.Water.Level.Count > 0)
            for (var k = 0;k < m.Water.Level.Count-1;k++) yield return (m.Water.Level.Points[k], m.Water.Level.Points[k+1]);
    }
}
