namespace Renvefen.Core;

/// <summary>
/// Water level and optional seepage pore-pressure field for the section.
/// </summary>
public sealed class WaterTable
{
    private bool enabled = true;
    public bool Enabled { get => enabled; set => enabled = value; }

    public Polyline Level { get; set; } = new();

    private double waterUnitWeight = 9.807;
    public double WaterUnitWeight { get => waterUnitWeight; set => waterUnitWeight = value; }

    /// <summary>Sızma çözümünden gelen boşluk suyu alanı; null ise su tablosu kullanılır.</summary>
    public BoslukSuyuAgi? UAlani { get; set; }

    /// <summary>false ise boşluk suyu alanı kullanılmaz.</summary>
    private bool uAlaniniKullan = true;
    /// <summary>
    /// Disabling the table also disables the field, because UAlanindan checks Enabled first.
    /// </summary>
    public bool UAlaniniKullan { get => uAlaniniKullan; set => uAlaniniKullan = value; }

    /// <summary>Alandan okunan basınç; alan yoksa/kapalıysa null → çağıran su tablosuna geri döner.</summary>
    public double? UAlanindan(double x, double y)
        => Enabled && UAlaniniKullan ? UAlani?.UAt(x, y) : null;

    /// <summary>
    /// The copy shares its Level polyline and UAlani instance with the original.
    /// </summary>
    public WaterTable Clone() => (WaterTable)MemberwiseClone();

    public double LevelAt(double x, Polyline groundSurface)
    {
        // NegativeInfinity means no water level, so every point lies above it.
        if (!Enabled || Level.Count == 0)
            return double.NegativeInfinity;
        // Water above the ground surface is cut to the surface level.
        return Math.Min(Level.YAt(x), groundSurface.YAt(x));
    }
}
