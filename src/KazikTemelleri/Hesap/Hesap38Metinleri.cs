namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class Hesap38Metinleri
{
    public static string X => "";
    public static string X1 => "";
    public static string X10 => "";
    public static string X11 => "";
    public static string X12 => "";
    public static string X2 => "";
    public static string X3 => "";
    public static string X4 => "";
    public static string X5 => "";
    public static string X6 => "";
    public static string X7 => "";
    public static string X8 => "";
}
