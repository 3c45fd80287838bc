/*
 * Checks a steel retaining wall against bending, shear and buckling. Sheet-pile walls are checked
 * per metre and all other wall types per soldier profile. Analyze picks a steel grade and section
 * properties, then scales per-metre demands to one soldier by the spacing. It splits the wall into
 * buckling segments at the support depths and keeps the segment with the lowest
 * Euler-load-to-axial ratio. From these it derives elastic and plastic capacities, utilizations
 * and a linear interaction sum. The two input classes only hold values, and the result carries
 * back the same input object together with every intermediate value and its warnings. An optional
 * staged analysis supplies the anchor forces used for axial load.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Demands are per metre of wall. Analyze compares the buckling factor, which defaults to 1.5,
/// against the governing segment's Pcr/axial ratio.
/// </summary>
public sealed class SteelWallCapacityInput
{
    private double _demandMomentKnmPerM;
    private double _demandShearKnPerM;
    public double DemandMomentKnmPerM
    {
        get => _demandMomentKnmPerM;
        set => _demandMomentKnmPerM = value;
    }

    public double DemandShearKnPerM
    {
        get => _demandShearKnPerM;
        set => _demandShearKnPerM = value;
    }

    private double _requiredBucklingSafetyFactor = 1.5;
    public double RequiredBucklingSafetyFactor
    {
        get => _requiredBucklingSafetyFactor;
        set => _requiredBucklingSafetyFactor = value;
    }
}

/// <summary>
/// A wall length between two consecutive boundaries. K is 2.0 for the single cantilever segment and
/// 1.0 otherwise. The axial value is the vertical anchor component per metre from active anchors at
/// or above TopDepthM.
/// </summary>
public sealed class SteelWallBucklingSegment
{
    private double _topDepthM;
    private double _bottomDepthM;
    private double _lengthM;
    private double _effectiveLengthFactorK;
    private double _cumulativeAxialKnPerM;
    public double TopDepthM
    {
        get => _topDepthM;
        set => _topDepthM = value;
    }

    public double BottomDepthM
    {
        get => _bottomDepthM;
        set => _bottomDepthM = value;
    }

    public double LengthM
    {
        get => _lengthM;
        set => _lengthM = value;
    }

    public double EffectiveLengthFactorK
    {
        get => _effectiveLengthFactorK;
        set => _effectiveLengthFactorK = value;
    }

    public double CumulativeAxialKnPerM
    {
        get => _cumulativeAxialKnPerM;
        set => _cumulativeAxialKnPerM = value;
    }
}

public sealed class SteelWallCapacityResult
{
    private string _elementType = string.Empty;
    private double _areaM2PerUnit;
    private double _inertiaM4PerUnit;
    private double _sectionModulusM3PerUnit;
    private double _fy;
    private bool _isCantilever;
    private SteelWallBucklingSegment? _governingSegment;
    private double _momentCapacityKnm;
    private double _shearCapacityKn;
    private double _plasticModulusM3PerUnit;
    private double _plasticMomentCapacityKnm;
    private double _plasticShearCapacityKn;
    private double _criticalBucklingLoadKn;
    private double _bucklingSafetyFactor;
    private double _momentUtilization;
    private double _shearUtilization;
    private double _beamColumnInteraction;
    private bool _momentSatisfied;
    private bool _shearSatisfied;
    private bool _bucklingSatisfied;
    private bool _finalSatisfied;
    public SteelWallCapacityInput Input { get; set; } = new();
    public string ElementType
    {
        get => _elementType;
        set => _elementType = value;
    }

    public double AreaM2PerUnit
    {
        get => _areaM2PerUnit;
        set => _areaM2PerUnit = value;
    }

    public double InertiaM4PerUnit
    {
        get => _inertiaM4PerUnit;
        set => _inertiaM4PerUnit = value;
    }

    public double SectionModulusM3PerUnit
    {
        get => _sectionModulusM3PerUnit;
        set => _sectionModulusM3PerUnit = value;
    }

    public double Fy
    {
        get => _fy;
        set => _fy = value;
    }

    public bool IsCantilever
    {
        get => _isCantilever;
        set => _isCantilever = value;
    }

    /// <summary>
    /// Segments are ordered by increasing depth because the boundary list is sorted.
    /// </summary>
    public List<SteelWallBucklingSegment> Segments { get; } = new();
    public SteelWallBucklingSegment? GoverningSegment
    {
        get => _governingSegment;
        set => _governingSegment = value;
    }

    public double MomentCapacityKnm
    {
        get => _momentCapacityKnm;
        set => _momentCapacityKnm = value;
    }

    public double ShearCapacityKn
    {
        get => _shearCapacityKn;
        set => _shearCapacityKn = value;
    }

    public double PlasticModulusM3PerUnit
    {
        get => _plasticModulusM3PerUnit;
        set => _plasticModulusM3PerUnit = value;
    }

    public double PlasticMomentCapacityKnm
    {
        get => _plasticMomentCapacityKnm;
        set => _plasticMomentCapacityKnm = value;
    }

    public double PlasticShearCapacityKn
    {
        get => _plasticShearCapacityKn;
        set => _plasticShearCapacityKn = value;
    }

    public double CriticalBucklingLoadKn
    {
        get => _criticalBucklingLoadKn;
        set => _criticalBucklingLoadKn = value;
    }

    public double BucklingSafetyFactor
    {
        get => _bucklingSafetyFactor;
        set => _bucklingSafetyFactor = value;
    }

    public double MomentUtilization
    {
        get => _momentUtilization;
        set => _momentUtilization = value;
    }

    public double ShearUtilization
    {
        get => _shearUtilization;
        set => _shearUtilization = value;
    }

    public double BeamColumnInteraction
    {
        get => _beamColumnInteraction;
        set => _beamColumnInteraction = value;
    }

    public bool MomentSatisfied
    {
        get => _momentSatisfied;
        set => _momentSatisfied = value;
    }

    public bool ShearSatisfied
    {
        get => _shearSatisfied;
        set => _shearSatisfied = value;
    }

    public bool BucklingSatisfied
    {
        get => _bucklingSatisfied;
        set => _bucklingSatisfied = value;
    }

    public bool FinalSatisfied
    {
        get => _finalSatisfied;
        set => _finalSatisfied = value;
    }

    public List<string> Warnings { get; } = new();
}

/// <summary>
/// Palplanş ve asker kazıklı çelik duvarlar için elastik/plastik moment,
/// kesme ve burkulma kapasite kontrolü.
/// </summary>
public static class SteelWallCapacityEngine
{
    public static SteelWallCapacityResult Analyze(ProjectModel project, ShoringSection section, SteelWallCapacityInput input, StagedAnalysisResult? staged = null)
    {
        var result = new SteelWallCapacityResult { Input = input };
        // Without staged results, support is null. Anchor loads are then taken from
        // DestekKuvvetleri.AnkrajTasarimYuku with a null argument, and a warning is added at the
        // end.
        DestekKuvvetiSonucu? support = staged is null ? null : DestekKuvvetleri.Hesapla(project, section, staged);
        // Only SheetPileWall follows the per-metre path. Every other wall type is treated as
        // soldier profiles.
        bool isPileWall = section.WallType == WallType.SheetPileWall;
        result.ElementType = isPileWall ? aya.bcb.auT() : aya.bcb.aus();

        // An unknown grade name silently falls back to the first library grade.
        var grade = EngineeringLibrary.SteelGrades.FirstOrDefault(b => b.Name == project.Materials.SteelGrade)
                    ?? EngineeringLibrary.SteelGrades[0];
        result.Fy = grade.Fy;

        // Palplanşta kesit değerleri metre başına, asker kazıkta ise tek profil başınadır.
        var sheetPile = isPileWall ? EngineeringLibrary.SheetPileSections.FirstOrDefault(b => b.Name == section.Wall.SheetProfile) : null;
        if (isPileWall)
        {
            // Library values are used when the sheet profile name matches; otherwise the manually
            // entered per-metre values on the wall are used.
            result.AreaM2PerUnit = sheetPile is not null ? EngineeringLibrary.SheetPileAreaPerMeter(sheetPile) : section.Wall.SheetAreaPerMeter;
            result.InertiaM4PerUnit = sheetPile is not null ? EngineeringLibrary.SheetPileInertiaPerMeter(sheetPile) : section.Wall.SheetInertiaPerMeter;
        }
        else
        {
            result.AreaM2PerUnit = section.Wall.SoldierSectionArea;
            result.InertiaM4PerUnit = section.Wall.SoldierSectionInertia;
        }

        // Example: 100 kNm/m at 2.0 m spacing gives 200 kNm per soldier.
        double demandM = isPileWall ? input.DemandMomentKnmPerM : input.DemandMomentKnmPerM * section.Wall.SoldierSpacing;
        double demandV = isPileWall ? input.DemandShearKnPerM : input.DemandShearKnPerM * section.Wall.SoldierSpacing;
        // Soldier walls without a matching profile fall back to inertia divided by 0.15.
        result.SectionModulusM3PerUnit = isPileWall
            ? sheetPile is not null ? EngineeringLibrary.SheetPileSectionModulusPerMeter(sheetPile) : section.Wall.SheetSectionModulusPerMeter
            : EngineeringLibrary.SoldierProfileSections.FirstOrDefault(b => b.Name == section.Wall.SoldierProfile) is { } soldier
                ? soldier.ElasticSectionModulus
                : result.InertiaM4PerUnit / 0.15;

        // Passive anchors are excluded, while all struts are included. Sorting keeps the
        // boundaries monotonic.
        var supportDepths = section.Anchors.Where(b => !b.Passive).Select(b => b.Depth)
            .Concat(section.Struts.Select(b => b.Depth))
            .OrderBy(b => b)
            .ToList();
        double wallHeight = section.Wall.Height;
        result.IsCantilever = supportDepths.Count == 0;

        if (result.IsCantilever)
        {
            // The cantilever span is the excavation height, not the wall height. With zero axial
            // load its buckling safety becomes infinite.
            double cantileverLength = section.Excavation.Height;
            result.Segments.Add(new()
            {
                TopDepthM = 0,
                BottomDepthM = cantileverLength,
                LengthM = cantileverLength,
                EffectiveLengthFactorK = 2.0,
                CumulativeAxialKnPerM = 0
            });
            result.Warnings.Add(aya.bcb.aut());
        }
        else
        {
            // Example: supports at 2 m and 5 m on a 12 m wall give segments 0–2, 2–5 and 5–12.
            var boundaries = new List<double> { 0 };
            boundaries.AddRange(supportDepths);
            boundaries.Add(wallHeight);
            double cumulativeAxial = 0;
            for (int i = 1; i < boundaries.Count; i++)
            {
                double length = boundaries[i] - boundaries[i - 1];
                // Zero-length segments from duplicate depths or a support at 0 are skipped.
                if (length <= 1e-6) continue;
                // Each active anchor at or above the segment top contributes its load divided by
                // its spacing (floored at 0.01), times sin(inclination). Struts add nothing.
                // Example: 300 kN at 2.5 m and 15° gives about 31.1 kN/m.
                cumulativeAxial = section.Anchors.Where(b => !b.Passive && b.Depth <= boundaries[i - 1] + 1e-6)
                    .Sum(b => DestekKuvvetleri.AnkrajTasarimYuku(b, support).Item1 / Math.Max(0.01, b.Spacing) * Math.Sin(b.Inclination * Math.PI / 180.0));
                result.Segments.Add(new()
                {
                    TopDepthM = boundaries[i - 1],
                    BottomDepthM = boundaries[i],
                    LengthM = length,
                    EffectiveLengthFactorK = 1.0,
                    CumulativeAxialKnPerM = cumulativeAxial
                });
            }
            result.Warnings.Add(aya.bcb.auU());
        }

        double e = grade.E;
        SteelWallBucklingSegment? governing = null;
        double governingSafety = double.PositiveInfinity;
        foreach (var segment in result.Segments)
        {
            // Asker kazıkta eksenel yük kazık aralığıyla ölçeklenir.
            double axial = isPileWall ? segment.CumulativeAxialKnPerM : segment.CumulativeAxialKnPerM * section.Wall.SoldierSpacing;
            // Despite its name, this holds (K·L)², the denominator of the Euler load.
            double effectiveLength = Math.Pow(segment.EffectiveLengthFactorK * segment.LengthM, 2);
            double pcr = effectiveLength <= 1e-9 ? double.PositiveInfinity : Math.PI * Math.PI * e * result.InertiaM4PerUnit / effectiveLength;
            // A segment with no axial load gets infinite safety, so it governs only if every
            // segment is load-free.
            double safety = axial > 1e-6 ? pcr / axial : double.PositiveInfinity;
            // Ties keep the earlier segment. If all safeties are infinite, governing stays null
            // and CriticalBucklingLoadKn stays 0.
            if (safety < governingSafety)
            {
                governingSafety = safety;
                governing = segment;
                result.CriticalBucklingLoadKn = pcr;
            }
        }

        result.GoverningSegment = governing;
        result.BucklingSafetyFactor = governingSafety;
        result.BucklingSatisfied = governingSafety >= input.RequiredBucklingSafetyFactor;

        // The elastic moment capacity is 0.9·W·Fy. Shear uses half the area and 0.54·Fy.
        result.MomentCapacityKnm = 0.9 * result.SectionModulusM3PerUnit * result.Fy;
        double shearArea = result.AreaM2PerUnit * 0.5;
        result.ShearCapacityKn = 0.54 * result.Fy * shearArea;

        if (isPileWall)
        {
            // A sheet profile missing from the library gives a plastic modulus of 0 plus a
            // warning.
            result.PlasticModulusM3PerUnit = sheetPile is not null ? EngineeringLibrary.SheetPilePlasticModulusPerMeter(sheetPile) : 0;
            if (sheetPile is null)
                result.Warnings.Add(Dil.C(aya.bcb.auu(), section.Wall.SheetProfile));
        }
        else
        {
            var profile = EngineeringLibrary.SoldierProfileSections.FirstOrDefault(b => b.Name == section.Wall.SoldierProfile);
            // For soldier profiles, the plastic modulus is 1.14 times the elastic modulus.
            result.PlasticModulusM3PerUnit = profile is not null ? profile.ElasticSectionModulus * 1.14 : 0;
            if (profile is not null)
                result.Warnings.Add(aya.bcb.auV());
        }
        // Plastic capacities are reported only. The checks below use the elastic capacities.
        result.PlasticMomentCapacityKnm = result.PlasticModulusM3PerUnit * result.Fy;
        result.PlasticShearCapacityKn = shearArea * result.Fy / Math.Sqrt(3);

        // A zero capacity yields a utilization of 0, so that check passes.
        result.MomentUtilization = result.MomentCapacityKnm > 0 ? demandM / result.MomentCapacityKnm : 0;
        result.ShearUtilization = result.ShearCapacityKn > 0 ? demandV / result.ShearCapacityKn : 0;
        result.MomentSatisfied = result.MomentUtilization <= 1;
        result.ShearSatisfied = result.ShearUtilization <= 1;

        // The governing segment's axial load, scaled by spacing for soldiers, is divided by its
        // Pcr. It is 0 when no segment governed.
        double normalizedAxial = result.CriticalBucklingLoadKn > 0 && governing is not null
            ? (isPileWall ? governing.CumulativeAxialKnPerM : governing.CumulativeAxialKnPerM * section.Wall.SoldierSpacing) / result.CriticalBucklingLoadKn
            : 0;
        // Example: an axial ratio of 0.2 plus a moment utilization of 0.7 gives 0.9, which passes
        // the ≤ 1 limit.
        result.BeamColumnInteraction = normalizedAxial + result.MomentUtilization;
        result.FinalSatisfied = result.MomentSatisfied && result.ShearSatisfied && result.BucklingSatisfied && result.BeamColumnInteraction <= 1;

        if (support is null && !result.IsCantilever)
            result.Warnings.Add(aya.bcb.auv());
        // These two warnings are added on every call.
        result.Warnings.Add(aya.bcb.auW());
        result.Warnings.Add(aya.bcb.auw());
        return result;
    }
}
