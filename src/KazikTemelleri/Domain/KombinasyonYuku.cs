namespace KazikTemelleri.Domain;

/// <summary>İçe aktarılan bir üst yapı elemanının bir kombinasyondaki yükü.</summary>
public sealed class KombinasyonYuku
{
    public string Kombinasyon { get; set; } = string.Empty;
    public string Eleman { get; set; } = string.Empty;
    /// <summary>Zarf kombinasyonu mu?</summary>
    public bool Zarf { get; set; }
    public double NKn { get; set; }
    public double VxKn { get; set; }
    public double VyKn { get; set; }
    public double MxKnM { get; set; }
    public double MyKnM { get; set; }
    /// <summary>Burulma momenti.</summary>
    public double TKnM { get; set; }
}
