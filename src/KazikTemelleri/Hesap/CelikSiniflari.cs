namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class CelikSiniflari
{
    public static string BSt500 => "";
}
