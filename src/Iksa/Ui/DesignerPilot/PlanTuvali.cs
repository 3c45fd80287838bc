/*
 * Draws DXF line segments and plan pieces on a Panel through one shared world-to-screen mapping:
 * screen X is world X times _olcek plus _ofsetX, and screen Y is flipped against the control
 * height. Sigdir derives scale and offsets from the combined bounding box. It runs on the next
 * paint after Baglan or CizimiAyarla raise _sigdir, and again on double-click. Wheel zoom and drag
 * panning rewrite the same three values, so Ekran and Dunya stay inverses. In selection mode,
 * hovering highlights the nearest DXF line and a left click raises CizgiSecildi and leaves the
 * mode; Esc also leaves it.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services.Drawing;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Plan parçalarını ve DXF çizgilerini taşıma/yakınlaştırma ile gösteren salt çizim tuvali;
/// kaynak çizimi değiştirmez. Çift tıkla sığdırır.
/// </summary>
public sealed class PlanTuvali : Panel
{
    private ProjectModel? _project;
    private CizimOkumaSonucu? _cizim;
    /// <summary>
    /// Pixels per world unit. DXF coordinates are multiplied by MetreCarpani before mapping so they
    /// share units with plan pieces.
    /// </summary>
    private double _olcek = 1;
    /// <summary>
    /// Pixel offsets; _ofsetY is measured upward from the bottom edge, not down from the top.
    /// </summary>
    private double _ofsetX, _ofsetY;
    /// <summary>
    /// Last mouse position during a drag, replaced on every move so each pan step applies only the
    /// new delta.
    /// </summary>
    private Point _tutus;
    private bool _tasiyor;

    // Seçim modunda bir DXF çizgisi fareyle seçilebilir.
    private bool _secimModu = false;
    /// <summary>
    /// The setter only stores the flag; it neither repaints nor resets the highlight or cursor,
    /// unlike the exits in OnMouseDown and OnKeyDown.
    /// </summary>
    public bool SecimModu { get => _secimModu; set => _secimModu = value; }

    /// <summary>Kullanıcı bir çizgiyi seçtiğinde tetiklenir.</summary>
    public event EventHandler<CizimDogrusu>? CizgiSecildi;
    /// <summary>
    /// While true, the next OnPaint refits before drawing.
    /// </summary>
    private bool _sigdir = true;
    /// <summary>
    /// Index into _cizim.Dogrular drawn with the thick orange pen; -1 means none.
    /// </summary>
    private int _vurgulanan = -1;

    public PlanTuvali()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
        BorderStyle = BorderStyle.FixedSingle;
        // Lets the panel take keyboard focus, which the Esc handling depends on.
        TabStop = true;
    }

    public void Baglan(ProjectModel project)
    {
        _project = project;
        // Fitting is deferred to paint so it uses the control's size at that moment.
        _sigdir = true;
        Invalidate();
    }

    public void CizimiAyarla(CizimOkumaSonucu cizim)
    {
        _cizim = cizim;
        _sigdir = true;
        Invalidate();
    }

    public void Yenile() => Invalidate();

    private void Sigdir()
    {
        var minX = double.MaxValue; var minY = double.MaxValue;
        var maxX = double.MinValue; var maxY = double.MinValue;
        if (_cizim is not null)
        {
            foreach (var d in _cizim.Dogrular)
            {
                Genislet(d.X1 * _cizim.MetreCarpani, d.Y1 * _cizim.MetreCarpani);
                Genislet(d.X2 * _cizim.MetreCarpani, d.Y2 * _cizim.MetreCarpani);
            }
        }

        if (_project is not null)
        {
            foreach (var parca in _project.Plan.Parcalar)
            {
                Genislet(parca.X1, parca.Y1);
                Genislet(parca.X2, parca.Y2);
            }
        }

        // No points at all leaves the box inverted; a default view is used and _sigdir stays true,
        // so fitting is retried on every paint.
        if (minX > maxX || minY > maxY)
        {
            _olcek = 4;
            _ofsetX = 40;
            _ofsetY = 40;
            return;
        }

        // A 0.5 floor on each extent avoids dividing by zero for a single point or an axis-aligned
        // line. Example: a 660x460 panel and a 10x4 box give min(600/10, 400/4) = 60.
        var en = Math.Max(0.5, maxX - minX);
        var boy = Math.Max(0.5, maxY - minY);
        _olcek = Math.Min((Width - 60) / en, (Height - 60) / boy);
        // A panel under 60 pixels wide or tall makes the scale negative, so 4 is used instead.
        if (_olcek <= 0 || double.IsInfinity(_olcek))
        {
            _olcek = 4;
        }

        // Leaves a 30-pixel margin at the left and bottom. Example: minX = -2 at scale 60 gives
        // _ofsetX = 150, so -2 lands at pixel 30.
        _ofsetX = 30 - minX * _olcek;
        _ofsetY = 30 - minY * _olcek;
        _sigdir = false;

        void Genislet(double x, double y)
        {
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
        }
    }

    /// <summary>
    /// World Y grows upward and screen Y grows downward, hence the subtraction from Height.
    /// </summary>
    private PointF Ekran(double x, double y) =>
        new(
            (float)(x * _olcek + _ofsetX),
            (float)(Height - (y * _olcek + _ofsetY)));

    /// <summary>
    /// Exact inverse of Ekran, used for zooming about the cursor.
    /// </summary>
    private (double X, double Y) Dunya(Point p) =>
        ((p.X - _ofsetX) / _olcek, (Height - p.Y - _ofsetY) / _olcek);

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (_sigdir)
        {
            Sigdir();
        }

        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        if (_cizim is null)
        {
            // The hint shows only when there is neither a drawing nor any plan piece.
            if (_project is null || _project.Plan.Parcalar.Count == 0)
            {
                using var ipucu = Theme.HeaderFont(10);
                using var silik = new SolidBrush(Color.Gray);
                g.DrawString(Dil.C(ParameterNames.SampleDataTuple_1), ipucu, silik, 20, 20);
                return;
            }
        }

        if (_cizim is not null)
        {
            using var gridPen = new Pen(Color.FromArgb(205, 205, 205), 1);
            using var pen = new Pen(Color.FromArgb(230, 120, 20), 3);
            // Indexed loop so each line can be compared with the highlighted index.
            for (var i = 0; i < _cizim.Dogrular.Count; i++)
            {
                var d = _cizim.Dogrular[i];
                var p1 = Ekran(d.X1 * _cizim.MetreCarpani, d.Y1 * _cizim.MetreCarpani);
                var p2 = Ekran(d.X2 * _cizim.MetreCarpani, d.Y2 * _cizim.MetreCarpani);
                g.DrawLine(i == _vurgulanan ? pen : gridPen, p1, p2);
            }
        }

        if (_project is not null)
        {
            using var hatPen = new Pen(Color.FromArgb(28, 86, 148), 2);
            using var elemanPen = new Pen(Color.FromArgb(40, 130, 60), 1.4F);
            using var knockout = Theme.HeaderFont(8);
            using var metin = new SolidBrush(Color.FromArgb(28, 86, 148));
            foreach (var geo in PlanGeometrisi.Tumu(_project))
            {
                var a = Ekran(geo.Parca.X1, geo.Parca.Y1);
                var b = Ekran(geo.Parca.X2, geo.Parca.Y2);
                g.DrawLine(hatPen, a, b);
                var dikYarim = (float)(geo.KalinlikM / 2 * _olcek);
                var eleman = (float)(geo.ElemanBoyuM * _olcek);
                var kalinlik = (float)(geo.KalinlikM * _olcek);
                // The 1e-9 floor keeps the unit direction finite for zero-length pieces.
                var boy = Math.Max(1e-9, geo.Parca.BoyM);
                var ux = (float)((geo.Parca.X2 - geo.Parca.X1) / boy);
                var uy = (float)((geo.Parca.Y2 - geo.Parca.Y1) / boy);
                // Piles are drawn only once they are visible on screen, with half-thickness at
                // least 1.2 px or element length at least 2.5 px; otherwise only the centre line
                // and label appear.
                if (dikYarim >= 1.2F || eleman >= 2.5F)
                {
                    foreach (var kaz in geo.Kaziklar)
                    {
                        var c = Ekran(kaz.X, kaz.Y);
                        // Retaining walls show circles whose diameter is the wall thickness. Other
                        // types show rectangles along the wall, sized by the pile's own width when
                        // it is positive, else by ElemanBoyuM.
                        if (geo.Tip == WallType.Retaining)
                        {
                            g.DrawEllipse(elemanPen, c.X - dikYarim, c.Y - dikYarim, dikYarim * 2, dikYarim * 2);
                        }
                        else
                        {
                            var yarimU = (kaz.GenislikM > 0 ? (float)(kaz.GenislikM * _olcek) : eleman) / 2;
                            var yarimN = kalinlik / 2;
                            g.DrawPolygon(elemanPen,
                            [
                                YerlestirDondur(-yarimU, -yarimN), YerlestirDondur(yarimU, -yarimN),
                                YerlestirDondur(yarimU, yarimN), YerlestirDondur(-yarimU, yarimN),
                            ]);
                        }

                        // Maps local coordinates (u along the wall, n across it) to screen
                        // coordinates. The Y terms are negated because the screen Y axis is
                        // flipped.
                        PointF YerlestirDondur(float u, float n) =>
                            new(c.X + ux * u - uy * n, c.Y - uy * u - ux * n);
                    }
                }

                // The label sits 6 px right and 16 px above the piece's midpoint.
                var orta = Ekran((geo.Parca.X1 + geo.Parca.X2) / 2, (geo.Parca.Y1 + geo.Parca.Y2) / 2);
                g.DrawString(Dil.C(geo.Cephe.Name), knockout, metin, orta.X + 6, orta.Y - 16);
            }
        }

        if (_secimModu)
        {
            using var ipucu = Theme.HeaderFont(10);
            using var metin = new SolidBrush(Color.FromArgb(200, 60, 20));
            g.DrawString(Dil.C(ParameterNames.ClickToSelectFromPreview_1), ipucu, metin, 12, 8);
        }

        using (var ipucu = Theme.HeaderFont(8))
        using (var metin = new SolidBrush(Color.Gray))
        {
            g.DrawString(Dil.C(ParameterNames.ScrollToZoomDoubleClickToFitPassi_1), ipucu, metin, 12, Height - 20);
        }
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        // Zooms about the cursor. The world point under it is taken before scaling, then the
        // offsets are solved so it maps back to the same pixel. Example: one notch up turns scale
        // 60 into 72. The scale has no bounds.
        var (mx, my) = Dunya(e.Location);
        var carpan = e.Delta > 0 ? 1.2 : 1 / 1.2;
        _olcek *= carpan;
        _ofsetX = e.X - mx * _olcek;
        _ofsetY = Height - e.Y - my * _olcek;
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Esc tuşunun seçim modunu kapatabilmesi için odak alınır.
        Focus();
        // Seçim modunda sol tık en yakın çizgiyi seçer; isabet yoksa hiçbir şey yapmaz.
        if (e.Button == MouseButtons.Left && _secimModu)
        {
            // A click in selection mode never starts a pan, even when it hits nothing.
            var isabet = IkSecim(e.Location);
            if (isabet >= 0 && _cizim is not null)
            {
                _secimModu = false;
                _vurgulanan = -1;
                Cursor = Cursors.Default;
                CizgiSecildi?.Invoke(this, _cizim.Dogrular[isabet]);
                Invalidate();
            }
            return;
        }
        _tasiyor = true;
        _tutus = e.Location;
    }

    protected override bool IsInputKey(Keys keyData) =>
        keyData == Keys.Escape ? true : base.IsInputKey(keyData);

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode != Keys.Escape || !_secimModu)
        {
            return;
        }
        _secimModu = false;
        _vurgulanan = -1;
        Cursor = Cursors.Default;
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (_tasiyor)
        {
            _ofsetX += e.X - _tutus.X;
            // Subtracted because _ofsetY counts upward while mouse Y counts downward.
            _ofsetY -= e.Y - _tutus.Y;
            _tutus = e.Location;
            Invalidate();
            return;
        }

        // Seçim Modu'nda imleç ile en yakın çizgiyi vurgular (tıklamadan önce ipucu).
        if (!_secimModu)
        {
            return;
        }
        var isabet = IkSecim(e.Location);
        // Repaints only when the highlighted index actually changes.
        if (isabet == _vurgulanan)
        {
            return;
        }
        _vurgulanan = isabet;
        Cursor = isabet >= 0 ? Cursors.Hand : Cursors.Default;
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Any button release ends panning.
        _tasiyor = false;
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        // Refits immediately instead of waiting for the next paint.
        Sigdir();
        Invalidate();
    }

    /// <summary>Ekran tıklamasına en yakın çizginin listedeki 0 tabanlı dizini; eşiğin dışındaysa -1.</summary>
    private int IkSecim(Point tiklama)
    {
        // Distances are in screen pixels, so the 12-pixel reach is the same at every zoom. The
        // strict comparison means a tie keeps the earlier line.
        if (_cizim is null)
        {
            return -1;
        }
        var enIyi = -1;
        var enIyiUzaklik = 12.0; // en çok bu kadar ekran pikseli uzaklıktaki çizgi seçilir
        for (var i = 0; i < _cizim.Dogrular.Count; i++)
        {
            var d = _cizim.Dogrular[i];
            var a = Ekran(d.X1 * _cizim.MetreCarpani, d.Y1 * _cizim.MetreCarpani);
            var b = Ekran(d.X2 * _cizim.MetreCarpani, d.Y2 * _cizim.MetreCarpani);
            var uzaklik = UzaklikDogruParcasina(tiklama.X, tiklama.Y, a.X, a.Y, b.X, b.Y);
            if (uzaklik < enIyiUzaklik)
            {
                enIyiUzaklik = uzaklik;
                enIyi = i;
            }
        }
        return enIyi;
    }

    /// <summary>
    /// Projects the point onto the segment and clamps t to [0,1], so points beyond either end
    /// measure to the nearer endpoint. A near-zero-length segment is treated as a point.
    /// </summary>
    private static double UzaklikDogruParcasina(double px, double py, double x1, double y1, double x2, double y2)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        var kare = dx * dx + dy * dy;
        if (kare < 1e-9)
        {
            return Math.Sqrt((px - x1) * (px - x1) + (py - y1) * (py - y1));
        }
        var t = Math.Clamp(((px - x1) * dx + (py - y1) * dy) / kare, 0, 1);
        var izdusumX = x1 + t * dx;
        var izdusumY = y1 + t * dy;
        return Math.Sqrt((px - izdusumX) * (px - izdusumX) + (py - izdusumY) * (py - izdusumY));
    }
}
