/*
 * Derives dynamic elastic constants for one geophysical layer from its Vp, Vs and density, and
 * computes Vs30 for a whole survey line as a travel-time average over the top 30 m. Each result is
 * null when its inputs are missing, non-positive or give a non-physical value.
 */
namespace VeriRaporu.Hesap;

/// <summary>Dinamik elastik sabitler — tek bir jeofizik tabakasından türetilir.</summary>
public sealed record JeofizikTurev(
    double? Poisson, double? GmaxMpa, double? EdMpa, double? KdMpa, double? VpVs);

public static class JeofizikHesabi
{
    /// <summary>Bir jeofizik tabakasının dinamik elastik özellikleri (Vp, Vs ve yoğunluktan).</summary>
    public static JeofizikTurev Turev(VeriRaporu.Model.JeofizikTabaka t)
    {
        double? poisson = null, gmax = null, e = null, bulk = null, vpvs = null;
        if (t.VpMs > 0 && t.VsMs > 0)
        {
            vpvs = t.VpMs / t.VsMs;
            double vp2 = t.VpMs * t.VpMs, vs2 = t.VsMs * t.VsMs;
            // Poisson's ratio is set only when Vp/Vs exceeds √2, which keeps it positive; for
            // example, Vp=2000 and Vs=1000 give 2e6/6e6 ≈ 0.333.
            if (vp2 > 2 * vs2) poisson = (vp2 - 2 * vs2) / (2 * (vp2 - vs2));
        }
        if (t.YogunlukTm3 > 0 && t.VsMs > 0)
        {
            double roh = t.YogunlukTm3 * 1000; // kg/m³
            // With 2 t/m³ and Vs=200 m/s, this gives 2000·40000/1e6 = 80 MPa.
            gmax = roh * t.VsMs * t.VsMs / 1e6;                // ρVs² → MPa
            if (poisson is double nu) { e = 2 * gmax * (1 + nu); }
            if (t.VpMs > 0)
            {
                // A bulk modulus that is zero or negative is left null.
                double md = roh * (t.VpMs * t.VpMs - 4.0 / 3 * t.VsMs * t.VsMs) / 1e6;
                if (md > 0) bulk = md;
            }
        }
        return new JeofizikTurev(poisson, gmax, e, bulk, vpvs);
    }

    /// <summary>Vs30 (m/s): ilk 30 m'deki ortalama kayma dalga hızı.</summary>
    public static double? Vs30(VeriRaporu.Model.JeofizikSerimi s)
    {
        if (s.Tabakalar.Count == 0) return null;
        double derinlik = 0, zaman = 0;
        for (int z = 0; z < s.Tabakalar.Count && derinlik < 29.999999999; z++)
        {
            var t = s.Tabakalar[z];
            if (t.VsMs <= 0) return null;
            bool sonuncu2 = (z == s.Tabakalar.Count - 1);
            // The last layer, or any layer without a thickness, is stretched to reach 30 m, and
            // the others are clipped, so the total never passes 30 m.
            double kalin = (t.KalinlikM <= 0 || sonuncu2) ? 30.0 - derinlik : Math.Min(t.KalinlikM, 30.0 - derinlik);
            zaman += kalin / t.VsMs;
            derinlik += kalin;
        }
        // With 10 m at 200 m/s and then 400 m/s, the time is 0.05+0.05 s, so Vs30=300.
        return (derinlik >= 29.999999999 && zaman > 0) ? 30.0 / zaman : null;
    }
}
