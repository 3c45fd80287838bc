namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Which TBDY rule sets the wall tie (transverse) requirement.</summary>
public enum WallTieRequirementMode { Standard, ConfinementZone, TbdyWallBody, TbdyCriticalWallBody }

/// <summary>What the capping beam sits on.</summary>
public enum CappingBeamSupportSystem { BoredPileSupported, DiaphragmWallSupported, SheetPile }

/// <summary>How capping beam actions are found.</summary>
public enum CappingBeamAnalysisMode { SimpleSpan, ContinuousSupport, AccurateWaler, UserActions }

/// <summary>Anchor corrosion protection level.</summary>
public enum KorumaDuzeyi { ZorunluDegil, TekBariyerli, CiftBariyerli }

/// <summary>Lagging material between soldier piles.</summary>
public enum LaggingMaterial { Timber, Concrete, Steel }

/// <summary>Static model of a waler beam.</summary>
public enum WalerAnalysisModel
{
    Simple = 0,
    SimplySupported = Simple,
    SimpleSpan = Simple,
    SimpleBeam = Simple,
    Continuous,
}

/// <summary>Aggressiveness of the ground/water for anchor corrosion protection.</summary>
public enum OrtamAgresifligi { Zorunlu, Agresif }

/// <summary>How the two legs of a double stirrup are arranged.</summary>
public enum CiftEtriyeYerlesimi { KenardanBindirmeli, ElSikismasi, IcIce }

