/*
 * Runs one load case of a retaining-wall check and returns its forces, ratios and report in a
 * RetainingAnalysisResult. It first gathers vertical weights (wall body, heel and toe soil, steps,
 * buttresses) with their lever arms. It then adds horizontal earth, water, surcharge, inertia and
 * well-foundation loads and combines everything into overturning, base-pressure, bearing and
 * sliding checks. Stone and gabion walls may also get joint or row scans, anchored walls a Kranz
 * block check, and well foundations a level table. Local functions share captured locals, so
 * TabanNormal and TabanTegetsel run only after cosEta, sinEta and sEta are set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingAnalysisService
{
    /// <param name="egiklikV">
    /// Eğiklik katsayılarının hesabında kullanılacak düşey yük. Verilmezse bu durumun kendi düşey yükü kullanılır.
    /// </param>
    /// <param name="egiklikH">
    /// Eğiklik katsayılarının hesabında kullanılacak yatay yük. Verilmezse bu durumun kendi yatay yükü kullanılır.
    /// </param>
    /// <param name="derzTaramasi">
    /// Taş gövdede derz taraması (kayma, eksantrisite, ezilme) ve gabion sıra taraması yapılsın mı.
    /// </param>
    private static RetainingAnalysisResult Analyze(
        RetainingWallAlternative wall,
        RetainingModuleSettings settings,
        string caseName,
        double kh,
        double kvForTheta,
        double? egiklikV = null,
        double? egiklikH = null,
        bool derzTaramasi = true)
    {
        // The retained-soil surface depth is clamped between 0 and Height − 0.1, so a depth of 5
        // on a 4 m wall becomes 3.9. The inner Math.Max keeps the upper bound non-negative,
        // because Math.Clamp throws when its minimum exceeds its maximum, which would otherwise
        // happen for walls shorter than 0.1 m.
        var surface = Math.Clamp(wall.RetainedSurfaceDepth, 0,
            Math.Max(0, wall.Height - 0.1));
        var H = Math.Max(0.1, wall.Height);
        // Hp is the depth of the founding level from the wall top. It is never less than the wall
        // height, so a footing that sits lower than the wall polygon lengthens every pressure
        // diagram.
        var Hp = Math.Max(H, RetainingGeometry.TemelTabanDerinligi(wall));
        // Hr is the height over which retained earth pushes, from the retained surface down to the
        // founding level. For Height 5, founding depth 5.5 and surface 1, Hp = 5.5 and Hr = 4.5.
        // The 0.1 floor keeps later divisions such as Hr / 3 away from zero.
        var Hr = Math.Max(0.1, Hp - surface);
        var beta = EffectiveBeta(wall);
        // The representative retained soil is the layer at mid-height of the pressure zone. The
        // 0.01 floor ensures the sampled point lies strictly below the surface even when Hr is
        // tiny.
        RetainingSoil soil = SoilAtDepth(wall.RetainedSoils,
            surface + Math.Max(0.01, Hr * 0.5));
        // The front soil used for passive resistance is sampled at mid-embedment below the
        // passive-side surface, with the same 0.01 floor as the retained soil.
        RetainingSoil frontSoil = SoilAtDepth(wall.PassiveSoils,
            RetainingGeometry.PassiveSurfaceDepth(wall)
            + Math.Max(0.01, wall.Embedment * 0.5));
        var taban = Hp;
        // The base soil is taken at the founding depth Hp. It drives bearing capacity, base
        // friction, undrained cohesion and the soil block under a base key.
        RetainingSoil baseSoil = TabanZemini(wall, taban);
        var B = RetainingGeometry.BaseWidthFromPolygon(wall);
        var (gArea, gCentroidX, gCentroidY) = RetainingGeometry.PolygonAreaCentroid(wall.WallPolygon);
        // The unit weight follows the wall type, and any type not listed falls back to the
        // concrete unit weight. A concrete footing under the wall later overrides this with a
        // split stone/concrete weight.
        var gamma = wall.WallType switch
        {
            RetainingWallType.Stone => settings.StoneUnitWeight,
            RetainingWallType.Gabion => settings.GabionDolguGama,
            RetainingWallType.ReinforcedSoil => settings.ReinforcedFillUnitWeight,
            _ => settings.ConcreteUnitWeight
        };
        // Both factors are 1 − kv with a floor of 0.05, so kv = 0.1 gives 0.9 and any kv ≥ 0.95
        // gives 0.05. The first reduces favourable weights and the second scales seismic thrust
        // increments. Keeping them separate lets either rule change without touching the other.
        var earthVertFavorFactor = Math.Max(0.05, 1 - kvForTheta);
        var earthVerticalFactor = Math.Max(0.05, 1 - kvForTheta);
        // W is the wall weight per metre run, already reduced by the vertical factor. Wherever a
        // gross weight is needed for inertia, the code divides this factor back out.
        var W = gArea * gamma * earthVertFavorFactor;
        var minXd = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.X) : 0;
        // The reference point for inertia arms is the lowest point among the leftmost polygon
        // vertices, found with a 1e-6 tolerance on X. An empty polygon gives 0 for both
        // coordinates.
        double minYd = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Where(p => p.X <= minXd + 1e-6).Min(p => p.Y) : 0;
        // These sums collect gross weights and their moments about minYd through NoteCentroid.
        // Their ratio later becomes the lever arm of the kh·W inertia force.
        double ataletBrut = 0;
        double ataletBrutMoment = 0;

        // Betonarme temel bileşeni: taş ve beton bölgeleri kendi birim hacim ağırlıklarıyla.
        var (temelAlani, temelMx, temelMy) = RetainingGeometry.BetonTemelBilgisi(wall);
        // When the wall has a concrete footing, the stone part and the footing part are weighed
        // separately with their own unit weights, whatever gamma the wall type selected.
        if (temelAlani > 1e-9)
        {
            // The stone area is whatever polygon area is left after the footing area is removed,
            // floored at 0 so an oversized footing area cannot make it negative.
            var alanTas = Math.Max(0, gArea - temelAlani);
            var agirlikPerBirim = (alanTas * settings.StoneUnitWeight + temelAlani * settings.ConcreteUnitWeight)
                                  * earthVertFavorFactor;
            var Weski = W;
            if (Weski > 1e-9 && agirlikPerBirim > 1e-9)
            {
                // The new centroid is found by keeping the old weight at the polygon centroid and
                // placing only the extra weight at the footing centroid. For example, with an old
                // weight of 100 at x = 1, a new weight of 120 and footing x = 0.8, the result is
                // (100·1 + 0.8·20) / 120 ≈ 0.967.
                var yeniMx = (gCentroidX * Weski + temelMx * (agirlikPerBirim - Weski)) / agirlikPerBirim;
                var yeniMy = (gCentroidY * Weski + temelMy * (agirlikPerBirim - Weski)) / agirlikPerBirim;
                (gArea, gCentroidX, gCentroidY) = (gArea, yeniMx, yeniMy);
            }

            // W takes the split weight even when the centroid blend is skipped because one of the
            // weights is negligible.
            W = agirlikPerBirim;
        }

        // Hatıl gövde-fark ağırlığı: hatıl dilimlerinde beton taştan ağırdır.
        var slabs = RetainingHatil.Parcalar(wall);
        // Horizontal concrete bands are heavier than stone by this unit-weight difference. When
        // the two unit weights are equal the difference is zero and the band step is skipped
        // entirely.
        var deltaLight = settings.ConcreteUnitWeight - settings.StoneUnitWeight;
        if (slabs.Count > 0 && Math.Abs(deltaLight) > 1e-12)
        {
            // An infinite depth limit asks FarkAgirligi for the extra weight of every band in the
            // wall. The joint scan further down passes a finite depth instead, so it counts only
            // the bands above each joint.
            var (dW, dCx, dCy) = RetainingHatil.FarkAgirligi(slabs, deltaLight, double.PositiveInfinity);
            var wallTopY = RetainingGeometry.WallTopY(wall);
            // The extra band weight is added on the gross basis, so the current W is first divided
            // by the vertical factor. The factor is applied again after the sum.
            var WbasisForAdd = W / Math.Max(1e-9, earthVertFavorFactor);
            double WtotalForAdd = WbasisForAdd + dW;
            if (WbasisForAdd > 1e-9 && WtotalForAdd > 1e-9 && Math.Abs(dW) > 1e-12)
            {
                var muxNew = (gCentroidX * WbasisForAdd + dCx) / WtotalForAdd;
                // The vertical centroid is combined as wallTopY·dW − dCy. This treats dCy as a
                // moment of depths below the wall top and turns it into a moment of elevations
                // before blending it with the body centroid.
                var muyNew = (gCentroidY * WbasisForAdd + (wallTopY * dW - dCy)) / WtotalForAdd;
                (gArea, gCentroidX, gCentroidY) = (gArea, muxNew, muyNew);
                W = WtotalForAdd * earthVertFavorFactor;
            }
        }

        // Records the body weight for inertia. The gross value is recovered by dividing out the
        // vertical factor, and its arm is the centroid elevation above minYd.
        NoteCentroid(earthVertFavorFactor > 1e-9 ? W / earthVertFavorFactor : W, gCentroidY - minYd);

        // Topuk üstü zemin (betonarme konsol duvar).
        double heelW = 0;
        double heelX = 0;
        // Heel soil is counted only for reinforced-concrete cantilever walls that have a real
        // polygon. Other wall types reach the heel total only through the sloping-fill and step
        // blocks below.
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.WallPolygon.Count >= 3)
        {
            // The heel starts where the stem's back face meets the base, at the toe width plus the
            // stem bottom thickness. For B = 4, toe 1 and stem 0.5, the heel starts at 1.5 and is
            // 2.5 wide.
            var topukBaslangic = wall.ToeWidth + wall.StemThicknessBottom;
            var topukGenisligi = Math.Max(0, B - topukBaslangic);
            // Without groundwater, the water depth is set to double.MaxValue so the averaging of
            // unit weights never reaches a submerged zone.
            var topukSuDerinligi = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1 : double.MaxValue;
            var topukGama = AverageGammaToplam(wall.RetainedSoils, surface, Math.Max(surface + 0.01, H - wall.BaseThickness), topukSuDerinligi);
            var topukYuksekligi = Math.Max(0, H - wall.BaseThickness - surface);
            // The soil column height runs from the retained surface down to the top of the base
            // slab. With H = 5, slab 0.6, surface 0 and γ = 1.9, the heel soil weighs 2.5 · 4.4 ·
            // 1.9 = 20.9 t/m before the vertical factor.
            heelW = topukGenisligi * topukYuksekligi * topukGama * earthVertFavorFactor;
            heelX = topukBaslangic + topukGenisligi / 2;
            // The inertia arm is the midpoint between the top of the base slab and the soil
            // surface, measured from minYd. The weight recorded is gross.
            NoteCentroid(topukGenisligi * topukYuksekligi * topukGama, (wall.BaseThickness + (H - surface)) / 2 - minYd);
            var topukSanalYukselme = RetainingGeometry.SanalDuzlemYukselmesi(wall);
            if (topukSanalYukselme > 1e-9 && topukGenisligi > 1e-9)
            {
                // The sloping fill above the heel is a triangle of height equal to the
                // virtual-plane rise. Its centroid sits at two thirds of the heel width from the
                // heel start and one third of the rise above the surface. It is merged into heelX
                // as a weighted average.
                var egimliW = 0.5 * topukGenisligi * topukSanalYukselme * topukGama * earthVertFavorFactor;
                var egimliX = topukBaslangic + topukGenisligi * 2 / 3;
                NoteCentroid(0.5 * topukGenisligi * topukSanalYukselme * topukGama, H - surface + topukSanalYukselme / 3 - minYd);
                heelX = (heelW * heelX + egimliW * egimliX) / Math.Max(1e-9, heelW + egimliW);
                heelW += egimliW;
            }

            if (wall.HasReliefSlab)
            {
                // A relief slab adds weight only when Yeterli says it is counted, its length
                // beyond the heel exceeds 0.01 m, and it lies more than 0.05 m below the surface.
                // Otherwise the slab has no effect on any weight or arm.
                var yukAzaltma = RetainingYukAzaltma.Yeterli(wall);
                var dosemeDerinligi = Math.Clamp(wall.ReliefSlabDepth, 0, H - 0.2);
                var dosemeUzunlugu = Math.Max(0, wall.ReliefSlabLength - topukGenisligi);
                if (yukAzaltma.Sayiliyor && dosemeUzunlugu > 0.01 && dosemeDerinligi > surface + 0.05)
                {
                    var dosemeGama = AverageGammaToplam(wall.RetainedSoils, surface, Math.Max(surface + 0.01, dosemeDerinligi), topukSuDerinligi);
                    // The slab thickness is clamped to 0.1–1 m. Its load is the soil column above
                    // the slab plus the slab concrete, applied only over the part of the slab that
                    // extends past the heel.
                    var dosemeKalinligi = Math.Clamp(wall.ReliefSlabThickness, 0.1, 1);
                    var dosemeW = dosemeUzunlugu * ((dosemeDerinligi - surface) * dosemeGama + dosemeKalinligi * settings.ConcreteUnitWeight) * earthVertFavorFactor;
                    // The slab load acts at the midpoint of its extension, which begins at the end
                    // of the heel. It is then folded into the heel resultant by weighted average.
                    var dosemeX = topukBaslangic + topukGenisligi + dosemeUzunlugu / 2;
                    heelX = (heelW * heelX + dosemeW * dosemeX) / Math.Max(1e-9, heelW + dosemeW);
                    heelW += dosemeW;
                    // The arm is the weighted centre of the soil column above the slab and the slab
                    // concrete below its top, both taken as depths from the wall top.
                    var dosemeMerkezDerinligi = ((dosemeDerinligi - surface) * dosemeGama * (dosemeDerinligi + surface) / 2
                        + dosemeKalinligi * settings.ConcreteUnitWeight * (dosemeDerinligi + dosemeKalinligi / 2))
                        / Math.Max(1e-9, (dosemeDerinligi - surface) * dosemeGama + dosemeKalinligi * settings.ConcreteUnitWeight);
                    // The inertia elevation is the wall height minus the weighted centre depth,
                    // taken relative to minYd. The weight is turned back to gross by dividing out
                    // the vertical factor.
                    NoteCentroid(dosemeW / Math.Max(1e-9, earthVertFavorFactor), H - dosemeMerkezDerinligi - minYd);
                }
            }
        }

        // Toprakarme blok üstündeki eğimli dolgu üçgeni.
        if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
        {
            // For reinforced-soil walls, the sloping fill above the block is a triangle whose
            // width is measured just below the block top. Using a point 1e-6 below the top avoids
            // sampling exactly at a boundary vertex.
            var mseYukselme = RetainingGeometry.SanalDuzlemYukselmesi(wall);
            if (mseYukselme > 1e-9)
            {
                var mseUstY = RetainingGeometry.WallTopY(wall) - Math.Max(0, wall.RetainedSurfaceDepth);
                var mseOnX = RetainingGeometry.PassiveBoundaryXAtY(wall, mseUstY - 1e-6);
                var mseArkaX = RetainingGeometry.RetainedBoundaryXAtY(wall, mseUstY - 1e-6);
                var mseGenislik = Math.Max(0, mseArkaX - mseOnX);
                // The fill unit weight is floored at 0.1 so that a zero setting still produces a
                // positive triangle weight.
                var mseGama = Math.Max(0.1, settings.ReinforcedFillUnitWeight);
                if (mseGenislik > 1e-9)
                {
                    var mseW = 0.5 * mseGenislik * mseYukselme * mseGama * earthVertFavorFactor;
                    // The triangle centroid lies two thirds of the way from the front edge, and
                    // its weight joins the heel resultant like the cantilever heel soil does.
                    var mseX = mseOnX + mseGenislik * 2 / 3;
                    NoteCentroid(0.5 * mseGenislik * mseYukselme * mseGama, mseUstY + mseYukselme / 3 - minYd);
                    heelX = (heelW * heelX + mseW * mseX) / Math.Max(1e-9, heelW + mseW);
                    heelW += mseW;
                }
            }
        }

        // Kademeli gövde basamakları üstündeki zemin.
        var basamakZemini = wall.WallType switch
        {
            RetainingWallType.Stone => settings.BasamakZeminiTasta,
            RetainingWallType.Gabion => settings.BasamakZeminiGabionda,
            _ => false
        };
        // Soil resting on the steps of a stepped body is counted only for stone or gabion walls
        // whose matching setting is on. Every other wall type gets false from the switch.
        if (basamakZemini && wall.WallPolygon.Count >= 3)
        {
            var polyMinY = wall.WallPolygon.Min(p => p.Y);
            var basamakSuDerinligi = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1 : double.MaxValue;
            double basamakW = 0;
            double basamakMx = 0;
            foreach (var (basamakY, basamakX1, basamakX2) in RetainingGeometry.KademeBasamaklari(wall))
            {
                // A step's level is measured from the polygon bottom, and its depth from the wall
                // top is H minus that level. The soil height on the step is the part of that depth
                // below the retained surface.
                var basamakKotu = basamakY - polyMinY;
                var basamakDerinligi = H - basamakKotu;
                var basamakYuksekligi = Math.Max(0, basamakDerinligi - surface);
                // A step that sits at or above the retained surface carries no soil and is
                // skipped. A step whose computed weight is negligible is skipped in the same way.
                if (basamakYuksekligi <= 1e-9)
                {
                    continue;
                }

                var basamakGenisligi = Math.Max(0, basamakX2 - basamakX1);
                var basamakGama = AverageGammaToplam(wall.RetainedSoils, surface, Math.Max(surface + 0.01, basamakDerinligi), basamakSuDerinligi);
                var dilimW = basamakGenisligi * basamakYuksekligi * basamakGama * earthVertFavorFactor;
                if (dilimW <= 1e-9)
                {
                    continue;
                }

                basamakW += dilimW;
                basamakMx += dilimW * (basamakX1 + basamakX2) / 2;
                // Each step slice is recorded for inertia at the midpoint between the step level
                // and the surface elevation, using its gross weight.
                NoteCentroid(basamakGenisligi * basamakYuksekligi * basamakGama, (basamakKotu + (H - surface)) / 2 - minYd);
            }

            if (basamakW > 1e-9)
            {
                // The slices are first combined into one resultant at their own weighted x, and
                // that resultant is then merged into the heel resultant.
                var basamakX = basamakMx / basamakW;
                heelX = (heelW * heelX + basamakW * basamakX) / Math.Max(1e-9, heelW + basamakW);
                heelW += basamakW;
            }
        }

        // Payandalar (ön ve arka), aralığa yayılı.
        double payandaW = 0;
        // Buttresses are only considered for reinforced-concrete walls. Their moment is collected
        // directly in payandaM rather than as a weight with a single arm.
        double payandaM = 0;
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            foreach (var (gövdeKalinligi, aralik, onde) in new[]
                     {
                         (wall.FrontButtressWebThickness, wall.FrontButtressSpacing, true),
                         (wall.RearButtressWebThickness, wall.RearButtressSpacing, false)
                     })
            {
                PayandaGeometri payanda = RetainingGeometry.Payanda(wall, onde);
                if (payanda != null)
                {
                    // A buttress's plan area times concrete γ times its web thickness is spread
                    // over its spacing to give a load per metre of wall. The thickness is clamped
                    // to 0.15–1 m and the spacing floored at 0.5 m. For example, area 3, γ 2.5,
                    // web 0.3 and spacing 3 give 0.75 t/m.
                    var payandaAgirlik = payanda.Alan * settings.ConcreteUnitWeight * Math.Clamp(gövdeKalinligi, 0.15, 1) / Math.Max(0.5, aralik) * earthVertFavorFactor;
                    var merkez = payanda.Merkez;
                    // The buttress arm is clamped to lie between 0.05 and B − 0.05, so a centroid
                    // outside the base width still lands on the base.
                    var payandaKol = Math.Clamp(merkez.X, 0.05, Math.Max(0.05, B - 0.05));
                    payandaW += payandaAgirlik;
                    payandaM += payandaAgirlik * payandaKol;
                    NoteCentroid(earthVertFavorFactor > 1e-9 ? payandaAgirlik / earthVertFavorFactor : payandaAgirlik, merkez.Y - minYd);
                }
            }
        }

        // Burun üstü zemin (ayara bağlı).
        double burunW = 0;
        double burunX = 0;
        // Toe soil is counted only when the setting is on. Reinforced-concrete walls use their toe
        // width and base thickness, while stone walls with a concrete base use the base's toe
        // extension and thickness.
        if (settings.BurunUstuZeminDahil)
        {
            double burunGenisligi = 0;
            double burunTabanKalinligi = 0;
            if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.WallPolygon.Count >= 3)
            {
                burunGenisligi = Math.Max(0, wall.ToeWidth);
                burunTabanKalinligi = wall.BaseThickness;
            }
            else if (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase)
            {
                burunGenisligi = Math.Max(0, wall.ConcreteBaseToeExt);
                burunTabanKalinligi = wall.ConcreteBaseThickness;
            }

            if (burunGenisligi > 1e-6)
            {
                var burunOnYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
                // The soil above the toe runs from the passive-side surface down to the top of the
                // toe slab, which lies at the founding depth minus the slab thickness.
                var burunUstKotu = RetainingGeometry.TemelTabanDerinligi(wall) - burunTabanKalinligi;
                var burunYuksekligi = Math.Max(0, burunUstKotu - burunOnYuzey);
                if (burunYuksekligi > 1e-6)
                {
                    // The toe soil uses the passive soils when any are defined, otherwise the
                    // general soil list. The front water depth (Item2) is used here, rather than
                    // the back one used for the heel.
                    var burunZeminleri = wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils;
                    var burunSuDerinligi = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item2 : double.MaxValue;
                    var burunGama = AverageGammaToplam(burunZeminleri, burunOnYuzey, burunUstKotu, burunSuDerinligi);
                    var burunBrut = burunGenisligi * burunYuksekligi * burunGama;
                    burunW = burunBrut * earthVertFavorFactor;
                    // The toe soil acts at half the toe width, measured from the front edge at x =
                    // 0.
                    burunX = burunGenisligi / 2;
                    var burunUstY = burunTabanKalinligi + burunYuksekligi;
                    NoteCentroid(burunBrut, (burunTabanKalinligi + burunUstY) / 2 - minYd);
                }
            }
        }

        // The total vertical load adds the wall, heel, buttress and toe weights, each already
        // reduced by the vertical factor.
        var Vtoplam = W + heelW + payandaW + burunW;
        // Theta is the seismic angle atan(kh / (1 − kv)) in degrees. Deg is used as radians per
        // degree here: the code multiplies by it before Math.Cos and divides by it after
        // Math.Atan. For kh = 0.2 and kv = 0, theta is about 11.31°.
        var theta = kh <= 0 ? 0 : Math.Atan(kh / Math.Max(1e-6, 1 - kvForTheta)) / Deg;
        var psiProfile = RetainingGeometry.PsiProfili(wall);
        var psi = RetainingGeometry.PsiAtDepth(wall, surface + Hr * 0.5, psiProfile);
        // Ka is evaluated at mid pressure height with the wall-back angle psi taken there. Kp uses
        // zero wall friction and a vertical face.
        var Ka = ActiveCoefficient(soil.Phi, soil.DeltaEtkin, beta, theta, psi);
        var Kp = PassiveCoefficient(frontSoil.Phi, 0, theta, 90);
        var durdurmaNotlari = new List<string>();
        // An undefined Kp becomes a stop note and is set to 0. Any stop note later forces the
        // overturning and sliding ratios to 0 and the bearing ratio to 9999.
        if (double.IsNaN(Kp))
        {
            durdurmaNotlari.Add(FormattableString.Invariant(
                $"{KpTanimsizGerekce} — ön zemin φ = {frontSoil.Phi:0.#}°, θ = {theta:0.00}°"));
            Kp = 0;
        }

        var zeminNotlari = new List<string>();
        var zeminUyarilari = new List<string>();
        // The static resultant (kh = kv = 0) collects both stop notes and warnings. The seismic
        // call collects stop notes only, so the same warning is never added twice.
        var itkiStatik = EarthResultant(wall, settings, 0, 0, 1, null, 0, zeminNotlari, zeminUyarilari);
        var itkiDinamik = EarthResultant(wall, settings, kh, kvForTheta, 1, null, 0, zeminNotlari, null);
        durdurmaNotlari.AddRange(zeminNotlari);
        var sanalYukselme = RetainingGeometry.SanalDuzlemYukselmesi(wall);
        var dinamikKolBoyu = Hr + sanalYukselme;
        // A mixed-wedge multiplier is used only when the backfill wedge check reports an
        // intersection, otherwise it is 1. The seismic multiplier is the larger of the static and
        // seismic values, and is computed only when kh > 0 and the static multiplier exceeds 1.
        var karmaOran = RetainingGeometry.DolguKamaDenetimi(wall).Kesiyor ? KarmaKamaOrani(wall, 0, 0) : 1;
        var karmaOranDinamik = kh > 0 && karmaOran > 1.000000001 ? Math.Max(karmaOran, KarmaKamaOrani(wall, kh, kvForTheta)) : karmaOran;
        var PaStatik = itkiStatik.Item1 * karmaOran;
        // The seismic increment is the dynamic minus the static thrust, floored at 0 and scaled by
        // the vertical factor. For a static thrust of 10 and a dynamic thrust of 14, kv = 0 gives
        // 4 and kv = 0.1 gives 3.6.
        var dPae = kh <= 0 ? 0 : Math.Max(0, itkiDinamik.Item1 * karmaOranDinamik - PaStatik) * earthVerticalFactor;
        // The static arm is the moment divided by the force from EarthResultant. If the force is
        // negligible, it falls back to Hr / 3.
        var kolStatik = itkiStatik.Item1 <= 1e-9 ? Hr / 3 : itkiStatik.Item2 / itkiStatik.Item1;
        var PaToplam = PaStatik + dPae;
        // The combined arm is the force-weighted mean of the static arm and the seismic arm. The
        // seismic arm is Hr plus the virtual rise, multiplied by the distribution ratio from the
        // settings.
        var kolToplam = PaToplam <= 1e-9 ? Hr / 3 : (PaStatik * kolStatik + dPae * dinamikKolBoyu * DinamikKolOrani(settings)) / PaToplam;

        // İtkinin düşey bileşeni ve etki noktası.
        double itkiAcisi;
        double itkiX;
        // Reinforced-concrete and reinforced-soil walls tilt the thrust by the effective backfill
        // slope and apply it at the back edge x = B.
        if (wall.WallType == RetainingWallType.ReinforcedConcrete || wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            itkiAcisi = beta;
            itkiX = B;
        }
        else if (settings.ItkiDuseyBileseniTasta)
        {
            // For other walls with the setting on, the tilt is the soil's wall friction (clamped
            // to 0–45°) plus 90 − psi, and the total is clamped to 0–60°. For example, δ = 20°
            // with psi = 80° gives 30°. The point of action is the retained boundary at the
            // thrust's elevation.
            var psiItki = RetainingGeometry.PsiAtDepth(wall, Math.Clamp(Hp - kolToplam, 0, Hp), psiProfile);
            itkiAcisi = Math.Clamp(Math.Clamp(SoilAtDepth(wall.RetainedSoils, Math.Clamp(Hp - kolToplam, 0.001, Hp)).DeltaEtkin, 0, 45) + (90 - psiItki), 0, 60);
            var itkiY = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.Y) + kolToplam : kolToplam;
            itkiX = Math.Clamp(RetainingGeometry.RetainedBoundaryXAtY(wall, itkiY), 0, B);
        }
        else
        {
            // Without the setting, the thrust is horizontal and acts at x = B, so it adds no
            // vertical component.
            itkiAcisi = 0;
            itkiX = B;
        }

        var cosItki = Math.Cos(itkiAcisi * Deg);
        var sinItki = Math.Sin(itkiAcisi * Deg);

        // Sürşarjlar (üniform olmayanlar ayrı).
        var sursarjKaydirma = SursarjSanalDuzlemKaydirmasi(wall);
        double sursarjH = 0;
        double sursarjM = 0;
        var topukUstuYukler = new List<string>();
        foreach (var yuk in wall.Surcharges.Where(s => s.Type != RetainingLoadType.Infinite))
        {
            var (yukH, yukKol) = SurchargeHorizontalResultant(EtkinYuk(wall, yuk), Hp, RetainingGeometry.SursarjYukDerinligi(wall, yuk), null, sursarjKaydirma, SursarjKaSiniri(wall));
            sursarjH += yukH;
            sursarjM += yukH * yukKol;
            if (sursarjKaydirma > 1e-9 && yuk.Value > 1e-9 && RetainingGeometry.SurchargeBackDistance(wall, yuk) < sursarjKaydirma - 1e-9)
            {
                topukUstuYukler.Add(yuk.Name);
            }
        }

        // Toprakarme blok üstü düşey sürşarj (yalnız taşıma/eksantrisite).
        double mseUstV = 0;
        double mseUstMx = 0;
        // A vertical surcharge on top of a reinforced-soil block is collected only if it is
        // applied within 0.05 m of the wall top. It enters the base normal and the base moment but
        // is kept out of sliding and overturning.
        if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
        {
            var yukBaslangicX = RetainingGeometry.SurchargeOriginX(wall);
            var blokArkaX = RetainingGeometry.RetainedFaceX(wall);
            foreach (var yuk in wall.Surcharges)
            {
                var q = Math.Max(0, yuk.Value);
                if (q <= 1e-9 || yuk.DepthFromWallTop > 0.05)
                {
                    continue;
                }

                switch (yuk.Type)
                {
                    // A uniform load covers the span from the load origin to the block's back face
                    // and acts at its midpoint. For an origin at 0, a back face at 6 and q = 2,
                    // the load is 12 at x = 3.
                    case RetainingLoadType.Infinite:
                        MseUstYukEkle(q * Math.Max(0, blokArkaX - yukBaslangicX), (yukBaslangicX + blokArkaX) / 2);
                        continue;
                    case RetainingLoadType.Strip:
                        // A strip load is clipped to the span between the origin and the back
                        // face. With a distance of 4 and a width of 3 on that 0–6 span, only 4–6
                        // is loaded, giving 2q at x = 5.
                        var seritX0 = Math.Max(yukBaslangicX, yukBaslangicX + Math.Max(0, yuk.Distance));
                        var seritX1 = Math.Min(blokArkaX, yukBaslangicX + Math.Max(0, yuk.Distance) + Math.Max(0, yuk.Width));
                        if (seritX1 > seritX0)
                        {
                            MseUstYukEkle(q * (seritX1 - seritX0), (seritX0 + seritX1) / 2);
                        }

                        continue;
                }

                // Any other load type reaches this point as a point load at origin plus distance.
                // It is counted only if it lands on the block top.
                var tekilX = yukBaslangicX + Math.Max(0, yuk.Distance);
                if (tekilX >= yukBaslangicX && tekilX <= blokArkaX)
                {
                    MseUstYukEkle(q, tekilX);
                }
            }
        }

        var mseUstX = mseUstV > 1e-9 ? mseUstMx / mseUstV : 0;

        // Su basınçları.
        var catlak = CatlakSuyuGeometrisi(wall, settings);
        // Item1 of the crack-water geometry is the tension-crack depth zc, which is only reported.
        // Item2 is the depth of water standing in the crack and is used as a pressure below.
        var zc = catlak.Item1;
        double suH = 0;
        double suKol = 0;
        double onSu = 0;
        double onSuKol = 0;
        double arkaSuYuksekligi = 0;
        double onSuYuksekligi = 0;
        double arkaSu = 0;
        double arkaSuKol = 0;
        double dinamikSu = 0;
        double dinamikSuKol = 0;
        double catlakSu = 0;
        double catlakSuKol = 0;
        double? onSuTabanAlti = null;
        if (wall.HasGroundwater)
        {
            var suDerinlikleri = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
            // The back water height is Hp minus the water depth from the top, clamped to 0–Hr. Its
            // triangular resultant is 0.5·γw·h² at h / 3 above the base, so h = 2 with γw = 1
            // gives 2 t/m at 0.667 m.
            arkaSuYuksekligi = Math.Clamp(Hp - suDerinlikleri.Item1, 0, Hr);
            arkaSu = 0.5 * settings.GammaWater * arkaSuYuksekligi * arkaSuYuksekligi;
            arkaSuKol = arkaSuYuksekligi / 3;
            suH += arkaSu;
            suKol = arkaSuKol;
            var onYuzeyDerinligi = RetainingGeometry.PassiveSurfaceDepth(wall);
            // The front water is limited to the height below the passive-side surface.
            // onSuTabanAlti records how far the front water table lies below the founding level,
            // and is 0 when the table is at or above it.
            onSuYuksekligi = Math.Clamp(Hp - suDerinlikleri.Item2, 0, Math.Max(0, Hp - onYuzeyDerinligi));
            onSuTabanAlti = Math.Max(0, suDerinlikleri.Item2 - Hp);
            onSu = 0.5 * settings.GammaWater * onSuYuksekligi * onSuYuksekligi;
            onSuKol = onSuYuksekligi / 3;
            var dinamikSuBilgisi = DinamikSuBilgisi(wall, settings, kh > 1e-9);
            // The seismic water increment is added only when it is non-zero. Its arm is 0.4 times
            // Item2, and the water resultant arm becomes the force-weighted mean of the two.
            if (dinamikSuBilgisi.Item4 > 1e-12)
            {
                dinamikSu = dinamikSuBilgisi.Item4;
                dinamikSuKol = 0.4 * dinamikSuBilgisi.Item2;
                var suToplam = suH + dinamikSu;
                suKol = (suH * suKol + dinamikSu * dinamikSuKol) / Math.Max(1e-9, suToplam);
                suH = suToplam;
            }
        }

        if (catlak.Item2 > 1e-9)
        {
            var catlakDerinligi = catlak.Item2;
            catlakSu = 0.5 * settings.GammaWater * catlakDerinligi * catlakDerinligi;
            // Water in the crack presses triangularly over its depth d, with the largest pressure
            // at the crack bottom. The resultant therefore acts at Hr − 2d/3 above the base.
            catlakSuKol = Hr - 2 * catlakDerinligi / 3;
            var suToplam = suH + catlakSu;
            suKol = (suH * suKol + catlakSu * catlakSuKol) / Math.Max(1e-9, suToplam);
            suH = suToplam;
        }

        // Pasif direnç ve kuyu temel.
        var gomme = Math.Max(0, wall.Embedment);
        var Pp = PasifKuvvet(wall, settings, frontSoil, Kp, gomme);
        var kuyuTemel = wall.Template == RetainingTemplate.KuyuTemel;
        string kuyuPasifNotu = null;
        // For well foundations with the passive cap enabled, the passive force is capped using the
        // total driving thrust. The thrust total includes the static, seismic and surcharge parts
        // but not water.
        if (kuyuTemel && wall.KuyuPasifTavan)
        {
            var kuyuItkisiToplam = PaStatik + dPae + sursarjH;
            Pp = RetainingKuyuTemel.PasifTavan(Pp, kuyuItkisiToplam, true, out kuyuPasifNotu);
        }

        double kuyuN = 0;
        double kuyuH = 0;
        double kuyuM = 0;
        double kuyuX = 0;
        if (kuyuTemel)
        {
            KuyuUstYuku ustYuk = wall.KuyuUstYuku;
            if (ustYuk != null && ustYuk.Var)
            {
                var seviyeler = wall.KuyuSeviyeleri;
                // The top load of a well foundation acts at the centre of the topmost level's
                // width, measured from the back edge B. It is then shifted by the given
                // eccentricity and clamped to 0–B. The width falls back to the wall's top width
                // when no levels exist.
                var ustGenislik = seviyeler.Count > 0 ? Math.Max(0.15, seviyeler[seviyeler.Count - 1].GenislikM) : Math.Max(0.15, wall.TopWidth);
                kuyuX = Math.Clamp(B - ustGenislik / 2 + wall.KuyuUstYuku.EksantrisiteM, 0, B);
                kuyuN = wall.KuyuUstYuku.NTonM;
                kuyuH = wall.KuyuUstYuku.HTonM;
                kuyuM = wall.KuyuUstYuku.MTonM;
            }
        }

        // Taban kaldırma (uplift).
        var upliftArka = settings.GammaWater * arkaSuYuksekligi;
        // Uplift is a trapezoid under the base, with the back water pressure at x = B and the
        // front pressure at x = 0. Its arm from the toe is B(pOn + 2pArka) / (3(pOn + pArka)), so
        // back 2, front 0 and B = 4 give 4 t/m at 2.667 m.
        var upliftOn = settings.GammaWater * onSuYuksekligi;
        var uplift = 0.5 * (upliftArka + upliftOn) * B;
        var upliftX = uplift <= 1e-9 ? B / 2 : B * (upliftOn + 2 * upliftArka) / (3 * (upliftOn + upliftArka));
        // The vertical component of the soil thrust adds to the base normal and to the resisting
        // moment.
        var itkiDusey = (PaStatik + dPae) * sinItki;

        // Ankrajlar.
        var ankrajHukumleri = new List<AnkrajHukmu>();
        // Anchor results are split into stability components, used for sliding and overturning,
        // and base components, used for base pressure and eccentricity. The two sets are summed
        // separately.
        double ankrajStabX = 0;
        double ankrajStabY = 0;
        double ankrajStabM = 0;
        double ankrajTabanX = 0;
        double ankrajTabanY = 0;
        double ankrajTabanM = 0;
        var tasPasifAnkraj = RetainingAnkraj.TasPasifGecerli(wall);
        // Anchors count for reinforced-concrete walls, or for stone walls that pass
        // TasPasifGecerli. For any other wall, the rows are left untouched but ignored in the
        // analysis, and a note explains why.
        var ankrajGecerli = wall.WallType == RetainingWallType.ReinforcedConcrete || tasPasifAnkraj;
        var ankrajNotu = string.Empty;
        if (wall.Ankrajlar.Count > 0 && !ankrajGecerli)
        {
            ankrajNotu = $"  •  ANKRAJ: bu duvar {RetainingRaporSablon.TipAdi(wall.WallType)} olduğu için {wall.Ankrajlar.Count} ankraj sırası HESABA KATILMADI. Ankraj başlığı yoğunlaşmış "
                         + "bir kuvveti gövdeye aktarır; bunu taşıyabilen tek gövde betonarmedir (yığmada başlık bölgesi ezilir, gabionda sepet yırtılır, toprakarmede panel zımbalanır). Ankraj satırları KORUNDU: duvar tipini betonarmeye çevirirseniz yeniden hesaba girerler."
                         + (wall.WallType == RetainingWallType.Stone ? "  Taş duvarda PASİF ankraj / rock bolt için duvar parametrelerindeki \"Taş duvarda pasif ankraj\" kutusunu işaretleyin." : string.Empty);
        }

        if (wall.Ankrajlar.Count > 0 && ankrajGecerli)
        {
            var ankrajTabanDerinligi = Math.Max(0.1, RetainingGeometry.TemelTabanDerinligi(wall));
            // Rows are processed in increasing depth. The Kranz check and the well-foundation
            // table pair this list index by index with wall.Ankrajlar re-sorted the same way, so
            // the sort key must stay the same in all three places.
            foreach (var girilenSira in wall.Ankrajlar.OrderBy(x => x.DerinlikM))
            {
                // Passive stone rows work on a copy and pass the steel and bond factors to Hukum.
                // Active rows pass null for both factors.
                var sira = tasPasifAnkraj ? RetainingAnkraj.PasifKopya(girilenSira) : girilenSira;
                var gammaCelik = RetainingAnkraj.GammaCelikFor(wall, settings);
                var gammaAderans = RetainingAnkraj.GammaAderansFor(wall, settings);
                var hukum = tasPasifAnkraj
                    ? RetainingAnkraj.Hukum(sira, ankrajTabanDerinligi, soil.Phi, settings.EtkinAnkrajDelgiCapiM, gammaCelik, gammaAderans)
                    : RetainingAnkraj.Hukum(sira, ankrajTabanDerinligi, soil.Phi, settings.EtkinAnkrajDelgiCapiM, null, null);
                if (tasPasifAnkraj)
                {
                    var inv = CultureInfo.InvariantCulture;
                    var (siyrilma, gommeBoyu, siyrilmaYeterli) = RetainingAnkraj.GovdeSiyrilma(wall, sira, settings.EtkinAnkrajDelgiCapiM, settings.TasHarcBagDayanimiKpa, gammaAderans, hukum.TasarimKapasitesiTon);
                    string siyrilmaTr;
                    string siyrilmaEn;
                    // The pullout text has three outcomes. It reports no check when the bond
                    // strength is missing or the head-level thickness is not found, and otherwise
                    // prints the formula and compares it with the design capacity.
                    if (settings.TasHarcBagDayanimiKpa <= 1e-9)
                    {
                        siyrilmaTr = " Taş gövdede çubuk sıyrılması: taş–harç bağ dayanımı GİRİLMEDİ (Ayarlar › Ankraj) — tahkik YAPILMADI.";
                        siyrilmaEn = " Bar pullout in the stone body: stone–mortar bond strength NOT ENTERED (Settings › Anchor) — check NOT performed.";
                    }
                    else if (double.IsNaN(siyrilma))
                    {
                        siyrilmaTr = " Taş gövdede çubuk sıyrılması: başlık kotunda gövde kalınlığı bulunamadı — tahkik YAPILMADI.";
                        siyrilmaEn = " Bar pullout in the stone body: wall thickness at the head level not found — check NOT performed.";
                    }
                    else
                    {
                        var formul = string.Format(inv, "R = π·D·L·τ/γa = π·{0:0.###}·{1:0.##}·{2:0.#} kPa/{3:0.00} = {4:0.##} t",
                            settings.EtkinAnkrajDelgiCapiM, gommeBoyu, settings.TasHarcBagDayanimiKpa, gammaAderans, siyrilma);
                        var kiyas = string.Format(inv, "{0} Td = {1:0.##} t", siyrilmaYeterli == false ? "<" : "≥", hukum.TasarimKapasitesiTon);
                        siyrilmaTr = $" Taş gövdede çubuk sıyrılması (L = başlık kotunda gövde kalınlığı): {formul} {kiyas} — "
                                     + (siyrilmaYeterli == false ? "YETERSİZ (uyarı; Td kırpılmadı)." : siyrilmaYeterli == true ? "YETERLİ." : "Td yok, kıyas yapılmadı.");
                        siyrilmaEn = $" Bar pullout in the stone body (L = wall thickness at the head level): {formul} {kiyas} — "
                                     + (siyrilmaYeterli == false ? "INADEQUATE (warning; Td not reduced)." : siyrilmaYeterli == true ? "ADEQUATE." : "no Td, not compared.");
                    }

                    // The pullout values and both language texts are attached to the ruling with a
                    // record with-expression. The ruling still counts in sliding and overturning
                    // even when pullout is inadequate.
                    hukum = hukum with
                    {
                        GovdeSiyrilmaTon = siyrilma,
                        GovdeGommeBoyuM = gommeBoyu,
                        GovdeSiyrilmaYeterli = siyrilmaYeterli,
                        Gerekce = hukum.Gerekce + OrtakDil.Sec(
                            string.Format(inv, " TAŞ DUVAR — pasif çubuk/rock bolt: yalnız kayma/devrilmede direnç (Td); taban basıncına ve kesit kuvvetlerine girmez. Katsayılar Ayarlar › Ankraj: γs = {0:0.00}, γa = {1:0.00}.", gammaCelik, gammaAderans)
                            + siyrilmaTr + " Başlık altı ezilme tahkiki KAYNAK/GİRDİ BEKLİYOR (bu modülde yapılmadı).",
                            string.Format(inv, " STONE WALL — passive bar/rock bolt: resistance in sliding/overturning only (Td); not included in base pressure or section forces. Factors from Settings › Anchor: γs = {0:0.00}, γa = {1:0.00}.", gammaCelik, gammaAderans)
                            + siyrilmaEn + " Bearing under the head is NOT checked (source/input pending).")
                    };
                    if (siyrilmaYeterli == false)
                    {
                        ankrajNotu += OrtakDil.Sec(
                            string.Format(inv, "  •  TAŞ ANKRAJ {0}: gövde içi çubuk sıyrılması {1:0.##} t < Td {2:0.##} t (uyarı).", sira.No, siyrilma, hukum.TasarimKapasitesiTon),
                            string.Format(inv, "  •  STONE ANCHOR {0}: bar pullout in the wall body {1:0.##} t < Td {2:0.##} t (warning).", sira.No, siyrilma, hukum.TasarimKapasitesiTon));
                    }
                }

                ankrajHukumleri.Add(hukum);
                var (stabAx, stabAy) = RetainingAnkraj.Bilesenler(hukum, sira, AnkrajEtkisi.Stabilite);
                var (tabanAx, tabanAy) = RetainingAnkraj.Bilesenler(hukum, sira, AnkrajEtkisi.Taban);
                ankrajStabX += stabAx;
                ankrajStabY += stabAy;
                ankrajTabanX += tabanAx;
                ankrajTabanY += tabanAy;
                var cizim = RetainingAnkraj.Cizim(wall, sira);
                var basX = cizim != null && cizim.Var ? Math.Max(0, cizim.Bas.X) : 0;
                // The horizontal anchor component acts at its height above the founding level. The
                // vertical component acts at the head's x from the drawing, or 0 when there is no
                // drawing. Both moments are taken about the toe.
                var ankrajKolu = Math.Max(0, ankrajTabanDerinligi - sira.DerinlikM);
                ankrajStabM += stabAx * ankrajKolu + stabAy * basX;
                ankrajTabanM += tabanAx * ankrajKolu + tabanAy * basX;
            }
        }

        // Devrilme.
        var Vnet = Vtoplam + itkiDusey - uplift + ankrajTabanY + kuyuN;
        // Vnet above combines the weights, the thrust's vertical part, the base-anchor vertical
        // and the well axial load, minus uplift. Inertia kh·W uses the gross weight sum. It
        // applies when the setting is on, and always for reinforced-soil walls; its arm is the
        // gross-weight centroid height, floored at 0.1.
        var atalet = settings.AtaletKhWDahil || wall.WallType == RetainingWallType.ReinforcedSoil ? kh * ataletBrut : 0;
        var ataletKol = ataletBrut > 1e-9 ? Math.Max(0.1, ataletBrutMoment / ataletBrut) : 0.1;
        var itkiDuseyDirenc = itkiDusey;
        // Htoplam is the horizontal demand: the thrust component along the base plus water,
        // surcharge, inertia and the well shear.
        var Htoplam = (PaStatik + dPae) * cosItki + suH + sursarjH + atalet + kuyuH;
        // The well shear acts at the founding depth Hp, floored at 0.1. The arm is 0 when there is
        // no shear or moment.
        var kuyuKol = kuyuH > 1e-9 || kuyuM > 1e-9 ? Math.Max(0.1, Hp) : 0;
        // The overturning moment about the toe includes the uplift moment.
        var Mdev = kuyuM + kuyuH * kuyuKol
                   + (PaStatik * kolStatik + dPae * dinamikKolBoyu * DinamikKolOrani(settings)) * cosItki
                   + suH * suKol + sursarjM + atalet * ataletKol + uplift * upliftX;
        // Passive resistance enters overturning only when the setting allows it, as Pp at one
        // third of the embedment.
        var pasifDevM = settings.DevrilmedePasifKatilsin ? Pp * gomme / 3 : 0;
        // Each resisting weight uses its own arm from the toe, and the wall centroid x is floored
        // at 0. Front water, the thrust's vertical part, anchor stability moments and the well
        // axial load also resist.
        var Mdir = W * Math.Max(0, gCentroidX) + heelW * heelX + payandaM + burunW * burunX + pasifDevM
                   + onSu * onSuKol + itkiDuseyDirenc * itkiX + ankrajStabM + kuyuN * kuyuX;
        // A ratio of 999 marks "no overturning moment" instead of dividing by zero.
        var devrilmeOrani = Mdev <= 1e-9 ? 999 : Mdir / Mdev;
        var devirenMoment = Mdev;
        var direnenMoment = Mdir;
        var pivotNotu = string.Empty;
        if (RetainingTasTemel.DxfKuraliGecerli(wall))
        {
            // With the stone-footing rule applied, the footing projection is removed from the body
            // weight. Moments are then retaken about the pivot xp, and the uplift arm shifts by
            // xp. This pivot sum covers the body, heel soil, passive, front water and the thrust's
            // vertical part.
            var pivot = RetainingTasTemel.DxfPivot(wall);
            if (pivot.Uygulandi)
            {
                var cikintiW = pivot.CikintiAlanM2 * gamma * earthVertFavorFactor;
                var Wgovde = Math.Max(1e-9, W - cikintiW);
                var xGovde = (W * gCentroidX - cikintiW * pivot.CikintiCx) / Wgovde;
                var xp = pivot.Xp;
                var MdirPivot = Wgovde * (xGovde - xp) + heelW * (heelX - xp) + pasifDevM + onSu * onSuKol + itkiDuseyDirenc * (itkiX - xp);
                var MdevPivot = Mdev - uplift * xp;
                devrilmeOrani = MdevPivot <= 1e-9 ? 999 : Math.Max(0, MdirPivot) / MdevPivot;
                devirenMoment = MdevPivot;
                direnenMoment = MdirPivot;
            }

            if (!string.IsNullOrEmpty(pivot.Mesaj))
            {
                pivotNotu = (pivot.Uyari ? "  •  UYARI: " : "  •  ") + pivot.Mesaj;
            }
        }

        // The base-key pivot is only tried for reinforced-concrete walls whose anchor stability
        // moment and well loads are all zero.
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.HasBaseKey && wall.WallPolygon.Count >= 3
            && Math.Abs(ankrajStabM) < 1e-9 && Math.Abs(kuyuM) < 1e-9 && Math.Abs(kuyuH) < 1e-9 && Math.Abs(kuyuN) < 1e-9)
        {
            var disDerinligi = RetainingGeometry.AnahtarDerinligi(wall);
            var yMinP = wall.WallPolygon.Min(q => q.Y);
            var disUcX = wall.WallPolygon.Where(q => Math.Abs(q.Y - yMinP) < 1e-6).Select(q => q.X).DefaultIfEmpty(double.MaxValue).Min();
            var polyMinX = wall.WallPolygon.Min(q => q.X);
            // The key tip is used as the pivot when the key is deeper than 1e-6, the polygon
            // reaches below y = 0, and the lowest point lies within 0.15 m of the front edge.
            // Otherwise the note names the slab toe as the pivot.
            if (disDerinligi > 1e-6 && yMinP < -1e-6 && disUcX - polyMinX <= 0.150001)
            {
                var pivotX = disUcX;
                var Hyatay = (PaStatik + dPae) * cosItki + suH + sursarjH + atalet;
                var pasifDis = settings.DevrilmedePasifKatilsin
                    ? PasifKuvvet(wall, settings, frontSoil, Kp, gomme + disDerinligi) * (gomme + disDerinligi) / 3
                    : 0;
                // About the key tip, the horizontal demand gains an arm of d, and uplift is
                // shifted by the pivot x. Each resisting term is re-armed by subtracting pivotX.
                // Passive is recomputed over D + d and acts at (D + d) / 3.
                var MdevDis = Mdev + disDerinligi * Hyatay - uplift * pivotX;
                var MdirDis = W * (Math.Max(0, gCentroidX) - pivotX) + heelW * (heelX - pivotX) + (payandaM - payandaW * pivotX)
                              + burunW * (burunX - pivotX) + pasifDis + onSu * (onSuKol + disDerinligi) + itkiDuseyDirenc * (itkiX - pivotX);
                devrilmeOrani = MdevDis <= 1e-9 ? 999 : Math.Max(0, MdirDis) / MdevDis;
                devirenMoment = MdevDis;
                direnenMoment = MdirDis;
                pivotNotu += OrtakDil.Sec(
                    FormattableString.Invariant($"  •  Devrilme pivotu DİŞ UCUNDA (x={pivotX:0.00} m, d={disDerinligi:0.00} m): aktif kol +d, pasif D+d integrali tam mobilize, diş altı zemin bloğu eklenmedi."),
                    FormattableString.Invariant($"  •  Overturning pivot at the KEY TIP (x={pivotX:0.00} m, d={disDerinligi:0.00} m): active arm +d, passive over D+d fully mobilised, soil block under the key not added."));
            }
            else
            {
                pivotNotu += OrtakDil.Sec("  •  Devrilme pivotu: plak burnu (diş burunla hizalı değil).", "  •  Overturning pivot: toe of the slab (key not flush with the toe).");
            }
        }

        // Taban basıncı ve taşıma gücü.
        var pasifTasarim = Pp / Math.Max(1e-6, settings.GammaRPassive);
        // For base pressure, the stability anchor moment is swapped for the base anchor moment.
        // The overturning passive moment is replaced by a passive force limited to Htoplam.
        var pasifTaban = settings.DevrilmedePasifKatilsin ? Math.Min(Pp, Math.Max(0, Htoplam)) * gomme / 3 : 0;
        var MdirTaban = Mdir - ankrajStabM + ankrajTabanM - pasifDevM + pasifTaban;
        var etaIsaretli = RetainingGeometry.TabanEgimiIsaretliDeg(wall);
        var eta = Math.Abs(etaIsaretli);
        var tabanEgik = eta > 1e-6;
        // A sloped base is favourable when the sign of the tilt matches the sign of the horizontal
        // demand. sEta = ±1 then sets the signs used inside TabanNormal and TabanTegetsel.
        var egimElverisli = !tabanEgik || (etaIsaretli > 0) == (Htoplam >= 0);
        var etaRad = eta * Deg;
        var cosEta = tabanEgik ? Math.Cos(etaRad) : 1;
        var sinEta = tabanEgik ? Math.Sin(etaRad) : 0;
        var sEta = egimElverisli ? 1.0 : -1.0;
        // The base normal adds the reinforced-soil block-top load, while the tangential force does
        // not. For V = 100, H = 30 and a favourable 10° base, N = 98.5 + 5.2 = 103.7 and T = 29.5
        // − 17.4 = 12.2.
        var N = TabanNormal(Vnet + mseUstV, Htoplam);
        var T = TabanTegetsel(Vnet, Htoplam);
        var Bt = tabanEgik ? B / Math.Max(0.2, cosEta) : B;
        // xt is measured from the toe along the base, and the eccentricity is positive when the
        // resultant shifts toward the toe. When N is negligible, the resultant is put at mid-base.
        var xt = N <= 1e-9 ? Bt / 2 : (MdirTaban + mseUstMx - Mdev) / N;
        var ecc = Bt / 2 - xt;
        var qOrt = N / Math.Max(0.01, Bt);
        var yariTemas = Bt / 2 - Math.Abs(ecc);
        double q1;
        double q2;
        // Within the middle third the pressure is trapezoidal. For N = 100, Bt = 4 and e = 0.5,
        // qOrt = 25, q1 = 43.75 and q2 = 6.25.
        if (Math.Abs(ecc) <= Bt / 6 + 1e-12)
        {
            q1 = qOrt * (1 + 6 * Math.Abs(ecc) / Bt);
            q2 = qOrt * (1 - 6 * Math.Abs(ecc) / Bt);
        }
        else if (yariTemas > 1e-6 && N > 1e-9)
        {
            // Outside the middle third, only a triangle of length 3·(Bt/2 − |e|) is in contact.
            // For e = 1 the contact is 3 m and q1 = 200 / 3 ≈ 66.7.
            var temasBoyu = 3 * yariTemas;
            q1 = 2 * N / temasBoyu;
            q2 = 0;
        }
        else
        {
            // When the resultant falls outside the base or there is no normal load, a 9999
            // sentinel stands in for q1.
            q1 = 9999;
            q2 = 0;
        }

        // The effective width is Bt − 2|e|, floored at 0.01. It feeds both the bearing resistance
        // and the load-inclination factors.
        var Befektif = Math.Max(0.01, Bt - 2 * Math.Abs(ecc));
        var onEgim = RetainingGeometry.OnArazitEgimiDeg(wall);
        // The optional egiklikV and egiklikH replace this case's own loads, but only for the
        // inclination factors. The pressure demand q1 still uses this case's loads.
        var Vegiklik = TabanNormal((egiklikV ?? Vnet) + mseUstV, egiklikH ?? Htoplam);
        var Hegiklik = tabanEgik ? Math.Max(0, TabanTegetsel(egiklikV ?? Vnet, egiklikH ?? Htoplam)) : egiklikH ?? Htoplam;
        var tabanPhi = Math.Clamp(baseSoil.Phi, 0, 45);
        var gecersizlikNedeni = string.Empty;
        // The validity reasons are checked in order, and the first one that applies is kept. This
        // only happens when the base is sloped and the slope factors are enabled.
        if (tabanEgik && settings.TasimaEgimFaktorleri)
        {
            var duzeltme = DuzeltmeKatsayilari(settings, baseSoil.Phi, TasimaKohezyonu(baseSoil), Math.Max(0, wall.Embedment), Befektif, Vegiklik, Hegiklik, 10, 10, onEgim, eta);
            if (duzeltme.Bq <= 1e-9 || duzeltme.Bg <= 1e-9)
            {
                gecersizlikNedeni = "b katsayısı ≤ 0";
            }
            else if (tabanPhi > 1e-6 && eta >= tabanPhi - 1e-9)
            {
                gecersizlikNedeni = FormattableString.Invariant($"η = {eta:0.0}° ≥ φ = {tabanPhi:0.#}°");
            }
            else if (eta + onEgim >= 89.999999999)
            {
                gecersizlikNedeni = FormattableString.Invariant($"η + β = {eta + onEgim:0.0}° ≥ 90°");
            }
        }

        var yontemDisi = gecersizlikNedeni.Length > 0;
        var mevcutDuvar = RetainingGeometry.MevcutDuvarMi(wall);
        // Design mode for a new wall flags a sloped base that is unfavourable or steeper than 15°.
        // Existing walls are exempt.
        var tasarimKipiUyarisi = tabanEgik && !mevcutDuvar && (!egimElverisli || eta > 15.000000001);
        var qt = BearingResistance(baseSoil, wall.Embedment, Befektif, Vegiklik, Hegiklik, settings, onSuYuksekligi, null, onEgim, eta, onSuTabanAlti);
        double tasimaOrani;
        // The net check subtracts the effective overburden q0 from both sides. For q1 = 50, q0 =
        // 10, qt = 60 and γR = 1.4, it gives 40 / (60 − 7.14) = 0.757, while the gross check gives
        // 50 / 60 = 0.833.
        if (settings.TasimaNetKontrol)
        {
            var netOnYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
            var netSuDerinligi = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item2 : double.MaxValue;
            var q0 = EfektifOrtuYuku(wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils, RetainingGeometry.TemelTabanDerinligi(wall), netOnYuzey, netSuDerinligi, settings.GammaWater);
            var qNet = Math.Max(0, q1 - q0);
            var qtNet = Math.Max(1e-6, qt - q0 / Math.Max(0.1, settings.GammaRBearing));
            tasimaOrani = qNet <= 0 ? 0 : qNet / qtNet;
        }
        else
        {
            tasimaOrani = q1 <= 0 ? 0 : q1 / Math.Max(1e-6, qt);
        }

        // Anahtar (taban dişi).
        var anahtarDerinligi = RetainingGeometry.AnahtarDerinligi(wall);
        // A base key lowers the sliding plane to the key bottom. Passive is recomputed over D + d,
        // and the active thrust gained between Hp and Hp + d is added as extra demand.
        var anahtarGenisligi = RetainingGeometry.AnahtarGenisligi(wall);
        var PpAnahtar = Pp;
        double anahtarItki = 0;
        double anahtarZemin = 0;
        double anahtarUplift = 0;
        var anahtarVar = anahtarDerinligi > 1e-6;
        if (anahtarVar)
        {
            PpAnahtar = PasifKuvvet(wall, settings, frontSoil, Kp, gomme + anahtarDerinligi);
            var paTaban = EarthResultant(wall, settings, kh, kvForTheta, 1, Hp, anahtarDerinligi, null, null).Item1;
            var paDisDibi = EarthResultant(wall, settings, kh, kvForTheta, 1, Hp + anahtarDerinligi, anahtarDerinligi, null, null).Item1;
            anahtarItki += Math.Max(0, paDisDibi - paTaban) * cosItki;
            if (arkaSuYuksekligi > 1e-9)
            {
                // Back water grows over the key depth by 0.5·γw·((h + d)² − h²). For h = 2 and d =
                // 0.5, this adds 1.125.
                anahtarItki += 0.5 * settings.GammaWater * ((arkaSuYuksekligi + anahtarDerinligi) * (arkaSuYuksekligi + anahtarDerinligi) - arkaSuYuksekligi * arkaSuYuksekligi);
            }

            // The soil block carried above the new plane spans B minus the key width and is d
            // deep. It uses the saturated unit weight when key uplift applies, which is γw·d over
            // the whole base width B.
            var disArkasiGenislik = Math.Max(0, B - anahtarGenisligi);
            if (wall.HasGroundwater && uplift > 1e-9)
            {
                anahtarUplift = settings.GammaWater * anahtarDerinligi * B;
            }

            var disGama = anahtarUplift > 1e-9 ? Math.Max(0.1, baseSoil.GammaSat) : Math.Max(0.1, baseSoil.Gamma);
            anahtarZemin = disArkasiGenislik * anahtarDerinligi * disGama;
        }

        // Kayma.
        var NkaymaV = Math.Max(0, Vnet - ankrajTabanY + ankrajStabY + anahtarZemin - anahtarUplift);
        // The sliding normal swaps the base anchor vertical for the stability anchor vertical,
        // adds the key soil, subtracts key uplift, and is floored at 0.
        var Hkayma = Htoplam + anahtarItki;
        var Nkayma = tabanEgik ? Math.Max(0, TabanNormal(NkaymaV, Hkayma)) : NkaymaV;
        // The seismic resistance factors are used whenever kh > 1e-9, and the static factors
        // otherwise.
        var gammaRh = kh > 1e-9 ? settings.GammaRSliding : settings.GammaRSlidingStatic;
        double adhezyon = 0;
        double anahtarKohezyon = 0;
        double temasGenisligi = 0;
        var gammaRdev = kh > 1e-9 ? settings.GammaRDev : settings.GammaRDevStatic;
        var cuEksik = false;
        var cuKabul = false;
        var cu = Math.Max(0, baseSoil.Cu);
        // An undrained base with cu = 0 either takes c′ as cu when the user confirmed it and c′ >
        // 0, or adds a stop note. A missing cu is never silently treated as zero resistance.
        if (wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz && cu <= 1e-9)
        {
            if (wall.DrenajsizCuEsitCOnay && baseSoil.Cohesion > 1e-9)
            {
                cu = baseSoil.Cohesion;
                cuKabul = true;
            }
            else
            {
                cuEksik = true;
                durdurmaNotlari.Add(baseSoil.Cohesion > 1e-9
                    ? "Drenajsız analiz seçildi ancak temel zemininde (" + baseSoil.Name + ") cu = 0. cu'yu kontrol edin ya da c′ = cu kabulünü onaylayın (ANALİZ)."
                    : "Drenajsız analiz seçildi ancak temel zemininde (" + baseSoil.Name + ") cu = 0 ve c′ = 0. cu'yu girin.");
            }
        }

        double Rth;
        if (wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz)
        {
            // Undrained resistance is cu over the compressed width: the full Bt inside the middle
            // third, or 3·(Bt/2 − |e|) outside it. The result is divided by γRh and is 0 when cu
            // is missing.
            var drenajsizTemas = Math.Abs(ecc) <= Bt / 6 + 1e-12 ? Bt : Math.Max(0, 3 * yariTemas);
            Rth = cuEksik ? 0 : drenajsizTemas * cu / Math.Max(1e-6, gammaRh);
        }
        else
        {
            var tanDelta = TabanTanDelta(wall, settings, baseSoil).Item1;
            var tanEtkin = tanDelta;
            double kohezyonDirenci = 0;
            if (anahtarVar)
            {
                // With a key the plane passes through soil, so the friction becomes the larger of
                // the base tan δ and tan φ, and full cohesion acts over the contact width.
                tanEtkin = Math.Max(tanDelta, Math.Tan(Math.Clamp(baseSoil.Phi, 0, 45) * Deg));
                var anahtarTemas = Math.Abs(ecc) <= Bt / 6 + 1e-12 ? Bt : Math.Max(0, 3 * yariTemas);
                kohezyonDirenci = Math.Max(0, baseSoil.Cohesion) * anahtarTemas;
                anahtarKohezyon = kohezyonDirenci;
                temasGenisligi = anahtarTemas;
            }
            else if (settings.TabanAdhezyonOrani > 1e-9 && baseSoil.Cohesion > 1e-9)
            {
                var adhezyonTemas = Math.Abs(ecc) <= Bt / 6 + 1e-12 ? Bt : Math.Max(0, 3 * yariTemas);
                kohezyonDirenci = Math.Clamp(settings.TabanAdhezyonOrani, 0, 1) * Math.Max(0, baseSoil.Cohesion) * adhezyonTemas;
                adhezyon = kohezyonDirenci;
            }

            Rth = (Math.Max(0, Nkayma) * tanEtkin + kohezyonDirenci) / Math.Max(1e-6, gammaRh);
        }

        var Rpt = PpAnahtar / Math.Max(1e-6, settings.GammaRPassive);
        var Tkayma = tabanEgik ? TabanTegetsel(NkaymaV, Hkayma) : Hkayma;
        // Only 0.3 of the design passive force counts. The passive, front-water and anchor
        // resistances are horizontal, so each is scaled by cosη to act along the base.
        var kaymaDirenci = Rth + (0.3 * Rpt + onSu + ankrajStabX) * cosEta;
        var kaymaOrani = Tkayma <= 1e-9 ? 999 : kaymaDirenci / Tkayma;
        // The eccentricity limit is Bt/6 in static cases. In seismic cases it can be relaxed to
        // Bt/4 or Bt/3 by setting, so Bt = 4 with the one-third option allows |e| up to 1.333.
        var eksantrisiteBoleni = kh > 1e-9
            ? settings.DepremEksantrisiteSiniri switch
            {
                RetainingEksantrisiteSiniri.DortteBir => 4.0,
                RetainingEksantrisiteSiniri.UcteBir => 3.0,
                _ => 6.0
            }
            : 6.0;
        var cekme = q2 < 0 || Math.Abs(ecc) > Bt / eksantrisiteBoleni;
        var temasYok = yariTemas <= 1e-6 || N <= 1e-9;
        // Stop notes are deduplicated and joined. Any stop note overrides the ratios with 0 for
        // overturning and sliding and 9999 for bearing, so no result looks safe.
        var durmaNedeni = durdurmaNotlari.Count > 0 ? string.Join("  •  ", durdurmaNotlari.Distinct()) : null;
        if (durmaNedeni != null)
        {
            devrilmeOrani = 0;
            kaymaOrani = 0;
            tasimaOrani = 9999;
        }

        // Durum metni ve uyarılar.
        var durum = durmaNedeni != null ? "HESAP DURDU — " + durmaNedeni
            : temasYok ? "Bileşke taban dışında ya da net düşey yük yok — temas kurulamıyor."
            : cekme ? OrtakDil.Sec("Tabanda çekme / negatif basınç oluşuyor.", "Tension / negative pressure develops at the base.")
            : tasimaOrani > 1 ? "Taşıma gücü yetersiz."
            : kaymaOrani < 1 ? "Yatayda kayma yetersiz."
            : devrilmeOrani < gammaRdev ? "Devrilme güvenliği yetersiz."
            : "Taşıma, kayma ve devrilme kontrolleri uygun.";
        // This warning applies only to seismic cases with groundwater and r above 1.
        if (wall.HasGroundwater && wall.R > 1.000000001 && kh > 1e-9)
        {
            durum += OrtakDil.Sec("  •  UYARI: Sulu/doygun zeminde r>1 (TBDY 16.12.2.2) — r=1 önerilir.", "  •  WARNING: r>1 in saturated/submerged soil (TBDY 16.12.2.2) — r=1 is recommended.");
        }

        durum += ankrajNotu;
        if (tabanEgik)
        {
            if (!egimElverisli)
            {
                durum += FormattableString.Invariant($"  •  UYARI: TABAN EĞİMİ ELVERİŞSİZ YÖNDE (η = {eta:0.0}°, burun tarafı derin; bileşke tabandan uzaklaşıyor) — N küçülür, T büyür.");
            }

            if (yontemDisi)
            {
                durum = durum + "  •  UYARI: TABAN EĞİMİ — yöntem geçerlilik sınırı dışında (" + gecersizlikNedeni + ") — sonuç yaklaşıktır; raporda KULLANICI KABULÜ belirtilir.";
            }

            if (tasarimKipiUyarisi)
            {
                durum += FormattableString.Invariant($"  •  UYARI: TASARIM kipinde taban eğimi yalnız elverişli yönde ve en fazla {15:0}° olabilir (η = {etaIsaretli:+0.0;-0.0}°) — daha dik taban için kademeli taban önerilir. Mevcut duvar kesiti ise DXF içe aktarma kipini kullanın.");
            }
        }

        // Only the first soil warning is added to the status text.
        if (zeminUyarilari.Count > 0)
        {
            durum = durum + "  •  " + zeminUyarilari[0];
        }

        durum += pivotNotu;
        if (karmaOran > 1.000000001 && OrtakDil.HedefDilMi)
        {
            durum += OrtakDil.K("  •  KARMA KAMA: dar dolgu — kayma düzlemi doğal zemine giriyor; itki karma kama çözümüyle ×{0:0.00} artırıldı (yalnız stabilite itkisi; yaklaşık).", new object[] { karmaOran });
        }
        else if (karmaOran > 1.000000001)
        {
            durum += OrtakDil.Sec(
                "  •  KARMA KAMA: dar dolgu — kayma düzlemi doğal zemine giriyor; itki karma kama çözümüyle ×" + karmaOran.ToString("0.00", OrtakDil.Kultur) + " artırıldı (yalnız stabilite itkisi; yaklaşık).",
                "  •  MIXED WEDGE: narrow backfill — the sliding plane enters the natural ground; thrust increased ×" + karmaOran.ToString("0.00", OrtakDil.Kultur) + " by the mixed-wedge solution (stability thrust only; approximate).");
        }

        if (kh > 1e-9)
        {
            if (wall.RetainedSoils.Any(x => x.Phi <= 1e-6))
            {
                durum += OrtakDil.Sec(
                    "  •  UYARI: arka zeminde φ = 0 tabaka var — TBDY/Mononobe-Okabe formülünde Kae = Ka = 1 olduğundan bu tabakada deprem ek itkisi SIFIR çıkar (kohezyonlu zeminde atalet etkisi bu formülde yok); sahaya özel dinamik doğrulama yapın.",
                    "  •  WARNING: φ = 0 layer behind the wall — in the TBDY/Mononobe-Okabe formula Kae = Ka = 1, so the seismic increment is ZERO for this layer (inertia of cohesive soil is not captured); verify with a site-specific dynamic analysis.");
            }
        }

        var cikma = RetainingTasTemel.Cikma(wall);
        if (cikma.Uygulanir)
        {
            durum = durum + (cikma.Uygun ? "  •  " : "  •  UYARI: ") + cikma.Gerekce;
        }

        if (wall.HasReliefSlab && wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            var yukAzaltmaHukmu = RetainingYukAzaltma.Yeterli(wall);
            if (!string.IsNullOrEmpty(yukAzaltmaHukmu.Gerekce))
            {
                durum = durum + (yukAzaltmaHukmu.Sayiliyor ? "  •  " : "  •  UYARI: ") + yukAzaltmaHukmu.Gerekce;
            }

            var dosemeKotu = RetainingYukAzaltma.DosemeKotu(wall, Hp);
            if (yukAzaltmaHukmu.Sayiliyor && wall.Surcharges.Any(x => x.Type != RetainingLoadType.Infinite && x.DepthFromWallTop < dosemeKotu))
            {
                durum += "  •  Not: Şerit/çizgisel/tekil sürşarj basıncı döşemeyle kesilmez (v1) — güvenli taraf.";
            }

            RetainingYukAzaltma.DosemeTahkik konsolTahkiki = RetainingYukAzaltma.KonsolTahkiki(wall, settings);
            if (konsolTahkiki != null && !string.IsNullOrEmpty(konsolTahkiki.Not))
            {
                durum = durum + (konsolTahkiki.Yeterli ? "  •  " : "  •  UYARI: ") + konsolTahkiki.Not;
            }
        }

        if (topukUstuYukler.Count > 0)
        {
            var yukAdlari = string.Join("\", \"", topukUstuYukler);
            durum = durum + "  •  " + OrtakDil.Sec(
                FormattableString.Invariant($"Not: \"{yukAdlari}\" yükü (ya da bir kısmı) topuk üstünde, sanal düzlemin önündedir (düzlem gövde yüzünden {sursarjKaydirma:0.00} m); bu kısım düzleme yatay itki vermez ve devrilme/kaymada lehte düşey yük olarak SAYILMADI. Mesafe gövdenin arka üst köşesinden ölçülür."),
                FormattableString.Invariant($"Note: load \"{yukAdlari}\" lies (wholly or partly) above the heel, in front of the virtual plane ({sursarjKaydirma:0.00} m from the stem face); that part exerts no horizontal thrust on the plane and was NOT counted as a favourable vertical load in overturning/sliding. The distance is measured from the upper back corner of the stem."));
        }

        // Taş gövde derz taraması.
        double derzOrani = 999;
        // The stone joint scan adds sliding, eccentricity, crushing and body–footing overturning
        // checks at joints throughout the stone body.
        double derzKotu = 0;
        var derzNoktalari = new List<RetainingDerzNokta>();
        var kesitNoktalari = new List<TasKesitNokta>();
        TasKesitSonucu kesitOzeti = null;
        var derzDevrilme = double.NaN;
        double derzDirenen = 0;
        double derzDeviren = 0;
        if (derzTaramasi && wall.WallType == RetainingWallType.Stone && wall.WallPolygon.Count >= 3)
        {
            var ustY = RetainingGeometry.WallTopY(wall);
            var tasGama = settings.StoneUnitWeight;
            var derzSuKotu = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1 : double.MaxValue;
            var govdeYuksekligi = RetainingHatil.TasGovdeYuksekligi(wall);
            // The joint spacing is a thirtieth of the body height, clamped to 0.15–0.4 m. A 6 m
            // body gets steps of 0.2 m and joints from 0.3 to 5.7 m, which is 28 levels.
            var adim = Math.Clamp(govdeYuksekligi / 30, 0.15, 0.4);
            var hatilSeviyeleri = RetainingHatil.Seviyeler(wall);
            var hatilaDenk = 0;
            var kotlar = new List<double>();
            for (var kot = 0.3; kot < govdeYuksekligi - 0.15; kot += adim)
            {
                kotlar.Add(kot);
            }

            foreach (var kritikKot in RetainingGeometry.KritikKotlar(wall))
            {
                var kritikDerinlik = ustY - kritikKot;
                // Each critical level becomes a depth and is checked 0.01 m below itself, as long
                // as it lies between 0.25 m and 0.1 m short of the body base.
                if (kritikDerinlik > 0.25 && kritikDerinlik < govdeYuksekligi - 0.1)
                {
                    kotlar.Add(kritikDerinlik + 0.01);
                }
            }

            // With a concrete base, the body–footing joint is placed 0.001 m above the body
            // bottom. This exact depth is matched later to pick out the footing-joint overturning.
            var temelDerziKotu = wall.HasConcreteBase ? govdeYuksekligi - 0.001 : double.NaN;
            if (wall.HasConcreteBase)
            {
                kotlar.Add(temelDerziKotu);
            }

            double birikenAlan = 0;
            // The weight above each joint is integrated in 0.05 m strips whose midpoints start at
            // 0.025. The strip cursor persists between joints, so the joints must be visited in
            // ascending order for each strip to be added exactly once.
            var seritKotu = 0.025;
            double birikenMx = 0;
            double birikenMy = 0;
            foreach (var derz in kotlar.OrderBy(x => x))
            {
                for (; seritKotu < derz; seritKotu += 0.05)
                {
                    var seritY = ustY - seritKotu;
                    var seritArkaX = RetainingGeometry.RetainedBoundaryXAtY(wall, seritY);
                    var seritOnX = RetainingGeometry.PassiveBoundaryXAtY(wall, seritY);
                    var seritGenislik = Math.Max(0, seritArkaX - seritOnX);
                    birikenAlan += seritGenislik * 0.05;
                    birikenMx += (seritOnX + seritArkaX) / 2 * seritGenislik * 0.05;
                    birikenMy += seritKotu * seritGenislik * 0.05;
                }

                var ustAlan = birikenAlan;
                // A joint that coincides with a concrete band is counted and skipped. This happens
                // after strip integration, so the weight above it still accumulates.
                if (hatilSeviyeleri.Count > 0 && RetainingHatil.HatilaDenkGeliyor(derz, hatilSeviyeleri))
                {
                    hatilaDenk++;
                    continue;
                }

                var derzGenisligi = Math.Max(0.05, RetainingGeometry.RetainedBoundaryXAtY(wall, ustY - derz) - RetainingGeometry.PassiveBoundaryXAtY(wall, ustY - derz));
                var (hatilW, hatilMx, hatilMy) = RetainingHatil.FarkAgirligi(slabs, deltaLight, derz);
                var ustAgirlik = ustAlan * tasGama + hatilW;
                // The joint normal is the weight above the joint, including extra band weight,
                // times the vertical factor. Below the water level it is reduced by water pressure
                // over the joint width.
                var derzN = ustAgirlik * earthVerticalFactor;
                if (wall.HasGroundwater && derz > derzSuKotu)
                {
                    derzN -= settings.GammaWater * (derz - derzSuKotu) * derzGenisligi;
                }

                var derzDinamik = EarthResultant(wall, settings, kh, kvForTheta, 1, derz, 0, null, null);
                // When kh and kv are both zero, the dynamic resultant is reused as the static one
                // instead of being computed again.
                var derzStatik = Math.Abs(kh) < 1e-12 && Math.Abs(kvForTheta) < 1e-12
                    ? derzDinamik
                    : EarthResultant(wall, settings, 0, 0, 1, derz, 0, null, null);
                var derzItki = derzStatik.Item1 + Math.Max(0, derzDinamik.Item1 - derzStatik.Item1) * earthVerticalFactor;
                var derzItkiM = derzStatik.Item2 + Math.Max(0, derzDinamik.Item2 - derzStatik.Item2) * earthVerticalFactor;
                double derzItkiV = 0;
                double derzItkiVx = 0;
                if (settings.ItkiDuseyBileseniTasta && derzItki > 1e-9)
                {
                    // The thrust is tilted at the joint the same way as the whole wall, and its
                    // vertical part is added to the joint normal.
                    var derzItkiKolu = Math.Clamp(derzItkiM / derzItki, 0, derz);
                    var derzItkiDerinligi = Math.Clamp(derz - derzItkiKolu, 0.001, derz);
                    var derzPsi = RetainingGeometry.PsiAtDepth(wall, derzItkiDerinligi, psiProfile);
                    var derzItkiAcisi = Math.Clamp(Math.Clamp(SoilAtDepth(wall.RetainedSoils, derzItkiDerinligi).DeltaEtkin, 0, 45) + (90 - derzPsi), 0, 60) * Deg;
                    derzItkiV = derzItki * Math.Sin(derzItkiAcisi);
                    derzItkiVx = RetainingGeometry.RetainedBoundaryXAtY(wall, ustY - derzItkiDerinligi);
                    derzItki *= Math.Cos(derzItkiAcisi);
                    derzItkiM *= Math.Cos(derzItkiAcisi);
                    derzN += derzItkiV;
                }

                if (wall.HasGroundwater && derz > derzSuKotu)
                {
                    var derzSuYuksekligi = derz - derzSuKotu;
                    var derzSuItkisi = 0.5 * settings.GammaWater * derzSuYuksekligi * derzSuYuksekligi;
                    derzItki += derzSuItkisi;
                    derzItkiM += derzSuItkisi * derzSuYuksekligi / 3;
                }

                var derzAtalet = settings.AtaletKhWDahil ? kh * ustAgirlik : 0;
                derzItki += derzAtalet;
                // Inertia at the joint acts at the weight's centroid, so its arm is the joint
                // depth minus the centroid depth.
                var agirlikDerinligi = ustAgirlik > 1e-9 ? (birikenMy * tasGama + hatilMy) / ustAgirlik : 0;
                if (ustAlan > 1e-9)
                {
                    derzItkiM += derzAtalet * Math.Max(0, derz - agirlikDerinligi);
                }

                foreach (var yuk in wall.Surcharges.Where(x => x.Type != RetainingLoadType.Infinite))
                {
                    var (derzYukH, derzYukKol) = SurchargeHorizontalResultant(EtkinYuk(wall, yuk), Hp, RetainingGeometry.SursarjYukDerinligi(wall, yuk), derz, 0, SursarjKaSiniri(wall));
                    derzItki += derzYukH;
                    derzItkiM += derzYukH * derzYukKol;
                }

                var derzOnX = RetainingGeometry.PassiveBoundaryXAtY(wall, ustY - derz);
                var derzArkaX = RetainingGeometry.RetainedBoundaryXAtY(wall, ustY - derz);
                var derzOrtaX = (derzOnX + derzArkaX) / 2;
                var agirlikX = ustAgirlik > 1e-9 && ustAlan > 1e-9 ? (birikenMx * tasGama + hatilMx) / ustAgirlik : derzOrtaX;
                // The moment is taken about the joint centre. The weight's offset from the centre
                // and the thrust's vertical part each reduce the driving moment.
                var merkezMomenti = derzItkiM - ustAgirlik * earthVerticalFactor * (agirlikX - derzOrtaX);
                if (derzItkiV > 1e-12)
                {
                    merkezMomenti -= derzItkiV * (derzItkiVx - derzOrtaX);
                }

                // RetainingTasKesit.Nokta receives a limit factor of 0.4 in seismic cases and 1/3
                // in static ones.
                kesitNoktalari.Add(RetainingTasKesit.Nokta(derz, derzGenisligi, Math.Max(0, derzN), derzItki, merkezMomenti, kh > 1e-9 ? 0.4 : 1.0 / 3));
                if (Math.Abs(derz - temelDerziKotu) < 1e-9)
                {
                    // At the footing joint, overturning is checked about the body's front corner.
                    // Water below the water level adds γw·h·b²/2 to the driving moment.
                    var temelDerziDirenen = ustAgirlik * earthVerticalFactor * (agirlikX - derzOnX) + derzItkiV * (derzItkiVx - derzOnX);
                    var temelDerziDeviren = derzItkiM;
                    if (wall.HasGroundwater && derz > derzSuKotu)
                    {
                        temelDerziDeviren += settings.GammaWater * (derz - derzSuKotu) * derzGenisligi * derzGenisligi / 2;
                    }

                    derzDevrilme = temelDerziDeviren <= 1e-9 ? 999 : Math.Max(0, temelDerziDirenen) / temelDerziDeviren;
                    derzDirenen = temelDerziDirenen;
                    derzDeviren = temelDerziDeviren;
                }

                // Joints with almost no thrust are left out of the sliding list and of the minimum
                // ratio.
                if (derzItki < 1e-6)
                {
                    continue;
                }

                // The joint sliding ratio is cohesion times width plus normal times tan δ, divided
                // by γRh and then by the joint thrust.
                var oran = (Math.Max(0, wall.DerzKohezyon) * derzGenisligi + Math.Max(0, derzN) * Math.Max(0, wall.DerzTanDelta))
                           / Math.Max(1e-6, gammaRh) / derzItki;
                derzNoktalari.Add(new RetainingDerzNokta(derz, oran));
                if (oran < derzOrani)
                {
                    derzOrani = oran;
                    derzKotu = derz;
                }
            }

            if (derzOrani < 1)
            {
                durum += OrtakDil.Sec(
                    $"  •  Taş derzinde kayma yetersiz (z={derzKotu:0.0} m, oran {derzOrani:0.00}).",
                    $"  •  Insufficient shear at the stone joint (z={derzKotu:0.0} m, ratio {derzOrani:0.00}).");
            }

            if (!double.IsNaN(derzDevrilme) && durmaNedeni == null)
            {
                // Without a stop note, the footing-joint ratio replaces the whole-section
                // overturning ratio. If that makes overturning fail, only the leading "all checks
                // OK" text is swapped out.
                var butunKesitOrani = devrilmeOrani;
                devrilmeOrani = derzDevrilme;
                devirenMoment = derzDeviren;
                direnenMoment = derzDirenen;
                durum = durum + "  •  " + OrtakDil.Sec(
                    FormattableString.Invariant($"Devrilme gövde–temel derzinde, taş gövdenin ön alt köşesi etrafında: oran {derzDevrilme:0.00} (gövde temele bağlı değildir; bütün kesitin plak burnu etrafındaki oranı {butunKesitOrani:0.00} artık yönetmez). Temel yalnız taşıma gücü ve zeminde kaymaya bütünle girer."),
                    FormattableString.Invariant($"Overturning at the body–footing joint, about the front bottom corner of the stone body: ratio {derzDevrilme:0.00} (the body is not tied to the footing; the whole-section ratio about the slab toe, {butunKesitOrani:0.00}, no longer governs). The footing enters only bearing capacity and sliding on soil as a whole."));
                const string uygunMetni = "Taşıma, kayma ve devrilme kontrolleri uygun.";
                if (devrilmeOrani < gammaRdev && durum.StartsWith(uygunMetni, StringComparison.Ordinal))
                {
                    durum = "Devrilme güvenliği yetersiz (gövde–temel derzi)." + durum.Substring(uygunMetni.Length);
                }
            }

            if (kesitNoktalari.Count > 0)
            {
                // A wall-specific compressive strength is used when given, otherwise the setting.
                // The flag tells Ozetle whether the default strength was used.
                var basincDayanimi = wall.YigmaBasincDayanimi > 1e-9 ? wall.YigmaBasincDayanimi : settings.YigmaBasincDayanimi;
                kesitOzeti = RetainingTasKesit.Ozetle(kesitNoktalari, basincDayanimi, wall.YigmaBasincDayanimi <= 1e-9);
                if (kh > 1e-9)
                {
                    kesitOzeti = kesitOzeti with
                    {
                        Gerekce = kesitOzeti.Gerekce + (settings.AtaletKhWDahil
                            ? "  Duvar ataleti kh·W_üst gövde iç kuvvetlerine ve derz kaymasına KATILDI (Ayarlar: kh·W dahil)."
                            : "  Duvar ataleti kh·W_üst gövde iç kuvvetlerine ve derz kaymasına KATILMADI (Ayarlar: kh·W hariç — varsayılan).")
                    };
                }

                if (kesitOzeti.EksantrisiteYonetir)
                {
                    durum += $"  •  DERZDE EKSANTRİSİTE AŞIMI: {kesitOzeti.EksantrisiteAsimSayisi} derzde bileşke sınırın dışında "
                             + $"(en kritik z={kesitOzeti.EksantrisiteKotuM:0.0} m, |e|/sınır {kesitOzeti.EksantrisiteOrani:0.00}; "
                             + $"sınır {(kh > 1e-9 ? "0,40·b" : "b/3")}) — o derzlerde ezilme oranı anlamsızdır.";
                }

                if (kesitOzeti.EzilmeOrani > 1)
                {
                    durum += $"  •  EZİLME: taş gövdede basınç dayanımı aşılıyor "
                             + $"(σ_maks {kesitOzeti.EnBuyukSigmaTonM2:0.#} t/m², "
                             + $"z={kesitOzeti.EnBuyukSigmaKotuM:0.0} m, oran {kesitOzeti.EzilmeOrani:0.00}).";
                }
            }

            if (hatilSeviyeleri.Count > 0)
            {
                durum += $"  •  Yatay hatıl: {hatilSeviyeleri.Count} seviye; {hatilaDenk} derz hatıla denk geldiği için taranmadı "
                         + "(o düzlem harç derzi değil betonarme kesittir). Hatıl kayma gerilmesini AZALTMAZ; yalnız ağırlığı (beton γ, taştan ağır) gövde ağırlığına, derz taramasına ve sürtünmeye girer.";
            }
        }

        // Gabion sıra arayüzleri.
        double gabionKayma = 999;
        // The gabion row scan checks sliding and overturning at each interface between rows. The
        // row bounds are read as left x (Item1), right x (Item2), bottom y (Item3) and top y
        // (Item4).
        double gabionDevrilme = 999;
        var gabionSiralari = new List<RetainingGabionSira>();
        if (derzTaramasi && wall.WallType == RetainingWallType.Gabion)
        {
            var siraSinirlari = RetainingGeometry.BuildGabionRowBounds(wall);
            var gabionUstY = RetainingGeometry.WallTopY(wall);
            var dolguGama = settings.GabionDolguGama;
            var gabionSuKotu = wall.HasGroundwater ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1 : double.MaxValue;
            var siraTanDelta = Math.Max(0, wall.GabionSiraTanDelta);
            var siraKohezyon = Math.Max(0, wall.GabionSiraKohezyon);
            for (int sira = 0; sira < siraSinirlari.Count - 1; sira++)
            {
                var altSira = siraSinirlari[sira];
                var ustSira = siraSinirlari[sira + 1];
                // Each interface lies at the top of the lower row. Interfaces within 0.05 m of the
                // wall top, or whose overlap width is negligible, are skipped.
                var arayuzY = altSira.Item4;
                var arayuzDerinligi = gabionUstY - arayuzY;
                if (arayuzDerinligi <= 0.05)
                {
                    continue;
                }

                var temasX = Math.Max(altSira.Item1, ustSira.Item1);
                var temasB = Math.Min(altSira.Item2, ustSira.Item2) - temasX;
                if (temasB <= 1e-6)
                {
                    continue;
                }

                double blokW = 0;
                double blokX = 0;
                double blokY = 0;
                // The block above an interface is made of all higher rows. Its weight and centroid
                // are full box volumes times the fill unit weight.
                for (int j = sira + 1; j < siraSinirlari.Count; j++)
                {
                    var blok = siraSinirlari[j];
                    var siraW = (blok.Item2 - blok.Item1) * (blok.Item4 - blok.Item3) * dolguGama;
                    blokW += siraW;
                    blokX += siraW * (blok.Item1 + blok.Item2) / 2;
                    blokY += siraW * (blok.Item3 + blok.Item4) / 2;
                }

                if (blokW <= 1e-9)
                {
                    continue;
                }

                blokX /= blokW;
                blokY /= blokW;
                var siraStatik = EarthResultant(wall, settings, 0, 0, 1, arayuzDerinligi, 0, null, null);
                var siraDinamik = EarthResultant(wall, settings, kh, kvForTheta, 1, arayuzDerinligi, 0, null, null);
                var siraItki = siraStatik.Item1 + Math.Max(0, siraDinamik.Item1 - siraStatik.Item1) * earthVerticalFactor;
                var siraItkiM = siraStatik.Item2 + Math.Max(0, siraDinamik.Item2 - siraStatik.Item2) * earthVerticalFactor;
                if (wall.HasGroundwater && arayuzDerinligi > gabionSuKotu)
                {
                    var siraSuYuksekligi = arayuzDerinligi - gabionSuKotu;
                    var siraSuItkisi = 0.5 * settings.GammaWater * siraSuYuksekligi * siraSuYuksekligi;
                    siraItki += siraSuItkisi;
                    siraItkiM += siraSuItkisi * siraSuYuksekligi / 3;
                }

                foreach (var yuk in wall.Surcharges.Where(x => x.Type != RetainingLoadType.Infinite))
                {
                    var (siraYukH, siraYukKol) = SurchargeHorizontalResultant(EtkinYuk(wall, yuk), Hp, RetainingGeometry.SursarjYukDerinligi(wall, yuk), arayuzDerinligi, 0, SursarjKaSiniri(wall));
                    siraItki += siraYukH;
                    siraItkiM += siraYukH * siraYukKol;
                }

                var siraAtalet = settings.AtaletKhWDahil ? kh * blokW : 0;
                siraItki += siraAtalet;
                if (siraItki < 1e-6)
                {
                    continue;
                }

                // Like the stone joints, the normal is the block weight times the vertical factor,
                // reduced by water pressure below the water level.
                var siraN = blokW * earthVertFavorFactor;
                if (wall.HasGroundwater && arayuzDerinligi > gabionSuKotu)
                {
                    siraN -= settings.GammaWater * (arayuzDerinligi - gabionSuKotu) * temasB;
                }

                var siraKayma = (siraKohezyon * temasB + Math.Max(0, siraN) * siraTanDelta) / Math.Max(1e-6, gammaRh) / siraItki;
                var siraMdev = siraItkiM + siraAtalet * Math.Max(0, blokY - arayuzY);
                var siraMdir = siraN * Math.Max(0, blokX - temasX);
                // The row overturning ratio is already divided by γRdev, and its pivot is the
                // front edge of the overlapping contact.
                var siraDevrilme = siraMdev <= 1e-9 ? 999 : siraMdir / siraMdev / Math.Max(1e-6, gammaRdev);
                gabionSiralari.Add(new RetainingGabionSira(sira + 1, arayuzDerinligi, temasB, blokW, siraN, siraItki, siraKayma, siraDevrilme));
                if (siraKayma < gabionKayma)
                {
                    gabionKayma = siraKayma;
                }

                if (siraDevrilme < gabionDevrilme)
                {
                    gabionDevrilme = siraDevrilme;
                }
            }

            durum += OrtakDil.Sec(
                "  •  Not: gabion sıra taraması üst bloğa gelen itkiyi (statik + deprem farkı, arka su, sürşarj) ana dengeyle aynı biçimde alır; ancak ön pasif, ön su ve ankraj katkısı İÇERMEZ (güvenli taraf), devrilme pivotu örtüşen temas alanının ön kenarıdır. Bu yüzden sıra oranları ana denge oranlarıyla birebir karşılaştırılmamalıdır.",
                "  •  Note: the gabion row scan takes the thrust on the upper block (static + seismic increment, back water, surcharge) the same way as the main equilibrium, but EXCLUDES front passive, front water and anchor contributions (conservative); the overturning pivot is the front edge of the overlapping contact area. Row ratios therefore must not be compared one-to-one with the main equilibrium ratios.");
            if (gabionKayma < 1)
            {
                durum += $"  •  Gabion sıra arayüzünde kayma yetersiz (en düşük oran {gabionKayma:0.00}).";
            }

            if (gabionDevrilme < 1)
            {
                durum += $"  •  Gabion sıra arayüzünde devrilme yetersiz (en düşük oran {gabionDevrilme:0.00}).";
            }
        }

        // Kuvvet okları (çizim).
        var tabanY = RetainingGeometry.WallTopY(wall) - Hp;
        // Thrust arrows start 0.05 m behind the retained face, and front resistance arrows start
        // 0.05 m in front of the leftmost vertex.
        var arkaX = RetainingGeometry.RetainedFaceX(wall) + 0.05;
        var onX = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.X) - 0.05 : -0.05;
        // The static thrust is split into a soil part and a minimum-design-pressure part, which is
        // clamped to lie between 0 and PaStatik.
        var minTaban = Math.Clamp(itkiStatik.Item3, 0, Math.Max(0, PaStatik));
        // The last argument is 0 for driving horizontal forces, 2 for weights, 1 for front
        // resistances and 3 for uplift.
        var kuvvetOklari = new List<RetainingKuvvetOku>
        {
            new RetainingKuvvetOku("Aktif itki", PaStatik - minTaban, arkaX, tabanY + kolStatik, 0)
        };
        if (minTaban > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Minimum taban", minTaban, arkaX, tabanY + kolStatik, 0));
        }

        if (dPae > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Dinamik ek", dPae, arkaX, tabanY + dinamikKolBoyu * DinamikKolOrani(settings), 0));
        }

        if (arkaSu > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Arka su", arkaSu, arkaX, tabanY + arkaSuKol, 0));
        }

        if (catlakSu > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Çatlak suyu", catlakSu, arkaX, tabanY + catlakSuKol, 0));
        }

        if (dinamikSu > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Dinamik su ΔPsu", dinamikSu, arkaX, tabanY + dinamikSuKol, 0));
        }

        if (sursarjH > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Sürşarj", sursarjH, arkaX, tabanY + (sursarjH <= 1e-9 ? 0 : sursarjM / sursarjH), 0));
        }

        if (atalet > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("kh·W", atalet, gCentroidX, Math.Max(0.1, gCentroidY), 0));
        }

        kuvvetOklari.Add(new RetainingKuvvetOku("W duvar", W, gCentroidX, Math.Max(0.1, gCentroidY), 2));
        if (heelW > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("W topuk zemini", heelW, heelX, tabanY + Hp * 0.6, 2));
        }

        if (burunW > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("W burun zemini", burunW, burunX, tabanY + Math.Max(0.1, (Hp - RetainingGeometry.PassiveSurfaceDepth(wall)) * 0.5), 2));
        }

        if (payandaW > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("W payanda", payandaW, gCentroidX, Math.Max(0.1, gCentroidY) + 0.3, 2));
        }

        if (pasifTasarim > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Pasif (tasarım)", pasifTasarim, onX, tabanY + gomme / 3, 1));
        }

        if (onSu > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Ön su", onSu, onX, tabanY + onSuKol, 1));
        }

        if (uplift > 1e-9)
        {
            kuvvetOklari.Add(new RetainingKuvvetOku("Kaldırma (uplift)", uplift, upliftX, tabanY + 0.02, 3));
        }

        // Rapor metni.
        var rapor = new StringBuilder();
        // When a stop note exists, the report flags every figure below it as unreliable.
        rapor.AppendLine($"===== {caseName} =====");
        if (durmaNedeni != null)
        {
            rapor.AppendLine($"** HESAP DURDU — {durmaNedeni}. Aşağıdaki sayılar GÜVENİLMEZ; güvenlik oranları üretilmedi. **");
        }

        rapor.AppendLine($"Geometri: B={F2(B)} m  H={F2(H)} m  Htaban={F2(Hp)} m  Hr(basınç)={F2(Hr)} m  A={F2(gArea)} m²");
        rapor.AppendLine($"Katsayılar: Ka(temsilî)={Ka:0.0000}  Kp={Kp:0.0000}  θ={theta:0.00}°  kh={kh:0.000}  zc={F2(zc)} m");
        if (kh > 1e-9)
        {
            // For seismic cases, soils whose φ is below θ are listed. The wording depends on
            // whether any seismic increment was produced.
            var phiKucukZeminler = wall.RetainedSoils.Where(s => s.Phi < theta).ToList();
            if (phiKucukZeminler.Count > 0)
            {
                var zeminListesi = string.Join(", ", phiKucukZeminler.Select(s => $"{s.Name} φ′d={s.Phi:0.#}°"));
                rapor.AppendLine(dPae > 1e-6
                    ? $"  φ′d < θ: TBDY 16.24b dalı kullanıldı (M-O kohezyonsuz zemin içindir) — {zeminListesi}, θ={theta:0.00}°"
                    : $"  φ′d < θ: TBDY 16.24b ile dinamik artış = 0 (M-O kohezyonsuz zemin içindir) — {zeminListesi}, θ={theta:0.00}°");
            }
        }

        rapor.AppendLine($"Arazi: {wall.GroundShape}  β girilen={wall.BackfillSlopeDeg:0.0}°  β ETKİN={beta:0.0}°"
                         + (Math.Abs(beta - wall.BackfillSlopeDeg) > 0.05 && wall.GroundShape != default
                             ? $"  (kırık yüzey, etki uzunluğu Li=2H={2 * Hp:0.0} m üzerinden eşdeğer eğim)"
                             : ""));
        rapor.AppendLine();
        rapor.AppendLine("YATAY ETKİYEN [t/m]            F        kol[m]   M[t·m/m]");
        rapor.AppendLine($"  Aktif itki (statik)     {F2(PaStatik),8}  {F2(kolStatik),7}  {F2(PaStatik * kolStatik),8}");
        if (itkiDinamik.Item3 > 1e-6)
        {
            rapor.AppendLine($"    ^ bunun {F2(itkiDinamik.Item3)} t/m'si MİNİMUM TASARIM BASINCINDAN gelir ({RetainingMinimumYanal.Tanim(settings)}) — zeminin kendi basıncı bu kadarını üretmiyor");
        }

        if (dPae > 1e-9)
        {
            rapor.AppendLine($"  Dinamik ek itki         {F2(dPae),8}  {F2(dinamikKolBoyu * DinamikKolOrani(settings)),7}  {F2(dPae * dinamikKolBoyu * DinamikKolOrani(settings)),8}");
        }

        rapor.AppendLine("    ^ " + OrtakDil.Sec("dağılım: ", "distribution: ") + DinamikDagilimAdi(settings)
                         + OrtakDil.Sec(" (toplam itki seçimden bağımsız; Ayarlar › Genel)", " (total thrust is independent of the choice; Settings › General)"));
        if (arkaSu > 1e-9)
        {
            rapor.AppendLine($"  Arka su (hidrostatik)   {F2(arkaSu),8}  {F2(arkaSuKol),7}  {F2(arkaSu * arkaSuKol),8}");
        }

        if (catlakSu > 1e-9)
        {
            rapor.AppendLine($"  Çatlak suyu ½γw·zc²     {F2(catlakSu),8}  {F2(catlakSuKol),7}  {F2(catlakSu * catlakSuKol),8}   (zc_su = {F2(catlak.Item2)} m; Westergaard çatlak suyuna uygulanmaz)");
        }

        if (dinamikSu > 1e-9)
        {
            var dinamikSuRapor = DinamikSuBilgisi(wall, settings, true);
            rapor.AppendLine($"  Dinamik su ΔPsu         {F2(dinamikSu),8}  {F2(dinamikSuKol),7}  {F2(dinamikSu * dinamikSuKol),8}");
            rapor.AppendLine($"    ^ TBDY Denk.16.20: ΔPsu = 7/12·(0,4·SDS)·γw·dsu² = 7/12·{dinamikSuRapor.Item1:0.000}·{settings.GammaWater:0.00}·{F2(dinamikSuRapor.Item2)}² ; z̄ = 0,6·dsu = {F2(0.6 * dinamikSuRapor.Item2)} m (su yüzeyinden) — su için r azaltması uygulanmaz");
        }

        if (suH > 1e-9)
        {
            if (catlakSu > 1e-9 || dinamikSu > 1e-9)
            {
                rapor.AppendLine($"  Su toplamı              {F2(suH),8}  {F2(suKol),7}  {F2(suH * suKol),8}");
            }
        }

        if (sursarjH > 1e-9)
        {
            rapor.AppendLine($"  Sürşarj (rijit duvar)   {F2(sursarjH),8}  {F2(sursarjH <= 1e-9 ? 0 : sursarjM / sursarjH),7}  {F2(sursarjM),8}");
        }

        if (atalet > 1e-9)
        {
            rapor.AppendLine($"  Atalet kh·W (brüt)      {F2(atalet),8}  {F2(ataletKol),7}  {F2(atalet * ataletKol),8}");
        }
        else if (kh > 1e-9)
        {
            rapor.AppendLine("  Atalet kh·W: AYARLA HARİÇ tutuldu");
        }

        if (uplift > 1e-9)
        {
            rapor.AppendLine($"  Uplift (devirici mom.)  {F2(uplift),8}  x={F2(upliftX),5}  {F2(uplift * upliftX),8}");
        }

        rapor.AppendLine($"  TOPLAM yatay istem      {F2(Htoplam),8}           Mdev={F2(Mdev)}");
        rapor.AppendLine();
        rapor.AppendLine("DÜŞEY / DİRENÇ [t/m]           F        kol[m]   M[t·m/m]");
        rapor.AppendLine($"  Duvar ağırlığı          {F2(W),8}  {F2(Math.Max(0, gCentroidX)),7}  {F2(W * Math.Max(0, gCentroidX)),8}");
        if (heelW > 1e-9)
        {
            rapor.AppendLine($"  Topuk üstü zemin         {F2(heelW),8}  {F2(heelX),7}  {F2(heelW * heelX),8}");
        }

        if (burunW > 1e-9)
        {
            rapor.AppendLine($"  Burun üstü zemin   {F2(burunW),8}  {F2(burunX),7}  {F2(burunW * burunX),8}");
        }
        else if (!settings.BurunUstuZeminDahil)
        {
            rapor.AppendLine("  Burun üstü zemin: AYARLA HARİÇ tutuldu");
        }

        if (payandaW > 1e-9)
        {
            rapor.AppendLine($"  Payanda (yayılı)        {F2(payandaW),8}     —    {F2(payandaM),8}");
        }

        if (uplift > 1e-9)
        {
            rapor.AppendLine($"  Uplift (−)              {F2(-uplift),8}   V_net= {F2(Vnet)}");
        }

        if (pasifDevM > 1e-9)
        {
            rapor.AppendLine($"  Pasif (devrilmede, ayar){F2(Pp),8}   M= {F2(pasifDevM)}");
        }

        if (wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            rapor.AppendLine(OrtakDil.Sec(
                "  BİLGİ: Toprakarmede ön zeminin pasif direnci hesaba KATILMAZ; kh·W (blok ataleti) ayardan bağımsız her zaman açıktır.",
                "  NOTE: Reinforced-soil wall: passive resistance of the front soil is NOT counted; kh·W (block inertia) is always included."));
        }

        if (onSu > 1e-9)
        {
            rapor.AppendLine($"  Ön su (direnç)          {F2(onSu),8}  {F2(onSuKol),7}  {F2(onSu * onSuKol),8}");
        }

        if (ankrajHukumleri.Count > 0)
        {
            rapor.AppendLine(OrtakDil.Sec(
                $"  Ankraj — stabilite (kayma/devrilme), Td: Ax={F2(ankrajStabX)}  Ay={F2(ankrajStabY)}  M={F2(ankrajStabM)}",
                $"  Anchor — stability (sliding/overturning), Td: Ax={F2(ankrajStabX)}  Ay={F2(ankrajStabY)}  M={F2(ankrajStabM)}"));
            rapor.AppendLine(OrtakDil.Sec(
                $"  Ankraj — taban basıncı/eksantrisite (aktif: öngerme; pasif: 0): Ax={F2(ankrajTabanX)}  Ay={F2(ankrajTabanY)}  M={F2(ankrajTabanM)}",
                $"  Anchor — base pressure/eccentricity (active: prestress; passive: 0): Ax={F2(ankrajTabanX)}  Ay={F2(ankrajTabanY)}  M={F2(ankrajTabanM)}"));
        }

        if (mseUstV > 1e-9)
        {
            rapor.AppendLine(OrtakDil.Sec(
                $"  Blok üstü sürşarj (düşey) {F2(mseUstV),8}  x={F2(mseUstX)}  — YALNIZ taşıma gücü/eksantrisitede; kayma ve devrilmede direnç sayılmaz (FHWA 4.4)",
                $"  Surcharge on the block (vertical) {F2(mseUstV),8}  x={F2(mseUstX)}  — bearing/eccentricity ONLY; not counted as resistance in sliding/overturning (FHWA 4.4)"));
        }

        rapor.AppendLine($"  TOPLAM V_net={F2(Vnet)}   Mdir={F2(Mdir)}   R/E={devrilmeOrani:0.000}");
        rapor.AppendLine();
        rapor.AppendLine("KAYMA (16.9):");
        if (wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz && cuEksik)
        {
            rapor.AppendLine("  Rth: HESAPLANMADI — drenajsız analiz seçildi ancak temel zemininde cu = 0 (eksik girdi sıfır kabul edilmez). cu girin ya da c′ = cu kabulünü onaylayın.");
        }
        else if (wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz && cuKabul)
        {
            rapor.AppendLine($"  Rth = Ac·cu/γRh = {F2(Rth)}   (drenajsız; cu = c′ = {F2(cu)} — kullanıcı onayıyla cu = c′)");
        }
        else if (wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz)
        {
            rapor.AppendLine($"  Rth = Ac·cu/γRh = {F2(Rth)}   (drenajsız; cu={F2(baseSoil.Cu)})");
        }
        else
        {
            // The reported tan δ is recovered from Rth. This back-calculation works only when Vnet
            // is positive, and otherwise falls back to the base tan δ.
            var tanDeltaEtkin = Vnet > 1e-9 ? Rth * gammaRh / Vnet : TabanTanDelta(wall, settings, baseSoil).Item1;
            rapor.AppendLine(
                $"  Rth = V_net·tanδ/γRh = {F2(Vnet)}·{tanDeltaEtkin:0.000}/{gammaRh:0.00} = {F2(Rth)}  ({(kh > 1e-9 ? "deprem" : "statik")} γRh"
                + (anahtarGenisligi > 1e-6 ? $"; tanδ={TabanTanDelta(wall, settings, baseSoil).Item1:0.00} + diş payı tanφ" : "")
                + ")   ["
                + TabanTanDelta(wall, settings, baseSoil).Item2
                + "]");
        }

        rapor.AppendLine($"  0,3·Rpt = 0,3·({F2(PpAnahtar)}/{settings.GammaRPassive:0.00}) = {F2(0.3 * Rpt)}   Ön su = {F2(onSu)}");
        if (adhezyon > 1e-9)
        {
            rapor.AppendLine($"  Taban adhezyonu (AYAR — yönetmelik dışı): α={settings.TabanAdhezyonOrani:0.00} · c′={F2(baseSoil.Cohesion)} · Ac → +{F2(adhezyon / gammaRh)} (γRh sonrası)");
        }

        if (anahtarDerinligi > 1e-6)
        {
            // The reported key gain counts only 0.3 of the extra passive force.
            var anahtarKazanci = 0.3 * (PpAnahtar - Pp) / settings.GammaRPassive;
            rapor.AppendLine($"  ANAHTAR (kilit/diş) d={F2(anahtarDerinligi)} m, b={F2(anahtarGenisligi)} m — KAYMA DÜZLEMİ DİŞ DİBİNE İNER.");
            if (anahtarKohezyon > 1e-9)
            {
                rapor.AppendLine($"    Kohezyon (zemin–zemin): c′·Ac = {F2(baseSoil.Cohesion)}·{F2(temasGenisligi)} = {F2(anahtarKohezyon)} → +{F2(anahtarKohezyon / gammaRh)} (γRh sonrası; Ac = basınç temas genişliği, e > B/6 iken 3(B/2−|e|))");
            }

            rapor.AppendLine("    Serbest cisim artık plak altı değil, DİŞ DİBİ düzlemidir; bu yüzden");
            rapor.AppendLine("    hem direnç hem İSTEM tarafı birlikte derinleşir:");
            rapor.AppendLine($"    (1) KAZANÇ  pasif derinlik {F2(gomme)} → {F2(gomme + anahtarDerinligi)} m : Pp {F2(Pp)} → {F2(PpAnahtar)}");
            rapor.AppendLine($"                16.9 gereği yalnız 0,3'ü sayılır → +{F2(anahtarKazanci)}");
            rapor.AppendLine($"    (2) BEDEL   aktif derinlik de artar → ek itki +{F2(anahtarItki)}");
            rapor.AppendLine("    (3) KAZANÇ  serbest cisme giren zemin ağırlığı +" + F2(anahtarZemin) + " t/m" + (anahtarUplift > 1e-9 ? " , ek uplift −" + F2(anahtarUplift) : ""));
            rapor.AppendLine($"    (4) KAZANÇ  kırılma düzlemi zeminden geçer → tanδ yerine tanφ (etkin {(Nkayma > 1e-9 ? Rth * gammaRh / Nkayma : 0):0.000})");
            rapor.AppendLine($"    BİLGİ: 16.9'un 0,3 katsayısı olmasaydı (klasik tam pasif) kazanç +{F2((PpAnahtar - Pp) / settings.GammaRPassive)} olurdu — anahtarın cazibesini");
            rapor.AppendLine("           büyük ölçüde bu katsayı belirler.");
            if (!settings.IncludePassiveResistance)
            {
                rapor.AppendLine("    ** UYARI: PASİF DİRENÇ AYARDAN KAPALI. Anahtarın ASIL amacı olan");
                rapor.AppendLine("       (1) kazancı SIFIR; (2) bedeli ise duruyor. Bu anahtar kaymaya");
                rapor.AppendLine("       yalnız ağırlık/sürtünme payı kadar katkı verir, çoğu kez NET ZARARDIR. **");
            }
        }

        rapor.AppendLine("  Direnç = " + F2(kaymaDirenci) + "   İstem = " + F2(Tkayma)
                         + (anahtarItki > 1e-9 ? $" (= {F2(Htoplam)} + anahtar {F2(anahtarItki)})" : "")
                         + $"   Oran = {kaymaOrani:0.000}");
        rapor.AppendLine();
        rapor.AppendLine($"TABAN: {EksantrisiteYonlu(ecc, "0.000")} (sınır B/{eksantrisiteBoleni:0}={F2(Bt / eksantrisiteBoleni)})  B'={F2(Befektif)}  qmin={F2(Math.Min(q1, q2))}  qmax={F2(Math.Max(q1, q2))}  qt={F2(qt)}  q/qt={tasimaOrani:0.000}");
        if (tabanEgik)
        {
            rapor.AppendLine(
                FormattableString.Invariant($"  EĞİK TABAN: η = {etaIsaretli:+0.00;-0.00}° ({(egimElverisli ? "ELVERİŞLİ — bileşke tabana daha dik geliyor" : "ELVERİŞSİZ — bileşke tabandan uzaklaşıyor")}; yön eğim × net yatay yük işaretinden)")
                + $"  taban boyu Bt = B/cosη = {F2(B)}/{cosEta:0.000} = {F2(Bt)} m");
            rapor.AppendLine(
                FormattableString.Invariant($"    N = V·cosη {(egimElverisli ? "+" : "−")} H·sinη = {F2(Vnet)}·{cosEta:0.000} {(egimElverisli ? "+" : "−")} {F2(Math.Abs(Htoplam))}·{sinEta:0.000} = {F2(N)} t/m")
                + FormattableString.Invariant($"    T = H·cosη {(egimElverisli ? "−" : "+")} V·sinη = {F2(T)} t/m   (e ve B′ taban ekseninde; x_t = (Mr−Mo)/N)"));
            if (yontemDisi)
            {
                rapor.AppendLine($"    ** Yöntem geçerlilik sınırı dışında: {gecersizlikNedeni} — sonuç yaklaşıktır; raporda KULLANICI KABULÜ belirtilir. **");
            }

            if (tasarimKipiUyarisi)
            {
                rapor.AppendLine(FormattableString.Invariant($"    ** TASARIM KİPİ: taban eğimi yalnız elverişli yönde ve ≤ {15:0}° girilebilir — daha dik taban için kademeli taban önerilir. **"));
            }

            rapor.AppendLine($"    Kayma aynı ayrıştırmayla: N_kayma = {F2(Nkayma)}  T_kayma = {F2(Tkayma)}  (yatay dirençler ×cosη = {cosEta:0.000})");
        }

        if (!settings.TasimaNetKontrol)
        {
            rapor.AppendLine("  ** TAŞIMA KONTROLÜ **BRÜT** KURULU: qmax ≤ qult/γR. Varsayılan NET'tir — (qmax−q0) ≤ (qult−q0)/γR. Brüt form daha muhafazakârdır ama fazladan muhafazakârlığı gömme derinliğiyle büyür: q0 solda 1 katsayısıyla, sağda γR'ye bölünmüş durur. Ayrıca alt tabaka taraması NET kuruludur, yani brüt seçildiğinde aynı duvarda İKİ FARKLI SÖZLEŞME koşar. **");
        }

        rapor.AppendLine($"  16.8a düzeltme yöntemi: {settings.TasimaYontemi}"
                         + (settings.TasimaYontemi == RetainingTasimaYontemi.Meyerhof && settings.TasimaEgimFaktorleri ? "  (Meyerhof'ta g/b takımı yoktur — Vesić'ten ödünç alındı)" : "")
                         + (settings.NgammaYontemeGore
                             ? "   |  Nq/Nc: TBDY 16.8b; " + NgammaBagintisi(settings) + " (Ayar: \"Nγ: seçilen yönteme göre\")"
                             : "   |  N katsayıları yönteme bağlı DEĞİL: TBDY 16.8b"));
        if (settings.TasimaEgimFaktorleri)
        {
            if (onEgim > 1e-6 || eta > 1e-6)
            {
                rapor.AppendLine($"  16.8a EĞİM DÜZELTMELERİ: ön arazi β={onEgim:0.00}° (g), taban |η|={eta:0.00}° (b) — ikisi de qt'yi DÜŞÜRÜR"
                                 + (tabanEgik ? "; eğimin lehte etkisi b'de değil, yük eğikliğinde (i: T/N) ve N'de görünür" : ""));
            }
        }

        var yontemKiyasi = new List<string>();
        // Bearing resistance is recomputed on a settings clone for every method, so the selected
        // settings are never changed. The selected method is marked with a star.
        foreach (var yontem in Enum.GetValues<RetainingTasimaYontemi>())
        {
            var yontemAyari = settings.Clone();
            yontemAyari.TasimaYontemi = yontem;
            var yontemQt = BearingResistance(baseSoil, wall.Embedment, Befektif, Vegiklik, Hegiklik, yontemAyari, onSuYuksekligi, null, onEgim, eta, onSuTabanAlti);
            yontemKiyasi.Add($"{yontem}={F2(yontemQt)}" + (yontem == settings.TasimaYontemi ? "*" : ""));
        }

        rapor.AppendLine("  Yöntem kıyası (qt, * = seçili): " + string.Join("   ", yontemKiyasi));
        RetainingTasimaAyrinti tasimaAyrinti = TasimaCarpanlari(rapor, baseSoil, wall.Embedment, Befektif, Vegiklik, Hegiklik, settings, onSuYuksekligi, onEgim, eta, onSuTabanAlti, etaIsaretli, egimElverisli, yontemDisi ? gecersizlikNedeni : null, N, T);
        if (settings.TasimaEgiklikStatikYuklerle)
        {
            if (egiklikV.HasValue || egiklikH.HasValue)
            {
                rapor.AppendLine("    Eğiklik katsayıları STATİK yüklerle kuruldu: "
                                 + $"V={F2(Vegiklik)}  H={F2(Hegiklik)} — deprem yatay kuvveti ANLIKTIR, "
                                 + "sürekli eğik yükleme mekanizmasını geliştirmez. İSTEM (qmax) yine bu durumun kendi yükleriyle.");
            }
        }

        if (wall.WallType == RetainingWallType.Stone && derzOrani < 900)
        {
            rapor.AppendLine($"TAŞ DERZ: en kritik z={derzKotu:0.0} m  oran={derzOrani:0.00}  (tanδ={wall.DerzTanDelta:0.00}, c={wall.DerzKohezyon:0.##} t/m², γR={gammaRh:0.00})");
        }

        if (kesitOzeti != null && double.IsFinite(kesitOzeti.EksantrisiteKotuM))
        {
            rapor.AppendLine($"TAŞ DERZ EKSANTRİSİTESİ: sınır {(kh > 1e-9 ? "0,40·b (deprem)" : "b/3 (statik)")}  en kritik z={kesitOzeti.EksantrisiteKotuM:0.00} m  |e|/sınır={kesitOzeti.EksantrisiteOrani:0.000}"
                             + (!kesitOzeti.EksantrisiteYonetir
                                 ? "  → YETERLİ"
                                 : $"  → {kesitOzeti.EksantrisiteAsimSayisi} derzde EKSANTRİSİTE AŞIMI (yöneten; o derzlerde ezilme oranı anlamsız)"));
        }

        if (kesitOzeti != null && kesitOzeti.EnBuyukSigmaTonM2 > 1e-9)
        {
            rapor.AppendLine($"TAŞ GÖVDE EZİLMESİ (EN 1996-1-1 Denk. 6.4, σ = N/(b−2e), e ≥ 0,05b): σ_maks={kesitOzeti.EnBuyukSigmaTonM2:0.00} t/m²  z={kesitOzeti.EnBuyukSigmaKotuM:0.00} m  σ/f_d={kesitOzeti.EzilmeOrani:0.000}");
        }

        if (gabionSiralari.Count > 0)
        {
            rapor.AppendLine();
            rapor.AppendLine($"GABION SIRA ARAYÜZLERİ  tanδ={wall.GabionSiraTanDelta:0.00}  c={wall.GabionSiraKohezyon:0.##} t/m²  γRh={gammaRh:0.00}  γRdev={gammaRdev:0.00}");
            rapor.AppendLine("  sıra    z[m]   b[m]   W_üst    N'     itki   kayma  devrilme");
            foreach (var satir in gabionSiralari)
            {
                rapor.AppendLine($"  {satir.Sira,4}  {F2(satir.Kot),6}  {F2(satir.Genislik),5}  {F2(satir.UstAgirlik),6}  {F2(satir.NEfektif),6}  {F2(satir.Itki),6}  {satir.KaymaOrani,6:0.00}  {satir.DevrilmeOrani,8:0.00}");
            }

            rapor.AppendLine($"  EN KRİTİK: kayma {gabionKayma:0.00}   devrilme {gabionDevrilme:0.00}   (ikisi de ≥ 1,00 olmalı)");
        }

        // Kranz blok derin kayma tahkiki.
        var kranzSonuclari = new List<KranzSonuc>();
        // Kranz checks run only when at least one anchor ruling was produced.
        if (wall.Ankrajlar.Count > 0 && ankrajHukumleri.Count > 0)
        {
            var kranzTaban = Math.Max(0.1, RetainingGeometry.TemelTabanDerinligi(wall));
            var kranzUstY = RetainingGeometry.WallTopY(wall);
            // The wedge angle is 45 + φ/2, with φ clamped to 0–45.
            var kamaAcisi = 45 + Math.Clamp(soil.Phi, 0, 45) / 2;
            var kranzGama = Math.Max(0.1, soil.Gamma);
            var siraliAnkrajlar = wall.Ankrajlar.OrderBy(x => x.DerinlikM).ToList();
            var gerekliGs = RetainingAnkraj.GerekliKranzGsFor(wall, settings);
            for (int i = 0; i < siraliAnkrajlar.Count && i < ankrajHukumleri.Count; i++)
            {
                var ankraj = siraliAnkrajlar[i];
                var ankrajHukmu = ankrajHukumleri[i];
                var (kose1, kose2, _, _) = RetainingAnkraj.KranzKoseleri(wall, ankraj);
                var x1 = kose1.X;
                var y1 = kose1.Y;
                var x2 = kose2.X;
                var y2 = kose2.Y;
                var blokGenisligi = Math.Max(0, x2 - x1);
                var h1 = kranzTaban;
                var h2 = Math.Max(0, kranzUstY - y2);
                // The Kranz block weight is a trapezoid with side heights h1 (the founding depth)
                // and h2 (the depth at the far corner).
                var kranzBlokW = 0.5 * (h1 + h2) * blokGenisligi * kranzGama;
                var pa1Statik = EarthResultant(wall, settings, 0, 0, 1, h1, 0, null, null).Item1;
                var pa1Dinamik = EarthResultant(wall, settings, kh, kvForTheta, 1, h1, 0, null, null).Item1;
                var pa1 = pa1Statik + Math.Max(0, pa1Dinamik - pa1Statik) * earthVerticalFactor;
                var pa2Statik = EarthResultant(wall, settings, 0, 0, 1, h2, 0, null, null).Item1;
                var pa2Dinamik = EarthResultant(wall, settings, kh, kvForTheta, 1, h2, 0, null, null).Item1;
                var pa2 = pa2Statik + Math.Max(0, pa2Dinamik - pa2Statik) * earthVerticalFactor;
                double digerAnkrajX = 0;
                double digerAnkrajY = 0;
                // Other active anchors act on the block as fixed forces. Each is split by its
                // angle, which is clamped to 0–60°.
                for (int j = 0; j < siraliAnkrajlar.Count && j < ankrajHukumleri.Count; j++)
                {
                    if (j != i && ankrajHukumleri[j].Aktif)
                    {
                        var digerAci = Math.Clamp(siraliAnkrajlar[j].EgimDerece, 0, 60) * Deg;
                        digerAnkrajX += ankrajHukumleri[j].TasarimKuvvetiTonM * Math.Cos(digerAci);
                        digerAnkrajY += ankrajHukumleri[j].TasarimKuvvetiTonM * Math.Sin(digerAci);
                    }
                }

                var girdi = new KranzGirdi(x1, y1, x2, y2, kranzBlokW, soil.Phi, Math.Max(0, soil.Cohesion), pa1, soil.DeltaEtkin, pa2, soil.DeltaEtkin, ankraj.EgimDerece, digerAnkrajX, digerAnkrajY, kamaAcisi);
                kranzSonuclari.Add(RetainingAnkraj.Kranz(girdi, ankrajHukmu.TasarimKuvvetiTonM, gerekliGs) with { GerekliGs = gerekliGs });
            }

            var yetersizKranz = kranzSonuclari.Where(x => x.Cozuldu && x.GuvenlikSayisi < x.GerekliGs).ToList();
            if (yetersizKranz.Count > 0)
            {
                durum += $"  •  KRANZ: {yetersizKranz.Count} ankrajda blok derin kayma güvenliği "
                         + $"yetersiz (en düşük GS {yetersizKranz.Min(x => x.GuvenlikSayisi):0.00} "
                         + $"< {gerekliGs:0.00}).";
            }

            var cozulemeyen = kranzSonuclari.Count(x => !x.Cozuldu);
            if (cozulemeyen > 0)
            {
                durum += $"  •  KRANZ: {cozulemeyen} ankrajda blok analizi YAPILAMADI "
                         + "(kök aktif kamanın içinde ya da denge tekil) — gerekçesi ankraj tablosundadır.";
            }

            var serbestBoyKisa = ankrajHukumleri.Count(x => !x.SerbestBoyYeterli);
            if (serbestBoyKisa > 0)
            {
                durum += $"  •  ANKRAJ: {serbestBoyKisa} sırada serbest boy KISA — kök aktif kamanın "
                         + "içinde kalıyor ve o ankrajın katkısı SIFIR alınmıştır.";
            }
        }

        // Kuyu temel kademe tablosu.
        List<KuyuSeviyeHukmu> kuyuSonuclari = null;
        if (kuyuTemel)
        {
            // In static cases the dynamic thrust function stays null.
            Func<double, (double, double)> kuyuDinamikItki = null;
            if (kh > 1e-9)
            {
                kuyuDinamikItki = z => KuyuItkisi(wall, settings, kh, kvForTheta, z);
            }

            var kuyuAnkrajlari = new List<KuyuAnkraji>();
            for (int i = 0; i < ankrajHukumleri.Count; i++)
            {
                // The anchor here is taken by index from the same depth ordering as the rulings.
                // Only rows whose free length suffices reach the table.
                var ankraj = wall.Ankrajlar.OrderBy(x => x.DerinlikM).ElementAt(i);
                var ankrajHukmu = ankrajHukumleri[i];
                if (ankrajHukmu.SerbestBoyYeterli)
                {
                    var ankrajAcisi = Math.Clamp(ankraj.EgimDerece, 0, 60) * Math.PI / 180;
                    kuyuAnkrajlari.Add(new KuyuAnkraji(ankraj.DerinlikM, ankrajHukmu.TasarimKuvvetiTonM * Math.Cos(ankrajAcisi), ankrajHukmu.Aktif));
                }
            }

            kuyuSonuclari = RetainingKuyuTemel.Tablo(
                wall.KuyuTemelYuksekligi,
                wall.KuyuSeviyeleri,
                z => KuyuItkisi(wall, settings, 0, 0, z),
                kuyuDinamikItki,
                wall.KuyuUstYuku,
                kuyuAnkrajlari,
                wall.R,
                settings.YukKatsayisiStatik,
                settings.MalzemeIle(wall).Fck,
                settings.MalzemeIle(wall).PasPayi);
            var kesmeYetersiz = kuyuSonuclari.Where(x => !x.Kesme.Yeterli).ToList();
            if (kesmeYetersiz.Count > 0)
            {
                durum += $"  •  KUYU TEMEL: {kesmeYetersiz.Count} kademede KESME YETERSİZ "
                         + $"(en kritik {kesmeYetersiz.OrderBy(x => x.Kesme.VcTon - x.Kesme.VdTon).First().Yer}) "
                         + "— etriye katkısı sayılmaz, kalınlık artırılmalıdır.";
            }

            var ankrajsizEvre = kuyuSonuclari.Count(x => x.BelirleyiciDurum.Contains("ANKRAJSIZ"));
            if (ankrajsizEvre > 0)
            {
                durum += $"  •  KUYU TEMEL: {ankrajsizEvre} kademede tasarımı ANKRAJSIZ İNŞAAT EVRESİ "
                         + "belirledi (eleman aşağıdan yukarı örülür; ankraj gerilmeden önceki durum).";
            }

            foreach (var girdiNotu in RetainingKuyuTemel.GirdiDenetimi(wall.KuyuTemelGenisligi, wall.KuyuTemelYuksekligi, wall.KuyuSeviyeleri, wall.KuyuUstYuku))
            {
                durum = durum + "  •  KUYU TEMEL: " + girdiNotu;
            }
        }

        if (!string.IsNullOrEmpty(kuyuPasifNotu) && kuyuPasifNotu.Contains("SINIRLANDI"))
        {
            durum = durum + "  •  KUYU TEMEL: " + kuyuPasifNotu;
        }

        if (kh > 1e-9)
        {
            var gecirimlilikNotu = GecirimlilikUyarisi(wall);
            if (gecirimlilikNotu.Length > 0)
            {
                durum = durum + "  •  " + gecirimlilikNotu;
            }
        }

        rapor.AppendLine($"Durum: {durum}");
        return new RetainingAnalysisResult(
            caseName, gArea, W + heelW + burunW, Ka, Kp, PaStatik, dPae, suH, PpAnahtar, Htoplam, Vtoplam,
            devirenMoment, direnenMoment, devrilmeOrani, kaymaDirenci, kaymaOrani, xt, ecc, qOrt,
            Math.Max(q1, q2), Math.Min(q1, q2), Befektif, qt, tasimaOrani, zc, cekme, durum, onSu, uplift, Vnet,
            sursarjH, rapor.ToString(), derzOrani, derzKotu, kuvvetOklari, derzNoktalari, gabionKayma, gabionDevrilme,
            gabionSiralari, heelW + burunW, burunW,
            kesitNoktalari.Count > 0 ? kesitNoktalari : null,
            kesitOzeti,
            ankrajHukumleri.Count > 0 ? ankrajHukumleri : null,
            kranzSonuclari.Count > 0 ? kranzSonuclari : null,
            kuyuSonuclari != null && kuyuSonuclari.Count > 0 ? kuyuSonuclari : null,
            tasimaAyrinti, itkiDinamik.Item3, durmaNedeni, cuEksik, cuKabul, itkiDusey, upliftArka, upliftOn,
            catlakSu, catlak.Item2, dinamikSu, dinamikSu > 1e-12 ? dinamikSuKol / 0.4 : 0, minTaban,
            Vegiklik, Hegiklik, 0.3 * Rpt * cosEta, Rth,
            wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz ? "" : TabanTanDelta(wall, settings, baseSoil).Item2);

        // NoteCentroid adds a gross weight and its moment to the inertia sums.
        void NoteCentroid(double agirlik, double kol)
        {
            ataletBrut += agirlik;
            ataletBrutMoment += agirlik * kol;
        }

        // MseUstYukEkle accumulates the vertical block-top surcharge and its x moment.
        void MseUstYukEkle(double yuk, double x)
        {
            mseUstV += yuk;
            mseUstMx += yuk * x;
        }

        // These return the normal and tangential components along a base sloped by η. With no
        // slope, cosEta = 1 and sinEta = 0, so they reduce to v and |h|.
        double TabanNormal(double v, double h) => v * cosEta + sEta * Math.Abs(h) * sinEta;

        double TabanTegetsel(double v, double h) => Math.Abs(h) * cosEta - sEta * v * sinEta;

        // F2 formats with three decimals in the current culture.
        string F2(double x) => x.ToString("0.000");
    }
}
