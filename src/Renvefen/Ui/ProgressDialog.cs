/*
 * Shows a small progress window that a caller updates from the UI thread while it works. The
 * constructor centers it over the owner, or on screen without one. Report sets the bar, percent
 * and detail text, and SetTitle changes the heading; both pump pending messages so the window
 * repaints between steps.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed class ProgressDialog : Form
{
    private System.ComponentModel.IContainer? components;
    private Label titleLabel = null!;
    private Label detailLabel = null!;
    private Label percentLabel = null!;
    private ProgressBar bar = null!;

    public ProgressDialog(Form? owner, string title)
    {
        InitializeComponent();
        Owner = owner;
        Text = U.Pick(ama.apx.Ls(), ama.apx.LT());
        if (owner == null)
            StartPosition = FormStartPosition.CenterScreen;
        else
            Location = new Point(owner.Left + (owner.Width - Width) / 2, owner.Top + (owner.Height - Height) / 2);
        titleLabel.Text = title;
    }

    public void Report(double ratio, string detail)
    {
        // ProgressBar.Value throws outside 0..100, so the ratio is clamped and truncated: 1.2
        // gives 100, 0.456 gives 45.
        var percent = (int)Math.Clamp(ratio * 100, 0, 100);
        bar.Value = percent;
        percentLabel.Text = ama.apx.IK() + percent;
        detailLabel.Text = detail;
        // Pumps pending messages so the bar and labels repaint while the caller keeps the UI
        // thread busy.
        Application.DoEvents();
    }

    public void SetTitle(string title)
    {
        titleLabel.Text = title;
        Application.DoEvents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// No control box and a fixed border leave the user no way to close or resize the window.
    /// </summary>
    private void InitializeComponent()
    {
        titleLabel = new Label();
        detailLabel = new Label();
        percentLabel = new Label();
        bar = new ProgressBar();
        SuspendLayout();

        titleLabel.Font = new Font(ama.apx.K(), 11f, FontStyle.Bold);
        titleLabel.Location = new Point(20, 20);
        titleLabel.Name = ama.apx.Lt();
        titleLabel.Size = new Size(410, 26);
        titleLabel.TabIndex = 0;
        titleLabel.TextAlign = ContentAlignment.MiddleLeft;

        bar.Location = new Point(20, 56);
        bar.Maximum = 100;
        bar.Minimum = 0;
        bar.Name = ama.apx.LU();
        bar.Size = new Size(410, 22);
        bar.Style = ProgressBarStyle.Continuous;
        bar.TabIndex = 1;

        percentLabel.Location = new Point(20, 82);
        percentLabel.Name = ama.apx.Lu();
        percentLabel.Size = new Size(410, 20);
        percentLabel.TabIndex = 2;
        percentLabel.TextAlign = ContentAlignment.MiddleLeft;

        detailLabel.ForeColor = Color.FromArgb(110, 108, 102);
        detailLabel.Location = new Point(20, 104);
        detailLabel.Name = ama.apx.hU();
        detailLabel.Size = new Size(410, 20);
        detailLabel.TabIndex = 3;
        detailLabel.TextAlign = ContentAlignment.MiddleLeft;

        Size = new Size(460, 170);
        Controls.Add(titleLabel);
        Controls.Add(bar);
        Controls.Add(percentLabel);
        Controls.Add(detailLabel);
        ControlBox = false;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Name = ama.apx.LV();
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        Text = ama.apx.Ls();
        ResumeLayout(false);
    }
}
