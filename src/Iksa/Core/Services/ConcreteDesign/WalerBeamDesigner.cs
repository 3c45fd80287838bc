/*
 * Carries the inputs and outputs of a waler beam check as mutable holders with no logic of their
 * own. WalerBeamInput holds section size, cover, anchor force, spacing and angle, the analysis
 * model, self-weight and test-load options, bar layout and material. WalerBeamResult collects the
 * governing anchor force and case, force components, line loads, shears, moments, a biaxial
 * utilization, bar and stirrup selections, capacity and shear checks, skin reinforcement and a
 * final flag. Reference-typed properties start as new objects or empty strings, so a new result
 * can be read or shown before anything fills it.
 */
using Iksa.Core.Models.ConcreteDesign;
using System.Collections.Generic;

#nullable enable

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// The defaults give a 40 by 80 section with 5 cover and an anchor of 300 at 2 spacing and 15
/// degrees, so a new input describes a complete case.
/// </summary>
public sealed class WalerBeamInput
{
    private double widthCm = 40.0;
    public double WidthCm { get => widthCm; set => widthCm = value; }
    private double heightCm = 80.0;
    public double HeightCm { get => heightCm; set => heightCm = value; }
    public double CoverCm { get; set; } = 5.0;
    private double anchorForceKn = 300.0;
    public double AnchorForceKn { get => anchorForceKn; set => anchorForceKn = value; }
    private double anchorSpacingM = 2.0;
    public double AnchorSpacingM { get => anchorSpacingM; set => anchorSpacingM = value; }
    private double anchorAngleDegree = 15.0;
    public double AnchorAngleDegree { get => anchorAngleDegree; set => anchorAngleDegree = value; }

    /// <summary>
    /// With no initializer, the analysis model starts at the enum's zero value.
    /// </summary>
    private WalerAnalysisModel analysisModel;
    public WalerAnalysisModel AnalysisModel { get => analysisModel; set => analysisModel = value; }

    /// <summary>
    /// Self-weight is included by default with a unit weight of 25, and the result keeps the
    /// derived SelfWeightKnPerM in its own field.
    /// </summary>
    private bool includeSelfWeight = true;
    public bool IncludeSelfWeight { get => includeSelfWeight; set => includeSelfWeight = value; }
    private double concreteUnitWeightKnPerM3 = 25.0;
    public double ConcreteUnitWeightKnPerM3 { get => concreteUnitWeightKnPerM3; set => concreteUnitWeightKnPerM3 = value; }

    /// <summary>
    /// The test-load check is off by default while the test force already holds 400, so turning on
    /// the flag alone leaves that force at 400 rather than zero.
    /// </summary>
    private bool checkAnchorTestLoad;
    public bool CheckAnchorTestLoad { get => checkAnchorTestLoad; set => checkAnchorTestLoad = value; }
    private double anchorTestForceKn = 400.0;
    public double AnchorTestForceKn { get => anchorTestForceKn; set => anchorTestForceKn = value; }

    /// <summary>
    /// This flag defaults to true, and the bar and stirrup fields below keep their defaults
    /// whatever it holds, since nothing in this class ties them to it.
    /// </summary>
    private bool automaticReinforcementSelection = true;
    public bool AutomaticReinforcementSelection { get => automaticReinforcementSelection; set => automaticReinforcementSelection = value; }
    private double topBottomBarDiameterMm = 16.0;
    public double TopBottomBarDiameterMm { get => topBottomBarDiameterMm; set => topBottomBarDiameterMm = value; }
    /// <summary>
    /// Counts are whole bars per face and default to 4 on both the top/bottom and the side faces,
    /// each with 16 diameter bars.
    /// </summary>
    private int topBottomBarCountPerFace = 4;
    public int TopBottomBarCountPerFace { get => topBottomBarCountPerFace; set => topBottomBarCountPerFace = value; }
    private double sideBarDiameterMm = 16.0;
    public double SideBarDiameterMm { get => sideBarDiameterMm; set => sideBarDiameterMm = value; }
    private int sideBarCountPerFace = 4;
    public int SideBarCountPerFace { get => sideBarCountPerFace; set => sideBarCountPerFace = value; }
    /// <summary>
    /// The stirrup defaults are a diameter of 10 at a spacing of 10.
    /// </summary>
    private double stirrupDiameterMm = 10.0;
    public double StirrupDiameterMm { get => stirrupDiameterMm; set => stirrupDiameterMm = value; }
    private double stirrupSpacingCm = 10.0;
    public double StirrupSpacingCm { get => stirrupSpacingCm; set => stirrupSpacingCm = value; }

    private MaterialModel material = new MaterialModel();
    public MaterialModel Material { get => material; set => material = value; }
}

public sealed class WalerBeamResult
{
    public WalerBeamInput Input { get; set; } = new();
    private double governingAnchorForceKn;
    public double GoverningAnchorForceKn { get => governingAnchorForceKn; set => governingAnchorForceKn = value; }
    /// <summary>
    /// This starts as an empty string rather than null, so a result whose governing case is never
    /// set reports an empty label.
    /// </summary>
    private string governingLoadCase = string.Empty;
    public string GoverningLoadCase { get => governingLoadCase; set => governingLoadCase = value; }
    private double horizontalComponentKn;
    public double HorizontalComponentKn { get => horizontalComponentKn; set => horizontalComponentKn = value; }
    private double verticalComponentKn;
    public double VerticalComponentKn { get => verticalComponentKn; set => verticalComponentKn = value; }
    private double selfWeightKnPerM;
    public double SelfWeightKnPerM { get => selfWeightKnPerM; set => selfWeightKnPerM = value; }
    private double horizontalLineLoadKnPerM;
    public double HorizontalLineLoadKnPerM { get => horizontalLineLoadKnPerM; set => horizontalLineLoadKnPerM = value; }
    private double verticalLineLoadKnPerM;
    public double VerticalLineLoadKnPerM { get => verticalLineLoadKnPerM; set => verticalLineLoadKnPerM = value; }
    private double horizontalShearKn;
    public double HorizontalShearKn { get => horizontalShearKn; set => horizontalShearKn = value; }
    private double verticalShearKn;
    public double VerticalShearKn { get => verticalShearKn; set => verticalShearKn = value; }
    private double horizontalMomentKnm;
    public double HorizontalMomentKnm { get => horizontalMomentKnm; set => horizontalMomentKnm = value; }
    private double verticalMomentKnm;
    public double VerticalMomentKnm { get => verticalMomentKnm; set => verticalMomentKnm = value; }
    private double momentDenominator;
    public double MomentDenominator { get => momentDenominator; set => momentDenominator = value; }
    /// <summary>
    /// The utilization and its pass flag are independent fields, so setting one does not update the
    /// other.
    /// </summary>
    private double combinedBiaxialUtilization;
    public double CombinedBiaxialUtilization { get => combinedBiaxialUtilization; set => combinedBiaxialUtilization = value; }
    private bool combinedBiaxialSatisfied;
    public bool CombinedBiaxialSatisfied { get => combinedBiaxialSatisfied; set => combinedBiaxialSatisfied = value; }

    /// <summary>
    /// Side-face and top/bottom bars have separate selections and capacities, and each starts as
    /// its own new object.
    /// </summary>
    private BarCountSelection sideFaceBars = new();
    public BarCountSelection SideFaceBars { get => sideFaceBars; set => sideFaceBars = value; }
    private BarCountSelection topBottomBars = new();
    public BarCountSelection TopBottomBars { get => topBottomBars; set => topBottomBars = value; }
    private RectangularCapacityResult sideFaceCapacity = new();
    public RectangularCapacityResult SideFaceCapacity { get => sideFaceCapacity; set => sideFaceCapacity = value; }
    private RectangularCapacityResult topBottomCapacity = new();
    public RectangularCapacityResult TopBottomCapacity { get => topBottomCapacity; set => topBottomCapacity = value; }
    /// <summary>
    /// There are two shear checks, one per direction, both kept apart from the single stirrup
    /// selection.
    /// </summary>
    private RectangularShearResult horizontalShearCheck = new();
    public RectangularShearResult HorizontalShearCheck { get => horizontalShearCheck; set => horizontalShearCheck = value; }
    private RectangularShearResult verticalShearCheck = new();
    public RectangularShearResult VerticalShearCheck { get => verticalShearCheck; set => verticalShearCheck = value; }
    private StirrupSelectionResult stirrup = new();
    public StirrupSelectionResult Stirrup { get => stirrup; set => stirrup = value; }
    /// <summary>
    /// Skin reinforcement is held as a required total area, a pass flag and a text description, and
    /// the text starts empty.
    /// </summary>
    private double requiredSkinAreaTotalCm2;
    public double RequiredSkinAreaTotalCm2 { get => requiredSkinAreaTotalCm2; set => requiredSkinAreaTotalCm2 = value; }
    private bool skinReinforcementSatisfied;
    public bool SkinReinforcementSatisfied { get => skinReinforcementSatisfied; set => skinReinforcementSatisfied = value; }
    private string skinReinforcement = string.Empty;
    public string SkinReinforcement { get => skinReinforcement; set => skinReinforcement = value; }
    private bool finalSatisfied;
    public bool FinalSatisfied { get => finalSatisfied; set => finalSatisfied = value; }
    /// <summary>
    /// The field is readonly and the property has only a getter, so callers can add to the list but
    /// cannot replace it.
    /// </summary>
    private readonly List<string> recommendations = new();
    public List<string> Recommendations => recommendations;
}
