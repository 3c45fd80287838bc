/*
 * The improvement code's calculation-note texts are get-only static properties, each evaluating to
 * string.Empty. They have no setter and no state, so their values cannot change during a run.
 */
namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Text table of the module. Its texts are in no file of this repository, so every member serves an empty string.
/// </summary>
internal static class Txt
{
    internal static string Bos => string.Empty;
    internal static string EzmeliOturmaOlcutDisi_Not => string.Empty;
    internal static string HarfNoktaBosluk => string.Empty;
    /// <summary>
    /// The four NqYontem_ members, NqYontem_Bilinmeyen included, all give the same empty string, so
    /// a caller cannot tell them apart by their text.
    /// </summary>
    internal static string NqYontem_Bilinmeyen => string.Empty;
    internal static string NqYontem_Janbu => string.Empty;
    internal static string NqYontem_Meyerhof => string.Empty;
    internal static string NqYontem_Vesic => string.Empty;
    internal static string OturmaSilinemez_Not => string.Empty;
    internal static string OturmaToplam_Not => string.Empty;
    internal static string OturmaYok_NotKatmanYok => string.Empty;
    internal static string OturmaYontem_Not => string.Empty;
    internal static string SivilasmaMerkezDisi_NotParca => string.Empty;
    /// <summary>
    /// TasKolon_TekDrenaj and TasKolon_CiftDrenaj likewise return equal values.
    /// </summary>
    internal static string TasKolon_CiftDrenaj => string.Empty;
    internal static string TasKolon_NotCerceve => string.Empty;
    internal static string TasKolon_NotCvEksik => string.Empty;
    internal static string TasKolon_NotCvYok => string.Empty;
    internal static string TasKolon_NotGerilmeDagilimi => string.Empty;
    internal static string TasKolon_NotN => string.Empty;
    internal static string TasKolon_NotRadyalOran => string.Empty;
    internal static string TasKolon_NotYok => string.Empty;
    internal static string TasKolon_TekDrenaj => string.Empty;
}
