using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Raporun müellifleri: meslek, ad ve oda sicil numaraları.</summary>
public sealed class Muellifler
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Veri raporu modülünün proje ayarları.</summary>
public sealed class VeriRaporuAyarlari
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
