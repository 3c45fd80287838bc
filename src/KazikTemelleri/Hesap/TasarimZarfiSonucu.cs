namespace KazikTemelleri.Hesap;

/// <summary>Tüm kazıkların atalet + kinematik tasarım zarfı ve özet değerleri.</summary>
public sealed class TasarimZarfiSonucu
{
    public bool Hesaplandi { get; set; }
    public bool IptalEdildi { get; set; }
    public BirlesimKurali Kural { get; set; }
    public List<KazikTasarimZarfi> Kaziklar { get; } = [];
    public List<string> Notlar { get; } = [];

    public int YonetenKazikNo { get; set; }
    public double EnBuyukBirlesikKnM { get; set; }
    public double EnBuyukAtaletKnM { get; set; }
    public double EnBuyukVBirlesikKn { get; set; }
    public int KinematikYonetenAdedi { get; set; }
    public int EylemsizlikYonetenAdedi { get; set; }
    /// <summary>Yöneten kazıkta birleşik momente kinematik katkı oranı (0–1).</summary>
    public double KinematikKatkiOrani { get; set; }
    public int KinematikSiraAdedi { get; set; }
}
