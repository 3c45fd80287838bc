/*
 * Renders the report figures as PNG byte arrays and builds the basement pressure snapshot. Each
 * image method checks its input first and returns null when there is nothing to draw. Otherwise it
 * paints with GDI+ onto a white bitmap of fixed size, at absolute pixel positions, and saves it to
 * a MemoryStream. Most drawn text goes through OrtakDil.Metin. The spectrum chart gets its levels
 * from GetReportSelectedAfadLevels. The basement snapshot samples BasementPressureSolver down the
 * excavation depth.
 */
using QuadeLin.Ortak;
using BrireVio.Models;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace BrireVio
{
    public partial class MainForm : Form
    {
    private static byte[] CreateReportBasePressurePng(ProjectData project)
    {
        var building = project.Building;
        var general = project.Report?.General ?? new ReportGeneralSettings();
        // Report settings take over from the building values only when they are positive.
        decimal qort = general.AverageBasePressure > 0 ? general.AverageBasePressure : building.AveragePressure;
        decimal qmax = general.MaximumBasePressure > 0 ? general.MaximumBasePressure : building.MaximumPressure;
        var geometry = GetReportFoundationGeometry(project);
        decimal length = geometry.L, width = geometry.B, area = geometry.Area;
        bool round = geometry.Circular;
        // Because && binds tighter than ||, this returns null when either plan dimension is
        // non-positive or when both pressures are non-positive. Callers get null, not an image.
        if (length <= 0 || width <= 0 || qort <= 0 && qmax <= 0) return null;
        // When only one pressure is known it is copied to the other, so the diagram turns into a
        // flat band.
        if (qmax <= 0) qmax = qort;
        if (qort <= 0) qort = qmax;
        using var bmp = new Bitmap(1100, 650);
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using var title = new Font("Arial", 20, FontStyle.Bold);
        using var label = new Font("Arial", 17);
        using var pen = new Pen(Color.Black, 2);
        using var arrow = new Pen(Color.RoyalBlue, 4);
        g.DrawString(OrtakDil.Metin("Temel Taban Basıncı Şeması"), title, Brushes.Black, 55, 25);
        var slab = new RectangleF(170, 175, 760, 95);
        g.DrawRectangle(pen, slab.X, slab.Y, slab.Width, slab.Height);
        // The circular label shows the building's diameter and the geometry's area. The
        // rectangular label shows geometry L then B.
        g.DrawString(OrtakDil.Metin(round
            ? $"D={FormatReportDecimal(building.CircularFoundationDiameter)} m (A={FormatReportDecimal(area)} m²)"
            : $"Bf×Lf = {FormatReportDecimal(length)}×{FormatReportDecimal(width)} m"), label, Brushes.Black, slab.X + 250, slab.Y + 30);
        float baseY = slab.Bottom + 220;
        // The 0.001 floor keeps the qort/qmax ratio finite.
        decimal p = Math.Max(0.001m, qmax);
        // The right ordinate is always 150 px, and the left one is scaled by qort/qmax. For
        // example, qort=10 and qmax=20 give a left height of 75 px. When qort is larger than qmax,
        // the left ordinate grows past 150 px.
        float arrowHeight = 150 * (float)(qort / p), minHeight = 150;
        float left = slab.Left + 40, right = slab.Right - 40;
        g.DrawLine(pen, left, baseY, right, baseY);
        // This sloped line joins the tops of the two ordinates and closes the trapezoid.
        g.DrawLine(arrow, left, baseY - arrowHeight, right, baseY - minHeight);
        g.DrawLine(arrow, left, baseY, left, baseY - arrowHeight);
        g.DrawLine(arrow, right, baseY, right, baseY - minHeight);
        g.DrawString(OrtakDil.Metin("qort = " + FormatReportDecimal(qort) + " t/m²"), label, Brushes.RoyalBlue, left, baseY + 20);
        g.DrawString(OrtakDil.Metin("qmax = " + FormatReportDecimal(qmax) + " t/m²"), label, Brushes.RoyalBlue, right - 190, baseY + 20);
        g.DrawString(OrtakDil.Metin("Şematik gösterim — hesap sonuçlarındaki taban basınçları"), label, Brushes.DimGray, 250, 580);
        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png);
        return ms.ToArray();
    }

    private static byte[] CreateReportVs30Png(ProjectData project)
    {
        if (project.Soil.VsProfile.Count == 0) return null;
        using var bmp = new Bitmap(1650, 975);
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        // The VsProfilCizimi.Ciz call does all the drawing inside a rectangle with a 20/16 px
        // margin. Its title string is passed as is, not through Metin.
        VsProfilCizimi.Ciz(g, new RectangleF(20, 16, 1610, 943), project.Soil.VsProfile,
            project.Building.FoundationDepth, project.Soil.Vs30, 2.6f, "Arial", "Vs Hız Profili");
        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png);
        return ms.ToArray();
    }

    private static byte[] CreateReportSpectrumPng(ProjectData project)
    {
    // Levels are kept only when both Sds and Sd1 are positive. If none qualify, no chart is drawn.
    var levels = GetReportSelectedAfadLevels(project.Report.Afad)
        .Where(item => item.Params.Sds > 0 && item.Params.Sd1 > 0)
        .ToList();
        if (levels.Count == 0) return null;
    // A non-positive TL is replaced by 6.0 s. The same default is repeated inline in the axis
    // range, the markers and the legend.
    decimal TL(AfadLevelParameters afad) => afad.Tl > 0 ? afad.Tl : 6.0m;
    // Piecewise spectrum: it rises from 0.4·Sds at T=0 to Sds at TA, stays flat to TB, falls as
    // Sd1/T up to TL, and as Sd1·TL/T² after that. For example, Sds=1, Sd1=0.5, TA=0.1, TB=0.5 and
    // TL=6 give 0.7 at T=0.05, 0.5 at T=1 and about 0.047 at T=8.
    decimal Sa(AfadLevelParameters afad, decimal x)
        {
            // When TA is not positive the rising branch is skipped, and the curve starts at the
            // plateau.
            if (afad.Ta > 0 && x <= afad.Ta)
                return (0.4m + 0.6m * x / afad.Ta) * afad.Sds;
            if (x <= afad.Tb) return afad.Sds;
            var tl = TL(afad);
            // The 0.01 floors prevent division by zero for T=0 or a zero TL.
            if (x <= Math.Max(0.01m, tl))
                return afad.Sd1 / Math.Max(0.01m, x);
            return afad.Sd1 * Math.Max(0.01m, tl) / Math.Max(0.01m, x * x);
        }

    // The axis length for each level is the largest of 3.5, 1.05·TL, 3.5·TB and 1.8 s. The chart
    // uses the largest over all levels, capped at 8 s. With the default TL this gives 6.3 s.
    decimal maxT = levels.Max(item => Math.Max(3.50m, Math.Max((item.Params.Tl > 0 ? item.Params.Tl : 6.0m) * 1.05m, Math.Max(item.Params.Tb * 3.5m, 1.80m))));
        maxT = Math.Min(8.0m, maxT);
        // The vertical range is 1.2 times the largest Sds, and never less than 0.25 g.
        decimal maxY = levels.Max(item => Math.Max(0.25m, item.Params.Sds * 1.20m));
        using var bmp = new Bitmap(1500, 900);
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        RectangleF plot = new(115, 95, 940, 645);
        float X(decimal by) => plot.Left + (float)(by / maxT) * plot.Width;
        // Pixel y grows downward, so Sa is measured up from the bottom of the plot.
        float Y(decimal sa) => plot.Bottom - (float)(sa / maxY) * plot.Height;

    using var axisPen = new Pen(Color.Black, 2);
    using var gridPen = new Pen(Color.Gainsboro, 1);
    using var titleFont = new Font("Arial", 26, FontStyle.Bold);
    using var labelFont = new Font("Arial", 17);
    using var axisFont = new Font("Arial", 14);
    using var sectionFont = new Font("Arial", 15, FontStyle.Bold);
    using var smallFont = new Font("Arial", 13);
    var curveColors = new[] { Color.RoyalBlue, Color.Firebrick, Color.SeaGreen, Color.DarkOrange };
    g.DrawString(OrtakDil.Metin(levels.Count == 1 ? levels[0].Label + " Tasarım Spektrumu" : "Seçilen DD Düzeyleri Tasarım Spektrumları"), titleFont, Brushes.Black, 115, 28);
    g.DrawRectangle(axisPen, plot.X, plot.Y, plot.Width, plot.Height);
    // Eleven vertical grid lines at tenths of maxT. The labels use tr-TR formatting, so the
    // decimal separator is a comma.
    for (int i = 0; i <= 10; i++)
    {
        decimal x = maxT * i / 10m;
        float px = X(x);
        g.DrawLine(gridPen, px, plot.Top, px, plot.Bottom);
        g.DrawString(OrtakDil.Metin(x.ToString("0.##", CultureInfo.GetCultureInfo("tr-TR"))), axisFont, Brushes.Black, px - 12, plot.Bottom + 8);
    }
    // Nine horizontal grid lines at eighths of maxT's counterpart, maxY.
    for (int i = 0; i <= 8; i++)
    {
        decimal sa = maxY * i / 8m;
        float py = Y(sa);
        g.DrawLine(gridPen, plot.Left, py, plot.Right, py);
        g.DrawString(OrtakDil.Metin(sa.ToString("0.##", CultureInfo.GetCultureInfo("tr-TR"))), axisFont, Brushes.Black, 60, py - 8);
    }

        for (int levelIndex = 0; levelIndex < levels.Count; levelIndex++)
        {
            var item = levels[levelIndex].Params;
            // Colours repeat after four levels.
            using var curvePen = new Pen(curveColors[levelIndex % curveColors.Length], 3.5f);
            var points = new List<PointF>();
            // The curve is sampled every 0.01 s up to and including maxT. For example, maxT=6.3
            // gives 631 points.
            for (decimal t = 0; t <= maxT + 0.0001m; t += 0.01m)
                points.Add(new PointF(X(t), Y(Sa(item, t))));
            // DrawLines needs at least two points.
            if (points.Count > 1) g.DrawLines(curvePen, points.ToArray());

            // The dashed marker lines use the curve colour at alpha 130.
            using var dashPen = new Pen(Color.FromArgb(130, curveColors[levelIndex % curveColors.Length]), 1.2f) { DashStyle = DashStyle.Dash };
            // TA/TB/TL markers are drawn only when exactly one level is plotted.
            if (levels.Count == 1)
            {
                foreach (var periodMarker in new[] { (item.Ta, "TA"), (item.Tb, "TB"), (item.Tl > 0 ? item.Tl : 6.0m, "TL") })
                {
                    // A marker is skipped when its period is non-positive or lies beyond the axis.
                    if (periodMarker.Item1 <= 0 || periodMarker.Item1 > maxT) continue;
                    float px = X(periodMarker.Item1);
                    g.DrawLine(dashPen, px, plot.Top, px, plot.Bottom);
                    // The label x is clamped to 90 px inside the right edge. Its row, 24 px apart,
                    // comes from the first position of the value in the period array, so equal
                    // periods land on the same row.
                    g.DrawString(OrtakDil.Metin(periodMarker.Item2 + "=" + FormatReportDecimal(periodMarker.Item1) + " s"), axisFont,
                        Brushes.Black, Math.Min(px + 5, plot.Right - 90), plot.Top + 10 + Array.IndexOf(new[] { item.Ta, item.Tb, item.Tl > 0 ? item.Tl : 6.0m }, periodMarker.Item1) * 24);
                }
            }
        }

        g.DrawString(OrtakDil.Metin("Periyot, T (s)"), labelFont, Brushes.Black, plot.Left + plot.Width / 2 - 40, plot.Bottom + 46);
        g.DrawString(OrtakDil.Metin("Sae(T) (g)"), labelFont, Brushes.Black, 22, plot.Top - 4);

        // The legend box has a fixed 700 px height. Each level uses 30 + 4×25 + 10 = 140 px of it.
        var legend = new RectangleF(1090, 105, 380, 700);
        using var legendBrush = new SolidBrush(Color.FromArgb(247, 249, 252));
        g.FillRectangle(legendBrush, legend);
        g.DrawRectangle(axisPen, legend.X, legend.Y, legend.Width, legend.Height);
        g.DrawString(OrtakDil.Metin("Seçilen deprem düzeyleri"), sectionFont, Brushes.Black, legend.Left + 14, legend.Top + 14);
        float legendY = legend.Top + 52;
        for (int i = 0; i < levels.Count; i++)
        {
            var item = levels[i].Params;
            string name = levels[i].Label;
            using var colorPen = new Pen(curveColors[i % curveColors.Length], 4);
            g.DrawLine(colorPen, legend.Left + 16, legendY + 8, legend.Left + 48, legendY + 8);
            g.DrawString(OrtakDil.Metin(name), sectionFont, Brushes.Black, legend.Left + 58, legendY - 2);
            legendY += 30;

            string[] lines =
            {
                "SS=" + FormatReportDecimal(item.Ss) + "   S1=" + FormatReportDecimal(item.S1),
                "SDS=" + FormatReportDecimal(item.Sds) + "   SD1=" + FormatReportDecimal(item.Sd1),
                $"PGA={FormatReportDecimal(item.Pga)} g   PGV={FormatReportDecimal(item.Pgv)} cm/sn",
                $"TA={FormatReportDecimal(item.Ta)} s   TB={FormatReportDecimal(item.Tb)} s   TL={FormatReportDecimal(item.Tl > 0 ? item.Tl : 6.0m)} s"
            };
            foreach (var line in lines)
            {
                g.DrawString(OrtakDil.Metin(line), smallFont, Brushes.Black, legend.Left + 20, legendY);
                legendY += 25;
            }
            legendY += 10;
        }
        // The site class is pinned near the bottom of the legend box, whatever the number of
        // levels.
        g.DrawString(OrtakDil.Metin("Yerel zemin sınıfı: " + project.Soil.SelectedSiteClass), smallFont, Brushes.DimGray, legend.Left + 18, legend.Bottom - 36);

    using var ms = new MemoryStream();
    bmp.Save(ms, ImageFormat.Png);
        return ms.ToArray();
    }

        /// <summary>
        /// Checked levels are collected in DD-1…DD-4 order. When none are checked, the selected
        /// ground-motion level and its parameters are used instead, so the list is never empty. The
        /// spectrum filter can still empty it.
        /// </summary>
        private static List<(string Label, AfadLevelParameters Params)> GetReportSelectedAfadLevels(AfadReportSettings afad)
    {
        var levels = new List<(string, AfadLevelParameters)>();
        if (afad.ReportDd1) levels.Add(("DD-1", afad.Dd1));
        if (afad.ReportDd2) levels.Add(("DD-2", afad.Dd2));
        if (afad.ReportDd3) levels.Add(("DD-3", afad.Dd3));
        if (afad.ReportDd4) levels.Add(("DD-4", afad.Dd4));
        if (levels.Count == 0) levels.Add((afad.SelectedGroundMotionLevel, GetSelectedAfadParameters(afad)));
        return levels;
    }

    private static byte[] CreateReportSoilProfilePng(ProjectData project, BoreholeData borehole)
    {
        if (borehole.Layers.Count == 0) return null;
        using var image = new Bitmap(900, 900);
        using var g = Graphics.FromImage(image);
        g.Clear(Color.White);
        // Layer elevations are read as depths from the top and scaled by the borehole depth, which
        // is floored at 1 m. For example, with depth 20 m, a 5–10 m layer is drawn from y=250 to
        // y=440.
        decimal totalDepth = Math.Max(1m, borehole.Depth);
        var plot = new Rectangle(120, 60, 500, 760);
        using var font = new Font("Arial", 16);
        g.DrawString(OrtakDil.Metin(borehole.Name + " İdealize Zemin Profili"), font, Brushes.Black, 120, 20);
        for (int i = 0; i < borehole.Layers.Count; i++)
        {
            SoilLayer layer = borehole.Layers[i];
            float y1 = plot.Top + (float)(layer.TopElevation / totalDepth * plot.Height);
            float y2 = plot.Top + (float)(layer.BottomElevation / totalDepth * plot.Height);
            RectangleF rect = RectangleF.FromLTRB(plot.Left, y1, plot.Right, y2);
            // The fill tint cycles with the layer index, using the i%3 and i%2 patterns, so
            // neighbouring layers differ.
            using var brush = new SolidBrush(Color.FromArgb(225 - i % 3 * 15, 235 - i % 2 * 10, 240));
            g.FillRectangle(brush, rect);
            g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
            g.DrawString(OrtakDil.Metin($"Tabaka {i + 1}  {layer.SoilCode}  {layer.Description}"), font, Brushes.Black, rect.Left + 10, rect.Top + 8);
            g.DrawString(OrtakDil.Metin($"{layer.TopElevation:0.##}-{layer.BottomElevation:0.##} m"), font, Brushes.Black, rect.Right + 15, rect.Top + 8);
        }
        using var stream = new MemoryStream();
        image.Save(stream, ImageFormat.Png);
        return stream.ToArray();
    }

    private static BasementReportSnapshot BuildBasementReportSnapshot(ProjectData project, BoreholeData borehole)
    {
        var building = project.Building;
        // Excavation depth is foundation depth minus foundation thickness, floored at 0. For
        // example, 4.5 − 0.5 = 4.0 m.
        decimal excavationDepth = Math.Max(0m, building.FoundationDepth - building.FoundationThickness);
        if (building.BasementCount <= 0 || excavationDepth <= 0)
            return new BasementReportSnapshot(0m, 0m, 0m, 0m, 0m, 0m, 0m, "—", new List<BasementPressurePoint>());

        // A null borehole gives an empty layer list. The layers are sorted by top elevation.
        var layers = borehole?.Layers.OrderBy(x => x.TopElevation).ToList() ?? new List<SoilLayer>();
        // The chosen layer is the first one whose inclusive range contains the excavation depth,
        // so a boundary depth picks the upper layer. If none contains it, the last layer after
        // sorting is used.
        var target = layers.FirstOrDefault(x => excavationDepth >= x.TopElevation && excavationDepth <= x.BottomElevation) ?? layers.LastOrDefault();
        // The unit weight falls back to 1.8 when there is no layer or the layer's value is not
        // positive.
        decimal gamma = target != null && target.NaturalUnitWeight > 0 ? target.NaturalUnitWeight : 1.8m;
        decimal gammaWater = 1.0m;
        decimal surcharge = Math.Max(0m, project.Report.General.BasementSurcharge);
        // Out-of-range indices are clamped, so a negative value means cohesionless and anything
        // above 2 means stiff cohesive.
        int behavior = Math.Clamp(project.Report.General.BasementSoilBehaviorIndex, 0, 2);
        string behaviorName = behavior == 1 ? "Yumuşak - Orta Katı Kohezyonlu Zemin" : behavior == 2 ? "Katı - Sert Kohezyonlu Zemin" : "Kohezyonsuz Zemin";
        var groundwater = GroundWaterFor(project, borehole);
        // When groundwater is absent, its depth is set to decimal.MaxValue and the submerged
        // height hs to zero.
        decimal ygs = groundwater.Absent ? decimal.MaxValue : groundwater.Depth;
        // hs is the part of the excavation below the water table.
        decimal hs = groundwater.Absent ? 0m : Math.Max(0m, excavationDepth - ygs);
        decimal h = excavationDepth;
        decimal dry = h - hs;
        decimal effectiveOverburden = gamma * dry + Math.Max(0m, gamma - gammaWater) * hs + surcharge;
        // kh is 0.4·Sds. For example, Sds=1.0, γ=1.8 and h=4 give kh=0.4 and a dynamic soil term
        // of 2.88.
        decimal kh = 0.40m * project.Soil.Sds;
        decimal dynamicSoil = kh * gamma * h;

        var points = new List<BasementPressurePoint>();
        void AddPoint(decimal depth)
        {
            BasementPressurePoint p = BasementPressureSolver.Calculate(
                depth, h, gamma, gammaWater, surcharge, Math.Max(1, project.Building.BasementCount),
                behavior, kh, ygs, groundwater.Absent);
            points.Add(p);
        }
        // Samples run every 0.10 m from the surface down to just above h. The bottom point is
        // added when the last sample is not within 0.0001 m of h. For example, h=4.05 gives 0–4.00
        // in 41 samples plus 4.05.
        for (decimal z = 0m; z < h; z += 0.10m) AddPoint(z);
        if (points.Count == 0 || Math.Abs(points[points.Count - 1].Depth - h) > 0.0001m) AddPoint(h);

        // Water force is 7/12·kh·γw·hs². For example, kh=0.4 and hs=2 give about 0.933. It acts at
        // the water-table depth plus 0.6·hs, or at zero when there is no submerged height.
        decimal waterForce = 7m / 12m * kh * gammaWater * hs * hs;
        decimal waterArm = hs > 0 ? ygs + 0.60m * hs : 0m;
        return new BasementReportSnapshot(h, hs, gamma, surcharge, dynamicSoil, waterForce, waterArm, behaviorName, points);
    }
    }
}
