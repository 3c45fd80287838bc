/*
 * Dialog that turns the extents of a drawing into a preview in working units for the unit the user
 * picks, and exposes the chosen multiplier as ScaleFactor. The constructor builds the controls,
 * fills the unit list and picks a starting unit from the size of the extents. Every change of unit
 * or of the custom scale text runs Refresh, which recomputes ScaleFactor and rewrites the colored
 * preview.
 */
using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System;
using System.Drawing;
using System.Windows.Forms;
using ama;

namespace Renvefen.Ui;

/// <summary>Lets the user choose the unit the drawings are laid out in and
/// previews the resulting size in working units.</summary>
public sealed class UnitScaleDialog : Form
{
    /// <summary>
    /// Raw extents in drawing units, fixed after construction; Refresh multiplies them by the
    /// current factor.
    /// </summary>
    private readonly double _extentX, _extentY;

    /// <summary>
    /// Set only by Refresh, so it always matches the current selection; for example, Centimeters
    /// gives 0.01.
    /// </summary>
    public double ScaleFactor { get; private set; } = 1.0;

    public UnitScaleDialog(double extentX, double extentY)
    {
        _extentX = extentX;
        _extentY = extentY;
        InitializeComponent();

        Text = Renvefen.Core.Uygulama.U.Pick("Working unit", apx.ach());
        _lblHead.Text = Renvefen.Core.Uygulama.U.Pick("Drawings are laid out in a working unit.", apx.aci());
        _cbUnit.Items.AddRange(new object[]
        {
            Renvefen.Core.Uygulama.U.Pick("Meters", apx.acj()),
            Renvefen.Core.Uygulama.U.Pick("Centimeters", apx.ack()),
            Renvefen.Core.Uygulama.U.Pick("Millimeters", apx.acl()),
            "Feet",
            Renvefen.Core.Uygulama.U.Pick("Inches", apx.acN()),
            Renvefen.Core.Uygulama.U.Pick("Custom", apx.acO())
        });
        _cbUnit.SelectedIndex = 0;
        _cbUnit.SelectedIndexChanged += OnUnitChanged;
        _lblScaleLabel.Text = Renvefen.Core.Uygulama.U.Pick("Scale:", apx.acP());
        _btnCancel.Text = Renvefen.Core.Uygulama.U.T.Cancel.S;

        // Large extents suggest drawings laid out in centimeters.
        if (Math.Max(extentX, extentY) > 2000)
            _cbUnit.SelectedIndex = 1;
        Refresh();
    }

    private void OnUnitChanged(object sender, EventArgs e) => Refresh();

    private void OnScaleChanged(object sender, EventArgs e) => Refresh();

    /// <summary>
    /// The new keyword hides Control.Refresh, so calls made inside this class update the preview
    /// instead of repainting; a caller holding the dialog as a Control reaches the base method.
    /// </summary>
    private new void Refresh()
    {
        // Index 5 is Custom, the only item whose factor comes from the text box.
        _txtScale.Enabled = _cbUnit.SelectedIndex == 5;
        double scale;
        // The cases follow the order of the list items: metres per foot is 0.3048 and per inch
        // 0.0254. For example, extents of 2500 x 800 select centimeters and preview as 25 x 8.
        switch (_cbUnit.SelectedIndex)
        {
            case 1: scale = 0.01; break;
            case 2: scale = 0.001; break;
            case 3: scale = 0.3048; break;
            case 4: scale = 0.0254; break;
            // Empty, non-numeric, zero or negative text gives 1.0.
            case 5: scale = ParsePositive(_txtScale.Text, 1.0); break;
            default: scale = 1.0; break;
        }
        ScaleFactor = scale;

        double extentX = _extentX * ScaleFactor;
        double extentY = _extentY * ScaleFactor;

        string verdict;
        Color tone;
        // The small check comes first, so 4000 x 0.2 is reported as too small. In millimeters, 100
        // x 30 gives 0.1 x 0.03, which is also too small.
        if (extentX < 2 || extentY < 0.5)
        {
            verdict = Renvefen.Core.Uygulama.U.Pick("Too small, the CPTu cone is invisible.", apx.acQ());
            tone = Color.FromArgb(170, 60, 40);
        }
        else if (extentX > 3000 || extentY > 1000)
        {
            verdict = Renvefen.Core.Uygulama.U.Pick("Too large, you will lose precision.", apx.acR());
            tone = Color.FromArgb(170, 60, 40);
        }
        else
        {
            verdict = Renvefen.Core.Uygulama.U.Pick("Comfortable.", apx.acS());
            tone = Color.FromArgb(40, 120, 70);
        }
        _lblPreview.ForeColor = tone;
        string line1 = Renvefen.Core.Uygulama.U.English
            ? $"{_extentX:0.0} x {_extentY:0.0} units become"
            : $"{_extentX:0.0} x {_extentY:0.0} birim, şuna dönüşür:";
        string line2 = Renvefen.Core.Uygulama.U.English
            ? $"{extentX:0.000} x {extentY:0.000} working units."
            : $"{extentX:0.000} x {extentY:0.000} çalışma birimi.";
        _lblPreview.Text =
            line1 + Environment.NewLine +
            line2 + Environment.NewLine + Environment.NewLine +
            verdict + Environment.NewLine + Environment.NewLine +
            Renvefen.Core.Uygulama.U.Pick("The default is cm to meter.", apx.acW()) +
            Renvefen.Core.Uygulama.U.Pick(apx.acw(), apx.acX()) +
            Renvefen.Core.Uygulama.U.Pick(apx.acx(), apx.acY());
    }

    /// <summary>
    /// NumberStyles.Float has no thousands separator, so "0,5" fails under a culture that uses a
    /// dot for decimals; the second try turns it into "0.5" and returns 0.5.
    /// </summary>
    private static double ParsePositive(string text, double fallback)
    {
        if (double.TryParse(text, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.CurrentCulture, out double v) && v > 0)
            return v;
        if (double.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out v) && v > 0)
            return v;
        return fallback;
    }

    #region Design

    private System.ComponentModel.IContainer components;
    private Label _lblHead, _lblScaleLabel, _lblPreview;
    private ComboBox _cbUnit;
    private TextBox _txtScale;
    private Button _btnOk, _btnCancel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The texts set here are overwritten by the constructor once this returns.
    /// </summary>
    private void InitializeComponent()
    {
        _lblHead = new Label();
        _cbUnit = new ComboBox();
        _lblScaleLabel = new Label();
        _txtScale = new TextBox();
        _lblPreview = new Label();
        _btnOk = new Button();
        _btnCancel = new Button();
        SuspendLayout();

        _lblHead.Font = new System.Drawing.Font(apx.K(), 10F, FontStyle.Bold);
        _lblHead.Location = new Point(20, 18);
        _lblHead.Name = apx.hr();
        _lblHead.Size = new Size(400, 22);
        _lblHead.TabIndex = 0;
        _lblHead.Text = "Drawings are laid out in a working unit.";

        _cbUnit.DropDownStyle = ComboBoxStyle.DropDownList;
        _cbUnit.Location = new Point(20, 48);
        _cbUnit.Name = apx.acy();
        _cbUnit.Size = new Size(280, 24);
        _cbUnit.TabIndex = 1;

        _lblScaleLabel.Location = new Point(310, 51);
        _lblScaleLabel.Name = apx.acZ();
        _lblScaleLabel.Size = new Size(56, 22);
        _lblScaleLabel.TabIndex = 2;
        _lblScaleLabel.Text = "Scale:";

        _txtScale.Location = new Point(366, 48);
        _txtScale.Name = apx.acz();
        _txtScale.Size = new Size(66, 22);
        _txtScale.TabIndex = 3;
        _txtScale.Text = "1";
        _txtScale.Enabled = false;
        _txtScale.TextChanged += OnScaleChanged;

        _lblPreview.Location = new Point(20, 88);
        _lblPreview.Name = apx.fk();
        _lblPreview.Size = new Size(412, 120);
        _lblPreview.TabIndex = 4;

        _btnOk.DialogResult = DialogResult.OK;
        _btnOk.Location = new Point(240, 218);
        _btnOk.Name = apx.bS();
        _btnOk.Size = new Size(90, 30);
        _btnOk.TabIndex = 5;
        _btnOk.Text = "OK";

        _btnCancel.DialogResult = DialogResult.Cancel;
        _btnCancel.Location = new Point(340, 218);
        _btnCancel.Name = apx.bO();
        _btnCancel.Size = new Size(90, 30);
        _btnCancel.TabIndex = 6;
        _btnCancel.Text = "Cancel";

        Size = new Size(460, 300);
        Controls.Add(_lblHead);
        Controls.Add(_cbUnit);
        Controls.Add(_lblScaleLabel);
        Controls.Add(_txtScale);
        Controls.Add(_lblPreview);
        Controls.Add(_btnOk);
        Controls.Add(_btnCancel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Name = apx.aDA();
        StartPosition = FormStartPosition.CenterParent;
        Text = "Working unit";
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
