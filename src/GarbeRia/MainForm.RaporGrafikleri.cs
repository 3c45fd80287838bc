/*
 * Renders chart bitmaps and a text report from analysis results, and resets the form's controls to
 * their defaults. Each Render method creates a fixed-size bitmap, clears it to white, and hands
 * panel rectangles to DrawTitledPlot, DrawSeriesPlot or DrawChartFrame. Those all go through
 * PrepareChartPanel, which draws the border and title and returns a plot rectangle plus a font and
 * brush that the caller disposes in a finally block. BuildReport gathers figures from the valid
 * entries of groupsByName, FormatReportText lays them out as text, and ShowReport posts that text.
 * ResetDefaults sets isLoading for its whole run, and OnRefreshRequested reads it to skip
 * ApplyModeState meanwhile.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Draws one tall 360x900 chart for the chosen kind. The switch picks the title, x and y
    /// series, axis label, colour and style. Period01 to Period03 plot against Levels as bar,
    /// spectrum and profile, and every later kind plots against Widths with the default line style.
    /// The default branch covers Period12 and any other value, and Period10 onward derive x from
    /// Damping through a per-point conversion. The Graphics is disposed on return, but the bitmap
    /// is not, so the caller owns it.
    /// </summary>
    private Bitmap RenderKindChart(AnalysisResult5 result, GraphKind kind)
    {
        Bitmap bitmap = new Bitmap(360, 900);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            string title;
            IReadOnlyList<double> x;
            IReadOnlyList<double> y;
            string pngLabel;
            Color color;
            ChartStyle style = ChartStyle.Line;
            switch (kind)
            {
                case GraphKind.Period01:
                    title = Resources.Messages.agD();
                    x = result.Factors;
                    y = result.Levels;
                    pngLabel = Resources.Messages.BK();
                    color = Color.RoyalBlue;
                    style = ChartStyle.Bar;
                    break;
                case GraphKind.Period02:
                    title = Resources.Messages.agV();
                    x = result.Limits;
                    y = result.Levels;
                    pngLabel = Resources.Messages.Bl();
                    color = Color.DarkOrange;
                    style = ChartStyle.Spectrum;
                    break;
                case GraphKind.Period03:
                    title = Resources.Messages.agL();
                    x = result.Areas;
                    y = result.Levels;
                    pngLabel = Resources.Messages.Bm();
                    color = Color.SeaGreen;
                    style = ChartStyle.Profile;
                    break;
                case GraphKind.Period04:
                    title = Resources.Messages.BYz();
                    x = result.Velocities;
                    y = result.Widths;
                    pngLabel = Resources.Messages.eZ();
                    color = Color.MediumPurple;
                    break;
                case GraphKind.Period05:
                    title = Resources.Messages.BVC();
                    x = result.Damping;
                    y = result.Widths;
                    pngLabel = Resources.Messages.aP();
                    color = Color.Firebrick;
                    break;
                case GraphKind.Period06:
                    title = Resources.Messages.BVD();
                    x = result.Frequencies;
                    y = result.Widths;
                    pngLabel = Resources.Messages.Bmk();
                    color = Color.RoyalBlue;
                    break;
                case GraphKind.Period07:
                    title = Resources.Messages.BVE();
                    x = result.Amplitudes;
                    y = result.Widths;
                    pngLabel = Resources.Messages.eZ();
                    color = Color.DarkOrange;
                    break;
                case GraphKind.Period08:
                    title = Resources.Messages.BVF();
                    x = result.Phases;
                    y = result.Widths;
                    pngLabel = Resources.Messages.Bb();
                    color = Color.SeaGreen;
                    break;
                case GraphKind.Period09:
                    title = Resources.Messages.BVL();
                    x = result.Damping;
                    y = result.Widths;
                    pngLabel = Resources.Messages.aP();
                    color = Color.RoyalBlue;
                    break;
                case GraphKind.Period10:
                    title = Resources.Messages.ByA();
                    // ToList materialises the converted values because x must be an IReadOnlyList
                    // with a count and an index.
                    x = result.Damping.Select<double, double>(ComputeSlowness).ToList();
                    y = result.Widths;
                    pngLabel = Resources.Messages.BsH();
                    color = Color.DarkCyan;
                    break;
                case GraphKind.Period11:
                    title = Resources.Messages.Bya();
                    x = result.Damping.Select<double, double>(ComputeAngle).ToList();
                    y = result.Widths;
                    pngLabel = Resources.Messages.BRQ();
                    color = Color.DarkOrange;
                    break;
                default:
                    title = Resources.Messages.ByB();
                    x = result.Damping.Select<double, double>(ComputeRatio).ToList();
                    y = result.Widths;
                    pngLabel = Resources.Messages.Bsi();
                    color = Color.Firebrick;
                    break;
            }

            // The plot spans the whole bitmap, so PrepareChartPanel's margins are measured from
            // the image edges.
            DrawTitledPlot(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), title, x, y, pngLabel, color, style);
            return bitmap;
        }
    }

    /// <summary>
    /// Draws two 600x430 panels side by side on a 1200x440 bitmap, leaving a 10-pixel blank strip
    /// at the bottom. Both panels compare result.Location against layer.Source on the same Samples
    /// x-axis. The left panel plots CumulativeIntensityPercent and the right plots
    /// CumulativeIntensityFraction. If the source has one sample or fewer, DrawSeriesPlot draws
    /// only the location curve, in gray.
    /// </summary>
    private Bitmap RenderComparisonChart(AnalysisResult5 result, SoilLayer layer)
    {
        Bitmap bitmap = new Bitmap(1200, 440);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            DrawSeriesPlot(g, new Rectangle(0, 0, 600, 430), Resources.Messages.aCs(), result.Location.Samples, CumulativeIntensityPercent(result.Location), layer.Source.Samples, CumulativeIntensityPercent(layer.Source), Resources.Messages.Ep(), Resources.Messages.eZ());
            DrawSeriesPlot(g, new Rectangle(600, 0, 600, 430), Resources.Messages.Byb(), result.Location.Samples, CumulativeIntensityFraction(result.Location), layer.Source.Samples, CumulativeIntensityFraction(layer.Source), Resources.Messages.Ep(), Resources.Messages.BRq());
            return bitmap;
        }
    }

    /// <summary>
    /// Stacks three 1200x410 panels at y = 0, 420 and 840, with 10-pixel gaps between them. The top
    /// panel plots Times against Offsets and overlays zero axes. The two lower panels plot
    /// FirstArrivals against Offsets and against Times, and each is drawn only when the counts pair
    /// up one to one.
    /// </summary>
    private Bitmap RenderSectionChart(SoilLayer3 layer, Series series)
    {
        Bitmap bitmap = new Bitmap(1200, 1260);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            // PrepareChartPanel is called directly instead of through DrawChartFrame because the
            // plot rectangle is needed afterwards to place the zero axes. The font and brush it
            // returns are disposed in the finally block below.
            PrepareChartPanel(g, new Rectangle(0, 0, 1200, 410), Resources.Messages.BpW() + layer.GetLayerNumber() + Resources.Messages.ByC(), out RectangleF plot, out Font font, out Brush brush);
            try
            {
                DrawTimeHistoryPlot(g, plot, font, brush, series.Offsets, series.Times, Resources.Messages.BrY(), Resources.Messages.BrZ(), Color.RoyalBlue, null, null, false, false, null, null);

                // Only finite values set the bounds, and a series with none falls back to -1 and
                // 1. For example, Offsets = {NaN, 5} gives xMin = xMax = 5, while Offsets = {NaN}
                // gives -1 and 1.
                double xMin = series.Offsets.Where(double.IsFinite).DefaultIfEmpty(-1.0).Min();
                double xMax = series.Offsets.Where(double.IsFinite).DefaultIfEmpty(1.0).Max();
                double yMin = series.Times.Where(double.IsFinite).DefaultIfEmpty(-1.0).Min();
                double yMax = series.Times.Where(double.IsFinite).DefaultIfEmpty(1.0).Max();

                // Item1 and Item2 of each NiceRange result replace the lower and upper bound
                // before zero is mapped to pixels below.
                var xRange = NiceRange(xMin, xMax, true);
                xMin = xRange.Item1;
                xMax = xRange.Item2;
                var yRange = NiceRange(yMin, yMax, true);
                yMin = yRange.Item1;
                yMax = yRange.Item2;

                using Pen axisPen = new Pen(Color.FromArgb(55, 65, 75), 1.8f);
                // The vertical zero line is drawn only when the x range contains 0. Its offset
                // from the left edge is -xMin/(xMax-xMin) of the width; with xMin = -10, xMax = 30
                // and width 400, that is 10/40*400 = 100 pixels. Math.Max keeps the divisor
                // positive when the range collapses to a point.
                if (xMin <= 0 && xMax >= 0)
                {
                    float x0 = plot.Left + (float)((-xMin) / Math.Max(1e-12, xMax - xMin) * plot.Width);
                    g.DrawLine(axisPen, x0, plot.Top, x0, plot.Bottom);
                }
                if (yMin <= 0 && yMax >= 0)
                {
                    // Screen y grows downward, so the zero line is measured up from Bottom. With
                    // yMin = -2, yMax = 8 and height 300, it sits 2/10*300 = 60 pixels above the
                    // bottom.
                    float y0 = plot.Bottom - (float)((-yMin) / Math.Max(1e-12, yMax - yMin) * plot.Height);
                    g.DrawLine(axisPen, plot.Left, y0, plot.Right, y0);
                }
            }
            finally
            {
                font.Dispose();
                brush.Dispose();
            }

            // When the counts differ, this panel's area stays plain white with no frame or title.
            if (series.FirstArrivals.Count == series.Offsets.Count)
            {
                DrawChartFrame(g, new Rectangle(0, 420, 1200, 410), Resources.Messages.Blz(), series.FirstArrivals, series.Offsets, Resources.Messages.Ep(), Resources.Messages.BrY(), Color.RoyalBlue);
            }

            if (series.FirstArrivals.Count == series.Times.Count)
            {
                DrawChartFrame(g, new Rectangle(0, 840, 1200, 410), Resources.Messages.BMA(), series.FirstArrivals, series.Times, Resources.Messages.Ep(), Resources.Messages.BrZ(), Color.Firebrick);
            }

            return bitmap;
        }
    }

    /// <summary>
    /// Averages one curve pair over every group in groupsByName, using the first group's Zs as the
    /// shared x grid. With no groups it returns a blank white bitmap. A group is added only when it
    /// has a SampleSets entry and both its Offsets and that layer's Strains have the grid's length.
    /// IsValid is not checked here, unlike in BuildReport.
    /// </summary>
    private Bitmap RenderAverageChart()
    {
        Bitmap bitmap = new Bitmap(1200, 650);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            List<AnalysisResult5> list = groupsByName.Values.ToList();
            if (list.Count == 0)
            {
                return bitmap;
            }

            List<double> list2 = list[0].Zs;
            double[] array = new double[list2.Count];
            double[] array2 = new double[list2.Count];
            int num = 0;
            foreach (AnalysisResult5 item in list)
            {
                // Ordering by key and taking the first picks the layer with the smallest key.
                // FirstOrDefault yields null when SampleSets is empty.
                SoilLayer soilLayer = item.SampleSets.OrderBy((KeyValuePair<double, SoilLayer> entry) => entry.Key).Select((KeyValuePair<double, SoilLayer> entry) => entry.Value).FirstOrDefault();
                if (soilLayer != null && item.Offsets.Count == list2.Count && soilLayer.Strains.Count == list2.Count)
                {
                    num++;
                    for (int i = 0; i < list2.Count; i++)
                    {
                        array[i] += item.Offsets[i];
                        array2[i] += soilLayer.Strains[i];
                    }
                }
            }

            // num counts the groups that were summed. For example, two groups with Offsets[0] = 2
            // and 4 give array[0] = 3. If no group qualified, both arrays stay all zero and are
            // still plotted.
            if (num > 0)
            {
                for (int j = 0; j < list2.Count; j++)
                {
                    array[j] /= num;
                    array2[j] /= num;
                }
            }

            // Both curves share the first group's grid as x, so the two-curve path is taken
            // whenever that grid has more than one point. The named arguments make the x-axis
            // logarithmic and the y-axis linear.
            DrawSeriesPlot(g, new Rectangle(0, 0, 1200, 640), Resources.Messages.afU(), list2, array, list2, array2, Resources.Messages.BGe(), Resources.Messages.BGF(), 10.0, 0.01, logX: true, logY: false, 0.1, 0.05);
            return bitmap;
        }
    }

    /// <summary>
    /// Single-series panel that wraps DrawTimeHistoryPlot with the shared panel setup. It owns and
    /// disposes the font and brush that PrepareChartPanel returns, even if drawing throws.
    /// </summary>
    private void DrawChartFrame(Graphics graphics, Rectangle bounds, string title, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string xLabel, string yLabel, Color color, double? xLimitA = null, double? xLimitB = null, bool logX = false, bool logY = false)
    {
        PrepareChartPanel(graphics, bounds, title, out RectangleF plotArea, out Font font, out Brush brush);
        try
        {
            DrawTimeHistoryPlot(graphics, plotArea, font, brush, xValues, yValues, xLabel, yLabel, color, xLimitA, xLimitB, logX, logY, null, null);
        }
        finally
        {
            font.Dispose();
            brush.Dispose();
        }
    }

    /// <summary>
    /// Draws both series when the second has more than one x value and more than one y value.
    /// Otherwise it draws only the first series, in gray, and ignores the second. Optional x and y
    /// limits and log flags are passed through unchanged.
    /// </summary>
    private void DrawSeriesPlot(Graphics graphics, Rectangle bounds, string title, IReadOnlyList<double> firstX, IReadOnlyList<double> firstY, IReadOnlyList<double> secondX, IReadOnlyList<double> secondY, string xLabel, string yLabel, double? xLimitA = null, double? xLimitB = null, bool logX = false, bool logY = false, double? yLimitA = null, double? yLimitB = null)
    {
        PrepareChartPanel(graphics, bounds, title, out RectangleF plotArea, out Font font, out Brush brush);
        try
        {
            if (secondX.Count > 1 && secondY.Count > 1)
            {
                DrawComparisonPlot(graphics, plotArea, font, brush, firstX, firstY, secondX, secondY, xLabel, yLabel, xLimitA, xLimitB, logX, logY, yLimitA, yLimitB);
            }
            else
            {
                DrawTimeHistoryPlot(graphics, plotArea, font, brush, firstX, firstY, xLabel, yLabel, Color.Gray, xLimitA, xLimitB, logX, logY, null, null);
            }
        }
        finally
        {
            font.Dispose();
            brush.Dispose();
        }
    }

    /// <summary>
    /// Passes DrawScatterPlot a depth limit: the bottom depth of the last entry in Layers, or null
    /// when Layers is empty.
    /// </summary>
    private void DrawTitledPlot(Graphics graphics, Rectangle bounds, string title, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string xLabel, Color color, ChartStyle style = ChartStyle.Line)
    {
        PrepareChartPanel(graphics, bounds, title, out RectangleF plotArea, out Font font, out Brush brush);
        double? maxDepth = ((Layers.Count <= 0) ? null : new double?(Layers[Layers.Count - 1].GetBottomDepth()));
        try
        {
            DrawScatterPlot(graphics, plotArea, font, brush, xValues, yValues, xLabel, color, maxDepth, style);
        }
        finally
        {
            font.Dispose();
            brush.Dispose();
        }
    }

    /// <summary>
    /// Shared panel setup. Anti-aliasing is switched on and stays on for everything later drawn on
    /// this Graphics. The border is inset by 2 pixels, and the plot area keeps margins of 62 left,
    /// 40 top, 20 right and 42 bottom, with at least 40 pixels each way. For example, a 600x430
    /// panel at (600, 0) gives the plot (662, 40, 518, 348). The returned font and brush are new
    /// objects that the caller must dispose.
    /// </summary>
    private static void PrepareChartPanel(Graphics graphics, Rectangle bounds, string title, out RectangleF plotArea, out Font font, out Brush brush)
    {
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (Pen pen = new Pen(Color.FromArgb(210, 218, 226)))
        {
            graphics.DrawRectangle(pen, bounds.X + 2, bounds.Y + 2, Math.Max(1, bounds.Width - 5), Math.Max(1, bounds.Height - 5));
        }

        using Font titleFont = new Font(Resources.Messages.k(), 10f, FontStyle.Bold);
        // The title font is a using declaration, so it is disposed when this method returns,
        // unlike the font handed back to the caller.
        graphics.DrawString(Lang.Translate(title), titleFont, Brushes.Black, bounds.Left + 12, bounds.Top + 9);
        plotArea = new RectangleF(bounds.Left + 62, bounds.Top + 40, Math.Max(40, bounds.Width - 82), Math.Max(40, bounds.Height - 82));
        font = new Font(Resources.Messages.k(), 7.5f);
        brush = new SolidBrush(Color.FromArgb(55, 65, 75));
    }

    /// <summary>
    /// Keeps only valid groups and sorts them by Description, ignoring case, in the current
    /// culture. It returns early with HasData false when none remain. Each group pairs Velocities
    /// with Widths up to the shorter count. The loop tracks the largest finite velocity in Depth,
    /// with its group's Description and paired width. Values above 1 are recorded as items with
    /// Easting = width and Northing = velocity. Notes are built only when ModeEnabledCheck exists
    /// and is checked.
    /// </summary>
    private BorePoint BuildReport()
    {
        List<AnalysisResult5> list = groupsByName.Values.Where((AnalysisResult5 group) => group.IsValid).OrderBy((AnalysisResult5 group) => group.Description, StringComparer.CurrentCultureIgnoreCase).ToList();
        BorePoint report = new BorePoint();
        report.HasData = list.Count > 0;
        if (list.Count == 0)
        {
            return report;
        }

        foreach (AnalysisResult5 item in list)
        {
            int num = Math.Min(item.Velocities.Count, item.Widths.Count);
            for (int i = 0; i < num; i++)
            {
                double num2 = item.Velocities[i];
                double z = item.Widths[i];
                if (!double.IsFinite(num2))
                {
                    continue;
                }

                // The comparison is strict, so on a tie the earlier group in description order
                // keeps the maximum. For example, A and B both at 1.5 leave A recorded.
                if (!double.IsFinite(report.Depth) || num2 > report.Depth)
                {
                    report.Depth = num2;
                    report.Description = item.Description;
                    report.Elevation = z;
                }

                // The threshold sits just above 1 so values equal to 1 up to rounding are left
                // out. For example, 1.0000000000005 is skipped and 1.01 is kept.
                if (num2 > 1.000000000001)
                {
                    OrderedItem orderedItem = new OrderedItem();
                    orderedItem.Label = item.Description;
                    orderedItem.Easting = z;
                    orderedItem.Northing = num2;
                    report.Samples.Add(orderedItem);
                }
            }
        }

        // List.Sort is not stable, so items with equal Easting may come out in any order.
        report.Samples.Sort((OrderedItem left, OrderedItem right) => left.Easting.CompareTo(right.Easting));
        // Each flag is false when its checkbox is null.
        report.IsLocked = AutoDepthCheck != null && !AutoDepthCheck.Checked;
        report.IsSaved = ModeEnabledCheck != null && ModeEnabledCheck.Checked;
        if (report.IsSaved)
        {
            foreach (BlockRecord row in BuildResultRows())
            {
                // Only rows that are both Enabled and Verbose produce a note.
                if (row.Enabled && row.Verbose)
                {
                    // The frequency shown is the midpoint of the row's range; MinFrequency 2 and
                    // MaxFrequency 6 give 4. Numbers are formatted with resource format strings
                    // and the provider returned by b().
                    report.Notes.Add(Resources.Messages.BpW() + row.SampleCount + Resources.Messages.HN() + row.Label + Resources.Messages.BoY() + (0.5 * (row.MinFrequency + row.MaxFrequency)).ToString(Resources.Messages.cD(), b()) + Resources.Messages.BvD() + Resources.Messages.Byc() + row.Offset.ToString(Resources.Messages.cf(), b()) + Resources.Messages.ByD() + row.Stiffness.ToString(Resources.Messages.cf(), b()) + Resources.Messages.eZ());
                }
            }
        }

        return report;
    }

    /// <summary>
    /// Does nothing when BuildReport found no valid groups. Otherwise the text always goes to the
    /// status output, and a translated warning dialog opens only when report.HasAnyItems is true.
    /// </summary>
    private void ShowReport()
    {
        BorePoint report = BuildReport();
        if (!report.HasData)
        {
            return;
        }

        string text = FormatReportText(report);
        AppendStatus(text);
        if (report.HasAnyItems)
        {
            global::Dialogs.MessageDialogs.ShowMessage(this, Lang.Translate(text), Lang.Translate(Resources.Messages.amA()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Builds the report from fixed resource lines, a depth line, a sample table and a notes
    /// section. The sample table is capped at 25 rows and the notes at 20, each with a line
    /// counting the rest.
    /// </summary>
    private string FormatReportText(BorePoint report)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(Resources.Messages.aMZ());
        stringBuilder.AppendLine(Resources.Messages.pn());
        stringBuilder.AppendLine(Resources.Messages.atk());
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(Resources.Messages.KL());
        stringBuilder.AppendLine(Resources.Messages.hX());
        stringBuilder.AppendLine(Resources.Messages.IM());
        stringBuilder.AppendLine(Resources.Messages.II());
        stringBuilder.AppendLine();
        // Without any finite velocity, Depth stays non-finite and the depth line is omitted.
        if (double.IsFinite(report.Depth))
        {
            stringBuilder.AppendLine(Resources.Messages.hQ() + Resources.Messages.eZ() + report.Depth.ToString(Resources.Messages.CL(), b()) + Resources.Messages.Dj() + Resources.Messages.eW() + report.Description + Resources.Messages.Byd() + report.Elevation.ToString(Resources.Messages.cD(), b()) + Resources.Messages.BvN());
        }

        if (report.Samples.Count == 0)
        {
            stringBuilder.AppendLine(Resources.Messages.IA());
            stringBuilder.AppendLine(Resources.Messages.IP());
        }
        else
        {
            stringBuilder.AppendLine(Resources.Messages.ByE() + report.Samples.Count + Resources.Messages.Bye());
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Resources.Messages.hD());
            stringBuilder.AppendLine(Resources.Messages.ByF() + new string('-', 66));
            foreach (OrderedItem item in report.Samples.Take(25))
            {
                // The label is cut to 36 characters and padded to 36, and the numbers are
                // right-aligned in 11 and 12 characters, so columns line up under the 66-dash
                // rule. These numbers use ToString(format) with no provider, so they follow the
                // current culture.
                stringBuilder.AppendLine(Resources.Messages.ByF() + TruncateText(item.Label, 36).PadRight(36) + Resources.Messages.b() + item.Easting.ToString(Resources.Messages.cD()).PadLeft(11) + Resources.Messages.gj() + item.Northing.ToString(Resources.Messages.CL()).PadLeft(12));
            }

            // For example, 30 samples print 25 rows and then a line reporting the remaining 5.
            if (report.Samples.Count > 25)
            {
                stringBuilder.AppendLine(Resources.Messages.Byf() + (report.Samples.Count - 25) + Resources.Messages.ByG());
            }

            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Resources.Messages.hZ());
            stringBuilder.AppendLine(Resources.Messages.IK());
            stringBuilder.AppendLine(Resources.Messages.IF());
            stringBuilder.AppendLine(Resources.Messages.IH());
            stringBuilder.AppendLine(Resources.Messages.IR());
            stringBuilder.AppendLine(Resources.Messages.hU());
            stringBuilder.AppendLine(Resources.Messages.Byg());
        }

        stringBuilder.AppendLine();
        stringBuilder.AppendLine(Resources.Messages.kB());
        stringBuilder.AppendLine(Resources.Messages.hW());
        stringBuilder.AppendLine(Resources.Messages.IJ());
        stringBuilder.AppendLine(Resources.Messages.hO());
        stringBuilder.AppendLine(Resources.Messages.IN());
        stringBuilder.AppendLine();
        // Exactly one of three blocks is written: the notes list when notes exist, one set of
        // lines when the notes option was off, and another when it was on but no row qualified.
        if (report.Notes.Count > 0)
        {
            stringBuilder.AppendLine(Resources.Messages.hS() + report.Notes.Count + Resources.Messages.ByH());
            foreach (string note in report.Notes.Take(20))
            {
                stringBuilder.AppendLine(Resources.Messages.Byh() + note);
            }

            if (report.Notes.Count > 20)
            {
                stringBuilder.AppendLine(Resources.Messages.ByI() + (report.Notes.Count - 20) + Resources.Messages.Byi());
            }

            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Resources.Messages.IC());
            stringBuilder.AppendLine(Resources.Messages.IQ());
            stringBuilder.AppendLine(Resources.Messages.IO());
        }
        else if (!report.IsSaved)
        {
            stringBuilder.AppendLine(Resources.Messages.hP());
            stringBuilder.AppendLine(Resources.Messages.IL());
            stringBuilder.AppendLine(Resources.Messages.ID());
            stringBuilder.AppendLine(Resources.Messages.IG());
            stringBuilder.AppendLine(Resources.Messages.hY());
        }
        else
        {
            stringBuilder.AppendLine(Resources.Messages.hV());
            stringBuilder.AppendLine(Resources.Messages.IE());
        }

        stringBuilder.AppendLine();
        stringBuilder.AppendLine(Resources.Messages.aEu());
        stringBuilder.AppendLine(Resources.Messages.sQ());
        stringBuilder.AppendLine(Resources.Messages.aTj());
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Text longer than maxLength becomes its first maxLength-1 characters plus the Cu() suffix.
    /// Shorter or equal text is returned unchanged, and null becomes empty. maxLength must be at
    /// least 1 when text is non-empty, or Substring receives a negative length.
    /// </summary>
    private static string TruncateText(string text, int maxLength)
    {
        if (!string.IsNullOrEmpty(text) && text.Length > maxLength)
        {
            return text.Substring(0, maxLength - 1) + Resources.Messages.Cu();
        }

        return text ?? string.Empty;
    }

    /// <summary>
    /// Restores selectors and grids to defaults and then reruns the dependent update methods.
    /// isLoading stays true throughout and is cleared in finally even if a step throws, so
    /// OnRefreshRequested ignores the change events the reset raises.
    /// </summary>
    private void ResetDefaults()
    {
        isLoading = true;
        try
        {
            ModeSelector.SelectedIndex = 0;
            OrientationCombo.SelectedIndex = 0;
            PrinterCombo.SelectedIndex = 0;
            MaterialSelector.SelectedIndex = 0;
            del.Rows.Clear();
            // Adds a single default row of 22 values, matched by position to the grid's columns.
            del.Rows.Add(Resources.Messages.ez(), Resources.Messages.amQ(), Resources.Messages.ByJ(), Resources.Messages.Byj(), Resources.Messages.ByJ(), Resources.Messages.q(), Resources.Messages.ByK(), Resources.Messages.Byk(), Resources.Messages.ByL(), Resources.Messages.ByL(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.ByJ(), Resources.Messages.BCT(), Resources.Messages.BCn(), Resources.Messages.ez(), Resources.Messages.BCO(), Resources.Messages.BCo(), Resources.Messages.BCn());
            PrintQualityCombo.SelectedIndex = 0;
            UpdateTypeLabel();
            PointGrid.Rows.Clear();
            PointGrid.Rows.Add(Resources.Messages.Byj(), Resources.Messages.Byl());
            PointGrid.Rows.Add(Resources.Messages.ByJ(), Resources.Messages.Byl());
            PrintOptionGrid.Rows.Clear();
            // Each of the six rows becomes one PrintOptionGrid row of three cells.
            string[,] array = new string[6, 3]
            {
                { Resources.Messages.Bj(), Resources.Messages.ah(), Resources.Messages.BK() },
                { Resources.Messages.BL(), Resources.Messages.ah(), Resources.Messages.Bl() },
                { Resources.Messages.BM(), Resources.Messages.ah(), Resources.Messages.Bm() },
                { Resources.Messages.Bgn(), Resources.Messages.ah(), Resources.Messages.Bb() },
                { Resources.Messages.Ff(), Resources.Messages.ah(), Resources.Messages.Ep() },
                { Resources.Messages.ByM(), Resources.Messages.ah(), Resources.Messages.Be() }
            };
            for (int i = 0; i < array.GetLength(0); i++)
            {
                PrintOptionGrid.Rows.Add(array[i, 0], array[i, 1], array[i, 2]);
            }

            PrintTargetGrid.Rows.Clear();
            PrintTargetGrid.Rows.Add(Resources.Messages.Bva(), Resources.Messages.YL(), Resources.Messages.LC());
            PrintTargetGrid.Rows.Add(Resources.Messages.mr(), Resources.Messages.adw(), Resources.Messages.lK());
            PrintTargetGrid.Rows.Add(Resources.Messages.aJE(), Resources.Messages.YH(), Resources.Messages.lO());
            PrintTargetGrid.Rows.Add(Resources.Messages.aal(), Resources.Messages.nt(), Resources.Messages.aGW());
            PrintTargetGrid.Rows.Add(Resources.Messages.NZ(), Resources.Messages.rk(), Resources.Messages.yW());
            // These updates run after the grids are refilled so they read the default contents.
            RecalculateLayers();
            ApplyModeState();
            UpdateOverrideState();
            UpdateControlStates();
            UpdateRecordControls();
            aa();
            ab();
            // Removing before adding keeps each handler attached once however often the reset
            // runs. Removing a handler that is not attached has no effect.
            ExportTabs.SelectedIndexChanged -= OnResultsTabSelected;
            ExportTabs.SelectedIndexChanged += OnResultsTabSelected;
            mainTabs2.SelectedIndexChanged -= RefreshStatusMessage;
            mainTabs2.SelectedIndexChanged += RefreshStatusMessage;
            InitializeCustomControls();
            BindTabLayouts();
            InvalidateAllControls();
        }
        finally
        {
            isLoading = false;
        }
    }

    /// <summary>
    /// Skips ApplyModeState while ResetDefaults is running, because it calls ApplyModeState itself
    /// once the defaults are in place.
    /// </summary>
    private void OnRefreshRequested(object sender, EventArgs e)
    {
        if (!isLoading)
        {
            ApplyModeState();
        }
    }
}
