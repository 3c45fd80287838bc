using QuadeLin.Cizim;

namespace QuadeLin.Araclar;

/// <summary>
/// Atterberg plastisite kartı: A ve U çizgileri, plastisite sınıflaması ve
/// LL–PI grafiği.
/// </summary>
public static class PlastisiteKarti
{
    /// <summary>A çizgisi (PI = 0,73·(LL − 20)) — ASTM D 2487 / TS 1500.</summary>
    public static double AHatti(double ll) { return 0.73 * (ll - 20.0); }

    /// <summary>U çizgisi (PI = 0,9·(LL − 8)) — ASTM D 2487 / TS 1500.</summary>
    public static double UHatti(double ll) { return 0.9 * (ll - 8.0); }

    /// <summary>(LL, PI) için ASTM D 2487 / TS 1500 plastisite sınıfı.</summary>
    public static string Sinif(double ll, double pi)
    {
        // The 1e-9 tolerance keeps points lying exactly on the A-line on the upper side despite
        // rounding. For example, LL 50 gives A 21.9.
        bool aAltinda = pi >= AHatti(ll) - 1e-9;                 // A çizgisinin üstü
        bool yuksek = ll >= 50.0;                                 // "H" jargonu LL ≥ 50
        // The CL-ML band is checked first. It covers PI 4 to 7 inclusive, LL below 50, on or above
        // the A-line.
        if (!yuksek && pi >= 4.0 && pi <= 7.0 && aAltinda) return "CL-ML";
        if (pi < 4.0 || !aAltinda)
            return yuksek ? "ML / OL / MH / OH" : "ML / OL";
        return yuksek ? "CH / OH / MH" : "CL / OL";
    }

    /// <summary>
    /// LL–PI plastisite kartı GrafikTanimi'si.
    /// <paramref name="ll"/> veya <paramref name="pi"/> belirlenmemiş (null)
    /// ise kartın üzerine nokta eklenmez.
    /// </summary>
    public static GrafikTanimi Grafik(double? ll, double? pi, string noktaAdi)
    {
        const double limitLl = 100.0;
        // The axis is at least 100. Otherwise LL + 10 is rounded up to a multiple of 10, so LL 95
        // gives 110.
        double maxLl = Math.Max(limitLl, ll.HasValue ? Math.Ceiling((ll.Value + 10) / 10) * 10 : limitLl);
        const double limitPi = 60.0;
        // Same rule for PI: PI 55 gives 70, and anything up to 50 keeps 60.
        double maxPi = Math.Max(limitPi, pi.HasValue ? Math.Ceiling((pi.Value + 10) / 10) * 10 : limitPi);

        var g = new GrafikTanimi { Baslik = D.T(N.S_GRAF_ATTERBERG_BASLIK, N.S_GRAF_ATTERBERG_BASLIK_EN), XEtiket = N.S_GRAF_LL, YEtiket = N.S_GRAF_PI };
        // A çizgisi: PI = 0.73·(LL − 20).
        g.Ekle(D.T(N.S_GRAF_A_CIZGISI, N.S_GRAF_A_CIZGISI_EN),
            new[] { (20.0, 0.0), (maxLl, AHatti(maxLl)) }, SeriStili.Cizgi, 0);
        // U çizgisi: PI = 0.9·(LL − 8).
        g.Ekle(D.T(N.S_GRAF_U_CIZGISI, N.S_GRAF_U_CIZGISI_EN),
            new[] { (16.0, 0.0), (16.0, UHatti(16.0)), (maxLl, UHatti(maxLl)) }, SeriStili.Kesikli, 3);
        // İzgara sınırları (kesikli).
        g.Ekle(N.S_GRAF_LL50, new[] { (50.0, 0.0), (50.0, maxPi) }, SeriStili.Kesikli, 4);
        // The segment ends at LL 25.5, where the A-line reaches PI 4 (0.73·5.48 ≈ 4).
        g.Ekle(N.S_GRAF_PI4, new[] { (10.0, 4.0), (25.5, 4.0) }, SeriStili.Kesikli, 4);
        // The segment ends at LL 29.6, where the A-line reaches PI 7.
        g.Ekle(N.S_GRAF_PI7, new[] { (10.0, 7.0), (29.6, 7.0) }, SeriStili.Kesikli, 4);

        if (ll.HasValue && pi.HasValue)
        {
            g.Ekle(noktaAdi, new[] { (ll.Value, pi.Value) }, SeriStili.Nokta, 1);
            g.Etiketler.Add(new GrafikEtiket { X = ll.Value, Y = pi.Value, Metin = Sinif(ll.Value, pi.Value), Renk = 1 });
        }

        // Zone labels scale with the axis height, so maxPi 60 puts this one at PI 37.2.
        g.Etiketler.Add(new GrafikEtiket { X = 25, Y = maxPi * 0.62, Metin = "CL / OL" });
        g.Etiketler.Add(new GrafikEtiket { X = 75, Y = maxPi * 0.85, Metin = "CH / OH / MH" });
        g.Etiketler.Add(new GrafikEtiket { X = 35, Y = 2, Metin = N.S_GRAF_ML });
        g.Etiketler.Add(new GrafikEtiket { X = 75, Y = 20, Metin = N.S_GRAF_MH });

        return g;
    }
}
