/*
 * Describes a closed region as a cycle of node indices into a GeometryGraph and derives from it,
 * on demand, the polygon points, signed area, centroid and bounding box. Every geometric getter
 * and query calls EnsureCache first, which rebuilds those values whenever the graph's Version
 * differs from the last one seen, so moved nodes show up on the next read. Contains runs an
 * even-odd ray test, VerticalSpansAt cuts the boundary with a vertical line and pairs the
 * crossings, and InteriorPoint tries several such cuts to pick a point inside.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Bir bölgenin geometrisi: çevre çokgeni, alan ve merkez.
/// </summary>
public sealed partial class Region
{
    /// <summary>
    /// Starting at -1 with an empty point array makes the first EnsureCache rebuild.
    /// </summary>
    private int _cachedVersion = -1;
    private Pt[] _points = Array.Empty<Pt>();
    private double _signedArea, _cx, _cy, _minX, _minY, _maxX, _maxY;
    /// <summary>
    /// Stays -1 until a material index is assigned.
    /// </summary>
    private int _materialIndex = -1;
    private double _surcharge;

    internal Region(GeometryGraph g, int[] cycle)
    {
        _g = g;
        _cycle = cycle;
    }

    /// <summary>
    /// The cycle array is kept, not copied, and NodeCycle exposes this same array.
    /// </summary>
    private readonly GeometryGraph _g;
    private readonly int[] _cycle;

    /// <summary>Düğüm indeksleri.</summary>
    public IReadOnlyList<int> NodeCycle => _cycle;

    public RegionKind Kind { get; set; }

    public double MinX { get { EnsureCache(); return _minX; } }
    public double MaxY { get { EnsureCache(); return _maxY; } }

    /// <summary>
    /// Yields the x of each boundary vertex strictly between x0 and x1 with a 1e-9 margin, in
    /// boundary order, unsorted and possibly repeated; for vertex x values 0, 2, 5 and the range 0
    /// to 5 it yields only 2.
    /// </summary>
    public IEnumerable<double> BreakXsBetween(double x0, double x1)
    {
        foreach (var p in Points)
            if (p.X > x0 + 1e-9 && p.X < x1 - 1e-9)
                yield return p.X;
    }

    /// <summary>
    /// Bölgenin içinde bir nokta.
    /// </summary>
    public Pt InteriorPoint()
    {
        EnsureCache();
        // En geniş düşey kesitin ortası
        var bestLen = -1.0;
        // Bounding box centre is the fallback when no cut finds a span; for a non-convex region it
        // may lie outside.
        var best = new Pt((_minX + _maxX) / 2, (_minY + _maxY) / 2);
        var w = _maxX - _minX;
        // Fractions go from the middle outward; with minX 0 and width 10 the first cuts are at x =
        // 5, 2.5 and 7.5, and the longest span seen wins, earlier ones winning ties.
        foreach (var f in new[] { 0.5, 0.25, 0.75, 0.15, 0.85, 0.35, 0.65 })
        {
            var x = _minX + w * f;
            foreach (var (a, b) in VerticalSpansAt(x))
            {
                var l = b - a;
                if (l > bestLen)
                {
                    bestLen = l;
                    best = new Pt(x, (a + b) / 2);
                }
            }
            // After the 0.75 cut, or later the 0.85 cut, the search stops once any span is found,
            // so 0.15, 0.35 and 0.65 are tried only if the first three cuts all miss.
            if (bestLen > 0 && f >= 0.75)
                break;
        }
        return best;
    }

    public double SignedArea { get { EnsureCache(); return _signedArea; } }
    public double Area { get { EnsureCache(); return Math.Abs(_signedArea); } }

    public double CentroidX { get { EnsureCache(); return _cx; } }
    public double CentroidY { get { EnsureCache(); return _cy; } }
    public double MinY { get { EnsureCache(); return _minY; } }
    public double MaxX { get { EnsureCache(); return _maxX; } }

    /// <summary>Bu bölgeye atanan malzeme indeksi.</summary>
    public int MaterialIndex
    {
        get => _materialIndex;
        set => _materialIndex = value;
    }

    /// <summary>
    /// Ek yük basıncı.
    /// </summary>
    public double SurchargePressure
    {
        get => _surcharge;
        set => _surcharge = value;
    }

    public string Label { get; set; } = string.Empty;

    public IReadOnlyList<Pt> Points { get { EnsureCache(); return _points; } }

    public bool Contains(double x, double y)
    {
        EnsureCache();
        // Bounding box check rejects far points cheaply; points on the box edge still go through
        // the ray test.
        if (x < _minX || x > _maxX || y < _minY || y > _maxY)
            return false;
        var inside = false;
        var n = _points.Length;
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            var (ix, iy) = (_points[i].X, _points[i].Y);
            var (jx, jy) = (_points[j].X, _points[j].Y);
            // An edge counts when it straddles the horizontal line through y, with > making each
            // vertex count on one side only, and the crossing lies right of x; the straddle test
            // guarantees jy differs from iy, so the division is safe.
            if ((iy > y) != (jy > y) && x < (jx - ix) * (y - iy) / (jy - iy) + ix)
                inside = !inside;
        }
        return inside;
    }

    /// <summary>
    /// Bölgenin <paramref name="x"/> konumundaki düşey kesit aralıkları (alt, üst).
    /// </summary>
    public List<(double FloorY, double CeilY)> VerticalSpansAt(double x)
    {
        EnsureCache();
        var ys = new List<double>();
        var n = _points.Length;
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            var (ax, ay) = (_points[j].X, _points[j].Y);
            var (bx, by) = (_points[i].X, _points[i].Y);
            // Vertical edges add no single crossing and are skipped.
            if (Math.Abs(bx - ax) < 1e-12)
                continue;
            var mx = Math.Min(ax, bx);
            var bm = Math.Max(ax, bx);
            // Each edge covers the half-open range from its smaller x to its larger x, so a vertex
            // shared by two edges is counted once; for a square from x 0 to 4, a cut at exactly x
            // = 4 returns no spans.
            if (x < mx - 1e-12 || x >= bm - 1e-12)
                continue;
            // Linear interpolation of the edge's y at x.
            ys.Add(ay + (x - ax) / (bx - ax) * (by - ay));
        }
        ys.Sort();
        var ret = new List<(double FloorY, double CeilY)>();
        // Sorted crossings are paired first with second, third with fourth, as floor and ceiling;
        // a leftover odd crossing is dropped, as are spans thinner than 1e-9.
        for (var k = 0; k + 1 < ys.Count; k += 2)
            if (ys[k + 1] - ys[k] > 1e-9)
                ret.Add((ys[k], ys[k + 1]));
        return ret;
    }

    public Polyline ToBoundaryPolyline()
    {
        EnsureCache();
        return new Polyline(_points);
    }

    private void EnsureCache()
    {
        // The cache is kept only while the graph version matches and points exist, so an empty
        // cycle rebuilds on every call.
        if (_cachedVersion == _g.Version && _points.Length > 0)
            return;
        _points = new Pt[_cycle.Length];
        for (var i = 0; i < _cycle.Length; i++)
            _points[i] = _g.Nodes[_cycle[i]];

        // Shoelace sums: for the square (0,0), (2,0), (2,2), (0,2) the cross terms total 8, giving
        // a signed area of 4 and a centroid of (24 / 24, 24 / 24) = (1, 1).
        double sa = 0, cx = 0, cy = 0, minx = double.MaxValue, miny = double.MaxValue, maxx = double.MinValue, maxy = double.MinValue;
        var n = _points.Length;
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            var cross = _points[j].X * _points[i].Y - _points[i].X * _points[j].Y;
            sa += cross;
            cx += (_points[j].X + _points[i].X) * cross;
            cy += (_points[j].Y + _points[i].Y) * cross;
            minx = Math.Min(minx, _points[i].X);
            maxx = Math.Max(maxx, _points[i].X);
            miny = Math.Min(miny, _points[i].Y);
            maxy = Math.Max(maxy, _points[i].Y);
        }
        // The sign follows the winding: counterclockwise cycles give a positive area in y-up
        // coordinates.
        _signedArea = sa / 2;
        // Collinear or repeated points give almost no area, which would blow up the centroid
        // division, so the vertex average is used; with no points at all n is 0 and the centroid
        // becomes NaN.
        if (Math.Abs(_signedArea) < 1e-15)
        {
            // Alan yok: düğümlerin aritmetik ortalaması.
            double ax = 0, ay = 0;
            foreach (var p in _points)
            {
                ax += p.X;
                ay += p.Y;
            }
            _cx = ax / n;
            _cy = ay / n;
        }
        else
        {
            _cx = cx / (6 * _signedArea);
            _cy = cy / (6 * _signedArea);
        }

        _minX = minx;
        _minY = miny;
        _maxX = maxx;
        _maxY = maxy;
        // The version is recorded last, after all cached values are set.
        _cachedVersion = _g.Version;
    }
}
