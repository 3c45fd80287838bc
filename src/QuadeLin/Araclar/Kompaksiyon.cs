namespace QuadeLin.Araclar;

/// <summary>
/// Kompaksiyon eğrisi bağıntıları (ZAV ve doygunluk eğrisi) ve optimum nokta tahmini.
/// </summary>
public static class Kompaksiyon
{
    /// <summary>Sıfır hava boşluğu eğrisi (ZAV).</summary>
    public static double Zav(double gs, double gw, double wKesir) => gs * gw / (1 + wKesir * gs);

    /// <summary>
    /// Verilen doygunluk derecesi `sr` için kuru yoğunluk eğrisi; `Sr=1` için ZAV ile aynı.
    /// </summary>
    public static double DoygunlukEgrisi(double gs, double gw, double wKesir, double sr)
        => gs * gw / (1 + wKesir * gs / sr);

    /// <summary>
    /// Kompaksiyon tepe noktası: (su içeriği, kuru yoğunluk) noktalarından kurulan spline üzerinde
    /// sık aralıklı tarama ile en büyük kuru yoğunluğu bulur. En az 3 nokta gerekir; tepe veri
    /// aralığının ucundaysa Boundary true döner.
    /// </summary>
    public static (double Wopt, double Rdmax, bool Boundary)? Optimum(IReadOnlyList<(double W, double Rd)> nokta)
    {
        // Fewer than 3 points gives null rather than a result.
        if (nokta.Count < 3) return null;
        var spl = new Mat.Spline(nokta.OrderBy(p => p.W).ToList());
        double a = spl.XMin, b = spl.XMax, best = a, bestV = double.MinValue;
        // 20000 steps give 20001 samples. For a w range of 10–20 the step is 0.0005.
        const int n = 20000;
        for (int i = 0; i <= n; i++)
        {
            double x = a + (b - a) * i / n, v = spl.Y(x);
            // Strict comparison keeps the first of equal maxima.
            if (v > bestV) { bestV = v; best = x; }
        }
        // The peak counts as a boundary peak when it lies within 0.1% of the range from either
        // end, e.g. within 0.01 for a range 10 wide.
        bool boundary = best <= a + (b - a) * 0.001 || best >= b - (b - a) * 0.001;
        return (best, bestV, boundary);
    }
}
