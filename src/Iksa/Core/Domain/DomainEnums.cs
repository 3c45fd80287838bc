namespace Iksa.Core.Domain;

// Domain enumerations of the shoring model. Several callers name the same kind under older or
// Turkish names; those names are aliases of one value, so every caller meets one set.

/// <summary>
/// Wall (retaining element) type. The first four values follow the wall page's type list
/// (SelectedIndex and the enum are cast to each other).
/// </summary>
public enum WallType
{
    DiaphragmWall = 0,
    Diaphragm = DiaphragmWall,
    Diyafram = DiaphragmWall,
    DiaphragmWallH = DiaphragmWall,
    /// <summary>The callers' name of the concrete diaphragm (concrete unit weight, hatched section, no Broms socket).</summary>
    Soldier = DiaphragmWall,
    BoredPile = 1,
    BoredPileWall = BoredPile,
    Pile = BoredPile,
    Kazikli = BoredPile,
    KazikPerde = BoredPile,
    SolidCap = BoredPile,
    CastInPlaceConcretePile = BoredPile,
    CastInPlacePile = BoredPile,
    CastInPlace = BoredPile,
    Retaining = BoredPile,
    SheetPile = 2,
    SheetPileWall = SheetPile,
    SteelSheetPile = SheetPile,
    Palplans = SheetPile,
    Palplanche = SheetPile,
    SoldierPile = 3,
    BerlinWall = SoldierPile,
    Berlin = SoldierPile,
    SoldierPileWall = SoldierPile,
    SoldierPileLagging = SoldierPile,
    SoldierBeamLagging = SoldierPile,
    ConventionalStructSteel = SoldierPile,
    SecantPile = 4,
    DiaphragmWallU = 5,
    MultiAnchor = 6,
    SoilNail = 7,
    CapingKiriş = 8,
    TransferKiriş = 9,
    /// <summary>A wall whose type is not chosen yet; the anchor/waler consistency check skips it.</summary>
    New = 10,
}

/// <summary>How the wall is supported.</summary>
public enum SupportSystemType { Cantilever, Anchored, InternallyBraced, Mixed }

/// <summary>Subgrade reaction (soil spring) method.</summary>
public enum SoilSpringMethod
{
    Schmitt,
    Chadeisson,
    TerzaghiBowles,
    Terzaghi = TerzaghiBowles,
    Menard,
    Menard1956 = Menard,
    ChineseCode,
    Vesic,
    Vesic1962 = Vesic,
    Winkler,
    Onur1996,
    ChiarugiMaia,
    Balla1961,
}

/// <summary>Surcharge shape on the retained side.</summary>
public enum SurchargeType
{
    Surface = 0,
    Uniform = Surface,
    UniformFirstRing = Surface,
    Stretch = Surface,
    Strip = 1,
    Stride = Strip,
    Deflection = Strip,
    Line = 2,
    LineLoad = Line,
    StripLoad = Line,
    Point = 3,
    PointLoad = Point,
    Triangle = 4,
    Trapezoid = 5,
    Earth = 6,
}

/// <summary>Earth-pressure coefficient method. The first three are the drained methods that the pressure
/// calculator works out, in the order of the stage page's lists (their index is cast to this type);
/// the default is the first.</summary>
public enum PressureMethod { Mazindrani, CaquotKerisel, TotalStress, Tbdy2018, Rankine, CoulombVarsayim }

/// <summary>Drained (effective) or undrained (total) stress analysis of a layer.</summary>
public enum StressState
{
    Drained = 0,
    Efektif = Drained,
    Undrained = 1,
    Toplam = Undrained,
}

/// <summary>Where the first anchor row is placed.</summary>
public enum IlkAnkrajKonumu { KazikEkseni, IkiKazikOrtasi, TabandanUstte, TabandanAlta }

/// <summary>Ground surface shape on the retained side.</summary>
public enum GroundGeometry
{
    Horizontal = 0,
    Flat = Horizontal,
    Sloped,
    UpSlope = Sloped,
    SlopedThenFlat,
    SingleBench,
    HorizontalThenUpBench = SingleBench,
    DoubleBench,
    Stepped,
    HorizontalBenchUpHorizontal,
    MultiSegment,
}

/// <summary>Excavation-side surface shape.</summary>
public enum ExcavationGeometry
{
    Horizontal = 0,
    Flat = Horizontal,
    TopOnly,
    Sloped,
    DescendingSlope,
    DownSlope = DescendingSlope,
    DownSlopeFromLeft,
    Benched,
    SingleStep = Benched,
    DownBenchOnLeft,
    LoweredBench,
    Inversion,
}

/// <summary>Water pressure diagram used across the wall.</summary>
public enum WaterDiagramType { None, Hydrostatic, TwoSides, Hydrodynamic, Seepage }

/// <summary>Capping beam position relative to the wall head.</summary>
public enum CappingBeamPosition { OnTop, Offset, ZeminIcinde }

/// <summary>Pile placement of a plan part relative to the drawn line.</summary>
public enum KazikYerlesimi { Otomatik, TamBoy, Sikistirilmis, Ice, Disa }

/// <summary>Neighbouring building structure.</summary>
public enum StructuralSystemType { ReinforcedConcrete, Steel, Masonry, Timber }

/// <summary>Neighbouring building foundation.</summary>
public enum FoundationType { Raft, Strip }

/// <summary>Neighbouring road surface.</summary>
public enum RoadMaterialType { Asphalt, Paver, Stabilised }

/// <summary>Neighbouring road traffic.</summary>
public enum TrafficLevel { None, Light, Medium }

/// <summary>Buried utility kind.</summary>
public enum UtilityType { Water, Sewerage, NaturalGas, Electricity, Telecom, FiberOptic }

/// <summary>Design code choices of the analysis options.</summary>
public static class TbdyYearSelector
{
    /// <summary>Code identifier selected for a new project (TBDY 2018).</summary>
    public const string DefaultLabel = QuadeLin.Ortak.OrtakYonetmelik.Tbdy2018;
}
