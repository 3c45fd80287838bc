namespace BrireVio.RetainingStructures;

/// <summary>Tek bir temel seviyesi: basamağın boyutları.</summary>
public sealed class KuyuTemelSeviyesi
{
    public int No { get; set; }

    /// <summary>Basamak genişliği (m).</summary>
    public double GenislikM { get; set; } = 0.40;

    /// <summary>Basamak yüksekliği (m).</summary>
    public double YukseklikM { get; set; } = 2.00;

    /// <summary>
    /// This copies field by field, so any new property must be added here as well.
    /// </summary>
    public KuyuTemelSeviyesi Kopyala() => new()
    {
        No = No,
        GenislikM = GenislikM,
        YukseklikM = YukseklikM,
    };
}

/// <summary>Gövde üst ucuna gelen hat yükü.</summary>
public sealed class KuyuUstYuku
{
    public double NTonM { get; set; }
    public double MTonM { get; set; }
    public double HTonM { get; set; }

    /// <summary>Hat yükünün dışmerkezliği (m).</summary>
    public double EksantrisiteM { get; set; }

    /// <summary>
    /// Only N, M and H decide this. An eccentricity on its own does not count as a load.
    /// </summary>
    public bool Var => Math.Abs(NTonM) > 1e-9 || Math.Abs(MTonM) > 1e-9 || Math.Abs(HTonM) > 1e-9;

    /// <summary>
    /// This copies field by field, so any new property must be added here too.
    /// </summary>
    public KuyuUstYuku Kopyala() => new()
    {
        NTonM = NTonM,
        MTonM = MTonM,
        HTonM = HTonM,
        EksantrisiteM = EksantrisiteM,
    };
}
