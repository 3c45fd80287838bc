/*
 * Reads a foundation boundary from an ASCII DXF file and turns it into a centred, counterclockwise
 * polygon, then builds triangle and MITC4 quadrilateral meshes that follow that boundary. The
 * reader pairs each group-code line with its value line, collects closed LWPOLYLINE, CIRCLE and
 * POLYLINE entities as candidates scaled to metres, and picks one by layer and area. If there are
 * no candidates, it falls back to StructuralReactionImportTools.ReadPlan. Meshing goes from
 * TriangulateBoundaryPolygon (vertex reduction, ear clipping, optional uniform refinement) to
 * BuildBoundaryConformingMitc4Mesh, which splits each triangle into three quads. Both meshing
 * steps reject results whose area differs from the boundary area by more than 1%.
 */
using System.Globalization;
using BrireVio.Models;

namespace BrireVio;

internal static class FoundationGeometryTools
{
    /// <summary>
    /// Throws FileNotFoundException for a blank or missing path, and InvalidDataException for a
    /// file with too few lines, an unsupported unit code or a self-intersecting chosen boundary.
    /// Coordinates are multiplied by the $INSUNITS scale as they are read, so every candidate is
    /// already in metres when it is compared.
    /// </summary>
    internal static DxfImportResult ReadFoundationBoundaryFromDxf(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            throw new FileNotFoundException("DXF dosyası bulunamadı.", path);
        var lines = File.ReadAllLines(path);
        // Fewer than four lines cannot hold even two code/value pairs.
        if (lines.Length < 4) throw new InvalidDataException("DXF dosyası boş veya geçersiz.");
        var pairs = new List<(int Code, string Value)>();
        // Lines alternate between a group code and its value, so the loop steps by two. A code
        // line that is not an integer drops that pair without shifting the alignment. A trailing
        // odd line is ignored.
        for (int i = 0; i + 1 < lines.Length; i += 2)
            if (int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var code))
                pairs.Add((code, lines[i + 1].Trim()));
        // An unsupported unit code makes UnitScaleToMeter throw here, before any entity is
        // scanned. For example, $INSUNITS=4 (mm) gives a scale of 0.001, so a DXF coordinate of
        // 12000 becomes 12 m.
        int insUnits = ReadInsUnits(pairs);
        decimal unitScale = UnitScaleToMeter(insUnits);
        string unitLabel = UnitLabel(insUnits);
        // Preferred marks candidates on the RADYE_SINIR layer; it outranks area when the best
        // candidate is chosen below.
        var candidates = new List<(List<FoundationPlanPoint> Polygon, string Type, string Layer, bool Preferred)>();
        for (int i = 0; i < pairs.Count; i++)
        {
            // Only code-0 pairs start an entity; every other pair belongs to the entity before it.
            if (pairs[i].Code != 0) continue;
            string type = pairs[i].Value.ToUpperInvariant();
            if (type == "LWPOLYLINE")
            {
                // end is the index of the next code-0 pair (or pairs.Count), so all property reads
                // below stay within this entity.
                int end = NextEntityIndex(pairs, i + 1);
                string layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
                // A missing or unparsable code 70 reads as 0, which leaves bit 1 (closed) unset.
                int flag = ReadInt(pairs, i + 1, end, 70);
                var vertices = ReadLwPolylineVertices(pairs, i + 1, end, unitScale);
                // An LWPOLYLINE counts as closed either by its flag or when its first and last
                // vertices coincide within the NearlySame tolerance. Fewer than three vertices can
                // never form a polygon.
                if (vertices.Count >= 3 && ((flag & 1) == 1 || NearlySame(vertices[0].Point, vertices[^1].Point)))
                {
                    // closed: true also expands the segment from the last vertex back to the
                    // first, including any bulge on the last vertex. A repeated closing vertex
                    // becomes a zero-length step that ExpandBulgedPolyline and CleanPolygonInPlace
                    // remove.
                    var polygon = ExpandBulgedPolyline(vertices, closed: true);
                    CleanPolygonInPlace(polygon);
                    if (polygon.Count >= 3)
                        candidates.Add((polygon, type, layer, layer.Equals("RADYE_SINIR", StringComparison.OrdinalIgnoreCase)));
                }
                // Setting i to end - 1 lets the loop's i++ land exactly on the next entity's
                // code-0 pair.
                i = end - 1;
            }
            else if (type == "CIRCLE")
            {
                int end = NextEntityIndex(pairs, i + 1);
                string layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
                // Missing centre codes read as 0, so such a circle is centred on the origin.
                decimal cx = ReadDecimal(pairs, i + 1, end, 10) * unitScale;
                decimal cy = ReadDecimal(pairs, i + 1, end, 20) * unitScale;
                // A zero or missing radius skips the entity entirely.
                decimal radius = Math.Abs(ReadDecimal(pairs, i + 1, end, 40) * unitScale);
                if (radius > 0m)
                {
                    // The circle becomes 96 points placed counterclockwise from angle 0, the same
                    // sampling as Circle uses.
                    var circlePoly = new List<FoundationPlanPoint>(96);
                    for (int j = 0; j < 96; j++)
                    {
                        double a = 2.0 * Math.PI * j / 96;
                        circlePoly.Add(new FoundationPlanPoint
                        {
                            X = cx + radius * (decimal)Math.Cos(a),
                            Y = cy + radius * (decimal)Math.Sin(a)
                        });
                    }
                    candidates.Add((circlePoly, type, layer, layer.Equals("RADYE_SINIR", StringComparison.OrdinalIgnoreCase)));
                }
                i = end - 1;
            }
            else if (type == "POLYLINE")
            {
                string layer = string.Empty;
                int flag = 0;
                // An old-style POLYLINE header carries only layer and flags; its vertices follow
                // as separate VERTEX entities after end.
                int end = NextEntityIndex(pairs, i + 1);
                layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
                flag = ReadInt(pairs, i + 1, end, 70);
                var vertices = new List<BulgedVertex>();
                int scan = end;
                // Scanning stops at the first entity that is not a VERTEX, typically SEQEND, so
                // scan ends on that entity's code-0 pair.
                while (scan < pairs.Count && pairs[scan].Code == 0 && pairs[scan].Value.Equals("VERTEX", StringComparison.OrdinalIgnoreCase))
                {
                    int vEnd = NextEntityIndex(pairs, scan + 1);
                    decimal x = ReadDecimal(pairs, scan + 1, vEnd, 10) * unitScale;
                    decimal y = ReadDecimal(pairs, scan + 1, vEnd, 20) * unitScale;
                    // The bulge is a dimensionless ratio, so unlike x and y it is not multiplied
                    // by the unit scale.
                    decimal bulge = ReadDecimal(pairs, scan + 1, vEnd, 42);
                    vertices.Add(new BulgedVertex(new FoundationPlanPoint
                    {
                        X = x,
                        Y = y
                    }, bulge));
                    scan = vEnd;
                }
                // Unlike LWPOLYLINE, only the closed flag is accepted here; coinciding end points
                // alone do not make the polyline a candidate.
                if (vertices.Count >= 3 && (flag & 1) == 1)
                {
                    var polygon = ExpandBulgedPolyline(vertices, closed: true);
                    CleanPolygonInPlace(polygon);
                    if (polygon.Count >= 3)
                        candidates.Add((polygon, type, layer, layer.Equals("RADYE_SINIR", StringComparison.OrdinalIgnoreCase)));
                }
                // This skips the consumed VERTEX entities. With no vertices, scan equals end and i
                // becomes end - 1 as in the other branches.
                i = Math.Max(i, scan - 1);
            }
        }
        // With no closed candidate, the outline comes from ReadPlan, and its points are copied
        // across. The simplicity check and centring applied below are not run on this path.
        if (candidates.Count == 0)
        {
            var fromSegments = StructuralReactionImportTools.ReadPlan(path);
            return new DxfImportResult(
                fromSegments.FoundationPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList(),
                "CONNECTED_SEGMENTS",
                fromSegments.FoundationLayer,
                fromSegments.UnitScaleToMeter,
                fromSegments.UnitLabel,
                fromSegments.UnitDefined,
                fromSegments.FoundationSelectionMethod);
        }
        // Any RADYE_SINIR candidate wins over all others, and ties are broken by largest absolute
        // area. For example, a 10 m² RADYE_SINIR outline beats a 200 m² outline on another layer.
        // Among equal keys, LINQ ordering is stable, so the earlier entity wins.
        var best = candidates.OrderByDescending(c => c.Preferred).ThenByDescending(c => Math.Abs(PolygonArea(c.Polygon))).First();
        // Only the chosen candidate is tested. A self-intersecting winner throws instead of
        // falling back to the next candidate.
        if (!IsSimplePolygon(best.Polygon))
            throw new InvalidDataException(
                "DXF temel sınırı kendi kendini kesiyor. RADYE_SINIR kapalı polyline'ını kesişmesiz tek dış sınır olarak düzenleyin.");
        // After centring, the polygon's centroid sits at the origin and its vertex order is
        // counterclockwise.
        var centeredPolygon = CenterAtCentroid(best.Polygon);
        // UnitDefined is false when $INSUNITS is absent or 0. In that case the scale of 1 treats
        // the drawing units as metres.
        return new DxfImportResult(
            centeredPolygon,
            best.Type,
            best.Layer,
            unitScale,
            unitLabel,
            insUnits != 0,
            best.Preferred ? "RADYE_SINIR katmanı" : "En büyük kapalı sınır");
    }

    /// <summary>
    /// Uses the shoelace formula, so the result is positive for counterclockwise order and negative
    /// for clockwise. For example, the unit square (0,0),(1,0),(1,1),(0,1) gives cross terms
    /// 0+1+1+0 = 2, and the area is 1.
    /// </summary>
    internal static decimal PolygonArea(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        if (polygon.Count < 3) return 0m;
        decimal sum = 0m;
        for (int i = 0; i < polygon.Count; i++)
        {
            var p1 = polygon[i];
            var p2 = polygon[(i + 1) % polygon.Count];
            sum += p1.X * p2.Y - p2.X * p1.Y;
        }
        return sum / 2m;
    }

    /// <summary>
    /// Fewer than three points give a default-constructed point. Here signedArea accumulates twice
    /// the area, so dividing the weighted sums by 3·signedArea equals the usual division by 6A.
    /// </summary>
    internal static FoundationPlanPoint PolygonCentroid(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        if (polygon.Count < 3) return new FoundationPlanPoint();
        decimal signedArea = 0m, cx = 0m, cy = 0m;
        for (int i = 0; i < polygon.Count; i++)
        {
            var p1 = polygon[i];
            var p2 = polygon[(i + 1) % polygon.Count];
            decimal cross = p1.X * p2.Y - p2.X * p1.Y;
            signedArea += cross;
            cx += (p1.X + p2.X) * cross;
            cy += (p1.Y + p2.Y) * cross;
        }
        // For a near-zero area, such as collinear points, the centroid formula would divide by
        // almost zero, so the plain vertex average is used instead.
        if (Math.Abs(signedArea) < 0.0000000001m)
            return new FoundationPlanPoint { X = polygon.Average(p => p.X), Y = polygon.Average(p => p.Y) };
        return new FoundationPlanPoint { X = cx / (3m * signedArea), Y = cy / (3m * signedArea) };
    }

    internal static List<FoundationPlanPoint> CenterAtCentroid(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        var centroid = PolygonCentroid(polygon);
        var result = polygon.Select(p => new FoundationPlanPoint
        {
            X = p.X - centroid.X,
            Y = p.Y - centroid.Y
        }).ToList();
        // Translation does not change the area's sign, so the reversal only fixes a clockwise
        // input to counterclockwise.
        if (PolygonArea(result) < 0m) result.Reverse();
        return result;
    }

    internal static (decimal MinX, decimal MaxX, decimal MinY, decimal MaxY) Bounds(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        // An empty polygon gives all-zero bounds instead of letting Min and Max throw on an empty
        // sequence.
        if (polygon.Count == 0) return (0m, 0m, 0m, 0m);
        return (polygon.Min(p => p.X), polygon.Max(p => p.X), polygon.Min(p => p.Y), polygon.Max(p => p.Y));
    }

    /// <summary>
    /// Squared distance from (x, y) to the nearest edge of the polygon; 0 inside it. An empty
    /// polygon gives decimal.MaxValue.
    /// </summary>
    internal static decimal PolygonDistanceSquared(decimal x, decimal y, IReadOnlyList<FoundationPlanPoint> polygon)
    {
        if (polygon == null || polygon.Count == 0) return decimal.MaxValue;
        // The inside test needs at least three points. One or two points fall through to the edge
        // loop, where a single point forms a zero-length edge and the result is the squared
        // distance to that point.
        if (polygon.Count >= 3 && PointInPolygon(x, y, polygon)) return 0m;
        double px = (double)x, py = (double)y, best = double.MaxValue;
        // j trails i by one, so the first pass measures the closing edge from the last vertex back
        // to the first.
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            double ax = (double)polygon[j].X, ay = (double)polygon[j].Y;
            double dx = (double)polygon[i].X - ax, dy = (double)polygon[i].Y - ay;
            double len2 = dx * dx + dy * dy;
            // t is the projection of the point onto the edge, clamped to [0,1] so the nearest
            // point stays on the segment. A zero-length edge uses its start point.
            double t = len2 <= 0 ? 0 : Math.Clamp(((px - ax) * dx + (py - ay) * dy) / len2, 0, 1);
            double ex = ax + t * dx - px, ey = ay + t * dy - py;
            best = Math.Min(best, ex * ex + ey * ey);
        }
        return (decimal)best;
    }

    /// <summary>
    /// Uses an even-odd ray cast toward +x, toggling on each edge that crosses the horizontal line
    /// through y to the right of x. Points exactly on an edge may land on either side, and an empty
    /// polygon returns false.
    /// </summary>
    internal static bool PointInPolygon(decimal x, decimal y, IReadOnlyList<FoundationPlanPoint> polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            double xi = (double)polygon[i].X, yi = (double)polygon[i].Y;
            double xj = (double)polygon[j].X, yj = (double)polygon[j].Y;
            double py = (double)y, px = (double)x;
            // The division runs only when the straddle test holds, which means yi and yj differ.
            bool intersect = ((yi > py) != (yj > py))
                && (px < (xj - xi) * (py - yi) / (yj - yi) + xi);
            if (intersect) inside = !inside;
        }
        return inside;
    }

    /// <summary>
    /// Returns the centroid when it is inside the polygon, as it always is for convex shapes.
    /// Otherwise it samples a 29×29 grid strictly inside the bounding box and takes the inside
    /// sample nearest the centroid. If no sample is inside, it falls back to the vertex average.
    /// </summary>
    internal static FoundationPlanPoint FindInteriorPoint(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        var centroid = PolygonCentroid(polygon);
        if (PointInPolygon(centroid.X, centroid.Y, polygon)) return centroid;
        var (minX, maxX, minY, maxY) = Bounds(polygon);
        FoundationPlanPoint? best = null;
        decimal bestDistance = decimal.MaxValue;
        for (int yi = 1; yi < 30; yi++)
        {
            // yi runs from 1 to 29 of 30 steps, so the box edges are never sampled. For bounds 0
            // to 30, the sampled y values are 1, 2, …, 29.
            decimal y = minY + (maxY - minY) * yi / 30m;
            for (int xi = 1; xi < 30; xi++)
            {
                decimal x = minX + (maxX - minX) * xi / 30m;
                if (!PointInPolygon(x, y, polygon)) continue;
                decimal dx = x - centroid.X;
                decimal dy = y - centroid.Y;
                decimal d = dx * dx + dy * dy;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = new FoundationPlanPoint { X = x, Y = y };
                }
            }
        }
        return best ?? new FoundationPlanPoint
        {
            X = polygon.Average(p => p.X),
            Y = polygon.Average(p => p.Y)
        };
    }

    /// <summary>
    /// Compares every pair of non-adjacent edges, so the cost grows with the square of the vertex
    /// count. Only proper crossings count: contacts where any orientation is 0 (touching or
    /// collinear) are not reported as intersections. Fewer than three points are never simple.
    /// </summary>
    internal static bool IsSimplePolygon(IReadOnlyList<FoundationPlanPoint> polygon)
    {
        static int Orientation(FoundationPlanPoint p, FoundationPlanPoint q, FoundationPlanPoint r)
        {
            // The sign of val gives the turn direction of p→q→r, and values within 1e-10 are
            // treated as collinear (0).
            decimal val = (q.Y - p.Y) * (r.X - q.X) - (q.X - p.X) * (r.Y - q.Y);
            if (Math.Abs(val) < 0.0000000001m) return 0;
            return val > 0m ? 1 : 2;
        }

        static bool Intersects(FoundationPlanPoint p1, FoundationPlanPoint q1, FoundationPlanPoint p2, FoundationPlanPoint q2)
        {
            int o1 = Orientation(p1, q1, p2);
            int o2 = Orientation(p1, q1, q2);
            int o3 = Orientation(p2, q2, p1);
            int o4 = Orientation(p2, q2, q1);
            // Two segments cross properly when each one's endpoints lie strictly on opposite sides
            // of the other.
            return o1 != 0 && o2 != 0 && o3 != 0 && o4 != 0 && o1 != o2 && o3 != o4;
        }

        if (polygon.Count < 3) return false;
        for (int i = 0; i < polygon.Count; i++)
        {
            var p1 = polygon[i];
            var p2 = polygon[(i + 1) % polygon.Count];
            for (int j = i + 1; j < polygon.Count; j++)
            {
                // Skips edges that share a vertex with edge i, including the wrap-around pair of
                // the last edge and the first.
                if (j == i || j == (i + 1) % polygon.Count || (j + 1) % polygon.Count == i) continue;
                var q1 = polygon[j];
                var q2 = polygon[(j + 1) % polygon.Count];
                if (Intersects(p1, p2, q1, q2)) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Gives a b-by-l rectangle centred on the origin, listed counterclockwise from the lower-left
    /// corner.
    /// </summary>
    internal static List<FoundationPlanPoint> Rectangle(decimal b, decimal l)
        => [
            new() { X = -b/2m, Y = -l/2m }, new() { X = b/2m, Y = -l/2m },
            new() { X = b/2m, Y = l/2m }, new() { X = -b/2m, Y = l/2m }
        ];

    /// <summary>
    /// The radius is at least 0.001 even for a zero or negative diameter. Points run
    /// counterclockwise from angle 0, segments = 0 gives an empty list, and a negative count makes
    /// the List constructor throw.
    /// </summary>
    internal static List<FoundationPlanPoint> Circle(decimal diameter, int segments = 96)
    {
        decimal r = Math.Max(0.001m, diameter / 2m);
        var points = new List<FoundationPlanPoint>(segments);
        for (int i = 0; i < segments; i++)
        {
            double a = 2.0 * Math.PI * i / segments;
            points.Add(new FoundationPlanPoint { X = r * (decimal)Math.Cos(a), Y = r * (decimal)Math.Sin(a) });
        }
        return points;
    }

    /// <summary>
    /// Sınır, köşe bütçesine göre sadeleştirilip ear-clipping ile üçgenlenir;
    /// üçgen bütçesi izin verdikçe düzgün biçimde inceltilir. Ağ alanı sınır
    /// alanından en çok %1 sapabilir.
    /// </summary>
    internal static BoundaryTriangulation TriangulateBoundaryPolygon(
        IReadOnlyList<FoundationPlanPoint> sourcePolygon,
        decimal requestedTarget,
        int maxTriangles = 32)
    {
        // The input must have at least three points, be simple and have non-zero area. The 1% area
        // check at the end compares the mesh with this original, unsimplified area.
        if (sourcePolygon is null || sourcePolygon.Count < 3)
            throw new ArgumentException("Üçgenleme için en az 3 sınır noktası gerekir.", nameof(sourcePolygon));
        if (!IsSimplePolygon(sourcePolygon))
            throw new InvalidDataException("Temel sınırı kendi kendini kesiyor; üçgenleme yapılamadı.");
        // At least four triangles are allowed, which keeps the vertex budget at six or more.
        maxTriangles = Math.Max(4, maxTriangles);
        decimal exactArea = Math.Abs(PolygonArea(sourcePolygon));
        if (exactArea <= 0.0000001m)
            throw new InvalidDataException("Temel sınır alanı sıfırdır.");
        // n köşeli sınır ear-clipping ile n-2 üçgen verir; köşe bütçesi bu
        // nedenle üçgen sınırının iki fazlasıdır.
        int reducedVertexBudget = Math.Max(3, maxTriangles + 2);
        // With the default maxTriangles of 32, the boundary is reduced to at most 34 vertices.
        // Reduction throws if that cannot be done within the 1% area tolerance.
        var boundary = ReduceBoundaryVertices(sourcePolygon, reducedVertexBudget, exactArea);
        // Ear clipping accepts only corners with positive cross product, so the boundary must be
        // counterclockwise before clipping.
        if (PolygonArea(boundary) < 0m) boundary.Reverse();
        var nodes = boundary.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        var triangles = EarClipTriangulate(nodes);
        if (triangles.Count == 0)
            throw new InvalidOperationException("Temel sınırı üçgenlenemedi.");
        /*
            Düzgünleştirme, üçgen sayısını 4 katına çıkaracağı için yalnız üçgen
            bütçesi izin veriyorsa yapılır.
        */
        decimal effectiveTarget = Math.Max(0.05m, requestedTarget);
        int refinementLevel = 0;
        // Each refinement quadruples the triangle count, so it runs only while the result still
        // fits the budget and the longest edge exceeds 1.75 times the target. For example, 6
        // triangles with a budget of 32 refine once to 24; 96 would exceed 32, so the loop stops
        // there.
        while (triangles.Count * 4 <= maxTriangles &&
               MaximumTriangleEdge(nodes, triangles) > effectiveTarget * 1.75m)
        {
            var refined = RefineTrianglesUniformly(nodes, triangles);
            nodes = refined.Nodes;
            triangles = refined.Triangles;
            refinementLevel++;
        }
        // Uniform midpoint refinement does not change the covered area. Any difference from
        // exactArea comes from the vertex reduction and decimal rounding.
        decimal meshArea = triangles.Sum(t => TriangleArea(nodes[t[0]], nodes[t[1]], nodes[t[2]]));
        decimal areaError = Math.Abs(meshArea - exactArea) / exactArea;
        if (areaError > 0.01m)
            throw new InvalidOperationException($"Üçgen ağ alan dengesi yetersiz (fark %{areaError * 100m:0.###}).");
        return new BoundaryTriangulation(nodes, triangles, exactArea, meshArea, refinementLevel, effectiveTarget);
    }

    /// <summary>
    /// Her üçgen kenarı paylaşılan bir orta düğüm üretir; üçgenin merkezinden
    /// bu orta düğümlere bağlanan üç MITC4 dörtgeni oluşur. Ters yönlü
    /// dörtgenler yeniden sıralanır, sıfır alanlı dörtgen hata verir.
    /// </summary>
    internal static BoundaryQuadMesh BuildBoundaryConformingMitc4Mesh(
        IReadOnlyList<FoundationPlanPoint> polygon,
        decimal requestedTarget,
        int maxSourceTriangles = 32)
    {
        // All nodes and triangles here come from TriangulateBoundaryPolygon, so the same budget,
        // area and simplicity rules apply.
        var triangulation = TriangulateBoundaryPolygon(polygon, requestedTarget, maxSourceTriangles);
        var nodes = triangulation.Nodes.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        // Keys are ordered index pairs, so two triangles sharing an edge reuse one midpoint node
        // and the quad mesh stays conforming along that edge.
        var edgeMidpoints = new Dictionary<(int A, int B), int>();
        // Returns the existing midpoint index for an edge, or appends a new midpoint node and
        // records its index.
        int MidpointIndex(int a, int b)
        {
            var key = a < b ? (a, b) : (b, a);
            if (edgeMidpoints.TryGetValue(key, out int existing)) return existing;
            var left = nodes[a];
            var right = nodes[b];
            int index = nodes.Count;
            nodes.Add(new FoundationPlanPoint { X = (left.X + right.X) / 2m, Y = (left.Y + right.Y) / 2m });
            edgeMidpoints[key] = index;
            return index;
        }
        // Önce dörtgen sınırlarını kur; merkez düğüm, dörtgen poligonunda
        // kullanılacak indeksi belirlemek için o noktada eklenir.
        var quads = new List<int[]>(triangulation.Triangles.Count * 3);
        var quadPolygons = new List<FoundationPlanPoint[]>(triangulation.Triangles.Count * 3);
        // If a quad comes out clockwise, swapping b and d makes it counterclockwise while keeping
        // a as its first corner.
        void AddQuad(int a, int b, int c, int d)
        {
            var conn = new[] { a, b, c, d };
            var pts = conn.Select(i => new FoundationPlanPoint { X = nodes[i].X, Y = nodes[i].Y }).ToArray();
            if (PolygonArea(pts) < 0m)
            {
                conn = new[] { a, d, c, b };
                pts = conn.Select(i => new FoundationPlanPoint { X = nodes[i].X, Y = nodes[i].Y }).ToArray();
            }
            // A quad with area at or below 1e-10 after reordering is rejected.
            if (Math.Abs(PolygonArea(pts)) <= 1e-10m)
                throw new InvalidOperationException("Üçgen->MITC4 dönüşümünde sıfır alanlı dörtgen oluştu.");
            quads.Add(conn);
            quadPolygons.Add(pts);
        }
        // Each triangle adds one centre node and three quads. Each quad joins one corner, the
        // midpoints of its two adjacent edges and the centre. A single triangle thus yields 3
        // corners + 3 midpoints + 1 centre = 7 nodes and 3 quads.
        foreach (var tri in triangulation.Triangles)
        {
            int n1 = tri[0];
            int n2 = tri[1];
            int n3 = tri[2];
            int m12 = MidpointIndex(n1, n2);
            int m23 = MidpointIndex(n2, n3);
            int m31 = MidpointIndex(n3, n1);
            var p1 = nodes[n1];
            var p2 = nodes[n2];
            var p3 = nodes[n3];
            // The centre's index is read before it is appended, so it matches the position Add
            // gives it.
            int center = nodes.Count;
            nodes.Add(new FoundationPlanPoint { X = (p1.X + p2.X + p3.X) / 3m, Y = (p1.Y + p2.Y + p3.Y) / 3m });
            AddQuad(n1, m12, center, m31);
            AddQuad(n2, m23, center, m12);
            AddQuad(n3, m31, center, m23);
        }
        // The three quads exactly tile their triangle, so this check mainly catches orientation or
        // indexing errors in the quads.
        decimal meshArea = quadPolygons.Sum(q => Math.Abs(PolygonArea(q)));
        decimal error = Math.Abs(meshArea - triangulation.ExactArea) / triangulation.ExactArea;
        if (error > 0.01m)
            throw new InvalidOperationException($"Sınır-uyumlu MITC4 ağ alan farkı %{error * 100m:0.###}.");
        return new BoundaryQuadMesh(nodes, quads, quadPolygons, triangulation.ExactArea, meshArea,
            triangulation.Triangles.Count, triangulation.RefinementLevel, triangulation.EffectiveTarget);
    }

    internal static FoundationPlanPoint PolygonCentroidSafe(IReadOnlyList<FoundationPlanPoint> polygon)
        => PolygonCentroid(polygon);

    /// <summary>
    /// Greedy simplification. Each pass drops the vertex closest to the line through its
    /// neighbours, provided the rest stays simple and its area stays within 1% of originalArea.
    /// When no vertex qualifies the loop ends, and the method throws if still over budget.
    /// originalArea must be non-zero.
    /// </summary>
    private static List<FoundationPlanPoint> ReduceBoundaryVertices(IReadOnlyList<FoundationPlanPoint> source, int maxVertices, decimal originalArea)
    {
        // Works on a copy, and the clean-up may already drop duplicate and collinear vertices
        // before any greedy removal.
        var result = source.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        CleanPolygonInPlace(result);
        // Each pass removes at most one vertex, and the loop ends when the budget is met or no
        // vertex can be removed.
        while (result.Count > maxVertices)
        {
            int removeAt = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < result.Count; i++)
            {
                var previous = result[(i - 1 + result.Count) % result.Count];
                var current = result[i];
                var next = result[(i + 1) % result.Count];
                double distance = PointLineDistance(current, previous, next);
                // Skipping vertices that are no closer than the current best avoids the costly
                // simplicity test for candidates that could not win anyway.
                if (distance >= bestDistance) continue;
                var candidate = result.Where((_, index) => index != i)
                    .Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
                if (candidate.Count < 3 || !IsSimplePolygon(candidate)) continue;
                decimal candidateArea = Math.Abs(PolygonArea(candidate));
                // The tolerance is measured against the original area, not the previous step's
                // area, so the total drift from all removals stays within 1%.
                if (Math.Abs(candidateArea - originalArea) / originalArea > 0.01m) continue;
                bestDistance = distance;
                removeAt = i;
            }
            if (removeAt < 0) break;
            result.RemoveAt(removeAt);
        }
        if (result.Count > maxVertices)
            throw new InvalidOperationException(
                $"DXF sınırı mevcut çözüm yoğunluğu için fazla ayrıntılı ({result.Count} köşe). Sınırı sadeleştirin.");
        return result;
    }

    /// <summary>
    /// Gives the perpendicular distance from p to the infinite line through a and b, or the
    /// distance to a when a and b coincide. For example, p(1,1) with a(0,0) and b(2,0) gives |0 − 2
    /// + 0 − 0| / 2 = 1.
    /// </summary>
    private static double PointLineDistance(FoundationPlanPoint p, FoundationPlanPoint a, FoundationPlanPoint b)
    {
        double px = (double)p.X, py = (double)p.Y;
        double ax = (double)a.X, ay = (double)a.Y;
        double bx = (double)b.X, by = (double)b.Y;
        double dx = bx - ax, dy = by - ay;
        double length = Math.Sqrt(dx * dx + dy * dy);
        if (length < 1e-15) return Math.Sqrt((px - ax) * (px - ax) + (py - ay) * (py - ay));
        return Math.Abs(dy * px - dx * py + bx * ay - by * ax) / length;
    }

    /// <summary>
    /// Expects the vertices in counterclockwise order. On each pass, it takes the valid ear with
    /// the best shape quality rather than the first one found. An n-vertex polygon yields n − 2
    /// triangles.
    /// </summary>
    private static List<int[]> EarClipTriangulate(IReadOnlyList<FoundationPlanPoint> nodes)
    {
        var remaining = Enumerable.Range(0, nodes.Count).ToList();
        var triangles = new List<int[]>(Math.Max(1, nodes.Count - 2));
        int guard = 0;
        while (remaining.Count > 3 && guard++ < nodes.Count * nodes.Count * 4)
        {
            int earIndex = -1;
            double bestQuality = -1d;
            for (int i = 0; i < remaining.Count; i++)
            {
                int prev = remaining[(i - 1 + remaining.Count) % remaining.Count];
                int current = remaining[i];
                int next = remaining[(i + 1) % remaining.Count];
                var p1 = nodes[prev];
                var p2 = nodes[current];
                var p3 = nodes[next];
                // Rejects reflex corners and near-collinear corners whose cross product is at most
                // 1e-12.
                if (Cross(p1, p2, p3) <= 0.000000000001m) continue;
                bool empty = true;
                foreach (int other in remaining)
                {
                    if (other == prev || other == current || other == next) continue;
                    // PointInTriangle includes the edges within a tolerance, so a vertex lying on
                    // a candidate ear's edge also disqualifies that ear.
                    if (PointInTriangle(nodes[other], p1, p2, p3)) { empty = false; break; }
                }
                if (!empty) continue;
                double quality = TriangleQuality(p1, p2, p3);
                if (quality > bestQuality)
                {
                    bestQuality = quality;
                    earIndex = i;
                }
            }
            // If no corner qualifies as an ear, the loop throws instead of spinning.
            if (earIndex < 0)
                throw new InvalidOperationException(
                    "Temel sınırı ear-clipping üçgenlemesinde kilitlendi; tekrarlı/çok yakın DXF noktalarını kontrol edin.");
            int a = remaining[(earIndex - 1 + remaining.Count) % remaining.Count];
            int b = remaining[earIndex];
            int c = remaining[(earIndex + 1) % remaining.Count];
            triangles.Add([a, b, c]);
            remaining.RemoveAt(earIndex);
        }
        // The last three indices form the final triangle, swapped if needed so it is
        // counterclockwise like the ears.
        if (remaining.Count == 3)
        {
            var tri = new[] { remaining[0], remaining[1], remaining[2] };
            if (Cross(nodes[tri[0]], nodes[tri[1]], nodes[tri[2]]) < 0m)
                (tri[1], tri[2]) = (tri[2], tri[1]);
            triangles.Add(tri);
        }
        return triangles;
    }

    /// <summary>
    /// Splits each triangle into four through its edge midpoints. Midpoints are shared through the
    /// dictionary, so neighbouring triangles stay conforming. All four children keep the parent's
    /// vertex order, so their orientation matches the parent. The node list is a copy, and new
    /// midpoints are appended after the source nodes.
    /// </summary>
    private static (List<FoundationPlanPoint> Nodes, List<int[]> Triangles) RefineTrianglesUniformly(
        IReadOnlyList<FoundationPlanPoint> sourceNodes,
        IReadOnlyList<int[]> sourceTriangles)
    {
        var nodes = sourceNodes.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        var mids = new Dictionary<(int A, int B), int>();
        int Mid(int a, int b)
        {
            var key = a < b ? (a, b) : (b, a);
            if (mids.TryGetValue(key, out int existing)) return existing;
            var p = nodes[a];
            var q = nodes[b];
            int index = nodes.Count;
            nodes.Add(new FoundationPlanPoint { X = (p.X + q.X) / 2m, Y = (p.Y + q.Y) / 2m });
            mids[key] = index;
            return index;
        }
        var triangles = new List<int[]>(sourceTriangles.Count * 4);
        foreach (var tri in sourceTriangles)
        {
            int a = tri[0], b = tri[1], c = tri[2];
            int ab = Mid(a, b), bc = Mid(b, c), ca = Mid(c, a);
            triangles.Add([a, ab, ca]);
            triangles.Add([ab, b, bc]);
            triangles.Add([ca, bc, c]);
            triangles.Add([ab, bc, ca]);
        }
        return (nodes, triangles);
    }

    /// <summary>
    /// The longest edge across all triangles drives the refinement loop; shared edges are measured
    /// once per triangle.
    /// </summary>
    private static decimal MaximumTriangleEdge(IReadOnlyList<FoundationPlanPoint> nodes, IReadOnlyList<int[]> triangles)
    {
        decimal longest = 0m;
        foreach (var tri in triangles)
        {
            longest = Math.Max(longest, Distance(nodes[tri[0]], nodes[tri[1]]));
            longest = Math.Max(longest, Distance(nodes[tri[1]], nodes[tri[2]]));
            longest = Math.Max(longest, Distance(nodes[tri[2]], nodes[tri[0]]));
        }
        return longest;
    }

    private static decimal Distance(FoundationPlanPoint a, FoundationPlanPoint b)
    {
        decimal dx = a.X - b.X, dy = a.Y - b.Y;
        // The square root is taken in double and cast back to decimal.
        return (decimal)Math.Sqrt((double)(dx * dx + dy * dy));
    }

    /// <summary>
    /// Gives twice the signed area of triangle abc, positive when a, b, c run counterclockwise.
    /// </summary>
    private static decimal Cross(FoundationPlanPoint a, FoundationPlanPoint b, FoundationPlanPoint c)
        => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

    private static decimal TriangleArea(FoundationPlanPoint a, FoundationPlanPoint b, FoundationPlanPoint c)
        => Math.Abs(Cross(a, b, c)) / 2m;

    /// <summary>
    /// Assumes a counterclockwise triangle. Points on an edge or vertex, within 1e-12, count as
    /// inside.
    /// </summary>
    private static bool PointInTriangle(FoundationPlanPoint p, FoundationPlanPoint a, FoundationPlanPoint b, FoundationPlanPoint c)
    {
        decimal d1 = Cross(a, b, p);
        decimal d2 = Cross(b, c, p);
        decimal d3 = Cross(c, a, p);
        return d1 >= -0.000000000001m && d2 >= -0.000000000001m && d3 >= -0.000000000001m;
    }

    /// <summary>
    /// Returns 4√3·A divided by the sum of the squared edges. This is 1 for an equilateral triangle
    /// (side s: 4√3·(√3/4)s² / 3s² = 1) and tends to 0 as the triangle flattens.
    /// </summary>
    private static double TriangleQuality(FoundationPlanPoint a, FoundationPlanPoint b, FoundationPlanPoint c)
    {
        double area = (double)TriangleArea(a, b, c);
        if (area <= 1e-20) return 0d;
        double ab = (double)Distance(a, b), bc = (double)Distance(b, c), ca = (double)Distance(c, a);
        double denom = ab * ab + bc * bc + ca * ca;
        return denom <= 1e-20 ? 0d : 4d * Math.Sqrt(3d) * area / denom;
    }

    /// <summary>
    /// Bulge is the DXF bulge of the segment that starts at Point: 0 for a straight segment, with
    /// its sign giving the arc direction.
    /// </summary>
    private sealed record BulgedVertex(FoundationPlanPoint Point, decimal Bulge);

    /// <summary>
    /// Each code 10 starts a new vertex and first commits the previous one. Codes 20 and 42 fill
    /// the current vertex's y and bulge. A vertex without a parsed x or y is dropped, and the bulge
    /// resets to 0 for each vertex.
    /// </summary>
    private static List<BulgedVertex> ReadLwPolylineVertices(List<(int Code, string Value)> pairs, int start, int end, decimal scale)
    {
        var result = new List<BulgedVertex>();
        decimal? x = null, y = null;
        decimal bulge = 0m;
        void Commit()
        {
            if (x is not null && y is not null)
                result.Add(new BulgedVertex(new FoundationPlanPoint { X = x.Value * scale, Y = y.Value * scale }, bulge));
            x = null; y = null; bulge = 0m;
        }
        for (int i = start; i < end; i++)
        {
            var (code, value) = pairs[i];
            if (code == 10)
            {
                if (x is not null) Commit();
                if (TryDecimal(value, out var xx)) x = xx;
            }
            else if (code == 20 && TryDecimal(value, out var yy)) y = yy;
            else if (code == 42 && TryDecimal(value, out var bb)) bulge = bb;
        }
        Commit();
        return result;
    }

    /// <summary>
    /// Straight segments add only their end point. Bulged segments are replaced by arc points in
    /// steps of at most 7.5° (π/24), with at least four steps. The start point is added once, at
    /// the beginning.
    /// </summary>
    private static List<FoundationPlanPoint> ExpandBulgedPolyline(List<BulgedVertex> vertices, bool closed)
    {
        var result = new List<FoundationPlanPoint>();
        int segmentCount = closed ? vertices.Count : vertices.Count - 1;
        for (int i = 0; i < segmentCount; i++)
        {
            var current = vertices[i];
            var next = vertices[(i + 1) % vertices.Count];
            if (result.Count == 0)
                result.Add(new FoundationPlanPoint { X = current.Point.X, Y = current.Point.Y });
            if (Math.Abs(current.Bulge) < 0.0000001m)
            {
                result.Add(new FoundationPlanPoint { X = next.Point.X, Y = next.Point.Y });
                continue;
            }
            double x1 = (double)current.Point.X, y1 = (double)current.Point.Y;
            double x2 = (double)next.Point.X, y2 = (double)next.Point.Y;
            double bulge = (double)current.Bulge;
            // Yay açısı = 4*atan(bulge); yay merkezi kiriş ortasından kiriş
            // normali boyunca h kadar uzaktadır.
            double dx = x2 - x1;
            double dy = y2 - y1;
            double chord = Math.Sqrt(dx * dx + dy * dy);
            // A zero-length chord adds no point and leaves no arc to draw.
            if (chord < 1e-12) continue;
            double mx = (x1 + x2) / 2.0;
            double my = (y1 + y2) / 2.0;
            // h is the signed offset of the arc centre from the chord midpoint. For bulge 1, h = 0
            // and the sweep is 4·atan(1) = π: a semicircle about the midpoint, drawn in 24 steps.
            double h = chord * (1 - bulge * bulge) / (4 * bulge);
            double ux = -dy / chord;
            double uy = dx / chord;
            double cx = mx + ux * h;
            double cy = my + uy * h;
            double startAngle = Math.Atan2(y1 - cy, x1 - cx);
            double sweep = 4.0 * Math.Atan(bulge);
            double radius = Math.Sqrt((x1 - cx) * (x1 - cx) + (y1 - cy) * (y1 - cy));
            int arcSegments = Math.Max(4, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 24.0)));
            for (int a = 1; a <= arcSegments; a++)
            {
                double angle = startAngle + sweep * a / arcSegments;
                result.Add(new FoundationPlanPoint
                {
                    X = (decimal)(cx + radius * Math.Cos(angle)),
                    Y = (decimal)(cy + radius * Math.Sin(angle))
                });
            }
        }
        // With closed input, the last arc or segment ends on the first point, so that duplicate is
        // removed.
        if (result.Count > 1 && NearlySame(result[0], result[^1]))
            result.RemoveAt(result.Count - 1);
        return result;
    }

    /// <summary>
    /// Works back to front, removing consecutive duplicates and then a closing duplicate. It then
    /// removes collinear vertices one at a time, restarting the scan after each removal. It never
    /// reduces a polygon below three vertices.
    /// </summary>
    private static void CleanPolygonInPlace(List<FoundationPlanPoint> polygon)
    {
        for (int i = polygon.Count - 1; i > 0; i--)
            if (NearlySame(polygon[i], polygon[i - 1])) polygon.RemoveAt(i);
        if (polygon.Count > 2 && NearlySame(polygon[0], polygon[^1])) polygon.RemoveAt(polygon.Count - 1);
        // Komşularıyla pratikte doğrusal olan köşeler kaldırılır.
        bool changed = true;
        while (changed && polygon.Count > 3)
        {
            changed = false;
            for (int i = 0; i < polygon.Count; i++)
            {
                var previous = polygon[(i - 1 + polygon.Count) % polygon.Count];
                var current = polygon[i];
                var next = polygon[(i + 1) % polygon.Count];
                // The 1e-7 tolerance is in the polygon's own units, which are metres for DXF
                // input.
                if (PointLineDistance(current, previous, next) <= 0.0000001)
                {
                    polygon.RemoveAt(i);
                    changed = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Points match when both coordinates differ by less than 1e-6.
    /// </summary>
    private static bool NearlySame(FoundationPlanPoint a, FoundationPlanPoint b)
        => Math.Abs(a.X - b.X) < 0.000001m && Math.Abs(a.Y - b.Y) < 0.000001m;

    /// <summary>
    /// Returns pairs.Count when no later code-0 pair exists, so an entity at the end of the file
    /// extends to the end.
    /// </summary>
    private static int NextEntityIndex(List<(int Code, string Value)> pairs, int start)
    {
        int i = start;
        while (i < pairs.Count && pairs[i].Code != 0) i++;
        return i;
    }

    /// <summary>
    /// Returns the first matching value in [start, end), or null when the code is absent.
    /// </summary>
    private static string? ReadString(List<(int Code, string Value)> pairs, int start, int end, int code)
    {
        for (int i = start; i < end; i++)
            if (pairs[i].Code == code) return pairs[i].Value;
        return null;
    }

    /// <summary>
    /// A missing or unparsable value reads as 0.
    /// </summary>
    private static int ReadInt(List<(int Code, string Value)> pairs, int start, int end, int code)
        => int.TryParse(ReadString(pairs, start, end, code), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;

    /// <summary>
    /// A missing or unparsable value reads as 0, so absent coordinates fall on the axis.
    /// </summary>
    private static decimal ReadDecimal(List<(int Code, string Value)> pairs, int start, int end, int code)
        => TryDecimal(ReadString(pairs, start, end, code), out var value) ? value : 0m;

    /// <summary>
    /// Float style accepts a sign, a decimal point and an exponent such as 1.5E+03; a null string
    /// just returns false.
    /// </summary>
    private static bool TryDecimal(string? s, out decimal value)
        => decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// Finds the $INSUNITS header variable (code 9) and reads the first code 70 among the next
    /// seven pairs. The first occurrence wins, and 0 means no unit was found.
    /// </summary>
    private static int ReadInsUnits(List<(int Code, string Value)> pairs)
    {
        for (int i = 0; i + 2 < pairs.Count; i++)
        {
            if (pairs[i].Code != 9 || !pairs[i].Value.Equals("$INSUNITS", StringComparison.OrdinalIgnoreCase))
                continue;
            for (int j = i + 1; j < Math.Min(pairs.Count, i + 8); j++)
            {
                if (pairs[j].Code == 70 && int.TryParse(pairs[j].Value, out int unit)) return unit;
            }
        }
        // Birim bilgisi yoksa otomatik m varsayılmaz; kullanıcı bilinçli onay
        // göstermelidir. Böylece mm/cm DXF'ler yanlışlıkla 1000/100 kat büyük
        // alan hesabına girmez.
        return 0;
    }

    /// <summary>
    /// An undefined unit (0) maps to 1, matching metres, while the caller reports it through
    /// UnitDefined. Codes outside this list throw.
    /// </summary>
    private static decimal UnitScaleToMeter(int insUnits) => insUnits switch
    {
        0 => 1m,
        1 => 0.0254m, // in
        2 => 0.3048m, // ft
        4 => 0.001m,  // mm
        5 => 0.01m,   // cm
        6 => 1m,      // m
        10 => 0.9144m, // yd
        14 => 0.1m,   // dm
        _ => throw new InvalidDataException($"DXF $INSUNITS={insUnits} birimi desteklenmiyor. Dosyayı m, cm, mm, in, ft, yd veya dm birimlerinden biriyle dışa aktarın.")
    };
    /// <summary>
    /// Labels use the same codes as UnitScaleToMeter. Unknown codes get a fallback label, but
    /// UnitScaleToMeter throws for them before this is reached in the DXF reader.
    /// </summary>
    private static string UnitLabel(int insUnits) => insUnits switch
    {
        0 => "tanımsız (metre yalnız kullanıcı onayıyla)",
        1 => "in",
        2 => "ft",
        4 => "mm",
        5 => "cm",
        6 => "m",
        10 => "yd",
        14 => "dm",
        _ => "desteklenmeyen"
    };

    /// <summary>DXF'ten okunan sınır; kaynak türü, katman ve birim bilgisiyle.</summary>
    internal sealed record DxfImportResult(
        List<FoundationPlanPoint> Polygon,
        string SourceEntity,
        string SourceLayer,
        decimal UnitScaleToMeter,
        string UnitLabel,
        bool UnitDefined,
        string SelectionMethod);

    /// <summary>
    /// Üçgen ağ -> MITC4 dönüşümü için ara aşama çıktısı.
    /// </summary>
    internal sealed record BoundaryTriangulation(
        List<FoundationPlanPoint> Nodes,
        List<int[]> Triangles,
        decimal ExactArea,
        decimal MeshArea,
        int RefinementLevel,
        decimal EffectiveTarget);

    /// <summary>
    /// Quads holds counterclockwise node indices into Nodes, and QuadPolygons holds copies of the
    /// same corners in the same order. SourceTriangleCount is the triangle count after refinement.
    /// </summary>
    internal sealed record BoundaryQuadMesh(
        List<FoundationPlanPoint> Nodes,
        List<int[]> Quads,
        List<FoundationPlanPoint[]> QuadPolygons,
        decimal ExactArea,
        decimal MeshArea,
        int SourceTriangleCount,
        int RefinementLevel,
        decimal EffectiveTarget);
}
