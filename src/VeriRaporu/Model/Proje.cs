using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>
/// Karot manevrası: manevra derinlik aralığı, karot uzunlukları ve RQD bilgileri bu nesnede toplanır.
/// </summary>
public sealed class KarotManevrasi
{
    /// <summary>Manevra üst derinliği (m).</summary>
    public double UstM { get; set; }

    /// <summary>Manevra alt derinliği (m).</summary>
    public double AltM { get; set; }

    /// <summary>Toplam karot (cm).</summary>
    public double ToplamKarotCm { get; set; }

    /// <summary>Sağlam karot (cm).</summary>
    public double SaglamKarotCm { get; set; }

    /// <summary>≥10 cm parçaların toplamı (cm).</summary>
    public double Rqd10CmToplamiCm { get; set; }

    /// <summary>TCR (yüzde).</summary>
    public double TcrYuzde { get; set; }

    /// <summary>SCR (yüzde).</summary>
    public double ScrYuzde { get; set; }

    /// <summary>RQD (yüzde).</summary>
    public double RqdYuzde { get; set; }

    /// <summary>30 cm başına kırık/çatlak adedi.</summary>
    public double KirikPer30Cm { get; set; }

    /// <summary>Ayrışma derecesi.</summary>
    public int AyrismaDerecesi { get; set; }

    /// <summary>Dayanımlılık sınıfı.</summary>
    public int Dayanimlilik { get; set; }

    /// <summary>Karot için açıklama/gözlem.</summary>
    public string Aciklama { get; set; } = L.E();

    /// <summary>Karot manevrası toplam boyu (AltM − UstM), en az 0.</summary>
    public double ManevraBoyuM => System.Math.Max(0, AltM - UstM);

    /// <summary>Kullanıcı toplam/sağlam/RQD uzunluklarından en az birini girmiş mi?</summary>
    public bool UzunlukGirildi => ToplamKarotCm > 0 || SaglamKarotCm > 0 || Rqd10CmToplamiCm > 0;

    /// <summary>
    /// Unknown JSON properties are collected here on read and written back on save, so fields from
    /// other writers survive a round trip. It stays null when the input has none. If a property is
    /// renamed, old files put its value here under the old name, and both names are then written.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Presiyometre deneyi: deney noktası başına tek kayıt.</summary>
public sealed class PresiyometreDeneyi
{
    /// <summary>Deney derinliği (m).</summary>
    public double DerinlikM { get; set; }

    /// <summary>Em (pressiometre modülü, kg/cm²).</summary>
    public double EmKgCm2 { get; set; }

    /// <summary>Pl (limit basınç, kg/cm²).</summary>
    public double PlKgCm2 { get; set; }

    /// <summary>PlNet (net limit basınç, kg/cm²).</summary>
    public double PlNetKgCm2 { get; set; }

    /// <summary>Deney tipi.</summary>
    public string Tip { get; set; } = L.zt();

    /// <summary>Açıklama.</summary>
    public string Aciklama { get; set; } = L.E();

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>
/// Kuyu içi deney — derinlik aralığı, deney türü ve sonucu ile tek bir kayıt.
/// </summary>
public sealed class KuyuIciDeney
{
    /// <summary>Deney türü.</summary>
    public string Tur { get; set; } = L.zU();

    /// <summary>Üst derinlik (m).</summary>
    public double UstM { get; set; }

    /// <summary>Alt derinlik (m).</summary>
    public double AltM { get; set; }

    /// <summary>Sonuç.</summary>
    public string Sonuc { get; set; } = L.E();

    /// <summary>Açıklama (ham metin).</summary>
    public string Aciklama { get; set; } = L.E();

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Kuyu içi yeraltı suyu ölçümü.</summary>
public sealed class GarnerexOlcumu
{
    /// <summary>
    /// Date and time are kept as free text; nothing here parses or checks them.
    /// </summary>
    public string Tarih { get; set; } = L.E();
    public string Saat { get; set; } = L.E();

    /// <summary>Yer altı suyu derinliği (m).</summary>
    public double DerinlikM { get; set; }

    /// <summary>Ölçümde yeraltı suyu yok kaydı.</summary>
    public bool SuYok { get; set; }

    public string Aciklama { get; set; } = L.E();

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Araştırma çukuru — lokasyon, kazı bilgisi, log, numune ve fotoğraflar.</summary>
public sealed class ArastirmaCukuru
{
    public string Ad { get; set; } = L.E();

    /// <summary>Ağız kotu (m).</summary>
    public double AgizKotuM { get; set; }

    /// <summary>Derinlik (m).</summary>
    public double DerinlikM { get; set; }

    /// <summary>Enlem (DD).</summary>
    public string Enlem { get; set; } = L.E();

    /// <summary>Boylam (DD).</summary>
    public string Boylam { get; set; } = L.E();

    /// <summary>
    /// Kept as text, like Enlem and Boylam; no numeric check is made.
    /// </summary>
    public string X { get; set; } = L.E();
    public string Y { get; set; } = L.E();
    public string KonumGrHesabi { get; set; } = L.E();
    public string Tarih { get; set; } = L.E();

    /// <summary>Kazıcı tipi.</summary>
    public string KaziciTipi { get; set; } = L.E();

    /// <summary>Operatör.</summary>
    public string Operator { get; set; } = L.E();

    /// <summary>Aynada gözlenen zemin tipleri.</summary>
    public string AynaGozlemi { get; set; } = L.E();

    /// <summary>Kazılabilirlik.</summary>
    public string Kazilabilirlik { get; set; } = L.E();

    /// <summary>
    /// Null keeps "no reading" apart from a level of 0 m and is written to JSON as null.
    /// </summary>
    public double? GarnerexM { get; set; }

    /// <summary>Log bilgisi tabakaları.</summary>
    public List<LogTabakasi> Tabakalar { get; set; } = new();

    /// <summary>Numuneler.</summary>
    public List<Numune> Numuneler { get; set; } = new();

    /// <summary>Fotoğrafların kimlikleri.</summary>
    public List<string> FotografKimlikleri { get; set; } = new();

    /// <summary>Notlar.</summary>
    public string Notlar { get; set; } = L.E();

    /// <summary>
    /// Keeps unknown JSON properties of the pit record across a read and save; nested layers and
    /// samples handle their own.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Jeofizik seviye — kalınlık ve hız.</summary>
public sealed class JeofizikSeviye
{
    /// <summary>Seviye kalınlığı (m).</summary>
    public double KalinlikM { get; set; }

    /// <summary>Ortalama seviye hızı (m/s).</summary>
    public double HizMs { get; set; }

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Jeofizik tabaka (Vp/Vs/yoğunluk).</summary>
public sealed class JeofizikTabaka
{
    public double KalinlikM { get; set; }
    public double VpMs { get; set; }
    public double VsMs { get; set; }
    public double YogunlukTm3 { get; set; }
    public string Aciklama { get; set; } = L.E();

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>
/// Jeofizik serimi — bir jeofizik ölçüm seferi; konum, yöntem, cihaz ve tabaka/seviye listeleri.
/// </summary>
public sealed class JeofizikSerimi
{
    /// <summary>İsim — serbest metin.</summary>
    public string Ad { get; set; } = L.E();

    /// <summary>Yöntem.</summary>
    public string Yontem { get; set; } = L.E();

    /// <summary>Cihaz.</summary>
    public string Cihaz { get; set; } = L.E();

    /// <summary>
    /// Coordinates are stored as strings exactly as entered; nothing here converts or validates
    /// them.
    /// </summary>
    public string Tarih { get; set; } = L.E();
    public string BasEnlem { get; set; } = L.E();
    public string BasBoylam { get; set; } = L.E();
    public string SonEnlem { get; set; } = L.E();
    public string SonBoylam { get; set; } = L.E();

    /// <summary>Serim boyu (m).</summary>
    public double SerimBoyuM { get; set; }

    public string Aciklama { get; set; } = L.E();

    /// <summary>Tabakalar (Vp/Vs/yoğunluk).</summary>
    public List<JeofizikTabaka> Tabakalar { get; set; } = new();

    /// <summary>MASW seviyeleri.</summary>
    public List<JeofizikSeviye> MaswSeviyeleri { get; set; } = new();

    /// <summary>Kırılma seviyeleri.</summary>
    public List<JeofizikSeviye> KirilmaSeviyeleri { get; set; } = new();

    /// <summary>
    /// Keeps unknown JSON properties of the line itself; each layer and level keeps its own.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>
/// Rapora eklenen fotoğraf — kimlik, grup, başlık ve Base64 olarak saklanan içerik.
/// </summary>
public sealed class Fotograf
{
    /// <summary>
    /// Every new instance gets a fresh id of 32 hex digits without hyphens. A Kimlik in the JSON
    /// replaces it on read, but a record read without one gets a different id on each load until it
    /// is saved.
    /// </summary>
    public string Kimlik { get; set; } = System.Guid.NewGuid().ToString("N");

    /// <summary>Galeride gruplamak için kullanılan etiket.</summary>
    public string Grup { get; set; } = L.Vd();
    public string Baslik { get; set; } = L.E();
    public string DosyaAdi { get; set; } = L.E();
    /// <summary>
    /// Base64 text takes 4 characters for every 3 bytes, so a 3000-byte file is stored as 4000
    /// characters inside the JSON.
    /// </summary>
    public string Base64 { get; set; } = L.E();
    public long Bayt { get; set; }

    /// <summary>Sandık numarası.</summary>
    public int SandikNo { get; set; }

    /// <summary>
    /// Keeps unknown JSON properties across a read and save, as in KarotManevrasi.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
