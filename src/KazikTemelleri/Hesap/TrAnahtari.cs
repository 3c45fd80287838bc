/*
 * Exposes named, read-only text properties for the pile module, grouped by name prefix into info,
 * reinforcement-guide, seismic-code and warning texts. Each one is a static expression-bodied
 * getter with no backing field or shared state, so reads have no side effects and no call order
 * matters.
 */
namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class TrAnahtari
{
    public static string BilgiRtOran => "";
    public static string DonatiRehberBilgi => "";
    public static string DonatiRehberKonum => "";
    public static string DonatiRehberOkuma => "";
    public static string DonatiRehberOkumaVar => "";
    public static string DonatiRehberOran => "";
    public static string DonatiRehberOranYeterli => "";
    public static string MikroDonatiBilgi => "";
    public static string MikroKazikBilgi => "";
    public static string SismikBDDK => "";
    public static string SismikDBYBHY2007 => "";
    public static string SismikTBDY2018_BYYH2024 => "";
    public static string SismikTBDY2018_TS500 => "";
    /// <summary>
    /// Properties starting with Uyari form the warning group; like the others, each read evaluates
    /// its getter again rather than returning a stored value.
    /// </summary>
    public static string UyariCakmaCelikBoruMuhteviyet => "";
    public static string UyariCapAlt35 => "";
    public static string UyariDonatiFretCap => "";
    public static string UyariDonatiFretMutlak => "";
    public static string UyariDonatiOranAlti => "";
    public static string UyariFretSarilmaUstDp => "";
    public static string UyariMikroBoruDelgiyeSigmiyor => "";
    public static string UyariMikroCelikBoru => "";
    public static string UyariPlastikKazik => "";
    public static string UyariRtOran => "";
    public static string YuzeyeYakinBilgi => "";
}
