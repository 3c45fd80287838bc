// Hidden text class L: the first commit reads its texts through coded accessors and holds
// no data for them. Per the owner's rule (shared/HIDDEN-TEXT.md) every accessor serves an
// empty string.
namespace VeriRaporu;

internal static class L
{
    public static string E() => string.Empty;
    public static string Vd() => string.Empty;
    public static string zU() => string.Empty;
    public static string zt() => string.Empty;
}
