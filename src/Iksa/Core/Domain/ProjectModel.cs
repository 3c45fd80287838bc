using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Iksa.Core.Domain;

public sealed class NeighbouringParcel
{
    private int _number;
    public int Number { get => _number; set => _number = value; }
    public string Name { get; set; } = Text.MahalleCadde;
    public string Block { get; set; } = string.Empty;
    public string Parcel { get; set; } = string.Empty;
    public double Area { get; set; }
    public string Usage { get; set; } = string.Empty;
    public string Owner { get; set; } = string.Empty;
    public int SectionNumber { get; set; } = 1;
    public double DistanceToExcavation { get; set; }
    public double DistanceFar { get; set; }
    public string Notes { get; set; } = string.Empty;
    public SitePhoto Photo { get; set; } = new();

    public NeighbouringParcel Clone()
    {
        // MemberwiseClone is shallow, so Photo is replaced with its own clone to avoid sharing it
        // between copies. The other members are values or strings.
        var clone = (NeighbouringParcel)MemberwiseClone();
        clone.Photo = Photo.Clone();
        return clone;
    }
}

/// <summary>
/// 2B: Proje İmar Dosyası — tüm bilgiler tek dosyada.
/// </summary>
public sealed class ProjectDossier
{
    // ── Kimlik ───────────────────────────────────────────────────────────────
    public string Employer { get; set; } = string.Empty;
    public string ProjectTitle { get; set; } = string.Empty;
    public string Province { get; set; } = string.Empty;
    public string District { get; set; } = string.Empty;
    public string Neighbourhood { get; set; } = string.Empty;
    public string Block { get; set; } = string.Empty;
    public string Sheet { get; set; } = string.Empty;
    public string Parcel { get; set; } = string.Empty;

    // ── Tasarımcı ─────────────────────────────────────────────────────────────
    public string DesignerName { get; set; } = string.Empty;
    public string DesignerTitle { get; set; } = string.Empty;
    public string DesignerRegistration { get; set; } = string.Empty;
    public string CompanyName { get; set; } = string.Empty;
    public string ReportDate { get; set; } = string.Empty;
    public string ReportNumber { get; set; } = string.Empty;

    // ── Yapı envanteri ────────────────────────────────────────────────────────
    public NeighbouringBuilding OwnBuilding { get; set; } = new() { Name = Text.BinaMetni };
    public List<NeighbouringBuilding> Buildings { get; set; } = new();
    public List<NeighbouringRoad> Roads { get; set; } = new();
    public List<UtilityLine> Utilities { get; set; } = new();
    public List<NeighbouringParcel> Parcels { get; set; } = new();
    /// <summary>True: EK-2A beyanı yapılmıştır (envanter boş olabilir).</summary>
    public bool Ek2AIncluded { get; set; } = true;
    public string InspectionDate { get; set; } = string.Empty;
    public string PreparedBy { get; set; } = string.Empty;
    public string PreparedByTitle { get; set; } = string.Empty;
    public SitePhoto SitePlanImage { get; set; } = new();
    public string FindingsAndEvaluation { get; set; } = string.Empty;

    // H-UI-8: İki beyan modu — 'Envantere devam' yolu için.
    public bool NoBuildingsDeclared { get; set; }
    public bool NoRoadsDeclared { get; set; }
    public bool NoUtilitiesDeclared { get; set; }
    public bool NoParcelsDeclared { get; set; }

    // ── Zemin etüt raporu ─────────────────────────────────────────────────────
    public string SoilReportCompany { get; set; } = string.Empty;
    public string SoilReportNumber { get; set; } = string.Empty;
    public string SoilReportDate { get; set; } = string.Empty;
    public int BoreholeCount { get; set; }
    public double MaximumBoreholeDepth { get; set; }

    /// <summary>True: envanterde en az bir madde var.</summary>
    public bool HasInventory => Buildings.Count > 0 || Roads.Count > 0
        || Utilities.Count > 0 || Parcels.Count > 0;

    /// <summary>
    /// H-UI-8: Envanter boş ve beyan da yapılmamış kategoriler — EK-3'ü kapatmadan
    /// önce kullanıcıyı doldurma ya da beyan etme konusunda uyarmak için.
    /// </summary>
    public IReadOnlyList<string> Ek2ABeyanBekleyenler()
    {
        var pending = new List<string>();
        // The result lists categories in the order buildings, roads, utilities, parcels. A
        // non-empty list is never reported whatever its flag, and the result is empty when each
        // category is either filled or declared.
        if (Buildings.Count == 0 && !NoBuildingsDeclared) { pending.Add(Text.RaporEk2ABina); }
        if (Roads.Count == 0 && !NoRoadsDeclared) { pending.Add(Text.RaporEk2ARapor); }
        if (Utilities.Count == 0 && !NoUtilitiesDeclared) { pending.Add(Text.RaporEk2AKollar); }
        if (Parcels.Count == 0 && !NoParcelsDeclared) { pending.Add(Text.RaporEk2AKayitlar); }
        return pending;
    }
}

/// <summary>
/// 2C: Tip sabit etiketleri.
/// </summary>
public static class DossierText
{
    /// <summary>
    /// Timber and any value not listed above fall back to the "not specified" label.
    /// </summary>
    public static string StructuralSystem(StructuralSystemType value) => value switch
    {
        StructuralSystemType.ReinforcedConcrete => Text.AriBeton,
        StructuralSystemType.Steel => Text.Celik,
        StructuralSystemType.Masonry => Text.YigmaKagir,
        StructuralSystemType.Timber => Text.Ahsap,
        _ => Text.BelirtilmediT,
    };

    /// <summary>
    /// Any value other than Raft or Strip, including an undefined enum value, is labelled as
    /// isolated footing.
    /// </summary>
    public static string Foundation(FoundationType value) => value switch
    {
        FoundationType.Raft => Text.RaftTemel,
        FoundationType.Strip => Text.SeritTemel,
        _ => Text.IsoleTemel,
    };

    public static string RoadMaterial(RoadMaterialType value) => value switch
    {
        RoadMaterialType.Asphalt => Text.Asfalt,
        RoadMaterialType.Paver => Text.Parke,
        RoadMaterialType.Stabilised => Text.SthStabilize,
        _ => Text.Diger,
    };

    /// <summary>
    /// Any value other than None, Light or Medium, including an undefined one, is labelled as heavy
    /// traffic.
    /// </summary>
    public static string Traffic(TrafficLevel value) => value switch
    {
        TrafficLevel.None => Text.YokAra,
        TrafficLevel.Light => Text.Hafif,
        TrafficLevel.Medium => Text.Orta,
        _ => Text.Agir,
    };

    public static string Utility(UtilityType value) => value switch
    {
        UtilityType.Electricity => Text.Elektrik,
        UtilityType.Water => Text.Su,
        UtilityType.Sewerage => Text.Kanalizasyon,
        UtilityType.NaturalGas => Text.Dogalgaz,
        UtilityType.Telecom => Text.Telekom,
        UtilityType.FiberOptic => Text.FiberOptik,
        _ => Text.Diger
    };
}

/// <summary>Tüm uygulamanın paylaştığı kaydedilebilir veri modeli.</summary>
public sealed class ProjectModel
{
    public string ProjectName { get; set; } = Text.YeniProje;
    public MaterialSelection Materials { get; set; } = new();
    private double _kaziTabanKotu;

    /// <summary>
    /// H-BH-C5: Proje geneli kazı taban kotu. Kesitin KendiKaziTabanKotu işaretli
    /// değilse bu değer kesite aktarılır.
    /// </summary>
    public double KaziTabanKotu
    {
        get => _kaziTabanKotu;
        set
        {
            // The field must be stored before propagating, because KaziKotlariniYay reads
            // _kaziTabanKotu. Sections added or replaced after this setter runs only take the
            // value when KaziKotlariniYay is called again.
            _kaziTabanKotu = value;
            // Kesitin KaziTabanKotu'na yalnız KendiKaziTabanKotu işaretli değilken yazma
            // kuralını tüm yazmalarda tek giriş noktasında korur.
            KaziKotlariniYay();
        }
    }

    /// <summary>
    /// H-BH-C5: Hibrit kural — işaretli olmayan kesitlerin KaziTabanKotu havuzdaki
    /// bu değerle sabitlenir.
    /// </summary>
    public void KaziKotlariniYay()
    {
        foreach (ShoringSection section in Sections)
        {
            if (!section.KendiKaziTabanKotu)
            {
                // Sections flagged with KendiKaziTabanKotu keep their own bottom level.
                section.KaziTabanKotu = _kaziTabanKotu;
            }
        }
    }
    public PlanYerlesimi Plan { get; set; } = new();
    public AnalysisOptions AnalysisOptions { get; set; } = new();
    public DisplayColorSettings DisplayColors { get; set; } = new();
    /// <summary>Havuz zemin — kendi zemini olmayan kesitler için kullanılır.</summary>
    public List<SoilLayer> SoilLayers { get; set; } = new();

    /// <summary>H-UI-3: Zemin yenileme kararlarının sebebi.</summary>
    [JsonIgnore]
    public List<string> YuklemeNotlari { get; } = new();

    /// <summary>
    /// Kesit için etkin zemin (CA5): kesitin SoilInitialised bayrağı set edilmişse kendi katmanları,
    /// edilmemişse ve dolu ise yine kendi katmanları, hiç yoksa havuz.
    /// </summary>
    public IReadOnlyList<SoilLayer> SoilFor(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);
        // An initialised section returns its own list even when it has zero layers, so a
        // deliberate empty soil never falls back to the pool.
        if (section.SoilInitialised) { return section.SoilLayers; }
        if (section.SoilLayers.Count > 0) { return section.SoilLayers; }
        return SoilLayers;
    }

    /// <summary>
    /// CA5: Geriye dönük uyumluluk köprüsü — yalnızca kesitin katman listesi boşsa ve
    /// SoilInitialised bayrağı false ise havuzu kopyalayıp kesite atar.
    /// "0 katman" ve bayrak set edilmişse geçerli bir kullanıcı girişidir, havuzla ezilmez.
    /// </summary>
    public void EnsureSectionSoil(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);
        // A section that already has layers, or whose soil was set on purpose, keeps it untouched.
        if (section.SoilLayers.Count > 0) { return; }
        if (section.SoilInitialised) { return; }
        // The section gets a new list of cloned layers, so later edits to the section leave the
        // pool layers alone.
        section.SoilLayers = SoilLayers.Select(s => s.Clone()).ToList();
    }
    public List<ShoringSection> Sections { get; set; } = new();
    public ProjectDossier Dossier { get; set; } = new();

    public int ActiveSectionIndex { get; set; }
    /// <summary>Seçili kesit; kesit yoksa varsayılan bir kesit yaratılıp havuz zemin kopyası atanır.</summary>
    public ShoringSection ActiveSection
    {
        get
        {
            // Reading ActiveSection on an empty model adds a section with a copy of the pool soil,
            // so this getter changes Sections.
            if (Sections.Count == 0)
            {
                var created = ShoringSection.CreateDefault(1);
                EnsureSectionSoil(created);
                Sections.Add(created);
            }

            // Clamping makes the getter correct a stale index, for example 5 with three sections
            // becomes 2 and -1 becomes 0. The section count is at least one here, so the upper
            // bound is never negative.
            ActiveSectionIndex = Math.Clamp(ActiveSectionIndex, 0, Sections.Count - 1);
            return Sections[ActiveSectionIndex];
        }
    }

    /// <summary>
    /// H-UI-1: Seçili duvar tipi için varsayılan proje üretir: havuzda iki katman
    /// (kum üst, kil alt) ve havuzun ayrı kopyası atanmış tek kesit.
    /// </summary>
    public static ProjectModel CreateDefault(WallType wallType)
    {
        var model = new ProjectModel { ProjectName = Text.VarsayilanProjeAdi };

        // Katmanlar kütüphanedeki varsayılan zeminlerden isimle alınır; bulunamazsa
        // yalnız numara, kalınlık ve isimle yeni bir katman oluşturulur.
        (int number, double thickness, string defaultName)[] boringLayers =
        [
            (1, 7, Text.KumCakil),
            (2, 13, Text.KilSert),
        ];
        foreach (var (number, thickness, defaultName) in boringLayers)
        {
            // The lookup needs an exact, case-sensitive name match. With no match the layer gets
            // only number, thickness and name, and every other soil property keeps its default.
            var libraryMatch = Services.EngineeringLibrary.DefaultSoils.FirstOrDefault(s => s.Name == defaultName);
            if (libraryMatch is null)
            {
                model.SoilLayers.Add(new SoilLayer { Number = number, Thickness = thickness, Name = defaultName });
            }
            else
            {
                // Cloning keeps the shared library default from being renumbered or resized.
                var clone = libraryMatch.Clone();
                clone.Number = number;
                clone.Thickness = thickness;
                model.SoilLayers.Add(clone);
            }
        }

        var section = ShoringSection.CreateDefault(1);
        section.WallType = wallType;
        section.Wall.PileDiameter = 0.8;
        section.Wall.PileSpacing = 1.0;
        section.Wall.CappingBeamHeight = 0.9;
        section.Wall.CappingBeamWidth = 0.9;
        // This must run after the pool is filled. Otherwise the section copies an empty pool, for
        // example zero layers instead of the 7 m and 13 m ones.
        model.EnsureSectionSoil(section);

        model.Sections.Add(section);
        model.ActiveSectionIndex = 0;
        return model;
    }
}

/// <summary>
/// Kullanıcının isteğe bağlı özelleştirebildiği çizim renkleri.
/// </summary>
public sealed class DisplayColorSettings
{
    public string PileColorHex { get; set; } = "#2F80D0";
    public string CappingBeamColorHex { get; set; } = "#F28E24";
    public string WalerBeamColorHex { get; set; } = "#E11D82";
    public string DiaphragmWallColorHex { get; set; } = "#7D8598";
    public string AnchorCableColorHex { get; set; } = "#C0392B";
    public string AnchorRootColorHex { get; set; } = "#922B21";

    /// <summary>
    /// All members are strings, so copying the references gives an independent copy.
    /// </summary>
    public DisplayColorSettings Clone() => new()
    {
        PileColorHex = PileColorHex,
        CappingBeamColorHex = CappingBeamColorHex,
        WalerBeamColorHex = WalerBeamColorHex,
        DiaphragmWallColorHex = DiaphragmWallColorHex,
        AnchorCableColorHex = AnchorCableColorHex,
        AnchorRootColorHex = AnchorRootColorHex,
    };
}
