/*
 * A WinForms panel that draws a to-scale sketch of a section polygon handed in through Goster,
 * with a 1 m scale bar at the bottom left and the overall height and width as a heading. Goster
 * stores the polygon and requests a repaint. OnPaint fits the extents into the panel and flips Y
 * so the section stands upright, or shows a message when no polygon is held.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Tablodan çizilen kesit için KÜÇÜK ölçek önizleme.
///
/// <para>Amaç yalnızca kabataslak bir TANIMA'dır: ölçek çubuğu ve boyutlar
/// yazılır.</para>
/// </summary>
public sealed class RetainingKesitOnizleme : Panel
{
    private System.Collections.Generic.IReadOnlyList<RPoint>? _poly;

    public RetainingKesitOnizleme()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
    }

    public void Goster(System.Collections.Generic.IReadOnlyList<RPoint>? poligon)
    {
        // Null or fewer than three points are stored as null, so OnPaint draws the message rather
        // than a degenerate shape.
        _poly = poligon != null && poligon.Count > 2 ? poligon : null;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        if (_poly == null)
        {
            TextRenderer.DrawText(g, OrtakDil.Metin("Geçerli bir kesit yok."), Font, ClientRectangle, Color.Firebrick,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            return;
        }

        double minX = _poly.Min(p => p.X), maxX = _poly.Max(p => p.X);
        double minY = _poly.Min(p => p.Y), maxY = _poly.Max(p => p.Y);
        // Extents are floored at 1e-6 so a flat or zero-width polygon does not divide by zero in
        // the scale below.
        double genislik = Math.Max(1e-6, maxX - minX);
        double yukseklik = Math.Max(1e-6, maxY - minY);

        // Üstte başlık, altta ölçek çubuğu için pay bırakarak sığdır.
        double kullanilabilirW = ClientSize.Width - 88;
        double kullanilabilirH = ClientSize.Height - 88 - 28;
        // With a 400×300 client area the drawable box is 312×184 px; a section 2 m wide and 4 m
        // tall gets min(156, 46) = 46 px per metre, so the height governs.
        double oran = Math.Min(kullanilabilirW / genislik, kullanilabilirH / yukseklik);
        // A panel smaller than the margins gives a non-positive scale, and nothing further is
        // drawn.
        if (oran <= 0 || double.IsInfinity(oran)) return;

        // In the example above the drawing is centred horizontally at ox = (400 − 92) / 2 = 154
        // px.
        double ox = (ClientSize.Width - genislik * oran) / 2.0;
        // The base line sits 58 px above the bottom edge, leaving room beneath it for the scale
        // bar drawn 18 px above the bottom.
        int oy = ClientSize.Height - 44 - 14; // taban çizgisi konumu

        // Y+ dünyada yukarı; ekranda aşağı artar.
        var pts = _poly.Select(p => new PointF((float)(ox + (p.X - minX) * oran), (float)(oy - (p.Y - minY) * oran))).ToArray();
        using (var dolgu = new SolidBrush(Color.FromArgb(210, 214, 220)))
            g.FillPolygon(dolgu, pts);
        using (var kenar = new Pen(Color.FromArgb(60, 70, 85), 2))
            g.DrawPolygon(kenar, pts);

        // Yatay taban çizgisi.
        using (var tabanCizgi = new Pen(Color.FromArgb(90, 120, 70), 2))
            g.DrawLine(tabanCizgi, (float)(ox - 20), oy, (float)(ox + genislik * oran + 20), oy);

        // Ölçek çubuğu (sol altta 1,00 m).
        float olcekPx = (float)(1.0 * oran);
        // The bar length equals the pixel-per-metre scale, 46 px in the example above.
        float yOlcek = ClientSize.Height - 18;
        float xOlcek = 14;
        using (var kalin = new Pen(Color.FromArgb(40, 40, 40), 2))
        {
            g.DrawLine(kalin, xOlcek, yOlcek, xOlcek + olcekPx, yOlcek);
            g.DrawLine(kalin, xOlcek, yOlcek - 4, xOlcek, yOlcek + 4);
            g.DrawLine(kalin, xOlcek + olcekPx, yOlcek - 4, xOlcek + olcekPx, yOlcek + 4);
        }
        using (var metin = new Font("Segoe UI", 8f))
            g.DrawString(OrtakDil.Metin("1,00 m"), metin, Brushes.Black, xOlcek + olcekPx + 6, yOlcek - 8);

        // Boyutlar üstte.
        using (var baslik = new Font("Segoe UI", 8.5f, FontStyle.Bold))
            g.DrawString(OrtakDil.Metin($"H = {yukseklik:0.###} m   ×   B = {genislik:0.###} m"), baslik, Brushes.DimGray, 14, 10);
    }
}
