namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class Vk
{
    internal static string p_15d1 => string.Empty;
    internal static string p_5fa8 => string.Empty;
    internal static string p_6b51 => string.Empty;
    internal static string p_784f => string.Empty;
    internal static string p_8d49 => string.Empty;
    internal static string p_9a85 => string.Empty;
    internal static string p_tabaka_drenajli_29e2 => string.Empty;
    internal static string p_tabaka_drenajsiz_c7 => string.Empty;
}
