using System.Drawing;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio
{
    partial class HydrostaticUpliftForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnlTop;
        private ComboBox cmbBorehole;
        private Label lblBorehole, lblEligibility;
        private GroupBox grpProject;
        private NumericEntry nudB, nudL, nudArea, nudDf, nudFoundationThickness, nudGwl, nudBasementCount;
        private NumericEntry nudWallThicknessCm, nudSlabThicknessCm, nudBasementStoreyHeight, nudGuvenlikSayisi;
        private Label lblBasement, lblUpliftCriterion, lblFoundationSoil;
        private Button btnCalculate;
        private TableLayoutPanel layoutResults;
        private GroupBox grpShort, grpLong;
        private DataGridView dgvShort, dgvLong;
        private Label lblShortStatus, lblLongStatus;
        private Panel pnlBottom;
        private Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlTop = new Panel(); cmbBorehole = new ComboBox(); lblBorehole = new Label(); lblEligibility = new Label();
            grpProject = new GroupBox(); nudB = new NumericEntry(); nudL = new NumericEntry(); nudArea = new NumericEntry(); nudDf = new NumericEntry(); nudFoundationThickness = new NumericEntry(); nudGwl = new NumericEntry(); nudBasementCount = new NumericEntry(); nudWallThicknessCm = new NumericEntry(); nudSlabThicknessCm = new NumericEntry(); nudBasementStoreyHeight = new NumericEntry(); nudGuvenlikSayisi = new NumericEntry(); lblBasement = new Label(); lblUpliftCriterion = new Label(); lblFoundationSoil = new Label(); btnCalculate = new Button();
            layoutResults = new TableLayoutPanel(); grpShort = new GroupBox(); grpLong = new GroupBox(); dgvShort = new DataGridView(); dgvLong = new DataGridView(); lblShortStatus = new Label(); lblLongStatus = new Label();
            pnlBottom = new Panel(); btnClose = new Button();
            lblBM = new Label(); lblLM = new Label(); lblAM = new Label(); lblDfM = new Label(); lblTemelKalinligiM = new Label(); lblYASSM = new Label(); lblBodrumKatAdedi = new Label(); lblPerdeKalinligiCm = new Label(); lblTabliyeKalinligiCm = new Label(); lblBodrumKatYuksekligiM = new Label(); lblGSKaldirma = new Label();
            colShortParameter = new DataGridViewTextBoxColumn(); colShortValue = new DataGridViewTextBoxColumn(); colShortUnit = new DataGridViewTextBoxColumn(); colLongParameter = new DataGridViewTextBoxColumn(); colLongValue = new DataGridViewTextBoxColumn(); colLongUnit = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dgvShort).BeginInit(); ((System.ComponentModel.ISupportInitialize)dgvLong).BeginInit();
            pnlTop.SuspendLayout(); grpProject.SuspendLayout(); layoutResults.SuspendLayout(); grpShort.SuspendLayout(); grpLong.SuspendLayout(); pnlBottom.SuspendLayout(); SuspendLayout();

            pnlTop.Dock = DockStyle.Top; pnlTop.Height = 78; pnlTop.BackColor = Color.FromArgb(242, 246, 249); pnlTop.Padding = new Padding(16);
            lblBorehole.SetBounds(18, 17, 78, 24); lblBorehole.Text = "Sondaj";
            cmbBorehole.SetBounds(98, 14, 190, 28); cmbBorehole.DropDownStyle = ComboBoxStyle.DropDownList; cmbBorehole.SelectedIndexChanged += cmbBorehole_SelectedIndexChanged;
            lblEligibility.SetBounds(320, 13, 760, 48); lblEligibility.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold); lblEligibility.ForeColor = Color.FromArgb(31, 78, 121); lblEligibility.Text = "Uygunluk kontrolü";
            pnlTop.Controls.AddRange(new Control[] { lblBorehole, cmbBorehole, lblEligibility });

            grpProject.Dock = DockStyle.Top; grpProject.Height = 260; grpProject.Padding = new Padding(12); grpProject.Text = "Proje / Temel ve Bodrum Verileri";
            nudB.SetBounds(185, 34, 120, 27); nudB.DecimalPlaces = 2; nudB.Maximum = 100000000m; nudB.ReadOnly = true; nudB.TabStop = false; nudB.BackColor = Color.FromArgb(233, 237, 241);
            lblBM.SetBounds(24, 38, 155, 24); lblBM.Name = "lblBM"; lblBM.Text = "B (m)"; grpProject.Controls.Add(lblBM);
            nudL.SetBounds(185, 70, 120, 27); nudL.DecimalPlaces = 2; nudL.Maximum = 100000000m; nudL.ReadOnly = true; nudL.TabStop = false; nudL.BackColor = Color.FromArgb(233, 237, 241);
            lblLM.SetBounds(24, 74, 155, 24); lblLM.Name = "lblLM"; lblLM.Text = "L (m)"; grpProject.Controls.Add(lblLM);
            nudArea.SetBounds(185, 106, 120, 27); nudArea.DecimalPlaces = 2; nudArea.Maximum = 100000000m; nudArea.ReadOnly = true; nudArea.TabStop = false; nudArea.BackColor = Color.FromArgb(233, 237, 241);
            lblAM.SetBounds(24, 110, 155, 24); lblAM.Name = "lblAM"; lblAM.Text = "A (m²)"; grpProject.Controls.Add(lblAM);
            nudDf.SetBounds(490, 34, 120, 27); nudDf.DecimalPlaces = 2; nudDf.Maximum = 100000000m; nudDf.ReadOnly = true; nudDf.TabStop = false; nudDf.BackColor = Color.FromArgb(233, 237, 241);
            lblDfM.SetBounds(330, 38, 155, 24); lblDfM.Name = "lblDfM"; lblDfM.Text = "Df (m)"; grpProject.Controls.Add(lblDfM);
            nudFoundationThickness.SetBounds(490, 70, 120, 27); nudFoundationThickness.DecimalPlaces = 2; nudFoundationThickness.Maximum = 100000000m; nudFoundationThickness.ReadOnly = true; nudFoundationThickness.TabStop = false; nudFoundationThickness.BackColor = Color.FromArgb(233, 237, 241);
            lblTemelKalinligiM.SetBounds(330, 74, 155, 24); lblTemelKalinligiM.Name = "lblTemelKalinligiM"; lblTemelKalinligiM.Text = "Temel kalınlığı (m)"; grpProject.Controls.Add(lblTemelKalinligiM);
            nudGwl.SetBounds(490, 106, 120, 27); nudGwl.DecimalPlaces = 2; nudGwl.Maximum = 100000000m; nudGwl.ReadOnly = true; nudGwl.TabStop = false; nudGwl.BackColor = Color.FromArgb(233, 237, 241);
            lblYASSM.SetBounds(330, 110, 155, 24); lblYASSM.Name = "lblYASSM"; lblYASSM.Text = "YASS (m)"; grpProject.Controls.Add(lblYASSM);
            nudBasementCount.SetBounds(185, 154, 120, 27); nudBasementCount.DecimalPlaces = 2; nudBasementCount.Maximum = 100000000m; nudBasementCount.ReadOnly = true; nudBasementCount.TabStop = false; nudBasementCount.BackColor = Color.FromArgb(233, 237, 241); nudBasementCount.DecimalPlaces = 0;
            lblBodrumKatAdedi.SetBounds(24, 158, 155, 24); lblBodrumKatAdedi.Name = "lblBodrumKatAdedi"; lblBodrumKatAdedi.Text = "Bodrum kat adedi"; grpProject.Controls.Add(lblBodrumKatAdedi);
            nudWallThicknessCm.SetBounds(490, 154, 120, 27); nudWallThicknessCm.DecimalPlaces = 0; nudWallThicknessCm.Minimum = 5m; nudWallThicknessCm.Maximum = 200m; nudWallThicknessCm.Value = 25m;
            lblPerdeKalinligiCm.SetBounds(330, 158, 155, 24); lblPerdeKalinligiCm.Name = "lblPerdeKalinligiCm"; lblPerdeKalinligiCm.Text = "Perde kalınlığı (cm)"; grpProject.Controls.Add(lblPerdeKalinligiCm);
            nudSlabThicknessCm.SetBounds(775, 154, 120, 27); nudSlabThicknessCm.DecimalPlaces = 0; nudSlabThicknessCm.Minimum = 5m; nudSlabThicknessCm.Maximum = 200m; nudSlabThicknessCm.Value = 30m;
            lblTabliyeKalinligiCm.SetBounds(615, 158, 155, 24); lblTabliyeKalinligiCm.Name = "lblTabliyeKalinligiCm"; lblTabliyeKalinligiCm.Text = "Tabliye kalınlığı (cm)"; grpProject.Controls.Add(lblTabliyeKalinligiCm);
            nudBasementStoreyHeight.SetBounds(775, 190, 120, 27); nudBasementStoreyHeight.DecimalPlaces = 2; nudBasementStoreyHeight.Minimum = 1.5m; nudBasementStoreyHeight.Maximum = 10m; nudBasementStoreyHeight.Value = 3m;
            lblBodrumKatYuksekligiM.SetBounds(615, 194, 155, 24); lblBodrumKatYuksekligiM.Name = "lblBodrumKatYuksekligiM"; lblBodrumKatYuksekligiM.Text = "Bodrum kat yüksekliği (m)"; grpProject.Controls.Add(lblBodrumKatYuksekligiM);
            nudGuvenlikSayisi.SetBounds(490, 190, 120, 27); nudGuvenlikSayisi.DecimalPlaces = 2; nudGuvenlikSayisi.Minimum = 1.0m; nudGuvenlikSayisi.Maximum = 3.0m; nudGuvenlikSayisi.Value = 1.10m;
            lblGSKaldirma.SetBounds(330, 194, 155, 24); lblGSKaldirma.Name = "lblGSKaldirma"; lblGSKaldirma.Text = "GS kaldırma (—)"; grpProject.Controls.Add(lblGSKaldirma);
            lblUpliftCriterion.SetBounds(24, 226, 860, 24); lblUpliftCriterion.Name = "lblUpliftCriterion"; lblUpliftCriterion.ForeColor = Color.DimGray; lblUpliftCriterion.Text = "Ölçüt: kısa dönem q ≥ GS·u · uzun dönem 0,90·q ≥ GS·u (kalıcı yük 0,90 ile azaltılır, EC7 UPL)";
            grpProject.Controls.Add(lblUpliftCriterion);
            lblBasement.SetBounds(675, 38, 360, 28); lblBasement.Font = new Font("Segoe UI Semibold", 9.5F, FontStyle.Bold); lblBasement.Text = "Bodrum: —";
            lblFoundationSoil.SetBounds(675, 76, 430, 48); lblFoundationSoil.Text = "Temel altı zemin: —";
            btnCalculate.SetBounds(900, 154, 190, 72); btnCalculate.Text = "KALDIRMA\r\nKONTROLÜNÜ HESAPLA"; btnCalculate.BackColor = Color.FromArgb(39, 120, 181); btnCalculate.ForeColor = Color.White; btnCalculate.FlatStyle = FlatStyle.Flat; btnCalculate.Click += btnCalculate_Click;
            grpProject.Controls.AddRange(new Control[] { nudB, nudL, nudArea, nudDf, nudFoundationThickness, nudGwl, nudBasementCount, nudWallThicknessCm, nudSlabThicknessCm, nudBasementStoreyHeight, nudGuvenlikSayisi, lblBasement, lblFoundationSoil, btnCalculate });

            layoutResults.Dock = DockStyle.Fill; layoutResults.ColumnCount = 2; layoutResults.RowCount = 1; layoutResults.Padding = new Padding(10);
            layoutResults.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F)); layoutResults.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            layoutResults.Controls.Add(grpShort, 0, 0); layoutResults.Controls.Add(grpLong, 1, 0);
            grpShort.Dock = DockStyle.Fill; grpShort.Margin = new Padding(4, 4, 8, 4); grpShort.Text = "Kısa Dönem — İnşaat Aşaması / Tam Su Dolumu";
            grpLong.Dock = DockStyle.Fill; grpLong.Margin = new Padding(8, 4, 4, 4); grpLong.Text = "Uzun Dönem — Mevcut Yeraltı Suyu";
            lblShortStatus.Dock = DockStyle.Bottom; lblShortStatus.Height = 58; lblShortStatus.Padding = new Padding(12, 10, 12, 8); lblShortStatus.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold); lblShortStatus.Text = "Hesaplanmadı";
            lblLongStatus.Dock = DockStyle.Bottom; lblLongStatus.Height = 58; lblLongStatus.Padding = new Padding(12, 10, 12, 8); lblLongStatus.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold); lblLongStatus.Text = "Hesaplanmadı";

            dgvShort.Dock = DockStyle.Fill; dgvShort.AllowUserToAddRows = false; dgvShort.AllowUserToDeleteRows = false; dgvShort.AllowUserToResizeRows = false; dgvShort.ReadOnly = true; dgvShort.RowHeadersVisible = false; dgvShort.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; dgvShort.SelectionMode = DataGridViewSelectionMode.FullRowSelect; dgvShort.MultiSelect = false; dgvShort.BackgroundColor = Color.White; dgvShort.BorderStyle = BorderStyle.Fixed3D;
            colShortParameter.HeaderText = "Parametre"; colShortParameter.Name = "parameter"; colShortParameter.FillWeight = 58; colShortParameter.SortMode = DataGridViewColumnSortMode.NotSortable;
            colShortValue.HeaderText = "Değer"; colShortValue.Name = "value"; colShortValue.FillWeight = 24; colShortValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            colShortUnit.HeaderText = "Birim"; colShortUnit.Name = "unit"; colShortUnit.FillWeight = 18; colShortUnit.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvShort.Columns.AddRange(new DataGridViewColumn[] { colShortParameter, colShortValue, colShortUnit });

            dgvLong.Dock = DockStyle.Fill; dgvLong.AllowUserToAddRows = false; dgvLong.AllowUserToDeleteRows = false; dgvLong.AllowUserToResizeRows = false; dgvLong.ReadOnly = true; dgvLong.RowHeadersVisible = false; dgvLong.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; dgvLong.SelectionMode = DataGridViewSelectionMode.FullRowSelect; dgvLong.MultiSelect = false; dgvLong.BackgroundColor = Color.White; dgvLong.BorderStyle = BorderStyle.Fixed3D;
            colLongParameter.HeaderText = "Parametre"; colLongParameter.Name = "parameter"; colLongParameter.FillWeight = 58; colLongParameter.SortMode = DataGridViewColumnSortMode.NotSortable;
            colLongValue.HeaderText = "Değer"; colLongValue.Name = "value"; colLongValue.FillWeight = 24; colLongValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            colLongUnit.HeaderText = "Birim"; colLongUnit.Name = "unit"; colLongUnit.FillWeight = 18; colLongUnit.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvLong.Columns.AddRange(new DataGridViewColumn[] { colLongParameter, colLongValue, colLongUnit });
            grpShort.Controls.Add(dgvShort); grpShort.Controls.Add(lblShortStatus); grpLong.Controls.Add(dgvLong); grpLong.Controls.Add(lblLongStatus);

            pnlBottom.Dock = DockStyle.Bottom; pnlBottom.Height = 62; pnlBottom.BackColor = Color.FromArgb(242, 246, 249);
            btnClose.SetBounds(950, 12, 150, 38); btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right; btnClose.Text = "Kapat"; btnClose.DialogResult = DialogResult.OK;
            pnlBottom.Controls.Add(btnClose);

            AutoScaleDimensions = new SizeF(8F, 20F); AutoScaleMode = AutoScaleMode.Font; ClientSize = new Size(1120, 760); MinimumSize = new Size(980, 680); StartPosition = FormStartPosition.CenterParent; Text = "Hidrostatik Kaldırma Kontrolü"; Font = new Font("Segoe UI", 9F);
            // Dock sırası: önce Fill, sonra üst ve alt paneller.
            Controls.Add(layoutResults); Controls.Add(grpProject); Controls.Add(pnlTop); Controls.Add(pnlBottom);
            ((System.ComponentModel.ISupportInitialize)dgvShort).EndInit(); ((System.ComponentModel.ISupportInitialize)dgvLong).EndInit();
            grpShort.ResumeLayout(false); grpShort.PerformLayout(); grpLong.ResumeLayout(false); grpLong.PerformLayout(); pnlTop.ResumeLayout(false); pnlTop.PerformLayout(); grpProject.ResumeLayout(false); grpProject.PerformLayout(); layoutResults.ResumeLayout(false); layoutResults.PerformLayout(); pnlBottom.ResumeLayout(false); pnlBottom.PerformLayout(); ResumeLayout(false);
        }

        private Label lblBM, lblLM, lblAM, lblDfM, lblTemelKalinligiM, lblYASSM, lblBodrumKatAdedi, lblPerdeKalinligiCm, lblTabliyeKalinligiCm, lblBodrumKatYuksekligiM, lblGSKaldirma;
        private DataGridViewTextBoxColumn colShortParameter, colShortValue, colShortUnit, colLongParameter, colLongValue, colLongUnit;
    }
}
