using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Bölge tabanlı profilin düğüm/kenar grafiği ve bu graftan oluşan bölgeler.
/// </summary>
public sealed partial class GeometryGraph
{
    private readonly List<Pt> _nodes;
    private readonly List<(int, int)> _edges;
    private readonly List<Region> _regions = new();

    /// <summary>Bölgenin alanından, içinde kalan daha küçük bölgelerin alanları düşülür.</summary>
    public double NetAreaOf(Region region)
    {
        // Only strictly smaller regions are subtracted, so a region of equal area is never
        // deducted. Only smaller regions whose interior point lies inside and that sit in no
        // intermediate region are removed, since deeper ones lie within a child's area. The
        // result is clamped at zero.
        double area = region.Area;
        foreach (var other in _regions)
        {
            if (ReferenceEquals(other, region) || other.Area >= region.Area - 1e-9) continue;
            var p = other.InteriorPoint();
            if (!region.Contains(p.X, p.Y)) continue;
            bool nested = false;
            foreach (var mid in _regions)
            {
                if (ReferenceEquals(mid, region) || ReferenceEquals(mid, other)) continue;
                if (mid.Area >= region.Area - 1e-9 || mid.Area <= other.Area + 1e-9) continue;
                var m = mid.InteriorPoint();
                if (region.Contains(m.X, m.Y) && mid.Contains(p.X, p.Y)) { nested = true; break; }
            }
            if (!nested) area -= other.Area;
        }
        return Math.Max(area, 0);
    }

    internal GeometryGraph(List<Pt> nodes, List<(int, int)> edges)
    {
        // The lists are stored as given, not copied, so the caller's later changes show through
        // Nodes and Edges.
        _nodes = nodes;
        _edges = edges;
    }

    /// <summary>Bir düğüm her taşındığında artar.</summary>
    public int Version { get; private set; }

    public IReadOnlyList<Pt> Nodes => _nodes;
    public IReadOnlyList<(int, int)> Edges => _edges;
    public IReadOnlyList<Region> Regions => _regions;
    public Region? OuterBoundary { get; internal set; }

    /// <summary>Aynı geometride bir bölge yoksa bölgeyi ekler.</summary>
    internal void AddRegion(Region region)
    {
        // A linear scan over all regions on every add.
        foreach (var existing in _regions)
            if (SameRegion(existing, region)) return;
        _regions.Add(region);
    }

    /// <summary>
    /// Matches on point count, area within tolerance, and every point of first having some point of
    /// second within tolerance in both X and Y. Vertex order does not matter.
    /// </summary>
    private static bool SameRegion(Region first, Region second, double tolerance = 1e-6)
    {
        if (first.Points.Count != second.Points.Count || Math.Abs(first.Area - second.Area) > tolerance)
            return false;
        foreach (var p in first.Points)
        {
            bool found = false;
            foreach (var q in second.Points)
            {
                if (Math.Abs(p.X - q.X) <= tolerance && Math.Abs(p.Y - q.Y) <= tolerance)
                {
                    found = true;
                    break;
                }
            }
            if (!found) return false;
        }
        return true;
    }

    public void MoveNode(int index, double x, double y)
    {
        // An out-of-range index is ignored and does not bump Version. A move to the same position
        // still bumps it.
        if (index < 0 || index >= _nodes.Count) return;
        _nodes[index] = new Pt(x, y);
        Version++;
    }

    public void OffsetNode(int index, double dx, double dy)
    {
        // Checked here as well, because _nodes[index] is read before MoveNode runs.
        if (index < 0 || index >= _nodes.Count) return;
        MoveNode(index, _nodes[index].X + dx, _nodes[index].Y + dy);
    }

    /// <summary>Tolerans içinde (x, y)'ye en yakın düğümün indisi; yoksa -1.</summary>
    public int FindNode(double x, double y, double tolerance)
    {
        int best = -1;
        double bestD2 = tolerance * tolerance;
        for (int i = 0; i < _nodes.Count; i++)
        {
            double dx = _nodes[i].X - x;
            double dy = _nodes[i].Y - y;
            double d2 = dx * dx + dy * dy;
            // The bound is inclusive and ties go to the later index. With tolerance 0.5, a node
            // exactly 0.5 away still matches.
            if (d2 <= bestD2)
            {
                bestD2 = d2;
                best = i;
            }
        }
        return best;
    }

    /// <summary>Bölge ile düşey olarak hizalı komşularının tamamı (bölgenin kendisi dahil).</summary>
    public List<Region> CollectAlignedStack(Region region)
    {
        // A breadth-first walk from the region. The list holds each region once, with the starting
        // region first, and Contains is a linear search.
        var stack = new List<Region> { region };
        var queue = new Queue<Region>();
        queue.Enqueue(region);
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            foreach (var neighbour in regionsTouching(current))
            {
                if (!stack.Contains(neighbour))
                {
                    stack.Add(neighbour);
                    queue.Enqueue(neighbour);
                }
            }
        }
        return stack;
    }

    /// <summary>Noktayı içeren en küçük bölge; yoksa null.</summary>
    public Region? RegionAt(double x, double y)
    {
        Region? best = null;
        foreach (var r in _regions)
        {
            // The smallest area wins, so the innermost of nested regions is returned. On equal
            // area the first one found stays.
            if (r.Contains(x, y) && (best == null || r.Area < best.Area))
                best = r;
        }
        return best;
    }

    /// <summary>
    /// Önceki bölgelerin tür/malzeme/yük atamalarını yeni bölgelere taşır: önce iç noktayı
    /// içeren bölgeye, olmazsa alanı ve konumu en yakın zemin bölgesine.
    /// </summary>
    public void TransferAssignmentsFrom(IReadOnlyList<Region> previous)
    {
        var unmatched = new List<Region>();
        foreach (var old in previous)
        {
            // Only assigned regions are carried over.
            if (old.Kind == RegionKind.None) continue;
            var p = old.InteriorPoint();
            var target = RegionAt(p.X, p.Y);
            // A target must still be unassigned. Since CopyAssignment sets an assigned kind, each
            // new region receives at most one assignment: the first one that claims it.
            if (target != null && target.Kind == RegionKind.None)
                CopyAssignment(old, target);
            else
                unmatched.Add(old);
        }

        foreach (var old in unmatched)
        {
            Region? best = null;
            double bestScore = double.MaxValue;
            foreach (var candidate in _regions)
            {
                if (candidate.Kind != RegionKind.None) continue;
                // Relative area difference; regions differing by more than 35% are ruled out.
                // Example: old area 100 and candidate area 120 give 0.2. Interior points 3 apart
                // with an old size of 10 add 0.3, for a score of 0.5.
                double areaDiff = Math.Abs(candidate.Area - old.Area) / Math.Max(old.Area, 1e-9);
                if (areaDiff > 0.35) continue;
                var a = old.InteriorPoint();
                var b = candidate.InteriorPoint();
                double dist = Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
                double size = Math.Max(old.MaxX - old.MinX, old.MaxY - old.MinY);
                // Candidates farther away than the old region's larger bounding extent are ruled
                // out. An old region with no candidate passes nothing on.
                if (dist > size) continue;
                double score = areaDiff + dist / Math.Max(size, 1e-9);
                if (score < bestScore)
                {
                    bestScore = score;
                    best = candidate;
                }
            }
            if (best != null) CopyAssignment(old, best);
        }
    }

    private static void CopyAssignment(Region from, Region to)
    {
        // Only kind, material and surcharge are copied. Labels and geometry stay with the new
        // region.
        to.Kind = from.Kind;
        to.MaterialIndex = from.MaterialIndex;
        to.SurchargePressure = from.SurchargePressure;
    }
}
