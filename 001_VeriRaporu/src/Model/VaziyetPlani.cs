using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Vaziyet planı: parsel ve yapı köşeleri, kesit hatları, topoğrafya, projeksiyon.</summary>
public sealed class VaziyetPlani
{
    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Vaziyet planında adlı bir nokta (plan Y/X, m).</summary>
public sealed class PlanNoktasi
{
    public string Ad { get; set; } = "";
    public double Y { get; set; }
    public double X { get; set; }

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Kesit hattı: sırayla bağlanan sondajlar ve iki uçtaki uzatmalar.</summary>
public sealed class KesitHatti
{
    public string Ad { get; set; } = "";
    public List<string> Sondajlar { get; set; } = new();
    public double UzatmaBasM { get; set; }
    public double UzatmaSonM { get; set; }

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
