namespace ZeminIyilestirme.Proje;

using System.Text.Json.Serialization;
using ZeminIyilestirme.Domain;

/// <summary>Proje dosyası zarfı (rapor bölüm 9): üst düzey anahtarlar ortak; iç gövde uygulamaya özel.</summary>
public sealed class ProjeZarfi
{
    /// <summary>
    /// These JSON key names fix the file format. Renaming the C# properties is harmless, but
    /// changing the strings stops older files from loading.
    /// </summary>
    [JsonPropertyName("surum")]
    public string Surum { get; set; } = "1.0";

    [JsonPropertyName("uretenProgram")]
    public string UretenProgram { get; set; } = "GeoteknikPro 1.0";

    [JsonPropertyName("uretimTarihi")]
    public string UretimTarihi { get; set; } = string.Empty;

    /// <summary>Asıl gövde.</summary>
    [JsonPropertyName("iyilestirme")]
    public ProjeModeli? Iyilestirme { get; set; }

    /// <summary>Tanınmayan bölümler (ileri dönük) korunur.</summary>
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? DigerBolumler { get; set; }
}
