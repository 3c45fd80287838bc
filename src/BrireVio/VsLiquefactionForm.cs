/*
 * Shows a Windows Forms dialog that checks one borehole for liquefaction using the project's
 * shear-wave velocity (Vs) profile. The constructor fills the header and runs Calculate, and the
 * Calculate button repeats both steps. Calculate takes rows from BuildRows, which splits each Vs
 * record at layer boundaries and the groundwater level. For each slice it gets stresses from
 * VerticalStresses, checks eligibility, and computes Vs1, critical Vs1, CRR, CSR and FS. The rows
 * fill the grid and are kept in _rows for pnlGraph_Paint. A summary is written to the borehole's
 * AnalysisResult, and HasChanges is raised when any stored value differs.
 */
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;
public class VsLiquefactionForm : Form
{
    private readonly ProjectData _project;
    private readonly string _boreholeName;
    private System.ComponentModel.IContainer components;
    private Panel pnlHeader;
    private Label lblTitle;
    private Label lblMethod;
    private Label lblBorehole;
    private Label lblSds;
    private Label lblMw;
    private Label lblPga;
    private Label lblGwl;
    private Button btnCalculate;
    private SplitContainer splitMain;
    private DataGridView dgvResults;
    private DataGridViewTextBoxColumn colInterval;
    private DataGridViewTextBoxColumn colDepth;
    private DataGridViewTextBoxColumn colSoil;
    private DataGridViewTextBoxColumn colPi;
    private DataGridViewTextBoxColumn colFc;
    private DataGridViewTextBoxColumn colVs;
    private DataGridViewTextBoxColumn colEffective;
    private DataGridViewTextBoxColumn colVs1;
    private DataGridViewTextBoxColumn colVs1Star;
    private DataGridViewTextBoxColumn colCrr;
    private DataGridViewTextBoxColumn colCsr;
    private DataGridViewTextBoxColumn colFs;
    private DataGridViewTextBoxColumn colResult;
    private DataGridViewTextBoxColumn colExplanation;
    private Panel pnlGraph;
    private Panel pnlSummary;
    private Label lblSummaryTitle;
    private Label lblMinFsCaption;
    private Label lblMinFs;
    private Label lblCriticalCaption;
    private Label lblCritical;
    private Label lblStatusCaption;
    private Label lblStatus;
    private Label lblLegend;
    private Button btnClose;
    /// <summary>
    /// Becomes true once any Calculate run changes the stored result, and never resets while the
    /// form is open.
    /// </summary>
    public bool HasChanges { get; private set; }
    /// <summary>
    /// Holds the rows of the latest Calculate run. pnlGraph_Paint reads these rows, so Calculate
    /// must fill them before invalidating the panel.
    /// </summary>
    private readonly List<VsLiquefactionRow> _rows = new();
    /// <summary>
    /// Multiplies the depth below groundwater to give pore pressure in VerticalStresses.
    /// </summary>
    private static readonly decimal WaterUnitWeight = 1.00m;
    /// <summary>
    /// One row per depth slice. It carries both the grid values and the flags that decide which
    /// columns show "—" and which lines the graph draws.
    /// </summary>
    private sealed record VsLiquefactionRow(decimal Top, decimal Bottom, decimal Depth, string SoilCode, decimal Pi, decimal FineContent, decimal Vs, decimal EffectiveStressKpa, decimal Vs1, decimal Vs1Critical, decimal Crr75, decimal Csr, decimal SafetyFactor, bool Evaluated, bool Corrected, string Result, string Explanation);
    public VsLiquefactionForm(ProjectData project, string boreholeName)
    {
        _project = project;
        _boreholeName = boreholeName;
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        RefreshHeader();
        Calculate();
    }
    /// <summary>
    /// Looks the borehole up by name without regard to case on every access. The result is null
    /// when no borehole matches.
    /// </summary>
    private BoreholeData? Borehole => _project.Boreholes.FirstOrDefault(b => b.Name.Equals(_boreholeName, StringComparison.OrdinalIgnoreCase));
    private void RefreshHeader()
    {
        lblBorehole.Text = $"Sondaj: {_boreholeName}";
        lblSds.Text = $"SDS: {_project.Soil.Sds:0.###}";
        lblMw.Text = $"Mw: {_project.Soil.Mw:0.##}";
        // The PGA shown is derived from SDS, so SDS 1.2 displays 0.48 g.
        lblPga.Text = $"PGA = 0,4·SDS = {0.4m * _project.Soil.Sds:0.###} g";
        var borehole = Borehole;
        var groundWater = GroundWaterFor(borehole!);
        // GroundWaterFor returns a Missing flag and a depth. The depth is only printed when the
        // flag is false.
        lblGwl.Text = groundWater.Item1 ? "YASS: Yok" : $"YASS: {groundWater.Item2:0.00} m";
    }
    private void btnCalculate_Click(object sender, EventArgs e)
    {
        RefreshHeader();
        Calculate();
    }
    private void btnClose_Click(object sender, EventArgs e) => Close();
    private void pnlGraph_Resize(object sender, EventArgs e) => pnlGraph.Invalidate();
    /// <summary>
    /// Rebuilds all rows from scratch, styles the result cells, fills the summary labels and stores
    /// the outcome on the borehole.
    /// </summary>
    private void Calculate()
    {
        _rows.Clear();
        dgvResults.Rows.Clear();
        var borehole = Borehole;
        // With no borehole or an empty Vs profile, the labels are reset and the graph is repainted
        // from the already cleared _rows, showing its empty-profile message.
        if (borehole is null || _project.Soil.VsProfile.Count == 0)
        {
            lblMinFs.Text = "—"; lblCritical.Text = "—"; lblStatus.Text = "Vs profili bulunamadı"; lblStatus.ForeColor = Color.DimGray; pnlGraph.Invalidate(); return;
        }
        foreach (var row in BuildRows(borehole))
        {
            _rows.Add(row);
            var index = dgvResults.Rows.Add(
                $"{row.Top:0.00}–{row.Bottom:0.00}",
                row.Depth.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR")), row.SoilCode,
                row.Pi <= 0 ? "NP" : row.Pi.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR")),
                row.FineContent.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR")),
                row.Vs.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR")),
                row.EffectiveStressKpa.ToString("0.0", CultureInfo.GetCultureInfo("tr-TR")),
                row.Corrected ? row.Vs1.ToString("0.0", CultureInfo.GetCultureInfo("tr-TR")) : "—",
                row.Corrected ? row.Vs1Critical.ToString("0.0", CultureInfo.GetCultureInfo("tr-TR")) : "—",
                row.Evaluated ? row.Crr75.ToString("0.####", CultureInfo.GetCultureInfo("tr-TR")) : "—",
                row.Evaluated ? row.Csr.ToString("0.####", CultureInfo.GetCultureInfo("tr-TR")) : "—",
                row.Evaluated ? row.SafetyFactor.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")) : "—",
                row.Result,
                string.IsNullOrWhiteSpace(row.Explanation) ? "—" : row.Explanation);
            // Result texts containing "riski" are drawn bold dark red and those containing "yok"
            // dark green. "Değerlendirilemedi" matches neither and keeps default styling.
            if (row.Result.Contains("riski", StringComparison.OrdinalIgnoreCase))
            {
                dgvResults.Rows[index].Cells[colResult.Index].Style.ForeColor = Color.DarkRed;
                dgvResults.Rows[index].Cells[colResult.Index].Style.Font = new Font(dgvResults.Font, FontStyle.Bold);
            }
            else if (row.Result.Contains("yok", StringComparison.OrdinalIgnoreCase))
                dgvResults.Rows[index].Cells[colResult.Index].Style.ForeColor = Color.DarkGreen;
        }
        // Only rows with a positive safety factor count toward the summary, so unevaluated rows
        // (FS 0) cannot become the minimum.
        var evaluated = _rows.Where(r => r.Evaluated && r.SafetyFactor > 0m).ToList();
        var minimum = evaluated.OrderBy(r => r.SafetyFactor).FirstOrDefault();
        // Uses the same 1.10 limit as BuildRows: FS ≤ 1.10 counts as risk.
        var hasRisk = evaluated.Any(r => r.SafetyFactor <= 1.10m);
        var summary = evaluated.Count == 0 ? "Değerlendirilebilir Vs aralığı yok" : hasRisk ? "Sıvılaşma riski" : "Sıvılaşma yok";
        lblMinFs.Text = minimum is null ? "—" : minimum.SafetyFactor.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));
        lblCritical.Text = minimum is null ? "—" : $"{minimum.Depth:0.00} m";
        lblStatus.Text = summary;
        lblStatus.ForeColor = hasRisk ? Color.DarkRed : evaluated.Count > 0 ? Color.DarkGreen : Color.DimGray;
        // Creates the analysis result on first use so the fields below always have a target.
        var result = borehole.AnalysisResult ??= new BoreholeAnalysisResult();
        // Compares against the stored values before they are overwritten. Doing this after the
        // assignments would always report no change.
        var changed = !result.VsLiquefactionCalculated
            || result.VsLiquefactionExists != hasRisk
            || result.VsLiquefactionMinimumFs != (minimum?.SafetyFactor ?? 0m)
            || result.VsLiquefactionCriticalDepth != (minimum?.Depth ?? 0m)
            || !string.Equals(result.VsLiquefactionStatus, summary, StringComparison.Ordinal);
        result.VsLiquefactionCalculated = true;
        result.VsLiquefactionExists = hasRisk;
        result.VsLiquefactionMinimumFs = minimum?.SafetyFactor ?? 0m;
        result.VsLiquefactionCriticalDepth = minimum?.Depth ?? 0m;
        result.VsLiquefactionStatus = summary;
        result.VsLiquefactionMethod = "Andrus–Stokoe (2000)";
        HasChanges |= changed;
        pnlGraph.Invalidate();
    }
    /// <summary>
    /// Produces the slices lazily in order of record start depth. Example: a record from 2 to 8 m,
    /// a layer boundary at 5 m and groundwater at 3 m give slices 2–3, 3–5 and 5–8 m, with
    /// midpoints 2.5, 4 and 6.5 m.
    /// </summary>
    private IEnumerable<VsLiquefactionRow> BuildRows(BoreholeData borehole)
    {
        var groundWater = GroundWaterFor(borehole);
        foreach (var sourceRecord in _project.Soil.VsProfile.OrderBy(v => v.StartDepth))
        {
            var recordTop = Math.Max(0m, sourceRecord.StartDepth);
            // Records are clipped to 0–20 m, so a record from 18 to 25 m yields only 18–20 m.
            var recordBottom = Math.Min(20m, sourceRecord.EndDepth);
            // Records left empty after clipping, or with non-positive velocity, are skipped.
            if (recordBottom <= recordTop || sourceRecord.ShearWaveVelocity <= 0m) continue;
            // The sorted set orders the breakpoints and drops duplicates, so a layer boundary
            // equal to a record edge adds no zero-length slice.
            var breakpoints = new SortedSet<decimal> { recordTop, recordBottom };
            foreach (var layer in borehole.Layers)
            {
                if (layer.TopElevation > recordTop && layer.TopElevation < recordBottom) breakpoints.Add(layer.TopElevation);
                if (layer.BottomElevation > recordTop && layer.BottomElevation < recordBottom) breakpoints.Add(layer.BottomElevation);
            }
            if (!groundWater.Item1 && groundWater.Item2 > recordTop && groundWater.Item2 < recordBottom)
                breakpoints.Add(groundWater.Item2);
            var values = breakpoints.ToList();
            for (int index = 0; index < values.Count - 1; index++)
            {
                var top = values[index]; var bottom = values[index + 1];
                if (bottom <= top) continue;
                // Soil, PI, fines and stresses are all taken at the slice midpoint.
                var depth = (top + bottom) / 2m;
                var layer = LayerAtDepth(borehole, depth);
                var soilCode = layer?.SoilCode ?? "—";
                var pi = ParsePlasticityIndex(layer?.PlasticityIndex);
                var fc = Math.Max(0m, layer?.FineContent ?? 0m);
                var stresses = VerticalStresses(borehole, depth);
                var effectiveStressKpa = stresses.Effective * Birim.Gm;
                var reasons = new List<string>();
                // Each failed check adds a short code that ends up in the Açıklama column. Any
                // code here means the slice is not evaluated.
                if (layer is null || !SoilLayerRules.IsLiquefiableSoil(soilCode, layer?.UseEscs ?? false)) reasons.Add("S");
                if (pi >= 12m) reasons.Add("PI");
                // A slice at or above the water level, or any slice when groundwater is missing,
                // gets code Y.
                if (groundWater.Item1 || depth <= groundWater.Item2) reasons.Add("Y");
                if (effectiveStressKpa <= 0m) reasons.Add("σ′v");
                var evaluated = reasons.Count == 0;
                var vs1 = evaluated ? AnalysisMath.CalculateVs1(sourceRecord.ShearWaveVelocity, effectiveStressKpa) : 0m;
                var critical = evaluated ? AnalysisMath.CalculateVs1Critical(fc) : 0m;
                var corrected = false; decimal crr = 0m, csr = 0m, fs = 0m; string result;
                // No CRR or CSR is computed when Vs1 ≥ Vs1*: code V is added and the slice is
                // reported as no liquefaction.
                if (!evaluated) result = "Sıvılaşma yok";
                else if (vs1 >= critical) { reasons.Add("V"); result = "Sıvılaşma yok"; }
                else
                {
                    crr = AnalysisMath.CalculateVsCrr75(vs1, critical);
                    csr = AnalysisMath.CalculateLiquefactionCsr(stresses.Total, stresses.Effective, _project.Soil.Sds, depth, _project.Settings.LiquefactionMethod);
                    var kSigma = (decimal)SivilasmaOlcutleri.KSigma((double)effectiveStressKpa, SivilasmaOlcutleri.RolatifSikilik(0d));
                    fs = AnalysisMath.CalculateVsLiquefactionSafetyFactor(crr, _project.Soil.Mw, csr, kSigma);
                    // A result is only accepted when CRR, CSR and FS are all positive. Otherwise
                    // the slice reads "Değerlendirilemedi".
                    corrected = crr > 0m && csr > 0m && fs > 0m;
                    if (!corrected) result = "Değerlendirilemedi";
                    else if (fs > 1.10m) { reasons.Add("K"); result = "Sıvılaşma yok"; }
                    else result = "Sıvılaşma riski";
                }
                // Codes are de-duplicated and joined with spaces. A slice with no codes, such as
                // one at risk, shows "—".
                yield return new VsLiquefactionRow(top, bottom, depth, soilCode, pi, fc, sourceRecord.ShearWaveVelocity, effectiveStressKpa, vs1, critical, crr, csr, fs, corrected, evaluated, result, reasons.Count == 0 ? "—" : string.Join(" ", reasons.Distinct()));
            }
        }
    }
    private (bool Missing, decimal Depth) GroundWaterFor(BoreholeData borehole) => YeraltiSuyu.Durum(_project, borehole);
    /// <summary>
    /// Returns the first layer, by top, whose range holds the depth with the top inclusive and the
    /// bottom exclusive. If none holds it, returns the last layer ending at or above the depth.
    /// Example: with layers 0–4 and 4–9 m, depth 9.5 m returns the 4–9 m layer; a negative depth
    /// returns null.
    /// </summary>
    private static SoilLayer? LayerAtDepth(BoreholeData borehole, decimal depth)
    {
        var layers = borehole.Layers.OrderBy(l => l.TopElevation).ToList();
        return layers.FirstOrDefault(l => depth >= l.TopElevation && depth < l.BottomElevation) ?? layers.LastOrDefault(l => depth >= l.BottomElevation);
    }
    /// <summary>
    /// Sums layer weight down to the depth, using natural unit weight above groundwater and
    /// saturated unit weight below, splitting a layer that the water level crosses. Example: one
    /// layer 0–10 m with natural weight 18 and saturated weight 20, groundwater at 2 m and depth 4
    /// m gives total 2·18 + 2·20 = 76, pore 2·1.00 = 2 and effective 74.
    /// </summary>
    private (decimal Total, decimal Pore, decimal Effective) VerticalStresses(BoreholeData borehole, decimal depth)
    {
        if (depth <= 0) return (0, 0, 0);
        var groundWater = GroundWaterFor(borehole); decimal total = 0;
        var layers = borehole.Layers.OrderBy(l => l.TopElevation).ToList();
        foreach (var layer in layers)
        {
            var top = Math.Max(0m, layer.TopElevation);
            var bottom = Math.Min(depth, layer.BottomElevation);
            if (bottom <= top) continue;
            if (groundWater.Missing || groundWater.Depth >= bottom) total += (bottom - top) * layer.NaturalUnitWeight;
            else if (groundWater.Depth <= top) total += (bottom - top) * layer.SaturatedUnitWeight;
            else { total += (groundWater.Depth - top) * layer.NaturalUnitWeight; total += (bottom - groundWater.Depth) * layer.SaturatedUnitWeight; }
            // Stops once the layer reaching the target depth has been added, since deeper layers
            // contribute nothing.
            if (bottom >= depth) break;
        }
        // A depth below the last layer's bottom is filled with that layer's weights, so the stress
        // keeps growing past the logged profile.
        if (layers.Count > 0 && depth > layers[^1].BottomElevation)
        {
            var layer = layers[^1]; var top = layer.BottomElevation;
            if (groundWater.Missing || groundWater.Depth >= depth) total += (depth - top) * layer.NaturalUnitWeight;
            else if (groundWater.Depth <= top) total += (depth - top) * layer.SaturatedUnitWeight;
            else { total += (groundWater.Depth - top) * layer.NaturalUnitWeight; total += (depth - groundWater.Depth) * layer.SaturatedUnitWeight; }
        }
        var pore = groundWater.Missing ? 0m : Math.Max(0m, depth - groundWater.Depth) * WaterUnitWeight;
        // Effective stress is floored at zero. BuildRows treats zero as code σ′v.
        return (total, pore, Math.Max(0m, total - pore));
    }
    /// <summary>
    /// Blank or "NP" gives 0, which the grid shows as "NP". The current culture is tried first,
    /// then commas are turned into dots. Example: "14,5" fails under an invariant culture but
    /// parses as 14.5 on the retry. Unparsable text also gives 0.
    /// </summary>
    private static decimal ParsePlasticityIndex(string? value)
    {
        if (string.IsNullOrWhiteSpace(value) || value.Equals("NP", StringComparison.OrdinalIgnoreCase)) return 0m;
        if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var parsed)) return parsed;
        return decimal.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out parsed) ? parsed : 0m;
    }
    private void pnlGraph_Paint(object sender, PaintEventArgs e)
    {
        var graphics = e.Graphics; graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        graphics.Clear(Color.White); var bounds = pnlGraph.ClientRectangle;
        // Small panels are only cleared, since the fixed margins would leave no room to plot.
        if (bounds.Width < 220 || bounds.Height < 260) return;
        // Fixed offsets leave space for the depth labels on the left, the title above and the tick
        // labels and legend below.
        var plot = new Rectangle(64, 72, Math.Max(100, bounds.Width - 100), Math.Max(120, bounds.Height - 140));
        using var titleFont = new Font("Segoe UI Semibold", 11, FontStyle.Bold);
        using var labelFont = new Font("Segoe UI", 8);
        using var axisPen = new Pen(Color.FromArgb(75, 85, 95), 1.2f); using var gridPen = new Pen(Color.FromArgb(226, 230, 234));
        using var rawPen = new Pen(Color.FromArgb(37, 99, 160), 2.5f); using var corrected = new Pen(Color.FromArgb(225, 130, 25), 2.5f);
        using var criticalPen = new Pen(Color.FromArgb(185, 45, 35), 1.8f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        graphics.DrawString(OrtakDil.Metin("Düzeltilmiş Jeofizik Vs Profili"), titleFont, Brushes.Black, 14, 14);
        graphics.DrawString(OrtakDil.Metin("Vs / Vs₁ (m/s)"), labelFont, Brushes.Black, plot.Left + plot.Width / 2f - 42, plot.Top - 26);
        graphics.DrawString(OrtakDil.Metin("Derinlik (m)"), labelFont, Brushes.Black, 4, plot.Top - 4);
        graphics.DrawRectangle(axisPen, plot);
        if (_rows.Count == 0) { graphics.DrawString(OrtakDil.Metin("Hesap için Vs profili bulunamadı."), labelFont, Brushes.DimGray, plot.Left + 20, plot.Top + 20); return; }
        // Depth axis runs from 1 m to at most 20 m. Example: a deepest slice bottom of 12 m gives
        // a 0–12 m axis.
        decimal maxDepth = Math.Min(20m, Math.Max(1m, _rows.Max(r => r.Bottom)));
        // Velocity axis has 12% headroom with a 250 m/s floor. Example: a largest value of 300
        // gives 336, and a largest value of 200 gives 250.
        decimal maxVelocity = Math.Max(250m, _rows.SelectMany(r => new[] { r.Vs, r.Vs1, r.Vs1Critical }).Max() * 1.12m);
        for (int index = 0; index <= 5; index++)
        {
            float x = plot.Left + index * plot.Width / 5f; decimal value = maxVelocity * index / 5m;
            graphics.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
            graphics.DrawString(OrtakDil.Metin(value.ToString("0", CultureInfo.GetCultureInfo("tr-TR"))), labelFont, Brushes.DimGray, x - 12, plot.Bottom + 5);
        }
        for (int index = 0; index <= 5; index++)
        {
            float y = plot.Top + index * plot.Height / 5f; decimal value = maxDepth * index / 5m;
            graphics.DrawLine(gridPen, plot.Left, y, plot.Right, y);
            graphics.DrawString(OrtakDil.Metin(value.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR"))), labelFont, Brushes.DimGray, 25, y - 7);
        }
        // Drawn again after the grid so the light gridlines at the edges do not cover the frame.
        graphics.DrawRectangle(axisPen, plot);
        foreach (var row in _rows)
        {
            float y1 = Y(row.Top), y2 = Y(row.Bottom), x = X(row.Vs);
            graphics.DrawLine(rawPen, x, y1, x, y2);
            // Vs1 and the dashed critical line are only drawn for rows flagged as corrected. Raw
            // Vs is drawn for every slice.
            if (row.Corrected)
            {
                float x1 = X(row.Vs1), x2 = X(row.Vs1Critical);
                graphics.DrawLine(corrected, x1, y1, x1, y2);
                graphics.DrawLine(criticalPen, x2, y1, x2, y2);
            }
        }
        float legendY = plot.Bottom + 34;
        graphics.DrawLine(rawPen, plot.Left, legendY, plot.Left + 28, legendY); graphics.DrawString(OrtakDil.Metin("Ham Vs"), labelFont, Brushes.Black, plot.Left + 34, legendY - 7);
        graphics.DrawLine(corrected, plot.Left + 105, legendY, plot.Left + 133, legendY); graphics.DrawString(OrtakDil.Metin("Vs₁"), labelFont, Brushes.Black, plot.Left + 139, legendY - 7);
        graphics.DrawLine(criticalPen, plot.Left + 190, legendY, plot.Left + 218, legendY); graphics.DrawString(OrtakDil.Metin("Vs₁*"), labelFont, Brushes.Black, plot.Left + 224, legendY - 7);
        // Both mappings clamp their input so values outside the axes are drawn on the plot border.
        float X(decimal value) => plot.Left + (float)(Math.Clamp(value, 0, maxVelocity) / maxVelocity) * plot.Width;
        float Y(decimal depth) => plot.Top + (float)(Math.Clamp(depth, 0, maxDepth) / maxDepth) * plot.Height;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds the header, the split between the results grid and the graph panel, and the summary
    /// strip. The legend label explains the codes S, PI, Y, V and K written by BuildRows. Grid
    /// columns are read-only and not sortable, so rows keep depth order.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        pnlHeader = new Panel();
        lblTitle = new Label();
        lblMethod = new Label();
        lblBorehole = new Label();
        lblSds = new Label();
        lblMw = new Label();
        lblPga = new Label();
        lblGwl = new Label();
        btnCalculate = new Button();
        splitMain = new SplitContainer();
        dgvResults = new DataGridView();
        colInterval = new DataGridViewTextBoxColumn { Name = "colInterval" };
        colDepth = new DataGridViewTextBoxColumn { Name = "colDepth" };
        colSoil = new DataGridViewTextBoxColumn { Name = "colSoil" };
        colPi = new DataGridViewTextBoxColumn { Name = "colPi" };
        colFc = new DataGridViewTextBoxColumn { Name = "colFc" };
        colVs = new DataGridViewTextBoxColumn { Name = "colVs" };
        colEffective = new DataGridViewTextBoxColumn { Name = "colEffective" };
        colVs1 = new DataGridViewTextBoxColumn { Name = "colVs1" };
        colVs1Star = new DataGridViewTextBoxColumn { Name = "colVs1Star" };
        colCrr = new DataGridViewTextBoxColumn { Name = "colCrr" };
        colCsr = new DataGridViewTextBoxColumn { Name = "colCsr" };
        colFs = new DataGridViewTextBoxColumn { Name = "colFs" };
        colResult = new DataGridViewTextBoxColumn { Name = "colResult" };
        colExplanation = new DataGridViewTextBoxColumn { Name = "colExplanation" };
        pnlGraph = new Panel();
        pnlSummary = new Panel();
        lblSummaryTitle = new Label();
        lblMinFsCaption = new Label();
        lblMinFs = new Label();
        lblCriticalCaption = new Label();
        lblCritical = new Label();
        lblStatusCaption = new Label();
        lblStatus = new Label();
        lblLegend = new Label();
        btnClose = new Button();
        SuspendLayout();
        pnlHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)splitMain).BeginInit();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvResults).BeginInit();
        pnlSummary.SuspendLayout();

        pnlHeader.Dock = DockStyle.Top;
        pnlHeader.Height = 92;
        pnlHeader.BackColor = Color.FromArgb(239, 246, 252);
        pnlHeader.Controls.AddRange(new Control[] { lblTitle, lblMethod, lblBorehole, lblSds, lblMw, lblPga, lblGwl, btnCalculate });

        lblTitle.Location = new Point(18, 10);
        lblTitle.Size = new Size(540, 28);
        lblTitle.Font = new Font("Segoe UI Semibold", 13f, FontStyle.Bold);
        lblTitle.Text = "Vs ile Sıvılaşma Analizi";

        lblMethod.Location = new Point(20, 42);
        lblMethod.Size = new Size(430, 22);
        lblMethod.Text = "Andrus–Stokoe (2000) — Vs₁ / CRR₇,₅";
        lblMethod.ForeColor = Color.FromArgb(45, 75, 105);

        lblBorehole.Location = new Point(470, 16);
        lblBorehole.Size = new Size(170, 22);
        lblBorehole.Text = "Sondaj: —";

        lblSds.Location = new Point(650, 16);
        lblSds.Size = new Size(130, 22);
        lblSds.Text = "SDS: —";

        lblMw.Location = new Point(790, 46);
        lblMw.Size = new Size(110, 22);
        lblMw.Text = "Mw: —";

        lblPga.Location = new Point(790, 16);
        lblPga.Size = new Size(110, 22);
        lblPga.Text = "PGA: —";

        lblGwl.Location = new Point(470, 46);
        lblGwl.Size = new Size(310, 22);
        lblGwl.Text = "YASS: —";

        btnCalculate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCalculate.Location = new Point(1090, 24);
        btnCalculate.Size = new Size(170, 40);
        btnCalculate.Text = "Hesapla / Yenile";
        btnCalculate.BackColor = Color.FromArgb(39, 120, 181);
        btnCalculate.ForeColor = Color.White;
        btnCalculate.FlatStyle = FlatStyle.Flat;
        btnCalculate.Click += btnCalculate_Click;

        splitMain.Dock = DockStyle.Fill;
        splitMain.Size = new Size(1280, 530);
        splitMain.Orientation = Orientation.Vertical;
        splitMain.Panel1MinSize = 650;
        splitMain.Panel2MinSize = 280;
        splitMain.SplitterDistance = 900;
        splitMain.Panel1.Controls.Add(dgvResults);
        splitMain.Panel2.Controls.Add(pnlGraph);

        dgvResults.Dock = DockStyle.Fill;
        dgvResults.AllowUserToAddRows = false;
        dgvResults.AllowUserToDeleteRows = false;
        dgvResults.AllowUserToResizeRows = false;
        dgvResults.ReadOnly = true;
        dgvResults.RowHeadersVisible = false;
        dgvResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvResults.MultiSelect = false;
        dgvResults.BackgroundColor = Color.White;
        dgvResults.BorderStyle = BorderStyle.Fixed3D;
        dgvResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgvResults.ColumnHeadersHeight = 40;
        dgvResults.RowTemplate.Height = 30;
        dgvResults.Columns.AddRange(new DataGridViewColumn[] { colInterval, colDepth, colSoil, colPi, colFc, colVs, colEffective, colVs1, colVs1Star, colCrr, colCsr, colFs, colResult, colExplanation });

        colInterval.HeaderText = "Aralık (m)";
        colInterval.FillWeight = 80f;
        colDepth.HeaderText = "z (m)";
        colDepth.FillWeight = 55f;
        colSoil.HeaderText = "Zemin";
        colSoil.FillWeight = 55f;
        colPi.HeaderText = "PI";
        colPi.FillWeight = 45f;
        colFc.HeaderText = "FC (%)";
        colFc.FillWeight = 55f;
        colVs.HeaderText = "Vs (m/s)";
        colVs.FillWeight = 65f;
        colEffective.HeaderText = "σ′v (kPa)";
        colEffective.FillWeight = 70f;
        colVs1.HeaderText = "Vs₁ (m/s)";
        colVs1.FillWeight = 70f;
        colVs1Star.HeaderText = "Vs₁* (m/s)";
        colVs1Star.FillWeight = 72f;
        colCrr.HeaderText = "CRR₇,₅";
        colCrr.FillWeight = 62f;
        colCsr.HeaderText = "CSR";
        colCsr.FillWeight = 58f;
        colFs.HeaderText = "FS";
        colFs.FillWeight = 55f;
        colResult.HeaderText = "Sonuç";
        colResult.FillWeight = 100f;
        colExplanation.HeaderText = "Açıklama";
        colExplanation.FillWeight = 90f;
        colInterval.SortMode = DataGridViewColumnSortMode.NotSortable;
        colDepth.SortMode = DataGridViewColumnSortMode.NotSortable;
        colSoil.SortMode = DataGridViewColumnSortMode.NotSortable;
        colPi.SortMode = DataGridViewColumnSortMode.NotSortable;
        colFc.SortMode = DataGridViewColumnSortMode.NotSortable;
        colVs.SortMode = DataGridViewColumnSortMode.NotSortable;
        colEffective.SortMode = DataGridViewColumnSortMode.NotSortable;
        colVs1.SortMode = DataGridViewColumnSortMode.NotSortable;
        colVs1Star.SortMode = DataGridViewColumnSortMode.NotSortable;
        colCrr.SortMode = DataGridViewColumnSortMode.NotSortable;
        colCsr.SortMode = DataGridViewColumnSortMode.NotSortable;
        colFs.SortMode = DataGridViewColumnSortMode.NotSortable;
        colResult.SortMode = DataGridViewColumnSortMode.NotSortable;
        colExplanation.SortMode = DataGridViewColumnSortMode.NotSortable;

        pnlGraph.Dock = DockStyle.Fill;
        pnlGraph.BackColor = Color.White;
        pnlGraph.Paint += pnlGraph_Paint;
        pnlGraph.Resize += pnlGraph_Resize;

        pnlSummary.Dock = DockStyle.Bottom;
        pnlSummary.Height = 138;
        pnlSummary.BackColor = Color.FromArgb(248, 249, 251);
        pnlSummary.Controls.AddRange(new Control[] { lblSummaryTitle, lblMinFsCaption, lblMinFs, lblCriticalCaption, lblCritical, lblStatusCaption, lblStatus, lblLegend, btnClose });

        lblSummaryTitle.Location = new Point(18, 10);
        lblSummaryTitle.Size = new Size(160, 24);
        lblSummaryTitle.Font = new Font("Segoe UI Semibold", 10f, FontStyle.Bold);
        lblSummaryTitle.Text = "Analiz özeti";

        lblMinFsCaption.Location = new Point(20, 44);
        lblMinFsCaption.Size = new Size(100, 22);
        lblMinFsCaption.Text = "Minimum FS:";

        lblMinFs.Location = new Point(122, 44);
        lblMinFs.Size = new Size(110, 22);
        lblMinFs.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
        lblMinFs.Text = "—";

        lblCriticalCaption.Location = new Point(255, 44);
        lblCriticalCaption.Size = new Size(105, 22);
        lblCriticalCaption.Text = "Kritik derinlik:";

        lblCritical.Location = new Point(360, 44);
        lblCritical.Size = new Size(110, 22);
        lblCritical.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
        lblCritical.Text = "—";

        lblStatusCaption.Location = new Point(500, 44);
        lblStatusCaption.Size = new Size(60, 22);
        lblStatusCaption.Text = "Sonuç:";

        lblStatus.Location = new Point(560, 44);
        lblStatus.Size = new Size(260, 22);
        lblStatus.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
        lblStatus.Text = "Hesaplanmadı";

        lblLegend.Location = new Point(20, 74);
        lblLegend.Size = new Size(1090, 52);
        lblLegend.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblLegend.Text = "S: zemin türü hesap dışı PI: PI ≥ 12 Y: YASS üstü V: Vs₁ ≥ Vs₁* K: FS > 1,10";
        lblLegend.ForeColor = Color.DimGray;

        btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnClose.Location = new Point(1130, 79);
        btnClose.Size = new Size(130, 36);
        btnClose.Text = "Kapat";
        btnClose.Click += btnClose_Click;

        AutoScaleDimensions = new SizeF(8f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1280, 760);
        MinimumSize = new Size(1100, 680);
        Font = new Font("Segoe UI", 9f);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Vs ile Sıvılaşma Analizi";
        Controls.Add(splitMain);
        Controls.Add(pnlSummary);
        Controls.Add(pnlHeader);
        pnlSummary.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dgvResults).EndInit();
        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitMain).EndInit();
        splitMain.ResumeLayout(false);
        pnlHeader.ResumeLayout(false);
        ResumeLayout(false);
    }
}
