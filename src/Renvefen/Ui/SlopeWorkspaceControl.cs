/*
 * This part of the workspace control keeps a numbered list of saved analysis steps and shows it in
 * the list box byc. It can add a step as a snapshot of the current project, rename or delete a
 * step, and restore the project from a step while keeping the current step list. Adding a step
 * needs a static search result with a critical surface, and GirdiGuncel() must return true. Every
 * change sets brf.IsDirty and rebuilds the list. The drawing command applies any north-angle
 * change and then sends the user to the plan sheet, the batch section scan or a single-section DXF
 * export.
 */
using System.ComponentModel;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Cizim;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl
{
    private bool isBusy;
    private SlopeModel? lastModel;
    private SliceSet? sliceSet;
    private SlipSurface? slipSurface;
    private AnalysisCase analysisCase;
    private CircleResult? circleResult;
    /// <summary>
    /// These three expression-bodied properties read bru, brv and brw on each access. AddStep_Click
    /// uses their Critical entries to record the static factor and the positive and negative
    /// seismic factors.
    /// </summary>
    private SearchResult? staticResult => bru;
    private SearchResult? quakePlusResult => brv;
    private SearchResult? quakeMinusResult => brw;
    private Action<string>? statusCallback;
    private Action? changedCallback;
    private PaftaKimligi? paftaKimligi;
    private Func<CiviGrAktarimi>? civiGrAktarimiProvider;
    private RenvefenKaplamaSonucu? kaplamaSonucu;

    // --- Tasarım ---

    private IContainer? components;
    private FlowLayoutPanel StepsPanel = default!;
    private GroupBox GeometryGroup = default!;
    private GroupBox SoilLayersGroup = default!;
    private GroupBox WaterAndLoadsGroup = default!;
    private GroupBox AnchorsGroup = default!;
    private GroupBox SearchGroup = default!;
    private GroupBox AnalysisAndMaterialsGroup = default!;
    private ToolStrip CommandsStrip = default!;
    private ToolStrip PanelsStrip = default!;
    private ToolStrip StepsToolStrip = default!;
    private ToolStrip ViewportToolStrip = default!;
    private ToolStrip ReportStrip = default!;
    private ToolStrip RunStrip = default!;
    private ToolStripLabel AnalysisCaseLabel = default!;
    private ToolStripComboBox AnalysisCaseCombo = default!;
    private ToolStripSeparator ToolGapSeparator = default!;
    private FlowLayoutPanel RunButtonsPanel = default!;
    private ToolStripButton StaticAnalysisButton = default!;
    private ToolStripButton QuakeAnalysisButton = default!;
    private ToolStripButton CriticalButton = default!;
    private ToolStripButton BisectButton = default!;
    private ToolStripButton YesilAlanKapatButton = default!;
    private ToolStripButton AragelistesiButton = default!;
    private ToolStripButton AzaltButton = default!;
    private ToolStripButton SeferberButton = default!;
    private ToolStripSeparator ToolStripSeparator1 = default!;
    private ToolStripButton SelectToolButton = default!;
    private ToolStripButton AddPointButton = default!;
    private ToolStripButton AddSlopeButton = default!;
    private ToolStripButton AddSoilButton = default!;
    private ToolStripButton AddLoadButton = default!;
    private ToolStripButton AddWaterButton = default!;
    private ToolStripButton AddAnchorButton = default!;
    private ToolStripButton AddBarrierButton = default!;
    private ToolStripLabel DepthLabel = default!;
    private ToolStripButton DepthPlusButton = default!;
    private ToolStripLabel PromptLabel = default!;
    private ToolStripComboBox PromptCombo = default!;
    private ToolStripComboBox ResultsCombo = default!;
    private ToolStripButton PromptNextButton = default!;
    private ToolStripButton UseMenuInputButton = default!;
    private ToolStripLabel PointLabel = default!;
    private ToolStripTextBox PointTextBox = default!;
    private ToolStripButton AddPointButton2 = default!;
    private ToolStripButton UndoPointButton = default!;
    private ToolStripButton ClosePolygonButton = default!;
    private ToolStripButton FinishButton = default!;
    private ToolStripButton CancelCommandButton = default!;
    private ToolStripButton ShowRegionsButton = default!;
    private ToolStripButton HideRegionsButton = default!;
    private ToolStripButton FitToViewButton = default!;
    private ToolStripButton ZoomInButton = default!;
    private ToolStripButton ZoomOutButton = default!;
    private ToolStripMenuItem ReviseToolMenuItem = default!;
    private ToolStripMenuItem ReviseAreaMenuItem = default!;
    private Panel DrawingInfoPanel = default!;
    private Label DrawingNameLabel = default!;
    private Label DrawingCountLabel = default!;
    private TextBox DrawingNameTextBox = default!;
    private Label DrawingTextLabel = default!;
    private TextBox DrawingTextBox = default!;
    private Button AddDrawingTextButton = default!;
    private Panel DrawingPanel = default!;
    private Label DrawingListLabel = default!;
    private ListBox DrawingListBox = default!;
    private Panel DrawingButtonsPanel = default!;
    private Button DeactivateDrawingButton = default!;
    private Button DeactivateOtherDrawingsButton = default!;
    private MenuStrip WorkspaceMenuStrip = default!;
    private ToolStripMenuItem FileMenuItem = default!;
    private ToolStripMenuItem NewProjectMenuItem = default!;
    private ToolStripMenuItem OpenProjectMenuItem = default!;
    private ToolStripMenuItem SaveProjectMenuItem = default!;
    private ToolStripMenuItem RunMenuItem = default!;
    private ToolStripMenuItem AnalyzeSlopeMenuItem = default!;
    private ToolStripMenuItem StaticSafetyFactorMenuItem = default!;
    private ToolStripMenuItem QuakeSafetyFactorMenuItem = default!;
    private ToolStripMenuItem FindCriticalSurfaceMenuItem = default!;
    private ToolStripMenuItem BisectMenuItem = default!;
    private ToolStripMenuItem YesilAlanKapatItem = default!;
    private ToolStripMenuItem AragelistesiItem = default!;
    private ToolStripMenuItem AzaltMenuItem = default!;
    private ToolStripMenuItem SeferberMenuItem = default!;
    private ToolStripMenuItem ReportMenuItem = default!;
    private ToolStripMenuItem CreateStabilityReportMenuItem = default!;
    private ToolStripMenuItem AddReportDrawingMenuItem = default!;
    private ToolStripMenuItem CleanUpGeometryMenuItem = default!;
    private ToolStripMenuItem ViewMenuItem = default!;
    private ToolStripMenuItem ShowResultsMenuItem = default!;
    private ToolStripMenuItem ShowGridsMenuItem = default!;
    private ToolStripMenuItem PlanPaftasiMenuItem = default!;
    private ToolStripMenuItem RenvefenCizimMenuItem = default!;
    private SplitContainer workspaceSplitContainer = default!;
    private SplitContainer contentSplitContainer = default!;
    private SectionView SectionViewControl = default!;
    private Panel LeftDrawingPanel = default!;
    private Panel LeftDrawingQueryPanel = default!;
    private Panel PointVerificationStatusPanel = default!;
    private Label PointVerificationLabel = default!;
    private ListBox PointVerificationListBox = default!;
    private Button InterpretPointButton = default!;
    private Button AddPointToDrawingButton = default!;
    private Button ConvertPointToAnchorButton = default!;
    private Button SelectPointButton = default!;
    private Button ClearPointsButton = default!;
    private Label CoordinateTablesLabel = default!;
    private DataGridView CoordinateTablesGrid = default!;
    private DataGridViewTextBoxColumn CoordinateTableNameColumn = default!;
    private DataGridViewTextBoxColumn CoordinateTableSlopesColumn = default!;
    private DataGridViewTextBoxColumn CoordinateTableLayersColumn = default!;
    private DataGridViewTextBoxColumn CoordinateTableAnchorsColumn = default!;
    private Label WarningsLabel = default!;
    private CheckBox WarningsCheckBox = default!;
    private Label SectionLineLabel = default!;
    private TextBox SectionLineTextBox = default!;
    private Label ObliqueAngleLabel = default!;
    private TextBox ObliqueAngleTextBox = default!;
    private Label WaterSystemLabel = default!;
    private TextBox WaterSystemTextBox = default!;
    private Label LoadSystemLabel = default!;
    private TextBox LoadSystemTextBox = default!;
    private Label NorthLabel = default!;
    private TextBox NorthTextBox = default!;
    private Label ScaleLabel = default!;
    private TextBox ScaleTextBox = default!;
    private CheckBox TopSchematicCheckBox = default!;
    private Panel RightDrawingPanel = default!;
    private Label LayersTitleLabel = default!;
    private Label StaticPropertiesLabel = default!;
    private Label DynamicPropertiesLabel = default!;
    private Label LayersHintLabel = default!;
    private DataGridView layerGrid = default!;
    private DataGridViewTextBoxColumn layerNoColumn = default!;
    private DataGridViewTextBoxColumn isimsizColumn = default!;
    private DataGridViewTextBoxColumn statGamColumn = default!;
    private DataGridViewTextBoxColumn statCColumn = default!;
    private DataGridViewTextBoxColumn statPhiColumn = default!;
    private DataGridViewTextBoxColumn isimsiz4Column = default!;
    private DataGridViewTextBoxColumn isimsiz5Column = default!;
    private DataGridViewTextBoxColumn isimsiz6Column = default!;
    private DataGridViewTextBoxColumn isimsiz7Column = default!;
    private DataGridViewTextBoxColumn isimsiz8Column = default!;
    private DataGridViewTextBoxColumn isimsiz9Column = default!;
    private DataGridViewTextBoxColumn dinGamColumn = default!;
    private DataGridViewTextBoxColumn dinCColumn = default!;
    private DataGridViewTextBoxColumn dinPhiColumn = default!;
    private DataGridViewTextBoxColumn isimsiz10Column = default!;
    private DataGridViewTextBoxColumn isimsiz11Column = default!;
    private DataGridViewTextBoxColumn isimsiz12Column = default!;
    private DataGridViewTextBoxColumn isimsiz13Column = default!;
    private Panel stepsHostPanel = default!;
    private Label stepsLabel = default!;
    private ListBox stepsListBox = default!;
    private Panel stepsButtonPanel = default!;
    private Button addStepButton = default!;
    private Button renameStepButton = default!;
    private Button deleteStepButton = default!;
    private Button restoreStepButton = default!;
    private StatusStrip StatusStrip = default!;
    private ToolStripStatusLabel stepInfoLabel = default!;
    private ToolStripStatusLabel reportInfoLabel = default!;
    private ToolStripStatusLabel resultInfoLabel = default!;
    private Font headerFont = default!;

    /// <summary>
    /// This exposes the same brf.Asamalar list that the handlers below add to, remove from and
    /// replace, but only as a read-only view.
    /// </summary>
    public IReadOnlyList<RenvefenAsama> Asamalar => brf.Asamalar;

    // --- Aşamalar ---

    protected override void OnVisibleChanged(EventArgs e)
    {
        // The step list is rebuilt each time the control becomes visible, so it matches
        // brf.Asamalar after any change made while the control was hidden. Hiding the control does
        // nothing.
        base.OnVisibleChanged(e);
        if (Visible)
        {
            RefreshStepList();
        }
    }

    private void RefreshStepList()
    {
        // This guards calls that arrive before the designer has created the list box.
        if (byc is null)
        {
            return;
        }
        // The previous selection is saved because Items.Clear resets SelectedIndex to -1. If
        // nothing was selected (-1), the clamp below selects item 0. If item 4 was selected and
        // only three steps remain, the clamp selects index 2.
        int selectedIndex = byc.SelectedIndex;
        // BeginUpdate and EndUpdate stop the list box from redrawing once for each added item.
        byc.BeginUpdate();
        byc.Items.Clear();
        foreach (RenvefenAsama asama in brf.Asamalar)
        {
            // The static factor is added to the row only when it is a finite number. A NaN or
            // infinite GsStatik leaves that part of the row empty.
            string gsText = double.IsFinite(asama.GsStatik)
                ? ama.apx.rF() + asama.GsStatik.ToString(ama.apx.eb())
                : string.Empty;
            byc.Items.Add($"{asama.No}{ama.apx.jp()}{asama.Aciklama}{gsText}");
        }
        byc.EndUpdate();
        // With no steps the list stays empty and nothing is selected, because clamping to the
        // range 0 to -1 would not be meaningful.
        if (brf.Asamalar.Count > 0)
        {
            byc.SelectedIndex = Math.Clamp(selectedIndex, 0, brf.Asamalar.Count - 1);
        }
    }

    private RenvefenAsama? SelectedStep()
    {
        // A SelectedIndex of -1, or an index beyond the step count, returns null. Every handler
        // that works on one step stops quietly on null.
        if (byc.SelectedIndex < 0 || byc.SelectedIndex >= brf.Asamalar.Count)
        {
            return null;
        }
        return brf.Asamalar[byc.SelectedIndex];
    }

    private void AddStep_Click(object sender, EventArgs e)
    {
        // A step can be recorded only after a static search has produced a critical surface and
        // GirdiGuncel() returns true. Otherwise a message goes to byj and nothing is stored.
        if (staticResult?.Critical is null || !GirdiGuncel())
        {
            byj.Text = U.Pick(ama.apx.rf(), ama.apx.rG());
            return;
        }

        // A null model does not stop the step from being saved; it only leaves the step without an
        // image. The error text is not used here.
        SlopeModel? model = brf.BuildModel(out string error);
        // The new number is the largest existing No plus one, not the count plus one, so numbers
        // are not reused after a delete. For steps 1, 2 and 5 the next number is 6.
        int stepNo = brf.Asamalar.Count == 0 ? 1 : brf.Asamalar.Max(renvefenAsama => renvefenAsama.No) + 1;
        // The first step and later steps get different default texts, and later ones have the step
        // number appended.
        string defaultDescription = stepNo == 1
            ? U.Pick(ama.apx.rh(), ama.apx.rI())
            : U.Pick(ama.apx.rg() + stepNo, ama.apx.rH() + stepNo);
        using AsamaAciklamaDialog dialog = new(U.Pick(ama.apx.ri(), ama.apx.rJ()), defaultDescription);
        // If the dialog is cancelled, nothing has been changed yet, so returning here leaves the
        // project untouched.
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
        {
            return;
        }

        // This collects the labels of every segment whose role is Ignored, each with the same
        // prefix added.
        List<string> ignored = brf.Segments.Where(renvefenCizgisi => renvefenCizgisi.Role == SegmentRole.Ignored).Select(renvefenCizgisi => ama.apx.rj() + renvefenCizgisi.Label).ToList();
        // The comparison set starts from the last step's Yoksayilan list, or starts empty for the
        // first step. Ordinal comparison treats labels that differ only in case as different.
        HashSet<string> previouslyIgnored = brf.Asamalar.Count == 0
            ? new HashSet<string>(StringComparer.Ordinal)
            : brf.Asamalar[^1].Yoksayilan.ToHashSet(StringComparer.Ordinal);
        // The image stays empty when there is no model or when rendering throws. In either case
        // the step is still added.
        string imageBase64 = string.Empty;
        if (model is not null)
        {
            try
            {
                // The section is drawn at 1400 by 780 with the static critical surface marked, and
                // the returned bytes are stored as Base64 text.
                imageBase64 = Convert.ToBase64String(SectionFigure.Render(model, new FigureOptions
                {
                    Width = 1400,
                    Height = 780,
                    Critical = staticResult.Critical.Surface,
                }));
            }
            catch (Exception)
            {
                imageBase64 = string.Empty;
            }
        }
        // ProjeJson is the snapshot that RestoreStep_Click loads later. The seismic factors become
        // NaN when there is no such result. YeniYoksayilan keeps only the labels for which
        // HashSet.Add returns true, which means labels absent from the previous step; it also
        // drops repeats within the current list. With a previous set {a, b} and a current list [b,
        // c, c], the result is [c]. An empty description from the dialog falls back to the
        // default.
        RenvefenAsama step = new()
        {
            No = stepNo,
            Aciklama = dialog.Aciklama.Length > 0 ? dialog.Aciklama : defaultDescription,
            Zaman = DateTime.Now,
            ProjeJson = ProjectStore.AnlikGoruntu(brf, ama.apx.rg() + stepNo.ToString()),
            GsStatik = staticResult.Critical.FactorOfSafety,
            GsDepremArti = quakePlusResult?.Critical?.FactorOfSafety ?? double.NaN,
            GsDepremEksi = quakeMinusResult?.Critical?.FactorOfSafety ?? double.NaN,
            GerekliStatik = FoSRequiredFor(AnalysisCase.Static),
            GerekliDeprem = FoSRequiredFor(AnalysisCase.SeismicPlusKv),
            Yoksayilan = ignored,
            YeniYoksayilan = ignored.Where(previouslyIgnored.Add).ToList(),
            DestekSayisi = brf.Anchors.Count(anker => anker.Active),
            ResimBase64 = imageBase64,
        };
        brf.Asamalar.Add(step);
        brf.IsDirty = true;
        RefreshStepList();
        // Selecting the last index after the refresh overrides the clamped old selection, so the
        // new step is highlighted.
        byc.SelectedIndex = brf.Asamalar.Count - 1;
        byj.Text = U.Pick(ama.apx.rg() + stepNo + ama.apx.rj() + step.Aciklama + ama.apx.rK(), ama.apx.rH() + stepNo + ama.apx.rk() + step.Aciklama + ama.apx.rL());
    }

    private void RenameStep_Click(object sender, EventArgs e)
    {
        RenvefenAsama? step = SelectedStep();
        if (step is null)
        {
            return;
        }
        using AsamaAciklamaDialog dialog = new(U.Pick(ama.apx.rl(), ama.apx.rM()), step.Aciklama);
        // An empty description is rejected here, which leaves the old text in place. Adding a step
        // handles an empty description differently, by using the default text.
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK || dialog.Aciklama.Length == 0)
        {
            return;
        }
        step.Aciklama = dialog.Aciklama;
        brf.IsDirty = true;
        RefreshStepList();
    }

    private void DeleteStep_Click(object sender, EventArgs e)
    {
        RenvefenAsama? step = SelectedStep();
        if (step is null)
        {
            return;
        }
        Form? owner = FindForm();
        // Only an explicit Yes goes on; closing the box counts as No.
        if (MessageBox.Show(owner, U.Pick(ama.apx.rm() + step.No + ama.apx.rN() + step.Aciklama + ama.apx.rn(), ama.apx.rO() + step.No + ama.apx.rN() + step.Aciklama + ama.apx.ro()), U.Pick(ama.apx.rP(), ama.apx.rp()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        // The step is removed by reference and the other steps keep their numbers. Deleting step 2
        // of 1, 2, 3 leaves 1 and 3, and the refresh clamps the selection.
        brf.Asamalar.Remove(step);
        brf.IsDirty = true;
        RefreshStepList();
    }

    private void RestoreStep_Click(object sender, EventArgs e)
    {
        RenvefenAsama? step = SelectedStep();
        // A step without a stored snapshot cannot be restored, and the click is ignored without
        // any message.
        if (step is null || step.ProjeJson.Length == 0)
        {
            return;
        }
        Form? owner = FindForm();
        if (MessageBox.Show(owner, U.Pick(ama.apx.rQ() + step.No + ama.apx.rN() + step.Aciklama + ama.apx.rq() + ama.apx.rR(), ama.apx.rr() + step.No + ama.apx.rN() + step.Aciklama + ama.apx.rS() + ama.apx.rs()), U.Pick(ama.apx.rT(), ama.apx.rt()), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }
        // The step list is copied before loading because the load writes into brf. After a
        // successful load the list is set back to this copy, so any steps held inside the loaded
        // snapshot are discarded and steps added after that snapshot are kept.
        List<RenvefenAsama> savedSteps = brf.Asamalar.ToList();
        try
        {
            ProjectStore.LoadFromString(step.ProjeJson, brf);
        }
        catch (Exception ex)
        {
            // If loading fails, an error message is shown and the method returns. The step list is
            // not reset from the copy, and no view is refreshed.
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.rU(), ama.apx.ru()) + ex.Message, U.T.Error.S, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        brf.Asamalar.Clear();
        brf.Asamalar.AddRange(savedSteps);
        // The project is marked dirty because the restored content has not been saved to the
        // current project file.
        brf.IsDirty = true;
        // Results from the geometry before the restore are cleared: the result scene, the safety
        // map, trial surfaces, brj and bri. The results combo is disabled until a new analysis
        // fills it.
        SectionViewControl.ResultScene = null;
        SectionViewControl.SafetyMap = Array.Empty<GridCell>();
        brj.Clear();
        bri.Clear();
        SectionViewControl.TrialSurfaces = Array.Empty<(IReadOnlyList<Pt> Points, SurfaceGenerator Generator, double Gs)>();
        ResultsCombo.Enabled = false;
        // These calls refill the settings, soils, anchors and regions from the restored project,
        // clear the result display, fit the view to the section, and finally rebuild the step
        // list.
        AyarlariYaz();
        ZeminleriYenile();
        RefreshAnchorList();
        BolgeleriYenile();
        SonuclariTemizle();
        SectionViewControl.ZoomToFit();
        RefreshStepList();
        byj.Text = U.Pick(ama.apx.rg() + step.No + ama.apx.rV(), ama.apx.rH() + step.No + ama.apx.rv());
    }

    private void RenvefenCizim_Click(object sender, EventArgs e)
    {
        using CizimDialog dialog = new(brf.Asamalar.Count, brf.PlanKuzeyAcisi);
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
        {
            return;
        }
        // The angle from the dialog is first passed through KuzeyAcisiDuzelt. It is stored and the
        // project marked dirty only when it differs from the current value by more than 1e-9, so
        // confirming the dialog without a change keeps the project clean.
        double northAngle = ProjectStore.KuzeyAcisiDuzelt(dialog.KuzeyAcisi);
        if (Math.Abs(northAngle - brf.PlanKuzeyAcisi) > 1e-9)
        {
            brf.PlanKuzeyAcisi = northAngle;
            brf.IsDirty = true;
        }
        // The plan-sheet choice reuses Pafta_Click with the same sender and event arguments. The
        // steps choice runs ToplutaKesitTara. Any other choice exports the current section as DXF.
        switch (dialog.Secim)
        {
            case RenvefenCizimSecimi.Pafta:
                Pafta_Click(sender, e);
                break;
            case RenvefenCizimSecimi.Asamalar:
                ToplutaKesitTara();
                break;
            default:
                ExportSectionDxf();
                break;
        }
    }

    /// <summary>Kesitin plan kaynağındaki çizgi etiketini döndürür.</summary>
    private string? PlanSectionLabel(SlopeModel model)
    {
        // The result is null when PlanKaynagi finds no plan source. Otherwise the prime character
        // ′ in the label is replaced with an ASCII apostrophe.
        return RenvefenDxfEkleri.PlanKaynagi(brf, model)?.Cizgi.Label.Replace('′', '\'');
    }

    /// <summary>
    /// Seçili kesiti DXF dosyası olarak dışa aktarır.
    /// </summary>
    private void ExportSectionDxf()
    {
        // If the model cannot be built, the warning shows the builder's error text and no file
        // dialog opens.
        SlopeModel? model = brf.BuildModel(out string error);
        if (model is null)
        {
            QuadeLin.Ortak.Mesaj.Show(error, U.Pick(ama.apx.rW(), ama.apx.rw()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // The suggested name is the project name, or a fixed fallback, followed by a separator and
        // the section name when one is set. Characters that are not allowed in file names become
        // underscores, so "A/B" becomes "A_B".
        string fileName = brf.Report.ProjectName.Length > 0 ? brf.Report.ProjectName : ama.apx.Mu();
        if (brf.Report.SectionName.Length > 0)
        {
            fileName += ama.apx.MV() + brf.Report.SectionName;
        }
        foreach (char invalidChar in Path.GetInvalidFileNameChars())
        {
            fileName = fileName.Replace(invalidChar, '_');
        }

        using SaveFileDialog saveDialog = new()
        {
            Title = U.Pick(ama.apx.rX(), ama.apx.rx()),
            Filter = U.T.DxfFile.S + "|*.dxf",
            FileName = fileName + ama.apx.rY(),
        };
        // Cancelling the save dialog returns before the progress window is created or shown.
        if (saveDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        using ProgressDialog progress = new(FindForm(), U.Pick(ama.apx.ry(), ama.apx.rZ()));
        progress.Show(FindForm());
        // DoEvents processes pending messages so the progress window can paint before the export
        // runs on the UI thread and blocks it.
        Application.DoEvents();
        try
        {
            // The DXF is written from the model, the search settings, a title built from the
            // report data and the plan label, and the collapse-plan factory for the current north
            // angle.
            RenvefenCizim.KesitYaz(saveDialog.FileName, model, brf.Search, RenvefenCizim.Baslik(brf.Report, PlanSectionLabel(model), null), GocmePlaniFabrikasi(brf, model, brf.PlanKuzeyAcisi));
            // The progress window is closed before the success or error message on both paths, so
            // it never stays over the message box. The using declaration disposes it afterwards.
            progress.Close();
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.rz(), ama.apx.SA()) + Environment.NewLine + saveDialog.FileName, U.Pick(ama.apx.Sa(), ama.apx.SB()), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            progress.Close();
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.Sb(), ama.apx.SC()) + ex.Message, U.Pick(ama.apx.Jm(), ama.apx.Sc()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
