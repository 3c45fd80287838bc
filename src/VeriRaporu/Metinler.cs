// Hidden text class Metinler: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu;

/// <summary>
/// Every accessor is a get-only expression body returning string.Empty. Each read gives the same
/// value, and nothing here depends on culture, language setting or call order. Callers that build
/// labels, formats or suffixes from these names get that value unchanged.
/// </summary>
internal static class Metinler
{
    public static string Bo => string.Empty;
    public static string BukluKot => string.Empty;
    public static string CM => string.Empty;
    public static string E => string.Empty;
    public static string En => string.Empty;
    public static string GH => string.Empty;
    public static string HatEki => string.Empty;
    public static string KotBicimi => string.Empty;
    public static string OlcuBicimi => string.Empty;
    public static string Ondalik => string.Empty;
    public static string P => string.Empty;
    public static string Sifir => string.Empty;
    public static string ToH => string.Empty;
    /// <summary>
    /// The VP_ accessors come in plain and I-suffixed forms, and both forms return string.Empty.
    /// The class has no lookup by key, so renaming an accessor breaks every caller that reads it by
    /// name.
    /// </summary>
    public static string VP_baslik => string.Empty;
    public static string VP_baslikI => string.Empty;
    public static string VP_cerceve => string.Empty;
    public static string VP_cukur => string.Empty;
    public static string VP_etek => string.Empty;
    public static string VP_eyunokta => string.Empty;
    public static string VP_ifade => string.Empty;
    public static string VP_ifadeD => string.Empty;
    public static string VP_ifadeI => string.Empty;
    public static string VP_izgara => string.Empty;
    public static string VP_izgaraDon => string.Empty;
    public static string VP_izgaraOn => string.Empty;
    public static string VP_jeo => string.Empty;
    public static string VP_kaynak => string.Empty;
    public static string VP_kesithat => string.Empty;
    public static string VP_kuzey => string.Empty;
    public static string VP_kuzeyI => string.Empty;
    public static string VP_lejant => string.Empty;
    public static string VP_lejant0 => string.Empty;
    public static string VP_lejant0I => string.Empty;
    public static string VP_lejant1 => string.Empty;
    public static string VP_lejant10 => string.Empty;
    public static string VP_lejant10I => string.Empty;
    public static string VP_lejant11 => string.Empty;
    public static string VP_lejant11I => string.Empty;
    public static string VP_lejant12 => string.Empty;
    public static string VP_lejant12I => string.Empty;
    public static string VP_lejant1I => string.Empty;
    public static string VP_lejant2 => string.Empty;
    public static string VP_lejant2I => string.Empty;
    public static string VP_lejant3 => string.Empty;
    public static string VP_lejant3I => string.Empty;
    public static string VP_lejant4 => string.Empty;
    public static string VP_lejant4I => string.Empty;
    public static string VP_lejant5 => string.Empty;
    public static string VP_lejant5I => string.Empty;
    public static string VP_lejant7 => string.Empty;
    public static string VP_lejant7I => string.Empty;
    public static string VP_lejant8 => string.Empty;
    public static string VP_lejant8I => string.Empty;
    public static string VP_parsel => string.Empty;
    public static string VP_sondaj => string.Empty;
    public static string VP_yapi => string.Empty;
    public static string VP_yapiAnahtar => string.Empty;
    public static string VP_yapiAnahtarI => string.Empty;
}
