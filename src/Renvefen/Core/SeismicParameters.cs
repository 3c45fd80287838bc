/*
 * Holds seismic input and derives the horizontal coefficient Kh and the vertical magnitude
 * KvMagnitude from it. KvMagnitude reads Kh, so Enabled and the Kh override also shape the
 * vertical value. Overrides use NaN to mean "not entered".
 */
namespace Renvefen.Core;

public sealed class SeismicParameters
{
    private bool enabled;
    public bool Enabled { get => enabled; set => enabled = value; }

    private double sds;
    public double Sds { get => sds; set => sds = value; }

    private double st = 1.0;
    public double St { get => st; set => st = value; }

    private bool roundCoefficients;
    public bool RoundCoefficients { get => roundCoefficients; set => roundCoefficients = value; }

    private double khOverride = double.NaN;
    public double KhOverride { get => khOverride; set => khOverride = value; }

    /// <summary>
    /// Yatay sismik katsayı: girilmişse KhOverride (negatifse 0), yoksa 0,2·St·Sds;
    /// RoundCoefficients açıksa bir ondalığa yuvarlanır.
    /// </summary>
    public double Kh
    {
        get
        {
            if (! Enabled)
                return 0.0;
            // An override takes priority over the St·Sds formula and is never rounded.
            if (!double.IsNaN(KhOverride))
                return Math.Max(0.0, KhOverride);
            // Example: St=1 and Sds=0.8 give 0.16, which becomes 0.2 when rounding is on.
            double kh = 0.2 * St * Sds;
            return RoundCoefficients ? Math.Round(kh, 1, MidpointRounding.AwayFromZero) : kh;
        }
    }

    private double kvOverride = double.NaN;
    public double KvOverride { get => kvOverride; set => kvOverride = value; }

    /// <summary>
    /// Düşey sismik katsayının büyüklüğü: girilmişse KvOverride (negatifse 0), yoksa 0,5·Kh;
    /// RoundCoefficients açıksa bir ondalığa yuvarlanır.
    /// </summary>
    public double KvMagnitude
    {
        get
        {
            // When disabled, Kh is 0 and so is the derived value, but an entered KvOverride is
            // still returned.
            if (double.IsNaN(KvOverride))
                return RoundCoefficients ? Math.Round(0.5 * Kh, 1, MidpointRounding.AwayFromZero) : 0.5 * Kh;
            return Math.Max(0.0, KvOverride);
        }
    }

    /// <summary>
    /// Every field is a value type, so the shallow copy is fully independent.
    /// </summary>
    public SeismicParameters Clone() => (SeismicParameters)MemberwiseClone();
}
