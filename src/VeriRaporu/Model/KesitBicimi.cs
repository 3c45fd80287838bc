namespace VeriRaporu.Model;

/// <summary>Genel kesitte tabaka geçişlerinin biçimi.</summary>
public enum KesitBicimi
{
    /// <summary>
    /// Klasik is the zero value, so an unset KesitBicimi is Klasik.
    /// </summary>
    Klasik,
    YumusakMercek,
    Organik,

    /// <summary>Aynı biçimin öteki adları: birleşik geçiş yumuşak mercektir, dalga etkisi organik biçimde uygulanır.</summary>
    Birlesmis = YumusakMercek,
    DalgaEtkisiz = Organik
}
