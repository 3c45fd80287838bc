/*
 * Supplies bearing-capacity helpers for a single soil layer. Kohezyon chooses the design cohesion.
 * PhiSifirOzel builds the φ=0 shape, depth and load-inclination factors, and PhiSifirParantez and
 * PhiSifirOzelQult turn those factors into the bracket term and an ultimate capacity of
 * 5.14·cu·bracket + surcharge. VesicM gives the load-direction exponent m from the footing's sides
 * and a load angle, which can be read from project settings.
 */
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Hansen φ=0 yük eğikliği düzeltmelerini ölçülendirme katmanından bağımsız hesaplar.
/// </summary>
public static class TasimaGucuYardimci
{
    /// <summary>
    /// CuEksik is set when φ is zero but no positive undrained strength exists, so drained cohesion
    /// is used instead.
    /// </summary>
    public readonly record struct TasarimKohezyonu(
        decimal DegerTm2,
        bool Drenajsiz,
        bool CuEksik)
    {
        public string Etiket => Drenajsiz ? "cu" : "c′";
    }

    public static TasarimKohezyonu Kohezyon(SoilLayer layer, bool reduceCohesion)
    {
        ArgumentNullException.ThrowIfNull(layer);

        if (layer.FrictionAngle == 0m && layer.UndrainedStrength > 0m)
        {
            return new TasarimKohezyonu(
                layer.UndrainedStrength / Birim.Gm,
                Drenajsiz: true,
                CuEksik: false);
        }

        // Drained cohesion is cut to two-thirds when reduceCohesion is set, so a cohesion of 3
        // becomes 2.
        return new TasarimKohezyonu(
            layer.Cohesion * (reduceCohesion ? 0.6666666666666666666666666667m : 1m),
            Drenajsiz: false,
            CuEksik: layer.FrictionAngle == 0m);
    }

    public static PhiSifirKatsayilari PhiSifirOzel(
        double effectiveB,
        double effectiveL,
        double originalB,
        double depth,
        double cuTm2,
        double adhesionRatio,
        double horizontalLoad,
        bool stripFoundation)
    {
        var b = effectiveB;
        // Keeping l at least b bounds shapeRatio to 1 or less, and the 1e-6 floors prevent
        // division by zero.
        var l = Math.Max(b, effectiveL);
        var originalWidth = Math.Max(1e-6, originalB);
        var shapeRatio = stripFoundation ? 0.0 : b / Math.Max(1e-6, l);
        var depthRatio = depth / originalWidth;
        // The depth ratio is used directly up to 1 and through atan beyond that, so D/B=2 gives
        // θ≈1.107 and a depth factor of about 0.443.
        var theta = depthRatio <= 1.0 ? depthRatio : Math.Atan(depthRatio);
        var shape = 0.2 * shapeRatio;
        var depthFactor = 0.4 * theta;
        var area = b * l;
        var ca = cuTm2 * adhesionRatio;
        var horizontal = Math.Max(0.0, horizontalLoad);
        double inclination = 0;
        // Negative horizontal loads count as zero and add no inclination.
        if (horizontal > 0)
        {
            if (ca <= 0)
                throw new InvalidOperationException(
                    "Hansen/Vesic φ=0 yük eğikliği hesabı için ca=αa·cu sıfırdan büyük olmalıdır.");
            // A ratio slightly above 1 is tolerated and then clamped, which keeps the square root
            // real. A ratio of 0.75 gives 0.5−0.5·0.5=0.25.
            var ratio = horizontal / Math.Max(1e-6, area * ca);
            if (ratio > 1.000000001)
                throw new InvalidOperationException(
                    $"Hansen/Vesic φ=0 yük eğikliği bağıntısında H/(Af·ca)={ratio:0.####} > 1 oldu. " +
                    "Yatay yük, temel alanı veya aderans değerini kontrol edin.");
            ratio = Math.Clamp(ratio, 0.0, 1.0);
            inclination = 0.5 - 0.5 * Math.Sqrt(1.0 - ratio);
        }

        // The base and ground factors are zero here, and K carries θ.
        return new PhiSifirKatsayilari(shape, depthFactor, inclination, 0, 0, theta, ca, area);
    }

    public static double PhiSifirParantez(PhiSifirKatsayilari f) => 1.0
        + f.ScPrime + f.DcPrime - f.IcPrime - f.BcPrime - f.GcPrime;

    /// <summary>
    /// With cu=5, a bracket of 1.2 and a surcharge of 2, the result is 5.14·5·1.2+2=32.84.
    /// </summary>
    public static double PhiSifirOzelQult(
        PhiSifirKatsayilari f,
        double cuTm2,
        double surcharge) =>
        5.14 * cuTm2 * PhiSifirParantez(f) + surcharge;

    /// <summary>
    /// Vesic 1973 yük açısı şekil düzeltmesi. θ=0 en/uzun kenar doğrultusu, θ=90° kısa kenar.
    /// </summary>
    public static double VesicM(double b, double l, double thetaDeg)
    {
        // For b=2 and l=4, longM=2.5/1.5≈1.667 and shortM=4/3≈1.333, so θ=0 returns about 1.333
        // and θ=90 returns about 1.667.
        var width = Math.Max(1e-6, b);
        var length = Math.Max(width, l);
        var longAspect = width / length;
        var longM = (2.0 + longAspect) / (1.0 + longAspect);
        var shortAspect = length / width;
        var shortM = (2.0 + shortAspect) / (1.0 + shortAspect);
        var theta = thetaDeg * Math.PI / 180.0;
        var cos = Math.Cos(theta);
        var sin = Math.Sin(theta);
        return shortM * cos * cos + longM * sin * sin;
    }

    public static double VesicTheta(string direction, decimal angleDeg)
    {
        // "L" maps to 0°, and "θ" or "T" uses the given angle clamped to 0–90. Any other value,
        // including null, maps to 90°.
        if (string.Equals(direction, "L", StringComparison.OrdinalIgnoreCase)) return 0;
        if (string.Equals(direction, "θ", StringComparison.Ordinal)
            || string.Equals(direction, "T", StringComparison.OrdinalIgnoreCase))
            return (double)Math.Clamp(angleDeg, 0m, 90m);
        return 90; // varsayılan B kısa kenar [Vesic 1973]
    }

    public static double VesicM(double b, double l, ProjectSettings settings) =>
        VesicM(b, l, VesicTheta(settings.BearingLoadDirection, settings.BearingLoadAngleDeg));

    public sealed record PhiSifirKatsayilari(
        double ScPrime,
        double DcPrime,
        double IcPrime,
        double BcPrime,
        double GcPrime,
        double K,
        double Adhesion,
        double Area);
}
