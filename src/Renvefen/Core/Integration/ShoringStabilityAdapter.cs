/*
 * Plain data classes describe a shoring stability analysis. AnalysisSpec holds the solver settings
 * and ShoringGeometrySpec holds the wall and ground profile. ShoringStabilityRequest bundles both
 * with materials, loads and run controls. MethodResult and SliceGeometry carry the output per
 * method and per slice, and their values are fixed once each object is created.
 */
namespace Renvefen.Core.Integration;

public sealed class AnalysisSpec
{
    public bool SeismicEnabled { get; set; } = false;
    public double Sds { get; set; } = 0.8;
    public double St { get; set; } = 1.0;
    /// <summary>
    /// NaN compares unequal to every value, including itself, so a check for a set override must
    /// use double.IsNaN rather than equality.
    /// </summary>
    public double KhOverride { get; set; } = double.NaN;
    public double KvOverride { get; set; } = double.NaN;
    /// <summary>
    /// The default matches the unit weight of water in kN/m³.
    /// </summary>
    public double WaterUnitWeight { get; set; } = 9.807;
    public int MinimumSliceCount { get; set; } = 30;
    public double RequiredFactorStatic { get; set; } = 1.5;
    public double RequiredFactorSeismic { get; set; } = 1.1;
    public string SearchDensity { get; set; } = baa.bdm.Cn();
    public bool Tbdy2018CompliantOnly { get; set; } = false;
    public bool YuzeyKaziyaDegmeli { get; set; } = false;
    public bool SpencerOtomatikYedek { get; set; } = false;
    public double CuArtisiVarsayilan { get; set; } = 0.5;
    /// <summary>
    /// JsonIgnore makes System.Text.Json skip the property in both directions, so a deserialized
    /// spec keeps these initializer values (null and false).
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public List<(double X, double Y)>? DuvarGovdesi { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public bool DuvarKamaAltiniOyma { get; set; } = false;
}

public sealed class SegmentSpec
{
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }
    public string Role { get; set; } = baa.bdm.aEW();
}

public sealed class ShoringGeometrySpec
{
    public double WallX { get; set; }
    public double WallThickness { get; set; } = 0.8;
    /// <summary>
    /// With the defaults the wall toe sits 4 below the excavation level (-12 against -8).
    /// </summary>
    public double WallToeY { get; set; } = -12.0;
    public double ExcavationY { get; set; } = -8.0;
    public List<(double X, double Y)> GroundBehind { get; set; } = new();
    public List<(double X, double Y)> GroundFront { get; set; } = new();
    public List<List<(double X, double Y)>> LayerBoundaries { get; set; } = new();
    public List<(double X, double Y)> WaterLevel { get; set; } = new();
    /// <summary>
    /// The default extents span 90 horizontally, from -50 to 40, and reach down to -40.
    /// </summary>
    public double ModelLeft { get; set; } = -50.0;
    public double ModelRight { get; set; } = 40.0;
    public double ModelBottom { get; set; } = -40.0;
    /// <summary>
    /// -1 is not a valid list index, so code that reads Materials with this value must check it
    /// first.
    /// </summary>
    public int WallMaterialIndex { get; set; } = -1;
}

public sealed class ShoringStabilityRequest
{
    public List<SegmentSpec> Segments { get; set; } = new();
    public ShoringGeometrySpec Geometry { get; set; } = new();
    public List<(double X, double Y)>? ElleVerilenYuzey { get; set; }
    public (double Xc, double Yc, double R)? ElleVerilenCember { get; set; }
    public List<MaterialSpec> Materials { get; set; } = new();
    public List<AssignmentSpec> Assignments { get; set; } = new();
    public int DefaultSoilMaterialIndex { get; set; } = -1;
    public List<ReinforcementSpec> Reinforcements { get; set; } = new();
    public List<SurchargeSpec> Surcharges { get; set; } = new();
    public AnalysisSpec Settings { get; set; } = new();
    public List<string> AdapterWarnings { get; set; } = new();

    /// <summary>
    /// These members are runtime-only, so a request rebuilt from JSON has no cancellation, no
    /// progress callback and no fixed candidates.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public CancellationToken Iptal { get; set; } = CancellationToken.None;
    [System.Text.Json.Serialization.JsonIgnore]
    public Action<double, string>? Ilerleme { get; set; }
    /// <summary>
    /// The initializer reads the static default once per construction, so a later change to
    /// DurumlariParalelKosVarsayilan affects only requests created afterwards.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public bool DurumlariParalelKos { get; set; } = DurumlariParalelKosVarsayilan;

    /// <summary>
    /// This static, mutable value is shared by every new request in the process.
    /// </summary>
    public static bool DurumlariParalelKosVarsayilan { get; set; } = false;
    [System.Text.Json.Serialization.JsonIgnore]
    public IReadOnlyList<SearchCandidate>? SabitAdaylar { get; set; }
}

public sealed class MethodResult
{
    /// <summary>
    /// Init-only properties fix each result once its object initializer finishes, and Applicable
    /// stays true unless it is set.
    /// </summary>
    public string Method { get; init; } = string.Empty;
    public string Equilibrium { get; init; } = string.Empty;
    public bool Converged { get; init; }
    public double FactorOfSafety { get; init; }
    public bool Applicable { get; init; } = true;
}

public sealed class SliceGeometry
{
    public int Number { get; init; }
    public double X1 { get; init; }
    public double X2 { get; init; }
    public double YTopLeft { get; init; }
    public double YTopRight { get; init; }
    public double YBaseLeft { get; init; }
    public double YBaseRight { get; init; }
    public double Weight { get; init; }
    public double DrivingForce { get; init; }
    public double ResistingForce { get; init; }
    public double AlphaRad { get; init; }
    public double BaseLength { get; init; }
    public double Cohesion { get; init; }
    public double TanPhi { get; init; }
    public double PoreWaterPressure { get; init; }
    public double MAlpha { get; init; }
}
