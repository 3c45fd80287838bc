/*
 * Loads a VeriRaporuAyarlari into a fixed-size dialog when the form loads, and writes it back only
 * when the caller invokes ApplyTo. InitializeComponent builds the controls and hooks Load to
 * Yuklendi and the save button to Kaydet, which only closes the dialog with OK. The caller decides
 * whether to apply, usually after ShowDialog returns OK. The regulation panel exists only after
 * Load, so ApplyTo leaves that setting alone when the form was never shown.
 */
using Dialogs;
using Localization;
using VeriRaporu.Model;
using VeriRaporu.Rapor;

namespace VeriRaporu.Ui;

/// <summary>
/// Veri Raporu Ayarları penceresi. Üstte Tasarım Yönetmeliği paneli yer alır. Altında sırasıyla
/// Log, Laboratuvar (SPT), Sunum Şablonu ve Sunum Dağılımı grupları bulunur. En altta onay ve
/// kapatma butonları vardır.
/// </summary>
public sealed class AyarlarPenceresi : Form
{
    /// <summary>
    /// Read only in Yuklendi to fill the controls. ApplyTo writes to its own argument, which need
    /// not be this object.
    /// </summary>
    private readonly VeriRaporuAyarlari _ayarlar;
    /// <summary>
    /// Folder whose template list fills the template combo.
    /// </summary>
    private readonly string _sablonKlasoru;
    private RegulationPanel _paneli = null!;

    /// <summary>
    /// Empty placeholder at the top of the form. The regulation panel is added into it at load and
    /// takes its 560 px width.
    /// </summary>
    private Panel _yonetmelikPaneli = null!;
    private GroupBox _grupLog = null!;
    private Label _lblLogOlcegi = null!;
    private ComboBox _comboLog = null!;
    private CheckBox _chkEk5 = null!;
    private GroupBox _grupLab = null!;
    private Label _lblStandart = null!;
    private TextBox _txtStandart = null!;
    private Label _lblKuyuCapi = null!;
    private TextBox _txtKuyuCapi = null!;
    private Label _lblEnerji = null!;
    private TextBox _txtEnerji = null!;
    private Label _lblAlici = null!;
    private TextBox _txtAlici = null!;
    private Label _lblKilif = null!;
    private TextBox _txtKilif = null!;
    private Label _lblLabNotu = null!;
    private GroupBox _grupSablon = null!;
    private Label _lblSablon = null!;
    private ComboBox _comboSablon = null!;
    private Label _lblSablonNotu = null!;
    private GroupBox _grupSunum = null!;
    private Label _lblBirim = null!;
    private ComboBox _comboBirim = null!;
    private Label _lblLab = null!;
    private ComboBox _comboLab = null!;
    private Panel _altPanel = null!;
    private Button _btnKaydet = null!;
    private Button _btnKapat = null!;

    public AyarlarPenceresi(VeriRaporuAyarlari ayarlar, string sablonKlasoru)
    {
        InitializeComponent();
        _ayarlar = ayarlar;
        _sablonKlasoru = sablonKlasoru;
    }

    private void Yuklendi(object? sender, EventArgs e)
    {
        // Built on Load rather than in InitializeComponent, because the settings are assigned only
        // after InitializeComponent returns. Until Load runs, _paneli stays null.
        _paneli = new RegulationPanel(
            QuadeLin.Ortak.YonetmelikKapsami.VeriRaporu, _ayarlar.TasarimYonetmeligi,
            genislik: _yonetmelikPaneli.Width, baslik: false);
        _yonetmelikPaneli.Controls.Add(_paneli);

        // Any stored scale snaps to one of three entries, e.g. 25 → 20 mm/m, 4 → 5, 15 → 10.
        // Saving writes back the snapped value.
        _comboLog.SelectedIndex = _ayarlar.LogOlcegiMmPerM >= 19 ? 0
            : _ayarlar.LogOlcegiMmPerM <= 6 ? 2 : 1;
        _chkEk5.Checked = _ayarlar.LogEk5TabloKipi;
        // Stored strings are shown exactly as saved. Trimming happens only when ApplyTo writes
        // them back.
        _txtStandart.Text = _ayarlar.SptStandardi;
        _txtKuyuCapi.Text = _ayarlar.SptKuyuCapiMm;
        _txtEnerji.Text = _ayarlar.SptEnerjiOrani;
        _txtAlici.Text = _ayarlar.SptNumuneAlici;
        _txtKilif.Text = _ayarlar.SptKilif;

        // Combo'da şablon klasöründeki şablonlar listelenir; hiç yoksa gömülü şablon adı konur.
        _comboSablon.Items.Clear();
        foreach (string sablon in SablonKurucu.SablonlariListele(_sablonKlasoru))
        {
            _comboSablon.Items.Add(sablon);
        }

        // The fallback keeps the list non-empty, so index 0 below is always valid.
        if (_comboSablon.Items.Count == 0)
        {
            _comboSablon.Items.Add(VeriRaporu.Cizim.SablonKatmanlari.HazirGomuluSablon);
        }

        // IndexOf compares with string equality, so the saved name must match an entry exactly,
        // including case, to stay selected.
        int seciliSablon = _comboSablon.Items.IndexOf(_ayarlar.SablonAdi);
        // A saved name that is not in the list falls back to the first entry.
        _comboSablon.SelectedIndex = seciliSablon >= 0 ? seciliSablon : 0;
        // Each combo holds three items, so out-of-range values show as the nearest end.
        _comboBirim.SelectedIndex = Math.Clamp((int)_ayarlar.BirimlerSunumu, 0, 2);
        _comboLab.SelectedIndex = Math.Clamp((int)_ayarlar.LabSunumu, 0, 2);
        FormDecorator.um(this);
    }

    private void Kaydet(object? sender, EventArgs e)
    {
        // Setting OK makes ShowDialog report a save. The close button and Esc return Cancel
        // instead.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>Formdaki kullanıcı değerlerini ayarlar nesnesine yazar.</summary>
    public void ApplyTo(VeriRaporuAyarlari ayarlar)
    {
        // If the form was never loaded, the regulation setting is left unchanged.
        if (_paneli is not null)
        {
            ayarlar.TasarimYonetmeligi = _paneli.GetSelectedValue();
        }

        // Inverse of the mapping in Yuklendi: 0 → 20, 2 → 5, anything else (including -1) → 10.
        ayarlar.LogOlcegiMmPerM = _comboLog.SelectedIndex switch { 0 => 20, 2 => 5, _ => 10 };
        ayarlar.LogEk5TabloKipi = _chkEk5.Checked;
        // Leading and trailing spaces are dropped, so a field holding only spaces is saved as an
        // empty string.
        ayarlar.SptStandardi = _txtStandart.Text.Trim();
        ayarlar.SptKuyuCapiMm = _txtKuyuCapi.Text.Trim();
        ayarlar.SptEnerjiOrani = _txtEnerji.Text.Trim();
        ayarlar.SptNumuneAlici = _txtAlici.Text.Trim();
        ayarlar.SptKilif = _txtKilif.Text.Trim();
        ayarlar.SablonAdi = Convert.ToString(_comboSablon.SelectedItem)
            ?? VeriRaporu.Cizim.SablonKatmanlari.HazirGomuluSablon;
        // -1 (no selection) keeps the previous value.
        if (_comboBirim.SelectedIndex >= 0)
        {
            // The index is cast straight to RaporSunumu, so the three combo entries must stay in
            // the order of its values 0 to 2, the same range Yuklendi clamps to.
            ayarlar.BirimlerSunumu = (RaporSunumu)_comboBirim.SelectedIndex;
        }

        if (_comboLab.SelectedIndex >= 0)
        {
            ayarlar.LabSunumu = (RaporSunumu)_comboLab.SelectedIndex;
        }
    }

    /// <summary>
    /// Creates every control first, then suspends layout on each container while it is placed, and
    /// resumes it at the end. Positions are fixed pixels: the regulation panel sits at y 12, and
    /// the four groups below it start at y 128, 220, 424 and 516 in a 592×664 client area. The
    /// button row docks at the bottom, and Esc maps to the close button.
    /// </summary>
    private void InitializeComponent()
    {
        _yonetmelikPaneli = new Panel();
        _grupLog = new GroupBox();
        _lblLogOlcegi = new Label();
        _comboLog = new ComboBox();
        _chkEk5 = new CheckBox();
        _grupLab = new GroupBox();
        _lblStandart = new Label();
        _txtStandart = new TextBox();
        _lblKuyuCapi = new Label();
        _txtKuyuCapi = new TextBox();
        _lblEnerji = new Label();
        _txtEnerji = new TextBox();
        _lblAlici = new Label();
        _txtAlici = new TextBox();
        _lblKilif = new Label();
        _txtKilif = new TextBox();
        _lblLabNotu = new Label();
        _grupSablon = new GroupBox();
        _lblSablon = new Label();
        _comboSablon = new ComboBox();
        _lblSablonNotu = new Label();
        _grupSunum = new GroupBox();
        _lblBirim = new Label();
        _comboBirim = new ComboBox();
        _lblLab = new Label();
        _comboLab = new ComboBox();
        _altPanel = new Panel();
        _btnKaydet = new Button();
        _btnKapat = new Button();

        var baslikRengi = Color.FromArgb(31, 55, 79);
        var yaziRengi = Color.FromArgb(44, 62, 80);
        var notRengi = Color.FromArgb(110, 120, 130);

        _grupLog.SuspendLayout();
        _grupLab.SuspendLayout();
        _grupSablon.SuspendLayout();
        _grupSunum.SuspendLayout();
        _altPanel.SuspendLayout();
        SuspendLayout();

        // Tasarım Yönetmeliği paneli
        _yonetmelikPaneli.Location = new Point(16, 12);
        _yonetmelikPaneli.Size = new Size(560, 110);
        _yonetmelikPaneli.Name = UiText.ap();

        // Log grubu
        _grupLog.Location = new Point(16, 128);
        _grupLog.Size = new Size(560, 84);
        _grupLog.Name = UiText.aQ();
        _grupLog.Text = UiText.aq();
        _grupLog.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _grupLog.ForeColor = baslikRengi;
        _grupLog.Controls.Add(_lblLogOlcegi);
        _grupLog.Controls.Add(_comboLog);
        _grupLog.Controls.Add(_chkEk5);

        _lblLogOlcegi.Location = new Point(12, 26);
        _lblLogOlcegi.Size = new Size(150, 22);
        _lblLogOlcegi.Text = UiText.ar();
        _lblLogOlcegi.Name = UiText.aS();
        _lblLogOlcegi.Font = new Font(UiText.n(), 9f);
        _lblLogOlcegi.ForeColor = yaziRengi;
        _lblLogOlcegi.TextAlign = ContentAlignment.MiddleLeft;

        _comboLog.Location = new Point(170, 26);
        _comboLog.Size = new Size(200, 23);
        _comboLog.Name = UiText.@as();
        _comboLog.DropDownStyle = ComboBoxStyle.DropDownList;
        _comboLog.Font = new Font(UiText.n(), 9f);
        _comboLog.Items.AddRange(new object[] { UiText.aT(), UiText.at(), UiText.aU() });

        _chkEk5.Location = new Point(12, 54);
        _chkEk5.Size = new Size(530, 22);
        _chkEk5.Name = UiText.au();
        _chkEk5.Text = UiText.aV();
        _chkEk5.Font = new Font(UiText.n(), 9f);
        _chkEk5.ForeColor = yaziRengi;

        // Laboratuvar (SPT) grubu
        _grupLab.Location = new Point(16, 220);
        _grupLab.Size = new Size(560, 196);
        _grupLab.Name = UiText.av();
        _grupLab.Text = UiText.aW();
        _grupLab.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _grupLab.ForeColor = baslikRengi;
        _grupLab.Controls.Add(_lblStandart);
        _grupLab.Controls.Add(_txtStandart);
        _grupLab.Controls.Add(_lblKuyuCapi);
        _grupLab.Controls.Add(_txtKuyuCapi);
        _grupLab.Controls.Add(_lblEnerji);
        _grupLab.Controls.Add(_txtEnerji);
        _grupLab.Controls.Add(_lblAlici);
        _grupLab.Controls.Add(_txtAlici);
        _grupLab.Controls.Add(_lblKilif);
        _grupLab.Controls.Add(_txtKilif);
        _grupLab.Controls.Add(_lblLabNotu);

        _lblStandart.Location = new Point(12, 26);
        _lblStandart.Size = new Size(150, 22);
        _lblStandart.Text = UiText.aw();
        _lblStandart.Name = UiText.aX();
        _lblStandart.Font = new Font(UiText.n(), 9f);
        _lblStandart.ForeColor = yaziRengi;
        _lblStandart.TextAlign = ContentAlignment.MiddleLeft;

        _txtStandart.Location = new Point(170, 26);
        _txtStandart.Size = new Size(370, 23);
        _txtStandart.Name = UiText.ax();
        _txtStandart.Font = new Font(UiText.n(), 9f);

        _lblKuyuCapi.Location = new Point(12, 54);
        _lblKuyuCapi.Size = new Size(150, 22);
        _lblKuyuCapi.Text = UiText.aY();
        _lblKuyuCapi.Name = UiText.ay();
        _lblKuyuCapi.Font = new Font(UiText.n(), 9f);
        _lblKuyuCapi.ForeColor = yaziRengi;
        _lblKuyuCapi.TextAlign = ContentAlignment.MiddleLeft;

        _txtKuyuCapi.Location = new Point(170, 54);
        _txtKuyuCapi.Size = new Size(370, 23);
        _txtKuyuCapi.Name = UiText.aZ();
        _txtKuyuCapi.Font = new Font(UiText.n(), 9f);

        _lblEnerji.Location = new Point(12, 82);
        _lblEnerji.Size = new Size(150, 22);
        _lblEnerji.Text = UiText.az();
        _lblEnerji.Name = UiText.BA();
        _lblEnerji.Font = new Font(UiText.n(), 9f);
        _lblEnerji.ForeColor = yaziRengi;
        _lblEnerji.TextAlign = ContentAlignment.MiddleLeft;

        _txtEnerji.Location = new Point(170, 82);
        _txtEnerji.Size = new Size(370, 23);
        _txtEnerji.Name = UiText.Ba();
        _txtEnerji.Font = new Font(UiText.n(), 9f);

        _lblAlici.Location = new Point(12, 110);
        _lblAlici.Size = new Size(150, 22);
        _lblAlici.Text = UiText.BB();
        _lblAlici.Name = UiText.Bb();
        _lblAlici.Font = new Font(UiText.n(), 9f);
        _lblAlici.ForeColor = yaziRengi;
        _lblAlici.TextAlign = ContentAlignment.MiddleLeft;

        _txtAlici.Location = new Point(170, 110);
        _txtAlici.Size = new Size(370, 23);
        _txtAlici.Name = UiText.BC();
        _txtAlici.Font = new Font(UiText.n(), 9f);

        _lblKilif.Location = new Point(12, 138);
        _lblKilif.Size = new Size(150, 22);
        _lblKilif.Text = UiText.Bc();
        _lblKilif.Name = UiText.BD();
        _lblKilif.Font = new Font(UiText.n(), 9f);
        _lblKilif.ForeColor = yaziRengi;
        _lblKilif.TextAlign = ContentAlignment.MiddleLeft;

        _txtKilif.Location = new Point(170, 138);
        _txtKilif.Size = new Size(370, 23);
        _txtKilif.Name = UiText.Bd();
        _txtKilif.Font = new Font(UiText.n(), 9f);

        _lblLabNotu.Location = new Point(12, 166);
        _lblLabNotu.Size = new Size(530, 22);
        _lblLabNotu.Name = UiText.BE();
        _lblLabNotu.Text = UiText.Be();
        _lblLabNotu.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic);
        _lblLabNotu.ForeColor = notRengi;
        _lblLabNotu.TextAlign = ContentAlignment.MiddleLeft;

        // Sunum Şablonu grubu
        _grupSablon.Location = new Point(16, 424);
        _grupSablon.Size = new Size(560, 84);
        _grupSablon.Name = UiText.BF();
        _grupSablon.Text = UiText.Bf();
        _grupSablon.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _grupSablon.ForeColor = baslikRengi;
        _grupSablon.Controls.Add(_lblSablon);
        _grupSablon.Controls.Add(_comboSablon);
        _grupSablon.Controls.Add(_lblSablonNotu);

        _lblSablon.Location = new Point(12, 26);
        _lblSablon.Size = new Size(150, 22);
        _lblSablon.Text = UiText.BG();
        _lblSablon.Name = UiText.Bg();
        _lblSablon.Font = new Font(UiText.n(), 9f);
        _lblSablon.ForeColor = yaziRengi;
        _lblSablon.TextAlign = ContentAlignment.MiddleLeft;

        _comboSablon.Location = new Point(170, 26);
        _comboSablon.Size = new Size(370, 23);
        _comboSablon.Name = UiText.BH();
        _comboSablon.DropDownStyle = ComboBoxStyle.DropDownList;
        _comboSablon.Font = new Font(UiText.n(), 9f);

        _lblSablonNotu.Location = new Point(12, 54);
        _lblSablonNotu.Size = new Size(530, 22);
        _lblSablonNotu.Name = UiText.Bh();
        _lblSablonNotu.Text = UiText.BI();
        _lblSablonNotu.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic);
        _lblSablonNotu.ForeColor = notRengi;
        _lblSablonNotu.TextAlign = ContentAlignment.MiddleLeft;

        // Sunum Dağılımı grubu
        _grupSunum.Location = new Point(16, 516);
        _grupSunum.Size = new Size(560, 84);
        _grupSunum.Name = UiText.Bi();
        _grupSunum.Text = UiText.BJ();
        _grupSunum.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _grupSunum.ForeColor = baslikRengi;
        _grupSunum.Controls.Add(_lblBirim);
        _grupSunum.Controls.Add(_comboBirim);
        _grupSunum.Controls.Add(_lblLab);
        _grupSunum.Controls.Add(_comboLab);

        _lblBirim.Location = new Point(12, 26);
        _lblBirim.Size = new Size(150, 22);
        _lblBirim.Text = UiText.Bj();
        _lblBirim.Name = UiText.BK();
        _lblBirim.Font = new Font(UiText.n(), 9f);
        _lblBirim.ForeColor = yaziRengi;
        _lblBirim.TextAlign = ContentAlignment.MiddleLeft;

        _comboBirim.Location = new Point(170, 26);
        _comboBirim.Size = new Size(370, 23);
        _comboBirim.Name = UiText.Bk();
        _comboBirim.DropDownStyle = ComboBoxStyle.DropDownList;
        _comboBirim.Font = new Font(UiText.n(), 9f);
        _comboBirim.Items.AddRange(new object[] { UiText.BL(), UiText.Bl(), UiText.BM() });

        _lblLab.Location = new Point(12, 54);
        _lblLab.Size = new Size(150, 22);
        _lblLab.Text = UiText.Bm();
        _lblLab.Name = UiText.BN();
        _lblLab.Font = new Font(UiText.n(), 9f);
        _lblLab.ForeColor = yaziRengi;
        _lblLab.TextAlign = ContentAlignment.MiddleLeft;

        _comboLab.Location = new Point(170, 54);
        _comboLab.Size = new Size(370, 23);
        _comboLab.Name = UiText.Bn();
        _comboLab.DropDownStyle = ComboBoxStyle.DropDownList;
        _comboLab.Font = new Font(UiText.n(), 9f);
        _comboLab.Items.AddRange(new object[] { UiText.BL(), UiText.Bl(), UiText.BM() });

        // Onay satırı
        _altPanel.Dock = DockStyle.Bottom;
        _altPanel.Height = 52;
        _altPanel.Name = UiText.BO();
        _altPanel.Padding = new Padding(16, 10, 16, 10);
        _altPanel.Controls.Add(_btnKapat);
        _altPanel.Controls.Add(_btnKaydet);

        _btnKaydet.Dock = DockStyle.Right;
        _btnKaydet.Width = 120;
        _btnKaydet.Text = UiText.r();
        _btnKaydet.Name = UiText.Bo();
        _btnKaydet.FlatStyle = FlatStyle.Flat;
        _btnKaydet.FlatAppearance.BorderSize = 0;
        _btnKaydet.BackColor = Color.FromArgb(39, 120, 181);
        _btnKaydet.ForeColor = Color.White;
        _btnKaydet.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _btnKaydet.Cursor = Cursors.Hand;
        _btnKaydet.Click += Kaydet;

        _btnKapat.Dock = DockStyle.Right;
        _btnKapat.Width = 100;
        _btnKapat.Text = UiText.aC();
        _btnKapat.Name = UiText.BP();
        _btnKapat.FlatStyle = FlatStyle.Flat;
        _btnKapat.FlatAppearance.BorderSize = 0;
        _btnKapat.BackColor = baslikRengi;
        _btnKapat.ForeColor = Color.White;
        _btnKapat.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        _btnKapat.Cursor = Cursors.Hand;
        _btnKapat.DialogResult = DialogResult.Cancel;

        // Pencere
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(592, 664);
        Controls.Add(_yonetmelikPaneli);
        Controls.Add(_grupLog);
        Controls.Add(_grupLab);
        Controls.Add(_grupSablon);
        Controls.Add(_grupSunum);
        Controls.Add(_altPanel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Font = new Font(UiText.n(), 9f);
        Name = UiText.Bp();
        Text = UiText.BQ();
        CancelButton = _btnKapat;
        AcceptButton = _btnKaydet;
        Load += Yuklendi;

        _grupLog.ResumeLayout(false);
        _grupLab.ResumeLayout(false);
        _grupLab.PerformLayout();
        _grupSablon.ResumeLayout(false);
        _grupSunum.ResumeLayout(false);
        _altPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
