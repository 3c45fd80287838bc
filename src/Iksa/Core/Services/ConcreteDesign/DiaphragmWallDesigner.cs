/*
 * Holds the inputs and outputs of a wall-strip design as plain settable properties with no logic
 * of their own. DiaphragmWallInput carries section size, cover, design actions, bar layout, tie
 * settings and material. DiaphragmWallResult gathers areas, bar and tie selections, capacity,
 * interaction and shear results, an axial limit and pass flags, and keeps the inputs in its Input
 * property. Every reference-typed property starts as a new object, so a freshly built instance can
 * be read before anything fills it.
 */
using Iksa.Core.Models.ConcreteDesign;
using System.Collections.Generic;

#nullable enable

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// The defaults describe a usable section, 80 thick on a 100 wide strip with 5 cover, so only the
/// actions need setting for a first run.
/// </summary>
public sealed class DiaphragmWallInput
{
    private double thicknessCm = 80.0;
    public double ThicknessCm { get => thicknessCm; set => thicknessCm = value; }

    private double stripWidthCm = 100.0;
    public double StripWidthCm { get => stripWidthCm; set => stripWidthCm = value; }

    public double CoverCm { get; set; } = 5.0;

    /// <summary>
    /// Axial force, moment and shear have no initializer and start at zero, so a new input carries
    /// no load until these are set.
    /// </summary>
    private double ndKnPerM;
    public double NdKnPerM { get => ndKnPerM; set => ndKnPerM = value; }
    private double mdKnmPerM;
    public double MdKnmPerM { get => mdKnmPerM; set => mdKnmPerM = value; }
    private double vdKnPerM;
    public double VdKnPerM { get => vdKnPerM; set => vdKnPerM = value; }

    /// <summary>
    /// This flag defaults to true, and the four bar fields below keep their own defaults whatever
    /// it holds, since nothing in this class links them.
    /// </summary>
    private bool automaticReinforcementSelection = true;
    public bool AutomaticReinforcementSelection { get => automaticReinforcementSelection; set => automaticReinforcementSelection = value; }

    private double verticalBarDiameterMm = 20.0;
    public double VerticalBarDiameterMm { get => verticalBarDiameterMm; set => verticalBarDiameterMm = value; }
    private double verticalBarSpacingCm = 15.0;
    public double VerticalBarSpacingCm { get => verticalBarSpacingCm; set => verticalBarSpacingCm = value; }
    private double horizontalBarDiameterMm = 14.0;
    public double HorizontalBarDiameterMm { get => horizontalBarDiameterMm; set => horizontalBarDiameterMm = value; }
    private double horizontalBarSpacingCm = 15.0;
    public double HorizontalBarSpacingCm { get => horizontalBarSpacingCm; set => horizontalBarSpacingCm = value; }

    /// <summary>
    /// With no initializer, the mode starts at the enum's zero value, while the tie diameter and
    /// spacings start at 10, 50 and 50.
    /// </summary>
    private WallTieRequirementMode tieRequirementMode;
    public WallTieRequirementMode TieRequirementMode { get => tieRequirementMode; set => tieRequirementMode = value; }
    private double tieBarDiameterMm = 10.0;
    public double TieBarDiameterMm { get => tieBarDiameterMm; set => tieBarDiameterMm = value; }
    private double tieHorizontalSpacingCm = 50.0;
    public double TieHorizontalSpacingCm { get => tieHorizontalSpacingCm; set => tieHorizontalSpacingCm = value; }
    private double tieVerticalSpacingCm = 50.0;
    public double TieVerticalSpacingCm { get => tieVerticalSpacingCm; set => tieVerticalSpacingCm = value; }

    /// <summary>
    /// Each input gets its own MaterialModel, so two inputs share one only when the setter is given
    /// the same instance.
    /// </summary>
    private MaterialModel material = new MaterialModel();
    public MaterialModel Material { get => material; set => material = value; }

}

public sealed class DiaphragmWallResult
{
    /// <summary>
    /// This defaults to a separate new input, so the input actually used must be assigned for the
    /// result to report it.
    /// </summary>
    public DiaphragmWallInput Input { get; set; } = new();
    private double grossAreaCm2;
    public double GrossAreaCm2 { get => grossAreaCm2; set => grossAreaCm2 = value; }
    private double minimumVerticalTotalCm2PerM;
    public double MinimumVerticalTotalCm2PerM { get => minimumVerticalTotalCm2PerM; set => minimumVerticalTotalCm2PerM = value; }
    private double minimumHorizontalTotalCm2PerM;
    public double MinimumHorizontalTotalCm2PerM { get => minimumHorizontalTotalCm2PerM; set => minimumHorizontalTotalCm2PerM = value; }
    private double maximumCodeSpacingCm;
    public double MaximumCodeSpacingCm { get => maximumCodeSpacingCm; set => maximumCodeSpacingCm = value; }
    public BarSpacingSelection Vertical { get; set; } = new();
    public BarSpacingSelection Horizontal { get; set; } = new();
    public WallTieSelectionResult Tie { get; set; } = new();
    public RectangularCapacityResult Capacity { get; set; } = new();
    public RectangularInteractionResult Interaction { get; set; } = new();
    public RectangularShearResult Shear { get; set; } = new();
    /// <summary>
    /// The axial limit flag and value are separate fields, and nothing here keeps them consistent
    /// with each other or with FinalSatisfied.
    /// </summary>
    private bool axialLimitSatisfied;
    public bool AxialLimitSatisfied { get => axialLimitSatisfied; set => axialLimitSatisfied = value; }
    private double axialLimitKn;
    public double AxialLimitKn { get => axialLimitKn; set => axialLimitKn = value; }
    private bool finalSatisfied;
    public bool FinalSatisfied { get => finalSatisfied; set => finalSatisfied = value; }
    /// <summary>
    /// The field is readonly and the property has only a getter, so callers can add to the list but
    /// cannot replace it.
    /// </summary>
    private readonly List<string> recommendations = new();
    public List<string> Recommendations => recommendations;
}
