/*
 * Draws a read-only cross-section for an overall stability check: soil layers, ground profiles,
 * water levels, wall and anchors, optionally trial surfaces and slices, with the critical surface
 * painted last. Bind stores the project and the solved geometry, rebuilds the two ground profiles
 * through OverallStabilityAdapter and requests a repaint. OnPaint grows a world-space bounding box
 * around everything it will draw, maps it to pixels with one uniform scale, and paints back to
 * front. World Y points up with ground level at 0, so depths are negative.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core.Integration;

namespace Iksa.Ui.DesignerPilot;

/// <summary>Global stability preview: critical failure surface, trial surfaces and slices drawn over the
/// soil section, wall and anchors. Read-only geometry.</summary>
public sealed class OverallStabilityPreview : Panel
{
    /// <summary>
    /// While this is null nothing has been bound and OnPaint draws only the background.
    /// </summary>
    private ProjectModel? _p;
    private IReadOnlyList<(double X, double Y)>? _critical;
    /// <summary>
    /// Each entry pairs a trial surface's F value with its polyline.
    /// </summary>
    private IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Pts)>? _all;
    private IReadOnlyList<SliceGeometry>? _slices;
    /// <summary>
    /// Both profiles are null when BuildProfiles throws; OnPaint then draws flat fallback ground
    /// lines.
    /// </summary>
    private List<(double X, double Y)>? _retaining;           // retained-side ground profile
    private List<(double X, double Y)>? _barrier;             // excavation-side ground profile
    private bool _showAll;
    private bool _showSlices;

    /// <summary>
    /// Each setter repaints so a toggle shows at once.
    /// </summary>
    public bool ShowSlices { get => _showSlices; set { _showSlices = value; Invalidate(); } }
    public bool ShowAllSurfaces { get => _showAll; set { _showAll = value; Invalidate(); } }

    public OverallStabilityPreview()
    {
        BackColor = Color.White;
        BorderStyle = BorderStyle.FixedSingle;
        DoubleBuffered = true;
        // The scale is derived from Width and Height, so every resize must repaint.
        ResizeRedraw = true;
    }

    public void Bind(ProjectModel project, IReadOnlyList<(double X, double Y)> critical,
        IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Pts)> all, IReadOnlyList<SliceGeometry> slices)
    {
        _p = project;
        _critical = critical;
        _all = all;
        _slices = slices;
        // Any exception from BuildProfiles is swallowed and clears both profiles, so Bind still
        // succeeds and painting falls back to flat ground.
        try
        {
            var (retaining, barrier, _, _) = OverallStabilityAdapter.BuildProfiles(project, project.ActiveSection);
            _retaining = retaining; _barrier = barrier;
        }
        catch { _retaining = null; _barrier = null; }
        Invalidate();
    }

    /// <summary>
    /// Keeps a quarter of each channel's distance from 255, a 75% blend toward white; for example R
    /// 197 gives 255 - 58*0.25 = 240.5, stored as 240.
    /// </summary>
    private static Color Tint(Color c) => Color.FromArgb(
        (int)(255 - (255 - c.R) * 0.25), (int)(255 - (255 - c.G) * 0.25), (int)(255 - (255 - c.B) * 0.25));

    /// <summary>Half of the displayed wall width for the active section's wall type.</summary>
    private static double PermanentDisplayHalfWidth(ProjectModel p)
    {
        // The 0.1 floor keeps a zero diameter or thickness visible; a 0.8 pile diameter gives 0.4.
        return p.ActiveSection.WallType switch
        {
            WallType.Kazikli => Math.Max(0.1, p.ActiveSection.Wall.PileDiameter) / 2.0,
            WallType.Diyafram => Math.Max(0.1, p.ActiveSection.Wall.Thickness) / 2.0,
            WallType.Palplans => 0.2,
            _ => 0.15,
        };
    }

    private static Color SoilColor(string? hex)
    {
        // Blank or unparsable hex falls back to the same fixed tan.
        if (string.IsNullOrWhiteSpace(hex)) return Color.FromArgb(197, 179, 148);
        try { return ColorTranslator.FromHtml(hex!); } catch { return Color.FromArgb(197, 179, 148); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var p = _p;
        if (p is null) return;

        // Snapshot the fields for this paint pass.
        var critical = _critical;
        var all = _all;
        var slices = _slices;
        var retaining = _retaining;
        var barrier = _barrier;
        var all_on = _showAll;
        var slices_on = _showSlices;

        var g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

        // hw is at least de + 0.5 so the wall always reaches below the excavation; excavation 6
        // and wall 10 give a default box x -15..15, y -13..1.
        var de = Math.Max(0.1, p.ActiveSection.Excavation.Height);
        var hw = Math.Max(de + 0.5, p.ActiveSection.Wall.Height);
        double minX = -2.5 * de, maxX = 2.5 * de, minY = -(hw + 0.5 * de), maxY = 1.0;

        // Only widens the bounds, never shrinks them.
        void Grow(IReadOnlyList<(double X, double Y)> pts)
        {
            foreach (var q in pts)
            {
                minX = Math.Min(minX, q.X);
                maxX = Math.Max(maxX, q.X);
                minY = Math.Min(minY, q.Y);
                maxY = Math.Max(maxY, q.Y);
            }
        }

        if (critical is { Count: > 1 }) Grow(critical);
        if (retaining is { Count: > 0 }) Grow(retaining);
        if (barrier is { Count: > 0 }) Grow(barrier);
        // Trial surfaces count toward the bounds only while shown, so hiding them can zoom the
        // view in.
        if (all_on && all is not null) foreach (var s in all) Grow(s.Pts);
        // Anchor tips lie left of and below the head, so only minX and minY are widened;
        // inclination 15 with lengths 8 + 10 puts the tip at x -17.39, 4.66 below the anchor
        // depth.
        foreach (var a in p.ActiveSection.Anchors)
        {
            var th = a.Inclination * Math.PI / 180.0;
            var L = a.FreeLength + a.RootLength;
            minX = Math.Min(minX, -L * Math.Cos(th));
            minY = Math.Min(minY, -a.Depth - L * Math.Sin(th));
        }
        // A 6% margin of the horizontal extent is added on all four sides.
        var pad = 0.06 * Math.Max(maxX - minX, 1);
        minX -= pad; maxX += pad; minY -= pad; maxY += pad;

        // One scale for both axes keeps shapes undistorted, leaving 68 pixels of margin; ox and oy
        // centre the drawing, and P flips Y so higher world Y is higher on screen.
        var scale = Math.Min((Width - 68) / Math.Max(maxX - minX, 1e-6), (Height - 68) / Math.Max(maxY - minY, 1e-6));
        var ox = (Width - (maxX - minX) * scale) / 2.0;
        var oy = (Height - (maxY - minY) * scale) / 2.0;
        PointF P(double xx, double yy) => new((float)(ox + (xx - minX) * scale), (float)(oy + (maxY - yy) * scale));

        // Layers are stacked downward from 0 in Number order, negative thickness counts as 0, and
        // the last layer runs to the bottom of the view.
        var layers = p.SoilFor(p.ActiveSection).OrderBy(s => s.Number).ToList();
        var z = 0.0;
        for (var i = 0; i < layers.Count; i++)
        {
            var top = -z;
            z += Math.Max(0, layers[i].Thickness);
            var bot = i == layers.Count - 1 ? minY : (-z);
            // Stops once a layer starts below the view and clips the layer's base to minY.
            if (top < minY) break;
            bot = Math.Max(bot, minY);
            using var brush = new SolidBrush(Tint(SoilColor(layers[i].ColorHex)));
            var retainedFront = PermanentDisplayHalfWidth(p);
            // The retained-side band runs from the left edge to the positive wall face, capped at
            // ground level; the excavation-side band starts at the same x but only below -de, and
            // is skipped when nothing of the layer lies below the excavation.
            g.FillPolygon(brush, [P(minX, Math.Min(top, 0)), P(retainedFront, Math.Min(top, 0)), P(retainedFront, bot), P(minX, bot)]);
            var exc = Math.Min(top, -de);
            if (exc > bot) g.FillPolygon(brush, [P(retainedFront, exc), P(maxX, exc), P(maxX, bot), P(retainedFront, bot)]);
        }
        using var divider = new Pen(Color.FromArgb(150, 145, 135), 1f) { DashStyle = DashStyle.Dot };
        z = 0;
        var orderedLayers = p.SoilFor(p.ActiveSection).OrderBy(s => s.Number).ToList();
        // One dotted line per boundary between consecutive layers, hence Count - 1.
        for (var i = 0; i < orderedLayers.Count - 1; i++)
        {
            z += Math.Max(0, orderedLayers[i].Thickness);
            if (-z < minY) break;
            g.DrawLine(divider, P(minX, -z), P(maxX, -z));
        }

        // h0 runs up to the retained wall face and h1 from the other face; a vertical step joins
        // them only when they differ, and both labels show the depth as the negated level.
        var wl = OverallStabilityAdapter.WaterLevels(p.ActiveSection, de);
        if (wl is not null)
        {
            var half = PermanentDisplayHalfWidth(p);   // half of the displayed wall width
            var (h0, h1) = wl.Value;
            using var blue = new Pen(Color.FromArgb(70, 140, 200), 1.4f) { DashStyle = DashStyle.Dash };
            g.DrawLine(blue, P(minX, h0), P(-half, h0));
            g.DrawLine(blue, P(half, h1), P(maxX, h1));
            if (Math.Abs(h1 - h0) > 1e-9) g.DrawLine(blue, P(half, h0), P(half, h1));
            using var blueBrush = new SolidBrush(Color.FromArgb(70, 140, 200));
            using var font = new Font(Font.FontFamily, 7.5f);
            var left = P(minX, h0); var right = P(maxX, h1);
            g.DrawString(Dil.C(S.Active.xs(), -h0), font, blueBrush, left.X + 3, left.Y - 13);
            // The right label is measured so it can be right-aligned 3 pixels inside the edge.
            var rt = S.Active.xT() + (-h1).ToString(S.Active.hB()) + S.Active.kD(); var rs = g.MeasureString(rt, font);
            g.DrawString(Dil.C(rt), font, blueBrush, right.X - rs.Width - 3, right.Y - 13);
        }

        var hx = -PermanentDisplayHalfWidth(p);                       // retained wall face
        var bx = PermanentDisplayHalfWidth(p);
        using (var wall = new Pen(Color.FromArgb(70, 78, 88), 2f))
        {
            // Ground, wall top and excavation face are drawn in order, using solved profiles when
            // they have at least two points.
            if (retaining is { Count: > 1 }) g.DrawLines(wall, retaining.Select(q => P(q.X, q.Y)).ToArray());
            else g.DrawLine(wall, P(minX, 0), P(hx, 0));                           // no solve → flat fallback
            g.DrawLine(wall, P(hx, 0), P(bx, 0));
            if (barrier is { Count: > 1 }) g.DrawLines(wall, barrier.Select(q => P(q.X, q.Y)).ToArray());
            else g.DrawLine(wall, P(bx, -de), P(maxX, -de));       // no solve → flat fallback
            g.DrawLine(wall, P(bx, 0), P(bx, -de));
        }

        if (slices_on && slices is { Count: > 0 })
        {
            // Slice alpha runs from 30 to 100 with the driving force relative to the largest; half
            // the maximum gives 65, and all-zero forces give 30.
            var maxDF = slices.Max(s => Math.Abs(s.DrivingForce));
            using var rimPen = new Pen(Color.FromArgb(110, 90, 100, 115), 1f);
            foreach (var s in slices)
            {
                var poly = new[] { P(s.X1, s.YTopLeft), P(s.X2, s.YTopRight), P(s.X2, s.YBaseRight), P(s.X1, s.YBaseLeft) };
                var intensity = maxDF > 1e-9 ? Math.Abs(s.DrivingForce) / maxDF : 0;
                using var fill = new SolidBrush(Color.FromArgb((int)(30 + 70 * intensity), 200, 80, 60));
                g.FillPolygon(fill, poly);
                g.DrawPolygon(rimPen, poly);
            }
        }

        // t is 0 for the lowest F and 1 for the highest; drawing highest F first leaves the lowest
        // on top, going from alpha 150 RGB(140,90,90) to alpha 60 RGB(200,180,150). The 1e-6 range
        // floor makes equal F values all give t = 0.
        if (all_on && all is not null && all.Count > 0)
        {
            var minF = all.Min(s => s.F);
            var maxF = all.Max(s => s.F);
            var range = Math.Max(maxF - minF, 1e-6);
            foreach (var s in all.OrderByDescending(s => s.F))
            {
                var t = (s.F - minF) / range;
                using var pen = new Pen(Color.FromArgb(
                    Math.Clamp((int)(150 - 90 * t), 45, 150), (int)(200 - 60 * (1 - t)),
                    (int)(90 + 90 * t), (int)(90 + 60 * t)), 1f);
                var pts = s.Pts.Select(q => P(q.X, q.Y)).ToArray();
                if (pts.Length > 1) g.DrawLines(pen, pts);
            }
        }

        // Each anchor starts on the wall axis at its depth; the thin rod covers the free length
        // and the thick green segment the root length beyond it.
        foreach (var a in p.ActiveSection.Anchors)
        {
            var th = a.Inclination * Math.PI / 180.0;
            var x0 = 0.0; var y0 = -a.Depth;
            var x1 = x0 - a.FreeLength * Math.Cos(th); var y1 = y0 - a.FreeLength * Math.Sin(th);
            var x2 = x0 - (a.FreeLength + a.RootLength) * Math.Cos(th); var y2 = y0 - (a.FreeLength + a.RootLength) * Math.Sin(th);
            using var rod = new Pen(Color.FromArgb(90, 100, 110), 1.2f);
            using var bond = new Pen(Color.FromArgb(0, 130, 95), 4f);   // bond zone = green
            g.DrawLine(rod, P(x0, y0), P(x1, y1));
            g.DrawLine(bond, P(x1, y1), P(x2, y2));
        }

        // The dotted lines mark both wall faces down to the toe; the thick axis line and tick mark
        // the wall centre and its toe.
        using var dash = new Pen(Color.FromArgb(120, 40, 46, 54), 1f) { DashStyle = DashStyle.Dot };
        g.DrawLine(dash, P(hx, 0), P(hx, -hw));
        g.DrawLine(dash, P(bx, 0), P(bx, -hw));
        using (var axis = new Pen(Color.FromArgb(40, 46, 54), 4f))
        {
            g.DrawLine(axis, P(0, 0), P(0, -hw));
            using var tick = new Pen(Color.FromArgb(40, 46, 54), 1.5f);
            var toe = P(0, -hw);
            g.DrawLine(tick, toe.X - 6f, toe.Y, toe.X + 6f, toe.Y);
        }

        // Drawn last so the critical surface sits above everything, with the wider translucent
        // halo beneath the solid line.
        if (critical is { Count: > 1 })
        {
            var pts = critical.Select(q => P(q.X, q.Y)).ToArray();
            using var halo = new Pen(Color.FromArgb(70, 200, 40, 40), 6f);
            using var failure = new Pen(Color.FromArgb(200, 30, 30), 2.6f);
            g.DrawLines(halo, pts);
            g.DrawLines(failure, pts);
        }

        using var font2 = new Font(S.Active.l(), 8f);
        using var note = new SolidBrush(Color.FromArgb(80, 86, 94));
        // With a critical surface the caption depends first on the all-surfaces toggle, then on
        // the slices toggle; without one a separate caption is used, drawn 20 pixels above the
        // bottom.
        var label = critical is { Count: > 1 } ? (all_on ? S.Active.xV() : slices_on ? S.Active.xu() : S.Active.xU()) : S.Active.xt();
        g.DrawString(Dil.C(label), font2, note, 8, Height - 20);
    }
}
