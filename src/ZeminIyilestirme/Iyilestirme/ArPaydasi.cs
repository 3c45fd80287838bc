namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Explicitly numbered; default(ArPaydasi) is KalanZemin because it equals zero.
/// </summary>
public enum ArPaydasi
{
    /// <summary>Payda kalan zemin alanı.</summary>
    KalanZemin = 0,
    /// <summary>Payda toplam alan.</summary>
    ToplamAlan = 1
}
