using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core
{
    /// <summary>
    /// A slip surface: a circular arc (<see cref="SurfaceKind.Circular"/>), an arc combined with a
    /// contact line (<see cref="SurfaceKind.Composite"/>) or a user-drawn polyline
    /// (<see cref="SurfaceKind.Polygonal"/>, <see cref="Path"/>). <see cref="AsCircle"/> gives the
    /// surface's centre and radius as a <see cref="SlipCircle"/>.
    /// </summary>
    public sealed class SlipSurface
    {
        private readonly Polyline hardBoundary;
        private readonly Polyline compositePath;
        private readonly SurfaceKind kind;

        /// <summary>
        /// Only a polygonal surface receives a path, and only a composite surface receives a
        /// contact line.
        /// </summary>
        private SlipSurface(SurfaceKind kind, double centerX, double centerY, double radius, Polyline hardBoundary, Polyline path = null)
        {
            this.kind = kind;
            CenterX = centerX;
            CenterY = centerY;
            Radius = radius;
            this.hardBoundary = hardBoundary;
            compositePath = path;
        }

        public Polyline Path => compositePath;

        public SurfaceKind Kind => kind;

        /// <summary>
        /// Whether the moment centre was given explicitly (see <see cref="MakeArc"/>).
        /// </summary>
        public bool MomentCentreDefined { get; private set; }

        public double CenterX { get; private set; }

        public double CenterY { get; private set; }

        public double Radius { get; private set; }

        /// <summary>A plain circular surface.</summary>
        public static SlipSurface FromCircle(SlipCircle c) => new SlipSurface(SurfaceKind.Circular, c.CenterX, c.CenterY, c.Radius, null);

        /// <summary>A plain circular surface from an explicit center and radius.</summary>
        public static SlipSurface FromCircle(double cx, double cy, double r) => new SlipSurface(SurfaceKind.Circular, cx, cy, r, null);

        /// <summary>
        /// A circular arc combined with the contact line <paramref name="hardBoundary"/>; the
        /// surface follows whichever of the two lies higher.
        /// </summary>
        public static SlipSurface MakeComposite(double cx, double cy, double r, Polyline hardBoundary) => new SlipSurface(SurfaceKind.Composite, cx, cy, r, hardBoundary);

        /// <summary>
        /// A polyline surface through <paramref name="points"/> with an explicitly given moment
        /// centre and radius.
        /// </summary>
        public static SlipSurface MakeArc(IReadOnlyList<Pt> points, double centerX, double centerY, double radius)
        {
            // The explicit centre and radius replace the circle that MakePolygonal derives.
            var s = MakePolygonal(points);
            s.CenterX = centerX;
            s.CenterY = centerY;
            s.Radius = radius;
            s.MomentCentreDefined = true;
            return s;
        }

        /// <summary>A user-drawn polyline surface; its centre and radius are those of the circle
        /// spanning its x-extent down to its lowest point.</summary>
        public static SlipSurface MakePolygonal(IReadOnlyList<Pt> points)
        {
            var path = new Polyline(points);
            // The first and last points are taken as the x-extent, so the points are expected in x
            // order.
            double xmin = points[0].X, xmax = points[points.Count - 1].X;
            double ymin = points.Min(pt => pt.Y);
            double cx = (xmin + xmax) / 2;
            double rx = Math.Max(xmax - xmin, 1e-6);
            double ry = Math.Max((points[0].Y + points[points.Count - 1].Y) / 2 - ymin, 1e-6);
            // This is the circle through a chord and its sagitta: chord 20 with sagitta 4 gives R
            // = 2 + 400/32 = 14.5, centred 14.5 above the lowest point. The 1e-6 floors keep the
            // division finite for flat or single-x input.
            double rz = ry / 2 + rx * rx / (8 * ry);
            return new SlipSurface(SurfaceKind.Polygonal, cx, ymin + rz, rz, null, path);
        }

        public SlipCircle AsCircle() => new SlipCircle(CenterX, CenterY, Radius);

        /// <summary>Lower surface y at <paramref name="x"/>: for <see cref="SurfaceKind.Circular"/>
        /// just the circular arc; for <see cref="SurfaceKind.Composite"/> the higher of the arc and
        /// the contact line; for <see cref="SurfaceKind.Polygonal"/> a linear interpolation along
        /// the path.</summary>
        public double YAt(double x)
        {
            if (Kind == SurfaceKind.Polygonal)
            {
                return compositePath != null ? compositePath.YAt(x) : double.NaN;
            }
            double arcY = CircleGeometry.LowerArcY(CenterX, CenterY, Radius, x);
            if (Kind == SurfaceKind.Circular || hardBoundary == null) return arcY;
            double hardY = hardBoundary.YAt(x);
            // Where the arc is undefined the result is NaN even if the contact line is defined.
            // Math.Max also returns NaN when the contact line is NaN.
            return double.IsNaN(arcY) ? double.NaN : Math.Max(arcY, hardY);
        }

        private sealed class BreakIter : IEnumerable<double> {
            public BreakIter(SlipSurface o, double x0, double x1) { this.o = o; this.x0 = x0; this.x1 = x1; }
            readonly SlipSurface o;
            readonly double x0, x1;
            public IEnumerator<double> GetEnumerator() {
                if (o.Kind == SurfaceKind.Circular) yield break;
                if (o.Kind == SurfaceKind.Composite) {
                    if (o.hardBoundary != null) foreach (var pt in o.hardBoundary.Points) if (pt.X > x0 + Geometry.Eps && pt.X < x1 - Geometry.Eps) yield return pt.X;
                    yield break;
                }
                // For a polygonal surface, the path vertices strictly inside (x0, x1) are yielded,
                // shrunk by Geometry.Eps at both ends.
                var xs = o.compositePath.Points.Select(pt => pt.X)
                    .Where(x => x > x0 + Geometry.Eps && x < x1 - Geometry.Eps).ToList();
                foreach (var v in xs) yield return v;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// x-values between <paramref name="x0"/> and <paramref name="x1"/> where the lower surface
        /// can change its shape; the slicer adds them to its slice boundaries.
        /// </summary>
        public IEnumerable<double> BreakXsBetween(double x0, double x1) => new BreakIter(this, x0, x1);

        /// <summary>True when a Composite surface's contact line lies above the arc at
        /// <paramref name="x"/>.</summary>
        public bool IsOnHardBoundary(double x)
        {
            if (Kind == SurfaceKind.Circular || hardBoundary == null) return false;
            double arcY = CircleGeometry.LowerArcY(CenterX, CenterY, Radius, x);
            // The 1e-9 threshold is stricter than the 1e-6 used by HasFlatSegment and by the
            // slicer's flat count.
            return !double.IsNaN(arcY) && hardBoundary.YAt(x) > arcY + 1e-9;
        }

        /// <summary>Whether the lower surface has any flat (contact line) segment on <c>[x0, x1]</c>,
        /// sampled at 41 evenly spaced points.</summary>
        public bool HasFlatSegment(double x0, double x1)
        {
            if (Kind == SurfaceKind.Circular || hardBoundary == null) return false;
            const int samples = 40;
            for (int i = 0; i <= samples; i++)
            {
                double x = x0 + (x1 - x0) * i / samples;
                double arcY = CircleGeometry.LowerArcY(CenterX, CenterY, Radius, x);
                if (!double.IsNaN(arcY) && hardBoundary.YAt(x) > arcY + 1e-6) return true;
            }
            return false;
        }

        public List<Pt> Sample(double x0, double x1, int count = 40)
        {
            var result = new List<Pt>(count + 1);
            for (int i = 0; i <= count; i++)
            {
                double x = x0 + (x1 - x0) * i / count;
                double y = YAt(x);
                // Undefined or infinite points are dropped, so the list can hold fewer than count
                // + 1 points.
                if (double.IsNaN(y) || double.IsInfinity(y)) continue;
                result.Add(new Pt(x, y));
            }
            return result;
        }

        public override string ToString() => string.Concat(Kind == SurfaceKind.Circular ? "Renvefen.CircularArcSurface" : "Renvefen.ArcPlusLineSurface", "Renvefen.CircleAttr", "Renvefen.CenterAttr", CenterX.ToString("F4"), ", ", CenterY.ToString("F4"), ")", "Renvefen.RadiusAttr", Radius.ToString("F4"));
    }
}
