/*
 * Builds three load combinations from permanent, thermal and accidental loads plus an SLS/ULS load
 * pair, and picks the largest total as the design load. Hesapla computes every term of each
 * combination. Its local function Guz supplies the GkGeoTerimi term as the greater of a γG-scaled
 * SLS value and the ULS value, both multiplied by the floored γSd. The results go into a
 * YukKombinasyonuTakimi, which keeps the inputs alongside them and exposes the governing
 * combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services;

public sealed record YukKombinasyonuSonucu(
    string Ad,
    double GammaG,
    double GkTerimi,
    double GkGeoTerimi,
    double IsilTerimi,
    double TesadufiTerimi,
    double Toplam)
{
    
    /// <summary>
    /// Maps the combination name back to the thermal factor Hesapla used for it: 1.0 for the basic
    /// combination, 1.6 for the extraordinary one, and 0.5 for any other name.
    /// </summary>
    public double IsilCarpani => Ad == YukKombinasyonuAdlari.TemelKombinasyonu ? 1.0
        : Ad == YukKombinasyonuAdlari.OlagenustuKombinasyonu ? 1.6 : 0.5;

    public string Formul => Dil.C("{0:0.00} G,k + ...", GammaG, IsilCarpani) +
        (Ad == YukKombinasyonuAdlari.TesadufiKombinasyonu ? " + kar/ruzgar" : string.Empty);
}

public sealed class YukKombinasyonuTakimi
{
    
    public IReadOnlyList<YukKombinasyonuSonucu> Kombinasyonlar { get; init; } = Array.Empty<YukKombinasyonuSonucu>();

    
    /// <summary>
    /// Takes the highest Toplam, and the earlier entry on a tie, since OrderByDescending is stable.
    /// First throws on an empty list, so callers needing a safe value use TasarimYukuKn.
    /// </summary>
    public YukKombinasyonuSonucu Belirleyici => Kombinasyonlar.OrderByDescending(d => d.Toplam).First();

    
    /// <summary>
    /// Returns 0 for an empty list instead of touching Belirleyici, which would throw.
    /// </summary>
    public double TasarimYukuKn => Kombinasyonlar.Count == 0 ? 0.0 : Belirleyici.Toplam;

    
    public double GkKn { get; init; }

    public double IsilKn { get; init; }

    public double TesadufiKn { get; init; }

    
    public double PslsKn { get; init; }

    public double GammaSd { get; init; }
}

public static class YukKombinasyonuHesabi
{
    
    public const double TesadufiCizgiselYukKnM = 1.0;

    
    public const double CelikBirimAgirlikKnM3 = 78.50;

    
    public static double OzAgirlikKn(double alanM2, double boyM)
    {
        // Negative area or length is clamped to zero, so the weight is never negative. Example:
        // 0.01 m2 over 10 m gives 78.5 × 0.1 = 7.85 kN.
        return CelikBirimAgirlikKnM3 * Math.Max(0.0, alanM2) * Math.Max(0.0, boyM);
    }

    
    public static YukKombinasyonuTakimi Hesapla(
        double pSlsKn, double pUlsKn, double gammaSd, double gkKn, double isilKn, double tesadufiKn)
    {
        // Any γSd below 1.0 is raised to 1.0 (0.9 becomes 1.0). This floored value is used in Guz
        // and is also the one stored in the result.
        double gammaSdTabanli = Math.Max(1.0, gammaSd);

        var temel = new YukKombinasyonuSonucu(
            YukKombinasyonuAdlari.TemelKombinasyonu, 1.40,
            1.40 * gkKn, Guz(1.40), 1.00 * isilKn, 0.00,
            1.40 * gkKn + Guz(1.40) + 1.00 * isilKn);

        var olagenustu = new YukKombinasyonuSonucu(
            YukKombinasyonuAdlari.OlagenustuKombinasyonu, 1.20,
            1.20 * gkKn, Guz(1.20), 1.60 * isilKn, 0.00,
            1.20 * gkKn + Guz(1.20) + 1.60 * isilKn);

        // Only this combination carries an accidental term, weighted by 1.6.
        var tesadufi = new YukKombinasyonuSonucu(
            YukKombinasyonuAdlari.TesadufiKombinasyonu, 1.00,
            1.00 * gkKn, Guz(1.00), 0.50 * isilKn, 1.60 * tesadufiKn,
            1.00 * gkKn + Guz(1.00) + 0.50 * isilKn + 1.60 * tesadufiKn);

        return new YukKombinasyonuTakimi
        {
            Kombinasyonlar = new[] { temel, olagenustu, tesadufi },
            GkKn = gkKn,
            IsilKn = isilKn,
            TesadufiKn = tesadufiKn,
            PslsKn = pSlsKn,
            GammaSd = gammaSdTabanli,
        };

        
        double Guz(double gammaG)
        {
            // Example: pSls 100, pUls 150, γSd 1.1 and γG 1.40 give 154 here against 165 below, so
            // Guz returns 165. With γG 1.00 it is 110 against 165, again 165.
            double orantili = gammaG * pSlsKn * gammaSdTabanli;
            double sinirsizuc = pUlsKn * gammaSdTabanli;
            return Math.Max(orantili, sinirsizuc);
        }
    }
}
