/*
 * Renders report figures as PNG byte arrays: two correlation charts, a borehole layer-parameter
 * section and a schematic building and foundation section. The two correlation builders take
 * layers sorted by TopElevation, keep only those that qualify and turn each into a point labelled
 * "K" plus its 1-based position in that sorted list. They then hand the points, a curve delegate
 * and an x range to CreateSimpleReportCorrelationChart, which scales the axes, draws the grid,
 * curve and markers, and encodes the result. Every method creates and disposes its own bitmap,
 * graphics, fonts and pens, so they share no drawing state. All visible text first passes through
 * OrtakDil.Metin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Plots undrained strength against effective cohesion for layers whose cohesion is set
        /// automatically; returns null when no layer qualifies instead of producing an empty chart.
        /// </summary>
        private byte[] CreateReportCorrelationCohesionPng(ProjectData project, BoreholeData borehole)
        {
            List<SoilLayer> ordered = borehole.Layers.OrderBy(layer => layer.TopElevation).ToList();

            // A layer needs AutoCohesion plus positive Cu and cohesion; the stored cohesion is
            // multiplied by Birim.Gm before plotting, and the label number comes from the sorted
            // list, not from the filtered one.
            List<(decimal Cu, decimal CPrime, string Label)> points = ordered
                .Where(layer => layer.AutoCohesion && layer.UndrainedStrength > 0 && layer.Cohesion > 0)
                .Select(layer => (Cu: layer.UndrainedStrength, CPrime: layer.Cohesion * Birim.Gm, Label: "K" + (ordered.IndexOf(layer) + 1)))
                .ToList();

            if (points.Count == 0) return null;

            // The x axis is 20% beyond the largest Cu but at least 100: a maximum Cu of 150 gives
            // 180, while a maximum of 50 gives 60 and so falls back to 100.
            decimal xMax = Math.Max(100m, points.Max(item => item.Cu) * 1.2m);

            // The named tuple elements (Cu, CPrime, Label) convert by position to the chart's (X,
            // Y, Label), and the reference line c′ = 0.10·Cu is drawn from x = 0.
            return CreateSimpleReportCorrelationChart(
                "Drenajsız Dayanım – Efektif Kohezyon Korelasyonu",
                "Cu (kPa)",
                "c′ (kPa)",
                points,
                x => 0.10m * x,
                0m,
                xMax,
                "c′ = 0,10 · Cu");
        }

        /// <summary>
        /// Plots plasticity index against f2 for layers with automatic volumetric compressibility
        /// and no laboratory mv; returns null when nothing qualifies.
        /// </summary>
        private byte[] CreateReportCorrelationMvPng(ProjectData project, BoreholeData borehole)
        {
            List<SoilLayer> ordered = borehole.Layers.OrderBy(layer => layer.TopElevation).ToList();

            // PI is parsed from the layer's stored text and layers whose parsed PI is not positive
            // are dropped; f2 comes from the same CorrelationF2FromPi that is later drawn as the
            // curve.
            List<(decimal Pi, decimal F2, string Label)> points = ordered
                .Where(layer => layer.AutoVolumetricCompressibility && !HasLaboratoryMv(layer))
                .Select(layer => new { Layer = layer, Pi = ParsePlasticityIndex(layer.PlasticityIndex) })
                .Where(item => item.Pi > 0m)
                .Select(item => (Pi: item.Pi, F2: CorrelationF2FromPi(item.Pi), Label: "K" + (ordered.IndexOf(item.Layer) + 1)))
                .ToList();

            if (points.Count == 0) return null;

            // The x range pads the PI values by 10 on each side, with the lower end held at 0 or
            // above and the upper end at 70 or above: PI values 15 to 40 give 5 to 70, and a
            // minimum PI of 8 gives a lower end of 0.
            decimal xMin = Math.Max(0m, points.Min(item => item.Pi) - 10m);
            decimal xMax = Math.Max(70m, points.Max(item => item.Pi) + 10m);

            return CreateSimpleReportCorrelationChart(
                "Plastisite İndisi – f2 Korelasyonu (Stroud–Butler)",
                "PI (%)",
                "f2 (kN/m²)",
                points,
                CorrelationF2FromPi,
                xMin,
                xMax,
                "f2 = f(PI)");
        }

        /// <summary>
        /// Draws a 1200×760 chart with a fixed plot rectangle, a sampled curve and labelled
        /// markers, and returns the PNG bytes; it always returns an image, even when the point list
        /// is empty.
        /// </summary>
        private static byte[] CreateSimpleReportCorrelationChart(
            string title,
            string xTitle,
            string yTitle,
            IReadOnlyList<(decimal X, decimal Y, string Label)> points,
            Func<decimal, decimal> curve,
            decimal xMin,
            decimal xMax,
            string formula)
        {
            RectangleF plot = new RectangleF(105f, 75f, 1035f, 580f);
            // This keeps the x span at least 1, so the division inside X() cannot be by zero when
            // xMin and xMax coincide or are reversed.
            xMax = Math.Max(xMin + 1m, xMax);

            // Sample is a local function declared below; it yields 101 evenly spaced x values,
            // running from xMin to xMax inclusive.
            List<decimal> sampleX = Enumerable.Range(0, 101).Select(Sample).ToList();
            // Negative curve values and negative point values are left out when the y range is
            // found.
            List<decimal> allY = sampleX.Select(curve).Concat(points.Select(point => point.Y)).Where(value => value >= 0m).ToList();
            decimal yMin = 0m;
            // The top of the y axis is the largest kept value plus 12%, never below 1: a maximum
            // of 18 gives 20.16.
            decimal yMax = Math.Max(1m, allY.Count > 0 ? allY.Max() * 1.12m : 1m);

            decimal Sample(int index) => xMin + (xMax - xMin) * index / 100m;
            float X(decimal value) => plot.Left + (float)((value - xMin) / (xMax - xMin)) * plot.Width;
            // Pixel y grows downward, so values are measured up from plot.Bottom.
            float Y(decimal value) => plot.Bottom - (float)((value - yMin) / (yMax - yMin)) * plot.Height;

            using Bitmap image = new Bitmap(1200, 760);
            using Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen axisPen = new Pen(Color.Black, 2);
            using Pen gridPen = new Pen(Color.Gainsboro, 1);
            using Pen curvePen = new Pen(Color.FromArgb(55, 105, 170), 3);
            using Font titleFont = new Font("Arial", 22, FontStyle.Bold);
            using Font labelFont = new Font("Arial", 14);
            using Font smallFont = new Font("Arial", 12);

            graphics.DrawRectangle(axisPen, plot.X, plot.Y, plot.Width, plot.Height);
            graphics.DrawString(OrtakDil.Metin(title), titleFont, Brushes.Black, 130, 22);

            // Each pass draws one vertical and one horizontal grid line at i/5 of each range,
            // giving six labelled ticks per axis, ends included.
            for (int i = 0; i <= 5; i++)
            {
                decimal xValue = xMin + (xMax - xMin) * i / 5m;
                float x = X(xValue);
                graphics.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                graphics.DrawString(OrtakDil.Metin(FormatReportDecimal(xValue)), smallFont, Brushes.Black, x - 20, plot.Bottom + 8);

                decimal yValue = yMin + (yMax - yMin) * i / 5m;
                float y = Y(yValue);
                graphics.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                graphics.DrawString(OrtakDil.Metin(FormatReportDecimal(yValue)), smallFont, Brushes.Black, 25, y - 8);
            }

            // The curve is a polyline through the 101 sampled points rather than a smooth curve.
            PointF[] curvePoints = sampleX.Select(x => new PointF(X(x), Y(curve(x)))).ToArray();
            if (curvePoints.Length > 1) graphics.DrawLines(curvePen, curvePoints);

            foreach (var point in points)
            {
                float x = X(point.X), y = Y(point.Y);
                // Each marker is filled white before its outline is drawn, so the curve does not
                // show through it.
                graphics.FillEllipse(Brushes.White, x - 7, y - 7, 14, 14);
                graphics.DrawEllipse(Pens.DarkRed, x - 7, y - 7, 14, 14);
                graphics.DrawString(OrtakDil.Metin(point.Label), smallFont, Brushes.Black, x + 8, y - 15);
            }

            graphics.DrawString(OrtakDil.Metin(xTitle), labelFont, Brushes.Black, plot.Left + plot.Width / 2 - 60, 698);
            graphics.DrawString(OrtakDil.Metin(yTitle), labelFont, Brushes.Black, 10, 50);
            // The formula text sits inside the top-left corner of the plot area.
            graphics.DrawString(OrtakDil.Metin(formula), labelFont, Brushes.Black, plot.Left + 12, plot.Top + 10);

            using MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        /// <summary>
        /// Draws one fixed 180-pixel band per layer, sorted by TopElevation, with parameters, a
        /// hatch, a description and the top and bottom values; a groundwater line may be overlaid.
        /// Returns null when the borehole has no layers.
        /// </summary>
        private static byte[] CreateReportBoreholeParameterSectionPng(ProjectData project, BoreholeData borehole)
        {
            List<SoilLayer> layers = borehole.Layers.OrderBy(x => x.TopElevation).ToList();

            // The first letter of the trimmed, upper-cased soil code picks both the background
            // colour and the hatch style. O codes and "PT" share a colour and fall to Percent10
            // like unknown codes. The caller owns the returned brush and must dispose it.
            Brush HatchFor(SoilLayer layer)
            {
                string code = (layer.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
                Color back = code.StartsWith("G") ? Color.FromArgb(231, 207, 164) :
                    code.StartsWith("S") ? Color.FromArgb(247, 229, 143) :
                    code.StartsWith("C") ? Color.FromArgb(190, 211, 230) :
                    code.StartsWith("M") ? Color.FromArgb(210, 225, 205) :
                    code.StartsWith("O") || code == "PT" ? Color.FromArgb(194, 169, 142) :
                    Color.FromArgb(230, 230, 230);

                HatchStyle style = code.StartsWith("G") ? HatchStyle.LargeConfetti :
                    code.StartsWith("S") ? HatchStyle.Percent20 :
                    code.StartsWith("C") ? HatchStyle.Horizontal :
                    code.StartsWith("M") ? HatchStyle.DottedGrid :
                    HatchStyle.Percent10;

                // The hatch foreground is a half-transparent grey, so the background colour stays
                // visible.
                return new HatchBrush(style, Color.FromArgb(125, 70, 70, 70), back);
            }

            // Maps a depth to a pixel y by finding the layer that contains it and interpolating
            // within that layer's band, so the scale is piecewise and not uniform. For layers 0–2
            // and 2–6, depth 4 falls in the second layer with ratio 0.5, giving 130 + 1.5·180 =
            // 400.
            float DepthToY(decimal depth)
            {
                if (layers.Count == 0) return 130f;
                if (depth <= layers[0].TopElevation) return 130f;
                for (int index = 0; index < layers.Count; index++)
                {
                    SoilLayer layer = layers[index];
                    // The small tolerance lets a depth equal to a layer's bottom count in that
                    // layer; the thickness floor below prevents division by zero for a
                    // zero-thickness layer.
                    if (depth <= layer.BottomElevation + 0.000001m)
                    {
                        decimal thickness = Math.Max(0.000001m, layer.BottomElevation - layer.TopElevation);
                        decimal ratio = Math.Clamp((depth - layer.TopElevation) / thickness, 0m, 1m);
                        return 130f + (index + (float)ratio) * 180f;
                    }
                }
                // Depths below the last layer's bottom are pinned to the bottom edge of the last
                // band.
                return 130f + layers.Count * 180f;
            }

            if (layers.Count == 0) return null;

            // Bands start at y = 130 and end at 130 + n·180, which leaves 130 pixels below them:
            // three layers give an 800-pixel-high image.
            float height = 200 + layers.Count * 180 + 60;

            using Bitmap image = new Bitmap(1800, (int)Math.Ceiling(height));
            using Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            using Font strongTitle = new Font("Arial", 28, FontStyle.Bold);
            using Font boldFont = new Font("Arial", 15, FontStyle.Bold);
            using Font layerTitleFont = new Font("Arial", 17, FontStyle.Bold);
            using Font textFont = new Font("Arial", 13, FontStyle.Regular);
            using Font smallFont = new Font("Arial", 13, FontStyle.Regular);
            using Font depthFont = new Font("Arial", 12.5f, FontStyle.Bold);
            using Pen outerPen = new Pen(Color.Black, 1.8f);
            using Pen internalPen = new Pen(Color.FromArgb(175, 175, 175), 1);
            using Pen waterPen = new Pen(Color.FromArgb(0, 160, 205), 3) { DashStyle = DashStyle.Dash };
            using SolidBrush headerFill = new SolidBrush(Color.FromArgb(240, 243, 248));
            using SolidBrush black = new SolidBrush(Color.Black);

            graphics.DrawString(OrtakDil.Metin(borehole.Name + " — Zemin Tabakalarının Fiziksel ve Mekanik Parametreleri"), strongTitle, Brushes.Black, 40, 24);

            // The header's dividers at 1100, 1320 and 1650 line up with the dividers drawn in
            // every band below.
            RectangleF header = new RectangleF(40f, 82f, 1700f, 34f);
            graphics.FillRectangle(headerFill, header);
            graphics.DrawRectangle(outerPen, header.X, header.Y, header.Width, header.Height);
            graphics.DrawLine(outerPen, 1100, header.Top, 1100, header.Bottom);
            graphics.DrawLine(outerPen, 1320, header.Top, 1320, header.Bottom);
            graphics.DrawLine(outerPen, 1650, header.Top, 1650, header.Bottom);
            graphics.DrawString(OrtakDil.Metin("Zemin parametreleri"), boldFont, black, 50, header.Top + 7);
            graphics.DrawString(OrtakDil.Metin("Tarama"), boldFont, black, 1170, header.Top + 7);
            graphics.DrawString(OrtakDil.Metin("Açıklama"), boldFont, black, 1332, header.Top + 7);
            graphics.DrawString(OrtakDil.Metin("Kot"), boldFont, black, 1668, header.Top + 7);

            for (int index = 0; index < layers.Count; index++)
            {
                SoilLayer layer = layers[index];
                float top = 130f + index * 180f;
                float bottom = top + 180f;
                RectangleF band = new RectangleF(40f, top, 1700f, 180f);
                graphics.DrawRectangle(outerPen, band.X, band.Y, band.Width, band.Height);
                graphics.DrawLine(outerPen, 1100, top, 1100, bottom);
                graphics.DrawLine(outerPen, 1320, top, 1320, bottom);
                graphics.DrawLine(outerPen, 1650, top, 1650, bottom);
                // This thin divider separates the left parameter column from the right one, which
                // starts at col2 = 588.
                graphics.DrawLine(internalPen, 570, top + 30, 570, bottom - 12);
                graphics.DrawString(OrtakDil.Metin($"Tabaka {index + 1}    Zemin: {layer.SoilCode}"), layerTitleFont, black, 52, top + 8);

                float col1 = 54, col2 = 588, y = top + 40, step = 21.5f;
                // Both arrays are read with the same index in the loop below, so they must keep
                // the same length.
                string[] left =
                {
                    "γ doğal  : " + FormatReportDecimal(layer.NaturalUnitWeight) + " t/m³ [Doğal BHA]",
                    "γ doygun : " + FormatReportDecimal(layer.SaturatedUnitWeight) + " t/m³ [Doygun BHA]",
                    "İDİ      : " + FormatReportDecimal(layer.FineContent) + " % [İnce Dane İndeksi]",
                    "c'       : " + FormatReportDecimal(layer.Cohesion) + " t/m² [Kohezyon]",
                    "Wn       : " + FormatReportDecimal(layer.WaterContent) + " % [Su İçeriği]",
                    "LL       : " + Dash(layer.LiquidLimit) + " [Likit Limit]"
                };
                string[] right =
                {
                    "E        : " + FormatReportDecimal(layer.ElasticModulus) + " MPa [Elastisite Modülü]",
                    "ν        : " + FormatReportDecimal(layer.PoissonRatio) + " [Poisson Oranı]",
                    "φ'       : " + FormatReportDecimal(layer.FrictionAngle) + "° [Kayma Dayanım Açısı]",
                    "Cu       : " + FormatReportDecimal(layer.UndrainedStrength) + " kPa [Drenajsız Kayma Mukavemeti]",
                    "PL       : " + Dash(layer.PlasticLimit) + " [Plastik Limit]",
                    "PI       : " + Dash(layer.PlasticityIndex) + " [Plastisite İndeksi]"
                };
                for (int lineIndex = 0; lineIndex < left.Length; lineIndex++)
                {
                    graphics.DrawString(OrtakDil.Metin(left[lineIndex]), textFont, black, col1, y + lineIndex * step);
                    graphics.DrawString(OrtakDil.Metin(right[lineIndex]), textFont, black, col2, y + lineIndex * step);
                }

                // The hatch is inset two pixels inside the 1100–1320 cell, so it does not cover
                // the cell borders, and the brush is disposed per layer.
                using (Brush hatch = HatchFor(layer))
                    graphics.FillRectangle(hatch, 1102, top + 2, 216, 176);
                // The description wraps inside the cell's rectangle and falls back to the soil
                // code when it is blank.
                graphics.DrawString(OrtakDil.Metin(string.IsNullOrWhiteSpace(layer.Description) ? layer.SoilCode : layer.Description),
                    smallFont, black, new RectangleF(1332, top + 12, 310, 156));

                RectangleF depthBox = new RectangleF(1658, top + 10, 74, 160);
                // The layer's top value is printed at the top of the level cell and its bottom
                // value near the cell's bottom.
                graphics.DrawString(OrtakDil.Metin(FormatReportDecimal(layer.TopElevation) + " m"), depthFont, black, depthBox.Left, depthBox.Top);
                graphics.DrawString(OrtakDil.Metin(FormatReportDecimal(layer.BottomElevation) + " m"), depthFont, black, depthBox.Left, depthBox.Bottom - 22);
            }

            var (hasElevation, groundWaterDepth) = GroundWaterFor(project, borehole);
            // The water line is drawn only when GroundWaterFor reports no elevation and the depth
            // lies between 0 and the borehole depth inclusive.
            if (!hasElevation && groundWaterDepth >= 0 && groundWaterDepth <= borehole.Depth)
            {
                float waterY = DepthToY(groundWaterDepth);
                graphics.DrawLine(waterPen, 40, waterY, 40f + 1700, waterY);
                using SolidBrush water = new SolidBrush(Color.FromArgb(0, 125, 165));
                // The label sits 28 pixels above the dashed line, in the description column.
                graphics.DrawString(OrtakDil.Metin("YASS = " + FormatReportDecimal(groundWaterDepth) + " m"), layerTitleFont, water, 1120, waterY - 28);
            }

            using MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        /// <summary>
        /// Draws a schematic with a storey stack above a ground line, a foundation slab at a scaled
        /// depth and a text summary; returns null when the foundation width or length is not
        /// positive.
        /// </summary>
        private static byte[] CreateReportBuildingSectionPng(ProjectData project)
        {
            BuildingInfo building = project.Building;
            var (foundationWidth, foundationLength, _, isCircular) = GetReportFoundationGeometry(project);
            if (foundationWidth <= 0 || foundationLength <= 0) return null;

            using Bitmap image = new Bitmap(1100, 650);
            using Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using Font titleFont = new Font("Arial", 20, FontStyle.Bold);
            using Font textFont = new Font("Arial", 17);
            using Pen black = new Pen(Color.Black, 2);
            using Pen foundation = new Pen(Color.DimGray, 5);
            using Pen surface = new Pen(Color.SaddleBrown, 3);

            graphics.DrawString(OrtakDil.Metin("Yapı / Temel Şematik Kesiti"), titleFont, Brushes.Black, 55, 25);
            float groundY = 440;
            graphics.DrawLine(surface, 70, groundY, 1030, groundY);
            graphics.DrawString(OrtakDil.Metin("Zemin yüzeyi"), textFont, Brushes.SaddleBrown, 75, groundY + 8);

            // At least one storey is always drawn; the basement count is only printed, never
            // drawn.
            int floorCount = Math.Max(1, building.FloorCount);
            int basementCount = Math.Max(0, building.BasementCount);
            // At most 12 storeys of 28 pixels are drawn: 20 floors draw 12, so the building's top
            // lands at 440 − 336 = 104.
            int shownFloors = Math.Min(12, floorCount);
            float floorHeight = 28;
            float buildingWidth = 410;
            float buildingX = 345;
            float buildingTopY = groundY - shownFloors * floorHeight;

            graphics.DrawRectangle(black, buildingX, buildingTopY, buildingWidth, shownFloors * floorHeight);
            for (int index = 1; index < shownFloors; index++)
                graphics.DrawLine(black, buildingX, buildingTopY + index * floorHeight, buildingX + buildingWidth, buildingTopY + index * floorHeight);

            // The foundation depth maps to 35 pixels plus 18 per metre, capped at 125: 2 m gives
            // 71, and 5 m or deeper gives 125.
            float df = Math.Min(125, 35 + (float)building.FoundationDepth * 18);
            float foundationY = groundY + df;
            graphics.DrawLine(Pens.Gray, buildingX - 65, groundY, buildingX - 65, foundationY);
            graphics.DrawString(OrtakDil.Metin("Df = " + FormatReportDecimal(building.FoundationDepth) + " m"), textFont, Brushes.Black, 80, (groundY + foundationY) / 2 - 12);
            // The slab extends 50 pixels past the building on each side.
            graphics.DrawRectangle(foundation, buildingX - 50, foundationY, buildingWidth + 100, 20);
            // Circular foundations show their diameter together with the equivalent width, while
            // other foundations show width × length.
            string foundationText = isCircular
                ? $"{building.FoundationType}  D={FormatReportDecimal(building.CircularFoundationDiameter)} m  |  Beq=Leq={FormatReportDecimal(foundationWidth)} m"
                : $"{building.FoundationType} temel  Bf×Lf = {FormatReportDecimal(foundationWidth)}×{FormatReportDecimal(foundationLength)} m";
            graphics.DrawString(OrtakDil.Metin(foundationText), textFont, Brushes.Black, buildingX - 120, foundationY + 35);
            // The summary prints the unclamped FloorCount, so it may differ from the number of
            // storeys drawn.
            graphics.DrawString(OrtakDil.Metin($"Toplam kat: {building.FloorCount}   Bodrum: {basementCount}   W = {FormatReportDecimal(building.BuildingWeight)} ton"), textFont, Brushes.Black, buildingX - 120, 570);

            using MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
