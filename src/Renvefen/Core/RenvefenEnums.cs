// Kesit, çözücü, arama ve zemin çivisi seçeneklerinin sayım türleri. Üyeler, çağıranların kullandığı adların tamamıdır.
namespace Renvefen.Core;

/// <summary>
/// Member values follow declaration order from zero, so default(AnalysisCase) is Static, and
/// reordering the members changes their numeric values.
/// </summary>
public enum AnalysisCase
{
    Static,
    SeismicPlusKv,
    SeismicMinusKv,
    BaskıaltıTrakor,
    TamDrenajTrakor,
    Drained,
    Undrained
}

public enum CekmeCatlagiKipi
{
    GelisenDayanim,
    Hesapsiz,
    Elle,
    YoneticiTespiti,
    Yok,
    Hesaplanan,
    SabitDerinlik,
    Kritik
}

public enum CiviDeneyTuru
{
    Kd,
    Silindir,
    DaireselPlaka
}

public enum CiviKullanim
{
    Kalici,
    Gecici,
    Nihai,
    YariKalici,
    NihaiProje,
    Temporary
}

public enum CiviYonetmeligi
{
    FhwaGec7_2015,
    Kdyy2026
}

public enum CohezyonTerimi
{
    Tbdy2018,
    KlasikBishop,
    DratetorSekli,
    Cu,
    CekmeMukavemeti,
    KayviDirencle,
    Noktasal,
    TamTutulur
}

public enum DeneyKsiEsasi
{
    Ortalama,
    EnDusukSonuc,
    Proje,
    Standart,
    Efektif,
    Toplam,
    Ozel
}

public enum DeneyZeminSinifi
{
    Secilmedi,
    KabaDaneli,
    OrtaYuksekPlastik,
    AtesliKayaMargi,
    TasheraHazirZemin,
    KilDuraySiniri,
    Cozulmus,
    Caydak,
    Kum,
    Normal,
    Belirsiz,
    Kohezyonlu,
    Granuler,
    Kil,
    Kaya
}

public enum DesignBasis
{
    PartialFactors,
    Lrfd,
    Asd,
    LrfdResistanceFactor
}

public enum DestekAltTipi
{
    Belirtilmedi,
    ForeKazik,
    MikroKazik,
    DiyaframDuvar,
    CelikPalplans,
    BerlinDuvari,
    Kosebent,
    KazikRabitali,
    Freyssinet,
    Plaka
}

public enum DxfOrigin
{
    TopLeft,
    BottomLeft
}

public enum EngineLanguage
{
    English,
    Turkish
}

public enum GeriAnalizBantDurumu
{
    Icinde,
    Altinda,
    Ustunde,
    Ortusmuyor
}

public enum GeriAnalizBilinmeyen
{
    ResidueSurtunme,
    Koheziyon,
    Phi,
    C,
    AcisalAdhezyon
}

public enum GeriAnalizKipi
{
    GlobalDairesel,
    GirisCikis,
    OlculenYuzey,
    KritikYuzey
}

public enum HcMethod
{
    HalfMeanHeight
}

public enum HesapYaklasimi
{
    G2UlsVeGda,
    BirlikteCokluKatsayisi,
    G1StandartUyg,
    Asd
}

public enum KabarmaSuresi
{
    KisaSureli,
    UzunSureli,
    Belirsiz,
    Gecici,
    Kalici,
    Tasarim
}

public enum KademeSozlesmesi
{
    Yapim,
    KaziylaBirlikteKur,
    EmniyetGerilmesi,
    Geoteknik,
    BirAsama,
    MevcutBina,
    Kalici
}

public enum KademeTuru
{
    Civi,
    Deney,
    Oyulmus,
    Kazi
}

public enum KaymaDepremKipi
{
    MononobeOkabe,
    IkisiBirden,
    Yok,
    PsodoStatik,
    Dinamik
}

public enum KaymaKaYontemi
{
    Geoteknik,
    RankineEgimli,
    Istatistik,
    Ortalama
}

public enum KaziKategorisi
{
    Belirtilmedi,
    Kategori2,
    Kategori3,
    Kategori1,
    HassasZemin,
    DeformasyonaHassasYapi,
    YapisalNormal,
    Sulak,
    YeyiliYarmasi
}

public enum KaziYonu
{
    Belirsiz,
    Sagda,
    Solda,
    SagdanSola,
    AsagiKot,
    YukariKot,
    TepeArkaKazisi
}

public enum KorozyonKorumasi
{
    Belirtilmedi,
    FedaKalinligi,
    CiftKoruma,
    YokVarsayimi,
    Beton,
    BetonVeIsil,
    Yok,
    Galvanized,
    Epoxy
}

/// <summary>
/// SolverChoiceMap.ToMethod can produce every member of this enum; MorgensternPrice is reached
/// through its fallback arm.
/// </summary>
public enum LimitEquilibriumMethod
{
    /// <summary>
    /// Reached only from SolverChoice.Fellenius.
    /// </summary>
    Fellenius,
    /// <summary>
    /// Reached from both SolverChoice.BishopSimplified and SolverChoice.StandardSlices.
    /// </summary>
    BishopSimplified,
    JanbuSimplified,
    JanbuCorrected,
    Spencer,
    /// <summary>
    /// The fallback method: every SolverChoice without its own arm in ToMethod maps here, including
    /// the TBDY variants, the automatic choices, the wall wedges and plane failure.
    /// </summary>
    MorgensternPrice,
    CorpsOfEngineers,
    LoweKarafiath
}

public enum LoadKind
{
    Surcharge,
    Permanent,
    Variable,
    Strip,
    Continuous,
    Dead,
    LineStrip,
    UniformRectangular
}

/// <summary>
/// PLAXIS export reads only RetainingStructure from this enum.
/// </summary>
public enum MaterialKind
{
    Soil,
    SoilCohesive,
    /// <summary>
    /// Layers of this kind are exported with soil model 1, the linear elastic body, whatever soil
    /// model the export options choose.
    /// </summary>
    RetainingStructure,
    Building,
    Void,
    Foundation,
    RigidBlock,
    Gap,
    Water,
    Surcharge,
    Agirlik
}

public enum QsKaynagi
{
    Yok,
    Kutuphane,
    Deney,
    EfektifGerilme,
    Elle,
    ToplamGerilme,
    Tanimsiz,
    OlcumHesapTipi,
    Spt,
    KayaUcs,
    Kesme,
    PrezikZorlanma,
    SptKorelasyonu,
    DeneySptNotu,
    KonsolidasyonMenevresi,
    Kullanici,
    Jeoloji,
    HoekBrown,
    Ksi,
    KayaIndeksi,
    Zk,
    /// <summary>Tabakanın kendi zemin parametrelerinden (geoteknik aktarım).</summary>
    Parametrelerden
}

/// <summary>Kind of a wizard layer: soil, or rock (a layer with a UCS).</summary>
public enum SihirbazTabakaTuru
{
    Zemin,
    Kaya
}

public enum RDeseniZemini
{
    KumSiltliKum,
    CokSikiIriDaneli
}

/// <summary>
/// RegionProfile.IsSoilKind treats only Soil, Material, GroundMaterial, Zemin and Dolgu as
/// material-carrying kinds; the other kinds never count as soil in profile queries.
/// </summary>
public enum RegionKind
{
    /// <summary>
    /// The first member, so it is the value of an unset RegionKind field.
    /// </summary>
    None,
    Soil,
    /// <summary>
    /// Ignored regions are left out of boundary segments and of the PLAXIS bounds and polygons.
    /// </summary>
    Ignored,
    /// <summary>
    /// Structure regions carry no soil. Their bases pass loads to the ground as strips, and they
    /// are skipped in PLAXIS export when walls are written as plates.
    /// </summary>
    Structure,
    /// <summary>
    /// Rigid blocks shape the derived ground surface and are listed as impenetrable, but MaterialAt
    /// never returns them.
    /// </summary>
    RigidBlock,
    Void,
    Material,
    WaterFill,
    Hatch,
    Inactive,
    NonCritical,
    Ground,
    Unassigned,
    Gap,
    Water,
    GroundMaterial,
    Excluded,
    Surcharge,
    Dolgu,
    Zemin,
    Unspecified,
    Park
}

public enum SearchQuality
{
    Fast,
    Detailed,
    Standard,
    High,
    Low,
    Hizli,
    Pro,
    Normal
}

public enum SensitivityParameter
{
    Cohesion,
    FrictionAngle,
    UnitWeight,
    Surcharge,
    WaterLevel,
    Seismic
}

public enum SlsZeminSinifi
{
    AyrismisKayaSertZemin,
    KumluZemin,
    InceDaneliZemin,
    Kaya,
    Orta,
    Zayif,
    UyumluKilSuHalitasi,
    UyumsuzKum
}

/// <summary>
/// Values depend on declaration order, so new choices should be appended, and each one needs a
/// mapping decision in SolverChoiceMap.ToMethod.
/// </summary>
public enum SolverChoice
{
    Tbdy2018Only,
    TbdyVe2DGle,
    Spencer,
    MorgensternPrice,
    BishopSimplified,
    JanbuCorrected,
    LoweKarafiath,
    WallWedge,
    WallTwoWedge,
    Fellenius,
    JanbuSimplified,
    Automatic,
    CorpsOfEngineers,
    Tbdy2018,
    Tbdy2018Compromise,
    /// <summary>
    /// Maps to BishopSimplified, the same as BishopSimplified itself.
    /// </summary>
    StandardSlices,
    PlaneFailure,
    FullNonCircular,
    StabilityChart,
    StabilityNumbers,
    Auto,
    Loffi
}

public enum SptZeminSinifi
{
    DusukPlastisiteliSiltKil,
    KumCakil,
    Kum,
    KumSilt
}

/// <summary>
/// PLAXIS export tests only for Undrained; every other member, DrenajsizToplam included, is
/// exported as drained with cohesion and friction angle.
/// </summary>
public enum StrengthModel
{
    MohrCoulomb,
    /// <summary>
    /// Exported with drainage type 2, the undrained shear strength as cref and a friction angle of
    /// zero.
    /// </summary>
    Undrained,
    Drained,
    Mohr,
    ArtanKazancli,
    Hiperbolik,
    LimitedUndrainedStrength,
    DrenajsizToplam,
    DrenajliEfektif
}

public enum SurfaceGenerator
{
    EntryExit,
    Composite,
    WeakLayer,
    Wedge,
    Undermining,
    ThreePoint,
    CenterGrid,
    LayerTangent,
    ElleVerilen,
    BishopGrid,
    Arakne,
    CoordinateDescent,
    ReferenceScan,
    ArcScan,
    WeakLayerScan,
    WedgeScan,
    CentreGrid,
    FullSearchGridBackground,
    NonCircularByDivergent,
    CircularByEntryExit,
    MovingCircularSearch,
    OptimizedRadius,
    OptimizedCenter,
    RocCircularSearch,
    BackgroundRandomSearch
}

public enum SurfaceKind
{
    Polygonal,
    Composite,
    Circular,
    CircularField
}

public enum TmaksKaynagi
{
    Cozucu,
    Elle,
    PlaxisAktarim,
    Yok,
    CekmeDeneyi,
    KucukCapliDelik,
    Dolayli,
    Hesaplanan,
    PlaxisCsv,
    Kullanici,
    PlaxisTablo
}

public enum ZeminDirenciKatsayisi
{
    UstDeger,
    Tablo316,
    Deney,
    Tablo
}

/// <summary>PLAXIS aktarımında destek elemanlarının yazılış biçimi (diyalogdaki sıra).</summary>
public enum PlaxisSupportMode
{
    /// <summary>
    /// Members are listed in dialog order, and their numeric values 0 to 4 follow that order.
    /// </summary>
    Mode1,
    Mode2,
    Mode3,
    Mode4,
    Mode5
}

/// <summary>Destek elemanı türü.</summary>
public enum SupportKind
{
    GroutInjection,
    Anchor,
    Geogrid,
    PassiveTie,
    Shear,
    SoilNail,
    Pile,
    Micropile,
    JetGrout
}
