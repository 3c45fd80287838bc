/*
 * Serves the text of the result drawings through the nested static class CizimLocalization, read
 * as GeoteknikDegerlendirici.CizimLocalization plus the member name. Every member is a static
 * read-only property that returns string.Empty on each read. The class holds no fields, no lookup
 * and no language switch, so the calls need no setup or order and give the same value from any
 * thread.
 */
namespace Iksa.Core.Services;

/// <summary>
/// Texts of the result drawings (result names, axis labels, notes). They are not in the repository and
/// serve empty strings.
/// </summary>
public static class GeoteknikDegerlendirici
{
    /// <summary>
    /// Because it is nested in a static class, callers reach these members only through the
    /// two-part type name or a using static directive; neither type can be instantiated.
    /// </summary>
    public static class CizimLocalization
    {
        /// <summary>
        /// Each getter is evaluated on every read and allocates nothing, since string.Empty is one
        /// shared instance; a value cached by a caller stays equal to a fresh read.
        /// </summary>
        public static string AktifToplamBasinc => string.Empty;
        public static string AnkrajYayRijitligi => string.Empty;
        public static string BilgiOnEki => string.Empty;
        public static string BoslukSuyuBasinci => string.Empty;
        public static string BuAsamadaOlculmedi => string.Empty;
        /// <summary>
        /// Paired members with and without the En suffix, like this one and the one above, return
        /// the same string.Empty, so whichever of a pair a caller picks, the result is the same.
        /// </summary>
        public static string BuAsamadaOlculmediEn => string.Empty;
        public static string CatlakSuyuBasinci => string.Empty;
        public static string ChadeissonYatakKatsayisi => string.Empty;
        public static string DestekTipiAnkraj => string.Empty;
        public static string DestekTipiPayanda => string.Empty;
        public static string DugumYayRijitligi => string.Empty;
        public static string DugumYayRijitligiEtiketi => string.Empty;
        public static string DusayGerilme => string.Empty;
        public static string EfektifDusayGerilme => string.Empty;
        public static string GeriDolguBasinci => string.Empty;
        public static string K0Etiketi => string.Empty;
        public static string KGerilmeKatsayilar => string.Empty;
        public static string KaBirinciYontem => string.Empty;
        public static string KaEtiketi => string.Empty;
        public static string KaIkinciYontem => string.Empty;
        public static string KarsilastirmaAciklamasi => string.Empty;
        public static string KaziEtiketiSonEki => string.Empty;
        public static string KaziTarafiBasinci => string.Empty;
        public static string KinematikEnBaslangic => string.Empty;
        public static string KinematikEnOrta => string.Empty;
        public static string KinematikTrBaslangic => string.Empty;
        public static string KinematikTrOrta => string.Empty;
        public static string KinematikTrSon => string.Empty;
        public static string KpBirinciYontem => string.Empty;
        public static string KpEtiketi => string.Empty;
        public static string KpIkinciYontem => string.Empty;
        public static string NGerilme => string.Empty;
        public static string NetBasinc => string.Empty;
        public static string NetDugumYuku => string.Empty;
        public static string OdnGerilme => string.Empty;
        public static string OdsToplam => string.Empty;
        public static string OlnCizgiYuk => string.Empty;
        public static string OpGerilme => string.Empty;
        public static string OsnSeritYuk => string.Empty;
        public static string OssYuzey => string.Empty;
        public static string OtnNoktasalYuk => string.Empty;
        public static string OuGerilme => string.Empty;
        public static string OuSursarjYatay => string.Empty;
        public static string OuSursarjYatayBasinci => string.Empty;
        public static string PasifToplamBasinc => string.Empty;
        public static string PayandaYayRijitligi => string.Empty;
        /// <summary>
        /// Members named like units or labels are plain strings too. None contains a format
        /// placeholder, so using one as a string.Format template discards every argument.
        /// </summary>
        public static string RotasyonMrad => string.Empty;
        public static string SchmittYatakKatsayisi => string.Empty;
        public static string SecilenYatakKatsayisi => string.Empty;
        public static string SismikAktifKatsayi => string.Empty;
        public static string SismikArtis => string.Empty;
        public static string SismikBasincArtisi => string.Empty;
        public static string SonucAksiyelKuvvet => string.Empty;
        public static string SonucAnkrajlar => string.Empty;
        public static string SonucBuAdimIcinGosterilebilirSonuc => string.Empty;
        public static string SonucBuAdimIcinGosterilebilirSonucEn => string.Empty;
        public static string SonucDestekKuvvetleri => string.Empty;
        public static string SonucDuvarKinematigi => string.Empty;
        public static string SonucDuvarRotasyonu => string.Empty;
        public static string SonucEgilmeEgimi => string.Empty;
        public static string SonucGenelCizim => string.Empty;
        public static string SonucGorunum => string.Empty;
        /// <summary>
        /// A caller that tests one of these members with string.IsNullOrEmpty, for example to
        /// decide whether to draw a label, always gets true.
        /// </summary>
        public static string SonucGosterilecekAnalizBulunmuyor => string.Empty;
        public static string SonucKayma => string.Empty;
        public static string SonucKazi => string.Empty;
        public static string SonucKaziEn => string.Empty;
        public static string SonucKesmeKNm => string.Empty;
        public static string SonucMoment => string.Empty;
        public static string SonucMomentKNm => string.Empty;
        public static string SonucNTAksiyelKn => string.Empty;
        public static string SonucPayandalar => string.Empty;
        public static string SonucRotasyon => string.Empty;
        public static string SonucYatayBasinclar => string.Empty;
        public static string SonucYayRijitlikleri => string.Empty;
        public static string SonucYerDegistirme => string.Empty;
        public static string SonucYerDegistirmeYok => string.Empty;
        public static string SonucYerDegistirmeYokEn => string.Empty;
        public static string SukunetToplamBasinc => string.Empty;
        public static string SursarjGerilmeleri => string.Empty;
        /// <summary>
        /// Labels built by concatenating these members keep only the caller's own parts. For
        /// example, value + " " + SonucMomentKNm gives the value followed by one space.
        /// </summary>
        public static string TanimsizDeger => string.Empty;
        public static string ToplamBasinclar => string.Empty;
        public static string UcDirenciEn => string.Empty;
        public static string UcDirenciTr => string.Empty;
        public static string YaziTipiAdi => string.Empty;
        public static string YerDegistirmeMm => string.Empty;
        /// <summary>
        /// The last member follows the same rule as the rest: no member of the class reads settings
        /// or a dictionary.
        /// </summary>
        public static string ZeminYatakKatsayilari => string.Empty;
    }
}
