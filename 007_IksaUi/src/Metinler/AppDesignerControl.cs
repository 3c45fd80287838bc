namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class AppDesignerControl
{
    internal static string ColBeam => string.Empty;
    internal static string ColBeamH => string.Empty;
    internal static string ColBeamW => string.Empty;
    internal static string ColCenter => string.Empty;
    internal static string ColDepth => string.Empty;
    internal static string ColDiameter => string.Empty;
    internal static string ColElastic => string.Empty;
    internal static string ColSpacing => string.Empty;
    internal static string ColStrutLength => string.Empty;
    internal static string ColThickness => string.Empty;
    internal static string ColYield => string.Empty;
}
