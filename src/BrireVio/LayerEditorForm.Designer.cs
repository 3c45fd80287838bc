namespace BrireVio;

partial class LayerEditorForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        splitMain = new System.Windows.Forms.SplitContainer();
        grpLayerInputs = new System.Windows.Forms.GroupBox();
        lblTop = new System.Windows.Forms.Label();
        lblBottom = new System.Windows.Forms.Label();
        lblSoilCode = new System.Windows.Forms.Label();
        chkEscs = new System.Windows.Forms.CheckBox();
        chkAutoDescription = new System.Windows.Forms.CheckBox();
        lblDescription = new System.Windows.Forms.Label();
        lblNaturalWeight = new System.Windows.Forms.Label();
        lblSaturatedWeight = new System.Windows.Forms.Label();
        lblElasticModulus = new System.Windows.Forms.Label();
        lblPoisson = new System.Windows.Forms.Label();
        lblFineContent = new System.Windows.Forms.Label();
        lblFriction = new System.Windows.Forms.Label();
        lblCohesion = new System.Windows.Forms.Label();
        lblCu = new System.Windows.Forms.Label();
        lblLL = new System.Windows.Forms.Label();
        lblPL = new System.Windows.Forms.Label();
        lblPI = new System.Windows.Forms.Label();
        lblWaterContent = new System.Windows.Forms.Label();
        nudTop = new NumericEntry();
        nudBottom = new NumericEntry();
        cmbSoilCode = new System.Windows.Forms.ComboBox();
        txtDescription = new System.Windows.Forms.TextBox();
        btnSelectLithology = new System.Windows.Forms.Button();
        lblLithologySelection = new System.Windows.Forms.Label();
        nudNaturalWeight = new NumericEntry();
        nudSaturatedWeight = new NumericEntry();
        nudElasticModulus = new NumericEntry();
        nudPoisson = new NumericEntry();
        nudFineContent = new NumericEntry();
        nudFriction = new NumericEntry();
        nudCohesion = new NumericEntry();
        nudCu = new NumericEntry();
        txtLL = new System.Windows.Forms.TextBox();
        txtPL = new System.Windows.Forms.TextBox();
        txtPI = new System.Windows.Forms.TextBox();
        nudWaterContent = new NumericEntry();
        chkSensitiveClay = new System.Windows.Forms.CheckBox();
        chkOrganicSoil = new System.Windows.Forms.CheckBox();
        grpAdvanced = new System.Windows.Forms.GroupBox();
        lblMv = new System.Windows.Forms.Label();
        lblCc = new System.Windows.Forms.Label();
        lblCr = new System.Windows.Forms.Label();
        lblVoidRatio = new System.Windows.Forms.Label();
        lblPreconsolidation = new System.Windows.Forms.Label();
        nudMv = new NumericEntry();
        nudCc = new NumericEntry();
        nudCr = new NumericEntry();
        nudVoidRatio = new NumericEntry();
        nudPreconsolidation = new NumericEntry();
        lblCv = new System.Windows.Forms.Label();
        nudCv = new NumericEntry();
        lblCvKaynak = new System.Windows.Forms.Label();
        lblBraySancio = new System.Windows.Forms.Label();
        grpCorrelations = new System.Windows.Forms.GroupBox();
        chkAutoElastic = new System.Windows.Forms.CheckBox();
        chkAutoPhi = new System.Windows.Forms.CheckBox();
        chkAutoPoisson = new System.Windows.Forms.CheckBox();
        chkAutoCohesion = new System.Windows.Forms.CheckBox();
        chkAutoCu = new System.Windows.Forms.CheckBox();
        chkAutoMv = new System.Windows.Forms.CheckBox();
        chkAutoCcCr = new System.Windows.Forms.CheckBox();
        lblCorrelationBasis = new System.Windows.Forms.Label();
        btnApplyCorrelations = new System.Windows.Forms.Button();
        btnLaboratoryData = new System.Windows.Forms.Button();
        lblCorrelationPreview = new System.Windows.Forms.Label();
        btnAdd = new System.Windows.Forms.Button();
        btnUpdate = new System.Windows.Forms.Button();
        btnDelete = new System.Windows.Forms.Button();
        dgvLayers = new System.Windows.Forms.DataGridView();
        colLayerTop = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerBottom = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerGamma = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerPhi = new System.Windows.Forms.DataGridViewTextBoxColumn();
        colLayerDelete = new System.Windows.Forms.DataGridViewButtonColumn();
        lblProfileTitle = new System.Windows.Forms.Label();
        pnlBottomButtons = new System.Windows.Forms.Panel();
        btnSaveClose = new System.Windows.Forms.Button();
        btnCancel = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)splitMain).BeginInit();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        grpLayerInputs.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvLayers).BeginInit();
        pnlBottomButtons.SuspendLayout();
        SuspendLayout();
        // 
        // splitMain
        // 
        splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
        splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        splitMain.Location = new System.Drawing.Point(0, 0);
        splitMain.Name = "splitMain";
        // 
        // splitMain.Panel1
        // 
        splitMain.Panel1.Controls.Add(grpLayerInputs);
        // 
        // splitMain.Panel2
        // 
        splitMain.Panel2.Controls.Add(grpCorrelations);
        splitMain.Panel2.Controls.Add(grpAdvanced);
        splitMain.Panel2.Controls.Add(dgvLayers);
        splitMain.Panel2.Controls.Add(lblProfileTitle);
        splitMain.Panel2.Controls.Add(pnlBottomButtons);
        splitMain.Size = new System.Drawing.Size(1260, 720);
        splitMain.TabIndex = 0;
        // 
        // grpLayerInputs
        // 
        grpLayerInputs.Controls.Add(lblTop);
        grpLayerInputs.Controls.Add(nudTop);
        grpLayerInputs.Controls.Add(lblBottom);
        grpLayerInputs.Controls.Add(nudBottom);
        grpLayerInputs.Controls.Add(lblSoilCode);
        grpLayerInputs.Controls.Add(cmbSoilCode);
        grpLayerInputs.Controls.Add(chkEscs);
        grpLayerInputs.Controls.Add(chkAutoDescription);
        grpLayerInputs.Controls.Add(lblDescription);
        grpLayerInputs.Controls.Add(txtDescription);
        grpLayerInputs.Controls.Add(btnSelectLithology);
        grpLayerInputs.Controls.Add(lblLithologySelection);
        grpLayerInputs.Controls.Add(lblNaturalWeight);
        grpLayerInputs.Controls.Add(nudNaturalWeight);
        grpLayerInputs.Controls.Add(lblSaturatedWeight);
        grpLayerInputs.Controls.Add(nudSaturatedWeight);
        grpLayerInputs.Controls.Add(lblElasticModulus);
        grpLayerInputs.Controls.Add(nudElasticModulus);
        grpLayerInputs.Controls.Add(lblPoisson);
        grpLayerInputs.Controls.Add(nudPoisson);
        grpLayerInputs.Controls.Add(lblFineContent);
        grpLayerInputs.Controls.Add(nudFineContent);
        grpLayerInputs.Controls.Add(lblFriction);
        grpLayerInputs.Controls.Add(nudFriction);
        grpLayerInputs.Controls.Add(lblCohesion);
        grpLayerInputs.Controls.Add(nudCohesion);
        grpLayerInputs.Controls.Add(lblCu);
        grpLayerInputs.Controls.Add(nudCu);
        grpLayerInputs.Controls.Add(lblLL);
        grpLayerInputs.Controls.Add(txtLL);
        grpLayerInputs.Controls.Add(lblPL);
        grpLayerInputs.Controls.Add(txtPL);
        grpLayerInputs.Controls.Add(lblPI);
        grpLayerInputs.Controls.Add(txtPI);
        grpLayerInputs.Controls.Add(lblWaterContent);
        grpLayerInputs.Controls.Add(nudWaterContent);
        grpLayerInputs.Controls.Add(chkSensitiveClay);
        grpLayerInputs.Controls.Add(chkOrganicSoil);
        grpLayerInputs.Controls.Add(btnAdd);
        grpLayerInputs.Controls.Add(btnUpdate);
        grpLayerInputs.Controls.Add(btnDelete);
        grpLayerInputs.Dock = System.Windows.Forms.DockStyle.Fill;
        grpLayerInputs.Location = new System.Drawing.Point(8, 8);
        grpLayerInputs.Margin = new System.Windows.Forms.Padding(8);
        grpLayerInputs.Name = "grpLayerInputs";
        grpLayerInputs.Padding = new System.Windows.Forms.Padding(12);
        grpLayerInputs.Size = new System.Drawing.Size(554, 704);
        grpLayerInputs.TabIndex = 0;
        grpLayerInputs.TabStop = false;
        grpLayerInputs.Text = "Tabaka Verileri";
        // 
        // lblTop
        // 
        lblTop.Location = new System.Drawing.Point(20, 40);
        lblTop.Size = new System.Drawing.Size(150, 24);
        lblTop.Text = "H1 – Başlangıç kotu (m)";
        // 
        // nudTop
        // 
        nudTop.DecimalPlaces = 2;
        nudTop.Location = new System.Drawing.Point(210, 38);
        nudTop.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
        nudTop.Minimum = new decimal(new int[] { 500, 0, 0, -2147483648 });
        nudTop.Size = new System.Drawing.Size(120, 27);
        nudTop.Enabled = false;
        nudTop.BackColor = System.Drawing.Color.FromArgb(235, 238, 241);
        // 
        // lblBottom
        // 
        lblBottom.Location = new System.Drawing.Point(20, 78);
        lblBottom.Size = new System.Drawing.Size(150, 24);
        lblBottom.Text = "H2 – Bitiş kotu (m)";
        // 
        // nudBottom
        // 
        nudBottom.DecimalPlaces = 2;
        nudBottom.Location = new System.Drawing.Point(210, 76);
        nudBottom.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
        nudBottom.Minimum = new decimal(new int[] { 500, 0, 0, -2147483648 });
        nudBottom.Size = new System.Drawing.Size(120, 27);
        // 
        // lblSoilCode
        // 
        lblSoilCode.Location = new System.Drawing.Point(20, 116);
        lblSoilCode.Size = new System.Drawing.Size(150, 24);
        lblSoilCode.Text = "Zemin cinsi (USCS)";
        // 
        // cmbSoilCode
        // 
        cmbSoilCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cmbSoilCode.Location = new System.Drawing.Point(210, 113);
        cmbSoilCode.Size = new System.Drawing.Size(120, 28);
        cmbSoilCode.SelectedIndexChanged += cmbSoilCode_SelectedIndexChanged;
        // 
        // chkEscs
        // 
        chkEscs.Location = new System.Drawing.Point(350, 114);
        chkEscs.Size = new System.Drawing.Size(180, 27);
        chkEscs.Text = "ESCS sınıflandırması";
        chkEscs.CheckedChanged += chkEscs_CheckedChanged;
        // 
        // lblDescription
        // 
        lblDescription.Location = new System.Drawing.Point(20, 154);
        lblDescription.Size = new System.Drawing.Size(150, 24);
        lblDescription.Text = "Açıklama";
        // 
        // txtDescription
        // 
        txtDescription.Location = new System.Drawing.Point(210, 151);
        txtDescription.Size = new System.Drawing.Size(320, 27);
        // 
        // chkAutoDescription
        // 
        chkAutoDescription.Location = new System.Drawing.Point(20, 181);
        chkAutoDescription.Size = new System.Drawing.Size(268, 25);
        chkAutoDescription.Text = "Açıklamayı zemin cinsinden otomatik doldur";
        chkAutoDescription.Checked = true;
        chkAutoDescription.CheckedChanged += chkAutoDescription_CheckedChanged;
        // 
        // btnSelectLithology
        // 
        btnSelectLithology.Location = new System.Drawing.Point(300, 179);
        btnSelectLithology.Size = new System.Drawing.Size(230, 30);
        btnSelectLithology.Text = "ÇŞB Tarama / Litoloji Seç...";
        btnSelectLithology.UseVisualStyleBackColor = true;
        btnSelectLithology.Click += btnSelectLithology_Click;
        // 
        // lblLithologySelection
        // 
        lblLithologySelection.Location = new System.Drawing.Point(20, 211);
        lblLithologySelection.Size = new System.Drawing.Size(510, 28);
        lblLithologySelection.Font = new System.Drawing.Font("Segoe UI Semibold", 8.7F);
        lblLithologySelection.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        lblLithologySelection.Text = "Tarama / litoloji: otomatik";
        // 
        // lblNaturalWeight
        // 
        lblNaturalWeight.Location = new System.Drawing.Point(20, 248);
        lblNaturalWeight.Size = new System.Drawing.Size(186, 36);
        lblNaturalWeight.Text = "Doğal BHA, γ (t/m³)";
        // 
        // nudNaturalWeight
        // 
        nudNaturalWeight.DecimalPlaces = 2;
        nudNaturalWeight.Location = new System.Drawing.Point(210, 245);
        nudNaturalWeight.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudNaturalWeight.Size = new System.Drawing.Size(120, 27);
        nudNaturalWeight.Value = new decimal(new int[] { 180, 0, 0, 131072 });
        // 
        // lblSaturatedWeight
        // 
        lblSaturatedWeight.Location = new System.Drawing.Point(20, 286);
        lblSaturatedWeight.Size = new System.Drawing.Size(186, 36);
        lblSaturatedWeight.Text = "Doygun BHA, γsat (t/m³)";
        // 
        // nudSaturatedWeight
        // 
        nudSaturatedWeight.DecimalPlaces = 2;
        nudSaturatedWeight.Location = new System.Drawing.Point(210, 283);
        nudSaturatedWeight.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudSaturatedWeight.Size = new System.Drawing.Size(120, 27);
        nudSaturatedWeight.Value = new decimal(new int[] { 190, 0, 0, 131072 });
        // 
        // lblElasticModulus
        // 
        lblElasticModulus.Location = new System.Drawing.Point(20, 324);
        lblElasticModulus.Size = new System.Drawing.Size(186, 36);
        lblElasticModulus.Text = "Elastisite modülü, E (MPa)";
        // 
        // nudElasticModulus
        // 
        nudElasticModulus.DecimalPlaces = 2;
        nudElasticModulus.Location = new System.Drawing.Point(210, 321);
        nudElasticModulus.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        nudElasticModulus.Size = new System.Drawing.Size(120, 27);
        nudElasticModulus.Value = new decimal(new int[] { 35, 0, 0, 0 });
        // 
        // lblPoisson
        // 
        lblPoisson.Location = new System.Drawing.Point(20, 362);
        lblPoisson.Size = new System.Drawing.Size(186, 36);
        lblPoisson.Text = "Poisson oranı";
        // 
        // nudPoisson
        // 
        nudPoisson.DecimalPlaces = 2;
        nudPoisson.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        nudPoisson.Location = new System.Drawing.Point(210, 359);
        nudPoisson.Maximum = new decimal(new int[] { 5, 0, 0, 65536 });
        nudPoisson.Size = new System.Drawing.Size(120, 27);
        nudPoisson.Value = new decimal(new int[] { 3, 0, 0, 65536 });
        // 
        // lblFineContent
        // 
        lblFineContent.Location = new System.Drawing.Point(20, 400);
        lblFineContent.Size = new System.Drawing.Size(186, 36);
        lblFineContent.Text = "İnce dane oranı, IDI (%)";
        // 
        // nudFineContent
        // 
        nudFineContent.DecimalPlaces = 1;
        nudFineContent.Location = new System.Drawing.Point(210, 397);
        nudFineContent.Size = new System.Drawing.Size(120, 27);
        nudFineContent.Value = new decimal(new int[] { 5, 0, 0, 0 });
        // 
        // lblFriction
        // 
        lblFriction.Location = new System.Drawing.Point(20, 438);
        lblFriction.Size = new System.Drawing.Size(186, 36);
        lblFriction.Text = "Kayma dayanımı açısı, φ (°)";
        // 
        // nudFriction
        // 
        nudFriction.DecimalPlaces = 1;
        nudFriction.Location = new System.Drawing.Point(210, 435);
        nudFriction.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
        nudFriction.Size = new System.Drawing.Size(120, 27);
        nudFriction.Value = new decimal(new int[] { 30, 0, 0, 0 });
        // 
        // lblCohesion
        // 
        lblCohesion.Location = new System.Drawing.Point(20, 476);
        lblCohesion.Size = new System.Drawing.Size(186, 36);
        lblCohesion.Text = "Kohezyon, c (t/m²)";
        // 
        // nudCohesion
        // 
        nudCohesion.DecimalPlaces = 2;
        nudCohesion.Location = new System.Drawing.Point(210, 473);
        nudCohesion.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        nudCohesion.Size = new System.Drawing.Size(120, 27);
        nudCohesion.Value = new decimal(new int[] { 2, 0, 0, 65536 });
        // 
        // lblCu
        // 
        lblCu.Location = new System.Drawing.Point(20, 514);
        lblCu.Size = new System.Drawing.Size(186, 36);
        lblCu.Text = "Drenajsız dayanım, Cu (kPa)";
        // 
        // nudCu
        // 
        nudCu.DecimalPlaces = 2;
        nudCu.Location = new System.Drawing.Point(210, 511);
        nudCu.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        nudCu.Size = new System.Drawing.Size(120, 27);
        // 
        // lblLL
        // 
        lblLL.Location = new System.Drawing.Point(350, 248);
        lblLL.Size = new System.Drawing.Size(80, 24);
        lblLL.Text = "LL (%)";
        // 
        // txtLL
        // 
        txtLL.Location = new System.Drawing.Point(440, 245);
        txtLL.Size = new System.Drawing.Size(90, 27);
        txtLL.Text = "0";
        txtLL.TextChanged += AtterbergLimit_TextChanged;
        // 
        // lblPL
        // 
        lblPL.Location = new System.Drawing.Point(350, 286);
        lblPL.Size = new System.Drawing.Size(80, 24);
        lblPL.Text = "PL (%)";
        // 
        // txtPL
        // 
        txtPL.Location = new System.Drawing.Point(440, 283);
        txtPL.Size = new System.Drawing.Size(90, 27);
        txtPL.Text = "0";
        txtPL.TextChanged += AtterbergLimit_TextChanged;
        // 
        // lblPI
        // 
        lblPI.Location = new System.Drawing.Point(350, 324);
        lblPI.Size = new System.Drawing.Size(80, 24);
        lblPI.Text = "PI (%)";
        // 
        // txtPI
        // 
        txtPI.Location = new System.Drawing.Point(440, 321);
        txtPI.Size = new System.Drawing.Size(90, 27);
        txtPI.Text = "NP";
        txtPI.Enabled = false;
        txtPI.BackColor = System.Drawing.Color.FromArgb(235, 238, 241);
        // 
        // lblWaterContent
        // 
        lblWaterContent.Location = new System.Drawing.Point(350, 362);
        lblWaterContent.Size = new System.Drawing.Size(80, 24);
        lblWaterContent.Text = "Wn (%)";
        // 
        // nudWaterContent
        // 
        nudWaterContent.DecimalPlaces = 1;
        nudWaterContent.Location = new System.Drawing.Point(440, 359);
        nudWaterContent.Size = new System.Drawing.Size(90, 27);
        nudWaterContent.ValueChanged += nudWaterContent_ValueChanged;
        // 
        // chkSensitiveClay
        // 
        chkSensitiveClay.Location = new System.Drawing.Point(350, 404);
        chkSensitiveClay.Size = new System.Drawing.Size(180, 26);
        chkSensitiveClay.Text = "Yüksek derecede hassas kil";
        // 
        // chkOrganicSoil
        // 
        chkOrganicSoil.Location = new System.Drawing.Point(350, 438);
        chkOrganicSoil.Size = new System.Drawing.Size(180, 44);
        chkOrganicSoil.Text = "Turba / organik içeriği yüksek kil";
        // 
        // grpAdvanced
        // 
        grpAdvanced.Controls.Add(lblMv);
        grpAdvanced.Controls.Add(nudMv);
        grpAdvanced.Controls.Add(lblCc);
        grpAdvanced.Controls.Add(nudCc);
        grpAdvanced.Controls.Add(lblCr);
        grpAdvanced.Controls.Add(nudCr);
        grpAdvanced.Controls.Add(lblVoidRatio);
        grpAdvanced.Controls.Add(nudVoidRatio);
        grpAdvanced.Controls.Add(lblPreconsolidation);
        grpAdvanced.Controls.Add(nudPreconsolidation);
        grpAdvanced.Controls.Add(lblCv);
        grpAdvanced.Controls.Add(nudCv);
        grpAdvanced.Controls.Add(lblCvKaynak);
        grpAdvanced.Controls.Add(lblBraySancio);
        grpAdvanced.Location = new System.Drawing.Point(8, 288);
        grpAdvanced.Size = new System.Drawing.Size(670, 300);
        grpAdvanced.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        grpAdvanced.Text = "Sıkışabilirlik / Konsolidasyon Parametreleri";
        // 
        // lblCv
        // 
        lblCv.Location = new System.Drawing.Point(18, 157);
        lblCv.Size = new System.Drawing.Size(220, 38);
        lblCv.Text = "Konsolidasyon katsayısı, Cv (m²/yıl)";
        // 
        // nudCv
        // 
        nudCv.DecimalPlaces = 3;
        nudCv.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudCv.Location = new System.Drawing.Point(245, 154);
        nudCv.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        nudCv.Size = new System.Drawing.Size(105, 27);
        nudCv.ValueChanged += nudCv_ValueChanged;
        // 
        // lblCvKaynak
        // 
        lblCvKaynak.Location = new System.Drawing.Point(370, 157);
        lblCvKaynak.Size = new System.Drawing.Size(285, 40);
        lblCvKaynak.Text = "Kaynak: —";
        lblCvKaynak.ForeColor = System.Drawing.Color.DimGray;
        lblCvKaynak.AutoEllipsis = true;
        // 
        // lblBraySancio
        // 
        lblBraySancio.Location = new System.Drawing.Point(18, 198);
        lblBraySancio.Size = new System.Drawing.Size(637, 92);
        lblBraySancio.Text = "Bray & Sancio (2006): —";
        lblBraySancio.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        lblBraySancio.Font = new System.Drawing.Font("Segoe UI", 8.5F);
        // 
        // lblMv
        // 
        lblMv.Location = new System.Drawing.Point(18, 34);
        lblMv.Size = new System.Drawing.Size(220, 38);
        lblMv.Text = "Hacimsel sıkışma, mv (cm²/kg)";
        // 
        // nudMv
        // 
        nudMv.DecimalPlaces = 4;
        nudMv.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudMv.Location = new System.Drawing.Point(245, 31);
        nudMv.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        nudMv.Size = new System.Drawing.Size(105, 27);
        // 
        // lblCc
        // 
        lblCc.Location = new System.Drawing.Point(18, 75);
        lblCc.Size = new System.Drawing.Size(220, 38);
        lblCc.Text = "Sıkışma indisi, Cc";
        // 
        // nudCc
        // 
        nudCc.DecimalPlaces = 4;
        nudCc.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudCc.Location = new System.Drawing.Point(245, 72);
        nudCc.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudCc.Size = new System.Drawing.Size(105, 27);
        // 
        // lblCr
        // 
        lblCr.Location = new System.Drawing.Point(18, 116);
        lblCr.Size = new System.Drawing.Size(220, 38);
        lblCr.Text = "Yeniden sıkışma indisi, Cr";
        // 
        // nudCr
        // 
        nudCr.DecimalPlaces = 4;
        nudCr.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudCr.Location = new System.Drawing.Point(245, 113);
        nudCr.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudCr.Size = new System.Drawing.Size(105, 27);
        // 
        // lblVoidRatio
        // 
        lblVoidRatio.Location = new System.Drawing.Point(370, 34);
        lblVoidRatio.Size = new System.Drawing.Size(160, 24);
        lblVoidRatio.Text = "Boşluk oranı, e₀";
        // 
        // nudVoidRatio
        // 
        nudVoidRatio.DecimalPlaces = 4;
        nudVoidRatio.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudVoidRatio.Location = new System.Drawing.Point(540, 31);
        nudVoidRatio.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudVoidRatio.Size = new System.Drawing.Size(105, 27);
        // 
        // lblPreconsolidation
        // 
        lblPreconsolidation.Location = new System.Drawing.Point(370, 75);
        lblPreconsolidation.Size = new System.Drawing.Size(164, 62);
        lblPreconsolidation.Text = "Ön kons. basıncı\n(kPa)";
        // 
        // nudPreconsolidation
        // 
        nudPreconsolidation.DecimalPlaces = 2;
        nudPreconsolidation.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        nudPreconsolidation.Location = new System.Drawing.Point(540, 79);
        nudPreconsolidation.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        nudPreconsolidation.Size = new System.Drawing.Size(105, 27);
        // 
        // grpCorrelations
        // 
        grpCorrelations.Controls.Add(chkAutoElastic);
        grpCorrelations.Controls.Add(chkAutoPhi);
        grpCorrelations.Controls.Add(chkAutoPoisson);
        grpCorrelations.Controls.Add(chkAutoCohesion);
        grpCorrelations.Controls.Add(chkAutoCu);
        grpCorrelations.Controls.Add(chkAutoMv);
        grpCorrelations.Controls.Add(chkAutoCcCr);
        grpCorrelations.Controls.Add(lblCorrelationBasis);
        grpCorrelations.Controls.Add(btnApplyCorrelations);
        grpCorrelations.Controls.Add(btnLaboratoryData);
        grpCorrelations.Controls.Add(lblCorrelationPreview);
        grpCorrelations.Location = new System.Drawing.Point(8, 595);
        grpCorrelations.Size = new System.Drawing.Size(670, 160);
        grpCorrelations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        grpCorrelations.Text = "Korelasyonlar ile Parametre Tayini — rapor formatındaki yöntemler otomatik uygulanır";
        // 
        // chkAutoElastic
        // 
        chkAutoElastic.Location = new System.Drawing.Point(16, 30);
        chkAutoElastic.Size = new System.Drawing.Size(190, 24);
        chkAutoElastic.Text = "E otomatik belirlensin";
        chkAutoElastic.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoPhi
        // 
        chkAutoPhi.Location = new System.Drawing.Point(225, 30);
        chkAutoPhi.Size = new System.Drawing.Size(190, 24);
        chkAutoPhi.Text = "φ otomatik belirlensin";
        chkAutoPhi.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoPoisson
        // 
        chkAutoPoisson.Location = new System.Drawing.Point(440, 30);
        chkAutoPoisson.Size = new System.Drawing.Size(190, 24);
        chkAutoPoisson.Text = "ν otomatik belirlensin";
        chkAutoPoisson.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoCohesion
        // 
        chkAutoCohesion.Location = new System.Drawing.Point(16, 58);
        chkAutoCohesion.Size = new System.Drawing.Size(190, 24);
        chkAutoCohesion.Text = "c otomatik belirlensin";
        chkAutoCohesion.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoCu
        // 
        chkAutoCu.Location = new System.Drawing.Point(225, 58);
        chkAutoCu.Size = new System.Drawing.Size(190, 24);
        chkAutoCu.Text = "Cu otomatik belirlensin";
        chkAutoCu.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoMv
        // 
        chkAutoMv.Location = new System.Drawing.Point(440, 58);
        chkAutoMv.Size = new System.Drawing.Size(190, 24);
        chkAutoMv.Text = "mv otomatik belirlensin";
        chkAutoMv.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // chkAutoCcCr
        // 
        chkAutoCcCr.Location = new System.Drawing.Point(16, 86);
        chkAutoCcCr.Size = new System.Drawing.Size(210, 24);
        chkAutoCcCr.Text = "Cc–Cr–e₀–σ′p otomatik";
        chkAutoCcCr.CheckedChanged += correlationOption_CheckedChanged;
        // 
        // lblCorrelationBasis
        // 
        lblCorrelationBasis.Location = new System.Drawing.Point(225, 87);
        lblCorrelationBasis.Size = new System.Drawing.Size(240, 24);
        lblCorrelationBasis.Text = "Yöntem: Rapor formatı (otomatik)";
        lblCorrelationBasis.Font = new System.Drawing.Font("Segoe UI Semibold", 8.5F);
        lblCorrelationBasis.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        // 
        // btnApplyCorrelations
        // 
        btnApplyCorrelations.Location = new System.Drawing.Point(480, 84);
        btnApplyCorrelations.Size = new System.Drawing.Size(170, 32);
        btnApplyCorrelations.Text = "Korelasyonları Uygula";
        btnApplyCorrelations.Click += btnApplyCorrelations_Click;
        // 
        // lblCorrelationPreview
        // 
        lblCorrelationPreview.Location = new System.Drawing.Point(16, 120);
        lblCorrelationPreview.Size = new System.Drawing.Size(448, 32);
        lblCorrelationPreview.Text = "Rapor formatındaki korelasyonlar zemin türü ve mevcut girdilere göre otomatik seçilir.";
        lblCorrelationPreview.ForeColor = System.Drawing.Color.DimGray;
        lblCorrelationPreview.AutoEllipsis = true;
        // 
        // btnLaboratoryData
        // 
        btnLaboratoryData.Location = new System.Drawing.Point(480, 120);
        btnLaboratoryData.Size = new System.Drawing.Size(170, 32);
        btnLaboratoryData.Text = "Deney Verileri...";
        btnLaboratoryData.UseVisualStyleBackColor = true;
        btnLaboratoryData.Click += btnLaboratoryData_Click;
        // 
        // btnAdd
        // 
        btnAdd.Location = new System.Drawing.Point(20, 620);
        btnAdd.Size = new System.Drawing.Size(160, 38);
        btnAdd.Text = "Tabaka Ekle";
        btnAdd.UseVisualStyleBackColor = true;
        btnAdd.Click += btnAdd_Click;
        // 
        // btnUpdate
        // 
        btnUpdate.Location = new System.Drawing.Point(196, 620);
        btnUpdate.Size = new System.Drawing.Size(160, 38);
        btnUpdate.Text = "Seçileni Güncelle";
        btnUpdate.UseVisualStyleBackColor = true;
        btnUpdate.Click += btnUpdate_Click;
        // 
        // btnDelete
        // 
        btnDelete.Location = new System.Drawing.Point(372, 620);
        btnDelete.Size = new System.Drawing.Size(160, 38);
        btnDelete.Text = "Seçileni Sil";
        btnDelete.UseVisualStyleBackColor = true;
        btnDelete.Click += btnDelete_Click;
        // 
        // dgvLayers
        // 
        dgvLayers.AllowUserToAddRows = false;
        dgvLayers.AllowUserToDeleteRows = false;
        dgvLayers.AutoGenerateColumns = false;
        dgvLayers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        dgvLayers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colLayerTop, colLayerBottom, colLayerCode, colLayerDescription, colLayerGamma, colLayerPhi, colLayerDelete });
        colLayerTop.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerBottom.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerGamma.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerPhi.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colLayerDelete.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        dgvLayers.Dock = System.Windows.Forms.DockStyle.Top;
        dgvLayers.Location = new System.Drawing.Point(0, 0);
        dgvLayers.MultiSelect = false;
        dgvLayers.Name = "dgvLayers";
        dgvLayers.ReadOnly = true;
        dgvLayers.RowHeadersVisible = false;
        dgvLayers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dgvLayers.Size = new System.Drawing.Size(686, 250);
        dgvLayers.TabIndex = 0;
        dgvLayers.SelectionChanged += dgvLayers_SelectionChanged;
        dgvLayers.CellContentClick += dgvLayers_CellContentClick;
        // 
        // colLayerTop
        // 
        colLayerTop.DataPropertyName = "TopElevation";
        colLayerTop.HeaderText = "H1 (m)";
        colLayerTop.Name = "colLayerTop";
        colLayerTop.FillWeight = 55F;
        // 
        // colLayerBottom
        // 
        colLayerBottom.DataPropertyName = "BottomElevation";
        colLayerBottom.HeaderText = "H2 (m)";
        colLayerBottom.Name = "colLayerBottom";
        colLayerBottom.FillWeight = 55F;
        // 
        // colLayerCode
        // 
        colLayerCode.DataPropertyName = "SoilCode";
        colLayerCode.HeaderText = "USCS";
        colLayerCode.Name = "colLayerCode";
        colLayerCode.FillWeight = 55F;
        // 
        // colLayerDescription
        // 
        colLayerDescription.DataPropertyName = "Description";
        colLayerDescription.HeaderText = "Açıklama";
        colLayerDescription.Name = "colLayerDescription";
        colLayerDescription.FillWeight = 160F;
        // 
        // colLayerGamma
        // 
        colLayerGamma.DataPropertyName = "NaturalUnitWeight";
        colLayerGamma.HeaderText = "γ (t/m³)";
        colLayerGamma.Name = "colLayerGamma";
        colLayerGamma.FillWeight = 70F;
        // 
        // colLayerPhi
        // 
        colLayerPhi.DataPropertyName = "FrictionAngle";
        colLayerPhi.HeaderText = "φ (°)";
        colLayerPhi.Name = "colLayerPhi";
        colLayerPhi.FillWeight = 55F;
        // 
        // colLayerDelete
        // 
        colLayerDelete.HeaderText = "";
        colLayerDelete.Name = "colLayerDelete";
        colLayerDelete.Text = "Sil";
        colLayerDelete.UseColumnTextForButtonValue = true;
        colLayerDelete.FillWeight = 48F;
        // 
        // lblProfileTitle
        // 
        lblProfileTitle.Dock = System.Windows.Forms.DockStyle.Top;
        lblProfileTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
        lblProfileTitle.Location = new System.Drawing.Point(0, 250);
        lblProfileTitle.Size = new System.Drawing.Size(686, 34);
        lblProfileTitle.Text = "Gelişmiş Tabaka Parametreleri ve Korelasyon Yönetimi";
        lblProfileTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // pnlBottomButtons
        // 
        pnlBottomButtons.Controls.Add(btnSaveClose);
        pnlBottomButtons.Controls.Add(btnCancel);
        pnlBottomButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
        pnlBottomButtons.Location = new System.Drawing.Point(0, 660);
        pnlBottomButtons.Size = new System.Drawing.Size(686, 60);
        // 
        // btnSaveClose
        // 
        btnSaveClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnSaveClose.Location = new System.Drawing.Point(410, 11);
        btnSaveClose.Size = new System.Drawing.Size(130, 38);
        btnSaveClose.Text = "Kaydet ve Kapat";
        btnSaveClose.UseVisualStyleBackColor = true;
        btnSaveClose.Click += btnSaveClose_Click;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnCancel.Location = new System.Drawing.Point(546, 11);
        btnCancel.Size = new System.Drawing.Size(125, 38);
        btnCancel.Text = "Kapat";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // LayerEditorForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new System.Drawing.Size(1320, 760);
        KeyPreview = true;
        KeyDown += LayerEditorForm_KeyDown;
        Controls.Add(splitMain);
        Font = new System.Drawing.Font("Segoe UI", 9F);
        MinimumSize = new System.Drawing.Size(1180, 700);
        Name = "LayerEditorForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Zemin Tabakaları";
        Shown += LayerEditorForm_Shown;
        FormClosing += LayerEditorForm_FormClosing;
        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitMain).EndInit();
        splitMain.ResumeLayout(false);
        grpLayerInputs.ResumeLayout(false);
        grpLayerInputs.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dgvLayers).EndInit();
        pnlBottomButtons.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.SplitContainer splitMain;
    private System.Windows.Forms.DataGridView dgvLayers;
    private System.Windows.Forms.GroupBox grpLayerInputs;
    private System.Windows.Forms.GroupBox grpAdvanced;
    private System.Windows.Forms.GroupBox grpCorrelations;
    private System.Windows.Forms.Label lblTop;
    private NumericEntry nudTop;
    private System.Windows.Forms.Label lblBottom;
    private NumericEntry nudBottom;
    private System.Windows.Forms.Label lblSoilCode;
    private System.Windows.Forms.ComboBox cmbSoilCode;
    private System.Windows.Forms.CheckBox chkEscs;
    private System.Windows.Forms.CheckBox chkAutoDescription;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.TextBox txtDescription;
    private System.Windows.Forms.Button btnSelectLithology;
    private System.Windows.Forms.Label lblLithologySelection;
    private System.Windows.Forms.Label lblNaturalWeight;
    private NumericEntry nudNaturalWeight;
    private System.Windows.Forms.Label lblSaturatedWeight;
    private NumericEntry nudSaturatedWeight;
    private System.Windows.Forms.Label lblElasticModulus;
    private NumericEntry nudElasticModulus;
    private System.Windows.Forms.Label lblPoisson;
    private NumericEntry nudPoisson;
    private System.Windows.Forms.Label lblFineContent;
    private NumericEntry nudFineContent;
    private System.Windows.Forms.Label lblFriction;
    private NumericEntry nudFriction;
    private System.Windows.Forms.Label lblCohesion;
    private NumericEntry nudCohesion;
    private System.Windows.Forms.Label lblCu;
    private NumericEntry nudCu;
    private System.Windows.Forms.Label lblLL;
    private System.Windows.Forms.TextBox txtLL;
    private System.Windows.Forms.Label lblPL;
    private System.Windows.Forms.TextBox txtPL;
    private System.Windows.Forms.Label lblPI;
    private System.Windows.Forms.TextBox txtPI;
    private System.Windows.Forms.Label lblWaterContent;
    private NumericEntry nudWaterContent;
    private System.Windows.Forms.CheckBox chkSensitiveClay;
    private System.Windows.Forms.CheckBox chkOrganicSoil;
    private System.Windows.Forms.Label lblMv;
    private NumericEntry nudMv;
    private System.Windows.Forms.Label lblCc;
    private NumericEntry nudCc;
    private System.Windows.Forms.Label lblCr;
    private NumericEntry nudCr;
    private System.Windows.Forms.Label lblVoidRatio;
    private NumericEntry nudVoidRatio;
    private System.Windows.Forms.Label lblPreconsolidation;
    private NumericEntry nudPreconsolidation;
    private System.Windows.Forms.Label lblCv;
    private NumericEntry nudCv;
    private System.Windows.Forms.Label lblCvKaynak;
    private System.Windows.Forms.Label lblBraySancio;
    private System.Windows.Forms.CheckBox chkAutoElastic;
    private System.Windows.Forms.CheckBox chkAutoPhi;
    private System.Windows.Forms.CheckBox chkAutoPoisson;
    private System.Windows.Forms.CheckBox chkAutoCohesion;
    private System.Windows.Forms.CheckBox chkAutoCu;
    private System.Windows.Forms.CheckBox chkAutoMv;
    private System.Windows.Forms.CheckBox chkAutoCcCr;
    private System.Windows.Forms.Label lblCorrelationBasis;
    private System.Windows.Forms.Button btnApplyCorrelations;
    private System.Windows.Forms.Button btnLaboratoryData;
    private System.Windows.Forms.Label lblCorrelationPreview;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Button btnUpdate;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerTop;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerBottom;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerCode;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerDescription;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerGamma;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLayerPhi;
    private System.Windows.Forms.DataGridViewButtonColumn colLayerDelete;
    private System.Windows.Forms.Label lblProfileTitle;
    private System.Windows.Forms.Panel pnlBottomButtons;
    private System.Windows.Forms.Button btnSaveClose;
    private System.Windows.Forms.Button btnCancel;
}
