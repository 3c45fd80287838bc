using Iksa.Core.Services;
using Label = System.Windows.Forms.Label;
using ProgressBar = System.Windows.Forms.ProgressBar;

namespace Iksa.Ui.Controls;

partial class ReportProgressForm
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label _title;
    private System.Windows.Forms.Label _stage;
    private System.Windows.Forms.ProgressBar _bar;
    private System.Windows.Forms.Label _detail;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void BuildLocal()
    {
        this.components = new System.ComponentModel.Container();
        this._title = new System.Windows.Forms.Label();
        this._stage = new System.Windows.Forms.Label();
        this._bar = new System.Windows.Forms.ProgressBar();
        this._detail = new System.Windows.Forms.Label();
        this.SuspendLayout();

        this._title.Text = "Rapor hazırlanıyor…";
        this._title.Font = new System.Drawing.Font(Dil.g(), 13f, System.Drawing.FontStyle.Bold);
        this._title.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this._title.Location = new System.Drawing.Point(24, 22);
        this._title.Size = new System.Drawing.Size(470, 30); this._title.AutoSize = false;
        this._title.Name = "_title"; this._title.TabIndex = 0;

        this._stage.Location = new System.Drawing.Point(24, 56);
        this._stage.Size = new System.Drawing.Size(470, 20);
        this._stage.Font = new System.Drawing.Font(Dil.g(), 9.5f);
        this._stage.ForeColor = System.Drawing.Color.FromArgb(50, 60, 72); this._stage.AutoSize = false;
        this._stage.Name = "_stage"; this._stage.TabIndex = 1;

        this._bar.Location = new System.Drawing.Point(24, 84);
        this._bar.Size = new System.Drawing.Size(470, 22);
        this._bar.Minimum = 0; this._bar.Maximum = 100; this._bar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        this._bar.Name = "_bar"; this._bar.TabIndex = 2;

        this._detail.Location = new System.Drawing.Point(24, 116);
        this._detail.Size = new System.Drawing.Size(470, 20);
        this._detail.Font = new System.Drawing.Font(Dil.g(), 8.5f, System.Drawing.FontStyle.Italic);
        this._detail.ForeColor = System.Drawing.Color.FromArgb(130, 140, 152); this._detail.AutoSize = false;
        this._detail.Name = "_detail"; this._detail.TabIndex = 3;

        this.ClientSize = new System.Drawing.Size(520, 170);
        this.Text = "Rapor hazırlanıyor…";
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.ControlBox = false;
        this.ShowInTaskbar = false;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this._title);
        this.Controls.Add(this._stage);
        this.Controls.Add(this._bar);
        this.Controls.Add(this._detail);
        this.Name = "ReportProgressForm";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
