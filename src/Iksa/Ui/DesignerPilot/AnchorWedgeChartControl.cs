/*
 * Draws a depth chart of the active section: the wall, the excavation level, a failure wedge built
 * from the soil layers, a target distance line, and each anchor coloured by its check results.
 * SetData stores the project and the check list, and invalidates the control so that OnPaint
 * redraws from them. OnPaint maps depths to vertical pixels and horizontal distances to horizontal
 * pixels. Both axes are scaled by the wall height. SortedLayers feeds the wedge loop with layer
 * slices ordered from the deepest upward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot;

public sealed class AnchorWedgeChartControl : Control
{
    /// <summary>
    /// Stays null until SetData is called; while null, OnPaint draws only the title and a notice.
    /// </summary>
    private ProjectModel? _project;
    /// <summary>
    /// Starts empty, so that every anchor counts as passing before any checks arrive.
    /// </summary>
    private IReadOnlyList<RegulatoryCheckItem> _checks = Array.Empty<RegulatoryCheckItem>();

    public AnchorWedgeChartControl()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
    }

    public void SetData(ProjectModel project, IReadOnlyList<RegulatoryCheckItem> checks)
    {
        _project = project;
        _checks = checks;
        // Invalidate makes the control repaint with the new data. Without it, the chart would show
        // stale data until some other repaint happens.
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        using var title = new Font(OrtakMetinKimlik.W002VarsayilanFontAilesi, 9, FontStyle.Bold);
        using var axisFont = new Font(OrtakMetinKimlik.W002VarsayilanFontAilesi, 7.6f);
        TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorDoldurmaPatternDeseni), title, new Point(10, 8), Color.FromArgb(31, 59, 87));
        // A wall height of zero or less would make DepthToY divide by zero, so the chart stops
        // here.
        if (_project is null || _project.ActiveSection.Wall.Height <= 0)
        {
            TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorRenvefenTanimliDegilLabel), axisFont, new Point(10, 36), Color.Gray);
            return;
        }
        var model = _project;
        var wallHeight = model.ActiveSection.Wall.Height;
        var excavationHeight = model.ActiveSection.Excavation.Height;
        // The horizontal scale also uses the wall height, so one metre takes the same fraction of
        // the plot across as it does down.
        var maxDepth = wallHeight;
        var plot = RectangleF.FromLTRB(70, 34, Width - 20, Height - 20);
        // When the control is too small to hold a usable plot, nothing past the title is drawn.
        if (plot.Width < 40 || plot.Height < 40) return;
        using Pen grid = new(Color.FromArgb(150, 150, 150), 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        // Draws six grid lines at 0, 1/5 … 5/5 of the wall height. For an 8 m wall, these fall at
        // 0, 1.6, 3.2, 4.8, 6.4 and 8.
        for (var i = 0; i <= 5; i++)
        {
            var depth = wallHeight * i / 5.0;
            var y = DepthToY(depth);
            g.DrawLine(grid, plot.Left, y, plot.Right, y);
            TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorCikti1Label, depth), axisFont, new Point(4, (int)y - 7), Color.Gray);
        }
        using Pen wall = new(Color.FromArgb(52, 58, 64), 3.5f);
        g.DrawLine(wall, XForHorizontal(0), DepthToY(0), XForHorizontal(0), DepthToY(wallHeight));
        using Pen ex = new(Color.FromArgb(235, 150, 100, 20), 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        g.DrawLine(ex, plot.Left, DepthToY(excavationHeight), plot.Right, DepthToY(excavationHeight));
        // The wedge starts at the wall face at excavation depth and is traced upward to the
        // surface.
        var wedge = new List<PointF> { new(XForHorizontal(0), DepthToY(excavationHeight)) };
        var prevDepth = excavationHeight;
        double xWedge = 0;
        foreach (var (top, bottom, phi) in SortedLayers(model, excavationHeight))
        {
            // The loop walks layers bottom-up from the excavation level, and each layer adds
            // dz·tan(45 − φ/2) of width. For a 6 m excavation with φ=20 in 3–6 m and φ=30 in 0–3
            // m: the first layer gives 3·tan35°≈2.10, and the second gives 3·tan30°≈1.73, for a
            // total of about 3.83 m at the surface.
            var dz = prevDepth - top;
            // Layers with no thickness left above the previous level add no point.
            if (dz <= 1e-9) continue;
            xWedge += dz * Math.Tan((45 - phi / 2)
                                    * Math.PI / 180);
            prevDepth = top;
            wedge.Add(new PointF(XForHorizontal(xWedge), DepthToY(prevDepth)));
        }
        if (wedge.Count > 1)
        {
            using Pen wpen = new(Color.FromArgb(190, 67, 67), 2);
            g.DrawLines(wpen, wedge.ToArray());
        }

        TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorGenelLabel), axisFont, new Point((int)XForHorizontal(xWedge) + 4, (int)DepthToY(0) + 2), Color.FromArgb(190, 67, 67));
        // The target line sits at 20% of the wall height, but never closer than 2 m. An 8 m wall
        // gives 2 m, and a 15 m wall gives 3 m.
        var targetX = Math.Max(2, 0.2 * wallHeight);
        using Pen target = new(Color.FromArgb(46, 110, 158), 1.4f) { DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot };
        g.DrawLine(target, XForHorizontal(targetX), plot.Top, XForHorizontal(targetX), plot.Bottom);
        TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorEserlerianHedefTemelGuvenlikSeviyesiGrafKlavuzu, targetX), axisFont, new Point((int)XForHorizontal(targetX) + 2, (int)plot.Top + 2), Color.FromArgb(46, 110, 158));
        foreach (var anchor in model.ActiveSection.Anchors)
        {
            // An anchor is green only if every check whose title holds its composed label has
            // passed. When no check matches, All returns true, so the anchor shows as passing.
            var ok = System.Linq.Enumerable.All(System.Linq.Enumerable.Where(_checks, x => x.Title.Contains(OrtakMetinListesi.WsAnkrajYazi + anchor.Number + OrtakMetinListesi.DalvolorTsServisiLabel)), static x => x.Passed);
            var color = ok ? Color.FromArgb(53, 145, 95) : Color.FromArgb(190, 67, 67);
            // Inclination is in degrees. A positive angle sends the anchor deeper, because depth
            // grows downward on screen.
            var a = anchor.Inclination * Math.PI / 180;
            const double x0 = 0;
            var y0 = anchor.Depth;
            var x1 = anchor.FreeLength * Math.Cos(a);
            var y1 = anchor.Depth + anchor.FreeLength * Math.Sin(a);
            var x2 = x1 + anchor.RootLength * Math.Cos(a);
            var y2 = y1 + anchor.RootLength * Math.Sin(a);
            // The free length is drawn thin, and the bonded root is drawn thick from where the
            // free length ends.
            using (Pen p = new(color, 1.6f)) g.DrawLine(p, XForHorizontal(x0), DepthToY(y0), XForHorizontal(x1), DepthToY(y1));
            using (Pen bond = new(color, 4)) g.DrawLine(bond, XForHorizontal(x1), DepthToY(y1), XForHorizontal(x2), DepthToY(y2));
            TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorAnk1Label, anchor.Number), axisFont, new Point((int)XForHorizontal(x0) - 24, (int)DepthToY(y0) - 8), color);
        }
        using var note = new Font(OrtakMetinKimlik.W002VarsayilanFontAilesi, 7.4f);
        TextRenderer.DrawText(g, Dil.C(OrtakMetinListesi.DalvolorKataloglerEgimABxzykelimizKesimBurhanlar), note, new Point((int)plot.Left, Height - 16), Color.FromArgb(58, 65, 72));

        // These local functions capture plot, maxDepth and wallHeight, which is why the calls
        // above them work. Depth 0 maps to the plot top, and the wall height maps to the plot
        // bottom.
        float XForHorizontal(double value) => plot.Left + (float)(value / maxDepth) * plot.Width;
        float DepthToY(double value) => plot.Top + (float)(value / wallHeight) * plot.Height;
    }

    /// <summary>
    /// Turns the soil stack into (top, bottom, φ) slices, cut off at the excavation depth. Layers
    /// wholly below the excavation are dropped. The slices are sorted by bottom depth, deepest
    /// first, which is the order the wedge loop needs.
    /// </summary>
    private static List<(double Top, double Bottom, double Phi)> SortedLayers(ProjectModel project, double excavationHeight)
    {
        var layers = new List<(double Top, double Bottom, double Phi)>();
        double currentTop = 0;
        foreach (var layer in project.SoilFor(project.ActiveSection))
        {
            var layerTop = currentTop;
            var layerBottom = currentTop + layer.Thickness;
            var clippedTop = Math.Max(layerTop, 0);
            var clippedBottom = Math.Min(layerBottom, excavationHeight);
            if (clippedBottom > clippedTop)
            {
                layers.Add((clippedTop, clippedBottom, layer.FrictionAngle));
            }
            // The running top advances even for dropped layers, so the depths of the layers below
            // stay correct.
            currentTop = layerBottom;
        }
        layers.Sort(static (first, second) => second.Bottom.CompareTo(first.Bottom));
        return layers;
    }
}
