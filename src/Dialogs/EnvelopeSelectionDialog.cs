/*
 * Runs an envelope selection on the samples the user checks and lets the user pick one resulting
 * band to return to the caller. Clicking Compute runs Hesapla, which reads the checked rows and
 * the option controls and runs PortfolioSelector.SelectPortfolio on a worker thread. Its results
 * are mapped back to full sample indices and stored in result, and then SonucuGoster fills both
 * grids and the status line, builds Summary and repaints the chart. Choosing a row in the results
 * grid (SeciliSatir) changes selectedBand, which the Paint handler draws. Apply (Uygula) copies
 * that band into SelectedIndices and closes the dialog with OK. Nothing is drawn or applied before
 * a compute has succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarbeRia;

namespace Dialogs;

/// <summary>
/// Modal dialog that runs the envelope selection on the checked samples, lists the resulting bands
/// and draws the chosen one. Row i of gridSamples always stands for points[i], because the
/// constructor adds rows in list order and users cannot add or delete rows.
/// </summary>
internal sealed class EnvelopeSelectionDialog : Form
{
    /// <summary>
    /// The caller's list is kept by reference, and Hesapla writes edited names back into its sample
    /// objects, so the caller sees those edits.
    /// </summary>
    private readonly List<Bounds> points;
    /// <summary>
    /// These are the frequencies along the chart's x axis, drawn on a log scale. Drawing needs at
    /// least two of them.
    /// </summary>
    private readonly double[] leftBound;
    /// <summary>
    /// This array is passed to the selection run as it is. The chart draws it twice: unscaled as a
    /// dashed line and multiplied by downVelocity as a red line.
    /// </summary>
    private readonly double[] rightBound;
    /// <summary>
    /// This value reaches the selection run as Options.LineSpacing, and it scales rightBound for
    /// the red chart curve.
    /// </summary>
    private readonly double downVelocity;
    private readonly bool isRayleigh;
    /// <summary>
    /// This holds the latest successful compute, already mapped to full sample indices. It is null
    /// until the first success, and a failed run leaves it unchanged.
    /// </summary>
    private Dataset? result;
    /// <summary>
    /// This is the band that the chart draws and that Apply returns. Each compute resets it to
    /// result.Primary, and choosing a row in the results grid changes it.
    /// </summary>
    private Statistics? selectedBand;
    private IContainer? components;
    /// <summary>
    /// These controls are created in InitializeComponent, which the constructor calls before it
    /// touches any of them, so the null-forgiving initializers are never observed.
    /// </summary>
    private Label labelFileName = null!;
    private FlowLayoutPanel flowOptions = null!;
    private Label labelBestModelIndex = null!;
    private NumericUpDown numericBestModelIndex = null!;
    private CheckBox checkBoxAveraging = null!;
    private NumericUpDown numericBinCount = null!;
    private CheckBox checkBoxFinalSelection = null!;
    private NumericUpDown numericLowerBound = null!;
    private Label labelAlso = null!;
    private NumericUpDown numericUpperBound = null!;
    private CheckBox checkBoxMaxStDev = null!;
    private NumericUpDown numericMaxStDev = null!;
    private CheckBox checkBoxCoverage = null!;
    private NumericUpDown numericSlopeDeviation = null!;
    private Label labelSmoothCoefficient = null!;
    private NumericUpDown numericSmoothCoefficient = null!;
    private Button buttonCompute = null!;
    private SplitContainer splitMain = null!;
    private GroupBox groupSamples = null!;
    private DataGridView gridSamples = null!;
    private DataGridViewCheckBoxColumn columnUsed = null!;
    private DataGridViewTextBoxColumn columnValue = null!;
    private DataGridViewTextBoxColumn columnName = null!;
    private DataGridViewTextBoxColumn columnWeight = null!;
    private DataGridViewTextBoxColumn columnRms = null!;
    private DataGridViewTextBoxColumn columnMode = null!;
    private SplitContainer splitResults = null!;
    private GroupBox groupResults = null!;
    private DataGridView gridResults = null!;
    private DataGridViewTextBoxColumn columnRange = null!;
    private DataGridViewTextBoxColumn columnAlt = null!;
    private DataGridViewTextBoxColumn columnModeCount = null!;
    private DataGridViewTextBoxColumn columnTypes = null!;
    private GroupBox groupChart = null!;
    private Panel panelChart = null!;
    private TableLayoutPanel layoutBottom = null!;
    private Label labelStatus = null!;
    private Button buttonApply = null!;
    private Button buttonClose = null!;

    /// <summary>
    /// This stays empty until Apply is clicked. It then holds the chosen band's sample indices in
    /// ascending order.
    /// </summary>
    public int[] SelectedIndices { get; private set; } = Array.Empty<int>();

    /// <summary>
    /// Each compute that yields a Primary band rebuilds this, and a compute without one sets it to
    /// empty. Applying a band other than Primary appends a line naming that band.
    /// </summary>
    public string Summary { get; private set; } = "";

    /// <summary>Each sample's fit measure from the selection run, indexed like the samples.</summary>
    public double[] Scores() => result?.Samples ?? Array.Empty<double>();

    /// <summary>
    /// A new array is built on every read, in the same order as the samples.
    /// </summary>
    public string[] SampleNames => points.Select(point => point.Subtitle).ToArray();

    /// <summary>
    /// The arrays are stored by reference, not copied. One row per sample is added with Used
    /// checked and dashes in the three result columns until a compute fills them. Lang.Register is
    /// called last, after every text has been set.
    /// </summary>
    public EnvelopeSelectionDialog(List<Bounds> points, double[] leftBound, double[] rightBound,
        double downVelocity, bool isRayleigh, string fileName)
    {
        this.points = points;
        this.leftBound = leftBound;
        this.rightBound = rightBound;
        this.downVelocity = downVelocity;
        this.isRayleigh = isRayleigh;
        InitializeComponent();
        Text = Lang.T("seismic.title");
        labelFileName.Text = Lang.T((isRayleigh ? "seismic.rayleigh" : "seismic.love") + " · " + fileName + "  (GeoPlot)");
        checkBoxAveraging.Text = Lang.T("seismic.best_deviation");
        checkBoxFinalSelection.Text = Lang.T("seismic.low_bound");
        checkBoxMaxStDev.Text = Lang.T("seismic.high_bound");
        checkBoxCoverage.Text = Lang.T("seismic.slope_deviation");
        buttonCompute.Text = Lang.T("seismic.compute");
        labelSmoothCoefficient.Text = Lang.T("seismic.smoothing");
        columnUsed.HeaderText = Lang.T("seismic.col_used");
        columnValue.HeaderText = Lang.T(isRayleigh ? "seismic.col_c" : "seismic.col_q");
        columnName.HeaderText = Lang.T("seismic.col_n");
        columnRms.HeaderText = Lang.T("seismic.col_max");
        columnMode.HeaderText = Lang.T("seismic.col_min");
        for (var i = 0; i < points.Count; i++)
        {
            gridSamples.Rows.Add(true, points[i].Title, points[i].Subtitle, "—", "—", "—");
        }

        columnRange.HeaderText = Lang.T("seismic.full_interval");
        columnModeCount.HeaderText = Lang.T("seismic.col_rms");
        columnTypes.HeaderText = Lang.T("seismic.col_selected");
        groupResults.Text = Lang.T("seismic.rejected_points");
        groupChart.Text = Lang.T("seismic.curve");
        groupSamples.Text = Lang.T(isRayleigh ? "seismic.c_axis_to_hz" : "seismic.q_axis_to_hz");
        labelStatus.Text = Lang.T($"{points.Count} örnek yüklendi — HESAPLA'ya basın");
        buttonApply.Text = Lang.T("seismic.apply");
        buttonClose.Text = Lang.T("buttons.close");
        Lang.Register(this);
    }

    /// <summary>
    /// This is async void because it is a Click handler. An exception from SelectPortfolio is
    /// rethrown at the await and caught below. The code after the await runs back on the UI thread,
    /// so it can touch the controls directly.
    /// </summary>
    private async void Hesapla(object? sender, EventArgs e)
    {
        // Commits a pending checkbox edit first, otherwise the Used cell still holds its old
        // value.
        gridSamples.EndEdit();
        // The loop ascends, so aktif lists checked sample indices in ascending order. BandiEsle
        // and the remapping loop depend on position i in aktif matching position i in the result.
        var aktif = new List<int>();
        for (var i = 0; i < points.Count; i++)
        {
            // Cells are looked up by the column Name values set in InitializeComponent, so
            // renaming a column there breaks these lookups. Edited names are written back into the
            // shared sample objects here, so SampleNames reflects edits only after a compute.
            points[i].Subtitle = Convert.ToString(gridSamples.Rows[i].Cells["dataGridViewTextBoxColumn6"].Value)?.Trim() ?? "";
            if (Convert.ToBoolean(gridSamples.Rows[i].Cells["seismicColUsed"].Value ?? false))
            {
                aktif.Add(i);
            }
        }

        // The options are read once, and the same object is passed to the run and to the report.
        // Changing the controls while the run is busy therefore has no effect on this result.
        var opsiyonlar = SecenekleriOku();
        // The minimum comes from numericBestModelIndex, which ranges from 2 to 200. With fewer
        // checked samples nothing is computed and the previous result stays.
        if (aktif.Count < opsiyonlar.ColumnWidth)
        {
            labelStatus.ForeColor = Color.Firebrick;
            labelStatus.Text = Lang.T($"Seçili örnek: {aktif.Count} — en az {opsiyonlar.ColumnWidth} örnek kullanılmalı");
            return;
        }

        // Disabling Compute prevents overlapping runs. Apply stays off until a new result has been
        // shown.
        buttonCompute.Enabled = false;
        buttonApply.Enabled = false;
        labelStatus.ForeColor = Color.DimGray;
        labelStatus.Text = Lang.T($"Hesaplanıyor… {aktif.Count}/{opsiyonlar.ColumnWidth}  (model yaşı = {opsiyonlar.MaxLength:0.####} yıl)");
        // The list is built in aktif order, so the selector's position i is sample aktif[i].
        var secilenPuanlar = aktif.Select(idx => points[idx]).ToList();
        Dataset sonuc;
        try
        {
            // Runs off the UI thread. Every per-sample array in the result is indexed by position
            // within aktif, not by sample index.
            sonuc = await Task.Run(() => PortfolioSelector.SelectPortfolio(secilenPuanlar, rightBound, opsiyonlar, CancellationToken.None));
        }
        catch (Exception ex)
        {
            // Only Compute is re-enabled here. Apply stays off, and the earlier result and
            // selectedBand remain, until a later compute succeeds.
            buttonCompute.Enabled = true;
            labelStatus.ForeColor = Color.Firebrick;
            labelStatus.Text = Lang.T("Hesaplama başarısız: ") + ex.Message;
            return;
        }

        buttonCompute.Enabled = true;
        // Maps the compacted results back to full sample indices. For aktif = [0, 2, 5],
        // sonuc.Weights[1] lands in tamDalga[2]. Unchecked samples keep NaN, which ham shows as
        // "—".
        var tamDalga = new double[points.Count];
        var t_rms = new double[points.Count];
        var modlar = new string[points.Count];
        var secilenler = new bool[points.Count];
        for (var i = 0; i < points.Count; i++)
        {
            tamDalga[i] = double.NaN;
            t_rms[i] = double.NaN;
            modlar[i] = Lang.T("seismic.not_used");
        }
        // Each per-sample array in sonuc must hold at least aktif.Count entries, one for each
        // position in the list that was passed in.
        for (var i = 0; i < aktif.Count; i++)
        {
            tamDalga[aktif[i]] = sonuc.Weights[i];
            t_rms[aktif[i]] = sonuc.Samples[i];
            modlar[aktif[i]] = sonuc.Labels[i];
            secilenler[aktif[i]] = sonuc.Flags[i];
        }

        // The bands are rebuilt in full index space. The scalar fields are copied unchanged.
        var yeniSonuc = new Dataset
        {
            Primary = BandiEsle(sonuc.Primary, aktif)!,
            Secondary = BandiEsle(sonuc.Secondary, aktif)!,
            Items = sonuc.Items.Select(band => BandiEsle(band, aktif)!).ToList(),
            Weights = tamDalga,
            Samples = t_rms,
            Flags = secilenler,
            Labels = modlar,
            IsEnabled = sonuc.IsEnabled,
            IsReady = sonuc.IsReady,
            Threshold = sonuc.Threshold,
            Timestamp = sonuc.Timestamp,
            Ratio = sonuc.Ratio,
            Title = sonuc.Title,
        };
        // This must be assigned before SonucuGoster is called, because SonucuGoster reads result
        // without a null check.
        result = yeniSonuc;
        SonucuGoster(opsiyonlar);
    }

    /// <summary>
    /// Bucket entries are positions in the active list. They are translated to sample indices and
    /// sorted, so SelectedIndices and the grid highlighting use the same index space. For aktif =
    /// [0, 2, 5], Buckets [2, 0] becomes [0, 5]. A null band yields null, so Primary and Secondary
    /// may still be null after the null-forgiving assignments above.
    /// </summary>
    private static Statistics? BandiEsle(Statistics? band, List<int> aktif)
    {
        if (band == null)
        {
            return null;
        }
        return new Statistics
        {
            Buckets = band.Buckets.Select(index => aktif[index]).OrderBy(index => index).ToArray(),
            Total = band.Total,
            Weight = band.Weight,
            BaseValue = band.BaseValue,
            Exponent = band.Exponent,
            Capacity = band.Capacity,
            Lookup = band.Lookup,
        };
    }

    /// <summary>
    /// Unchecked options become 0, null or false. Coverage selection also needs a slope above 0.
    /// Epsilon turns the percent box into a fraction, so 1.0 becomes 0.01.
    /// </summary>
    private Options SecenekleriOku()
    {
        // With the default control values this gives ColumnWidth 11, Decimals 3, ShowHeader true,
        // Threshold 0.5, Multiplier 2.0, Cutoff null, AutoScale true, Epsilon 0.01 and MaxLength
        // 10. downVelocity is the only value that does not come from a control, and Padding is
        // always 5. Threshold and Multiplier are read even when ShowHeader is false.
        return new Options
        {
            ColumnWidth = (int)numericBestModelIndex.Value,
            LineSpacing = downVelocity,
            Decimals = checkBoxAveraging.Checked ? (int)numericBinCount.Value : 0,
            ShowHeader = checkBoxFinalSelection.Checked,
            Threshold = (double)numericLowerBound.Value,
            Multiplier = (double)numericUpperBound.Value,
            Cutoff = checkBoxMaxStDev.Checked ? (double)numericMaxStDev.Value : null,
            AutoScale = checkBoxCoverage.Checked && numericSlopeDeviation.Value > 0,
            Epsilon = (double)numericSlopeDeviation.Value / 100.0,
            MaxLength = (double)numericSmoothCoefficient.Value,
            Padding = 5,
        };
    }

    /// <summary>
    /// Precondition: result is not null. Every array in it has points.Count entries, so row i can
    /// be read with index i.
    /// </summary>
    private void SonucuGoster(Options opsiyonlar)
    {
        var sonuc = result!;
        // These are the Primary band's members as full sample indices. The set is empty when there
        // is no Primary.
        var curveDataPoints = new HashSet<int>(sonuc.Primary?.Buckets ?? Array.Empty<int>());
        for (var i = 0; i < points.Count; i++)
        {
            var row = gridSamples.Rows[i];
            // Unchecked samples hold NaN, so ham prints "—" for them.
            row.Cells["seismicColTamDalga"].Value = ham(sonuc.Weights[i], "0.####");
            row.Cells["seismicColRms"].Value = ham(sonuc.Samples[i], "0.00");
            row.Cells["seismicColMode"].Value = curveDataPoints.Contains(i)
                ? Lang.T("seismic.mode_curve")
                : (sonuc.Labels[i].Length > 0 ? sonuc.Labels[i] : "—");
            // Primary members get a light green row, other samples with a label get light gray,
            // and the rest get white.
            row.DefaultCellStyle.BackColor = curveDataPoints.Contains(i)
                ? Color.FromArgb(226, 244, 226)
                : (sonuc.Labels[i].Length > 0 ? Color.FromArgb(245, 245, 245) : Color.White);
        }

        // The row order is Primary, then Secondary only when its buckets differ from Primary's,
        // then Items. SeciliSatir rebuilds the same list to map a row index to a band, so both
        // places must keep this order and this condition.
        gridResults.Rows.Clear();
        // When there is no Primary, the results grid stays empty even if Items holds bands.
        if (sonuc.Primary != null)
        {
            gridResults.Rows.Add(Lang.T("seismic.solid"), tiplerOzeti(sonuc.Primary), ham(sonuc.Primary.BaseValue, "0.00"), modOzeti(sonuc.Primary));
            if (sonuc.Secondary != null && !sonuc.Secondary.Buckets.SequenceEqual(sonuc.Primary.Buckets))
            {
                gridResults.Rows.Add(Lang.T("seismic.full"), tiplerOzeti(sonuc.Secondary), ham(sonuc.Secondary.BaseValue, "0.00"), modOzeti(sonuc.Secondary));
            }
            var k = 1;
            foreach (var interval in sonuc.Items)
            {
                // Items rows are numbered from 1. Each row's cells are the label, the ratio
                // summary, the base value and the mode counts, in the order of the four columns.
                gridResults.Rows.Add(Lang.T($"Aralık {k++}"), tiplerOzeti(interval), ham(interval.BaseValue, "0.00"), modOzeti(interval));
            }
        }

        // This is set after the rows are added, because adding rows can raise SelectionChanged and
        // point selectedBand at another band. The reset makes Primary the band after every
        // compute.
        selectedBand = sonuc.Primary;
        // Apply is enabled only when there is a band to return.
        buttonApply.Enabled = sonuc.Primary != null;
        // Red means no band, green means IsEnabled, orange means a band exists but is not enabled.
        labelStatus.ForeColor = sonuc.Primary == null ? Color.Firebrick : (sonuc.IsEnabled ? Color.DarkGreen : Color.DarkOrange);
        labelStatus.Text = sonuc.Primary != null
            ? Lang.T($"Son model: {tiplerOzeti(sonuc.Primary)}  Tam: {(sonuc.Secondary == null ? "—" : tiplerOzeti(sonuc.Secondary))} · "
                + $"Eşik = {ham(sonuc.Threshold, "0.00")}  Alt hız = {ham(sonuc.Primary.BaseValue, "0.00")}  · ") + sonuc.Title
            : sonuc.Title;
        // Summary is built from the same options object that the run used.
        Summary = sonuc.Primary == null ? "" : RaporOlustur(sonuc, opsiyonlar);
        // This repaints the chart for the reset selectedBand.
        panelChart.Invalidate();
    }

    /// <summary>
    /// NaN and infinities print as "—". Numbers use the current culture, so the decimal separator
    /// follows the user's locale.
    /// </summary>
    private static string ham(double velocity, string format = "0.000") =>
        double.IsFinite(velocity) ? velocity.ToString(format, System.Globalization.CultureInfo.CurrentCulture) : "—";

    /// <summary>
    /// When IsBelowOne is set, the unclamped Ratio is shown with an arrow. Otherwise ClampedRatio
    /// is shown.
    /// </summary>
    private string tiplerOzeti(Statistics obje)
    {
        if (!obje.IsBelowOne)
        {
            return ham(obje.ClampedRatio, "0.00");
        }
        return Lang.T("Top: " + ham(obje.Ratio, "0.00") + " ↑");
    }

    /// <summary>
    /// Most frequent first, with ties ordered by key. For counts {A:1, B:3} this gives "B×3 / A×1".
    /// </summary>
    private string modOzeti(Statistics obje)
    {
        // An empty Lookup gives an empty string.
        return string.Join(" / ", obje.Lookup
            .OrderByDescending(pair => pair.Value)
            .ThenBy(pair => pair.Key)
            .Select(pair => $"{pair.Key}×{pair.Value}"));
    }

    /// <summary>
    /// Row 0 is always Primary, so only row 0 gets the curve label and the normal Apply text.
    /// </summary>
    private void SeciliSatir(object? sender, EventArgs e)
    {
        // This handler also fires while SonucuGoster clears and refills the grid, and by then
        // result already holds the new bands. The checks below keep such calls harmless.
        if (result?.Primary == null || gridResults.CurrentRow == null)
        {
            return;
        }
        var idx = gridResults.CurrentRow.Index;
        // This rebuilds the same list that SonucuGoster used when it added rows, so grid row idx
        // is band objeler[idx].
        var objeler = new List<Statistics> { result.Primary };
        if (result.Secondary != null && !result.Secondary.Buckets.SequenceEqual(result.Primary.Buckets))
        {
            objeler.Add(result.Secondary);
        }
        objeler.AddRange(result.Items);
        // Guards against a grid that holds rows from an earlier layout.
        if (idx < 0 || idx >= objeler.Count)
        {
            return;
        }
        selectedBand = objeler[idx];
        var eri = new HashSet<int>(selectedBand.Buckets);
        for (var i = 0; i < points.Count; i++)
        {
            // Only the Mode cells change here. Row colors still mark the Primary members from the
            // last compute.
            gridSamples.Rows[i].Cells["seismicColMode"].Value = eri.Contains(i)
                ? (idx == 0 ? Lang.T("seismic.mode_curve") : Lang.T("seismic.mode_interval"))
                : (result.Labels[i].Length > 0 ? result.Labels[i] : "—");
        }

        buttonApply.Text = Lang.T(idx == 0 ? "seismic.apply" : "seismic.wrap_solid");
        panelChart.Invalidate();
    }

    /// <summary>
    /// This is called only when Primary is not null, so son is never null here.
    /// </summary>
    private string RaporOlustur(Dataset sonuc, Options secenekler)
    {
        var son = sonuc.Primary;
        var dalgaTipi = isRayleigh ? "Rayleigh" : "Love";
        var member = new List<string>();
        if (secenekler.Decimals > 0)
        {
            member.Add($"Yorum aralığı: {secenekler.Decimals} | ");
        }
        if (secenekler.ShowHeader)
        {
            member.Add($"t_bot / t_top = {ham(secenekler.Threshold, "0.###")} / {ham(secenekler.Multiplier, "0.###")}  m/s | ");
        }
        if (secenekler.Cutoff.HasValue)
        {
            member.Add("Maks. sapma: " + ham(secenekler.Cutoff.Value, "0.###"));
        }
        // The eight parts are always concatenated in this order. Options that are off contribute
        // empty strings.
        var parcalar = new string[8];
        parcalar[0] = $"Sismik dispersiyon yorumu — {dalgaTipi}\r\nÖrnek sayısı: {points.Count}\r\nBaşlangıç modeli: {secenekler.ColumnWidth}\r\n";
        parcalar[1] = sonuc.IsEnabled ? "Sonuç: kararlı" : "Sonuç: eşik = " + ham(sonuc.Threshold, "0.00");
        parcalar[2] = "\r\n";
        parcalar[3] = member.Count > 0 ? "Seçenekler: " + string.Join(" · ", member) + "\r\n" : "";
        // Epsilon is turned back into a percent, so the default 0.01 prints as "1".
        parcalar[4] = secenekler.AutoScale ? "Kapsama göre seçim: %" + ham(secenekler.Epsilon * 100.0, "0.#") + "\r\n" : "";
        parcalar[5] = $"Son model: {tiplerOzeti(son)}  Tam: {(sonuc.Secondary == null ? "—" : tiplerOzeti(sonuc.Secondary))}\r\n";
        parcalar[6] = $"Alt hız: {ham(son.BaseValue, "0.00")}  Modlar: {modOzeti(son)}\r\n";
        parcalar[7] = "\r\n";
        return string.Concat(parcalar);
    }

    /// <summary>
    /// Apply is enabled only after a compute that produced a Primary band, so selectedBand is
    /// normally set when this runs.
    /// </summary>
    private void Uygula(object? sender, EventArgs e)
    {
        if (selectedBand == null)
        {
            return;
        }
        // These are full sample indices in ascending order, produced by BandiEsle.
        SelectedIndices = selectedBand.Buckets.ToArray();
        // The comparison is by reference, because selectedBand is always one of the band objects
        // held in result.
        if (result != null && !ReferenceEquals(selectedBand, result.Primary))
        {
            Summary = Summary + "\r\nUygulanan aralık: " + tiplerOzeti(selectedBand) + "\r\n";
        }
        // The caller reads SelectedIndices and Summary after the dialog returns OK. Close gives
        // Cancel and leaves SelectedIndices as it was.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void FormShown(object? sender, EventArgs e)
    {
        // Runs on Shown, when the final client size is known. The sample pane gets 45% of the
        // width with at least 300 px. The results grid gets 40% of the right pane's height with at
        // least 140 px.
        splitMain.SplitterDistance = Math.Max(300, ClientSize.Width * 45 / 100);
        splitResults.SplitterDistance = Math.Max(140, splitResults.Height * 40 / 100);
    }

    /// <summary>
    /// Preconditions: leftBound holds at least two frequencies. rightBound and every sample's
    /// Values have at least leftBound.Length entries, because each is indexed up to sayi − 1.
    /// </summary>
    private void DrawingPanel_Paint(object? sender, PaintEventArgs e)
    {
        // This runs on every repaint, including those from panel resizes and from Invalidate after
        // a compute or a band change.
        var grafik = e.Graphics;
        grafik.SmoothingMode = SmoothingMode.AntiAlias;
        var alan = panelChart.ClientRectangle;
        // Below these sizes the 52 px left margin and 40 px bottom margin leave no usable plot
        // area.
        if (alan.Width < 80 || alan.Height < 60 || leftBound.Length < 2)
        {
            return;
        }
        // The margins are 52 px left, 10 px top, 12 px right and 30 px bottom. A 1120×520 panel
        // gives a 1056×480 plot that starts at (52, 10).
        var plot = new Rectangle(alan.Left + 52, alan.Top + 10, alan.Width - 64, alan.Height - 40);
        using var frame = new Pen(Color.Gray);
        grafik.DrawRectangle(frame, plot);
        // The frame is drawn before this check, so an empty chart still shows its border.
        if (selectedBand == null || result == null)
        {
            using var font = new Font("Segoe UI", 9.0F);
            grafik.DrawString(Lang.T("— No data analyzed yet —"), font, Brushes.DimGray, plot.Left + 8, plot.Top + 8);
            return;
        }
        var obje = selectedBand;
        var oran = obje.ClampedRatio;
        var sayi = leftBound.Length;
        var cizimler = new List<double[]>();
        // Bucket entries are full sample indices from BandiEsle, and result.Weights has full
        // length, so both lookups use the same index.
        foreach (var index in obje.Buckets)
        {
            var nokta = points[index];
            var agirlik = result.Weights[index];
            // Each member curve is scaled by its sample weight and by the band's clamped ratio.
            cizimler.Add(nokta.Values.Select(p => p * agirlik * oran).ToArray());
        }
        var ortalama = new double[sayi];
        for (var i = 0; i < sayi; i++)
        {
            // This is the mean per frequency over the band's members. It is 0 when the band has no
            // members.
            ortalama[i] = cizimler.Count > 0 ? cizimler.Average(p => p[i]) : 0;
        }
        // This is the red curve. It is rightBound multiplied by downVelocity.
        var teorik = rightBound.Select(p => p * downVelocity).ToArray();
        // 8% headroom above the highest curve. The negated test also rejects NaN.
        var maksHiz = Math.Max(cizimler.SelectMany(p => p).DefaultIfEmpty(0.0).Max(), teorik.Max()) * 1.08;
        if (!(maksHiz > 0))
        {
            return;
        }
        var aLog = Math.Log(leftBound[0]);
        var bLog = Math.Log(leftBound[sayi - 1]);
        // Also catches non-positive frequencies, whose logarithms are NaN or negative infinity.
        if (!(bLog > aLog))
        {
            return;
        }
        // x is linear in log frequency, so for 1–100 Hz a frequency of 10 Hz sits at mid-width. y
        // is flipped because screen y grows downward.
        PointF P(int frekansIndex, double x) => new(
            (float)(plot.Left + (Math.Log(leftBound[frekansIndex]) - aLog) / (bLog - aLog) * plot.Width),
            (float)(plot.Bottom - x / maksHiz * plot.Height));
        // Only the first sayi values of an array are plotted, so any longer array is cut off at
        // the last frequency.
        PointF[] CizimNoktasi(double[] degerler) =>
            Enumerable.Range(0, sayi).Select(i => P(i, degerler[i])).ToArray();
        // The member curves use a semi-transparent gray pen, so overlapping members show as darker
        // areas.
        using (var yarimsizcigi = new Pen(Color.FromArgb(150, 160, 170, 185), 1f))
        {
            foreach (var cizim in cizimler)
            {
                grafik.DrawLines(yarimsizcigi, CizimNoktasi(cizim));
            }
        }
        using (var noktaliCizgi = new Pen(Color.Black, 1.5f) { DashStyle = DashStyle.Dash })
        {
            // rightBound is drawn unscaled on the same velocity axis. Only its downVelocity-scaled
            // copy is used for maksHiz.
            grafik.DrawLines(noktaliCizgi, CizimNoktasi(rightBound));
        }
        using (var cizgi = new Pen(Color.Firebrick, 2f))
        {
            grafik.DrawLines(cizgi, CizimNoktasi(teorik));
        }
        // The curves are drawn in this order: members, dashed rightBound, red scaled curve, then
        // the blue mean on top.
        using (var cizgi = new Pen(Color.FromArgb(31, 78, 121), 2.5f))
        {
            grafik.DrawLines(cizgi, CizimNoktasi(ortalama));
        }
        // The axes are labeled only at their ends: the first and last frequency below the plot,
        // and the top velocity maksHiz at the left.
        using (var etiketFont = new Font("Segoe UI", 8f))
        {
            grafik.DrawString(ham(leftBound[0], "0.0#") + " Hz", etiketFont, Brushes.DimGray, plot.Left, plot.Bottom + 4);
            var sag = ham(leftBound[sayi - 1], "0.0#") + " Hz";
            grafik.DrawString(sag, etiketFont, Brushes.DimGray, plot.Right - grafik.MeasureString(sag, etiketFont).Width, plot.Bottom + 4);
            grafik.DrawString("log f", etiketFont, Brushes.DimGray, plot.Left + plot.Width / 2f - 16, plot.Bottom + 4);
            grafik.DrawString(ham(maksHiz, "0.#") + " m/s", etiketFont, Brushes.DimGray, alan.Left + 2, plot.Top);
            grafik.DrawString("Hz", etiketFont, Brushes.DimGray, alan.Left + 30, plot.Bottom - 10);
            var deyim = Lang.T($"Son model: {ham(oran, "0.####")}  {(isRayleigh ? "Rayleigh c" : "Love q")}");
            grafik.DrawString(deyim, etiketFont, Brushes.Black, plot.Left + 6, plot.Top + 4);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // components is disposed only when Dispose is called with disposing true. The controls
        // themselves are released by base.Dispose.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// This creates and lays out every control and wires the events: Compute to Hesapla, results
    /// SelectionChanged to SeciliSatir, chart Paint and Resize, Apply to Uygula and Shown to
    /// FormShown. The column Name values set here are the keys used to look up cells. Apply starts
    /// disabled. The Close button returns Cancel, and it is also the CancelButton, so Escape closes
    /// the dialog the same way.
    /// </summary>
    private void InitializeComponent()
    {
        labelFileName = new Label();
        flowOptions = new FlowLayoutPanel();
        labelBestModelIndex = new Label();
        numericBestModelIndex = new NumericUpDown();
        checkBoxAveraging = new CheckBox();
        numericBinCount = new NumericUpDown();
        checkBoxFinalSelection = new CheckBox();
        numericLowerBound = new NumericUpDown();
        labelAlso = new Label();
        numericUpperBound = new NumericUpDown();
        checkBoxMaxStDev = new CheckBox();
        numericMaxStDev = new NumericUpDown();
        checkBoxCoverage = new CheckBox();
        numericSlopeDeviation = new NumericUpDown();
        labelSmoothCoefficient = new Label();
        numericSmoothCoefficient = new NumericUpDown();
        buttonCompute = new Button();
        splitMain = new SplitContainer();
        groupSamples = new GroupBox();
        gridSamples = new DataGridView();
        columnUsed = new DataGridViewCheckBoxColumn();
        columnValue = new DataGridViewTextBoxColumn();
        columnName = new DataGridViewTextBoxColumn();
        columnWeight = new DataGridViewTextBoxColumn();
        columnRms = new DataGridViewTextBoxColumn();
        columnMode = new DataGridViewTextBoxColumn();
        splitResults = new SplitContainer();
        groupResults = new GroupBox();
        gridResults = new DataGridView();
        columnRange = new DataGridViewTextBoxColumn();
        columnAlt = new DataGridViewTextBoxColumn();
        columnModeCount = new DataGridViewTextBoxColumn();
        columnTypes = new DataGridViewTextBoxColumn();
        groupChart = new GroupBox();
        panelChart = new Panel();
        layoutBottom = new TableLayoutPanel();
        labelStatus = new Label();
        buttonApply = new Button();
        buttonClose = new Button();
        ((ISupportInitialize)numericBestModelIndex).BeginInit();
        ((ISupportInitialize)numericBinCount).BeginInit();
        ((ISupportInitialize)numericLowerBound).BeginInit();
        ((ISupportInitialize)numericUpperBound).BeginInit();
        ((ISupportInitialize)numericMaxStDev).BeginInit();
        ((ISupportInitialize)numericSlopeDeviation).BeginInit();
        ((ISupportInitialize)numericSmoothCoefficient).BeginInit();
        ((ISupportInitialize)splitMain).BeginInit();
        ((ISupportInitialize)gridSamples).BeginInit();
        ((ISupportInitialize)splitResults).BeginInit();
        ((ISupportInitialize)gridResults).BeginInit();
        flowOptions.SuspendLayout();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        splitResults.Panel1.SuspendLayout();
        splitResults.Panel2.SuspendLayout();
        splitResults.SuspendLayout();
        groupSamples.SuspendLayout();
        groupResults.SuspendLayout();
        groupChart.SuspendLayout();
        layoutBottom.SuspendLayout();
        SuspendLayout();
        labelFileName.Dock = DockStyle.Top;
        labelFileName.Location = new Point(0, 0);
        labelFileName.Name = "labelFileName";
        labelFileName.Padding = new Padding(10, 6, 10, 2);
        labelFileName.Size = new Size(1180, 58);
        labelFileName.TabIndex = 3;
        labelFileName.Text = "Rayleigh dalgası · 2106_BH_01.3.tzp";
        flowOptions.Controls.Add(labelBestModelIndex);
        flowOptions.Controls.Add(numericBestModelIndex);
        flowOptions.Controls.Add(checkBoxAveraging);
        flowOptions.Controls.Add(numericBinCount);
        flowOptions.Controls.Add(checkBoxFinalSelection);
        flowOptions.Controls.Add(numericLowerBound);
        flowOptions.Controls.Add(labelAlso);
        flowOptions.Controls.Add(numericUpperBound);
        flowOptions.Controls.Add(checkBoxMaxStDev);
        flowOptions.Controls.Add(numericMaxStDev);
        flowOptions.Controls.Add(checkBoxCoverage);
        flowOptions.Controls.Add(numericSlopeDeviation);
        flowOptions.Controls.Add(labelSmoothCoefficient);
        flowOptions.Controls.Add(numericSmoothCoefficient);
        flowOptions.Controls.Add(buttonCompute);
        flowOptions.Dock = DockStyle.Top;
        flowOptions.Location = new Point(0, 58);
        flowOptions.Name = "flowOptions";
        flowOptions.Padding = new Padding(8, 4, 8, 2);
        flowOptions.Size = new Size(1180, 66);
        flowOptions.TabIndex = 2;
        flowOptions.WrapContents = true;
        labelBestModelIndex.AutoSize = true;
        labelBestModelIndex.Location = new Point(11, 7);
        labelBestModelIndex.Name = "labelBestModelIndex";
        labelBestModelIndex.Padding = new Padding(0, 6, 0, 0);
        labelBestModelIndex.Size = new Size(26, 21);
        labelBestModelIndex.TabIndex = 0;
        labelBestModelIndex.Text = "Başlangıç modeli:";
        numericBestModelIndex.Increment = 1;
        numericBestModelIndex.Location = new Point(43, 10);
        numericBestModelIndex.Maximum = 200;
        numericBestModelIndex.Minimum = 2;
        numericBestModelIndex.Name = "numericBestModelIndex";
        numericBestModelIndex.Size = new Size(64, 23);
        numericBestModelIndex.TabIndex = 1;
        numericBestModelIndex.Value = 11;
        checkBoxAveraging.AutoSize = true;
        checkBoxAveraging.Checked = true;
        checkBoxAveraging.CheckState = CheckState.Checked;
        checkBoxAveraging.Location = new Point(113, 10);
        checkBoxAveraging.Name = "checkBoxAveraging";
        checkBoxAveraging.Size = new Size(150, 19);
        checkBoxAveraging.TabIndex = 2;
        checkBoxAveraging.Text = "Ortalama en büyük sapma";
        numericBinCount.Increment = 1;
        numericBinCount.Location = new Point(269, 10);
        numericBinCount.Maximum = 50;
        numericBinCount.Minimum = 1;
        numericBinCount.Name = "binCount";
        numericBinCount.Size = new Size(64, 23);
        numericBinCount.TabIndex = 3;
        numericBinCount.Value = 3;
        checkBoxFinalSelection.AutoSize = true;
        checkBoxFinalSelection.Checked = true;
        checkBoxFinalSelection.CheckState = CheckState.Checked;
        checkBoxFinalSelection.Location = new Point(339, 10);
        checkBoxFinalSelection.Name = "checkBoxMeanSt2";
        checkBoxFinalSelection.Size = new Size(75, 19);
        checkBoxFinalSelection.TabIndex = 4;
        checkBoxFinalSelection.Text = "Son seçim";
        numericLowerBound.DecimalPlaces = 2;
        numericLowerBound.Increment = 0.05M;
        numericLowerBound.Location = new Point(420, 10);
        numericLowerBound.Maximum = 100;
        numericLowerBound.Minimum = 0.01M;
        numericLowerBound.Name = "numericALowerBd";
        numericLowerBound.Size = new Size(64, 23);
        numericLowerBound.TabIndex = 5;
        numericLowerBound.Value = 0.5M;
        labelAlso.AutoSize = true;
        labelAlso.Location = new Point(490, 7);
        labelAlso.Name = "labelAlsoLabel";
        labelAlso.Padding = new Padding(0, 6, 0, 0);
        labelAlso.Size = new Size(16, 21);
        labelAlso.TabIndex = 6;
        labelAlso.Text = "% alt sınır örnekleme aralığı,  ";
        numericUpperBound.DecimalPlaces = 2;
        numericUpperBound.Increment = 0.05M;
        numericUpperBound.Location = new Point(512, 10);
        numericUpperBound.Maximum = 100;
        numericUpperBound.Minimum = 0.01M;
        numericUpperBound.Name = "numericAUpperBd";
        numericUpperBound.Size = new Size(64, 23);
        numericUpperBound.TabIndex = 7;
        numericUpperBound.Value = 2.0M;
        checkBoxMaxStDev.AutoSize = true;
        checkBoxMaxStDev.Location = new Point(582, 10);
        checkBoxMaxStDev.Name = "checkMaxStDev";
        checkBoxMaxStDev.Size = new Size(240, 19);
        checkBoxMaxStDev.TabIndex = 8;
        checkBoxMaxStDev.Text = "Maks. sapma: ortalamanın % 20'sinden küçük";
        numericMaxStDev.DecimalPlaces = 2;
        numericMaxStDev.Increment = 0.05M;
        numericMaxStDev.Location = new Point(828, 10);
        numericMaxStDev.Maximum = 10;
        numericMaxStDev.Minimum = 1.0M;
        numericMaxStDev.Name = "txtMaxStDev";
        numericMaxStDev.Size = new Size(64, 23);
        numericMaxStDev.TabIndex = 9;
        numericMaxStDev.Value = 1.6M;
        checkBoxCoverage.AutoSize = true;
        checkBoxCoverage.Checked = true;
        checkBoxCoverage.CheckState = CheckState.Checked;
        checkBoxCoverage.Location = new Point(898, 10);
        checkBoxCoverage.Name = "checkBoxMeanCurve";
        checkBoxCoverage.Size = new Size(135, 19);
        checkBoxCoverage.TabIndex = 10;
        checkBoxCoverage.Text = "Kapsama göre seçim";
        numericSlopeDeviation.DecimalPlaces = 1;
        numericSlopeDeviation.Increment = 0.5M;
        numericSlopeDeviation.Location = new Point(1039, 10);
        numericSlopeDeviation.Maximum = 20;
        numericSlopeDeviation.Minimum = 0.0M;
        numericSlopeDeviation.Name = "numericSlopeDeviation";
        numericSlopeDeviation.Size = new Size(64, 23);
        numericSlopeDeviation.TabIndex = 11;
        numericSlopeDeviation.Value = 1.0M;
        labelSmoothCoefficient.AutoSize = true;
        labelSmoothCoefficient.Location = new Point(11, 38);
        labelSmoothCoefficient.Name = "labelSmoothCoefficient";
        labelSmoothCoefficient.Padding = new Padding(0, 6, 0, 0);
        labelSmoothCoefficient.Size = new Size(200, 21);
        labelSmoothCoefficient.TabIndex = 12;
        labelSmoothCoefficient.Text = "Yumuşatma katsayısı";
        numericSmoothCoefficient.Increment = 1;
        numericSmoothCoefficient.Location = new Point(217, 41);
        numericSmoothCoefficient.Maximum = 600;
        numericSmoothCoefficient.Minimum = 1;
        numericSmoothCoefficient.Name = "numericSmoothCoef";
        numericSmoothCoefficient.Size = new Size(64, 23);
        numericSmoothCoefficient.TabIndex = 13;
        numericSmoothCoefficient.Value = 10;
        buttonCompute.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
        buttonCompute.Location = new Point(287, 38);
        buttonCompute.Name = "buttonCompute";
        buttonCompute.Size = new Size(90, 28);
        buttonCompute.TabIndex = 14;
        buttonCompute.Text = "HESAPLA";
        buttonCompute.Click += Hesapla;
        splitMain.Dock = DockStyle.Fill;
        splitMain.Location = new Point(0, 124);
        splitMain.Name = "splitMain";
        splitMain.Orientation = Orientation.Vertical;
        splitMain.Panel1.Controls.Add(groupSamples);
        splitMain.Panel2.Controls.Add(splitResults);
        splitMain.Size = new Size(1180, 596);
        splitMain.TabIndex = 0;
        groupSamples.Controls.Add(gridSamples);
        groupSamples.Dock = DockStyle.Fill;
        groupSamples.Location = new Point(0, 0);
        groupSamples.Name = "groupSamples";
        groupSamples.Size = new Size(50, 596);
        groupSamples.TabIndex = 0;
        groupSamples.TabStop = false;
        groupSamples.Text = "Örnekler̈deniğim";
        gridSamples.AllowUserToAddRows = false;
        gridSamples.AllowUserToDeleteRows = false;
        gridSamples.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        gridSamples.Columns.AddRange(new DataGridViewColumn[] { columnUsed, columnValue, columnName, columnWeight, columnRms, columnMode });
        gridSamples.Dock = DockStyle.Fill;
        gridSamples.EditMode = DataGridViewEditMode.EditOnEnter;
        gridSamples.Location = new Point(3, 19);
        gridSamples.Name = "dataGridViewSamples";
        gridSamples.RowHeadersVisible = false;
        gridSamples.Size = new Size(44, 574);
        gridSamples.TabIndex = 0;
        columnUsed.FillWeight = 22F;
        columnUsed.HeaderText = "Kullanıldı";
        columnUsed.Name = "seismicColUsed";
        columnValue.FillWeight = 150F;
        columnValue.HeaderText = "Hız / Dalga boyu";
        columnValue.Name = "seismicColValue";
        columnValue.ReadOnly = true;
        columnName.FillWeight = 90F;
        columnName.HeaderText = "Elendiler";
        columnName.Name = "dataGridViewTextBoxColumn6";
        columnWeight.FillWeight = 35F;
        columnWeight.HeaderText = "Tam dalga";
        columnWeight.Name = "seismicColTamDalga";
        columnWeight.ReadOnly = true;
        columnRms.FillWeight = 40F;
        columnRms.HeaderText = "t_RMS";
        columnRms.Name = "seismicColRms";
        columnRms.ReadOnly = true;
        columnMode.FillWeight = 70F;
        columnMode.HeaderText = "Mod";
        columnMode.Name = "seismicColMode";
        columnMode.ReadOnly = true;
        splitResults.Dock = DockStyle.Fill;
        splitResults.Location = new Point(0, 0);
        splitResults.Name = "splitResults";
        splitResults.Orientation = Orientation.Horizontal;
        splitResults.Panel1.Controls.Add(groupResults);
        splitResults.Panel2.Controls.Add(groupChart);
        splitResults.Size = new Size(1126, 596);
        splitResults.TabIndex = 0;
        groupResults.Controls.Add(gridResults);
        groupResults.Dock = DockStyle.Fill;
        groupResults.Location = new Point(0, 0);
        groupResults.Name = "groupResults";
        groupResults.Size = new Size(1126, 50);
        groupResults.TabIndex = 0;
        groupResults.TabStop = false;
        groupResults.Text = "Seçilen noktalarla elenenler";
        gridResults.AllowUserToAddRows = false;
        gridResults.AllowUserToDeleteRows = false;
        gridResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        gridResults.Columns.AddRange(new DataGridViewColumn[] { columnRange, columnAlt, columnModeCount, columnTypes });
        gridResults.Dock = DockStyle.Fill;
        gridResults.Location = new Point(3, 19);
        gridResults.MultiSelect = false;
        gridResults.Name = "dataGridViewResults";
        gridResults.ReadOnly = true;
        gridResults.RowHeadersVisible = false;
        gridResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        gridResults.Size = new Size(1120, 28);
        gridResults.TabIndex = 0;
        gridResults.SelectionChanged += SeciliSatir;
        columnRange.FillWeight = 40F;
        columnRange.HeaderText = "Tüm dalga";
        columnRange.Name = "seismicColRange";
        columnAlt.FillWeight = 40F;
        columnAlt.HeaderText = "Üst/alt";
        columnAlt.Name = "seismicColAlt";
        columnModeCount.FillWeight = 45F;
        columnModeCount.HeaderText = "Mod";
        columnModeCount.Name = "seismicColModeCol";
        columnTypes.FillWeight = 200F;
        columnTypes.HeaderText = "Mod";
        columnTypes.Name = "seismicColTypes";
        groupChart.Controls.Add(panelChart);
        groupChart.Dock = DockStyle.Fill;
        groupChart.Location = new Point(0, 0);
        groupChart.Name = "groupChart";
        groupChart.Size = new Size(1126, 542);
        groupChart.TabIndex = 0;
        groupChart.TabStop = false;
        groupChart.Text = "Çizgi";
        panelChart.BackColor = Color.White;
        panelChart.Dock = DockStyle.Fill;
        panelChart.Location = new Point(3, 19);
        panelChart.Name = "panelChart";
        panelChart.Size = new Size(1120, 520);
        panelChart.TabIndex = 0;
        panelChart.Paint += DrawingPanel_Paint;
        panelChart.Resize += (_, __) => panelChart.Invalidate();
        layoutBottom.ColumnCount = 3;
        layoutBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        layoutBottom.ColumnStyles.Add(new ColumnStyle());
        layoutBottom.ColumnStyles.Add(new ColumnStyle());
        layoutBottom.Controls.Add(labelStatus, 0, 0);
        layoutBottom.Controls.Add(buttonApply, 1, 0);
        layoutBottom.Controls.Add(buttonClose, 2, 0);
        layoutBottom.Dock = DockStyle.Bottom;
        layoutBottom.Location = new Point(0, 720);
        layoutBottom.Name = "layoutBottom";
        layoutBottom.Padding = new Padding(8, 4, 8, 4);
        layoutBottom.Size = new Size(1180, 40);
        layoutBottom.TabIndex = 1;
        labelStatus.Dock = DockStyle.Fill;
        labelStatus.ForeColor = Color.DimGray;
        labelStatus.Location = new Point(11, 4);
        labelStatus.Name = "labelStatus";
        labelStatus.Size = new Size(925, 32);
        labelStatus.TabIndex = 0;
        labelStatus.Text = "HESAPLA'ya basın";
        labelStatus.TextAlign = ContentAlignment.MiddleLeft;
        buttonApply.Enabled = false;
        buttonApply.Location = new Point(942, 7);
        buttonApply.Name = "buttonApply";
        buttonApply.Size = new Size(130, 23);
        buttonApply.TabIndex = 1;
        buttonApply.Text = "DALGA TIPINI SARMALA";
        buttonApply.Click += Uygula;
        buttonClose.DialogResult = DialogResult.Cancel;
        buttonClose.Location = new Point(1078, 7);
        buttonClose.Name = "buttonClose";
        buttonClose.Size = new Size(90, 23);
        buttonClose.TabIndex = 2;
        buttonClose.Text = "KAPAT";
        CancelButton = buttonClose;
        ClientSize = new Size(1180, 760);
        Controls.Add(splitMain);
        Controls.Add(layoutBottom);
        Controls.Add(flowOptions);
        Controls.Add(labelFileName);
        Font = new Font("Segoe UI", 9f);
        FormBorderStyle = FormBorderStyle.Sizable;
        MinimizeBox = false;
        MinimumSize = new Size(980, 640);
        Name = "DpbSismikYorumlamaForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Sismik dispersiyon eğrisi yorumlama";
        Shown += FormShown;
        ((ISupportInitialize)numericBestModelIndex).EndInit();
        ((ISupportInitialize)numericBinCount).EndInit();
        ((ISupportInitialize)numericLowerBound).EndInit();
        ((ISupportInitialize)numericUpperBound).EndInit();
        ((ISupportInitialize)numericMaxStDev).EndInit();
        ((ISupportInitialize)numericSlopeDeviation).EndInit();
        ((ISupportInitialize)numericSmoothCoefficient).EndInit();
        ((ISupportInitialize)splitMain).EndInit();
        ((ISupportInitialize)gridSamples).EndInit();
        ((ISupportInitialize)splitResults).EndInit();
        ((ISupportInitialize)gridResults).EndInit();
        flowOptions.ResumeLayout(false);
        flowOptions.PerformLayout();
        groupSamples.ResumeLayout(false);
        groupResults.ResumeLayout(false);
        groupChart.ResumeLayout(false);
        splitResults.Panel1.ResumeLayout(false);
        splitResults.Panel2.ResumeLayout(false);
        splitResults.ResumeLayout(false);
        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel2.ResumeLayout(false);
        splitMain.ResumeLayout(false);
        layoutBottom.ResumeLayout(false);
        ResumeLayout(false);
    }
}
