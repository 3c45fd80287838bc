/*
 * A WinForms dialog collects wall type, net height, seismic values, geometric limits and soil
 * options. It packs them into a RetainingSihirbazGirdi and passes that, with the module settings
 * and soil profile, to RetainingSihirbaz.Coz. The constructor clamps the caller's starting values
 * into each control's range and maps type and r onto combo indices, while TipGorunurluk keeps the
 * stone and gabion inputs in step with the chosen type. After each solve, the result fills the
 * status label, step grid, notes tab and section preview, and the apply button closes with OK only
 * once a successful solve has enabled it.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Kesit Sihirbazı — duvar tipi, yükseklik, deprem, sınırlar ve zemin sorularını yanıtlatıp
/// bütün tahkikleri sağlayan kesiti arar; bulunan kesit uygulanabilir.
/// </summary>
internal sealed class RetainingSihirbazForm : Form
{
    private readonly RetainingModuleSettings _ayar;
    private readonly IReadOnlyList<RetainingSoil> _zemin;
    /// <summary>
    /// Never null after construction; an empty list is later passed to the solver as null.
    /// </summary>
    private readonly IReadOnlyList<RetainingDonatiSecimi> _donatiSecimleri;
    /// <summary>
    /// TipGorunurluk checks this for null, so a call before the constructor assigns it leaves the
    /// top-width row untouched.
    /// </summary>
    private Control _tepeSatir;

    private Panel pnlSag;
    private TabControl tabSag;
    private TabPage tabKesit;
    private RetainingSectionCanvas _onizleme;
    private TabPage tabAdim;
    private DataGridView _adim;
    private TabPage tabKabul;
    private Panel pnlNot;
    private TextBox _not;
    private Label _sonuc;
    private FlowLayoutPanel flpSol;
    private GroupBox grpDuvar;
    private FlowLayoutPanel flpDuvar;
    private FlowLayoutPanel flpSatirTip;
    private Label lblSatirTip;
    private ComboBox _tip;
    private FlowLayoutPanel flpSatirHnet;
    private Label lblSatirHnet;
    private NumericUpDown _hnet;
    private Label lblNotDuvar;
    private GroupBox grpDeprem;
    private FlowLayoutPanel flpDeprem;
    private FlowLayoutPanel flpSatirSds;
    private Label lblSatirSds;
    private NumericUpDown _sds;
    private FlowLayoutPanel flpSatirR;
    private Label lblSatirR;
    private ComboBox _r;
    private Label lblNotDeprem;
    private GroupBox grpSinirlar;
    private FlowLayoutPanel flpSinirlar;
    private CheckBox _on;
    private CheckBox _arka;
    private FlowLayoutPanel flpSatirOnSinir;
    private Label lblSatirOnSinir;
    private NumericUpDown _onSinir;
    private FlowLayoutPanel flpSatirArkaSinir;
    private Label lblSatirArkaSinir;
    private NumericUpDown _arkaSinir;
    private CheckBox _dfBuyut;
    private FlowLayoutPanel flpSatirDfSinir;
    private Label lblSatirDfSinir;
    private NumericUpDown _dfSinir;
    private FlowLayoutPanel flpSatirTepeSinir;
    private Label lblSatirTepeSinir;
    private NumericUpDown _tepeSinir;
    private Label lblNotSinirlar;
    private GroupBox grpZemin;
    private FlowLayoutPanel flpZemin;
    private CheckBox _dolgu;
    private Label lblNotZemin;
    private FlowLayoutPanel flpSatirSursarj;
    private Label lblSatirSursarj;
    private NumericUpDown _sursarj;
    private CheckBox _tasTemel;
    private GroupBox _kutuKutu;
    private FlowLayoutPanel flpKutu;
    private FlowLayoutPanel flpSatirKutuG;
    private Label lblSatirKutuG;
    private NumericUpDown _kutuG;
    private FlowLayoutPanel flpSatirKutuY;
    private Label lblSatirKutuY;
    private NumericUpDown _kutuY;
    private FlowLayoutPanel flpSatirKutuU;
    private Label lblSatirKutuU;
    private NumericUpDown _kutuU;
    private Label lblNotKutu;
    private FlowLayoutPanel flpDugmeler;
    private Button _coz;
    private Button _uygula;

    /// <summary>
    /// Overwritten on every solve, even a failed one, so it can be null or an unsuccessful wall.
    /// </summary>
    public RetainingWallAlternative UretilenDuvar { get; private set; }

    public RetainingSihirbazForm(RetainingModuleSettings ayar, IReadOnlyList<RetainingSoil> zemin, RetainingWallType baslangicTip, double baslangicSds, double baslangicR, IReadOnlyList<RetainingDonatiSecimi> donatiSecimleri = null, double baslangicSursarj = 0d)
    {
        _ayar = ayar;
        _zemin = zemin;
        _donatiSecimleri = donatiSecimleri ?? Array.Empty<RetainingDonatiSecimi>();
        InitializeComponent();
        _tepeSatir = flpSatirTepeSinir;

        // NumericUpDown throws when Value is outside Minimum..Maximum, so each start value is
        // clamped to the exact range set in InitializeComponent.
        _sursarj.Value = (decimal)Math.Clamp(baslangicSursarj, 0d, 100d);
        // Setting SelectedIndex raises SelectedIndexChanged, which runs TipGorunurluk; _tepeSatir
        // is already assigned by this point.
        _tip.SelectedIndex = baslangicTip switch
        {
            RetainingWallType.Stone => 1,
            RetainingWallType.Gabion => 2,
            _ => 0
        };
        // The cut points sit midway between 1, 1.5 and 2, so the nearest option wins: 1.4 gives
        // index 1 (r = 1.5), and 1.8 gives index 2 (r = 2).
        _r.SelectedIndex = baslangicR >= 1.75 ? 2 : baslangicR >= 1.25 ? 1 : 0;
        _sds.Value = (decimal)Math.Clamp(baslangicSds, 0d, 4d);
        _kutuG.Value = (decimal)Math.Clamp(ayar.GabionVarsayilanGenislik, 0.3, 3d);
        _kutuY.Value = (decimal)Math.Clamp(ayar.GabionVarsayilanYukseklik, 0.3, 2d);
        _kutuU.Value = (decimal)Math.Clamp(ayar.GabionVarsayilanUzunluk, 0.5, 5d);
        TipGorunurluk();
        _sonuc.Text = OrtakDil.K("Soldaki soruları yanıtlayıp ÇÖZ'e basın.\r\nSihirbaz kesit kurallarını uygular, sonra bütün tahkikler sağlanana kadar tabanı 5 cm'lik adımlarla büyütür.");
    }

    /// <summary>
    /// Index -1 or any unlisted index falls back to reinforced concrete.
    /// </summary>
    private RetainingWallType SeciliTip => _tip.SelectedIndex switch
    {
        1 => RetainingWallType.Stone,
        2 => RetainingWallType.Gabion,
        _ => RetainingWallType.ReinforcedConcrete
    };

    private double SeciliR => _r.SelectedIndex switch
    {
        1 => 1.5,
        2 => 2d,
        _ => 1d
    };

    /// <summary>
    /// Stone shows the foundation checkbox and top-width limit, gabion shows the box group, and
    /// gabion disables the front-toe inputs without clearing _on.Checked.
    /// </summary>
    private void TipGorunurluk()
    {
        var tas = SeciliTip == RetainingWallType.Stone;
        var gabion = SeciliTip == RetainingWallType.Gabion;
        _tasTemel.Visible = tas;
        if (_tepeSatir != null)
        {
            _tepeSatir.Visible = tas;
        }

        _kutuKutu.Visible = gabion;
        _on.Enabled = !gabion;
        _onSinir.Enabled = !gabion;
    }

    private void _tip_SelectedIndexChanged(object sender, EventArgs e)
    {
        TipGorunurluk();
    }

    private void _coz_Click(object sender, EventArgs e)
    {
        Coz();
    }

    /// <summary>
    /// Reachable only after a solve has enabled the button.
    /// </summary>
    private void _uygula_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void Coz()
    {
        // The front toe is sent as allowed only when it is ticked and the type is not gabion,
        // because a disabled _on keeps whatever Checked value it had.
        var girdi = new RetainingSihirbazGirdi(
            SeciliTip,
            (double)_hnet.Value,
            (double)_sds.Value,
            SeciliR,
            _on.Checked && SeciliTip != RetainingWallType.Gabion,
            _arka.Checked,
            (double)_onSinir.Value,
            (double)_arkaSinir.Value,
            _dolgu.Checked,
            _tasTemel.Checked,
            (double)_kutuG.Value,
            (double)_kutuY.Value,
            (double)_kutuU.Value,
            _dfBuyut.Checked,
            (double)_dfSinir.Value,
            _donatiSecimleri.Count > 0 ? _donatiSecimleri : null,
            (double)_tepeSinir.Value,
            (double)_sursarj.Value,
            null,
            0d,
            0d,
            null,
            null,
            0d,
            true);

        RetainingSihirbazSonuc sonuc;
        // Disposing the scope restores the previous cursor even if the solver throws.
        using (new WaitCursorScope())
        {
            RetainingIslemDialog gosterge = null;
            var baslangic = DateTime.UtcNow;
            try
            {
                sonuc = RetainingSihirbaz.Coz(girdi, _ayar, _zemin, (i, toplam) =>
                {
                    // The progress dialog opens only at the first callback after 300 ms. For
                    // example, callbacks at 100 and 250 ms show nothing, and one at 320 ms opens
                    // it and reports from then on.
                    if (gosterge == null && (DateTime.UtcNow - baslangic).TotalMilliseconds > 300d)
                    {
                        gosterge = new RetainingIslemDialog(this, "Sihirbaz kesit arıyor…");
                    }

                    gosterge?.Rapor(i, toplam, null);
                });
            }
            finally
            {
                // gosterge stays null if no callback passed 300 ms, hence the null-conditional
                // calls.
                gosterge?.Close();
                gosterge?.Dispose();
            }
        }

        UretilenDuvar = sonuc.Duvar;
        // A later failed solve disables Apply again, so OK never returns a wall from a failed
        // search.
        _uygula.Enabled = sonuc.Basarili && sonuc.Duvar != null;
        _sonuc.ForeColor = sonuc.Basarili ? Color.FromArgb(20, 100, 40) : Color.FromArgb(150, 30, 30);
        _sonuc.Text = sonuc.Mesaj;
        // Each step is projected to an anonymous type with values rounded to two decimals. The
        // grid builds one read-only column per property, named after it.
        _adim.DataSource = sonuc.Adimlar.Select(a => new
        {
            a.No,
            B = Math.Round(a.B, 2),
            On = Math.Round(a.On, 2),
            Arka = Math.Round(a.Arka, 2),
            Df = Math.Round(a.Df, 2),
            EOran = Math.Round(a.EOran, 2),
            Kayma = Math.Round(a.Kayma, 2),
            Devrilme = Math.Round(a.Devrilme, 2),
            Tasima = Math.Round(a.Tasima, 2),
            Derz = Math.Round(a.Derz, 2),
            a.Durum
        }).ToList();
        _not.Text = string.Join("\r\n\r\n", sonuc.Notlar)
                    + "\r\n\r\nORAN OKUMASI: bütün sütunlar KULLANIM oranıdır — 1,00'ın ALTI güvenlidir. Yöneten tahkik, o adımda 1,00'a en yakın (ya da en çok aşan) olandır.";

        // Without a found wall, the preview shows the best candidate. If both are null, the canvas
        // keeps its previous drawing.
        var onizlemeDuvari = sonuc.Duvar ?? sonuc.EnIyiAday;
        if (onizlemeDuvari != null)
        {
            _onizleme.Bind(onizlemeDuvari, _ayar, RetainingAnalysisService.Governing(onizlemeDuvari, _ayar), _zemin, true);
        }
    }

    /// <summary>
    /// Builds the left question column of grouped rows and the right panel with the status label
    /// and three tabs. The numeric ranges set here are the ones the constructor clamps against.
    /// </summary>
    private void InitializeComponent()
    {
        pnlSag = new Panel();
        tabSag = new TabControl();
        tabKesit = new TabPage();
        _onizleme = new RetainingSectionCanvas();
        tabAdim = new TabPage();
        _adim = new DataGridView();
        tabKabul = new TabPage();
        pnlNot = new Panel();
        _not = new TextBox();
        _sonuc = new Label();
        flpSol = new FlowLayoutPanel();
        grpDuvar = new GroupBox();
        flpDuvar = new FlowLayoutPanel();
        flpSatirTip = new FlowLayoutPanel();
        lblSatirTip = new Label();
        _tip = new ComboBox();
        flpSatirHnet = new FlowLayoutPanel();
        lblSatirHnet = new Label();
        _hnet = new NumericUpDown();
        lblNotDuvar = new Label();
        grpDeprem = new GroupBox();
        flpDeprem = new FlowLayoutPanel();
        flpSatirSds = new FlowLayoutPanel();
        lblSatirSds = new Label();
        _sds = new NumericUpDown();
        flpSatirR = new FlowLayoutPanel();
        lblSatirR = new Label();
        _r = new ComboBox();
        lblNotDeprem = new Label();
        grpSinirlar = new GroupBox();
        flpSinirlar = new FlowLayoutPanel();
        _on = new CheckBox();
        _arka = new CheckBox();
        flpSatirOnSinir = new FlowLayoutPanel();
        lblSatirOnSinir = new Label();
        _onSinir = new NumericUpDown();
        flpSatirArkaSinir = new FlowLayoutPanel();
        lblSatirArkaSinir = new Label();
        _arkaSinir = new NumericUpDown();
        _dfBuyut = new CheckBox();
        flpSatirDfSinir = new FlowLayoutPanel();
        lblSatirDfSinir = new Label();
        _dfSinir = new NumericUpDown();
        flpSatirTepeSinir = new FlowLayoutPanel();
        lblSatirTepeSinir = new Label();
        _tepeSinir = new NumericUpDown();
        lblNotSinirlar = new Label();
        grpZemin = new GroupBox();
        flpZemin = new FlowLayoutPanel();
        _dolgu = new CheckBox();
        lblNotZemin = new Label();
        flpSatirSursarj = new FlowLayoutPanel();
        lblSatirSursarj = new Label();
        _sursarj = new NumericUpDown();
        _tasTemel = new CheckBox();
        _kutuKutu = new GroupBox();
        flpKutu = new FlowLayoutPanel();
        flpSatirKutuG = new FlowLayoutPanel();
        lblSatirKutuG = new Label();
        _kutuG = new NumericUpDown();
        flpSatirKutuY = new FlowLayoutPanel();
        lblSatirKutuY = new Label();
        _kutuY = new NumericUpDown();
        flpSatirKutuU = new FlowLayoutPanel();
        lblSatirKutuU = new Label();
        _kutuU = new NumericUpDown();
        lblNotKutu = new Label();
        flpDugmeler = new FlowLayoutPanel();
        _coz = new Button();
        _uygula = new Button();
        ((System.ComponentModel.ISupportInitialize)_adim).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_hnet).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_sds).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_onSinir).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_arkaSinir).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_dfSinir).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_tepeSinir).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_sursarj).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_kutuG).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_kutuY).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_kutuU).BeginInit();
        pnlSag.SuspendLayout();
        tabSag.SuspendLayout();
        tabKesit.SuspendLayout();
        tabAdim.SuspendLayout();
        tabKabul.SuspendLayout();
        pnlNot.SuspendLayout();
        flpSol.SuspendLayout();
        grpDuvar.SuspendLayout();
        flpDuvar.SuspendLayout();
        flpSatirTip.SuspendLayout();
        flpSatirHnet.SuspendLayout();
        grpDeprem.SuspendLayout();
        flpDeprem.SuspendLayout();
        flpSatirSds.SuspendLayout();
        flpSatirR.SuspendLayout();
        grpSinirlar.SuspendLayout();
        flpSinirlar.SuspendLayout();
        flpSatirOnSinir.SuspendLayout();
        flpSatirArkaSinir.SuspendLayout();
        flpSatirDfSinir.SuspendLayout();
        flpSatirTepeSinir.SuspendLayout();
        grpZemin.SuspendLayout();
        flpZemin.SuspendLayout();
        flpSatirSursarj.SuspendLayout();
        _kutuKutu.SuspendLayout();
        flpKutu.SuspendLayout();
        flpSatirKutuG.SuspendLayout();
        flpSatirKutuY.SuspendLayout();
        flpSatirKutuU.SuspendLayout();
        flpDugmeler.SuspendLayout();
        SuspendLayout();
        //
        // pnlSag
        //
        pnlSag.Controls.Add(tabSag);
        pnlSag.Controls.Add(_sonuc);
        pnlSag.Dock = DockStyle.Fill;
        pnlSag.Location = new Point(400, 0);
        pnlSag.Padding = new Padding(8);
        pnlSag.Size = new Size(644, 681);
        pnlSag.Name = "pnlSag";
        //
        // tabSag
        //
        tabSag.TabPages.Add(tabKesit);
        tabSag.TabPages.Add(tabAdim);
        tabSag.TabPages.Add(tabKabul);
        tabSag.Dock = DockStyle.Fill;
        tabSag.Location = new Point(8, 104);
        tabSag.SelectedIndex = 0;
        tabSag.Size = new Size(628, 557);
        tabSag.Name = "tabSag";
        //
        // tabKesit
        //
        tabKesit.Controls.Add(_onizleme);
        tabKesit.Location = new Point(4, 24);
        tabKesit.Size = new Size(620, 529);
        tabKesit.TabIndex = 0;
        tabKesit.Text = "Kesit";
        tabKesit.Name = "tabKesit";
        //
        // _onizleme
        //
        _onizleme.Dock = DockStyle.Fill;
        _onizleme.Location = new Point(3, 3);
        _onizleme.Size = new Size(614, 523);
        _onizleme.Name = "_onizleme";
        //
        // tabAdim
        //
        tabAdim.Controls.Add(_adim);
        tabAdim.Location = new Point(4, 24);
        tabAdim.Size = new Size(620, 529);
        tabAdim.TabIndex = 1;
        tabAdim.Text = "Arama adımları";
        tabAdim.Name = "tabAdim";
        //
        // _adim
        //
        _adim.AllowUserToAddRows = false;
        _adim.AllowUserToDeleteRows = false;
        _adim.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _adim.Dock = DockStyle.Fill;
        _adim.Location = new Point(3, 3);
        _adim.ReadOnly = true;
        _adim.RowHeadersVisible = false;
        _adim.Size = new Size(614, 523);
        _adim.Name = "_adim";
        //
        // tabKabul
        //
        tabKabul.Controls.Add(pnlNot);
        tabKabul.Location = new Point(4, 24);
        tabKabul.Size = new Size(620, 529);
        tabKabul.TabIndex = 2;
        tabKabul.Text = "Kabuller ve uyarılar";
        tabKabul.Name = "tabKabul";
        //
        // pnlNot
        //
        pnlNot.Controls.Add(_not);
        pnlNot.Dock = DockStyle.Fill;
        pnlNot.Location = new Point(3, 3);
        pnlNot.Padding = new Padding(8);
        pnlNot.Size = new Size(614, 523);
        pnlNot.Name = "pnlNot";
        //
        // _not
        //
        _not.BorderStyle = BorderStyle.None;
        _not.Dock = DockStyle.Fill;
        _not.Location = new Point(8, 8);
        _not.Multiline = true;
        _not.ReadOnly = true;
        _not.ScrollBars = ScrollBars.Vertical;
        _not.Size = new Size(598, 507);
        _not.Name = "_not";
        //
        // _sonuc
        //
        _sonuc.AutoSize = false;
        _sonuc.Dock = DockStyle.Top;
        _sonuc.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
        _sonuc.Location = new Point(8, 8);
        _sonuc.Padding = new Padding(8);
        _sonuc.Size = new Size(628, 96);
        _sonuc.Name = "_sonuc";
        //
        // flpSol
        //
        flpSol.Controls.Add(grpDuvar);
        flpSol.Controls.Add(grpDeprem);
        flpSol.Controls.Add(grpSinirlar);
        flpSol.Controls.Add(grpZemin);
        flpSol.Controls.Add(_kutuKutu);
        flpSol.Controls.Add(flpDugmeler);
        flpSol.AutoScroll = true;
        flpSol.Dock = DockStyle.Left;
        flpSol.FlowDirection = FlowDirection.TopDown;
        flpSol.Location = new Point(0, 0);
        flpSol.Padding = new Padding(12);
        flpSol.Size = new Size(400, 681);
        flpSol.WrapContents = false;
        flpSol.Name = "flpSol";
        //
        // grpDuvar
        //
        grpDuvar.Controls.Add(flpDuvar);
        grpDuvar.AutoSize = true;
        grpDuvar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        grpDuvar.Location = new Point(12, 12);
        grpDuvar.Margin = new Padding(0, 4, 0, 10);
        grpDuvar.MinimumSize = new Size(360, 0);
        grpDuvar.Padding = new Padding(8, 4, 8, 8);
        grpDuvar.Size = new Size(360, 128);
        grpDuvar.Text = "1 · DUVAR";
        grpDuvar.Name = "grpDuvar";
        //
        // flpDuvar
        //
        flpDuvar.Controls.Add(flpSatirTip);
        flpDuvar.Controls.Add(flpSatirHnet);
        flpDuvar.Controls.Add(lblNotDuvar);
        flpDuvar.AutoSize = true;
        flpDuvar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpDuvar.Dock = DockStyle.Top;
        flpDuvar.FlowDirection = FlowDirection.TopDown;
        flpDuvar.Location = new Point(8, 20);
        flpDuvar.MinimumSize = new Size(340, 0);
        flpDuvar.Size = new Size(340, 100);
        flpDuvar.WrapContents = false;
        flpDuvar.Name = "flpDuvar";
        //
        // flpSatirTip
        //
        flpSatirTip.Controls.Add(lblSatirTip);
        flpSatirTip.Controls.Add(_tip);
        flpSatirTip.AutoSize = true;
        flpSatirTip.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirTip.FlowDirection = FlowDirection.LeftToRight;
        flpSatirTip.WrapContents = false;
        flpSatirTip.Location = new Point(0, 3);
        flpSatirTip.Margin = new Padding(0, 3, 0, 3);
        flpSatirTip.Size = new Size(310, 30);
        flpSatirTip.Name = "flpSatirTip";
        //
        // lblSatirTip
        //
        lblSatirTip.AutoSize = false;
        lblSatirTip.Location = new Point(0, 4);
        lblSatirTip.Margin = new Padding(0, 4, 4, 0);
        lblSatirTip.Size = new Size(205, 24);
        lblSatirTip.Text = "Duvar tipi";
        lblSatirTip.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirTip.Name = "lblSatirTip";
        //
        // _tip
        //
        _tip.DropDownStyle = ComboBoxStyle.DropDownList;
        _tip.Items.AddRange(new object[] { "Betonarme konsol", "Taş (ağırlık) duvar", "Gabion duvar" });
        _tip.Location = new Point(212, 3);
        _tip.Size = new Size(190, 23);
        _tip.SelectedIndexChanged += _tip_SelectedIndexChanged;
        _tip.Name = "_tip";
        //
        // flpSatirHnet
        //
        flpSatirHnet.Controls.Add(lblSatirHnet);
        flpSatirHnet.Controls.Add(_hnet);
        flpSatirHnet.AutoSize = true;
        flpSatirHnet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirHnet.FlowDirection = FlowDirection.LeftToRight;
        flpSatirHnet.WrapContents = false;
        flpSatirHnet.Location = new Point(0, 3);
        flpSatirHnet.Margin = new Padding(0, 3, 0, 3);
        flpSatirHnet.Size = new Size(310, 30);
        flpSatirHnet.Name = "flpSatirHnet";
        //
        // lblSatirHnet
        //
        lblSatirHnet.AutoSize = false;
        lblSatirHnet.Location = new Point(0, 4);
        lblSatirHnet.Margin = new Padding(0, 4, 4, 0);
        lblSatirHnet.Size = new Size(205, 24);
        lblSatirHnet.Text = "Tutulacak NET yükseklik (m)";
        lblSatirHnet.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirHnet.Name = "lblSatirHnet";
        //
        // _hnet
        //
        _hnet.DecimalPlaces = 2;
        _hnet.Increment = 0.25m;
        _hnet.Location = new Point(212, 3);
        _hnet.Maximum = 20m;
        _hnet.Minimum = 0.5m;
        _hnet.Size = new Size(90, 23);
        _hnet.Value = 3m;
        _hnet.Name = "_hnet";
        //
        // lblNotDuvar
        //
        lblNotDuvar.AutoSize = false;
        lblNotDuvar.ForeColor = SystemColors.GrayText;
        lblNotDuvar.Location = new Point(3, 0);
        lblNotDuvar.Size = new Size(340, 34);
        lblNotDuvar.Text = "NET yükseklik = ÖN zemin yüzeyinden ARKA zemin yüzeyine. Gömme derinliği ve temel kalınlığı bunun ALTINA eklenir.";
        lblNotDuvar.Name = "lblNotDuvar";
        //
        // grpDeprem
        //
        grpDeprem.Controls.Add(flpDeprem);
        grpDeprem.AutoSize = true;
        grpDeprem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        grpDeprem.Location = new Point(12, 12);
        grpDeprem.Margin = new Padding(0, 4, 0, 10);
        grpDeprem.MinimumSize = new Size(360, 0);
        grpDeprem.Padding = new Padding(8, 4, 8, 8);
        grpDeprem.Size = new Size(360, 128);
        grpDeprem.Text = "2 · DEPREM";
        grpDeprem.Name = "grpDeprem";
        //
        // flpDeprem
        //
        flpDeprem.Controls.Add(flpSatirSds);
        flpDeprem.Controls.Add(flpSatirR);
        flpDeprem.Controls.Add(lblNotDeprem);
        flpDeprem.AutoSize = true;
        flpDeprem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpDeprem.Dock = DockStyle.Top;
        flpDeprem.FlowDirection = FlowDirection.TopDown;
        flpDeprem.Location = new Point(8, 20);
        flpDeprem.MinimumSize = new Size(340, 0);
        flpDeprem.Size = new Size(340, 100);
        flpDeprem.WrapContents = false;
        flpDeprem.Name = "flpDeprem";
        //
        // flpSatirSds
        //
        flpSatirSds.Controls.Add(lblSatirSds);
        flpSatirSds.Controls.Add(_sds);
        flpSatirSds.AutoSize = true;
        flpSatirSds.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirSds.FlowDirection = FlowDirection.LeftToRight;
        flpSatirSds.WrapContents = false;
        flpSatirSds.Location = new Point(0, 3);
        flpSatirSds.Margin = new Padding(0, 3, 0, 3);
        flpSatirSds.Size = new Size(310, 30);
        flpSatirSds.Name = "flpSatirSds";
        //
        // lblSatirSds
        //
        lblSatirSds.AutoSize = false;
        lblSatirSds.Location = new Point(0, 4);
        lblSatirSds.Margin = new Padding(0, 4, 4, 0);
        lblSatirSds.Size = new Size(205, 24);
        lblSatirSds.Text = "SDS";
        lblSatirSds.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirSds.Name = "lblSatirSds";
        //
        // _sds
        //
        _sds.DecimalPlaces = 3;
        _sds.Increment = 0.05m;
        _sds.Location = new Point(212, 3);
        _sds.Maximum = 4m;
        _sds.Minimum = 0m;
        _sds.Size = new Size(90, 23);
        _sds.Value = 0.8m;
        _sds.Name = "_sds";
        //
        // flpSatirR
        //
        flpSatirR.Controls.Add(lblSatirR);
        flpSatirR.Controls.Add(_r);
        flpSatirR.AutoSize = true;
        flpSatirR.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirR.FlowDirection = FlowDirection.LeftToRight;
        flpSatirR.WrapContents = false;
        flpSatirR.Location = new Point(0, 3);
        flpSatirR.Margin = new Padding(0, 3, 0, 3);
        flpSatirR.Size = new Size(310, 30);
        flpSatirR.Name = "flpSatirR";
        //
        // lblSatirR
        //
        lblSatirR.AutoSize = false;
        lblSatirR.Location = new Point(0, 4);
        lblSatirR.Margin = new Padding(0, 4, 4, 0);
        lblSatirR.Size = new Size(205, 24);
        lblSatirR.Text = "r (Tablo 16.7)";
        lblSatirR.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirR.Name = "lblSatirR";
        //
        // _r
        //
        _r.DropDownStyle = ComboBoxStyle.DropDownList;
        _r.Items.AddRange(new object[] { "r = 1,0  —  ötelenmeye İZİN YOK (Tablo 16.7)", "r = 1,5  —  80·SDS mm ötelenmeye izin", "r = 2,0  —  120·SDS mm ötelenmeye izin" });
        _r.Location = new Point(212, 3);
        _r.Size = new Size(190, 23);
        _r.Name = "_r";
        //
        // lblNotDeprem
        //
        lblNotDeprem.AutoSize = false;
        lblNotDeprem.ForeColor = SystemColors.GrayText;
        lblNotDeprem.Location = new Point(3, 0);
        lblNotDeprem.Size = new Size(340, 46);
        lblNotDeprem.Text = "r seçmek \"bu duvar şu kadar ötelenebilir\" demektir. Sihirbaz kesiti bulduktan sonra Newmark ötelenmesini hesaplayıp bu izni DOĞRULAR.";
        lblNotDeprem.Name = "lblNotDeprem";
        //
        // grpSinirlar
        //
        grpSinirlar.Controls.Add(flpSinirlar);
        grpSinirlar.AutoSize = true;
        grpSinirlar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        grpSinirlar.Location = new Point(12, 12);
        grpSinirlar.Margin = new Padding(0, 4, 0, 10);
        grpSinirlar.MinimumSize = new Size(360, 0);
        grpSinirlar.Padding = new Padding(8, 4, 8, 8);
        grpSinirlar.Size = new Size(360, 128);
        grpSinirlar.Text = "3 · SINIRLAR";
        grpSinirlar.Name = "grpSinirlar";
        //
        // flpSinirlar
        //
        flpSinirlar.Controls.Add(_on);
        flpSinirlar.Controls.Add(_arka);
        flpSinirlar.Controls.Add(flpSatirOnSinir);
        flpSinirlar.Controls.Add(flpSatirArkaSinir);
        flpSinirlar.Controls.Add(_dfBuyut);
        flpSinirlar.Controls.Add(flpSatirDfSinir);
        flpSinirlar.Controls.Add(flpSatirTepeSinir);
        flpSinirlar.Controls.Add(lblNotSinirlar);
        flpSinirlar.AutoSize = true;
        flpSinirlar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSinirlar.Dock = DockStyle.Top;
        flpSinirlar.FlowDirection = FlowDirection.TopDown;
        flpSinirlar.Location = new Point(8, 20);
        flpSinirlar.MinimumSize = new Size(340, 0);
        flpSinirlar.Size = new Size(340, 100);
        flpSinirlar.WrapContents = false;
        flpSinirlar.Name = "flpSinirlar";
        //
        // _on
        //
        _on.AutoSize = true;
        _on.Checked = true;
        _on.CheckState = CheckState.Checked;
        _on.Location = new Point(3, 3);
        _on.Size = new Size(300, 19);
        _on.Text = "Ön ampatman (burun) yapılabilir";
        _on.Name = "_on";
        //
        // _arka
        //
        _arka.AutoSize = true;
        _arka.Checked = true;
        _arka.CheckState = CheckState.Checked;
        _arka.Location = new Point(3, 3);
        _arka.Size = new Size(300, 19);
        _arka.Text = "Arka ampatman (topuk) yapılabilir";
        _arka.Name = "_arka";
        //
        // flpSatirOnSinir
        //
        flpSatirOnSinir.Controls.Add(lblSatirOnSinir);
        flpSatirOnSinir.Controls.Add(_onSinir);
        flpSatirOnSinir.AutoSize = true;
        flpSatirOnSinir.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirOnSinir.FlowDirection = FlowDirection.LeftToRight;
        flpSatirOnSinir.WrapContents = false;
        flpSatirOnSinir.Location = new Point(0, 3);
        flpSatirOnSinir.Margin = new Padding(0, 3, 0, 3);
        flpSatirOnSinir.Size = new Size(310, 30);
        flpSatirOnSinir.Name = "flpSatirOnSinir";
        //
        // lblSatirOnSinir
        //
        lblSatirOnSinir.AutoSize = false;
        lblSatirOnSinir.Location = new Point(0, 4);
        lblSatirOnSinir.Margin = new Padding(0, 4, 4, 0);
        lblSatirOnSinir.Size = new Size(205, 24);
        lblSatirOnSinir.Text = "Öne en fazla çıkma (m)";
        lblSatirOnSinir.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirOnSinir.Name = "lblSatirOnSinir";
        //
        // _onSinir
        //
        _onSinir.DecimalPlaces = 2;
        _onSinir.Increment = 0.25m;
        _onSinir.Location = new Point(212, 3);
        _onSinir.Maximum = 30m;
        _onSinir.Minimum = 0m;
        _onSinir.Size = new Size(90, 23);
        _onSinir.Value = 0m;
        _onSinir.Name = "_onSinir";
        //
        // flpSatirArkaSinir
        //
        flpSatirArkaSinir.Controls.Add(lblSatirArkaSinir);
        flpSatirArkaSinir.Controls.Add(_arkaSinir);
        flpSatirArkaSinir.AutoSize = true;
        flpSatirArkaSinir.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirArkaSinir.FlowDirection = FlowDirection.LeftToRight;
        flpSatirArkaSinir.WrapContents = false;
        flpSatirArkaSinir.Location = new Point(0, 3);
        flpSatirArkaSinir.Margin = new Padding(0, 3, 0, 3);
        flpSatirArkaSinir.Size = new Size(310, 30);
        flpSatirArkaSinir.Name = "flpSatirArkaSinir";
        //
        // lblSatirArkaSinir
        //
        lblSatirArkaSinir.AutoSize = false;
        lblSatirArkaSinir.Location = new Point(0, 4);
        lblSatirArkaSinir.Margin = new Padding(0, 4, 4, 0);
        lblSatirArkaSinir.Size = new Size(205, 24);
        lblSatirArkaSinir.Text = "Arkaya en fazla çıkma (m)";
        lblSatirArkaSinir.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirArkaSinir.Name = "lblSatirArkaSinir";
        //
        // _arkaSinir
        //
        _arkaSinir.DecimalPlaces = 2;
        _arkaSinir.Increment = 0.25m;
        _arkaSinir.Location = new Point(212, 3);
        _arkaSinir.Maximum = 30m;
        _arkaSinir.Minimum = 0m;
        _arkaSinir.Size = new Size(90, 23);
        _arkaSinir.Value = 0m;
        _arkaSinir.Name = "_arkaSinir";
        //
        // _dfBuyut
        //
        _dfBuyut.AutoSize = true;
        _dfBuyut.Checked = true;
        _dfBuyut.CheckState = CheckState.Checked;
        _dfBuyut.Location = new Point(3, 3);
        _dfBuyut.Size = new Size(300, 19);
        _dfBuyut.Text = "Gömme derinliği (Df) de büyütülebilir";
        _dfBuyut.Name = "_dfBuyut";
        //
        // flpSatirDfSinir
        //
        flpSatirDfSinir.Controls.Add(lblSatirDfSinir);
        flpSatirDfSinir.Controls.Add(_dfSinir);
        flpSatirDfSinir.AutoSize = true;
        flpSatirDfSinir.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirDfSinir.FlowDirection = FlowDirection.LeftToRight;
        flpSatirDfSinir.WrapContents = false;
        flpSatirDfSinir.Location = new Point(0, 3);
        flpSatirDfSinir.Margin = new Padding(0, 3, 0, 3);
        flpSatirDfSinir.Size = new Size(310, 30);
        flpSatirDfSinir.Name = "flpSatirDfSinir";
        //
        // lblSatirDfSinir
        //
        lblSatirDfSinir.AutoSize = false;
        lblSatirDfSinir.Location = new Point(0, 4);
        lblSatirDfSinir.Margin = new Padding(0, 4, 4, 0);
        lblSatirDfSinir.Size = new Size(205, 24);
        lblSatirDfSinir.Text = "Df en fazla (m)";
        lblSatirDfSinir.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirDfSinir.Name = "lblSatirDfSinir";
        //
        // _dfSinir
        //
        _dfSinir.DecimalPlaces = 2;
        _dfSinir.Increment = 0.25m;
        _dfSinir.Location = new Point(212, 3);
        _dfSinir.Maximum = 10m;
        _dfSinir.Minimum = 0m;
        _dfSinir.Size = new Size(90, 23);
        _dfSinir.Value = 0m;
        _dfSinir.Name = "_dfSinir";
        //
        // flpSatirTepeSinir
        //
        flpSatirTepeSinir.Controls.Add(lblSatirTepeSinir);
        flpSatirTepeSinir.Controls.Add(_tepeSinir);
        flpSatirTepeSinir.AutoSize = true;
        flpSatirTepeSinir.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirTepeSinir.FlowDirection = FlowDirection.LeftToRight;
        flpSatirTepeSinir.WrapContents = false;
        flpSatirTepeSinir.Location = new Point(0, 3);
        flpSatirTepeSinir.Margin = new Padding(0, 3, 0, 3);
        flpSatirTepeSinir.Size = new Size(310, 30);
        flpSatirTepeSinir.Name = "flpSatirTepeSinir";
        //
        // lblSatirTepeSinir
        //
        lblSatirTepeSinir.AutoSize = false;
        lblSatirTepeSinir.Location = new Point(0, 4);
        lblSatirTepeSinir.Margin = new Padding(0, 4, 4, 0);
        lblSatirTepeSinir.Size = new Size(205, 24);
        lblSatirTepeSinir.Text = "Tepe genişliği en fazla (m)";
        lblSatirTepeSinir.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirTepeSinir.Name = "lblSatirTepeSinir";
        //
        // _tepeSinir
        //
        _tepeSinir.DecimalPlaces = 2;
        _tepeSinir.Increment = 0.05m;
        _tepeSinir.Location = new Point(212, 3);
        _tepeSinir.Maximum = 10m;
        _tepeSinir.Minimum = 0m;
        _tepeSinir.Size = new Size(90, 23);
        _tepeSinir.Value = 0m;
        _tepeSinir.Name = "_tepeSinir";
        //
        // lblNotSinirlar
        //
        lblNotSinirlar.AutoSize = false;
        lblNotSinirlar.ForeColor = SystemColors.GrayText;
        lblNotSinirlar.Location = new Point(3, 0);
        lblNotSinirlar.Size = new Size(340, 30);
        lblNotSinirlar.Text = "0 = sınırsız / otomatik. Ampatmanı mülkiyet/kazı sınırı, Df'yi don derinliği ve ön kazı riski belirler.";
        lblNotSinirlar.Name = "lblNotSinirlar";
        //
        // grpZemin
        //
        grpZemin.Controls.Add(flpZemin);
        grpZemin.AutoSize = true;
        grpZemin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        grpZemin.Location = new Point(12, 12);
        grpZemin.Margin = new Padding(0, 4, 0, 10);
        grpZemin.MinimumSize = new Size(360, 0);
        grpZemin.Padding = new Padding(8, 4, 8, 8);
        grpZemin.Size = new Size(360, 128);
        grpZemin.Text = "4 · ZEMİN";
        grpZemin.Name = "grpZemin";
        //
        // flpZemin
        //
        flpZemin.Controls.Add(_dolgu);
        flpZemin.Controls.Add(lblNotZemin);
        flpZemin.Controls.Add(flpSatirSursarj);
        flpZemin.Controls.Add(_tasTemel);
        flpZemin.AutoSize = true;
        flpZemin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpZemin.Dock = DockStyle.Top;
        flpZemin.FlowDirection = FlowDirection.TopDown;
        flpZemin.Location = new Point(8, 20);
        flpZemin.MinimumSize = new Size(340, 0);
        flpZemin.Size = new Size(340, 100);
        flpZemin.WrapContents = false;
        flpZemin.Name = "flpZemin";
        //
        // _dolgu
        //
        _dolgu.AutoSize = true;
        _dolgu.Location = new Point(3, 3);
        _dolgu.Size = new Size(300, 19);
        _dolgu.Text = "Arkaya SEÇİLMİŞ GERİ DOLGU konacak";
        _dolgu.Name = "_dolgu";
        //
        // lblNotZemin
        //
        lblNotZemin.AutoSize = false;
        lblNotZemin.ForeColor = SystemColors.GrayText;
        lblNotZemin.Location = new Point(3, 0);
        lblNotZemin.Size = new Size(340, 34);
        lblNotZemin.Text = "Geri dolgu seçilirse: φ = 32°, c′ = 0, γ = 1,95 t/m³. Temel altındaki tabaka girilen profilden alınır.";
        lblNotZemin.Name = "lblNotZemin";
        //
        // flpSatirSursarj
        //
        flpSatirSursarj.Controls.Add(lblSatirSursarj);
        flpSatirSursarj.Controls.Add(_sursarj);
        flpSatirSursarj.AutoSize = true;
        flpSatirSursarj.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirSursarj.FlowDirection = FlowDirection.LeftToRight;
        flpSatirSursarj.WrapContents = false;
        flpSatirSursarj.Location = new Point(0, 3);
        flpSatirSursarj.Margin = new Padding(0, 3, 0, 3);
        flpSatirSursarj.Size = new Size(310, 30);
        flpSatirSursarj.Name = "flpSatirSursarj";
        //
        // lblSatirSursarj
        //
        lblSatirSursarj.AutoSize = false;
        lblSatirSursarj.Location = new Point(0, 4);
        lblSatirSursarj.Margin = new Padding(0, 4, 4, 0);
        lblSatirSursarj.Size = new Size(205, 24);
        lblSatirSursarj.Text = "Sonsuz sürşarj q (t/m²)";
        lblSatirSursarj.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirSursarj.Name = "lblSatirSursarj";
        //
        // _sursarj
        //
        _sursarj.DecimalPlaces = 2;
        _sursarj.Increment = 0.5m;
        _sursarj.Location = new Point(212, 3);
        _sursarj.Maximum = 100m;
        _sursarj.Minimum = 0m;
        _sursarj.Size = new Size(90, 23);
        _sursarj.Value = 0m;
        _sursarj.Name = "_sursarj";
        //
        // _tasTemel
        //
        _tasTemel.AutoSize = true;
        _tasTemel.Checked = true;
        _tasTemel.CheckState = CheckState.Checked;
        _tasTemel.Location = new Point(3, 3);
        _tasTemel.Size = new Size(300, 19);
        _tasTemel.Text = "Taş duvarın altında betonarme temel var";
        _tasTemel.Name = "_tasTemel";
        //
        // _kutuKutu
        //
        _kutuKutu.Controls.Add(flpKutu);
        _kutuKutu.AutoSize = true;
        _kutuKutu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _kutuKutu.Location = new Point(12, 12);
        _kutuKutu.Margin = new Padding(0, 4, 0, 10);
        _kutuKutu.MinimumSize = new Size(360, 0);
        _kutuKutu.Padding = new Padding(8, 4, 8, 8);
        _kutuKutu.Size = new Size(360, 128);
        _kutuKutu.Text = "GABION KUTUSU";
        _kutuKutu.Name = "_kutuKutu";
        //
        // flpKutu
        //
        flpKutu.Controls.Add(flpSatirKutuG);
        flpKutu.Controls.Add(flpSatirKutuY);
        flpKutu.Controls.Add(flpSatirKutuU);
        flpKutu.Controls.Add(lblNotKutu);
        flpKutu.AutoSize = true;
        flpKutu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpKutu.Dock = DockStyle.Top;
        flpKutu.FlowDirection = FlowDirection.TopDown;
        flpKutu.Location = new Point(8, 20);
        flpKutu.MinimumSize = new Size(340, 0);
        flpKutu.Size = new Size(340, 100);
        flpKutu.WrapContents = false;
        flpKutu.Name = "flpKutu";
        //
        // flpSatirKutuG
        //
        flpSatirKutuG.Controls.Add(lblSatirKutuG);
        flpSatirKutuG.Controls.Add(_kutuG);
        flpSatirKutuG.AutoSize = true;
        flpSatirKutuG.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirKutuG.FlowDirection = FlowDirection.LeftToRight;
        flpSatirKutuG.WrapContents = false;
        flpSatirKutuG.Location = new Point(0, 3);
        flpSatirKutuG.Margin = new Padding(0, 3, 0, 3);
        flpSatirKutuG.Size = new Size(310, 30);
        flpSatirKutuG.Name = "flpSatirKutuG";
        //
        // lblSatirKutuG
        //
        lblSatirKutuG.AutoSize = false;
        lblSatirKutuG.Location = new Point(0, 4);
        lblSatirKutuG.Margin = new Padding(0, 4, 4, 0);
        lblSatirKutuG.Size = new Size(205, 24);
        lblSatirKutuG.Text = "Kutu genişliği b (m)";
        lblSatirKutuG.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirKutuG.Name = "lblSatirKutuG";
        //
        // _kutuG
        //
        _kutuG.DecimalPlaces = 2;
        _kutuG.Increment = 0.5m;
        _kutuG.Location = new Point(212, 3);
        _kutuG.Maximum = 3m;
        _kutuG.Minimum = 0.3m;
        _kutuG.Size = new Size(70, 23);
        _kutuG.Value = 1m;
        _kutuG.Name = "_kutuG";
        //
        // flpSatirKutuY
        //
        flpSatirKutuY.Controls.Add(lblSatirKutuY);
        flpSatirKutuY.Controls.Add(_kutuY);
        flpSatirKutuY.AutoSize = true;
        flpSatirKutuY.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirKutuY.FlowDirection = FlowDirection.LeftToRight;
        flpSatirKutuY.WrapContents = false;
        flpSatirKutuY.Location = new Point(0, 3);
        flpSatirKutuY.Margin = new Padding(0, 3, 0, 3);
        flpSatirKutuY.Size = new Size(310, 30);
        flpSatirKutuY.Name = "flpSatirKutuY";
        //
        // lblSatirKutuY
        //
        lblSatirKutuY.AutoSize = false;
        lblSatirKutuY.Location = new Point(0, 4);
        lblSatirKutuY.Margin = new Padding(0, 4, 4, 0);
        lblSatirKutuY.Size = new Size(205, 24);
        lblSatirKutuY.Text = "Kutu yüksekliği h (m)";
        lblSatirKutuY.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirKutuY.Name = "lblSatirKutuY";
        //
        // _kutuY
        //
        _kutuY.DecimalPlaces = 2;
        _kutuY.Increment = 0.5m;
        _kutuY.Location = new Point(212, 3);
        _kutuY.Maximum = 2m;
        _kutuY.Minimum = 0.3m;
        _kutuY.Size = new Size(70, 23);
        _kutuY.Value = 1m;
        _kutuY.Name = "_kutuY";
        //
        // flpSatirKutuU
        //
        flpSatirKutuU.Controls.Add(lblSatirKutuU);
        flpSatirKutuU.Controls.Add(_kutuU);
        flpSatirKutuU.AutoSize = true;
        flpSatirKutuU.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flpSatirKutuU.FlowDirection = FlowDirection.LeftToRight;
        flpSatirKutuU.WrapContents = false;
        flpSatirKutuU.Location = new Point(0, 3);
        flpSatirKutuU.Margin = new Padding(0, 3, 0, 3);
        flpSatirKutuU.Size = new Size(310, 30);
        flpSatirKutuU.Name = "flpSatirKutuU";
        //
        // lblSatirKutuU
        //
        lblSatirKutuU.AutoSize = false;
        lblSatirKutuU.Location = new Point(0, 4);
        lblSatirKutuU.Margin = new Padding(0, 4, 4, 0);
        lblSatirKutuU.Size = new Size(205, 24);
        lblSatirKutuU.Text = "Kutu uzunluğu a (m)";
        lblSatirKutuU.TextAlign = ContentAlignment.MiddleLeft;
        lblSatirKutuU.Name = "lblSatirKutuU";
        //
        // _kutuU
        //
        _kutuU.DecimalPlaces = 2;
        _kutuU.Increment = 0.5m;
        _kutuU.Location = new Point(212, 3);
        _kutuU.Maximum = 5m;
        _kutuU.Minimum = 0.5m;
        _kutuU.Size = new Size(70, 23);
        _kutuU.Value = 1m;
        _kutuU.Name = "_kutuU";
        //
        // lblNotKutu
        //
        lblNotKutu.AutoSize = false;
        lblNotKutu.ForeColor = SystemColors.GrayText;
        lblNotKutu.Location = new Point(3, 0);
        lblNotKutu.Size = new Size(340, 30);
        lblNotKutu.Text = "Gabion 5 cm'lik ara boyutlarla imal edilemez: sihirbaz tabanı KUTU adımlarıyla büyütür.";
        lblNotKutu.Name = "lblNotKutu";
        //
        // flpDugmeler
        //
        flpDugmeler.Controls.Add(_coz);
        flpDugmeler.Controls.Add(_uygula);
        flpDugmeler.AutoSize = true;
        flpDugmeler.FlowDirection = FlowDirection.LeftToRight;
        flpDugmeler.Location = new Point(12, 700);
        flpDugmeler.Margin = new Padding(0, 10, 0, 0);
        flpDugmeler.Size = new Size(282, 36);
        flpDugmeler.Name = "flpDugmeler";
        //
        // _coz
        //
        _coz.Location = new Point(3, 3);
        _coz.Size = new Size(120, 30);
        _coz.Text = "ÇÖZ";
        _coz.Click += _coz_Click;
        _coz.Name = "_coz";
        //
        // _uygula
        //
        _uygula.Enabled = false;
        _uygula.Location = new Point(129, 3);
        _uygula.Size = new Size(150, 30);
        _uygula.Text = "KESİTİ UYGULA";
        _uygula.Click += _uygula_Click;
        _uygula.Name = "_uygula";
        //
        // RetainingSihirbazForm
        //
        ClientSize = new Size(1044, 681);
        Controls.Add(pnlSag);
        Controls.Add(flpSol);
        Name = "RetainingSihirbazForm";
        MinimumSize = new Size(900, 600);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Tasarım Sihirbazı — ön boyutlandırma";
        ((System.ComponentModel.ISupportInitialize)_adim).EndInit();
        ((System.ComponentModel.ISupportInitialize)_hnet).EndInit();
        ((System.ComponentModel.ISupportInitialize)_sds).EndInit();
        ((System.ComponentModel.ISupportInitialize)_onSinir).EndInit();
        ((System.ComponentModel.ISupportInitialize)_arkaSinir).EndInit();
        ((System.ComponentModel.ISupportInitialize)_dfSinir).EndInit();
        ((System.ComponentModel.ISupportInitialize)_tepeSinir).EndInit();
        ((System.ComponentModel.ISupportInitialize)_sursarj).EndInit();
        ((System.ComponentModel.ISupportInitialize)_kutuG).EndInit();
        ((System.ComponentModel.ISupportInitialize)_kutuY).EndInit();
        ((System.ComponentModel.ISupportInitialize)_kutuU).EndInit();
        pnlNot.ResumeLayout(false);
        pnlNot.PerformLayout();
        flpSatirTip.ResumeLayout(false);
        flpSatirTip.PerformLayout();
        flpSatirHnet.ResumeLayout(false);
        flpSatirHnet.PerformLayout();
        flpSatirSds.ResumeLayout(false);
        flpSatirSds.PerformLayout();
        flpSatirR.ResumeLayout(false);
        flpSatirR.PerformLayout();
        flpSatirOnSinir.ResumeLayout(false);
        flpSatirOnSinir.PerformLayout();
        flpSatirArkaSinir.ResumeLayout(false);
        flpSatirArkaSinir.PerformLayout();
        flpSatirDfSinir.ResumeLayout(false);
        flpSatirDfSinir.PerformLayout();
        flpSatirTepeSinir.ResumeLayout(false);
        flpSatirTepeSinir.PerformLayout();
        flpSatirKutuG.ResumeLayout(false);
        flpSatirKutuG.PerformLayout();
        flpSatirKutuY.ResumeLayout(false);
        flpSatirKutuY.PerformLayout();
        flpSatirKutuU.ResumeLayout(false);
        flpSatirKutuU.PerformLayout();
        tabKesit.ResumeLayout(false);
        tabKesit.PerformLayout();
        tabAdim.ResumeLayout(false);
        tabAdim.PerformLayout();
        tabKabul.ResumeLayout(false);
        tabKabul.PerformLayout();
        flpDuvar.ResumeLayout(false);
        flpDuvar.PerformLayout();
        flpDeprem.ResumeLayout(false);
        flpDeprem.PerformLayout();
        flpSinirlar.ResumeLayout(false);
        flpSinirlar.PerformLayout();
        flpZemin.ResumeLayout(false);
        flpZemin.PerformLayout();
        flpSatirSursarj.ResumeLayout(false);
        flpSatirSursarj.PerformLayout();
        flpKutu.ResumeLayout(false);
        flpKutu.PerformLayout();
        tabSag.ResumeLayout(false);
        grpDuvar.ResumeLayout(false);
        grpDuvar.PerformLayout();
        grpDeprem.ResumeLayout(false);
        grpDeprem.PerformLayout();
        grpSinirlar.ResumeLayout(false);
        grpSinirlar.PerformLayout();
        grpZemin.ResumeLayout(false);
        grpZemin.PerformLayout();
        _kutuKutu.ResumeLayout(false);
        _kutuKutu.PerformLayout();
        flpDugmeler.ResumeLayout(false);
        flpDugmeler.PerformLayout();
        pnlSag.ResumeLayout(false);
        pnlSag.PerformLayout();
        flpSol.ResumeLayout(false);
        flpSol.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Captures Cursor.Current in its field initializer, which runs before the constructor body
    /// switches to the wait cursor, and puts it back in Dispose.
    /// </summary>
    private sealed class WaitCursorScope : IDisposable
    {
        private readonly Cursor _eski = Cursor.Current;

        public WaitCursorScope()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _eski;
        }
    }
}
