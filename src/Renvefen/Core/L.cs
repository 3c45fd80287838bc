namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class L
{

    internal static class T
    {
        internal static string Alt => string.Empty;
        internal static string Bos => string.Empty;
        internal static string CizimKesitXdxfde => string.Empty;
        internal static string Dash => string.Empty;
        internal static string NKritikYuzeyRkAlRkAlSa => string.Empty;
        internal static string Phase => string.Empty;
        internal static string Renvefen => string.Empty;
        internal static string Section => string.Empty;
        internal static string Sep => string.Empty;
        internal static string Sevazf => string.Empty;
        internal static string Space => string.Empty;
    }
}
