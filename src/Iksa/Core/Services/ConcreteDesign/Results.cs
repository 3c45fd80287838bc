/*
 * Mutable result containers for concrete section design: a shear check with its spacing limits and
 * pass flags, a neutral-axis solve, section-analysis diagnostics, an overall design assessment and
 * regression-test outcomes. None of these classes has behaviour; each value stays at its
 * initializer until outside code sets it. Several classes nest others: NeutralAxisSolverResult
 * holds a PMPoint, and each regression case holds its metric rows, as a suite holds its cases.
 * Collections are get-only and start empty, so callers add to them instead of replacing them.
 */
#nullable enable

using System.Collections.Generic;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// One record per shear check. It holds the inputs (section, forces, material strengths), the
/// intermediate values and the separate pass flags side by side.
/// </summary>
public sealed class ShearResult
{
    public string Region { get; set; } = ConcreteStructuralRegion.UnknownRegion;

    public string AxialCase { get; set; } = string.Empty;

    public int StirrupLegCount { get; set; }

    /// <summary>
    /// Efektif yükseklik.
    /// </summary>
    public double EffectiveDepth { get; set; }

    public double WebWidth { get; set; }

    public double GrossArea { get; set; }

    public double DesignShearForce { get; set; }

    /// <summary>
    /// TS-500 Vc.
    /// </summary>
    public double ConcreteContribution { get; set; }

    /// <summary>
    /// Bir etriyenin çalışan tek kol alanı Av’dır.
    /// Toplam alan Ave=n·Av biçiminde yalnız hesap çıktısı olarak tutulur.
    /// </summary>
    public double StirrupLegArea { get; set; }

    public double TotalStirrupArea { get; set; }

    public double RhoW { get; set; }

    public double StirrupContribution { get; set; }

    public double TotalCapacity { get; set; }

    public double Utilization { get; set; }

    /// <summary>
    /// Asw/s biçiminde saklanır.
    /// </summary>
    public double ProvidedAswPerS { get; set; }

    public double MinimumAswPerS { get; set; }

    public double Fctd { get; set; }

    public double Fcd { get; set; }

    public double Fywd { get; set; }

    public double Vcr { get; set; }

    public double Vmax { get; set; }

    public double AxialStress { get; set; }

    public double Gamma { get; set; }

    public double AxialMultiplier { get; set; }
    public double RequiredStirrupForce { get; set; }

    public double RequiredAswPerSByStrength { get; set; }

    public double RequiredAswPerSFinal { get; set; }

    /// <summary>
    /// Dayanım hesabından doğan en büyük aralık.
    /// </summary>
    public double SpacingFromStrength { get; set; } = double.PositiveInfinity;

    /// <summary>
    /// Asgari enine donatı şartından doğan aralık.
    /// </summary>
    public double SpacingFromMinimumReinforcement { get; set; } = double.PositiveInfinity;

    public double SpacingFromShearCalculation { get; set; } = double.PositiveInfinity;

    /// <summary>
    /// TS-500’ün kolon etriye aralığı koşulu.
    /// </summary>
    public double Ts500ColumnSpacingLimit { get; set; } = double.PositiveInfinity;

    public double ShearDetailSpacingLimit { get; set; } = double.PositiveInfinity;

    public double ConfinementRatioSpacingLimit { get; set; } = double.PositiveInfinity;

    public double RegionRecommendedSpacing { get; set; } = double.PositiveInfinity;

    /// <summary>
    /// Unlike the limits around it, the absolute bounds start at finite values (5 and 20), so they
    /// hold even when no calculation writes them.
    /// </summary>
    public double AbsoluteMinimumSpacing { get; set; } = 5;

    public double AbsoluteMaximumSpacing { get; set; } = 20;

    public double FinalMaximumSpacing { get; set; } = double.PositiveInfinity;

    /// <summary>
    /// Starts empty and is filled only by whatever code picks the controlling spacing.
    /// </summary>
    public string GoverningSpacingSource { get; set; } = string.Empty;
    public bool MinimumStirrupSatisfied { get; set; }

    public bool StrengthSatisfied { get; set; }

    public bool UpperLimitSatisfied { get; set; }

    public bool SpacingSatisfied { get; set; }

    public bool GeometricSpacingSatisfied { get; set; }

    /// <summary>
    /// Defaults to true, while every other flag in this class defaults to false. A result that
    /// never evaluates the confinement recommendation therefore reads as satisfied.
    /// </summary>
    public bool ConfinementRecommendationSatisfied { get; set; } = true;

    /// <summary>
    /// A separate stored flag; nothing here derives it from the other flags.
    /// </summary>
    public bool FinalSatisfied { get; set; }

    /// <summary>
    /// Get-only and initialized empty, so it is never null and each producer appends its notes.
    /// </summary>
    public List<string> Messages { get; } = [];
}

/// <summary>
/// Point is created at construction, so it is non-null even when the solver did not converge.
/// </summary>
public sealed class NeutralAxisSolverResult
{
    public double TargetAxialForce { get; set; }

    public double ResidualAxialForce { get; set; }

    public int Iterations { get; set; }

    public bool Converged { get; set; }

    public PMPoint Point { get; set; } = new();
}

/// <summary>
/// Holds both the exact and the integrated gross area along with their error percent. All three are
/// stored as given and are not derived from each other here.
/// </summary>
public sealed class AnalysisDiagnostics
{
    public string ConcreteModelDescription { get; set; } = string.Empty;

    public string SteelModelDescription { get; set; } = string.Empty;

    public int StripCount { get; set; }

    public int DiagramPointCount { get; set; }

    public int DuplicateAxialLevelCount { get; set; }

    public double StripHeight { get; set; }

    public double GrossAreaExact { get; set; }

    public double GrossAreaIntegrated { get; set; }

    public double GrossAreaErrorPercent { get; set; }

    public double ConcreteAreaUsed { get; set; }

    public double SteelArea { get; set; }

    public double CoreArea { get; set; }

    public double PureCompressionConcreteForce { get; set; }

    public double PureCompressionSteelForce { get; set; }

    public double PureCompressionTotalForce { get; set; }

    public double PureTensionSteelForce { get; set; }

    public double AxialLimit08 { get; set; }

    public double ConcreteDesignStress { get; set; }

    public double SteelDesignStress { get; set; }

    /// <summary>
    /// These three checks default to true, so a value of false means some code explicitly recorded
    /// a failure.
    /// </summary>
    public bool CapacityInterpolationSucceeded { get; set; } = true;

    public bool CurveIntegritySatisfied { get; set; } = true;

    public bool NeutralAxisConverged { get; set; } = true;

    public int NeutralAxisIterations { get; set; }

    public double NeutralAxisResidual { get; set; }
}

/// <summary>
/// OverallPassed is set on its own and is not computed from the four partial flags in this class.
/// </summary>
public sealed class DesignAssessmentResult
{
    public bool PMPassed { get; set; }

    public bool LongitudinalPassed { get; set; }

    public bool ConfinementPassed { get; set; }

    public bool ShearPassed { get; set; }

    public bool OverallPassed { get; set; }

    public List<string> FailureReasons { get; } = [];

    public List<string> Recommendations { get; } = [];
}

/// <summary>
/// One compared quantity within a regression case. The difference, error percent and Passed are
/// stored fields, not derived from ReferenceValue, ActualValue and TolerancePercent here.
/// </summary>
public sealed class RegressionMetricResult
{
    public string Name { get; set; } = string.Empty;

    public string Unit { get; set; } = string.Empty;

    public double ReferenceValue { get; set; }

    public double ActualValue { get; set; }

    public double AbsoluteDifference { get; set; }

    public double RelativeErrorPercent { get; set; }

    public double TolerancePercent { get; set; }

    public bool Passed { get; set; }
}

public sealed class RegressionCaseResult
{
    public string Name { get; set; } = string.Empty;

    public bool Passed { get; set; }

    public double MaximumRelativeErrorPercent { get; set; }

    public List<RegressionMetricResult> Metrics { get; } = [];

    /// <summary>
    /// Get-only and starts empty, kept apart from the numeric Metrics list.
    /// </summary>
    public List<string> DecisionChecks { get; } = [];
}

/// <summary>
/// Passed and MaximumRelativeErrorPercent are stored values and are not recomputed from Cases.
/// </summary>
public sealed class RegressionSuiteResult
{
    public List<RegressionCaseResult> Cases { get; } = [];

    public bool Passed { get; set; }

    public double MaximumRelativeErrorPercent { get; set; }
}
