/*
 * Draws an M-N interaction diagram into a 1200x900 PNG for a report. Render first collects the
 * diagram points and the design load to fix the axis ranges, with 10% headroom. It then paints the
 * grid, axes, filled envelope, special points, the load and capacity markers, the titles and the
 * legend onto one bitmap. The local ToXY function turns every plotted value into pixels, so all
 * shapes share one scale. A diagram with fewer than three points, or any exception while drawing,
 * gives null instead of an image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

public static class InteractionDiagramRenderer
{
    private const int ImageWidth = 1200;
    private const int ImageHeight = 900;
    private const int Margin = 90; // plot margin

    public static ReportImage? Render(AnalysisResult analysis, string caption, string key)
    {
        ArgumentNullException.ThrowIfNull(analysis);
        if (analysis.Diagram.Count < 3)
            return null;

        try
        {
            var moments = analysis.Diagram.Select(d => d.Moment).ToList();
            var axials = analysis.Diagram.Select(d => d.AxialForce).ToList();
            // The load point joins the range data so its marker always falls inside the plot; its
            // moment is taken as absolute because the moment axis only runs from zero upward.
            moments.Add(Math.Abs(analysis.Load.Md));
            axials.Add(analysis.Load.Nd);

            // The 10% headroom keeps the outermost points off the frame. The 1.0 floor, together
            // with nMin never being above zero, keeps both ToXY divisors at 1 or more. Example: a
            // largest moment of 250 gives mMax 275.
            var mMax = Math.Max(1.0, moments.Max() * 1.1);
            var nMax = Math.Max(1.0, axials.Max() * 1.1);
            var nMin = Math.Min(0.0, axials.Min() * 1.1);
            // With the 90 margin this gives a 1020 by 720 plot area.
            const int plotWidth = ImageWidth - 2 * Margin;
            const int plotHeight = ImageHeight - 2 * Margin;

            using var bmp = new System.Drawing.Bitmap(ImageWidth, ImageHeight);
            using var g = System.Drawing.Graphics.FromImage(bmp);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.Clear(System.Drawing.Color.White);

            using var gridPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(228, 233, 238), 1);
            using var axisPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(90, 100, 112), 1.8f);
            using var font = new System.Drawing.Font("Segoe UI", 9f);
            using var titleFont = new System.Drawing.Font("Segoe UI", 11f, System.Drawing.FontStyle.Bold);
            using var textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(70, 80, 92));

            // Eleven lines each way. Moment labels rise from 0 to mMax left to right, and axial
            // labels fall from nMax to nMin top to bottom, matching ToXY's inverted y.
            for (int i = 0; i <= 10; i++)
            {
                float x = Margin + (plotWidth * i / 10f);
                float y = Margin + (plotHeight * i / 10f);
                g.DrawLine(gridPen, x, Margin, x, Margin + plotHeight);
                g.DrawLine(gridPen, Margin, y, Margin + plotWidth, y);

                double mV = mMax * i / 10f;
                g.DrawString(mV.ToString("0"), font, textBrush, x - 14, Margin + plotHeight + 8);
                double nV = nMax - (nMax - nMin) * i / 10f;
                g.DrawString(nV.ToString("0"), font, textBrush, 28, y - 8);
            }

            // Axes (N = 0 line)
            g.DrawLine(axisPen, Margin, Margin, Margin, Margin + plotHeight);
            g.DrawLine(axisPen, Margin, (int)(Margin + plotHeight), Margin + plotWidth, Margin + plotHeight);
            // The dashed N = 0 line is drawn only when zero lies strictly inside the axial range;
            // otherwise it would sit on the frame.
            if (nMin < 0 && nMax > 0)
            {
                var zero = ToXY(0, 0);
                using var zero_pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(160, 170, 180), 1.2f) { DashStyle = DashStyle.Dash };
                g.DrawLine(zero_pen, Margin, zero.Y, Margin + plotWidth, zero.Y);
            }

            // Diagram: outer envelope sorted by axial force
            var geom = analysis.Diagram
                .OrderBy(d => d.AxialForce)
                .Select(d => ToXY(d.Moment, d.AxialForce))
                .ToArray();
            // Points are sorted by axial force so DrawLines traces the envelope from bottom to top
            // instead of zigzagging in input order.
            if (geom.Length >= 2)
            {
                using var curvePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(28, 86, 148), 2.6f);
                using var fillBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(28, 28, 86, 148));
                // The fill polygon closes the envelope back along the M = 0 axis, from the highest
                // axial force down to the lowest.
                var fillPath = geom.Append(ToXY(0, analysis.Diagram.Max(d => d.AxialForce)))
                                   .Append(ToXY(0, analysis.Diagram.Min(d => d.AxialForce))).ToArray();
                g.FillPolygon(fillBrush, fillPath);
                g.DrawLines(curvePen, geom);
            }

            // Special points
            using var pointFillBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(230, 150, 30));
            foreach (var sp in analysis.SpecialPoints)
            {
                var p = ToXY(sp.Moment, sp.AxialForce);
                g.FillEllipse(pointFillBrush, p.X - 4, p.Y - 4, 8, 8);
            }

            // Load point
            var load = ToXY(Math.Abs(analysis.Load.Md), analysis.Load.Nd);
            using var lp = new System.Drawing.Pen(System.Drawing.Color.FromArgb(196, 48, 32), 2.4f);
            g.DrawLine(lp, load.X - 12, load.Y, load.X + 12, load.Y);
            g.DrawLine(lp, load.X, load.Y - 12, load.X, load.Y + 12);
            g.DrawEllipse(lp, load.X - 8, load.Y - 8, 16, 16);

            // The capacity marker sits at the load's own Nd, so the horizontal gap between it and
            // the load cross shows the moment margin at that axial level.
            var cap = ToXY(analysis.MomentCapacityAtNd, analysis.Load.Nd);
            using var cp = new System.Drawing.Pen(System.Drawing.Color.FromArgb(20, 130, 70), 2.4f);
            g.DrawEllipse(cp, cap.X - 7, cap.Y - 7, 14, 14);

            g.DrawString("M-N İnteraksiyon Diyagramı", titleFont, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(28, 86, 148)), Margin, 26);
            g.DrawString("Moment M (kNm)", font, textBrush, Margin + plotWidth / 2f - 30, Margin + plotHeight + 34);
            // Saving and restoring the graphics state limits the translate and rotate to the
            // vertical axis label.
            var state = g.Save();
            g.TranslateTransform(24, Margin + plotHeight / 2f + 30);
            g.RotateTransform(-90);
            g.DrawString("Eksenel N (kN)", font, textBrush, 0, 0);
            g.Restore(state);

            // Legend
            using var legendFont = new System.Drawing.Font("Segoe UI", 8.5f);
            int legendY = Margin + 6;
            // The 292 by 74 legend box is anchored 300 px in from the plot's right edge, near the
            // top.
            g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(235, 255, 255, 255)), Margin + plotWidth - 300, legendY - 4, 292, 74);
            g.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.FromArgb(200, 210, 220)), Margin + plotWidth - 300, legendY - 4, 292, 74);
            g.DrawString("— Diyagram sınırları", legendFont, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(28, 86, 148)), Margin + plotWidth - 292, legendY);
            g.DrawString("✕ Yük noktası (Nd, Md)", legendFont, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(196, 48, 32)), Margin + plotWidth - 292, legendY + 22);
            g.DrawString("○ Kapasitede moment (Nd seviyesi)", legendFont, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(20, 130, 70)), Margin + plotWidth - 292, legendY + 44);

            using var ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return new ReportImage
            {
                Key = key,
                Caption = caption,
                Png = ms.ToArray(),
                Width = ImageWidth,
                Height = ImageHeight,
            };

            // The y value is inverted because pixel rows grow downward. Example: n = nMin maps to
            // y 810, n = nMax to y 90, and m = mMax to x 1110.
            System.Drawing.PointF ToXY(double m, double n)
            {
                float x = Margin + (float)(m / mMax * plotWidth);
                float y = Margin + plotHeight - (float)((n - nMin) / (nMax - nMin) * plotHeight);
                return new System.Drawing.PointF(x, y);
            }
        }
        catch
        {
            // Any drawing or encoding failure gives null, the same result as a too-short diagram.
            return null;
        }
    }
}
