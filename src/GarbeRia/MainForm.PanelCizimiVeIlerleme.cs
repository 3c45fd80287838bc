/*
 * Renders chart panels into cached bitmaps and keeps a scaled progress bar and several analysis
 * helpers beside them. OnPanelPaint reuses a per-panel snapshot from panelCache while the client
 * size is unchanged; otherwise DrawPanel paints into a fresh bitmap, which is cached and then
 * blitted. DrawPanel parses the panel Tag, fits the title, draws grid and axes, then hands off to
 * four specialised drawers in turn, falling back to a depth–velocity profile read from PointGrid
 * for ChartPanel2 or to a hint text. Other members forward grid and list events to
 * OnInputsChanged, preprocess signal series, compute a normalised residual over SoilInputs and
 * turn layer rows into step-plot points.
 */
using QuadeLin.Cizim;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Dialogs;
using System.Drawing.Drawing2D;
namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Panels narrower or shorter than 2 pixels paint nothing. A snapshot is reused whenever its
    /// recorded size equals the current client size, so this method re-renders only on the first
    /// paint of a panel or after a resize.
    /// </summary>
    private void OnPanelPaint(object? sender, PaintEventArgs e)
    {
        if (!(sender is Panel panel))
        {
            return;
        }
        Size clientSize = panel.ClientSize;
        if (clientSize.Width >= 2 && clientSize.Height >= 2)
        {
            if (panelCache.TryGetValue(panel, out var cached) && cached.ImageSize == clientSize)
            {
                e.Graphics.DrawImageUnscaled(cached.Snapshot, 0, 0);
                return;
            }

            // An entry whose size no longer matches has its bitmap disposed before removal, so a
            // resize does not leave the old GDI bitmap alive.
            if (cached != null)
            {
                cached.Snapshot.Dispose();
                panelCache.Remove(panel);
            }
            Bitmap bitmap = new Bitmap(Math.Max(1, clientSize.Width), Math.Max(1, clientSize.Height));
            using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
            {
                // DrawPanel may stop right after clearing, for example on a 70×50 panel, so a
                // plain white bitmap is what gets cached and shown for small panels.
                DrawPanel(panel, bitmapGraphics);
            }
            panelCache[panel] = new CachedImage
            {
                Snapshot = bitmap,
                ImageSize = clientSize
            };
            e.Graphics.DrawImageUnscaled(bitmap, 0, 0);
        }
    }

    /// <summary>
    /// Paints one panel onto the given Graphics, which OnPanelPaint backs with an offscreen bitmap.
    /// The PaintContext carries graphics, fonts, brush, plot rectangle and tag text to DrawLabel.
    /// Fonts, pens and brushes are created in sequence, and each is disposed in a nested finally in
    /// reverse order, so every early return below releases them.
    /// </summary>
    private void DrawPanel(Panel panel, Graphics graphics)
    {
        PaintContext context = default(PaintContext);
        context.Owner = this;
        context.Graphics = graphics;
        context.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // Clearing happens before the size check so that panels too small to plot still come out
        // white rather than showing bitmap garbage.
        context.Graphics.Clear(Color.White);
        context.ClipBounds = panel.ClientRectangle;
        // Below 80×60 there is no room for title, axes and plot, so only the white background is
        // drawn.
        if (context.ClipBounds.Width < 80 || context.ClipBounds.Height < 60)
        {
            return;
        }
        // The Tag is split on '|' into title key, context text and axis label; for example
        // "Vs|x|Depth" gives titleKey "Vs", Text "x" and axisLabel "Depth", while missing parts
        // become empty strings.
        string[] parts = (panel.Tag?.ToString() ?? Resources.Messages.PlotAxes()).Split('|');
        string titleKey = ((parts.Length != 0) ? parts[0] : Resources.Messages.PlotXAxisDefault());
        context.Text = ((parts.Length > 1) ? parts[1] : string.Empty);
        string axisLabel = ((parts.Length > 2) ? parts[2] : string.Empty);
        // Dispersion panels use smaller fonts and a narrower left margin further down.
        bool isDispersionPanel = panel == ChartPanel1 || panel == ChartPanel22 || panel == ChartPanel3 || panel == ChartPanel4 || panel == ChartPanel5 || panel == ChartPanel6 || panel == ChartPanel7 || panel == ChartPanel8;

        string title = GetLocalizedLabel(panel, titleKey);
        float titleWidth = Math.Max(40f, (float)context.ClipBounds.Width - 16f);
        float titleFontSize = (isDispersionPanel ? 7.8f : 9f);
        Font titleFont = new Font(Resources.Messages.FontFamilyUi(), titleFontSize, FontStyle.Bold);
        int lineCount = 1;
        Font ownedTitleFont;
        float titleHeight;
        float plotTop;
        Pen gridPen;
        Pen axisPen;
        Brush hintBrush;
        string hintText;

        // Fits the title to at most two lines by measuring up to three times. The line count is
        // the measured height over one line height, less 0.2 for rounding slack, rounded up; a
        // ratio of 2.15 gives ceil(1.95) = 2 and is accepted. Each retry shrinks from the starting
        // size (9pt becomes 8pt, then 7.4pt), and the third attempt is kept whatever its line
        // count.
        for (int attempt = 0; attempt < 3; attempt++)
        {
            SizeF titleSize = context.Graphics.MeasureString(title, titleFont, (int)titleWidth);
            lineCount = Math.Max(1, (int)Math.Ceiling((double)(titleSize.Height / titleFont.GetHeight(context.Graphics)) - 0.2));
            if (lineCount <= 2 || attempt == 2)
            {
                break;
            }
            float smallerSize = titleFontSize - ((attempt == 0) ? 1f : 1.6f);
            titleFont.Dispose();
            titleFont = new Font(Resources.Messages.FontFamilyUi(), smallerSize, FontStyle.Bold);
        }
        // The final font is held in ownedTitleFont so the outer finally disposes it; intermediate
        // fonts were disposed inside the loop.
        ownedTitleFont = titleFont;
        try
        {
            // The title area is capped at three lines, and the plot starts at least 34 pixels
            // down; with a 14-pixel line height and two lines, plotTop is 5 + 28 + 8 = 41.
            titleHeight = (float)Math.Min(3, lineCount) * titleFont.GetHeight(context.Graphics);
            plotTop = Math.Max(34f, 5f + titleHeight + 8f);
            // The plot's top offset is recorded per panel in panelFontSizes on every render.
            panelFontSizes[panel] = plotTop;
            context.Font = new Font(Resources.Messages.FontFamilyUi(), isDispersionPanel ? 6.7f : 7.5f);
            try
            {
                gridPen = new Pen(Color.FromArgb(225, 230, 236));
                try
                {
                    axisPen = new Pen(Color.FromArgb(95, 105, 115));
                    try
                    {
                        context.Brush = new SolidBrush(Color.FromArgb(55, 65, 75));
                        try
                        {
                            hintBrush = new SolidBrush(Color.FromArgb(130, 138, 148));
                            try
                            {
                                // TextBounds is the plot rectangle: left margin 42 and width less
                                // 54 for dispersion panels, otherwise 52 and width less 72, with
                                // height below plotTop less a 36-pixel bottom margin, never under
                                // 20. A 400×300 normal panel with plotTop 41 gets (52, 41, 328,
                                // 223).
                                context.TextBounds = (isDispersionPanel ? new RectangleF(42f, plotTop, Math.Max(20, context.ClipBounds.Width - 54), Math.Max(20f, (float)context.ClipBounds.Height - 36f - plotTop)) : new RectangleF(52f, plotTop, Math.Max(20, context.ClipBounds.Width - 72), Math.Max(20f, (float)context.ClipBounds.Height - 36f - plotTop)));
                                // Six vertical and six horizontal grid lines at fifths of the
                                // plot, skipped for GridlessPanel; the axes are drawn afterwards
                                // so they sit on top.
                                if (panel != GridlessPanel)
                                {
                                    for (int k = 0; k <= 5; k++)
                                    {
                                        float gridX = context.TextBounds.Left + context.TextBounds.Width * (float)k / 5f;
                                        float gridY = context.TextBounds.Top + context.TextBounds.Height * (float)k / 5f;
                                        context.Graphics.DrawLine(gridPen, gridX, context.TextBounds.Top, gridX, context.TextBounds.Bottom);
                                        context.Graphics.DrawLine(gridPen, context.TextBounds.Left, gridY, context.TextBounds.Right, gridY);
                                    }
                                }
                                context.Graphics.DrawLine(axisPen, context.TextBounds.Left, context.TextBounds.Bottom, context.TextBounds.Right, context.TextBounds.Bottom);
                                context.Graphics.DrawLine(axisPen, context.TextBounds.Left, context.TextBounds.Top, context.TextBounds.Left, context.TextBounds.Bottom);
                                StringFormat titleFormat = new StringFormat();
                                titleFormat.Trimming = StringTrimming.None;
                                using (titleFormat)
                                {
                                    // Trimming is off so a long title wraps inside its box instead
                                    // of gaining an ellipsis.
                                    context.Graphics.DrawString(title, titleFont, context.Brush, new RectangleF(8f, 5f, titleWidth, titleHeight + 2f), titleFormat);
                                }
                                // Every render records the context text in lastTag and clears
                                // PendingSelection, whichever drawer ends up handling the panel.
                                lastTag = context.Text;
                                PendingSelection = null;
                                if (!string.IsNullOrWhiteSpace(axisLabel))
                                {
                                    // The axis label is drawn rotated −90° around a point 14
                                    // pixels from the left and 30 pixels below the plot's vertical
                                    // middle. Saving and restoring the state keeps later drawing
                                    // unrotated.
                                    GraphicsState savedState = context.Graphics.Save();
                                    context.Graphics.TranslateTransform(14f, context.TextBounds.Top + context.TextBounds.Height / 2f + 30f);
                                    context.Graphics.RotateTransform(-90f);
                                    context.Graphics.DrawString(Lang.Translate(axisLabel), context.Font, context.Brush, 0f, 0f);
                                    context.Graphics.Restore(savedState);
                                }
                                // The drawers are tried in order and the first to return true
                                // stops the rest. DrawLabel still runs afterwards, receiving the
                                // context by reference, whether or not one handled the panel.
                                bool handled = DrawCurvePanel(panel, context.Graphics, context.TextBounds, context.Font, context.Brush)
                                    || DrawPanelContent(panel, context.Graphics, context.TextBounds, context.Font, context.Brush)
                                    || DrawPanel(panel, context.Graphics, context.TextBounds, context.Font, context.Brush)
                                    || DrawSeismicPlot(panel, context.Graphics, context.TextBounds, context.Font, context.Brush);
                                DrawLabel(ref context);
                                if (handled)
                                {
                                    return;
                                }
                                // The built-in fallback applies only to ChartPanel2 when the grid
                                // has at least two rows.
                                if (panel == ChartPanel2 && PointGrid.Rows.Count >= 2)
                                {
                                    // Each row becomes a (depth, velocity) pair; pairs with NaN
                                    // values or non-positive velocity are dropped, and the rest
                                    // are sorted by depth so lines are drawn from shallow to deep.
                                    List<(double z, double vs)> points = (from pair in (from r in PointGrid.Rows.Cast<DataGridViewRow>()
                                                                                        select DelegateCache.Instance.ReadRowPairB(r)).Where(((double z, double vs) pair) => !double.IsNaN(pair.z) && !double.IsNaN(pair.vs) && pair.vs > 0.0)
                                                                          orderby pair.z
                                                                          select pair).ToList();
                                    // Fewer than two valid points leave this branch, and the panel
                                    // gets the no-data hint below.
                                    if (points.Count >= 2)
                                    {
                                        // The depth axis runs from 0 at the top to maxDepth at the
                                        // bottom, with maxDepth floored at 1 so the division below
                                        // cannot be by zero. Only the first two items of
                                        // NiceRange's result are used as velocity bounds.
                                        double maxDepth = Math.Max(1.0, points.Max(((double z, double vs) p) => p.z));
                                        (double, double, double) range = NiceRange(points.Min(((double z, double vs) p) => p.vs), points.Max(((double z, double vs) p) => p.vs), false);
                                        double minVelocity = range.Item1;
                                        double maxVelocity = range.Item2;
                                        Pen profilePen = new Pen(Color.RoyalBlue, 2f);
                                        try
                                        {
                                            // In stepped mode each segment goes straight down at
                                            // the previous velocity, then across to the new one.
                                            // Going from 200 m/s at 0 m to 300 m/s at 10 m draws a
                                            // vertical line at 200 down to 10 m, then a horizontal
                                            // one to 300.
                                            bool stepped = IsStandardMode();
                                            PointF? previous = null;
                                            foreach (var (depth, velocity) in points)
                                            {
                                                // Velocity maps linearly from minVelocity at the
                                                // left edge to maxVelocity at the right; the 1E-09
                                                // floor guards an empty range.
                                                float pointX = context.TextBounds.Left + (float)((velocity - minVelocity) / Math.Max(1E-09, maxVelocity - minVelocity) * (double)context.TextBounds.Width);
                                                float pointY = context.TextBounds.Top + (float)(depth / maxDepth * (double)context.TextBounds.Height);
                                                PointF current = new PointF(pointX, pointY);
                                                if (previous.HasValue)
                                                {
                                                    if (stepped)
                                                    {
                                                        PointF corner = new PointF(previous.Value.X, current.Y);
                                                        context.Graphics.DrawLine(profilePen, previous.Value, corner);
                                                        context.Graphics.DrawLine(profilePen, corner, current);
                                                    }
                                                    else
                                                    {
                                                        context.Graphics.DrawLine(profilePen, previous.Value, current);
                                                    }
                                                }
                                                // Each sample gets a 5-pixel dot centred on its
                                                // point.
                                                context.Graphics.FillEllipse(Brushes.RoyalBlue, pointX - 2.5f, pointY - 2.5f, 5f, 5f);
                                                previous = current;
                                            }
                                            List<float> tickPositions = new List<float>();
                                            List<string> tickLabels = new List<string>();
                                            // Tick values come from TickGenerator with a count
                                            // chosen from the plot width. DrawNonOverlappingLabels
                                            // places their labels 2 pixels below the plot so
                                            // neighbouring texts do not collide.
                                            foreach (double tick in TickGenerator.ComputeTickValues(minVelocity, maxVelocity, GetTickCount(context.TextBounds.Width)))
                                            {
                                                tickPositions.Add(context.TextBounds.Left + (float)((tick - minVelocity) / Math.Max(1E-09, maxVelocity - minVelocity) * (double)context.TextBounds.Width));
                                                tickLabels.Add(tick.ToString(Resources.Messages.TickFormat(), NumberCulture()));
                                            }
                                            DrawNonOverlappingLabels(context.Graphics, context.Font, context.Brush, tickPositions, tickLabels, context.TextBounds.Bottom + 2f);
                                            // Six depth labels at fifths of maxDepth,
                                            // right-aligned 3 pixels left of the axis and
                                            // vertically centred on their gridline; maxDepth 30
                                            // gives 0, 6, 12, 18, 24 and 30.
                                            for (int l = 0; l <= 5; l++)
                                            {
                                                double depthValue = maxDepth * (double)l / 5.0;
                                                float labelY = context.TextBounds.Top + context.TextBounds.Height * (float)l / 5f;
                                                string depthText = depthValue.ToString(Resources.Messages.DepthFormat(), NumberCulture());
                                                SizeF labelSize = context.Graphics.MeasureString(Lang.Translate(depthText), context.Font);
                                                context.Graphics.DrawString(Lang.Translate(depthText), context.Font, context.Brush, context.TextBounds.Left - labelSize.Width - 3f, labelY - labelSize.Height / 2f);
                                            }
                                            return;
                                        }
                                        finally
                                        {
                                            ((IDisposable)profilePen)?.Dispose();
                                        }
                                    }
                                }
                                // Note panels show the overlay message followed by the current
                                // validation message; every other unhandled panel shows the
                                // no-data text, inset 12 pixels inside the plot.
                                hintText = ((panel == NotePanel1 || panel == NotePanel2 || panel == NotePanel3 || panel == NotePanel4 || panel == NotePanel5 || panel == NotePanel6 || panel == NotePanel7 || panel == NotePanel8 || panel == NotePanel9 || panel == NotePanel10) ? (Resources.Messages.AdvGeoOverlayLayers() + GetValidationMessage()) : Resources.Messages.PlotNoData());
                                context.Graphics.DrawString(Lang.Translate(hintText), context.Font, hintBrush, new RectangleF(context.TextBounds.Left + 12f, context.TextBounds.Top + 12f, Math.Max(40f, context.TextBounds.Width - 24f), Math.Max(40f, context.TextBounds.Height - 24f)));
                                return;
                            }
                            finally
                            {
                                ((IDisposable)hintBrush)?.Dispose();
                            }
                        }
                        finally
                        {
                            ((IDisposable)context.Brush)?.Dispose();
                        }
                    }
                    finally
                    {
                        ((IDisposable)axisPen)?.Dispose();
                    }
                }
                finally
                {
                    ((IDisposable)gridPen)?.Dispose();
                }
            }
            finally
            {
                ((IDisposable)context.Font)?.Dispose();
            }
        }
        finally
        {
            ((IDisposable)ownedTitleFont)?.Dispose();
        }
    }

    /// <summary>
    /// Reports whole steps only, with no partial progress inside the current step.
    /// </summary>
    private void ShowProgress(int current, int total)
    {
        UpdateProgress(current, total, 0.0);
    }

    private void ShowProgressFraction(int current, int total, double fraction)
    {
        UpdateProgress(current, total, fraction);
    }

    /// <summary>
    /// Maps step progress onto a bar with 1000 units per step, so partial steps show smoothly. For
    /// current 2, total 5 and fraction 0.25, the maximum is 5000 and the value is round(2.25 ×
    /// 1000) = 2250. Totals below 1 become 1, current is clamped into range, and non-finite
    /// fractions count as 0. Without a bar the call does nothing.
    /// </summary>
    private void UpdateProgress(int current, int total, double fraction)
    {
        if (PrintPageProgress == null)
        {
            return;
        }
        total = Math.Max(1, total);
        current = Math.Clamp(current, 0, total);
        fraction = (double.IsFinite(fraction) ? Math.Clamp(fraction, 0.0, 1.0) : 0.0);
        // Once every step is done, the fraction is dropped so the value cannot go past the
        // maximum.
        if (current >= total)
        {
            fraction = 0.0;
        }
        int maximum = total * 1000;
        int value = Math.Clamp((int)Math.Round(Math.Min(total, (double)current + fraction) * 1000.0), 0, maximum);
        PrintPageProgress.Minimum = 0;
        PrintPageProgress.Maximum = maximum;
        PrintPageProgress.Style = ProgressBarStyle.Continuous;
        if (value >= maximum)
        {
            PrintPageProgress.Value = maximum;
        }
        else
        {
            // Setting value + 1 and then value makes the bar draw the new position at once rather
            // than animating towards it. At the maximum there is no higher value to use, so it is
            // set directly.
            PrintPageProgress.Value = Math.Min(maximum, value + 1);
            PrintPageProgress.Value = value;
        }
        // Refresh repaints the bar immediately instead of waiting for the next paint message.
        PrintPageProgress.Refresh();
    }

    /// <summary>
    /// Pairs compiled patterns with one of two message texts. The first four patterns are
    /// case-sensitive and the rest ignore case.
    /// </summary>
    private static readonly (Regex pattern, string set)[] TextRules = new[]
    {
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.LabelDepthM(), RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.LabelVsMs(), RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegexCnPathSpacing(), RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegexCnPathVelocity(), RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex05(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex06(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex07(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex08(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex09(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex10(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex11(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex12(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityShearWaves()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex13(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityDepths()),
            new ValueTuple<Regex, string>(new Regex(Resources.Messages.QualityRegex14(), RegexOptions.IgnoreCase | RegexOptions.Compiled), Resources.Messages.QualityShearWaves())
        };

    private static readonly Color WarningFill = Color.FromArgb(255, 252, 228);

    private static readonly Color ErrorFill = Color.FromArgb(255, 205, 205);

    private static readonly Color CautionFill = Color.FromArgb(255, 229, 199);

    private static readonly Color InfoFill = Color.FromArgb(222, 235, 255);

    private static readonly double[] PeriodSteps = new double[13]
    {
            0.0001, 0.0003, 0.001, 0.003, 0.01, 0.03, 0.1, 0.3, 0.7, 1.0,
            3.0, 7.0, 10.0
        };

    private static readonly string[] UnitLabels = new string[8]
    {
            Resources.Messages.Speed106Mps(),
            Resources.Messages.Speed242Mps(),
            Resources.Messages.Speed496Mps(),
            Resources.Messages.Speed693Mps(),
            Resources.Messages.Speed211Mps(),
            Resources.Messages.Speed113dMps(),
            Resources.Messages.Speed109Mps(),
            Resources.Messages.Speed210Mps()
        };

    /// <summary>
    /// These grid and list handlers ignore their event details and forward to OnInputsChanged with
    /// a null sender.
    /// </summary>
    private void OnItemChecked(object? sender, ItemCheckEventArgs e)
    {
        OnInputsChanged(null, EventArgs.Empty);
    }

    private void OnCellClicked(object? sender, DataGridViewCellEventArgs e)
    {
        OnInputsChanged(null, EventArgs.Empty);
    }

    private void OnRowsAdded(object? sender, DataGridViewRowsAddedEventArgs e)
    {
        OnInputsChanged(null, EventArgs.Empty);
    }

    private void OnRowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        OnInputsChanged(null, EventArgs.Empty);
    }

    /// <summary>
    /// Produces "label:min-max" followed by the unit text, with the label left-aligned and padded
    /// to 28 characters so several lines line up. Both bounds come from TryGetRange over the two
    /// lists and use the same number format.
    /// </summary>
    internal static string FormatRange(string label, List<double> first, List<double> second)
    {
        (double, double) range = TryGetRange(first, second);
        double minimum = range.Item1;
        double maximum = range.Item2;
        return $"{label,-28}" + ":" + minimum.ToString(Resources.Messages.RangeValueFormat()) + "-" + maximum.ToString(Resources.Messages.RangeValueFormat()) + Resources.Messages.QualityUnitMps();
    }

    /// <summary>
    /// Works on a copy, so the caller's list is untouched. The mean is subtracted and stored in
    /// options.Ratio, which the caller sees through ref; [1, 2, 3] becomes [−1, 0, 1] with Ratio 2.
    /// A zero mean, or an empty list, leaves Ratio as it was. When enabled, a taper of RatioTop
    /// percent is applied before the band filter.
    /// </summary>
    private static List<double> DetrendSeries(List<double> values, ref ComputeOptions options)
    {
        List<double> list = new List<double>(values);
        double mean = ((list.Count == 0) ? 0.0 : list.Average());
        if (Math.Abs(mean) > 0.0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i] -= mean;
            }
            options.Ratio = mean;
        }
        if (options.IsEnabled)
        {
            ApplyTaperWindow(list, options.RatioTop / 100.0);
        }
        return ApplyButterworthBandFilter(list, options.Coefficient, options.Mode, options.CoefficientTop, options.Limit, options.Steps, options.UseCache);
    }

    /// <summary>
    /// Index 0 runs only the first cascade (flag true, MagnitudeTop), index 1 only the second (flag
    /// false, Distance), and index 2 runs both in that order. Any other index returns the input
    /// unchanged.
    /// </summary>
    private static List<double> ApplyFilters(List<double> values, ref FilterOptions filter)
    {
        if (filter.Index == 0 || filter.Index == 2)
        {
            values = ApplyCascadedBiquads(values, filter.Magnitude, filter.MagnitudeTop, true, filter.Kind);
        }
        if (filter.Index == 1 || filter.Index == 2)
        {
            values = ApplyCascadedBiquads(values, filter.Magnitude, filter.Distance, false, filter.Kind);
        }
        return values;
    }

    private void OnNotesChanged(object? sender, EventArgs e)
    {
        // The report title text is copied into defaultUnit on every edit.
        defaultUnit = ReportTitleBox.Text;
    }

    /// <summary>
    /// Closing runs period validation; this handler never sets e.Cancel itself.
    /// </summary>
    private void OnFormClosing(object? sender, CancelEventArgs e)
    {
        ValidatePeriodInput();
    }

    private bool IsActiveSource(AnalysisResult2 result)
    {
        return result.First == PendingMode;
    }

    private bool IsDifferentItem(AnalysisResult3 item)
    {
        // True when no scaling strategy is active or the item's name differs from it, ignoring
        // case.
        return ActiveScalingStrategy == null || !item.Name.Equals(ActiveScalingStrategy.Name, StringComparison.OrdinalIgnoreCase);
    }

    private double ScaleAt(double period)
    {
        return InterpolateSpectrum(targetSpectrum, period);
    }

    private bool HasLayer(SoilLayer3 layer)
    {
        return resultsById.ContainsKey(layer.GetLayerNumber());
    }

    private void OnRefresh(object? sender, EventArgs e)
    {
        SelectFirstPending();
    }

    /// <summary>
    /// Results are refreshed before the recalculate button so that the button's state reflects the
    /// new results.
    /// </summary>
    private void RefreshAll2()
    {
        RefreshResults();
        UpdateRecalculateButton();
    }

    private bool HasSource(string? name)
    {
        // Null, empty or whitespace names return false without a dictionary lookup.
        return !string.IsNullOrWhiteSpace(name) && entriesByName.ContainsKey(name);
    }

    private bool HasSourceKey(object key)
    {
        // A key whose ToString returns null is looked up as the empty string.
        return entriesByName.ContainsKey(key.ToString() ?? string.Empty);
    }

    /// <summary>
    /// Writes content as UTF-8 without a byte-order mark into a new entry with optimal compression.
    /// Disposing the writer closes the entry stream, which a ZipArchive in create mode needs before
    /// it can open another entry.
    /// </summary>
    internal static void WriteZipEntry(ZipArchive archive, string entryName, string content)
    {
        using (StreamWriter streamWriter = new StreamWriter(archive.CreateEntry(entryName, CompressionLevel.Optimal).Open(), new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
        {
            streamWriter.Write(content);
        }
    }

    /// <summary>
    /// Returns the residual norm of the layer system relative to its largest term. It first derives
    /// Thicknesses and Stiffnesses per layer and zeroes Moduli, then evaluates each iterated layer
    /// and accumulates its result into Moduli. Finally it forms per-layer residuals in Pressures.
    /// ThreadStepCount4 counts calls, and ThreadStepCount1 accumulates elapsed Stopwatch ticks,
    /// even when an exception escapes.
    /// </summary>
    private double SolveSystem(ref SoilInputs inputs)
    {
        long timestamp = Stopwatch.GetTimestamp();
        ThreadStepCount4++;
        try
        {
            for (int i = 0; i < inputs.LayerCount; i++)
            {
                inputs.Thicknesses[i] = inputs.PeakGround * (inputs.ShearVelocities[i] - inputs.Damping[i]);
                inputs.Stiffnesses[i] = inputs.Periods[i] + 0.5 * inputs.Weight * inputs.Thicknesses[i];
                inputs.Moduli[i] = 0.0;
            }
            inputs.Height = 0.0;
            inputs.Width = 0.0;
            // The strain for a layer is the drop in ShearVelocities to the next layer, or to 0
            // past the last, divided by the layer thickness, which is floored at 1E-09. Missing
            // frequencies count as 0 and missing amplitudes as 3.5.
            for (int layer = 0; layer < inputs.IterationCount; layer++)
            {
                double upper = inputs.ShearVelocities[layer];
                double lower = ((layer + 1 < inputs.LayerCount) ? inputs.ShearVelocities[layer + 1] : 0.0);
                double strain = (upper - lower) / Math.Max(1E-09, Layers[layer].GetThickness());
                LayerResult result;
                if (inputs.Frequencies == null)
                {
                    result = EvaluateLayerState(layer, strain, inputs.Foundations[layer]);
                }
                else
                {
                    double frequency = ((layer < inputs.Frequencies.Length) ? inputs.Frequencies[layer] : 0.0);
                    double amplitude = ((inputs.Amplitudes != null && layer < inputs.Amplitudes.Length) ? inputs.Amplitudes[layer] : 3.5);
                    result = EvaluateCandidate(layer, strain, inputs.Foundations[layer], frequency, amplitude);
                }
                inputs.Loads[layer] = result;
                inputs.Stresses[layer] = result.Depth / Math.Max(1E-09, Layers[layer].GetThickness());
                // Each result adds to its own layer's Moduli and subtracts from the next one's, so
                // adjacent layers receive equal and opposite contributions.
                inputs.Moduli[layer] += result.Thickness;
                if (layer + 1 < inputs.LayerCount)
                {
                    inputs.Moduli[layer + 1] -= result.Thickness;
                }
                // Height keeps the largest absolute strain times 100, and Width keeps the largest
                // absolute result thickness seen in this call.
                inputs.Height = Math.Max(inputs.Height, Math.Abs(strain) * 100.0);
                inputs.Width = Math.Max(inputs.Width, Math.Abs(result.Thickness));
            }
            double residualSum = 0.0;
            double spectrumSum = 0.0;
            double moduliSum = 0.0;
            double forceSum = 0.0;
            double stiffnessSum = 0.0;
            for (int k = 0; k < inputs.LayerCount; k++)
            {
                double stiffnessTerm = 0.0;
                int rowOffset = k * inputs.LayerCount;
                // Strains is read as a flattened LayerCount × LayerCount matrix in row-major
                // order, and row k is multiplied by Stiffnesses.
                for (int m = 0; m < inputs.LayerCount; m++)
                {
                    stiffnessTerm += inputs.Strains[rowOffset + m] * inputs.Stiffnesses[m];
                }
                double forceTerm = inputs.Forces[k] * inputs.Thicknesses[k];
                inputs.Pressures[k] = inputs.Spectrum[k] - forceTerm - stiffnessTerm - inputs.Moduli[k];
                residualSum += inputs.Pressures[k] * inputs.Pressures[k];
                spectrumSum += inputs.Spectrum[k] * inputs.Spectrum[k];
                moduliSum += inputs.Moduli[k] * inputs.Moduli[k];
                forceSum += forceTerm * forceTerm;
                stiffnessSum += stiffnessTerm * stiffnessTerm;
            }
            // The norm is scaled by the square root of the largest of the four sums, but never
            // less than LastScalingFactor. A residual sum of 0.25 with spectrumSum 100 as the
            // largest gives 0.5 / 10 = 0.05.
            double scale = Math.Sqrt(Math.Max(Math.Max(spectrumSum, moduliSum), Math.Max(forceSum, stiffnessSum)));
            scale = Math.Max(scale, LastScalingFactor);
            return Math.Sqrt(residualSum) / Math.Max(1E-20, scale);
        }
        finally
        {
            ThreadStepCount1 += Stopwatch.GetTimestamp() - timestamp;
        }
    }

    /// <summary>
    /// A null panel is ignored, and an existing entry for the panel is overwritten.
    /// </summary>
    private static void StorePanelLabel(Panel? p, string title, string unit, ref LabelMapState state)
    {
        if (p != null)
        {
            state.LabelMap[p] = (title, unit);
        }
    }

    /// <summary>
    /// Each of these helpers pairs a layer's top and bottom depth with a different per-layer value,
    /// in the row shape ToStepPoints reads.
    /// </summary>
    private (double top, double bottom, double speed) GetLayerRow(SoilLayer3 layer)
    {
        return (layer.GetTopDepth(), layer.GetBottomDepth(), GetRowValue(layer.GetSampleCount()));
    }

    private (double top, double bottom, double? speed) GetLayerRowWithC(SoilLayer3 layer)
    {
        return (layer.GetTopDepth(), layer.GetBottomDepth(), GetSummaryValueOrFallback(layer));
    }

    private (double top, double bottom, double? speed) GetLayerRowWithD(SoilLayer3 layer)
    {
        return (layer.GetTopDepth(), layer.GetBottomDepth(), GetMaxLayerThickness(layer));
    }

    private (double top, double bottom, double? speed) GetLayerRowWithDepth(SoilLayer3 layer)
    {
        return (layer.GetTopDepth(), layer.GetBottomDepth(), GetNormalizedValue(layer));
    }

    private (double top, double bottom, double? speed) GetLayerRowWithE(SoilLayer3 layer)
    {
        return (layer.GetTopDepth(), layer.GetBottomDepth(), GetAngleDegrees(layer));
    }

    /// <summary>
    /// Builds a step outline from layers sorted by top depth. Each layer adds its top and bottom at
    /// its own speed, except that the top point is skipped when the previous point already has the
    /// same depth (within 1E-08) and the same speed (within 1E-12). For example, (0,5,200) and
    /// (5,12,300) give (0,200), (5,200), (5,300), (12,300), while a second speed of 200 gives
    /// (0,200), (5,200), (12,200). A gap between layers becomes a sloped segment.
    /// </summary>
    internal static List<(double z, double v)> ToStepPoints(IEnumerable<(double top, double bottom, double speed)> layers)
    {
        List<(double, double)> list = new List<(double, double)>();
        foreach (var (top, bottom, speed) in from x in layers
                                             orderby x.top
                                             select x)
        {
            if (list.Count > 0 && Math.Abs(list[list.Count - 1].Item1 - top) < 1E-08 && Math.Abs(list[list.Count - 1].Item2 - speed) > 1E-12)
            {
                list.Add((top, speed));
            }
            else if (list.Count == 0 || Math.Abs(list[list.Count - 1].Item1 - top) > 1E-08 || Math.Abs(list[list.Count - 1].Item2 - speed) > 1E-12)
            {
                list.Add((top, speed));
            }
            list.Add((bottom, speed));
        }
        return list;
    }
}
