// Hidden text: the name of the built-in report template offered in the settings window. The first
// commit holds no text for it; per the owner's rule (shared/HIDDEN-TEXT.md) it serves an empty
// string.
namespace VeriRaporu.Cizim;

internal static class SablonKatmanlari
{
    public static string HazirGomuluSablon => string.Empty;
}
