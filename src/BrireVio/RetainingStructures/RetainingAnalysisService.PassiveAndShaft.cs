using System;

namespace BrireVio.RetainingStructures;

public static partial class RetainingAnalysisService
{
    /// <summary>
    /// Ön taraftaki pasif direnç bileşkesi (t/m): derinlik boyunca Kp·σ'v + 2c·√Kp integrali; ön su
    /// tablasının altında batık birim hacim ağırlık kullanılır. Pasif direnç ayardan kapalıysa 0.
    /// </summary>
    private static double PasifKuvvet(RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingSoil frontSoil, double kp, double derinlik)
    {
        if (!settings.IncludePassiveResistance || frontSoil == null || !(kp > 0) || derinlik <= 1e-9)
            return 0d;
        double gamma = Math.Max(0d, frontSoil.Gamma);
        double gammaB = Math.Max(0d, Math.Max(frontSoil.GammaSat, frontSoil.Gamma) - settings.GammaWater);
        // Water depth below the front surface; without groundwater the whole depth is dry.
        double su = wall.HasGroundwater ? Math.Max(0d, wall.WaterDepthPassive) : double.PositiveInfinity;
        double kuru = Math.Min(derinlik, su);
        double islak = Math.Max(0d, derinlik - kuru);
        double sigmaSu = gamma * kuru;
        double zeminItkisi = kp * (0.5 * gamma * kuru * kuru + sigmaSu * islak + 0.5 * gammaB * islak * islak);
        double kohezyon = 2d * frontSoil.PasifKohezyon * Math.Sqrt(kp) * derinlik;
        return Math.Max(0d, zeminItkisi + kohezyon);
    }

    /// <summary>
    /// Kuyu temel kademe tablosu için z derinliğinin üstündeki itki ve kesitteki momenti: kh = 0
    /// iken statik kesit itkisi, kh &gt; 0 iken yalnız deprem ek itkisi.
    /// </summary>
    private static (double Kuvvet, double Moment) KuyuItkisi(RetainingWallAlternative wall, RetainingModuleSettings settings,
        double kh, double kvForTheta, double z)
    {
        if (kh <= 1e-9)
            return KesitItkisi(wall, settings, 0, z);
        return DinamikEkUniform(wall, settings, kh, kvForTheta, 1 - kvForTheta, z);
    }
}
