/*
 * A modal form that asks for a surcharge pressure in kPa over a named region, with its captions
 * chosen in English or Turkish through U. The constructor fills the labels and seeds the text box
 * from the initial value. After the form closes, the caller reads Pressure, which parses whatever
 * the box holds at that moment. Nothing checks the value when OK is pressed. OK and Cancel close
 * the form through their DialogResult values.
 */
using Renvefen.Core;
using System.Globalization;
using Renvefen.Core.Uygulama;
namespace Renvefen.Ui;

public sealed class SurchargeDialog : Form
{
    private System.ComponentModel.IContainer? components;
    private Label lblInfo = null!;
    private Label lblPressure = null!;
    private TextBox txtPressure = null!;
    private Button btnOk = null!;
    private Button btnCancel = null!;

    /// <summary>
    /// regionLabel goes into the info text as it is, and initial is shown with two decimals in the
    /// current culture.
    /// </summary>
    public SurchargeDialog(string regionLabel, double initial)
    {
        // InitializeComponent must run first, because it creates the controls the following lines
        // write to; their default English texts are then replaced.
        InitializeComponent();
        Text = U.Pick("Surcharge (wheel load)", "Oturma Yükü");
        lblInfo.Text = (U.English ? "Adds a uniform pressure across " : "Tüm kenar üzerine tekdüze basınç uygular: ")
            + regionLabel + (U.English ? " — increases every slice load." : " — her şerit yükünü artırır.")
            + U.Pick(" Applied here as", " Burada")
            + U.Pick(" a uniform line load (kPa×m).", " tekdüze çizgisel yük (kPa×m) olarak uygulanır.");
        lblPressure.Text = U.Pick("Pressure (kPa):", "Basınç (kPa):");
        // The getter re-parses this text, so 12.3456 comes back as 12.35 unless edited.
        txtPressure.Text = initial.ToString("0.00", CultureInfo.CurrentCulture);
        btnCancel.Text = U.T.Cancel.S;
    }

    public double Pressure
    {
        get
        {
            string s = txtPressure.Text;
            // Current culture is tried first, so "2,5" reads as 2.5 under a comma-decimal culture;
            // the invariant retry with commas turned into dots accepts "2,5" or "2.5" in any
            // culture.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double v)) return v;
            if (double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
            // Unparseable text yields 0, meaning no surcharge, rather than an error.
            return 0; // default no overload
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Controls are created and placed between SuspendLayout and ResumeLayout, so layout runs once;
    /// FixedSingle keeps the 360×190 size.
    /// </summary>
    private void InitializeComponent()
    {
        lblInfo = new Label();
        lblPressure = new Label();
        txtPressure = new TextBox();
        btnOk = new Button();
        btnCancel = new Button();
        SuspendLayout();
        lblInfo.Location = new Point(14, 12);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new Size(320, 66);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "Surcharge";
        lblPressure.Location = new Point(14, 86);
        lblPressure.Name = "lblPressure";
        lblPressure.Size = new Size(160, 22);
        lblPressure.TabIndex = 1;
        lblPressure.Text = "Pressure (kPa):";
        txtPressure.Location = new Point(180, 83);
        txtPressure.Name = "txtPressure";
        txtPressure.Size = new Size(90, 22);
        txtPressure.TabIndex = 2;
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Location = new Point(160, 118);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(80, 26);
        btnOk.TabIndex = 3;
        btnOk.Text = "OK";
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(250, 118);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(80, 26);
        btnCancel.TabIndex = 4;
        btnCancel.Text = "Cancel";
        Size = new Size(360, 190);
        Controls.Add(lblInfo);
        Controls.Add(lblPressure);
        Controls.Add(txtPressure);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Name = "SurchargeDialog";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Surcharge (wheel load)";
        ResumeLayout(false);
        PerformLayout();
    }
}
