namespace ZeminIyilestirme.Domain;

/// <summary>
/// Text table of the module. Its texts are in no file of this repository, so every member serves an empty string.
/// </summary>
internal static class AdText
{
    internal static string Blank => string.Empty;
    internal static string Catlatma => string.Empty;
    internal static string Dsm => string.Empty;
    internal static string Enjeksiyon => string.Empty;
    internal static string JetGrout => string.Empty;
    internal static string Kompaksiyon => string.Empty;
    internal static string Sizdirma => string.Empty;
    internal static string TasKolon => string.Empty;
}
