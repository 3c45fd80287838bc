/*
 * Lets the user add or edit one support, of geogrid, passive tie or shear kind, stored as an
 * Anchor. The kind combo picks which of three stacked panels shows, and each numeric box or
 * selection change rebuilds a summary. The shear panel can open a steel or general capacity dialog
 * that works on the cloned shearInputs and hands back a capacity and an explanation. Setup order
 * is InitializeComponent, ApplyLanguage, then FillDefaults or LoadAnchor, then UpdateKindPanels.
 * FromLine prefills a new dialog from a drawn line. On OK, ReadInto validates and copies the
 * inputs, then SupportAdded or SupportEdited is raised.
 */
using System.ComponentModel;
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Destek ekleme / duzenleme penceresi. Kesme destegi icin
/// kesit turu ve alt tipleri <see cref="DestekKesme"/> tablosundan gelir;
/// celik kesitte kapasite celik kesme penceresinden okunur.</summary>
public sealed class SupportDialog : Form
{
    /// <summary>
    /// Null means add mode. When set, OnOkClick overwrites this same object in place and raises
    /// SupportEdited instead of SupportAdded, so the caller sees the change through its own
    /// reference.
    /// </summary>
    private readonly Anchor? editing;
    /// <summary>
    /// Explanation text from the last accepted capacity dialog. While it is empty, the shear
    /// summary adds no extra line. LoadAnchor does not fill it, so an edited shear support shows no
    /// explanation until a capacity dialog is accepted again.
    /// </summary>
    private string shearExplanation = string.Empty;
    /// <summary>
    /// The constructor replaces this initial value with a clone or a fresh object. Both capacity
    /// dialogs receive this instance, and OnOkClick stores a further clone of it on the support.
    /// </summary>
    private ShearInputs shearInputs = new();

    private IContainer? components;
    private Panel anchorPanel;
    private Label anchorInfoLabel;
    private Label anchorHeadXLabel;
    private TextBox anchorHeadXBox;
    private Label anchorHeadYLabel;
    private TextBox anchorHeadYBox;
    private Label anchorAngleLabel;
    private TextBox anchorAngleBox;
    private Label anchorDirectionLabel;
    private ComboBox anchorDirectionCombo;
    private Label anchorFreeLengthLabel;
    private TextBox anchorFreeLengthBox;
    private Label anchorBondLengthLabel;
    private TextBox anchorBondLengthBox;
    private Label anchorDesignForceLabel;
    private TextBox anchorDesignForceBox;
    private Label anchorSpacingLabel;
    private TextBox anchorSpacingBox;
    private Panel tiePanel;
    private Label tieInfoLabel;
    private Label tieHeadXLabel;
    private TextBox tieHeadXBox;
    private Label tieHeadYLabel;
    private TextBox tieHeadYBox;
    private Label tieAngleLabel;
    private TextBox tieAngleBox;
    private Label tieDirectionLabel;
    private ComboBox tieDirectionCombo;
    private Label tieBondLengthLabel;
    private TextBox tieBondLengthBox;
    private Label tieBondResistanceLabel;
    private TextBox tieBondResistanceBox;
    private Label tieDesignForceLabel;
    private TextBox tieDesignForceBox;
    private Label tieSpacingLabel;
    private TextBox tieSpacingBox;
    private Panel shearPanel;
    private Label shearInfoLabel;
    private Label shearSubTypeLabel;
    private ComboBox shearSubTypeCombo;
    private Label shearHeadXLabel;
    private TextBox shearHeadXBox;
    private Label shearHeadYLabel;
    private TextBox shearHeadYBox;
    private Label shearLengthLabel;
    private TextBox shearLengthBox;
    private Label shearCapacityLabel;
    private TextBox shearCapacityBox;
    private Button shearCapacityButton;
    private Label shearSpacingLabel;
    private TextBox shearSpacingBox;
    private Label shearAnchorageLabel;
    private TextBox shearAnchorageBox;
    private Label momentCapacityLabel;
    private TextBox momentCapacityBox;
    private Label hingeSpacingLabel;
    private TextBox hingeSpacingBox;
    private Label kindLabel;
    private ComboBox kindCombo;
    private Label nameLabel;
    private TextBox nameBox;
    private Label summaryLabel;
    private Button okButton;
    private Button cancelButton;

    /// <summary>
    /// Raised once per accepted OK in add mode, each time with a newly created Anchor. Because the
    /// dialog stays open, one dialog can raise this several times.
    /// </summary>
    public event EventHandler<Anchor>? SupportAdded;

    /// <summary>
    /// Carries no data. Subscribers read the edited values from the Anchor they passed to the
    /// constructor, which has already been overwritten when this fires.
    /// </summary>
    public event EventHandler? SupportEdited;

    /// <summary>
    /// Add mode: no support is being edited, so the constructor fills defaults.
    /// </summary>
    public SupportDialog() : this(null) { }

    /// <summary>Cizim ekranindan cizilen dogruyu destek bilgisine cevirir: yuksekteki uc destek basidir,
    /// acisi egimdir, uzunlugu destek boyudur (ankrajda serbest ve kok boyuna esit bolunur). Geri kalanlar girilir.</summary>
    public static SupportDialog FromLine(SupportKind kind, double x1, double y1, double x2, double y2)
    {
        // The dialog is built in add mode, so FillDefaults has already run. Any box this method
        // does not set, such as design force or spacing, keeps its default.
        var dialog = new SupportDialog();
        // These indexes must agree with SelectedKind, LoadAnchor and the item order of kindCombo.
        dialog.kindCombo.SelectedIndex = kind == SupportKind.PassiveTie ? 1 : kind == SupportKind.Shear ? 2 : 0;

        // The higher end of the drawn line becomes the support head. With equal heights the first
        // point is used. dx and dy then run from the head to the lower end, so dy is never
        // positive.
        var right = y1 >= y2 ? (x: x1, y: y1) : (x: x2, y: y2);
        var left = y1 >= y2 ? (x: x2, y: y2) : (x: x1, y: y1);
        var dx = left.x - right.x;
        var dy = left.y - right.y;
        // Straight-line length of the drawing, used below as the tie bond length, the shear pile
        // length, or the anchor total length.
        var dosemeUzunlugu = Math.Sqrt(dx * dx + dy * dy);
        // The angle is measured down from horizontal and lies between 0 and 90 degrees. Example:
        // head (10, 5) and other end (6, 2) give dx = -4, dy = -3, length 5 and angle atan2(3, 4)
        // = 36.87. A vertical or zero-length line takes 90 directly.
        var aci = Math.Abs(dx) < 1e-9 ? 90 : Math.Atan2(-dy, Math.Abs(dx)) * 180 / Math.PI;
        // A lower end left of the head (dx < 0) selects direction index 1. That is the same index
        // PointsLeft is read from.
        var solaUzuyor = dx < 0;

        // Only the chosen kind's boxes are overwritten. Shear takes no angle or direction because
        // ReadInto always stores shear piles as vertical.
        switch (kind)
        {
            case SupportKind.PassiveTie:
                dialog.tieHeadXBox.Text = FormatNumber(right.x);
                dialog.tieHeadYBox.Text = FormatNumber(right.y);
                dialog.tieAngleBox.Text = FormatNumber(aci);
                dialog.tieDirectionCombo.SelectedIndex = solaUzuyor ? 1 : 0;
                dialog.tieBondLengthBox.Text = FormatNumber(dosemeUzunlugu);
                dialog.nameBox.Text = U.Pick(U.Pick(ama.apx.S(), ama.apx.UM()), ama.apx.UM()); break;
            case SupportKind.Shear:
                dialog.shearHeadXBox.Text = FormatNumber(right.x);
                dialog.shearHeadYBox.Text = FormatNumber(right.y);
                dialog.shearLengthBox.Text = FormatNumber(dosemeUzunlugu);
                dialog.nameBox.Text = U.Pick(U.Pick(ama.apx.zy(), ama.apx.zZ()), ama.apx.zZ()); break;
            default:
                dialog.anchorHeadXBox.Text = FormatNumber(right.x);
                dialog.anchorHeadYBox.Text = FormatNumber(right.y);
                dialog.anchorAngleBox.Text = FormatNumber(aci);
                dialog.anchorDirectionCombo.SelectedIndex = solaUzuyor ? 1 : 0;
                // The drawn length is split evenly, e.g. a 10 m line gives 5 m free and 5 m bond.
                dialog.anchorFreeLengthBox.Text = FormatNumber(dosemeUzunlugu / 2);
                dialog.anchorBondLengthBox.Text = FormatNumber(dosemeUzunlugu / 2);
                dialog.nameBox.Text = U.Pick(ama.apx.zz(), ama.apx.aAA()); break;
        }
        // Runs after all boxes are filled so the visible panel and the summary reflect the drawn
        // values.
        dialog.UpdateKindPanels();
        // The caller decides whether to show the dialog modally. This method only prepares it.
        return dialog;
    }

    /// <summary>
    /// Edit mode when editing is non-null. The object is kept and only written to in OnOkClick
    /// after validation passes.
    /// </summary>
    public SupportDialog(Anchor? editing)
    {
        this.editing = editing;
        // Works on the object Clone returns rather than on editing.Shear itself. It is assigned to
        // the support only in OnOkClick.
        this.shearInputs = editing?.Shear.Clone() ?? new ShearInputs();
        // Must run before anything touches a control. It also sets each combo to index 0 before
        // attaching its change handler, so no handler fires while controls are half built.
        this.InitializeComponent();
        // Each combo needs a selection because SelectedKind, SelectedSubType and PointsLeft are
        // all read from SelectedIndex.
        if (this.anchorDirectionCombo.SelectedIndex < 0 && this.anchorDirectionCombo.Items.Count > 0)
        {
            this.anchorDirectionCombo.SelectedIndex = 0;
        }
        if (this.tieDirectionCombo.SelectedIndex < 0 && this.tieDirectionCombo.Items.Count > 0)
        {
            this.tieDirectionCombo.SelectedIndex = 0;
        }
        if (this.shearSubTypeCombo.SelectedIndex < 0 && this.shearSubTypeCombo.Items.Count > 0)
        {
            this.shearSubTypeCombo.SelectedIndex = 0;
        }
        if (this.kindCombo.SelectedIndex < 0 && this.kindCombo.Items.Count > 0)
        {
            this.kindCombo.SelectedIndex = 0;
        }
        // Runs after the combos have selections, and before values are loaded, so LoadAnchor and
        // FillDefaults write into relabelled controls.
        this.ApplyLanguage();
        // The window title and OK caption differ between add and edit mode. The title set in
        // InitializeComponent is replaced here.
        this.Text = editing == null ? U.Pick(ama.apx.aAb(), ama.apx.aAC()) : U.Pick(ama.apx.aAa(), ama.apx.aAB());
        this.okButton.Text = editing == null ? ama.apx.GH() : ama.apx.T();
        // Defaults apply only to a new support. An edited one is loaded from its stored values.
        if (editing == null)
        {
            this.FillDefaults();
        }
        else
        {
            // LoadAnchor sets the kind first, which fires UpdateKindPanels through the kind combo
            // before the remaining fields are filled.
            this.LoadAnchor(editing);
        }
        // Final refresh so the visible panel and the summary match the loaded or default values.
        this.UpdateKindPanels();
    }

    /// <summary>
    /// Relabels the controls built in InitializeComponent. Combo item texts are replaced only in
    /// the English branch, and every label text is set in both branches.
    /// </summary>
    private void ApplyLanguage()
    {
        if (U.English)
        {
            // Only the texts are replaced. Item order must stay as built, since the indexes map to
            // SupportKind, to PointsLeft and to DestekAltTipi.
            this.kindCombo.Items[0] = U.Pick(ama.apx.aAc(), ama.apx.aAD());
            this.kindCombo.Items[1] = U.Pick(ama.apx.aAd(), ama.apx.aAE());
            this.kindCombo.Items[2] = U.Pick(ama.apx.aAe(), ama.apx.aAF());
            this.anchorDirectionCombo.Items[0] = U.Pick(ama.apx.aAf(), ama.apx.aAG());
            this.anchorDirectionCombo.Items[1] = U.Pick(ama.apx.aAg(), ama.apx.aAH());
            this.tieDirectionCombo.Items[0] = U.Pick(ama.apx.aAf(), ama.apx.aAG());
            this.tieDirectionCombo.Items[1] = U.Pick(ama.apx.aAg(), ama.apx.aAH());
            this.shearSubTypeCombo.Items[0] = U.Pick(ama.apx.aAh(), ama.apx.aAI());
            this.shearSubTypeCombo.Items[1] = U.Pick(ama.apx.aAi(), ama.apx.aAJ());
            this.shearSubTypeCombo.Items[2] = U.Pick(ama.apx.aAj(), ama.apx.aAK());
            this.shearSubTypeCombo.Items[3] = U.Pick(ama.apx.aAk(), ama.apx.aAL());
            this.shearSubTypeCombo.Items[4] = U.Pick(ama.apx.aAl(), ama.apx.aAM());
        }
        this.kindLabel.Text = U.Pick(ama.apx.aAm(), ama.apx.aAN());
        this.nameLabel.Text = U.Pick(ama.apx.ga(), ama.apx.EG());
        this.anchorInfoLabel.Text = U.Pick(ama.apx.aAn(), ama.apx.aAO()) + U.Pick(ama.apx.aAo(), ama.apx.aAP());
        this.anchorHeadXLabel.Text = U.Pick(ama.apx.aAp(), ama.apx.aAQ());
        this.anchorHeadYLabel.Text = U.Pick(ama.apx.aAq(), ama.apx.aAR());
        this.anchorAngleLabel.Text = U.Pick(ama.apx.aAr(), ama.apx.aAS());
        this.anchorDirectionLabel.Text = U.Pick(ama.apx.aAs(), ama.apx.aAT());
        this.anchorFreeLengthLabel.Text = U.Pick(ama.apx.aAt(), ama.apx.aAU());
        this.anchorBondLengthLabel.Text = U.Pick(ama.apx.aAu(), ama.apx.aAV());
        this.anchorDesignForceLabel.Text = U.Pick(ama.apx.aAv(), ama.apx.aAW());
        this.anchorSpacingLabel.Text = U.Pick(ama.apx.aAw(), ama.apx.aAX());
        this.tieInfoLabel.Text = U.Pick(ama.apx.aAx(), ama.apx.aAY()) + U.Pick(ama.apx.aAy(), ama.apx.aAZ()) + U.Pick(ama.apx.aAz(), ama.apx.aaA());
        this.tieHeadXLabel.Text = U.Pick(ama.apx.aAp(), ama.apx.aAQ());
        this.tieHeadYLabel.Text = U.Pick(ama.apx.aAq(), ama.apx.aAR());
        this.tieAngleLabel.Text = U.Pick(ama.apx.aAr(), ama.apx.aAS());
        this.tieDirectionLabel.Text = U.Pick(ama.apx.aAs(), ama.apx.aAT());
        this.tieBondLengthLabel.Text = U.Pick(ama.apx.aaa(), ama.apx.aaB());
        this.tieBondResistanceLabel.Text = U.Pick(ama.apx.aab(), ama.apx.aaC());
        this.tieDesignForceLabel.Text = U.Pick(ama.apx.aac(), ama.apx.aaD());
        this.tieSpacingLabel.Text = U.Pick(ama.apx.aAw(), ama.apx.aAX());
        this.shearInfoLabel.Text = U.Pick(ama.apx.aad(), ama.apx.aaE()) + U.Pick(ama.apx.aae(), ama.apx.aaF());
        this.shearSubTypeLabel.Text = U.Pick(ama.apx.aaf(), ama.apx.aAN());
        this.shearHeadYLabel.Text = U.Pick(ama.apx.aaG(), ama.apx.aag());
        this.shearCapacityLabel.Text = U.Pick(ama.apx.aaH(), ama.apx.aah());
        this.shearCapacityButton.Text = U.Pick(ama.apx.aaI(), ama.apx.aai());
        this.shearSpacingLabel.Text = U.Pick(ama.apx.aAw(), ama.apx.aAX());
        this.shearAnchorageLabel.Text = U.Pick(ama.apx.aaJ(), ama.apx.aaj());
        this.momentCapacityLabel.Text = U.Pick(ama.apx.aaK(), ama.apx.aak());
        this.hingeSpacingLabel.Text = U.Pick(ama.apx.aaL(), ama.apx.aal());
    }

    /// <summary>
    /// Wired to the kind combo only. Switching kind swaps the visible panel and may regenerate the
    /// name.
    /// </summary>
    private void OnKindChanged(object? sender, EventArgs e)
    {
        this.UpdateKindPanels();
    }

    /// <summary>
    /// Wired to the TextChanged event of every numeric box. The name box has no handler, so typing
    /// a name does not refresh the summary.
    /// </summary>
    private void OnInputChanged(object? sender, EventArgs e)
    {
        this.UpdateSummary();
    }

    /// <summary>
    /// Wired to both direction combos and to the shear sub type combo. For the sub type combo it
    /// runs before OnSubTypeChanged, so the summary is rebuilt twice on that change.
    /// </summary>
    private void OnSelectionChanged(object? sender, EventArgs e)
    {
        this.UpdateSummary();
    }

    /// <summary>
    /// Applies the spacing lock and the capacity button caption for the newly chosen sub type.
    /// </summary>
    private void OnSubTypeChanged(object? sender, EventArgs e)
    {
        this.UpdateShearSubType();
    }

    private void OnCancelClick(object? sender, EventArgs e)
    {
        // Closes without setting a DialogResult. In add mode, supports already passed out through
        // SupportAdded are not withdrawn.
        this.Close();
    }

    /// <summary>
    /// Index 0 and any unexpected index give Geogrid, which is edited on the anchor panel.
    /// </summary>
    private SupportKind SelectedKind => this.kindCombo.SelectedIndex switch
    {
        1 => SupportKind.PassiveTie,
        2 => SupportKind.Shear,
        _ => SupportKind.Geogrid,
    };

    /// <summary>
    /// All three panels share the location (0, 78), so visibility alone decides which field set the
    /// user sees. SelectedKind always yields one of the three kinds, so exactly one panel is
    /// visible.
    /// </summary>
    private void UpdateKindPanels()
    {
        var kind = this.SelectedKind;
        this.anchorPanel.Visible = kind == SupportKind.Geogrid;
        this.tiePanel.Visible = kind == SupportKind.PassiveTie;
        this.shearPanel.Visible = kind == SupportKind.Shear;
        // The name is regenerated only while it is empty or still one of the generated defaults. A
        // name typed by the user survives kind changes.
        string[] source = [ama.apx.zz(), ama.apx.aAA(), U.Pick(ama.apx.S(), ama.apx.UM()), ama.apx.UM(), U.Pick(ama.apx.zy(), ama.apx.zZ()), ama.apx.zZ()];
        if (this.nameBox.Text.Length == 0 || source.Contains(this.nameBox.Text))
        {
            this.nameBox.Text = kind switch
            {
                SupportKind.PassiveTie => U.Pick(U.Pick(ama.apx.S(), ama.apx.UM()), ama.apx.UM()),
                SupportKind.Shear => U.Pick(U.Pick(ama.apx.zy(), ama.apx.zZ()), ama.apx.zZ()),
                _ => U.Pick(ama.apx.zz(), ama.apx.aAA()),
            };
        }
        // Called last so the summary reads the panel of the kind that is now selected.
        this.UpdateSummary();
    }

    /// <summary>
    /// Each Text assignment fires OnInputChanged, so the summary is rebuilt many times here. The
    /// constructor's final UpdateKindPanels leaves it consistent. Defaults are written to all three
    /// panels, so switching kind in a new dialog never shows empty boxes.
    /// </summary>
    private void FillDefaults()
    {
        this.nameBox.Text = U.Pick(ama.apx.zz(), ama.apx.aAA());
        this.anchorHeadXBox.Text = ama.apx.Cg();
        this.anchorHeadYBox.Text = ama.apx.aaM();
        this.anchorAngleBox.Text = ama.apx.aam();
        this.anchorFreeLengthBox.Text = ama.apx.aaN();
        this.anchorBondLengthBox.Text = ama.apx.qU();
        this.anchorDesignForceBox.Text = ama.apx.aan();
        this.anchorSpacingBox.Text = ama.apx.aaO();
        this.tieHeadXBox.Text = ama.apx.Cg();
        this.tieHeadYBox.Text = ama.apx.aaM();
        this.tieAngleBox.Text = ama.apx.aam();
        this.tieBondLengthBox.Text = ama.apx.aao();
        this.tieBondResistanceBox.Text = ama.apx.aaP();
        this.tieDesignForceBox.Text = ama.apx.aap();
        this.tieSpacingBox.Text = ama.apx.bD();
        this.shearHeadXBox.Text = ama.apx.Cg();
        this.shearHeadYBox.Text = ama.apx.Cg();
        this.shearLengthBox.Text = ama.apx.Rm();
        this.shearCapacityBox.Text = ama.apx.aaQ();
        this.shearSpacingBox.Text = ama.apx.aaq();
        this.shearAnchorageBox.Text = ama.apx.Cg();
        this.momentCapacityBox.Text = ama.apx.Cg();
        this.hingeSpacingBox.Text = ama.apx.Cg();
    }

    /// <summary>
    /// Combo index i stands for enum value i + 1, the inverse of LoadAnchor's value - 1. With
    /// nothing selected, Plaka is returned.
    /// </summary>
    private DestekAltTipi SelectedSubType
    {
        get
        {
            // The sub type combo has five items, so indexes 0 to 4 give enum values 1 to 5.
            var selectedIndex = this.shearSubTypeCombo.SelectedIndex;
            if (selectedIndex < 0)
            {
                return DestekAltTipi.Plaka;
            }
            return (DestekAltTipi)(selectedIndex + 1);
        }
    }

    /// <summary>
    /// Called on every sub type change and explicitly from LoadAnchor. It leaves the spacing box,
    /// the capacity button caption and the summary matching the current sub type.
    /// </summary>
    private void UpdateShearSubType()
    {
        var destekAltTipi = this.SelectedSubType;
        // For a locked-spacing sub type the spacing is fixed at 1 and made read-only. ReadInto
        // forces 1 again, whatever the box says.
        var spacingLocked = DestekKesme.AralikKilitli(destekAltTipi);
        if (spacingLocked)
        {
            // This Text change fires OnInputChanged, which rebuilds the summary with the forced
            // spacing.
            this.shearSpacingBox.Text = FormatNumber(1.0);
        }
        // Read-only is cleared again when an unlocked sub type is chosen.
        this.shearSpacingBox.ReadOnly = spacingLocked;
        // Only the caption depends on the section type. The click handler checks KesitTuru again
        // on its own to choose which dialog opens.
        this.shearCapacityButton.Text = DestekKesme.KesitTuru(destekAltTipi) switch
        {
            KesmeKesitTuru.DaireselBetonarme => U.Pick(ama.apx.aaR(), ama.apx.aaR()),
            KesmeKesitTuru.Celik => U.Pick(ama.apx.aar(), ama.apx.aaS()),
            _ => U.Pick(ama.apx.aaI(), ama.apx.aai()),
        };
        this.UpdateSummary();
    }

    /// <summary>
    /// Opens a modal capacity dialog for the selected sub type. Only an OK result changes the
    /// capacity box and the stored explanation.
    /// </summary>
    private void OnShearCapacityClick(object? sender, EventArgs e)
    {
        var destekAltTipi = this.SelectedSubType;
        if (DestekKesme.KesitTuru(destekAltTipi) == KesmeKesitTuru.Celik)
        {
            // Steel sections use the steel shear dialog and all others the general one; both
            // receive the shared shearInputs. On cancel the capacity box and explanation stay
            // unchanged.
            using var dialog = new CelikKesmeDialog(this.shearInputs, destekAltTipi);
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Written with the current culture so ParseNumber's first attempt reads it back.
            this.shearCapacityBox.Text = dialog.Capacity.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture);
            // Kept and appended to the shear summary until another capacity dialog is accepted.
            this.shearExplanation = dialog.Explanation;
        }
        else
        {
            // The general dialog handles every section type other than steel, including circular
            // reinforced concrete.
            using var dialog2 = new ShearCapacityDialog(this.shearInputs, destekAltTipi);
            if (dialog2.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this.shearCapacityBox.Text = dialog2.Capacity.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture);
            this.shearExplanation = dialog2.Explanation;
        }
        // Reached only after an accepted dialog. The capacity box change has already refreshed the
        // summary once, and this call adds the new explanation.
        this.UpdateSummary();
    }

    /// <summary>
    /// Rebuilds the summary for the selected kind from the current box texts. ParseNumber fallbacks
    /// mean half-typed or empty input never throws; it shows zeros, or a spacing of 1.
    /// </summary>
    private void UpdateSummary()
    {
        switch (this.SelectedKind)
        {
            case SupportKind.PassiveTie:
            {
                // Unparsable bond length or resistance count as 0, so both the tip and the
                // capacity figures fall to their zero-input values while typing.
                var bondLength = ParseNumber(this.tieBondLengthBox.Text, 0.0);
                var bondResistance = ParseNumber(this.tieBondResistanceBox.Text, 0.0);
                // Unparsable spacing counts as 1 here, but as 0 in ReadInto, where it is rejected.
                var spacing = ParseNumber(this.tieSpacingBox.Text, 1.0);
                // This temporary object is used only for geometry. With no free length, Tip is the
                // end of the bonded length.
                var tip = new Anchor
                {
                    HeadX = ParseNumber(this.tieHeadXBox.Text, 0.0),
                    HeadY = ParseNumber(this.tieHeadYBox.Text, 0.0),
                    AngleDeg = ParseNumber(this.tieAngleBox.Text, 0.0),
                    PointsLeft = this.tieDirectionCombo.SelectedIndex == 1,
                    FreeLength = 0.0,
                    BondLength = bondLength,
                }.Tip();
                // The tip coordinates and bond length are formatted with the same format and
                // culture as the other summary figures.
                var tipText = U.English
                    ? ama.apx.aat() + tip.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + tip.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aaU() + bondLength.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.ih()
                    : ama.apx.aas() + tip.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + tip.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aaT() + bondLength.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.ih();
                // Total capacity is bond resistance times bond length, e.g. 40 × 6 = 240, before
                // dividing by spacing.
                var capacityText = U.English
                    ? ama.apx.aav() + (bondResistance * bondLength).ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.aaW()
                    : ama.apx.aau() + (bondResistance * bondLength).ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.aaV();
                // Per-metre capacity is bond resistance × bond length / spacing, e.g. 40 × 6 / 1.5
                // = 160. A spacing at or below 1e-9 shows 0 instead of dividing.
                this.summaryLabel.Text = tipText + Environment.NewLine + capacityText + ((spacing > 1E-09) ? (bondResistance * bondLength / spacing) : 0.0).ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.fB();
                break;
            }
            case SupportKind.Shear:
            {
                // Unlike ReadInto, spacing falls back to 1 here. Unparsable length, head Y,
                // capacity or moment count as 0.
                var length = ParseNumber(this.shearLengthBox.Text, 0.0);
                var headY = ParseNumber(this.shearHeadYBox.Text, 0.0);
                var capacity = ParseNumber(this.shearCapacityBox.Text, 0.0);
                var spacing = ParseNumber(this.shearSpacingBox.Text, 1.0);
                var moment = ParseNumber(this.momentCapacityBox.Text, 0.0);
                // The bottom level is head Y minus length, e.g. a head at 10 with length 12 gives
                // -2.
                var levelText = U.English
                    ? ama.apx.aax() + headY.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aaY() + (headY - length).ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.ih()
                    : ama.apx.aaw() + headY.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aaX() + (headY - length).ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.ih();
                // A spacing at or below 1e-9 shows 0 instead of dividing.
                var perMetre = (spacing > 1E-09) ? (capacity / spacing) : 0.0;
                var capacityText = U.English
                    ? ama.apx.aaZ() + perMetre.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.fB()
                    : ama.apx.aay() + perMetre.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.fB();
                // A moment capacity of zero, or an unparsable one, shows the alternative text
                // instead of a value.
                var momentText = (moment > 0.0)
                    ? (U.English
                        ? ama.apx.aBb() + moment.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.aBC()
                        : ama.apx.aBa() + moment.ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.aBB())
                    : U.Pick(ama.apx.aaz(), ama.apx.aBA());
                // The explanation line is added only after a capacity dialog has been accepted in
                // this dialog session.
                this.summaryLabel.Text = levelText + Environment.NewLine + capacityText + momentText + (this.shearExplanation.Length > 0 ? Environment.NewLine + this.shearExplanation : string.Empty);
                break;
            }
            default:
            {
                // Geogrid and any unexpected kind. Here the anchor is built with its free length,
                // unlike the tie case.
                var freeLength = ParseNumber(this.anchorFreeLengthBox.Text, 0.0);
                var bondLength = ParseNumber(this.anchorBondLengthBox.Text, 0.0);
                var designForce = ParseNumber(this.anchorDesignForceBox.Text, 0.0);
                var spacing = ParseNumber(this.anchorSpacingBox.Text, 1.0);
                var anchor = new Anchor
                {
                    HeadX = ParseNumber(this.anchorHeadXBox.Text, 0.0),
                    HeadY = ParseNumber(this.anchorHeadYBox.Text, 0.0),
                    AngleDeg = ParseNumber(this.anchorAngleBox.Text, 0.0),
                    PointsLeft = this.anchorDirectionCombo.SelectedIndex == 1,
                    FreeLength = freeLength,
                    BondLength = bondLength,
                };
                // The two points shown come from the temporary anchor's BondStart and Tip. They
                // move with the angle, direction, free length and bond length boxes.
                var supportGeometry = anchor.BondStart();
                var supportGeometry2 = anchor.Tip();
                var pointsText = U.English
                    ? ama.apx.aBD() + supportGeometry.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + supportGeometry.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.VS() + supportGeometry2.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + supportGeometry2.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Dg()
                    : ama.apx.aBc() + supportGeometry.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + supportGeometry.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.VS() + supportGeometry2.X.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Nx() + supportGeometry2.Y.ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.Dg();
                var lengthText = U.English
                    ? ama.apx.aBe() + (freeLength + bondLength).ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aBF()
                    : ama.apx.aBd() + (freeLength + bondLength).ToString(ama.apx.CB(), CultureInfo.CurrentCulture) + ama.apx.aBE();
                // Per-metre force is design force / spacing, e.g. 300 / 2.5 = 120, or 0 when the
                // spacing is at or below 1e-9.
                this.summaryLabel.Text = pointsText + Environment.NewLine + lengthText + ((spacing > 1E-09) ? (designForce / spacing) : 0.0).ToString(ama.apx.Cb(), CultureInfo.CurrentCulture) + ama.apx.fB();
                break;
            }
        }
    }

    /// <summary>
    /// Copies a stored support into the boxes of its own kind's panel only. The other panels keep
    /// whatever InitializeComponent left, which is empty text in edit mode.
    /// </summary>
    private void LoadAnchor(Anchor anlage)
    {
        // Setting the kind fires UpdateKindPanels, which may overwrite an empty or default name.
        // That is why Name is assigned only after it.
        this.kindCombo.SelectedIndex = anlage.Kind switch
        {
            SupportKind.PassiveTie => 1,
            SupportKind.Shear => 2,
            _ => 0,
        };
        this.nameBox.Text = anlage.Name;
        switch (anlage.Kind)
        {
            case SupportKind.PassiveTie:
                this.tieHeadXBox.Text = FormatNumber(anlage.HeadX);
                this.tieHeadYBox.Text = FormatNumber(anlage.HeadY);
                this.tieAngleBox.Text = FormatNumber(anlage.AngleDeg);
                // The reverse of ReadInto, which stores PointsLeft as index 1.
                this.tieDirectionCombo.SelectedIndex = anlage.PointsLeft ? 1 : 0;
                this.tieBondLengthBox.Text = FormatNumber(anlage.BondLength);
                this.tieBondResistanceBox.Text = FormatNumber(anlage.BondResistancePerMetre);
                this.tieDesignForceBox.Text = FormatNumber(anlage.DesignForce);
                this.tieSpacingBox.Text = FormatNumber(anlage.HorizontalSpacing);
                break;
            case SupportKind.Shear:
            {
                this.shearHeadXBox.Text = FormatNumber(anlage.HeadX);
                this.shearHeadYBox.Text = FormatNumber(anlage.HeadY);
                this.shearLengthBox.Text = FormatNumber(anlage.BondLength);
                // The numeric capacity is loaded, but not the explanation that produced it.
                this.shearCapacityBox.Text = FormatNumber(anlage.ShearCapacity);
                this.shearSpacingBox.Text = FormatNumber(anlage.HorizontalSpacing);
                this.shearAnchorageBox.Text = FormatNumber(anlage.ShearAnchorageLength);
                this.momentCapacityBox.Text = FormatNumber(anlage.MomentCapacity);
                this.hingeSpacingBox.Text = FormatNumber(anlage.HingeSpacing);
                // SubType is stored as the combo's displayed text (see ReadInto), so it is
                // resolved back to the enum here. The combo index is the enum value minus 1.
                // Plaka, or a value past the last item, leaves the current selection.
                var destekAltTipi = DestekKesme.AltTipCoz(anlage.SubType);
                if (destekAltTipi != DestekAltTipi.Plaka && (int)destekAltTipi - 1 < this.shearSubTypeCombo.Items.Count)
                {
                    this.shearSubTypeCombo.SelectedIndex = (int)destekAltTipi - 1;
                }
                // This is called explicitly because the index may not have changed, and then no
                // SelectedIndexChanged fires. For a locked sub type it also replaces the loaded
                // spacing with 1.
                this.UpdateShearSubType();
                break;
            }
            // Geogrid and any other kind use the anchor panel, matching the index 0 chosen above.
            default:
                this.anchorHeadXBox.Text = FormatNumber(anlage.HeadX);
                this.anchorHeadYBox.Text = FormatNumber(anlage.HeadY);
                this.anchorAngleBox.Text = FormatNumber(anlage.AngleDeg);
                this.anchorDirectionCombo.SelectedIndex = anlage.PointsLeft ? 1 : 0;
                this.anchorFreeLengthBox.Text = FormatNumber(anlage.FreeLength);
                this.anchorBondLengthBox.Text = FormatNumber(anlage.BondLength);
                this.anchorDesignForceBox.Text = FormatNumber(anlage.DesignForce);
                this.anchorSpacingBox.Text = FormatNumber(anlage.HorizontalSpacing);
                break;
        }
    }

    /// <summary>
    /// Returns true for every non-shear kind, for non-steel sections, and for a steel section with
    /// a positive moment capacity. Otherwise it asks the user.
    /// </summary>
    private bool ConfirmMissingMoment()
    {
        if (this.SelectedKind != SupportKind.Shear)
        {
            return true;
        }
        // Only steel sections require a moment capacity. An empty or unparsable box counts as 0
        // and triggers the warning. Returns true when the user chooses OK.
        if (DestekKesme.KesitTuru(this.SelectedSubType) != KesmeKesitTuru.Celik || ParseNumber(this.momentCapacityBox.Text, 0.0) > 0.0)
        {
            return true;
        }
        // Returns true only when the user answers OK. Cancel stops OnOkClick before anything is
        // read.
        return QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.aBf(), ama.apx.aBG()) + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.aBg(), ama.apx.aBH()) + U.Pick(ama.apx.aBh(), ama.apx.aBI()) + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.aBi(), ama.apx.aBJ()) + U.Pick(ama.apx.aBj(), ama.apx.aBK()) + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.aBk(), ama.apx.aBL()), U.Pick(ama.apx.aBl(), ama.apx.aBM()), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
    }

    /// <summary>
    /// Runs in order: the moment confirmation, a validation pass, then the real write and the
    /// event.
    /// </summary>
    private void OnOkClick(object? sender, EventArgs e)
    {
        // Asked before anything is written to the support, so choosing Cancel leaves the support
        // untouched.
        if (!this.ConfirmMissingMoment())
        {
            return;
        }
        // A validation pass on a throwaway object. ReadInto writes kind, name and cleared fields
        // before it can reject input, so a rejection here leaves editing untouched.
        if (!this.ReadInto(new Anchor()))
        {
            return;
        }
        // In edit mode the caller's own object is updated. In add mode each accepted OK creates a
        // separate object.
        var anchor = this.editing ?? new Anchor();
        // Shear is set before ReadInto so the dialog's shear inputs go with the support whatever
        // its kind.
        anchor.Shear = this.shearInputs.Clone();
        // Repeats the checks already passed, so on the same inputs this returns true and fills
        // every field of the support.
        if (!this.ReadInto(anchor))
        {
            return;
        }
        // Adding keeps the dialog open for further supports; only an edit closes it.
        if (this.editing == null)
        {
            // The dialog stays open with its current values, so pressing OK again adds another
            // separate support.
            this.SupportAdded?.Invoke(this, anchor);
        }
        else
        {
            this.SupportEdited?.Invoke(this, EventArgs.Empty);
            this.Close();
        }
    }

    /// <summary>
    /// Copies the selected kind's fields into the given support and returns true. When a required
    /// value is zero, negative or unparsable, it shows a warning and returns false after the common
    /// fields have been written.
    /// </summary>
    private bool ReadInto(Anchor anlage)
    {
        // Kind comes from the combo, so it always matches the panel whose fields are read below.
        anlage.Kind = this.SelectedKind;
        // A blank or whitespace-only name is replaced by a fallback.
        anlage.Name = ((this.nameBox.Text.Trim().Length > 0) ? this.nameBox.Text.Trim() : ama.apx.aBm());
        // The passive flag is derived from the kind alone, through Anchor.TureGorePasifMi.
        anlage.PassiveApplication = Renvefen.Core.Anchor.TureGorePasifMi(this.SelectedKind);
        // Kind-specific fields are cleared first so values from a previous kind do not stay on the
        // support.
        anlage.SubType = string.Empty;
        anlage.ShearCapacity = 0.0;
        anlage.ShearAnchorageLength = 0.0;
        anlage.BondResistancePerMetre = 0.0;
        switch (anlage.Kind)
        {
            case SupportKind.PassiveTie:
            {
                var bondLength = ParseNumber(this.tieBondLengthBox.Text, 0.0);
                var bondResistance = ParseNumber(this.tieBondResistanceBox.Text, 0.0);
                // Spacing falls back to 0 here, so an unparsable spacing is rejected instead of
                // being treated as 1 as in the summary.
                var spacing = ParseNumber(this.tieSpacingBox.Text, 0.0);
                // Unparsable text reads as 0 and is rejected, as are zero and negative values.
                // Design force is not checked.
                if (bondLength <= 0.0 || bondResistance <= 0.0 || spacing <= 0.0)
                {
                    ShowWarning(U.Pick(ama.apx.aBN(), ama.apx.aBn()));
                    return false;
                }
                anlage.HeadX = ParseNumber(this.tieHeadXBox.Text, 0.0);
                anlage.HeadY = ParseNumber(this.tieHeadYBox.Text, 0.0);
                // An unparsable angle falls back to 15 here, while the summary uses 0.
                anlage.AngleDeg = ParseNumber(this.tieAngleBox.Text, 15.0);
                anlage.PointsLeft = this.tieDirectionCombo.SelectedIndex == 1;
                // A passive tie has no free length; its whole length is bonded.
                anlage.FreeLength = 0.0;
                anlage.BondLength = bondLength;
                anlage.BondResistancePerMetre = bondResistance;
                anlage.DesignForce = ParseNumber(this.tieDesignForceBox.Text, 0.0);
                anlage.HorizontalSpacing = spacing;
                break;
            }
            case SupportKind.Shear:
            {
                // The shear panel's length box, stored later in BondLength.
                var pileLength = ParseNumber(this.shearLengthBox.Text, 0.0);
                var shearCapacity = ParseNumber(this.shearCapacityBox.Text, 0.0);
                var spacing = ParseNumber(this.shearSpacingBox.Text, 0.0);
                // Forced to 1 for locked sub types even if the box text differs, matching
                // UpdateShearSubType.
                if (DestekKesme.AralikKilitli(this.SelectedSubType))
                {
                    spacing = 1.0;
                }
                if (pileLength <= 0.0 || shearCapacity <= 0.0 || spacing <= 0.0)
                {
                    ShowWarning(U.Pick(ama.apx.aBO(), ama.apx.aBo()));
                    return false;
                }
                // Saved as the displayed item text, which ApplyLanguage may have replaced.
                // LoadAnchor resolves it with AltTipCoz.
                anlage.SubType = this.shearSubTypeCombo.SelectedItem?.ToString() ?? string.Empty;
                anlage.HeadX = ParseNumber(this.shearHeadXBox.Text, 0.0);
                anlage.HeadY = ParseNumber(this.shearHeadYBox.Text, 0.0);
                // Shear piles are stored as vertical, with the pile length in BondLength and no
                // design force.
                anlage.AngleDeg = 90.0;
                anlage.PointsLeft = false;
                anlage.FreeLength = 0.0;
                anlage.BondLength = pileLength;
                anlage.DesignForce = 0.0;
                anlage.ShearCapacity = shearCapacity;
                // Anchorage length, moment capacity and hinge spacing are optional. Unparsable
                // text stores 0 without a warning.
                anlage.ShearAnchorageLength = ParseNumber(this.shearAnchorageBox.Text, 0.0);
                anlage.MomentCapacity = ParseNumber(this.momentCapacityBox.Text, 0.0);
                anlage.HingeSpacing = ParseNumber(this.hingeSpacingBox.Text, 0.0);
                anlage.HorizontalSpacing = spacing;
                break;
            }
            default:
            {
                // For geogrid, the design force is required as well, unlike the passive tie.
                var bondLength = ParseNumber(this.anchorBondLengthBox.Text, 0.0);
                var designForce = ParseNumber(this.anchorDesignForceBox.Text, 0.0);
                var spacing = ParseNumber(this.anchorSpacingBox.Text, 0.0);
                // Free length is not checked, so zero is accepted.
                if (bondLength <= 0.0 || designForce <= 0.0 || spacing <= 0.0)
                {
                    ShowWarning(U.Pick(ama.apx.aBP(), ama.apx.aBp()));
                    return false;
                }
                anlage.HeadX = ParseNumber(this.anchorHeadXBox.Text, 0.0);
                anlage.HeadY = ParseNumber(this.anchorHeadYBox.Text, 0.0);
                // The same fallback angle of 15 as the passive tie.
                anlage.AngleDeg = ParseNumber(this.anchorAngleBox.Text, 15.0);
                anlage.PointsLeft = this.anchorDirectionCombo.SelectedIndex == 1;
                // An unparsable free length stores 0, which the validation above does not reject.
                anlage.FreeLength = ParseNumber(this.anchorFreeLengthBox.Text, 0.0);
                anlage.BondLength = bondLength;
                anlage.DesignForce = designForce;
                anlage.HorizontalSpacing = spacing;
                break;
            }
        }
        // Reached only when the selected kind's checks passed.
        return true;
    }

    /// <summary>
    /// A modal warning with a single OK button, used for every validation failure in ReadInto.
    /// </summary>
    private static void ShowWarning(string p)
    {
        QuadeLin.Ortak.Mesaj.Show(p, ama.apx.fG(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Uses the current culture so that ParseNumber's first attempt reads the text back.
    /// </summary>
    private static string FormatNumber(double p)
    {
        // Used by FromLine, LoadAnchor and UpdateShearSubType, so every value the dialog writes
        // itself goes through the same format.
        return p.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Tries the current culture first, then the text with commas turned into points under the
    /// invariant culture, then the fallback q. NumberStyles.Float allows no group separators. So in
    /// en-US "2,5" fails the first try and reads as 2.5 on the second, while "1,234.5" fails both
    /// and gives q.
    /// </summary>
    private static double ParseNumber(string p, double q)
    {
        // NumberStyles.Float accepts leading and trailing spaces, a sign, a decimal point and an
        // exponent.
        if (double.TryParse(p, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
        {
            return result;
        }
        // Every comma is replaced. In de-DE, "2.5" fails the first try because the point is a
        // group separator there, then reads as 2.5 here, while "2,5" already succeeds on the first
        // try.
        if (!double.TryParse(p.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return q;
        }
        return result;
    }

    /// <summary>
    /// Disposes the component container when there is one. The base Form disposal then handles the
    /// child controls added in InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds every control, fixes the combo item orders that the index mappings rely on, and wires
    /// the handlers. The three panels overlap at (0, 78), with the shear panel taller at 380. Each
    /// combo gets index 0 before its SelectedIndexChanged handler is attached. Every numeric box,
    /// but not the name box, is wired to OnInputChanged.
    /// </summary>
    private void InitializeComponent()
    {
        this.anchorPanel = new Panel();
        this.anchorInfoLabel = new Label();
        this.anchorHeadXLabel = new Label();
        this.anchorHeadXBox = new TextBox();
        this.anchorHeadYLabel = new Label();
        this.anchorHeadYBox = new TextBox();
        this.anchorAngleLabel = new Label();
        this.anchorAngleBox = new TextBox();
        this.anchorDirectionLabel = new Label();
        this.anchorDirectionCombo = new ComboBox();
        this.anchorFreeLengthLabel = new Label();
        this.anchorFreeLengthBox = new TextBox();
        this.anchorBondLengthLabel = new Label();
        this.anchorBondLengthBox = new TextBox();
        this.anchorDesignForceLabel = new Label();
        this.anchorDesignForceBox = new TextBox();
        this.anchorSpacingLabel = new Label();
        this.anchorSpacingBox = new TextBox();
        this.tiePanel = new Panel();
        this.tieInfoLabel = new Label();
        this.tieHeadXLabel = new Label();
        this.tieHeadXBox = new TextBox();
        this.tieHeadYLabel = new Label();
        this.tieHeadYBox = new TextBox();
        this.tieAngleLabel = new Label();
        this.tieAngleBox = new TextBox();
        this.tieDirectionLabel = new Label();
        this.tieDirectionCombo = new ComboBox();
        this.tieBondLengthLabel = new Label();
        this.tieBondLengthBox = new TextBox();
        this.tieBondResistanceLabel = new Label();
        this.tieBondResistanceBox = new TextBox();
        this.tieDesignForceLabel = new Label();
        this.tieDesignForceBox = new TextBox();
        this.tieSpacingLabel = new Label();
        this.tieSpacingBox = new TextBox();
        this.shearPanel = new Panel();
        this.shearInfoLabel = new Label();
        this.shearSubTypeLabel = new Label();
        this.shearSubTypeCombo = new ComboBox();
        this.shearHeadXLabel = new Label();
        this.shearHeadXBox = new TextBox();
        this.shearHeadYLabel = new Label();
        this.shearHeadYBox = new TextBox();
        this.shearLengthLabel = new Label();
        this.shearLengthBox = new TextBox();
        this.shearCapacityLabel = new Label();
        this.shearCapacityBox = new TextBox();
        this.shearCapacityButton = new Button();
        this.shearSpacingLabel = new Label();
        this.shearSpacingBox = new TextBox();
        this.shearAnchorageLabel = new Label();
        this.shearAnchorageBox = new TextBox();
        this.momentCapacityLabel = new Label();
        this.momentCapacityBox = new TextBox();
        this.hingeSpacingLabel = new Label();
        this.hingeSpacingBox = new TextBox();
        this.kindLabel = new Label();
        this.kindCombo = new ComboBox();
        this.nameLabel = new Label();
        this.nameBox = new TextBox();
        this.summaryLabel = new Label();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.anchorPanel.SuspendLayout();
        this.tiePanel.SuspendLayout();
        this.shearPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // anchorPanel
        //
        this.anchorPanel.Controls.Add(this.anchorInfoLabel);
        this.anchorPanel.Controls.Add(this.anchorHeadXLabel);
        this.anchorPanel.Controls.Add(this.anchorHeadXBox);
        this.anchorPanel.Controls.Add(this.anchorHeadYLabel);
        this.anchorPanel.Controls.Add(this.anchorHeadYBox);
        this.anchorPanel.Controls.Add(this.anchorAngleLabel);
        this.anchorPanel.Controls.Add(this.anchorAngleBox);
        this.anchorPanel.Controls.Add(this.anchorDirectionLabel);
        this.anchorPanel.Controls.Add(this.anchorDirectionCombo);
        this.anchorPanel.Controls.Add(this.anchorFreeLengthLabel);
        this.anchorPanel.Controls.Add(this.anchorFreeLengthBox);
        this.anchorPanel.Controls.Add(this.anchorBondLengthLabel);
        this.anchorPanel.Controls.Add(this.anchorBondLengthBox);
        this.anchorPanel.Controls.Add(this.anchorDesignForceLabel);
        this.anchorPanel.Controls.Add(this.anchorDesignForceBox);
        this.anchorPanel.Controls.Add(this.anchorSpacingLabel);
        this.anchorPanel.Controls.Add(this.anchorSpacingBox);
        this.anchorPanel.Location = new Point(0, 78);
        this.anchorPanel.Size = new Size(540, 336);
        this.anchorPanel.Name = ama.apx.aBQ();
        this.anchorPanel.TabIndex = 0;
        //
        // anchorInfoLabel
        //
        this.anchorInfoLabel.Text = ama.apx.aBq();
        this.anchorInfoLabel.Location = new Point(16, 6);
        this.anchorInfoLabel.Size = new Size(500, 56);
        this.anchorInfoLabel.ForeColor = Color.FromArgb(110, 108, 102);
        this.anchorInfoLabel.Name = ama.apx.aBR();
        this.anchorInfoLabel.TabIndex = 0;
        //
        // anchorHeadXLabel
        //
        this.anchorHeadXLabel.Text = ama.apx.aAp();
        this.anchorHeadXLabel.Location = new Point(16, 55);
        this.anchorHeadXLabel.Size = new Size(220, 34);
        this.anchorHeadXLabel.Name = ama.apx.aBr();
        this.anchorHeadXLabel.TabIndex = 1;
        //
        // anchorHeadXBox
        //
        this.anchorHeadXBox.Location = new Point(242, 52);
        this.anchorHeadXBox.Size = new Size(100, 22);
        this.anchorHeadXBox.Name = ama.apx.aBS();
        this.anchorHeadXBox.TabIndex = 2;
        this.anchorHeadXBox.TextChanged += this.OnInputChanged;
        //
        // anchorHeadYLabel
        //
        this.anchorHeadYLabel.Text = ama.apx.aAq();
        this.anchorHeadYLabel.Location = new Point(16, 85);
        this.anchorHeadYLabel.Size = new Size(220, 34);
        this.anchorHeadYLabel.Name = ama.apx.aBs();
        this.anchorHeadYLabel.TabIndex = 3;
        //
        // anchorHeadYBox
        //
        this.anchorHeadYBox.Location = new Point(242, 82);
        this.anchorHeadYBox.Size = new Size(100, 22);
        this.anchorHeadYBox.Name = ama.apx.aBT();
        this.anchorHeadYBox.TabIndex = 4;
        this.anchorHeadYBox.TextChanged += this.OnInputChanged;
        //
        // anchorAngleLabel
        //
        this.anchorAngleLabel.Text = ama.apx.aAr();
        this.anchorAngleLabel.Location = new Point(16, 115);
        this.anchorAngleLabel.Size = new Size(220, 34);
        this.anchorAngleLabel.Name = ama.apx.aBt();
        this.anchorAngleLabel.TabIndex = 5;
        //
        // anchorAngleBox
        //
        this.anchorAngleBox.Location = new Point(242, 112);
        this.anchorAngleBox.Size = new Size(100, 22);
        this.anchorAngleBox.Name = ama.apx.aBU();
        this.anchorAngleBox.TabIndex = 6;
        this.anchorAngleBox.TextChanged += this.OnInputChanged;
        //
        // anchorDirectionLabel
        //
        this.anchorDirectionLabel.Text = ama.apx.aAs();
        this.anchorDirectionLabel.Location = new Point(16, 145);
        this.anchorDirectionLabel.Size = new Size(220, 22);
        this.anchorDirectionLabel.Name = ama.apx.aBu();
        this.anchorDirectionLabel.TabIndex = 7;
        //
        // anchorDirectionCombo
        //
        this.anchorDirectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.anchorDirectionCombo.Location = new Point(242, 142);
        this.anchorDirectionCombo.Size = new Size(180, 24);
        this.anchorDirectionCombo.Items.AddRange(new object[] { ama.apx.aAf(), ama.apx.aAg() });
        this.anchorDirectionCombo.SelectedIndex = 0;
        this.anchorDirectionCombo.Name = ama.apx.aBV();
        this.anchorDirectionCombo.TabIndex = 8;
        this.anchorDirectionCombo.SelectedIndexChanged += this.OnSelectionChanged;
        //
        // anchorFreeLengthLabel
        //
        this.anchorFreeLengthLabel.Text = ama.apx.aAt();
        this.anchorFreeLengthLabel.Location = new Point(16, 177);
        this.anchorFreeLengthLabel.Size = new Size(220, 34);
        this.anchorFreeLengthLabel.Name = ama.apx.aBv();
        this.anchorFreeLengthLabel.TabIndex = 9;
        //
        // anchorFreeLengthBox
        //
        this.anchorFreeLengthBox.Location = new Point(242, 174);
        this.anchorFreeLengthBox.Size = new Size(100, 22);
        this.anchorFreeLengthBox.Name = ama.apx.aBW();
        this.anchorFreeLengthBox.TabIndex = 10;
        this.anchorFreeLengthBox.TextChanged += this.OnInputChanged;
        //
        // anchorBondLengthLabel
        //
        this.anchorBondLengthLabel.Text = ama.apx.aAu();
        this.anchorBondLengthLabel.Location = new Point(16, 207);
        this.anchorBondLengthLabel.Size = new Size(220, 34);
        this.anchorBondLengthLabel.Name = ama.apx.aBw();
        this.anchorBondLengthLabel.TabIndex = 11;
        //
        // anchorBondLengthBox
        //
        this.anchorBondLengthBox.Location = new Point(242, 204);
        this.anchorBondLengthBox.Size = new Size(100, 22);
        this.anchorBondLengthBox.Name = ama.apx.aBX();
        this.anchorBondLengthBox.TabIndex = 12;
        this.anchorBondLengthBox.TextChanged += this.OnInputChanged;
        //
        // anchorDesignForceLabel
        //
        this.anchorDesignForceLabel.Text = ama.apx.aAv();
        this.anchorDesignForceLabel.Location = new Point(16, 237);
        this.anchorDesignForceLabel.Size = new Size(220, 34);
        this.anchorDesignForceLabel.Name = ama.apx.aBx();
        this.anchorDesignForceLabel.TabIndex = 13;
        //
        // anchorDesignForceBox
        //
        this.anchorDesignForceBox.Location = new Point(242, 234);
        this.anchorDesignForceBox.Size = new Size(100, 22);
        this.anchorDesignForceBox.Name = ama.apx.aBY();
        this.anchorDesignForceBox.TabIndex = 14;
        this.anchorDesignForceBox.TextChanged += this.OnInputChanged;
        //
        // anchorSpacingLabel
        //
        this.anchorSpacingLabel.Text = ama.apx.aAw();
        this.anchorSpacingLabel.Location = new Point(16, 267);
        this.anchorSpacingLabel.Size = new Size(220, 34);
        this.anchorSpacingLabel.Name = ama.apx.aBy();
        this.anchorSpacingLabel.TabIndex = 15;
        //
        // anchorSpacingBox
        //
        this.anchorSpacingBox.Location = new Point(242, 264);
        this.anchorSpacingBox.Size = new Size(100, 22);
        this.anchorSpacingBox.Name = ama.apx.aBZ();
        this.anchorSpacingBox.TabIndex = 16;
        this.anchorSpacingBox.TextChanged += this.OnInputChanged;
        //
        // tiePanel
        //
        this.tiePanel.Controls.Add(this.tieInfoLabel);
        this.tiePanel.Controls.Add(this.tieHeadXLabel);
        this.tiePanel.Controls.Add(this.tieHeadXBox);
        this.tiePanel.Controls.Add(this.tieHeadYLabel);
        this.tiePanel.Controls.Add(this.tieHeadYBox);
        this.tiePanel.Controls.Add(this.tieAngleLabel);
        this.tiePanel.Controls.Add(this.tieAngleBox);
        this.tiePanel.Controls.Add(this.tieDirectionLabel);
        this.tiePanel.Controls.Add(this.tieDirectionCombo);
        this.tiePanel.Controls.Add(this.tieBondLengthLabel);
        this.tiePanel.Controls.Add(this.tieBondLengthBox);
        this.tiePanel.Controls.Add(this.tieBondResistanceLabel);
        this.tiePanel.Controls.Add(this.tieBondResistanceBox);
        this.tiePanel.Controls.Add(this.tieDesignForceLabel);
        this.tiePanel.Controls.Add(this.tieDesignForceBox);
        this.tiePanel.Controls.Add(this.tieSpacingLabel);
        this.tiePanel.Controls.Add(this.tieSpacingBox);
        this.tiePanel.Location = new Point(0, 78);
        this.tiePanel.Size = new Size(540, 336);
        this.tiePanel.Name = ama.apx.aBz();
        this.tiePanel.TabIndex = 1;
        //
        // tieInfoLabel
        //
        this.tieInfoLabel.Text = ama.apx.abA();
        this.tieInfoLabel.Location = new Point(16, 6);
        this.tieInfoLabel.Size = new Size(500, 56);
        this.tieInfoLabel.ForeColor = Color.FromArgb(110, 108, 102);
        this.tieInfoLabel.Name = ama.apx.aba();
        this.tieInfoLabel.TabIndex = 0;
        //
        // tieHeadXLabel
        //
        this.tieHeadXLabel.Text = ama.apx.aAp();
        this.tieHeadXLabel.Location = new Point(16, 69);
        this.tieHeadXLabel.Size = new Size(220, 34);
        this.tieHeadXLabel.Name = ama.apx.abB();
        this.tieHeadXLabel.TabIndex = 1;
        //
        // tieHeadXBox
        //
        this.tieHeadXBox.Location = new Point(242, 66);
        this.tieHeadXBox.Size = new Size(100, 22);
        this.tieHeadXBox.Name = ama.apx.abb();
        this.tieHeadXBox.TabIndex = 2;
        this.tieHeadXBox.TextChanged += this.OnInputChanged;
        //
        // tieHeadYLabel
        //
        this.tieHeadYLabel.Text = ama.apx.aAq();
        this.tieHeadYLabel.Location = new Point(16, 99);
        this.tieHeadYLabel.Size = new Size(220, 34);
        this.tieHeadYLabel.Name = ama.apx.abC();
        this.tieHeadYLabel.TabIndex = 3;
        //
        // tieHeadYBox
        //
        this.tieHeadYBox.Location = new Point(242, 96);
        this.tieHeadYBox.Size = new Size(100, 22);
        this.tieHeadYBox.Name = ama.apx.abc();
        this.tieHeadYBox.TabIndex = 4;
        this.tieHeadYBox.TextChanged += this.OnInputChanged;
        //
        // tieAngleLabel
        //
        this.tieAngleLabel.Text = ama.apx.aAr();
        this.tieAngleLabel.Location = new Point(16, 129);
        this.tieAngleLabel.Size = new Size(220, 34);
        this.tieAngleLabel.Name = ama.apx.abD();
        this.tieAngleLabel.TabIndex = 5;
        //
        // tieAngleBox
        //
        this.tieAngleBox.Location = new Point(242, 126);
        this.tieAngleBox.Size = new Size(100, 22);
        this.tieAngleBox.Name = ama.apx.abd();
        this.tieAngleBox.TabIndex = 6;
        this.tieAngleBox.TextChanged += this.OnInputChanged;
        //
        // tieDirectionLabel
        //
        this.tieDirectionLabel.Text = ama.apx.aAs();
        this.tieDirectionLabel.Location = new Point(16, 159);
        this.tieDirectionLabel.Size = new Size(220, 22);
        this.tieDirectionLabel.Name = ama.apx.abE();
        this.tieDirectionLabel.TabIndex = 7;
        //
        // tieDirectionCombo
        //
        this.tieDirectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.tieDirectionCombo.Location = new Point(242, 156);
        this.tieDirectionCombo.Size = new Size(180, 24);
        this.tieDirectionCombo.Items.AddRange(new object[] { ama.apx.aAf(), ama.apx.aAg() });
        this.tieDirectionCombo.SelectedIndex = 0;
        this.tieDirectionCombo.Name = ama.apx.abe();
        this.tieDirectionCombo.TabIndex = 8;
        this.tieDirectionCombo.SelectedIndexChanged += this.OnSelectionChanged;
        //
        // tieBondLengthLabel
        //
        this.tieBondLengthLabel.Text = ama.apx.aaa();
        this.tieBondLengthLabel.Location = new Point(16, 191);
        this.tieBondLengthLabel.Size = new Size(220, 34);
        this.tieBondLengthLabel.Name = ama.apx.abF();
        this.tieBondLengthLabel.TabIndex = 9;
        //
        // tieBondLengthBox
        //
        this.tieBondLengthBox.Location = new Point(242, 188);
        this.tieBondLengthBox.Size = new Size(100, 22);
        this.tieBondLengthBox.Name = ama.apx.abf();
        this.tieBondLengthBox.TabIndex = 10;
        this.tieBondLengthBox.TextChanged += this.OnInputChanged;
        //
        // tieBondResistanceLabel
        //
        this.tieBondResistanceLabel.Text = ama.apx.aab();
        this.tieBondResistanceLabel.Location = new Point(16, 221);
        this.tieBondResistanceLabel.Size = new Size(220, 34);
        this.tieBondResistanceLabel.Name = ama.apx.abG();
        this.tieBondResistanceLabel.TabIndex = 11;
        //
        // tieBondResistanceBox
        //
        this.tieBondResistanceBox.Location = new Point(242, 218);
        this.tieBondResistanceBox.Size = new Size(100, 22);
        this.tieBondResistanceBox.Name = ama.apx.abg();
        this.tieBondResistanceBox.TabIndex = 12;
        this.tieBondResistanceBox.TextChanged += this.OnInputChanged;
        //
        // tieDesignForceLabel
        //
        this.tieDesignForceLabel.Text = ama.apx.aac();
        this.tieDesignForceLabel.Location = new Point(16, 251);
        this.tieDesignForceLabel.Size = new Size(220, 34);
        this.tieDesignForceLabel.Name = ama.apx.abH();
        this.tieDesignForceLabel.TabIndex = 13;
        //
        // tieDesignForceBox
        //
        this.tieDesignForceBox.Location = new Point(242, 248);
        this.tieDesignForceBox.Size = new Size(100, 22);
        this.tieDesignForceBox.Name = ama.apx.abh();
        this.tieDesignForceBox.TabIndex = 14;
        this.tieDesignForceBox.TextChanged += this.OnInputChanged;
        //
        // tieSpacingLabel
        //
        this.tieSpacingLabel.Text = ama.apx.aAw();
        this.tieSpacingLabel.Location = new Point(16, 281);
        this.tieSpacingLabel.Size = new Size(220, 34);
        this.tieSpacingLabel.Name = ama.apx.abI();
        this.tieSpacingLabel.TabIndex = 15;
        //
        // tieSpacingBox
        //
        this.tieSpacingBox.Location = new Point(242, 278);
        this.tieSpacingBox.Size = new Size(100, 22);
        this.tieSpacingBox.Name = ama.apx.abi();
        this.tieSpacingBox.TabIndex = 16;
        this.tieSpacingBox.TextChanged += this.OnInputChanged;
        //
        // shearPanel
        //
        this.shearPanel.Controls.Add(this.shearInfoLabel);
        this.shearPanel.Controls.Add(this.shearSubTypeLabel);
        this.shearPanel.Controls.Add(this.shearSubTypeCombo);
        this.shearPanel.Controls.Add(this.shearHeadXLabel);
        this.shearPanel.Controls.Add(this.shearHeadXBox);
        this.shearPanel.Controls.Add(this.shearHeadYLabel);
        this.shearPanel.Controls.Add(this.shearHeadYBox);
        this.shearPanel.Controls.Add(this.shearLengthLabel);
        this.shearPanel.Controls.Add(this.shearLengthBox);
        this.shearPanel.Controls.Add(this.shearCapacityLabel);
        this.shearPanel.Controls.Add(this.shearCapacityBox);
        this.shearPanel.Controls.Add(this.shearCapacityButton);
        this.shearPanel.Controls.Add(this.shearSpacingLabel);
        this.shearPanel.Controls.Add(this.shearSpacingBox);
        this.shearPanel.Controls.Add(this.shearAnchorageLabel);
        this.shearPanel.Controls.Add(this.shearAnchorageBox);
        this.shearPanel.Controls.Add(this.momentCapacityLabel);
        this.shearPanel.Controls.Add(this.momentCapacityBox);
        this.shearPanel.Controls.Add(this.hingeSpacingLabel);
        this.shearPanel.Controls.Add(this.hingeSpacingBox);
        this.shearPanel.Location = new Point(0, 78);
        this.shearPanel.Size = new Size(540, 380);
        this.shearPanel.Name = ama.apx.abJ();
        this.shearPanel.TabIndex = 2;
        //
        // shearInfoLabel
        //
        this.shearInfoLabel.Text = ama.apx.abj();
        this.shearInfoLabel.Location = new Point(16, 6);
        this.shearInfoLabel.Size = new Size(500, 56);
        this.shearInfoLabel.ForeColor = Color.FromArgb(110, 108, 102);
        this.shearInfoLabel.Name = ama.apx.abK();
        this.shearInfoLabel.TabIndex = 0;
        //
        // shearSubTypeLabel
        //
        this.shearSubTypeLabel.Text = ama.apx.aaf();
        this.shearSubTypeLabel.Location = new Point(16, 55);
        this.shearSubTypeLabel.Size = new Size(220, 22);
        this.shearSubTypeLabel.Name = ama.apx.abk();
        this.shearSubTypeLabel.TabIndex = 1;
        //
        // shearSubTypeCombo
        //
        this.shearSubTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.shearSubTypeCombo.Location = new Point(242, 52);
        this.shearSubTypeCombo.Size = new Size(180, 24);
        this.shearSubTypeCombo.Items.AddRange(new object[] { ama.apx.aAh(), ama.apx.aAi(), ama.apx.aAj(), ama.apx.aAk(), ama.apx.aAl() });
        this.shearSubTypeCombo.SelectedIndex = 0;
        this.shearSubTypeCombo.Name = ama.apx.abL();
        this.shearSubTypeCombo.TabIndex = 2;
        this.shearSubTypeCombo.SelectedIndexChanged += this.OnSelectionChanged;
        this.shearSubTypeCombo.SelectedIndexChanged += this.OnSubTypeChanged;
        //
        // shearHeadXLabel
        //
        this.shearHeadXLabel.Text = ama.apx.abl();
        this.shearHeadXLabel.Location = new Point(16, 89);
        this.shearHeadXLabel.Size = new Size(220, 34);
        this.shearHeadXLabel.Name = ama.apx.abM();
        this.shearHeadXLabel.TabIndex = 3;
        //
        // shearHeadXBox
        //
        this.shearHeadXBox.Location = new Point(242, 86);
        this.shearHeadXBox.Size = new Size(100, 22);
        this.shearHeadXBox.Name = ama.apx.abm();
        this.shearHeadXBox.TabIndex = 4;
        this.shearHeadXBox.TextChanged += this.OnInputChanged;
        //
        // shearHeadYLabel
        //
        this.shearHeadYLabel.Text = ama.apx.aaG();
        this.shearHeadYLabel.Location = new Point(16, 119);
        this.shearHeadYLabel.Size = new Size(220, 34);
        this.shearHeadYLabel.Name = ama.apx.abN();
        this.shearHeadYLabel.TabIndex = 5;
        //
        // shearHeadYBox
        //
        this.shearHeadYBox.Location = new Point(242, 116);
        this.shearHeadYBox.Size = new Size(100, 22);
        this.shearHeadYBox.Name = ama.apx.abn();
        this.shearHeadYBox.TabIndex = 6;
        this.shearHeadYBox.TextChanged += this.OnInputChanged;
        //
        // shearLengthLabel
        //
        this.shearLengthLabel.Text = ama.apx.abO();
        this.shearLengthLabel.Location = new Point(16, 149);
        this.shearLengthLabel.Size = new Size(220, 34);
        this.shearLengthLabel.Name = ama.apx.abo();
        this.shearLengthLabel.TabIndex = 7;
        //
        // shearLengthBox
        //
        this.shearLengthBox.Location = new Point(242, 146);
        this.shearLengthBox.Size = new Size(100, 22);
        this.shearLengthBox.Name = ama.apx.abP();
        this.shearLengthBox.TabIndex = 8;
        this.shearLengthBox.TextChanged += this.OnInputChanged;
        //
        // shearCapacityLabel
        //
        this.shearCapacityLabel.Text = ama.apx.aaH();
        this.shearCapacityLabel.Location = new Point(16, 179);
        this.shearCapacityLabel.Size = new Size(220, 34);
        this.shearCapacityLabel.Name = ama.apx.abp();
        this.shearCapacityLabel.TabIndex = 9;
        //
        // shearCapacityBox
        //
        this.shearCapacityBox.Location = new Point(242, 176);
        this.shearCapacityBox.Size = new Size(100, 22);
        this.shearCapacityBox.Name = ama.apx.abQ();
        this.shearCapacityBox.TabIndex = 10;
        this.shearCapacityBox.TextChanged += this.OnInputChanged;
        //
        // shearCapacityButton
        //
        this.shearCapacityButton.Text = ama.apx.aaI();
        this.shearCapacityButton.Location = new Point(350, 175);
        this.shearCapacityButton.Size = new Size(150, 24);
        this.shearCapacityButton.Name = ama.apx.abq();
        this.shearCapacityButton.TabIndex = 11;
        this.shearCapacityButton.Click += this.OnShearCapacityClick;
        //
        // shearSpacingLabel
        //
        this.shearSpacingLabel.Text = ama.apx.aAw();
        this.shearSpacingLabel.Location = new Point(16, 209);
        this.shearSpacingLabel.Size = new Size(220, 34);
        this.shearSpacingLabel.Name = ama.apx.abR();
        this.shearSpacingLabel.TabIndex = 12;
        //
        // shearSpacingBox
        //
        this.shearSpacingBox.Location = new Point(242, 206);
        this.shearSpacingBox.Size = new Size(100, 22);
        this.shearSpacingBox.Name = ama.apx.abr();
        this.shearSpacingBox.TabIndex = 13;
        this.shearSpacingBox.TextChanged += this.OnInputChanged;
        //
        // shearAnchorageLabel
        //
        this.shearAnchorageLabel.Text = ama.apx.aaJ();
        this.shearAnchorageLabel.Location = new Point(16, 239);
        this.shearAnchorageLabel.Size = new Size(220, 34);
        this.shearAnchorageLabel.Name = ama.apx.abS();
        this.shearAnchorageLabel.TabIndex = 14;
        //
        // shearAnchorageBox
        //
        this.shearAnchorageBox.Location = new Point(242, 236);
        this.shearAnchorageBox.Size = new Size(100, 22);
        this.shearAnchorageBox.Name = ama.apx.abs();
        this.shearAnchorageBox.TabIndex = 15;
        this.shearAnchorageBox.TextChanged += this.OnInputChanged;
        //
        // momentCapacityLabel
        //
        this.momentCapacityLabel.Text = ama.apx.aaK();
        this.momentCapacityLabel.Location = new Point(16, 277);
        this.momentCapacityLabel.Size = new Size(220, 34);
        this.momentCapacityLabel.Name = ama.apx.abT();
        this.momentCapacityLabel.TabIndex = 16;
        //
        // momentCapacityBox
        //
        this.momentCapacityBox.Location = new Point(242, 274);
        this.momentCapacityBox.Size = new Size(100, 22);
        this.momentCapacityBox.Name = ama.apx.abt();
        this.momentCapacityBox.TabIndex = 17;
        this.momentCapacityBox.TextChanged += this.OnInputChanged;
        //
        // hingeSpacingLabel
        //
        this.hingeSpacingLabel.Text = ama.apx.aaL();
        this.hingeSpacingLabel.Location = new Point(16, 315);
        this.hingeSpacingLabel.Size = new Size(220, 34);
        this.hingeSpacingLabel.Name = ama.apx.abU();
        this.hingeSpacingLabel.TabIndex = 18;
        //
        // hingeSpacingBox
        //
        this.hingeSpacingBox.Location = new Point(242, 312);
        this.hingeSpacingBox.Size = new Size(100, 22);
        this.hingeSpacingBox.Name = ama.apx.abu();
        this.hingeSpacingBox.TabIndex = 19;
        this.hingeSpacingBox.TextChanged += this.OnInputChanged;
        //
        // kindLabel
        //
        this.kindLabel.Text = ama.apx.aAm();
        this.kindLabel.Location = new Point(16, 16);
        this.kindLabel.Size = new Size(110, 22);
        this.kindLabel.Name = ama.apx.fO();
        this.kindLabel.TabIndex = 3;
        //
        // kindCombo
        //
        this.kindCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.kindCombo.Location = new Point(132, 13);
        this.kindCombo.Size = new Size(390, 24);
        this.kindCombo.Items.AddRange(new object[] { ama.apx.aAc(), ama.apx.aAd(), ama.apx.aAe() });
        this.kindCombo.SelectedIndex = 0;
        this.kindCombo.Name = ama.apx.fo();
        this.kindCombo.TabIndex = 4;
        this.kindCombo.SelectedIndexChanged += this.OnKindChanged;
        //
        // nameLabel
        //
        this.nameLabel.Text = ama.apx.ga();
        this.nameLabel.Location = new Point(16, 48);
        this.nameLabel.Size = new Size(110, 22);
        this.nameLabel.Name = ama.apx.fp();
        this.nameLabel.TabIndex = 5;
        //
        // nameBox
        //
        this.nameBox.Location = new Point(132, 45);
        this.nameBox.Size = new Size(240, 22);
        this.nameBox.Name = ama.apx.fQ();
        this.nameBox.TabIndex = 6;
        //
        // summaryLabel
        //
        this.summaryLabel.Location = new Point(16, 476);
        this.summaryLabel.Size = new Size(510, 60);
        this.summaryLabel.ForeColor = Color.FromArgb(110, 108, 102);
        this.summaryLabel.Name = ama.apx.fL();
        this.summaryLabel.TabIndex = 7;
        //
        // okButton
        //
        this.okButton.Text = ama.apx.GH();
        this.okButton.Location = new Point(336, 544);
        this.okButton.Size = new Size(90, 30);
        this.okButton.Name = ama.apx.abV();
        this.okButton.TabIndex = 8;
        this.okButton.Click += this.OnOkClick;
        //
        // cancelButton
        //
        this.cancelButton.Text = ama.apx.DY();
        this.cancelButton.Location = new Point(432, 544);
        this.cancelButton.Size = new Size(90, 30);
        this.cancelButton.Name = ama.apx.Hy();
        this.cancelButton.TabIndex = 9;
        this.cancelButton.Click += this.OnCancelClick;
        //
        // SupportDialog
        //
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Size = new Size(560, 620);
        this.Text = ama.apx.aAb();
        this.Controls.Add(this.anchorPanel);
        this.Controls.Add(this.tiePanel);
        this.Controls.Add(this.shearPanel);
        this.Controls.Add(this.kindLabel);
        this.Controls.Add(this.kindCombo);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.nameBox);
        this.Controls.Add(this.summaryLabel);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Name = ama.apx.abv();
        this.anchorPanel.ResumeLayout(false);
        this.anchorPanel.PerformLayout();
        this.tiePanel.ResumeLayout(false);
        this.tiePanel.PerformLayout();
        this.shearPanel.ResumeLayout(false);
        this.shearPanel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
