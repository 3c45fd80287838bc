/*
 * Helpers for the cantilever and soil parts of the detailed RC design. KonsolZarfi integrates a
 * net load along a toe or heel cantilever for each load combination and, at each station, keeps
 * the combination with the largest positive factored moment. For a buttressed wall,
 * PayandaliKonsol then rescales that envelope using the moment and shear returned by
 * RetainingRcDesign.PayandaliAnkastre. SoilOn and OrtGama find soil layers by depth; OrtGama
 * averages unit weight over a depth range and uses saturated weight below the water level.
 */
using QuadeLin.Ortak;
namespace BrireVio.RetainingStructures;

public static partial class RetainingRcDetay
{
    /// <summary>
    /// Payandalı duvarda burun/topuk konsolunun zarfını payandalara ankastre kabulüyle yeniden ölçekler.
    /// </summary>
    private static (List<RcDiyagramNokta> D, double M, double V) PayandaliKonsol(List<RcDiyagramNokta> diy, double enM, double enV, double uzunluk, double s)
    {
        // A near-zero moment or a cantilever of 0.02 m or less is returned unchanged.
        if (enM <= 1e-9 || uzunluk <= 0.02)
        {
            return (diy, enM, enV);
        }

        // The average line load enV/uzunluk is passed on, and each diagram point is scaled by the
        // same two ratios, so the curve keeps its shape. Example: enM 10, enV 8 and length 2 pass
        // a load of 4; if the call returns M 6, every M is multiplied by 0.6.
        var (mNew, vNew) = RetainingRcDesign.PayandaliAnkastre(enV / uzunluk, s, enM, enV);
        var fm = mNew / enM;
        // A near-zero shear leaves the shear ordinates as they are instead of dividing by zero.
        var fv = enV > 1e-9 ? vNew / enV : 1.0;
        return (diy.Select(d => d with { V = d.V * fv, M = d.M * fm }).ToList(), mNew, vNew);
    }

    /// <summary>
    /// Ön/arka pabuç konsolunun zarfı: her kombinasyonda net yük uçtan kesite kadar 40 dilimde toplanır,
    /// tekil yükler eklenir; en büyük moment veren kombinasyon esas alınır.
    /// </summary>
    private static (List<RcDiyagramNokta> D, double M, double V, string Ad) KonsolZarfi(double L, int n,
        IReadOnlyList<RetainingKombinasyonu> komb,
        Func<RetainingKombinasyonu, double, double> netYuk, Func<RetainingKombinasyonu, IEnumerable<(double XMesafe, double Kuvvet)>>? tekilYukler = null)
    {
        var diy = new List<RcDiyagramNokta>();
        double enM = 0, enV = 0;
        var enAd = "";
        for (var i = 0; i <= n; i++)
        {
            var x = L * i / n;
            double v = 0, m = 0;
            foreach (var k in komb)
            {
                // Combinations whose maximum base pressure exceeds 9000 are left out of the
                // envelope.
                if (k.Sonuc.QMax > 9000)
                {
                    continue;
                }

                // Midpoint rule with 40 strips from the free end (x = 0) to the section at x, with
                // moment arm x − xp. Example: a uniform load of 2 over x = 1.5 gives force 3 and
                // moment 2.25. At x = 0 the loop does not run.
                var dx = x / 40.0;
                double kuvvet = 0, moment = 0;
                for (var p = 0; p < 40 && x > 1e-9; p++)
                {
                    var xp = (p + 0.5) * dx;
                    var q = netYuk(k, xp);
                    kuvvet += q * dx;
                    moment += q * dx * (x - xp);
                }

                if (tekilYukler != null)
                {
                    foreach (var (xMesafe, tekil) in tekilYukler(k))
                    {
                        // A point load counts only once the section has reached its position.
                        if (xMesafe <= x + 1e-9)
                        {
                            kuvvet += tekil;
                            moment += tekil * (x - xMesafe);
                        }
                    }
                }

                var gama = k.Gama;
                // Only positive moments enter, because m starts at 0; a station where every
                // combination gives zero or negative moment is stored as (0, 0). Shear is that
                // combination's force, floored at 0, and the name is recorded only at the root
                // station i == n.
                if (moment * gama > m)
                {
                    m = moment * gama;
                    v = Math.Max(0, kuvvet) * gama;
                    if (i == n)
                    {
                        enAd = k.Ad;
                    }
                }
            }

            diy.Add(new RcDiyagramNokta(x, v, m));
            // The overall peak and its shear come from the station with the largest moment, not
            // the largest shear.
            if (m > enM)
            {
                enM = m;
                enV = v;
            }
        }

        return (diy, enM, enV, enAd);
    }

    private static RetainingSoil SoilOn(RetainingWallAlternative wall, double derinlik)
    {
        var soils = wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils;
        if (soils.Count == 0)
        {
            return new RetainingSoil();
        }

        // Layer bounds may be stored in either order. At a shared boundary the first layer in the
        // list wins, and a depth outside every layer falls back to the last layer.
        return soils.FirstOrDefault(s => derinlik >= Math.Min(s.TopDepth, s.BottomDepth) - 1e-9 &&
            derinlik <= Math.Max(s.TopDepth, s.BottomDepth) + 1e-9) ?? soils[^1];
    }

    private static double OrtGama(RetainingWallAlternative wall, double ust, double alt, RetainingModuleSettings settings, IReadOnlyList<RetainingSoil>? profil = null, bool on = false)
    {
        var akt = profil ?? wall.RetainedSoils;
        // An empty depth range or an empty profile returns a fixed 1.8.
        if (alt <= ust + 1e-9 || akt.Count == 0)
        {
            return 1.8;
        }

        var (deMik, garnerexDer) = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
        // Front-side averaging uses the second water depth and the retained side the first;
        // without groundwater the dry weight is used throughout.
        var wt = wall.HasGroundwater ? (on ? garnerexDer : deMik) : double.MaxValue;

        double top = 0;
        const int ad = 60;
        for (var i = 0; i < ad; i++)
        {
            var z = ust + (i + 0.5) * (alt - ust) / ad;
            var s = akt.FirstOrDefault(s0 => z >= Math.Min(s0.TopDepth, s0.BottomDepth) - 1e-9 &&
                z <= Math.Max(s0.TopDepth, s0.BottomDepth) + 1e-9) ?? akt[^1];
            // Each of the 60 midpoint samples uses its layer's dry or saturated weight, floored at
            // 0.1, and the result is their plain mean. For example, one layer with water at half
            // depth gives (Gamma + GammaSat)/2.
            top += Math.Max(0.1, z < wt ? s.Gamma : s.GammaSat);
        }

        return top / ad;
    }
}
