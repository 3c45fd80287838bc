/*
 * Holds one output row per reading: the input values are copied in and the stresses are always
 * filled, while the derived fields stay null when Hesapla cannot compute them.
 */
namespace QuadeLin.Cpt.Yorum;

/// <summary>Tek bir okuma için yorum sonuçları.</summary>
public sealed class YorumSatiri
{
    public double Z { get; set; }

    public double? QcMPa { get; set; }

    public double? FsKPa { get; set; }

    public double? U2KPa { get; set; }

    public double? QtKPa { get; set; }

    public double? RfYuzde { get; set; }

    public double GammaKNm3 { get; set; }

    public double Sv0KPa { get; set; }

    public double U0KPa { get; set; }

    public double Sv0EfKPa { get; set; }

    public double? FrYuzde { get; set; }

    public double? Ic { get; set; }

    public double? N { get; set; }

    public double? Qtn { get; set; }

    public int SbtBolgesi { get; set; }

    public string SbtAdi { get; set; } = string.Empty;

    /// <summary>
    /// True only when Ic is known and above 2.6; a null Ic gives false.
    /// </summary>
    public bool KilGibi => Ic is > 2.6;
}
