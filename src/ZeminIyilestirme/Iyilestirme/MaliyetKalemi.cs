namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Maliyet keşfi satırı. BirimFiyatTl kullanıcı tarafından doldurulur (0 =
/// fiyatsız). FiyatBirimi fiyatın ödendiği ölçü.</summary>
public sealed class MaliyetKalemi
{
    public string Ad { get; set; } = string.Empty;
    public double Miktar { get; set; }
    public string Birim { get; set; } = string.Empty;
    public double BirimFiyatTl { get; set; }
    public string FiyatBirimi { get; set; } = string.Empty;
    /// <summary>
    /// An unpriced item (BirimFiyatTl = 0) totals 0. Miktar is multiplied as given, with no
    /// conversion to FiyatBirimi.
    /// </summary>
    public double TutarTl => Miktar * BirimFiyatTl;
}
