namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class ParameterNames
{
    internal static string ClickToSelectFromPreview_1 => string.Empty;
    internal static string DurumEtiketi_Name => string.Empty;
    internal static string DurumEtiketi_Text => string.Empty;
    internal static string SampleDataTuple_1 => string.Empty;
    internal static string ScrollToZoomDoubleClickToFitPassi_1 => string.Empty;
    internal static string SecenekFormu_Baslik => string.Empty;
    internal static string SecenekFormu_BirinciOnay_Name => string.Empty;
    internal static string SecenekFormu_BirinciOnay_Text => string.Empty;
    internal static string SecenekFormu_IkinciOnay_Name => string.Empty;
    internal static string SecenekFormu_IkinciOnay_Text => string.Empty;
    internal static string SecenekFormu_IpucuEtiketi_Name => string.Empty;
    internal static string SecenekFormu_IpucuEtiketi_Text => string.Empty;
    internal static string SecenekFormu_KapatButonu_Name => string.Empty;
    internal static string SecenekFormu_KapatButonu_Text => string.Empty;
    internal static string SecenekFormu_KaynakEtiketi_Name => string.Empty;
    internal static string SecenekFormu_KaynakEtiketi_Text => string.Empty;
    internal static string SecenekFormu_KaynakKutusu_Name => string.Empty;
    internal static string SecenekFormu_Name => string.Empty;
    internal static string SecenekFormu_SecenekEtiketi_Name => string.Empty;
    internal static string SecenekFormu_SecenekEtiketi_Text => string.Empty;
    internal static string SecenekFormu_SecenekKutusu_Name => string.Empty;
    internal static string SecenekFormu_UygulaButonu_Name => string.Empty;
    internal static string SecenekFormu_UygulaButonu_Text => string.Empty;
}
