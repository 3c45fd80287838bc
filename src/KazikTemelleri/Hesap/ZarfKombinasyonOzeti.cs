/*
 * Holds one combination's figures in the raft envelope as a plain settable record; every property
 * starts at zero, false or empty, so an unset value looks the same as a computed zero.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Radye zarfında bir kombinasyonun özeti.</summary>
public sealed class ZarfKombinasyonOzeti
{
    public string Ad { get; set; } = string.Empty;
    public bool Hesaplandi { get; set; }
    /// <summary>Çözüm başarısızsa açıklama.</summary>
    public string Serh { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to false here, whereas the setup result's own Guvenilir starts as true.
    /// </summary>
    public bool Guvenilir { get; set; }
    public double UygulananKn { get; set; }
    public double ToplamNKn { get; set; }
    public double KazikPayiOran { get; set; }
    public double EnBuyukNKn { get; set; }
    public double EnKucukNKn { get; set; }
    public double EnBuyukOturmaM { get; set; }
    public double TersBeta { get; set; }
    public bool DistorsiyonSaglar { get; set; }
    public int CekmeyeGirenKazik { get; set; }
    public int KapasiteAsanKazik { get; set; }
    public double EnBuyukHKn { get; set; }
    public double TabanKesmesiKn { get; set; }
}
