/*
 * Builds the well-group tab's control tree. A scrolling left panel holds the input fields, two
 * editable grids (excavation corners and wells) and the action buttons. The rest is split
 * horizontally, with the plan canvas on top and, below it, a vertical split of a read-only result
 * grid and a notes box. Almost every input's Leave, CheckedChanged, SelectedIndexChanged or grid
 * cell/row event feeds the shared Proje_KuyuDegisti handler, while the three buttons get their own
 * click handlers.
 */
using QuadeLin.Garnerex.Ui;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class KuyuGrubuSekmesi
{
    private IContainer? components;
    private Label _lBaslik;
    private Panel _panelSol;
    private SplitContainer _ustSplit;
    private SplitContainer _anaSplit;
    private Label _lAkifer;
    private Label _lTur;
    private ComboBox _cbTur;
    private Label _lKM;
    private TextBox _nbKM;
    private Button _ParaBul;
    private Label _lSu;
    private TextBox _nbSu;
    private Label _lTaban;
    private TextBox _nbTaban;
    private Label _lUst;
    private TextBox _nbUst;
    private Label _lUstAciklama;
    private Label _lR;
    private TextBox _nbR;
    private Label _lRAciklama;
    private Label _lT;
    private TextBox _nbT;
    private Label _lTAciklama;
    private Label _lDep;
    private TextBox _nbDep;
    private Label _lDepAciklama;
    private Label _lKazi;
    private DataGridView _gKazi;
    private DataGridViewTextBoxColumn _kXK;
    private DataGridViewTextBoxColumn _kYK;
    private Label _lHedef;
    private TextBox _nbHedef;
    private Label _aciklHedef;
    private Label _lKuyu;
    private RadioButton _rbVerilen;
    private RadioButton _rbTasarim;
    private Label _lKuyuSayisi;
    private TextBox _nbKuyuSayisi;
    private Label _lKenar;
    private TextBox _nbKenar;
    private Label _lYaricap;
    private TextBox _nbYaricap;
    private DataGridView _gKuyu;
    private DataGridViewTextBoxColumn _kAd;
    private DataGridViewTextBoxColumn _kXK2;
    private DataGridViewTextBoxColumn _kYK2;
    private DataGridViewTextBoxColumn _kQ;
    private DataGridViewTextBoxColumn _kR;
    private Label _lSinir;
    private ComboBox _cbSinir;
    private Label _lA;
    private TextBox _nbAx;
    private TextBox _nbAy;
    private Label _lB;
    private TextBox _nbBx;
    private TextBox _nbBy;
    private Button _bHesapla;
    private Button _bDegiskenYap;
    private Button _bDxf;
    private Label _dgkPanel;
    private DataGridView _gSonuc;
    private DataGridViewTextBoxColumn _kAdS;
    private DataGridViewTextBoxColumn _kQS;
    private DataGridViewTextBoxColumn _kDusum;
    private DataGridViewTextBoxColumn _kKap;
    private DataGridViewTextBoxColumn _kDurum;
    private RichTextBox _lBilgi;
    private PlanKuyuTuvali _tali;

    /// <summary>
    /// Only the components container is disposed here; child controls are disposed by the base
    /// class through the Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The BeginInit and SuspendLayout calls pair with the EndInit and ResumeLayout calls at the
    /// end, so layout runs once after every control is built. The fill split is added before the
    /// left panel and the title so that docking gives it only the space those two leave over. The
    /// SplitterDistance values set here are replaced by the size handlers in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _ustSplit = new SplitContainer();
        _anaSplit = new SplitContainer();
        // Etiketler
        _lBaslik = new Label { Dock = DockStyle.Top, Height = 34, ForeColor = Color.FromArgb(28, 86, 148),
            Font = new Font(Tema.Font, 10F), Name = "lpe07ba011", Padding = new Padding(8, 8, 0, 0), Text = "GARNEREX.Sekmeler.KuyuGrubu.Baslik" };
        _panelSol = new Panel { Dock = DockStyle.Left, Width = 480, Name = "pnl_0371d16b", AutoScroll = true };
        _panelSol.SuspendLayout();
        ((ISupportInitialize)_ustSplit).BeginInit();
        _ustSplit.Panel1.SuspendLayout();
        _ustSplit.Panel2.SuspendLayout();
        _ustSplit.SuspendLayout();
        ((ISupportInitialize)_anaSplit).BeginInit();
        _anaSplit.Panel1.SuspendLayout();
        _anaSplit.Panel2.SuspendLayout();
        _anaSplit.SuspendLayout();
        SuspendLayout();
        _lAkifer = new Label { Text = "GARNEREX.Sekmeler.KuyuGrubu.Akifer", Location = new Point(8, 6), Size = new Size(440, 18),
            Font = new Font(Tema.Font, 9F), ForeColor = Color.FromArgb(28, 86, 148), Name = "lbl_b8e19715" };
        _lTur = new Label { Location = new Point(8, 31), Size = new Size(160, 18), Name = "lbl_f249c574", Text = "GARNEREX.Sekmeler.KuyuGrubu.Tur" };
        _cbTur = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(170, 28), Size = new Size(270, 23), Name = "cbTur" };
        _cbTur.Items.AddRange(new object[] { "GARNEREX.Sekmeler.KuyuGrubu.Tur.G0", "GARNEREX.Sekmeler.KuyuGrubu.Tur.G1" });
        _cbTur.SelectedIndexChanged += Proje_KuyuDegisti;
        _lKM = new Label { Location = new Point(8, 59), Size = new Size(160, 18), Name = "lblKx", Text = "GARNEREX.Sekmeler.KuyuGrubu.AkKM" };
        _nbKM = new TextBox { Location = new Point(170, 56), Size = new Size(110, 23), Name = "nbKx" };
        _nbKM.Leave += Proje_KuyuDegisti;
        _ParaBul = new Button { Location = new Point(290, 55), Size = new Size(150, 26), Name = "ParaBul", Text = "GARNEREX.Sekmeler.KuyuGrubu.KesittenAl" };
        _ParaBul.Click += B_KesittenTureti_Click;
        _lSu = new Label { Location = new Point(8, 87), Size = new Size(160, 18), Name = "lSu", Text = "GARNEREX.Sekmeler.KuyuGrubu.SuKotu" };
        _nbSu = new TextBox { Location = new Point(170, 84), Size = new Size(110, 23), Name = "nbSu" };
        _nbSu.Leave += Proje_KuyuDegisti;
        _lTaban = new Label { Location = new Point(8, 115), Size = new Size(160, 18), Name = "lTab", Text = "GARNEREX.Sekmeler.KuyuGrubu.TabanKotu" };
        _nbTaban = new TextBox { Location = new Point(170, 112), Size = new Size(110, 23), Name = "nbTab" };
        _nbTaban.Leave += Proje_KuyuDegisti;
        _lUst = new Label { Location = new Point(8, 143), Size = new Size(160, 18), Name = "lUst", Text = "GARNEREX.Sekmeler.KuyuGrubu.UstKotu" };
        _nbUst = new TextBox { Location = new Point(170, 140), Size = new Size(110, 23), Name = "nbUst" };
        _nbUst.Leave += Proje_KuyuDegisti;
        _lUstAciklama = new Label { Location = new Point(290, 143), Size = new Size(160, 18), Name = "luI", Text = "GARNEREX.Sekmeler.KuyuGrubu.BosalmaMaks", ForeColor = Color.FromArgb(118, 126, 136) };
        _lR = new Label { Location = new Point(8, 171), Size = new Size(160, 18), Name = "lblR", Text = "GARNEREX.Sekmeler.KuyuGrubu.EtkiR" };
        _nbR = new TextBox { Location = new Point(170, 168), Size = new Size(110, 23), Name = "nbR" };
        _nbR.Leave += Proje_KuyuDegisti;
        _lRAciklama = new Label { Location = new Point(290, 171), Size = new Size(160, 18), Name = "lblRI", Text = "GARNEREX.Sekmeler.KuyuGrubu.YaricapAcik", ForeColor = Color.FromArgb(118, 126, 136) };
        _lT = new Label { Location = new Point(8, 199), Size = new Size(160, 18), Name = "lblT", Text = "GARNEREX.Sekmeler.KuyuGrubu.ZamanGun" };
        _nbT = new TextBox { Location = new Point(170, 196), Size = new Size(110, 23), Name = "nbT" };
        _nbT.Leave += Proje_KuyuDegisti;
        _lTAciklama = new Label { Location = new Point(290, 199), Size = new Size(160, 18), Name = "lblTI", Text = "GARNEREX.Sekmeler.KuyuGrubu.OtomSure", ForeColor = Color.FromArgb(118, 126, 136) };
        _lDep = new Label { Location = new Point(8, 227), Size = new Size(160, 18), Name = "lblS", Text = "GARNEREX.Sekmeler.KuyuGrubu.Depolama" };
        _nbDep = new TextBox { Location = new Point(170, 224), Size = new Size(110, 23), Name = "nbS" };
        _nbDep.Leave += Proje_KuyuDegisti;
        _lDepAciklama = new Label { Location = new Point(290, 227), Size = new Size(160, 18), Name = "lblSI", Text = "GARNEREX.Sekmeler.KuyuGrubu.Depsz", ForeColor = Color.FromArgb(118, 126, 136) };
        _lKazi = new Label { Location = new Point(8, 260), Size = new Size(440, 18), Name = "lblKaz", Text = "GARNEREX.Sekmeler.KuyuGrubu.KaziCoKxCok",
            Font = new Font(Tema.Font, 9F), ForeColor = Color.FromArgb(28, 86, 148) };
        _gKazi = new DataGridView
        {
            AllowUserToAddRows = true, AllowUserToResizeRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = Color.White, ColumnHeadersDefaultCellStyle = { Font = new Font(Tema.Font, 9F), WrapMode = DataGridViewTriState.True },
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize, EnableHeadersVisualStyles = false,
            RowHeadersWidth = 24, Location = new Point(8, 282), Size = new Size(210, 140), Name = "gKazi",
        };
        ((ISupportInitialize)_gKazi).BeginInit();
        _kXK = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.X", FillWeight = 50, Name = "c_9ad800c7", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kYK = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.Y", FillWeight = 50, Name = "c_7c1a0173", SortMode = DataGridViewColumnSortMode.NotSortable };
        _gKazi.Columns.AddRange(_kXK, _kYK);
        _gKazi.CellValueChanged += Proje_KuyuDegisti; _gKazi.RowsRemoved += Proje_KuyuDegisti;
        _lHedef = new Label { Location = new Point(230, 284), Size = new Size(210, 18), Name = "lbl_99ad30a8", Text = "GARNEREX.Sekmeler.KuyuGrubu.HedefSuKotu" };
        _nbHedef = new TextBox { Location = new Point(230, 304), Size = new Size(110, 23), Name = "txt_eb34f329" };
        _nbHedef.Leave += Proje_KuyuDegisti;
        _aciklHedef = new Label { Text = "GARNEREX.Sekmeler.KuyuGrubu.Pencer", Location = new Point(230, 332), Size = new Size(210, 90),
            ForeColor = Color.FromArgb(118, 126, 136), Name = "lbl_b521c55c" };
        _lKuyu = new Label { Location = new Point(8, 432), Size = new Size(440, 18), Name = "lblKuyu", Text = "GARNEREX.Sekmeler.KuyuGrubu.Kuyular",
            Font = new Font(Tema.Font, 9F), ForeColor = Color.FromArgb(28, 86, 148) };
        _rbVerilen = new RadioButton { AutoSize = true, Location = new Point(8, 454), Name = "rbVer", Text = "GARNEREX.Sekmeler.KuyuGrubu.Verilen" };
        _rbVerilen.CheckedChanged += Proje_KuyuDegisti;
        _rbTasarim = new RadioButton { AutoSize = true, Location = new Point(8, 478), Name = "rbTas", Text = "GARNEREX.Sekmeler.KuyuGrubu.Tasarim" };
        _rbTasarim.CheckedChanged += Proje_KuyuDegisti;
        _lKuyuSayisi = new Label { Location = new Point(8, 507), Size = new Size(100, 18), Name = "lblAd", Text = "GARNEREX.Sekmeler.KuyuGrubu.KuyuAd" };
        _nbKuyuSayisi = new TextBox { Location = new Point(110, 504), Size = new Size(50, 23), Name = "nbAd" };
        _nbKuyuSayisi.Leave += Proje_KuyuDegisti;
        _lKenar = new Label { Location = new Point(170, 507), Size = new Size(120, 18), Name = "lKen", Text = "GARNEREX.Sekmeler.KuyuGrubu.KenaRUzak" };
        _nbKenar = new TextBox { Location = new Point(292, 504), Size = new Size(50, 23), Name = "nbKen" };
        _nbKenar.Leave += Proje_KuyuDegisti;
        _lYaricap = new Label { Location = new Point(8, 535), Size = new Size(100, 18), Name = "lblYr", Text = "GARNEREX.Sekmeler.KuyuGrubu.Yaricap" };
        _nbYaricap = new TextBox { Location = new Point(110, 532), Size = new Size(50, 23), Name = "nbYr" };
        _nbYaricap.Leave += Proje_KuyuDegisti;
        _gKuyu = new DataGridView
        {
            AllowUserToAddRows = true, AllowUserToResizeRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = Color.White, ColumnHeadersDefaultCellStyle = { Font = new Font(Tema.Font, 9F), WrapMode = DataGridViewTriState.True },
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize, EnableHeadersVisualStyles = false,
            RowHeadersWidth = 24, Location = new Point(8, 562), Size = new Size(440, 150), Name = "gKuyu",
        };
        ((ISupportInitialize)_gKuyu).BeginInit();
        _kAd = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.ADI", FillWeight = 70, Name = "c_706e8138", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kXK2 = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.X", FillWeight = 60, Name = "c_edd3e629", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kYK2 = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.Y", FillWeight = 60, Name = "c_bced2639", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kQ = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.Q", FillWeight = 60, Name = "c_7eaa55fa", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kR = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.R", FillWeight = 55, Name = "c_cf749b8a", SortMode = DataGridViewColumnSortMode.NotSortable };
        _gKuyu.Columns.AddRange(_kAd, _kXK2, _kYK2, _kQ, _kR);
        _gKuyu.CellValueChanged += Proje_KuyuDegisti; _gKuyu.RowsRemoved += Proje_KuyuDegisti;
        _lSinir = new Label { Location = new Point(8, 722), Size = new Size(440, 18), Name = "lblSn", Text = "GARNEREX.Sekmeler.KuyuGrubu.AlanSinir",
            Font = new Font(Tema.Font, 9F), ForeColor = Color.FromArgb(28, 86, 148) };
        _cbSinir = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 744), Size = new Size(300, 23), Name = "cbSn" };
        _cbSinir.Items.AddRange(new object[] { "GARNEREX.Sekmeler.KuyuGrubu.SCokgenSepeli", "GARNEREX.Sekmeler.KuyuGrubu.SCizgiPerpendik", "GARNEREX.Sekmeler.KuyuGrubu.SYatay" });
        _cbSinir.SelectedIndexChanged += Proje_KuyuDegisti;
        _lA = new Label { Location = new Point(8, 777), Size = new Size(100, 18), Name = "lblPA", Text = "GARNEREX.Sekmeler.KuyuGrubu.SniAX" };
        _nbAx = new TextBox { Location = new Point(110, 774), Size = new Size(70, 23), Name = "nbPax" };
        _nbAx.Leave += Proje_KuyuDegisti;
        _nbAy = new TextBox { Location = new Point(186, 774), Size = new Size(70, 23), Name = "nbPay" };
        _nbAy.Leave += Proje_KuyuDegisti;
        _lB = new Label { Location = new Point(8, 805), Size = new Size(100, 18), Name = "lblPB", Text = "GARNEREX.Sekmeler.KuyuGrubu.SniBY" };
        _nbBx = new TextBox { Location = new Point(110, 802), Size = new Size(70, 23), Name = "nbPbx" };
        _nbBx.Leave += Proje_KuyuDegisti;
        _nbBy = new TextBox { Location = new Point(186, 802), Size = new Size(70, 23), Name = "nbPby" };
        _nbBy.Leave += Proje_KuyuDegisti;
        _bHesapla = new Button { Location = new Point(8, 840), Size = new Size(210, 32), Name = "btn_1e94844b", Text = "GARNEREX.Sekmeler.KuyuGrubu.HesaplaCiz",
            BackColor = Color.FromArgb(39, 120, 181), FlatStyle = FlatStyle.Flat, Font = new Font(Tema.Font, 9F), ForeColor = Color.White, UseVisualStyleBackColor = false };
        _bHesapla.FlatAppearance.BorderSize = 0;
        _bHesapla.Click += B_Hesapla_Click;
        _bDegiskenYap = new Button { Location = new Point(226, 840), Size = new Size(222, 32), Name = "btn_86926125", Text = "GARNEREX.Sekmeler.KuyuGrubu.Verilen" };
        _bDegiskenYap.Click += B_DegistenYap_Click;
        _bDxf = new Button { Location = new Point(8, 880), Size = new Size(440, 30), Name = "btn_838ff7bc", Text = "GARNEREX.Sekmeler.KuyuGrubu.DxfHaritaya" };
        _bDxf.Click += B_Dxf_Click;
        _dgkPanel = new Label { Text = "GARNEREX.Sekmeler.KuyuGrubu.Ciz", Location = new Point(8, 878), Size = new Size(440, 18),
            Name = "lbl_6b8f97fc", ForeColor = Color.FromArgb(118, 126, 136) };
        // Sonuc tablosu
        _gSonuc = new DataGridView
        {
            AllowUserToAddRows = false, AllowUserToResizeRows = false, AllowUserToDeleteRows = false, ReadOnly = true,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White,
            ColumnHeadersDefaultCellStyle = { Font = new Font(Tema.Font, 9F), WrapMode = DataGridViewTriState.True },
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize, EnableHeadersVisualStyles = false,
            RowHeadersWidth = 24, Name = "gSonuc",
        };
        ((ISupportInitialize)_gSonuc).BeginInit();
        _kAdS = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.ADI", FillWeight = 60, Name = "c_8b9046a5", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kQS = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.Q", FillWeight = 55, Name = "c__75268398", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kDusum = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.SkyM", FillWeight = 70, Name = "c_aa0fdddd", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kKap = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.L1Sa", FillWeight = 80, Name = "c_a25cb62c", SortMode = DataGridViewColumnSortMode.NotSortable };
        _kDurum = new DataGridViewTextBoxColumn { HeaderText = "GARNEREX.Sekmeler.KuyuGrubu.Durum", FillWeight = 90, Name = "c_e06c1bb9", SortMode = DataGridViewColumnSortMode.NotSortable };
        _gSonuc.Columns.AddRange(_kAdS, _kQS, _kDusum, _kKap, _kDurum);
        _gSonuc.Dock = DockStyle.Fill;
        _lBilgi = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White, BorderStyle = BorderStyle.None, Name = "r_ec97323a" };
        _tali = new PlanKuyuTuvali { Dock = DockStyle.Fill, Name = "zb_f685389b" };

        // Yerlesim
        _panelSol.Controls.AddRange(new Control[] {
            _lAkifer, _lTur, _cbTur, _lKM, _nbKM, _ParaBul, _lSu, _nbSu, _lTaban, _nbTaban, _lUst, _nbUst, _lUstAciklama,
            _lR, _nbR, _lRAciklama, _lT, _nbT, _lTAciklama, _lDep, _nbDep, _lDepAciklama, _lKazi, _gKazi, _lHedef, _nbHedef, _aciklHedef,
            _lKuyu, _rbVerilen, _rbTasarim, _lKuyuSayisi, _nbKuyuSayisi, _lKenar, _nbKenar, _lYaricap, _nbYaricap,
            _gKuyu, _lSinir, _cbSinir, _lA, _nbAx, _nbAy, _lB, _nbBx, _nbBy,
            _bHesapla, _bDegiskenYap, _bDxf, _dgkPanel });
        _anaSplit.Panel1.Controls.Add(_gSonuc);
        _anaSplit.Panel2.Controls.Add(_lBilgi);
        _ustSplit.Panel1.Controls.Add(_tali);
        _ustSplit.Dock = DockStyle.Fill;
        _ustSplit.Name = "ustSplit";
        _ustSplit.Orientation = Orientation.Horizontal;
        _ustSplit.Panel2.Controls.Add(_anaSplit);
        _ustSplit.SplitterDistance = 440;
        _anaSplit.Dock = DockStyle.Fill;
        _anaSplit.Name = "anaSplit";
        _anaSplit.SplitterDistance = 460;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(_ustSplit);
        Controls.Add(_panelSol);
        Controls.Add(_lBaslik);
        Font = new Font(OrtakDil.Fontu, 9F);
        Name = "kug_4a010b5151"; Size = new Size(1200, 700);
        ((ISupportInitialize)_gKazi).EndInit();
        ((ISupportInitialize)_gKuyu).EndInit();
        ((ISupportInitialize)_gSonuc).EndInit();
        _anaSplit.Panel1.ResumeLayout(false);
        _anaSplit.Panel2.ResumeLayout(false);
        ((ISupportInitialize)_anaSplit).EndInit();
        _anaSplit.ResumeLayout(false);
        _ustSplit.Panel1.ResumeLayout(false);
        _ustSplit.Panel2.ResumeLayout(false);
        ((ISupportInitialize)_ustSplit).EndInit();
        _ustSplit.ResumeLayout(false);
        _panelSol.ResumeLayout(false); _panelSol.PerformLayout();
        ResumeLayout(false);
    }
}
