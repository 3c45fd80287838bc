/*
 * Estimates Newmark sliding-block displacement for a retaining wall and checks it against the
 * allowed value for the wall's r. Hesapla bisects for the critical seismic coefficient kc with
 * KritikKh, which reruns the full wall analysis on clones. It turns kc/kmax into displacements
 * with the two regressions and compares the larger one with IzinVerilenMm. Each result is stored
 * in a shared locked cache keyed by the input stamp, and OnbellektenAl reads it back without
 * recomputing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Newmark kayan blok ötelenmesi: kritik ivme katsayısı kc, depremli kayma oranını 1,00 yapan kh
/// değeridir (ikiye bölme ile); kmax = 0,4·SDS. Ötelenme Ambraseys–Menu (1988) ve Jibson (2007)
/// bağıntılarıyla, büyüğü tasarım değeri; izin TBDY Tablo 16.7'den (r = 1 → 0, r = 1,5 ve r = 2 için
/// ayarlardaki katsayı·SDS mm).
/// </summary>
public static class RetainingNewmark
{
    /// <summary>
    /// Shared by all callers, so every read and write takes a lock on the dictionary itself.
    /// Hesapla is the only writer, and it also stores no-earthquake results.
    /// </summary>
    private static readonly Dictionary<string, RetainingNewmarkSonucu> _onbellek = new(StringComparer.Ordinal);

    /// <summary>
    /// The "|k"/"|t" suffix keeps characteristic runs and quick runs of the same input in separate
    /// cache entries.
    /// </summary>
    private static string Anahtar(RetainingWallAlternative wall, RetainingModuleSettings settings, bool karakteristik)
        => DayanmaGirdiDamgasi.Hesapla(wall, settings) + (karakteristik ? "|k" : "|t");

    /// <summary>Aynı girdiyle hesaplanmış sonuç önbellekteyse onu, yoksa null döndürür.</summary>
    public static RetainingNewmarkSonucu? OnbellektenAl(RetainingWallAlternative wall, RetainingModuleSettings settings, bool karakteristik)
    {
        string k = Anahtar(wall, settings, karakteristik);
        lock (_onbellek) return _onbellek.TryGetValue(k, out var s) ? s : null;
    }

    /// <summary>
    /// Returns 0 once kc reaches kmax, and floors the ratio at 1e-4 so the log term stays finite.
    /// Example: oran = 0.5 gives 10·10^(0.9 − 0.7616 + 0.3281) ≈ 29.3.
    /// </summary>
    public static double AmbraseysMm(double oran) => oran >= 1 ? 0 : 10.0 * Math.Pow(10, 0.9 + 2.53 * Math.Log10(1 - oran) - 1.09 * Math.Log10(Math.Max(1e-4, oran)));

    /// <summary>
    /// Same form as AmbraseysMm but with other coefficients. For oran = 0.5 it gives 10·10^(0.215 −
    /// 0.7047 + 0.4329) ≈ 8.8, so in that case Ambraseys governs.
    /// </summary>
    public static double JibsonMm(double oran) => oran >= 1 ? 0 : 10.0 * Math.Pow(10, 0.215 + 2.341 * Math.Log10(1 - oran) - 1.438 * Math.Log10(Math.Max(1e-4, oran)));

    /// <summary>TBDY Tablo 16.7: r katsayısına karşılık izin verilen ötelenme (mm).</summary>
    public static double IzinVerilenMm(double r, double sds, RetainingModuleSettings settings)
        => r <= 1.0 + 1e-9 ? 0 : (r <= 1.5 + 1e-9 ? settings.Tablo167_R15 * Math.Max(0, sds) : settings.Tablo167_R20 * Math.Max(0, sds));

    /// <summary>
    /// Depremli kayma oranını 1 yapan kh; statikte bile kayma sağlanmıyorsa 0, kh = 1'de hâlâ
    /// sağlanıyorsa 1.
    /// </summary>
    private static double KritikKh(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Floors r at 0.1 so the back-computed Sds can't collapse to zero for a zero or negative
        // r.
        double r = Math.Max(0.1, wall.R);
        double Oran(double kh)
        {
            // Works on a deep clone, so the caller's wall is never modified by the trial Sds
            // values.
            var k = wall.DeepClone();
            // The trial kh enters only through Sds = kh·r/0.4. For example, kh = 0.2 with r = 1.5
            // sets Sds = 0.75.
            k.Sds = kh * r / 0.4;
            var sonuc = RetainingAnalysisService.AnalyzeAll(k, settings, false);
            // The first result is skipped as the static case, and the lowest sliding ratio of the
            // rest governs. If only one case exists, that case is used.
            var sismik = sonuc.Skip(1).ToList();
            return (sismik.Count > 0 ? sismik : sonuc).Min(x => x.SlidingRatio);
        }
        double alt = 0, ust = 1.0;
        // A ratio below 1 at almost no shaking means the wall already slides statically, so kc =
        // 0.
        if (Oran(1e-4) < 1.0) return 0;
        if (Oran(ust) >= 1.0) return ust;
        // Bisection stops after at most 30 halvings or once the bracket is narrower than 1e-4. It
        // keeps alt on the passing side.
        for (int i = 0; i < 30 && ust - alt > 1e-4; i++)
        {
            double orta = 0.5 * (alt + ust);
            if (Oran(orta) >= 1.0) alt = orta; else ust = orta;
        }
        // Returns the lower bound, the largest kh actually verified to keep the ratio at or above
        // 1.
        return alt;
    }

    /// <summary>
    /// Builds the full result and caches it. karakteristik true costs a second bisection; false
    /// reuses the design kc as the characteristic one and adds a note saying so.
    /// </summary>
    public static RetainingNewmarkSonucu Hesapla(RetainingWallAlternative wall, RetainingModuleSettings settings, bool karakteristik)
    {
        var notlar = new List<string>();
        double sds = Math.Max(0, wall.Sds);
        double kmax = 0.4 * sds;
        double khTasarim = RetainingAnalysisService.Seismic(wall.Sds, wall.R).Kh;
        // TBDY 16.12.2.2: a saturated layer expecting high pore pressure caps r at 1.0.
        bool doygunRiskli = wall.HasGroundwater && wall.RetainedSoils.Concat(wall.Soils).Any(s => s.YuksekBoslukSuyu);
        // Without such a layer there is no cap, so rAykiri can only become true when the
        // saturated-layer condition holds.
        double rEnBuyuk = doygunRiskli ? 1.0 : double.PositiveInfinity;
        bool rAykiri = wall.R > rEnBuyuk + 1e-9;
        double izin = IzinVerilenMm(wall.R, sds, settings);
        RetainingNewmarkSonucu sonuc;
        // With no spectral acceleration or a degenerate wall polygon, no bisection is run, and an
        // unsuccessful zero result is still cached.
        if (kmax <= 1e-9 || wall.WallPolygon.Count < 3)
        {
            sonuc = new RetainingNewmarkSonucu(false, OrtakDil.Sec("SDS = 0 — deprem yok, ötelenme hesaplanmadı.", "SDS = 0 — no earthquake, no displacement computed."),
                0, kmax, khTasarim, 0, 0, 0, 0, izin, 0, 0, 0, rEnBuyuk, rAykiri, notlar);
        }
        else
        {
            double kc = KritikKh(wall, settings);
            double kcK = kc;
            if (karakteristik)
            {
                // Clones settings so that setting both sliding resistance factors to 1 doesn't
                // leak into the caller's settings.
                var ayarK = settings.Clone();
                ayarK.GammaRSliding = 1.0;
                ayarK.GammaRSlidingStatic = 1.0;
                kcK = KritikKh(wall, ayarK);
            }
            else notlar.Add(OrtakDil.Sec("Karakteristik kc (γR = 1) hızlı hesapta tasarım değeriyle aynı alındı.", "Characteristic kc (γR = 1) taken equal to the design value in the quick run."));
            // Example: SDS = 1.0 gives kmax = 0.4. With kc = 0.2, oran = 0.5, so amb ≈ 29.3, jib ≈
            // 8.8 and the design value is about 29.3.
            double oran = kc / kmax;
            double amb = AmbraseysMm(oran), jib = JibsonMm(oran);
            double tasarim = Math.Max(amb, jib);
            double oranK = kcK / kmax;
            double karakt = Math.Max(AmbraseysMm(oranK), JibsonMm(oranK));
            // When r ≤ 1 the allowance is 0, so any nonzero displacement reports 999 as a
            // utilization marker instead of dividing by zero.
            double kullanim = izin > 1e-9 ? tasarim / izin : (tasarim > 1e-6 ? 999.0 : 0.0);
            if (kc <= 1e-9) notlar.Add(OrtakDil.Sec("Duvar deprem olmadan da kayıyor: kc = 0.", "The wall slides even without an earthquake: kc = 0."));
            sonuc = new RetainingNewmarkSonucu(kc > 1e-9, kc > 1e-9 ? OrtakDil.Sec("Hesaplandı.", "Computed.") : OrtakDil.Sec("Kritik ivme sıfır — statik kayma sağlanmıyor.", "Critical acceleration is zero — static sliding fails."),
                kc, kmax, khTasarim, oran, amb, jib, tasarim, izin, kullanim, kcK, karakt, rEnBuyuk, rAykiri, notlar);
        }
        lock (_onbellek) _onbellek[Anahtar(wall, settings, karakteristik)] = sonuc;
        return sonuc;
    }
}
