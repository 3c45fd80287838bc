/*
 * Lets the user pick which parts an export includes, and shows the cost and a warning for that
 * choice. The constructor builds the controls, enables or disables boxes for the action, loads the
 * default flags and fills the summary labels. After that, every box change and button click
 * follows the same path: the boxes are read into ExportFlags by ReadOptions, priced by
 * CostItems.Total, and shown as the total and warning labels. OK repeats the warning test and may
 * ask for confirmation before storing the flags. Cancel closes through CancelButton with
 * DialogResult.Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dialogs;
using GarbeRia;
using GarbeRia.Resources;

namespace Estimating;

/// <summary>
/// Modal picker for export flags. Options is replaced only when the user accepts with OK.
/// </summary>
internal class EstimateForm : Form
{
    /// <summary>
    /// Set once in the constructor, it chooses the window title, the info text and which advanced
    /// boxes are enabled.
    /// </summary>
    private readonly FileAction _action;
    /// <summary>
    /// The form only reads this object: Floors and Rooms for the info label, and the cost fields
    /// through Total on every summary refresh.
    /// </summary>
    private readonly CostItems _costs;

    private IContainer components;
    private Label _lblTitle;
    private Label _lblInfo;
    private Label _lblDescription;
    private GroupBox _grpBasic;
    private CheckBox _chkSummary;
    private CheckBox _chkProject;
    private CheckBox _chkCoordinates;
    private CheckBox _chkNotes;
    private CheckBox _chkLoads;
    private CheckBox _chkDetails;
    private GroupBox _grpAdvanced;
    private CheckBox _chkCharts;
    private CheckBox _chkRevisions;
    private CheckBox _chkMaterials;
    private CheckBox _chkFormulas;
    private CheckBox _chkComments;
    private CheckBox _chkLinks;
    private CheckBox _chkHeaders;
    private CheckBox _chkFooters;
    private CheckBox _chkAppendix;
    private Label _lblTotal;
    private Label _lblWarning;
    private Button _btnReset;
    private Button _btnSelectAll;
    private Button _btnClearAdvanced;
    private Button _btnOk;
    private Button _btnCancel;

    /// <summary>
    /// Until OK is accepted, this holds CreateAllEnabled as returned, not passed through
    /// ReadOptions. It can therefore differ from what the boxes show.
    /// </summary>
    public ExportFlags Options { get; private set; } = ExportFlags.CreateAllEnabled();

    public EstimateForm(FileAction action, CostItems costs)
    {
        _action = action;
        _costs = costs;
        InitializeComponent();
        // ApplyAction must run before LoadOptions, which leaves any disabled box unchecked. The
        // closing UpdateSummary sets the labels even if no box changed.
        ApplyAction();
        LoadOptions(ExportFlags.CreateAllEnabled());
        UpdateSummary();
        Lang.Register(this);
    }

    private void ApplyAction()
    {
        // The discard arm covers every value other than Standard and Advanced, including values
        // cast from integers the enum does not name.
        var actionName = _action switch
        {
            FileAction.Standard => Messages.bCn(),
            FileAction.Advanced => Messages.sW(),
            _ => Messages.apE(),
        };
        Text = Messages.sF() + actionName;
        // The pieces are joined before translation, so Lang.Translate sees the whole sentence with
        // the floor and room counts already in it.
        _lblInfo.Text = Lang.Translate($"{actionName}{Messages.HN()}{_costs.Floors}{Messages.bCO()}{_costs.Rooms}{Messages.bCo()}");

        // The enum's zero value disables charts, revisions, materials and links; only Advanced
        // disables the appendix.
        var advanced = _action != default(FileAction);
        _chkCharts.Enabled = advanced;
        _chkRevisions.Enabled = advanced;
        _chkMaterials.Enabled = advanced;
        _chkLinks.Enabled = advanced;
        // The appendix stays enabled for every action except Advanced, including values that fall
        // to the switch's discard arm.
        _chkAppendix.Enabled = _action != FileAction.Advanced;
    }

    /// <summary>
    /// A disabled box counts as false even if it is checked, so the total and Options ignore it.
    /// </summary>
    private ExportFlags ReadOptions() => new()
    {
        IncludeSummary = _chkSummary.Checked,
        IncludeProject = _chkProject.Checked,
        IncludeCoordinates = _chkCoordinates.Checked,
        IncludeNotes = _chkNotes.Checked,
        IncludeLoads = _chkLoads.Checked,
        IncludeDetails = _chkDetails.Checked,
        IncludeCharts = _chkCharts.Enabled && _chkCharts.Checked,
        IncludeRevisions = _chkRevisions.Enabled && _chkRevisions.Checked,
        IncludeMaterials = _chkMaterials.Enabled && _chkMaterials.Checked,
        IncludeFormulas = _chkFormulas.Checked,
        IncludeComments = _chkComments.Checked,
        IncludeLinks = _chkLinks.Enabled && _chkLinks.Checked,
        IncludeHeaders = _chkHeaders.Checked,
        IncludeFooters = _chkFooters.Checked,
        IncludeAppendix = _chkAppendix.Enabled && _chkAppendix.Checked,
    };

    /// <summary>
    /// Every assignment raises CheckedChanged, so UpdateSummary also runs against a half-loaded
    /// state. Callers finish with their own UpdateSummary.
    /// </summary>
    private void LoadOptions(ExportFlags options)
    {
        _chkSummary.Checked = options.IncludeSummary;
        _chkProject.Checked = options.IncludeProject;
        _chkCoordinates.Checked = options.IncludeCoordinates;
        _chkNotes.Checked = options.IncludeNotes;
        _chkLoads.Checked = options.IncludeLoads;
        _chkDetails.Checked = options.IncludeDetails;
        // ANDing with Enabled keeps a disabled box unchecked even when the flags ask for it. A box
        // the user cannot reach never shows a check that ReadOptions would ignore.
        _chkCharts.Checked = _chkCharts.Enabled && options.IncludeCharts;
        _chkRevisions.Checked = _chkRevisions.Enabled && options.IncludeRevisions;
        _chkMaterials.Checked = _chkMaterials.Enabled && options.IncludeMaterials;
        _chkFormulas.Checked = options.IncludeFormulas;
        _chkComments.Checked = options.IncludeComments;
        _chkLinks.Checked = _chkLinks.Enabled && options.IncludeLinks;
        _chkHeaders.Checked = options.IncludeHeaders;
        _chkFooters.Checked = options.IncludeFooters;
        _chkAppendix.Checked = _chkAppendix.Enabled && options.IncludeAppendix;
    }

    /// <summary>
    /// Shared by all fifteen boxes, so any single click recomputes the total and warning from the
    /// complete set of boxes.
    /// </summary>
    private void OnOptionChanged(object? sender, EventArgs e) => UpdateSummary();

    private void UpdateSummary()
    {
        var options = ReadOptions();
        // With only the basic boxes checked, Total adds nothing and the label shows 0.
        var total = _costs.Total(options);
        // Formatting uses the fixed culture named by Messages.bN(), not the user's current
        // culture.
        _lblTotal.Text = Lang.Translate(Messages.aki() + total.ToString(Messages.cg(), CultureInfo.GetCultureInfo(Messages.bN())) + Messages.JK());
        // Same rule as in OnOkClick; change both together. A total of 499999 with links and
        // revisions off stays green, and 500000 shows the warning.
        var heavy = total >= 500000L || options.IncludeLinks || options.IncludeRevisions;
        _lblWarning.Text = Lang.Translate(heavy ? Messages.aoj() : Messages.Rb());
        // The colour follows the same test as the text, so a red label always carries the warning
        // message.
        _lblWarning.ForeColor = heavy ? Color.Firebrick : Color.SeaGreen;
    }

    private void OnResetClick(object? sender, EventArgs e)
    {
        // Reloads the same defaults the constructor uses, with disabled boxes again forced off.
        LoadOptions(ExportFlags.CreateAllEnabled());
        UpdateSummary();
    }

    private void OnSelectAllClick(object? sender, EventArgs e)
    {
        // Every flag is true here, but LoadOptions still leaves disabled boxes unchecked. On an
        // action with charts disabled, Select All therefore never adds BaseCost.
        var all = new ExportFlags
        {
            IncludeSummary = true,
            IncludeProject = true,
            IncludeCoordinates = true,
            IncludeNotes = true,
            IncludeLoads = true,
            IncludeDetails = true,
            IncludeCharts = true,
            IncludeRevisions = true,
            IncludeMaterials = true,
            IncludeFormulas = true,
            IncludeComments = true,
            IncludeLinks = true,
            IncludeHeaders = true,
            IncludeFooters = true,
            IncludeAppendix = true,
        };
        LoadOptions(all);
        UpdateSummary();
    }

    /// <summary>
    /// Clears only the advanced group and leaves the basic boxes as they are.
    /// </summary>
    private void OnClearAdvancedClick(object? sender, EventArgs e)
    {
        // Disabled boxes are assigned too. They are already unchecked, so this changes nothing for
        // them.
        _chkCharts.Checked = false;
        _chkRevisions.Checked = false;
        _chkMaterials.Checked = false;
        _chkFormulas.Checked = false;
        _chkComments.Checked = false;
        _chkLinks.Checked = false;
        _chkHeaders.Checked = false;
        _chkFooters.Checked = false;
        _chkAppendix.Checked = false;
        // CheckedChanged fires only on an actual change. This call refreshes the labels even when
        // every advanced box was already clear.
        UpdateSummary();
    }

    private void OnOkClick(object? sender, EventArgs e)
    {
        // The flags come from the boxes at the moment of the click, so a disabled but checked box
        // still counts as false.
        var options = ReadOptions();
        var total = _costs.Total(options);
        // The total is recomputed from the boxes rather than read from the label. No is the
        // default button, so Enter on the warning declines. Any answer but Yes keeps the dialog
        // open and Options unchanged.
        if (total >= 500000L || options.IncludeLinks || options.IncludeRevisions)
        {
            var answer = MessageDialogs.ShowMessage(this,
                Lang.Translate(Messages.bCP() + total.ToString(Messages.cg(), CultureInfo.GetCultureInfo(Messages.bN())) + Messages.bCp()),
                Lang.Translate(Messages.Qk()),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (answer != DialogResult.Yes) return;
        }
        // Options is assigned before DialogResult, so the caller sees the new flags once the modal
        // call returns.
        Options = options;
        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        // Only the components container is released here; controls in Controls are disposed by the
        // base Form.
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sets position, size and caption in one call for the controls that need all three.
    /// </summary>
    private static void Place(Control control, int left, int top, int width, int height, string text)
    {
        control.Location = new Point(left, top);
        control.Size = new Size(width, height);
        control.Text = text;
    }

    /// <summary>
    /// Handlers are attached after the layout code, so the constructor's calls are the first to
    /// raise CheckedChanged. AcceptButton makes Enter run the same confirmation as clicking OK.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _lblTitle = new Label();
        _lblInfo = new Label();
        _lblDescription = new Label();
        _grpBasic = new GroupBox();
        _chkSummary = new CheckBox();
        _chkProject = new CheckBox();
        _chkCoordinates = new CheckBox();
        _chkNotes = new CheckBox();
        _chkLoads = new CheckBox();
        _chkDetails = new CheckBox();
        _grpAdvanced = new GroupBox();
        _chkCharts = new CheckBox();
        _chkRevisions = new CheckBox();
        _chkMaterials = new CheckBox();
        _chkFormulas = new CheckBox();
        _chkComments = new CheckBox();
        _chkLinks = new CheckBox();
        _chkHeaders = new CheckBox();
        _chkFooters = new CheckBox();
        _chkAppendix = new CheckBox();
        _lblTotal = new Label();
        _lblWarning = new Label();
        _btnReset = new Button();
        _btnSelectAll = new Button();
        _btnClearAdvanced = new Button();
        _btnOk = new Button();
        _btnCancel = new Button();
        _grpBasic.SuspendLayout();
        _grpAdvanced.SuspendLayout();
        SuspendLayout();

        _lblTitle.AutoSize = true;
        _lblTitle.Font = new Font(Messages.BCk(), 14f, FontStyle.Bold);
        _lblTitle.ForeColor = Color.FromArgb(31, 52, 78);
        _lblTitle.Location = new Point(20, 14);
        _lblTitle.Text = Messages.sG();

        _lblInfo.AutoSize = true;
        _lblInfo.Font = new Font(Messages.BCk(), 10f, FontStyle.Bold);
        _lblInfo.Location = new Point(22, 47);

        _lblDescription.Font = new Font(Messages.k(), 9.5f);
        _lblDescription.ForeColor = Color.DimGray;
        Place(_lblDescription, 22, 70, 796, 34, Messages.aXa());

        _grpBasic.Controls.AddRange(new Control[] { _chkSummary, _chkProject, _chkCoordinates, _chkNotes, _chkLoads, _chkDetails });
        _grpBasic.Font = new Font(Messages.BCk(), 10f, FontStyle.Bold);
        Place(_grpBasic, 20, 108, 800, 128, Messages.NU());
        _grpBasic.TabStop = false;

        Place(_chkSummary, 16, 28, 370, 24, Messages.aIP());
        Place(_chkProject, 400, 28, 380, 24, Messages.aJC());
        Place(_chkCoordinates, 16, 62, 370, 24, Messages.aau());
        Place(_chkNotes, 400, 62, 380, 24, Messages.yO());
        Place(_chkLoads, 16, 96, 370, 24, Messages.aHT());
        Place(_chkDetails, 400, 96, 380, 24, Messages.anJ());

        _grpAdvanced.Controls.AddRange(new Control[] { _chkCharts, _chkRevisions, _chkMaterials, _chkFormulas, _chkComments, _chkLinks, _chkHeaders, _chkFooters, _chkAppendix });
        _grpAdvanced.Font = new Font(Messages.BCk(), 10f, FontStyle.Bold);
        Place(_grpAdvanced, 20, 242, 800, 183, Messages.axM());
        _grpAdvanced.TabStop = false;

        Place(_chkCharts, 16, 27, 370, 23, Messages.Qi());
        Place(_chkRevisions, 400, 27, 390, 23, Messages.Qg());
        Place(_chkMaterials, 16, 58, 370, 23, Messages.Qj());
        Place(_chkFormulas, 400, 58, 390, 23, Messages.sS());
        Place(_chkComments, 16, 89, 370, 23, Messages.aEa());
        Place(_chkLinks, 400, 89, 390, 23, Messages.aEh());
        Place(_chkHeaders, 16, 120, 370, 23, Messages.NJ());
        Place(_chkFooters, 400, 120, 390, 23, Messages.Qd());
        Place(_chkAppendix, 16, 151, 500, 23, Messages.yM());

        _lblTotal.Font = new Font(Messages.BCk(), 10f, FontStyle.Bold);
        _lblTotal.Location = new Point(22, 435);
        _lblTotal.Size = new Size(796, 22);

        _lblWarning.Font = new Font(Messages.k(), 9.5f);
        _lblWarning.Location = new Point(22, 460);
        _lblWarning.Size = new Size(796, 34);

        Place(_btnReset, 20, 512, 146, 36, Messages.awv());
        _btnReset.Click += OnResetClick;

        Place(_btnSelectAll, 174, 512, 128, 36, Messages.yS());
        _btnSelectAll.Click += OnSelectAllClick;

        Place(_btnClearAdvanced, 310, 512, 154, 36, Messages.Or());
        _btnClearAdvanced.Click += OnClearAdvancedClick;

        _btnOk.BackColor = Color.FromArgb(31, 105, 172);
        _btnOk.ForeColor = Color.White;
        Place(_btnOk, 590, 512, 126, 36, Messages.rj());
        _btnOk.UseVisualStyleBackColor = false;
        _btnOk.Click += OnOkClick;

        _btnCancel.DialogResult = DialogResult.Cancel;
        Place(_btnCancel, 724, 512, 96, 36, Messages.axk());

        foreach (var box in new[] { _chkSummary, _chkProject, _chkCoordinates, _chkNotes, _chkLoads, _chkDetails, _chkCharts, _chkRevisions, _chkMaterials, _chkFormulas, _chkComments, _chkLinks, _chkHeaders, _chkFooters, _chkAppendix })
            box.CheckedChanged += OnOptionChanged;

        AcceptButton = _btnOk;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        CancelButton = _btnCancel;
        ClientSize = new Size(840, 565);
        Controls.AddRange(new Control[] { _lblTitle, _lblInfo, _lblDescription, _grpBasic, _grpAdvanced, _lblTotal, _lblWarning, _btnReset, _btnSelectAll, _btnClearAdvanced, _btnOk, _btnCancel });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        _grpBasic.ResumeLayout(false);
        _grpAdvanced.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
