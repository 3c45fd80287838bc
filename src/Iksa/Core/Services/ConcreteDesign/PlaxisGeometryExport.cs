/*
 * Works out the 2-D model geometry of a shoring section and writes it, with the staged calculation
 * phases, as lists of text lines built from PlaxisText and PlaxisNames tokens.
 * ComputeModelDimensions comes first, and its ModelDimensions record is passed into each geometry
 * builder. The excavation-side model edge sits at x = 0 and the wall top at y = 0, with y
 * increasing upward. ComputeSoilPolygons is called by both BuildSoilPolygons and BuildPhases, and
 * it holds no state, so the polygon indexes written in the geometry are the same ones that phases
 * use to remove excavation slices. Anchors are numbered by their position among non-passive
 * anchors, both in BuildAnchors and in BuildPhases, so both must filter and order anchors the same
 * way.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Builds the geometry + staged construction part of a PLAXIS input text file.
/// </summary>
public static class PlaxisGeometryExport
{
    /// <summary>
    /// Lengths in metres. The wall top is fixed at y = 0, so WallBottomYM and ModelBottomYM are
    /// negative. GroundRiseM and GroundRunM give the height and horizontal extent of the
    /// retained-side surface rise.
    /// </summary>
    public sealed record ModelDimensions(
        double ExcavationSideWidthM,
        double RetainedSideWidthM,
        double WallXM,
        double ModelWidthM,
        double ModelBottomYM,
        double WallTopYM,
        double WallBottomYM,
        double ModelTopYM,
        double GroundRiseM,
        double GroundRunM);

    /// <summary>
    /// Index is the 1-based position in the list from ComputeSoilPolygons and is referenced by
    /// material assignments and phase removal lines. RemovedByStageNumber is 0 for retained-side
    /// polygons and for excavation slices that no stage reaches.
    /// </summary>
    public sealed record SoilPolygon(
        int Index,
        double X1,
        double X2,
        double YTop,
        double YBottom,
        string MaterialName,
        bool ExcavationSide,
        int RemovedByStageNumber,
        // When null, the polygon is the axis-aligned rectangle
        // (X1,YTop) - (X2,YTop) - (X2,YBottom) - (X1,YBottom).
        IReadOnlyList<(double X, double Y)>? Corners = null);

    public const string SuSeviyesiAdi = "UserWaterLevel_1";

    public static double FirstIntegerStrictlyGreaterThan(double value)
    {
        // Floor plus one yields a strictly greater integer even for whole inputs: 7.0 gives 8 and
        // 7.3 gives 8. For negative values, -0.5 gives 0.
        return Math.Floor(value) + 1d;
    }

    public static ModelDimensions ComputeModelDimensions(ProjectModel project, ShoringSection section)
    {
        double wallHeight = section.Wall.Height;
        // For a 6 m wall, 7.0 rounds up to 8. The excavation side is then 8 m wide and the wall
        // stands at x = 8.
        double excavationSideWidth = FirstIntegerStrictlyGreaterThan(wallHeight + 1.0);
        double wallX = excavationSideWidth;
        double wallBottom = 0.0 - wallHeight;

        double retainedSideWidth;
        // Passive anchors are left out, so they never widen the model.
        var active = section.Anchors.Where(x => !x.Passive).ToList();
        if (active.Count > 0)
        {
            // Horizontal reach of the anchor's far end, using free plus root length projected by
            // the cosine of the inclination in degrees.
            double anchorEndX(AnchorModel a)
            {
                double rad = a.Inclination * Math.PI / 180.0;
                double length = a.FreeLength + a.RootLength;
                return wallX + length * Math.Cos(rad);
            }
            // The farthest-reaching active anchor governs. Example: wall height 6, wallX 8, one
            // anchor with 5 m free and 10 m root at 15° reaches 15·cos15° ≈ 14.49 past the wall;
            // 14.49 + 12 = 26.49 rounds up to a 27 m retained side.
            retainedSideWidth = FirstIntegerStrictlyGreaterThan(active.Max(anchorEndX) - wallX + 2.0 * wallHeight);
        }
        else
        {
            // Without active anchors, a 6 m wall gives 2·6 = 12, which rounds up to 13.
            retainedSideWidth = FirstIntegerStrictlyGreaterThan(2.0 * wallHeight);
        }

        double modelWidth = excavationSideWidth + retainedSideWidth;
        // A 6 m wall gives 3·6 = 18, rounded up to 19, so the model bottom lies at y = -19.
        double modelBottom = -FirstIntegerStrictlyGreaterThan(3.0 * wallHeight);

        // The top of the model is raised by the ground rise, while the ground at the wall stays at
        // y = 0.
        var rise = RetainedGroundRise(section, retainedSideWidth);
        double modelTop = 0.0 + rise.Rise;
        return new ModelDimensions(excavationSideWidth, retainedSideWidth, wallX,
            modelWidth, modelBottom, 0.0, wallBottom, modelTop, rise.Rise, rise.Run);
    }

    /// <summary>
    /// Sloped ground rises across the whole retained width at the slope angle, clamped to 0–60°.
    /// For example, 13 m at 20° gives a rise of about 4.73 m. Benches use the vertical rise and the
    /// summed horizontal lengths, with negatives clamped to 0. Any other geometry is flat (0, 0).
    /// </summary>
    public static (double Rise, double Run) RetainedGroundRise(ShoringSection section, double retainedWidth)
    {
        var exc = section.Excavation;
        return exc.GroundGeometry switch
        {
            GroundGeometry.Sloped =>
                (retainedWidth * Math.Tan(Math.Clamp(exc.GroundSlope, 0, 60) * Math.PI / 180.0), retainedWidth),
            GroundGeometry.SingleBench => (Math.Max(0, exc.GroundVerticalRise), Math.Max(0, exc.GroundFirstHorizontalLength)),
            GroundGeometry.DoubleBench => (Math.Max(0, exc.GroundVerticalRise),
                Math.Max(0, exc.GroundFirstHorizontalLength) + Math.Max(0, exc.GroundSecondHorizontalLength)),
            _ => (0.0, 0.0)
        };
    }

    public static List<string> BuildModelBounds(ModelDimensions dims)
    {
        var lines = new List<string>();
        lines.Add(PlaxisText.Comment("Model bounding box."));
        // The block header carries both side widths. The model width and bottom follow, written
        // through PlaxisText.Integer.
        lines.Add(PlaxisText.BlockStart(PlaxisNames.ModelGenislikleri, dims.ExcavationSideWidthM, dims.RetainedSideWidthM)
            + $"{PlaxisNames.ModelGenisligi}{PlaxisText.Integer(dims.ModelWidthM)}{PlaxisNames.ModelTabani}{PlaxisText.Integer(dims.ModelBottomYM)}{PlaxisNames.ModelAciklamaSonu}");
        // Bounds are written as bottom, width and top, using real formatting.
        lines.Add($"{PlaxisNames.ModelSinirlari}{PlaxisText.Real(dims.ModelBottomYM)}{PlaxisText.ArraySeparator}"
            + $"{PlaxisText.Real(dims.ModelWidthM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.ModelTopYM)}");
        lines.Add(PlaxisText.BlockEnd());
        return lines;
    }

    /// <summary>
    /// Builds the soil polygon list: excavation-side slices split at the layer boundaries and at the
    /// stage excavation levels, and one retained-side polygon per soil layer. Each excavation-side
    /// slice records the stage that removes it.
    /// </summary>
    public static List<SoilPolygon> ComputeSoilPolygons(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        var polygons = new List<SoilPolygon>();
        // Layers are taken in Number order and stacked from the wall top downward.
        var layers = project.SoilFor(section).OrderBy(x => x.Number).ToList();
        if (layers.Count == 0)
        {
            return polygons;
        }

        // Maps each layer name to its material name. MaterialAt looks materials up by layer name.
        var materialByLayer = PlaxisSoilExport.PlaxisAdEslemesi(layers.Select(x => x.Name));

        // Layer boundaries from the wall top down to the model bottom.
        var boundaries = new List<double> { dims.WallTopYM };
        double yCursor = dims.WallTopYM;
        foreach (var layer in layers)
        {
            // A negative thickness counts as zero, which gives a zero-height layer that the
            // polygon loops skip.
            yCursor -= Math.Max(0, layer.Thickness);
            boundaries.Add(yCursor);
        }

        // The last layer always reaches the model bottom. With 3 m and 4 m layers and a bottom at
        // -19, the boundaries 0, -3, -7 become 0, -3, -19.
        boundaries[^1] = dims.ModelBottomYM;
        // Layers that reach below the model bottom collapse onto it through clamping.
        boundaries = boundaries.Select(y => Math.Clamp(y, dims.ModelBottomYM, dims.WallTopYM)).ToList();

        // Finds the first layer whose interval contains y, within 1e-9. It is only called with
        // slice midpoints, and it falls back to the last layer.
        string MaterialAt(double y)
        {
            for (int i = 0; i < layers.Count; i++)
            {
                double layerTop = boundaries[i];
                double layerBottom = boundaries[i + 1];
                if (y <= layerTop + 1e-9 && y >= layerBottom - 1e-9)
                {
                    return materialByLayer[layers[i].Name];
                }
            }
            return materialByLayer[layers[^1].Name];
        }

        // Stage excavation levels also split the excavation side.
        var stageBoundaries = section.Stages
            .Where(x => x.Active && !x.IsSeismicCheck && x.ExcavationDepth > 1e-6)
            .OrderBy(x => x.ExcavationDepth)
            .Select(x => (Y: dims.WallTopYM - x.ExcavationDepth, Stage: x.Number))
            .ToList();

        // Merges the layer boundaries with the excavation levels of active, non-seismic stages.
        // Those levels lie at depth below the wall top and are sorted by depth.
        var breakpoints = new List<double>(boundaries);
        breakpoints.AddRange(stageBoundaries.Select(x => x.Y));
        // Keeps levels inside the model and rounds them to 6 decimals so that near-equal values
        // merge, then sorts from top to bottom. Layers at 0, -3, -19 and stages at 2 m and 5 m
        // give 0, -2, -3, -5, -19.
        breakpoints = breakpoints.Where(y => y <= dims.WallTopYM + 1e-9 && y >= dims.ModelBottomYM - 1e-9)
            .Select(y => Math.Round(y, 6)).Distinct().OrderByDescending(y => y).ToList();

        int nextIndex = 1;
        // Excavation side: a slice is removed by the lowest-numbered stage whose excavation level
        // lies at or below the slice bottom.
        for (int i = 0; i < breakpoints.Count - 1; i++)
        {
            double yTop = breakpoints[i];
            double yBottom = breakpoints[i + 1];
            // Zero-height gaps, such as collapsed layers, produce no polygon.
            if (yTop - yBottom < 1e-6)
            {
                continue;
            }
            // Picks the smallest stage number whose level is at or below the slice bottom, or 0
            // when none is. With stage 1 at -2 and stage 2 at -5, slice 0..-2 gets 1, slices
            // -2..-3 and -3..-5 get 2, and -5..-19 gets 0. The choice is by stage number, not by
            // depth.
            int removedBy = stageBoundaries.Where(x => x.Y <= yBottom + 1e-6).Select(x => x.Stage).DefaultIfEmpty(0).Min();
            // nextIndex runs across both loops, so retained-side polygons are numbered after all
            // excavation slices.
            polygons.Add(new SoilPolygon(nextIndex++,
                X1: 0.0, X2: dims.WallXM, YTop: yTop, YBottom: yBottom,
                MaterialName: MaterialAt((yTop + yBottom) / 2),
                ExcavationSide: true, RemovedByStageNumber: removedBy));
        }
        // Retained side: clipped by the surface sloped edge when ground geometry rises.
        for (int i = 0; i < boundaries.Count - 1; i++)
        {
            // The retained side is split only at layer boundaries, not at stage levels.
            double yTop = boundaries[i];
            double yBottom = boundaries[i + 1];
            if (yTop - yBottom < 1e-6)
            {
                continue;
            }
            IReadOnlyList<(double X, double Y)>? corners = null;
            // Only the top retained layer takes the raised surface. It becomes a five-corner
            // polygon that climbs from the wall top to the end of the run and then runs level to
            // the model edge.
            if (i == 0 && dims.GroundRiseM > 1e-6)
            {
                // The run is capped at the model edge. For sloped ground the run equals the
                // retained width, so this point lands on the model edge.
                double sloped = Math.Min(dims.WallXM + dims.GroundRunM, dims.ModelWidthM);
                corners = new List<(double, double)>
                {
                    (dims.WallXM, yTop), (sloped, yTop + dims.GroundRiseM), (dims.ModelWidthM, yTop + dims.GroundRiseM),
                    (dims.ModelWidthM, yBottom), (dims.WallXM, yBottom)
                };
            }
            polygons.Add(new SoilPolygon(nextIndex++,
                X1: dims.WallXM, X2: dims.ModelWidthM, YTop: yTop, YBottom: yBottom,
                MaterialName: MaterialAt((yTop + yBottom) / 2),
                ExcavationSide: false, RemovedByStageNumber: 0, Corners: corners));
        }

        return polygons;
    }

    /// <summary>
    /// Writes an outer block, an inner block with one polygon line per soil polygon, and then one
    /// material assignment per polygon.
    /// </summary>
    public static List<string> BuildSoilPolygons(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.Subkonstruksiyon) };
        var polygons = ComputeSoilPolygons(project, section, dims);
        if (polygons.Count == 0)
        {
            // When there are no soil layers, only the opening line is returned.
            return lines;
        }

        // The block header carries the number of excavation-side polygons and the number of
        // retained-side polygons.
        lines.Add(PlaxisText.BlockStart(PlaxisNames.ZeminTakozi, polygons.Count(x => x.ExcavationSide), polygons.Count(x => !x.ExcavationSide)));
        foreach (var p in polygons)
        {
            // Rectangular polygons are written as top-left, top-right, bottom-right, bottom-left.
            var corners = p.Corners ?? new List<(double, double)>
                { (p.X1, p.YTop), (p.X2, p.YTop), (p.X2, p.YBottom), (p.X1, p.YBottom) };
            lines.Add(PlaxisNames.Polygon + string.Join(PlaxisText.ArraySeparator, corners.Select(c => PlaxisText.Point(c.X, c.Y))));
        }
        lines.Add(PlaxisText.BlockEnd());

        foreach (var p in polygons)
        {
            // Assignments refer to polygons by Index, the same number BuildPhases uses for
            // removal.
            lines.Add($"{PlaxisNames.ZeminTakoziAtama}{p.Index}{PlaxisText.FieldSeparator}{p.MaterialName}");
        }
        lines.Add(PlaxisText.BlockEnd());
        return lines;
    }

    public static List<string> BuildWallGeometry(ModelDimensions dims)
    {
        // The wall is a single vertical line at WallXM from the wall top to the wall bottom.
        return new List<string>
        {
            PlaxisText.BlockStart(PlaxisNames.Duvar),
            PlaxisNames.DuvarMalzemeAdi,
            $"{PlaxisNames.Line}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallBottomYM)}{PlaxisText.PointEnd}",
            PlaxisNames.DuvarKaplamaMalzemeAdi,
            PlaxisText.BlockEnd()
        };
    }

    public static List<string> BuildInterface(ModelDimensions dims)
    {
        // The interface extends 1 m below the wall toe. A toe at -6 gives an interface bottom of
        // -7. Both interface lines follow the same path.
        double interfaceBottom = dims.WallBottomYM - 1.0;
        return new List<string>
        {
            PlaxisText.BlockStart(PlaxisNames.Interface),
            $"{PlaxisNames.ArayuzCizgisi}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(interfaceBottom)}{PlaxisText.PointEnd}",
            $"{PlaxisNames.KaplamaArayuzCizgisi}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(interfaceBottom)}{PlaxisText.PointEnd}",
            PlaxisText.BlockEnd()
        };
    }

    public static List<string> BuildAnchors(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        // Each non-passive anchor gets its own block: a head line from the wall to the end of the
        // free length, then a second line along the root length.
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.Anchor) };
        int order = 0;
        foreach (var anchor in section.Anchors.Where(x => !x.Passive))
        {
            // order is the 1-based position among non-passive anchors. BuildPhases recomputes it
            // with FindIndex to activate the same anchor.
            order++;
            // Anchor depth is measured from the wall top. A positive inclination sends the anchor
            // downward, away from the excavation.
            double yHead = dims.WallTopYM - anchor.Depth;
            double thetaRad = anchor.Inclination * Math.PI / 180.0;
            double xFreeEnd = dims.WallXM + anchor.FreeLength * Math.Cos(thetaRad);
            // Example: depth 2, 15°, 5 m free length at wallX 8 puts the head at (8, -2) and the
            // free end at about (12.83, -3.29).
            double yFreeEnd = yHead - anchor.FreeLength * Math.Sin(thetaRad);
            double xEnd = xFreeEnd + anchor.RootLength * Math.Cos(thetaRad);
            double yEnd = yFreeEnd - anchor.RootLength * Math.Sin(thetaRad);

            lines.Add($"{PlaxisNames.Ankraj}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yHead)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(xFreeEnd)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yFreeEnd)}{PlaxisText.PointEnd}");
            lines.Add($"{PlaxisNames.AnkrajMalzemeAdi}{order}{PlaxisNames.AnkrajNumarasi}{anchor.Number}");
            lines.Add($"{PlaxisNames.BasliklessAnkrajCizgisi}{PlaxisText.Real(xFreeEnd)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yFreeEnd)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(xEnd)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yEnd)}{PlaxisText.PointEnd}");
            lines.Add($"{PlaxisNames.BasliklessAnkrajMalzemeAdi}{order}{PlaxisNames.BasliklessAnkrajNumarasi}{anchor.Number}");
            lines.Add($"{PlaxisNames.AnkrajGrubu}{order}{PlaxisNames.AnkrajGrubuSonu}");
            lines.Add(PlaxisText.BlockEnd());
        }
        return lines;
    }

    public static List<string> BuildStrutMaterials(ProjectModel project, ShoringSection section)
    {
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.Strut) };
        foreach (var strut in section.Struts)
        {
            // Cross-section area of a hollow circular tube, π(D² − (D − 2t)²)/4. D = 0.6 and t =
            // 0.01 give about 0.01854.
            double area = Math.PI * (Math.Pow(strut.Diameter, 2) - Math.Pow(strut.Diameter - 2.0 * strut.Thickness, 2)) / 4.0;
            // Stiffness is spread over the strut spacing. The spacing is floored at 0.01 so that a
            // zero spacing cannot divide by zero.
            double axialStiffness = strut.ElasticModulus * area / Math.Max(0.01, strut.Spacing);
            lines.Add($"{PlaxisNames.KonstruksiyonMalzemeAdi}{strut.Number}{PlaxisNames.MalzemeOzelligi}{PlaxisText.Real(axialStiffness)}");
        }
        return lines;
    }

    public static List<string> BuildStruts(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        // Each strut is placed as a point on the wall at its depth below the wall top, with its
        // length written as a property. Names use strut.Number, and BuildPhases activates struts
        // by that same number.
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.Konstruksiyon) };
        foreach (var strut in section.Struts)
        {
            double yMid = dims.WallTopYM - strut.Depth;
            string strutName = $"{PlaxisNames.DestekAdi}{strut.Number}";
            lines.Add($"{PlaxisNames.Cizgi}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yMid)}{PlaxisText.PointEnd}");
            lines.Add($"{PlaxisNames.Malzeme}{strutName}{PlaxisNames.CizgiAdi}{strut.Number}");
            lines.Add(PlaxisNames.Komut + strutName + PlaxisNames.CizgiItem);
            lines.Add($"{PlaxisNames.Komut}{strutName}{PlaxisNames.UzunlukUst}{PlaxisText.Real(strut.Length)}");
            lines.Add(PlaxisText.BlockEnd());
        }
        return lines;
    }

    public static List<string> BuildSurcharges(ProjectModel project, ShoringSection section, ModelDimensions dims, int lineNumberStart)
    {
        // Earth surcharges become distributed loads along the ground surface. Other types become a
        // short plate line at depth with a load line on top.
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.YayiliYuk) };
        // lineSegOrder starts at 1 and is incremented before use, so the first plate line is
        // referenced as 2. loadSegOrder counts load lines, and the Gy/Qy lines refer to the latest
        // one.
        int lineSegOrder = 1;
        int loadSegOrder = 0;
        foreach (var surcharge in section.Surcharges.Where(x => x.Active))
        {
            if (surcharge.Type == SurchargeType.Earth)
            {
                // x1 is where the surface rise ends, capped at the model edge.
                double x1 = Math.Min(dims.WallXM + dims.GroundRunM, dims.ModelWidthM);
                // On raised ground the load follows the rising segment from the wall top to the
                // model top, then the level segment to the model edge.
                if (dims.GroundRiseM > 1e-6)
                {
                    lines.Add($"{PlaxisNames.YukCizgisi}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}"
                        + $"{PlaxisText.PointSeparator}{PlaxisText.Real(x1)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.ModelTopYM)}{PlaxisText.PointEnd}");
                    loadSegOrder++;
                    // Loads are written with a negative sign, so a positive surcharge acts
                    // downward in the y-up frame.
                    lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Gy}{PlaxisText.Real(-surcharge.Load)}");
                    lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Qy}{PlaxisText.Real(-surcharge.Load)}");
                    lines.Add($"{PlaxisNames.YukCizgisi}{PlaxisText.Real(x1)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.ModelTopYM)}"
                        + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.ModelWidthM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.ModelTopYM)}{PlaxisText.PointEnd}");
                    loadSegOrder++;
                }
                else
                {
                    lines.Add($"{PlaxisNames.YukCizgisi}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}"
                        + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.ModelWidthM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(dims.WallTopYM)}{PlaxisText.PointEnd}");
                    loadSegOrder++;
                }
                // These Gy/Qy lines refer to the last load line created in either branch.
                lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Gy}{PlaxisText.Real(-surcharge.Load)}");
                lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Qy}{PlaxisText.Real(-surcharge.Load)}");
                lines.Add(PlaxisText.BlockEnd());
            }
            else
            {
                double x0 = dims.WallXM + surcharge.DistanceFromWall;
                // Strip loads are at least 0.5 m wide. Every other non-earth type uses a fixed 0.5
                // m width.
                double width = surcharge.Type == SurchargeType.Strip ? Math.Max(0.5, surcharge.Width) : 0.5;
                double x1 = x0 + width;
                // The load sits at DepthFromTop below the wall top, starting DistanceFromWall
                // behind the wall.
                double yZone = dims.WallTopYM - surcharge.DepthFromTop;
                string zoneName = $"{PlaxisNames.Ro}{surcharge.Number}";

                lines.Add(PlaxisNames.Ozel + zoneName + PlaxisNames.OzelSonu);
                // The plate properties are fixed constants and do not depend on the surcharge. The
                // EI term works out to 32e6 · 0.6³ / 12 = 576,000.
                lines.Add($"{PlaxisNames.Komut}{zoneName}{PlaxisNames.PlakaEA}{PlaxisText.Real(19.2e6)}");
                lines.Add($"{PlaxisNames.Komut}{zoneName}{PlaxisNames.PlakaEI}{PlaxisText.Real(32e6 * Math.Pow(0.6, 3) / 12)}");
                lines.Add($"{PlaxisNames.Komut}{zoneName}{PlaxisNames.PlakaD}{PlaxisText.Real(15.0)}");
                lines.Add(PlaxisNames.Komut + zoneName + PlaxisNames.PlakaSonu);
                lines.Add($"{PlaxisNames.Line}{PlaxisText.Real(x0)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yZone)}"
                    + $"{PlaxisText.PointSeparator}{PlaxisText.Real(x1)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yZone)}{PlaxisText.PointEnd}");
                lineSegOrder++;

                lines.Add($"{PlaxisNames.DktLineAdi}{lineSegOrder}{PlaxisText.FieldSeparator}{zoneName}");
                lines.Add($"{PlaxisNames.YukCizgisi}{PlaxisText.Real(x0)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yZone)}"
                    + $"{PlaxisText.PointSeparator}{PlaxisText.Real(x1)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yZone)}{PlaxisText.PointEnd}");
                loadSegOrder++;
                lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Gy}{PlaxisText.Real(-surcharge.Load)}");
                lines.Add($"{PlaxisNames.DktYayiliYuk}{loadSegOrder}{PlaxisNames.Qy}{PlaxisText.Real(-surcharge.Load)}");
                lines.Add(PlaxisText.BlockEnd());
            }
        }
        return lines;
    }

    public static List<string> BuildStagedExcavationLines(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.ZemincizgisiDktAsamasindaKazi) };
        // Distinct depths make two stages excavated to the same level share one line.
        var depths = section.Stages.Where(x => x.Active && !x.IsSeismicCheck && x.ExcavationDepth > 1e-6)
            .Select(x => x.ExcavationDepth).Distinct().OrderBy(x => x).ToList();
        foreach (var depth in depths)
        {
            // Each line is horizontal at the excavation level and ends at the wall.
            double yLine = dims.WallTopYM - depth;
            lines.Add($"{PlaxisNames.DktLine}{PlaxisText.Real(yLine)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yLine)}{PlaxisText.PointEnd}");
        }
        lines.Add(PlaxisText.BlockEnd());
        return lines;
    }

    /// <summary>
    /// Mesh settings block, followed by the water level and a closing block.
    /// </summary>
    public static List<string> BuildMeshAndModeTransitions(ProjectModel project, ShoringSection section, ModelDimensions dims)
    {
        // A fixed block of mesh settings is written first, and the water level follows it.
        var lines = new List<string>
        {
            PlaxisText.BlockStart(PlaxisNames.Arama),
            "-MergeTolerance 0",
            "-SearchType 1",
            "-AutoGlobalCoarseness 0",
            PlaxisNames.AramaSonu,
            PlaxisText.BlockEnd()
        };
        lines.AddRange(BuildWaterLevel(section, dims));
        lines.Add(PlaxisNames.Ara);
        lines.Add(PlaxisText.BlockEnd());
        return lines;
    }

    /// <summary>
    /// Water level polyline; when the water depths in front of and behind the wall differ, the
    /// level steps down just behind the wall.
    /// </summary>
    public static List<string> BuildWaterLevel(ShoringSection section, ModelDimensions dims)
    {
        var lines = new List<string>();
        // Without groundwater, no water lines are written.
        if (!section.Excavation.HasGroundwater)
        {
            return lines;
        }
        // Water depths are measured below the wall top, with negatives treated as zero.
        double yBack = dims.WallTopYM - Math.Max(0, section.Excavation.BackWaterDepth);
        double yFront = dims.WallTopYM - Math.Max(0, section.Excavation.FrontWaterDepth);
        lines.Add(PlaxisText.BlockStart(PlaxisNames.SuSeviyesiTipSu));
        // When the levels in front of and behind the wall match, a single line is written out to
        // the model edge.
        if (Math.Abs(yBack - yFront) < 1e-6)
        {
            lines.Add($"{PlaxisNames.SuSeviyesiCizgisi}{PlaxisText.Real(yFront)}"
                + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.ModelWidthM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yBack)}{PlaxisText.PointEnd}");
            lines.Add(PlaxisText.BlockEnd());
            return lines;
        }
        // The level steps 1 m behind the wall, capped at the model edge. With the wall at x = 8, a
        // front depth of 4 and a back depth of 1, the line runs at -4 up to x = 8, then at -1 from
        // x = 9 to the model edge.
        double xWallSideBreak = Math.Min(dims.WallXM + 1.0, dims.ModelWidthM);
        // The block header takes the raw front and back depths and the 1 m step.
        lines.Add(PlaxisText.BlockStart(PlaxisNames.TxtBSeviyeAkis, section.Excavation.FrontWaterDepth, section.Excavation.BackWaterDepth, 1.0));
        lines.Add($"{PlaxisNames.SuSeviyesiCizgisi}{PlaxisText.Real(yFront)}"
            + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.WallXM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yFront)}"
            + $"{PlaxisText.FieldSeparator}{PlaxisText.PointStart}{PlaxisText.Real(xWallSideBreak)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yBack)}"
            + $"{PlaxisText.PointSeparator}{PlaxisText.Real(dims.ModelWidthM)}{PlaxisText.ArraySeparator}{PlaxisText.Real(yBack)}{PlaxisText.PointEnd}");
        lines.Add(PlaxisText.BlockEnd());
        return lines;
    }

    /// <summary>
    /// Analysis types + calculation phases.
    /// </summary>
    public static List<string> BuildPhases(ProjectModel project, ShoringSection section, ModelDimensions dims, bool includeStages = true)
    {
        var lines = new List<string> { PlaxisText.BlockStart(PlaxisNames.AnalizTipleri) };
        lines.Add(PlaxisNames.AnalizRract);
        if (section.Excavation.HasGroundwater)
        {
            lines.Add(PlaxisNames.AnalizSsrt);
        }
        // With includeStages false, only the analysis type block is written and no phases follow.
        if (!includeStages)
        {
            lines.Add(PlaxisText.BlockEnd());
            return lines;
        }
        lines.Add(PlaxisText.BlockEnd());
        lines.Add(PlaxisNames.AnalizDktfname);
        lines.Add(PlaxisNames.AnalizDezamt);
        lines.Add(PlaxisNames.AnalizDktftype);
        lines.Add(PlaxisNames.AnalizDktaddDswitch);
        lines.Add(PlaxisNames.AnalizOz);
        lines.Add(PlaxisNames.AnalizSonAyar);
        lines.Add(PlaxisText.BlockEnd());

        // Recomputed with the same inputs as in BuildSoilPolygons, so polygon indexes match those
        // in the geometry section.
        var polygons = ComputeSoilPolygons(project, section, dims);

        // Seismic-check stages are left out here, and the optional earthquake phase is added after
        // the loop.
        var stages = section.Stages.Where(x => x.Active && !x.IsSeismicCheck).OrderBy(x => x.Number).ToList();
        // Phases form a chain in which each one names the previous one as its parent. order starts
        // at 1, so the first stage becomes phase 2.
        string previousPhase = PlaxisNames.AnalizIlk;
        int order = 1;
        var activeAnchorIds = new HashSet<int>();
        var activeStrutIds = new HashSet<int>();
        // Only the first stage with a non-zero excavation depth receives the EvreNoqueue command.
        bool sourcePhaseClosed = false;

        foreach (var stage in stages)
        {
            order++;
            string currentPhase = $"{PlaxisNames.EvreAdi}{order}";
            lines.Add(PlaxisText.BlockStart(PlaxisNames.Evre, stage.Name, stage.ExcavationDepth));
            lines.Add(PlaxisNames.EvreIlk + previousPhase);
            lines.Add(PlaxisNames.EvreSonraki + currentPhase);
            // Any quote token in the stage name is replaced by the block-end token before the name
            // is written between quotes.
            string stageLabel = stage.Name.Replace(PlaxisText.Quote, PlaxisText.BlockEnd());
            lines.Add($"{PlaxisNames.Komut}{currentPhase}{PlaxisNames.EvreKaznumarasi}{stageLabel}{PlaxisText.Quote}");

            if (stage.ExcavationDepth > 1e-6)
            {
                if (!sourcePhaseClosed)
                {
                    sourcePhaseClosed = true;
                    lines.Add(PlaxisNames.Komut + currentPhase + PlaxisNames.EvreNoqueue);
                }
                // Removes exactly the slices that ComputeSoilPolygons assigned to this stage
                // number.
                foreach (var polygon in polygons.Where(x => x.ExcavationSide && x.RemovedByStageNumber == stage.Number))
                {
                    lines.Add($"{PlaxisNames.EvreZTkzgt}{polygon.Index}{PlaxisText.ArraySeparator}{currentPhase}");
                }
            }

            // Each anchor number is handled only in the first stage that lists it. Numbers that
            // are unknown or belong to passive anchors are recorded but emit nothing.
            foreach (var number in stage.ActiveAnchorNumbers)
            {
                if (!activeAnchorIds.Contains(number))
                {
                    activeAnchorIds.Add(number);
                    var anchor = section.Anchors.FirstOrDefault(x => x.Number == number);
                    if (anchor != null && !anchor.Passive)
                    {
                        // Matches the order counter in BuildAnchors. With anchors 1 (passive), 2
                        // and 3, anchor 3 has local order 2.
                        int localOrder = section.Anchors.Where(x => !x.Passive).ToList().FindIndex(x => x.Number == number) + 1;
                        lines.Add($"{PlaxisNames.AnkrajAktif}{localOrder}{PlaxisText.ArraySeparator}{currentPhase}");
                        lines.Add($"{PlaxisNames.AnkrajOngerme}{localOrder}{PlaxisNames.AnkrajOngermeAktif}{currentPhase}{PlaxisNames.AnkrajOngermeAktifSonu}");
                        lines.Add($"{PlaxisNames.AnkrajOngerme}{localOrder}{PlaxisNames.AnkrajOngermeKuvveti}{currentPhase}{PlaxisText.ArraySeparator}{PlaxisText.Real(anchor.PrestressForce)}");
                        lines.Add($"{PlaxisNames.AnkrajBaglantiAktif}{localOrder}{PlaxisText.ArraySeparator}{currentPhase}");
                    }
                }
            }
            // Struts are referenced directly by Number and activated only once, in the first stage
            // that lists them.
            foreach (var number in stage.ActiveStrutNumbers)
            {
                if (!activeStrutIds.Contains(number))
                {
                    activeStrutIds.Add(number);
                    lines.Add($"{PlaxisNames.DestekAktif}{number}{PlaxisText.ArraySeparator}{currentPhase}");
                }
            }
            lines.Add(PlaxisText.BlockEnd());
            previousPhase = currentPhase;
        }

        // The final phase follows the last stage phase, or the initial phase when there are no
        // stages.
        order++;
        string finalPhase = $"{PlaxisNames.EvreAdi}{order}";
        lines.Add(PlaxisNames.EvreIlk + previousPhase);
        lines.Add(PlaxisNames.EvreSonraki + finalPhase);
        lines.Add(PlaxisNames.Komut + finalPhase + PlaxisNames.SonEvreTipi);
        lines.Add(PlaxisNames.Komut + finalPhase + PlaxisNames.SonEvreAyari);

        // The earthquake phase also branches from the last stage phase rather than from the final
        // phase. Its horizontal and vertical coefficients come from SeismicDesignFactors.KhFor.
        if (project.AnalysisOptions.EarthquakeEnabled)
        {
            order++;
            string earthquake = $"{PlaxisNames.EvreAdi}{order}";
            lines.Add(PlaxisNames.EvreIlk + previousPhase);
            lines.Add(PlaxisNames.EvreSonraki + earthquake);
            lines.Add(PlaxisNames.Komut + earthquake + PlaxisNames.DepremEvreTipi);
            lines.Add(PlaxisNames.DepremEvreAyari + earthquake);
            var seismic = SeismicDesignFactors.KhFor(project, section);
            lines.Add($"{PlaxisNames.EvreGsYatayKatsayisi}{earthquake}{PlaxisText.ArraySeparator}{PlaxisText.Real(seismic.Kh)}");
            lines.Add($"{PlaxisNames.EvreDuseyKatsayisi}{earthquake}{PlaxisText.ArraySeparator}{PlaxisText.Real(seismic.Kv)}");
        }
        return lines;
    }
}
