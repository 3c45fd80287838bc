/*
 * Converts the workspace to a ProjectFile record and back, and serializes that record as JSON.
 * Capture copies settings, segments, materials, line loads, supports and non-void region
 * assignments. SaveToString and AnlikGoruntu serialize that capture. LoadFromString parses the
 * JSON and hands the record to Apply, which rebuilds the workspace. Enums travel as their names
 * and fall back to a fixed default when unparsable. Regions are not stored as shapes: each is
 * saved as one interior point plus its kind, material and pressure, and on load it is matched
 * against the regions rebuilt from the segments.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Renvefen.Core.Uygulama;

/// <summary>Serializes the project (segments, materials, surcharges, supports and region assignments) to JSON and restores it.
/// The wizard ground points are serialized as arrays of coordinates.</summary>
public static class ProjectStore
{
    /// <summary>
    /// Shared by every save and load. Null members are still written, non-ASCII text such as
    /// Turkish letters is written unescaped, and NaN or Infinity are written and read as named
    /// literals instead of failing serialization.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    /// <summary>Folds a stored plan angle into a single revolution (<b>[0; 360)</b> degrees); a non-finite value becomes 0.</summary>
    public static double KuzeyAcisiDuzelt(double derece)
    {
        // NaN and ±Infinity are rejected first, because the % and comparison below would carry NaN
        // through.
        if (!double.IsFinite(derece)) { return 0.0; }
        var normal = derece % 360.0;
        // C# % keeps the sign of the dividend: -30 % 360 is -30, and adding 360 gives 330. 720.5
        // folds to 0.5.
        if (normal < 0.0) { normal += 360.0; }
        // a value left a hair under 360 by the normalization counts as a full circle
        return normal >= 359.999999999999 ? 0.0 : normal;
    }

    /// <summary>A copy of the soil-nail settings (or the defaults), marked as already migrated from the wizard.</summary>
    private static ZeminCivisiAyarlari SihirbazGocuyle(WorkspaceState state)
    {
        // Missing settings are replaced by defaults, so the saved file always carries a settings
        // object flagged as migrated.
        var settings = state.ZeminCivisiAyarlari?.Kopya() ?? new ZeminCivisiAyarlari();
        settings.SihirbazGocuYapildi = true;
        return settings;
    }

    /// <summary>
    /// Builds a fresh ProjectFile on each call. Scalar settings go through the initializer; the
    /// list members are filled by the loops below.
    /// </summary>
    public static ProjectFile Capture(WorkspaceState state, string name)
    {
        var file = new ProjectFile
        {
            Name = name,
            // Seismic inputs
            SeismicEnabled = state.Seismic.Enabled,
            Sds = state.Seismic.Sds,
            St = state.Seismic.St,
            RoundSeismicCoefficients = state.Seismic.RoundCoefficients,
            WaterUnitWeight = state.WaterUnitWeight,
            SizmaUAlani = state.SizmaUAlani,
            SizmaUAlaniniKullan = state.SizmaUAlaniniKullan,
            MinimumSliceCount = state.Settings.MinimumSliceCount,
            CuArtisiVarsayilan = state.Settings.CuArtisiVarsayilan,
            KohezyonTerimi = state.Settings.KohezyonTerimi.ToString(),
            RequiredFactorStatic = state.Settings.RequiredFactorStaticTemporary,
            RequiredFactorSeismic = state.Settings.RequiredFactorSeismic,
            ReportedCandidatesPerGenerator = state.Search.ReportedCandidatesPerGenerator,
            SoilNailWizard = state.ZeminCivisiGirdisiJson ?? string.Empty, // the wizard's ground (empty = the modelled one)
            RenvefenKaplama = state.Kaplama.Kopya(),
            Asamalar = state.Asamalar.Count > 0 ? new List<RenvefenAsama>(state.Asamalar) : null, // excavation stages; none → null
            GeriAnaliz = state.GeriAnaliz,
            DesignBasis = state.Settings.Basis.ToString(),
            PartialFactors = state.Settings.Factors,
            SoilNailSettings = SihirbazGocuyle(state),
            WizardSpec = state.SihirbazGirdisi,
            WizardGround = state.SihirbazZemini?.Select(w => new[] { w.X, w.Y }).ToList(),
            PlaxisExport = state.PlaxisAyarlari,
            PlanKuzeyAcisi = state.PlanKuzeyAcisi
        };
        // The segment role is stored by name; Apply reads an unknown name back as Surface.
        foreach (var segment in state.Segments)
        {
            file.Segments.Add(new ProjectSegment { X1 = segment.X1, Y1 = segment.Y1, X2 = segment.X2, Y2 = segment.Y2, Role = segment.Role.ToString() });
        }
        foreach (var material in state.Materials)
        {
            file.Materials.Add(new ProjectMaterial
            {
                Name = material.Name, Kind = material.Kind.ToString(), UnitWeight = material.UnitWeight,
                SaturatedUnitWeight = material.SaturatedUnitWeight, Cohesion = material.Cohesion,
                FrictionAngle = material.FrictionAngle, UndrainedShearStrength = material.UndrainedShearStrength,
                UndrainedStrengthIncrease = material.UndrainedStrengthIncrease, StrengthModel = material.StrengthModel.ToString(),
                IsImpenetrable = material.IsImpenetrable, ArgbColor = material.ArgbColor,
                ElasticModulusMpa = material.ElasticModulusMpa, PoissonRatio = material.PoissonRatio,
                OedometricModulusMpa = material.OedometricModulusMpa
            });
        }
        // Every line load is stored as parallel X and Q lists, so Apply can rebuild both kinds the
        // same way from points.
        foreach (var s in state.LineLoads)
        {
            var record = new ProjectLineLoad { Number = s.Number, Name = s.Name, Active = s.Active, TransferY = s.TransferY, RijitTemel = s.RijitTemel };
            // A polyline load writes one X/Q pair per point, in order.
            if (s.IsPolyline)
            {
                foreach (var point in s.Points)
                {
                    record.X.Add(point.X);
                    record.Q.Add(point.Q);
                }
            }
            else // a two-end surcharge is written as its start and end points
            {
                record.X.Add(s.StartX);
                record.Q.Add(s.Q1);
                record.X.Add(s.EndX);
                record.Q.Add(s.Q2);
            }
            file.LineLoads.Add(record);
        }
        foreach (var anchor in state.Anchors)
        {
            file.Anchors.Add(new ProjectAnchor
            {
                Name = anchor.Name, Kind = anchor.Kind.ToString(), Active = anchor.Active, HeadX = anchor.HeadX, HeadY = anchor.HeadY,
                AngleDeg = anchor.AngleDeg, PointsLeft = anchor.PointsLeft, FreeLength = anchor.FreeLength, BondLength = anchor.BondLength,
                DesignForce = anchor.DesignForce, HorizontalSpacing = anchor.HorizontalSpacing, ShearCapacity = anchor.ShearCapacity,
                ShearAnchorageLength = anchor.ShearAnchorageLength, BondResistancePerMetre = anchor.BondResistancePerMetre,
                SubType = anchor.SubType, MomentCapacity = anchor.MomentCapacity, HingeSpacing = anchor.HingeSpacing,
                // shear inputs are stored for piles only
                Shear = anchor.Kind == SupportKind.Pile ? anchor.Shear.Clone() : null
            });
        }
        // Only an interior point is kept, since Apply recreates region objects from the segments
        // and finds each one again by this point.
        foreach (var region in state.Regions)
        {
            if (region.Kind == RegionKind.Void) { continue; } // void regions get no assignment entry
            var point = region.InteriorPoint();
            file.Assignments.Add(new ProjectAssignment
            {
                X = point.X, Y = point.Y, Kind = region.Kind.ToString(),
                MaterialIndex = region.MaterialIndex, SurchargePressure = region.SurchargePressure
            });
        }
        return file;
    }

    /// <summary>
    /// The dirty flag is cleared only after Serialize returns, so a throwing serialization leaves
    /// the workspace marked as changed.
    /// </summary>
    public static string SaveToString(WorkspaceState state, string name)
    {
        var json = JsonSerializer.Serialize(Capture(state, name), Options);
        state.IsDirty = false;
        return json;
    }

    /// <summary>A snapshot of the live state for autosave — everything <see cref="Capture"/> writes except the
    /// excavation stages and the back analysis. Unlike <see cref="SaveToString"/> it leaves the dirty flag as it is.</summary>
    public static string AnlikGoruntu(WorkspaceState state, string name)
    {
        // Capture returns a new object, so clearing its stages and back analysis here leaves the
        // workspace untouched.
        var file = Capture(state, name);
        file.Asamalar = null;
        file.GeriAnaliz = null;
        return JsonSerializer.Serialize(file, Options);
    }

    public static ProjectFile ReadFromString(string json)
    {
        // Deserialize yields null for a bare JSON null, which is reported as an invalid file
        // instead of being returned.
        return JsonSerializer.Deserialize<ProjectFile>(json, Options) ?? throw new InvalidDataException("Not a valid project file.");
    }

    public static int LoadFromString(string json, WorkspaceState state)
    {
        return Apply(ReadFromString(json), state);
    }

    /// <summary>Applies a deserialized project to the workspace and returns the number of region assignments
    /// that matched no region.</summary>
    public static int Apply(ProjectFile file, WorkspaceState state)
    {
        // Segments, materials and supports are cleared up front; line loads and stages are cleared
        // later, just before they are refilled.
        state.Segments.Clear();
        state.Materials.Clear();
        state.Anchors.Clear();

        foreach (var segment in file.Segments)
        {
            state.Segments.Add(new DrawingSegment(segment.X1, segment.Y1, segment.X2, segment.Y2,
                Enum.TryParse<SegmentRole>(segment.Role, out var role) ? role : SegmentRole.Surface));
        }
        // Materials are renumbered from 1 in file order, so region MaterialIndex values keep
        // pointing at list positions.
        var materialNumber = 1;
        foreach (var material in file.Materials)
        {
            // A negative undrained strength increase is clamped to 0. An unknown kind becomes Soil
            // and an unknown strength model becomes Mohr.
            state.Materials.Add(new SoilLayer
            {
                Number = materialNumber++, Name = material.Name,
                Kind = Enum.TryParse<MaterialKind>(material.Kind, out var kind) ? kind : MaterialKind.Soil,
                UnitWeight = material.UnitWeight, SaturatedUnitWeight = material.SaturatedUnitWeight,
                Cohesion = material.Cohesion, FrictionAngle = material.FrictionAngle,
                UndrainedShearStrength = material.UndrainedShearStrength,
                UndrainedStrengthIncrease = Math.Max(0.0, material.UndrainedStrengthIncrease),
                StrengthModel = Enum.TryParse<StrengthModel>(material.StrengthModel, out var sm) ? sm : StrengthModel.Mohr,
                IsImpenetrable = material.IsImpenetrable, ArgbColor = material.ArgbColor,
                ElasticModulusMpa = material.ElasticModulusMpa, PoissonRatio = material.PoissonRatio,
                OedometricModulusMpa = material.OedometricModulusMpa
            });
        }
        var loadNumber = 1;
        state.LineLoads.Clear();
        foreach (var stored in file.LineLoads)
        {
            var s = new Surcharge { Number = stored.Number, Name = stored.Name, Active = stored.Active, TransferY = stored.TransferY, RijitTemel = stored.RijitTemel };
            // Only the shorter of the X and Q lists is used. With 3 X values and 2 Q values, two
            // points are built and the extra X is dropped.
            for (int k = Math.Min(stored.X.Count, stored.Q.Count), i = 0; i < k; i++)
            {
                s.Points.Add(new SurchargePoint(stored.X[i], stored.Q[i]));
            }
            // Called once the point list is complete, so the load's other fields are derived from
            // the loaded points.
            s.SyncFromPoints();
            state.LineLoads.Add(s);
        }
        // Supports are numbered 1, 2, … in file order using the counter declared above; stored
        // numbers are not read. An unknown kind falls back to GroutInjection.
        foreach (var stored in file.Anchors)
        {
            // the passive flag is derived from the loaded kind
            var resolvedKind = Enum.TryParse<SupportKind>(stored.Kind, out var kind) ? kind : SupportKind.GroutInjection;
            var record = new Anchor
            {
                Number = loadNumber++, Name = stored.Name, Kind = resolvedKind,
                PassiveApplication = Anchor.TureGorePasifMi(resolvedKind), Active = stored.Active,
                HeadX = stored.HeadX, HeadY = stored.HeadY, AngleDeg = stored.AngleDeg,
                PointsLeft = stored.PointsLeft,
                FreeLength = stored.FreeLength, BondLength = stored.BondLength, DesignForce = stored.DesignForce,
                HorizontalSpacing = stored.HorizontalSpacing, ShearCapacity = stored.ShearCapacity,
                ShearAnchorageLength = stored.ShearAnchorageLength, BondResistancePerMetre = stored.BondResistancePerMetre,
                SubType = stored.SubType, MomentCapacity = stored.MomentCapacity, HingeSpacing = stored.HingeSpacing,
                Shear = stored.Shear?.Clone() ?? new ShearInputs()
            };
            state.Anchors.Add(record);
        }
        state.Seismic.Enabled = file.SeismicEnabled;
        state.Seismic.Sds = file.Sds;
        state.Seismic.St = file.St;
        state.Seismic.RoundCoefficients = file.RoundSeismicCoefficients;
        state.WaterUnitWeight = file.WaterUnitWeight;
        state.SizmaUAlani = file.SizmaUAlani;
        // the flag is honoured only when a vertex is stored too
        state.SizmaUAlaniniKullan = file.SizmaUAlaniniKullan && file.SizmaUAlani is not null;
        state.Settings.MinimumSliceCount = file.MinimumSliceCount;
        // A missing value becomes 0.5 and a negative one becomes 0; a stored -0.2 loads as 0.
        state.Settings.CuArtisiVarsayilan = Math.Max(0.0, file.CuArtisiVarsayilan ?? 0.5); // saves without the value get 0.5
        // A missing or unparsable term loads as Cu.
        state.Settings.KohezyonTerimi = file.KohezyonTerimi is not null && Enum.TryParse<CohezyonTerimi>(file.KohezyonTerimi, out var term) ? term : CohezyonTerimi.Cu;
        state.Settings.RequiredFactorStaticTemporary = file.RequiredFactorStatic;
        state.Settings.RequiredFactorSeismic = file.RequiredFactorSeismic;
        state.Search.ReportedCandidatesPerGenerator = file.ReportedCandidatesPerGenerator;
        state.ZeminCivisiGirdisiJson = file.SoilNailWizard ?? string.Empty; // pre-wizard saves → empty (modelled ground)
        state.Kaplama = file.RenvefenKaplama ?? new RenvefenKaplamaGirdisi();
        state.Asamalar.Clear();
        // Stages saved as null, which includes every autosave snapshot, leave the list empty.
        if (file.Asamalar is { Count: > 0 }) { state.Asamalar.AddRange(file.Asamalar); }
        state.GeriAnaliz = file.GeriAnaliz;
        state.SihirbazGirdisi = file.WizardSpec;
        // Point arrays with fewer than two coordinates, or null entries, are skipped; only the
        // first two coordinates are used.
        state.SihirbazZemini = file.WizardGround?.Where(p => p is { Length: >= 2 }).Select(p => new Pt(p[0], p[1])).ToList();
        state.PlanKaynagi = null;
        state.PlaxisAyarlari = file.PlaxisExport ?? new PlaxisAktarimAyarlari();
        // A missing or non-finite angle loads as 0; others are folded by KuzeyAcisiDuzelt, so -90
        // loads as 270.
        state.PlanKuzeyAcisi = file.PlanKuzeyAcisi is { } pka && double.IsFinite(pka) ? KuzeyAcisiDuzelt(pka) : 0.0;
        // Unlike most fields, basis and partial factors are only overwritten when the file
        // supplies a usable value; otherwise the workspace's current ones stay.
        if (Enum.TryParse<DesignBasis>(file.DesignBasis, out var basis)) { state.Settings.Basis = basis; }
        if (file.PartialFactors is not null) { state.Settings.Factors = file.PartialFactors; }
        // Copy, then Duzelt, then migration, in that order: the migration reads
        // ZeminCivisiGirdisiJson, which is set above.
        state.ZeminCivisiAyarlari = file.SoilNailSettings?.Kopya() ?? new ZeminCivisiAyarlari();
        state.ZeminCivisiAyarlari.Duzelt(); // a hand-edited file can carry any number
        state.ZeminCivisiAyarlari.SihirbazKaydindanGoc(state.ZeminCivisiGirdisiJson);
        // Must run after the segments are loaded and before the assignment loop, which looks
        // regions up in the rebuilt Graph.
        state.RebuildRegions();
        var assigned = 0;
        foreach (var assignment in file.Assignments)
        {
            // With no Graph, every assignment counts as unmatched. A point that lands in no region
            // is counted as well.
            var region = state.Graph?.RegionAt(assignment.X, assignment.Y);
            if (region is null) { assigned++; continue; }
            // An unknown kind name falls back to Material.
            region.Kind = Enum.TryParse<RegionKind>(assignment.Kind, out var kind) ? kind : RegionKind.Material;
            region.MaterialIndex = assignment.MaterialIndex;
            region.SurchargePressure = assignment.SurchargePressure;
        }
        state.SelectedMaterialIndex = state.Materials.Count > 0 ? 0 : -1;
        // Set last, so changes made by the assignment steps do not leave a freshly loaded project
        // marked as changed.
        state.IsDirty = false;
        return assigned;
    }
}
