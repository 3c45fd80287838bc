namespace VeriRaporu.Cizim;

/// <summary>Log çizelgesinde bir sütun: adı, genişliği, başlığı ve yatay konumu.</summary>
public sealed record LogSutunu(string Ad, double GenislikMm, string Baslik, bool DikeyBaslik = true)
{
    /// <summary>
    /// X can be changed, and Sag and Orta follow it on each read.
    /// </summary>
    public double X { get; set; }
    public double Sag => X + GenislikMm;
    public double Orta => X + GenislikMm / 2.0;
}
