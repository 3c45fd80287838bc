/*
 * Builds the 9×9 bending stiffness and nodal load vector of a thin-plate triangle with three
 * degrees of freedom per corner. DMatrisi gives the isotropic plate rigidity. B evaluates the
 * curvature–displacement matrix at an area-coordinate pair from the edge geometry, and K
 * integrates BᵀDB at three midside points. YayiliYuk lumps a uniform pressure onto the first
 * degree of freedom of each node (indices 0, 3 and 6).
 */
using System;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// İnce plak (DKT) eğilme üçgeni rijitlik matrisi.
///
/// Gauss toplamı: K = K + |A|/3 * Bᵀ·D·B;
/// Üçgen alanı  A = 0.5 * ((x2-x1)*(y3-y1)-(x3-x1)*(y2-y1)).
/// </summary>
public static class DktUcgen
{
    public static double[,] DMatrisi(double eKpa, double kalinlikM, double poisson)
    {
        // Flexural rigidity is E t³/(12(1−ν²)), in kN·m when E is in kPa and t in m; the twist
        // term is scaled by (1−ν)/2.
        double a = eKpa * Math.Pow(kalinlikM, 3) / (12 * (1 - poisson * poisson));
        return new double[,] { { a, a * poisson, 0 }, { a * poisson, a, 0 }, { 0, 0, a * (1 - poisson) / 2.0 } };
    }

    /// <summary>İşaretli üçgen alanı.</summary>
    public static double Alan(double x1, double y1, double x2, double y2, double x3, double y3) =>
        0.5 * ((x2 - x1) * (y3 - y1) - (x3 - x1) * (y2 - y1));

    /// <summary>
    /// (ksi, η) noktasında eğrilik–yer değiştirme matrisi {3×9}.
    /// </summary>
    public static double[,] B(
        double x1, double y1, double x2, double y2, double x3, double y3, double ksi, double eta)
    {
        // b is twice the signed area, positive for counterclockwise nodes. A zero-length edge or
        // collinear nodes make i, j, k or b zero divisors.
        double a = Alan(x1, y1, x2, y2, x3, y3); double b = 2 * a;
        // c,d, e,f and g,h are the coordinate differences of edges 2–3, 3–1 and 1–2; i, j and k
        // are their squared lengths.
        double c = x2 - x3, d = y2 - y3, e = x3 - x1, f = y3 - y1, g = x1 - x2, h = y1 - y2;
        double i = c * c + d * d, j = e * e + f * f, k = g * g + h * h;
        double l = -6 * c / i, m = -6 * e / j, n = -6 * g / k;
        double o = -6 * d / i, p = -6 * f / j, q = -6 * h / k;
        double r = 3 * c * d / i, s = 3 * e * f / j, t = 3 * g * h / k;
        double u = 3 * d * d / i, v = 3 * f * f / j, w = 3 * h * h / k;
        var x = new double[9]; var y = new double[9]; var z = new double[9]; var aa = new double[9];
        // Each of x, y, z and aa holds nine coefficients, one per degree of freedom, linear in ksi
        // and eta; they are mapped to x–y curvatures below.
        x[0] = n * (1 - 2 * ksi) + (m - n) * eta;
        x[1] = t * (1 - 2 * ksi) - (s + t) * eta;
        x[2] = -4 + 6 * (ksi + eta) + w * (1 - 2 * ksi) - eta * (v + w);
        x[3] = -n * (1 - 2 * ksi) + eta * (l + n);
        x[4] = t * (1 - 2 * ksi) - eta * (t - r);
        x[5] = -2 + 6 * ksi + w * (1 - 2 * ksi) + eta * (u - w);
        x[6] = -eta * (m + l);
        x[7] = eta * (r - s);
        x[8] = eta * (u - v);
        y[0] = -m * (1 - 2 * eta) - ksi * (n - m);
        y[1] = s * (1 - 2 * eta) - ksi * (s + t);
        y[2] = -4 + 6 * (ksi + eta) + v * (1 - 2 * eta) - ksi * (v + w);
        y[3] = ksi * (l + n);
        y[4] = ksi * (r - t);
        y[5] = ksi * (u - w);
        y[6] = m * (1 - 2 * eta) - ksi * (l + m);
        y[7] = s * (1 - 2 * eta) + ksi * (r - s);
        y[8] = -2 + 6 * eta + v * (1 - 2 * eta) + ksi * (u - v);
        z[0] = q * (1 - 2 * ksi) + eta * (p - q);
        z[1] = 1 + w * (1 - 2 * ksi) - eta * (v + w);
        z[2] = -t * (1 - 2 * ksi) + eta * (s + t);
        z[3] = -q * (1 - 2 * ksi) + eta * (o + q);
        z[4] = -1 + w * (1 - 2 * ksi) + eta * (u - w);
        z[5] = -t * (1 - 2 * ksi) - eta * (r - t);
        z[6] = -eta * (o + p);
        z[7] = eta * (u - v);
        z[8] = -eta * (r - s);
        aa[0] = -p * (1 - 2 * eta) - ksi * (q - p);
        aa[1] = 1 + v * (1 - 2 * eta) - ksi * (v + w);
        aa[2] = -s * (1 - 2 * eta) + ksi * (s + t);
        aa[3] = ksi * (o + q);
        aa[4] = ksi * (u - w);
        aa[5] = -ksi * (r - t);
        aa[6] = p * (1 - 2 * eta) - ksi * (o + p);
        aa[7] = -1 + v * (1 - 2 * eta) + ksi * (u - v);
        aa[8] = -s * (1 - 2 * eta) - ksi * (r - s);
        var bmat = new double[3, 9];
        for (int mm = 0; mm < 9; mm++)
        {
            // The rows give the x curvature, y curvature and twist, mapped from the ksi/eta terms
            // through the edge differences and divided by 2A.
            bmat[0, mm] = (f * x[mm] + h * y[mm]) / b;
            bmat[1, mm] = (-e * z[mm] - g * aa[mm]) / b;
            bmat[2, mm] = (-e * x[mm] - g * y[mm] + f * z[mm] + h * aa[mm]) / b;
        }
        return bmat;
    }

    /// <summary>9×9 üçgen elemanı — 3 noktalı Gauss kuadratürü.</summary>
    public static double[,] K(
        double x1, double y1, double x2, double y2, double x3, double y3,
        double eKpa, double kalinlikM, double poisson)
    {
        // The absolute area is used so that node order cannot flip the sign of the stiffness.
        double alan = System.Math.Abs(Alan(x1, y1, x2, y2, x3, y3));
        var dMat = DMatrisi(eKpa, kalinlikM, poisson);
        var ke = new double[9, 9];
        // Three midside points with weight A/3 each integrate a quadratic exactly; B is linear in
        // ksi and eta, so BᵀDB is quadratic.
        var noktalar = new[] { (0.5, 0.0), (0.5, 0.5), (0.0, 0.5) };
        foreach (var (ksi, eta) in noktalar)
        {
            var b = B(x1, y1, x2, y2, x3, y3, ksi, eta);
            // D·B is formed once per point and then premultiplied by Bᵀ, adding alan/3 · BᵀDB.
            var db = new double[3, 9];
            for (int p = 0; p < 3; p++)
                for (int q = 0; q < 9; q++)
                {
                    double s = 0;
                    for (int r = 0; r < 3; r++) s += dMat[p, r] * b[r, q];
                    db[p, q] = s;
                }
            for (int p = 0; p < 9; p++)
                for (int q = 0; q < 9; q++)
                {
                    double s = 0;
                    for (int r = 0; r < 3; r++) s += b[r, p] * db[r, q];
                    ke[p, q] += alan / 3.0 * s;
                }
        }
        return ke;
    }

    /// <summary>
    /// Eleman alanında eşit yayılı yük (kN/m²): her düğümün düşey serbestliğine
    /// toplam yükün üçte biri.
    /// </summary>
    public static double[] YayiliYuk(double alan, double qKpa)
    {
        var f = new double[9];
        // Rotation entries stay zero; with an area of 3 m² and 10 kPa, each node gets 10 kN.
        f[0] = f[3] = f[6] = qKpa * alan / 3.0;
        return f;
    }
}
