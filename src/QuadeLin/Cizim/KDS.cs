namespace QuadeLin.Cizim;

/// <summary>
/// Hidden text table. Its packed data is in no file of this repository, so every accessor
/// serves an empty string.
/// </summary>
internal static class KDS
{
    internal static string Eh() => string.Empty;
    internal static string kS() => string.Empty;
    internal static string kT() => string.Empty;
    internal static string kU() => string.Empty;
    internal static string kV() => string.Empty;
    internal static string kr() => string.Empty;
    internal static string ks() => string.Empty;
    internal static string kt() => string.Empty;
    internal static string ku() => string.Empty;
}
