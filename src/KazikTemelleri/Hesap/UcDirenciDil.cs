/*
 * Collects text accessors that each accept any number of arguments and always return an empty
 * string.
 */
namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class UcDirenciDil
{
    /// <summary>
    /// The params array is never read, so a call with no values, several values or a null array
    /// gives the same result, and no argument is ever inspected or formatted.
    /// </summary>
    public static string AlfaApi(params object?[] degerler) => "";
    public static string AlfaDogrusalEski(params object?[] degerler) => "";
    public static string AlfaTomlinson(params object?[] degerler) => "";
    public static string AlfaTomlinsonFore(params object?[] degerler) => "";
    public static string BolumBerezantzev(params object?[] degerler) => "";
    public static string BolumMeyerhof(params object?[] degerler) => "";
    public static string BolumPrandtl(params object?[] degerler) => "";
    public static string DeltaAra(params object?[] degerler) => "";
    /// <summary>
    /// Arguments to any of these accessors are still evaluated at the call site before the call,
    /// even though the method discards them, so any side effects or costs of building those values
    /// remain.
    /// </summary>
    public static string DeltaBoyCapUyari(params object?[] degerler) => "";
    public static string DeltaUyari(params object?[] degerler) => "";
    public static string EkKum(params object?[] degerler) => "";
    public static string HamNqKabul(params object?[] degerler) => "";
    public static string Kil(params object?[] degerler) => "";
    public static string Kum(params object?[] degerler) => "";
    public static string KumColSik(params object?[] degerler) => "";
    public static string KumOldukcaSik(params object?[] degerler) => "";
    public static string KumSik(params object?[] degerler) => "";
    public static string Otomatik(params object?[] degerler) => "";
    public static string Parantez(params object?[] degerler) => "";
    public static string QlKabul(params object?[] degerler) => "";
    public static string Yok(params object?[] degerler) => "";
}
