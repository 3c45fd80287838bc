namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class Metinler
{
    internal static string Bos => string.Empty;
    internal static string Datasiz => string.Empty;
    internal static string F2 => string.Empty;
    internal static string GRAFIK_DEFANSIZ_VAR => string.Empty;
    internal static string Kot => string.Empty;
    internal static string M1 => string.Empty;
    internal static string P0 => string.Empty;
    internal static string Paft(object? a0) => string.Empty;
    internal static string TASLAK_BEC4 => string.Empty;
    internal static string TASLAK_THH => string.Empty;
    internal static string Yeterli => string.Empty;
    internal static string Yetersiz => string.Empty;
    internal static string ZEMIN_CIV_B7 => string.Empty;
    internal static string ZEMIN_CIV_ONK_080 => string.Empty;
    internal static string ZEMIN_CIV_ONK_088 => string.Empty;
    internal static string ZEMIN_CIV_ONK_b3 => string.Empty;
}
