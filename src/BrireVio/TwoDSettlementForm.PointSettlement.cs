/*
 * Computes settlement, applied pressure and vertical stress at plan points for the two-dimensional
 * settlement form, and keeps the consolidation-coefficient grid in step with the borehole layers.
 * Most calculations split the soil below the base into depth slices and look up the soil layer at
 * each slice midpoint through LayerAtDepth. Finite raft results are read back at any point by
 * InterpolateFiniteRaftField, from either a structured grid or an unstructured mesh. The Cv grid
 * runs in a fixed order: LoadCvGrid builds rows tagged with their layers, ApplyCvGridToLayers
 * writes edits back, and UpdateCvGridResults fills the result columns after a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio;

public partial class TwoDSettlementForm : Form
{
    /// <summary>
    /// Unit compliance of one quadrilateral element on an elastic half-space, using the layer found
    /// just below the foundation base. The result is zero when no layer is found, the effective
    /// modulus is not positive, or the element does not have exactly four nodes.
    /// </summary>
    private decimal ElasticHalfSpaceUnitElementSettlement(
        decimal observationX,
        decimal observationY,
        System.Collections.Generic.IReadOnlyList<AnalysisMath.PlateNode> quad,
        decimal df)
    {
        // The 0.001 offset picks the layer just below the base rather than one ending exactly at
        // depth df.
        var layer = LayerAtDepth(df + 0.001m);
        if (layer is null) return 0m;
        decimal eMpa = Math.Max(0m, EtkinEMpa(layer));
        decimal eProfile = eMpa * MpaToTm2;
        if (eProfile <= 0m || quad.Count != 4) return 0m;

        return AnalysisMath.CalculateElasticHalfSpaceQuadCompliance(
            observationX,
            observationY,
            quad,
            eProfile,
            layer.PoissonRatio);
    }

    /// <summary>
    /// Settlement at an observation point caused by unit pressure on one element. Structured grids
    /// go to the rectangular patch routine. Unstructured meshes either use the half-space solution
    /// or integrate influence divided by modulus over the depth h.
    /// </summary>
    private decimal ElasticUnitElementSettlement(
        decimal observationX,
        decimal observationY,
        AnalysisMath.RigidRaftCell cell,
        IReadOnlyList<BrireVio.Models.FoundationPlanPoint> polygon,
        bool unstructuredGeometry,
        decimal cellB,
        decimal cellL,
        decimal df,
        decimal h,
        decimal dzTarget)
    {
        if (!unstructuredGeometry)
            return ElasticUnitPatchSettlement(observationX, observationY, cell.X, cell.Y, cellB, cellL, df, h, dzTarget);

        var quad = polygon
            .Select(p => new AnalysisMath.PlateNode(p.X, p.Y))
            .ToArray();
        // The soil model name is matched without regard to case; any other value falls through to
        // the layered depth integration below.
        if (string.Equals(_project.Settings.SoilFlexibilityModel, "ElasticHalfSpaceGreen", StringComparison.OrdinalIgnoreCase))
            return ElasticHalfSpaceUnitElementSettlement(observationX, observationY, quad, df);
        decimal metric = 0m;
        // Slices have thickness dzTarget, except the last one, which is cut to fit. For h = 5 and
        // dzTarget = 2 the slices are 2, 2 and 1 with midpoints 1, 3 and 4.5. The small tolerance
        // stops a near-zero sliver slice from rounding error.
        for (decimal z = 0m; z < h - 0.000001m; )
        {
            decimal dz = Math.Min(dzTarget, h - z);
            decimal zm = z + (dz / 2m);
            var layer = LayerAtDepth(df + zm);
            // The integration stops at the first depth with no layer, so deeper slices add
            // nothing.
            if (layer is null) break;
            decimal modulus = ElasticVerticalModulusTm2(layer);
            if (modulus > 0m)
            {
                decimal influence = AnalysisMath.CalculateUniformQuadLoadInfluence(
                    observationX, observationY, zm, quad);
                // A negative influence is treated as zero, so a slice can never reduce the total.
                metric += Math.Max(0m, influence) / modulus * dz;
            }
            z += dz;
        }
        return metric;
    }

    /// <summary>
    /// Raft self-weight pressure is unit weight times thickness, each clamped so that it cannot be
    /// negative.
    /// </summary>
    private decimal StructuralRaftSelfWeightPressure()
        => Math.Max(0m, _project.Settings.ConcreteUnitWeight) * Math.Max(0m, _project.Building.FoundationThickness);

    /// <summary>
    /// Pressure at a point is the raft self-weight plus N divided by footprint area for each
    /// positive reaction whose footprint contains the point. Overlapping footprints therefore add
    /// together.
    /// </summary>
    private decimal StructuralAppliedPressureAt(decimal x, decimal y)
    {
        decimal pressure = StructuralRaftSelfWeightPressure();
        foreach (var load in _structuralReactionLoads)
        {
            if (load.NormalForce <= 0m || load.Footprint.Count < 3) continue;
            if (!FoundationGeometryTools.PointInPolygon(x, y, load.Footprint)) continue;
            // The area floor of 1e-8 keeps a degenerate footprint from dividing by zero. Abs makes
            // the result independent of vertex winding.
            decimal loadedArea = Math.Max(0.00000001m, Math.Abs(FoundationGeometryTools.PolygonArea(load.Footprint)));
            pressure += load.NormalForce / loadedArea;
        }
        return pressure;
    }

    /// <summary>
    /// Peak pressure is the self-weight plus the largest single footprint pressure; overlapping
    /// footprints are not summed here. With no valid loads, DefaultIfEmpty gives zero instead of
    /// letting Max throw.
    /// </summary>
    private decimal StructuralMaximumAppliedPressure()
    {
        decimal maximum = StructuralRaftSelfWeightPressure();
        decimal maximumLoad = _structuralReactionLoads
            .Where(load => load.NormalForce > 0m && load.Footprint.Count >= 3)
            .Select(load =>
            {
                decimal loadedArea = Math.Max(0.00000001m, Math.Abs(FoundationGeometryTools.PolygonArea(load.Footprint)));
                return load.NormalForce / loadedArea;
            })
            .DefaultIfEmpty(0m)
            .Max();
        return maximum + maximumLoad;
    }

    /// <summary>
    /// In structural-reaction mode with loads present, pressure comes straight from the footprints;
    /// otherwise it is interpolated from the stored per-cell applied pressures.
    /// </summary>
    private decimal FiniteAppliedPressureAt(decimal x, decimal y)
    {
        if (_activeLoadMode == LoadDistributionMode.StructuralReactions && _structuralReactionLoads.Count > 0)
            return StructuralAppliedPressureAt(x, y);

        if (_finiteAppliedPressures.Length == 0 || _finiteCells.Count == 0) return 0m;
        return InterpolateFiniteRaftField(_finiteAppliedPressures, x, y);
    }

    private decimal FiniteRaftPressureAt(decimal x, decimal y)
    {
        if (!_finiteRaftSolution.HasValue || _finiteCells.Count == 0) return 0m;
        return InterpolateFiniteRaftField(_finiteRaftSolution.Value.Pressures, x, y);
    }

    /// <summary>
    /// Solver settlements are in metres; multiplying by 100 gives centimetres.
    /// </summary>
    private decimal FiniteRaftSettlementCm(decimal x, decimal y)
    {
        if (!_finiteRaftSolution.HasValue || _finiteCells.Count == 0) return 0m;
        return InterpolateFiniteRaftField(_finiteRaftSolution.Value.SettlementsM, x, y) * 100m;
    }

    /// <summary>
    /// With no ultimate solution stored, the base solution's settlement is returned instead.
    /// </summary>
    private decimal FiniteRaftUltimateSettlementCm(decimal x, decimal y)
    {
        if (!_finiteRaftUltimateSolution.HasValue) return FiniteRaftSettlementCm(x, y);
        return InterpolateFiniteRaftField(_finiteRaftUltimateSolution.Value.SettlementsM, x, y) * 100m;
    }

    /// <summary>
    /// With no time-dependent solution stored, the base solution's settlement is returned instead.
    /// </summary>
    private decimal FiniteRaftTimeSettlementCm(decimal x, decimal y)
    {
        if (!_finiteRaftTimeSolution.HasValue) return FiniteRaftSettlementCm(x, y);
        return InterpolateFiniteRaftField(_finiteRaftTimeSolution.Value.SettlementsM, x, y) * 100m;
    }

    /// <summary>
    /// Reads a per-cell field at any point. On an unstructured mesh the value of the element that
    /// contains the point is used. Failing that, it uses inverse-distance weighting over up to six
    /// nearest elements. On a structured grid it interpolates bilinearly between cell centres. A
    /// value list of the wrong length gives zero.
    /// </summary>
    private decimal InterpolateFiniteRaftField(IReadOnlyList<decimal> values, decimal x, decimal y)
    {
        if (_finiteUnstructuredGeometry)
        {
            if (_finiteCells.Count == 0 || values.Count != _finiteCells.Count) return 0m;

            for (int index = 0; index < _finiteElementPolygons.Count && index < values.Count; index++)
            {
                var polygon = _finiteElementPolygons[index];
                if (FoundationGeometryTools.PointInPolygon(x, y, polygon))
                    return values[index];
            }

            // Polygons are ranked by squared distance to the point; at most six are kept.
            var nearest = Enumerable.Range(0, _finiteCells.Count)
                .Select(index => (index, distance: FoundationGeometryTools.PolygonDistanceSquared(
                    x,
                    y,
                    _finiteElementPolygons[index])))
                .OrderBy(value => value.distance)
                .Take(Math.Min(6, _finiteCells.Count))
                .ToList();
            if (nearest.Count == 0) return 0m;
            // A point that lies on an element, within 1e-12 in squared distance, takes that
            // element's value directly.
            if (nearest[0].distance < 0.000000000001m) return values[nearest[0].index];

            decimal inverseSum = 0m, weightedValue = 0m;
            foreach (var sample in nearest)
            {
                // Weights are 1/d² on squared distance. For two samples at squared distances 1 and
                // 4 with values 10 and 20, the weights are 1 and 0.25, giving (10 + 5) / 1.25 =
                // 12.
                decimal inverseDistance = 1m / Math.Max(0.000000000001m, sample.distance);
                inverseSum += inverseDistance;
                weightedValue += inverseDistance * values[sample.index];
            }
            return inverseSum > 0m ? weightedValue / inverseSum : values[nearest[0].index];
        }

        if (_finiteCellsX < 1 || _finiteCellsY < 1 || values.Count != _finiteCellsX * _finiteCellsY) return 0m;

        // x0 and y0 are the centres of the first cell, with the foundation centred on the origin.
        // For B = 10 split into 5 cells, cellB = 2 and x0 = -4.
        decimal x0 = -_finiteFoundationB / 2m + (_finiteCellB / 2m);
        decimal y0 = -_finiteFoundationL / 2m + (_finiteCellL / 2m);
        // The fractional cell coordinate is clamped, so points outside the grid take edge values.
        // For x = -3 in the example above, fx = 0.5, ix0 = 0, ix1 = 1 and tx = 0.5.
        decimal fx = _finiteCellsX <= 1 ? 0m : Math.Clamp((x - x0) / _finiteCellB, 0m, _finiteCellsX - 1m);
        decimal fy = _finiteCellsY <= 1 ? 0m : Math.Clamp((y - y0) / _finiteCellL, 0m, _finiteCellsY - 1m);
        int ix0 = Math.Clamp((int)Math.Floor(fx), 0, _finiteCellsX - 1);
        int iy0 = Math.Clamp((int)Math.Floor(fy), 0, _finiteCellsY - 1);
        // On the last row or column ix1 equals ix0, so the interpolation collapses to that edge
        // value.
        int ix1 = Math.Min(_finiteCellsX - 1, ix0 + 1);
        int iy1 = Math.Min(_finiteCellsY - 1, iy0 + 1);
        decimal tx = fx - ix0;
        decimal ty = fy - iy0;
        decimal Value(int ix, int iy) => values[FlexibleSettlementResult.CellIndex(ix, iy, _finiteCellsX)];
        decimal top = Value(ix0, iy0) * (1m - tx) + Value(ix1, iy0) * tx;
        decimal bottom = Value(ix0, iy1) * (1m - tx) + Value(ix1, iy1) * tx;
        return top * (1m - ty) + bottom * ty;
    }

    /// <summary>
    /// Returns the finite raft solver pressure only when both a solution and load patches exist.
    /// Otherwise it returns the supplied average pressure.
    /// </summary>
    private decimal ResolvedBasePressureAt(
        decimal x,
        decimal y,
        decimal b,
        decimal l,
        decimal averageQ,
        decimal serviceN,
        decimal serviceMx,
        decimal serviceMy,
        bool variableLoad)
    {
        if (_finiteRaftSolution.HasValue && _loadPatches.Count > 0)
            return FiniteRaftPressureAt(x, y);
        return averageQ;
    }

    /// <summary>
    /// Gross and net vertical stress increase at depth z. A non-variable load is treated as one
    /// uniform rectangle b by l. A variable load adds up the patches, using the explicit list when
    /// one is given and the form's own patches otherwise.
    /// </summary>
    private (decimal GrossIncrease, decimal NetIncrease) StressIncreaseAt(
        decimal x,
        decimal y,
        decimal z,
        decimal b,
        decimal l,
        decimal uniformGross,
        decimal uniformNet,
        bool variableLoad,
        IReadOnlyList<LoadPatch>? patches = null)
    {
        if (!variableLoad)
        {
            return (
                AnalysisMath.CalculateRectangularUniformLoadStressIncrease(uniformGross, b, l, x, y, z),
                AnalysisMath.CalculateRectangularUniformLoadStressIncrease(uniformNet, b, l, x, y, z));
        }

        decimal gross = 0m, net = 0m;
        foreach (var patch in patches ?? _loadPatches)
        {
            // Patches with a four-node Quad use the general quadrilateral influence. All others
            // are taken as rectangles centred on X and Y, with corner offsets measured from the
            // point.
            decimal ratio = patch.Quad is { Length: 4 }
                ? AnalysisMath.CalculateUniformQuadLoadInfluence(x, y, z, patch.Quad)
                : AnalysisMath.CalculateRectangularUniformLoadInfluence(
                    patch.X - patch.Width / 2m - x, patch.X + patch.Width / 2m - x,
                    patch.Y - patch.Length / 2m - y, patch.Y + patch.Length / 2m - y, z);
            gross += patch.GrossPressure * ratio;
            net += patch.NetPressure * ratio;
        }
        // Each sum is clipped at zero after accumulation, so negative patch pressures can cancel
        // positive ones but never produce a net tension.
        return (Math.Max(0m, gross), Math.Max(0m, net));
    }

    /// <summary>
    /// Integrates settlement under one point over depth h in slices. Immediate settlement is gross
    /// stress over modulus times slice thickness. Consolidation is found per slice from the net
    /// stress. Time settlement scales each slice's consolidation by its degree of consolidation U.
    /// Totals are returned in metres, and per-slice details in centimetres when collectLayers is
    /// set.
    /// </summary>
    private PointSettlementCalculation CalculateAtPoint(
        decimal x,
        decimal y,
        decimal b,
        decimal l,
        decimal df,
        decimal h,
        decimal q0,
        decimal qnet,
        decimal dzTarget,
        bool variableLoad,
        decimal timeYears,
        bool timeDataAvailable,
        bool collectLayers,
        IReadOnlyList<LoadPatch>? patches = null)
    {
        decimal immediate = 0m;
        decimal consolidation = 0m;
        decimal timeConsolidation = 0m;
        var contributions = new List<LayerContribution>();

        for (decimal z = 0m; z < h - 0.000001m; )
        {
            decimal dz = Math.Min(dzTarget, h - z);
            decimal zm = z + dz / 2m;
            decimal absoluteDepth = df + zm;
            var layer = LayerAtDepth(absoluteDepth);
            // The integration stops at the first depth with no layer, as in the unit-element
            // routine.
            if (layer is null) break;

            var (gross, net) = StressIncreaseAt(x, y, zm, b, l, q0, qnet, variableLoad, patches);
            decimal modulus = ElasticVerticalModulusTm2(layer);
            decimal immediateM = modulus > 0m ? gross / modulus * dz : 0m;
            immediate += immediateM;

            decimal consM = 0m;
            string consolidationMethod = "—";
            // Consolidation is computed only for soil codes that support it and only under
            // positive net stress. The Cc–Cr–e0 method takes precedence over mv, and a layer with
            // neither gets a "missing parameters" label and zero settlement.
            if (BrireVio.Models.SoilLayerRules.SupportsConsolidation(layer.SoilCode))
            {
                decimal qNet = net;
                if (qNet > 0m)
                {
                    decimal effBefore = EffectiveVerticalStress(absoluteDepth);
                    if (layer.CompressionIndex > 0m && layer.VoidRatio >= 0m)
                    {
                        // Preconsolidation pressure is divided by 9.807 before use. A non-positive
                        // input is passed on as zero.
                        decimal pc = layer.PreconsolidationPressure > 0m ? layer.PreconsolidationPressure / 9.807m : 0m;
                        var result = AnalysisMath.CalculateCompressionIndexSettlement(
                            dz, effBefore, effBefore + qNet, pc,
                            layer.CompressionIndex, layer.RecompressionIndex, layer.VoidRatio);
                        consM = result.SettlementM;
                        consolidationMethod = "Cc–Cr–e₀ / " + result.Path;
                    }
                    else if (layer.VolumetricCompressibility > 0m)
                    {
                        // The mv route multiplies slice thickness, mv and net stress by a 0.1
                        // factor.
                        consM = dz * layer.VolumetricCompressibility * qNet * 0.1m;
                        consolidationMethod = "mv";
                    }
                    else
                    {
                        consolidationMethod = "Parametre eksik";
                    }
                }
            }
            consolidation += consM;

            decimal cv = Math.Max(0m, layer.ConsolidationCoefficientCvM2Year);
            string drainage = string.Equals(layer.ConsolidationDrainageCondition, "Tek drenaj", StringComparison.OrdinalIgnoreCase)
                ? "Tek drenaj"
                : "Çift drenaj";
            decimal u = 0m;
            decimal timeConsIncrease = 0m;
            // Time settlement needs consolidation in this slice, time data to be available, a
            // positive Cv and a positive drainage path. Otherwise U stays at zero for the slice.
            if (consM > 0m && timeDataAvailable)
            {
                decimal consolidationThickness = ConsolidationLayerThicknessForAnalysis(layer, df, h);
                // Double drainage halves the drainage path, so a 4 m clipped layer gives a 2 m
                // path.
                decimal drainagePath = drainage == "Çift drenaj" ? consolidationThickness / 2m : consolidationThickness;
                if (cv > 0m && drainagePath > 0m)
                {
                    u = AnalysisMath.CalculateAverageDegreeOfConsolidation(cv, timeYears, drainagePath);
                    timeConsIncrease = consM * u;
                    timeConsolidation += timeConsIncrease;
                }
            }

            if (collectLayers)
            {
                // The cumulative fields are the running totals down to the bottom of this slice.
                // The three soil displacement fields are filled in after the loop.
                contributions.Add(new LayerContribution(
                    absoluteDepth - dz / 2m, absoluteDepth + dz / 2m,
                    layer.SoilCode, layer.ElasticModulus, layer.PoissonRatio,
                    gross, net,
                    immediateM * 100m, consolidationMethod, consM * 100m,
                    cv, drainage, u, timeConsIncrease * 100m,
                    immediate * 100m, consolidation * 100m, (immediate + consolidation) * 100m,
                    0m, 0m, 0m));
            }
            z += dz;
        }

        if (!timeDataAvailable) timeConsolidation = 0m;
        if (collectLayers && contributions.Count > 0)
        {
            decimal totalImmediateCm = immediate * 100m;
            decimal totalConsolidationCm = consolidation * 100m;
            for (int i = 0; i < contributions.Count; i++)
            {
                var contribution = contributions[i];
                // Subtracting half of the slice's own share gives the running total down to the
                // slice midpoint. Total minus that is the settlement produced below the midpoint,
                // which is the displacement of the soil there. For example, with totals of 3 cm, a
                // slice with cumulative 2 cm and share 1 cm gives 3 − 1.5 = 1.5 cm.
                decimal immediateBefore = contribution.CumulativeImmediateCm - contribution.ImmediateCm / 2m;
                decimal consolidationBefore = contribution.CumulativeConsolidationCm - contribution.ConsolidationCm / 2m;
                decimal soilImmediate = Math.Max(0m, totalImmediateCm - immediateBefore);
                decimal soilConsolidation = Math.Max(0m, totalConsolidationCm - consolidationBefore);
                contributions[i] = contribution with
                {
                    SoilDisplacementImmediateCm = soilImmediate,
                    SoilDisplacementConsolidationCm = soilConsolidation,
                    SoilDisplacementTotalCm = soilImmediate + soilConsolidation
                };
            }
        }

        return new PointSettlementCalculation(
            immediate,
            consolidation,
            timeConsolidation,
            timeDataAvailable,
            contributions);
    }

    /// <summary>
    /// Gives the part of a layer that lies between the base at df and the bottom of the analysis at
    /// df + h. The deepest defined layer is treated as reaching at least df + h, so a profile that
    /// ends too early still gets its full thickness.
    /// </summary>
    private decimal ConsolidationLayerThicknessForAnalysis(BrireVio.Models.SoilLayer layer, decimal df, decimal h)
    {
        decimal foundationBottom = df + h;
        decimal top = Math.Max(df, layer.TopElevation);
        var orderedLayers = _borehole.Layers.OrderBy(item => item.TopElevation).ToList();
        bool isTerminalDefinedLayer = orderedLayers.Count > 0 && ReferenceEquals(layer, orderedLayers[^1]);
        decimal layerBottom = isTerminalDefinedLayer
            ? Math.Max(layer.BottomElevation, foundationBottom)
            : layer.BottomElevation;
        decimal bottom = Math.Min(foundationBottom, layerBottom);
        return Math.Max(0m, bottom - top);
    }

    /// <summary>
    /// True only when at least one consolidating layer with usable compression parameters overlaps
    /// the analysis zone and every such layer has a positive Cv.
    /// </summary>
    private bool HasCompleteCvData(decimal df, decimal h)
    {
        decimal bottom = df + h;
        var layers = _borehole.Layers
            .Where(layer => BrireVio.Models.SoilLayerRules.SupportsConsolidation(layer.SoilCode))
            .Where(layer => layer.BottomElevation > df && layer.TopElevation < bottom)
            .Where(layer => (layer.CompressionIndex > 0m && layer.VoidRatio >= 0m) || layer.VolumetricCompressibility > 0m)
            .ToList();
        return layers.Count > 0 && layers.All(layer => layer.ConsolidationCoefficientCvM2Year > 0m);
    }

    /// <summary>
    /// Lists consolidating layers from shallowest to deepest. Columns 2 (Cv) and 3 (drainage) are
    /// editable; columns 4 to 7 are results. Each row's Tag holds its layer, which is how the apply
    /// and update methods find it again.
    /// </summary>
    private void LoadCvGrid()
    {
        dgvCv.Rows.Clear();
        foreach (var layer in _borehole.Layers.OrderBy(item => item.TopElevation)
            .Where(item => BrireVio.Models.SoilLayerRules.SupportsConsolidation(item.SoilCode)))
        {
            string drainage = string.Equals(layer.ConsolidationDrainageCondition, "Tek drenaj", StringComparison.OrdinalIgnoreCase)
                ? "Tek drenaj"
                : "Çift drenaj";
            int i = dgvCv.Rows.Add(
                $"{layer.TopElevation:0.00}–{layer.BottomElevation:0.00}",
                layer.SoilCode,
                layer.ConsolidationCoefficientCvM2Year > 0m ? layer.ConsolidationCoefficientCvM2Year.ToString("0.######") : string.Empty,
                drainage,
                "—", "—", "—", "—");
            dgvCv.Rows[i].Tag = layer;
            dgvCv.Rows[i].Cells[0].ReadOnly = true;
            dgvCv.Rows[i].Cells[1].ReadOnly = true;
            dgvCv.Rows[i].Cells[4].ReadOnly = true;
            dgvCv.Rows[i].Cells[5].ReadOnly = true;
            dgvCv.Rows[i].Cells[6].ReadOnly = true;
            dgvCv.Rows[i].Cells[7].ReadOnly = true;
        }
    }

    private void ApplyCvGridToLayers()
    {
        // EndEdit commits a cell still being edited, so its value is read below.
        dgvCv.EndEdit();
        foreach (DataGridViewRow row in dgvCv.Rows)
        {
            if (row.Tag is not BrireVio.Models.SoilLayer layer) continue;
            // Text that cannot be parsed sets Cv to zero, and negative values are clamped to zero.
            layer.ConsolidationCoefficientCvM2Year = TryParseDecimal(row.Cells[2].Value?.ToString(), out decimal cv)
                ? Math.Max(0m, cv)
                : 0m;
            string drainage = row.Cells[3].Value?.ToString() ?? "Çift drenaj";
            // Any value starting with "Tek" counts as single drainage, and everything else,
            // including an empty cell, counts as double drainage.
            layer.ConsolidationDrainageCondition = drainage.StartsWith("Tek", StringComparison.OrdinalIgnoreCase)
                ? "Tek drenaj"
                : "Çift drenaj";
        }
    }

    /// <summary>
    /// Fills the result columns for each tagged row. The drainage path and U come from the layer's
    /// own Cv and clipped thickness. The consolidation amounts are summed from the stored
    /// centre-point slice contributions that fall in that layer.
    /// </summary>
    private void UpdateCvGridResults(decimal df, decimal h, decimal timeYears)
    {
        foreach (DataGridViewRow row in dgvCv.Rows)
        {
            if (row.Tag is not BrireVio.Models.SoilLayer layer) continue;
            decimal consolidationThickness = ConsolidationLayerThicknessForAnalysis(layer, df, h);
            string drainage = string.Equals(layer.ConsolidationDrainageCondition, "Tek drenaj", StringComparison.OrdinalIgnoreCase)
                ? "Tek drenaj"
                : "Çift drenaj";
            decimal drainagePath = drainage == "Çift drenaj" ? consolidationThickness / 2m : consolidationThickness;
            decimal cv = Math.Max(0m, layer.ConsolidationCoefficientCvM2Year);
            decimal u = cv > 0m && drainagePath > 0m
                ? AnalysisMath.CalculateAverageDegreeOfConsolidation(cv, timeYears, drainagePath)
                : 0m;
            decimal consolidationCm = _centerContributions
                .Where(c => ContributionBelongsToLayer(c, layer))
                .Sum(c => c.ConsolidationCm);
            decimal timeConsolidationCm = _centerTimeContributions.Count > 0
                ? _centerTimeContributions
                    .Where(c => ContributionBelongsToLayer(c, layer))
                    .Sum(c => c.TimeConsolidationCm)
                : 0m;

            row.Cells[4].Value = drainagePath > 0m ? drainagePath.ToString("0.###") : "—";
            // U is shown as a percentage only when the layer has both Cv and some consolidation at
            // the centre point.
            row.Cells[5].Value = cv > 0m && consolidationCm > 0m ? (u * 100m).ToString("0.0") : "—";
            row.Cells[6].Value = consolidationCm > 0m ? consolidationCm.ToString("0.####") : "—";
            row.Cells[7].Value = cv > 0m && consolidationCm > 0m && _timeAvailable
                ? timeConsolidationCm.ToString("0.####")
                : "—";
        }

        lblCvInfo.Text = _timeAvailable
            ? $"Terzaghi 1B zaman gelişimi aktif. t = {timeYears:0.###} yıl. U(t) her konsolidasyon tabakasının kendi Cv ve drenaj yoluyla hesaplanır."
            : "Zamanlı 2B harita için konsolidasyon katkısı bulunan tüm tabakalarda Cv > 0 olmalıdır. Birim: m²/yıl.";
    }

    /// <summary>
    /// A slice belongs to a layer when its midpoint lies in [top, bottom). The deepest layer also
    /// takes midpoints below its bottom, which matches the extension in
    /// ConsolidationLayerThicknessForAnalysis.
    /// </summary>
    private bool ContributionBelongsToLayer(LayerContribution contribution, BrireVio.Models.SoilLayer layer)
    {
        decimal midpoint = (contribution.Top + contribution.Bottom) / 2m;
        var orderedLayers = _borehole.Layers.OrderBy(item => item.TopElevation).ToList();
        bool isTerminalDefinedLayer = orderedLayers.Count > 0 && ReferenceEquals(layer, orderedLayers[^1]);
        return midpoint >= layer.TopElevation && (midpoint < layer.BottomElevation || (isTerminalDefinedLayer && midpoint >= layer.BottomElevation));
    }

    /// <summary>
    /// First tries the current culture with thousands separators turned off, so a comma cannot be
    /// read as grouping. It then retries with commas turned into dots in the invariant culture. For
    /// example, "0,25" under an English culture fails the first attempt and parses as 0.25 on the
    /// second.
    /// </summary>
    private static bool TryParseDecimal(string? text, out decimal value)
    {
        value = 0m;
        if (string.IsNullOrWhiteSpace(text)) return false;
        if (decimal.TryParse(text, System.Globalization.NumberStyles.Number & ~System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.CurrentCulture, out value)) return true;
        return decimal.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Looks up the layer in the active cell's borehole when one is set, and in the form's borehole
    /// otherwise.
    /// </summary>
    private BrireVio.Models.SoilLayer? LayerAtDepth(decimal depth)
        => HucreProfilleri.TabakaDerinlikte(_aktifHucreSondaji ?? _borehole, depth);

    /// <summary>
    /// Effective vertical stress at a depth: the unit weight of each layer times its thickness,
    /// summed down to that depth, minus pore pressure below the groundwater level gwZ. Above gwZ
    /// the natural weight is used and below it the saturated weight. When hasGw is set, natural
    /// weight is used throughout and the pore pressure is zero.
    /// </summary>
    private decimal EffectiveVerticalStress(decimal depth)
    {
        if (depth <= 0m) return 0m;
        var (hasGw, gwZ) = GroundWater();
        decimal total = 0m;
        var ordered = _borehole.Layers.OrderBy(item => item.TopElevation).ToList();
        foreach (var layer in ordered)
        {
            decimal top = Math.Max(0m, layer.TopElevation);
            decimal bottom = Math.Min(depth, layer.BottomElevation);
            if (bottom <= top) continue;
            if (hasGw || gwZ >= bottom)
                total += (bottom - top) * layer.NaturalUnitWeight;
            else if (gwZ <= top)
                total += (bottom - top) * layer.SaturatedUnitWeight;
            else
            {
                total += (gwZ - top) * layer.NaturalUnitWeight;
                total += (bottom - gwZ) * layer.SaturatedUnitWeight;
            }
            if (bottom >= depth) break;
        }

        // Below the deepest defined layer, that layer's unit weights carry on down to the
        // requested depth.
        if (ordered.Count > 0 && depth > ordered[^1].BottomElevation)
        {
            var layer = ordered[^1];
            decimal layerTop = layer.BottomElevation;
            if (hasGw || gwZ >= depth)
                total += (depth - layerTop) * layer.NaturalUnitWeight;
            else if (gwZ <= layerTop)
                total += (depth - layerTop) * layer.SaturatedUnitWeight;
            else
            {
                total += (gwZ - layerTop) * layer.NaturalUnitWeight;
                total += (depth - gwZ) * layer.SaturatedUnitWeight;
            }
        }

        // The water unit weight is given a floor of 0.90.
        decimal pore = hasGw ? 0m : Math.Max(0m, depth - gwZ) * Math.Max(0.90m, _project.Settings.WaterUnitWeight);
        return Math.Max(0m, total - pore);
    }
}
