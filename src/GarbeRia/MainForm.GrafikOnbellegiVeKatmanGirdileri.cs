/*
 * Draws a chart comparing a target spectrum with per-record curves, and handles the layer, design
 * and depth-warning controls of the same form. Painting goes OnPlotPaint2 → DrawCachedPlot →
 * BuildCacheKey; only on a cache miss does RenderPlot draw the axes and curves into a new bitmap,
 * which is then kept in bitmapCache. RenderPlot only reads curveCache and never adds to it, so a
 * record appears only once that cache holds its entry. The layer and design handlers share
 * ActiveScalingStrategy and PendingScaleValue, and most of them empty the bitmap cache and
 * invalidate a panel so the next paint reflects the new state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Empties both caches and repaints the plot panel. Each cached bitmap is disposed before the
    /// dictionary is cleared, because bitmapCache owns every bitmap it holds.
    /// </summary>
    private void ClearAllCaches()
    {
        curveCache.Clear();
        foreach (Bitmap bmp in bitmapCache.Values) bmp.Dispose();
        bitmapCache.Clear();
        PrintSheetCanvasPanel?.Invalidate();
    }

    /// <summary>
    /// Same disposal as ClearAllCaches, but curveCache is left as it is and nothing is repainted.
    /// </summary>
    private void DisposeBitmaps()
    {
        foreach (Bitmap bmp in bitmapCache.Values) bmp.Dispose();
        bitmapCache.Clear();
    }

    /// <summary>
    /// Rebuilds the record combo only when its items differ from groundMotions, so a list that is
    /// already in step keeps its current selection. The selection to restore is taken from the
    /// current item, then PendingMode, then the first record.
    /// </summary>
    private void SyncSiteList()
    {
        if (EncodingCombo == null || FontCombo == null) return;
        SeismicRecord? selected = EncodingCombo.SelectedItem as SeismicRecord ?? PendingMode ?? groundMotions.FirstOrDefault();
        // Items are compared by reference and in order. Equal counts with one replaced or
        // reordered record still count as different and force a rebuild.
        bool same = EncodingCombo.Items.Count == groundMotions.Count;
        if (same)
        {
            for (int i = 0; i < groundMotions.Count; i++)
            {
                if (!ReferenceEquals(EncodingCombo.Items[i], groundMotions[i]))
                {
                    same = false;
                    break;
                }
            }
        }
        if (!same)
        {
            EncodingCombo.Items.Clear();
            foreach (SeismicRecord record in groundMotions) EncodingCombo.Items.Add(record);
        }
        // If the remembered record is no longer listed, the first item is selected. This happens
        // only when nothing is selected yet.
        if (selected != null && EncodingCombo.Items.Contains(selected))
            EncodingCombo.SelectedItem = selected;
        else if (EncodingCombo.Items.Count > 0 && EncodingCombo.SelectedIndex < 0)
            EncodingCombo.SelectedIndex = 0;
        // Picking a single record only makes sense in single-record scope, that is, scope index 0
        // or no scope selected (-1).
        EncodingCombo.Enabled = FontCombo.SelectedIndex <= 0;
    }

    private void OnScopeChanged(object? sender, EventArgs e)
    {
        SyncSiteList();
        PrintSheetCanvasPanel?.Invalidate();
    }

    private void OnPlotPaint2(object? sender, PaintEventArgs e) =>
        DrawCachedPlot(e.Graphics, PrintSheetCanvasPanel.ClientRectangle);

    /// <summary>
    /// Builds the bitmap cache key from every input that changes the picture: client size, scope,
    /// selected record, axis type, a digest of the target spectrum and the record count.
    /// </summary>
    private string BuildCacheKey(Rectangle r)
    {
        string scope = FontCombo?.SelectedIndex <= 0 ? Resources.Messages.ScopeSingle() : Resources.Messages.ScopeAll();
        string recordName = (EncodingCombo?.SelectedItem as SeismicRecord)?.Name ?? Resources.Messages.NoRecord();
        string axis = PrintSheetPresetCombo?.SelectedIndex == 1 ? Resources.Messages.LinearAxis() : Resources.Messages.LogAxis();
        string targetKey;
        if (targetSpectrum == null)
        {
            targetKey = Resources.Messages.NoTarget();
        }
        else
        {
            // Values are rounded to 10 decimals so that differences below that do not change the
            // hash. Only the first min(Periods, SpectralAccelerations) pairs are hashed, and that
            // count is also put into the key. HashCode is seeded per process, so these keys are
            // valid only in memory for the current run.
            var hash = new HashCode();
            int count = Math.Min(targetSpectrum.Periods.Count, targetSpectrum.SpectralAccelerations.Count);
            for (int i = 0; i < count; i++)
            {
                hash.Add(Math.Round(targetSpectrum.Periods[i], 10));
                hash.Add(Math.Round(targetSpectrum.SpectralAccelerations[i], 10));
            }
            targetKey = $"{count}{Resources.Messages.KeySeparator()}{hash.ToHashCode()}{Resources.Messages.KeySeparator()}{targetSpectrum.DampingPercent.ToString(Resources.Messages.DampingFormat())}";
        }
        return $"{r.Width}{Resources.Messages.SizeSeparator()}{r.Height}{Resources.Messages.FieldSeparator()}{scope}{Resources.Messages.FieldSeparator()}{recordName}{Resources.Messages.FieldSeparator()}{axis}{Resources.Messages.FieldSeparator()}{targetKey}{Resources.Messages.FieldSeparator()}{groundMotions.Count}";
    }

    private void DrawCachedPlot(Graphics g, Rectangle r)
    {
        // A client area of 2 pixels or less on either side is not drawn and nothing is cached for
        // it.
        if (r.Width <= 2 || r.Height <= 2) return;
        string key = BuildCacheKey(r);
        if (bitmapCache.TryGetValue(key, out Bitmap? cached))
        {
            g.DrawImageUnscaled(cached, r.Left, r.Top);
            return;
        }
        // The bitmap is drawn in its own coordinates starting at (0,0), then placed at
        // r.Left/r.Top. A cached bitmap therefore matches r only because the size is part of the
        // key.
        Bitmap bmp = new Bitmap(Math.Max(1, r.Width), Math.Max(1, r.Height));
        using (Graphics bg = Graphics.FromImage(bmp))
        {
            RenderPlot(bg, new Rectangle(0, 0, bmp.Width, bmp.Height));
        }
        // The bitmap now belongs to the cache and must not be disposed here; ClearAllCaches and
        // DisposeBitmaps release it later.
        bitmapCache[key] = bmp;
        g.DrawImageUnscaled(bmp, r.Left, r.Top);
    }

    private void RenderPlot(Graphics g, Rectangle r)
    {
        var context = new ChartContext();
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Leaves room for the left labels, the top margin and the two rows of x labels underneath.
        // For example, a 600x400 area gives a plot at (72,14) sized 506x342; each side is at least
        // 40 pixels.
        Rectangle plot = new Rectangle(r.Left + 72, r.Top + 14, Math.Max(40, r.Width - 94), Math.Max(40, r.Height - 58));
        using Font small = new Font(Resources.Messages.ChartFontName(), 8f);
        using Font tiny = new Font(Resources.Messages.ChartFontName(), 7f);
        // With no target or no records there is nothing to compare, so only a hint is drawn. That
        // hint is still cached under the current key.
        if (targetSpectrum == null)
        {
            g.DrawString(Lang.Translate("Station Seismic Intensity Measure Chapter 19 donusum grafigi icin once SDAP hedef dosyasi veya istasyon seismic parametre hedefi secin."), small, Brushes.DimGray, 12, 14);
            return;
        }
        if (groundMotions.Count == 0)
        {
            g.DrawString(Lang.Translate("Cift dosya grafigi icin istasyon vektorlerinde SA/SV/SD ve IA/CAV/DI uzunlugu >= 5005 olmali."), small, Brushes.DimGray, 12, 14);
            return;
        }
        context.Target = targetSpectrum;
        // Scope index above 0 overlays every record. Otherwise only the selected record is used,
        // or the first one if none is selected.
        IEnumerable<SeismicRecord> panels = FontCombo.SelectedIndex > 0
            ? groundMotions
            : new[] { EncodingCombo.SelectedItem as SeismicRecord ?? groundMotions[0] };
        var usable = new List<(SeismicRecord Record, ProfileSection Curve)>();
        // A record is drawn only if it is ready and curveCache holds a curve under the hash of
        // both the record and the current target.
        foreach (SeismicRecord record in panels.Where(DelegateCache.Instance.IsRecordReady))
        {
            string key = ComputeSpectrumHash(record, context.Target);
            if (curveCache.TryGetValue(key, out ProfileSection? curve)) usable.Add((record, curve));
        }
        if (usable.Count == 0) { g.DrawString(Lang.Translate("Live comparison pending (first compute or length/seed/condition change)."), small, Brushes.DarkOrange, 12, 14); return; }
        List<double> primary = usable[0].Curve.Primary;
        // The target is sampled at the x values of the first usable curve, so the red curve and
        // the average curve share one x grid.
        List<double> primaryX = primary.Select(context.TargetSpectrumAt).ToList();
        double ytop = Math.Max(primaryX.DefaultIfEmpty(0d).Max(), usable.SelectMany(DelegateCache.Instance.GetSecond).DefaultIfEmpty(0d).Max());
        // Adds 8% headroom and rounds up to the next 0.1, with 0.2 as the lowest value. For
        // example, a peak of 0.83 becomes 0.8964, rounded up to 0.9; a peak of 0.1 becomes 0.2.
        double yaxisTop = Math.Max(0.2, Math.Ceiling(ytop * 1.08 / .1) * .1);
        bool linear = PrintSheetPresetCombo?.SelectedIndex == 1;
        if (linear) DrawLinearAxes(g, plot, 0, 10, yaxisTop, small);
        else DrawLogAxes(g, plot, .01, 10, yaxisTop, small);
        // With several records, each one is drawn in thin light gray and a thick black average is
        // drawn over them.
        if (usable.Count > 1)
        {
            foreach (var u in usable)
            {
                ProfileSection live = u.Curve;
                DrawCurve(g, plot, live.Primary, live.Secondary, .01, 10, yaxisTop, Color.LightGray, .8f, linear);
            }
            var avg = new List<double>(primary.Count);
            for (int j = 0; j < primary.Count; j++)
            {
                // For each x index j, the finite results of every usable record are averaged. If
                // none are finite the value is NaN, and DrawCurve skips that point.
                var sample = new PeriodSample { Damping = primary[j] };
                List<double> vals = usable.Select(sample.ComputeScaledValue).Where(double.IsFinite).ToList();
                avg.Add(vals.Count == 0 ? double.NaN : vals.Average());
            }
            DrawCurve(g, plot, primary, avg, .01, 10, yaxisTop, Color.Black, 2.3f, linear);
        }
        else
        {
            var u = usable[0];
            ProfileSection live = u.Curve;
            DrawCurve(g, plot, live.Primary, live.Secondary, .01, 10, yaxisTop, u.Record.HighlightColor, 1.8f, linear);
        }
        // The target is drawn last so it lies on top of every record curve.
        DrawCurve(g, plot, primary, primaryX, .01, 10, yaxisTop, Color.Red, 2.8f, linear);
        g.DrawString(Lang.Translate("Average normalized target (red)"), tiny, Brushes.Red, plot.Left + 8, plot.Top + 5);
        string lbl = FontCombo.SelectedIndex > 0
            ? $"All {usable.Count} complete stations overlaid"
            : usable[0].Record.Name + " complete station";
        g.DrawString(Lang.Translate(lbl), tiny, Brushes.DimGray, plot.Left + 55, plot.Top + 5);
    }

    /// <summary>
    /// Gridlines are drawn every 0.05 up to ymax, with labels only on multiples of 0.1. The 1e-9
    /// slack keeps the top line even after the repeated 0.05 additions drift in floating point. The
    /// x position is log10(t/xmin)/log10(xmax/xmin) of the width; with .01 to 10, t=1 falls at 2/3.
    /// </summary>
    private static void DrawLogAxes(Graphics g, Rectangle r, double xmin, double xmax, double ymax, Font f)
    {
        using Pen axis = new Pen(Color.Gray, 1f), mj = new Pen(Color.Gainsboro, 1f), mn = new Pen(Color.FromArgb(238, 238, 238), 1f);
        g.DrawRectangle(axis, r);
        for (double y = 0; y <= ymax + 1e-9; y += .05)
        {
            float py = (float)(r.Bottom - y / ymax * r.Height);
            bool m = Math.Abs(y / .1 - Math.Round(y / .1)) < 1e-6;
            g.DrawLine(m ? mj : mn, r.Left, py, r.Right, py);
            if (m) g.DrawString(Lang.Translate(y.ToString("0.0", FormatCulture())), f, Brushes.DimGray, r.Left - 44, py - 7);
        }
        foreach (double t in new[] { .01, .02, .05, .1, .2, .5, 1, 2, 4, 10 })
        {
            float px = (float)(r.Left + (Math.Log10(t / xmin) / Math.Log10(xmax / xmin) * r.Width));
            // The decades .01, .1 and 1 get the darker major pen.
            g.DrawLine(t == .01 || t == .1 || t == 1 ? mj : mn, px, r.Top, px, r.Bottom);
            g.DrawString(Lang.Translate(t.ToString(t < .1 ? "0.00" : "0.0", FormatCulture())), f, Brushes.DimGray, px - 14, r.Bottom + 4);
        }
        g.DrawString(Lang.Translate("Time (sec) -log scale"), f, Brushes.DimGray, r.Left + r.Width / 2 - 25, r.Bottom + 23);
        g.DrawString(Lang.Translate("Rate = value / Rated"), f, Brushes.DimGray, Math.Max(0, r.Left - 62), r.Top - 2);
    }

    /// <summary>
    /// Maps x on a log scale between xmin and xmax, and maps y linearly from 0 to ymax, clamped to
    /// the plot edges. A point is dropped when its x is outside the range (including NaN, which the
    /// negated test catches) or its y is not finite.
    /// </summary>
    private static void DrawCurve(Graphics g, Rectangle r, IReadOnlyList<double> xs, IReadOnlyList<double> ys, double xmin, double xmax, double ymax, Color color, float width, DashStyle? style = null)
    {
        int n = Math.Min(xs.Count, ys.Count);
        if (n < 2) return;
        using var pen = new Pen(color, width);
        // With a dash style, the curve is split into separate polylines at every dropped point, so
        // gaps stay visible.
        if (style.HasValue)
        {
            pen.DashStyle = style.Value;
            var pts = new List<PointF>();
            for (int i = 0; i < n; i++)
            {
                if (!(xs[i] >= xmin && xs[i] <= xmax) || !double.IsFinite(ys[i])) { if (pts.Count > 1) g.DrawLines(pen, pts.ToArray()); pts.Clear(); continue; }
                float px = (float)(r.Left + Math.Log10(xs[i] / xmin) / Math.Log10(xmax / xmin) * r.Width);
                float py = (float)(r.Bottom - Math.Clamp(ys[i] / ymax, 0, 1) * r.Height);
                pts.Add(new PointF(px, py));
            }
            if (pts.Count > 1) g.DrawLines(pen, pts.ToArray());
            return;
        }
        // Without a style, neighbouring kept points are joined with a straight line, even across
        // dropped points.
        PointF? oldPt = null;
        for (int i = 0; i < n; i++)
        {
            if (!(xs[i] >= xmin && xs[i] <= xmax) || !double.IsFinite(ys[i])) continue;
            float px = (float)(r.Left + Math.Log10(xs[i] / xmin) / Math.Log10(xmax / xmin) * r.Width);
            float py = (float)(r.Bottom - Math.Clamp(ys[i] / ymax, 0, 1) * r.Height);
            PointF pt = new PointF(px, py);
            if (oldPt.HasValue) g.DrawLine(pen, oldPt.Value, pt);
            oldPt = pt;
        }
    }

    /// <summary>
    /// Y grid as in DrawLogAxes. The x ticks are fixed at 0 to 10 in tenths of the width, with even
    /// ticks drawn in the major pen.
    /// </summary>
    private static void DrawLinearAxes(Graphics g, Rectangle r, double xmin, double xmax, double ymax, Font f)
    {
        using Pen axis = new Pen(Color.Gray, 1f), mj = new Pen(Color.Gainsboro, 1f), mn = new Pen(Color.FromArgb(238, 238, 238), 1f);
        g.DrawRectangle(axis, r);
        for (double y = 0; y <= ymax + 1e-9; y += .05)
        {
            float py = (float)(r.Bottom - y / ymax * r.Height);
            bool m = Math.Abs(y / .1 - Math.Round(y / .1)) < 1e-6;
            g.DrawLine(m ? mj : mn, r.Left, py, r.Right, py);
            if (m) g.DrawString(Lang.Translate(y.ToString("0.0", FormatCulture())), f, Brushes.DimGray, r.Left - 44, py - 7);
        }
        for (int ti = 0; ti <= 10; ti++) { float px = (float)(r.Left + ti / 10.0 * r.Width); g.DrawLine(ti % 2 == 0 ? mj : mn, px, r.Top, px, r.Bottom); g.DrawString(Lang.Translate(ti.ToString(FormatCulture())), f, Brushes.DimGray, px - 6, r.Bottom + 4); }
        g.DrawString(Lang.Translate("Time (sec)"), f, Brushes.DimGray, r.Left + r.Width / 2 - 35, r.Bottom + 23);
        g.DrawString(Lang.Translate("Rate = value / Rated"), f, Brushes.DimGray, Math.Max(0, r.Left - 62), r.Top - 2);
    }

    /// <summary>
    /// The log case calls the DashStyle overload with its default null style, so it uses the
    /// unbroken line path. In the linear case a point is kept only if it lies between xmin and
    /// xmax, and its position is x/xmax of the width, measured from zero.
    /// </summary>
    private static void DrawCurve(Graphics g, Rectangle r, IReadOnlyList<double> xs, IReadOnlyList<double> ys, double xmin, double xmax, double ymax, Color color, float width, bool linear)
    {
        if (!linear) { DrawCurve(g, r, xs, ys, xmin, xmax, ymax, color, width); return; }
        int n = Math.Min(xs.Count, ys.Count); if (n < 2) return; using var pen = new Pen(color, width); PointF? oldPt = null;
        for (int i = 0; i < n; i++) if (xs[i] >= xmin && xs[i] <= xmax && double.IsFinite(ys[i])) { float px = (float)(r.Left + xs[i] / xmax * r.Width); float py = (float)(r.Bottom - Math.Clamp(ys[i] / ymax, 0, 1) * r.Height); PointF pt = new PointF(px, py); if (oldPt.HasValue) g.DrawLine(pen, oldPt.Value, pt); oldPt = pt; }
    }

    private void OnLimitInputChanged(object? sender, EventArgs e)
    {
        // Clearing the remembered value makes the next ValidateDamping warn again for any value
        // other than 0.005.
        PendingScaleValue = null;
    }

    private void OnBufferSizeChanged(object? sender, EventArgs e)
    {
        if (PrintDepthInput == null) return;
        // The decimal is truncated to an int and then limited to 8–2048. For example, 5.7 gives 5
        // and then 8; 3000 gives 2048.
        bufferSize = Math.Clamp((int)PrintDepthInput.Value, 8, 2048);
    }

    /// <summary>
    /// Returns true only when it shows the warning. Exactly 0.005 (within 1e-12) clears the
    /// remembered value. A value that was already warned about is not warned about again until it
    /// changes or PendingScaleValue is cleared. For example, 0.010 warns once; a second call with
    /// 0.010 returns false.
    /// </summary>
    private bool ValidateDamping()
    {
        double requested = (double)LimitInput.Value;
        if (Math.Abs(requested - 0.005) <= 1e-12)
        {
            PendingScaleValue = null;
            return false;
        }
        if (PendingScaleValue.HasValue &&
            Math.Abs(PendingScaleValue.Value - requested) <= 1e-12)
            return false;
        PendingScaleValue = requested;
        MessageDialogs.ShowMessage(this,
            Lang.Translate($"SDAP target length should be limited to {0.005:0.000} seconds.{Environment.NewLine}Current target length is {requested:0.000} seconds. Spectral-addition branches may fail when actual T increases above this limit." +
                Environment.NewLine + "Length setting was not changed and point increase was not applied."),
            Lang.Translate(Resources.Messages.WarningTitle()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return true;
    }

    /// <summary>
    /// Drops the active design and its manual limits, empties the bitmap cache and refreshes the
    /// depth label without a dialog.
    /// </summary>
    private void OnResetClicked(object? sender, EventArgs e)
    {
        ActiveScalingStrategy = null;
        ShowManualLimits(null);
        DisposeBitmapCache();
        if (HasData) UpdateWarnings(false);
        PrintSheetRowPanel?.Invalidate();
    }

    private void OnLayerSelected(object? sender, EventArgs e)
    {
        // Keeps the grid row selection in step with the layer combo when the index is a valid row.
        if (PrintSheetGrid != null && PrintSheetLayoutCombo.SelectedIndex >= 0 && PrintSheetLayoutCombo.SelectedIndex < PrintSheetGrid.Rows.Count)
        {
            PrintSheetGrid.ClearSelection();
            PrintSheetGrid.Rows[PrintSheetLayoutCombo.SelectedIndex].Selected = true;
        }
        ActiveScalingStrategy = null;
        DisposeBitmapCache();
        RefreshResultGrid3();
        ShowManualLimits(GetActiveDesign());
        PrintSheetRowPanel?.Invalidate();
    }

    /// <summary>
    /// A click on the column header (row -1) is ignored; any cell click discards the active design.
    /// </summary>
    private void OnLayerCellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0)
        {
            ActiveScalingStrategy = null;
            ShowManualLimits(null);
            DisposeBitmapCache();
            PrintSheetRowPanel?.Invalidate();
        }
    }

    /// <summary>
    /// A missing combo selection (-1) is read as row 0. If that row does not exist, both values
    /// stay NaN and the result is false. Otherwise cells 1 and 2 must both parse to finite positive
    /// numbers.
    /// </summary>
    private bool TryReadLayer(out string name, out double first, out double second, bool showWarning)
    {
        name = PrintSheetLayoutCombo.SelectedItem?.ToString() ?? Resources.Messages.DefaultLayerName();
        first = second = double.NaN;
        int index = Math.Max(0, PrintSheetLayoutCombo.SelectedIndex);
        if (index >= PrintSheetGrid.Rows.Count) return false;
        DataGridViewRow row = PrintSheetGrid.Rows[index];
        first = ParseDouble(row.Cells[1].Value, double.NaN);
        second = ParseDouble(row.Cells[2].Value, double.NaN);
        bool valid = double.IsFinite(first) && first > 0d && double.IsFinite(second) && second > 0d;
        if (!valid && showWarning)
            MessageDialogs.ShowMessage(this, Lang.Translate(name + Resources.Messages.InvalidLayerValues()), Lang.Translate(Resources.Messages.InvalidLayerTitle()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return valid;
    }

    /// <summary>
    /// Compares the bottom depth of the last layer with the required depth: the larger of 3 × rows
    /// and the offset. The offset counts only when its checkbox is shown, checked and has an input.
    /// For example, 10 rows give 30; an offset of 25 leaves 30 with rows governing; a depth of 28
    /// produces the orange warning.
    /// </summary>
    private void UpdateWarnings(bool showDialog)
    {
        if (!HasData || Layers.Count == 0) return;
        double profileDepth = Layers[Layers.Count - 1].GetBottomDepth();
        double rows = (double)PrintSheetRowsInput.Value;
        double requiredByRows = 3d * rows;
        double offset = PrintSheetShowCheck != null && PrintSheetShowCheck.Checked && PrintSheetOffsetInput != null ? (double)PrintSheetOffsetInput.Value : 0d;
        double required = Math.Max(requiredByRows, offset);
        // The offset is named as governing only if it is strictly larger than the row requirement;
        // a tie is reported as rows.
        string governing = offset > requiredByRows + 1e-9 ? Resources.Messages.GoverningOffset() : Resources.Messages.GoverningRows();
        // A required depth of zero never warns. The 1e-9 slack lets a depth equal to the
        // requirement pass.
        if (required > 0d && profileDepth + 1e-9 < required)
        {
            PrintSheetSerialLabel.Text = Lang.Translate(
                $"{Resources.Messages.ShallowLabelStart()}{profileDepth.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.ShallowLabelRequired()}{required.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.ShallowLabelGoverning()}{governing}{Resources.Messages.ShallowLabelBreak()}" +
                $"{Resources.Messages.ShallowLabelRows()}{requiredByRows.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.ShallowLabelOffset()}{offset.ToString(Resources.Messages.DepthFormat())}{Resources.Messages.ShallowLabelEnd()}");
            PrintSheetSerialLabel.ForeColor = Color.DarkOrange;
            if (showDialog)
            {
                string offsetText = offset > 0d ? offset.ToString(Resources.Messages.DepthFormat()) + Resources.Messages.OffsetSuffix() : Resources.Messages.OffsetNotSet();
                MessageDialogs.ShowMessage(this,
                    Lang.Translate(
                        $"{Resources.Messages.ShallowDialogStart()}{profileDepth.ToString(Resources.Messages.DepthFormat())}" +
                        $"{Resources.Messages.ShallowDialogRequired()}{required.ToString(Resources.Messages.DepthFormat())}" +
                        $"{Resources.Messages.ShallowDialogBreak()}{Resources.Messages.ShallowDialogRows()}{requiredByRows.ToString(Resources.Messages.DepthFormat())}" +
                        $"{Resources.Messages.ShallowDialogRowsEnd()}{Resources.Messages.ShallowDialogOffset()}{offsetText}" +
                        $"{Resources.Messages.ShallowDialogOffsetEnd()}{Resources.Messages.ShallowDialogGoverning()}{governing}{Resources.Messages.ShallowDialogEnd()}" +
                        Resources.Messages.ShallowDialogAdvice()),
                    Lang.Translate(Resources.Messages.ShallowDialogTitle()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }
        else
        {
            string offsetText = offset > 0d ? offset.ToString(Resources.Messages.DepthFormat()) + Resources.Messages.OffsetSuffix() : Resources.Messages.OffsetNone();
            PrintSheetSerialLabel.Text = Lang.Translate(
                $"{Resources.Messages.DepthOkStart()}{profileDepth.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.DepthOkRequired()}{required.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.DepthOkRows()}{requiredByRows.ToString(Resources.Messages.DepthFormat())}" +
                $"{Resources.Messages.DepthOkRowsEnd()}{Resources.Messages.DepthOkOffset()}{offsetText}{Resources.Messages.DepthOkEnd()}");
            PrintSheetSerialLabel.ForeColor = Color.DarkGreen;
        }
    }

    /// <summary>
    /// The same check as UpdateWarnings, but a shallow profile also opens the dialog.
    /// </summary>
    private void ShowWarnings()
    {
        UpdateWarnings(true);
    }

    /// <summary>
    /// If BuildDesign returns null, nothing changes. Otherwise the new design becomes active and
    /// the cached plot bitmaps are discarded.
    /// </summary>
    private void OnLoadClicked(object? sender, EventArgs e)
    {
        AnalysisResult3? design = BuildDesign(true);
        if (design == null) return;
        ActiveScalingStrategy = design;
        ShowManualLimits(design);
        DisposeBitmapCache();
        RefreshResultGrid3();
        PrintSheetRowPanel.Invalidate();
    }

    private void OnApplyClicked(object? sender, EventArgs e)
    {
        // Uses the design that is already active, or builds one. It is stored under its name,
        // replacing any earlier result with the same name.
        AnalysisResult3? design = ActiveScalingStrategy ?? BuildDesign(true);
        if (design == null) return;
        ActiveScalingStrategy = design;
        resultsByKey[design.Name] = design;
        DisposeBitmapCache();
        RefreshResultGrid3();
        PrintSheetRowPanel.Invalidate();
        string state = design.IsLocked ? Resources.Messages.StateLocked() : Resources.Messages.StateOpen();
        // A limit counts as exceeded only for a locked design whose Tolerance is below Gain or
        // whose Scale is below Bias, beyond 1e-12. For example, locked with Tolerance 1.2 and Gain
        // 1.25 shows the exceeded text in orange.
        bool exceeded = design.IsLocked && (design.Tolerance + 1e-12 < design.Gain || design.Scale + 1e-12 < design.Bias);
        PrintSheetWarnLabel.Text = Lang.Translate(string.Concat(
            $"{design.Name}{Resources.Messages.SummaryState()}{state}{Resources.Messages.SummaryCount()}{design.SampleCount}" +
            $"{Resources.Messages.SummaryAmplitude()}{design.Amplitude.ToString(Resources.Messages.DepthFormat())}" +
            $"{Resources.Messages.SummaryTolerance()}{design.Tolerance.ToString(Resources.Messages.RatioFormat())}" +
            $"{Resources.Messages.SummaryScale()}{design.Scale.ToString(Resources.Messages.RatioFormat())}{Resources.Messages.SummaryEnd()}",
            exceeded ? Resources.Messages.SummaryExceeded() : string.Empty));
        PrintSheetWarnLabel.ForeColor = exceeded ? Color.DarkOrange : Color.DarkGreen;
    }
}
