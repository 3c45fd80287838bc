/*
 * Describes a rigid inclusion by position, size, top level and cushion thickness, and holds a
 * summary of counts, totals and message lists.
 */
namespace KazikTemelleri.Domain;

public sealed class RijitInkluzyon
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double CapM { get; set; } = 0.8;
    public double BoyM { get; set; } = 20;
    public double UstKotM { get; set; }
    public double YastikKalinligiM { get; set; }
    public string Tur { get; set; } = baa.bdw.aua();

    /// <summary>
    /// Example: UstKotM 0 with BoyM 20 gives -20.
    /// </summary>
    public double AltKotM => UstKotM - BoyM;
    /// <summary>
    /// With the default 0.8 m diameter this is about 0.503 m², so HacimM3 over 20 m is about 10.05
    /// m³.
    /// </summary>
    public double AlanM2 => Math.PI * CapM * CapM / 4.0;
    public double HacimM3 => AlanM2 * BoyM;
    public RijitInkluzyon Clone() => (RijitInkluzyon)MemberwiseClone();
}

public sealed class InkluzyonOzeti
{
    public int Adet { get; set; }
    public double ToplamBoyM { get; set; }
    public double ToplamHacimM3 { get; set; }
    /// <summary>
    /// Notlar and Uyarilar are get-only and start empty: add to them, they cannot be replaced.
    /// </summary>
    public List<string> Notlar { get; } = [];
    public List<string> Uyarilar { get; } = [];
}
