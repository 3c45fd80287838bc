/*
 * Spreads a column load N with moments Mx and My over a rectangular footing as point loads at the
 * centres of a grid of cells, using a planar contact pressure that is clipped at zero so no cell
 * takes tension. Yay fills an Izgara with the grid and starts from the linear elastic solution. It
 * then refines the plane q0 + qx·x + qy·y by Newton steps until the clipped pressures reproduce N
 * and both moments. Kalint measures the mismatch and Coz3 solves each step. If the resultant
 * reaches the footing edge or the iteration fails, the load is returned as one point.
 */
namespace KazikTemelleri.Hesap;

public static class CiftTemelEksantrikYayilim
{
    /// <summary>
    /// Uses the same cell counts as Yay, about 0.25 m per cell held to 6–24 per side; e.g. bx = 2 m
    /// gives 8 cells and bx = 10 m gives 24.
    /// </summary>
    public static double HucreAlaniM2(double bx, double by)
    {
        var nx = System.Math.Clamp((int)System.Math.Ceiling(bx / 0.25), 6, 24);
        var ny = System.Math.Clamp((int)System.Math.Ceiling(by / 0.25), 6, 24);
        return bx * by / (nx * ny);
    }

    public static Sonuc Yay(double cx, double cy, double bx, double by, double nKn, double mxKnM, double myKnM)
    {
        var g = new Izgara();
        g.N = nKn;
        var noktalar = new System.Collections.Generic.List<(double x, double y, double P)>();
        // A zero load or size would divide by zero below, so the load stays as one central point
        // with both flags false.
        if (g.N <= 1e-9 || bx <= 1e-9 || by <= 1e-9)
        {
            noktalar.Add((cx, cy, g.N));
            return new Sonuc(noktalar, false, false, 0, 0);
        }
        g.EksX = myKnM / g.N;
        g.EksY = -mxKnM / g.N;
        var nx = System.Math.Clamp((int)System.Math.Ceiling(bx / 0.25), 6, 24);
        var ny = System.Math.Clamp((int)System.Math.Ceiling(by / 0.25), 6, 24);
        g.HucreAlani = bx * by / (nx * ny);
        g.Xler = new double[nx * ny];
        g.Yler = new double[nx * ny];
        for (int ix = 0; ix < nx; ix++)
        {
            for (int iy = 0; iy < ny; iy++)
            {
                g.Xler[ix * ny + iy] = -bx / 2.0 + bx * (ix + 0.5) / nx;
                g.Yler[ix * ny + iy] = -by / 2.0 + by * (iy + 0.5) / ny;
            }
        }
        // A resultant on or beyond the edge cannot be carried by compression only, so the load
        // becomes one point pulled just inside the footing.
        if (System.Math.Abs(g.EksX) >= bx / 2d - 1e-9 || System.Math.Abs(g.EksY) >= by / 2d - 1e-9)
        {
            noktalar.Add((cx + System.Math.Clamp(g.EksX, -bx / 2d + 1e-6, bx / 2d - 1e-6), cy + System.Math.Clamp(g.EksY, -by / 2d + 1e-6, by / 2d - 1e-6), g.N));
            return new Sonuc(noktalar, true, true, g.EksX, g.EksY);
        }
        var alan = bx * by;
        // First guess is N/A + M·x/I, since I = by·bx³/12 turns 12·N·ex/(A·bx²) into N·ex/Ix; it
        // is already exact when no cell goes negative.
        var q0 = g.N / alan;
        var qx = 12.0 * g.N * g.EksX / (alan * bx * bx);
        var qy = 12.0 * g.N * g.EksY / (alan * by * by);
        var flag = false;
        for (int iter = 0; iter < 80; iter++)
        {
            var r = Kalint(q0, qx, qy, ref g);
            // Force and moment errors are scaled by N, N·bx and N·by so one dimensionless
            // tolerance covers all three.
            var norm = System.Math.Abs(r[0]) / g.N + System.Math.Abs(r[1]) / (g.N * bx) + System.Math.Abs(r[2]) / (g.N * by);
            if (norm < 1e-9)
            {
                flag = true;
                break;
            }
            // Forward-difference Jacobian with steps relative to each unknown, floored at 1e-6 so
            // a zero value still gets a usable step.
            var dq0 = System.Math.Max(1e-6, System.Math.Abs(q0) * 1e-6);
            var dqx = System.Math.Max(1e-6, System.Math.Abs(qx) * 1e-6 + 1e-9);
            var dqy = System.Math.Max(1e-6, System.Math.Abs(qy) * 1e-6 + 1e-9);
            var r1 = Kalint(q0 + dq0, qx, qy, ref g);
            var r2 = Kalint(q0, qx + dqx, qy, ref g);
            var r3 = Kalint(q0, qx, qy + dqy, ref g);
            var j = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                j[i, 0] = (r1[i] - r[i]) / dq0;
                j[i, 1] = (r2[i] - r[i]) / dqx;
                j[i, 2] = (r3[i] - r[i]) / dqy;
            }
            double[] adim;
            if (!Coz3(j, new[] { -r[0], -r[1], -r[2] }, out adim))
                break;
            // Halves the step up to 12 times until the error drops; if none does, the last
            // fraction tried, 2⁻¹², is still applied.
            var oran = 1.0;
            for (int ls = 0; ls < 12; ls++)
            {
                var rt = Kalint(q0 + oran * adim[0], qx + oran * adim[1], qy + oran * adim[2], ref g);
                var normT = System.Math.Abs(rt[0]) / g.N + System.Math.Abs(rt[1]) / (g.N * bx) + System.Math.Abs(rt[2]) / (g.N * by);
                if (normT < norm)
                    break;
                oran *= 0.5;
            }
            q0 += oran * adim[0];
            qx += oran * adim[1];
            qy += oran * adim[2];
        }
        // No convergence within 80 steps, or a singular Jacobian, ends in the same single clamped
        // point as the edge case.
        if (!flag)
        {
            noktalar.Add((cx + System.Math.Clamp(g.EksX, -bx / 2.0, bx / 2.0), cy + System.Math.Clamp(g.EksY, -by / 2.0, by / 2.0), g.N));
            return new Sonuc(noktalar, true, true, g.EksX, g.EksY);
        }
        var kismi = false;
        double toplam = 0;
        var list = new System.Collections.Generic.List<(double, double, double)>();
        for (int i = 0; i < g.Xler.Length; i++)
        {
            var q = q0 + qx * g.Xler[i] + qy * g.Yler[i];
            // A negative cell marks partial contact; it carries no load and is left out of the
            // point list.
            if (q < 0)
                kismi = true;
            var p = System.Math.Max(0.0, q) * g.HucreAlani;
            if (p <= 0)
                continue;
            toplam += p;
            list.Add((cx + g.Xler[i], cy + g.Yler[i], p));
        }
        // Rescales the cell loads so they sum to exactly N, removing what the tolerance left over.
        var carpan = toplam > 1e-12 ? g.N / toplam : 1.0;
        foreach (var (x, y, p) in list)
            noktalar.Add((x, y, p * carpan));
        return new Sonuc(noktalar, kismi, false, g.EksX, g.EksY);
    }

    /// <summary>
    /// Gaussian elimination with partial pivoting on the augmented 3×4 matrix; a pivot below 1e-14
    /// returns false with a zero vector.
    /// </summary>
    private static bool Coz3(double[,] a0, double[] b0, out double[] x)
    {
        var m = new double[3, 4];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
                m[i, j] = a0[i, j];
            m[i, 3] = b0[i];
        }
        for (int k = 0; k < 3; k++)
        {
            int p = k;
            for (int i = k + 1; i < 3; i++)
                if (System.Math.Abs(m[i, k]) > System.Math.Abs(m[p, k]))
                    p = i;
            if (System.Math.Abs(m[p, k]) < 1e-14)
            {
                x = new double[3];
                return false;
            }
            if (p != k)
                for (int j = 0; j < 4; j++)
                    (m[k, j], m[p, j]) = (m[p, j], m[k, j]);
            for (int i = k + 1; i < 3; i++)
            {
                var f = m[i, k] / m[k, k];
                for (int j = k; j < 4; j++)
                    m[i, j] -= f * m[k, j];
            }
        }
        x = new double[3];
        for (int i = 2; i >= 0; i--)
        {
            double s = m[i, 3];
            for (int j = i + 1; j < 3; j++)
                s -= m[i, j] * x[j];
            x[i] = s / m[i, i];
        }
        return true;
    }

    /// <summary>
    /// Force, x-moment and y-moment errors of the zero-clipped plane against N, N·ex and N·ey.
    /// </summary>
    private static double[] Kalint(double q0, double qx, double qy, ref Izgara g)
    {
        double n = 0, mx = 0, my = 0;
        for (int i = 0; i < g.Xler.Length; i++)
        {
            var q = System.Math.Max(0.0, q0 + qx * g.Xler[i] + qy * g.Yler[i]);
            n += q * g.HucreAlani;
            mx += q * g.Xler[i] * g.HucreAlani;
            my += q * g.Yler[i] * g.HucreAlani;
        }
        return new[] { n - g.N, mx - g.N * g.EksX, my - g.N * g.EksY };
    }

    public sealed record Sonuc(System.Collections.Generic.List<(double x, double y, double P)> Noktalar, bool KismiTemas, bool KenaraToplandi, double EksX, double EksY);

    /// <summary>
    /// Cell centres are relative to the footing centre and stored at index ix·ny + iy.
    /// </summary>
    private struct Izgara
    {
        public double[] Xler;
        public double[] Yler;
        public double HucreAlani;
        public double N;
        public double EksX;
        public double EksY;
    }
}
