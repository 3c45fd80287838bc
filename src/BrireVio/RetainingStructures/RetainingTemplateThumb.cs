/*
 * A WinForms control that draws a scaled, non-interactive silhouette of a wall. Bind stores the
 * wall and requests a repaint. OnPaint fits the wall bounds into the client area, draws faint
 * ground lines on both sides and fills the polygon in a colour chosen by wall type. It then
 * overlays gabion cells, or reinforced-soil strips with facing elements, and frames the card.
 */
namespace BrireVio.RetainingStructures;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Poligon sihirbazı için önizleme: henüz çizilmemiş bir model duvarın siluetini, beyaz
/// kartın içinde etkileşimsiz gösterir.
/// </summary>
public sealed class RetainingTemplateThumb : Control
{
    /// <summary>
    /// Stays null until Bind is called, and a placeholder text is painted meanwhile.
    /// </summary>
    private RetainingWallAlternative _wall;

    public RetainingTemplateThumb()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
        // The control repaints on resize, because the scale depends on the client size.
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public void Bind(RetainingWallAlternative wall)
    {
        _wall = wall;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        // A missing wall or a polygon with fewer than three points shows a grey centred
        // placeholder instead.
        if (_wall == null || _wall.WallPolygon.Count < 3)
        {
            TextRenderer.DrawText(g, QuadeLin.Ortak.OrtakDil.Metin("önizleme"), Font,
                ClientRectangle, Color.Silver, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            return;
        }

        var (xMin, xMax, yBase, yTop) = RetainingGeometry.WallBounds(_wall);
        // Extents have a floor of 0.2 m, so a very thin or flat wall cannot blow up the scale.
        double vx = Math.Max(0.2, xMax - xMin);
        double vy = Math.Max(0.2, yTop - yBase);
        // The horizontal fit uses twice the wall width, because the ground lines extend half a
        // width beyond each side.
        double g_loss = vx * 2.0;

        const int esas = 20;
        int w = Math.Max(esas, ClientSize.Width);
        int h = Math.Max(esas, ClientSize.Height);

        // An 8 px margin is kept on each side. For w = 200, h = 150, vx = 1 and vy = 3, the scale
        // is min(184/2, 134/3) ≈ 44.7 px per m.
        float olcek = (float)Math.Min((w - 16f) / g_loss, (h - 16f) / vy);
        if (olcek <= 0 || float.IsNaN(olcek) || float.IsInfinity(olcek)) return;
        // Centres the wall's own width horizontally, with xMin landing at (w − vx·olcek)/2.
        float ox = (w - (float)vx * olcek) * 0.5f - (float)xMin * olcek;
        // Screen y grows downward, so y is flipped and the base sits 8 px above the bottom edge.
        float oy = h - 8f + (float)yBase * olcek;
        PointF Sp(double x, double y) => new(ox + (float)x * olcek, oy - (float)y * olcek);

        // Zemin yüzeyi yardımcı çizgileri (soluk).
        using (Pen p = Ciz.Kalem(Color.FromArgb(150, Ciz.ZeminCizgi), 1.2f))
        {
            // The left line is at the passive ground level, below the top by PassiveSurfaceDepth;
            // the right line continues the retained surface at top level.
            double yKes = yTop - RetainingGeometry.PassiveSurfaceDepth(_wall);
            g.DrawLine(p, Sp(xMin - vx * 0.5, yKes), Sp(xMin, yKes));
            g.DrawLine(p, Sp(xMax, yTop), Sp(xMax + vx * 0.5, yTop));
        }

        PointF[] stv = _wall.WallPolygon.Select(q => Sp(q.X, q.Y)).ToArray();
        Color dgnc = _wall.WallType switch
        {
            RetainingWallType.Stone => Ciz.TasGovde,
            RetainingWallType.Gabion => Ciz.GabionGovde,
            RetainingWallType.ReinforcedSoil => Ciz.MseGovde,
            _ => Ciz.DuvarDolgu
        };
        using (var brs = new SolidBrush(dgnc))
        using (Pen kar = Ciz.Kalem(Ciz.DuvarKenar, 1.4f))
        {
            g.FillPolygon(brs, stv);
            g.DrawPolygon(kar, stv);
        }

        // Gabyon hücreleri ya da donatılı zemin şeritleri ve cephe elemanları.
        if (_wall.WallType == RetainingWallType.Gabion)
        {
            using Pen p = Ciz.Kalem(Color.FromArgb(110, Ciz.DuvarKenar), 1.0f);
            // The fifth value of each cell tuple is not used here.
            foreach ((double x1, double x2, double by, double ty, double _) in RetainingGeometry.BuildGabionCells(_wall))
                g.DrawPolygon(p, new[] { Sp(x1, by), Sp(x2, by), Sp(x2, ty), Sp(x1, ty) });
        }
        else if (_wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            using (Pen p = Ciz.Kalem(Color.FromArgb(150, Ciz.DuvarKenar), 1.1f))
            {
                foreach ((double y, double backX, double frontX) in RetainingGeometry.BuildMseStrips(_wall))
                    g.DrawLine(p, Sp(backX, y), Sp(frontX, y));
            }
            using Pen ps = Ciz.Kalem(Color.FromArgb(170, Ciz.DuvarKenar), 1.2f);
            foreach (RPoint[] v in RetainingGeometry.BuildMseFacing(_wall))
                g.DrawPolygon(ps, v.Select(q => Sp(q.X, q.Y)).ToArray());
        }

        using Pen izg = Ciz.Kalem(Ciz.Izgara, 1.0f);
        // Width and height minus one keep the frame inside the drawn area.
        g.DrawRectangle(izg, 0, 0, w - 1, h - 1);
    }
}
