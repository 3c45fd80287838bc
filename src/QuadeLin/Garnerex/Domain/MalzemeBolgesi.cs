using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Bir malzeme atanacak poligon bölgesi: sıralı köşe koordinatları ve malzeme indeksi.
/// </summary>
public sealed class MalzemeBolgesi
{
    public string Ad { get; set; } = Tr.Rebg;
    public List<Nk> Koseler { get; set; } = new();
    /// <summary>
    /// The default of -1 is outside every valid list index.
    /// </summary>
    public int MalzemeIndeksi { get; set; } = -1;
}
