/*
 * Chooses or checks reinforcement for symmetric sections: bars at a spacing per metre for walls,
 * bar counts per face for beams, plus a beam minimum face area. Each Select method tries every
 * combination of BarDiametersMm with a spacing or count and runs the matching Evaluate method on
 * it. It keeps candidates that pass every check and returns the one with least total area, or an
 * empty selection holding only the required area. Wall and beam evaluations solve moment capacity
 * at the given axial force through a private RectangularCapacityEngine; the distributed-bar
 * evaluation checks area and spacing only.
 */
using Iksa.Core.Models.ConcreteDesign;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign
{
    public sealed class ReinforcementSelectionEngine
    {
        private readonly RectangularCapacityEngine _capacityEngine = new();

        /// <summary>
        /// Default diameters in mm. Callers may replace the list, as DiaphragmWallEngine does, and
        /// each Select method reads it at call time.
        /// </summary>
        public double[] BarDiametersMm { get; set; } = { 14, 16, 18, 20, 22, 25, 28, 32 };

        public BarSpacingSelection SelectSymmetricWallBars(
            double widthCm,
            double depthCm,
            double coverCm,
            MaterialModel material,
            double ndKn,
            double mdKnm,
            double requiredTotalAreaCm2PerM,
            double maximumSpacingCm)
        {
            // Standard spacings in cm, kept only when within the limit plus 1e-9: a 22.5 limit
            // keeps 20 down to 5. A limit under 5 keeps none, so the empty result comes back.
            var allowedSpacings = new[] { 30.0, 25.0, 20.0, 17.5, 15.0, 12.5, 10.0, 7.5, 5.0 }
                .Where(value => value <= maximumSpacingCm + 1e-9).ToArray();
            var candidates = new List<BarSpacingSelection>();

            foreach (var diameter in BarDiametersMm)
            {
                foreach (var spacing in allowedSpacings)
                {
                    // The spacing check always passes here because the list is already filtered.
                    // With the default lists, each call runs 8 × 9 = 72 capacity solves.
                    var candidate = EvaluateSymmetricWallBars(
                        widthCm,
                        depthCm,
                        coverCm,
                        material,
                        ndKn,
                        mdKnm,
                        requiredTotalAreaCm2PerM,
                        maximumSpacingCm,
                        diameter,
                        spacing);

                    if (candidate.Found && candidate.MinimumAreaSatisfied && candidate.SpacingSatisfied && candidate.CapacitySatisfied)
                        candidates.Add(candidate);
                }
            }

            // Least total steel wins; ties go to wider spacing, then smaller diameter.
            return candidates
                .OrderBy(value => value.TotalAreaCm2PerM)
                .ThenByDescending(value => value.SpacingCm)
                .ThenBy(value => value.DiameterMm)
                .FirstOrDefault() ?? new BarSpacingSelection { RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM };
        }

        public BarSpacingSelection EvaluateSymmetricWallBars(
            double widthCm,
            double depthCm,
            double coverCm,
            MaterialModel material,
            double ndKn,
            double mdKnm,
            double requiredTotalAreaCm2PerM,
            double maximumSpacingCm,
            double diameterMm,
            double spacingCm)
        {
            // Non-positive inputs return a selection marked UserDefined but not found, so a
            // missing manual choice reports as not found instead of throwing.
            if (diameterMm <= 0 || spacingCm <= 0)
                return new BarSpacingSelection { UserDefined = true, RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM };

            var diameterCm = diameterMm / 10.0;
            var barArea = Math.PI * diameterCm * diameterCm / 4.0;
            var bottomRow = coverCm + diameterCm / 2.0;
            // Rejects bars whose centres would meet or cross at mid-depth: cover 5 with a 16 mm
            // bar gives 5.8, so depth must exceed 11.6.
            if (2.0 * bottomRow >= depthCm)
                return new BarSpacingSelection { UserDefined = true, RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM };

            // For a 16 mm bar, area is π·1.6²/4 ≈ 2.011 cm². At 20 cm spacing that gives
            // 2.011·100/20 ≈ 10.05 cm² per face per metre, and 20.1 in total.
            var areaPerFace = barArea * 100.0 / spacingCm;
            var totalArea = 2.0 * areaPerFace;
            // Builds layers from the per-face area; DiaphragmWallEngine repeats the same call for
            // the chosen bars.
            var layers = _capacityEngine.CreateSymmetricLayers(depthCm, bottomRow, areaPerFace);
            var capacity = _capacityEngine.SolveAtAxialForce(widthCm, depthCm, layers, material, ndKn);

            // Utilization is |Md| over capacity, or infinite when capacity is zero or less.
            // Capacity passes only if the solver converged and reaches |Md| within 1e-8. The area
            // and spacing tolerances let values equal to their limits pass.
            return new BarSpacingSelection
            {
                Found = true,
                UserDefined = true,
                DiameterMm = diameterMm,
                SpacingCm = spacingCm,
                AreaPerFaceCm2PerM = areaPerFace,
                TotalAreaCm2PerM = totalArea,
                RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM,
                CapacityKnm = capacity.MomentCapacityKnm,
                Utilization = capacity.MomentCapacityKnm > 0 ? Math.Abs(mdKnm) / capacity.MomentCapacityKnm : double.PositiveInfinity,
                MinimumAreaSatisfied = totalArea + 1e-10 >= requiredTotalAreaCm2PerM,
                SpacingSatisfied = spacingCm <= maximumSpacingCm + 1e-9,
                CapacitySatisfied = capacity.Converged && capacity.MomentCapacityKnm + 1e-8 >= Math.Abs(mdKnm)
            };
        }

        /// <summary>
        /// Same grid search as the wall method, but by area alone and skipping diameters below
        /// minimumDiameterMm. With the default list starting at 14, a 10 mm floor removes nothing.
        /// </summary>
        public BarSpacingSelection SelectDistributedBarsByArea(
            double requiredTotalAreaCm2PerM,
            double maximumSpacingCm,
            double minimumDiameterMm = 10.0)
        {
            var allowedSpacings = new[] { 30.0, 25.0, 20.0, 17.5, 15.0, 12.5, 10.0, 7.5, 5.0 }
                .Where(value => value <= maximumSpacingCm + 1e-9).ToArray();
            var candidates = new List<BarSpacingSelection>();
            foreach (var diameter in BarDiametersMm.Where(value => value >= minimumDiameterMm))
            foreach (var spacing in allowedSpacings)
            {
                var candidate = EvaluateDistributedBarsByArea(requiredTotalAreaCm2PerM, maximumSpacingCm, diameter, spacing);
                if (candidate.Found && candidate.MinimumAreaSatisfied && candidate.SpacingSatisfied)
                    candidates.Add(candidate);
            }

            // Same ordering as the wall selection: least area, then wider spacing, then smaller
            // diameter.
            return candidates
                .OrderBy(value => value.TotalAreaCm2PerM)
                .ThenByDescending(value => value.SpacingCm)
                .ThenBy(value => value.DiameterMm)
                .FirstOrDefault() ?? new BarSpacingSelection { RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM };
        }

        /// <summary>
        /// Pure area check: CapacitySatisfied is always true and no section geometry is used. A 12
        /// mm bar at 15 cm gives 1.131·100/15 ≈ 7.54 cm² per face and 15.08 in total.
        /// </summary>
        public BarSpacingSelection EvaluateDistributedBarsByArea(
            double requiredTotalAreaCm2PerM,
            double maximumSpacingCm,
            double diameterMm,
            double spacingCm)
        {
            if (diameterMm <= 0 || spacingCm <= 0)
                return new BarSpacingSelection { UserDefined = true, RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM };

            var barDiameterCm = diameterMm / 10.0;
            var areaPerFace = Math.PI * barDiameterCm * barDiameterCm / 4.0 * 100.0 / spacingCm;
            var totalArea = 2.0 * areaPerFace;

            return new BarSpacingSelection
            {
                Found = true,
                UserDefined = true,
                DiameterMm = diameterMm,
                SpacingCm = spacingCm,
                AreaPerFaceCm2PerM = areaPerFace,
                TotalAreaCm2PerM = totalArea,
                RequiredTotalAreaCm2PerM = requiredTotalAreaCm2PerM,
                MinimumAreaSatisfied = totalArea + 1e-10 >= requiredTotalAreaCm2PerM,
                SpacingSatisfied = spacingCm <= maximumSpacingCm + 1e-9,
                CapacitySatisfied = true
            };
        }

        /// <summary>
        /// Counts run from max(2, minimumCountPerFace) to max(12, minimumCountPerFace), so a
        /// minimum above 12 tries only that one count. Ties in total area go to the smaller
        /// diameter, then fewer bars.
        /// </summary>
        public BarCountSelection SelectSymmetricBeamBars(
            double widthCm,
            double depthCm,
            double coverCm,
            MaterialModel material,
            double ndKn,
            double mdKnm,
            double requiredAreaPerFaceCm2,
            double minimumBarDiameterMm = 12.0,
            int minimumCountPerFace = 2)
        {
            var candidates = new List<BarCountSelection>();
            foreach (var diameter in BarDiametersMm.Where(value => value >= minimumBarDiameterMm))
            for (var count = Math.Max(2, minimumCountPerFace); count <= Math.Max(12, minimumCountPerFace); count++)
            {
                var candidate = EvaluateSymmetricBeamBars(
                    widthCm,
                    depthCm,
                    coverCm,
                    material,
                    ndKn,
                    mdKnm,
                    requiredAreaPerFaceCm2,
                    diameter,
                    count);

                if (candidate.Found && candidate.MinimumAreaSatisfied && candidate.ClearSpacingSatisfied && candidate.CapacitySatisfied)
                    candidates.Add(candidate);
            }

            return candidates
                .OrderBy(value => value.TotalAreaCm2)
                .ThenBy(value => value.DiameterMm)
                .ThenBy(value => value.CountPerFace)
                .FirstOrDefault() ?? new BarCountSelection { RequiredAreaPerFaceCm2 = requiredAreaPerFaceCm2 };
        }

        public BarCountSelection EvaluateSymmetricBeamBars(
            double widthCm,
            double depthCm,
            double coverCm,
            MaterialModel material,
            double ndKn,
            double mdKnm,
            double requiredAreaPerFaceCm2,
            double diameterMm,
            int countPerFace)
        {
            // Fewer than two bars per face, or a non-positive diameter, returns a selection that
            // is not found.
            if (diameterMm <= 0 || countPerFace < 2)
                return new BarCountSelection { UserDefined = true, RequiredAreaPerFaceCm2 = requiredAreaPerFaceCm2 };

            var diameterCm = diameterMm / 10.0;
            var barArea = Math.PI * diameterCm * diameterCm / 4.0;
            var bottomRow = coverCm + diameterCm / 2.0;
            if (2.0 * bottomRow >= depthCm)
                return new BarCountSelection { UserDefined = true, RequiredAreaPerFaceCm2 = requiredAreaPerFaceCm2 };

            // Clear gap between bars across the width. Width 30, cover 4 and a 16 mm bar give
            // bottomRow 4.8 and a span of 20.4; with 3 bars the gap is 20.4/2 − 1.6 = 8.6 cm,
            // checked against the larger of 2 cm and the bar diameter.
            var horizontalLength = widthCm - 2.0 * bottomRow;
            var clearSpacing = countPerFace <= 1
                ? double.PositiveInfinity
                : horizontalLength / (countPerFace - 1) - diameterCm;
            var minimumClearSpacing = Math.Max(2.0, diameterCm);
            // Areas here are per face, not per metre, and the minimum-area check compares face
            // area with requiredAreaPerFaceCm2.
            var faceArea = countPerFace * barArea;
            var layers = _capacityEngine.CreateSymmetricLayers(depthCm, bottomRow, faceArea);
            var capacity = _capacityEngine.SolveAtAxialForce(widthCm, depthCm, layers, material, ndKn);

            return new BarCountSelection
            {
                Found = true,
                UserDefined = true,
                DiameterMm = diameterMm,
                CountPerFace = countPerFace,
                AreaPerFaceCm2 = faceArea,
                TotalAreaCm2 = 2.0 * faceArea,
                RequiredAreaPerFaceCm2 = requiredAreaPerFaceCm2,
                ClearSpacingCm = clearSpacing,
                CapacityKnm = capacity.MomentCapacityKnm,
                Utilization = capacity.MomentCapacityKnm > 0 ? Math.Abs(mdKnm) / capacity.MomentCapacityKnm : double.PositiveInfinity,
                MinimumAreaSatisfied = faceArea + 1e-10 >= requiredAreaPerFaceCm2,
                ClearSpacingSatisfied = clearSpacing + 1e-9 >= minimumClearSpacing,
                CapacitySatisfied = capacity.Converged && capacity.MomentCapacityKnm + 1e-8 >= Math.Abs(mdKnm)
            };
        }

        /// <summary>
        /// Minimum face area is 0.8·Fctd/Fyd·b·d. Fctd 1.2, Fyd 365, b 30 and d 45 give
        /// 0.96/365·1350 ≈ 3.55 cm².
        /// </summary>
        public static double BeamMinimumAreaPerFace(double widthCm, double effectiveDepthCm, MaterialModel material)
        {
            return 0.8 * material.Fctd / material.Fyd * widthCm * effectiveDepthCm;
        }
    }
}
