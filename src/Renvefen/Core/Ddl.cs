namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class Ddl
{
    internal static string CIVI_SIH_087A => string.Empty;
    internal static string MIN_KODON_023C => string.Empty;
}
