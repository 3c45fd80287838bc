/*
 * Plain result objects for rectangular concrete member design: interaction-curve capacity, bar
 * selection by spacing or by count, wall ties, shear checks and stirrups. Each class only stores
 * values set by callers. Any overall pass flag is computed on each read by combining the stored
 * boolean checks. Description strings are formatted with the current culture, so decimal
 * separators follow the user's locale. When Found is false, a fixed placeholder text is returned
 * instead.
 */
using System.Globalization;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Keeps interaction-curve points in two lists that are created once and never replaced. Callers
/// fill them through the getters, and PointCount always reflects their current contents.
/// </summary>
public sealed class RectangularInteractionResult
{
    private readonly List<RectangularInteractionPoint> positivePoints = new();
    private readonly List<RectangularInteractionPoint> negativePoints = new();

    /// <summary>
    /// Returns the same list instance on every read, so any additions made by callers persist in
    /// this object.
    /// </summary>
    public List<RectangularInteractionPoint> PositivePoints => positivePoints;

    public List<RectangularInteractionPoint> NegativePoints => negativePoints;

    public double PureCompressionKn { get; set; }

    public double PureTensionKn { get; set; }

    public double PureBendingKnm { get; set; }

    public double MaximumMomentKnm { get; set; }

    public double AxialForceAtMaximumMomentKn { get; set; }

    public double DemandAxialForceKn { get; set; }

    public double DemandMomentKnm { get; set; }

    public double CapacityAtDemandKnm { get; set; }

    public double DemandUtilization { get; set; }

    public bool DemandWithinAxialRange { get; set; }

    public bool DemandSatisfied { get; set; }

    /// <summary>
    /// Counts the points in both lists. For example, 20 positive points plus 18 negative points
    /// gives 38.
    /// </summary>
    public int PointCount => PositivePoints.Count + NegativePoints.Count;
}

/// <summary>
/// Describes reinforcement given as a bar diameter and a spacing, with areas expressed per metre of
/// length.
/// </summary>
public sealed class BarSpacingSelection
{
    public bool Found { get; set; }

    public bool UserDefined { get; set; }

    public bool MinimumAreaSatisfied { get; set; }

    public bool SpacingSatisfied { get; set; }

    public bool CapacitySatisfied { get; set; }

    public double DiameterMm { get; set; }

    public double SpacingCm { get; set; }

    public double AreaPerFaceCm2PerM { get; set; }

    public double TotalAreaCm2PerM { get; set; }

    public double RequiredTotalAreaCm2PerM { get; set; }

    public double CapacityKnm { get; set; }

    public double Utilization { get; set; }

    /// <summary>
    /// For example, DiameterMm 12 and SpacingCm 12.5 give "Ø12/12.5", while SpacingCm 15 gives
    /// "Ø12/15" because "0.#" drops a zero decimal.
    /// </summary>
    public string Description =>
        Found
            ? string.Create(
                CultureInfo.CurrentCulture,
                $"Ø{DiameterMm:0}/{SpacingCm:0.#}")
            : "Nicelik secilmedi";
}

/// <summary>
/// Describes reinforcement given as a number of bars of one diameter on each face, with areas in
/// cm².
/// </summary>
public sealed class BarCountSelection
{
    public bool Found { get; set; }

    public bool UserDefined { get; set; }

    public bool MinimumAreaSatisfied { get; set; }

    public bool ClearSpacingSatisfied { get; set; }

    public bool CapacitySatisfied { get; set; }

    public double DiameterMm { get; set; }

    public int CountPerFace { get; set; }

    public double AreaPerFaceCm2 { get; set; }

    public double TotalAreaCm2 { get; set; }

    public double RequiredAreaPerFaceCm2 { get; set; }

    public double ClearSpacingCm { get; set; }

    public double CapacityKnm { get; set; }

    public double Utilization { get; set; }

    /// <summary>
    /// For example, CountPerFace 4 and DiameterMm 16 give "4Ø16".
    /// </summary>
    public string Description =>
        Found
            ? string.Create(
                CultureInfo.CurrentCulture,
                $"{CountPerFace}Ø{DiameterMm:0}")
            : "Nicelik secilmedi";
}

/// <summary>
/// The hook angle starts at 135 and the code basis starts as an empty string, unless a caller sets
/// them.
/// </summary>
public sealed class WallTieSelectionResult
{
    private int hookAngleDegree = 135;
    private string codeBasis = string.Empty;

    public WallTieRequirementMode RequirementMode { get; set; }

    public bool UserDefined { get; set; }

    public double DiameterMm { get; set; }

    public double HorizontalSpacingCm { get; set; }

    public double VerticalSpacingCm { get; set; }

    public double RequiredQuantityPerM2 { get; set; }

    public double ProvidedQuantityPerM2 { get; set; }

    public double MinimumDiameterMm { get; set; }

    public double ClearLengthCm { get; set; }

    public int HookAngleDegree
    {
        get => hookAngleDegree;
        set => hookAngleDegree = value;
    }

    public bool QuantitySatisfied { get; set; }

    public bool DiameterSatisfied { get; set; }

    public bool GeometrySatisfied { get; set; }

    /// <summary>
    /// Recomputed on each read, so this is false until all three checks have been set to true.
    /// </summary>
    public bool FinalSatisfied =>
        QuantitySatisfied &&
        DiameterSatisfied &&
        GeometrySatisfied;

    public string CodeBasis
    {
        get => codeBasis;
        set => codeBasis = value;
    }

    /// <summary>
    /// Unlike the other Description properties, there is no Found fallback here. For example, 8, 40
    /// and 40 give "Ø8/40/40".
    /// </summary>
    public string Description =>
        string.Create(
            CultureInfo.CurrentCulture,
            $"Ø{DiameterMm:0}/{HorizontalSpacingCm:0.#}/{VerticalSpacingCm:0.#}");
}

public sealed class RectangularShearResult
{
    public double WebWidthCm { get; set; }

    public double EffectiveDepthCm { get; set; }

    public double AxialStressMpa { get; set; }

    public double AxialFactor { get; set; }

    public double VcrKn { get; set; }

    public double VcKn { get; set; }

    public double RequiredVwKn { get; set; }

    public double VwKn { get; set; }

    public double VrKn { get; set; }

    public double VmaxKn { get; set; }

    public double RequiredAswPerSCm2PerCm { get; set; }

    public double MinimumAswPerSCm2PerCm { get; set; }

    public double ProvidedAswPerSCm2PerCm { get; set; }

    public double MaximumSpacingCm { get; set; }

    public bool StrengthSatisfied { get; set; }

    public bool UpperLimitSatisfied { get; set; }

    public bool ReinforcementSatisfied { get; set; }

    public bool SpacingSatisfied { get; set; }

    /// <summary>
    /// Passes only if the strength, upper-limit, reinforcement and spacing checks all hold, and
    /// each of these flags defaults to false.
    /// </summary>
    public bool FinalSatisfied =>
        StrengthSatisfied &&
        UpperLimitSatisfied &&
        ReinforcementSatisfied &&
        SpacingSatisfied;
}

public sealed class StirrupSelectionResult
{
    public bool Found { get; set; }

    public bool UserDefined { get; set; }

    public double DiameterMm { get; set; }

    public double SpacingCm { get; set; }

    public double ProvidedAswPerSCm2PerCm { get; set; }

    /// <summary>
    /// Defaults to a fresh result whose flags are all false, so FinalSatisfied stays false until
    /// both checks are filled in.
    /// </summary>
    public RectangularShearResult PrimaryCheck { get; set; } = new();

    public RectangularShearResult SecondaryCheck { get; set; } = new();

    /// <summary>A stirrup layout passes when it was found and both shear checks pass.</summary>
    public bool FinalSatisfied => Found && PrimaryCheck.FinalSatisfied && SecondaryCheck.FinalSatisfied;

    public string Description =>
        Found
            ? string.Create(
                CultureInfo.CurrentCulture,
                $"Ø{DiameterMm:0}/{SpacingCm:0.#}")
            : "Donati secilmedi";
}
