namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class UzunIbareler
{
    internal static string NotKayma => string.Empty;
    internal static string Tr1Bu215 => string.Empty;
    internal static string Tr1Fig01pn1Png => string.Empty;
    internal static string Tr1Png => string.Empty;
    internal static string Tr2Mech0pn1Png => string.Empty;
}
