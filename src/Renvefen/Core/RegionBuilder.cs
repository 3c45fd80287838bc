namespace Renvefen.Core;

/// <summary>
/// Polilinye segmentlerinden `GeometryGraph` ve kapalı bölgeleri kurar:
///  1. Segmentleri kesişim ve T-birleşim noktalarında böl (node'la).
///  2. Yakın uç noktaları aynı düğüme kaynaklaştır (snap).
///  3. Açık uçları (dangle) ve yakın-ama-bağlanmamış uçları (gap) raporla.
///  4. İstenirse sarkan kenarları buda.
///  5. Kenarları iki yönlü ele alıp planar çevrimleri (cycle) çıkart; en büyük
///     alanlı çevrim dış sınır, kalanlar bölge olarak döndürülür.
/// </summary>
public static class RegionBuilder
{
    /// <summary>
    /// `input`'taki segmentler, tüm girdideki uç/kesişim noktalarında grafa bölünür.
    /// `options.SnapTolerance`, grafa eklenmeden önce yakın uçları tek düğüme
    /// kaynaklaştırmak için kullanılır.
    /// </summary>
    public static RegionBuildResult Build(IEnumerable<DxfSegment> input, RegionBuildOptions? options = null)
    {
        options ??= new RegionBuildOptions();
        var messages = new List<string>();

        // DxfSegment → (x1,y1,x2,y2)
        var segs = new List<(double x1, double y1, double x2, double y2)>();
        foreach (var s in input)
            segs.Add((s.X1, s.Y1, s.X2, s.Y2));

        // Fewer than three segments cannot enclose an area, so the build stops before any
        // splitting.
        if (segs.Count < 3)
        {
            messages.Add(Ceviri.C("RegionBuildResult_Too_few_segments"));
            return new RegionBuildResult { Success = false, Messages = messages };
        }

        // Node'lama: her segmenti diğer segmentlerle kesiştiği noktalarda böl.
        double tol = options.SnapTolerance;
        // Splitting runs before snapping, so crossing and T-junction points become segment
        // endpoints that Node can weld to nearby endpoints.
        var nodedSegs = SplitAtIntersections(segs, tol);

        // Kaynaklaştırma için düğüm havuzu ve koordinat → düğüm id sözlüğü.
        var bld = new PointSnapBuilder(tol);
        var edgeSet = new HashSet<(int, int)>();
        var edges = new List<(int a, int b)>();
        foreach (var (x1, y1, x2, y2) in nodedSegs)
        {
            int a = bld.Node(x1, y1);
            int b = bld.Node(x2, y2);
            if (a == b) continue; // kaynaklaştırma sonrası sıfır uzunluk
            // Normalising to (min, max) makes a→b and b→a one key, so a segment drawn twice in
            // either direction gives one edge; the first orientation seen is kept.
            var key = a < b ? (a, b) : (b, a);
            if (edgeSet.Add(key)) edges.Add((a, b)); // yinelenen kenar yok
        }
        if (edges.Count < 3)
        {
            messages.Add(Ceviri.C("RegionBuildResult_No_boundary_after_nodes"));
            return new RegionBuildResult { Success = false, Messages = messages };
        }

        var deg = new int[bld.Count];
        foreach (var (a, b) in edges) { deg[a]++; deg[b]++; }

        // Açık uçlar (dangle): derecesi 1.
        var open = new List<Pt>();
        for (int i = 0; i < bld.Count; i++)
            if (deg[i] == 1) open.Add(new Pt(bld.Xs[i], bld.Ys[i]));

        // Boşluklar (gap): birbirine rapor toleransından yakın açık uç çiftleri.
        var gaps = new List<(Pt A, Pt B, double Dist)>();
        // Every pair of open ends is compared, so cost grows with the square of their count. Only
        // ends that Node left unwelded reach this test.
        for (int i = 0; i < open.Count; i++)
            for (int j = i + 1; j < open.Count; j++)
            {
                double d = Math.Sqrt((open[i].X - open[j].X) * (open[i].X - open[j].X)
                                   + (open[i].Y - open[j].Y) * (open[i].Y - open[j].Y));
                if (d <= options.GapReportTolerance)
                    gaps.Add((open[i], open[j], d));
            }
        foreach (var (a, b, d) in gaps)
            messages.Add(Ceviri.C("RegionBuildResult_Gap", a.X, a.Y, b.X, b.Y, d));

        // Sarkan kenarları (bir ucu derece 1 veya daha az) kalmayana dek buda.
        int removedDangleCount = 0;
        if (options.RemoveDangles)
        {
            // A removal can drop a neighbour to degree 1 after that neighbour's edge was already
            // passed. Passes therefore repeat until one removes nothing.
            bool anyRemoved = true;
            while (anyRemoved)
            {
                anyRemoved = false;
                // Walking backwards keeps RemoveAt from shifting edges not yet visited.
                for (int i = edges.Count - 1; i >= 0; i--)
                {
                    int a = edges[i].a, b = edges[i].b;
                    if (deg[a] > 1 && deg[b] > 1) continue; // dangle değil
                    deg[a]--; deg[b]--;
                    edges.RemoveAt(i);
                    removedDangleCount++;
                    anyRemoved = true;
                }
            }
        }

        // Pruning can remove every edge of an open chain. The failure result still carries the
        // open ends and gaps, which were gathered before pruning.
        if (edges.Count < 3)
        {
            messages.Add(Ceviri.C("RegionBuildResult_No_surface_cycle"));
            return new RegionBuildResult
            {
                Success = false, OpenEnds = open, Gaps = gaps,
                InputSegmentCount = segs.Count, NodedSegmentCount = nodedSegs.Count,
                RemovedDangleCount = removedDangleCount, Messages = messages,
            };
        }

        // Nodlanmış + snap'li kenar listesinden grafı kur.
        var nodesPoints = new List<Pt>(bld.Count);
        // Every welded node is kept, including nodes left without edges after pruning, so the node
        // ids in edges stay valid.
        for (int i = 0; i < bld.Count; i++) nodesPoints.Add(new Pt(bld.Xs[i], bld.Ys[i]));
        var graph = new GeometryGraph(nodesPoints, edges);

        // Alan çevrimleri; en küçük alanın altındakiler atılır.
        var regions = ComputeRegions(bld, edges, graph, options.MinimumArea);
        if (regions.Count == 0)
        {
            messages.Add(Ceviri.C("RegionBuildResult_No_closed_region"));
            return new RegionBuildResult
            {
                Success = false, OpenEnds = open, Gaps = gaps,
                InputSegmentCount = segs.Count, NodedSegmentCount = nodedSegs.Count,
                RemovedDangleCount = removedDangleCount, Messages = messages,
            };
        }

        // En büyük alanlı çevrim dış sınır kabul edilir; kalan çevrimler
        // bulundukları sırayla "1", "2"... etiketiyle bölge olarak eklenir.
        var orderedRegions = regions.OrderByDescending(a => a.Area).ToList();
        // The cycle with the largest Area becomes the outer boundary. On a tie, OrderByDescending
        // is stable, so the earliest-found cycle wins.
        Region? outer = orderedRegions.First();

        // Returned regions keep discovery order, not area order, and the labels "1", "2"... follow
        // that order.
        var returnedRegions = regions
            .Where(a => !ReferenceEquals(a, outer))
            .ToList();

        graph.OuterBoundary = outer;
        for (int i = 0; i < returnedRegions.Count; i++)
        {
            returnedRegions[i].Label = (i + 1).ToString();
            graph.AddRegion(returnedRegions[i]);
        }

        messages.Add(Ceviri.C("RegionBuildResult_Summary", segs.Count, nodedSegs.Count, edges.Count, removedDangleCount, returnedRegions.Count));

        return new RegionBuildResult
        {
            Success = true,
            Graph = graph,
            Regions = returnedRegions,
            OuterBoundary = outer,
            OpenEnds = open,
            Gaps = gaps,
            InputSegmentCount = segs.Count,
            NodedSegmentCount = nodedSegs.Count,
            RemovedDangleCount = removedDangleCount,
            Messages = messages,
        };
    }

    /// <summary>
    /// Segment çiftleri arasındaki kesişimlerde ve başka segmentlerin uçlarının
    /// iç noktaya düştüğü T-birleşimlerde segmentleri böler; çok kısa ara
    /// bölümler (sıfır uzunluklu) atlanır.
    /// </summary>
    private static List<(double x1, double y1, double x2, double y2)> SplitAtIntersections(
        List<(double x1, double y1, double x2, double y2)> segs, double tol)
    {
        // Her segment için kesim parametreleri (0..1).
        var cuts = new List<List<double>>();
        for (int i = 0; i < segs.Count; i++)
            cuts.Add(new List<double> { 0.0, 1.0 });

        for (int i = 0; i < segs.Count; i++)
            for (int j = i + 1; j < segs.Count; j++)
            {
                if (!SegmentSegment(segs[i], segs[j], tol, out double ti, out double tj))
                    continue;
                cuts[i].Add(ti);
                cuts[j].Add(tj);
            }

        // T-birleşimler: başka bir segmentin ucu bu segmentin iç kısmına düşüyorsa orada da böl.
        for (int i = 0; i < segs.Count; i++)
            for (int j = 0; j < segs.Count; j++)
            {
                if (i == j) continue;
                var (ox1, oy1, ox2, oy2) = segs[j];
                // Both endpoints of the other segment are tested. The cut lies on segment i, and
                // it can be up to tol away from that endpoint.
                foreach (var (px, py) in new[] { (ox1, oy1), (ox2, oy2) })
                {
                    if (PointOnSegmentSlightly(segs[i], px, py, tol, out double t))
                        cuts[i].Add(t);
                }
            }

        var result = new List<(double x1, double y1, double x2, double y2)>();
        for (int i = 0; i < segs.Count; i++)
        {
            var pars = cuts[i].OrderBy(v => v).ToList();
            var (x1, y1, x2, y2) = segs[i];
            for (int k = 0; k < pars.Count - 1; k++)
            {
                // A point found both as a crossing and as a T-junction gives near-equal
                // parameters. Gaps under 1e-9 are skipped so that no zero-length piece is emitted.
                if (pars[k + 1] - pars[k] < 1e-9)
                    continue;
                result.Add((
                    x1 + pars[k] * (x2 - x1), y1 + pars[k] * (y2 - y1),
                    x1 + pars[k + 1] * (x2 - x1), y1 + pars[k + 1] * (y2 - y1)));
            }
        }
        return result;
    }

    /// <summary>
    /// Noktanın segmentin iç kısmına (uçlar hariç) `eps` mesafesinden yakın
    /// olup olmadığına bakar; `t` izdüşümün segment parametresidir.
    /// </summary>
    private static bool PointOnSegmentSlightly((double x1, double y1, double x2, double y2) s,
                                               double cx, double cy, double eps, out double t)
    {
        t = 0;
        double dx = s.x2 - s.x1, dy = s.y2 - s.y1;
        double l2 = dx * dx + dy * dy;
        if (l2 < 1e-18)
            return false;
        t = ((cx - s.x1) * dx + (cy - s.y1) * dy) / l2;
        // Parameters within 1e-9 of either end are rejected, which leaves endpoint-to-endpoint
        // contacts to snapping.
        if (t <= 1e-9 || t >= 0.999999999)
            return false;
        double px = s.x1 + t * dx, py = s.y1 + t * dy;
        return (px - cx) * (px - cx) + (py - cy) * (py - cy) <= eps * eps;
    }

    /// <summary>
    /// İki segmentin 2D doğrusal kesişimi — paralel ise veya kesişim
    /// segmentlerden birinin ucunda kalıyorsa false.
    /// </summary>
    private static bool SegmentSegment((double x1, double y1, double x2, double y2) a,
                                       (double x1, double y1, double x2, double y2) b,
                                       double tol, out double ti, out double tj)
    {
        ti = tj = 0;
        double dx1 = a.x2 - a.x1, dy1 = a.y2 - a.y1;
        double dx2 = b.x2 - b.x1, dy2 = b.y2 - b.y1;
        double denom = dx1 * dy2 - dy1 * dx2;
        // Parallel and collinear pairs are rejected here. Overlapping collinear segments are split
        // only where the T-junction pass finds an endpoint inside the other segment.
        if (Math.Abs(denom) < 1e-15)
            return false;
        double rx = b.x1 - a.x1, ry = b.y1 - a.y1;
        // Example: a = (0,0)-(2,0) and b = (1,-1)-(1,1) give denom = 4, rx = 1 and ry = -1, so ti
        // = 0.5 and tj = 0.5.
        ti = (rx * dy2 - ry * dx2) / denom;
        tj = (rx * dy1 - ry * dx1) / denom;
        // Yalnız iki segmentin de iç kısmında kalan kesişim sayılır.
        return ti > 1e-9 && ti < 0.999999999 && tj > 1e-9 && tj < 0.999999999;
    }

    /// <summary>
    /// Kenarları iki yönlü ele alır, her düğümde giden kenarları açıya göre
    /// sıralar ve yönlü kenarları dolaşarak kapalı çevrimleri çıkarır.
    /// </summary>
    private static List<Region> ComputeRegions(PointSnapBuilder pts, List<(int a, int b)> edges,
                                                GeometryGraph g, double minimumArea)
    {
        int n = pts.Count;
        // adjacency: her düğümün giden kenarları + atan2 açısı + yönlü kenar index'i
        var adj = new List<List<(int to, double angle, int edge)>>();
        for (int i = 0; i < n; i++) adj.Add(new List<(int, double, int)>());
        var dirs = new List<(int from, int to)>();
        foreach (var (a, b) in edges)
        {
            // Edge i yields directed edges 2i (a→b) and 2i+1 (b→a), so each side of an edge is
            // walked once.
            dirs.Add((a, b));
            dirs.Add((b, a));
        }
        for (int d = 0; d < dirs.Count; d++)
        {
            var (f, t) = dirs[d];
            double ang = Math.Atan2(pts.Ys[t] - pts.Ys[f], pts.Xs[t] - pts.Xs[f]);
            adj[f].Add((t, ang, d));
        }
        for (int i = 0; i < n; i++)
            adj[i].Sort((p, q) => p.angle.CompareTo(q.angle));

        var posOf = new Dictionary<int, int>(); // dir idx → adjacency[from] offset
        for (int i = 0; i < n; i++)
            for (int k = 0; k < adj[i].Count; k++)
                posOf[adj[i][k].edge] = k;

        // (from,to) → yönlü kenar index'i
        var dirIndex = new Dictionary<(int, int), int>();
        for (int i = 0; i < dirs.Count; i++) dirIndex[dirs[i]] = i;

        var used = new bool[dirs.Count];
        var regions = new List<Region>();
        for (int start = 0; start < dirs.Count; start++)
        {
            if (used[start]) continue;
            var cycle = new List<int>();
            int cur = start;
            bool closed = true;
            // The successor rule maps directed edges one-to-one. Each walk therefore returns to
            // its start, and every directed edge lies in exactly one cycle.
            while (!used[cur])
            {
                used[cur] = true;
                var (uV, vV) = dirs[cur];
                cycle.Add(uV);
                if (!dirIndex.TryGetValue((vV, uV), out int reverse) || !posOf.TryGetValue(reverse, out int pos))
                { closed = false; break; }
                var alist = adj[vV];
                // Arriving along u→v, the walk leaves v by the edge one step clockwise from v→u.
                // Example: if v's outgoing angles are [-90°, 0°, 90°] and v→u is at 0°, the walk
                // takes -90°. When pos is 0, it wraps to the last entry. A degree-1 node sends the
                // walk straight back.
                int next = (pos - 1 + alist.Count) % alist.Count;
                cur = alist[next].edge;
            }
            // Cycles with fewer than three vertices are dropped, and so are cycles whose Area is
            // below minimumArea.
            if (closed && cycle.Count >= 3)
            {
                var reg = new Region(g, cycle.ToArray());
                if (reg.Area >= minimumArea)
                    regions.Add(reg);
            }
        }
        return regions;
    }

    /// <summary>
    /// Koordinat → düğüm id birikimi; tolerans içindeki noktalar ızgara
    /// hücreleri üzerinden aynı düğüme kaynaklaştırılır.
    /// </summary>
    private sealed class PointSnapBuilder
    {
        private readonly double _tol;
        private readonly Dictionary<(long, long), int> _grid = new();
        private readonly Dictionary<(long, long), List<int>> _more = new();
        public readonly List<double> Xs = new(), Ys = new();

        /// <summary>
        /// The tolerance is at least 1e-12 because it is both the grid cell size and a divisor in
        /// Node.
        /// </summary>
        public PointSnapBuilder(double tol) => _tol = Math.Max(tol, 1e-12);

        public int Count => Xs.Count;

        public int Node(double x, double y)
        {
            // Cells are one tolerance wide. The 3×3 block around the point's cell is searched, and
            // the first node within tol is returned, not necessarily the nearest.
            long cx = (long)Math.Round(x / _tol), cy = (long)Math.Round(y / _tol);
            for (long dx = -1; dx <= 1; dx++)
                for (long dy = -1; dy <= 1; dy++)
                {
                    if (_grid.TryGetValue((cx + dx, cy + dy), out int id))
                    {
                        double ddx = Xs[id] - x, ddy = Ys[id] - y;
                        if (ddx * ddx + ddy * ddy <= _tol * _tol)
                            return id;
                    }
                    if (_more.TryGetValue((cx + dx, cy + dy), out var ids))
                        foreach (int mid in ids)
                            if ((Xs[mid] - x) * (Xs[mid] - x) + (Ys[mid] - y) * (Ys[mid] - y) <= _tol * _tol)
                                return mid;
                }
            // A new node keeps the coordinates of the first point that created it. Points welded
            // to it later do not move it.
            Xs.Add(x);
            Ys.Add(y);
            int nid = Xs.Count - 1;
            if (!_grid.TryAdd((cx, cy), nid))
            {
                if (!_more.TryGetValue((cx, cy), out var list)) _more[(cx, cy)] = list = new List<int>();
                list.Add(nid);
            }
            return nid;
        }
    }
}
