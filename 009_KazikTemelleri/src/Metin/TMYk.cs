namespace KazikTemelleri;

/// <summary>
/// Decoder of the pile module's hidden texts: no key or packed data ships with the code (see
/// the hidden-text note), so it returns an empty string.
/// </summary>
internal static class TMYk
{
    public static string B(params object?[] degerler) => "";
}
