using System.Collections.Generic;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Elle tıklanan ardışık noktaları tutan ve bitişte bunları çizgi parçalarına
    /// döken taslak çoklu çizgi.
    /// </summary>
    public sealed class PolylineDraft
    {
        private readonly List<Pt> pts = new List<Pt>();

        /// <summary>Şu ana kadar tıklanan, henüz parçalara dökülmemiş noktalar.</summary>
        public IReadOnlyList<Pt> Points => pts;

        /// <summary>Taslakta en az bir nokta varsa aktif.</summary>
        public bool Active => pts.Count > 0;

        /// <summary>Taslağa bir nokta ekler.</summary>
        public void Add(double x, double y) => pts.Add(new Pt(x, y));

        /// <summary>En son eklenen noktayı geri alır — hiç nokta yoksa hiçbir şey yapmaz.</summary>
        public void RemoveLast()
        {
            if (pts.Count > 0) pts.RemoveAt(pts.Count - 1);
        }

        /// <summary>Tüm noktaları siler.</summary>
        public void Clear() => pts.Clear();

        /// <summary>
        /// Noktaları ardışık çiftler hâlinde <see cref="DrawingSegment"/> (<c>Boundary</c> rolüyle)
        /// olarak döndürür; <paramref name="close"/> doğruysa ve en az üç nokta varsa son noktadan
        /// başlangıca bir parça daha eklenir. Ardından taslak boşaltılır.
        /// </summary>
        public List<DrawingSegment> Finish(bool close)
        {
            var parts = new List<DrawingSegment>();
            // Fewer than two points produce no segments.
            for (int i = 0; i + 1 < pts.Count; i++)
                parts.Add(new DrawingSegment(pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y));
            // Closing needs three points; with two, the closing segment would only retrace the
            // single existing one backwards.
            if (close && pts.Count > 2)
                parts.Add(new DrawingSegment(pts[pts.Count - 1].X, pts[pts.Count - 1].Y, pts[0].X, pts[0].Y));
            // The draft is emptied even when no segments were produced, so a one-point draft is
            // simply discarded.
            pts.Clear();
            return parts;
        }
    }
}
