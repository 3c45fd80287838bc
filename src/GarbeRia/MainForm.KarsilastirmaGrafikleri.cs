/*
 * Saves a built report, builds the string rows for record summaries and two-record comparisons,
 * and draws the chart bitmaps. Before reading derived values, the row builders and the profile
 * chart bring records up to date with SyncRecordData, plus UpdateRecordSpectra when IsVisible is
 * false. Each Draw method creates its own white Bitmap and splits it into fixed pixel panels for
 * DrawSeriesPlot, DrawChartFrame or DrawTitledPlot. It disposes the Graphics on return and hands
 * the Bitmap to the caller, who must dispose it. Numbers are formatted with the culture from
 * GetCulture.
 */
using QuadeLin.Cizim;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;
public partial class MainForm : Form
{
    /// <summary>
    /// Reports progress at 94 after the report is built and at 99 after it is written to path.
    /// Progress is only reported when a callback is supplied, and selection may be left null and
    /// passed straight to BuildReport.
    /// </summary>
    private void SaveReport(string path, Estimating.ExportFlags selection = null, System.Action<int, string>? progress = null)
    {
        var report = BuildReport(selection, progress);
        progress?.Invoke(94, Resources.Messages.aQG());
        report.SaveDocument(path);
        progress?.Invoke(99, Resources.Messages.Sa());
    }

    /// <summary>
    /// Returns rows of three cells each, in the order label, value, unit: three header rows, then
    /// one row per parameter definition evaluated on record.SecondaryPick.
    /// </summary>
    private List<IReadOnlyList<string>> BuildSummaryRows(SeismicRecord record)
    {
        SyncRecordData(record);
        // Refreshes the spectra only for records whose IsVisible is false, before any values are
        // read into rows.
        if (!record.IsVisible)
            UpdateRecordSpectra(record);
        List<IReadOnlyList<string>> rows;
        var headerRows = new List<IReadOnlyList<string>>();
        headerRows.Add(new[] { Resources.Messages.BHZ(), record.Offsets.Count.ToString(GetCulture()), Resources.Messages.Es() });
        headerRows.Add(new[] { Resources.Messages.BRS(), record.Depth.ToString(Resources.Messages.Ee(), GetCulture()), Resources.Messages.Ep() });
        // Span of the offsets, taken as intervals times Depth. For example, 101 offsets with Depth
        // 0.01 give 100 × 0.01 = 1.0. A record with no offsets gives a negative span, since the
        // count minus one is −1.
        headerRows.Add(new[] { Resources.Messages.aan(), ((record.Offsets.Count - 1) * record.Depth).ToString(Resources.Messages.Cw(), GetCulture()), Resources.Messages.Ep() });
        rows = headerRows;
        // Each definition supplies a name to translate, a unit and a selector. The value and unit
        // cells line up with the header rows above them.
        foreach (var (name, unit, selector) in BuildParameterDefinitions())
        {
            var value = selector(record.SecondaryPick);
            rows.Add(new[] { Dialogs.NumberFormatting.Translate(name), FormatNumber(value), unit });
        }
        return rows;
    }

    /// <summary>
    /// Produces five cells per parameter: translated name, unit, first value, second value, then
    /// the ratio that FormatRatio builds from the two. The column order differs from
    /// BuildSummaryRows, where the unit comes last. Unlike that method, this one does not call
    /// UpdateRecordSpectra.
    /// </summary>
    private List<IReadOnlyList<string>> BuildComparisonRows(SeismicRecord first, SeismicRecord second)
    {
        SyncRecordData(first);
        SyncRecordData(second);
        var rows = new List<IReadOnlyList<string>>();
        foreach (var (name, unit, selector) in BuildParameterDefinitions())
        {
            var firstValue = selector(first.SecondaryPick);
            var secondValue = selector(second.SecondaryPick);
            var ratio = Dialogs.NumberFormatting.FormatRatio(firstValue, secondValue, GetCulture());
            rows.Add(new[] { Dialogs.NumberFormatting.Translate(name), unit, FormatNumber(firstValue), FormatNumber(secondValue), ratio });
        }
        return rows;
    }

    /// <summary>
    /// Returns the Es message in place of a number when index is out of range or the value is NaN
    /// or infinite, so callers can pass any index without checking it first.
    /// </summary>
    private static string FormatValueAt(IReadOnlyList<double> values, int index, string format)
    {
        if (index < 0 || index >= values.Count || !double.IsFinite(values[index]))
            return Resources.Messages.Es();
        return values[index].ToString(format, GetCulture());
    }

    /// <summary>
    /// Checks only the index range and does not filter NaN or infinity, which go straight to
    /// FormatNumber with the argument 4.
    /// </summary>
    private static string FormatRoundedAt(IReadOnlyList<double> values, int index)
    {
        if (index < 0 || index >= values.Count)
            return Resources.Messages.Es();
        return Dialogs.NumberFormatting.FormatNumber(values[index], GetCulture(), 4);
    }

    /// <summary>
    /// Selects title, axis label, colour and a series of (double, double, double) triples by kind.
    /// Kinds 0 to 12 each have a case, and any other kind falls to the default case. The plot fills
    /// 1480 of the 1500 pixel rows.
    /// </summary>
    private Bitmap DrawLayerChart(IReadOnlyList<BlockRecord> blocks, int kind)
    {
        var bitmap = new Bitmap(1000, 1500);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        string title; string axisLabel; Color color; IEnumerable<(double, double, double)> series;
        switch (kind)
        {
            case 0:
                title = Resources.Messages.aPP(); axisLabel = Resources.Messages.BKK(); color = Color.RoyalBlue; series = blocks.Select(DelegateCache.Instance.MakeTripleD); break;
            case 1:
                title = Resources.Messages.aJQ(); axisLabel = Resources.Messages.BJz(); color = Color.DarkGreen; series = blocks.Select(DelegateCache.Instance.MakeTripleH); break;
            case 2:
                // Only kinds 2 and 3 drop blocks whose value fails the finiteness check before
                // projecting. The other kinds pass every block through to BuildStepSeries.
                title = Resources.Messages.apA(); axisLabel = Resources.Messages.Bla(); color = Color.SteelBlue; series = blocks.Where(DelegateCache.Instance.IsIntensityFinite).Select(DelegateCache.Instance.MakeTripleI); break;
            case 3:
                title = Resources.Messages.jN(); axisLabel = Resources.Messages.Blb(); color = Color.Teal; series = blocks.Where(DelegateCache.Instance.IsJValueFinite).Select(DelegateCache.Instance.MakeTripleJ); break;
            case 4:
                title = Resources.Messages.UC(); axisLabel = Resources.Messages.BJy(); color = Color.SaddleBrown; series = blocks.Select(DelegateCache.Instance.MakeTripleF); break;
            case 5:
                title = Resources.Messages.aGY(); axisLabel = Resources.Messages.BjB(); color = Color.MediumPurple; series = blocks.Select(DelegateCache.Instance.MakeTripleK); break;
            case 6:
                title = Resources.Messages.Ph(); axisLabel = Resources.Messages.Blh(); color = Color.SeaGreen; series = blocks.Select(DelegateCache.Instance.MakeTripleE); break;
            case 7:
                title = Resources.Messages.Pj(); axisLabel = Resources.Messages.Bli(); color = Color.OliveDrab; series = blocks.Select(DelegateCache.Instance.MakeTripleEpsilon); break;
            case 8:
                title = Resources.Messages.XM(); axisLabel = Resources.Messages.BYv(); color = Color.DarkOrange; series = blocks.Select(DelegateCache.Instance.MakeTripleDigit); break;
            case 9:
                title = Resources.Messages.rs(); axisLabel = Resources.Messages.BYW(); color = Color.DeepPink; series = blocks.Select(DelegateCache.Instance.MakeTripleL); break;
            case 10:
                title = Resources.Messages.YO(); axisLabel = Resources.Messages.BsI(); color = Color.Firebrick; series = blocks.Select(DelegateCache.Instance.MakeTripleM); break;
            case 11:
                title = Resources.Messages.WJ(); axisLabel = Resources.Messages.BfM(); color = Color.DarkCyan; series = blocks.Select(DelegateCache.Instance.MakeTripleKappa); break;
            case 12:
                title = Resources.Messages.WM(); axisLabel = Resources.Messages.Bjc(); color = Color.DarkSlateBlue; series = blocks.Select(DelegateCache.Instance.MakeTripleLambda); break;
            default:
                title = Resources.Messages.BYw(); axisLabel = Resources.Messages.KC(); color = Color.DarkCyan; series = blocks.Select(DelegateCache.Instance.MakeTripleClass); break;
        }
        // Turns the per-layer triples into a stepped line through BuildStepSeries before drawing
        // with ChartStyle.Line.
        var stepSeries = BuildStepSeries(series);
        var values = stepSeries.Item1;
        var depths = stepSeries.Item2;
        DrawTitledPlot(graphics, new Rectangle(0, 0, 1000, 1480), title, values, depths, axisLabel, color, ChartStyle.Line);
        return bitmap;
    }

    /// <summary>
    /// Flattens (top, bottom, value) layers, ordered by the ReadTupleFirst key, into two
    /// equal-length lists of points. A layer's top point is skipped when it continues the previous
    /// layer, meaning the same depth within 1E-08 and the same value within 1E-12. For example,
    /// (0,2,5), (2,4,5) and (4,6,7) give depths 0,2,4,4,6 and values 5,5,5,7,7. The repeated depth
    /// 4 makes the vertical step, and empty input gives two empty lists.
    /// </summary>
    private static (List<double>, List<double>) BuildStepSeries(IEnumerable<(double, double, double)> layers)
    {
        var values = new List<double>();
        var depths = new List<double>();
        foreach (var (top, bottom, value) in layers.OrderBy(DelegateCache.Instance.ReadTupleFirst))
        {
            if (depths.Count == 0 || Math.Abs(depths[depths.Count - 1] - top) > 1E-08 || Math.Abs(values[values.Count - 1] - value) > 1E-12)
            {
                depths.Add(top);
                values.Add(value);
            }
            // The bottom point is added for every layer, so each layer contributes one or two
            // points.
            depths.Add(bottom);
            values.Add(value);
        }
        return (values, depths);
    }

    /// <summary>
    /// Draws three stacked 580-pixel panels at y = 0, 595 and 1190, leaving 15-pixel gaps. Each
    /// panel compares a spectrum from layer.Layers() with the matching model series. All three
    /// panels share one x range.
    /// </summary>
    private Bitmap DrawSiteProfileChart(SoilLayer3 layer)
    {
        var bitmap = new Bitmap(1200, 1790);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        // When resultsById has no entry for the layer number, model stays null and every model
        // series below becomes an empty list.
        resultsById.TryGetValue(layer.GetLayerNumber(), out var model);
        List<double> periods = layer.Layers().Select(DelegateCache.Instance.ReadSpectrumA).ToList();
        // The axis limits come only from positive finite periods. They fall back to 1E-05 and 10.0
        // when none exist, and are passed to DrawSeriesPlot in the order max, then min.
        double minPeriod = periods.Where(DelegateCache.Instance.IsPositiveFinite).DefaultIfEmpty(1E-05).Min();
        double maxPeriod = periods.Where(DelegateCache.Instance.IsPositiveFiniteB).DefaultIfEmpty(10.0).Max();
        var firstValues = layer.Layers().Select(DelegateCache.Instance.ReadSpectrumA2).ToList();
        // The model values are plotted against the layer's own periods list, not against periods
        // taken from the model.
        var firstModel = model?.Neighbours.Select(DelegateCache.Instance.ReadPeriodB).ToList() ?? new List<double>();
        DrawSeriesPlot(graphics, new Rectangle(0, 0, 1200, 580), Resources.Messages.BYX(), periods, firstValues, periods, firstModel, Resources.Messages.BrY(), Resources.Messages.Bmk(), maxPeriod, minPeriod, true, false, null, null);
        var secondValues = layer.Layers().Select(DelegateCache.Instance.ReadSpectrumB).ToList();
        var secondModel = model?.Neighbours.Select(DelegateCache.Instance.ReadPeriodC).ToList() ?? new List<double>();
        DrawSeriesPlot(graphics, new Rectangle(0, 595, 1200, 580), Resources.Messages.BYx(), periods, secondValues, periods, secondModel, Resources.Messages.BrY(), Resources.Messages.Bry(), maxPeriod, minPeriod, true, false, null, null);
        var thirdValues = layer.Layers().Select(DelegateCache.Instance.ReadSpectrumB2).ToList();
        var thirdModel = model?.Neighbours.Select(DelegateCache.Instance.ReadPeriodD).ToList() ?? new List<double>();
        DrawSeriesPlot(graphics, new Rectangle(0, 1190, 1200, 580), Resources.Messages.BYY(), periods, thirdValues, periods, thirdModel, Resources.Messages.BrY(), Resources.Messages.BrZ(), maxPeriod, minPeriod, true, false, null, null);
        return bitmap;
    }

    /// <summary>
    /// Lays out a 2×2 grid of 600×440 cells, with the second row at y = 450. Every cell uses
    /// record.Samples for x, while y is converted through a DelegateCache projection or, in the
    /// last cell, CumulativeIntensityPercent.
    /// </summary>
    private Bitmap DrawSummaryCharts(SeismicRecord record)
    {
        var bitmap = new Bitmap(1200, 900);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        DrawChartFrame(graphics, new Rectangle(0, 0, 600, 440), Resources.Messages.axR(), record.Samples, record.Offsets.Select(DelegateCache.Instance.ToGravityUnits).ToList(), Resources.Messages.Ep(), Resources.Messages.BK(), Color.RoyalBlue, null, null, false, false);
        DrawChartFrame(graphics, new Rectangle(600, 0, 600, 440), Resources.Messages.ZF(), record.Samples, record.Amplitudes.Select(DelegateCache.Instance.ToPercent).ToList(), Resources.Messages.Ep(), Resources.Messages.Bl(), Color.DarkOrange, null, null, false, false);
        DrawChartFrame(graphics, new Rectangle(0, 450, 600, 440), Resources.Messages.Rc(), record.Samples, record.Residuals.Select(DelegateCache.Instance.ToPercentB).ToList(), Resources.Messages.Ep(), Resources.Messages.Bm(), Color.SeaGreen, null, null, false, false);
        DrawChartFrame(graphics, new Rectangle(600, 450, 600, 440), Resources.Messages.aCs(), record.Samples, CumulativeIntensityPercent(record), Resources.Messages.Ep(), Resources.Messages.eZ(), Color.MediumPurple, null, null, false, false);
        return bitmap;
    }

    /// <summary>
    /// Stacks three 350-pixel panels at y = 0, 360 and 720. Each overlays group.Location against
    /// layer.Source on the same axes after the matching per-series conversion.
    /// </summary>
    private Bitmap DrawComparisonCharts(AnalysisResult5 group, SoilLayer layer)
    {
        var bitmap = new Bitmap(1200, 1080);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        DrawSeriesPlot(graphics, new Rectangle(0, 0, 1200, 350), Resources.Messages.axT(), group.Location.Samples, group.Location.Offsets.Select(DelegateCache.Instance.ToGravityUnitsB).ToList(), layer.Source.Samples, layer.Source.Offsets.Select(DelegateCache.Instance.ToGravityUnitsC).ToList(), Resources.Messages.Ep(), Resources.Messages.BK(), null, null, false, false, null, null);
        DrawSeriesPlot(graphics, new Rectangle(0, 360, 1200, 350), Resources.Messages.ZI(), group.Location.Samples, group.Location.Amplitudes.Select(DelegateCache.Instance.ToPercentC).ToList(), layer.Source.Samples, layer.Source.Amplitudes.Select(DelegateCache.Instance.ToPercentD).ToList(), Resources.Messages.Ep(), Resources.Messages.Bl(), null, null, false, false, null, null);
        DrawSeriesPlot(graphics, new Rectangle(0, 720, 1200, 350), Resources.Messages.Rf(), group.Location.Samples, group.Location.Residuals.Select(DelegateCache.Instance.ToPercentE).ToList(), layer.Source.Samples, layer.Source.Residuals.Select(DelegateCache.Instance.ToPercentF).ToList(), Resources.Messages.Ep(), Resources.Messages.Bm(), null, null, false, false, null, null);
        return bitmap;
    }

    private Bitmap DrawComparisonProfile(AnalysisResult5 group, SoilLayer layer)
    {
        var bitmap = new Bitmap(1200, 1790);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        // The first panel uses fixed bounds 10.0 and 0.01 plus the extra values 0.1 and 0.05,
        // rather than a range derived from the data.
        DrawSeriesPlot(graphics, new Rectangle(0, 0, 1200, 580), Resources.Messages.anU(), group.Zs, group.Offsets, layer.Stresses, layer.Strains, Resources.Messages.BGe(), Resources.Messages.BGF(), 10.0, 0.01, true, false, 0.1, 0.05);
        // These spectrum updates run before BackSettings positions are read for the shared range
        // below. Moving them after those reads would size the axes from values taken before the
        // update.
        if (!group.Location.IsVisible)
            UpdateRecordSpectra(group.Location);
        if (!layer.Source.IsVisible)
            UpdateRecordSpectra(layer.Source);
        // Upper bound is the larger of the two records' largest finite position, each defaulting
        // to 1.0 when it has none, and capped at 100.
        double maxValue = Math.Min(100.0, Math.Max(group.Location.BackSettings.GetPositions().Where(double.IsFinite).DefaultIfEmpty(1.0).Max(), layer.Source.BackSettings.GetPositions().Where(double.IsFinite).DefaultIfEmpty(1.0).Max()));
        // Lower bound is the smallest positive finite value across both records' positions and
        // group.Xs. Each source falls back to 0.01 when it has no such value.
        double minValue = new double[3]
        {
            group.Location.BackSettings.GetPositions().Where(DelegateCache.Instance.IsPositiveFiniteC).DefaultIfEmpty(0.01).Min(),
            layer.Source.BackSettings.GetPositions().Where(DelegateCache.Instance.IsPositiveFiniteD).DefaultIfEmpty(0.01).Min(),
            group.Xs.Where(DelegateCache.Instance.IsPositiveFiniteE).DefaultIfEmpty(0.01).Min()
        }.Where(DelegateCache.Instance.IsPositiveFiniteF).DefaultIfEmpty(0.01).Min();
        // Keeps the lower bound between 0.0001 and half the upper bound. For example, maxValue
        // 0.002 and minValue 0.01 give min(0.01, 0.001) = 0.001. With the defaults 1.0 and 0.01,
        // the lower bound stays 0.01.
        minValue = Math.Max(0.0001, Math.Min(minValue, Math.Max(0.0001, maxValue * 0.5)));
        // The second and third panels share maxValue and minValue, so the velocity curves and the
        // group.Xs/Ys curve are drawn over the same range.
        DrawSeriesPlot(graphics, new Rectangle(0, 595, 1200, 580), Resources.Messages.BYy(), group.Location.BackSettings.GetPositions(), group.Location.BackSettings.GetVelocities(), layer.Source.BackSettings.GetPositions(), layer.Source.BackSettings.GetVelocities(), Resources.Messages.Be(), Resources.Messages.BEd(), maxValue, minValue, true, true, null, null);
        DrawChartFrame(graphics, new Rectangle(0, 1190, 1200, 580), Resources.Messages.BYZ(), group.Xs, group.Ys, Resources.Messages.Be(), Resources.Messages.BRP(), Color.Firebrick, maxValue, minValue, true, true);
        return bitmap;
    }
}
