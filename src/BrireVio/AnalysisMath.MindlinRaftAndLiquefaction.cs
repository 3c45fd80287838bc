/*
 * Solves how a flexible plate raft sits on a deformable soil that takes no tension, and supplies
 * consolidation, compression-settlement, liquefaction and influence-depth formulas alongside it.
 * The raft solver builds one dense bending-plus-shear stiffness matrix for the node grid. It then
 * repeats a combined plate–soil linear solve, each time switching cells in or out of contact,
 * until the active set stops changing. It returns per-cell pressures, mean nodal deflections and
 * rotations, and force and moment balance residuals. The remaining methods are mostly independent
 * closed-form functions. Only the liquefaction ones call each other: CSR uses the depth factor rd,
 * and the safety factor uses the magnitude factor. FindEffectiveDepth scans depth with a
 * caller-supplied stress function and then bisects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio;

namespace BrireVio
{
    /// <summary>
    /// Analiz matematiği — hesaplama motoru
    /// </summary>
    internal static partial class AnalysisMath
    {
        /// <summary>
        /// Mindlin/Reissner plak kabulüyle şekil değiştiren radye ile zemin arasındaki
        /// çekme almayan (no-tension) teması çözer.
        /// 
        /// - Radye modeli: düğüm başına w, theta_x ve theta_y serbestlik dereceli MITC4 plak ağı.
        /// - Zemin modeli: hücreler arası esneklik matrisi (basınç → oturma).
        /// - Temas: çekme çıkan hücreler temastan çıkarılır; plak çökmesi zemin oturmasını
        ///   aşan hücreler tekrar temasa alınır. Durum değişmeyene kadar tekrarlanır.
        /// </summary>
        internal static MindlinRaftInteractionResult CalculateMindlinRaftInteraction(
            IReadOnlyList<RigidRaftCell> cells,
            int gridCountX,
            int gridCountY,
            decimal cellB,
            decimal cellL,
            decimal[,] soilFlexibility,
            IReadOnlyList<decimal> appliedPressures,
            decimal concreteElasticModulus,
            decimal concretePoisson,
            decimal thickness,
            decimal shearCorrection = 0.833333333333333333m)
        {
            // At least nine cells are required, and the grid must be at least 3×3 with exactly
            // gridCountX·gridCountY cells, stored row by row (index = iy·gridCountX + ix). The
            // flexibility matrix must be square with one row and one column per cell. The pressure
            // list must have one entry per cell.
            if (cells == null || cells.Count < 9)
                throw new ArgumentException("Mindlin radye çözümü için en az 3×3 temas hücresi gerekir.", nameof(cells));
            if (gridCountX < 3 || gridCountY < 3 || gridCountX * gridCountY != cells.Count)
                throw new ArgumentException("Mindlin radye grid boyutları hücre sayısıyla uyumlu değil.");
            if (cellB <= 0m || cellL <= 0m)
                throw new ArgumentOutOfRangeException(nameof(cellB));
            if (concreteElasticModulus <= 0m)
                throw new ArgumentOutOfRangeException(nameof(concreteElasticModulus));
            if (thickness <= 0m)
                throw new ArgumentOutOfRangeException(nameof(thickness));
            if (soilFlexibility.GetLength(0) != cells.Count || soilFlexibility.GetLength(1) != cells.Count)
                throw new ArgumentException("Zemin esneklik matrisi hücre sayısıyla uyumlu değil.", nameof(soilFlexibility));
            if (appliedPressures == null || appliedPressures.Count != cells.Count)
                throw new ArgumentException("Uygulanan basınç dizisi hücre sayısıyla uyumlu değil.", nameof(appliedPressures));

            // Each cell is one plate element, so the node grid has one more node than cells in
            // each direction. Every node carries three unknowns (w, theta_x, theta_y). A 3×3 cell
            // grid gives 4×4 = 16 nodes and 48 plate unknowns.
            int cellsX = gridCountX;
            int cellsY = gridCountY;
            int nodeCountX = cellsX + 1;
            int nodeCountY = cellsY + 1;
            int totalDegreesOfFreedom = nodeCountX * nodeCountY * 3;
            int total = cells.Count;

            // Poisson's ratio is clamped to [0, 0.49] so the 1 − nu² and 1 + nu terms in the
            // stiffness stay positive. The shear correction is clamped to [0.1, 1.0].
            double clampedNu = Math.Clamp((double)concretePoisson, 0.0, 0.49);
            double elasticModulus = (double)concreteElasticModulus;
            double thicknessValue = (double)thickness;
            double shearFactor = Math.Clamp((double)shearCorrection, 0.1, 1.0);

            // The plate stiffness does not depend on contact state, so it is built once and copied
            // into every contact iteration.
            double[,] plateStiffness = BuildMindlinMitc4PlateStiffness(
                cellsX, cellsY, (double)cellB, (double)cellL,
                elasticModulus, clampedNu, thicknessValue, shearFactor);

            // Nodes are numbered row by row, matching the numbering used inside
            // BuildMindlinMitc4PlateStiffness. Both must agree, or loads and contact terms land on
            // the wrong unknowns.
            int NodeId(int ix, int iy) => iy * nodeCountX + ix;

            // Each cell's four corner nodes are listed counterclockwise from the lower-left corner
            // (ix, iy), in the same order as the Q4 shape functions.
            int[][] cellNodes = new int[total][];
            for (int iy = 0; iy < cellsY; iy++)
            {
                for (int ix = 0; ix < cellsX; ix++)
                {
                    int i = iy * cellsX + ix;
                    cellNodes[i] = new[] { NodeId(ix, iy), NodeId(ix + 1, iy), NodeId(ix + 1, iy + 1), NodeId(ix, iy + 1) };
                }
            }

            // Every cell starts in contact. The arrays below persist across iterations, so after
            // the loop they hold the results of the last solve.
            var active = Enumerable.Repeat(true, total).ToArray();
            decimal[] pressures = new decimal[total];
            decimal[] shear = new decimal[total];
            decimal[] moment = new decimal[total];
            decimal[] torsion = new decimal[total];
            // Holds the last solved plate unknowns, three per node in the order w, theta_x,
            // theta_y.
            double[] displacement = new double[totalDegreesOfFreedom];

            // The net downward load is the sum of pressure × area. It must be positive, because a
            // raft with no net push into the soil has no meaningful compression-only contact
            // state.
            decimal totalExternalDownwardForce = 0m;
            for (int i = 0; i < total; i++)
                totalExternalDownwardForce += appliedPressures[i] * cells[i].Area;

            if (totalExternalDownwardForce <= 0m)
                throw new InvalidOperationException("Mindlin radye çözümü için net pozitif düşey dış yük bulunamadı.");

            // Average applied pressure, equal to total load over total cell area. The release
            // tolerance is one millionth of it, but never below 1e-6. Example: 1000 over 100 area
            // gives 10, so the tolerance is 1e-5.
            decimal tensionBandLimit = Math.Abs(totalExternalDownwardForce) / cells.Sum(c => c.Area);
            decimal releaseTolerance = Math.Max(0.000001m, tensionBandLimit * 0.000001m);

            // Records each contact pattern reached after a change. Seeing a pattern a second time
            // means the release/regain rules are oscillating, so the loop stops with an error
            // instead of running to the limit.
            var previousStates = new HashSet<string>(StringComparer.Ordinal);
            int contactSolveIterations = 0;

            // At most 60 contact solves are made. The counter is also reported as the number of
            // solves used.
            for (; contactSolveIterations < 60; contactSolveIterations++)
            {
                var activeIndices = Enumerable.Range(0, total).Where(i => active[i]).ToList();
                // With fewer than three contact unknowns, the soil cannot hold the plate's
                // vertical translation and its two rotations, so the assembly is stopped before
                // the solve.
                if (activeIndices.Count < 3)
                    throw new InvalidOperationException("Mindlin radye aktif temas alanı yetersiz kaldı.");

                // The unknowns are all plate unknowns followed by one contact pressure per active
                // cell. A 3×3 grid with all nine cells active gives 48 + 9 = 57 equations.
                int ap = activeIndices.Count;
                int matrixSize = totalDegreesOfFreedom + ap;
                double[,] matrix = new double[matrixSize, matrixSize];
                double[] rhs = new double[matrixSize];

                // Plate bending stiffness into matrix
                for (int a = 0; a < totalDegreesOfFreedom; a++)
                    for (int b2 = 0; b2 < totalDegreesOfFreedom; b2++)
                        matrix[a, b2] = plateStiffness[a, b2];

                // Distributed external vertical loads as nodal forces (cell load / 4 per node)
                for (int i = 0; i < total; i++)
                {
                    // A uniform cell load is lumped equally to its four corner nodes. Each node's
                    // vertical (w) equation gets pressure × area / 4. Rotation equations get no
                    // load.
                    double qi = (double)(appliedPressures[i] * cells[i].Area / 4.0m);
                    int[] nodes = cellNodes[i];
                    foreach (int nid in nodes)
                        rhs[nid * 3] += qi;
                }

                // Active contact pressures as nodal forces
                for (int a = 0; a < ap; a++)
                {
                    // An active cell's unknown pressure pushes back on the same four w equations,
                    // also with area/4 each. This makes each nodal equation K·u + A·p = f, with
                    // pressure and applied load both positive downward.
                    int iCell = activeIndices[a];
                    double cellArea = (double)(cells[iCell].Area / 4.0m);

                    // Contact force from active pressure
                    foreach (int nid in cellNodes[iCell])
                        matrix[nid * 3, totalDegreesOfFreedom + a] += cellArea;
                }

                // Contact rows: mean cell deflection - sum(K_np * p_p) = 0
                for (int a = 0; a < ap; a++)
                {
                    // Each active cell adds one compatibility row: the average of its four nodal w
                    // values minus the soil settlement from all active pressures must be zero.
                    // This ties plate deflection to soil settlement cell by cell.
                    int iCell = activeIndices[a];
                    int row = totalDegreesOfFreedom + a;

                    // Mean deflection of the cell nodes
                    foreach (int nid in cellNodes[iCell])
                        matrix[row, nid * 3] += 0.25;

                    // Soil settlement from contact pressures
                    for (int b = 0; b < ap; b++)
                    {
                        int iCell2 = activeIndices[b];
                        // Only pairs of currently active cells enter the settlement sum. Released
                        // cells contribute no pressure and get no compatibility row.
                        matrix[row, totalDegreesOfFreedom + b] = -(double)soilFlexibility[iCell, iCell2];
                    }
                }

                // Scale each row by its largest absolute entry for numerical stability
                for (int row = 0; row < matrixSize; row++)
                {
                    // Dividing a row and its right-hand side by the same number leaves the
                    // solution unchanged. It brings plate rows (large stiffness values) and
                    // contact rows (small flexibility values) to a common scale before pivoting.
                    // An all-zero row is left as is, and the solver then reports it as singular.
                    double maxEntry = 0;
                    for (int col = 0; col < matrixSize; col++)
                        maxEntry = Math.Max(maxEntry, Math.Abs(matrix[row, col]));
                    if (maxEntry > 1e-20)
                    {
                        for (int col = 0; col < matrixSize; col++)
                            matrix[row, col] /= maxEntry;
                        rhs[row] /= maxEntry;
                    }
                }

                // Solve linear system (Gaussian elimination with partial pivoting)
                double[] solution = SolveLinearSystem(matrix, rhs);

                // Extract displacements
                Array.Copy(solution, 0, displacement, 0, totalDegreesOfFreedom);

                // Extract contact pressures
                Array.Fill(pressures, 0m);
                // Released cells keep zero pressure because the array is refilled with zeros
                // before the active pressures are copied back.
                for (int a = 0; a < ap; a++)
                    pressures[activeIndices[a]] = (decimal)solution[totalDegreesOfFreedom + a];

                // Mean nodal deflection and rotations per cell
                for (int i = 0; i < total; i++)
                {
                    // Each cell gets the simple average of its four corner values for w, theta_x
                    // and theta_y.
                    double sumWn = 0, sumTx = 0, sumTy = 0;
                    foreach (int nid in cellNodes[i])
                    {
                        sumWn += 0.25 * displacement[nid * 3];
                        sumTx += 0.25 * displacement[nid * 3 + 1];
                        sumTy += 0.25 * displacement[nid * 3 + 2];
                    }
                    // The three result arrays hold the cell's mean deflection, mean theta_x and
                    // mean theta_y respectively. Rule 2 below compares the first of these with
                    // soil settlement.
                    shear[i] = (decimal)sumWn;
                    moment[i] = (decimal)sumTx;
                    torsion[i] = (decimal)sumTy;
                }

                // At most one rule changes the state per iteration. Releases are checked first,
                // and regains are only tried when nothing was released.
                bool changed = false;

                // Rule 1: active contacts in tension (no-tension) are released
                foreach (int idx in activeIndices)
                {
                    // A cell is released only when its pressure is more negative than the
                    // tolerance, so tiny numerical tensions do not toggle contact.
                    if (pressures[idx] < -releaseTolerance)
                    {
                        active[idx] = false;
                        changed = true;
                    }
                }

                // Rule 2: inactive cells regain contact when plate deflection exceeds soil settlement
                if (!changed)
                {
                    // For each released cell, the settlement its soil location would have under
                    // the current non-negative active pressures is the sum of flexibility ×
                    // pressure. If the plate's mean deflection there is larger than that by more
                    // than 1e-7, the plate is pressing into the soil and the cell is re-activated.
                    for (int i = 0; i < total; i++)
                    {
                        if (active[i]) continue;
                        decimal cellSettlement = 0m;
                        for (int j = 0; j < total; j++)
                            if (active[j])
                                cellSettlement += soilFlexibility[i, j] * Math.Max(0m, pressures[j]);
                        if (shear[i] > cellSettlement + 0.0000001m)
                        {
                            active[i] = true;
                            changed = true;
                        }
                    }
                }

                // Enforce physical pressure range
                for (int i = 0; i < total; i++)
                {
                    // After the state update, inactive or negative cells are zeroed. If the loop
                    // ends here, the reported pressures are already compression-only.
                    if (!active[i] || pressures[i] < 0m)
                        pressures[i] = 0m;
                }

                // Convergence check and state cycling detection
                string state = new string(active.Select(v => v ? '1' : '0').ToArray());
                // No change means the contact set is consistent. The counter is bumped before
                // break so it counts this final solve too.
                if (!changed)
                {
                    contactSolveIterations++;
                    break;
                }

                // The pattern is recorded only after a change. A repeat of any earlier post-change
                // pattern means a cycle.
                if (!previousStates.Add(state))
                    throw new InvalidOperationException("Mindlin radye temas iterasyonu çevrime girdi.");
            }

            // Reaching the counter limit is treated as non-convergence.
            if (contactSolveIterations >= 60)
                throw new InvalidOperationException("Mindlin radye temas iterasyonu yakınsamadı.");

            // Vertical force and moment balance residuals
            decimal loadSum = 0m;
            decimal shearMomentX = 0m;
            decimal shearMomentY = 0m;
            decimal reactionSum = 0m;
            decimal reactionMomentX = 0m;
            decimal reactionMomentY = 0m;
            int activeContactCount = 0;

            // The totals below let the caller check equilibrium. Reaction minus applied load, and
            // the two moment differences, should be near zero for a converged solution.
            for (int i = 0; i < total; i++)
            {
                decimal externalPressure = appliedPressures[i];
                decimal reactionPressure = Math.Max(0m, pressures[i]);
                pressures[i] = reactionPressure;
                decimal cellArea = cells[i].Area;

                loadSum += externalPressure * cellArea;
                // The moment about the x axis uses each cell's Y coordinate as lever arm, and the
                // moment about the y axis uses X. The same pairing is used for the reactions, so
                // the residuals compare like with like.
                shearMomentX += externalPressure * cellArea * cells[i].Y;
                shearMomentY += externalPressure * cellArea * cells[i].X;

                reactionSum += reactionPressure * cellArea;
                reactionMomentX += reactionPressure * cellArea * cells[i].Y;
                reactionMomentY += reactionPressure * cellArea * cells[i].X;

                // The contact count uses pressure above the release tolerance, not the active
                // flags. A cell can be active yet carry nearly zero pressure and not be counted.
                if (reactionPressure > releaseTolerance)
                    activeContactCount++;
            }

            // The share of cells carrying real pressure, from 0 to 1. Example: 7 of 9 cells gives
            // about 0.778.
            decimal activeContactRatio = (decimal)activeContactCount / (decimal)total;

            return new MindlinRaftInteractionResult(
                pressures,
                shear,
                moment,
                torsion,
                active.ToArray(),
                activeContactRatio,
                contactSolveIterations,
                reactionSum - loadSum,
                reactionMomentX - shearMomentX,
                reactionMomentY - shearMomentY);
        }

        /// <summary>
        /// Mindlin/Reissner MITC4 plak ağının global rijitlik matrisini kurar.
        /// 
        /// Düğüm başına DOF: [w, theta_x, theta_y].
        /// - Eğilme: 2×2 Gauss integrasyonu, K_b = B_b^T · D_b · B_b
        /// - Kesme: kenar ortası bağlama noktalarından enterpole edilen B_s ile K_s
        /// </summary>
        private static double[,] BuildMindlinMitc4PlateStiffness(
            int cellsX,
            int cellsY,
            double hx,
            double hy,
            double elasticModulus,
            double poisson,
            double thickness,
            double shearCorrection)
        {
            // Node numbering here matches NodeId in CalculateMindlinRaftInteraction: row by row,
            // three unknowns per node at index node·3 + {0: w, 1: theta_x, 2: theta_y}.
            int nodeCountX = cellsX + 1;
            int NodeId(int ix, int iy) => iy * nodeCountX + ix;

            int nodeCount = nodeCountX * (cellsY + 1);
            int ndof = nodeCount * 3; // [w, theta_x, theta_y]
            double[,] K = new double[ndof, ndof];

            // Bending constitutive law: D^b = E t^3 / (12(1-nu^2))
            double dB = elasticModulus * thickness * thickness * thickness / (12.0 * (1.0 - poisson * poisson));
            // The twisting term is D(1−nu)/2, completing the isotropic plate bending matrix
            // relating the curvature vector to the moments.
            double dT = dB * (1.0 - poisson) / 2.0;
            double[,] bendingC = new double[,]
            {
                { dB, poisson * dB, 0.0 },
                { poisson * dB, dB, 0.0 },
                { 0.0, 0.0, dT }
            };

            // Reissner-Mindlin shear constitutive law
            double shearModulus = elasticModulus / (2.0 * (1.0 + poisson));
            // Transverse shear rigidity k·G·t, with G = E / (2(1+nu)). Example: E = 30e6, nu = 0.2
            // and k = 0.8333 give G = 12.5e6, and for t = 0.5 the rigidity is about 5.21e6.
            double shearRigidity = shearCorrection * shearModulus * thickness;

            // 2×2 Gauss points
            double[] gaussPts = new double[] { -1.0 / Math.Sqrt(3.0), 1.0 / Math.Sqrt(3.0) };
            // All cells are equal rectangles, so the Jacobian determinant is constant at hx·hy/4.
            // The 2×2 Gauss weights are all 1, so this is the full weight at each point.
            double area = hx * hy / 4.0;

            // Shear interpolation rows at the edge tying points
            double[] shearRowXAtBottom = ShearXRow(0.0, -1.0, hx, hy);
            // The shear strains are not taken at the Gauss points. They are sampled at edge
            // midpoints in the element's local coordinates and shared by the whole element: γxz at
            // bottom (0,−1) and top (0,1), γyz at left (−1,0) and right (1,0). Element shape is
            // the same everywhere, so these rows are computed once.
            double[] shearRowXAtTop = ShearXRow(0.0, 1.0, hx, hy);
            double[] shearRowYAtLeft = ShearYRow(-1.0, 0.0, hx, hy);
            double[] shearRowYAtRight = ShearYRow(1.0, 0.0, hx, hy);

            // Every cell has the same element matrix apart from where it is placed. It is still
            // rebuilt per cell and then scattered into the global matrix by node number.
            for (int iy = 0; iy < cellsY; iy++)
            {
                for (int ix = 0; ix < cellsX; ix++)
                {
                    int[] cellNodes = new[] { NodeId(ix, iy), NodeId(ix + 1, iy), NodeId(ix + 1, iy + 1), NodeId(ix, iy + 1) };
                    // Local element matrix, ordered node by node as [w, theta_x, theta_y] for the
                    // four corners.
                    double[,] Kc = new double[12, 12];

                    // Bending and shear stiffness with 2x2 Gauss integration
                    foreach (double eta in gaussPts)
                    {
                        foreach (double xi in gaussPts)
                        {
                            // Only the derivatives are needed for bending. The shape values
                            // themselves are discarded.
                            ShapeQ4(xi, eta, hx, hy, out double[] _, out double[] dNdx, out double[] dNdy);

                            // Eğilme: B_b
                            var Bb = new double[3, 12];
                            // The bending strain uses only rotation derivatives; w does not
                            // appear. Column aw+1 is theta_x and aw+2 is theta_y. The third
                            // curvature row couples both.
                            for (int a = 0; a < 4; a++)
                            {
                                int aw = a * 3;
                                Bb[0, aw + 1] = dNdx[a];  // kappa_xx = dθx/dx
                                Bb[1, aw + 2] = dNdy[a];  // kappa_yy = dθy/dy
                                Bb[2, aw + 1] = dNdy[a];  // kappa_xy = dθx/dy + dθy/dx
                                Bb[2, aw + 2] = dNdx[a];
                            }
                            // Adds Bbᵀ·D·Bb times the Gauss weight into the element matrix.
                            AddBtDB(Kc, Bb, bendingC, area);

                            // Kesme: B_s, bağlama noktası satırlarından doğrusal enterpolasyon
                            var Bs = new double[2, 12];
                            // Linear weights along eta (for γxz) and along xi (for γyz). At eta =
                            // −1 only the bottom tying row counts, and at eta = 0 both count half.
                            double At = 0.5 * (1.0 - eta);
                            double Post = 0.5 * (1.0 + eta);
                            double As = 0.5 * (1.0 - xi);
                            double Aa = 0.5 * (1.0 + xi);

                            double[] rowTx_Interp = new double[12];
                            double[] rowTy_Interp = new double[12];
                            for (int a = 0; a < 12; a++)
                            {
                                // γxz varies only with eta and γyz only with xi. Each is a
                                // straight-line blend of its two edge-midpoint rows.
                                rowTx_Interp[a] = At * shearRowXAtBottom[a] + Post * shearRowXAtTop[a];
                                rowTy_Interp[a] = As * shearRowYAtLeft[a] + Aa * shearRowYAtRight[a];
                            }

                            // Each interpolated row becomes one row of the shear strain matrix.
                            // Then Bsᵀ·(kGt)·Bs times the weight is added, with the same rigidity
                            // for both shear components.
                            for (int a = 0; a < 12; a++)
                            {
                                Bs[0, a] = rowTx_Interp[a];
                                Bs[1, a] = rowTy_Interp[a];
                            }

                            // K_shear = B_s^T · (k G t) · B_s
                            for (int ib = 0; ib < 12; ib++)
                                for (int jb = 0; jb < 12; jb++)
                                    Kc[ib, jb] += (Bs[0, ib] * shearRigidity * Bs[0, jb]
                                                + Bs[1, ib] * shearRigidity * Bs[1, jb]) * area;
                        }
                    }

                    // Eleman rijitliğini global matrise ekle (12 lokal DOF → düğüm no × 3)
                    for (int a = 0; a < 4; a++)
                    {
                        for (int dof = 0; dof < 3; dof++)
                        {
                            // Local index a·3+dof maps to global index node·3+dof. Shared nodes of
                            // neighbouring cells receive sums from each cell.
                            int gi = cellNodes[a] * 3 + dof;
                            int li = a * 3 + dof;
                            for (int b2 = 0; b2 < 4; b2++)
                            {
                                for (int d2 = 0; d2 < 3; d2++)
                                {
                                    int gj = cellNodes[b2] * 3 + d2;
                                    int lj = b2 * 3 + d2;
                                    K[gi, gj] += Kc[li, lj];
                                }
                            }
                        }
                    }
                }
            }

            // The returned matrix is dense and square with 3·(cellsX+1)·(cellsY+1) rows. With no
            // supports it is singular on its own, and the contact terms added by the caller make
            // the system solvable.
            return K;

            // ----- Local helpers -----

            // Shear interpolation row at a tying point.
            // [w0,thx0,thy0, w1,thx1,thy1, w2,thx2,thy2, w3,thx3,thy3]
            static double[] ShearXRow(double xi, double eta, double hx, double hy)
            {
                // At a tying point, γxz = dw/dx + theta_x. The row therefore has dN/dx in each w
                // slot and N in each theta_x slot, and theta_y slots stay zero.
                ShapeQ4(xi, eta, hx, hy, out double[] N, out double[] dNdx, out double[] dNdy);
                var row = new double[12];
                for (int a = 0; a < 4; a++)
                {
                    int ak = a * 3;
                    row[ak] = dNdx[a];       // dw/dx
                    row[ak + 1] = N[a];      // θx
                }
                return row;
            }

            static double[] ShearYRow(double xi, double eta, double hx, double hy)
            {
                // Same pattern for γyz = dw/dy + theta_y, using dN/dy in w slots and N in theta_y
                // slots. Theta_x slots stay zero.
                ShapeQ4(xi, eta, hx, hy, out double[] N, out double[] dNdx, out double[] dNdy);
                var row = new double[12];
                for (int a = 0; a < 4; a++)
                {
                    int ak = a * 3;
                    row[ak] = dNdy[a];       // dw/dy
                    row[ak + 2] = N[a];      // θy
                }
                return row;
            }
        }

        /// <summary>
        /// Q4 (4 düğümlü dörtgen) şekil fonksiyonları ve x, y türevleri (ξ,η noktasında).
        /// </summary>
        private static void ShapeQ4(double xi, double eta, double hx, double hy,
            out double[] n, out double[] dNdx, out double[] dNdy)
        {
            // Q4 shape functions: [(1-xi)(1-eta), (1+xi)(1-eta), (1+xi)(1+eta), (1-xi)(1+eta)] / 4
            n = new double[4];
            // Node order is (−1,−1), (1,−1), (1,1), (−1,1), counterclockwise. At the centre (0,0)
            // all four values are 0.25, and at a corner the value is 1 for that node and 0 for the
            // others.
            n[0] = 0.25 * (1.0 - xi) * (1.0 - eta);
            n[1] = 0.25 * (1.0 + xi) * (1.0 - eta);
            n[2] = 0.25 * (1.0 + xi) * (1.0 + eta);
            n[3] = 0.25 * (1.0 - xi) * (1.0 + eta);

            // dN/dξ and dN/dη
            double[] dNdxi = new double[] { -0.25 * (1.0 - eta), 0.25 * (1.0 - eta), 0.25 * (1.0 + eta), -0.25 * (1.0 + eta) };
            // Derivatives with respect to the local coordinates. Each depends only on the other
            // coordinate because the functions are bilinear.
            double[] dNdeta = new double[] { -0.25 * (1.0 - xi), -0.25 * (1.0 + xi), 0.25 * (1.0 + xi), 0.25 * (1.0 - xi) };

            // Rectangular element: dξ/dx = 2/hx, dη/dy = 2/hy
            dNdx = new double[4];
            dNdy = new double[4];
            // For an axis-aligned rectangle, x maps linearly to xi over hx and y to eta over hy,
            // so the chain rule reduces to multiplying by 2/hx or 2/hy. Example: hx = 2 leaves
            // dN/dxi unchanged.
            for (int a = 0; a < 4; a++)
            {
                dNdx[a] = dNdxi[a] * 2.0 / hx;  // dN/dx = dN/dξ · dξ/dx
                dNdy[a] = dNdeta[a] * 2.0 / hy;
            }
        }

        /// <summary>
        /// target += B^T · D · B · weight
        /// </summary>
        private static void AddBtDB(double[,] target, double[,] b, double[,] d, double weight)
        {
            // b is rows × cols and d must be a square rows × rows matrix. target must be at least
            // cols × cols, and the result is accumulated into it rather than overwritten.
            int rows = b.GetLength(0);
            int cols = b.GetLength(1);

            // DB = D · B (rows × cols)
            double[,] DB = new double[rows, cols];
            // First D·B is formed, then Bᵀ·(D·B), which costs far less than forming Bᵀ·D first.
            // For the 3×12 bending matrix that is 3·12·3 and then 12·12·3 multiplications.
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    for (int k = 0; k < rows; k++)
                        DB[i, j] += d[i, k] * b[k, j];

            // B^T · DB · weight
            for (int i = 0; i < cols; i++)
                for (int j = 0; j < cols; j++)
                    for (int k = 0; k < rows; k++)
                        target[i, j] += b[k, i] * DB[k, j] * weight;
        }

        /// <summary>
        /// Dense linear systems: Gaussian elimination with partial (row) pivoting
        /// and back substitution.
        /// </summary>
        private static double[] SolveLinearSystem(double[,] sourceMatrix, double[] sourceRhs)
        {
            // The system must be square and match the right-hand side length. Inputs are cloned,
            // so the caller's matrix and vector are left untouched by elimination.
            int n = sourceRhs.Length;
            if (sourceMatrix.GetLength(0) != n || sourceMatrix.GetLength(1) != n)
                throw new ArgumentException("Doğrusal denklem matrisi kare olmalıdır.");

            double[,] matrix = (double[,])sourceMatrix.Clone();
            double[] rhs = (double[])sourceRhs.Clone();

            // Forward elimination: for each column, the row with the largest absolute entry at or
            // below the diagonal becomes the pivot. This limits growth of rounding error.
            for (int pivot = 0; pivot < n; pivot++)
            {
                int bestRow = pivot;
                double best = Math.Abs(matrix[pivot, pivot]);
                for (int row = pivot + 1; row < n; row++)
                {
                    double v = Math.Abs(matrix[row, pivot]);
                    if (v > best)
                    {
                        best = v;
                        bestRow = row;
                    }
                }

                // After the caller's row scaling, entries are at most 1 in size. This absolute
                // threshold therefore signals a singular or nearly singular system, for example
                // too few contacts to restrain the plate.
                if (best < 1e-13)
                    throw new InvalidOperationException("Doğrusal çözüm matrisi tekil / kötü koşullu hale geldi.");

                // Columns left of the pivot are already zero in both rows, so swapping starts at
                // the pivot column.
                if (bestRow != pivot)
                {
                    for (int col = pivot; col < n; col++)
                        (matrix[pivot, col], matrix[bestRow, col]) = (matrix[bestRow, col], matrix[pivot, col]);
                    (rhs[pivot], rhs[bestRow]) = (rhs[bestRow], rhs[pivot]);
                }

                double div = matrix[pivot, pivot];
                for (int row = pivot + 1; row < n; row++)
                {
                    double factor = matrix[row, pivot] / div;
                    // Rows whose entry under the pivot is already (nearly) zero are skipped. This
                    // saves work on the many zero entries of the plate matrix.
                    if (Math.Abs(factor) < 1e-30) continue;
                    matrix[row, pivot] = 0.0;
                    for (int col = pivot + 1; col < n; col++)
                        matrix[row, col] -= factor * matrix[pivot, col];
                    rhs[row] -= factor * rhs[pivot];
                }
            }

            // Back substitution on the upper-triangular result, from the last unknown upward.
            var x = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double sum = rhs[row];
                for (int col = row + 1; col < n; col++)
                    sum -= matrix[row, col] * x[col];
                x[row] = sum / matrix[row, row];
            }

            return x;
        }

        /// <summary>
        /// 3×3 doğrusal denklem takımını Cramer kuralıyla çözer.
        /// </summary>
        private static (decimal wn, decimal thx, decimal thy) Solve3x3(
            decimal a11, decimal a12, decimal a13,
            decimal a21, decimal a22, decimal a23,
            decimal a31, decimal a32, decimal a33,
            decimal b1, decimal b2, decimal b3)
        {
            // The decimal inputs are converted to double so the determinant products cannot
            // overflow decimal. The result is converted back to decimal at the end.
            double da11 = (double)a11, da12 = (double)a12, da13 = (double)a13;
            double da21 = (double)a21, da22 = (double)a22, da23 = (double)a23;
            double da31 = (double)a31, da32 = (double)a32, da33 = (double)a33;
            double db1 = (double)b1, db2 = (double)b2, db3 = (double)b3;

            // Det
            double det = da11 * (da22 * da33 - da23 * da32)
                       - da12 * (da21 * da33 - da23 * da31)
                       + da13 * (da21 * da32 - da22 * da31);

            // A determinant below 1e-18 in magnitude is treated as singular and stops with an
            // error instead of dividing.
            if (Math.Abs(det) < 1e-18)
                throw new InvalidOperationException("No-tension temas denklemleri tekil hale geldi.");

            // Cramer's rule
            double w = (db1 * (da22 * da33 - da23 * da32)
                      - da12 * (db2 * da33 - da23 * db3)
                      + da13 * (db2 * da32 - da22 * db3)) / det;

            double thx = (da11 * (db2 * da33 - da23 * db3)
                        - db1 * (da21 * da33 - da23 * da31)
                        + da13 * (da21 * db3 - db2 * da31)) / det;

            double thy = (da11 * (da22 * db3 - db2 * da32)
                        - da12 * (da21 * db3 - db2 * da31)
                        + db1 * (da21 * da32 - da22 * da31)) / det;

            return ((decimal)w, (decimal)thx, (decimal)thy);
        }

        /// <summary>
        /// One-dimensional (oedometric) modulus from Young's modulus and Poisson's ratio. Example:
        /// E = 10000 and nu = 0.3 give 10000·0.7 / (1.3·0.4) ≈ 13462. A non-positive modulus
        /// returns 0.
        /// </summary>
        internal static decimal CalculateConstrainedModulus(decimal elasticModulus, decimal poissonRatio)
        {
            if (elasticModulus <= 0m) return 0m;
            // Capping nu at 0.49 keeps 1 − 2nu at least 0.02, so the result stays finite.
            decimal nu = Math.Clamp(poissonRatio, 0m, 0.49m);
            // Mn = E * (1-nu) / ((1+nu)(1-2nu))
            decimal denominator = (1m + nu) * (1m - 2m * nu);
            if (denominator <= 0m) return 0m;
            return elasticModulus * (1m - nu) / denominator;
        }

        internal static decimal CalculateCvFromLaboratoryTime(decimal specimenHeightMm, decimal timeMinutes, bool doubleDrainage, decimal timeFactor)
        {
            // Invalid inputs return 0 instead of throwing. Callers must treat 0 as "not computed".
            if (specimenHeightMm <= 0m || timeMinutes <= 0m || timeFactor <= 0m) return 0m;
            // The drainage path in metres is the full specimen height for single drainage and half
            // of it for double drainage.
            decimal drainagePath = specimenHeightMm / 1000m / (doubleDrainage ? 2m : 1m);
            // Minutes are converted to years using 365.25 days, so cv comes out in m²/year.
            // Example: 20 mm with double drainage gives 0.01 m, and t50 = 10 min gives cv ≈
            // 0.197·0.0001 / 1.90e-5 ≈ 1.04 m²/year.
            decimal timeYears = timeMinutes / 525960m; 
            if (timeYears <= 0m) return 0m;
            return timeFactor * drainagePath * drainagePath / timeYears;
        }

        internal static decimal CalculateCvFromT50(decimal specimenHeightMm, decimal t50Minutes, bool doubleDrainage = true)
        {
            // Uses the time factor for 50 % average consolidation.
            return CalculateCvFromLaboratoryTime(specimenHeightMm, t50Minutes, doubleDrainage, 0.197m);
        }

        internal static decimal CalculateCvFromT90(decimal specimenHeightMm, decimal t90Minutes, bool doubleDrainage = true)
        {
            // Uses the time factor for 90 % average consolidation.
            return CalculateCvFromLaboratoryTime(specimenHeightMm, t90Minutes, doubleDrainage, 0.848m);
        }

        internal static decimal CalculateConsolidationTimeFactor(decimal cv, decimal time, decimal drainagePath)
        {
            // Tv = cv·t / H². The units of cv, time and drainage path must agree, for example
            // m²/year, years and metres.
            if (cv <= 0m || time <= 0m || drainagePath <= 0m) return 0m;
            return cv * time / (drainagePath * drainagePath);
        }

        internal static decimal CalculateAverageDegreeOfConsolidation(decimal cv, decimal time, decimal drainagePath)
        {
            // The average degree of consolidation is computed from the series U = 1 − Σ
            // 8/(m²π²)·exp(−m²π²Tv/4) over odd m. Zero or invalid Tv gives 0.
            decimal tv = CalculateConsolidationTimeFactor(cv, time, drainagePath);
            if (tv <= 0m) return 0m;
            double ttv = (double)tv;
            double sum = 0d;
            // At most 80 terms are used. After the first nine terms, the loop stops once the
            // exponential factor falls below 1e-14. Small Tv needs more terms because the
            // exponentials decay slowly.
            for (int n = 0; n < 80; n++)
            {
                int m = 2 * n + 1;
                double mm = (double)m * m;
                sum += (8.0 / (Math.PI * Math.PI)) / mm * Math.Exp(-mm * Math.PI * Math.PI * ttv / 4.0);
                if (n > 8 && sum > 0 && Math.Exp(-mm * Math.PI * Math.PI * ttv / 4.0) < 1e-14)
                    break;
            }
            // At Tv ≈ 0.197 the result is about 0.5. Clamping guards against a slightly negative
            // or above-one value from truncation.
            return (decimal)Math.Clamp(1.0 - sum, 0.0, 1.0);
        }

        internal static (decimal SettlementM, string Path) CalculateCompressionIndexSettlement(
            decimal thicknessM,
            decimal initialEffectiveStressTm2,
            decimal finalEffectiveStressTm2,
            decimal preconsolidationStressTm2,
            decimal cc,
            decimal cr,
            decimal e0)
        {
            // Missing or non-increasing stress, a non-positive layer thickness or Cc, or a
            // negative e0 returns zero settlement with a text label instead of throwing.
            if (thicknessM <= 0m || initialEffectiveStressTm2 <= 0m || finalEffectiveStressTm2 <= initialEffectiveStressTm2 || e0 < 0m || cc <= 0m)
                return (0m, "Parametre eksik");

            decimal denom = 1m + e0;
            // A preconsolidation stress not above the initial stress (or not positive) means the
            // normally consolidated path, with Cc over the full stress range. Example: H = 2 m, e0
            // = 1, Cc = 0.3, 50 → 100 gives 2·0.3/2·log10(2) ≈ 0.090 m.
            if (preconsolidationStressTm2 <= initialEffectiveStressTm2 || preconsolidationStressTm2 <= 0m)
            {
                decimal s1 = (thicknessM * cc / denom) * (decimal)Math.Log10((double)(finalEffectiveStressTm2 / initialEffectiveStressTm2));
                return (Math.Max(0m, s1), "NC");
            }

            // If the final stress stays at or below the preconsolidation stress, only the
            // recompression index applies over the whole increment.
            if (finalEffectiveStressTm2 <= preconsolidationStressTm2)
            {
                if (cr <= 0m)
                    return (0m, "OC-1 / Cr eksik");
                decimal s2 = (thicknessM * cr / denom) * (decimal)Math.Log10((double)(finalEffectiveStressTm2 / initialEffectiveStressTm2));
                return (Math.Max(0m, s2), "OC-1");
            }

            // Mixed path: Cr applies from the initial stress up to the preconsolidation stress,
            // then Cc beyond it. Example: with the values above plus Cr = 0.05 and σp = 75:
            // (0.025·0.176 + 0.15·0.125)·2 ≈ 0.046 m.
            if (cr <= 0m)
                return (0m, "OC-2 / Cr eksik");
            
            decimal term1_2 = (cr / denom) * (decimal)Math.Log10((double)(preconsolidationStressTm2 / initialEffectiveStressTm2));
            decimal term2_2 = (cc / denom) * (decimal)Math.Log10((double)(finalEffectiveStressTm2 / preconsolidationStressTm2));
            return (Math.Max(0m, thicknessM * (term1_2 + term2_2)), "OC-2");
        }

        internal static decimal CalculateLpiF(decimal safetyFactor, bool eligible)
        {
            // Only eligible layers with safety factor below 1 contribute. F = 1 − FS, so FS = 0.8
            // gives 0.2 and FS ≥ 1 gives 0.
            if (!eligible) return 0m;
            return Math.Max(0m, 1m - safetyFactor);
        }

        internal static decimal CalculateLpiWeight(decimal depth)
        {
            // Depth weight falls linearly from 10 at the surface to 0 at 20 m. Negative depth is
            // treated as surface.
            return Math.Max(0m, 10m - 0.5m * Math.Max(0m, depth));
        }

        internal static decimal CalculateLpiSegmentContribution(decimal topDepth, decimal bottomDepth, decimal safetyFactor, bool eligible)
        {
            // Segments are clipped to 0–20 m. A segment lying entirely below 20 m ends up with
            // bottom < top, and dz ≤ 0 returns 0.
            decimal top = Math.Max(0m, topDepth);
            decimal bottom = Math.Min(20m, Math.Max(top, bottomDepth));
            decimal dz = bottom - top;
            if (dz <= 0m) return 0m;
            
            decimal f = CalculateLpiF(safetyFactor, eligible);
            if (f <= 0m) return 0m;
            
            // The weight is taken at the clipped segment's midpoint. Example: 2–4 m with FS 0.8
            // gives 0.2 · (10 − 0.5·3) · 2 = 3.4.
            decimal w = CalculateLpiWeight((top + bottom) / 2m);
            return f * w * dz;
        }

        internal static string ClassifyLpi(decimal lpi)
        {
            // Thresholds are inclusive upper limits: exactly 0, up to 5, up to 15, and above 15.
            if (lpi <= 0m) return "Çok düşük / LPI = 0";
            if (lpi <= 5m) return "Düşük";
            if (lpi <= 15m) return "Yüksek";
            return "Çok yüksek";
        }

        internal static bool UsesTbdyRd(string liquefactionMethod)
        {
            // A case-insensitive exact match selects the linear rd. Null or any other text falls
            // back to the piecewise rd.
            return string.Equals(liquefactionMethod, "TBDY", StringComparison.OrdinalIgnoreCase);
        }

        internal static decimal CalculateTbdyRd(decimal depth)
        {
            // Linear reduction of 1.5 % per metre, floored at 0. For example 10 m gives 0.85, and
            // the value reaches 0 below about 66.7 m.
            return Math.Max(0m, 1m - 0.015m * Math.Max(0m, depth));
        }

        internal static decimal CalculateLiquefactionRd(decimal depth, string liquefactionMethod)
        {
            // The one-argument overload below is used whenever the method text is not recognised.
            if (!UsesTbdyRd(liquefactionMethod))
                return CalculateLiquefactionRd(depth);
            return CalculateTbdyRd(depth);
        }

        internal static decimal CalculateLiquefactionRd(decimal depth)
        {
            depth = Math.Max(0m, depth);
            decimal rd;
            // Piecewise linear rd with nearly matching values at the breaks. 9.15 m gives about
            // 0.930, 23 m about 0.560, and 30 m 0.504 before the constant 0.50. Example: 10 m
            // gives 1.174 − 0.267 = 0.907.
            if (depth <= 9.15m)
                rd = 1.0m - 0.00765m * depth;
            else if (depth <= 23.0m)
                rd = 1.174m - 0.0267m * depth;
            else if (depth <= 30.0m)
                rd = 0.744m - 0.008m * depth;
            else
                rd = 0.50m;

            return Math.Max(0m, rd);
        }

        internal static decimal CalculateMagnitudeScalingFactor(decimal mw)
        {
            // Mw is floored at 0.01 to avoid division by zero or a negative base. At Mw = 7.5 the
            // factor is about 1.0, and smaller magnitudes give larger factors.
            double safeMw = Math.Max(0.01, (double)mw);
            return (decimal)(Math.Pow(10.0, 2.24) / Math.Pow(safeMw, 2.56));
        }

        internal static decimal CalculateVs1(decimal vs, decimal effectiveStressKpa)
        {
            // Shear wave velocity normalised to 100 kPa effective stress by (100/σ')^0.25.
            // Example: σ' = 50 kPa multiplies Vs by 2^0.25 ≈ 1.189. Non-positive inputs return 0.
            if (vs <= 0m || effectiveStressKpa <= 0m) return 0m;
            double stress = (double)effectiveStressKpa;
            double factor = Math.Pow(100.0 / stress, 0.25);
            return vs * (decimal)factor;
        }

        internal static decimal CalculateVs1Critical(decimal fineContentPercent)
        {
            // The limiting velocity is 215 at up to 5 % fines and 200 at 35 % or more,
            // interpolated linearly between. Example: 20 % gives 215 − 7.5 = 207.5.
            decimal p = Math.Clamp(fineContentPercent, 0m, 100m);
            if (p <= 5m) return 215m;
            if (p >= 35m) return 200m;
            // Linear between 5% and 35%: 215 - 0.5 * (p - 5)
            return 215m - 0.5m * (p - 5m);
        }

        internal static decimal CalculateVsCrr75(decimal vs1, decimal vs1Critical)
        {
            // Returns 0 once Vs1 reaches the limiting velocity, because the 1/(vc − v1) term would
            // otherwise blow up or change sign.
            if (vs1 <= 0m || vs1Critical <= 0m || vs1 >= vs1Critical) return 0m;
            double v1 = (double)vs1;
            double vc = (double)vs1Critical;
            // Example: Vs1 = 150 and vc = 215 give 0.022·2.25 + 2.8·(1/65 − 1/215) ≈ 0.0495 +
            // 0.0301 ≈ 0.080.
            double crr = 0.022 * Math.Pow(v1 / 100.0, 2.0) + 2.8 * (1.0 / (vc - v1) - 1.0 / vc);
            return Math.Max(0m, (decimal)crr);
        }

        internal static decimal CalculateLiquefactionCsr(decimal totalStress, decimal effectiveStress, decimal sds, decimal depth, string? liquefactionMethod = null)
        {
            // Non-positive stresses or Sds return 0, which the safety-factor method also treats as
            // "not computed".
            if (totalStress <= 0m || effectiveStress <= 0m || sds <= 0m) return 0m;
            // The method text selects which depth reduction is used. Null falls back to the
            // piecewise rd.
            decimal rd = CalculateLiquefactionRd(depth, liquefactionMethod);
            // CSR = 0.65 * 0.4 * Sds * (total_stress / effective_stress) * rd
            return 0.65m * (0.4m * sds) * (totalStress / effectiveStress) * rd;
        }

        internal static decimal CalculateVsLiquefactionSafetyFactor(decimal crr75, decimal mw, decimal csr, decimal kSigma = 1m)
        {
            // A zero CRR or CSR yields 0, not infinity. A non-positive kSigma is replaced by 1.
            if (crr75 <= 0m || csr <= 0m) return 0m;
            decimal cm = CalculateMagnitudeScalingFactor(mw);
            decimal k = kSigma > 0m ? kSigma : 1m;
            // Safety factor = CRR7.5 × magnitude factor × kSigma / CSR. Example: 0.080 · 1.0 · 1 /
            // 0.10 = 0.80.
            return (crr75 * cm * k) / csr;
        }

        internal static EffectiveDepthCalculation FindEffectiveDepth(
            decimal q0,
            decimal b,
            decimal l,
            decimal area,
            string foundationType,
            decimal foundationDepth,
            Func<decimal, decimal> effectiveStressAtDepth,
            decimal maximumDepth = 300m,
            decimal scanStep = 0.10m,
            string stressMethod = "Boussinesq")
        {
            // Invalid load or dimensions, or a scan limit not below the foundation depth, returns
            // a not-found result at the foundation depth with zeros.
            if (q0 <= 0m || b <= 0m || l <= 0m || maximumDepth <= foundationDepth)
                return new EffectiveDepthCalculation(false, Math.Max(0m, foundationDepth), 0m, 0m, 0m);

            // Criterion = stress increase from the foundation minus the magnitude of the effective
            // stress at that depth. It is positive while the added stress still exceeds the
            // in-situ stress, and the sought depth is where it first turns non-positive.
            decimal Criterion(decimal atDepth, out decimal rise, out decimal ratio)
            {
                string t = (foundationType ?? "Yalıtılmış (Canton)").Trim();
                decimal gross = BrireVio.BoussinesqIntensification.GetGrossIntensificationFactor(stressMethod ?? "Boussinesq");
                decimal sigmaZ = Math.Abs(effectiveStressAtDepth(atDepth));
                decimal ic;
                // For a foundation type containing the text used here, the factor does not depend
                // on depth, so the stress increase is constant and the ratio is fixed at 1.
                if (t.IndexOf("Sonsuz", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    ic = gross;
                    rise = ic * q0;
                    ratio = 1m;
                }
                else
                {
                    // Otherwise the factor depends on plan size, area and depth. A non-positive
                    // area falls back to the depth-independent factor.
                    ic = area > 0m
                        ? BrireVio.BoussinesqIntensification.GetGrossIntensificationFactor(b, l, area, atDepth, stressMethod ?? "Boussinesq")
                        : gross;
                    rise = ic * q0;
                    // The ratio divides by the larger of q0 and σz, so it never exceeds rise/q0.
                    decimal denominator = Math.Max(q0, sigmaZ);
                    ratio = denominator > 0m ? rise / denominator : 1m;
                }
                return rise - sigmaZ;
            }

            decimal current = foundationDepth;
            decimal criterion = Criterion(current, out decimal currentRise, out decimal currentRatio);

            // If the criterion is already satisfied at the foundation base, that depth is returned
            // without scanning.
            if (currentRatio > 0m && criterion <= 0m)
                return new EffectiveDepthCalculation(true, current, currentRise, currentRatio, criterion);

            // The step is floored at 0.01 so a zero or negative step cannot stall the loop. A
            // small tolerance lets the last step land on maximumDepth despite rounding.
            decimal safeStep = Math.Max(0.01m, scanStep);

            decimal depth = foundationDepth + safeStep;
            while (depth <= maximumDepth + 0.000001m)
            {
                decimal value = Criterion(depth, out _, out decimal valueRatio);
                // The first step where the criterion goes from positive to non-positive brackets a
                // root. Bisection keeps the positive end as lo and the non-positive end as hi.
                if (valueRatio > 0m && value <= 0m && criterion > 0m)
                {
                    // bisection between previous and current depth
                    decimal lo = current;
                    decimal hi = depth;
                    decimal mid = (lo + hi) / 2m;
                    decimal midRise = 0m;
                    decimal midRatio = 0m;
                    decimal midCriterion = 0m;
                    for (int iter = 0; iter < 50; iter++)
                    {
                        mid = (lo + hi) / 2m;
                        midCriterion = Criterion(mid, out midRise, out midRatio);
                        // Bisection stops when the criterion is within 1e-6 of zero, when the
                        // interval is narrower than 1e-6, or after 50 halvings.
                        if (Math.Abs(midCriterion) <= 0.000001m || hi - lo <= 0.000001m) break;

                        if (midCriterion > 0m) lo = mid; else hi = mid;
                    }

                    return new EffectiveDepthCalculation(true, mid, midRise, midRatio, midCriterion);
                }

                // The previous depth and its criterion are kept so the next step can detect the
                // sign change.
                current = depth;
                criterion = value;
                depth += safeStep;
            }

            // No crossing up to the limit returns not-found at maximumDepth, together with the
            // values there.
            decimal fallbackCriterion = Criterion(maximumDepth, out decimal fallbackRise, out decimal fallbackRatio);
            return new EffectiveDepthCalculation(false, maximumDepth, fallbackRise, fallbackRatio, fallbackCriterion);
        }
    }
}
