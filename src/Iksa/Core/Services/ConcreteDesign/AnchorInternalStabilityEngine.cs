using Iksa.Core;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Anchor internal stability (Kranz deep slip plane): for every active anchor a soil block is
/// formed between the wall toe and the anchor root midpoint. The limit equilibrium of that block
/// gives the allowable anchor force Fi, which is compared with the anchor design force.
/// The safety factor is Fi / F_design >= required (default 1.5).
/// </summary>
public static class AnchorInternalStabilityEngine
{
    private const double GravityKnPerM3 = 9.807;

    /// <summary>
    /// Only project is null-checked. Passive anchors are dropped and the rest are sorted by depth,
    /// so each row can see every other active anchor.
    /// </summary>
    public static AnchorInternalStabilityResult Calculate(
        ProjectModel project,
        ShoringSection section,
        double requiredSafetyFactor = 1.5,
        StagedAnalysisResult? staged = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        var result = new AnchorInternalStabilityResult { RequiredSafetyFactor = requiredSafetyFactor };

        // İstikrar için anker kuvveti TASARIM kuvveti olmalıdır; bunun için aşamalı analiz
        // sonucundan destek kuvvetleri hesaplanır.
        var loadResult = staged != null ? DestekKuvvetleri.Hesapla(project, section, staged) : null;
        // Without a staged result the check still runs, and design forces come from
        // AnkrajTasarimYuku with a null load result; the warning flags this.
        if (loadResult == null)
        {
            result.Warnings.Add(Dil.C("İç istikrar, iteratif (incremental) analiz sonucu gerektirir — önce analizi çalıştırın."));
        }

        var anchors = section.Anchors
            .Where(anchor => !anchor.Passive)
            .OrderBy(anchor => anchor.Depth)
            .ToList();
        // This early return also skips the general method warnings added at the end.
        if (anchors.Count == 0)
        {
            result.Warnings.Add("Bu kesitte aktif (ön gerili) ankraj bulunmamaktadır.");
            return result;
        }

        // Negative heights are clamped to zero before any geometry is built.
        var wallHeight = Math.Max(0, section.Wall.Height);
        var depth = Math.Max(0, section.Excavation.Height);

        foreach (var anchor in anchors)
        {
            var row = AnchorRow(project, section, anchor, anchors, wallHeight, depth, requiredSafetyFactor, loadResult);
            result.Rows.Add(row);
        }

        // Unsolved rows are never Satisfied, so a single failed geometry makes the whole section
        // fail.
        result.AllSatisfied = result.Rows.Count > 0 && result.Rows.All(row => row.Satisfied);
        result.Warnings.Add("Bağıntılar (Kranz/Okabe parçalı blok) açık yazılan kaba yaklaşım olup gerçek bir iç-istikrar programı değildir; makaledeki özel zemin deplasman bedelleri kodlanmamıştır.");
        result.Warnings.Add("Gerilmiş ankrajlardan gelen negatif çekme kuvveti alınmaz; pasif ankraj kuvveti kullanılmaz.");
        result.Warnings.Add("Kama içindeki tüm ankrajlardan gelen yatay ve düşey bileşenler parçalı blok dengesinde tutucu şekilde dikkate alınır.");
        result.Warnings.Add("Zemin yanal basıncı hesabı, Tablo D.1'deki pasif denge geometri limitini aşmamak için φ' değeri en fazla 89° ile sınırlandırılmıştır.");
        return result;
    }

    private static AnchorInternalStabilityRow AnchorRow(
        ProjectModel project,
        ShoringSection section,
        AnchorModel anchor,
        IReadOnlyList<AnchorModel> allAnchors,
        double wallHeight,
        double depth,
        double requiredSafetyFactor,
        DestekKuvvetiSonucu? loadResult = null)
    {
        var row = new AnchorInternalStabilityRow { AnchorNumber = anchor.Number, DepthM = anchor.Depth };

        // Anchor inclined at `anker`, root midpoint at distance `root` behind the wall at depth `ankerDepth`
        var anker = anchor.Inclination * Math.PI / 180.0;
        var (root, ankerDepth) = AnchorGeometry.RootMidPoint(anchor);

        // Deep slip plane from the wall toe (lateral 0, depth = wall height) up to the anchor
        // root midpoint; coordinates are (lateral, depth) with the origin at the wall top.
        const double bx = 0.0;
        var by = wallHeight;
        var dx = root - bx;
        var dz = by - ankerDepth;
        // The root must lie behind the wall face; otherwise dx is not positive and the plane angle
        // from Atan2 would reach or pass 90°.
        if (dx <= 1e-6)
        {
            row.Note = "Ankraj kök noktası duvarın arkasında değil; kayma düzlemi kurulamadı.";
            return row;
        }
        // Positive when the wall toe is deeper than the root. Example: wall 12 m, root at depth 8
        // m and 10 m behind gives dz=4, dx=10 and an angle of about 21.8°.
        var baseAngle = Math.Atan2(dz, dx);
        row.BlockBaseAngleDeg = baseAngle * 180.0 / Math.PI;

        // The slip plane may not be steeper than the Rankine active plane 45° + φ'/2 of the
        // layer at the anchor depth.
        var topLayer = LayerAt(project, section, anchor.Depth);
        // With no layer found, 30° is used. Undrained layers use 0°, so the limit becomes 45°.
        var topFriction = topLayer == null ? 30.0 : topLayer.StressState == StressState.Undrained ? 0.0 : topLayer.FrictionAngle;
        // Example: φ'=30° gives a 60° limit.
        var limitingPlaneAngle = 45.0 + Math.Clamp(topFriction, 0.0, 89.0) / 2.0;
        if (row.BlockBaseAngleDeg > limitingPlaneAngle)
        {
            row.Note = Dil.C("Yüzey düzlemi limit denge açısını aştı ({0:0.0}° > {1:0.0}°); hesap yapılamadı.", row.BlockBaseAngleDeg, limitingPlaneAngle);
            return row;
        }

        // Block weight: trapezoid between the wall face and the vertical through the anchor
        // root, plus the surcharges acting on the block length.
        var polygonArea = 0.5 * (by + ankerDepth) * dx;
        var averageUnitWeight = AverageUnitWeightBetween(project, section, 0.0, Math.Max(by, ankerDepth));
        var blockSoilWeight = polygonArea * averageUnitWeight;
        var surchargeWeight = SurchargeOnBlock(section, dx);
        row.BlockWeightKn = blockSoilWeight + surchargeWeight;

        // Uniform surface surcharge used in the active thrusts on both vertical faces
        var surfaceSurcharge = section.Surcharges
            .Where(surcharge => surcharge.Active && surcharge.Type == SurchargeType.Surface)
            .Sum(surcharge => Math.Max(0.0, surcharge.Load));

        // Friction and cohesion on the slip plane from the layer at its mid depth
        var slipLength = Math.Sqrt(dx * dx + dz * dz);
        var midDepth = 0.5 * (by + ankerDepth);
        var slipLayer = LayerAt(project, section, midDepth);
        var undrained = slipLayer?.StressState == StressState.Undrained;
        // Undrained layers use φ=0 with the undrained strength as cohesion. With no layer, 30° is
        // used and cohesion is zero.
        row.AverageFrictionAngleDeg = undrained ? 0.0 : slipLayer?.FrictionAngle ?? 30.0;
        var cohesion = slipLayer == null ? 0.0 : undrained ? slipLayer.UndrainedShearStrength : slipLayer.EffectiveCohesion;
        // Cohesion acts along the full slip length. Example: c=10 kPa, L=√116≈10.77 m gives about
        // 107.7 kN/m.
        row.CohesionResistanceKn = Math.Max(0.0, cohesion) * slipLength;

        // Active thrust on the wall face ad (full wall height)
        var (kaAd, cohesionAd, wallFrictionAd) = ActiveCoefficients(LayerAt(project, section, 0.5 * by));
        var unitWeightAd = AverageUnitWeightBetween(project, section, 0.0, by);
        row.ActiveThrustAdKn = ActiveThrust(kaAd, unitWeightAd, cohesionAd, surfaceSurcharge, by);
        row.WallFrictionAngleDeg = wallFrictionAd;

        // Active thrust on the vertical face bc through the anchor root
        var (kaBc, cohesionBc, wallFrictionBc) = ActiveCoefficients(LayerAt(project, section, 0.5 * ankerDepth));
        var unitWeightBc = AverageUnitWeightBetween(project, section, 0.0, ankerDepth);
        row.ActiveThrustBcKn = ActiveThrust(kaBc, unitWeightBc, cohesionBc, surfaceSurcharge, ankerDepth);
        // The bc face uses its own layer's wall friction; the ad face uses delta1 below.
        var delta = wallFrictionBc * Math.PI / 180.0;

        // Water pressure on both faces and uplift on the slip plane
        var (waterAd, waterBc, waterUplift) = WaterForces(section, by, ankerDepth, slipLength);

        // Components of the other anchors acting on the block
        var otherHorizontal = 0.0;
        var otherVertical = 0.0;
        foreach (var other in allAnchors)
        {
            // Matched by Number, so anchors that share a number are all skipped.
            if (other.Number == anchor.Number)
            {
                continue;
            }
            // Only anchors not deeper than this one, with their root midpoint inside the block,
            // contribute their per-metre design force.
            if (other.Depth > anchor.Depth)
            {
                continue;
            }
            var (otherRoot, otherRootDepth) = AnchorGeometry.RootMidPoint(other);
            if (otherRoot < 0.0 || otherRoot > dx || otherRootDepth > by - otherRoot * dz / dx)
            {
                continue;
            }
            var force = AnchorDesignForce(other, loadResult);
            var other_angle = other.Inclination * Math.PI / 180.0;
            otherHorizontal += force * Math.Cos(other_angle);
            otherVertical += force * Math.Sin(other_angle);
        }
        row.OtherAnchorsHorizontalKn = otherHorizontal;
        row.OtherAnchorsVerticalKn = otherVertical;

        // Kranz force-polygon equilibrium of the block
        var phi = row.AverageFrictionAngleDeg * Math.PI / 180.0;
        var delta1 = row.WallFrictionAngleDeg * Math.PI / 180.0;
        // Example: φ=30° and θ=21.8° give φA = 98.2°.
        var phiA = 0.5 * Math.PI + phi - baseAngle;
        var equilibrium = Ortak.OrtakAnkraj.KranzDengesi(
            anker, phiA, baseAngle,
            row.ActiveThrustAdKn,
            delta1, row.CohesionResistanceKn,
            row.ActiveThrustBcKn,
            delta,
            row.BlockWeightKn,
            otherHorizontal, otherVertical,
            waterAd, waterBc, waterUplift);

        // No solution leaves Solved and Satisfied false and the allowable force at zero.
        if (!equilibrium.Cozuldu)
        {
            row.Note = "Limit denge (ab>0 veya Q>0) bulunamadı; blok yüzeyi dengelidir (Fi ≥ Qi).";
            return row;
        }

        row.AllowableAnchorForceKn = equilibrium.Fi;
        row.SlipSurfaceReactionKn = equilibrium.Qi;
        row.Solved = true;
        row.ActualAnchorForceKn = AnchorDesignForce(anchor, loadResult);
        // Computed only after equilibrium succeeds; zero design force gives an infinite factor.
        row.SafetyFactor = row.ActualAnchorForceKn > 1e-9 ? row.AllowableAnchorForceKn / row.ActualAnchorForceKn : double.PositiveInfinity;
        // A non-positive Fi never passes, even when the ratio would.
        row.Satisfied = row.AllowableAnchorForceKn > 0.0 && row.SafetyFactor >= requiredSafetyFactor;
        if (row.AllowableAnchorForceKn <= 0.0)
        {
            row.Note = "Hesaplanan Fi negatif; kritik düzlem serbest zemin yüzeyine ulaşmıyor (kırılma yüzeyi geometrisini gözden geçirin).";
        }
        return row;
    }

    /// <summary>
    /// Rankine active coefficient, cohesion (or undrained strength) and wall friction angle of a layer.
    /// </summary>
    private static (double Ka, double Cohesion, double WallFrictionDeg) ActiveCoefficients(SoilLayer? layer)
    {
        if (layer == null)
        {
            // Default φ=30° gives Ka = tan²30° ≈ 0.333.
            return (Math.Pow(Math.Tan(30.0 * Math.PI / 180.0), 2.0), 0.0, 0.0);
        }
        if (layer.StressState == StressState.Undrained)
        {
            // Ka=1 makes the thrust ½γH² − 2·cu·H + q·H.
            return (1.0, Math.Max(0.0, layer.UndrainedShearStrength), 0.0);
        }
        // The 89° cap keeps 45° − φ/2 positive, so Ka stays above zero.
        var phi = Math.Clamp(layer.FrictionAngle, 0.0, 89.0) * Math.PI / 180.0;
        return (Math.Pow(Math.Tan(Math.PI / 4.0 - phi / 2.0), 2.0), Math.Max(0.0, layer.EffectiveCohesion), layer.WallFrictionAngle);
    }

    /// <summary>
    /// Active thrust over a height H: ½·Ka·γ·H² − 2·c·√Ka·H + q·Ka·H, not below zero.
    /// </summary>
    private static double ActiveThrust(double ka, double unitWeight, double cohesion, double surcharge, double height) =>
        Math.Max(0.0, 0.5 * ka * unitWeight * height * height - 2.0 * cohesion * Math.Sqrt(ka) * height + surcharge * ka * height);

    /// <summary>
    /// Surcharge resultant on the block between the wall and the given distance.
    /// </summary>
    private static double SurchargeOnBlock(ShoringSection section, double blockLength)
    {
        var total = 0.0;
        // Only active, positive loads count. Strips are clipped to the block, and line loads count
        // in full when they fall within it.
        foreach (var surcharge in section.Surcharges.Where(surcharge => surcharge.Active && surcharge.Load > 0.0))
        {
            switch (surcharge.Type)
            {
                case SurchargeType.Surface:
                    total += surcharge.Load * blockLength;
                    break;
                case SurchargeType.Strip:
                    // Example: a strip at 2 m that is 5 m wide on a 6 m block contributes over
                    // 2..6, which is 4 m.
                    var from = Math.Max(0.0, surcharge.DistanceFromWall);
                    var to = Math.Min(blockLength, surcharge.DistanceFromWall + Math.Max(0.0, surcharge.Width));
                    if (to > from)
                    {
                        total += surcharge.Load * (to - from);
                    }
                    break;
                case SurchargeType.Line:
                    if (surcharge.DistanceFromWall >= 0.0 && surcharge.DistanceFromWall <= blockLength)
                    {
                        total += surcharge.Load;
                    }
                    break;
            }
        }
        return total;
    }

    /// <summary>
    /// Hydrostatic forces on the wall face, on the face through the anchor root and the uplift on the slip plane.
    /// </summary>
    private static (double WallFace, double RootFace, double Uplift) WaterForces(ShoringSection section, double wallFaceDepth, double rootFaceDepth, double slipLength)
    {
        if (!section.Excavation.HasGroundwater)
        {
            return (0.0, 0.0, 0.0);
        }
        var waterDepth = Math.Max(0.0, section.Excavation.BackWaterDepth);
        // Head is the depth below the water table, measured from the wall top; above the table it
        // is zero.
        double Head(double z) => Math.Max(0.0, z - waterDepth);

        // Example: wall face at 12 m with water at 4 m gives 0.5·9.807·8² ≈ 313.8 kN/m.
        var wallFace = 0.5 * GravityKnPerM3 * Head(wallFaceDepth) * Head(wallFaceDepth);
        var rootFace = 0.5 * GravityKnPerM3 * Head(rootFaceDepth) * Head(rootFaceDepth);
        var pressureAtWall = GravityKnPerM3 * Head(wallFaceDepth);
        var pressureAtRoot = GravityKnPerM3 * Head(rootFaceDepth);
        double uplift;
        if (pressureAtWall <= 0.0 && pressureAtRoot <= 0.0)
        {
            uplift = 0.0;
        }
        else if (pressureAtWall > 0.0 && pressureAtRoot > 0.0)
        {
            // Both ends are submerged: the mean of the two end pressures is applied over the slip
            // length.
            uplift = 0.5 * (pressureAtWall + pressureAtRoot) * slipLength;
        }
        else
        {
            // Only one end is submerged: the head at that end over the depth difference gives the
            // wetted fraction, clamped to 0..1.
            var submergedPart = Math.Clamp(Math.Max(pressureAtWall, pressureAtRoot) / (GravityKnPerM3 * Math.Abs(wallFaceDepth - rootFaceDepth) + 1e-9), 0.0, 1.0);
            uplift = 0.5 * Math.Max(pressureAtWall, pressureAtRoot) * slipLength * submergedPart;
        }
        return (wallFace, rootFace, uplift);
    }

    /// <summary>
    /// Anchor design force per metre of wall (design load divided by the anchor spacing).
    /// </summary>
    private static double AnchorDesignForce(AnchorModel anchor, DestekKuvvetiSonucu? loadResult)
    {
        // The spacing floor avoids division by zero. Negative design loads are treated as zero.
        var spacing = Math.Max(1e-6, anchor.Spacing);
        var force = DestekKuvvetleri.AnkrajTasarimYuku(anchor, loadResult).Item1;
        return Math.Max(0.0, force) / spacing;
    }

    /// <summary>
    /// Soil layer of the section at the given depth below ground surface.
    /// </summary>
    private static SoilLayer? LayerAt(ProjectModel project, ShoringSection section, double depth)
    {
        // Layers stack from the surface in Number order, and a depth on a boundary belongs to the
        // upper layer. Below the stack the last layer is returned; with no layers the result is
        // null.
        double layerTop = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(item => item.Number))
        {
            layerTop += Math.Max(0.0, layer.Thickness);
            if (depth <= layerTop + 1e-9)
            {
                return layer;
            }
        }
        return project.SoilFor(section).OrderBy(layer => layer.Number).LastOrDefault();
    }

    /// <summary>
    /// Average effective unit weight of the soil between two depths (submerged below the groundwater level).
    /// </summary>
    private static double AverageUnitWeightBetween(ProjectModel project, ShoringSection section, double from, double to)
    {
        // An empty or inverted interval returns a default of 18 kN/m³.
        if (to <= from + 1e-9)
        {
            return 18.0;
        }
        var water = section.Excavation.HasGroundwater;
        var groundwaterDepth = section.Excavation.BackWaterDepth;
        var total = 0.0;
        var depth = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(item => item.Number))
        {
            var next = depth + Math.Max(0.0, layer.Thickness);
            var lo = Math.Max(depth, from);
            var hi = Math.Min(next, to);
            if (hi > lo)
            {
                // The water table is clamped into the slice. Example: slice 2..6 m with water at 4
                // m gives 2 m at natural weight and 2 m at γsat − 9.807.
                var waterDepth = water ? Math.Clamp(groundwaterDepth, lo, hi) : hi;
                total += Math.Max(0.0, waterDepth - lo) * Math.Max(0.0, layer.NaturalUnitWeight);
                total += Math.Max(0.0, hi - waterDepth) * Math.Max(0.0, layer.SaturatedUnitWeight - GravityKnPerM3);
            }
            depth = next;
            if (depth >= to)
            {
                break;
            }
        }
        // Below the layer stack the last layer continues, as in LayerAt.
        if (depth < to)
        {
            var last = project.SoilFor(section).OrderBy(item => item.Number).LastOrDefault();
            var lo = Math.Max(depth, from);
            if (last != null && to > lo)
            {
                var waterDepth = water ? Math.Clamp(groundwaterDepth, lo, to) : to;
                total += Math.Max(0.0, waterDepth - lo) * Math.Max(0.0, last.NaturalUnitWeight);
                total += Math.Max(0.0, to - waterDepth) * Math.Max(0.0, last.SaturatedUnitWeight - GravityKnPerM3);
            }
        }
        var span = to - from;
        return span > 1e-9 ? total / span : 18.0;
    }
}
