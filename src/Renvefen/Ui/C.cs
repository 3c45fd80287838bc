namespace Renvefen.Ui;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class C
{
    internal static string Cbo2 => string.Empty;
    internal static string Dash => string.Empty;
    internal static string DialogList => string.Empty;
    internal static string L => string.Empty;
    internal static string L0 => string.Empty;
    internal static string L3 => string.Empty;
    internal static string L4 => string.Empty;
    internal static string ListZemin => string.Empty;
    internal static string PanelAlt => string.Empty;
    internal static string PanelBtn4 => string.Empty;
    internal static string PanelButton6 => string.Empty;
    internal static string PanelIcs => string.Empty;
    internal static string PanelTop => string.Empty;
    internal static string Txt => string.Empty;
    internal static string WAdd1 => string.Empty;
}
