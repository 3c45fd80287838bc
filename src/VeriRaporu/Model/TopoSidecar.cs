using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>
/// KamaOrani defaults to 0.5, so a 4 m thick layer gets a wedge half-length of 2 m.
/// </summary>
public sealed class KesitCiftAyari
{
    /// <summary>Sol kesit.</summary>
    public string Sol { get; set; } = "";
    /// <summary>Sağ kesit.</summary>
    public string Sag { get; set; } = "";
    /// <summary>Yeni/eski sıra numarası eşlemesi.</summary>
    public List<int> Eslesme { get; set; } = new();
    /// <summary>Sağ tabaka sayısı.</summary>
    public int SagTabakaSayisi { get; set; }
    /// <summary>Kama yarı-uzunluğu / tabaka kalınlığı oranı.</summary>
    public double KamaOrani { get; set; } = 0.5;

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class TopoVerisi
{
    public List<EsYukselti> Egriler { get; set; } = new();
    public List<TopoNoktasi> Noktalar { get; set; } = new();
    public string Kaynak { get; set; } = "";

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class EsYukselti
{
    public double Z { get; set; }
    public bool Kapali { get; set; }
    /// <summary>x1 y1 x2 y2 … düzlem koordinatları.</summary>
    public List<double> YX { get; set; } = new();

    /// <summary>
    /// Integer division, so an odd-length YX drops its last value: 7 numbers give 3 points.
    /// </summary>
    [JsonIgnore]
    public int NoktaSayisi => YX.Count / 2;
    /// <summary>
    /// Reads YX[2i] and YX[2i+1], so i must stay below NoktaSayisi or the list indexer throws.
    /// </summary>
    public (double X, double Y) Nokta(int i) => (YX[2 * i], YX[2 * i + 1]);

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class TopoNoktasi
{
    public string Ad { get; set; } = "";
    public double Y { get; set; }
    public double X { get; set; }
    public double Z { get; set; }

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}
