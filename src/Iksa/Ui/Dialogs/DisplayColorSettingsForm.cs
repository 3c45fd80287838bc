/*
 * Lets the user edit six drawing colors, each kept as a hex string on a private
 * DisplayColorSettings copy. The constructor binds each swatch button to a getter and setter pair
 * through AddRow. A click opens a ColorDialog, writes the picked color back as HTML hex and
 * repaints that one button. Defaults swaps in a new settings object and replays every stored
 * refresher. OK and Cancel only set DialogResult, and callers read the result through Settings.
 */
using Iksa.Core.Domain;

namespace Iksa.Ui.Dialogs;

/// <summary>
/// Dialog to pick the element colors of the drawing: pile, capping beam, waler,
/// diaphragm wall, anchor cable and anchor root (see <see cref="DisplayColorSettings"/>).
/// </summary>
public sealed class DisplayColorSettingsForm : Form
{
    private DisplayColorSettings _settings;
    private System.ComponentModel.IContainer components;
    private TableLayoutPanel _rootLayout;
    private Label _introLabel;
    private TableLayoutPanel _grid;
    private Label _pileLabel;
    private Button _pileBtn;
    private Label _capbeamLabel;
    private Button _capbeamBtn;
    private Label _walerLabel;
    private Button _walerBtn;
    private Label _diaphragmLabel;
    private Button _diaphragmBtn;
    private Label _cableLabel;
    private Button _cableBtn;
    private Label _rootLabel;
    private Button _rootBtn;
    private FlowLayoutPanel _buttonPanel;
    private Button _okBtn;
    private Button _cancelBtn;
    private Button _defaultsBtn;
    // For each color row: a refresh that re-applies the button color from its model.
    private readonly List<Action> _refreshers = new();

    public DisplayColorSettingsForm(DisplayColorSettings settings)
    {
        _settings = settings.Clone();
        InitializeComponent();
        // Each row: the button's own refresh + a click → color dialog → update model + refresh.
        AddRow(_pileBtn, () => _settings.PileColorHex, v => _settings.PileColorHex = v);
        AddRow(_capbeamBtn, () => _settings.CappingBeamColorHex, v => _settings.CappingBeamColorHex = v);
        AddRow(_walerBtn, () => _settings.WalerBeamColorHex, v => _settings.WalerBeamColorHex = v);
        AddRow(_diaphragmBtn, () => _settings.DiaphragmWallColorHex, v => _settings.DiaphragmWallColorHex = v);
        AddRow(_cableBtn, () => _settings.AnchorCableColorHex, v => _settings.AnchorCableColorHex = v);
        AddRow(_rootBtn, () => _settings.AnchorRootColorHex, v => _settings.AnchorRootColorHex = v);
        DilUygulayici.Uygula(this);
    }

    /// <summary>Wire a color-picker row: refresh the button, open the dialog on click.</summary>
    private void AddRow(Button button, Func<string> getHex, Action<string> setHex)
    {
        void Refresh()
        {
            var c = Theme.ParseColor(getHex(), Color.Gray);
            button.BackColor = c;
            button.ForeColor = Brightness(c);   // contrast so the swatch value is readable
            button.Text = getHex() + " ▾";
        }
        button.Click += (_, _) =>
        {
            using var dialog = new ColorDialog { Color = Theme.ParseColor(getHex(), Color.Gray), FullOpen = true, AnyColor = true };
            // Closing the picker without OK leaves both the model and the button unchanged.
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            setHex(Theme.ToHtmlColor(dialog.Color));
            Refresh();
        };
        // Each refresher reads the _settings field when it runs, so RefreshAll repaints the row
        // correctly even after Defaults has replaced the object.
        _refreshers.Add(Refresh);
        Refresh();
    }

    private void RefreshAll() { foreach (var r in _refreshers) r(); }

    /// <summary>Black text on light swatches, white text on dark ones.</summary>
    private static Color Brightness(Color c)
    {
        // This is weighted luma. Pure red (255,0,0) gives 76.2 and gets white text, while yellow
        // (255,255,0) gives 225.9 and gets black. A value of exactly 145 also gets white.
        if (!(0.299 * c.R + 0.587 * c.G + 0.114 * c.B > 145d)) return Color.White;
        return Color.Black;
    }

    private void OkBtn_Click(object sender, EventArgs e) => DialogResult = DialogResult.OK;
    private void CancelBtn_Click(object sender, EventArgs e) => DialogResult = DialogResult.Cancel;

    private void DefaultsBtn_Click(object sender, EventArgs e)
    {
        // A fresh instance carries the class's default colors. The rows show them only after
        // RefreshAll runs.
        _settings = new DisplayColorSettings();
        RefreshAll();
    }

    /// <summary>The chosen settings (cloned).</summary>
    public DisplayColorSettings Settings => _settings.Clone();

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private static void StyleRowLabel(Label label)
    {
        label.Dock = DockStyle.Fill;
        label.TextAlign = ContentAlignment.MiddleLeft;
        label.ForeColor = Color.FromArgb(31, 43, 55);
        label.Padding = new Padding(8, 0, 0, 0);
    }

    private static void StyleSwatchButton(Button button)
    {
        button.Dock = DockStyle.Fill;
        button.Margin = new Padding(10, 6, 10, 6);
        button.FlatStyle = FlatStyle.Flat;
        button.Cursor = Cursors.Hand;
        button.TextAlign = ContentAlignment.MiddleCenter;
        button.FlatAppearance.BorderColor = Color.FromArgb(215, 222, 231);
    }

    /// <summary>
    /// Layout is suspended while the root, grid and button panel are filled in, then resumed at the
    /// end. Because the button bar flows right to left, OK is added first and sits rightmost, with
    /// Cancel and then Defaults to its left.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _rootLayout = new TableLayoutPanel();
        _introLabel = new Label();
        _grid = new TableLayoutPanel();
        _buttonPanel = new FlowLayoutPanel();
        _okBtn = new Button();
        _cancelBtn = new Button();
        _defaultsBtn = new Button();
        _pileLabel = new Label();
        _pileBtn = new Button();
        _capbeamLabel = new Label();
        _capbeamBtn = new Button();
        _walerLabel = new Label();
        _walerBtn = new Button();
        _diaphragmLabel = new Label();
        _diaphragmBtn = new Button();
        _cableLabel = new Label();
        _cableBtn = new Button();
        _rootLabel = new Label();
        _rootBtn = new Button();
        _rootLayout.SuspendLayout();
        _grid.SuspendLayout();
        _buttonPanel.SuspendLayout();
        SuspendLayout();

        _rootLayout.Dock = DockStyle.Fill;
        _rootLayout.ColumnCount = 1;
        _rootLayout.RowCount = 3;
        _rootLayout.Padding = new Padding(18);
        _rootLayout.BackColor = Color.FromArgb(241, 244, 248);
        _rootLayout.Location = new Point(0, 0);
        _rootLayout.Size = new Size(570, 410);
        _rootLayout.Name = "";
        _rootLayout.TabIndex = 0;
        _rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50f));
        _rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
        _rootLayout.Controls.Add(_introLabel, 0, 0);
        _rootLayout.Controls.Add(_grid, 0, 1);
        _rootLayout.Controls.Add(_buttonPanel, 0, 2);

        _introLabel.Text = "";
        _introLabel.Dock = DockStyle.Fill;
        _introLabel.ForeColor = Color.FromArgb(94, 107, 121);
        _introLabel.TextAlign = ContentAlignment.MiddleLeft;
        _introLabel.Location = new Point(21, 18);
        _introLabel.Size = new Size(528, 50);
        _introLabel.Name = "";
        _introLabel.TabIndex = 0;

        _grid.Dock = DockStyle.Fill;
        _grid.ColumnCount = 2;
        _grid.RowCount = 6;
        _grid.Padding = new Padding(8);
        _grid.BackColor = Color.White;
        _grid.Location = new Point(21, 71);
        _grid.Size = new Size(528, 264);
        _grid.Name = "";
        _grid.TabIndex = 1;
        _grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58f));
        _grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42f));
        for (int i = 0; i < 6; i++)
            _grid.RowStyles.Add(new RowStyle(SizeType.Percent, 16.666666f));
        _grid.Controls.Add(_pileLabel, 0, 0);
        _grid.Controls.Add(_pileBtn, 1, 0);
        _grid.Controls.Add(_capbeamLabel, 0, 1);
        _grid.Controls.Add(_capbeamBtn, 1, 1);
        _grid.Controls.Add(_walerLabel, 0, 2);
        _grid.Controls.Add(_walerBtn, 1, 2);
        _grid.Controls.Add(_diaphragmLabel, 0, 3);
        _grid.Controls.Add(_diaphragmBtn, 1, 3);
        _grid.Controls.Add(_cableLabel, 0, 4);
        _grid.Controls.Add(_cableBtn, 1, 4);
        _grid.Controls.Add(_rootLabel, 0, 5);
        _grid.Controls.Add(_rootBtn, 1, 5);

        _pileLabel.Text = "";
        StyleRowLabel(_pileLabel);
        _pileLabel.Name = "";
        StyleSwatchButton(_pileBtn);
        _pileBtn.Name = "";

        _capbeamLabel.Text = "";
        StyleRowLabel(_capbeamLabel);
        _capbeamLabel.Name = "";
        StyleSwatchButton(_capbeamBtn);
        _capbeamBtn.Name = "";

        _walerLabel.Text = "";
        StyleRowLabel(_walerLabel);
        _walerLabel.Name = "";
        StyleSwatchButton(_walerBtn);
        _walerBtn.Name = "";

        _diaphragmLabel.Text = "";
        StyleRowLabel(_diaphragmLabel);
        _diaphragmLabel.Name = "";
        StyleSwatchButton(_diaphragmBtn);
        _diaphragmBtn.Name = "";

        _cableLabel.Text = "";
        StyleRowLabel(_cableLabel);
        _cableLabel.Name = "";
        StyleSwatchButton(_cableBtn);
        _cableBtn.Name = "";

        _rootLabel.Text = "";
        StyleRowLabel(_rootLabel);
        _rootLabel.Name = "";
        StyleSwatchButton(_rootBtn);
        _rootBtn.Name = "";

        _buttonPanel.Dock = DockStyle.Fill;
        _buttonPanel.FlowDirection = FlowDirection.RightToLeft;
        _buttonPanel.WrapContents = false;
        _buttonPanel.Padding = new Padding(0, 8, 0, 0);
        _buttonPanel.Location = new Point(21, 341);
        _buttonPanel.Size = new Size(528, 46);
        _buttonPanel.Name = "";
        _buttonPanel.TabIndex = 2;
        _buttonPanel.Controls.Add(_okBtn);
        _buttonPanel.Controls.Add(_cancelBtn);
        _buttonPanel.Controls.Add(_defaultsBtn);

        _okBtn.Text = "";
        _okBtn.AutoSize = true;
        _okBtn.MinimumSize = new Size(112, 34);
        _okBtn.FlatStyle = FlatStyle.Flat;
        _okBtn.BackColor = Color.FromArgb(31, 92, 132);
        _okBtn.ForeColor = Color.White;
        _okBtn.Padding = new Padding(10, 2, 10, 2);
        _okBtn.Cursor = Cursors.Hand;
        _okBtn.Margin = new Padding(4);
        _okBtn.Location = new Point(418, 11);
        _okBtn.Size = new Size(112, 34);
        _okBtn.Name = "";
        _okBtn.TabIndex = 0;
        _okBtn.FlatAppearance.BorderColor = Color.FromArgb(31, 92, 132);
        _okBtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(22, 67, 97);
        _okBtn.Click += OkBtn_Click;

        _cancelBtn.Text = "";
        _cancelBtn.AutoSize = true;
        _cancelBtn.MinimumSize = new Size(112, 34);
        _cancelBtn.FlatStyle = FlatStyle.Flat;
        _cancelBtn.BackColor = Color.White;
        _cancelBtn.ForeColor = Color.FromArgb(31, 43, 55);
        _cancelBtn.Padding = new Padding(10, 2, 10, 2);
        _cancelBtn.Cursor = Cursors.Hand;
        _cancelBtn.Margin = new Padding(4);
        _cancelBtn.Location = new Point(298, 11);
        _cancelBtn.Size = new Size(112, 34);
        _cancelBtn.Name = "";
        _cancelBtn.TabIndex = 1;
        _cancelBtn.FlatAppearance.BorderColor = Color.FromArgb(215, 222, 231);
        _cancelBtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 241, 246);
        _cancelBtn.Click += CancelBtn_Click;

        _defaultsBtn.Text = "";
        _defaultsBtn.AutoSize = true;
        _defaultsBtn.MinimumSize = new Size(112, 34);
        _defaultsBtn.FlatStyle = FlatStyle.Flat;
        _defaultsBtn.BackColor = Color.White;
        _defaultsBtn.ForeColor = Color.FromArgb(31, 43, 55);
        _defaultsBtn.Padding = new Padding(10, 2, 10, 2);
        _defaultsBtn.Cursor = Cursors.Hand;
        _defaultsBtn.Margin = new Padding(4);
        _defaultsBtn.Location = new Point(152, 11);
        _defaultsBtn.Size = new Size(142, 34);
        _defaultsBtn.Name = "";
        _defaultsBtn.TabIndex = 2;
        _defaultsBtn.FlatAppearance.BorderColor = Color.FromArgb(215, 222, 231);
        _defaultsBtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 241, 246);
        _defaultsBtn.Click += DefaultsBtn_Click;

        Font = new Font(Font.FontFamily, 9.5f);
        BackColor = Color.FromArgb(241, 244, 248);
        ForeColor = Color.FromArgb(31, 43, 55);
        StartPosition = FormStartPosition.CenterParent;
        Text = "";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        ClientSize = new Size(570, 410);
        AcceptButton = _okBtn;
        CancelButton = _cancelBtn;
        Controls.Add(_rootLayout);
        Name = "";
        _buttonPanel.ResumeLayout(false);
        _buttonPanel.PerformLayout();
        _grid.ResumeLayout(false);
        _rootLayout.ResumeLayout(false);
        _rootLayout.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
