namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazıklı radyenin tüm kombinasyonlarla zarfı: kazık bazında zarf kayıtları, durum çiftleri,
/// kombinasyon özetleri, servis ve en yüklü kombinasyon kurulumları ve kalibrasyon bilgisi.
/// </summary>
public sealed class RadyeZarfSonucu
{
    public bool Hesaplandi { get; set; }
    public bool IptalEdildi { get; set; }

    public List<KazikZarfKaydi> Kaziklar { get; } = [];
    public List<KazikDurumCifti> Durumlar { get; } = [];
    public List<ZarfKombinasyonOzeti> Ozetler { get; } = [];
    public List<KombinasyonHali> Haller { get; } = [];
    /// <summary>Kombinasyon adına göre kurulumlar.</summary>
    public Dictionary<string, RadyeKurulumSonucu> Kurulumlar { get; } = new(StringComparer.Ordinal);

    /// <summary>Servis kombinasyonu adı ve kurulumu.</summary>
    public string ServisAd { get; set; } = string.Empty;
    public RadyeKurulumSonucu? Servis { get; set; }
    /// <summary>Toplam kazık yükü en büyük kombinasyon.</summary>
    public RadyeKurulumSonucu? EnYuklu { get; set; }
    public string EnYukluAd { get; set; } = string.Empty;

    public int Kosulan { get; set; }
    public int Basarisiz { get; set; }
    public double KvKnM { get; set; }
    public double EnBuyukNKn => Kaziklar.Count > 0 ? Kaziklar.Max(k => k.NMaksKn) : 0.0;
    public double EnKucukNKn => Kaziklar.Count > 0 ? Kaziklar.Min(k => k.NMinKn) : 0.0;
    /// <summary>Herhangi bir kombinasyonda çekmeye giren kazık sayısı.</summary>
    public int CekmeyeGirenKazik => Kaziklar.Count(k => k.NMinKn < -1e-9);

    public bool KalibrasyonKostu { get; set; }
    public List<string> KalibrasyonKombinasyonlari { get; } = [];
    public double KalibrasyonTekKvNKn { get; set; }
    public double KalibrasyonYinelemeliNKn { get; set; }
    public double KalibrasyonNFarkOran { get; set; }
    public double KalibrasyonWFarkOran { get; set; }
    public bool KalibrasyonGuvenliTarafta { get; set; }

    public List<string> Notlar { get; } = [];
}
