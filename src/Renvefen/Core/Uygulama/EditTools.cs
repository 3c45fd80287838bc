using System;
using System.Collections.Generic;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Profil üzerinde nokta/parça seçme, yakalama (snap) ve zincir seçimi.
    /// </summary>
    public static class EditTools
    {
        /// <summary>
        /// (x,y)'ye en yakın <b>düğüm</b>ün dizini; <paramref name="tolerance"/>
        /// içinde yoksa ya da grafik yoksa <c>-1</c>.
        /// </summary>
        public static int HitTestNode(GeometryGraph graph, double x, double y, double tolerance)
        {
            // A null graph gives -1 without FindNode being called, so callers need only check for
            // a negative index.
            return graph?.FindNode(x, y, tolerance) ?? -1;
        }

        /// <summary>
        /// (x,y) noktasının düştüğü <b>alan</b>; grafik yoksa <c>null</c>.
        /// </summary>
        public static Region HitTestRegion(GeometryGraph graph, double x, double y)
        {
            return graph?.RegionAt(x, y);
        }

        /// <summary>
        /// (x,y)'ye en yakın <b>çizgi parçası</b>nın dizini; <paramref name="tolerance"/>
        /// içinde yoksa <c>-1</c>.
        /// </summary>
        public static int HitTestSegment(IReadOnlyList<DrawingSegment> segments, double x, double y, double tolerance)
        {
            // Starting the best distance at the tolerance means only segments within it can win.
            // An empty list returns -1.
            int best = -1;
            double bd = tolerance;
            for (int i = 0; i < segments.Count; i++)
            {
                double d = DistanceToSegment(x, y, segments[i]);
                // With <= a segment exactly at the tolerance still counts, and on equal distances
                // the later index wins.
                if (d <= bd) { bd = d; best = i; }
            }
            return best;
        }

        /// <summary>Noktadan bir parçaya en kısa uzaklık.</summary>
        public static double DistanceToSegment(double px, double py, DrawingSegment s)
        {
            double ax = s.X2 - s.X1, ay = s.Y2 - s.Y1;
            double len2 = ax * ax + ay * ay;
            // A degenerate segment is measured as a point, which avoids dividing by a near-zero
            // squared length.
            if (len2 < 1e-18) return Math.Sqrt((px - s.X1) * (px - s.X1) + (py - s.Y1) * (py - s.Y1));
            // Clamping t to [0,1] measures to the segment, not the infinite line. For (0,0)-(10,0)
            // and point (15,3), t=1.5 becomes 1, so the distance is to (10,0): sqrt(25+9) ≈ 5.83.
            double t = Math.Clamp(((px - s.X1) * ax + (py - s.Y1) * ay) / len2, 0, 1);
            double cx = s.X1 + t * ax, cy = s.Y1 + t * ay;
            return Math.Sqrt((cx - px) * (cx - px) + (cy - py) * (cy - py));
        }

        /// <summary>
        /// Yakalama sonucu: yakalanan nokta ve yakalama türü.
        /// </summary>
        public readonly struct SnapResult
        {
            /// <summary>Yakalanan X.</summary>
            public double X { get; }
            /// <summary>Yakalanan Y.</summary>
            public double Y { get; }
            /// <summary>"Node", "Segment", "Grid" ya da "" (yakalanmadı).</summary>
            public string Kind { get; }

            /// <summary>Yakalama yapıldı mı.</summary>
            public bool Snapped => Kind.Length > 0;

            /// <summary>Yakalanan nokta, tür belirtilerek.</summary>
            public SnapResult(double x, double y, string kind) { X = x; Y = y; Kind = kind; }
        }

        /// <summary>
        /// (x,y) için yakalama: önce en yakın düğüme, yoksa toleranstaki en yakın
        /// parça ucuna, o da yoksa ızgaraya (açıksa); hiçbiri değilse nokta olduğu gibi
        /// (boş tür) döner.
        /// </summary>
        public static SnapResult Snap(double x, double y,
            GeometryGraph graph, IReadOnlyList<DrawingSegment> segments,
            double tolerance, double gridStep, bool snapToGrid)
        {
            int ni = HitTestNode(graph, x, y, tolerance);
            // ni is only non-negative when the graph is non-null, so dereferencing graph here is
            // sound.
            if (ni >= 0) return new SnapResult(graph.Nodes[ni].X, graph.Nodes[ni].Y, "Node");

            // Toleranstaki en yakın parça ucuna kenetlen.
            double hit = tolerance;
            double hx = 0, hy = 0;
            bool any = false;
            foreach (DrawingSegment s in segments)
            {
                // Both ends of every segment are tested. With <= the last end at the smallest
                // distance wins, and ends shared by touching segments give the same point anyway.
                foreach ((double ex, double ey) in new[] { (s.X1, s.Y1), (s.X2, s.Y2) })
                {
                    double d = Math.Sqrt((ex - x) * (ex - x) + (ey - y) * (ey - y));
                    if (d <= hit) { hit = d; hx = ex; hy = ey; any = true; }
                }
            }
            if (any) return new SnapResult(hx, hy, "Segment");
            // Rounding uses Math.Round's default to-even midpoint rule. With step 5, x=7.4 gives
            // 5, and x=12.5 gives 2.5, which rounds to 2, so the result is 10, not 15.
            if (snapToGrid && gridStep > 0)
                return new SnapResult(
                    Math.Round(x / gridStep) * gridStep,
                    Math.Round(y / gridStep) * gridStep,
                    "Grid");
            return new SnapResult(x, y, string.Empty);
        }

        /// <summary>
        /// Topolojik zincir seçimi: tıklanan parçadan yola çıkıp uçlarında tolerans
        /// içinde buluşan parçaları ileri ve geri izler. Boşlukta ya da dallanmada durur.
        /// </summary>
        public static List<int> SelectChain(IReadOnlyList<DrawingSegment> segments, int startIndex, double tolerance)
        {
            var result = new List<int>();
            // An out-of-range start index returns an empty list instead of throwing.
            if (startIndex < 0 || startIndex >= segments.Count) return result;
            var used = new HashSet<int> { startIndex };
            result.Add(startIndex);
            // Önce ileri, sonra geri yönde izle.
            foreach (bool forward in new[] { true, false })
            {
                // Each pass restarts from the start segment's own end. The used set is shared, so
                // the backward pass never re-takes segments found going forward.
                var cur = segments[startIndex];
                double endX = forward ? cur.X2 : cur.X1;
                double endY = forward ? cur.Y2 : cur.Y1;
                while (true)
                {
                    var cand = new List<int>();
                    for (int i = 0; i < segments.Count; i++)
                    {
                        if (used.Contains(i)) continue;
                        var s = segments[i];
                        if (End(s.X1, s.Y1, endX, endY, tolerance) || End(s.X2, s.Y2, endX, endY, tolerance))
                            cand.Add(i);
                    }
                    // On a closed loop the start segment is already used, so the walk ends with no
                    // candidates instead of cycling.
                    if (cand.Count != 1) break; // boşluk ya da dallanma — dur
                    int next = cand[0];
                    var ns = segments[next];
                    // If both ends of the next segment lie within tolerance, its start end is
                    // taken as the joining end.
                    bool atStart = End(ns.X1, ns.Y1, endX, endY, tolerance);
                    endX = atStart ? ns.X2 : ns.X1;
                    endY = atStart ? ns.Y2 : ns.Y1;
                    used.Add(next);
                    // The result lists the start segment, then the forward chain, then the
                    // backward chain, so its order is not end-to-end along the chain.
                    result.Add(next);
                }
            }
            return result;
        }

        /// <summary>
        /// <paramref name="indices"/>'teki çizgi parçalarının uç noktalarını sırayla
        /// ekleyerek bir <see cref="Polyline"/> kurar.
        /// </summary>
        public static Polyline ChainToPolyline(IReadOnlyList<DrawingSegment> segments, IEnumerable<int> indices)
        {
            var pts = new List<Pt>();
            foreach (int i in indices)
            {
                // Both ends of every segment are added in their stored direction, so joints appear
                // twice and reversed segments are not flipped.
                pts.Add(new Pt(segments[i].X1, segments[i].Y1));
                pts.Add(new Pt(segments[i].X2, segments[i].Y2));
            }
            return new Polyline(pts);
        }

        private static bool End(double ax, double ay, double bx, double by, double tol)
            => (ax - bx) * (ax - bx) + (ay - by) * (ay - by) <= tol * tol;
    }
}
