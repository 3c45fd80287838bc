namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class Dil
{
    internal static string SI() => string.Empty;
    internal static string Sv() => string.Empty;
    internal static string Sia() => string.Empty;
    internal static string Sn() => string.Empty;
    internal static string Sq() => string.Empty;
    internal static string Sr() => string.Empty;
    internal static string Ss() => string.Empty;
    internal static string Su() => string.Empty;
    internal static string Sw() => string.Empty;
    internal static string Sx() => string.Empty;
}
