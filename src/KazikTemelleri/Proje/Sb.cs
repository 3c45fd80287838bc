namespace KazikTemelleri.Proje;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class Sb
{
    public static string BektonSinifDefault(params object?[] degerler) => "";
    public static string DonatiCelikSinifDefault(params object?[] degerler) => "";
    public static string DtsDefault(params object?[] degerler) => "";
    public static string KiyaslamaHoustonNot5(params object?[] degerler) => "";
    public static string KiyaslamaMustangIsland(params object?[] degerler) => "";
    public static string KiyaslamaMustangIslandDosyaAd(params object?[] degerler) => "";
    public static string KiyaslamaMustangIslandKaynak(params object?[] degerler) => "";
    public static string KiyaslamaMustangIslandNot4(params object?[] degerler) => "";
    public static string KiyaslamaMustangIslandNot5(params object?[] degerler) => "";
    public static string KiyaslamaMustangIslandTabakaAd(params object?[] degerler) => "";
    public static string KiyaslamaSivilasmisKumNot3(params object?[] degerler) => "";
    public static string KiyaslamaSivilasmisKumNot4(params object?[] degerler) => "";
    public static string KiyaslamaSivilasmisKumNot5(params object?[] degerler) => "";
    public static string KiyaslamaTbdy16CIskeletNot3(params object?[] degerler) => "";
    public static string KiyaslamaTbdy16CIskeletNot4(params object?[] degerler) => "";
}
