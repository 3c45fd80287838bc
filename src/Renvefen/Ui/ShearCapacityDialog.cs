/*
 * A Windows Forms dialog that edits a ShearInputs object and shows a live shear-capacity breakdown
 * for either a rectangular or a circular section. The constructor picks the section type from the
 * subtype through DestekKesme.KesitTuru, relabels the shared controls, loads them from the inputs
 * and evaluates once. Each text or combo change calls Reevaluate, which parses the fields and
 * calls Ts500Dikdortgen or Ts500Dairesel. It then sets Capacity and Explanation and enables Apply
 * only for a valid result. Apply copies the form back into Inputs through SyncInputsFromForm.
 * txtSize and txtCover hold different quantities depending on the section type.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;

namespace Renvefen.Ui;

/// <summary>Kesme taşıyacı hesabı penceresi (TS500 §7.3.4).</summary>
public sealed class ShearCapacityDialog : Form
{
    private readonly DestekAltTipi subtype;          // seçili subtype
    /// <summary>
    /// Fixed in the constructor; decides whether txtSize/txtCover map to wall thickness and cover
    /// or to diameter and h/D, both when loading and when saving.
    /// </summary>
    private readonly bool rectangular;               // dikdörtgen kesit mi
    private System.Windows.Forms.Button? applyButton; // "Uygula" düğmesi

    private System.ComponentModel.IContainer? components;
    private Label lblSize = null!;
    private TextBox txtSize = null!;
    private Label lblCoverHint = null!;
    private Label lblSpiralBar = null!;
    private TextBox txtSpiralBar = null!;
    private Label lblSpiralSpacing = null!;
    private TextBox txtSpiralSpacing = null!;
    private Label lblAxial = null!;
    private TextBox txtAxial = null!;
    private Label lblConcrete = null!;
    private ComboBox cmbConcrete = null!;
    private Label lblCover = null!;
    private TextBox txtCover = null!;
    private Label lblNote = null!;
    private Label lblSteel = null!;
    private ComboBox cmbSteel = null!;
    private TextBox txtResult = null!;
    private Button btnCalculate = null!;
    private Button btnApply = null!;
    private Button btnCancel = null!;

    public ShearInputs Inputs { get; }

    /// <summary>
    /// Uses DestekAltTipi.KazikRabitali as the subtype; which section type that gives is decided by
    /// DestekKesme.KesitTuru.
    /// </summary>
    public ShearCapacityDialog(ShearInputs inputs) : this(inputs, DestekAltTipi.KazikRabitali) { }

    /// <summary>Subtype'a göre yalnızca ilgili geometri girdileri gösterilir:
    /// <b>Dikdörtgen</b> → duvar kalınlığı + pas payı (+ etriye kolu / m);
    /// <b>Dairesel</b> → çap + h/D oranı.</summary>
    private readonly TextBox txtStirrupLegs = new() { };

    public ShearCapacityDialog(ShearInputs inputs, DestekAltTipi tip)
    {
        Inputs = inputs;
        subtype = tip;
        rectangular = DestekKesme.KesitTuru(tip) == KesmeKesitTuru.DikdortgenBetonarme;
        InitializeComponent();
        if (cmbConcrete.SelectedIndex < 0 && cmbConcrete.Items.Count > 1) cmbConcrete.SelectedIndex = 1;
        if (cmbSteel.SelectedIndex < 0 && cmbSteel.Items.Count > 1) cmbSteel.SelectedIndex = 1;
        Text = rectangular ? U.Pick("Shear capacity (TS500 §7.3.4)", "Kesme taşıyacı (TS500 §7.3.4)")
                   : "Kesme taşıyacı — dairesel kesit (EN 1992-1-1 §6.2.2 + TS500 §7.3.4)";
        lblSize.Text = rectangular ? U.Pick("Wall thickness t (cm)", "Duvar kalınlığı t (cm)")
                     : U.Pick("Diameter D (cm)", "Çap D (cm)");
        lblConcrete.Text = U.Pick("Concrete fck", "Beton fck");
        lblCover.Text = rectangular ? U.Pick("Cover (mm)", "Pas payı (mm)")
                     : U.Pick("h/D ratio (EN 1992)", "h/D oranı (EN 1992)");
        lblCoverHint.Text = rectangular ? U.Pick("cover to bar axis", "donatı eksenine pas payı")
                     : U.Pick("default 0.85", "varsayılan 0.85");
        lblNote.Text = rectangular
            ? U.Pick("Rectangular section (TS500 §7.3.4): ", "Dikdörtgen kesit (TS500 §7.3.4): ") + U.Pick("spirals and stirrup legs are both counted.", "spiral ve etriye kolları birlikte sayılır.")
            : subtype == DestekAltTipi.Freyssinet
                ? U.Pick("Circular section (EN 1992-1-1 §6.2.2): ", "Dairesel kesit (EN 1992-1-1 §6.2.2): ") + U.Pick("equivalent bw and d from h/D.", "eşdeğer bw ve d, h/D oranından.")
                : U.Pick("Circular pile section: ", "Dairesel kazık kesiti: ") + U.Pick("equivalent bw and d from h/D.", "eşdeğer bw ve d, h/D oranından.");
        lblSpiralBar.Text = rectangular ? U.Pick("Spiral/stirrup bar Ø (mm)", "Spiral/etriye çapı Ø (mm)")
                     : U.Pick("Spiral bar Ø (mm)", "Spiral çapı Ø (mm)");
        lblSpiralSpacing.Text = rectangular ? U.Pick("Spiral/stirrup spacing s (mm)", "Spiral/etriye aralığı s (mm)")
                     : U.Pick("Spiral pitch s (mm)", "Spiral adımı s (mm)");
        if (rectangular)
        {
            // The stirrup-legs label and box are added only for rectangular sections, placed on
            // the spiral-bar row. For circular sections txtStirrupLegs never joins Controls and
            // its text is ignored by both Reevaluate and SyncInputsFromForm.
            var cFk = new Label { Text = U.Pick("Stirrup legs / metre (static shear; leave 0 if spirals carry it)", "Etriye kolu / m (statik kesme; spirallerde 0)"),
                                  Location = new System.Drawing.Point(334, 151), Size = new System.Drawing.Size(70, 22), TabIndex = 7 };
            txtStirrupLegs.Location = new System.Drawing.Point(408, 148); txtStirrupLegs.Size = new System.Drawing.Size(60, 22); txtStirrupLegs.TabIndex = 8; txtStirrupLegs.TextChanged += OnLiveChanged;
            Controls.Add(cFk); Controls.Add(txtStirrupLegs);
            Controls.SetChildIndex(cFk, 7); Controls.SetChildIndex(txtStirrupLegs, 8);
        }
        lblSteel.Text = U.Pick("Steel fyk", "Çelik fyk");
        lblAxial.Text = U.Pick("Pile axial force (kN, 0 none)", "Kazık eksenel (kN, 0 yok)");
        btnApply.Text = U.Pick("Apply", "Uygula");
        applyButton = btnApply;
        btnCancel.Text = U.T.Cancel.S;

        // Each assignment raises TextChanged and so runs Reevaluate on a partly filled form;
        // applyButton is already set by now. The explicit Reevaluate at the end evaluates the
        // complete set. Values are written with the current culture so ParseNumber reads them back
        // unchanged.
        txtSize.Text = (rectangular ? inputs.WallThicknessCm : inputs.DiameterCm).ToString("0.00", CultureInfo.CurrentCulture);
        txtCover.Text = (rectangular ? inputs.CoverMm : inputs.DepthFactor).ToString("0.00", CultureInfo.CurrentCulture);
        txtStirrupLegs.Text = inputs.StirrupLegsPerMetre.ToString("0.00", CultureInfo.CurrentCulture);
        txtSpiralBar.Text = inputs.SpiralBarMm.ToString("0.00", CultureInfo.CurrentCulture);
        txtSpiralSpacing.Text = inputs.SpiralSpacingMm.ToString("0.00", CultureInfo.CurrentCulture);
        txtAxial.Text = inputs.AxialForce.ToString("0.00", CultureInfo.CurrentCulture);
        // A stored grade is selected only if it matches a list item exactly; otherwise the index 1
        // default from InitializeComponent stays.
        if (inputs.Concrete.Length > 0 && cmbConcrete.Items.Contains(inputs.Concrete)) cmbConcrete.SelectedItem = inputs.Concrete;
        if (inputs.Steel.Length > 0 && cmbSteel.Items.Contains(inputs.Steel)) cmbSteel.SelectedItem = inputs.Steel;
        Reevaluate();
    }

    /// <summary>OK'da formdaki değerleri <see cref="Inputs"/>'a yaz.</summary>
    private void SyncInputsFromForm()
    {
        // Only the fields of the active section type are written; the other type's stored values
        // are kept. Unparseable size, cover and spacing keep their previous values, while spiral
        // bar, stirrup legs and axial force fall back to 0.
        if (rectangular)
        {
            Inputs.WallThicknessCm = ParseNumber(txtSize.Text, Inputs.WallThicknessCm);
            Inputs.CoverMm = ParseNumber(txtCover.Text, Inputs.CoverMm);
            Inputs.StirrupLegsPerMetre = ParseNumber(txtStirrupLegs.Text, 0);
        }
        else
        {
            Inputs.DiameterCm = ParseNumber(txtSize.Text, Inputs.DiameterCm);
            Inputs.DepthFactor = ParseNumber(txtCover.Text, Inputs.DepthFactor);
        }
        Inputs.SpiralBarMm       = ParseNumber(txtSpiralBar.Text, 0);
        Inputs.SpiralSpacingMm   = ParseNumber(txtSpiralSpacing.Text, Inputs.SpiralSpacingMm);
        Inputs.AxialForce        = ParseNumber(txtAxial.Text, 0);
        // With no selection this stores an empty string, which the constructor treats as no stored
        // grade.
        Inputs.Concrete          = cmbConcrete.SelectedItem?.ToString() ?? string.Empty;
        Inputs.Steel             = cmbSteel.SelectedItem?.ToString() ?? string.Empty;
        Inputs.Entered           = true;
    }

    /// <summary>
    /// Vr in kN from the last valid evaluation; reset to 0 whenever the result is invalid.
    /// </summary>
    public double Capacity { get; private set; }
    public string Explanation { get; private set; } = string.Empty;

    private void OnInputChanged(object? sender, EventArgs e) => Reevaluate();

    /// <summary>
    /// Recomputes on demand; the combo boxes also recompute when their selection changes.
    /// </summary>
    private void OnCalculateClick(object? sender, EventArgs e) => Reevaluate();

    /// <summary>
    /// Runs from Apply's Click handler; because Apply has DialogResult.OK, the form then closes
    /// with Inputs already updated.
    /// </summary>
    private void OnKaydet(object? sender, EventArgs e) => SyncInputsFromForm();

    private void Reevaluate()
    {
        int i = cmbConcrete.SelectedIndex;
        // Maps list position to fck in MPa, 5 MPa per step from 20: index 2 (C30) gives 30.0. Any
        // other index, including -1 with no selection, gives 50.
        double fc = i == 0 ? 20.0 : i == 1 ? 25.0 : i == 2 ? 30.0 : i == 3 ? 35.0 : i == 4 ? 40.0 : i == 5 ? 45.0 : 50.0;
        i = cmbSteel.SelectedIndex;
        // S220 gives 220 and S420 gives 420; every other index gives 500.
        double fyk = i == 0 ? 220.0 : i == 1 ? 420.0 : 500.0;
        // Bad text falls back to no spirals, a 150 mm spacing and no axial force.
        double st = ParseNumber(txtSpiralBar.Text, 0), fs = ParseNumber(txtSpiralSpacing.Text, 150), hn = ParseNumber(txtAxial.Text, 0);
        BetonarmeKesmeSonucu r;
        string geomExpr, geom;
        if (rectangular)
        {
            double wcm = ParseNumber(txtSize.Text, 0), coverMm = ParseNumber(txtCover.Text, 0);
            // Example: t = 30 cm becomes b = 300 mm.
            double bmm = wcm * 10.0;                      // cm → mm
            r = DestekKesme.Ts500Dikdortgen(bmm, coverMm, fc, fyk, st, ParseNumber(txtStirrupLegs.Text, 0), fs, hn);
            geomExpr = string.Format("t = {0:0.0} mm, cover = {1:0.0} mm", bmm, coverMm);
            geom = U.Pick(string.Format("Section: t = {0,6:0} mm  Ac = {1,10:0} mm²", bmm, r.AcMm2),
                          string.Format("Kesit: t = {0,6:0} mm  Ac = {1,10:0} mm²", bmm, r.AcMm2));
        }
        else
        {
            // Unparseable diameter falls back to 65 cm, i.e. 650 mm.
            double dmm = ParseNumber(txtSize.Text, 65) * 10.0;
            // h/D is kept within 0.01–1.00: 1.2 becomes 1.00, and blank text gives 0.85.
            double dFak = Math.Clamp(ParseNumber(txtCover.Text, 0.85), 0.01, 1.00);
            r = DestekKesme.Ts500Dairesel(dmm, dFak, fc, fyk, st, fs, hn);
            geomExpr = string.Format("h/D = {0:0.00}", dFak);
            geom = string.Format("D = {0,6:0} mm  Ac = {1,10:0} mm²", dmm, r.AcMm2);
        }
        // On an invalid result the capacity and explanation are cleared and the error is shown
        // through OrtakDil.Metin. Apply is disabled so the dialog cannot close with OK until the
        // inputs become valid again.
        if (!r.Gecerli)
        {
            Capacity = 0;
            Explanation = string.Empty;
            txtResult.Text = "✗ " + OrtakDil.Metin(r.Hata);
            if (applyButton != null) applyButton.Enabled = false;
            return;
        }
        if (applyButton != null) applyButton.Enabled = true;
        // Negative axial input is shown as none; kN is converted to N and back for display, so 250
        // kN gives 250000 N and prints "N = 250.0 kN".
        double nmm = Math.Max(0, hn) * 1000.0;
        Capacity = r.VrKn;
        string cls = rectangular ? "TS500 · " + U.Pick("rectangular", "dikdörtgen") : "EN 1992 / TS500 · circular";
        string h = string.Format(" · {0} · {1} · ", cmbConcrete.SelectedItem, geomExpr);
        // A bar diameter of 0 means no spirals, so the description switches to stirrups only
        // (rectangular) or no spirals (circular).
        string sh = st > 0
            ? (rectangular ? U.Pick(string.Format("spirals Ø{0:0.0} mm / s = {1:0.0} mm", st, fs), string.Format("spiral Ø{0:0.0} mm / s = {1:0.0} mm", st, fs)) : string.Format("spiral Ø{0:0.0} mm / s = {1:0.0} mm", st, fs))
            : (rectangular ? U.Pick("stirrups only (no spirals)", "yalnız etriye (spiral yok)") : U.Pick("no spirals", "spiral yok"));
        string ax = nmm > 0 ? string.Format(" · N = {0:0.0} kN", nmm / 1000.0) : string.Empty;
        Explanation = cls + h + sh + ax;
        // Fixed-width formats line up the columns in the monospace result box. η_N appears only
        // when the axial factor exceeds 1, and the Asw note only when shear reinforcement area is
        // positive.
        txtResult.Text = string.Join(Environment.NewLine, new string[]
        {
            string.Format("fck  = {0,8:0.0} MPa   fctk = {1,7:0.00} MPa", r.Fck, r.Fctk),
            string.Format("fctd = {0,7:0.00} MPa   fcd = {1,7:0.0} MPa", r.Fctd, r.Fcd),
            string.Format("fywd = {0,7:0.0} MPa", r.Fywd),
            "",
            geom,
            U.English
                ? string.Format("Effective section ({0}): bw = {1,6:0} mm, d = {2,6:0} mm", geomExpr, r.BwMm, r.DMm)
                : string.Format("Etkili kesit ({0}): bw = {1,6:0} mm, d = {2,6:0} mm", geomExpr, r.BwMm, r.DMm),
            "",
            "Vcr" + (r.EksenelCarpan > 1 ? string.Format(" (η_N = {0:0.00})", r.EksenelCarpan) : string.Empty) + string.Format(" = {0,8:0.0} kN", r.VcrKn),
            string.Format("Vc   = {0,8:0.0} kN", r.VcKn),
            string.Format("Vw   = {0,8:0.0} kN", r.VwKn)
                + (r.AswMm2 > 0 ? string.Format("  (Asw = {0:0} mm²)", r.AswMm2)
                   : rectangular ? U.Pick("  (no spirals or stirrups)", "  (spiral/etriye yok)") : U.Pick("  (no spirals)", "  (spiral yok)")),
            string.Format("Vmax = {0,8:0.0} kN", r.VmaxKn),
            "",
            string.Format("Vr   = {0,8:0.0} kN", r.VrKn) + (rectangular ? "  (TS500 §7.3.4)" : string.Empty)
        });
    }

    /// <summary>
    /// Tries the current culture first, then retries with commas turned into dots under the
    /// invariant culture, returning d if both fail. Under en-US "12,5" fails the first parse, since
    /// Float allows no thousands separators, and becomes 12.5 on the second. Empty text returns d.
    /// </summary>
    private static double ParseNumber(string s, double d)
    {
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out var v)) return v;
        return double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : d;
    }

    protected override void Dispose(bool disposing)
    {
        // Only components is disposed here; the child controls are released by the base Form
        // disposal.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Wired only to txtStirrupLegs; it behaves the same as OnInputChanged.
    /// </summary>
    private void OnLiveChanged(object? sender, EventArgs e) => Reevaluate();

    /// <summary>
    /// Builds the shared controls with the circular-section texts; the constructor overwrites
    /// labels per section type. Both combos get SelectedIndex = 1 before their SelectedIndexChanged
    /// handlers are attached, so no evaluation runs here.
    /// </summary>
    private void InitializeComponent()
    {
        lblSize = new Label();
        txtSize = new TextBox();
        lblCoverHint = new Label();
        lblSpiralBar = new Label();
        txtSpiralBar = new TextBox();
        lblSpiralSpacing = new Label();
        txtSpiralSpacing = new TextBox();
        lblAxial = new Label();
        txtAxial = new TextBox();
        lblConcrete = new Label();
        cmbConcrete = new ComboBox();
        lblCover = new Label();
        txtCover = new TextBox();
        lblNote = new Label();
        lblSteel = new Label();
        cmbSteel = new ComboBox();
        txtResult = new TextBox();
        btnCalculate = new Button();
        btnApply = new Button();
        btnCancel = new Button();
        SuspendLayout();

        lblSize.Location = new System.Drawing.Point(16, 17);
        lblSize.Name = "lblSize";
        lblSize.Size = new System.Drawing.Size(200, 22);
        lblSize.TabIndex = 0;
        lblSize.Text = "Diameter D (cm)";

        txtSize.Location = new System.Drawing.Point(222, 14);
        txtSize.Name = "txtSize";
        txtSize.Size = new System.Drawing.Size(100, 22);
        txtSize.TabIndex = 1;
        txtSize.TextChanged += OnInputChanged;

        lblCoverHint.ForeColor = System.Drawing.Color.FromArgb(120, 118, 112);
        lblCoverHint.Location = new System.Drawing.Point(310, 77);
        lblCoverHint.Name = "lblCoverHint";
        lblCoverHint.Size = new System.Drawing.Size(210, 22);
        lblCoverHint.TabIndex = 2;
        lblCoverHint.Text = "default 0.85";

        lblSpiralBar.Location = new System.Drawing.Point(16, 151);
        lblSpiralBar.Name = "lblSpiralBar";
        lblSpiralBar.Size = new System.Drawing.Size(200, 22);
        lblSpiralBar.TabIndex = 3;
        lblSpiralBar.Text = "Spiral bar Ø (mm)";

        txtSpiralBar.Location = new System.Drawing.Point(222, 148);
        txtSpiralBar.Name = "txtSpiralBar";
        txtSpiralBar.Size = new System.Drawing.Size(100, 22);
        txtSpiralBar.TabIndex = 4;
        txtSpiralBar.TextChanged += OnInputChanged;

        lblSpiralSpacing.Location = new System.Drawing.Point(16, 181);
        lblSpiralSpacing.Name = "lblSpiralSpacing";
        lblSpiralSpacing.Size = new System.Drawing.Size(200, 22);
        lblSpiralSpacing.TabIndex = 5;
        lblSpiralSpacing.Text = "Spiral pitch s (mm)";

        txtSpiralSpacing.Location = new System.Drawing.Point(222, 178);
        txtSpiralSpacing.Name = "txtSpiralSpacing";
        txtSpiralSpacing.Size = new System.Drawing.Size(100, 22);
        txtSpiralSpacing.TabIndex = 6;
        txtSpiralSpacing.TextChanged += OnInputChanged;

        lblAxial.Location = new System.Drawing.Point(16, 243);
        lblAxial.Name = "lblAxial";
        lblAxial.Size = new System.Drawing.Size(200, 22);
        lblAxial.TabIndex = 9;
        lblAxial.Text = "Pile axial force (kN, 0 none)";

        txtAxial.Location = new System.Drawing.Point(222, 240);
        txtAxial.Name = "txtAxial";
        txtAxial.Size = new System.Drawing.Size(100, 22);
        txtAxial.TabIndex = 10;
        txtAxial.TextChanged += OnInputChanged;

        lblConcrete.Location = new System.Drawing.Point(16, 47);
        lblConcrete.Name = "lblConcrete";
        lblConcrete.Size = new System.Drawing.Size(200, 22);
        lblConcrete.TabIndex = 11;
        lblConcrete.Text = "Concrete fck";

        cmbConcrete.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbConcrete.Items.AddRange(new object[] { "C20", "C25", "C30", "C35", "C40", "C45", "C50" });
        cmbConcrete.Location = new System.Drawing.Point(222, 44);
        cmbConcrete.Name = "cmbConcrete";
        cmbConcrete.Size = new System.Drawing.Size(120, 24);
        cmbConcrete.TabIndex = 12;
        cmbConcrete.SelectedIndex = 1;
        cmbConcrete.SelectedIndexChanged += OnInputChanged;

        lblCover.Location = new System.Drawing.Point(16, 77);
        lblCover.Name = "lblCover";
        lblCover.Size = new System.Drawing.Size(200, 22);
        lblCover.TabIndex = 13;
        lblCover.Text = "h/D ratio (EN 1992)";

        txtCover.Location = new System.Drawing.Point(222, 74);
        txtCover.Name = "txtCover";
        txtCover.Size = new System.Drawing.Size(80, 22);
        txtCover.TabIndex = 14;
        txtCover.TextChanged += OnInputChanged;

        lblNote.ForeColor = System.Drawing.Color.FromArgb(160, 60, 40);
        lblNote.Location = new System.Drawing.Point(16, 104);
        lblNote.Name = "lblNote";
        lblNote.Size = new System.Drawing.Size(500, 36);
        lblNote.TabIndex = 15;
        lblNote.Text = string.Empty;

        lblSteel.Location = new System.Drawing.Point(16, 211);
        lblSteel.Name = "lblSteel";
        lblSteel.Size = new System.Drawing.Size(200, 22);
        lblSteel.TabIndex = 16;
        lblSteel.Text = "Steel fyk";

        cmbSteel.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSteel.Items.AddRange(new object[] { "S220", "S420", "S500" });
        cmbSteel.Location = new System.Drawing.Point(222, 208);
        cmbSteel.Name = "cmbSteel";
        cmbSteel.Size = new System.Drawing.Size(120, 24);
        cmbSteel.TabIndex = 17;
        cmbSteel.SelectedIndex = 1;
        cmbSteel.SelectedIndexChanged += OnInputChanged;

        txtResult.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8.5f);
        txtResult.Location = new System.Drawing.Point(16, 276);
        txtResult.Multiline = true;
        txtResult.ReadOnly = true;
        txtResult.ScrollBars = ScrollBars.Vertical;
        txtResult.Name = "txtResult";
        txtResult.Size = new System.Drawing.Size(504, 140);
        txtResult.TabIndex = 18;

        btnCalculate.Location = new System.Drawing.Point(16, 428);
        btnCalculate.Name = "btnCalculate";
        btnCalculate.Size = new System.Drawing.Size(100, 30);
        btnCalculate.TabIndex = 19;
        btnCalculate.Text = "Calculate";
        btnCalculate.Click += OnCalculateClick;

        btnApply.DialogResult = DialogResult.OK;
        btnApply.Location = new System.Drawing.Point(330, 428);
        btnApply.Name = "btnApply";
        btnApply.Size = new System.Drawing.Size(90, 30);
        btnApply.TabIndex = 20;
        btnApply.Text = "Apply";
        btnApply.Click += OnKaydet;

        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new System.Drawing.Point(428, 428);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new System.Drawing.Size(90, 30);
        btnCancel.TabIndex = 21;
        btnCancel.Text = "Cancel";

        Size = new System.Drawing.Size(560, 520);
        Controls.Add(lblSize);
        Controls.Add(txtSize);
        Controls.Add(lblCoverHint);
        Controls.Add(lblSpiralBar);
        Controls.Add(txtSpiralBar);
        Controls.Add(lblSpiralSpacing);
        Controls.Add(txtSpiralSpacing);
        Controls.Add(lblAxial);
        Controls.Add(txtAxial);
        Controls.Add(lblConcrete);
        Controls.Add(cmbConcrete);
        Controls.Add(lblCover);
        Controls.Add(txtCover);
        Controls.Add(lblNote);
        Controls.Add(lblSteel);
        Controls.Add(cmbSteel);
        Controls.Add(txtResult);
        Controls.Add(btnCalculate);
        Controls.Add(btnApply);
        Controls.Add(btnCancel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Name = "ShearCapacityDialog";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Kesme taşıyacı — dairesel kesit (EN 1992-1-1 §6.2.2 + TS500 §7.3.4)";
        ResumeLayout(false);
        PerformLayout();
    }
}
