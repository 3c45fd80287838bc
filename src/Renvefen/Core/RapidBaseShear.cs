/*
 * Collects the boundary segments of soil profiles and uses base crossings to find where a
 * structure's cross-section bears on them. Stacked profiles emit consecutive polyline pieces, and
 * region profiles emit an optional base polyline plus every non-ignored region as a closed loop.
 * Cozumle walks each non-vertical edge of the structure, splits its x-range at crossing points,
 * tests each piece's midpoint, and yields one YapiTabanParcasi for each contiguous run that lies
 * under the structure.
 */
using QuadeLin.Korelasyon;

namespace Renvefen.Core;

public sealed partial class StackedLayerProfile : ISoilProfile
{
    /// <inheritdoc />
    public IEnumerable<(Pt A, Pt B)> BaseSegments()
    {
        foreach (var segment in Segments(_profile.GroundSurface)) yield return segment;
        // The loop starts at index 1, so the first layer's top boundary is skipped and only the
        // layers after it contribute.
        for (var i = 1; i < _profile.Layers.Count; i++)
            foreach (var segment in Segments(_profile.Layers[i].TopBoundary)) yield return segment;
    }

    internal static IEnumerable<(Pt A, Pt B)> Segments(PolyLine polyline)
    {
        // A polyline with n points yields n-1 segments, and one with fewer than two points yields
        // nothing.
        for (var i = 0; i < polyline.Count - 1; i++) yield return (polyline.Points[i], polyline.Points[i + 1]);
    }
}

public sealed partial class RegionProfile : ISoilProfile
{
    /// <inheritdoc />
    public IEnumerable<(Pt A, Pt B)> BaseSegments()
    {
        if (_base is not null)
            foreach (var segment in StackedLayerProfile.Segments(_base))
                yield return segment;
        foreach (var region in _profile.Regions)
        {
            if (region.Kind == RegionKind.Ignored) continue;
            var points = region.Points;
            // The modulo closes the loop: with 4 points the last edge is (points[3], points[0]),
            // so n points give n edges.
            for (var i = 0; i < points.Count; i++)
                yield return (points[i], points[(i + 1) % points.Count]);
        }
    }
}

public static partial class YapiTabanCozumu
{
    /// <summary>Yapı kesitinin kenarları boyunca taban bölgeleriyle temas eden parçalar.</summary>
    public static IEnumerable<YapiTabanParcasi> Cozumle(double offset, YapiKesiti structure, BaseCrossingCollection baseCrossings)
    {
        var points = structure.Points;
        var count = points.Count;
        // previous starts at count-1, so the first edge runs from the last point to the first and
        // the structure is treated as closed.
        for (int index = 0, previous = count - 1; index < count; previous = index++)
        {
            var lower = points[previous];
            var upper = points[index];
            if (Math.Abs(upper.X - lower.X) < 1e-9) continue;
            var left = lower.X < upper.X ? lower : upper;
            var right = lower.X < upper.X ? upper : lower;
            // The SortedSet orders and dedups the break xs, and only crossing xs strictly inside
            // the edge (with a 1e-9 margin) are added.
            var orderedXs = new SortedSet<double> { left.X, right.X };
            foreach (var region in baseCrossings)
            {
                if (region.MaxX < left.X || region.MinX > right.X) continue;
                foreach (var point in region.Points)
                    if (point.X > left.X + 1e-9 && point.X < right.X - 1e-9) orderedXs.Add(point.X);
            }
            List<double> xs = [.. orderedXs];
            var allocationStart = double.NaN;

            // For example, with xs {0, 2, 5} the midpoints are 1 and 3.5. If only the first is
            // under, the run 0..2 is yielded when the second is tested.
            for (var i = 0; i + 1 < xs.Count; i++)
            {
                var xa = xs[i];
                var xb = xs[i + 1];
                if (xb - xa <= 1e-9) continue;
                var mid = (xa + xb) / 2.0;
                var boundaryY = ZeminCdAgirlikMerkezi(mid, left, right);
                var under = structure.Contains(mid, boundaryY + offset) && baseCrossings.Any(region => region.Contains(mid, boundaryY + offset));
                // A NaN allocationStart means no run is open.
                if (under && double.IsNaN(allocationStart))
                    allocationStart = xa;
                else if (!under && !double.IsNaN(allocationStart))
                {
                    yield return new YapiTabanParcasi(allocationStart, xa, ZeminCdAgirlikMerkezi(allocationStart, left, right), ZeminCdAgirlikMerkezi(xa, left, right), structure.SurchargePressure, structure);
                    allocationStart = double.NaN;
                }
            }
            // A run still open after the last piece is closed at right.X, with right.Y as its end
            // height.
            if (!double.IsNaN(allocationStart))
                yield return new YapiTabanParcasi(allocationStart, right.X, ZeminCdAgirlikMerkezi(allocationStart, left, right), right.Y, structure.SurchargePressure, structure);
        }
    }
}
