namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class FormatSabitleri
{
    internal static string DosyaTipiAdi => string.Empty;
    internal static string FormatDegeri => string.Empty;
}
