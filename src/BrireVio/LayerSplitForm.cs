/*
 * Shows a modal dialog that asks for the depth at which one soil layer is split, and keeps that
 * depth far enough from both layer boundaries for each part to be at least the given minimum
 * thickness. The caller shows the form and reads SplitDepth once the dialog closes with OK.
 */
using System.Globalization;

namespace BrireVio;

internal sealed class LayerSplitForm : Form
{
    public LayerSplitForm(decimal top, decimal bottom, decimal minimumThickness, decimal suggestedDepth, string code, string description)
    {
        InitializeComponent();
        var minimum = top + minimumThickness;
        // Math.Max keeps Maximum at or above Minimum when the layer is thinner than twice the
        // minimum: top 2.00, bottom 2.50 and minimum 0.50 give 2.50 and 2.00, so both bounds
        // become 2.50.
        var maximum = Math.Max(minimum, bottom - minimumThickness);
        nudDepth.Minimum = minimum;
        nudDepth.Maximum = maximum;
        // The value is rounded to the control's two decimal places and then clamped, because
        // NumericUpDown throws if Value is set outside Minimum..Maximum.
        nudDepth.Value = Math.Clamp(Math.Round(suggestedDepth, 2, MidpointRounding.AwayFromZero), minimum, maximum);
        lblLayer.Text = string.IsNullOrWhiteSpace(description)
            ? QuadeLin.Ortak.OrtakDil.K("{0} · {1}–{2} m", code, top.ToString("0.00", CultureInfo.CurrentCulture), bottom.ToString("0.00", CultureInfo.CurrentCulture))
            : QuadeLin.Ortak.OrtakDil.K("{0} · {1}–{2} m — {3}", code, top.ToString("0.00", CultureInfo.CurrentCulture), bottom.ToString("0.00", CultureInfo.CurrentCulture), description);
        lblRange.Text = QuadeLin.Ortak.OrtakDil.K("Bölme derinliği {0} m ile {1} m arasında olmalı (her parça en az {2} m).", minimum.ToString("0.00", CultureInfo.CurrentCulture), maximum.ToString("0.00", CultureInfo.CurrentCulture), minimumThickness.ToString("0.00", CultureInfo.CurrentCulture));
    }

    public decimal SplitDepth => nudDepth.Value;

    private System.ComponentModel.IContainer? components;
    private Label lblLayer = null!;
    private Label lblDepth = null!;
    private NumericUpDown nudDepth = null!;
    private Label lblRange = null!;
    private Label lblNote = null!;
    private Button btnOk = null!;
    private Button btnCancel = null!;

    /// <summary>
    /// OK sets DialogResult here before closing, while Cancel gets its result from the button's own
    /// DialogResult property.
    /// </summary>
    private void btnOk_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblLayer = new Label();
        lblDepth = new Label();
        nudDepth = new NumericUpDown();
        lblRange = new Label();
        lblNote = new Label();
        btnOk = new Button();
        btnCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)nudDepth).BeginInit();
        SuspendLayout();
        lblLayer.Font = new Font("Segoe UI Semibold", 9.5F, FontStyle.Bold);
        lblLayer.Location = new Point(14, 12);
        lblLayer.Name = "lblLayer";
        lblLayer.Size = new Size(392, 40);
        lblLayer.TabIndex = 0;
        lblLayer.Text = "Tabaka";
        lblDepth.Location = new Point(14, 62);
        lblDepth.Name = "lblDepth";
        lblDepth.Size = new Size(170, 23);
        lblDepth.TabIndex = 1;
        lblDepth.Text = "Bölme derinliği (m):";
        lblDepth.TextAlign = ContentAlignment.MiddleLeft;
        nudDepth.DecimalPlaces = 2;
        nudDepth.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
        nudDepth.Location = new Point(190, 62);
        nudDepth.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
        nudDepth.Name = "nudDepth";
        nudDepth.Size = new Size(110, 23);
        nudDepth.TabIndex = 2;
        nudDepth.TextAlign = HorizontalAlignment.Right;
        lblRange.ForeColor = Color.DimGray;
        lblRange.Location = new Point(14, 92);
        lblRange.Name = "lblRange";
        lblRange.Size = new Size(392, 20);
        lblRange.TabIndex = 3;
        lblRange.Text = "Aralık";
        lblNote.ForeColor = Color.FromArgb(31, 55, 79);
        lblNote.Location = new Point(14, 116);
        lblNote.Name = "lblNote";
        lblNote.Size = new Size(392, 52);
        lblNote.TabIndex = 4;
        lblNote.Text = "İki parça aynı zemin özelliklerini (kod, γ, c, φ, açıklama ve tüm parametreler) taşır. SPT ve diğer derinliğe bağlı veriler değişmez.";
        btnOk.Location = new Point(220, 178);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(90, 28);
        btnOk.TabIndex = 5;
        btnOk.Text = "Böl";
        btnOk.Click += btnOk_Click;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(316, 178);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(90, 28);
        btnCancel.TabIndex = 6;
        btnCancel.Text = "İptal";
        AcceptButton = btnOk;
        CancelButton = btnCancel;
        ClientSize = new Size(420, 218);
        Controls.Add(lblLayer);
        Controls.Add(lblDepth);
        Controls.Add(nudDepth);
        Controls.Add(lblRange);
        Controls.Add(lblNote);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LayerSplitForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Tabakayı Böl";
        ((System.ComponentModel.ISupportInitialize)nudDepth).EndInit();
        ResumeLayout(false);
    }
}
