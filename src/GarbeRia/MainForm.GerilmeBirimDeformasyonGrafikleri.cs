/*
 * Fills three grids and paints a set of chart panels for the main form from the analysis results
 * in records2 and the groundMotions list. SelectResultSeries picks the one result that every grid
 * and chart reads. RefreshResultGrid2 stores FirstMode and SecondMode and sets the row count of
 * CacheGrid, whose cells FormatCellValue then supplies on request, so RefreshResultGrid2 has to
 * run before new values can appear. RefillSummaryGrid and BuildParameterGrid clear and rebuild
 * their grids in full on each call. The paint handlers send each panel to a shared drawing
 * routine, and DrawChart draws the axis frame, grid lines, tick labels and titles those charts
 * use.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Linq;
using System.Text.Json;
using QuadeLin.Cizim;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Uses the first record that passes IsActiveSource, but only while PendingMode is set. If
        /// PendingMode is null, or no record matches, it falls back to the first record. It returns
        /// null only when records2 is empty.
        /// </summary>
        private AnalysisResult2 SelectResultSeries()
        {
            if (PendingMode != null)
            {
                var result = records2.FirstOrDefault((item) => IsActiveSource(item));
                if (result != null) return result;
            }
            return records2.FirstOrDefault();
        }

        /// <summary>
        /// Does nothing when CacheGrid is null; in that case FirstMode and SecondMode keep their
        /// old values. Otherwise the row count is the longer of the two sample lists. For example,
        /// 120 first-mode samples and 80 second-mode samples give 120 rows, and a missing mode
        /// counts as 0.
        /// </summary>
        private void RefreshResultGrid2()
        {
            if (CacheGrid == null) return;
            FirstMode = PendingMode;
            SecondMode = SelectResultSeries()?.Second;
            // FormatCellValue uses ActiveTabIndex as its row bound, so it must match RowCount.
            ActiveTabIndex = Math.Max(FirstMode?.Samples.Count ?? 0, SecondMode?.Samples.Count ?? 0);
            CacheGrid.SuspendLayout();
            try
            {
                CacheGrid.RowCount = ActiveTabIndex;
                // Invalidate makes the grid ask for cell values again even when the row count has
                // not changed, so values from the newly selected modes are shown.
                CacheGrid.Invalidate();
            }
            finally
            {
                // ResumeLayout sits in finally so the grid's layout is resumed even if setting
                // RowCount throws.
                CacheGrid.ResumeLayout();
            }
        }

        /// <summary>
        /// Supplies cell text for CacheGrid on request. Rows outside 0..ActiveTabIndex-1 are left
        /// unchanged. Column 0 comes from the first mode's samples, or from the second mode's
        /// samples if the first list is too short. Columns 1–3 read the first mode and columns 4–6
        /// read the second. A missing index or an unknown column gets Resources.Messages.ai().
        /// </summary>
        private void FormatCellValue(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= ActiveTabIndex) return;
            // Reads the fields into locals once, so every branch of the switch works with the same
            // pair of modes.
            var first = FirstMode; var second = SecondMode;
            var row = e.RowIndex;
            // Readings are divided by 9.807, and ArrivalTimes and Velocities are multiplied by
            // 100. For example, if the first mode has 80 samples and the second has 120, row 90
            // shows second.Samples[90] in column 0 and the Resources.Messages.ai() text in columns
            // 1–3. Each column checks the length of its own list, not the length of Samples.
            string text = e.ColumnIndex switch
            {
                0 => row < (first?.Samples.Count ?? 0) ? FormatValue2(first.Samples[row]) : row < (second?.Samples.Count ?? 0) ? FormatValue2(second.Samples[row]) : Resources.Messages.ai(),
                1 => row < (first?.Readings.Count ?? 0) ? FormatValue2(first.Readings[row] / 9.807) : Resources.Messages.ai(),
                2 => row < (first?.ArrivalTimes.Count ?? 0) ? FormatValue2(first.ArrivalTimes[row] * 100) : Resources.Messages.ai(),
                3 => row < (first?.Velocities.Count ?? 0) ? FormatValue2(first.Velocities[row] * 100) : Resources.Messages.ai(),
                4 => row < (second?.Readings.Count ?? 0) ? FormatValue2(second.Readings[row] / 9.807) : Resources.Messages.ai(),
                5 => row < (second?.ArrivalTimes.Count ?? 0) ? FormatValue2(second.ArrivalTimes[row] * 100) : Resources.Messages.ai(),
                6 => row < (second?.Velocities.Count ?? 0) ? FormatValue2(second.Velocities[row] * 100) : Resources.Messages.ai(),
                _ => Resources.Messages.ai()
            };
            e.Value = text;
        }

        /// <summary>
        /// Clears the grid first, so the grid stays empty when no result is selected. Otherwise it
        /// adds one row per index up to the shortest of the four lists. For example, lengths 50,
        /// 48, 50 and 49 give 48 rows, and the extra entries are not shown.
        /// </summary>
        private void RefillSummaryGrid()
        {
            if (LogGrid == null) return;
            LogGrid.Rows.Clear();
            var result = SelectResultSeries();
            if (result == null) return;
            var count = Math.Min(result.Samples.Count, Math.Min(result.Frequencies.Count, Math.Min(result.Depths.Count, result.Amplitudes.Count)));
            for (var i = 0; i < count; i++)
            {
                LogGrid.Rows.Add(FormatValue2(result.Samples[i]), FormatValue2(result.Frequencies[i]), FormatValue2(result.Depths[i]), FormatValue2(result.Amplitudes[i]));
            }
        }

        /// <summary>
        /// Rebuilds the whole grid each time. It adds two frozen, unsortable columns for the
        /// parameter label and its unit, then two columns for each ground motion (the motion's own
        /// value, then the value from its matched result), then one row per entry of
        /// BuildParameterDefinitions.
        /// </summary>
        private void BuildParameterGrid()
        {
            if (PluginGrid == null) return;
            PluginGrid.SuspendLayout();
            try
            {
                PluginGrid.Rows.Clear();
                PluginGrid.Columns.Clear();
                PluginGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                PluginGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                PluginGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                // Header text wraps inside a fixed 48-pixel header, because header height resizing
                // is turned off.
                PluginGrid.ColumnHeadersHeight = 48;

                var nameColumn = new DataGridViewTextBoxColumn { Name = Resources.Messages.Bgg(), HeaderText = Resources.Messages.aHY(), Width = 205, Frozen = true, SortMode = DataGridViewColumnSortMode.NotSortable };
                var unitColumn = new DataGridViewTextBoxColumn { Name = Resources.Messages.BgH(), HeaderText = Resources.Messages.CF(), Width = 78, Frozen = true, SortMode = DataGridViewColumnSortMode.NotSortable };
                PluginGrid.Columns.Add(nameColumn);
                PluginGrid.Columns.Add(unitColumn);

                // Picks the suffix for the second column's header. It is true only when the
                // spectrum is valid and scaleFactor differs from 1 by more than 1e-9, so a factor
                // of 1.0000000001 counts as unscaled.
                var isScaled = IsSpectrumValid && Math.Abs(scaleFactor - 1.0) > 1e-9;
                foreach (var motion in groundMotions)
                {
                    // Two substrings of the motion name are replaced with the same text before the
                    // name is used as the header title.
                    var title = motion.Name
                        .Replace(Resources.Messages.Bgh(), Resources.Messages.Dj())
                        .Replace(Resources.Messages.Gz(), Resources.Messages.Dj());
                    PluginGrid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = Resources.Messages.BgI() + PluginGrid.Columns.Count,
                        HeaderText = title + Resources.Messages.Bgi(),
                        Width = 118,
                        SortMode = DataGridViewColumnSortMode.NotSortable
                    });
                    PluginGrid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = Resources.Messages.BgJ() + PluginGrid.Columns.Count,
                        HeaderText = title + (isScaled ? Resources.Messages.Bgj() : Resources.Messages.HQ()),
                        Width = 118,
                        SortMode = DataGridViewColumnSortMode.NotSortable
                    });
                }

                foreach (var definition in BuildParameterDefinitions())
                {
                    // The row length, 2 + 2 per motion, matches the column layout above. Both
                    // branches below advance column twice per motion, so each value lands under
                    // its own motion's headers.
                    var row = new object[2 + groundMotions.Count * 2];
                    row[0] = definition.Parameter;
                    row[1] = definition.Unit;
                    var column = 2;
                    foreach (var motion in groundMotions)
                    {
                        // The first cell of the pair evaluates the parameter on the motion's own
                        // PrimaryPick.
                        var value = definition.Value(motion.PrimaryPick);
                        row[column++] = FormatNumber2(value);
                        var matcher = new ModelMatcher { Record4 = motion };
                        // Finds the result in records2 that belongs to this motion. With no match,
                        // the second cell of the pair gets the Resources.Messages.ai() text.
                        var result = records2.FirstOrDefault(matcher.Matches);
                        if (result == null) row[column++] = Resources.Messages.ai();
                        else
                        {
                            // The second cell evaluates the same parameter on the matched result's
                            // Second.PrimaryPick.
                            var scaledValue = definition.Value(result.Second.PrimaryPick);
                            row[column++] = FormatNumber2(scaledValue);
                        }
                    }
                    PluginGrid.Rows.Add(row);
                }
                PluginGrid.RowsDefaultCellStyle.BackColor = Color.White;
                PluginGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 249, 251);
            }
            finally
            {
                PluginGrid.ResumeLayout();
            }
        }

        /// <summary>
        /// Values that cannot be shown, such as a NaN from 0/0 or an infinity, become the
        /// Resources.Messages.ai() text. Every other value goes through FormatValue2.
        /// </summary>
        private static string FormatNumber2(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) return Resources.Messages.ai();
            return FormatValue2(value);
        }

        /// <summary>
        /// Builds a new list on each call. Each entry holds a label, a unit label and a getter
        /// evaluated against CurveStatistics. The list order sets the row order in
        /// BuildParameterGrid, and several entries share the same unit label.
        /// </summary>
        private static List<(string Parameter, string Unit, Func<CurveStatistics, double> Value)> BuildParameterDefinitions()
        {
            return new List<(string, string, Func<CurveStatistics, double>)>
            {
                (Resources.Messages.Bj(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterA),
                (Resources.Messages.BL(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterB),
                (Resources.Messages.BM(), Resources.Messages.Bm(), DelegateCache.Instance.GetParameterC),
                (Resources.Messages.BdU(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterD),
                (Resources.Messages.BgK(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterE),
                (Resources.Messages.Bgk(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterF),
                (Resources.Messages.BgL(), Resources.Messages.Bm(), DelegateCache.Instance.GetParameterG),
                (Resources.Messages.Bgl(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterH),
                (Resources.Messages.BgM(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterI),
                (Resources.Messages.Bgm(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterJ),
                (Resources.Messages.BgN(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterK),
                (Resources.Messages.aOC(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterL),
                (Resources.Messages.Fe(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterM),
                (Resources.Messages.Ff(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterN),
                (Resources.Messages.BdX(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterO),
                (Resources.Messages.Bgn(), Resources.Messages.Bb(), DelegateCache.Instance.GetParameterP),
                (Resources.Messages.Bdy(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterQ),
                (Resources.Messages.BgO(), Resources.Messages.Bdz(), DelegateCache.Instance.GetParameterR),
                (Resources.Messages.Bgo(), Resources.Messages.Es(), DelegateCache.Instance.GetParameterS),
                (Resources.Messages.BN(), Resources.Messages.Bl(), DelegateCache.Instance.GetParameterT),
                (Resources.Messages.BgP(), Resources.Messages.Es(), DelegateCache.Instance.GetParameterU),
                (Resources.Messages.Bgp(), Resources.Messages.Es(), DelegateCache.Instance.GetParameterV),
                (Resources.Messages.BgQ(), Resources.Messages.Es(), DelegateCache.Instance.GetParameterW),
                (Resources.Messages.BED(), Resources.Messages.BEd(), DelegateCache.Instance.GetParameterX),
                (Resources.Messages.Fg(), Resources.Messages.BEd(), DelegateCache.Instance.GetParameterY),
                (Resources.Messages.Bgq(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterZ),
                (Resources.Messages.BgR(), Resources.Messages.BK(), DelegateCache.Instance.GetParameterAA),
                (Resources.Messages.Bgr(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterAB),
                (Resources.Messages.BgS(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterAC),
                (Resources.Messages.Bgs(), Resources.Messages.Bm(), DelegateCache.Instance.GetParameterAD),
                (Resources.Messages.BgT(), Resources.Messages.Bm(), DelegateCache.Instance.GetParameterAE),
                (Resources.Messages.Bgt(), Resources.Messages.Be(), DelegateCache.Instance.GetParameterAF),
                (Resources.Messages.Fb(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterAG),
                (Resources.Messages.Fc(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterAH),
                (Resources.Messages.Fd(), Resources.Messages.Ep(), DelegateCache.Instance.GetParameterAI),
            };
        }

        /// <summary>
        /// The first three trace charts use GetSelectedRecords with the xV label, and the last
        /// three use GetSelectedRecordList with the akl label. The axS-labelled charts use
        /// 0.10196798205363515, which is 1/9.807 and so matches the grid's division of Readings by
        /// 9.807; the rest multiply by 100. Each handler draws into its own panel's client
        /// rectangle.
        /// </summary>
        private void PaintPrimaryStress(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, CacheHostPanel.ClientRectangle, GetSelectedRecords(), DelegateCache.Instance.GetSampleValues10, 0.10196798205363515, Resources.Messages.axS(), Resources.Messages.xV());
        private void PaintPrimaryStrain(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, SecurityHostPanel.ClientRectangle, GetSelectedRecords(), DelegateCache.Instance.GetSampleValues11, 100, Resources.Messages.ZH(), Resources.Messages.xV());
        private void PaintPrimaryModulus(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, LogHostPanel.ClientRectangle, GetSelectedRecords(), DelegateCache.Instance.GetSampleValues12, 100, Resources.Messages.Re(), Resources.Messages.xV());
        private void PaintSecondaryStress(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, UpdateHostPanel.ClientRectangle, GetSelectedRecordList(), DelegateCache.Instance.GetSampleValues13, 0.10196798205363515, Resources.Messages.axS(), Resources.Messages.akl());
        private void PaintSecondaryStrain(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, BackupHostPanel.ClientRectangle, GetSelectedRecordList(), DelegateCache.Instance.GetSampleValues14, 100, Resources.Messages.ZH(), Resources.Messages.akl());
        private void PaintSecondaryModulus(object sender, PaintEventArgs e) => DrawTraceChart(e.Graphics, SchedulePanel.ClientRectangle, GetSelectedRecordList(), DelegateCache.Instance.GetSampleValues15, 100, Resources.Messages.Re(), Resources.Messages.akl());
        /// <summary>
        /// The DrawDataPanel handlers pair the same scales with the same labels as the trace
        /// charts, but they pass no record list.
        /// </summary>
        private void PaintPrimaryDamping(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, PluginHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues16, 0.10196798205363515, Resources.Messages.axS());
        private void PaintPrimaryDampingRatio(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, ShortcutHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues17, 100, Resources.Messages.ZH());
        private void PaintPrimaryShear(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, ColorHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues18, 100, Resources.Messages.Re());
        private void PaintSecondaryDamping(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, PrintHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues19, 0.10196798205363515, Resources.Messages.axS());
        private void PaintSecondaryDampingRatio(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, ExportHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues20, 100, Resources.Messages.ZH());
        private void PaintSecondaryShear(object sender, PaintEventArgs e) => DrawDataPanel(e.Graphics, ImportHostPanel.ClientRectangle, DelegateCache.Instance.GetSampleValues21, 100, Resources.Messages.Re());
        /// <summary>
        /// The first three legend panels pass indices 0, 1 and 2 to DrawResponseChart; the fourth
        /// draws a note panel instead.
        /// </summary>
        private void PaintLegendOne(object sender, PaintEventArgs e) => DrawResponseChart(e.Graphics, GridHostPanel.ClientRectangle, 0);
        private void PaintLegendTwo(object sender, PaintEventArgs e) => DrawResponseChart(e.Graphics, ChartHostPanel.ClientRectangle, 1);
        private void PaintLegendThree(object sender, PaintEventArgs e) => DrawResponseChart(e.Graphics, day.ClientRectangle, 2);
        private void PaintLegendFour(object sender, PaintEventArgs e) => DrawNotePanel(e.Graphics, NoteHostPanel.ClientRectangle);

        /// <summary>
        /// Maps the ranges [xMin, xMax] and [yMin, yMax] linearly onto area. It draws grid lines
        /// with tick labels, a zero line, the border and both axis titles, but no data. The pens,
        /// brushes and fonts are disposed when the using block ends.
        /// </summary>
        private static void DrawChart(Graphics graphics, Rectangle area, string xLabel, string yLabel, double xMin, double xMax, double yMin, double yMax, int xTickCount = 7, int yTickCount = 7, float fontSize = 7.5f, double xStep = double.NaN)
        {
            // Sonlu olmayan ya da boş aralıklarda varsayılan eksen aralıkları kullanılır.
            if (!double.IsFinite(xMin) || !double.IsFinite(xMax) || xMax <= xMin) { xMin = 0; xMax = 1; }
            if (!double.IsFinite(yMin) || !double.IsFinite(yMax) || yMax <= yMin) { yMin = -1; yMax = 1; }
            using (var borderPen = new Pen(Color.FromArgb(135, 145, 156), 1.0f))
            using (var gridPen = new Pen(Color.FromArgb(228, 232, 237), 1.0f))
            using (var zeroPen = new Pen(Color.FromArgb(105, 115, 126), 1.15f))
            using (Brush textBrush = new SolidBrush(Color.FromArgb(65, 73, 83)))
            using (Font tickFont = new Font(Resources.Messages.k(), fontSize))
            using (Font labelFont = new Font(Resources.Messages.k(), Math.Max(7.2f, fontSize + 0.6f)))
            {
                // Geçerli pozitif bir adım verilirse X ekseni bu adımla bölünür.
                var stepX = double.IsFinite(xStep) && xStep > 0 ? xStep
                    : NiceStep((xMax - xMin) / Math.Max(2, xTickCount));
                // A tick count below 2 is raised to 2 before the range is divided, so the step
                // stays a finite fraction of the range.
                var stepY = NiceStep((yMax - yMin) / Math.Max(2, yTickCount));
                // Finds the first multiple of the step at or above xMin. For example, xMin 0.3
                // with step 0.5 gives Ceiling(0.6) × 0.5 = 0.5. The 1e-12 offset keeps xMin itself
                // as the first tick when rounding error puts it just above a multiple.
                var firstX = Math.Ceiling((xMin - 1E-12) / stepX) * stepX;
                int count = 0;
                // The stepX × 1e-7 tolerance keeps the last tick at xMax even when repeated
                // addition drifts slightly past it. The 100-iteration cap limits the loop when the
                // step is very small compared with the range.
                for (var x = firstX; x <= xMax + stepX * 1E-7 && count < 100; x += stepX, count++)
                {
                    // For example, Left 50, Width 400 and the range 0–10 place x = 2.5 at 50 +
                    // 0.25 × 400 = 150.
                    var px = area.Left + (float)((x - xMin) / (xMax - xMin) * area.Width);
                    // Ticks more than one pixel outside the frame are skipped.
                    if (px < area.Left - 1 || px > area.Right + 1) continue;
                    graphics.DrawLine(gridPen, px, area.Top, px, area.Bottom);
                    var xText = FormatTick(x);
                    var xSize = graphics.MeasureString(Lang.Translate(xText), tickFont);
                    // The tick text is centred under its grid line, 4 pixels below the frame.
                    graphics.DrawString(Lang.Translate(xText), tickFont, textBrush, px - xSize.Width / 2, area.Bottom + 4);
                }
                var firstY = Math.Ceiling((yMin - 1E-12) / stepY) * stepY;
                count = 0;
                for (var y = firstY; y <= yMax + stepY * 1E-7 && count < 100; y += stepY, count++)
                {
                    // The y value is subtracted from Bottom because screen y grows downward. For
                    // example, Bottom 300, Height 200 and the range -1 to 1 put y = 0 at 200.
                    var py = area.Bottom - (float)((y - yMin) / (yMax - yMin) * area.Height);
                    if (py < area.Top - 1 || py > area.Bottom + 1) continue;
                    graphics.DrawLine(gridPen, area.Left, py, area.Right, py);
                    var yText = FormatTick(y);
                    var ySize = graphics.MeasureString(Lang.Translate(yText), tickFont);
                    // The tick text is right-aligned 6 pixels left of the frame and centred
                    // vertically on its grid line.
                    graphics.DrawString(Lang.Translate(yText), tickFont, textBrush, area.Left - ySize.Width - 6, py - ySize.Height / 2);
                }
                // The darker zero line is drawn only when 0 lies strictly inside the y range. The
                // default range of -1 to 1 always gets one.
                if (yMin < 0 && yMax > 0)
                {
                    var zeroY = area.Bottom - (float)((0 - yMin) / (yMax - yMin) * area.Height);
                    graphics.DrawLine(zeroPen, area.Left, zeroY, area.Right, zeroY);
                }
                // The border is drawn after the grid lines so it stays on top of them.
                graphics.DrawRectangle(borderPen, area);
                var xLabelSize = graphics.MeasureString(Lang.Translate(xLabel), labelFont);
                // The x title is centred 24 pixels below the frame, under the tick labels.
                graphics.DrawString(Lang.Translate(xLabel), labelFont, Brushes.Black, area.Left + (area.Width - xLabelSize.Width) / 2, area.Bottom + 24);
                // Save and Restore keep the rotation from affecting later drawing. The y title is
                // rotated -90 degrees about a point 52 pixels left of the frame (never less than x
                // = 10) at its vertical middle, and it is centred on that point.
                var state = graphics.Save();
                graphics.TranslateTransform(Math.Max(10, area.Left - 52), area.Top + area.Height / 2f);
                graphics.RotateTransform(-90);
                var yLabelSize = graphics.MeasureString(Lang.Translate(yLabel), labelFont);
                graphics.DrawString(Lang.Translate(yLabel), labelFont, Brushes.Black, -yLabelSize.Width / 2, 0);
                graphics.Restore(state);
            }
        }
    }
}
