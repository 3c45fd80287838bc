/*
 * Computes the horizontal response of an embedded wall modelled as a beam on two sets of soil
 * springs, one on the retained side and one on the excavation side, plus staged support springs
 * and loads. Each spring's pressure is clamped between active and passive values. Solve turns
 * per-node pressure results into SpringState records and shifts them using limit states and
 * displacements from a previous stage, matched by rounded depth. It then assembles a banded
 * stiffness matrix from element, base-spring and support terms. It iterates by letting the pattern
 * of springs at a limit select a tangent diagonal, refactorizing into L·D·Lᵀ only when that
 * pattern changes, and carrying the clamped spring forces of the last iterate in the load vector,
 * with relaxation and cycle checks steering progress. The final displacements then give element
 * end actions, node pressures, moments, shears and support forces.
 */
using System.Text;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class WallSpringSolver
{
    /// <summary>
    /// Serves as the lower bound on tributary height and spring stiffness before either is used as
    /// a divisor, and as the EI threshold below which Solve refuses to run.
    /// </summary>
    private const double YieldForceTolerance = 1e-10;
    /// <summary>
    /// Pressure tolerance. A pressure within this distance of the active or passive value counts as
    /// at the limit, and active may exceed passive by this much before a node is rejected.
    /// </summary>
    private const double GeometryTolerance = 1e-7;
    private const int MaximumIterations = 600;
    /// <summary>
    /// Bound on the relative equilibrium residual, checked once displacements have settled. Outside
    /// reference-state runs, a larger value only adds a warning.
    /// </summary>
    private const double ConvergenceTolerance = 1e-4;
    /// <summary>
    /// Smallest acceptable horizontal elastic centre. The warning prints the value times 1000 as
    /// millimetres, so displacements are in metres.
    /// </summary>
    private const double SuspicionDisplacement = 5e-5;
    /// <summary>
    /// In HorizontalElasticCentre this is compared against the at-rest pressure, not a
    /// displacement. Nodes whose at-rest pressure is below 5 are left out of the stability check.
    /// </summary>
    private const double DisplacementLimit = 5d;
    /// <summary>
    /// Displacement-change threshold for convergence. It is also the scale below which the
    /// equilibrium residual is left unnormalised.
    /// </summary>
    private const double ResidualTolerance = 1e-9;
    /// <summary>
    /// A rigid shift above this value (0.01 mm in metre units) triggers the reference-state
    /// warning.
    /// </summary>
    private const double DisplacementReferenceTolerance = 1e-5;
    private const double MinimumRelaxation = 0.05;
    /// <summary>
    /// After the second iteration, each iteration must cut the displacement change by at least 2 %,
    /// or relaxation is halved.
    /// </summary>
    private const double ResidualGrowthRatio = 0.98;
    /// <summary>
    /// A spring at its limit keeps 0.5 % of its stiffness in the tangent diagonal instead of
    /// dropping to zero.
    /// </summary>
    private const double LimitStiffnessFactor = 0.005;
    /// <summary>
    /// Band storage keeps the diagonal plus three super-diagonals. This covers a four-DOF element
    /// only when its DOF indices lie within three of each other; BandedSymmetricMatrix.Add drops
    /// entries farther out.
    /// </summary>
    private const int HalfBandwidth = 3;

    /// <summary>
    /// Returns a failed result early for mismatched counts, fewer than two nodes, EI not above
    /// 1e-10, or any invalid spring. Otherwise the result carries the iteration history and node,
    /// element and support results built from the final displacement vector, which is zeroed when
    /// rejected.
    /// </summary>
    public static WallSpringAnalysisResult Solve(
        ProjectModel project,
        ShoringSection section,
        WallSectionProperties wallSection,
        IReadOnlyList<StressNodeResult> retained,
        IReadOnlyList<StressNodeResult> excavation,
        StructuralAssemblyResult assembly,
        IReadOnlyList<WallNodeSolution>? previousStageNodes = null,
        bool referenceState = false)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(retained);
        ArgumentNullException.ThrowIfNull(excavation);
        ArgumentNullException.ThrowIfNull(assembly);

        List<string> warnings = [];
        // The retained, excavation and assembly node lists are paired by index everywhere below,
        // so they must have equal length and matching order.
        if (retained.Count != excavation.Count || retained.Count != assembly.Nodes.Count)
        {
            return Failed("Duvar gerilme düğümleri ile matris düğümleri uyuşmuyor.", warnings);
        }

        if (retained.Count < 2)
        {
            return Failed("Yayların davranışı için en az iki duvar düğümü gereklidir.", warnings);
        }

        if (wallSection.FlexuralRigidityPerMeter <= YieldForceTolerance)
        {
            return Failed("Duvarın EI değeri sıfır olduğu için yatay yönetici denklem çözülemez.", warnings);
        }

        // Base states are the unshifted spring definitions; Exists = false marks a side with no
        // soil at that node.
        SpringState[] retainedBase = new SpringState[retained.Count];
        SpringState[] excavationBase = new SpringState[excavation.Count];
        // Smallest elastic centre on each side. It stays null when no node qualifies, and
        // AddStabilityWarning then adds nothing.
        double? minimumRetainedHorizontalStiffness = null;
        double? minimumExcavationHorizontalStiffness = null;

        for (int index = 0; index < retained.Count; index++)
        {
            if (!TryCreateBaseState(retained[index], out retainedBase[index], out string retainedMessage))
            {
                return Failed($"{index + 1}. düğüm iç taraf yay değerleri geçersiz: {retainedMessage}", warnings);
            }

            if (!TryCreateBaseState(excavation[index], out excavationBase[index], out string excavationMessage))
            {
                return Failed($"{index + 1}. düğüm kazı tarafı yay değerleri geçersiz: {excavationMessage}", warnings);
            }

            ValidateElasticRange(retained[index], retainedBase[index], "İç taraf", warnings);
            ValidateElasticRange(excavation[index], excavationBase[index], "Kazı tarafı", warnings);
            double? retainedCentreHorizontal = HorizontalElasticCentre(retainedBase[index]);
            if (retainedCentreHorizontal.HasValue)
            {
                minimumRetainedHorizontalStiffness = Math.Min(
                    minimumRetainedHorizontalStiffness ?? double.MaxValue,
                    retainedCentreHorizontal.Value);
            }

            double? excavationCentreHorizontal = HorizontalElasticCentre(excavationBase[index]);
            if (excavationCentreHorizontal.HasValue)
            {
                minimumExcavationHorizontalStiffness = Math.Min(
                    minimumExcavationHorizontalStiffness ?? double.MaxValue,
                    excavationCentreHorizontal.Value);
            }
        }

        AddStabilityWarning(minimumRetainedHorizontalStiffness, "İç taraf", warnings);
        AddStabilityWarning(minimumExcavationHorizontalStiffness, "Kazı tarafı", warnings);

        // Previous-stage nodes keyed by depth rounded to six decimals; when rounded depths
        // coincide the first node wins, e.g. 3.0000001 and 3.0000004 both map to 3.0. With no
        // previous stage the map is empty and every later lookup misses.
        var previousByDepth = previousStageNodes?
            .GroupBy(static node => Math.Round(node.Depth, 6))
            .ToDictionary(static group => group.Key, static group => group.First())
            ?? [];

        // The at-rest shift runs after the checks above, so those checks and the stability centres
        // use the unshifted pressures.
        for (int index = 0; index < retained.Count; index++)
        {
            retainedBase[index] = ApplyPreviousDamage(retainedBase[index], retained[index].Depth, previousByDepth, true);
            excavationBase[index] = ApplyPreviousDamage(excavationBase[index], excavation[index].Depth, previousByDepth, false);
        }

        // Starting iterate: previous-stage displacement and rotation copied by depth, with
        // unmatched nodes at zero. The first linearisation is taken around this vector.
        double[] previousDisplacements = new double[assembly.Nodes.Count * 2];
        for (int index = 0; index < assembly.Nodes.Count; index++)
        {
            if (previousByDepth.TryGetValue(Math.Round(assembly.Nodes[index].Depth, 6), out WallNodeSolution? previous))
            {
                previousDisplacements[assembly.Nodes[index].HorizontalDof] = previous.HorizontalDisplacement;
                previousDisplacements[assembly.Nodes[index].RotationDof] = previous.Rotation;
            }
        }

        // Initial states only. The loop overwrites both arrays after every completed solve, so
        // these survive only when the first iteration stops before its solve succeeds.
        SoilSpringState[] retainedState = retained.Select((node, index) => ResolveState(retainedBase[index], node.Depth, previousByDepth, true)).ToArray();
        SoilSpringState[] excavationState = excavation.Select((node, index) => ResolveState(excavationBase[index], node.Depth, previousByDepth, false)).ToArray();

        List<WallSpringIteration> iterations = [];
        double[] displacements = [];
        double[] linearDisplacements = [];
        double[] horizontalLoads = [];
        bool converged = false;
        string status = string.Empty;

        // ElasticMatrix holds element stiffness, the full elastic stiffness of both soil springs
        // and support stiffness. SupportLoads holds support forces. BaseStiffness lets the loop
        // swap the base diagonal for a tangent one.
        AssembledSystem internalResult = CreateAssemblyWithBaseSprings(assembly, retainedBase, excavationBase, previousStageNodes);
        // Only support loads are reported here; soil forces are not part of this nodal load
        // vector.
        horizontalLoads = assembly.Nodes.Select(node => internalResult.SupportLoads[node.HorizontalDof]).ToArray();
        int dofCount = assembly.Nodes.Count * 2;
        double[] loadVector = new double[dofCount];
        double[] limitStiffness = new double[dofCount];
        displacements = new double[dofCount];
        // Cached factorization and the limit pattern it was built for; it is rebuilt only when the
        // pattern changes.
        LltFactorization? orderedFactorization = null;
        string orderedSignature = string.Empty;
        double relaxation = 1d;
        double previousResidual = double.MaxValue;
        // Iteration at which each limit pattern was last recorded, used to detect the solver
        // cycling between patterns.
        Dictionary<string, int> seenSignatures = new(StringComparer.Ordinal);
        string lastLinearSignature = string.Empty;

        for (int iteration = 1; iteration <= MaximumIterations; iteration++)
        {
            // Two characters per node, retained then excavation, '1' when that spring is at a
            // limit at the last iterate; e.g. "1000" for two nodes means only node 1's retained
            // spring has yielded.
            StringBuilder linearSignature = new(assembly.Nodes.Count * 2);
            for (int index = 0; index < assembly.Nodes.Count; index++)
            {
                int dof = assembly.Nodes[index].HorizontalDof;
                double nodeDisplacement = previousDisplacements[dof];
                bool retainedAtLimit = IsAtLimit(retainedBase[index], nodeDisplacement, true);
                bool excavationAtLimit = IsAtLimit(excavationBase[index], nodeDisplacement, false);
                linearSignature.Append(retainedAtLimit ? '1' : '0').Append(excavationAtLimit ? '1' : '0');

                // Tangent stiffness sums both sides, with a yielded side scaled by 0.005. E.g.
                // stiffness 2000 on each side with the retained side at its limit gives 2000·0.005
                // + 2000 = 2010. Negative stiffness counts as zero.
                double tangentStiffness = 0d;
                if (retainedBase[index].Exists)
                {
                    tangentStiffness += Math.Max(0d, retainedBase[index].Stiffness)
                        * (retainedAtLimit ? LimitStiffnessFactor : 1d);
                }
                if (excavationBase[index].Exists)
                {
                    tangentStiffness += Math.Max(0d, excavationBase[index].Stiffness)
                        * (excavationAtLimit ? LimitStiffnessFactor : 1d);
                }
                limitStiffness[dof] = tangentStiffness;
            }

            string signature = linearSignature.ToString();
            // Cloning keeps ElasticMatrix intact, since the equilibrium check below multiplies by
            // it. Adding tangent minus base replaces the base spring term on each horizontal
            // diagonal.
            if (orderedFactorization is null || !string.Equals(signature, orderedSignature, StringComparison.Ordinal))
            {
                BandedSymmetricMatrix candidateMatrix = internalResult.ElasticMatrix.Clone();
                for (int index = 0; index < assembly.Nodes.Count; index++)
                {
                    int dof = assembly.Nodes[index].HorizontalDof;
                    candidateMatrix.Add(dof, limitStiffness[dof] - internalResult.BaseStiffness[dof]);
                }

                // Breaking here leaves displacements at the last completed iterate (zeros on the
                // first pass) and converged false.
                if (!TryFactorize(candidateMatrix, out orderedFactorization, out string factorizationMessage))
                {
                    status = $"Sıralı lineer çözüm reddedildi: {factorizationMessage}";
                    warnings.Add($"Sıralı lineer çözüm başarısız oldu; diyagonal regülarizasyon kullanılmadı. {factorizationMessage}");
                    break;
                }

                orderedSignature = signature;
            }

            // Right-hand side is support loads + clamped spring force at the last iterate +
            // tangent × last iterate. With structural stiffness K the solve reads K·u + kt·(u −
            // u_prev) = F + f(u_prev), so a fixed point u = u_prev satisfies K·u = F + f(u).
            Array.Copy(internalResult.SupportLoads, loadVector, dofCount);
            for (int index = 0; index < assembly.Nodes.Count; index++)
            {
                int dof = assembly.Nodes[index].HorizontalDof;
                double nodeDisplacement = previousDisplacements[dof];
                loadVector[dof] += ForceAtCandidate(retainedBase[index], excavationBase[index], nodeDisplacement)
                    + limitStiffness[dof] * nodeDisplacement;
            }

            // On failure, displacements already holds the partial vector produced by the solve.
            if (!TrySolveLlt(orderedFactorization, loadVector, out displacements, out string solveMessage))
            {
                status = $"Sıralı lineer çözüm reddedildi: {solveMessage}";
                warnings.Add(status);
                break;
            }

            // The first solve is kept as the linear reference reported next to the final result.
            if (iteration == 1)
            {
                linearDisplacements = [.. displacements];
            }

            // Under-relaxation blends the new solve with the previous iterate; e.g. relaxation
            // 0.25, previous 0.010, solved 0.018 gives 0.012. It applies to rotations too.
            if (iteration > 1 && relaxation < 1d)
            {
                for (int dof = 0; dof < dofCount; dof++)
                {
                    displacements[dof] = previousDisplacements[dof] + relaxation * (displacements[dof] - previousDisplacements[dof]);
                }
            }

            double maximumDisplacement = MaximumHorizontalDisplacement(assembly.Nodes, displacements);
            // Residual is the largest change in horizontal displacement between iterates;
            // rotations are ignored.
            double residual = MaximumDisplacementChange(assembly.Nodes, displacements, previousDisplacements);
            // Halving needs a third or later iteration and a residual that fell by less than 2 %;
            // e.g. 1.0e-3 followed by 0.99e-3 exceeds 0.98e-3 and halves relaxation, never below
            // 0.05.
            if (iteration > 2 && residual > previousResidual * ResidualGrowthRatio && relaxation > MinimumRelaxation)
            {
                relaxation = Math.Max(MinimumRelaxation, relaxation * 0.5d);
            }
            previousResidual = residual;

            // Equilibrium is checked with the base springs taken back out of ElasticMatrix, so
            // structural force minus support load must equal the clamped spring force at each
            // horizontal DOF.
            double[] elasticForces = internalResult.ElasticMatrix.Multiply(displacements);
            double equilibriumResidual = 0d;
            double residualScale = 0d;
            for (int index = 0; index < assembly.Nodes.Count; index++)
            {
                int dof = assembly.Nodes[index].HorizontalDof;
                double d = displacements[dof];
                double springForce = ForceAtCandidate(retainedBase[index], excavationBase[index], d);
                double supportLoad = internalResult.SupportLoads[dof];
                double structuralForce = elasticForces[dof] - internalResult.BaseStiffness[dof] * d;
                equilibriumResidual = Math.Max(
                    equilibriumResidual,
                    Math.Abs(structuralForce - supportLoad - springForce));
                residualScale = Math.Max(
                    residualScale,
                    Math.Abs(supportLoad) + Math.Abs(springForce));
            }

            // The scale is the largest |support| + |spring| at any node, not necessarily the node
            // with the largest error. At or below 1e-9 the absolute residual is used.
            double relativeEquilibriumResidual = residualScale > ResidualTolerance
                ? equilibriumResidual / residualScale
                : equilibriumResidual;

            // Reclassifies the springs at the new displacements, using the same thresholds as
            // IsAtLimit.
            retainedState = StatesAtCandidate(retainedBase, displacements, assembly.Nodes, true);
            excavationState = StatesAtCandidate(excavationBase, displacements, assembly.Nodes, false);
            CountStates(retainedState, excavationState, out int elasticCount, out int activeCount, out int passiveCount);
            iterations.Add(new WallSpringIteration(
                iteration,
                elasticCount,
                activeCount,
                passiveCount,
                maximumDisplacement,
                residual,
                relativeEquilibriumResidual,
                iteration == 1
                    ? "İlk ilkeli lineer çözüm (elastik-yarı zıt doğrusal yaylarla)"
                    : relaxation < 1d ? $"Kontrollü gevşetme: {relaxation:0.00}"
                    : "Adaptif yarı-Picard"));

            // From here on previousDisplacements equals this iterate, so the next signature and
            // right-hand side are built from it.
            previousDisplacements = [.. displacements];
            // Cycle check while displacements still move: a pattern reappearing two or more
            // iterations after it was recorded halves relaxation and clears the history. Once
            // relaxation is already at 0.05, it stops the loop instead.
            if (residual > ResidualTolerance)
            {
                if (seenSignatures.TryGetValue(signature, out int seenAt)
                    && iteration - seenAt >= 2)
                {
                    if (relaxation <= MinimumRelaxation + 1e-12)
                    {
                        status = $"Yay durumu değişmeden {iteration - seenAt} döngü boyunca seçili gevşetme sınırında sürdü.";
                        warnings.Add(status);
                        break;
                    }

                    relaxation = Math.Max(MinimumRelaxation, relaxation * 0.5d);
                    seenSignatures.Clear();
                }
                else
                {
                    seenSignatures[signature] = iteration;
                }
            }

            // Convergence needs both a displacement change within 1e-9 and the same limit pattern
            // in two consecutive iterations.
            bool signatureUnchanged = string.Equals(signature, lastLinearSignature, StringComparison.Ordinal);
            lastLinearSignature = signature;
            if (residual <= ResidualTolerance && signatureUnchanged)
            {
                converged = true;
                status = $"Çözüm {iteration}. döngüde normal sınırı içinde sabitlendi.";
                // The loop stops either way, and a relative equilibrium error above 1e-4 outside
                // reference-state runs only adds a warning. Because of the negated comparison, a
                // NaN error also takes the first branch.
                if (!(relativeEquilibriumResidual > ConvergenceTolerance) || referenceState)
                {
                    break;
                }

                warnings.Add($"Öteleme farkı yakınsama sınırının altına indi ancak denge bağıl hatası {relativeEquilibriumResidual:E2}; yay sınıfları değiştiği için çözüm kabul edilmiyor.");
                break;
            }
        }

        // Each early break has already set a status, so this branch covers running out of
        // iterations.
        if (!converged && string.IsNullOrWhiteSpace(status))
        {
            status = $"En fazla {MaximumIterations} döngüde çözüm değişmedi veya yakınsama sağlanmadı.";
            warnings.Add(status);
        }

        if (displacements.Length != 0)
        {
            double finalMaxDisplacement = MaximumHorizontalDisplacement(assembly.Nodes, displacements);
            // A height below 1 is raised to 1; e.g. a 0.5 m wall is compared against 1.
            double wallHeight = Math.Max(1d, section.Wall.Height);
            if (!double.IsFinite(finalMaxDisplacement) || finalMaxDisplacement > wallHeight)
            {
                warnings.Add($"Yatay öteleme {finalMaxDisplacement * 1000d:0.0} mm ile duvar yüksekliğini " +
                    $"({section.Wall.Height:0.###} m) aştığı için çözüm reddedildi.");
                // Cleared, not emptied: the length stays, so the results below are built from a
                // zero displacement field with converged false.
                Array.Clear(displacements);
                converged = false;
            }
        }

        // Returns a result without node, element or support data when there is no displacement
        // vector.
        if (displacements.Length == 0)
        {
            return new WallSpringAnalysisResult
            {
                Converged = false,
                Status = status,
                IterationCount = iterations.Count,
                LinearDisplacementVector = linearDisplacements,
                HorizontalNodalLoadVector = horizontalLoads,
                Iterations = iterations,
                Warnings = warnings
            };
        }

        // A reference state is reported with zero displacements. States are reclassified at zero,
        // so only springs whose shifted at-rest pressure already sits at a limit stay yielded. A
        // removed maximum above 1e-5 adds a warning.
        if (referenceState && displacements.Length != 0)
        {
            double rigidBodyShift = MaximumHorizontalDisplacement(assembly.Nodes, displacements);
            Array.Clear(displacements);
            retainedState = StatesAtCandidate(retainedBase, displacements, assembly.Nodes, true);
            excavationState = StatesAtCandidate(excavationBase, displacements, assembly.Nodes, false);
            if (rigidBodyShift > DisplacementReferenceTolerance)
            {
                warnings.Add(
                    $"Sonuç yatay rijit cisim kayması içeriyordu; önceki aşama büyüklüğü " +
                    $"{rigidBodyShift * 1000d:0.0} mm olduğu için elastik topaklanmama oluşmadı.");
            }
        }

        // Elements are built first because node moments and shears are read from element end
        // values.
        IReadOnlyList<WallElementSolution> elements = BuildElements(assembly, displacements);
        IReadOnlyList<WallNodeSolution> nodes = BuildNodes(
            assembly,
            retainedBase,
            excavationBase,
            retainedState,
            excavationState,
            displacements,
            elements);
        IReadOnlyList<SolvedSupportForce> supportForces = SolveSupportForces(assembly, displacements);

        if (assembly.Supports.Count > 0)
        {
            // Maps each node to its supports' staged keys and their ReferenceDisplacement. Two
            // supports on one node with the same key make ToDictionary throw.
            Dictionary<int, IReadOnlyDictionary<string, double>> installDisplacementsByNode =
                assembly.Supports
                    .GroupBy(static support => support.NodeNumber)
                    .ToDictionary(
                        static group => group.Key,
                        static group => (IReadOnlyDictionary<string, double>)group
                            .ToDictionary(
                                static support => StructuralAssemblyCalculator.StagedSupportKey(
                                    support.Type,
                                    support.Number),
                                static support => support.ReferenceDisplacement));

            // Nodes without a support get null explicitly, replacing whatever BuildNodes set.
            nodes = nodes
                .Select(node =>
                {
                    if (!installDisplacementsByNode.TryGetValue(
                            node.NodeNumber,
                            out IReadOnlyDictionary<string, double>? installDisplacements))
                    {
                        WallNodeSolution withoutSupport = node with { SupportInstallDisplacements = null };
                        return withoutSupport;
                    }

                    return node with { SupportInstallDisplacements = installDisplacements };
                })
                .ToList();
        }

        // Maxima are taken from node values, except LinearMaximumDisplacement, which comes from
        // the first solve.
        return new WallSpringAnalysisResult
        {
            Converged = converged,
            Status = status,
            IterationCount = iterations.Count,
            LinearMaximumDisplacement = linearDisplacements.Length == 0 ? 0d : MaximumHorizontalDisplacement(assembly.Nodes, linearDisplacements),
            MaximumDisplacement = nodes.Select(static node => Math.Abs(node.HorizontalDisplacement)).DefaultIfEmpty(0).Max(),
            MaximumRotation = nodes.Select(static node => Math.Abs(node.Rotation)).DefaultIfEmpty(0).Max(),
            MaximumMoment = nodes.Select(static node => Math.Abs(node.BendingMoment)).DefaultIfEmpty(0).Max(),
            MaximumShear = nodes.Select(static node => Math.Abs(node.ShearForce)).DefaultIfEmpty(0).Max(),
            LinearDisplacementVector = linearDisplacements,
            DisplacementVector = displacements,
            HorizontalNodalLoadVector = horizontalLoads,
            Nodes = nodes,
            Elements = elements,
            Supports = supportForces,
            Iterations = iterations,
            Warnings = warnings
        };
    }

    /// <summary>
    /// Copies the warnings into a new list. Iteration count and vectors keep their defaults.
    /// </summary>
    private static WallSpringAnalysisResult Failed(string message, IReadOnlyList<string> warnings) =>
        new()
        {
            Converged = false,
            Status = message,
            Warnings = warnings.ToList()
        };

    /// <summary>
    /// Returns true with a non-existent spring when the node has no tributary height or no layer.
    /// Returns false with a message when a pressure is missing, non-finite, or active exceeds
    /// passive by more than 1e-7. The *Force fields of a valid spring hold these pressures;
    /// ForceAtCandidate multiplies them by tributary height.
    /// </summary>
    private static bool TryCreateBaseState(
        StressNodeResult source,
        out SpringState state,
        out string message)
    {
        // Negative height or stiffness is clamped to zero; a zero stiffness still yields an
        // existing spring.
        double tributaryHeight = Math.Max(0d, source.TributaryHeight);
        double stiffness = Math.Max(0d, source.NodalSpringStiffness);
        if (tributaryHeight <= YieldForceTolerance || source.LayerNumber is null)
        {
            state = new SpringState(false, 0, 0, 0, 0, 0);
            message = string.Empty;
            return true;
        }

        if (source.ActiveTotalPressure is null || source.AtRestTotalPressure is null || source.PassiveTotalPressure is null)
        {
            state = new SpringState(false, 0, 0, 0, 0, 0);
            message = "Bu düğüm için Ka, K0 veya Kp basıncı hesaplanamadı.";
            return false;
        }

        double active = source.ActiveTotalPressure.Value;
        double atRest = source.AtRestTotalPressure.Value;
        double passive = source.PassiveTotalPressure.Value;
        if (!double.IsFinite(active) || !double.IsFinite(atRest) || !double.IsFinite(passive))
        {
            state = new SpringState(false, 0, 0, 0, 0, 0);
            message = "Toprak basınçlarından biri sonsuz veya sayısal değil.";
            return false;
        }

        if (active > passive + GeometryTolerance)
        {
            state = new SpringState(false, 0, 0, 0, 0, 0);
            message = $"Aktif basınç ({active:0.###}) pasif basınçtan ({passive:0.###}) yüksek; tanımlanmış Ka < Kp durumu geçersiz.";
            return false;
        }

        state = new SpringState(true, tributaryHeight, stiffness, atRest, active, passive);
        message = string.Empty;
        return true;
    }

    /// <summary>
    /// For a spring at a limit in the previous stage, moves the at-rest pressure so the linear law
    /// reproduces the previous pressure at the previous displacement. On the retained side p(u) =
    /// p0 − (k/h)u, so p0' = p_prev + (k/h)u_prev; e.g. p_prev 10, k/h 1000, u_prev 0.002 give p0'
    /// = 12 and p(0.002) = 10. Elastic or unmatched springs are returned unchanged.
    /// </summary>
    private static SpringState ApplyPreviousDamage(
        SpringState state,
        double depth,
        IReadOnlyDictionary<double, WallNodeSolution> previousNodes,
        bool retainedSide)
    {
        if (!state.Exists)
        {
            return state;
        }

        if (!previousNodes.TryGetValue(Math.Round(depth, 6), out WallNodeSolution? previous))
        {
            return state;
        }

        SoilSpringState previousState = retainedSide ? previous.RetainedState : previous.ExcavationState;
        if (previousState is not SoilSpringState.ActiveLimit and not SoilSpringState.PassiveLimit)
        {
            return state;
        }

        double previousForce = retainedSide ? previous.RetainedPressure : previous.ExcavationPressure;
        double previousDisplacement = previous.HorizontalDisplacement;
        double recoveryRate = state.TributaryHeight <= YieldForceTolerance ? 0d : state.Stiffness / state.TributaryHeight;
        double adjustedForce = retainedSide
            ? previousForce + recoveryRate * previousDisplacement
            : previousForce - recoveryRate * previousDisplacement;
        // A non-finite shift keeps the original state.
        if (!double.IsFinite(adjustedForce))
        {
            return state;
        }

        SpringState adjustedState = state with { AtRestForce = adjustedForce };
        return adjustedState;
    }

    /// <summary>
    /// Initial classification: no soil, else the previous stage's limit state when matched by
    /// depth, else elastic.
    /// </summary>
    private static SoilSpringState ResolveState(
        SpringState state,
        double depth,
        IReadOnlyDictionary<double, WallNodeSolution> previousNodes,
        bool retainedSide)
    {
        if (!state.Exists)
        {
            return SoilSpringState.NoSoil;
        }

        if (previousNodes.TryGetValue(Math.Round(depth, 6), out WallNodeSolution? previous))
        {
            SoilSpringState previousState = retainedSide ? previous.RetainedState : previous.ExcavationState;
            if (previousState is SoilSpringState.ActiveLimit or SoilSpringState.PassiveLimit)
            {
                return previousState;
            }
        }

        return SoilSpringState.Elastic;
    }

    /// <summary>
    /// Warns, without failing, when the at-rest pressure lies outside [active, passive] by more
    /// than 1e-7.
    /// </summary>
    private static void ValidateElasticRange(
        StressNodeResult source,
        SpringState state,
        string sideName,
        ICollection<string> warnings)
    {
        if (!state.Exists)
        {
            return;
        }

        string layerName = string.IsNullOrWhiteSpace(source.LayerName) ? "Bilinmeyen katman" : source.LayerName;
        if (state.AtRestForce < state.ActiveForce - GeometryTolerance)
        {
            warnings.Add($"{sideName} taraf K0 basıncı, {layerName} için aktif basıncın altında kalıyor.");
        }

        if (state.AtRestForce > state.PassiveForce + GeometryTolerance)
        {
            warnings.Add($"{sideName} taraf K0 basıncı, {layerName} için pasif basıncı aşıyor.");
        }
    }

    /// <summary>
    /// Displacement at which the at-rest pressure falls to active: (p0 − pa)·h/k; e.g. p0 30, pa
    /// 10, h 0.5, k 10000 give 20·0.5/10000 = 0.001. Returns null for missing or
    /// near-zero-stiffness springs, at-rest pressure below 5, or at-rest not above active.
    /// </summary>
    private static double? HorizontalElasticCentre(SpringState state)
    {
        if (!state.Exists || state.Stiffness <= YieldForceTolerance)
        {
            return null;
        }

        if (state.AtRestForce < DisplacementLimit)
        {
            return null;
        }

        double range = state.AtRestForce - state.ActiveForce;
        if (range <= GeometryTolerance)
        {
            return null;
        }

        return range * state.TributaryHeight / state.Stiffness;
    }

    /// <summary>
    /// Warns when the smallest centre is below 5e-5; e.g. 0.00003 is printed as 0.0 mm.
    /// </summary>
    private static void AddStabilityWarning(double? value, string sideName, ICollection<string> warnings)
    {
        if (!value.HasValue)
        {
            return;
        }

        double centre = value.Value;
        if (centre >= SuspicionDisplacement)
        {
            return;
        }

        warnings.Add($"{sideName} tarafındaki yatay yay merkezi {centre * 1000d:0.0} mm; ihtimali yüksek duraysız tanımlı.");
    }

    /// <summary>
    /// Banded L·D·Lᵀ: L has an unstored unit diagonal and D holds the pivots. L(row, j) is kept in
    /// l[j, row − j], the same layout as Values. Only pivots below 1e-300 in magnitude or
    /// non-finite are rejected; negative pivots pass.
    /// </summary>
    private static bool TryFactorize(
        BandedSymmetricMatrix matrix,
        out LltFactorization? factorization,
        out string message)
    {
        int n = matrix.Dimension;
        double[,] l = new double[n, 4];
        double[] d = new double[n];

        for (int j = 0; j < n; j++)
        {
            // Pivot: d_j = A_jj − Σ L(j,k)²·d_k over the preceding columns inside the band.
            double sum = matrix.Values[j, 0];
            int minimumK = Math.Max(0, j - HalfBandwidth);
            for (int k = minimumK; k < j; k++)
            {
                double factor = l[k, j - k];
                sum -= factor * factor * d[k];
            }

            if (Math.Abs(sum) < 1e-300 || !double.IsFinite(sum))
            {
                factorization = null;
                message = $"Basamak {j + 1} pivotu sayısal sınıra bağlı.";
                return false;
            }

            d[j] = sum;
            // Fills the off-diagonal terms L(row, j) for rows inside the band; e.g. j = 5 fills
            // rows 6, 7 and 8 when n > 8.
            for (int row = j + 1; row < Math.Min(j + HalfBandwidth + 1, n); row++)
            {
                double value = matrix.Values[j, row - j];
                int minimumColumn = Math.Max(0, row - HalfBandwidth);
                // Only k ≥ row − 3 can have a nonzero L(row, k), so the lower bound comes from
                // row, not j.
                for (int k = minimumColumn; k < j; k++)
                {
                    value -= l[k, row - k] * l[k, j - k] * d[k];
                }

                l[j, row - j] = value / d[j];
            }
        }

        factorization = new LltFactorization
        {
            L = l,
            D = d,
            Order = n
        };
        message = string.Empty;
        return true;
    }

    /// <summary>
    /// Solves L·D·Lᵀ·x = rhs in one array y: forward substitution with L, division by the pivots,
    /// then back substitution with Lᵀ. Only the back-substitution pass tests for non-finite values,
    /// and y is returned even on failure.
    /// </summary>
    private static bool TrySolveLlt(
        LltFactorization factorization,
        IReadOnlyList<double> rhs,
        out double[] solution,
        out string message)
    {
        int n = factorization.Order;
        double[,] l = factorization.L;
        double[] d = factorization.D;
        var y = new double[n];
        for (int row = 0; row < n; row++)
        {
            y[row] = rhs[row];
        }

        for (int row = 0; row < n; row++)
        {
            int minimumColumn = Math.Max(0, row - HalfBandwidth);
            for (int k = minimumColumn; k < row; k++)
            {
                // l[k, row − k] is L(row, k).
                y[row] -= l[k, row - k] * y[k];
            }
        }

        for (int row = 0; row < n; row++)
        {
            y[row] /= d[row];
        }

        for (int row = n - 1; row >= 0; row--)
        {
            for (int k = row + 1; k < Math.Min(row + HalfBandwidth + 1, n); k++)
            {
                // l[row, k − row] is L(k, row), i.e. Lᵀ(row, k).
                y[row] -= l[row, k - row] * y[k];
            }

            if (!double.IsFinite(y[row]))
            {
                solution = y;
                message = "Çözüm vektörü sonsuz değer üretti.";
                return false;
            }
        }

        solution = y;
        message = string.Empty;
        return true;
    }

    /// <summary>
    /// Builds the reference matrix: element stiffness in the upper band, then the full elastic
    /// stiffness of both soil springs on each horizontal diagonal, then support stiffness and
    /// loads. The per-DOF base stiffness is returned separately so the solver can swap it for a
    /// tangent value.
    /// </summary>
    private static AssembledSystem CreateAssemblyWithBaseSprings(
        StructuralAssemblyResult assembly,
        IReadOnlyList<SpringState> retained,
        IReadOnlyList<SpringState> excavation,
        IReadOnlyList<WallNodeSolution>? previousStageNodes)
    {
        int dofCount = assembly.Nodes.Count * 2;
        var matrix = new BandedSymmetricMatrix
        {
            Values = new double[dofCount, 4],
            Dimension = dofCount
        };

        foreach (FrameElementAssembly element in assembly.Elements)
        {
            // Element node numbers are 1-based.
            FrameNodeAssembly a = assembly.Nodes[element.StartNode - 1];
            FrameNodeAssembly b = assembly.Nodes[element.EndNode - 1];
            var indices = new[] { a.HorizontalDof, a.RotationDof, b.HorizontalDof, b.RotationDof };
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    // Only the upper triangle of each element matrix is added, each diagonal term
                    // once, matching the symmetric band storage.
                    if (indices[row] > indices[col])
                    {
                        continue;
                    }

                    matrix.Add(indices[row], indices[col], element.LocalStiffness[row, col]);
                }
            }
        }

        // Starts at zero, so the load vector ends up holding only support forces.
        double[] springFreeFlow = new double[dofCount];
        double[] horizontalBaseStiffness = new double[dofCount];
        for (int index = 0; index < assembly.Nodes.Count; index++)
        {
            int dof = assembly.Nodes[index].HorizontalDof;
            double baseStiffness = 0d;
            if (retained[index].Exists)
            {
                baseStiffness += Math.Max(0d, retained[index].Stiffness);
            }

            if (excavation[index].Exists)
            {
                baseStiffness += Math.Max(0d, excavation[index].Stiffness);
            }

            horizontalBaseStiffness[dof] = baseStiffness;
            matrix.Add(dof, baseStiffness);
        }

        AddSupportMatrix(assembly, matrix, springFreeFlow, previousStageNodes);
        return new AssembledSystem(matrix, springFreeFlow, horizontalBaseStiffness);
    }

    /// <summary>
    /// Linear pressure at the displacement, p0 − (k/h)u on the retained side and p0 + (k/h)u on the
    /// excavation side, compared with the limits within 1e-7. E.g. retained p0 20, pa 5, k/h 5000:
    /// u = 0.003 gives 5, which counts as at the active limit.
    /// </summary>
    private static bool IsAtLimit(SpringState state, double displacement, bool retainedSide)
    {
        if (!state.Exists || state.TributaryHeight <= YieldForceTolerance)
        {
            return false;
        }

        double change = state.Stiffness * displacement / state.TributaryHeight;
        double pressure = state.AtRestForce + (retainedSide ? -change : change);
        return pressure <= state.ActiveForce + GeometryTolerance
            || pressure >= state.PassiveForce - GeometryTolerance;
    }

    /// <summary>
    /// Net nodal soil force: each side's linear pressure clamped to [active, passive] times its
    /// tributary height, with the retained side added and the excavation side subtracted. E.g. 8
    /// over h 0.5 retained and 12 over h 0.5 excavation give 4 − 6 = −2.
    /// </summary>
    private static double ForceAtCandidate(SpringState retained, SpringState excavation, double displacement)
    {
        double force = 0d;
        if (retained.Exists)
        {
            double yRet = Math.Clamp(
                retained.AtRestForce - retained.Stiffness / Math.Max(1e-12, retained.TributaryHeight) * displacement,
                retained.ActiveForce,
                retained.PassiveForce);
            force += yRet * retained.TributaryHeight;
        }

        if (excavation.Exists)
        {
            double yRet = Math.Clamp(
                excavation.AtRestForce + excavation.Stiffness / Math.Max(1e-12, excavation.TributaryHeight) * displacement,
                excavation.ActiveForce,
                excavation.PassiveForce);
            force -= yRet * excavation.TributaryHeight;
        }

        return force;
    }

    /// <summary>
    /// Each support adds its stiffness (negatives clamped to zero) to its 1-based node's horizontal
    /// diagonal and its Fx to the load vector; several supports on one node accumulate.
    /// </summary>
    private static void AddSupportMatrix(
        StructuralAssemblyResult assembly,
        BandedSymmetricMatrix matrix,
        double[] loads,
        IReadOnlyList<WallNodeSolution>? previousStageNodes)
    {
        foreach (SupportMatrixContribution support in assembly.Supports)
        {
            FrameNodeAssembly node = assembly.Nodes[support.NodeNumber - 1];
            matrix.Add(node.HorizontalDof, Math.Max(0, support.Kxx));
            loads[node.HorizontalDof] += support.Fx;
        }
    }

    /// <summary>
    /// Active is tested before passive, so when both limits lie within tolerance of the pressure
    /// the spring is classed active.
    /// </summary>
    private static SoilSpringState[] StatesAtCandidate(
        IReadOnlyList<SpringState> springs,
        IReadOnlyList<double> solution,
        IReadOnlyList<FrameNodeAssembly> nodes,
        bool retainedSide)
    {
        SoilSpringState[] states = new SoilSpringState[springs.Count];

        for (int index = 0; index < springs.Count; index++)
        {
            if (!springs[index].Exists)
            {
                states[index] = SoilSpringState.NoSoil;
                continue;
            }

            double displacement = solution[nodes[index].HorizontalDof];
            double change = springs[index].TributaryHeight <= YieldForceTolerance
                ? 0d
                : springs[index].Stiffness * displacement / springs[index].TributaryHeight;
            double pressure = springs[index].AtRestForce + (retainedSide ? -change : change);
            states[index] = pressure <= springs[index].ActiveForce + GeometryTolerance
                ? SoilSpringState.ActiveLimit
                : pressure >= springs[index].PassiveForce - GeometryTolerance ? SoilSpringState.PassiveLimit : SoilSpringState.Elastic;
        }

        return states;
    }

    /// <summary>
    /// Per node, collects displacement, rotation, both side pressures and their difference, the
    /// states, and the stiffness of springs classed elastic, plus moment and shear from adjacent
    /// elements. At the first and last node, moment and shear are set to zero unless a support sits
    /// there.
    /// </summary>
    private static IReadOnlyList<WallNodeSolution> BuildNodes(
        StructuralAssemblyResult assembly,
        IReadOnlyList<SpringState> retained,
        IReadOnlyList<SpringState> excavation,
        IReadOnlyList<SoilSpringState> retainedState,
        IReadOnlyList<SoilSpringState> excavationState,
        IReadOnlyList<double> displacements,
        IReadOnlyList<WallElementSolution> elements)
    {
        var list = new List<WallNodeSolution>(assembly.Nodes.Count);
        for (int index = 0; index < assembly.Nodes.Count; index++)
        {
            FrameNodeAssembly node = assembly.Nodes[index];
            double ew = displacements[node.HorizontalDof];
            double retainedForce = ForceAtDisplacement(retained[index], retainedState[index], ew, true);
            double excavationForce = ForceAtDisplacement(excavation[index], excavationState[index], ew, false);
            double moment = MomentAtNode(index, elements);
            double shear = ShearAtNode(index, elements);
            if ((index == 0 || index == assembly.Nodes.Count - 1) && !assembly.Supports.Any(support => support.NodeNumber == node.Number))
            {
                moment = 0d;
                shear = 0d;
            }

            list.Add(new WallNodeSolution(
                node.Number,
                node.Depth,
                ew,
                displacements[node.RotationDof],
                retainedForce,
                excavationForce,
                retainedForce - excavationForce,
                retainedState[index],
                excavationState[index],
                retainedState[index] == SoilSpringState.Elastic ? retained[index].Stiffness : 0d,
                excavationState[index] == SoilSpringState.Elastic ? excavation[index].Stiffness : 0d,
                moment,
                shear));
        }

        return list;
    }

    /// <summary>
    /// Returns a pressure: the limit value when classed at a limit, else the unclamped linear
    /// value, which for a spring classed elastic lies strictly inside its limits.
    /// </summary>
    private static double ForceAtDisplacement(SpringState state, SoilSpringState force, double ew, bool retainedSide)
    {
        if (!state.Exists)
        {
            return 0d;
        }

        if (force == SoilSpringState.ActiveLimit)
        {
            return state.ActiveForce;
        }

        if (force == SoilSpringState.PassiveLimit)
        {
            return state.PassiveForce;
        }

        double oldY = state.TributaryHeight <= 1e-10 ? 0d : state.Stiffness * ew / state.TributaryHeight;
        return state.AtRestForce + (retainedSide ? -oldY : oldY);
    }

    /// <summary>
    /// End actions are the local stiffness times the four element displacements (start horizontal,
    /// start rotation, end horizontal, end rotation); the second and third components are negated
    /// before storing.
    /// </summary>
    private static IReadOnlyList<WallElementSolution> BuildElements(
        StructuralAssemblyResult assembly,
        IReadOnlyList<double> displacements)
    {
        List<WallElementSolution> elements = new(assembly.Elements.Count);
        foreach (FrameElementAssembly element in assembly.Elements)
        {
            FrameNodeAssembly a = assembly.Nodes[element.StartNode - 1];
            FrameNodeAssembly b = assembly.Nodes[element.EndNode - 1];
            double[] elementDisplacements = new[] { a.HorizontalDof, a.RotationDof, b.HorizontalDof, b.RotationDof }
                .Select(dof => displacements[dof])
                .ToArray();
            double[] local = ApplyMatrix(element.LocalStiffness, elementDisplacements);
            elements.Add(new WallElementSolution(
                element.Number,
                a.Depth,
                b.Depth,
                local[0],
                -local[1],
                -local[2],
                local[3]));
        }

        return elements;
    }

    /// <summary>
    /// Support force is the initial Fx plus −Kxx times the node's final horizontal displacement;
    /// e.g. Fx 100, Kxx 5000, u 0.004 give an increment of −20 and a total of 80.
    /// </summary>
    private static IReadOnlyList<SolvedSupportForce> SolveSupportForces(
        StructuralAssemblyResult assembly,
        IReadOnlyList<double> displacements)
    {
        return assembly.Supports
            .Select(support =>
            {
                FrameNodeAssembly node = assembly.Nodes[support.NodeNumber - 1];
                double incrementalAxial = -support.Kxx * displacements[node.HorizontalDof];
                double total = support.Fx + incrementalAxial;
                return new SolvedSupportForce(
                    support.Type,
                    support.Number,
                    support.NodeNumber,
                    support.Depth,
                    support.Fx,
                    incrementalAxial,
                    total);
            })
            .ToList();
    }

    /// <summary>
    /// Reads elements by index so that element i joins nodes i and i+1. Node 0 takes the first
    /// element's start value, nodes at or past elements.Count take the last element's end value,
    /// and interior nodes average the two adjoining ends.
    /// </summary>
    private static double MomentAtNode(int nodeIndex, IReadOnlyList<WallElementSolution> elements)
    {
        if (elements.Count == 0)
        {
            return 0;
        }

        if (nodeIndex == 0)
        {
            return elements[0].MomentStart;
        }

        if (nodeIndex >= elements.Count)
        {
            return elements[^1].MomentEnd;
        }

        return 0.5 * (elements[nodeIndex - 1].MomentEnd + elements[nodeIndex].MomentStart);
    }

    /// <summary>
    /// Same index scheme as MomentAtNode, applied to the shear end values.
    /// </summary>
    private static double ShearAtNode(int nodeIndex, IReadOnlyList<WallElementSolution> elements)
    {
        if (elements.Count == 0)
        {
            return 0;
        }

        if (nodeIndex == 0)
        {
            return elements[0].ShearStart;
        }

        if (nodeIndex >= elements.Count)
        {
            return elements[^1].ShearEnd;
        }

        // Node is shared by two elements; its shear is the average of the adjoining end/start values.
        return 0.5 * (elements[nodeIndex - 1].ShearEnd + elements[nodeIndex].ShearStart);
    }

    /// <summary>
    /// Dense matrix–vector product; the vector needs at least as many entries as the matrix has
    /// columns.
    /// </summary>
    private static double[] ApplyMatrix(double[,] matrix, IReadOnlyList<double> vector)
    {
        double[] result = new double[matrix.GetLength(0)];
        for (int row = 0; row < matrix.GetLength(0); row++)
        {
            for (int col = 0; col < matrix.GetLength(1); col++)
            {
                result[row] += matrix[row, col] * vector[col];
            }
        }

        return result;
    }

    /// <summary>
    /// NoSoil entries are not counted, so the three counts can total less than twice the node
    /// count.
    /// </summary>
    private static void CountStates(
        IReadOnlyList<SoilSpringState> retained,
        IReadOnlyList<SoilSpringState> excavation,
        out int elasticCount,
        out int activeCount,
        out int passiveCount)
    {
        elasticCount = 0;
        activeCount = 0;
        passiveCount = 0;
        foreach (SoilSpringState state in retained.Concat(excavation))
        {
            switch (state)
            {
                case SoilSpringState.Elastic:
                    elasticCount++;
                    break;
                case SoilSpringState.ActiveLimit:
                    activeCount++;
                    break;
                case SoilSpringState.PassiveLimit:
                    passiveCount++;
                    break;
            }
        }
    }

    /// <summary>
    /// Largest absolute horizontal displacement, or 0 when there are no nodes.
    /// </summary>
    private static double MaximumHorizontalDisplacement(
        IReadOnlyList<FrameNodeAssembly> nodes,
        IReadOnlyList<double> displacements)
    {
        return nodes.Select(node => Math.Abs(displacements[node.HorizontalDof])).DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// Largest absolute change in horizontal displacement between two vectors, or 0 when there are
    /// no nodes.
    /// </summary>
    private static double MaximumDisplacementChange(
        IReadOnlyList<FrameNodeAssembly> nodes,
        IReadOnlyList<double> current,
        IReadOnlyList<double> previous)
    {
        return nodes.Select(node => Math.Abs(current[node.HorizontalDof] - previous[node.HorizontalDof])).DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// One side's spring at one node: tributary height, stiffness, and at-rest, active and passive
    /// pressures. Changes are made through 'with' copies.
    /// </summary>
    private sealed record SpringState(
        bool Exists,
        double TributaryHeight,
        double Stiffness,
        double AtRestForce,
        double ActiveForce,
        double PassiveForce);

    /// <summary>
    /// Symmetric matrix stored as its diagonal plus three super-diagonals: Values[row, offset]
    /// holds entry (row, row + offset).
    /// </summary>
    private sealed class BandedSymmetricMatrix
    {
        public required double[,] Values { get; init; }

        public required int Dimension { get; init; }

        /// <summary>
        /// Lower-triangle indices are mirrored into the upper band, and entries more than three off
        /// the diagonal are ignored.
        /// </summary>
        public void Add(int row, int column, double value)
        {
            if (column < row)
            {
                (row, column) = (column, row);
            }

            int offset = column - row;
            if (offset > HalfBandwidth)
            {
                return;
            }

            Values[row, offset] += value;
        }

        public double Diagonal(int index)
        {
            return Values[index, 0];
        }

        /// <summary>
        /// Adds to the diagonal only.
        /// </summary>
        public void Add(int index, double value)
        {
            Values[index, 0] += value;
        }

        /// <summary>
        /// Array.Clone on a double array yields independent values, so edits to the clone leave
        /// ElasticMatrix unchanged.
        /// </summary>
        public BandedSymmetricMatrix Clone()
        {
            return new BandedSymmetricMatrix
            {
                Values = (double[,])Values.Clone(),
                Dimension = Dimension
            };
        }

        /// <summary>
        /// Symmetric product from the upper band: each nonzero off-diagonal entry is applied both
        /// as (row, column) and mirrored as (column, row).
        /// </summary>
        public double[] Multiply(double[] vector)
        {
            double[] result = new double[Dimension];
            for (int row = 0; row < Dimension; row++)
            {
                for (int offset = 0; offset <= HalfBandwidth; offset++)
                {
                    int column = row + offset;
                    if (column >= Dimension)
                    {
                        break;
                    }

                    double value = Values[row, offset];
                    if (value != 0d)
                    {
                        result[row] += value * vector[column];
                        if (offset > 0)
                        {
                            result[column] += value * vector[row];
                        }
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Output of TryFactorize: the band of L, where row k at offset j − k gives L(j, k), together
    /// with the pivots D and the matrix order.
    /// </summary>
    private sealed class LltFactorization
    {
        public required double[,] L { get; init; }

        public required double[] D { get; init; }

        public required int Order { get; init; }
    }

    /// <summary>
    /// Reference system from CreateAssemblyWithBaseSprings: the matrix with base springs, support
    /// loads, and the base stiffness per DOF.
    /// </summary>
    private sealed record AssembledSystem(
        BandedSymmetricMatrix ElasticMatrix,
        double[] SupportLoads,
        double[] BaseStiffness);
}
