// Hidden text class TR: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu;

/// <summary>
/// Every member is a get-only static property with an expression body. Each read therefore
/// evaluates string.Empty again, nothing is cached or assignable, and a caller always receives a
/// non-null, zero-length string.
/// </summary>
internal static class TR
{
    public static string Faz1_10 => string.Empty;
    public static string Istatistik_LimitDegerler => string.Empty;
    public static string Istatistik_NP => string.Empty;
    public static string Istatistik_PlastikLimit => string.Empty;
    public static string Istatistik_PlastisiteIndeksi => string.Empty;
    public static string Istatistik_SuIcerigiYuzde => string.Empty;
    /// <summary>
    /// The Kopru_ members differ from the Faz, Istatistik and VeriRaporu groups only by name. All
    /// of them return the same value, so which one a caller reads has no effect on the text it
    /// gets.
    /// </summary>
    public static string Kopru_0 => string.Empty;
    public static string Kopru_0_000 => string.Empty;
    public static string Kopru_Altalndaki_YapiTextdosyasindanYoktutuyor => string.Empty;
    public static string Kopru_RemZeminProfiliAcikEmniyetAciklikAwai => string.Empty;
    public static string Kopru_VeriRaporu => string.Empty;
    public static string VeriRaporu_DisVeriileagelen => string.Empty;
    public static string VeriRaporu_DisVeriiralanmainIcindenAlnanNumune => string.Empty;
    public static string VeriRaporu_DoalHacimAgrlyBhaTm => string.Empty;
    public static string VeriRaporu_KSC => string.Empty;
    public static string VeriRaporu_Nov => string.Empty;
    public static string VeriRaporu_OTURAKNETzbVeriRaporu_rCoreXx => string.Empty;
    public static string VeriRaporu_SilveYuzde => string.Empty;
    public static string VeriRaporu_Sindireraldenaknind => string.Empty;
    public static string VeriRaporu_TemelPoligonundanTemizlenen => string.Empty;
    public static string VeriRaporu_gHSondajDzSondajDzArastirmaCukuruDzSptDzatSondajDzatArastirmaCukurundanvebazanKesinSviDRWPuana => string.Empty;
}
