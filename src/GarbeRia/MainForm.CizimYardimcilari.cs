/*
 * Draws the form's charts with GDI+ inside a given plot rectangle: a polyline of Times against
 * Offsets, a line-and-marker plot against a top-down depth axis, and one curve per shot for a
 * profile. Each draw method first reduces its data to axis limits through NiceRange, the
 * fixed-step cases or the log helpers. It then maps values linearly or through ValueToPixel into
 * pixels, and DrawGridAndAxes lays down the grid, ticks and labels. The draw methods return false
 * without drawing anything when the data cannot form at least one segment or a valid range.
 * GetDataBounds repeats the series range computation for the selected group, and
 * UpdateControlsEnabled gates three buttons on loaded data.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private bool DrawSeriesPlot(Graphics graphics, RectangleF plot, Font font, Brush brush, Series series)
    {
        // The context carries the series, plot and canvas so that the first/last point lookups and
        // marker drawing at the end can use them.
        ChartContext3 context = new() { Series = series, PlotArea = plot, Canvas = graphics };
        if (series.Offsets.Count < 2 || series.Times.Count < 2) return false;
        // Non-finite samples are ignored for the range; if none are finite the axis falls back to
        // -1..1 before NiceRange widens it.
        double xMin = series.Offsets.Where(double.IsFinite).DefaultIfEmpty(-1).Min();
        double xMax = series.Offsets.Where(double.IsFinite).DefaultIfEmpty(1).Max();
        double yMin = series.Times.Where(double.IsFinite).DefaultIfEmpty(-1).Min();
        double yMax = series.Times.Where(double.IsFinite).DefaultIfEmpty(1).Max();
        (xMin, xMax, _) = NiceRange(xMin, xMax);
        (yMin, yMax, _) = NiceRange(yMin, yMax);
        // A cached view, when set, overrides the data-derived limits entirely. Width/Height hold
        // the x minimum and maximum and Depth/Offset hold the y minimum and maximum.
        context.Axis = CachedBounds ?? new ViewBounds { Width = xMin, Height = xMax, Depth = yMin, Offset = yMax };
        ViewBounds axis = context.Axis;
        // A cached view with an empty or reversed span is rejected here, before any division by
        // that span below.
        if (axis.Height <= axis.Width || axis.Offset <= axis.Depth) return false;
        DrawGridAndAxes(graphics, plot, font, brush, axis.Width, axis.Height, axis.Depth, axis.Offset,
          Resources.Messages.HorizontalAxisTitle(), Resources.Messages.VerticalAxisTitle(), false, false);
        using Pen grid = new(Color.FromArgb(55, 65, 75), 1.8f);
        // Draws a heavier zero line only when zero lies inside the x range; the y block below does
        // the same for the horizontal zero.
        if (axis.Width <= 0 && axis.Height >= 0)
        {
            float x = plot.Left + (float)((0 - axis.Width) / (axis.Height - axis.Width) * plot.Width);
            graphics.DrawLine(grid, x, plot.Top, x, plot.Bottom);
        }

        if (axis.Depth <= 0 && axis.Offset >= 0)
        {
            float y = plot.Bottom - (float)((0 - axis.Depth) / (axis.Offset - axis.Depth) * plot.Height);
            graphics.DrawLine(grid, plot.Left, y, plot.Right, y);
        }

        using Pen line = new(Color.RoyalBlue, 1.35f);
        // Clipping is scoped by saving the graphics state, so a cached view narrower than the data
        // cannot draw outside the plot, and the caller's clip comes back on Restore.
        GraphicsState state = graphics.Save();
        graphics.SetClip(plot);
        PointF? previous = null;
        int count = Math.Min(series.Offsets.Count, series.Times.Count);
        // Thins very long series, e.g. 10000 points on a 200-pixel plot: max(1400, 1000) = 1400,
        // 10000 / 1400 = 7, so every 7th sample is drawn.
        int step = Math.Max(1, count / Math.Max(1400, (int)plot.Width * 5));
        for (int ii = 0; ii < count; ii += step)
        {
            double x = series.Offsets[ii], y = series.Times[ii];
            // A non-finite sample resets the previous point, so the curve shows a gap instead of
            // joining across it.
            if (!double.IsFinite(x) || !double.IsFinite(y)) { previous = null; continue; }
            float px = plot.Left + (float)((x - axis.Width) / (axis.Height - axis.Width) * plot.Width);
            // Subtracting from plot.Bottom makes larger times appear higher.
            float py = plot.Bottom - (float)((y - axis.Depth) / (axis.Offset - axis.Depth) * plot.Height);
            PointF point = new(px, py);
            if (previous is { } p) graphics.DrawLine(line, p, point);
            previous = point;
        }
        graphics.Restore(state);

        // FirstOrDefault yields index 0 when no index matches, so the start marker falls back to
        // the first sample.
        int first = Enumerable.Range(0, count).FirstOrDefault(context.HasPoint);
        int last = Enumerable.Range(0, count).Reverse().FirstOrDefault(context.HasFinitePoint);
        context.DrawPoint(first, Brushes.SeaGreen);
        context.DrawPoint(last, Brushes.Firebrick);
        using Font labelFont = new(Resources.Messages.ChartFontFamily(), 7f);
        graphics.DrawString(Lang.Translate(Resources.Messages.StartMarkerLabel()), labelFont, Brushes.SeaGreen, plot.Left + 8, plot.Top + 6);
        graphics.DrawString(Lang.Translate(Resources.Messages.EndMarkerLabel()), labelFont, Brushes.Firebrick, plot.Left + 65, plot.Top + 6);
        return true;
    }

    private bool GetDataBounds(out double xMin, out double xMax, out double yMin, out double yMax)
    {
        // The outputs hold -1..1 whenever false is returned, so callers get usable limits either
        // way.
        xMin = -1; xMax = 1; yMin = -1; yMax = 1;
        AnalysisResult5? group = GetSelectedGroup();
        if (group == null) return false;
        SoilLayer3? sounding = GetSelectedSounding();
        Series? series = BuildChannelGroup(group);
        // Both a selected sounding and a built series with at least two offsets are required, even
        // though only the series feeds the ranges.
        if (sounding == null || series == null || series.Offsets.Count < 2) return false;
        (xMin, xMax, _) = NiceRange(series.Offsets.Where(double.IsFinite).DefaultIfEmpty(-1).Min(), series.Offsets.Where(double.IsFinite).DefaultIfEmpty(1).Max());
        (yMin, yMax, _) = NiceRange(series.Times.Where(double.IsFinite).DefaultIfEmpty(-1).Min(), series.Times.Where(double.IsFinite).DefaultIfEmpty(1).Max());
        return true;
    }

    private static bool DrawScatterPlot(Graphics graphics, RectangleF plot, Font font, Brush brush, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string xLabel, Color color, double? yLimit = null, ChartStyle style = ChartStyle.Line)
    {
        PointSet points = new() { XSeries = xValues, YSeries = yValues };
        int total = Math.Min(points.XSeries.Count, points.YSeries.Count);
        // Only indices whose point passes IsFinitePoint are drawn or used for ranges; fewer than
        // two leave nothing to connect.
        List<int> valid = Enumerable.Range(0, total).Where(points.IsFinitePoint).ToList();
        if (valid.Count < 2) return false;
        double dataMin = valid.Min(points.ReadX), dataMax = valid.Max(points.ReadXFast);
        double xMin, xMax;
        double? xStep = null;
        switch (style)
        {
            case ChartStyle.Bar:
                // Bar style pads the data by .05 on each side with .05 ticks.
                xMin = dataMin - .05; xMax = dataMax + .05; xStep = .05; break;
            case ChartStyle.Spectrum:
                // Spectrum style snaps outward to multiples of 10: data 23..87 gives 20..90. A
                // single value of 30 gives 30..30, which the next line widens to 30..40.
                xMin = Math.Floor(dataMin / 10) * 10; xMax = Math.Ceiling(dataMax / 10) * 10;
                if (xMax <= xMin + 1e-12) xMax = xMin + 10; xStep = 10; break;
            case ChartStyle.Profile:
                xMin = dataMin - 1; xMax = dataMax + 1; xStep = 1; break;
            default:
                (xMin, xMax, _) = NiceRange(dataMin, dataMax, !string.Equals(xLabel, Resources.Messages.UnanchoredAxisTitle(), StringComparison.OrdinalIgnoreCase));
                if (xMin > 0 && !string.Equals(xLabel, Resources.Messages.UnanchoredAxisTitle(), StringComparison.OrdinalIgnoreCase)) xMin = 0;
                break;
        }

        // Any range that came out non-finite or empty falls back to the data span padded by .5,
        // and to at least one unit wide.
        if (!double.IsFinite(xMin) || !double.IsFinite(xMax) || xMax <= xMin) { xMin = dataMin - .5; xMax = dataMax + .5; if (xMax <= xMin) xMax = xMin + 1; }
        // The depth axis starts at 0 and ends at a positive finite yLimit when one is given,
        // otherwise at the largest y; a non-positive end becomes 1.
        double yStart = 0, yEnd = yLimit is > 0 && double.IsFinite(yLimit.Value) ? yLimit.Value : valid.Max(points.ReadY); if (yEnd <= 0) yEnd = 1;
        using Pen pen = new(color, 1.8f);
        using Brush markerBrush = new SolidBrush(color);
        PointF? previous = null;
        foreach (int ii in valid)
        {
            float x = plot.Left + (float)((xValues[ii] - xMin) / (xMax - xMin) * plot.Width);
            // Adding from plot.Top puts depth 0 at the top and deeper values lower.
            float y = plot.Top + (float)((yValues[ii] - yStart) / (yEnd - yStart) * plot.Height);
            PointF point = new(x, y);
            if (previous is { } p) graphics.DrawLine(pen, p, point);
            graphics.FillEllipse(markerBrush, x - 2, y - 2, 4, 4);
            previous = point;
        }

        // invertY is passed so the grid's y labels follow the same top-down mapping as the points
        // above.
        DrawGridAndAxes(graphics, plot, font, brush, xMin, xMax, yStart, yEnd, xLabel, Resources.Messages.DepthAxisTitle(), true, false, false, null, null, xStep);
        return true;
    }

    private bool DrawProfilePlot(Graphics graphics, RectangleF plot, Font font, Brush brush, AnalysisResult5 group, double maxDistance)
    {
        if (group.Points.Count == 0) return false;
        // Picks are grouped into shots by Columns and drawn in ascending key order; the shot with
        // the largest key gets the thick pen.
        List<IGrouping<int, Event>> shots = group.Points.GroupBy(pick => pick.Columns).OrderBy(shot => shot.Key).ToList();
        if (shots.Count == 0) return false;
        // Time runs along x here from 0, with .01 used when no pick height is finite.
        double maxTime = shots.SelectMany(shot => shot).Select(pick => pick.Height).Where(double.IsFinite).DefaultIfEmpty(.01).Max();
        (double timeMin, double timeMax, _) = NiceRange(0, maxTime);
        if (timeMax <= timeMin) timeMax = timeMin + .01;
        // Distance runs from 0 down the plot and spans at least 1 unit.
        double distanceMin = 0, distanceMax = Math.Max(1, maxDistance);
        DrawGridAndAxes(graphics, plot, font, brush, timeMin, timeMax, distanceMin, distanceMax, Resources.Messages.HorizontalAxisTitle(), Resources.Messages.DepthAxisTitle(), true);
        // Colors repeat after 15 shots through the modulo below.
        Color[] colors = [Color.DeepSkyBlue, Color.SaddleBrown, Color.SeaGreen, Color.YellowGreen, Color.DeepPink, Color.DarkOrange, Color.HotPink, Color.MediumPurple, Color.Red, Color.Teal, Color.SteelBlue, Color.DarkGoldenrod, Color.ForestGreen, Color.OliveDrab, Color.MediumVioletRed];
        int colorIndex = 0;
        foreach (IGrouping<int, Event> shot in shots)
        {
            List<Event> rows = shot.OrderBy(pick => pick.Rows).ToList();
            if (rows.Count == 0) continue;
            Color color = colors[colorIndex % colors.Length];
            using Pen pen = new(color, shot.Key == shots[^1].Key ? 2.2f : 1.1f);
            PointF? previous = null;
            foreach (Event row in rows)
            {
                MatchByLimitFilter filter = new() { TargetLimit = row };
                // Picks with no matching layer are skipped without resetting the previous point,
                // so the line joins the neighbouring drawn picks.
                int sourceIndex = Layers.FindIndex(filter.MatchesLimit);
                if (sourceIndex < 0) continue;
                double sourceDistance = Layers[sourceIndex].GetMidpoint();
                // The 1e-12 floor keeps a zero span from dividing by zero.
                float x = plot.Left + (float)((row.Height - timeMin) / Math.Max(1e-12, timeMax - timeMin) * plot.Width);
                float y = plot.Top + (float)((sourceDistance - distanceMin) / Math.Max(1e-12, distanceMax - distanceMin) * plot.Height);
                PointF point = new(x, y);
                if (previous is { } p) graphics.DrawLine(pen, p, point);
                previous = point;
            }

            string label = $"{Resources.Messages.ShotLabelPrefix()}{shot.Key}";
            using Brush labelBrush = new SolidBrush(color);
            // Shot labels form a grid of 8 per row, 72 pixels wide and 16 tall: colorIndex 10
            // lands in column 2, row 1.
            graphics.DrawString(Lang.Translate(label), font, labelBrush, plot.Left + 6 + (colorIndex % 8) * 72, plot.Top + 5 + (colorIndex / 8) * 16);
            colorIndex++;
        }

        return true;
    }

    private static void DrawGridAndAxes(Graphics graphics, RectangleF plot, Font font, Brush brush, double xMin, double xMax, double yMin, double yMax, string xLabel, string yLabel, bool invertY, bool logX = false, bool logY = false, double? yMajorStep = null, double? yMinorStep = null, double? xMajorStep = null)
    {
        // X ticks come from log decades, a fixed step when xMajorStep is positive, or the tick
        // generator sized by GetTickCount for the plot width.
        List<double> xValues = logX ? LogTicks(xMin, xMax) : xMajorStep is > 0 ? LinearTicks(xMin, xMax, xMajorStep.Value) : global::Dialogs.TickGenerator.ComputeTickValues(xMin, xMax, GetTickCount(plot.Width));
        var columns = new List<float>();
        var columnLabels = new List<string>();
        foreach (double value in xValues)
        {
            float x = ValueToPixel(value, xMin, xMax, plot.Left, plot.Right, logX, false);
            using Pen grid = new(Color.FromArgb(225, 230, 236));
            graphics.DrawLine(grid, x, plot.Top, x, plot.Bottom);
            // A fixed step sets the decimals from the step size, so all labels on the axis share
            // one precision.
            string text = xMajorStep is > 0 ? FormatWithPrecision(value, xMajorStep.Value) : FormatTickLabel(value);
            columns.Add(x);
            columnLabels.Add(Lang.Translate(text));
        }

        // X labels are collected first and drawn together just below the plot so overlapping ones
        // can be handled as a set.
        DrawNonOverlappingLabels(graphics, font, brush, columns, columnLabels, plot.Bottom + 2);

        if (!logY && yMinorStep is > 0)
        {
            // The minor grid starts at the first step multiple at or above yMin, with a small
            // tolerance so a yMin already on a multiple is kept.
            double start = Math.Ceiling(yMin / yMinorStep.Value - 1e-10) * yMinorStep.Value;
            using Pen minorGrid = new(Color.FromArgb(238, 241, 245));
            for (double value = start; value <= yMax + yMinorStep.Value * 1e-8; value += yMinorStep.Value)
            {
                if (yMajorStep is > 0)
                {
                    double ratio = value / yMajorStep.Value;
                    // Minor lines that coincide with a major tick within 1e-7 are skipped so they
                    // are not drawn twice.
                    if (Math.Abs(ratio - Math.Round(ratio)) < 1e-7) continue;
                }

                // The net mapping is fromEnd = !invertY: without inversion yMin sits at
                // plot.Bottom, with it yMin sits at plot.Top.
                float y = ValueToPixel(value, yMin, yMax, plot.Top, plot.Bottom, false, !invertY);
                if (invertY) y = ValueToPixel(value, yMin, yMax, plot.Top, plot.Bottom, false, false);
                graphics.DrawLine(minorGrid, plot.Left, y, plot.Right, y);
            }
        }

        // Tick count scales with how many 1.8-line-high labels fit, held between 2 and 8. A
        // 50-pixel plot with a 12-pixel font gives floor(50 / 21.6) + 1 = 3.
        int divisions = Math.Clamp((int)Math.Floor(plot.Height / Math.Max(1, font.GetHeight(graphics) * 1.8f)) + 1, 2, 8);
        List<double> values = logY ? LogTicks(yMin, yMax) : yMajorStep is > 0 ? LinearTicks(yMin, yMax, yMajorStep.Value) : global::Dialogs.TickGenerator.ComputeTickValues(yMin, yMax, divisions);
        var rows = new List<float>();
        var labels = new List<string>();
        foreach (double value in values)
        {
            float y = ValueToPixel(value, yMin, yMax, plot.Top, plot.Bottom, logY, !invertY);
            if (invertY) y = ValueToPixel(value, yMin, yMax, plot.Top, plot.Bottom, logY, false);
            using Pen grid = new(Color.FromArgb(225, 230, 236));
            graphics.DrawLine(grid, plot.Left, y, plot.Right, y);
            rows.Add(y);
            labels.Add(Lang.Translate(FormatTickLabel(value)));
        }

        DrawLabelsByPosition(graphics, font, brush, rows, labels, plot.Left - 4);
    }

    /// <summary>
    /// Maps a value into the pixel span from start to end as a 0..1 ratio of its range; fromEnd
    /// measures from end instead. With min 0, max 10, start 100 and end 300, the value 2 maps to
    /// 140, or to 260 with fromEnd.
    /// </summary>
    private static float ValueToPixel(double value, double min, double max, float start, float end, bool logarithmic, bool fromEnd)
    {
        double ratio;
        if (logarithmic)
        {
            // In log mode, the min, max and value are each floored to stay positive and avoid a
            // zero-width range before taking logs. Values below min map to the start.
            double logMin = Math.Log10(Math.Max(min, double.Epsilon));
            double logMax = Math.Log10(Math.Max(max, min * 1.000001));
            ratio = (Math.Log10(Math.Max(value, min)) - logMin) / Math.Max(1e-12, logMax - logMin);
        }
        else ratio = (value - min) / Math.Max(1e-12, max - min);
        // The clamp keeps far out-of-range values from producing pixel coordinates that overflow
        // float drawing.
        ratio = Math.Clamp(ratio, -1000, 1000);
        return fromEnd ? end - (float)ratio * (end - start) : start + (float)ratio * (end - start);
    }

    /// <summary>
    /// Rounds a positive range outward to whole powers of ten, spanning at most the given number of
    /// decades below max.
    /// </summary>
    private static (double Min, double Max) ComputeLogRange(double min, double max, int decades)
    {
        // A missing or non-positive max gives the fixed range 1e-6..1.
        if (!double.IsFinite(max) || max <= 0) return (1e-6, 1);
        double lower = double.IsFinite(min) && min > 0 ? min : max / Math.Pow(10, decades);
        // For example min .003, max 250 and 3 decades: lower is raised to 250 / 1000 = .25, giving
        // .1..1000.
        lower = Math.Max(lower, max / Math.Pow(10, decades));
        double rangeMin = Math.Pow(10, Math.Floor(Math.Log10(lower)));
        double rangeMax = Math.Pow(10, Math.Ceiling(Math.Log10(max)));
        if (rangeMax <= rangeMin) rangeMax = rangeMin * 10;
        return (rangeMin, rangeMax);
    }

    private static List<double> LinearTicks(double min, double max, double step)
    {
        var result = new List<double>();
        if (!double.IsFinite(min) || !double.IsFinite(max) || !double.IsFinite(step) || step <= 0 || max < min) return result;
        // For min .13, max 1 and step .25, start is ceil(.52) * .25 = .25, giving ticks .25, .5,
        // .75 and 1.
        double start = Math.Ceiling(min / step - 1e-10) * step;
        // At most 200 ticks are produced, and a value within step * 1e-10 of zero is stored as
        // exactly 0 to avoid labels like -0.
        for (double value = start; value <= max + step * 1e-8 && result.Count < 200; value += step) result.Add(Math.Abs(value) < step * 1e-10 ? 0 : value);
        return result;
    }

    private static List<double> LogTicks(double min, double max)
    {
        var result = new List<double>();
        // A non-positive min or an empty range yields no ticks.
        if (min <= 0 || max <= min) return result;
        // Ticks are the powers of ten inside the range, at most 20. The range's own ends are added
        // when they are not powers, so 3..2000 gives 3, 10, 100, 1000 and 2000.
        int start = (int)Math.Ceiling(Math.Log10(min) - 1e-10);
        int end = (int)Math.Floor(Math.Log10(max) + 1e-10);
        for (int ii = start; ii <= end && result.Count < 20; ii++) result.Add(Math.Pow(10, ii));
        if (result.Count == 0 || Math.Abs(result[0] - min) / min > 1e-8) result.Insert(0, min);
        if (Math.Abs(result[^1] - max) / max > 1e-8) result.Add(max);
        return result.Distinct().OrderBy(value => value).ToList();
    }

    /// <summary>
    /// Widens a range outward to multiples of a 1-2-5 step aimed at about seven divisions, and
    /// returns that step as well.
    /// </summary>
    private static (double Min, double Max, double DivisionSize) NiceRange(double min, double max, bool anchorZero = true)
    {
        // Non-finite input gives 0..1 with .2 divisions, and reversed bounds are swapped.
        if (!double.IsFinite(min) || !double.IsFinite(max)) return (0, 1, .2);
        if (max < min) (min, max) = (max, min);
        // A zero-width range is padded by 10% of its magnitude, or by 1e-6, so a step can be
        // computed.
        if (Math.Abs(max - min) < 1e-14) { double pad = Math.Max(1e-6, Math.Abs(max) * .1); min -= pad; max += pad; }
        double divSize = NiceStep2((max - min) / 7);
        double nmin, nmax;
        // With anchoring, all-positive data starts at 0. For 3..47 the step is NiceStep2(44 / 7 ≈
        // 6.29) = 10, giving 0..50. A bound already on a step multiple gets one extra division, so
        // max 50 gives 0..60.
        if (min >= 0 && anchorZero) { nmin = 0; nmax = Math.Ceiling(max / divSize - 1e-12) * divSize; if (Math.Abs(nmax - max) <= divSize * 1e-8) nmax += divSize; }
        else if (max <= 0 && anchorZero) { nmax = 0; nmin = Math.Floor(min / divSize + 1e-12) * divSize; if (Math.Abs(nmin - min) <= divSize * 1e-8) nmin -= divSize; }
        else { nmin = Math.Floor(min / divSize + 1e-12) * divSize; nmax = Math.Ceiling(max / divSize - 1e-12) * divSize; if (Math.Abs(nmin - min) <= divSize * 1e-8) nmin -= divSize; if (Math.Abs(nmax - max) <= divSize * 1e-8) nmax += divSize; }
        if (nmax <= nmin) nmax = nmin + divSize;
        return (nmin, nmax, divSize);
    }

    private static double NiceStep2(double value)
    {
        if (!double.IsFinite(value) || value <= 0) return 1;
        // Rounds up to 1, 2, 5 or 10 times the value's power of ten: .34 has power .1 and fraction
        // 3.4, giving .5.
        double pow = Math.Pow(10, Math.Floor(Math.Log10(value)));
        double frac = value / pow;
        return (frac <= 1.0000001 ? 1 : frac <= 2.0000001 ? 2 : frac <= 5.0000001 ? 5 : 10) * pow;
    }

    private static string FormatWithPrecision(double value, double step)
    {
        // The thresholds sit just under 1, .1, .01 and .001 so a step computed as .0999999 still
        // gets one decimal.
        if (step >= .999999999999) return value.ToString(Resources.Messages.NoDecimalsFormat(), GetNumberFormat());
        if (step >= .099999999999) return value.ToString(Resources.Messages.OneDecimalFormat(), GetNumberFormat());
        if (step >= .009999999999) return value.ToString(Resources.Messages.TwoDecimalsFormat(), GetNumberFormat());
        if (step >= .000999999999) return value.ToString(Resources.Messages.ThreeDecimalsFormat(), GetNumberFormat());
        return value.ToString(Resources.Messages.FourDecimalsFormat(), GetNumberFormat());
    }

    private static string FormatTickLabel(double value)
    {
        double abs = Math.Abs(value);
        // Magnitudes of 1000 or more and non-zero ones below .001 use the compact format; zero
        // falls through to SmallNumberFormat.
        if (abs >= 1000 || (abs > 0 && abs < .001)) return value.ToString(Resources.Messages.CompactNumberFormat(), GetNumberFormat());
        if (abs >= 100) return value.ToString(Resources.Messages.NoDecimalsFormat(), GetNumberFormat());
        if (abs >= 10) return value.ToString(Resources.Messages.OneDecimalFormat(), GetNumberFormat());
        return value.ToString(Resources.Messages.SmallNumberFormat(), GetNumberFormat());
    }

    private void UpdateControlsEnabled()
    {
        // The three buttons are enabled together, only when data is loaded and both Layers and
        // groupsByName are non-empty.
        bool ok = HasData && Layers.Count > 0 && groupsByName.Count > 0;
        PrimaryButton!.Enabled = PrintSheetStopButton!.Enabled = PrintSheetPauseButton!.Enabled = ok;
    }
}
