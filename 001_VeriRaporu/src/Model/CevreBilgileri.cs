using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Çevre bilgileri: komşu parseller ve çevredeki yapılar.</summary>
public sealed class CevreBilgileri
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Komşu parsel.</summary>
public sealed class KomsuParsel
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Çevredeki yapı.</summary>
public sealed class CevreYapi
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Karot sandığı: fotoğrafı ve kapsadığı derinlik aralığı.</summary>
public sealed class KarotSandigi
{
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
