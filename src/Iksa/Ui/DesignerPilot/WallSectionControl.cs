/*
 * Edits the wall settings of the project's active shoring section: wall type, excavation base
 * level, permanence, height and length, then the type-specific inputs for diaphragm, bored pile,
 * sheet pile or soldier pile walls. Bind stores the project and a dirty callback, fills the
 * profile lists and calls LoadFromProject, which copies model values into the controls. Each
 * control's change handler then writes its value straight back to project.ActiveSection, refreshes
 * the dependent displays and calls MarkDirty. The loading and updatingCapping flags let the
 * control set its own widgets without the writes being reported as user edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Ui.Controls;

namespace Iksa.Ui.DesignerPilot;

/// <summary>Seçili kesitin perde sistemi, temel boyutları, taban kotu ve kapak kirişi.</summary>
public sealed class WallSectionControl : UserControl
{
    /// <summary>
    /// Null until Bind runs; most handlers dereference it with the null-forgiving operator, so Bind
    /// must come before any user interaction.
    /// </summary>
    private ProjectModel? project;
    /// <summary>
    /// Callback supplied by the owner, reached only through MarkDirty.
    /// </summary>
    private Action? markDirty;
    /// <summary>
    /// True only inside LoadFromProject's try block; MarkDirty and some handlers check it.
    /// </summary>
    private bool loading;

    /// <summary>
    /// Receives the text that FieldDocumentation.Get returns when the type, wall height, thickness
    /// or pile diameter input gains focus; nothing is sent while it is null.
    /// </summary>
    public System.Action<string>? ShowDocumentation;

    /// <summary>
    /// Set around the capping checkbox and position assignments in LoadFromProject so their
    /// handlers return without writing to the model.
    /// </summary>
    private bool updatingCapping;

    private IContainer? components;
    private GroupBox grpSystem = null!;
    private Label lblType = null!;
    private ComboBox cmbType = null!;
    private Label lblExcavationBase = null!;
    private EngineeringNumeric numExcavationBase = null!;
    private Label lblExcavationBaseUnit = null!;
    private CheckBox chkOwnExcavationBase = null!;
    private Label lblLevels = null!;
    private CheckBox chkPermanent = null!;
    private GroupBox grpDimensions = null!;
    private Label lblWallHeight = null!;
    private EngineeringNumeric numWallHeight = null!;
    private Label lblLength = null!;
    private EngineeringNumeric numLength = null!;
    private Label lblLengthUnit = null!;
    private Label lblWallHeightUnit = null!;
    private GroupBox grpWallType = null!;
    private Panel pnlDiaphragm = null!;
    private Label lblThickness = null!;
    private EngineeringNumeric numThickness = null!;
    private Label lblThicknessUnit = null!;
    private Panel pnlPile = null!;
    private Button btnJetGrout = null!;
    private CheckBox chkSecantStaggered = null!;
    private Label lblPileDiameter = null!;
    private EngineeringNumeric numPileDiameter = null!;
    private Label lblPileDiameterUnit = null!;
    private Label lblPileSpacing = null!;
    private EngineeringNumeric numPileSpacing = null!;
    private Label lblPileSpacingUnit = null!;
    private Label lblCappingHeight = null!;
    private EngineeringNumeric numCappingHeight = null!;
    private Label lblCappingHeightUnit = null!;
    private Label lblCappingWidth = null!;
    private EngineeringNumeric numCappingWidth = null!;
    private Label lblCappingWidthUnit = null!;
    private CheckBox chkCappingBeam = null!;
    private ComboBox cmbCappingPosition = null!;
    private Panel pnlSheet = null!;
    private Label lblSheetProfile = null!;
    private ComboBox cmbSheetProfile = null!;
    private Label lblSheetArea = null!;
    private EngineeringNumeric numSheetArea = null!;
    private Label lblSheetAreaUnit = null!;
    private Label lblSheetInertia = null!;
    private EngineeringNumeric numSheetInertia = null!;
    private Label lblSheetInertiaUnit = null!;
    private Label lblSheetInfo = null!;
    private Panel pnlSoldier = null!;
    private Label lblSoldierProfile = null!;
    private ComboBox cmbSoldierProfile = null!;
    private Label lblSoldierSpacing = null!;
    private EngineeringNumeric numSoldierSpacing = null!;
    private Label lblSoldierSpacingUnit = null!;
    private Label lblLagging = null!;
    private EngineeringNumeric numLagging = null!;
    private Label lblLaggingUnit = null!;
    private Label lblSoldierArea = null!;
    private EngineeringNumeric numSoldierArea = null!;
    private Label lblSoldierAreaUnit = null!;
    private Label lblSoldierInertia = null!;
    private EngineeringNumeric numSoldierInertia = null!;
    private Label lblSoldierInertiaUnit = null!;
    private GroupBox grpStiffness = null!;
    private Label lblArea = null!;
    private TextBox txtArea = null!;
    private Label lblAreaUnit = null!;
    private Label lblInertia = null!;
    private TextBox txtInertia = null!;
    private Label lblInertiaUnit = null!;
    private Label lblEI = null!;
    private TextBox txtEI = null!;
    private Label lblEIUnit = null!;
    private Label lblEA = null!;
    private TextBox txtEA = null!;
    private Label lblEAUnit = null!;

    /// <summary>
    /// Suppresses the dirty callback while loading. Handlers that do not check loading themselves
    /// still write the loaded value back into the model during a load, but this keeps those writes
    /// from marking the project dirty.
    /// </summary>
    private void MarkDirty()
    {
        if (loading)
            return;
        markDirty?.Invoke();
    }

    /// <summary>
    /// Builds the controls only; project stays null until Bind is called.
    /// </summary>
    public WallSectionControl() => InitializeComponent();

    public WallSectionControl(ProjectModel project, Action markDirty) : this()
    {
        Bind(project, markDirty);
    }

    /// <summary>
    /// PopulateLists must run before LoadFromProject, because LoadFromProject selects combo items
    /// by index and looks up profile names in the lists that PopulateLists fills.
    /// </summary>
    public void Bind(ProjectModel project, Action markDirty)
    {
        this.project = project;
        this.markDirty = markDirty;
        PopulateLists();
        LoadFromProject();
    }

    /// <summary>
    /// The cmbType items are added in the same order as the four WallType members, because
    /// OnTypeChanged casts SelectedIndex to WallType and LoadFromProject casts WallType back to an
    /// index. Each profile list ends with an empty entry, and LoadFromProject selects it when the
    /// stored profile name is not in the library.
    /// </summary>
    private void PopulateLists()
    {
        cmbType.Items.Clear();
        cmbType.Items.AddRange(DisplayText.WallType(WallType.DiaphragmWall), DisplayText.WallType(WallType.BoredPile),
            DisplayText.WallType(WallType.SheetPile), DisplayText.WallType(WallType.SoldierPile));
        cmbSheetProfile.Items.Clear();
        cmbSheetProfile.Items.AddRange(EngineeringLibrary.SheetPileSections.Select(u => (object)u.Name).ToArray());
        cmbSheetProfile.Items.Add("");
        cmbSoldierProfile.Items.Clear();
        cmbSoldierProfile.Items.AddRange(EngineeringLibrary.SoldierProfileSections.Select(u => (object)u.Name).ToArray());
        cmbSoldierProfile.Items.Add("");
    }

    /// <summary>
    /// Changing the type swaps the visible panel and recomputes stiffness for the new type.
    /// UpdateStiffness reads WallType from the model, so the model has to be written first.
    /// </summary>
    private void OnTypeChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.WallType = (WallType)cmbType.SelectedIndex;
        UpdatePanelVisibility();
        UpdateStiffness();
        MarkDirty();
    }

    /// <summary>
    /// The level goes to the section when the section has its own excavation base, and to the
    /// project otherwise. The loading guard keeps LoadFromProject's clamped display value from
    /// being written back.
    /// </summary>
    private void OnExcavationBaseChanged(object? sender, EventArgs e)
    {
        if (loading)
            return;
        double level = (double)numExcavationBase.Value;
        ShoringSection section = project!.ActiveSection;
        if (section.KendiKaziTabanKotu)
            section.KaziTabanKotu = level;
        else
            project.KaziTabanKotu = level;
        UpdateLevelsLabel();
        MarkDirty();
    }

    /// <summary>
    /// Turning the section's own base off calls project.KaziKotlariniYay. Reloading the whole
    /// control afterwards makes numExcavationBase show the section's updated level.
    /// </summary>
    private void OnOwnExcavationBaseChanged(object? sender, EventArgs e)
    {
        if (loading)
            return;
        ShoringSection section = project!.ActiveSection;
        section.KendiKaziTabanKotu = chkOwnExcavationBase.Checked;
        if (!section.KendiKaziTabanKotu)
            project.KaziKotlariniYay();
        LoadFromProject();
        MarkDirty();
    }

    /// <summary>
    /// Builds one line from the wall top level, the excavation base level and the excavation
    /// height, each passed through Dil.C.
    /// </summary>
    private void UpdateLevelsLabel()
    {
        ShoringSection section = project!.ActiveSection;
        lblLevels.Text = Dil.C("", KotBicimi.Yaz(section.DuvarUstKotu))
            + Dil.C("", KotBicimi.Yaz(section.KaziTabanKotu))
            + Dil.C("", section.Excavation.Height);
    }

    /// <summary>
    /// The equality check skips redundant events, such as LoadFromProject assigning the value
    /// already stored, so the warning and the stage rebuild happen only on a real change. The
    /// warning is shown only when the option is switched on.
    /// </summary>
    private void OnPermanentChanged(object? sender, EventArgs e)
    {
        if (project == null)
            return;
        ShoringSection section = project.ActiveSection;
        if (section.Wall.PermanentShoring == chkPermanent.Checked)
            return;
        section.Wall.PermanentShoring = chkPermanent.Checked;
        if (chkPermanent.Checked)
            KaliciIksaUyarisi.Goster(FindForm());
        section.RebuildStages(project.AnalysisOptions);
        MarkDirty();
    }

    private void OnLengthChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Length = (double)numLength.Value;
        MarkDirty();
    }

    /// <summary>
    /// The excavation height is capped at the new wall height before stages are rebuilt. For
    /// example, with an excavation of 10 and a wall lowered to 8, the excavation becomes 8.
    /// </summary>
    private void OnWallHeightChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.Height = (double)numWallHeight.Value;
        if (project.ActiveSection.Excavation.Height > project.ActiveSection.Wall.Height)
            project.ActiveSection.Excavation.Height = project.ActiveSection.Wall.Height;
        project.ActiveSection.RebuildStages(project.AnalysisOptions);
        MarkDirty();
    }

    private void OnThicknessChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.Thickness = (double)numThickness.Value;
        UpdateStiffness();
        MarkDirty();
    }

    /// <summary>
    /// A new diameter resets the capping beam height and width to the diameter, for example 0.8
    /// gives a 0.8 by 0.8 beam. Setting the two numerics also fires their change handlers, which
    /// write the same values again. The loading guard matters because LoadFromProject sets the
    /// diameter before the capping values, so without the guard the stored capping size would be
    /// overwritten by the diameter.
    /// </summary>
    private void OnPileDiameterChanged(object? sender, EventArgs e)
    {
        if (loading)
            return;
        double diameter = (double)numPileDiameter.Value;
        project!.ActiveSection.Wall.PileDiameter = diameter;
        project.ActiveSection.Wall.CappingBeamHeight = diameter;
        project.ActiveSection.Wall.CappingBeamWidth = diameter;
        numCappingHeight.Value = (decimal)diameter;
        numCappingWidth.Value = (decimal)diameter;
        UpdateSecantOption();
        UpdateStiffness();
        MarkDirty();
    }

    /// <summary>
    /// The dialog receives a flag that is true for diaphragm and bored pile walls. The project is
    /// marked dirty only when the dialog returns OK and dialog.Yaz reports true.
    /// </summary>
    private void OnJetGroutClick(object? sender, EventArgs e)
    {
        if (project == null)
            return;
        ShoringSection section = project.ActiveSection;
        bool piledWall = section.WallType is WallType.DiaphragmWall or WallType.BoredPile;
        using var dialog = new JetGroutBlokDialog(section.JetBlok, piledWall);
        if (dialog.ShowDialog(FindForm()) == DialogResult.OK && dialog.Yaz(section.JetBlok))
        {
            UpdateJetGroutButton();
            MarkDirty();
        }
    }

    /// <summary>
    /// Returns when the model already matches the checkbox, so the assignment in UpdateSecantOption
    /// does not trigger a second stiffness update or a dirty mark.
    /// </summary>
    private void OnSecantStaggeredChanged(object? sender, EventArgs e)
    {
        if (project == null)
            return;
        WallGeometry wall = project.ActiveSection.Wall;
        if (wall.SekantSasirtmali == chkSecantStaggered.Checked)
            return;
        wall.SekantSasirtmali = chkSecantStaggered.Checked;
        UpdateStiffness();
        MarkDirty();
    }

    /// <summary>
    /// The button turns dark green while the section's JetBlok.Var is true and uses the default
    /// text colour otherwise.
    /// </summary>
    private void UpdateJetGroutButton()
    {
        if (project == null)
            return;
        bool hasBlock = project.ActiveSection.JetBlok.Var;
        btnJetGrout.Text = hasBlock ? Dil.C("") : Dil.C("");
        btnJetGrout.ForeColor = hasBlock ? Color.DarkGreen : SystemColors.ControlText;
    }

    /// <summary>
    /// Piles count as overlapping when spacing is below diameter by more than 1e-6. For example, a
    /// diameter of 0.8 with a spacing of 0.6 overlaps, while a spacing of 0.8 does not. The option
    /// is enabled only for overlapping piles in a section with no anchors and no struts. The text
    /// is chosen in order: non-overlapping first, then supported, then the remaining case. The
    /// green colour follows section.SekantSasirtmaliEtkin, not the checkbox state.
    /// </summary>
    private void UpdateSecantOption()
    {
        if (project == null)
            return;
        UpdateJetGroutButton();
        ShoringSection section = project.ActiveSection;
        chkSecantStaggered.Checked = section.Wall.SekantSasirtmali;
        bool overlapping = section.Wall.PileSpacing < section.Wall.PileDiameter - 1e-06;
        bool unsupported = section.Anchors.Count == 0 && section.Struts.Count == 0;
        chkSecantStaggered.Enabled = overlapping && unsupported;
        chkSecantStaggered.ForeColor = section.SekantSasirtmaliEtkin ? Color.DarkGreen : SystemColors.ControlText;
        chkSecantStaggered.Text = !overlapping ? Dil.C("") : !unsupported ? Dil.C("") : Dil.C("");
    }

    private void OnPileSpacingChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.PileSpacing = (double)numPileSpacing.Value;
        UpdateSecantOption();
        UpdateStiffness();
        MarkDirty();
    }

    private void OnCappingHeightChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.CappingBeamHeight = (double)numCappingHeight.Value;
        MarkDirty();
    }

    private void OnCappingWidthChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.CappingBeamWidth = (double)numCappingWidth.Value;
        MarkDirty();
    }

    /// <summary>
    /// Checked state is copied to the model and enables or disables the capping size and position
    /// inputs.
    /// </summary>
    private void OnCappingBeamChanged(object? sender, EventArgs e)
    {
        if (project == null || updatingCapping)
            return;
        project.ActiveSection.Wall.HasCappingBeam = chkCappingBeam.Checked;
        UpdateCappingEnabled();
        MarkDirty();
    }

    /// <summary>
    /// Index 1 maps to Offset. Any other index, including -1 when nothing is selected, maps to
    /// OnTop.
    /// </summary>
    private void OnCappingPositionChanged(object? sender, EventArgs e)
    {
        if (project == null || updatingCapping)
            return;
        project.ActiveSection.Wall.CappingPosition = cmbCappingPosition.SelectedIndex == 1
            ? CappingBeamPosition.Offset
            : CappingBeamPosition.OnTop;
        MarkDirty();
    }

    /// <summary>
    /// The UI state is taken from the checkbox rather than the model, so it is also correct right
    /// after LoadFromProject sets the checkbox under updatingCapping.
    /// </summary>
    private void UpdateCappingEnabled()
    {
        bool enabled = chkCappingBeam.Checked;
        numCappingHeight.Enabled = enabled;
        numCappingWidth.Enabled = enabled;
        cmbCappingPosition.Enabled = enabled;
    }

    /// <summary>
    /// The displayed text is stored as the profile, but the library lookup compares names against
    /// OrtakDil.Geri of that text. A library match disables manual area and inertia entry, then
    /// fills area, inertia and section modulus per meter from the library. Setting the numerics
    /// fires their handlers, which store the same values again. With no match, manual entry is
    /// enabled and the stored values are left unchanged.
    /// </summary>
    private void OnSheetProfileChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SheetProfile = cmbSheetProfile.Text;
        SheetPileSection? profile = EngineeringLibrary.SheetPileSections
            .FirstOrDefault(u => u.Name == OrtakDil.Geri(cmbSheetProfile.Text));
        numSheetArea.Enabled = profile == null;
        numSheetInertia.Enabled = profile == null;
        if (profile != null)
        {
            double area = EngineeringLibrary.SheetPileAreaPerMeter(profile);
            double inertia = EngineeringLibrary.SheetPileInertiaPerMeter(profile);
            project.ActiveSection.Wall.SheetAreaPerMeter = area;
            project.ActiveSection.Wall.SheetInertiaPerMeter = inertia;
            project.ActiveSection.Wall.SheetSectionModulusPerMeter = EngineeringLibrary.SheetPileSectionModulusPerMeter(profile);
            numSheetArea.Value = (decimal)area;
            numSheetInertia.Value = (decimal)inertia;
            UpdateStiffness();
        }
        UpdateSheetInfo();
        MarkDirty();
    }

    /// <summary>
    /// The info line shows the system width and the count that SurekliPerdeOlculeri.Adet gives for
    /// the section length. When PalplansCiftTeslim is true and a profile resolves, a note with
    /// double the width and half the count rounded up is appended, using integer division: a count
    /// of 7 gives (7 + 1) / 2 = 4.
    /// </summary>
    private void UpdateSheetInfo()
    {
        WallGeometry wall = project!.ActiveSection.Wall;
        double width = SurekliPerdeOlculeri.PalplansSistemGenisligiM(wall);
        int count = SurekliPerdeOlculeri.Adet(project.ActiveSection.Length, width);
        string pairNote = SurekliPerdeOlculeri.PalplansCiftTeslim(wall)
            ? Dil.C("", 2d * width, (count + 1) / 2)
            : "";
        lblSheetInfo.Text = SurekliPerdeOlculeri.PalplansProfili(wall) == null
            ? Dil.C("", width, count)
            : Dil.C("", width, count) + pairNote;
    }

    private void OnSheetAreaChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SheetAreaPerMeter = (double)numSheetArea.Value;
        UpdateStiffness();
        MarkDirty();
    }

    private void OnSheetInertiaChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SheetInertiaPerMeter = (double)numSheetInertia.Value;
        UpdateStiffness();
        MarkDirty();
    }

    /// <summary>
    /// A library match copies the profile's area and strong-axis inertia into the model and the
    /// numerics. Unlike the sheet panel, the manual area and inertia inputs stay enabled.
    /// </summary>
    private void OnSoldierProfileChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SoldierProfile = cmbSoldierProfile.Text;
        SteelBeamSection? profile = EngineeringLibrary.SoldierProfileSections
            .FirstOrDefault(u => u.Name == OrtakDil.Geri(cmbSoldierProfile.Text));
        if (profile != null)
        {
            project.ActiveSection.Wall.SoldierSectionArea = profile.Area;
            project.ActiveSection.Wall.SoldierSectionInertia = profile.InertiaStrongAxis;
            numSoldierArea.Value = (decimal)profile.Area;
            numSoldierInertia.Value = (decimal)profile.InertiaStrongAxis;
            UpdateStiffness();
        }
        MarkDirty();
    }

    private void OnSoldierSpacingChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SoldierSpacing = (double)numSoldierSpacing.Value;
        UpdateStiffness();
        MarkDirty();
    }

    private void OnLaggingChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.LaggingThickness = (double)numLagging.Value;
        MarkDirty();
    }

    private void OnSoldierAreaChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SoldierSectionArea = (double)numSoldierArea.Value;
        UpdateStiffness();
        MarkDirty();
    }

    private void OnSoldierInertiaChanged(object? sender, EventArgs e)
    {
        project!.ActiveSection.Wall.SoldierSectionInertia = (double)numSoldierInertia.Value;
        UpdateStiffness();
        MarkDirty();
    }

    private void OnTypeEnter(object? sender, EventArgs e)
    {
        ShowDocumentation?.Invoke(FieldDocumentation.Get(""));
    }

    private void OnWallHeightEnter(object? sender, EventArgs e)
    {
        ShowDocumentation?.Invoke(FieldDocumentation.Get(""));
    }

    private void OnThicknessEnter(object? sender, EventArgs e)
    {
        ShowDocumentation?.Invoke(FieldDocumentation.Get(""));
    }

    private void OnPileDiameterEnter(object? sender, EventArgs e)
    {
        ShowDocumentation?.Invoke(FieldDocumentation.Get(""));
    }

    /// <summary>
    /// Exactly one of the four panels is shown; they share the same location inside grpWallType.
    /// </summary>
    private void UpdatePanelVisibility()
    {
        pnlDiaphragm.Visible = project!.ActiveSection.WallType == WallType.DiaphragmWall;
        pnlPile.Visible = project.ActiveSection.WallType == WallType.BoredPile;
        pnlSheet.Visible = project.ActiveSection.WallType == WallType.SheetPile;
        pnlSoldier.Visible = project.ActiveSection.WallType == WallType.SoldierPile;
    }

    /// <summary>
    /// Works out area and inertia per meter of wall, then EI and EA from the matching modulus. For
    /// a diaphragm wall of thickness 0.6, A = 0.6 and I = 0.6³/12 = 0.018. For a bored pile of
    /// diameter 0.8 with a DonatiliKazikAraligi of 1.0, A = π·0.64/4 ≈ 0.503 and I = π·0.4096/64 ≈
    /// 0.0201. Spacings are floored at 0.01, so a spacing of zero divides by 0.01 instead of zero.
    /// Any type other than the first three is handled as a soldier pile.
    /// </summary>
    private void UpdateStiffness()
    {
        double area, inertia, modulus;
        switch (project!.ActiveSection.WallType)
        {
            case WallType.DiaphragmWall:
                area = project.ActiveSection.Wall.Thickness;
                inertia = Math.Pow(project.ActiveSection.Wall.Thickness, 3d) / 12d;
                modulus = project.Materials.ConcreteE;
                break;
            case WallType.BoredPile:
                area = Math.PI * Math.Pow(project.ActiveSection.Wall.PileDiameter, 2d) / 4d
                    / Math.Max(project.ActiveSection.DonatiliKazikAraligi, 0.01);
                inertia = Math.PI * Math.Pow(project.ActiveSection.Wall.PileDiameter, 4d) / 64d
                    / Math.Max(project.ActiveSection.DonatiliKazikAraligi, 0.01);
                modulus = project.Materials.ConcreteE;
                break;
            case WallType.SheetPile:
                area = project.ActiveSection.Wall.SheetAreaPerMeter;
                inertia = project.ActiveSection.Wall.SheetInertiaPerMeter;
                modulus = project.Materials.SteelE;
                break;
            default:
                area = project.ActiveSection.Wall.SoldierSectionArea / Math.Max(project.ActiveSection.Wall.SoldierSpacing, 0.01);
                inertia = project.ActiveSection.Wall.SoldierSectionInertia / Math.Max(project.ActiveSection.Wall.SoldierSpacing, 0.01);
                modulus = project.Materials.SteelE;
                break;
        }
        txtArea.Text = area.ToString("");
        txtInertia.Text = inertia.ToString("");
        txtEI.Text = (modulus * inertia).ToString("");
        txtEA.Text = (modulus * area).ToString("");
    }

    /// <summary>
    /// Every assignment may fire a change handler. The flag makes MarkDirty a no-op, and the
    /// try/finally clears the flag even if an assignment throws. Excavation base and length are
    /// clamped to their numerics' ranges, -1000..1000 and 0.5..10000. UpdateStiffness runs after
    /// the flag is cleared, so it works from the final model values.
    /// </summary>
    public void LoadFromProject()
    {
        loading = true;
        try
        {
            cmbType.SelectedIndex = (int)project!.ActiveSection.WallType;
            numExcavationBase.Value = (decimal)Math.Clamp(project.ActiveSection.KaziTabanKotu, -1000d, 1000d);
            chkOwnExcavationBase.Checked = project.ActiveSection.KendiKaziTabanKotu;
            UpdateLevelsLabel();
            chkPermanent.Checked = project.ActiveSection.Wall.PermanentShoring;
            numWallHeight.Value = (decimal)project.ActiveSection.Wall.Height;
            numLength.Value = (decimal)Math.Clamp(project.ActiveSection.Length, 0.5, 10000d);
            numThickness.Value = (decimal)project.ActiveSection.Wall.Thickness;
            numPileDiameter.Value = (decimal)project.ActiveSection.Wall.PileDiameter;
            numPileSpacing.Value = (decimal)project.ActiveSection.Wall.PileSpacing;
            UpdateSecantOption();
            numCappingHeight.Value = (decimal)project.ActiveSection.Wall.CappingBeamHeight;
            numCappingWidth.Value = (decimal)project.ActiveSection.Wall.CappingBeamWidth;
            updatingCapping = true;
            chkCappingBeam.Checked = project.ActiveSection.Wall.HasCappingBeam;
            cmbCappingPosition.SelectedIndex = project.ActiveSection.Wall.CappingPosition == CappingBeamPosition.Offset ? 1 : 0;
            updatingCapping = false;
            UpdateCappingEnabled();
            // A stored name not found in the list selects the last item, which is the empty entry
            // that PopulateLists appends.
            int sheetIndex = cmbSheetProfile.Items.IndexOf(project.ActiveSection.Wall.SheetProfile);
            cmbSheetProfile.SelectedIndex = sheetIndex >= 0 ? sheetIndex : cmbSheetProfile.Items.Count - 1;
            numSheetArea.Value = (decimal)project.ActiveSection.Wall.SheetAreaPerMeter;
            numSheetInertia.Value = (decimal)project.ActiveSection.Wall.SheetInertiaPerMeter;
            UpdateSheetInfo();
            int soldierIndex = cmbSoldierProfile.Items.IndexOf(project.ActiveSection.Wall.SoldierProfile);
            cmbSoldierProfile.SelectedIndex = soldierIndex >= 0 ? soldierIndex : cmbSoldierProfile.Items.Count - 1;
            numSoldierSpacing.Value = (decimal)project.ActiveSection.Wall.SoldierSpacing;
            numLagging.Value = (decimal)project.ActiveSection.Wall.LaggingThickness;
            numSoldierArea.Value = (decimal)project.ActiveSection.Wall.SoldierSectionArea;
            numSoldierInertia.Value = (decimal)project.ActiveSection.Wall.SoldierSectionInertia;
            UpdatePanelVisibility();
        }
        finally
        {
            loading = false;
        }
        UpdateStiffness();
    }

    /// <summary>
    /// Disposes the components container when there is one, then defers to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, sets fixed pixel positions and numeric ranges, and subscribes the
    /// change and focus handlers. The ranges set here are the bounds that LoadFromProject's clamps
    /// mirror.
    /// </summary>
    private void InitializeComponent()
    {
        grpSystem = new GroupBox();
        lblType = new Label();
        cmbType = new ComboBox();
        lblExcavationBase = new Label();
        numExcavationBase = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblExcavationBaseUnit = new Label();
        chkOwnExcavationBase = new CheckBox();
        lblLevels = new Label();
        chkPermanent = new CheckBox();
        grpDimensions = new GroupBox();
        lblWallHeight = new Label();
        numWallHeight = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblLength = new Label();
        numLength = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblLengthUnit = new Label();
        lblWallHeightUnit = new Label();
        grpWallType = new GroupBox();
        pnlDiaphragm = new Panel();
        lblThickness = new Label();
        numThickness = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblThicknessUnit = new Label();
        pnlPile = new Panel();
        lblPileDiameter = new Label();
        numPileDiameter = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblPileDiameterUnit = new Label();
        lblPileSpacing = new Label();
        numPileSpacing = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblPileSpacingUnit = new Label();
        lblCappingHeight = new Label();
        numCappingHeight = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblCappingHeightUnit = new Label();
        lblCappingWidth = new Label();
        numCappingWidth = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblCappingWidthUnit = new Label();
        chkCappingBeam = new CheckBox();
        cmbCappingPosition = new ComboBox();
        btnJetGrout = new Button();
        chkSecantStaggered = new CheckBox();
        pnlSheet = new Panel();
        lblSheetProfile = new Label();
        cmbSheetProfile = new ComboBox();
        lblSheetArea = new Label();
        numSheetArea = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblSheetAreaUnit = new Label();
        lblSheetInertia = new Label();
        numSheetInertia = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblSheetInertiaUnit = new Label();
        lblSheetInfo = new Label();
        pnlSoldier = new Panel();
        lblSoldierProfile = new Label();
        cmbSoldierProfile = new ComboBox();
        lblSoldierSpacing = new Label();
        numSoldierSpacing = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblSoldierSpacingUnit = new Label();
        lblLagging = new Label();
        numLagging = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblLaggingUnit = new Label();
        lblSoldierArea = new Label();
        numSoldierArea = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblSoldierAreaUnit = new Label();
        lblSoldierInertia = new Label();
        numSoldierInertia = new EngineeringNumeric(0m, -1000000000m, 1000000000m, 2, 0.10m);
        lblSoldierInertiaUnit = new Label();
        grpStiffness = new GroupBox();
        lblArea = new Label();
        txtArea = new TextBox();
        lblAreaUnit = new Label();
        lblInertia = new Label();
        txtInertia = new TextBox();
        lblInertiaUnit = new Label();
        lblEI = new Label();
        txtEI = new TextBox();
        lblEIUnit = new Label();
        lblEA = new Label();
        txtEA = new TextBox();
        lblEAUnit = new Label();
        grpSystem.SuspendLayout();
        grpDimensions.SuspendLayout();
        grpWallType.SuspendLayout();
        pnlDiaphragm.SuspendLayout();
        pnlPile.SuspendLayout();
        pnlSheet.SuspendLayout();
        pnlSoldier.SuspendLayout();
        grpStiffness.SuspendLayout();
        SuspendLayout();

        grpSystem.Text = "";
        grpSystem.Location = new Point(12, 12);
        grpSystem.Size = new Size(730, 118);
        grpSystem.TabIndex = 0;
        grpSystem.TabStop = false;

        lblType.Text = "";
        lblType.Location = new Point(16, 32);
        lblType.Size = new Size(140, 20);
        lblType.AutoSize = false;

        cmbType.Location = new Point(172, 29);
        cmbType.Size = new Size(220, 23);
        cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbType.TabIndex = 1;

        lblExcavationBase.Text = "";
        lblExcavationBase.Location = new Point(410, 32);
        lblExcavationBase.Size = new Size(120, 20);
        lblExcavationBase.AutoSize = false;

        numExcavationBase.Location = new Point(536, 29);
        numExcavationBase.Size = new Size(100, 23);
        numExcavationBase.Minimum = -1000m;
        numExcavationBase.Maximum = 1000m;
        numExcavationBase.DecimalPlaces = 2;
        numExcavationBase.Increment = 0.10m;
        numExcavationBase.TabIndex = 2;

        lblExcavationBaseUnit.Text = "";
        lblExcavationBaseUnit.Location = new Point(642, 32);
        lblExcavationBaseUnit.Size = new Size(30, 20);
        lblExcavationBaseUnit.AutoSize = false;

        chkOwnExcavationBase.Text = "";
        chkOwnExcavationBase.Location = new Point(410, 60);
        chkOwnExcavationBase.Size = new Size(300, 22);
        chkOwnExcavationBase.AutoSize = false;
        chkOwnExcavationBase.TabIndex = 6;

        lblLevels.Location = new Point(16, 88);
        lblLevels.Size = new Size(700, 20);
        lblLevels.AutoSize = false;

        grpSystem.Controls.Add(lblType);
        cmbType.SelectedIndexChanged += OnTypeChanged;
        cmbType.Enter += OnTypeEnter;
        grpSystem.Controls.Add(cmbType);
        grpSystem.Controls.Add(lblExcavationBase);
        numExcavationBase.ValueChanged += OnExcavationBaseChanged;
        grpSystem.Controls.Add(numExcavationBase);
        grpSystem.Controls.Add(lblExcavationBaseUnit);
        chkOwnExcavationBase.CheckedChanged += OnOwnExcavationBaseChanged;
        grpSystem.Controls.Add(chkOwnExcavationBase);
        grpSystem.Controls.Add(lblLevels);

        chkPermanent.Text = "";
        chkPermanent.Location = new Point(16, 60);
        chkPermanent.Size = new Size(380, 22);
        chkPermanent.AutoSize = false;
        chkPermanent.TabIndex = 3;
        chkPermanent.CheckedChanged += OnPermanentChanged;
        grpSystem.Controls.Add(chkPermanent);

        btnJetGrout.Text = "";
        btnJetGrout.Location = new Point(560, 84);
        btnJetGrout.Size = new Size(160, 26);
        btnJetGrout.Name = "";
        btnJetGrout.Click += OnJetGroutClick;
        grpSystem.Controls.Add(btnJetGrout);

        grpDimensions.Text = "";
        grpDimensions.Location = new Point(754, 12);
        grpDimensions.Size = new Size(730, 66);
        grpDimensions.TabIndex = 3;
        grpDimensions.TabStop = false;

        lblWallHeight.Text = "";
        lblWallHeight.Location = new Point(16, 28);
        lblWallHeight.Size = new Size(140, 20);
        lblWallHeight.AutoSize = false;

        numWallHeight.Location = new Point(172, 25);
        numWallHeight.Size = new Size(100, 23);
        numWallHeight.Minimum = 0.1m;
        numWallHeight.Maximum = 1000m;
        numWallHeight.DecimalPlaces = 2;
        numWallHeight.Increment = 0.10m;
        numWallHeight.TabIndex = 4;

        lblLength.Text = "";
        lblLength.Location = new Point(330, 28);
        lblLength.Size = new Size(120, 20);
        lblLength.AutoSize = false;

        numLength.Location = new Point(456, 25);
        numLength.Size = new Size(100, 23);
        numLength.Minimum = 0.5m;
        numLength.Maximum = 10000m;
        numLength.DecimalPlaces = 2;
        numLength.Increment = 1m;
        numLength.TabIndex = 5;
        numLength.ValueChanged += OnLengthChanged;

        lblLengthUnit.Text = "";
        lblLengthUnit.Location = new Point(562, 28);
        lblLengthUnit.Size = new Size(120, 20);
        lblLengthUnit.AutoSize = false;

        lblWallHeightUnit.Text = "";
        lblWallHeightUnit.Location = new Point(278, 28);
        lblWallHeightUnit.Size = new Size(30, 20);
        lblWallHeightUnit.AutoSize = false;

        grpDimensions.Controls.Add(lblWallHeight);
        numWallHeight.ValueChanged += OnWallHeightChanged;
        numWallHeight.Enter += OnWallHeightEnter;
        grpDimensions.Controls.Add(numWallHeight);
        grpDimensions.Controls.Add(lblLength);
        grpDimensions.Controls.Add(numLength);
        grpDimensions.Controls.Add(lblLengthUnit);
        grpDimensions.Controls.Add(lblWallHeightUnit);

        grpWallType.Text = "";
        grpWallType.Location = new Point(12, 138);
        grpWallType.Size = new Size(730, 170);
        grpWallType.TabIndex = 5;
        grpWallType.TabStop = false;

        pnlDiaphragm.Location = new Point(10, 22);
        pnlDiaphragm.Size = new Size(700, 130);
        pnlDiaphragm.TabIndex = 0;

        lblThickness.Text = "";
        lblThickness.Location = new Point(0, 4);
        lblThickness.Size = new Size(140, 20);
        lblThickness.AutoSize = false;

        numThickness.Location = new Point(146, 1);
        numThickness.Size = new Size(100, 23);
        numThickness.Minimum = 0.1m;
        numThickness.Maximum = 5m;
        numThickness.DecimalPlaces = 2;
        numThickness.Increment = 0.05m;
        numThickness.TabIndex = 0;

        lblThicknessUnit.Text = "";
        lblThicknessUnit.Location = new Point(252, 4);
        lblThicknessUnit.Size = new Size(30, 20);
        lblThicknessUnit.AutoSize = false;

        pnlDiaphragm.Controls.Add(lblThickness);
        numThickness.ValueChanged += OnThicknessChanged;
        numThickness.Enter += OnThicknessEnter;
        pnlDiaphragm.Controls.Add(numThickness);
        pnlDiaphragm.Controls.Add(lblThicknessUnit);

        pnlPile.Location = new Point(10, 22);
        pnlPile.Size = new Size(700, 130);
        pnlPile.TabIndex = 1;

        lblPileDiameter.Text = "";
        lblPileDiameter.Location = new Point(0, 4);
        lblPileDiameter.Size = new Size(140, 20);
        lblPileDiameter.AutoSize = false;

        numPileDiameter.Location = new Point(146, 1);
        numPileDiameter.Size = new Size(100, 23);
        numPileDiameter.Minimum = 0.2m;
        numPileDiameter.Maximum = 3m;
        numPileDiameter.DecimalPlaces = 2;
        numPileDiameter.Increment = 0.05m;
        numPileDiameter.TabIndex = 0;

        lblPileDiameterUnit.Text = "";
        lblPileDiameterUnit.Location = new Point(252, 4);
        lblPileDiameterUnit.Size = new Size(30, 20);
        lblPileDiameterUnit.AutoSize = false;

        lblPileSpacing.Text = "";
        lblPileSpacing.Location = new Point(0, 36);
        lblPileSpacing.Size = new Size(140, 20);
        lblPileSpacing.AutoSize = false;

        numPileSpacing.Location = new Point(146, 33);
        numPileSpacing.Size = new Size(100, 23);
        numPileSpacing.Minimum = 0.2m;
        numPileSpacing.Maximum = 5m;
        numPileSpacing.DecimalPlaces = 2;
        numPileSpacing.Increment = 0.05m;
        numPileSpacing.TabIndex = 1;

        lblPileSpacingUnit.Text = "";
        lblPileSpacingUnit.Location = new Point(252, 36);
        lblPileSpacingUnit.Size = new Size(30, 20);
        lblPileSpacingUnit.AutoSize = false;

        lblCappingHeight.Text = "";
        lblCappingHeight.Location = new Point(0, 68);
        lblCappingHeight.Size = new Size(140, 20);
        lblCappingHeight.AutoSize = false;

        numCappingHeight.Location = new Point(146, 65);
        numCappingHeight.Size = new Size(100, 23);
        numCappingHeight.Minimum = 0.1m;
        numCappingHeight.Maximum = 5m;
        numCappingHeight.DecimalPlaces = 2;
        numCappingHeight.Increment = 0.05m;
        numCappingHeight.TabIndex = 2;

        lblCappingHeightUnit.Text = "";
        lblCappingHeightUnit.Location = new Point(252, 68);
        lblCappingHeightUnit.Size = new Size(30, 20);
        lblCappingHeightUnit.AutoSize = false;

        lblCappingWidth.Text = "";
        lblCappingWidth.Location = new Point(0, 100);
        lblCappingWidth.Size = new Size(140, 20);
        lblCappingWidth.AutoSize = false;

        numCappingWidth.Location = new Point(146, 97);
        numCappingWidth.Size = new Size(100, 23);
        numCappingWidth.Minimum = 0.1m;
        numCappingWidth.Maximum = 5m;
        numCappingWidth.DecimalPlaces = 2;
        numCappingWidth.Increment = 0.05m;
        numCappingWidth.TabIndex = 3;

        lblCappingWidthUnit.Text = "";
        lblCappingWidthUnit.Location = new Point(252, 100);
        lblCappingWidthUnit.Size = new Size(30, 20);
        lblCappingWidthUnit.AutoSize = false;

        chkCappingBeam.Text = "";
        chkCappingBeam.Location = new Point(300, 66);
        chkCappingBeam.Size = new Size(395, 22);
        chkCappingBeam.AutoSize = false;
        chkCappingBeam.Checked = true;
        chkCappingBeam.TabIndex = 4;

        cmbCappingPosition.Location = new Point(300, 97);
        cmbCappingPosition.Size = new Size(395, 23);
        cmbCappingPosition.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbCappingPosition.Items.Add("");
        cmbCappingPosition.Items.Add("");
        cmbCappingPosition.SelectedIndex = 0;
        cmbCappingPosition.TabIndex = 5;

        pnlPile.Controls.Add(lblPileDiameter);
        numPileDiameter.ValueChanged += OnPileDiameterChanged;
        numPileDiameter.Enter += OnPileDiameterEnter;
        pnlPile.Controls.Add(numPileDiameter);
        pnlPile.Controls.Add(lblPileDiameterUnit);
        pnlPile.Controls.Add(lblPileSpacing);
        numPileSpacing.ValueChanged += OnPileSpacingChanged;
        pnlPile.Controls.Add(numPileSpacing);
        pnlPile.Controls.Add(lblPileSpacingUnit);
        pnlPile.Controls.Add(lblCappingHeight);
        numCappingHeight.ValueChanged += OnCappingHeightChanged;
        pnlPile.Controls.Add(numCappingHeight);
        pnlPile.Controls.Add(lblCappingHeightUnit);
        pnlPile.Controls.Add(lblCappingWidth);
        numCappingWidth.ValueChanged += OnCappingWidthChanged;
        pnlPile.Controls.Add(numCappingWidth);
        pnlPile.Controls.Add(lblCappingWidthUnit);
        chkCappingBeam.CheckedChanged += OnCappingBeamChanged;
        pnlPile.Controls.Add(chkCappingBeam);
        cmbCappingPosition.SelectedIndexChanged += OnCappingPositionChanged;
        pnlPile.Controls.Add(cmbCappingPosition);

        chkSecantStaggered.Text = "";
        chkSecantStaggered.Location = new Point(300, 34);
        chkSecantStaggered.Size = new Size(395, 22);
        chkSecantStaggered.AutoSize = false;
        chkSecantStaggered.Name = "";
        chkSecantStaggered.CheckedChanged += OnSecantStaggeredChanged;
        pnlPile.Controls.Add(chkSecantStaggered);

        pnlSheet.Location = new Point(10, 22);
        pnlSheet.Size = new Size(700, 130);
        pnlSheet.TabIndex = 2;

        lblSheetProfile.Text = "";
        lblSheetProfile.Location = new Point(0, 4);
        lblSheetProfile.Size = new Size(140, 20);
        lblSheetProfile.AutoSize = false;

        cmbSheetProfile.Location = new Point(146, 1);
        cmbSheetProfile.Size = new Size(200, 23);
        cmbSheetProfile.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSheetProfile.TabIndex = 0;

        lblSheetArea.Text = "";
        lblSheetArea.Location = new Point(0, 36);
        lblSheetArea.Size = new Size(140, 20);
        lblSheetArea.AutoSize = false;

        numSheetArea.Location = new Point(146, 33);
        numSheetArea.Size = new Size(100, 23);
        numSheetArea.Minimum = 0.0001m;
        numSheetArea.Maximum = 2m;
        numSheetArea.DecimalPlaces = 6;
        numSheetArea.Increment = 0.0001m;
        numSheetArea.TabIndex = 1;

        lblSheetAreaUnit.Text = "";
        lblSheetAreaUnit.Location = new Point(252, 36);
        lblSheetAreaUnit.Size = new Size(50, 20);
        lblSheetAreaUnit.AutoSize = false;

        lblSheetInertia.Text = "";
        lblSheetInertia.Location = new Point(0, 68);
        lblSheetInertia.Size = new Size(140, 20);
        lblSheetInertia.AutoSize = false;

        numSheetInertia.Location = new Point(146, 65);
        numSheetInertia.Size = new Size(100, 23);
        numSheetInertia.Minimum = 0.000001m;
        numSheetInertia.Maximum = 2m;
        numSheetInertia.DecimalPlaces = 6;
        numSheetInertia.Increment = 0.00001m;
        numSheetInertia.TabIndex = 2;

        lblSheetInertiaUnit.Text = "";
        lblSheetInertiaUnit.Location = new Point(252, 68);
        lblSheetInertiaUnit.Size = new Size(50, 20);
        lblSheetInertiaUnit.AutoSize = false;

        lblSheetInfo.Text = "";
        lblSheetInfo.Location = new Point(0, 100);
        lblSheetInfo.Size = new Size(690, 22);
        lblSheetInfo.AutoSize = false;
        lblSheetInfo.ForeColor = Color.FromArgb(90, 100, 110);

        pnlSheet.Controls.Add(lblSheetProfile);
        cmbSheetProfile.SelectedIndexChanged += OnSheetProfileChanged;
        pnlSheet.Controls.Add(cmbSheetProfile);
        pnlSheet.Controls.Add(lblSheetArea);
        numSheetArea.ValueChanged += OnSheetAreaChanged;
        pnlSheet.Controls.Add(numSheetArea);
        pnlSheet.Controls.Add(lblSheetAreaUnit);
        pnlSheet.Controls.Add(lblSheetInertia);
        numSheetInertia.ValueChanged += OnSheetInertiaChanged;
        pnlSheet.Controls.Add(numSheetInertia);
        pnlSheet.Controls.Add(lblSheetInertiaUnit);
        pnlSheet.Controls.Add(lblSheetInfo);

        pnlSoldier.Location = new Point(10, 22);
        pnlSoldier.Size = new Size(700, 130);
        pnlSoldier.TabIndex = 3;

        lblSoldierProfile.Text = "";
        lblSoldierProfile.Location = new Point(0, 4);
        lblSoldierProfile.Size = new Size(140, 20);
        lblSoldierProfile.AutoSize = false;

        cmbSoldierProfile.Location = new Point(146, 1);
        cmbSoldierProfile.Size = new Size(200, 23);
        cmbSoldierProfile.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSoldierProfile.TabIndex = 0;

        lblSoldierSpacing.Text = "";
        lblSoldierSpacing.Location = new Point(0, 36);
        lblSoldierSpacing.Size = new Size(140, 20);
        lblSoldierSpacing.AutoSize = false;

        numSoldierSpacing.Location = new Point(146, 33);
        numSoldierSpacing.Size = new Size(100, 23);
        numSoldierSpacing.Minimum = 0.5m;
        numSoldierSpacing.Maximum = 10m;
        numSoldierSpacing.DecimalPlaces = 2;
        numSoldierSpacing.Increment = 0.10m;
        numSoldierSpacing.TabIndex = 1;

        lblSoldierSpacingUnit.Text = "";
        lblSoldierSpacingUnit.Location = new Point(252, 36);
        lblSoldierSpacingUnit.Size = new Size(30, 20);
        lblSoldierSpacingUnit.AutoSize = false;

        lblLagging.Text = "";
        lblLagging.Location = new Point(0, 68);
        lblLagging.Size = new Size(140, 20);
        lblLagging.AutoSize = false;

        numLagging.Location = new Point(146, 65);
        numLagging.Size = new Size(100, 23);
        numLagging.Minimum = 0.02m;
        numLagging.Maximum = 1m;
        numLagging.DecimalPlaces = 2;
        numLagging.Increment = 0.01m;
        numLagging.TabIndex = 2;

        lblLaggingUnit.Text = "";
        lblLaggingUnit.Location = new Point(252, 68);
        lblLaggingUnit.Size = new Size(30, 20);
        lblLaggingUnit.AutoSize = false;

        lblSoldierArea.Text = "";
        lblSoldierArea.Location = new Point(360, 4);
        lblSoldierArea.Size = new Size(90, 20);
        lblSoldierArea.AutoSize = false;

        numSoldierArea.Location = new Point(456, 1);
        numSoldierArea.Size = new Size(100, 23);
        numSoldierArea.Minimum = 0.0001m;
        numSoldierArea.Maximum = 2m;
        numSoldierArea.DecimalPlaces = 6;
        numSoldierArea.Increment = 0.0001m;
        numSoldierArea.TabIndex = 3;

        lblSoldierAreaUnit.Text = "";
        lblSoldierAreaUnit.Location = new Point(562, 4);
        lblSoldierAreaUnit.Size = new Size(40, 20);
        lblSoldierAreaUnit.AutoSize = false;

        lblSoldierInertia.Text = "";
        lblSoldierInertia.Location = new Point(360, 36);
        lblSoldierInertia.Size = new Size(90, 20);
        lblSoldierInertia.AutoSize = false;

        numSoldierInertia.Location = new Point(456, 33);
        numSoldierInertia.Size = new Size(100, 23);
        numSoldierInertia.Minimum = 0.00000001m;
        numSoldierInertia.Maximum = 2m;
        numSoldierInertia.DecimalPlaces = 8;
        numSoldierInertia.Increment = 0.00001m;
        numSoldierInertia.TabIndex = 4;

        lblSoldierInertiaUnit.Text = "";
        lblSoldierInertiaUnit.Location = new Point(562, 36);
        lblSoldierInertiaUnit.Size = new Size(40, 20);
        lblSoldierInertiaUnit.AutoSize = false;

        pnlSoldier.Controls.Add(lblSoldierProfile);
        cmbSoldierProfile.SelectedIndexChanged += OnSoldierProfileChanged;
        pnlSoldier.Controls.Add(cmbSoldierProfile);
        pnlSoldier.Controls.Add(lblSoldierSpacing);
        numSoldierSpacing.ValueChanged += OnSoldierSpacingChanged;
        pnlSoldier.Controls.Add(numSoldierSpacing);
        pnlSoldier.Controls.Add(lblSoldierSpacingUnit);
        pnlSoldier.Controls.Add(lblLagging);
        numLagging.ValueChanged += OnLaggingChanged;
        pnlSoldier.Controls.Add(numLagging);
        pnlSoldier.Controls.Add(lblLaggingUnit);
        pnlSoldier.Controls.Add(lblSoldierArea);
        numSoldierArea.ValueChanged += OnSoldierAreaChanged;
        pnlSoldier.Controls.Add(numSoldierArea);
        pnlSoldier.Controls.Add(lblSoldierAreaUnit);
        pnlSoldier.Controls.Add(lblSoldierInertia);
        numSoldierInertia.ValueChanged += OnSoldierInertiaChanged;
        pnlSoldier.Controls.Add(numSoldierInertia);
        pnlSoldier.Controls.Add(lblSoldierInertiaUnit);

        grpWallType.Controls.Add(pnlDiaphragm);
        grpWallType.Controls.Add(pnlPile);
        grpWallType.Controls.Add(pnlSheet);
        grpWallType.Controls.Add(pnlSoldier);

        grpStiffness.Text = "";
        grpStiffness.Location = new Point(754, 110);
        grpStiffness.Size = new Size(730, 96);
        grpStiffness.TabIndex = 6;
        grpStiffness.TabStop = false;

        lblArea.Text = "";
        lblArea.Location = new Point(16, 30);
        lblArea.Size = new Size(60, 20);
        lblArea.AutoSize = false;

        txtArea.Location = new Point(78, 27);
        txtArea.Size = new Size(110, 23);
        txtArea.ReadOnly = true;
        txtArea.TabStop = false;

        lblAreaUnit.Text = "";
        lblAreaUnit.Location = new Point(194, 30);
        lblAreaUnit.Size = new Size(50, 20);
        lblAreaUnit.AutoSize = false;

        lblInertia.Text = "";
        lblInertia.Location = new Point(300, 30);
        lblInertia.Size = new Size(60, 20);
        lblInertia.AutoSize = false;

        txtInertia.Location = new Point(362, 27);
        txtInertia.Size = new Size(110, 23);
        txtInertia.ReadOnly = true;
        txtInertia.TabStop = false;

        lblInertiaUnit.Text = "";
        lblInertiaUnit.Location = new Point(478, 30);
        lblInertiaUnit.Size = new Size(50, 20);
        lblInertiaUnit.AutoSize = false;

        lblEI.Text = "";
        lblEI.Location = new Point(16, 62);
        lblEI.Size = new Size(60, 20);
        lblEI.AutoSize = false;

        txtEI.Location = new Point(78, 59);
        txtEI.Size = new Size(110, 23);
        txtEI.ReadOnly = true;
        txtEI.TabStop = false;

        lblEIUnit.Text = "";
        lblEIUnit.Location = new Point(194, 62);
        lblEIUnit.Size = new Size(70, 20);
        lblEIUnit.AutoSize = false;

        lblEA.Text = "";
        lblEA.Location = new Point(300, 62);
        lblEA.Size = new Size(60, 20);
        lblEA.AutoSize = false;

        txtEA.Location = new Point(362, 59);
        txtEA.Size = new Size(110, 23);
        txtEA.ReadOnly = true;
        txtEA.TabStop = false;

        lblEAUnit.Text = "";
        lblEAUnit.Location = new Point(478, 62);
        lblEAUnit.Size = new Size(50, 20);
        lblEAUnit.AutoSize = false;

        grpStiffness.Controls.Add(lblArea);
        grpStiffness.Controls.Add(txtArea);
        grpStiffness.Controls.Add(lblAreaUnit);
        grpStiffness.Controls.Add(lblInertia);
        grpStiffness.Controls.Add(txtInertia);
        grpStiffness.Controls.Add(lblInertiaUnit);
        grpStiffness.Controls.Add(lblEI);
        grpStiffness.Controls.Add(txtEI);
        grpStiffness.Controls.Add(lblEIUnit);
        grpStiffness.Controls.Add(lblEA);
        grpStiffness.Controls.Add(txtEA);
        grpStiffness.Controls.Add(lblEAUnit);

        AutoScroll = true;
        Size = new Size(1520, 300);
        Controls.Add(grpSystem);
        Controls.Add(grpDimensions);
        Controls.Add(grpWallType);
        Controls.Add(grpStiffness);
        Name = "";
        grpSystem.ResumeLayout(false);
        grpDimensions.ResumeLayout(false);
        pnlDiaphragm.ResumeLayout(false);
        pnlPile.ResumeLayout(false);
        pnlSheet.ResumeLayout(false);
        pnlSoldier.ResumeLayout(false);
        grpWallType.ResumeLayout(false);
        grpStiffness.ResumeLayout(false);
        grpStiffness.PerformLayout();
        ResumeLayout(false);
    }
}
