/*
 * A WinForms control that draws the wall cross-section to scale in world coordinates. Bind stores
 * the wall, settings, governing result and soils. Fit sets a world-space view window around the
 * wall bounds. OnPaint maps that window to pixels with a uniform scale and a flipped y axis. It
 * then draws the section pieces, the body outline and type-specific details, the ground lines and
 * a one-line summary. Painting depends on Fit having produced a view, and without a view or a
 * valid polygon only a placeholder text is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Duvarın kesit görünümü: kesit parçaları (zemin, dolgu, gövde, temel, payanda), arka ve ön
/// zemin çizgileri, yükler ve yöneten durumun özeti. Fit çağrılınca ölçek duvara oturtulur.
/// </summary>
public sealed class RetainingSectionCanvas : Control
{
    private RetainingWallAlternative? _wall;
    private RetainingModuleSettings? _settings;
    private RetainingAnalysisResult? _sonuc;
    private IReadOnlyList<RetainingSoil>? _zeminler;
    /// <summary>
    /// World-space view window (x and y ranges) in metres. It is null until Fit succeeds, and
    /// nothing is drawn to scale while it is null.
    /// </summary>
    private (double X0, double X1, double Y0, double Y1)? _gorunum;

    public RetainingSectionCanvas()
    {
        // Double buffering plus ResizeRedraw makes the whole section repaint without flicker
        // whenever the control is resized.
        DoubleBuffered = true;
        BackColor = Color.White;
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public void Bind(RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingAnalysisResult? sonuc,
        IReadOnlyList<RetainingSoil>? zeminler, bool fit)
    {
        _wall = wall;
        _settings = settings;
        _sonuc = sonuc;
        _zeminler = zeminler;
        // An existing view is kept when fit is false, so the user's framing survives a rebind. A
        // first bind always fits.
        if (fit || _gorunum is null) Fit();
        Invalidate();
    }

    /// <summary>Görünümü duvarın sınırlarına, her yana bir duvar genişliği pay bırakarak oturtur.</summary>
    public void Fit()
    {
        if (_wall is null || _wall.WallPolygon.Count < 3) { _gorunum = null; Invalidate(); return; }
        var (x0, x1, y0, y1) = RetainingGeometry.WallBounds(_wall);
        // Width and height are floored at 0.5 m. Example: a 3 m wide, 6 m tall wall gets a margin
        // of max(3, 1.5) = 3 m on each side, 1.5 m below and 1.2 m above.
        double w = Math.Max(0.5, x1 - x0), h = Math.Max(0.5, y1 - y0);
        double pay = Math.Max(w, 0.25 * h);
        _gorunum = (x0 - pay, x1 + pay, y0 - 0.25 * h, y1 + 0.2 * h);
        Invalidate();
    }

    private static Color Renk(string? hex, Color varsayilan)
    {
        if (string.IsNullOrWhiteSpace(hex)) return varsayilan;
        // Accepts hex with or without a leading "#". Any value the parser rejects falls back to
        // the default colour.
        try { return ColorTranslator.FromHtml(hex.StartsWith("#") ? hex : "#" + hex); }
        catch { return varsayilan; }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        if (_wall is null || _gorunum is null || _wall.WallPolygon.Count < 3)
        {
            TextRenderer.DrawText(g, QuadeLin.Ortak.OrtakDil.Metin("Kesit yok"), Font, ClientRectangle, Color.Silver,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            return;
        }
        var (gx0, gx1, gy0, gy1) = _gorunum.Value;
        // One scale for both axes, taken as the smaller fit after 20 px horizontal and 40 px
        // vertical padding, so the section isn't distorted.
        float olcek = (float)Math.Min((ClientSize.Width - 20) / Math.Max(1e-6, gx1 - gx0), (ClientSize.Height - 40) / Math.Max(1e-6, gy1 - gy0));
        // The negated comparison also catches NaN, so a collapsed control or window skips drawing.
        if (!(olcek > 0) || float.IsInfinity(olcek)) return;
        // Centers the window horizontally inside a 10 px margin and puts gy0 30 px above the
        // bottom edge. P flips y so that up in the world is up on screen.
        float ox = 10f + (float)((ClientSize.Width - 20 - (gx1 - gx0) * olcek) / 2) - (float)(gx0 * olcek);
        float oy = ClientSize.Height - 30f + (float)(gy0 * olcek);
        PointF P(double x, double y) => new(ox + (float)x * olcek, oy - (float)y * olcek);

        UcBoyutAg ag;
        // If building the section pieces throws, an empty mesh is used, so the body outline,
        // ground lines and summary are still drawn.
        try { ag = RetainingUcBoyutAg.Kur(_wall); }
        catch { ag = new UcBoyutAg(); }
        // Soil pieces are drawn first, then fill, then everything else, so structural pieces cover
        // the soil they overlap.
        foreach (var parca in ag.Parcalar.OrderBy(q => q.Tur == KesitParcaTuru.Zemin ? 0 : q.Tur == KesitParcaTuru.Dolgu ? 1 : 2))
        {
            if (parca.Poligon.Count < 3) continue;
            Color varsayilan = parca.Tur switch
            {
                KesitParcaTuru.Zemin => Ciz.ZeminVarsayilan,
                KesitParcaTuru.Dolgu => Ciz.DolguVarsayilan,
                _ => _wall.WallType switch
                {
                    RetainingWallType.Stone => Ciz.TasGovde,
                    RetainingWallType.Gabion => Ciz.GabionGovde,
                    RetainingWallType.ReinforcedSoil => Ciz.MseGovde,
                    _ => Ciz.DuvarDolgu,
                },
            };
            var pts = parca.Poligon.Select(q => P(q.X, q.Y)).ToArray();
            using var b = new SolidBrush(Renk(parca.RenkHex, varsayilan));
            g.FillPolygon(b, pts);
            using var k = Ciz.Kalem(parca.Tur is KesitParcaTuru.Zemin or KesitParcaTuru.Dolgu ? Ciz.ZeminCizgi : Ciz.DuvarKenar, 1.2f);
            g.DrawPolygon(k, pts);
        }
        // Gövde her durumda üstte yeniden çizilir.
        var govde = _wall.WallPolygon.Select(q => P(q.X, q.Y)).ToArray();
        using (var kalem = Ciz.Kalem(Ciz.DuvarKenar, 1.6f)) g.DrawPolygon(kalem, govde);
        if (_wall.WallType == RetainingWallType.Gabion)
        {
            using Pen p = Ciz.Kalem(Color.FromArgb(110, Ciz.DuvarKenar), 1.0f);
            // Gabion cell outlines are drawn semi-transparent (alpha 110) so they read as
            // subdivisions of the body outline.
            foreach ((double x1, double x2, double by, double ty, double _) in RetainingGeometry.BuildGabionCells(_wall))
                g.DrawPolygon(p, new[] { P(x1, by), P(x2, by), P(x2, ty), P(x1, ty) });
        }
        else if (_wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            using Pen p = Ciz.Kalem(Color.FromArgb(150, Ciz.DuvarKenar), 1.1f);
            foreach ((double y, double backX, double frontX) in RetainingGeometry.BuildMseStrips(_wall))
                g.DrawLine(p, P(backX, y), P(frontX, y));
        }
        // Zemin çizgileri.
        using (var zk = Ciz.Kalem(Ciz.ZeminCizgi, 1.6f))
        {
            // Each ground line needs at least two points to form a polyline.
            if (_wall.RetainedGround.Count >= 2) g.DrawLines(zk, _wall.RetainedGround.Select(q => P(q.X, q.Y)).ToArray());
            if (_wall.PassiveGround.Count >= 2) g.DrawLines(zk, _wall.PassiveGround.Select(q => P(q.X, q.Y)).ToArray());
        }
        // Yöneten durumun özeti.
        if (_sonuc != null)
        {
            // Uses the current culture for decimals, unlike the invariant rendering the report may
            // expect elsewhere.
            string ozet = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: Fs kayma {1:0.00}  Fs devrilme {2:0.00}  qmax {3:0.0} t/m²",
                _sonuc.CaseName, _sonuc.SlidingRatio, _sonuc.OverturningRatio, _sonuc.QMax);
            using var f = Ciz.Normal;
            g.DrawString(ozet, f, CizFirca.Koyu, 8, 6);
        }
    }
}
