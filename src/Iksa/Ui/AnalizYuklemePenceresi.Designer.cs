namespace Iksa.Ui;

partial class AnalizYuklemePenceresi
{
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
        this.bildirimLabel = new System.Windows.Forms.Label();
        this.AlaliProgresBar = new System.Windows.Forms.ProgressBar();
        this.alaliNetLabel = new System.Windows.Forms.Label();
        this.SuspendLayout();
        this.bildirimLabel.Text = "Analiz çalışıyor";
        this.bildirimLabel.Font = new System.Drawing.Font("Segoe UI", 12.0F, System.Drawing.FontStyle.Regular);
        this.bildirimLabel.ForeColor = System.Drawing.Color.FromArgb(31, 43, 55);
        this.bildirimLabel.AutoSize = false;
        this.bildirimLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.bildirimLabel.Location = new System.Drawing.Point(16, 16);
        this.bildirimLabel.Size = new System.Drawing.Size(408, 40);
        this.bildirimLabel.Name = "bildirimLabel";
        this.bildirimLabel.TabIndex = 0;
        this.AlaliProgresBar.Location = new System.Drawing.Point(16, 62);
        this.AlaliProgresBar.Size = new System.Drawing.Size(408, 26);
        this.AlaliProgresBar.Minimum = 0;
        this.AlaliProgresBar.Maximum = 100;
        this.AlaliProgresBar.Value = 0;
        this.AlaliProgresBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        this.AlaliProgresBar.MarqueeAnimationSpeed = 30;
        this.AlaliProgresBar.ForeColor = System.Drawing.Color.FromArgb(46, 160, 67);
        this.AlaliProgresBar.Name = "infiniteProgresBar";
        this.AlaliProgresBar.TabIndex = 1;
        this.alaliNetLabel.Text = "Analiz AE-SAP ile gerçekleştiriliyor. Lütfen bekleyiniz...";
        this.alaliNetLabel.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Regular);
        this.alaliNetLabel.ForeColor = System.Drawing.Color.FromArgb(94, 107, 121);
        this.alaliNetLabel.AutoSize = false;
        this.alaliNetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.alaliNetLabel.Location = new System.Drawing.Point(16, 94);
        this.alaliNetLabel.Size = new System.Drawing.Size(408, 20);
        this.alaliNetLabel.Name = "staticAlaliNetLabel";
        this.alaliNetLabel.TabIndex = 2;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Size = new System.Drawing.Size(450, 150);
        this.Text = "Progresbar Penceresi";
        this.ControlBox = false;
        this.ShowInTaskbar = false;
        this.TopMost = true;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this.bildirimLabel);
        this.Controls.Add(this.AlaliProgresBar);
        this.Controls.Add(this.alaliNetLabel);
        this.Name = "ProgresBarPenceresi";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnalizYuklemePenceresi_FormClosing);
        this.ResumeLayout(false);
    }
}
