namespace BrireVio;

partial class VsProfileForm
{
    private System.ComponentModel.IContainer? components = null;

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
        pnlHeader = new System.Windows.Forms.Panel();
        lblTitle = new System.Windows.Forms.Label();
        lblDescription = new System.Windows.Forms.Label();
        lblFoundationValue = new System.Windows.Forms.Label();
        lblLimitValue = new System.Windows.Forms.Label();
        dgvProfile = new System.Windows.Forms.DataGridView();
        colVsStart = new System.Windows.Forms.DataGridViewTextBoxColumn
        {
            Name = "colVsStart"
        };
        colVsEnd = new System.Windows.Forms.DataGridViewTextBoxColumn
        {
            Name = "colVsEnd"
        };
        colVsVelocity = new System.Windows.Forms.DataGridViewTextBoxColumn
        {
            Name = "colVsVelocity"
        };
        colVsDelete = new System.Windows.Forms.DataGridViewButtonColumn
        {
            Name = "colVsDelete"
        };
        pnlVsGraph = new System.Windows.Forms.Panel();
        lblVsGraphTitle = new System.Windows.Forms.Label();
        pnlResult = new System.Windows.Forms.Panel();
        lblFormula = new System.Windows.Forms.Label();
        lblCoverageValue = new System.Windows.Forms.Label();
        lblResultValue = new System.Windows.Forms.Label();
        lblClassValue = new System.Windows.Forms.Label();
        btnCalculate = new System.Windows.Forms.Button();
        btnSave = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)dgvProfile).BeginInit();
        pnlHeader.SuspendLayout();
        pnlVsGraph.SuspendLayout();
        pnlResult.SuspendLayout();
        SuspendLayout();
        // 
        // pnlHeader
        // 
        pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
        pnlHeader.Height = 112;
        pnlHeader.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        pnlHeader.Controls.AddRange(new System.Windows.Forms.Control[] { lblTitle, lblDescription, lblFoundationValue, lblLimitValue });
        // 
        // lblTitle
        // 
        lblTitle.Location = new System.Drawing.Point(18, 10);
        lblTitle.Size = new System.Drawing.Size(400, 28);
        lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
        lblTitle.ForeColor = System.Drawing.Color.White;
        lblTitle.Text = "TBDY 2018 — Vs Hız Profili";
        // 
        // lblDescription
        // 
        lblDescription.Location = new System.Drawing.Point(20, 42);
        lblDescription.Size = new System.Drawing.Size(720, 24);
        lblDescription.ForeColor = System.Drawing.Color.FromArgb(200, 220, 235);
        lblDescription.Text = "Başlangıç Df kotudur. Mevcut profil kullanılır; yalnızca 30 m'yi aşan bölüm hesaba katılmaz.";
        // 
        // lblFoundationValue
        // 
        lblFoundationValue.Location = new System.Drawing.Point(20, 76);
        lblFoundationValue.Size = new System.Drawing.Size(210, 24);
        lblFoundationValue.ForeColor = System.Drawing.Color.White;
        lblFoundationValue.Text = "Df = 0,00 m";
        // 
        // lblLimitValue
        // 
        lblLimitValue.Location = new System.Drawing.Point(250, 76);
        lblLimitValue.Size = new System.Drawing.Size(350, 24);
        lblLimitValue.ForeColor = System.Drawing.Color.White;
        lblLimitValue.Text = "Azami değerlendirme kotu = 30,00 m";
        // 
        // dgvProfile
        // 
        dgvProfile.Dock = System.Windows.Forms.DockStyle.Fill;
        dgvProfile.AllowUserToAddRows = false;
        dgvProfile.AllowUserToDeleteRows = false;
        dgvProfile.RowHeadersVisible = false;
        dgvProfile.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        dgvProfile.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
        dgvProfile.BackgroundColor = System.Drawing.Color.White;
        dgvProfile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colVsStart, colVsEnd, colVsVelocity, colVsDelete });
        colVsStart.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colVsEnd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colVsVelocity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colVsDelete.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        colVsStart.HeaderText = "Başlangıç (m)";
        colVsStart.ReadOnly = true;
        colVsStart.FillWeight = 90F;
        colVsEnd.HeaderText = "Bitiş (m)";
        colVsEnd.FillWeight = 90F;
        colVsVelocity.HeaderText = "Vs (m/s)";
        colVsVelocity.FillWeight = 100F;
        colVsDelete.HeaderText = "";
        colVsDelete.Text = "Sil";
        colVsDelete.UseColumnTextForButtonValue = true;
        colVsDelete.FillWeight = 45F;
        dgvProfile.CellEndEdit += dgvProfile_CellEndEdit;
        dgvProfile.CellValidating += dgvProfile_CellValidating;
        dgvProfile.CellContentClick += dgvProfile_CellContentClick;
        dgvProfile.EditingControlShowing += dgvProfile_EditingControlShowing;
        // 
        // pnlVsGraph
        // 
        pnlVsGraph.Dock = System.Windows.Forms.DockStyle.Right;
        pnlVsGraph.Width = 340;
        pnlVsGraph.BackColor = System.Drawing.Color.White;
        pnlVsGraph.Padding = new System.Windows.Forms.Padding(0);
        pnlVsGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        pnlVsGraph.Controls.Add(lblVsGraphTitle);
        pnlVsGraph.Paint += pnlVsGraph_Paint;
        pnlVsGraph.Resize += pnlVsGraph_Resize;
        // 
        // lblVsGraphTitle
        // 
        lblVsGraphTitle.Dock = System.Windows.Forms.DockStyle.Top;
        lblVsGraphTitle.Height = 38;
        lblVsGraphTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
        lblVsGraphTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        lblVsGraphTitle.Text = "Vs – Derinlik Grafiği";
        // 
        // pnlResult
        // 
        pnlResult.Dock = System.Windows.Forms.DockStyle.Bottom;
        pnlResult.Height = 178;
        pnlResult.BackColor = System.Drawing.Color.FromArgb(242, 246, 249);
        pnlResult.Controls.AddRange(new System.Windows.Forms.Control[] { lblFormula, lblCoverageValue, lblResultValue, lblClassValue, btnCalculate, btnSave });
        // 
        // lblFormula
        // 
        lblFormula.Location = new System.Drawing.Point(18, 16);
        lblFormula.Size = new System.Drawing.Size(300, 42);
        lblFormula.Font = new System.Drawing.Font("Cambria Math", 13F);
        lblFormula.Text = "Vs(H) = ΣHᵢ / Σ(Hᵢ / Vs,ᵢ)";
        // 
        // lblCoverageValue
        // 
        lblCoverageValue.Location = new System.Drawing.Point(340, 18);
        lblCoverageValue.Size = new System.Drawing.Size(370, 25);
        lblCoverageValue.Text = "Mevcut veriden değerlendirilen ΣHi = 0,00 m";
        // 
        // lblResultValue
        // 
        lblResultValue.Location = new System.Drawing.Point(18, 66);
        lblResultValue.Size = new System.Drawing.Size(280, 32);
        lblResultValue.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
        lblResultValue.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        lblResultValue.Text = "Vs30 = Belirlenmedi";
        // 
        // lblClassValue
        // 
        lblClassValue.Location = new System.Drawing.Point(340, 68);
        lblClassValue.Size = new System.Drawing.Size(300, 28);
        lblClassValue.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
        lblClassValue.Text = "Vs tabanlı sınıf: —";
        // 
        // btnCalculate
        // 
        btnCalculate.Location = new System.Drawing.Point(350, 118);
        btnCalculate.Size = new System.Drawing.Size(165, 42);
        btnCalculate.Text = "Hesapla";
        btnCalculate.Click += btnCalculate_Click;
        // 
        // btnSave
        // 
        btnSave.Location = new System.Drawing.Point(530, 118);
        btnSave.Size = new System.Drawing.Size(190, 42);
        btnSave.Text = "Kaydet ve Kapat";
        btnSave.BackColor = System.Drawing.Color.FromArgb(39, 120, 181);
        btnSave.ForeColor = System.Drawing.Color.White;
        btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        btnSave.Click += btnSave_Click;
        // 
        // VsProfileForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1080, 620);
        Controls.Add(dgvProfile);
        Controls.Add(pnlVsGraph);
        Controls.Add(pnlResult);
        Controls.Add(pnlHeader);
        Font = new System.Drawing.Font("Segoe UI", 9F);
        MinimumSize = new System.Drawing.Size(940, 560);
        Name = "VsProfileForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Vs Hızlarını Gir";
        FormClosing += VsProfileForm_FormClosing;
        ((System.ComponentModel.ISupportInitialize)dgvProfile).EndInit();
        pnlHeader.ResumeLayout(false);
        pnlHeader.PerformLayout();
        pnlVsGraph.ResumeLayout(false);
        pnlVsGraph.PerformLayout();
        pnlResult.ResumeLayout(false);
        pnlResult.PerformLayout();
        ResumeLayout(false);
    }

    private System.Windows.Forms.Panel pnlHeader = null!;
    private System.Windows.Forms.Label lblTitle = null!;
    private System.Windows.Forms.Label lblDescription = null!;
    private System.Windows.Forms.Label lblFoundationValue = null!;
    private System.Windows.Forms.Label lblLimitValue = null!;
    private System.Windows.Forms.DataGridView dgvProfile = null!;
    private System.Windows.Forms.Panel pnlVsGraph = null!;
    private System.Windows.Forms.Label lblVsGraphTitle = null!;
    private System.Windows.Forms.DataGridViewTextBoxColumn colVsStart = null!;
    private System.Windows.Forms.DataGridViewTextBoxColumn colVsEnd = null!;
    private System.Windows.Forms.DataGridViewTextBoxColumn colVsVelocity = null!;
    private System.Windows.Forms.DataGridViewButtonColumn colVsDelete = null!;
    private System.Windows.Forms.Panel pnlResult = null!;
    private System.Windows.Forms.Label lblFormula = null!;
    private System.Windows.Forms.Label lblCoverageValue = null!;
    private System.Windows.Forms.Label lblResultValue = null!;
    private System.Windows.Forms.Label lblClassValue = null!;
    private System.Windows.Forms.Button btnCalculate = null!;
    private System.Windows.Forms.Button btnSave = null!;
}
