namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class S
{
    internal static string bc(int a0) => string.Empty;
    internal static string zcs(int a0) => string.Empty;
}
