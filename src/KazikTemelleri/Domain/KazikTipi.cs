/*
 * Lists the pile types and maps each one to a display name and two capability flags. The numbers
 * are set by hand and do not follow declaration order. Fore and MicroPile share the values of
 * ForeKazik and MikroKazik, so every switch treats them the same way.
 */
namespace KazikTemelleri.Domain;

public enum KazikTipi
{
    MikroKazik = 0,
    PlastikKazik = 4,
    ForeKazik = 1,
    Cfa = 2,
    CakmaPrekast = 3,
    CakmaCelikBoru = 5,
    Baret = 10,
    Franki = 11,
    // Names that the calculations use. Fore and MicroPile are other names of ForeKazik and
    // MikroKazik; the rest are further types with their own numbers.
    Fore = ForeKazik,
    MicroPile = MikroKazik,
    ForeKazikTekParca = 20,
    ForeKazikIcicePilotlu = 21,
    DelikliKazik = 22,
    Kazirki = 23,
    CakmaSegmental = 24,
    CakmaTekParca = 25,
    KarotlanmisTekParca = 26,
    ClosedEnded = 27,
    DrilledCohesive = 28,
    JetGrout = 29,
    TasKolon = 30,
}

public static class KazikTipiAdlari
{
    /// <summary>
    /// Eight types get a name from baa.bdw. Every other value, including those from 20 up, falls
    /// back to its enum name.
    /// </summary>
    public static string Ad(this KazikTipi t) => t switch
    {
        KazikTipi.MikroKazik => baa.bdw.aUv(),
        KazikTipi.PlastikKazik => baa.bdw.aUW(),
        KazikTipi.ForeKazik => baa.bdw.aUw(),
        KazikTipi.Cfa => baa.bdw.aUX(),
        KazikTipi.CakmaPrekast => baa.bdw.aUx(),
        KazikTipi.CakmaCelikBoru => baa.bdw.aUY(),
        KazikTipi.Baret => baa.bdw.aUy(),
        KazikTipi.Franki => baa.bdw.aUZ(),
        _ => t.ToString()
    };

    /// <summary>
    /// True for six types. PlastikKazik, CakmaCelikBoru and every type from 20 up return false.
    /// </summary>
    public static bool BirinciDalga(this KazikTipi t)
        => t is KazikTipi.MikroKazik
            or KazikTipi.ForeKazik
            or KazikTipi.Cfa
            or KazikTipi.CakmaPrekast
            or KazikTipi.Baret
            or KazikTipi.Franki;

    /// <summary>
    /// Only PlastikKazik returns false, here and in CekmeAlir. Any other value, even an undeclared
    /// number, returns true.
    /// </summary>
    public static bool TemeleBaglanir(this KazikTipi t) => t switch
    {
        KazikTipi.PlastikKazik => false,
        _ => true,
    };

    public static bool CekmeAlir(this KazikTipi t) => t switch
    {
        KazikTipi.PlastikKazik => false,
        _ => true,
    };
}
