/*
 * Works out the foundation outline, its size, the pressures and the analysis depth from the
 * project and the selected borehole. From the computed grid points it measures angular distortion
 * after removing the mean tilted plane, then fills the differential grid and the soil displacement
 * sections under the foundation's central row and column. It also maps a click on the plan panel
 * to the nearest grid point. The methods share `_project`, `_borehole`, `_points` and the cached
 * `_last*` values and load patches, so section building returns nothing until those patches hold
 * data.
 */
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio
{
    using static AnalysisMath;

    public partial class TwoDSettlementForm : Form
    {
        /// <summary>
        /// Builds a coverage note when the selected borehole's cell from `SondajAtamasi.Coz` covers
        /// less than 99.5% of the bounded area. It returns an empty string when fewer than two
        /// boreholes have plan coordinates, when solving fails, when the boundary area is not
        /// positive, or on any exception. Example: a cell of 30 m² inside a 120 m² boundary gives a
        /// share of 25, shown as "%25".
        /// </summary>
        private string KapsamaUyarisi()
        {
            try
            {
                if (_project.Boreholes.Count(b => b.PlanCoordinateSet) < 2) return string.Empty;
                var sonuc = SondajAtamasi.Coz(_project);
                if (!sonuc.Basarili || sonuc.SinirAlani <= 0) return string.Empty;
                // Cells are matched to the borehole name ignoring case. If no cell matches, the
                // share is 0 and every cell appears in the "remaining" list.
                var sondajHucresi = sonuc.Hucreler.FirstOrDefault(h => string.Equals(h.SondajAdi, _borehole.Name, StringComparison.OrdinalIgnoreCase));
                double pay = sondajHucresi == null ? 0 : sondajHucresi.Alan / sonuc.SinirAlani * 100.0;
                // A share of 99.5 or more counts as full coverage, so no note is produced.
                if (pay >= 99.5) return string.Empty;
                // The other cells are listed largest first, each with a whole-number percent
                // formatted with the invariant culture.
                var digerleri = sonuc.Hucreler.Where(h => !string.Equals(h.SondajAdi, _borehole.Name, StringComparison.OrdinalIgnoreCase))
                                              .OrderByDescending(h => h.Alan)
                                              .Select(h => System.FormattableString.Invariant($"{h.SondajAdi} %{h.Alan / sonuc.SinirAlani * 100.0:0}"));
                // The message text is Turkish. The per-cell profile summary is added on its own
                // line only when it is not empty.
                return System.FormattableString.Invariant($"\r\nBu sondaj temelin %{pay:0}'ini kapsıyor (kalanı: {string.Join(", ", digerleri)})")
                     + ". Esneklik matrisi HÜCRE HÜCRE koşar: her hücre kendi etki alanındaki sondajın profilini kullanır. Yeraltı suyu, efektif gerilme ve konsolidasyon kolları hâlâ bu SEÇİLİ sondajdan okunur."
                     + (_hucreProfilOzeti.Length > 0 ? "\r\n" + _hucreProfilOzeti : string.Empty);
            }
            catch { return string.Empty; }
        }
        /// <summary>
        /// Groundwater presence and depth come from `YeraltiSuyu.Durum`, evaluated for the project
        /// and the selected borehole.
        /// </summary>
        private (bool present, decimal depth) GroundWater() => YeraltiSuyu.Durum(_project, _borehole);
        /// <summary>
        /// Picks the outline in priority order. A DXF-mode polygon with at least three vertices is
        /// used first, then a 96-point circle for the "Dairesel Tekil" type, and otherwise a
        /// rectangle.
        /// </summary>
        private List<FoundationPlanPoint> FoundationPolygon()
        {
            if (string.Equals(_project.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase)
                && _project.Building.FoundationPlanPolygon.Count >= 3)
            {
                // Each vertex is copied into a new point object, so changing the returned points
                // leaves the project polygon as it is.
                return _project.Building.FoundationPlanPolygon
                    .Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y })
                    .ToList();
            }

            // The type name is trimmed and then compared with exact case.
            var foundationType = (_project.Building.FoundationType ?? string.Empty).Trim();
            if (foundationType == "Dairesel Tekil")
            {
                // When no diameter is set, the foundation short side stands in, with a floor of
                // 0.10.
                decimal dia = _project.Building.CircularFoundationDiameter > 0m
                    ? _project.Building.CircularFoundationDiameter
                    : Math.Max(0.10m, _project.Building.FoundationShortSide);
                return FoundationGeometryTools.Circle(dia, 96);
            }

            // A zero foundation side falls back to the building side. Example:
            // `FoundationShortSide` 0 and `ShortSide` 12 give b = 12. Both sides are floored at
            // 0.10.
            decimal b = _project.Building.FoundationShortSide > 0m ? _project.Building.FoundationShortSide : _project.Building.ShortSide;
            decimal l = _project.Building.FoundationLongSide > 0m ? _project.Building.FoundationLongSide : _project.Building.LongSide;
            return FoundationGeometryTools.Rectangle(Math.Max(0.10m, b), Math.Max(0.10m, l));
        }

        /// <summary>
        /// Width and length are the extents of the outline's bounding box, floored at 0.10. The
        /// area is the absolute polygon area, floored at 0.01, so later divisions by these values
        /// never see zero.
        /// </summary>
        private (decimal Width, decimal Length, decimal Area) FoundationGeometry()
        {
            var polygon = FoundationPolygon();
            var bounds = FoundationGeometryTools.Bounds(polygon);
            decimal width = Math.Max(0.10m, bounds.MaxX - bounds.MinX);
            decimal length = Math.Max(0.10m, bounds.MaxY - bounds.MinY);
            decimal area = Math.Max(0.01m, Math.Abs(FoundationGeometryTools.PolygonArea(polygon)));
            return (width, length, area);
        }

        /// <summary>
        /// Returns true only when the polygon area matches its bounding box within 0.1% and every
        /// vertex lies on one of the box's four edges. An L-shaped plan fails the area test.
        /// </summary>
        private static bool IsAxisAlignedRectangularPlan(IReadOnlyList<FoundationPlanPoint> polygon)
        {
            if (polygon == null || polygon.Count < 4)
            {
                return false;
            }

            var bounds = FoundationGeometryTools.Bounds(polygon);
            // The floor keeps the relative area test from dividing by zero when the polygon is
            // flat.
            decimal boxArea = Math.Max(0.0001m, (bounds.MaxX - bounds.MinX) * (bounds.MaxY - bounds.MinY));
            if (Math.Abs(Math.Abs(FoundationGeometryTools.PolygonArea(polygon)) - boxArea) / boxArea > 0.001m)
            {
                return false;
            }

            // The edge tolerance is one millionth of the longer side, but never below 0.00001.
            // Example: a 20 m side gives 0.00002.
            decimal tol = Math.Max(0.00001m,
                Math.Max(bounds.MaxX - bounds.MinX, bounds.MaxY - bounds.MinY) * 0.000001m);
            return polygon.All(p => Math.Abs(p.X - bounds.MinX) <= tol ||
                                    Math.Abs(p.X - bounds.MaxX) <= tol ||
                                    Math.Abs(p.Y - bounds.MinY) <= tol ||
                                    Math.Abs(p.Y - bounds.MaxY) <= tol);
        }

        /// <summary>
        /// True for DXF geometry mode and for the circular single footing; rectangular plans are
        /// not masked.
        /// </summary>
        private bool UsesMaskedFoundationGeometry()
        {
            var foundationType = (_project.Building.FoundationType ?? string.Empty).Trim();
            if (string.Equals(_project.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return foundationType == "Dairesel Tekil";
        }

        /// <summary>
        /// Rebuilds the bounding box as a tuple. `TryMapCoordinates` uses x1 and y1 as the plan
        /// origin for clicks.
        /// </summary>
        private (decimal x1, decimal x2, decimal y1, decimal y2) FoundationBounds()
        {
            var polygon = FoundationPolygon();
            return FoundationGeometryTools.Bounds(polygon);
        }

        private decimal FoundationDepth()
        {
            // The building's foundation depth takes precedence over the soil record's depth. A
            // negative result is clamped to zero.
            decimal depth = _project.Building.FoundationDepth > 0m
                ? _project.Building.FoundationDepth
                : _project.Soil.FoundationDepth;

            return Math.Max(0m, depth);
        }

        /// <summary>
        /// Uses the first positive value among the settlement gross pressure, the building's
        /// average pressure, and weight divided by area. Example: weight 12000 over 200 m² gives
        /// 60. A non-positive area returns zero.
        /// </summary>
        private decimal GrossPressure(decimal area)
        {
            if (_project.Settlement.GrossPressure > 0m)
            {
                return _project.Settlement.GrossPressure;
            }

            if (_project.Building.AveragePressure > 0m)
            {
                return _project.Building.AveragePressure;
            }

            if (area <= 0m)
            {
                return 0m;
            }

            return Math.Max(0m, _project.Building.BuildingWeight / area);
        }

        private decimal NetPressure(decimal p0, decimal df)
        {
            // Net contact pressure is derived in `AnalysisMath` from the gross pressure and the
            // effective vertical stress at the base depth `df`.
            return AnalysisMath.CalculatePositiveNetContactPressure(p0, EffectiveVerticalStress(df));
        }

        /// <summary>
        /// Uses the explicit compressible thickness first, then effective depth minus `df` when
        /// that depth lies below the base. Otherwise it uses the borehole depth below the base,
        /// capped at five widths, with a floor of 0.5 m. Example: B = 2, borehole 30, df 2 gives
        /// min(10, 28) = 10.
        /// </summary>
        private decimal AutomaticAnalysisThickness(decimal df, decimal b)
        {
            if (_project.Settlement.CompressibleThickness > 0m)
            {
                return _project.Settlement.CompressibleThickness;
            }

            if (_project.Settlement.EffectiveDepth > df)
            {
                return _project.Settlement.EffectiveDepth - df;
            }

            decimal sondajViz = Math.Max(0.50m, _borehole.Depth - df);
            return Math.Max(0.50m, Math.Min(5m * Math.Max(0.10m, b), sondajViz));
        }

        /// <summary>
        /// Evaluates the rigid solution's plane in metres and converts it to centimetres. Example:
        /// reference 0.02, TiltX 0.001, x = 5, y = 0 gives 2.5 cm. With no rigid solution the
        /// result is zero.
        /// </summary>
        private decimal RigidPlaneSettlementCm(decimal x, decimal y)
        {
            if (!_rigidSolution.HasValue)
            {
                return 0m;
            }

            return (_rigidSolution.Value.ReferenceSettlementM +
                    _rigidSolution.Value.TiltX * x +
                    _rigidSolution.Value.TiltY * y) * 100m;
        }

        /// <summary>
        /// These selectors choose which settlement field `CalculateTwoBeta` measures.
        /// </summary>
        private decimal ImmediateDisplay(GridPointCalculation p) => p.ImmediateCm;

        private decimal TotalDisplay(GridPointCalculation p) => p.TotalCm;

        private decimal TimeTotalDisplay(GridPointCalculation p) => p.TimeTotalCm;

        private AngularDistortionResult CalculateCriticalDistortion(System.Func<GridPointCalculation, decimal> selector)
            => CalculateTwoBeta(selector).Governing;

        /// <summary>
        /// A project span of zero or less falls back to 4 m.
        /// </summary>
        private decimal GetColumnSpanM()
        {
            return _project.Settings.ColumnSpanM > 0m ? _project.Settings.ColumnSpanM : 4.0m;
        }

        /// <summary>
        /// Needs at least two points and at least two distinct x and y values; otherwise it returns
        /// the default. Edge averages give a tilt along each axis. The plane through the mean
        /// settlement with those tilts is subtracted, so corner-to-center and column-span
        /// distortion are measured on the residual surface only.
        /// </summary>
        private TwoBeta CalculateTwoBeta(System.Func<GridPointCalculation, decimal> selector)
        {
            if (_points.Count < 2)
            {
                return default;
            }

            var surface = _points
                .Select(p => new SettlementSurfacePoint(p.X, p.Y, selector(p)))
                .ToList();

            var xs = surface.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
            var ys = surface.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
            if (xs.Count < 2 || ys.Count < 2)
            {
                return default;
            }

            decimal minX = xs[0];
            decimal maxX = xs[^1];
            decimal minY = ys[0];
            decimal maxY = ys[^1];

            // Points on each outer grid line are averaged. `DefaultIfEmpty` keeps `Average` from
            // throwing on an empty selection.
            decimal cRight = surface.Where(p => p.X == minX).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
            decimal cLeft  = surface.Where(p => p.X == maxX).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
            decimal cBottom= surface.Where(p => p.Y == minY).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();
            decimal cTop   = surface.Where(p => p.Y == maxY).Select(p => p.SettlementCm).DefaultIfEmpty(0m).Average();

            decimal spanX = Math.Max(0.000001m, maxX - minX);
            decimal spanY = Math.Max(0.000001m, maxY - minY);
            // Tilts are dimensionless, with centimetres converted to metres. Example: 3 cm and 1
            // cm edges 10 m apart give (3 − 1) / 100 / 10 = 0.002.
            decimal tiltB = (cLeft - cRight) / 100m / spanX;
            decimal tiltL = (cTop  - cBottom) / 100m / spanY;
            decimal meanX = surface.Average(p => p.X);
            decimal meanY = surface.Average(p => p.Y);
            decimal meanS = surface.Average(p => p.SettlementCm);

            // Multiplying by 100 turns the tilt-times-distance term back into centimetres before
            // it is subtracted from the settlement.
            var decomposedSurface = surface
                .Select(p => new SettlementSurfacePoint(
                    p.X,
                    p.Y,
                    p.SettlementCm - (meanS + tiltB * (p.X - meanX) * 100m + tiltL * (p.Y - meanY) * 100m)))
                .ToList();

            // Every result is stamped with the removed tilts, so each reported row shows the plane
            // that was taken out.
            System.Func<AngularDistortionResult, AngularDistortionResult> Tag = r =>
                r with { TiltAlongB = tiltB, TiltAlongL = tiltL };

            var corner = Tag(AnalysisMath.CalculateCornerToCenterDistortion(decomposedSurface));
            var spanRes = AnalysisMath.CalculateColumnSpanDistortion(decomposedSurface, GetColumnSpanM());
            var span = Tag(spanRes.Result);

            // Governing: the larger finite magnitude; if both are indeterminate fall back
            // to any adjacent-pair distortion so the report is never blank.
            var governing = corner.Found && (!span.Found || corner.Beta >= span.Beta) ? corner : span;
            if (!governing.Found)
            {
                var adj = Tag(AnalysisMath.CalculateMaximumAdjacentAngularDistortion(decomposedSurface));
                governing = adj;
            }

            // The result also carries the span actually used and whether it was adjusted to fit
            // the grid.
            return new TwoBeta(corner, span, governing, spanRes.UsedSpanM, spanRes.Adjusted);
        }

        /// <summary>
        /// A missing or non-positive beta prints "0". A reciprocal of at least 1 prints as "1/N",
        /// and anything else prints with six decimals.
        /// </summary>
        private static string FormatBeta(AngularDistortionResult result)
        {
            if (!result.Found || result.Beta <= 0)
            {
                return "0";
            }

            if (result.Reciprocal >= 1)
            {
                return $"1/{result.Reciprocal:0}";
            }

            return result.Beta.ToString("0.000000");
        }

        private decimal GetFoundationBendingLimitDenominator()
        {
            // Defaults to 500 and is never below 1. Example: 500 gives an allowed beta of 0.002.
            return Math.Max(1m, _project.Settings.FoundationBendingLimitDenominator > 0m
                ? _project.Settings.FoundationBendingLimitDenominator
                : 500m);
        }

        private string GetFoundationBendingLimitClass()
        {
            return string.IsNullOrWhiteSpace(_project.Settings.FoundationBendingLimitClass)
                ? "Klasik Yapılar"
                : _project.Settings.FoundationBendingLimitClass;
        }

        /// <summary>
        /// A result that was not found, or that is zero or negative, counts as within the limit.
        /// </summary>
        private bool FoundationBendingIsWithinLimit(AngularDistortionResult result)
        {
            if (!result.Found || result.Beta <= 0m)
            {
                return true;
            }

            return result.Beta <= 1m / GetFoundationBendingLimitDenominator();
        }

        /// <summary>
        /// "Hesaplanmadı" appears only when no result was found. A found beta of zero reports as
        /// acceptable.
        /// </summary>
        private string GetFoundationBendingStatus(AngularDistortionResult result)
        {
            if (!result.Found)
            {
                return "Hesaplanmadı";
            }

            return FoundationBendingIsWithinLimit(result) ? "ÖN DEĞERLENDİRME: UYGUN" : "ÖN DEĞERLENDİRME: UYGUN DEĞİL";
        }

        /// <summary>
        /// Clears the grid and adds a corner row and a span row for the immediate case and the
        /// ultimate total case. The time case is added only when time data exist. Each case
        /// recomputes the distortion. A final note row is added when the span computed on total
        /// settlement had to be adjusted.
        /// </summary>
        private void PopulateDifferentialGrid(decimal timeYears)
        {
            void Case(string ad, System.Func<GridPointCalculation, decimal> sel)
            {
                var tb = CalculateTwoBeta(sel);
                AddDifferentialRow(QuadeLin.Ortak.OrtakDil.Metin(ad + " — β köşe→merkez"), tb.Corner);
                AddDifferentialRow(QuadeLin.Ortak.OrtakDil.Metin(ad + $" — β kolon açıklığı (L≈{tb.UsedSpanM:0.##} m)" + (tb.SpanAdjusted ? " ⚠" : string.Empty)), tb.Span);
            }
            dgvDifferential.Rows.Clear();
            Case("Mindlin–Boussinesq — Ani", ImmediateDisplay);
            Case("Mindlin–Boussinesq — Toplam∞", TotalDisplay);
            if (_timeAvailable) Case($"Mindlin–Boussinesq — Toplam @ {timeYears:0.###} yıl", TimeTotalDisplay);
            var legacyTwoBeta = CalculateTwoBeta(TotalDisplay);
            if (legacyTwoBeta.SpanAdjusted)
            {
                // The note fills the nine columns that `AddDifferentialRow` uses; all cells after
                // the text are left empty.
                dgvDifferential.Rows.Add(QuadeLin.Ortak.OrtakDil.Metin("⚠ Girilen kolon açıklığı " + GetColumnSpanM().ToString("0.##")
                    + " m grid aralığından küçük/uyumsuz; en yakın grid katı L≈" + legacyTwoBeta.UsedSpanM.ToString("0.##") + " m kullanıldı."),
                    "", "", "", "", "", "", "", "");
            }
        }

        /// <summary>
        /// Writes nine cells. When no result was found, every value shows a dash.
        /// </summary>
        private void AddDifferentialRow(string caseName, AngularDistortionResult result)
        {
            if (!result.Found)
            {
                dgvDifferential.Rows.Add(caseName, "—", "—", "—", "—", "—", "—", "—", "—");
                return;
            }

            dgvDifferential.Rows.Add(
                caseName,
                result.DeltaSettlementCm.ToString("0.####"),
                result.DistanceM.ToString("0.###"),
                result.Beta.ToString("0.000000"),
                result.Beta > 0 ? $"1/{result.Reciprocal:0}" : "0",
                $"({result.StartX:0.##}; {result.StartY:0.##})",
                $"({result.EndX:0.##}; {result.EndY:0.##})",
                result.TiltAlongB.ToString("0.000000"),
                result.TiltAlongL.ToString("0.000000"));
        }

        /// <summary>
        /// The section lines are the grid row and the grid column whose coordinates are closest to
        /// zero. The chart panels are then invalidated so they repaint with the rebuilt data.
        /// </summary>
        private void PopulateSectionProfiles(decimal timeYears)
        {
            if (_points.Count == 0)
            {
                return;
            }

            decimal centerY = _points.Select(p => p.Y).Distinct().OrderBy(v => Math.Abs(v)).First();
            decimal centerX = _points.Select(p => p.X).Distinct().OrderBy(v => Math.Abs(v)).First();

            BuildSectionDepthData(centerY, centerX);
            UpdateSectionModeButtons();
            pnlSectionBChart.Invalidate();
            pnlSectionLChart.Invalidate();
        }

        /// <summary>
        /// Adds the soil displacement profile under plan point (x, y) to a section: one sample per
        /// slice midpoint, depth measured below the base. Immediate values come from the service
        /// load patches, consolidation from the ultimate ones, as in the point profile grid.
        /// </summary>
        private void AppendVertical(List<SectionDepthPoint> target, decimal x, decimal y, decimal coordinate)
        {
            // The service pass uses zero time without time data. The ultimate pass uses the cached
            // time settings and the ultimate load patches.
            var service = CalculateAtPoint(x, y, _lastB, _lastL, _lastDf, _lastH, _lastAverageQ, _lastUniformQnet, _lastDz, _lastVariableLoad, 0m, false, true, _loadPatches);
            var ultimate = CalculateAtPoint(x, y, _lastB, _lastL, _lastDf, _lastH, _lastAverageQ, _lastUniformQnet, _lastDz, _lastVariableLoad, _lastTimeYears, _lastTimeDataAvailable, true, _ultimateLoadPatches);
            // Only as many layers as both passes return are paired, so a shorter list cannot cause
            // an index error.
            int count = Math.Min(service.Layers.Count, ultimate.Layers.Count);
            for (int i = 0; i < count; i++)
            {
                var layer = ultimate.Layers[i];
                decimal immediate = service.Layers[i].SoilDisplacementImmediateCm;
                decimal consolidation = layer.SoilDisplacementConsolidationCm;
                // Depth is measured at the slice midpoint below the base. Example: a slice from 3
                // to 4 with df 2 gives 1.5 m. The total is immediate plus consolidation.
                target.Add(new SectionDepthPoint(coordinate, Math.Max(0m, (layer.Top + layer.Bottom) / 2m - _lastDf), immediate, consolidation, immediate + consolidation));
            }
        }

        private void BuildSectionDepthData(decimal centerY, decimal centerX)
        {
            // Both lists are cleared first, so an early return leaves empty sections rather than
            // stale ones.
            _sectionBDepth.Clear();
            _sectionLDepth.Clear();
            if (_lastH <= 0m || _loadPatches.Count == 0 || _ultimateLoadPatches.Count == 0)
            {
                return;
            }

            // The B section runs along x at the chosen y, sorted by x. The L section runs along y
            // at the chosen x, sorted by y.
            foreach (var p in _points.Where(p => p.Y == centerY).OrderBy(p => p.X))
            {
                AppendVertical(_sectionBDepth, p.X, centerY, p.X);
            }
            foreach (var p in _points.Where(p => p.X == centerX).OrderBy(p => p.Y))
            {
                AppendVertical(_sectionLDepth, centerX, p.Y, p.Y);
            }
        }

        private void dgvPoints_SelectionChanged(object? sender, EventArgs e)
        {
            // Selection events are ignored while the grid is being refilled.
            if (_updatingGrid || dgvPoints.CurrentRow == null || _points.Count == 0)
            {
                return;
            }

            // Cells 0 and 1 hold the point's x and y. Rows that fail to parse are ignored.
            if (!TryParseDecimal(dgvPoints.CurrentRow.Cells[0].Value?.ToString(), out decimal x) ||
                !TryParseDecimal(dgvPoints.CurrentRow.Cells[1].Value?.ToString(), out decimal y))
            {
                return;
            }

            UpdatePointProfile(x, y);
        }

        private void pnlMap_MouseClick(object? sender, MouseEventArgs e)
        {
            if (_points.Count == 0)
            {
                return;
            }

            if (!TryMapCoordinates(e.X, e.Y, out decimal mapX, out decimal mapY))
            {
                return;
            }

            // The nearest grid point is chosen by squared plan distance; no square root is needed
            // just to rank points.
            var nearest = _points
                .OrderBy(p => (p.X - mapX) * (p.X - mapX) + (p.Y - mapY) * (p.Y - mapY))
                .First();

            UpdatePointProfile(nearest.X, nearest.Y);

            foreach (DataGridViewRow row in dgvPoints.Rows)
            {
                if (!TryParseDecimal(row.Cells[0].Value?.ToString(), out decimal gridX))
                {
                    continue;
                }

                if (!TryParseDecimal(row.Cells[1].Value?.ToString(), out decimal gridY))
                {
                    continue;
                }

                // The matching row is found by exact decimal equality with the parsed cell values.
                if (gridX == nearest.X && gridY == nearest.Y)
                {
                    row.Selected = true;
                    dgvPoints.CurrentCell = row.Cells[0];
                    break;
                }
            }
        }

        /// <summary>
        /// Inverts the plan layout. The bounding box is fitted and centred inside fixed paddings,
        /// and y is flipped because screen y grows downward. Example: a 600×400 panel with a 10×5
        /// plan gives scale 40.5 and startX 75, so px 277.5 maps to x1 + 5.
        /// </summary>
        private bool TryMapCoordinates(int px, int py, out decimal x, out decimal y)
        {
            x = 0m;
            y = 0m;

            var foundationGeometry = FoundationGeometry();
            decimal rectW = foundationGeometry.Width;
            decimal rectL = foundationGeometry.Length;

            float leftPad = 75f;
            float topPad = 34f;
            float rightPad = 120f;
            float bottomPad = 88f;

            float usableW = Math.Max(50f, pnlMap.ClientSize.Width - leftPad - rightPad);
            float usableH = Math.Max(50f, pnlMap.ClientSize.Height - topPad - bottomPad);
            float scale = Math.Min(usableW / (float)rectW, usableH / (float)rectL);

            float drawW = (float)rectW * scale;
            float drawH = (float)rectL * scale;

            float startX = leftPad + (usableW - drawW) / 2f;
            float startY = topPad + (usableH - drawH) / 2f;

            // Clicks outside the drawn box return false, with x and y left at zero.
            if (px < startX || px > startX + drawW || py < startY || py > startY + drawH)
            {
                return false;
            }

            var bounds = FoundationBounds();
            x = bounds.x1 + (decimal)((px - startX) / drawW) * rectW;
            y = bounds.y1 + (decimal)(((startY + drawH) - py) / drawH) * rectL;
            // Clicks inside the bounding box but outside the outline itself, as with a circle or a
            // DXF shape, are also rejected.
            return FoundationGeometryTools.PointInPolygon(x, y, FoundationPolygon());
        }

    }
}
