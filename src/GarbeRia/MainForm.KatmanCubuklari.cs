/*
 * Renders the soil-layer chart panels of the main form: it decides per panel what to draw, maps
 * layer values onto plot coordinates, and paints axes, curves, bars and text with GDI+.
 * DrawCurvePanel and DrawPanelContent are per-panel entry points whose bool result tells the
 * caller whether the panel was painted. They share the form's Layers list and the resultsById
 * dictionary, which is keyed by layer number. The small getters at the end read a result's mass
 * factor or neighbour maxima and fall back to values on the layer itself when no result is stored.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns false when the panel is not one of the six it handles or the layer has no rows,
        /// so the caller can draw something else. For the detail panels, a stored analysis result
        /// takes priority over the plain curve.
        /// </summary>
        private bool DrawCurvePanel(Panel panel, Graphics graphics, RectangleF plotArea, Font font, Brush brush)
        {
            MainForm.LogPointMapper mapper = new MainForm.LogPointMapper();
            mapper.PlotArea = plotArea;
            if (panel != GreenChartPanel && panel != PinkChartPanel && panel != PrintSummaryPanel && panel != GreenDetailPanel && panel != PanelMiddle && panel != summaryPanel)
            {
                return false;
            }
            MainForm.SoilLayer3 layer = GetPanelLayer(panel);
            if (layer == null || layer.Layers().Count == 0)
            {
                return false;
            }
            MainForm.AnalysisResult4 result;
            // Only the three detail panels with a result for this layer number leave here for
            // DrawChartPanel; the rest fall through to the log-scale curve.
            if ((panel == GreenDetailPanel || panel == PanelMiddle || panel == summaryPanel) && resultsById.TryGetValue(layer.GetLayerNumber(), out result))
            {
                return DrawChartPanel(panel, graphics, mapper.PlotArea, font, brush, layer, result);
            }
            mapper.UseFirstValue = panel == GreenChartPanel || panel == GreenDetailPanel;
            mapper.UseSecondValue = panel == PinkChartPanel || panel == PanelMiddle;
            bool showLevel = panel == PrintSummaryPanel || panel == summaryPanel;
            // First-value panels use a fixed 1.0. Second-value panels use at least 5. The others
            // use at least 1 and also cover Distance, so the level line drawn later stays inside
            // the range.
            double maxValue = mapper.UseFirstValue ? 1.0 : mapper.UseSecondValue ? Math.Max(5.0, layer.Layers().Max(DelegateCache.Instance.GetPickBAlt)) : Math.Max(1.0, Math.Max(layer.Layers().Max(DelegateCache.Instance.GetPickC), layer.Distance()));
            mapper.ValueMax = mapper.UseFirstValue ? 1.0 : NiceRange(0.0, maxValue, true).Item2;
            // Both log bounds clamp their input to 1E-08 so zero or negative values cannot give an
            // infinite or NaN exponent. Example: min 0.003 gives floor(-2.52) = -3, and max 0.4
            // gives ceil(-0.40) = 0, so the axis spans three decades.
            mapper.LogMin = Math.Floor(Math.Log10(Math.Max(1E-08, layer.Layers().Min(DelegateCache.Instance.GetPickA))));
            mapper.LogMax = Math.Ceiling(Math.Log10(Math.Max(1E-08, layer.Layers().Max(DelegateCache.Instance.GetPickAAlt))));
            // When every value falls in the same power of ten (e.g. all 0.1 gives -1 and -1), the
            // range is widened by one decade so axis and point mapping never divide by zero.
            if (mapper.LogMax <= mapper.LogMin)
            {
                mapper.LogMax = mapper.LogMin + 1.0;
            }
            DrawLinearAxis(graphics, mapper.PlotArea, font, brush, 0.0, mapper.ValueMax, mapper.UseFirstValue ? Resources.Messages.cK() : (mapper.UseSecondValue ? Resources.Messages.eX() : Resources.Messages.eX()), mapper.LogMin, mapper.LogMax);
            using Pen curvePen = new Pen(mapper.UseFirstValue ? Color.ForestGreen : (mapper.UseSecondValue ? Color.DeepPink : Color.RoyalBlue), 2f);
            // MapPoint reads the flags and ranges set above, so the mapper must be fully
            // configured before this projection runs.
            PointF[] points = layer.Layers().Select(mapper.MapPoint).ToArray();
            // DrawLines needs at least two points; a single-row layer is shown only by its dot.
            if (points.Length > 1)
            {
                graphics.DrawLines(curvePen, points);
            }
            using Brush pointBrush = new SolidBrush(curvePen.Color);
            foreach (PointF point in points)
            {
                // Each dot is a 4-pixel circle centred on the mapped point.
                graphics.FillEllipse(pointBrush, point.X - 2f, point.Y - 2f, 4f, 4f);
            }
            if (showLevel)
            {
                // Distance is placed on the linear scale and clamped to the plot. Example:
                // Distance 3 with ValueMax 10 gives 0.3, so the line sits 30% of the height above
                // the bottom.
                double ratio = Math.Clamp(layer.Distance() / Math.Max(1E-12, mapper.ValueMax), 0.0, 1.0);
                float levelY = mapper.PlotArea.Bottom - (float)(ratio * (double)mapper.PlotArea.Height);
                using Pen levelPen = new Pen(Color.Firebrick, 1.5f)
                {
                    DashStyle = DashStyle.Dash
                };
                graphics.DrawLine(levelPen, mapper.PlotArea.Left, levelY, mapper.PlotArea.Right, levelY);
                string levelText = Resources.Messages.BvV() + layer.Distance().ToString(Resources.Messages.cK(), GetFormatCulture()) + Resources.Messages.BQz();
                // The label goes 16 pixels above the line but never above the plot's top edge.
                graphics.DrawString(Lang.Translate(levelText), font, Brushes.Firebrick, mapper.PlotArea.Left + 5f, Math.Max(mapper.PlotArea.Top, levelY - 16f));
            }
            string caption = $"{layer.Label()}{Resources.Messages.HN()}{layer.Notes()}{Resources.Messages.BoY()}{layer.GetMidpoint().ToString(Resources.Messages.cI(), GetFormatCulture())}{Resources.Messages.BCP()}";
            graphics.DrawString(Lang.Translate(caption), font, brush, mapper.PlotArea.Left + 5f, mapper.PlotArea.Top + 4f);
            return true;
        }
        /// <summary>
        /// The x axis is logarithmic, with one grid line per whole power of ten between logMin and
        /// logMax. The y axis is linear, with six evenly spaced grid lines from minValue to
        /// maxValue labelled with the given format.
        /// </summary>
        private static void DrawLinearAxis(Graphics graphics, RectangleF area, Font font, Brush brush, double minValue, double maxValue, string format, double logMin = -4.0, double logMax = 1.0)
        {
            using Brush background = new SolidBrush(Color.White);
            graphics.FillRectangle(background, area);
            using Pen gridPen = new Pen(Color.FromArgb(225, 230, 236));
            using Pen axisPen = new Pen(Color.FromArgb(95, 105, 115));
            List<float> labelPositions = new List<float>();
            List<string> labelTexts = new List<string>();
            // Example: logMin -3 and logMax 0 give ticks at 0.001, 0.01, 0.1 and 1. Fractional
            // bounds are rounded inward so ticks stay inside the area.
            for (int exponent = (int)Math.Ceiling(logMin); exponent <= (int)Math.Floor(logMax); exponent++)
            {
                double tickValue = Math.Pow(10.0, exponent);
                // A tick's position is its exponent's share of the log range; exponent -2 in [-3,
                // 0] lands one third of the way across.
                float x = area.Left + (float)(((double)exponent - logMin) / Math.Max(1E-12, logMax - logMin) * (double)area.Width);
                graphics.DrawLine(gridPen, x, area.Top, x, area.Bottom);
                // Values below 1E-04 and below 1E-02 each get their own resource format, and
                // larger values a third one.
                string tickText = ((tickValue < 0.0001) ? tickValue.ToString(Resources.Messages.Bvv(), GetFormatCulture()) : ((tickValue < 0.01) ? tickValue.ToString(Resources.Messages.CL(), GetFormatCulture()) : tickValue.ToString(Resources.Messages.cD(), GetFormatCulture())));
                labelPositions.Add(x);
                labelTexts.Add(Lang.Translate(tickText));
            }
            // Tick labels go just under the plot and are handed to DrawNonOverlappingLabels rather
            // than drawn one by one.
            DrawNonOverlappingLabels(graphics, font, brush, labelPositions, labelTexts, area.Bottom + 2f);
            for (int step = 0; step <= 5; step++)
            {
                // Example: min 0 and max 10 give labels 0, 2, 4, 6, 8 and 10, with step 0 at the
                // bottom edge.
                double value = minValue + (maxValue - minValue) * (double)step / 5.0;
                float y = area.Bottom - area.Height * (float)step / 5f;
                graphics.DrawLine(gridPen, area.Left, y, area.Right, y);
                string valueText = value.ToString(format, GetFormatCulture());
                SizeF textSize = graphics.MeasureString(Lang.Translate(valueText), font);
                // Each label is right-aligned 3 pixels left of the axis and vertically centred on
                // its grid line.
                graphics.DrawString(Lang.Translate(valueText), font, brush, area.Left - textSize.Width - 3f, y - textSize.Height / 2f);
            }
            // The axis lines are drawn after the grid so they stay visible on top of it.
            graphics.DrawLine(axisPen, area.Left, area.Bottom, area.Right, area.Bottom);
            graphics.DrawLine(axisPen, area.Left, area.Top, area.Left, area.Bottom);
        }
        /// <summary>
        /// Dispatches on the panel to the matching drawer. It returns false when there is no data,
        /// the panel is unknown, or the chosen series ends up empty.
        /// </summary>
        private bool DrawPanelContent(Panel panel, Graphics graphics, RectangleF area, Font font, Brush brush)
        {
            if (!HasData || Layers.Count == 0)
            {
                return false;
            }
            // While projects cannot be analysed, a centred notice with the stored result count
            // against the layer count replaces any chart. It returns true because the panel was
            // painted.
            if (!CanAnalyzeProjects())
            {
                string title = Resources.Messages.aHI();
                string detail = $"{Resources.Messages.BvW()}{resultsById.Count}{Resources.Messages.GF()}{Layers.Count}{Resources.Messages.Gx()}";
                using Font titleFont = new Font(Resources.Messages.k(), 9f, FontStyle.Bold);
                SizeF titleSize = graphics.MeasureString(Lang.Translate(title), titleFont);
                SizeF detailSize = graphics.MeasureString(Lang.Translate(detail), font);
                float top = area.Top + area.Height * 0.46f;
                graphics.DrawString(Lang.Translate(title), titleFont, Brushes.DarkOrange, area.Left + Math.Max(0f, (area.Width - titleSize.Width) / 2f), top);
                graphics.DrawString(Lang.Translate(detail), font, Brushes.DimGray, area.Left + Math.Max(0f, (area.Width - detailSize.Width) / 2f), top + 22f);
                return true;
            }
            if (panel == PrintZone01Panel)
            {
                DrawLayerBars(graphics, area, font, brush);
                return true;
            }
            if (panel == PrintZone02Panel)
            {
                DrawCurveSeries(graphics, area, font, brush, Layers.Select(DelegateCache.Instance.ToTripleAOB), Resources.Messages.eX());
                return true;
            }
            if (panel == DepthProfilePanel)
            {
                DrawCurveSeries(graphics, area, font, brush, Layers.Select(DelegateCache.Instance.ToTripleAOJ), Resources.Messages.eX());
                return true;
            }
            if (panel == PrintZone06Panel)
            {
                DrawHatchedLayers(graphics, area, font, brush);
                return true;
            }
            if (panel == PrintZone03Panel || panel == PrintZone04Panel || panel == AlternatePointsPanel || panel == PrintZone06Panel || panel == FallbackPointsPanel)
            {
                // Result rows are built once for the whole group of result-based panels; with
                // none, nothing is drawn.
                List<MainForm.BlockRecord> rows = BuildResultRows();
                if (rows.Count == 0)
                {
                    return false;
                }
                if (panel == PrintZone03Panel)
                {
                    DrawCurveSeries(graphics, area, font, brush, rows.Where(DelegateCache.Instance.IsSpectrumHValid).Select(DelegateCache.Instance.ToTripleBCH), Resources.Messages.cK());
                    return true;
                }
                if (panel == PrintZone04Panel)
                {
                    List<(double, double, double)> secondSeries = rows.Where(DelegateCache.Instance.IsSpectrumIPositive).Select(DelegateCache.Instance.ToTripleBCI).ToList();
                    if (secondSeries.Count == 0)
                    {
                        return false;
                    }
                    DrawCurveSeries(graphics, area, font, brush, secondSeries, Resources.Messages.cK());
                    return true;
                }
                if (panel == AlternatePointsPanel)
                {
                    List<(double, double, double)> thirdSeries = rows.Where(DelegateCache.Instance.IsSpectrumJPositive).Select(DelegateCache.Instance.ToTripleBCJ).ToList();
                    if (thirdSeries.Count == 0)
                    {
                        return false;
                    }
                    DrawCurveSeries(graphics, area, font, brush, thirdSeries, Resources.Messages.cK());
                    return true;
                }
                // Of the panels in this group, only FallbackPointsPanel gets this far, since each
                // of the others returns earlier.
                DrawCurveSeries(graphics, area, font, brush, rows.Where(DelegateCache.Instance.IsSpectrumKPositive).Select(DelegateCache.Instance.ToTripleBCK), Resources.Messages.es());
                return true;
            }
            if (panel == DensityPanel)
            {
                DrawCurveSeries(graphics, area, font, brush, Layers.Select(DelegateCache.Instance.ToTripleAOM), Resources.Messages.eX());
                return true;
            }
            if (panel == LayerBarPanel)
            {
                List<(double, double, double)> barSeries = Layers.Select(GetLayerRowWithC).Where(DelegateCache.Instance.GetSecond).Select(DelegateCache.Instance.CopyTriple).ToList();
                if (barSeries.Count > 0)
                {
                    DrawCurveSeries(graphics, area, font, brush, barSeries, Resources.Messages.es());
                    return true;
                }
                return false;
            }
            if (panel == DualStripPanel)
            {
                List<(double, double, double)> mainSeries = Layers.Select(GetLayerRowWithD).Where(DelegateCache.Instance.GetPairFirst).Select(DelegateCache.Instance.GetLeadingValue).ToList();
                // The range series is computed for every layer but is drawn only together with a
                // non-empty main series.
                List<(double, double, double, double)> rangeSeries = Layers.Select(DelegateCache.Instance.ToQuadAOBK).ToList();
                if (mainSeries.Count > 0)
                {
                    DrawDualSeries(graphics, area, font, brush, mainSeries, rangeSeries, Resources.Messages.eX(), Resources.Messages.Bvw(), Resources.Messages.BvX());
                    return true;
                }
                return false;
            }
            if (panel == BandPanel)
            {
                List<(double, double, double)> mainSeries = Layers.Select(GetLayerRowWithDepth).Where(DelegateCache.Instance.GetQuadMax).Select(DelegateCache.Instance.GetTripleThird).ToList();
                // Only layers passing the cached filter contribute to the band series; the panel
                // still depends on the main series alone.
                List<(double, double, double)> bandSeries = Layers.Where(DelegateCache.Instance.IsMeasurementEPositive).Select(DelegateCache.Instance.ToTripleAOLE).ToList();
                if (mainSeries.Count > 0)
                {
                    DrawDualSeries(graphics, area, font, brush, mainSeries, bandSeries, Resources.Messages.cI(), Resources.Messages.Bvx(), Resources.Messages.BvY());
                    return true;
                }
                return false;
            }
            if (panel == PrintZone13Panel)
            {
                List<(double, double, double)> mainSeries = Layers.Select(GetLayerRowWithE).Where(DelegateCache.Instance.GetQuadFirstAlt).Select(DelegateCache.Instance.GetQuadMinAlt).ToList();
                List<(double, double, double)> optionalSeries = Layers.Where(DelegateCache.Instance.HasOptionalR).Select(DelegateCache.Instance.ToTripleAOR).ToList();
                if (mainSeries.Count > 0)
                {
                    DrawDualSeries(graphics, area, font, brush, mainSeries, optionalSeries, Resources.Messages.cK(), Resources.Messages.Bvy(), Resources.Messages.BvZ());
                    return true;
                }
                return false;
            }
            if (panel == FieldRangePanel)
            {
                DrawCurveSeries(graphics, area, font, brush, Layers.Select(DelegateCache.Instance.ToQuadAOFF), Resources.Messages.eX());
                return true;
            }
            if (panel == PrintZone15Panel)
            {
                DrawCurveSeries(graphics, area, font, brush, Layers.Select(DelegateCache.Instance.ToQuadAOGH), Resources.Messages.eX());
                return true;
            }
            return false;
        }
        /// <summary>
        /// Draws each layer as a horizontal band from its top to its bottom depth, scaled against
        /// the largest depth value, then adds the value axis.
        /// </summary>
        private void DrawLayerBars(Graphics graphics, RectangleF area, Font font, Brush brush)
        {
            // The 1E-09 floor keeps the scale finite when all depth values are zero.
            double maxDepth = Math.Max(1E-09, Layers.Max(DelegateCache.Instance.GetMeasurementBQ));
            Color[] colors = new Color[5]
            {
                Color.FromArgb(215, 235, 255),
                Color.FromArgb(226, 245, 218),
                Color.FromArgb(255, 236, 204),
                Color.FromArgb(238, 224, 255),
                Color.FromArgb(255, 220, 220)
            };
            foreach (MainForm.SoilLayer3 layer in Layers)
            {
                float top = area.Top + (float)(layer.GetTopDepth() / maxDepth * (double)area.Height);
                float bottom = area.Top + (float)(layer.GetBottomDepth() / maxDepth * (double)area.Height);
                // The width is kept at least 5 and the height at least 1 pixel so very thin layers
                // remain visible.
                RectangleF bar = new RectangleF(area.Left + 3f, top, Math.Max(5f, area.Width - 6f), Math.Max(1f, bottom - top));
                using Brush fill = new SolidBrush(colors[Math.Abs(layer.GetSampleCount()) % colors.Length]);
                graphics.FillRectangle(fill, bar);
                graphics.DrawRectangle(Pens.Gray, bar.X, bar.Y, bar.Width, bar.Height);
                // A layer number is written only when the bar is at least 13 pixels tall, so
                // labels do not overflow thin bars.
                if (bar.Height >= 13f)
                {
                    graphics.DrawString(Lang.Translate($"{layer.GetLayerNumber()}"), font, brush, bar.Left + 3f, bar.Top + 1f);
                }
            }
            DrawValueAxis(graphics, area, font, brush, maxDepth);
        }
        /// <summary>
        /// Returns null when no result is stored for the layer's number.
        /// </summary>
        private double? GetSummaryValue(MainForm.SoilLayer3 layer)
        {
            if (!resultsById.TryGetValue(layer.GetLayerNumber(), out var value))
            {
                return null;
            }
            return value.MassFactor;
        }
        /// <summary>
        /// Unlike GetSummaryValue, this falls back to the layer's own SoilFactor when no result
        /// exists.
        /// </summary>
        private double? GetSummaryValueOrFallback(MainForm.SoilLayer3 layer)
        {
            if (resultsById.TryGetValue(layer.GetLayerNumber(), out var value))
            {
                return value.MassFactor;
            }
            return layer.SoilFactor();
        }
        /// <summary>
        /// Gives the largest neighbour value of the stored result, or null when there is no result
        /// or it has no neighbours.
        /// </summary>
        private double? GetMaxLayerValue(MainForm.SoilLayer3 layer)
        {
            if (resultsById.TryGetValue(layer.GetLayerNumber(), out var value) && value.Neighbours.Count > 0)
            {
                return value.Neighbours.Max(DelegateCache.Instance.GetLevelD);
            }
            return null;
        }
        /// <summary>
        /// Falls back to the layer's Stiffness() when there is no result or it has no neighbours.
        /// </summary>
        private double? GetMaxLayerThickness(MainForm.SoilLayer3 layer)
        {
            if (resultsById.TryGetValue(layer.GetLayerNumber(), out var value) && value.Neighbours.Count > 0)
            {
                return value.Neighbours.Max(DelegateCache.Instance.GetLevelDAlt);
            }
            return layer.Stiffness();
        }
        /// <summary>
        /// Divides the neighbour maximum, or its fallback, by the layer's stiffness. Example: 2
        /// over 4 gives 0.5. The result is null when the numerator is missing or stiffness is not
        /// above 1E-09.
        /// </summary>
        private double? GetNormalizedValue(MainForm.SoilLayer3 layer)
        {
            double? num = GetMaxLayerThickness(layer);
            if (!num.HasValue || !(layer.GetStiffness() > 1E-09))
            {
                return null;
            }
            return num.Value / layer.GetStiffness();
        }
        /// <summary>
        /// Uses the same ratio and guards as GetNormalizedValue but returns its arctangent in
        /// degrees; a ratio of 1 gives 45.
        /// </summary>
        private double? GetAngleDegrees(MainForm.SoilLayer3 layer)
        {
            double? num = GetMaxLayerThickness(layer);
            if (!num.HasValue || !(layer.GetStiffness() > 1E-09))
            {
                return null;
            }
            return Math.Atan(num.Value / layer.GetStiffness()) * 180.0 / Math.PI;
        }
    }
}
