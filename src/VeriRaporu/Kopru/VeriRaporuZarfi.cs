/*
 * JSON envelope that wraps a project with a version, producing program and time text.
 * JsonExtensionData keeps unknown top-level properties in DigerBolumler so they are written back
 * out.
 */
using System.Text.Json.Serialization;
using VeriRaporu.Model;

namespace VeriRaporu.Kopru;

public sealed class VeriRaporuZarfi
{
    [JsonPropertyName("surum")] public string Surum { get; set; } = TR.Faz1_10;
    [JsonPropertyName("uretenProgram")] public string UretenProgram { get; set; } = TR.VeriRaporu_OTURAKNETzbVeriRaporu_rCoreXx;
    [JsonPropertyName("uretimTarihi")] public string UretimTarihi { get; set; } = "";
    [JsonPropertyName("veriRaporu")] public VeriRaporuProjesi VeriRaporu { get; set; } = null!;
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? DigerBolumler { get; set; }
}
