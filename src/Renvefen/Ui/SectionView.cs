/*
 * Draws a slope cross-section on a Windows Forms control and turns mouse and keyboard input into
 * edits of a shared WorkspaceState. A ViewTransform held in _view maps world metres to pixels;
 * resize, wheel zoom, middle-button pan and ZoomToFit each replace it with a new transform, and
 * every drawing helper goes through it. OnPaint draws layers back to front, from grid, regions and
 * segments up to the result scene, draft, surcharges and overlays, and pushes every polyline and
 * polygon through screen-space clipping first. Mouse handlers act by the current EditMode and
 * report back through events such as ModelChanged, StatusChanged, SurchargeDrawn and the
 * context-menu events, leaving the actual model work to WorkspaceState and the EditTools helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Region = Renvefen.Core.Region;

namespace Renvefen.Ui;

/// <summary>Kesit çizim yüzeyi: zemin bölgeleri, dayanaklar, yükler ve hesap sonuçları; eksenlerle; zoom/pan; çizim ve
/// tıklama/sürükleme düzenleme araçlarıyla.</summary>
public sealed partial class SectionView : Control
{
    /// <summary>
    /// Builds the control with the background color and focusable state that painting and key
    /// handling rely on.
    /// </summary>
    public SectionView()
    {
        // Double buffering with all painting in WM_PAINT stops the many layered draws from
        // flickering; ResizeRedraw repaints on every size change; Selectable lets the control take
        // focus so Escape, Enter and Delete reach OnKeyDown.
        SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable
            | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        DoubleBuffered = true;
        // TabStop lets the control also get focus from the keyboard, not only from the Focus call
        // made on mouse down.
        TabStop = true;
        BackColor = BackgroundColor;
    }

    /// <summary>
    /// Palette shared by the drawing helpers; the four-argument FromArgb values, such as
    /// SceneLineColor and DefaultFillColor, put alpha first and so are translucent.
    /// </summary>
    private static readonly Color BackgroundColor = Color.FromArgb(252, 251, 248);
    private static readonly Color GridColor = Color.FromArgb(236, 234, 228);
    private static readonly Color GridColorBold = Color.FromArgb(216, 213, 205);
    private static readonly Color GroundLineColor = Color.FromArgb(60, 60, 58);
    private static readonly Color WaterLineColor = Color.FromArgb(55, 138, 221);
    private static readonly Color CriticalColor = Color.FromArgb(163, 45, 45);
    /// <summary>
    /// Alpha 150 keeps ordinary result-scene lines faint, so they do not compete with the
    /// emphasized slip surfaces drawn in CriticalColor.
    /// </summary>
    private static readonly Color SceneLineColor = Color.FromArgb(150, 140, 140, 132);
    private static readonly Color ErrorColor = Color.FromArgb(200, 60, 40);
    private static readonly Color AccentColor = Color.FromArgb(230, 120, 20);
    /// <summary>
    /// Used for Material and WaterFill regions whose MaterialIndex is out of range, and for any
    /// region kind that FillColor does not list.
    /// </summary>
    private static readonly Color DefaultFillColor = Color.FromArgb(70, 150, 150, 145);
    private static readonly Color TextColor = Color.FromArgb(70, 69, 66);

    /// <summary>
    /// World extent fitted when there is nothing to fit: x from 0 to 60 and y from -10 to 30.
    /// </summary>
    private const double DefaultMinX = 0, DefaultMinY = -10, DefaultMaxX = 60, DefaultMaxY = 30;
    /// <summary>
    /// Pixels allowed beyond each side of the control before clipping; lines are cut at this larger
    /// window rather than at the visible edge, so their cut ends fall out of sight while the
    /// coordinates handed to GDI+ stay bounded.
    /// </summary>
    private const float ClipMargin = 2000f;

    /// <summary>
    /// Assigning State repaints at once; the other display properties take effect on the next paint
    /// that some other call triggers.
    /// </summary>
    public WorkspaceState State { get => _state; set { _state = value; Invalidate(); } }
    /// <summary>Hesabın sonucu.</summary>
    public Scene? ResultScene { get; set; }
    /// <summary>Izgarayı göster.</summary>
    public bool ShowGrid { get; set; } = true;
    /// <summary>Elle ızgara adımı (m); 0 ise otomatiğe kalır.</summary>
    public double GridStepOverride { get; set; }
    /// <summary>Ölçekli cetvelleri göster.</summary>
    public bool ShowRulers { get; set; } = true;
    /// <summary>İmlecin konumunda yatay/dikey yardımcı çizgileri göster.</summary>
    public bool ShowCrosshair { get; set; } = true;

    /// <summary>Deneme yüzeyleri: profil, üretici ve güvenlik sayısı.</summary>
    public IReadOnlyList<(IReadOnlyList<Pt> Profile, SurfaceGenerator Generator, double Factor)> TrialSurfaces { get; set; }
        = Array.Empty<(IReadOnlyList<Pt>, SurfaceGenerator, double)>();
    /// <summary>Eşik; null ise yüzeyler üretici rengiyle, sayısalsa eşik altındakiler ısı rengiyle çizilir.</summary>
    public double? FactorThreshold { get; set; }

    /// <summary>
    /// Set once EnsureFit has applied the default extent, so the empty canvas is not refitted on
    /// every paint.
    /// </summary>
    private bool _viewInit;
    /// <summary>
    /// Set when ZoomToFit is called before the control has a usable size; OnPaint retries the fit
    /// once the size is at least 20 by 20 pixels.
    /// </summary>
    private bool _viewPending;
    private WorkspaceState _state = new();
    /// <summary>
    /// Starting transform, replaced almost at once by OnResize, EnsureFit or ZoomToFit.
    /// </summary>
    private ViewTransform _view = new(20, 60, 400, 800, 500);

    /// <summary>
    /// Both fonts are owned by the control and released in Dispose.
    /// </summary>
    private readonly Font _labelFont = new(U.Ui, 8.5f);
    private readonly Font _smallFont = new(U.Ui, 7.5f);

    /// <summary>
    /// Index of the node under the cursor, or -1 for none; compared on each mouse move so a repaint
    /// happens only when it changes.
    /// </summary>
    private int _hoverNode = -1;
    /// <summary>
    /// True from a node hit in Select mode until the mouse is released; OnMouseMove then moves the
    /// selected node.
    /// </summary>
    private bool _dragging;
    private bool _panning;
    /// <summary>
    /// Last pixel position seen while panning; each move pans by the difference and then stores the
    /// new position.
    /// </summary>
    private int _panX, _panY;
    /// <summary>
    /// Cursor position in world coordinates, kept for the crosshair, ruler markers and draft
    /// preview line.
    /// </summary>
    private double _mouseWorldX, _mouseWorldY;
    /// <summary>
    /// Stays false until the first mouse move, so the draft preview line is not drawn toward an
    /// unset position.
    /// </summary>
    private bool _mouseKnown;
    /// <summary>
    /// Whether the cursor is over the control; the crosshair and ruler markers are drawn only while
    /// it is.
    /// </summary>
    private bool _inside;
    /// <summary>
    /// World x of the first click of a two-click surcharge; null when no surcharge is pending.
    /// </summary>
    private double? _surchargeStart;

    /// <summary>En kritik kayma yüzeyi.</summary>
    public IReadOnlyList<Pt> HighlightedSurface { get; set; } = Array.Empty<Pt>();
    /// <summary>Deneme yüzeylerini göster.</summary>
    public bool ShowTrialSurfaces { get; set; }
    /// <summary>Güvenlik haritası hücreleri.</summary>
    public IReadOnlyList<GridCell> SafetyMap { get; set; } = Array.Empty<GridCell>();
    /// <summary>
    /// Shows SafetyMap cells; DrawSafetyMap draws nothing while this is false, even if cells are
    /// set.
    /// </summary>
    public bool ShowSafetyMap { get; set; }
    /// <summary>Sonuca katkı yapan dayanak numaraları; bunlar yeşil, ötekiler gri çizilir.</summary>
    public HashSet<int> ContributingAnchors { get; } = new();

    /// <summary>Isı paleti: kırmızı (düşük) → sarı → yeşil (yüksek).</summary>
    public static Color HeatColor(double t)
    {
        // Values outside 0 to 1 are clamped, so callers can pass unscaled ratios.
        t = Math.Clamp(t, 0.0, 1.0);
        int r, g, b;
        // Two linear ramps meet at t = 0.5: the first raises green from red to yellow, the second
        // lowers red and green slightly to reach green.
        if (t < 0.5)
        {
            double u = t / 0.5;
            // For t = 0.25, u = 0.5 and the color is (205, 115, 30), an orange between red (205,
            // 30, 30) at t = 0 and yellow.
            r = 205; g = (int)(30 + 170 * u); b = 30;
        }
        else
        {
            double u = (t - 0.5) / 0.5;
            // At t = 0.5 this gives (205, 200, 30) and at t = 1 it gives (55, 180, 60).
            r = (int)(205 - 150 * u); g = (int)(200 - 20 * u); b = (int)(30 + 30 * u);
        }
        // Alpha 190 lets surfaces lying on top of each other show through one another.
        return Color.FromArgb(190, r, g, b);
    }

    /// <summary>Deneme yüzeyi üreticisine göre renk.</summary>
    public static Color ColorFor(SurfaceGenerator generator) => generator switch
    {
        SurfaceGenerator.BishopGrid => Color.FromArgb(38, 110, 190),
        SurfaceGenerator.Arakne => Color.FromArgb(200, 60, 45),
        SurfaceGenerator.CoordinateDescent => Color.FromArgb(40, 140, 90),
        SurfaceGenerator.ReferenceScan => Color.FromArgb(140, 90, 190),
        SurfaceGenerator.ArcScan => Color.FromArgb(220, 140, 30),
        SurfaceGenerator.WeakLayerScan => Color.FromArgb(190, 60, 150),
        SurfaceGenerator.WedgeScan => Color.FromArgb(70, 130, 180),
        _ => Color.FromArgb(120, 60, 30),
    };
    /// <summary>Çizimde noktaları ızgaraya yakala.</summary>
    public bool SnapToGrid { get; set; } = true;
    /// <summary>Çizim bitirilince çokgeni kapat.</summary>
    public bool CloseDraft { get; set; } = true;

    /// <summary>
    /// Read-only access to the current transform; it is swapped whole on each zoom, pan or resize,
    /// so a caller holding an earlier value keeps the old mapping.
    /// </summary>
    public ViewTransform View => _view;

    /// <summary>
    /// Status texts for a status bar; raised on nearly every mouse move with the cursor
    /// coordinates.
    /// </summary>
    public event EventHandler<string>? StatusChanged;
    /// <summary>
    /// Raised with a span whose Left is never greater than Right, whether it is made by two clicks
    /// or by a typed length.
    /// </summary>
    public event EventHandler<(double Left, double Right)>? SurchargeDrawn;
    /// <summary>Yük başlangıcı seçildi; uzunluk elle girilebilir (<see cref="CompleteSurchargeByLength"/>).</summary>
    public event EventHandler<double>? SurchargeLengthRequested;

    /// <summary>Bekleyen yükü başlangıçtan verilen uzunlukla tamamlar.</summary>
    public void CompleteSurchargeByLength(double length)
    {
        // Ignored when no start is pending or the length is near zero; in that case the pending
        // start is kept, so a second attempt can still succeed.
        if (_surchargeStart is not { } start || Math.Abs(length) < 1e-6) return;
        // A negative length runs leftwards: start 10 with length -4 gives the span (6, 10).
        double end = start + length;
        // Cleared before the event is raised, so a handler sees no pending surcharge and can start
        // a new one.
        _surchargeStart = null;
        SurchargeDrawn?.Invoke(this, (Math.Min(start, end), Math.Max(start, end)));
        Invalidate();
    }

    /// <summary>
    /// Also called by right click and Escape while a surcharge start is pending.
    /// </summary>
    public void CancelSurcharge()
    {
        _surchargeStart = null;
        Invalidate();
    }

    /// <summary>
    /// Raised only in Paint mode when the click hits a region and a material is selected; the
    /// handler applies the material.
    /// </summary>
    public event EventHandler<Region>? RegionPaintRequested;
    /// <summary>
    /// Raised after edits to the geometry or roles: a finished draft, an extension, a water/ignore
    /// marking, a deleted edge, and the end of a node drag.
    /// </summary>
    public event EventHandler? ModelChanged;
    /// <summary>Bir bölge seçildi (özellik paneli için).</summary>
    public event EventHandler<Region?>? RegionSelected;

    /// <summary>Bölgede sağ tuşla (sağ tık menüsü için).</summary>
    public event EventHandler<(Region Region, int PixelX, int PixelY)>? RegionContextRequested;

    /// <summary>Bir çizgi segmentine sağ tıklandı: (segmentIndex, pixelX, pixelY).</summary>
    public event EventHandler<(int SegmentIndex, int PixelX, int PixelY)>? SegmentContextRequested;

    // ---------- Görünüm ----------

    /// <summary>Tüm çizime sığdır.</summary>
    public void ZoomToFit()
    {
        // Below 20 pixels the fit would be degenerate, so it is postponed rather than computed
        // from a tiny client area.
        if (Width < 20 || Height < 20)
        {
            _viewPending = true;          // form henüz boyut almadı; ilk boyayışta tekrar dene
            return;
        }
        // The extent comes only from segments; regions, anchors, loads and results do not widen
        // it.
        var (minX, minY, maxX, maxY) = DrawingBounds();
        // A drawing with no width or no height, such as a single horizontal line or no segments at
        // all, falls back to the default extent.
        if (maxX - minX < 1e-9 || maxY - minY < 1e-9)
        {
            _view = ViewTransform.Fit(DefaultMinX, DefaultMinY, DefaultMaxX, DefaultMaxY, Math.Max(Width, 1), Math.Max(Height, 1), 40);
        }
        else
        {
            // Margins of 6% across and 10% vertically: segments spanning x 0 to 50 and y -5 to 15
            // give a fitted box from -3 to 53 and from -7 to 17.
            double wx = (maxX - minX) * 0.06, wy = (maxY - minY) * 0.10;
            // Passes 34 as the last argument here, where the empty-drawing case passes 40.
            _view = ViewTransform.Fit(minX - wx, minY - wy, maxX + wx, maxY + wy,
                                      Math.Max(Width, 1), Math.Max(Height, 1), 34);
        }
        Invalidate();
    }

    private (double minX, double minY, double maxX, double maxY) DrawingBounds()
    {
        // Starts inverted so that the first segment sets all four bounds.
        double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
        foreach (var s in _state.Segments)
        {
            minX = Math.Min(minX, Math.Min(s.X1, s.X2));
            maxX = Math.Max(maxX, Math.Max(s.X1, s.X2));
            minY = Math.Min(minY, Math.Min(s.Y1, s.Y2));
            maxY = Math.Max(maxY, Math.Max(s.Y1, s.Y2));
        }
        // With no segments min stays above max and (0, 0, 0, 0) is returned; ZoomToFit sees the
        // zero span and uses the default extent.
        return minX > maxX ? (0, 0, 0, 0) : (minX, minY, maxX, maxY);
    }

    /// <summary>
    /// Keeps the current transform but tells it the new pixel size, instead of refitting the
    /// drawing.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Sizes are floored at 1 so a minimized or collapsed control does not hand a zero size to
        // the transform.
        _view = _view.Resized(Math.Max(Width, 1), Math.Max(Height, 1));
        Invalidate();
    }

    // ---------- Boyama ----------

    protected override void OnPaint(PaintEventArgs e)
    {
        // Finishes a fit postponed by ZoomToFit; running it here, before drawing, means this frame
        // already uses the fitted view.
        if (_viewPending && Width >= 20 && Height >= 20) { _viewPending = false; ZoomToFit(); }
        // Antialiasing is set once here and holds for every helper called below.
        var gfx = e.Graphics;
        gfx.SmoothingMode = SmoothingMode.AntiAlias;
        gfx.Clear(BackgroundColor);

        // With no segments only the guide layers are drawn, and the idle instructions appear
        // unless a draft is in progress.
        if (_state.Segments.Count == 0)
        {
            // Fits the default extent the first time an empty canvas is painted at a usable size.
            EnsureFit();
            if (ShowGrid) DrawGrid(gfx);
            DrawAxes(gfx);
            DrawScaleBar(gfx);
            DrawDraft(gfx);
            DrawNodes(gfx);
            if (!_state.Draft.Active) DrawIdleState(gfx);
            DrawCrosshair(gfx);
            DrawRulers(gfx);
            return;
        }

        // Layer order sets what covers what: fills under segment lines, results above the
        // geometry, the draft and loads above the results, and rulers and legend on top.
        if (ShowGrid) DrawGrid(gfx);
        DrawRegionPolygons(gfx);
        DrawSegments(gfx);
        DrawSafetyMap(gfx);
        DrawAnchors(gfx);
        DrawTrialSurfaces(gfx);
        DrawResultScene(gfx);
        DrawHighlightedSurface(gfx);
        DrawDraft(gfx);
        DrawSurcharges(gfx);
        DrawPendingSurcharge(gfx);
        DrawNodes(gfx);
        DrawOpenEnds(gfx);
        DrawScaleBar(gfx);
        DrawCrosshair(gfx);
        DrawRulers(gfx);
        DrawResultLegend(gfx);
    }

    /// <summary>Renk, kalınlık ve kesikli/noktalı çizgi stiliyle kalem.</summary>
    private static Pen LinePen(Color color, float width, bool dashed, bool dotted)
    {
        // The caller owns the returned pen and must dispose it.
        var p = new Pen(color, width);
        // Dashed takes precedence: with both flags set the pen is dashed, not dotted.
        if (dashed) p.DashPattern = new[] { 5f, 3f };
        else if (dotted) { p.DashCap = DashCap.Round; p.DashPattern = new[] { 1f, 2f }; }
        return p;
    }

    /// <summary>Sonuç açıklama tablosu (<see cref="Scene.Legend"/>); sağ üst köşede küçük tablo olarak çizilir.
    /// Boşsa hiçbir şey çizilmez.</summary>
    private void DrawResultLegend(Graphics gfx)
    {
        // The legend comes from ResultScene, so it disappears when the scene is cleared or has no
        // legend items.
        var legend = ResultScene?.Legend;
        if (legend is null || legend.Count == 0) return;

        // Bold rows use a bold copy of the control font; row height fits the taller of the two
        // plus 3 pixels.
        using var bold = new Font(Font, FontStyle.Bold);
        float rowH = Math.Max(Font.GetHeight(gfx), bold.GetHeight(gfx)) + 3f;
        float maxLabel = 0f;
        // Box width follows the widest label measured in the font that row will use.
        foreach (var item in legend) maxLabel = Math.Max(maxLabel, gfx.MeasureString(item.Text, item.Bold ? bold : Font).Width);
        const float swatchW = 46f, pad = 6f;
        // The sample line is 34 pixels long; the 46-pixel allowance covers it, the gap before the
        // text and the padding.
        float boxW = swatchW + maxLabel + pad;
        // The trailing -3 removes the spacing added after the last row.
        float boxH = pad + rowH * legend.Count + pad - 3f;
        // Right-aligned clear of the 18-pixel vertical ruler band plus 8 pixels, and 26 pixels
        // down to stay below the top ruler; never closer than 4 pixels to the left edge on narrow
        // controls.
        float x0 = Math.Max(4f, Width - 18 - 8f - boxW), y0 = 26f;

        // Almost opaque white backing keeps the text readable over fills and lines.
        using var back = new SolidBrush(Color.FromArgb(235, 255, 255, 255));
        using var border = new Pen(Color.FromArgb(180, 160, 160, 160), 1f);
        gfx.FillRectangle(back, x0, y0, boxW, boxH);
        gfx.DrawRectangle(border, x0, y0, boxW, boxH);
        using var textBrush = new SolidBrush(Color.FromArgb(40, 40, 40));
        float y = y0 + pad;
        foreach (var item in legend)
        {
            // Each row's sample line uses the same width and dash rules as LinePen gives the
            // emphasized lines in DrawResultScene.
            using var pen = LinePen(Color.FromArgb(item.Argb), item.Bold ? 2.6f : 1.7f, item.Dashed, item.Dotted);
            // The sample line sits 1 pixel above the vertical middle of the row.
            float row = y + rowH / 2f - 1f;
            gfx.DrawLine(pen, x0 + pad, row, x0 + pad + 34f, row);
            gfx.DrawString(item.Text, item.Bold ? bold : Font, textBrush, x0 + pad + 34f + 6f, y);
            y += rowH;
        }
    }

    /// <summary>İmlecin konumundan geçen yatay/dikey yardımcı çizgi.</summary>
    private void DrawCrosshair(Graphics gfx)
    {
        // Hidden when the option is off or the cursor has left the control.
        if (!ShowCrosshair || !_inside) return;
        // Derived from the stored world position, so after a zoom or pan the lines follow the
        // point in the world until the mouse moves again.
        float x = (float)_view.ToScreenX(_mouseWorldX), y = (float)_view.ToScreenY(_mouseWorldY);
        using var pen = new Pen(Color.FromArgb(70, 90, 110, 140), 1f) { DashStyle = DashStyle.Dash };
        gfx.DrawLine(pen, 0, y, Width, y);
        gfx.DrawLine(pen, x, 0, x, Height);
    }

    /// <summary>Üstte yatay, sağda dikey ölçekli cetvel; imleç konumu işaretlenir.</summary>
    private void DrawRulers(Graphics gfx)
    {
        // Uses the same step as the grid, so ruler ticks line up with grid lines.
        if (!ShowRulers) return;
        double step = GridStepOverride > 0 ? GridStepOverride : _view.GridStep(26.0);
        var (wxMin, wyMin, wxMax, wyMax) = _view.VisibleWorld();
        // Skips drawing when the step is invalid or more than 400 ticks would fit across the view.
        if (!Finite(step) || step <= 0 || (wxMax - wxMin) / step > 400) return;

        using var band = new SolidBrush(Color.FromArgb(238, 237, 234));
        using var edge = new Pen(Color.FromArgb(200, 198, 194), 1f);
        using var textBrush = new SolidBrush(Color.FromArgb(90, 88, 84));
        using var tick = new Pen(Color.FromArgb(140, 138, 134), 1f);
        // An 18-pixel band at the top and one at the right edge; OnMouseMove invalidates 19-pixel
        // strips so the edge line is repainted too.
        gfx.FillRectangle(band, 0, 0, Width, 18);
        gfx.FillRectangle(band, Width - 18, 0, 18, Height);
        gfx.DrawLine(edge, 0, 18, Width, 18);
        gfx.DrawLine(edge, Width - 18, 0, Width - 18, Height);

        // Starts at the first multiple of the step at or left of the view: with step 5 and wxMin =
        // -7.3 the first tick is at -10, which is then skipped as off-screen.
        for (double x = Math.Floor(wxMin / step) * step; x <= wxMax; x += step)
        {
            float sx = (float)_view.ToScreenX(x);
            // Ticks that would land under the right band or touch the left edge are skipped.
            if (sx < 2f || sx > Width - 18) continue;
            gfx.DrawLine(tick, sx, 13f, sx, 18f);
            gfx.DrawString(x.ToString("0.#"), _smallFont, textBrush, sx + 2f, 1f);
        }
        // Same walk for y, shown along the right band.
        for (double y = Math.Floor(wyMin / step) * step; y <= wyMax; y += step)
        {
            float sy = (float)_view.ToScreenY(y);
            // The top 20 pixels are left to the horizontal ruler, so no y tick is drawn there.
            if (sy < 20f || sy > Height - 2) continue;
            gfx.DrawLine(tick, Width - 18, sy, Width - 18 + 5, sy);
            gfx.DrawString(y.ToString("0.#"), _smallFont, textBrush, Width - 18 + 2, sy + 1f);
        }

        // A 2-pixel marker on each ruler shows where the cursor is.
        if (_inside)
        {
            using var marker = new SolidBrush(Color.FromArgb(200, 90, 70));
            float mx = (float)_view.ToScreenX(_mouseWorldX), my = (float)_view.ToScreenY(_mouseWorldY);
            gfx.FillRectangle(marker, mx - 1f, 0f, 2f, 18f);
            gfx.FillRectangle(marker, Width - 18, my - 1f, 18f, 2f);
        }
    }

    /// <summary>
    /// Centres each instruction line across the width, 22 pixels apart, starting 50 pixels above
    /// the middle.
    /// </summary>
    private void DrawIdleState(Graphics gfx)
    {
        using var muted = new SolidBrush(Color.FromArgb(140, 120, 118, 112));
        using var title = new Font(U.Ui, 11f);
        string[] lines =
        {
            U.Pick("Sol üstten başlayıp sırayla tıklayın: her tık bir kenar kapatır, başlangıca dönünce",
                  "Click from the top-left in order: each click closes an edge and the shape finishes"),
            "bittiğinde ölçü ekranı kapanır. Sağdan sola/sondan başa alan tanımlanıyorsa ölçü ekranının",
            U.Pick("en üstündeki \"Sonlandır\" onay kutusunu işaretleyin.",
                  "touching its own start. Check \"Sonlandır\" in the dimension box at the top."),
            U.Pick("Yukarı: ölçü ekranındaki F12 / F2 / F9 düğmesi · Aşağı: Sonlandır veya Tab'la bitir",
                  "Upward: F12 / F2 / F9 button in the dimension box · Downward: Sonlandır or Tab to finish"),
            U.Pick("Enter ya da sağ tık çizimi bitirir, Esc iptal eder.",
                  "Enter or right-click finishes the drawing, Esc cancels."),
        };
        // Drawn in a muted, half-transparent brush so it reads as a hint rather than content.
        float y = Height / 2f - 50;
        foreach (var line in lines)
        {
            var size = gfx.MeasureString(line, title);
            gfx.DrawString(line, title, muted, (Width - size.Width) / 2, y);
            y += 22;
        }
    }

    /// <summary>
    /// Applies the default extent once, the first time the empty canvas is painted at a usable
    /// size.
    /// </summary>
    private void EnsureFit()
    {
        // Waits until the control is at least 20 by 20 pixels; later calls do nothing once
        // _viewInit is set.
        if (_viewInit || Width < 20 || Height < 20) return;
        _viewInit = true;
        _view = ViewTransform.Fit(DefaultMinX, DefaultMinY, DefaultMaxX, DefaultMaxY, Width, Height, 40);
    }

    /// <summary>
    /// Draws the x = 0 and y = 0 lines with labels; called only on the empty-canvas path, where it
    /// shows the origin before anything is drawn.
    /// </summary>
    private void DrawAxes(Graphics gfx)
    {
        using var zero = new Pen(Color.FromArgb(190, 186, 176), 1.4f);
        using var labelBrush = new SolidBrush(Color.FromArgb(150, 146, 138));
        float y0 = (float)_view.ToScreenY(0);
        float x0 = (float)_view.ToScreenX(0);
        // Each axis is drawn when its screen position is within 10 pixels of the visible area.
        if (y0 > -10 && y0 < Height + 10)
        {
            gfx.DrawLine(zero, 0, y0, Width, y0);
            gfx.DrawString("z = 0 m", _smallFont, labelBrush, 6, y0 + 3);
        }
        if (x0 > -10 && x0 < Width + 10)
        {
            gfx.DrawLine(zero, x0, 0, x0, Height);
            gfx.DrawString("x = 0 m", _smallFont, labelBrush, x0 + 4, 6);
        }
    }

    /// <summary>Izgara: zoom düzeyine göre otomatik adım; beş adımda bir daha belirgin çizgi.</summary>
    private void DrawGrid(Graphics gfx)
    {
        // A positive GridStepOverride replaces the automatic step; otherwise the step comes from
        // the transform with 26 as its argument.
        double step = GridStepOverride > 0 ? GridStepOverride : _view.GridStep(26.0);
        var (wxMin, wyMin, wxMax, wyMax) = _view.VisibleWorld();
        // Gives up when the step or view is not finite, or when more than 5000 lines would be
        // needed in either direction.
        if (!Finite(step) || step <= 0 || !Finite(wxMin) || !Finite(wxMax) || (wxMax - wxMin) / step > 5000 || (wyMax - wyMin) / step > 5000)
            return;
        using var gridPen = new Pen(GridColor, 1f);
        using var gridPenBold = new Pen(GridColorBold, 1f);
        using var axisPen = new Pen(Color.FromArgb(150, 120, 130, 150), 1.8f);

        // The axes are drawn only when zero lies inside the visible range on that axis.
        if (wxMin <= 0 && wxMax >= 0)
        {
            float x0 = (float)_view.ToScreenX(0);
            gfx.DrawLine(axisPen, x0, 0, x0, Height);
        }
        if (wyMin <= 0 && wyMax >= 0)
        {
            float y0 = (float)_view.ToScreenY(0);
            gfx.DrawLine(axisPen, 0, y0, Width, y0);
        }

        // Starts at the first multiple of the step at or below the left edge, so lines sit on
        // whole multiples however the view is panned.
        double startX = Math.Floor(wxMin / step) * step;
        for (double x = startX; x <= wxMax; x += step)
        {
            float sx = (float)_view.ToScreenX(x);
            // A line is bold when x lies within 1% of a step of a multiple of five steps: with
            // step 2, x = 10 gives 10 / 10 = 1, which is bold, while x = 12 rounds to 10 and is 2
            // away, so it is not.
            bool bold = Math.Abs(Math.Round(x / (step * 5)) * step * 5 - x) < step * 0.01;
            gfx.DrawLine(bold ? gridPenBold : gridPen, sx, 0, sx, Height);
        }
        double startY = Math.Floor(wyMin / step) * step;
        for (double y = startY; y <= wyMax; y += step)
        {
            float sy = (float)_view.ToScreenY(y);
            bool bold = Math.Abs(Math.Round(y / (step * 5)) * step * 5 - y) < step * 0.01;
            gfx.DrawLine(bold ? gridPenBold : gridPen, 0, sy, Width, sy);
        }
    }

    /// <summary>Bölgelerin dolgusu ve çokgen çerçevesi + etiketi.</summary>
    private void DrawRegionPolygons(Graphics gfx)
    {
        // Regions come from the graph; with no graph there are no fills or labels.
        if (_state.Graph is null) return;
        using var borderPen = new Pen(Color.FromArgb(120, 90, 90, 86), 1f);
        foreach (var r in _state.Graph.Regions)
        {
            // Non-finite points are dropped in the conversion, so a region can end up with fewer
            // than three points and be skipped.
            var points = ScreenPoints(r.Points);
            if (points.Length < 3) continue;
            // Clipping before filling keeps very large or off-screen polygons within coordinates
            // GDI+ can handle.
            var clippedPoly = ClipPolygonToWindow(points);
            if (clippedPoly.Length < 3) continue;

            using (var fill = new SolidBrush(FillColor(r)))
                gfx.FillPolygon(fill, clippedPoly);
            gfx.DrawPolygon(borderPen, clippedPoly);
            // The selected region gets an extra accent outline over its border; the match is by
            // reference, not by label.
            if (ReferenceEquals(r, _state.SelectedRegion))
            {
                using var sel = new Pen(AccentColor, 2.5f);
                gfx.DrawPolygon(sel, clippedPoly);
            }

            // Labels are drawn with each region, so a later region's fill can cover an earlier
            // region's label.
            DrawLabel(gfx, r);
        }
    }

    /// <summary>
    /// Chooses each region's fill from its kind and, for material and water regions, from its
    /// material's stored color.
    /// </summary>
    private Color FillColor(Region r)
    {
        switch (r.Kind)
        {
            case RegionKind.Material:
            case RegionKind.WaterFill:
                // MaterialIndex is checked against the list, so a region with a deleted or
                // unassigned material gets the default fill.
                if (r.MaterialIndex >= 0 && r.MaterialIndex < _state.Materials.Count)
                {
                    var c = Color.FromArgb(_state.Materials[r.MaterialIndex].ArgbColor);
                    // The material's RGB is kept but alpha is replaced: 235 for water fill, 175
                    // for material, so water appears nearly opaque.
                    return Color.FromArgb(r.Kind == RegionKind.WaterFill ? 235 : 175, c.R, c.G, c.B);
                }
                return DefaultFillColor;
            case RegionKind.Hatch:
                return Color.FromArgb(90, 200, 90, 80);
            case RegionKind.Inactive:
                return Color.FromArgb(30, 120, 120, 120);
            case RegionKind.NonCritical:
                return Color.FromArgb(18, 120, 120, 120);
            default:
                return DefaultFillColor;
        }
    }

    /// <summary>
    /// Places the region label at the region centroid on a white backing.
    /// </summary>
    private void DrawLabel(Graphics gfx, Region r)
    {
        // The centroid must convert to a point within TryToScreen's window.
        if (!TryToScreen(r.CentroidX, r.CentroidY, out float cx, out float cy)) return;
        // Then it must lie within 200 pixels of the visible area.
        if (!IsFinite(new PointF(cx, cy)) || cx < -200 || cx > Width + 200 || cy < -200 || cy > Height + 200) return;
        string label = r.Kind switch
        {
            RegionKind.Ground => $"{r.Label} (Rs)",
            RegionKind.Material => r.MaterialIndex >= 0 && r.MaterialIndex < _state.Materials.Count
                ? $"{r.Label} · {_state.Materials[r.MaterialIndex].Name}" : $"{r.Label} · {OrtakDil.C("malzeme atanmadı")}",
            RegionKind.WaterFill => $"{r.Label} · {OrtakDil.C("su")}",
            RegionKind.Hatch => U.English ? $"{r.Label} q={r.SurchargePressure:0.#}" : $"{r.Label} yük={r.SurchargePressure:0.#}",
            RegionKind.Inactive => U.English ? $"{r.Label} (Inactive)" : $"{r.Label} (Pasif)",
            _ => U.English ? $"{r.Label} (Non-critical)" : $"{r.Label} (Kritik dışı)",
        };
        var size = gfx.MeasureString(label, _labelFont);
        // The label is hidden when it is wider than 1.4 times the region's on-screen width: a
        // region 50 pixels wide hides any label wider than 70 pixels, so zooming out drops crowded
        // labels.
        if (size.Width > Math.Abs(_view.ToScreenX(r.MaxX) - _view.ToScreenX(r.MinX)) * 1.4f) return;
        using var bg = new SolidBrush(Color.FromArgb(190, 255, 255, 255));
        gfx.FillRectangle(bg, cx - size.Width / 2 - 3, cy - size.Height / 2 - 1, size.Width + 6, size.Height + 2);
        using var pen = new SolidBrush(r.Kind == RegionKind.Ground ? ErrorColor : TextColor);
        gfx.DrawString(label, _labelFont, pen, cx - size.Width / 2, cy - size.Height / 2);
    }

    /// <summary>Çizgi segmentleri: seçili kenar kalın vurgu rengiyle; su hattı mavi, yok sayılan çizgiler noktalı;
    /// kaplama çizgileri turuncu şerit ve kalınlık etiketiyle.</summary>
    private void DrawSegments(Graphics gfx)
    {
        // Three shared pens cover the segment roles; any role other than Water and Ignored uses
        // the ground pen.
        using var groundPen = new Pen(GroundLineColor, 1.6f);
        using var waterPen = new Pen(WaterLineColor, 2.0f);
        using var ignoredPen = new Pen(Color.FromArgb(110, 150, 150, 145), 1f) { DashStyle = DashStyle.Dot };

        for (int i = 0; i < _state.Segments.Count; i++)
        {
            var s = _state.Segments[i];
            // The selected segment is first drawn as a 4-pixel accent line, so the normal line
            // drawn over it leaves a highlight border on each side.
            if (i == _state.SelectedSegment)
            {
                using var sel = new Pen(AccentColor, 4f);
                DrawLine(gfx, sel, new[] { new Pt(s.X1, s.Y1), new Pt(s.X2, s.Y2) });
            }

            // The segment's role picks the pen.
            Pen pen = s.Role switch
            {
                SegmentRole.Water => waterPen,
                SegmentRole.Ignored => ignoredPen,
                _ => groundPen,
            };
            DrawLine(gfx, pen, new[]
            {
                new PointF((float)_view.ToScreenX(s.X1), (float)_view.ToScreenY(s.Y1)),
                new PointF((float)_view.ToScreenX(s.X2), (float)_view.ToScreenY(s.Y2)),
            });

            // Kaplama çizgilerinde kalınlık sahada hemen görünsün.
            var kaplama = _state.Kaplama;
            // A segment gets the lining strip only when lining is enabled and one of its lines
            // matches the segment's endpoints through Ayni with a tolerance of 0.0001.
            if (kaplama.Etkin && kaplama.Cizgiler.Any(c => c.Ayni(s.X1, s.Y1, s.X2, s.Y2, 0.0001)))
            {
                using var region = new Pen(Color.FromArgb(200, 230, 120, 20), 5f)
                {
                    StartCap = LineCap.Flat,
                    EndCap = LineCap.Flat,
                };
                float sx1 = (float)_view.ToScreenX(s.X1), sy1 = (float)_view.ToScreenY(s.Y1);
                float sx2 = (float)_view.ToScreenX(s.X2), sy2 = (float)_view.ToScreenY(s.Y2);
                DrawLine(gfx, region, new[] { new PointF(sx1, sy1), new PointF(sx2, sy2) });

                // The label shows the lining thickness and is placed a little right of and above
                // the segment midpoint.
                string etiket = U.Pick(
                    $"Beton kaplama t={kaplama.KalinlikCm:0.#} cm",
                    $"Lining t={kaplama.KalinlikCm:0.#} cm");
                using var brush = new SolidBrush(Color.FromArgb(190, 120, 50, 0));
                gfx.DrawString(etiket, _labelFont, brush, (sx1 + sx2) / 2 + 6, (sy1 + sy2) / 2 - 16);
            }
        }
    }

    /// <summary>Güvenlik haritası: her hücrenin en küçük güvenlik sayısı kırmızı→yeşil noktayla.</summary>
    private void DrawSafetyMap(Graphics gfx)
    {
        // Draws nothing unless the map is shown and has cells.
        if (!ShowSafetyMap || SafetyMap is not { Count: > 0 } map) return;

        // Finds the smallest and largest factors, leaving out NaN cells.
        double min = double.MaxValue, max = double.MinValue;
        foreach (var c in map)
            if (!double.IsNaN(c.MinimumFactor)) { min = Math.Min(min, c.MinimumFactor); max = Math.Max(max, c.MinimumFactor); }
        // If every cell is NaN, min stays above max and nothing is drawn.
        if (min > max) return;               // hiçbir hücrede değer yok
        // With min = 1.2 and max = 5, max is capped at 3.6, so the colors spread over 1.2 to 3.6
        // and every factor above 3.6 shows at full green.
        max = Math.Min(max, min * 3);        // çok yüksek değerler paleti bastırmasın
        // A map with a single distinct factor still gives a positive range, avoiding a division by
        // zero.
        double range = Math.Max(max - min, 1e-9);
        foreach (var c in map)
        {
            if (double.IsNaN(c.MinimumFactor)) continue;
            if (!TryToScreen(c.CenterX, c.CenterY, out float x, out float y)) continue;
            // A factor of 2.4 with the range above gives t = 0.5.
            double t = Math.Clamp((c.MinimumFactor - min) / range, 0.0, 1.0);
            // Own two-part ramp: t = 0 gives (210, 60, 50), t = 0.5 gives (210, 190, 50) and t = 1
            // gives (60, 190, 50); alpha 120 keeps the geometry visible under the dots.
            int r = t < 0.5 ? 210 : (int)(210 - 150 * ((t - 0.5) / 0.5));
            int g = t < 0.5 ? (int)(60 + 150 * (t / 0.5)) : 190;
            int b = 50;
            using var brush = new SolidBrush(Color.FromArgb(120, r, g, b));
            gfx.FillEllipse(brush, x - 4, y - 4, 8, 8);
        }
    }

    /// <summary>Dayanaklar: baştan kök başlangıcına kesikli, kök bölümü kalın çizgi, başta nokta ve etiket.
    /// Sonuca katkı yapanlar (<see cref="ContributingAnchors"/>) yeşil, ötekiler gri.</summary>
    private void DrawAnchors(Graphics gfx)
    {
        // Draws each active anchor as a dashed part, a thick part and a labelled head dot.
        if (_state.Anchors.Count == 0) return;
        foreach (var a in _state.Anchors)
        {
            // Inactive supports are not drawn.
            if (!a.Active) continue;
            // Anchors are matched to ContributingAnchors by Number, not by their position in the
            // list.
            Color color = ContributingAnchors.Contains(a.Number) ? Color.FromArgb(30, 130, 80) : Color.FromArgb(130, 128, 122);
            var head = new Pt(a.HeadX, a.HeadY);
            var bond = a.BondStart();
            var tip = a.Tip();

            // Dashed from the head to BondStart.
            using (var bondPen = new Pen(color, 1.4f) { DashStyle = DashStyle.Dash })
                DrawLine(gfx, bondPen, new[] { head, bond });

            // Solid 4-pixel line from BondStart to Tip.
            using (var shaftPen = new Pen(color, 4f))
                DrawLine(gfx, shaftPen, new[] { bond, tip });

            // The head dot and label are drawn only when the head converts to a point within
            // TryToScreen's window; the lines are clipped on their own.
            if (TryToScreen(head.X, head.Y, out var hx, out var hy))
            {
                using var brush = new SolidBrush(color);
                gfx.FillEllipse(brush, hx - 3.5f, hy - 3.5f, 7, 7);
                // A micropile shows its SubType in lower case when one is set; any kind other than
                // Anchor and Micropile gets the same fixed label.
                string kind = a.Kind switch
                {
                    SupportKind.Anchor => U.Pick("Maya", "Anchor"),
                    SupportKind.Micropile => a.SubType.Length > 0 ? a.SubType.ToLowerInvariant() : U.Pick("Boru", "Pile"),
                    _ => "Puntel",
                };
                using var b2 = new SolidBrush(color);
                gfx.DrawString($"{kind} {a.Number}", _smallFont, b2, hx + 6, hy - 14);
            }
        }
    }

    /// <summary>Bir ekran çizgisini (<paramref name="left"/>,<paramref name="top"/>)-(<paramref name="right"/>,<paramref name="bottom"/>)
    /// penceresine kırpar (Cohen–Sutherland); görünür parça yoksa false.</summary>
    private static bool ClipSegment(ref float ax, ref float ay, ref float bx, ref float by, float left, float top, float right, float bottom)
    {
        // Any non-finite coordinate rejects the segment outright, before any region code or
        // division is computed.
        if (float.IsNaN(ax) || float.IsNaN(ay) || float.IsNaN(bx) || float.IsNaN(by)
            || float.IsInfinity(ax) || float.IsInfinity(ay) || float.IsInfinity(bx) || float.IsInfinity(by))
            return false;
        // Outcodes: Left/Right flag x beyond the window sides; the bit named Bottom flags y below
        // top (smaller y) and the bit named Top flags y greater than bottom.
        const int Left = 1, Right = 2, Bottom = 4, Top = 8;
        static int Code(float x, float y, float l, float t, float r, float b)
        {
            int c = 0;
            if (x < l) c |= Left; else if (x > r) c |= Right;
            // Each axis gets at most one flag, so a point beyond a corner carries two.
            if (y < t) c |= Bottom; else if (y > b) c |= Top;
            return c;
        }
        // Both endpoints are coded once; afterwards only the endpoint that moves is coded again.
        int code0 = Code(ax, ay, left, top, right, bottom), code1 = Code(bx, by, left, top, right, bottom);
        // Each pass moves one outside endpoint onto a window edge; 32 passes bound the loop, and
        // running out of them counts as not visible.
        for (int guard = 0; guard < 32; guard++)
        {
            // Both endpoints inside: the segment, possibly shortened, is accepted.
            if ((code0 | code1) == 0) return true;
            // Both endpoints outside on the same side: no part can be visible.
            if ((code0 & code1) != 0) return false;
            // The endpoint that is outside is moved, the first one if both are.
            int outside = code0 != 0 ? code0 : code1;
            float x, y;
            // Each branch intersects the line with the one edge the outcode flags; for example
            // from (-100, 50) to (100, 50) with left = 0, the left branch gives y = 50 and x = 0.
            if ((outside & Top) != 0) { x = ax + (bx - ax) * (bottom - ay) / (by - ay); y = bottom; }
            else if ((outside & Bottom) != 0) { x = ax + (bx - ax) * (top - ay) / (by - ay); y = top; }
            else if ((outside & Right) != 0) { y = ay + (by - ay) * (right - ax) / (bx - ax); x = right; }
            else { y = ay + (by - ay) * (left - ax) / (bx - ax); x = left; }
            // A near-parallel segment can give a non-finite intersection; it is rejected rather
            // than drawn.
            if (float.IsNaN(x) || float.IsNaN(y) || float.IsInfinity(x) || float.IsInfinity(y)) return false;
            // The moved endpoint is coded again so the next pass can decide on it.
            if (outside == code0) { ax = x; ay = y; code0 = Code(ax, ay, left, top, right, bottom); }
            else { bx = x; by = y; code1 = Code(bx, by, left, top, right, bottom); }
        }
        // Reached only when the guard runs out.
        return false;
    }

    /// <summary>Deneme yüzeyleri: eşik verilmişse eşik altındakiler ısı rengiyle, yoksa üretici rengiyle soluk çizilir.</summary>
    private void DrawTrialSurfaces(Graphics gfx)
    {
        // Draws nothing unless trial surfaces are shown and there are some.
        if (!ShowTrialSurfaces || TrialSurfaces is null || TrialSurfaces.Count == 0) return;

        // With a threshold, only surfaces below it are drawn, in heat colors.
        if (FactorThreshold is { } thr)
        {
            // Finds the smallest factor below the threshold; NaN factors are left out.
            double minF = double.MaxValue;
            foreach (var t in TrialSurfaces)
            {
                var f = t.Factor;
                if (!double.IsNaN(f) && f < thr) minF = Math.Min(minF, f);
            }
            // If no factor is below the threshold, minF stays at MaxValue and nothing is drawn.
            if (minF > thr) return;                // eşik altında yüzey yok
            // Maps minF to red and factors near the threshold to green: with thr = 1.5 and minF =
            // 1.1, a surface at 1.3 gets t = 0.5 and shows yellow.
            double range = Math.Max(thr - minF, 1e-9);
            // Sorted highest factor first, so the most critical surfaces are drawn last and end up
            // on top.
            foreach (var t in TrialSurfaces.Where(t => !double.IsNaN(t.Factor) && t.Factor < thr).OrderByDescending(t => t.Factor))
            {
                var profile = t.Profile;
                if (profile.Count < 2) continue;
                // Each surface gets a new pen, disposed at the end of its iteration.
                using var p = new Pen(HeatColor((t.Factor - minF) / range), 1.2f);
                DrawLine(gfx, p, profile);
            }
            return;
        }

        // Without a threshold one faint pen is made per generator and reused across its surfaces.
        var pens = new Dictionary<SurfaceGenerator, Pen>();
        try
        {
            foreach (var t in TrialSurfaces)
            {
                var profile = t.Profile;
                if (profile.Count < 2) continue;
                if (!pens.TryGetValue(t.Generator, out var p))
                {
                    var c = ColorFor(t.Generator);
                    // Alpha 46 makes single trial surfaces faint, so only areas where many overlap
                    // appear dark.
                    pens[t.Generator] = p = new Pen(Color.FromArgb(46, c.R, c.G, c.B), 1f);
                }
                DrawLine(gfx, p, profile);
            }
        }
        finally { foreach (var p in pens.Values) p.Dispose(); }
    }

    /// <summary>Sonuç sahnesi: çizgiler (kayma yüzeyleri kırmızı), oklar ve işaretler.</summary>
    private void DrawResultScene(Graphics gfx)
    {
        // Draws the scene's polylines, arrows and markers in that order; a null scene draws
        // nothing.
        var scene = ResultScene;
        if (scene is null) return;

        foreach (var line in scene.Polylines)
        {
            if (line.Points.Count < 2) continue;
            // A line is emphasized when it is flagged KaymaYuzeyi or its Width is above 2.
            bool emphasized = line.KaymaYuzeyi || line.Width > 2;
            // Emphasized lines are 2.6 pixels when Width is above 2, otherwise 1.7; all other
            // lines are 0.8 pixels.
            float width = !emphasized ? 0.8f : line.Width > 2 ? 2.6f : 1.7f;
            // Only emphasized lines use the critical color and the dash/dot flags; the rest are
            // plain faint scene lines.
            using var pen = emphasized ? LinePen(CriticalColor, width, line.Dashed, line.Dotted) : new Pen(SceneLineColor, width);
            DrawLine(gfx, pen, ScreenPoints(line.Points));
        }

        // Each arrow is a vertical line from YTop to YBottom with its head at the YBottom end.
        foreach (var arrow in scene.Arrows)
        {
            float x = (float)_view.ToScreenX(arrow.X);
            float top = (float)_view.ToScreenY(arrow.YTop);
            float bottom = (float)_view.ToScreenY(arrow.YBottom);
            // Arrows far off to the side or with NaN coordinates are skipped.
            if (x < -ClipMargin || x > Width + ClipMargin || float.IsNaN(x) || float.IsNaN(top) || float.IsNaN(bottom)) continue;
            // Clamping the ends keeps a very long arrow's pixel values bounded while its visible
            // part is kept.
            top = Math.Clamp(top, -ClipMargin, Height + ClipMargin);
            bottom = Math.Clamp(bottom, -ClipMargin, Height + ClipMargin);
            using var pen = new Pen(Color.FromArgb(180, 163, 45, 45), 1.2f);
            gfx.DrawLine(pen, x, top, x, bottom);
            using var brush = new SolidBrush(Color.FromArgb(180, 163, 45, 45));
            // The head is a 7-pixel-wide triangle reaching 6 pixels back from the tip at the
            // bottom end, clipped like the other polygons.
            FillPolygonClipped(gfx, brush, new[]
            {
                new PointF(x, bottom), new PointF(x - 3.5f, bottom - 6f), new PointF(x + 3.5f, bottom - 6f),
            });
        }

        foreach (var marker in scene.Markers)
        {
            float x = (float)_view.ToScreenX(marker.X);
            float y = (float)_view.ToScreenY(marker.Y);
            float radius = (float)marker.Radius;
            // Markers use their world radius as a pixel radius, so they keep their size at every
            // zoom.
            if (!IsFinite(new PointF(x, y)) || x < -ClipMargin || x > Width + ClipMargin || y < -ClipMargin || y > Height + ClipMargin) continue;
            using var brush = new SolidBrush(CriticalColor);
            gfx.FillEllipse(brush, x - radius, y - radius, radius * 2, radius * 2);
        }
    }

    /// <summary>En kritik yüzey: beyaz hale üzerinde vurgu rengiyle.</summary>
    private void DrawHighlightedSurface(Graphics gfx)
    {
        // Needs at least two points to form a line.
        if (HighlightedSurface.Count < 2) return;
        // A wide, half-transparent white line drawn first gives the accent line drawn over it a
        // halo against busy backgrounds.
        using var halo = new Pen(Color.FromArgb(120, 255, 255, 255), 6f);
        DrawLine(gfx, halo, HighlightedSurface);
        using var pen = new Pen(AccentColor, 3f);
        DrawLine(gfx, pen, HighlightedSurface);
    }

    /// <summary>Sürmekte olan çizim: noktalar, kesikli çizgi ve imlece önizleme.</summary>
    private void DrawDraft(Graphics gfx)
    {
        // Nothing is drawn unless a draft is in progress.
        if (!_state.Draft.Active) return;
        using var fill = new SolidBrush(AccentColor);
        using var outline = new Pen(Color.White, 1.6f);
        foreach (var p in _state.Draft.Points)
        {
            if (!TryToScreen(p.X, p.Y, out var x, out var y)) continue;
            gfx.FillEllipse(fill, x - 4.5f, y - 4.5f, 9, 9);
            gfx.DrawEllipse(outline, x - 4.5f, y - 4.5f, 9, 9);
        }

        // The hint next to the last point shows the point count and the finish and cancel keys.
        if (_state.Draft.Points.Count > 0)
        {
            var points = _state.Draft.Points;
            var last = points[points.Count - 1];
            if (TryToScreen(last.X, last.Y, out var lx, out var ly))
            {
                using var brush = new SolidBrush(AccentColor);
                string hint = U.English
                    ? $"{_state.Draft.Points.Count} points · Enter/right-click: finish · Esc: cancel"
                    : $"{_state.Draft.Points.Count} nokta · Enter/sağ tık: bitir · Esc: iptal";
                gfx.DrawString(hint, _smallFont, brush, lx + 10, ly - 18);
            }
        }

        // Dashed line through the placed points, with small dots drawn over the larger outlined
        // ones.
        using var pen = new Pen(AccentColor, 1.8f) { DashStyle = DashStyle.Dash };
        var screen = ScreenPoints(_state.Draft.Points);
        if (screen.Length >= 2) DrawLine(gfx, pen, screen);
        using var dot = new SolidBrush(AccentColor);
        foreach (var p in screen)
            gfx.FillEllipse(dot, p.X - 3, p.Y - 3, 6, 6);
        // The preview segment runs from the last point to the cursor and follows the mouse, which
        // is why OnMouseMove repaints fully while a draft is active.
        if (_mouseKnown && screen.Length >= 1)
        {
            DrawLine(gfx, pen, new[]
            {
                screen[screen.Length - 1],
                new PointF((float)_view.ToScreenX(_mouseWorldX), (float)_view.ToScreenY(_mouseWorldY)),
            });
        }
    }

    /// <summary>Seçim kipinde düğümler; üzerinde durulan/seçili düğüm büyük, seçili düğüme değen bölgeler kesikli.</summary>
    private void DrawNodes(Graphics gfx)
    {
        // Nodes are shown only in Select mode, where they can be picked and dragged.
        if (_state.Graph is null || _state.Mode != EditMode.Select) return;
        using var normal = new SolidBrush(Color.FromArgb(150, 90, 90, 86));
        using var hot = new SolidBrush(AccentColor);
        for (int i = 0; i < _state.Graph.Nodes.Count; i++)
        {
            var n = _state.Graph.Nodes[i];
            float x = (float)_view.ToScreenX(n.X), y = (float)_view.ToScreenY(n.Y);
            // Nodes more than 10 pixels outside the visible area are skipped.
            if (!IsFinite(new PointF(x, y)) || x < -10 || y < -10 || x > Width + 10 || y > Height + 10) continue;
            // Hovered and selected nodes use the larger accent dot.
            bool isHot = i == _hoverNode || i == _state.SelectedNode;
            float r = isHot ? 4.5f : 2.5f;
            gfx.FillEllipse(isHot ? hot : normal, x - r, y - r, r * 2, r * 2);
        }

        // Every region touching the selected node is outlined dashed, showing what a move will
        // change.
        if (_state.SelectedNode >= 0)
        {
            using var pen = new Pen(Color.FromArgb(170, 230, 120, 20), 2.2f) { DashStyle = DashStyle.Dash };
            // Outlines are clipped like fills, and any that clip to fewer than three points are
            // skipped.
            foreach (var region in _state.Graph.RegionsTouching(_state.SelectedNode))
            {
                var poly = ClipPolygonToWindow(ScreenPoints(region.Points));
                if (poly.Length >= 3) gfx.DrawPolygon(pen, poly);
            }
        }
    }

    /// <summary>Şerit yükleri: yüzey üzerinde şiddete göre boylanan oklar, tepe çizgisi ve etiket.</summary>
    private void DrawSurcharges(Graphics gfx)
    {
        // Draws each active line load as arrows standing on the ground surface, a line along the
        // arrow tails, and a label.
        foreach (var line in _state.LineLoads)
        {
            // Loads that are inactive or have fewer than two points are skipped.
            if (!line.Active || line.Points.Count < 2) continue;
            double x1 = Math.Min(line.StartX, line.EndX), x2 = Math.Max(line.StartX, line.EndX);
            // The largest intensity sets the scale: an arrow at that intensity is 26 pixels long.
            double maxV = line.Points.Max(p => p.Q);
            // A load that is zero everywhere or has no width would divide by zero below, so it is
            // skipped.
            if (maxV < 1e-9 || x2 - x1 < 1e-9) continue;
            var color = line.Kind == LoadKind.Permanent ? Color.FromArgb(150, 70, 60) : Color.FromArgb(200, 90, 70);
            using var pen = new Pen(color, 1.4f);
            using var brush = new SolidBrush(color);
            // The span divided by a fourteenth of itself gives about 14 intervals for any ordinary
            // width; the 1e-6 floor and the minimum of 6 only matter for extremely narrow spans.
            int steps = Math.Max((int)((x2 - x1) / Math.Max((x2 - x1) / 14, 1e-6)), 6);
            var head = new List<PointF>();
            // Each sample stands on the topmost segment at its x, so the arrows follow the ground
            // profile.
            for (int k = 0; k <= steps; k++)
            {
                double x = x1 + (x2 - x1) * k / steps;
                double v = line.IntensityAt(x);
                // Where no segment covers x, SurfaceExitY returns 0 and the arrow stands on y = 0.
                double tExit = SurfaceExitY(x);
                float sx = (float)_view.ToScreenX(x), sy = (float)_view.ToScreenY(tExit);
                // Length scales with intensity: with maxV = 20, a point at 5 kN/m gets a 6.5-pixel
                // arrow.
                float len = (float)(26 * v / maxV);
                head.Add(new PointF(sx, sy - len));
                // The tail point is always added so the line along the tails stays continuous, but
                // arrows shorter than 1.5 pixels are not drawn.
                if (len < 1.5f) continue;
                gfx.DrawLine(pen, sx, sy - len, sx, sy);
                gfx.DrawLine(pen, sx, sy, sx - 3, sy - 6);
                gfx.DrawLine(pen, sx, sy, sx + 3, sy - 6);
            }
            // Joins the arrow tails, tracing the load's intensity over the span.
            if (head.Count >= 2)
            {
                using var linePen = new Pen(color, 1.8f);
                gfx.DrawLines(linePen, head.ToArray());
            }
            double mid = (x1 + x2) / 2;
            // When the points hold more than one distinct intensity, the label shows the min–max
            // range; otherwise it shows the single value.
            string label = line.Points.Select(p => p.Q).Distinct().Count() != 1
                ? $"{line.Name}  q= {line.Points.Min(p => p.Q):0.#}–{maxV:0.#} kN/m"
                : $"{line.Name}  q= {maxV:0.#} kN/m";
            // The label is centred roughly on the span middle, above the 26-pixel arrow height.
            gfx.DrawString(label, _smallFont, brush,
                (float)_view.ToScreenX(mid) - 40, (float)_view.ToScreenY(SurfaceExitY(mid)) - 26 - 16);
        }
    }

    /// <summary>Başlangıcı seçilmiş, bitişi beklenen yük.</summary>
    private void DrawPendingSurcharge(Graphics gfx)
    {
        // Draws nothing unless a surcharge start is pending.
        if (_surchargeStart is not { } start) return;
        // Without a graph the marker stands on y = 0 instead of on the surface.
        double y = _state.Graph is null ? 0 : SurfaceExitY(start);
        float sx = (float)_view.ToScreenX(start), sy = (float)_view.ToScreenY(y);
        using var pen = new Pen(Color.FromArgb(200, 90, 70), 2f) { DashStyle = DashStyle.Dash };
        gfx.DrawLine(pen, sx, sy - 26, sx, sy);
        using var brush = new SolidBrush(Color.FromArgb(200, 90, 70));
        gfx.FillEllipse(brush, sx - 4, sy - 4, 8, 8);
        gfx.DrawString(U.Pick("Yük başlangıcı — bitişe tıklayın", "Surcharge start — click the end"), _smallFont, brush, sx + 8, sy - 30);
    }

    /// <summary>Verilen x'teki en üst çizgi kotu; hiçbir çizgi değmiyorsa 0.</summary>
    private double SurfaceExitY(double x)
    {
        // NaN marks that no segment has covered x yet.
        double top = double.NaN;
        foreach (var s in _state.Segments)
        {
            double x1 = Math.Min(s.X1, s.X2), x2 = Math.Max(s.X1, s.X2);
            // Segments not covering x are skipped, with a 1e-9 tolerance at the ends; vertical
            // segments are skipped too, since they have no single height at x.
            if (x < x1 - 1e-9 || x > x2 + 1e-9 || x2 - x1 < 1e-12) continue;
            // t is measured from X1 in the segment's own direction, so segments drawn right to
            // left interpolate correctly.
            double t = (x - s.X1) / (s.X2 - s.X1);
            double y = s.Y1 + t * (s.Y2 - s.Y1);
            // Keeps the highest y: with segments (0,0)-(10,5) and (0,2)-(10,2), x = 4 gives 2 from
            // both and x = 6 gives 3.
            if (double.IsNaN(top) || y > top) top = y;
        }
        // Returns 0 when no segment covers x.
        return double.IsNaN(top) ? 0 : top;
    }

    /// <summary>
    /// Marks open ends with a red X and labels each gap with its width at the midpoint between its
    /// two points.
    /// </summary>
    private void DrawOpenEnds(Graphics gfx)
    {
        using var openEndPen = new Pen(ErrorColor, 2.2f);
        foreach (var p in _state.OpenEnds)
        {
            float x = (float)_view.ToScreenX(p.X), y = (float)_view.ToScreenY(p.Y);
            if (!IsFinite(new PointF(x, y)) || x < -50 || x > Width + 50 || y < -50 || y > Height + 50) continue;
            gfx.DrawLine(openEndPen, x - 5, y - 5, x + 5, y + 5);
            gfx.DrawLine(openEndPen, x - 5, y + 5, x + 5, y - 5);
        }

        // Each gap entry holds two points and the distance shown in the label.
        foreach (var (a, b, gap) in _state.Gaps)
        {
            float x = (float)_view.ToScreenX((a.X + b.X) / 2), y = (float)_view.ToScreenY((a.Y + b.Y) / 2);
            if (!IsFinite(new PointF(x, y)) || x < -50 || x > Width + 50 || y < -50 || y > Height + 50) continue;
            string label = U.English ? $"{gap:0.00} m gap" : $"{gap:0.00} m açık";
            using var brush = new SolidBrush(ErrorColor);
            gfx.DrawString(label, _smallFont, brush, x + 8, y - 8);
        }
    }

    /// <summary>Sol altta ölçek çubuğu.</summary>
    private void DrawScaleBar(Graphics gfx)
    {
        // The transform picks a bar length with 140 as the argument and returns the metres it
        // stands for and its length in pixels.
        var (meters, pixels) = _view.ScaleBar(140);
        // Skipped when the values are not finite or the bar would be longer than 100000 pixels.
        if (!Finite(meters) || !Finite(pixels) || pixels <= 0 || pixels > 100000) return;
        float x0 = 16f, y0 = Height - 22f;
        using var pen = new Pen(TextColor, 1.4f);
        gfx.DrawLine(pen, x0, y0, x0 + (float)pixels, y0);
        gfx.DrawLine(pen, x0, y0 - 4, x0, y0 + 4);
        gfx.DrawLine(pen, x0 + (float)pixels, y0 - 4, x0 + (float)pixels, y0 + 4);
        using var brush = new SolidBrush(TextColor);
        gfx.DrawString($"{meters:0.00} m", _smallFont, brush, x0 + (float)pixels / 2 - 16, y0 - 18);
    }

    // ---------- Kırpma ve dönüşüm yardımcıları ----------

    private (float Left, float Top, float Right, float Bottom) ClipWindow() =>
        (-ClipMargin, -ClipMargin, Width + ClipMargin, Height + ClipMargin);

    /// <summary>
    /// Rejects NaN and both infinities.
    /// </summary>
    private static bool Finite(double v) => !double.IsNaN(v) && !double.IsInfinity(v);

    /// <summary>
    /// Same check for a screen point; used to reject points before they reach GDI+.
    /// </summary>
    private static bool IsFinite(PointF p) =>
        !float.IsNaN(p.X) && !float.IsNaN(p.Y) && !float.IsInfinity(p.X) && !float.IsInfinity(p.Y);

    /// <summary>
    /// Both overloads end in DrawClippedPolyline; this one takes points already in screen space.
    /// </summary>
    private void DrawLine(Graphics gfx, Pen pen, PointF[] points) => DrawClippedPolyline(gfx, pen, points);

    /// <summary>
    /// Converts world points first, dropping any that are not finite.
    /// </summary>
    private void DrawLine(Graphics gfx, Pen pen, IReadOnlyList<Pt> points) => DrawClippedPolyline(gfx, pen, ScreenPoints(points));

    /// <summary>
    /// Converts world points to screen points, silently dropping non-finite input and output, so
    /// the result can be shorter and a dropped point's neighbours become joined.
    /// </summary>
    private PointF[] ScreenPoints(IReadOnlyList<Pt> points)
    {
        var result = new List<PointF>(points.Count);
        foreach (var p in points)
        {
            // Points are checked both before and after the transform.
            if (!Finite(p.X) || !Finite(p.Y)) continue;
            double sx = _view.ToScreenX(p.X), sy = _view.ToScreenY(p.Y);
            if (Finite(sx) && Finite(sy)) result.Add(new PointF((float)sx, (float)sy));
        }
        return result.ToArray();
    }

    /// <summary>
    /// Clips and draws each segment on its own, so a path that leaves and re-enters the window
    /// becomes separate pieces with no false joining line.
    /// </summary>
    private void DrawClippedPolyline(Graphics gfx, Pen pen, PointF[] points)
    {
        if (points.Length < 2) return;
        // Clips to the window extended by ClipMargin on each side, not to the visible area.
        var (left, top, right, bottom) = ClipWindow();
        for (int i = 0; i + 1 < points.Length; i++)
        {
            float ax = points[i].X, ay = points[i].Y, bx = points[i + 1].X, by = points[i + 1].Y;
            // ClipSegment shortens the copies in place; the caller's array is not changed.
            if (ClipSegment(ref ax, ref ay, ref bx, ref by, left, top, right, bottom))
                gfx.DrawLine(pen, ax, ay, bx, by);
        }
    }

    /// <summary>Çokgeni kırpma penceresine kırpar (Sutherland–Hodgman); geçersiz ya da boş sonuçta boş dizi.</summary>
    private PointF[] ClipPolygonToWindow(PointF[] points)
    {
        // Fewer than three points cannot form a polygon.
        if (points.Length < 3) return Array.Empty<PointF>();
        // A single non-finite vertex rejects the whole polygon.
        foreach (var p in points)
            if (!IsFinite(p)) return Array.Empty<PointF>();
        var (left, top, right, bottom) = ClipWindow();
        // The list is clipped against the four window edges in turn, each pass reading the
        // previous pass's output.
        var output = new List<PointF>(points);
        // Edge 0 is left, 1 right, 2 top, 3 bottom, matching InsideEdge and IntersectEdge.
        for (int edge = 0; edge < 4; edge++)
        {
            if (output.Count == 0) return Array.Empty<PointF>();
            var input = output;
            output = new List<PointF>(input.Count + 4);
            for (int i = 0; i < input.Count; i++)
            {
                var current = input[i];
                // The previous vertex wraps around to the last one, so the closing edge of the
                // polygon is clipped too.
                var previous = input[(i + input.Count - 1) % input.Count];
                bool currentIn = InsideEdge(current, edge, left, top, right, bottom);
                bool previousIn = InsideEdge(previous, edge, left, top, right, bottom);
                // Inside after outside adds the crossing point and then the vertex; outside after
                // inside adds only the crossing; both outside adds nothing.
                if (currentIn)
                {
                    if (!previousIn) output.Add(IntersectEdge(previous, current, edge, left, top, right, bottom));
                    output.Add(current);
                }
                else if (previousIn)
                {
                    output.Add(IntersectEdge(previous, current, edge, left, top, right, bottom));
                }
            }
        }
        // A polygon clipped down to fewer than three points counts as empty.
        return output.Count < 3 ? Array.Empty<PointF>() : output.ToArray();
    }

    /// <summary>
    /// Points on an edge count as inside, so a vertex exactly on the boundary is kept.
    /// </summary>
    private static bool InsideEdge(PointF p, int edge, float left, float top, float right, float bottom) => edge switch
    {
        0 => p.X >= left,
        1 => p.X <= right,
        2 => p.Y >= top,
        _ => p.Y <= bottom,
    };

    /// <summary>
    /// Returns where segment a–b crosses the given window edge.
    /// </summary>
    private static PointF IntersectEdge(PointF a, PointF b, int edge, float left, float top, float right, float bottom)
    {
        float dx = b.X - a.X, dy = b.Y - a.Y;
        switch (edge)
        {
            case 0:
                // A near-zero dx or dy would divide by almost nothing, so a's other coordinate is
                // used instead.
                return new PointF(left, Math.Abs(dx) < 1e-6f ? a.Y : a.Y + dy * (left - a.X) / dx);
            case 1:
                return new PointF(right, Math.Abs(dx) < 1e-6f ? a.Y : a.Y + dy * (right - a.X) / dx);
            case 2:
                return new PointF(Math.Abs(dy) < 1e-6f ? a.X : a.X + dx * (top - a.Y) / dy, top);
            default:
                return new PointF(Math.Abs(dy) < 1e-6f ? a.X : a.X + dx * (bottom - a.Y) / dy, bottom);
        }
    }

    /// <summary>
    /// Fills only when clipping leaves a real polygon.
    /// </summary>
    private void FillPolygonClipped(Graphics gfx, Brush brush, PointF[] points)
    {
        var clipped = ClipPolygonToWindow(points);
        if (clipped.Length >= 3) gfx.FillPolygon(brush, clipped);
    }

    /// <summary>
    /// Converts a world point to screen space for single-point items such as labels, dots and
    /// heads.
    /// </summary>
    private bool TryToScreen(double wx, double wy, out float x, out float y)
    {
        x = 0f;
        y = 0f;
        if (!Finite(wx) || !Finite(wy)) return false;
        double sx = _view.ToScreenX(wx), sy = _view.ToScreenY(wy);
        // A 3000-pixel margin, wider than ClipMargin, rejects far-off points that would only
        // produce huge float values.
        if (!Finite(sx) || !Finite(sy) || sx < -3000 || sy < -3000 || sx > Width + 3000 || sy > Height + 3000) return false;
        x = (float)sx;
        y = (float)sy;
        return true;
    }

    // ---------- Fare ve klavye ----------

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Taking focus on any click lets the key handlers respond right after a click.
        Focus();
        double wx = _view.ToWorldX(e.X);
        double wy = _view.ToWorldY(e.Y);
        // An 8-pixel pick tolerance in world units, so picking feels the same at every zoom.
        double tol = _view.PixelsToWorld(8);

        // Middle button pans in every mode and does nothing else.
        if (e.Button == MouseButtons.Middle)
        {
            _panning = true;
            _panX = e.X;
            _panY = e.Y;
            Cursor = Cursors.SizeAll;
            return;
        }

        // Right button, in order: cancel a pending surcharge, finish a draft, open the segment
        // menu, then the region menu.
        if (e.Button == MouseButtons.Right)
        {
            // A pending surcharge is cancelled before anything else, even while a draft is active.
            if (_surchargeStart.HasValue)
            {
                CancelSurcharge();
                SetStatus(U.Pick("Yük çizimi iptal edildi.", "Surcharge drawing cancelled."));
                return;
            }
            // Right click finishes the draft the same way Enter does.
            if (_state.Draft.Active)
            {
                FinishDraft();
                return;
            }
            // Segments are tested before regions, so a click near an edge opens the segment menu
            // even inside a region.
            int segment = EditTools.HitTestSegment(_state.Segments, wx, wy, tol);
            if (segment >= 0)
            {
                _state.SelectedSegment = segment;
                _state.SelectedRegion = null;
                SegmentContextRequested?.Invoke(this, (segment, e.X, e.Y));
                Invalidate();
                return;
            }
            // The segment selection is cleared before the region test; a miss on both leaves only
            // that cleared.
            _state.SelectedSegment = -1;
            var hit = EditTools.HitTestRegion(_state.Graph, wx, wy);
            if (hit is not null)
            {
                _state.SelectedRegion = hit;
                RegionSelected?.Invoke(this, hit);
                RegionContextRequested?.Invoke(this, (hit, e.X, e.Y));
                Invalidate();
            }
            return;
        }

        // Left-button action depends on the edit mode; any mode not listed falls to the
        // select-and-drag branch.
        switch (_state.Mode)
        {
            case EditMode.Paint:
            {
                var region = EditTools.HitTestRegion(_state.Graph, wx, wy);
                if (region is null)
                    SetStatus(U.Pick("Tıklanan yerde bölge yok.", "No region at that point."));
                else if (_state.SelectedMaterialIndex < 0)
                    SetStatus(U.Pick("Önce bir malzeme seçin.", "Select a material first."));
                else
                    RegionPaintRequested?.Invoke(this, region);
                break;
            }
            case EditMode.Draw:
            {
                // Snapping uses the same pixel tolerance and the grid step also used for drawing,
                // so points snap to visible grid lines.
                var snap = EditTools.Snap(wx, wy, _state.Graph, _state.Segments, tol, _view.GridStep(26), SnapToGrid);
                _state.Draft.Add(snap.X, snap.Y);
                string status = !snap.Snapped
                    ? $"Nokta ({snap.X:0.00}; {snap.Y:0.00})"
                    : U.English
                        ? $"Point ({snap.X:0.00}; {snap.Y:0.00}) snapped to {snap.Kind}"
                        : $"Nokta ({snap.X:0.00}; {snap.Y:0.00}) — yakalama: {snap.Kind}";
                SetStatus(status);
                break;
            }
            case EditMode.Extend:
            {
                // Extend works on the segment list; the segment changes only when the result is
                // Ok, and the message is shown either way.
                var result = EditToolsExtend.Extend(_state.Segments, wx, wy, tol);
                if (!result.Ok)
                {
                    SetStatus(result.Message);
                }
                else
                {
                    _state.ExtendSegment(result.SegmentIndex, result.MovedEnd, result.X, result.Y);
                    SetStatus(result.Message);
                    ModelChanged?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
                break;
            }
            case EditMode.Surcharge:
            {
                // A slightly wider 10-pixel snap tolerance is used for surcharge ends.
                double snapTol = _view.PixelsToWorld(10);
                var snap = EditTools.Snap(wx, wy, _state.Graph, _state.Segments, snapTol, _view.GridStep(26), SnapToGrid);
                // Only x is used; the load's height comes from the surface when drawn.
                wx = snap.X;
                if (snap.Snapped)
                {
                    SetStatus(U.English
                        ? $"Snapped ({snap.Kind}, x = {snap.X:0.00})"
                        : $"Yakalandı ({snap.Kind}, x = {snap.X:0.00})");
                }
                // A pending start means this is the second click, which completes the span.
                if (_surchargeStart is { } start)
                {
                    double left = Math.Min(start, wx), right = Math.Max(start, wx);
                    _surchargeStart = null;
                    // Spans shorter than 1 mm are rejected, and the start is cleared anyway.
                    if (right - left < 0.001)
                        SetStatus(U.Pick("Yük aralığı çok kısa.", "Surcharge span is too short."));
                    else
                        SurchargeDrawn?.Invoke(this, (left, right));
                }
                else
                {
                    // The first click stores the start and asks for the end, either by a second
                    // click or by a typed length through CompleteSurchargeByLength.
                    _surchargeStart = wx;
                    string status = U.English
                        ? $"Surcharge start x = {wx:0.00} m. "
                        : $"Yük başlangıcı x = {wx:0.00} m. ";
                    SetStatus(status + U.Pick("Bitiş noktasına tıklayın.", "Click the end point."));
                    // Raised with the start x so a listener can offer length entry.
                    SurchargeLengthRequested?.Invoke(this, wx);
                }
                Invalidate();
                break;
            }
            case EditMode.Water:
            case EditMode.Ignore:
            {
                int segment = EditTools.HitTestSegment(_state.Segments, wx, wy, tol);
                if (segment >= 0)
                {
                    // The clicked segment is extended to its connected chain, joined within 5% of
                    // the pick tolerance, and the role is applied to the whole chain.
                    var chain = EditTools.SelectChain(_state.Segments, segment, tol * 0.05);
                    var role = _state.Mode == EditMode.Water ? SegmentRole.Water : SegmentRole.Ignored;
                    _state.SetRole(chain, role, role == SegmentRole.Water ? U.T.ModeWater.S : U.T.ModeIgnore.S);
                    string roleName = role == SegmentRole.Water
                        ? U.Pick("su hattı", "water line")
                        : U.Pick("yok sayılan", "ignored");
                    SetStatus(U.English
                        ? $"Marked {chain.Count} edge(s) as {roleName}."
                        : $"{chain.Count} kenar {roleName} olarak işaretlendi.");
                    ModelChanged?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    SetStatus(U.Pick("Tıklanan yerde kenar yok.", "No edge at that point."));
                }
                break;
            }
            default:
            {
                // Select mode: a node hit starts a drag; otherwise the click selects a segment,
                // then a region.
                int node = EditTools.HitTestNode(_state.Graph, wx, wy, tol);
                if (node >= 0)
                {
                    _state.SelectedNode = node;
                    _dragging = true;
                    // The undo entry is recorded before any move, so the whole drag can be undone
                    // as one step.
                    _state.PushUndo(U.Pick("Düğüm taşı", "Move node"));
                    SetStatus(U.English
                        ? $"Node {node} selected; drag to move it."
                        : $"Düğüm {node} seçildi; taşımak için sürükleyin.");
                }
                else
                {
                    _state.SelectedNode = -1;
                    // The segment is tested first; a region is selected only when no segment is
                    // hit.
                    _state.SelectedSegment = EditTools.HitTestSegment(_state.Segments, wx, wy, tol);
                    // RegionSelected is raised with null when the click selects a segment or
                    // nothing, so a property panel can clear itself.
                    _state.SelectedRegion = _state.SelectedSegment >= 0 ? null : EditTools.HitTestRegion(_state.Graph, wx, wy);
                    RegionSelected?.Invoke(this, _state.SelectedRegion);
                    string status;
                    if (_state.SelectedSegment < 0)
                    {
                        if (_state.SelectedRegion is not null)
                        {
                            status = U.English
                                ? $"Region {_state.SelectedRegion.Label}, area {_state.SelectedRegion.Area:0.#} m²"
                                : $"Bölge {_state.SelectedRegion.Label}, alan {_state.SelectedRegion.Area:0.#} m²";
                        }
                        else
                        {
                            status = U.Pick("Seçim yok.", "Nothing selected.");
                        }
                    }
                    else
                    {
                        string edge = U.English
                            ? $"Edge {_state.SelectedSegment} selected"
                            : $"Kenar {_state.SelectedSegment} seçildi";
                        status = edge + $", L = {_state.Segments[_state.SelectedSegment].Length:0.00} m";
                    }
                    SetStatus(status);
                }
                break;
            }
        }
        // Repaints after every left-button action; some branches already asked for a repaint and
        // the repeat costs nothing extra.
        Invalidate();
    }

    /// <summary>
    /// Clears _inside and repaints so the crosshair and ruler markers disappear.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        _inside = false;
        Invalidate();
    }

    /// <summary>
    /// Sets _inside without repainting; the next move event draws the crosshair.
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        _inside = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Set on every move too, since a move event can arrive without an enter event.
        _inside = true;
        base.OnMouseMove(e);
        // The world position is stored first, even while panning, so the overlays always use the
        // latest cursor point.
        _mouseWorldX = _view.ToWorldX(e.X);
        _mouseWorldY = _view.ToWorldY(e.Y);
        _mouseKnown = true;

        // While panning, each move pans by the pixel difference since the previous move; the view
        // changes but the model does not.
        if (_panning)
        {
            _view = _view.Panned(e.X - _panX, e.Y - _panY);
            _panX = e.X;
            _panY = e.Y;
            Invalidate();
            return;
        }

        // Dragging moves the selected node, raising ModelChanged only on release.
        if (_dragging && _state.SelectedNode >= 0)
        {
            double step = _view.GridStep(26);
            // Snaps to the visible grid step: with step 0.5, x = 3.27 becomes round(6.54) × 0.5 =
            // 3.5.
            double x = SnapToGrid && step > 1e-9 ? Math.Round(_mouseWorldX / step) * step : _mouseWorldX;
            double y = SnapToGrid && step > 1e-9 ? Math.Round(_mouseWorldY / step) * step : _mouseWorldY;
            _state.MoveNode(_state.SelectedNode, x, y, false);
            SetStatus(U.English ? $"Node ({x:0.00}; {y:0.00})" : $"Düğüm ({x:0.00}; {y:0.00})");
            Invalidate();
            return;
        }

        // Hover is tested on every move but repaints only when the hovered node changes.
        int hover = EditTools.HitTestNode(_state.Graph, _mouseWorldX, _mouseWorldY, _view.PixelsToWorld(8));
        if (hover != _hoverNode)
        {
            _hoverNode = hover;
            Invalidate();
        }

        // A full repaint is needed only while the draft preview line, the crosshair or the
        // empty-canvas view follows the cursor. Otherwise only the two ruler bands are invalidated
        // for the cursor marker.
        if (_state.Draft.Active || _state.Segments.Count == 0 || ShowCrosshair)
        {
            Invalidate();
        }
        else if (ShowRulers)
        {
            // 19-pixel strips cover the 18-pixel bands plus their edge lines.
            Invalidate(new Rectangle(0, 0, Width, 19));
            Invalidate(new Rectangle(Width - 19, 0, 19, Height));
        }

        SetStatus($"x = {_mouseWorldX:0.00} m, y = {_mouseWorldY:0.00} m");
    }

    /// <summary>
    /// Ends panning and dragging together.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (_panning)
        {
            _panning = false;
            Cursor = Cursors.Default;
        }
        // ModelChanged is raised once per drag, at release, rather than on every move.
        if (_dragging)
        {
            _dragging = false;
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Zooms about the cursor so the world point under it stays in place.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        // Each notch scales by 1.15 in or out; two notches in give 1.3225.
        _view = _view.Zoomed(e.Delta > 0 ? 1.15 : 1 / 1.15, e.X, e.Y);
        Invalidate();
    }

    /// <summary>
    /// Escape cancels in order; Enter finishes a draft; Delete removes the selected edge.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Escape cancels a pending surcharge first, then an active draft, and otherwise clears the
        // node and region selection.
        if (e.KeyCode == Keys.Escape)
        {
            if (_surchargeStart.HasValue)
            {
                CancelSurcharge();
                SetStatus(U.Pick("Yük çizimi iptal edildi.", "Surcharge drawing cancelled."));
                return;
            }
            if (_state.Draft.Active)
            {
                _state.Draft.Clear();
                SetStatus(U.Pick("Çizim iptal edildi.", "Drawing cancelled."));
            }
            else
            {
                _state.SelectedNode = -1;
                _state.SelectedRegion = null;
            }
            Invalidate();
            return;
        }

        // Enter is handled only while a draft is active.
        if (e.KeyCode == Keys.Enter && _state.Draft.Active)
        {
            FinishDraft();
            return;
        }

        // Delete needs a selected segment; nodes and regions cannot be deleted here.
        if (e.KeyCode == Keys.Delete && _state.SelectedSegment >= 0)
        {
            _state.DeleteSegment(_state.SelectedSegment);
            SetStatus(U.Pick("Kenar silindi.", "Edge deleted."));
            ModelChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    /// <summary>
    /// Turns the draft points into segments and adds them to the model.
    /// </summary>
    private void FinishDraft()
    {
        // A single point cannot form an edge, so the draft is just discarded.
        if (_state.Draft.Points.Count < 2)
        {
            _state.Draft.Clear();
            Invalidate();
            return;
        }
        // CloseDraft decides whether Finish also closes the polygon back to its first point.
        var segments = _state.Draft.Finish(CloseDraft);
        _state.AddSegments(segments, U.Pick("Çizim ekle", "Add drawing"), 1e-6);
        SetStatus($"{segments.Count} kenar eklendi; bölgeler yeniden hesaplandı.");
        ModelChanged?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    /// <summary>
    /// Every status message goes out through StatusChanged; with no listener it is dropped.
    /// </summary>
    private void SetStatus(string text) => StatusChanged?.Invoke(this, text);

    /// <summary>
    /// Releases the two fonts the control made.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _labelFont.Dispose();
            _smallFont.Dispose();
        }
        base.Dispose(disposing);
    }
}
