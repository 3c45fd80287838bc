/*
 * Turns project and shoring-section data into inputs for the concrete design engines and works out
 * pile confinement zones and stirrup counts. Every depth within 1.0 m of an anchor or strut depth
 * counts as a confinement zone. With no anchors or struts, the excavation height is used instead.
 * The zone length is found by sampling the pile in 1 cm steps, and zone spacing and length then
 * feed the stirrup turn count. Material classes come from the project for every engine input.
 */
using Iksa.Core.Models.ConcreteDesign;
using System;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// ProjectModel / ShoringSection tabanlı IKSA verisini betonarme tasarım motorlarının
/// girdilerine çeviren ince uyarlama katmanı.
/// </summary>
public static class ConcreteDesignAdapter
{
    /// <summary>Sargı bölgesi: ankraj ve destek seviyelerinden 1.0 m yukarı ve aşağı.</summary>
    public const double ConfinementZoneHalfHeight = 1.0;

    /// <summary>Derinlik bir mesnet seviyesinin 1.0 m yukarı-aşağı sargı aralığındaysa true.</summary>
    public static bool IsInConfinementZone(ProjectModel project, ShoringSection section, double depth)
    {
        // Anchors are tested first and struts second; the first support within 1.0 m ends the
        // search, including depths exactly 1.0 m away.
        foreach (var anchor in section.Anchors)
        {
            if (Math.Abs(depth - anchor.Depth) <= ConfinementZoneHalfHeight)
            {
                return true;
            }
        }

        foreach (var strut in section.Struts)
        {
            if (Math.Abs(depth - strut.Depth) <= ConfinementZoneHalfHeight)
            {
                return true;
            }
        }

        // The excavation height is used only when the section has no anchors and no struts at all.
        if (section.Anchors.Count == 0 && section.Struts.Count == 0
            && Math.Abs(depth - section.Excavation.Height) <= ConfinementZoneHalfHeight)
        {
            return true;
        }

        return false;
    }

    /// <summary>1 cm dilim üzerinden toplanan sargı boyu; kazık boyunu aşmaz.</summary>
    public static double SargiBolgesiBoyuM(ProjectModel project, ShoringSection section, double kazikBoyuM)
    {
        // When zones are switched off, or the pile length is zero or less, no confinement length
        // is reported.
        if (!section.Reinforcement.PileCreateConfinementZone || kazikBoyuM <= 0d)
        {
            return 0d;
        }

        // Example: a 12 m pile gives 1200 steps; one anchor at 3 m covers 2–4 m, so 200 step
        // midpoints fall inside and the result is 2.0 m.
        int adimSayisi = (int)Math.Ceiling(kazikBoyuM / 0.01);
        int sargiAdimi = 0;
        for (int i = 0; i < adimSayisi; i++)
        {
            // Testing each step's midpoint keeps a step from being counted twice where two zones
            // meet or overlap.
            double adimDerinlik = (i + 0.5) * 0.01;
            if (IsInConfinementZone(project, section, adimDerinlik))
            {
                sargiAdimi++;
            }
        }

        // Overlapping zones are counted once per step, and the result is capped at the pile
        // length.
        return Math.Min(kazikBoyuM, sargiAdimi * 0.01);
    }

    /// <summary>
    /// Verilen derinlikteki fret aralığı (cm): sargı bölgesinde sargı aralığı, dışında genel aralık;
    /// alt sınır 2.5 cm.
    /// </summary>
    public static double FretAdimiCm(ProjectModel project, ShoringSection section, double derinlikM)
    {
        SectionReinforcement rf = section.Reinforcement;
        // Both spacings are floored at 2.5 cm, so zero or negative stored values still give a
        // usable pitch.
        return rf.PileCreateConfinementZone && IsInConfinementZone(project, section, derinlikM)
            ? Math.Max(2.5, rf.PileStirrupSpacingConfinementCm)
            : Math.Max(2.5, rf.PileStirrupSpacingGeneralCm);
    }

    /// <summary>
    /// The pile is split into a zone part and a general part, and each part's turns are its length
    /// divided by its spacing, rounded up. Example: 12 m pile, 2 m zone, 20 cm and 10 cm spacing
    /// give 50 + 20 = 70.
    /// </summary>
    public static int FretTurSayisi(double kazikBoyuM, double sargiBoyuM, double genelCm, double sargiCm)
    {
        double sargiLocal = Math.Clamp(sargiBoyuM, 0d, kazikBoyuM);
        double seyreltme = kazikBoyuM - sargiLocal;
        double genelAralikM = Math.Max(0.025, genelCm / 100d);
        double sargiAralikM = Math.Max(0.025, sargiCm / 100d);
        // The 1e-10 offset stops a length that is an exact multiple of the spacing, such as
        // 10/0.2, from rounding up to an extra turn.
        int genelFretSayisi = seyreltme > 1e-9 ? (int)Math.Ceiling(seyreltme / genelAralikM - 1e-10) : 0;
        int sargiFretSayisi = sargiLocal > 1e-9 ? (int)Math.Ceiling(sargiLocal / sargiAralikM - 1e-10) : 0;
        // At least one turn is always returned, even for a zero-length pile.
        return Math.Max(1, genelFretSayisi + sargiFretSayisi);
    }

    public static MaterialModel BuildMaterial(ProjectModel project) => new()
    {
        ConcreteClass = project.Materials.ConcreteGrade,
        SteelClass = project.Materials.RebarGrade
    };

    /// <summary>
    /// Pile diameter is converted from metres to cm, while the stirrup and bar diameters pass
    /// through in mm as given.
    /// </summary>
    public static SectionModel BuildCircularSection(
        ProjectModel project, ShoringSection section,
        double coverCm, double barDiameterMm, int barCount,
        double stirrupDiameterMm, double stirrupSpacingCm, int stirrupLegCount, bool isConfinementZone) => new()
    {
        Diameter = section.Wall.PileDiameter * 100.0,
        Cover = coverCm,
        StirrupDiameter = stirrupDiameterMm,
        LongitudinalBarDiameter = barDiameterMm,
        LongitudinalBarCount = barCount,
        StirrupSpacing = stirrupSpacingCm,
        StirrupLegCount = stirrupLegCount,
        ShearRegion = isConfinementZone ? CircularShearRegion.ConfinementRegion : CircularShearRegion.GeneralRegion
    };

    /// <summary>
    /// Arguments are ordered moment, shear, axial but go to Nd, Md, Vd, so callers must follow this
    /// parameter order.
    /// </summary>
    public static LoadModel BuildLoad(double demandMomentKnm, double demandShearKn, double demandAxialKn) => new()
    {
        Nd = demandAxialKn,
        Md = demandMomentKnm,
        Vd = demandShearKn
    };

    /// <summary>
    /// The wall is designed as a 100 cm strip, so the per-metre demands apply directly; thickness
    /// goes from metres to cm, and horizontal bars default to Ø14 every 15 cm.
    /// </summary>
    public static DiaphragmWallInput BuildDiaphragmInput(
        ProjectModel project, ShoringSection section, double coverCm,
        double demandMomentKnmPerM, double demandShearKnPerM, double demandAxialKnPerM,
        bool automaticSelection, double verticalBarDiameterMm, double verticalBarSpacingCm,
        bool isConfinementZone,
        double horizontalBarDiameterMm = 14d, double horizontalBarSpacingCm = 15d) => new()
    {
        ThicknessCm = section.Wall.Thickness * 100.0,
        StripWidthCm = 100d,
        CoverCm = coverCm,
        NdKnPerM = demandAxialKnPerM,
        MdKnmPerM = demandMomentKnmPerM,
        VdKnPerM = demandShearKnPerM,
        AutomaticReinforcementSelection = automaticSelection,
        VerticalBarDiameterMm = verticalBarDiameterMm,
        VerticalBarSpacingCm = verticalBarSpacingCm,
        HorizontalBarDiameterMm = horizontalBarDiameterMm,
        HorizontalBarSpacingCm = horizontalBarSpacingCm,
        TieRequirementMode = isConfinementZone
            ? WallTieRequirementMode.ConfinementZone
            : WallTieRequirementMode.Standard,
        Material = BuildMaterial(project)
    };

    /// <summary>
    /// Başlık kirişi ölçü ve donatı girdilerini motor girdisine çevirir; mesnet aralığı fore kazıklı
    /// perdede kazık aralığı, diğer durumda 1.0 m alınır.
    /// </summary>
    public static CappingBeamInput BuildCappingBeamInput(
        ProjectModel project, ShoringSection section,
        double widthCm, double heightCm, bool automaticSelection,
        double topBottomDiameterMm, int topBottomCountPerFace,
        double skinDiameterMm, int skinCountPerFace,
        double stirrupDiameterMm, double stirrupSpacingCm,
        double demandAxialKn = 0d, double demandMomentKnm = 0d, double demandShearKn = 0d) => new()
    {
        SupportSystem = section.WallType == WallType.BoredPileWall
            ? CappingBeamSupportSystem.BoredPileSupported
            : CappingBeamSupportSystem.DiaphragmWallSupported,
        AnalysisMode = CappingBeamAnalysisMode.SimpleSpan,
        WidthCm = widthCm,
        HeightCm = heightCm,
        CoverCm = 5d,
        SupportSpacingM = section.WallType == WallType.BoredPileWall
            ? section.Wall.PileSpacing
            : 1d,
        IncludeSelfWeight = true,
        ConcreteUnitWeightKnPerM3 = project.Materials.ConcreteUnitWeight,
        NdKn = demandAxialKn,
        MdKnm = demandMomentKnm,
        VdKn = demandShearKn,
        AutomaticReinforcementSelection = automaticSelection,
        TopBottomBarDiameterMm = topBottomDiameterMm,
        TopBottomBarCountPerFace = topBottomCountPerFace,
        SkinBarDiameterMm = skinDiameterMm,
        SkinBarCountPerFace = skinCountPerFace,
        StirrupDiameterMm = stirrupDiameterMm,
        StirrupSpacingCm = stirrupSpacingCm,
        Material = BuildMaterial(project)
    };

    /// <summary>Waler ölçü/donatı girdilerini mevcut motor girdisine çevirir.</summary>
    public static WalerBeamInput BuildWalerBeamInput(
        ProjectModel project,
        double beamWidthM,
        double beamHeightM,
        double forceKn,
        double spacingM,
        double angleDegree,
        bool automaticSelection,
        double topBottomDiameterMm,
        int topBottomCountPerFace,
        double sideDiameterMm,
        int sideCountPerFace,
        double stirrupDiameterMm,
        double stirrupSpacingCm) => new()
    {
        WidthCm = beamWidthM * 100d,
        HeightCm = beamHeightM * 100d,
        CoverCm = 5d,
        AnchorForceKn = forceKn,
        AnchorSpacingM = spacingM,
        AnchorAngleDegree = angleDegree,
        AnalysisModel = WalerAnalysisModel.SimpleSpan,
        IncludeSelfWeight = true,
        ConcreteUnitWeightKnPerM3 = project.Materials.ConcreteUnitWeight,
        AutomaticReinforcementSelection = automaticSelection,
        TopBottomBarDiameterMm = topBottomDiameterMm,
        TopBottomBarCountPerFace = topBottomCountPerFace,
        SideBarDiameterMm = sideDiameterMm,
        SideBarCountPerFace = sideCountPerFace,
        StirrupDiameterMm = stirrupDiameterMm,
        StirrupSpacingCm = stirrupSpacingCm,
        Material = BuildMaterial(project)
    };
}
