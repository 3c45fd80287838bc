/*
 * Turns a model whose profile is a region profile into a PLAXIS 2D command script, one command per
 * line, or returns only blockers. The checks run first. A profile that is not a region profile, or
 * a graph with no regions, stops the call at once. Otherwise every used layer without stiffness
 * adds one blocker, and any blocker ends the call with no script. Commands then follow a fixed
 * order: soil contour, materials, polygons with their material, water level, anchors, line loads,
 * mesh and phases. Per-kind counters follow creation order, so later commands can name objects as
 * Polygon_n, Line_n and LineLoad_n.
 */
using System.Text;

namespace Renvefen.Core;

public static partial class PlaxisExport
{
    /// <summary>
    /// Kesitten PLAXIS 2D komut metni üretir: model sınırı, zemin malzemeleri, bölge poligonları ve
    /// malzeme atamaları, su seviyesi, destekler, çizgi yükleri, ağ ve evreler. Bölgesiz kesit ya da
    /// rijitliği eksik malzeme, engel olarak bildirilir ve metin üretilmez.
    /// </summary>
    public static PlaxisExportResult Build(SlopeModel model, PlaxisExportOptions options)
    {
        // Holds blockers and warnings; when a check fails, this object is returned with no script.
        var sonuc = new PlaxisExportResult();
        if (model.Profile is not RegionProfile profil || profil.Graph.Regions.Count == 0)
        {
            sonuc.Blockers.Add(Diagnostics.Pick("PLAXIS aktarımı kapalı bölgelerden kurulan kesit gerektirir.",
                "PLAXIS export needs a section built from closed regions."));
            return sonuc;
        }
        // Every layer yielded here gets its own blocker, so all missing-stiffness layers are
        // reported together rather than only the first.
        foreach (var eksik in LayersMissingStiffness(model, options.SoilModel))
            sonuc.Blockers.Add(string.Format(Diagnostics.Pick("{0}: elastisite modülü / Poisson oranı girilmemiş.",
                "{0}: elastic modulus / Poisson's ratio missing."), eksik.Name));
        if (sonuc.Blockers.Count > 0)
            return sonuc;

        var sb = new StringBuilder();
        int komut = 0;
        // C writes a real command and counts it toward CommandCount. D writes a "# " comment line
        // only when comments are enabled; the text passes through ToAscii first, and comment lines
        // are not counted.
        void C(string satir) { sb.AppendLine(satir); komut++; }
        void D(string satir) { if (options.IncludeComments) sb.AppendLine("# " + ToAscii(satir)); }

        var kullanilan = UsedSoilLayers(model);
        var adlar = UniqueLayerNames(kullanilan);
        // Ignored regions and regions with fewer than three points are left out of both the bounds
        // and the polygon list.
        var bolgeler = profil.Graph.Regions.Where(r => r.Kind != RegionKind.Ignored && r.Points.Count >= 3).ToList();
        double minX = bolgeler.Min(r => r.MinX), maxX = bolgeler.Max(r => r.MaxX);
        double minY = bolgeler.Min(r => r.MinY), maxY = bolgeler.Max(r => r.MaxY);

        D(options.Title);
        // The contour is the bounding box of the kept regions; for example, regions spanning x 0
        // to 40 and y −10 to 15 give a rectangle from (0, −10) to (40, 15).
        C($"SoilContour.initializerectangular {Num(minX)} {Num(minY)} {Num(maxX)} {Num(maxY)}");

        D(Diagnostics.Pick("Malzemeler", "Materials"));
        foreach (var l in kullanilan)
        {
            // Moduli are converted from MPa to kPa, so 20 MPa becomes 20000. The oedometric
            // modulus is used only with soil model 3 and a positive value. Poisson's ratio falls
            // back to the export default, and saturated weight falls back to the unsaturated
            // weight.
            double eKpa = options.SoilModel == 3 && l.OedometricModulusMpa > 1e-9 ? l.OedometricModulusMpa * 1000.0 : l.ElasticModulusMpa * 1000.0;
            double nu = l.HasPoissonRatio ? l.PoissonRatio : SoilLayer.VarsayilanPoissonExport;
            double gSat = l.SaturatedUnitWeight > 1e-9 ? l.SaturatedUnitWeight : l.UnitWeight;
            // An undrained layer is exported with drainage type 2, its undrained shear strength as
            // cref and φ = 0. Every other strength model is written with drainage type 0 and its
            // cohesion and friction angle.
            bool drenajsiz = l.StrengthModel == StrengthModel.Undrained;
            // A retaining structure's body is linear elastic (SoilModel 1).
            C($"soilmat \"Identification\" \"{adlar[l]}\" \"SoilModel\" {(l.Kind == MaterialKind.RetainingStructure ? 1 : options.SoilModel)} \"DrainageType\" {(drenajsiz ? 2 : 0)} " +
              $"\"gammaUnsat\" {Num(l.UnitWeight)} \"gammaSat\" {Num(gSat)} \"Eref\" {Num(eKpa)} \"nu\" {Num(nu)} " +
              $"\"cref\" {Num(drenajsiz ? l.UndrainedShearStrength : l.Cohesion)} \"phi\" {Num(drenajsiz ? 0 : l.FrictionAngle)} \"psi\" {Num(l.DilatancyForExport())}");
        }

        D(Diagnostics.Pick("Bölgeler", "Regions"));
        var zeminBolgeleri = bolgeler.Where(r => RegionProfile.IsSoilKind(r.Kind)).ToList();
        int poligon = 0;
        foreach (var r in bolgeler)
        {
            // A material index outside the material list counts as no material, and the region
            // then takes the nearest used soil layer instead.
            SoilLayer? malzeme = r.MaterialIndex >= 0 && r.MaterialIndex < profil.Materials.Count ? profil.Materials[r.MaterialIndex] : null;
            // Structure regions are skipped before the counter moves, so when walls are exported
            // as plates the polygon numbers stay in step with the polygons actually written.
            if (r.Kind == RegionKind.Structure && options.RetainingAsPlate)
                continue;
            if (malzeme == null || !adlar.ContainsKey(malzeme))
                malzeme = NearestSoilLayer(r, zeminBolgeleri, profil, kullanilan);
            // The counter is raised before the command, so the first polygon is Polygon_1; the
            // warning for a region without material uses the same number.
            poligon++;
            C($"polygon {PolygonCoordinates(r)}");
            if (malzeme != null && adlar.TryGetValue(malzeme, out string? ad))
                C($"setmaterial Polygon_{poligon} {ad}");
            else
                sonuc.Warnings.Add(string.Format(Diagnostics.Pick("Bölge {0} için zemin malzemesi bulunamadı.", "No soil material found for region {0}."), poligon));
        }

        // Water is written only when the option is on, water is enabled and the level line has at
        // least two points.
        if (options.IncludeWater && model.Water.Enabled && model.Water.Level.Count >= 2)
        {
            D(Diagnostics.Pick("Yeraltı suyu", "Groundwater"));
            C("waterlevel " + string.Join(" ", model.Water.Level.Points.Select(p => $"({Num(p.X)}, {Num(p.Y)})")));
            C($"set {WaterLevelName}.Name \"{WaterLevelName}\"");
        }

        if (options.IncludeSupports)
        {
            int cizgi = 0;
            // Only active anchors with a positive total length become lines, numbered Line_1,
            // Line_2 and so on in that filtered order.
            foreach (var a in model.Anchors.Where(a => a.Active && a.TotalLength > 1e-9))
            {
                cizgi++;
                var uc = a.Tip();
                D(a.Name);
                C($"line ({Num(a.HeadX)}, {Num(a.HeadY)}) ({Num(uc.X)}, {Num(uc.Y)})");
                // Anchor properties are written through C, so they count as commands.
                WriteAnchor(C, C, $"Line_{cizgi}", a);
                // The axial stiffness is set only for anchors with a positive design force that
                // are not applied passively.
                if (a.DesignForce > 0 && !a.PassiveApplication)
                    C($"set Line_{cizgi}.EA {Num(AnchorStiffness(a))}");
            }
        }

        if (options.IncludeLoads)
        {
            int yuk = 0;
            // Surcharges of zero width are skipped, and the skipped ones do not use up a LineLoad
            // number.
            foreach (var s in model.Surcharges.Where(s => s.Active && Math.Abs(s.EndX - s.StartX) > 1e-9))
            {
                yuk++;
                // A finite transfer level is used for both ends. Otherwise each end sits on the
                // ground surface at its own x, so a load on a slope gets a sloped line.
                double y1 = double.IsFinite(s.TransferY) ? s.TransferY : model.GroundSurface.YAt(s.StartX);
                double y2 = double.IsFinite(s.TransferY) ? s.TransferY : model.GroundSurface.YAt(s.EndX);
                C($"lineload ({Num(s.StartX)}, {Num(y1)}) ({Num(s.EndX)}, {Num(y2)})");
                // Pressures are negated. A surcharge of Q1 = 10 is written as qy_start −10, so the
                // load acts in the −y direction.
                C($"set LineLoad_{yuk}_1.qy_start {Num(-s.Q1)}");
                C($"set LineLoad_{yuk}_1.qy_end {Num(-s.Q2)}");
            }
        }

        // The mesh command is written whether or not phases are included.
        C($"mesh {Num(options.MeshCoarseness)}");
        if (options.IncludePhases)
        {
            D(Diagnostics.Pick("Evreler", "Phases"));
            // Each set command names the phase that the phase command just before it is expected
            // to create: Phase_1 is a plastic calculation and Phase_2 a safety calculation.
            C("phase InitialPhase");
            C("set Phase_1.DeformCalcType \"Plastic\"");
            C("phase Phase_1");
            C("set Phase_2.DeformCalcType \"Safety\"");
        }

        string metin = sb.ToString();
        // The preview is the first 40 lines of the script, split on '\n', with any trailing '\r'
        // removed and joined again with the platform newline.
        var onizleme = string.Join(Environment.NewLine, metin.Split('\n').Take(40).Select(s => s.TrimEnd('\r')));
        // A fresh result carries the script. Only warnings are copied over, because the blocker
        // list is always empty by this point.
        var tam = new PlaxisExportResult { Script = metin, Preview = onizleme, CommandCount = komut };
        tam.Warnings.AddRange(sonuc.Warnings);
        return tam;
    }
}
