/*
 * Modal dialog that edits a facing (shotcrete plus wire mesh) input record. The constructor takes
 * the value returned by mevcut.Kopya() as Sonuc and builds the controls. It then replaces the
 * designer texts with the U.Pick language choice and loads the input's fields into the controls.
 * Only the OK button's click handler writes the controls back into Sonuc, so a caller that gets
 * Cancel keeps Sonuc exactly as the constructor set it.
 */
using System;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed class RenvefenKaplamaDialog : Form
{
    private System.ComponentModel.IContainer? _components;
    private CheckBox _chkEtkin = null!;
    private Label _lblKalinlik = null!;
    private NumericUpDown _nudKalinlik = null!;
    private Label _lblSinif = null!;
    private ComboBox _cmbSinif = null!;
    private Label _lblHasir = null!;
    private TextBox _txtHasir = null!;
    private CheckBox _chkDrenaj = null!;
    private Label _lblCep = null!;
    private NumericUpDown _nudCep = null!;
    private Label _lblGenis = null!;
    private NumericUpDown _nudGenislik = null!;
    private Label _lblBilgi = null!;
    private Button _btnTamam = null!;
    private Button _btnVazgec = null!;

    /// <summary>
    /// The caller reads this after ShowDialog. It holds the copy made from the input, and its
    /// fields are overwritten from the controls only when OK is clicked.
    /// </summary>
    public RenvefenKaplamaGirdisi Sonuc { get; private set; }

    public RenvefenKaplamaDialog(RenvefenKaplamaGirdisi mevcut)
    {
        Sonuc = mevcut.Kopya();
        InitializeComponent();

        // These texts are set after InitializeComponent, so the language-dependent strings replace
        // the fixed Turkish ones the designer code assigns.
        Text = U.Pick("Cephe Koruma — Püskürtme Beton + Hasır Çelik", "Facing — Shotcrete + Wire Mesh");
        _chkEtkin.Text = U.Pick("Cephe koruma (püskürtme beton + hasır çelik) uygula", "Apply facing (shotcrete + wire mesh)");
        _lblKalinlik.Text = U.Pick("Beton kalınlığı (cm, ≥ 3):", "Concrete thickness (cm, ≥ 3):");
        _lblSinif.Text = U.Pick("Beton sınıfı (dayanıma yansımaz):", "Concrete grade (no strength credit):");
        _lblHasir.Text = U.Pick("Hasır çelik anma:", "Wire mesh designation:");
        _chkDrenaj.Text = U.Pick("Arkada hidrostatik basınç yok — grafta PVC drenajı GÖSTERME", "No hydrostatic pressure behind — do NOT draw PVC drainage on the plan");
        _lblCep.Text = U.Pick("Drenaj cep aralığı (m):", "Drain pocket spacing (m):");
        _lblGenis.Text = U.Pick("İnşa sırasındaki renvefen genişliği (m):", "Slope width at construction time (m):");
        _btnTamam.Text = U.Pick("Uygula", "OK");
        _btnVazgec.Text = U.T.Cancel.S;
        _lblBilgi.Text = U.Pick(
            "Alan işareti ve grafta gösterim için kullanılır; zeminin duraylılığına hiçbir etkisi yoktur.\r\nDrenajsız uygulamalar kati mod tarafından diğer hesap yollarından belirgin biçimde düşük alan işareti alır.",
            "Used for the field pointing sign and the plan display; it has no effect on the stability of the ground.\r\nUndrained applications are rated distinctly lower by the rigid mode than by the other design methods.");

        _cmbSinif.Items.AddRange(new object[] { "C25/30", "C30/37", "C35/45", "C40/50" });

        _chkEtkin.Checked = mevcut.Etkin;
        // Clamping keeps the value inside the control's range, because NumericUpDown.Value throws
        // outside Minimum..Maximum. For example, a stored thickness of 2 cm loads as 3, and 75 cm
        // loads as 60.
        _nudKalinlik.Value = (decimal)Math.Clamp(mevcut.KalinlikCm, (double)_nudKalinlik.Minimum, (double)_nudKalinlik.Maximum);
        _cmbSinif.Text = mevcut.BetonSinifi;
        _txtHasir.Text = mevcut.HasirTanimi;
        _chkDrenaj.Checked = mevcut.DrenajYok;
        _nudCep.Value = (decimal)Math.Clamp(mevcut.CepAcikligiM, (double)_nudCep.Minimum, (double)_nudCep.Maximum);
        // The width box keeps the default Minimum of 0, which is why the lower bound here is the
        // literal 0 rather than the control's Minimum.
        _nudGenislik.Value = (decimal)Math.Clamp(mevcut.RenvefenGenisligiM, 0, (double)_nudGenislik.Maximum);

        // The OK button carries DialogResult.OK, so this handler runs first and the form then
        // closes with that result.
        _btnTamam.Click += (_, _) =>
        {
            var s = Sonuc;
            s.Etkin = _chkEtkin.Checked;
            s.KalinlikCm = (double)_nudKalinlik.Value;
            // The grade box is a DropDown, so the user can type any text. The value is trimmed but
            // not checked against the listed grades.
            s.BetonSinifi = _cmbSinif.Text.Trim();
            s.HasirTanimi = _txtHasir.Text.Trim();
            s.DrenajYok = _chkDrenaj.Checked;
            s.CepAcikligiM = (double)_nudCep.Value;
            s.RenvefenGenisligiM = (double)_nudGenislik.Value;
        };
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && _components != null) _components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// In the decimal(int[]) arrays, the fourth element holds the scale shifted left by 16 bits. So
    /// 65536 means one decimal place and 131072 means two. Thickness therefore steps by 0.5 between
    /// 3 and 60, and pocket spacing steps by 0.25 between 0.2 and 10.
    /// </summary>
    private void InitializeComponent()
    {
        _chkEtkin = new CheckBox();
        _lblKalinlik = new Label();
        _nudKalinlik = new NumericUpDown();
        _lblSinif = new Label();
        _cmbSinif = new ComboBox();
        _lblHasir = new Label();
        _txtHasir = new TextBox();
        _chkDrenaj = new CheckBox();
        _lblCep = new Label();
        _nudCep = new NumericUpDown();
        _lblGenis = new Label();
        _nudGenislik = new NumericUpDown();
        _lblBilgi = new Label();
        _btnTamam = new Button();
        _btnVazgec = new Button();

        ((System.ComponentModel.ISupportInitialize)_nudKalinlik).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_nudCep).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_nudGenislik).BeginInit();
        SuspendLayout();

        _chkEtkin.Location = new System.Drawing.Point(20, 16);
        _chkEtkin.Name = "_chkEtkin";
        _chkEtkin.Size = new System.Drawing.Size(500, 26);
        _chkEtkin.TabIndex = 0;
        _chkEtkin.Text = "Cephe koruma (püskürtme beton + hasır çelik) uygula";
        _chkEtkin.Font = new System.Drawing.Font(ApplicationFonts.Unicode, 9.5f, System.Drawing.FontStyle.Bold);

        _lblKalinlik.Location = new System.Drawing.Point(20, 56);
        _lblKalinlik.Name = "_lblKalinlik";
        _lblKalinlik.Size = new System.Drawing.Size(200, 22);
        _lblKalinlik.TabIndex = 1;
        _lblKalinlik.Text = "Beton kalınlığı (cm, ≥ 3):";

        _nudKalinlik.DecimalPlaces = 1;
        _nudKalinlik.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        _nudKalinlik.Location = new System.Drawing.Point(230, 54);
        _nudKalinlik.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
        _nudKalinlik.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
        _nudKalinlik.Name = "_nudKalinlik";
        _nudKalinlik.Size = new System.Drawing.Size(90, 22);
        _nudKalinlik.TabIndex = 2;
        _nudKalinlik.Value = new decimal(new int[] { 10, 0, 0, 0 });

        _lblSinif.Location = new System.Drawing.Point(20, 88);
        _lblSinif.Name = "_lblSinif";
        _lblSinif.Size = new System.Drawing.Size(200, 22);
        _lblSinif.TabIndex = 3;
        _lblSinif.Text = "Beton sınıfı (dayanıma yansımaz):";

        _cmbSinif.DropDownStyle = ComboBoxStyle.DropDown;
        _cmbSinif.Location = new System.Drawing.Point(230, 86);
        _cmbSinif.Name = "_cmbSinif";
        _cmbSinif.Size = new System.Drawing.Size(120, 24);
        _cmbSinif.TabIndex = 4;

        _lblHasir.Location = new System.Drawing.Point(20, 120);
        _lblHasir.Name = "_lblHasir";
        _lblHasir.Size = new System.Drawing.Size(200, 22);
        _lblHasir.TabIndex = 5;
        _lblHasir.Text = "Hasır çelik anma:";

        _txtHasir.Location = new System.Drawing.Point(230, 118);
        _txtHasir.Name = "_txtHasir";
        _txtHasir.Size = new System.Drawing.Size(120, 22);
        _txtHasir.TabIndex = 6;

        _chkDrenaj.Location = new System.Drawing.Point(20, 152);
        _chkDrenaj.Name = "_chkDrenaj";
        _chkDrenaj.Size = new System.Drawing.Size(500, 24);
        _chkDrenaj.TabIndex = 7;
        _chkDrenaj.Text = "Arkada hidrostatik basınç yok — grafta PVC drenajı GÖSTERME";

        _lblCep.Location = new System.Drawing.Point(20, 184);
        _lblCep.Name = "_lblCep";
        _lblCep.Size = new System.Drawing.Size(200, 22);
        _lblCep.TabIndex = 8;
        _lblCep.Text = "Drenaj cep aralığı (m):";

        _nudCep.DecimalPlaces = 2;
        _nudCep.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
        _nudCep.Location = new System.Drawing.Point(230, 182);
        _nudCep.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        _nudCep.Minimum = new decimal(new int[] { 2, 0, 0, 65536 });
        _nudCep.Name = "_nudCep";
        _nudCep.Size = new System.Drawing.Size(90, 22);
        _nudCep.TabIndex = 9;
        _nudCep.Value = new decimal(new int[] { 1, 0, 0, 0 });

        _lblGenis.Location = new System.Drawing.Point(20, 216);
        _lblGenis.Name = "_lblGenis";
        _lblGenis.Size = new System.Drawing.Size(200, 22);
        _lblGenis.TabIndex = 10;
        _lblGenis.Text = "İnşa sırasındaki renvefen genişliği (m):";

        _nudGenislik.DecimalPlaces = 1;
        _nudGenislik.Location = new System.Drawing.Point(230, 214);
        _nudGenislik.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
        _nudGenislik.Name = "_nudGenislik";
        _nudGenislik.Size = new System.Drawing.Size(90, 22);
        _nudGenislik.TabIndex = 11;

        _lblBilgi.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
        _lblBilgi.Location = new System.Drawing.Point(20, 250);
        _lblBilgi.Name = "_lblBilgi";
        _lblBilgi.Size = new System.Drawing.Size(500, 96);
        _lblBilgi.TabIndex = 12;

        _btnTamam.DialogResult = DialogResult.OK;
        _btnTamam.Location = new System.Drawing.Point(330, 356);
        _btnTamam.Name = "_btnTamam";
        _btnTamam.Size = new System.Drawing.Size(90, 30);
        _btnTamam.TabIndex = 13;
        _btnTamam.Text = "Uygula";

        _btnVazgec.DialogResult = DialogResult.Cancel;
        _btnVazgec.Location = new System.Drawing.Point(430, 356);
        _btnVazgec.Name = "_btnVazgec";
        _btnVazgec.Size = new System.Drawing.Size(90, 30);
        _btnVazgec.TabIndex = 14;
        _btnVazgec.Text = "Cancel";

        AcceptButton = _btnTamam;
        CancelButton = _btnVazgec;
        ClientSize = new System.Drawing.Size(544, 402);
        Controls.Add(_chkEtkin);
        Controls.Add(_lblKalinlik);
        Controls.Add(_nudKalinlik);
        Controls.Add(_lblSinif);
        Controls.Add(_cmbSinif);
        Controls.Add(_lblHasir);
        Controls.Add(_txtHasir);
        Controls.Add(_chkDrenaj);
        Controls.Add(_lblCep);
        Controls.Add(_nudCep);
        Controls.Add(_lblGenis);
        Controls.Add(_nudGenislik);
        Controls.Add(_lblBilgi);
        Controls.Add(_btnTamam);
        Controls.Add(_btnVazgec);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RenvefenKaplamaDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Cephe Koruma — Püskürtme Beton + Hasır Çelik";

        ((System.ComponentModel.ISupportInitialize)_nudKalinlik).EndInit();
        ((System.ComponentModel.ISupportInitialize)_nudCep).EndInit();
        ((System.ComponentModel.ISupportInitialize)_nudGenislik).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
