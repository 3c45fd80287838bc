/*
 * Draws a depth chart of one selected result from an initial stress analysis of a shoring wall,
 * with an optional dashed overlay of a second result for comparison. DrawProject overrides the
 * base class member: it writes a title and an optional callout, then shows a placeholder message,
 * hands SonucMoment and SonucKayma to DrawGeneralResultPreview, or builds series through
 * GetResultSeries and plots them. GetResultSeries turns ResultName into one or more lists of
 * (depth, value) points taken from the wall spring solution, the per-side stress nodes, the axial
 * force calculation or the support springs. Depth runs down the vertical axis from 0 at the top to
 * the wall height, and values run horizontally on a scale that includes zero. Only the
 * AnalysisResult and ComparisonResult setters ask for a repaint.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;
using System.Drawing.Drawing2D;
using KikSabitiTurkce = Iksa.Core.Services.GeoteknikDegerlendirici;

namespace Iksa.Ui.Controls;

/// <summary>
/// Preview control that plots the result chosen by ResultName for AnalysisResult, adding
/// ComparisonResult as dashed lines on the same scale when it is set.
/// </summary>
public sealed class ResultPreviewControl : ProjectPreviewControl
{
    /// <summary>
    /// Names that GetResultSeries serves without the per-side node count check, because their
    /// series come from the wall solution, the axial calculation or the support springs rather than
    /// from RetainedSide and ExcavationSide by node index. Matching is exact, ignoring case.
    /// </summary>
    private static readonly HashSet<string> StressResultNames = new(StringComparer.OrdinalIgnoreCase)
    {
        KikSabitiTurkce.CizimLocalization.SonucYerDegistirme,
        KikSabitiTurkce.CizimLocalization.SonucDuvarRotasyonu,
        KikSabitiTurkce.CizimLocalization.SonucMoment,
        KikSabitiTurkce.CizimLocalization.SonucKayma,
        KikSabitiTurkce.CizimLocalization.SonucAksiyelKuvvet,
        KikSabitiTurkce.CizimLocalization.SonucDestekKuvvetleri,
        KikSabitiTurkce.CizimLocalization.SonucYayRijitlikleri
    };

    /// <summary>
    /// Result selector read on each paint; it decides the title, the callout, the axis scaling rule
    /// and which series GetResultSeries builds.
    /// </summary>
    private string resultName = KikSabitiTurkce.CizimLocalization.SonucGenelCizim;
    /// <summary>
    /// Stage used only to classify stability for the wall kinematics callout; when null, the
    /// displacement callout is drawn instead of the warning.
    /// </summary>
    private ConstructionStage? analysisStage;
    private InitialStressAnalysisResult? analysisResult;
    private InitialStressAnalysisResult? comparisonResult;

    /// <summary>
    /// Assigning this does not call Invalidate, so a new stage shows up at the next repaint.
    /// </summary>
    public ConstructionStage? AnalysisStage
    {
        get => analysisStage;
        set => analysisStage = value;
    }

    /// <summary>
    /// Assigning this does not call Invalidate either, so callers that switch the result need a
    /// repaint for the chart to change.
    /// </summary>
    public string ResultName
    {
        get => resultName;
        set => resultName = value;
    }

    /// <summary>
    /// Main result to plot; when null, DrawProject shows only the title, any callout and a
    /// placeholder message.
    /// </summary>
    public InitialStressAnalysisResult? AnalysisResult
    {
        get => analysisResult;
        set
        {
            // The field is stored before Invalidate so the repaint reads the new value.
            analysisResult = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Optional second result drawn as dashed lines, clamped into the main result's value range so
    /// it never widens the scale.
    /// </summary>
    public InitialStressAnalysisResult? ComparisonResult
    {
        get => comparisonResult;
        set
        {
            comparisonResult = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Draws the soil column in a narrow strip: one band per layer interval, a pale overlay over
    /// the excavated depth, a dashed groundwater line, an outline and a thick line down the right
    /// edge to the wall toe. Depths map to y as plot.Top + depth / maxDepth × plot.Height.
    /// </summary>
    private static void DrawExcavationProfile(
        Graphics graphics,
        ProjectModel project,
        ShoringSection section,
        InitialStressAnalysisResult result,
        RectangleF plot,
        float maxDepth)
    {
        // maxDepth is a divisor in every y mapping below, so a zero or near-zero depth draws
        // nothing instead of dividing by zero. Both callers pass at least 0.1.
        if (maxDepth <= 1e-6)
        {
            return;
        }

        using var wallPen = new Pen(Color.FromArgb(90, 96, 102), 1f);
        foreach (var interval in result.LayerIntervals)
        {
            // Intervals are clipped to the plotted depth range; for example, with maxDepth 10 an
            // interval from 8 to 14 m is drawn from 8 to 10 m.
            var top = Math.Clamp(interval.TopDepth, 0, maxDepth);
            var bottom = Math.Clamp(interval.BottomDepth, 0, maxDepth);
            // Intervals that lie wholly outside the range clip to zero thickness and are skipped.
            if (bottom - top <= 1e-9)
            {
                continue;
            }

            var rect = RectangleF.FromLTRB(plot.Left,
                plot.Top + (float)(top / maxDepth) * plot.Height,
                plot.Right,
                plot.Top + (float)(bottom / maxDepth) * plot.Height);
            // Each layer's own colour is used, with tan as the fallback passed to
            // Theme.ParseColor.
            using var brush = new SolidBrush(Theme.ParseColor(interval.Layer.ColorHex, Color.Tan));
            graphics.FillRectangle(brush, rect);
        }

        // A semi-transparent white band covers the soil from the top down to the excavation-side
        // surface, with a brown line at that level that overhangs the strip by 3 px on each side.
        var surfaceDepth = result.ExcavationSideSurfaceDepth;
        if (surfaceDepth > 1e-6)
        {
            var lowered = Math.Min(surfaceDepth, maxDepth);
            var top = plot.Top + (float)(lowered / maxDepth) * plot.Height;
            using var removedBrush = new SolidBrush(Color.FromArgb(200, Color.White));
            graphics.FillRectangle(removedBrush, RectangleF.FromLTRB(plot.Left, plot.Top, plot.Right, top));
            using var excavationPen = new Pen(Color.FromArgb(176, 124, 44), 1.4f);
            graphics.DrawLine(excavationPen, plot.Left - 3f, top, plot.Right + 3f, top);
        }

        // Groundwater depth is clamped like the layers, so a level below maxDepth is drawn on the
        // strip's bottom edge.
        if (section.Excavation.HasGroundwater)
        {
            var waterDepth = Math.Clamp(section.Excavation.BackWaterDepth, 0, maxDepth);
            var waterY = plot.Top + (float)(waterDepth / maxDepth) * plot.Height;
            using var waterPen = new Pen(Color.FromArgb(41, 132, 207), 1.6f) { DashStyle = DashStyle.Dash };
            graphics.DrawLine(waterPen, plot.Left, waterY, plot.Right, waterY);
        }

        graphics.DrawRectangle(wallPen, plot.X, plot.Y, plot.Width, plot.Height);
        // The toe line runs from the top down to WallHeight, capped at maxDepth so it cannot leave
        // the strip.
        var toeY = plot.Top + (float)(Math.Min(result.WallHeight, maxDepth) / maxDepth) * plot.Height;
        using var toePen = new Pen(Color.FromArgb(52, 58, 64), 3.2f);
        graphics.DrawLine(toePen, plot.Right, plot.Top, plot.Right, toeY);
    }

    /// <summary>
    /// Rounds a positive range up to 1, 2 or 5 times a power of ten. Example: 37 gives exponent 1,
    /// scale 10, fraction 3.7, so the result is 50; 0.5 gives exponent -1, scale 0.1, fraction 5,
    /// so the result is 0.5. Because the fraction lies in [1, 10), the result is never below the
    /// input.
    /// </summary>
    private static double NiceStep(double range)
    {
        // Zero, negative and tiny ranges would break Log10, so they get a step of 1.
        if (range <= 1e-9)
        {
            return 1d;
        }

        var exponent = Math.Floor(Math.Log10(range));
        var scale = Math.Pow(10d, exponent);
        var fraction = range / scale;
        var nice = fraction <= 1d ? 1d
            : fraction <= 2d ? 2d
            : fraction <= 5d ? 5d
            : 10d;
        return nice * scale;
    }

    /// <summary>
    /// Paints the whole chart in a fixed order: title and callout, the early exits for a missing
    /// result, moment/shear or empty series, then axes, grid, soil strip, value scale, tick labels,
    /// excavation line, zero line, series, comparison overlay and legend. Later steps draw over
    /// earlier ones.
    /// </summary>
    protected override void DrawProject(Graphics g, ProjectModel project, ShoringSection section)
    {
        using var titleFont = Theme.HeaderFont(9);
        using var labelFont = Theme.BodyFont(11);
        // The title is ResultName passed through Dil.Cevir and upper-cased, drawn at a fixed 14,12
        // offset; the callouts below are placed 10 px to the right of its measured width.
        var label = Dil.Cevir(ResultName).ToUpperInvariant();
        TextRenderer.DrawText(g, label, titleFont, new Point(14, 12), Theme.PrimaryDark);

        // For the wall kinematics view the callout reports the node with the largest absolute
        // horizontal displacement, or a warning when the stage classifies as Missing.
        if (ResultName.Contains(KikSabitiTurkce.CizimLocalization.SonucDuvarKinematigi, StringComparison.OrdinalIgnoreCase) &&
            AnalysisResult is { } wallResult)
        {
            var nodes = wallResult.WallSpringSolution.Nodes;
            if (nodes.Count > 0)
            {
                // Ordering by absolute value picks the largest movement in either direction; First
                // is safe here because the node count was checked above.
                var worstNode = nodes
                    .OrderByDescending(static n => Math.Abs(n.HorizontalDisplacement))
                    .First();
                using var caloutFont = Theme.BodyFont(8.2f);
                var titleSize = TextRenderer.MeasureText(g, label, titleFont);
                var calloutX = 14 + titleSize.Width + 10;
                var stage = AnalysisStage;
                // The warning replaces the displacement text only when a stage is set; with no
                // stage the displacement callout is always shown.
                if (stage is not null && StageStabilityClassifier.Classify(stage, wallResult).Status == StageStability.Missing)
                {
                    using var warningFont = Theme.HeaderFont(8.6f);
                    TextRenderer.DrawText(
                        g,
                        KikSabitiTurkce.CizimLocalization.BilgiOnEki +
                        Dil.Sec(
                            KikSabitiTurkce.CizimLocalization.BuAsamadaOlculmedi,
                            KikSabitiTurkce.CizimLocalization.BuAsamadaOlculmediEn),
                        warningFont,
                        new Point(14 + titleSize.Width + 10, 14),
                        Color.FromArgb(176, 42, 24));
                }
                else
                {
                    // Displacement is multiplied by 1000 before formatting with one decimal, so
                    // 0.0123 is written as 12.3, next to the node depth. Dil.Sec receives two
                    // variants with the depth and displacement in different orders.
                    TextRenderer.DrawText(
                        g,
                        KikSabitiTurkce.CizimLocalization.BilgiOnEki +
                        Dil.Sec(
                            KikSabitiTurkce.CizimLocalization.KinematikTrBaslangic + $"{worstNode.Depth:0.0}" +
                            KikSabitiTurkce.CizimLocalization.KinematikTrOrta +
                            $"{worstNode.HorizontalDisplacement * 1000:0.0}" +
                            KikSabitiTurkce.CizimLocalization.KinematikTrSon,
                            KikSabitiTurkce.CizimLocalization.KinematikEnBaslangic +
                            $"{worstNode.HorizontalDisplacement * 1000:0.0}" +
                            KikSabitiTurkce.CizimLocalization.KinematikEnOrta +
                            $"{worstNode.Depth:0.0} m"),
                        caloutFont,
                        new Point(calloutX, 15),
                        Color.FromArgb(58, 65, 72));
                }
            }
        }
        else if (ResultName.Equals(KikSabitiTurkce.CizimLocalization.SonucAksiyelKuvvet, StringComparison.OrdinalIgnoreCase) &&
                 AnalysisResult is { } axialResult)
        {
            // The axial callout runs a full AxialForceCalculator pass on each paint just to show
            // the toe resistance in kN; GetResultSeries runs its own pass for the same view.
            var axial = AxialForceCalculator.Calculate(project, section, axialResult);
            using var caloutFont = Theme.BodyFont(8.2f);
            var titleSize = TextRenderer.MeasureText(g, label, titleFont);
            var calloutX = 14 + titleSize.Width + 10;
            TextRenderer.DrawText(
                g,
                KikSabitiTurkce.CizimLocalization.BilgiOnEki +
                Dil.Sec(
                    KikSabitiTurkce.CizimLocalization.UcDirenciTr + $"{axial.ToeResistance:0.0} kN",
                    KikSabitiTurkce.CizimLocalization.UcDirenciEn + $"{axial.ToeResistance:0.0} kN"),
                caloutFont,
                new Point(calloutX, 15),
                Color.FromArgb(58, 65, 72));
        }

        // The chart area spans x 118 to Width-35 and y 55 to Height-50. The 70-114 strip to its
        // left holds the soil profile, and depth labels sit in x 4-66.
        var plot = RectangleF.FromLTRB(118, 55, Width - 35, Height - 50);
        var axisPlot = RectangleF.FromLTRB(70, 55, 114, Height - 50);
        // Without a result there is nothing to scale against, so only the placeholder message is
        // drawn, centred and word-wrapped in the chart area.
        if (AnalysisResult is null)
        {
            var message = KikSabitiTurkce.CizimLocalization.SonucGosterilecekAnalizBulunmuyor;
            TextRenderer.DrawText(g, message, labelFont, Rectangle.Round(plot), Theme.TextMuted,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            return;
        }

        // Moment and shear use the split two-chart layout, which gets the soil strip rectangle and
        // lays its charts out to the right of it.
        if (ResultName.Equals(KikSabitiTurkce.CizimLocalization.SonucMoment, StringComparison.OrdinalIgnoreCase) ||
            ResultName.Equals(KikSabitiTurkce.CizimLocalization.SonucKayma, StringComparison.OrdinalIgnoreCase))
        {
            DrawGeneralResultPreview(g, project, section, AnalysisResult, axisPlot);
            return;
        }

        // An empty list means the name matched nothing, or the per-side node counts did not match
        // the wall nodes.
        var series = GetResultSeries(ResultName, AnalysisResult, project);
        if (series.Count == 0)
        {
            var message = Dil.Sec(
                KikSabitiTurkce.CizimLocalization.SonucBuAdimIcinGosterilebilirSonuc,
                KikSabitiTurkce.CizimLocalization.SonucBuAdimIcinGosterilebilirSonucEn);

            TextRenderer.DrawText(g, message, labelFont, Rectangle.Round(plot), Theme.TextMuted,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            return;
        }

        // The wall height sets the depth scale; the 0.1 floor keeps the depth-to-y division finite
        // for a zero height.
        var height = Math.Max(AnalysisResult.WallHeight, 0.1);
        using var axisPen = new Pen(Color.FromArgb(58, 65, 72), 1.5f);
        g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
        g.DrawLine(axisPen, plot.Left, plot.Top, plot.Right, plot.Top);

        using var gridPen = new Pen(Theme.Border) { DashStyle = DashStyle.Dash };
        // Four dashed lines split the depth axis into fifths, matching the six depth labels drawn
        // later.
        for (var i = 1; i < 5; i++)
        {
            var y = plot.Top + plot.Height * i / 5f;
            g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
        }

        DrawExcavationProfile(g, project, section, AnalysisResult, axisPlot, (float)height);

        // Every finite value across all series feeds the shared horizontal scale; NaN and
        // infinities are dropped here and again when points are plotted.
        var rawValues = series
            .SelectMany(static s => s.Data)
            .Select(static point => point.Value)
            .Where(double.IsFinite)
            .ToList();

        double min;
        double max;
        // Kinematic views other than rotation use a symmetric scale around zero so movement either
        // way is shown to the same extent. Example: a largest magnitude of 12.3 gives NiceStep 20
        // and an axis from -20 to 20; all values under 0.5 give -0.5 to 0.5.
        if (ResultName.Contains(KikSabitiTurkce.CizimLocalization.SonucDuvarKinematigi, StringComparison.OrdinalIgnoreCase) &&
            !ResultName.Contains(KikSabitiTurkce.CizimLocalization.SonucRotasyon, StringComparison.OrdinalIgnoreCase))
        {
            var symmetricMagnitude = rawValues.Select(Math.Abs).DefaultIfEmpty(0d).Max();
            var maximum = NiceStep(Math.Max(0.5, symmetricMagnitude));
            min = -maximum;
            max = maximum;
        }
        else
        {
            // Other views always include zero: values 3 to 8 give 0 to 8, and -4 to 6 give -4 to
            // 6. With no values the axis runs from 0 to 1.
            min = rawValues.Count == 0 ? 0 : Math.Min(0d, rawValues.Min());
            max = rawValues.Count == 0 ? 1 : Math.Max(0d, rawValues.Max());
            // All-zero data would give a zero range and a divide by zero in the x mapping, so the
            // axis is widened to -0.5 to 0.5.
            if (max - min <= 1e-9)
            {
                min = Math.Min(min, -0.5);
                max = Math.Max(max, 0.5);
            }
        }

        // Values map to x as plot.Left + (value - min) / range × plot.Width; with -20 to 20 and a
        // 400 px chart, 5 lands 250 px from the left.
        var range = max - min;
        // A zero line is drawn only when zero lies strictly inside the scale, at its mapped x
        // position. The block further down draws over it with a style that depends on the view.
        if (min < -1e-9 && max > 1e-9)
        {
            var zeroX = plot.Left + (float)((0 - min) / range) * plot.Width;
            using var zeroPen = new Pen(Color.FromArgb(90, 96, 102), 1.6f);
            g.DrawLine(zeroPen, zeroX, plot.Top, zeroX, plot.Bottom);
        }

        using var axisLabelFont = Theme.BodyFont(7.8f);
        using var tickFont = Theme.BodyFont(8.0f);
        // Six depth labels at fifths of the wall height, so a 12 m wall reads 0.0, 2.4, 4.8, 7.2,
        // 9.6 and 12.0 m, each right-aligned in an 18 px box centred on its grid line.
        for (var i = 0; i <= 5; i++)
        {
            var depth = height * i / 5d;
            var y = plot.Top + plot.Height * i / 5f;
            TextRenderer.DrawText(g, $"{depth:0.0} m", axisLabelFont,
                new Rectangle(4, (int)(y - 9), 62, 18), Theme.TextMuted,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        // Five value labels at quarters of the range above the chart, e.g. -20, -10, 0, 10, 20;
        // FormatAxisTick picks the decimals from the full range.
        for (var i = 0; i <= 4; i++)
        {
            var value = min + range * i / 4d;
            var x = plot.Left + plot.Width * i / 4f;
            TextRenderer.DrawText(g, FormatAxisTick(value, range), axisLabelFont,
                new Rectangle((int)x - 34, (int)plot.Top - 25, 68, 18), Theme.TextMuted,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        var excavationSideSurface = AnalysisResult.ExcavationSideSurfaceDepth;
        // The excavation line and its label appear only when the excavation surface is strictly
        // inside the wall height, away from the top and toe edges.
        if (excavationSideSurface > 1e-6 && excavationSideSurface < height - 1e-6)
        {
            var y = plot.Top + (float)(excavationSideSurface / height) * plot.Height;
            using var excavationLinePen = new Pen(Color.FromArgb(235, 150, 100, 20), 2.2f) { DashStyle = DashStyle.Dash };
            g.DrawLine(excavationLinePen, plot.Left, y, plot.Right, y);
            using var excavationLabelFont = Theme.BodyFont(7.5f);
            var lowerLabel = Dil.Sec(
                KikSabitiTurkce.CizimLocalization.SonucKazi + $"{excavationSideSurface:0.0}" +
                KikSabitiTurkce.CizimLocalization.KaziEtiketiSonEki,
                KikSabitiTurkce.CizimLocalization.SonucKaziEn + $"{excavationSideSurface:0.0}" +
                KikSabitiTurkce.CizimLocalization.KaziEtiketiSonEki);
            // The label is measured so it can be right-aligned 4 px inside the chart's right edge
            // and sit just above the dashed line.
            var labelTextSize = TextRenderer.MeasureText(lowerLabel, excavationLabelFont);
            TextRenderer.DrawText(g, lowerLabel, excavationLabelFont, new Point(
                    (int)plot.Right - labelTextSize.Width - 4,
                    (int)y - labelTextSize.Height - 1),
                Color.FromArgb(176, 124, 44));
        }

        if (min < 0 && max > 0)
        {
            var zeroX = plot.Left + (float)((0 - min) / range) * plot.Width;
            // Kinematic views get a heavy zero line with short end caps and a label on a white
            // box, marking the undeflected wall position; other views get a light dashed line.
            if (ResultName.Contains(KikSabitiTurkce.CizimLocalization.SonucDuvarKinematigi, StringComparison.OrdinalIgnoreCase))
            {
                using var zeroPen = new Pen(Color.FromArgb(90, 96, 102), 3f);
                g.DrawLine(zeroPen, zeroX, plot.Top, zeroX, plot.Bottom);
                using var zeroCapPen = new Pen(Color.FromArgb(90, 96, 102), 3f);
                g.DrawLine(zeroCapPen, zeroX - 7, plot.Top, zeroX + 7, plot.Top);
                g.DrawLine(zeroCapPen, zeroX - 7, plot.Bottom, zeroX + 7, plot.Bottom);
                using var zeroLabelFont = new Font(KikSabitiTurkce.CizimLocalization.YaziTipiAdi, 7.6f, FontStyle.Bold);
                var zeroLabel = Dil.Sec(
                    KikSabitiTurkce.CizimLocalization.SonucYerDegistirmeYok,
                    KikSabitiTurkce.CizimLocalization.SonucYerDegistirmeYokEn);
                var labelSize = TextRenderer.MeasureText(zeroLabel, zeroLabelFont);
                using var zeroLabelBrush = new SolidBrush(Color.FromArgb(235, 255, 255, 255));
                var labelRect = new RectangleF(zeroX + 6, plot.Top + 2, labelSize.Width + 4, labelSize.Height + 2);
                g.FillRectangle(zeroLabelBrush, labelRect);
                TextRenderer.DrawText(g, zeroLabel, zeroLabelFont,
                    new Point((int)zeroX + 8, (int)plot.Top + 3), Color.FromArgb(58, 65, 72));
            }
            else
            {
                using var zeroPen = new Pen(Color.FromArgb(115, 58, 65, 72), 1.1f) { DashStyle = DashStyle.Dash };
                g.DrawLine(zeroPen, zeroX, plot.Top, zeroX, plot.Bottom);
            }
        }

        // Each series keeps only finite values and clamps depths to at least 0. Its values always
        // fit inside min..max, since the scale was built from the same values.
        foreach (var entry in series)
        {
            var points = entry.Data
                .Where(static point => double.IsFinite(point.Value))
                .Select(point => new
                {
                    Plot = new PointF(
                        plot.Left + (float)((point.Value - min) / range) * plot.Width,
                        plot.Top + (float)(Math.Max(0, point.Depth) / height) * plot.Height)
                })
                .ToArray();
            // Support-type series are built with Connected false and are drawn as 7 px dots, as is
            // any series with a single point, because DrawLines needs at least two points.
            if (!entry.Connected || points.Length == 1)
            {
                using var pointBrush = new SolidBrush(entry.Color);
                foreach (var p in points)
                {
                    g.FillEllipse(pointBrush, p.Plot.X - 3.5f, p.Plot.Y - 3.5f, 7f, 7f);
                }

                continue;
            }

            if (points.Length > 1)
            {
                // For axial force the area between the zero line and the curve is shaded, closing
                // the polygon with points on the zero line at the first and last depth.
                if (ResultName.Equals(KikSabitiTurkce.CizimLocalization.SonucAksiyelKuvvet, StringComparison.OrdinalIgnoreCase) &&
                    range > 1e-9)
                {
                    var zeroX = plot.Left + (float)((0 - min) / range) * plot.Width;
                    using var shadeBrush = new SolidBrush(Color.FromArgb(40, entry.Color));
                    var shadePolygon = new List<PointF> { new(zeroX, points[0].Plot.Y) };
                    shadePolygon.AddRange(points.Select(static p => p.Plot));
                    shadePolygon.Add(new PointF(zeroX, points[^1].Plot.Y));
                    g.FillPolygon(shadeBrush, shadePolygon.ToArray());
                }

                using var pen = new Pen(entry.Color, 2.2f);
                g.DrawLines(pen, points.Select(static p => p.Plot).ToArray());
            }
        }

        if (ComparisonResult is { } comparison)
        {
            // The comparison is looked up under the same ResultName, so it shows the same quantity
            // from the other result.
            var comparisonSeries = GetResultSeries(ResultName, comparison, project);
            foreach (var entry in comparisonSeries)
            {
                var points = entry.Data
                    .Where(static point => double.IsFinite(point.Value))
                    .Select(point => new PointF(
                        plot.Left + (float)((Math.Clamp(point.Value, min, max) - min) / range) * plot.Width,
                        plot.Top + (float)(Math.Max(0, point.Depth) / height) * plot.Height))
                    .ToArray();

                // Comparison series with fewer than two points are skipped entirely, including
                // disconnected support series.
                if (points.Length > 1)
                {
                    using var pen = new Pen(entry.Color, 1.4f) { DashStyle = DashStyle.Dash };
                    g.DrawLines(pen, points);
                }
            }

            using var comparisonLabelFont = Theme.BodyFont(7.4f);
            TextRenderer.DrawText(
                g,
                KikSabitiTurkce.CizimLocalization.KarsilastirmaAciklamasi,
                comparisonLabelFont,
                new Point((int)plot.Left, (int)plot.Bottom + 32),
                Theme.TextMuted);
        }

        // Legend entries run left to right below the chart; each advances x by the text width plus
        // 31 px for the 22 px swatch and gaps.
        var legendX = (int)plot.Left + 8;
        foreach (var entry in series)
        {
            using var pen = new Pen(entry.Color, 3f);
            g.DrawLine(pen, legendX, (int)plot.Bottom + 17, legendX + 22, (int)plot.Bottom + 17);

            var values = entry.Data.Select(static point => point.Value).Where(double.IsFinite).ToList();
            var entryText = entry.Name;
            if (values.Count > 0)
            {
                var entryMin = values.Min();
                var entryMax = values.Max();
                // The span used for formatting is at least the absolute maximum, so a constant
                // series still gets sensible decimals; min 0 and max 0 give a span of 0 and
                // FormatAxisTick falls back to one decimal.
                var entryRange = Math.Max(entryMax - entryMin, Math.Abs(entryMax));
                entryText += $" [{FormatAxisTick(entryMin, entryRange)} .. {FormatAxisTick(entryMax, entryRange)}]";
            }
            TextRenderer.DrawText(g, entryText, tickFont,
                new Point(legendX + 27, (int)plot.Bottom + 8), Theme.Text);
            legendX += 31 + TextRenderer.MeasureText(entryText, tickFont).Width;
        }
    }

    /// <summary>
    /// Draws the moment and shear layout: depth labels and the soil profile in the given strip,
    /// then a moment chart and a shear chart side by side to its right. Example with Width 800 and
    /// the strip ending at 114: the charts span 154 to 780, each 293 px wide with a 40 px gap.
    /// </summary>
    private void DrawGeneralResultPreview(
        Graphics g,
        ProjectModel project,
        ShoringSection section,
        InitialStressAnalysisResult result,
        RectangleF plot)
    {
        using var labelFont = Theme.BodyFont(11);
        var height = (float)Math.Max(result.WallHeight, 0.1);
        // Both series are built even though only one name was selected, so moment and shear always
        // appear together.
        var bendingSeries = GetResultSeries(KikSabitiTurkce.CizimLocalization.SonucMoment, result, project);
        var shearSeries = GetResultSeries(KikSabitiTurkce.CizimLocalization.SonucKayma, result, project);
        // The message box spans from the strip to Width-35, the same right edge as the
        // single-chart area.
        if (bendingSeries.Count == 0 && shearSeries.Count == 0)
        {
            var message = Dil.Sec(
                KikSabitiTurkce.CizimLocalization.SonucBuAdimIcinGosterilebilirSonuc,
                KikSabitiTurkce.CizimLocalization.SonucBuAdimIcinGosterilebilirSonucEn);

            TextRenderer.DrawText(g, message, labelFont, Rectangle.Round(RectangleF.FromLTRB(
                plot.Left, plot.Top, Width - 35, plot.Bottom)), Theme.TextMuted,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            return;
        }

        using var tickFont = Theme.BodyFont(7.8f);
        var top = plot.Top;
        var bottom = plot.Bottom;
        for (var i = 0; i <= 5; i++)
        {
            var depth = height * i / 5d;
            var y = top + (bottom - top) * i / 5f;
            TextRenderer.DrawText(g, $"{depth:0.0} m", tickFont,
                new Rectangle(4, (int)y - 9, 62, 18), Theme.TextMuted,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        // The profile uses the same depth floor as the charts, so layers line up with the chart
        // depths.
        DrawExcavationProfile(g, project, section, result, plot, height);

        var pairGap = 40f;
        var sectionPlot = RectangleF.FromLTRB(plot.Right + pairGap, plot.Top, Width - 20, plot.Bottom);
        var halfWidth = (sectionPlot.Width - pairGap) / 2f;
        var bendingPlot = new RectangleF(sectionPlot.Left, sectionPlot.Top, halfWidth, sectionPlot.Height);
        var shearPlot = new RectangleF(sectionPlot.Left + halfWidth + pairGap, sectionPlot.Top, halfWidth, sectionPlot.Height);

        DrawSignedResultAxis(g, bendingPlot, bendingSeries, height, KikSabitiTurkce.CizimLocalization.SonucMomentKNm, leftLabels: true);
        DrawSignedResultAxis(g, shearPlot, shearSeries, height, KikSabitiTurkce.CizimLocalization.SonucKesmeKNm, leftLabels: false);
    }

    /// <summary>
    /// Draws one chart with a value scale that includes zero, shaded curves, markers at the largest
    /// and smallest values, and a legend. leftLabels chooses which outer tick label is pushed
    /// outside the chart edge.
    /// </summary>
    private static void DrawSignedResultAxis(
        Graphics g,
        RectangleF plot,
        List<ResultSeries> series,
        float height,
        string title,
        bool leftLabels)
    {
        using var axisPen = new Pen(Color.FromArgb(58, 65, 72), 1.5f);
        g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
        g.DrawLine(axisPen, plot.Left, plot.Top, plot.Right, plot.Top);
        using var gridPen = new Pen(Theme.Border) { DashStyle = DashStyle.Dash };
        for (var i = 1; i < 5; i++)
        {
            var y = plot.Top + plot.Height * i / 5f;
            g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
        }

        using var titleFont = new Font(KikSabitiTurkce.CizimLocalization.YaziTipiAdi, 8.4f, FontStyle.Bold);
        var titleSize = TextRenderer.MeasureText(g, title, titleFont);
        TextRenderer.DrawText(g, title, titleFont, new Point((int)(plot.Left + plot.Width / 2 - titleSize.Width / 2), (int)plot.Top - 34), Theme.Text);

        var values = series.SelectMany(static s => s.Data).Where(static p => double.IsFinite(p.Value)).Select(static p => p.Value).ToList();
        // Same scaling rule as the non-kinematic single chart: zero is included, empty data gives
        // 0 to 1, and a zero range widens to -0.5 to 0.5.
        var min = values.Count == 0 ? 0 : Math.Min(0d, values.Min());
        var max = values.Count == 0 ? 1 : Math.Max(0d, values.Max());
        if (max - min <= 1e-9)
        {
            min = Math.Min(min, -0.5);
            max = Math.Max(max, 0.5);
        }

        var range = max - min;
        using var axisLabelFont = Theme.BodyFont(7.6f);
        for (var i = 0; i <= 4; i++)
        {
            var value = min + range * i / 4d;
            var x = plot.Left + plot.Width * i / 4f;
            // Only the end tick next to the 40 px gap is aligned toward the gap (right-aligned for
            // the left chart's last tick, left-aligned for the right chart's first tick); other
            // ticks are centred in a 56 px box.
            var right = leftLabels && i == 4 || !leftLabels && i == 0;
            var flags = right ? (leftLabels ? TextFormatFlags.Right : TextFormatFlags.Left) | TextFormatFlags.VerticalCenter
                : TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            var bounds = right
                ? leftLabels
                    ? new Rectangle((int)x - 58, (int)plot.Top - 15, 56, 14)
                    : new Rectangle((int)x + 2, (int)plot.Top - 15, 56, 14)
                : new Rectangle((int)x - 28, (int)plot.Top - 15, 56, 14);
            // These ticks always use one decimal, unlike FormatAxisTick in the single chart.
            TextRenderer.DrawText(g, value.ToString("0.0"), axisLabelFont, bounds, Theme.TextMuted, flags);
        }

        if (min < 0 && max > 0)
        {
            var zeroX = plot.Left + (float)((0 - min) / range) * plot.Width;
            using var zeroPen = new Pen(Color.FromArgb(115, 58, 65, 72), 1.1f) { DashStyle = DashStyle.Dash };
            g.DrawLine(zeroPen, zeroX, plot.Top, zeroX, plot.Bottom);
        }

        foreach (var item in series)
        {
            var points = item.Data.Where(static p => double.IsFinite(p.Value)).Select(p => new
            {
                Plot = new PointF(
                    plot.Left + (float)((p.Value - min) / range) * plot.Width,
                    plot.Top + (float)(Math.Max(0d, p.Depth) / height) * plot.Height),
                p.Value,
                p.Depth
            }).ToArray();
            // Series with fewer than two finite points draw nothing, not even a dot.
            if (points.Length <= 1)
            {
                continue;
            }

            using var pen = new Pen(item.Color, 2.2f);
            g.DrawLines(pen, points.Select(static p => p.Plot).ToArray());
            // The shading is filled after the line, so the translucent fill lies over the curve
            // between the zero line and the values.
            var zeroX = plot.Left + (float)((0 - min) / range) * plot.Width;
            using var fill = new SolidBrush(Color.FromArgb(35, item.Color));
            var shaded = new List<PointF> { new(zeroX, points[0].Plot.Y) };
            shaded.AddRange(points.Select(static p => p.Plot));
            shaded.Add(new PointF(zeroX, points[^1].Plot.Y));
            g.FillPolygon(fill, shaded.ToArray());
            using var valueFont = new Font(KikSabitiTurkce.CizimLocalization.YaziTipiAdi, 7.4f, FontStyle.Bold);
            // near is the largest value and far the smallest; the first marker's label goes above
            // the point and the second below.
            var near = points.OrderByDescending(static p => p.Value).First();
            var far = points.OrderBy(static p => p.Value).First();
            DrawValueMarker(g, plot, near.Plot, near.Value, item.Color, valueFont, below: true);
            // A second marker is drawn only when the extremes differ, so a flat series is labelled
            // once.
            if (Math.Abs(far.Value - near.Value) > 1e-6)
            {
                DrawValueMarker(g, plot, far.Plot, far.Value, item.Color, valueFont, below: false);
            }
        }

        using var legendFont = Theme.BodyFont(7.6f);
        var legendX = (int)plot.Left;
        foreach (var item in series)
        {
            using var legendPen = new Pen(item.Color, 3f);
            g.DrawLine(legendPen, legendX, (int)plot.Bottom + 14, legendX + 18, (int)plot.Bottom + 14);
            TextRenderer.DrawText(g, item.Name, legendFont, new Point(legendX + 22, (int)plot.Bottom + 7), Theme.Text);
            legendX += 26 + TextRenderer.MeasureText(item.Name, legendFont).Width;
        }
    }

    /// <summary>
    /// Marks one value with a dot and a three-decimal label on a white box, keeping the label 2 px
    /// inside the chart on every side.
    /// </summary>
    private static void DrawValueMarker(
        Graphics g,
        RectangleF plot,
        PointF point,
        double value,
        Color color,
        Font font,
        bool below)
    {
        // Values that round to zero are not marked, so curves touching the zero line get no label
        // there.
        if (Math.Abs(value) < 1e-6)
        {
            return;
        }

        using var dot = new SolidBrush(color);
        g.FillEllipse(dot, point.X - 3f, point.Y - 3f, 6f, 6f);
        var text = value.ToString("0.000");
        var size = TextRenderer.MeasureText(text, font);
        // With below true the offset is negative, which in screen coordinates puts the label above
        // the point.
        var dy = below ? -size.Height - 6 : 6;
        var x = Math.Clamp(point.X - size.Width / 2f, plot.Left + 2f, plot.Right - size.Width - 2f);
        var y = Math.Clamp(point.Y + dy, plot.Top + 2f, plot.Bottom - size.Height - 2f);
        using var back = new SolidBrush(Color.FromArgb(230, 255, 255, 255));
        g.FillRectangle(back, x - 2f, y - 1f, size.Width + 4f, size.Height + 2f);
        TextRenderer.DrawText(g, text, font, new Point((int)x, (int)y), color);
    }

    /// <summary>
    /// Chooses decimals from the size of a quarter of the span. Example: a span of 1 gives 0.25,
    /// -Log10 is about 0.6, ceiling 1, plus 1 is 2 decimals; a span of 50 gives 12.5 and 0
    /// decimals. Digits are limited to 0-6.
    /// </summary>
    private static string FormatAxisTick(double value, double scale)
    {
        if (!double.IsFinite(value))
        {
            // Non-finite values print as a fixed localized text instead of a number.
            return KikSabitiTurkce.CizimLocalization.TanimsizDeger;
        }

        if (scale <= 1e-12)
        {
            return value.ToString("0.0");
        }

        // Spans under 1e-4 switch to exponent notation, since fixed decimals would need more than
        // six places.
        if (scale < 1e-4)
        {
            return value.ToString("0.0e-00");
        }

        var digits = (int)Math.Ceiling(-Math.Log10(scale / 4d)) + 1;
        digits = Math.Clamp(digits, 0, 6);
        return value.ToString("0." + new string('0', digits));
    }

    /// <summary>
    /// One plotted sample: depth in metres down the wall and the value in the series' own unit.
    /// </summary>
    private sealed record ChartPoint(double Depth, double Value);
    /// <summary>
    /// A named, coloured curve; Connected false makes DrawProject draw it as separate dots.
    /// </summary>
    private sealed record ResultSeries(string Name, Color Color, IReadOnlyList<ChartPoint> Data, bool Connected = true);

    /// <summary>
    /// Builds a series that skips nodes without a value and caps values above max(0, cap). Example:
    /// with cap 2.5 a raw 7 is plotted as 2.5; a negative cap caps at 0, and an infinite cap leaves
    /// values unchanged.
    /// </summary>
    private static ResultSeries BestPressureSeries(
        string name,
        Color color,
        IEnumerable<StressNodeResult> nodes,
        Func<StressNodeResult, double?> pressureSelector,
        double cap)
    {
        var points = new List<ChartPoint>();
        foreach (var node in nodes)
        {
            var raw = pressureSelector(node);
            if (raw is null)
            {
                continue;
            }

            var value = double.IsFinite(cap) && raw.Value > Math.Max(0, cap) ? Math.Max(0, cap) : raw.Value;
            points.Add(new ChartPoint(node.Depth, value));
        }

        return new ResultSeries(name, color, points);
    }

    /// <summary>
    /// Builds a rising series that stops where it first goes over cap. Values below zero are raised
    /// to 0 and non-finite ones skipped. Example: previous point (4 m, 80), next node (6 m, 120),
    /// cap 100 gives fraction 0.5 and a final point at (5 m, 100).
    /// </summary>
    private static ResultSeries CapAtCoefficientLine(
        string name,
        Color color,
        IEnumerable<StressNodeResult> nodes,
        Func<StressNodeResult, double?> pressureSelector,
        double cap)
    {
        var points = new List<ChartPoint>();
        ChartPoint? previous = null;
        foreach (var node in nodes)
        {
            var raw = pressureSelector(node);
            if (raw is null || !double.IsFinite(raw.Value))
            {
                continue;
            }

            var value = Math.Max(0, raw.Value);
            // An infinite cap disables the cut, so every finite node is kept.
            if (!double.IsFinite(cap) || value <= cap)
            {
                var point = new ChartPoint(node.Depth, value);
                previous = point;
                points.Add(point);
                continue;
            }

            // Interpolation needs a previous point below the cap; value > previous.Value always
            // holds here because value is above the cap.
            if (previous is not null && previous.Value < cap && value > previous.Value)
            {
                var fraction = (cap - previous.Value) / (value - previous.Value);
                var crossingDepth = previous.Depth + fraction * (node.Depth - previous.Depth);
                points.Add(new ChartPoint(crossingDepth, cap));
                break;
            }

            // When the very first usable node is already over the cap, one point at the cap is
            // kept so the series is not empty.
            if (points.Count == 0)
            {
                points.Add(new ChartPoint(node.Depth, cap));
            }

            break;
        }

        return new ResultSeries(name, color, points);
    }

    /// <summary>
    /// Maps a result name to its series. Exact-name views are checked first, then views found by
    /// substring, in order, so the first substring that matches wins. Unknown names return an empty
    /// list, which callers show as a message.
    /// </summary>
    private static List<ResultSeries> GetResultSeries(
        string name,
        InitialStressAnalysisResult result,
        ProjectModel project)
    {
        var sPlus = result.WallSpringSolution;

        // Views not in StressResultNames read RetainedSide and ExcavationSide by the wall node
        // index, so mismatched counts return nothing instead of reading the wrong node or running
        // past the list.
        if (!StressResultNames.Contains(name) &&
            (result.RetainedSide.Count != sPlus.Nodes.Count || result.ExcavationSide.Count != sPlus.Nodes.Count))
        {
            return new();
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucYerDegistirme, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.YerDegistirmeMm, Color.FromArgb(34, 104, 171),
                    sPlus.Nodes, static n => n.HorizontalDisplacement * 1000d),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucDuvarRotasyonu, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.RotasyonMrad, Color.FromArgb(124, 83, 168),
                    sPlus.Nodes, static n => n.Rotation * 1000d),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucMoment, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.SonucMomentKNm, Color.FromArgb(202, 80, 70),
                    sPlus.Nodes, static n => n.BendingMoment),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucKayma, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.SonucKesmeKNm, Color.FromArgb(225, 136, 43),
                    sPlus.Nodes, static n => n.ShearForce),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucAksiyelKuvvet, StringComparison.OrdinalIgnoreCase))
        {
            // The axial calculation uses project.ActiveSection, since this method receives no
            // section.
            var axial = AxialForceCalculator.Calculate(project, project.ActiveSection, result);
            return new()
            {
                new ResultSeries(KikSabitiTurkce.CizimLocalization.SonucNTAksiyelKn, Color.FromArgb(96, 74, 154),
                    axial.Nodes.Select(static n => new ChartPoint(n.Depth, n.NormalForce)).ToList())
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucYatayBasinclar, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.GeriDolguBasinci, Color.FromArgb(49, 103, 176),
                    sPlus.Nodes, static n => n.RetainedPressure),
                MakeSeries(KikSabitiTurkce.CizimLocalization.KaziTarafiBasinci, Color.FromArgb(39, 142, 91),
                    sPlus.Nodes, static n => n.ExcavationPressure),
                MakeSeries(KikSabitiTurkce.CizimLocalization.NetBasinc, Color.FromArgb(205, 75, 72),
                    sPlus.Nodes, static n => n.NetPressure),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucEgilmeEgimi, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                new ResultSeries(KikSabitiTurkce.CizimLocalization.NetDugumYuku, Color.FromArgb(50, 132, 103),
                    sPlus.Nodes.Select((node, i) => new ChartPoint(
                        node.Depth,
                        node.RetainedPressure * result.RetainedSide[i].TributaryHeight -
                        node.ExcavationPressure * result.ExcavationSide[i].TributaryHeight)).ToList()),
            };
        }

        if (name.Equals(KikSabitiTurkce.CizimLocalization.SonucDestekKuvvetleri, StringComparison.OrdinalIgnoreCase))
        {
            // Supports are split into two disconnected series by comparing Type with two localized
            // constants; supports of any other type are not shown.
            return new()
            {
                new ResultSeries(KikSabitiTurkce.CizimLocalization.SonucAnkrajlar, Color.FromArgb(34, 128, 93),
                    sPlus.Supports.Where(static s => s.Type == KikSabitiTurkce.CizimLocalization.DestekTipiAnkraj).Select(static s => new ChartPoint(s.Depth, s.TotalHorizontalLoad)).ToList(), false),
                new ResultSeries(KikSabitiTurkce.CizimLocalization.SonucPayandalar, Color.FromArgb(190, 82, 55),
                    sPlus.Supports.Where(static s => s.Type == KikSabitiTurkce.CizimLocalization.DestekTipiPayanda).Select(static s => new ChartPoint(s.Depth, s.TotalHorizontalLoad)).ToList(), false)
            };
        }

        // Names starting with SonucGorunum (case-sensitive) read the excavation side; every other
        // name reads the retained side.
        var stressColumns = name.StartsWith(KikSabitiTurkce.CizimLocalization.SonucGorunum, StringComparison.Ordinal)
            ? result.ExcavationSide
            : result.RetainedSide;

        if (name.Contains(KikSabitiTurkce.CizimLocalization.OuGerilme, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.CatlakSuyuBasinci, Color.FromArgb(41, 132, 207),
                    stressColumns, static node => node.CrackWaterPressure),
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.OpGerilme, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.DusayGerilme, Color.FromArgb(36, 99, 164), stressColumns, static node => node.TotalVerticalStress),
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.NGerilme, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.BoslukSuyuBasinci, Color.FromArgb(37, 143, 207), stressColumns, static node => node.PoreWaterPressure),
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.OdnGerilme, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.EfektifDusayGerilme, Color.FromArgb(28, 137, 94), stressColumns, static node => node.EffectiveVerticalStress),
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.SursarjGerilmeleri, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.OssYuzey, Color.FromArgb(38, 130, 176), stressColumns, static node => node.SurfaceSurchargeStress),
                MakeSeries(KikSabitiTurkce.CizimLocalization.OsnSeritYuk, Color.FromArgb(86, 165, 80), stressColumns, static node => node.StripSurchargeStress),
                MakeSeries(KikSabitiTurkce.CizimLocalization.OlnCizgiYuk, Color.FromArgb(230, 145, 56), stressColumns, static node => node.LineSurchargeStress),
                MakeSeries(KikSabitiTurkce.CizimLocalization.OtnNoktasalYuk, Color.FromArgb(183, 76, 151), stressColumns, static node => node.PointSurchargeStress),
                MakeSeries(KikSabitiTurkce.CizimLocalization.OdsToplam, Color.FromArgb(42, 48, 56), stressColumns, static node => node.TotalSurchargeStress)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.KGerilmeKatsayilar, StringComparison.OrdinalIgnoreCase))
        {
            // Passive coefficients are capped at five times the largest non-negative K0 so very
            // large Kp values do not flatten the other curves. Example: a largest K0 of 0.6 caps
            // Kp at 3.0; the 1e-6 floor keeps the cap positive.
            var cap = Math.Max(1e-6, stressColumns.Select(static node => Math.Max(0d, node.K0)).DefaultIfEmpty(0d).Max() * 5);
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.KaEtiketi, Color.FromArgb(205, 75, 72), stressColumns, static node => node.Ka),
                MakeSeries(KikSabitiTurkce.CizimLocalization.K0Etiketi, Color.FromArgb(49, 103, 176), stressColumns, static node => node.K0),
                BestPressureSeries(KikSabitiTurkce.CizimLocalization.KpEtiketi, Color.FromArgb(39, 142, 91), stressColumns,
                    static node => node.Kp, cap),
                MakeSeries(KikSabitiTurkce.CizimLocalization.KaBirinciYontem, Color.FromArgb(230, 145, 56), stressColumns,
                    static node => node.MethodResults.FirstOrDefault(static method => method.Method == PressureMethod.CoulombVarsayim)?.Ka),
                BestPressureSeries(KikSabitiTurkce.CizimLocalization.KpBirinciYontem, Color.FromArgb(183, 76, 151), stressColumns,
                    static node => node.MethodResults.FirstOrDefault(static method => method.Method == PressureMethod.CoulombVarsayim)?.Kp, cap),
                MakeSeries(KikSabitiTurkce.CizimLocalization.KaIkinciYontem, Color.FromArgb(96, 96, 96), stressColumns,
                    static node => node.MethodResults.FirstOrDefault(static method => method.Method == PressureMethod.Rankine)?.Ka),
                BestPressureSeries(KikSabitiTurkce.CizimLocalization.KpIkinciYontem, Color.FromArgb(28, 168, 150), stressColumns,
                    static node => node.MethodResults.FirstOrDefault(static method => method.Method == PressureMethod.Rankine)?.Kp, cap),
                MakeSeries(KikSabitiTurkce.CizimLocalization.SismikAktifKatsayi, Color.FromArgb(196, 30, 58), stressColumns,
                    static node => node.SeismicActiveCoefficient),
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.SismikArtis, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.SismikBasincArtisi, Color.FromArgb(196, 30, 58), stressColumns, static node => node.SeismicPressureIncrement)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.OuSursarjYatay, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.OuSursarjYatayBasinci, Color.FromArgb(28, 137, 94), stressColumns, static node => node.OuSurchargeHorizontalPressure)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.ToplamBasinclar, StringComparison.OrdinalIgnoreCase))
        {
            // The passive curve is cut where it first goes over five times the largest at-rest
            // total pressure; with 40 as the largest, the cap is 200.
            var cap = stressColumns
                .Where(static node => node.AtRestTotalPressure.HasValue)
                .Select(static node => Math.Max(0d, node.AtRestTotalPressure!.Value))
                .DefaultIfEmpty(0d)
                .Max() * 5;
            // With no positive at-rest pressure the cap becomes infinite, so CapAtCoefficientLine
            // keeps the whole passive curve.
            if (cap <= 1e-9)
            {
                cap = double.PositiveInfinity;
            }

            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.AktifToplamBasinc, Color.FromArgb(205, 75, 72), stressColumns, static node => node.ActiveTotalPressure),
                MakeSeries(KikSabitiTurkce.CizimLocalization.SukunetToplamBasinc, Color.FromArgb(49, 103, 176), stressColumns, static node => node.AtRestTotalPressure),
                CapAtCoefficientLine(KikSabitiTurkce.CizimLocalization.PasifToplamBasinc, Color.FromArgb(39, 142, 91), stressColumns,
                    static node => node.PassiveTotalPressure, cap)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.ZeminYatakKatsayilari, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.SchmittYatakKatsayisi, Color.FromArgb(91, 83, 165), stressColumns, static node => node.SchmittSubgradeModulus),
                MakeSeries(KikSabitiTurkce.CizimLocalization.ChadeissonYatakKatsayisi, Color.FromArgb(221, 124, 48), stressColumns, static node => node.ChadeissonSubgradeModulus),
                MakeSeries(KikSabitiTurkce.CizimLocalization.SecilenYatakKatsayisi, Color.FromArgb(28, 137, 94), stressColumns, static node => node.SelectedSubgradeModulus)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.DugumYayRijitligi, StringComparison.OrdinalIgnoreCase))
        {
            return new()
            {
                MakeSeries(KikSabitiTurkce.CizimLocalization.DugumYayRijitligiEtiketi, Color.FromArgb(28, 137, 94), stressColumns, static node => node.NodalSpringStiffness)
            };
        }

        if (name.Contains(KikSabitiTurkce.CizimLocalization.SonucYayRijitlikleri, StringComparison.OrdinalIgnoreCase))
        {
            // Anchor and strut springs come from SupportSprings and are drawn as dots; the two
            // lists use different stiffness members.
            return new()
            {
                new ResultSeries(KikSabitiTurkce.CizimLocalization.AnkrajYayRijitligi, Color.FromArgb(34, 128, 93),
                    result.SupportSprings.Anchors.Select(static s => new ChartPoint(s.Depth, s.HorizontalNodalSpringStiffness))
                        .ToList(), false),
                new ResultSeries(KikSabitiTurkce.CizimLocalization.PayandaYayRijitligi, Color.FromArgb(190, 82, 55),
                    result.SupportSprings.Struts.Select(static s => new ChartPoint(s.Depth, s.HorizontalSpringPerMeter))
                        .ToList(), false)
            };
        }

        return new();
    }

    /// <summary>
    /// Builds a series from every stress node. Non-finite values are kept here and dropped when
    /// drawn.
    /// </summary>
    private static ResultSeries MakeSeries(
        string name,
        Color color,
        IEnumerable<StressNodeResult> nodes,
        Func<StressNodeResult, double> pressureSelector) =>
        new(name, color, nodes.Select(node => new ChartPoint(node.Depth, pressureSelector(node))).ToList());

    /// <summary>
    /// Same as above for wall spring solution nodes.
    /// </summary>
    private static ResultSeries MakeSeries(
        string name,
        Color color,
        IEnumerable<WallNodeSolution> nodes,
        Func<WallNodeSolution, double> valueSelector) =>
        new(name, color, nodes.Select(node => new ChartPoint(node.Depth, valueSelector(node))).ToList());

    /// <summary>
    /// Drops nodes whose selector returns null, so partial results keep only the depths that have a
    /// value.
    /// </summary>
    private static ResultSeries MakeSeries(
        string name,
        Color color,
        IEnumerable<StressNodeResult> nodes,
        Func<StressNodeResult, double?> pressureSelector) =>
        new(name, color, nodes.Select(node => new { node.Depth, B = pressureSelector(node) })
            .Where(static entry => entry.B is not null)
            .Select(static entry => new ChartPoint(entry.Depth, entry.B!.Value))
            .ToList());
}
