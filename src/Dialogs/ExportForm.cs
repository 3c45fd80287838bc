/*
 * Runs a validation on a background task as soon as the form is shown, streams its progress into a
 * progress bar and status label, then shows the report text and lets the user rerun it or save it
 * to a file. RunValidationAsync creates a new CancellationTokenSource for each run, and closing
 * the form cancels it. A successful run stores its Report in a field, and both save buttons read
 * that field. SetButtonsEnabled ties the rerun and save buttons to that state. Every visible
 * string is chosen between Turkish and English resources through Localize.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarbeRia;
using CultureInfo = System.Globalization.CultureInfo;

namespace Dialogs;

internal sealed class ExportForm : Form {
    private CancellationTokenSource? cancellationSource;
    private Report? report;
    private System.ComponentModel.IContainer? components;
    private Label headerLabel;
    private TextBox reportTextBox;
    private ProgressBar progressBar;
    private Label statusLabel;
    private FlowLayoutPanel buttonPanel;
    private Button closeButton;
    private Button saveJsonButton;
    private Button saveReportButton;
    private Button rerunButton;
    private static bool IsEnglish => Lang.IsEnglish;
    /// <summary>
    /// Lang.IsEnglish is read on every call, and both resource strings are fetched before one is
    /// chosen.
    /// </summary>
    private static string Localize(string turkish, string english) => IsEnglish ? english : turkish;
    public ExportForm() {
        this.InitializeComponent();
        this.Text = ExportForm.Localize(Resources.Messages.FormTitleTr(), Resources.Messages.FormTitleEn());
        this.headerLabel.Text = ExportForm.Localize(Resources.Messages.HeaderTextTr(), Resources.Messages.HeaderTextEn());
        this.closeButton.Text = ExportForm.Localize(Resources.Messages.CloseTextTr(), Resources.Messages.CloseTextEn());
        this.saveJsonButton.Text = ExportForm.Localize(Resources.Messages.SaveJsonTextTr(), Resources.Messages.SaveJsonTextEn());
        this.saveReportButton.Text = ExportForm.Localize(Resources.Messages.SaveReportTextTr(), Resources.Messages.SaveReportTextEn());
        this.rerunButton.Text = ExportForm.Localize(Resources.Messages.RerunTextTr(), Resources.Messages.RerunTextEn());
        // No report exists yet, so the save buttons stay off until a run succeeds and the finally
        // block of RunValidationAsync re-enables the buttons.
        this.SetButtonsEnabled(enabled: false);
    }
    private void CloseButton_Click(object? sender, EventArgs e) => this.Close();
    private async void RerunButton_Click(object? sender, EventArgs e) => await this.RunValidationAsync();
    private void SaveReportButton_Click(object? sender, EventArgs e) => this.SaveReport(asJson: false);
    private void SaveJsonButton_Click(object? sender, EventArgs e) => this.SaveReport(asJson: true);
    private async void ExportForm_Shown(object? sender, EventArgs e) => await this.RunValidationAsync();
    /// <summary>
    /// Cancelling lets the background run stop early, and each continuation checks IsDisposed
    /// before it touches controls.
    /// </summary>
    private void ExportForm_FormClosing(object? sender, FormClosingEventArgs e) => this.cancellationSource?.Cancel();
    private void SetButtonsEnabled(bool enabled) {
        this.rerunButton.Enabled = enabled;
        // The report field is only overwritten on success, so after a failed or cancelled rerun
        // the save buttons still write the previous report.
        this.saveReportButton.Enabled = enabled && this.report != null;
        this.saveJsonButton.Enabled = enabled && this.report != null;
    }
    private async Task RunValidationAsync() {
        this.SetButtonsEnabled(enabled: false);
        // Rerun is disabled while a run is active, so the source being disposed here belongs to a
        // finished run.
        this.cancellationSource?.Dispose();
        this.cancellationSource = new CancellationTokenSource();
        CancellationToken cancellationToken = this.cancellationSource.Token;
        // The language is captured once on the UI thread and passed to the worker, so one run uses
        // one language throughout.
        bool english = ExportForm.IsEnglish;
        this.statusLabel.ForeColor = Color.FromArgb(45, 90, 130);
        this.statusLabel.Text = ExportForm.Localize(Resources.Messages.RunningTr(), Resources.Messages.RunningEn());
        this.reportTextBox.Text = string.Empty;
        // Progress<T> built on the UI thread posts each report back to it, so controls can be
        // updated here. The IsDisposed check drops reports that arrive after the form closes.
        Progress<(int Current, int Total, string Desc)> progress = new(delegate((int Current, int Total, string Desc) p) {
            if (!this.IsDisposed) {
                // Maximum is kept at least 1 and Value is clamped into range, since ProgressBar
                // throws for a Value outside its range. For Current 3 and Total 10 the bar shows 3
                // of 10 and the label shows step 4 of 10, because Current is zero-based. An empty
                // Desc shows the preparing text instead.
                this.progressBar.Maximum = Math.Max(1, p.Total);
                this.progressBar.Value = Math.Clamp(p.Current, 0, this.progressBar.Maximum);
                this.statusLabel.Text = ((p.Desc.Length <= 0) ? ExportForm.Localize(Resources.Messages.PreparingTr(), Resources.Messages.PreparingEn()) : ExportForm.Localize($"{Resources.Messages.CheckingPrefixTr()}{p.Desc}{Resources.Messages.ProgressOpen()}{p.Current + 1}{Resources.Messages.ProgressOf()}{p.Total}{Resources.Messages.ProgressClose()}", $"{Resources.Messages.CheckingPrefixEn()}{p.Desc}{Resources.Messages.ProgressOpen()}{p.Current + 1}{Resources.Messages.ProgressOf()}{p.Total}{Resources.Messages.ProgressClose()}"));
            }
        });
        try {
            // Passing the token to Task.Run as well means a run cancelled before it starts never
            // executes.
            Report r = await Task.Run<Report>(() => ValidationRunner.RunValidation(null, english, progress, cancellationToken, null), cancellationToken);
            if (base.IsDisposed) {
                return;
            }
            this.report = r;
            this.reportTextBox.Text = r.BuildDetailedReport().Replace(Resources.Messages.NewLineFrom(), Resources.Messages.NewLineTo()).Replace(Resources.Messages.NewLineTo(), Resources.Messages.NewLineFrom());
            this.statusLabel.Text = r.FormatCounts();
            // Green only when the report has nothing outside category A, otherwise red.
            this.statusLabel.ForeColor = (r.HasOnlyCategoryA ? Color.DarkGreen : Color.Firebrick);
        } catch (OperationCanceledException) {
            if (!base.IsDisposed) {
                this.statusLabel.Text = ExportForm.Localize(Resources.Messages.CancelledTr(), Resources.Messages.CancelledEn());
            }
        } catch (Exception ex) {
            if (!base.IsDisposed) {
                this.statusLabel.ForeColor = Color.Firebrick;
                this.statusLabel.Text = ExportForm.Localize(Resources.Messages.ErrorPrefixTr(), Resources.Messages.ErrorPrefixEn()) + ex.Message;
            }
        } finally {
            // Buttons come back after success, cancel or error alike, and the save buttons still
            // depend on whether any report is stored.
            if (!base.IsDisposed) {
                this.SetButtonsEnabled(enabled: true);
            }
        }
    }
    private void SaveReport(bool asJson) {
        if (this.report == null) {
            return;
        }
        SaveFileDialog val = new SaveFileDialog();
        try {
            val.Title = (asJson ? ExportForm.Localize(Resources.Messages.SaveJsonTitleTr(), Resources.Messages.SaveJsonTitleEn()) : ExportForm.Localize(Resources.Messages.SaveReportTitleTr(), Resources.Messages.SaveReportTitleEn()));
            val.Filter = (asJson ? ExportForm.Localize(Resources.Messages.JsonFilterTr(), Resources.Messages.JsonFilterEn()) : ExportForm.Localize(Resources.Messages.ReportFilterTr(), Resources.Messages.ReportFilterEn()));
            // The invariant culture keeps the timestamp in the file name independent of the user's
            // locale settings.
            val.FileName = Resources.Messages.ReportFilePrefix() + this.report.Timestamp.ToString(Resources.Messages.ReportDateFormat(), CultureInfo.InvariantCulture) + (asJson ? Resources.Messages.JsonExtension() : Resources.Messages.ReportExtension());
            val.OverwritePrompt = true;
            if (val.ShowDialog(this) != DialogResult.OK) {
                return;
            }
            try {
                string text = (asJson ? this.report.ExportCsv() : this.report.BuildDetailedReport());
                // UTF8Encoding(true) writes a byte-order mark at the start of the file.
                File.WriteAllText(val.FileName, text.Replace(Resources.Messages.NewLineFrom(), Resources.Messages.NewLineTo()).Replace(Resources.Messages.NewLineTo(), Resources.Messages.NewLineFrom()), new UTF8Encoding(true));
                this.statusLabel.ForeColor = Color.DarkGreen;
                this.statusLabel.Text = ExportForm.Localize(Resources.Messages.SavedPrefixTr(), Resources.Messages.SavedPrefixEn()) + val.FileName;
            } catch (Exception ex) {
                // A write failure is reported in a message box and the status label keeps its
                // previous text.
                MessageDialogs.ShowMessage(this, ex.Message, ExportForm.Localize(Resources.Messages.SaveErrorCaptionTr(), Resources.Messages.SaveErrorCaptionEn()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        } finally {
            // The dialog is disposed on every path, including when the user cancels it.
            val.Dispose();
        }
    }
    protected override void Dispose(bool disposing) {
        if (disposing) {
            this.components?.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Docking is laid out in reverse of the order controls are added, so the header, button panel,
    /// progress bar and status label claim their edges before the filling text box takes the rest.
    /// RightToLeft flow puts Close at the right edge. The constructor replaces the Turkish texts
    /// set here.
    /// </summary>
    private void InitializeComponent() {
        this.headerLabel = new Label();
        this.reportTextBox = new TextBox();
        this.progressBar = new ProgressBar();
        this.statusLabel = new Label();
        this.buttonPanel = new FlowLayoutPanel();
        this.closeButton = new Button();
        this.saveJsonButton = new Button();
        this.saveReportButton = new Button();
        this.rerunButton = new Button();
        this.buttonPanel.SuspendLayout();
        base.SuspendLayout();
        this.headerLabel.Dock = DockStyle.Top;
        this.headerLabel.Location = new Point(0, 0);
        this.headerLabel.Name = Resources.Messages.HeaderLabelName();
        this.headerLabel.Padding = new Padding(10, 8, 10, 4);
        this.headerLabel.Size = new Size(1080, 60);
        this.headerLabel.TabIndex = 4;
        this.headerLabel.Text = Resources.Messages.HeaderTextTr();
        this.reportTextBox.Dock = DockStyle.Fill;
        this.reportTextBox.Font = new Font(Resources.Messages.MonospaceFontName(), 9f);
        this.reportTextBox.Location = new Point(0, 60);
        this.reportTextBox.Multiline = true;
        this.reportTextBox.Name = Resources.Messages.ReportTextBoxName();
        this.reportTextBox.ReadOnly = true;
        this.reportTextBox.ScrollBars = ScrollBars.Both;
        this.reportTextBox.Size = new Size(1080, 532);
        this.reportTextBox.TabIndex = 0;
        this.reportTextBox.WordWrap = false;
        this.progressBar.Dock = DockStyle.Bottom;
        this.progressBar.Location = new Point(0, 618);
        this.progressBar.Maximum = 1;
        this.progressBar.Minimum = 0;
        this.progressBar.Name = Resources.Messages.ProgressBarName();
        this.progressBar.Size = new Size(1080, 16);
        this.progressBar.TabIndex = 2;
        this.statusLabel.Dock = DockStyle.Bottom;
        this.statusLabel.Location = new Point(0, 592);
        this.statusLabel.Name = Resources.Messages.StatusLabelName();
        this.statusLabel.Padding = new Padding(10, 5, 10, 2);
        this.statusLabel.Size = new Size(1080, 26);
        this.statusLabel.TabIndex = 1;
        this.buttonPanel.Controls.Add(this.closeButton);
        this.buttonPanel.Controls.Add(this.saveJsonButton);
        this.buttonPanel.Controls.Add(this.saveReportButton);
        this.buttonPanel.Controls.Add(this.rerunButton);
        this.buttonPanel.Dock = DockStyle.Bottom;
        this.buttonPanel.FlowDirection = FlowDirection.RightToLeft;
        this.buttonPanel.Location = new Point(0, 634);
        this.buttonPanel.Name = Resources.Messages.ButtonPanelName();
        this.buttonPanel.Padding = new Padding(10, 8, 10, 8);
        this.buttonPanel.Size = new Size(1080, 46);
        this.buttonPanel.TabIndex = 3;
        this.closeButton.Location = new Point(967, 11);
        this.closeButton.Name = Resources.Messages.CloseButtonName();
        this.closeButton.Size = new Size(100, 28);
        this.closeButton.TabIndex = 0;
        this.closeButton.Text = Resources.Messages.CloseTextTr();
        this.closeButton.Click += this.CloseButton_Click;
        this.saveJsonButton.Location = new Point(801, 11);
        this.saveJsonButton.Name = Resources.Messages.SaveJsonButtonName();
        this.saveJsonButton.Size = new Size(160, 28);
        this.saveJsonButton.TabIndex = 1;
        this.saveJsonButton.Text = Resources.Messages.SaveJsonTextTr();
        this.saveJsonButton.Click += this.SaveJsonButton_Click;
        this.saveReportButton.Location = new Point(625, 11);
        this.saveReportButton.Name = Resources.Messages.SaveReportButtonName();
        this.saveReportButton.Size = new Size(170, 28);
        this.saveReportButton.TabIndex = 2;
        this.saveReportButton.Text = Resources.Messages.SaveReportTextTr();
        this.saveReportButton.Click += this.SaveReportButton_Click;
        this.rerunButton.Location = new Point(489, 11);
        this.rerunButton.Name = Resources.Messages.RerunButtonName();
        this.rerunButton.Size = new Size(130, 28);
        this.rerunButton.TabIndex = 3;
        this.rerunButton.Text = Resources.Messages.RerunTextTr();
        this.rerunButton.Click += this.RerunButton_Click;
        base.CancelButton = this.closeButton;
        base.ClientSize = new Size(1080, 680);
        base.Controls.Add(this.reportTextBox);
        base.Controls.Add(this.statusLabel);
        base.Controls.Add(this.progressBar);
        base.Controls.Add(this.buttonPanel);
        base.Controls.Add(this.headerLabel);
        base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        base.MinimizeBox = false;
        this.MinimumSize = new Size(760, 420);
        base.Name = Resources.Messages.ExportFormName();
        base.StartPosition = FormStartPosition.CenterParent;
        this.Text = Resources.Messages.FormTitleTr();
        base.FormClosing += this.ExportForm_FormClosing;
        base.Shown += this.ExportForm_Shown;
        this.buttonPanel.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
