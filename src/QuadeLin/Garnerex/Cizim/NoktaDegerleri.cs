/*
 * Reads the solution's values at point (x, y). The containing triangle's weights blend the node
 * heads and pressures, while flow and gradient come from per-element arrays. Magnitudes are
 * returned for both.
 */
namespace QuadeLin.Garnerex.Cizim;

using QuadeLin.Garnerex.Fem;

/// <summary>Bir noktadaki yük, basınç, hız ve gradyan değerleri.</summary>
public readonly record struct NoktaDegerleri(double X, double Y, double H, double U, double V, double Vz, double I, bool Icinde) {
    /// <summary>Bir nokta için değerleri okur; nokta ağın dışındaysa <paramref name="Icinde"/> yanlış olur.</summary>
    public static NoktaDegerleri Oku(SizmaSonucu s, double x, double y) {
        // Bul gives the element index and three weights; a negative index means no element holds
        // the point, so every value is NaN and Icinde is false.
        int e = s.Bul(x, y, out double k1, out double k2, out double k3);
        if (e < 0) {
            return new NoktaDegerleri(x, y, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, false);
        }
        var u = s.Ag.Ucgenler[e];
        // Weights k1..k3 blend the values at corners A, B and C; weights 0.5, 0.5, 0 give the
        // midpoint of A and B.
        double h = k1 * s.H[u.A] + k2 * s.H[u.B] + k3 * s.H[u.C];
        double ue = k1 * s.U[u.A] + k2 * s.U[u.B] + k3 * s.U[u.C];
        // Flow and gradient are stored per element; an element past either array's end yields NaN.
        double qx = e < s.Hiz.Length ? s.Hiz[e].Vx : double.NaN, qy = e < s.Hiz.Length ? s.Hiz[e].Vy : double.NaN;
        double ix = e < s.Gradyan.Length ? s.Gradyan[e].x : double.NaN, iy = e < s.Gradyan.Length ? s.Gradyan[e].y : double.NaN;
        double i = System.Math.Sqrt(ix * ix + iy * iy);
        // V is the flow magnitude times 86400 (seconds per day); Vz keeps only the y component,
        // with sign.
        return new NoktaDegerleri(x, y, h, ue, System.Math.Sqrt(qx * qx + qy * qy) * 86400.0, qy * 86400.0, i, true);
    }
}
