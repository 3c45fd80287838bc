/*
 * Holds the state of the main window: WinForms controls for menus, tabs, grids, inputs and status,
 * boolean flags and selection fields, references to sub-module windows and workspace controls, a
 * few numbers and constants, and one static helper that adds a correlation tool entry to a list
 * the caller passes in. The class is partial, so every member here is shared with the other parts
 * of MainForm. No control field has an initializer, so each is null until it is assigned. Every
 * bool here starts false and every decimal starts at 0m. The two using aliases fix
 * DataGridViewTextBoxColumn to the WinForms column type and SoilLayer to
 * BrireVio.Models.SoilLayer, so those short names cannot bind to a type of the same name in
 * another imported namespace.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.Json;
using QuadeLin.Cpt.Ui;
using QuadeLin.Ortak;
using BrireVio.Models;
using DashBoard;
using ZeminIyilestirme.Ui;
using KazikTemelleri.Ui;
using GeoShared;
using Iksa.Core;
using Iksa.Ui;
using GarbeRia;
using Renvefen.Core;
using Renvefen.Ui;
using VeriRaporu.Core;
using VeriRaporu.Ui;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;
using SoilLayer = BrireVio.Models.SoilLayer;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// The CPT module reference starts null and the paired flag starts false.
    /// </summary>
    private QuadeLin.Cpt.Ui.MainForm _cptModul;
    private bool _cptPencereAtiliyor;
    /// <summary>
    /// _currentBorehole has no initializer, so it is null until a borehole object is assigned. Any
    /// member that dereferences it before then throws NullReferenceException.
    /// </summary>
    private BoreholeData _currentBorehole;
    /// <summary>
    /// It starts as an empty string rather than null, so string members such as Length or Trim can
    /// be called on it before a path is ever assigned.
    /// </summary>
    private string _currentFilePath = "";
    /// <summary>
    /// _loading and the flags through _advanceSwellingAfterEdit are plain bool fields, neither
    /// volatile nor guarded by a lock. Reads and writes from any thread other than the one that
    /// owns the form are not synchronized with it.
    /// </summary>
    private bool _loading;
    private bool _loadingSpt;
    private bool _sptSinirErtelendi;
    private bool _zamanIzgarasiErtelendi;
    private bool _dirty;
    private bool _layerSplitterInitialized;
    private bool _advanceSwellingAfterEdit;
    /// <summary>
    /// Through the SoilLayer alias this holds a BrireVio.Models.SoilLayer. It starts null, so every
    /// reader has to allow for null.
    /// </summary>
    private SoilLayer _selectedLayer;
    /// <summary>
    /// It starts null. Like any Form reference, the window it later holds is disposed once it is
    /// closed after Show, so a non-null value does not by itself mean the window can be shown
    /// again.
    /// </summary>
    private EngineeringModulesForm _engineeringModulesForm;
    /// <summary>
    /// Designer-created components are added to this container. It starts null until the designer
    /// initialisation code assigns it.
    /// </summary>
    private IContainer components;
    /// <summary>
    /// None of the menu fields from here on has an initializer, so each is null until assigned.
    /// Code that touches one before then throws NullReferenceException.
    /// </summary>
    private MenuStrip menuMain;
    private ToolStripMenuItem mnuFile;
    private ToolStripMenuItem mnuNew;
    private ToolStripMenuItem mnuOpen;
    private ToolStripMenuItem mnuSave;
    private ToolStripMenuItem mnuSaveAs;
    private ToolStripMenuItem mnuExit;
    private ToolStripMenuItem mnuSettings;
    private ToolStripMenuItem mnuReportDrawing;
    private ToolStripMenuItem mnuReportGeotechnical;
    private ToolStripMenuItem mnuReportReporting;
    private ToolStripMenuItem mnuReportOpen;
    private ToolStripMenuItem mnuReportBoreholeDepth;
    private ToolStripMenuItem mnuReportTrialPit;
    private ToolStripMenuItem mnuReportPressuremeter;
    private ToolStripMenuItem mnuReportBagimsiz;
    private ToolStripMenuItem mnuReportCpt;
    private ToolStripMenuItem mnuReportBagimsizPresiyometre;
    private ToolStripMenuItem mnuReportBagimsizKayac;
    private ToolStripMenuItem mnuReportBagimsizSpt;
    private ToolStripMenuItem mnuReportBasement;
    private ToolStripMenuItem mnuReportFreePhotos;
    private ToolStripMenuItem mnuReportDrawingMenu;
    private ToolStripMenuItem mnuSingleBoreholeSection;
    private ToolStripMenuItem mnuMultiBoreholeSection;
    private ToolStripMenuItem mnuLiquefactionSection;
    private ToolStripMenuItem mnuTools;
    private ToolStripMenuItem mnuData;
    private ToolStripMenuItem mnuVeriRaporundanAktar;
    private ToolStripMenuItem mnuModules;
    private ToolStripMenuItem mnuHelp;
    /// <summary>
    /// _uploadIsPermitted sits among the menu items but is a plain bool that starts false, not a
    /// control. Nothing in these declarations ties it to any menu item.
    /// </summary>
    private bool _uploadIsPermitted;
    private ToolStripMenuItem mnuModuleSpectrum;
    private ToolStripMenuItem mnuModulePressuremeter;
    private ToolStripMenuItem mnuModuleSpt;
    private ToolStripMenuItem mnuModuleCpt;
    private ToolStripMenuItem mnuModuleBoreholeDepth;
    private ToolStripMenuItem mnuModuleProfiles;
    /// <summary>
    /// Both decimals start at 0m until assigned.
    /// </summary>
    private decimal _settlementSensitivityCompressibleLimit;
    private decimal _settlementSensitivityDesignH;
    private ToolStripMenuItem mnuModuleRockBearing;
    private ToolStripMenuItem mnuRockHoekBrown;
    private ToolStripMenuItem mnuRockUcs;
    private ToolStripMenuItem mnuRockPointLoad;
    private ToolStripMenuItem mnuRockEurocode;
    private ToolStripMenuItem mnuModuleBasementPressure;
    private ToolStripMenuItem mnuModuleLiquefactionSettlement;
    private ToolStripMenuItem mnuModuleHydrostaticUplift;
    private ToolStripMenuItem mnuModuleLpi;
    private ToolStripMenuItem mnuModuleVsLiquefaction;
    private ToolStripMenuItem mnuModuleTwoDSettlement;
    private ToolStripMenuItem mnuModuleLiquefactionMap;
    private ToolStripMenuItem mnuHelpDocumentation;
    private ToolStripMenuItem mnuHelpVideos;
    private ToolStripMenuItem mnuHelpVersion;
    private ToolStripMenuItem mnuHelpContact;
    /// <summary>
    /// Each TabPage field only holds a reference to a page. The TabControl a page appears in, and
    /// its position there, depend on the Pages collection it is added to, not on the order of these
    /// declarations.
    /// </summary>
    private TabControl tabMain;
    private TabPage tabSiteBuilding;
    private TabPage tabSoil;
    private TabPage tabImprovement;
    private TabPage tabSlope;
    private TabPage tabPile;
    private TabPage tabRetaining;
    private TabPage tabShoring;
    private TabPage tabDynamics;
    private TabPage tabVeriRaporu;
    private TabPage tabSizma;
    private StatusStrip statusMain;
    private ToolStripStatusLabel statusProject;
    private ToolStripStatusLabel statusSpring;
    private ToolStripStatusLabel statusVersion;
    private TabControl tabSiteSub;
    private TabPage tabSiteInfo;
    private TabPage tabBuildingInfo;
    private Panel pnlSiteForm;
    private GroupBox grpSite;
    private TextBox txtProjectName;
    private TextBox txtCity;
    private TextBox txtDistrict;
    private TextBox txtNeighborhood;
    private TextBox txtSheet;
    private TextBox txtBlock;
    private TextBox txtParcel;
    private TextBox txtArea;
    private TextBox txtParcelShortEdge;
    private TextBox txtParcelLongEdge;
    private TextBox txtLatitude;
    private TextBox txtLongitude;
    /// <summary>
    /// When nothing is selected, a ComboBox reports SelectedIndex as -1 and SelectedItem as null,
    /// so code that reads cmbSlope has to handle that case.
    /// </summary>
    private ComboBox cmbSlope;
    private TextBox txtZoning;
    private Tkgm.TkgmParselSorguControl tkgmParselSorgu;
    /// <summary>
    /// These reference fields start null until a parcel query result is stored, so any reader has
    /// to allow for null.
    /// </summary>
    private Tkgm.TkgmParselVerisi _tkgmSonVeri;
    private Tkgm.TkgmGeometriSonucu _tkgmSonGeometri;
    private Panel pnlBuildingForm;
    private GroupBox grpBuilding;
    private NumericEntry nudShortSide;
    private NumericEntry nudLongSide;
    private NumericEntry nudFootprint;
    private NumericEntry nudBasement;
    private NumericEntry nudFloorCount;
    private NumericEntry nudFoundationDepth;
    private NumericEntry nudMaxExcavation;
    private NumericEntry nudFoundationThickness;
    private NumericEntry nudBuildingWeight;
    private NumericEntry nudAveragePressure;
    private NumericEntry nudMaximumPressure;
    /// <summary>
    /// Unlike radio buttons, these three CheckBox controls are never made exclusive by WinForms, so
    /// any combination of them can be checked at once.
    /// </summary>
    private CheckBox chkAutomaticWeight;
    private CheckBox chkAveragePressure;
    private CheckBox chkMaximumPressure;
    /// <summary>
    /// The same ComboBox rule applies here: with no selection, SelectedIndex is -1 and SelectedItem
    /// is null.
    /// </summary>
    private ComboBox cmbFoundationType;
    private NumericEntry nudFoundationB;
    private NumericEntry nudFoundationL;
    private NumericEntry nudFoundationDiameter;
    private Label lblFoundationArea;
    private Panel pnlBuildingMap;
    /// <summary>
    /// This constant is compiled into every expression that uses it.
    /// </summary>
    private const double ReportMaxImageHeightCm = 22;
    /// <summary>
    /// A TableLayoutPanel places each child by row and column. A control added without an explicit
    /// cell goes into the next free cell, in the order controls are added.
    /// </summary>
    private TableLayoutPanel layoutSoil;
    private Panel pnlSoilLeft;
    private GroupBox grpSoilInputs;
    private NumericEntry nudGwl;
    private CheckBox chkNoGwl;
    private NumericEntry nudFirstSpt;
    private NumericEntry nudSptInterval;
    private NumericEntry nudSoilFoundationDepth;
    private NumericEntry nudSds;
    private NumericEntry nudMw;
    private NumericEntry nudBoreholeTop;
    private NumericEntry nudBoreholeOffset;
    private Button btnSondajHaritasi;
    private NumericEntry nudPlanX;
    private NumericEntry nudPlanY;
    private Button btnPlanSec;
    private CheckBox chkPlanCoord;
    private Label lblSoil7;
    private Label lblSoil8;
    private CheckBox chkSptNotPerformed;
    private CheckBox chkTrialPit;
    private Button btnCalculate;
    private Button btnCalculateAllBoreholes;
    private GroupBox grpBoreholes;
    private Label lblLayerCountValue;
    private Label lblDepthValue;
    private Label lblSelectedBoreholeValue;
    private Label lblSptCountValue;
    private Label lblBoreholeCountValue;
    /// <summary>
    /// With nothing selected, the ListBox gives SelectedIndex -1 and SelectedItem null. Clearing or
    /// refilling Items drops the current selection.
    /// </summary>
    private ListBox lstBoreholes;
    private Button btnSaveSoilChanges;
    private Button btnNewBorehole;
    private Button btnCopyBorehole;
    private Button btnDeleteBorehole;
    private Button btnRenameBorehole;
    private Panel pnlSoilHeader;
    private Label lblSoilHeaderTitle;
    private Label lblSoilHeaderSubtitle;
    private TabControl tabSoilSections;
    private TabPage tabLayers;
    private TabPage tabSiteClass;
    private TabPage tabBearing;
    private TabPage tabSettlement;
    private TabPage tabLiquefaction;
    private TabPage tabSliding;
    private TabPage tabSubgrade;
    private TabPage tabResults;
    private Panel pnlLayerToolbar;
    private Label lblLayerWorkspaceTitle;
    private Button btnAddLayerTop;
    private Button btnEditLayerTop;
    private Button btnDeleteLayerTop;
    private Button btnSplitLayerTop;
    /// <summary>
    /// A ContextMenuStrip opens on right-click only over a control whose ContextMenuStrip property
    /// points to it. Among the items below, the ToolStripSeparator is only a divider and raises no
    /// command.
    /// </summary>
    private ContextMenuStrip cmsSoilProfile;
    private ToolStripMenuItem mnuSoilProfileDepth;
    private ToolStripSeparator mnuSoilProfileSeparator;
    private ToolStripMenuItem mnuSoilProfileSplitHere;
    private ToolStripMenuItem mnuSoilProfileSplitAsk;
    private ToolStripMenuItem mnuSoilProfileEdit;
    /// <summary>
    /// Setting SplitterDistance outside the range allowed by Panel1MinSize, Panel2MinSize and the
    /// container's current size throws. It can only be set reliably once the container has its
    /// final size.
    /// </summary>
    private SplitContainer splitLayers;
    private SplitContainer splitLayerTop;
    private DataGridView dgvLayerSummary;
    private DataGridView dgvStressPreview;
    /// <summary>
    /// Through the alias, these are WinForms text columns. colSumDelete is a button column, so its
    /// clicks reach the grid as CellContentClick events, not as a Button Click.
    /// </summary>
    private DataGridViewTextBoxColumn colSumCode;
    private DataGridViewTextBoxColumn colSumTop;
    private DataGridViewTextBoxColumn colSumBottom;
    private DataGridViewTextBoxColumn colSumDescription;
    private DataGridViewButtonColumn colSumDelete;
    /// <summary>
    /// The thirteen colStress columns are ordinary fields. The grid that shows them, and their
    /// order, come from adding them to a grid's Columns collection, not from the order of these
    /// declarations.
    /// </summary>
    private DataGridViewTextBoxColumn colStressDepth;
    private DataGridViewTextBoxColumn colStressTotal;
    private DataGridViewTextBoxColumn colStressWater;
    private DataGridViewTextBoxColumn colStressEffective;
    private DataGridViewTextBoxColumn colStressCn;
    private DataGridViewTextBoxColumn colStressCr;
    private DataGridViewTextBoxColumn colStressCs;
    private DataGridViewTextBoxColumn colStressCb;
    private DataGridViewTextBoxColumn colStressCe;
    private DataGridViewTextBoxColumn colStressAlpha;
    private DataGridViewTextBoxColumn colStressBeta;
    private DataGridViewTextBoxColumn colStressIdi;
    private DataGridViewTextBoxColumn colStressSpt;
    private Panel pnlSoilProfile;
    private Label lblBoreholeLogTitle;
    private GroupBox grpLayerParameters;
    private DataGridView dgvLayerParameters;
    private DataGridViewTextBoxColumn colParamName;
    private DataGridViewTextBoxColumn colParamValue;
    private DataGridViewTextBoxColumn colParamUnit;
    private DataGridViewTextBoxColumn colParamSource;
    /// <summary>
    /// colParamClear is a button column, so, like colSumDelete, its clicks reach its grid's
    /// CellContentClick event.
    /// </summary>
    private DataGridViewButtonColumn colParamClear;
    private Panel pnlSiteClassHeader;
    private Label lblVsFormula;
    private Label lblVsValue;
    private Label lblN60Value;
    private Label lblCuValue;
    private Button btnEnterVsProfile;
    private Label lblSiteClassRecommendation;
    private DataGridView dgvSiteClassTable;
    private DataGridView dgvSiteClassCriteria;
    private ComboBox cmbSelectedSiteClass;
    private CheckBox chkSiteClassFixed;
    private GroupBox grpBearing;
    private Panel pnlBearingInputs;
    private Panel pnlBearingOutput;
    private ComboBox cmbBearingMethod;
    private NumericEntry nudBearingN;
    private NumericEntry nudBearingMx;
    private NumericEntry nudBearingMy;
    private NumericEntry nudBearingH;
    private CheckBox chkUseLoadInclination;
    private CheckBox chkUseEffectiveDimensions;
    private CheckBox chkReduceBearingPhi;
    private CheckBox chkReduceBearingC;
    /// <summary>
    /// If rdoNc57 and rdoNc514 share a parent container, WinForms keeps at most one of them
    /// checked, and checking one unchecks the other.
    /// </summary>
    private RadioButton rdoNc57;
    private RadioButton rdoNc514;
    private CheckBox chkManualBearingSurcharge;
    private NumericEntry nudManualBearingSurcharge;
    private GroupBox grpBearingSafety;
    /// <summary>
    /// The same grouping rule applies to rdoBearingSafetyTbdy and rdoBearingSafetyUser when they
    /// share a parent container.
    /// </summary>
    private RadioButton rdoBearingSafetyTbdy;
    private RadioButton rdoBearingSafetyUser;
    private NumericEntry nudBearingSafetyUser;
    private GroupBox grpOnerilenTasima;
    private CheckBox chkOnerilenTasima;
    private NumericEntry nudOnerilenTasima;
    private TextBox txtOnerilenGerekce;
    private Label lblOnerilenDurum;
    private GroupBox grpBearingLoadOptions;
    private GroupBox grpBearingStrengthOptions;
    private GroupBox grpBearingNcOptions;
    private Label lblBearingEffectiveDimensions;
    private Label lblBearingSoilValues;
    private Label lblBearingFactors;
    private Label lblBearingMethodWarning;
    private DataGridView dgvBearingFactors;
    /// <summary>
    /// Assigning a RichTextBox's Text replaces the whole content and drops its formatting.
    /// Formatted content has to go through the Rtf property or the selection members.
    /// </summary>
    private RichTextBox rtbBearing;
    private TabControl tabSettlementTypes;
    private TabPage tabImmediateSettlement;
    private TabPage tabConsolidationSettlement;
    private TabPage tabTimeConsolidation;
    private Panel pnlTimeConsolidation;
    private Label lblTimeConsolidationCaption;
    private NumericEntry nudConsolidationTimeYears;
    private Button btnCalculateConsolidationTime;
    private Label lblTimeConsolidationSummary;
    private DataGridView dgvTimeConsolidation;
    private DataGridViewTextBoxColumn colTcLayer;
    private DataGridViewTextBoxColumn colTcSoil;
    private DataGridViewTextBoxColumn colTcThickness;
    /// <summary>
    /// colTcDrainage is a combo box column. A cell value that is not among the column's Items, or
    /// its DataSource values, makes the grid raise DataError when the cell is formatted or painted.
    /// </summary>
    private DataGridViewComboBoxColumn colTcDrainage;
    private DataGridViewTextBoxColumn colTcHdr;
    private DataGridViewTextBoxColumn colTcCv;
    private DataGridViewTextBoxColumn colTcTv;
    private DataGridViewTextBoxColumn colTcU;
    private DataGridViewTextBoxColumn colTcSInf;
    private DataGridViewTextBoxColumn colTcStime;
    private DataGridViewTextBoxColumn colTcNote;
    private TabPage tabSwelling;
    private RichTextBox rtbImmediate;
    private Panel pnlImmediateInputs;
    private TableLayoutPanel tlpImmediateInputs;
    private Label lblSettlementPressureCaption;
    private Label lblSettlementBCaption;
    private Label lblSettlementHCaption;
    private Label lblSettlementECaption;
    private Label lblSettlementNuCaption;
    private Label lblSettlementIsCaption;
    private Label lblSettlementIfCaption;
    private NumericEntry nudSettlementPressure;
    private NumericEntry nudSettlementB;
    private NumericEntry nudSettlementH;
    private NumericEntry nudSettlementE;
    private NumericEntry nudSettlementNu;
    private NumericEntry nudSettlementIs;
    private NumericEntry nudSettlementIf;
    private CheckBox chkManualSettlementPressure;
    private CheckBox chkManualSettlementThickness;
    private CheckBox chkWeightedSettlementE;
    private Button btnCalculateWeightedSettlementE;
    private Label lblWeightedSettlementEInfo;
    private Label lblSettlementThicknessMode;
    private Label lblSettlementFoundationInfo;
    private Label lblSettlementFormula;
    private TabPage tabSettlementSensitivity;
    private Panel pnlSettlementSensitivityHeader;
    private Button btnScanSettlementSensitivity;
    private Label lblSettlementSensitivitySummary;
    private SplitContainer splitSettlementSensitivity;
    private Panel pnlSettlementSensitivityGraph;
    private DataGridView dgvSettlementSensitivity;
    private DataGridViewTextBoxColumn colSensH;
    private DataGridViewTextBoxColumn colSensE;
    private DataGridViewTextBoxColumn colSensNu;
    private DataGridViewTextBoxColumn colSensIs;
    private DataGridViewTextBoxColumn colSensIf;
    private DataGridViewTextBoxColumn colSensSettlement;
    private TabControl tabConsolidationTypes;
    private TabPage tabMvSettlement;
    private TabPage tabIndexSettlement;
    private Panel pnlConsolidationHeader;
    private Label lblConsolidationMethod;
    private Label lblConsolidationPressures;
    private Label lblConsolidationSummary;
    private DataGridView dgvMvSettlement;
    private DataGridView dgvIndexSettlement;
    private Panel pnlSwellingHeader;
    private Label lblSwellingFormula;
    private Label lblSwellingSummary;
    private DataGridView dgvSwelling;
    private GroupBox grpLiquefaction;
    private ComboBox cmbLiquefactionMethod;
    private CheckBox chkLiquefactionSettlements;
    private Label lblLiquefactionLegend;
    private Label lblLiquefactionMethodHint;
    private DataGridView dgvLiquefaction;
    private GroupBox grpSliding;
    private RichTextBox rtbSliding;
    private DataGridView dgvSlidingResults;
    private Panel pnlSlidingInputs;
    private Label lblSlidingAuto;
    private Label lblSlidingPtv;
    private Label lblSlidingB;
    private Label lblSlidingL;
    private Label lblSlidingInterface;
    private Label lblSlidingArea;
    private Label lblSlidingSds;
    private Label lblSlidingKh;
    private Label lblSlidingKv;
    private Label lblSlidingTheta;
    private Label lblSlidingKp;
    private Label lblSlidingRpkX;
    private Label lblSlidingRpkY;
    private Label lblSlidingRptX;
    private Label lblSlidingRptY;
    private NumericEntry nudSlidingVx;
    private NumericEntry nudSlidingVy;
    private NumericEntry nudSlidingInterface;
    private ComboBox cmbSlidingInterface;
    private NumericEntry nudSlidingCu;
    private NumericEntry nudSlidingArea;
    /// <summary>
    /// If they share a parent container, rdoSlidingDrained and rdoSlidingUndrained form a group in
    /// which checking one unchecks the other.
    /// </summary>
    private RadioButton rdoSlidingDrained;
    private RadioButton rdoSlidingUndrained;
    private CheckBox chkUsePassiveResistance;
    private NumericEntry nudPassiveHeight;
    private GroupBox grpSubgrade;
    private ComboBox cmbSubgradeMethod;
    private RichTextBox rtbSubgrade;
    private Panel pnlSubgradeInputs;
    private NumericEntry nudSubgradeSettlement;
    private NumericEntry nudSelectedSubgrade;
    private Button btnFixSubgrade;
    private CheckBox chkFixedTerzaghi40;
    private Label lblSubgradeInputs;
    private RichTextBox rtbResults;
    private Button btnRefreshResults;
    private Button btnAllBoreholeResults;
    private SplitContainer splitResults;
    /// <summary>
    /// A TreeView's SelectedNode is null whenever no node is selected, so readers of
    /// treeReportSections have to check it.
    /// </summary>
    private TreeView treeReportSections;
    private Panel pnlSoilRight;
    private GroupBox grpSpt;
    private SplitContainer splitSpt;
    private DataGridView dgvSptRaw;
    private DataGridView dgvSptCorrected;
    /// <summary>
    /// colSptDelete is a button column, so its clicks arrive through the grid's CellContentClick
    /// event.
    /// </summary>
    private DataGridViewButtonColumn colSptDelete;
    private DataGridViewTextBoxColumn colSptElevation;
    private DataGridViewTextBoxColumn colSpt0_15;
    private DataGridViewTextBoxColumn colSpt15_30;
    private DataGridViewTextBoxColumn colSpt30_45;
    /// <summary>
    /// In a check box column, cells in a newly added row can hold null instead of false until a
    /// value is set, so reads have to handle null as well as true and false.
    /// </summary>
    private DataGridViewCheckBoxColumn colSptRefusal;
    private DataGridViewTextBoxColumn colSptN;
    private DataGridViewTextBoxColumn colSptN60;
    private DataGridViewTextBoxColumn colSptN160;
    private DataGridViewTextBoxColumn colSptN160F;
    private GroupBox grpLayerDetail;
    private DataGridView dgvLayerDetail;
    /// <summary>
    /// These numbered labels differ only by name. Nothing in the declarations links a number to a
    /// particular position or caption.
    /// </summary>
    private Label lblCaption1;
    private Label lblCaption2;
    private Label lblSite1;
    private Label lblSite2;
    private Label lblSite3;
    private Label lblSite4;
    private Label lblSite5;
    private Label lblSite6;
    private Label lblSite7;
    private Label lblSite8;
    private Label lblSite9;
    private Label lblSite10;
    private Label lblSite11;
    private Label lblSite12;
    private Label lblBuilding1;
    private Label lblBuilding2;
    private Label lblBuilding3;
    private Label lblBuilding4;
    private Label lblBuilding5;
    private Label lblBuilding6;
    private Label lblBuilding7;
    private Label lblBuilding8;
    private Label lblBuilding9;
    private Label lblBuilding10;
    private Label lblBuilding11;
    private Label lblBuilding12;
    private Label lblBuilding13;
    private Label lblBuilding14;
    private Label lblBuilding15;
    private Label lblSoil1;
    private Label lblSoil2;
    private Label lblSoil3;
    private Label lblSoil4;
    private Label lblSoil5;
    private Label lblSoil6;
    private Label lblBorehole1;
    private Label lblBorehole2;
    private Label lblBorehole3;
    private Label lblBorehole4;
    private Label lblBorehole5;
    private Label lblBearing1;
    private Label lblBearing2;
    private Label lblBearing3;
    private Label lblBearing4;
    private Label lblBearing5;
    private Label lblSliding1;
    private Label lblSliding2;
    private Label lblSliding3;
    private Label lblSubgrade1;
    private Label lblSubgrade2;
    private TabPage tabDashBoard;
    private TextBox textBox1;
    /// <summary>
    /// This identifier contains non-ASCII letters, which C# accepts. The source file has to be
    /// saved in an encoding that keeps those characters, or the name stops compiling.
    /// </summary>
    private ToolStripMenuItem hesaptanÇıkışYapToolStripMenuItem;
    /// <summary>
    /// The module references below start null and stay null until each module is created. Code that
    /// touches one has to check for null first.
    /// </summary>
    private TwoDSettlementForm _ikiBOturma;
    private ProjectData _ikiBOturmaProjesi;
    private DashboardPanel _dashboardModul;
    /// <summary>
    /// Inside this class the short name MainForm binds to BrireVio.MainForm itself. For that reason
    /// the main forms of other modules, here and in the CPT, data-report and Garnerex fields, are
    /// written with their full namespaces.
    /// </summary>
    private ZeminIyilestirme.Ui.MainForm _improvementModul;
    private KazikTemelleri.Ui.MainForm _kazikModul;
    private GarbeRia.MainForm _sismikModul;
    private IksaWorkspaceControl _shoringWorkspace;
    private RenvefenModulControl _slopeWorkspace;
    /// <summary>
    /// The explicit false initializer gives the same value a bool field gets by default.
    /// </summary>
    private bool _kurucuVarsayilanSecimleri = false;
    /// <summary>
    /// It starts null. As a Form reference, a window it holds is disposed after it is closed from a
    /// Show call, so callers have to check IsDisposed as well as null.
    /// </summary>
    private RaporSablonlariForm _raporSablonlariForm;
    /// <summary>
    /// The license session reference starts null until a session object is assigned.
    /// </summary>
    private LicenseSession _lisans;
    /// <summary>
    /// The namespace is written out for the same reason as the other module main forms: a bare
    /// MainForm would mean this class.
    /// </summary>
    private VeriRaporu.Ui.MainForm _veriRaporuModul;
    private QuadeLin.Garnerex.Ui.MainForm _garnerexModul;
    /// <summary>
    /// It starts null until a ModulMenuBaglayici instance is assigned.
    /// </summary>
    private ModulMenuBaglayici _modulMenu;
    /// <summary>
    /// Through the SoilLayer alias this is a BrireVio.Models.SoilLayer. It starts null, separate
    /// from _selectedLayer, so the two can refer to different layers.
    /// </summary>
    private SoilLayer _soilProfileMenuLayer;
    /// <summary>
    /// Unlike the other fields, this one is public and writable, so any code holding a reference to
    /// this form can change it at any time. It starts false.
    /// </summary>
    public bool betaYetkili = false;
    /// <summary>
    /// The user-value and at-zero fields come in parallel sets for H, Mx and My. Each decimal
    /// starts at 0m and each bool starts false.
    /// </summary>
    private decimal _tasimaHKullanici;
    private decimal _tasimaMxKullanici;
    private decimal _tasimaMyKullanici;
    private bool _tasimaHSifirda;
    private bool _tasimaMxSifirda;
    private bool _tasimaMySifirda;
    /// <summary>
    /// This is a full type name and, like the other workspace references, starts null.
    /// </summary>
    private BrireVio.RetainingStructures.RetainingWorkspaceControl _retainingWorkspace;
    /// <summary>
    /// It starts false like the other bool fields and, being a plain field, is not synchronized
    /// across threads.
    /// </summary>
    private bool _grSonIyilestirmeGerekli;

    /// <summary>
    /// These values are compile-time constants, so every use is fixed at build time. Changing them
    /// takes a rebuild of this assembly.
    /// </summary>
    private const string SekmeYaziAilesi = "Segoe UI Semibold";
    private const int SekmeEnDarMantiksal = 44;
    private const int SekmeSeritPayiMantiksal = 8;
    /// <summary>
    /// Both flags start false, like every bool field here, until code that is not in this file sets
    /// them.
    /// </summary>
    private bool _sekmeSigdirmaBagli;
    private bool _sekmeSigdirmaBekliyor;
    /// <summary>
    /// Font is IDisposable. When this field is replaced or the form closes, the instance held here
    /// has to be disposed by whoever created it, or its GDI handle stays allocated.
    /// </summary>
    private Font _sekmeYazisi;

    /// <summary>
    /// Appends one tool entry to the caller's list. It does not check for an existing "korelasyon"
    /// key, so calling it twice adds two entries with the same key. A null list throws when Add is
    /// called.
    /// </summary>
    private static void KorelasyonKaydiEkle(System.Collections.Generic.List<BrireVio.AracEkranlari.AracKayit> liste)
    {
        // The title and the form are passed as delegates, so neither is built here. The title text
        // is chosen only when the first lambda runs, and each call of the second lambda creates a
        // new KorelasyonForm instead of reusing one.
        liste.Add(new BrireVio.AracEkranlari.AracKayit(
            "korelasyon",
            () => QuadeLin.Ortak.OrtakDil.Sec("Korelasyonlar", "Correlations"),
            900,
            () => new QuadeLin.Korelasyon.Ui.KorelasyonForm(),
            "korelasyon"));
    }
}
