/*
 * Builds the shared PaftaKimligi from a RaporKimligi by copying its project, location, party and
 * source fields. Sheet-specific values come from the parameters, whose defaults are empty strings.
 * The only derived value is the date.
 */
using QuadeLin.Cizim;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

/// <summary>
/// <see cref="RaporKimligi"/>'ni ortak <see cref="PaftaKimligi"/>'ne eşler
/// (proje, il/ilçe/mahalle/pafta/ada/parsel, işveren/müellif/firma).
/// <see cref="RaporKimligi.RaporTarihi"/> boşsa tarih bugünden alınır.
/// </summary>
public static class PaftaKimlikKoprusu
{
    /// <param name="paftaAdi">Paftaya özgü alt etiket.</param>
    public static PaftaKimligi Kur(RaporKimligi k, string konu, string yonetmelik,
        string paftaAdi = "", string paftaNo = "", string olcek = "", string malzeme = "")
    {
        // A null identity throws before any field is read, so a partial PaftaKimligi is never
        // returned.
        ArgumentNullException.ThrowIfNull(k);
        // When RaporTarihi is empty or whitespace, Tarih becomes the current local date as
        // four-digit year, month and day joined by hyphens. Any other text is copied verbatim
        // without parsing.
        return new PaftaKimligi
        {
            ProjeAdi = k.ProjeAdi,
            Il = k.Il,
            Ilce = k.Ilce,
            Mahalle = k.Mahalle,
            Pafta = k.Pafta,
            Ada = k.Ada,
            Parsel = k.Parsel,
            Isveren = k.Isveren,
            Muellif = k.Muellif,
            Firma = k.Firma,
            Tarih = string.IsNullOrWhiteSpace(k.RaporTarihi)
                ? DateTime.Now.ToString("yyyy-MM-dd")
                : k.RaporTarihi,
            Konu = konu,
            Yonetmelik = yonetmelik,
            PaftaAdi = paftaAdi,
            PaftaNo = paftaNo,
            Olcek = olcek,
            Malzeme = malzeme,
            Kaynak = k.Kaynak,
        };
    }
}
