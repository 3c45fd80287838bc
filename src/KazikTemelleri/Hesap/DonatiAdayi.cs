/*
 * Holds one pile reinforcement candidate: its bars, spiral and optional inner ring, its area and
 * ratio, and its bending and shear check results, together with a label for display.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Donatı adayı ve kontrol sonuçları.</summary>
public sealed class DonatiAdayi
{
    public int CubukAdedi { get; set; }
    public double CubukCapiMm { get; set; }
    public double FretCapiMm { get; set; }
    public double FretAraligiCm { get; set; }
    public double AsCm2 { get; set; }
    public double Oran { get; set; }

    /// <summary>Moment dayanımı Mr.</summary>
    public double MrKnM { get; set; }

    /// <summary>Md/Mr oranı.</summary>
    public double PmOrani { get; set; }

    /// <summary>Kesme dayanımı.</summary>
    public double VrKn { get; set; }

    /// <summary>Kesme kullanım oranı.</summary>
    public double KesmeOrani { get; set; }

    /// <summary>İç halka çubuk adedi.</summary>
    public int IcHalkaAdedi { get; set; }
    public double IcHalkaCapiMm { get; set; }

    /// <summary>
    /// The inner-ring part appears only when IcHalkaAdedi is 3 or more; the spiral spacing is
    /// printed with two decimals.
    /// </summary>
    public string Ad => $"{CubukAdedi}ø{CubukCapiMm:0}" + 
        (IcHalkaAdedi < 3 ? "bdw.A" : "bdw.acA" + $"{IcHalkaAdedi}ø{IcHalkaCapiMm:0}") + 
        "bdw.aca" + $"{FretCapiMm:0}" + "bdw.dH" + $"{FretAraligiCm:0.00}" + "bdw.DL";
}
