namespace ZeminIyilestirme.Ui;

/// <summary>
/// Texts and number formats of the Vs chart. Its texts are in no file of this repository, so every
/// member serves an empty string.
/// </summary>
internal static class UiMetinleri
{
    internal static string Sys => string.Empty;
    internal static string VsAxisX => string.Empty;
    internal static string VsAxisY => string.Empty;
    internal static string VsGevsekAlt => string.Empty;
    internal static string VsGrafikBaslik => string.Empty;
    internal static string VsLegendHedef(double hedefKatsayisi) => string.Empty;
    internal static string VsLegendMevcut => string.Empty;
}
