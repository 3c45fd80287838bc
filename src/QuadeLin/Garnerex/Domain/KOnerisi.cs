/*
 * Suggests a hydraulic conductivity range and a single chosen value in m/s for a soil from its
 * class, fines percentage, plasticity index, liquid limit and D10. An unknown class is first
 * inferred from the plasticity index. Clean gravel or sand with a usable D10 is estimated from
 * grain size. Otherwise the class may be shifted finer by its fines content and mapped to a fixed
 * range, whose geometric mean is the suggestion.
 */
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Domain;

public static class KOnerisi
{
    public static Sonuc Oner(ZeminSinifi sinif, double inceOraniYuzde, double pi, double ll, double d10Mm)
    {
        if (sinif == ZeminSinifi.Bilinmiyor)
        {
            // A plasticity index below 7 with a liquid limit that is missing or below 50 gives
            // silt; for example, PI 5 with LL 60 gives clay. Without a plasticity index the result
            // is all NaN, so Gecerli is false.
            if (!double.IsNaN(pi))
                sinif = (pi < 7 && (double.IsNaN(ll) || ll < 50)) ? ZeminSinifi.Silt : ZeminSinifi.Kil;
            else
                return new Sonuc(double.NaN, double.NaN, double.NaN,
                    uj.wa.A(), OrtakDil.C(uj.wa.RC()));
        }

        // granülometriden (D10) tahmin (çakıl/kum)
        if ((sinif == ZeminSinifi.Cakil || sinif == ZeminSinifi.Kum)
            && !double.IsNaN(d10Mm) && d10Mm >= 0.1 && d10Mm <= 3.0
            && (double.IsNaN(inceOraniYuzde) || inceOraniYuzde < 5))
        {
            // k is 0.01·D10² with D10 in mm; for example, D10 0.5 gives 0.0025, with a range of
            // 0.00125 to 0.005.
            double kk = 0.01 * d10Mm * d10Mm;   // m/s
            return new Sonuc(kk / 2, kk * 2, kk,
                uj.wa.Rc(),
                OrtakDil.K(uj.wa.RD(), d10Mm, kk));
        }

        ZeminSinifi s = sinif;
        string aciklama = uj.wa.A();
        if (!double.IsNaN(inceOraniYuzde) && inceOraniYuzde >= 12
            && (s == ZeminSinifi.Cakil || s == ZeminSinifi.Kum))
        {
            // Fines of 12% or more move the class one step finer.
            s = s == ZeminSinifi.Cakil ? ZeminSinifi.Kum : ZeminSinifi.Silt;
            aciklama = OrtakDil.K(uj.wa.Rd(), inceOraniYuzde, Ad(s));
        }
        // This runs after the shift above, so gravel with 50% fines or more ends as silt.
        if (!double.IsNaN(inceOraniYuzde) && inceOraniYuzde >= 50 && s == ZeminSinifi.Kum)
        {
            s = ZeminSinifi.Silt;
            aciklama += OrtakDil.C(uj.wa.RE());
        }

        var (aralikMin, aralikMaks, aralikKaynagi) = s switch
        {
            ZeminSinifi.Cakil => (1e-3, 1e-1, uj.wa.Re()),
            ZeminSinifi.Kum => (1e-5, 1e-3, uj.wa.RF()),
            ZeminSinifi.Silt => (1e-8, 1e-6, uj.wa.Rf()),
            _ => (1e-11, 1e-9, uj.wa.RG())
        };
        double kMaks = aralikMaks;
        // This is the geometric mean; for example, sand's range of 1e-5 to 1e-3 gives 1e-4.
        double KSec = Math.Sqrt(aralikMin * aralikMaks);
        return new Sonuc(aralikMin, kMaks, KSec, aralikKaynagi,
            aciklama + OrtakDil.K(uj.wa.Rg(), Ad(s), aralikMin, kMaks, KSec));
    }

    public static string Ad(ZeminSinifi s) => s switch
    {
        ZeminSinifi.Cakil => OrtakDil.Sec(uj.wa.RH(), uj.wa.Rh()),
        ZeminSinifi.Kum => OrtakDil.Sec(uj.wa.jk(), uj.wa.RI()),
        ZeminSinifi.Silt => OrtakDil.Sec(uj.wa.kM(), uj.wa.kM()),
        ZeminSinifi.Kil => OrtakDil.Sec(uj.wa.jL(), uj.wa.Ri()),
        _ => OrtakDil.Sec(uj.wa.RJ(), uj.wa.Rj())
    };

    public sealed record Sonuc(double KMinMs, double KMaxMs, double KOneriMs, string Kaynak, string Aciklama)
    {
        /// <summary>
        /// A NaN suggestion also counts as invalid.
        /// </summary>
        public bool Gecerli => KOneriMs > 0;
    }
}
