/*
 * A modal dialog that gathers acceleration record file paths and parsing settings, then hands them
 * to the caller as a ScalingImportDefinition. Browsing fills the file list, and in the WeiCao /
 * PEER mode the first file's header is parsed to prefill the start line and dt. The import mode
 * and the automatic-last-line checkbox decide which inputs are editable. OK validates the inputs,
 * builds Definition and closes with DialogResult.OK. After Cancel, Definition keeps its empty
 * initial instance.
 */
using System.Globalization;
using Dialogs;

namespace GarbeRia;

public class ScalingRecordImportForm : Form
{
    private readonly bool multiple;
    private System.ComponentModel.IContainer? components;
    private Label lblTitle;
    private Label lblDescription;
    private Label lblImportHint;
    private Label lblProcessingHint;
    private Label lblColumnsHint;
    private Label lblDtInfo;
    private Label lblSkipLines;
    private Label lblTimeCol;
    private Label lblAcceCol;
    private Label lblUnit;
    private Label lblMultiplier;
    private Label lblMultiplierInfo;
    private Label lblConfigHint;
    private GroupBox gboFiles;
    private GroupBox gboConfig;
    private Button btnBrowse;
    private Button btnOk;
    private Button btnCancel;
    private ListBox lstFiles;
    private ComboBox cboImportMode;
    private ComboBox cboUnit;
    private NumericUpDown nudDt;
    private NumericUpDown nudSkip;
    private NumericUpDown nudLastLine;
    private NumericUpDown nudTimeColumn;
    private NumericUpDown nudAccelerationColumn;
    private NumericUpDown nudMultiplier;
    private CheckBox chkLastLineAuto;
    private OpenFileDialog dlg;

    /// <summary>
    /// Replaced only in btnOk_Click after validation passes, so callers should read it only when
    /// the dialog returned OK.
    /// </summary>
    public ScalingImportDefinition Definition { get; private set; } = new ScalingImportDefinition();

    public ScalingRecordImportForm(bool multiple)
    {
        this.multiple = multiple;
        InitializeComponent();
        // The dialog already exists here because InitializeComponent created it, so multi-select
        // follows the constructor argument.
        dlg.Multiselect = multiple;
        Text = multiple ? "Magnitüd Ölçeklemesi İçin Kayıt Ekle" : "Magnitüd Ölçeklemesi İçin Kayıt İçe Aktar";
        lblTitle.Text = Lang.Translate(multiple ? "Ölçeklenecek kayıtları ekleyin" : "Ölçeklenecek kayıtları içe aktarın");
        lblDescription.Text = Lang.Translate(multiple
            ? "İvme kayıtlarını seçilen kayıt listesine ekleyin. Kayıtlar otomatik sayısallaştırılmaz; doğrulama ve dt girişi ZEMİN ekranında yapılır."
            : "Seçilen kaydı ölçeklenecek kayıt listesine ekleyin. Kaydı otomatik sayısallaştırmayı seçmeniz hâlinde ZEMİN ekranında ek zaman serisi dosyası isteyecektir.");
        // Index 3 is "WeiCao / PEER (.SMC)". The two Update calls afterwards bring the enabled
        // state of dt, column and last-line inputs in line with these defaults.
        cboImportMode.SelectedIndex = 3;
        cboUnit.SelectedIndex = 0;
        chkLastLineAuto.Checked = true;
        UpdateImportMode();
        UpdateLastLineState();
        Lang.Register(this);
    }

    private void btnBrowse_Click(object? sender, EventArgs e)
    {
        if (dlg.ShowDialog(this) != DialogResult.OK)
            return;
        // Each browse replaces the whole list, so files from several folders cannot be
        // accumulated.
        lstFiles.Items.Clear();
        foreach (string path in dlg.FileNames)
            lstFiles.Items.Add(path);
        lblImportHint.Text = Lang.Translate($"Seçilen dosya: {lstFiles.Items.Count}");
        // Only the first selected file is previewed, and only in WeiCao mode.
        if (lstFiles.Items.Count > 0 && cboImportMode.SelectedIndex == 3)
            UpdateWeiCaoPreview(lstFiles.Items[0]?.ToString() ?? string.Empty);
    }

    private void btnOk_Click(object? sender, EventArgs e)
    {
        if (lstFiles.Items.Count == 0) { MessageDialogs.ShowMessage(this, Lang.Translate("Önce en az bir kayıt dosyası seçin."), Lang.Translate("GeoteknikPro Studio Sismik"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
        // Index 1 (time series only) is exempt because dt is read from the series file and nudDt
        // is disabled in that mode.
        if (cboImportMode.SelectedIndex != 1 && nudDt.Value <= 0) { MessageDialogs.ShowMessage(this, Lang.Translate("Zaman aralığı dt sıfırdan büyük olmalı. 0.005 veya 0.002 girin."), Lang.Translate("GeoteknikPro Studio Sismik"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
        // With a manual last line, it must be strictly greater than the start line. For example,
        // start 10 with last 10 is rejected.
        if (!chkLastLineAuto.Checked && nudLastLine.Value <= nudSkip.Value)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate("Manuel son satır, başlangıç satırından büyük olmalı. Otomatik seçmek için son satırı boş bırakın."), Lang.Translate("GeoteknikPro Studio Sismik"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // FilePaths keeps only paths that still exist when OK is pressed. LastLine is copied even
        // when LastLineAutomatic is true, so consumers must check the flag first.
        Definition = new ScalingImportDefinition
        {
            FilePaths = lstFiles.Items.Cast<object>().Select(x => x.ToString() ?? string.Empty).Where(File.Exists).ToList(),
            ImportModeIndex = cboImportMode.SelectedIndex,
            ImportModeText = cboImportMode.Text,
            TimeStep = (double)nudDt.Value,
            SkipLines = (int)nudSkip.Value,
            LastLineAutomatic = chkLastLineAuto.Checked,
            LastLine = (int)nudLastLine.Value,
            TimeColumn = (int)nudTimeColumn.Value,
            AccelerationColumn = (int)nudAccelerationColumn.Value,
            AccelerationUnit = cboUnit.Text,
            Multiplier = (double)nudMultiplier.Value
        };
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnCancel_Click(object? sender, EventArgs e) { DialogResult = DialogResult.Cancel; Close(); }
    private void cboImportMode_SelectedIndexChanged(object? sender, EventArgs e) => UpdateImportMode();
    private void chkLastLineAuto_CheckedChanged(object? sender, EventArgs e) => UpdateLastLineState();

    private void UpdateImportMode()
    {
        // Column pickers are enabled only for time-series files, and dt is enabled for every other
        // mode.
        bool timeSeries = cboImportMode.SelectedIndex == 1;
        nudTimeColumn.Enabled = timeSeries;
        nudAccelerationColumn.Enabled = timeSeries;
        nudDt.Enabled = !timeSeries;
        lblMultiplierInfo.Text = Lang.Translate(timeSeries ? "Zaman serisi dosyasında dt satırı veya süre/nokta sayısı otomatik okunur, böylece ek dosya gerekmez." : "İvme birim katsayısı, dt satırından önce ihraç edilen kayıt satırlarının tamamına uygulanır.");
    }

    private void UpdateLastLineState()
    {
        nudLastLine.Enabled = !chkLastLineAuto.Checked;
    }

    private void UpdateWeiCaoPreview(string path)
    {
        if (!File.Exists(path))
            return;

        try
        {
            // TryParseHeader gets every line of the file. On success it yields the lines to skip,
            // the detected dt and the last data line.
            if (MainForm.TryParseHeader(File.ReadAllLines(path), out int skip, out double detectedDt, out int detectedLast))
            {
                // NumericUpDown throws when Value is outside Minimum..Maximum, so detected values
                // are clamped into each control's range first.
                nudSkip.Value = Math.Min(nudSkip.Maximum, Math.Max(nudSkip.Minimum, skip));
                nudDt.Value = Math.Min(nudDt.Maximum, Math.Max(nudDt.Minimum, (decimal)detectedDt));
                lblConfigHint.Text = Lang.Translate($"WeiCao satırı algılandı: son {detectedLast} • dt={detectedDt.ToString("0.######", CultureInfo.InvariantCulture)} sn");
            }
            else
            {
                lblConfigHint.Text = Lang.Translate("WeiCao başlık satırı otomatik ayrıştırılamadı; özellikler penceresinden kontrol edin.");
            }
        }
        catch (Exception ex)
        {
            // Read or parse failures go to the hint label instead of propagating, so the dialog
            // stays usable.
            lblConfigHint.Text = Lang.Translate("WeiCao önizlemesi okunamadı: " + ex.Message);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here. The controls are released through the base
        // Form disposal.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Event handlers are wired in here, so the constructor's later SelectedIndex and Checked
    /// assignments already fire them. BeginInit/EndInit let each NumericUpDown take Minimum,
    /// Maximum and Value in any order without range errors during setup.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        lblTitle = new Label();
        lblDescription = new Label();
        gboFiles = new GroupBox();
        btnBrowse = new Button();
        lstFiles = new ListBox();
        lblImportHint = new Label();
        gboConfig = new GroupBox();
        lblProcessingHint = new Label();
        cboImportMode = new ComboBox();
        lblColumnsHint = new Label();
        nudDt = new NumericUpDown();
        lblDtInfo = new Label();
        nudSkip = new NumericUpDown();
        lblSkipLines = new Label();
        nudLastLine = new NumericUpDown();
        chkLastLineAuto = new CheckBox();
        lblTimeCol = new Label();
        nudTimeColumn = new NumericUpDown();
        lblAcceCol = new Label();
        nudAccelerationColumn = new NumericUpDown();
        lblUnit = new Label();
        cboUnit = new ComboBox();
        lblMultiplier = new Label();
        nudMultiplier = new NumericUpDown();
        lblMultiplierInfo = new Label();
        lblConfigHint = new Label();
        btnOk = new Button();
        btnCancel = new Button();
        dlg = new OpenFileDialog();

        ((System.ComponentModel.ISupportInitialize)nudDt).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudSkip).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudLastLine).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudTimeColumn).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudAccelerationColumn).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudMultiplier).BeginInit();
        gboFiles.SuspendLayout();
        gboConfig.SuspendLayout();
        SuspendLayout();
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(244, 246, 249);
        ClientSize = new Size(920, 650);
        Font = new Font(Resources.Messages.k(), 9F);
        MinimumSize = new Size(850, 610);
        StartPosition = FormStartPosition.CenterParent;

        lblTitle.AutoSize = true;
        lblTitle.Font = new Font(Resources.Messages.k(), 15F, FontStyle.Bold);
        lblTitle.Location = new Point(18, 16);
        lblDescription.ForeColor = Color.DimGray;
        lblDescription.Location = new Point(20, 50);
        lblDescription.Size = new Size(870, 40);

        gboFiles.Font = new Font(Resources.Messages.k(), 9F, FontStyle.Bold);
        gboFiles.Location = new Point(18, 92);
        gboFiles.Size = new Size(884, 218);
        gboFiles.Text = "Kayıt dosyaları (.SMC)";
        gboFiles.Controls.Add(btnBrowse);
        gboFiles.Controls.Add(lstFiles);
        gboFiles.Controls.Add(lblImportHint);
        btnBrowse.Location = new Point(14, 25);
        btnBrowse.Size = new Size(142, 30);
        btnBrowse.Text = "Kayıt Seç...";
        btnBrowse.Click += new EventHandler(btnBrowse_Click);
        lblImportHint.Location = new Point(170, 31);
        lblImportHint.Size = new Size(300, 22);
        lblImportHint.Text = "En az bir kayıt ekleyin. Aynı kaydı Sistem 1 ve Sistem 2 olarak eklemek için ekleme sonrası sistem türünü değiştirebilirsiniz.";
        lstFiles.HorizontalScrollbar = true;
        lstFiles.Location = new Point(14, 65);
        lstFiles.Size = new Size(852, 139);

        gboConfig.Font = new Font(Resources.Messages.k(), 9F, FontStyle.Bold);
        gboConfig.Location = new Point(18, 320);
        gboConfig.Size = new Size(884, 242);
        gboConfig.Text = "Sısmosignal WeiCao/PEER format taraması";
        gboConfig.Controls.Add(lblProcessingHint);
        gboConfig.Controls.Add(cboImportMode);
        gboConfig.Controls.Add(lblColumnsHint);
        gboConfig.Controls.Add(nudDt);
        gboConfig.Controls.Add(lblDtInfo);
        gboConfig.Controls.Add(nudSkip);
        gboConfig.Controls.Add(lblSkipLines);
        gboConfig.Controls.Add(nudLastLine);
        gboConfig.Controls.Add(chkLastLineAuto);
        gboConfig.Controls.Add(lblTimeCol);
        gboConfig.Controls.Add(nudTimeColumn);
        gboConfig.Controls.Add(lblAcceCol);
        gboConfig.Controls.Add(nudAccelerationColumn);
        gboConfig.Controls.Add(lblUnit);
        gboConfig.Controls.Add(cboUnit);
        gboConfig.Controls.Add(lblMultiplier);
        gboConfig.Controls.Add(nudMultiplier);
        gboConfig.Controls.Add(lblMultiplierInfo);
        gboConfig.Controls.Add(lblConfigHint);
        lblProcessingHint.Location = new Point(14, 29);
        lblProcessingHint.AutoSize = true;
        lblProcessingHint.Text = "İçe aktarma modu";
        cboImportMode.DropDownStyle = ComboBoxStyle.DropDownList;
        cboImportMode.Items.AddRange(new object[] { "Sısmosignal / Kaynak kayıt (.SMC)", "Yalnız zaman serisi (.TXT)", "Zaman serisi + ek ivme serisi", "WeiCao / PEER (.SMC)" });
        cboImportMode.Location = new Point(14, 49);
        cboImportMode.Size = new Size(300, 23);
        cboImportMode.SelectedIndexChanged += cboImportMode_SelectedIndexChanged;
        lblColumnsHint.Location = new Point(330, 29);
        lblColumnsHint.AutoSize = true;
        lblColumnsHint.Text = "Zaman aralığı dt (sn):";
        nudDt.DecimalPlaces = 6;
        nudDt.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
        nudDt.Minimum = new decimal(new int[] { 1, 0, 0, 393216 });
        nudDt.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        nudDt.Value = new decimal(new int[] { 5, 0, 0, 196608 });
        nudDt.Location = new Point(330, 49);
        nudDt.Size = new Size(112, 23);
        lblDtInfo.Location = new Point(458, 29);
        lblDtInfo.AutoSize = true;
        lblDtInfo.Text = "Başlangıç satırı (1-tabanlı):";
        nudSkip.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
        nudSkip.Location = new Point(458, 49);
        nudSkip.Size = new Size(112, 23);
        lblSkipLines.Location = new Point(586, 29);
        lblSkipLines.AutoSize = true;
        lblSkipLines.Text = "Son satır (son satırı içerir):";
        nudLastLine.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        nudLastLine.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
        nudLastLine.Value = new decimal(new int[] { 1000000, 0, 0, 0 });
        nudLastLine.Location = new Point(586, 49);
        nudLastLine.Size = new Size(112, 23);
        chkLastLineAuto.AutoSize = true;
        chkLastLineAuto.Location = new Point(714, 51);
        chkLastLineAuto.Text = "Otomatik son satır";
        chkLastLineAuto.CheckedChanged += chkLastLineAuto_CheckedChanged;
        lblTimeCol.Location = new Point(14, 94);
        lblTimeCol.AutoSize = true;
        lblTimeCol.Text = "Zaman sütunu:";
        nudTimeColumn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        nudTimeColumn.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudTimeColumn.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudTimeColumn.Location = new Point(14, 114);
        nudTimeColumn.Size = new Size(100, 23);
        lblAcceCol.Location = new Point(130, 94);
        lblAcceCol.AutoSize = true;
        lblAcceCol.Text = "İvme sütunu:";
        nudAccelerationColumn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        nudAccelerationColumn.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        nudAccelerationColumn.Value = new decimal(new int[] { 2, 0, 0, 0 });
        nudAccelerationColumn.Location = new Point(130, 114);
        nudAccelerationColumn.Size = new Size(100, 23);
        lblUnit.Location = new Point(246, 94);
        lblUnit.AutoSize = true;
        lblUnit.Text = "İvme birimi:";
        cboUnit.DropDownStyle = ComboBoxStyle.DropDownList;
        cboUnit.Items.AddRange(new object[] { "g", "cm/sn²", "m/sn²" });
        cboUnit.Location = new Point(246, 114);
        cboUnit.Size = new Size(112, 23);
        lblMultiplier.Location = new Point(374, 94);
        lblMultiplier.AutoSize = true;
        lblMultiplier.Text = "Ek katsayı:";
        nudMultiplier.DecimalPlaces = 6;
        nudMultiplier.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        nudMultiplier.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
        nudMultiplier.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        nudMultiplier.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudMultiplier.Location = new Point(374, 114);
        nudMultiplier.Size = new Size(112, 23);
        lblMultiplierInfo.Font = new Font(Resources.Messages.k(), 8F);
        lblMultiplierInfo.ForeColor = Color.DimGray;
        lblMultiplierInfo.Location = new Point(14, 154);
        lblMultiplierInfo.Size = new Size(850, 30);
        lblConfigHint.Font = new Font(Resources.Messages.k(), 8F, FontStyle.Italic);
        lblConfigHint.ForeColor = Color.FromArgb(30, 89, 145);
        lblConfigHint.Location = new Point(14, 190);
        lblConfigHint.Size = new Size(850, 35);
        lblConfigHint.Text = "Varsayılanlar ivme SMC dosyaları içindir: olayın geçici yer değiştirmesi (inch) seçildiğinde sistem otomatik türev alıp cm/sn² üretir.";

        btnOk.Location = new Point(636, 584);
        btnOk.Size = new Size(125, 34);
        btnOk.Text = "Tamam";
        btnOk.Click += new EventHandler(btnOk_Click);
        btnCancel.Location = new Point(777, 584);
        btnCancel.Size = new Size(125, 34);
        btnCancel.Text = "İptal";
        btnCancel.Click += new EventHandler(btnCancel_Click);
        dlg.Filter = "Türkçe (İvme SMC)|*.SMC|Tüm dosyalar|*.*";
        dlg.Title = "Kayıt Dosyaları";

        Controls.Add(lblTitle); Controls.Add(lblDescription); Controls.Add(gboFiles); Controls.Add(gboConfig); Controls.Add(btnOk); Controls.Add(btnCancel);
        ((System.ComponentModel.ISupportInitialize)nudDt).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudSkip).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudLastLine).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudTimeColumn).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudAccelerationColumn).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudMultiplier).EndInit();
        gboFiles.ResumeLayout(false); gboFiles.PerformLayout();
        gboConfig.ResumeLayout(false); gboConfig.PerformLayout();
        ResumeLayout(false); PerformLayout();
    }
}
