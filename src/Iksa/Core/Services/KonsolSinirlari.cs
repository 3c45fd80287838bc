using Iksa.Core.Localization;
namespace Iksa.Core.Services;

using Iksa.Core.Domain;

/// <summary>
/// Ankrajsiz/puntasiz (konsol) perde secimi icin kazi derinligi ve duseylik sinirlari.
/// </summary>
public static class KonsolSinirlari
{
    /// <summary>Duseylik payi icin en kotu (en esnek) oran: perde boyu / 75.</summary>
    public const double DuseylikEnKotu = 75.0;

    /// <summary>Duseylik payi icin en iyi (en rijit) oran: perde boyu / 200.</summary>
    public const double DuseylikEnIyi = 200.0;

    /// <summary>
    /// Perde turune gore konsol icin en fazla kazi derinligi (m).
    /// </summary>
    public static double AzamiKaziM(WallType tip)
    {
        // Any wall type not listed falls back to 8 m, the same limit as bored pile and diaphragm
        // walls.
        return tip switch
        {
            WallType.SheetPileWall => 5.0,
            WallType.BerlinWall => 4.0,
            WallType.BoredPileWall => 8.0,
            WallType.DiaphragmWall => 8.0,
            _ => 8.0,
        };
    }

    /// <summary>UI'da gosterim icin perde turunun kisa Turkce adi.</summary>
    public static string TipAdi(WallType tip) => tip switch
    {
        WallType.SheetPileWall => Strings.KonsolSinirlari_NetTip,
        WallType.BerlinWall => Strings.KonsolSinirlari_AhsapTip,
        WallType.BoredPileWall => Strings.KonsolSinirlari_KaziklTip,
        WallType.DiaphragmWall => Strings.KonsolSinirlari_DiyaframTip,
        _ => tip.ToString(),
    };

    /// <summary>Perde boyu (m) → [en kotu, en iyi] kabul edilen duseylik paylari (mm).</summary>
    public static (double MinDuseylikMm, double MaxDuseylikMm) DuseylikPayiMm(double perdeBoyuM)
    {
        // A negative wall height is clamped to zero, so both tolerances are 0 rather than
        // negative. For example, a 10 m wall gives 10000 mm, which is 133.3 mm at /75 and 50 mm at
        // /200.
        var boyMm = System.Math.Max(0.0, perdeBoyuM) * 1000.0;
        return (boyMm / DuseylikEnKotu, boyMm / DuseylikEnIyi);
    }

    /// <summary>
    /// Kesitte aktif ankraj veya punta yoksa konsol secimi icin uygulanabilirligi, kazi derinligi
    /// sinirini ve duseylik bandini hesaplar. Kazi derinligi perde turunun siniri asiyorsa
    /// <see cref="Sonuc.SinirAsildi"/> true doner ve mesaj asilan siniri icerir.
    /// </summary>
    public static Sonuc Degerlendir(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);

        // Only non-passive anchors make the section anchored, while any strut does. Passive
        // anchors alone still leave it a cantilever.
        var ankrajliVeyaPuntali = section.Anchors.Any(a => !a.Passive) || section.Struts.Count > 0;
        // A negative excavation height is treated as 0 m.
        var kaziM = System.Math.Max(0.0, section.Excavation.Height);
        var azamiKaziM = AzamiKaziM(section.WallType);
        var (enKotu, enIyi) = DuseylikPayiMm(section.Wall.Height);

        // Anchored or strutted sections are marked not applicable and never flagged as exceeding
        // the limit, whatever the depth. Depth and tolerance values are still filled in so they
        // can be displayed.
        if (ankrajliVeyaPuntali)
        {
            return new Sonuc(
                Uygulanabilir: false,
                SinirAsildi: false,
                KaziM: kaziM,
                AzamiM: azamiKaziM,
                DuseylikEnKotuMm: enKotu,
                DuseylikEnIyiMm: enIyi,
                Mesaj: Strings.KonsolSinirlari_AnkrajliKonsolKucuktur);
        }

        // The 1e-9 margin keeps a depth equal to the limit, such as 5.0 m for sheet pile, from
        // being flagged through floating-point rounding.
        var sinirAsildi = kaziM > azamiKaziM + 1e-9;
        var mesaj = sinirAsildi
            ? Dil.C(Strings.KonsolSinirlari_KaziSinirAsimItemplate, TipAdi(section.WallType), kaziM, azamiKaziM, DuseylikEnKotu, DuseylikEnIyi, enIyi, enKotu)
            : Dil.C(Strings.KonsolSinirlari_KonsoluEkipmenleteUygunSinirlarda, kaziM, azamiKaziM, TipAdi(section.WallType), enIyi, enKotu);

        return new Sonuc(
            Uygulanabilir: true,
            SinirAsildi: sinirAsildi,
            KaziM: kaziM,
            AzamiM: azamiKaziM,
            DuseylikEnKotuMm: enKotu,
            DuseylikEnIyiMm: enIyi,
            Mesaj: mesaj);
    }

    /// <summary>
    /// <see cref="Degerlendir(ShoringSection)"/> sonucu.
    /// </summary>
    /// <param name="Uygulanabilir">Kesit ankrajsiz/puntasiz ise true.</param>
    /// <param name="SinirAsildi">Kazi derinligi <paramref name="AzamiM"/>den fazlaysa true.</param>
    /// <param name="KaziM">Mevcut kazi derinligi (m).</param>
    /// <param name="AzamiM">Perde turune gore en fazla konsol kazi derinligi (m).</param>
    /// <param name="DuseylikEnKotuMm">Perde boyu/75 (mm), en esnek sinir.</param>
    /// <param name="DuseylikEnIyiMm">Perde boyu/200 (mm), en rijit sinir.</param>
    /// <param name="Mesaj">Kullaniciya gosterilecek aciklama.</param>
    public readonly record struct Sonuc(
        bool Uygulanabilir,
        bool SinirAsildi,
        double KaziM,
        double AzamiM,
        double DuseylikEnKotuMm,
        double DuseylikEnIyiMm,
        string Mesaj);
}
