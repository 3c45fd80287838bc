/*
 * Lets the user pick the X;Y position of one active borehole on a foundation plan whose origin is
 * the foundation centre. The constructor copies the plan outline, the borehole list and any
 * starting selection. Ciz paints the outline, the origin axes, the other placed boreholes, the
 * active point and a scale bar. Olcek computes a fit-to-canvas scale on every call from the
 * outline, the placed boreholes and the current selection. Ekran maps world points to the screen
 * and Oku maps screen points back. A left click stores a point, the clear button drops it, and
 * Sonuc reports it, so a click can also rescale the view.
 */
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

/// <summary> "Sondajı plan üzerinde işaretle" penceresi.
/// Koordinatlar TEMEL MERKEZİNDEN (0, 0) ölçülür. Temel planı (DXF sınırı ya da B×L) çizilir;
/// diğer okunmuş sondajlar gri, aktif olan kırmızı olarak gösterilir. Tıklayarak sondajın
/// X;Y konumu tespit edilir.</summary>
public sealed partial class SondajYerlesimFormu : Form
{
    /// <summary>
    /// The plan outline and the borehole list are copied into lists, so later changes to the
    /// caller's collections do not affect drawing.
    /// </summary>
    private readonly List<FoundationPlanPoint> _sinir;
    private readonly List<SondajNokta> _sondajlar;
    private readonly int _aktif;
    /// <summary>
    /// The selected position and the _secildi flag are shared by the click handler, the clear
    /// button, Olcek, Ciz and Sonuc.
    /// </summary>
    private decimal _x;
    private decimal _y;
    private bool _secildi;

    /// <summary>Aktif sondajın plandan seçilen konumu: (X; Y) m.
    /// Seçim yoksa null (iptal).</summary>
    public (decimal X, decimal Y)? Sonuc => _secildi ? (_x, _y) : null;

    /// <param name="sinir">Temel planı (DXF sınırı ya da boyut dikdörtgeni).</param>
    /// <param name="sondajlar">Diğer okunmuş sondajlar + aktif sondajın mevcut konumu.</param>
    /// <param name="aktifIndeks"><paramref name="sondajlar"/> içindeki aktif sondajın indeksi
    /// (kırmızı; burada yeniden koordinat seçilir).</param>
    public SondajYerlesimFormu(IReadOnlyList<FoundationPlanPoint> sinir,
        IReadOnlyList<SondajNokta> sondajlar, int aktifIndeks,
        decimal baslangicX, decimal baslangicY, bool baslangicVar)
    {
        _sinir = (sinir ?? Array.Empty<FoundationPlanPoint>()).ToList();
        _sondajlar = (sondajlar ?? Array.Empty<SondajNokta>()).ToList();
        _aktif = aktifIndeks;
        _x = baslangicX;
        _y = baslangicY;
        _secildi = baslangicVar;
        InitializeComponent();
        // DoubleBuffered is not public on Panel, so it is set through reflection to avoid flicker
        // on each Invalidate; if the property is not found, the step is skipped.
        typeof(Panel).GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            ?.SetValue(_tuval, true);
        // Fills the status line before the form is first shown, using the starting selection.
        Durumu();
    }

    private void btnTemizle_Click(object sender, EventArgs e)
    {
        // Only the flag is cleared; _x and _y keep their values. Sonuc then returns null even if
        // UYGULA closes the dialog with OK.
        _secildi = false;
        _tuval.Invalidate();
        Durumu();
    }

    /// <summary>
    /// Moving the mouse only updates the status text; the canvas is not repainted.
    /// </summary>
    private void _tuval_MouseMove(object? sender, MouseEventArgs e) => Durumu(Oku(e.Location));
    private void _tuval_Resize(object? sender, EventArgs e) => _tuval.Invalidate();

    /// <summary>Tuval ölçeği: (k px/m, ekran ofseti X, ekran ofseti Y, dünya min X, dünya min Y).
    /// Dünya (x, y) → ekran: sx = ox + (x - minX)·k, sy = oy - (y - minY)·k (Y yukarı).</summary>
    private (double k, double ox, double oe, decimal mergDX, decimal mergDY) Olcek()
    {
        // With fewer than three outline points, the view defaults to a 2 × 2 m box around the
        // origin. With a real outline, the origin is not forced into the box.
        decimal minX = -1, xX = 1, minY = -1, xY = 1;
        if (_sinir.Count >= 3)
        {
            minX = _sinir.Min(p => p.X); xX = _sinir.Max(p => p.X);
            minY = _sinir.Min(p => p.Y); xY = _sinir.Max(p => p.Y);
        }
        // Every placed borehole, including the stored position of the active one, widens the box
        // so that all of them stay in view.
        foreach (var s in _sondajlar.Where(s => s.Yerlesik))
        {
            minX = Math.Min(minX, s.X); xX = Math.Max(xX, s.X);
            minY = Math.Min(minY, s.Y); xY = Math.Max(xY, s.Y);
        }
        // The current selection is included too, so clicking outside the plan enlarges the view on
        // the next repaint.
        if (_secildi)
        {
            minX = Math.Min(minX, _x); xX = Math.Max(xX, _x);
            minY = Math.Min(minY, _y); xY = Math.Max(xY, _y);
        }
        // A 0.5 m floor keeps a degenerate box, such as a single point, from producing a division
        // by zero.
        double genX = (double)Math.Max(0.5m, xX - minX);
        double genY = (double)Math.Max(0.5m, xY - minY);
        // A 52 px margin is kept on each side. Example: on an 844 × 549 canvas with a 10 × 6 m
        // box, k = min(740/10, 445/6) = 74 px/m.
        double k = Math.Min((_tuval.ClientSize.Width - 104) / genX, (_tuval.ClientSize.Height - 104) / genY);
        // k drops to 0 or below when the canvas is smaller than the 104 px margin; it then falls
        // back to 1 px/m.
        if (k <= 0 || double.IsInfinity(k)) k = 1;
        // Centres the box on the canvas. Continuing the example, ox = (844 − 740)/2 = 52 and oy =
        // (549 + 444)/2 = 496.5, which is the screen row of minY because Y grows upward.
        double ox = (_tuval.ClientSize.Width - genX * k) / 2.0;
        double oy = (_tuval.ClientSize.Height + genY * k) / 2.0;
        return (k, ox, oy, minX, minY);
    }

    private PointF Ekran(decimal x, decimal y)
    {
        var (k, ox, oy, dx, dy) = Olcek();
        return new PointF((float)(ox + (double)(x - dx) * k), (float)(oy - (double)(y - dy) * k));
    }

    private (decimal X, decimal Y) Oku(Point p)
    {
        var (k, ox, oy, dx, dy) = Olcek();
        // Inverse of Ekran using the same scale. The click is read with the scale in effect before
        // the new point is stored.
        decimal x = dx + (decimal)((p.X - ox) / k);
        decimal y = dy + (decimal)((oy - p.Y) / k);
        // Rounds to two decimals, which is centimetres.
        return (Math.Round(x, 2), Math.Round(y, 2));
    }

    private void Tikla(object? sender, MouseEventArgs e)
    {
        // Only the left button sets a point; other buttons are ignored.
        if (e.Button != MouseButtons.Left) return;
        var (x, y) = Oku(e.Location);
        _x = x; _y = y; _secildi = true;
        _tuval.Invalidate();
        Durumu();
    }

    private void Durumu((decimal X, decimal Y)? imlec = null)
    {
        // Invariant culture keeps a dot as the decimal separator, independent of the system
        // locale.
        string secim = _secildi
            ? string.Create(System.Globalization.CultureInfo.InvariantCulture,
                $"Seçilen: X = {_x:0.00} m · Y = {_y:0.00} m")
            : "Seçim yok — plana tıklayın.";
        string imle = imlec.HasValue
            ? string.Create(System.Globalization.CultureInfo.InvariantCulture,
                $"      İmleç: {imlec.Value.X:0.00} ; {imlec.Value.Y:0.00}")
            : string.Empty;
        _durum.Text = secim + imle;
    }

    private void Ciz(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        if (_sinir.Count >= 3)
        {
            var ekranNoktalari = _sinir.Select(p => Ekran(p.X, p.Y)).ToArray();
            using var dolgu = new SolidBrush(Color.FromArgb(232, 238, 245));
            using var cizgi = new Pen(Color.FromArgb(40, 80, 130), 2.2f);
            g.FillPolygon(dolgu, ekranNoktalari);
            g.DrawPolygon(cizgi, ekranNoktalari);
        }
        else
        {
            TextRenderer.DrawText(g, OrtakDil.Metin("Temel planı tanımlı değil (B × L girin ya da DXF yükleyin)."),
                this.Font, _tuval.ClientRectangle, Color.Firebrick,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        // başlangıç noktası işareti
        var merkez = Ekran(0, 0);
        using (var eksen = new Pen(Color.FromArgb(150, 160, 170), 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
        {
            g.DrawLine(eksen, 0, merkez.Y, _tuval.ClientSize.Width, merkez.Y);
            g.DrawLine(eksen, merkez.X, 0, merkez.X, _tuval.ClientSize.Height);
        }
        using (var milimetre = new Font("Segoe UI", 8f))
            g.DrawString(OrtakDil.Metin("(0, 0) — temel merkezi"), milimetre, Brushes.DimGray,
                merkez.X + 5, merkez.Y + 4);

        using var etiketFontu = new Font("Segoe UI", 8.5f, FontStyle.Bold);

        // diğer okunmuş sondajlar (gri)
        for (int i = 0; i < _sondajlar.Count; i++)
        {
            var s = _sondajlar[i];
            // Unplaced boreholes are skipped. The active index is also skipped because it is drawn
            // in red from _x and _y instead of its stored position.
            if (!s.Yerlesik || i == _aktif) continue;
            var noktaP = Ekran(s.X, s.Y);
            using var dolgu = new SolidBrush(Color.FromArgb(120, 130, 140));
            g.FillEllipse(dolgu, noktaP.X - 5, noktaP.Y - 5, 10, 10);
            g.DrawString(OrtakDil.Metin(s.Ad), etiketFontu, Brushes.DimGray,
                noktaP.X + 8, noktaP.Y - 8);
        }

        // aktif sondaj (kırmızı)
        if (_secildi)
        {
            var noktaP = Ekran(_x, _y);
            using var dolgu = new SolidBrush(Color.FromArgb(200, 40, 40));
            using var cizgi = new Pen(Color.FromArgb(200, 40, 40), 2f);
            g.FillEllipse(dolgu, noktaP.X - 7, noktaP.Y - 7, 14, 14);
            g.DrawLine(cizgi, noktaP.X - 14, noktaP.Y, noktaP.X + 14, noktaP.Y);
            g.DrawLine(cizgi, noktaP.X, noktaP.Y - 14, noktaP.X, noktaP.Y + 14);
            // When _aktif is outside the list, for example −1, the label falls back to "Sondaj".
            string aktifAd = _aktif >= 0 && _aktif < _sondajlar.Count ? _sondajlar[_aktif].Ad : "Sondaj";
            g.DrawString(OrtakDil.Metin(FormattableString.Invariant($"{aktifAd}  ({_x:0.00} ; {_y:0.00})")),
                etiketFontu, Brushes.Firebrick, noktaP.X + 10, noktaP.Y - 20);
        }

        // metre çubuğu
        var (k, _, _, _, _) = Olcek();
        // Continuing the example: width 844 and k = 74 give a 5 m bar that is 370 px long.
        double metreX = OlcuBirimi(k, _tuval.ClientSize.Width);
        float cubukUzunluk = (float)(metreX * k);
        float x0 = 14f, y0 = _tuval.ClientSize.Height - 16f;
        using (var pen = new Pen(Color.Black, 2f))
        {
            g.DrawLine(pen, x0, y0, x0 + cubukUzunluk, y0);
            g.DrawLine(pen, x0, y0 - 4, x0, y0 + 4);
            g.DrawLine(pen, x0 + cubukUzunluk, y0 - 4, x0 + cubukUzunluk, y0 + 4);
        }
        using var font = new Font("Segoe UI", 8f);
        g.DrawString(OrtakDil.Metin(FormattableString.Invariant($"{metreX:0.##} m")), font, Brushes.Black, x0 + cubukUzunluk + 4, y0 - 9);
    }

    /// <summary>Tuval genişliğinin ~%18'ine (en az 60 px) denk gelen, 1-2-5×10ⁿ basamağından
    /// en yakın tam birim (m). `k ≤ 0` gibi uçlarda 0 ile bölünmemesi için zemin 1e-9 tutulur.</summary>
    private static double OlcuBirimi(double k, int genislik)
    {
        // The target bar length is 18% of the width, but never less than 60 px. Example: 844 ×
        // 0.18 = 151.92 px, which is about 2.05 m at 74 px/m.
        double hedefPx = Math.Max(60d, genislik * 0.18);
        double hedefM = hedefPx / Math.Max(1e-9, k);
        // taban is the power of ten at or below the target; for 2.05 m it is 1.
        double taban = Math.Pow(10d, Math.Floor(Math.Log10(Math.Max(1e-9, hedefM))));
        // Returns the first step of 1, 2, 5 or 10 times taban that reaches the target; for 2.05 m
        // that is 5 m.
        foreach (var katsayi in new[] { 1d, 2d, 5d, 10d })
            if (hedefM <= katsayi * taban) return katsayi * taban;
        return 10 * taban;
    }

    /// <summary>Plan üzerinde gösterilen bir sondajın adı, konumu ve yerleşik olup olmadığı.</summary>
    public sealed record SondajNokta(string Ad, decimal X, decimal Y, bool Yerlesik);
}
