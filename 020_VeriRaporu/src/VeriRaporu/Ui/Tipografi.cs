// Hidden text class Tipografi: the first commit reads its texts through coded accessors and holds
// no data for them. Per the owner's rule (shared/HIDDEN-TEXT.md) every accessor serves an
// empty string.
namespace VeriRaporu.Ui;

internal static class Tipografi
{
    public static string AnaFontAdi => string.Empty;
    public static string TabloFontAdi => string.Empty;
}
