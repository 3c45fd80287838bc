/*
 * Runs the surface settlement analysis for the selected borehole and stores the result in the
 * project. It first checks the soil layers and the footing geometry, reads the form's controls
 * with lower bounds, and builds load patches through BuildMindlinRaftPatches. It then samples a
 * regular grid over the footprint's bounding box, keeping only nodes inside the polygon, and
 * computes immediate, ultimate and time-dependent settlement at each node. Fields such as
 * _finiteRaftSolution, _loadPatches, _ultimateLoadPatches, _timeLoadPatches and the consolidation
 * outcomes are read only after that call. A layer breakdown at an interior point, min/max
 * statistics and angular distortion follow, and these feed the summary label and a
 * TwoDSettlementResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BrireVio.Models;
using System.Runtime.InteropServices;

namespace BrireVio;

public partial class TwoDSettlementForm : Form
{
    /// <summary>
    /// Throws InvalidOperationException when the borehole has no layers or the footing geometry is
    /// not positive. In both cases it throws before any list, grid or field is cleared, so the
    /// previous results stay on screen.
    /// </summary>
    private void CalculateSurface()
    {
        // Checked first because every later step reads the borehole's layers.
        if (_borehole.Layers.Count == 0)
            throw new InvalidOperationException("Seçili sondajda zemin tabakası bulunmuyor.");

        var footingGeometry = FoundationGeometry();
        decimal footingB = footingGeometry.Item1;
        decimal footingL = footingGeometry.Item2;
        decimal footingArea  = footingGeometry.Item3;
        // All three of width, length and area must be positive. A zero width would still produce a
        // grid, because the column count is clamped to at least 3.
        if (footingB <= 0 || footingL <= 0 || footingArea <= 0)
            throw new InvalidOperationException("Temel B/L geometrisi sıfırdan büyük olmalıdır.");
        decimal df = FoundationDepth();
        // The analysis depth has a floor of 0.10 m, so a zero control value still gives a usable
        // depth range.
        decimal analysisH = Math.Max(0.10m, nudAnalysisH.Value);
        // Both missing-modulus collections are emptied here, so entries from a previous run do not
        // carry into the warning appended to the summary.
        _eksikEYedekMpa.Clear();
        _eksikETabakalari.Clear();
        // Runs before HasCompleteCvData, so the Cv completeness check comes after the grid values
        // are applied to the layers.
        ApplyCvGridToLayers();
        // A negative time is treated as zero years.
        decimal timeYears = Math.Max(0m, nudTimeYears.Value);
        bool timeDataAvailable = HasCompleteCvData(df, analysisH);
        // The horizontal spacing has a floor of 0.25 m and the vertical step a floor of 0.10 m.
        decimal dh = Math.Max(0.25m, nudGridSpacing.Value);
        decimal dz = Math.Max(0.10m, nudVerticalStep.Value);
        // The node count is derived from B and spacing, then clamped to 3..61. Example: B=12, dh=1
        // gives ceil(12)+1=13 columns; B=100, dh=0.5 gives 201, clamped to 61. The minimum of 3
        // keeps cols-1 at 2 or more, so the step division below never divides by zero.
        int cols = Math.Clamp((int)Math.Ceiling(footingB / dh) + 1, 3, 61);
        int rows = Math.Clamp((int)Math.Ceiling(footingL / dh) + 1, 3, 61);
        var footprint = FoundationPolygon();
        // The grid spans the footprint's bounding box, not B×L directly; B and L only set the node
        // counts. Example: a 12 m wide box with 13 columns gives xStep = 12/12 = 1 m.
        var footBounds = FoundationGeometryTools.Bounds(footprint);
        decimal x0 = footBounds.MinX;
        decimal x1 = footBounds.MaxX;
        decimal y0 = footBounds.MinY;
        decimal y1 = footBounds.MaxY;
        decimal xStep = (x1 - x0) / (cols - 1);
        decimal yStep = (y1 - y0) / (rows - 1);

        // Stored in a field before the patches are built; the pressure ranges and the saved result
        // below branch on it.
        _activeLoadMode = CurrentLoadMode();
        // The returned resultants N, Mx, My and the average gross pressure are used for the
        // summary and the saved result.
        var loadPatchResult = BuildMindlinRaftPatches(footingB, footingL, df, analysisH, dz, dh, timeYears, timeDataAvailable);
        decimal n = loadPatchResult.N;
        decimal mx = loadPatchResult.Mx;
        decimal my = loadPatchResult.My;
        decimal q = loadPatchResult.AverageGrossPressure;
        decimal qNet = NetPressure(q, df);
        // With no finite raft solution, contact is reported as full and the contact ratio as 1.
        bool partialContact = _finiteRaftSolution?.IsPartialContact == true;
        decimal contactRatio = _finiteRaftSolution?.ContactAreaRatio ?? 1m;
        // In structural-reaction mode the minimum applied pressure is the raft self-weight
        // pressure and the maximum comes from StructuralMaximumAppliedPressure. Otherwise both
        // come from _finiteAppliedPressures, and an empty array gives 0.
        decimal minAppliedPressure = _activeLoadMode == LoadDistributionMode.StructuralReactions
            ? StructuralRaftSelfWeightPressure()
            : _finiteAppliedPressures.Length > 0 ? _finiteAppliedPressures.Min() : 0m;
        decimal maxAppliedPressure = _activeLoadMode == LoadDistributionMode.StructuralReactions
            ? StructuralMaximumAppliedPressure()
            : _finiteAppliedPressures.Length > 0 ? _finiteAppliedPressures.Max() : 0m;
        // The range reported as soil reaction comes from the gross pressures of _loadPatches, with
        // 0 when there are no patches.
        decimal minDisplayedPressure = _loadPatches.Count > 0 ? _loadPatches.Min(p => p.GrossPressure) : 0m;
        decimal maxDisplayedPressure = _loadPatches.Count > 0 ? _loadPatches.Max(p => p.GrossPressure) : 0m;

        _points.Clear();
        _centerContributions.Clear();
        _centerTimeContributions.Clear();
        // Set while the two grids are refilled; reset once the layer rows are written.
        _updatingGrid = true;
        dgvPoints.Rows.Clear();
        dgvLayers.Rows.Clear();

        // Row-major sweep over the bounding box. Nodes outside the footprint polygon are skipped,
        // so _points and the points grid hold only interior nodes, in this order.
        for (int row = 0; row < rows; row++)
        {
            decimal y = y0 + row * yStep;
            for (int col = 0; col < cols; col++)
            {
                decimal x = x0 + col * xStep;
                if (!FoundationGeometryTools.PointInPolygon(x, y, footprint)) continue;
                decimal pApplied = FiniteAppliedPressureAt(x, y);
                decimal displayPressure = FiniteRaftPressureAt(x, y);
                decimal immediate = FiniteRaftSettlementCm(x, y);
                // Consolidation is the ultimate settlement minus the immediate part at the same
                // node.
                decimal consolidation = FiniteRaftUltimateSettlementCm(x, y) - immediate;
                // Without complete Cv data, the time total falls back to the immediate settlement
                // and the time consolidation to zero. Those two grid columns then show "—".
                decimal timeTotal = timeDataAvailable ? FiniteRaftTimeSettlementCm(x, y) : immediate;
                decimal timeConsolidation = timeDataAvailable ? timeTotal - immediate : 0m;
                var result = new GridPointCalculation(x, y, pApplied, displayPressure, immediate,
                    consolidation, timeConsolidation, timeDataAvailable);
                _points.Add(result);
                dgvPoints.Rows.Add(x.ToString("0.##"), y.ToString("0.##"),
                    pApplied.ToString("0.###"), displayPressure.ToString("0.###"),
                    result.ImmediateCm.ToString("0.###"),
                    result.ConsolidationCm.ToString("0.###"),
                    result.TotalCm.ToString("0.###"),
                    result.TimeAvailable ? result.TimeConsolidationCm.ToString("0.###") : "—",
                    result.TimeAvailable ? result.TimeTotalCm.ToString("0.###") : "—");
            }
        }

        // Merkezi zemin profili her zaman hesaplanır; zaman parametreleri null ise
        // konsolidasyon bölümü boş kalır ama geri kalanı çalışmaya devam eder.
        TwoDSettlementForm.PointSettlementCalculation centerCalc;
        {
            // The profile point comes from FindInteriorPoint on the footprint rather than from the
            // bounding-box centre.
            var interior = FoundationGeometryTools.FindInteriorPoint(footprint);
            // This run uses the ultimate load patches and collects per-layer results, which become
            // the rows of the layer grid.
            centerCalc = CalculateAtPoint(interior.X, interior.Y, footingB, footingL, df, analysisH, q, qNet, dz,
                variableLoad: true, timeYears: timeYears, timeDataAvailable: timeDataAvailable,
                collectLayers: true, patches: _ultimateLoadPatches);
            _centerContributions.AddRange(centerCalc.Layers);

            // A second pass with the time-dependent patches runs only when Cv data is complete and
            // such patches exist. Otherwise _centerTimeContributions stays empty.
            if (timeDataAvailable && _timeLoadPatches.Count > 0)
            {
                var centerTimeCalc = CalculateAtPoint(interior.X, interior.Y, footingB, footingL, df,
                    analysisH, q, qNet, dz, variableLoad: true, timeYears: timeYears,
                    timeDataAvailable: true, collectLayers: true,
                    patches: _timeLoadPatches);
                _centerTimeContributions.AddRange(centerTimeCalc.Layers);
            }
        }

        // The degree of consolidation and time-consolidation cells show "—" unless the layer has
        // Cv > 0 and nonzero consolidation. The degree is shown as a percentage, so 0.625 prints
        // as "62.5".
        foreach (var c in _centerContributions)
            dgvLayers.Rows.Add(
                $"{c.Top:0.00}–{c.Bottom:0.00}",
                c.Soil,
                c.E.ToString("0.###"),
                c.Nu.ToString("0.###"),
                c.ImmediateCm.ToString("0.####"),
                c.SoilDisplacementImmediateCm.ToString("0.####"),
                c.ConsolidationMethod,
                c.ConsolidationCm.ToString("0.####"),
                c.CvM2Year > 0m && c.ConsolidationCm > 0m
                    ? (c.DegreeOfConsolidation * 100m).ToString("0.0")
                    : "—",
                c.CvM2Year > 0m && c.ConsolidationCm > 0m
                    ? c.TimeConsolidationCm.ToString("0.####")
                    : "—");
        _updatingGrid = false;
        // The _last* fields record the inputs of this run. _lastVariableLoad is always set to true
        // here.
        _lastB = footingB;
        _lastL = footingL;
        _lastDf = df;
        _lastH = analysisH;
        _lastAverageQ = q;
        _lastUniformQnet = qNet;
        _lastDz = dz;
        _lastTimeYears = timeYears;
        _lastVariableLoad = true;
        _lastTimeDataAvailable = timeDataAvailable;
        // Picks the grid node with the smallest x²+y², the one nearest the coordinate origin. This
        // is not necessarily the interior point used for the layer table above.
        if (_points.Count > 0)
        {
            var interior = _points.OrderBy(p => p.X * p.X + p.Y * p.Y).First();
            UpdatePointProfile(interior.X, interior.Y);
        }

        // ── Hesaplama sonrası istatistikler ──────────────────────────────────
        decimal minInstant = _points.Min(ImmediateDisplay);
        // Min and Max on an empty _points throw InvalidOperationException, so at least one grid
        // node must fall inside the footprint before these statistics are taken.
        decimal maxInstant = _points.Max(ImmediateDisplay);
        decimal minSetCons  = _points.Min(p => p.ConsolidationCm);
        decimal maxSetCons  = _points.Max(p => p.ConsolidationCm);
        decimal minTotal    = _points.Min(TotalDisplay);
        decimal maxTotal    = _points.Max(TotalDisplay);
        // When several nodes share the maximum total, the first in grid order is kept, because
        // OrderByDescending is stable.
        var maxTotalPoint = _points.OrderByDescending(TotalDisplay).First();
        // Differential settlement is the spread of total settlement over the nodes. Example:
        // totals from 2.9 to 4.2 cm give 1.3 cm.
        decimal differential = maxTotal - minTotal;
        _timeAvailable = timeDataAvailable;
        decimal minTime = _timeAvailable ? _points.Min(p => p.TimeConsolidationCm) : 0m;
        decimal maxTime = _timeAvailable ? _points.Max(p => p.TimeConsolidationCm) : 0m;
        // Without time data, the time-total range reuses the immediate range and the
        // time-consolidation range is zero.
        decimal minTimeTotal = _timeAvailable ? _points.Min(TimeTotalDisplay) : minInstant;
        decimal maxTimeTotal = _timeAvailable ? _points.Max(TimeTotalDisplay) : maxInstant;
        _twoBetaInfinite = CalculateTwoBeta(TotalDisplay);
        // When time data is missing, the time distortion is the default value, and its Governing
        // entry is what _criticalTime receives.
        _twoBetaTime = _timeAvailable ? CalculateTwoBeta(TimeTotalDisplay) : default;
        _criticalInfinite = _twoBetaInfinite.Governing;
        _criticalTime = _twoBetaTime.Governing;
        // These grids are filled only after _points, _timeAvailable and both distortion fields of
        // this run have been assigned.
        PopulateDifferentialGrid(timeYears);
        PopulateSectionProfiles(timeYears);
        UpdateCvGridResults(df, analysisH, timeYears);

        // Eccentricity along x comes from My and along y from Mx. Example: My=150 t·m with N=1000
        // t gives ex=0.15 m. A zero or negative N gives zero eccentricity.
        decimal ex = n > 0 ? my / n : 0m;   // My/N → x kaçıklığı
        decimal ey = n > 0 ? mx / n : 0m;   // Mx/N → y kaçıklığı

        string contactText = partialContact
            ? $"Kısmi temas %{contactRatio * 100m:0.0}"
            : "Tam temas";
        // The iteration segment is left out of the summary when the contact solution reports no
        // iterations or is absent.
        int contactIterations = _finiteRaftSolution?.Iterations ?? 0;
        string contactSummary = contactIterations > 0
            ? $" | temas iter.={contactIterations}"
            : string.Empty;
        string tiltSummary = _criticalInfinite.Found
            ? " | toplam∞ distorsiyonu (ön değerlendirme)=" + FormatBeta(_criticalInfinite)
            : string.Empty;
        string timeText = _timeAvailable
            ? $" | t={timeYears:0.###} yıl toplam={minTimeTotal:0.###}–{maxTimeTotal:0.###} cm"
            : " | zamanlı sonuç: Cv eksik";
        // The same metrics are printed whether or not the ultimate consolidation converged, as
        // percentages (a metric of 0.004 shows as 0.4%).
        string outcomeText = _ultimateConsolidationOutcome.Converged
            ? $"kons.∞ yakınsadı ({_ultimateConsolidationOutcome.Iterations} iter.; Δs={_ultimateConsolidationOutcome.SettlementMetric * 100m:0.###}%, Δq={_ultimateConsolidationOutcome.ReactionMetric * 100m:0.###}%)"
            : $"kons.∞ tek-yönlü fallback ({_ultimateConsolidationOutcome.Iterations} iter.; Δs={_ultimateConsolidationOutcome.SettlementMetric * 100m:0.###}%, Δq={_ultimateConsolidationOutcome.ReactionMetric * 100m:0.###}%)";
        string timeOutcomeText = _timeAvailable
            ? _timeConsolidationOutcome.Converged
                ? $"kons.@t yakınsadı ({_timeConsolidationOutcome.Iterations} iter.)"
                : $"kons.@t tek-yönlü fallback ({_timeConsolidationOutcome.Iterations} iter.)"
            : "kons.@t çözülmedi (Cv eksik)";
        // The Green half-space setting is checked before the modulus mode, so it takes precedence.
        // Both comparisons ignore case.
        string flexibilityText = string.Equals(_project.Settings.SoilFlexibilityModel, "ElasticHalfSpaceGreen", StringComparison.OrdinalIgnoreCase)
            ? "ani: elastik yarı-uzay (Green)"
            : string.Equals(_project.Settings.ElasticSettlementModulusMode, "DirectEs", StringComparison.OrdinalIgnoreCase)
                ? "ani: Δσz/Es"
                : "ani: Δσz/M (kısıtlı modül — yalnız B ≫ H için uygun; sonlu temelde ani oturmayı küçük verir)";

        // Builds three lines separated by CRLF, then optionally appends a cell-profile line and a
        // missing-modulus warning when those are non-empty.
        lblSummary.Text = string.Concat(
            $"{loadPatchResult.Model} → Mindlin–Boussinesq | {contactText}{contactSummary} | ",
            $"uygulanan p={minAppliedPressure:0.###}–{maxAppliedPressure:0.###} t/m² | ",
            $"zemin reaksiyonu q={minDisplayedPressure:0.###}–{maxDisplayedPressure:0.###} t/m² | ",
            $"N={n:0.##} t, Mx={mx:0.##} t·m, My={my:0.##} t·m | eₓ={ex:0.###} m, eᵧ={ey:0.###} m\r\n",
            $"Ani w={minInstant:0.###}–{maxInstant:0.###} cm ({flexibilityText}) | ",
            $"Kons.∞={minSetCons:0.###}–{maxSetCons:0.###} cm | Toplam∞={minTotal:0.###}–{maxTotal:0.###} cm | ",
            $"Δw∞={differential:0.###} cm{timeText}{tiltSummary}\r\n",
            outcomeText, " | ", timeOutcomeText,
            " | konsolidasyon q_net=max(0, q-q_exc)",
            _hucreProfilOzeti.Length > 0 ? "\r\n" + _hucreProfilOzeti : string.Empty,
            _eksikETabakalari.Count > 0
                ? "\r\n" + SikisabilirKalinlik.EksikEUyarisi(_eksikETabakalari)
                : string.Empty);
        // The borehole label appends the coverage text from KapsamaUyarisi.
        lblBorehole.Text = $"Sondaj: {_borehole.Name} | Derinlik: {_borehole.Depth:0.##} m"
            + KapsamaUyarisi();
        // The raw control values are saved, not the clamped dh and dz, while the grid counts
        // stored below come from the clamped values.
        _project.Settings.TwoDSettlementGridSpacing = nudGridSpacing.Value;
        _project.Settings.TwoDSettlementVerticalStep = nudVerticalStep.Value;
        // Snapshot of this run. The rigid-plane fields are fixed to false, empty or zero, and
        // FiniteRaftUsed to true. Time-consolidation fields drop to false or zero when time data
        // is missing. Pressure profiles, surface points and structural reactions are copied into
        // new objects or lists. In structural-reaction mode the applied surface point list is
        // empty, and reference-point mode takes _referenceLoadPoints instead of
        // _surfaceLoadPoints.
        var resultModel = new TwoDSettlementResult
        {
            Calculated = true, IsStale = false, StaleReason = string.Empty,
            SolverVersion = "MITC4-2D/0.11.45.0",
            BoreholeName = _borehole.Name,
            FoundationB = footingB, FoundationL = footingL,
            FoundationDepth = df,
            CellProfileSummary = _hucreProfilOzeti,
            CellProfileBoreholeCount = _hucreProfilSondajSayisi,
            GrossPressure = q, NetPressure = qNet,
            AnalysisThickness = analysisH, GridSpacing = nudGridSpacing.Value,
            VerticalStep = nudVerticalStep.Value,
            GridCountX = cols, GridCountY = rows,
            LoadMode = _activeLoadMode switch
            {
                LoadDistributionMode.Uniform => "UniformP0",
                LoadDistributionMode.StructuralReactions => "StructuralReactions",
                LoadDistributionMode.ReferencePoints => "ReferencePoints",
                LoadDistributionMode.LinearProfiles => "LinearProfiles",
                LoadDistributionMode.SurfaceGrid => "SurfaceGrid",
                _ => "Resultants"
            },
            AppliedUniformPressure = nudUniformQ0.Value,
            ServiceVerticalLoad = n,
            ServiceMomentX = mx,
            ServiceMomentY = my,
            StructuralReactionDxfName = _structuralReactionDxfName,
            StructuralReactionExcelName = _structuralReactionExcelName,
            StructuralReactionCombination = _structuralReactionCombination,
            StructuralReactionFloor = _structuralReactionFloor,
            StructuralReactionCompressionConvention = _structuralReactionCompressionConvention,
            StructuralReactionMomentConvention = _structuralReactionMomentConvention,
            StructuralReactionForceUnit = _structuralReactionForceUnit,
            StructuralReactionMomentUnit = _structuralReactionMomentUnit,
            StructuralReactionForceScaleToTf = _structuralReactionForceScaleToTf,
            StructuralReactionMomentScaleToTfm = _structuralReactionMomentScaleToTfm,
            StructuralReactionDxfUnit = _structuralReactionDxfUnit,
            StructuralReactionFoundationLayer = _structuralReactionFoundationLayer,
            StructuralReactionFoundationSelectionMethod = _structuralReactionFoundationSelectionMethod,
            StructuralReactionElements = _structuralReactionLoads
                .Select(CloneStructuralReaction).ToList(),
            PressureSurfaceMethod = _activeLoadMode == LoadDistributionMode.StructuralReactions
                ? "StructuralReactionFootprints"
                : _activeLoadMode == LoadDistributionMode.ReferencePoints
                    ? "ReferencePointSurface"
                    : _activeLoadMode == LoadDistributionMode.LinearProfiles
                        ? "AdditiveLinearProfiles"
                        : _activeLoadMode == LoadDistributionMode.SurfaceGrid
                            ? "BilinearSurfaceGrid"
                        : "MindlinAppliedLoad",
            PressureProfileB = _profileBPoints.Select(p => new TwoDPressureProfilePoint { Position = p.Position, Pressure = p.Pressure }).ToList(),
            PressureProfileL = _profileLPoints.Select(p => new TwoDPressureProfilePoint { Position = p.Position, Pressure = p.Pressure }).ToList(),
            PressureProfileCenterValue = _profileCenterQ,
            AppliedSurfacePoints = (_activeLoadMode == LoadDistributionMode.StructuralReactions
                    ? new List<TwoDSurfaceLoadPoint>()
                    : _activeLoadMode == LoadDistributionMode.ReferencePoints ? _referenceLoadPoints : _surfaceLoadPoints)
                .Select(p => new TwoDSurfaceLoadPoint { X = p.X, Y = p.Y, Pressure = p.Pressure }).ToList(),
            RigidCompatibilityUsed = false,
            RigidCompatibilityTarget = string.Empty,
            RigidReferenceSettlementCm = 0m,
            FiniteRaftUsed = true,
            FiniteRaftThicknessM = _project.Building.FoundationThickness,
            FiniteRaftConcreteEcMpa = RadyeBetonu.EcMpa(_project),
            FiniteRaftRigidityAssumption = $"Doğrusal elastik, çatlamamış eşdeğer radye; {RadyeBetonu.Not(_project)}",
            ConsolidationNetPressureRule = "q_net = max(0, q - q_exc); boşalma/kabarma ve aşamalı kazı bu sürümde çözülmez",
            UltimateConsolidationConverged = _ultimateConsolidationOutcome.Converged,
            UltimateConsolidationFallbackUsed = _ultimateConsolidationOutcome.FallbackUsed,
            UltimateConsolidationIterations = _ultimateConsolidationOutcome.Iterations,
            UltimateConsolidationSettlementMetric = _ultimateConsolidationOutcome.SettlementMetric,
            UltimateConsolidationReactionMetric = _ultimateConsolidationOutcome.ReactionMetric,
            TimeConsolidationConverged = _timeAvailable && _timeConsolidationOutcome.Converged,
            TimeConsolidationFallbackUsed = _timeAvailable && _timeConsolidationOutcome.FallbackUsed,
            TimeConsolidationIterations = _timeAvailable ? _timeConsolidationOutcome.Iterations : 0,
            TimeConsolidationSettlementMetric = _timeAvailable ? _timeConsolidationOutcome.SettlementMetric : 0m,
            TimeConsolidationReactionMetric = _timeAvailable ? _timeConsolidationOutcome.ReactionMetric : 0m,
            SolverCellCountX = _finiteCellsX,
            SolverCellCountY = _finiteCellsY,
            SolverActiveCellCount = _finiteCells.Count,
            SolverGeometryAreaErrorPercent = _finiteGeometryAreaErrorPercent,
            FoundationGeometrySource = string.Equals(_project.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase)
                ? "DXF"
                : _project.Building.FoundationType ?? "Project",
            RigidTiltX = 0m, RigidTiltY = 0m,
            MinimumBasePressure = minDisplayedPressure, MaximumBasePressure = maxDisplayedPressure,
            FullContact = !partialContact,
            PartialContact = partialContact,
            ContactAreaRatio = contactRatio,
            ContactIterations = _finiteRaftSolution?.Iterations ?? 0,
            ContactResidualN = _finiteRaftSolution?.ResidualN ?? 0m,
            ContactResidualMx = _finiteRaftSolution?.ResidualMx ?? 0m,
            ContactResidualMy = _finiteRaftSolution?.ResidualMy ?? 0m,
            MinimumImmediateSettlementCm = minInstant,
            MaximumImmediateSettlementCm = maxInstant,
            MinimumConsolidationSettlementCm = minSetCons,
            MaximumConsolidationSettlementCm = maxSetCons,
            MinimumTotalSettlementCm = minTotal, MaximumTotalSettlementCm = maxTotal,
            DifferentialSettlementCm = differential,
            MaximumTotalX = maxTotalPoint.X, MaximumTotalY = maxTotalPoint.Y,
            TimeDependentAvailable = _timeAvailable, TimeYears = timeYears,
            MinimumTimeConsolidationSettlementCm = minTime,
            MaximumTimeConsolidationSettlementCm = maxTime,
            MinimumTimeTotalSettlementCm = minTimeTotal,
            MaximumTimeTotalSettlementCm = maxTimeTotal,
            TimeDifferentialSettlementCm = _timeAvailable ? maxTimeTotal - minTimeTotal : 0m,
            MaximumAngularDistortion = _criticalInfinite.Beta,
            AngularDistortionReciprocal = _criticalInfinite.Reciprocal,
            CriticalLineStartX = _criticalInfinite.StartX,
            CriticalLineStartY = _criticalInfinite.StartY,
            CriticalLineEndX = _criticalInfinite.EndX,
            CriticalLineEndY = _criticalInfinite.EndY,
            CriticalLineDeltaSettlementCm = _criticalInfinite.DeltaSettlementCm,
            CriticalLineLengthM = _criticalInfinite.DistanceM,
            FoundationTiltAlongB = _criticalInfinite.TiltAlongB,
            FoundationTiltAlongL = _criticalInfinite.TiltAlongL,
            CornerCenterBeta = _twoBetaInfinite.Corner.Beta,
            CornerCenterReciprocal = _twoBetaInfinite.Corner.Reciprocal,
            ColumnSpanBeta = _twoBetaInfinite.Span.Beta,
            ColumnSpanReciprocal = _twoBetaInfinite.Span.Reciprocal,
            ColumnSpanRequestedM = GetColumnSpanM(),
            ColumnSpanUsedM = _twoBetaInfinite.UsedSpanM,
            ColumnSpanAdjusted = _twoBetaInfinite.SpanAdjusted,
            TimeCornerCenterBeta = _twoBetaTime.Corner.Beta,
            TimeCornerCenterReciprocal = _twoBetaTime.Corner.Reciprocal,
            TimeColumnSpanBeta = _twoBetaTime.Span.Beta,
            TimeColumnSpanReciprocal = _twoBetaTime.Span.Reciprocal,
            TimeMaximumAngularDistortion = _criticalTime.Beta,
            TimeAngularDistortionReciprocal = _criticalTime.Reciprocal,
            TimeCriticalLineStartX = _criticalTime.StartX,
            TimeCriticalLineStartY = _criticalTime.StartY,
            TimeCriticalLineEndX = _criticalTime.EndX,
            TimeCriticalLineEndY = _criticalTime.EndY,
            TimeCriticalLineDeltaSettlementCm = _criticalTime.DeltaSettlementCm,
            TimeCriticalLineLengthM = _criticalTime.DistanceM,
            TimeFoundationTiltAlongB = _criticalTime.TiltAlongB,
            TimeFoundationTiltAlongL = _criticalTime.TiltAlongL,
            FoundationBendingLimitClass = GetFoundationBendingLimitClass(),
            FoundationBendingLimitDenominator = GetFoundationBendingLimitDenominator(),
            FoundationBendingAllowableBeta = 1m / GetFoundationBendingLimitDenominator(),
            FoundationBendingStatus = GetFoundationBendingStatus(_criticalInfinite),
            TimeFoundationBendingStatus = _timeAvailable ? GetFoundationBendingStatus(_criticalTime) : "Cv eksik",
            Points = _points.Select(p => new TwoDSettlementPointResult
            {
                X = p.X, Y = p.Y, AppliedPressure = p.AppliedPressure,
                BasePressure = p.BasePressure,
                ImmediateSettlementCm = p.ImmediateCm,
                ConsolidationSettlementCm = p.ConsolidationCm,
                TotalSettlementCm = p.TotalCm,
                TimeConsolidationSettlementCm = p.TimeConsolidationCm,
                TimeTotalSettlementCm = p.TimeTotalCm,
                RigidPlaneSettlementCm = 0m
            }).ToList()
        };
        // The input fingerprint is stamped on the result before it replaces the project's stored
        // result.
        TwoDSettlementInputFingerprint.Damgala(_project, resultModel);
        // Replaces any earlier settlement result in the project.
        _project.TwoDSettlement = resultModel;
        HasChanges = true;
        // Requests a repaint so the map reflects the new points.
        pnlMap.Invalidate();
    }
}
