namespace ZeminIyilestirme.Properties;

/// <summary>
/// The module's string resources. Their texts are in no file of this repository, so every
/// resource serves an empty string.
/// </summary>
internal static class Resources
{
    internal static string BustKayaGks => string.Empty;
    internal static string BustKayaRs => string.Empty;
    internal static string BustKilGks => string.Empty;
    internal static string BustKilRs => string.Empty;
    internal static string BustKumGks => string.Empty;
    internal static string BustKumRs => string.Empty;
    internal static string BustMarnGks => string.Empty;
    internal static string BustMarnRs => string.Empty;
    internal static string CkAl => string.Empty;
    internal static string CkBust => string.Empty;
    internal static string CkBustSpt => string.Empty;
    internal static string CkEll => string.Empty;
    internal static string SptCakilli => string.Empty;
    internal static string SptKilli => string.Empty;
    internal static string SptKumlu => string.Empty;
    internal static string SptSiltli => string.Empty;

    internal static class Etiketler
    {
        internal static string Agm05_Cuh03_Stabilize => string.Empty;
    }
}
