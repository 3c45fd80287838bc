using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Bir piezometre/kuyu: konum, filtre aralığı, su kotu, debi, yarıçap ve aralık.
/// </summary>
public sealed class Kuyu
{
    public string Ad { get; set; } = Tr.Pzmt;
    public double XM { get; set; }
    public double FiltreUstKotM { get; set; }
    public double FiltreAltKotM { get; set; }
    /// <summary>
    /// NaN marks level, flow and spacing as unset. Test with double.IsNaN, because NaN never equals
    /// itself.
    /// </summary>
    public double SuKotuM { get; set; } = double.NaN;
    public double DebiM3s { get; set; } = double.NaN;
    public double YaricapM { get; set; } = 0.15;
    public double AralikM { get; set; } = double.NaN;
}
