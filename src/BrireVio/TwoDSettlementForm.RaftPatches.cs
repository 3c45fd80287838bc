/*
 * Builds the finite-element raft model behind the two-dimensional settlement analysis and solves
 * it for immediate, ultimate and optionally time-dependent soil pressures. ChooseSolverGridCounts
 * picks a structured grid size. BuildMindlinRaftPatches either meshes an irregular masked plan
 * with boundary-conforming quads or lays that grid over the plan's bounds, then fills a
 * cell-to-cell flexibility matrix and turns the active load mode into cell pressures. For
 * structural reactions, BuildStructuralReactionNodalLoads converts column and wall footprints into
 * nodal forces and moments. The solved pressures are stored in the form's finite-raft fields and
 * reaction patches, which the call first clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio;

using static AnalysisMath;

public partial class TwoDSettlementForm : Form
{
    /// <summary>
    /// Returns element counts across b and l for the structured grid. The first guess is one cell
    /// per target length. Only when that exceeds maxCells does it search smaller grids, scoring
    /// area fit, cell shape and mesh size. If no candidate passes every filter, the result stays at
    /// the 3×3 fallback.
    /// </summary>
    private static (int CellsX, int CellsY) ChooseSolverGridCounts(
        IReadOnlyList<FoundationPlanPoint> polygon, decimal b, decimal l, decimal target, int maxCells)
    {
        // Each count is ceil(size / target), with small floors on both values so nothing divides
        // by zero, and is clamped to 3..80. For example, b = 12 and target = 0.5 give 24 cells.
        int byAspectB = Math.Clamp((int)Math.Ceiling((double)(Math.Max(0.1m, b) / Math.Max(0.05m, target))), 3, 80);
        int byAspectL = Math.Clamp((int)Math.Ceiling((double)(Math.Max(0.1m, l) / Math.Max(0.05m, target))), 3, 80);
        // With b = 12, l = 8 and target = 0.5 the guess is 24 × 16 = 384 cells, so a budget of 160
        // or 120 forces the search below.
        if (byAspectB * byAspectL <= maxCells) return (byAspectB, byAspectL);

        // The area floor keeps the relative area error finite for a degenerate polygon.
        decimal area = Math.Max(0.000001m, Math.Abs(FoundationGeometryTools.PolygonArea(polygon)));
        var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(polygon);
        int bestB = 3;
        int bestL = 3;
        double bestScore = double.MaxValue;
        // The search only goes down from the first guess, so it never picks more cells in either
        // direction than that guess.
        for (int cellsX = 3; cellsX <= byAspectB; cellsX++)
        for (int cellsY = 3; cellsY <= byAspectL; cellsY++)
        {
            // Candidates over the cell budget are skipped before any point-in-polygon work is
            // done.
            if (cellsX * cellsY > maxCells) continue;
            decimal cellB = b / cellsX;
            decimal cellL = l / cellsY;
            // The ratio is always at least 1, so cells more than 2.5 times longer than wide are
            // rejected whichever side is longer.
            double ratio = (double)(cellB > cellL ? cellB / cellL : cellL / cellB);
            if (ratio > 2.5) continue;

            // Counts the cells whose centre lies inside the plan. Cells are placed from the
            // polygon's lower-left bound using b and l divided by the counts.
            int active = 0;
            for (int j = 0; j < cellsY; j++)
            {
                decimal cellY = minY + (j + 0.5m) * cellL;
                for (int i = 0; i < cellsX; i++)
                {
                    decimal cellX = minX + (i + 0.5m) * cellB;
                    if (FoundationGeometryTools.PointInPolygon(cellX, cellY, polygon)) active++;
                }
            }
            // Meshes with fewer than 3 interior cells are rejected, matching the solver's minimum
            // element count.
            if (active < 3) continue;

            // This is the relative gap between the area of the active cells and the true plan
            // area. Eight 1 m² cells against a 10 m² plan give 0.2, which weighs 4.0 after the ×20
            // factor.
            double areaError = (double)(Math.Abs((decimal)active * cellB * cellL - area) / area);
            // The squared log is zero for square cells and grows equally for tall or wide cells. A
            // ratio of 1.5 costs about 0.164.
            double aspect = Math.Log(ratio) * Math.Log(ratio);
            // Rewards using more of the budget. 144 of 160 cells costs (1 − 0.9) × 0.35 = 0.035,
            // while the minimum 3×3 grid costs nearly the full 0.35.
            double smallerMeshPenalty = (1.0 - ((double)(cellsX * cellsY) / maxCells)) * 0.35;
            double score = areaError * 20.0 + aspect + smallerMeshPenalty;
            // A strict less-than keeps the first-found grid on ties, and the loop order puts
            // smaller cellsX first.
            if (score < bestScore) { bestScore = score; bestB = cellsX; bestL = cellsY; }
        }

        return (bestB, bestL);
    }

    /// <summary>
    /// Solves the raft for the current load mode. It returns total vertical load, the two first
    /// moments of load about the plan axes, the average gross pressure over the meshed area, and a
    /// label. Any throw leaves the finite-raft fields in the cleared state set at the top.
    /// </summary>
    private (decimal N, decimal Mx, decimal My, decimal AverageGrossPressure, string Model) BuildMindlinRaftPatches(
        decimal b, decimal l, decimal df, decimal h, decimal dzTarget, decimal target, decimal timeYears, bool timeDataAvailable)
    {
        // Clears all earlier results first, so a failed run never leaves stale solutions or
        // patches paired with new geometry.
        _loadPatches.Clear();
        _rigidSolution = null;
        _finiteRaftSolution = null;
        _finiteRaftUltimateSolution = null;
        _finiteRaftTimeSolution = null;
        _finiteAppliedPressures = Array.Empty<decimal>();
        _ultimateLoadPatches.Clear();
        _timeLoadPatches.Clear();
        _finiteCellsX = _finiteCellsY = 0;
        _finiteCellB = _finiteCellL = _finiteFoundationB = _finiteFoundationL = 0;
        _finiteCells.Clear(); _finiteElementPolygons.Clear(); _finiteUnstructuredGeometry = false; _finiteGeometryAreaErrorPercent = 0; _consolidationOneWayFallbackUsed = false;
        _ultimateConsolidationOutcome = default;
        _timeConsolidationOutcome = default;
        var polygon = FoundationPolygon(); var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(polygon);
        var targetArea = Math.Max(0.000001m, Math.Abs(FoundationGeometryTools.PolygonArea(polygon)));
        var cells = new List<RigidRaftCell>(); var plateNodes = new List<PlateNode>(); var quadNodes = new List<int[]>(); var quadPolygons = new List<FoundationPlanPoint[]>();
        int cellsX = 0, cellsY = 0; decimal cellB, cellL;
        // Irregular masked plans get a boundary-conforming quad mesh. Rectangles and unmasked
        // plans use the structured bounding-box grid, which includes every cell in the box.
        if (UsesMaskedFoundationGeometry() && !IsAxisAlignedRectangularPlan(polygon))
        {
            // The last argument is 48 for structural reactions and 32 otherwise, mirroring the
            // larger cell budget the structured path gives that mode.
            var boundaryMesh = FoundationGeometryTools.BuildBoundaryConformingMitc4Mesh(polygon, target, _activeLoadMode == LoadDistributionMode.StructuralReactions ? 48 : 32);
            plateNodes.AddRange(boundaryMesh.Nodes.Select(p => new AnalysisMath.PlateNode(p.X, p.Y)));
            quadNodes.AddRange(boundaryMesh.Quads.Select(q => q.ToArray()));
            quadPolygons.AddRange(boundaryMesh.QuadPolygons.Select(q => q.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToArray()));
            for (int qi = 0; qi < quadPolygons.Count; qi++)
            {
                var qPoly = quadPolygons[qi];
                // Each quad becomes one cell at its centroid, carrying its own area, so cell areas
                // vary across this mesh.
                decimal qArea = Math.Abs(FoundationGeometryTools.PolygonArea(qPoly)); var center = FoundationGeometryTools.PolygonCentroidSafe(qPoly);
                cells.Add(new RigidRaftCell(center.X, center.Y, qArea));
            }
            decimal meshArea = cells.Sum(c => c.Area);
            _finiteGeometryAreaErrorPercent = Math.Abs(meshArea - targetArea) / targetArea * 100m;
            _finiteUnstructuredGeometry = true;
            // Unstructured cells have no single size, so cellB and cellL both take the side of a
            // square with the mean cell area. Mean area 0.25 m² gives 0.5 m.
            cellB = cellL = (decimal)Math.Sqrt((double)Math.Max(0.000001m, meshArea / cells.Count));
        }
        else
        {
            // The structured path allows 160 cells for structural reactions and 120 otherwise.
            var (solverCellsX, solverCellsY) = ChooseSolverGridCounts(polygon, b, l, target, _activeLoadMode == LoadDistributionMode.StructuralReactions ? 160 : 120);
            cellsX = solverCellsX; cellsY = solverCellsY; cellB = (maxX - minX) / cellsX; cellL = (maxY - minY) / cellsY; decimal cell = cellB * cellL;
            // Nodes form a (cellsX+1) × (cellsY+1) grid numbered row by row, so node (i, j) has
            // index i + j·(cellsX+1).
            for (int j = 0; j <= cellsY; j++) for (int i = 0; i <= cellsX; i++) plateNodes.Add(new AnalysisMath.PlateNode(minX + i * cellB, minY + j * cellL));
            for (int j = 0; j < cellsY; j++)
            {
                decimal cy = minY + (j + 0.5m) * cellL;
                for (int i = 0; i < cellsX; i++)
                {
                    decimal cx = minX + (i + 0.5m) * cellB;
                    cells.Add(new RigidRaftCell(cx, cy, cell));
                    // Corners run (i,j), (i+1,j), (i+1,j+1), (i,j+1), which is counter-clockwise.
                    // With cellsX = 4, cell (1,2) uses nodes 11, 12, 17 and 16.
                    var quad = new[] { i + (j * (cellsX + 1)), (i + 1) + (j * (cellsX + 1)), (i + 1) + ((j + 1) * (cellsX + 1)), i + ((j + 1) * (cellsX + 1)) };
                    quadNodes.Add(quad); quadPolygons.Add(quad.Select(id => new FoundationPlanPoint { X = plateNodes[id].X, Y = plateNodes[id].Y }).ToArray());
                }
            }
            _finiteGeometryAreaErrorPercent = 0;
            _finiteUnstructuredGeometry = false;
        }
        // Both mesh paths can yield too few elements, and later steps need at least three cells.
        if (cells.Count < 3) throw new InvalidOperationException("Temel geometrisi en az 3 aktif Mindlin elemanı üretmelidir.");
        int n = cells.Count; var flexibility = new decimal[n, n];
        // Each cell centre is assigned a borehole profile, and the summary and borehole count are
        // kept for reporting.
        var cellProfiles = HucreProfilleri.Ata(_project, cells.Select(c => (c.X, c.Y)).ToList(), _borehole); _hucreProfilOzeti = cellProfiles.Ozet; _hucreProfilSondajSayisi = cellProfiles.KullanilanSondajSayisi;
        // Fills row r with the settlement at cell r's centre under unit load on each cell c0,
        // using cell r's borehole. The matrix is n × n, so cost grows with the square of the cell
        // count. The finally block clears the active borehole even if a settlement call throws.
        try { for (int r = 0; r < n; r++) { _aktifHucreSondaji = r < cellProfiles.Sondajlar.Length ? cellProfiles.Sondajlar[r] : null; for (int c0 = 0; c0 < n; c0++) flexibility[r, c0] = ElasticUnitElementSettlement(cells[r].X, cells[r].Y, cells[c0], quadPolygons[c0], _finiteUnstructuredGeometry, cellB, cellL, df, h, dzTarget); } } finally { _aktifHucreSondaji = null; }
        // If no diagonal term is positive, no cell settles under its own load, which means no
        // usable elastic layer lies beneath.
        if (Enumerable.Range(0, n).All(i => flexibility[i, i] <= 0)) throw new InvalidOperationException("Mindlin–Boussinesq çözümü için temel altında pozitif E ve geçerli ν bulunan tabaka yok.");
        // nodalPressures refers to the same array as applied, so whatever each load mode writes
        // into applied is what the resultant loop sums.
        var applied = new decimal[n]; var nodalPressures = applied; StructuralNodalLoads? structuralNodalLoads = null; string description = string.Empty;
        // Modes that don't use a given input clear it, so later readers never see leftovers from
        // an earlier mode.
        if (_activeLoadMode != LoadDistributionMode.LinearProfiles)
        {
            _profileBPoints = new List<TwoDPressureProfilePoint>();
            _profileLPoints = new List<TwoDPressureProfilePoint>();
            _profileCenterQ = 0;
        }
        if (_activeLoadMode != LoadDistributionMode.SurfaceGrid) _surfaceLoadPoints = new List<TwoDSurfaceLoadPoint>();
        switch (_activeLoadMode)
        {
            case LoadDistributionMode.Uniform:
            {
                decimal q0 = nudUniformQ0.Value; if (q0 <= 0) throw new InvalidOperationException("Ortalama p₀ sıfırdan büyük olmalıdır.");
                Array.Fill(applied, q0); description = $"p₀ Ortalama ({q0:0.###} t/m²)"; break;
            }
            case LoadDistributionMode.StructuralReactions:
            {
                if (_structuralReactionLoads.Count == 0)
                    throw new InvalidOperationException("Üst yapı reaksiyonları tanımlanmadı. 'DXF + Excel Reaksiyonlarını Al' ile plan ve reaksiyon dosyalarını seçin.");
                // In this mode the distributed pressure is only the raft self-weight. Column and
                // wall reactions go in separately as nodal loads.
                decimal selfWeight = StructuralRaftSelfWeightPressure();
                Array.Fill(applied, selfWeight);
                nodalPressures = applied;
                structuralNodalLoads = BuildStructuralReactionNodalLoads(cells, quadNodes, plateNodes, quadPolygons);
                description = $"Üst Yapı Reaksiyonları — {_structuralReactionLoads.Count} eleman + radye öz ağırlığı ({selfWeight:0.###} t/m²)";
                break;
            }
            case LoadDistributionMode.ReferencePoints:
            {
                // With fewer than 3 reference points, a surface editor opens. It is seeded with
                // the uniform p₀ if positive, otherwise the gross pressure over the plan area.
                // Cancelling aborts the analysis.
                if (_referenceLoadPoints.Count < 3)
                {
                    using var surfaceDialog = new FoundationLoadEditorForm(FoundationPolygon(), null, nudUniformQ0.Value > 0 ? nudUniformQ0.Value : GrossPressure(Math.Abs(FoundationGeometryTools.PolygonArea(FoundationPolygon()))));
                    if (surfaceDialog.ShowDialog(this) != DialogResult.OK) throw new InvalidOperationException("Referans yük yüzeyi tanımlanmadı.");
                    _referenceLoadPoints = surfaceDialog.ResultPoints.Select(p => new TwoDSurfaceLoadPoint { X = p.X, Y = p.Y, Pressure = p.Pressure }).ToList();
                }
                for (int i = 0; i < n; i++) applied[i] = ReferenceSurfacePressureAt(cells[i].X, cells[i].Y);
                description = "Referans noktaları — p(x,y)"; break;
            }
            case LoadDistributionMode.LinearProfiles:
            {
                _profileBPoints = ReadPressureProfileGrid(dgvProfileB, b, "qx");
                _profileLPoints = ReadPressureProfileGrid(dgvProfileL, l, "qy");
                decimal bCenter = InterpolatePressureProfile(_profileBPoints, b / 2m);
                decimal lCenter = InterpolatePressureProfile(_profileLPoints, l / 2m);
                // The two profiles must agree at the centre within the larger of 0.01 t/m² and 0.1
                // % of the larger centre value. Centres of 20 and 20.015 give a tolerance of 0.02
                // and pass.
                decimal tol = Math.Max(0.01m, Math.Max(Math.Abs(bCenter), Math.Abs(lCenter)) * 0.001m);
                if (Math.Abs(bCenter - lCenter) > tol)
                    throw new InvalidOperationException($"qx ve qy çizgisel profillerinin merkez değerleri aynı olmalıdır. qx={bCenter:0.###}, qy={lCenter:0.###} t/m².");
                _profileCenterQ = (bCenter + lCenter) / 2m;
                for (int i = 0; i < n; i++) applied[i] = PressureProfileSurfaceAt(cells[i].X, cells[i].Y, b, l);
                description = $"qx/qy Çizgisel"; break;
            }
            case LoadDistributionMode.SurfaceGrid:
            {
                _surfaceLoadPoints = ReadSurfaceGrid(b, l);
                // Cell coordinates are shifted by half of b and l before the grid lookup, and
                // negative surface pressures are clipped to zero.
                for (int i = 0; i < n; i++) applied[i] = Math.Max(0, SurfacePressureAt(_surfaceLoadPoints, cells[i].X + b / 2, cells[i].Y + l / 2));
                description = $"qx/qy Yüzey Yükü"; break;
            }
            default:
            {
                decimal n0 = nudServiceN.Value; if (n0 <= 0) throw new InvalidOperationException("N servis düşey yükü sıfırdan büyük olmalıdır.");
                // The N, Mx and My service loads become a planar pressure field evaluated at the
                // cell centres.
                Array.Copy(AnalysisMath.CalculateEquivalentAppliedPressurePlane(cells, n0, nudServiceMx.Value, nudServiceMy.Value), applied, applied.Length);
                description = "N + Mx + My — eşdeğer p(x,y)"; break;
            }
        }
        decimal total = 0, mx = 0, my = 0;
        // Each cell adds its pressure × area to the total. The moment about X uses the cell's Y
        // and the moment about Y uses its X.
        for (int i = 0; i < n; i++) { decimal force = nodalPressures[i] * cells[i].Area; total += force; mx += force * cells[i].Y; my += force * cells[i].X; }
        if (structuralNodalLoads != null)
        {
            // Structural nodal forces add at node coordinates, and their applied nodal moments add
            // directly to the moment sums.
            for (int i = 0; i < structuralNodalLoads.Vertical.Length; i++)
            {
                decimal force = structuralNodalLoads.Vertical[i];
                total += force; mx += force * plateNodes[i].Y; my += force * plateNodes[i].X;
                mx += structuralNodalLoads.MomentX[i]; my += structuralNodalLoads.MomentY[i];
            }
        }
        if (total <= 0) throw new InvalidOperationException("Tanımlanan yük alanından pozitif düşey yük üretilemedi.");
        // Mindlin MITC4 plak/kabuk modeli: temel kalınlığı zorunlu.
        decimal eConc = RadyeBetonu.EcMpa(_project); decimal raftThickness = _project.Building.FoundationThickness;
        if (raftThickness <= 0) throw new InvalidOperationException("Sonlu rijit radye hesabı için temel kalınlığı sıfırdan büyük girilmelidir.");
        // Concrete stiffness is converted from MPa into the t/m² units used by the pressures and
        // flexibility terms.
        decimal eConcTm2 = eConc * MpaToTm2;
        // This immediate solve is also passed to both consolidation solves. The constants 0.20 and
        // 5/6 are repeated identically in every call so all solutions share plate properties.
        var solution = AnalysisMath.CalculateMindlinRaftInteractionUnstructured(cells, quadNodes, plateNodes, flexibility, applied, eConcTm2, 0.20m, raftThickness, 0.8333333333333333333333333333m, null, structuralNodalLoads?.Vertical, structuralNodalLoads?.MomentX, structuralNodalLoads?.MomentY);
        // The ultimate consolidation state always runs. The time-based solve runs only when time
        // data exist.
        var ultimateOutcome = SolveMindlinConsolidationTarget(cells, quadNodes, plateNodes, quadPolygons, _finiteUnstructuredGeometry, cellB, cellL, flexibility, applied, structuralNodalLoads, eConcTm2, 0.20m, raftThickness, 0.8333333333333333333333333333m, df, h, dzTarget, RigidCompatibilityTarget.Ultimate, timeYears, solution);
        var ultimateSolution = ultimateOutcome.Solution;
        MindlinRaftInteractionResult? timeSolution = null;
        // When time data are missing, timeSolution stays null and no time patches are built below.
        if (timeDataAvailable)
        {
            if (timeYears > 0m)
            {
                _timeConsolidationOutcome = SolveMindlinConsolidationTarget(cells, quadNodes, plateNodes, quadPolygons, _finiteUnstructuredGeometry, cellB, cellL, flexibility, applied, structuralNodalLoads, eConcTm2, 0.20m, raftThickness, 0.8333333333333333333333333333m, df, h, dzTarget, RigidCompatibilityTarget.Time, timeYears, solution);
                timeSolution = _timeConsolidationOutcome.Solution;
            }
            else
            {
                // Kısa süre, yalnız geçici (initial) drenajsız temel oturmasıdır.
                _timeConsolidationOutcome = new ConsolidationSolveOutcome(solution, true, false, 0, 0m, 0m);
                timeSolution = solution;
            }
        }
        _finiteRaftSolution = solution;
        _finiteAppliedPressures = applied.ToArray();
        _finiteRaftUltimateSolution = ultimateSolution;
        _finiteRaftTimeSolution = timeSolution;
        _ultimateConsolidationOutcome = ultimateOutcome;
        // Records whether either consolidation solve fell back.
        _consolidationOneWayFallbackUsed = ultimateOutcome.FallbackUsed || _timeConsolidationOutcome.FallbackUsed;
        // Polygons are copied point by point so stored geometry is separate from the working
        // lists. Reaction patches are rebuilt for each available solution.
        _finiteCellsX = cellsX; _finiteCellsY = cellsY; _finiteCellB = cellB; _finiteCellL = cellL; _finiteFoundationB = b; _finiteFoundationL = l; _finiteCells.Clear(); _finiteCells.AddRange(cells); _finiteElementPolygons.Clear(); _finiteElementPolygons.AddRange(quadPolygons.Select(q => q.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToArray())); FillReactionPatches(_loadPatches, cells, solution.Pressures, quadPolygons, _finiteUnstructuredGeometry, cellB, cellL, df); FillReactionPatches(_ultimateLoadPatches, cells, ultimateSolution.Pressures, quadPolygons, _finiteUnstructuredGeometry, cellB, cellL, df); if (timeSolution != null) FillReactionPatches(_timeLoadPatches, cells, timeSolution.Value.Pressures, quadPolygons, _finiteUnstructuredGeometry, cellB, cellL, df);
        // The average gross pressure divides by the summed cell area, not the plan area. On the
        // unstructured mesh, these differ by the recorded area error.
        return (total, mx, my, total / Math.Max(0.000001m, cells.Sum(c => c.Area)), description);
    }

    /// <summary>
    /// Spreads each structural element's force and moments over the MITC4 nodes by area overlap. It
    /// throws if any footprint falls mostly outside the mesh or if the distributed totals drift
    /// from the input.
    /// </summary>
    private StructuralNodalLoads BuildStructuralReactionNodalLoads(
        IReadOnlyList<RigidRaftCell> cells, IReadOnlyList<int[]> elementNodes, IReadOnlyList<PlateNode> plateNodes, IReadOnlyList<FoundationPlanPoint[]> elementPolygons)
    {
        if (_structuralReactionLoads.Count == 0) throw new InvalidOperationException("Üst yapı reaksiyonu bulunamadı.");
        var vertical = new decimal[plateNodes.Count];
        var momentX = new decimal[plateNodes.Count];
        var momentY = new decimal[plateNodes.Count];
        decimal totalN = 0, totalMx = 0, totalMy = 0, absMx = 0, absMy = 0;
        foreach (var element in _structuralReactionLoads)
        {
            // Elements with no positive axial force and no moment carry nothing and are skipped.
            // An element with a negative force but a moment is kept, and its force still enters
            // totalN.
            if (element.NormalForce <= 0 && element.AppliedMomentX == 0 && element.AppliedMomentY == 0) continue;
            var footprint = element.Footprint;
            decimal footprintArea = Math.Abs(FoundationGeometryTools.PolygonArea(footprint));
            // A zero-area footprint would make the overlap shares below undefined.
            if (footprintArea <= 0.000001m) throw new InvalidOperationException(element.Name + " kolon/perde kesit alanı sıfır veya geçersiz.");
            totalN += element.NormalForce;
            totalMx += element.AppliedMomentX;
            totalMy += element.AppliedMomentY;
            absMx += Math.Abs(element.AppliedMomentX);
            absMy += Math.Abs(element.AppliedMomentY);
            decimal coveredArea = 0;
            // Each overlap's share of the element's loads is placed at the overlap centroid in
            // that mesh element. A 0.24 m² footprint split into 0.18 and 0.06 m² overlaps sends 75
            // % and 25 % of N to the two elements.
            for (int r = 0; r < elementPolygons.Count; r++)
            {
                var overlap = StructuralReactionImportTools.ConvexIntersection(footprint, elementPolygons[r]);
                if (overlap.Count < 3) continue;
                decimal overlapArea = Math.Abs(FoundationGeometryTools.PolygonArea(overlap));
                if (overlapArea <= 0.00000001m) continue;
                coveredArea += overlapArea;
                decimal share = overlapArea / footprintArea;
                var centroid = FoundationGeometryTools.PolygonCentroid(overlap);
                DistributePointLoadToMitc4Element(element.NormalForce * share, centroid, elementNodes[r], elementPolygons[r], vertical);
                DistributePointLoadToMitc4Element(element.AppliedMomentX * share, centroid, elementNodes[r], elementPolygons[r], momentX);
                DistributePointLoadToMitc4Element(element.AppliedMomentY * share, centroid, elementNodes[r], elementPolygons[r], momentY);
            }
            // At least 98 % of the footprint must lie on the mesh, so 0.235 of 0.24 m² (97.9 %)
            // throws.
            decimal coveredRatio = coveredArea / footprintArea;
            if (coveredRatio < 0.98m)
                throw new InvalidOperationException($"{element.Name} yük alanının yalnız %{coveredRatio * 100m:0.##} bölümü radye ağı içinde kaldı. DXF kolon/perde ve temel geometrisini kontrol edin.");
        }
        decimal distributedN = vertical.Sum();
        // Distributed force must match the summed input within 0.1 %. A zero or negative total
        // skips this check.
        decimal forceError = totalN > 0 ? Math.Abs(distributedN - totalN) / totalN : 0;
        if (forceError > 0.001m)
            throw new InvalidOperationException($"Üst yapı reaksiyonlarının Mindlin düğüm yüküne aktarımında kuvvet dengesi sağlanamadı (fark %{forceError * 100m:0.###}).");
        decimal momentXError = Math.Abs(momentX.Sum() - totalMx);
        decimal momentYError = Math.Abs(momentY.Sum() - totalMy);
        // Each moment sum is checked against 0.1 % of the summed absolute moments, with a tiny
        // floor so all-zero moments still pass.
        if (momentXError > Math.Max(0.000001m, absMx * 0.001m) || momentYError > Math.Max(0.000001m, absMy * 0.001m))
            throw new InvalidOperationException("M2/M3 momentlerinin Mindlin düğüm momentlerine aktarımında moment dengesi sağlanamadı.");
        return new StructuralNodalLoads(vertical, momentX, momentY);
    }
}
