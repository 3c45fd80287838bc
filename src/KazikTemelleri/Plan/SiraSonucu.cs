namespace KazikTemelleri.Plan;

/// <summary>
/// Kazık sıralama hesabı sonucu (kazık no → sıra no ve notlar).
/// </summary>
public sealed class SiraSonucu
{
    private bool hesaplandi;
    private int toplamSira;
    private double ortalamaAralikM;

    public bool Hesaplandi { get => hesaplandi; set => hesaplandi = value; }
    public int ToplamSira { get => toplamSira; set => toplamSira = value; }
    /// <summary>
    /// Keyed by pile number, with its sequence number as the value; it starts empty.
    /// </summary>
    public Dictionary<int, int> SiraNo { get; } = [];
    public double OrtalamaAralikM { get => ortalamaAralikM; set => ortalamaAralikM = value; }
    public List<string> Notlar { get; } = [];
}
