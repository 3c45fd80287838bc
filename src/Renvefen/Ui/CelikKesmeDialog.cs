/*
 * Shows a steel shear capacity calculator dialog that reads shear area in cm², yield strength and
 * γM0 from three text boxes and recomputes through DestekKesme.CelikKesme whenever any of them
 * changes. Results go to a read-only text box and to the Capacity and Explanation properties.
 * Apply writes the parsed values back into the caller's ShearInputs object and sets Entered. The
 * constructor must call InitializeComponent before it fills the boxes, because every later step
 * uses the controls created there.
 */
using Renvefen.Core.Uygulama;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core;

namespace Renvefen.Ui;

/// <summary>
/// Çelik kesme kapasitesi hesaplayıcı. Kesme alanı, akma dayanımı ve γM0 girdilerinden
/// <see cref="DestekKesme.CelikKesme"/> ile kapasiteyi hesaplar; Uygula ile girdileri
/// <see cref="Inputs"/> içine yazar.
/// </summary>
public sealed class CelikKesmeDialog : Form
{
    /// <summary>
    /// Selects the Kosebent wording or the other wording for the title and the explanation.
    /// </summary>
    private readonly DestekAltTipi anaProfil;
    private System.ComponentModel.IContainer? components;
    private Label lblMalzemeTitle = null!;
    private Label lblAv = null!;
    private TextBox txtAv = null!;
    private Label lblFy = null!;
    private TextBox txtFy = null!;
    private Label lblM0 = null!;
    private TextBox txtM0 = null!;
    private TextBox txtResult = null!;
    private Button btnApply = null!;
    private Button btnClose = null!;

    /// <summary>
    /// Apply assigns into this object's properties, so the caller sees the changes in the instance
    /// it passed in.
    /// </summary>
    public ShearInputs Inputs { get; }
    public double Capacity { get; private set; }
    public string Explanation { get; private set; } = string.Empty;

    public CelikKesmeDialog(ShearInputs inputs, DestekAltTipi tip)
    {
        Inputs = inputs;
        anaProfil = tip;
        InitializeComponent();
        Text = U.Pick(ama.apx.bT(), ama.apx.bt());
        lblMalzemeTitle.Text = (tip == DestekAltTipi.Kosebent ? U.Pick(ama.apx.bV(), ama.apx.bv()) : U.Pick(ama.apx.bU(), ama.apx.bu())) + U.Pick(ama.apx.bW(), ama.apx.bw());
        lblAv.Text = U.Pick(ama.apx.bX(), ama.apx.bx());
        lblFy.Text = U.Pick(ama.apx.bY(), ama.apx.by());
        lblM0.Text = U.Pick(ama.apx.bZ(), ama.apx.bz());
        btnApply.Text = U.Pick(ama.apx.CA(), ama.apx.Ca());
        btnClose.Text = U.T.Cancel.S;
        // A zero or negative stored value leaves the box empty, while γM0 falls back to 1.0. Each
        // assignment fires TextChanged, so Recalculate already runs here while the later boxes are
        // still empty.
        txtAv.Text = inputs.ShearAreaCm2 > 0 ? inputs.ShearAreaCm2.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) : string.Empty;
        txtFy.Text = inputs.SteelFyMpa > 0 ? inputs.SteelFyMpa.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) : string.Empty;
        txtM0.Text = (inputs.GammaM0 > 0 ? inputs.GammaM0 : 1.0).ToString(ama.apx.CC(), CultureInfo.CurrentCulture);
        Recalculate();
    }

    private void Change(object? sender, EventArgs e) => Recalculate();
    private void Apply(object? sender, EventArgs e)
    {
        Inputs.ShearAreaCm2 = Parse(txtAv.Text, 0);
        Inputs.SteelFyMpa = Parse(txtFy.Text, 0);
        Inputs.GammaM0 = Parse(txtM0.Text, 1.0);
        Inputs.Entered = true;
    }

    private void Recalculate()
    {
        // The box holds cm² and the calculation takes mm², so the value is multiplied by 100. For
        // example, 12.5 cm² becomes 1250 mm².
        double a = Parse(txtAv.Text, 0) * 100;
        double fy = Parse(txtFy.Text, 0);
        double m0 = Parse(txtM0.Text, 1.0);
        var r = DestekKesme.CelikKesme(a, fy, m0);
        // When the result is invalid, Capacity is cleared and Apply is disabled, so the dialog
        // cannot be accepted with a failed result.
        if (!r.Gecerli)
        {
            Capacity = 0;
            Explanation = string.Empty;
            btnApply.Enabled = false;
            txtResult.Text = ama.apx.Cc() + OrtakDil.Metin(r.Hata);
            return;
        }
        btnApply.Enabled = true;
        Capacity = r.VplKn;
        string malzeme = anaProfil == DestekAltTipi.Kosebent ? U.Pick(ama.apx.CE(), ama.apx.Ce()) : U.Pick(ama.apx.CD(), ama.apx.Cd());
        // AvMm2 is divided by 100 so the explanation shows the area in cm², the same unit as the
        // input box.
        Explanation = ama.apx.CF() + malzeme + ama.apx.Cf()
            + (r.AvMm2 / 100.0).ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.CG()
            + r.FyMpa.ToString(ama.apx.Cg(), CultureInfo.CurrentCulture) + ama.apx.CH()
            + r.GammaM0.ToString(ama.apx.CC(), CultureInfo.CurrentCulture);
        // PadLeft right-aligns each value to 10 characters, or 8 for the capacity, so the lines
        // form columns.
        txtResult.Text = string.Join(Environment.NewLine,
            ama.apx.Ch() + r.AvMm2.ToString(ama.apx.CI(), CultureInfo.CurrentCulture).PadLeft(10) + ama.apx.Ci(),
            ama.apx.CJ() + r.FyMpa.ToString(ama.apx.Cj(), CultureInfo.CurrentCulture).PadLeft(10) + ama.apx.CK(),
            ama.apx.Ck() + r.GammaM0.ToString(ama.apx.CL(), CultureInfo.CurrentCulture).PadLeft(10),
            string.Empty,
            ama.apx.Cl() + r.VplKn.ToString(ama.apx.Cj(), CultureInfo.CurrentCulture).PadLeft(8) + ama.apx.CM() + U.Pick(ama.apx.Cm(), ama.apx.CN()),
            string.Empty,
            U.Pick(ama.apx.Cn(), ama.apx.CO()));
    }

    /// <summary>
    /// Parsing tries the current culture first. If that fails, commas are turned into dots and the
    /// invariant culture is tried. For example, "2,5" under a dot-decimal culture becomes 2.5.
    /// Empty or unreadable text gives the fallback.
    /// </summary>
    private static double Parse(string value, double fallback) =>
        double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed)
            ? parsed
            : double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : fallback;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// All three input boxes share the Change handler. btnApply also carries DialogResult.OK, so
    /// its Click runs Apply and then closes the dialog. The constructor overwrites the control
    /// texts set here.
    /// </summary>
    private void InitializeComponent()
    {
        lblMalzemeTitle = new Label();
        lblAv = new Label();
        txtAv = new TextBox();
        lblFy = new Label();
        txtFy = new TextBox();
        lblM0 = new Label();
        txtM0 = new TextBox();
        txtResult = new TextBox();
        btnApply = new Button();
        btnClose = new Button();
        SuspendLayout();
        lblMalzemeTitle.ForeColor = Color.FromArgb(110, 108, 102);
        lblMalzemeTitle.Location = new Point(16, 10);
        lblMalzemeTitle.Name = ama.apx.Co();
        lblMalzemeTitle.Size = new Size(510, 70);
        lblMalzemeTitle.TabIndex = 0;
        lblMalzemeTitle.Text = ama.apx.bW();
        lblAv.Location = new Point(16, 91);
        lblAv.Name = ama.apx.CP();
        lblAv.Size = new Size(260, 22);
        lblAv.TabIndex = 1;
        lblAv.Text = ama.apx.bX();
        txtAv.Location = new Point(282, 88);
        txtAv.Name = ama.apx.Cp();
        txtAv.Size = new Size(100, 22);
        txtAv.TabIndex = 2;
        txtAv.TextChanged += Change;
        lblFy.Location = new Point(16, 121);
        lblFy.Name = ama.apx.CQ();
        lblFy.Size = new Size(260, 22);
        lblFy.TabIndex = 3;
        lblFy.Text = ama.apx.bY();
        txtFy.Location = new Point(282, 118);
        txtFy.Name = ama.apx.Cq();
        txtFy.Size = new Size(100, 22);
        txtFy.TabIndex = 4;
        txtFy.TextChanged += Change;
        lblM0.Location = new Point(16, 151);
        lblM0.Name = ama.apx.CR();
        lblM0.Size = new Size(260, 22);
        lblM0.TabIndex = 5;
        lblM0.Text = ama.apx.bZ();
        txtM0.Location = new Point(282, 148);
        txtM0.Name = ama.apx.Cr();
        txtM0.Size = new Size(100, 22);
        txtM0.TabIndex = 6;
        txtM0.TextChanged += Change;
        txtResult.Font = new Font(ama.apx.CS(), 8.5f);
        txtResult.Location = new Point(16, 184);
        txtResult.Multiline = true;
        txtResult.Name = ama.apx.Cs();
        txtResult.ReadOnly = true;
        txtResult.ScrollBars = ScrollBars.Vertical;
        txtResult.Size = new Size(504, 180);
        txtResult.TabIndex = 7;
        btnApply.DialogResult = DialogResult.OK;
        btnApply.Location = new Point(330, 378);
        btnApply.Name = ama.apx.CT();
        btnApply.Size = new Size(90, 30);
        btnApply.TabIndex = 8;
        btnApply.Text = ama.apx.CA();
        btnApply.Click += Apply;
        btnClose.DialogResult = DialogResult.Cancel;
        btnClose.Location = new Point(428, 378);
        btnClose.Name = ama.apx.bO();
        btnClose.Size = new Size(90, 30);
        btnClose.TabIndex = 9;
        btnClose.Text = ama.apx.P();
        AcceptButton = btnApply;
        CancelButton = btnClose;
        Size = new Size(560, 470);
        Controls.Add(lblMalzemeTitle);
        Controls.Add(lblAv);
        Controls.Add(txtAv);
        Controls.Add(lblFy);
        Controls.Add(txtFy);
        Controls.Add(lblM0);
        Controls.Add(txtM0);
        Controls.Add(txtResult);
        Controls.Add(btnApply);
        Controls.Add(btnClose);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Name = ama.apx.Ct();
        StartPosition = FormStartPosition.CenterScreen;
        Text = ama.apx.bT();
        ResumeLayout(false);
        PerformLayout();
    }
}
