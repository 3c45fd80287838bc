/*
 * Checks one steel waler profile against a single support force. Analyze turns the force into
 * bending and shear demands and hands them to SteelWalerEngine for the section capacities. It then
 * works out its own axial capacity from the profile library and the project's steel grade.
 * Everything goes into a WaleBucklingResult that joins the per-action safety factors, the
 * beam-column sum and the warnings SteelWalerEngine reported. No state is kept between calls.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Steel waler under one support force: bending, shear and flexural buckling as a beam-column.</summary>
public sealed class WaleBucklingResult
{
    public double HeightM { get; set; }
    public double WidthM { get; set; }
    public double AreaM2 { get; set; }
    public double InertiaStrongM4 { get; set; }
    public double SectionModulusM3 { get; set; }
    public double Fy { get; set; }
    public double SpanM { get; set; }
    public double DemandAxialKn { get; set; }
    public double DemandMomentKnm { get; set; }
    public double DemandShearKn { get; set; }
    public double AxialCapacityKn { get; set; }
    public double MomentCapacityKnm { get; set; }
    public double ShearCapacityKn { get; set; }
    public double AxialSafetyFactor { get; set; }
    public double MomentSafetyFactor { get; set; }
    public double ShearSafetyFactor { get; set; }
    public double MomentUtilization { get; set; }
    public double ShearUtilization { get; set; }
    public bool MomentSatisfied { get; set; }
    public bool ShearSatisfied { get; set; }
    /// <summary>N/Nc + M/Mc; at most 1 is acceptable.</summary>
    public double BeamColumnInteraction { get; set; }
    /// <summary>The smallest of the three safety factors.</summary>
    public double OverallSafetyFactor { get; set; }
    public List<string> Warnings { get; } = new();
}

/// <summary>
/// The waler spans between supports at the support's own horizontal spacing and takes the support
/// force as a uniform line load (M = F·L/8, V = F/2) and as axial thrust. Bending and shear
/// capacities come from <see cref="SteelWalerEngine"/>; the axial capacity is the smaller of the
/// squash load A·fy and the Euler load π²·E·I_weak/L².
/// </summary>
public static class WaleBucklingCalculationEngine
{
    public static WaleBucklingResult Analyze(ProjectModel project, string profileType, string profileName, double forceKn, double spacing)
    {
        var section = project.ActiveSection;
        // A spacing of zero or less falls back to a 2.4 m span. For example, 300 kN over 2.4 m
        // gives M = 300·2.4/8 = 90 kNm and V = 150 kN.
        double span = spacing > 0 ? spacing : 2.4;
        // The sign of the force is dropped, so a negative and a positive force of the same size
        // give the same demands and the same axial thrust.
        double force = Math.Abs(forceKn);
        var input = new SteelWalerInput
        {
            ProfileType = profileType,
            ProfileName = profileName,
            SpanM = span,
            DemandMomentKnm = force * span / 8.0,
            DemandShearKn = force / 2.0
        };
        var bending = SteelWalerEngine.Analyze(project, section, input);

        // Only a type equal to the rolled-section label from UiText.CStatic picks the beam-section
        // table; any other value picks the box-section table.
        var library = profileType == UiText.CStatic("Sk Celik Profil", "Steel Rolled Section")
            ? EngineeringLibrary.SteelBeamSections
            : EngineeringLibrary.SteelBoxSections;
        // An unknown profile name falls back to the library's first entry, and an unknown steel
        // grade falls back to the first grade, instead of throwing.
        var profile = library.FirstOrDefault(x => x.Name == profileName) ?? library[0];
        var grade = EngineeringLibrary.SteelGrades.FirstOrDefault(x => x.Name == project.Materials.SteelGrade)
                    ?? EngineeringLibrary.SteelGrades[0];
        double euler = span > 0 ? Math.PI * Math.PI * grade.E * profile.InertiaWeakAxis / (span * span) : double.PositiveInfinity;
        double axialCapacity = Math.Min(profile.Area * grade.Fy, euler);

        // A demand of about zero gives a factor of positive infinity, so that action never sets
        // OverallSafetyFactor.
        static double Factor(double capacity, double demand) => demand > 1e-9 ? capacity / demand : double.PositiveInfinity;
        var result = new WaleBucklingResult
        {
            HeightM = bending.HeightM,
            WidthM = bending.WidthM,
            AreaM2 = bending.AreaM2,
            InertiaStrongM4 = bending.InertiaStrongM4,
            SectionModulusM3 = bending.SectionModulusM3,
            Fy = bending.Fy,
            SpanM = span,
            DemandAxialKn = force,
            DemandMomentKnm = input.DemandMomentKnm,
            DemandShearKn = input.DemandShearKn,
            AxialCapacityKn = axialCapacity,
            MomentCapacityKnm = bending.MomentCapacityKnm,
            ShearCapacityKn = bending.ShearCapacityKn,
            MomentUtilization = bending.MomentUtilization,
            ShearUtilization = bending.ShearUtilization,
            MomentSatisfied = bending.MomentSatisfied,
            ShearSatisfied = bending.ShearSatisfied,
            AxialSafetyFactor = Factor(axialCapacity, force),
            MomentSafetyFactor = Factor(bending.MomentCapacityKnm, input.DemandMomentKnm),
            ShearSafetyFactor = Factor(bending.ShearCapacityKn, input.DemandShearKn)
        };
        // The axial ratio is added to the bending utilization from SteelWalerEngine. For example,
        // 300 kN against a 1200 kN axial capacity with a utilization of 0.6 gives 0.25 + 0.6 =
        // 0.85.
        result.BeamColumnInteraction = (axialCapacity > 0 ? force / axialCapacity : double.PositiveInfinity) + bending.MomentUtilization;
        result.OverallSafetyFactor = Math.Min(result.AxialSafetyFactor, Math.Min(result.MomentSafetyFactor, result.ShearSafetyFactor));
        result.Warnings.AddRange(bending.Warnings);
        return result;
    }
}
