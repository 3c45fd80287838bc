/*
 * A Windows Forms panel that scales the line segments to fit itself, then draws area polygons,
 * borehole dots and reference crosses with the same model-to-screen mapping. The fit is recomputed
 * from Cizgiler and the current size at each paint and marking click, so it follows resizes
 * without stored state. The properties do not repaint by themselves. In marking mode, a left click
 * is mapped back to model coordinates and raised through NoktaTiklandi.
 */
using VeriRaporu.Hesap;

namespace VeriRaporu.Ui;

/// <summary>
/// DXF çizgilerini ekranda gösteren basit tuval — çizgiler gri, arsa/yapı/aday alanları çokgen, sondajlar nokta, referanslar artı işaretiyle çizilir. İşaret modunda sol tıklama model koordinatını bildirir.
/// </summary>
public sealed class DxfTuvali : Panel
{
    public List<((double X, double Y) A, (double X, double Y) B)> Cizgiler { get; set; } = new();
    public VeriRaporu.Hesap.DxfAlan? Aday { get; set; }
    public VeriRaporu.Hesap.DxfAlan? Arsa { get; set; }
    public VeriRaporu.Hesap.DxfAlan? Yapi { get; set; }
    public List<(string Ad, double X, double Y)> Sondajlar { get; } = new();
    public List<(string Ad, double X, double Y)> Referanslar { get; } = new();

    public bool IsaretModu { get; set; }
    public event Action<double, double>? NoktaTiklandi;

    /// <summary>
    /// ResizeRedraw repaints on every resize, so the fit follows the new size.
    /// </summary>
    public DxfTuvali() { DoubleBuffered = true; ResizeRedraw = true; BackColor = Color.White; }

    /// <summary>
    /// These hold the fit written by OlaniHesapla: the scale, the model's left and top edges, and
    /// the screen offsets that center the drawing. They are only valid while _hazir is true.
    /// </summary>
    private double _olcek = 1.0, _minX, _maxY, _kenar, _altKenar;
    private bool _hazir;

    /// <summary>
    /// The extent comes only from Cizgiler, with 24 pixels kept on each side. Example: a 200 x 148
    /// panel with lines spanning 100 x 50 gives scale min(152/100, 100/50) = 1.52, horizontal
    /// offset (200 - 152) / 2 = 24 and vertical offset (148 - 76) / 2 = 36.
    /// </summary>
    private void OlaniHesapla()
    {
        _hazir = false;
        if (Cizgiler.Count == 0) return;
        var minX = Cizgiler.Min(c => Math.Min(c.A.X, c.B.X));
        var maxX = Cizgiler.Max(c => Math.Max(c.A.X, c.B.X));
        var minY = Cizgiler.Min(c => Math.Min(c.A.Y, c.B.Y));
        var maxY = Cizgiler.Max(c => Math.Max(c.A.Y, c.B.Y));
        // The 1e-9 floor stops a division by zero when all lines share one X or one Y.
        var genislik = Math.Max(1e-9, maxX - minX);
        var yukseklik = Math.Max(1e-9, maxY - minY);
        var alan = Math.Min((Width - 48) / genislik, (Height - 48) / yukseklik);
        // A panel of 48 pixels or less in either direction gives no positive scale, so _hazir
        // stays false.
        if (alan <= 0 || double.IsNaN(alan)) return;
        _olcek = alan;
        _minX = minX;
        _maxY = maxY;
        _kenar = (Width - genislik * alan) / 2.0;
        _altKenar = (Height - yukseklik * alan) / 2.0;
        _hazir = true;
    }

    /// <summary>
    /// Screen Y grows downward, so model Y is measured from the top edge _maxY.
    /// </summary>
    private PointF EkranNoktasi(double x, double y) => new((float)(_kenar + (x - _minX) * _olcek), (float)(_altKenar + (_maxY - y) * _olcek));

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        OlaniHesapla();
        if (!_hazir)
        {
            g.DrawString("Henüz DXF yüklenmedi.", Font, Brushes.Gray, 12, 12);
            return;
        }
        using (var pen = new Pen(Color.FromArgb(150, 150, 150), 1f))
            foreach (var (a, b) in Cizgiler) g.DrawLine(pen, EkranNoktasi(a.X, a.Y), EkranNoktasi(b.X, b.Y));
        CiziMultiPoligon(g, Arsa, Color.FromArgb(40, 39, 174, 96), Color.FromArgb(39, 174, 96), 2f);
        CiziMultiPoligon(g, Yapi, Color.FromArgb(50, 230, 126, 34), Color.FromArgb(230, 126, 34), 2f);
        // Aday has a fully transparent fill, so only its outline is drawn.
        CiziMultiPoligon(g, Aday, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(39, 120, 181), 2.5f);
        using var brush = new SolidBrush(Color.FromArgb(192, 57, 43));
        using var font = new Font(Font.FontFamily, 9f, FontStyle.Bold);
        foreach (var (ad, x, y) in Sondajlar)
        {
            var konum = EkranNoktasi(x, y);
            g.FillEllipse(brush, konum.X - 5, konum.Y - 5, 10, 10);
            g.DrawString(ad, font, brush, konum.X + 7, konum.Y - 8);
        }
        using var pen2 = new Pen(Color.Black, 2f);
        using var font2 = new Font(Font.FontFamily, 8.5f);
        foreach (var (ad, x, y) in Referanslar)
        {
            var konum = EkranNoktasi(x, y);
            g.DrawLine(pen2, konum.X - 7, konum.Y, konum.X + 7, konum.Y);
            g.DrawLine(pen2, konum.X, konum.Y - 7, konum.X, konum.Y + 7);
            g.DrawString(ad, font2, Brushes.Black, konum.X + 8, konum.Y + 3);
        }
    }

    private void CiziMultiPoligon(Graphics g, DxfAlan? alan, Color dolgu, Color kenar, float agirlik)
    {
        // Areas with fewer than three points cannot form a polygon and are skipped.
        if (alan is null || alan.Noktalar.Count < 3) return;
        var noktalar = alan.Noktalar.Select(EkranNoktasi).ToArray();
        if (dolgu.A > 0) using (var firca = new SolidBrush(dolgu)) g.FillPolygon(firca, noktalar);
        using var pen = new Pen(kenar, agirlik);
        g.DrawPolygon(pen, noktalar);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // A click does nothing unless marking mode is on and the left button is used.
        if (!IsaretModu || e.Button != MouseButtons.Left) return;
        OlaniHesapla();
        if (!_hazir) return;
        // This is the inverse of EkranNoktasi, using a fit recomputed for the current panel size.
        var x = _minX + (e.X - _kenar) / _olcek;
        var y = _maxY - (e.Y - _altKenar) / _olcek;
        NoktaTiklandi?.Invoke(x, y);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The cursor changes only on mouse movement, so a new IsaretModu shows once the mouse
        // moves.
        Cursor = IsaretModu ? Cursors.Cross : Cursors.Default;
    }

    private PointF EkranNoktasi((double X, double Y) nokta) => EkranNoktasi(nokta.X, nokta.Y);
}
