namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class BuildStrings
{
    /// <summary>
    /// readonly fixes only the array reference. Any code in the assembly can still overwrite an
    /// element, and every reader would then see the change. Each array has exactly two elements, so
    /// index 0 or 1 is valid and index 2 throws IndexOutOfRangeException.
    /// </summary>
    internal static readonly string[] S264 = { string.Empty, string.Empty };
    internal static readonly string[] S265 = { string.Empty, string.Empty };
    internal static readonly string[] S271 = { string.Empty, string.Empty };
    internal static readonly string[] S272 = { string.Empty, string.Empty };
    internal static readonly string[] S273 = { string.Empty, string.Empty };
    internal static readonly string[] S274 = { string.Empty, string.Empty };
    internal static readonly string[] S275 = { string.Empty, string.Empty };
    internal static readonly string[] S276 = { string.Empty, string.Empty };
    internal static readonly string[] S277 = { string.Empty, string.Empty };
    internal static readonly string[] S278 = { string.Empty, string.Empty };
    internal static readonly string[] S279 = { string.Empty, string.Empty };
    internal static readonly string[] S280 = { string.Empty, string.Empty };
    internal static readonly string[] S281 = { string.Empty, string.Empty };
    internal static readonly string[] S282 = { string.Empty, string.Empty };
    internal static readonly string[] S283 = { string.Empty, string.Empty };
    internal static readonly string[] S284 = { string.Empty, string.Empty };
    internal static readonly string[] S285 = { string.Empty, string.Empty };
    internal static readonly string[] S286 = { string.Empty, string.Empty };
    internal static readonly string[] S287 = { string.Empty, string.Empty };
    internal static readonly string[] S288 = { string.Empty, string.Empty };
    internal static readonly string[] S289 = { string.Empty, string.Empty };
    internal static readonly string[] S290 = { string.Empty, string.Empty };
    internal static readonly string[] S291 = { string.Empty, string.Empty };
    internal static readonly string[] S501 = { string.Empty, string.Empty };
    internal static readonly string[] S502 = { string.Empty, string.Empty };
    internal static readonly string[] S503 = { string.Empty, string.Empty };
    internal static readonly string[] S504 = { string.Empty, string.Empty };
    internal static readonly string[] S505 = { string.Empty, string.Empty };
    internal static readonly string[] S506 = { string.Empty, string.Empty };
    internal static readonly string[] S507 = { string.Empty, string.Empty };
}
