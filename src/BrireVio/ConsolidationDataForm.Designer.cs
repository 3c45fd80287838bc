namespace BrireVio
{
    partial class ConsolidationDataForm
    {
        private System.ComponentModel.IContainer? components = null;
        private System.Windows.Forms.TabControl tabExperiments;
        private System.Windows.Forms.TabPage tabMv;
        private System.Windows.Forms.TabPage tabCcCr;
        private System.Windows.Forms.TabPage tabCv;
        private System.Windows.Forms.Label lblCvTitle;
        private System.Windows.Forms.Label lblCvHeight;
        private System.Windows.Forms.Label lblCvDrainage;
        private System.Windows.Forms.Label lblCvT50;
        private System.Windows.Forms.Label lblCvT90;
        private BrireVio.NumericEntry nudCvHeight;
        private BrireVio.NumericEntry nudCvT50;
        private BrireVio.NumericEntry nudCvT90;
        private System.Windows.Forms.ComboBox cmbCvDrainage;
        private System.Windows.Forms.Button btnCvT50;
        private System.Windows.Forms.Button btnCvT90;
        private System.Windows.Forms.Label lblCvResult;
        private System.Windows.Forms.Label lblCvExplanation;
        private System.Windows.Forms.DataGridView dgvMv;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMvNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMvDeltaSigma;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMvValue;
        private System.Windows.Forms.Panel pnlMvInfo;
        private System.Windows.Forms.Label lblMvInfoTitle;
        private System.Windows.Forms.Label lblMvInfoUnits;
        private System.Windows.Forms.Label lblMvExplanation;
        private System.Windows.Forms.Label lblMvEffectiveStress;
        private System.Windows.Forms.Label lblMvResult;
        private System.Windows.Forms.Button btnApplyMv;
        private System.Windows.Forms.SplitContainer splitCcCr;
        private System.Windows.Forms.DataGridView dgvCcCr;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCcCrNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCcCrLoad;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCcCrVoidRatio;
        private System.Windows.Forms.Panel pnlCcCrControls;
        private System.Windows.Forms.Label lblCcCrTitle;
        private System.Windows.Forms.Label lblCcCrEffectiveStress;
        private System.Windows.Forms.Label lblCcCrConversion;
        private System.Windows.Forms.Label lblSuggestionWarning;
        private System.Windows.Forms.Label lblSelectionStatus;
        private System.Windows.Forms.Label lblCcCrResult;
        private System.Windows.Forms.Button btnCalculateCcCr;
        private System.Windows.Forms.Button btnSelectVirgin;
        private System.Windows.Forms.Button btnSelectCc;
        private System.Windows.Forms.Button btnSelectCr;
        private System.Windows.Forms.Button btnManualCalculate;
        private System.Windows.Forms.Button btnClearSelections;
        private System.Windows.Forms.Button btnApplyCcCr;
        private System.Windows.Forms.Panel pnlCcCrGraph;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Label lblBottomNote;
        private System.Windows.Forms.Button btnSaveClose;
        private System.Windows.Forms.Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabExperiments = new System.Windows.Forms.TabControl();
            this.tabMv = new System.Windows.Forms.TabPage();
            this.tabCcCr = new System.Windows.Forms.TabPage();
            this.tabCv = new System.Windows.Forms.TabPage();
            this.lblCvTitle = new System.Windows.Forms.Label();
            this.lblCvHeight = new System.Windows.Forms.Label();
            this.lblCvDrainage = new System.Windows.Forms.Label();
            this.lblCvT50 = new System.Windows.Forms.Label();
            this.lblCvT90 = new System.Windows.Forms.Label();
            this.nudCvHeight = new BrireVio.NumericEntry();
            this.nudCvT50 = new BrireVio.NumericEntry();
            this.nudCvT90 = new BrireVio.NumericEntry();
            this.cmbCvDrainage = new System.Windows.Forms.ComboBox();
            this.btnCvT50 = new System.Windows.Forms.Button();
            this.btnCvT90 = new System.Windows.Forms.Button();
            this.lblCvResult = new System.Windows.Forms.Label();
            this.lblCvExplanation = new System.Windows.Forms.Label();
            this.dgvMv = new System.Windows.Forms.DataGridView();
            this.colMvNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMvDeltaSigma = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMvValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlMvInfo = new System.Windows.Forms.Panel();
            this.lblMvInfoTitle = new System.Windows.Forms.Label();
            this.lblMvInfoUnits = new System.Windows.Forms.Label();
            this.lblMvExplanation = new System.Windows.Forms.Label();
            this.lblMvEffectiveStress = new System.Windows.Forms.Label();
            this.lblMvResult = new System.Windows.Forms.Label();
            this.btnApplyMv = new System.Windows.Forms.Button();
            this.splitCcCr = new System.Windows.Forms.SplitContainer();
            this.dgvCcCr = new System.Windows.Forms.DataGridView();
            this.colCcCrNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCcCrLoad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCcCrVoidRatio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlCcCrControls = new System.Windows.Forms.Panel();
            this.lblCcCrTitle = new System.Windows.Forms.Label();
            this.lblCcCrEffectiveStress = new System.Windows.Forms.Label();
            this.lblCcCrConversion = new System.Windows.Forms.Label();
            this.lblSuggestionWarning = new System.Windows.Forms.Label();
            this.lblSelectionStatus = new System.Windows.Forms.Label();
            this.lblCcCrResult = new System.Windows.Forms.Label();
            this.btnCalculateCcCr = new System.Windows.Forms.Button();
            this.btnSelectVirgin = new System.Windows.Forms.Button();
            this.btnSelectCc = new System.Windows.Forms.Button();
            this.btnSelectCr = new System.Windows.Forms.Button();
            this.btnManualCalculate = new System.Windows.Forms.Button();
            this.btnClearSelections = new System.Windows.Forms.Button();
            this.btnApplyCcCr = new System.Windows.Forms.Button();
            this.pnlCcCrGraph = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblBottomNote = new System.Windows.Forms.Label();
            this.btnSaveClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitCcCr)).BeginInit();
            this.splitCcCr.Panel1.SuspendLayout();
            this.splitCcCr.Panel2.SuspendLayout();
            this.splitCcCr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCcCr)).BeginInit();
            this.tabExperiments.SuspendLayout();
            this.tabMv.SuspendLayout();
            this.tabCcCr.SuspendLayout();
            this.tabCv.SuspendLayout();
            this.pnlMvInfo.SuspendLayout();
            this.pnlCcCrControls.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabExperiments
            // 
            this.tabExperiments.Controls.Add(this.tabMv);
            this.tabExperiments.Controls.Add(this.tabCcCr);
            this.tabExperiments.Controls.Add(this.tabCv);
            this.tabExperiments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabExperiments.Location = new System.Drawing.Point(0, 0);
            this.tabExperiments.Name = "tabExperiments";
            this.tabExperiments.SelectedIndex = 0;
            this.tabExperiments.Size = new System.Drawing.Size(1120, 700);
            this.tabExperiments.TabIndex = 0;
            // 
            // tabMv
            // 
            this.tabMv.Controls.Add(this.dgvMv);
            this.tabMv.Controls.Add(this.pnlMvInfo);
            this.tabMv.Location = new System.Drawing.Point(4, 29);
            this.tabMv.Name = "tabMv";
            this.tabMv.Padding = new System.Windows.Forms.Padding(8);
            this.tabMv.Size = new System.Drawing.Size(1112, 667);
            this.tabMv.TabIndex = 0;
            this.tabMv.Text = "Mv Hesabı";
            this.tabMv.UseVisualStyleBackColor = true;
            // 
            // dgvMv
            // 
            this.dgvMv.AllowUserToAddRows = true;
            this.dgvMv.AllowUserToDeleteRows = true;
            this.dgvMv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colMvNo,
            this.colMvDeltaSigma,
            this.colMvValue});
            this.dgvMv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMv.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvMv.Location = new System.Drawing.Point(8, 8);
            this.dgvMv.MultiSelect = false;
            this.dgvMv.Name = "dgvMv";
            this.dgvMv.RowHeadersWidth = 42;
            this.dgvMv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvMv.Size = new System.Drawing.Size(690, 651);
            this.dgvMv.TabIndex = 0;
            this.dgvMv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMv_CellEndEdit);
            this.dgvMv.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.numericGrid_CellValidating);
            this.dgvMv.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvMv_RowsChanged);
            this.dgvMv.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvMv_RowsChanged);
            this.dgvMv.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvMv_UserDeletingRow);
            // 
            // colMvNo
            // 
            this.colMvNo.FillWeight = 35F;
            this.colMvNo.HeaderText = "No";
            this.colMvNo.Name = "colMvNo";
            this.colMvNo.ReadOnly = true;
            this.colMvNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMvDeltaSigma
            // 
            this.colMvDeltaSigma.FillWeight = 100F;
            this.colMvDeltaSigma.HeaderText = "ΔP / Δσ (kg/cm²)";
            this.colMvDeltaSigma.Name = "colMvDeltaSigma";
            this.colMvDeltaSigma.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMvValue
            // 
            this.colMvValue.FillWeight = 95F;
            this.colMvValue.HeaderText = "mv (cm²/kg)";
            this.colMvValue.Name = "colMvValue";
            this.colMvValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pnlMvInfo
            // 
            this.pnlMvInfo.Controls.Add(this.lblMvInfoTitle);
            this.pnlMvInfo.Controls.Add(this.lblMvInfoUnits);
            this.pnlMvInfo.Controls.Add(this.lblMvEffectiveStress);
            this.pnlMvInfo.Controls.Add(this.btnApplyMv);
            this.pnlMvInfo.Controls.Add(this.lblMvResult);
            this.pnlMvInfo.Controls.Add(this.lblMvExplanation);
            this.pnlMvInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlMvInfo.Location = new System.Drawing.Point(698, 8);
            this.pnlMvInfo.Name = "pnlMvInfo";
            this.pnlMvInfo.Padding = new System.Windows.Forms.Padding(22, 18, 18, 18);
            this.pnlMvInfo.Size = new System.Drawing.Size(406, 651);
            this.pnlMvInfo.TabIndex = 1;
            // 
            // lblMvInfoTitle
            // 
            this.lblMvInfoTitle.Location = new System.Drawing.Point(22, 18);
            this.lblMvInfoTitle.Name = "lblMvInfoTitle";
            this.lblMvInfoTitle.Size = new System.Drawing.Size(360, 52);
            this.lblMvInfoTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblMvInfoTitle.Text = "Tek Yönlü Konsolidasyon\r\nDeneyi Sonuçlarına Göre:";
            // 
            // lblMvInfoUnits
            // 
            this.lblMvInfoUnits.Location = new System.Drawing.Point(22, 82);
            this.lblMvInfoUnits.Name = "lblMvInfoUnits";
            this.lblMvInfoUnits.Size = new System.Drawing.Size(360, 68);
            this.lblMvInfoUnits.Text = "ΔP [kg/cm²] : Basınç Değişimi\r\nmv [cm²/kg] : Hacimsel Sıkışma Katsayısı";
            // 
            // lblMvExplanation
            // 
            this.lblMvExplanation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblMvExplanation.ForeColor = System.Drawing.Color.DimGray;
            this.lblMvExplanation.Location = new System.Drawing.Point(22, 472);
            this.lblMvExplanation.Name = "lblMvExplanation";
            this.lblMvExplanation.Size = new System.Drawing.Size(360, 155);
            this.lblMvExplanation.Text = "Girilen konsolidasyon deneyi sonuçları tabakaya kaydedilir. Program tabakanın orta hesap noktasındaki efektif gerilmeyi bulur; bu gerilmenin düştüğü iki deney basıncı arasındaki mv değerini doğrusal enterpolasyonla otomatik belirler. Deney aralığı dışında en yakın uç değer kullanılır.";
            // 
            // lblMvEffectiveStress
            // 
            this.lblMvEffectiveStress.Location = new System.Drawing.Point(22, 165);
            this.lblMvEffectiveStress.Name = "lblMvEffectiveStress";
            this.lblMvEffectiveStress.Size = new System.Drawing.Size(360, 54);
            this.lblMvEffectiveStress.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.lblMvEffectiveStress.Text = "Tabaka orta noktası efektif gerilmesi: —";
            // 
            // btnApplyMv
            // 
            this.btnApplyMv.Location = new System.Drawing.Point(22, 230);
            this.btnApplyMv.Name = "btnApplyMv";
            this.btnApplyMv.Size = new System.Drawing.Size(172, 46);
            this.btnApplyMv.TabIndex = 0;
            this.btnApplyMv.Text = "Hesapla ve Uygula";
            this.btnApplyMv.UseVisualStyleBackColor = true;
            this.btnApplyMv.Click += new System.EventHandler(this.btnApplyMv_Click);
            // 
            // lblMvResult
            // 
            this.lblMvResult.Location = new System.Drawing.Point(22, 292);
            this.lblMvResult.Name = "lblMvResult";
            this.lblMvResult.Size = new System.Drawing.Size(360, 96);
            this.lblMvResult.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.lblMvResult.Text = "Sonuç: —";
            // 
            // tabCcCr
            // 
            this.tabCcCr.Controls.Add(this.splitCcCr);
            this.tabCcCr.Location = new System.Drawing.Point(4, 29);
            this.tabCcCr.Name = "tabCcCr";
            this.tabCcCr.Padding = new System.Windows.Forms.Padding(8);
            this.tabCcCr.Size = new System.Drawing.Size(1112, 667);
            this.tabCcCr.TabIndex = 1;
            this.tabCcCr.Text = "Cc-Cr / e-log(p)";
            this.tabCcCr.UseVisualStyleBackColor = true;
            // 
            // splitCcCr
            // 
            this.splitCcCr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCcCr.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitCcCr.Location = new System.Drawing.Point(8, 8);
            this.splitCcCr.Name = "splitCcCr";
            // 
            // splitCcCr.Panel1
            // 
            this.splitCcCr.Panel1.Controls.Add(this.dgvCcCr);
            this.splitCcCr.Panel1.Controls.Add(this.pnlCcCrControls);
            // 
            // splitCcCr.Panel2
            // 
            this.splitCcCr.Panel2.Controls.Add(this.pnlCcCrGraph);
            this.splitCcCr.Size = new System.Drawing.Size(1096, 651);
            this.splitCcCr.SplitterDistance = 455;
            this.splitCcCr.TabIndex = 0;
            // 
            // pnlCcCrControls
            // 
            this.pnlCcCrControls.Controls.Add(this.lblCcCrTitle);
            this.pnlCcCrControls.Controls.Add(this.lblCcCrEffectiveStress);
            this.pnlCcCrControls.Controls.Add(this.lblCcCrConversion);
            this.pnlCcCrControls.Controls.Add(this.lblSuggestionWarning);
            this.pnlCcCrControls.Controls.Add(this.btnCalculateCcCr);
            this.pnlCcCrControls.Controls.Add(this.btnSelectVirgin);
            this.pnlCcCrControls.Controls.Add(this.btnSelectCc);
            this.pnlCcCrControls.Controls.Add(this.btnSelectCr);
            this.pnlCcCrControls.Controls.Add(this.btnManualCalculate);
            this.pnlCcCrControls.Controls.Add(this.btnClearSelections);
            this.pnlCcCrControls.Controls.Add(this.btnApplyCcCr);
            this.pnlCcCrControls.Controls.Add(this.lblSelectionStatus);
            this.pnlCcCrControls.Controls.Add(this.lblCcCrResult);
            this.pnlCcCrControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCcCrControls.Location = new System.Drawing.Point(0, 0);
            this.pnlCcCrControls.Name = "pnlCcCrControls";
            this.pnlCcCrControls.Size = new System.Drawing.Size(455, 456);
            this.pnlCcCrControls.TabIndex = 0;
            // 
            // lblCcCrTitle
            // 
            this.lblCcCrTitle.Location = new System.Drawing.Point(8, 8);
            this.lblCcCrTitle.Name = "lblCcCrTitle";
            this.lblCcCrTitle.Size = new System.Drawing.Size(435, 44);
            this.lblCcCrTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblCcCrTitle.Text = "e–log(p) konsolidasyon eğrisi\r\nBasınç doğrudan kPa olarak girilir; manuel nokta seçimi esastır.";
            // 
            // lblCcCrEffectiveStress
            // 
            this.lblCcCrEffectiveStress.Location = new System.Drawing.Point(8, 56);
            this.lblCcCrEffectiveStress.Name = "lblCcCrEffectiveStress";
            this.lblCcCrEffectiveStress.Size = new System.Drawing.Size(435, 25);
            this.lblCcCrEffectiveStress.Font = new System.Drawing.Font("Segoe UI Semibold", 8.7F);
            this.lblCcCrEffectiveStress.Text = "σ′v,orta = —";
            // 
            // lblCcCrConversion
            // 
            this.lblCcCrConversion.Location = new System.Drawing.Point(8, 84);
            this.lblCcCrConversion.Name = "lblCcCrConversion";
            this.lblCcCrConversion.Size = new System.Drawing.Size(435, 48);
            this.lblCcCrConversion.ForeColor = System.Drawing.Color.DimGray;
            this.lblCcCrConversion.Text = "Manuel σ′p: Virgin/teğet doğrusu için 2 nokta seçilir. Program bu doğrunun orta noktasından yatay ve açıortay oluşturur; açıortayın seçilen Cc doğrusu ile kesişimi σ′p değerini verir. Cr/Cs ayrı 2 noktadan hesaplanır.";
            // 
            // btnCalculateCcCr
            // 
            this.btnCalculateCcCr.Location = new System.Drawing.Point(8, 138);
            this.btnCalculateCcCr.Name = "btnCalculateCcCr";
            this.btnCalculateCcCr.Size = new System.Drawing.Size(135, 38);
            this.btnCalculateCcCr.TabIndex = 1;
            this.btnCalculateCcCr.Text = "Öneri Yap";
            this.btnCalculateCcCr.UseVisualStyleBackColor = true;
            this.btnCalculateCcCr.Click += new System.EventHandler(this.btnCalculateCcCr_Click);
            // 
            // lblSuggestionWarning
            // 
            this.lblSuggestionWarning.Location = new System.Drawing.Point(151, 136);
            this.lblSuggestionWarning.Name = "lblSuggestionWarning";
            this.lblSuggestionWarning.Size = new System.Drawing.Size(292, 42);
            this.lblSuggestionWarning.ForeColor = System.Drawing.Color.Firebrick;
            this.lblSuggestionWarning.Font = new System.Drawing.Font("Segoe UI Semibold", 8.2F);
            this.lblSuggestionWarning.Text = "Otomatik öneri doğru olmayabilir. Özellikle σ′p sonucunu mutlaka kontrol edin.";
            // 
            // btnSelectVirgin
            // 
            this.btnSelectVirgin.Location = new System.Drawing.Point(8, 188);
            this.btnSelectVirgin.Name = "btnSelectVirgin";
            this.btnSelectVirgin.Size = new System.Drawing.Size(435, 36);
            this.btnSelectVirgin.TabIndex = 3;
            this.btnSelectVirgin.Text = "Virgin / Teğet Doğrusu Seç (2 Nokta)";
            this.btnSelectVirgin.UseVisualStyleBackColor = true;
            this.btnSelectVirgin.Click += new System.EventHandler(this.btnSelectVirgin_Click);
            // 
            // btnSelectCc
            // 
            this.btnSelectCc.Location = new System.Drawing.Point(8, 230);
            this.btnSelectCc.Name = "btnSelectCc";
            this.btnSelectCc.Size = new System.Drawing.Size(213, 36);
            this.btnSelectCc.TabIndex = 4;
            this.btnSelectCc.Text = "Cc Noktalarını Seç (2)";
            this.btnSelectCc.UseVisualStyleBackColor = true;
            this.btnSelectCc.Click += new System.EventHandler(this.btnSelectCc_Click);
            // 
            // btnSelectCr
            // 
            this.btnSelectCr.Location = new System.Drawing.Point(230, 230);
            this.btnSelectCr.Name = "btnSelectCr";
            this.btnSelectCr.Size = new System.Drawing.Size(213, 36);
            this.btnSelectCr.TabIndex = 5;
            this.btnSelectCr.Text = "Cr / Cs Noktalarını Seç (2)";
            this.btnSelectCr.UseVisualStyleBackColor = true;
            this.btnSelectCr.Click += new System.EventHandler(this.btnSelectCr_Click);
            // 
            // btnManualCalculate
            // 
            this.btnManualCalculate.Location = new System.Drawing.Point(8, 274);
            this.btnManualCalculate.Name = "btnManualCalculate";
            this.btnManualCalculate.Size = new System.Drawing.Size(213, 38);
            this.btnManualCalculate.TabIndex = 6;
            this.btnManualCalculate.Text = "Manuel Hesapla";
            this.btnManualCalculate.UseVisualStyleBackColor = true;
            this.btnManualCalculate.Click += new System.EventHandler(this.btnManualCalculate_Click);
            // 
            // btnClearSelections
            // 
            this.btnClearSelections.Location = new System.Drawing.Point(230, 274);
            this.btnClearSelections.Name = "btnClearSelections";
            this.btnClearSelections.Size = new System.Drawing.Size(213, 38);
            this.btnClearSelections.TabIndex = 7;
            this.btnClearSelections.Text = "Seçimleri Temizle";
            this.btnClearSelections.UseVisualStyleBackColor = true;
            this.btnClearSelections.Click += new System.EventHandler(this.btnClearSelections_Click);
            // 
            // btnApplyCcCr
            // 
            this.btnApplyCcCr.Location = new System.Drawing.Point(8, 320);
            this.btnApplyCcCr.Name = "btnApplyCcCr";
            this.btnApplyCcCr.Size = new System.Drawing.Size(213, 38);
            this.btnApplyCcCr.TabIndex = 8;
            this.btnApplyCcCr.Text = "Sonucu Tabakaya Uygula";
            this.btnApplyCcCr.UseVisualStyleBackColor = true;
            this.btnApplyCcCr.Click += new System.EventHandler(this.btnApplyCcCr_Click);
            // 
            // lblSelectionStatus
            // 
            this.lblSelectionStatus.Location = new System.Drawing.Point(230, 318);
            this.lblSelectionStatus.Name = "lblSelectionStatus";
            this.lblSelectionStatus.Size = new System.Drawing.Size(213, 72);
            this.lblSelectionStatus.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.lblSelectionStatus.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
            this.lblSelectionStatus.Text = "Virgin/teğet: —\r\nCc: — | Cr/Cs: —";
            // 
            // lblCcCrResult
            // 
            this.lblCcCrResult.Location = new System.Drawing.Point(8, 394);
            this.lblCcCrResult.Name = "lblCcCrResult";
            this.lblCcCrResult.Size = new System.Drawing.Size(435, 56);
            this.lblCcCrResult.Font = new System.Drawing.Font("Segoe UI Semibold", 8.5F);
            this.lblCcCrResult.Text = "Sonuç: manuel seçim yapın veya otomatik öneri oluşturun.";
            // 
            // dgvCcCr
            // 
            this.dgvCcCr.AllowUserToAddRows = true;
            this.dgvCcCr.AllowUserToDeleteRows = true;
            this.dgvCcCr.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCcCr.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCcCrNo,
            this.colCcCrLoad,
            this.colCcCrVoidRatio});
            this.dgvCcCr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCcCr.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvCcCr.Location = new System.Drawing.Point(0, 456);
            this.dgvCcCr.MultiSelect = false;
            this.dgvCcCr.Name = "dgvCcCr";
            this.dgvCcCr.RowHeadersWidth = 42;
            this.dgvCcCr.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvCcCr.Size = new System.Drawing.Size(455, 195);
            this.dgvCcCr.TabIndex = 9;
            this.dgvCcCr.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCcCr_CellEndEdit);
            this.dgvCcCr.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.numericGrid_CellValidating);
            this.dgvCcCr.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvCcCr_RowsChanged);
            this.dgvCcCr.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvCcCr_RowsChanged);
            this.dgvCcCr.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvCcCr_UserDeletingRow);
            // 
            // colCcCrNo
            // 
            this.colCcCrNo.FillWeight = 35F;
            this.colCcCrNo.HeaderText = "No";
            this.colCcCrNo.Name = "colCcCrNo";
            this.colCcCrNo.ReadOnly = true;
            this.colCcCrNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCcCrLoad
            // 
            this.colCcCrLoad.FillWeight = 95F;
            this.colCcCrLoad.HeaderText = "Basınç σ′ (kPa)";
            this.colCcCrLoad.Name = "colCcCrLoad";
            this.colCcCrLoad.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCcCrVoidRatio
            // 
            this.colCcCrVoidRatio.FillWeight = 75F;
            this.colCcCrVoidRatio.HeaderText = "e";
            this.colCcCrVoidRatio.Name = "colCcCrVoidRatio";
            this.colCcCrVoidRatio.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pnlCcCrGraph
            // 
            this.pnlCcCrGraph.BackColor = System.Drawing.Color.White;
            this.pnlCcCrGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCcCrGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCcCrGraph.Location = new System.Drawing.Point(0, 0);
            this.pnlCcCrGraph.Name = "pnlCcCrGraph";
            this.pnlCcCrGraph.Size = new System.Drawing.Size(637, 651);
            this.pnlCcCrGraph.TabIndex = 0;
            this.pnlCcCrGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.pnlCcCrGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCcCrGraph_Paint);
            this.pnlCcCrGraph.Resize += new System.EventHandler(this.pnlCcCrGraph_Resize);
            this.pnlCcCrGraph.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlCcCrGraph_MouseClick);
            // 
            // tabCv
            // 
            this.tabCv.Location = new System.Drawing.Point(4, 29);
            this.tabCv.Name = "tabCv";
            this.tabCv.Padding = new System.Windows.Forms.Padding(18);
            this.tabCv.Size = new System.Drawing.Size(1112, 667);
            this.tabCv.TabIndex = 2;
            this.tabCv.Text = "Cv / Zaman Parametresi";
            this.tabCv.UseVisualStyleBackColor = true;
            this.tabCv.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.lblCvTitle, this.lblCvHeight, this.nudCvHeight, this.lblCvDrainage, this.cmbCvDrainage,
                this.lblCvT50, this.nudCvT50, this.lblCvT90, this.nudCvT90, this.btnCvT50, this.btnCvT90,
                this.lblCvResult, this.lblCvExplanation});
            this.lblCvTitle.Location = new System.Drawing.Point(28, 28);
            this.lblCvTitle.Size = new System.Drawing.Size(760, 52);
            this.lblCvTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.lblCvTitle.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
            this.lblCvTitle.Text = "Konsolidasyon Katsayısı Cv — Laboratuvar Zaman Verisi";
            this.lblCvHeight.Location = new System.Drawing.Point(28, 108);
            this.lblCvHeight.Size = new System.Drawing.Size(260, 28);
            this.lblCvHeight.Text = "Oedometer numune yüksekliği H (mm)";
            this.nudCvHeight.Location = new System.Drawing.Point(320, 104);
            this.nudCvHeight.Size = new System.Drawing.Size(180, 28);
            this.nudCvHeight.Minimum = 1M;
            this.nudCvHeight.Maximum = 200M;
            this.nudCvHeight.DecimalPlaces = 2;
            this.nudCvHeight.Value = 20M;
            this.nudCvHeight.ValueChanged += new System.EventHandler(this.cvInput_ValueChanged);
            this.lblCvDrainage.Location = new System.Drawing.Point(28, 154);
            this.lblCvDrainage.Size = new System.Drawing.Size(260, 28);
            this.lblCvDrainage.Text = "Laboratuvar drenaj koşulu";
            this.cmbCvDrainage.Location = new System.Drawing.Point(320, 150);
            this.cmbCvDrainage.Size = new System.Drawing.Size(180, 28);
            this.cmbCvDrainage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCvDrainage.Items.AddRange(new object[] { "Çift drenaj", "Tek drenaj" });
            this.cmbCvDrainage.SelectedIndex = 0;
            this.cmbCvDrainage.SelectedIndexChanged += new System.EventHandler(this.cvInput_ValueChanged);
            this.lblCvT50.Location = new System.Drawing.Point(28, 206);
            this.lblCvT50.Size = new System.Drawing.Size(260, 28);
            this.lblCvT50.Text = "t50 (dakika) — Casagrande";
            this.nudCvT50.Location = new System.Drawing.Point(320, 202);
            this.nudCvT50.Size = new System.Drawing.Size(180, 28);
            this.nudCvT50.Minimum = 0M;
            this.nudCvT50.Maximum = 10000000M;
            this.nudCvT50.DecimalPlaces = 3;
            this.nudCvT50.ValueChanged += new System.EventHandler(this.cvInput_ValueChanged);
            this.lblCvT90.Location = new System.Drawing.Point(28, 252);
            this.lblCvT90.Size = new System.Drawing.Size(260, 28);
            this.lblCvT90.Text = "t90 (dakika) — Taylor √t";
            this.nudCvT90.Location = new System.Drawing.Point(320, 248);
            this.nudCvT90.Size = new System.Drawing.Size(180, 28);
            this.nudCvT90.Minimum = 0M;
            this.nudCvT90.Maximum = 10000000M;
            this.nudCvT90.DecimalPlaces = 3;
            this.nudCvT90.ValueChanged += new System.EventHandler(this.cvInput_ValueChanged);
            this.btnCvT50.Location = new System.Drawing.Point(28, 316);
            this.btnCvT50.Size = new System.Drawing.Size(230, 44);
            this.btnCvT50.Text = "Cv'yi t50 ile Hesapla ve Uygula";
            this.btnCvT50.UseVisualStyleBackColor = true;
            this.btnCvT50.Click += new System.EventHandler(this.btnCvT50_Click);
            this.btnCvT90.Location = new System.Drawing.Point(270, 316);
            this.btnCvT90.Size = new System.Drawing.Size(230, 44);
            this.btnCvT90.Text = "Cv'yi t90 ile Hesapla ve Uygula";
            this.btnCvT90.UseVisualStyleBackColor = true;
            this.btnCvT90.Click += new System.EventHandler(this.btnCvT90_Click);
            this.lblCvResult.Location = new System.Drawing.Point(540, 104);
            this.lblCvResult.Size = new System.Drawing.Size(500, 142);
            this.lblCvResult.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.lblCvResult.BackColor = System.Drawing.Color.FromArgb(241, 246, 250);
            this.lblCvResult.Padding = new System.Windows.Forms.Padding(16);
            this.lblCvResult.Text = "Cv sonucu: —";
            this.lblCvExplanation.Location = new System.Drawing.Point(28, 400);
            this.lblCvExplanation.Size = new System.Drawing.Size(1010, 150);
            this.lblCvExplanation.ForeColor = System.Drawing.Color.DimGray;
            this.lblCvExplanation.Text = "Casagrande t50 için Tv=0,197; Taylor t90 için Tv=0,848 kullanılır. Cv = Tv·Hdr²/t. Çift drenajda Hdr=H/2, tek drenajda Hdr=H alınır. Laboratuvar raporunda doğrudan Cv verilmişse 2B Oturma > Cv/Zaman tablosuna doğrudan girilen değer de kullanılabilir.";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblBottomNote);
            this.pnlBottom.Controls.Add(this.btnSaveClose);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 700);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1120, 64);
            this.pnlBottom.TabIndex = 1;
            // 
            // lblBottomNote
            // 
            this.lblBottomNote.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.lblBottomNote.ForeColor = System.Drawing.Color.DimGray;
            this.lblBottomNote.Location = new System.Drawing.Point(14, 10);
            this.lblBottomNote.Name = "lblBottomNote";
            this.lblBottomNote.Size = new System.Drawing.Size(730, 46);
            this.lblBottomNote.Text = "Cc–Cr ekranında manuel seçim esastır. Tam manuel seçim varsa Kaydet ve Kapat sırasında bu seçimler uygulanır. Otomatik 'Öneri Yap' sonucu ancak kullanıcı açıkça uygularsa tabakaya aktarılır.";
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnSaveClose.Location = new System.Drawing.Point(804, 12);
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.Size = new System.Drawing.Size(155, 40);
            this.btnSaveClose.TabIndex = 0;
            this.btnSaveClose.Text = "Kaydet ve Kapat";
            this.btnSaveClose.UseVisualStyleBackColor = true;
            this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(973, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(130, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Kapat";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ConsolidationDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1120, 764);
            this.Controls.Add(this.tabExperiments);
            this.Controls.Add(this.pnlBottom);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.MinimumSize = new System.Drawing.Size(1020, 720);
            this.Name = "ConsolidationDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Deney Verisi Tabloları";
            this.Shown += new System.EventHandler(this.ConsolidationDataForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCcCr)).EndInit();
            this.splitCcCr.Panel1.ResumeLayout(false);
            this.splitCcCr.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCcCr)).EndInit();
            this.splitCcCr.ResumeLayout(false);
            this.tabExperiments.ResumeLayout(false);
            this.tabMv.ResumeLayout(false);
            this.tabCcCr.ResumeLayout(false);
            this.tabCv.ResumeLayout(false);
            this.pnlMvInfo.ResumeLayout(false);
            this.pnlCcCrControls.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
