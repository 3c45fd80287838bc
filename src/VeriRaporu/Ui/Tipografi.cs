// Hidden text class Tipografi: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu.Ui;

internal static class Tipografi
{
    public static string AnaFontAdi => string.Empty;
    public static string TabloFontAdi => string.Empty;
}
