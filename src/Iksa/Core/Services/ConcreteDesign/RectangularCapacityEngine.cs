/*
 * Finds the axial force and moment capacity of a rectangular reinforced concrete section by strain
 * compatibility. The method assumes an equivalent rectangular concrete block and a set of steel
 * layers whose positions are measured from mid-depth, positive toward the compressed top face.
 * Evaluate is the core: for a trial neutral-axis depth it sums concrete and steel forces and takes
 * moments about mid-depth. SolveAtAxialForce bisects on that depth until the force matches a
 * target, and EvaluateAtNeutralAxis returns one point directly. Compression is positive, and a
 * factor of 0.1 turns MPa times cm² into kN.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Dikdörtgen betonarme kesitin eşdeğer dikdörtgen basınç bloğu ve donatı katmanları ile N-M kapasitesini hesaplar.
/// </summary>
public sealed class RectangularCapacityEngine {
    /// <summary>
    /// This is the strain at the top compressed fiber. It fixes the linear strain profile used in
    /// Evaluate.
    /// </summary>
    private const double UltimateConcreteStrain = 0.003;
    private readonly MaterialEngine _materialEngine = new();

    /// <summary>
    /// Hedef eksenel kuvveti dengeleyen tarafsız eksen derinliğini ikiye bölme yöntemiyle bulur ve bu durumdaki moment kapasitesini döndürür.
    /// </summary>
    public RectangularCapacityResult SolveAtAxialForce(double widthCm, double depthCm, IReadOnlyList<RectangularLayer> layers, MaterialModel material, double targetAxialForceKn) {
        Validate(widthCm, depthCm, layers);
        double totalSteelArea = layers.Sum(layer => layer.AreaCm2);
        // Gross area minus steel area, so the pure-compression force below does not count the
        // concrete displaced by the bars twice. The value is floored at zero.
        double netConcreteArea = Math.Max(0d, widthCm * depthCm - totalSteelArea);
        double pureCompression = material.Fcd * netConcreteArea * 0.1 + totalSteelArea * material.Fyd * 0.1;
        double pureTension = -totalSteelArea * material.Fyd * 0.1;
        double k1 = GetK1(material);
        RectangularCapacityResult result = new() {
            TargetAxialForceKn = targetAxialForceKn,
            PureCompressionKn = pureCompression,
            PureTensionKn = pureTension,
            K1 = k1
        };
        // A target outside the pure tension to pure compression range returns early with Converged
        // left false and no moment.
        if (targetAxialForceKn < pureTension - 1e-6 || targetAxialForceKn > pureCompression + 1e-6) {
            return result;
        }
        if (Math.Abs(targetAxialForceKn - pureTension) <= 1e-6) {
            result.Converged = true;
            result.AxialForceKn = pureTension;
            result.MomentCapacityKnm = 0d;
            result.NeutralAxisCm = 0d;
            return result;
        }
        if (Math.Abs(targetAxialForceKn - pureCompression) <= 1e-6) {
            result.Converged = true;
            result.AxialForceKn = pureCompression;
            result.MomentCapacityKnm = 0d;
            result.NeutralAxisCm = double.PositiveInfinity;
            result.EquivalentBlockDepthCm = depthCm;
            return result;
        }
        // The bracket starts just above zero depth, because Evaluate divides by the depth. The
        // upper end is 20 times the section depth, or at least 100 cm.
        double lower = Math.Max(depthCm * 1e-8, 1e-8);
        double upper = Math.Max(depthCm * 20d, 100d);
        SectionState lowerState = this.Evaluate(widthCm, depthCm, layers, material, lower);
        SectionState upperState = this.Evaluate(widthCm, depthCm, layers, material, upper);
        int expansionCount;
        // Doubles the upper bound up to 32 times until the force at that depth reaches the target.
        // Bisection needs a bracket in which the force rises with depth.
        for (expansionCount = 0; upperState.AxialForceKn < targetAxialForceKn && expansionCount < 32; expansionCount++) {
            upper *= 2d;
            upperState = this.Evaluate(widthCm, depthCm, layers, material, upper);
        }
        // If the target still is not bracketed, the result comes back unconverged with no neutral
        // axis or moment.
        if (lowerState.AxialForceKn > targetAxialForceKn || upperState.AxialForceKn < targetAxialForceKn) {
            return result;
        }
        SectionState state = lowerState;
        // Bisection runs for up to 180 halvings with a 1e-6 kN tolerance. A negative residual
        // means there is too little compression, so the depth must grow and the lower bound moves
        // up.
        for (int iteration = 1; iteration <= 180; iteration++) {
            double middle = 0.5 * (lower + upper);
            state = this.Evaluate(widthCm, depthCm, layers, material, middle);
            double residual = state.AxialForceKn - targetAxialForceKn;
            result.Iterations = iteration;
            if (Math.Abs(residual) <= 1e-6) {
                result.Converged = true;
                break;
            }
            if (residual < 0d) {
                lower = middle;
            } else {
                upper = middle;
            }
        }
        // If no iteration met the tolerance, these fields come from the last midpoint tried.
        // Converged is then set only when its residual is within the looser 1e-4 kN.
        result.NeutralAxisCm = state.NeutralAxisCm;
        result.EquivalentBlockDepthCm = state.BlockDepthCm;
        result.AxialForceKn = state.AxialForceKn;
        result.ResidualKn = state.AxialForceKn - targetAxialForceKn;
        result.MomentCapacityKnm = Math.Abs(state.MomentKnm);
        result.Converged |= Math.Abs(result.ResidualKn) <= 1e-4;
        return result;
    }

    /// <summary>
    /// Verilen tarafsız eksen derinliği için kesitin eksenel kuvvetini ve moment değerini döndürür.
    /// </summary>
    public RectangularInteractionPoint EvaluateAtNeutralAxis(double widthCm, double depthCm, IReadOnlyList<RectangularLayer> layers, MaterialModel material, double neutralAxisDepthCm) {
        Validate(widthCm, depthCm, layers);
        // Depth must be positive because Evaluate divides the strain by it.
        if (neutralAxisDepthCm <= 0d) {
            throw new ArgumentOutOfRangeException(nameof(neutralAxisDepthCm));
        }
        SectionState state = this.Evaluate(widthCm, depthCm, layers, material, neutralAxisDepthCm);
        return new RectangularInteractionPoint {
            AxialForceKn = state.AxialForceKn,
            MomentKnm = Math.Abs(state.MomentKnm),
            NeutralAxisCm = state.NeutralAxisCm,
            EquivalentBlockDepthCm = state.BlockDepthCm
        };
    }

    /// <summary>
    /// Üst ve alt yüzde aynı pas payı ve alana sahip iki donatı katmanı üretir.
    /// </summary>
    public IReadOnlyList<RectangularLayer> CreateSymmetricLayers(double depthCm, double coverToBarCenterCm, double areaPerFaceCm2) {
        return CreateTwoFaceLayers(depthCm, coverToBarCenterCm, areaPerFaceCm2, coverToBarCenterCm, areaPerFaceCm2);
    }

    /// <summary>
    /// Üst ve alt yüz için ayrı pas payı ve alanlarla iki donatı katmanı üretir; koordinatlar kesit ortasından ölçülür.
    /// </summary>
    public IReadOnlyList<RectangularLayer> CreateTwoFaceLayers(double depthCm, double topCoverToBarCenterCm, double topAreaCm2, double bottomCoverToBarCenterCm, double bottomAreaCm2) {
        // Layer coordinates are measured from mid-depth. For example, with a depth of 50 cm and 5
        // cm covers, the layers sit at +20 cm and -20 cm.
        double topCoordinate = depthCm / 2d - topCoverToBarCenterCm;
        double bottomCoordinate = -depthCm / 2d + bottomCoverToBarCenterCm;
        // Rejects covers that meet or cross, which would put the top layer at or below the bottom
        // one. Layer areas are not checked here; Validate rejects non-positive areas when the
        // layers are used.
        if (topCoordinate <= bottomCoordinate) {
            throw new ArgumentOutOfRangeException(nameof(topCoverToBarCenterCm), nameof(bottomCoverToBarCenterCm));
        }
        return new RectangularLayer[] {
            new() { AreaCm2 = topAreaCm2, CoordinateCm = topCoordinate },
            new() { AreaCm2 = bottomAreaCm2, CoordinateCm = bottomCoordinate }
        };
    }

    /// <summary>
    /// Beton sınıfına göre eşdeğer basınç bloğu derinlik katsayısı k1.
    /// </summary>
    public static double GetK1(MaterialModel material) {
        string concreteClass = material.ConcreteClass;
        // Each recognized class string maps to a block-depth factor. The first two give 0.85, and
        // each following class steps down by 0.03 until 0.7. Any other class falls back to 0.82.
        if (concreteClass == Resources.A) {
            return 0.85;
        }
        if (concreteClass == Resources.B) {
            return 0.85;
        }
        if (concreteClass == Resources.C) {
            return 0.82;
        }
        if (concreteClass == Resources.D) {
            return 0.79;
        }
        if (concreteClass == Resources.E) {
            return 0.76;
        }
        if (concreteClass == Resources.F) {
            return 0.73;
        }
        if (concreteClass == Resources.G) {
            return 0.7;
        }
        return 0.82;
    }

    private SectionState Evaluate(double widthCm, double depthCm, IReadOnlyList<RectangularLayer> layers, MaterialModel material, double neutralAxisCm) {
        double halfDepth = depthCm / 2d;
        // The neutral axis lies a distance neutralAxisCm below the top face. In mid-depth
        // coordinates that is halfDepth minus neutralAxisCm: for h = 50 and c = 10 it is +15.
        double neutralAxisCoordinate = halfDepth - neutralAxisCm;
        // The block is k1 times c, clamped to the section. For k1 = 0.85 and c = 20 the block is
        // 17 cm; for very large c it is capped at the full depth.
        double blockDepth = Math.Clamp(GetK1(material) * neutralAxisCm, 0d, depthCm);
        double blockArea = widthCm * blockDepth;
        double concreteForce = material.Fcd * blockArea * 0.1;
        // The block centroid sits halfDepth minus half the block depth above mid-depth. When the
        // block fills the whole depth it is centered, so the lever is zero. The division by 100
        // turns kN·cm into kN·m.
        double concreteLever = blockDepth >= depthCm ? 0d : halfDepth - blockDepth / 2d;
        double concreteMoment = concreteForce * concreteLever / 100d;
        double steelForce = 0d;
        double steelMoment = 0d;
        foreach (RectangularLayer layer in layers) {
            // The strain is linear in distance from the neutral axis and positive in compression.
            // For h = 50 and c = 10, a layer at +20 gets 0.003 × 5 / 10 = 0.0015.
            double strain = UltimateConcreteStrain * (layer.CoordinateCm - neutralAxisCoordinate) / neutralAxisCm;
            double stress = _materialEngine.SteelStress(material, strain);
            double distanceFromTop = halfDepth - layer.CoordinateCm;
            double netStress = stress;
            // A compressed bar inside the block displaces concrete that the block force already
            // counts, so Fcd is subtracted from its stress.
            if (distanceFromTop <= blockDepth + 1e-9 && stress > 0d) {
                netStress -= material.Fcd;
            }
            double layerForce = netStress * layer.AreaCm2 * 0.1;
            steelForce += layerForce;
            steelMoment += layerForce * layer.CoordinateCm / 100d;
        }
        SectionState state = new();
        state.NeutralAxisCm = neutralAxisCm;
        state.BlockDepthCm = blockDepth;
        state.AxialForceKn = concreteForce + steelForce;
        state.MomentKnm = concreteMoment + steelMoment;
        return state;
    }

    private static void Validate(double widthCm, double depthCm, IReadOnlyList<RectangularLayer> layers) {
        // Width and depth must be positive. At least two layers are required, and each must have
        // positive area and lie strictly inside the section depth.
        if (widthCm <= 0d || depthCm <= 0d) {
            throw new ArgumentOutOfRangeException();
        }
        if (layers.Count < 2) {
            throw new ArgumentException();
        }
        if (layers.Any(layer => layer.AreaCm2 <= 0d || Math.Abs(layer.CoordinateCm) >= depthCm / 2d)) {
            throw new ArgumentException();
        }
    }

    private sealed class SectionState {
        public double NeutralAxisCm { get; set; }
        public double BlockDepthCm { get; set; }
        public double AxialForceKn { get; set; }
        public double MomentKnm { get; set; }
    }
}
