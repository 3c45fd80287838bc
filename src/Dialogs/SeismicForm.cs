/*
 * Shows a parameter dialog for an Experiment and the report built from those parameters. The
 * constructor copies the experiment's values into the numeric inputs and combo boxes, then calls
 * UpdateResults. UpdateResults runs again on each Calculate click. It builds a new Experiment from
 * the controls and passes it to ReportBuilder2.BuildReport. It puts the returned Spectrum's texts
 * into three read-only tabs and sets a status line. The spectrum field is the only state shared
 * between methods. UpdateResults writes it and ExportToClipboard reads it. All visible text is
 * picked per language through Localize.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GarbeRia;

namespace Dialogs;

/// <summary>Profesyonel 2B DEZ keşif: parametre paneli + sekmeli sonuç gösterimi
/// (AERNİ girdisi / kaynak listesi / SONUÇ) + "Alanlar 2'ye Aktar".</summary>
internal sealed class SeismicForm : Form
{
    /// <summary>
    /// Supplies the starting control values and the fields that have no control here: Limit, Gain,
    /// Title, Weight, Bias and Samples. The form only reads it.
    /// </summary>
    private readonly Experiment sourceExperiment;
    /// <summary>
    /// Stays null until the constructor's UpdateResults call, then each calculation replaces it.
    /// Export copies this stored result, so control edits made after the last calculation are not
    /// included.
    /// </summary>
    private Spectrum spectrum;

    /// <summary>
    /// Released in Dispose through a null-conditional call.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private FlowLayoutPanel parameterPanel;
    private Label toleranceLabel;
    private NumericUpDown toleranceInput;
    private Label scaleLabel;
    private NumericUpDown scaleInput;
    private Label offsetLabel;
    private NumericUpDown offsetInput;
    private Label delayLabel;
    private NumericUpDown delayInput;
    private Label sourceLabel;
    private ComboBox sourceCombo;
    private Label optionsLabel;
    private ComboBox optionsCombo;
    private Button calculateButton;
    private TabControl resultTabs;
    private TabPage inputTab;
    private TextBox inputText;
    private TabPage listTab;
    private TextBox listText;
    private TabPage resultTab;
    private TextBox resultText;
    private Label statusLabel;
    private FlowLayoutPanel buttonPanel;
    private Button closeButton;
    private Button exportButton;

    public SeismicForm(Experiment experiment)
    {
        // Must run before the assignments below, because every control field is null until
        // InitializeComponent creates it.
        InitializeComponent();
        sourceExperiment = experiment;
        Text = Localize(Resources.Messages.BzR(), Resources.Messages.Bzr());
        // Each value is clamped to its control's Minimum..Maximum before assignment, since setting
        // Value outside that range throws. A non-finite tolerance or offset falls back to 0.30 or
        // 15 first, because casting NaN or infinity to decimal throws. Example: a tolerance of 0.7
        // shows as 0.49.
        toleranceLabel.Text = Localize(Resources.Messages.BzS(), Resources.Messages.BzS()); toleranceInput.Value = Math.Clamp(double.IsFinite(experiment.Tolerance) ? (decimal)experiment.Tolerance : 0.30m, 0m, 0.49m);
        // Scale is clamped to the 0.25..10 range, so a Scale of 12 shows as 10.
        scaleLabel.Text = Localize(Resources.Messages.Bzs(), Resources.Messages.BzT()); scaleInput.Value = Math.Clamp((decimal)experiment.Scale, 0.25m, 10m);
        offsetLabel.Text = Localize(Resources.Messages.Bzt(), Resources.Messages.BzU()); offsetInput.Value = Math.Clamp(double.IsFinite(experiment.Offset) ? (decimal)experiment.Offset : 15m, 1m, 200m);
        // Delay is clamped to 1.5..20, so a Delay of 0.5 shows as 1.5.
        delayLabel.Text = Localize(Resources.Messages.Bzu(), Resources.Messages.Bzu()); delayInput.Value = Math.Clamp((decimal)experiment.Delay, 1.5m, 20m);
        sourceLabel.Text = Localize(Resources.Messages.BzV(), Resources.Messages.Bzv());
        // Designer items are replaced with localized text. Any Source other than Default selects
        // index 1, and UpdateResults maps index 1 back to Alternate.
        sourceCombo.Items.Clear(); sourceCombo.Items.Add(Localize(Resources.Messages.BzW(), Resources.Messages.dR())); sourceCombo.Items.Add(Localize(Resources.Messages.Bzw(), Resources.Messages.dq())); sourceCombo.SelectedIndex = experiment.Source != DefaultStyles.Standard ? 1 : 0;
        optionsLabel.Text = Localize(Resources.Messages.BzX(), Resources.Messages.Bzx());
        // This follows the source combo's pattern: any Options other than Automatic selects index
        // 1, and UpdateResults turns index 1 into Manual.
        optionsCombo.Items.Clear(); optionsCombo.Items.Add(Localize(Resources.Messages.BzY(), Resources.Messages.Bzy())); optionsCombo.Items.Add(Localize(Resources.Messages.BzZ(), Resources.Messages.Bzz())); optionsCombo.SelectedIndex = experiment.Options != ResponseMode.Automatic ? 1 : 0;
        calculateButton.Text = Localize(Resources.Messages.aqv(), Resources.Messages.aqW());
        inputTab.Text = Localize(Resources.Messages.bAA(), Resources.Messages.bAa()); listTab.Text = Localize(Resources.Messages.bAB(), Resources.Messages.bAb()); resultTab.Text = Localize(Resources.Messages.bAC(), Resources.Messages.bAc());
        closeButton.Text = Localize(Resources.Messages.gR(), Resources.Messages.gr()); exportButton.Text = Localize(Resources.Messages.bAD(), Resources.Messages.bAd());
        // Computing on open fills the tabs, the status line and the export state before the first
        // click.
        UpdateResults();
    }

    /// <summary>
    /// Recomputes from the controls' current values, so edits have no effect until this click.
    /// </summary>
    private void OnCalculateClick(object sender, EventArgs e) => UpdateResults();
    private void OnCloseClick(object sender, EventArgs e) => Close();

    private void OnExportClick(object sender, EventArgs e) => ExportToClipboard();

    private void UpdateResults()
    {
        // A fresh request is built on every calculation. Fields without a control here are copied
        // from sourceExperiment, which this form only reads.
        var request = new Experiment
        {
            Tolerance = (double)toleranceInput.Value,
            Scale = (double)scaleInput.Value,
            Offset = (double)offsetInput.Value,
            Delay = (double)delayInput.Value,
            Source = sourceCombo.SelectedIndex == 1 ? DefaultStyles.Alternate : DefaultStyles.Standard,
            Options = optionsCombo.SelectedIndex == 1 ? ResponseMode.Manual : ResponseMode.Automatic,
            Limit = sourceExperiment.Limit,
            Gain = sourceExperiment.Gain,
            Title = sourceExperiment.Title,
            Weight = sourceExperiment.Weight,
            Bias = sourceExperiment.Bias,
            IsEnabled = IsEnglish
        };
        request.Samples.AddRange(sourceExperiment.Samples);
        // This is the only place spectrum is assigned after construction, so the tabs, the status
        // line and the export state always come from the same report.
        spectrum = ReportBuilder2.BuildReport(request);

        inputText.Text = SwapSeparators(spectrum.Name);
        listText.Text = SwapSeparators(spectrum.Description);
        // IsEmpty selects which list is shown: Tags when true, Labels otherwise.
        resultText.Text = SwapSeparators(string.Join(Resources.Messages.i(), spectrum.IsEmpty ? spectrum.Tags : spectrum.Labels));
        // Export is enabled only while IsEmpty is true. ExportToClipboard checks the same
        // condition again before copying.
        exportButton.Enabled = spectrum.IsEmpty;
        if (spectrum.IsEmpty)
        {
            statusLabel.ForeColor = Color.DarkGreen;
            // InvariantCulture keeps the number format the same in both languages. The six
            // arguments must stay in the order the resource's placeholders expect.
            statusLabel.Text = string.Format(CultureInfo.InvariantCulture, Localize(Resources.Messages.bAE(), Resources.Messages.bAe()),
                request.Samples.Count, spectrum.Stiffness, spectrum.Mass, spectrum.Damping, spectrum.Gain, spectrum.Notes.Count);
        }
        else
        {
            // On this branch the export button has just been disabled, so only this message is
            // left to show.
            statusLabel.ForeColor = Color.Firebrick;
            statusLabel.Text = Localize(Resources.Messages.bAF(), Resources.Messages.bAf());
        }
    }

    /// <summary>
    /// Copies the same Name text that the first tab shows, run through the same SwapSeparators
    /// call.
    /// </summary>
    private void ExportToClipboard()
    {
        // This returns without changing the status when no spectrum exists or IsEmpty is false.
        if (spectrum == null || !spectrum.IsEmpty)
        {
            return;
        }
        // Clipboard.SetText can throw when another process holds the clipboard. The error is shown
        // as a warning, and the status line is left as it was.
        try
        {
            Clipboard.SetText(SwapSeparators(spectrum.Name));
            statusLabel.ForeColor = Color.DarkGreen;
            statusLabel.Text = Localize(Resources.Messages.bAG(), Resources.Messages.bAg());
        }
        catch (Exception ex)
        {
            MessageDialogs.ShowMessage(this, ex.Message, Localize(Resources.Messages.bAH(), Resources.Messages.bAh()),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Disposes the designer container only when called from Dispose(), then lets Form release the
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Uses designer-style layout. Each decimal(int[]) range takes its scale from bits 16 to 23 of
    /// the last element. With 131072 the scale is 2, so {49,0,0,131072} is 0.49. With 65536 the
    /// scale is 1, so {15,0,0,65536} is 1.5. These match the constructor's clamps. The Fill-docked
    /// tabs are added first so they get whatever space the later-added top and bottom panels leave.
    /// CancelButton lets Esc close the form.
    /// </summary>
    private void InitializeComponent()
    {
        parameterPanel = new FlowLayoutPanel();
        toleranceLabel = new Label();
        toleranceInput = new NumericUpDown();
        scaleLabel = new Label();
        scaleInput = new NumericUpDown();
        offsetLabel = new Label();
        offsetInput = new NumericUpDown();
        delayLabel = new Label();
        delayInput = new NumericUpDown();
        sourceLabel = new Label();
        sourceCombo = new ComboBox();
        optionsLabel = new Label();
        optionsCombo = new ComboBox();
        calculateButton = new Button();
        resultTabs = new TabControl();
        inputTab = new TabPage();
        inputText = new TextBox();
        listTab = new TabPage();
        listText = new TextBox();
        resultTab = new TabPage();
        resultText = new TextBox();
        statusLabel = new Label();
        buttonPanel = new FlowLayoutPanel();
        closeButton = new Button();
        exportButton = new Button();
        ((System.ComponentModel.ISupportInitialize)toleranceInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)scaleInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)offsetInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)delayInput).BeginInit();
        parameterPanel.SuspendLayout();
        resultTabs.SuspendLayout();
        inputTab.SuspendLayout();
        listTab.SuspendLayout();
        resultTab.SuspendLayout();
        buttonPanel.SuspendLayout();
        SuspendLayout();
        //
        // parameterPanel
        //
        parameterPanel.Controls.Add(toleranceLabel);
        parameterPanel.Controls.Add(toleranceInput);
        parameterPanel.Controls.Add(scaleLabel);
        parameterPanel.Controls.Add(scaleInput);
        parameterPanel.Controls.Add(offsetLabel);
        parameterPanel.Controls.Add(offsetInput);
        parameterPanel.Controls.Add(delayLabel);
        parameterPanel.Controls.Add(delayInput);
        parameterPanel.Controls.Add(sourceLabel);
        parameterPanel.Controls.Add(sourceCombo);
        parameterPanel.Controls.Add(optionsLabel);
        parameterPanel.Controls.Add(optionsCombo);
        parameterPanel.Controls.Add(calculateButton);
        parameterPanel.Dock = DockStyle.Top;
        parameterPanel.Location = new Point(0, 0);
        parameterPanel.Name = Resources.Messages.BZz();
        parameterPanel.Padding = new Padding(8, 6, 8, 2);
        parameterPanel.Size = new Size(1080, 78);
        parameterPanel.TabIndex = 3;
        parameterPanel.WrapContents = true;
        //
        // toleranceLabel
        //
        toleranceLabel.AutoSize = true;
        toleranceLabel.Location = new Point(11, 6);
        toleranceLabel.Name = Resources.Messages.bAI();
        toleranceLabel.Padding = new Padding(0, 6, 0, 0);
        toleranceLabel.Size = new Size(58, 21);
        toleranceLabel.TabIndex = 0;
        toleranceLabel.Text = Resources.Messages.BzS();
        //
        // toleranceInput
        //
        toleranceInput.DecimalPlaces = 2;
        toleranceInput.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        toleranceInput.Location = new Point(75, 9);
        toleranceInput.Maximum = new decimal(new int[] { 49, 0, 0, 131072 });
        toleranceInput.Minimum = new decimal(new int[] { 0, 0, 0, 131072 });
        toleranceInput.Name = Resources.Messages.bAi();
        toleranceInput.Size = new Size(80, 23);
        toleranceInput.TabIndex = 1;
        //
        // scaleLabel
        //
        scaleLabel.AutoSize = true;
        scaleLabel.Location = new Point(161, 6);
        scaleLabel.Name = Resources.Messages.bAJ();
        scaleLabel.Padding = new Padding(0, 6, 0, 0);
        scaleLabel.Size = new Size(118, 21);
        scaleLabel.TabIndex = 2;
        scaleLabel.Text = Resources.Messages.Bzs();
        //
        // scaleInput
        //
        scaleInput.DecimalPlaces = 2;
        scaleInput.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
        scaleInput.Location = new Point(285, 9);
        scaleInput.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        scaleInput.Minimum = new decimal(new int[] { 25, 0, 0, 131072 });
        scaleInput.Name = Resources.Messages.bAj();
        scaleInput.Size = new Size(80, 23);
        scaleInput.TabIndex = 3;
        scaleInput.Value = new decimal(new int[] { 25, 0, 0, 131072 });
        //
        // offsetLabel
        //
        offsetLabel.AutoSize = true;
        offsetLabel.Location = new Point(371, 6);
        offsetLabel.Name = Resources.Messages.bAK();
        offsetLabel.Padding = new Padding(0, 6, 0, 0);
        offsetLabel.Size = new Size(72, 21);
        offsetLabel.TabIndex = 4;
        offsetLabel.Text = Resources.Messages.Bzt();
        //
        // offsetInput
        //
        offsetInput.DecimalPlaces = 1;
        offsetInput.Increment = new decimal(new int[] { 1, 0, 0, 0 });
        offsetInput.Location = new Point(449, 9);
        offsetInput.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
        offsetInput.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        offsetInput.Name = Resources.Messages.bAk();
        offsetInput.Size = new Size(80, 23);
        offsetInput.TabIndex = 5;
        offsetInput.Value = new decimal(new int[] { 1, 0, 0, 0 });
        //
        // delayLabel
        //
        delayLabel.AutoSize = true;
        delayLabel.Location = new Point(535, 6);
        delayLabel.Name = Resources.Messages.bAL();
        delayLabel.Padding = new Padding(0, 6, 0, 0);
        delayLabel.Size = new Size(41, 21);
        delayLabel.TabIndex = 6;
        delayLabel.Text = Resources.Messages.Bzu();
        //
        // delayInput
        //
        delayInput.DecimalPlaces = 1;
        delayInput.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        delayInput.Location = new Point(582, 9);
        delayInput.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
        delayInput.Minimum = new decimal(new int[] { 15, 0, 0, 65536 });
        delayInput.Name = Resources.Messages.bAl();
        delayInput.Size = new Size(80, 23);
        delayInput.TabIndex = 7;
        delayInput.Value = new decimal(new int[] { 15, 0, 0, 65536 });
        //
        // sourceLabel
        //
        sourceLabel.AutoSize = true;
        sourceLabel.Location = new Point(668, 6);
        sourceLabel.Name = Resources.Messages.bAM();
        sourceLabel.Padding = new Padding(0, 6, 0, 0);
        sourceLabel.Size = new Size(55, 21);
        sourceLabel.TabIndex = 8;
        sourceLabel.Text = Resources.Messages.BzV();
        //
        // sourceCombo
        //
        sourceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        sourceCombo.Items.AddRange(new object[] { Resources.Messages.BzW(), Resources.Messages.Bzw() });
        sourceCombo.Location = new Point(729, 9);
        sourceCombo.Name = Resources.Messages.bAm();
        sourceCombo.Size = new Size(170, 23);
        sourceCombo.TabIndex = 9;
        //
        // optionsLabel
        //
        optionsLabel.AutoSize = true;
        optionsLabel.Location = new Point(905, 6);
        optionsLabel.Name = Resources.Messages.bAN();
        optionsLabel.Padding = new Padding(0, 6, 0, 0);
        optionsLabel.Size = new Size(38, 21);
        optionsLabel.TabIndex = 10;
        optionsLabel.Text = Resources.Messages.BzX();
        //
        // optionsCombo
        //
        optionsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        optionsCombo.Items.AddRange(new object[] { Resources.Messages.BzY(), Resources.Messages.BzZ() });
        optionsCombo.Location = new Point(11, 38);
        optionsCombo.Name = Resources.Messages.bAn();
        optionsCombo.Size = new Size(220, 23);
        optionsCombo.TabIndex = 11;
        //
        // calculateButton
        //
        calculateButton.Location = new Point(237, 38);
        calculateButton.Name = Resources.Messages.bAO();
        calculateButton.Size = new Size(90, 26);
        calculateButton.TabIndex = 12;
        calculateButton.Text = Resources.Messages.aqv();
        calculateButton.Click += new System.EventHandler(OnCalculateClick);
        //
        // resultTabs
        //
        resultTabs.Controls.Add(inputTab);
        resultTabs.Controls.Add(listTab);
        resultTabs.Controls.Add(resultTab);
        resultTabs.Dock = DockStyle.Fill;
        resultTabs.Location = new Point(0, 78);
        resultTabs.Name = Resources.Messages.bAo();
        resultTabs.SelectedIndex = 0;
        resultTabs.Size = new Size(1080, 556);
        resultTabs.TabIndex = 0;
        //
        // inputTab
        //
        inputTab.Controls.Add(inputText);
        inputTab.Location = new Point(4, 24);
        inputTab.Name = Resources.Messages.bAP();
        inputTab.Size = new Size(1072, 528);
        inputTab.TabIndex = 0;
        inputTab.Text = Resources.Messages.bAA();
        //
        // inputText
        //
        inputText.Dock = DockStyle.Fill;
        inputText.Font = new Font(Resources.Messages.HD(), 9f);
        inputText.Location = new Point(0, 0);
        inputText.Multiline = true;
        inputText.Name = Resources.Messages.bAp();
        inputText.ReadOnly = true;
        inputText.ScrollBars = ScrollBars.Both;
        inputText.Size = new Size(1072, 528);
        inputText.TabIndex = 0;
        inputText.WordWrap = false;
        //
        // listTab
        //
        listTab.Controls.Add(listText);
        listTab.Location = new Point(4, 24);
        listTab.Name = Resources.Messages.bAQ();
        listTab.Size = new Size(1072, 528);
        listTab.TabIndex = 1;
        listTab.Text = Resources.Messages.bAB();
        //
        // listText
        //
        listText.Dock = DockStyle.Fill;
        listText.Font = new Font(Resources.Messages.HD(), 9f);
        listText.Location = new Point(0, 0);
        listText.Multiline = true;
        listText.Name = Resources.Messages.bAq();
        listText.ReadOnly = true;
        listText.ScrollBars = ScrollBars.Both;
        listText.Size = new Size(1072, 528);
        listText.TabIndex = 0;
        listText.WordWrap = false;
        //
        // resultTab
        //
        resultTab.Controls.Add(resultText);
        resultTab.Location = new Point(4, 24);
        resultTab.Name = Resources.Messages.bAR();
        resultTab.Size = new Size(1072, 528);
        resultTab.TabIndex = 2;
        resultTab.Text = Resources.Messages.bAC();
        //
        // resultText
        //
        resultText.Dock = DockStyle.Fill;
        resultText.Font = new Font(Resources.Messages.HD(), 9f);
        resultText.Location = new Point(0, 0);
        resultText.Multiline = true;
        resultText.Name = Resources.Messages.bAr();
        resultText.ReadOnly = true;
        resultText.ScrollBars = ScrollBars.Both;
        resultText.Size = new Size(1072, 528);
        resultText.TabIndex = 0;
        resultText.WordWrap = true;
        //
        // statusLabel
        //
        statusLabel.Dock = DockStyle.Bottom;
        statusLabel.Location = new Point(0, 634);
        statusLabel.Name = Resources.Messages.gM();
        statusLabel.Padding = new Padding(10, 4, 10, 2);
        statusLabel.Size = new Size(1080, 40);
        statusLabel.TabIndex = 1;
        //
        // buttonPanel
        //
        buttonPanel.Controls.Add(closeButton);
        buttonPanel.Controls.Add(exportButton);
        buttonPanel.Dock = DockStyle.Bottom;
        buttonPanel.FlowDirection = FlowDirection.RightToLeft;
        buttonPanel.Location = new Point(0, 674);
        buttonPanel.Name = Resources.Messages.gm();
        buttonPanel.Padding = new Padding(10, 8, 10, 8);
        buttonPanel.Size = new Size(1080, 46);
        buttonPanel.TabIndex = 2;
        //
        // closeButton
        //
        closeButton.Location = new Point(967, 11);
        closeButton.Name = Resources.Messages.bAS();
        closeButton.Size = new Size(100, 28);
        closeButton.TabIndex = 0;
        closeButton.Text = Resources.Messages.gR();
        closeButton.Click += new System.EventHandler(OnCloseClick);
        //
        // exportButton
        //
        exportButton.Location = new Point(791, 11);
        exportButton.Name = Resources.Messages.bAs();
        exportButton.Size = new Size(170, 28);
        exportButton.TabIndex = 1;
        exportButton.Text = Resources.Messages.bAD();
        exportButton.Click += new System.EventHandler(OnExportClick);
        //
        // SeismicForm
        //
        CancelButton = closeButton;
        ClientSize = new Size(1080, 720);
        Controls.Add(resultTabs);
        Controls.Add(statusLabel);
        Controls.Add(buttonPanel);
        Controls.Add(parameterPanel);
        FormBorderStyle = FormBorderStyle.Sizable;
        MinimizeBox = false;
        MinimumSize = new Size(800, 480);
        Name = Resources.Messages.bAT();
        StartPosition = FormStartPosition.CenterParent;
        Text = Resources.Messages.BzR();
        ((System.ComponentModel.ISupportInitialize)toleranceInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)scaleInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)offsetInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)delayInput).EndInit();
        parameterPanel.ResumeLayout(false);
        parameterPanel.PerformLayout();
        inputTab.ResumeLayout(false);
        inputTab.PerformLayout();
        listTab.ResumeLayout(false);
        listTab.PerformLayout();
        resultTab.ResumeLayout(false);
        resultTab.PerformLayout();
        resultTabs.ResumeLayout(false);
        buttonPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    internal static string SwapSeparators(string text) => text.Replace(Resources.Messages.GZ(), Resources.Messages.Gz()).Replace(Resources.Messages.Gz(), Resources.Messages.GZ());

    /// <summary>
    /// Lang.IsEnglish is read again on every access. Localize and the request's IsEnabled flag
    /// therefore both use whatever language is set at the moment they are called.
    /// </summary>
    private static bool IsEnglish => Lang.IsEnglish;

    /// <summary>
    /// The Turkish text comes first and the English text second.
    /// </summary>
    private static string Localize(string turkish, string english) => IsEnglish ? english : turkish;
}
