namespace KazikTemelleri.Proje;

/// <summary>Proje dosyasına yazılan program sürümü ve ürün adı.</summary>
internal static class SurumBilgisi
{
    /// <summary>Derlemenin sürümü (ör. 1.0.0.0).</summary>
    public static string ProgramSurumu => typeof(SurumBilgisi).Assembly.GetName().Version?.ToString() ?? "";

    /// <summary>Ürünün tam adı: gizli metin tablosundadır (bkz. gizli metin notu), boş döner.</summary>
    public static string TamUrunAdi => "";
}
