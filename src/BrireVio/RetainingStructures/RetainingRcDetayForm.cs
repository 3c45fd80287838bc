/*
 * Shows a read-only detailed reinforced-concrete view of a retaining wall: a list of
 * element/direction pairs, a shear and moment chart, and a grid of per-face design results with an
 * explanation text. The constructor computes the bar layouts (`_pozlar`) once and fills the list.
 * Selecting an entry runs `Sec`, which redraws the chart and rebuilds the grid, matching each face
 * to its bar layout by key. Splitter sizes are applied in `Shown`, once the real control sizes
 * exist. `RetainingKesitTesirCizim` draws the V and M diagrams of one element side by side on a
 * shared s axis.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Ayrıntılı betonarme: istinat duvarının kesit tesirleri ve her yüzün iki doğrultulu donatı
/// tasarımı. Solda eleman/doğrultu listesi, sağda V ve M grafiği yan yana, altında seçilen
/// kesitin tüm sonuçları tek bir tabloda ve açıklaması görünür.
///
/// Bu ekran yalnız SONUCU gösterir. Φ ve aralık Betonarme Tasarım penceresindeki donatı
/// tablosunda düzenlenir; oradaki seçim burada gösterilir.
/// </summary>
internal sealed class RetainingRcDetayForm : Form
{
    private readonly RcDetaySonucu _r;
    private readonly RetainingWallAlternative _wall;
    private readonly RetainingModuleSettings _settings;

    /// <summary>
    /// Cell indexes into the 17 header names added in the constructor (12 = "Φ (mm)", 15 =
    /// "Denetim"); they must stay in step with that order.
    /// </summary>
    private const int SutunCap = 12, SutunAralik = 13, SutunAsSag = 14, SutunDenetim = 15;

    private SplitContainer ana = null!;
    private ListBox _liste = null!;
    private SplitContainer sagBolme = null!;
    private RetainingKesitTesirCizim _cizim = null!;
    private SplitContainer altBolme = null!;
    private DataGridView _yuzler = null!;
    private TextBox _aciklama = null!;
    private TextBox notlar = null!;
    private Label ipucu = null!;
    private Label ust = null!;

    /// <summary>Donatı tablosunda bir değişiklik olmuşsa true.</summary>
    public bool DonatiDegisti { get; private set; }

    /// <summary>Hesaplanmış tüm yüzlerin donatı pozları.</summary>
    private IReadOnlyList<RetainingDonatiPoz> _pozlar = Array.Empty<RetainingDonatiPoz>();

    public RetainingRcDetayForm(RetainingWallAlternative wall, RcDetaySonucu r, RetainingModuleSettings? settings = null)
    {
        _r = r;
        _wall = wall;
        _settings = settings ?? new RetainingModuleSettings();
        _pozlar = RetainingDonati.Pozlar(wall, r, _settings);
        InitializeComponent();
        Text = wall.Name + " — Ayrıntılı betonarme: kesit tesirleri ve iki yüzlü tasarım";

        // Columns are added after `InitializeComponent` because the grid exists only then; this
        // order fixes the cell positions used by `Rows.Add` in `Sec`.
        foreach (var c in new[] { "Yüz", "Rol", "Md [t·m/m]", "Vd [t/m]", "h [m]", "d [m]", "As ger. [cm²/m]", "As,min [cm²/m]", "ρ",
                                   "Vcr [t/m]", "Kesme", "Öneri", "Φ (mm)", "s (cm)", "As,sağ [cm²/m]", "Denetim", "Not" })
            _yuzler.Columns.Add(c, c);
        foreach (var e in r.Elemanlar)
            _liste.Items.Add(e.Eleman + "   ·   " + e.Dogrultu);
        ust.Text = r.Mesaj;
        notlar.Text = string.Join(Environment.NewLine, r.Notlar.Select(n => "• " + n));
        // Setting the index raises `SelectedIndexChanged`, which calls `Sec`, so the first element
        // is shown on open; with no elements the chart and grid stay empty.
        if (_liste.Items.Count > 0) _liste.SelectedIndex = 0;
    }

    private void _liste_SelectedIndexChanged(object? sender, EventArgs e) => Sec();

    private void RetainingRcDetayForm_Shown(object? sender, EventArgs e)
    {
        // Arguments are the panel 1 minimum, the panel 2 minimum and the wanted splitter distance.
        BolmeyiKur(ana, 200, 420, 300);
        BolmeyiKur(sagBolme, 200, 160, 380);
        BolmeyiKur(altBolme, 120, 70, 210);
    }

    private void Sec()
    {
        var i = _liste.SelectedIndex;
        // `SelectedIndex` is -1 when nothing is selected.
        if (i < 0 || i >= _r.Elemanlar.Count) return;
        var e = _r.Elemanlar[i];
        _cizim.Goster(e);
        _yuzler.Rows.Clear();
        foreach (var y in e.Yuzler)
        {
            var t = y.Tasarim;
            // With no matching layout, the Φ, s, As,sağ and Denetim cells stay empty.
            var poz = _pozlar.FirstOrDefault(p => p.Anahtar == RetainingDonati.Anahtar(e, y));
            var n = _yuzler.Rows.Add(y.Yuz, y.Rol, t.Md.ToString("0.000"), t.Vd.ToString("0.000"),
                e.Kalinlik.ToString("0.000"), e.D.ToString("0.000"),
                Math.Max(t.AsGerekli, 0).ToString("0.00"), t.AsMin.ToString("0.00"), t.Ro.ToString("0.0000"),
                t.VcrTon.ToString("0.00"), t.KesmeOk ? "TAMAM" : "YETERSİZ", t.Donati,
                poz != null ? poz.CapMm.ToString() : "",
                poz != null ? poz.AralikCm.ToString("0.#") : "",
                poz != null ? poz.AsSaglanan.ToString("0.00") : "",
                poz == null ? "" : poz.Denetim + (poz.Kullanici ? "  (kullanıcı)" : "") + (poz.Bilgi.Length > 0 ? " · " + poz.Bilgi : ""),
                (y.Gerekce + " " + t.Not).Trim());
            // The key in `Tag` ties the row back to its bar layout.
            _yuzler.Rows[n].Tag = RetainingDonati.Anahtar(e, y);
            // Rows are tinted red on a shear failure, a note containing "YETERSİZ" or insufficient
            // provided steel; otherwise rows whose role starts with "ANA" are tinted green.
            if (!t.KesmeOk || t.Not.Contains("YETERSİZ") || (poz != null && !poz.Yeterli))
                _yuzler.Rows[n].DefaultCellStyle.BackColor = Color.FromArgb(255, 226, 222);
            else if (y.Rol.StartsWith("ANA"))
                _yuzler.Rows[n].DefaultCellStyle.BackColor = Color.FromArgb(232, 242, 232);
            // User-chosen layouts are marked in bold in the check column.
            if (poz != null && poz.Kullanici)
                _yuzler.Rows[n].Cells[SutunDenetim].Style.Font = new Font(Font, FontStyle.Bold);
        }
        _aciklama.Text = $"YÖNETEN DURUM: {e.YonetenDurum}    ·    Eleman boyu {e.Uzunluk:0.00} m" +
            $"    ·    h = {e.Kalinlik:0.00} m    ·    d = {e.D:0.000} m" +
            Environment.NewLine + Environment.NewLine + e.Aciklama;
    }

    /// <summary>Bir SplitContainer'ın bölücüsünü ve en küçük panel boyutlarını, panellerin ancak
    /// sığdığı ölçüde kurar. Kapsayıcı boyutsuzken hiçbir şey yapmaz.</summary>
    private static void BolmeyiKur(SplitContainer sc, int p1Min, int p2Min, int mesafe)
    {
        try
        {
            // For horizontal orientation the panels are stacked, so height is the length to share;
            // otherwise width.
            var toplam = (sc.Orientation == Orientation.Horizontal ? sc.Height : sc.Width) - sc.SplitterWidth;
            if (toplam <= 2) return;
            // Minimums are zeroed first so the new `SplitterDistance` is not rejected by old
            // minimums.
            sc.Panel1MinSize = 0;
            sc.Panel2MinSize = 0;
            // When the minimums do not fit they are scaled down proportionally, e.g. toplam 500
            // with 200 + 420: k ≈ 0.806, giving 161 and 338.
            if (p1Min + p2Min > toplam)
            {
                double k = toplam / (double)(p1Min + p2Min);
                p1Min = (int)(p1Min * k);
                p2Min = (int)(p2Min * k);
            }
            // Continuing the example, mesafe 300 is clamped to [161, 500 − 338 = 162], giving 162;
            // `Math.Max` keeps the upper bound from falling below the lower.
            sc.SplitterDistance = Math.Clamp(mesafe, p1Min, Math.Max(p1Min, toplam - p2Min));
            // Minimums are reapplied but never larger than the panels actually are.
            sc.Panel1MinSize = Math.Min(p1Min, sc.SplitterDistance);
            sc.Panel2MinSize = Math.Min(p2Min, Math.Max(0, toplam - sc.SplitterDistance));
        }
        catch { }
    }

    /// <summary>
    /// `ana` is added before the top and bottom docked controls, so it is laid out last and fills
    /// whatever space remains.
    /// </summary>
    private void InitializeComponent()
    {
        ana = new SplitContainer();
        _liste = new ListBox();
        sagBolme = new SplitContainer();
        _cizim = new RetainingKesitTesirCizim();
        altBolme = new SplitContainer();
        _yuzler = new DataGridView();
        _aciklama = new TextBox();
        notlar = new TextBox();
        ipucu = new Label();
        ust = new Label();
        ((System.ComponentModel.ISupportInitialize)ana).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sagBolme).BeginInit();
        ((System.ComponentModel.ISupportInitialize)altBolme).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_yuzler).BeginInit();
        ana.Panel1.SuspendLayout();
        ana.Panel2.SuspendLayout();
        ana.SuspendLayout();
        sagBolme.Panel1.SuspendLayout();
        sagBolme.Panel2.SuspendLayout();
        sagBolme.SuspendLayout();
        altBolme.Panel1.SuspendLayout();
        altBolme.Panel2.SuspendLayout();
        altBolme.SuspendLayout();
        SuspendLayout();
        // ana
        ana.Panel1.Controls.Add(_liste);
        ana.Panel2.Controls.Add(sagBolme);
        ana.Dock = DockStyle.Fill;
        ana.Location = new Point(0, 66);
        ana.Size = new Size(1264, 681);
        ana.SplitterDistance = 200;
        ana.TabIndex = 0;
        ana.Name = "ana";
        // _liste
        _liste.Dock = DockStyle.Fill;
        _liste.IntegralHeight = false;
        _liste.Location = new Point(0, 0);
        _liste.Size = new Size(200, 681);
        _liste.TabIndex = 0;
        _liste.SelectedIndexChanged += _liste_SelectedIndexChanged;
        _liste.Name = "_liste";
        // sagBolme
        sagBolme.Panel1.Controls.Add(_cizim);
        sagBolme.Panel2.Controls.Add(altBolme);
        sagBolme.Dock = DockStyle.Fill;
        sagBolme.Location = new Point(0, 0);
        sagBolme.Orientation = Orientation.Horizontal;
        sagBolme.Size = new Size(1060, 681);
        sagBolme.SplitterDistance = 300;
        sagBolme.TabIndex = 0;
        sagBolme.Name = "sagBolme";
        // _cizim
        _cizim.Dock = DockStyle.Fill;
        _cizim.Location = new Point(0, 0);
        _cizim.Size = new Size(1060, 300);
        _cizim.TabIndex = 0;
        _cizim.Name = "_cizim";
        // altBolme
        altBolme.Panel1.Controls.Add(_yuzler);
        altBolme.Panel2.Controls.Add(_aciklama);
        altBolme.Dock = DockStyle.Fill;
        altBolme.Location = new Point(0, 0);
        altBolme.Orientation = Orientation.Horizontal;
        altBolme.Size = new Size(1060, 377);
        altBolme.SplitterDistance = 210;
        altBolme.TabIndex = 0;
        altBolme.Name = "altBolme";
        // _yuzler
        _yuzler.AllowUserToAddRows = false;
        _yuzler.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _yuzler.Dock = DockStyle.Fill;
        _yuzler.Location = new Point(0, 0);
        _yuzler.ReadOnly = true;
        _yuzler.RowHeadersVisible = false;
        _yuzler.Size = new Size(1060, 210);
        _yuzler.TabIndex = 0;
        _yuzler.Name = "_yuzler";
        // _aciklama
        _aciklama.BorderStyle = BorderStyle.None;
        _aciklama.Dock = DockStyle.Fill;
        _aciklama.Font = new Font("Segoe UI", 8.5f);
        _aciklama.Location = new Point(0, 0);
        _aciklama.Multiline = true;
        _aciklama.ReadOnly = true;
        _aciklama.ScrollBars = ScrollBars.Vertical;
        _aciklama.Size = new Size(1060, 163);
        _aciklama.TabIndex = 0;
        _aciklama.Name = "_aciklama";
        // notlar
        notlar.Dock = DockStyle.Bottom;
        notlar.Font = new Font("Segoe UI", 8.5f);
        notlar.Location = new Point(0, 747);
        notlar.Multiline = true;
        notlar.ReadOnly = true;
        notlar.ScrollBars = ScrollBars.Vertical;
        notlar.Size = new Size(1264, 74);
        notlar.TabIndex = 1;
        notlar.Name = "notlar";
        // ipucu
        ipucu.Dock = DockStyle.Top;
        ipucu.ForeColor = Color.FromArgb(90, 96, 104);
        ipucu.Location = new Point(0, 44);
        ipucu.Padding = new Padding(10, 0, 10, 0);
        ipucu.Size = new Size(1264, 22);
        ipucu.TabIndex = 2;
        ipucu.Text = "Bu ekran kesit tesirlerini gösterir. Φ ve aralık Betonarme Tasarım penceresindeki donatı tablosunda düzenlenir; oradaki seçim burada gösterilir.";
        ipucu.Name = "ipucu";
        // ust
        ust.Dock = DockStyle.Top;
        ust.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
        ust.Location = new Point(0, 0);
        ust.Padding = new Padding(10, 8, 10, 4);
        ust.Size = new Size(1264, 44);
        ust.TabIndex = 3;
        ust.Name = "ust";
        // RetainingRcDetayForm
        ClientSize = new Size(1264, 821);
        Controls.Add(ana);
        Controls.Add(notlar);
        Controls.Add(ipucu);
        Controls.Add(ust);
        Name = "RetainingRcDetayForm";
        Font = new Font("Segoe UI", 9f);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Ayrıntılı betonarme: kesit tesirleri ve iki yüzlü tasarım";
        Shown += RetainingRcDetayForm_Shown;
        ((System.ComponentModel.ISupportInitialize)ana).EndInit();
        ((System.ComponentModel.ISupportInitialize)sagBolme).EndInit();
        ((System.ComponentModel.ISupportInitialize)altBolme).EndInit();
        ((System.ComponentModel.ISupportInitialize)_yuzler).EndInit();
        altBolme.Panel1.ResumeLayout(false);
        altBolme.Panel2.ResumeLayout(false);
        altBolme.ResumeLayout(false);
        sagBolme.Panel1.ResumeLayout(false);
        sagBolme.Panel2.ResumeLayout(false);
        sagBolme.ResumeLayout(false);
        ana.Panel1.ResumeLayout(false);
        ana.Panel2.ResumeLayout(false);
        ana.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}

/// <summary>Kesit tesirleri: tek doğrultu için moment ve kesme diyagramı yan yana, ölçekli.</summary>
internal sealed class RetainingKesitTesirCizim : GrafikKontrol
{
    /// <summary>
    /// Null until `Goster` is called, which makes `VeriVar` false.
    /// </summary>
    private RcElemanDetay? _e;

    public RetainingKesitTesirCizim()
    {
        Baslik = "Kesit tesirleri";
        BosMesaj = "Bu doğrultuda taşıyıcı kesit tesiri yok (dağıtma donatısı).";
    }

    public void Goster(RcElemanDetay e)
    {
        _e = e;
        Baslik = e.Eleman + " — " + e.Dogrultu;
        Invalidate();
    }

    /// <summary>
    /// `DrawLines` needs at least two points.
    /// </summary>
    protected override bool VeriVar => _e?.Diyagram is { Count: > 1 };

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var e = _e!;
        double sMax = e.Diyagram.Max(p => p.S);
        // The 1e-6 floor keeps the value axis from having zero width when all values are zero;
        // ×1.15 adds headroom, e.g. a peak |V| of 10 gives an axis of 11.5.
        double vMax = Math.Max(1e-6, e.Diyagram.Max(p => Math.Abs(p.V))) * 1.15;
        double mMax = Math.Max(1e-6, e.Diyagram.Max(p => Math.Abs(p.M))) * 1.15;

        void Ciz1(RectangleF r, string baslik, double xMax, Func<RcDiyagramNokta, double> deger,
                  Color renk)
        {
            // Values run horizontally from −5% of xMax to xMax and s runs vertically from 0 to
            // sMax; the 0.01 floor keeps that range non-zero.
            var ex = GrafikEksen.Kur(r, baslik, "s [m]  (0 = serbest uç)", -xMax * 0.05, xMax,
                0, Math.Max(0.01, sMax), dikeyTers: true);
            ex.Cerceve(g);

            var nokta = e.Diyagram.Select(p => ex.P(deger(p), p.S)).ToArray();
            using (var dolgu = new SolidBrush(Color.FromArgb(48, renk)))
            {
                // Two points on the zero line close the polygon, so the fill covers the area
                // between the curve and the axis.
                var kap = nokta.Concat(new[] { ex.P(0, sMax), ex.P(0, 0) }).ToArray();
                if (kap.Length >= 3) g.FillPolygon(dolgu, kap);
            }
            using var kalem = Ciz.Kalem(renk, 2.2f);
            g.DrawLines(kalem, nokta);
            using var e0 = Ciz.Kalem(Ciz.Eksen, 1.2f);
            g.DrawLine(e0, ex.SX(0), ex.Alan.Top, ex.SX(0), ex.Alan.Bottom);

            // The point of largest magnitude is marked and labelled with its absolute value.
            var m = e.Diyagram.OrderByDescending(p => Math.Abs(deger(p))).First();
            var pm = ex.P(deger(m), m.S);
            using (var b = new SolidBrush(renk))
            {
                g.FillEllipse(b, pm.X - 3, pm.Y - 3, 6, 6);
                using var vurgu = Ciz.Vurgu;
                g.DrawString(OrtakDil.Metin(Ciz.S(Math.Abs(deger(m)), 2)), vurgu, b, pm.X + 5, pm.Y - 8);
            }
        }

        // Each diagram gets half the width: V on the left, M on the right.
        float yari = alan.Width / 2;
        var solA = new RectangleF(alan.Left, alan.Top, yari, alan.Height);
        var sagA = new RectangleF(alan.Left + yari, alan.Top, yari, alan.Height);
        Ciz1(solA, "V [t/m]", vMax, p => p.V, Ciz.Direnc);
        Ciz1(sagA, "M [t·m/m]", mMax, p => p.M, Ciz.Etkiyen);
    }
}
