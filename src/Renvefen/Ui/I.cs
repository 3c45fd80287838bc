namespace Renvefen.Ui;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class I
{
    /// <summary>
    /// The getters hold no field and compute nothing, so the declaration order has no effect on any
    /// value; this includes C1, C3 and C67 placed at the end. Callers bind to the names at compile
    /// time, so a rename breaks its readers.
    /// </summary>
    internal static string C14 => string.Empty;
    internal static string C45 => string.Empty;
    internal static string C46 => string.Empty;
    internal static string C47 => string.Empty;
    internal static string C48 => string.Empty;
    internal static string C49 => string.Empty;
    internal static string C5 => string.Empty;
    internal static string C50 => string.Empty;
    internal static string C51 => string.Empty;
    internal static string C52 => string.Empty;
    internal static string C53 => string.Empty;
    internal static string C54 => string.Empty;
    internal static string C55 => string.Empty;
    internal static string C56 => string.Empty;
    internal static string C57 => string.Empty;
    internal static string C58 => string.Empty;
    internal static string C59 => string.Empty;
    internal static string C60 => string.Empty;
    internal static string C61 => string.Empty;
    internal static string C62 => string.Empty;
    internal static string C63 => string.Empty;
    internal static string C64 => string.Empty;
    internal static string C65 => string.Empty;
    internal static string C66 => string.Empty;
    internal static string C68 => string.Empty;
    internal static string C69 => string.Empty;
    internal static string C70 => string.Empty;
    internal static string C71 => string.Empty;
    internal static string C72 => string.Empty;
    internal static string C73 => string.Empty;
    internal static string C74 => string.Empty;
    internal static string C75 => string.Empty;
    internal static string C76 => string.Empty;
    internal static string C77 => string.Empty;
    internal static string C78 => string.Empty;
    internal static string C79 => string.Empty;
    internal static string C80 => string.Empty;
    /// <summary>
    /// Cancel and End follow the same rule as the numbered members: reading either one returns
    /// string.Empty, and a Length or IsNullOrEmpty check treats it as absent.
    /// </summary>
    internal static string Cancel => string.Empty;
    internal static string End => string.Empty;
    internal static string C1 => string.Empty;
    internal static string C3 => string.Empty;
    internal static string C67 => string.Empty;
}
