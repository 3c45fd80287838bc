using System.ComponentModel;
using System.Windows.Forms;

namespace BrireVio;

partial class StructuralReactionImportForm
{
    private IContainer components = null!;

    private TableLayoutPanel tlpRoot = null!;
    private TableLayoutPanel tlpFiles = null!;
    private Label lblDxf = null!;
    private TextBox _txtDxf = null!;
    private Button _btnDxf = null!;
    private Label lblExcel = null!;
    private TextBox _txtExcel = null!;
    private Button _btnExcel = null!;
    private FlowLayoutPanel flpFilters = null!;
    private Label lblCombination = null!;
    private ComboBox _cmbCombination = null!;
    private Label lblFloor = null!;
    private ComboBox _cmbFloor = null!;
    private Label lblCompression = null!;
    private ComboBox _cmbCompression = null!;
    private Label lblMomentMapping = null!;
    private ComboBox _cmbMomentMapping = null!;
    private CheckBox _chkInvertM2 = null!;
    private CheckBox _chkInvertM3 = null!;
    private Label lblFilterNote = null!;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn colName = null!;
    private DataGridViewTextBoxColumn colType = null!;
    private DataGridViewTextBoxColumn colX = null!;
    private DataGridViewTextBoxColumn colY = null!;
    private DataGridViewTextBoxColumn colArea = null!;
    private DataGridViewTextBoxColumn colF1 = null!;
    private DataGridViewTextBoxColumn colN = null!;
    private DataGridViewTextBoxColumn colM2 = null!;
    private DataGridViewTextBoxColumn colM3 = null!;
    private DataGridViewTextBoxColumn colMx = null!;
    private DataGridViewTextBoxColumn colMy = null!;
    private DataGridViewTextBoxColumn colLoc = null!;
    private DataGridViewTextBoxColumn colStatus = null!;
    private Panel pnlSummary = null!;
    private Label _lblSummary = null!;
    private FlowLayoutPanel flpButtons = null!;
    private Button _btnCancel = null!;
    private Button _btnUse = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.tlpRoot = new TableLayoutPanel();
        this.tlpFiles = new TableLayoutPanel();
        this.lblDxf = new Label();
        this._txtDxf = new TextBox();
        this._btnDxf = new Button();
        this.lblExcel = new Label();
        this._txtExcel = new TextBox();
        this._btnExcel = new Button();
        this.flpFilters = new FlowLayoutPanel();
        this.lblCombination = new Label();
        this._cmbCombination = new ComboBox();
        this.lblFloor = new Label();
        this._cmbFloor = new ComboBox();
        this.lblCompression = new Label();
        this._cmbCompression = new ComboBox();
        this.lblMomentMapping = new Label();
        this._cmbMomentMapping = new ComboBox();
        this._chkInvertM2 = new CheckBox();
        this._chkInvertM3 = new CheckBox();
        this.lblFilterNote = new Label();
        this._grid = new DataGridView();
        this.colName = new DataGridViewTextBoxColumn();
        this.colType = new DataGridViewTextBoxColumn();
        this.colX = new DataGridViewTextBoxColumn();
        this.colY = new DataGridViewTextBoxColumn();
        this.colArea = new DataGridViewTextBoxColumn();
        this.colF1 = new DataGridViewTextBoxColumn();
        this.colN = new DataGridViewTextBoxColumn();
        this.colM2 = new DataGridViewTextBoxColumn();
        this.colM3 = new DataGridViewTextBoxColumn();
        this.colMx = new DataGridViewTextBoxColumn();
        this.colMy = new DataGridViewTextBoxColumn();
        this.colLoc = new DataGridViewTextBoxColumn();
        this.colStatus = new DataGridViewTextBoxColumn();
        this.pnlSummary = new Panel();
        this._lblSummary = new Label();
        this.flpButtons = new FlowLayoutPanel();
        this._btnCancel = new Button();
        this._btnUse = new Button();
        this.tlpRoot.SuspendLayout();
        this.tlpFiles.SuspendLayout();
        this.flpFilters.SuspendLayout();
        ((ISupportInitialize)this._grid).BeginInit();
        this.pnlSummary.SuspendLayout();
        this.flpButtons.SuspendLayout();
        this.SuspendLayout();

        this.tlpRoot.ColumnCount = 1;
        this.tlpRoot.Controls.Add(this.tlpFiles, 0, 0);
        this.tlpRoot.Controls.Add(this.flpFilters, 0, 1);
        this.tlpRoot.Controls.Add(this._grid, 0, 2);
        this.tlpRoot.Controls.Add(this.pnlSummary, 0, 3);
        this.tlpRoot.Controls.Add(this.flpButtons, 0, 4);
        this.tlpRoot.Dock = DockStyle.Fill;
        this.tlpRoot.Location = new System.Drawing.Point(0, 0);
        this.tlpRoot.Name = "tlpRoot";
        this.tlpRoot.Padding = new Padding(12);
        this.tlpRoot.RowCount = 5;
        this.tlpRoot.RowStyles.Add(new RowStyle(SizeType.Absolute, 86F));
        this.tlpRoot.RowStyles.Add(new RowStyle(SizeType.Absolute, 108F));
        this.tlpRoot.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tlpRoot.RowStyles.Add(new RowStyle(SizeType.Absolute, 82F));
        this.tlpRoot.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        this.tlpRoot.Size = new System.Drawing.Size(1180, 760);
        this.tlpRoot.TabIndex = 0;

        this.tlpFiles.ColumnCount = 3;
        this.tlpFiles.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 185F));
        this.tlpFiles.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tlpFiles.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 185F));
        this.tlpFiles.Controls.Add(this.lblDxf, 0, 0);
        this.tlpFiles.Controls.Add(this._txtDxf, 1, 0);
        this.tlpFiles.Controls.Add(this._btnDxf, 2, 0);
        this.tlpFiles.Controls.Add(this.lblExcel, 0, 1);
        this.tlpFiles.Controls.Add(this._txtExcel, 1, 1);
        this.tlpFiles.Controls.Add(this._btnExcel, 2, 1);
        this.tlpFiles.Dock = DockStyle.Fill;
        this.tlpFiles.Location = new System.Drawing.Point(15, 15);
        this.tlpFiles.Name = "tlpFiles";
        this.tlpFiles.RowCount = 2;
        this.tlpFiles.Size = new System.Drawing.Size(1150, 80);
        this.tlpFiles.TabIndex = 0;

        this.lblDxf.Dock = DockStyle.Fill;
        this.lblDxf.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblDxf.Location = new System.Drawing.Point(3, 0);
        this.lblDxf.Name = "lblDxf";
        this.lblDxf.Size = new System.Drawing.Size(179, 40);
        this.lblDxf.Text = "Temel + kolon/perde DXF";

        this._txtDxf.Dock = DockStyle.Fill;
        this._txtDxf.Location = new System.Drawing.Point(188, 3);
        this._txtDxf.Name = "_txtDxf";
        this._txtDxf.ReadOnly = true;
        this._txtDxf.Size = new System.Drawing.Size(774, 23);
        this._txtDxf.TabIndex = 1;

        this._btnDxf.Location = new System.Drawing.Point(968, 3);
        this._btnDxf.Name = "_btnDxf";
        this._btnDxf.Size = new System.Drawing.Size(130, 30);
        this._btnDxf.TabIndex = 2;
        this._btnDxf.Text = "DXF Planı Seç";
        this._btnDxf.Click += new System.EventHandler(_btnDxf_Click);

        this.lblExcel.Dock = DockStyle.Fill;
        this.lblExcel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblExcel.Location = new System.Drawing.Point(3, 40);
        this.lblExcel.Name = "lblExcel";
        this.lblExcel.Size = new System.Drawing.Size(179, 40);
        this.lblExcel.Text = "Taban reaksiyonları Excel";

        this._txtExcel.Dock = DockStyle.Fill;
        this._txtExcel.Location = new System.Drawing.Point(188, 43);
        this._txtExcel.Name = "_txtExcel";
        this._txtExcel.ReadOnly = true;
        this._txtExcel.Size = new System.Drawing.Size(774, 23);
        this._txtExcel.TabIndex = 4;

        this._btnExcel.Location = new System.Drawing.Point(968, 43);
        this._btnExcel.Name = "_btnExcel";
        this._btnExcel.Size = new System.Drawing.Size(170, 30);
        this._btnExcel.TabIndex = 5;
        this._btnExcel.Text = "Excel Reaksiyonları Seç";
        this._btnExcel.Click += new System.EventHandler(_btnExcel_Click);

        this.flpFilters.Controls.Add(this.lblCombination);
        this.flpFilters.Controls.Add(this._cmbCombination);
        this.flpFilters.Controls.Add(this.lblFloor);
        this.flpFilters.Controls.Add(this._cmbFloor);
        this.flpFilters.Controls.Add(this.lblCompression);
        this.flpFilters.Controls.Add(this._cmbCompression);
        this.flpFilters.Controls.Add(this.lblMomentMapping);
        this.flpFilters.Controls.Add(this._cmbMomentMapping);
        this.flpFilters.Controls.Add(this._chkInvertM2);
        this.flpFilters.Controls.Add(this._chkInvertM3);
        this.flpFilters.Controls.Add(this.lblFilterNote);
        this.flpFilters.Dock = DockStyle.Fill;
        this.flpFilters.FlowDirection = FlowDirection.LeftToRight;
        this.flpFilters.Location = new System.Drawing.Point(15, 101);
        this.flpFilters.Name = "flpFilters";
        this.flpFilters.Padding = new Padding(0, 8, 0, 0);
        this.flpFilters.Size = new System.Drawing.Size(1150, 102);
        this.flpFilters.TabIndex = 1;
        this.flpFilters.WrapContents = true;

        this.lblCombination.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblCombination.Location = new System.Drawing.Point(3, 8);
        this.lblCombination.Name = "lblCombination";
        this.lblCombination.Size = new System.Drawing.Size(90, 28);
        this.lblCombination.Text = "Kombinasyon";

        this._cmbCombination.DropDownStyle = ComboBoxStyle.DropDownList;
        this._cmbCombination.Location = new System.Drawing.Point(99, 11);
        this._cmbCombination.Name = "_cmbCombination";
        this._cmbCombination.Size = new System.Drawing.Size(180, 23);
        this._cmbCombination.TabIndex = 1;
        this._cmbCombination.SelectedIndexChanged += new System.EventHandler(filter_Changed);

        this.lblFloor.Margin = new Padding(20, 0, 0, 0);
        this.lblFloor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblFloor.Location = new System.Drawing.Point(302, 8);
        this.lblFloor.Name = "lblFloor";
        this.lblFloor.Size = new System.Drawing.Size(45, 28);
        this.lblFloor.Text = "Kat";

        this._cmbFloor.DropDownStyle = ComboBoxStyle.DropDownList;
        this._cmbFloor.Location = new System.Drawing.Point(350, 11);
        this._cmbFloor.Name = "_cmbFloor";
        this._cmbFloor.Size = new System.Drawing.Size(180, 23);
        this._cmbFloor.TabIndex = 3;
        this._cmbFloor.SelectedIndexChanged += new System.EventHandler(filter_Changed);

        this.lblCompression.Margin = new Padding(18, 0, 0, 0);
        this.lblCompression.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblCompression.Location = new System.Drawing.Point(551, 8);
        this.lblCompression.Name = "lblCompression";
        this.lblCompression.Size = new System.Drawing.Size(58, 28);
        this.lblCompression.Text = "F1 yönü";

        this._cmbCompression.DropDownStyle = ComboBoxStyle.DropDownList;
        this._cmbCompression.Items.AddRange(new object[] { "Otomatik — büyüklük ağırlıklı", "F1 < 0 basınç", "F1 > 0 basınç" });
        this._cmbCompression.Location = new System.Drawing.Point(612, 11);
        this._cmbCompression.Name = "_cmbCompression";
        this._cmbCompression.Size = new System.Drawing.Size(185, 23);
        this._cmbCompression.TabIndex = 5;
        this._cmbCompression.SelectedIndex = 0;
        this._cmbCompression.SelectedIndexChanged += new System.EventHandler(filter_Changed);

        this.lblMomentMapping.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblMomentMapping.Location = new System.Drawing.Point(803, 8);
        this.lblMomentMapping.Name = "lblMomentMapping";
        this.lblMomentMapping.Size = new System.Drawing.Size(92, 28);
        this.lblMomentMapping.Text = "M2/M3 ekseni";

        this._cmbMomentMapping.DropDownStyle = ComboBoxStyle.DropDownList;
        this._cmbMomentMapping.Enabled = false;
        this._cmbMomentMapping.Items.AddRange(new object[] { "N + Mx + My (eksen eşlemesi PROGRAMDAN)", "Yalnız N (momentleri yok say)" });
        this._cmbMomentMapping.Location = new System.Drawing.Point(901, 11);
        this._cmbMomentMapping.Name = "_cmbMomentMapping";
        this._cmbMomentMapping.Size = new System.Drawing.Size(205, 23);
        this._cmbMomentMapping.TabIndex = 7;
        this._cmbMomentMapping.SelectedIndex = 0;
        this._cmbMomentMapping.SelectedIndexChanged += new System.EventHandler(filter_Changed);

        this._chkInvertM2.AutoSize = true;
        this._chkInvertM2.Enabled = false;
        this._chkInvertM2.Location = new System.Drawing.Point(3, 43);
        this._chkInvertM2.Name = "_chkInvertM2";
        this._chkInvertM2.Size = new System.Drawing.Size(151, 19);
        this._chkInvertM2.TabIndex = 8;
        this._chkInvertM2.Text = "M2 işaretini ters çevir";
        this._chkInvertM2.CheckedChanged += new System.EventHandler(filter_Changed);

        this._chkInvertM3.AutoSize = true;
        this._chkInvertM3.Enabled = false;
        this._chkInvertM3.Location = new System.Drawing.Point(160, 43);
        this._chkInvertM3.Name = "_chkInvertM3";
        this._chkInvertM3.Size = new System.Drawing.Size(151, 19);
        this._chkInvertM3.TabIndex = 9;
        this._chkInvertM3.Text = "M3 işaretini ters çevir";
        this._chkInvertM3.CheckedChanged += new System.EventHandler(filter_Changed);

        this.lblFilterNote.AutoSize = true;
        this.lblFilterNote.ForeColor = System.Drawing.Color.DimGray;
        this.lblFilterNote.Location = new System.Drawing.Point(325, 47);
        this.lblFilterNote.Margin = new Padding(8, 4, 0, 0);
        this.lblFilterNote.MaximumSize = new System.Drawing.Size(1080, 0);
        this.lblFilterNote.Name = "lblFilterNote";
        this.lblFilterNote.Size = new System.Drawing.Size(800, 30);
        this.lblFilterNote.Text = "F1, M2 ve M3 dosya biriminden tf / tf·m'ye çevrilir. M1, F1 ekseni burulması olarak saklanır; düşey radye çözümüne uygulanmaz. Excel ve DXF X/Y yönlerinin aynı olduğu kullanıcı tarafından doğrulanmalıdır.";

        this._grid.AllowUserToAddRows = false;
        this._grid.AllowUserToDeleteRows = false;
        this._grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this._grid.Columns.AddRange(new DataGridViewColumn[] { this.colName, this.colType, this.colX, this.colY, this.colArea, this.colF1, this.colN, this.colM2, this.colM3, this.colMx, this.colMy, this.colLoc, this.colStatus });
        this._grid.Dock = DockStyle.Fill;
        this._grid.Location = new System.Drawing.Point(15, 209);
        this._grid.MultiSelect = false;
        this._grid.Name = "_grid";
        this._grid.ReadOnly = true;
        this._grid.RowHeadersVisible = false;
        this._grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this._grid.Size = new System.Drawing.Size(1150, 404);
        this._grid.TabIndex = 2;

        this.colName.HeaderText = "Eleman"; this.colName.Name = "name";
        this.colType.HeaderText = "Tip"; this.colType.Name = "type";
        this.colX.HeaderText = "X (m)"; this.colX.Name = "x";
        this.colY.HeaderText = "Y (m)"; this.colY.Name = "y";
        this.colArea.HeaderText = "Kesit Alanı (m²)"; this.colArea.Name = "area";
        this.colF1.HeaderText = "Excel F1 (tf)"; this.colF1.Name = "f1";
        this.colN.HeaderText = "Aktarılan N (tf)"; this.colN.Name = "n";
        this.colM2.HeaderText = "M2 (tf·m)"; this.colM2.Name = "m2";
        this.colM3.HeaderText = "M3 (tf·m)"; this.colM3.Name = "m3";
        this.colMx.HeaderText = "Aktarılan Mx"; this.colMx.Name = "mx";
        this.colMy.HeaderText = "Aktarılan My"; this.colMy.Name = "my";
        this.colLoc.HeaderText = "Seçilen Konum (kaynak)"; this.colLoc.Name = "loc";
        this.colStatus.HeaderText = "Durum"; this.colStatus.Name = "status";

        this.pnlSummary.BackColor = System.Drawing.Color.FromArgb(242, 246, 249);
        this.pnlSummary.Controls.Add(this._lblSummary);
        this.pnlSummary.Dock = DockStyle.Fill;
        this.pnlSummary.Location = new System.Drawing.Point(15, 619);
        this.pnlSummary.Name = "pnlSummary";
        this.pnlSummary.Padding = new Padding(10);
        this.pnlSummary.Size = new System.Drawing.Size(1150, 76);
        this.pnlSummary.TabIndex = 3;

        this._lblSummary.Dock = DockStyle.Fill;
        this._lblSummary.Location = new System.Drawing.Point(10, 10);
        this._lblSummary.Name = "_lblSummary";
        this._lblSummary.Size = new System.Drawing.Size(1130, 56);
        this._lblSummary.TabIndex = 0;
        this._lblSummary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.flpButtons.Controls.Add(this._btnCancel);
        this.flpButtons.Controls.Add(this._btnUse);
        this.flpButtons.Dock = DockStyle.Fill;
        this.flpButtons.FlowDirection = FlowDirection.RightToLeft;
        this.flpButtons.Location = new System.Drawing.Point(15, 701);
        this.flpButtons.Name = "flpButtons";
        this.flpButtons.Size = new System.Drawing.Size(1150, 44);
        this.flpButtons.TabIndex = 4;
        this.flpButtons.WrapContents = false;

        this._btnCancel.DialogResult = DialogResult.Cancel;
        this._btnCancel.Location = new System.Drawing.Point(1047, 3);
        this._btnCancel.Name = "_btnCancel";
        this._btnCancel.Size = new System.Drawing.Size(100, 38);
        this._btnCancel.TabIndex = 0;
        this._btnCancel.Text = "İptal";

        this._btnUse.BackColor = System.Drawing.Color.FromArgb(39, 120, 181);
        this._btnUse.Enabled = false;
        this._btnUse.FlatStyle = FlatStyle.Flat;
        this._btnUse.ForeColor = System.Drawing.Color.White;
        this._btnUse.Location = new System.Drawing.Point(851, 3);
        this._btnUse.Name = "_btnUse";
        this._btnUse.Size = new System.Drawing.Size(190, 38);
        this._btnUse.TabIndex = 1;
        this._btnUse.Text = "Eşleşen Yükleri Kullan";
        this._btnUse.Click += new System.EventHandler(_btnUse_Click);

        this.ClientSize = new System.Drawing.Size(1180, 760);
        this.Controls.Add(this.tlpRoot);
        this.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.MinimumSize = new System.Drawing.Size(1000, 650);
        this.Name = "StructuralReactionImportForm";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Üst Yapı Reaksiyonları — DXF + Excel";

        this.tlpFiles.ResumeLayout(false);
        this.tlpFiles.PerformLayout();
        this.flpFilters.ResumeLayout(false);
        this.flpFilters.PerformLayout();
        ((ISupportInitialize)this._grid).EndInit();
        this.pnlSummary.ResumeLayout(false);
        this.flpButtons.ResumeLayout(false);
        this.tlpRoot.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
