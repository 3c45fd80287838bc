/*
 * Holds sieve points with positive, finite diameters, sorted by diameter. Gecen interpolates
 * percent passing on a log-diameter scale, and Dx runs the same interpolation in reverse. Cu and
 * Cc are built from Dx at 10, 30 and 60. Gecen records distinct warnings in Uyarilar.
 */
using QuadeLin.Cizim;

namespace QuadeLin.Araclar;

/// <summary>Elek analizi noktalarından geçen yüzde ve Dx çaplarını log-doğrusal interpolasyonla bulan,
/// düzgünlük (Cu) ve derecelenme (Cc) katsayılarını veren yardımcı.</summary>
public sealed class Granulometri
{
    public List<(double D, double Yuzde)> Nokta { get; }
    public List<string> Uyarilar { get; } = new();

    public Granulometri(IEnumerable<(double D, double Yuzde)> noktalar)
    {
        Nokta = noktalar.Where(p => p.D > 0 && double.IsFinite(p.D) && double.IsFinite(p.Yuzde))
                        .OrderBy(p => p.D)
                        .ToList();
    }

    public double MinD => Nokta.Count == 0 ? double.NaN : Nokta[0].D;
    public double MaxD => Nokta.Count == 0 ? double.NaN : Nokta[^1].D;

    /// <summary>Verilen tane çapına (mm) göre geçen yüzde; log-doğrusal interpolasyon.</summary>
    public double? Gecen(double d)
    {
        if (Nokta.Count == 0) return null;
        // Above the largest sieve the result is 100, with a warning if the last percent is below
        // 99.5. At exactly the largest sieve, the last percent is returned. For example, with a
        // last point of (4.75, 95), d = 10 gives 100 and the warning "d > 4.75".
        if (d >= Nokta[^1].D - 1e-12)
        {
            if (Nokta[^1].Yuzde < 99.5 && d > Nokta[^1].D + 1e-12)
            {
                string uy = $"d > {Nokta[^1].D}";
                if (!Uyarilar.Contains(uy)) Uyarilar.Add(uy);
            }
            return d > Nokta[^1].D + 1e-12 ? 100 : Nokta[^1].Yuzde;
        }
        // Below the finest sieve the result is 0 only if that sieve passes about 0%; otherwise it
        // is null.
        if (d < Nokta[0].D - 1e-12) return Nokta[0].Yuzde <= 1e-9 ? 0 : null;
        for (int i = 0; i < Nokta.Count - 1; i++)
        {
            var (a, b) = (Nokta[i], Nokta[i + 1]);
            if (d <= b.D + 1e-12)
            {
                // Example: a = (0.1, 20), b = (1, 60) and d = 0.316 give r ≈ 0.5, so the result is
                // about 40.
                double r = (Math.Log10(d) - Math.Log10(a.D)) / (Math.Log10(b.D) - Math.Log10(a.D));
                return a.Yuzde + (b.Yuzde - a.Yuzde) * r;
            }
        }
        return Nokta[^1].Yuzde;
    }

    /// <summary>Verilen geçen yüzdesine karşılık gelen tane çapı (mm); log-doğrusal interpolasyon.</summary>
    public double? Dx(double yuzde)
    {
        if (Nokta.Count < 2) return null;
        for (int i = 0; i < Nokta.Count - 1; i++)
        {
            var (a, b) = (Nokta[i], Nokta[i + 1]);
            // Using lo and hi makes each segment match whether the percent rises or falls. The
            // first matching segment wins.
            double lo = Math.Min(a.Yuzde, b.Yuzde), hi = Math.Max(a.Yuzde, b.Yuzde);
            if (yuzde >= lo - 1e-9 && yuzde <= hi + 1e-9)
            {
                // On a flat segment the result is a.D.
                if (Math.Abs(b.Yuzde - a.Yuzde) < 1e-12) return Math.Pow(10, Math.Log10(a.D));
                double r = (yuzde - a.Yuzde) / (b.Yuzde - a.Yuzde);
                return Math.Pow(10, Math.Log10(a.D) + r * (Math.Log10(b.D) - Math.Log10(a.D)));
            }
        }
        return null;
    }

    public double? Cu
    {
        get
        {
            // Example: D10 = 0.1 and D60 = 0.6 give Cu = 6.
            if (Dx(10) is not { } d10 || Dx(60) is not { } d60 || d10 <= 0) return null;
            return d60 / d10;
        }
    }
    public double? Cc
    {
        get
        {
            if (Dx(10) is not { } d10 || Dx(30) is not { } d30 || Dx(60) is not { } d60 || d10 <= 0 || d60 <= 0) return null;
            // Example: D30 = 0.25 with the same D10 and D60 gives 0.0625 / 0.06 ≈ 1.04.
            return d30 * d30 / (d10 * d60);
        }
    }
}
