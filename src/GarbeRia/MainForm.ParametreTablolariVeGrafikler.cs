/*
 * Keeps the selected record's comparison grids and three report charts in step with the record
 * list, the selected record and the curve offset input. SyncRecordData builds a record's two
 * picks, and OnDepthValueChanged recomputes them for every record when the offset value changes;
 * both then feed RebuildParameterGrids, which writes one row per quantity with the secondary
 * pick's value beside the primary pick's. Three virtual-mode grids pull their cells on demand
 * through the Fill*Cell handlers, so their RowCount must be set before they repaint. Charts are
 * rendered into cached bitmaps by the Resize* methods, and the Paint handlers only copy those
 * bitmaps to the screen.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private void OnDepthValueChanged(object sender, EventArgs e)
    {
        // The value can change before the window handle exists, for example while the form is
        // being built; nothing is recomputed then, and the grids and bitmaps are left untouched.
        if (!IsHandleCreated)
        {
            return;
        }

        currentDepth = (double)CurveOffsetInput.Value;
        CurveMarkerGroup.Text = Lang.Translate(Resources.Messages.Bdq() + FormatValue2(currentDepth) + Resources.Messages.cO());
        // Every record is refreshed, not just the selected one, so switching records later shows
        // values for the current offset without another pass. The primary pick is fed from
        // Readings and the secondary pick from Offsets, through the same five setters.
        foreach (var record in records)
        {
            var (first, second, third, fourth, ranges) = SpectrumMetrics(
                record.Readings, currentDepth);
            record.PrimaryPick.W(first);
            record.PrimaryPick.w(second);
            record.PrimaryPick.X(third);
            record.PrimaryPick.p(fourth);
            record.PrimaryPick.SetOffsets(ranges);
            var (first2, second2, third2, fourth2, ranges2) = SpectrumMetrics(
                record.Offsets, currentDepth);
            record.SecondaryPick.W(first2);
            record.SecondaryPick.w(second2);
            record.SecondaryPick.X(third2);
            record.SecondaryPick.p(fourth2);
            record.SecondaryPick.SetOffsets(ranges2);
        }

        // Two row labels in the sample grid embed currentDepth, so the grids are rebuilt even when
        // no record is selected; RebuildParameterGrids clears them and stops in that case.
        RebuildParameterGrids();
        if (selectedRecord != null)
        {
            // The segment list can change length with the offset, so the virtual grid's row count
            // is reset before invalidating; otherwise FillReadingCell would be asked for rows that
            // no longer exist or would miss new ones.
            CurveSummaryGrid.RowCount = selectedRecord.SecondaryPick.SegmentList().Count;
            CurveSummaryGrid.Invalidate();
            // Only the summary chart is re-rendered here; the other two cached bitmaps are left as
            // they were.
            ResizeChart3Buffer();
            SummaryHostPanel.Invalidate();
        }
    }

    private void UpdateSiteSelection()
    {
        // The flag is raised for the whole repopulation of the combo box and lowered in finally,
        // so an exception while adding items cannot leave it set.
        IsAnalysisRunning = true;
        try
        {
            CurveTypeCombo.Items.Clear();
            foreach (var record in records)
            {
                CurveTypeCombo.Items.Add(record);
            }

            if (selectedRecord != null)
            {
                CurveTypeCombo.SelectedItem = selectedRecord;
            }
            else
            {
                // With no selection the combo is set to index -1 so it shows no item, rather than
                // leaving whatever was selected before the clear.
                CurveTypeCombo.SelectedIndex = -1;
            }
        }
        finally
        {
            IsAnalysisRunning = false;
        }

        // With nothing selected every grid is emptied. The three virtual-mode grids get RowCount
        // 0, so their cell handlers are not asked for values.
        if (selectedRecord == null)
        {
            CurveYLabel.Text = Lang.Translate(Resources.Messages.aak());
            TableTitleLabel.Text = Lang.Translate(Resources.Messages.aEw());
            CurveValueGrid.Rows.Clear();
            CurveRangeGrid.Rows.Clear();
            CurveSampleGrid.Rows.Clear();
            CurveOutputGrid.RowCount = 0;
            CurveCompareGrid.RowCount = 0;
            CurveSummaryGrid.RowCount = 0;
            // Chart bitmaps are rebuilt only while the report tab is showing; on other tabs the
            // cached bitmaps stay as they were.
            if (mainTabs.SelectedTab == ReportTab)
            {
                ResizeChartBuffers();
                TableHostPanel.Invalidate();
                GraphHostPanel.Invalidate();
                SummaryHostPanel.Invalidate();
            }

            return;
        }

        var hasMultipleLabels = selectedRecord.Labels.Count > 1;
        CurveYLabel.Text = Lang.Translate(hasMultipleLabels ? Resources.Messages.ayA() : Resources.Messages.xS());
        // The title combines the sample count, the record depth and the secondary pick's h()
        // value, each number formatted between localized text pieces.
        TableTitleLabel.Text = Lang.Translate(
            Resources.Messages.BdR() + selectedRecord.Samples.Count + Resources.Messages.Bdr() + FormatValue(selectedRecord.Depth) +
            Resources.Messages.BdS() + Resources.Messages.Bds() + FormatValue(selectedRecord.SecondaryPick.h()) + Resources.Messages.Bcl());
        RebuildParameterGrids();
        // The output and compare grids get one row per sample, matching the bounds checks in
        // FillParameterCell and FillLevelCell; the summary grid gets one row per segment of the
        // secondary pick.
        CurveOutputGrid.RowCount = selectedRecord.Samples.Count;
        CurveCompareGrid.RowCount = selectedRecord.Samples.Count;
        CurveSummaryGrid.RowCount = selectedRecord.SecondaryPick.SegmentList().Count;
        CurveOutputGrid.Invalidate();
        CurveCompareGrid.Invalidate();
        CurveSummaryGrid.Invalidate();
        if (mainTabs.SelectedTab == ReportTab)
        {
            ResizeChartBuffers();
            TableHostPanel.Invalidate();
            GraphHostPanel.Invalidate();
            SummaryHostPanel.Invalidate();
        }
    }

    private void RebuildParameterGrids()
    {
        // Column headers and visibility are set before any rows are added, so they follow the
        // current state of ShowCurveCheck on every rebuild.
        ConfigureGridColumns(CurveValueGrid);
        ConfigureGridColumns(CurveRangeGrid);
        ConfigureGridColumns(CurveSampleGrid);
        CurveValueGrid.Rows.Clear();
        CurveRangeGrid.Rows.Clear();
        CurveSampleGrid.Rows.Clear();
        if (selectedRecord == null)
        {
            return;
        }

        // In every row the secondary pick goes in the value column and the primary pick in the
        // reference column, so the percentage column shows the secondary relative to the primary.
        var primary = selectedRecord.PrimaryPick;
        var secondary = selectedRecord.SecondaryPick;
        AddComparisonRow(CurveValueGrid, Resources.Messages.Bj(), secondary.A(), primary.A(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.BdT(), secondary.a(), primary.a(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.Bdt(), secondary.B(), primary.B(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.BL(), secondary.b(), primary.b(),
            Resources.Messages.Bl());
        AddComparisonRow(CurveValueGrid, Resources.Messages.BM(), secondary.C(), primary.C(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveValueGrid, Resources.Messages.BdU(), secondary.c(), primary.c(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveValueGrid, Resources.Messages.Bdu(), secondary.D(), primary.D(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.BdV(), secondary.d(), primary.d(),
            Resources.Messages.Bl());
        AddComparisonRow(CurveValueGrid, Resources.Messages.Bdv(), secondary.E(), primary.E(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveValueGrid, Resources.Messages.kY(), secondary.e(), primary.e(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.lI(), secondary.F(), primary.F(),
            Resources.Messages.BK());
        AddComparisonRow(CurveValueGrid, Resources.Messages.kX(), secondary.f(), primary.f(),
            Resources.Messages.Bl());
        AddComparisonRow(CurveValueGrid, Resources.Messages.lH(), secondary.G(), primary.G(),
            Resources.Messages.Bl());
        AddComparisonRow(CurveValueGrid, Resources.Messages.kW(), secondary.g(), primary.g(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveValueGrid, Resources.Messages.lG(), secondary.H(), primary.H(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.aOG(), secondary.h(), primary.h(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.lT(), secondary.I(), primary.I(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.lU(), secondary.i(), primary.i(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.lV(), secondary.J(), primary.J(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.lW(), secondary.j(), primary.j(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.BdW(), secondary.K(), primary.K(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.Bdw(), secondary.k(), primary.k(),
            Resources.Messages.Ep());
        // This is the only label built by BuildRangeLabel rather than read straight from the
        // message resources.
        AddComparisonRow(CurveRangeGrid, BuildRangeLabel(), secondary.L(), primary.L(), Resources.Messages.BK());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.pb(), secondary.l(), primary.l(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.pc(), secondary.M(), primary.M(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.BdX(), secondary.m(), primary.m(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.aor(), secondary.s(), primary.s(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.Bdx(), secondary.T(), primary.T(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.TC(), secondary.t(), primary.t(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveRangeGrid, Resources.Messages.TD(), secondary.U(), primary.U(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BdY(), secondary.N(), primary.N(),
            Resources.Messages.Bb());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.Bdy(), secondary.n(), primary.n(),
            Resources.Messages.Bl());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BdZ(), secondary.O(), primary.O(),
            Resources.Messages.Bdz());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEA(), secondary.o(), primary.o(),
            Resources.Messages.Es());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEa(), secondary.P(), primary.P(),
            Resources.Messages.Bl());
        // This label and the one for W() embed the current offset value, which is one reason
        // OnDepthValueChanged rebuilds the grids.
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEB() + FormatValue2(currentDepth) + Resources.Messages.BEb(),
            secondary.p(), primary.p(), Resources.Messages.BEC());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEc(), secondary.Q(), primary.Q(),
            Resources.Messages.Es());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BED(), secondary.q(), primary.q(),
            Resources.Messages.BEd());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.Ql(), secondary.R(), primary.R(),
            Resources.Messages.BEd());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEE(), secondary.r(), primary.r(),
            Resources.Messages.BK());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.sO(), secondary.S(), primary.S(),
            Resources.Messages.BK());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEe(), secondary.u(), primary.u(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.ZE(), secondary.V(), primary.V(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEF(), secondary.v(), primary.v(),
            Resources.Messages.BK());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEf() + FormatValue2(currentDepth) + Resources.Messages.cO(),
            secondary.W(), primary.W(), Resources.Messages.aXk());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.aiI(), secondary.w(), primary.w(),
            Resources.Messages.aXk());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.acO(), secondary.X(), primary.X(),
            Resources.Messages.BK());
        // The last six rows use named getters rather than the short accessors. GetDamping and
        // GetWeight are the values SyncRecordData carries over from the previous primary pick.
        AddComparisonRow(CurveSampleGrid, Resources.Messages.uK(), secondary.Setting48(), primary.Setting48(),
            Resources.Messages.Be());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.uL(), secondary.GetSpacing(), primary.GetSpacing(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.Pa(), secondary.GetThreshold(), primary.GetThreshold(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.aGA(), secondary.GetFrequency(), primary.GetFrequency(),
            Resources.Messages.Ep());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEG(), secondary.GetDamping(), primary.GetDamping(),
            Resources.Messages.Bm());
        AddComparisonRow(CurveSampleGrid, Resources.Messages.BEg(), secondary.GetWeight(), primary.GetWeight(),
            Resources.Messages.BEd());
    }

    private void ConfigureGridColumns(DataGridView grid)
    {
        // Grids with fewer than five columns are left as they are. Otherwise column 1 holds the
        // value, columns 2 and 3 hold the reference and the percentage difference, and column 4
        // holds the unit, matching the cell order in AddComparisonRow.
        var showComparison = ShowCurveCheck.Checked;
        if (grid.Columns.Count < 5)
        {
            return;
        }

        grid.Columns[1].HeaderText =
            Lang.Translate(showComparison ? Resources.Messages.aYQ() : Resources.Messages.rl());
        // With comparison off, the reference and difference columns are hidden and column 1 gets
        // the other header text; the rows still hold all five cells.
        grid.Columns[2].Visible = showComparison;
        grid.Columns[3].Visible = showComparison;
    }

    /// <summary>
    /// Adds one row of five cells: label, value, reference, percentage difference and unit. The
    /// difference is (value - reference) / |reference| * 100; for example value 12 with reference
    /// 10 gives 20, and value -12 with reference -10 gives -20, because the divisor is the absolute
    /// reference.
    /// </summary>
    private void AddComparisonRow(DataGridView grid, string label, double value,
        double reference, string unit)
    {
        var difference = Resources.Messages.ai();
        // A reference with magnitude 1E-20 or smaller, or any non-finite input, keeps the
        // placeholder text instead of a percentage, which avoids dividing by zero or printing
        // infinities.
        if (Math.Abs(reference) > 1E-20 && double.IsFinite(reference) &&
            double.IsFinite(value))
        {
            difference = ((value - reference) / Math.Abs(reference) * 100.0)
                .ToString(Resources.Messages.Cw(), b());
        }

        grid.Rows.Add(label, FormatValue2(value), FormatValue2(reference), difference,
            unit);
    }

    /// <summary>
    /// Chooses a number format by magnitude. Non-finite values get a fixed resource text, below
    /// 1E-06 one format, at 10000 or above another, and everything else a default. For example
    /// 3E-09 uses the first of these formats, 25000 the second and 12.5 the default.
    /// </summary>
    private static string FormatValue2(double value)
    {
        if (!double.IsFinite(value))
        {
            return Resources.Messages.Es();
        }

        // Values closer to zero than 5E-15 are snapped to exactly zero first, so tiny noise such
        // as 4E-15 goes through the default format as zero instead of the small-value format.
        if (Math.Abs(value) < 5E-15)
        {
            value = 0.0;
        }

        var magnitude = Math.Abs(value);
        if (magnitude > 0.0 && magnitude < 1E-06)
        {
            return value.ToString(Resources.Messages.BEH(), b());
        }

        if (magnitude >= 10000.0)
        {
            return value.ToString(Resources.Messages.Cw(), b());
        }

        return value.ToString(Resources.Messages.aO(), b());
    }

    /// <summary>
    /// Handles on-demand cell values for a grid whose RowCount is the sample count. Column 0 shows
    /// the sample, column 1 the secondary pick's times and any other column its offsets. If a list
    /// is shorter than the sample count, its cells get the placeholder text instead of throwing.
    /// </summary>
    private void FillParameterCell(object sender,
        DataGridViewCellValueEventArgs e)
    {
        // Rows outside the sample range, or no selection, leave e.Value unset, so the grid shows
        // an empty cell.
        if (selectedRecord == null || e.RowIndex < 0 ||
            e.RowIndex >= selectedRecord.Samples.Count)
        {
            return;
        }

        var row = e.RowIndex;
        var statistics = selectedRecord.SecondaryPick;
        e.Value = e.ColumnIndex switch
        {
            0 => FormatValue(selectedRecord.Samples[row]),
            1 =>
                row < statistics.GetTimes().Count
                ? FormatValue2(statistics.GetTimes()[row])
                : Resources.Messages.ai(),
            _ =>
                row < statistics.GetOffsets().Count
                ? FormatValue2(statistics.GetOffsets()[row])
                : Resources.Messages.ai()
        };
    }

    private void FillLevelCell(object sender,
        DataGridViewCellValueEventArgs e)
    {
        if (selectedRecord == null || e.RowIndex < 0 ||
            e.RowIndex >= selectedRecord.Samples.Count)
        {
            return;
        }

        var row = e.RowIndex;
        // Column 0 shows the sample and every other column shows the record's Offsets value
        // divided by 9.807, formatted with FormatAdaptive rather than FormatValue2.
        e.Value = e.ColumnIndex == 0
            ? FormatValue(selectedRecord.Samples[row])
            : FormatAdaptive(selectedRecord.Offsets[row] / 9.807);
    }

    private void FillReadingCell(object sender,
        DataGridViewCellValueEventArgs e)
    {
        // Rows are bounded by the secondary pick's segment list, the same count given to
        // CurveSummaryGrid.RowCount.
        if (selectedRecord == null || e.RowIndex < 0 ||
            e.RowIndex >= selectedRecord.SecondaryPick.SegmentList().Count)
        {
            return;
        }

        var range = selectedRecord.SecondaryPick.SegmentList()[e.RowIndex];
        // Columns 0 to 3 show the segment's upper, lower, center and width values. Every column
        // from 4 onward shows its offset.
        e.Value = e.ColumnIndex switch
        {
            0 => FormatValue2(range.GetUpper()),
            1 => FormatValue2(range.GetLower()),
            2 => FormatValue2(range.GetCenter()),
            3 => FormatValue2(range.GetWidth()),
            _ => FormatValue2(range.GetOffset())
        };
    }

    private void PaintChart3(object sender, PaintEventArgs e)
    {
        // Painting only copies the cached bitmap. The chart itself is drawn in RenderChart3 when
        // ResizeChartBuffers or ResizeChart3Buffer runs, so a repaint alone never picks up new
        // data.
        DrawCachedBitmap(e.Graphics, SummaryHostPanel.ClientRectangle, ChartBitmap11);
    }

    private void PaintChart1(object sender, PaintEventArgs e)
    {
        DrawCachedBitmap(e.Graphics, TableHostPanel.ClientRectangle, ChartBitmap9);
    }

    private void PaintChart2(object sender, PaintEventArgs e)
    {
        DrawCachedBitmap(e.Graphics, GraphHostPanel.ClientRectangle, ChartBitmap10);
    }

    private void ResizeChartBuffers()
    {
        // While layout is suspended the bitmaps are not rebuilt, and the previously cached images
        // stay in place until a later call.
        if (isLayoutSuspended)
        {
            return;
        }

        // Each bitmap is rendered at the current client size of the panel that will paint it, so
        // the Paint handlers can draw it without scaling to a different size.
        ReplaceBitmap(ref ChartBitmap9, RenderChart1(TableHostPanel.ClientSize));
        ReplaceBitmap(ref ChartBitmap10, RenderChart2(GraphHostPanel.ClientSize));
        ReplaceBitmap(ref ChartBitmap11, RenderChart3(SummaryHostPanel.ClientSize));
    }

    private void ResizeChart3Buffer()
    {
        if (isLayoutSuspended)
        {
            return;
        }

        ReplaceBitmap(ref ChartBitmap11, RenderChart3(SummaryHostPanel.ClientSize));
    }

    /// <summary>
    /// Draws a ten-bin bar chart of segment center sums and overlays a line of segment offset sums.
    /// With no selection or no segments, it draws empty axes from 0 to 1 on both scales.
    /// </summary>
    private Bitmap RenderChart3(Size size)
    {
        var bitmap = CreateBitmap(size);
        using var graphics = Graphics.FromImage(bitmap);
        PrepareGraphics(graphics);
        var plotArea = GetPlotArea(bitmap.Size);
        DrawTitle(graphics, Resources.Messages.aiJ());
        if (selectedRecord == null || selectedRecord.SecondaryPick.SegmentList().Count == 0)
        {
            DrawLinearAxes(graphics, plotArea, Resources.Messages.aFW(), Resources.Messages.aiK(), 0.0,
                1.0, 0.0, 1.0);
            return bitmap;
        }

        var statistics = selectedRecord.SecondaryPick;
        var centerSums = new double[10];
        var offsetSums = new double[10];
        foreach (var range in statistics.SegmentList())
        {
            // Each segment falls into a bin by GetUpper() / X() times ten, floored and clamped to
            // 0..9. For example, with X() = 20 an upper value of 7 gives 3.5, which is bin 3, and
            // an upper value of 20 gives 10, which is clamped to bin 9. If X() is not positive,
            // every segment lands in bin 0.
            var bin = Math.Clamp((int)Math.Floor(
                (statistics.X() > 0.0
                    ? range.GetUpper() / statistics.X()
                    : 0.0) * 10.0), 0, 9);
            centerSums[bin] += range.GetCenter();
            offsetSums[bin] += range.GetOffset();
        }

        // Axis top is 15% above the tallest bar, never below 1, so an all-zero histogram still has
        // a usable axis.
        var max = Math.Max(1.0, centerSums.Max() * 1.15);
        DrawLinearAxes(graphics, plotArea, Resources.Messages.aFW(), Resources.Messages.aiK(), 0.0,
            1.0, 0.0, max);
        // Each bar is 62% of a bin's pixel width, but at least 2 pixels wide on a narrow panel.
        var barWidth = Math.Max(2f, plotArea.Width / 10f * 0.62f);
        using Brush barBrush =
            new SolidBrush(Color.FromArgb(65, 120, 185));
        using Pen linePen = new Pen(Color.DarkOrange, 2f);
        using var font = new Font(Resources.Messages.k(), 7f);
        using Brush textBrush = new SolidBrush(Color.DimGray);
        var centers = new List<double>();
        var sums = new List<double>();
        for (var i = 0; i < 10; i++)
        {
            var start = i / 10.0;
            var end = (i + 1) / 10.0;
            var center = 0.5 * (start + end);
            var x = ToPixelX(plotArea, center, 0.0, 1.0);
            var top = ToPixelY(plotArea, centerSums[i], 0.0, max);
            var baseline = ToPixelY(plotArea, 0.0, 0.0, max);
            // Bar height is at least 1 pixel, so an empty bin still shows a thin mark at the
            // baseline.
            graphics.FillRectangle(barBrush, x - barWidth / 2f, top,
                barWidth, Math.Max(1f, baseline - top));
            centers.Add(center);
            sums.Add(offsetSums[i]);
        }

        // Offset sums are rescaled so the largest one reaches the bar axis top; for example, with
        // max 50 and largest sum 4, a sum of 2 plots at 25. The 1E-12 floor keeps the division
        // finite when every sum is zero.
        var maxSum = Math.Max(1E-12, sums.Max());
        for (var i = 1; i < centers.Count; i++)
        {
            var x1 = ToPixelX(plotArea, centers[i - 1], 0.0, 1.0);
            var x2 = ToPixelX(plotArea, centers[i], 0.0, 1.0);
            var y1 = ToPixelY(plotArea, sums[i - 1] / maxSum * max, 0.0, max);
            var y2 = ToPixelY(plotArea, sums[i] / maxSum * max, 0.0, max);
            graphics.DrawLine(linePen, x1, y1, x2, y2);
        }

        // The caption shows the secondary pick's W(), w() and X() values together with the current
        // offset value.
        var text =
            Lang.Translate(Resources.Messages.BEh() + FormatValue2(statistics.W()) + Resources.Messages.BEI() +
                   FormatValue2(statistics.w()) + Resources.Messages.BEi() +
                   FormatValue2(statistics.X()) + Resources.Messages.BEJ() + FormatValue2(currentDepth));
        graphics.DrawString(text, font, textBrush, plotArea.Left + 8,
            plotArea.Top + 8);
        graphics.DrawString(Lang.Translate(Resources.Messages.aDQ()), font, textBrush,
            plotArea.Left + 8, plotArea.Top + 24);
        return bitmap;
    }

    /// <summary>
    /// Plots the secondary pick's times against the samples on a fixed 0 to 100 vertical scale. The
    /// plot needs at least two time values; otherwise it shows placeholder axes from 0 to 10 and 0
    /// to 100.
    /// </summary>
    private Bitmap RenderChart1(Size size)
    {
        var bitmap = CreateBitmap(size);
        using var graphics = Graphics.FromImage(bitmap);
        PrepareGraphics(graphics);
        var plotArea = GetPlotArea(bitmap.Size);
        DrawTitle(graphics, Resources.Messages.aCw());
        if (selectedRecord == null || selectedRecord.SecondaryPick.GetTimes().Count < 2)
        {
            DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.aCt(), 0.0,
                10.0, 0.0, 100.0);
            return bitmap;
        }

        var statistics = selectedRecord.SecondaryPick;
        // The horizontal range runs from the first to the last sample and is then widened by
        // NiceLinearRange to convenient bounds.
        var xMin = selectedRecord.Samples[0];
        var samples = selectedRecord.Samples;
        var xMax = samples[samples.Count - 1];
        NiceLinearRange(ref xMin, ref xMax);
        var yMin = 0.0;
        var yMax = 100.0;
        DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.aCt(), xMin, xMax,
            yMin, yMax);
        var bandStart = ToPixelX(plotArea, statistics.I(), xMin, xMax);
        var bandEnd = ToPixelX(plotArea, statistics.j(), xMin, xMax);
        // The shaded band between I() and j() is drawn only when the end lies to the right of the
        // start in pixels, so a reversed or empty interval leaves no fill.
        if (bandEnd > bandStart)
        {
            using Brush bandBrush =
                new SolidBrush(Color.FromArgb(24, 46, 160, 90));
            graphics.FillRectangle(bandBrush, bandStart, plotArea.Top,
                bandEnd - bandStart, (float)plotArea.Height);
        }

        DrawSeriesCurve(graphics, plotArea, selectedRecord.Samples, statistics.GetTimes(), 1.0,
            Color.FromArgb(27, 102, 179), xMin, xMax, yMin, yMax, 2f,
            DashStyle.Solid);
        // Markers that fall outside the axis range, or are not finite, are skipped inside
        // DrawVerticalMarker rather than clipped.
        DrawVerticalMarker(graphics, plotArea, statistics.I(), xMin, xMax,
            Resources.Messages.BEj(), Color.SeaGreen);
        DrawVerticalMarker(graphics, plotArea, statistics.i(), xMin, xMax,
            Resources.Messages.BEK(), Color.DarkSlateBlue);
        DrawVerticalMarker(graphics, plotArea, statistics.j(), xMin, xMax,
            Resources.Messages.BEk(), Color.SeaGreen);
        using var font = new Font(Font.FontFamily, 8f, FontStyle.Bold);
        var text = Lang.Translate(Resources.Messages.BEL() + FormatValue2(statistics.N()) +
                          Resources.Messages.BEl() + FormatValue2(statistics.k()) +
                          Resources.Messages.Bcl());
        graphics.DrawString(text, font, Brushes.DarkSlateGray,
            plotArea.Left + 8, plotArea.Top + 8);
        return bitmap;
    }

    /// <summary>
    /// Plots the record's offsets scaled by a fixed factor, with orange threshold lines and
    /// interval markers. With fewer than two samples, or when TryGetRange finds no range, it shows
    /// placeholder axes from 0 to 10 and -0.1 to 0.1.
    /// </summary>
    private Bitmap RenderChart2(Size size)
    {
        var bitmap = CreateBitmap(size);
        using var graphics = Graphics.FromImage(bitmap);
        PrepareGraphics(graphics);
        var plotArea = GetPlotArea(bitmap.Size);
        DrawTitle(graphics, Resources.Messages.axW());
        if (selectedRecord == null || selectedRecord.Samples.Count < 2)
        {
            DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.axS(),
                0.0, 10.0, -0.1, 0.1);
            return bitmap;
        }

        var statistics = selectedRecord.SecondaryPick;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        // The same scale factor is passed here and to DrawSeriesCurve, so the computed vertical
        // range matches the plotted curve.
        if (!TryGetRange(selectedRecord.Samples, selectedRecord.Offsets, 0.10196798205363515, out xMin, out xMax,
                out yMin, out yMax))
        {
            DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.axS(),
                0.0, 10.0, -0.1, 0.1);
            return bitmap;
        }

        NiceLinearRange(ref xMin, ref xMax);
        // The vertical range is rounded with NiceLogRange and the horizontal one with
        // NiceLinearRange before the axes are drawn.
        NiceLogRange(ref yMin, ref yMax);
        DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.axS(), xMin,
            xMax, yMin, yMax);
        var bandStart = ToPixelX(plotArea, statistics.l(), xMin, xMax);
        var bandEnd = ToPixelX(plotArea, statistics.M(), xMin, xMax);
        if (bandEnd > bandStart)
        {
            using Brush bandBrush =
                new SolidBrush(Color.FromArgb(18, 230, 145, 40));
            graphics.FillRectangle(bandBrush, bandStart, plotArea.Top,
                bandEnd - bandStart, (float)plotArea.Height);
        }

        DrawSeriesCurve(graphics, plotArea, selectedRecord.Samples, selectedRecord.Offsets,
            0.10196798205363515, selectedRecord.HighlightColor, xMin, xMax, yMin, yMax, 1.35f,
            DashStyle.Solid);
        // L() is drawn as a symmetric pair of horizontal lines at +L() and -L(); each one is
        // skipped on its own if it falls outside the vertical range.
        DrawHorizontalMarker(graphics, plotArea, statistics.L(), yMin, yMax,
            BuildThresholdText(true), Color.DarkOrange);
        DrawHorizontalMarker(graphics, plotArea, -statistics.L(), yMin, yMax,
            BuildThresholdText(false), Color.DarkOrange);
        DrawVerticalMarker(graphics, plotArea, statistics.l(), xMin, xMax,
            Resources.Messages.BEM(), Color.DarkOrange);
        DrawVerticalMarker(graphics, plotArea, statistics.M(), xMin, xMax,
            Resources.Messages.BEm(), Color.DarkOrange);
        DrawVerticalMarker(graphics, plotArea, statistics.I(), xMin, xMax,
            Resources.Messages.BEj(), Color.SeaGreen);
        DrawVerticalMarker(graphics, plotArea, statistics.j(), xMin, xMax,
            Resources.Messages.BEk(), Color.SeaGreen);
        using var font = new Font(Font.FontFamily, 8f, FontStyle.Bold);
        var text = Lang.Translate(Resources.Messages.BEN() + FormatValue2(statistics.m()) +
                          Resources.Messages.BEn() + FormatValue2(statistics.L()) +
                          Resources.Messages.BEO() + FormatValue2(statistics.k()) +
                          Resources.Messages.Bcl());
        graphics.DrawString(text, font, Brushes.DarkSlateGray,
            plotArea.Left + 8, plotArea.Top + 8);
        return bitmap;
    }

    /// <summary>
    /// Maps a data value linearly onto the rectangle's width. The span is floored at 1E-20 so equal
    /// bounds do not divide by zero. For example, with Left 50 and Width 400, a value of 2.5 on a 0
    /// to 10 range maps to 50 + 0.25 * 400 = 150.
    /// </summary>
    private static float ToPixelX(Rectangle dikdörtgen, double koordinat,
        double minimum, double maksimum)
    {
        var span = Math.Max(1E-20, maksimum - minimum);
        return dikdörtgen.Left +
               (float)((koordinat - minimum) / span * dikdörtgen.Width);
    }

    /// <summary>
    /// Maps a data value upward from the rectangle's bottom, because screen Y grows downward. For
    /// example, with Bottom 300 and Height 200, a value of 25 on a 0 to 100 range maps to 300 - 50
    /// = 250.
    /// </summary>
    private static float ToPixelY(Rectangle dikdörtgen, double seviye,
        double minimum, double maksimum)
    {
        var span = Math.Max(1E-20, maksimum - minimum);
        return dikdörtgen.Bottom -
               (float)((seviye - minimum) / span * dikdörtgen.Height);
    }

    private static void DrawVerticalMarker(Graphics graphics, Rectangle dikdörtgen,
        double seviye, double minimum, double maksimum, string metin,
        Color color)
    {
        // Values outside the range are not drawn at all, so a marker never appears beyond the plot
        // edge.
        if (!double.IsFinite(seviye) || seviye < minimum ||
            seviye > maksimum)
        {
            return;
        }

        var x = ToPixelX(dikdörtgen, seviye, minimum, maksimum);
        using Pen pen = new Pen(color, 1.2f);
        pen.DashStyle = DashStyle.Dash;
        using var font = new Font(Resources.Messages.k(), 7.5f, FontStyle.Bold);
        using Brush brush = new SolidBrush(color);
        graphics.DrawLine(pen, x, dikdörtgen.Top, x,
            dikdörtgen.Bottom);
        // The label sits 3 pixels right of the line and 26 pixels below the plot top.
        graphics.DrawString(Lang.Translate(metin), font, brush,
            x + 3f, dikdörtgen.Top + 26);
    }

    private static void DrawHorizontalMarker(Graphics graphics, Rectangle dikdörtgen,
        double seviye, double minimum, double maksimum, string metin,
        Color color)
    {
        if (!double.IsFinite(seviye) || seviye < minimum ||
            seviye > maksimum)
        {
            return;
        }

        var y = ToPixelY(dikdörtgen, seviye, minimum, maksimum);
        using Pen pen = new Pen(color, 1f);
        pen.DashStyle = DashStyle.Dot;
        using var font = new Font(Resources.Messages.k(), 7.2f);
        using Brush brush = new SolidBrush(color);
        graphics.DrawLine(pen, dikdörtgen.Left, y,
            dikdörtgen.Right, y);
        // The label is placed 62 pixels in from the right edge and 16 pixels above the line.
        graphics.DrawString(Lang.Translate(metin), font, brush,
            dikdörtgen.Right - 62, y - 16f);
    }

    /// <summary>
    /// Rebuilds both picks of a record from its raw lists, then applies the current offset value
    /// and the record's front and back settings. The damping and weight values are read from the
    /// old primary pick before it is replaced and are written onto the new primary pick.
    /// </summary>
    private void SyncRecordData(SeismicRecord record)
    {
        var damping = record.PrimaryPick.GetDamping();
        var weight = record.PrimaryPick.GetWeight();
        // When there is at most one label and each of the three list pairs match element by
        // element, one Analyze result serves as both picks. The Count comparisons end the check
        // early before the element-wise SequenceEqual scans run.
        if (record.Labels.Count <= 1 &&
            record.Readings.Count ==
            record.Offsets.Count &&
            record.ArrivalTimes.Count ==
            record.Amplitudes.Count &&
            record.Velocities.Count ==
            record.Residuals.Count &&
            record.Readings
                .SequenceEqual(record.Offsets) &&
            record.ArrivalTimes
                .SequenceEqual(record.Amplitudes) &&
            record.Velocities
                .SequenceEqual(record.Residuals))
        {
            var statistics = Analyze(record.Samples,
                record.Readings, record.ArrivalTimes,
                record.Velocities, record.Depth);
            statistics.SetDamping(damping);
            statistics.SetWeight(weight);
            // Both properties now refer to the same object, so any later setter call on one is
            // seen through the other.
            record.PrimaryPick = statistics;
            record.SecondaryPick = statistics;
        }
        else
        {
            record.PrimaryPick = Analyze(record.Samples,
                record.Readings, record.ArrivalTimes,
                record.Velocities, record.Depth);
            record.PrimaryPick.SetDamping(damping);
            record.PrimaryPick.SetWeight(weight);
            // In this branch the secondary pick comes from a separate Analyze call on the
            // alternate lists and does not receive the carried-over damping or weight.
            record.SecondaryPick = Analyze(record.Samples,
                record.Offsets, record.Amplitudes,
                record.Residuals, record.Depth);
        }

        // The spectrum values are recomputed only when the offset value differs from 2.0 by more
        // than 1e-12. At 2.0, the values Analyze produced are kept as they are.
        if (Math.Abs(currentDepth - 2.0) > 1e-12)
        {
            var (first, second, third, fourth, ranges) = SpectrumMetrics(
                record.Readings, currentDepth);
            record.PrimaryPick.W(first);
            record.PrimaryPick.w(second);
            record.PrimaryPick.X(third);
            record.PrimaryPick.p(fourth);
            record.PrimaryPick.SetOffsets(ranges);
            var (first2, second2, third2, fourth2, ranges2) = SpectrumMetrics(
                record.Offsets, currentDepth);
            // When both picks are the same object, these calls overwrite the values just written
            // from Readings with those from Offsets.
            record.SecondaryPick.W(first2);
            record.SecondaryPick.w(second2);
            record.SecondaryPick.X(third2);
            record.SecondaryPick.p(fourth2);
            record.SecondaryPick.SetOffsets(ranges2);
        }

        // ComputeSiteResponse runs after both picks are final for the current offset and before
        // the settings below are applied.
        ComputeSiteResponse(record);
        if (record.IsVisible)
        {
            // Only visible records take their values from the settings: front settings go to the
            // primary pick and back settings to the secondary. When both picks share one object,
            // the back settings are the ones that remain.
            record.PrimaryPick.SetOffset(record.FrontSettings.GetMinValue());
            record.PrimaryPick.SetSpacing(record.FrontSettings.GetMaxValue());
            record.PrimaryPick.SetFrequency(record.FrontSettings.GetScale());
            record.SecondaryPick.SetOffset(record.BackSettings.GetMinValue());
            record.SecondaryPick.SetSpacing(record.BackSettings.GetMaxValue());
            record.SecondaryPick.SetFrequency(record.BackSettings.GetScale());
        }
    }
}
