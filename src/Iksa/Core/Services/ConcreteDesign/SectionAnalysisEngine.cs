/*
 * Runs the full check of one circular column section and packages every intermediate result.
 * Analyze builds the bar layout and generates the P-M interaction diagram. It reads the moment
 * capacity at the design axial force and refines the neutral axis there. It then runs the
 * longitudinal, transverse, confinement and shear checks, whose outputs feed the recommendation
 * engine. Special diagram points and diagnostics reuse the same generator and calculator
 * instances, and messages are joined in a fixed order. The child engines are created once per
 * instance and reused on every call.
 */
using Iksa.Core.Models.ConcreteDesign;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SectionAnalysisEngine
{
    private readonly MaterialEngine materialEngine =
        new();

    private readonly GeometryEngine geometryEngine =
        new();

    private readonly LongitudinalReinforcementEngine
        longitudinalEngine = new();

    private readonly TransverseReinforcementEngine
        transverseEngine = new();

    private readonly ConfinementEngine
        confinementEngine = new();

    private readonly ShearEngine shearEngine =
        new();

    private readonly DesignRecommendationEngine
        recommendationEngine = new();

    public AnalysisResult Analyze(
        SectionModel section,
        MaterialModel material,
        LoadModel load)
    {
        ReinforcementModel reinforcement =
            geometryEngine.CreateReinforcement(section);

        var generator = new PMGenerator(
            section,
            material,
            reinforcement,
            materialEngine);

        List<PMPoint> diagram =
            generator.Generate();

        var calculator =
            new CapacityCalculator(diagram);

        // Looks up the diagram point at the design axial force Nd. Its moment is the capacity used
        // for utilization.
        PMPoint pointAtNd =
            calculator.Find(
                load.Nd,
                RequirementReference.ReportedDesignAxialPoint,
                RequirementReference.DesignAxialPoint);
        // Read right after the Nd lookup and before BuildSpecialPoints makes further Find calls on
        // the same calculator.
        bool capacityInterpolationSucceeded =
            calculator.LastInterpolationSucceeded;

        // Refines the neutral axis for Nd, starting from the diagram point's axis and using the
        // generator's Evaluate as the section response.
        var solver = new NeutralAxisSolver(
            section.Diameter,
            generator.Evaluate);

        NeutralAxisSolverResult neutralAxisSolution =
            solver.Solve(load.Nd, pointAtNd.NeutralAxis);

        double moment =
            pointAtNd.Moment;

        // Utilization is |Md| divided by capacity, so negative moments count the same: Md = -300
        // against a capacity of 600 gives 0.5. A capacity at or below 1e-9 yields infinity, which
        // later fails the P-M check.
        double utilization =
            moment > 1e-9
                ? Math.Abs(load.Md) / moment
                : double.PositiveInfinity;

        LongitudinalReinforcementResult longitudinal =
            longitudinalEngine.Calculate(
                section,
                material,
                load,
                reinforcement);

        // Transverse must run before confinement, which reads its single-bar area and actual
        // ratio. Confinement must run before shear, which receives it.
        TransverseReinforcementResult transverse =
            transverseEngine.Calculate(section);

        ConfinementResult confinement =
            confinementEngine.Calculate(
                section,
                material,
                load,
                transverse);

        ShearResult shear =
            shearEngine.Calculate(
                section,
                material,
                load,
                confinement);

        List<PMPoint> specialPoints =
            BuildSpecialPoints(
                diagram,
                section,
                material,
                reinforcement,
                generator,
                calculator,
                pointAtNd);

        AnalysisDiagnostics diagnostics =
            BuildDiagnostics(
                section,
                material,
                reinforcement,
                diagram,
                specialPoints,
                generator,
                calculator,
                capacityInterpolationSucceeded,
                neutralAxisSolution);

        // The P-M check passes only if the Nd lookup succeeded and utilization is finite and at
        // most 1.0. Exactly 1.0 passes.
        bool pmCapacitySatisfied =
            capacityInterpolationSucceeded &&
            double.IsFinite(utilization) &&
            utilization <= 1.0;

        DesignAssessmentResult assessment =
            recommendationEngine.Evaluate(
                section,
                load,
                moment,
                utilization,
                pmCapacitySatisfied,
                longitudinal,
                confinement,
                shear);

        // Messages are ordered longitudinal, then shear, then assessment reasons and
        // recommendations. On an overall pass, the assessment part is only the no-action message.
        var messages = new List<string>();
        messages.AddRange(
            longitudinal.Messages);
        messages.AddRange(
            shear.Messages);
        messages.AddRange(
            assessment.FailureReasons);
        messages.AddRange(
            assessment.Recommendations);

        return new AnalysisResult
        {
            Section = section,
            Material = material,
            Load = load,

            Reinforcement = reinforcement,

            Diagram = diagram,
            SpecialPoints = specialPoints,

            CapacityPointAtNd = pointAtNd,
            NeutralAxisSolution =
                neutralAxisSolution,

            MomentCapacityAtNd = moment,

            PMUtilization = utilization,

            PMCapacitySatisfied =
                pmCapacitySatisfied,

            ShearCapacity =
                shear.TotalCapacity,

            ShearUtilization =
                shear.Utilization,

            ConfinementRatio =
                transverse.RhoSActual,

            Longitudinal = longitudinal,
            Transverse = transverse,
            Confinement = confinement,
            Shear = shear,

            Diagnostics = diagnostics,

            Messages = messages,

            Assessment = assessment,

            IsSafe = assessment.OverallPassed
        };
    }

    /// <summary>
    /// Treats the first diagram entry as pure tension and the last as pure compression, so the
    /// diagram must be nonempty and ordered from tension to compression.
    /// </summary>
    private static List<PMPoint> BuildSpecialPoints(
        List<PMPoint> diagram,
        SectionModel section,
        MaterialModel material,
        ReinforcementModel reinforcement,
        PMGenerator generator,
        CapacityCalculator calculator,
        PMPoint pointAtNd)
    {
        PMPoint pureTension =
            Rename(
                diagram[0],
                RequirementReference.ReportedPureTensionPoint,
                RequirementReference.PureTensionPoint);

        PMPoint pureCompression =
            Rename(
                diagram[diagram.Count - 1],
                RequirementReference.ReportedPureCompressionPoint,
                RequirementReference.PureCompressionPoint);

        PMPoint pureFlexure =
            calculator.Find(
                0.0,
                RequirementReference.ReportedPureFlexurePoint,
                RequirementReference.PureFlexurePoint);

        // The axial limit point sits at 80% of the pure-compression force.
        PMPoint axialLimit =
            calculator.Find(
                0.8 * pureCompression.AxialForce,
                RequirementReference.ReportedAxialLimitPoint,
                RequirementReference.AxialLimitPoint);

        // Needs at least one bar. If the lowest bar sits at Y = -34 (bar radius 34), the depth D/2
        // - Y becomes 40 + 34 = 74 cm.
        double sectionTopY =
            reinforcement.Bars
                .Min(bar => bar.Y);

        double coveredRadius =
            section.Diameter / 2.0;

        // Balanced neutral axis from strain compatibility. With depth 74, εcu 0.003 and εsy ≈
        // 0.00183 (420 MPa steel): c = 0.222 / 0.00483 ≈ 46 cm.
        double balancedAxis =
            material.EpsilonCu *
            (coveredRadius - sectionTopY) /
            (material.EpsilonCu +
             material.EpsilonSy);

        PMPoint balanced =
            generator.Evaluate(balancedAxis);

        // Takes the index of the diagram point whose neutral axis is nearest. Ties go to the
        // earlier point because OrderBy keeps input order.
        balanced.Index =
            diagram
                .OrderBy(point =>
                    Math.Abs(
                        point.NeutralAxis -
                        balancedAxis))
                .First()
                .Index;
        balanced.Label =
            RequirementReference.BalancedPointLabel;
        balanced.PointType =
            RequirementReference.BalancedPoint;
        balanced.IsSpecial = true;

        // The diagram entry with the largest moment. Ties go to the earliest point.
        PMPoint maxMoment =
            Rename(
                diagram.OrderByDescending(point =>
                        point.Moment)
                    .First(),
                RequirementReference.ReportedMaximumCapacityPoint,
                "Maksimum Moment Kapasitesi");

        // The returned order is the report order. pointAtNd is appended as is, not renamed.
        return
        [
            pureTension,
            pureFlexure,
            axialLimit,
            balanced,
            maxMoment,
            pureCompression,
            pointAtNd
        ];
    }

    /// <summary>
    /// Copies into a new PMPoint, so relabelling never changes the entry inside the diagram list.
    /// </summary>
    private static PMPoint Rename(
        PMPoint source,
        string label,
        string pointType)
    {
        return new PMPoint
        {
            Index = source.Index,

            NeutralAxis = source.NeutralAxis,
            AxialForce = source.AxialForce,
            Moment = source.Moment,

            MaxSteelStrain =
                source.MaxSteelStrain,

            MinSteelStrain =
                source.MinSteelStrain,

            MaxConcreteStrain =
                source.MaxConcreteStrain,

            Curvature =
                source.Curvature,

            ConcreteForce =
                source.ConcreteForce,

            SteelForce =
                source.SteelForce,

            ConcreteMoment =
                source.ConcreteMoment,

            SteelMoment =
                source.SteelMoment,

            SteelYielded =
                source.SteelYielded,

            Label = label,
            PointType = pointType,
            IsSpecial = true
        };
    }

    private static AnalysisDiagnostics BuildDiagnostics(
        SectionModel section,
        MaterialModel material,
        ReinforcementModel reinforcement,
        List<PMPoint> diagram,
        List<PMPoint> specialPoints,
        PMGenerator generator,
        CapacityCalculator calculator,
        bool capacityInterpolationSucceeded,
        NeutralAxisSolverResult neutralAxisSolution)
    {
        // The exact circle area is the reference for the strip-integrated concrete area. For
        // example, 5020 cm² against 5026.5 gives an error of about -0.13%.
        double grossAreaExact =
            Math.PI *
            Math.Pow(
                section.Diameter / 2.0,
                2.0);

        double integratedConcreteArea =
            generator.IntegratedConcreteArea;

        // Looked up by PointType among the special points. BuildSpecialPoints always includes both
        // the pure-compression and pure-tension entries, so First finds a match.
        PMPoint pureCompression =
            specialPoints.First(point =>
                point.PointType ==
                RequirementReference.PureCompressionPoint);

        PMPoint pureTension =
            specialPoints.First(point =>
                point.PointType ==
                RequirementReference.PureTensionPoint);

        return new AnalysisDiagnostics
        {
            StripCount =
                generator.FiberCount,

            DiagramPointCount =
                diagram.Count,

            StripHeight =
                generator.FiberSize,

            GrossAreaExact =
                grossAreaExact,

            GrossAreaIntegrated =
                integratedConcreteArea,

            GrossAreaErrorPercent =
                100.0 *
                (integratedConcreteArea -
                 grossAreaExact) /
                grossAreaExact,

            ConcreteAreaUsed =
                integratedConcreteArea,

            SteelArea =
                reinforcement.TotalSteelArea,

            CoreArea =
                Math.PI *
                reinforcement.CoreDiameter *
                reinforcement.CoreDiameter /
                4.0,

            PureCompressionConcreteForce =
                pureCompression.ConcreteForce,

            PureCompressionSteelForce =
                pureCompression.SteelForce,

            PureCompressionTotalForce =
                pureCompression.AxialForce,

            PureTensionSteelForce =
                pureTension.SteelForce,

            AxialLimit08 =
                0.8 *
                pureCompression.AxialForce,

            ConcreteDesignStress =
                material.Fcd,

            SteelDesignStress =
                material.Fyd,

            ConcreteModelDescription =
                RequirementReference.ParabolaRectangleConcreteModel,
            SteelModelDescription =
                RequirementReference.ElasticPerfectlyPlasticSteelModel,

            DuplicateAxialLevelCount =
                calculator.DuplicateAxialLevelCount,

            CapacityInterpolationSucceeded =
                capacityInterpolationSucceeded,

            CurveIntegritySatisfied =
                calculator.CurveIntegritySatisfied,

            NeutralAxisConverged =
                neutralAxisSolution.Converged,

            NeutralAxisIterations =
                neutralAxisSolution.Iterations,

            NeutralAxisResidual =
                neutralAxisSolution.ResidualAxialForce
        };
    }
}
