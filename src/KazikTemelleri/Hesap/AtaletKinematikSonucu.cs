namespace KazikTemelleri.Hesap;

/// <summary>Derinlik boyunca atalet ve kinematik momentlerin birleşimi.</summary>
public sealed class AtaletKinematikSonucu
{
    public bool Hesaplandi { get; set; }
    public BirlesimKurali Kural { get; set; }
    public double[] DerinlikM { get; set; } = [];
    public double[] MAtaletKnM { get; set; } = [];
    /// <summary>R'ye bölünmüş kinematik moment.</summary>
    public double[] MKinematikKnM { get; set; } = [];
    /// <summary>Birleşik moment.</summary>
    public double[] MKnM { get; set; } = [];
    public double EnBuyukKnM { get; set; }
    public double EnBuyukDerinlikM { get; set; }
    /// <summary>Seçilmeyen kuralın en büyük birleşik değeri (karşılaştırma için).</summary>
    public double DigerKuralEnBuyukKnM { get; set; }
    public List<string> Notlar { get; } = [];
}
