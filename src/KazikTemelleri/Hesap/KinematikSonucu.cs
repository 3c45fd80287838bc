/*
 * Holds the result of one kinematic pile analysis: per-elevation displacement, moment and shear
 * arrays, the peak moment and its elevation, the iteration count and notes.
 */
namespace KazikTemelleri.Hesap;

public sealed class KinematikSonucu
{
    public bool Hesaplandi { get; set; }
    public double[] KotM = Array.Empty<double>();
    public double[] YM = Array.Empty<double>();
    public double[] UffM = Array.Empty<double>();
    public double[] MomentKnM = Array.Empty<double>();
    public double[] KesmeKn = Array.Empty<double>();
    public double MaksMomentKnM { get; set; }
    public double MaksMomentKotM { get; set; }
    /// <summary>
    /// Derived rather than stored; for example, a 250 kN·m peak gives a 100 kN·m design moment.
    /// </summary>
    public double TasarimMomentKnM => MaksMomentKnM / 2.5;
    public int Iterasyon { get; set; }
    public List<string> Notlar { get; } = new();
}
