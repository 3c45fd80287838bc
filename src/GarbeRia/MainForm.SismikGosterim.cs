/*
 * Draws seismic spectrum charts into bitmaps and builds a batch comparison of spectrum curves over
 * a user-chosen period range, which is shown in a combo box and a data grid. Both chart methods
 * scale the y axis from the largest finite value among the curves they draw, on a log period axis
 * from 0.01 to 10. The period-range controls are kept consistent by
 * SismikGosterimSecenekleriniGuncelle, checked by AralikAyarlarGecerli and expanded into sorted
 * periods by BuildIntervalPeriods. TopluSpektrumHesabiniGuncelle then stores its outcome in
 * currentResult, and SismikCozumUiGuncelle rebuilds the combo, grid and panels from that shared
 * field.
 */
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Draws the on-screen summary, layered back to front: light-gray layer curves, black
    /// amplitudes, the orange vertical spectrum when locked, red predictions plotted against
    /// Residuals as periods, and the dashed orange elastic floor.
    /// </summary>
    private Bitmap RenderSeismicSummary(Rectangle rect, AnalysisResult3 eq)
    {
        // Each size is at least 1 because a Bitmap cannot be created with zero width or height.
        var bmp = new Bitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height));
        using var g = Graphics.FromImage(bmp); g.Clear(Color.White); g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        // Leaves room for axis labels, with a 50-pixel minimum per side; for example, a 400×300
        // rect gives a plot area at (72,18) sized 302×230.
        var p = new Rectangle(72, 18, Math.Max(50, rect.Width - 98), Math.Max(50, rect.Height - 70));
        using var small = new Font(Lang.Mono(), 8f);
        var allValues = eq.Layers.SelectMany(x => x.Values).Concat(eq.Amplitudes).Concat(eq.Predictions);
        // Vertical values join the scale only when locked, so that the orange curve drawn later
        // stays inside the axes.
        IEnumerable<double> vertical = eq.IsLocked
            ? GenerateSpectrumPoints(eq.Gain, eq.Bias, null).Item2
            : Array.Empty<double>();
        // Non-finite values are dropped so NaN or infinity cannot set the scale, and an empty
        // sequence falls back to 1.0.
        var maximumAcceleration = allValues.Concat(vertical).Concat(GetElasticFloorCurve(eq).Acceleration)
            .Where(double.IsFinite).DefaultIfEmpty(1.0).Max();
        // Adds 8% headroom and rounds up to the next 0.1, with a floor of 0.2; for example, 1.23 ×
        // 1.08 = 1.3284 gives 1.4, and 0.05 gives 0.2.
        var yMax = Math.Max(0.2, Math.Ceiling(maximumAcceleration * 1.08 / 0.1) * 0.1);
        DrawLogAxes(g, p, 0.01, 10.0, yMax, small);
        foreach (var h in eq.Layers) DrawCurve(g, p, eq.Times, h.Values, 0.01, 10.0, yMax, Color.LightGray, .75f, null);
        DrawCurve(g, p, eq.Times, eq.Amplitudes, 0.01, 10.0, yMax, Color.Black, 2.4f, null);
        if (eq.IsLocked)
        {
            var (vp, va) = GenerateSpectrumPoints(eq.Gain, eq.Bias, null);
            DrawCurve(g, p, vp, va, 0.01, 10.0, yMax, Color.DarkOrange, 2f, null);
        }
        // Residuals act as the x values here and also as the periods of the elastic floor curve.
        DrawCurve(g, p, eq.Residuals, eq.Predictions, 0.01, 10.0, yMax, Color.Red, 3f, null);
        var (elasticPeriods, elasticAcceleration) = GetElasticFloorCurve(eq);
        DrawCurve(g, p, elasticPeriods, elasticAcceleration, 0.01, 10.0, yMax, Color.DarkOrange, 2.6f, System.Drawing.Drawing2D.DashStyle.Dash);
        g.DrawString(Lang.T($"{eq.Name} / Zemin: {eq.SampleCount}"), small, Brushes.DimGray, p.Left + 8, p.Top + 8);
        g.DrawString(Lang.T($"Ss = {eq.Thickness:0.000}, S1 = {eq.Depth:0.000}"), small, Brushes.Black, p.Left + 8, p.Top + 25);
        if (eq.IsLocked)
        {
            g.DrawString(Lang.T($"Ssd = {eq.Gain:0.000}, S1d = {eq.Bias:0.000}"), small, Brushes.DarkOrange, p.Left + 8, p.Top + 42);
            g.DrawString(Lang.T($"SDS/SDD = {eq.Tolerance:0.000} / {eq.Scale:0.000}"), small, Brushes.Red, p.Left + 8, p.Top + 59);
        }
        else g.DrawString(Lang.T($"SDS = {eq.Tolerance:0.000}, SD1 = {eq.Scale:0.000}"), small, Brushes.Red, p.Left + 8, p.Top + 42);
        // The formula line sits one 17-pixel row below the last value line, which is lower when
        // the locked branch adds its extra line; it is skipped when the floor curve has fewer than
        // two points.
        if (elasticPeriods.Count > 1) g.DrawString(ElasticFloorFormulaText(eq), small, Brushes.DarkOrange, p.Left + 8, (float)(p.Top + (eq.IsLocked ? 76 : 59)));
        return bmp;
    }

    /// <summary>
    /// Results are ordered by Name and each is mapped through MapDurumu before being formatted with
    /// the table culture.
    /// </summary>
    private List<IReadOnlyList<string>> GetDesignTableRows() => SismikTasarimSpektrumu.TasarimTablosuSatirlari(
        resultsByKey.Values.OrderBy(x => x.Name).Select(MapDurumu), GetTableComputationCulture());

    /// <summary>
    /// Computed afresh on each call; both chart methods call it twice, once for the scale and once
    /// for drawing.
    /// </summary>
    private static (List<double> Periods, List<double> Acceleration) GetElasticFloorCurve(AnalysisResult3 eq) =>
        SismikTasarimSpektrumu.AltSinirEgrisi(
            eq.Residuals, eq.Velocity, eq.Weight, eq.Damping);

    private static string ElasticFloorFormulaText(AnalysisResult3 eq) =>
        Lang.T("Alt sınır oranı (%): " + SismikTasarimSpektrumu.OranYuzdesi(eq.Velocity, GetTableComputationCulture()));
    /// <summary>
    /// Draws the fixed 1200×760 report chart. Unlike the summary, it never draws the vertical
    /// spectrum or the locked-only values, and it places its title above the plot area.
    /// </summary>
    private Bitmap CreateReportChart(AnalysisResult3 eq)
    {
        var rect = new Rectangle(0, 0, 1200, 760);
        var bmp = new Bitmap(rect.Width, rect.Height);
        using var g = Graphics.FromImage(bmp); g.Clear(Color.White); g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        var p = new Rectangle(90, 55, 1060, 630);
        using var small = new Font(Lang.Mono(), 10f);
        using var title = new Font(Lang.Mono(), 12f, FontStyle.Bold);
        var allValues = eq.Layers.SelectMany(x => x.Values)
            .Concat(eq.Amplitudes)
            .Concat(eq.Predictions)
            .Concat(GetElasticFloorCurve(eq).Acceleration);
        // Uses the same scaling rule as the summary, but without vertical-spectrum values in the
        // maximum.
        var maximumAcceleration = allValues.Where(double.IsFinite).DefaultIfEmpty(1.0).Max();
        var yMax = Math.Max(0.2, Math.Ceiling(maximumAcceleration * 1.08 / 0.1) * 0.1);
        DrawLogAxes(g, p, 0.01, 10.0, yMax, small);
        foreach (var h in eq.Layers) DrawCurve(g, p, eq.Times, h.Values, 0.01, 10.0, yMax, Color.LightGray, .8f, null);
        DrawCurve(g, p, eq.Times, eq.Amplitudes, 0.01, 10.0, yMax, Color.Black, 2.5f, null);
        DrawCurve(g, p, eq.Residuals, eq.Predictions, 0.01, 10.0, yMax, Color.Red, 3.2f, null);
        var (elasticPeriods, elasticAcceleration) = GetElasticFloorCurve(eq);
        DrawCurve(g, p, elasticPeriods, elasticAcceleration, 0.01, 10.0, yMax, Color.DarkOrange, 2.8f, System.Drawing.Drawing2D.DashStyle.Dash);
        g.DrawString(Lang.T($"{eq.Name} / Zemin: {eq.SampleCount} İvme spektrumu: {eq.Amplitude:0.000} (SRSS pikselleri birlikte görüntülenir.)"), title, Brushes.Black, p.Left, 8);
        g.DrawString(Lang.T("TBDY 2018, Pix Mapper"), small, Brushes.DimGray, p.Left + 12, p.Top + 10);
        g.DrawString(Lang.T("Yatay"), small, Brushes.Black, p.Left + 145, p.Top + 10);
        g.DrawString(Lang.T($"SDS = {eq.Tolerance:0.000}, SD1 = {eq.Scale:0.000}"), small, Brushes.Red, p.Left + 330, p.Top + 10);
        if (elasticPeriods.Count > 1) g.DrawString(ElasticFloorFormulaText(eq), small, Brushes.DarkOrange, p.Left + 12, p.Top + 32);
        return bmp;
    }

    private Bitmap RenderSelectedSpectrumReportChart()
    {
        var eq = GetActiveDesign();
        // With no active design, a blank bitmap of the report size is returned, so callers always
        // receive an image of the same dimensions.
        return eq is not null ? CreateReportChart(eq) : new Bitmap(1200, 760);
    }

    /// <summary>
    /// Handles a change of earthquake selection by discarding the batch result and refreshing
    /// controls and output.
    /// </summary>
    private void OnSismikDepremSecimiDegisti(object? sender, EventArgs e)
    {
        // SismikGosterimSecenekleriniGuncelle sets IsProjectOpen while it changes control values,
        // so selection events raised during that window return here.
        if (isLoading || IsProjectOpen)
        {
            return;
        }
        // Only clears the stale result; nothing in this handler recomputes it, so the grid shows
        // empty afterwards.
        currentResult = null;
        SismikGosterimSecenekleriniGuncelle();
        SismikCozumUiGuncelle();
    }

    /// <summary>
    /// Enables the range inputs only while the check box is ticked, and caps the start and end
    /// inputs at the deepest layer bottom.
    /// </summary>
    private void SismikGosterimSecenekleriniGuncelle()
    {
        if (PrintSheetShowCheck is null)
        {
            return;
        }
        bool secili = PrintSheetShowCheck.Checked;
        sismikPeriyotMinNud.Enabled = secili;
        PrintSheetOffsetInput.Enabled = secili;
        PrintSheetIndexInput.Enabled = secili;
        PrintSheetIndexLabel.Enabled = secili;
        PrintSheetSpanLabel.Enabled = secili;
        PrintSheetOffsetLabel.Enabled = secili;

        if (Layers.Count > 0)
        {
            // The last entry in Layers supplies the upper bound, and negative depths are treated
            // as 0.
            double maksimumPeriyot = Math.Max(0.0, Layers[Layers.Count - 1].GetBottomDepth());
            // Rounds up to the next hundredth with a minimum of 1.0; for example, 3.141 becomes
            // 3.15 and 0.4 becomes 1.0.
            decimal ust = (decimal)Math.Max(1.0, Math.Ceiling(maksimumPeriyot * 100.0) / 100.0);
            // Raised while the values change so the selection handler ignores the resulting
            // events; finally resets the flag even if an assignment throws.
            IsProjectOpen = true;
            try
            {
                sismikPeriyotMinNud.Maximum = ust;
                PrintSheetOffsetInput.Maximum = ust;
                if (sismikPeriyotMinNud.Value > ust)
                {
                    sismikPeriyotMinNud.Value = ust;
                }
                if (PrintSheetOffsetInput.Value > ust)
                {
                    PrintSheetOffsetInput.Value = ust;
                }
                // When the end does not exceed the start but deeper periods exist, the end moves
                // to the full depth; for example, start 2, end 1.5 and depth 3.141 set the end to
                // 3.141, which stays under the 3.15 maximum.
                if (secili && PrintSheetOffsetInput.Value <= sismikPeriyotMinNud.Value && maksimumPeriyot > (double)sismikPeriyotMinNud.Value)
                {
                    PrintSheetOffsetInput.Value = (decimal)maksimumPeriyot;
                }
            }
            finally
            {
                IsProjectOpen = false;
            }
        }
        PrintSheetLimitLabel.ForeColor = (secili ? Color.FromArgb(45, 90, 130) : Color.DimGray);
    }

    /// <summary>
    /// Returns true when the range option is off or there are no layers. Otherwise the checks run
    /// in order with a 1e-9 tolerance and only the first failure is reported. For example, start 0
    /// and end 0 fail the end-greater-than-start check. When kullaniciyaBildir is set, a warning is
    /// shown and the general print tab is selected.
    /// </summary>
    private bool AralikAyarlarGecerli(bool kullaniciyaBildir)
    {
        if (PrintSheetShowCheck is null || !PrintSheetShowCheck.Checked)
        {
            return true;
        }

        if (Layers.Count == 0)
        {
            return true;
        }

        double maksimumPeriyot = Layers[Layers.Count - 1].GetBottomDepth();
        double baslangic = (double)sismikPeriyotMinNud.Value;
        double bitis = (double)PrintSheetOffsetInput.Value;
        double adim = (double)PrintSheetIndexInput.Value;
        string? sorun = null;
        if (baslangic < -1e-09 || baslangic > maksimumPeriyot + 1e-09)
        {
            sorun =
                $"Başlangıç periyodu, seçili bbox içindeki mevcut periyot aralığı dışında. Uygun aralık: 0.00 ile {maksimumPeriyot:0.00} sn arasında.";
        }
        else if (bitis <= baslangic + 1e-09)
        {
            sorun =
                "Bitiş periyodu, başlangıç periyodundan büyük olmalıdır.";
        }
        else if (bitis > maksimumPeriyot + 1e-09)
        {
            sorun =
                $"Bitiş periyodu, seçili bbox içindeki mevcut periyot aralığı dışında. Uygun aralık: 0.00 ile {maksimumPeriyot:0.00} sn arasında.";
        }
        else if (adim <= 0)
        {
            sorun =
                "Sıklaştırılmış arakesit adımı 0,00 olamaz.";
        }
        if (sorun is null)
        {
            return true;
        }
        if (kullaniciyaBildir)
        {
            MessageDialogs.ShowMessage(this, Lang.T(sorun), Lang.T("Deprem Tasarım Spektrumu"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            mainTabs2.SelectedTab = PrintGeneralTab;
        }

        return false;
    }

    /// <summary>
    /// Returns an empty set when the option is off or the settings are invalid. Otherwise it
    /// returns start, each step below end, and end, all rounded to six decimals; the SortedSet
    /// removes duplicates. For example, start 0, end 1 and step 0.3 give {0, 0.3, 0.6, 0.9, 1}.
    /// </summary>
    private SortedSet<double> BuildIntervalPeriods(double maksimumPeriyot)
    {
        var result = new SortedSet<double>();
        if (PrintSheetShowCheck is null || !PrintSheetShowCheck.Checked)
        {
            return result;
        }
        if (!AralikAyarlarGecerli(false)) return result;
        double baslangic = Math.Clamp((double)sismikPeriyotMinNud.Value, 0.0, maksimumPeriyot);
        double bitis = Math.Clamp((double)PrintSheetOffsetInput.Value, baslangic, maksimumPeriyot);
        // A step below 0.01 is raised to 0.01, so the loop always advances.
        double adim = Math.Max(0.01, (double)PrintSheetIndexInput.Value);

        result.Add(RoundSixDecimals(baslangic));
        // Caps the loop at 10000 iterations; for example, 0 to 1 with step 0.3 gives floor(3.33) +
        // 1 = 4.
        int adetLimiti = (int)Math.Min(10000, Math.Floor((bitis - baslangic) / adim) + 1);
        for (int i = 1; i <= adetLimiti; i++)
        {
            double periyot = baslangic + i * adim;
            // The 1e-8 tolerance keeps a point that almost equals end from being added alongside
            // end.
            if (periyot >= bitis - 1e-08)
            {
                break;
            }
            result.Add(RoundSixDecimals(periyot));
        }
        result.Add(RoundSixDecimals(bitis));
        return result;
    }

    /// <summary>
    /// For each group, the curves at the start period and at the full depth act as references.
    /// Every sample period's curve is compared point by point with both, and the largest absolute
    /// difference times 100 is recorded. A group missing any sample curve is left out entirely, and
    /// currentResult stays null unless at least one group succeeds.
    /// </summary>
    private void TopluSpektrumHesabiniGuncelle()
    {
        currentResult = null;
        if (PrintSheetShowCheck is null || !PrintSheetShowCheck.Checked || groupsByName.Count == 0)
        {
            return;
        }
        if (Layers.Count == 0 || !AralikAyarlarGecerli(false))
        {
            return;
        }

        double maksimumPeriyot = Layers[Layers.Count - 1].GetBottomDepth();
        var userPeriods = BuildIntervalPeriods(maksimumPeriyot);
        if (userPeriods.Count == 0)
        {
            return;
        }

        var result = new ActiveSelection
        {
            MinValue = (double)sismikPeriyotMinNud.Value,
            MaxValue = (double)PrintSheetOffsetInput.Value,
            AverageValue = (double)PrintSheetIndexInput.Value,
            Samples = userPeriods.ToList()
        };
        // Rounded to six decimals, the same way BuildIntervalPeriods rounds the sample periods.
        result.Threshold = RoundSixDecimals(maksimumPeriyot);

        foreach (var grup in groupsByName.Values.OrderBy(x => x.Title))
        {
            var userCurves = new List<double>(result.Samples.Count);
            var designCurves = new List<double>(result.Samples.Count);
            bool curveFound = true;
            if (TryGetSpectrumCurve(grup, result.MinValue, out var startCurve) && startCurve is not null
                && TryGetSpectrumCurve(grup, result.Threshold, out var endCurve) && endCurve is not null)
            {
                IReadOnlyList<double> designReference = startCurve.Pressures;
                IReadOnlyList<double> userReference = endCurve.Pressures;
                foreach (double period in result.Samples)
                {
                    if (!TryGetSpectrumCurve(grup, period, out var periodCurve) || periodCurve is null)
                    {
                        curveFound = false;
                        break;
                    }
                    // Only the common prefix is compared; for example, 5 points against a 3-point
                    // reference use the first 3.
                    int n = Math.Min(periodCurve.Pressures.Count, userReference.Count);
                    double userMax = 0;
                    for (int i = 0; i < n; i++)
                    {
                        userMax = Math.Max(userMax, Math.Abs(periodCurve.Pressures[i] - userReference[i]) * 100.0);
                    }
                    userCurves.Add(userMax);
                    int dn = Math.Min(periodCurve.Pressures.Count, designReference.Count);
                    double designMax = 0;
                    for (int i = 0; i < dn; i++)
                    {
                        designMax = Math.Max(designMax, Math.Abs(periodCurve.Pressures[i] - designReference[i]) * 100.0);
                    }
                    designCurves.Add(designMax);
                }

                if (curveFound)
                {
                    // Keyed by Description, so groups sharing a Description overwrite each other
                    // and the last one in Title order remains.
                    result.SamplesByName[grup.Description] = userCurves;
                    result.ResidualsByName[grup.Description] = designCurves;
                }
            }
        }
        if (result.SamplesByName.Count == 0)
        {
            return;
        }
        result.Count = result.SamplesByName.Count;
        // The grid reads these lists in the order Highs, Residuals, Peaks, Lows, which matches its
        // average, maximum, design-average and design-maximum columns.
        result.Highs.AddRange(AverageCurve(result.SamplesByName.Values, result.Samples.Count));
        result.Peaks.AddRange(AverageCurve(result.ResidualsByName.Values, result.Samples.Count));
        result.Residuals.AddRange(MaxCurve(result.SamplesByName.Values, result.Samples.Count));
        result.Lows.AddRange(MaxCurve(result.ResidualsByName.Values, result.Samples.Count));
        currentResult = result;
    }

    /// <summary>
    /// For each index, averages the finite values of the curves long enough to have one, or gives
    /// NaN when none do; for example, 2, NaN and 4 give 3. The curves are materialized so they are
    /// enumerated once.
    /// </summary>
    private static List<double> AverageCurve(IEnumerable<List<double>> curves, int count)
    {
        var result = new List<double>(Math.Max(0, count));
        var materialized = curves.ToList();
        for (int i = 0; i < count; i++)
        {
            double sum = 0;
            int n = 0;
            foreach (var curve in materialized)
            {
                if (i < curve.Count && double.IsFinite(curve[i]))
                {
                    sum += curve[i];
                    n++;
                }
            }
            result.Add(n > 0 ? sum / n : double.NaN);
        }
        return result;
    }

    /// <summary>
    /// For each index, takes the largest value among curves long enough to have one, without
    /// filtering non-finite values, and gives 0 when no curve reaches that index.
    /// </summary>
    private static List<double> MaxCurve(IEnumerable<List<double>> curves, int count)
    { var result = new List<double>(Math.Max(0, count)); var materialized = curves.ToList(); for (int i = 0; i < count; i++) { var max = materialized.Where(x => i < x.Count).Select(x => x[i]).DefaultIfEmpty(0).Max(); result.Add(max); } return result; }

    /// <summary>
    /// Tries an exact key match first, then the nearest key within 2e-5. An empty SampleSets yields
    /// a default pair whose null Value makes the lookup fail; each fallback sorts every key.
    /// </summary>
    private static bool TryGetSpectrumCurve(AnalysisResult5 reference, double period, out SoilLayer? point)
    { if (reference.SampleSets.TryGetValue(period, out point)) return true; var nearest = reference.SampleSets.OrderBy(x => Math.Abs(x.Key - period)).FirstOrDefault(); if (nearest.Value is not null && Math.Abs(nearest.Key - period) <= 2e-05) { point = nearest.Value; return true; } point = null; return false; }

    /// <summary>
    /// Rebuilds the combo from currentResult, keeping the previous selection if it is still present
    /// and otherwise choosing the first item. The subtitle is only rewritten when a result exists.
    /// </summary>
    private void SismikCozumUiGuncelle()
    {
        if (PrintSheetViewCombo is null || PrintSheetDataGrid is null)
        {
            return;
        }
        string? onceki = PrintSheetViewCombo.SelectedItem?.ToString();
        // BeginUpdate and EndUpdate bracket the rebuild, and finally ends the update even if
        // filling throws.
        PrintSheetViewCombo.BeginUpdate();
        try
        {
            PrintSheetViewCombo.Items.Clear();
            if (currentResult != null)
            {
                foreach (string ad in currentResult.SamplesByName.Keys.OrderBy(x => x))
                {
                    PrintSheetViewCombo.Items.Add(ad);
                }
            }
            if (onceki != null && PrintSheetViewCombo.Items.Contains(onceki))
            {
                PrintSheetViewCombo.SelectedItem = onceki;
            }
            else if (PrintSheetViewCombo.Items.Count > 0)
            {
                PrintSheetViewCombo.SelectedIndex = 0;
            }
        }
        finally
        {
            PrintSheetViewCombo.EndUpdate();
        }
        SismikSonucTablosunuDoldur();
        if (currentResult != null)
        {
            PrintSheetSubLabel.Text = Lang.T($"{currentResult.SamplesByName.Count} kayıt, periyot aralığı {currentResult.MinValue:0.000} - {currentResult.MaxValue:0.000} sn, adım {currentResult.AverageValue:0.000} sn");
        }
        PrintSheetBodyPanel?.Invalidate();
        PrintSheetSidePanel?.Invalidate();
        PrintSheetFooterPanel?.Invalidate();
    }

    /// <summary>
    /// Builds one column per record name, in sorted order, followed by four aggregate columns, and
    /// adds one row per sample period; a record shorter than the row index shows "-".
    /// </summary>
    private void SismikSonucTablosunuDoldur()
    {
        PrintSheetDataGrid.Columns.Clear();
        PrintSheetDataGrid.Rows.Clear();
        if (currentResult == null)
        {
            return;
        }
        var culture = GetTableComputationCulture();
        PrintSheetDataGrid.Columns.Add("periyot", "Periyot (sn)");
        var adlar = currentResult.SamplesByName.Keys.OrderBy(x => x).ToList();
        for (int i = 0; i < adlar.Count; i++)
        {
            PrintSheetDataGrid.Columns.Add($"kayit{i + 1}", adlar[i] + " (%)");
        }
        PrintSheetDataGrid.Columns.Add("ortalama", $"Ortalama ({currentResult.Count} kayıt) (%)");
        PrintSheetDataGrid.Columns.Add("maksimum", "Maksimum (%)");
        PrintSheetDataGrid.Columns.Add("tasarimOrtalama", "Tasarım ortalama (%)");
        PrintSheetDataGrid.Columns.Add("tasarimMaksimum", "Tasarım maksimum (%)");
        for (int satir = 0; satir < currentResult.Samples.Count; satir++)
        {
            var hucreler = new List<object> { currentResult.Samples[satir].ToString("0.00", culture) };
            foreach (string ad in adlar)
            {
                var degerler = currentResult.SamplesByName[ad];
                hucreler.Add(satir < degerler.Count ? degerler[satir].ToString("0.00", culture) : "-");
            }
            hucreler.Add(DrawLayerChart(currentResult.Highs, satir));
            hucreler.Add(DrawLayerChart(currentResult.Residuals, satir));
            hucreler.Add(DrawLayerChart(currentResult.Peaks, satir));
            hucreler.Add(DrawLayerChart(currentResult.Lows, satir));
            PrintSheetDataGrid.Rows.Add(hucreler.ToArray());
        }
    }

    /// <summary>
    /// Returns "-" for an index past the end or for a NaN or infinite value, which AverageCurve
    /// produces when no curve had a finite value at that index.
    /// </summary>
    private static string DrawLayerChart(IReadOnlyList<double> values, int index)
    {
        if (index >= values.Count || !double.IsFinite(values[index]))
        {
            return "-";
        }
        return values[index].ToString("0.00", GetTableComputationCulture());
    }

    private void SismikGrafikPaneliniYenile(object? sender, EventArgs e)
    {
        PrintSheetBodyPanel?.Invalidate();
    }
}
