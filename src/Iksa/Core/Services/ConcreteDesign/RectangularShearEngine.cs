/*
 * Checks the shear of a rectangular section in one pass. It finds the concrete contribution,
 * adjusted for axial stress, then the required, minimum and provided stirrup area per unit length.
 * From these it derives the resisting force, the upper limit and the allowed stirrup spacing.
 * Inputs are in cm and kN, and stresses come from the material in MPa.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// TS500 esaslarına göre dikdörtgen kesitin kesme dayanımını, eksenel kuvvet etkisini de dikkate alarak hesaplar.
/// </summary>
public sealed class RectangularShearEngine {
    /// <summary>
    /// Boyutlar cm, kuvvetler kN, etriye alanı cm2/cm olarak verilir; kesme dayanımı, gerekli ve minimum etriye ile en büyük aralık kontrol edilir.
    /// </summary>
    public RectangularShearResult Calculate(double webWidthCm, double effectiveDepthCm, double grossAreaCm2, double ndKn, double vdKn, MaterialModel material, double providedAswPerSCm2PerCm, double actualSpacingCm, double codeMaximumSpacingCm) {
        // kN/cm² times 10 gives MPa. For example, 500 kN on 1600 cm² gives 3.125 MPa.
        double axialStress = grossAreaCm2 > 0d ? Math.Abs(ndKn) / grossAreaCm2 * 10d : 0d;
        // Compression, N ≥ 0, raises the concrete term with a factor of 0.07. Tension below 0.5
        // MPa has no effect, and larger tension reduces it with -0.3. The factor is floored at
        // zero, so for 3.125 MPa in compression it is 1.21875.
        double gamma = ndKn >= 0d ? 0.07 : axialStress < 0.5 ? 0d : -0.3;
        double axialFactor = Math.Max(0d, 1d + gamma * axialStress);
        double vcr = 0.65 * material.Fctd * webWidthCm * effectiveDepthCm * axialFactor * 0.1;
        double vc = 0.8 * vcr;
        double vd = Math.Abs(vdKn);
        double requiredVw = Math.Max(0d, vd - vc);
        // This is the stirrup area per unit length, in cm²/cm, whose steel force over the
        // effective depth carries the shear left over after the concrete.
        double strengthAsw = requiredVw > 0d ? requiredVw / (material.Fyd * effectiveDepthCm * 0.1) : 0d;
        double minimumAsw = 0.3 * material.Fctd * webWidthCm / material.Fyd;
        double requiredAsw = Math.Max(strengthAsw, minimumAsw);
        double vw = providedAswPerSCm2PerCm * material.Fyd * effectiveDepthCm * 0.1;
        double vr = vc + vw;
        double vmax = 0.22 * material.Fcd * webWidthCm * effectiveDepthCm * 0.1;
        // Scales the actual spacing by the provided-to-required area ratio. For example, s = 20 cm
        // with 0.05 provided and 0.04 required allows 25 cm. With no stirrups provided this limit
        // is infinite.
        double demandSpacing = requiredAsw > 0d && providedAswPerSCm2PerCm > 0d ? actualSpacingCm * providedAswPerSCm2PerCm / requiredAsw : double.PositiveInfinity;
        // Shear above three times Vcr tightens the spacing limit from d/2 to d/4.
        double depthSpacing = vd > 3d * vcr ? effectiveDepthCm / 4d : effectiveDepthCm / 2d;
        double maximumSpacing = Math.Min(codeMaximumSpacingCm, Math.Min(demandSpacing, depthSpacing));
        return new RectangularShearResult {
            WebWidthCm = webWidthCm,
            EffectiveDepthCm = effectiveDepthCm,
            AxialStressMpa = axialStress,
            AxialFactor = axialFactor,
            VcrKn = vcr,
            VcKn = vc,
            RequiredVwKn = requiredVw,
            VwKn = vw,
            VrKn = vr,
            VmaxKn = vmax,
            RequiredAswPerSCm2PerCm = requiredAsw,
            MinimumAswPerSCm2PerCm = minimumAsw,
            ProvidedAswPerSCm2PerCm = providedAswPerSCm2PerCm,
            MaximumSpacingCm = maximumSpacing,
            StrengthSatisfied = vd <= vr + 1e-8,
            UpperLimitSatisfied = vd <= vmax + 1e-8,
            ReinforcementSatisfied = providedAswPerSCm2PerCm + 1e-10 >= requiredAsw,
            SpacingSatisfied = actualSpacingCm <= maximumSpacing + 1e-8
        };
    }
}
