using System;
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Domain;
using KK = KazikTemelleri.Diller.KazikKelimeler;

namespace KazikTemelleri.Hesap;

/// <summary>Kazık kesitinin moment–eğrilik analizi sonucu: (κ, M) noktaları,
/// brüt ve başlangıç EI, çatlama ve en büyük moment, verilen moment için
/// sekant EI.
/// </summary>
public sealed class MomentEgrilikSonucu
{
    public bool Hesaplandi { get; set; }
    public double NKn { get; set; }
    /// <summary>(curvature [1/m], moment [kN·m]) çift seti — pozitif eğrilik eğrisi.</summary>
    public List<(double KappaRdm, double MKnM)> Noktalar { get; } = new();
    /// <summary>Brüt EI [kN·m²].</summary>
    public double EiBrutKnM2 { get; set; }
    /// <summary>Başlangıç rijitliği [kN·m²]; ilk noktanın momentine kadar kullanılır.</summary>
    public double EiBaslangicKnM2 { get; set; }
    /// <summary>M_cr [kN·m] — çatlama momenti.</summary>
    public double McrKnM { get; set; }
    /// <summary>M_max [kN·m] — en büyük moment.</summary>
    public double MmaksKnM { get; set; }

    /// <summary>Verilen moment için sekant EI [kN·m²]. Nokta yoksa brüt EI;
    /// ilk noktanın momentine kadar başlangıç EI; aralarda eğriden doğrusal
    /// ara değerle bulunan eğriliğe göre M/κ. Moment eğrinin üstündeyse
    /// <paramref name="asildi"/> = true ve en büyük momentli noktanın sekant EI'si.</summary>
    public double SekantEiKnM2(double mKnM, out bool asildi)
    {
        asildi = false;
        double m = Math.Abs(mKnM);
        if (Noktalar.Count == 0) return EiBrutKnM2;
        // A moment at or below the first point's moment, including zero, uses the initial EI.
        if (m <= Noktalar[0].MKnM || m <= 1e-12) return EiBaslangicKnM2;
        // The points are assumed to be in rising moment order. The first point whose moment
        // reaches m bounds the segment.
        for (int i = 1; i < Noktalar.Count; i++)
        {
            var (refingKappa, refue) = Noktalar[i];
            if (refue >= m)
            {
                var (eAz, mAz) = Noktalar[i - 1];
                // Curvature is interpolated linearly along the segment. Example: (0.001, 100) to
                // (0.003, 150) with m = 125 gives t = 0.5, κ = 0.002 and EI = 62500.
                double t2 = Math.Abs(refue - mAz) > 1e-12 ? (m - mAz) / (refue - mAz) : 0;
                double eKurv = eAz + t2 * (refingKappa - eAz);
                return eKurv > 1e-15 ? m / eKurv : EiBaslangicKnM2;
            }
        }
        // Moment eğrinin üstünde: en büyük momentli noktanın sekant EI'si.
        asildi = true;
        // The first element is the curvature and the second is the moment, so the division gives
        // M/κ.
        var (mmax, musmax) = Noktalar.OrderByDescending(x => x.MKnM).First();
        return mmax > 1e-15 ? musmax / mmax : EiBaslangicKnM2;
    }

    public List<string> Notlar { get; } = new();
}
