/*
 * Shared drawing helpers for the retaining-structure charts: a colour palette, shared brushes,
 * fonts and pens sized by a per-thread report scale, a tick-step picker and tr-TR number
 * formatting. GrafikEksen maps (value, depth) pairs into a plot rectangle built by Kur, then draws
 * the grid, labels, curves, threshold lines and point markers on it. Gosterge lays out legend
 * entries in one row. GrafikKontrol paints a title and then either an empty-data message or the
 * subclass content, and it may wrap the paint in a temporary RaporOlcegi scope. Every Font and Pen
 * returned here is a new object that the caller disposes with using.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Paylaşılan çizim yardımcıları: renk ve fırça paleti, grafik eksen tipi, gösterge kutusu.</summary>
internal static class Ciz
{
    /// <summary>
    /// Each thread keeps its own scale, so one thread changing it does not affect drawing on
    /// another; the default 0 means "unset" and O reads it as 1.
    /// </summary>
    [System.ThreadStatic]
    static float _olcek;

    /// <summary>
    /// The alpha is clamped so FromArgb never receives an out-of-range value; for example 300
    /// becomes 255 and -5 becomes 0.
    /// </summary>
    public static Color YaziZemini(int alfa = 225) =>
        Color.FromArgb(Math.Clamp(alfa, 0, 255), 255, 255, 255);
    public static string YukTipAdi(RetainingLoadType tip) => RetainingGirdiDenetim.YukTipAdi(tip);
    /// <summary>Rapor grafiklerinde yük değerinin yanına yazılan birim.</summary>
    public static string YukBirimi(RetainingLoadType tip) =>
        tip == RetainingLoadType.Point ? "t" : (tip == RetainingLoadType.Line ? "t/m" : "t/m²");

    public static readonly Color Koyu = Color.FromArgb(27, 43, 64);
    public static readonly Color Gri = Color.FromArgb(110, 120, 132);
    public static readonly Color Izgara = Color.FromArgb(228, 232, 237);
    public static readonly Color Eksen = Color.FromArgb(140, 148, 158);
    public static readonly Color Etkiyen = Color.FromArgb(186, 52, 42);
    public static readonly Color Direnc = Color.FromArgb(28, 110, 62);
    public static readonly Color Dusey = Color.FromArgb(38, 76, 148);
    public static readonly Color Su = Color.FromArgb(20, 132, 168);
    public static readonly Color Moment = Color.FromArgb(126, 60, 140);
    public static readonly Color Uyari = Color.FromArgb(196, 120, 20);
    public static readonly Color DuvarDolgu = Color.FromArgb(208, 212, 218);
    public static readonly Color DuvarKenar = Color.FromArgb(60, 66, 76);
    public static readonly Color ZeminCizgi = Color.FromArgb(92, 128, 80);
    public static readonly Color Olcu = Color.FromArgb(110, 118, 128);
    public static readonly Color Yuk = Color.FromArgb(177, 82, 44);
    public static readonly Color TasGovde = Color.FromArgb(166, 161, 151);
    public static readonly Color GabionGovde = Color.FromArgb(176, 174, 162);
    public static readonly Color MseGovde = Color.FromArgb(205, 193, 158);
    public static readonly Color ZeminVarsayilan = Color.FromArgb(210, 198, 150);
    public static readonly Color DolguVarsayilan = Color.FromArgb(226, 211, 164);
    public static readonly Color Doku = Color.FromArgb(105, 68, 65, 60);
    public static readonly Color DokuAcik = Color.FromArgb(28, 245, 242, 232);
    public static readonly Color UcBoyutZemin = Color.FromArgb(208, 222, 237);
    public static readonly Color PanelZemin = Color.FromArgb(244, 247, 249);

    /// <summary>
    /// Falls back to 1 when the scale is zero or negative; every font size, margin and offset in
    /// this file is multiplied by this value.
    /// </summary>
    public static float O => _olcek > 0 ? _olcek : 1f;
    /// <summary>
    /// Runs the stored action once, when disposed; RaporOlcegi uses it to restore the earlier
    /// scale.
    /// </summary>
    sealed class Geri : IDisposable { readonly Action geriAl; public Geri(Action a) => geriAl = a; public void Dispose() => geriAl(); }
    /// <summary>
    /// Saves the current scale, installs the new one and returns a handle that puts the saved value
    /// back on Dispose, so nested scopes unwind correctly when disposed in reverse order; a carpan
    /// of 0 or less leaves O reading 1 until the handle is disposed.
    /// </summary>
    public static IDisposable RaporOlcegi(float carpan)
    {
        float eski = _olcek;
        _olcek = carpan;
        return new Geri(() => _olcek = eski);
    }
    /// <summary>
    /// Each read of these properties builds a new Font at the current O, and the caller owns it;
    /// for example at O = 2 Baslik is 19 pt bold.
    /// </summary>
    public static Font Baslik => new Font("Segoe UI", 9.5f * O, FontStyle.Bold);
    public static Font Normal => new Font("Segoe UI", 8.25f * O);
    public static Font Kucuk => new Font("Segoe UI", 7.5f * O);
    public static Font Vurgu => new Font("Segoe UI", 8.25f * O, FontStyle.Bold);
    public static Font Sayi => new Font("Consolas", 8f * O);  // tablo hizalama (Segoe UI orantili -> kayma)
    /// <summary>
    /// Returns a new Pen that the caller must dispose.
    /// </summary>
    public static Pen Kalem(Color c, float w = 1, DashStyle d = DashStyle.Solid) { var p = new Pen(c, w) { DashStyle = d }; return p; }

    /// <summary>Tek/çok seri grafikleri için kalem (renk, stil) takimi; indekse göre sirayla.</summary>
    public static (Color, DashStyle) Seri(int i) => (i % 5) switch
    {
        0 => (Etkiyen, DashStyle.Solid),
        1 => (Dusey, DashStyle.Dash),
        2 => (Direnc, DashStyle.DashDot),
        3 => (Su, DashStyle.Dot),
        _ => (Moment, DashStyle.DashDotDot)
    };

    /// <summary>
    /// Splits the range into about hedefBolme parts, scales the part to a mantissa between 1 and 10
    /// and rounds it to 1, 2, 5 or 10. For example, 37 with 5 divisions gives 7.4, which rounds to
    /// 10; 12 gives 2.4, which rounds to 2. A range of zero or less, or NaN, returns 1, and a
    /// hedefBolme below 1 is treated as 1.
    /// </summary>
    public static double GuzelAdim(double aralik, int hedefBolme = 5)
    {
        if (aralik <= 0 || double.IsNaN(aralik)) return 1;
        double ham = aralik / Math.Max(1, hedefBolme);
        double buyuk = Math.Pow(10, Math.Floor(Math.Log10(ham)));
        double r = ham / buyuk;
        return (r <= 1.5 ? 1 : r <= 3 ? 2 : r <= 7 ? 5 : 10) * buyuk;
    }

    /// <summary>Eksen etiketi/değer yazımı: sabit ondalık basamaklı, tr-TR biçiminde.</summary>
    public static string S(double v, int basamak = 2) =>
        v.ToString("0." + new string('0', basamak), System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
}

/// <summary>X = değer, Y = derinlik grafik ekseni: tek kutu, tek ızgara, tek eksen.</summary>
internal sealed class GrafikEksen
{
    /// <summary>
    /// This is the inner plot box after margins; SX and SY map into it and Cerceve draws labels
    /// outside it.
    /// </summary>
    public RectangleF Alan;
    public double XMin, XMax, YMin, YMax;
    public bool DikeyTers = true;
    public string XBaslik = "", YBaslik = "";

    /// <summary>
    /// A linear map from XMin..XMax onto the box width; the 1e-12 floor keeps an equal min and max
    /// from dividing by zero. For example, with XMin 0, XMax 10, Left 52 and Width 200, x = 5 maps
    /// to 152.
    /// </summary>
    public float SX(double x) => Alan.Left + (float)((x - XMin) / Math.Max(1e-12, XMax - XMin)) * Alan.Width;
    /// <summary>
    /// When DikeyTers is true, YMin sits at the top and values grow downward, which suits depth;
    /// otherwise YMin sits at the bottom.
    /// </summary>
    public float SY(double y) => DikeyTers
        ? Alan.Top + (float)((y - YMin) / Math.Max(1e-12, YMax - YMin)) * Alan.Height
        : Alan.Bottom - (float)((y - YMin) / Math.Max(1e-12, YMax - YMin)) * Alan.Height;

    public PointF P(double x, double y) => new(SX(x), SY(y));

    public static GrafikEksen Kur(RectangleF dis, string xBaslik, string yBaslik, double xMin, double xMax, double yMin, double yMax, bool dikeyTers = true)
    {
        // The margins scale with O so the labels drawn outside the box still fit; width and height
        // are floored at 30. For example, a 300-wide area at O = 1 leaves a 232-wide box.
        float solMarj = 52 * Ciz.O, sagMarj = 16 * Ciz.O, ustMarj = 30 * Ciz.O, altMarj = 40 * Ciz.O;
        return new GrafikEksen
        {
            Alan = new RectangleF(dis.Left + solMarj, dis.Top + ustMarj, Math.Max(30, dis.Width - solMarj - sagMarj), Math.Max(30, dis.Height - ustMarj - altMarj)),
            XMin = xMin, XMax = xMax, YMin = yMin, YMax = yMax, DikeyTers = dikeyTers,
            XBaslik = xBaslik, YBaslik = yBaslik
        };
    }

    public void Cerceve(Graphics g)
    {
        using var izgara = Ciz.Kalem(Ciz.Izgara, 1, DashStyle.Solid);
        using var eksen = Ciz.Kalem(Ciz.Eksen, 1.2f, DashStyle.Solid);
        using var kucuk = Ciz.Kucuk;
        using var normal = Ciz.Normal;
        using var gri = new SolidBrush(Ciz.Gri);

        double xAdim = Ciz.GuzelAdim(XMax - XMin);
        // Ticks start at the first multiple of the step at or above the minimum, and the 1e-9
        // tolerance keeps the maximum tick despite floating-point drift in repeated additions.
        for (double x = Math.Ceiling(XMin / xAdim) * xAdim; x <= XMax + 1e-9; x += xAdim)
        {
            float ex = SX(x);
            g.DrawLine(izgara, ex, Alan.Top, ex, Alan.Bottom);
            // The number of decimals follows the step: a step below 1 shows 2 digits, below 10
            // shows 1, otherwise 0. For example, a step of 0.5 labels a tick as "2,50".
            string etiket = Ciz.S(x, xAdim < 1 ? 2 : xAdim < 10 ? 1 : 0);
            float w = g.MeasureString(OrtakDil.Metin(etiket), kucuk).Width;
            g.DrawString(OrtakDil.Metin(etiket), kucuk, gri, ex - w / 2, Alan.Bottom + 3 * Ciz.O);
        }
        double yAdim = Ciz.GuzelAdim(YMax - YMin);
        for (double y = Math.Ceiling(YMin / yAdim) * yAdim; y <= YMax + 1e-9; y += yAdim)
        {
            float ey = SY(y);
            g.DrawLine(izgara, Alan.Left, ey, Alan.Right, ey);
            string etiket = Ciz.S(y, yAdim < 1 ? 2 : yAdim < 10 ? 1 : 0);
            var sz = g.MeasureString(OrtakDil.Metin(etiket), kucuk);
            // Y labels are right-aligned against the left edge of the box and vertically centred
            // on their grid line.
            g.DrawString(OrtakDil.Metin(etiket), kucuk, gri, Alan.Left - sz.Width - 4 * Ciz.O, ey - sz.Height / 2);
        }
        g.DrawRectangle(eksen, Alan.Left, Alan.Top, Alan.Width, Alan.Height);
        if (XBaslik.Length > 0)
        {
            float w = g.MeasureString(OrtakDil.Metin(XBaslik), normal).Width;
            g.DrawString(OrtakDil.Metin(XBaslik), normal, gri, Alan.Left + (Alan.Width - w) / 2, Alan.Bottom + 18 * Ciz.O);
        }
        if (YBaslik.Length > 0)
            g.DrawString(OrtakDil.Metin(YBaslik), normal, gri, Alan.Left - 46 * Ciz.O, Alan.Top - 18 * Ciz.O);
    }

    public void Egri(Graphics g, IEnumerable<(double X, double Y)> nokta, Color renk, DashStyle tip = DashStyle.Solid, bool dolgu = false, float kalinlik = 2, double taban = 0)
    {
        var dizi = nokta.Select(n => P(n.X, n.Y)).ToArray();
        // A single point or none draws nothing, since DrawLines needs at least two points.
        if (dizi.Length < 2) return;
        if (dolgu)
        {
            // The fill polygon is closed along the vertical line at x = taban, from the first
            // point's y to the last point's y, which shades the area between the curve and the
            // base value at alpha 42.
            var alan = new List<PointF> { new(SX(taban), dizi[0].Y) };
            alan.AddRange(dizi);
            alan.Add(new PointF(SX(taban), dizi[^1].Y));
            using var firca = new SolidBrush(Color.FromArgb(42, renk));
            g.FillPolygon(firca, alan.ToArray());
        }
        using var kalem = Ciz.Kalem(renk, kalinlik, tip);
        g.DrawLines(kalem, dizi);
    }

    public void EsikX(Graphics g, double x, Color renk, string etiket)
    {
        // A value outside XMin..XMax is skipped instead of being drawn outside the box.
        if (x < XMin || x > XMax) return;
        using var kalem = Ciz.Kalem(renk, 1.4f, DashStyle.Dash);
        g.DrawLine(kalem, SX(x), Alan.Top, SX(x), Alan.Bottom);
        using var firca = new SolidBrush(renk);
        using var kucuk = Ciz.Kucuk;
        g.DrawString(OrtakDil.Metin(etiket), kucuk, firca, SX(x) + 3 * Ciz.O, Alan.Top + 2 * Ciz.O);
    }

    /// <summary>Nokta işareti: küçük dolu daire + etiket.</summary>
    public void Nokta(Graphics g, double x, double y, Color renk, string etiket = null)
    {
        using var firca = new SolidBrush(renk);
        var p = P(x, y);
        float r = 3.5f * Ciz.O;
        g.FillEllipse(firca, p.X - r, p.Y - r, 2 * r, 2 * r);
        // The marker is drawn even when there is no label; only the text is skipped.
        if (etiket == null) return;
        using var vurgu = Ciz.Vurgu;
        g.DrawString(OrtakDil.Metin(etiket), vurgu, firca, p.X + 6 * Ciz.O, p.Y - 7 * Ciz.O);
    }
}

/// <summary>Sık kullanılan paylaşılan fırçalar.</summary>
internal static class CizFirca
{
    /// <summary>
    /// These brushes are shared for the life of the program, so callers must not dispose them.
    /// </summary>
    public static readonly Brush Koyu = new SolidBrush(Ciz.Koyu);
    public static readonly Brush Gri = new SolidBrush(Ciz.Gri);
    public static readonly Brush Etkiyen = new SolidBrush(Ciz.Etkiyen);
    public static readonly Brush Direnc = new SolidBrush(Ciz.Direnc);
    public static readonly Brush Dusey = new SolidBrush(Ciz.Dusey);
    public static readonly Brush Su = new SolidBrush(Ciz.Su);
    public static readonly Brush Yuk = new SolidBrush(Ciz.Yuk);
    public static readonly Brush Olcu = new SolidBrush(Ciz.Olcu);
}

/// <summary>Grafik göstergesi: renkli çizgi parçası + etiket.</summary>
internal static class Gosterge
{
    /// <summary>
    /// Each entry draws a 20-unit line sample with its label after it, then moves x past the
    /// measured label plus a 14-unit gap; all entries go on one row and never wrap.
    /// </summary>
    public static void Yaz(Graphics g, float x, float y, params (string Etiket, Color Renk, DashStyle Stil)[] seriler)
    {
        using var kucuk = Ciz.Kucuk;
        float o = Ciz.O;
        foreach (var (etiket, renk, stil) in seriler)
        {
            using var kalem = Ciz.Kalem(renk, 2 * o, stil);
            g.DrawLine(kalem, x, y + 5 * o, x + 20 * o, y + 5 * o);
            using var firca = new SolidBrush(Ciz.Koyu);
            g.DrawString(OrtakDil.Metin(etiket), kucuk, firca, x + 24 * o, y);
            x += 24 * o + g.MeasureString(OrtakDil.Metin(etiket), kucuk).Width + 14 * o;
        }
    }
}

internal abstract class GrafikKontrol : Control
{
    /// <summary>
    /// true: yazılar kontrol boyutuna göre ölçeklenerek çizilir (önizleme);
    /// false: ölçek değiştirilmeden çizilir (rapor bitmap'i).
    /// </summary>
    public bool OtomatikYazi { get; set; }

    protected string Baslik = "";
    protected string BosMesaj = "Veri yok.";
    /// <summary>
    /// Double buffering avoids flicker, and ResizeRedraw repaints the whole control on every
    /// resize.
    /// </summary>
    protected GrafikKontrol() { DoubleBuffered = true; BackColor = Color.White; SetStyle(ControlStyles.ResizeRedraw, true); }
    protected abstract bool VeriVar { get; }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // With OtomatikYazi off, painting uses the current O unchanged; with it on, O is
        // multiplied by a factor taken from the control size for this paint only and restored
        // afterwards.
        if (!OtomatikYazi) { RaporaCiz(e.Graphics, Width, Height); return; }
        using (Ciz.RaporOlcegi(Ciz.O * RetainingMseSekil.EkranYaziCarpani(Width, Height)))
            RaporaCiz(e.Graphics, Width, Height);
    }

    /// <summary>Başlığı ve içeriği verilen boyutta çizer.</summary>
    internal void RaporaCiz(Graphics g, float en, float boy)
    {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using (var firca = new SolidBrush(Ciz.Koyu))
        using (var baslik = Ciz.Baslik) g.DrawString(OrtakDil.Metin(Baslik), baslik, firca, 10, 6);
        // The top gap scales only in the auto-text mode, while the title position stays fixed at
        // (10, 6); the content area is at least 40 high.
        float ustBosluk = OtomatikYazi ? 20 * Ciz.O : 20;
        var alan = new RectangleF(0, ustBosluk, en, Math.Max(40, boy - ustBosluk));
        // With no data, only the message is drawn and Icerik is never called.
        if (!VeriVar)
        {
            using var normal = Ciz.Normal;
            using var gri = new SolidBrush(Ciz.Gri);
            g.DrawString(OrtakDil.Metin(BosMesaj), normal, gri, 14, 34);
            return;
        }
        Icerik(g, alan);
    }
    protected abstract void Icerik(Graphics g, RectangleF alan);
}
/// <summary>Donatı kolu: boy (m) ve açı (derece).</summary>
public sealed record DemirKol(double BoyM, double AciDeg);
