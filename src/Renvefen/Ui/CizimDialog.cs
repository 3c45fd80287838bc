/*
 * Lets the user choose what to draw, the current view, the sheet or the stages, and a north angle
 * between -360 and 360 degrees. The constructor builds the controls and loads the caller's angle
 * and stage count, and Apply copies the radio choice and angle into Secim and KuzeyAcisi before
 * closing with OK. On Cancel, Secim stays Guncel and KuzeyAcisi keeps the caller's value.
 */
using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renvefen.Ui;

/// <summary>
/// Çizim hedefi (güncel, pafta veya aşamalar) ve kuzey açısı seçimi.
/// </summary>
public sealed class CizimDialog : Form
{
    private Label lblTarget = null!;
    private RadioButton rbCurrent = null!;
    private RadioButton rbAll = null!;
    private RadioButton rbStages = null!;
    private Label lblPafta = null!;
    private Label lblNorth = null!;
    private NumericUpDown nudKuzeyAcisi = null!;
    private Button btnApply = null!;
    private Button btnClose = null!;

    /// <summary>
    /// Guncel by default, matching the radio button checked at start, so a cancelled dialog reports
    /// the current view.
    /// </summary>
    public RenvefenCizimSecimi Secim { get; private set; } = RenvefenCizimSecimi.Guncel;
    public double KuzeyAcisi { get; private set; }

    public CizimDialog(int asamaSayisi, double kuzeyAcisi = 0)
    {
        // Runs before the clamp below, which reads the -360 and 360 limits that
        // InitializeComponent sets.
        InitializeComponent();
        // Holds the caller's value until Apply, so Cancel returns it even if the box had to clamp
        // it.
        KuzeyAcisi = kuzeyAcisi;
        // A non-finite angle becomes 0 and the rest is clamped to the box's range, because Value
        // throws outside it. 400 shows as 360.
        nudKuzeyAcisi.Value = Math.Min(Math.Max((decimal)(double.IsFinite(kuzeyAcisi) ? kuzeyAcisi : 0), nudKuzeyAcisi.Minimum), nudKuzeyAcisi.Maximum);
        lblNorth.Text = U.Pick(ama.apx.CU(), ama.apx.Cu());
        Text = U.Pick(ama.apx.CV(), ama.apx.Cv());
        lblTarget.Text = U.Pick(ama.apx.CW(), ama.apx.Cw());
        rbCurrent.Text = U.Pick(ama.apx.CX(), ama.apx.Cx());
        rbAll.Text = U.Pick(ama.apx.CY(), ama.apx.Cy());
        rbStages.Text = U.Pick(ama.apx.CZ() + asamaSayisi + ama.apx.Cz(), ama.apx.cA() + asamaSayisi + ama.apx.ca());
        lblPafta.Text = U.Pick(ama.apx.cB(), ama.apx.cb());
        btnApply.Text = U.Pick(ama.apx.cC(), ama.apx.cc());
        btnClose.Text = U.Pick(ama.apx.P(), ama.apx.p());
        // With no stages the option is disabled and a note is added to its text.
        rbStages.Enabled = asamaSayisi > 0;
        if (asamaSayisi == 0)
        {
            rbStages.Text += U.Pick(ama.apx.cD(), ama.apx.cd());
        }
    }

    private void Apply(object? sender, EventArgs e)
    {
        // Stages wins over sheet, and anything else means the current view.
        Secim = rbStages.Checked ? RenvefenCizimSecimi.Asamalar : rbAll.Checked ? RenvefenCizimSecimi.Pafta : RenvefenCizimSecimi.Guncel;
        KuzeyAcisi = (double)nudKuzeyAcisi.Value;
        // The Apply button has no DialogResult of its own, so setting it here closes the dialog
        // after the choices are stored.
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// BeginInit and EndInit bracket the numeric box's setup so its range and value are applied
    /// together once initialization ends.
    /// </summary>
    private void InitializeComponent()
    {
        lblTarget = new Label();
        rbCurrent = new RadioButton();
        rbAll = new RadioButton();
        rbStages = new RadioButton();
        lblPafta = new Label();
        lblNorth = new Label();
        nudKuzeyAcisi = new NumericUpDown();
        btnApply = new Button();
        btnClose = new Button();
        ((System.ComponentModel.ISupportInitialize)nudKuzeyAcisi).BeginInit();
        SuspendLayout();
        lblTarget.AutoSize = true;
        lblTarget.Font = new Font(ama.apx.K(), 10f, FontStyle.Bold);
        lblTarget.Location = new Point(16, 14);
        lblTarget.Name = ama.apx.cE();
        lblTarget.Text = ama.apx.CW();
        rbCurrent.AutoSize = true;
        rbCurrent.Checked = true;
        rbCurrent.Location = new Point(20, 46);
        rbCurrent.Name = ama.apx.ce();
        rbCurrent.TabIndex = 0;
        rbCurrent.TabStop = true;
        rbCurrent.Text = ama.apx.cF();
        rbAll.AutoSize = true;
        rbAll.Location = new Point(20, 74);
        rbAll.Name = ama.apx.cf();
        rbAll.TabIndex = 1;
        rbAll.Text = ama.apx.cG();
        rbStages.AutoSize = true;
        rbStages.Location = new Point(20, 102);
        rbStages.Name = ama.apx.cg();
        rbStages.TabIndex = 2;
        rbStages.Text = ama.apx.cH();
        lblPafta.ForeColor = Color.FromArgb(90, 90, 90);
        lblPafta.Location = new Point(38, 128);
        lblPafta.Name = ama.apx.bR();
        lblPafta.Size = new Size(470, 62);
        lblPafta.Text = ama.apx.aA();
        lblNorth.AutoSize = true;
        lblNorth.Location = new Point(20, 204);
        lblNorth.Name = ama.apx.ch();
        lblNorth.Text = ama.apx.CU();
        nudKuzeyAcisi.DecimalPlaces = 1;
        nudKuzeyAcisi.Increment = 5m;
        nudKuzeyAcisi.Location = new Point(398, 200);
        nudKuzeyAcisi.Maximum = 360m;
        nudKuzeyAcisi.Minimum = -360m;
        nudKuzeyAcisi.Name = ama.apx.cI();
        nudKuzeyAcisi.Size = new Size(120, 23);
        nudKuzeyAcisi.TabIndex = 3;
        nudKuzeyAcisi.TextAlign = HorizontalAlignment.Right;
        btnApply.Location = new Point(300, 244);
        btnApply.Name = ama.apx.ci();
        btnApply.Size = new Size(120, 30);
        btnApply.TabIndex = 4;
        btnApply.Text = ama.apx.cC();
        btnApply.Click += Apply;
        btnClose.DialogResult = DialogResult.Cancel;
        btnClose.Location = new Point(428, 244);
        btnClose.Name = ama.apx.cJ();
        btnClose.Size = new Size(90, 30);
        btnClose.TabIndex = 5;
        btnClose.Text = ama.apx.P();
        AcceptButton = btnApply;
        CancelButton = btnClose;
        AutoScaleMode = AutoScaleMode.Inherit;
        ClientSize = new Size(534, 290);
        Controls.Add(lblTarget);
        Controls.Add(rbCurrent);
        Controls.Add(rbAll);
        Controls.Add(rbStages);
        Controls.Add(lblPafta);
        Controls.Add(lblNorth);
        Controls.Add(nudKuzeyAcisi);
        Controls.Add(btnApply);
        Controls.Add(btnClose);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = ama.apx.cj();
        StartPosition = FormStartPosition.CenterParent;
        Text = ama.apx.CV();
        ((System.ComponentModel.ISupportInitialize)nudKuzeyAcisi).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
