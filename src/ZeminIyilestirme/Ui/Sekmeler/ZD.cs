namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// Hidden text table of the plan tab. Its packed data is in no file of this repository, so every
/// member serves an empty string.
/// </summary>
internal static class ZD
{
    internal static string aA => string.Empty;
    internal static string aj => string.Empty;
    internal static string bG => string.Empty;
    internal static string bM => string.Empty;
    internal static string bN => string.Empty;
    internal static string bi => string.Empty;
    internal static string bj => string.Empty;
    internal static string bk => string.Empty;
    internal static string bu => string.Empty;
    internal static string bv => string.Empty;
    internal static string ck => string.Empty;
    internal static string tD => string.Empty;
    internal static string tl => string.Empty;
    internal static string tu => string.Empty;
}
