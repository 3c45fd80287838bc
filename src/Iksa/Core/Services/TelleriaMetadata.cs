namespace Iksa.Core.Services;

/// <summary>
/// Fixed names of the engineering library: where the soil library file lives, the colours of the
/// built-in soils and the library messages (whose texts are not in the repository and serve empty
/// strings).
/// </summary>
internal static class TelleriaMetadata
{
    /// <summary>Soil library file beside the program.</summary>
    internal static class EngineeringData
    {
        internal const string FolderName = "EngineeringData";
        internal const string Schema1LiteralAdi = "soil_library.json";
    }

    /// <summary>Colours (#RRGGBB) of the built-in soils.</summary>
    internal static class Colors
    {
        internal const string Green = "#6AA84F";
        internal const string Blue = "#3D85C6";
        internal const string Blue1 = "#6FA8DC";
        internal const string Gold = "#F1C232";
    }

    /// <summary>Colours given in turn to library soils that carry none.</summary>
    internal static readonly string[] SoilColorPalette =
        { Colors.Green, Colors.Blue, Colors.Gold, Colors.Blue1, "#E69138", "#8E7CC3", "#A61C00", "#999999" };

    internal static class Messages
    {
        internal static string SoilLibraryNotFoundFormat => string.Empty;
        internal static string SoilLibraryEmptyOrUnreadable => string.Empty;
        internal static string SoilLibraryLoadFailedPrefix => string.Empty;
        internal static string SoilLibraryFallbackUsed => string.Empty;
    }
}
