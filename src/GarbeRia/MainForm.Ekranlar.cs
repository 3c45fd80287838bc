/*
 * Computes two 5%-damped response spectra, one for the selected record and one for a reference
 * record built from its data, and shows them in a chart and in a virtual-mode grid.
 * BuildSpectrumPair caches its result in PeriodSeriesSet, keyed by PendingPayload and
 * selectedIndex, so the chart and every grid cell request reuse one computation.
 * RenderSpectrumChart draws both curves on a log-period upper panel and their percentage ratio on
 * a lower panel. The grid handlers act only when SpectrumSoilCombo is on index 4 and return false
 * otherwise, so their caller can handle the other modes.
 */
using QuadeLin.Cizim;
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Returns null when nothing is selected, when the record has fewer than 8 offsets, or when its
    /// depth is not positive; otherwise it returns the periods and the two acceleration series, all
    /// of equal length.
    /// </summary>
    private (List<double> Periods, List<double> TargetAcceleration, List<double> SourceAcceleration)? BuildSpectrumPair()
    {
        var record = selectedRecord;
        if (record == null || record.Offsets.Count < 8 || record.Depth <= 0)
            return null;

        // The cache is reused only while both the same record object and the same selected index
        // are current.
        if (PendingPayload == record && selectedIndex == record.SelectedIndex && PeriodSeriesSet != null)
            return PeriodSeriesSet;

        // The reference is a new SeismicRecord that takes its Depth, Samples and Readings from the
        // selection, and its Offsets are set to the Readings list.
        var copy = new SeismicRecord();
        copy.Depth = record.Depth; copy.Samples = record.Samples; copy.Readings = record.Readings; copy.Offsets = record.Readings;
        var reference = copy;
        // The finally block restores the previous cursor even when a response computation throws.
        var previousCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        try
        {
            var recordResponse = ComputeNewmarkResponse(record, 0.05);
            var referenceResponse = ComputeNewmarkResponse(reference, 0.05);
            // Both series are trimmed to the shorter length, e.g. 120 and 118 periods give 118
            // entries each; the periods come from the selected record's response.
            var count = Math.Min(recordResponse.Item1.Count, referenceResponse.Item1.Count);
            PeriodSeriesSet = (recordResponse.Item1.Take(count).ToList(), recordResponse.Item2.Take(count).ToList(), referenceResponse.Item2.Take(count).ToList());
        }
        finally { Cursor.Current = previousCursor; }

        // The cache key is stored only after a successful build, so a failed computation is
        // retried on the next call.
        PendingPayload = record; selectedIndex = record.SelectedIndex;
        return PeriodSeriesSet;
    }

    /// <summary>Hedef/ölçülü tasarım spektrumu görselini üretir.</summary>
    private Bitmap RenderSpectrumChart(Size size)
    {
        var bitmap = CreateBitmap(size);
        using (var graphics = Graphics.FromImage(bitmap))
        {
            PrepareGraphics(graphics);
            var plotArea = GetPlotArea(bitmap.Size);
            // The upper panel gets 68% of the plot height and the lower panel starts 42 px below
            // it, with at least 30 px; e.g. a height of 500 gives 340 and 118.
            int upperHeight = (int)(plotArea.Height * .68);
            var upperRect = new Rectangle(plotArea.Left, plotArea.Top, plotArea.Width, upperHeight);
            var lowerRect = new Rectangle(plotArea.Left, plotArea.Top + upperHeight + 42, plotArea.Width, Math.Max(30, plotArea.Height - upperHeight - 42));
            DrawTitle(graphics, Lang.T("Kazıkların test dahil yaşanmış pekiştirme etkisi altındaki tasarım ivme spektrumu | Zemin1: uçta en küçük kesme dalgası hızı Vs30, Vs=E/(2G(1+ν)) ile"));
            var pair = BuildSpectrumPair();
            if (pair == null)
            {
                // With no data, only empty upper axes with a 0..1 range are drawn and the lower
                // panel stays blank.
                DrawLogAxes(graphics, upperRect, "Yerel Zemin Sınıfı Tanım Spektrumu (YDSHY 2025 Madde 4.3.2)", "Spektral İvme (S_pa), g", 0.01, 10, 0, 1);
                return bitmap;
            }

            var (periods, targetValues, sourceValues) = pair.Value;
            var plotPeriods = new List<double>(); var plotTargets = new List<double>(); var plotSources = new List<double>(); var ratios = new List<double>();
            // Periods below 0.00999 s are skipped to match the axis starting at 0.01; the ratio is
            // 100·target/source and becomes NaN when the source is at most 1e-12.
            for (int i = 0; i < periods.Count; i++)
                if (!(periods[i] < 0.00999))
                {
                    plotPeriods.Add(periods[i]); plotTargets.Add(targetValues[i]); plotSources.Add(sourceValues[i]);
                    ratios.Add(sourceValues[i] > 1e-12 ? 100 * targetValues[i] / sourceValues[i] : double.NaN);
                }
            // The larger peak of the two series gets 8% headroom before rounding, e.g. 0.9 becomes
            // 0.972; a floor of 1e-06 keeps the span positive when the series are empty or zero.
            double maxValue = NiceStepForSpan(Math.Max(1e-06, Math.Max(plotTargets.DefaultIfEmpty(0).Max(), plotSources.DefaultIfEmpty(0).Max()) * 1.08));
            DrawLogAxes(graphics, upperRect, "Yerel Zemin Sınıfı Tanım Spektrumu (YDSHY 2025 Madde 4.3.2)", "Spektral İvme (S_pa), g", 0.01, 10, 0, maxValue);
            // The source curve is drawn first, dashed and semi-transparent, so the solid target
            // curve lies on top.
            DrawLogPolyline(graphics, upperRect, plotPeriods, plotSources, 1.0, Color.FromArgb(185, 190, 45, 45), 0.01, 10, 0, maxValue, 1.15f, DashStyle.Dash);
            DrawLogPolyline(graphics, upperRect, plotPeriods, plotTargets, 1.0, Color.FromArgb(24, 73, 132), 0.01, 10, 0, maxValue, 1.85f, DashStyle.Solid);
            DrawLegend(graphics, upperRect, true);
            var finiteRatios = ratios.Where(value => double.IsFinite(value)).ToList();
            // The ratio axis always covers at least 80–120 and widens outward to multiples of 10
            // with a margin of 2, e.g. ratios 73..131 give 70..140; with no finite ratios it falls
            // back to 100, which gives 80..120.
            double ratioMin = Math.Min(80, Math.Floor((finiteRatios.DefaultIfEmpty(100).Min() - 2) / 10.0) * 10.0);
            double ratioMax = Math.Max(120, Math.Ceiling((finiteRatios.DefaultIfEmpty(100).Max() + 2) / 10.0) * 10.0);
            DrawLogAxes(graphics, lowerRect, "Yerel Zemin Sınıfı Tanım Spektrumu (YDSHY 2025 Madde 4.3.2)", "Tasarım / Yerel Spektrum ivmesi (%)", 0.01, 10, ratioMin, ratioMax);
            DrawLogPolyline(graphics, lowerRect, plotPeriods, Enumerable.Repeat(100.0, plotPeriods.Count).ToList(), 1.0, Color.Gray, 0.01, 10, ratioMin, ratioMax, 1.0f, DashStyle.Dot);
            // Any non-finite ratio, including an infinity, is passed as NaN.
            DrawLogPolyline(graphics, lowerRect, plotPeriods, ratios.Select(value => double.IsFinite(value) ? value : double.NaN).ToList(), 1.0, Color.DarkOrange, 0.01, 10, ratioMin, ratioMax, 1.6f, DashStyle.Solid);
        }
        return bitmap;
    }

    /// <summary>
    /// Grid cell-value handler: returns true without a value when there is no pair or the row lies
    /// past the data; column 0 shows the period, column 1 the target, and any other column the
    /// source.
    /// </summary>
    private bool HandleCellValueNeeded(DataGridViewCellValueEventArgs e)
    {
        if (Math.Max(0, SpectrumSoilCombo.SelectedIndex) != 4) return false;
        var pair = BuildSpectrumPair();
        if (pair == null || e.RowIndex >= pair.Value.Periods.Count) return true;
        int row = e.RowIndex;
        e.Value = e.ColumnIndex switch
        {
            0 => FormatValue2(pair.Value.Periods[row]),
            1 => FormatAdaptive(pair.Value.TargetAcceleration[row]),
            _ => FormatAdaptive(pair.Value.SourceAcceleration[row])
        };
        return true;
    }

    private bool RefreshSpectrumGrid()
    {
        if (Math.Max(0, SpectrumSoilCombo.SelectedIndex) != 4) return false;
        var pair = BuildSpectrumPair();
        // Sets the row count to the period count (0 without data) and invalidates the grid, so the
        // cells are requested again through HandleCellValueNeeded.
        SpectrumSummaryGrid.RowCount = pair?.Periods.Count ?? 0;
        SpectrumSummaryGrid.Columns[0].HeaderText = Lang.T("T (s)");
        SpectrumSummaryGrid.Columns[1].HeaderText = Lang.T("Hedef spektrum (g)");
        SpectrumSummaryGrid.Columns[2].HeaderText = Lang.T("Zemin1 (g)");
        SpectrumSummaryGrid.Columns[2].Visible = true;
        SpectrumSummaryGrid.Invalidate();
        return true;
    }
}
