using System;

namespace KazikTemelleri.Tbdy;

/// <summary>beta_g azaltma faktörü: sıraya bağlı beta_g1 taban değeri ve s'ye bağlı doğrusal geçiş
/// (s >= 6'da 1).</summary>
public static class Denk16C1
{
    /// <summary>beta_g1: sıraya bağlı taban değer (1 ve altı = 0.7, 2 = 0.45, 3 = 0.3, üstü = 0.2).</summary>
    public static double BetaG1(int sira) => sira switch { <= 1 => 0.7, 2 => 0.45, 3 => 0.3, _ => 0.2 };
    /// <summary>beta_g: s >= 6'da 1; altında beta_g1'den doğrusal olarak türetilir ve [0, 1] aralığına sınırlanır.</summary>
    public static double BetaG(int sira, double s)
    {
        if (s >= 6.0) return 1.0;
        double bB = BetaG1(sira);
        // At s = 6 this expression equals 1 for every row, so it meets the early return without a
        // jump; row 2 at s = 3 gives 0.2*(0.55*3 + 1.7) = 0.67.
        return Math.Clamp(0.2 * ((1.0 - bB) * s - (1.0 - 6.0 * bB)), 0.0, 1.0);
    }

    /// <summary>Zarf değer: sıra ile karşı uçtan sayılan sıranın beta_g değerlerinin küçüğü.</summary>
    public static double BetaGZarf(int sira, int toplamSira, double s)
        => Math.Min(BetaG(sira, s), BetaG(Math.Max(1, toplamSira + 1 - sira), s));

    /// <summary>Kesirli sıra için beta_g1: komşu tam sıralar arasında doğrusal interpolasyon
    /// (1 ve altı = 0.7, 4 ve üstü = 0.2).</summary>
    public static double BetaG1Kesirli(double sira)
    {
        if (sira <= 1) return 0.7;
        if (sira >= 4) return 0.2;
        // For sira strictly between 1 and 4, tam is 1 to 3, so tam+1 is at most 4; 2.5 gives 0.45
        // + 0.5*(0.3 - 0.45) = 0.375.
        int tam = (int)Math.Floor(sira);
        double pay = sira - tam;
        return BetaG1(tam) + pay * (BetaG1(tam + 1) - BetaG1(tam));
    }
    /// <summary>Kesirli sıra için beta_g: s >= 6'da 1.</summary>
    public static double BetaGKesirli(double sira, double s)
    {
        if (s >= 6.0) return 1.0;
        double bB = BetaG1Kesirli(sira);
        return Math.Clamp(0.2 * ((1.0 - bB) * s - (1.0 - 6.0 * bB)), 0.0, 1.0);
    }
    /// <summary>Kesirli sıra için zarf.</summary>
    public static double BetaGZarfKesirli(double sira, double toplamSira, double s)
        => Math.Min(BetaGKesirli(sira, s), BetaGKesirli(Math.Max(1.0, toplamSira + 1.0 - sira), s));
}
