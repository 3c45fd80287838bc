namespace BrireVio.RetainingStructures;

/// <summary>
/// KBY m.6.8 Kranz blok devirmeden kaymaya emniyeti sonucu.
/// </summary>
public sealed record KranzSonuc(
    bool Cozuldu,
    double IzinVerilenFiTonM,
    double ReaksiyonQiTonM,
    double BlokTabanAcisiDerece,
    double GuvenlikSayisi,
    string Gerekce)
{
    /// <summary>m.6.8.4 paragrafı gereği gerekli Gs: 1.5.</summary>
    public double GerekliGs { get; init; } = 1.5;

    /// <summary>
    /// A safety factor exactly equal to the required value passes, so 1.5 meets the default.
    /// </summary>
    public bool Yeterli => GuvenlikSayisi >= GerekliGs;
}
