/*
 * Builds depth profiles and section resultants of lateral pressure on a retaining wall, along with
 * the soil-layer, coefficient and wedge helpers they rely on. The three profile methods cut the
 * depth range from ProfilUstKotu down to the deeper of wall height and foundation base into 60
 * equal slices. At each slice bottom they call functions that return resultants accumulated down
 * to that depth, and they turn consecutive differences into average line loads per unit depth.
 * KesitItkisi instead adds every component (earth, dynamic increment, static, crack and dynamic
 * water, surcharges, stem inertia) into one force and moment at a chosen depth z. Layer lookups go
 * through SoilAtDepth or TabanZemini, and KarmaKamaOrani runs the same trial-wedge search twice to
 * compare a mixed backfill/native wedge with an all-backfill one.
 */
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Linq;
using static BrireVio.RetainingStructures.RetainingGeometry;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingAnalysisService
    {
        /// <summary>
        /// Returns exactly 60 points with no point at the profile top. Each point's loads are the
        /// average pressure over the slice ending at that depth, taken against a previous resultant
        /// of zero for the first slice.
        /// </summary>
        public static List<(double Depth, double EarthLineLoad, double WaterLineLoad)> BasincProfili(RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var seismic = Seismic(wall.Sds, wall.R);
            // The retained height is the larger of wall height (at least 0.1) and foundation base
            // depth; the same expression recurs throughout the file.
            var height = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            var top = ProfilUstKotu(wall);
            var points = new List<(double Depth, double EarthLineLoad, double WaterLineLoad)>();
            var prevEarth = 0d; var prevDynamic = 0d;
            // ProfilUstKotu never returns a positive value, so the span is positive: with height 4
            // and top −0.6, step = 4.6/60 ≈ 0.077.
            var step = (height - top) / 60d;
            // The 0.05 floor keeps the vertical multiplier positive even if Kv reaches 0.95 or
            // more.
            var kvSoil = Math.Max(0.05, 1d - seismic.Kv);
            for (var i = 1; i <= 60; i++)
            {
                var z = top + step * i;
                var earth = EarthResultant(wall, settings, 0, 0, 1, z).Force;
                // The dynamic column is the static resultant plus the seismic increment, so it
                // plots total seismic thrust rather than the increment alone.
                var dynamic = earth + DinamikEkUniform(wall, settings, seismic.Kh, seismic.Kv, kvSoil, z).Load;
                // Divided difference of cumulative resultants: 2.0 at the previous depth and 2.3
                // at z with step 0.1 gives a line load of 3.0.
                points.Add((z, (earth - prevEarth) / step, (dynamic - prevDynamic) / step));
                prevEarth = earth; prevDynamic = dynamic;
            }

            return points;
        }

        /// <summary>
        /// Temel tabanına kadar inen profilin her dilimindeki basıncı toprak, su, sürşarj, dinamik ve düşey bileşenlerine ayırır.
        /// </summary>
        public static List<(double Z, double Zemin, double Su, double Bulunabilirlik, double Din, double PrDin)> BasincProfiliAyrintili(RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var seismic = Seismic(wall.Sds, wall.R);
            var height = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            // Without groundwater the water depth is double.MaxValue, so z − waterDepth stays
            // negative and the water column stays zero.
            var waterDepth = wall.HasGroundwater ? SuDerinlikleriDuvarUstunden(wall).WaterDepth : double.MaxValue;
            var kvSoil = Math.Max(0.05, 1d - seismic.Kv);
            // The shift is computed once and passed for every surcharge here, whereas KesitItkisi
            // passes 0 for the same argument.
            double surchargeShift = SursarjSanalDuzlemKaydirmasi(wall);
            var top = ProfilUstKotu(wall);
            // A zero point at the top is seeded so the plotted profile starts at the retained
            // surface, unlike BasincProfili.
            var points = new List<(double Z, double Zemin, double Su, double Bulunabilirlik, double Din, double PrDin)>
            {
                (top, 0, 0, 0, 0, 0)
            };
            var prevEarth = 0d;
            var prevWater = 0d;
            var prevDynamic = 0d;
            var prevSurcharge = 0d;
            var prevVertical = 0d;
            for (var i = 1; i <= 60; i++)
            {
                var step = (height - top) / 60d;
                var z = top + step * i;
                // Both calls use identical arguments. Force is differenced for the earth column
                // and MinimumPay for the vertical column.
                var earth = EarthResultant(wall, settings, 0, 0, 1, z).Force; var earthVertical = EarthResultant(wall, settings, 0, 0, 1, z).MinimumPay;
                var dynamicEarth = DinamikEkUniform(wall, settings, seismic.Kh, seismic.Kv, kvSoil, z).Load;
                var waterDepth1 = Math.Max(0d, z - waterDepth);
                // Hydrostatic triangle resultant: 2 m of water below the water depth with γw = 10
                // gives 0.5·10·2·2 = 20.
                var water = 0.5 * settings.GammaWater * waterDepth1 * waterDepth1;
                // Only non-Infinite surcharges are summed into this column, each evaluated at z
                // over the full retained height.
                var surcharge = wall.Surcharges.Where(item => item.Type != RetainingLoadType.Infinite)
                    .Sum(item => SurchargeHorizontalResultant(EtkinYuk(wall, item), height,
                        RetainingGeometry.SursarjYukDerinligi(wall, item),
                        z, surchargeShift, SursarjKaSiniri(wall)).Force);
                // This is the slice's line load from the minimum design pressure share, and it is
                // subtracted from the earth line load when the point is added.
                var vertical = (earthVertical - prevVertical) / step;
                // The fourth column carries the surcharge line load.
                points.Add((z, (earth - prevEarth) / step - vertical, (water - prevWater) / step, (surcharge - prevSurcharge) / step, (dynamicEarth - prevDynamic) / step, vertical));
                prevEarth = earth; prevWater = water; prevSurcharge = surcharge; prevDynamic = dynamicEarth; prevVertical = earthVertical;
            }

            return points;
        }

        /// <summary>
        /// The retained surface depth is clamped into [0, height − 0.1] and lowered by
        /// SanalDuzlemYukselmesi, then capped at 0. Depth 1.0 with a rise of 0.3 gives 0.7 and
        /// returns 0; a rise of 1.5 gives −0.5.
        /// </summary>
        public static double ProfilUstKotu(RetainingWallAlternative wall)
        {
            var height = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            var displayedTop = Math.Clamp(wall.RetainedSurfaceDepth, 0d,
                Math.Max(0d, height - 0.1)) - RetainingGeometry.SanalDuzlemYukselmesi(wall);
            return Math.Min(0d, displayedTop);
        }

        public static (double Zc, double SuluBoy, double ZeminDerinligi) CatlakSuyuGeometrisi(
            RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            // The top is clamped against wall.Height alone, while the heel below also considers
            // the foundation base depth.
            var topDepth = Math.Clamp(wall.RetainedSurfaceDepth, 0d, Math.Max(0d, wall.Height - 0.1));
            var heelDepth = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            var bottomDepth = Math.Max(0.1, heelDepth - topDepth);
            // With cracks disabled there is no crack and no water, only the top depth.
            if (!settings.TensionCrackEnabled) return (0, 0, topDepth);
            var beta = EffectiveBeta(wall);
            var psiProfile = RetainingGeometry.PsiProfili(wall);
            // The 0.001 offset moves the lookup off a layer boundary at the surface, so the layer
            // starting there is used instead of the one ending there.
            var representativeSoil = SoilAtDepth(wall.RetainedSoils, topDepth + 0.001);
            var ka = ActiveCoefficient(representativeSoil.Phi, representativeSoil.DeltaEtkin, beta, 0, RetainingGeometry.PsiAtDepth(wall, topDepth + 0.001, psiProfile));
            var cohesion = Math.Max(0d, representativeSoil.Cohesion);
            // A NaN Ka zeroes cohesion, which forces the crack depth to 0.
            if (double.IsNaN(ka)) cohesion = 0d;
            // zc = 2c/(γ√Ka), capped at the retained height: c = 10, γ = 20, Ka = 0.25 gives
            // 2·10/(20·0.5) = 2.0.
            var depth = cohesion <= 0 ? 0d : Math.Min(bottomDepth, 2d * cohesion / Math.Max(1e-6, representativeSoil.Gamma * Math.Sqrt(Math.Max(1e-6, ka))));
            if (!settings.FillTensionCrackWithWater || depth <= 0) return (depth, 0, topDepth);
            // The submerged height above the heel is heelDepth minus the returned water depth,
            // clamped into [0, bottomDepth].
            var submergedTop = wall.HasGroundwater
                ? Math.Clamp(heelDepth - RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).WaterDepth, 0d, bottomDepth)
                : 0d;
            // Crack water cannot extend into the submerged zone. With a height of 5 and 2 m
            // submerged, a 4 m crack holds 3 m of water and a 2 m crack holds 2 m.
            var waterDepth = submergedTop > 1e-9 ? Math.Min(depth, Math.Max(0d, bottomDepth - submergedTop)) : depth;
            return (depth, Math.Max(0d, waterDepth), topDepth);
        }

        public static (double Kh, double SubmergedDepth, double WaterTableDepth, double Resultant) DinamikSuBilgisi(
            RetainingWallAlternative wall, RetainingModuleSettings settings, bool deprem)
        {
            // Ek dinamik su basıncı yalnızca depremli durumda ve geçirimli dolguda eklenir.
            if (!deprem || !wall.HasGroundwater || wall.DinamikGecirimlilik != RetainingDinamikGecirimlilik.Gecirimli) return (0, 0, 0, 0);
            // This kh is 0.4·Sds and does not come from Seismic(), so it is independent of R.
            var kh = 0.4 * Math.Max(0, wall.Sds);
            if (kh <= 1e-12) return (0, 0, 0, 0);
            var top = Math.Clamp(wall.RetainedSurfaceDepth, 0d, Math.Max(0d, wall.Height - 0.1));
            var heel = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            var retained = Math.Max(0.1, heel - top);
            var ground = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).WaterDepth;
            // The submerged height is measured up from the heel and clamped to the retained
            // height.
            var water = Math.Clamp(heel - ground, 0d, retained);
            if (water <= 1e-9) return (kh, 0, heel, 0);
            // Resultant is 7/12·kh·γw·h²: kh 0.4, γw 10 and h 3 give 21.
            var resultant = 7d * kh * settings.GammaWater * water * water / 12d;
            return (kh, water, heel - water, resultant);
        }

        /// <summary>
        /// Applies a hydrostatic triangle of the crack's water-filled length, starting at the
        /// retained surface. Below that length the load stays constant and only the moment arm
        /// grows.
        /// </summary>
        private static (double Load, double Moment) CatlakSuyuKesit(
            RetainingWallAlternative wall, RetainingModuleSettings settings, double z)
        {
            var (_, width, ground) = CatlakSuyuGeometrisi(wall, settings);
            if (width <= 1e-9 || z <= ground) return (0, 0);
            // Example: a water length of 1.5, γw 10 and z three metres below the surface give h1
            // 1.5, load 11.25, arm 3 − 1.0 = 2.0 and moment 22.5.
            var h1 = Math.Min(z - ground, width);
            var load = 0.5 * settings.GammaWater * h1 * h1;
            var arm = z - (ground + 2d * h1 / 3d);
            return (load, load * arm);
        }

        /// <summary>
        /// Integrates a pressure of 7/8·kh·γw·√(H·s), with s measured down from the water table. At
        /// s = H the load equals the DinamikSuBilgisi resultant, 7/12·kh·γw·H².
        /// </summary>
        private static (double Load, double Moment) DinamikSuKesit(
            RetainingWallAlternative wall, RetainingModuleSettings settings, bool deprem, double z)
        {
            // The water geometry is recomputed on every call, since this runs once per slice or
            // section.
            var info = DinamikSuBilgisi(wall, settings, deprem);
            if (info.Resultant <= 1e-12) return (0, 0);
            var submerged = Math.Clamp(z - info.WaterTableDepth, 0d, info.SubmergedDepth);
            if (submerged <= 1e-12) return (0, 0);
            var q = info.Kh * settings.GammaWater * Math.Sqrt(info.SubmergedDepth);
            var load = 7d / 12d * q * Math.Pow(submerged, 1.5);
            // The moment about z of that √s distribution integrates to 7/30·q·s^2.5 when z lies
            // within the submerged zone.
            var moment = 7d / 30d * q * Math.Pow(submerged, 2.5);
            // Below the heel the load no longer grows, and the full resultant only gains lever
            // arm.
            if (z - info.WaterTableDepth > info.SubmergedDepth)
                moment += load * (z - info.WaterTableDepth - info.SubmergedDepth);
            return (load, moment);
        }

        /// <summary>
        /// Uses the same 60-slice differencing as the other profiles for crack water and dynamic
        /// water. The dynamic water is always evaluated as the seismic case.
        /// </summary>
        public static List<(double Depth, double Satir, double Cati)> BasincProfiliSuEkleri(
            RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var height = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            var top = ProfilUstKotu(wall);
            var points = new List<(double Depth, double Satir, double Cati)>
            {
                (top, 0, 0)
            };
            var prevWater = 0d;
            var prevDynamic = 0d;
            for (var i = 1; i <= 60; i++)
            {
                var step = (height - top) / 60d;
                var z = top + step * i;
                var water = CatlakSuyuKesit(wall, settings, z).Load;
                var dynamic = DinamikSuKesit(wall, settings, true, z).Load;
                points.Add((z, (water - prevWater) / step, (dynamic - prevDynamic) / step));
                prevWater = water;
                prevDynamic = dynamic;
            }

            return points;
        }

        public static bool ArkaDolguGranuler(RetainingWallAlternative wall)
        {
            // A granular backfill decides the result on its own. Otherwise the layer just below
            // the water table decides, and only when there is groundwater.
            if (wall.HasBackfill && wall.Backfill != null) return IsGranular(wall.Backfill);
            if (!wall.HasGroundwater) return false;
            var ground = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).WaterDepth;
            return IsGranular(SoilAtDepth(wall.RetainedSoils, ground + 0.01));
        }

        public static string GecirimlilikUyarisi(RetainingWallAlternative wall)
        {
            // Non-empty only for groundwater with an impermeable setting over granular fill.
            // OrtakDil.Sec receives a Turkish and an English text.
            if (!wall.HasGroundwater || wall.DinamikGecirimlilik == RetainingDinamikGecirimlilik.Gecirimli) return string.Empty;
            if (!ArkaDolguGranuler(wall)) return string.Empty;
            return OrtakDil.Sec(
                "ARKA DOLGU GRANÜLER — dinamik olarak GEÇİRİMLİ kabul edilmeli (TBDY 16.12.3.2c): \"Geçirimsiz\" seçili olduğu için ek dinamik su ΔPsu = 0 alındı; \"Geçirimli\" seçilmesi önerilir.",
                "GRANULAR BACKFILL — should be taken as dynamically PERMEABLE (TBDY 16.12.3.2c): \"Impermeable\" is selected so the hydrodynamic water force ΔPsu = 0; selecting \"Permeable\" is recommended.");
        }

        public static (double Load, double Moment) KesitItkisi(RetainingWallAlternative wall, RetainingModuleSettings settings, int durum, double z)
        {
            // Unlike the profiles, the vertical multiplier here is 1 ∓ Kv without the 0.05 floor.
            var seismic = Seismic(wall.Sds, wall.R);
            // Durum: 0 statik, 1 deprem (+kh, +kv), 2 deprem (+kh, −kv).
            var (kh, signedKv, vMul) = durum switch
            {
                1 => (seismic.Kh, seismic.Kv, 1 - seismic.Kv),
                2 => (seismic.Kh, -seismic.Kv, 1 + seismic.Kv),
                _ => (0d, 0d, 1d)
            };

            // EarthResultant is called twice with the same arguments, once for the force and once
            // for the moment at the base of the section.
            var earth = EarthResultant(wall, settings, 0, 0, 1, z).Force;
            var earthMoment = EarthResultant(wall, settings, 0, 0, 1, z).MomentAtBase;
            var dynamic = DinamikEkUniform(wall, settings, kh, signedKv, vMul, z);
            var load = earth + dynamic.Load;
            var moment = earthMoment + dynamic.Moment;
            if (wall.HasGroundwater)
            {
                var ground = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).WaterDepth;
                var depth = Math.Max(0, z - ground);
                // Static water triangle with its resultant at depth/3 above z: depth 2 and γw 10
                // give a load of 20 and a moment of 13.33.
                var statik = 0.5 * settings.GammaWater * depth * depth;
                load += statik;
                moment += statik * depth / 3d;
            }

            var catlak = CatlakSuyuKesit(wall, settings, z);
            // Dynamic water is requested only when kh > 0, so the static case (durum 0) gets none.
            // Its own kh still comes from DinamikSuBilgisi.
            var dinamikSu = DinamikSuKesit(wall, settings, kh > 0, z);
            load += catlak.Load + dinamikSu.Load;
            moment += catlak.Moment + dinamikSu.Moment;

            var heelDepth = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            foreach (var surcharge in wall.Surcharges.Where(item => item.Type != RetainingLoadType.Infinite))
            {
                // Each non-Infinite surcharge contributes its force and its force times its
                // returned arm, with a shift of 0.
                var k = SurchargeHorizontalResultant(EtkinYuk(wall, surcharge), heelDepth,
                    RetainingGeometry.SursarjYukDerinligi(wall, surcharge),
                    z, 0, SursarjKaSiniri(wall));
                load += k.Force;
                moment += k.Force * k.MomentArm;
            }

            // Stem inertia is added only when the setting is on, the case is seismic and the wall
            // is reinforced concrete.
            if (settings.BetonarmeKhWDahil && kh > 0 && wall.WallType == RetainingWallType.ReinforcedConcrete)
            {
                var (f, m) = GovdeAtaletKesit(wall, settings, kh, z);
                load += f;
                moment += m;
            }

            return (load, moment);
        }

        public static (double Tan, string Note) TabanTanDelta(RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingSoil foundation)
        {
            // A user-defined interface, or any wall that is neither gabion nor reinforced soil,
            // uses the settings value with an empty note.
            if (settings.TabanArayuzu == RetainingTabanArayuzu.KullaniciTanimli || (wall.WallType != RetainingWallType.Gabion && wall.WallType != RetainingWallType.ReinforcedSoil))
                return (settings.EtkinTanDelta(), string.Empty);

            // Foundation φ is clamped to 0–45° before taking the tangent.
            var phi = Math.Clamp(foundation.Phi, 0d, 45d);
            if (wall.WallType == RetainingWallType.Gabion)
                return (Math.Tan(phi * Deg), OrtakDil.Sec($"Gabion – zemin: tanδ = tanφ_temel = tan{phi.ToString("0.#", OrtakDil.Kultur)}°", $"Gabion – soil: tanδ = tanφ_found = tan{phi.ToString("0.#", OrtakDil.Kultur)}°"));
            // Reinforced soil uses the smaller of the fill φ and the foundation φ: 30° and 34°
            // give tan 30° ≈ 0.577.
            var reinforcedPhi = Math.Min(Math.Clamp(settings.MseDolguPhi, 0d, 45d), phi);
            return (Math.Tan(reinforcedPhi * Deg), OrtakDil.Sec($"Donatılı dolgu – zemin: tanδ = tan(min(φr; φ_temel)) = tan{reinforcedPhi.ToString("0.#", OrtakDil.Kultur)}°", $"Reinforced fill – soil: tanδ = tan(min(φr; φ_found)) = tan{reinforcedPhi.ToString("0.#", OrtakDil.Kultur)}°"));
        }

        /// <summary>Taban etkileşim katsayısını temel tabanı derinliğindeki zeminden üretir.</summary>
        public static (double Tan, string Note) TabanTanDelta(RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var heelDepth = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            // The foundation soil is taken at the heel depth through TabanZemini, which prefers
            // wall.Soils.
            return TabanTanDelta(wall, settings, TabanZemini(wall, heelDepth));
        }

        /// <summary>
        /// Spreads the full-height seismic increment q0 over the retained height using the chosen
        /// shape, and returns the part above z and its moment about z.
        /// </summary>
        public static (double Load, double Moment) DinamikEkUniform(RetainingWallAlternative wall, RetainingModuleSettings settings,
            double kh, double kvForTheta, double carpan, double z)
        {
            // No horizontal acceleration means no increment.
            if (kh <= 0) return (0, 0);
            var height = Math.Max(Math.Max(0.1, wall.Height), RetainingGeometry.TemelTabanDerinligi(wall));
            // Basınç dağılımı profilin üzerindeki yeni serbest arazi kotundan başlar.
            var top = Math.Clamp(wall.RetainedSurfaceDepth, 0d, Math.Max(0d, height - 0.1))
                - RetainingGeometry.SanalDuzlemYukselmesi(wall);
            var retained = Math.Max(1e-6, height - top);
            // q0 is the seismic minus static full-height resultant, floored at 0 and scaled by
            // carpan.
            var q0 = Math.Max(0d, EarthResultant(wall, settings, kh, kvForTheta, 1).Force
                - EarthResultant(wall, settings, 0, 0, 1).Force) * carpan;
            var t = Math.Clamp((z - top) / retained, 0d, 1d);
            var shape = DinamikDagilimIntegrali(settings.DinamikEkDagilim, t);
            // The extra lever term is nonzero only when z is below the retained height (t clamped
            // to 1). Uniform example: q0 30, retained 5 and z 2.5 below the top give t 0.5, load
            // 15 and moment 30·5·0.125 = 18.75.
            return (q0 * shape.Integral, q0 * (shape.Integral * Math.Max(0d, z - top - (t * retained)) + retained * shape.MomentIntegral));
        }

        /// <summary>
        /// Returns the normalized cumulative force and its moment about depth t for a unit total
        /// resultant. Every shape reaches Integral 1 at t = 1.
        /// </summary>
        public static (double Integral, double MomentIntegral) DinamikDagilimIntegrali(RetainingDinamikDagilim dagilim, double t)
        {
            // The clamp makes depths past the base behave as t = 1.
            t = Math.Clamp(t, 0d, 1d);
            return dagilim switch
            {
                RetainingDinamikDagilim.Gobekli => ((1d - Math.Cos(Math.PI * t)) / 2d, t / 2d - Math.Sin(Math.PI * t) / (2d * Math.PI)),
                RetainingDinamikDagilim.SeedWhitman => (1.6 * t - 0.6 * t * t, 0.8 * t * t - 0.2 * t * t * t),
                _ => (t, t * t / 2d)
            };
        }

        /// <summary>Dağılımın etkime noktası: düzgün/göbekli H/2, Seed–Whitman 0,6H noktasındadır.</summary>
        public static double DinamikKolOrani(RetainingModuleSettings settings)
            => settings.DinamikEkDagilim == RetainingDinamikDagilim.SeedWhitman ? 0.6 : 0.5;

        /// <summary>
        /// Labels match the arms returned by DinamikKolOrani for each shape.
        /// </summary>
        public static string DinamikDagilimAdi(RetainingModuleSettings settings)
            => settings.DinamikEkDagilim switch
            {
                RetainingDinamikDagilim.Gobekli => OrtakDil.Sec("göbekli (yarım sinüs), etkime noktası H/2", "bulged (half-sine), point of action H/2"),
                RetainingDinamikDagilim.SeedWhitman => OrtakDil.Sec("Seed–Whitman, etkime noktası tabandan 0,6H", "Seed–Whitman, point of action 0.6H above base"),
                _ => OrtakDil.Sec("düzgün, etkime noktası H/2", "uniform, point of action H/2")
            };

        /// <summary>
        /// Betonarme gövdenin deprem atalet kuvveti (kh·γc·A) ve z derinliğindeki kesitte oluşturduğu moment.
        /// </summary>
        public static (double Load, double Moment) GovdeAtaletKesit(RetainingWallAlternative wall,
            RetainingModuleSettings settings, double kh, double z)
        {
            // Depth z is measured from the stem top, and there is no inertia at or above it.
            if (kh <= 0 || z <= 0) return (0, 0);
            var height = Math.Max(0.1, wall.Height);
            // This value is the base thickness clamped into [0.2, max(0.3, height − 0.3)], and the
            // stem height is what remains above it.
            var heel = Math.Clamp(wall.BaseThickness, 0.2, Math.Max(0.3, height - 0.3));
            var stemH = Math.Max(0.3, height - heel);
            var top = Math.Max(0.2, wall.StemThicknessTop);
            var slope = (Math.Max(0.2, wall.StemThicknessBottom) - top) / stemH;
            var areaFactor = kh * settings.ConcreteUnitWeight;
            var h1 = Math.Min(z, stemH);
            // Integrates a linearly tapered stem: top 0.3, bottom 0.5, stem height 4, kh 0.2 and
            // γc 25 give at z = 4 a force of 5·1.6 = 8 and a moment of 5·2.933 ≈ 14.67.
            var area = areaFactor * (top * h1 + slope * h1 * h1 / 2d);
            var moment = areaFactor * (top * h1 * h1 / 2d + slope * h1 * h1 * h1 / 6d);
            // Below the stem the force stays constant and gains lever arm.
            if (z > stemH) moment += area * (z - stemH);
            return (area, moment);
        }

        /// <summary>φ = 0 (drenajsız) tabaka: φ ≈ 0 veya drenajsız dayanım tanımlanmış ve kısa dönem seçili.</summary>
        public static bool DrenajsizTabaka(RetainingSoil soil)
            => soil.Phi <= 1e-6 || (soil.KisaDonemDrenajsiz && soil.Cu > 1e-9);

        public static string DrenajsizKesitNotu(RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            // The note applies only to reinforced concrete with the K0 stem design option on.
            if (!settings.GovdeTasarimiK0 || wall.WallType != RetainingWallType.ReinforcedConcrete) return string.Empty;
            // Layer names are de-duplicated, and no undrained layer means no note.
            var names = wall.RetainedSoils.Where(DrenajsizTabaka).Select(s => s.Name).Distinct().ToList();
            if (names.Count == 0) return string.Empty;
            var list = string.Join(", ", names);
            if (!settings.DrenajsizKesitMinimumBasinc)
                return $"φ = 0 (drenajsız) tabakada ({list}) kesit kuvvetleri K0 = 1 ile hesaplandı (Ayarlar: minimum tasarım basıncı seçeneği KAPALI).";
            var tanim = RetainingMinimumYanal.Tanim(settings);
            return $"φ = 0 (drenajsız) tabakada ({list}) kesit kuvvetleri K0 yerine minimum tasarım basıncıyla hesaplandı"
                + (string.IsNullOrEmpty(tanim) ? " (minimum tasarım basıncı KAPALI: statik pay 0)" : $" ({tanim})")
                + "; deprem artışı eklendi. Stabilite tahkikleri bundan etkilenmez.";
        }

        /// <summary>Sükunet toprak basıncı katsayısı: K₀ = 1 − sinφ, OCR halinde Mayne–Kulhawy K₀ = (1 − sinφ)·OCR^sinφ.</summary>
        public static double SukunetKatsayisi(RetainingSoil soil)
        {
            // Clamping φ to 0–55° keeps sinφ within [0, 0.82].
            var sinPhi = Math.Sin(Math.Clamp(soil.Phi, 0d, 55d) * Deg);
            var k = 1d - sinPhi;
            var ocr = soil.Ocr > 1d ? soil.Ocr : 1d; // 1'in altı normal konsolidasyona gelir
            // Example: φ 30° and OCR 4 give 0.5·4^0.5 = 1.0.
            return k * Math.Pow(ocr, sinPhi);
        }

        internal static RetainingSoil TabanZemini(RetainingWallAlternative wall, double depth)
        {
            // Prefers wall.Soils when it has layers, otherwise RetainedSoils, and returns a
            // default soil when both are empty.
            var soils = wall.Soils != null && wall.Soils.Count > 0 ? wall.Soils : wall.RetainedSoils;
            if (soils.Count == 0) return new RetainingSoil();
            depth = Math.Max(0d, depth);
            // The half-open interval sends a depth on a boundary to the lower layer, unlike
            // SoilAtDepth's closed one. Layers with swapped top and bottom still match.
            return soils.FirstOrDefault(s => depth >= Math.Min(s.TopDepth, s.BottomDepth) - 1e-9
                                             && depth < Math.Max(s.TopDepth, s.BottomDepth) - 1e-9)
                   ?? SoilAtDepth(soils, depth);
        }

        internal static double DosemeAltiPhi(RetainingWallAlternative wall, double dosemeDerinligi)
        {
            var baseDepth = RetainingGeometry.TemelTabanDerinligi(wall);
            // φ is taken half a unit below the slab, but no deeper than the foundation base (at
            // least 0.01).
            return SoilAtDepth(wall.RetainedSoils, Math.Min(Math.Max(0.01, baseDepth), dosemeDerinligi + 0.5)).Phi;
        }

        /// <summary>
        /// The first listed layer containing the depth (inclusive, with tolerance) wins. Failing
        /// that, the layer with the nearest mid-depth wins, and an empty list gives a default soil.
        /// </summary>
        private static RetainingSoil SoilAtDepth(IReadOnlyList<RetainingSoil> soils, double depth)
        {
            if (soils.Count == 0) return new RetainingSoil();
            depth = Math.Max(0d, depth);
            return soils.FirstOrDefault(s => depth >= Math.Min(s.TopDepth, s.BottomDepth) - 1e-9
                                             && depth <= Math.Max(s.TopDepth, s.BottomDepth) + 1e-9)
                   ?? soils.OrderBy(s => Math.Abs((s.TopDepth + s.BottomDepth) / 2d - depth)).First();
        }

        public static double EffectiveBeta(RetainingWallAlternative wall)
        {
            // Flat ground gives 0 and sloped ground gives the clamped slope. Any other shape
            // measures the ground polygon when it has enough points.
            if (wall.GroundShape == RetainingGroundShape.Duz) return 0d;
            var slope = Math.Clamp(wall.BackfillSlopeDeg, 0d, 45d);
            if (slope <= 1e-9) return 0d;
            if (wall.GroundShape == RetainingGroundShape.Egimli) return slope;
            if (wall.RetainedGround.Count < 2 || wall.WallPolygon.Count < 3) return slope;
            var wallTop = RetainingGeometry.WallTopY(wall);
            var wallBottom = wall.WallPolygon.Min(p => p.Y);
            var wallHeight = Math.Max(0.5, wallTop - wallBottom);
            var x0 = wall.RetainedGround[0].X;
            // Rise is measured over a run of twice the wall height from the first ground point:
            // height 4 gives a run of 8, and a rise of 2 gives atan(0.25) ≈ 14.0°, capped at the
            // slope.
            var run = 2d * wallHeight;
            var y0 = RetainingGeometry.GroundYAt(wall.RetainedGround, x0);
            var y1 = RetainingGeometry.GroundYAt(wall.RetainedGround, x0 + run);
            return Math.Clamp(Math.Atan(Math.Max(0d, y1 - y0) / run) / Deg, 0d, slope);
        }

        private static double AverageGammaToplam(IReadOnlyList<RetainingSoil> soils, double from, double to, double waterDepth)
        {
            // An empty or reversed range returns the first soil's γ, or 1.8 with no soils.
            if (to <= from || soils.Count == 0) return soils.FirstOrDefault()?.Gamma ?? 1.8;
            var sum = 0d;
            for (var i = 0; i < 120; i++)
            {
                var z = from + (i + 0.5) * (to - from) / 120d;
                var soil = SoilAtDepth(soils, z);
                // Averages 120 midpoint samples, using total saturated weight below the water
                // depth.
                sum += Math.Max(0.1, z < waterDepth ? soil.Gamma : soil.GammaSat);
            }

            return sum / 120d;
        }

        internal static double EfektifOrtuYuku(IReadOnlyList<RetainingSoil> soils, double depth, double surface, double waterDepth, double gammaW)
            => VerticalStress(soils, depth, surface, waterDepth, gammaW);

        internal static RetainingSoil TabakaDerinlikte(IReadOnlyList<RetainingSoil> soils, double depth)
            => SoilAtDepth(soils, depth);

        /// <summary>
        /// Effective vertical stress by 100 midpoint slices with buoyant weight below water:
        /// surface 0, depth 4, water 2, γ 18, γsat 20 and γw 10 give 2·18 + 2·10 = 56.
        /// </summary>
        private static double VerticalStress(IReadOnlyList<RetainingSoil> soils, double depth, double surface, double waterDepth, double gammaW)
        {
            if (depth <= surface) return 0d;
            var step = (depth - surface) / 100d;
            var stress = 0d;
            for (var i = 0; i < 100; i++)
            {
                var z = surface + (i + 0.5) * step;
                var soil = SoilAtDepth(soils, z);
                var gamma = z < waterDepth ? soil.Gamma : Math.Max(0.05, soil.GammaSat - gammaW);
                stress += Math.Max(0.05, gamma) * step;
            }

            return stress;
        }

        public static double KarmaKamaOrani(RetainingWallAlternative wall, double kh, double kv)
        {
            // Returns 1 for no backfill, reinforced soil, a sloping backfill, a retained height of
            // 0.2 or less, or no soil layers.
            if (!wall.HasBackfill || wall.WallType == RetainingWallType.ReinforcedSoil) return 1d;
            if (Math.Abs(wall.BackfillSlopeDeg) > 1e-9) return 1d;
            var tabanD = RetainingGeometry.WallBaseDepth(wall);
            var surface = Math.Max(0d, wall.RetainedSurfaceDepth);
            var hd = tabanD - surface;
            if (hd <= 0.2 || wall.Soils.Count == 0) return 1d;
            var bf = wall.Backfill;
            var betaCut = Math.Clamp(wall.BackfillCutSlopeDeg, 15d, 89d) * Deg;
            var minW = Math.Max(0d, wall.BackfillMinWidth);
            var delta = Math.Clamp(bf.DeltaEtkin, 0d, 45d) * Deg;

            // Backfill zone width at a height above the base widens from minW by the cut slope.
            double Xb(double zFromBase) => minW + zFromBase / Math.Tan(betaCut);

            double Pa(bool karma)
            {
                var maxForce = 0d;
                // Trial wedge angles run from 20° to 89° in 0.5° steps, and the largest thrust is
                // kept.
                for (var angleDeg = 20d; angleDeg <= 89d; angleDeg += 0.5)
                {
                    var theta = angleDeg * Deg;
                    var tanTheta = Math.Tan(theta);
                    var weight = 0d;
                    var cohesionForce = 0d;
                    var tanPhiSum = 0d;
                    var length = 0d;
                    // Each of 120 horizontal strips adds weight and a slip-plane segment of strip
                    // height / sinθ. Cohesion and tanφ are weighted by segment length.
                    for (var n = 0; n < 120; n++)
                    {
                        var zFromBase = hd * (n + 0.5) / 120d;
                        var depth = tabanD - zFromBase;
                        var wedgeWidth = zFromBase / tanTheta;
                        var backfillWidth = Xb(zFromBase);
                        // In mixed mode the slip point lies in backfill only while the wedge width
                        // does not exceed the zone width. The homogeneous mode treats everything
                        // as backfill.
                        var inBackfill = !karma || wedgeWidth <= backfillWidth;
                        var native = karma
                            ? SoilAtDepth(wall.Soils, Math.Clamp(depth, 0.001, Math.Max(0.002, wall.Soils.Max(s => s.BottomDepth) - 0.001)))
                            : bf;
                        var backfillPart = Math.Min(wedgeWidth, karma ? backfillWidth : wedgeWidth);
                        var nativePart = Math.Max(0d, wedgeWidth - backfillPart);
                        weight += (backfillPart * bf.Gamma + nativePart * native.Gamma) * hd / 120d;
                        var segment = hd / 120d / Math.Sin(theta);
                        var slipSoil = inBackfill ? bf : native;
                        cohesionForce += slipSoil.Cohesion * segment;
                        tanPhiSum += Math.Tan(Math.Clamp(slipSoil.Phi, 0d, 50d) * Deg) * segment;
                        length += segment;
                    }

                    var phiAvg = Math.Atan(tanPhiSum / Math.Max(1e-9, length));
                    // Angles not steeper than the average friction angle are skipped, so Pa can
                    // return 0 when no angle qualifies.
                    if (theta <= phiAvg + 1e-6) continue;
                    var tanDiff = Math.Tan(theta - phiAvg);
                    var verticalLoad = weight * (1d - kv);
                    var horizontalLoad = kh * weight;
                    // Wedge equilibrium with kv reducing the weight and kh adding a horizontal
                    // load, resolved against wall friction δ taken from the backfill.
                    var force = ((verticalLoad - cohesionForce * Math.Sin(theta)) * tanDiff - cohesionForce * Math.Cos(theta) + horizontalLoad)
                                / (Math.Cos(delta) + Math.Sin(delta) * tanDiff);
                    if (force > maxForce) maxForce = force;
                }

                return maxForce;
            }

            var homogeneous = Pa(false);
            if (homogeneous <= 1e-9) return 1d;
            // The ratio is clamped to 1–5: mixed 60 over homogeneous 50 gives 1.2, and mixed 40
            // gives 1.
            return Math.Clamp(Pa(true) / homogeneous, 1d, 5d);
        }
    }
}
