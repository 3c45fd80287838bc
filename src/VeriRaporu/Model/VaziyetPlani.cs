using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Vaziyet planı: parsel ve yapı köşeleri, kesit hatları, topoğrafya, projeksiyon.</summary>
public sealed class VaziyetPlani
{
    /// <summary>TM-3° dilim orta meridyeni (27, 30, … 45); 0 ise bilinmiyor.</summary>
    public int DilimBoylami { get; set; }
    /// <summary>Projeksiyon tanımı (serbest metin).</summary>
    public string Projeksiyon { get; set; } = "";
    /// <summary>Ekranda/DXF'te okunan koordinat yazısı.</summary>
    public string EkranKoordinatYazisi { get; set; } = "";
    /// <summary>Pafta ölçeği (1/n); 0 ise sayfaya sığdırılır.</summary>
    public int Olcek { get; set; }
    public List<PlanNoktasi> ParselKoseleri { get; set; } = new();
    public List<PlanNoktasi> YapiKoseleri { get; set; } = new();
    /// <summary>Yapı köşelerinin nereden geldiği (ör. temel poligonu aktarımı).</summary>
    public string YapiKoseleriKaynak { get; set; } = "";
    public List<KesitHatti> KesitHatlari { get; set; } = new();
    /// <summary>Kesit paftası yatay ölçeği (1/n); 0 ise sığdırılır.</summary>
    public int KesitYatayOlcek { get; set; }
    /// <summary>Kesit paftası düşey ölçeği (1/n); 0 ise sığdırılır.</summary>
    public int KesitDuseyOlcek { get; set; }
    /// <summary>Sondaj ağız kotu ile topoğrafya kotu arasında uyarı verilen fark (m).</summary>
    public double KotFarkEsigiM { get; set; } = 0.5;
    /// <summary>Eş yükselti eğrileri ve kotlu noktalar (DXF/XLSX'ten).</summary>
    public TopoVerisi Topo { get; set; } = new();
    /// <summary>Elle girilen kotlu noktalar.</summary>
    public List<TopoNoktasi> TopoNoktalari { get; set; } = new();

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
    /// <summary>Tabaka geçişlerinin biçimi.</summary>
    public KesitBicimi Bicim { get; set; }
    /// <summary>Organik biçimde geçişlerin dalga şiddeti (yüzde).</summary>
    public double DalgaSiddeti { get; set; }
    /// <summary>Kesitte yapı (temel) izdüşümü gösterilsin mi.</summary>
    public bool YapiyiGoster { get; set; } = true;
    /// <summary>Komşu sondaj çiftlerinin elle yapılmış tabaka eşlemeleri.</summary>
    public List<KesitCiftAyari> Ciftler { get; set; } = new();

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
