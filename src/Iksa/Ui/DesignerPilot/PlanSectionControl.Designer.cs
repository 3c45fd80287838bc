using Iksa.Core.Services.Drawing;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class PlanSectionControl
{
    private System.ComponentModel.IContainer? components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _lblDxfDurum = new Label();
        _cmbDilim = new ComboBox();
        _txtInklino = new TextBox();
        _btnInklinoSec = new Button();
        _lblInklino = new Label();
        _lblKazi = new Label();
        _btnDxfAc = new Button();
        _lblBirim = new Label();
        _cmbBirim = new ComboBox();
        _lblDzTad = new Label();
        _btnSecimModu = new Button();
        _btnKoordinatliCepheEkle = new Button();
        _lblPlanTablo = new Label();
        _btnKonum1 = new Button();
        _btnKonum2 = new Button();
        _btnKonum3 = new Button();
        _btnCepheSilPlan = new Button();
        _lblTabloAciklama = new Label();
        _btnBirlestir = new Button();
        _btnAyir = new Button();
        _dgvCepheler = new DataGridView();
        _clmCephe = new DataGridViewTextBoxColumn();
        _clmBoy = new DataGridViewTextBoxColumn();
        _clmYerlesim = new DataGridViewTextBoxColumn();
        _clmKazik = new DataGridViewTextBoxColumn();
        _clmAdet = new DataGridViewTextBoxColumn();
        _clmKazi = new DataGridViewTextBoxColumn();
        _clmKoordinat = new DataGridViewTextBoxColumn();
        _lblSure = new Label();
        _tuval = new PlanTuvali();
        ((System.ComponentModel.ISupportInitialize)_dgvCepheler).BeginInit();
        SuspendLayout();
        //
        // _lblDxfDurum
        //
        _lblDxfDurum.Text = "DXF araması yapılıyor…";
        _lblDxfDurum.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblDxfDurum.Location = new System.Drawing.Point(16, 614);
        _lblDxfDurum.Size = new System.Drawing.Size(660, 22);
        _lblDxfDurum.AutoSize = false;
        _lblDxfDurum.Name = "_lblDxfDurum";
        _lblDxfDurum.TabIndex = 0;
        //
        // _cmbDilim
        //
        _cmbDilim.Location = new System.Drawing.Point(16, 640);
        _cmbDilim.Size = new System.Drawing.Size(200, 23);
        _cmbDilim.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbDilim.Name = "_cmbDilim";
        _cmbDilim.TabIndex = 1;
        _cmbDilim.SelectedIndexChanged += CmbDilim_SelectedIndexChanged;
        //
        // _txtInklino
        //
        _txtInklino.Location = new System.Drawing.Point(224, 640);
        _txtInklino.Size = new System.Drawing.Size(320, 23);
        _txtInklino.PlaceholderText = "örn. 33 veya 33, 34, 75";
        _txtInklino.Name = "_txtInklino";
        _txtInklino.TabIndex = 2;
        //
        // _btnInklinoSec
        //
        _btnInklinoSec.Text = "Bu kesit için kaydet";
        _btnInklinoSec.Location = new System.Drawing.Point(552, 637);
        _btnInklinoSec.Size = new System.Drawing.Size(124, 30);
        _btnInklinoSec.Name = "_btnInklinoSec";
        _btnInklinoSec.TabIndex = 3;
        _btnInklinoSec.Click += BtnInklinoSec_Click;
        //
        // _lblKazi
        //
        _lblKazi.Text = "Kesit / bitki çizimi opsiyonel: sonucu A-A, B-B gibi kesitlere uygulayabilirsiniz";
        _lblKazi.Font = new System.Drawing.Font("Segoe UI", 12F);
        _lblKazi.ForeColor = System.Drawing.Color.FromArgb(20, 142, 133);
        _lblKazi.Location = new System.Drawing.Point(16, 12);
        _lblKazi.Size = new System.Drawing.Size(600, 26);
        _lblKazi.AutoSize = false;
        _lblKazi.Name = "_lblKazi";
        _lblKazi.TabIndex = 4;
        //
        // _lblInklino
        //
        _lblInklino.Text = "Cephe planı için DXF çizimini içe aktarın:";
        _lblInklino.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblInklino.Location = new System.Drawing.Point(16, 48);
        _lblInklino.Size = new System.Drawing.Size(420, 22);
        _lblInklino.AutoSize = false;
        _lblInklino.Name = "_lblInklino";
        _lblInklino.TabIndex = 5;
        //
        // _btnDxfAc
        //
        _btnDxfAc.Text = "DXF İçe Aktar";
        _btnDxfAc.Location = new System.Drawing.Point(16, 74);
        _btnDxfAc.Size = new System.Drawing.Size(150, 34);
        _btnDxfAc.Name = "_btnDxfAc";
        _btnDxfAc.TabIndex = 6;
        _btnDxfAc.Click += BtnDxfAc_Click;
        //
        // _lblBirim
        //
        _lblBirim.Text = "Birim:";
        _lblBirim.Location = new System.Drawing.Point(180, 82);
        _lblBirim.Size = new System.Drawing.Size(100, 22);
        _lblBirim.AutoSize = false;
        _lblBirim.Name = "_lblBirim";
        _lblBirim.TabIndex = 7;
        //
        // _cmbBirim
        //
        _cmbBirim.Location = new System.Drawing.Point(282, 79);
        _cmbBirim.Size = new System.Drawing.Size(150, 23);
        _cmbBirim.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbBirim.Name = "_cmbBirim";
        _cmbBirim.TabIndex = 8;
        _cmbBirim.Items.AddRange(new object[] { "Metre", "Santimetre", "Milimetre", "İnç", "Fit" });
        _cmbBirim.SelectedIndex = 0;
        _cmbBirim.Enabled = false;
        _cmbBirim.SelectedIndexChanged += CmbBirim_SelectedIndexChanged;
        //
        // _lblDzTad
        //
        _lblDzTad.Text = "Çizimde kullanıcı ekseni seçiniz:";
        _lblDzTad.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblDzTad.Location = new System.Drawing.Point(16, 120);
        _lblDzTad.Size = new System.Drawing.Size(420, 22);
        _lblDzTad.AutoSize = false;
        _lblDzTad.Name = "_lblDzTad";
        _lblDzTad.TabIndex = 9;
        //
        // _btnSecimModu
        //
        _btnSecimModu.Text = "Çizimdeki Çeperi Seç";
        _btnSecimModu.Location = new System.Drawing.Point(16, 146);
        _btnSecimModu.Size = new System.Drawing.Size(190, 40);
        _btnSecimModu.Font = new System.Drawing.Font("Segoe UI", 10F);
        _btnSecimModu.Enabled = false;
        _btnSecimModu.Name = "_btnSecimModu";
        _btnSecimModu.TabIndex = 10;
        _btnSecimModu.Click += BtnSecimModu_Click;
        //
        // _btnKoordinatliCepheEkle
        //
        _btnKoordinatliCepheEkle.Text = "Koordinatlı Çeper Ekle";
        _btnKoordinatliCepheEkle.Location = new System.Drawing.Point(216, 146);
        _btnKoordinatliCepheEkle.Size = new System.Drawing.Size(190, 40);
        _btnKoordinatliCepheEkle.Name = "_btnKoordinatliCepheEkle";
        _btnKoordinatliCepheEkle.TabIndex = 11;
        _btnKoordinatliCepheEkle.Click += BtnKoordinatliCepheEkle_Click;
        //
        // _lblPlanTablo
        //
        _lblPlanTablo.Text = "Seçilen çeperlerin çeper, kaziklar arasi ve nota göre konum düzenlemesi opsiyonel olarak yapılır:";
        _lblPlanTablo.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblPlanTablo.Location = new System.Drawing.Point(16, 198);
        _lblPlanTablo.Size = new System.Drawing.Size(420, 22);
        _lblPlanTablo.AutoSize = false;
        _lblPlanTablo.Name = "_lblPlanTablo";
        _lblPlanTablo.TabIndex = 12;
        //
        // _btnKonum1
        //
        _btnKonum1.Text = "Kaziklar Arasi Düzenle";
        _btnKonum1.Location = new System.Drawing.Point(16, 224);
        _btnKonum1.Size = new System.Drawing.Size(120, 32);
        _btnKonum1.Enabled = false;
        _btnKonum1.Name = "_btnKonum1";
        _btnKonum1.TabIndex = 13;
        _btnKonum1.Click += BtnKonum1_Click;
        //
        // _btnKonum2
        //
        _btnKonum2.Text = "Cepheler Tam Boy";
        _btnKonum2.Location = new System.Drawing.Point(144, 224);
        _btnKonum2.Size = new System.Drawing.Size(120, 32);
        _btnKonum2.Enabled = false;
        _btnKonum2.Name = "_btnKonum2";
        _btnKonum2.TabIndex = 14;
        _btnKonum2.Click += BtnKonum2_Click;
        //
        // _btnKonum3
        //
        _btnKonum3.Text = "Cepheler Sıkıştırılmış";
        _btnKonum3.Location = new System.Drawing.Point(272, 224);
        _btnKonum3.Size = new System.Drawing.Size(120, 32);
        _btnKonum3.Enabled = false;
        _btnKonum3.Name = "_btnKonum3";
        _btnKonum3.TabIndex = 15;
        _btnKonum3.Click += BtnKonum3_Click;
        //
        // _btnCepheSilPlan
        //
        _btnCepheSilPlan.Text = "Seçili Çeperi Sil";
        _btnCepheSilPlan.Location = new System.Drawing.Point(400, 224);
        _btnCepheSilPlan.Size = new System.Drawing.Size(170, 32);
        _btnCepheSilPlan.Enabled = false;
        _btnCepheSilPlan.Name = "_btnCepheSilPlan";
        _btnCepheSilPlan.TabIndex = 16;
        _btnCepheSilPlan.Click += BtnCepheSilPlan_Click;
        //
        // _lblTabloAciklama
        //
        _lblTabloAciklama.Text = "0 kayit, 0 silinen kazık — Kesimhane sonuçları seçili kesit satırlarında görünür";
        _lblTabloAciklama.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblTabloAciklama.Location = new System.Drawing.Point(16, 266);
        _lblTabloAciklama.Size = new System.Drawing.Size(660, 22);
        _lblTabloAciklama.AutoSize = false;
        _lblTabloAciklama.Name = "_lblTabloAciklama";
        _lblTabloAciklama.TabIndex = 17;
        //
        // _btnBirlestir
        //
        _btnBirlestir.Text = "Birleştir →";
        _btnBirlestir.Location = new System.Drawing.Point(16, 292);
        _btnBirlestir.Size = new System.Drawing.Size(200, 32);
        _btnBirlestir.Enabled = false;
        _btnBirlestir.Name = "_btnBirlestir";
        _btnBirlestir.TabIndex = 18;
        _btnBirlestir.Click += BtnBirlestir_Click;
        //
        // _btnAyir
        //
        _btnAyir.Text = "← Ayır";
        _btnAyir.Location = new System.Drawing.Point(224, 292);
        _btnAyir.Size = new System.Drawing.Size(120, 32);
        _btnAyir.Enabled = false;
        _btnAyir.Name = "_btnAyir";
        _btnAyir.TabIndex = 19;
        _btnAyir.Click += BtnAyir_Click;
        //
        // _dgvCepheler
        //
        _dgvCepheler.Location = new System.Drawing.Point(16, 334);
        _dgvCepheler.Size = new System.Drawing.Size(660, 200);
        _dgvCepheler.AllowUserToAddRows = false;
        _dgvCepheler.AllowUserToDeleteRows = false;
        _dgvCepheler.ReadOnly = false;
        _dgvCepheler.RowHeadersVisible = false;
        _dgvCepheler.MultiSelect = false;
        _dgvCepheler.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _dgvCepheler.Name = "_dgvCepheler";
        _dgvCepheler.TabIndex = 20;
        _dgvCepheler.Columns.AddRange(new DataGridViewColumn[] { _clmCephe, _clmBoy, _clmYerlesim, _clmKazik, _clmAdet, _clmKazi, _clmKoordinat });
        _dgvCepheler.CellEndEdit += DgvCepheler_CellEndEdit;
        _dgvCepheler.SelectionChanged += DgvCepheler_SelectionChanged;
        //
        // _clmCephe
        //
        _clmCephe.HeaderText = "Çeper";
        _clmCephe.Name = "Çeper";
        _clmCephe.Width = 130;
        _clmCephe.ReadOnly = true;
        //
        // _clmBoy
        //
        _clmBoy.HeaderText = "Boy (m)";
        _clmBoy.Name = "_clmBoy";
        _clmBoy.Width = 95;
        _clmBoy.ReadOnly = true;
        //
        // _clmYerlesim
        //
        _clmYerlesim.HeaderText = "Sıralama";
        _clmYerlesim.Name = "_clmYerlesim";
        _clmYerlesim.Width = 105;
        _clmYerlesim.ReadOnly = true;
        //
        // _clmKazik
        //
        _clmKazik.HeaderText = "Kazık";
        _clmKazik.Name = "_clmKazik";
        _clmKazik.Width = 70;
        _clmKazik.ReadOnly = true;
        //
        // _clmAdet
        //
        _clmAdet.HeaderText = "Adet";
        _clmAdet.Name = "_clmAdet";
        _clmAdet.Width = 70;
        _clmAdet.ReadOnly = true;
        //
        // _clmKazi
        //
        _clmKazi.HeaderText = "Kazı (m)";
        _clmKazi.Name = "_clmKazi";
        _clmKazi.Width = 110;
        _clmKazi.ReadOnly = false;
        //
        // _clmKoordinat
        //
        _clmKoordinat.HeaderText = "Koordinat (m)";
        _clmKoordinat.Name = "_clmKoordinat";
        _clmKoordinat.Width = 170;
        _clmKoordinat.ReadOnly = true;
        //
        // _lblSure
        //
        _lblSure.Location = new System.Drawing.Point(16, 544);
        _lblSure.Size = new System.Drawing.Size(660, 62);
        _lblSure.AutoSize = false;
        _lblSure.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        _lblSure.Name = "_lblSure";
        _lblSure.TabIndex = 21;
        //
        // _tuval
        //
        _tuval.Location = new System.Drawing.Point(696, 48);
        _tuval.Size = new System.Drawing.Size(820, 558);
        _tuval.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        _tuval.Name = "_tuval";
        _tuval.TabIndex = 22;
        //
        // PlanSectionControl
        //
        Dock = DockStyle.Fill;
        BackColor = System.Drawing.Color.FromArgb(241, 244, 248);
        Size = new System.Drawing.Size(150, 150);
        Controls.Add(_lblDxfDurum);
        Controls.Add(_cmbDilim);
        Controls.Add(_txtInklino);
        Controls.Add(_btnInklinoSec);
        Controls.Add(_lblKazi);
        Controls.Add(_lblInklino);
        Controls.Add(_btnDxfAc);
        Controls.Add(_lblBirim);
        Controls.Add(_cmbBirim);
        Controls.Add(_lblDzTad);
        Controls.Add(_btnSecimModu);
        Controls.Add(_btnKoordinatliCepheEkle);
        Controls.Add(_lblPlanTablo);
        Controls.Add(_btnKonum1);
        Controls.Add(_btnKonum2);
        Controls.Add(_btnKonum3);
        Controls.Add(_btnCepheSilPlan);
        Controls.Add(_lblTabloAciklama);
        Controls.Add(_btnBirlestir);
        Controls.Add(_btnAyir);
        Controls.Add(_dgvCepheler);
        Controls.Add(_lblSure);
        Controls.Add(_tuval);
        Name = "PlanSectionControl";
        ((System.ComponentModel.ISupportInitialize)_dgvCepheler).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private Label _lblDxfDurum = null!;
    private Label _lblKazi = null!;
    private ComboBox _cmbDilim = null!;
    private TextBox _txtInklino = null!;
    private Button _btnInklinoSec = null!;
    private Label _lblInklino = null!;
    private Button _btnDxfAc = null!;
    private Label _lblBirim = null!;
    private ComboBox _cmbBirim = null!;
    private Label _lblDzTad = null!;
    private Button _btnSecimModu = null!;
    private Button _btnKoordinatliCepheEkle = null!;
    private Label _lblPlanTablo = null!;
    private Button _btnKonum1 = null!;
    private Button _btnKonum2 = null!;
    private Button _btnKonum3 = null!;
    private Button _btnCepheSilPlan = null!;
    private Label _lblTabloAciklama = null!;
    private Button _btnBirlestir = null!;
    private Button _btnAyir = null!;
    private DataGridView _dgvCepheler = null!;
    private DataGridViewTextBoxColumn _clmCephe = null!;
    private DataGridViewTextBoxColumn _clmBoy = null!;
    private DataGridViewTextBoxColumn _clmYerlesim = null!;
    private DataGridViewTextBoxColumn _clmKazik = null!;
    private DataGridViewTextBoxColumn _clmAdet = null!;
    private DataGridViewTextBoxColumn _clmKazi = null!;
    private DataGridViewTextBoxColumn _clmKoordinat = null!;
    private Label _lblSure = null!;
    private PlanTuvali _tuval = null!;
}
