/*
 * Draws a vertical settlement section through the footing for one plan direction. It shows a heat
 * map of settlement against depth below a footing band, traces the surface settlement profile over
 * it, and puts a colour scale at the right. DrawSectionChart picks the grid line nearest zero from
 * _points and takes depth samples from _sectionBDepth or _sectionLDepth. _sectionSettlementView
 * picks the settlement component, and HeatColor with Blend maps normalised values to colours.
 * Smaller helpers pick a map value from the view combo's text, centre a message on pnlMap, clamp a
 * numeric entry and dispose form components.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio
{
    public partial class TwoDSettlementForm
    {
        /// <summary>
        /// When alongB is true, the section runs along X at a fixed Y; otherwise it runs along Y at
        /// a fixed X.
        /// </summary>
        private void DrawSectionChart(Graphics g, Panel panel, bool alongB)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.Clear(Color.White);

            // With no points, a waiting message is drawn; later early returns leave only the
            // cleared white background.
            if (_points.Count == 0)
            {
                using var empty = new Font("Segoe UI", 10F);
                g.DrawString(OrtakDil.Metin("Kesit sonucu bekleniyor."), empty, Brushes.Gray, 18F, 18F);
                return;
            }

            // The fixed coordinate is the distinct value closest to zero; for Y values {-1, 0, 1}
            // it is 0, and for a tie such as -0.5 and 0.5 the first one met in _points wins.
            decimal center = alongB
                ? _points.Select(p => p.Y).Distinct().OrderBy(v => Math.Abs(v)).First()
                : _points.Select(p => p.X).Distinct().OrderBy(v => Math.Abs(v)).First();

            // Points on that line, ordered by the running coordinate so the profile segments join
            // in sequence.
            List<GridPointCalculation> selected = (alongB
                ? _points.Where(p => p.Y == center).OrderBy(p => p.X)
                : _points.Where(p => p.X == center).OrderBy(p => p.Y)).ToList();

            List<SectionDepthPoint> depthData = alongB ? _sectionBDepth : _sectionLDepth;
            // A profile needs at least two points to draw one segment.
            if (selected.Count < 2 || depthData.Count == 0) return;

            string zoneTitle = _sectionSettlementView switch
            {
                SectionSettlementView.Immediate => OrtakDil.Sec("ANİ OTURMA", "IMMEDIATE SETTLEMENT"),
                SectionSettlementView.Consolidation => OrtakDil.Sec("KONSOLİDASYON OTURMASI", "CONSOLIDATION SETTLEMENT"),
                _ => OrtakDil.Sec("TOPLAM OTURMA", "TOTAL SETTLEMENT")
            };
            string title = OrtakDil.Sec(alongB ? "B DOĞRULTUSU" : "L DOĞRULTUSU", alongB ? "B DIRECTION" : "L DIRECTION");
            using var titleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            using var soilFill = new SolidBrush(Color.FromArgb(215, 220, 224));
            using var footingPen = new Pen(Color.FromArgb(55, 62, 68), 2.5F);
            using var soilLinePen = new Pen(Color.FromArgb(75, 85, 92), 1.2F);
            using var gridPen = new Pen(Color.FromArgb(90, 255, 255, 255), 0.8F);
            using var axisPen = new Pen(Color.FromArgb(105, 112, 120), 1F);
            using var tickFont = new Font("Segoe UI", 8.5F);
            using var labelFont = new Font("Segoe UI Semibold", 8.5F, FontStyle.Bold);
            using var labelBrush = new SolidBrush(Color.FromArgb(70, 76, 84));
            using var settlementPen = new Pen(Color.FromArgb(35, 95, 65), 3F);
            using var framePen = new Pen(Color.FromArgb(110, 120, 128), 1F);

            const float topPad = 34F;
            // Fixed side margins leave room for depth ticks on the left and the colour bar on the
            // right; plot width never drops below 120 pixels.
            float left = 76F; float right = 82F; float plotTop = topPad + 6F; float heatBandH = 16F; float plotW = Math.Max(120F, panel.ClientSize.Width - left - right);
            float availableH = Math.Max(120F, panel.ClientSize.Height - plotTop - heatBandH);
            // The footing band takes 7.5% of the available height, kept between 14 and 26; 300
            // pixels available gives 22.5.
            float heatH = Math.Clamp(availableH * 0.075F, 14F, 26F);
            float soilTop = plotTop + heatH; float soilH = Math.Max(90F, availableH - heatH);

            g.DrawString(OrtakDil.Metin(title + " — " + zoneTitle), titleFont, Brushes.DimGray, left, 8F);

            List<decimal> sectionCoords = depthData.Select(p => p.Coordinate).Distinct().OrderBy(v => v).ToList();
            List<decimal> sectionDepths = depthData.Select(p => p.DepthBelowBase).Distinct().OrderBy(v => v).ToList();
            if (sectionCoords.Count < 2 || sectionDepths.Count < 1) return;

            // Two distinct coordinates are guaranteed here, and the floor on spanX still keeps ToX
            // from dividing by zero.
            decimal minX = sectionCoords.First(); decimal maxX = sectionCoords.Last(); decimal spanX = Math.Max(0.000001M, maxX - minX);
            // The depth axis reaches the larger of _lastH and the deepest sample, never less than
            // 0.01 m, so rows below the last sample are still drawn.
            decimal maxDepth = Math.Max(0.01M, Math.Max(_lastH, sectionDepths.Max()));
            // Plan coordinate to screen x, depth below the base to screen y, and the settlement
            // that the chosen view shows.
            float ToX(decimal v) => left + (float)((v - minX) / spanX) * plotW;
            float ToY(decimal depth) => soilTop + (float)(depth / maxDepth) * soilH;
            decimal ValueOfSection(GridPointCalculation p) => _sectionSettlementView switch
            {
                SectionSettlementView.Immediate => p.ImmediateCm,
                SectionSettlementView.Consolidation => p.ConsolidationCm,
                _ => p.TotalCm
            };
            decimal DepthValue(SectionDepthPoint p) => _sectionSettlementView switch
            {
                SectionSettlementView.Immediate => p.ImmediateCm,
                SectionSettlementView.Consolidation => p.ConsolidationCm,
                _ => p.TotalCm
            };
            decimal[] sectionValues = depthData.Select(DepthValue).ToArray();
            decimal minValue = sectionValues.Min(); decimal maxValue = sectionValues.Max(); decimal range = Math.Max(0.000001M, maxValue - minValue);
            // Duplicate samples at the same coordinate and depth are averaged into one grid value.
            Dictionary<(decimal X, decimal Depth), decimal> lookup = depthData.GroupBy(p => (p.Coordinate, p.DepthBelowBase)).ToDictionary(gp => gp.Key, gp => gp.Average(DepthValue));
            // The heat map is computed on a fixed 260 by 150 bitmap and stretched to the plot by
            // DrawImage, smoothed by the bicubic mode set above.
            using var component = new Bitmap(260, 150);
            for (int ix = 0; ix < 260; ix++)
            {
                decimal u = (decimal)ix / Math.Max(1, 259); decimal x = minX + u * spanX;
                // x0 and x1 are the neighbouring sample coordinates around x; with coordinates {0,
                // 2} and x = 0.5 this gives xRatio 0.25, and on a sample line both are equal and
                // the ratio is 0.
                decimal x0 = sectionCoords.Where(v => v <= x).DefaultIfEmpty(sectionCoords.First()).Max();
                decimal x1 = sectionCoords.Where(v => v >= x).DefaultIfEmpty(sectionCoords.Last()).Min();
                decimal xRatio = x1 == x0 ? 0 : (x - x0) / (x1 - x0);
                for (int iy = 0; iy < 150; iy++)
                {
                    decimal zRatio = (decimal)iy / Math.Max(1, 149); decimal z = zRatio * maxDepth;
                    // Outside the sampled depths both neighbours fall on the same end depth, so
                    // zLocal is 0 and the nearest row is carried to the edge.
                    decimal z0 = sectionDepths.Where(v => v <= z).DefaultIfEmpty(sectionDepths.First()).Max();
                    decimal z1 = sectionDepths.Where(v => v >= z).DefaultIfEmpty(sectionDepths.Last()).Min();
                    decimal zLocal = z1 == z0 ? 0 : (z - z0) / (z1 - z0);
                    // A grid cell with no sample counts as zero.
                    decimal v00 = lookup.TryGetValue((x0, z0), out decimal a) ? a : 0; decimal v10 = lookup.TryGetValue((x1, z0), out decimal b) ? b : 0;
                    decimal v01 = lookup.TryGetValue((x0, z1), out decimal c) ? c : 0; decimal v11 = lookup.TryGetValue((x1, z1), out decimal d) ? d : 0;
                    // Bilinear interpolation, first across x at both depths, then between those
                    // two depths.
                    decimal valueTop = v00 + (v10 - v00) * xRatio; decimal valueBottom = v01 + (v11 - v01) * xRatio; decimal value = valueTop + (valueBottom - valueTop) * zLocal;
                    // If no value is above zero the lowest colour is used; a uniform field gets
                    // the middle colour 0.55; otherwise the value is normalised, so 2 in a range
                    // from 1 to 3 gives 0.5.
                    double ratio = maxValue <= 0.000001M ? 0 : range <= 0.000001M ? 0.55 : (double)((value - minValue) / range);
                    component.SetPixel(ix, iy, HeatColor(Math.Clamp(ratio, 0, 1)));
                }
            }
            g.DrawImage(component, new RectangleF(left, soilTop, plotW, soilH));
            // Thin translucent lines mark each sampled coordinate and depth.
            foreach (decimal v in sectionCoords) g.DrawLine(gridPen, ToX(v), soilTop, ToX(v), soilTop + soilH);
            foreach (decimal v in sectionDepths) g.DrawLine(gridPen, left, ToY(v), left + plotW, ToY(v));
            // The filled band above soilTop stands for the footing.
            g.FillRectangle(soilFill, left, plotTop, plotW, heatH); g.DrawRectangle(footingPen, left, plotTop, plotW, heatH); g.DrawLine(soilLinePen, left, soilTop, left + plotW, soilTop);
            g.DrawLine(axisPen, left - 18F, soilTop, left - 18F, soilTop + soilH);
            // Seven ticks split the depth axis into sixths; a 6 m axis is labelled 0 to 6 m.
            for (int tick = 0; tick <= 6; tick++)
            {
                decimal depth = maxDepth * tick / 6M; float y = ToY(depth); g.DrawLine(axisPen, left - 24F, y, left - 18F, y);
                string label = $"{depth:0.##} m"; SizeF size = g.MeasureString(OrtakDil.Metin(label), tickFont); g.DrawString(OrtakDil.Metin(label), tickFont, labelBrush, left - 28F - size.Width, y - size.Height / 2F);
            }
            g.DrawString(OrtakDil.Metin("Derinlik"), labelFont, labelBrush, left - 60F, plotTop - 2F);
            // The profile is scaled to its own minimum and maximum, separate from the heat map's
            // colour range.
            decimal[] values = selected.Select(ValueOfSection).ToArray(); decimal minSettlement = values.Min(); decimal maxSettlement = values.Max();
            // The profile occupies 10% of the soil height, kept between 18 and 42 pixels, and
            // larger settlement plots lower because screen y grows downward.
            decimal amplitude = Math.Max(0.000001M, maxSettlement - minSettlement); float graphTop = soilTop + 3F; float graphHeight = Math.Clamp(soilH * 0.10F, 18F, 42F);
            for (int i = 1; i < selected.Count; i++)
            {
                // The running coordinate is X for the B direction and Y otherwise, matching how
                // selected was sorted.
                decimal x0 = alongB ? selected[i - 1].X : selected[i - 1].Y;
                decimal x1 = alongB ? selected[i].X : selected[i].Y;
                decimal v0 = ValueOfSection(selected[i - 1]);
                decimal v1 = ValueOfSection(selected[i]);
                float y0 = graphTop + (float)((v0 - minSettlement) / amplitude) * graphHeight;
                float y1 = graphTop + (float)((v1 - minSettlement) / amplitude) * graphHeight;
                g.DrawLine(settlementPen, ToX(x0), y0, ToX(x1), y1);
            }
            g.DrawRectangle(framePen, left, soilTop, plotW, soilH);
            float barX = left + plotW + 18F; float barW = 18F;
            // One hundred strips run from the top colour (ratio 1) down to the bottom (ratio 0);
            // each is one pixel taller to avoid gaps.
            for (int i = 0; i < 100; i++)
            {
                double ratio = i / (double)Math.Max(1, 99); using SolidBrush b = new(HeatColor(1 - ratio));
                float y = soilTop + i * soilH / 100F; g.FillRectangle(b, barX, y, barW, soilH / 100F + 1F);
            }
            g.DrawRectangle(framePen, barX, soilTop, barW, soilH);
            // The bar labels give the heat map's value range, not the profile's.
            string maxLabel = $"{maxValue:0.###} cm"; string minLabel = $"{minValue:0.###} cm";
            g.DrawString(OrtakDil.Metin(maxLabel), tickFont, labelBrush, barX + barW + 6F, soilTop - 2F);
            g.DrawString(OrtakDil.Metin(minLabel), tickFont, labelBrush, barX + barW + 6F, soilTop + soilH - 16F);
            g.DrawString(OrtakDil.Metin("Oturma"), labelFont, labelBrush, barX - 4F, plotTop - 2F);
        }

        /// <summary>
        /// True when the text returned by OrtakDil.Geri for the view combo contains "@ t", ignoring
        /// case.
        /// </summary>
        private bool IsTimeView() => OrtakDil.Geri(cmbView.Text).Contains("@ t", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Matches the combo text from OrtakDil.Geri by prefix; any text that matches none of the
        /// prefixes falls back to immediate settlement.
        /// </summary>
        private decimal ViewValue(GridPointCalculation p)
        {
            string selected = OrtakDil.Geri(cmbView.Text);
            if (selected.StartsWith("Uygulanan Yük", StringComparison.OrdinalIgnoreCase)) return p.AppliedPressure;
            if (selected.StartsWith("Zemin Reaksiyonu", StringComparison.OrdinalIgnoreCase)) return p.BasePressure;
            if (selected.StartsWith("Konsolidasyon S∞", StringComparison.OrdinalIgnoreCase)) return p.ConsolidationCm;
            if (selected.StartsWith("Toplam S∞", StringComparison.OrdinalIgnoreCase)) return p.TotalCm;
            if (selected.StartsWith("Konsolidasyon @ t", StringComparison.OrdinalIgnoreCase)) return p.TimeConsolidationCm;
            if (selected.StartsWith("Toplam @ t", StringComparison.OrdinalIgnoreCase)) return p.TimeTotalCm;
            return p.ImmediateCm;
        }

        /// <summary>
        /// Splits 0 to 1 into four equal quarters, each blending two of five fixed colours; ratio
        /// 0.6 gives t = 0.4 between (245, 235, 120) and (245, 145, 70).
        /// </summary>
        private static Color HeatColor(double ratio)
        {
            ratio = Math.Clamp(ratio, 0, 1);
            if (ratio < 0.25) return Blend(Color.FromArgb(45, 105, 180), Color.FromArgb(80, 180, 220), ratio / 0.25);
            if (ratio < 0.50) return Blend(Color.FromArgb(80, 180, 220), Color.FromArgb(245, 235, 120), (ratio - 0.25) / 0.25);
            if (ratio < 0.75) return Blend(Color.FromArgb(245, 235, 120), Color.FromArgb(245, 145, 70), (ratio - 0.50) / 0.25);
            return Blend(Color.FromArgb(245, 145, 70), Color.FromArgb(190, 55, 45), (ratio - 0.75) / 0.25);
        }

        /// <summary>
        /// Linear blend of each RGB channel, truncated by the int cast; the result is opaque, and t
        /// = 1 returns b exactly.
        /// </summary>
        private static Color Blend(Color a, Color b, double t) => Color.FromArgb(
            (int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t));

        /// <summary>
        /// Centres the text on pnlMap's client area, whichever surface g belongs to.
        /// </summary>
        private void DrawCentered(Graphics g, string text)
        {
            using Font font = new("Segoe UI", 11F);
            SizeF s = g.MeasureString(OrtakDil.Metin(text), font);
            g.DrawString(OrtakDil.Metin(text), font, Brushes.Gray, (pnlMap.ClientSize.Width - s.Width) / 2F, (pnlMap.ClientSize.Height - s.Height) / 2F);
        }

        /// <summary>
        /// Clamps the value into the control's Minimum to Maximum range before assigning it.
        /// </summary>
        private static void SetValue(NumericEntry control, decimal value) => control.Value = Math.Min(control.Maximum, Math.Max(control.Minimum, value));

        protected override void Dispose(bool disposing)
        {
            // The designer components container is released only on explicit disposal, not from a
            // finaliser path.
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }
    }
}
