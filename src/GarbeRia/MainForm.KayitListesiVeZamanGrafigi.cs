/*
 * Manages the list of imported seismic records on the main form and draws their time-based plots.
 * An import takes the dialog's settings into a ScalingImportDefinition, parses the file, gives the
 * record a unique name and colour, prepares its series and spectra, then stores it in
 * entriesByName and adds it as a checked item in PrintSectionList. Every other step finds records
 * through that pairing: the list item text is the dictionary key, so the two must be changed
 * together, as import and removal do. The static helpers build cumulative intensity curves and
 * draw single or two-series line plots with shared axis rules.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using QuadeLin.Cizim;
namespace GarbeRia;
using Messages = GarbeRia.Resources.Messages;
public partial class MainForm : Form
    {
        /// <summary>
        /// Clamps the depth into the profile, taking the last layer's bottom as the profile bottom,
        /// and returns the layer that contains it, or null for an empty list. For example, with
        /// layers 0–5 and 5–12, depth 15 clamps to 12 and returns the second layer, and depth -3
        /// clamps to 0 and returns the first.
        /// </summary>
        private SoilLayer3? FindSampleAt(double depth)
        {
            if (Layers.Count == 0)
                return null;
            double bottom = Layers[Layers.Count - 1].GetBottomDepth();
            double clamped = Math.Clamp(depth, 0.0, bottom);
            // The interval is half-open, so a depth exactly on a boundary belongs to the lower
            // layer: depth 5 in the example matches the 5–12 layer.
            SoilLayer3? match = Layers.FirstOrDefault(layer =>
                clamped >= layer.GetTopDepth() && clamped < layer.GetBottomDepth());
            if (match != null)
                return match;
            // The half-open test never matches the profile bottom itself, so a depth within 1e-7
            // of it is given to the last layer here.
            if (Math.Abs(clamped - bottom) <= 1e-7)
                return Layers[Layers.Count - 1];
            // As a last resort, a closed interval widened by 1e-7 is tried, then the layer whose
            // bottom is nearest. This handles gaps between layers, and on a non-empty list it
            // always returns a layer.
            return Layers.FirstOrDefault(layer =>
                       clamped >= layer.GetTopDepth() - 1e-7 && clamped <= layer.GetBottomDepth() + 1e-7)
                   ?? Layers.OrderBy(layer => Math.Abs(layer.GetBottomDepth() - clamped)).FirstOrDefault();
        }
        private void OnImportRecordClick(object sender, EventArgs e)
        {
            using RecordImportForm dialog = new RecordImportForm();
            // Cancelling the dialog leaves the list, the dictionary and the saved profiles
            // unchanged.
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // Each import setting is copied from the dialog, and the file list holds only the one
            // selected path.
            ScalingImportDefinition definition = new()
            {
                FilePaths = new List<string> { dialog.SelectedFilePath },
                ImportModeIndex = dialog.ImportModeIndex,
                ImportModeText = dialog.ImportModeText,
                TimeStep = dialog.TimeStep,
                SkipLines = dialog.SkipLines,
                LastLineAutomatic = dialog.LastLineAutomatic,
                LastLine = dialog.LastLine,
                TimeColumn = dialog.TimeColumn,
                AccelerationColumn = dialog.AccelerationColumn,
                AccelerationUnit = dialog.AccelerationUnit,
                Multiplier = dialog.Multiplier
            };
            (SeismicRecord? record, string message) =
                ParseImportFile(dialog.SelectedFilePath, definition);
            // When parsing gives no record, the parser's message is shown translated and nothing
            // is registered.
            if (record == null)
            {
                global::Dialogs.MessageDialogs.ShowMessage(this, Lang.Translate(message), Lang.Translate(Messages.aAx()),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string baseName = record.Name;
            string name = baseName;
            int suffix = 2;
            // The name must be new both as a dictionary key and, ignoring case, among the list
            // items. Each attempt is rebuilt from baseName, so suffixes do not pile up: the
            // candidates are baseName, then baseName with 2, then 3, each set between two resource
            // strings.
            while (entriesByName.ContainsKey(name)
                || PrintSectionList.Items.Cast<object>().Any(item => string.Equals(
                    item?.ToString(), name, StringComparison.OrdinalIgnoreCase)))
            {
                name = $"{baseName}{Messages.cu()}{suffix++}{Messages.cO()}";
            }
            record.Name = name;
            // Colours cycle through the palette by the count before adding, so the first record
            // gets the first colour and the palette repeats after seriesColors.Length records.
            record.HighlightColor = seriesColors[entriesByName.Count % seriesColors.Length];
            // The series, synced data and spectra are prepared before the record is stored and the
            // profiles are saved.
            RebuildSeries(record);
            SyncRecordData(record);
            UpdateRecordSpectra(record);
            entriesByName[name] = record;
            // Saving runs after the dictionary holds the new record, so the saved profiles include
            // it.
            SaveProfiles();
            // The new item is added checked and selected, so it becomes the record the statistics
            // grid and plots work on.
            int index = PrintSectionList.Items.Add(name, true);
            PrintSectionList.SelectedIndex = index;
            PrintSectionLabel.Text = Lang.Translate($"{name}{Messages.BRR()}{record.Offsets.Count}{Messages.BRr()}" +
                              $"{record.Depth.ToString(Messages.Ee(), b())}{Messages.Bcl()}");
            RefreshCurveCombos();
            hng();
        }
        private void OnRemoveRecordClick(object sender, EventArgs e)
        {
            int index = PrintSectionList.SelectedIndex;
            // With nothing selected there is nothing to remove.
            if (index < 0)
                return;
            // The name is read before the item is removed, because it is the key for both
            // dictionaries.
            string name = PrintSectionList.Items[index]?.ToString() ?? string.Empty;
            PrintSectionList.Items.RemoveAt(index);
            entriesByName.Remove(name);
            SaveProfiles();
            groupsByName.Remove(name);
            // The selection stays at the same position or moves to the new last item. For example,
            // removing index 3 of four items selects index 2.
            if (PrintSectionList.Items.Count > 0)
                PrintSectionList.SelectedIndex = Math.Min(index, PrintSectionList.Items.Count - 1);
            // The grid is cleared here and is only refilled by a later statistics refresh.
            PrintOptionGrid.Rows.Clear();
            RefreshCurveCombos();
            hng();
            InvalidateAllControls();
        }
        private void RefreshStatisticsGrid()
        {
            SeismicRecord? record = GetSelectedRecord2();
            PrintOptionGrid.Rows.Clear();
            // With no selected record, the grid shows a single placeholder row.
            if (record == null)
            {
                PrintOptionGrid.Rows.Add(Messages.gF(), Messages.ah(), Messages.ai());
                return;
            }
            // A length mismatch between Amplitudes and Offsets means the series is stale, so it is
            // rebuilt before any statistic is read.
            if (record.Amplitudes.Count != record.Offsets.Count)
                RebuildSeries(record);
            // Syncing runs only when the selected index has changed since the last sync, and
            // LastIndex records it, so repeated refreshes skip the work.
            if (record.LastIndex != record.SelectedIndex)
            {
                SyncRecordData(record);
                record.LastIndex = record.SelectedIndex;
            }
            bool isVisible = record.IsVisible;
            bool hasStandardGrid = HasStandardGrid(record);
            CurveStatistics stats = record.SecondaryPick;
            PrintOptionGrid.Rows.Add(Messages.BHZ(), record.Offsets.Count.ToString(b()), Messages.ai());
            PrintOptionGrid.Rows.Add(Messages.BRS(), record.Depth.ToString(Messages.Ee(), b()), Messages.Ep());
            // Depth serves as the spacing between samples, so the duration is intervals times
            // spacing. For example, 1001 samples at 0.01 give 10.0.
            PrintOptionGrid.Rows.Add(Messages.alK(), ((record.Offsets.Count - 1) * record.Depth).ToString(Messages.Cw(), b()), Messages.Ep());
            PrintOptionGrid.Rows.Add(Messages.Bj(), stats.A().ToString(Messages.Ee(), b()), Messages.BK());
            PrintOptionGrid.Rows.Add(Messages.BL(), stats.b().ToString(Messages.Cw(), b()), Messages.Bl());
            PrintOptionGrid.Rows.Add(Messages.BM(), stats.C().ToString(Messages.Cw(), b()), Messages.Bm());
            PrintOptionGrid.Rows.Add(Messages.BRs(), stats.N().ToString(Messages.CL(), b()), Messages.Bb());
            PrintOptionGrid.Rows.Add(Messages.Ff(), stats.k().ToString(Messages.Cw(), b()), Messages.Ep());
            // The minimum from BackSettings is shown only for a visible record; otherwise a
            // placeholder text takes its place.
            PrintOptionGrid.Rows.Add(Messages.BRT(),
                isVisible ? record.BackSettings.GetMinValue().ToString(Messages.Cw(), b()) : Messages.BRt(), Messages.Be());
            // Only a visible record with a standard grid keeps the detailed label. Every other
            // case gets the shorter label and starts UpdatePlotAsync.
            if (isVisible && hasStandardGrid)
            {
                PrintSectionLabel.Text = Lang.Translate(
                    $"{Messages.BRU()}{record.Name}{Messages.BRu()}{record.Offsets.Count}{Messages.BRr()}" +
                    $"{record.Depth.ToString(Messages.Ee(), b())}{Messages.Bcl()}");
            }
            else
            {
                PrintSectionLabel.Text = Lang.Translate(
                    $"{Messages.BRU()}{record.Name}{Messages.BRu()}{record.Offsets.Count}{Messages.BRV()}");
                UpdatePlotAsync(record);
            }
        }
        /// <summary>
        /// Returns the record whose key is the selected item's text, or null when nothing is
        /// selected or no key matches.
        /// </summary>
        private SeismicRecord? GetSelectedRecord2()
        {
            return PrintSectionList.SelectedItem?.ToString() is string name &&
                   entriesByName.TryGetValue(name, out SeismicRecord? record)
                   ? record
                   : null;
        }
        /// <summary>
        /// Integrates the squared Offsets by the trapezoid rule, with Depth as the spacing, and
        /// scales the running total to percent. For example, offsets [1, 2, 1] with Depth 1 add 2.5
        /// per interval, for a total of 5, giving [0, 50, 100]. An empty input gives an empty list.
        /// </summary>
        private static List<double> CumulativeIntensityPercent(SeismicRecord record)
        {
            var values = record.Offsets;
            var result = new List<double>(values.Count);
            if (values.Count == 0) return result;
            double total = 0.0;
            result.Add(0.0);
            for (int i = 1; i < values.Count; i++)
            {
                total += 0.5 * (values[i - 1] * values[i - 1] + values[i] * values[i]) * record.Depth;
                result.Add(total);
            }
            // When the total is zero, the values stay unscaled, which avoids dividing by zero.
            if (total > 0.0)
                for (int j = 0; j < result.Count; j++)
                    result[j] = result[j] / total * 100.0;
            return result;
        }
        /// <summary>
        /// Uses the same trapezoid integration over Amplitudes but scales to a fraction from 0 to 1
        /// instead of percent.
        /// </summary>
        private static List<double> CumulativeIntensityFraction(SeismicRecord record)
        {
            var values = record.Amplitudes;
            var result = new List<double>(values.Count);
            if (values.Count == 0) return result;
            double total = 0.0;
            result.Add(0.0);
            for (int i = 1; i < values.Count; i++)
            {
                total += 0.5 * (values[i - 1] * values[i - 1] + values[i] * values[i]) * record.Depth;
                result.Add(total);
            }
            if (total > 0.0)
                for (int j = 0; j < result.Count; j++)
                    result[j] = result[j] / total;
            return result;
        }
        /// <summary>
        /// Draws one clipped series with optional dashed vertical marker and label, then the grid
        /// and axes. It returns false, drawing nothing, when fewer than two points survive
        /// filtering.
        /// </summary>
        private static bool DrawTimeHistoryPlot(Graphics graphics, RectangleF plotArea, Font font, Brush brush,
            IReadOnlyList<double> xValues, IReadOnlyList<double> yValues,
            string xTitle, string yTitle, Color color,
            double? xMax = null, double? xMin = null,
            bool logX = false, bool logY = false, double? markerX = null, string? verticalMarkerLabel = null)
        {
            int count = Math.Min(xValues.Count, yValues.Count);
            if (count < 2) return false;
            // Keeps only finite points, and only positive values on a logarithmic axis.
            var indices = Enumerable.Range(0, count)
                .Where(i => double.IsFinite(xValues[i]) && double.IsFinite(yValues[i])
                             && (!logX || xValues[i] > 0.0)
                             && (!logY || yValues[i] > 0.0))
                .ToList();
            if (indices.Count < 2) return false;
            // Bounds the caller supplies are used as given, and the data extents fill any that are
            // missing. The points are then limited to that X window.
            double minX = xMin ?? indices.Min(i => xValues[i]);
            double maxX = xMax ?? indices.Max(i => xValues[i]);
            indices = indices.Where(i => xValues[i] >= minX && xValues[i] <= maxX).ToList();
            if (indices.Count < 2) return false;
            // Without xMin, the minimum is recomputed after the xMax cut, so the axis starts at
            // the lowest remaining point.
            if (!xMin.HasValue)
                minX = indices.Min(i => xValues[i]);
            double axisMinX;
            double axisMaxX;
            // A log axis uses the rounded decade range unless a bound is given. A linear axis
            // without xMax uses NiceRange. With xMax, the linear axis ends exactly at xMax and
            // starts at zero or at minX if that is lower.
            if (logX)
            {
                var (niceMin, niceMax) = ComputeLogRange(minX, maxX, 6);
                axisMinX = xMin.HasValue ? minX : niceMin;
                axisMaxX = xMax.HasValue ? maxX : niceMax;
            }
            else if (!xMax.HasValue)
            {
                var (niceMin, niceMax, _) = NiceRange(minX, maxX, true);
                axisMinX = niceMin;
                axisMaxX = niceMax;
            }
            else
            {
                axisMinX = Math.Min(0.0, minX);
                axisMaxX = maxX;
            }
            // A collapsed range is widened: a log axis from 10 to 10 becomes 10 to 100, and a
            // linear one from 3 to 3 becomes 3 to 4.
            if (axisMaxX <= axisMinX)
                axisMaxX = logX ? axisMinX * 10.0 : (axisMinX + 1.0);
            double minY = indices.Min(i => yValues[i]);
            double maxY = indices.Max(i => yValues[i]);
            double axisMinY;
            double axisMaxY;
            if (logY)
            {
                var (niceMin, niceMax) = ComputeLogRange(minY, maxY, 6);
                axisMinY = niceMin;
                axisMaxY = niceMax;
            }
            else
            {
                var (niceMin, niceMax, _) = NiceRange(minY, maxY, true);
                axisMinY = niceMin;
                axisMaxY = niceMax;
            }
            using Pen pen = new Pen(color, 1.5f);
            // The clip keeps the line inside the plot area. The graphics state is restored before
            // the axes are drawn so tick labels outside the area are not clipped.
            var state = graphics.Save();
            graphics.SetClip(plotArea);
            PointF? previous = null;
            // Integer decimation applies to the filtered points. For example, 100000 points in a
            // 400-pixel-wide area give max(800, 1200) = 1200 and a step of 83.
            int step = Math.Max(1, indices.Count / Math.Max(800, (int)plotArea.Width * 3));
            for (int k = 0; k < indices.Count; k += step)
            {
                int index = indices[k];
                float px = ValueToPixel(xValues[index], axisMinX, axisMaxX, plotArea.Left, plotArea.Right, logX, false);
                float py = ValueToPixel(yValues[index], axisMinY, axisMaxY, plotArea.Top, plotArea.Bottom, logY, true);
                var point = new PointF(px, py);
                if (previous.HasValue) graphics.DrawLine(pen, previous.Value, point);
                previous = point;
            }
            // The marker is drawn only when it lies inside the final axis range and is positive on
            // a log axis.
            if (markerX.HasValue && markerX.Value >= axisMinX && markerX.Value <= axisMaxX && (!logX || markerX.Value > 0.0))
            {
                float markerPixel = ValueToPixel(markerX.Value, axisMinX, axisMaxX, plotArea.Left, plotArea.Right, logX, false);
                using Pen markerPen = new Pen(Color.DarkRed, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
                graphics.DrawLine(markerPen, markerPixel, plotArea.Top, markerPixel, plotArea.Bottom);
            }
            graphics.Restore(state);
            DrawGridAndAxes(graphics, plotArea, font, brush, axisMinX, axisMaxX, axisMinY, axisMaxY, xTitle, yTitle, false, logX, logY,
                null, null, null);
            if (markerX.HasValue && !string.IsNullOrWhiteSpace(verticalMarkerLabel)
                && markerX.Value >= axisMinX && markerX.Value <= axisMaxX && (!logX || markerX.Value > 0.0))
            {
                float markerPixel = ValueToPixel(markerX.Value, axisMinX, axisMaxX, plotArea.Left, plotArea.Right, logX, false);
                using Font labelFont = new Font(Messages.k(), 7f);
                var labelSize = graphics.MeasureString(Lang.Translate(verticalMarkerLabel), labelFont);
                // The label prefers 3 pixels right of the marker but is clamped to stay 2 pixels
                // inside both edges of the plot area.
                float labelX = Math.Max(plotArea.Left + 2f, Math.Min(markerPixel + 3f, plotArea.Right - labelSize.Width - 2f));
                graphics.DrawString(Lang.Translate(verticalMarkerLabel), labelFont, Brushes.DarkRed, labelX, plotArea.Top + 3f);
            }
            return true;
        }
        /// <summary>
        /// Draws a thin gray series and a thicker blue series on shared axes, with a legend. It
        /// returns false when either series has fewer than two usable points.
        /// </summary>
        private static bool DrawComparisonPlot(Graphics graphics, RectangleF plotArea, Font font, Brush brush,
            IReadOnlyList<double> firstX, IReadOnlyList<double> firstY,
            IReadOnlyList<double> secondX, IReadOnlyList<double> secondY,
            string xTitle, string yTitle,
            double? xMax = null, double? xMin = null,
            bool logX = false, bool logY = false,
            double? horizontalStep = null, double? verticalStep = null)
        {
            int firstCount = Math.Min(firstX.Count, firstY.Count);
            int secondCount = Math.Min(secondX.Count, secondY.Count);
            if (firstCount < 2 || secondCount < 2) return false;
            var firstIndices = Enumerable.Range(0, firstCount).Where(i => double.IsFinite(firstX[i]) && double.IsFinite(firstY[i])
                                                         && (!logX || firstX[i] > 0.0) && (!logY || firstY[i] > 0.0)).ToList();
            var secondIndices = Enumerable.Range(0, secondCount).Where(i => double.IsFinite(secondX[i]) && double.IsFinite(secondY[i])
                                                         && (!logX || secondX[i] > 0.0) && (!logY || secondY[i] > 0.0)).ToList();
            if (firstIndices.Count < 2 || secondIndices.Count < 2)
                return false;
            // The X range covers both series unless the caller gives bounds, and both are then cut
            // to that window.
            double minX = xMin ?? Math.Min(firstIndices.Min(i => firstX[i]), secondIndices.Min(i => secondX[i]));
            double maxX = xMax ?? Math.Max(firstIndices.Max(i => firstX[i]), secondIndices.Max(i => secondX[i]));
            firstIndices = firstIndices.Where(i => firstX[i] >= minX && firstX[i] <= maxX).ToList();
            secondIndices = secondIndices.Where(i => secondX[i] >= minX && secondX[i] <= maxX).ToList();
            if (firstIndices.Count < 2 || secondIndices.Count < 2)
                return false;
            double axisMinX;
            double axisMaxX;
            if (logX)
            {
                var (niceMin, niceMax) = ComputeLogRange(minX, maxX, 6);
                axisMinX = xMin.HasValue ? minX : niceMin;
                axisMaxX = xMax.HasValue ? maxX : niceMax;
            }
            else if (!xMax.HasValue)
            {
                var (niceMin, niceMax, _) = NiceRange(minX, maxX, true);
                axisMinX = niceMin;
                axisMaxX = niceMax;
            }
            else
            {
                axisMinX = Math.Min(0.0, minX);
                axisMaxX = maxX;
            }
            // The Y range is taken over the points of both series that remain after the X cut.
            var allY = firstIndices.Select(i => firstY[i]).Concat(secondIndices.Select(i => secondY[i])).ToList();
            double axisMinY;
            double axisMaxY;
            double? horizontalStepOverride = horizontalStep;
            double? verticalTickStepOverride = verticalStep;
            if (logY)
            {
                var (niceMin, niceMax) = ComputeLogRange(allY.Min(), allY.Max(), 6);
                axisMinY = niceMin;
                axisMaxY = niceMax;
            }
            else
            {
                double rawMinimum = allY.Min();
                double rawMaximum = allY.Max();
                double rawExtent = Math.Max(Math.Abs(rawMinimum), Math.Abs(rawMaximum));
                double requiredThreshold = horizontalStep.GetValueOrDefault();
                // When the caller's step is between half and a twentieth of the largest absolute
                // value, the axis snaps to multiples of that step. For example, step 0.1 with data
                // from -0.23 to 0.47 gives an axis from -0.3 to 0.5. The 1e-12 keeps a maximum
                // that lies on a multiple from rounding up one extra step.
                if (requiredThreshold > 0.0 && rawExtent > 0.0
                    && rawExtent >= 2.0 * requiredThreshold
                    && rawExtent <= 20.0 * requiredThreshold)
                {
                    axisMinY = rawMinimum >= 0.0
                        ? 0.0
                        : Math.Floor(rawMinimum / requiredThreshold) * requiredThreshold;
                    axisMaxY = Math.Ceiling((rawMaximum / requiredThreshold) - 1e-12)
                        * requiredThreshold;
                    if (axisMaxY <= axisMinY)
                        axisMaxY = axisMinY + requiredThreshold;
                }
                else
                {
                    // Otherwise NiceRange decides the axis, and its step replaces the caller's
                    // grid step, with vertical ticks at half that step.
                    var (niceMin, niceMax, niceStep) = NiceRange(rawMinimum, rawMaximum, true);
                    axisMinY = niceMin;
                    axisMaxY = niceMax;
                    horizontalStepOverride = niceStep;
                    verticalTickStepOverride = niceStep * 0.5;
                }
            }
            // The raw arrays are passed because DrawPolyline does its own filtering; the second
            // series is drawn last so it sits on top.
            DrawPolyline(graphics, plotArea, firstX, firstY, axisMinX, axisMaxX, axisMinY, axisMaxY, Color.Gray, 1.2f, logX, logY);
            DrawPolyline(graphics, plotArea, secondX, secondY, axisMinX, axisMaxX, axisMinY, axisMaxY, Color.RoyalBlue, 1.8f, logX, logY);
            DrawGridAndAxes(graphics, plotArea, font, brush, axisMinX, axisMaxX, axisMinY, axisMaxY, xTitle, yTitle, false, logX, logY,
                horizontalStepOverride, verticalTickStepOverride, null);
            using (var legendFont = new Font(Messages.k(), 7.5f))
            {
                graphics.DrawString(Lang.Translate(Messages.BRv()), legendFont, Brushes.Gray, plotArea.Left + 8, plotArea.Top + 6);
                graphics.DrawString(Lang.Translate(Messages.avP()), legendFont, Brushes.RoyalBlue, plotArea.Left + 55, plotArea.Top + 6);
            }
            return true;
        }
        /// <summary>
        /// Draws one clipped and decimated line. Any skipped point breaks the line, so no segment
        /// bridges a non-finite, out-of-window or non-positive log value. Y values outside the
        /// range are not skipped and are cut only by the clip.
        /// </summary>
        private static void DrawPolyline(Graphics graphics, RectangleF plotArea, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues,
            double minX, double maxX, double minY, double maxY, Color color, float width, bool logX = false, bool logY = false)
        {
            int count = Math.Min(xValues.Count, yValues.Count);
            using var pen = new Pen(color, width);
            var state = graphics.Save();
            graphics.SetClip(plotArea);
            PointF? previous = null;
            // Rendering-only sub-pixel decimation keeps dense inputs interactive.
            int step = Math.Max(1, count / Math.Max(800, (int)plotArea.Width * 3));
            // Here decimation steps over raw indices, before filtering, so with a step above one,
            // some points inside the window are never drawn.
            for (int i = 0; i < count; i += step)
            {
                if (!double.IsFinite(xValues[i]) || !double.IsFinite(yValues[i])
                    || xValues[i] < minX || xValues[i] > maxX
                    || (logX && xValues[i] <= 0.0) || (logY && yValues[i] <= 0.0))
                {
                    previous = null;
                    continue;
                }
                float px = ValueToPixel(xValues[i], minX, maxX, plotArea.Left, plotArea.Right, logX, false);
                float py = ValueToPixel(yValues[i], minY, maxY, plotArea.Top, plotArea.Bottom, logY, true);
                var point = new PointF(px, py);
                if (previous.HasValue)
                    graphics.DrawLine(pen, previous.Value, point);
                previous = point;
            }
            graphics.Restore(state);
        }
    }
