/*
 * Runs a factor-of-safety sensitivity study in the background and shows the results in two grids
 * and a chart drawn by hand. The Start button calls RunAnalysis, which runs ComputeSensitivity on
 * the thread pool for the SeismicPlusKv case. ReportProgress posts progress updates back to the UI
 * thread. When the run succeeds, the result is kept in lastResult and FillTables rebuilds both
 * grids. The finally block then invalidates the chart panel so OnChartPaint redraws from
 * lastResult. The running flag stops a second run and stops the form closing while a run is in
 * flight.
 */
using System.Reflection;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Sismik analiz durumu için emniyet sayısı duyarlılık çalışması. Emniyet sayısı, toprak
/// parametreleri ve deprem ivmesindeki yüzde değişime göre hesaplanır ve aranan FS ile karşılaştırılır.</summary>
public sealed partial class SensitivityDialog : Form
{
    /// <summary>
    /// The model, search and settings are kept as passed in and handed to the analysis on every
    /// run.
    /// </summary>
    private readonly SlopeModel model;
    private readonly SearchSettings search;
    private readonly SensitivitySettings settings;
    /// <summary>
    /// This stays null until the first successful run, and the chart shows a placeholder message
    /// until then. A failed run leaves the previous result in place.
    /// </summary>
    private SensitivityResult? lastResult;
    /// <summary>
    /// This is set before the await and cleared in the finally block after the await resumes, so it
    /// is only touched on the UI thread.
    /// </summary>
    private bool running;

    public SensitivityDialog(SlopeModel model, SearchSettings search, SensitivitySettings settings)
    {
        this.model = model;
        this.search = search;
        this.settings = settings;
        InitializeComponent();
        Text = U.Pick("Duyarlılık Analizi", "Sensitivity Analysis");
        parameterColumn.Name = nameof(SensitivityCurve.Name);
        rangeColumn.Name = nameof(SensitivityCurve.Range);
        criticalColumn.Name = "Critical";
        // The "0.##" format drops trailing zeros, so 10 shows as "10" and 2.5 as "2.5".
        descriptionLabel.Text = U.Pick(
            $"Toprak parametrelerinde ve deprem ivmesinde ±{settings.MaximumPercent:0.##}% aralığı, {settings.StepPercent:0.##}% adımda taranır.",
            $"The soil parameters and the earthquake acceleration are varied = ±{settings.MaximumPercent:0.##}% at {settings.StepPercent:0.##}% increments.");
        startButton.Text = U.Pick("Analizi Başlat", "Start Analysis");
        statusLabel.Text = U.Pick("Hazır", "Ready");
        parameterColumn.HeaderText = U.Pick("Parametre", "Parameter");
        rangeColumn.HeaderText = U.Pick("Aralık, %", "Range, %");
        criticalColumn.HeaderText = U.Pick("Min. değer", "Min. value");
        // DoubleBuffered is not public on Control, so it is set through reflection to cut flicker
        // on repaint. If the property is not found, nothing is set.
        typeof(Panel).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(
            chartPanel, true);
    }

    private void OnStartClick(object? sender, EventArgs e)
    {
        RunAnalysis();
    }

    private void OnChartResize(object? sender, EventArgs e)
    {
        chartPanel.Invalidate();
    }

    private void OnShown(object? sender, EventArgs e)
    {
        try
        {
            // The integer arithmetic multiplies before it divides. A client width of 1000 gives
            // 420, and 600 gives 252, which is raised to the 300 minimum.
            splitContainer.SplitterDistance = Math.Max(300, ClientSize.Width * 42 / 100);
        }
        catch
        {
            // The split container may not be ready until after layout.
        }
    }

    private void OnFormClosing(object? sender, FormClosingEventArgs e)
    {
        // The form stays open until the awaited task returns, so its continuation never writes to
        // the controls of a closed dialog.
        if (running)
        {
            e.Cancel = true;
            statusLabel.Text = U.Pick("Analiz sürüyor; önce bitmesini bekleyin.", "Analysis is still running; wait until it completes.");
        }
    }

    private async void RunAnalysis()
    {
        // This guard stops a second run starting while one is in progress. The disabled button
        // also blocks clicks.
        if (running)
        {
            return;
        }
        running = true;
        startButton.Enabled = false;
        progressBar.Value = 0;
        statusLabel.Text = U.Pick("Toprak parametreleri değiştirilerek analiz ediliyor...", "Analyzing by varying soil parameters...");
        try
        {
            // The await resumes on the UI thread, so FillTables may touch controls. Exceptions
            // from the analysis surface here and reach the catch below.
            var result = await Task.Run(ComputeSensitivity);
            lastResult = result;
            FillTables(result);
            // The bar is set to 100 on success, whatever fraction was last reported.
            progressBar.Value = 100;
            statusLabel.Text = U.Pick(
                $"Tamamlandı. Analiz edilen değer: {FormatValue(result.Reference)}; aranan FS: {FormatValue(result.RequiredFactor)}",
                $"Complete. Analyzed value: {FormatValue(result.Reference)}; target FS: {FormatValue(result.RequiredFactor)}");
        }
        catch (Exception ex)
        {
            // On failure the grids and lastResult keep the previous run's values.
            statusLabel.Text = U.Pick("Analiz tamamlanamadı: ", "Analysis could not be completed: ") + ex.Message;
        }
        finally
        {
            running = false;
            startButton.Enabled = true;
            // This runs on both success and failure, so the chart always repaints from whatever
            // lastResult now holds.
            chartPanel.Invalidate();
        }
    }

    private static string FormatValue(double value)
    {
        // NaN shows as a dash, and other values are rounded to three decimals, so 1.23456 shows as
        // "1.235".
        return double.IsNaN(value) ? "—" : value.ToString("0.###", System.Globalization.CultureInfo.CurrentCulture);
    }

    private void FillTables(SensitivityResult result)
    {
        summaryGrid.Rows.Clear();
        // Curves are listed from widest Range to narrowest. The last column is one of three cases:
        // the reference does not meet the target, no failure percent was found (NaN), or the
        // failure percent itself.
        foreach (var c in result.Curves.OrderByDescending(c => c.Range))
        {
            var critical = c.FailurePercent(result.RequiredFactor);
            var text = !c.ReferenceIsAdequate(result.RequiredFactor)
                ? U.Pick("Analize konu FS < aranan", "Analyzing does not governs the target")
                : double.IsNaN(critical)
                    ? U.Pick("Bu aralıkta aranan FS üretmedi", "Does not reach the target FS in this range")
                    : "%" + critical.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture);
            summaryGrid.Rows.Add(c.Name, "%" + c.Range.ToString("0", System.Globalization.CultureInfo.CurrentCulture), text);
        }

        pointGrid.Columns.Clear();
        pointGrid.Rows.Clear();
        // The columns are the union of every curve's Percent values, without duplicates and in
        // ascending order, so curves with different steps share one table.
        var values = result.Curves.SelectMany(c => c.Points.Select(p => p.Percent)).Distinct().OrderBy(v => v).ToList();
        pointGrid.Columns.Add(nameof(SensitivityCurve.Name), U.Pick("Parametre", "Parameter"));
        foreach (var value in values)
        {
            // The key uses the invariant culture so it does not change with the locale. The header
            // adds "+" only for positive values, so 5 gives "+5%", -5 gives "-5%" and 0 gives
            // "0%".
            pointGrid.Columns.Add("p" + value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                (value > 0 ? "+" : string.Empty) + value.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) + "%");
        }

        foreach (var c in result.Curves)
        {
            var row = new object[values.Count + 1];
            row[0] = c.Name;
            for (var i = 0; i < values.Count; i++)
            {
                // Percents are matched within 1e-9 rather than by exact equality. A missing or
                // invalid point shows as a dash.
                var point = c.Points.FirstOrDefault(p => Math.Abs(p.Percent - values[i]) < 1e-9);
                row[i + 1] = point is null || !point.Valid ? "—" : FormatValue(point.FactorOfSafety);
            }
            pointGrid.Rows.Add(row);
        }
    }

    private void OnChartPaint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        var area = chartPanel.ClientRectangle;
        using var title = new Font("Segoe UI", 10F, FontStyle.Bold);
        using var axisFont = new Font("Segoe UI", 8.5F);
        g.DrawString(U.Pick("Emniyet sayısı - toprak parametreleri ve deprem ivmesi yüzdesi", "Factor of safety - soil parameters and earthquake acceleration percentage"), title, Brushes.Black, 12, 8);
        if (lastResult is null || lastResult.Curves.Count == 0)
        {
            var empty = U.Pick("Analiz henüz çalıştırılmadı.", "The analysis has not been run yet.");
            var size = g.MeasureString(empty, axisFont);
            g.DrawString(empty, axisFont, Brushes.DimGray, (area.Width - size.Width) / 2, (area.Height - size.Height) / 2);
            return;
        }
        // Only valid points set the axis ranges and appear as markers.
        var points = lastResult.Curves.SelectMany(c => c.Points).Where(p => p.Valid).ToList();
        if (points.Count == 0) return;
        var minX = points.Min(p => p.Percent);
        var maxX = points.Max(p => p.Percent);
        // The target FS is included in the Y range, so its dashed line always falls inside the
        // plot.
        var minY = Math.Min(points.Min(p => p.FactorOfSafety), lastResult.RequiredFactor);
        var maxY = Math.Max(points.Max(p => p.FactorOfSafety), lastResult.RequiredFactor);
        // The padding is 8% of the span, but at least 0.05. Example: FS values 1.0 to 1.5 with a
        // target of 1.1 give a span of 0.5. The padding of 0.04 is raised to 0.05, so the range
        // becomes 0.95 to 1.55.
        var pad = Math.Max(0.05, (maxY - minY) * 0.08);
        minY -= pad; maxY += pad;
        // A single X value would make X divide by zero, so the range is widened by one on each
        // side.
        if (maxX - minX < 1e-9) { minX -= 1; maxX += 1; }
        // The margins leave 64 pixels on the left for Y labels, 170 on the right for the target
        // label and legend, 40 at the top for the title and 52 at the bottom for tick labels and
        // the axis caption. The plot is never smaller than 50 pixels either way.
        var plot = new Rectangle(area.Left + 64, area.Top + 40, Math.Max(50, area.Width - 64 - 170), Math.Max(50, area.Height - 40 - 52));
        float X(double value) => (float)(plot.Left + (value - minX) / (maxX - minX) * plot.Width);
        // Screen Y grows downward, so values are measured up from the plot's bottom edge.
        float Y(double value) => (float)(plot.Bottom - (value - minY) / (maxY - minY) * plot.Height);
        using var grid = new Pen(Color.FromArgb(225, 225, 225));
        using var axis = new Pen(Color.Gray);
        // Six horizontal gridlines are drawn at each fifth of the Y range, with three-decimal
        // labels.
        for (var i = 0; i <= 5; i++)
        {
            var value = minY + (maxY - minY) * i / 5;
            g.DrawLine(grid, plot.Left, Y(value), plot.Right, Y(value));
            g.DrawString(value.ToString("0.000", System.Globalization.CultureInfo.CurrentCulture), axisFont, Brushes.DimGray, plot.Left - 44, Y(value) - 7);
        }
        foreach (var value in lastResult.Curves.SelectMany(c => c.Points.Select(p => p.Percent)).Distinct())
        {
            g.DrawLine(grid, X(value), plot.Top, X(value), plot.Bottom);
            var label = (value > 0 ? "+" : string.Empty) + value.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) + "%";
            var labelSize = g.MeasureString(label, axisFont);
            g.DrawString(label, axisFont, Brushes.DimGray, X(value) - labelSize.Width / 2, plot.Bottom + 4);
        }
        g.DrawRectangle(axis, plot);
        g.DrawString(U.Pick("Toprak ve deprem % değişimi", "Soil and earthquake % change"), axisFont, Brushes.Black, plot.Left + plot.Width / 2 - 20, plot.Bottom + 22);
        using (var required = new Pen(Color.FromArgb(200, 30, 30), 1.5F) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
        {
            g.DrawLine(required, plot.Left, Y(lastResult.RequiredFactor), plot.Right, Y(lastResult.RequiredFactor));
            g.DrawString(U.Pick("Aranan FS=", "Target FS=") + FormatValue(lastResult.RequiredFactor), axisFont, Brushes.Firebrick, plot.Right + 6, Y(lastResult.RequiredFactor) - 7);
        }
        var ci = 0;
        var legendY = plot.Top;
        foreach (var c in lastResult.Curves)
        {
            // Colors cycle through Palette, so a seventh curve reuses the first color.
            var color = Palette[ci++ % Palette.Length];
            using var pen = new Pen(color, 2F);
            using var brush = new SolidBrush(color);
            // Invalid points are dropped, so a straight segment joins the valid neighbours on
            // either side of a gap.
            var ordered = c.Points.Where(p => p.Valid).OrderBy(p => p.Percent).ToList();
            for (var i = 1; i < ordered.Count; i++)
            {
                g.DrawLine(pen, X(ordered[i - 1].Percent), Y(ordered[i - 1].FactorOfSafety), X(ordered[i].Percent), Y(ordered[i].FactorOfSafety));
            }
            foreach (var p in ordered)
            {
                g.FillEllipse(brush, X(p.Percent) - 3, Y(p.FactorOfSafety) - 3, 6, 6);
            }
            // Legend entries sit to the right of the plot, stacked 18 pixels apart from its top
            // edge.
            g.FillRectangle(brush, plot.Right + 8, legendY + 30, 14, 4);
            g.DrawString(c.Name, axisFont, Brushes.Black, plot.Right + 26, legendY + 24);
            legendY += 18;
        }
    }

    private static readonly Color[] Palette =
    [
        Color.FromArgb(31, 119, 180), Color.FromArgb(214, 39, 40), Color.FromArgb(44, 160, 44),
        Color.FromArgb(255, 127, 14), Color.FromArgb(148, 103, 189), Color.FromArgb(140, 86, 75)
    ];
    /// <summary>
    /// This runs on a thread-pool thread and always analyses the SeismicPlusKv case.
    /// </summary>
    private SensitivityResult ComputeSensitivity() => SensitivityAnalysis.Run(model, search, settings, AnalysisCase.SeismicPlusKv, ReportProgress);

    private void ReportProgress(double fraction, string message)
    {
        // Once the form is disposed, no update is posted. BeginInvoke queues the update without
        // making the worker thread wait for the UI.
        if (IsDisposed)
        {
            return;
        }
        try
        {
            BeginInvoke(new Action(() =>
            {
                // The fraction is scaled to a percent and clamped, so 0.456 becomes 46 and 1.2
                // becomes 100.
                progressBar.Value = Math.Clamp((int)Math.Round(fraction * 100), 0, 100);
                statusLabel.Text = message;
            }));
        }
        catch
        {
            // The dialog may close before an in-flight progress callback reaches the UI thread.
        }
    }
}
