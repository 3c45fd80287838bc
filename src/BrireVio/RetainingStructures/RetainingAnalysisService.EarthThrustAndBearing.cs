/*
 * Computes the horizontal earth-pressure resultant behind a retaining wall and the design bearing
 * resistance under its footing. EarthResultant splits the retained height into 240 thin slices and
 * picks an active, at-rest, undrained or seismic pressure for each one. It raises each slice to a
 * minimum design pressure and sums force, moment and the added minimum share. The bearing path is
 * shared by TasimaCarpanlari, which also writes report lines and a detail record, and
 * BearingResistance, which returns only the design value. Both build Nc, Nq and Nγ, take
 * correction factors from DuzeltmeKatsayilari and the Nγ unit weight from NgGamma, then divide
 * qult by γR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İstinat duvarları analizi — toprak basıncı bileşkesi ve temel taşıma gücü hesapları.
/// </summary>
public static partial class RetainingAnalysisService
{
    /// <summary>
    /// Duvar arkasındaki zeminin yatay basınç bileşkesi: (kuvvet, tabana göre moment,
    /// minimum tasarım basıncından gelen ek pay).
    /// </summary>
    private static (double Force, double MomentAtBase, double MinimumPay) EarthResultant(RetainingWallAlternative wall,
        RetainingModuleSettings settings, double kh, double kvForTheta, double verticalFactor,
        double? altSinir = null, double ekDerinlik = 0d,
        List<string>? tanimsiz = null, List<string>? catlakNotu = null)
    {
        // The integration depth is the largest of 0.1, the wall height and the footing base depth,
        // plus any positive extra depth. For example, height 4, base depth 4.6 and ekDerinlik 0.5
        // give 5.1.
        double derinlik = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall))
            + Math.Max(0d, ekDerinlik);
        // Only infinite-extent surcharges enter here, as one uniform vertical load, and negative
        // values count as zero.
        double sonsuzYuk = wall.Surcharges
            .Where(x => x.Type == RetainingLoadType.Infinite)
            .Sum(x => Math.Max(0d, x.Value));
        // Subtracting the virtual-plane rise can push the soil surface above the wall top, giving
        // a negative depth. The slice grid then starts at that negative level.
        double zeminUstu = Math.Clamp(wall.RetainedSurfaceDepth, 0d, Math.Max(0d, derinlik - 0.1))
            - RetainingGeometry.SanalDuzlemYukselmesi(wall);
        double beta = EffectiveBeta(wall);

        // These sentinels stand for "no relief slab": z >= plakaDerinligi can never hold, and the
        // blending step needs a finite donusDerinligi.
        double plakaDerinligi = double.MaxValue;
        double donusDerinligi = double.PositiveInfinity;
        // A relief slab counts only on reinforced-concrete walls that Yeterli accepts. Its depth
        // is clamped to at least 0.2 above the bottom and must lie more than 0.05 below the soil
        // surface.
        if (wall.HasReliefSlab && wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            RetainingYukAzaltma.Hukum hukum = RetainingYukAzaltma.Yeterli(wall);
            if (hukum.Sayiliyor)
            {
                double plaka = Math.Clamp(wall.ReliefSlabDepth, 0d, derinlik - 0.2);
                if (plaka > zeminUstu + 0.05)
                {
                    plakaDerinligi = plaka;
                    donusDerinligi = hukum.ZDonus;
                }
            }
        }

        // Without groundwater the water depth is MaxValue, so no slice is treated as submerged.
        double suDerinligi = wall.HasGroundwater
            ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1
            : double.MaxValue;
        // The floor keeps the θ denominator positive when kv approaches or exceeds 1.
        double kvPayda = Math.Max(1e-6, 1d - kvForTheta);
        var psiProfili = RetainingGeometry.PsiProfili(wall);
        // Slices start at the soil surface when it lies above the wall top; otherwise they start
        // at 0, and slices above the surface are skipped inside the loop.
        double baslangic = Math.Min(0d, zeminUstu);
        // For example, a depth of 5.1 with a start of 0 gives slices 0.02125 m thick.
        double adim = (derinlik - baslangic) / 240d;
        // This lower limit for altSinir is 2% of the depth, capped at 0.1 and floored at 1e-6. A
        // depth of 3 gives 0.06.
        double enAzSinir = Math.Max(1e-6, Math.Min(0.1, derinlik * 0.02));
        // An optional altSinir stops the summation higher up. Moments are taken about the sinir
        // level, so without altSinir they are base moments.
        double sinir = altSinir is { } alt
            ? Math.Clamp(alt, baslangic < 0d ? baslangic + 1e-9 : enAzSinir, derinlik)
            : derinlik;

        double kuvvet = 0d;
        double moment = 0d;
        double minimumPay = 0d;
        // When the crack-zone minimum setting is off, the whole wall is first assumed to be in the
        // crack zone. That assumption holds until some slice shows positive pressure.
        bool catlaktaMinimum = settings.MinimumBasincCatlakBolgesinde;
        bool tumuCatlakta = !catlaktaMinimum;
        // Holds the minimum pressures of slices passed while the all-crack assumption still
        // stands, so they can be applied at the end if it never breaks.
        List<(double Z, double Kalinlik, double Basinc)>? bekleyen = null;
        double catlakPayi = 0d;
        bool aktifVar = false;

        for (int i = 0; i < 240; i++)
        {
            double ust = baslangic + i * adim;
            if (ust >= derinlik - 1e-12)
                break;
            // Below sinir, slices are still visited while the all-crack test is open, because a
            // positive pressure deeper down ends it. Those slices add nothing to force or moment.
            bool sinirUstunde = ust < sinir - 1e-12;
            if (!sinirUstunde && !tumuCatlakta)
                break;
            // The last slice is cut at sinir or at the depth. With step 0.02 and sinir 1.005, a
            // slice starting at 1.00 is 0.005 thick.
            double kalinlik = sinirUstunde ? Math.Min(adim, sinir - ust) : Math.Min(adim, derinlik - ust);
            double z = ust + kalinlik * 0.5;
            // Only slices whose midpoint lies in soil are counted.
            if (z < zeminUstu)
                continue;

            RetainingSoil zemin = SoilAtDepth(wall.RetainedSoils, z);
            double theta = 0d;
            // The seismic angle is θ = atan(ratio·kh/(1−kv)) in degrees. Below water the ratio
            // uses the permeability mode: γ/γ' for permeable soil, γsat/γ' otherwise, with γ'
            // floored at 0.05. For example, γsat 2.0, γw 1.0, kh 0.2 and kv 0 give ratio 2 and θ =
            // atan(0.4) = 21.8°.
            if (kh > 1e-9)
            {
                double oran = 1d;
                if (z >= suDerinligi)
                {
                    double batik = Math.Max(0.05, zemin.GammaSat - settings.GammaWater);
                    oran = wall.DinamikGecirimlilik == RetainingDinamikGecirimlilik.Gecirimli
                        ? zemin.Gamma / batik
                        : zemin.GammaSat / batik;
                }
                theta = Math.Atan(oran * kh / kvPayda) / Deg;
            }

            double psi = RetainingGeometry.PsiAtDepth(wall, z, psiProfili);
            double ka = ActiveCoefficient(zemin.Phi, zemin.DeltaEtkin, beta, theta, psi);
            // An undefined coefficient drops the slice. Only the first such case is described in
            // tanimsiz, with its ψ, θ and δ.
            if (double.IsNaN(ka))
            {
                if (tanimsiz != null && tanimsiz.Count == 0)
                {
                    tanimsiz.Add(FormattableString.Invariant(
                        $"{MoTanimsizGerekce} (z = {z:0.00} m: ψ = {psi:0.0}°, θ = {theta:0.00}°, δ = {zemin.DeltaEtkin:0.0}°)"));
                }
                continue;
            }

            // Below a relief slab, vertical stress is measured from the slab and the infinite
            // surcharge is dropped.
            double referans = z >= plakaDerinligi ? plakaDerinligi : zeminUstu;
            double yuk = z >= plakaDerinligi ? 0d : sonsuzYuk;
            double sigmaV = (VerticalStress(wall.RetainedSoils, z, referans, suDerinligi, settings.GammaWater) + yuk)
                * verticalFactor;
            // Between the slab and the ZDonus depth, the stress blends linearly back to the stress
            // without a slab. With the slab at 2 and ZDonus at 4, z = 3 gives half of each.
            if (z >= plakaDerinligi && double.IsFinite(donusDerinligi) && donusDerinligi > plakaDerinligi + 1e-9)
            {
                double oran = Math.Clamp((z - plakaDerinligi) / (donusDerinligi - plakaDerinligi), 0d, 1d);
                double plakasiz = (VerticalStress(wall.RetainedSoils, z, zeminUstu, suDerinligi, settings.GammaWater)
                    + sonsuzYuk) * verticalFactor;
                sigmaV = (1d - oran) * sigmaV + oran * plakasiz;
            }

            double basinc;
            // At-rest mode uses the at-rest coefficient times σv. It replaces that with the
            // minimum lateral pressure for undrained layers when that setting is on. In both cases
            // it adds the seismic increment (ka − static ka)·σv, never below zero.
            if (settings.K0HesapModu)
            {
                // Without a seismic angle, ka is already the static coefficient, so it is reused.
                double kaStatik = theta > 1e-12
                    ? ActiveCoefficient(zemin.Phi, zemin.DeltaEtkin, beta, 0d, psi)
                    : ka;
                if (settings.DrenajsizKesitMinimumBasinc && DrenajsizTabaka(zemin))
                    basinc = RetainingMinimumYanal.Basinc(settings, sigmaV, z - referans)
                        + Math.Max(0d, ka - kaStatik) * sigmaV;
                else
                    basinc = (SukunetKatsayisi(zemin) + Math.Max(0d, ka - kaStatik)) * sigmaV;
            }
            else if (zemin.KisaDonemDrenajsiz && zemin.Cu > 1e-9)
            {
                // Short-term undrained pressure is σv − 2cu, which may be negative and then lies
                // in the crack zone. A seismic increment is added to the part that is not
                // negative.
                basinc = sigmaV - 2d * zemin.Cu;
                if (theta > 1e-12)
                {
                    double kaStatik = ActiveCoefficient(zemin.Phi, zemin.DeltaEtkin, beta, 0d, psi);
                    if (!double.IsNaN(kaStatik))
                        basinc = Math.Max(0d, basinc) + Math.Max(0d, ka - kaStatik) * sigmaV;
                }
            }
            else
            {
                // With cohesion, pressure is ka·σv − 2c√ka; when tension cracks are disabled,
                // cohesion is ignored. For example, ka 0.33, σv 3 and c 1 give 0.99 − 1.15 =
                // −0.16, a crack-zone slice.
                basinc = ka * sigmaV - 2d * Math.Max(0d, zemin.Cohesion) * Math.Sqrt(Math.Max(0d, ka));
                if (!settings.TensionCrackEnabled)
                    basinc = ka * sigmaV;
                if (theta > 1e-12)
                {
                    double kaStatik = ActiveCoefficient(zemin.Phi, zemin.DeltaEtkin, beta, 0d, psi);
                    if (!double.IsNaN(kaStatik))
                    {
                        // The static part follows the same cohesion rule as the full pressure. The
                        // seismic increment is then added to its non-negative value.
                        double statik = kaStatik * sigmaV - (settings.TensionCrackEnabled
                            ? 2d * Math.Max(0d, zemin.Cohesion) * Math.Sqrt(Math.Max(0d, kaStatik))
                            : 0d);
                        basinc = Math.Max(0d, statik) + Math.Max(0d, ka - kaStatik) * sigmaV;
                    }
                }
            }

            // The minimum design pressure depends on σv and on the depth below the stress
            // reference (soil surface or slab).
            double minimum = RetainingMinimumYanal.Basinc(settings, sigmaV, z - referans);
            // In fixed minimum mode, below the slab the minimum is scaled down by σv over the
            // stress without a slab, clamped to [0, 1]. This way the slab's relief also reduces
            // the minimum.
            if (settings.MinimumYanalMod == RetainingMinimumYanalMod.Sabit && z >= plakaDerinligi)
            {
                double plakasiz = (VerticalStress(wall.RetainedSoils, z, zeminUstu, suDerinligi, settings.GammaWater)
                    + sonsuzYuk) * verticalFactor;
                if (plakasiz > 1e-9)
                    minimum *= Math.Clamp(sigmaV / plakasiz, 0d, 1d);
            }

            // One positive pressure anywhere, even below sinir, ends the all-crack state for good.
            if (tumuCatlakta && basinc > 1e-12)
                tumuCatlakta = false;
            if (!sinirUstunde)
                continue;

            // While the all-crack state is open, only the minimum is stored; nothing is added yet.
            if (tumuCatlakta)
            {
                if (minimum > 1e-12)
                    (bekleyen ??= new()).Add((z, kalinlik, minimum));
                continue;
            }

            // Slices with no positive pressure add their minimum to the crack-zone share only when
            // that setting is on; the share is used just for the report note.
            if (basinc > 1e-12)
                aktifVar = true;
            else if (catlaktaMinimum && minimum > 1e-12)
                catlakPayi += minimum * kalinlik;

            double catlakSuyu = 0d;
            // Water in the tension crack adds γw·zc down to the crack depth. It counts toward
            // meeting the minimum in the comparison below.
            if (settings.TensionCrackEnabled)
            {
                double catlakDerinligi = CatlakSuyuGeometrisi(wall, settings).Item2;
                double zc = z - referans;
                if (catlakDerinligi > 1e-9 && zc > 0d && zc < catlakDerinligi)
                    catlakSuyu = settings.GammaWater * zc;
            }
            double mevcut = Math.Max(0d, basinc) + catlakSuyu;
            // Only the shortfall is added, and it is tallied in minimumPay. For example, minimum
            // 1.0, pressure 0.4 and crack water 0.2 give a shortfall of 0.4 and a slice pressure
            // of 0.8.
            if (minimum > mevcut)
            {
                double ek = minimum - mevcut;
                minimumPay += ek * kalinlik;
                basinc = Math.Max(0d, basinc) + ek;
            }
            basinc = Math.Max(0d, basinc);
            // Force is Σ p·t, and moment uses the lever arm from the slice midpoint down to sinir.
            kuvvet += basinc * kalinlik;
            moment += basinc * kalinlik * (sinir - z);
        }

        // If no slice ever showed positive pressure, every stored minimum is applied over the full
        // height and counted as minimum share.
        if (tumuCatlakta && bekleyen != null && bekleyen.Count > 0)
        {
            foreach (var (zB, kal, bas) in bekleyen)
            {
                kuvvet += bas * kal;
                moment += bas * kal * (sinir - zB);
                minimumPay += bas * kal;
            }
            // Notes are added only to an empty list, so a note already present is kept.
            if (catlakNotu != null && catlakNotu.Count == 0)
            {
                catlakNotu.Add(OrtakDil.Sec(
                    "MİNİMUM TASARIM TABANI — İSTİSNA: bütün duvar çekme çatlağı bölgesinde kalıyor (zeminin kendi aktif basıncı hiçbir derinlikte sıfırı aşmıyor); taban tabaka türünden bağımsız BÜTÜN YÜKSEKLİKTE UYGULANDI (hiçbir duvar sıfır yatay yüke göre tasarlanmaz).",
                    "MINIMUM DESIGN PRESSURE — EXCEPTION: the whole wall lies within the tension-crack zone (the soil's own active pressure never exceeds zero); the minimum pressure WAS APPLIED over the full height regardless of layer type (no wall is designed for zero lateral load)."));
            }
        }
        else if (catlaktaMinimum && catlakPayi > 1e-6 && catlakNotu != null && catlakNotu.Count == 0)
        {
            // The note gives the crack-zone share in t/m, and it differs by whether any slice had
            // active pressure.
            catlakNotu.Add(OrtakDil.Sec(
                (aktifVar
                    ? "MİNİMUM TASARIM TABANI çekme çatlağı bölgesinde de uygulandı"
                    : "MİNİMUM TASARIM TABANI — bütün duvar çekme çatlağı bölgesinde; taban bütün yükseklikte uygulandı")
                + FormattableString.Invariant(
                    $" (Ayar: \"Minimum basıncı çatlak bölgesinde de uygula\"; çatlak bölgesindeki pay {catlakPayi:0.00} t/m)."),
                (aktifVar
                    ? "MINIMUM DESIGN PRESSURE applied within the tension-crack zone as well"
                    : "MINIMUM DESIGN PRESSURE — the whole wall is in the tension-crack zone; the minimum pressure was applied over the full height")
                + FormattableString.Invariant(
                    $" (setting: \"Apply minimum pressure in the crack zone\"; share within the crack zone {catlakPayi:0.00} t/m).")));
        }

        return (kuvvet, moment, minimumPay);
    }

    /// <summary>
    /// Taşıma gücü düzeltme katsayıları: derinlik, yük eğikliği, arazi eğimi ve taban eğimi
    /// (seçili yönteme göre); şekil katsayıları şerit temel için 1'dir.
    /// </summary>
    private static Duzeltme DuzeltmeKatsayilari(RetainingModuleSettings settings, double phiDeg, double c,
        double dfPos, double b, double v, double h, double nq, double nc, double betaDeg, double etaDeg)
    {
        // Kirp clamps inclination, slope and tilt factors to [0, 1] on return; shape and depth
        // factors are not clamped.
        static double Kirp(double deger) => Math.Clamp(deger, 0d, 1d);

        double phiRad = Math.Clamp(phiDeg, 0d, 45d) * Deg;
        double tanPhi = Math.Tan(phiRad);
        double sinPhi = Math.Sin(phiRad);
        // Kp = tan²(45° + φ/2); for φ = 30° it is 3.0.
        double kp = Math.Pow(Math.Tan(Math.PI / 4 + phiRad / 2), 2);
        // Df/B is capped by the setting, and B is floored at 0.01.
        double dfB = Math.Min(settings.BearingMaxDfOverB, dfPos / Math.Max(0.01, b));
        RetainingTasimaYontemi yontem = settings.TasimaYontemi;

        // The shape factors stay 1 in every branch.
        double sc = 1d, sq = 1d, sg = 1d;
        double dc = 1d, dq = 1d, dg = 1d;
        double ic = 1d, iq = 1d, ig = 1d;

        if (settings.UseBearingDepthFactors)
        {
            // Meyerhof depth factors are dc = 1 + 0.2√Kp·Df/B, and dq = dγ = 1 + 0.1√Kp·Df/B only
            // when φ > 10°. For φ 30° and Df/B 0.5 this gives dc 1.173 and dq 1.087.
            if (yontem == RetainingTasimaYontemi.Meyerhof)
            {
                double kokKp = Math.Sqrt(kp);
                dc = 1d + 0.2 * kokKp * dfB;
                if (phiDeg > 10d)
                {
                    dq = 1d + 0.1 * kokKp * dfB;
                    dg = dq;
                }
            }
            else
            {
                // Above Df/B = 1 the ratio is replaced by its arctangent in radians; for example,
                // 2 becomes 1.107.
                double k = dfB <= 1d ? dfB : Math.Atan(dfB);
                dc = 1d + 0.4 * k;
                if (phiDeg > 1e-9)
                    dq = 1d + 2d * tanPhi * Math.Pow(1d - sinPhi, 2d) * k;
                dg = 1d;
            }
        }

        double yatay = Math.Abs(h);
        // V is floored so the load angle stays defined when V is zero.
        double dusey = Math.Max(1e-6, Math.Abs(v));
        if (yontem == RetainingTasimaYontemi.Meyerhof)
        {
            // The Meyerhof load angle α = atan(H/V) in degrees gives ic = iq = (1 − α/90)² and iγ
            // = (1 − α/φ)², which is zero once α ≥ φ. For H 2 and V 10, α = 11.3°, iq = 0.765, and
            // with φ 30° iγ = 0.388.
            double aci = Math.Atan2(yatay, dusey) / Deg;
            iq = Math.Pow(Math.Max(0d, 1d - aci / 90d), 2d);
            ic = iq;
            ig = phiDeg <= 0d ? 1d : Math.Pow(Math.Max(0d, 1d - aci / Math.Max(1e-6, phiDeg)), 2d);
        }
        else if (phiDeg <= 1e-9)
        {
            // When φ ≈ 0, ic depends on H/(B·ca) clipped to 1 and falls from 1 to 0.5. A ratio of
            // 0.75 gives ic = 1 − (0.5 − 0.25) = 0.75.
            double adezyon = Math.Max(0d, c) * Math.Clamp(settings.AdezyonOrani, 0d, 1d);
            double oran = adezyon <= 0d ? 0d : Math.Clamp(yatay / Math.Max(1e-9, b * adezyon), 0d, 1d);
            ic = 1d - (0.5 - 0.5 * Math.Sqrt(Math.Max(0d, 1d - oran)));
            iq = 1d;
            ig = 1d;
        }
        else
        {
            double adezyon = Math.Max(0d, c) * Math.Clamp(settings.AdezyonOrani, 0d, 1d);
            // The denominator V + B·ca/tanφ lets adhesion raise the allowed horizontal load.
            double payda = Math.Max(1e-9, dusey + b * adezyon / tanPhi);
            if (yontem == RetainingTasimaYontemi.Hansen)
            {
                // Hansen exponents come from settings and are floored at 1.
                iq = Math.Pow(Math.Max(0d, 1d - 0.5 * yatay / payda), Math.Max(1d, settings.HansenAlfaQ));
                ig = Math.Pow(Math.Max(0d, 1d - 0.7 * yatay / payda), Math.Max(1d, settings.HansenAlfaGama));
            }
            else
            {
                double taban = Math.Max(0d, 1d - yatay / payda);
                iq = Math.Pow(taban, 2d);
                ig = Math.Pow(taban, 3d);
            }
            // ic is derived from iq as iq − (1 − iq)/(Nq − 1).
            ic = Math.Max(0d, iq - (1d - iq) / Math.Max(1e-9, nq - 1d));
        }

        double gc = 1d, gq = 1d, gg = 1d;
        double bc = 1d, bq = 1d, bg = 1d;
        if (settings.TasimaEgimFaktorleri)
        {
            // Ground slope and base tilt are clamped to 0–45°.
            double betaRad = Math.Clamp(betaDeg, 0d, 45d) * Deg;
            double etaRad = Math.Clamp(etaDeg, 0d, 45d) * Deg;
            bool hansen = yontem == RetainingTasimaYontemi.Hansen;
            if (betaRad > 1e-9)
            {
                if (hansen)
                {
                    gq = gg = Math.Pow(Math.Max(0d, 1d - 0.5 * Math.Tan(betaRad)), 5d);
                    gc = 1d - betaDeg / 147d;
                }
                else
                {
                    // For β = 10°, gq = gγ = (1 − 0.1763)² = 0.678.
                    gq = gg = Math.Pow(Math.Max(0d, 1d - Math.Tan(betaRad)), 2d);
                    // For φ ≈ 0 the slope angle enters in radians. Example: 10° gives gc ≈ 1 −
                    // 2·0.1745/5.14 = 0.932.
                    gc = phiRad < 1e-6
                        ? 1d - 2d * betaRad / 5.14
                        : gq - (1d - gq) / Math.Max(1e-6, nc * tanPhi);
                }
            }
            if (etaRad > 1e-9)
            {
                if (hansen)
                {
                    // Hansen tilt uses exponentials of η·tanφ. The other methods use (1 − η·tanφ)²
                    // and a bc based on 5.14 when φ ≈ 0.
                    bq = Math.Exp(-2d * etaRad * tanPhi);
                    bg = Math.Exp(-2.7 * etaRad * tanPhi);
                    bc = 1d - etaDeg / 147d;
                }
                else
                {
                    bq = bg = Math.Pow(Math.Max(0d, 1d - etaRad * tanPhi), 2d);
                    bc = phiRad < 1e-6
                        ? 1d - 2d * etaRad / 5.14
                        : 1d - 2d * etaRad / (5.14 * tanPhi);
                }
            }
        }

        return new Duzeltme(sc, sq, sg, dc, dq, dg,
            Kirp(ic), Kirp(iq), Kirp(ig),
            Kirp(gc), Kirp(gq), Kirp(gg),
            Kirp(bc), Kirp(bq), Kirp(bg));
    }

    /// <summary>Nγ taşıma gücü katsayısı — ayara göre TBDY bağıntısı ya da seçili yöntemin bağıntısı.</summary>
    internal static double NgammaDegeri(RetainingModuleSettings settings, double nq, double phiRad)
    {
        // Unless the per-method option is on, Nγ = 2(Nq−1)tanφ. At φ 30° (Nq 18.40) this gives
        // 20.09; the other options give 15.07 for Hansen and 22.40 for the default.
        double tanPhi = Math.Tan(phiRad);
        if (!settings.NgammaYontemeGore)
            return 2d * (nq - 1d) * tanPhi;
        return settings.TasimaYontemi switch
        {
            RetainingTasimaYontemi.Meyerhof => (nq - 1d) * Math.Tan(1.4 * phiRad),
            RetainingTasimaYontemi.Hansen => 1.5 * (nq - 1d) * tanPhi,
            _ => 2d * (nq + 1d) * tanPhi,
        };
    }

    /// <summary>Raporda gösterilen Nγ bağıntısının metni.</summary>
    internal static string NgammaBagintisi(RetainingModuleSettings settings)
    {
        // Each branch must match its formula in NgammaDegeri, or the report text will disagree
        // with the value.
        if (!settings.NgammaYontemeGore)
            return "Nγ = 2(Nq−1)tanφ (TBDY 2018 Denk. 16.8b)";
        return settings.TasimaYontemi switch
        {
            RetainingTasimaYontemi.Meyerhof => "Nγ = (Nq−1)tan(1,4φ) (Meyerhof)",
            RetainingTasimaYontemi.Hansen => "Nγ = 1,5(Nq−1)tanφ (Hansen)",
            _ => "Nγ = 2(Nq+1)tanφ (Vesić)",
        };
    }

    /// <summary>
    /// This internal entry point passes every argument straight to BearingResistance.
    /// </summary>
    internal static double TasimaDirenci(RetainingSoil soil, double df, double b, double v, double h,
        RetainingModuleSettings settings, double suUstuKolonu,
        double? qOzel = null, double betaZeminDeg = 0d, double etaTabanDeg = 0d,
        double? suTabanAlti = null) =>
        BearingResistance(soil, df, b, v, h, settings, suUstuKolonu, qOzel,
            betaZeminDeg, etaTabanDeg, suTabanAlti);

    /// <summary>
    /// Nγ teriminde kullanılacak birim hacim ağırlık: taban altındaki su derinliğine göre
    /// γ' + (γn − γ') · z/B ile doğal ve batık değer arasında enterpolasyon.
    /// </summary>
    internal static double NgGamma(RetainingModuleSettings settings,
        double gammaN, double gammaBatik, double b, double suUstuKolonu,
        double? suTabanAlti)
    {
        // Water above the base gives the submerged weight. With the setting off or no depth below
        // the base, the natural weight is used. Otherwise it blends linearly up to z = B: γn 1.8,
        // γ' 0.9, B 2 and z 1 give 1.35.
        if (suUstuKolonu > 1e-9)
            return gammaBatik;
        if (!settings.BearingWaterDepthEffect || suTabanAlti is not { } z)
            return gammaN;
        if (z <= 0d)
            return gammaBatik;
        if (z >= b)
            return gammaN;
        return gammaBatik + (gammaN - gammaBatik) * z / Math.Max(1e-9, b);
    }

    /// <summary>φ≈0 ve cu tanımlıysa drenajsız kayma direnci, aksi halde kohezyon.</summary>
    internal static double TasimaKohezyonu(RetainingSoil t) =>
        Math.Clamp(t.Phi, 0d, 45d) <= 1e-6 && t.Cu > 1e-9
            ? t.Cu
            : Math.Max(0d, t.Cohesion);

    /// <summary>
    /// This check must stay identical to the one in TasimaKohezyonu; the report uses it to label
    /// the cohesion as cu or c.
    /// </summary>
    internal static bool TasimaCuKullanildi(RetainingSoil t) =>
        Math.Clamp(t.Phi, 0d, 45d) <= 1e-6 && t.Cu > 1e-9;

    /// <summary>
    /// Taşıma gücü bağıntısının (TBDY 2018 Denk. 16.8a) katsayı ve terim dökümü; rapor
    /// satırlarını yazar ve ayrıntı kaydını döndürür.
    /// </summary>
    private static RetainingTasimaAyrinti TasimaCarpanlari(System.Text.StringBuilder b,
        RetainingSoil soil, double df, double bEf, double v, double h,
        RetainingModuleSettings settings, double suUstuKolonu,
        double betaDeg, double etaDeg, double? suTabanAlti = null,
        double etaIsaretliDeg = 0d, bool etaElverisli = true, string? etaYontemDisiNedeni = null,
        double tabanN = 0d, double tabanT = 0d)
    {
        double phi = Math.Clamp(soil.Phi, 0d, 45d);
        double phiRad = phi * Deg;
        double c = TasimaKohezyonu(soil);
        double gammaN = Math.Max(0.1, soil.Gamma);
        double gammaBatik = Math.Max(0.05, soil.GammaSat - settings.GammaWater);
        double dfPos = Math.Max(0.0, df);
        double suUstu = Math.Clamp(suUstuKolonu, 0d, dfPos);
        // The part of the overburden column below water uses the submerged weight. Df 1.5 with 0.5
        // of water, γn 1.8 and γ' 0.9 gives q = 2.25.
        double q = gammaN * (dfPos - suUstu) + gammaBatik * suUstu;
        double ngUygulanacak = NgGamma(settings, gammaN, gammaBatik, bEf, suUstuKolonu, suTabanAlti);

        double nq;
        double nc;
        double ng;
        // For φ ≈ 0, Nc is 5.14, Nq is 1 and Nγ is 0, so only the cohesion and overburden terms
        // remain.
        if (phiRad < 1e-6)
        {
            nq = 1d;
            nc = 5.14;
            ng = 0d;
        }
        else
        {
            // At φ 30°, Nq = e^(π·0.577)·3 = 18.40 and Nc = 17.40/0.577 = 30.14.
            nq = Math.Exp(Math.PI * Math.Tan(phiRad)) * Math.Pow(Math.Tan(Math.PI / 4 + phiRad / 2), 2);
            nc = (nq - 1) / Math.Tan(phiRad);
            ng = NgammaDegeri(settings, nq, phiRad);
        }
        Duzeltme k = DuzeltmeKatsayilari(settings, phi, c, dfPos, bEf, v, h, nq, nc, betaDeg, etaDeg);
        double dc = k.Dc, dq = k.Dq, dg = k.Dg;
        double icK = k.Ic, iq = k.Iq, ig = k.Ig;
        double gcK = k.Gc, gq = k.Gq, gg = k.Gg;
        double bcK = k.Bc, bq = k.Bq, bg = k.Bg;
        double sc = k.Sc, sq = k.Sq, sg = k.Sg;

        // Each term is its base product times its full chain of shape, depth, inclination, slope
        // and tilt factors.
        double termKohezyon = c * nc * sc * dc * icK * gcK * bcK;
        double termDerinlik = q * nq * sq * dq * iq * gq * bq;
        double termGenislik = 0.5 * ngUygulanacak * bEf * ng * sg * dg * ig * gg * bg;

        double yukEimliDeg = Math.Atan2(
            Math.Abs(h),
            Math.Max(1e-9, Math.Abs(v))) / Deg;
        b.AppendLine(
            $"  16.8a AÇILIMI   φ={phi:0.#}°  " +
            $"{(TasimaCuKullanildi(soil) ? "cu" : "c")}="
            + $"{c:0.##}  q={q:0.###} t/m²  B'={bEf:0.###} m  "
            + $"θ=atan(H/V)={yukEimliDeg:0.0}°");
        b.AppendLine($"    N katsayıları : Nc={nc:0.00}  Nq={nq:0.00}  Nγ={ng:0.00}");
        b.AppendLine($"    şekil     s   : sc={sc:0.000}  sq={sq:0.000}  sγ={sg:0.000}");
        b.AppendLine($"    derinlik  d   : dc={dc:0.000}  dq={dq:0.000}  dγ={dg:0.000}");
        // A zero or small iγ is flagged, since it removes most of the width term.
        b.AppendLine($"    eğiklik   i   : ic={icK:0.000}  iq={iq:0.000}  iγ={ig:0.000}" +
            (ig <= 1e-9 && phi > 0
                ? $"   << iγ=0 çünkü θ={yukEimliDeg:0.0}° ≥ φ={phi:0.#}° (Meyerhof)"
                : ig < 0.3 ? "   << Nγ terimini büyük ölçüde SİLEN çarpan budur" : string.Empty));
        b.AppendLine($"    arazi eğ. g   : gc={gcK:0.000}  gq={gq:0.000}  gγ={gg:0.000}");
        b.AppendLine($"    taban eğ. b   : bc={bcK:0.000}  bq={bq:0.000}  bγ={bg:0.000}");
        b.AppendLine($"    TERİMLER      : c·Nc…={termKohezyon:0.00}   q·Nq…={termDerinlik:0.00}   " +
            $"0,5γB'Nγ…={termGenislik:0.00}   Σ=qult={(termKohezyon + termDerinlik + termGenislik):0.00}   " +
            $"γR={settings.GammaRBearing:0.00}   " +
            $"qt={(termKohezyon + termDerinlik + termGenislik) / Math.Max(0.1, settings.GammaRBearing):0.00}");
        // The uncorrected sum shows how much the factors reduced qult.
        b.AppendLine("    (düzeltmesiz Σ = " +
            $"{c * nc + q * nq + 0.5 * ngUygulanacak * bEf * ng:0.00} t/m² — " +
            "aradaki farkın tamamı yukarıdaki çarpanlardandır)");

        double qUlt = termKohezyon + termDerinlik + termGenislik;
        double gammaRT = Math.Max(0.1, settings.GammaRBearing);
        string etkComutPhanza = ig <= 1e-9 && phi > 0
            ? FormattableString.Invariant($"iγ = 0: θ = {yukEimliDeg:0.0}° ≥ φ = {phi:0.#}° ") +
                "(Meyerhof) — Nγ terimi TAMAMEN silinir."
            : ig < 0.3 ? FormattableString.Invariant($"iγ = {ig:0.000}: Nγ terimini büyük ölçüde ") +
                "silen çarpan budur (θ = " + FormattableString.Invariant($"{yukEimliDeg:0.0}°).")
            : OrtakDil.Sec("Düzeltme çarpanları qult'u belirgin biçimde küçültmüyor.",
                "The correction factors do not reduce qult significantly.");
        // The base-tilt explanation is added only for a nonzero signed η, with a user-acceptance
        // note when the method's limits are exceeded.
        if (System.Math.Abs(etaIsaretliDeg) > 1e-6)
        {
            etkComutPhanza += OrtakDil.Metin(FormattableString.Invariant(
                $" Taban eğimi η = {etaIsaretliDeg:+0.0;-0.0}° ({(etaElverisli ? "elverişli" : "ELVERİŞSİZ")} yön; ") +
                "eğim × net yatay yük işaretinden): " + FormattableString.Invariant(
                $"yükler taban eksenine ayrıldı, N = {tabanN:0.00} t/m, T = {Math.Max(0d, tabanT):0.00} t/m; ") +
                FormattableString.Invariant(
                $"b katsayıları |η| ile (bc={bcK:0.000} bq={bq:0.000} bγ={bg:0.000}), ") +
                FormattableString.Invariant($"i katsayıları T/N ile (ic={icK:0.000} iq={iq:0.000} iγ={ig:0.000})."));
            if (!string.IsNullOrEmpty(etaYontemDisiNedeni))
            {
                etkComutPhanza += OrtakDil.Metin(
                    " Yöntem geçerlilik sınırı dışında (" + etaYontemDisiNedeni + ") — sonuç yaklaşıktır. " +
                    "KULLANICI KABULÜ: bu taban eğimi ve sonuç kullanıcının sorumluluğunda kabul edilmiştir.");
            }
        }

        // The record's design value is qult/γR with no 0.01 floor, while BearingResistance floors
        // its result.
        return new RetainingTasimaAyrinti(
            settings.TasimaYontemi.ToString(), phi, c, q, bEf, yukEimliDeg, ngUygulanacak,
            nc, nq, ng, sc, sq, sg, dc, dq, dg, icK, iq, ig, gcK, gq, gg, bcK, bq, bg,
            termKohezyon, termDerinlik, termGenislik, c * nc + q * nq + 0.5 * ngUygulanacak * bEf * ng,
            qUlt, gammaRT, qUlt / gammaRT, etkComutPhanza,
            etaIsaretliDeg,
            etaElverisli,
            tabanN,
            Math.Max(0.0, tabanT),
            !string.IsNullOrEmpty(etaYontemDisiNedeni));
    }

    /// <summary>
    /// Ana taşıma gücü fonksiyonu — düzeltilmiş qult değerini γR ile bölerek tasarım
    /// taşıma direncini döndürür; φ≈0 ise drenajsız cu kullanılır.
    /// </summary>
    private static double BearingResistance(RetainingSoil soil, double df,
        double b, double v, double h, RetainingModuleSettings settings,
        double suUstuKolonu, double? qOzel = null,
        double betaZeminDeg = 0d, double etaTabanDeg = 0d,
        double? suTabanAlti = null)
    {
        double phiRad = Math.Clamp(soil.Phi, 0d, 45d) * Deg;
        double gammaN = Math.Max(0.1, soil.Gamma);
        double gammaBatik = Math.Max(0.05, soil.GammaSat - settings.GammaWater);
        double c = TasimaKohezyonu(soil);
        double dfPos = Math.Max(0, df);
        double suUstu = Math.Clamp(suUstuKolonu, 0, dfPos);
        // qOzel, when given, replaces the overburden computed from depth and water.
        double q = qOzel ?? (gammaN * (dfPos - suUstu) + gammaBatik * suUstu);
        double ngUygulanacak = NgGamma(settings, gammaN, gammaBatik, b, suUstuKolonu, suTabanAlti);

        double nq, nc, ng;
        if (phiRad < 1e-6)
        {
            nq = 1; nc = 5.14; ng = 0;
        }
        else
        {
            nq = Math.Exp(Math.PI * Math.Tan(phiRad)) *
                 Math.Pow(Math.Tan(Math.PI / 4 + phiRad / 2), 2);
            nc = (nq - 1) / Math.Tan(phiRad);
            ng = NgammaDegeri(settings, nq, phiRad);
        }

        Duzeltme k = DuzeltmeKatsayilari(settings, soil.Phi, c, dfPos, b, v, h, nq, nc, betaZeminDeg, etaTabanDeg);
        double dc = k.Dc, dq = k.Dq, dg = k.Dg;
        double icK = k.Ic, iq = k.Iq, ig = k.Ig;
        double gcK = k.Gc, gq = k.Gq, gg = k.Gg;
        double bcK = k.Bc, bq = k.Bq, bg = k.Bg;
        double sc = k.Sc, sq = k.Sq, sg = k.Sg;

        double termKohezyon = c * nc * sc * dc * icK * gcK * bcK;
        double termDerinlik = q * nq * sq * dq * iq * gq * bq;
        double termGenislik = 0.5 * ngUygulanacak * b * ng * sg * dg * ig * gg * bg;

        double qult = termKohezyon + termDerinlik + termGenislik;

        double gammaR = Math.Max(0.1, settings.GammaRBearing);
        // γR is floored at 0.1 and the design resistance at 0.01.
        return Math.Max(0.01, qult / gammaR);
    }

    /// <summary>Donatılı zemin duvarında sürşarj mesafesi arka sınırdan ölçülen etkin değere çevrilir.</summary>
    private static RetainingSurcharge EtkinYuk(RetainingWallAlternative wall, RetainingSurcharge load)
    {
        // Other wall types get the same instance back. Reinforced-soil walls get a clone whose
        // distance is measured from the back boundary, leaving the original surcharge unchanged.
        if (wall.WallType != RetainingWallType.ReinforcedSoil)
            return load;
        RetainingSurcharge etkin = load.Clone();
        etkin.Distance = RetainingGeometry.SurchargeBackDistance(wall, load);
        return etkin;
    }
}
