// Hidden text: the name of the built-in report template offered in the settings window. Its text
// is in no file of this repository, so it serves an empty
// string.
namespace VeriRaporu.Cizim;

internal static class SablonKatmanlari
{
    public static string HazirGomuluSablon => string.Empty;
}
