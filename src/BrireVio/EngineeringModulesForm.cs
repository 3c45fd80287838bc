/*
 * Builds a tabbed window of foundation and ground calculations (response spectrum, stress with
 * depth, rock bearing, SPT, pressuremeter and borehole profiles) around one shared ProjectData
 * instance. The constructor builds the controls, fills inputs from the project, attaches change
 * tracking, replays calculations whose report sections are already marked, and then shows the
 * requested tab. ActivateModule reuses an open window: it re-reads the project-derived inputs and
 * switches tabs without rebuilding any lists. Calculations write their chosen report sections back
 * into the project through AddReportSections, except while earlier results are being replayed.
 */
using System.Text.Json;
using BrireVio.Models;
using QuadeLin.Ortak;
namespace BrireVio;

public partial class EngineeringModulesForm : Form
{
    public event EventHandler? ProjectChanged;
    /// <summary>
    /// Set back to false at the end of RestoreCalculatedModuleViews, so calculations replayed when
    /// the window opens do not count as unsaved edits.
    /// </summary>
    public bool HasChanges { get; private set; }

    /// <summary>
    /// Shared with the caller and not copied here. Inputs are read from it, and AddReportSections
    /// replaces its Report.SelectedSections list.
    /// </summary>
    private readonly ProjectData _project;
    /// <summary>
    /// Written by the constructor and again by every ActivateModule call, including with null.
    /// </summary>
    private string? _initialBoreholeName;
    /// <summary>
    /// Set only by ClosePermanently, immediately before it calls Close.
    /// </summary>
    private bool _forceClose;
    private string _loadedPmProfileName = string.Empty;
    private bool _loadingPmProfile;
    /// <summary>
    /// True only while RestoreCalculatedModuleViews runs. AddReportSections checks it and returns
    /// early, so replayed calculations leave the report selection unchanged.
    /// </summary>
    private bool _restoringCalculatedViews;
    /// <summary>
    /// Each tuple keeps the field order T, Sae, SaR, and every other tuple list below uses the same
    /// named-field layout.
    /// </summary>
    private readonly List<(decimal T, decimal Sae, decimal SaR)> _spectrum = [];
    private readonly List<(decimal Depth, decimal DeltaStress, decimal LimitStress)> _depthCurve = [];
    private readonly List<(decimal Depth, decimal Total, decimal Pore, decimal EffectiveVertical)> _stressProfile = [];
    private readonly List<(decimal Elevation, decimal N, decimal N60, decimal N1, decimal N1F)> _sptProfile = [];

    private System.ComponentModel.IContainer? components;
    private TabControl tabModules;
    private TabPage tabSpectrum;
    private TabPage tabDepth;
    private TabPage tabRock;
    private TabPage tabSpt;
    private TabPage tabPressuremeter;
    private TabPage tabProfiles;
    private Panel pnlSpectrumInputs;
    private Label lblSigma3;
    private Label lblPmSource;
    private Label lblSpectrumSs;
    private Label lblSpectrumS1;
    private Label lblSpectrumFs;
    private Label lblSpectrumF1;
    private Label lblSpectrumTl;
    private Label lblSpectrumMaxT;
    private Label lblSpectrumR;
    private Label lblSpectrumD;
    private Label lblSpectrumI;
    private NumericEntry nudSs;
    private NumericEntry nudS1;
    private NumericEntry nudFs;
    private NumericEntry nudF1;
    private NumericEntry nudTl;
    private NumericEntry nudSpectrumMaxT;
    private NumericEntry nudSpectrumR;
    private NumericEntry nudSpectrumD;
    private NumericEntry nudSpectrumI;
    private Label lblSpectrumSummary;
    private Button btnSpectrumCalculate;
    private Button btnSpectrumExport;
    private RadioButton rdoExportPairs;
    private RadioButton rdoExportValues;
    private ComboBox cmbSpectrumExportCurve;
    private Panel pnlSpectrumGraph;
    private DataGridView dgvSpectrum;
    private Panel pnlDepthInputs;
    private Panel pnlDepthGraph;
    private DataGridView dgvDepth;
    private NumericEntry nudDepthDf;
    private NumericEntry nudDepthQ;
    private NumericEntry nudDepthB;
    private NumericEntry nudDepthL;
    private NumericEntry nudDepthGamma;
    private NumericEntry nudDepthGammaSat;
    private NumericEntry nudDepthGwl;
    private NumericEntry nudDepthMax;
    private CheckBox chkDepthNoGwl;
    private CheckBox chkDepthFromBorehole;
    private RadioButton rdoDepthClassic;
    private RadioButton rdoDepthBoussinesq;
    private Button btnDepthCalculate;
    private Button btnDepthReport;
    private Label lblDepthResult;
    private TabControl tabRockMethods;
    private TabPage tabRockHoek;
    private TabPage tabRockUcs;
    private TabPage tabRockPoint;
    private GroupBox grpRockGeneral;
    private GroupBox grpRockMaterial;
    private GroupBox grpHoekGsi;
    private GroupBox grpHoekResults;
    private RadioButton rdoRockUcsSource;
    private RadioButton rdoRockPointSource;
    private RadioButton rdoRockHammerSource;
    private ComboBox cmbRockType;
    private ListBox lstRockMi;
    private Label lblRockSelection;
    private NumericEntry nudSigmaCi;
    private NumericEntry nudMi;
    private NumericEntry nudGsi;
    private NumericEntry nudDisturbance;
    private NumericEntry nudRockUnitWeight;
    private NumericEntry nudRockB;
    private NumericEntry nudRockL;
    private NumericEntry nudRockSafety;
    private NumericEntry nudRockPointIs50;
    private NumericEntry nudRockPointKp;
    private NumericEntry nudRockSlopeH;
    private NumericEntry nudHoekSigma3n;
    private ComboBox cmbHoekApplication;
    private Button btnGsiSelect;
    private Button btnHoekCalculate;
    private DataGridView dgvHoekResults;
    private RichTextBox rtbHoekResult;
    private NumericEntry nudUcs;
    private NumericEntry nudUcsRqd;
    private NumericEntry nudUcsSafety;
    private Button btnUcsCalculate;
    private RichTextBox rtbUcsResult;
    private NumericEntry nudPointIs50;
    private NumericEntry nudPointKp;
    private NumericEntry nudPointRqd;
    private NumericEntry nudPointSafety;
    private Button btnPointCalculate;
    private RichTextBox rtbPointResult;
    private TableLayoutPanel layoutSpt;
    private Panel pnlSptInputs;
    private TableLayoutPanel layoutSptOutput;
    private ComboBox cmbSptBorehole;
    private ComboBox cmbSptSoilType;
    private ComboBox cmbSptLoadCondition;
    private CheckBox chkSptManualN;
    private CheckBox chkSptManualN60;
    private NumericEntry nudSptManualN;
    private NumericEntry nudSptManualN60;
    private NumericEntry nudSptDf;
    private NumericEntry nudSptB;
    private NumericEntry nudSptL;
    private NumericEntry nudSptQnet;
    private NumericEntry nudSptDz;
    private NumericEntry nudSptYears;
    private Label lblSptBorehole;
    private Label lblSptSoilType;
    private Label lblSptLoadCondition;
    private Label lblSptDf;
    private Label lblSptB;
    private Label lblSptL;
    private Label lblSptQnet;
    private Label lblSptDz;
    private Label lblSptYears;
    private Label lblSptNote;
    private Button btnSptCalculate;
    private DataGridView dgvSptIntermediate;
    private RichTextBox rtbSptResult;
    private Panel pnlProfilesTop;
    private Label lblProfileBorehole;
    private ComboBox cmbProfileBorehole;
    private Button btnProfileRefresh;
    private Label lblProfileScope;
    private TabControl tabProfileViews;
    private TabPage tabStressProfile;
    private TabPage tabSptProfile;
    private SplitContainer splitStressProfile;
    private SplitContainer splitSptProfile;
    private Panel pnlStressProfileGraph;
    private Panel pnlSptProfileGraph;
    private DataGridView dgvStressProfile;
    private DataGridView dgvSptProfile;
    private TableLayoutPanel layoutPm;
    private Panel pnlPmInputs;
    private Panel pnlPmCenter;
    private Panel pnlPmOutput;
    private ComboBox cmbPmProfile;
    private ComboBox cmbPmBorehole;
    private Button btnPmAddProfile;
    private Button btnPmDeleteProfile;
    private Label lblPmProfile;
    private Label lblPmBorehole;
    private ComboBox cmbPmBehavior;
    private ComboBox cmbPmSoil;
    private ComboBox cmbPmCondition;
    private CheckBox chkPmUseRatio;
    private NumericEntry nudPmEmPlnRatio;
    private NumericEntry nudPmDf;
    private NumericEntry nudPmB;
    private NumericEntry nudPmL;
    private NumericEntry nudPmW;
    private NumericEntry nudPmSafety;
    private DataGridView dgvPressuremeter;
    private DataGridView dgvPmIntermediate;
    private Button btnPressuremeterCalculate;
    private RichTextBox rtbPmResult;
    private Panel pnlPmBearingDiagram;
    private Panel pnlPmSettlementDiagram;
    private Label lblDepthDf;
    private Label lblDepthQ;
    private Label lblDepthB;
    private Label lblDepthL;
    private Label lblDepthGamma;
    private Label lblDepthGammaSat;
    private Label lblDepthGwl;
    private Label lblDepthMax;
    private Label lblSigmaCi;
    private Label lblRockPointIs50;
    private Label lblRockPointKp;
    private Label lblRockUnitWeight;
    private Label lblRockB;
    private Label lblRockL;
    private Label lblRockSafety;
    private Label lblGsi;
    private Label lblDisturbance;
    private Label lblHoekSigma3n;
    private Label lblRockSlopeH;
    private Label lblHeaderTekEksenliBasincDeneyi;
    private Label lblUcs;
    private Label lblUcsRqd;
    private Label lblUcsSafety;
    private Label lblHeaderNoktaYuklemeDeneyiUCS;
    private Label lblPointIs50;
    private Label lblPointKp;
    private Label lblPointRqd;
    private Label lblPointSafety;
    private Label lblHeaderPresiyometreProfiliVeYapi;
    private Label lblPmBehavior;
    private Label lblPmSoil;
    private Label lblPmCondition;
    private Label lblPmDf;
    private Label lblPmB;
    private Label lblPmL;
    private Label lblPmW;
    private Label lblPmSafety;

    /// <summary>
    /// The order of steps matters. Defaults are set only after InitializeComponent has filled the
    /// combo boxes. Change tracking is attached only after LoadProjectValues has written the
    /// inputs. Saved calculations are replayed before the first tab is selected.
    /// </summary>
    public EngineeringModulesForm(string module, ProjectData project, string? selectedBoreholeName = null)
    {
        _project = project;
        _initialBoreholeName = selectedBoreholeName;
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        // A default index is applied only when nothing is selected yet and the list is long
        // enough. For example, the pressuremeter soil combo gets index 3 only when it holds at
        // least four items; otherwise it stays unselected.
        if (cmbSpectrumExportCurve.SelectedIndex < 0 && cmbSpectrumExportCurve.Items.Count > 0) cmbSpectrumExportCurve.SelectedIndex = 0;
        if (cmbHoekApplication.SelectedIndex < 0 && cmbHoekApplication.Items.Count > 0) cmbHoekApplication.SelectedIndex = 0;
        if (cmbSptSoilType.SelectedIndex < 0 && cmbSptSoilType.Items.Count > 0) cmbSptSoilType.SelectedIndex = 0;
        if (cmbSptLoadCondition.SelectedIndex < 0 && cmbSptLoadCondition.Items.Count > 0) cmbSptLoadCondition.SelectedIndex = 0;
        if (cmbPmBehavior.SelectedIndex < 0 && cmbPmBehavior.Items.Count > 1) cmbPmBehavior.SelectedIndex = 1;
        if (cmbPmSoil.SelectedIndex < 0 && cmbPmSoil.Items.Count > 3) cmbPmSoil.SelectedIndex = 3;
        if (cmbPmCondition.SelectedIndex < 0 && cmbPmCondition.Items.Count > 1) cmbPmCondition.SelectedIndex = 1;
        // Runs against the whole form, including grids on tabs that are not shown yet.
        DisableGridSorting(this);
        // Fills the inputs and initializes the SPT, profile, pressuremeter and rock lists. It runs
        // once per window, which is why ActivateModule uses SyncReadOnlyProjectValues instead.
        LoadProjectValues();
        WireModuleChangeTracking(this);
        // Must run after LoadProjectValues, because the replay depends on the borehole and profile
        // selections that loading sets up.
        RestoreCalculatedModuleViews();
        SelectModule(module);
    }

    /// <summary>
    /// Borehole preselection applies only to the "spt" and "profiles" modules. When the name is not
    /// in the combo, IndexOf returns -1 and the current selection is kept.
    /// </summary>
    public void ActivateModule(string module, string? selectedBoreholeName = null)
    {
        _initialBoreholeName = selectedBoreholeName;
        if (module == "spt" && selectedBoreholeName is not null && cmbSptBorehole.Items.Count > 0)
        {
            var index = cmbSptBorehole.Items.IndexOf(selectedBoreholeName);
            if (index >= 0) cmbSptBorehole.SelectedIndex = index;
        }
        if (module == "profiles" && selectedBoreholeName is not null && cmbProfileBorehole.Items.Count > 0)
        {
            var index = cmbProfileBorehole.Items.IndexOf(selectedBoreholeName);
            if (index >= 0) cmbProfileBorehole.SelectedIndex = index;
        }
        // Re-reads project values before switching tabs, so a reused window reflects building or
        // soil changes made since it was first opened.
        SyncReadOnlyProjectValues();
        SelectModule(module);
    }

    /// <summary>
    /// The flag has to be set before Close, because Close raises the closing events synchronously.
    /// </summary>
    public void ClosePermanently()
    {
        _forceClose = true;
        Close();
    }

    /// <summary>
    /// Repeats the input-filling part of LoadProjectValues but skips the module initializers and
    /// the borehole checkbox setup, so lists and user selections are preserved. It then hands over
    /// to the SPT and profile refresh methods.
    /// </summary>
    private void SyncReadOnlyProjectValues()
    {
        SetValue(nudDepthDf, _project.Building.FoundationDepth);
        var geometry = GetFoundationGeometry();
        // For the foundation types listed in FoundationRequiresManualGrossPressure, the stored
        // gross pressure is used, with negatives clamped to 0. Otherwise pressure is building
        // weight divided by area, for example 12000 / 400 = 30, and it falls back to 0 when the
        // area is not positive.
        SetValue(nudDepthQ, FoundationRequiresManualGrossPressure()
            ? Math.Max(0m, _project.Settlement.GrossPressure)
            : geometry.Area <= 0 ? 0 : _project.Building.BuildingWeight / geometry.Area);
        SetValue(nudDepthB, geometry.ShortSide);
        SetValue(nudDepthL, geometry.LongSide);
        SetValue(nudDepthGwl, _project.Soil.GroundWaterLevel);
        chkDepthNoGwl.Checked = _project.Soil.NoGroundWater;
        // The handler is called directly because assigning Checked its current value raises no
        // CheckedChanged event, and the dependent controls still need updating.
        chkDepthNoGwl_CheckedChanged(null, EventArgs.Empty);
        SetValue(nudRockB, geometry.ShortSide);
        SetValue(nudRockL, geometry.LongSide);
        SetValue(nudPmB, geometry.ShortSide);
        SetValue(nudPmL, geometry.LongSide);
        SetValue(nudPmDf, _project.Building.FoundationDepth);
        SetValue(nudPmW, _project.Building.BuildingWeight);
        SetValue(nudSptDf, _project.Building.FoundationDepth);
        SetValue(nudSptB, geometry.ShortSide);
        SetValue(nudSptL, geometry.LongSide);
        SyncSptModuleProjectValues();
        RefreshProfileData();
    }

    /// <summary>
    /// Called once, from the constructor. The from-borehole option is both enabled and ticked only
    /// when DepthBorehole returns a borehole.
    /// </summary>
    private void LoadProjectValues()
    {
        chkDepthFromBorehole.Enabled = DepthBorehole() != null;
        chkDepthFromBorehole.Checked = DepthBorehole() != null;
        SetValue(nudDepthDf, _project.Building.FoundationDepth);
        var geometry = GetFoundationGeometry();
        SetValue(nudDepthQ, FoundationRequiresManualGrossPressure()
            ? Math.Max(0m, _project.Settlement.GrossPressure)
            : geometry.Area <= 0 ? 0 : _project.Building.BuildingWeight / geometry.Area);
        SetValue(nudDepthB, geometry.ShortSide);
        SetValue(nudDepthL, geometry.LongSide);
        SetValue(nudDepthGwl, _project.Soil.GroundWaterLevel);
        chkDepthNoGwl.Checked = _project.Soil.NoGroundWater;
        chkDepthNoGwl_CheckedChanged(null, EventArgs.Empty);
        SetValue(nudRockB, geometry.ShortSide);
        SetValue(nudRockL, geometry.LongSide);
        SetValue(nudPmB, geometry.ShortSide);
        SetValue(nudPmL, geometry.LongSide);
        SetValue(nudPmDf, _project.Building.FoundationDepth);
        SetValue(nudPmW, _project.Building.BuildingWeight);
        SetValue(nudSptDf, _project.Building.FoundationDepth);
        SetValue(nudSptB, geometry.ShortSide);
        SetValue(nudSptL, geometry.LongSide);
        // The module initializers run after the common geometry inputs are filled, since the SPT
        // and pressuremeter views may read those inputs.
        InitializeSptModule();
        InitializeProfileModule();
        InitializePressuremeterProfiles();
        LoadRockMiOptions();
        LoadSavedRockInputs();
        // The handlers are invoked once by hand so the visibility and enabled state of dependent
        // controls match the loaded values before the user changes anything.
        rockStrengthSource_CheckedChanged(this, EventArgs.Empty);
        pmOption_Changed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Requires an exact, case-sensitive match after trimming. A null foundation type becomes empty
    /// and returns false, so pressure is then derived from building weight.
    /// </summary>
    private bool FoundationRequiresManualGrossPressure()
    {
        var type = (_project.Building.FoundationType ?? string.Empty).Trim();
        return type is "Tekil" or "Sürekli" or "Dairesel Tekil";
    }

    /// <summary>
    /// Returns a short side, a long side, a plan area and a circular flag, with the short side
    /// never below 0.01 and the long side never below the short side. For example, a raft with
    /// ShortSide 12 and LongSide 8 yields (12, 12, 144, false).
    /// </summary>
    private (decimal ShortSide, decimal LongSide, decimal Area, bool IsCircular) GetFoundationGeometry()
    {
        var building = _project.Building;
        var type = (building.FoundationType ?? string.Empty).Trim();
        if (type is "Radye" or "Kazıklı Radye")
        {
            var shortSide = Math.Max(0.01m, building.ShortSide);
            var longSide = Math.Max(shortSide, building.LongSide);
            return (shortSide, longSide, shortSide * longSide, false);
        }
        // A circular footing is replaced by a square of equal area. For diameter 2, the area is
        // π·2²/4 ≈ 3.1416 and both sides are √3.1416 ≈ 1.7725. The area is floored at 0.000001
        // before the square root.
        if (type == "Dairesel Tekil")
        {
            var diameter = Math.Max(0.01m, building.CircularFoundationDiameter);
            var area = (decimal)Math.PI * diameter * diameter / 4m;
            var equivalentSide = (decimal)Math.Sqrt((double)Math.Max(0.000001m, area));
            return (equivalentSide, equivalentSide, area, true);
        }

        // Other types prefer the dedicated footing dimensions and fall back to the building sides
        // when those are zero or negative. For example, FoundationShortSide 0 and ShortSide 1.5
        // give a short side of 1.5.
        var rectangularShortSide = Math.Max(0.01m, building.FoundationShortSide > 0 ? building.FoundationShortSide : building.ShortSide);
        var rectangularLongSide = Math.Max(rectangularShortSide, building.FoundationLongSide > 0 ? building.FoundationLongSide : building.LongSide);
        return (rectangularShortSide, rectangularLongSide, rectangularShortSide * rectangularLongSide, false);
    }

    private (bool Dry, decimal Elevation) GroundWaterFor(BoreholeData borehole) => YeraltiSuyu.Durum(_project, borehole);

    /// <summary>
    /// Merges the given section ids into the project's selection. The merge is case-insensitive, so
    /// duplicates collapse. It always adds "1.3", "11" and every id in SecmeliRaporZorunlu.Idler.
    /// It does nothing while earlier results are being replayed.
    /// </summary>
    private void AddReportSections(params string[] ids)
    {
        if (_restoringCalculatedViews) return;
        // Replaces a null selection list so the HashSet constructor has a source to read.
        _project.Report.SelectedSections ??= [];
        var selected = new HashSet<string>(_project.Report.SelectedSections, StringComparer.OrdinalIgnoreCase) { "1.3", "11" };
        foreach (var id in ids)
            selected.Add(id);
        foreach (var id in SecmeliRaporZorunlu.Idler)
            selected.Add(id);
        _project.Report.SelectedSections = [.. selected];
        // Passes the current SPT borehole name, which may be null, together with only the ids
        // passed in, not the mandatory ones.
        HesapKutugu.IsaretleYenile(_project, CurrentSptBorehole()?.Name, ids);
    }

    /// <summary>
    /// Re-runs calculations on opening so their result views are filled. Each module is replayed
    /// only when its inputs are present and one of its report sections is already marked. The
    /// finally block clears the flag and HasChanges even if a calculation throws.
    /// </summary>
    private void RestoreCalculatedModuleViews()
    {
        _restoringCalculatedViews = true;
        try
        {
            var borehole = CurrentSptBorehole();
            // The borehole needs SPT performed, at least one SPT record, and either of the two
            // marked sections.
            if (borehole is { SptNotPerformed: false } && borehole.SptRecords.Count > 0 &&
                (HesapKutugu.IsaretliMi(_project, borehole.Name, "9.1.1.1.6") || HesapKutugu.IsaretliMi(_project, borehole.Name, "9.1.1.3.4")))
                btnSptCalculate_Click(null, EventArgs.Empty);

            var profile = CurrentPressuremeterProfile();
            // Needs at least one point with Em > 0 and at least one with Pln > 0; these may be
            // different points. It also needs a stored result on the profile or a design
            // resistance on the project.
            if (profile != null &&
                profile.TestPoints.Any(p => p.Em > 0) &&
                profile.TestPoints.Any(p => p.Pln > 0) &&
                (profile.DesignResistance > 0 || profile.MenardSettlementCm > 0 || _project.Pressuremeter.DesignResistance > 0) &&
                (HesapKutugu.IsaretliMi(_project, null, "9.1.1.1.2") || HesapKutugu.IsaretliMi(_project, null, "9.1.1.3.3")))
                btnPressuremeterCalculate_Click(null, EventArgs.Empty);

            if (_project.RockBearing.HasDetailedInputs)
            {
                // Only the first method whose name substring matches is considered. If that
                // method's inputs or marked section are missing, the later branches are not tried.
                if (_project.RockBearing.Method.Contains("Hoek", StringComparison.OrdinalIgnoreCase) && _project.RockBearing.SigmaCiKgCm2 > 0 && _project.RockBearing.Mi > 0 && HesapKutugu.IsaretliMi(_project, null, "9.1.1.1.3"))
                {
                    // The tab is selected before the calculation runs. Both simple methods share
                    // btnRockSimpleCalculate_Click, so the selected tab determines which one is
                    // calculated.
                    tabRockMethods.SelectedTab = tabRockHoek;
                    btnHoekCalculate_Click(null, EventArgs.Empty);
                }
                else if (_project.RockBearing.Method.Contains("Nokta", StringComparison.OrdinalIgnoreCase) && _project.RockBearing.PointIs50 > 0 && HesapKutugu.IsaretliMi(_project, null, "9.1.1.1.4"))
                {
                    tabRockMethods.SelectedTab = tabRockPoint;
                    btnRockSimpleCalculate_Click(null, EventArgs.Empty);
                }
                else if (_project.RockBearing.Method.Contains("Tek eksenli", StringComparison.OrdinalIgnoreCase) && _project.RockBearing.UcsKgCm2 > 0 && HesapKutugu.IsaretliMi(_project, null, "9.1.1.1.5"))
                {
                    tabRockMethods.SelectedTab = tabRockUcs;
                    btnRockSimpleCalculate_Click(null, EventArgs.Empty);
                }
            }
        }
        finally
        {
            _restoringCalculatedViews = false;
            HasChanges = false;
        }
    }

    private void LoadRockMiOptions()
    {
        // Each entry is a rock name followed by two numbers, and the list order is the display
        // order.
        RockMiOption[] options =
        [
            new("Aglomera", 19, 3),
            new("Amfibolit", 26, 6),
            new("Andezit", 25, 5),
            new("Anhidrit", 12, 2),
            new("Bazalt", 25, 5),
            new("Breş", 19, 5),
            new("Tebeşir", 7, 2),
            new("Kil Taşı", 4, 2),
            new("Konglomera", 21, 3),
            new("Kristal Kireçtaşı", 12, 3),
            new("Dasit", 25, 3),
            new("Diyabaz", 15, 5),
            new("Diyorit", 25, 5),
            new("Dolerit", 16, 5),
            new("Dolomit", 9, 3),
            new("Gabro", 27, 3),
            new("Gnays", 28, 5),
            new("Granit", 32, 3),
            new("Granodiyorit", 29, 3),
            new("Grovak", 18, 3),
            new("Alçıtaşı", 10, 2),
            new("Hornfels", 19, 4),
            new("Mermer", 9, 3),
            new("Marn", 7, 2),
            new("MetaKumtaşı", 19, 3),
            new("Kireç Taşı", 8, 3),
            new("Migmatit", 29, 3),
            new("Norit", 20, 5),
            new("Obsidyen", 19, 3),
            new("Peridotit", 25, 5),
            new("Flit", 7, 3),
            new("Porfiritik", 20, 5),
            new("Kuartz", 20, 3),
            new("Riyolit", 25, 5),
            new("Kumtaşı", 17, 4)
        ];
        // Cleared first so a repeated call does not add the options twice.
        lstRockMi.Items.Clear();
        lstRockMi.Items.AddRange([.. options.Cast<object>()]);
        // Preselects "Kireç Taşı" by exact name and falls back to the first entry if that name is
        // absent.
        var index = options.ToList().FindIndex(item => item.Name == "Kireç Taşı");
        lstRockMi.SelectedIndex = index >= 0 ? index : 0;
    }
}
