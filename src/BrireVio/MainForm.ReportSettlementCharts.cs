/*
 * Renders three report charts as PNG byte arrays: a four-panel heat map of 2D base pressure and
 * settlement, an e–log σ′ consolidation curve for one borehole layer, and an SPT-N60 versus Cu
 * correlation chart. Each method returns null when its input is stale or has too few points to
 * plot. Otherwise it draws with GDI+ on a fixed-size Bitmap and encodes the result to PNG through
 * a MemoryStream. Every caption passes through OrtakDil.Metin before it is drawn. The
 * consolidation chart draws lines from the layer's point selections in "Manuel" mode and from the
 * calculation's fitted slopes in any other mode.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio
{
    public partial class MainForm
    {
        private static byte[] CreateReportTwoDSettlementPng(ProjectData project)
        {
            var r = project.TwoDSettlement;
            // Nothing is drawn unless TwoDSettlementInputFingerprint.IsCurrent accepts the stored
            // result for this project, and an empty point list also gives null, so callers must
            // handle a missing image.
            if (!TwoDSettlementInputFingerprint.IsCurrent(project, r) || r.Points.Count == 0) return null;

            using var bmp = new Bitmap(1600, 1050);
            using var g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using var title = new Font("Arial", 22, FontStyle.Bold);
            using var font = new Font("Arial", 10);
            using var head = new Font("Arial", 13, FontStyle.Bold);
            g.DrawString(OrtakDil.Metin("2B Taban Basıncı ve Oturma Yüzeyleri"), title, Brushes.Black, 55, 25);
            // The distinct sorted coordinates form the grid axes, and a point's column or row is
            // its index in these lists; X values 0, 2, 4 give xs=[0,2,4], so a point at X=2 gets
            // ix=1.
            var xs = r.Points.Select(p => p.X).Distinct().OrderBy(x => x).ToList();
            var ys = r.Points.Select(p => p.Y).Distinct().OrderBy(y => y).ToList();
            // The four panels sit in a 2×2 layout, and only the total-settlement panel passes
            // critical=true, so the critical line can appear only there.
            Panel(new RectangleF(100, 125, 600, 330), "Zemin Reaksiyonu q(x,y) — sonuç", p => p.BasePressure, "t/m²", false);
            Panel(new RectangleF(900, 125, 600, 330), "Ani Oturma", p => p.ImmediateSettlementCm, "cm", false);
            Panel(new RectangleF(100, 600, 600, 330), "Konsolidasyon Oturması (∞)", p => p.ConsolidationSettlementCm, "cm", false);
            Panel(new RectangleF(900, 600, 600, 330), "Toplam Oturma (∞)", p => p.TotalSettlementCm, "cm", true);
            // Several internal codes share one label, and any unknown load mode is printed as it
            // stands.
            var mode = r.LoadMode switch
            {
                "Uniform" or "UniformQ0" or "UniformP0" => "uniform p₀",
                "StructuralReactions" => "üst yapı N + M2/M3",
                "ReferencePoints" => "referans p(x,y)",
                "LinearProfiles" or "Profiles" => "qB/qL profilleri",
                "SurfaceGrid" => "yük yüzeyi",
                "N+Mx+My" or "Resultants" => "N + Mx + My",
                _ => r.LoadMode
            };
            // β is printed only when a rigid-compatibility or finite-raft result produced a
            // positive distortion, with up to six decimals; otherwise a dash is shown.
            var phi = (r.RigidCompatibilityUsed || r.FiniteRaftUsed)
                      && r.MaximumAngularDistortion > 0m
                      ? r.MaximumAngularDistortion.ToString("0.######")
                      : "—";
            // ContactAreaRatio is a fraction, so 0.85 prints as "85%".
            g.DrawString(OrtakDil.Metin($"Yük modu: {mode} | Temas: {r.ContactAreaRatio * 100m:0.#}% | Δs={r.DifferentialSettlementCm:0.###} cm | β ön değerlendirme={phi}"), font, Brushes.DimGray, 100, 1000);
            using var ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            return ms.ToArray();
            // Each panel scales its colours to its own min and max, so equal colours in different
            // panels do not mean equal values.
            void Panel(RectangleF box, string caption, Func<TwoDSettlementPointResult, decimal> selector, string unit, bool critical)
            {
                var values = r.Points.Select(selector).ToList();
                // The range is floored at 0.000001 so a uniform field does not divide by zero;
                // every cell then maps to 0 on the heat scale.
                decimal min = values.Min(), max = values.Max(), range = Math.Max(0.000001m, max - min);
                g.DrawString(OrtakDil.Metin(caption), head, Brushes.Black, box.Left, box.Top - 30);
                // Dividing by count−1 puts the first and last grid points on the box edges; 7
                // distinct X values give 600/6 = 100 px per cell, and a single value uses the
                // whole width.
                float cell = box.Width / Math.Max(1, xs.Count - 1), celly = box.Height / Math.Max(1, ys.Count - 1);
                foreach (var p in r.Points)
                {
                    int ix = xs.IndexOf(p.X), iy = ys.IndexOf(p.Y);
                    // Rows are counted from the bottom so larger Y is drawn higher; with 4
                    // distinct Y values, iy=0 lands at Top + 3·celly.
                    float X = box.Left + ix * cell, Y = box.Top + (ys.Count - 1 - iy) * celly;
                    using var b = new SolidBrush(ReportHeatColor((double)((selector(p) - min) / range)));
                    // Each cell is centred on its grid point, and the extra pixel overlaps
                    // neighbouring cells so no gaps show between fills.
                    g.FillRectangle(b, X - cell / 2, Y - celly / 2, cell + 1, celly + 1);
                }
                // The frame is widened by half a cell on every side so it encloses the edge cells,
                // which reach past the box.
                g.DrawRectangle(Pens.DimGray, box.X - cell / 2, box.Y - celly / 2, box.Width + cell, box.Height + celly);
                g.DrawString(OrtakDil.Metin($"min={min:0.###} {unit}   max={max:0.###} {unit}"), font, Brushes.Black, box.Left, box.Bottom + 18);
                // The critical line is drawn only on the critical panel, only for rigid or
                // finite-raft results, and only when its length is positive.
                if (critical && (r.RigidCompatibilityUsed || r.FiniteRaftUsed) && r.CriticalLineLengthM > 0m)
                {
                    decimal minX = xs.Min(), maxX = xs.Max(), minY = ys.Min(), maxY = ys.Max();

                    // These map model coordinates linearly onto the same box as the cell centres,
                    // with the span floored at 0.001; PY is inverted so larger Y is drawn higher.
                    float PX(decimal x) => box.Left + (float)((x - minX) / Math.Max(0.001m, maxX - minX)) * box.Width;
                    float PY(decimal y) => box.Top + box.Height - (float)((y - minY) / Math.Max(0.001m, maxY - minY)) * box.Height;
                    using var pen = new Pen(Color.DarkRed, 4);
                    g.DrawLine(pen, PX(r.CriticalLineStartX), PY(r.CriticalLineStartY), PX(r.CriticalLineEndX), PY(r.CriticalLineEndY));
                }
            }
        }
        private byte[] CreateReportConsolidationELogPng(ProjectData project, BoreholeData borehole)
        {
            // Null is returned when no lab snapshot exists or it has fewer than two points.
            var snapshot = BuildReportConsolidationLabSnapshot(project, borehole);
            if (snapshot == null || snapshot.Calculation.Points.Count < 2) return null;
            var layer = snapshot.Layer;
            var c = snapshot.Calculation;
            // Non-positive pressures are dropped because log10 is undefined for them, so the count
            // is checked again after filtering. All later indices refer to this filtered list.
            var points = c.Points.Where(point => point.PressureKpa > 0m).ToList();
            if (points.Count < 2) return null;

            using var bmp = new Bitmap(1280, 820);
            using var g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using var blackPen = new Pen(Color.Black, 2);
            using var gridPen = new Pen(Color.Gainsboro, 1);
            using var curvePen = new Pen(Color.FromArgb(55, 105, 170), 3);
            using var v1Pen = new Pen(Color.FromArgb(70, 70, 70), 2.2f);
            using var c1Pen = new Pen(Color.FromArgb(190, 55, 45), 3);
            using var r1Pen = new Pen(Color.FromArgb(55, 135, 80), 3);
			using var dashPen = new Pen(Color.FromArgb(215, 125, 25), 2) { DashStyle = DashStyle.Dash };
            using var title = new Font("Arial", 22, FontStyle.Bold);
            using var font = new Font("Arial", 14);
            using var smallFont = new Font("Arial", 12);
            var plot = new RectangleF(105, 75, 1115, 635);
            // The x axis is in log10 units with padding of at least 0.08 decades or 8 %; pressures
            // 25 and 800 kPa give logs 1.398 and 2.903, a pad of 0.120, and an axis of 1.278 to
            // 3.023.
            var logs = points.Select(point => Math.Log10((double)point.PressureKpa)).ToList();
            double minX = logs.Min(), maxX = logs.Max();
            // If all pressures are equal, the axis spans one decade so the mapping does not divide
            // by zero.
            if (Math.Abs(maxX - minX) < 1e-9) maxX = minX + 1;
            double pad = Math.Max(0.08, (maxX - minX) * 0.08);
            minX -= pad; maxX += pad;
            double minE = (double)points.Min(point => point.VoidRatio);
            double maxE = (double)points.Max(point => point.VoidRatio);
            // Void ratio gets at least 0.025 of padding, or 12 % of its span, on each side.
            double eradgel = Math.Max(0.025, (double)(maxE - minE) * 0.12);
            minE -= eradgel; maxE += eradgel;
            if (Math.Abs(maxE - minE) < 1e-9) maxE = minE + 1;
            float PX(double logValue) => plot.Left + (float)((logValue - minX) / Math.Max(1e-9, maxX - minX)) * plot.Width;
            // PY is inverted so higher void ratios are drawn nearer the top.
            float PY(double eValue) => plot.Bottom - (float)((eValue - minE) / Math.Max(1e-9, maxE - minE)) * plot.Height;
            // This draws e = slope·log σ′ + intercept across the full padded x range. Its ends may
            // fall outside the plot frame.
            // The line e = slope·log σ′ + intercept through two of the points; null for indices
            // outside the list, the same index twice, or equal pressures.
            (decimal Slope, decimal Intercept)? GetSelection(int first, int second)
            {
                if (first < 0 || second < 0 || first >= points.Count || second >= points.Count || first == second) return null;
                double logFirst = Math.Log10((double)points[first].PressureKpa);
                double logSecond = Math.Log10((double)points[second].PressureKpa);
                if (Math.Abs(logSecond - logFirst) < 1e-12) return null;
                // With (100 kPa, e=0.90) and (400 kPa, e=0.72), the slope is −0.18/0.602 ≈ −0.299
                // and the intercept is 0.90 + 0.299·2 ≈ 1.498.
                double slope = ((double)points[second].VoidRatio - (double)points[first].VoidRatio) / (logSecond - logFirst);
                return ((decimal)slope, (decimal)((double)points[first].VoidRatio - slope * logFirst));
            }
            void AxisLine(Pen pen, decimal slope, decimal intercept)
            {
                double x1 = minX, x2 = maxX;
                double y1 = (double)slope * x1 + (double)intercept;
                double y2 = (double)slope * x2 + (double)intercept;
                g.DrawLine(pen, PX(x1), PY(y1), PX(x2), PY(y2));
            }

            g.DrawRectangle(blackPen, plot.X, plot.Y, plot.Width, plot.Height);
            g.DrawString(OrtakDil.Metin($"e–logσ′ Konsolidasyon Eğrisi — K{snapshot.LayerNumber} / {layer.SoilCode}"), title, Brushes.Black, 125, 22);
            g.DrawString(OrtakDil.Metin("Boşluk oranı, e"), font, Brushes.Black, 8, 55);
            g.DrawString(OrtakDil.Metin("Düşey efektif basınç, σ′ (kPa) — log ölçek"), font, Brushes.Black, 410, 755);
            // Grid lines fall on whole decades inside the padded range; for 1.278 to 3.023, only
            // x=2 and x=3 (100 and 1000 kPa) are drawn. Labels use tr-TR formatting, so decimals
            // print with a comma.
            for (int x = (int)Math.Floor(minX); x <= (int)Math.Ceiling(maxX); x++)
            {
                if (x < minX || x > maxX) continue;
                float lineX = PX(x);
                g.DrawLine(gridPen, lineX, plot.Top, lineX, plot.Bottom);
                g.DrawString(OrtakDil.Metin(Math.Pow(10, x).ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"))), smallFont, Brushes.Black, lineX - 20, plot.Bottom + 8);
            }
            // Six horizontal lines split the padded void-ratio range into five equal bands.
            for (int i = 0; i <= 5; i++)
            {
                double value = minE + (maxE - minE) * i / 5d;
                float lineY = PY(value);
                g.DrawLine(gridPen, plot.Left, lineY, plot.Right, lineY);
                g.DrawString(OrtakDil.Metin(value.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"))), smallFont, Brushes.Black, 35, lineY - 8);
            }
            // The curve joins points in list order, and the labels P1, P2, … number the filtered
            // list, which is the same numbering the manual selections use.
            var curve = points.Select(point => new PointF(PX(Math.Log10((double)point.PressureKpa)), PY((double)point.VoidRatio))).ToArray();
            if (curve.Length > 1) g.DrawLines(curvePen, curve);
            for (int i = 0; i < curve.Length; i++)
            {
                g.FillEllipse(Brushes.White, curve[i].X - 6, curve[i].Y - 6, 12, 12);
                g.DrawEllipse(curvePen, curve[i].X - 6, curve[i].Y - 6, 12, 12);
                g.DrawString(OrtakDil.Metin($"P{i + 1}"), smallFont, Brushes.Black, curve[i].X + 7, curve[i].Y - 14);
            }
            if (snapshot.Mode == "Manuel")
            {
                // Each selection is a pair of indices into the filtered points, and a pair
                // GetSelection rejects simply leaves its line out.
                var vLine = GetSelection(layer.ConsolidationVirginPoint1Index, layer.ConsolidationVirginPoint2Index);
                var ccLine = GetSelection(layer.ConsolidationCcPoint1Index, layer.ConsolidationCcPoint2Index);
                var crLine = GetSelection(layer.ConsolidationCrPoint1Index, layer.ConsolidationCrPoint2Index);
                if (vLine.HasValue) AxisLine(v1Pen, vLine.Value.Slope, vLine.Value.Intercept);
                if (ccLine.HasValue) AxisLine(c1Pen, ccLine.Value.Slope, ccLine.Value.Intercept);
                if (crLine.HasValue) AxisLine(r1Pen, crLine.Value.Slope, crLine.Value.Intercept);
                // Markers with a null or out-of-range index are skipped, so an incomplete
                // selection still draws the rest.
                void Marker(int? index, string tag, Pen pen, Brush brush)
                {
                    if (!index.HasValue || index.Value < 0 || index.Value >= points.Count) return;
                    var p = points[index.Value];
                    float x = PX(Math.Log10((double)p.PressureKpa)), y = PY((double)p.VoidRatio);
                    g.FillEllipse(Brushes.White, x - 8, y - 8, 16, 16);
                    g.DrawEllipse(pen, x - 8, y - 8, 16, 16);
                    g.DrawString(OrtakDil.Metin(tag), smallFont, brush, x + 5, y + 5);
                }
                Marker(layer.ConsolidationVirginPoint1Index, "V1", v1Pen, Brushes.Black);
                Marker(layer.ConsolidationVirginPoint2Index, "V2", v1Pen, Brushes.Black);
                Marker(layer.ConsolidationCcPoint1Index, "Cc1", c1Pen, Brushes.Firebrick);
                Marker(layer.ConsolidationCcPoint2Index, "Cc2", c1Pen, Brushes.Firebrick);
                Marker(layer.ConsolidationCrPoint1Index, "Cr1", r1Pen, Brushes.DarkGreen);
                Marker(layer.ConsolidationCrPoint2Index, "Cr2", r1Pen, Brushes.DarkGreen);
                if (vLine.HasValue)
                {
                    // When vLine has a value, both virgin indices have already been shown to lie
                    // within points, so this indexing stays in range.
                    double x1 = Math.Log10((double)points[layer.ConsolidationVirginPoint1Index].PressureKpa);
                    double x2 = Math.Log10((double)points[layer.ConsolidationVirginPoint2Index].PressureKpa);
                    // The bisector construction starts at the log-midpoint of V1 and V2 on the
                    // virgin line, with a horizontal dash from there to the right edge.
                    double xBisect = (x1 + x2) / 2;
                    double y = (double)vLine.Value.Slope * xBisect + (double)vLine.Value.Intercept;
                    g.DrawLine(dashPen, PX(xBisect), PY(y), plot.Right, PY(y));
                    // The intercept is chosen so the bisector slope from the calculation passes
                    // through that same midpoint.
                    decimal dashIntercept = (decimal)y - c.BisectorSlope * (decimal)xBisect;
                    AxisLine(dashPen, c.BisectorSlope, dashIntercept);
                }
            }
            else
            {
                // Outside manual mode, the virgin and recompression lines come from the
                // calculation's fitted slopes and intercepts.
                AxisLine(c1Pen, c.VirginSlope, c.VirginIntercept);
                AxisLine(r1Pen, c.RecompressionSlope, c.RecompressionIntercept);
                // Pressure is floored at 0.000001 to keep the log finite. The reference e is read
                // from the measured point nearest in log pressure, not interpolated; for 150 kPa
                // between points at 100 and 200 kPa, the log distances are 0.176 and 0.125, so the
                // 200 kPa point is used.
                double refX = Math.Log10((double)Math.Max(0.000001m, c.MaximumCurvaturePressureKpa));
                var nearest = points.OrderBy(point => Math.Abs(Math.Log10((double)point.PressureKpa) - refX)).First();
                double refY = (double)nearest.VoidRatio;
                decimal tangentIntercept = (decimal)refY - c.TangentSlope * (decimal)refX;
                AxisLine(v1Pen, c.TangentSlope, tangentIntercept);
                g.DrawLine(dashPen, PX(refX), PY(refY), plot.Right, PY(refY));
                decimal bisectIntercept = (decimal)refY - c.BisectorSlope * (decimal)refX;
                AxisLine(dashPen, c.BisectorSlope, bisectIntercept);
            }
            // The σ′p line is drawn only when the pressure is positive and falls inside the padded
            // axis, and its label is kept at least 210 px from the right edge.
            if (c.PreconsolidationPressureKpa > 0m)
            {
                double x = Math.Log10((double)c.PreconsolidationPressureKpa);
                if (x >= minX && x <= maxX)
                {
                    float lineX = PX(x);
                    g.DrawLine(dashPen, lineX, plot.Top, lineX, plot.Bottom);
                    g.DrawString(OrtakDil.Metin("σ′p = " + FormatReportDecimal(c.PreconsolidationPressureKpa) + " kPa"), font, Brushes.Black, Math.Min(lineX + 8, plot.Right - 210), plot.Top + 12);
                }
            }
            g.DrawString(OrtakDil.Metin($"Cc={FormatReportDecimal(c.CompressionIndex)}   Cr/Cs={FormatReportDecimal(c.RecompressionIndex)}   e₀={FormatReportDecimal(c.InitialVoidRatio)}   ({snapshot.Mode})"), font, Brushes.Black, plot.Left + 12, plot.Bottom + 36);
            if (snapshot.Mode == "Manuel")
            {
                // Indices are shown plus one so they match the P labels on the curve.
                g.DrawString(OrtakDil.Metin($"Seçimler: Virgin V1–V2 = P{layer.ConsolidationVirginPoint1Index + 1}–P{layer.ConsolidationVirginPoint2Index + 1}   |   Cc = P{layer.ConsolidationCcPoint1Index + 1}–P{layer.ConsolidationCcPoint2Index + 1}   |   Cr/Cs = P{layer.ConsolidationCrPoint1Index + 1}–P{layer.ConsolidationCrPoint2Index + 1}"), smallFont, Brushes.DimGray, plot.Left + 12, plot.Bottom + 66);
            }
            using var ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }
        private byte[] CreateReportCorrelationCuPng(ProjectData project, BoreholeData borehole)
        {
            // Only layers with automatic Cu and a positive Cu value are plotted. The K number is
            // the 1-based position among all layers sorted by TopElevation, not among the filtered
            // ones, and layers without a positive average N60 are then dropped.
            var pairs = borehole.Layers
                .Where(layer => layer.AutoUndrainedStrength && layer.UndrainedStrength > 0m)
                .OrderBy(layer => layer.TopElevation)
                .Select(layer => new { Layer = layer, No = borehole.Layers.OrderBy(x => x.TopElevation).ToList().IndexOf(layer) + 1, N60 = ReportAverageN60ForLayer(project, borehole, layer) })
                .Where(item => item.N60.HasValue && item.N60.Value > 0m)
                .ToList();
            if (pairs.Count == 0) return null;
            // The reference line is Cu = 5·N60, and the x axis runs from 0 to the larger of 35 and
            // 1.15 times the largest N60; a largest N60 of 40 gives 46.
            return CreateSimpleReportCorrelationChart(
                "SPT-N60 – Drenajsız Kayma Mukavemeti", "SPT-N60", "Cu (kPa)",
                pairs.Select(item => (item.N60!.Value, item.Layer.UndrainedStrength, $"K{item.No}")).ToList(),
                x => 5m * x, 0m, Math.Max(35m, pairs.Max(item => item.N60!.Value) * 1.15m), "Cu = 5 · N60");
        }
    }
}
