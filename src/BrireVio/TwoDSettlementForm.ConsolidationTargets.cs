/*
 * Works out raft contact pressures and settlements that link soil settlement and consolidation to
 * plate or rigid-raft solutions. Flexibility and settlement builders split the depth h below df
 * into dzTarget slices. At each slice mid-depth they add up stress influence from every cell,
 * using rectangles or element polygons. They then turn that stress into elastic or consolidation
 * settlement. Solvers iterate between these soil vectors or matrices and the AnalysisMath raft
 * solvers until the pressures settle. While matrices are built, _aktifHucreSondaji holds the
 * borehole for the current observer cell, which EksikEYedekMpa reads. It is reset to null in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio;

public partial class TwoDSettlementForm : Form
{
    /// <summary>
    /// Locates the point inside the bilinear quad by finding its natural coordinates (xi, eta) with
    /// Newton iteration. It then splits force over the four nodes using the shape functions there
    /// and adds the shares into nodalLoads at the connectivity indices. Example: a point at the
    /// quad centre solves to xi = eta = 0, so each node receives force/4. Loads are added with +=,
    /// so several calls sum onto shared nodes. nodalLoads must be long enough for every
    /// connectivity index.
    /// </summary>
    private static void DistributePointLoadToMitc4Element(
        decimal force,
        FoundationPlanPoint point,
        IReadOnlyList<int> connectivity,
        IReadOnlyList<FoundationPlanPoint> quad,
        decimal[] nodalLoads)
    {
        if (connectivity.Count != 4 || quad.Count != 4)
            throw new InvalidOperationException("MITC4 yük aktarımı için dört düğümlü eleman gerekir.");

        // Newton starts from the element centre, at most 20 iterations.
        double xi = 0d;
        double eta = 0d;
        double targetX = (double)point.X;
        double targetY = (double)point.Y;
        double[] xs = quad.Select(p => (double)p.X).ToArray();
        double[] ys = quad.Select(p => (double)p.Y).ToArray();
        bool solved = false;
        for (int iteration = 0; iteration < 20; iteration++)
        {
            // Shape function order puts node 0 at (-1,-1), 1 at (1,-1), 2 at (1,1) and 3 at
            // (-1,1), so quad corners must be listed in that order around the element.
            double[] shape =
            [
                0.25 * (1d - xi) * (1d - eta),
                0.25 * (1d + xi) * (1d - eta),
                0.25 * (1d + xi) * (1d + eta),
                0.25 * (1d - xi) * (1d + eta)
            ];
            double[] dShapeDXi =
            [
                -0.25 * (1d - eta),
                0.25 * (1d - eta),
                0.25 * (1d + eta),
                -0.25 * (1d + eta)
            ];
            double[] dShapeDEta =
            [
                -0.25 * (1d - xi),
                -0.25 * (1d + xi),
                0.25 * (1d + xi),
                0.25 * (1d - xi)
            ];
            // Accumulates the mapped position and the four Jacobian entries at the current (xi,
            // eta).
            double mappedX = 0d, mappedY = 0d;
            double dxDXi = 0d, dxDEta = 0d, dyDXi = 0d, dyDEta = 0d;
            for (int node = 0; node < 4; node++)
            {
                mappedX += shape[node] * xs[node];
                mappedY += shape[node] * ys[node];
                dxDXi += dShapeDXi[node] * xs[node];
                dxDEta += dShapeDEta[node] * xs[node];
                dyDXi += dShapeDXi[node] * ys[node];
                dyDEta += dShapeDEta[node] * ys[node];
            }
            double residualX = targetX - mappedX;
            double residualY = targetY - mappedY;
            // Converged when the mapped point lies within 1e-10 of the target.
            if (Math.Sqrt(residualX * residualX + residualY * residualY) < 1e-10)
            {
                solved = true;
                break;
            }
            // A near-zero Jacobian determinant means a degenerate or folded quad. The loop exits
            // with solved still false, which leads to the exception below.
            double determinant = dxDXi * dyDEta - dxDEta * dyDXi;
            if (Math.Abs(determinant) < 1e-14) break;
            // Cramer's rule for the 2x2 system J · step = residual.
            double stepXi = (residualX * dyDEta - residualY * dxDEta) / determinant;
            double stepEta = (residualY * dxDXi - residualX * dyDXi) / determinant;
            xi += stepXi;
            eta += stepEta;
            if (Math.Max(Math.Abs(stepXi), Math.Abs(stepEta)) < 1e-11)
            {
                solved = true;
                break;
            }
        }

        // The 1e-6 margin lets points lying on an element edge pass despite rounding. Clamping
        // then pulls them back onto [-1, 1].
        if (!solved || xi < -1.000001 || xi > 1.000001 || eta < -1.000001 || eta > 1.000001)
            throw new InvalidOperationException("Kolon/perde yük alanı MITC4 elemanına aktarılırken Q4 doğal koordinatları çözülemedi.");

        xi = Math.Clamp(xi, -1d, 1d);
        eta = Math.Clamp(eta, -1d, 1d);
        double[] weights =
        [
            0.25 * (1d - xi) * (1d - eta),
            0.25 * (1d + xi) * (1d - eta),
            0.25 * (1d + xi) * (1d + eta),
            0.25 * (1d - xi) * (1d + eta)
        ];
        // Bilinear shape functions sum to 1 for any (xi, eta). Dividing by the sum removes
        // floating-point drift, so the shares add up to force.
        double weightSum = weights.Sum();
        if (weightSum <= 0d)
            throw new InvalidOperationException("MITC4 yük shape function toplamı geçersiz.");
        for (int node = 0; node < 4; node++)
            nodalLoads[connectivity[node]] += force * (decimal)(weights[node] / weightSum);
    }

    /// <summary>
    /// Fixed-point coupling between consolidation settlement and the Mindlin plate solve. Each pass
    /// builds free consolidation settlements from the current pressures and relaxes them toward
    /// that target. It then solves the plate with those settlements and relaxes the pressures
    /// toward the plate result. If no pass meets the tolerances within 18 passes,
    /// _consolidationOneWayFallbackUsed is set. One solve then runs with settlements from the
    /// initial pressures, and the outcome is marked as not converged and fallback.
    /// </summary>
    private TwoDSettlementForm.ConsolidationSolveOutcome SolveMindlinConsolidationTarget(
        IReadOnlyList<AnalysisMath.RigidRaftCell> cells,
        IReadOnlyList<int[]> elementNodes,
        IReadOnlyList<AnalysisMath.PlateNode> plateNodes,
        IReadOnlyList<FoundationPlanPoint[]> elementPolygons,
        bool unstructuredGeometry,
        decimal cellB,
        decimal cellL,
        decimal[,] elasticFlexibility,
        IReadOnlyList<decimal> applied,
        StructuralNodalLoads nodalAppliedLoads,
        decimal ecTm2,
        decimal concreteNu,
        decimal thickness,
        decimal shearCorrection,
        decimal df,
        decimal h,
        decimal dzTarget,
        RigidCompatibilityTarget target,
        decimal timeYears,
        AnalysisMath.MindlinRaftInteractionResult initial)
    {
        // Tensile (negative) initial pressures are clipped to zero before they drive
        // consolidation.
        var pressures = initial.Pressures.Select(q => Math.Max(0m, q)).ToArray();
        // Starts at zero, so the first blended settlement is 0.55 of the first target vector.
        var lastElasticSettlements = new decimal[cells.Count];
        decimal oneWayMean = decimal.MaxValue;
        decimal twoWayMean = decimal.MaxValue;
        decimal meanMaxPressureChange = decimal.MaxValue;
        const int maxOneWayIterations = 18;
        for (int outer = 0; outer < maxOneWayIterations; outer++)
        {
            var target0 = BuildConsolidationFreeSettlementVector(
                cells, pressures, cellB, cellL, df, h, dzTarget, target, timeYears,
                unstructuredGeometry ? elementPolygons : null);
            // Largest free settlement, floored at 1e-6 so an all-zero vector does not divide by
            // zero.
            var scale = Math.Max(0.000001m, target0.DefaultIfEmpty(0m).Max(Math.Abs));
            decimal oneWayChange = 0m;
            for (int i = 0; i < lastElasticSettlements.Length; i++)
                oneWayChange = Math.Max(oneWayChange, Math.Abs(target0[i] - lastElasticSettlements[i]));
            // Despite its name, this is the largest change between the new free settlement target
            // and the last blended settlement, relative to scale.
            meanMaxPressureChange = oneWayChange / scale;

            // The first two passes use 0.55. After that, 0.25 is used if the change has not fallen
            // below 98% of the previous pass, otherwise 0.40. Example: previous 0.010, now 0.0099
            // > 0.0098, so 0.25.
            var relaxation = outer < 2 ? 0.55m
                : meanMaxPressureChange > oneWayMean * 0.98m ? 0.25m : 0.40m;
            var blended = new decimal[lastElasticSettlements.Length];
            for (int i = 0; i < blended.Length; i++)
                blended[i] = Math.Max(0m, lastElasticSettlements[i] +
                    relaxation * (target0[i] - lastElasticSettlements[i]));
            // The blended settlements go to the plate solver as the soil's imposed free
            // settlements. Missing nodal loads pass null for all three components.
            var blend = AnalysisMath.CalculateMindlinRaftInteractionUnstructured(
                cells, elementNodes, plateNodes, elasticFlexibility, applied, ecTm2, concreteNu, thickness,
                shearCorrection, blended,
                nodalAppliedLoads?.Vertical, nodalAppliedLoads?.MomentX, nodalAppliedLoads?.MomentY);

            // Floored at 1 so very small pressures are judged by absolute rather than relative
            // change.
            var pressureScale = Math.Max(1m, Math.Max(
                pressures.Select(Math.Abs).DefaultIfEmpty(0).Max(),
                blend.Pressures.Select(Math.Abs).DefaultIfEmpty(0).Max()));
            decimal change = 0m;
            for (int i = 0; i < pressures.Length; i++)
                change = Math.Max(change, Math.Abs(blend.Pressures[i] - pressures[i]));
            twoWayMean = change / pressureScale;
            lastElasticSettlements = blended;

            // Larger pressure swings get heavier damping. Example: twoWayMean 0.05 is above 0.02
            // but not above 0.10, so pressures move 40% toward the plate result.
            var pressureRelaxation = twoWayMean > 0.10m ? 0.25m
                : twoWayMean > 0.02m ? 0.40m : 0.65m;
            for (int i = 0; i < pressures.Length; i++)
                pressures[i] = Math.Max(0m, pressures[i] +
                    pressureRelaxation * (blend.Pressures[i] - pressures[i]));

            // Needs at least three passes, a settlement change of at most 0.1% and a pressure
            // change of at most 0.5%.
            if (outer >= 2 && meanMaxPressureChange <= 0.0010m && twoWayMean <= 0.0050m)
            {
                // The final solve uses the unblended free vector from the relaxed pressures, so
                // the returned plate result matches those pressures.
                var freeVector = BuildConsolidationFreeSettlementVector(
                    cells, pressures, cellB, cellL, df, h, dzTarget, target, timeYears,
                    unstructuredGeometry ? elementPolygons : null);
                var converged = AnalysisMath.CalculateMindlinRaftInteractionUnstructured(
                    cells, elementNodes, plateNodes, elasticFlexibility, applied, ecTm2, concreteNu, thickness,
                    shearCorrection, freeVector,
                    nodalAppliedLoads?.Vertical, nodalAppliedLoads?.MomentX, nodalAppliedLoads?.MomentY);
                return new(converged, true, false, outer + 1, meanMaxPressureChange, twoWayMean);
            }
            // Stored after the convergence test so the next pass can compare against it when
            // choosing relaxation.
            oneWayMean = meanMaxPressureChange;
        }

        _consolidationOneWayFallbackUsed = true;
        // Fallback is one-way coupling: settlements come from the initial plate pressures, not the
        // iterated ones.
        var fallbackVector = BuildConsolidationFreeSettlementVector(
            cells, initial.Pressures, cellB, cellL, df, h, dzTarget, target, timeYears,
            unstructuredGeometry ? elementPolygons : null);
        var fallback = AnalysisMath.CalculateMindlinRaftInteractionUnstructured(
            cells, elementNodes, plateNodes, elasticFlexibility, applied, ecTm2, concreteNu, thickness,
            shearCorrection, fallbackVector,
            nodalAppliedLoads?.Vertical, nodalAppliedLoads?.MomentX, nodalAppliedLoads?.MomentY);
        return new(fallback, false, true, maxOneWayIterations, oneWayMean, twoWayMean);
    }

    /// <summary>
    /// For each observer cell, sums consolidation settlement over dzTarget slices down to h below
    /// df. At each slice mid-depth the stress increment adds every source cell's net pressure times
    /// its influence factor. The factor comes from a cellB × cellL rectangle centred on the source,
    /// or from the source element polygon when polygons are given. Only layers that
    /// SupportsConsolidation contribute.
    /// </summary>
    private decimal[] BuildConsolidationFreeSettlementVector(
        IReadOnlyList<AnalysisMath.RigidRaftCell> cells, IReadOnlyList<decimal> pressures,
        decimal cellB, decimal cellL, decimal df, decimal h, decimal dzTarget,
        RigidCompatibilityTarget target, decimal timeYears,
        IReadOnlyList<FoundationPlanPoint[]> elementPolygons = null)
    {
        int cellCount = cells.Count;
        var result = new decimal[cellCount];
        // Overburden at foundation level is taken off contact pressure so only net pressure drives
        // consolidation.
        decimal effectiveOverburden = EffectiveVerticalStress(df);
        var elementPlateNodes = elementPolygons is null
            ? null
            : elementPolygons.Select(q => q.Select(p => new AnalysisMath.PlateNode(p.X, p.Y)).ToArray()).ToArray();
        for (int observer = 0; observer < cellCount; observer++)
        {
            decimal settlement = 0m;
            decimal z0 = 0m;
            // The small tolerance stops a near-zero sliver slice caused by decimal rounding.
            // Example: h = 5 and dzTarget = 2 give slices 2, 2 and 1 with mid-depths 1, 3 and 4.5.
            while (z0 < h - 0.000001m)
            {
                decimal dz = Math.Min(dzTarget, h - z0);
                decimal z = z0 + dz / 2m;
                decimal absoluteDepth = df + z;
                var layer = LayerAtDepth(absoluteDepth);
                // Stops at the first depth with no layer, so anything deeper is ignored.
                if (layer is null) break;
                if (SoilLayerRules.SupportsConsolidation(layer.SoilCode))
                {
                    decimal deltaPressure = 0m;
                    for (int source = 0; source < cellCount; source++)
                    {
                        decimal sourceNetPressure = AnalysisMath.CalculatePositiveNetContactPressure(pressures[source], effectiveOverburden);
                        if (sourceNetPressure <= 0m) continue;
                        decimal influence;
                        // Uses the rectangle when no polygons are given or the source index is
                        // past the polygon list.
                        if (elementPlateNodes is null || source >= elementPlateNodes.Length)
                        {
                            influence = Math.Max(0m, AnalysisMath.CalculateRectangularUniformLoadInfluence(
                                cells[source].X - cellB / 2m - cells[observer].X,
                                cells[source].X + cellB / 2m - cells[observer].X,
                                cells[source].Y - cellL / 2m - cells[observer].Y,
                                cells[source].Y + cellL / 2m - cells[observer].Y,
                                z));
                        }
                        else
                        {
                            influence = Math.Max(0m, AnalysisMath.CalculateUniformQuadLoadInfluence(
                                cells[observer].X, cells[observer].Y, z, elementPlateNodes[source]));
                        }
                        deltaPressure += sourceNetPressure * influence;
                    }
                    // Slices with no positive stress increment add nothing.
                    if (deltaPressure > 0m)
                        settlement += ConsolidationPieceForRigidTarget(layer, dz, absoluteDepth, deltaPressure,
                            df, h, target, timeYears);
                }
                z0 += dz;
            }
            result[observer] = Math.Max(0m, settlement);
        }
        return result;
    }

    /// <summary>
    /// Clears target and adds one patch per cell with its clipped pressure and net pressure. In
    /// unstructured mode the patch keeps its polygon, and its size is the polygon's bounding box,
    /// floored at 1e-6 so a degenerate polygon never has zero width.
    /// </summary>
    private void FillReactionPatches(
        List<LoadPatch> target, IReadOnlyList<AnalysisMath.RigidRaftCell> cells,
        IReadOnlyList<decimal> pressures, IReadOnlyList<FoundationPlanPoint[]> elementPolygons,
        bool unstructuredGeometry, decimal cellB, decimal cellL, decimal df)
    {
        target.Clear();
        decimal effectiveOverburden = EffectiveVerticalStress(df);
        for (int i = 0; i < cells.Count; i++)
        {
            decimal q = Math.Max(0m, pressures[i]);
            AnalysisMath.PlateNode[] polygon = null;
            decimal patchB = cellB;
            decimal patchL = cellL;
            if (unstructuredGeometry && i < elementPolygons.Count)
            {
                var polygonPoints = elementPolygons[i];
                polygon = polygonPoints
                    .Select(p => new AnalysisMath.PlateNode(p.X, p.Y))
                    .ToArray();
                var bounds = FoundationGeometryTools.Bounds(polygonPoints);
                patchB = Math.Max(0.000001m, bounds.MaxX - bounds.MinX);
                patchL = Math.Max(0.000001m, bounds.MaxY - bounds.MinY);
            }
            target.Add(new LoadPatch(cells[i].X, cells[i].Y, patchB, patchL,
                q, AnalysisMath.CalculatePositiveNetContactPressure(q, effectiveOverburden), polygon));
        }
    }

    /// <summary>
    /// Splits a b × l footing centred on the origin into an nx × ny grid with cells near size
    /// target. It builds a full elastic flexibility matrix and solves rigid-raft compatibility for
    /// the service loads. Patches are appended to _loadPatches without clearing it. Example: b = 10
    /// and target = 1.5 give ceil(6.67) = 7 columns of width 1.4286. b = 60 and target = 1 clamp to
    /// 15.
    /// </summary>
    private void BuildRigidCompatibilityPatches(
        decimal b, decimal l, decimal df, decimal h, decimal dzTarget,
        decimal target, decimal serviceN, decimal serviceMx, decimal serviceMy,
        RigidCompatibilityTarget rigidTarget,
        decimal timeYears)
    {
        int nx = Math.Clamp((int)Math.Ceiling(b / target), 3, 15);
        int ny = Math.Clamp((int)Math.Ceiling(l / target), 3, 15);
        decimal dx = b / nx;
        decimal dy = l / ny;
        decimal area = dx * dy;
        var cells = new List<AnalysisMath.RigidRaftCell>(nx * ny);
        // Cells are stored row by row, so cell (i, j) has index j·nx + i.
        for (int j = 0; j < ny; j++)
        {
            decimal y = -l / 2m + (j + 0.5m) * dy;
            for (int i = 0; i < nx; i++)
            {
                decimal x = -b / 2m + (i + 0.5m) * dx;
                cells.Add(new AnalysisMath.RigidRaftCell(x, y, area));
            }
        }
        int n = cells.Count;
        var flexibility = new decimal[n, n];
        var profilePlan = HucreProfilleri.Ata(_project, cells.Select(c => (c.X, c.Y)).ToList(), _borehole);
        _hucreProfilOzeti = profilePlan.Ozet;
        _hucreProfilSondajSayisi = profilePlan.KullanilanSondajSayisi;
        try
        {
            for (int i = 0; i < n; i++)
            {
                // Each observer row uses the borehole profile assigned to its cell. With no entry
                // it is null, and EksikEYedekMpa falls back to _borehole.
                _aktifHucreSondaji = i < profilePlan.Sondajlar.Length ? profilePlan.Sondajlar[i] : null;
                for (int j = 0; j < n; j++)
                    flexibility[i, j] = ElasticUnitPatchSettlement(
                        cells[i].X, cells[i].Y, cells[j].X, cells[j].Y,
                        dx, dy, df, h, dzTarget);
            }
        }
        finally { _aktifHucreSondaji = null; }
        // Throws only when every diagonal entry is non-positive, meaning no cell settles under its
        // own load.
        if (Enumerable.Range(0, n).All(i => flexibility[i, i] <= 0m))
            throw new InvalidOperationException("Rijit radye uyumluluğu için temel altında pozitif E ve geçerli ν bulunan tabaka yok.");
        var solution = AnalysisMath.CalculateRigidRaftCompatibility(cells, flexibility, serviceN, serviceMx, serviceMy);
        // Immediate targets keep the elastic solution. Other targets redo the solve up to 10 times
        // with a secant matrix built from the latest pressures.
        if (rigidTarget != RigidCompatibilityTarget.Immediate)
        {
            for (int i = 0; i < 10; i++)
            {
                var secant = BuildRigidTargetSecantFlexibility(
                    cells, solution.Pressures, dx, dy, df, h, dzTarget,
                    rigidTarget, timeYears);
                var next = AnalysisMath.CalculateRigidRaftCompatibility(
                    cells, secant, serviceN, serviceMx, serviceMy);
                decimal drift = 0m;
                for (int j = 0; j < n; j++)
                {
                    // Drift is measured relative to each pressure, floored at 1, and stops below
                    // 0.05%.
                    decimal scale = Math.Max(1m, Math.Abs(solution.Pressures[j]));
                    drift = Math.Max(drift, Math.Abs(next.Pressures[j] - solution.Pressures[j]) / scale);
                }
                solution = next;
                if (drift < 0.0005m) break;
            }
        }
        _rigidSolution = solution;
        decimal effectiveOverburden = EffectiveVerticalStress(df);
        for (int i = 0; i < n; i++)
        {
            decimal q = Math.Max(0m, solution.Pressures[i]);
            _loadPatches.Add(new LoadPatch(cells[i].X, cells[i].Y, dx, dy, q,
                AnalysisMath.CalculatePositiveNetContactPressure(q, effectiveOverburden)));
        }
    }

    /// <summary>
    /// Builds result[observer, source], the settlement at observer per unit pressure on source. The
    /// elastic part comes from half-space Green functions when SoilFlexibilityModel is
    /// ElasticHalfSpaceGreen, otherwise from layered influence / modulus · dz sums. For
    /// non-immediate targets each consolidating slice adds a secant term that depends on the
    /// current pressures. Callers must therefore rebuild the matrix whenever pressures change.
    /// </summary>
    private decimal[,] BuildRigidTargetSecantFlexibility(
        IReadOnlyList<AnalysisMath.RigidRaftCell> cells, IReadOnlyList<decimal> pressures,
        decimal cellB, decimal cellL, decimal df, decimal h, decimal dzTarget,
        RigidCompatibilityTarget target, decimal timeYears,
        IReadOnlyList<FoundationPlanPoint[]> elementPolygons = null)
    {
        int n = cells.Count;
        var result = new decimal[n, n];
        decimal effectiveOverburden = EffectiveVerticalStress(df);
        bool elasticHalfSpace = string.Equals(
            _project.Settings.SoilFlexibilityModel,
            "ElasticHalfSpaceGreen",
            StringComparison.OrdinalIgnoreCase);
        var elementPlateNodes = elementPolygons is null
            ? null
            : elementPolygons.Select(q => q.Select(p => new AnalysisMath.PlateNode(p.X, p.Y)).ToArray()).ToArray();
        var profilePlan = HucreProfilleri.Ata(_project, cells.Select(c => (c.X, c.Y)).ToList(), _borehole);
        try
        {
        if (elasticHalfSpace)
        {
            for (int observer = 0; observer < n; observer++)
            {
                _aktifHucreSondaji = observer < profilePlan.Sondajlar.Length ? profilePlan.Sondajlar[observer] : null;
                for (int source = 0; source < n; source++)
                {
                    result[observer, source] = elementPlateNodes is null || source >= elementPlateNodes.Length
                        ? ElasticHalfSpaceUnitPatchSettlement(cells[observer].X, cells[observer].Y, cells[source].X, cells[source].Y, cellB, cellL, df)
                        : ElasticHalfSpaceUnitElementSettlement(cells[observer].X, cells[observer].Y, elementPlateNodes[source], df);
                }
            }
        }
        // The slice loop runs in both modes. In half-space mode it only adds consolidation,
        // because the layered elastic sum is skipped.
        for (int observer = 0; observer < n; observer++)
        {
            _aktifHucreSondaji = observer < profilePlan.Sondajlar.Length ? profilePlan.Sondajlar[observer] : null;
            // The last slice is shortened to h - z0, so the total depth is h.
            for (decimal z0 = 0; z0 < h - 0.000001m; z0 += dzTarget)
            {
                decimal dz = Math.Min(dzTarget, h - z0);
                decimal z = z0 + dz / 2m;
                decimal absoluteDepth = df + z;
                var layer = LayerAtDepth(absoluteDepth);
                if (layer is null) break;
                decimal[] load = new decimal[n];
                for (int source = 0; source < n; source++)
                    load[source] = elementPlateNodes is null || source >= elementPlateNodes.Length
                        ? Math.Max(0m, AnalysisMath.CalculateRectangularUniformLoadInfluence(
                            cells[source].X - cellB / 2m - cells[observer].X,
                            cells[source].X + cellB / 2m - cells[observer].X,
                            cells[source].Y - cellL / 2m - cells[observer].Y,
                            cells[source].Y + cellL / 2m - cells[observer].Y,
                            z))
                        : Math.Max(0m, AnalysisMath.CalculateUniformQuadLoadInfluence(cells[observer].X, cells[observer].Y, z, elementPlateNodes[source]));

                if (!elasticHalfSpace)
                {
                    decimal modulus = ElasticVerticalModulusTm2(layer);
                    if (modulus > 0m)
                        for (int source = 0; source < n; source++)
                            result[observer, source] += load[source] / modulus * dz;
                }
                // Consolidation is nonlinear, so the piece is computed once from the total stress
                // increment of all sources. It is then shared by each source's part of that stress
                // and divided by the source's own pressure. Example: net loads 30 and 10 with
                // piece 0.004 give 0.003 and 0.001, each divided by that source's pressure.
                if (target != RigidCompatibilityTarget.Immediate && SoilLayerRules.SupportsConsolidation(layer.SoilCode))
                {
                    decimal totalDeltaC = 0m;
                    var netLoad = new decimal[n];
                    for (int source = 0; source < n; source++)
                    {
                        decimal q = AnalysisMath.CalculatePositiveNetContactPressure(pressures[source], effectiveOverburden);
                        netLoad[source] = q * load[source];
                        totalDeltaC += netLoad[source];
                    }
                    if (totalDeltaC > 0m)
                    {
                        decimal piece = ConsolidationPieceForRigidTarget(
                            layer, dz, df + z0 + dz / 2m, totalDeltaC, df, h,
                            target, timeYears);
                        if (piece > 0m)
                            for (int source = 0; source < n; source++)
                                if (netLoad[source] > 0m && pressures[source] > 0.0000001m)
                                    result[observer, source] += piece * (netLoad[source] / totalDeltaC) / pressures[source];
                    }
                }
            }
        }
        }
        finally { _aktifHucreSondaji = null; }
        return result;
    }

    /// <summary>
    /// Gives one slice's consolidation settlement under stress increase deltaC. It uses the
    /// compression-index method when CompressionIndex &gt; 0 and VoidRatio ≥ 0, otherwise dz · mv ·
    /// deltaC · 0.1. The Ultimate target returns that value. Other targets scale it by the average
    /// degree of consolidation at timeYears. They return 0 when cv or the drainage path is not
    /// positive.
    /// </summary>
    private decimal ConsolidationPieceForRigidTarget(
        SoilLayer layer, decimal dz, decimal absoluteDepth, decimal deltaC,
        decimal df, decimal h, RigidCompatibilityTarget target, decimal timeYears)
    {
        decimal ultimate = 0m;
        decimal p0 = EffectiveVerticalStress(absoluteDepth);
        if (layer.CompressionIndex > 0m && layer.VoidRatio >= 0m)
        {
            // A missing or zero preconsolidation pressure is passed as 0. A positive value is
            // divided by 9.807 before use with p0.
            decimal pc = layer.PreconsolidationPressure > 0m
                ? layer.PreconsolidationPressure / 9.807m : 0m;
            ultimate = AnalysisMath.CalculateCompressionIndexSettlement(
                dz, p0, p0 + deltaC, pc, layer.CompressionIndex,
                layer.RecompressionIndex, layer.VoidRatio).Item1;
        }
        else if (layer.VolumetricCompressibility > 0m)
        {
            ultimate = dz * layer.VolumetricCompressibility * deltaC * 0.1m;
        }
        if (ultimate <= 0m || target == RigidCompatibilityTarget.Ultimate) return ultimate;

        decimal cv = Math.Max(0m, layer.ConsolidationCoefficientCvM2Year);
        decimal thickness = ConsolidationLayerThicknessForAnalysis(layer, df, h);
        // Any drainage text other than "Tek drenaj" (case-insensitive) counts as "Çift drenaj".
        // That halves the drainage path.
        var drainage = string.Equals(layer.ConsolidationDrainageCondition, "Tek drenaj", StringComparison.OrdinalIgnoreCase)
            ? "Tek drenaj"
            : "Çift drenaj";
        decimal drainageCondition = drainage == "Çift drenaj" ? thickness / 2m : thickness;
        if (cv <= 0m || drainageCondition <= 0m) return 0m;
        return ultimate * AnalysisMath.CalculateAverageDegreeOfConsolidation(cv, timeYears, drainageCondition);
    }

    /// <summary>
    /// Fallback modulus for layers without their own E. It is computed once per borehole as a
    /// weighted average from FoundationDepth over nudAnalysisH, at least 0.10. Each result is
    /// cached in _eksikEYedekMpa, and 0 is stored when the average cannot be computed. Layers
    /// listed in EksikE are recorded in _eksikETabakalari only on that first computation.
    /// </summary>
    private decimal EksikEYedekMpa()
    {
        var boring = _aktifHucreSondaji ?? _borehole;
        if (_eksikEYedekMpa.TryGetValue(boring, out decimal fallbackMpa))
            return fallbackMpa;
        var average = SikisabilirKalinlik.AgirlikliOrtalama(
            boring.Layers, FoundationDepth(), Math.Max(0.10m, nudAnalysisH.Value));
        fallbackMpa = average.Hesaplandi ? average.E : 0m;
        _eksikEYedekMpa[boring] = fallbackMpa;
        foreach (string missingLayer in average.EksikE)
            _eksikETabakalari.Add(boring.Name + ": " + missingLayer);
        return fallbackMpa;
    }

    private decimal EtkinEMpa(SoilLayer layer) =>
        layer.ElasticModulus > 0m ? layer.ElasticModulus : EksikEYedekMpa();

    /// <summary>
    /// Returns 0 when no usable modulus exists, and callers then skip the slice. In DirectEs mode
    /// Es is used directly. Otherwise the constrained modulus is built from Es and the layer's
    /// PoissonRatio.
    /// </summary>
    private decimal ElasticVerticalModulusTm2(SoilLayer layer)
    {
        decimal esTm2 = Math.Max(0m, EtkinEMpa(layer)) * MpaToTm2;
        if (esTm2 <= 0m) return 0m;
        bool directEs = string.Equals(
            _project.Settings.ElasticSettlementModulusMode, "DirectEs", StringComparison.OrdinalIgnoreCase);
        return directEs ? esTm2 : AnalysisMath.CalculateConstrainedModulus(esTm2, layer.PoissonRatio);
    }

    /// <summary>
    /// Treats the soil as a uniform half-space with the properties of the layer just below
    /// foundation level, at df + 0.001. It returns 0 when there is no layer or no positive modulus.
    /// </summary>
    private decimal ElasticHalfSpaceUnitPatchSettlement(
        decimal observationX, decimal observationY, decimal patchX, decimal patchY,
        decimal patchB, decimal patchL, decimal df)
    {
        var layer = LayerAtDepth(df + 0.001m);
        if (layer is null) return 0m;
        decimal esTm2 = Math.Max(0m, EtkinEMpa(layer)) * MpaToTm2;
        if (esTm2 <= 0m) return 0m;
        return AnalysisMath.CalculateElasticHalfSpaceRectangularPatchCompliance(
            observationX, observationY, patchX, patchY, patchB, patchL, esTm2, layer.PoissonRatio);
    }

    /// <summary>
    /// Settlement at the observation point per unit pressure on a rectangular patch. In
    /// ElasticHalfSpaceGreen mode it defers to the half-space formula. Otherwise it sums clipped
    /// influence / modulus · dz over slices to depth h, skipping zero-modulus slices and stopping
    /// where no layer exists.
    /// </summary>
    private decimal ElasticUnitPatchSettlement(
        decimal observationX, decimal observationY, decimal patchX, decimal patchY,
        decimal patchB, decimal patchL, decimal df, decimal h, decimal dzTarget)
    {
        if (string.Equals(_project.Settings.SoilFlexibilityModel, "ElasticHalfSpaceGreen", StringComparison.OrdinalIgnoreCase))
            return ElasticHalfSpaceUnitPatchSettlement(observationX, observationY, patchX, patchY, patchB, patchL, df);

        decimal settlement = 0m;
        decimal z0 = 0m;
        while (z0 < h - 0.000001m)
        {
            decimal dz = Math.Min(dzTarget, h - z0);
            decimal z = z0 + dz / 2m;
            var layer = LayerAtDepth(df + z);
            if (layer is null) break;
            decimal modulus = ElasticVerticalModulusTm2(layer);
            if (modulus > 0m)
            {
                decimal influence = AnalysisMath.CalculateRectangularUniformLoadInfluence(
                    patchX - patchB / 2m - observationX,
                    patchX + patchB / 2m - observationX,
                    patchY - patchL / 2m - observationY,
                    patchY + patchL / 2m - observationY,
                    z);
                settlement += Math.Max(0m, influence) / modulus * dz;
            }
            z0 += dz;
        }
        return settlement;
    }
}
