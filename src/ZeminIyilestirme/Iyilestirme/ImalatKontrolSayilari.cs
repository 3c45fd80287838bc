using System;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// V0.4.0: Imalat kontrol sayilari.
///
/// Hesap kurallari:
///   Deneme kolonu  = MAX(GenelAyarlar.DenemeKolonuEnAzAdet,
///                         ROUNDUP(ToplamKolon x DenemeKolonuOraniYuzde / 100))
///
///   Karot kolon    = TasKolon                   0
///                  = diger yontemler            MAX(1, ROUNDUP(ToplamKolon x KarotOraniYuzde / 100))
///                                               (KarotOraniYuzde = 0 ise 0)
///
///   Karot adedi    = Karot kolon x KolonBasinaKarotAdedi
///
///   Pit            = TasKolon                   0
///                  = diger yontemler            MAX(1, ROUNDUP(ToplamKolon x PitOraniYuzde / 100))
///                                               (PitOraniYuzde = 0 ise 0)
/// </summary>
public static class ImalatKontrolSayilari
{
    public static ImalatKontrolSonucu Hesapla(ProjeModeli p)
    {
        GenelAyarlar a = p.Ayarlar;
        int toplamKolon = p.Kolonlar.Count;

        var sonuc = new ImalatKontrolSonucu();
        // With no columns, only the trial minimum applies, and a negative setting counts as 0.
        if (toplamKolon == 0)
        {
            // Kolon yokken deneme kolonu ayarlardaki en az adet kadardir
            sonuc.DenemeAdet = Math.Max(0, a.DenemeKolonuEnAzAdet);
            return sonuc;
        }

        // Deneme kolonu yontemden bagimsiz uygulanir.
        sonuc.DenemeAdet = Math.Max(
            a.DenemeKolonuEnAzAdet,
            (int)Math.Ceiling(toplamKolon * a.DenemeKolonuOraniYuzde / 100.0 - 1e-9));

        // Karot kolon - TasKolon yonteminde uygulanmaz, diger yontemlerde oransal.
        bool displacement = p.Yontem == IyilestirmeYontemi.TasKolon;
        // The project-level method decides, not each rule. With a positive rate at least one core
        // column is required.
        sonuc.KarotKolonAdet = displacement || a.KarotOraniYuzde <= 1e-9 ? 0 :
            Math.Max(1, (int)Math.Ceiling(toplamKolon * a.KarotOraniYuzde / 100.0 - 1e-9));

        // A negative count per column gives no cores.
        sonuc.ToplamKarotAdet = sonuc.KarotKolonAdet * Math.Max(0, a.KolonBasinaKarotAdedi);

        // Pit - TasKolon yonteminde uygulanmaz, diger yontemlerde oransal.
        sonuc.PitAdet = displacement || a.PitOraniYuzde <= 1e-9 ? 0 :
            Math.Max(1, (int)Math.Ceiling(toplamKolon * a.PitOraniYuzde / 100.0 - 1e-9));

        return sonuc;
    }
}

public sealed class ImalatKontrolSonucu
{
    public int DenemeAdet { get; set; }
    public int KarotKolonAdet { get; set; }
    public int ToplamKarotAdet { get; set; }
    public int PitAdet { get; set; }
}
