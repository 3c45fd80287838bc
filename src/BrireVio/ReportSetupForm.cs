/*
 * Prepares geotechnical report settings. It loads a project's report settings into form controls
 * and writes the edited values back into the same objects. The constructor builds the controls,
 * makes sure every report sub-object exists, fills the reference tables, and then loads from the
 * project. That order matters, because loading reads those sub-objects without null checks. While
 * LoadFromProject runs, the _loading flag is set so that change handlers can tell code-driven
 * updates from user edits. CaptureToProject reverses the load: it trims and parses the control
 * values into the settings and then raises ProjectChanged.
 */
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;
using System.Windows.Forms;

namespace BrireVio;

/// <summary>
/// Rapor hazırlık ekranı - kapak, arsa, temel basıncı, laboratuvar görselleri,
/// afad, algılanan deprem zemin sınıfı, rapor sondajı ve hazır şablon seçimi.
/// </summary>
public partial class ReportSetupForm : Form
{
    /// <summary>
    /// Raised only as the last step of CaptureToProject, after every setting and the section
    /// selection have been written, so subscribers see a complete state.
    /// </summary>
    public event EventHandler? ProjectChanged;

    /// <summary>
    /// Set once in the constructor and never null afterwards. The form reads and changes its Report
    /// settings in place rather than working on a copy.
    /// </summary>
    private readonly ProjectData _project;
    private readonly List<(double T, double Sa)> _spectrum = new();
    /// <summary>
    /// Keys are compared without regard to case, so "Cover" and "cover" resolve to the same
    /// PictureBox entry.
    /// </summary>
    private readonly Dictionary<string, PictureBox> _attachmentPictures = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// True only inside the try block of LoadFromProject. The existing-building checkbox handler
    /// reads it to skip its status message while values are being loaded.
    /// </summary>
    private bool _loading;
    private bool _treeInternal;
    private bool _kesitYukleniyor;
    private string _templateFolder = string.Empty;
    /// <summary>
    /// Holds the level name "DD-2" until other code assigns a different value.
    /// </summary>
    private string _loadedAfadLevel = "DD-2";
    private string _lastReportPath = string.Empty;
    private string _lastPdfPath = string.Empty;

    private System.ComponentModel.IContainer? components;
    private TabControl tabRoot;
    private TabPage tabSections;
    private TabPage tabCustom;
    private TabPage tabTemplate;
    private TreeView treeSections;
    private Label lblSectionInfo;
    private TabControl tabCustomInner;
    private TabPage tabGeneral;
    private TabPage tabAttachments;
    private TabPage tabAfad;
    private TabPage tabBoreholeDepth;
    private TableLayoutPanel tlpGeneral;
    private TextBox txtEmployer;
    private TextBox txtArchitect;
    private TextBox txtCivilEngineer;
    private TextBox txtGeologist;
    private TextBox txtGeophysicist;
    private TextBox txtGeotechnicalAuthor;
    private TextBox txtReportCompany;
    private ComboBox cmbStructuralSystem;
    private ComboBox cmbBuildingUse;
    private TextBox txtBuildingFootprint;
    private TextBox txtSiteMinElevation;
    private TextBox txtSiteMaxElevation;
    private TextBox txtSiteShort;
    private TextBox txtSiteLong;
    private ComboBox cmbPreviousUse;
    private ComboBox cmbImprovement;
    private DateTimePicker dtReportDate;
    private TextBox txtAverageBasePressure;
    private TextBox txtMaximumBasePressure;
    private TextBox txtAveragePressureCombination;
    private TextBox txtMaximumPressureCombination;
    private CheckBox chkUseAveragePressure;
    private CheckBox chkUseMaximumPressure;
    private CheckBox chkAllBoreholesToAppendices;
    private CheckBox chkBuildingToAppendices;
    private RichTextBox rtbFooter;
    private PictureBox picCover;
    private PictureBox picSite;
    private PictureBox picSitePlan;
    private PictureBox picStructuralSection;
    private PictureBox picBasePressure;
    private PictureBox picSoilSection;
    private CheckedListBox clbKesitler;
    private PictureBox picVs30;
    private Button btnCover;
    private Button btnSite;
    private Button btnSitePlan;
    private Button btnStructuralSection;
    private Button btnBasePressure;
    private Button btnSoilSection;
    private Button btnVs30;
    private ListBox lstLabImages;
    private Button btnLabAdd;
    private Button btnLabRemove;
    private TabControl tabAfadInner;
    private TabPage tabSpectrum;
    private TabPage tabDyhd;
    private TabPage tabBks;
    private TabPage tabDts;
    private TabPage tabBys;
    private ComboBox cmbAfadLevel;
    private Label lblAfadSiteClass;
    private TextBox txtAfadSs;
    private TextBox txtAfadS1;
    private TextBox txtAfadPga;
    private TextBox txtAfadPgv;
    private TextBox txtAfadFs;
    private TextBox txtAfadF1;
    private TextBox txtAfadSds;
    private TextBox txtAfadSd1;
    private TextBox txtAfadTa;
    private TextBox txtAfadTb;
    private TextBox txtAfadTl;
    private Button btnAfadCalculate;
    private CheckBox chkReportDd1;
    private CheckBox chkReportDd2;
    private CheckBox chkReportDd3;
    private CheckBox chkReportDd4;
    private Panel pnlSpectrum;
    private DataGridView dgvAfadSummary;
    private RichTextBox rtbDyhd;
    private ComboBox cmbBks;
    private DataGridView dgvBks;
    private ComboBox cmbDts;
    private DataGridView dgvDts;
    private ComboBox cmbBys;
    private DataGridView dgvBys;
    private ComboBox cmbDepthBorehole;
    private CheckBox chkDepthOnePointFiveB;
    private DataGridView dgvDepthCheck;
    private Label lblDepthResult;
    private Panel pnlDepth;
    private Button btnDepthRefresh;
    private TextBox txtTemplateFolder;
    private ListBox lstTemplates;
    private Button btnTemplateRefresh;
    private Button btnTemplateAdd;
    private Button btnTemplateOpenFolder;
    private Button btnTemplateRestoreDefault;
    private Button btnTemplateValidate;
    private Label lblTemplateInfo;
    private Panel pnlFooterButtons;
    private Button btnBuildReport;
    private Button btnSaveSettings;
    private Button btnPreview;
    private Button btnPreviewPdf;
    private TabPage tabMevcut;
    private CheckBox chkMevcutYapi;
    private TextBox txtMevcutYil;
    private TextBox txtMevcutGarnerex;
    private ComboBox cmbMevcutHasar;
    private ComboBox cmbMevcutAmac;
    private TextBox txtMevcutOturma;
    private TextBox txtMevcutDonme;
    private TextBox txtMevcutYukArtisi;
    private Label lblMevcutBilgi;
    private Button btnOpenOutputFolder;
    private ProgressBar prgReport;
    private Label lblFooterStatus;
    private Label lblGeneralLeft0;
    private Label lblGeneralLeft1;
    private Label lblGeneralLeft2;
    private Label lblGeneralLeft3;
    private Label lblGeneralLeft4;
    private Label lblGeneralLeft5;
    private Label lblGeneralLeft6;
    private Label lblGeneralLeft7;
    private Label lblGeneralLeft8;
    private Label lblGeneralLeft9;
    private Label lblGeneralLeft10;
    private Label lblGeneralRight0;
    private Label lblGeneralRight1;
    private Label lblGeneralRight2;
    private Label lblGeneralRight3;
    private Label lblGeneralRight4;
    private Label lblGeneralRight5;
    private Label lblGeneralRight6;
    private Label lblGeneralRight7;
    private Label lblGeneralRight8;
    private Label lblGeneralRight9;
    private Label lblGeneralRight10;
    private Label lblGeneralEmpty;
    private Label lblFooter;
    private TableLayoutPanel tlpMevcut;
    private Label lblMevcutLeft1;
    private Label lblMevcutLeft2;
    private Label lblMevcutLeft3;
    private Label lblMevcutLeft4;
    private Label lblMevcutRight1;
    private Label lblMevcutRight2;
    private Label lblMevcutRight3;
    private Label lblMevcutRight4;
    private Label lblMevcutEmpty;
    private TableLayoutPanel tlpAttachments;
    private GroupBox grpKesitler;
    private GroupBox grpLabImages;
    private FlowLayoutPanel flpLabButtons;
    private Label lblAttachNote;
    private TableLayoutPanel tlpSpectrumRoot;
    private TableLayoutPanel tlpSpectrumLeft;
    private Label lblAfadLeft0;
    private Label lblAfadLeft1;
    private Label lblAfadLeft2;
    private Label lblAfadLeft3;
    private Label lblAfadLeft4;
    private Label lblAfadLeft5;
    private Label lblAfadLeft6;
    private Label lblAfadRight0;
    private Label lblAfadRight1;
    private Label lblAfadRight2;
    private Label lblAfadRight3;
    private Label lblAfadRight4;
    private Label lblAfadRight5;
    private Label lblAfadRight6;
    private FlowLayoutPanel flpDdReport;
    private Label lblDdReport;
    private TableLayoutPanel tlpBksRoot;
    private FlowLayoutPanel flpBksTop;
    private Label lblBksCaption;
    private TableLayoutPanel tlpDtsRoot;
    private FlowLayoutPanel flpDtsTop;
    private Label lblDtsCaption;
    private TableLayoutPanel tlpBysRoot;
    private FlowLayoutPanel flpBysTop;
    private Label lblBysCaption;
    private Label lblDtsNote;
    private TableLayoutPanel tlpDepthRoot;
    private FlowLayoutPanel flpDepthTop;
    private Label lblDepthBorehole;
    private TableLayoutPanel tlpTemplateRoot;
    private FlowLayoutPanel flpTemplateButtons;

    /// <summary>
    /// Passing a null project throws ArgumentNullException before any control is created.
    /// InitializeComponent must run first because every later step touches controls.
    /// NormalizeReportSettings must come before LoadFromProject, which dereferences Report.General,
    /// Afad.Dd1 and the other sub-objects directly.
    /// </summary>
    public ReportSetupForm(ProjectData project)
    {
        _project = project ?? throw new ArgumentNullException(nameof(project));
        InitializeComponent();
        RegisterAttachmentPictures();
        NormalizeReportSettings();
        SeedReferenceTables();
        LoadFromProject();
    }

    /// <summary>
    /// Each ??= creates an object only when it is missing and keeps existing ones, so calling this
    /// again changes nothing. Only the report objects listed here are guaranteed non-null
    /// afterwards.
    /// </summary>
    private void NormalizeReportSettings()
    {
        _project.Report ??= new ReportConfiguration();
        _project.Report.General ??= new ReportGeneralSettings();
        _project.Report.Attachments ??= new ReportAttachmentSettings();
        _project.Report.Attachments.LaboratoryImagePaths ??= new List<string>();
        _project.Report.Afad ??= new AfadReportSettings();
        _project.Report.Afad.Dd1 ??= new AfadLevelParameters();
        _project.Report.Afad.Dd2 ??= new AfadLevelParameters();
        _project.Report.Afad.Dd3 ??= new AfadLevelParameters();
        _project.Report.Afad.Dd4 ??= new AfadLevelParameters();
        _project.Report.BoreholeDepth   ??= new BoreholeDepthReportSettings();
        _project.Report.SelectedSections ??= new List<string>();
        _project.Report.DeselectedSections ??= new List<string>();
    }

    private void LoadFromProject()
    {
        // The flag is set before any Text, Checked or SelectedIndex assignment, so handlers fired
        // by those assignments can see it. The finally block clears it even if a step throws.
        _loading = true;
        try
        {
            var settings = _project.Report.General;
            txtEmployer.Text = settings.Employer;
            txtArchitect.Text = settings.Architect;
            txtCivilEngineer.Text = settings.CivilEngineer;
            txtGeologist.Text = settings.Geologist;
            txtGeophysicist.Text = settings.Geophysicist;
            txtGeotechnicalAuthor.Text = settings.GeotechnicalAuthor;
            txtReportCompany.Text = settings.ReportCompany;
            SelectCombo(cmbStructuralSystem, settings.StructuralSystem);
            SelectCombo(cmbBuildingUse, settings.BuildingUse);
            SelectCombo(cmbPreviousUse, settings.PreviousUse);
            SelectCombo(cmbImprovement, settings.ImprovementMethod);
            // If the stored text matched no item, the index is still below zero. The first item is
            // chosen instead, so an empty or unknown stored value shows item 0.
            if (cmbStructuralSystem.SelectedIndex < 0) cmbStructuralSystem.SelectedIndex = 0;
            if (cmbBuildingUse.SelectedIndex < 0) cmbBuildingUse.SelectedIndex = 0;
            if (cmbPreviousUse.SelectedIndex < 0) cmbPreviousUse.SelectedIndex = 0;
            if (cmbImprovement.SelectedIndex < 0) cmbImprovement.SelectedIndex = 0;
            // A stored footprint of zero or less counts as unset and falls back to the building's
            // area. For example, 0 stored with a building area of 250 shows 250.
            txtBuildingFootprint.Text = FormatDecimal(settings.BuildingFootprint > 0
                ? settings.BuildingFootprint : _project.Building.FootprintArea);
            // The minimum and maximum elevations shown come from the Min and Maks of the result
            // that ArsaBoyutKaynagi.Kot builds from the stored values and every borehole's top
            // elevation.
            var kot = ArsaBoyutKaynagi.Kot(settings.SiteMinElevation,
                settings.SiteMaxElevation, _project.Boreholes.Select(b => b.TopElevation));
            txtSiteMinElevation.Text = FormatDecimal(kot.Min);
            txtSiteMaxElevation.Text = FormatDecimal(kot.Maks);
            txtSiteShort.Text = FormatDecimal(ArsaBoyutKaynagi.Kisa(
                settings.SiteShortSide, _project.Site.ParcelShortEdge));
            txtSiteLong.Text = FormatDecimal(ArsaBoyutKaynagi.Uzun(
                settings.SiteLongSide, _project.Site.ParcelLongEdge));
            // Any date before the year 2000 counts as unset and is replaced by today. This
            // includes the default DateTime, whose year is 1.
            dtReportDate.Value = settings.ReportDate.Year < 2000 ? DateTime.Today : settings.ReportDate;
            // Pressures follow the same rule as the footprint: a stored value of zero or less
            // falls back to the building's average or maximum pressure.
            txtAverageBasePressure.Text = FormatDecimal(settings.AverageBasePressure > 0
                ? settings.AverageBasePressure : _project.Building.AveragePressure);
            txtMaximumBasePressure.Text = FormatDecimal(settings.MaximumBasePressure > 0
                ? settings.MaximumBasePressure : _project.Building.MaximumPressure);
            txtAveragePressureCombination.Text = settings.AveragePressureCombination;
            txtMaximumPressureCombination.Text = settings.MaximumPressureCombination;
            chkUseAveragePressure.Checked = settings.UseAverageBasePressure;
            chkUseMaximumPressure.Checked = settings.UseMaximumBasePressure;
            chkAllBoreholesToAppendices.Checked = settings.AddAllBoreholesToAppendices;
            chkBuildingToAppendices.Checked = settings.AddBuildingDataToAppendices;
            // A blank footer takes the company info text, or an empty string when Settings is
            // null.
            rtbFooter.Text = string.IsNullOrWhiteSpace(settings.FooterText) ? (_project.Settings?.CompanyInfoText ?? string.Empty) : settings.FooterText;
            chkMevcutYapi.Checked       = settings.MevcutYapi;
            txtMevcutYil.Text           = settings.MevcutYapimYili;
            // A year count of zero or less shows an empty box. CaptureToProject turns an empty or
            // invalid entry back into 0, so the value survives a save-and-load cycle.
            txtMevcutGarnerex.Text           = settings.MevcutYapiYasiYil > 0 ? settings.MevcutYapiYasiYil.ToString(CultureInfo.CurrentCulture) : string.Empty;
            // Only indices 0 to 3 are kept. Any other stored value, such as -1 or 7, selects index
            // 0, which assumes each combo has at least four items.
            cmbMevcutHasar.SelectedIndex = settings.MevcutHasar is >= 0 and <= 3 ? settings.MevcutHasar : 0;
            cmbMevcutAmac.SelectedIndex  = settings.MevcutAmac  is >= 0 and <= 3 ? settings.MevcutAmac  : 0;
            txtMevcutOturma.Text        = settings.MevcutGozlenenOturmaCm > 0 ? FormatDecimal(settings.MevcutGozlenenOturmaCm) : string.Empty;
            // The format keeps up to five decimals and uses the current culture's separator. For
            // example, 0.1234567 shows as 0.12346 and 0.0025 stays 0.0025.
            txtMevcutDonme.Text         = settings.MevcutGozlenenAcisalDonme > 0 ? settings.MevcutGozlenenAcisalDonme.ToString("0.#####", CultureInfo.CurrentCulture) : string.Empty;
            txtMevcutYukArtisi.Text     = settings.MevcutYukArtisiYuzde > 0 ? FormatDecimal(settings.MevcutYukArtisiYuzde) : string.Empty;
            // This runs after chkMevcutYapi.Checked has been set, so the enabled state of the
            // existing-building inputs matches the loaded checkbox.
            MevcutAlanlariGuncelle();
            LoadAttachments();
            LoadAfad();
            LoadDepth();
            BuildReportTree();
            InitializeTemplateFolder();
            lblFooterStatus.Text = "Rapor hazırlık verileri yüklendi.";
        }
        finally
        {
            // The flag is cleared only after every Load method has finished, including the tree
            // and template folder setup.
            _loading = false;
        }
        // This runs outside the try block, so the title is written only when loading finished
        // without an exception.
        RaporSondajiBasliginiYaz();
    }

    /// <summary>
    /// Ekranın kime ait olduğunu (raporlanan sondajı) başlığa yazar.
    /// </summary>
    private void RaporSondajiBasliginiYaz()
    {
        Text = RaporSondajiBasligi(_project);
    }

    /// <summary>
    /// The method is static and takes the project as a parameter, so a title can be built without a
    /// form instance. The borehole part is added only when RaporSondaji returns a borehole with a
    /// non-blank name. A null result or a null Name gives the base title alone.
    /// </summary>
    internal static string RaporSondajiBasligi(ProjectData project)
    {
        var baslik = OrtakDil.Metin("BrireVio Oluşturma");
        var sondaj = YeraltiSuyu.RaporSondaji(project)?.Name;
        return string.IsNullOrWhiteSpace(sondaj)
            ? baslik
            : baslik + " — " + OrtakDil.K("Rapor sondajı: {0}", sondaj);
    }

    /// <summary>
    /// One checkbox enables or disables all seven existing-building inputs. Disabled fields keep
    /// their text, and CaptureToProject still reads them.
    /// </summary>
    private void MevcutAlanlariGuncelle()
    {
        var mevcutAcik = chkMevcutYapi.Checked;
        cmbMevcutAmac.Enabled  = mevcutAcik;
        cmbMevcutHasar.Enabled = mevcutAcik;
        txtMevcutYil.Enabled   = mevcutAcik;
        txtMevcutGarnerex.Enabled   = mevcutAcik;
        txtMevcutOturma.Enabled    = mevcutAcik;
        txtMevcutDonme.Enabled     = mevcutAcik;
        txtMevcutYukArtisi.Enabled = mevcutAcik;
    }

    /// <summary>
    /// The enabled state is updated before the _loading check, so the fields follow the checkbox
    /// during load too. The status message appears only when a user toggles the box.
    /// </summary>
    private void chkMevcutYapi_CheckedChanged(object? sender, EventArgs e)
    {
        MevcutAlanlariGuncelle();
        if (_loading) return;
        lblFooterStatus.Text = chkMevcutYapi.Checked
            ? OrtakDil.K("MEVCUT YAPI kipi açıldı. Rapor Taslağı sekmesinden 'AAGeoteknikProMevcutYapi' şablonunu seçin; tasarım şablonunda mevcut yapı bölümü bulunmadığı için o bölüm basılmaz. Hesap değişmez.")
            : "MEVCUT YAPI kipi kapatıldı. Rapor tasarım diliyle üretilecektir.";
    }

    /// <summary>
    /// Text inputs are trimmed, and numeric inputs go through ParseDecimal. Values are written into
    /// the same General, BoreholeDepth and Afad objects that LoadFromProject read.
    /// </summary>
    private void CaptureToProject()
    {
        var general = _project.Report.General;
        general.Employer = txtEmployer.Text.Trim();
        general.Architect = txtArchitect.Text.Trim();
        general.CivilEngineer = txtCivilEngineer.Text.Trim();
        general.Geologist = txtGeologist.Text.Trim();
        general.Geophysicist = txtGeophysicist.Text.Trim();
        general.GeotechnicalAuthor = txtGeotechnicalAuthor.Text.Trim();
        general.ReportCompany = txtReportCompany.Text.Trim();
        general.StructuralSystem = OrtakDil.Geri(cmbStructuralSystem.Text);
        general.BuildingUse = OrtakDil.Geri(cmbBuildingUse.Text);
        general.BuildingFootprint = ParseDecimal(txtBuildingFootprint.Text);
        var kot = ArsaBoyutKaynagi.KotSakla(
            ParseDecimal(txtSiteMinElevation.Text), ParseDecimal(txtSiteMaxElevation.Text),
            general.SiteMinElevation, general.SiteMaxElevation,
            _project.Boreholes.Select(b => b.TopElevation));
        general.SiteMinElevation = kot.Min;
        general.SiteMaxElevation = kot.Maks;
        // As with the elevations, the old short and long sides are read as arguments before the
        // assignment replaces them. The parcel edge is passed alongside.
        general.SiteShortSide = ArsaBoyutKaynagi.Sakla(
            ParseDecimal(txtSiteShort.Text), general.SiteShortSide,
            _project.Site.ParcelShortEdge);
        general.SiteLongSide = ArsaBoyutKaynagi.Sakla(
            ParseDecimal(txtSiteLong.Text), general.SiteLongSide,
            _project.Site.ParcelLongEdge);
        general.PreviousUse = OrtakDil.Geri(cmbPreviousUse.Text);
        general.ImprovementMethod = OrtakDil.Geri(cmbImprovement.Text);
        // Only the date part is kept, and any time of day from the picker is dropped.
        general.ReportDate = dtReportDate.Value.Date;
        general.AverageBasePressure = ParseDecimal(txtAverageBasePressure.Text);
        general.MaximumBasePressure = ParseDecimal(txtMaximumBasePressure.Text);
        general.AveragePressureCombination = txtAveragePressureCombination.Text.Trim();
        general.MaximumPressureCombination = txtMaximumPressureCombination.Text.Trim();
        general.UseAverageBasePressure = chkUseAveragePressure.Checked;
        general.UseMaximumBasePressure = chkUseMaximumPressure.Checked;
        general.AddAllBoreholesToAppendices = chkAllBoreholesToAppendices.Checked;
        general.AddBuildingDataToAppendices = chkBuildingToAppendices.Checked;
        general.FooterText = rtbFooter.Text;
        general.MevcutYapi = chkMevcutYapi.Checked;
        general.MevcutYapimYili = txtMevcutYil.Text.Trim();
        // Unparsable, zero or negative entries are stored as 0, which the load step shows as an
        // empty box. For example, "-3" or "abc" both become 0.
        general.MevcutYapiYasiYil = int.TryParse(txtMevcutGarnerex.Text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out var mevcutGarnerexYil) && mevcutGarnerexYil > 0 ? mevcutGarnerexYil : 0;
        // Math.Max turns an index of -1, meaning nothing is selected, into 0. This matches the
        // load-side fallback to the first item.
        general.MevcutHasar   = Math.Max(0, cmbMevcutHasar.SelectedIndex);
        general.MevcutAmac    = Math.Max(0, cmbMevcutAmac.SelectedIndex);
        general.MevcutGozlenenOturmaCm    = ParseDecimal(txtMevcutOturma.Text);
        general.MevcutGozlenenAcisalDonme = ParseDecimal(txtMevcutDonme.Text);
        general.MevcutYukArtisiYuzde      = ParseDecimal(txtMevcutYukArtisi.Text);
        _project.Report.BoreholeDepth.ApplyOnePointFiveBCheck = chkDepthOnePointFiveB.Checked;
        // The selected item's text is preferred. The combo's typed text is used when nothing is
        // selected.
        _project.Report.BoreholeDepth.SelectedBoreholeName = cmbDepthBorehole.SelectedItem?.ToString() ?? cmbDepthBorehole.Text;
        // The current level's values are saved before SelectedGroundMotionLevel is updated from
        // the combo on the next line.
        SaveCurrentAfadLevel();
        _project.Report.Afad.SelectedGroundMotionLevel = OrtakDil.Geri(cmbAfadLevel.Text);
        _project.Report.Afad.Bks = OrtakDil.Geri(cmbBks.Text);
        _project.Report.Afad.Bys = OrtakDil.Geri(cmbBys.Text);
        // The importance factor is recomputed from the same Bks text stored on the line above, so
        // the two stay consistent on every capture.
        _project.Report.Afad.ImportanceFactor = ImportanceForBks(OrtakDil.Geri(cmbBks.Text));
        ApplyAutoDts();
        _project.Report.Afad.ReportDd1 = chkReportDd1.Checked;
        _project.Report.Afad.ReportDd2 = chkReportDd2.Checked;
        _project.Report.Afad.ReportDd3 = chkReportDd3.Checked;
        _project.Report.Afad.ReportDd4 = chkReportDd4.Checked;
        // A template name is written only when a list item is selected; otherwise the previously
        // stored name stays. If Convert.ToString returns null, the name "AAGeoteknikPro" is
        // stored.
        if (lstTemplates.SelectedItem is not null)
            _project.Report.SelectedTemplateName = Convert.ToString(lstTemplates.SelectedItem) ?? "AAGeoteknikPro";
        SaveSectionSelection();
        // The event fires only after SaveSectionSelection, so listeners see the final section
        // lists as well.
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }
}
