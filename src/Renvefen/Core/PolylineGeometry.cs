using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>2B nokta.</summary>
public readonly struct Pt
{
    public double X { get; }
    public double Y { get; }
    public Pt(double x, double y) { X = x; Y = y; }
    public override string ToString() => $"({X:0.0}, {Y:0.0})";
}

/// <summary>
/// 2B nokta dizisi (soldan sağa): her tabaka sınırı böyle temsil edilir.
/// Aynı x'te yalnızca bir nokta tutulur.
/// </summary>
public sealed class Polyline
{
    /// <summary>
    /// Kept sorted by X, with no two points closer than 1e-9 in X. Every mutator except Clear
    /// re-normalizes.
    /// </summary>
    private readonly List<Pt> _pts = new();

    public Polyline()
    { }

    public Polyline(IEnumerable<Pt> points)
    {
        foreach (var p in points) _pts.Add(p);
        Normalize();
    }

    public IReadOnlyList<Pt> Points => _pts;
    public int Count => _pts.Count;
    public double MinX => _pts.Count == 0 ? 0 : _pts[0].X;
    public double MaxX => _pts.Count == 0 ? 0 : _pts[^1].X;

    public void Add(double x, double y)
    {
        _pts.Add(new Pt(x, y));
        // Re-sorts the whole list on each call. An x within 1e-9 of an existing point adds no
        // vertex, and since List.Sort is not stable, either of the two points may remain.
        Normalize();
    }

    public void Clear() => _pts.Clear();

    /// <summary>Noktaları x'e göre sıralar; aynı x'teki tekrarları atar.</summary>
    public void Normalize()
    {
        _pts.Sort((a, b) => a.X.CompareTo(b.X));
        // Walks backwards so that RemoveAt does not shift entries still to be checked. Each point
        // is compared with its sorted predecessor, so a run of close points collapses to its first
        // point.
        for (int i = _pts.Count - 1; i > 0; i--)
            if (System.Math.Abs(_pts[i].X - _pts[i - 1].X) < 1e-9) _pts.RemoveAt(i);
    }

    /// <summary>
    /// x'teki hat yüksekliği. Aralığın dışı ilk/son noktaya sabitlenir; boş hatta <see cref="double.NaN"/>.
    /// </summary>
    public double YAt(double x)
    {
        if (_pts.Count == 0) return double.NaN;
        // Outside the range the line is extended flat.
        if (_pts.Count == 1 || x <= _pts[0].X) return _pts[0].Y;
        if (x >= _pts[^1].X) return _pts[^1].Y;

        int lo = 0, hi = _pts.Count - 1;
        // Invariant: X[lo] <= x < X[hi], ending with adjacent points. With (0,10) and (10,20),
        // YAt(2.5) is 12.5.
        while (hi - lo > 1)
        {
            int mid = (lo + hi) / 2;
            if (_pts[mid].X <= x) lo = mid; else hi = mid;
        }

        var a = _pts[lo];
        var b = _pts[hi];
        double dx = b.X - a.X;
        if (dx < 1e-12) return a.Y;
        return a.Y + (x - a.X) / dx * (b.Y - a.Y);
    }

    /// <summary>
    /// [x0, x1] aralığının uçları ve aralığın içindeki kırılma noktalarının x'leri.
    /// Dilimleme bu değerlere hizalanır.
    /// </summary>
    public IEnumerable<double> BreakXsBetween(double x0, double x1)
    {
        // The two ends come first and the interior breaks follow in ascending order, so the
        // sequence as a whole is not sorted. Breaks exactly at x0 or x1 are not repeated.
        yield return x0;
        yield return x1;
        foreach (var p in _pts)
            if (p.X > x0 && p.X < x1) yield return p.X;
    }

    /// <summary>
    /// [x0, x1] aralığında bu hat ile diğerinin kesiştiği x'ler (aralık uçları dahil, sıralı).
    /// </summary>
    public IEnumerable<double> IntersectionXs(Polyline other, double x0, double x1)
    {
        double DifferenceAt(double x) => YAt(x) - other.YAt(x);
        var xs = new SortedSet<double> { x0, x1 };

        foreach (var p in _pts)
            if (p.X > x0 && p.X < x1 && System.Math.Abs(p.Y - other.YAt(p.X)) < 1e-12)
                xs.Add(p.X);
        foreach (var p in other._pts)
            if (p.X > x0 && p.X < x1 && System.Math.Abs(p.Y - YAt(p.X)) < 1e-12)
                xs.Add(p.X);

        // Loops over a copy because roots are added to xs inside the loop, and a SortedSet cannot
        // be changed while it is being enumerated.
        var ordered = xs.ToList();
        for (int i = 0; i < ordered.Count - 1; i++)
        {
            double a = ordered[i], b = ordered[i + 1];
            double ya = DifferenceAt(a), yb = DifferenceAt(b);
            if ((ya > 0) == (yb > 0)) continue;
            // İşaret değişimi: kökü ikiye bölme ile bul
            double lo = a, hi = b;
            double ylo = ya;
            // Stops once the bracket is under 1e-6 wide. A 100 m interval needs about 27 halvings,
            // well within 200.
            for (int it = 0; it < 200; it++)
            {
                double mid = 0.5 * (lo + hi);
                double ym = DifferenceAt(mid);
                if ((ym > 0) == (ylo > 0)) { lo = mid; ylo = ym; }
                else hi = mid;
                if (hi - lo < 1e-6) break;
            }
            xs.Add(0.5 * (lo + hi));
        }
        // Sorted and distinct, and always contains x0 and x1.
        return xs;
    }

    /// <summary>
    /// Goes through the constructor, so the copy is re-normalized and independent of this list.
    /// </summary>
    public Polyline Clone() => new(_pts);
}
