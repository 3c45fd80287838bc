namespace KazikTemelleri.Cizim;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class DilKatmani
{
    public static string Metin(params object?[] degerler) => "";
}
