/*
 * Draws depth profiles onto a chart rectangle and saves the named profile records to a JSON file.
 * Each drawing method drops NaN samples, sorts intervals by start depth and scales values
 * horizontally through the AxisScale from CreateAxisTicks. Depth runs vertically from 0 at
 * rect.Top to the deepest layer bottom at the rect's bottom. Series lines are drawn first, then
 * the tick labels and depth labels, then any legend, so text lands on top of the curves.
 * SaveProfiles takes a sorted snapshot of entriesByName, writes it to the path from
 * GetDataFilePath, and reports any failure in an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Plots two series in one panel: a primary series of constant-value intervals in blue and a
    /// secondary series of linearly varying intervals in pink. Both share one horizontal value
    /// scale built from the combined range of the two series.
    /// </summary>
    private void DrawDualSeries(Graphics g, RectangleF rect, Font smallFont, Brush textBrush,
        IEnumerable<(double Start, double End, double Value)> primaryValues,
        IEnumerable<(double Start, double End, double StartValue, double EndValue)> secondaryValues,
        string unit, string primaryLabel, string secondaryLabel)
    {
        List<(double Start, double End, double Value)> primaryRaw = primaryValues.Where(v => !double.IsNaN(v.Value)).OrderBy(v => v.Start).ToList();
        // An interval is kept only if both of its end values are numbers, so one NaN end drops the
        // whole interval.
        List<(double Start, double End, double StartValue, double EndValue)> secondaryRaw = secondaryValues.Where(v => !double.IsNaN(v.StartValue) && !double.IsNaN(v.EndValue)).OrderBy(v => v.Start).ToList();
        if (primaryRaw.Count == 0 && secondaryRaw.Count == 0)
        {
            return;
        }

        // The deepest layer bottom sets the full vertical extent; the 1e-9 floor keeps the depth
        // division in ToPoint from dividing by zero when every bottom is 0.
        double layerMax = Math.Max(1e-9, Layers.Max(layer => layer.GetBottomDepth()));
        // Starting at opposite infinities lets whichever series is non-empty set the range; the
        // early return above guarantees at least one does.
        double min = double.PositiveInfinity;
        double max = double.NegativeInfinity;
        if (primaryRaw.Count > 0)
        {
            min = Math.Min(min, primaryRaw.Min(v => v.Value));
            max = Math.Max(max, primaryRaw.Max(v => v.Value));
        }

        if (secondaryRaw.Count > 0)
        {
            min = Math.Min(min, secondaryRaw.Min(v => Math.Min(v.StartValue, v.EndValue)));
            max = Math.Max(max, secondaryRaw.Max(v => Math.Max(v.StartValue, v.EndValue)));
        }

        AxisScale scale = CreateAxisTicks(g, rect, smallFont, min, max, false);
        double axisMin = scale.GetMinValue();
        double axisMax = scale.GetMaxValue();

        // Maps (depth, value) to pixels; e.g. rect.Left 10, width 200, axis 0..50, value 25 gives
        // x 110, and rect.Top 0, height 400, depth 5, layerMax 20 gives y 100.
        PointF ToPoint(double depth, double value)
        {
            float x = rect.Left + (float)((value - axisMin) / (axisMax - axisMin) * rect.Width);
            float y = rect.Top + (float)(depth / layerMax * rect.Height);
            return new PointF(x, y);
        }

        // The secondary series is drawn before the primary, so the blue line covers the pink where
        // they overlap.
        if (secondaryRaw.Count > 0)
        {
            List<(double Depth, double Value)> points = new();
            foreach ((double start, double end, double startValue, double endValue) in secondaryRaw)
            {
                if (points.Count == 0)
                {
                    points.Add((start, startValue));
                }
                else
                {
                    (double lastDepth, double lastValue) = points[^1];
                    // Touching intervals share a vertex: (0,2,1→3) then (2,4,3→6) yields
                    // (0,1),(2,3),(4,6). A gap or a jump in value adds a separate start point,
                    // giving a straight connector.
                    if (Math.Abs(lastDepth - start) > 1e-8 || Math.Abs(lastValue - startValue) > 1e-12)
                    {
                        points.Add((start, startValue));
                    }
                }

                points.Add((end, endValue));
            }

            using Pen pen = new(Color.DeepPink, 1.8f);
            PointF[] path = points.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
            // DrawLines needs at least two points; a single interval already gives two, so this
            // only matters if no point was collected.
            if (path.Length > 1)
            {
                g.DrawLines(pen, path);
            }
        }

        if (primaryRaw.Count > 0)
        {
            List<(double Depth, double Value)> points = new();
            foreach ((double start, double end, double value) in primaryRaw)
            {
                // Builds a step line: (0,2,5) then (2,4,7) yields (0,5),(2,5),(2,7),(4,7), where
                // the repeated depth 2 makes a horizontal jump at the boundary. A start matching
                // the previous end in both depth and value is skipped.
                if (points.Count == 0 || Math.Abs(points[^1].Depth - start) > 1e-8 || Math.Abs(points[^1].Value - value) > 1e-12)
                {
                    points.Add((start, value));
                }

                points.Add((end, value));
            }

            using Pen pen = new(Color.RoyalBlue, 1.8f);
            PointF[] path = points.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
            if (path.Length > 1)
            {
                g.DrawLines(pen, path);
            }
        }

        // Depth labels use layerMax, the same extent ToPoint uses, so labels and curves line up.
        DrawAxisTicks(g, rect, smallFont, textBrush, scale);
        DrawValueAxis(g, rect, smallFont, textBrush, layerMax);

        using Font legendFont = new(smallFont.FontFamily, Math.Max(6.5f, smallFont.Size - 0.5f));
        float y = rect.Top + 2;
        g.FillRectangle(Brushes.RoyalBlue, rect.Left + 4, y + 3, 10, 2);
        g.DrawString(Lang.Translate(primaryLabel), legendFont, Brushes.RoyalBlue, rect.Left + 17, y - 2);
        // The second legend row sits one legend-font line plus a pixel below the first.
        y += legendFont.Height + 1;
        g.FillRectangle(Brushes.DeepPink, rect.Left + 4, y + 3, 10, 2);
        g.DrawString(Lang.Translate(secondaryLabel), legendFont, Brushes.DeepPink, rect.Left + 17, y - 2);
    }

    /// <summary>
    /// Variant where both series hold constant-value intervals. Both are turned into step lines by
    /// ToStepPoints, and the primary series also gets dots at its sample depths.
    /// </summary>
    private void DrawDualSeries(Graphics g, RectangleF rect, Font smallFont, Brush textBrush,
        IEnumerable<(double Start, double End, double Value)> primaryValues,
        IEnumerable<(double Start, double End, double Value)> secondaryValues,
        string unit, string primaryLabel, string secondaryLabel)
    {
        List<(double Start, double End, double Value)> primaryRaw = primaryValues
            .Where(v => !double.IsNaN(v.Value))
            .OrderBy(v => v.Start)
            .ToList();
        List<(double Start, double End, double Value)> secondaryRaw = secondaryValues
            .Where(v => !double.IsNaN(v.Value))
            .OrderBy(v => v.Start)
            .ToList();

        if (primaryRaw.Count == 0 && secondaryRaw.Count == 0)
        {
            return;
        }

        double layerMax = Math.Max(1e-9, Layers.Max(layer => layer.GetBottomDepth()));
        // Each side gives its own minimum, or +∞ when empty, so the empty series never wins the
        // combined Math.Min; max works the same way with -∞.
        double min = Math.Min(primaryRaw.Count > 0 ? primaryRaw.Min(v => v.Value) : double.PositiveInfinity,
            secondaryRaw.Count > 0 ? secondaryRaw.Min(v => v.Value) : double.PositiveInfinity);
        double max = Math.Max(primaryRaw.Count > 0 ? primaryRaw.Max(v => v.Value) : double.NegativeInfinity,
            secondaryRaw.Count > 0 ? secondaryRaw.Max(v => v.Value) : double.NegativeInfinity);
        AxisScale scale = CreateAxisTicks(g, rect, smallFont, min, max, false);
        double axisMin = scale.GetMinValue();
        double axisMax = scale.GetMaxValue();

        PointF ToPoint(double depth, double value)
        {
            float x = rect.Left + (float)((value - axisMin) / (axisMax - axisMin) * rect.Width);
            float y = rect.Top + (float)(depth / layerMax * rect.Height);
            return new PointF(x, y);
        }

        List<(double Depth, double Value)> secondary = ToStepPoints(secondaryRaw);
        List<(double Depth, double Value)> primary = ToStepPoints(primaryRaw);

        // Secondary first, then primary on top, as in the other overload.
        if (secondary.Count > 0)
        {
            using Pen pen = new(Color.DeepPink, 1.8f);
            PointF[] path = secondary.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
            if (path.Length > 1)
            {
                g.DrawLines(pen, path);
            }
        }

        if (primary.Count > 0)
        {
            using Pen pen = new(Color.RoyalBlue, 1.8f);
            PointF[] path = primary.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
            if (path.Length > 1)
            {
                g.DrawLines(pen, path);
            }

            // One dot at the start depth of each primary interval, plus one at the last interval's
            // end below, marks every sample boundary of the step line.
            foreach ((double start, double _, double value) in primaryRaw)
            {
                PointF p = ToPoint(start, value);
                g.FillEllipse(Brushes.RoyalBlue, p.X - 1.6f, p.Y - 1.6f, 3.2f, 3.2f);
            }

            (double _, double lastEnd, double lastValue) = primaryRaw[^1];
            PointF last = ToPoint(lastEnd, lastValue);
            g.FillEllipse(Brushes.RoyalBlue, last.X - 1.6f, last.Y - 1.6f, 3.2f, 3.2f);
        }

        DrawAxisTicks(g, rect, smallFont, textBrush, scale);
        DrawValueAxis(g, rect, smallFont, textBrush, layerMax);

        using Font legendFont = new(smallFont.FontFamily, Math.Max(6.5f, smallFont.Size - 0.5f));
        float y = rect.Top + 2;
        g.FillRectangle(Brushes.RoyalBlue, rect.Left + 4, y + 3, 10, 2);
        g.DrawString(Lang.Translate(primaryLabel), legendFont, Brushes.RoyalBlue, rect.Left + 17, y - 2);
        y += legendFont.Height + 1;
        g.FillRectangle(Brushes.DeepPink, rect.Left + 4, y + 3, 10, 2);
        g.DrawString(Lang.Translate(secondaryLabel), legendFont, Brushes.DeepPink, rect.Left + 17, y - 2);
    }

    /// <summary>
    /// Plots one series of constant-value intervals as a blue step line with a dot at each interval
    /// start and at the final end depth.
    /// </summary>
    private void DrawCurveSeries(Graphics g, RectangleF rect, Font smallFont, Brush textBrush,
        IEnumerable<(double Start, double End, double Value)> values,
        string unit)
    {
        List<(double Start, double End, double Value)> ordered = values
            .Where(v => !double.IsNaN(v.Value))
            .OrderBy(v => v.Start)
            .ToList();
        if (ordered.Count == 0)
        {
            return;
        }

        double layerMax = Math.Max(1e-9, Layers.Max(layer => layer.GetBottomDepth()));
        // The axis range comes only from this series, since the empty case has already returned.
        AxisScale scale = CreateAxisTicks(g, rect, smallFont, ordered.Min(v => v.Value), ordered.Max(v => v.Value), false);
        double axisMin = scale.GetMinValue();
        double axisMax = scale.GetMaxValue();

        PointF ToPoint(double depth, double value)
        {
            float x = rect.Left + (float)((value - axisMin) / (axisMax - axisMin) * rect.Width);
            float y = rect.Top + (float)(depth / layerMax * rect.Height);
            return new PointF(x, y);
        }

        List<(double Depth, double Value)> points = new();
        foreach ((double start, double end, double value) in ordered)
        {
            // Same step-building rule as the primary series above: a new start point only when
            // depth or value differs from the last point.
            if (points.Count == 0 || Math.Abs(points[^1].Depth - start) > 1e-8 || Math.Abs(points[^1].Value - value) > 1e-12)
            {
                points.Add((start, value));
            }

            points.Add((end, value));
        }

        using Pen pen = new(Color.RoyalBlue, 1.8f);
        PointF[] path = points.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
        if (path.Length > 1)
        {
            g.DrawLines(pen, path);
        }

        foreach ((double start, double _, double value) in ordered)
        {
            PointF p = ToPoint(start, value);
            g.FillEllipse(Brushes.RoyalBlue, p.X - 1.7f, p.Y - 1.7f, 3.4f, 3.4f);
        }

        (double _, double lastEnd, double lastValue) = ordered[^1];
        PointF last = ToPoint(lastEnd, lastValue);
        g.FillEllipse(Brushes.RoyalBlue, last.X - 1.7f, last.Y - 1.7f, 3.4f, 3.4f);

        DrawAxisTicks(g, rect, smallFont, textBrush, scale);
        DrawValueAxis(g, rect, smallFont, textBrush, layerMax);
    }

    /// <summary>
    /// Plots one series of linearly varying intervals as a blue polyline with a dot on every
    /// vertex. Unlike the other series methods, it passes true to CreateAxisTicks.
    /// </summary>
    private void DrawCurveSeries(Graphics g, RectangleF rect, Font smallFont, Brush textBrush,
        IEnumerable<(double Start, double End, double StartValue, double EndValue)> values,
        string unit)
    {
        List<(double Start, double End, double StartValue, double EndValue)> ordered = values
            .Where(v => !double.IsNaN(v.StartValue) && !double.IsNaN(v.EndValue))
            .OrderBy(v => v.Start)
            .ToList();
        if (ordered.Count == 0)
        {
            return;
        }

        double layerMax = Math.Max(1e-9, Layers.Max(layer => layer.GetBottomDepth()));
        // The range covers both ends of every interval, since either end may hold the extreme
        // value.
        double min = ordered.Min(v => Math.Min(v.StartValue, v.EndValue));
        double max = ordered.Max(v => Math.Max(v.StartValue, v.EndValue));
        AxisScale scale = CreateAxisTicks(g, rect, smallFont, min, max, true);
        double axisMin = scale.GetMinValue();
        double axisMax = scale.GetMaxValue();

        PointF ToPoint(double depth, double value)
        {
            float x = rect.Left + (float)((value - axisMin) / (axisMax - axisMin) * rect.Width);
            float y = rect.Top + (float)(depth / layerMax * rect.Height);
            return new PointF(x, y);
        }

        List<(double Depth, double Value)> points = new();
        foreach ((double start, double end, double startValue, double endValue) in ordered)
        {
            // The start point is merged with the previous end when they agree, here with a value
            // tolerance of 1e-9 rather than 1e-12.
            if (points.Count == 0 || Math.Abs(points[^1].Depth - start) > 1e-8 || Math.Abs(points[^1].Value - startValue) > 1e-9)
            {
                points.Add((start, startValue));
            }

            points.Add((end, endValue));
        }

        using Pen pen = new(Color.RoyalBlue, 1.8f);
        PointF[] path = points.Select(p => ToPoint(p.Depth, p.Value)).ToArray();
        if (path.Length > 1)
        {
            g.DrawLines(pen, path);
        }

        // Dots go on the pixel path itself, so merged boundaries get one dot and gaps or jumps get
        // two.
        foreach (PointF point in path)
        {
            g.FillEllipse(Brushes.RoyalBlue, point.X - 1.5f, point.Y - 1.5f, 3f, 3f);
        }

        DrawAxisTicks(g, rect, smallFont, textBrush, scale);
        DrawValueAxis(g, rect, smallFont, textBrush, layerMax);
    }

    /// <summary>
    /// Writes six depth labels at equal fifths of the panel height. Each label is right-aligned 3
    /// px left of the rect and vertically centred on its level.
    /// </summary>
    private static void DrawValueAxis(Graphics g, RectangleF rect, Font smallFont, Brush textBrush, double max)
    {
        for (int i = 0; i <= 5; i++)
        {
            // With max 20 the labels read 0, 4, 8, 12, 16 and 20 from top to bottom.
            double value = max * i / 5.0;
            float y = rect.Top + rect.Height * i / 5f;
            string label = value.ToString(Resources.Messages.DepthLabelFormat(), GetFormatProvider());
            // The size is measured on the translated text, the same string that is drawn, so the
            // right alignment holds after translation.
            SizeF labelSize = g.MeasureString(Lang.Translate(label), smallFont);
            g.DrawString(Lang.Translate(label), smallFont, textBrush, rect.Left - labelSize.Width - 3, y - labelSize.Height / 2);
        }
    }

    /// <summary>
    /// Returns the profiles file path inside the OrtakKullaniciKoku.Conf folder, trying to create
    /// that folder first.
    /// </summary>
    private static string GetDataFilePath()
    {
        string folder = OrtakKullaniciKoku.Conf;
        try
        {
            // Any exception while creating the folder is ignored here; if the folder is still
            // missing, the later file write throws instead.
            Directory.CreateDirectory(folder);
        }
        catch
        {
        }

        return Path.Combine(folder, Resources.Messages.ProfilesFileName());
    }

    /// <summary>
    /// Builds a ProfileFile from entriesByName and overwrites the profiles file with it as compact
    /// JSON. Any exception, from serialising or from writing, is logged and shown through
    /// MessageDialogs rather than passed to the caller.
    /// </summary>
    private void SaveProfiles()
    {
        try
        {
            ProfileFile snapshot = new();
            // Entries are written in case-insensitive name order, so the file content does not
            // depend on dictionary order.
            foreach (KeyValuePair<string, SeismicRecord> kvp in entriesByName.OrderBy(k => k.Key, StringComparer.OrdinalIgnoreCase))
            {
                string name = kvp.Key;
                SeismicRecord data = kvp.Value;
                // Offsets are stored when present, otherwise Readings; a record with neither is
                // left out of the file.
                IReadOnlyList<double> depths = data.Offsets.Count > 0 ? data.Offsets : data.Readings;
                if (depths.Count == 0)
                {
                    continue;
                }

                List<ProfileEntry> entries = snapshot.Layers;
                ProfileEntry entry = new();
                entry.Name = name;
                entry.Code = data.Code;
                entry.Thickness = data.Depth;
                entry.Unit = data.Remark;
                // The highlight colour is stored as its packed ARGB integer.
                entry.Index = data.HighlightColor.ToArgb();
                entry.IsSaturated = false;
                // Samples are stored as an empty list when HasLinearValues matches them to the
                // linear sequence for this depth and count, copied when their count matches, and
                // otherwise replaced by BuildLinearValues for that count and depth.
                entry.Depths = HasLinearValues(data.Samples, data.Depth, depths.Count) ? new List<double>() : data.Samples.Count == depths.Count ? new List<double>(data.Samples) : BuildLinearValues(depths.Count, data.Depth);
                entry.Values = new List<double>(depths);
                entries.Add(entry);
            }

            snapshot.CreatedAt = DateTime.UtcNow;
            // AllowNamedFloatingPointLiterals lets NaN and infinity values be written as the named
            // literals "NaN" or "Infinity" instead of making the serializer throw.
            string json = JsonSerializer.Serialize(snapshot, new JsonSerializerOptions
            {
                WriteIndented = false,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
            });
            // The whole file is replaced on each save.
            File.WriteAllText(GetDataFilePath(), json);
        }
        catch (Exception ex)
        {
            MessageDialogs.LogAndShowError(this, Resources.Messages.ProfilesSaveErrorSource(), Resources.Messages.ProfilesSaveErrorTitle(), Resources.Messages.ProfilesSaveErrorText(), ex);
        }
    }

    /// <summary>
    /// Checks whether every value matches MultiplyByStep(i, maxDepth) at its index within a
    /// tolerance proportional to maxDepth.
    /// </summary>
    private static bool HasLinearValues(IReadOnlyList<double> values, double maxDepth, int expectedCount)
    {
        // Written as !(maxDepth > 0), the check also rejects a NaN depth. A count mismatch or
        // fewer than two values also returns false.
        if (!(maxDepth > 0) || values.Count != expectedCount || expectedCount < 2)
        {
            return false;
        }

        // The tolerance scales with depth: for maxDepth 10 each value may differ from its expected
        // value by at most 1e-5.
        double tolerance = maxDepth * 1e-6;
        for (int i = 0; i < expectedCount; i++)
        {
            if (Math.Abs(values[i] - MultiplyByStep(i, maxDepth)) > tolerance)
            {
                return false;
            }
        }

        return true;
    }
}
