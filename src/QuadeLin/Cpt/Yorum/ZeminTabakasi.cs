/*
 * Describes a depth interval, top inclusive and bottom exclusive, supplying GammaKNm3 above the
 * water table and GammaSatKNm3 below it; non-positive weights fall back to the default.
 */
namespace QuadeLin.Cpt.Yorum;

/// <summary>Yorumda birim ağırlık kaynağı olarak kullanılan zemin tabakası.</summary>
public sealed class ZeminTabakasi
{
    public string Ad { get; set; } = string.Empty;

    public double UstDerinlik { get; set; }

    public double AltDerinlik { get; set; }

    public double GammaKNm3 { get; set; } = 18.0;

    public double GammaSatKNm3 { get; set; } = 20.0;

    public double? PlastisiteIndisi { get; set; }

    public double? InceDaneYuzdesi { get; set; }
}
