namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string, except the strut grid's column names that the strut
/// editor looks its cells up by, which serve those names.
/// </summary>
internal static class AppDesignerControl
{
    internal static string ColBeam => "ColBeam";
    internal static string ColBeamH => "ColBeamH";
    internal static string ColBeamW => "ColBeamW";
    internal static string ColCenter => "ColCenter";
    internal static string ColDepth => "ColDepth";
    internal static string ColDiameter => "ColDiameter";
    internal static string ColElastic => "ColElastic";
    internal static string ColSpacing => "ColSpacing";
    internal static string ColStrutLength => "ColStrutLength";
    internal static string ColThickness => "ColThickness";
    internal static string ColYield => "ColYield";
}
