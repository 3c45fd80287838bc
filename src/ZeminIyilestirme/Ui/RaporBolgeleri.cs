namespace ZeminIyilestirme.Ui;

/// <summary>
/// Flag names of the report template's optional parts. The template that fixes them is in no file
/// of this repository, so every flag serves an empty string.
/// </summary>
internal static class RaporBolgeleri
{
    internal static string KapakFotoBayrak => string.Empty;
    internal static string KapakFotoBayrakAciklama => string.Empty;
    internal static string KaynakcaBayrak => string.Empty;
    internal static string OdemeTablosuBayrak => string.Empty;
    internal static string VsMatrisBayrak => string.Empty;
    internal static string VsYBayrak => string.Empty;
    internal static string YsmBayrak => string.Empty;
}
