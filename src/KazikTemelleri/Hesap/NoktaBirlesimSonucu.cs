namespace KazikTemelleri.Hesap;

/// <summary>Ara yüzeyde (tabaka sınırında) atalet ve kinematik momentin birleşimi.</summary>
public sealed class NoktaBirlesimSonucu
{
    public bool Hesaplandi { get; set; }
    public BirlesimKurali Kural { get; set; }
    public double AraYuzeyDerinlikM { get; set; }
    public double KinematikHamKnM { get; set; }
    public double KinematikTasarimKnM { get; set; }
    public double AtaletAraYuzeydeKnM { get; set; }
    public double BirlesikAraYuzeydeKnM { get; set; }
    public double DigerKuralAraYuzeydeKnM { get; set; }
    public double AtaletTepeKnM { get; set; }
    public double AtaletTepeDerinlikM { get; set; }
    public bool AraYuzeyYonetiyor { get; set; }
    public double TasarimKnM { get; set; }
    public double TasarimDerinlikM { get; set; }
    public double KesmeKn { get; set; }
    public List<string> Notlar { get; } = [];
}
