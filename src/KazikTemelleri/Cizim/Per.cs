namespace KazikTemelleri.Cizim;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class Per
{
    public static string Eksen => "";
    public static string GoturmePlani => "";
    public static string HalkaEkseni => "";
    public static string InkluzyonCizgi => "";
    public static string KazikLimit => "";
    public static string KazikSayisi => "";
    public static string KesitCizgi => "";
    public static string KesitSuyu => "";
    public static string KesitZemin => "";
    public static string Radye => "";
    public static string Yazi => "";
}
