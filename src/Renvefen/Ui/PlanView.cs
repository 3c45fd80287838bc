/*
 * A WinForms control that draws a plan project's contour lines, section lines, red markers for
 * skipped crossings and a scale bar, and turns mouse and key input into panning, zooming, section
 * drawing and contour selection. Every world-to-screen mapping goes through the view field, and
 * pan and zoom swap it for the transform returned by Panned or Zoomed. Drawing a section takes two
 * left clicks: the first stores a start point, and the second adds the section to the project and
 * raises SectionDrawn. Fitting the view to the data waits until the control is at least 20 by 20
 * pixels.
 */
using System.Drawing.Drawing2D;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// 2.5D plan view: contour map with user-assigned elevations, digitized
/// section lines, a pixel-exact drawing scale, and crossing markers that were
/// skipped during guided placement.
///
/// Every coordinate transformation flows through <see cref="ViewTransform"/> so
/// drawing coordinates and the on-screen scale bar agree with each other.
/// </summary>
public sealed class PlanView : Control
{
    private readonly PlanProject plan;
    /// <summary>
    /// A placeholder 100 by 100 world square for an 800 by 600 surface, used until ZoomToFit runs
    /// with the control's real size.
    /// </summary>
    private ViewTransform view = ViewTransform.Fit(-50, -50, 50, 50, 800, 600, 40);

    // ---- Interaction state ---------------------------------------------

    private bool panning;                 // panning with middle button
    /// <summary>
    /// Each mouse move pans by the offset from this point and then moves it, so the view shifts by
    /// the increment and not the total drag.
    /// </summary>
    private Point panLast;             // last mouse position for pan
    /// <summary>
    /// This lets a left drag pan. It is cleared on key up and on lost focus, so a Space release
    /// that goes to another control cannot leave it stuck on.
    /// </summary>
    private bool spaceHeld;               // Space held down while the view has focus

    /// <summary>
    /// When null, no section is in progress. When set, the next left click ends the section at the
    /// cursor.
    /// </summary>
    private Pt? sectionStart;              // first endpoint while drawing a section
    /// <summary>
    /// Updated on every mouse move. It is the free end of the dashed section preview.
    /// </summary>
    private Pt cursorWorld;               // current cursor world position
    private PlanTool tool;

    private ContourLine? selectedContour;
    private SectionLine? selectedSection;

    /// <summary>
    /// Starts true so the first paint with a usable size fits the view once.
    /// </summary>
    private bool fitPending = true;

    // Crossings skipped during guided placement, rendered as red markers.
    private IReadOnlyList<ContourCrossing> skippedCrossings = Array.Empty<ContourCrossing>();

    public PlanView(PlanProject plan)
    {
        this.plan = plan;
        DoubleBuffered = true;
        BackColor = Color.FromArgb(252, 251, 248);
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public PlanTool Tool { get => tool; set => tool = value; }
    public ContourLine? SelectedContour { get => selectedContour; private set => selectedContour = value; }
    public SectionLine? SelectedSection { get => selectedSection; set => selectedSection = value; }

    /// <summary>Crossings shown as red skip markers.</summary>
    public IReadOnlyList<ContourCrossing> SkippedCrossings { get => skippedCrossings; set => skippedCrossings = value; }

    public event EventHandler<ContourLine>? ContourClicked;
    public event EventHandler<SectionLine>? SectionDrawn;
    public event EventHandler<Pt>? CursorMoved;

    public void ZoomToFit()
    {
        // A control smaller than 20 pixels has no usable size, so the fit is deferred and OnPaint
        // retries it.
        if (Width < 20 || Height < 20)
        {
            fitPending = true; // deferred: fit on first paint
            return;
        }

        // Fit the contour points and the section endpoints.
        List<Pt> pts = new();
        foreach (ContourLine c in plan.Contours) pts.AddRange(c.Points);
        foreach (SectionLine s in plan.Sections) { pts.Add(s.A); pts.Add(s.B); }
        // With fewer than two points there is no bounding box, so the placeholder square is used
        // with margin 30.
        if (pts.Count < 2)
        {
            view = ViewTransform.Fit(-50, -50, 50, 50, Width, Height, 30);
            Invalidate();
            return;
        }
        // Fits the bounding box of all points. For example, contour points spanning (0,0) to
        // (200,100) give the box 0..200 by 0..100.
        view = ViewTransform.Fit(
            pts.Min(p => p.X), pts.Min(p => p.Y),
            pts.Max(p => p.X), pts.Max(p => p.Y),
            Width, Height, 40);
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // The flag is cleared before calling ZoomToFit, so its Invalidate causes only one more
        // paint and not a loop.
        if (fitPending && Width >= 20 && Height >= 20) { fitPending = false; ZoomToFit(); }
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        // Later calls paint over earlier ones: sections over contours, markers over sections, and
        // the scale bar and hint on top.
        DrawContours(g);
        DrawSections(g);
        DrawSkippedCrossings(g);
        DrawPendingSection(g);
        DrawScaleBar(g);
        if (plan.Contours.Count == 0) DrawEmptyHint(g);
    }

    private void DrawContours(Graphics g)
    {
        using Font lbl = new(Strings.FontFamily(), 7.5f);
        foreach (ContourLine line in plan.Contours)
        {
            // DrawLines needs at least two points, so shorter lines are not drawn.
            if (line.Points.Count < 2) continue;

            // User-assigned contours are drawn bold, contours with an elevation
            // solid, and the rest as thin dashed grey reference lines.
            Color color;
            float width;
            DashStyle dash;
            if (line.UserAssigned)
            { color = Color.FromArgb(150, 90, 30); width = 2f; dash = DashStyle.Solid; }
            else if (line.HasElevation)
            { color = Color.FromArgb(180, 150, 110); width = 1.3f; dash = DashStyle.Solid; }
            else
            { color = Color.FromArgb(170, 168, 162); width = 1.1f; dash = DashStyle.Dash; }

            // Selection changes only the colour and width. The dash style from the category is
            // kept.
            if (line == SelectedContour) { color = Color.FromArgb(200, 90, 40); width = 3f; }

            using Pen p = new(color, width) { DashStyle = dash };
            PointF[] pts = line.Points.Select(ToScreen).ToArray();
            g.DrawLines(p, pts);

            if (!line.HasElevation) continue;

            // The label sits at the middle vertex by index. With 5 points that is index 2, and
            // with 4 points it is also index 2.
            Pt mid = line.Points[line.Points.Count / 2];
            float lx = (float)view.ToScreenX(mid.X);
            float ly = (float)view.ToScreenY(mid.Y);
            string txt = line.Elevation.ToString(Strings.NumberFormat());
            SizeF sz = g.MeasureString(txt, lbl);
            using SolidBrush halo = new(Color.FromArgb(230, 252, 251, 248));
            // A mostly opaque rectangle in the background colour, padded 2 pixels on each side,
            // hides the contour line behind the label.
            g.FillRectangle(halo, lx - sz.Width / 2 - 2, ly - sz.Height / 2, sz.Width + 4, sz.Height);
            using SolidBrush br = new(color);
            g.DrawString(txt, lbl, br, lx - sz.Width / 2, ly - sz.Height / 2);
        }
    }

    private void DrawSections(Graphics g)
    {
        using Font lbl = new(Strings.FontFamily(), 8.5f, FontStyle.Bold);
        foreach (SectionLine section in plan.Sections)
        {
            bool selected = section == SelectedSection;
            Color color = selected ? Color.FromArgb(200, 70, 40) : Color.FromArgb(210, 130, 40);
            using Pen p = new(color, selected ? 3.2f : 2.2f) { EndCap = LineCap.ArrowAnchor };
            float x1 = (float)view.ToScreenX(section.A.X);
            float y1 = (float)view.ToScreenY(section.A.Y);
            float x2 = (float)view.ToScreenX(section.B.X);
            float y2 = (float)view.ToScreenY(section.B.Y);
            g.DrawLine(p, x1, y1, x2, y2);
            using SolidBrush br = new(color);
            g.FillEllipse(br, x1 - 4, y1 - 4, 8, 8);
            // A label like "A–B" splits on the en dash into a start label "A" and an end label
            // "B". Without a dash, parts[0] is the whole label and the end shows SectionEndLabel.
            string[] parts = section.Label.Split('–');
            g.DrawString(parts[0], lbl, br, x1 + 6, y1 - 16);
            g.DrawString(section.Label.Contains('–') ? parts[1] : Strings.SectionEndLabel(), lbl, br, x2 + 6, y2 - 16);
        }
    }

    private void DrawSkippedCrossings(Graphics g)
    {
        // Returns early so no pens, brushes or fonts are made when there is nothing to mark.
        if (SkippedCrossings.Count == 0) return;
        using Pen redPen = new(Color.FromArgb(200, 30, 30), 2f);
        using SolidBrush redBr = new(Color.FromArgb(200, 30, 30));
        using Font lbl = new(Strings.FontFamily(), 8.5f, FontStyle.Bold);
        foreach (ContourCrossing cross in SkippedCrossings)
        {
            float x = (float)view.ToScreenX(cross.PlanPoint.X);
            float y = (float)view.ToScreenY(cross.PlanPoint.Y);
            g.DrawEllipse(redPen, x - 7, y - 7, 14, 14);
            g.DrawString(Strings.SkippedMarker(), lbl, redBr, x + 8, y - 16);
        }
    }

    private void DrawPendingSection(Graphics g)
    {
        if (sectionStart is not Pt start) return;
        using Pen pen = new(Color.FromArgb(200, 70, 40), 1.8f) { DashStyle = DashStyle.Dash };
        g.DrawLine(pen, (float)view.ToScreenX(start.X), (float)view.ToScreenY(start.Y),
            (float)view.ToScreenX(cursorWorld.X), (float)view.ToScreenY(cursorWorld.Y));
    }

    /// <summary>
    /// Drawing scale indicator: a bar of "nice" length in drawing units rendered in
    /// true pixels. Because the bar is measured with the same transform the drawing
    /// uses, its length matches the drawing.
    /// </summary>
    private void DrawScaleBar(Graphics g)
    {
        // Gets the world length of 110 pixels. The magnitude is the power of ten at or below it,
        // and the loop keeps the largest of 1, 2, 5 or 10 times that magnitude that still fits.
        // For example, 37 units gives magnitude 10 and candidates 10, 20, 50, 100, so the bar is
        // 20. Math.Max keeps Log10 away from zero.
        double metersPerBar = view.PixelsToWorld(110);
        double magnitude = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(metersPerBar, 0.000001))));
        double nice = magnitude;
        foreach (double f in new[] { 1d, 2d, 5d, 10d })
        {
            if (magnitude * f <= metersPerBar) nice = magnitude * f;
        }
        // Converts back to pixels, so the bar is at most 110 pixels long and matches the drawing
        // exactly.
        float barPx = (float)view.WorldToPixels(nice);
        float y0 = Height - 26;
        using Pen p = new(Color.FromArgb(110, 108, 102), 1.4f);
        g.DrawLine(p, 20, y0, 20 + barPx, y0);
        g.DrawLine(p, 20, y0 - 4, 20, y0 + 4);
        g.DrawLine(p, 20 + barPx, y0 - 4, 20 + barPx, y0 + 4);
        using Font font = new(Strings.FontFamily(), 8f);
        using SolidBrush br = new(Color.FromArgb(110, 108, 102));
        g.DrawString($"{nice.ToString(Strings.NumberFormat())}{Strings.ScaleUnitSuffix()}", font, br, 20 + barPx / 2 - 16, y0 - 20);
    }

    private void DrawEmptyHint(Graphics g)
    {
        using Font f = new(Strings.FontFamily(), 10f);
        using SolidBrush br = new(Color.FromArgb(140, 136, 130));
        string[] lines =
        {
            U.Pick(Strings.Hint1(), Strings.Hint1Alt()),
            Strings.DefaultLabel(),
            U.Pick(Strings.Hint2(), Strings.Hint2Alt()),
            U.Pick(Strings.Hint3(), Strings.Hint3Alt()),
            U.Pick(Strings.Hint4(), Strings.Hint4Alt()),
        };
        // Five lines spaced 22 pixels apart, starting 50 pixels above the centre, each centred on
        // its own measured width.
        float y = Height / 2f - 50;
        foreach (string line in lines)
        {
            SizeF sz = g.MeasureString(line, f);
            g.DrawString(line, f, br, (Width - sz.Width) / 2, y);
            y += 22;
        }
    }

    // ---- Interaction -----------------------------------------------------

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Taking focus lets Space key events reach this control for Space-drag panning.
        Focus();
        double wx = view.ToWorldX(e.X);
        double wy = view.ToWorldY(e.Y);

        // The pan check comes before the tool check, so a middle drag or a Space plus left drag
        // pans in any tool.
        if (e.Button == MouseButtons.Middle ||
            (e.Button == MouseButtons.Left && spaceHeld))
        {
            panning = true;
            panLast = e.Location;
            return;
        }
        if (e.Button != MouseButtons.Left) return;

        if (Tool == PlanTool.DrawSection)
        {
            if (sectionStart is Pt start)
            {
                Pt end = new(wx, wy);
                SectionLine section = plan.AddSection(start, end, Strings.DefaultLabel());
                // The pending start is cleared before SectionDrawn is raised, so handlers see no
                // section in progress.
                sectionStart = null;
                SelectedSection = section;
                SectionDrawn?.Invoke(this, section);
            }
            else
            {
                sectionStart = new Pt(wx, wy);
            }
            Invalidate();
            return;
        }

        // An 8-pixel tolerance is converted to world units, so the hit radius stays the same on
        // screen at any zoom.
        ContourLine? hit = plan.HitTest(wx, wy, view.PixelsToWorld(8));
        // A click that hits no contour keeps the previous selection.
        if (hit is not null)
        {
            SelectedContour = hit;
            ContourClicked?.Invoke(this, hit);
            Invalidate();
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The cursor position is reported on every move, including while panning.
        cursorWorld = new Pt(view.ToWorldX(e.X), view.ToWorldY(e.Y));
        CursorMoved?.Invoke(this, cursorWorld);
        if (panning)
        {
            view = view.Panned(e.X - panLast.X, e.Y - panLast.Y);
            panLast = e.Location;
            Invalidate();
            return;
        }
        // A repaint is needed only while the dashed preview follows the cursor.
        if (sectionStart is not null)
        {
            Invalidate();
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Releasing any button ends panning.
        panning = false;
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        // Only the sign of Delta matters: each event zooms by 1.15 in or out, anchored at the
        // cursor position.
        view = view.Zoomed(e.Delta > 0 ? 1.15 : 1 / 1.15, e.X, e.Y);
        Invalidate();
    }

    /// <summary>Clear pending section chaining (call on tool switch).</summary>
    public void CancelPending()
    {
        // Without this, switching back to the section tool would resume from a stale start point.
        sectionStart = null;
        Invalidate();
    }

    /// <summary>
    /// Used by DrawContours to map every vertex through the current view.
    /// </summary>
    private PointF ToScreen(Pt p) => new((float)view.ToScreenX(p.X), (float)view.ToScreenY(p.Y));

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Space) spaceHeld = true;
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        if (e.KeyCode == Keys.Space) spaceHeld = false;
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // A Space release after focus loss never reaches OnKeyUp, so the flag is reset here.
        spaceHeld = false;
    }
}
