using System.Drawing;
using System.Windows.Forms;

namespace BrireVio
{
    partial class GsiSelectionForm
    {
        private System.ComponentModel.IContainer? components = null;
        private Panel pnlHeader = null!;
        private Label lblTitle = null!;
        private Label lblHelp = null!;
        private Panel pnlChart = null!;
        private Panel pnlFooter = null!;
        private Label lblSelected = null!;
        private NumericEntry nudSelected = null!;
        private Button btnUse = null!;
        private Button btnCancel = null!;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlHeader = new Panel();
            lblTitle = new Label();
            lblHelp = new Label();
            pnlChart = new Panel();
            pnlFooter = new Panel();
            lblSelected = new Label();
            nudSelected = new NumericEntry();
            btnUse = new Button();
            btnCancel = new Button();
            pnlHeader.SuspendLayout();
            pnlChart.SuspendLayout();
            pnlFooter.SuspendLayout();
            SuspendLayout();

            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 82;
            pnlHeader.BackColor = Color.FromArgb(31, 55, 79);
            pnlHeader.Controls.AddRange(new Control[] { lblTitle, lblHelp });
            lblTitle.Location = new Point(18, 12); lblTitle.Size = new Size(720, 28); lblTitle.Text = "HOEK–BROWN GSI DEĞERİ SEÇİMİ"; lblTitle.Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold); lblTitle.ForeColor = Color.White;
            lblHelp.Location = new Point(18, 43); lblHelp.Size = new Size(720, 28); lblHelp.Text = "Kaya kütlesi yapısı ve süreksizlik yüzey durumunun kesiştiği banda tıklayın."; lblHelp.ForeColor = Color.FromArgb(220, 232, 241);

            pnlChart.Dock = DockStyle.Fill; pnlChart.BackColor = Color.White;
            pnlChart.Paint += pnlChart_Paint;
            pnlChart.MouseClick += pnlChart_MouseClick;
            pnlFooter.Dock = DockStyle.Bottom; pnlFooter.Height = 76; pnlFooter.BackColor = Color.FromArgb(242, 246, 249);
            pnlFooter.Controls.AddRange(new Control[] { lblSelected, nudSelected, btnUse, btnCancel });
            lblSelected.Location = new Point(18, 25); lblSelected.Size = new Size(125, 24); lblSelected.Text = "Seçilen GSI";
            nudSelected.Location = new Point(145, 21); nudSelected.Size = new Size(115, 28); nudSelected.DecimalPlaces = 0; nudSelected.Minimum = 5; nudSelected.Maximum = 100; nudSelected.Value = 50;
            btnUse.Location = new Point(470, 17); btnUse.Size = new Size(145, 38); btnUse.Text = "DEĞERİ KULLAN"; btnUse.BackColor = Color.FromArgb(39, 120, 181); btnUse.ForeColor = Color.White; btnUse.FlatStyle = FlatStyle.Flat; btnUse.Click += btnUse_Click;
            btnCancel.Location = new Point(625, 17); btnCancel.Size = new Size(115, 38); btnCancel.Text = "İPTAL"; btnCancel.DialogResult = DialogResult.Cancel;

            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(770, 660);
            MinimumSize = new Size(700, 600);
            Controls.Add(pnlChart);
            Controls.Add(pnlFooter);
            Controls.Add(pnlHeader);
            Name = "GsiSelectionForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "GSI Değeri Seçimi";
            CancelButton = btnCancel;
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            pnlChart.ResumeLayout(false);
            pnlChart.PerformLayout();
            pnlFooter.ResumeLayout(false);
            pnlFooter.PerformLayout();
            ResumeLayout(false);
        }
    }
}
