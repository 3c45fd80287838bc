using Renvefen.Core;
using Renvefen.Core.Uygulama;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renvefen.Ui;

/// <summary>
/// Designer half of <see cref="MaterialLibraryDialog"/> — the component container and widget
/// construction.
/// </summary>
public partial class MaterialLibraryDialog
{
    private System.ComponentModel.IContainer components = null;
    private ListView _list = null!;
    private ColumnHeader colName = null!;
    private ColumnHeader colKind = null!;
    private ColumnHeader colGamma = null!;
    private ColumnHeader colGammaSat = null!;
    private ColumnHeader colPhi = null!;
    private ColumnHeader colC = null!;
    private ColumnHeader colCu = null!;
    private ColumnHeader colK = null!;
    private Panel _pnlTop = null!;
    private Label _lblCount = null!;
    private Label _lblFilter = null!;
    private TextBox _txtFilter = null!;
    private ComboBox _cboKind = null!;
    private Panel _pnlBottom = null!;
    private Label _lblDetail = null!;
    private Label _lblWarn = null!;
    private Panel _pnlButtons = null!;
    private Button _btnOk = null!;
    private Button _btnCancel = null!;
    private Label _lblMulti = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
        _list = new ListView(); colName = new ColumnHeader(); colKind = new ColumnHeader(); colGamma = new ColumnHeader(); colGammaSat = new ColumnHeader(); colPhi = new ColumnHeader(); colC = new ColumnHeader(); colCu = new ColumnHeader(); colK = new ColumnHeader();
        _pnlTop = new Panel(); _lblCount = new Label(); _lblFilter = new Label(); _txtFilter = new TextBox(); _cboKind = new ComboBox();
        _pnlBottom = new Panel(); _lblDetail = new Label(); _lblWarn = new Label();
        _pnlButtons = new Panel(); _btnOk = new Button(); _btnCancel = new Button(); _lblMulti = new Label();
        _pnlTop.SuspendLayout(); _pnlBottom.SuspendLayout(); _pnlButtons.SuspendLayout(); SuspendLayout();

        // list fills the dialog
        _list.Columns.AddRange(new ColumnHeader[] { colName, colKind, colGamma, colGammaSat, colPhi, colC, colCu, colK });
        _list.Dock = DockStyle.Fill; _list.FullRowSelect = true; _list.GridLines = true; _list.Location = new Point(0, 76);
        _list.MultiSelect = true; _list.Name = C.ListZemin; _list.Size = new Size(904, 385); _list.TabIndex = 0;
        _list.View = View.Details; _list.SelectedIndexChanged += new EventHandler(OnDetail); _list.DoubleClick += new EventHandler(OnDoubleClick);
        colName.Text = I.C14; colName.Width = 300;
        colKind.Text = I.C5; colKind.Width = 60;
        colGamma.Text = I.C45; colGamma.Width = 60;
        colGammaSat.Text = I.C46; colGammaSat.Width = 60;
        colPhi.Text = I.C47; colPhi.Width = 55;
        colC.Text = I.C48; colC.Width = 60;
        colCu.Text = I.C49; colCu.Width = 60;
        colK.Text = I.C50; colK.Width = 90;

        // top: filter + kind filter
        _pnlTop.Controls.Add(_lblCount); _pnlTop.Controls.Add(_lblFilter); _pnlTop.Controls.Add(_txtFilter); _pnlTop.Controls.Add(_cboKind);
        _pnlTop.Dock = DockStyle.Top; _pnlTop.Location = new Point(0, 0); _pnlTop.Name = C.PanelTop; _pnlTop.Padding = new Padding(14, 10, 14, 6);
        _pnlTop.Size = new Size(904, 76); _pnlTop.TabIndex = 1;
        _lblCount.ForeColor = Color.FromArgb(90, 88, 84); _lblCount.Location = new Point(14, 6); _lblCount.Name = C.L3; _lblCount.Size = new Size(860, 20); _lblCount.TabIndex = 0;
        _lblCount.Text = I.C77;
        _lblFilter.Location = new Point(14, 40); _lblFilter.Name = C.L; _lblFilter.Size = new Size(34, 22); _lblFilter.TabIndex = 1; _lblFilter.Text = I.C57;
        _txtFilter.Location = new Point(52, 37); _txtFilter.Name = C.Txt; _txtFilter.Size = new Size(300, 22); _txtFilter.TabIndex = 2; _txtFilter.TextChanged += new EventHandler(OnFilterChanged);
        _cboKind.DropDownStyle = ComboBoxStyle.DropDownList; _cboKind.Location = new Point(366, 36); _cboKind.Name = C.Cbo2; _cboKind.Size = new Size(140, 24); _cboKind.TabIndex = 3;

        // bottom: detail + warning + buttons
        _pnlBottom.Controls.Add(_pnlButtons); _pnlBottom.Controls.Add(_lblWarn); _pnlBottom.Controls.Add(_lblDetail);
        _pnlBottom.Dock = DockStyle.Bottom; _pnlBottom.Location = new Point(0, 461); _pnlBottom.Name = C.PanelAlt; _pnlBottom.Padding = new Padding(14, 6, 14, 10);
        _pnlBottom.Size = new Size(904, 120); _pnlBottom.TabIndex = 2;
        _lblDetail.Dock = DockStyle.Top; _lblDetail.ForeColor = Color.FromArgb(70, 68, 64); _lblDetail.Location = new Point(14, 6); _lblDetail.Name = C.L0; _lblDetail.Size = new Size(876, 34); _lblDetail.TabIndex = 2;
        _lblWarn.Dock = DockStyle.Top; _lblWarn.ForeColor = Color.FromArgb(150, 70, 40); _lblWarn.Location = new Point(14, 40); _lblWarn.Name = C.L4; _lblWarn.Size = new Size(876, 32); _lblWarn.TabIndex = 1;
        _pnlButtons.Controls.Add(_btnOk); _pnlButtons.Controls.Add(_btnCancel); _pnlButtons.Controls.Add(_lblMulti);
        _pnlButtons.Dock = DockStyle.Bottom; _pnlButtons.Location = new Point(14, 68); _pnlButtons.Name = C.PanelIcs; _pnlButtons.Size = new Size(876, 42); _pnlButtons.TabIndex = 0;
        _btnOk.DialogResult = DialogResult.OK; _btnOk.Location = new Point(0, 6); _btnOk.Name = C.PanelButton6; _btnOk.Size = new Size(120, 30); _btnOk.TabIndex = 0; _btnOk.Text = I.C78; _btnOk.Click += new EventHandler(OnAccept);
        _btnCancel.DialogResult = DialogResult.Cancel; _btnCancel.Location = new Point(128, 6); _btnCancel.Name = C.PanelBtn4; _btnCancel.Size = new Size(100, 30); _btnCancel.TabIndex = 1; _btnCancel.Text = I.Cancel;
        _lblMulti.ForeColor = Color.FromArgb(130, 128, 122); _lblMulti.Location = new Point(250, 12); _lblMulti.Name = C.WAdd1; _lblMulti.Size = new Size(400, 20); _lblMulti.TabIndex = 2; _lblMulti.Text = I.C79;

        Size = new Size(920, 620); Controls.Add(_list); Controls.Add(_pnlTop); Controls.Add(_pnlBottom);
        FormBorderStyle = FormBorderStyle.Sizable; MinimumSize = new Size(760, 480); Name = C.DialogList; StartPosition = FormStartPosition.CenterParent;
        Text = I.End;
        _pnlTop.ResumeLayout(false); _pnlTop.PerformLayout(); _pnlButtons.ResumeLayout(false); _pnlBottom.ResumeLayout(false); ResumeLayout(false);
    }

    #endregion
}
