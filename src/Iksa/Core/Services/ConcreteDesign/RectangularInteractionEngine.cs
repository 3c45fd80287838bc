/*
 * Builds the N-M interaction diagram of a rectangular section. It sweeps the neutral-axis depth on
 * a logarithmic scale through RectangularCapacityEngine and adds the pure tension, pure bending
 * and pure compression points. The points are then sorted by axial force, near-duplicates are
 * merged, and the branch is mirrored for negative moment. Finally it solves the capacity at the
 * demand axial force to report utilization and whether the demand is satisfied.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Dikdörtgen kesit için tarafsız eksen derinliği logaritmik olarak taranarak N-M etkileşim diyagramı üretilir.
/// </summary>
public sealed class RectangularInteractionEngine {
    private readonly RectangularCapacityEngine _capacityEngine = new();

    public RectangularInteractionResult Generate(double widthCm, double depthCm, IReadOnlyList<RectangularLayer> layers, MaterialModel material, double demandAxialForceKn, double demandMomentKnm, int neutralAxisPointCount = 121) {
        // At least 31 sweep points are required; the default is 121.
        if (neutralAxisPointCount < 31) {
            throw new ArgumentOutOfRangeException(nameof(neutralAxisPointCount));
        }
        RectangularCapacityResult pureBending = _capacityEngine.SolveAtAxialForce(widthCm, depthCm, layers, material, 0d);
        RectangularInteractionResult result = new() {
            PureCompressionKn = pureBending.PureCompressionKn,
            PureTensionKn = pureBending.PureTensionKn,
            PureBendingKnm = pureBending.Converged ? pureBending.MomentCapacityKnm : 0d,
            DemandAxialForceKn = demandAxialForceKn,
            DemandMomentKnm = demandMomentKnm
        };
        // The pure tension point is always added, so the list is never empty. This lets the
        // maximum-moment search below call First.
        result.PositivePoints.Add(new RectangularInteractionPoint {
            AxialForceKn = result.PureTensionKn,
            MomentKnm = 0d,
            NeutralAxisCm = 0d,
            EquivalentBlockDepthCm = 0d,
            Label = "Pure tension",
            IsSpecial = true
        });
        // The depths are spaced evenly in log space. For h = 50 and 121 points, c runs from 0.0005
        // cm to 250000 cm, growing by about 1.18 times per step. This puts many points at shallow
        // depths, where force changes fastest.
        double minNeutralAxis = Math.Max(depthCm * 1e-5, 1e-5);
        double maxNeutralAxis = Math.Max(depthCm * 5000d, 5000d);
        double logMin = Math.Log(minNeutralAxis);
        double logMax = Math.Log(maxNeutralAxis);
        RectangularInteractionPoint maximumMomentPoint;
        RectangularCapacityResult demandCapacity;
        for (int i = 0; i < neutralAxisPointCount; i++) {
            double ratio = i / (double) (neutralAxisPointCount - 1);
            double neutralAxis = Math.Exp(logMin + ratio * (logMax - logMin));
            RectangularInteractionPoint point = _capacityEngine.EvaluateAtNeutralAxis(widthCm, depthCm, layers, material, neutralAxis);
            // Sweep points whose force falls outside the pure tension to compression range, beyond
            // 1e-4 kN, are dropped.
            if (point.AxialForceKn < result.PureTensionKn - 1e-4 || point.AxialForceKn > result.PureCompressionKn + 1e-4) {
                continue;
            }
            result.PositivePoints.Add(point);
        }
        if (pureBending.Converged) {
            result.PositivePoints.Add(new RectangularInteractionPoint {
                AxialForceKn = 0d,
                MomentKnm = pureBending.MomentCapacityKnm,
                NeutralAxisCm = pureBending.NeutralAxisCm,
                EquivalentBlockDepthCm = pureBending.EquivalentBlockDepthCm,
                Label = "Pure bending",
                IsSpecial = true
            });
        }
        result.PositivePoints.Add(new RectangularInteractionPoint {
            AxialForceKn = result.PureCompressionKn,
            MomentKnm = 0d,
            NeutralAxisCm = double.PositiveInfinity,
            EquivalentBlockDepthCm = depthCm,
            Label = "Pure compression",
            IsSpecial = true
        });
        List<RectangularInteractionPoint> sortedPoints = [.. result.PositivePoints.OrderBy(item => item.AxialForceKn).ThenBy(item => item.MomentKnm)];
        result.PositivePoints.Clear();
        // Each candidate is compared only with the last kept point. If both N and M are within
        // 1e-4 of it, the candidate is discarded, unless it is a labeled special point, which then
        // takes the kept point's place.
        foreach (RectangularInteractionPoint candidate in sortedPoints) {
            if (result.PositivePoints.Count == 0) {
                result.PositivePoints.Add(candidate);
                continue;
            }
            List<RectangularInteractionPoint> points = result.PositivePoints;
            RectangularInteractionPoint last = points[points.Count - 1];
            if (!(Math.Abs(last.AxialForceKn - candidate.AxialForceKn) <= 1e-4 && Math.Abs(last.MomentKnm - candidate.MomentKnm) <= 1e-4)) {
                result.PositivePoints.Add(candidate);
            } else if (candidate.IsSpecial) {
                List<RectangularInteractionPoint> currentPoints = result.PositivePoints;
                currentPoints[currentPoints.Count - 1] = candidate;
            }
        }
        foreach (RectangularInteractionPoint positive in result.PositivePoints) {
            result.NegativePoints.Add(new RectangularInteractionPoint {
                AxialForceKn = positive.AxialForceKn,
                MomentKnm = -positive.MomentKnm,
                NeutralAxisCm = positive.NeutralAxisCm,
                EquivalentBlockDepthCm = positive.EquivalentBlockDepthCm,
                Label = positive.Label,
                IsSpecial = positive.IsSpecial
            });
        }
        maximumMomentPoint = result.PositivePoints.OrderByDescending(item => item.MomentKnm).First();
        result.MaximumMomentKnm = maximumMomentPoint.MomentKnm;
        result.AxialForceAtMaximumMomentKn = maximumMomentPoint.AxialForceKn;
        demandCapacity = _capacityEngine.SolveAtAxialForce(widthCm, depthCm, layers, material, demandAxialForceKn);
        result.DemandWithinAxialRange = demandAxialForceKn >= result.PureTensionKn - 1e-6 && demandAxialForceKn <= result.PureCompressionKn + 1e-6;
        result.CapacityAtDemandKnm = demandCapacity.Converged ? demandCapacity.MomentCapacityKnm : 0d;
        // Utilization is infinite when the capacity at the demand is zero or unconverged, since no
        // finite ratio exists.
        result.DemandUtilization = result.CapacityAtDemandKnm > 1e-9 ? Math.Abs(demandMomentKnm) / result.CapacityAtDemandKnm : double.PositiveInfinity;
        // All three conditions must hold: the demand force is in range, the solver converged, and
        // the moment magnitude is within capacity.
        result.DemandSatisfied = result.DemandWithinAxialRange && demandCapacity.Converged && Math.Abs(demandMomentKnm) <= result.CapacityAtDemandKnm + 1e-8;
        return result;
    }
}
