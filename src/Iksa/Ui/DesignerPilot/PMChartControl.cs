/*
 * Draws an N-M interaction diagram as a WinForms control using only GDI calls. A caller passes the
 * curve, the labelled special points and an optional demand point to SetCurve, which stores them
 * in fields and requests a repaint. OnPaint reads those fields and fits both axes to every point
 * it will draw. It maps moment magnitude to the horizontal axis and axial force to the vertical
 * axis, then draws the grid lines, the filled curve, the labelled markers, the demand cross, the
 * axis texts and a fixed legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// TS 500/TBE 2018 N-M etkileşim diyagramını çizen basit çizim yüzeyi.
/// Dış kütüphaneye girmeden WinForms GDI ile çizilir.
/// </summary>
public sealed class PMChartControl : Control
{
    /// <summary>
    /// NeutralAxis is only shown in the marker label. ColorKey picks the marker and label colour
    /// through ColorByKey.
    /// </summary>
    public readonly record struct PMSpecialPoint(double M, double N, string Label, string ColorKey, double NeutralAxis);

    private IReadOnlyList<(double M, double N)> curve = Array.Empty<(double, double)>();
    private IReadOnlyList<PMSpecialPoint> specialPoints = Array.Empty<PMSpecialPoint>();
    private double demandM;
    private double demandN;
    private bool hasDemand;
    private string chartTitle = CodeLabels.TsTbe2018MnInteraction;

    /// <summary>
    /// Double buffering paints each frame off-screen, so the many separate draw calls do not
    /// flicker on repaint.
    /// </summary>
    public PMChartControl()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
    }

    /// <summary>
    /// OnPaint reads Count from both lists and enumerates them, so neither list may be null.
    /// Invalidate only schedules a repaint, so the new data appears on the next paint.
    /// </summary>
    public void SetCurve(
        IReadOnlyList<(double M, double N)> points,
        IReadOnlyList<PMSpecialPoint> specialPoints,
        double demandM,
        double demandN,
        bool hasDemand,
        string title)
    {
        curve = points;
        this.specialPoints = specialPoints;
        this.demandM = demandM;
        this.demandN = demandN;
        this.hasDemand = hasDemand;
        chartTitle = title;
        Invalidate();
    }

    /// <summary>
    /// Keys not listed here fall back to grey. The legend in OnPaint uses the same seven keys, so
    /// marker colours and legend colours match.
    /// </summary>
    private static Color ColorByKey(string key) => key switch
    {
        "Pb" => Color.DarkViolet,
        "Pbd" => Color.DarkOrange,
        "M0" => Color.Black,
        "M0d" => Color.ForestGreen,
        "Pt" => Color.DeepPink,
        "Pmax" => Color.SaddleBrown,
        "Pmin" => Color.Black,
        _ => Color.DimGray
    };

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var graphics = e.Graphics;
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        using var titleFont = new Font(CodeLabels.ChartFontName, 9f, FontStyle.Bold);
        using var axisFont = new Font(CodeLabels.ChartFontName, 7.6f);
        using var pointFont = new Font(CodeLabels.ChartFontName, 7f);
        TextRenderer.DrawText(graphics, Dil.C(chartTitle), titleFont, new Point(10, 8), Color.FromArgb(31, 59, 87));
        // DrawLines needs at least two points, so a shorter curve shows a message after the title
        // and draws no chart.
        if (curve.Count < 2)
        {
            TextRenderer.DrawText(graphics, Dil.C(CodeLabels.PMNoInteractionCurve), axisFont, new Point(10, 36), Color.Gray);
            return;
        }

        var plot = RectangleF.FromLTRB(50, 40, Width - 6, Height - 26);
        // The plot rectangle leaves margins for the axis texts. Below 40 px in either direction
        // only the title is drawn.
        if (plot.Width < 40 || plot.Height < 40)
        {
            return;
        }

        var minM = curve.Min(p => p.M);
        var maxM = curve.Max(p => p.M);
        var minN = curve.Min(p => p.N);
        var maxN = curve.Max(p => p.N);
        // The bounds include the markers and the demand point as well as the curve, so none of
        // them falls outside the plot.
        foreach (var point in specialPoints)
        {
            minM = Math.Min(minM, point.M);
            maxM = Math.Max(maxM, point.M);
            minN = Math.Min(minN, point.N);
            maxN = Math.Max(maxN, point.N);
        }

        if (hasDemand)
        {
            minM = Math.Min(minM, demandM);
            maxM = Math.Max(maxM, demandM);
            minN = Math.Min(minN, demandN);
            maxN = Math.Max(maxN, demandN);
        }
        // Only the magnitude of M is used, with 6 % headroom. For M from -30 to 25, mRadius = 30 ×
        // 1.06 = 31.8. If every value is zero, the radius becomes 1 to avoid dividing by zero.
        var mRadius = Math.Max(Math.Abs(minM), Math.Abs(maxM)) * 1.06;
        if (mRadius < 0.000001)
        {
            mRadius = 1;
        }

        // N keeps its sign and is centred with 6 % padding. For N from -100 to 400, nRange = 530
        // and nCenter = 150, which gives nMin = -115 and nMax = 415.
        var nRange = (maxN - minN) * 1.06;
        if (nRange < 0.000001)
        {
            nRange = 1;
        }
        var nCenter = (maxN + minN) / 2;
        var nMin = nCenter - nRange / 2;
        var nMax = nCenter + nRange / 2;

        // X mirrors negative moments onto the positive side, so X(0) is the left edge of the plot.
        // With mRadius 31.8, M = -30 lands about 94 % of the width across. Y(0) with the bounds
        // above sits 115/530 ≈ 22 % up from the bottom.
        float X(double value) => plot.Left + (float)(Math.Abs(value) / mRadius) * plot.Width;
        float Y(double value) => plot.Bottom - (float)((value - nMin) / (nMax - nMin)) * plot.Height;
        using var axisPen = new Pen(Color.FromArgb(190, 190, 190), 1f);
        graphics.DrawLine(axisPen, X(0), plot.Top, X(0), plot.Bottom);
        // The N = 0 line is only drawn when zero lies inside the vertical range.
        if (nMin <= 0 && nMax >= 0)
        {
            graphics.DrawLine(axisPen, plot.Left, Y(0), plot.Right, Y(0));
        }
        using var boundaryPen = new Pen(Color.FromArgb(210, 210, 210), 1f);
        graphics.DrawRectangle(boundaryPen, plot.Left, plot.Top, plot.Width, plot.Height);
        var points = curve.Select(p => new PointF(X(p.M), Y(p.N))).ToArray();
        using var curvePen = new Pen(Color.FromArgb(41, 132, 207), 2.2f);
        graphics.DrawLines(curvePen, points);
        using var fill = new SolidBrush(Color.FromArgb(35, 41, 132, 207));
        // The same points are filled as a closed polygon with a mostly transparent brush, which
        // shades the region inside the curve.
        graphics.FillPolygon(fill, points);

        foreach (var point in specialPoints)
        {
            var drawn = new PointF(X(point.M), Y(point.N));
            var color = ColorByKey(point.ColorKey);
            using var marker = new SolidBrush(color);
            graphics.FillEllipse(marker, drawn.X - 4, drawn.Y - 4, 8, 8);
            graphics.DrawEllipse(Pens.Black, drawn.X - 4, drawn.Y - 4, 8, 8);
            var labelLine = $"{point.Label}{CodeLabels.PMOuterSeparator}N={point.N:0.000}{CodeLabels.PMTonUnit}, M={point.M:0.000}{CodeLabels.PMTonMetreUnit}{CodeLabels.PMNeutralAxisDistance}{point.NeutralAxis:0.00}";
            // The Pmax label goes below its marker and every other label goes above its marker.
            var above = point.ColorKey != "Pmax";
            var size = TextRenderer.MeasureText(labelLine, pointFont);
            var y = above ? drawn.Y - size.Height - 8 : drawn.Y + 8;
            // Math.Clamp throws when its minimum exceeds its maximum. The Math.Max keeps the
            // maximum at least plot.Left when a label is wider than the plot, so the label is
            // pinned to the left edge instead.
            var x = Math.Clamp(drawn.X - size.Width / 2f, plot.Left, Math.Max(plot.Left, plot.Right - size.Width));
            // A nearly opaque white plate behind each label keeps the text readable over the curve
            // and the fill.
            using var plate = new SolidBrush(Color.FromArgb(230, 255, 255, 255));
            graphics.FillRectangle(plate, x - 2, y - 1, size.Width + 4, size.Height + 2);
            TextRenderer.DrawText(graphics, Dil.C(labelLine), pointFont, new Point((int)x, (int)y), color);
        }

        // The demand point is drawn as a red X, with a 7 px arm in each diagonal, and its values
        // are shown to its right.
        if (hasDemand)
        {
            var dm = X(demandM);
            var dn = Y(demandN);
            using var demandPen = new Pen(Color.FromArgb(190, 67, 67), 2.5f);
            graphics.DrawLine(demandPen, dm - 7, dn - 7, dm + 7, dn + 7);
            graphics.DrawLine(demandPen, dm - 7, dn + 7, dm + 7, dn - 7);
            TextRenderer.DrawText(graphics, Dil.C(CodeLabels.PMDemandPoint, demandM, demandN), axisFont,
                new Point((int)dm + 10, (int)dn - 8), Color.FromArgb(190, 67, 67));
        }

        TextRenderer.DrawText(graphics, Dil.C(CodeLabels.PMMAxis), axisFont,
            new Point((int)plot.Right - 60, (int)plot.Bottom + 4), Color.Gray);
        TextRenderer.DrawText(graphics, Dil.C(CodeLabels.PMNAxis), axisFont,
            new Point(4, (int)plot.Top - 16), Color.Gray);
        TextRenderer.DrawText(graphics, nMax.ToString("0.0"), axisFont,
            new Point(4, (int)plot.Top), Color.Gray);
        TextRenderer.DrawText(graphics, nMin.ToString("0.0"), axisFont,
            new Point(4, (int)plot.Bottom - 12), Color.Gray);
        TextRenderer.DrawText(graphics, Dil.C(CodeLabels.PMTonUnit), axisFont,
            new Point((int)plot.Left - 4, (int)plot.Bottom + 4), Color.Gray);
        // The right end of the horizontal axis is labelled with mRadius, the largest magnitude the
        // scale shows.
        TextRenderer.DrawText(graphics, mRadius.ToString("0.0"), axisFont,
            new Point((int)plot.Right - 24, (int)plot.Bottom + 4), Color.Gray);

        var legendItems = new[]
        {
            ("Pb", CodeLabels.PMBalancePoint),
            ("Pbd", CodeLabels.PMDemandBalancePoint),
            ("M0", CodeLabels.PMPureMoment),
            ("M0d", CodeLabels.PMDemandPureMoment),
            ("Pt", CodeLabels.PMPureTension),
            ("Pmax", CodeLabels.PMMaximumCompression),
            ("Pmin", CodeLabels.PMMinimumCompression)
        };
        // The legend is stacked from the top right corner of the plot, 14 px per entry, whether or
        // not each point is present in the data.
        var legendY = (int)plot.Top + 4;
        foreach (var (key, label) in legendItems)
        {
            using var legendMarker = new SolidBrush(ColorByKey(key));
            graphics.FillEllipse(legendMarker, plot.Right - 148, legendY + 2, 7, 7);
            TextRenderer.DrawText(graphics, Dil.C(label), pointFont, new Point((int)plot.Right - 136, legendY),
                Color.FromArgb(58, 65, 72));
            legendY += 14;
        }
    }
}
