/*
 * Plain data holders for a final-facing design step. NihaiKaplamaTanimi carries the settable
 * inputs: concrete class, mesh, cover and headed-stud (dowel) geometry and strength.
 * NihaiKaplamaSonucu carries the init-only results: a nested flexure result, punching and stud
 * checks, and bearing-head flags. Its computed ratios feed the single Yeterli verdict.
 */
namespace Renvefen.Core;

/// <summary>
/// Nihai kaplama girdileri: betonarme, hasır ve saplama (dowel) tanımı.
/// </summary>
public sealed class NihaiKaplamaTanimi
{
    /// <summary>Beton sınıfı, örn: C25/30</summary>
    public string BetonSinifi { get; set; } = string.Empty;
    /// <summary>Hasır tanımı</summary>
    public string HasirTanimi { get; set; } = string.Empty;
    public bool HasirBoyunaDusey { get; set; } = true;
    /// <summary>
    /// Cover defaults to 25 mm and stud count to 4. The other stud dimensions and strength stay
    /// zero unless assigned.
    /// </summary>
    public double PasPayiMm { get; set; } = 25;
    public int SaplamaSayisi { get; set; } = 4;
    public double SaplamaGovdeCapiMm { get; set; }
    public double SaplamaBasCapiMm { get; set; }
    public double SaplamaBoyuMm { get; set; }
    public double SaplamaBasKalinligiMm { get; set; }
    public double SaplamaFyMpa { get; set; }
    public double SaplamaAraligiMm { get; set; }
}

public sealed class NihaiKaplamaSonucu
{
    public bool Gecerli { get; init; }
    public string Gecersizlik { get; init; } = string.Empty;

    public KaplamaSonucu? Egilme { get; init; }

    public double KalinlikM { get; init; }
    public double HcMm { get; init; }
    public double DcMm { get; init; }
    public double ZimbalamaDayanimiMpa { get; init; }
    public double ZimbalamaKapasitesiKn { get; init; }
    public double ZimbalamaYukuKn { get; init; }
    /// <summary>
    /// The ratio is load over capacity, so values up to 1.0 pass; for example 120 kN over 150 kN
    /// gives 0.8. A capacity of zero or below 1e-9 yields infinity, so Yeterli fails rather than
    /// dividing by zero.
    /// </summary>
    public double ZimbalamaOrani => ZimbalamaKapasitesiKn > 1e-9 ? ZimbalamaYukuKn / ZimbalamaKapasitesiKn : double.PositiveInfinity;

    public int SaplamaSayisi { get; init; }
    public double SaplamaAsMm2 { get; init; }
    public double SaplamaAhMm2 { get; init; }
    public double RfhKn { get; init; }
    public double GammaS { get; init; }
    /// <summary>
    /// The design stud resistance is the characteristic value divided by GammaS. A non-positive
    /// factor gives 0, which makes SaplamaOrani infinite and fails the check.
    /// </summary>
    public double RfhTasarimKn => GammaS > 1e-9 ? RfhKn / GammaS : 0;
    public double SaplamaYukuKn { get; init; }
    public double SaplamaOrani => RfhTasarimKn > 1e-9 ? SaplamaYukuKn / RfhTasarimKn : double.PositiveInfinity;

    public bool BasAlaniYeterli { get; init; }
    public bool BasKalinligiYeterli { get; init; }

    /// <summary>
    /// Every condition must hold: a null or invalid Egilme fails, and so does any ratio above 1.0
    /// or either false head flag.
    /// </summary>
    public bool Yeterli => Gecerli && Egilme is { Gecerli: true } && Egilme.DuseyEgilmeOrani <= 1.0 && Egilme.YatayEgilmeOrani <= 1.0
        && ZimbalamaOrani <= 1.0 && SaplamaOrani <= 1.0 && BasAlaniYeterli && BasKalinligiYeterli;

    public List<string> Notlar { get; } = new();
}
