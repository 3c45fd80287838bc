using System;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Seçili bir çizgi parçasını, EXTEND komutu gibi, doğrultusunda başka bir
    /// parçaya dokunana dek uzatır.
    /// </summary>
    public static class EditToolsExtend
    {
        public readonly record struct ExtendResult(
            bool Ok, int SegmentIndex, bool MovedEnd, double X, double Y, string Message);

        /// <summary>
        /// (x,y)'deki parça seçilir; tıklamaya en yakın ucu uzatılır. O uçtan, parçanın
        /// doğrultusunda bir ışın fırlatılır ve ışının kestiği en yakın diğer parçadaki
        /// nokta, uzatılan ucun yeni konumu olur. Işın hiçbir parçayı kesmezse başarısız
        /// sayılır. Sonuç <see cref="ExtendResult.Message"/>'ta açıklanır; belgeyi
        /// değiştirmek çağıranın işidir.
        /// </summary>
        public static ExtendResult Extend(
            System.Collections.Generic.IReadOnlyList<DrawingSegment> segments, double x, double y, double tolerance)
        {
            int idx = EditTools.HitTestSegment(segments, x, y, tolerance);
            if (idx < 0) return new ExtendResult(false, -1, false, 0, 0, "Uzatılacak parça bulunamadı.");

            DrawingSegment seg = segments[idx];
            double d1 = Dist(x, y, seg.X1, seg.Y1), d2 = Dist(x, y, seg.X2, seg.Y2);
            // When the click is equally far from both ends, end 2 is the one extended.
            bool movedEnd = d2 <= d1; // tıklamaya en yakın uç — onu uzatacağız
            double fx = movedEnd ? seg.X1 : seg.X2, fy = movedEnd ? seg.Y1 : seg.Y2; // sabit kalan uç
            double sx = movedEnd ? seg.X2 : seg.X1, sy = movedEnd ? seg.Y2 : seg.Y1; // uzatılan uç

            // The direction runs from the fixed end to the moving end, so the ray points outward
            // past the end being extended.
            double dx = sx - fx, dy = sy - fy;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1e-9) return new ExtendResult(false, idx, movedEnd, 0, 0, "Seçili parçanın boyu sıfır.");
            // After normalising, t is a distance in world units, which is what the message
            // reports. For (0,0)-(2,0) extended towards (5,-1)-(5,1), t=3 and the new end is
            // (5,0).
            dx /= len; dy /= len;

            double bestT = double.MaxValue, bestX = 0, bestY = 0;
            for (int i = 0; i < segments.Count; i++)
            {
                if (i == idx) continue;
                DrawingSegment o = segments[i];
                if (!RayHit(sx, sy, dx, dy, o, out double t, out double hx, out double hy)) continue;
                // The small threshold also rejects hits at the ray origin caused by rounding.
                if (t < 1e-6) continue; // uzatılan uç zaten bu parçanın üzerinde — uzatma değil
                if (t < bestT) { bestT = t; bestX = hx; bestY = hy; }
            }
            if (bestT == double.MaxValue)
                return new ExtendResult(false, idx, movedEnd, 0, 0, "Uzatma doğrultusunda parça yok.");

            return new ExtendResult(true, idx, movedEnd, bestX, bestY,
                $"Uzatıldı: {bestT:0.###} → ({bestX:0.###}; {bestY:0.###})");
        }

        // Işın / çizgi parçası kesişimi. Paralelse, kesişim ışının gerisindeyse ya da
        // parçanın dışındaysa başarısız döner.
        private static bool RayHit(double rx, double ry, double dx, double dy,
            DrawingSegment s, out double t, out double hx, out double hy)
        {
            t = 0; hx = 0; hy = 0;
            double ex = s.X2 - s.X1, ey = s.Y2 - s.Y1;
            // det is the 2D cross product of the ray direction and the segment direction, and is
            // zero when they are parallel.
            double det = dx * ey - dy * ex;
            if (Math.Abs(det) < 1e-12) return false; // paralel (ya da aynı doğru)
            double ox = s.X1 - rx, oy = s.Y1 - ry;
            t = (ox * ey - oy * ex) / det;
            double u = (ox * dy - oy * dx) / det;
            // The small slack on u keeps hits exactly at the other segment's ends from being lost
            // to rounding.
            if (t < 0 || u < -1e-9 || u > 1.000000001) return false;
            hx = rx + dx * t; hy = ry + dy * t;
            return true;
        }

        private static double Dist(double ax, double ay, double bx, double by)
            => Math.Sqrt((ax - bx) * (ax - bx) + (ay - by) * (ay - by));
    }
}
