/*
 * Defines the root project document and its report settings, which are saved and loaded as JSON
 * through System.Text.Json. Every member starts with a usable default, so a new project has
 * non-null sections, one borehole and typical report choices. Converter attributes select special
 * JSON handling for embedded images, the 2D settlement result and the per-module JSON text blocks.
 */
using BrireVio.RetainingStructures;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace BrireVio.Models;


public sealed class ProjectData
{
    /// <summary>
    /// New instances start at the current schema version; JSON that omits the field leaves this
    /// default in place.
    /// </summary>
    public const int CurrentSchemaVersion = 36;
    public int SchemaVersion { get; set; } = CurrentSchemaVersion;
    public string ProjectId { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(GomuluGorselListesiConverter))]
    public List<GomuluGorsel> EmbeddedImages { get; set; } = new();
    /// <summary>
    /// Not saved to JSON; holds paths compared without regard to case.
    /// </summary>
    [JsonIgnore]
    public HashSet<string> SikistirilmisYollar { get; } = new(StringComparer.OrdinalIgnoreCase);
    public SiteInfo Site { get; set; } = new();
    public BuildingInfo Building { get; set; } = new();
    public SoilSettings Soil { get; set; } = new();
    /// <summary>
    /// A new project starts with one borehole, which ModulGuncellik falls back to when no name
    /// matches.
    /// </summary>
    public List<BoreholeData> Boreholes { get; set; } = new() { new BoreholeData { Name = "SK-1" } };
    public ProjectSettings Settings { get; set; } = new();
    public BearingCapacitySettings BearingCapacity { get; set; } = new();
    public SettlementSettings Settlement { get; set; } = new();
    public SlidingSettings Sliding { get; set; } = new();
    public SubgradeSettings Subgrade { get; set; } = new();
    public PressuremeterResult Pressuremeter { get; set; } = new();
    public RockBearingResult RockBearing { get; set; } = new();
    public HydrostaticUpliftResult HydrostaticUplift { get; set; } = new();
    /// <summary>
    /// This result object is read and written through a dedicated converter instead of the default
    /// object handling.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisNesneConverter<TwoDSettlementResult>))]
    public TwoDSettlementResult TwoDSettlement { get; set; } = new();
    public ReportConfiguration Report { get; set; } = new();
    public List<BoreholeSectionDefinition> BoreholeSections { get; set; } = new();
    public RetainingModuleData RetainingStructures { get; set; } = new();
    /// <summary>
    /// Each module keeps its own data as a JSON string; an empty string is the default value.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
public string ShoringModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string SlopeModuleJson { get; set; } = string.Empty;
    /// <summary>
    /// The seismic block uses its own converter, unlike the other module blocks.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(SismikBlokConverter))]
    public string SismikModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string ImprovementModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string PileModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string VeriRaporuModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string GroundwaterModuleJson { get; set; } = string.Empty;
    [System.Text.Json.Serialization.JsonConverter(typeof(SikistirilmisBlokConverter))]
    public string CptModuleJson { get; set; } = string.Empty;
}

public sealed class ReportConfiguration
{
    public ReportGeneralSettings General { get; set; } = new();
    public ReportAttachmentSettings Attachments { get; set; } = new();
    public AfadReportSettings Afad { get; set; } = new();
    public BoreholeDepthReportSettings BoreholeDepth { get; set; } = new();
    /// <summary>
    /// Section ids the user has turned on or off in the report.
    /// </summary>
    public List<string> SelectedSections { get; set; } = new();
    public List<string> DeselectedSections { get; set; } = new();
    public string SelectedTemplateName { get; set; } = "AAGeoteknikPro";
    public List<string> KullaniciHesaplari { get; set; } = new();
    /// <summary>
    /// Keys are section ids, alone or combined with a borehole name; values are ModulGuncellik
    /// stamps. Keys are compared without regard to case.
    /// </summary>
    public Dictionary<string, string> ModulGirdiDamgalari { get; set; }
        = new(StringComparer.OrdinalIgnoreCase);
    public string RaporSondajAdi { get; set; } = string.Empty;
}

public sealed class ReportGeneralSettings
{
    public string Employer { get; set; } = string.Empty;
    public string Architect { get; set; } = string.Empty;
    public string CivilEngineer { get; set; } = string.Empty;
    public string Geologist { get; set; } = string.Empty;
    public string Geophysicist { get; set; } = string.Empty;
    public string GeotechnicalAuthor { get; set; } = string.Empty;
    public string ReportCompany { get; set; } = string.Empty;
    public string StructuralSystem { get; set; } = "Betonarme karkas";
    public string BuildingUse { get; set; } = "Konut";
    public string PreviousUse { get; set; } = "Boş arsa";
    public string ImprovementMethod { get; set; } = "Yok";
    /// <summary>
    /// Takes the local date at the moment the object is built.
    /// </summary>
    public DateTime ReportDate { get; set; } = DateTime.Today;
    public decimal BuildingFootprint { get; set; }
    public decimal SiteMinElevation { get; set; }
    public decimal SiteMaxElevation { get; set; }
    public decimal SiteShortSide { get; set; }
    public decimal SiteLongSide { get; set; }
    public int BasementSoilBehaviorIndex { get; set; }
    public decimal BasementSurcharge { get; set; }
    public decimal AverageBasePressure { get; set; }
    public decimal MaximumBasePressure { get; set; }
    /// <summary>
    /// By default the maximum base pressure is used and the average is not.
    /// </summary>
    public bool UseAverageBasePressure { get; set; }
    public string AveragePressureCombination { get; set; } = string.Empty;
    public string MaximumPressureCombination { get; set; } = string.Empty;
    public bool UseMaximumBasePressure { get; set; } = true;
    public bool AddAllBoreholesToAppendices { get; set; } = true;
    public string FooterText { get; set; } = string.Empty;
    public string MevcutYapimYili { get; set; } = string.Empty;
    public bool AddBuildingDataToAppendices { get; set; }
    public bool MevcutYapi { get; set; }
    public int MevcutYapiYasiYil { get; set; }
    public int MevcutHasar { get; set; }
    public decimal MevcutGozlenenOturmaCm { get; set; }
    public decimal MevcutGozlenenAcisalDonme { get; set; }
    public int MevcutAmac { get; set; }
    public decimal MevcutYukArtisiYuzde { get; set; }
}

public sealed class ReportAttachmentSettings
{
    public FotografYerlesimi FotografYerlesimi { get; set; } = FotografYerlesimi.BolumIcine;
    public string CoverPhotoPath { get; set; } = string.Empty;
    public string SitePhotoPath { get; set; } = string.Empty;
    public string SitePlanPath { get; set; } = string.Empty;
    public string StructuralSectionPath { get; set; } = string.Empty;
    public string BasePressureImagePath { get; set; } = string.Empty;
    public string SoilSectionImagePath { get; set; } = string.Empty;
    public string Vs30ImagePath { get; set; } = string.Empty;
    public List<string> LaboratoryImagePaths { get; set; } = new();
    public List<SerbestFotograf> FreePhotos { get; set; } = new();
}


public sealed class AfadReportSettings
{
    /// <summary>
    /// DD-2 is the preselected ground-motion level, and it is the only level reported by default.
    /// </summary>
    public string SelectedGroundMotionLevel { get; set; } = "DD-2";
    public string Bks { get; set; } = "3";
    public string Dts { get; set; } = "1";
    public string Bys { get; set; } = "5";
    /// <summary>
    /// Defaults to 1.0, which leaves values unscaled.
    /// </summary>
    public decimal ImportanceFactor { get; set; } = 1.0m;
    public bool ReportDd1 { get; set; } = false;
    public bool ReportDd2 { get; set; } = true;
    public bool ReportDd3 { get; set; } = false;
    public bool ReportDd4 { get; set; } = false;
    public AfadLevelParameters Dd1 { get; set; } = new();
    public AfadLevelParameters Dd2 { get; set; } = new();
    public AfadLevelParameters Dd3 { get; set; } = new();
    public AfadLevelParameters Dd4 { get; set; } = new();
}

/// <summary>
/// Holds the spectral values of one ground-motion level; every value starts at zero except Tl,
/// which starts at 6.0.
/// </summary>
public sealed class AfadLevelParameters
{
    public decimal Ss { get; set; }
    public decimal S1 { get; set; }
    public decimal Pga { get; set; }
    public decimal Pgv { get; set; }
    public decimal Fs { get; set; }
    public decimal F1 { get; set; }
    public decimal Sds { get; set; }
    public decimal Sd1 { get; set; }
    public decimal Ta { get; set; }
    public decimal Tb { get; set; }
    public decimal Tl { get; set; } = 6.0m;
}
