using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core.Integration;

namespace Iksa.Core.Services;

/// <summary>
/// Turns a shoring section into the overall-stability request of the slope engine
/// (<see cref="ShoringStability.Run"/>). Coordinates: x = 0 on the wall axis, the retained side
/// to the left (x &lt; 0) and the excavation to the right; y = 0 at the wall top, depths negative.
/// The wall is a rigid block that no slip surface may cut; anchors become reinforcements.
/// </summary>
public static class OverallStabilityAdapter
{
    private const double ConcreteUnitWeight = 25.0;

    /// <summary>Half of the wall width that the stability model uses.</summary>
    public static double WallHalfWidth(ShoringSection section) => section.WallType switch
    {
        WallType.BoredPile or WallType.SecantPile => Math.Max(0.1, section.Wall.PileDiameter) / 2.0,
        WallType.DiaphragmWall or WallType.DiaphragmWallU => Math.Max(0.1, section.Wall.Thickness) / 2.0,
        WallType.SheetPile => 0.2,
        _ => 0.15,
    };

    /// <summary>
    /// Ground profiles of the model: retained side, excavation side, the layer boundaries and the
    /// water line (empty without groundwater).
    /// </summary>
    public static (List<(double X, double Y)> Retaining, List<(double X, double Y)> Barrier,
        List<List<(double X, double Y)>> Layers, List<(double X, double Y)> Water) BuildProfiles(ProjectModel project, ShoringSection section)
    {
        var m = Model.Of(project, section);
        var retaining = new List<(double X, double Y)> { (m.Left, 0.0), (-m.Half, 0.0) };
        var barrier = new List<(double X, double Y)> { (m.Half, -m.H), (m.Right, -m.H) };
        var layers = new List<List<(double X, double Y)>>();
        foreach (var y in m.LayerLevels)
        {
            if (-y >= m.L) layers.Add(new() { (m.Left, y), (m.Right, y) });
            else
            {
                layers.Add(new() { (m.Left, y), (-m.Half, y) });
                if (-y > m.H) layers.Add(new() { (m.Half, y), (m.Right, y) });
            }
        }
        var water = new List<(double X, double Y)>();
        if (WaterLevels(section, m.H) is { } w)
        {
            water.Add((m.Left, w.Retained));
            water.Add((-0.01, w.Retained));
            water.Add((0.01, w.Excavation));
            water.Add((m.Right, w.Excavation));
        }
        return (retaining, barrier, layers, water);
    }

    /// <summary>
    /// Water levels (y, negative below the wall top) on the retained and excavation sides; null
    /// without groundwater. The excavation-side water never stands above the excavation base.
    /// </summary>
    public static (double Retained, double Excavation)? WaterLevels(ShoringSection section, double excavationDepth)
    {
        var e = section.Excavation;
        if (!e.HasGroundwater) return null;
        double back = -Math.Max(0.0, e.BackWaterDepth);
        double front = -Math.Max(Math.Max(0.0, excavationDepth), e.FrontWaterDepth);
        return (back, front);
    }

    /// <summary>Note on a jet-grout block under the excavation, which the model does not hold; null without one.</summary>
    public static string? JetBlokNotu(ShoringSection section)
    {
        var jet = section.JetBlok;
        if (jet is null || !jet.Var) return null;
        return Dil.C("Jet-grout blok ({0:0.##} m × {1:0.##} m) toptan göçme modelinde zemin olarak alındı; güvenli taraftadır.",
            jet.GenislikM, jet.DerinlikM);
    }

    /// <summary>Builds the stability request of a section.</summary>
    public static ShoringStabilityRequest Build(ProjectModel project, ShoringSection section,
        double? seismicOverride = null, bool includeSeismic = false, string? searchDensity = null,
        PileRebar? pileRebar = null, bool includeStirrups = false, bool tbdyCompliantOnly = false)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        var m = Model.Of(project, section);
        var notes = new List<string>();
        var seg = new List<SegmentSpec>();
        void Sinir(double x1, double y1, double x2, double y2)
        {
            if (Math.Abs(x1 - x2) < 1e-9 && Math.Abs(y1 - y2) < 1e-9) return;
            seg.Add(new SegmentSpec { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Role = "Boundary" });
        }

        // Model box, ground surfaces and wall outline.
        Sinir(m.Left, 0.0, m.Left, -m.Depth);
        Sinir(m.Left, -m.Depth, m.Right, -m.Depth);
        Sinir(m.Right, -m.Depth, m.Right, -m.H);
        Sinir(m.Left, 0.0, -m.Half, 0.0);
        Sinir(m.Half, -m.H, m.Right, -m.H);
        var wallPolygon = new List<(double X, double Y)> { (-m.Half, 0.0), (m.Half, 0.0), (m.Half, -m.L), (-m.Half, -m.L) };
        for (int i = 0; i < wallPolygon.Count; i++)
        {
            var a = wallPolygon[i];
            var b = wallPolygon[(i + 1) % wallPolygon.Count];
            Sinir(a.X, a.Y, b.X, b.Y);
        }
        var (_, _, layerLines, water) = BuildProfiles(project, section);
        foreach (var line in layerLines) Sinir(line[0].X, line[0].Y, line[1].X, line[1].Y);
        for (int i = 0; i + 1 < water.Count; i++)
            seg.Add(new SegmentSpec { X1 = water[i].X, Y1 = water[i].Y, X2 = water[i + 1].X, Y2 = water[i + 1].Y, Role = "Water" });

        // Materials: 0 is the wall, then one per layer.
        var materials = new List<MaterialSpec>
        {
            new() { Name = Dil.C("Duvar"), Kind = "RetainingStructure", UnitWeight = ConcreteUnitWeight, SaturatedUnitWeight = ConcreteUnitWeight },
        };
        foreach (var s in m.Soils)
        {
            bool undrained = s.StressState == StressState.Undrained;
            materials.Add(new MaterialSpec
            {
                Name = string.IsNullOrWhiteSpace(s.Name) ? Dil.C("Zemin") : s.Name,
                Kind = "Soil",
                UnitWeight = s.NaturalUnitWeight,
                SaturatedUnitWeight = s.SaturatedUnitWeight,
                Cohesion = undrained ? 0.0 : s.EffectiveCohesion,
                FrictionAngle = undrained ? 0.0 : s.FrictionAngle,
                UndrainedShearStrength = s.UndrainedShearStrength,
                StrengthModel = undrained ? "Undrained" : "Drained",
            });
        }

        // Assignments: the wall body band by band, and each layer on both sides.
        var assignments = new List<AssignmentSpec>();
        var levels = new SortedSet<double> { 0.0, -m.L };
        foreach (var y in m.LayerLevels) if (y < -1e-6 && y > -m.L + 1e-6) levels.Add(y);
        var wallLevels = levels.ToList();
        for (int i = 0; i + 1 < wallLevels.Count; i++)
            assignments.Add(new AssignmentSpec { X = 0.0, Y = 0.5 * (wallLevels[i] + wallLevels[i + 1]), Kind = "RigidBlock", MaterialIndex = 0 });
        double top = 0.0;
        for (int i = 0; i < m.Soils.Count; i++)
        {
            double bottom = i == m.Soils.Count - 1 ? -m.Depth : Math.Max(top - Math.Max(0.0, m.Soils[i].Thickness), -m.Depth);
            if (top - bottom > 0.001)
                assignments.Add(new AssignmentSpec { X = m.Left + 0.5, Y = 0.5 * (top + bottom), Kind = "Soil", MaterialIndex = 1 + i });
            double frontTop = Math.Min(top, -m.H - 0.001);
            if (frontTop - bottom > 0.001)
                assignments.Add(new AssignmentSpec { X = m.Right - 0.5, Y = 0.5 * (frontTop + bottom), Kind = "Soil", MaterialIndex = 1 + i });
            top = bottom;
        }

        // Surcharges on the retained ground; distances run from the wall's retained face.
        var surcharges = new List<SurchargeSpec>();
        foreach (var s in section.Surcharges.Where(s => s.Active && s.Load > 1e-9))
        {
            double face = -m.Half;
            double near = face - Math.Max(0.0, s.DistanceFromWall);
            switch (s.Type)
            {
                case SurchargeType.Surface:
                    surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = m.Left, EndX = face, Q1 = s.Load });
                    break;
                case SurchargeType.Line:
                case SurchargeType.Point:
                    // A line or point load is spread over a 0.5 m strip so that the force is kept.
                    surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = near - 0.5, EndX = near, Q1 = s.Load / 0.5 });
                    notes.Add(Dil.C("Yük \"{0}\" 0,5 m genişliğinde eşdeğer şeride yayıldı.", s.Name));
                    break;
                default:
                    double width = Math.Max(0.1, s.Width);
                    surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = near - width, EndX = near, Q1 = s.Load });
                    break;
            }
        }

        // Active anchors as reinforcements pointing into the retained side.
        var reinforcements = new List<ReinforcementSpec>();
        foreach (var a in section.Anchors.Where(a => !a.Passive))
        {
            reinforcements.Add(new ReinforcementSpec
            {
                Name = Dil.C("Ankraj {0}", a.Number),
                HeadX = -m.Half,
                HeadY = -a.Depth,
                AngleDeg = a.Inclination,
                PointsLeft = true,
                FreeLength = a.FreeLength,
                BondLength = a.RootLength,
                DesignForce = a.PrestressForce,
                HorizontalSpacing = Math.Max(0.1, a.Spacing),
            });
        }
        if (pileRebar is not null && includeStirrups)
            notes.Add(Dil.C("Kazık donatısının kesme katkısı toptan göçme modeline alınmadı; duvar rijit blok olarak modellendi."));

        var options = project.AnalysisOptions;
        return new ShoringStabilityRequest
        {
            Segments = seg,
            Materials = materials,
            Assignments = assignments,
            Surcharges = surcharges,
            Reinforcements = reinforcements,
            DefaultSoilMaterialIndex = m.Soils.Count > 0 ? 1 : -1,
            AdapterWarnings = notes,
            Geometry = new ShoringGeometrySpec
            {
                WallX = 0.0,
                WallThickness = 2.0 * m.Half,
                WallToeY = -m.L,
                ExcavationY = -m.H,
                GroundBehind = new() { (m.Left, 0.0), (-m.Half, 0.0) },
                GroundFront = new() { (m.Half, -m.H), (m.Right, -m.H) },
                LayerBoundaries = layerLines,
                WaterLevel = water,
                ModelLeft = m.Left,
                ModelRight = m.Right,
                ModelBottom = -m.Depth,
                WallMaterialIndex = 0,
            },
            Settings = new AnalysisSpec
            {
                SeismicEnabled = includeSeismic && options.Sds > 1e-9,
                Sds = options.Sds,
                St = 1.0,
                KhOverride = seismicOverride ?? double.NaN,
                MinimumSliceCount = 30,
                SearchDensity = string.IsNullOrWhiteSpace(searchDensity) ? options.StabilitySearchDensity : searchDensity!,
                Tbdy2018CompliantOnly = tbdyCompliantOnly,
                SpencerOtomatikYedek = true,
                DuvarGovdesi = wallPolygon,
            },
        };
    }

    /// <summary>Model sizes of one section.</summary>
    private sealed class Model
    {
        public double H, L, Half, Depth, Left, Right;
        public IReadOnlyList<SoilLayer> Soils = Array.Empty<SoilLayer>();
        public List<double> LayerLevels = new();

        public static Model Of(ProjectModel project, ShoringSection section)
        {
            var m = new Model
            {
                H = Math.Max(0.1, section.Excavation.Height),
                Half = WallHalfWidth(section),
                Soils = project.SoilFor(section).OrderBy(s => s.Number).ToList(),
            };
            m.L = Math.Max(m.H + 0.5, section.Wall.Height);
            m.Depth = m.L + Math.Max(m.L, 6.0);
            m.Left = -m.Half - Math.Max(2.5 * m.Depth, 15.0);
            m.Right = m.Half + Math.Max(2.0 * m.Depth, 12.0);
            double z = 0.0;
            // The last layer runs to the model bottom, so its bottom is no boundary.
            for (int i = 0; i + 1 < m.Soils.Count; i++)
            {
                z += Math.Max(0.0, m.Soils[i].Thickness);
                if (z < m.Depth - 0.25 && !m.LayerLevels.Any(y => Math.Abs(y + z) < 1e-6)) m.LayerLevels.Add(-z);
            }
            return m;
        }
    }
}

/// <summary>Names the stability engine gives its load cases.</summary>
public static class ShoringStabilityConstants
{
    /// <summary>Prefix of the pseudo-static (seismic) case keys in <see cref="ShoringStabilityResult.AllCases"/>.</summary>
    public const string PseudoStaticPrefix = "PseudoStatic";
}
