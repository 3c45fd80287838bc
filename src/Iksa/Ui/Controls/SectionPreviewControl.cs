/*
 * Draws a schematic cross-section of one shoring section: ground lines on the excavated left side
 * and retained right side, the wall, a soil-layer column at the right edge, groundwater lines,
 * anchors and struts, surcharge arrows, level labels and dimension lines. DrawProject sets one
 * vertical pixels-per-metre scale from the control height and the taller of wall height and capped
 * soil depth. It then passes the wall's x position, the top y and derived y values to each helper
 * in a fixed order, so later layers paint over earlier ones. Several helpers recompute the same
 * clamped widths on their own, so those formulas must stay identical for shapes and their
 * dimension lines to line up.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.Controls;

public sealed class SectionPreviewControl : ProjectPreviewControl
{
    /// <summary>
    /// Backing field for ShowAnchorFreeZone. When it is true, the free-zone lines are drawn,
    /// anchors take their true projected length, and each anchor label gets a required-length
    /// check.
    /// </summary>
    private bool _showAnchorFreeZone;

    public string Caption { get; set; } = "Kesit Önizleme";
    /// <summary>
    /// When false, DrawProject skips DrawDimensions entirely, so the excavation, bench, ground and
    /// groundwater dimensions all disappear together.
    /// </summary>
    public bool ShowDimensions { get; set; } = true;

    public bool ShowAnchorFreeZone
    {
        get => _showAnchorFreeZone;
        set => _showAnchorFreeZone = value;
    }

    protected override void DrawProject(Graphics g, ProjectModel project, ShoringSection section)
    {
        using var headerFont = Theme.HeaderFont(9);
        TextRenderer.DrawText(g, Dil.C(Caption), headerFont, new Point(14, 12), Theme.PrimaryDark);
        // Despite its name, this value is the x position of the wall's centre line, passed to
        // every helper as "left". For example, Width 1000 gives 260, and Width 600 gives 156,
        // which is raised to 190. The Math.Max keeps the upper bound at least 190, because
        // Math.Clamp throws when min exceeds max.
        var railWidth = Math.Clamp(Width * 0.26f, 190, Math.Max(190, Width * 0.40f));
        const float top = 58;
        var bottom = Height - 50;
        // Soil depth is capped at 1.2 times the wall height so a deep soil profile cannot shrink
        // the wall. For example, a 10 m wall with layers totalling 15 m gives min(15, 12) = 12 m.
        var soilDepth = Math.Min(project.SoilFor(project.ActiveSection).Sum(x => Math.Max(0, x.Thickness)), Math.Max(section.Wall.Height, 0.1) * 1.2);
        var scaleHeight = Math.Max(section.Wall.Height, soilDepth);
        // Pixels per metre, applied to the taller of wall and capped soil. For example, Height 600
        // leaves 550 - 58 = 492 px, and 492 / 12 m gives 41 px/m, so a 10 m wall ends at y = 58 +
        // 410 = 468. The 100 px and 0.1 m floors keep the scale finite on tiny controls or zero
        // heights.
        var scale = Math.Max(bottom - top, 100) / (float)Math.Max(scaleHeight, 0.1);
        var wallBottom = top + (float)section.Wall.Height * scale;
        // This is the wall's pixel height, not a per-metre scale. DrawWater and
        // DrawAnchorsAndStruts divide depths by wall height before multiplying by it.
        var elevationScale = wallBottom - top;
        var floorY = top + (float)section.Excavation.Height * scale;
        // Call order sets paint order: ground lines and soil column first, then wall, water,
        // anchors, surcharges, and finally labels and dimensions on top.
        DrawGrid(g, project, section, railWidth, top, floorY);
        DrawSoilRail(g, project, top, scale, soilDepth);
        DrawWall(g, project, section, railWidth, top, wallBottom);
        DrawWater(g, project, section, railWidth, top, elevationScale);
        DrawAnchorsAndStruts(g, project, section, railWidth, top, elevationScale);
        DrawSurcharges(g, project, section, railWidth, top);
        DrawElevations(g, project, section, railWidth, top, floorY, wallBottom);
        if (ShowDimensions) DrawDimensions(g, project, section, railWidth, top, floorY, wallBottom);
    }

    private void DrawGrid(Graphics g, ProjectModel d, ShoringSection s, float left, float top, float floorY)
    {
        using var pen = new Pen(Color.FromArgb(54, 60, 65), 2);
        // Horizontal scale for benches and terrain, derived from the excavation's pixels per metre
        // but clamped to 8..34. For example, 41 px/m becomes 34, so widths here do not match the
        // vertical scale exactly.
        var depthScale = (floorY - top) / (float)Math.Max(s.Excavation.Height, 0.1);
        depthScale = Math.Clamp(depthScale, 8, 34);
        // The x of the left axis; the excavated-side ground line always starts here.
        var axisX = 52f;
        var ground = new List<PointF> { new(axisX, floorY) };
        // The right end of the retained-side terrain, which stops 30 px left of the soil column
        // drawn by DrawSoilRail. It also stays at least 80 px right of the wall, which keeps the
        // later clamp bounds valid.
        var railRight = Math.Max(left + 80, Width - Math.Clamp(Width * 0.10f, 72f, 120f) - 58);
        if (s.Excavation.ExcavationGeometry == ExcavationGeometry.TopOnly)
        {
            ground.Add(new(left, floorY));
        }
        else
        {
            var benchHeight = Math.Clamp((float)s.Excavation.BenchHeight * depthScale, 8, 85);
            var benchWidth = Math.Max(14, (float)s.Excavation.BenchWidth * depthScale);
            var lowerStepWidth = Math.Max(14, (float)s.Excavation.ExcavationSecondWidth * depthScale);
            // Both bench widths must fit within 76% of the space between the axis and the wall,
            // otherwise they shrink in proportion. For example, with left 260 the limit is 158.08
            // px; 102 + 68 = 170 px scales by about 0.93 to 94.9 and 63.2.
            var availableWidth = (left - axisX) * 0.76f;
            if (benchWidth + lowerStepWidth > availableWidth)
            {
                var widthScale = availableWidth / (benchWidth + lowerStepWidth);
                benchWidth *= widthScale;
                lowerStepWidth *= widthScale;
            }
            if (s.Excavation.ExcavationGeometry == ExcavationGeometry.DownSlopeFromLeft)
            {
                var slope = Math.Clamp((float)s.Excavation.ExcavationDownSlopeDegrees, 0, 60);
                // The excavated ground drops toward the axis, since y grows downward. A 30° slope
                // over 208 px puts the axis end about 120 px below the floor. The slope is clamped
                // to 0..60° to keep tan bounded.
                var rise = (left - axisX) * (float)Math.Tan(slope * Math.PI / 180);
                ground.Clear();
                ground.Add(new(axisX, floorY + rise));
                ground.Add(new(left, floorY));
            }
            else
            {
                // The stepped profiles run flat from the axis to the start of the intermediate
                // bench, then join the lower step at the wall. The lower step lies below the floor
                // for DownBenchOnLeft and above it for every other stepped geometry.
                ground.Add(new(left - benchWidth - lowerStepWidth, floorY));
                if (s.Excavation.ExcavationGeometry == ExcavationGeometry.DownBenchOnLeft)
                {
                    ground.Add(new(left - lowerStepWidth, floorY + benchHeight));
                    ground.Add(new(left, floorY + benchHeight));
                }
                else
                {
                    ground.Add(new(left - lowerStepWidth, floorY - benchHeight));
                    ground.Add(new(left, floorY - benchHeight));
                }
            }
        }
        g.DrawLines(pen, ground.ToArray());
        // The retained-side terrain always starts at the wall top (left, top) and runs right to
        // railRight.
        var terrain = new List<PointF> { new(left, top) };
        switch (s.Excavation.GroundGeometry)
        {
            case GroundGeometry.Horizontal:
                terrain.Add(new(railRight, top));
                break;
            case GroundGeometry.UpSlope:
                // GroundSlope is taken as degrees here. The rise is clamped to ±85 px. For
                // example, 10° over 400 px gives a 70.5 px rise, and 30° gives 231 px, which is
                // capped at 85.
                var centralRise = (float)Math.Tan(s.Excavation.GroundSlope * Math.PI / 180) * (railRight - left);
                terrain.Add(new(railRight, top - Math.Clamp(centralRise, -85, 85)));
                break;
            case GroundGeometry.HorizontalThenUpBench:
                // Points are the wall top, then a point raised by the rise at firstWidth, then a
                // flat run. The first segment is therefore drawn sloped, not level. firstWidth is
                // kept between 20 px and 75% of the span.
                var firstWidth = Math.Clamp((float)s.Excavation.GroundFirstHorizontalLength * depthScale, 20, (railRight - left) * .75f);
                var rise = Math.Clamp((float)s.Excavation.GroundVerticalRise * depthScale, 0, 85);
                terrain.Add(new(left + firstWidth, top - rise));
                terrain.Add(new(railRight, top - rise));
                break;
            default:
                // Used for HorizontalBenchUpHorizontal and any other value: flat, then a ramp over
                // secondWidth, then flat at the raised level. Because the span is at least 80 px,
                // the upper bound for secondWidth is at least 36, so the clamp's minimum of 16
                // never exceeds it.
                var firstWidthB = Math.Clamp((float)s.Excavation.GroundFirstHorizontalLength * depthScale, 16, (railRight - left) * .55f);
                var secondWidth = Math.Clamp((float)s.Excavation.GroundSecondHorizontalLength * depthScale, 16, railRight - left - firstWidthB);
                var riseB = Math.Clamp((float)s.Excavation.GroundVerticalRise * depthScale, 0, 85);
                terrain.Add(new(left + firstWidthB, top));
                terrain.Add(new(left + firstWidthB + secondWidth, top - riseB));
                terrain.Add(new(railRight, top - riseB));
                break;
        }
        g.DrawLines(pen, terrain.ToArray());
    }

    private void DrawWall(Graphics g, ProjectModel d, ShoringSection s, float left, float top, float bottom)
    {
        // Diaphragm and pile colours come from project display settings with fallbacks; other wall
        // types use a fixed light grey.
        var color = s.WallType switch
        {
            WallType.Diaphragm => Theme.ParseColor(d.DisplayColors.DiaphragmWallColorHex, Color.FromArgb(74, 84, 94)),
            WallType.Pile => Theme.ParseColor(d.DisplayColors.PileColorHex, Color.FromArgb(77, 87, 96)),
            _ => Color.FromArgb(224, 228, 231)
        };
        using var brush = new SolidBrush(ControlPaint.Light(color, .62f));
        using var pen = new Pen(Color.FromArgb(47, 54, 61), 2);
        var depthScale = (bottom - top) / (float)Math.Max(s.Wall.Height, .1);
        // Maps physical thickness to clamped pixels. These formulas are duplicated in
        // DrawAnchorsAndStruts to find the wall face, so both must change together.
        float width = s.WallType switch
        {
            WallType.Diaphragm => Math.Clamp((float)s.Wall.Thickness * depthScale, 5, 46),
            WallType.Pile => Math.Clamp((float)s.Wall.PileDiameter * depthScale, 6, 52),
            WallType.Berlin => Math.Clamp((float)Math.Max(s.Wall.LaggingThickness, .25) * depthScale, 6, 30),
            _ => 9
        };
        if (s.WallType == WallType.Pile)
        {
            g.FillRectangle(brush, left - width / 2, top, width, bottom - top);
            g.DrawRectangle(pen, left - width / 2, top, width, bottom - top);
            var etkinH = Math.Clamp((float)s.Wall.EtkinBaslikH * depthScale, 5, 55);
            // The capping beam is drawn above the wall top and is never narrower than the pile, so
            // it always covers the pile head.
            var etkinB = Math.Max(width, Math.Clamp((float)s.Wall.EtkinBaslikB * depthScale, 8, 62));
            using var cb = new SolidBrush(Theme.ParseColor(d.DisplayColors.CappingBeamColorHex, Color.FromArgb(92, 101, 109)));
            var rect = new RectangleF(left - etkinB * .5f, top - etkinH, etkinB, etkinH);
            if (s.Wall.HasCappingBeam)
            {
                g.FillRectangle(cb, rect);
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            }
            return;
        }
        // Berlin walls ignore the computed width and are drawn as a fixed 10 px band with two edge
        // lines.
        if (s.WallType == WallType.Berlin)
        {
            using var wallBrush = new SolidBrush(Color.FromArgb(95, 105, 114));
            g.FillRectangle(wallBrush, left - 5, top, 10, bottom - top);
            g.DrawLine(pen, left - 5, top, left - 5, bottom);
            g.DrawLine(pen, left + 5, top, left + 5, bottom);
            return;
        }
        g.FillRectangle(brush, left - width / 2, top, width, bottom - top);
        g.DrawRectangle(pen, left - width / 2, top, width, bottom - top);
        if (s.WallType == WallType.Soldier)
        {
            using var soldierPen = new Pen(Color.FromArgb(103, 115, 125));
            // Soldier walls get a hatch every 10 px starting 8 px below the top, each stroke
            // falling 4 px across the wall width.
            for (var y = top + 8; y < bottom; y += 10)
            {
                g.DrawLine(soldierPen, left - width / 2, y, left + width / 2, y + 4);
            }
        }
    }

    private void DrawSoilRail(Graphics g, ProjectModel d, float top, float scale, double soilHeight)
    {
        // The soil column width is 10% of the control width, clamped to 72..120 px. DrawGrid and
        // DrawGroundDimensions derive their right limits from the same formula.
        var width = Math.Clamp(Width * 0.10f, 72f, 120f);
        var right = Width - width - 28;
        var y = top;
        using var pen = new Pen(Color.FromArgb(82, 88, 94), 1.2f);
        using var font = Theme.BodyFont(7.5f);
        var remaining = Math.Max(0, soilHeight);
        foreach (var layer in d.SoilFor(d.ActiveSection))
        {
            // Layers are stacked from the top until soilHeight is used up. For example, with a 12
            // m cap and layers of 5, 5 and 8 m, the drawn thicknesses are 5, 5 and 2, and the next
            // layer returns early. Zero or negative layers are skipped without advancing y.
            if (remaining <= 1e-9) return;
            var thickness = Math.Min(Math.Max(0, layer.Thickness), remaining);
            if (thickness <= 1e-9) continue;
            // Each visible layer is at least 1 px tall, and its name is drawn only when the band
            // exceeds 24 px.
            var height = Math.Max(1, (float)thickness * scale);
            var rect = new RectangleF(right, y, width, height);
            using var brush = new SolidBrush(Theme.ParseColor(layer.ColorHex, Color.Tan));
            g.FillRectangle(brush, rect);
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            if (height > 24) TextRenderer.DrawText(g, layer.Name, font, Rectangle.Round(rect), Theme.Text, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            y += height;
            remaining -= thickness;
        }
    }

    private void DrawWater(Graphics g, ProjectModel d, ShoringSection s, float left, float top, float scale)
    {
        if (!s.Excavation.HasGroundwater) return;
        using var pen = new Pen(Color.FromArgb(41, 132, 207), 2) { DashStyle = DashStyle.Dash };
        // Here "scale" is the wall's pixel height, so depth divided by wall height gives a
        // fraction of it. For example, 3 m on a 10 m wall drawn 410 px tall lands at 58 + 123 =
        // 181.
        var backY = top + scale * (float)(s.Excavation.BackWaterDepth / Math.Max(s.Wall.Height, 0.1));
        var frontY = top + scale * (float)(s.Excavation.FrontWaterDepth / Math.Max(s.Wall.Height, 0.1));
        // The back water line runs on the retained side from just right of the wall. The front
        // line runs from the axis to just left of the wall.
        g.DrawLine(pen, left + 10, backY, Width - 150, backY);
        g.DrawLine(pen, 52, frontY, left - 10, frontY);
        TextRenderer.DrawText(g, "Yeraltı suyu", Font, new Point((int)left + 18, (int)backY - 19), Color.FromArgb(41, 132, 207));
    }

    private void DrawAnchorsAndStruts(Graphics g, ProjectModel d, ShoringSection section, float left, float top, float scale)
    {
        // Scale becomes pixels per metre by dividing the wall's pixel height by its height in
        // metres. ToScreen relies on this.
        var ctx = new Projection { Left = left, Top = top, Scale = scale / (float)Math.Max(section.Wall.Height, .1) };
        float wallWidth = section.WallType switch
        {
            WallType.Diaphragm => Math.Clamp((float)section.Wall.Thickness * ctx.Scale, 5, 46),
            WallType.Pile => Math.Clamp((float)section.Wall.PileDiameter * ctx.Scale, 6, 52),
            WallType.Berlin => Math.Clamp(Math.Max((float)section.Wall.LaggingThickness, .25f) * ctx.Scale, 6, 30),
            _ => 9
        };
        // This is the excavation-side face of the wall. Walers sit left of it, anchors start from
        // it and run right, and struts run left.
        var wallFace = ctx.Left - wallWidth * .5f;
        if (ShowAnchorFreeZone)
        {
            var zone = AnchorFreeZoneCalculator.Build(d, section);
            var wedgeRad = zone.WedgeAngleDegrees * Math.PI / 180.0;
            var sinA = (float)Math.Sin(wedgeRad);
            var cosA = (float)Math.Cos(wedgeRad);
            // The sine guard avoids dividing by zero for a wedge angle of 0° or 180°, in which
            // case no free-zone lines are drawn.
            if (sinA > 1e-6)
            {
                var depthTop = zone.WedgeStartDepth;
                var offset = zone.OffsetDistance;
                // The ray starts at the wall centre line at WedgeStartDepth and rises at β to the
                // ground surface. For example, β = 60° and 10 m give a surface point 10/sin60 ×
                // cos60 ≈ 5.77 m from the wall.
                var p0 = ToScreen(depthTop / sinA * cosA, 0, ref ctx);
                var pFloor = ToScreen(0, -depthTop, ref ctx);
                // The zone line is parallel to the ray, shifted by the offset distance
                // perpendicular to it, away from the wall. Its end is where that parallel line
                // reaches depth 0: (depthTop + d·cosβ)/sinβ along its direction.
                var pZoneStart = ToScreen(offset * sinA, -depthTop - offset * cosA, ref ctx);
                var horizontalToZoneEnd = (depthTop + offset * cosA) / sinA;
                var pZoneEnd = ToScreen(offset * sinA + horizontalToZoneEnd * cosA, 0, ref ctx);
                using var rayPen = new Pen(Color.FromArgb(150, 200, 60, 60), 1.4f) { DashStyle = DashStyle.Dash };
                using var zonePen = new Pen(Color.FromArgb(210, 190, 40, 40), 2f);
                g.DrawLine(rayPen, pFloor, p0);
                g.DrawLine(zonePen, pZoneStart, pZoneEnd);
                using var font = Theme.BodyFont(7.2f);
                TextRenderer.DrawText(g, Dil.C("Serbest Bölge β={0:0.0}° d={1:0.0} m", zone.WedgeAngleDegrees, offset), font, new Point((int)left + 6, (int)top + 2), Color.FromArgb(170, 40, 40));
                TextRenderer.DrawText(g, Dil.C("kaz.tabanı altı ×(kot farkı + uzatma)"), font, new Point((int)left + 6, (int)top + 14), Color.FromArgb(170, 40, 40));
            }
        }
        var interpolationColor = Theme.ParseColor(d.DisplayColors.WalerBeamColorHex, Color.FromArgb(108, 113, 118));
        var cableColor = Theme.ParseColor(d.DisplayColors.AnchorCableColorHex, Color.FromArgb(46, 57, 68));
        var rootColor = Theme.ParseColor(d.DisplayColors.AnchorRootColorHex, Color.FromArgb(37, 138, 91));
        using var font2 = Theme.BodyFont(7.4f);
        foreach (var anchor in section.Anchors)
        {
            // Equivalent to top + depth × ctx.Scale, since scale is the wall's pixel height.
            var y = ctx.Top + scale * (float)(anchor.Depth / Math.Max(section.Wall.Height, .1));
            var beamW = Math.Clamp((float)anchor.BeamWidth * ctx.Scale, 7, 34);
            var beamH = Math.Clamp((float)anchor.BeamHeight * ctx.Scale, 9, 48);
            if (anchor.HasWalerBeam)
            {
                using var wbrush = new SolidBrush(interpolationColor);
                using var wpen = new Pen(Color.FromArgb(48, 54, 60), 1.2f);
                var wrect = new RectangleF(wallFace - beamW, y - beamH * .5f, beamW, beamH);
                g.FillRectangle(wbrush, wrect);
                g.DrawRectangle(wpen, wrect.X, wrect.Y, wrect.Width, wrect.Height);
            }
            // With the free zone shown, the cable starts at the wall face. Otherwise it starts
            // past the waler, or 2 px out from the face when there is no waler.
            var freeStart = ShowAnchorFreeZone ? wallFace : wallFace - (anchor.HasWalerBeam ? beamW : 2);
            var totalPhysicalLength = anchor.FreeLength + anchor.RootLength;
            // With the free zone shown and a real length, the anchor is drawn at its true
            // horizontal projection in pixels. Otherwise it gets a schematic length of 90..300 px
            // from the space right of the wall.
            var horizontalLength = ShowAnchorFreeZone && totalPhysicalLength > 0.1
                ? (float)(totalPhysicalLength * Math.Cos(anchor.Inclination * Math.PI / 180.0)) * ctx.Scale
                : Math.Clamp(Width - ctx.Left - 175, 90, 300);
            var fall = horizontalLength * (float)Math.Tan(anchor.Inclination * Math.PI / 180.0);
            // The cable bends at the free-length fraction of the total. For example, free 10 m,
            // root 5 m, 15° and 20 px/m give about 289.8 px across and 77.6 px down, with the bend
            // two thirds along at about (193.2, 51.8).
            var bendX = freeStart + horizontalLength * (float)(anchor.FreeLength / Math.Max(anchor.FreeLength + anchor.RootLength, .1));
            var bendY = y + fall * (float)(anchor.FreeLength / Math.Max(anchor.FreeLength + anchor.RootLength, .1));
            using var cablePen = new Pen(cableColor, 1.6f);
            using var rootPen = new Pen(rootColor, 5);
            g.DrawLine(cablePen, freeStart, y, bendX, bendY);
            g.DrawLine(rootPen, bendX, bendY, freeStart + horizontalLength, y + fall);
            var anchorText = $"Serbest={anchor.FreeLength:0.##} m  Kök={anchor.RootLength:0.##} m  a={anchor.Spacing:0.##} m  P={anchor.PrestressForce:0.#} kN";
            if (ShowAnchorFreeZone)
            {
                // The zone is rebuilt for each anchor. A null required length adds no check. The
                // 1e-6 tolerance lets a free length equal to the requirement pass.
                var required = AnchorFreeZoneCalculator.RequiredFreeLength(AnchorFreeZoneCalculator.Build(d, section), anchor.Depth, anchor.Inclination);
                if (required.HasValue)
                {
                    var ok = anchor.FreeLength + 1e-6 >= required.Value;
                    anchorText = string.Concat(anchorText, "  ", Dil.C("zRef={0:0.##} m  {1}", required.Value, ok ? "✓" : Dil.C("✗ kısa")));
                }
            }
            // The label is rotated to follow the cable's slope. Save and Restore confine the
            // transform to this text so later drawing is unaffected.
            var state = g.Save();
            g.TranslateTransform(freeStart + 22, y - 5);
            g.RotateTransform((float)(Math.Atan2(fall, horizontalLength) * 180.0 / Math.PI));
            g.DrawString(anchorText, font2, Brushes.Black, 0, -14);
            g.Restore(state);
        }
        foreach (var strut in section.Struts)
        {
            var y = ctx.Top + scale * (float)(strut.Depth / Math.Max(section.Wall.Height, .1));
            var beamW = Math.Clamp((float)strut.BeamWidth * ctx.Scale, 7, 38);
            var beamH = Math.Clamp((float)strut.BeamHeight * ctx.Scale, 10, 55);
            if (strut.HasWalerBeam)
            {
                using var wbrush = new SolidBrush(interpolationColor);
                using var wpen = new Pen(Color.FromArgb(48, 54, 60), 1.2f);
                var wrect = new RectangleF(wallFace - beamW, y - beamH * .5f, beamW, beamH);
                g.FillRectangle(wbrush, wrect);
                g.DrawRectangle(wpen, wrect.X, wrect.Y, wrect.Width, wrect.Height);
            }
            using var pen = new Pen(Color.FromArgb(176, 86, 62), 7);
            var end = wallFace - (strut.HasWalerBeam ? beamW : 2);
            // Struts are drawn as a 130 px horizontal bar into the excavation, cut off at the left
            // axis.
            g.DrawLine(pen, end, y, Math.Max(52, end - 130), y);
        }
    }

    private void DrawSurcharges(Graphics g, ProjectModel d, ShoringSection section, float left, float top)
    {
        // Inactive surcharges are ignored; with none active, nothing is drawn.
        var active = section.Surcharges.Where(x => x.Active).ToList();
        if (active.Count == 0) return;
        var x0 = left + 35;
        var railWidth = Math.Max(100, Width - x0 - 165);
        foreach (var s in active)
        {
            // Horizontal placement uses a fixed 12 px per metre, independent of the section scale,
            // capped 20 px before the end of the rail. For example, 5 m from the wall sits 60 px
            // right of x0.
            var x = x0 + Math.Min((float)s.DistanceFromWall * 12, railWidth - 20);
            var color = s.Type switch
            {
                SurchargeType.UniformFirstRing => Color.FromArgb(14, 157, 181),
                SurchargeType.Strip => Color.FromArgb(31, 111, 176),
                SurchargeType.PointLoad => Color.FromArgb(230, 139, 40),
                _ => Color.FromArgb(155, 63, 154),
            };
            using var pen = new Pen(color, 1.5f)
            {
                CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 5)
            };
            // Uniform and strip loads get five arrows under a bar; point and line loads get one
            // arrow. A uniform load spans 150 px; others use 14 px per metre of width with a 20 px
            // minimum, and every span is cut to the rail's remaining length.
            var count = s.Type == SurchargeType.UniformFirstRing || s.Type == SurchargeType.Strip ? 5 : 1;
            var span = s.Type == SurchargeType.UniformFirstRing ? 150 : Math.Max(20, (float)s.Width * 14);
            span = Math.Min(span, Math.Max(20, x0 + railWidth - x));
            var scale = s.Type switch
            {
                SurchargeType.PointLoad => 40.0,
                SurchargeType.LineLoad => 100.0,
                _ => 10.0,
            };
            // Arrow length grows with the square root of load over a per-type divisor. For
            // example, a 40 strip load gives 40/10 = 4, and 34 + 32·2 = 98 px; a 160 point load
            // gives the same.
            var intensity = Math.Max(0, s.Load) / scale;
            var arrowLength = Math.Clamp(34 + 32 * (float)Math.Sqrt(intensity), 34, 108);
            // Arrow tops are kept at least 14 px from the control's top edge, so long arrows get
            // shorter there.
            var yArrowTop = Math.Max(14, top - arrowLength);
            if (s.Type == SurchargeType.UniformFirstRing || s.Type == SurchargeType.Strip)
            {
                using var line = new Pen(pen.Color, 2) { StartCap = LineCap.Square, EndCap = LineCap.Square };
                g.DrawLine(line, x, yArrowTop, x + span, yArrowTop);
            }
            for (var index = 0; index < count; index++)
            {
                // Arrows are spaced evenly from x to x + span. For five arrows over 150 px, the
                // offsets are 0, 37.5, 75, 112.5 and 150.
                var px = x + (count == 1 ? 0 : span * index / (count - 1));
                g.DrawLine(pen, px, yArrowTop, px, top - 3);
            }
        }
    }

    /// <summary>
    /// Embedment below the excavation floor: wall height minus excavation height, never negative.
    /// </summary>
    private static double Depth(ShoringSection s) => Math.Max(0, s.Wall.Height - s.Excavation.Height);

    private void DrawElevations(Graphics g, ProjectModel d, ShoringSection s, float left, float top, float floorY, float bottom)
    {
        using var pen = new Pen(Color.FromArgb(214, 70, 70), 1.2f) { CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(3, 4) };
        g.DrawLine(pen, 28, top - 15, 28, top);
        TextRenderer.DrawText(g, KotBicimi.Yaz(s.DuvarUstKotu), Font, new Point(12, (int)top - 38), Color.FromArgb(200, 55, 55));
        TextRenderer.DrawText(g, KotBicimi.Yaz(s.KaziTabanKotu), Font, new Point(12, (int)floorY - 12), Color.FromArgb(200, 55, 55));
        // The wall-toe level is the excavation-base level minus the embedment depth, drawn at the
        // wall's bottom y.
        TextRenderer.DrawText(g, KotBicimi.Yaz(s.KaziTabanKotu - Depth(s)), Font, new Point(12, (int)bottom - 12), Color.FromArgb(200, 55, 55));
    }

    private void DrawDimensions(Graphics g, ProjectModel d, ShoringSection s, float left, float top, float floorY, float wallBottom)
    {
        using var pen = new Pen(Color.FromArgb(37, 82, 190), 1.15f);
        using var font = Theme.HeaderFont(8.1f);
        // Repeats DrawGrid's clamped depthScale and bench math so the dimension lines land on the
        // drawn steps.
        var depthScale = (floorY - top) / (float)Math.Max(s.Excavation.Height, 0.1);
        depthScale = Math.Clamp(depthScale, 8, 34);
        var axisX = 52f;
        // Puts the excavation-height dimension 165 px left of the wall, but at least 36 px right
        // of the axis.
        var railRight = Math.Max(axisX + 36, left - 165);
        DrawVerticalDimension(g, pen, font, railRight, top, floorY, $"Hazır kaz derinliği H={FormatDimension(s.Excavation.Height)} m");
        DrawVerticalDimension(g, pen, font, left + 31, top, wallBottom, $"Duvar yüksekliği L={FormatDimension(s.Wall.Height)} m");

        if (s.Excavation.ExcavationGeometry != ExcavationGeometry.TopOnly && s.Excavation.ExcavationGeometry != ExcavationGeometry.DownSlopeFromLeft)
        {
            var benchHeight = Math.Clamp((float)s.Excavation.BenchHeight * depthScale, 8, 85);
            var benchWidth = Math.Max(14, (float)s.Excavation.BenchWidth * depthScale);
            var lowerStepWidth = Math.Max(14, (float)s.Excavation.ExcavationSecondWidth * depthScale);
            var availableWidth = (left - axisX) * 0.76f;
            if (benchWidth + lowerStepWidth > availableWidth)
            {
                var widthScale = availableWidth / (benchWidth + lowerStepWidth);
                benchWidth *= widthScale;
                lowerStepWidth *= widthScale;
            }
            if (s.Excavation.ExcavationGeometry == ExcavationGeometry.DownSlopeFromLeft)
            {
                return;
            }
            var lowerOnLeft = s.Excavation.ExcavationGeometry == ExcavationGeometry.DownBenchOnLeft;
            var sideX = left - benchWidth - lowerStepWidth;
            var topX = left - lowerStepWidth;
            var lowerY = lowerOnLeft ? floorY + benchHeight : floorY - benchHeight;
            // Bench width dimensions sit 22 px below the lower of the floor and the step, but no
            // lower than 24 px above the control's bottom edge.
            var bottomY = Math.Min(Height - 24, Math.Max(floorY, lowerY) + 22);
            DrawHorizontalDimension(g, pen, font, sideX, topX, bottomY, $"Ara basamak B1={FormatDimension(s.Excavation.BenchWidth)} m");
            DrawHorizontalDimension(g, pen, font, topX, left, bottomY, $"Alt basamak B2={FormatDimension(s.Excavation.ExcavationSecondWidth)} m");
            DrawVerticalDimension(g, pen, font, left + 13, floorY, lowerY, $"Basamak yüksekliği H1={FormatDimension(s.Excavation.BenchHeight)} m");
        }
        DrawGroundDimensions(g, d, s, pen, font, left, top, depthScale);
        DrawGroundwaterDimensions(g, d, s, pen, font, left, top, floorY, wallBottom);
    }

    private void DrawGroundDimensions(Graphics g, ProjectModel d, ShoringSection s, Pen pen, Font font, float left, float top, float depthScale)
    {
        var railWidth = Math.Clamp(Width * 0.10f, 72f, 120f);
        var rightLimit = Math.Max(left + 80, Width - railWidth - 58);
        // rightLimit matches DrawGrid's railRight, and it is always at least 80 px from the wall.
        // That makes these widths equal to the terrain widths drawn there.
        var availableWidth = Math.Max(40, rightLimit - left);
        // An up-slope only gets a text label. Horizontal ground draws no dimensions at all.
        if (s.Excavation.GroundGeometry == GroundGeometry.UpSlope)
        {
            var slopeText = $"Üst arazi yatay mesafe 1 m / düşey {FormatDimension(s.Excavation.GroundSlope)} m";
            TextRenderer.DrawText(g, slopeText, font, new Point((int)(left + availableWidth * .42f), (int)top - 24), pen.Color);
            return;
        }
        if (s.Excavation.GroundGeometry == GroundGeometry.HorizontalThenUpBench)
        {
            var firstWidth = Math.Clamp((float)s.Excavation.GroundFirstHorizontalLength * depthScale, 20, availableWidth * .75f);
            var rise = Math.Clamp((float)s.Excavation.GroundVerticalRise * depthScale, 0, 85);
            var labelY = Math.Max(34, top - rise - 18);
            DrawHorizontalDimension(g, pen, font, left, left + firstWidth, labelY, $"Yatay mesafe={FormatDimension(s.Excavation.GroundFirstHorizontalLength)} m");
            DrawVerticalDimension(g, pen, font, left + firstWidth + 12, top, top - rise, $"Düşey yükseklik={FormatDimension(s.Excavation.GroundVerticalRise)} m");
            return;
        }
        if (s.Excavation.GroundGeometry == GroundGeometry.HorizontalBenchUpHorizontal)
        {
            var firstWidth = Math.Clamp((float)s.Excavation.GroundFirstHorizontalLength * depthScale, 16, availableWidth * .55f);
            var secondWidth = Math.Clamp((float)s.Excavation.GroundSecondHorizontalLength * depthScale, 16, availableWidth - firstWidth);
            var rise = Math.Clamp((float)s.Excavation.GroundVerticalRise * depthScale, 0, 85);
            var labelY = Math.Max(34, top - rise - 18);
            DrawHorizontalDimension(g, pen, font, left, left + firstWidth, labelY, $"Yatay mesafe={FormatDimension(s.Excavation.GroundFirstHorizontalLength)} m");
            DrawHorizontalDimension(g, pen, font, left + firstWidth, left + firstWidth + secondWidth, labelY, $"Orta yatay B={FormatDimension(s.Excavation.GroundSecondHorizontalLength)} m");
            DrawVerticalDimension(g, pen, font, left + firstWidth + secondWidth + 12, top, top - rise, $"Düşey yükseklik={FormatDimension(s.Excavation.GroundVerticalRise)} m");
        }
    }

    private void DrawGroundwaterDimensions(Graphics g, ProjectModel d, ShoringSection s, Pen pen, Font font, float left, float top, float floorY, float wallBottom)
    {
        if (!s.Excavation.HasGroundwater) return;
        var depthScale = wallBottom - top;
        var backY = top + depthScale * (float)(s.Excavation.BackWaterDepth / Math.Max(s.Wall.Height, 0.1));
        var frontY = top + depthScale * (float)(s.Excavation.FrontWaterDepth / Math.Max(s.Wall.Height, 0.1));
        DrawVerticalDimension(g, pen, font, left + 58, top, backY, $"Arkadan derinlik h1={FormatDimension(s.Excavation.BackWaterDepth)} m");
        // The front water dimension runs from the excavation floor, and its label shows the gap
        // between water depth and excavation height. For example, 8 m water depth and a 6 m
        // excavation give 2 m.
        DrawVerticalDimension(g, pen, font, left - 28, floorY, frontY, $"Önden derinlik h2={FormatDimension(Math.Abs(s.Excavation.FrontWaterDepth - s.Excavation.Height))} m");
    }

    /// <summary>
    /// Skipped when the ends are under 2 px apart. The text is centred under the line with ±5 px
    /// end ticks, and the ends may be given in either order.
    /// </summary>
    private static void DrawHorizontalDimension(Graphics g, Pen pen, Font font, float x1, float x2, float y, string text)
    {
        if (Math.Abs(x2 - x1) < 2) return;
        using var brush = new SolidBrush(pen.Color);
        g.DrawLine(pen, x1, y, x2, y);
        g.DrawLine(pen, x1, y - 5, x1, y + 5);
        g.DrawLine(pen, x2, y - 5, x2, y + 5);
        var size = g.MeasureString(text, font);
        g.DrawString(text, font, brush, (x1 + x2 - size.Width) * .5f, y + 4);
    }

    /// <summary>
    /// The ends may be given in either order. The text is rotated -90° so it reads bottom to top,
    /// centred 13 px right of the line.
    /// </summary>
    private static void DrawVerticalDimension(Graphics g, Pen pen, Font font, float x, float y1, float y2, string text)
    {
        if (Math.Abs(y2 - y1) < 2) return;
        using var brush = new SolidBrush(pen.Color);
        var top = Math.Min(y1, y2);
        var bottom = Math.Max(y1, y2);
        g.DrawLine(pen, x, top, x, bottom);
        g.DrawLine(pen, x - 5, top, x + 5, top);
        g.DrawLine(pen, x - 5, bottom, x + 5, bottom);
        var state = g.Save();
        g.TranslateTransform(x + 13, (top + bottom) * .5f);
        g.RotateTransform(-90);
        var size = g.MeasureString(text, font);
        g.DrawString(text, font, brush, -size.Width * .5f, -size.Height * .5f);
        g.Restore(state);
    }

    /// <summary>
    /// Up to two decimals with no trailing zeros, using the current culture's separator. For
    /// example, 2.50 gives "2.5" and 3 gives "3".
    /// </summary>
    private static string FormatDimension(double value) => value.ToString("0.##");

    /// <summary>
    /// Maps section metres to screen pixels: Left and Top are the wall centre line and top y, and
    /// Scale is pixels per metre.
    /// </summary>
    private readonly struct Projection
    {
        public float Left { get; init; }
        public float Scale { get; init; }
        public float Top { get; init; }
    }

    /// <summary>
    /// x grows to the right. Depth counts upward from the wall top, so a negative depth lands below
    /// Top on screen.
    /// </summary>
    private static PointF ToScreen(double x, double depth, ref Projection projection) =>
        new(projection.Left + (float)x * projection.Scale, projection.Top - (float)depth * projection.Scale);
}
