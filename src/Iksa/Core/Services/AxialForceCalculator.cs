/*
 * Builds a downward axial force diagram for the wall by walking the solved wall nodes from top to
 * toe and adding up load. Point loads (pile cap, waler self-weights, anchor vertical components or
 * prestress) are first gathered into a map keyed by depth. The node walk then adds element
 * self-weight and soil–wall friction for each segment and applies each point load when its depth
 * is reached. Friction uses the retained- and excavation-side interval arrays only when they match
 * the wall nodes one-to-one. The final accumulated value is returned as the toe resistance.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Duvar elemanı boyunca eksenel kuvvet hesabı. Öz ağırlık, kazık başlığı ve waler
/// ağırlıkları, ankraj düşey bileşenleri (veya prestres) ile zemin-duvar sürtünmesi
/// derinlik boyunca toplanır.
/// </summary>
public static class AxialForceCalculator
{
    /// <summary>
    /// Only project and result are null-checked; section is dereferenced without a check. The
    /// result's spring solution, side arrays and layer intervals must all come from the same
    /// analysis run.
    /// </summary>
    public static AxialForceResult Calculate(ProjectModel project, ShoringSection section, InitialStressAnalysisResult result)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(result);

        var wallNodes = result.WallSpringSolution.Nodes;
        if (wallNodes.Count == 0)
            return new AxialForceResult();

        // Eleman birim ağırlığı — derinlik boyunca değişmez.
        var unitWeight = section.WallType is WallType.BoredPileWall or WallType.Soldier
            ? project.Materials.ConcreteUnitWeight
            : project.Materials.SteelUnitWeight;
        // Kesit alanı metre başına (m²/m).
        var areaPerMeter = result.WallSection.AreaPerMeter;

        // Depth of the excavation-side surface, used below as the point where the friction sign
        // flips.
        var sideFriction = result.ExcavationSideSurfaceDepth;
        // Maps each layer number to tan(wall friction angle in degrees); if a number appears in
        // several intervals, the first interval's layer wins. For example, 20° gives about 0.364.
        var layerByNumber = result.LayerIntervals
            .GroupBy(item => item.LayerNumber)
            .ToDictionary(group => group.Key, group => Math.Tan(group.First().Layer.WallFrictionAngle * Math.PI / 180.0));

        // Derinliğe göre tekil düşey yükler.
        var loadByDepth = new Dictionary<double, (double Down, List<string> Definitions)>();
        // Depths are rounded to 6 decimals so that loads at the same level merge into one entry,
        // with their forces summed and their labels listed.
        void AddLoad(double depth, double downward, string definition)
        {
            var key = Math.Round(depth, 6);
            if (!loadByDepth.TryGetValue(key, out var existingLoad))
                existingLoad = (0d, new List<string>());
            existingLoad.Down += downward;
            existingLoad.Definitions.Add(definition);
            // The tuple is a value copy, so the updated Down total must be written back; the label
            // list is shared by reference.
            loadByDepth[key] = existingLoad;
        }

        if (section.WallType == WallType.BoredPileWall)
            AddLoad(0d, project.Materials.ConcreteUnitWeight * section.Wall.EtkinBaslikH * section.Wall.EtkinBaslikB, "Kazık başlığı ağırlığı");

        foreach (var anchor in section.Anchors)
        {
            if (anchor.HasWalerBeam)
                AddLoad(anchor.Depth, project.Materials.SteelUnitWeight * anchor.BeamHeight * anchor.BeamWidth, Dil.C("{0} ankraj waleri öz ağırlığı", anchor.Number));

            // An anchor without a matching spring contributes only its waler weight.
            var anchorSpring = result.SupportSprings.Anchors.FirstOrDefault(item => item.Number == anchor.Number);
            if (anchorSpring is null)
                continue;
            var prestress = anchorSpring.PrestressVertical;
            // The solved support is matched by number and by a type starting with "Anchor" or
            // "Ankraj", ignoring case.
            var solvedAnchor = result.WallSpringSolution.Supports.FirstOrDefault(item => item.Number == anchor.Number && (item.Type.StartsWith("Anchor", StringComparison.OrdinalIgnoreCase) || item.Type.StartsWith("Ankraj", StringComparison.OrdinalIgnoreCase)));
            // The inclination is clamped to ±89° so the tangent stays finite. For example, 15°
            // gives about 0.268.
            var tendonFactor = Math.Tan(Math.Clamp(anchor.Inclination, -89.0, 89.0) * Math.PI / 180.0);
            // Uses the larger of the tendon vertical (|horizontal load|·tan) and the prestress
            // vertical. For example, 100 kN·0.268 = 26.8 is larger than a prestress of 20, so 26.8
            // is applied.
            if (solvedAnchor is not null && Math.Abs(solvedAnchor.TotalHorizontalLoad) * tendonFactor > prestress + 1e-9)
                AddLoad(anchor.Depth, Math.Abs(solvedAnchor.TotalHorizontalLoad) * tendonFactor, Dil.C("{0} ankraj tendon düşey bileşeni", anchor.Number));
            else
                AddLoad(anchor.Depth, prestress, Dil.C("{0} ankraj prestresi", anchor.Number));
        }

        // Struts add only waler self-weight; they add no vertical component.
        foreach (var strut in section.Struts)
        {
            if (strut.HasWalerBeam)
                AddLoad(strut.Depth, project.Materials.SteelUnitWeight * strut.BeamHeight * strut.BeamWidth, Dil.C("{0} vadi waleri öz ağırlığı", strut.Number));
        }

        // Derinlik boyunca eksenel kuvvet düğümleri.
        var nodes = new List<AxialForceNode>(wallNodes.Count + loadByDepth.Count);
        var notes = new List<string>();
        double axialAccumulator = 0d;
        // Makes sure each load depth is applied once, even if several wall nodes round to the same
        // depth. A load whose rounded depth matches no node depth is never added.
        var appliedLoadDepths = new HashSet<double>();

        // Üst kottaki yükler başlangıç değerine eklenir.
        var axial = new List<string>();
        if (loadByDepth.TryGetValue(Math.Round(wallNodes[0].Depth, 6), out var hasLoad) && appliedLoadDepths.Add(Math.Round(wallNodes[0].Depth, 6)))
        {
            axialAccumulator += hasLoad.Down;
            axial.AddRange(hasLoad.Definitions);
            notes.AddRange(hasLoad.Definitions);
        }
        nodes.Add(new AxialForceNode(wallNodes[0].Depth, axialAccumulator, string.Join(" + ", axial)));

        // When the counts differ, friction stays zero on every segment and only self-weight and
        // point loads build up.
        var matchedInputs = result.RetainedSide.Count == wallNodes.Count && result.ExcavationSide.Count == wallNodes.Count;
        if (!matchedInputs)
            notes.Add("Katman/basınç aralık dizileri duvar düğüm sayısına eşleşmediğinden toprak hareket momenti boyunca senkron işlenemedi.");

        for (var i = 1; i < wallNodes.Count; i++)
        {
            var zPrev = wallNodes[i - 1].Depth;
            var zNext = wallNodes[i].Depth;
            var dz = zNext - zPrev;
            // Segments of zero or negative length add neither self-weight nor friction, but a load
            // at their lower depth can still apply.
            if (dz > 0)
            {
                // Öz ağırlık katkısı.
                axialAccumulator += unitWeight * areaPerMeter * dz;
                double frictionMoment = 0d;
                // Kazı tarafı yüzey kotunun altında sürtünme işareti ters alınır.
                var frictionSign = zPrev >= sideFriction - 1e-6 ? -1d : 1d;
                if (matchedInputs)
                {
                    // A missing layer number or an unknown layer gives a tangent of 0, which drops
                    // that side's friction at that node.
                    var retainedTan = result.RetainedSide[i - 1].LayerNumber is int upperRetained && layerByNumber.TryGetValue(upperRetained, out var upperRetainedFriction) ? upperRetainedFriction : 0d;
                    var retainedTanLower = result.RetainedSide[i].LayerNumber is int lowerRetained && layerByNumber.TryGetValue(lowerRetained, out var lowerRetainedFriction) ? lowerRetainedFriction : 0d;
                    var excavationTan = result.ExcavationSide[i - 1].LayerNumber is int upperExcavation && layerByNumber.TryGetValue(upperExcavation, out var upperExcavationFriction) ? upperExcavationFriction : 0d;
                    var excavationTanLower = result.ExcavationSide[i].LayerNumber is int lowerExcavation && layerByNumber.TryGetValue(lowerExcavation, out var lowerExcavationFriction) ? lowerExcavationFriction : 0d;
                    var retainedUpper = NetPressure(wallNodes[i - 1].RetainedPressure, result.RetainedSide[i - 1].PoreWaterPressure) * retainedTan;
                    var retainedLower = NetPressure(wallNodes[i].RetainedPressure, result.RetainedSide[i].PoreWaterPressure) * retainedTanLower;
                    var excavationUpper = NetPressure(wallNodes[i - 1].ExcavationPressure, result.ExcavationSide[i - 1].PoreWaterPressure) * excavationTan;
                    var excavationLower = NetPressure(wallNodes[i].ExcavationPressure, result.ExcavationSide[i].PoreWaterPressure) * excavationTanLower;
                    // Trapezoidal integration over dz of (net pressure · tanδ) on both faces. For
                    // example, retained 30 and 40 with tanδ 0.364 over 0.5 m gives about 6.4.
                    frictionMoment = (0.5 * (retainedUpper + retainedLower) * dz) + (0.5 * (excavationUpper + excavationLower) * dz);
                }
                axialAccumulator += frictionSign * frictionMoment;
            }
            // At a load depth two nodes are written at the same depth, one before and one after
            // the load, so the diagram shows a step.
            if (loadByDepth.TryGetValue(Math.Round(zNext, 6), out var load) && appliedLoadDepths.Add(Math.Round(zNext, 6)))
            {
                nodes.Add(new AxialForceNode(zNext, axialAccumulator, "Kendi ağırlığı"));
                axialAccumulator += load.Down;
                nodes.Add(new AxialForceNode(zNext, axialAccumulator, string.Join(" + ", load.Definitions)));
            }
            else
            {
                nodes.Add(new AxialForceNode(zNext, axialAccumulator, "Kendi ağırlığı"));
            }
        }

        notes.Add(Dil.C("Eksenel kuvvet dış kuvvetlerden ve kazı tarafı yüzey sürtünmesinden (z={0:0.##} m) türetilmiştir.", sideFriction));
        // The running total at the deepest node, after all segments and loads.
        var toeResistance = axialAccumulator;
        return new AxialForceResult
        {
            Nodes = nodes,
            ToeResistance = toeResistance,
            Notes = notes
        };
    }

    /// <summary>
    /// Effective pressure with negative pore pressure treated as zero and the result floored at
    /// zero. For example, 50 and 20 give 30, 50 and −5 give 50, and 10 and 20 give 0.
    /// </summary>
    internal static double NetPressure(double total, double pore) => Math.Max(0d, total - Math.Max(0d, pore));
}
