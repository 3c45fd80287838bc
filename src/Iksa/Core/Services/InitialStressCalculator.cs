/*
 * Builds the initial lateral and vertical stress state on both sides of an embedded retaining wall
 * and passes it to the structural spring solver. Calculate first checks the inputs and gathers
 * warnings. It then works out the seismic factors, the layer depth intervals, the excavation-side
 * surface depth and a merged depth mesh, and computes a StressNodeResult at every mesh depth for
 * the retained side and for the excavation side through CalculateStressNode.
 * ApplyWallNodeModelSettings then evaluates a node at the midpoint of each mesh segment to give
 * every node a tributary height and a lumped spring stiffness. The two node lists, the support
 * springs and the wall section are assembled and solved, and the warnings collected along the way
 * are returned with the result.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Balanstan sonraki esnek duvar Winkler analizi icin tam ofsetli, vektorel baslangic gerilmeleri.
/// </summary>
public static class InitialStressCalculator
{
    /// <summary>
    /// Multiplier on the pile diameter or soldier profile width in GomuluBolgeGenislikOrani: the
    /// acting width below the embedment start is three openings, capped at the spacing.
    /// </summary>
    public const double GomuluBolgeGenislikKatsayisi = 3d;
    /// <summary>
    /// Unit weight of water in kN/m3. It is used for hydrostatic and hydrodynamic pore pressure,
    /// water above the surface, submerged unit weight and water-filled tension cracks.
    /// </summary>
    public const double WaterUnitWeight = 9.807;
    /// <summary>
    /// Absolute tolerance, in metres or kPa, for every depth and stress comparison in this class.
    /// </summary>
    private const double Tolerance = 1e-9;

    /// <summary>
    /// Returns the fraction of a one-metre width that acts below the embedment start. Node
    /// pressures and node springs in that zone are scaled by this fraction.
    /// </summary>
    public static double GomuluBolgeGenislikOrani(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);
        // Wall types other than bored pile and Berlin walls count as continuous and get no
        // reduction.
        if (section.WallType is not (WallType.BoredPileWall or WallType.BerlinWall))
            return 1d;
        // The opening is the pile diameter, or the width of the soldier profile found by a
        // case-insensitive name match in the library. The width falls back to 0.30 when the name
        // is not found. Either value is floored at 0.05.
        var aciklik = section.WallType switch
        {
            WallType.BoredPileWall => Math.Max(0.05, section.Wall.PileDiameter),
            WallType.BerlinWall => Math.Max(
                0.05,
                EngineeringLibrary.SoldierProfileSections
                    .FirstOrDefault(x => string.Equals(
                        x.Name,
                        section.Wall.SoldierProfile,
                        StringComparison.OrdinalIgnoreCase))?.Width ?? 0.30),
            _ => 1d,
        };
        // The spacing is floored at 1e-6 so the division below never divides by zero. Berlin walls
        // read SoldierSpacing and bored piles read PileSpacing.
        var aralik = Math.Max(
            1e-6,
            section.WallType == WallType.BerlinWall
                ? section.Wall.SoldierSpacing
                : section.Wall.PileSpacing);
        // Example: 0.8 m piles at 1.5 m spacing give min(2.4, 1.5) / 1.5 = 1. A 0.30 m profile at
        // 2.0 m spacing gives 0.9 / 2.0 = 0.45.
        return Math.Clamp(Math.Min(GomuluBolgeGenislikKatsayisi * aciklik, aralik) / aralik, 0d, 1d);
    }

    /// <param name="khOverride">
    /// Sismik dinamik basinc artisi icin dusey ivmenin uygulandigi yatay sismik katsayi.
    /// Tekil sisme icin belirtilmezse saha Kh degeri kullanılır.
    /// </param>
    public static InitialStressAnalysisResult Calculate(
        ProjectModel project,
        ShoringSection section,
        ConstructionStage? stage = null,
        IReadOnlyList<WallNodeSolution>? previousStageNodes = null,
        bool referenceState = false,
        double? khOverride = null,
        double? kvOverride = null,
        bool ignoreSurcharge = false)
    {
        // The steps run in a fixed order. Input warnings come first, then the surface depth and
        // mesh, then the node stresses on both sides, then the spring distribution, the assembly,
        // the solve and the displacement check. Each later step consumes the lists the earlier
        // steps built.
        ArgumentNullException.ThrowIfNull(project);
        // The ordered list collects the top-level messages. Per-node messages go into the ordinal
        // set on the next lines, so a message raised at many nodes and midpoints with the same
        // text appears once. That set is appended after the solver's warnings.
        var warnings = new List<string>();
        // Each override replaces only its own factor, so Kh can be overridden while the site Kv is
        // kept, and the other way round.
        var seismicFactors = SeismicDesignFactors.KhFor(project, section);
        var kh = khOverride ?? seismicFactors.Kh;
        var kv = kvOverride ?? seismicFactors.Kv;
        var nodeWarnings = new HashSet<string>(StringComparer.Ordinal);
        // A negative wall height is treated as zero. A zero height leads to a single mesh node at
        // depth 0.
        var wallHeight = Math.Max(0d, section.Wall.Height);

        if (wallHeight <= Tolerance) warnings.Add("Duvar toplam yuksekligi 0 m. Karot boy uzunluklari ve duvar boyutu hesap modeline girilmelidir.");
        // The mesh interval is clamped to 0.01–1.0 m, and a warning is raised only when clamping
        // changed it. For example, an input of 2.0 m is meshed at 1.0 m.
        var meshInterval = Math.Clamp(project.AnalysisOptions.MeshInterval, 0.01, 1.0);
        if (Math.Abs(meshInterval - project.AnalysisOptions.MeshInterval) > Tolerance)
            warnings.Add(Dil.C("Mesh araligi analiz sinirina cekildi. Hesap araligi: {0:0.###} m.", meshInterval));

        // The intervals stack the section's layers from depth 0 downward. Their last bottom is
        // compared with the wall height to flag soil that ends above the toe.
        var layers = GenerateLayerIntervals(project.SoilFor(section));
        var layerDepth = layers.Count == 0 ? 0d : layers[^1].BottomDepth;
        if (layers.Count == 0)
            warnings.Add("Zemin tabakasi tanimli degil. Baslangic gerilmeleri hesaplanamadi.");
        else if (layerDepth + Tolerance < wallHeight)
            warnings.Add(Dil.C("Zemin tabakalari {0:0.##} m derinlige kadar tanimli. Duvar boyu {1:0.##} m'dir.", layerDepth, wallHeight));

        // These surcharge, water and crack checks only add warnings; none of them changes the
        // computed values.
        if (section.Surcharges.Any(x => x.Active) && section.Excavation.GroundGeometry != GroundGeometry.Horizontal)
            warnings.Add("Arazide yuzey yuku varken yonlendirilmis uzaklik artik duvar cephesinde olmayabilir. Renvefen ile tam uzanti kat, emniyet ve sismik hesaplari ayrica kontrol edilmelidir.");
        if (section.Surcharges.Any(x => x.Active && x.Load < 0.0))
            warnings.Add("Negatif yuk degeri girildi. Uygulama yuku aktif basincini azalttigi icin tamamlayici Renvefen karsilastirmasi gerekir.");
        if (section.Surcharges.Any(x => x.Active && x.Type == SurchargeType.Strip && x.Width <= 0.0))
            warnings.Add("Serit yukun genisligi 0 m. Yukun tamami duvar cephesinde varsayilmistir; Renvefen girdisi kontrol edilmelidir.");
        if (section.Surcharges.Any(x => x.Active
            && (x.Type is SurchargeType.Line or SurchargeType.Point)
            && x.DistanceFromWall <= 0.0))
            warnings.Add("Cizgi veya nokta yukun duvara uzakligi 0 m. Basinc duvarda sonsuz/cok buyuk cikacagi icin Renvefen'de varsayilan uzaklik, izle, kat sonucu, yer degistirme ve kantilever/ankraj tepkileri ayrica kontrol edilmelidir.");
        if (section.Excavation.HasGroundwater && section.Excavation.WaterDiagram == WaterDiagramType.Hydrodynamic)
            warnings.Add("Hidrodinamik su diyagrami girildi. Drenajsiz kohezyon ve sismik hidrodinamik basıncı aynı anda auto-stack etmemek icin sonuc tablosu konkav \"verev dik\"/Dunham-Varvesevsky artımı olarak güncellenir; referans boyutlandırma NAVFAC/D.Sorbaya da izlenmelidir.");
        if (section.Excavation.TensionCrackEnabled)
            warnings.Add(section.Excavation.FillTensionCrackWithWater
                ? "Cekme catlakları suyla dolu modunda aktif cephe sadece su basıncına indirgenir; dolgu aktif basinci görünür kalır ve emniyet karsilastirmasi gerekir."
                : "Cekme catlagi modelinde sadece aktif kuvvet birim kohezyon kadar azaltilir; catlagin su veya suyla dolu sayilip sayilmayacagi ek karsilastirma gerektirir.");

        // A stage's own IsSeismicCheck decides seismic mode. The project-wide earthquake switch is
        // used only when no stage is given.
        var isSeismic = stage?.IsSeismicCheck ?? project.AnalysisOptions.EarthquakeEnabled;
        if (isSeismic)
        {
            warnings.Add(Dil.C("Sismik dinamik basinc, zeminin seyrek (Ohsaki/Steedman) tepki iviyla (Kh: {0}, Kv: {1}) MEVCUT ETABKS (Whitman ve Lui) bolgelerinde Winkler Modelinin L'Nolarına artış uygulandı. ", kh, kv) + seismicFactors.Basis);
            warnings.Add("Sismik Etkiler Altinda Ankraj Inhanlarının Oturması dolayısıyla teorik ön yük ek olarak duvar ve ankraja oturma kadar içe uygulanır.");
        }

        // Sums only active surface-type loads, with negative loads clipped to zero. The value is
        // only reported in the result; node stresses take their surcharge from
        // SurchargeInfluenceCalculator instead.
        double totalSurchargeAtSurface = section.Surcharges
            .Where(x => x.Active && x.Type == SurchargeType.Surface)
            .Sum(x => Math.Max(0, x.Load));

        // Uses the stage's excavation depth when a stage is given, and the section's excavation
        // height otherwise. The result is then adjusted for benched or sloped excavation geometry.
        var excavationDepthForSeed = CalculateExcavationSideSurfaceDepth(project, section, stage?.ExcavationDepth, warnings);
        
        if (excavationDepthForSeed >= wallHeight - Tolerance && wallHeight > Tolerance)
            warnings.Add(Dil.C("Kazı yönü yüzeyi ({0:0.##} m) duvar yüksekliğine ({1:0.##} m) eşit/yakın. Bulunduğu aşamanın yaratılmasından veya tekil hesaplamadan kaynaklanan [KazıTerazSor] hatasıyla karşılaşılmıştır, hesap zeminden aktarılmıştır.", excavationDepthForSeed, wallHeight));

        var wallSection = WallSectionCalculator.Calculate(project, section);
        if (wallSection.FlexuralRigidityPerMeter <= Tolerance)
            warnings.Add("Duvar bölüm atalet momenti sıfır. Serbest açıklık/zihinsel aksiyon adımları eğrilik tahminlerinde divisiondan kaçınmak için n=1 ataçlandı.");

        // With a stage, only anchors and struts whose numbers appear in the stage's active lists
        // become support springs. Without a stage, every support is used.
        var activeAnchors = stage == null ? section.Anchors : section.Anchors.Where(a => stage.ActiveAnchorNumbers.Contains(a.Number)).ToList();
        var activeStruts = stage == null ? section.Struts : section.Struts.Where(s => stage.ActiveStrutNumbers.Contains(s.Number)).ToList();

        var supportSprings = SupportSpringCalculator.Calculate(project, section, activeAnchors, activeStruts);
        warnings.AddRange(supportSprings.Warnings);

        // With a stage at zero excavation depth, or when the caller asks, the retained side gets no
        // surcharge.
        var useLateralPressure = !ignoreSurcharge && (stage == null || stage.ExcavationDepth > Tolerance);
        // The mesh uses the seeded surface depth so that a node falls exactly on the
        // excavation-side surface.
        var zValues = GenerateMeshDepths(project, section, layers, wallHeight, meshInterval, excavationDepthForSeed);
        // Floored at 0.01 m; it feeds only the Ou surcharge formulas, which take a height
        // argument.
        var excavationHeight = Math.Max(0.01, section.Excavation.Height);
        // Retained-side nodes are measured from the ground surface at depth 0 and use the back
        // water level. Crack-water replacement is tied to the surcharge flag. Passing the seeded
        // surface depth as excavationLevel starts the embedment width reduction and the crack
        // check limit there.
        var retainedSide = zValues.Select((z, i) => CalculateStressNode(
                project, section, layers, wallSection,
                i + 1, z, WallSoilSide.Retained, 0d,
                section.Excavation.BackWaterDepth, useLateralPressure,
                nodeWarnings,
                isSeismic: isSeismic,
                applyWaterFilledCrack: useLateralPressure,
                excavationLevel: excavationDepthForSeed,
                excavationHeight: excavationHeight,
                kh: kh, kv: kv))
            .ToList();
        // Excavation-side nodes start at the seeded surface depth, use the front water level and
        // never carry surcharge. The MaxValue excavationLevel is a sentinel, so the seepage level
        // and embedment start come from surfaceDepth inside CalculateStressNode.
        var excavationSide = zValues.Select((z, i) => CalculateStressNode(
                project, section, layers, wallSection,
                i + 1, z, WallSoilSide.Excavation, excavationDepthForSeed,
                section.Excavation.FrontWaterDepth, false,
                nodeWarnings,
                isSeismic: isSeismic,
                applyWaterFilledCrack: true,
                excavationLevel: double.MaxValue,
                excavationHeight: excavationHeight,
                kh: kh, kv: kv))
            .ToList();
        // The second pass fills TributaryHeight and NodalSpringStiffness from midpoint nodes.
        // Those midpoint nodes are always computed without seismic effects.
        retainedSide = ApplyWallNodeModelSettings(
            project, section, layers, wallSection, retainedSide,
            WallSoilSide.Retained, 0d, section.Excavation.BackWaterDepth,
            useLateralPressure, nodeWarnings, excavationHeight, excavationDepthForSeed);
        excavationSide = ApplyWallNodeModelSettings(
            project, section, layers, wallSection, excavationSide,
            WallSoilSide.Excavation, excavationDepthForSeed,
            section.Excavation.FrontWaterDepth, false, nodeWarnings,
            excavationHeight, double.MaxValue);
        // previousStageNodes is passed through unchanged to both the assembly and the solver.
        // referenceState reaches only the solver.
        var assembly = StructuralAssemblyCalculator.Assemble(
            project, wallSection, retainedSide, excavationSide, supportSprings, previousStageNodes);
        warnings.AddRange(assembly.Warnings);
        var structural = WallSpringSolver.Solve(
            project, section, wallSection,
            retainedSide, excavationSide, assembly, previousStageNodes,
            referenceState);
        warnings.AddRange(structural.Warnings);

        // A solve that does not converge does not stop the analysis; the result is still returned,
        // with the solver status appended to a warning.
        if (!structural.Converged)
            warnings.Add("Baslangic gerilmesi adimi yapisal denge iterasyonunda yakinsamadi. " + structural.Status);
        warnings.AddRange(nodeWarnings);
        // The ratio uses the section's full excavation height, not the stage depth or the floored
        // excavationHeight. The check is skipped when the height or the maximum displacement is
        // effectively zero.
        var excavationHeightForDisplacement = section.Excavation.Height;
        if (excavationHeightForDisplacement > Tolerance && structural.MaximumDisplacement > 1e-12)
        {
            // With a manual limit both ratios come from the options; otherwise the warning ratio
            // is 60 % of the computed limit. Example: limit 0.005 gives a warning ratio of 0.003.
            // With H = 10 m, Δ = 0.04 m gives 0.004, which raises the warning. Δ = 0.06 m gives
            // 0.006, which is critical and reports H/Δ = 166.7 against 200.
            var displacementLimitRatio = project.AnalysisOptions.ManualDisplacementLimit
                ? project.AnalysisOptions.DisplacementLimitRatio
                : SeismicDesignFactors.CalculateDisplacementLimit(project, section).Ratio;
            var displacementWarningRatio = project.AnalysisOptions.ManualDisplacementLimit
                ? project.AnalysisOptions.DisplacementWarningRatio
                : displacementLimitRatio * 0.6;
            var displacementRatio = structural.MaximumDisplacement / excavationHeightForDisplacement;
            if (displacementRatio > displacementLimitRatio)
            {
                warnings.Add(Dil.C(
                    "Winkler yer değiştirme oranı {0:0.##} mm ile kritiktir " +
                    "(Kazı Derinliği/Δ = {1:0.###} < {2:0.###}). " +
                    "Duvar aşırı esnek/deforme olmaktadır.",
                    structural.MaximumDisplacement * 1000d,
                    excavationHeightForDisplacement / structural.MaximumDisplacement,
                    1d / displacementLimitRatio));
            }
            else if (displacementRatio > displacementWarningRatio)
            {
                warnings.Add(Dil.C("Winkler yer değiştirme oranı {0:0.##} mm'ye ulaşmıştır " +
                    "(Kazı Derinliği/Δ = {1:0.###}).",
                    structural.MaximumDisplacement * 1000d,
                    excavationHeightForDisplacement / structural.MaximumDisplacement,
                    1d / displacementWarningRatio));
            }
        }

        // The result carries the clamped mesh interval, the seeded surface depth and the shared
        // warnings list, so callers see every message raised above.
        return new InitialStressAnalysisResult
        {
            MeshInterval = meshInterval,
            WallHeight = wallHeight,
            ExcavationSideSurfaceDepth = excavationDepthForSeed,
            UniformSurfaceSurcharge = totalSurchargeAtSurface,
            WallSection = wallSection,
            LayerIntervals = layers,
            RetainedSide = retainedSide,
            ExcavationSide = excavationSide,
            SupportSprings = supportSprings,
            StructuralAssembly = assembly,
            WallSpringSolution = structural,
            Warnings = warnings
        };
    }

    /// <summary>
    /// Lays the layers out end to end from depth 0 in list order. Layers of zero or negative
    /// thickness are skipped, so the intervals are contiguous with no gaps. Example: thicknesses 3,
    /// 0 and 5 give the intervals 0–3 and 3–8.
    /// </summary>
    internal static List<SoilLayerInterval> GenerateLayerIntervals(IReadOnlyList<SoilLayer> layers)
    {
        var intervals = new List<SoilLayerInterval>();
        double top = 0;
        foreach (var layer in layers)
        {
            var thickness = Math.Max(0, layer.Thickness);
            if (thickness <= Tolerance) continue;
            var bottom = top + thickness;
            intervals.Add(new SoilLayerInterval(layer.Number, layer.Name, top, bottom, layer));
            top = bottom;
        }
        return intervals;
    }

    /// <summary>
    /// Builds the node depths as a regular grid plus breakpoints at layer boundaries, the
    /// excavation-side surface, the water levels (only when there is groundwater) and every anchor
    /// and strut depth. Anchors and struts are taken from the whole section, not only the stage's
    /// active ones.
    /// </summary>
    private static List<double> GenerateMeshDepths(
        ProjectModel project,
        ShoringSection section,
        IReadOnlyList<SoilLayerInterval> layers,
        double wallHeight,
        double interval,
        double excavationSideSurfaceDepth)
    {
        if (wallHeight <= Tolerance) return [0.0];
        var result = new List<double> { 0.0 };
        // The loop stops short of the wall height so the toe is added once explicitly. Rounding to
        // 10 decimals removes the floating drift of repeated addition so that Distinct can merge
        // equal depths. Example: a 2.5 m wall at 1.0 m gives 0, 1, 2, 2.5.
        for (var z = interval; z < wallHeight - Tolerance; z += interval)
            result.Add(Math.Round(z, 10));
        result.Add(wallHeight);

        foreach (var layer in layers)
        {
            result.Add(layer.TopDepth);
            result.Add(layer.BottomDepth);
        }

        result.Add(excavationSideSurfaceDepth);
        if (section.Excavation.HasGroundwater)
        {
            result.Add(section.Excavation.BackWaterDepth);
            result.Add(section.Excavation.FrontWaterDepth);
        }

        result.AddRange(section.Anchors.Select(a => a.Depth));
        result.AddRange(section.Struts.Select(s => s.Depth));

        // Breakpoints outside 0 to the wall height are dropped, with tolerance; for example, an
        // anchor at 12 m on a 10 m wall is dropped. The rest are clamped, rounded so
        // near-duplicates merge, deduplicated and sorted ascending.
        return result.Where(v => v >= -Tolerance && v <= wallHeight + Tolerance)
            .Select(v => Math.Round(Math.Clamp(v, 0, wallHeight), 10))
            .Distinct()
            .OrderBy(v => v)
            .ToList();
    }

    /// <summary>
    /// Called only for sloped excavations. Returns the depth by which the excavation-side surface
    /// is raised, and gives 0 when there is no bench height or no excavation depth.
    /// </summary>
    private static double CalculateSafeBenchSlopeDepth(
        ProjectModel project,
        ShoringSection section,
        double excavationDepth,
        ICollection<string>? warnings = null)
    {
        var benchHeight = Math.Max(0d, section.Excavation.BenchHeight);
        var benchWidth = Math.Max(0d, section.Excavation.BenchWidth);
        var secondWidth = Math.Max(0d, section.Excavation.ExcavationSecondWidth);
        if (benchHeight <= Tolerance) return 0d;
        if (excavationDepth <= Tolerance) return 0d;

        // The friction angle is that of the layer at the excavation depth, defaulting to 30° and
        // clamped to 1–60° to keep the tangents finite.
        var phi = Math.Clamp(LayerAtDepth(project, section, excavationDepth)?.FrictionAngle ?? 30d, 1d, 60d);
        var phiRadians = phi * Math.PI / 180d;
        // Only the part of the bench that stands at the friction angle counts. Example: a 2 m
        // high, 2 m wide bench at φ = 30° gives a stable height of 2 × tan 30° = 1.155 m, so the
        // effective height is 1.155 m and a warning reports a 45° bench slope.
        var stableHeight = benchWidth * Math.Tan(phiRadians);
        var effectiveHeight = Math.Min(benchHeight, stableHeight);
        if (effectiveHeight < benchHeight - 1e-6)
        {
            // A bench with no width reports a vertical 90° slope. Its stable height is then 0, so
            // the method returns 0 below.
            var slopeAngle = benchWidth > Tolerance ? Math.Atan2(benchHeight, benchWidth) * 180d / Math.PI : 90d;
            warnings?.Add(
                Dil.C("Kademe renvefen acisi {0:0.##} derece, icsel surtunme acisini ({1:0.##} derece) asiyor. ", slopeAngle, phi)
                + "Kademe yuksekliginin yalnizca duraylı kismi hesaba katildi. "
                + Dil.C("Kademe yuksekligi {0:0.##} m, duraylı yukseklik {1:0.##} m.", benchHeight, stableHeight));
        }

        if (effectiveHeight <= Tolerance) return 0d;

        var depthBelowBench = Math.Max(0d, excavationDepth - effectiveHeight);
        // The bench's effective height is scaled by how much of the wedge width tan(45° + φ/2) ×
        // (wall height − depth below bench) the bench and second widths cover. Continuing the
        // example with h = 6 m and a 10 m wall, the wedge width is 5.155 × 1.732 = 8.93 m. The
        // ratio is 2 / 8.93 = 0.224, the reduction is 0.26 m, and the surface sits at 5.74 m.
        var wedgeWidth = Math.Max(0d, section.Wall.Height - depthBelowBench) * Math.Tan(Math.PI / 4d + phiRadians / 2d);
        var availableWidth = benchWidth + secondWidth;
        var widthRatio = wedgeWidth > Tolerance ? Math.Clamp(availableWidth / wedgeWidth, 0d, 1d) : 0d;
        var reduction = effectiveHeight * widthRatio;
        if (widthRatio < 0.999999 && warnings != null)
            warnings.Add(Dil.C(
                "Pasif kama genisligi {0:0.##} m, kademe genisligi {1:0.##} m; oran {2:0.###}, hesaba katilan kademe derinligi {3:0.##} m.",
                wedgeWidth, availableWidth, widthRatio, reduction));
        return reduction;
    }

    /// <summary>
    /// Walks the soil in ascending Number order, adding thicknesses with negatives counted as zero,
    /// and returns the first layer whose cumulative bottom reaches the depth. Depths below all
    /// layers get the last layer; the result is null only when there is no soil.
    /// </summary>
    private static SoilLayer? LayerAtDepth(ProjectModel project, ShoringSection section, double depth)
    {
        var cumulative = 0d;
        foreach (var layer in project.SoilFor(section).OrderBy(x => x.Number))
        {
            cumulative += Math.Max(0d, layer.Thickness);
            if (depth <= cumulative + Tolerance) return layer;
        }
        return project.SoilFor(section).OrderBy(x => x.Number).LastOrDefault();
    }

    /// <summary>
    /// Gives a non-zero angle only for a descending-slope excavation. The slope is capped at the
    /// friction angle of the layer at the excavation height and at 60°. Example: a 40° slope in φ =
    /// 32° soil gives 32°.
    /// </summary>
    private static double ExcavationSideSlopeAngle(ProjectModel project, ShoringSection section)
    {
        if (section.Excavation.ExcavationGeometry != ExcavationGeometry.DescendingSlope) return 0d;
        var slope = Math.Max(0d, section.Excavation.ExcavationDownSlopeDegrees);
        if (slope <= Tolerance) return 0d;
        var phi = Math.Clamp(LayerAtDepth(project, section, section.Excavation.Height)?.FrictionAngle ?? 30d, 1d, 60d);
        return Math.Clamp(Math.Min(slope, phi), 0d, 60d);
    }

    /// <summary>
    /// The returned depth is where excavation-side soil begins. A benched excavation lowers it by
    /// the bench height, a sloped excavation raises it by CalculateSafeBenchSlopeDepth, and other
    /// geometries use the excavation depth as is. Example: h = 5 with a 1.5 m bench gives 6.5 for a
    /// benched excavation.
    /// </summary>
    internal static double CalculateExcavationSideSurfaceDepth(
        ProjectModel project,
        ShoringSection section,
        double? excavationDepth = null,
        ICollection<string>? warnings = null)
    {
        var h = Math.Max(0, excavationDepth ?? section.Excavation.Height);
        var maxDepth = section.Excavation.ExcavationGeometry switch
        {
            ExcavationGeometry.Benched => h + Math.Max(0, section.Excavation.BenchHeight),
            ExcavationGeometry.Sloped => Math.Max(0, h - CalculateSafeBenchSlopeDepth(project, section, h, warnings)),
            ExcavationGeometry.DescendingSlope => h,
            _ => h,
        };
        return maxDepth;
    }

    /// <summary>
    /// Returns an angle in degrees, used as the retained-side slope for double-bench ground. The
    /// angle grows with depth between two depths set by the horizontal offsets times tan(45° +
    /// φ/2). It is zero when the second length or the rise is negligible.
    /// </summary>
    private static double CalculateBenchConsumptionDepth(
        double z,
        double frictionAngleDegrees,
        double firstHorizontalLength,
        double secondHorizontalLength,
        double verticalRise,
        ISet<string> warnings)
    {
        if (secondHorizontalLength <= 1e-6 || verticalRise <= 1e-6)
            return 0d;

        // φ is floored at 0.1° so that the tangent stays positive.
        var phi = Math.Max(0.1, frictionAngleDegrees);
        var tanRankine = Math.Tan((45d + phi / 2d) * Math.PI / 180d);
        if (tanRankine <= 1e-9)
            return 0d;

        var offset = Math.Max(0d, firstHorizontalLength);
        var start = offset * tanRankine;
        var end = (offset + secondHorizontalLength) * tanRankine;
        // The full angle is atan(rise / second length), clamped to 0–60°. Example: φ = 30°, first
        // length 2 m, second length 3 m and rise 1.5 m give start 3.46 m, end 8.66 m and a full
        // angle of 26.57°.
        var mobilized = Math.Clamp(
            Math.Atan2(verticalRise, secondHorizontalLength) * 180d / Math.PI,
            0d,
            60d);

        if (z <= start) return 0d;
        if (z >= end) return mobilized;

        // Between the two depths the angle is interpolated linearly. At z = 6.06 m in the example
        // the ratio is 0.5, giving 13.28°. Only this interpolated branch adds a warning.
        var ratio = (z - start) / Math.Max(1e-9, end - start);
        var interpolated = mobilized * ratio;
        warnings.Add(Dil.C(@"Belirtilen t ali seviyeler icn ok {0:0.##} m - {1:0.##} m icinde ankastrumasi seyrek ali tabakaya satır doğru (Rankine) {2:0.##} lı eğimlilik.", start, end, mobilized));
        return interpolated;
    }

    /// <summary>
    /// Returns a critical height of 4c/γ · sinβ·cosφ / (1 − cos(β − φ)) divided by the actual slope
    /// height. It gives NaN for no height, 0 for no cohesion and +∞ when β is close to φ. Example:
    /// c = 10, γ = 18, β = 40° and φ = 30° give about 81 m, which is a ratio of 27 for a 3 m rise.
    /// </summary>
    private static double CalculateSlopeCriticalHeightRatio(double slopeAngleDegrees, SoilLayer layer, double slopeHeight)
    {
        if (slopeHeight <= 1e-6) return double.NaN;

        var cohesion = Math.Max(0d, layer.EffectiveCohesion);
        if (cohesion <= Tolerance) return 0d;

        var unitWeight = Math.Max(1e-6, layer.NaturalUnitWeight);
        var beta = slopeAngleDegrees * Math.PI / 180d;
        var phi = Math.Clamp(layer.FrictionAngle, 0d, 89d) * Math.PI / 180d;
        var denominator = 1d - Math.Cos(beta - phi);
        if (denominator <= Tolerance) return double.PositiveInfinity;

        return 4d * cohesion / unitWeight * (Math.Sin(beta) * Math.Cos(phi) / denominator) / slopeHeight;
    }

    /// <summary>
    /// The single-bench equivalent slope is atan(rise / first horizontal length), clamped to 0–60°.
    /// Example: a 2 m rise over 4 m gives 26.57°. A zero length gives 0. Either path adds a
    /// warning, which the set keeps once per distinct text.
    /// </summary>
    private static double CalculateSingleBenchEquivalentSlope(double verticalRise, double horizontalLength, ISet<string> warnings)
    {
        if (horizontalLength <= 1e-6)
        {
            warnings.Add(@"Formülize edilmis ölçülebilir doğal Rankine ve Coulomb (Kerisel-Absi) standart katsayıları geçerlidir (Ölçülmemiş su giriş altı hali).");
            return 0d;
        }

        var beta = Math.Atan2(Math.Max(0, verticalRise), horizontalLength) * 180d / Math.PI;
        warnings.Add(@"Rankine eski alabilir Ka hesabı, " + Dil.C(@"duvar ucu boyunca su oluşumundan dolayı varsayılmamış {0:0.00} derecelik katı eğim varmış veya verev gibi oluyor; standart Ka döngüsüne uygulanmıyor.", beta));
        return Math.Clamp(beta, 0, 60);
    }

    /// <summary>
    /// Computes one node's surcharge, pore pressure, vertical stresses, pressure coefficients,
    /// subgrade modulus and active, at-rest and passive pressures on one side of the wall. The
    /// active pressure is adjusted in a fixed order: Ou surcharge, minimum loading, seismic,
    /// water-filled crack and the embedment width ratio. The at-rest pressure is then held between
    /// the active and passive values.
    /// </summary>
    internal static StressNodeResult CalculateStressNode(
        ProjectModel project,
        ShoringSection section,
        IReadOnlyList<SoilLayerInterval> layers,
        WallSectionProperties wallSection,
        int nodeNumber,
        double depth,
        WallSoilSide side,
        double surfaceDepth,
        double waterDepth,
        bool applySurcharge,
        ISet<string> warnings,
        bool isSeismic = false,
        bool applyWaterFilledCrack = true,
        double excavationLevel = double.MaxValue,
        double excavationHeight = 0d,
        double kh = 0d,
        double kv = 0d,
        double? hydrodynamicToeDepth = null)
    {
        // Surcharge influence is evaluated at the depth below this side's surface. When surcharge
        // is off, every component is zero and there are no contributions.
        var surcharge = applySurcharge
            ? SurchargeInfluenceCalculator.CalculateAtDepth(section.Surcharges, Math.Max(0d, depth - surfaceDepth))
            : new SurchargeInfluenceSummary(0d, 0d, 0d, 0d, 0d, Array.Empty<SurchargeInfluenceResult>());
        var useOuMethod = project.AnalysisOptions.UseOuSurchargeMethod;
        var ouPressure = 0d;

        // The Ou method adds a horizontal pressure only on the retained side. It sums every active
        // non-surface load from that load's DepthFromTop downward.
        if (applySurcharge && useOuMethod && side == WallSoilSide.Retained)
        {
            var depthBelowSurface = Math.Max(0d, depth - surfaceDepth);
            var height = Math.Max(0.01, excavationHeight);
            foreach (var load in section.Surcharges.Where(x => x.Active && x.Type != SurchargeType.Surface))
            {
                if (depthBelowSurface < load.DepthFromTop - Tolerance) continue;
                var z = depthBelowSurface - load.DepthFromTop;
                // For z > 0.05 m, point and line pressures are capped at Ka·3Q/(2πz²) and
                // Ka·2q/(πz), and strip pressures are always capped at Ka·q. Example: a 20 kN/m
                // line load at z = 2 m with Ka = 1/3 is capped at 2.12 kPa. Outside the layers Ka
                // is +∞, so the Ou value stands.
                ouPressure += load.Type switch
                {
                    SurchargeType.Point => z > 0.05
                        ? Math.Min(
                            SurchargeInfluenceCalculator.PointHorizontalPressureOu(load.Load, load.DistanceFromWall, z, height),
                            RankineActiveCoefficientAt(layers, depth) * 3d * Math.Max(0d, load.Load) / (2d * Math.PI * z * z))
                        : SurchargeInfluenceCalculator.PointHorizontalPressureOu(load.Load, load.DistanceFromWall, z, height),
                    SurchargeType.Line => z > 0.05
                        ? Math.Min(
                            SurchargeInfluenceCalculator.LineHorizontalPressureOu(load.Load, load.DistanceFromWall, z, height),
                            RankineActiveCoefficientAt(layers, depth) * 2d * Math.Max(0d, load.Load) / (Math.PI * z))
                        : SurchargeInfluenceCalculator.LineHorizontalPressureOu(load.Load, load.DistanceFromWall, z, height),
                    SurchargeType.Strip => Math.Min(
                        SurchargeInfluenceCalculator.StripHorizontalPressureOu(load.Load, load.DistanceFromWall, load.Width, z, height),
                        RankineActiveCoefficientAt(layers, depth) * Math.Max(0d, load.Load)),
                    _ => 0d,
                };
            }
        }

        var hasWater = section.Excavation.HasGroundwater;
        var waterNote = string.Empty;
        var hydrodynamic = hasWater && section.Excavation.WaterDiagram == WaterDiagramType.Hydrodynamic;
        double porePressure;
        // On the excavation side under the hydrodynamic diagram, pore pressure rises linearly from
        // 0 at the front water level to γw·(toe − back water depth) at the toe. Example: toe 12 m,
        // back water 2 m and front water 6 m give 98.07 kPa at the toe and 49.0 kPa at 9 m.
        if (side == WallSoilSide.Excavation && hydrodynamic)
        {
            var toeDepth = hydrodynamicToeDepth ?? section.Wall.Height;
            var backWaterDepth = section.Excavation.BackWaterDepth;
            var toePressure = WaterUnitWeight * Math.Max(0d, toeDepth - backWaterDepth);
            if (depth <= waterDepth)
            {
                porePressure = 0d;
            }
            else
            {
                // The span is floored at 1 mm so that a water level at the toe does not divide by
                // zero.
                var span = Math.Max(0.001, toeDepth - waterDepth);
                porePressure = toePressure * (depth - waterDepth) / span;
            }
            waterNote = Dil.C(
                "Hidrodinamik su diyagrami: uc basinci {0:0.##} kPa, uc derinligi {1:0.##} m, su seviyesi {2:0.##} m.",
                toePressure, toeDepth, waterDepth);
        }
        else
        {
            // Hydrostatic otherwise: γw times the depth below this side's water level. For
            // example, 2 m below it gives 19.6 kPa.
            porePressure = hasWater && depth > waterDepth ? WaterUnitWeight * (depth - waterDepth) : 0d;
            if (hasWater)
            {
                var sideName = side == WallSoilSide.Retained ? "arka taraf" : "kazi tarafi";
                waterNote = depth > waterDepth
                    ? Dil.C("Su seviyesi {0:0.##} m; {2} su basinci {1:0.##} kPa (gamma_w = {3:0.###} kN/m3).",
                        waterDepth, porePressure, sideName, WaterUnitWeight)
                    : Dil.C("{0}{1} su seviyesi {2:0.##} m; bu derinlikte su basinci yok.",
                        char.ToUpper(sideName[0]), sideName[1..], waterDepth);
            }
        }

        // The excavation side passes its surface depth as the seepage level. The retained side
        // passes excavationLevel, or null when that holds the MaxValue sentinel. When
        // SizmaSuBasinci.U returns true, its pressure and note replace the values above.
        double? seepageLevel = side == WallSoilSide.Excavation
            ? surfaceDepth
            : excavationLevel < double.MaxValue / 2d ? excavationLevel : null;
        if (SizmaSuBasinci.U(section, side, depth, seepageLevel, WaterUnitWeight, out var seepagePressure, out var seepageNote))
        {
            porePressure = seepagePressure;
            waterNote = seepageNote;
        }

        // Above this side's surface there is no soil. Total vertical stress equals pore pressure,
        // effective stress is zero, and no coefficients or lateral pressures are set.
        if (depth + Tolerance < surfaceDepth)
        {
            return new StressNodeResult
            {
                NodeNumber = nodeNumber,
                Depth = depth,
                Side = side,
                LayerName = "Kazi ustu",
                TotalVerticalStress = porePressure,
                PoreWaterPressure = porePressure,
                EffectiveVerticalStress = 0d,
                UniformSurfaceSurcharge = surcharge.Surface,
                SurfaceSurchargeStress = surcharge.Surface,
                StripSurchargeStress = surcharge.Strip,
                LineSurchargeStress = surcharge.Line,
                PointSurchargeStress = surcharge.Point,
                TotalSurchargeStress = surcharge.Total,
                OuSurchargeHorizontalPressure = ouPressure,
                SurchargeInfluences = surcharge.Contributions,
                ActiveMethod = DisplayText.PressureMethod(project.AnalysisOptions.DrainedActiveMethod),
                PassiveMethod = DisplayText.PressureMethod(project.AnalysisOptions.DrainedPassiveMethod),
                CoefficientNote = "Dugum kazi yuzeyinin ustunde; zemin basinci hesaplanmadi.",
                WaterDiagramNote = waterNote
            };
        }

        var interval = FindLayerInterval(layers, depth);
        // Water standing above the surface adds γw times its height to the vertical stress.
        var waterAboveSurface = hasWater && waterDepth < surfaceDepth ? WaterUnitWeight * (surfaceDepth - waterDepth) : 0d;
        var overburden = CalculateOverburdenStress(layers, surfaceDepth, depth, waterDepth, hasWater);
        // Under the Ou method only the surface surcharge adds vertical stress, since the other
        // loads enter through ouPressure. Example with no surcharge: γ = 18 to a water level at 3
        // m and γsat = 20 down to 5 m give 54 + 40 = 94 kPa total. The pore pressure is 19.6 kPa
        // and the effective stress is 74.4 kPa.
        var totalVertical = (useOuMethod ? surcharge.Surface : surcharge.Total) + waterAboveSurface + overburden;
        var effectiveVertical = Math.Max(0d, totalVertical - porePressure);

        // Below the defined soil the stresses are still reported, but no coefficients, pressures
        // or subgrade values are set.
        if (interval is null)
        {
            return new StressNodeResult
            {
                NodeNumber = nodeNumber,
                Depth = depth,
                Side = side,
                LayerName = "Tabaka yok",
                TotalVerticalStress = totalVertical,
                PoreWaterPressure = porePressure,
                EffectiveVerticalStress = effectiveVertical,
                UniformSurfaceSurcharge = surcharge.Surface,
                SurfaceSurchargeStress = surcharge.Surface,
                StripSurchargeStress = surcharge.Strip,
                LineSurchargeStress = surcharge.Line,
                PointSurchargeStress = surcharge.Point,
                TotalSurchargeStress = surcharge.Total,
                OuSurchargeHorizontalPressure = ouPressure,
                SurchargeInfluences = surcharge.Contributions,
                ActiveMethod = DisplayText.PressureMethod(project.AnalysisOptions.DrainedActiveMethod),
                PassiveMethod = DisplayText.PressureMethod(project.AnalysisOptions.DrainedPassiveMethod),
                CoefficientNote = "Bu derinlikte zemin tabakasi tanimli degil.",
                WaterDiagramNote = waterNote
            };
        }

        var layer = interval.Layer;
        // On the excavation side the layer properties may be replaced by JetGroutBlokModeli.Uygula
        // before any coefficient is computed.
        if (side == WallSoilSide.Excavation)
            layer = JetGroutBlokModeli.Uygula(section, layer, depth, surfaceDepth, warnings);

        // The excavation side uses ExcavationSideSlopeAngle. The retained side uses the ground
        // geometry; the double-bench angle changes with node depth, and flat ground gives 0.
        var slopeAngle = side != WallSoilSide.Retained
            ? ExcavationSideSlopeAngle(project, section)
            : section.Excavation.GroundGeometry switch
            {
                GroundGeometry.Sloped => section.Excavation.GroundSlope,
                GroundGeometry.SingleBench => CalculateSingleBenchEquivalentSlope(
                    section.Excavation.GroundVerticalRise,
                    section.Excavation.GroundFirstHorizontalLength,
                    warnings),
                GroundGeometry.DoubleBench => CalculateBenchConsumptionDepth(
                    depth,
                    layer.FrictionAngle,
                    section.Excavation.GroundFirstHorizontalLength,
                    section.Excavation.GroundSecondHorizontalLength,
                    section.Excavation.GroundVerticalRise,
                    warnings),
                _ => 0d,
            };

        // Any slope steeper than φ − 0.5° is cut back to that value with a warning. The
        // critical-height check always uses GroundVerticalRise as the height; a ratio below 1.5
        // adds a second warning, and NaN never does.
        var maxSlope = Math.Max(0d, Math.Clamp(layer.FrictionAngle, 0d, 89d) - 0.5);
        if (slopeAngle > maxSlope)
        {
            var rise = Math.Max(0d, section.Excavation.GroundVerticalRise);
            var criticalRatio = CalculateSlopeCriticalHeightRatio(slopeAngle, layer, rise);
            var lowCohesionMargin = !double.IsNaN(criticalRatio) && criticalRatio < 1.5;
            warnings.Add(Dil.C(
                "Arazi egimi {0:0.##} derece, {2} tabakasinin icsel surtunme acisini ({1:0.##} derece) asiyor; hesapta {3:0.##} derece alindi.",
                slopeAngle, layer.FrictionAngle, layer.Name, maxSlope));
            if (lowCohesionMargin)
            {
                warnings.Add(Dil.C(
                    "Egim {0:0.##} derece ve yukseklik {1:0.##} m icin kohezyon {2:0.##} kPa ile kritik yukseklik orani {3:0.##}; renvefen duraylılığı ayrica kontrol edilmelidir.",
                    slopeAngle, rise, layer.EffectiveCohesion, criticalRatio));
            }
            slopeAngle = maxSlope;
        }

        // Coefficients are computed for every method. The active and passive methods are then
        // chosen, with TotalStress forced for undrained layers, and FindMethodResult returns null
        // when that method has no result.
        var methodResults = PressureCoefficientCalculator.CalculateAll(layer, effectiveVertical, slopeAngle, warnings);
        var activeMethod = layer.StressState == StressState.Undrained
            ? PressureMethod.TotalStress
            : project.AnalysisOptions.DrainedActiveMethod;
        var passiveMethod = layer.StressState == StressState.Undrained
            ? PressureMethod.TotalStress
            : project.AnalysisOptions.DrainedPassiveMethod;
        var active = FindMethodResult(methodResults, activeMethod);
        var passive = FindMethodResult(methodResults, passiveMethod);
        // Only the retained side passes its slope to K0; the excavation side uses level ground.
        var k0Slope = side == WallSoilSide.Retained ? slopeAngle : 0d;
        var k0 = PressureCoefficientCalculator.CalculateK0(layer, k0Slope);
        var k0Source = layer.UseManualK0
            ? "Manuel K0"
            : Math.Abs(k0Slope) > Tolerance ? "Egimli arazi K0" : "Formul K0";
        // Below the water level the submerged unit weight γsat − γw is passed to the subgrade
        // calculation, together with the depth below this side's surface.
        var unitWeight = hasWater && depth > waterDepth
            ? Math.Max(0d, layer.SaturatedUnitWeight - WaterUnitWeight)
            : Math.Max(0d, layer.NaturalUnitWeight);
        var subgrade = SubgradeReactionCalculator.Calculate(
            project, section, layer, k0, passive?.Kp, unitWeight,
            wallSection.FlexuralRigidityPerMeter, warnings,
            Math.Max(0d, depth - surfaceDepth), wallSection.CharacteristicWidth);

        var activePressure = active?.ActiveEffectivePressure;
        if (useOuMethod && ouPressure > 0d)
            activePressure = activePressure.GetValueOrDefault() + ouPressure;
        double? crackWaterPressure = null;
        // With minimum loading on, the active pressure is raised to MinimumActiveCoefficient ×
        // σ'v. Example: 0.2 × 100 kPa gives a floor of 20 kPa. This applies only when an active
        // value exists.
        if (project.AnalysisOptions.MinimumLoadingConditionEnabled && activePressure.HasValue)
        {
            var minimumActive = project.AnalysisOptions.MinimumActiveCoefficient * effectiveVertical;
            if (activePressure.Value < minimumActive)
                activePressure = minimumActive;
        }

        double? seismicCoefficient = null;
        var seismicIncrement = 0d;
        double? passiveReduction = null;
        // For drained retained soil the seismic pressure is Kae·σ'v·(1 − kv) − 2c√Kae, floored at
        // zero, plus the Ou pressure. It replaces the active pressure only when larger, and the
        // difference is stored as the increment. Example: Kae 0.45, σ'v 100, kv 0.1 and c 5 give
        // 40.5 − 6.71 = 33.79 kPa.
        if (isSeismic && side == WallSoilSide.Retained && layer.StressState == StressState.Drained)
        {
            var kae = PressureCoefficientCalculator.CalculateMononobeOkabeActiveCoefficient(layer, slopeAngle, kh, kv, warnings);
            seismicCoefficient = kae;
            if (kae.HasValue)
            {
                var cohesion = Math.Max(0d, layer.EffectiveCohesion);
                var seismicPressure = Math.Max(
                    0d,
                    kae.Value * effectiveVertical * Math.Max(0d, 1d - kv)
                    - 2d * cohesion * Math.Sqrt(Math.Max(0d, kae.Value)));
                if (useOuMethod && ouPressure > 0d)
                    seismicPressure += ouPressure;
                if (seismicPressure > activePressure.GetValueOrDefault())
                {
                    seismicIncrement = seismicPressure - activePressure.GetValueOrDefault();
                    activePressure = seismicPressure;
                }
            }
        }
        else if (isSeismic && side == WallSoilSide.Retained && layer.StressState == StressState.Undrained)
        {
            // For undrained retained soil, the pressure is σ'v(1 − kv) − 2Su, floored at zero,
            // plus kh times the total vertical stress. The reported seismic coefficient is fixed
            // at 1.
            var undrainedStrength = Math.Max(0d, layer.UndrainedShearStrength);
            var staticPart = Math.Max(0d, effectiveVertical * Math.Max(0d, 1d - kv) - 2d * undrainedStrength);
            var inertiaPart = Math.Max(0d, kh) * totalVertical;
            var seismicPressure = staticPart + inertiaPart;
            seismicCoefficient = 1d;
            if (seismicPressure > activePressure.GetValueOrDefault())
            {
                seismicIncrement = seismicPressure - activePressure.GetValueOrDefault();
                activePressure = seismicPressure;
            }
            warnings.Add(Dil.C("{0} tabakasi drenajsiz; sismik aktif basinc toplam gerilme ile hesaplandi.", layer.Name));
        }
        else if (isSeismic && side == WallSoilSide.Excavation && layer.StressState == StressState.Drained)
        {
            // For drained excavation-side soil, passive resistance is scaled by the seismic Kp
            // divided by the static Kp (kh = kv = 0), clamped to 0–1. It is applied after the
            // crack check.
            var kpe = PressureCoefficientCalculator.CalculateMononobeOkabePassiveCoefficient(layer, slopeAngle, kh, kv, warnings);
            var kpStatic = PressureCoefficientCalculator.CalculateMononobeOkabePassiveCoefficient(layer, slopeAngle, 0d, 0d, warnings);
            if (kpe.HasValue && kpStatic.HasValue && kpStatic.Value > Tolerance)
                passiveReduction = Math.Clamp(kpe.Value / kpStatic.Value, 0d, 1d);
        }

        // A water-filled crack applies only on the retained side above excavationLevel, with both
        // crack options and applyWaterFilledCrack on. When there is no active result the test is
        // false. The replacement γw × depth is measured from depth 0 and also overrides any
        // seismic value.
        if (applyWaterFilledCrack
            && depth <= excavationLevel
            && side == WallSoilSide.Retained
            && section.Excavation.TensionCrackEnabled
            && section.Excavation.FillTensionCrackWithWater)
        {
            var cracked = activeMethod != PressureMethod.TotalStress
                ? active?.RawActiveEffectivePressure < 0d
                : effectiveVertical - 2d * Math.Max(0d, layer.UndrainedShearStrength) < 0d;
            if (cracked)
            {
                activePressure = Math.Max(0d, WaterUnitWeight * depth);
                crackWaterPressure = activePressure;
                warnings.Add(Dil.C(
                    "{0} tarafta {1} tabakasinda cekme catlagi suyla dolu kabul edildi.",
                    Dil.C(side == WallSoilSide.Retained ? "Arka" : "Kazi"),
                    layer.Name));
            }
        }

        var passivePressure = passive?.PassiveEffectivePressure;
        if (passivePressure.HasValue && passiveReduction.HasValue)
            passivePressure = passivePressure.Value * passiveReduction.Value;
        // At-rest pressure is K0·σ'v. The Ou pressure is added to it and to the passive pressure
        // so all three pressures include the same surcharge.
        var atRestPressure = k0 * effectiveVertical;
        if (useOuMethod && ouPressure > 0d)
        {
            atRestPressure += ouPressure;
            if (passivePressure.HasValue)
                passivePressure = passivePressure.Value + ouPressure;
        }

        // On the retained side the embedment starts at excavationLevel; with the MaxValue sentinel
        // the width ratio is never applied. Example: with a ratio of 0.45, 40 kPa active becomes
        // 18 kPa below that depth. Like most messages here, the warning text enters the shared
        // set, which keeps one copy of each distinct text.
        var embedmentStart = side == WallSoilSide.Excavation
            ? surfaceDepth
            : excavationLevel < double.MaxValue / 2d ? excavationLevel : double.MaxValue;
        if (depth > embedmentStart + Tolerance)
        {
            var widthRatio = GomuluBolgeGenislikOrani(section);
            if (widthRatio < 0.999999999)
            {
                if (activePressure.HasValue)
                    activePressure = activePressure.Value * widthRatio;
                if (passivePressure.HasValue)
                    passivePressure = passivePressure.Value * widthRatio;
                atRestPressure *= widthRatio;
                warnings.Add(Dil.C("Gomulu bolgede genislik orani {0:0.###} uygulandi.", widthRatio));
            }
        }

        // At-rest pressure is never left below the active value. When it exceeds the passive
        // pressure only a warning is raised, and the value is kept.
        if (activePressure.HasValue && atRestPressure < activePressure.Value)
        {
            warnings.Add(Dil.C(
                "{0} tarafta {1} tabakasinda sukunetteki basinc aktif basincin altinda kaldi; aktif basinc alindi.",
                Dil.C(side == WallSoilSide.Retained ? "Arka" : "Kazi"),
                layer.Name));
            atRestPressure = activePressure.Value;
        }
        if (passivePressure.HasValue && atRestPressure > passivePressure.Value + 1e-8)
            warnings.Add(Dil.C("{0} tarafta {1} tabakasinda sukunetteki basinc pasif basinci asiyor.", side, layer.Name));

        // Non-empty notes from the active method, passive method and subgrade results are
        // deduplicated and joined with " | ".
        var notes = new[] { active?.Note, passive?.Note, subgrade.Note }
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Distinct()
            .ToList();

        // The total pressures add pore pressure to nullable effective pressures, so they stay null
        // where no effective value exists.
        return new StressNodeResult
        {
            NodeNumber = nodeNumber,
            Depth = depth,
            Side = side,
            LayerNumber = interval.LayerNumber,
            LayerName = interval.LayerName,
            TotalVerticalStress = totalVertical,
            PoreWaterPressure = porePressure,
            EffectiveVerticalStress = effectiveVertical,
            UniformSurfaceSurcharge = surcharge.Surface,
            SurfaceSurchargeStress = surcharge.Surface,
            StripSurchargeStress = surcharge.Strip,
            LineSurchargeStress = surcharge.Line,
            PointSurchargeStress = surcharge.Point,
            TotalSurchargeStress = surcharge.Total,
            OuSurchargeHorizontalPressure = ouPressure,
            Ka = active?.Ka,
            K0 = k0,
            Kp = passive?.Kp,
            K0Source = k0Source,
            ActiveMethod = DisplayText.PressureMethod(activeMethod),
            PassiveMethod = DisplayText.PressureMethod(passiveMethod),
            CoefficientNote = string.Join(" | ", notes),
            ActiveEffectivePressure = activePressure,
            AtRestEffectivePressure = atRestPressure,
            PassiveEffectivePressure = passivePressure,
            ActiveTotalPressure = activePressure + porePressure,
            CrackWaterPressure = crackWaterPressure,
            AtRestTotalPressure = atRestPressure + porePressure,
            PassiveTotalPressure = passivePressure + porePressure,
            SchmittSubgradeModulus = subgrade.Schmitt,
            ChadeissonSubgradeModulus = subgrade.Chadeisson,
            SelectedSubgradeModulus = subgrade.Selected,
            MethodResults = methodResults,
            SurchargeInfluences = surcharge.Contributions,
            SeismicActiveCoefficient = seismicCoefficient,
            SeismicPressureIncrement = seismicIncrement,
            WaterDiagramNote = waterNote
        };
    }

    private static PressureMethodResult? FindMethodResult(IReadOnlyList<PressureMethodResult> results, PressureMethod method)
    {
        // Returns the first result for the method, or null when none was produced.
        return results.FirstOrDefault(x => x.Method == method);
    }

    /// <summary>
    /// Each segment between neighbouring nodes is evaluated at its midpoint, without seismic
    /// effects. Half of its length goes to each end node's tributary height, and modulus × half
    /// length goes to each end node's spring. Example: nodes at 0, 1 and 2.5 m with 10000 kN/m3
    /// give tributaries of 0.5, 1.25 and 0.75 and springs of 5000, 12500 and 7500.
    /// </summary>
    private static List<StressNodeResult> ApplyWallNodeModelSettings(
        ProjectModel project,
        ShoringSection section,
        IReadOnlyList<SoilLayerInterval> layers,
        WallSectionProperties wallSection,
        IReadOnlyList<StressNodeResult> nodes,
        WallSoilSide side,
        double surfaceDepth,
        double waterDepth,
        bool applySurcharge,
        ISet<string> warnings,
        double excavationHeight = 0d,
        double embedmentStartDepth = double.MaxValue)
    {
        var tributaryHeights = new double[nodes.Count];
        var springStiffnesses = new double[nodes.Count];
        for (var i = 0; i < nodes.Count - 1; i++)
        {
            var length = nodes[i + 1].Depth - nodes[i].Depth;
            // Segments of zero length add nothing. Midpoints with no layer also add nothing, so
            // nodes bordering them get no tributary from that segment.
            if (length <= Tolerance) continue;

            var midDepth = (nodes[i].Depth + nodes[i + 1].Depth) * 0.5;
            var midNode = CalculateStressNode(
                project, section, layers, wallSection,
                0, midDepth, side, surfaceDepth, waterDepth, applySurcharge,
                warnings,
                isSeismic: false,
                applyWaterFilledCrack: true,
                excavationLevel: double.MaxValue,
                excavationHeight: excavationHeight,
                kh: 0d, kv: 0d,
                hydrodynamicToeDepth: null);
            if (!midNode.LayerNumber.HasValue) continue;

            var half = length * 0.5;
            tributaryHeights[i] += half;
            tributaryHeights[i + 1] += half;
            if (midNode.SelectedSubgradeModulus.HasValue)
            {
                var spring = midNode.SelectedSubgradeModulus.Value * half;
                // Below the embedment start, which is the surface depth on the excavation side,
                // the segment's spring is scaled by GomuluBolgeGenislikOrani.
                var embedmentStart = side == WallSoilSide.Excavation ? surfaceDepth : embedmentStartDepth;
                if (midDepth > embedmentStart + Tolerance)
                    spring *= GomuluBolgeGenislikOrani(section);
                springStiffnesses[i] += spring;
                springStiffnesses[i + 1] += spring;
            }
        }

        // Returns new records built with `with`, leaving the input nodes unchanged.
        return nodes.Select((node, i) => node with
        {
            TributaryHeight = tributaryHeights[i],
            NodalSpringStiffness = springStiffnesses[i]
        }).ToList();
    }

    /// <summary>
    /// Rankine Ka = tan²(45° − φ/2), with φ clamped to 0–60°; φ = 30° gives 0.333. It returns +∞
    /// where no layer exists, so the Ou caps never bind there.
    /// </summary>
    private static double RankineActiveCoefficientAt(IReadOnlyList<SoilLayerInterval> layers, double depth)
    {
        var interval = FindLayerInterval(layers, depth);
        if (interval is null) return double.PositiveInfinity;
        var root = Math.Tan((45d - Math.Clamp(interval.Layer.FrictionAngle, 0d, 60d) / 2d) * Math.PI / 180d);
        return root * root;
    }

    /// <summary>
    /// Each interval spans from its top, inclusive, to its bottom, exclusive, within tolerance, so
    /// a boundary depth belongs to the lower layer. Only the last interval includes its bottom.
    /// Example: with layers 0–3 and 3–8, depth 3 falls in the second and depth 8.5 returns null.
    /// </summary>
    private static SoilLayerInterval? FindLayerInterval(IReadOnlyList<SoilLayerInterval> layers, double depth)
    {
        for (var i = 0; i < layers.Count; i++)
        {
            var interval = layers[i];
            var isLast = i == layers.Count - 1;
            if (depth + Tolerance < interval.TopDepth) continue;
            if (depth < interval.BottomDepth - Tolerance || isLast && depth <= interval.BottomDepth + Tolerance)
                return interval;
        }
        return null;
    }

    /// <summary>
    /// Sums unit weight times thickness between the two depths, layer by layer: natural weight
    /// above the water level and saturated weight below, with a layer split at the water level. It
    /// returns 0 when the range is empty, and depths below the last layer add nothing.
    /// </summary>
    private static double CalculateOverburdenStress(
        IReadOnlyList<SoilLayerInterval> layers,
        double fromDepth,
        double toDepth,
        double waterDepth,
        bool hasWater)
    {
        if (toDepth <= fromDepth + Tolerance) return 0d;

        var stress = 0d;
        foreach (var interval in layers)
        {
            var top = Math.Max(fromDepth, interval.TopDepth);
            var bottom = Math.Min(toDepth, interval.BottomDepth);
            if (bottom <= top + Tolerance) continue;

            if (!hasWater || waterDepth >= bottom - Tolerance)
            {
                stress += (bottom - top) * Math.Max(0d, interval.Layer.NaturalUnitWeight);
            }
            else if (waterDepth <= top + Tolerance)
            {
                stress += (bottom - top) * Math.Max(0d, interval.Layer.SaturatedUnitWeight);
            }
            else
            {
                stress += (waterDepth - top) * Math.Max(0d, interval.Layer.NaturalUnitWeight);
                stress += (bottom - waterDepth) * Math.Max(0d, interval.Layer.SaturatedUnitWeight);
            }
        }
        return stress;
    }
}
