/*
 * Static unit converters into and out of kPa, kN, metre and second based values, plus number
 * formatters; each paired converter is the exact inverse of its partner apart from floating-point
 * rounding.
 */
using System.Globalization;
using QuadeLin.Ortak;
using rn;

namespace ZeminIyilestirme.Birim;

public static class Birimler
{
    /// <summary>
    /// Standard gravity in m/s², which links ton-based inputs to kN, for example TonM2ToKpa(2) = 2
    /// × 9.807 = 19.614.
    /// </summary>
    public const double G = 9.807;

    public static double CmToM(double cm) => cm * 0.01;
    public static double MToCm(double m) => m * 100.0;
    public static double MmToM(double mm) => mm * 0.001;
    public static double MToMm(double m) => m * 1000.0;

    public static double MpaToKpa(double mpa) => mpa * 1000.0;
    public static double KpaToMpa(double kpa) => kpa / 1000.0;

    public static double TonM2ToKpa(double tm2) => tm2 * G;
    public static double KpaToTonM2(double kpa) => kpa / G;

    public static double BarToKpa(double bar) => bar * 100.0;
    public static double KpaToBar(double kpa) => kpa / 100.0;

    public static double TonM3ToKnM3(double tm3) => tm3 * G;
    public static double KnM3ToTonM3(double knm3) => knm3 / G;

    public static double TonToKn(double ton) => ton * G;
    public static double KnToTon(double kn) => kn / G;

    /// <summary>
    /// Scales to metres and then divides by 60 seconds, for example CmDkToMs(30) = 30 × 0.01 / 60 =
    /// 0.005.
    /// </summary>
    public static double CmDkToMs(double cmdk) => cmdk * 0.01 / 60.0;
    public static double MsToCmDk(double ms) => ms * 100.0 * 60.0;

    public static double MDkToMs(double mdk) => mdk / 60.0;
    public static double MsToMDk(double ms) => ms * 60.0;

    public static double RpmToRps(double rpm) => rpm / 60.0;
    public static double RpsToRpm(double rps) => rps * 60.0;

    public static double KnmToNm(double knm) => knm * 1000.0;

    /// <summary>
    /// Uses sz.RC() as the start of the format pattern, then adds ondalik optional '#' digit
    /// places; a negative ondalik is clamped to zero extra places.
    /// </summary>
    public static string Yaz(double deger, int ondalik = 2)
        => deger.ToString(sz.RC() + new string('#', Math.Max(0, ondalik)), CultureInfo.InvariantCulture);

    public static string Not(double deger, string bicim) => deger.ToString(bicim, OrtakDil.Kultur);
    public static string Not(FormattableString metin) => metin.ToString(OrtakDil.Kultur);
}
