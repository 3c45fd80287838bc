/*
 * Builds the load-step schedule and observation limits of an anchor test from the test type and
 * the soil at the root, then evaluates the measured readings. Kademeler and Gozlem both call
 * SurelerBelli and use NaN for any duration that is not fixed. OkumaZamanlari takes its reading
 * times from the last step of Kademeler. KripHizi, GorunurSerbestBoy and SerbestBoySiniri are
 * independent formulas applied to test results.
 */
using System.Linq;

namespace Iksa.Core.Services;

/// <summary>
/// Ankraj çekme deneyinin yük kademeleri, bekleme süreleri, gözlem sınırları ve değerlendirme bağıntıları.
/// </summary>
public static class AnkrajDeneyProgrami
{
    /// <summary>
    /// Load ratio of step 0 in every schedule Kademeler returns.
    /// </summary>
    public const double OnYuklemeOrani = 0.1;

    /// <summary>
    /// Any type other than Uygunluk or Kabul gets 0, which IspatYuku treats as having no
    /// multiplier.
    /// </summary>
    public static double IspatYukuCarpani(AnkrajDeneyTuru tur) => tur switch
    {
        AnkrajDeneyTuru.Uygunluk => 1.33,
        AnkrajDeneyTuru.Kabul => 1.25,
        _ => 0d,
    };

    public static double IspatYuku(AnkrajDeneyTuru tur, double tasarimYukuKn)
    {
        double carpan = IspatYukuCarpani(tur);
        // With a 400 kN design load, Kabul gives 1.25 × 400 = 500 kN, while Arastirma gets
        // multiplier 0 and keeps 400 kN.
        return carpan > 0d ? carpan * tasarimYukuKn : tasarimYukuKn;
    }

    /// <summary>
    /// Uygunluk always has fixed durations, Arastirma only in IriDaneliVeyaKaya soil, and every
    /// other type only in InceDaneli soil.
    /// </summary>
    public static bool SurelerBelli(AnkrajDeneyTuru tur, AnkrajKokZemini zemin) => tur switch
    {
        AnkrajDeneyTuru.Arastirma => zemin == AnkrajKokZemini.IriDaneliVeyaKaya,
        AnkrajDeneyTuru.Uygunluk => true,
        _ => zemin == AnkrajKokZemini.InceDaneli,
    };

    public static IReadOnlyList<DeneyKademesi> Kademeler(AnkrajDeneyTuru tur, AnkrajKokZemini zemin)
    {
        bool inceDaneli = zemin == AnkrajKokZemini.InceDaneli;
        bool belli = SurelerBelli(tur, zemin);
        double Sure(double dk) => belli ? dk : double.NaN;

        // Uygunluk sets its holds directly because SurelerBelli is always true for it; InceDaneli
        // soil doubles its holds from step 3 on, e.g. 30 becomes 60 minutes at the last step.
        return tur switch
        {
            AnkrajDeneyTuru.Arastirma => new[]
            {
                new DeneyKademesi(0, OnYuklemeOrani, Sure(1d)),
                new DeneyKademesi(1, 0.4, Sure(15d)),
                new DeneyKademesi(2, 0.55, Sure(15d)),
                new DeneyKademesi(3, 0.7, Sure(30d)),
                new DeneyKademesi(4, 0.8, Sure(30d)),
                new DeneyKademesi(5, 0.9, Sure(30d)),
                new DeneyKademesi(6, 1d, Sure(60d)),
            },
            AnkrajDeneyTuru.Uygunluk => new[]
            {
                new DeneyKademesi(0, OnYuklemeOrani, 1d),
                new DeneyKademesi(1, 0.4, 1d),
                new DeneyKademesi(2, 0.55, 1d),
                new DeneyKademesi(3, 0.7, inceDaneli ? 10d : 5d),
                new DeneyKademesi(4, 0.85, inceDaneli ? 10d : 5d),
                new DeneyKademesi(5, 1d, inceDaneli ? 60d : 30d),
            },
            _ => new[]
            {
                new DeneyKademesi(0, OnYuklemeOrani, Sure(1d)),
                new DeneyKademesi(1, 0.4, Sure(1d)),
                new DeneyKademesi(2, 0.55, Sure(1d)),
                new DeneyKademesi(3, 0.7, Sure(1d)),
                new DeneyKademesi(4, 0.85, Sure(1d)),
                new DeneyKademesi(5, 1d, Sure(15d)),
            },
        };
    }

    /// <summary>
    /// Returns the pause between intermediate steps: 2 minutes for Arastirma, 1 minute for every
    /// other type.
    /// </summary>
    public static double AraKademeBeklemeDk(AnkrajDeneyTuru tur) =>
        tur == AnkrajDeneyTuru.Arastirma ? 2d : 1d;

    public static GozlemOlcutu Gozlem(AnkrajDeneyTuru tur, AnkrajKokZemini zemin)
    {
        bool inceDaneli = zemin == AnkrajKokZemini.InceDaneli;
        bool belli = SurelerBelli(tur, zemin);
        double Sure(double dk) => belli ? dk : double.NaN;

        // Arastirma has a NaN displacement limit in every soil, even when its times are fixed.
        return tur switch
        {
            AnkrajDeneyTuru.Arastirma => new GozlemOlcutu(Sure(10d), Sure(60d), double.NaN, Sure(10d), Sure(60d), 2d),
            AnkrajDeneyTuru.Uygunluk => new GozlemOlcutu(
                inceDaneli ? 20d : 10d,
                inceDaneli ? 60d : 30d,
                0.5,
                inceDaneli ? 20d : 10d,
                inceDaneli ? 60d : 30d,
                1d),
            _ => new GozlemOlcutu(Sure(5d), Sure(15d), 0.25, Sure(5d), Sure(30d), 1d),
        };
    }

    public static IReadOnlyList<double> OkumaZamanlari(AnkrajDeneyTuru tur, AnkrajKokZemini zemin)
    {
        IReadOnlyList<DeneyKademesi> kademeler = Kademeler(tur, zemin);
        double sonBekleme = kademeler[kademeler.Count - 1].BeklemeDk;
        // When the final hold is NaN, no reading times can be fixed, so the list is empty.
        if (double.IsNaN(sonBekleme))
        {
            return Array.Empty<double>();
        }

        // The 1e-9 tolerance keeps a time equal to the hold, so a 15-minute hold gives 1, 2, 3, 4,
        // 5, 7, 10 and 15.
        return new[] { 1d, 2d, 3d, 4d, 5d, 7d, 10d, 15d, 20d, 30d, 45d, 60d, 90d, 120d, 180d }
            .Where(t => t <= sonBekleme + 1e-9)
            .ToArray();
    }

    public static double KripHizi(double saMm, double sbMm, double taDk, double tbDk)
    {
        // Requires 0 < ta < tb so the logarithm is positive and nonzero.
        if (taDk <= 0d || tbDk <= taDk)
        {
            return double.NaN;
        }

        // Creep per log cycle: readings 0.5 and 1.0 mm at 10 and 100 minutes give 0.5 mm.
        return (sbMm - saMm) / Math.Log10(tbDk / taDk);
    }

    public static double GorunurSerbestBoy(double halatAlaniMm2, double halatEGpa, double elastikKisalmaMm, double ppKn, double paKn)
    {
        double yukFarki = ppKn - paKn;
        // A load difference of zero or less gives NaN instead of dividing by zero or yielding a
        // negative length.
        if (yukFarki <= 1e-9)
        {
            return double.NaN;
        }

        // mm² × GPa gives kN, and the 0.001 factor turns the result into metres: 140 mm², 195 GPa,
        // 20 mm and 300 kN give 1.82 m.
        return halatAlaniMm2 * halatEGpa * elastikKisalmaMm * 0.001 / yukFarki;
    }

    /// <summary>
    /// With free length 10 m, root 8 m and jack length 1 m, the bounds are (9, 15) m.
    /// </summary>
    public static (double Alt, double Ust) SerbestBoySiniri(double serbestBoyM, double kokBoyuM, double krikoIciBoyM) =>
        (0.8 * serbestBoyM + krikoIciBoyM, serbestBoyM + krikoIciBoyM + 0.5 * kokBoyuM);
}
