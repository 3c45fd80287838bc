namespace BrireVio;

public partial class BasementPressureForm
{
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        pnlInputs = new Panel();
        cmbSoilBehavior = new ComboBox();
        nudHeight = new NumericEntry();
        nudSurcharge = new NumericEntry();
        nudGamma = new NumericEntry();
        nudGwl = new NumericEntry();
        nudSds = new NumericEntry();
        chkNoGwl = new CheckBox();
        btnCalculate = new Button();
        lblInfo = new Label();
        tabPressureViews = new TabControl();
        tabPressureTable = new TabPage();
        tabStaticPressure = new TabPage();
        tabDynamicPressure = new TabPage();
        tabCombinedPressure = new TabPage();
        pnlStaticPressureChart = new Panel();
        pnlDynamicPressureChart = new Panel();
        pnlCombinedPressureChart = new Panel();
        dgvDistribution = new DataGridView();
        rtbResult = new RichTextBox();
        lblSoil = new Label();
        lblHeight = new Label();
        lblQ = new Label();
        lblGamma = new Label();
        lblGwl = new Label();
        lblSds = new Label();
        ((System.ComponentModel.ISupportInitialize)dgvDistribution).BeginInit();
        pnlInputs.SuspendLayout(); tabPressureViews.SuspendLayout(); tabPressureTable.SuspendLayout(); tabStaticPressure.SuspendLayout(); tabDynamicPressure.SuspendLayout(); tabCombinedPressure.SuspendLayout(); pnlStaticPressureChart.SuspendLayout(); pnlDynamicPressureChart.SuspendLayout(); pnlCombinedPressureChart.SuspendLayout(); SuspendLayout();
        pnlInputs.Dock = DockStyle.Top; pnlInputs.Height = 185; pnlInputs.BackColor = Color.FromArgb(242, 246, 249);
        lblInfo.Location = new Point(18, 12); lblInfo.Size = new Size(1120, 28); lblInfo.Font = new Font("Segoe UI Semibold", 10f, FontStyle.Bold); lblInfo.Text = "Bodrum perdesi — statik zemin/su ve depremli zemin/su basıncı dağılımı";
        cmbSoilBehavior.Location = new Point(170, 52); cmbSoilBehavior.Size = new Size(290, 28); cmbSoilBehavior.DropDownStyle = ComboBoxStyle.DropDownList; cmbSoilBehavior.Items.AddRange(["Kohezyonsuz zemin — k=0,20", "Yumuşak / orta katı kil — k=0,20/0,30", "Katı / sert kil — k=0,30"]);
        cmbSoilBehavior.SelectedIndex = 0;
        lblSoil.Location = new Point(18, 56); lblSoil.Size = new Size(145, 24); lblSoil.Text = "Zemin davranışı";
        lblHeight.Location = new Point(18, 98); lblHeight.Size = new Size(145, 24); lblHeight.Text = "Perde yüksekliği (m)"; nudHeight.Location = new Point(170, 94); nudHeight.Size = new Size(110, 27); nudHeight.DecimalPlaces = 2; nudHeight.Maximum = 1000; nudHeight.Value = 3;
        lblQ.Location = new Point(300, 98); lblQ.Size = new Size(145, 24); lblQ.Text = "Sürşarj q (t/m²)"; nudSurcharge.Location = new Point(445, 94); nudSurcharge.Size = new Size(110, 27); nudSurcharge.DecimalPlaces = 2; nudSurcharge.Maximum = 100000;
        lblGamma.Location = new Point(575, 56); lblGamma.Size = new Size(120, 24); lblGamma.Text = "γ (t/m³)"; nudGamma.Location = new Point(695, 52); nudGamma.Size = new Size(100, 27); nudGamma.DecimalPlaces = 3; nudGamma.Maximum = 100; nudGamma.Value = 1.8m;
        lblGwl.Location = new Point(575, 98); lblGwl.Size = new Size(120, 24); lblGwl.Text = "YASS (m)"; nudGwl.Location = new Point(695, 94); nudGwl.Size = new Size(100, 27); nudGwl.DecimalPlaces = 2; nudGwl.Maximum = 1000; nudGwl.Value = 5;
        chkNoGwl.Location = new Point(810, 96); chkNoGwl.Size = new Size(105, 25); chkNoGwl.Text = "YASS YOK"; chkNoGwl.CheckedChanged += chkNoGwl_CheckedChanged;
        lblSds.Location = new Point(575, 140); lblSds.Size = new Size(120, 24); lblSds.Text = "SDS"; nudSds.Location = new Point(695, 136); nudSds.Size = new Size(100, 27); nudSds.DecimalPlaces = 3; nudSds.Maximum = 10; nudSds.Value = 1m;
        btnCalculate.Location = new Point(935, 52); btnCalculate.Size = new Size(250, 70); btnCalculate.Text = "BASINÇ DAĞILIMINI HESAPLA"; btnCalculate.BackColor = Color.FromArgb(39, 120, 181); btnCalculate.ForeColor = Color.White; btnCalculate.FlatStyle = FlatStyle.Flat; btnCalculate.Click += btnCalculate_Click;
        pnlInputs.Controls.AddRange(new Control[] { lblInfo, lblSoil, cmbSoilBehavior, lblHeight, nudHeight, lblQ, nudSurcharge, lblGamma, nudGamma, lblGwl, nudGwl, chkNoGwl, lblSds, nudSds, btnCalculate });
        tabPressureViews.Dock = DockStyle.Fill;
        tabPressureViews.Controls.Add(tabPressureTable);
        tabPressureViews.Controls.Add(tabStaticPressure);
        tabPressureViews.Controls.Add(tabDynamicPressure);
        tabPressureViews.Controls.Add(tabCombinedPressure);
        tabPressureTable.Location = new Point(4, 29); tabPressureTable.Size = new Size(1232, 727);
        tabStaticPressure.Location = new Point(4, 29); tabStaticPressure.Size = new Size(1232, 727);
        tabDynamicPressure.Location = new Point(4, 29); tabDynamicPressure.Size = new Size(1232, 727);
        tabCombinedPressure.Location = new Point(4, 29); tabCombinedPressure.Size = new Size(1232, 727);
        tabPressureTable.Text = "0,10 m Basınç Tablosu";
        tabStaticPressure.Text = "Statik Zemin / Su";
        tabDynamicPressure.Text = "Dinamik Zemin / Su";
        tabCombinedPressure.Text = "Bileşke Karşılaştırma";
        dgvDistribution.Dock = DockStyle.Fill; dgvDistribution.AllowUserToAddRows = false; dgvDistribution.ReadOnly = true; dgvDistribution.RowHeadersVisible = false; dgvDistribution.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; dgvDistribution.BackgroundColor = Color.White;
        dgvDistribution.Columns.Add("z", "Kot / derinlik (m)"); dgvDistribution.Columns.Add("k", "k"); dgvDistribution.Columns.Add("soil", "Statik zemin"); dgvDistribution.Columns.Add("water", "Statik su"); dgvDistribution.Columns.Add("staticCombined", "Statik zemin + su"); dgvDistribution.Columns.Add("dynSoil", "Dinamik zemin"); dgvDistribution.Columns.Add("dynWater", "Dinamik su"); dgvDistribution.Columns.Add("dynamicCombined", "Dinamik zemin + su"); dgvDistribution.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable; dgvDistribution.Columns[7].SortMode = DataGridViewColumnSortMode.NotSortable;
        tabPressureTable.Controls.Add(dgvDistribution);
        pnlStaticPressureChart.Dock = DockStyle.Fill;
        pnlStaticPressureChart.BackColor = Color.White;
        pnlStaticPressureChart.Paint += pnlStaticPressureChart_Paint;
        tabStaticPressure.Controls.Add(pnlStaticPressureChart);
        pnlDynamicPressureChart.Dock = DockStyle.Fill;
        pnlDynamicPressureChart.BackColor = Color.White;
        pnlDynamicPressureChart.Paint += pnlDynamicPressureChart_Paint;
        tabDynamicPressure.Controls.Add(pnlDynamicPressureChart);
        pnlCombinedPressureChart.Dock = DockStyle.Fill;
        pnlCombinedPressureChart.BackColor = Color.White;
        pnlCombinedPressureChart.Paint += pnlCombinedPressureChart_Paint;
        tabCombinedPressure.Controls.Add(pnlCombinedPressureChart);
        rtbResult.Dock = DockStyle.Bottom; rtbResult.Height = 185; rtbResult.ReadOnly = true; rtbResult.Font = new Font("Tahoma", 10f);
        Controls.Add(tabPressureViews); Controls.Add(rtbResult); Controls.Add(pnlInputs);
        AutoScaleDimensions = new SizeF(8f, 20f); AutoScaleMode = AutoScaleMode.Font; ClientSize = new Size(1240, 760); MinimumSize = new Size(1100, 680); StartPosition = FormStartPosition.CenterParent; Text = "Bodrum Perdeleri — Zemin ve Su Basınçları";
        ((System.ComponentModel.ISupportInitialize)dgvDistribution).EndInit();
        pnlStaticPressureChart.ResumeLayout(false); pnlStaticPressureChart.PerformLayout();
        pnlDynamicPressureChart.ResumeLayout(false); pnlDynamicPressureChart.PerformLayout();
        pnlCombinedPressureChart.ResumeLayout(false); pnlCombinedPressureChart.PerformLayout();
        tabPressureTable.ResumeLayout(false); tabPressureTable.PerformLayout(); tabStaticPressure.ResumeLayout(false); tabStaticPressure.PerformLayout(); tabDynamicPressure.ResumeLayout(false); tabDynamicPressure.PerformLayout(); tabCombinedPressure.ResumeLayout(false); tabCombinedPressure.PerformLayout();
        pnlInputs.ResumeLayout(false); pnlInputs.PerformLayout(); tabPressureViews.ResumeLayout(false);
        ResumeLayout(false);
    }
    private System.ComponentModel.IContainer components;
    private Panel pnlInputs;
    private ComboBox cmbSoilBehavior;
    private NumericEntry nudHeight, nudSurcharge, nudGamma, nudGwl, nudSds;
    private CheckBox chkNoGwl;
    private Button btnCalculate;
    private Label lblInfo;
    private TabControl tabPressureViews;
    private TabPage tabPressureTable, tabStaticPressure, tabDynamicPressure, tabCombinedPressure;
    private Panel pnlStaticPressureChart, pnlDynamicPressureChart, pnlCombinedPressureChart;
    private DataGridView dgvDistribution; private RichTextBox rtbResult;
    private Label lblSoil, lblHeight, lblQ, lblGamma, lblGwl, lblSds;
}
