namespace KazikTemelleri;

/// <summary>
/// Decoder of the pile module's hidden texts: no key or packed data is in any file of
/// this repository, so it returns an empty string.
/// </summary>
internal static class TMYk
{
    public static string B(params object?[] degerler) => "";
}
