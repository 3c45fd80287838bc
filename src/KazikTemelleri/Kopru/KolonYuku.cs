namespace KazikTemelleri.Kopru;

/// <summary>Bir kolonun (düğümün) tek kombinasyondaki yükü: konum, N, H ve M.</summary>
public sealed class KolonYuku
{
    public string Ad { get; set; } = string.Empty;
    public string Kombinasyon { get; set; } = string.Empty;
    public double XM { get; set; }
    public double YM { get; set; }
    public double NKn { get; set; }
    public double HxKn { get; set; }
    public double HyKn { get; set; }
    public double MxKnM { get; set; }
    public double MyKnM { get; set; }
}
