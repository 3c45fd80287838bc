namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Bkz. <see cref="YagisNoktasi"/>. İlk noktadan önce ve son noktadan sonra sabit; aralarda lineer enterpolasyon.
/// </summary>
public static class YagisSerisiHesap
{
    /// <summary>Geçerli, sıralı (t, q>=0) liste: null, sonlu olmayan veya negatif QMs satırlarını atlar.</summary>
    public static List<YagisNoktasi> Temiz(IEnumerable<YagisNoktasi>? seri) =>
        seri is null
            ? new()
            : seri.Where(b => b is not null && double.IsFinite(b.ZamanGun) && double.IsFinite(b.QMs) && b.QMs >= 0).OrderBy(b => b.ZamanGun).ToList();

    /// <summary>
    /// Expects a list sorted by time, such as the output of Temiz. Unsorted input gives wrong
    /// values.
    /// </summary>
    public static double Deger(IReadOnlyList<YagisNoktasi> s, double tGun)
    {
        if (s.Count == 0) return 0.0;
        if (tGun <= s[0].ZamanGun) return s[0].QMs;
        // This early return for times past the last point means the loop always finds an interval.
        if (tGun >= s[s.Count - 1].ZamanGun) return s[s.Count - 1].QMs;
        for (int k = 0; k + 1 < s.Count; k++)
        {
            var a = s[k];
            var b = s[k + 1];
            if (tGun > b.ZamanGun) continue;
            double span = b.ZamanGun - a.ZamanGun;
            // Duplicate times form a step, and the later point's rate wins.
            if (span <= 1e-12) return b.QMs;
            return a.QMs + (b.QMs - a.QMs) * (tGun - a.ZamanGun) / span;
        }
        return s[s.Count - 1].QMs;
    }

    /// <summary>
    /// [t0,t1] üzerinde analitik eğri altı ortalama. Kritik noktalar aralık sınırları ve araya giren tüm yağış noktaları;
    /// bu noktalar arasında yamuk kuralı uygulanır - lineer parçalı eğrinin tam integrali.
    /// </summary>
    public static double Ortalama(IReadOnlyList<YagisNoktasi> s, double t0Gun, double t1Gun)
    {
        if (s.Count == 0) return 0.0;
        // For a zero-length or reversed interval, returns the rate at t1 instead of dividing by
        // zero.
        if (t1Gun <= t0Gun + 1e-15) return Deger(s, t1Gun);
        // Splitting at every series point inside the interval keeps each piece linear, so the
        // trapezoid sum is exact.
        var cp = new List<double> { t0Gun, t1Gun };
        foreach (var b in s)
        {
            if (b.ZamanGun > t0Gun && b.ZamanGun < t1Gun) cp.Add(b.ZamanGun);
        }
        cp.Sort();
        double zaman = 0.0;
        for (int k = 0; k + 1 < cp.Count; k++)
        {
            double a = cp[k];
            double b = cp[k + 1];
            // Skips zero-width pieces from series points that share a time.
            if (b <= a) continue;
            // Example: points (0 d, 0) and (2 d, 4) over [0, 2] give 0.5·(0+4)·2 / 2 = 2.
            zaman += 0.5 * (Deger(s, a) + Deger(s, b)) * (b - a);
        }
        return zaman / (t1Gun - t0Gun);
    }
}
