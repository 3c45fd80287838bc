namespace KazikTemelleri.Domain;

/// <summary>
/// Donatı tablosunun bir satırı: çap, tek çubuk alanı, en çok ve gereken
/// çubuk adedi, alan, oran ve net aralık.
/// </summary>
public sealed class DonatiTabloSatiri
{
    public double CapMm { get; set; }
    public double TekAlanCm2 { get; set; }
    public int EnCokAdet { get; set; }
    public double EnCokAsCm2 { get; set; }
    public double EnCokOran { get; set; }
    public int GerekenAdet { get; set; }
    public double GerekenAsCm2 { get; set; }
    public double GerekenOran { get; set; }
    public double NetAralikCm { get; set; }
    /// <summary>
    /// Not starts from a fixed text, so a new row never holds null.
    /// </summary>
    public string Not { get; set; } = TMYk.B("Bw==", 441058654);
}
