namespace App.Text;

/// <summary>
/// Hidden text table of the splash window. Its packed data is in no file of this repository, so
/// every accessor serves an empty string.
/// </summary>
internal static class StringPool
{
    internal static string GetString0() => string.Empty;

    internal static string GetString8() => string.Empty;
}
