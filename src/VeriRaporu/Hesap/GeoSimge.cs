// Hidden text class GeoSimge: the code reads its symbols through coded accessors whose
// data is in no file of this repository, so every accessor serves an empty
// string.
namespace VeriRaporu.Hesap;

internal static class GeoSimge
{
    public static string Sin(int aci) => string.Empty;
    public static string Kare => string.Empty;
    public static string Is => string.Empty;
    public static string Alti => string.Empty;
    public static string DCikma => string.Empty;
    public static string Elimas => string.Empty;
    public static string HG_Egik => string.Empty;
    public static string HG_Yatay => string.Empty;
    public static string Noktali2 => string.Empty;
}
