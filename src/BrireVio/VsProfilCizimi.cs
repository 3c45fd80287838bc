/*
 * Draws a shear-wave velocity versus depth chart into a given rectangle with GDI+. Ciz scans the
 * records and the foundation depth to set both axis ceilings, picks rounded grid steps through
 * GuzelAdim, and stores the plot rectangle and ceilings in a Plot value. VxOf and DyOf then map
 * values to pixels, so the ceilings must be filled in before either is called. Grid, layer steps,
 * the dashed foundation line and the Vs30 note are drawn in that order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrireVio.Models;

namespace BrireVio
{
    /// <summary>
    /// Vs derinlik grafiği (derinlik 0'da üstte, Vs sağa artar).
    /// </summary>
    internal static class VsProfilCizimi
    {
        /// <summary>
        /// Rounds a raw step up to 1, 2, 5 or 10 times a power of ten. For example, 240 gives
        /// ac=100 and kesir=2.4, which rounds to 5, so the step is 500.
        /// </summary>
        private static double GuzelAdim(double ham)
        {
            // The negated comparison also catches NaN, so zero, negative, NaN and infinite input
            // all fall back to a step of 1.
            if (!(ham > 0) || double.IsInfinity(ham)) return 1;
            var ac = Math.Pow(10, Math.Floor(Math.Log10(ham)));
            var kesir = ham / ac;
            var guzel = kesir <= 1 ? 1 : kesir <= 2 ? 2 : kesir <= 5 ? 5 : 10;
            // Steps under 1 become 1. For example, 0.3 would round to 0.5 and is raised to 1.
            return Math.Max(1, guzel * ac);
        }

        /// <summary>
        /// Passed by ref to the mapping helpers so the struct is not copied on every call.
        /// </summary>
        private struct Plot
        {
            public RectangleF plot;
            public double vEksen; // Vs ekseni tavanı (m/s)
            public double dEksen; // derinlik ekseni tavanı (m)
        }

        private static float VxOf(double v, ref Plot p)
            => p.plot.Left + (float)(v / p.vEksen) * p.plot.Width;

        /// <summary>
        /// Depth grows downward, so depth 0 sits on the plot's top edge.
        /// </summary>
        private static float DyOf(double d, ref Plot p)
            => p.plot.Top + (float)(d / p.dEksen) * p.plot.Height;

        /// <summary>
        /// Vs kademelerini <paramref name="alan"/> içine çizer: üstte Vs ekseni, solda derinlik,
        /// temel derinliği kesikli çizgi, Vs30 notu. <paramref name="olcek"/> yazı ve çizgi
        /// kalınlıklarını büyütür (rapor görseli için); başlık null ise yazılmaz.
        /// </summary>
        public static void Ciz(Graphics g, RectangleF alan, System.Collections.Generic.IReadOnlyList<VsProfileRecord> kayitlar,
            decimal temelDerinligi, decimal vs30, float olcek, string yaziTipi, string? baslik)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float k = Math.Max(0.5f, olcek);
            using var yazi = new Font(yaziTipi, 8.5f * k);
            using var kalin = new Font(yaziTipi, 9.5f * k, FontStyle.Bold);
            // Leaves 22 units per scale step for the optional title and 24 for the Vs tick labels
            // above the plot.
            float ust = alan.Top + (baslik == null ? 0 : 22f * k) + 24f * k;
            var p = new Plot
            {
                plot = new RectangleF(alan.Left + 48f * k, ust, Math.Max(10f, alan.Width - 60f * k), Math.Max(10f, alan.Bottom - ust - 26f * k)),
            };
            if (baslik != null) g.DrawString(baslik, kalin, Brushes.Black, alan.Left, alan.Top);
            // Depth starts from the foundation depth (at least 1) so its dashed line always falls
            // inside the plot.
            double vMax = 0, dMax = Math.Max(1, (double)temelDerinligi);
            foreach (var r in kayitlar)
            {
                vMax = Math.Max(vMax, (double)r.ShearWaveVelocity);
                dMax = Math.Max(dMax, (double)Math.Max(r.StartDepth, r.EndDepth));
            }
            // Velocity is floored at 100. For example, vMax=380 gives a raw step of 76, which
            // rounds to 100, and the ceiling becomes ceil(399/100)*100 = 400.
            double vAdim = GuzelAdim(Math.Max(vMax, 100) / 5);
            double dAdim = GuzelAdim(dMax / 6);
            p.vEksen = Math.Ceiling(Math.Max(vMax, 100) * 1.05 / vAdim) * vAdim;
            p.dEksen = Math.Ceiling(dMax / dAdim) * dAdim;

            using var izgara = new Pen(Color.Gainsboro, 1f * k);
            // The 1e-9 tolerance keeps the final line at the ceiling from being dropped by
            // floating-point drift in the repeated additions.
            for (double v = 0; v <= p.vEksen + 1e-9; v += vAdim)
            {
                float x = VxOf(v, ref p);
                g.DrawLine(izgara, x, p.plot.Top, x, p.plot.Bottom);
                g.DrawString(v.ToString("0"), yazi, Brushes.DimGray, x - 10f * k, p.plot.Top - 16f * k);
            }
            for (double d = 0; d <= p.dEksen + 1e-9; d += dAdim)
            {
                float y = DyOf(d, ref p);
                g.DrawLine(izgara, p.plot.Left, y, p.plot.Right, y);
                g.DrawString(d.ToString("0.#"), yazi, Brushes.DimGray, alan.Left, y - 7f * k);
            }
            g.DrawRectangle(Pens.DimGray, p.plot.X, p.plot.Y, p.plot.Width, p.plot.Height);
            g.DrawString("Vs (m/s)", yazi, Brushes.DimGray, p.plot.Right - 60f * k, p.plot.Top - 30f * k);

            // Each record is a vertical segment at its Vs, joined to the next one by a horizontal
            // step at the boundary depth.
            using var profil = new Pen(Color.RoyalBlue, 2.2f * k);
            // Records are joined in list order; each one starts with a horizontal step from where
            // the previous one ended.
            PointF? onceki = null;
            foreach (var r in kayitlar)
            {
                float x = VxOf((double)r.ShearWaveVelocity, ref p);
                // Min and max let a record with reversed start and end depths still draw from top
                // to bottom.
                float y1 = DyOf((double)Math.Min(r.StartDepth, r.EndDepth), ref p);
                float y2 = DyOf((double)Math.Max(r.StartDepth, r.EndDepth), ref p);
                if (onceki is { } o) g.DrawLine(profil, o.X, o.Y, x, y1);
                g.DrawLine(profil, x, y1, x, y2);
                onceki = new PointF(x, y2);
            }

            using var temel = new Pen(Color.Firebrick, 1.5f * k) { DashStyle = DashStyle.Dash };
            float ty = DyOf((double)temelDerinligi, ref p);
            g.DrawLine(temel, p.plot.Left, ty, p.plot.Right, ty);
            g.DrawString($"Df = {temelDerinligi:0.##} m", yazi, Brushes.Firebrick, p.plot.Left + 4f * k, ty + 2f * k);
            // A Vs30 of zero or less leaves the note out.
            if (vs30 > 0)
                g.DrawString($"Vs30 = {vs30:0} m/s", kalin, Brushes.Black, p.plot.Right - 150f * k, p.plot.Bottom - 22f * k);
        }
    }
}
