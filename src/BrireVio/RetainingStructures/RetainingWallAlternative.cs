/*
 * Holds every input of one retaining-wall design alternative as mutable properties with starting
 * values, and is read and written through System.Text.Json attributes. These inputs cover
 * geometry, materials, soil layers, groundwater, reinforcement, seismic values and settings for
 * each wall type. DeepClone builds an independent copy with a fresh Id, copying scalar values
 * directly and cloning each list element and nested object. MigrateLegacyWater turns absolute
 * water elevations found in older saved data into depths below the wall top, then clears them. The
 * static flag EskiSivriUcSecenegiTest is shared by every instance and changes how the buttress
 * connection-zone properties and PayandaUcEnAz behave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Every property has a public setter and the class has an implicit parameterless constructor, so a
/// new instance or a deserialized one starts from the defaults below, and saved values overwrite
/// them.
/// </summary>
public sealed class RetainingWallAlternative
{
    /// <summary>
    /// This is a public static mutable field, so flipping it affects all walls at once. When it is
    /// false, both connection-zone properties read true and ignore writes, and PayandaUcEnAz
    /// returns 0.20.
    /// </summary>
    public static bool EskiSivriUcSecenegiTest;
    /// <summary>
    /// These backing fields are only read or written while EskiSivriUcSecenegiTest is true. If the
    /// flag is later turned off, their stored values stay but are hidden behind a constant true.
    /// </summary>
    private bool _onBagBol;
    private bool _arkaBagBol;

    /// <summary>
    /// Each instance gets a new Guid at construction. Deserialization overwrites it with a stored
    /// Id when one is present, and DeepClone always assigns a new one, so a copy never shares its
    /// source's Id.
    /// </summary>
    public Guid Id { get; set; } = Guid.NewGuid();
    /// <summary>
    /// DeepClone copies this value unchanged, so a copy carries the same name as its source until
    /// it is renamed.
    /// </summary>
    public string Name { get; set; } = "D-01";
    public RetainingWallType WallType { get; set; }
    public RetainingTemplate Template { get; set; }
    public double Height { get; set; } = 4.0;
    public double BaseWidth { get; set; } = 2.4;
    public double TopWidth { get; set; } = 0.6;
    public double Embedment { get; set; } = 1.0;
    // Betonarme projelendirme parametreleri
    public double RcStemFrontWiden { get; set; } = 0.0;
    public double RcStemRearWiden { get; set; } = 0.2;
    public double RcHeelWidth { get; set; } = 1.2;
    public bool HasReliefSlab { get; set; } = false;
    public bool HasFrontButtress { get; set; } = false;
    public bool HasRearButtress { get; set; } = false;

    /// <summary>
    /// With the flag false, the getter returns true and the setter does nothing. For example,
    /// setting false and reading back still gives true. With the flag true, the property
    /// round-trips through _onBagBol. DeepClone copies through this getter and setter, so the
    /// copy's stored value depends on the flag at clone time.
    /// </summary>
    public bool FrontButtressBaglantiBolgesi
    {
        get => !EskiSivriUcSecenegiTest || _onBagBol;
        set { if (EskiSivriUcSecenegiTest) _onBagBol = value; }
    }

    /// <summary>
    /// Mirrors FrontButtressBaglantiBolgesi, using _arkaBagBol under the same flag rule.
    /// </summary>
    public bool RearButtressBaglantiBolgesi
    {
        get => !EskiSivriUcSecenegiTest || _arkaBagBol;
        set { if (EskiSivriUcSecenegiTest) _arkaBagBol = value; }
    }

    /// <summary>
    /// This is static and depends only on the flag: 0.0 when EskiSivriUcSecenegiTest is true,
    /// otherwise 0.20. Its value changes for every wall as soon as the flag changes.
    /// </summary>
    public static double PayandaUcEnAz => EskiSivriUcSecenegiTest ? 0.0 : 0.20;

    /// <summary>
    /// Eski kayıtlardaki tek payanda kalınlığı; yalnız doluysa yazılır.
    /// </summary>
    [JsonPropertyName("ButtressThickness")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyButtressThickness { get; set; }

    /// <summary>
    /// Eski kayıtlardaki tek payanda üst derinliği; yalnız doluysa yazılır.
    /// </summary>
    [JsonPropertyName("ButtressTopDepth")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyButtressTopDepth { get; set; }

    /// <summary>
    /// Returns true only for the KuyuTemel template when settings has KuyuTemelDepremAnalizi off.
    /// Because &amp;&amp; short-circuits, settings is not dereferenced for any other template, so a
    /// null settings argument only throws when Template is KuyuTemel.
    /// </summary>
    public bool KuyuDepremKapali(RetainingModuleSettings settings)
        => Template == RetainingTemplate.KuyuTemel && !settings.KuyuTemelDepremAnalizi;

    /// <summary>
    /// These three relief-slab dimensions keep their values even when HasReliefSlab is false, and
    /// DeepClone copies them either way.
    /// </summary>
    public double ReliefSlabDepth { get; set; } = 1.50;
    public double ReliefSlabLength { get; set; } = 2.50;
    public double ReliefSlabThickness { get; set; } = 0.30;
    public double StemThicknessTop { get; set; } = 0.3;
    public double StemThicknessBottom { get; set; } = 0.5;
    public double BaseThickness { get; set; } = 0.5;
    public double ToeWidth { get; set; } = 1.0;
    public double FrontButtressProjection { get; set; } = 0.8;
    public double RearButtressProjection { get; set; } = 1.1;
    public double FrontButtressTopDepth { get; set; } = 1.2;
    public double RearButtressTopDepth { get; set; } = 1.2;
    public double FrontButtressWebThickness { get; set; } = 0.3;
    public double RearButtressWebThickness { get; set; } = 0.3;
    public double FrontButtressSpacing { get; set; } = 3.0;
    public double RearButtressSpacing { get; set; } = 3.0;
    public double FrontButtressBasamakGenisligi { get; set; } = 0.3;
    public double RearButtressBasamakGenisligi { get; set; } = 0.3;
    public double FrontButtressTabYuksekligi { get; set; } = 0.3;
    public double RearButtressTabYuksekligi { get; set; } = 0.3;
    /// <summary>
    /// Starts empty. DeepClone copies each entry with Clone, so editing a copy's selections leaves
    /// the source's list and items untouched.
    /// </summary>
    public List<RetainingDonatiSecimi> DonatiSecimleri { get; set; } = new();

    public double RetainedSurfaceDepth { get; set; }
    public RetainingKotReferansi KotReferansi { get; set; }
    public double KotReferansDegeriM { get; set; }
    public RetainingGroundShape GroundShape { get; set; }
    public RetainingDinamikGecirimlilik DinamikGecirimlilik { get; set; }

    public RetainingTabanDrenaji TabanDrenaji { get; set; }

    public bool DrenajsizCuEsitCOnay { get; set; } = false;

    public RetainingSahaTarihcesi SahaTarihcesi { get; set; }

    public bool HatilVar { get; set; }
    /// <summary>
    /// These three class strings have no initializer and start as null. DeepClone copies the
    /// references as they are.
    /// </summary>
    public string HatilBetonSinifi { get; set; }
    public string BetonSinifi { get; set; }
    public string DonatiSinifi { get; set; }
    /// <summary>
    /// Null means no value was given. DeepClone copies null or the number as is.
    /// </summary>
    public double? PasPayiCm { get; set; } = null;
    public double YigmaBasincDayanimi { get; set; }
    public double TasTabanEgimDeg { get; set; }

    public double KgmRenvefenYuksekligi { get; set; }

    public RetainingKgmAbak KgmAbak { get; set; }
    public double GabionSiraKohezyon { get; set; } = 0;

    public bool TasPasifAnkraj { get; set; } = false;
    public double StemFrontBatterDeg { get; set; }
    public bool HasBaseKey { get; set; } = false;
    public double BaseKeyOffset { get; set; } = 0;
    public double BaseKeyWidth { get; set; } = 0.35;
    public double BaseKeyDepth { get; set; } = 0.35;
    public double GabionBoxWidth { get; set; } = 1.0;
    public double GabionBoxHeight { get; set; } = 0.5;
    public double GabionBoxLength { get; set; } = 1.0;
    public RetainingGabionProfileMode GabionProfileMode { get; set; }
    /// <summary>
    /// The default profile has five rows of 1.0 x 0.5 x 1.0 boxes with counts 4, 4, 3, 2 and 1, all
    /// aligned Right. The row heights add up to 5 x 0.5 = 2.5. DeepClone clones each row.
    /// </summary>
    public List<RetainingGabionRow> GabionRows { get; set; } = new()
    {
        new RetainingGabionRow { BoxCount = 4, Alignment = RetainingGabionAlignment.Right, BoxWidth = 1.0, BoxHeight = 0.5, BoxLength = 1.0 },
        new RetainingGabionRow { BoxCount = 4, Alignment = RetainingGabionAlignment.Right, BoxWidth = 1.0, BoxHeight = 0.5, BoxLength = 1.0 },
        new RetainingGabionRow { BoxCount = 3, Alignment = RetainingGabionAlignment.Right, BoxWidth = 1.0, BoxHeight = 0.5, BoxLength = 1.0 },
        new RetainingGabionRow { BoxCount = 2, Alignment = RetainingGabionAlignment.Right, BoxWidth = 1.0, BoxHeight = 0.5, BoxLength = 1.0 },
        new RetainingGabionRow { BoxCount = 1, Alignment = RetainingGabionAlignment.Right, BoxWidth = 1.0, BoxHeight = 0.5, BoxLength = 1.0 }
    };
    public double MseStripLength { get; set; } = 3.0;
    public double MseStripVerticalSpacing { get; set; } = 0.75;
    public double MseStripHorizontalSpacing { get; set; } = 0.75;
    public double MseFacingBatterDeg { get; set; }
    public double MseFacingThickness { get; set; } = 0.14;
    public double MseFacingHeight { get; set; } = 1.5;
    public RetainingMseFacing MseFacingType { get; set; }
    public RetainingMseDonati MseDonatiTipi { get; set; }
    /// <summary>
    /// The unit comments here mix metres and millimetres, so the strip width (0.05 m) and thickness
    /// (4 mm) are not in the same unit.
    /// </summary>
    public double MseSeritGenisligi { get; set; } = 0.05;   // m, tek çelik şerit kesiti genişliği
    public double MseSeritKalinligi { get; set; } = 4;      // mm
    public double MseKorozyonPayi { get; set; } = 1.5;      // mm/side
    public double MseCelikFy { get; set; } = 235;           // MPa
    public double MseGeoTult { get; set; } = 5;             // kN/m — geosentetik nihai dayanım Tult
    public double MseRFid { get; set; } = 1.10;
    public double MseRFcr { get; set; } = 2.5;
    public double MseRFd { get; set; } = 1.1;
    public double MseCu { get; set; } = 4;
    public double MseHasirTelCapi { get; set; } = 8;
    public double MseHasirEnineAralik { get; set; } = 150;  // mm
    public double MseGeoAlfa { get; set; } = 0.80;
    public double MseGeoFYildizCarpani { get; set; } = 0.67;
    public double MseBaglantiDayanimi { get; set; }
    public RetainingMseYontem MseYontem { get; set; }
    public double MsePga { get; set; }
    public double MseS1 { get; set; }
    public double MseFpga { get; set; } = 1.00;
    public double MseFv { get; set; } = 1.00;
    public bool MseSahaSinifiAB { get; set; }
    public double MseHasirBoyTelCapi { get; set; }
    public double MseBaglantiCRcr { get; set; }
    public double MseBaglantiRFdYuz { get; set; }
    public RetainingMsePolimer MsePolimer { get; set; }
    public bool MseYapiTasiyor { get; set; }
    public double Sds { get; set; } = 0.8;
    public double R { get; set; } = 2;
    public double BackfillSlopeDeg { get; set; }
    public RetainingDeltaMode WallFrictionMode { get; set; }
    public double WallFrictionDeg { get; set; } = 20;
    public double DerzTanDelta { get; set; } = 0.6;
    public double DerzKohezyon { get; set; } = 2;
    public double HatilAralikM { get; set; } = 2;
    public double HatilYukseklikM { get; set; } = 0.25;
    public double SceneDepth3D { get; set; } = 10;
    /// <summary>
    /// This is a list of doubles, so DeepClone's ToList gives the copy its own list with equal
    /// values.
    /// </summary>
    public List<double> AnoBoylariM { get; set; } = new();
    /// <summary>
    /// DeepClone copies each anchor row and each Kuyu level with Kopyala rather than sharing the
    /// item references.
    /// </summary>
    public List<RetainingAnkrajSirasi> Ankrajlar { get; set; } = new();
    public List<KuyuTemelSeviyesi> KuyuSeviyeleri { get; set; } = new();
    public double KuyuTemelGenisligi { get; set; } = 1.7;
    public double KuyuTemelYuksekligi { get; set; } = 1.9;
    /// <summary>
    /// Starts as a new instance. DeepClone calls Kopyala on it, so setting it to null makes
    /// DeepClone throw.
    /// </summary>
    public KuyuUstYuku KuyuUstYuku { get; set; } = new();
    public bool KuyuPasifTavan { get; set; } = true;
    public double GroundFlatLength { get; set; } = 3;
    public double BenchRise { get; set; } = 1.5;
    public double StoneFrontBatterDeg { get; set; } = 21.8;
    public double StoneRearBatterDeg { get; set; } = 3.4;
    public double KgmOnEgim { get; set; } = 3.0;
    public double KgmArkaEgim { get; set; } = 3.0;
    public bool KgmTabanEgik { get; set; } = true;
    public double TasBasamakYuksekligi { get; set; } = 0.5;
    public double TasBasamakGenisligi { get; set; } = 0.25;
    public double GabionSiraTanDelta { get; set; } = 0.55;
    public bool HasConcreteBase { get; set; } = false;
    public double ConcreteBaseThickness { get; set; } = 0.5;
    public double ConcreteBaseToeExt { get; set; } = 0.3;
    public double ConcreteBaseHeelExt { get; set; } = 0.3;
    public bool BetonTemelDonatisiz { get; set; } = false;
    public double DuvarToplamUzunlukM { get; set; } = 0;
    public bool HasGroundwater { get; set; } = false;
    /// <summary>
    /// These depths are measured down from the wall top. MigrateLegacyWater fills them from legacy
    /// elevations and clamps both to zero or more.
    /// </summary>
    public double WaterDepthRetained { get; set; } = 2.0;
    public double WaterDepthPassive { get; set; } = 0.5;

    /// <summary>
    /// Geri dönük uyumluluk: eski kayıtlar su seviyesini mutlak kote olarak
    /// tutuyordu. Artık model yalnız derinlik (WaterDepthRetained/Passive)
    /// olarak saklıyor. Yüklenirken eski kote varsa derinliğe çevrilir ve
    /// bir sonraki kayıtta yazılmaz.
    /// </summary>
    [JsonPropertyName("WaterElevationRetained")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyWaterElevationRetained { get; set; }

    /// <summary>
    /// Follows the same load-time rule as LegacyWaterElevationRetained. MigrateLegacyWater reads it
    /// and sets it to null, so WhenWritingNull leaves it out of the next save.
    /// </summary>
    [JsonPropertyName("WaterElevationPassive")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyWaterElevationPassive { get; set; }

    public bool MevcutDuvar { get; set; } = false;

    public bool GeometryUnlocked { get; set; } = false;

    public bool UseImportedSoils { get; set; } = false;

    // Geo engine'e taşınan / DXF'ten gelen detay alanları
    public string DxfName { get; set; } = string.Empty;
    /// <summary>
    /// The highest Y value here is the top elevation MigrateLegacyWater uses. DeepClone clones
    /// every point in this list and in the two ground lists.
    /// </summary>
    public List<RPoint> WallPolygon { get; set; } = new();
    public List<RPoint> RetainedGround { get; set; } = new();
    public List<RPoint> PassiveGround { get; set; } = new();
    public List<RetainingSoil> Soils { get; set; } = new();
    public bool HasBackfill { get; set; }
    /// <summary>
    /// The default backfill has zero cohesion and zero Cu, a Phi of 34, and GammaSat above Gamma.
    /// DeepClone calls Backfill.Clone, so a null Backfill makes cloning throw.
    /// </summary>
    public RetainingSoil Backfill { get; set; } = new() { Name = OrtakDil.Sec("Seçilmiş Dolgu", "Selected Backfill"), SoilCode = "GW", ColorHex = "#E2D3A4", Gamma = 1.9, GammaSat = 2.05, Phi = 34, Cohesion = 0, Cu = 0 };
    public double BackfillCutSlopeDeg { get; set; } = 60;
    public double BackfillMinWidth { get; set; } = 0.6;
    /// <summary>
    /// Each side starts with a single soil layer: bottom depth 6 on the retained side and 3 on the
    /// passive side. DeepClone clones every layer.
    /// </summary>
    public List<RetainingSoil> RetainedSoils { get; set; } = new() { new RetainingSoil { BottomDepth = 6 } };
    public List<RetainingSoil> PassiveSoils { get; set; } = new() { new RetainingSoil { Name = "Ön Zemin", ColorHex = "#C8B57A", BottomDepth = 3 } };
    public List<RetainingSurcharge> Surcharges { get; set; } = new();

    /// <summary>
    /// Marked JsonIgnore and not set by DeepClone, so both a reloaded wall and a copy start with
    /// this as null.
    /// </summary>
    [JsonIgnore]
    public RetainingGlobalStabilityResult? GlobalStability { get; set; }

    /// <summary>
    /// Builds a new instance with a fresh Id and copies the values one by one. Lists, Backfill and
    /// KuyuUstYuku are rebuilt element by element through Clone or Kopyala, so the copy shares no
    /// list with its source. The four Legacy* properties, GlobalStability and Id are not copied.
    /// Any list, Backfill or KuyuUstYuku left null makes the method throw a NullReferenceException.
    /// </summary>
    public RetainingWallAlternative DeepClone()
        => new()
        {
            Id = Guid.NewGuid(),
            Name = Name,
            WallType = WallType,
            Template = Template,
            Height = Height,
            BaseWidth = BaseWidth,
            TopWidth = TopWidth,
            Embedment = Embedment,
            StemThicknessTop = StemThicknessTop,
            StemThicknessBottom = StemThicknessBottom,
            RcStemFrontWiden = RcStemFrontWiden,
            RcStemRearWiden = RcStemRearWiden,
            RcHeelWidth = RcHeelWidth,
            HasReliefSlab = HasReliefSlab,
            ReliefSlabDepth = ReliefSlabDepth,
            ReliefSlabLength = ReliefSlabLength,
            ReliefSlabThickness = ReliefSlabThickness,
            BaseThickness = BaseThickness,
            ToeWidth = ToeWidth,
            HasFrontButtress = HasFrontButtress,
            HasRearButtress = HasRearButtress,
            FrontButtressProjection = FrontButtressProjection,
            RearButtressProjection = RearButtressProjection,
            FrontButtressTopDepth = FrontButtressTopDepth,
            RearButtressTopDepth = RearButtressTopDepth,
            FrontButtressWebThickness = FrontButtressWebThickness,
            RearButtressWebThickness = RearButtressWebThickness,
            FrontButtressSpacing = FrontButtressSpacing,
            RearButtressSpacing = RearButtressSpacing,
            FrontButtressBaglantiBolgesi = FrontButtressBaglantiBolgesi,
            RearButtressBaglantiBolgesi = RearButtressBaglantiBolgesi,
            FrontButtressBasamakGenisligi = FrontButtressBasamakGenisligi,
            RearButtressBasamakGenisligi = RearButtressBasamakGenisligi,
            FrontButtressTabYuksekligi = FrontButtressTabYuksekligi,
            RearButtressTabYuksekligi = RearButtressTabYuksekligi,
            RetainedSurfaceDepth = RetainedSurfaceDepth,
            GroundShape = GroundShape,
            KotReferansi = KotReferansi,
            KotReferansDegeriM = KotReferansDegeriM,
            DinamikGecirimlilik = DinamikGecirimlilik,
            TabanDrenaji = TabanDrenaji,
            DrenajsizCuEsitCOnay = DrenajsizCuEsitCOnay,
            GroundFlatLength = GroundFlatLength,
            BenchRise = BenchRise,
            StoneFrontBatterDeg = StoneFrontBatterDeg,
            StoneRearBatterDeg = StoneRearBatterDeg,
            TasTabanEgimDeg = TasTabanEgimDeg,
            KgmRenvefenYuksekligi = KgmRenvefenYuksekligi,
            KgmOnEgim = KgmOnEgim,
            KgmArkaEgim = KgmArkaEgim,
            KgmTabanEgik = KgmTabanEgik,
            KgmAbak = KgmAbak,
            TasBasamakYuksekligi = TasBasamakYuksekligi,
            TasBasamakGenisligi = TasBasamakGenisligi,
            GabionSiraTanDelta = GabionSiraTanDelta,
            GabionSiraKohezyon = GabionSiraKohezyon,
            HasConcreteBase = HasConcreteBase,
            ConcreteBaseThickness = ConcreteBaseThickness,
            ConcreteBaseToeExt = ConcreteBaseToeExt,
            ConcreteBaseHeelExt = ConcreteBaseHeelExt,
            BetonTemelDonatisiz = BetonTemelDonatisiz,
            DuvarToplamUzunlukM = DuvarToplamUzunlukM,
            SahaTarihcesi = SahaTarihcesi,
            DerzTanDelta = DerzTanDelta,
            DerzKohezyon = DerzKohezyon,
            HatilVar = HatilVar,
            HatilAralikM = HatilAralikM,
            HatilYukseklikM = HatilYukseklikM,
            HatilBetonSinifi = HatilBetonSinifi,
            BetonSinifi = BetonSinifi,
            DonatiSinifi = DonatiSinifi,
            PasPayiCm = PasPayiCm,
            YigmaBasincDayanimi = YigmaBasincDayanimi,
            Ankrajlar = Ankrajlar.Select(x => x.Kopyala()).ToList(),
            KuyuSeviyeleri = KuyuSeviyeleri.Select(x => x.Kopyala()).ToList(),
            KuyuTemelGenisligi = KuyuTemelGenisligi,
            KuyuTemelYuksekligi = KuyuTemelYuksekligi,
            KuyuUstYuku = KuyuUstYuku.Kopyala(),
            KuyuPasifTavan = KuyuPasifTavan,
            StemFrontBatterDeg = StemFrontBatterDeg,
            TasPasifAnkraj = TasPasifAnkraj,
            HasBaseKey = HasBaseKey,
            BaseKeyWidth = BaseKeyWidth,
            BaseKeyDepth = BaseKeyDepth,
            BaseKeyOffset = BaseKeyOffset,
            GabionBoxWidth = GabionBoxWidth,
            GabionBoxHeight = GabionBoxHeight,
            GabionBoxLength = GabionBoxLength,
            GabionProfileMode = GabionProfileMode,
            MseStripLength = MseStripLength,
            MseStripVerticalSpacing = MseStripVerticalSpacing,
            MseStripHorizontalSpacing = MseStripHorizontalSpacing,
            MseFacingBatterDeg = MseFacingBatterDeg,
            MseFacingThickness = MseFacingThickness,
            MseFacingHeight = MseFacingHeight,
            MseFacingType = MseFacingType,
            MseDonatiTipi = MseDonatiTipi,
            MseSeritGenisligi = MseSeritGenisligi,
            MseSeritKalinligi = MseSeritKalinligi,
            MseKorozyonPayi = MseKorozyonPayi,
            MseCelikFy = MseCelikFy,
            MseGeoTult = MseGeoTult,
            MseRFid = MseRFid,
            MseRFcr = MseRFcr,
            MseRFd = MseRFd,
            MseCu = MseCu,
            MseHasirTelCapi = MseHasirTelCapi,
            MseHasirEnineAralik = MseHasirEnineAralik,
            MseGeoAlfa = MseGeoAlfa,
            MseGeoFYildizCarpani = MseGeoFYildizCarpani,
            MseBaglantiDayanimi = MseBaglantiDayanimi,
            MseYontem = MseYontem,
            MsePga = MsePga,
            MseS1 = MseS1,
            MseFpga = MseFpga,
            MseFv = MseFv,
            MseSahaSinifiAB = MseSahaSinifiAB,
            MseHasirBoyTelCapi = MseHasirBoyTelCapi,
            MseBaglantiCRcr = MseBaglantiCRcr,
            MseBaglantiRFdYuz = MseBaglantiRFdYuz,
            MsePolimer = MsePolimer,
            MseYapiTasiyor = MseYapiTasiyor,
            WallFrictionMode = WallFrictionMode,
            SceneDepth3D = SceneDepth3D,
            AnoBoylariM = AnoBoylariM.ToList(),
            HasBackfill = HasBackfill,
            Backfill = Backfill.Clone(),
            BackfillCutSlopeDeg = BackfillCutSlopeDeg,
            BackfillMinWidth = BackfillMinWidth,
            Sds = Sds,
            R = R,
            BackfillSlopeDeg = BackfillSlopeDeg,
            WallFrictionDeg = WallFrictionDeg,
            HasGroundwater = HasGroundwater,
            WaterDepthRetained = WaterDepthRetained,
            WaterDepthPassive = WaterDepthPassive,
            GeometryUnlocked = GeometryUnlocked,
            UseImportedSoils = UseImportedSoils,
            DxfName = DxfName,
            MevcutDuvar = MevcutDuvar,
            WallPolygon = WallPolygon.Select(p => p.Clone()).ToList(),
            RetainedGround = RetainedGround.Select(p => p.Clone()).ToList(),
            PassiveGround = PassiveGround.Select(p => p.Clone()).ToList(),
            Soils = Soils.Select(s => s.Clone()).ToList(),
            RetainedSoils = RetainedSoils.Select(s => s.Clone()).ToList(),
            PassiveSoils = PassiveSoils.Select(s => s.Clone()).ToList(),
            Surcharges = Surcharges.Select(s => s.Clone()).ToList(),
            GabionRows = GabionRows.Select(r => r.Clone()).ToList(),
            DonatiSecimleri = DonatiSecimleri.Select(d => d.Clone()).ToList()
        };

    public void MigrateLegacyWater()
    {
        // Both legacy values are read into locals first, because the properties are cleared
        // further down.
        var oldRetained = LegacyWaterElevationRetained;
        var oldPassive = LegacyWaterElevationPassive;
        // The top elevation is the highest polygon Y if the polygon has points, otherwise Height
        // clamped at zero. For example, a polygon with top Y 5.0 and a legacy retained elevation
        // of 3.2 gives a depth of 1.8.
        double topElevation = WallPolygon.Count > 0 ? WallPolygon.Max(p => p.Y) : Math.Max(0, Height);

        // The `is > -90` pattern is false for null and for any value of -90 or below. In those
        // cases the current depth stays and HasGroundwater is left unchanged.
        if (oldRetained is > -90)
        {
            // Groundwater is only ever switched on here, never off, so a wall that already had it
            // keeps it.
            HasGroundwater = true;
            // A legacy elevation above the top clamps to depth zero. For example, top 4.0 and
            // elevation 4.5 gives Math.Max(0, -0.5) = 0.
            WaterDepthRetained = Math.Max(0, topElevation - oldRetained.Value);
        }

        // Converts the passive-side elevation the same way, against the same top elevation.
        if (oldPassive is > -90)
        {
            HasGroundwater = true;
            WaterDepthPassive = Math.Max(0, topElevation - oldPassive.Value);
        }

        // Yeni kayıtlarda eski mutlak kote alanları geri yazılmaz.
        LegacyWaterElevationRetained = null;
        // Once both legacy properties are null, WhenWritingNull leaves them out of the next save.
        // A second call finds both null and only clamps.
        LegacyWaterElevationPassive = null;
        // Clamps even when no legacy value was present, so a stored depth of -0.3 becomes 0.
        WaterDepthRetained = Math.Max(0, WaterDepthRetained);
        WaterDepthPassive = Math.Max(0, WaterDepthPassive);
    }
}
