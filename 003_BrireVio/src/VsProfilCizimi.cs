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
        private static double GuzelAdim(double ham)
        {
            // NaN, zero, negative or infinite input falls back to step 1.
            if (!(ham > 0) || double.IsInfinity(ham)) return 1;
            var ac = Math.Pow(10, Math.Floor(Math.Log10(ham)));
            var kesir = ham / ac;
            // Rounds up to 1, 2, 5 or 10 times a power of ten: 37 gives ac=10, kesir=3.7, step 50.
            var guzel = kesir <= 1 ? 1 : kesir <= 2 ? 2 : kesir <= 5 ? 5 : 10;
            // Step is never below 1, so 0.3 gives 1, not 0.5.
            return Math.Max(1, guzel * ac);
        }

        private struct Plot
        {
            public RectangleF plot;
            public double vEksen; // Vs ekseni tavanı (m/s)
            public double dEksen; // derinlik ekseni tavanı (m)
        }

        private static float VxOf(double v, ref Plot p)
            => p.plot.Left + (float)(v / p.vEksen) * p.plot.Width;

        private static float DyOf(double d, ref Plot p)
            => p.plot.Top + (float)(d / p.dEksen) * p.plot.Height;
    }
}
