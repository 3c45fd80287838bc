/*
 * Result objects returned by the DestekKesme shear calculations, one for reinforced concrete
 * sections and one for steel plastic shear. Callers should check Gecerli first, because failed
 * results fill only Gecerli and Hata.
 */
namespace Renvefen.Core;

/// <summary>Betonarme kesitte kesme sonucu – kN.</summary>
public sealed class BetonarmeKesmeSonucu
{
    public bool Gecerli { get; init; }
    public string Hata { get; init; } = string.Empty;
    public double Fck { get; init; }
    public double Fctk { get; init; }
    public double Fctd { get; init; }
    public double Fcd { get; init; }
    public double Fywd { get; init; }
    public double BwMm { get; init; }
    public double DMm { get; init; }
    public double AcMm2 { get; init; }
    /// <summary>
    /// Defaults to 1 so a failed result still holds a neutral axial factor; Ts500 never stores a
    /// value below 1.
    /// </summary>
    public double EksenelCarpan { get; init; } = 1;
    public double AswMm2 { get; init; }
    public double VcrKn { get; init; }
    public double VcKn { get; init; }
    public double VwKn { get; init; }
    public double VmaxKn { get; init; }
    public double VrKn { get; init; }
}

/// <summary>Çelik kesitte plastik kesme sonucu – kN.</summary>
public sealed class CelikKesmeSonucu
{
    public bool Gecerli { get; init; }
    public string Hata { get; init; } = string.Empty;
    public double AvMm2 { get; init; }
    public double FyMpa { get; init; }
    public double GammaM0 { get; init; }
    /// <summary>
    /// Plastic shear capacity Av·fy/(√3·γM0), converted from N to kN.
    /// </summary>
    public double VplKn { get; init; }
}
