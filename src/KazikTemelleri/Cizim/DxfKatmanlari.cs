namespace KazikTemelleri.Cizim;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class DxfKatmanlari
{
    public static string Aks => "";
    public static string AksHatti => "";
    public static string Antet => "";
    public static string Beton => "";
    public static string Bilgi => "";
    public static string Cerceve => "";
    public static string Donati => "";
    public static string Grobeton => "";
    public static string Kanca => "";
    public static string Kot => "";
    public static string Olcu => "";
    public static string Ring => "";
    public static string Spiral => "";
    public static string SuYalitimi => "";
    public static string Tablo => "";
    public static string Tarama => "";
    public static string Uyari => "";
    public static string Yazi => "";
    public static string ZeminYazi => "";
}
