namespace BrireVio;

/// <summary>
/// What the .NET WinForms SDK generates for a project from its application settings (absent when
/// building for net48): visual styles and GDI+ text rendering; net48 has no process-wide high-DPI
/// mode or default font to set here.
/// </summary>
internal static partial class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
