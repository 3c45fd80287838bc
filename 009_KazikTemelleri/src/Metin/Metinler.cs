namespace KazikTemelleri;

/// <summary>
/// Hidden text table of the pile module: its packed texts do not ship with the code (see the
/// hidden-text note), so every accessor serves an empty string.
/// </summary>
internal static class Metinler
{
    public static string AdBasligi1 => "";
    public static string AdBasligi2 => "";
    public static string AdBasligi3 => "";
    public static string AdBasligi4 => "";
    public static string AdBasligi5 => "";
    public static string AdBasligi6 => "";
    public static string AdBasligi7 => "";
    public static string AdSutunuYokGerekcesi => "";
    public static string AdYokGerekcesi => "";
    public static string Ayirici => "";
    public static string Bos => "";
    public static string GeometriNotu => "";
    public static string GeometriSayfasi => "";
    public static string HalHalGerekcesi => "";
    public static string HedefHarf1 => "";
    public static string HedefHarf2 => "";
    public static string HedefHarf3 => "";
    public static string HedefHarf4 => "";
    public static string HedefHarf5 => "";
    public static string HedefHarf6 => "";
    public static string HY009 => "";
    public static string HY059 => "";
    public static string KaynakHarf1 => "";
    public static string KaynakHarf2 => "";
    public static string KaynakHarf3 => "";
    public static string KaynakHarf4 => "";
    public static string KaynakHarf5 => "";
    public static string KaynakHarf6 => "";
    public static string KombinasyonGerekcesi => "";
    public static string KonumBasligi => "";
    public static string KonumBasligi2 => "";
    public static string M570() => "";
    public static string M9() => "";
    public static string S9() => "";
    public static string SayfaYokGerekcesi => "";
    public static string Silinen1 => "";
    public static string Silinen2 => "";
    public static string Silinen3 => "";
    public static string TanimsizGerekcesi => "";
    public static string TanimsizHallerNotu => "";
    public static string TekAdGerekcesi => "";
    public static string TekilSayfasi => "";
    public static string TekilSayfasiDiger => "";
    public static string TekilTabloGerekcesi => "";
    public static string Tirnak => "";
    public static string YY001 => "";
    public static string YY033 => "";
    public static string YY034 => "";
    public static string YY035 => "";
    public static string YY036 => "";
    public static string YY037 => "";
    public static string YY038 => "";
    public static string YY038Son => "";
    public static string YY039 => "";
    public static string YY040 => "";
    public static string YY041 => "";
    public static string YY042 => "";
    public static string YY043 => "";
    public static string YY044 => "";
    public static string YY045 => "";
    public static string YY046 => "";
    public static string YY047 => "";
    public static string YY048 => "";
    public static string YY049 => "";
    public static string YY050 => "";
    public static string YY051 => "";
    public static string YY052 => "";
    public static string YY053 => "";
    public static string YY054 => "";
    public static string YY055 => "";
    public static string YY055Parca => "";
    public static string YY056 => "";
    public static string YY057 => "";
    public static string YY058 => "";
    public static string YY059 => "";
    public static string YY060 => "";
    public static string YY061 => "";
    public static string YY068() => "";
    public static string YY069() => "";
}
