/*
 * Two presets that overwrite calculation switches on a GenelAyarlar instance in place; settings
 * they do not touch keep their values.
 */
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Ayarlar;

public static class HesapProfili
{
    /// <summary>
    /// Leaves IkisiDeIkenRayamajhiBelirleyici alone, so after Literatur has run it stays true.
    /// </summary>
    public static void Piyasa(GenelAyarlar a)
    {
        a.KgYontemi = KgYontemi.BaezMartin;
        a.OturmaYaklasim = OturmaYaklasimi.BasitOran;
        a.NKolonKapasitesiyleSinirlansin = false;
        a.EksenelKatkiSayilsin = false;
    }

    public static void Literatur(GenelAyarlar a)
    {
        a.KgYontemi = KgYontemi.IkisiDe;
        a.IkisiDeIkenRayamajhiBelirleyici = true;
        a.OturmaYaklasim = OturmaYaklasimi.IkiKatmanli;
        a.NKolonKapasitesiyleSinirlansin = true;
        a.EksenelKatkiSayilsin = false;
    }
}
