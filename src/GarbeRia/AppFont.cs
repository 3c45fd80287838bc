using QuadeLin.Ortak;

namespace GarbeRia;

/// <summary>The font family the workbench's windows are drawn with (the suite's form font).</summary>
internal static class AppFont
{
    public static string Family => OrtakDil.FormFontAdi();
}
