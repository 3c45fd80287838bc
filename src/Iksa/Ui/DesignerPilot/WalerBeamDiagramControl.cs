/*
 * Draws a diagram panel for a waler beam result, with a load band, a shear band and a moment band
 * stacked top to bottom. SetResult stores the result and requests a repaint. OnPaint then reads
 * the line load, shear, moment and anchor spacing, splits the client area into three rectangles
 * and passes each to a static drawing helper. The curve shapes are fixed templates scaled to their
 * boxes, and only the text labels carry the numeric values. Numbers are formatted with the Turkish
 * culture.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

/// <summary>Üç viyade diyagramı: reaksiyon, kesme, moment.</summary>
public sealed class WalerBeamDiagramControl : UserControl
{
    /// <summary>
    /// With tr-TR the decimal separator is a comma, so 12.5 formatted with "0.##" prints as "12,5".
    /// </summary>
    private static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>
    /// Stays null until SetResult is called, and while null OnPaint draws only the title and a
    /// placeholder message.
    /// </summary>
    private WalerBeamResult? _result;

    public WalerBeamDiagramControl()
    {
        // Every layout value in OnPaint comes from ClientRectangle, so ResizeRedraw repaints the
        // whole panel on resize and double buffering keeps that from flickering.
        DoubleBuffered = true;
        ResizeRedraw = true;
        BackColor = Color.White;
        // The minimum size is larger than the 320 by 180 cutoff checked in OnPaint.
        MinimumSize = new Size(520, 210);
    }

    public void SetResult(WalerBeamResult result)
    {
        _result = result;
        // Invalidate only queues a repaint, and the actual drawing happens later in OnPaint.
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        var rect = ClientRectangle;
        // Below this size the method returns before anything is drawn, including the frame.
        if (rect.Width < 320 || rect.Height < 180) return;
        using var framePen = new Pen(Color.FromArgb(215, 220, 228));
        e.Graphics.DrawRectangle(framePen, 0, 0, rect.Width - 1, rect.Height - 1);
        // Fonts and brushes are created on every paint, and the using declarations dispose them
        // when OnPaint returns.
        using var titleFont = new Font(OrtakDil.FormFontAdi(), 9.5f, FontStyle.Bold);
        using var font = new Font(OrtakDil.FormFontAdi(), 8.0f, FontStyle.Regular);
        using var smallFont = new Font(OrtakDil.FormFontAdi(), 7.5f, FontStyle.Regular);
        using var text = new SolidBrush(Color.FromArgb(40, 50, 65));
        using var muted = new SolidBrush(Color.FromArgb(85, 95, 110));
        e.Graphics.DrawString(OrtakDil.Metin("Viyade diyagramları"), titleFont, text, 12f, 8f);
        if (_result is null)
        {
            e.Graphics.DrawString(OrtakDil.Metin("Analizden sonra reaksiyon, kesme ve moment diyagramları burada gösterilir."), font, muted, 12f, 36f);
            return;
        }

        var r = _result;
        var axisTitle = r.Input.AnalysisModel == WalerAnalysisModel.SimplySupported ? "Basit, ankrajlar mesnet" : "Sürekli viyade, ankrajlar mesnet kabul edilir";
        e.Graphics.DrawString(OrtakDil.Metin(axisTitle + " · " + r.GoverningLoadCase), smallFont, muted, 12f, 27f);
        // The spacing is floored at a tiny positive value, but it is only used in labels, where
        // such a value prints as 0.
        var L = Math.Max(r.Input.AnchorSpacingM, 1e-9);
        var w = r.HorizontalLineLoadKnPerM;
        var V = r.HorizontalShearKn;
        var M = r.HorizontalMomentKnm;
        // Worked example for a height of 210: bottom is 196 and total is 153. The reaction band is
        // max(42, 30) = 42, the shear band is max(54, 61) = 61 and the moment band is max(54, 50)
        // = 54. The minimums win, so the bands together span 157 px and end at y = 200.
        var left = 72; var right = rect.Width - 24; var bottom = rect.Height - 14;
        // The plot width never drops below 100 px, even if the margins would leave less.
        var width = Math.Max(100, right - left);
        var top = 43;
        var total = bottom - top;
        var reactionH = Math.Max(42, total / 5);
        var shearH = Math.Max(54, total * 2 / 5);
        var momentH = Math.Max(54, total - reactionH - shearH);
        var reactionBox = new Rectangle(left, top, width, reactionH);
        var shearBox = new Rectangle(left, reactionBox.Bottom, width, shearH);
        var momentBox = new Rectangle(left, shearBox.Bottom, width, momentH);
        DrawReactionPlot(e.Graphics, reactionBox, w, L, font, smallFont, text, muted);
        DrawShearPlot(e.Graphics, shearBox, V, L, font, smallFont, text, muted);
        DrawMomentPlot(e.Graphics, momentBox, M, L, font, smallFont, text, muted);
    }

    private static void DrawReactionPlot(
        System.Drawing.Graphics graphics,
        Rectangle box,
        double reaction,
        double spacing,
        System.Drawing.Font labelFont,
        System.Drawing.Font smallFont,
        System.Drawing.Brush text,
        System.Drawing.Brush muted)
    {
        // The baseline sits 13 px above the box bottom to leave room for the support symbols drawn
        // beneath it.
        var baseline = box.Bottom - 13f;
        var left = box.Left;
        var right = box.Right;
        using var axisPen = new Pen(Color.FromArgb(45, 60, 80), 2.2f);
        using var gridPen = new Pen(Color.FromArgb(70, 105, 175), 1.2f);
        using var reactionBrush = new SolidBrush(Color.FromArgb(75, 85, 100));
        graphics.DrawLine(axisPen, left, baseline, right, baseline);
        DrawStick(graphics, new PointF(left, baseline), reactionBrush);
        DrawReaction(graphics, new PointF(right, baseline), reactionBrush);
        // There is one arrow per 65 px, clamped to between 5 and 13. For example, a width of 424
        // gives 6 arrows. Because the count is at least 5, the division by arrows - 1 below is
        // never by zero, and the first and last arrows land exactly on the ends.
        var arrows = Math.Clamp(box.Width / 65, 5, 13);
        var topG = box.Top + 10f;
        for (var i = 0; i < arrows; i++)
        {
            var x = left + i * (right - left) / (arrows - 1f);
            DrawArrow(graphics, gridPen, new PointF(x, topG), new PointF(x, baseline - 4f));
        }
        graphics.DrawLine(gridPen, left, topG, right, topG);
        graphics.DrawString("Eksen yatay viyade reaksiyonu = " + Format(reaction, "0.##") + " kN/m", labelFont, text, left + 5f, box.Top - 1f);
        var label = "Viyade düşey reaksiyonu R = " + Format(spacing, "0.##") + " m";
        var size = graphics.MeasureString(label, smallFont);
        // The label is centred horizontally by subtracting its measured width from the span.
        graphics.DrawString(label, smallFont, muted, (left + right - size.Width) / 2f, baseline - 15f);
    }

    private static void DrawShearPlot(
        System.Drawing.Graphics graphics,
        Rectangle box,
        double maxShear,
        double spacing,
        System.Drawing.Font labelFont,
        System.Drawing.Font smallFont,
        System.Drawing.Brush text,
        System.Drawing.Brush muted)
    {
        // The shear shape is fixed: +amp at the left end, a straight line to zero at the middle,
        // then -amp at the right end. The amp value is 34% of the band height, with a minimum of
        // 14 px.
        var centerY = box.Top + box.Height / 2f;
        var left = box.Left;
        var mid = box.Left + box.Width / 2f;
        var right = box.Right;
        var amp = Math.Max(14f, box.Height * 0.34f);
        using var axisPen = new Pen(Color.FromArgb(145, 150, 160), 1f);
        using var linePen = new Pen(Color.FromArgb(205, 75, 70), 2.0f);
        using var fill = new SolidBrush(Color.FromArgb(38, 205, 75, 70));
        graphics.DrawLine(axisPen, left, centerY, right, centerY);
        var posA = new PointF(left, centerY);
        var posB = new PointF(left, centerY - amp);
        var mid2 = new PointF(mid, centerY);
        var negA = new PointF(right, centerY + amp);
        // The last point returns to the axis at the right end, so the filled polygon covers the
        // area between the line and the axis on both sides.
        var samples = new[] { posA, posB, mid2, negA, new PointF(right, centerY) };
        graphics.FillPolygon(fill, samples);
        graphics.DrawLines(linePen, new[] { posB, mid2, negA });
        graphics.DrawLine(linePen, left, centerY, left, centerY - amp);
        graphics.DrawLine(linePen, right, centerY, right, centerY + amp);
        graphics.DrawString(OrtakDil.Metin("Kesme: +V max"), labelFont, text, 4f, box.Top + 3f);
        graphics.DrawString("+" + Format(maxShear, "0.##"), smallFont, text, left + 3f, centerY - amp - 15f);
        var negativeLabel = "-" + Format(maxShear, "0.##") + " kN";
        var size = graphics.MeasureString(negativeLabel, smallFont);
        // The negative label is right-aligned so it ends at the box's right edge.
        graphics.DrawString(negativeLabel, smallFont, text, right - size.Width, centerY + amp + 1f);
        graphics.DrawString("x=0", smallFont, muted, mid + 3f, centerY - 14f);
        DrawReactions(graphics, box, centerY, spacing, smallFont, muted);
    }
    private static void DrawMomentPlot(
        System.Drawing.Graphics graphics,
        Rectangle box,
        double maxMoment,
        double spacing,
        System.Drawing.Font labelFont,
        System.Drawing.Font smallFont,
        System.Drawing.Brush text,
        System.Drawing.Brush muted)
    {
        var topLine = box.Top + 15f;
        var left = box.Left;
        var right = box.Right;
        var amp = Math.Max(18f, box.Height - 38f);
        using var axisPen = new Pen(Color.FromArgb(145, 150, 160), 1f);
        using var linePen = new Pen(Color.FromArgb(55, 120, 195), 2.2f);
        using var fill = new SolidBrush(Color.FromArgb(36, 55, 120, 195));
        graphics.DrawLine(axisPen, left, topLine, right, topLine);
        // Sixty-one samples give t from 0 to 1 in steps of 1/60. The curve 4t(1-t) is 0 at both
        // ends and 1 at t = 0.5, and t = 0.25 gives 0.75. Screen y grows downward, so the parabola
        // hangs below topLine by up to amp.
        var points = new PointF[61];
        // Two extra points, one on each end of the axis, close the fill polygon along topLine.
        var areaPoints = new PointF[points.Length + 2];
        areaPoints[0] = new PointF(left, topLine);
        for (var i = 0; i <= 60; i++)
        {
            var t = i / 60d;
            var curve = 4d * t * (1d - t);
            var x = left + (float)(t * (right - left));
            var y = topLine + (float)(curve * amp);
            points[i] = new PointF(x, y);
            areaPoints[i + 1] = points[i];
        }
        areaPoints[^1] = new PointF(right, topLine);
        graphics.FillPolygon(fill, areaPoints);
        graphics.DrawLines(linePen, points);
        graphics.DrawString("Moment: parabolik", labelFont, text, 4f, box.Top + 3f);
        var label = "Orta Mmak = " + Format(maxMoment, "0.##") + " kN·m";
        var size = graphics.MeasureString(label, smallFont);
        // The label is placed 14 px above the parabola's lowest point, which is at topLine + amp.
        graphics.DrawString(label, smallFont, text, box.Left + (box.Width - size.Width) / 2f, topLine + amp - 14f);
        DrawReactions(graphics, box, topLine, spacing, smallFont, muted);
    }

    private static void DrawStick(System.Drawing.Graphics graphics, PointF point, System.Drawing.Brush brush)
    {
        var points = new[] { new PointF(point.X, point.Y + 1f), new PointF(point.X - 7f, point.Y + 11f), new PointF(point.X + 7f, point.Y + 11f) };
        graphics.FillPolygon(brush, points);
        graphics.DrawLine(Pens.Gray, point.X - 10f, point.Y + 13f, point.X + 10f, point.Y + 13f);
    }

    private static void DrawReaction(System.Drawing.Graphics graphics, PointF point, System.Drawing.Brush brush)
    {
        // Like DrawStick, but a shorter triangle sits on two small circles, and the ground line is
        // 17 px below the point.
        var points = new[] { new PointF(point.X, point.Y + 1f), new PointF(point.X - 7f, point.Y + 9f), new PointF(point.X + 7f, point.Y + 9f) };
        graphics.FillPolygon(brush, points);
        graphics.FillEllipse(brush, point.X - 7f, point.Y + 10f, 5f, 5f);
        graphics.FillEllipse(brush, point.X + 2f, point.Y + 10f, 5f, 5f);
        graphics.DrawLine(Pens.Gray, point.X - 10f, point.Y + 17f, point.X + 10f, point.Y + 17f);
    }

    private static void DrawArrow(System.Drawing.Graphics graphics, Pen pen, PointF start, PointF end)
    {
        graphics.DrawLine(pen, start, end);
        const float head = 4f;
        // Each arrowhead is two 4 px strokes going back up from the end point, so it reads as
        // pointing down when the end is below the start.
        graphics.DrawLine(pen, end, new PointF(end.X - head, end.Y - head));
        graphics.DrawLine(pen, end, new PointF(end.X + head, end.Y - head));
    }

    /// <summary>
    /// Draws ticks at the box's left edge, middle and right edge on line y, labelled 0, spacing/2
    /// and the spacing in metres. For example, a spacing of 2.5 gives "1,25" and "2,5 m". The
    /// middle label is centred on its tick and the end label is right-aligned so it stays inside
    /// the box.
    /// </summary>
    private static void DrawReactions(System.Drawing.Graphics graphics, Rectangle box, float y, double spacing, System.Drawing.Font labelFont, System.Drawing.Brush text)
    {
        using var tickPen = new Pen(Color.FromArgb(155, 160, 170), 1f);
        float x0 = box.Left; var mid = box.Left + box.Width / 2f; float x1 = box.Right;
        foreach (var x in new[] { x0, mid, x1 })
            graphics.DrawLine(tickPen, x, y - 3f, x, y + 3f);
        graphics.DrawString("x=0", labelFont, text, x0, y + 3f);
        var middle = Format(spacing / 2, "0.##");
        var middleSize = graphics.MeasureString(middle, labelFont);
        graphics.DrawString(middle, labelFont, text, mid - middleSize.Width / 2, y + 3f);
        var end = Format(spacing, "0.##") + " m";
        var endSize = graphics.MeasureString(end, labelFont);
        graphics.DrawString(end, labelFont, text, x1 - endSize.Width, y + 3f);
    }

    /// <summary>
    /// Every number shown in the diagrams goes through this method, so all of them use the Turkish
    /// culture.
    /// </summary>
    private static string Format(double value, string format) => value.ToString(format, Culture);
}
