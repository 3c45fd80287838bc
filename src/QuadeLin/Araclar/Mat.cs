/*
 * Numeric helpers for the tools: least-squares line fits, with or without an intercept, returned
 * as a Dogru record with R² and point count; piecewise linear interpolation; a natural cubic
 * spline; and degree/radian conversion. Interp and Spline expect points sorted by ascending X.
 * Spline solves its second derivatives once in the constructor, and Y, Y1 and Y2 then use a binary
 * search to pick the segment that holds x.
 */
namespace QuadeLin.Araclar;

/// <summary>Araçlar için ortak sayısal yardımcılar: regresyon, ara değer, spline, açı dönüşümü.</summary>
public static class Mat
{
    /// <summary>Doğru denklemi y = Kesen + Egim·x; belirlilik katsayısı R² ve nokta sayısı N ile.</summary>
    public sealed record Dogru(double Egim, double Kesen, double R2, int N)
    {
        /// <summary>Verilen x için y değeri.</summary>
        public double Y(double x) => Kesen + Egim * x;

        /// <summary>Verilen y için x değeri; eğim sıfırsa NaN.</summary>
        public double XDe(double y) => Math.Abs(Egim) < 1e-300 ? double.NaN : (y - Kesen) / Egim;
    }

    /// <summary>En küçük kareler doğru uydurması (y = a + b·x) + belirlilik katsayısı R².</summary>
    public static Dogru? Regresyon(IReadOnlyList<(double X, double Y)> p)
    {
        // Fewer than two points, or X values that are all equal (sxx near zero), give null because
        // the slope is undefined.
        if (p.Count < 2) return null;
        var orX = p.Average(t => t.X);
        var ort = p.Average(t => t.Y);
        var sxx = p.Sum(t => (t.X - orX) * (t.X - orX));
        if (sxx < 1e-300) return null;
        var sxy = p.Sum(t => (t.X - orX) * (t.Y - ort));
        var syy = p.Sum(t => (t.Y - ort) * (t.Y - ort));
        var egim = sxy / sxx;
        var kesen = ort - egim * orX;
        // This is the squared correlation, and a constant Y is treated as a perfect fit. Example:
        // (0,1),(1,3),(2,5) gives sxx=2, sxy=4, syy=8, slope 2, intercept 1 and R²=16/16=1.
        var r2 = syy < 1e-300 ? 1 : (sxy * sxy) / (sxx * syy);
        return new Dogru(Egim: egim, Kesen: kesen, R2: r2, N: p.Count);
    }

    /// <summary>Orijinden zorunlu doğru uydurması (y = k·x).</summary>
    public static Dogru? RegresyonOrijin(IReadOnlyList<(double X, double Y)> p)
    {
        if (p.Count < 1) return null;
        var sxx = p.Sum(t => t.X * t.X);
        if (sxx < 1e-300) return null;
        // k is Σxy/Σx², but R² compares residuals with the mean of Y, so it can go negative when
        // the forced-origin line fits worse than that mean.
        var k = p.Sum(t => t.X * t.Y) / sxx;
        var ort = p.Average(t => t.Y);
        var sstot = p.Sum(t => (t.Y - ort) * (t.Y - ort));
        var sshata = p.Sum(t => (t.Y - k * t.X) * (t.Y - k * t.X));
        var r2 = sstot < 1e-300 ? 1 : 1 - sshata / sstot;
        return new Dogru(Egim: k, Kesen: 0, R2: r2, N: p.Count);
    }

    /// <summary>Düğüm noktaları arasında doğrusal ara değer. Aralık dışıysa null.</summary>
    public static double? Interp(IReadOnlyList<(double X, double Y)> p, double x)
    {
        if (p.Count == 0) return null;
        // A single point matches only when x is within 1e-12 of its X.
        if (p.Count == 1) return Math.Abs(p[0].X - x) < 1e-12 ? p[0].Y : null;
        if (x < p[0].X - 1e-12 || x > p[^1].X + 1e-12) return null;
        // The scan stops at the first segment whose right end reaches x. Example: for (0,0),(2,4)
        // and x=0.5, the result is 0+4·0.5/2=1.
        for (var i = 0; i < p.Count - 1; i++)
            if (x <= p[i + 1].X + 1e-12)
            {
                var dx = p[i + 1].X - p[i].X;
                // A zero-width segment from duplicate X values returns the left Y instead of
                // dividing by zero.
                return Math.Abs(dx) < 1e-300 ? p[i].Y : p[i].Y + (p[i + 1].Y - p[i].Y) * (x - p[i].X) / dx;
            }
        return p[^1].Y;
    }

    /// <summary>x düğümlerinde (x artan olmalı) değer + 1./2. türev verebilen doğal kübik spline
    /// (aralık dışında en yakın parçanın polinomu devam eder).</summary>
    public sealed class Spline
    {
        private readonly double[] xs, d, d2;
        public Spline(IReadOnlyList<(double X, double Y)> noktalar)
        {
            var n = noktalar.Count;
            xs = noktalar.Select(p => p.X).ToArray();
            d = noktalar.Select(p => p.Y).ToArray();
            d2 = new double[n];
            // With fewer than three points d2 stays all zero, so the curve is linear or constant.
            if (n < 3) return;
            var dx = new double[n];
            var dy = new double[n];
            var diag = new double[n];
            var rhs = new double[n];
            // Unit diagonals with zero right-hand sides at both ends force the natural-spline
            // condition of zero second derivative there.
            diag[0] = 1;
            diag[n - 1] = 1;
            for (var i = 1; i < n - 1; i++)
            {
                var h1 = xs[i] - xs[i - 1];
                var h2 = xs[i + 1] - xs[i];
                dx[i] = h1;
                diag[i] = 2.0 * (h1 + h2);
                dy[i] = h2;
                // dx is the sub-diagonal and dy the super-diagonal of the tridiagonal system for
                // the second derivatives.
                rhs[i] = 6.0 * ((d[i + 1] - d[i]) / h2 - (d[i] - d[i - 1]) / h1);
            }
            // This is Thomas-algorithm forward elimination. dy[0]=0 and dx[n-1]=0 leave the
            // boundary rows as they are.
            for (var i = 1; i < n; i++)
            {
                var m = dx[i] / diag[i - 1];
                diag[i] -= m * dy[i - 1];
                rhs[i] -= m * rhs[i - 1];
            }
            d2[n - 1] = rhs[n - 1] / diag[n - 1];
            for (var i = n - 2; i >= 0; i--)
                d2[i] = (rhs[i] - dy[i] * d2[i + 1]) / diag[i];
        }

        public double XMin => xs[0];
        public double XMax => xs[^1];

        private int Parca(double xv)
        {
            var n = xs.Length;
            var idx = Array.BinarySearch(xs, xv);
            // The complement of a negative result is the insertion point, and one less is the left
            // node. Example: xs {0,1,2} with x=1.5 gives segment 1. The clamp extends the end
            // segments past the range.
            if (idx < 0) idx = ~idx - 1;
            return Math.Clamp(idx, 0, n - 2);
        }

        public double Y(double x)
        {
            if (xs.Length == 1) return d[0];
            var i = Parca(x);
            var h = xs[i + 1] - xs[i];
            var a = (xs[i + 1] - x) / h;
            var b = (x - xs[i]) / h;
            return a * d[i] + b * d[i + 1] + ((a * a * a - a) * d2[i] + (b * b * b - b) * d2[i + 1]) * h * h / 6.0;
        }

        public double Y1(double x)
        {
            if (xs.Length == 1) return 0;
            var i = Parca(x);
            var h = xs[i + 1] - xs[i];
            var a = (xs[i + 1] - x) / h;
            var b = (x - xs[i]) / h;
            // This is the analytic derivative of the polynomial in Y.
            return (d[i + 1] - d[i]) / h
                - (3.0 * a * a - 1.0) / 6.0 * h * d2[i]
                + (3.0 * b * b - 1.0) / 6.0 * h * d2[i + 1];
        }

        public double Y2(double x)
        {
            if (xs.Length < 3) return 0;
            var i = Parca(x);
            var h = xs[i + 1] - xs[i];
            var a = (xs[i + 1] - x) / h;
            var b = (x - xs[i]) / h;
            // The second derivative varies linearly between nodes.
            return a * d2[i] + b * d2[i + 1];
        }
    }

    public static double Rad(double deg) => deg * Math.PI / 180.0;
    public static double Der(double rad) => rad * 180.0 / Math.PI;
}
