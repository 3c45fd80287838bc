/*
 * Turns the unsaturated-soil settings in DoygunOlmayanParametreleri into hydraulic functions of
 * pressure head: water content θ, specific water capacity, relative permeability Kr and its slope.
 * Theta, Kapasite and Kr choose their formula from SwccModeli or KFonksiyonu, and Kapasite and
 * KrTurev difference Theta and Kr numerically. Head in metres becomes suction in kPa as −ψ·9.807.
 * KrFxh reads the integral table from p.Fxh(), which is built from FxTheta, FxTurev and
 * FxhAltSinirKpa, so changing those changes the table. Non-negative head counts as saturated in
 * every public function here.
 */
using QuadeLin.Ortak;
using QuadeLin.Garnerex;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Su tutma eğrisi θ(ψ), özgül su kapasitesi ve göreli geçirgenlik Kr(ψ) hesapları.
/// ψ basınç yüksekliği [m] (emmede negatif).
/// </summary>
public static class SuTutma
{
    /// <summary>Göreli geçirgenliğin alt sınırı.</summary>
    public const double KrEnAz = 1e-6;

    /// <summary>
    /// A NaN or negative θr becomes 0.
    /// </summary>
    private static double ArtikSuIcerigi(DoygunOlmayanParametreleri p)
        => double.IsNaN(p.ThetaR) || p.ThetaR < 0 ? 0 : p.ThetaR;

    /// <summary>Van Genuchten etkin doygunluk Se(ψ).</summary>
    public static double SeVg(double psiM, double alfa, double n)
    {
        if (psiM >= 0) return 1.0;
        // Example: n = 2 gives m = 0.5; with α = 1 and ψ = −1 m, Se = 2^−0.5 ≈ 0.707.
        double m = 1.0 - 1.0 / n;
        return Math.Pow(1.0 + Math.Pow(alfa * -psiM, n), -m);
    }

    /// <summary>Hacimsel su içeriği θ(ψ).</summary>
    public static double Theta(DoygunOlmayanParametreleri p, double psiM)
    {
        double thetaS = p.ThetaS;
        double thetaR = ArtikSuIcerigi(p);
        if (psiM >= 0) return thetaS;
        // The Fredlund branch ignores θr; ψ = −1 m becomes 9.807 kPa of suction.
        if (p.SwccModeli == Tr.Fredlund) return FxTheta(p, -psiM * 9.807);
        return thetaR + (thetaS - thetaR) * SeVg(psiM, p.VgAlfa1M, p.VgN);
    }

    private static double FxPsiR(DoygunOlmayanParametreleri p)
        => double.IsNaN(p.FxPsiRKpa) || p.FxPsiRKpa <= 0 ? 1500 : p.FxPsiRKpa;

    /// <summary>Fredlund-Xing θ(ψ), ψ emme [kPa].</summary>
    internal static double FxTheta(DoygunOlmayanParametreleri p, double psiKpa)
    {
        // A θs that is not positive falls back to 1, so the curve can still be evaluated without
        // θs.
        double thetaS = p.ThetaS > 0 ? p.ThetaS : 1.0;
        if (psiKpa <= 0) return thetaS;
        double psiR = FxPsiR(p);
        // This factor is 1 at zero suction and 0 at 10⁶ kPa, so θ reaches zero there; Max clamps
        // any negative value beyond that point.
        double duzeltme = 1.0 - Math.Log(1.0 + psiKpa / psiR) / Math.Log(1.0 + 1e6 / psiR);
        return Math.Max(0, duzeltme * thetaS / Math.Pow(Math.Log(Math.E + Math.Pow(psiKpa / p.FxAKpa, p.FxN)), p.FxM));
    }

    /// <summary>Fredlund-Xing dθ/dψ, ψ emme [kPa].</summary>
    internal static double FxTurev(DoygunOlmayanParametreleri p, double psiKpa)
    {
        double thetaS = p.ThetaS > 0 ? p.ThetaS : 1.0;
        double psiR = FxPsiR(p);
        double lnUst = Math.Log(1.0 + 1e6 / psiR);
        double duzeltme = 1.0 - Math.Log(1.0 + psiKpa / psiR) / lnUst;
        // Derivative of the correction factor; the return line applies the product and chain rules
        // to correction·ln(e+(ψ/a)^n)^−m.
        double duzeltmeTurev = -1.0 / ((psiR + psiKpa) * lnUst);
        double oran = Math.Pow(psiKpa / p.FxAKpa, p.FxN);
        double ln = Math.Log(Math.E + oran);
        double lnTurev = p.FxN * oran / psiKpa / (Math.E + oran);
        double kuvvet = Math.Pow(ln, -p.FxM);
        return thetaS * (duzeltmeTurev * kuvvet - duzeltme * p.FxM * kuvvet / ln * lnTurev);
    }

    /// <summary>Fredlund-Xing-Huang integralinin alt sınırı [kPa].</summary>
    public static double FxhAltSinirKpa(DoygunOlmayanParametreleri p)
    {
        // A usable air-entry value must be positive and finite. Otherwise the bound is a/10 with a
        // floor of 0.0001, so a = 50 kPa gives 5 kPa.
        if (p.FxHavaGirisKpa is double havaGiris && havaGiris > 0 && double.IsFinite(havaGiris))
            return Math.Min(havaGiris, 100000);
        return Math.Max(0.0001, p.FxAKpa / 10);
    }

    /// <summary>Fredlund-Xing-Huang göreli geçirgenliği (önbellekteki integrallerden doğrusal aradeğerleme).</summary>
    public static double KrFxh(DoygunOlmayanParametreleri p, double psiM)
    {
        if (psiM >= 0) return 1.0;
        double psiKpa = -psiM * 9.807;
        var tablo = p.Fxh();
        double ln = Math.Log(psiKpa);
        // Below the grid's lower bound the soil is treated as saturated. Past the 10⁶ kPa end, Kr
        // is KrEnAz.
        if (ln <= tablo.LnAlt) return 1.0;
        if (ln >= tablo.LnAlt + DoygunOlmayanParametreleri.FxhOnbellek.AdimSayisi * tablo.Adim) return KrEnAz;

        double konum = (ln - tablo.LnAlt) / tablo.Adim;
        // The index is clamped so that i+1 never goes past the last node.
        int i = Math.Min((int)konum, DoygunOlmayanParametreleri.FxhOnbellek.AdimSayisi - 1);
        double t = konum - i;
        double thetaIntegrali = tablo.ThetaIntegrali[i] + t * (tablo.ThetaIntegrali[i + 1] - tablo.ThetaIntegrali[i]);
        double turevIntegrali = tablo.TurevIntegrali[i] + t * (tablo.TurevIntegrali[i + 1] - tablo.TurevIntegrali[i]);
        // Kr = (∫θθ′/ψ − θ(ψ)·∫θ′/ψ) / Payda, where Payda uses θ at zero suction.
        return tablo.Payda != 0
            ? (thetaIntegrali - FxTheta(p, psiKpa) * turevIntegrali) / tablo.Payda
            : KrEnAz;
    }

    /// <summary>Özgül su kapasitesi dθ/dψ [1/m] (merkezi fark).</summary>
    public static double Kapasite(DoygunOlmayanParametreleri p, double psiM)
    {
        if (psiM >= 0) return 0;
        // The step is 0.1% of |ψ|, with a minimum of 0.0001 m. The upper point is kept at or below
        // 0: ψ = −0.00005 gives ust = 0 and alt = −0.00015.
        double h = Math.Max(0.0001, 0.001 * Math.Abs(psiM));
        double ust = Math.Min(0, psiM + h);
        double alt = psiM - h;
        return Math.Max(0, (Theta(p, ust) - Theta(p, alt)) / (ust - alt));
    }

    /// <summary>Göreli geçirgenlik Kr(ψ), [KrEnAz, 1] aralığında.</summary>
    public static double Kr(DoygunOlmayanParametreleri p, double psiM)
    {
        if (psiM >= 0) return 1.0;
        double kr;
        if (p.KFonksiyonu == Tr.KMarm)
        {
            kr = Math.Exp(p.GardnerAlfa1M * psiM);
        }
        else if (p.KFonksiyonu == Tr.KFredlund)
        {
            kr = KrFxh(p, psiM);
        }
        else
        {
            double m = 1.0 - 1.0 / p.VgN;
            double l = double.IsNaN(p.MualemL) ? 0.5 : p.MualemL;
            double se = SeVg(psiM, p.VgAlfa1M, p.VgN);
            double f = 1.0 - Math.Pow(1.0 - Math.Pow(se, 1.0 / m), m);
            kr = Math.Pow(se, l) * f * f;
        }
        // A NaN result, for example from invalid parameters, becomes KrEnAz.
        return double.IsNaN(kr) ? KrEnAz : Math.Clamp(kr, KrEnAz, 1.0);
    }

    /// <summary>dKr/dψ [1/m] (merkezi fark).</summary>
    public static double KrTurev(DoygunOlmayanParametreleri p, double psiM)
    {
        if (psiM >= 0) return 0;
        // No lower clamp is applied here, so the sign of the difference is kept.
        double h = Math.Max(KrEnAz, 0.0001 * Math.Abs(psiM));
        double ust = Math.Min(0, psiM + h);
        double alt = psiM - h;
        return (Kr(p, ust) - Kr(p, alt)) / (ust - alt);
    }
}
