/*
 * Holds the input for one excavation block (wall, excavation, supports, surcharges, soil layers,
 * seepage profile and jet grout zone) and derives its construction stages from it. RebuildStages
 * first syncs SupportSystem through DetectSupportSystem, then clears Stages and rebuilds them in
 * order. It adds an undisturbed stage, then an optional excavation stage and an installation stage
 * for each anchor or strut by depth, then full, unplanned and seismic stages as conditions allow.
 * Each stage gets its own copy of the anchor and strut numbers active so far. Properties marked
 * JsonIgnore are computed from stored values and are left out of JSON.
 */
using System.Text.Json.Serialization;
using Iksa.Core.Services;

namespace Iksa.Core.Domain;

public sealed class ShoringSection
{
    private int number = 1;
    private string name = "1. Blok";
    /// <summary>
    /// Objects and lists start as fresh instances, so a new section already has a wall, an
    /// excavation and empty support lists that the Count checks below can read.
    /// </summary>
    private WallGeometry wall = new();
    private ExcavationModel excavation = new();
    private double kaziTabanKotu;
    private bool kendiKaziTabanKotu;
    private SizmaSuProfili sizmaSu = new();
    private JetGroutBlok jetBlok = new();
    private List<AnchorModel> anchors = new();
    private List<StrutModel> struts = new();
    private List<SurchargeModel> surcharges = new();
    private List<ConstructionStage> stages = new();
    private WallType wallType = WallType.BoredPileWall;
    private SectionReinforcement reinforcement = new();
    private double length = 20;
    private List<int> inklinometreKazikNolari = new();
    private string lineSlope = string.Empty;
    /// <summary>
    /// Holds the enum default until SynchronizeSupportSystem or the setter assigns it; adding or
    /// removing anchors or struts does not update it by itself.
    /// </summary>
    private SupportSystemType supportSystem;
    private List<SoilLayer> soilLayers = new();
    private bool soilInitialised;

    public int Number { get => number; set => number = value; }
    public string Name { get => name; set => name = value; }
    public WallGeometry Wall { get => wall; set => wall = value; }
    public ExcavationModel Excavation { get => excavation; set => excavation = value; }
    /// <summary>Kazı taban kotu (blok görünen seviyesi).</summary>
    public double KaziTabanKotu { get => kaziTabanKotu; set => kaziTabanKotu = value; }
    /// <summary>True ise bu blok Kesit Geometrisi'ndeki kazı kotu değerini override eder.</summary>
    public bool KendiKaziTabanKotu { get => kendiKaziTabanKotu; set => kendiKaziTabanKotu = value; }
    /// <summary>Duvar tepe kotu (=KaziTabanKotu + Excavation.Height).</summary>
    [JsonIgnore]
    public double DuvarUstKotu => KaziTabanKotu + Excavation.Height;

    /// <summary>
    /// Sekant + saçtırmalı düzen etkin mi: fore kazıklı duvar, sekant saçtırmalı seçili,
    /// kazık aralığı çaptan küçük ve hiç ankraj/mesnet yok.
    /// </summary>
    [JsonIgnore]
    public bool SekantSasirtmaliEtkin =>
        WallType == WallType.BoredPileWall
        && Wall.SekantSasirtmali
        && Wall.PileSpacing < Wall.PileDiameter - 1e-6
        && Anchors.Count == 0 && Struts.Count == 0;

    /// <summary>
    /// Donatılı model için kazık aralığı: sekant+saçtırmalı modda 2 × S, aksi halde S.
    /// </summary>
    [JsonIgnore]
    public double DonatiliKazikAraligi =>
        (SekantSasirtmaliEtkin ? 2.0 : 1.0) * Wall.PileSpacing;
    /// <summary>Bloğa özel sızma suyu profili.</summary>
    public SizmaSuProfili SizmaSu { get => sizmaSu; set => sizmaSu = value; }
    public JetGroutBlok JetBlok { get => jetBlok; set => jetBlok = value; }
    public List<AnchorModel> Anchors { get => anchors; set => anchors = value; }
    public List<StrutModel> Struts { get => struts; set => struts = value; }
    public List<SurchargeModel> Surcharges { get => surcharges; set => surcharges = value; }
    public List<ConstructionStage> Stages { get => stages; set => stages = value; }

    // Hydroston-style properties
    public WallType WallType { get => wallType; set => wallType = value; }
    public SectionReinforcement Reinforcement { get => reinforcement; set => reinforcement = value; }
    public double Length { get => length; set => length = value; }
    /// <summary>
    /// Bloğa bağlı inklinometre ölçümlerinin duvar eksenindeki kazık numaraları (örn. [5,10,15]).
    /// </summary>
    public List<int> InklinometreKazikNolari { get => inklinometreKazikNolari; set => inklinometreKazikNolari = value; }
    public string LineSlope { get => lineSlope; set => lineSlope = value; }
    /// <summary>
    /// Bloğa özel destek sistemi.
    /// </summary>
    public SupportSystemType SupportSystem { get => supportSystem; set => supportSystem = value; }
    /// <summary>
    /// Bloğa özel zemin tabakaları.
    /// </summary>
    public List<SoilLayer> SoilLayers { get => soilLayers; set => soilLayers = value; }
    /// <summary>True ise kullanıcı/CSV bu bloğun zemin tabakalarını gerçekten belirledi.</summary>
    public bool SoilInitialised { get => soilInitialised; set => soilInitialised = value; }
    /// <summary>
    /// Only Number and Name are set, and every other member keeps its field default. Name comes
    /// from passing the "{0}. Blok" format and the number to Dil.C, replacing the field's "1. Blok"
    /// default.
    /// </summary>
    public static ShoringSection CreateDefault(int number) => new() { Number = number, Name = Dil.C("{0}. Blok", new object[] { number }) };

    /// <summary>
    /// The copy takes only the listed members, cloning objects and each list item through their
    /// Clone methods. Stages, SizmaSu, JetBlok, KaziTabanKotu, KendiKaziTabanKotu,
    /// InklinometreKazikNolari, LineSlope and SoilInitialised are not carried over and start at
    /// their defaults, so the copy has no stages until RebuildStages runs.
    /// </summary>
    public ShoringSection CopyAs(int number, string name)
        => new()
        {
            Number = number,
            Name = name,
            WallType = WallType,
            Reinforcement = Reinforcement.Clone(),
            Length = Length,
            SupportSystem = SupportSystem,
            Wall = Wall.Clone(),
            Excavation = Excavation.Clone(),
            Anchors = Anchors.Select(a => a.Clone()).ToList(),
            Struts = Struts.Select(s => s.Clone()).ToList(),
            Surcharges = Surcharges.Select(s => s.Clone()).ToList(),
            SoilLayers = SoilLayers.Select(s => s.Clone()).ToList()
        };

    /// <summary>
    /// Mevcut İksa/Ankraj/Mesnet listelerine göre destek sistemini türetir. Sadece Anchors/Struts'a bakar (Stages dışlanır).
    /// <list type="bullet">
    ///   <item>Hiç iksa/ankraj/mesnet yoksa → <see cref="SupportSystemType.Cantilever"/></item>
    ///   <item>Sadece ankrajlar varsa → <see cref="SupportSystemType.Anchored"/></item>
    ///   <item>Sadece mesnetler varsa → <see cref="SupportSystemType.InternallyBraced"/></item>
    ///   <item>Hem ankraj hem mesnet varsa → <see cref="SupportSystemType.Mixed"/></item>
    /// </list>
    /// </summary>
    public SupportSystemType DetectSupportSystem()
    {
        // Only list counts matter, not depths or Stages; e.g. two anchors and one strut give
        // Mixed, one strut alone gives InternallyBraced, and both lists empty give Cantilever.
        bool hasAnchors = Anchors.Count > 0;
        bool hasStruts = Struts.Count > 0;
        if (hasAnchors && hasStruts) return SupportSystemType.Mixed;
        if (hasAnchors) return SupportSystemType.Anchored;
        if (hasStruts) return SupportSystemType.InternallyBraced;
        return SupportSystemType.Cantilever;
    }

    /// <summary>Mevcut listelere göre SupportSystem alanını senkronize eder.</summary>
    public void SynchronizeSupportSystem() => SupportSystem = DetectSupportSystem();

    /// <summary>
    /// Bu bloğun aşamalarını ankraj/mesnet derinliklerine göre yeniden üretir.
    /// </summary>
    public void RebuildStages(AnalysisOptions options)
    {
        // Syncing first keeps SupportSystem consistent with the lists the stages are built from.
        SynchronizeSupportSystem();
        // Clearing discards any existing stages; numbering restarts at 1 with the pre-excavation
        // stage at depth 0 and no active supports.
        Stages.Clear();
        Stages.Add(new ConstructionStage { Number = 1, Name = Dil.C("Kazı Öncesi"), ExcavationDepth = 0, Description = Dil.C("Tabii zemin"), ActiveAnchorNumbers = new List<int>(), ActiveStrutNumbers = new List<int>() });

        // Aktif ankraj/mesnet listesi - kazı derinliğine göre artacak
        var activeAnchorNumbers = new List<int>();
        // These lists only grow; each stage receives a new copy, so later additions do not change
        // stages already added.
        var activeStrutNumbers = new List<int>();

        // Tüm ankraj/mesnet derinliklerini sırala
        var anchorStrutDepths = Anchors.Select(anchor => (Depth: anchor.Depth, IsAnchor: true, Number: anchor.Number))
            .Concat(Struts.Select(strut => (Depth: strut.Depth, IsAnchor: false, Number: strut.Number)))
            .OrderBy(x => x.Depth)
            .ToList();

        // stageNum starts at 2 because stage 1 is the pre-excavation stage; currentExcavation
        // tracks the deepest depth reached by an added excavation stage.
        int stageNum = 2;
        double currentExcavation = 0;

        // Supports are visited shallowest first; since OrderBy is stable and anchors are
        // concatenated before struts, an anchor and a strut at the same depth stay in anchor-first
        // order.
        foreach (var item in anchorStrutDepths)
        {
            var itemType = item.IsAnchor ? Dil.C("Ankraj") : Dil.C("Mesnet");

            // Gerekirse ara kazı aşaması ekle (ankraj/mesnet seviyesine ExcavationBelowSupport kadar kazı)
            double neededExcavation = Math.Min(Excavation.Height, item.Depth + options.ExcavationBelowSupport);
            // With the 1 mm tolerance, a support whose needed depth is not deeper than the current
            // one, such as a second support at the same level, gets no excavation stage, only an
            // installation stage at currentExcavation.
            if (neededExcavation > currentExcavation + 0.001)
            {
                Stages.Add(new ConstructionStage
                {
                    Number = stageNum++,
                    Name = Dil.C("Kazı ({0:0.00}m)", new object[] { neededExcavation }),
                    ExcavationDepth = neededExcavation,
                    Description = Dil.C("{0} {1} yerleştirmesi için kazı", new object[] { itemType, item.Number }),
                    ActiveAnchorNumbers = new List<int>(activeAnchorNumbers),
                    ActiveStrutNumbers = new List<int>(activeStrutNumbers)
                });
                currentExcavation = neededExcavation;
            }

            // Bu ankraj/mesnet'i aktifleştir
            if (item.IsAnchor)
            {
                // Activation happens after the excavation stage is added, so that stage lists only
                // earlier supports while the installation stage below includes this one.
                activeAnchorNumbers.Add(item.Number);
            }
            else
            {
                activeStrutNumbers.Add(item.Number);
            }

            // Ankraj/mesnet takma aşaması
            Stages.Add(new ConstructionStage
            {
                Number = stageNum++,
                Name = Dil.C("{0} {1} Takılı", new object[] { itemType, item.Number }),
                ExcavationDepth = currentExcavation,
                Description = Dil.C("{0} {1} takılı - kazı devam edebilir", new object[] { itemType, item.Number }),
                ActiveAnchorNumbers = new List<int>(activeAnchorNumbers),
                ActiveStrutNumbers = new List<int>(activeStrutNumbers)
            });
        }

        // Son ankraj/mesnet sonrası tam kazı aşaması
        if (currentExcavation < Excavation.Height - 0.001)
        {
            // Skipped when the last excavation stage already reached Excavation.Height, e.g. when
            // a deep support's needed depth was capped at the full height.
            Stages.Add(new ConstructionStage
            {
                Number = stageNum++,
                Name = Dil.C("Tam Kazı"),
                ExcavationDepth = Excavation.Height,
                Description = Dil.C("Plansız zemin kotuna kadar tam kazı"),
                ActiveAnchorNumbers = new List<int>(activeAnchorNumbers),
                ActiveStrutNumbers = new List<int>(activeStrutNumbers)
            });
        }

        // Plansız kazı aşaması: pay, duvar boyu − kazı derinliği − 1 m ile sınırlanır
        if (options.PlansizKaziAsamasiEklensin && Excavation.Height > 0.001)
        {
            // Negative inputs clamp to 0, and the extra depth is capped so at least 1 m of wall
            // stays below it. E.g. planned 0.5, wall 12 and excavation 10 give cap 1.0 and pay
            // 0.5; a wall of 11.3 gives cap 0.3, pay 0.3 and a warning description; a wall of 10.8
            // gives cap 0 and no stage.
            double planned = Math.Max(0, options.PlansizKaziPayiM);
            double cap = Math.Max(0, Wall.Height - Excavation.Height - 1.0);
            double pay = Math.Min(planned, cap);
            if (pay > 0.001)
                Stages.Add(new ConstructionStage
                {
                    Number = stageNum++,
                    Name = Dil.C("Plansız Kazı (+{0:0.00}m)", new object[] { pay }),
                    ExcavationDepth = Excavation.Height + pay,
                    Description = pay < planned - 0.001
                        ? Dil.C("[PK uyarısı] Planlanan pay {0:0.00} m azaltıldı — ", new object[] { planned })
                          + Dil.C("Plansız kazı taklidi (+{0:0.00} m)", new object[] { pay })
                        : "Plansız kazı taklidi",
                    ActiveAnchorNumbers = new List<int>(activeAnchorNumbers),
                    ActiveStrutNumbers = new List<int>(activeStrutNumbers)
                });
        }

        // Deprem analizi aşaması — tam kazı tabanından sonra
        if (Excavation.Height > 0.001 && (options.EarthquakeEnabled || Wall.PermanentShoring))
        {
            // stageNum is not incremented because this is the last stage. It uses the full
            // Excavation.Height, not the unplanned depth, is flagged IsSeismicCheck, and is added
            // when earthquakes are enabled or the wall is permanent, but never for a zero-height
            // excavation.
            Stages.Add(new ConstructionStage
            {
                Number = stageNum,
                Name = Dil.C("Deprem Analizi"),
                ExcavationDepth = Excavation.Height,
                Description = options.AutoCalculateKhKv
                    ? Dil.C("Kh/Kv otomatik hesaplandı")
                    : Dil.C("Kh={0}, Kv={1}", new object[] { options.Kh, options.Kv }),
                ActiveAnchorNumbers = new List<int>(activeAnchorNumbers),
                ActiveStrutNumbers = new List<int>(activeStrutNumbers),
                IsSeismicCheck = true
            });
        }
    }
}
