namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class BetonarmeAciklama
{
    public static string Anahtar => "";
    public static string AnahtarFallback => "";
}
