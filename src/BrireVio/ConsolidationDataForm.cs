/*
 * Dialog that edits one soil layer's laboratory consolidation data on three tabs and writes the
 * results back into a private working copy of that layer. The Mv tab reads (ΔP, mv) rows, sorts
 * them and interpolates an mv at the layer's mid-depth effective stress. The Cc–Cr tab reads
 * (pressure, e) rows, plots them on a log-pressure chart and builds a curve either from an
 * automatic suggestion or from three user-picked point pairs (virgin/tangent, Cc, Cr). The Cv tab
 * turns specimen height, drainage and t50/t90 into Cv. Grid edits flow grid → Commit* →
 * _workingLayer → AnalysisMath → labels and chart, and Save and Close runs every commit in turn
 * before returning the copy through ResultLayer.
 */
using BrireVio.Models;
using QuadeLin.Ortak;
using System.Globalization;

namespace BrireVio;

public partial class ConsolidationDataForm : Form
{
    /// <summary>
    /// Every edit goes into this copy and never into the layer passed in, so closing with Cancel
    /// leaves the caller's layer as it was.
    /// </summary>
    private readonly SoilLayer _workingLayer;
    /// <summary>
    /// Set once in the constructor and clamped to at least zero, so a negative input is treated as
    /// 0 kPa. Every Mv interpolation and curve calculation uses it.
    /// </summary>
    private readonly decimal _effectiveStressKpa;
    /// <summary>
    /// Result of the last automatic or manual curve run. It is null when there is none, or when a
    /// new selection or a data change made the old result stale. The painter and the Apply button
    /// read it.
    /// </summary>
    private AnalysisMath.ConsolidationCurveCalculation? _curveCalculation;
    /// <summary>
    /// Says which point pair a click on the chart adds to. None means clicks on the chart are
    /// ignored.
    /// </summary>
    private GraphSelectionTarget _selectionTarget = GraphSelectionTarget.None;
    /// <summary>
    /// Records whether _curveCalculation came from the suggestion or from the manual pairs. That
    /// decides the chart overlays, the result label prefix and the selection mode string saved to
    /// the layer.
    /// </summary>
    private CalculationSource _calculationSource = CalculationSource.None;
    /// <summary>
    /// Suggestion method used by the last automatic run: 2 when the Pacheco Silva path was forced,
    /// otherwise 0. It is written to the layer only when an automatic result is applied.
    /// </summary>
    private int _oneriYontemi;

    /// <summary>
    /// Calls Clone on each read instead of handing out _workingLayer, so the caller cannot change
    /// the form's working state through the returned object.
    /// </summary>
    public SoilLayer ResultLayer => _workingLayer.Clone();

    /// <summary>
    /// Starts true, so value-change events raised inside InitializeComponent (the drainage
    /// SelectedIndex and the numeric Value assignments) are ignored. LoadLayerData is what sets it
    /// back to false.
    /// </summary>
    private bool _loading = true;

    /// <summary>
    /// Indices into ConsolidationLaboratoryPoints in the order they were clicked. Each list holds
    /// at most two distinct entries, and a complete manual selection needs all three lists to hold
    /// two.
    /// </summary>
    private readonly List<int> _virginIndexes = new();
    private readonly List<int> _ccIndexes = new();
    private readonly List<int> _crIndexes = new();

    /// <summary>
    /// Clones the layer before InitializeComponent runs. The grid and Cv handlers that fire during
    /// setup dereference _workingLayer, and _loading is already true, so those handlers return
    /// early.
    /// </summary>
    public ConsolidationDataForm(SoilLayer layer, decimal effectiveStressKpa)
    {
        _workingLayer = layer.Clone();
        _effectiveStressKpa = Math.Max(0m, effectiveStressKpa);
        InitializeComponent();
        PencereSabitleme.Uygula(this);

        // Guards against a drainage combo that has items but no selection. The Cv math treats
        // index 0 as double drainage.
        if (cmbCvDrainage.SelectedIndex < 0 && cmbCvDrainage.Items.Count > 0)
        {
            cmbCvDrainage.SelectedIndex = 0;
        }

        // Fills the grids and Cv inputs here. Selection restore and curve recalculation wait until
        // Shown, because the chart needs a sized panel to work.
        LoadLayerData();
    }

    /// <summary>
    /// Runs once the form is on screen. It numbers the rows, shows the stress labels and the mv
    /// preview without applying it, restores the saved point pairs, and then rebuilds whichever
    /// curve the layer last had applied.
    /// </summary>
    private void ConsolidationDataForm_Shown(object? sender, EventArgs e)
    {
        RenumberMvRows();
        RenumberCcCrRows();
        UpdateEffectiveStressLabels();
        RefreshMvPreview(false);
        LoadManualSelectionFromLayer();
        UpdateSelectionStatus();

        // A saved "Manuel" mode is recomputed silently only when all three pairs survived
        // LoadPair. A saved accepted suggestion is rerun only with at least 4 points, the same
        // minimum the Suggest button enforces. Any other state just repaints the bare data.
        if (_workingLayer.ConsolidationLaboratorySelectionMode == "Manuel" && HasCompleteManualSelection())
        {
            CalculateManualCurve(false);
        }
        else if (_workingLayer.ConsolidationLaboratorySelectionMode == "Otomatik öneri kabul edildi" && _workingLayer.ConsolidationLaboratoryPoints.Count >= 4)
        {
            CalculateAutomaticSuggestion(false);
        }
        else pnlCcCrGraph.Invalidate();
    }

    /// <summary>
    /// Copies the layer's stored data into the controls inside a _loading block. The grid and value
    /// events this raises therefore neither commit data nor clear selections, and the finally block
    /// re-enables them even if a step throws.
    /// </summary>
    private void LoadLayerData()
    {
        _loading = true;
        try
        {
            dgvMv.Rows.Clear();
            // A null list is treated as empty. Each row gets a null No cell, which RenumberMvRows
            // fills in later.
            foreach (var p in _workingLayer.MvLaboratoryPoints ?? new List<MvLaboratoryPoint>())
            {
                dgvMv.Rows.Add(null, F(p.DeltaSigmaKgCm2, 4), F(p.MvCm2Kg, 6));
            }

            dgvCcCr.Rows.Clear();
            foreach (var p in _workingLayer.ConsolidationLaboratoryPoints ?? new List<ConsolidationLaboratoryPoint>())
            {
                // Older points with no positive PressureKpa show their LoadKn value in the
                // pressure column. The next commit stores it back as PressureKpa.
                dgvCcCr.Rows.Add(null, F(p.PressureKpa > 0m ? p.PressureKpa : p.LoadKn, 6), F(p.VoidRatio, 6));
            }

            // Stored values are clamped into each control's Minimum..Maximum, because assigning an
            // out-of-range Value would throw. A height of zero or less falls back to 20 mm, then
            // is clamped to 1..200.
            nudCvHeight.Value = Math.Min(nudCvHeight.Maximum, Math.Max(nudCvHeight.Minimum, _workingLayer.ConsolidationCvSpecimenHeightMm > 0m ? _workingLayer.ConsolidationCvSpecimenHeightMm : 20m));
            nudCvT50.Value = Math.Min(nudCvT50.Maximum, Math.Max(nudCvT50.Minimum, _workingLayer.ConsolidationCvT50Minutes));
            nudCvT90.Value = Math.Min(nudCvT90.Maximum, Math.Max(nudCvT90.Minimum, _workingLayer.ConsolidationCvT90Minutes));
            // Only an exact case-insensitive "Tek drenaj" selects index 1. Any other string,
            // including null or empty, selects index 0.
            cmbCvDrainage.SelectedIndex = string.Equals(_workingLayer.ConsolidationDrainageCondition, "Tek drenaj", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            UpdateCvLaboratoryPreview();
        }
        finally
        {
            _loading = false;
        }
    }

    /// <summary>
    /// Must run after the Cc–Cr points are on the layer, because ValidIndex checks each stored
    /// index against the current point count.
    /// </summary>
    private void LoadManualSelectionFromLayer()
    {
        LoadPair(_virginIndexes, _workingLayer.ConsolidationVirginPoint1Index, _workingLayer.ConsolidationVirginPoint2Index);
        LoadPair(_ccIndexes, _workingLayer.ConsolidationCcPoint1Index, _workingLayer.ConsolidationCcPoint2Index);
        LoadPair(_crIndexes, _workingLayer.ConsolidationCrPoint1Index, _workingLayer.ConsolidationCrPoint2Index);
    }

    /// <summary>
    /// Keeps only the indices that fit the point list and drops a second index equal to the first.
    /// For example, stored (3, 3) becomes [3], so that pair counts as incomplete and the manual
    /// curve is not rebuilt.
    /// </summary>
    private void LoadPair(List<int> target, int first, int second)
    {
        target.Clear();
        if (ValidIndex(first)) target.Add(first);
        if (ValidIndex(second) && second != first) target.Add(second);
    }

    private bool ValidIndex(int index) =>
        index >= 0 && index < _workingLayer.ConsolidationLaboratoryPoints.Count;

    /// <summary>
    /// Mirrors the three lists into the layer's six index fields, with -1 for any missing slot, and
    /// always resets the curvature point index to -1. It is called before each manual calculation,
    /// apply and save, so the layer always matches what the chart shows.
    /// </summary>
    private void SaveManualSelectionToLayer()
    {
        _workingLayer.ConsolidationCurvaturePointIndex = -1;
        _workingLayer.ConsolidationVirginPoint1Index = PairIndex(_virginIndexes, 0);
        _workingLayer.ConsolidationVirginPoint2Index = PairIndex(_virginIndexes, 1);
        _workingLayer.ConsolidationCcPoint1Index = PairIndex(_ccIndexes, 0);
        _workingLayer.ConsolidationCcPoint2Index = PairIndex(_ccIndexes, 1);
        _workingLayer.ConsolidationCrPoint1Index = PairIndex(_crIndexes, 0);
        _workingLayer.ConsolidationCrPoint2Index = PairIndex(_crIndexes, 1);
    }

    /// <summary>
    /// Returns -1 when the list is shorter than index + 1. For example, a one-element list yields
    /// -1 for slot 1.
    /// </summary>
    private static int PairIndex(IReadOnlyList<int> source, int index) =>
        source.Count > index ? source[index] : -1;

    private void UpdateEffectiveStressLabels()
    {
        // Converts kPa to kg/cm² with a factor of 98.070. For example, 196.14 kPa shows as 2
        // kg/cm².
        decimal kgCm2 = _effectiveStressKpa / 98.070m;
        lblMvEffectiveStress.Text = OrtakDil.K("Tabaka orta noktası efektif gerilmesi:\r\nσ′v,orta = {0:0.##} kPa = {1:0.####} kg/cm²", _effectiveStressKpa, kgCm2);
        lblCcCrEffectiveStress.Text = OrtakDil.K("Tabaka orta noktası: σ′v,orta = {0:0.##} kPa", _effectiveStressKpa);
    }

    private void btnApplyMv_Click(object? sender, EventArgs e)
    {
        // A failed commit has already shown the warning and left the layer's Mv points unchanged,
        // so nothing is applied.
        if (!CommitMvGrid(showMessage: true)) return;
        RefreshMvPreview(applyToLayer: true);
    }

    /// <summary>
    /// Rebuilds the Mv point list from the grid. A row with both cells blank is skipped. A row with
    /// one blank or non-numeric cell, ΔP ≤ 0 or mv &lt; 0 rejects the whole grid and leaves the
    /// layer untouched. On success the points are stored sorted by ascending ΔP, whatever the grid
    /// order.
    /// </summary>
    private bool CommitMvGrid(bool showMessage)
    {
        var points = new List<MvLaboratoryPoint>();

        foreach (DataGridViewRow row in dgvMv.Rows)
        {
            if (row.IsNewRow) continue;

            string deltaText = Convert.ToString(row.Cells[colMvDeltaSigma.Index].Value)?.Trim() ?? string.Empty;
            string mvText = Convert.ToString(row.Cells[colMvValue.Index].Value)?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(deltaText) && string.IsNullOrWhiteSpace(mvText)) continue;

            if (!TryParseDecimal(deltaText, out decimal deltaSigma) || deltaSigma <= 0m ||
                !TryParseDecimal(mvText, out decimal mv) || mv < 0m)
            {
                if (showMessage)
                {
                    Mesaj.Show(this, "Mv tablosunda ΔP/Δσ sıfırdan büyük, mv ise sıfır veya daha büyük sayısal değer olmalıdır.", "Deney Verisi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }

            points.Add(new MvLaboratoryPoint { DeltaSigmaKgCm2 = deltaSigma, MvCm2Kg = mv });
        }

        _workingLayer.MvLaboratoryPoints = points.OrderBy(point => point.DeltaSigmaKgCm2).ToList();
        return true;
    }

    /// <summary>
    /// Interpolates mv at the mid-depth stress from the stored points. With applyToLayer it also
    /// writes the result to the layer and sets the auto flag. When interpolation fails it only
    /// changes the label, so a previously applied mv stays on the layer.
    /// </summary>
    private void RefreshMvPreview(bool applyToLayer)
    {
        if (!AnalysisMath.TryInterpolateLaboratoryMv(_workingLayer.MvLaboratoryPoints, _effectiveStressKpa, out decimal mvBase, out string detail))
        {
            lblMvResult.Text = "Sonuç: Laboratuvar mv verisi girilmedi.";
            return;
        }

        if (applyToLayer)
        {
            _workingLayer.VolumetricCompressibility = mvBase;
            _workingLayer.AutoVolumetricCompressibility = true;
        }

        lblMvResult.Text = $"mv = {mvBase:0.######} cm²/kg\r\n{detail}";
    }

    private void btnCalculateCcCr_Click(object? sender, EventArgs e)
    {
        // Reads the grid first, so the suggestion always uses what is currently typed.
        if (!CommitCcCrGrid(showMessage: true)) return;

        if (_workingLayer.ConsolidationLaboratoryPoints.Count < 4)
        {
            Mesaj.Show(this, "Öneri hesabı için en az 4 deney noktası girin.", "Cc–Cr Deney Hesabı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The warning is shown on every interactive suggestion, before any result appears.
        Mesaj.Show(this, "Programın otomatik seçtiği referans bölgesi ve doğrular yalnızca ÖNERİDİR. Özellikle ön konsolidasyon basıncı bazı deney eğrilerinde hatalı veya fiziksel olarak anlamsız seçilebilir.\r\n\r\nSonucu kontrol edin; mümkünse grafikten noktaları kendiniz seçerek MANUEL hesabı kullanın.", "Otomatik Öneri Uyarısı", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        CalculateAutomaticSuggestion(showMessage: true);
    }

    /// <summary>
    /// Runs the automatic fit on the stored points. Pacheco Silva is forced whenever the run is
    /// interactive, or when the layer last accepted method 2 or higher. A silent restore of a layer
    /// that stored 0 or 1 runs without it and records 0.
    /// </summary>
    private void CalculateAutomaticSuggestion(bool showMessage)
    {
        bool forcePachecoSilva = showMessage || _workingLayer.ConsolidationOneriYontemi >= 2;
        _curveCalculation = AnalysisMath.CalculateConsolidationCurve(_workingLayer.ConsolidationLaboratoryPoints, _effectiveStressKpa, forcePachecoSilva);
        _oneriYontemi = forcePachecoSilva ? 2 : 0;
        _calculationSource = CalculationSource.AutomaticSuggestion;
        ShowCurveResult(showMessage);
    }

    private void btnManualCalculate_Click(object? sender, EventArgs e)
    {
        if (!CommitCcCrGrid(showMessage: true)) return;
        CalculateManualCurve(showMessage: true);
    }

    /// <summary>
    /// Saves the pairs first, then passes the six indices with -1 for any missing slot. An
    /// incomplete or degenerate selection comes back as Success = false with a message rather than
    /// an exception path here. The return value lets callers stop an apply or save.
    /// </summary>
    private bool CalculateManualCurve(bool showMessage)
    {
        SaveManualSelectionToLayer();
        _curveCalculation = AnalysisMath.CalculateManualConsolidationCurve(
            _workingLayer.ConsolidationLaboratoryPoints,
            _effectiveStressKpa,
            PairIndex(_virginIndexes, 0), PairIndex(_virginIndexes, 1),
            PairIndex(_ccIndexes, 0), PairIndex(_ccIndexes, 1),
            PairIndex(_crIndexes, 0), PairIndex(_crIndexes, 1));
        _calculationSource = CalculationSource.Manual;
        ShowCurveResult(showMessage);
        return _curveCalculation.Success;
    }

    private void ShowCurveResult(bool showMessage)
    {
        // A null result means nothing has been calculated since the last reset, so the label and
        // chart are left for other code to update.
        if (_curveCalculation == null) return;

        // On failure the chart is repainted anyway, so stale overlays disappear. The painter draws
        // no result overlays unless Success is true.
        if (!_curveCalculation.Success)
        {
            lblCcCrResult.Text = "Sonuç: " + _curveCalculation.Message;
            pnlCcCrGraph.Invalidate();
            if (showMessage)
            {
                Mesaj.Show(this, _curveCalculation.Message, "Cc–Cr Deney Hesabı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return;
        }

        string sourceText = _calculationSource == CalculationSource.Manual ? "MANUEL" : "ÖNERİ";
        lblCcCrResult.Text =
            $"{sourceText}: Cc={_curveCalculation.CompressionIndex:0.####}   Cr/Cs={_curveCalculation.RecompressionIndex:0.####}\r\n" +
            $"σ′p={_curveCalculation.PreconsolidationPressureKpa:0.##} kPa   e₀={_curveCalculation.InitialVoidRatio:0.####}";
        pnlCcCrGraph.Invalidate();
    }

    /// <summary>
    /// Applies the current curve result to the layer. If there is no successful result it first
    /// tries the manual pairs, and only when they are incomplete does it ask the user to calculate.
    /// An automatic result must also be confirmed with Yes before it reaches the layer.
    /// </summary>
    private void btnApplyCcCr_Click(object? sender, EventArgs e)
    {
        if (!CommitCcCrGrid(showMessage: true)) return;
        if (_curveCalculation == null || !_curveCalculation.Success)
        {
            if (HasCompleteManualSelection())
            {
                if (!CalculateManualCurve(showMessage: true)) return;
            }
            else
            {
                Mesaj.Show(this, "Önce manuel noktaları seçip 'Manuel Hesapla' düğmesine basın veya 'Öneri Yap' ile otomatik öneriyi oluşturun.", "Cc–Cr Deney Hesabı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        if (_calculationSource == CalculationSource.AutomaticSuggestion)
        {
            DialogResult answer = Mesaj.Show(this,
                "Bu sonuç programın OTOMATİK ÖNERİSİDİR ve doğru olmayabilir. Bu değerler tabakaya uygulansın mı?",
                "Otomatik Öneriyi Uygula", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (answer != DialogResult.Yes) return;
        }

        ApplyCurrentCurveToLayer();
        Mesaj.Show(this, "Hesaplanan Cc, Cr/Cs, σ′p ve e₀ değerleri tabakaya uygulandı.", "Deney Verisi", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Copies Cc, Cr, e₀ and σ′p onto the layer and sets the auto-indices flag. It then records the
    /// point pairs and a mode string, "Manuel" or "Otomatik öneri kabul edildi", which the Shown
    /// handler uses to rebuild the same curve next time.
    /// </summary>
    private void ApplyCurrentCurveToLayer()
    {
        if (_curveCalculation == null || !_curveCalculation.Success) return;

        _workingLayer.CompressionIndex = _curveCalculation.CompressionIndex;
        _workingLayer.RecompressionIndex = _curveCalculation.RecompressionIndex;
        _workingLayer.VoidRatio = _curveCalculation.InitialVoidRatio;
        _workingLayer.PreconsolidationPressure = _curveCalculation.PreconsolidationPressureKpa;
        _workingLayer.AutoCompressionIndices = true;

        SaveManualSelectionToLayer();
        _workingLayer.ConsolidationLaboratorySelectionMode = _calculationSource == CalculationSource.Manual
            ? "Manuel" : "Otomatik öneri kabul edildi";
        // A manual apply leaves the stored suggestion method as it was.
        if (_calculationSource != CalculationSource.Manual)
        {
            _workingLayer.ConsolidationOneriYontemi = _oneriYontemi;
        }
    }

    /// <summary>
    /// Same row rules as CommitMvGrid, except that rows are not sorted: point indices follow grid
    /// order, with blank rows left out. Only PressureKpa and VoidRatio are set on the new points.
    /// </summary>
    private bool CommitCcCrGrid(bool showMessage)
    {
        var points = new List<ConsolidationLaboratoryPoint>();

        foreach (DataGridViewRow row in dgvCcCr.Rows)
        {
            if (row.IsNewRow) continue;

            string loadText = Convert.ToString(row.Cells[colCcCrLoad.Index].Value)?.Trim() ?? string.Empty;
            string eText = Convert.ToString(row.Cells[colCcCrVoidRatio.Index].Value)?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(loadText) && string.IsNullOrWhiteSpace(eText)) continue;

            if (!TryParseDecimal(loadText, out decimal pressure) || pressure <= 0m ||
                !TryParseDecimal(eText, out decimal voidRatio) || voidRatio < 0m)
            {
                if (showMessage)
                {
                    Mesaj.Show(this, "Cc–Cr tablosunda basınç sıfırdan büyük, boşluk oranı e ise sıfır veya daha büyük sayısal değer olmalıdır.", "Deney Verisi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }

            points.Add(new ConsolidationLaboratoryPoint { PressureKpa = pressure, VoidRatio = voidRatio });
        }

        _workingLayer.ConsolidationLaboratoryPoints = points;
        return true;
    }

    private void btnSelectVirgin_Click(object? sender, EventArgs e)
    {
        BeginPairSelection(GraphSelectionTarget.Virgin, _virginIndexes, "Grafikte Casagrande teğet / VIRGIN doğrusunu tanımlayan 2 noktayı tıklayın. Program bu doğrunun orta noktasından yatay ve açıortay oluşturacaktır.");
    }

    private void btnSelectCc_Click(object? sender, EventArgs e)
    {
        BeginPairSelection(GraphSelectionTarget.Cc, _ccIndexes, "Grafikte Cc hesabında kullanılacak 2 noktayı tıklayın.");
    }

    private void btnSelectCr_Click(object? sender, EventArgs e)
    {
        BeginPairSelection(GraphSelectionTarget.Cr, _crIndexes, "Grafikte Cr/Cs hesabında kullanılacak 2 noktayı tıklayın. Boşaltma kolundan da seçebilirsiniz.");
    }

    /// <summary>
    /// Restarts only the chosen pair and discards the current result. Any σ′p overlay disappears,
    /// and the chart shows the selection-mode banner until two points are clicked.
    /// </summary>
    private void BeginPairSelection(GraphSelectionTarget target, List<int> indexes, string instruction)
    {
        _selectionTarget = target;
        indexes.Clear();
        _curveCalculation = null;
        _calculationSource = CalculationSource.None;
        UpdateSelectionStatus(instruction);
        pnlCcCrGraph.Invalidate();
    }

    /// <summary>
    /// Also sets the saved mode to "Yok", so reopening the form does not rebuild a curve from the
    /// cleared pairs.
    /// </summary>
    private void btnClearSelections_Click(object? sender, EventArgs e)
    {
        ClearManualSelections();
        _workingLayer.ConsolidationLaboratorySelectionMode = "Yok";
        UpdateSelectionStatus("Manuel seçimler temizlendi.");
        pnlCcCrGraph.Invalidate();
    }

    /// <summary>
    /// Resets the click target, all three pairs and the result, then writes -1 to every saved index
    /// through SaveManualSelectionToLayer.
    /// </summary>
    private void ClearManualSelections()
    {
        _selectionTarget = GraphSelectionTarget.None;
        _virginIndexes.Clear();
        _ccIndexes.Clear();
        _crIndexes.Clear();
        _curveCalculation = null;
        _calculationSource = CalculationSource.None;
        SaveManualSelectionToLayer();
    }

    /// <summary>
    /// All three pairs must hold exactly two indices. A partial selection never triggers a manual
    /// calculation on save or click.
    /// </summary>
    private bool HasCompleteManualSelection() =>
        _virginIndexes.Count == 2 && _ccIndexes.Count == 2 && _crIndexes.Count == 2;

    private void UpdateSelectionStatus(string? instruction = null)
    {
        string selected = $"Virgin/teğet: {PairLabel(_virginIndexes)}\r\nCc: {PairLabel(_ccIndexes)} | Cr/Cs: {PairLabel(_crIndexes)}";
        lblSelectionStatus.Text = string.IsNullOrWhiteSpace(instruction) ? selected : instruction + "\r\n" + selected;
    }

    /// <summary>
    /// Labels are one-based positions in the committed point list, with the stored pressure. For
    /// example, index 0 at 50 kPa shows as "P1 (50 kPa)". An out-of-range index shows "—".
    /// </summary>
    private string PointLabel(int index)
    {
        if (!ValidIndex(index)) return "—";
        var point = _workingLayer.ConsolidationLaboratoryPoints[index];
        return $"P{index + 1} ({point.PressureKpa:0.###} kPa)";
    }

    private string PairLabel(IReadOnlyList<int> indexes) =>
        indexes.Count == 0 ? "—" : string.Join(" – ", indexes.Select(PointLabel));

    /// <summary>
    /// Maps a click to the nearest plotted point. It commits the grid first so indices match the
    /// chart, rebuilds the same plot geometry the painter uses, and compares screen distances. Once
    /// all three pairs are complete it recalculates the manual curve silently.
    /// </summary>
    private void pnlCcCrGraph_MouseClick(object? sender, MouseEventArgs e)
    {
        if (_selectionTarget == GraphSelectionTarget.None) return;
        if (!CommitCcCrGrid(showMessage: true)) return;

        var points = GetGraphPoints();
        if (points.Count < 2) return;

        if (!TryGetPlotGeometry(points, out RectangleF plot, out double minX, out double maxX, out double minE, out double maxE)) return;
        // These local mappings must match ToX/ToY in the Paint handler. Otherwise the point hit
        // here would differ from the point drawn under the cursor.
        float Px(double x) => plot.Left + (float)((x - minX) / (maxX - minX) * plot.Width);
        float Py(double value) => plot.Top + (float)((maxE - value) / (maxE - minE) * plot.Height);

        int nearest = -1;
        double nearestDistance = double.MaxValue;
        for (int i = 0; i < points.Count; i++)
        {
            float px = Px(Math.Log10((double)points[i].PressureKpa));
            float py = Py((double)points[i].VoidRatio);
            // Distance is in pixels. For example, a point drawn at (200, 150) clicked at (210,
            // 160) is about 14.1 px away, inside the 18 px limit.
            double distance = Math.Sqrt((px - e.X) * (px - e.X) + (py - e.Y) * (py - e.Y));
            if (distance < nearestDistance) { nearestDistance = distance; nearest = i; }
        }

        // Misses are prepended to the status text, so repeated misses stack until the next
        // UpdateSelectionStatus call.
        if (nearest < 0 || nearestDistance > 18)
        {
            lblSelectionStatus.Text = "Bir deney noktasının üzerine veya çok yakınına tıklayın.\r\n" + lblSelectionStatus.Text;
            return;
        }

        switch (_selectionTarget)
        {
            case GraphSelectionTarget.Virgin: AddPairPoint(_virginIndexes, nearest); break;
            case GraphSelectionTarget.Cc: AddPairPoint(_ccIndexes, nearest); break;
            case GraphSelectionTarget.Cr: AddPairPoint(_crIndexes, nearest); break;
        }

        SaveManualSelectionToLayer();
        UpdateSelectionStatus();
        pnlCcCrGraph.Invalidate();

        if (HasCompleteManualSelection())
        {
            CalculateManualCurve(showMessage: false);
        }
    }

    /// <summary>
    /// A point already in the pair is ignored. Reaching two points ends selection mode, so further
    /// clicks do nothing until a Select button is pressed again.
    /// </summary>
    private void AddPairPoint(List<int> indexes, int index)
    {
        if (!indexes.Contains(index)) indexes.Add(index);
        if (indexes.Count >= 2) _selectionTarget = GraphSelectionTarget.None;
    }

    /// <summary>
    /// Commits everything regardless of the active tab. An invalid Mv or Cc–Cr grid, or a failing
    /// complete manual selection, stops here and keeps the form open. Otherwise it stores the Cv
    /// inputs, fills in Cv if none was applied, applies mv only when points exist, and applies a
    /// complete manual curve before returning OK.
    /// </summary>
    private void btnSaveClose_Click(object? sender, EventArgs e)
    {
        if (!CommitMvGrid(showMessage: true)) return;
        if (!CommitCcCrGrid(showMessage: true)) return;

        // Kaydet ve Kapat: sekme hangisi olursa olsun tüm deney girdileri kaybolmadan uygulanır.
        CommitCvLaboratoryInputs();
        CvOnizlemesiniUygulanmadiysaUygula();
        RefreshMvPreview(applyToLayer: _workingLayer.MvLaboratoryPoints.Count > 0);

        SaveManualSelectionToLayer();
        if (HasCompleteManualSelection())
        {
            if (!CalculateManualCurve(showMessage: true)) return;
            ApplyCurrentCurveToLayer();
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Stores the raw inputs first, so they survive even when the computed Cv is not positive.
    /// Index 0 of the drainage combo is passed as double drainage.
    /// </summary>
    private void btnCvT50_Click(object? sender, EventArgs e)
    {
        CommitCvLaboratoryInputs();
        decimal cv = AnalysisMath.CalculateCvFromT50(nudCvHeight.Value, nudCvT50.Value, cmbCvDrainage.SelectedIndex == 0);
        // A non-positive result, as with a zero t50, leaves any previously applied Cv and its
        // source text unchanged.
        if (cv <= 0m)
        {
            Mesaj.Show(this, "Numune yüksekliği ve t50 değeri sıfırdan büyük olmalıdır.", "Cv", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        _workingLayer.ConsolidationCoefficientCvM2Year = cv;
        _workingLayer.ConsolidationCvSource = "Casagrande t50";
        UpdateCvLaboratoryPreview();
    }

    private void btnCvT90_Click(object? sender, EventArgs e)
    {
        CommitCvLaboratoryInputs();
        decimal cv = AnalysisMath.CalculateCvFromT90(nudCvHeight.Value, nudCvT90.Value, cmbCvDrainage.SelectedIndex == 0);
        if (cv <= 0m)
        {
            Mesaj.Show(this, "Numune yüksekliği ve t90 değeri sıfırdan büyük olmalıdır.", "Cv", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        _workingLayer.ConsolidationCoefficientCvM2Year = cv;
        _workingLayer.ConsolidationCvSource = "Taylor t90";
        UpdateCvLaboratoryPreview();
    }

    /// <summary>
    /// Ignored while loading. Otherwise every height, time or drainage change is stored and the
    /// preview refreshed, but the applied Cv is not recomputed.
    /// </summary>
    private void cvInput_ValueChanged(object? sender, EventArgs e)
    {
        if (_loading) return;
        CommitCvLaboratoryInputs();
        UpdateCvLaboratoryPreview();
    }

    /// <summary>
    /// Acts only when the layer has no positive Cv. It then takes the t50 result if positive,
    /// otherwise the t90 result, so a user who never pressed a Cv button still gets a value from
    /// the entered times.
    /// </summary>
    private void CvOnizlemesiniUygulanmadiysaUygula()
    {
        if (_workingLayer.ConsolidationCoefficientCvM2Year > 0m) return;
        bool doubleDrainage = cmbCvDrainage.SelectedIndex != 1;
        decimal t50 = AnalysisMath.CalculateCvFromT50(nudCvHeight.Value, nudCvT50.Value, doubleDrainage);
        decimal t90 = AnalysisMath.CalculateCvFromT90(nudCvHeight.Value, nudCvT90.Value, doubleDrainage);
        if (t50 > 0m)
        {
            _workingLayer.ConsolidationCoefficientCvM2Year = t50;
            _workingLayer.ConsolidationCvSource = "Casagrande t50";
        }
        else if (t90 > 0m)
        {
            _workingLayer.ConsolidationCoefficientCvM2Year = t90;
            _workingLayer.ConsolidationCvSource = "Taylor t90";
        }
    }

    /// <summary>
    /// Stores the raw inputs only. Index 1 maps to "Tek drenaj" and anything else to "Çift drenaj",
    /// matching what LoadLayerData reads back.
    /// </summary>
    private void CommitCvLaboratoryInputs()
    {
        _workingLayer.ConsolidationCvSpecimenHeightMm = nudCvHeight.Value;
        _workingLayer.ConsolidationCvT50Minutes = nudCvT50.Value;
        _workingLayer.ConsolidationCvT90Minutes = nudCvT90.Value;
        _workingLayer.ConsolidationDrainageCondition = cmbCvDrainage.SelectedIndex == 1 ? "Tek drenaj" : "Çift drenaj";
    }

    /// <summary>
    /// Shows both candidate Cv values, computed from the current inputs, next to the Cv actually
    /// applied to the layer. A value of zero or less shows as "—", and the source text is appended
    /// only when it is set.
    /// </summary>
    private void UpdateCvLaboratoryPreview()
    {
        bool doubleDrainage = cmbCvDrainage.SelectedIndex != 1;
        decimal t50 = AnalysisMath.CalculateCvFromT50(nudCvHeight.Value, nudCvT50.Value, doubleDrainage);
        decimal t90 = AnalysisMath.CalculateCvFromT90(nudCvHeight.Value, nudCvT90.Value, doubleDrainage);
        decimal applied = _workingLayer.ConsolidationCoefficientCvM2Year;
        lblCvResult.Text =
            $"Cv (t50) = {(t50 > 0m ? t50.ToString("0.######") : "—")} m²/yıl\r\n" +
            $"Cv (t90) = {(t90 > 0m ? t90.ToString("0.######") : "—")} m²/yıl\r\n" +
            $"Tabakaya uygulanmış Cv = {(applied > 0m ? applied.ToString("0.######") : "—")} m²/yıl" +
            (string.IsNullOrWhiteSpace(_workingLayer.ConsolidationCvSource) ? string.Empty : " (" + _workingLayer.ConsolidationCvSource + ")");
    }

    private void dgvMv_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_loading) return;
        RenumberMvRows();
        // A silent commit. If the grid is currently invalid the preview keeps its last value and
        // nothing is applied.
        if (CommitMvGrid(showMessage: false))
        {
            RefreshMvPreview(applyToLayer: false);
        }
    }

    private void dgvCcCr_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_loading) return;
        RenumberCcCrRows();
        // Any successful commit after a cell edit clears all manual pairs and the result. The old
        // indices may no longer point at the same pressures.
        if (!CommitCcCrGrid(showMessage: false)) return;
        InvalidateCcCrSelectionsAfterDataChange();
    }

    private void dgvMv_RowsChanged(object? sender, EventArgs e)
    {
        // BeginInvoke needs a window handle; Mono clears the grids while the form is disposed.
        if (_loading || !IsHandleCreated) return;
        // BeginInvoke runs the renumbering after the grid has finished adding or removing rows,
        // not from inside its own event.
        BeginInvoke(new Action(RenumberMvRows));
    }

    private void dgvCcCr_RowsChanged(object? sender, EventArgs e)
    {
        // BeginInvoke needs a window handle; Mono clears the grids while the form is disposed.
        if (_loading || !IsHandleCreated) return;
        BeginInvoke(new Action(() =>
        {
            RenumberCcCrRows();
            // Row adds and removals, including the user-deletion path below, reset selections the
            // same way a cell edit does.
            if (CommitCcCrGrid(showMessage: false)) InvalidateCcCrSelectionsAfterDataChange();
        }));
    }

    private void dgvMv_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
    {
        if (_loading) return;
        // UserDeletingRow fires before the row is removed. Deferring the work lets the commit see
        // the grid without that row.
        BeginInvoke(new Action(() =>
        {
            RenumberMvRows();
            if (CommitMvGrid(showMessage: false)) RefreshMvPreview(applyToLayer: false);
        }));
    }

    private void dgvCcCr_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
    {
        if (_loading) return;
        BeginInvoke(new Action(() =>
        {
            RenumberCcCrRows();
            if (CommitCcCrGrid(showMessage: false)) InvalidateCcCrSelectionsAfterDataChange();
        }));
    }

    /// <summary>
    /// Returns early while loading, so filling the grids never wipes the selections that Shown
    /// restores afterwards.
    /// </summary>
    private void InvalidateCcCrSelectionsAfterDataChange()
    {
        if (_loading) return;
        ClearManualSelections();
        _workingLayer.ConsolidationLaboratorySelectionMode = "Yok";
        lblCcCrResult.Text = "Sonuç: veri değişti; manuel seçimleri yeniden yapın veya yeni öneri oluşturun.";
        UpdateSelectionStatus();
        pnlCcCrGraph.Invalidate();
    }

    /// <summary>
    /// Numbers rows 1, 2, 3… in grid order, skipping the new-row placeholder. Blank rows get
    /// numbers too, even though the commit leaves them out.
    /// </summary>
    private void RenumberMvRows()
    {
        int no = 1;
        foreach (DataGridViewRow row in dgvMv.Rows)
        {
            if (row.IsNewRow) continue;
            row.Cells[colMvNo.Index].Value = no++;
        }
    }

    private void RenumberCcCrRows()
    {
        int no = 1;
        foreach (DataGridViewRow row in dgvCcCr.Rows)
        {
            if (row.IsNewRow) continue;
            row.Cells[colCcCrNo.Index].Value = no++;
        }
    }

    /// <summary>
    /// Shared by both grids. Empty text is accepted so a row can be cleared. Unparseable text sets
    /// Cancel, which keeps the editor open, and puts a message in the row error text. The read-only
    /// No columns and the new-row placeholder are not checked.
    /// </summary>
    private void numericGrid_CellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
    {
        if (sender is not DataGridView grid || e.RowIndex < 0 || grid.Rows[e.RowIndex].IsNewRow) return;
        if (grid.Columns[e.ColumnIndex].ReadOnly) return;

        string text = Convert.ToString(e.FormattedValue)?.Trim() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(text) || TryParseDecimal(text, out _))
        {
            grid.Rows[e.RowIndex].ErrorText = string.Empty;
            return;
        }

        e.Cancel = true;
        grid.Rows[e.RowIndex].ErrorText = "Sayısal değer girin. Ondalık ayırıcı olarak virgül veya nokta kullanılabilir.";
    }

    private void pnlCcCrGraph_Resize(object? sender, EventArgs e) => pnlCcCrGraph.Invalidate();

    /// <summary>
    /// Uses the same pressure fallback to LoadKn as LoadLayerData, and drops points with no
    /// positive pressure or a negative e. Positions in this list are what the pair indices refer to
    /// when drawing.
    /// </summary>
    private IReadOnlyList<AnalysisMath.ConsolidationCurvePoint> GetGraphPoints() =>
        _workingLayer.ConsolidationLaboratoryPoints
            .Select(point => new AnalysisMath.ConsolidationCurvePoint(point.PressureKpa > 0m ? point.PressureKpa : point.LoadKn, point.VoidRatio))
            .Where(point => point.PressureKpa > 0m && point.VoidRatio >= 0m)
            .ToList();

    /// <summary>
    /// Plot area margins are 66 px left and 30 px top, with 28 px on the right and 58 px at the
    /// bottom, and each side is at least 10 px. Geometry is refused below 180×180 px or with fewer
    /// than two points, and then both painting and clicking are skipped.
    /// </summary>
    private bool TryGetPlotGeometry(IReadOnlyList<AnalysisMath.ConsolidationCurvePoint> points, out RectangleF plot, out double minX, out double maxX, out double minE, out double maxE)
    {
        Rectangle client = pnlCcCrGraph.ClientRectangle;
        plot = new RectangleF(66, 30, Math.Max(10, client.Width - 94), Math.Max(10, client.Height - 88));
        minX = maxX = minE = maxE = 0;
        if (client.Width < 180 || client.Height < 180 || points.Count < 2) return false;

        minX = points.Min(point => Math.Log10((double)point.PressureKpa));
        maxX = points.Max(point => Math.Log10((double)point.PressureKpa));
        // When every point has the same pressure, one decade is added so the x mapping never
        // divides by zero.
        if (Math.Abs(maxX - minX) < 1e-9) maxX = minX + 1;
        minE = (double)points.Min(point => point.VoidRatio);
        maxE = (double)points.Max(point => point.VoidRatio);
        // Pads e by 12% of its range on each side, at least 0.02. For example, e from 0.80 to 1.20
        // gives a 0.40 range and 0.048 pad, so the axis runs 0.752 to 1.248.
        double pad = Math.Max(0.02, (maxE - minE) * 0.12);
        minE -= pad;
        maxE += pad;
        if (Math.Abs(maxE - minE) < 1e-9) maxE = minE + 1;
        return true;
    }

    /// <summary>
    /// Draws the e–log(p) chart in layers: frame and axis labels, decade and e gridlines, the
    /// measured curve and its points, the user's pairs, then the result overlays or the selection
    /// banner. It takes its geometry from TryGetPlotGeometry so it matches the click mapping.
    /// </summary>
    private void pnlCcCrGraph_Paint(object? sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Color.White);

        var points = GetGraphPoints();
        if (!TryGetPlotGeometry(points, out RectangleF plot, out double minX, out double maxX, out double minE, out double maxE))
        {
            g.DrawString(OrtakDil.Metin("Grafik için en az iki deney noktası girin."), new Font("Segoe UI Semibold", 9F), Brushes.DimGray, 30, 30);
            return;
        }

        using var axisPen = new Pen(Color.Black, 1);
        using var gridPen = new Pen(Color.Gainsboro, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        using var virginPen = new Pen(Color.RoyalBlue, 2);
        using var ccPen = new Pen(Color.Firebrick, 1.4f);
        using var crPen = new Pen(Color.SeaGreen, 1.4f);
        using var tangentPen = new Pen(Color.DarkOrange, 1.2f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        using var bisectorPen = new Pen(Color.Gray, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        using var step2Pen = new Pen(Color.MediumPurple, 2.2f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        using var selectedVirginPen = new Pen(Color.Crimson, 2.4f);
        using var selectedCrPen = new Pen(Color.ForestGreen, 2.4f);
        using var pointBrush = new SolidBrush(Color.Black);
        using var virginBrush = new SolidBrush(Color.RoyalBlue);
        using var smallFont = new Font("Segoe UI", 8F);
        using var smallBoldFont = new Font("Segoe UI Semibold", 8F, FontStyle.Bold);
        using var axisFont = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);

        float ToX(double x) => plot.Left + (float)((x - minX) / (maxX - minX) * plot.Width);
        float ToY(double value) => plot.Top + (float)((maxE - value) / (maxE - minE) * plot.Height);
        PointF ToScreen(AnalysisMath.ConsolidationCurvePoint point) => new PointF(ToX(Math.Log10((double)point.PressureKpa)), ToY((double)point.VoidRatio));
        // Draws e = slope·log10(p) + intercept across the whole x range. The ends are computed in
        // decimal and then drawn as doubles.
        void DrawEquationLine(Pen pen, decimal slope, decimal intercept)
        {
            double y1 = (double)(slope * (decimal)minX + intercept);
            double y2 = (double)(slope * (decimal)maxX + intercept);
            g.DrawLine(pen, ToX(minX), ToY(y1), ToX(maxX), ToY(y2));
        }

        // Draws the secant through a selected pair, extended across the full plot. An incomplete
        // pair, an out-of-range index or two points with equal pressure draw nothing.
        void DrawPairLine(IReadOnlyList<int> indexes, Pen pen)
        {
            if (indexes.Count != 2 || indexes.Any(index => index < 0 || index >= points.Count)) return;
            double x1 = Math.Log10((double)points[indexes[0]].PressureKpa);
            double x2 = Math.Log10((double)points[indexes[1]].PressureKpa);
            double y1 = (double)points[indexes[0]].VoidRatio;
            double y2 = (double)points[indexes[1]].VoidRatio;
            if (Math.Abs(x2 - x1) < 1e-12) return;
            double m = (y2 - y1) / (x2 - x1);
            double b = y1 - m * x1;
            g.DrawLine(pen, ToX(minX), ToY(m * minX + b), ToX(maxX), ToY(m * maxX + b));
        }

        g.DrawRectangle(axisPen, plot.X, plot.Y, plot.Width, plot.Height);
        g.DrawString(OrtakDil.Metin("e"), axisFont, pointBrush, 20, plot.Y + plot.Height / 2 - 10);
        g.DrawString(OrtakDil.Metin("Düşey efektif basınç, σ′ (kPa) — log ölçek"), axisFont, pointBrush, plot.X + 50, pnlCcCrGraph.ClientRectangle.Height - 42);

        // Gridlines are drawn only at whole decades inside the range. For example, pressures of 25
        // to 800 kPa give x from about 1.398 to 2.903, so only exponent 2 is drawn, labelled 100.
        for (int exp = (int)Math.Floor(minX); exp <= (int)Math.Ceiling(maxX); exp++)
        {
            if (exp < minX || exp > maxX) continue;
            float x = ToX(exp);
            g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
            g.DrawString(OrtakDil.Metin(Math.Pow(10, exp).ToString("0.###", CultureInfo.CurrentCulture)), smallFont, pointBrush, x - 14, plot.Bottom + 6);
        }

        // Six evenly spaced e gridlines are drawn, including both padded ends of the axis.
        for (int i = 0; i <= 5; i++)
        {
            double value = minE + (maxE - minE) * i / 5.0;
            float y = ToY(value);
            g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
            g.DrawString(OrtakDil.Metin(value.ToString("0.###", CultureInfo.CurrentCulture)), smallFont, pointBrush, 18, y - 8);
        }

        var plotPoints = points.Select(ToScreen).ToArray();
        // Points are joined in committed order, not sorted by pressure, so an unloading branch
        // entered after loading folds back on itself.
        if (plotPoints.Length > 1) g.DrawLines(virginPen, plotPoints);
        for (int i = 0; i < plotPoints.Length; i++)
        {
            PointF p = plotPoints[i];
            g.FillEllipse(virginBrush, p.X - 4, p.Y - 4, 8, 8);
            g.DrawString(OrtakDil.Metin($"P{i + 1}"), smallFont, Brushes.DimGray, p.X + 5, p.Y - 15);
        }

        void MarkSelectedPoint(int index, Pen pen, Brush brush, string label)
        {
            if (index < 0 || index >= plotPoints.Length) return;
            PointF p = plotPoints[index];
            g.DrawEllipse(pen, p.X - 8, p.Y - 8, 16, 16);
            g.DrawString(OrtakDil.Metin(label), smallBoldFont, brush, p.X + 8, p.Y + 3);
        }

        DrawPairLine(_virginIndexes, step2Pen);
        DrawPairLine(_ccIndexes, selectedVirginPen);
        DrawPairLine(_crIndexes, selectedCrPen);
        foreach (int index in _virginIndexes) MarkSelectedPoint(index, step2Pen, Brushes.MediumPurple, "V");
        foreach (int index in _ccIndexes) MarkSelectedPoint(index, selectedVirginPen, Brushes.Crimson, "Cc");
        foreach (int index in _crIndexes) MarkSelectedPoint(index, selectedCrPen, Brushes.ForestGreen, "Cr");

        if (_curveCalculation != null && _curveCalculation.Success)
        {
            // Fitted lines are drawn only for a suggestion. In manual mode the secants drawn by
            // DrawPairLine already show the chosen lines.
            if (_calculationSource == CalculationSource.AutomaticSuggestion)
            {
                DrawEquationLine(ccPen, _curveCalculation.VirginSlope, _curveCalculation.VirginIntercept);
                DrawEquationLine(crPen, _curveCalculation.RecompressionSlope, _curveCalculation.RecompressionIntercept);
            }

            double px = Math.Log10((double)_curveCalculation.PreconsolidationPressureKpa);
            // The σ′p marker is still drawn when σ′p lies up to a quarter decade outside the data
            // range. Its label is pulled left so it stays inside the plot.
            if (px >= minX - 0.25 && px <= maxX + 0.25)
            {
                float x = ToX(px);
                g.DrawLine(tangentPen, x, plot.Top, x, plot.Bottom);
                g.DrawString(OrtakDil.Metin($"σ′p={_curveCalculation.PreconsolidationPressureKpa:0.##} kPa"), smallBoldFont, Brushes.DarkOrange, Math.Min(x + 4, plot.Right - 125), plot.Top + 24);
            }

            double referenceX = Math.Log10((double)_curveCalculation.MaximumCurvaturePressureKpa);
            // The construction is drawn only when MaximumCurvaturePressureKpa lies inside the
            // range, even in manual mode where the reference point is then replaced.
            if (referenceX >= minX && referenceX <= maxX)
            {
                double y2;
                decimal intercept2;
                // For a manual result the reference point is the log-midpoint of the virgin pair.
                // For example, 100 and 1000 kPa give x = 2.5, about 316 kPa. Its e is taken from
                // the calculated tangent slope passed through the first virgin point.
                if (_calculationSource == CalculationSource.Manual && _virginIndexes.Count == 2)
                {
                    var v1 = points[_virginIndexes[0]];
                    var v2 = points[_virginIndexes[1]];
                    double x1 = Math.Log10((double)v1.PressureKpa);
                    double x2 = Math.Log10((double)v2.PressureKpa);
                    referenceX = (x1 + x2) / 2.0;
                    double slope2 = (double)_curveCalculation.TangentSlope;
                    intercept2 = (decimal)((double)v1.VoidRatio - slope2 * x1);
                    y2 = slope2 * referenceX + (double)intercept2;
                }
                else if (_curveCalculation.MaximumCurvatureVoidRatio > 0m)
                {
                    y2 = (double)_curveCalculation.MaximumCurvatureVoidRatio;
                    intercept2 = (decimal)y2 - _curveCalculation.TangentSlope * (decimal)referenceX;
                    var marker = new PointF(ToX(referenceX), ToY(y2));
                    g.FillEllipse(Brushes.DarkOrange, marker.X - 4, marker.Y - 4, 8, 8);
                    g.DrawString(OrtakDil.Metin("en büyük eğrilik"), smallBoldFont, Brushes.DarkOrange, marker.X + 6, marker.Y - 16);
                }
                else
                {
                    var nearest = points.OrderBy(point => Math.Abs(Math.Log10((double)point.PressureKpa) - referenceX)).First();
                    y2 = (double)nearest.VoidRatio;
                    intercept2 = (decimal)y2 - _curveCalculation.TangentSlope * (decimal)referenceX;
                }

                // All three construction lines pass through (referenceX, y2): the tangent with the
                // calculated slope, a horizontal line and the bisector with its own slope. The σ′p
                // marker is drawn separately from the calculation result, not from their crossing.
                DrawEquationLine(bisectorPen, _curveCalculation.TangentSlope, intercept2);
                g.DrawLine(bisectorPen, ToX(minX), ToY(y2), ToX(maxX), ToY(y2));
                DrawEquationLine(tangentPen, _curveCalculation.BisectorSlope, (decimal)y2 - _curveCalculation.BisectorSlope * (decimal)referenceX);
            }

            string modeText = _calculationSource == CalculationSource.Manual ? "MANUEL SEÇİM" : "OTOMATİK ÖNERİ — KONTROL EDİN";
            Brush modeBrush = _calculationSource == CalculationSource.Manual ? Brushes.DarkGreen : Brushes.DarkRed;
            g.DrawString(OrtakDil.Metin(modeText), axisFont, modeBrush, plot.Left + 6, plot.Top + 5);
            g.DrawString(OrtakDil.Metin($"Cc={_curveCalculation.CompressionIndex:0.####}   Cr/Cs={_curveCalculation.RecompressionIndex:0.####}"), smallFont, Brushes.Black, plot.Left + 6, plot.Top + 24);
            // The Pacheco Silva σ′p is drawn only for suggestions that report one. It uses the
            // same quarter-decade margin as the main σ′p line.
            if (_calculationSource == CalculationSource.AutomaticSuggestion && _curveCalculation.PachecoSilvaPressureKpa > 0m)
            {
                double pps = Math.Log10((double)_curveCalculation.PachecoSilvaPressureKpa);
                if (pps >= minX - 0.25 && pps <= maxX + 0.25)
                {
                    using var psPen = new Pen(Color.SteelBlue, 1.2f) { DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot };
                    float xps = ToX(pps);
                    g.DrawLine(psPen, xps, plot.Top, xps, plot.Bottom);
                    g.DrawString(OrtakDil.Metin($"σ′p,PS={_curveCalculation.PachecoSilvaPressureKpa:0.##} kPa (Pacheco Silva)"), smallBoldFont, Brushes.SteelBlue, Math.Min(xps + 4, plot.Right - 210), plot.Top + 42);
                }
            }
        }
        else if (_selectionTarget != GraphSelectionTarget.None)
        {
            g.DrawString(OrtakDil.Metin("NOKTA SEÇİM MODU — deney noktasına tıklayın"), axisFont, Brushes.DarkOrange, plot.Left + 6, plot.Top + 5);
        }
    }

    /// <summary>
    /// Tries the current culture first, with thousands separators disabled, then retries in the
    /// invariant culture with commas turned into dots. For example, in a culture whose decimal mark
    /// is a comma, "1.5" fails the first attempt and parses as 1.5 on the second.
    /// </summary>
    private static bool TryParseDecimal(string? text, out decimal value)
    {
        if (decimal.TryParse(text, NumberStyles.Number & ~NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value)) return true;
        return decimal.TryParse(text?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Formats with at most the given number of decimals and drops trailing zeros. For example,
    /// F(2.50m, 4) gives "2.5", with the current culture's decimal mark.
    /// </summary>
    private static string F(decimal value, int decimals) =>
        value.ToString("0." + new string('#', decimals), CultureInfo.CurrentCulture);

    private enum GraphSelectionTarget
    {
        None,
        Virgin,
        Cc,
        Cr
    }

    private enum CalculationSource
    {
        None,
        AutomaticSuggestion,
        Manual
    }
}
