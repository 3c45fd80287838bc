using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Jeofizik ölçü cihazı kaydı.</summary>
public sealed class JeofizikCihazKaydi
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Bir cihazın ölçüm ayarları.</summary>
public sealed class JeofizikOlcumAyari
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Kullanıcının jeofizik cihaz kütüphanesi.</summary>
public sealed class JeofizikCihazKutuphanesi
{
}
