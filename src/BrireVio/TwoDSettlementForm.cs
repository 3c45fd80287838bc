/*
 * Windows Forms window for a two-dimensional settlement analysis of a project foundation over one
 * borehole. The constructor picks the borehole, builds the designer controls and adds a
 * column-span input, loads stored inputs and earlier results from the project, and only then wires
 * the change handlers. Because of that order, filling the inputs at start-up does not mark a saved
 * result stale. After that, any edit to a watched numeric box, the load-mode combo or an input
 * grid marks a calculated result in the project as stale and raises HasChanges. The many private
 * fields hold imported structural-reaction data, load patches, finite raft data and profile points
 * for the form's other methods.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using BrireVio.Models;
using QuadeLin.Ortak;
using static BrireVio.AnalysisMath;
namespace BrireVio;

public partial class TwoDSettlementForm : Form
{
    private readonly ProjectData _project;
    private readonly BoreholeData _borehole;
    private RigidRaftCompatibilityResult? _rigidSolution;
    private MindlinRaftInteractionResult? _finiteRaftSolution;
    private MindlinRaftInteractionResult? _finiteRaftUltimateSolution;
    private MindlinRaftInteractionResult? _finiteRaftTimeSolution;
    private int _finiteCellsX;
    private int _finiteCellsY;
    private decimal _finiteCellB;
    private decimal _finiteCellL;
    private decimal _finiteFoundationB;
    private decimal _finiteFoundationL;
    private bool _finiteUnstructuredGeometry;
    private decimal _finiteGeometryAreaErrorPercent;
    private readonly List<GridPointCalculation> _points = [];
    private readonly List<LayerContribution> _centerContributions = [];
    private readonly List<LayerContribution> _centerTimeContributions = [];
    private readonly List<LoadPatch> _loadPatches = [];
    private readonly List<LoadPatch> _ultimateLoadPatches = [];
    private readonly List<LoadPatch> _timeLoadPatches = [];
    /// <summary>
    /// While true, cell edits and row additions or removals in the input grids do not invalidate
    /// the result, so the grids can be filled from code without marking the saved result stale.
    /// </summary>
    private bool _updatingGrid;
    private decimal[] _finiteAppliedPressures = [];
    private readonly List<RigidRaftCell> _finiteCells = [];
    private readonly List<FoundationPlanPoint[]> _finiteElementPolygons = [];
    private RigidCompatibilityTarget _rigidTarget = RigidCompatibilityTarget.Time;
    private decimal _lastB, _lastL, _lastDf, _lastH, _lastAverageQ, _lastUniformQnet, _lastDz, _lastTimeYears;
    private bool _lastVariableLoad;
    private bool _lastTimeDataAvailable;
    private bool _timeAvailable;
    private bool _consolidationOneWayFallbackUsed;
    private ConsolidationSolveOutcome _ultimateConsolidationOutcome;
    private ConsolidationSolveOutcome _timeConsolidationOutcome;
    private LoadDistributionMode _activeLoadMode = LoadDistributionMode.Resultants;
    private SectionSettlementView _sectionSettlementView = SectionSettlementView.Total;
    /// <summary>
    /// While true, InvalidateTwoDResult returns at once, so neither the stale flag nor HasChanges
    /// is set.
    /// </summary>
    private bool _suppressInputInvalidation;
    private AngularDistortionResult _criticalInfinite;
    private AngularDistortionResult _criticalTime;
    private TwoBeta _twoBetaInfinite;
    private TwoBeta _twoBetaTime;
    private List<TwoDPressureProfilePoint> _profileBPoints = [];
    private List<TwoDPressureProfilePoint> _profileLPoints = [];
    private List<TwoDSurfaceLoadPoint> _surfaceLoadPoints = [];
    private List<TwoDSurfaceLoadPoint> _referenceLoadPoints = [];
    private List<TwoDStructuralReactionElement> _structuralReactionLoads = [];
    private string _structuralReactionDxfName = string.Empty;
    private string _structuralReactionExcelName = string.Empty;
    private string _structuralReactionCombination = string.Empty;
    private string _structuralReactionFloor = string.Empty;
    private string _structuralReactionCompressionConvention = string.Empty;
    private string _structuralReactionMomentConvention = string.Empty;
    private string _structuralReactionForceUnit = string.Empty;
    private string _structuralReactionMomentUnit = string.Empty;
    /// <summary>
    /// Force and moment scale factors default to 1. LoadProjectValues replaces a stored zero or
    /// negative factor with 1, so a scale never becomes zero.
    /// </summary>
    private decimal _structuralReactionForceScaleToTf = 1;
    private decimal _structuralReactionMomentScaleToTfm = 1;
    private string _structuralReactionDxfUnit = string.Empty;
    private string _structuralReactionFoundationLayer = string.Empty;
    private string _structuralReactionFoundationSelectionMethod = string.Empty;
    private readonly List<SectionDepthPoint> _sectionBDepth = [];
    private readonly List<SectionDepthPoint> _sectionLDepth = [];
    private decimal _profileCenterQ;
    private readonly Dictionary<BoreholeData, decimal> _eksikEYedekMpa = [];
    private readonly SortedSet<string> _eksikETabakalari = new(StringComparer.Ordinal);
    private string _hucreProfilOzeti = string.Empty;
    private BoreholeData? _aktifHucreSondaji;
    private int _hucreProfilSondajSayisi;

    private IContainer? components;
    private SplitContainer splitMain;
    private Panel pnlInputs;
    private Panel pnlAdvanced;
    private ComboBox cmbBetonSinifi;
    private Label lblEcNotu;
    private Label lblTitle;
    private Label lblSubtitle;
    private Label lblBorehole;
    private Label lblGeometry;
    private Label lblPressure;
    private Label lblRules;
    private Label lblFixedModel;
    private ComboBox cmbLoadMode;
    private ComboBox cmbRigidTarget;
    private Label lblRigidTarget;
    private Label lblUniformQ0;
    private Label lblServiceN;
    private Label lblServiceMx;
    private Label lblServiceMy;
    private NumericEntry nudUniformQ0;
    private NumericEntry nudServiceN;
    private NumericEntry nudServiceMx;
    private NumericEntry nudServiceMy;
    private NumericEntry nudAnalysisH;
    private NumericEntry nudGridSpacing;
    private NumericEntry nudVerticalStep;
    private NumericEntry nudTimeYears;
    private Button btnCalculate;
    private Button btnDeveloper;
    private Button btnClose;
    private Button btnFoundationDxf;
    private Button btnFoundationProject;
    private Button btnLoadSurfaceEditor;
    private Button btnStructuralImport;
    private ComboBox cmbView;
    private Label lblSummary;
    private TabControl tabOutput;
    private TabPage tabPressureProfiles;
    private TabPage tabSurfaceLoad;
    private TabPage tabMap;
    private TabPage tabPoints;
    private TabPage tabLayers;
    private TabPage tabTime;
    private TabPage tabDifferential;
    private TabPage tabPointProfile;
    private TabPage tabSections;
    private Panel pnlMap;
    private Panel pnlSectionBChart;
    private Panel pnlSectionLChart;
    private Panel pnlSectionMode;
    private Button btnSectionImmediate;
    private Button btnSectionConsolidation;
    private Button btnSectionTotal;
    private DataGridView dgvProfileB;
    private DataGridView dgvProfileL;
    private DataGridView dgvSurfaceLoad;
    private Panel pnlSurfaceTools;
    private Button btnSurfaceTemplate;
    private Button btnSurfaceImport;
    private Button btnSurfaceExport;
    private Label lblSurfaceInfo;
    private DataGridView dgvPoints;
    private DataGridView dgvLayers;
    private DataGridView dgvCv;
    private DataGridViewComboBoxColumn drainageColumn;
    private DataGridView dgvDifferential;
    private DataGridView dgvPointProfile;
    private SplitContainer splitPressureProfiles;
    private SplitContainer splitSections;
    private Label lblProfileInfo;
    private Label lblProfileB;
    private Label lblProfileL;
    private Label lblCvInfo;
    private Label lblDifferentialInfo;
    private Label lblPointProfileInfo;
    private Label lblModel;
    private Label lblYukTanimi;
    private Label lblHarita;
    private Label lblAnalizHM;
    private Label lblXYMeshHedefiM;
    private Label lblDuseyDzM;
    private Label lblKonsolidasyonZamaniYil;
    private Label lblTemelBetonSinifi;

    /// <summary>
    /// The borehole is matched by name, ignoring case. If no name matches, the first borehole is
    /// used. A project with no boreholes throws before any control is built.
    /// </summary>
    public TwoDSettlementForm(ProjectData project, string boreholeName)
    {
        _project = project ?? throw new ArgumentNullException(nameof(project));
        _borehole = project.Boreholes.FirstOrDefault(item => string.Equals(item.Name, boreholeName, StringComparison.OrdinalIgnoreCase))
                    ?? project.Boreholes.FirstOrDefault()
                    ?? throw new InvalidOperationException("2B oturma hesabı için sondaj bulunamadı.");
        // Designer controls must exist before the lines below use drainageColumn, cmbView or the
        // tabs.
        InitializeComponent();
        OrtakDilUygulayici.ComboSutunuCevir(drainageColumn);
        // If the designer left the view combo without a selection, the first view is chosen, as
        // long as the combo has items.
        if (cmbView.SelectedIndex < 0 && cmbView.Items.Count > 0) cmbView.SelectedIndex = 0;
        KolonAcikligiGirdisiniKur();
        // Loading runs before the invalidation handlers are wired, so setting the stored values
        // does not mark the saved result stale or set HasChanges.
        LoadProjectValues();
        WireTwoDInputInvalidation();
	    }

	    /// <summary>
	    /// InvalidateTwoDResult sets this to true even when no result has been calculated. Only
	    /// DegisiklikBayraginiSifirla clears it.
	    /// </summary>
	    public bool HasChanges { get; private set; }
	    public void DegisiklikBayraginiSifirla() => HasChanges = false;

    /// <summary>
    /// Null until KolonAcikligiGirdisiniKur creates it in the constructor.
    /// </summary>
    private NumericUpDown nudColumnSpan = null!;

    /// <summary>
    /// Adds a top strip to the differential tab with a label, the column-span box and a hint. Edits
    /// in the box are written straight into the project settings.
    /// </summary>
    private void KolonAcikligiGirdisiniKur()
    {
        var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(6, 5, 6, 0), WrapContents = false };
        var etiket = new Label { AutoSize = true, Margin = new Padding(0, 6, 6, 0), Text = "Kolon açıklığı (m) — β için:" };
        nudColumnSpan = new NumericUpDown
        {
            DecimalPlaces = 2, Minimum = 0.5m, Maximum = 20m, Increment = 0.5m, Width = 70,
            Value = Math.Min(20m, Math.Max(0.5m, GetColumnSpanM()))
        };
        var bilgi = new Label
        {
            AutoSize = true, Margin = new Padding(8, 6, 0, 0), ForeColor = Color.DimGray,
            Text = "Boş/eski dosya: 4,0 m. Değişiklik bir sonraki hesaplamada uygulanır."
        };
        // This handler is not in the invalidation list, so changing the span neither marks the
        // saved result stale nor sets HasChanges. The new value is only read on the next
        // calculation.
        nudColumnSpan.ValueChanged += (_, _) => _project.Settings.ColumnSpanM = nudColumnSpan.Value;
        panel.Controls.Add(etiket);
        panel.Controls.Add(nudColumnSpan);
        panel.Controls.Add(bilgi);
        tabDifferential.Controls.Add(panel);
        // Docking follows z-order, back to front. Sending the panel to the back docks it first at
        // the top, and bringing the grid to the front keeps it laid out after the panel.
        panel.SendToBack();
        dgvDifferential.BringToFront();
        OrtakDilUygulayici.Uygula(panel);
    }

    /// <summary>
    /// Fills every input from the foundation geometry, the project settings and the stored 2D
    /// result. Each stored value is used only when it is meaningful; otherwise a default derived
    /// from the project is used.
    /// </summary>
    private void LoadProjectValues()
    {
        var (b, l, area) = FoundationGeometry();
        var df = FoundationDepth();
        var uniformQ = GrossPressure(area);

        // The analysis thickness is always recomputed from Df and B, not restored from the stored
        // result.
        SetValue(nudAnalysisH, AutomaticAnalysisThickness(df, b));
        // Lower limits keep the mesh from getting too fine. A stored grid spacing of 0.1 becomes
        // 0.25, and a vertical step of 0.05 becomes 0.10.
        SetValue(nudGridSpacing, Math.Max(0.25m, _project.Settings.TwoDSettlementGridSpacing));
        BetonSinifiniYukle();
        SetValue(nudVerticalStep, Math.Max(0.10m, _project.Settings.TwoDSettlementVerticalStep));

        var saved = _project.TwoDSettlement;
        // A stored time of zero or less falls back to 1 year.
        SetValue(nudTimeYears, saved.TimeYears > 0 ? saved.TimeYears : 1);
        // The combo index follows CurrentLoadMode: 0 Uniform, 1 StructuralReactions, 2 the load
        // surface (reference points, linear profiles, surface grid), 3 Resultants. Several stored
        // names map to one item. An empty or unknown name gives Resultants if a result was
        // calculated, otherwise Uniform.
        const int resultantsIndex = 3;
        // The enum values are cast to combo indexes, so the enum order must match the item order
        // in the combo.
        cmbLoadMode.SelectedIndex = saved.LoadMode switch
        {
            "Uniform" or "UniformQ0" or "UniformP0" => (int)LoadDistributionMode.Uniform,
            "StructuralReactions" => (int)LoadDistributionMode.StructuralReactions,
            "ReferencePoints" or "LinearProfiles" or "SurfaceGrid" => (int)LoadDistributionMode.ReferencePoints,
            "Resultants" => resultantsIndex,
            _ => saved.Calculated ? resultantsIndex : (int)LoadDistributionMode.Uniform
        };
        // Index -1 leaves the rigid-target combo with no selection.
        cmbRigidTarget.SelectedIndex = -1;

        // The applied pressure falls back to the gross pressure computed from the foundation area
        // when no positive value was stored.
        SetValue(nudUniformQ0, saved.AppliedUniformPressure > 0 ? saved.AppliedUniformPressure : uniformQ);
        // If no positive service load was stored, the building weight is used, clamped at zero so
        // a negative weight gives 0.
        SetValue(nudServiceN, saved.ServiceVerticalLoad > 0 ? saved.ServiceVerticalLoad : Math.Max(0m, _project.Building.BuildingWeight));
        // Stored moments are used only when a result was calculated. Otherwise the
        // bearing-capacity moments are used.
        SetValue(nudServiceMx, saved.Calculated ? saved.ServiceMomentX : _project.BearingCapacity.MomentX);
        SetValue(nudServiceMy, saved.Calculated ? saved.ServiceMomentY : _project.BearingCapacity.MomentY);

        LoadPressureProfileGrids(b, l, uniformQ, saved);
        LoadSurfaceGrid(b, l, uniformQ, saved);
        // Reference points are restored only when at least three exist. Each is copied into a new
        // object, so edits in the form do not change the stored list until it is saved.
        _referenceLoadPoints = saved.AppliedSurfacePoints is { Count: >= 3 }
            ? saved.AppliedSurfacePoints.Select(p => new TwoDSurfaceLoadPoint { X = p.X, Y = p.Y, Pressure = p.Pressure }).ToList()
            : [];
        _structuralReactionLoads = saved.StructuralReactionElements is { Count: > 0 }
            ? saved.StructuralReactionElements.Select(CloneStructuralReaction).ToList()
            : [];
        // Missing stored texts become empty strings, so later label formatting never receives
        // null.
        _structuralReactionDxfName = saved.StructuralReactionDxfName ?? string.Empty;
        _structuralReactionExcelName = saved.StructuralReactionExcelName ?? string.Empty;
        _structuralReactionCombination = saved.StructuralReactionCombination ?? string.Empty;
        _structuralReactionFloor = saved.StructuralReactionFloor ?? string.Empty;
        _structuralReactionCompressionConvention = saved.StructuralReactionCompressionConvention ?? string.Empty;
        _structuralReactionMomentConvention = saved.StructuralReactionMomentConvention ?? string.Empty;
        _structuralReactionForceUnit = saved.StructuralReactionForceUnit ?? string.Empty;
        _structuralReactionMomentUnit = saved.StructuralReactionMomentUnit ?? string.Empty;
        _structuralReactionForceScaleToTf = saved.StructuralReactionForceScaleToTf > 0 ? saved.StructuralReactionForceScaleToTf : 1m;
        _structuralReactionMomentScaleToTfm = saved.StructuralReactionMomentScaleToTfm > 0 ? saved.StructuralReactionMomentScaleToTfm : 1m;
        _structuralReactionDxfUnit = saved.StructuralReactionDxfUnit ?? string.Empty;
        _structuralReactionFoundationLayer = saved.StructuralReactionFoundationLayer ?? string.Empty;
        _structuralReactionFoundationSelectionMethod = saved.StructuralReactionFoundationSelectionMethod ?? string.Empty;
        // A calculated result whose stored input fingerprint no longer matches the project is
        // flagged stale. Any existing stale reason is kept; a generic reason is filled in only
        // when none exists.
        if (saved.Calculated && !TwoDSettlementInputFingerprint.IsCurrent(_project, saved))
        {
            saved.IsStale = true;
            if (string.IsNullOrWhiteSpace(saved.StaleReason))
                saved.StaleReason = "Kaydedilmiş 2B hesap girdileri güncel proje verileriyle eşleşmiyor.";
        }

        lblBorehole.Text = $"Sondaj: {_borehole.Name} | Derinlik: {_borehole.Depth:0.##} m" + KapsamaUyarisi();
        RefreshFoundationUi();
        lblPressure.Text = OrtakDil.K("Referans p₀ = {0:0.###} t/m² | Radye t = {1:0.##} m\r\np = uygulanan yük | q = zemin reaksiyonu", uniformQ, _project.Building.FoundationThickness);
        // The pressure label is replaced with the reaction summary only in structural-reaction
        // mode with at least one imported element. It shows the element count, the sums of N, Mx
        // and My, and the raft self-weight pressure.
        if ((LoadDistributionMode)cmbLoadMode.SelectedIndex == LoadDistributionMode.StructuralReactions && _structuralReactionLoads.Count > 0)
        {
            var sumN = _structuralReactionLoads.Sum(x => x.NormalForce);
            var selfWeightPressure = StructuralRaftSelfWeightPressure();
            var sumMx = _structuralReactionLoads.Sum(x => x.AppliedMomentX);
            var sumMy = _structuralReactionLoads.Sum(x => x.AppliedMomentY);
            lblPressure.Text = OrtakDil.K("Üst yapı reaksiyonları: {0} eleman | ΣN={1:0.###} tf | ΣMx(dir)={2:0.###}, ΣMy(dir)={3:0.###} tf·m | radye öz ağırlığı p={4:0.###} t/m²\r\n{5} / {6} | {7} | p haritası N/alanı gösterir; doğrudan momentler dönme DOF'larına uygulanır",
                _structuralReactionLoads.Count, sumN, sumMx, sumMy, selfWeightPressure, _structuralReactionCombination, _structuralReactionFloor, _structuralReactionMomentConvention);
        }
        // Runs after the fingerprint check above, so a stale result found during loading is
        // reported at once.
        if (saved.IsStale)
            lblSummary.Text = OrtakDil.K("Önceki 2B sonuç güncel değil: {0} Yeniden hesaplayın.", saved.StaleReason);
        LoadCvGrid();
        UpdateLoadInputState();
        // The advanced panel and developer tabs always start hidden. The developer button is shown
        // only when EnableDeveloperUi is set.
        pnlAdvanced.Visible = false;
        btnDeveloper.Visible = EnableDeveloperUi;
        SetDeveloperTabsVisible(false);
        UpdateSectionModeButtons();
        ApplyDeveloperLayout();
    }

    /// <summary>
    /// Refreshes the geometry label from the current foundation. It is safe to call again after the
    /// foundation source changes.
    /// </summary>
    private void RefreshFoundationUi()
    {
        var (b, l, area) = FoundationGeometry();
        var df = FoundationDepth();
        // The geometry mode text is compared ignoring case, so "dxf" also counts as DXF mode.
        var dxf = string.Equals(_project.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase);
        // In DXF mode the type reads as a custom DXF plus the file name. Otherwise a missing
        // foundation type is shown as "Radye".
        var foundationType = dxf ? "Özel DXF — " + _project.Building.FoundationPlanDxfName : _project.Building.FoundationType ?? "Radye";
        lblGeometry.Text = $"Temel: {foundationType}\r\nBx = {b:0.##} m | Ly = {l:0.##} m | A = {area:0.##} m² | Df = {df:0.##} m";
        // The foundation project button is enabled only for a DXF-based plan.
        btnFoundationProject.Enabled = dxf;
    }

    /// <summary>
    /// Numeric boxes and the load-mode combo invalidate on every change. Grid events invalidate
    /// only when _updatingGrid is false, so grid refills from code stay silent.
    /// </summary>
    private void WireTwoDInputInvalidation()
    {
        foreach (var num in new[] { nudAnalysisH, nudGridSpacing, nudVerticalStep, nudTimeYears, nudUniformQ0, nudServiceN, nudServiceMx, nudServiceMy })
            num.ValueChanged += (_, _) => InvalidateTwoDResult("2B hesap girdisi değişti.");
        cmbLoadMode.SelectedIndexChanged += (_, _) => InvalidateTwoDResult("Yük dağılımı seçeneği değişti.");
        foreach (var grid in new[] { dgvProfileB, dgvProfileL, dgvSurfaceLoad, dgvCv })
        {
            grid.CellValueChanged += (_, _) => { if (!_updatingGrid) InvalidateTwoDResult("2B tablo girdisi değişti."); };
            grid.RowsAdded += (_, _) => { if (!_updatingGrid) InvalidateTwoDResult("2B tablo girdisi değişti."); };
            grid.RowsRemoved += (_, _) => { if (!_updatingGrid) InvalidateTwoDResult("2B tablo girdisi değişti."); };
        }
    }

    /// <summary>
    /// Marks a calculated result stale and records the reason, overwriting any earlier reason.
    /// HasChanges is set whether or not a result exists, unless invalidation is suppressed.
    /// </summary>
    private void InvalidateTwoDResult(string reason)
    {
        if (_suppressInputInvalidation) return;
        var result = _project.TwoDSettlement;
        if (result.Calculated)
        {
            result.IsStale = true;
            result.StaleReason = reason;
            lblSummary.Text = OrtakDil.K("Önceki 2B sonuç güncel değil: {0} Yeniden hesaplayın.", reason);
        }
        HasChanges = true;
    }
}
