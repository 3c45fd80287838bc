/*
 * Answers the ISoilProfile queries from a graph of closed regions and a material list: the
 * material at a point, vertical material bands, interface levels and lines, boundary segments and
 * validation. A region counts as soil only when its kind carries material, its material index is
 * inside the list and it has at least three points. Rigid blocks also shape the ground but carry
 * no material. The ground surface is never derived inside an instance: the static
 * DeriveGroundSurface builds it and SetGroundSurface or CloneWith stores it, and Validate fails
 * until that is done. Structure bases and the strip loads built from them are cached per graph
 * version.
 */
namespace Renvefen.Core;

/// <summary>
/// Çizilen kapalı bölgelerden (<see cref="GeometryGraph"/>) kurulan profil: her zemin bölgesi
/// kendi malzemesini taşır; rijit bloklar geçilemez, yapı bölgeleri yüklerini temas ettikleri
/// zemine şerit yük olarak aktarır.
/// </summary>
public sealed class RegionProfile : ISoilProfile
{
    private readonly IReadOnlyList<SoilLayer> _materials;
    private Polyline? _ground;
    /// <summary>
    /// Starts at −1 so that the first YapiTabanlari call rebuilds the cache, unless the graph
    /// version itself is −1.
    /// </summary>
    private int _tabanSurumu = -1;
    private List<YapiTabani> _tabanlar = new List<YapiTabani>();

    public RegionProfile(GeometryGraph graph, IReadOnlyList<SoilLayer> materials)
    {
        Graph = graph;
        _materials = materials;
    }

    public GeometryGraph Graph { get; }

    public IReadOnlyList<SoilLayer> Materials => _materials;

    /// <summary>Zemin yüzeyi (modelin <see cref="SlopeModel.GroundSurface"/>'i).</summary>
    public Polyline? GroundSurface => _ground;

    public void SetGroundSurface(Polyline ground) => _ground = ground;

    /// <summary>Aynı bölge grafını kopya modelin malzemelerine ve zemin yüzeyine bağlar.</summary>
    public RegionProfile CloneWith(SlopeModel model)
    {
        // The copy shares the same graph instance but not the cached structure bases; it rebuilds
        // them on its first request.
        var copy = new RegionProfile(Graph, model.Layers);
        copy._ground = model.GroundSurface;
        return copy;
    }

    /// <summary>Malzeme taşıyan bölge türleri.</summary>
    public static bool IsSoilKind(RegionKind kind) =>
        kind is RegionKind.Soil or RegionKind.Material or RegionKind.GroundMaterial or RegionKind.Zemin or RegionKind.Dolgu;

    /// <summary>
    /// All three conditions must hold, so a soil-kind region with an unassigned or stale material
    /// index is invisible to every soil query.
    /// </summary>
    private bool IsSoil(Region r) =>
        IsSoilKind(r.Kind)
        && r.MaterialIndex >= 0 && r.MaterialIndex < _materials.Count && r.Points.Count >= 3;

    /// <summary>
    /// Unlike IsSoil, this needs no material, so rigid blocks and unassigned soil regions still
    /// form the ground surface.
    /// </summary>
    private static bool FormsGround(Region r) =>
        r.Points.Count >= 3 && (IsSoilKind(r.Kind) || r.Kind == RegionKind.RigidBlock);

    public IReadOnlyList<Region> ImpenetrableBlocks =>
        Graph.Regions.Where(r => r.Kind == RegionKind.RigidBlock && r.Points.Count >= 3).ToList();

    public IReadOnlyList<Region> SupportedStructures =>
        Graph.Regions.Where(r => r.Kind == RegionKind.Structure && r.Points.Count >= 3).ToList();

    /// <summary>Bölge profilinde geçilemez sınır bölgelerle (rijit blok) verilir.</summary>
    public Polyline? ImpenetrableBoundary => null;

    /// <summary>
    /// When soil regions nest, the smallest one containing the point wins. A point inside a 20 m²
    /// lens that sits in a 500 m² layer returns the lens material; −1 means no soil region contains
    /// the point.
    /// </summary>
    public int MaterialAt(double x, double y)
    {
        Region? best = null;
        foreach (var r in Graph.Regions)
        {
            // The innermost soil region containing the point wins, as in GeometryGraph.RegionAt.
            if (IsSoil(r) && r.Contains(x, y) && (best == null || r.Area < best.Area))
                best = r;
        }
        return best?.MaterialIndex ?? -1;
    }

    /// <summary>
    /// Each vertical span of each soil region is clipped to the range from yBase to yTop, and
    /// zero-thickness pieces are dropped. Overlapping regions each add their own band, and the list
    /// is cleared first, so an empty range returns an empty list.
    /// </summary>
    public void ColumnBands(double x, double yBase, double yTop, List<ColumnBand> into)
    {
        into.Clear();
        if (yTop <= yBase) return;
        foreach (var r in Graph.Regions)
        {
            if (!IsSoil(r) || x < r.MinX || x > r.MaxX) continue;
            foreach (var (low, high) in r.VerticalSpansAt(x))
            {
                double lo = Math.Max(low, yBase), hi = Math.Min(high, yTop);
                if (hi - lo > 0) into.Add(new ColumnBand(r.MaterialIndex, lo, hi));
            }
        }
        // Top down, like the stacked profile.
        into.Sort((a, b) => b.YHigh.CompareTo(a.YHigh));
    }

    public IReadOnlyList<double> MaterialInterfaceLevelsAt(double x)
    {
        var bands = new List<ColumnBand>();
        // A quarter of the double range is wide enough to be unbounded, while keeping the band
        // arithmetic finite; with the full range, hi − lo would overflow to infinity.
        ColumnBands(x, double.MinValue / 4, double.MaxValue / 4, bands);
        var levels = new List<double>();
        // Bands are ordered from the top down. Sand from 10 to 4 over clay from 4 to −5 gives the
        // level 4. A gap between bands, or the same material on both sides, gives no level.
        for (int i = 0; i + 1 < bands.Count; i++)
        {
            // A level counts where two touching bands change material.
            if (bands[i].MaterialIndex != bands[i + 1].MaterialIndex && Math.Abs(bands[i].YLow - bands[i + 1].YHigh) < 1e-6)
                levels.Add(bands[i].YLow);
        }
        return levels;
    }

    public IReadOnlyList<Polyline> MaterialInterfaces()
    {
        var result = new List<Polyline>();
        foreach (var r in Graph.Regions)
        {
            if (!IsSoil(r)) continue;
            // The upper edge of a soil region is an interface where it lies below the ground
            // surface and another soil region of a different material sits on it.
            var xs = r.Points.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
            var pts = new List<Pt>();
            bool buried = false;
            foreach (double px in xs)
            {
                // The x is clamped just inside the region, so spans are never taken exactly at its
                // extreme vertices.
                double xi = Math.Min(Math.Max(px, r.MinX + 1e-7), r.MaxX - 1e-7);
                var spans = r.VerticalSpansAt(xi);
                if (spans.Count == 0) continue;
                double top = spans.Max(s => s.Item2);
                pts.Add(new Pt(px, top));
                // Probes 1e-4 above the top edge. If any single vertex has a different soil above
                // it, the whole top line of the region is returned as an interface, not only the
                // covered part.
                int above = MaterialAt(xi, top + 1e-4);
                if (above >= 0 && above != r.MaterialIndex) buried = true;
            }
            if (buried && pts.Count >= 2)
                result.Add(new Polyline(pts));
        }
        return result;
    }

    /// <summary>
    /// The modulo closes each polygon by pairing the last point with the first. Every kind except
    /// Ignored contributes edges, structures included.
    /// </summary>
    public IEnumerable<(Pt A, Pt B)> BoundarySegments()
    {
        foreach (var region in Graph.Regions)
        {
            if (region.Kind == RegionKind.Ignored) continue;
            var points = region.Points;
            for (var i = 0; i < points.Count; i++)
                yield return (points[i], points[(i + 1) % points.Count]);
        }
    }

    /// <summary>
    /// The checks run in order and stop at the first failure: no regions, then no soil region with
    /// a valid material, then a missing ground surface or one with fewer than two points.
    /// </summary>
    public bool Validate(out string reason)
    {
        if (Graph.Regions.Count == 0)
        {
            reason = Diagnostics.Pick("Kesitte kapalı bölge yok.", "The section has no closed region.");
            return false;
        }
        if (!Graph.Regions.Any(IsSoil))
        {
            reason = Diagnostics.Pick("Hiçbir zemin bölgesine malzeme atanmamış.", "No soil region has a material assigned.");
            return false;
        }
        if (_ground == null || _ground.Count < 2)
        {
            reason = Diagnostics.Pick("Zemin yüzeyi kurulamadı.", "The ground surface could not be built.");
            return false;
        }
        reason = string.Empty;
        return true;
    }

    /// <summary>Yapı grupları ve zemine temas dilimleri (graf sürümüne göre önbellekli).</summary>
    public IReadOnlyList<YapiTabani> YapiTabanlari()
    {
        // The bases are rebuilt only when the graph version has changed since the last call;
        // otherwise the same list instance is returned.
        if (_tabanSurumu != Graph.Version)
        {
            _tabanlar = YapiTabanCozumu.Cikar(Graph);
            _tabanSurumu = Graph.Version;
        }
        return _tabanlar;
    }

    /// <summary>Yapı yüklerinin zemine aktarılan şerit yükleri.</summary>
    public List<Surcharge> BuildSurcharges() => YapiTabanCozumu.Seritler(YapiTabanlari());

    /// <summary>
    /// Passes the language picker through, so the warnings come out in the active language.
    /// </summary>
    public List<string> YapiYukuUyarilari() => YapiTabanCozumu.Uyarilar(YapiTabanlari(), Diagnostics.Pick);

    /// <summary>
    /// Zemin oluşturan bölgelerin (zemin, malzeme, rijit blok) üst zarfı. Düşey yüzlerde iki nokta
    /// 1e-4 m arayla konur. Bölge yoksa null.
    /// </summary>
    public static Polyline? DeriveGroundSurface(GeometryGraph graph)
    {
        var regions = graph.Regions.Where(FormsGround).ToList();
        if (regions.Count == 0) return null;
        // Gives the highest span top among the ground regions whose x range covers x, within
        // 1e-12, or NaN if none covers it.
        double TopAt(double x)
        {
            double top = double.NaN;
            foreach (var r in regions)
            {
                if (x < r.MinX - 1e-12 || x > r.MaxX + 1e-12) continue;
                foreach (var (_, high) in r.VerticalSpansAt(x))
                    if (double.IsNaN(top) || high > top) top = high;
            }
            return top;
        }
        double minX = regions.Min(r => r.MinX), maxX = regions.Max(r => r.MaxX);
        // The surface is sampled at every distinct vertex x of every ground region.
        var xs = regions.SelectMany(r => r.Points).Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        const double d = 1e-4;
        var pts = new List<Pt>();
        foreach (double x in xs)
        {
            // Probes just left and right of x. If the two tops differ by more than 1e-3, a
            // vertical face is drawn as two points: with ground at 5 left of x = 10 and 8 right of
            // it, the points are (9.9999, 5) and (10.0001, 8). Probes outside the overall range
            // are NaN, so the outer ends never split.
            double left = x - d <= minX ? double.NaN : TopAt(x - d);
            double right = x + d >= maxX ? double.NaN : TopAt(x + d);
            if (!double.IsNaN(left) && !double.IsNaN(right) && Math.Abs(left - right) > 1e-3)
            {
                pts.Add(new Pt(x - d, left));
                pts.Add(new Pt(x + d, right));
                continue;
            }
            // Otherwise the surface is sampled at x, kept just inside the range. If no region
            // covers x, as in a gap between regions, the side value is used, and the point is
            // dropped when both are NaN.
            double y = TopAt(Math.Min(Math.Max(x, minX + 1e-9), maxX - 1e-9));
            if (double.IsNaN(y)) y = !double.IsNaN(left) ? left : right;
            if (!double.IsNaN(y)) pts.Add(new Pt(x, y));
        }
        return pts.Count >= 2 ? new Polyline(pts) : null;
    }
}
