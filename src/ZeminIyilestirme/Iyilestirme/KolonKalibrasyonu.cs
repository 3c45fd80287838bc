/*
 * Holds the data for calibrating jet column diameters against measurements. A measurement records
 * an SPT N, whether the soil is coarse, and the measured diameter. A result holds the coefficient
 * and the raw coefficient, per-measurement rows comparing table, measured, reachable and
 * uncorrected diameters, and notes.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

public sealed class KalibrasyonOlcumu
{
    public double NSpt { get; set; }
    public bool IriDaneli { get; set; }
    /// <summary>ÖLÇÜLEN KOLONU çapı (cm).</summary>
    public double OlculenCapCm { get; set; }
}

public sealed class KalibrasyonSonucu
{
    public bool Hesaplandi { get; set; }
    public double Katsayi { get; set; }
    public double HamKatsayi { get; set; }
    public List<(double TabloCm, bool IriDaneli, double OlculenCm, double UlasilabilirCm, double KatsayisizCm)> Satirlar { get; } = [];
    public List<string> Notlar { get; } = [];
}
