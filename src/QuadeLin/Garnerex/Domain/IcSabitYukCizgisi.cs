using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>İki nokta arasına uygulanan iç sabit-yük çizgisi (yük = <see cref="YukM"/>).</summary>
public sealed class IcSabitYukCizgisi
{
    public string Ad { get; set; } = Tr.ICSC;
    public Nk Baslangic { get; set; }
    public Nk Bitis { get; set; }
    /// <summary>
    /// Defaults to 0, so an unset line imposes a head of zero.
    /// </summary>
    public double YukM { get; set; }
}
