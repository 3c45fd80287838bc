/*
 * Holds the data for a capping beam design check. CappingBeamInput carries the section geometry,
 * loads, design actions and reinforcement choices, with defaults. CappingBeamResult carries an
 * input together with the computed loads, the reinforcement selections, the capacity and shear
 * results, and the pass flags.
 */
using System.Collections.Generic;
using Iksa.Core.Models.ConcreteDesign;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class CappingBeamInput
{
    public CappingBeamSupportSystem SupportSystem { get; set; }
    public CappingBeamAnalysisMode AnalysisMode { get; set; }

    /// <summary>
    /// Section sizes and cover are in centimetres, while support spacing is in metres. The defaults
    /// describe an 80 × 80 cm section with 5 cm cover.
    /// </summary>
    public double WidthCm { get; set; } = 80;
    public double HeightCm { get; set; } = 80;
    public double CoverCm { get; set; } = 5;
    public double SupportSpacingM { get; set; } = 0.90;

    public bool IncludeSelfWeight { get; set; } = true;
    /// <summary>
    /// The default 80 × 80 cm section at 25 kN/m³ weighs 0.8 × 0.8 × 25 = 16 kN per metre.
    /// </summary>
    public double ConcreteUnitWeightKnPerM3 { get; set; } = 25;
    public double AdditionalLineLoadKnPerM { get; set; }

    /// <summary>
    /// Design actions are in kN and kNm and default to zero.
    /// </summary>
    public double NdKn { get; set; }
    public double MdKnm { get; set; }
    public double VdKn { get; set; }

    public bool MinimumDesignMode { get; set; } = true;
    public bool AutomaticReinforcementSelection { get; set; } = true;

    /// <summary>
    /// Bar diameters are in millimetres, stirrup spacing is in centimetres, and bar counts are per
    /// face.
    /// </summary>
    public double TopBottomBarDiameterMm { get; set; } = 16;
    public int TopBottomBarCountPerFace { get; set; } = 4;
    public double SkinBarDiameterMm { get; set; } = 12;
    public int SkinBarCountPerFace { get; set; } = 4;
    public double StirrupDiameterMm { get; set; } = 10;
    public double StirrupSpacingCm { get; set; } = 10;

    public MaterialModel Material { get; set; } = new();
}

public sealed class CappingBeamResult
{
    public CappingBeamInput Input { get; set; } = new();
    public string ModelDescription { get; set; } = string.Empty;
    public double SelfWeightKnPerM { get; set; }
    public double DesignLineLoadKnPerM { get; set; }
    public double DesignNdKn { get; set; }
    public double DesignMdKnm { get; set; }
    public double DesignVdKn { get; set; }

    public BarCountSelection TopBottomBars { get; set; } = new();
    public RectangularCapacityResult Capacity { get; set; } = new();
    public RectangularShearResult Shear { get; set; } = new();
    public StirrupSelectionResult Stirrup { get; set; } = new();

    public double MinimumAreaPerFaceCm2 { get; set; }
    public double RequiredSkinAreaTotalCm2 { get; set; }
    public double SkinBarDiameterMm { get; set; }
    public int SkinBarCountPerFace { get; set; }
    public double SkinBarSpacingCm { get; set; }
    public bool SkinReinforcementSatisfied { get; set; }
    public string SkinReinforcement { get; set; } = string.Empty;
    public bool FinalSatisfied { get; set; }
    /// <summary>
    /// This property has only a getter and starts as an empty list, so callers add entries rather
    /// than replace the list.
    /// </summary>
    public List<string> Recommendations { get; } = new();
}
