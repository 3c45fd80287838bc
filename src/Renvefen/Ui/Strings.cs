namespace Renvefen.Ui;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class Strings
{
    internal static string DefaultLabel() => string.Empty;
    internal static string FontFamily() => string.Empty;
    internal static string Hint1() => string.Empty;
    internal static string Hint1Alt() => string.Empty;
    internal static string Hint2() => string.Empty;
    internal static string Hint2Alt() => string.Empty;
    internal static string Hint3() => string.Empty;
    internal static string Hint3Alt() => string.Empty;
    internal static string Hint4() => string.Empty;
    internal static string Hint4Alt() => string.Empty;
    internal static string NumberFormat() => string.Empty;
    internal static string ScaleUnitSuffix() => string.Empty;
    internal static string SectionEndLabel() => string.Empty;
    internal static string SkippedMarker() => string.Empty;
}
