/*
 * Asks how far a surcharge reaches from a start position x and in which direction, and gives the
 * answer back as a signed length. The constructor shows startX and the captions in English or
 * Turkish. OK runs ApplyAndValidate, which either stores Length or keeps the form open by
 * resetting DialogResult. After the form closes, callers read Length and Cancelled. Back closes
 * with DialogResult.Cancel and leaves both properties at their defaults, Length 0 and Cancelled
 * false.
 */
using Renvefen.Core;
using System.Globalization;
using Renvefen.Core.Uygulama;
namespace Renvefen.Ui;

public sealed class SurchargeLengthDialog : Form
{
    private System.ComponentModel.IContainer? components;
    private Label lblInfo = null!;
    private Label lblHint = null!;
    private Label lblLen = null!;
    private TextBox txtLen = null!;
    private RadioButton optRight = null!;
    private RadioButton optLeft = null!;
    private Button btnOk = null!;
    private Button btnBack = null!;
    private Button btnCancel = null!;

    /// <summary>
    /// startX is formatted with "0.###" in the current culture, so 1.23456 shows as "1.235" and 2
    /// shows as "2".
    /// </summary>
    public SurchargeLengthDialog(double startX)
    {
        InitializeComponent();
        Text = U.Pick("Surcharge width", "Oturma Yükü Genişliği");
        lblInfo.Text = (U.English ? "The overload starts at x = " : "Yük x = ")
            + startX.ToString("0.###") + " m.";
        lblLen.Text = U.Pick("Length  L (m) =", "Uzunluk  L (m) =");
        lblHint.Text = U.Pick("Horizontal / Vertical direction:", "Yatay / Düşey doğrultusu:") + U.Pick("   (L > 0)", "   (L > 0)");
        optRight.Text = U.Pick("Horizontal  x → x + L", "Yatay  x → x + L");
        optLeft.Text = U.Pick("Vertical  x → x − L", "Düşey  x → x − L");
        btnOk.Text = U.T.Ok.S; btnBack.Text = U.Pick("Back to define", "Tanıma Dön"); btnCancel.Text = U.T.Cancel.S;
    }
    private void Ok_Click(object? sender, EventArgs e) => ApplyAndValidate();
    /// <summary>
    /// Cancelled is set only here; Back closes the form without setting it.
    /// </summary>
    private void Cancel_Click(object? sender, EventArgs e) => Cancelled = true;

    /// <summary>Signed length: positive = to the right (+x), negative = to the left.</summary>
    public double Length { get; private set; }

    /// <summary>True when the user pressed Cancel.</summary>
    public bool Cancelled { get; private set; }

    /// <summary>
    /// Ok_Click runs before the form acts on btnOk's DialogResult, so a None set here still stops
    /// the close.
    /// </summary>
    private void ApplyAndValidate()
    {
        // Zero, negative and unparseable lengths are rejected; DialogResult None keeps the dialog
        // open after OK so the value can be corrected.
        if (!TryParse(txtLen.Text, out double L) || L <= 0)
        {
            // The warning shows first; the reset on the next line then keeps the typed text
            // available for editing.
            QuadeLin.Ortak.Mesaj.Show(U.Pick("Invalid length", "Geçersiz uzunluk"), U.T.InvalidValue.S, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            DialogResult = DialogResult.None;
            return;
        }
        // The sign carries the direction: L = 2.5 with optLeft checked gives Length = −2.5. Length
        // stays 0 until a valid OK.
        Length = optLeft.Checked ? -L : L;
    }
    /// <summary>
    /// This is the same two-step parse as SurchargeDialog, so "1,5" gives 1.5 in either culture.
    /// </summary>
    private static bool TryParse(string s, out double v)
        => double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out v)
        || double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// txtLen starts at "1" and optRight starts checked, so pressing OK without edits gives Length
    /// = 1. AcceptButton makes Enter take the same validation path as clicking OK.
    /// </summary>
    private void InitializeComponent()
    {
        lblInfo = new Label();
        lblHint = new Label();
        lblLen = new Label();
        txtLen = new TextBox();
        optRight = new RadioButton();
        optLeft = new RadioButton();
        btnOk = new Button();
        btnBack = new Button();
        btnCancel = new Button();
        SuspendLayout();
        lblInfo.Location = new Point(16, 14);
        lblInfo.Name = "lblStart";
        lblInfo.Size = new Size(350, 20);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "x =";
        lblHint.ForeColor = Color.FromArgb(130, 128, 122);
        lblHint.Location = new Point(16, 36);
        lblHint.Name = "lblHint";
        lblHint.Size = new Size(350, 32);
        lblHint.TabIndex = 1;
        lblHint.Text = "(L > 0)";
        lblLen.Location = new Point(16, 80);
        lblLen.Name = "lblLen";
        lblLen.Size = new Size(90, 22);
        lblLen.TabIndex = 2;
        lblLen.Text = "Length  L (m) =";
        txtLen.Location = new Point(110, 77);
        txtLen.Name = "txtLen";
        txtLen.Size = new Size(90, 22);
        txtLen.TabIndex = 3;
        txtLen.Text = "1";
        optRight.Checked = true;
        optRight.Location = new Point(216, 78);
        optRight.Name = "optRight";
        optRight.Size = new Size(64, 22);
        optRight.TabIndex = 4;
        optRight.Text = "Horizontal  x → x + L";
        optLeft.Location = new Point(286, 78);
        optLeft.Name = "optLeft";
        optLeft.Size = new Size(64, 22);
        optLeft.TabIndex = 5;
        optLeft.Text = "Vertical  x → x − L";
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Location = new Point(16, 132);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(94, 30);
        btnOk.TabIndex = 6;
        btnOk.Text = "OK";
        btnOk.Click += Ok_Click;
        btnBack.DialogResult = DialogResult.Cancel;
        btnBack.Location = new Point(118, 132);
        btnBack.Name = "btnBack";
        btnBack.Size = new Size(120, 30);
        btnBack.TabIndex = 7;
        btnBack.Text = "Back to define";
        btnCancel.DialogResult = DialogResult.OK;
        btnCancel.Location = new Point(246, 132);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(100, 30);
        btnCancel.TabIndex = 8;
        btnCancel.Text = "Cancel";
        btnCancel.Click += Cancel_Click;
        AcceptButton = btnOk;
        Size = new Size(400, 232);
        Controls.Add(lblInfo);
        Controls.Add(lblHint);
        Controls.Add(lblLen);
        Controls.Add(txtLen);
        Controls.Add(optRight);
        Controls.Add(optLeft);
        Controls.Add(btnOk);
        Controls.Add(btnBack);
        Controls.Add(btnCancel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SurchargeLengthDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Surcharge width";
        ResumeLayout(false);
        PerformLayout();
    }
}
