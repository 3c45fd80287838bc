/*
 * Sets the non-liquefiable code for a row from the SPT record's own code, then the layer's, and
 * otherwise from the soil class. The SPT may be null for layer rows. Temizle reduces free text to
 * one of three keys or empty, and Not turns a key into its display note.
 */
using System;
using System.Linq;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
namespace ZeminIyilestirme.Iyilestirme
{
    /// <summary>
    /// SPT kaydının ya da tabakanın sıvılaşmaz kodunu belirler: önce SPT kaydındaki açıklama,
    /// sonra tabakanınki, ikisi de yoksa zemin sınıfı kullanılır.
    /// </summary>
    public static class SivilasmaDuyarliligi
    {
        public static string Kod(SptKaydi spt, ZeminTabakasi tabaka)
        {
            string sptKod = spt?.SivilasmazKodu;
            // A non-null but blank SPT code still wins and cleans to empty, so the layer is not
            // consulted.
            if (sptKod != null) return Temizle(sptKod);
            string tabakaKod = tabaka?.SivilasmazKodu;
            if (tabakaKod != null) return Temizle(tabakaKod);
            if (tabaka == null) return string.Empty;
            // Clay and rock layers without their own code get the SivilasmaSivilasir key; other
            // classes get empty, which keeps the row in the decision.
            return tabaka.Sinif is ZeminSinifi.Kil or ZeminSinifi.Kaya ? ZiAnahtarlar.SivilasmaSivilasir : string.Empty;
        }

        public static string Temizle(string aciklama)
        {
            if (string.IsNullOrWhiteSpace(aciklama)) return string.Empty;
            // Text is split on spaces, commas and semicolons, and whole tokens are matched
            // case-insensitively. If both keys are present the result is SivilasmaCelisik.
            string[] parcalar = aciklama.Split([' ', ',', ';'], StringSplitOptions.RemoveEmptyEntries);
            bool sivilasir = parcalar.Any(b => b.Equals(ZiAnahtarlar.SivilasmaSivilasir, StringComparison.OrdinalIgnoreCase));
            bool deerimlemedi = parcalar.Any(b => b.Equals(ZiAnahtarlar.SivilasmaDegerlendirilmedi, StringComparison.OrdinalIgnoreCase));
            return sivilasir && deerimlemedi
                ? ZiAnahtarlar.SivilasmaCelisik
                : sivilasir
                    ? ZiAnahtarlar.SivilasmaSivilasir
                    : deerimlemedi
                        ? ZiAnahtarlar.SivilasmaDegerlendirilmedi
                        : string.Empty;
        }

        /// <summary>
        /// Any other code, including empty, gives an empty note.
        /// </summary>
        public static string Not(string kod) => kod switch
        {
            ZiAnahtarlar.SivilasmaSivilasir => OrtakDil.K(ZiAnahtarlar.SivilasmaDuyarsizSivilasir),
            ZiAnahtarlar.SivilasmaDegerlendirilmedi => OrtakDil.K(ZiAnahtarlar.SivilasmaDuyarsizDegerlendirilmedi),
            ZiAnahtarlar.SivilasmaCelisik => OrtakDil.K(ZiAnahtarlar.SivilasmaDuyarsizCelisik),
            _ => string.Empty
        };
    }
}
