/*
 * Holds a beam type's number range and millimetre edge coordinates, from which width and height
 * are derived.
 */
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Kiris tipi ozellikleri.
/// </summary>
internal sealed class BeamTipOzellikleri
{
    public string Ad { get; set; } = string.Empty;
    public int BaslangicNo { get; set; }
    public int BitisNo { get; set; }

    public double SolMm;
    public double AltMm;
    public double SagMm;
    public double UstMm;
    public double OrtaXMm;
    public double OrtaYMm;
    public int Sira;
    public string OlcuTablosuSimge = string.Empty;
    public System.Collections.Generic.List<string> OrnekYerlesimSimgeleri = new();

    public double Genislik => SagMm - SolMm;
    public double Yukseklik => UstMm - AltMm;
    /// <summary>
    /// Equal values count as invalid too: BaslangicNo 5 with BitisNo 5, or SolMm 100 with SagMm
    /// 100, makes this true.
    /// </summary>
    public bool GecersizMi => BitisNo <= BaslangicNo || SagMm <= SolMm;
}
