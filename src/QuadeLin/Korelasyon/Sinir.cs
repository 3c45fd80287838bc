/*
 * Holds the expression error type and a piecewise-linear lookup table that sorts its points by x
 * and needs at least two of them.
 */
namespace QuadeLin.Korelasyon;
public sealed class IfadeHatasi(string mesaj) : Exception(mesaj);
public sealed class DogrusalTablo
{
    public string Ad { get; }
    public double[] X { get; }
    public double[] Y { get; }
    public DogrusalTablo(string ad, IEnumerable<(double x, double y)> noktalar)
    {
        Ad = ad;
        var sirali = noktalar.OrderBy(p => p.x).ToArray();
        if (sirali.Length < 2) throw new IfadeHatasi(Lang.Cs.TabloNoktaYok() + ad);
        X = sirali.Select(p => p.x).ToArray(); Y = sirali.Select(p => p.y).ToArray();
    }
    public double Deger(double x)
    {
        if (double.IsNaN(x)) return double.NaN;
        // Inputs outside the table are clamped to the end values. Inside the table, points (0,0)
        // and (10,20) give t 0.25 and a result of 5 at x 2.5.
        if (x <= X[0]) return Y[0];
        if (x >= X[^1]) return Y[^1];
        for (int i = 0; i < X.Length - 1; i++)
            if (x >= X[i] && x <= X[i + 1])
            { double t = (x - X[i]) / (X[i + 1] - X[i]); return Y[i] + t * (Y[i + 1] - Y[i]); }
        return double.NaN;
    }
}
