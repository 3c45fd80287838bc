// Hidden text class L: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu;

internal static class L
{
    public static string E() => string.Empty;
    public static string Vd() => string.Empty;
    public static string zU() => string.Empty;
    public static string zt() => string.Empty;
}
