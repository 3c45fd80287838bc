using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace VeriRaporu.Model;

/// <summary>Jeofizik ölçü cihazı kaydı: MASW ve kırılma ölçümlerindeki ayarlarıyla.</summary>
public sealed class JeofizikCihazKaydi
{
    /// <summary>Kütüphanedeki kalıcı kimlik.</summary>
    public string Kimlik { get; set; } = Guid.NewGuid().ToString("N");
    public string Ad { get; set; } = "";
    public JeofizikOlcumAyari Masw { get; set; } = new();
    public JeofizikOlcumAyari Kirilma { get; set; } = new();

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }

    /// <summary>Derin kopya (JSON gidiş-dönüşü); kimlik korunur.</summary>
    public JeofizikCihazKaydi Kopya()
        => JsonSerializer.Deserialize<JeofizikCihazKaydi>(JsonSerializer.Serialize(this))!;
}

/// <summary>Bir cihazın bir ölçüm türündeki ayarları (serbest metin).</summary>
public sealed class JeofizikOlcumAyari
{
    public string Kayitci { get; set; } = "";
    public string Jeofon { get; set; } = "";
    public string EnerjiKaynagi { get; set; } = "";
    public string Kablo { get; set; } = "";
    public string SerimBoyu { get; set; } = "";
    public string JeofonArasi { get; set; } = "";
    public string Stack { get; set; } = "";
    public string Vurus { get; set; } = "";
    public string Offset { get; set; } = "";
    public string ArastirmaDerinligi { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Kullanıcının jeofizik cihaz kütüphanesi: ayar klasöründe JSON dosyası.</summary>
public sealed class JeofizikCihazKutuphanesi
{
    public List<JeofizikCihazKaydi> Kayitlar { get; set; } = new();

    /// <summary>Varsayılan dosya (kullanıcı ayar klasöründe).</summary>
    public static string VarsayilanDosya => Path.Combine(OrtakKullaniciKoku.Ayarlar, "jeofizik_cihazlari.json");

    /// <summary>Kütüphaneyi okur; dosya yoksa boş, okunamazsa boş kütüphane ve hata iletisi.</summary>
    public static JeofizikCihazKutuphanesi Yukle(string? yol, out string? hata)
    {
        hata = null;
        yol ??= VarsayilanDosya;
        try
        {
            if (!File.Exists(yol)) return new();
            return JsonSerializer.Deserialize<JeofizikCihazKutuphanesi>(File.ReadAllText(yol, Encoding.UTF8)) ?? new();
        }
        catch (Exception ex)
        {
            hata = ex.Message;
            return new();
        }
    }

    /// <summary>Kütüphaneyi yazar.</summary>
    public void Kaydet(string? yol)
    {
        yol ??= VarsayilanDosya;
        var klasor = Path.GetDirectoryName(yol);
        if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
        File.WriteAllText(yol, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
    }
}
