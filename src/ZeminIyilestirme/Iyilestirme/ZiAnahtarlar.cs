/*
 * The liquefaction-check keys come in two kinds. Three screening codes are const fields with fixed
 * text, and every other key is a get-only property that evaluates to string.Empty. The codes match
 * the values listed for DisTabaka.SivilasmazKodu, so a layer's code can be compared with them
 * directly. Nothing here holds state.
 */
namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Text keys of the liquefaction checks. The texts are in no file of this repository, so every
/// key serves an empty string; the screening codes take the values that the host's bridge writes
/// ("S", "PI", "S PI").
/// </summary>
internal static class ZiAnahtarlar
{
    internal static string KgEnjeksiyonUygulanmaz => string.Empty;
    internal static string KgGjetYok => string.Empty;
    internal static string KgGzeminYok => string.Empty;
    /// <summary>
    /// As const members, these codes are compile-time constants copied into every use. They can
    /// also serve as switch case labels, which the property-based keys cannot.
    /// </summary>
    internal const string SivilasmaCelisik = "S PI";
    /// <summary>
    /// Match the codes by exact equality. "S PI" contains both "S" and "PI", so a substring test
    /// for either one, or a prefix test for "S", would also accept it.
    /// </summary>
    internal const string SivilasmaDegerlendirilmedi = "PI";
    internal static string SivilasmaDuyarsizCelisik => string.Empty;
    internal static string SivilasmaDuyarsizDegerlendirilmedi => string.Empty;
    internal static string SivilasmaDuyarsizEk => string.Empty;
    internal static string SivilasmaDuyarsizSayisi => string.Empty;
    internal static string SivilasmaDuyarsizSivilasir => string.Empty;
    internal static string SivilasmaKapali => string.Empty;
    internal static string SivilasmaKararDisiEk => string.Empty;
    internal static string SivilasmaKararDisiSayisi => string.Empty;
    internal static string SivilasmaKaynakSptEk => string.Empty;
    internal static string SivilasmaKaynakTabakaEk => string.Empty;
    internal static string SivilasmaKgAraDeger => string.Empty;
    internal static string SivilasmaKgAzaltilmaz => string.Empty;
    internal static string SivilasmaKgBaez => string.Empty;
    internal static string SivilasmaKgBaezKrl => string.Empty;
    internal static string SivilasmaKgBaezSinir => string.Empty;
    internal static string SivilasmaKgCvHata => string.Empty;
    internal static string SivilasmaKgEs => string.Empty;
    internal static string SivilasmaKgGrSinir => string.Empty;
    internal static string SivilasmaKgRayamajhi => string.Empty;
    internal static string SivilasmaKgSecilmis => string.Empty;
    internal static string SivilasmaKkpDisi => string.Empty;
    internal static string SivilasmaKolonsuz => string.Empty;
    internal static string SivilasmaOrtalamaTabaka => string.Empty;
    internal static string SivilasmaPaydaSifir => string.Empty;
    internal static string SivilasmaSatirAzaltmasiz => string.Empty;
    internal static string SivilasmaSatirDisEs => string.Empty;
    internal static string SivilasmaSatirKg => string.Empty;
    internal static string SivilasmaSatirYetersiz => string.Empty;
    internal static string SivilasmaSatirsiz => string.Empty;
    /// <summary>
    /// SivilasmaSivilasir sits apart from the other two codes, among the properties. Its place in
    /// the list has no effect, because static members are looked up by name.
    /// </summary>
    internal const string SivilasmaSivilasir = "S";
    internal static string SivilasmaSonucYeterli => string.Empty;
    internal static string SivilasmaSonucYetersiz => string.Empty;
    internal static string SivilasmaSptYontem => string.Empty;
    internal static string SivilasmaSuDisi => string.Empty;
    internal static string SivilasmaSuYok => string.Empty;
    internal static string SivilasmaTabakaYontem => string.Empty;
    internal static string SivilasmaTabakaYontemBolge => string.Empty;
    internal static string SivilasmaYetersizEk => string.Empty;
    internal static string SivilasmaZeminsiz => string.Empty;
}
