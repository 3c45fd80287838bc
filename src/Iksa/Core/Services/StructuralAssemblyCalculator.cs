/*
 * Assembles the stiffness matrix and load vectors of a wall modelled as a chain of beam elements
 * for one excavation stage. The retained-side and excavation-side node lists are paired by index,
 * and each pair becomes one node. Consecutive nodes form bending elements whose stiffness and
 * consistent loads are added into shared arrays. Soil springs and anchor or strut springs then go
 * on the horizontal diagonal. Supports also add equivalent loads, worked out from the displacement
 * the wall had when the support was installed. Problems that do not stop assembly are gathered as
 * warnings and returned with the result.
 */
using System.Globalization;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Global stiffness matrix and load vectors of the wall beam model for one stage.
/// Each node carries a horizontal displacement and a rotation degree of freedom.
/// </summary>
public sealed class StructuralAssemblyResult
{
    /// <summary>
    /// Node i is numbered i + 1 and owns DOF 2i (horizontal) and 2i + 1 (rotation).
    /// </summary>
    public IReadOnlyList<FrameNodeAssembly> Nodes { get; init; } = Array.Empty<FrameNodeAssembly>();
    public IReadOnlyList<FrameElementAssembly> Elements { get; init; } = Array.Empty<FrameElementAssembly>();
    public IReadOnlyList<SupportMatrixContribution> Supports { get; init; } = Array.Empty<SupportMatrixContribution>();
    /// <summary>
    /// Square, with side 2 × node count, and indexed by the DOFs held in Nodes.
    /// </summary>
    public double[,] GlobalStiffness { get; init; } = new double[0, 0];
    public double[] EarthAndWaterLoadVector { get; init; } = Array.Empty<double>();
    public double[] SurchargeLoadVector { get; init; } = Array.Empty<double>();
    public double[] PrestressLoadVector { get; init; } = Array.Empty<double>();
    /// <summary>
    /// Entry-wise sum of the earth-and-water, surcharge and prestress vectors.
    /// </summary>
    public double[] TotalLoadVector { get; init; } = Array.Empty<double>();
    /// <summary>
    /// The horizontal entries of TotalLoadVector, one per node and in node order, with the rotation
    /// entries dropped.
    /// </summary>
    public double[] HorizontalNodalLoadVector { get; init; } = Array.Empty<double>();
    public int NonzeroStiffnessTermCount { get; init; }
    public double MaximumSymmetryError { get; init; }
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
}

public static class StructuralAssemblyCalculator
{
    /// <summary>
    /// Elements no longer than this are skipped, so the stiffness never divides by a zero or tiny
    /// cube of length.
    /// </summary>
    private const double Epsilon = 1.0e-10;
    private const int HorizontalOnlyDofPerNode = 2;

    public static StructuralAssemblyResult Assemble(
        ProjectModel project,
        WallSectionProperties wallSection,
        IReadOnlyList<StressNodeResult> retained,
        IReadOnlyList<StressNodeResult> excavation,
        SupportSpringAnalysisResult supportSprings,
        IReadOnlyList<WallNodeSolution>? previousStageNodes = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(retained);
        ArgumentNullException.ThrowIfNull(excavation);
        ArgumentNullException.ThrowIfNull(supportSprings);

        var warnings = new List<string>();
        if (retained.Count != excavation.Count)
        {
            throw new InvalidOperationException("Retained and excavation node counts differ; assembly cannot be performed.");
        }

        // Depths come from the retained list only, so the excavation list is assumed to share its
        // node depths.
        var nodes = retained.Select((node, i) => new FrameNodeAssembly(i + 1, node.Depth, i * 2, i * 2 + 1)).ToList();
        int n = nodes.Count;
        int dof = n * HorizontalOnlyDofPerNode;

        var K = new double[dof, dof];
        var F = new double[dof];
        var S = new double[dof];
        var P = new double[dof];
        var elements = new List<FrameElementAssembly>();

        // Element i joins node i and node i + 1, so n nodes give at most n − 1 elements. The ends
        // they share add up in K.
        for (int i = 0; i < n - 1; i++)
        {
            var a = nodes[i];
            var b = nodes[i + 1];
            double length = b.Depth - a.Depth;
            if (length <= Epsilon)
            {
                warnings.Add($"Station d{i + 1} has a zero or negative length; no frame stiffness was assembled.");
                continue;
            }

            var ke = BuildLocalBeamStiffness(wallSection.FlexuralRigidityPerMeter, length);
            int[] edofs = LocalDofs(a, b);
            Add(K, ke, edofs);

            // The surcharge part of the lateral pressure is K0 times the surcharge stress, clipped
            // at zero.
            double ph = Math.Max(0.0, retained[i].K0 * retained[i].TotalSurchargeStress);
            double pj = Math.Max(0.0, retained[i + 1].K0 * retained[i + 1].TotalSurchargeStress);
            // The earth part is the retained at-rest total minus the surcharge part. For example,
            // an at-rest total of 50 with K0 0.5 and surcharge 20 gives ph 10 and phEarth 40.
            double phEarth = retained[i].AtRestTotalPressure is null ? 0.0 : Math.Max(0.0, retained[i].AtRestTotalPressure!.Value - ph);
            double pjEarth = retained[i + 1].AtRestTotalPressure is null ? 0.0 : Math.Max(0.0, retained[i + 1].AtRestTotalPressure!.Value - pj);
            double excavatedIth = excavation[i].AtRestTotalPressure is null ? 0.0 : Math.Max(0.0, excavation[i].AtRestTotalPressure!.Value);
            double excavatedJth = excavation[i + 1].AtRestTotalPressure is null ? 0.0 : Math.Max(0.0, excavation[i + 1].AtRestTotalPressure!.Value);
            // The net load may be negative. Continuing the example, an excavation-side at-rest
            // total of 15 leaves load_i = 40 − 15 = 25.
            double load_i = phEarth - excavatedIth;
            double load_j = pjEarth - excavatedJth;
            var ql = CubicUniformLoadVector(load_i, load_j, length);
            var qs = CubicUniformLoadVector(ph, pj, length);
            AddVector(F, ql, edofs);
            AddVector(S, qs, edofs);

            // The result gets the stiffness array itself and also a separate copy of it.
            elements.Add(new FrameElementAssembly(
                i + 1,
                a.Number,
                b.Number,
                length,
                ke,
                (double[,])ke.Clone(),
                load_i,
                load_j,
                ph,
                pj,
                ql,
                qs));
        }

        // Horizontal earth passive springs: diagonal only.
        for (int i = 0; i < n; i++)
        {
            // Both soil sides resist the same horizontal movement, so their clipped spring
            // stiffnesses add on one diagonal term.
            double k = Math.Max(0.0, retained[i].NodalSpringStiffness) + Math.Max(0.0, excavation[i].NodalSpringStiffness);
            K[nodes[i].HorizontalDof, nodes[i].HorizontalDof] += k;
        }

        var supports = new List<SupportMatrixContribution>();
        foreach (var anchor in supportSprings.Anchors)
        {
            // A support only takes effect when its depth lies within 1e-7 of a node. Otherwise it
            // adds nothing and only leaves a warning.
            int index = NodeByDepth(nodes, anchor.Depth);
            if (index < 0)
            {
                warnings.Add($"Anchor A{anchor.Number} depth {anchor.Depth:0.###} m is not on a retained structural node.");
                continue;
            }

            var node = nodes[index];
            double stiffness = Math.Max(0.0, anchor.HorizontalNodalSpringStiffness);
            K[node.HorizontalDof, node.HorizontalDof] += stiffness;
            double previous = PreviousHorizontalDisplacement(previousStageNodes, anchor.Depth, StagedSupportKey(StagedSupportKind.Anchor, anchor.Number));
            // Adding k·u_prev to the load makes the spring force k·(u − u_prev), so the spring
            // resists only movement after installation. Prestress enters with a negative sign.
            double equivalent = -anchor.PrestressHorizontal + stiffness * previous;
            P[node.HorizontalDof] += equivalent;
            supports.Add(new SupportMatrixContribution(
                StagedSupportKind.Anchor,
                anchor.Number,
                node.Number,
                anchor.Depth,
                stiffness,
                equivalent,
                nameof(AnchorSpringResult.PrestressHorizontal),
                previous));
        }

        foreach (var strut in supportSprings.Struts)
        {
            int index = NodeByDepth(nodes, strut.Depth);
            if (index < 0)
            {
                warnings.Add($"Strut S{strut.Number} depth {strut.Depth:0.###} m is not on a retained structural node.");
                continue;
            }

            var node = nodes[index];
            double stiffness = Math.Max(0.0, strut.HorizontalSpringPerMeter);
            K[node.HorizontalDof, node.HorizontalDof] += stiffness;
            double previous = PreviousHorizontalDisplacement(previousStageNodes, strut.Depth, StagedSupportKey(StagedSupportKind.Strut, strut.Number));
            // Struts use the same installation offset as anchors but carry no prestress term.
            double equivalent = stiffness * previous;
            P[node.HorizontalDof] += equivalent;
            supports.Add(new SupportMatrixContribution(
                StagedSupportKind.Strut,
                strut.Number,
                node.Number,
                strut.Depth,
                stiffness,
                equivalent,
                nameof(StrutSpringResult.HorizontalSpringPerMeter),
                previous));
        }

        var D = new double[dof];
        for (int i = 0; i < dof; i++) D[i] = F[i] + S[i] + P[i];
        var horizontalNodal = nodes.Select(node => D[node.HorizontalDof]).ToArray();
        double symmetryError = MaximumAbsoluteAsymmetry(K);
        // Element matrices are symmetric and springs touch only the diagonal, so any asymmetry
        // above 1e-7 is only reported, not corrected.
        if (symmetryError > 1.0e-7) warnings.Add($"Global passive-earth spring matrix has asymmetry {symmetryError:0.###e0}; this may indicate inconsistent input geometry.");

        return new StructuralAssemblyResult
        {
            Nodes = nodes,
            Elements = elements,
            Supports = supports,
            GlobalStiffness = K,
            EarthAndWaterLoadVector = F,
            SurchargeLoadVector = S,
            PrestressLoadVector = P,
            TotalLoadVector = D,
            HorizontalNodalLoadVector = horizontalNodal,
            NonzeroStiffnessTermCount = NonzeroCount(K),
            MaximumSymmetryError = symmetryError,
            Warnings = warnings
        };
    }

    /// <summary>
    /// Two-node Euler-Bernoulli bending element for a wall strip.
    /// DOF order: [v_i, theta_i, v_j, theta_j] for downward depth coordinate x (m).
    /// </summary>
    public static double[,] BuildLocalBeamStiffness(double flexuralRigidity, double length)
    {
        // A zero or negative length is rejected here as well as in Assemble, since c divides by
        // length cubed. A negative rigidity becomes zero, which gives an all-zero matrix.
        if (length <= Epsilon) throw new ArgumentOutOfRangeException(nameof(length));
        double EI = Math.Max(0.0, flexuralRigidity);
        // For example, EI 8 and length 2 give c = 1. The entries are then 12, 12 (6Lc), 16 (4L²c)
        // and 8 (2L²c), with signs as laid out below.
        double c = EI / Math.Pow(length, 3.0);
        return new double[4, 4]
        {
            { 12.0 * c,        6.0 * length * c,  -12.0 * c,        6.0 * length * c },
            { 6.0 * length * c, 4.0 * length * length * c, -6.0 * length * c, 2.0 * length * length * c },
            { -12.0 * c,       -6.0 * length * c,  12.0 * c,       -6.0 * length * c },
            { 6.0 * length * c, 2.0 * length * length * c, -6.0 * length * c, 4.0 * length * length * c }
        };
    }

    /// <summary>
    /// pi and pj are the intensities at the top and bottom nodes. For a uniform p = 6 over L = 2
    /// the vector is 6, 2, 6 and −2, which is pL/2 and ±pL²/12.
    /// </summary>
    private static double[] CubicUniformLoadVector(double pi, double pj, double length)
    {
        // Consistent two-node load for a cubic Hermitian element under a linearly varying q(x).
        return new[]
        {
            length * (7.0 * pi + 3.0 * pj) / 20.0,
            length * length * (3.0 * pi + 2.0 * pj) / 60.0,
            length * (3.0 * pi + 7.0 * pj) / 20.0,
            -length * length * (2.0 * pi + 3.0 * pj) / 60.0
        };
    }

    /// <summary>
    /// The order matches the rows of BuildLocalBeamStiffness and CubicUniformLoadVector, so the
    /// same map scatters both.
    /// </summary>
    private static int[] LocalDofs(FrameNodeAssembly a, FrameNodeAssembly b) => new[]
    {
        a.HorizontalDof, a.RotationDof,
        b.HorizontalDof, b.RotationDof
    };

    /// <summary>
    /// A linear scan returns the first node within 1e-7 of the depth, or −1 when none matches.
    /// </summary>
    private static int NodeByDepth(IReadOnlyList<FrameNodeAssembly> nodes, double depth)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            if (Math.Abs(nodes[i].Depth - depth) <= 1e-7) return i;
        }
        return -1;
    }

    /// <summary>Returns the wall displacement recorded at this depth when the support was installed, or else the
    /// previous stage's displacement there; 0 when there is no previous stage node at this depth.</summary>
    private static double PreviousHorizontalDisplacement(
        IReadOnlyList<WallNodeSolution>? previousStageNodes,
        double depth,
        string stagedSupportKey)
    {
        if (previousStageNodes is null)
        {
            return 0.0;
        }
        // Only the first previous-stage node at a matching depth is used, even when several match.
        foreach (var node in previousStageNodes)
        {
            if (Math.Abs(node.Depth - depth) > 1e-7)
            {
                continue;
            }
            if (node.SupportInstallDisplacements is not null
                && node.SupportInstallDisplacements.TryGetValue(stagedSupportKey, out double installed))
            {
                return installed;
            }
            return node.HorizontalDisplacement;
        }
        return 0.0;
    }

    /// <summary>
    /// The result is the kind, a hyphen and the number in invariant digits, e.g. kind plus "-3" for
    /// number 3. Install displacements are found by exact string match, so the key has to be built
    /// the same way wherever it is stored.
    /// </summary>
    internal static string StagedSupportKey(string kind, int number)
        => kind + "-" + number.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Values are added rather than assigned, so overlapping DOFs from neighbouring elements add up
    /// in the global matrix.
    /// </summary>
    private static void Add(double[,] global, double[,] local, IReadOnlyList<int> map)
    {
        for (int i = 0; i < map.Count; i++)
            for (int j = 0; j < map.Count; j++)
                global[map[i], map[j]] += local[i, j];
    }

    private static void AddVector(double[] global, IReadOnlyList<double> local, IReadOnlyList<int> map)
    {
        for (int i = 0; i < map.Count; i++) global[map[i]] += local[i];
    }

    private static int NonzeroCount(double[,] K)
    {
        int count = 0;
        // Entries at or below 1e-10 in magnitude count as zero.
        foreach (var value in K) if (Math.Abs(value) > 1e-10) count++;
        return count;
    }

    private static double MaximumAbsoluteAsymmetry(double[,] K)
    {
        double max = 0;
        // Only the pairs above the diagonal are compared, because each pair is checked once. An
        // empty matrix gives 0.
        for (int i = 0; i < K.GetLength(0); i++)
            for (int j = i + 1; j < K.GetLength(1); j++)
                max = Math.Max(max, Math.Abs(K[i, j] - K[j, i]));
        return max;
    }
}

/// <summary>
/// Spring stiffness, prestress and bond capacity of one anchor, resolved into horizontal, coupling and
/// vertical nodal components along the inclined tendon axis.
/// </summary>
public sealed record AnchorSpringResult(
    int Number,
    double Depth,
    double DirectionCosine,
    double DirectionSine,
    double TendonArea,
    double TendonElasticModulus,
    double TendonAxialRigidity,
    double TendonSpringStiffness,
    double HorizontalNodalSpringStiffness,
    double CouplingNodalSpringStiffness,
    double VerticalNodalSpringStiffness,
    double PrestressHorizontal,
    double PrestressVertical,
    double RootBondCharacteristicCapacity,
    string Note);
