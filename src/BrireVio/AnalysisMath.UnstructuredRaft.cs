/*
 * Computes the numbers for a raft foundation resting on soil: the surface deflection of an elastic
 * half-space under a uniformly loaded rectangle, a linear pressure plane that balances a vertical
 * load and two moments, and an iterative plate–soil contact solution. The contact solver builds a
 * global Mindlin plate stiffness from four-node quadrilaterals, with shear strains tied at edge
 * midpoints. It adds one uniform contact pressure unknown per active element and couples the two
 * through a dense soil flexibility matrix passed in by the caller. It then solves the bordered
 * system again and again, releasing elements in tension and re-admitting elements the plate would
 * press into, until the contact set stops changing. Shared helpers supply bilinear shape
 * functions, the element Jacobian and nodal area weights, and unstructured elements whose Jacobian
 * is not positive at a Gauss point are rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio;

internal static partial class AnalysisMath
{
    /// <summary>
    /// Returns the surface deflection at the observation point per unit uniform pressure on a
    /// rectangle of width patchB along X and length patchL along Y, centred at (patchX, patchY):
    /// (1-ν²)/(πE) times the integral of 1/r over the rectangle. Example: for the centre of a 2×2
    /// patch the corner offsets are ±1, each Primitive contributes 2·asinh(1)≈1.763 with the
    /// inclusion–exclusion signs, strain≈7.05, and the result is ≈2.244(1-ν²)/E.
    /// </summary>
    internal static decimal CalculateElasticHalfSpaceRectangularPatchCompliance(
        decimal observationX,
        decimal observationY,
        decimal patchX,
        decimal patchY,
        decimal patchB,
        decimal patchL,
        decimal elasticModulusTm2,
        decimal poisson)
    {
        // Antiderivative piece h·asinh(i/|h|); as h goes to zero the product tends to zero, so
        // returning 0 avoids a division by zero when the observation point lies on the line of a
        // rectangle edge.
        static double Term(double h, double i)
        {
            if (Math.Abs(h) < 1e-14)
                return 0.0;

            return h * Math.Asinh(i / Math.Abs(h));
        }

        // Double antiderivative of 1/r, x·asinh(y/|x|) + y·asinh(x/|y|), evaluated at one corner
        // offset.
        static double Primitive(double x, double y) => Term(x, y) + Term(y, x);

        // A zero or negative side would make the patch empty, so it throws before any arithmetic.
        if (patchB <= 0m || patchL <= 0m)
            throw new ArgumentOutOfRangeException(nameof(patchB));

        // A non-positive modulus yields zero compliance instead of a division by zero.
        if (elasticModulusTm2 <= 0m)
            return 0m;

        // Poisson's ratio is limited to [0, 0.49], so 1-ν² stays between 0.7599 and 1.
        var poissonClamped = Math.Clamp(poisson, 0m, 0.49m);

        // Edges relative to the observation point; the signed offsets work whether the point is
        // inside or outside the patch.
        var left = (double)(patchX - patchB / 2m - observationX);
        var right = (double)(patchX + patchB / 2m - observationX);
        var bottom = (double)(patchY - patchL / 2m - observationY);
        var top = (double)(patchY + patchL / 2m - observationY);

        // Inclusion–exclusion over the four corners turns the antiderivative into the definite
        // integral over the rectangle.
        var strain =
            Primitive(right, top)
            - Primitive(left, top)
            - Primitive(right, bottom)
            + Primitive(left, bottom);

        // A negative strain from rounding is floored at zero, so the compliance is never negative.
        var compliance =
            ((1.0 - (double)(poissonClamped * poissonClamped))
            / (Math.PI * (double)elasticModulusTm2))
            * Math.Max(0.0, strain);

        return (decimal)Math.Max(0.0, compliance);
    }

    /// <summary>
    /// Fits a linear pressure p = a0 + a1·y + a2·x over the cells so that Σp·A equals verticalLoad,
    /// Σp·A·y equals momentX and Σp·A·x equals momentY, treating each cell as a point at (X, Y).
    /// Example: four unit-area cells at (±1, ±1) with load 100, momentX 0 and momentY 40 give a0 =
    /// 25, a1 = 0 and a2 = 40/4 = 10, so pressures of 15 and 35. Negative pressures are returned as
    /// computed.
    /// </summary>
    internal static decimal[] CalculateEquivalentAppliedPressurePlane(
        IReadOnlyList<RigidRaftCell> cells,
        decimal verticalLoad,
        decimal momentX,
        decimal momentY)
    {
        // Three cells are the minimum for three unknowns; cells that all share one X or one Y
        // still give a singular matrix, and the solver then throws.
        if (cells == null || cells.Count < 3)
            throw new ArgumentException("Eşdeğer dış yük düzlemi için en az 3 temel hücresi gerekir.", nameof(cells));
        if (verticalLoad <= 0m)
            throw new ArgumentOutOfRangeException(nameof(verticalLoad));

        // Area-weighted zeroth, first and second moments of the cell positions; they fill the
        // symmetric normal matrix below.
        decimal sumArea = 0m, sumAy = 0m, sumAx = 0m;
        decimal sumAyy = 0m, sumAxy = 0m, sumAxx = 0m;
        foreach (var cell in cells)
        {
            var a = cell.Area;
            var x = cell.X;
            var y = cell.Y;
            sumArea += a;
            sumAy += a * y;
            sumAx += a * x;
            sumAyy += a * y * y;
            sumAxy += a * x * y;
            sumAxx += a * x * x;
        }

        // p(x,y) = a0 + a1*y + a2*x; the three coefficients satisfy N, Mx and My.
        var matrix = new[,]
        {
            { sumArea, sumAy, sumAx },
            { sumAy, sumAyy, sumAxy },
            { sumAx, sumAxy, sumAxx }
        };
        var rhs = new[] { verticalLoad, momentX, momentY };
        var abc = SolveDecimal3x3(matrix, rhs);
        var pressures = new decimal[cells.Count];
        for (int i = 0; i < cells.Count; i++)
            pressures[i] = abc[0] + abc[1] * cells[i].Y + abc[2] * cells[i].X;
        return pressures;
    }

    /// <summary>
    /// Gauss–Jordan elimination with partial pivoting on a 3×3 decimal system. The inputs are
    /// copied into an augmented matrix, so a and b are left unchanged.
    /// </summary>
    private static decimal[] SolveDecimal3x3(decimal[,] a, decimal[] b)
    {
        var aug = new decimal[3, 4];
        for (int r = 0; r < 3; r++)
        {
            for (int c = 0; c < 3; c++)
                aug[r, c] = a[r, c];
            aug[r, 3] = b[r];
        }

        // Each pass picks the row with the largest entry in the pivot column, swaps it up, scales
        // it so the pivot is 1 and clears that column in the other two rows. This leaves the
        // identity on the left and the solution in the fourth column.
        for (int pivot = 0; pivot < 3; pivot++)
        {
            int best = pivot;
            for (int row = pivot + 1; row < 3; row++)
                if (Math.Abs(aug[row, pivot]) > Math.Abs(aug[best, pivot])) best = row;
            // A pivot below 1e-12 counts as singular; this happens, for example, when every cell
            // has the same X, which makes the third row a multiple of the first.
            if (Math.Abs(aug[best, pivot]) < 1e-12m)
                throw new InvalidOperationException("N-Mx-My eşdeğer dış yük düzlemi çözülemedi; temel geometrisinin ataletleri yetersiz.");
            if (best != pivot)
                for (int c = pivot; c < 4; c++) (aug[pivot, c], aug[best, c]) = (aug[best, c], aug[pivot, c]);

            var div = aug[pivot, pivot];
            for (int c = pivot; c < 4; c++) aug[pivot, c] /= div;
            for (int row = 0; row < 3; row++)
            {
                if (row == pivot) continue;
                var factor = aug[row, pivot];
                for (int c = pivot; c < 4; c++) aug[row, c] -= factor * aug[pivot, c];
            }
        }

        return new[] { aug[0, 3], aug[1, 3], aug[2, 3] };
    }

    /// <summary>
    /// Assembles a dense global stiffness for Mindlin plate elements that are all hx by hy
    /// rectangles, with three DOFs per node: w, then the rotation paired with x slopes, then the
    /// rotation paired with y slopes. Bending uses 2×2 Gauss integration. Transverse shear is
    /// sampled at edge midpoints and interpolated across the element (the MITC4 scheme against
    /// shear locking). Nodes that no element references keep all-zero rows and columns.
    /// </summary>
    private static double[,] BuildMindlinMitc4MaskedPlateStiffness(
        IReadOnlyList<int[]> elementNodes,
        int nodeCount,
        double hx,
        double hy,
        double elasticModulus,
        double poisson,
        double thickness,
        double shearCorrection)
    {
        // Row of γx = ∂w/∂x + second DOF at a natural point, in element DOF order, built from the
        // n and dNdx arrays that ShapeQ4 returns for an ex by ey element.
        static double[] ShearXRow(double xi, double eta, double ex, double ey)
        {
            ShapeQ4(xi, eta, ex, ey, out var n, out var dNdx, out _);
            var row = new double[12];
            for (int i = 0; i < 4; i++)
            {
                int j = i * 3;
                row[j + 0] = dNdx[i];
                row[j + 1] = n[i];
            }
            return row;
        }

        // Row of γy = ∂w/∂y + third DOF, built the same way from dNdy.
        static double[] ShearYRow(double xi, double eta, double ex, double ey)
        {
            ShapeQ4(xi, eta, ex, ey, out var n, out _, out var dNdy);
            var row = new double[12];
            for (int i = 0; i < 4; i++)
            {
                int j = i * 3;
                row[j + 0] = dNdy[i];
                row[j + 2] = n[i];
            }
            return row;
        }

        var K = new double[nodeCount * 3, nodeCount * 3];
        // Flexural rigidity D = E·t³/(12(1-ν²)) and shear stiffness κ·G·t with G = E/(2(1+ν)); Db
        // maps curvatures to bending moments.
        double D = elasticModulus * thickness * thickness * thickness /
                   (12.0 * (1.0 - poisson * poisson));
        double G = elasticModulus / (2.0 * (1.0 + poisson));
        double shearConstant = shearCorrection * G * thickness;
        var Db = new double[,]
        {
            { D, poisson * D, 0.0 },
            { poisson * D, D, 0.0 },
            { 0.0, 0.0, D * (1.0 - poisson) / 2.0 }
        };

        // Two-point Gauss abscissae ±1/√3 with unit weights, so the Jacobian determinant is the
        // only integration factor.
        double[] gl2 = { -1.0 / Math.Sqrt(3.0), 1.0 / Math.Sqrt(3.0) };
        // A rectangle mapped onto [-1,1]² has the constant Jacobian determinant hx·hy/4, which
        // serves as the weight at every Gauss point.
        double area = hx * hy / 4.0;
        // Tying rows: γx at the midpoints of the η = -1 and η = +1 edges, γy at the midpoints of
        // the ξ = -1 and ξ = +1 edges. They are computed once because every element has the same
        // shape.
        var gamma0R = ShearXRow(0.0, -1.0, hx, hy);
        var gamma0T = ShearXRow(0.0, 1.0, hx, hy);
        var gammaR0 = ShearYRow(-1.0, 0.0, hx, hy);
        var gammaT0 = ShearYRow(1.0, 0.0, hx, hy);

        foreach (var c in elementNodes)
        {
            var Ke = new double[12, 12];
            foreach (double eta in gl2)
                foreach (double xi in gl2)
                {
                    ShapeQ4(xi, eta, hx, hy, out _, out var dNdx, out var dNdy);
                    // Curvature rows: ∂(second DOF)/∂x, ∂(third DOF)/∂y and the twisting sum
                    // ∂(second)/∂y + ∂(third)/∂x.
                    var Bb = new double[3, 12];
                    for (int i = 0; i < 4; i++)
                    {
                        int j = i * 3;
                        Bb[0, j + 1] = dNdx[i];
                        Bb[1, j + 2] = dNdy[i];
                        Bb[2, j + 1] = dNdy[i];
                        Bb[2, j + 2] = dNdx[i];
                    }
                    AddBtDB(Ke, Bb, Db, area);

                    // γx is interpolated linearly in η between its two edge samples and γy
                    // linearly in ξ; at η = -1 only the lower-edge sample remains.
                    var covariantGxiRows = new double[2, 12];
                    double sR = 0.5 * (1.0 - eta);   // eta = -1 edge
                    double sT = 0.5 * (1.0 + eta);   // eta = +1 edge
                    double rL = 0.5 * (1.0 - xi);
                    double rR = 0.5 * (1.0 + xi);
                    for (int q = 0; q < 12; q++)
                    {
                        covariantGxiRows[0, q] = sR * gamma0R[q] + sT * gamma0T[q];
                        covariantGxiRows[1, q] = rL * gammaR0[q] + rR * gammaT0[q];
                    }

                    // Adds the shear energy κGt·(γxᵀγx + γyᵀγy) with the same area weight as
                    // bending.
                    for (int i = 0; i < 12; i++)
                        for (int j = 0; j < 12; j++)
                            Ke[i, j] += shearConstant *
                                        (covariantGxiRows[0, i] * covariantGxiRows[0, j] +
                                         covariantGxiRows[1, i] * covariantGxiRows[1, j]) * area;
                }

            // Scatters the element matrix into the global one: local DOF aLocal·3+d goes to global
            // index node·3+d, and shared nodes accumulate contributions from every element that
            // uses them.
            for (int aLocal = 0; aLocal < 4; aLocal++)
            {
                int ga = c[aLocal];
                for (int da = 0; da < 3; da++)
                {
                    int r = ga * 3 + da;
                    int ra = aLocal * 3 + da;
                    for (int bLocal = 0; bLocal < 4; bLocal++)
                    {
                        int gb = c[bLocal];
                        for (int db = 0; db < 3; db++)
                        {
                            int col = gb * 3 + db;
                            int cb = bLocal * 3 + db;
                            K[r, col] += Ke[ra, cb];
                        }
                    }
                }
            }
        }
        return K;
    }

    /// <summary>
    /// Q4 eleman düğüm alan katsayıları: 2x2 Gauss noktalarında N·detJ toplanır.
    /// Ters/bozuk (detJ ≤ 0) elemanda hata verir.
    /// </summary>
    private static double[] CalculateQ4NodalAreaWeights(int[] conn, IReadOnlyList<PlateNode> nodes)
    {
        // Integrates each shape function over the element by 2×2 Gauss quadrature; because the
        // four N sum to one, the weights add up to the element area. Example: a 2 by 1 rectangle
        // has detJ = 0.5 at each point, and each node's N sums to 1 over the four points, so every
        // node gets 0.5 and the total is 2.
        var xy = conn.Select(id => nodes[id]).ToArray();
        var weights = new double[4];
        double[] gl = { -1.0 / Math.Sqrt(3.0), 1.0 / Math.Sqrt(3.0) };
        foreach (double eta in gl)
            foreach (double xi in gl)
            {
                ShapeQ4Natural(xi, eta, out var n, out var dNdxi, out var dNdeta);
                JacobianQ4(xy, dNdxi, dNdeta, out var j11, out var j12, out var j21, out var j22, out var detJ);
                // A clockwise node order or a folded quadrilateral gives a non-positive
                // determinant and is rejected.
                if (detJ <= 1e-12)
                    throw new InvalidOperationException("Serbest MITC4 ağında ters/bozuk dörtgen eleman bulundu.");
                for (int i = 0; i < 4; i++)
                    weights[i] += n[i] * detJ;
            }

        return weights;
    }

    /// <summary>
    /// Bilinear shape functions and their natural derivatives for nodes ordered (-1,-1), (1,-1),
    /// (1,1), (-1,1), the counter-clockwise order that connections must follow to pass the
    /// determinant checks.
    /// </summary>
    private static void ShapeQ4Natural(double xi, double eta, out double[] n, out double[] dNdxi, out double[] dNdeta)
    {
        n = new[]
        {
            0.25 * (1.0 - xi) * (1.0 - eta),
            0.25 * (1.0 + xi) * (1.0 - eta),
            0.25 * (1.0 + xi) * (1.0 + eta),
            0.25 * (1.0 - xi) * (1.0 + eta)
        };
        dNdxi = new[]
        {
            -0.25 * (1.0 - eta),
             0.25 * (1.0 - eta),
             0.25 * (1.0 + eta),
            -0.25 * (1.0 + eta)
        };
        dNdeta = new[]
        {
            -0.25 * (1.0 - xi),
            -0.25 * (1.0 + xi),
             0.25 * (1.0 + xi),
             0.25 * (1.0 - xi)
        };
    }

    /// <summary>
    /// Serbest dörtgen MITC4 plak ağı ile zemin esneklik matrisi arasında,
    /// yalnızca basınçlı temas kalana kadar iterasyonlu radye çözümü.
    /// </summary>
    internal static MindlinRaftInteractionResult CalculateMindlinRaftInteractionUnstructured(
        IReadOnlyList<RigidRaftCell> cells,
        IReadOnlyList<int[]> elementNodes,
        IReadOnlyList<PlateNode> nodes,
        decimal[,] soilFlexibility,
        IReadOnlyList<decimal> appliedPressures,
        decimal concreteElasticModulus,
        decimal concretePoisson,
        decimal thickness,
        decimal shearCorrection = 0.833333333333333333m,
        IReadOnlyList<decimal>? imposedSoilSettlementsM = null,
        IReadOnlyList<decimal>? nodalAppliedVerticalLoads = null,
        IReadOnlyList<decimal>? nodalAppliedMomentX = null,
        IReadOnlyList<decimal>? nodalAppliedMomentY = null)
    {
        // Cell e and element e describe the same contact area. Counts, matrix sizes and optional
        // array lengths are all checked before anything is built.
        if (cells == null || cells.Count < 3)
            throw new ArgumentException("Mindlin radye çözümü için en az 3 temas elemanı gerekir.", nameof(cells));
        if (elementNodes == null || elementNodes.Count != cells.Count)
            throw new ArgumentException("Eleman bağlantıları temas elemanlarıyla uyumlu değil.", nameof(elementNodes));
        if (nodes == null || nodes.Count < 4)
            throw new ArgumentException("Mindlin ağı için yeterli düğüm yok.", nameof(nodes));
        // Each connection needs exactly four distinct node indices within range.
        if (elementNodes.Any(e => e == null || e.Length != 4 || e.Distinct().Count() != 4 ||
                                  e.Any(n => n < 0 || n >= nodes.Count)))
            throw new ArgumentException("Serbest MITC4 eleman bağlantıları geçersiz.", nameof(elementNodes));
        if (concreteElasticModulus <= 0m)
            throw new ArgumentOutOfRangeException(nameof(concreteElasticModulus));
        if (thickness <= 0m)
            throw new ArgumentOutOfRangeException(nameof(thickness));
        if (soilFlexibility.GetLength(0) != cells.Count || soilFlexibility.GetLength(1) != cells.Count)
            throw new ArgumentException("Zemin esneklik matrisi eleman sayısıyla uyumlu değil.", nameof(soilFlexibility));
        if (appliedPressures == null || appliedPressures.Count != cells.Count)
            throw new ArgumentException("Uygulanan basınç dizisi eleman sayısıyla uyumlu değil.", nameof(appliedPressures));
        if (imposedSoilSettlementsM != null && imposedSoilSettlementsM.Count != cells.Count)
            throw new ArgumentException("Zemin serbest oturma dizisi eleman sayısıyla uyumlu değil.", nameof(imposedSoilSettlementsM));
        if (nodalAppliedVerticalLoads != null && nodalAppliedVerticalLoads.Count != nodes.Count)
            throw new ArgumentException("Düğüm dış yük dizisi plaka düğüm sayısıyla uyumlu değil.", nameof(nodalAppliedVerticalLoads));
        if (nodalAppliedMomentX != null && nodalAppliedMomentX.Count != nodes.Count)
            throw new ArgumentException("Düğüm Mx dizisi plaka düğüm sayısıyla uyumlu değil.", nameof(nodalAppliedMomentX));
        if (nodalAppliedMomentY != null && nodalAppliedMomentY.Count != nodes.Count)
            throw new ArgumentException("Düğüm My dizisi plaka düğüm sayısıyla uyumlu değil.", nameof(nodalAppliedMomentY));

        int n = cells.Count;
        int plateNodeCount = nodes.Count;
        int plateDofCount = plateNodeCount * 3;
        // Poisson's ratio and the shear correction are clamped to [0, 0.49] and [0.1, 1]. The
        // plate is solved in double precision, while inputs and results stay decimal.
        double nu = (double)Math.Clamp(concretePoisson, 0m, 0.49m);
        double elasticModulus = (double)concreteElasticModulus;
        double plateThickness = (double)thickness;
        double correction = (double)Math.Clamp(shearCorrection, 0.1m, 1m);

        // Built once; each contact pass copies it into a new bordered matrix.
        var plateStiffness = BuildMindlinMitc4UnstructuredPlateStiffness(
            elementNodes,
            nodes,
            elasticModulus,
            nu,
            plateThickness,
            correction);

        // nodalWeights turns a uniform element pressure into nodal forces. elementPressureWeights,
        // the same values divided by the element area, averages nodal deflections into one element
        // deflection; for a rectangle each normalized weight is 0.25.
        var nodalWeights = new double[n][];
        var elementPressureWeights = new double[n][];
        for (int e = 0; e < n; e++)
        {
            nodalWeights[e] = CalculateQ4NodalAreaWeights(elementNodes[e], nodes);
            double areaFromWeights = nodalWeights[e].Sum();
            if (areaFromWeights <= 1e-12)
                throw new InvalidOperationException("Serbest MITC4 ağında sıfır/negatif alanlı eleman bulundu.");
            elementPressureWeights[e] = nodalWeights[e].Select(v => v / areaFromWeights).ToArray();
        }

        // All elements start in contact. The arrays named nodal here are indexed by element, not
        // by plate node.
        var active = Enumerable.Repeat(true, n).ToArray();
        var nodalPressure = new decimal[n];
        var nodalW = new decimal[n];
        var nodalMx = new decimal[n];
        var nodalMy = new decimal[n];
        var plateDisplacements = new double[plateDofCount];

        // Total downward load from element pressures and nodal forces; nodal moments are not
        // counted, and a non-positive total aborts.
        decimal appliedLoad = 0m;
        for (int i = 0; i < n; i++)
            appliedLoad += appliedPressures[i] * cells[i].Area;
        if (nodalAppliedVerticalLoads != null)
            for (int i = 0; i < nodalAppliedVerticalLoads.Count; i++)
                appliedLoad += nodalAppliedVerticalLoads[i];
        if (appliedLoad <= 0m)
            throw new InvalidOperationException("Mindlin radye çözümü için net pozitif düşey dış yük bulunamadı.");

        // The release tolerance scales with the mean applied pressure, with 1e-6 as a floor.
        // Example: a load of 10000 over a plan area of 500 gives a mean of 20 and a tolerance of
        // 2e-5.
        decimal planArea = Math.Max(1e-7m, cells.Sum(c => c.Area));
        decimal meanAppliedPressure = Math.Abs(appliedLoad) / planArea;
        decimal activationTolerance = Math.Max(1e-6m, meanAppliedPressure * 1e-6m);
        // Signatures of contact states already reached by a change, used to detect the active set
        // cycling.
        var seenStates = new HashSet<string>(StringComparer.Ordinal);
        int iter = 0;

        for (; iter < 60; iter++)
        {
            // Fewer than three active elements is treated as a failure.
            var activeIdx = Enumerable.Range(0, n).Where(i => active[i]).ToList();
            if (activeIdx.Count < 3)
                throw new InvalidOperationException("Mindlin radye aktif temas alanı yetersiz kaldı.");

            int na = activeIdx.Count;
            // Unknowns: all plate DOFs, followed by one contact pressure per active element in
            // activeIdx order.
            int size = plateDofCount + na;
            var fullA = new double[size, size];
            var fullF = new double[size];

            for (int i = 0; i < plateDofCount; i++)
                for (int j = 0; j < plateDofCount; j++)
                    fullA[i, j] = plateStiffness[i, j];

            // Right-hand side: applied pressure spread to the w DOFs by the nodal area weights,
            // plus nodal forces. Nodal MomentY is subtracted at the second DOF and MomentX at the
            // third.
            for (int e = 0; e < n; e++)
            {
                double q = (double)appliedPressures[e];
                var c = elementNodes[e];
                for (int local = 0; local < 4; local++)
                    fullF[c[local] * 3] += q * nodalWeights[e][local];
            }
            if (nodalAppliedVerticalLoads != null)
                for (int i = 0; i < nodalAppliedVerticalLoads.Count; i++)
                    fullF[i * 3] += (double)nodalAppliedVerticalLoads[i];
            if (nodalAppliedMomentY != null)
                for (int i = 0; i < nodalAppliedMomentY.Count; i++)
                    fullF[i * 3 + 1] -= (double)nodalAppliedMomentY[i];
            if (nodalAppliedMomentX != null)
                for (int i = 0; i < nodalAppliedMomentX.Count; i++)
                    fullF[i * 3 + 2] -= (double)nodalAppliedMomentX[i];

            // Plate equilibrium rows: each contact pressure acts on the w DOFs with the same nodal
            // weights but against the applied load, so K·u + W·p = F and a positive p means
            // compression.
            for (int ai = 0; ai < na; ai++)
            {
                int e = activeIdx[ai];
                var c = elementNodes[e];
                for (int local = 0; local < 4; local++)
                {
                    int wDof = c[local] * 3;
                    fullA[wDof, plateDofCount + ai] += nodalWeights[e][local];
                }
            }
            // Compatibility rows: the element's weighted average deflection, minus the settlement
            // that active pressures cause through the flexibility matrix, equals the imposed
            // settlement (zero when none is given). Inactive elements add neither a pressure nor a
            // row.
            for (int ai = 0; ai < na; ai++)
            {
                int e = activeIdx[ai];
                int lambdaDof = plateDofCount + ai;
                var c = elementNodes[e];
                for (int local = 0; local < 4; local++)
                    fullA[lambdaDof, c[local] * 3] += elementPressureWeights[e][local];

                for (int aj = 0; aj < na; aj++)
                {
                    int j = activeIdx[aj];
                    fullA[lambdaDof, plateDofCount + aj] = -(double)soilFlexibility[e, j];
                }
                if (imposedSoilSettlementsM != null)
                    fullF[lambdaDof] = (double)imposedSoilSettlementsM[e];
            }

            // Scale each row by its largest absolute entry; the solution is unchanged.
            for (int r = 0; r < size; r++)
            {
                double scale = 0.0;
                for (int c = 0; c < size; c++) scale = Math.Max(scale, Math.Abs(fullA[r, c]));
                // Rows with no entries above 1e-20 are left unscaled, so there is no division by
                // zero.
                if (scale <= 1e-20)
                    continue;
                for (int c = 0; c < size; c++) fullA[r, c] /= scale;
                fullF[r] /= scale;
            }

            var sol = SolveLinearSystem(fullA, fullF);
            Array.Copy(sol, 0, plateDisplacements, 0, plateDofCount);

            // Inactive elements get zero pressure; active ones read their value from the tail of
            // the solution.
            Array.Fill(nodalPressure, 0m);
            for (int ai = 0; ai < na; ai++)
                nodalPressure[activeIdx[ai]] = (decimal)sol[plateDofCount + ai];

            // Element averages of w and the two rotations, weighted by the normalized nodal weights.
            for (int e = 0; e < n; e++)
            {
                double growAvgW = 0.0, gradX = 0.0, gradY = 0.0;
                var c = elementNodes[e];
                for (int local = 0; local < 4; local++)
                {
                    int node = c[local];
                    double nodalWeight = elementPressureWeights[e][local];
                    growAvgW += nodalWeight * plateDisplacements[node * 3];
                    gradX += nodalWeight * plateDisplacements[node * 3 + 1];
                    gradY += nodalWeight * plateDisplacements[node * 3 + 2];
                }

                nodalW[e] = (decimal)growAvgW;
                nodalMx[e] = (decimal)gradX;
                nodalMy[e] = (decimal)gradY;
            }

            // Releases come first: any active element in tension beyond the tolerance leaves
            // contact. Re-admission is checked only on a pass with no releases.
            bool changed = false;
            foreach (int e in activeIdx)
            {
                if (nodalPressure[e] < -activationTolerance)
                {
                    active[e] = false;
                    changed = true;
                }
            }

            if (!changed)
            {
                for (int e = 0; e < n; e++)
                {
                    if (active[e])
                        continue;
                    // For a separated element, the soil surface lies at its non-negative imposed
                    // settlement plus the settlement from the compressive pressures of active
                    // elements. If the plate's average deflection exceeds that by more than 1e-7,
                    // the plate would penetrate the soil, so the element rejoins.
                    decimal imposed = imposedSoilSettlementsM == null
                        ? 0m
                        : Math.Max(0m, imposedSoilSettlementsM[e]);
                    decimal soilSettlement = imposed;
                    for (int j = 0; j < n; j++)
                        if (active[j])
                            soilSettlement += soilFlexibility[e, j] *
                                              Math.Max(0m, nodalPressure[j]);
                    if (nodalW[e] > soilSettlement + 1e-7m)
                    {
                        active[e] = true;
                        changed = true;
                    }
                }
            }

            // Pressures of separated elements, and small tensions within the tolerance, are
            // reported as zero.
            for (int e = 0; e < n; e++)
                if (!active[e] || nodalPressure[e] < 0m)
                    nodalPressure[e] = 0m;

            // One character per element, '1' when it is in contact.
            string signature = new string(active.Select(v => v ? '1' : '0').ToArray());
            // A pass that changes nothing has converged; iter is advanced so that it counts
            // completed passes.
            if (!changed)
            {
                iter++;
                break;
            }

            // Reaching an earlier changed state again means the active set is cycling, and this is
            // reported at once instead of running to the pass limit.
            if (!seenStates.Add(signature))
                throw new InvalidOperationException("Mindlin radye temas iterasyonu çevrime girdi.");
        }

        // Using up all 60 passes without settling is a failure.
        if (iter >= 60)
            throw new InvalidOperationException("Mindlin radye temas iterasyonu yakınsamadı.");

        // Equilibrium check: resultants of the applied loads and of the plate contact pressures,
        // with moments about the origin taken at cell centroids and node coordinates. The returned
        // residuals are reaction minus applied.
        decimal totalApplied = 0m;
        decimal totalAppliedMomentY = 0m;
        decimal totalAppliedMomentX = 0m;
        decimal resultLoad = 0m;
        decimal resultMomentY = 0m;
        decimal resultMomentX = 0m;
        for (int i = 0; i < n; i++)
        {
            decimal pApplied = appliedPressures[i];
            decimal platePressure = Math.Max(0m, nodalPressure[i]);
            nodalPressure[i] = platePressure;
            decimal area = cells[i].Area;
            totalApplied += pApplied * area;
            totalAppliedMomentY += pApplied * area * cells[i].Y;
            totalAppliedMomentX += pApplied * area * cells[i].X;

            decimal plateLoad = platePressure * area;
            resultLoad += plateLoad;
            resultMomentY += plateLoad * cells[i].Y;
            resultMomentX += plateLoad * cells[i].X;
        }

        if (nodalAppliedVerticalLoads != null)
        {
            for (int i = 0; i < nodalAppliedVerticalLoads.Count; i++)
            {
                decimal p = nodalAppliedVerticalLoads[i];
                totalApplied += p;
                totalAppliedMomentY += p * nodes[i].Y;
                totalAppliedMomentX += p * nodes[i].X;
            }
        }

        // Nodal MomentX goes into the sum of force times Y, and nodal MomentY into the sum of
        // force times X.
        if (nodalAppliedMomentX != null)
        {
            for (int i = 0; i < nodalAppliedMomentX.Count; i++)
                totalAppliedMomentY += nodalAppliedMomentX[i];
        }
        if (nodalAppliedMomentY != null)
        {
            for (int i = 0; i < nodalAppliedMomentY.Count; i++)
                totalAppliedMomentX += nodalAppliedMomentY[i];
        }

        // Coverage is the area fraction of elements whose final pressure exceeds the tolerance, so
        // it can be smaller than the fraction of active elements.
        decimal coverage = Math.Clamp(
            cells.Where((c, i) => nodalPressure[i] > activationTolerance)
                 .Sum(c => c.Area) / planArea,
            0m,
            1m);

        // Positional order: element pressures, average deflections, the two averaged rotation
        // values, a copy of the active flags, coverage, pass count, then the vertical-force and
        // two moment residuals.
        return new MindlinRaftInteractionResult(
            nodalPressure,
            nodalW,
            nodalMx,
            nodalMy,
            active.ToArray(),
            coverage,
            iter,
            resultLoad - totalApplied,
            resultMomentY - totalAppliedMomentY,
            resultMomentX - totalAppliedMomentX);
    }

    /// <summary>
    /// Dense global stiffness for general quadrilaterals, with the same DOF order and constants as
    /// the rectangular version. The Jacobian is evaluated at each Gauss point, and shear uses
    /// covariant strains tied at edge midpoints, then mapped to x and y.
    /// </summary>
    private static double[,] BuildMindlinMitc4UnstructuredPlateStiffness(
        IReadOnlyList<int[]> elementNodes,
        IReadOnlyList<PlateNode> nodes,
        double elasticModulus,
        double poisson,
        double thickness,
        double shearCorrection)
    {
        int plateDofCount = nodes.Count * 3;
        var plateStiffness = new double[plateDofCount, plateDofCount];

        double bendingConstant = elasticModulus * thickness * thickness * thickness /
                                 (12.0 * (1.0 - poisson * poisson));
        double shearModulus = elasticModulus / (2.0 * (1.0 + poisson));
        double shearConstant = shearCorrection * shearModulus * thickness;
        var elasticityMatrix = new double[,]
        {
            { bendingConstant, poisson * bendingConstant, 0.0 },
            { poisson * bendingConstant, bendingConstant, 0.0 },
            { 0.0, 0.0, bendingConstant * (1.0 - poisson) / 2.0 }
        };

        double[] gaussPoints = { -1.0 / Math.Sqrt(3.0), 1.0 / Math.Sqrt(3.0) };

        foreach (int[] conn in elementNodes)
        {
            var xy = conn.Select(id => nodes[id]).ToArray();

            var ke = new double[12, 12];
            // Covariant shear rows at the tying points: γξ at the η = -1 and η = +1 edge
            // midpoints, γη at the ξ = -1 and ξ = +1 edge midpoints, computed once per element.
            var gxi0Minus = CovariantShearRow(xy, 0.0, -1.0, xiDirection: true);
            var gxi0Plus = CovariantShearRow(xy, 0.0, 1.0, xiDirection: true);
            var geta0Minus = CovariantShearRow(xy, -1.0, 0.0, xiDirection: false);
            var geta0Plus = CovariantShearRow(xy, 1.0, 0.0, xiDirection: false);

            foreach (double eta in gaussPoints)
            {
                foreach (double xi in gaussPoints)
                {
                    ShapeQ4Natural(xi, eta, out var n, out var dNdxi, out var dNdeta);
                    JacobianQ4(xy, dNdxi, dNdeta, out double j11, out double j12, out double j21, out double j22, out double detJ);

                    if (detJ <= 1e-12)
                        throw new InvalidOperationException("Serbest MITC4 ağında ters/bozuk dörtgen eleman bulundu.");

                    // The inverse Jacobian turns natural derivatives into physical ones: [∂/∂x,
                    // ∂/∂y] = J⁻¹[∂/∂ξ, ∂/∂η].
                    double invJ11 = j22 / detJ;
                    double invJ12 = -j12 / detJ;
                    double invJ21 = -j21 / detJ;
                    double invJ22 = j11 / detJ;

                    var dNdx = new double[4];
                    var dNdy = new double[4];
                    for (int i = 0; i < 4; i++)
                    {
                        dNdx[i] = invJ11 * dNdxi[i] + invJ12 * dNdeta[i];
                        dNdy[i] = invJ21 * dNdxi[i] + invJ22 * dNdeta[i];
                    }

                    var bBending = new double[3, 12];
                    for (int i = 0; i < 4; i++)
                    {
                        int j = i * 3;
                        bBending[0, j + 1] = dNdx[i];
                        bBending[1, j + 2] = dNdy[i];
                        bBending[2, j + 1] = dNdy[i];
                        bBending[2, j + 2] = dNdx[i];
                    }
                    // Gauss weights are 1, so detJ alone scales the contribution of each point.
                    AddBtDB(ke, bBending, elasticityMatrix, detJ);

                    // sT weights the η = -1 tying row and sB the η = +1 row; rL and rR weight the
                    // ξ = -1 and ξ = +1 rows.
                    double rL = 0.5 * (1.0 - xi);
                    double rR = 0.5 * (1.0 + xi);
                    double sT = 0.5 * (1.0 - eta);
                    double sB = 0.5 * (1.0 + eta);

                    var gammaXiCovariant = new double[12];
                    var gammaEtaCovariant = new double[12];
                    for (int i = 0; i < 12; i++)
                    {
                        gammaXiCovariant[i] = sT * gxi0Minus[i] + sB * gxi0Plus[i];
                        gammaEtaCovariant[i] = rL * geta0Minus[i] + rR * geta0Plus[i];
                    }

                    // Covariant components satisfy [γξ, γη] = J[γx, γy], so multiplying by J⁻¹
                    // gives back the physical shear strains.
                    var gammaPhysY = new double[2, 12];
                    for (int i = 0; i < 12; i++)
                    {
                        gammaPhysY[0, i] = invJ11 * gammaXiCovariant[i] + invJ12 * gammaEtaCovariant[i];
                        gammaPhysY[1, i] = invJ21 * gammaXiCovariant[i] + invJ22 * gammaEtaCovariant[i];
                    }

                    for (int i = 0; i < 12; i++)
                    {
                        for (int j = 0; j < 12; j++)
                        {
                            double shearTerm = gammaPhysY[0, i] * gammaPhysY[0, j] +
                                               gammaPhysY[1, i] * gammaPhysY[1, j];
                            ke[i, j] += shearConstant * shearTerm * detJ;
                        }
                    }
                }
            }

            // Assemble 4x4 local to global
            for (int aLocal = 0; aLocal < 4; aLocal++)
            {
                int ga = conn[aLocal];
                for (int da = 0; da < 3; da++)
                {
                    int r = ga * 3 + da;
                    int ra = aLocal * 3 + da;
                    for (int bLocal = 0; bLocal < 4; bLocal++)
                    {
                        int gb = conn[bLocal];
                        for (int db = 0; db < 3; db++)
                        {
                            int col = gb * 3 + db;
                            int cb = bLocal * 3 + db;
                            // Entries are added, never overwritten, so a node shared by several
                            // elements sums all their contributions.
                            plateStiffness[r, col] += ke[ra, cb];
                        }
                    }
                }
            }
        }

        return plateStiffness;
    }

    /// <summary>
    /// Row of the covariant shear strain at one natural point: ∂w/∂s + (second DOF)·∂x/∂s + (third
    /// DOF)·∂y/∂s, where s is ξ when xiDirection is true and η otherwise. dXdXi and dYdXi hold the
    /// derivatives along s in either case.
    /// </summary>
    private static double[] CovariantShearRow(PlateNode[] xy, double xi, double eta, bool xiDirection)
    {
        ShapeQ4Natural(xi, eta, out var n, out var dNdxi, out var dNdeta);
        var dN = xiDirection ? dNdxi : dNdeta;
        double dXdXi = 0.0, dYdXi = 0.0;
        for (int i = 0; i < 4; i++)
        {
            dXdXi += dN[i] * (double)xy[i].X;
            dYdXi += dN[i] * (double)xy[i].Y;
        }

        var row = new double[12];
        for (int i = 0; i < 4; i++)
        {
            int j = i * 3;
            row[j + 0] = dN[i];
            row[j + 1] = dXdXi * n[i];
            row[j + 2] = dYdXi * n[i];
        }

        return row;
    }

    /// <summary>
    /// Checks that the point lies on the same side of all four edges, taken in node order, so
    /// either winding works. An edge whose line passes through the point is skipped, so boundary
    /// points count as inside; a list without exactly four nodes returns false. Example: (0.5, 0.5)
    /// against the counter-clockwise unit square gives +0.5 on every edge and returns true.
    /// </summary>
    private static bool PointInConvexQuad(double x, double y, IReadOnlyList<PlateNode> quad)
    {
        if (quad.Count != 4) return false;
        double? sign = null;
        for (int i = 0; i < 4; i++)
        {
            var a = quad[i];
            var b = quad[(i + 1) % 4];
            double cross = ((double)b.X - (double)a.X) * (y - (double)a.Y) -
                           ((double)b.Y - (double)a.Y) * (x - (double)a.X);
            if (Math.Abs(cross) < 1e-12) continue;
            int s = Math.Sign(cross);
            if (!sign.HasValue)
                sign = s;
            else if (Math.Sign(sign.Value) != s)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Jacobian of the map from natural to physical coordinates: j11 = ∂x/∂ξ, j12 = ∂y/∂ξ, j21 =
    /// ∂x/∂η, j22 = ∂y/∂η. detJ is positive for counter-clockwise nodes and equals hx·hy/4 for an
    /// hx by hy rectangle.
    /// </summary>
    private static void JacobianQ4(
        PlateNode[] xy,
        double[] dNdxi,
        double[] dNdeta,
        out double j11,
        out double j12,
        out double j21,
        out double j22,
        out double detJ)
    {
        j11 = j12 = j21 = j22 = 0.0;
        for (int i = 0; i < 4; i++)
        {
            double x = (double)xy[i].X;
            double y = (double)xy[i].Y;
            j11 += dNdxi[i] * x;
            j12 += dNdxi[i] * y;
            j21 += dNdeta[i] * x;
            j22 += dNdeta[i] * y;
        }
        detJ = j11 * j22 - j12 * j21;
    }
}
