using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>İki nokta arasında akış-yok (geçirimsiz) çizgi.</summary>
public sealed class GecirimsizCizgi
{
    public string Ad { get; set; } = Tr.NECG;
    /// <summary>
    /// Neither endpoint has an initializer, so both must be assigned explicitly.
    /// </summary>
    public Nk Baslangic { get; set; }
    public Nk Bitis { get; set; }
}
