/*
 * Shows one borehole on the soil screen and keeps its SPT grids, stress preview and liquefaction
 * tables in step with the borehole's records. LoadBoreholeToScreen fills the controls and the
 * project soil settings, then runs the refresh methods in a fixed order. Edits to the raw SPT grid
 * reach the borehole only through CommitSptGridToCurrentBorehole. The _loadingSpt flag keeps that
 * commit, and the depth trimming, from running while rows are being filled or removed in code.
 * Liquefaction rows and LPI segments use records at 20 m or shallower, each given a representative
 * interval. Vs-based segments split each profile range at layer boundaries and the groundwater
 * level.
 */
using BrireVio.Models;
using System.ComponentModel;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// _loading stays true from the first step until the last line, so it covers every control
    /// assignment and refresh made during the load.
    /// </summary>
    private void LoadBoreholeToScreen(BoreholeData borehole)
    {
        _loading = true;
        // Layers are normalized before anything else reads borehole.Layers, so the bound grid, the
        // detail summary and the settlement inputs all see the normalized list.
        SoilLayerRules.NormalizeContinuous(borehole.Layers);
        _currentBorehole = borehole;
        _project.Report.RaporSondajAdi = borehole.Name ?? string.Empty;
        SetNumeric(nudBoreholeTop, borehole.TopElevation);
        SetNumeric(nudBoreholeOffset, borehole.SectionDistance);
        chkPlanCoord.Checked = borehole.PlanCoordinateSet;
        SetNumeric(nudPlanX, borehole.PlanX);
        SetNumeric(nudPlanY, borehole.PlanY);
        nudPlanX.Enabled = borehole.PlanCoordinateSet;
        nudPlanY.Enabled = borehole.PlanCoordinateSet;
        _project.Soil.BoreholeTopElevation = borehole.TopElevation;
        _project.Soil.BoreholeOffset = borehole.SectionDistance;
        chkSptNotPerformed.Checked = borehole.SptNotPerformed;
        // The trial pit box is ticked only when SPT was not performed; a stored TrialPit flag is
        // shown as unticked otherwise.
        chkTrialPit.Checked = borehole.SptNotPerformed && borehole.TrialPit;
        ApplySptAvailability();
        lblSelectedBoreholeValue.Text = borehole.Name;
        lblLayerCountValue.Text = borehole.Layers.Count.ToString(CultureInfo.CurrentCulture);
        lblDepthValue.Text = borehole.Depth.ToString("0.00", CultureInfo.CurrentCulture) + " m";
        lblSptCountValue.Text = borehole.SptRecords.Count.ToString(CultureInfo.CurrentCulture);
        lblBoreholeCountValue.Text = _project.Boreholes.Count.ToString(CultureInfo.CurrentCulture);
        // The BindingList wraps borehole.Layers rather than copying it, so row edits in the
        // summary grid change the borehole's own layer objects.
        dgvLayerSummary.DataSource = new BindingList<SoilLayer>(borehole.Layers);
        RefreshLayerDetailSummary();

        // With layers present, the first row is selected and its parameters are loaded. Otherwise
        // the parameter grid is cleared so values from the previously shown borehole do not stay
        // visible.
        if (borehole.Layers.Count > 0)
        {
            _selectedLayer = borehole.Layers[0];
            dgvLayerSummary.ClearSelection();
            dgvLayerSummary.Rows[0].Selected = true;
            dgvLayerSummary.CurrentCell = dgvLayerSummary.Rows[0].Cells[0];
            LoadSelectedLayerParameters(_selectedLayer);
        }
        else
        {
            _selectedLayer = null;
            dgvLayerParameters.Rows.Clear();
        }

        // The SPT grid loads before the stress preview and results because LoadSptGrid may trim
        // records deeper than the borehole and commit them back. The later refreshes read the
        // trimmed SptRecords.
        LoadSptGrid(borehole);
        RefreshAnalysisLayerLists();
        RefreshStressPreview();
        pnlSoilProfile.Invalidate();
        UpdateTotalSettlementResult();
        RefreshResultSummary();
        RefreshSiteClassIndicators();
        _loading = false;
    }

    /// <summary>
    /// Rows are listed by ascending TopElevation whatever the stored order is. The grid is cleared
    /// first, so a missing borehole leaves it empty.
    /// </summary>
    private void RefreshLayerDetailSummary()
    {
        dgvLayerDetail.Rows.Clear();
        if (_currentBorehole == null) return;

        foreach (SoilLayer layer in _currentBorehole.Layers.OrderBy(item => item.TopElevation))
        {
            dgvLayerDetail.Rows.Add(
                $"{layer.TopElevation:0.00} – {layer.BottomElevation:0.00} m",
                layer.SoilCode,
                $"φ={layer.FrictionAngle:0.#}° | c={layer.Cohesion:0.##} | Cu={layer.UndrainedStrength:0.#}",
                $"{layer.NaturalUnitWeight:0.##} / {layer.SaturatedUnitWeight:0.##}");
        }
    }

    /// <summary>
    /// The settlement width is re-read from the foundation geometry first. Either weighted
    /// properties are computed or the contact layer's inputs are loaded, depending on the checkbox.
    /// </summary>
    private void RefreshAnalysisLayerLists()
    {
        if (_currentBorehole == null) return;

        SetNumeric(nudSettlementB, GetFoundationGeometry().B);
        RefreshAutomaticSettlementThickness();
        if (chkWeightedSettlementE.Checked)
            CalculateWeightedSettlementProperties(false);
        else
            LoadFoundationLayerSettlementInputs();
        UpdateBearingSoilCaption();
    }

    /// <summary>
    /// Returns the layer whose half-open range [top, bottom) holds the foundation depth. Example:
    /// for layers 0–2 and 2–5 with a depth of 5, nothing matches, so the fallback returns the last
    /// layer by top whose top is at or above 5, here 2–5. A depth above every layer top gives null.
    /// </summary>
    private SoilLayer? GetFoundationContactLayer()
    {
        if (_currentBorehole == null) return null;
        decimal foundationDepth = nudSoilFoundationDepth.Value;
        List<SoilLayer> layers = _currentBorehole.Layers.OrderBy(item => item.TopElevation).ToList();
        return layers.FirstOrDefault(layer => foundationDepth >= layer.TopElevation && foundationDepth < layer.BottomElevation)
               ?? layers.LastOrDefault(layer => layer.TopElevation <= foundationDepth);
    }

    /// <summary>
    /// _loadingSpt is set while rows are added so CommitSptGridToCurrentBorehole returns early
    /// instead of rebuilding the records once per row. The trim check runs only after the flag is
    /// cleared, because it also returns early while the flag is set.
    /// </summary>
    private void LoadSptGrid(BoreholeData borehole)
    {
        _loadingSpt = true;
        dgvSptRaw.Rows.Clear();
        foreach (SptRecord record in borehole.SptRecords)
            dgvSptRaw.Rows.Add(null, record.Elevation, record.N0_15, record.N15_30, record.N30_45, record.Refusal);
        RefreshCorrectedSptGrid();
        RefreshLiquefactionPreview();
        _loadingSpt = false;
        if (RemoveSptRowsBeyondBorehole(false))
            CommitSptGridToCurrentBorehole();
    }

    /// <summary>
    /// Rebuilds SptRecords completely from the non-empty grid rows, recomputing N60, N1_60 and
    /// N1_60F for each. The raw N passed to the calculation is the 15–30 plus the 30–45 blow
    /// counts, leaving out the 0–15 count. Example: counts 5, 7 and 9 give a raw N of 16.
    /// </summary>
    private void CommitSptGridToCurrentBorehole()
    {
        if (_loadingSpt || _currentBorehole == null) return;
        // Each record becomes a boxed value tuple. SequenceEqual then compares field by field, so
        // rebuilding identical records does not count as a change.
        Func<SptRecord, object> satir = r => (r.Elevation, r.N0_15, r.N15_30, r.N30_45, r.Refusal, r.N60, r.N1_60, r.N1_60F);
        List<object> onceki = _currentBorehole.SptRecords.Select(satir).ToList();
        _currentBorehole.SptRecords.Clear();
        foreach (DataGridViewRow row in dgvSptRaw.Rows)
        {
            if (row.IsNewRow || IsEmptyRow(row)) continue;
            decimal elevation = ParseDecimal(row.Cells[colSptElevation.Index].Value);
            int rawN = ParseInt(row.Cells[colSpt15_30.Index].Value) + ParseInt(row.Cells[colSpt30_45.Index].Value);
            bool refusal = ParseBool(row.Cells[colSptRefusal.Index].Value);
            SptCalculation calculation = CalculateSptAtDepth(elevation, rawN, refusal);
            _currentBorehole.SptRecords.Add(new SptRecord
            {
                Elevation = elevation,
                N0_15 = ParseInt(row.Cells[colSpt0_15.Index].Value),
                N15_30 = ParseInt(row.Cells[colSpt15_30.Index].Value),
                N30_45 = ParseInt(row.Cells[colSpt30_45.Index].Value),
                Refusal = refusal,
                N60 = calculation.N60,
                N1_60 = calculation.N1_60,
                N1_60F = calculation.N1_60F
            });
        }

        lblSptCountValue.Text = _currentBorehole.SptRecords.Count.ToString(CultureInfo.CurrentCulture);
        // Correlations are reapplied only after the record list is fully rebuilt, and the
        // corrected grid is refreshed afterwards.
        ApplyStoredCorrelationsToBorehole(_currentBorehole);
        RefreshCorrectedSptGrid();
        // Only a real change to the records makes the borehole's results stale.
        if (!onceki.SequenceEqual(_currentBorehole.SptRecords.Select(satir)))
            MarkCurrentAnalysisStale("SPT verisi değişti");
    }

    /// <summary>
    /// Returns true when rows were removed, and the caller then commits the grid. While _loadingSpt
    /// is set it removes nothing and returns false. A borehole depth of zero or less removes every
    /// non-empty row.
    /// </summary>
    private bool RemoveSptRowsBeyondBorehole(bool showWarning)
    {
        if (_loadingSpt || _currentBorehole == null)
            return false;

        if (_currentBorehole.Depth <= 0m)
        {
            // Rows are removed from the highest index down, so each RemoveAt leaves the indexes of
            // the rows still waiting for removal unchanged.
            List<DataGridViewRow> allSpt = dgvSptRaw.Rows.Cast<DataGridViewRow>()
                .Where(row => !row.IsNewRow && !IsEmptyRow(row))
                .OrderByDescending(static row => row.Index)
                .ToList();
            if (allSpt.Count == 0) return false;
            _loadingSpt = true;
            foreach (DataGridViewRow row in allSpt)
                dgvSptRaw.Rows.RemoveAt(row.Index);
            _loadingSpt = false;
            if (showWarning)
            {
                QuadeLin.Ortak.Mesaj.Show(
                    this,
                    "SPT kotu girmeden önce sondaj tabakalarını ve sondaj derinliğini tanımlayın. Girilen SPT satırı kaldırıldı.",
                    "SPT Derinlik Sınırı",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            return true;
        }

        // A row is dropped when its elevation is at or below the borehole depth. Example: with a
        // depth of 15.00, a row at 15.00 is removed and one at 14.99 stays, which matches the 0.01
        // m margin given in the message.
        List<DataGridViewRow> removed = dgvSptRaw.Rows.Cast<DataGridViewRow>()
            .Where(row => !row.IsNewRow && !IsEmptyRow(row)
                          && ParseDecimal(row.Cells[colSptElevation.Index].Value) >= _currentBorehole.Depth)
            .OrderByDescending(row => row.Index)
            .ToList();
        if (removed.Count == 0)
            return false;

        _loadingSpt = true;
        foreach (DataGridViewRow row in removed)
            dgvSptRaw.Rows.RemoveAt(row.Index);
        _loadingSpt = false;

        if (showWarning)
        {
            QuadeLin.Ortak.Mesaj.Show(this,
                $"Sondaj derinliğinden daha derine SPT girilemez. {_currentBorehole.Name} için sınır " +
                $"{_currentBorehole.Depth:0.00} m'dir; en büyük geçerli SPT kotu " +
                $"{_currentBorehole.Depth - 0.01m:0.00} m olabilir.\r\n\r\n" +
                $"Sınırı aşan {removed.Count} SPT satırı silindi.",
                "SPT Derinlik Sınırı",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        return true;
    }

    /// <summary>
    /// The liquefaction settlement is reset to zero first, so the early exit for a missing borehole
    /// or no SPT still leaves the total settlement updated with zero.
    /// </summary>
    private void RefreshLiquefactionPreview()
    {
        dgvLiquefaction.Rows.Clear();
        _project.Settlement.LiquefactionSettlementCm = 0m;
        if (_currentBorehole == null || _currentBorehole.SptNotPerformed)
        {
            UpdateTotalSettlementResult();
            return;
        }
        List<SptRecord> records = _currentBorehole.SptRecords
            .Where(item => item.Elevation <= 20.00m)
            .OrderBy(item => item.Elevation)
            .ToList();
        // Rows are labelled SPT-1, SPT-2 and so on, in ascending elevation over records at 20 m or
        // shallower only. Records deeper than 20 m neither get a row nor take a number.
        int count = 1;
        (bool noGroundWater, decimal groundWater) = GroundWaterFor(_currentBorehole);
        decimal totalLiquefactionSettlement = 0m;
        for (int index = 0; index < records.Count; index++)
        {
            SptRecord item = records[index];
            SptCalculation calculation = CalculateSptAtDepth(item.Elevation, item.N, item.Refusal);
            decimal thickness = CalculateRepresentativeSptThickness(records, index);
            // The stress ratio is TauEarthquake ÷ EffectiveStress ÷ Cm. It is forced to zero when
            // either divisor is zero or negative, which avoids a division by zero.
            decimal tauAverageOverTauEffective = calculation.EffectiveStress <= 0m || calculation.Cm <= 0m
                ? 0m
                : calculation.TauEarthquake / calculation.EffectiveStress / calculation.Cm;
            // Volumetric strain is read only for rows whose result text is exactly "Sıvılaşma
            // riski", and only while the settlement checkbox is ticked. Example: a thickness of
            // 1.5 and a strain of 2 add 3 to the total.
            bool liquefied = calculation.Result == "Sıvılaşma riski";
            decimal seedStrain = liquefied && chkLiquefactionSettlements.Checked
                ? AnalysisMath.EstimateTokimatsuSeedVolumetricStrain(calculation.N1_60, tauAverageOverTauEffective)
                : 0m;
            decimal liquefactionSettlement = thickness * seedStrain;
            totalLiquefactionSettlement += liquefactionSettlement;
            string resultText = liquefied ? "Sıvılaşma VAR" : calculation.Result;
            int rowIndex = dgvLiquefaction.Rows.Add(
                $"SPT-{count++}",
                calculation.N1_60F.ToString("0.##", CultureInfo.CurrentCulture),
                calculation.CrrApplicable
                    ? calculation.Crr.ToString("0.####", CultureInfo.CurrentCulture)
                    : "—",
                calculation.EffectiveStress.ToString("0.00", CultureInfo.CurrentCulture),
                calculation.TotalStress.ToString("0.00", CultureInfo.CurrentCulture),
                calculation.Rd.ToString("0.###", CultureInfo.CurrentCulture),
                calculation.CrrApplicable
                    ? calculation.TauResistance.ToString("0.###", CultureInfo.CurrentCulture)
                    : "—",
                calculation.TauEarthquake.ToString("0.###", CultureInfo.CurrentCulture),
                calculation.FsApplicable
                    ? calculation.SafetyFactor.ToString("0.###", CultureInfo.CurrentCulture)
                    : "—",
                tauAverageOverTauEffective.ToString("0.###", CultureInfo.CurrentCulture),
                item.Elevation.ToString("0.00", CultureInfo.CurrentCulture),
                thickness.ToString("0.###", CultureInfo.CurrentCulture),
                resultText,
                calculation.SoilCode,
                !noGroundWater && item.Elevation > groundWater ? "Var" : "Yok",
                GetLayerPlasticityIndex(item.Elevation),
                seedStrain.ToString("0.###", CultureInfo.CurrentCulture),
                liquefactionSettlement.ToString("0.###", CultureInfo.CurrentCulture),
                calculation.Explanation);
            // Liquefied rows are recognised by their rewritten result text and shown in bold dark
            // red in the "result" column.
            if (resultText == "Sıvılaşma VAR")
            {
                dgvLiquefaction.Rows[rowIndex].Cells["result"].Style.Font = new Font(dgvLiquefaction.Font, FontStyle.Bold);
                dgvLiquefaction.Rows[rowIndex].Cells["result"].Style.ForeColor = Color.DarkRed;
            }
        }
        // The total is stored before the legend is built and before UpdateTotalSettlementResult
        // runs, so both use this run's value.
        _project.Settlement.LiquefactionSettlementCm = totalLiquefactionSettlement;
        lblLiquefactionLegend.Text = QuadeLin.Ortak.OrtakDil.K(
            "Yöntem: {0} — sıvılaşma dışı bırakma / sonuç açıklamaları\r\n" +
            "K — FS > 1,10; güvenlik koşulu sağlanır (TBDY 2018 16B.3–16B.4)\r\n" +
            "S — Zemin türü sıvılaşabilir değildir (TBDY 2018 16.6.3)\r\n" +
            "Y — SPT noktası YASS üzerindedir (TBDY 2018 16.6.3)\r\n" +
            "N — N1,60 > 30    Nf — N1,60f > 33    PI — PI ≥ 12\r\n" +
            "Derinlik sınırı — sıvılaşma hesabı yalnızca z ≤ 20,00 m için yapılır.\r\n" +
            "Tokimatsu–Seed: yalnız Sıvılaşma VAR satırlarında εv okunur; toplam sliq={1:0.###} cm",
            LiquefactionMethodLabel(), totalLiquefactionSettlement);
        if (UseBoulangerIdriss2014())
            lblLiquefactionLegend.Text +=
                "\r\n" + QuadeLin.Ortak.OrtakDil.K("B&I 2014: CN iteratif hesaplanır (TBDY 16B.2'deki CN=9,78·√(1/σ′v) değildir); α=ΔN1,60 (ince dane düzeltmesi), β=1.");
        UpdateTotalSettlementResult();
    }

    /// <summary>
    /// Builds a depth interval around one record from half the spacing to its neighbours; records
    /// must be sorted by ascending elevation. The first record uses its spacing to the second
    /// record. A lone record uses the SPT interval. The last record uses its upward spacing
    /// downwards as well. An out-of-range index or missing borehole gives (0, 0).
    /// </summary>
    private (decimal Top, decimal Bottom) CalculateRepresentativeSptInterval(
        IReadOnlyList<SptRecord> records,
        int index)
    {
        if (_currentBorehole is null
            || records.Count == 0
            || index < 0
            || index >= records.Count)
        {
            return (0m, 0m);
        }

        decimal elevation = records[index].Elevation;
        // The soil SPT interval is used when it is positive, otherwise the settings value. Both
        // this and the neighbour spacings are held to at least 0.01, so duplicate elevations still
        // give a non-zero width.
        decimal sptInterval = Math.Max(
            0.01m,
            _project.Soil.SptInterval > 0m ? _project.Soil.SptInterval : _project.Settings.SptInterval);

        decimal upwardSpacing = index > 0
            ? Math.Max(0.01m, elevation - records[index - 1].Elevation)
            : records.Count > 1
                ? Math.Max(0.01m, records[1].Elevation - elevation)
                : sptInterval;

        decimal downwardSpacing = index < records.Count - 1
            ? Math.Max(0.01m, records[index + 1].Elevation - elevation)
            : upwardSpacing;

        // Example: records at 1.5, 3.0 and 4.5, with index 1 inside a layer spanning 0 to 3.2,
        // give 2.25–3.75, which the layer clips to 2.25–3.2. The bottom is also capped at the
        // smaller of 20 and the borehole depth.
        decimal top = Math.Max(0m, elevation - upwardSpacing / 2m);
        decimal bottom = Math.Min(
            Math.Min(20m, _currentBorehole.Depth),
            elevation + downwardSpacing / 2m);

        SoilLayer? layer = GetLayerAtDepth(elevation);
        if (layer is not null)
        {
            top = Math.Max(top, layer.TopElevation);
            bottom = Math.Min(bottom, layer.BottomElevation);
        }

        // The bottom is raised to the top when clipping inverts them, so the thickness is never
        // negative.
        return (top, Math.Max(top, bottom));
    }

    private decimal CalculateRepresentativeSptThickness(
        IReadOnlyList<SptRecord> records,
        int index)
    {
        (decimal top, decimal bottom) = CalculateRepresentativeSptInterval(records, index);
        return Math.Max(0m, bottom - top);
    }

    /// <summary>
    /// Uses the same 20 m filter and ascending order as the liquefaction preview, so SPT-n labels
    /// and intervals match the preview's rows. A segment counts as liquefied only when the safety
    /// factor also applies.
    /// </summary>
    private List<LpiInputSegment> BuildLpiInputSegments()
    {
        List<LpiInputSegment> result = new();
        if (_currentBorehole == null || _currentBorehole.SptNotPerformed)
            return result;

        List<SptRecord> records = _currentBorehole.SptRecords
            .Where(item => item.Elevation <= 20.00m)
            .OrderBy(item => item.Elevation)
            .ToList();

        for (int index = 0; index < records.Count; index++)
        {
            SptRecord record = records[index];
            SptCalculation calc = CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            (decimal top, decimal bottom) = CalculateRepresentativeSptInterval(records, index);
            bool liquefied = calc.FsApplicable && calc.Result == "Sıvılaşma riski";

            result.Add(new LpiInputSegment(
                $"SPT-{index + 1}",
                top,
                bottom,
                record.Elevation,
                calc.SoilCode,
                calc.SafetyFactor,
                calc.FsApplicable,
                liquefied,
                calc.Result,
                calc.Explanation));
        }

        return result;
    }

    /// <summary>
    /// Each Vs profile range is clipped to 0–20 m and skipped when it is empty or its velocity is
    /// not positive. The SortedSet removes duplicate break points and keeps them ascending.
    /// </summary>
    private List<LpiInputSegment> BuildVsLpiInputSegments()
    {
        List<LpiInputSegment> result = new();
        if (_currentBorehole == null || _project.Soil.VsProfile.Count == 0)
            return result;

        (bool noGroundWater, decimal groundWater) = GroundWaterFor(_currentBorehole);
        int index = 0;

        foreach (VsProfileRecord profile in _project.Soil.VsProfile.OrderBy(v => v.StartDepth))
        {
            decimal start = Math.Max(0m, profile.StartDepth);
            decimal end = Math.Min(20m, profile.EndDepth);

            if (end <= start || profile.ShearWaveVelocity <= 0m)
                continue;

            // Example: a profile from 0 to 6 with a layer boundary at 2.5 and groundwater at 4
            // gives segments 0–2.5, 2.5–4 and 4–6. Each is evaluated at its midpoint: 1.25, 3.25
            // and 5.
            SortedSet<decimal> breaks = new() { start, end };

            foreach (SoilLayer layer in _currentBorehole.Layers)
            {
                if (layer.TopElevation > start && layer.TopElevation < end)
                    breaks.Add(layer.TopElevation);

                if (layer.BottomElevation > start && layer.BottomElevation < end)
                    breaks.Add(layer.BottomElevation);
            }

            if (!noGroundWater && groundWater > start && groundWater < end)
                breaks.Add(groundWater);

            List<decimal> orderedBreaks = breaks.ToList();

            for (int pointIndex = 0; pointIndex < orderedBreaks.Count - 1; pointIndex++)
            {
                decimal top = orderedBreaks[pointIndex];
                decimal bottom = orderedBreaks[pointIndex + 1];

                if (bottom <= top)
                    continue;

                decimal middleDepth = (top + bottom) / 2m;
                SoilLayer? layer = GetLayerAtDepth(middleDepth);

                string soilCode = layer?.SoilCode ?? "—";
                decimal plasticity = ParsePlasticityIndex(layer?.PlasticityIndex);
                decimal fineContent = Math.Max(0m, layer?.FineContent ?? 0m);

                (decimal totalStress, _, decimal effectiveStress) =
                    CalculateVerticalStresses(middleDepth);

                // This scaled value is the one passed to the Vs1 and KSigma calls and tested in
                // the zero check. The CSR call gets the unscaled stresses.
                decimal effectiveStressKPa =
                    effectiveStress * Birim.Gm;

                // S, PI and Y match the codes in the liquefaction legend. Any exclusion at this
                // stage skips the calculation, leaving the result as "Sıvılaşma yok", the safety
                // factor at 0 and applicable false.
                List<string> exclusions = new();

                if (layer == null || !SoilLayerRules.IsLiquefiableSoil(soilCode, layer.UseEscs))
                    exclusions.Add("S");

                if (plasticity >= 12m)
                    exclusions.Add("PI");

                if (noGroundWater || middleDepth <= groundWater)
                    exclusions.Add("Y");

                if (effectiveStressKPa <= 0m)
                    exclusions.Add("σ′v");

                decimal safetyFactor = 0m;
                bool applicable = false;
                bool liquefied = false;
                string result0;

                if (exclusions.Count == 0)
                {
                    decimal vs1 = AnalysisMath.CalculateVs1(
                        profile.ShearWaveVelocity,
                        effectiveStressKPa);

                    decimal vs1Critical =
                        AnalysisMath.CalculateVs1Critical(fineContent);

                    // A normalised velocity at or above the critical value adds the V code and
                    // rules out liquefaction without computing CRR.
                    if (vs1 >= vs1Critical)
                    {
                        exclusions.Add("V");
                        result0 = "Sıvılaşma yok";
                    }
                    else
                    {
                        decimal crr = AnalysisMath.CalculateVsCrr75(
                            vs1,
                            vs1Critical);

                        decimal csr = AnalysisMath.CalculateLiquefactionCsr(
                            totalStress,
                            effectiveStress,
                            _project.Soil.Sds,
                            middleDepth,
                            _project.Settings.LiquefactionMethod);

                        decimal kSigma = (decimal)SivilasmaOlcutleri.KSigma(
                            (double)effectiveStressKPa,
                            SivilasmaOlcutleri.RolatifSikilik(0d));

                        safetyFactor = AnalysisMath.CalculateVsLiquefactionSafetyFactor(
                            crr,
                            _project.Soil.Mw,
                            csr,
                            kSigma);

                        // The result is applicable only when CRR, CSR and the safety factor are
                        // all positive. A factor above 1.10 adds K. If none of the three is
                        // positive and there are no exclusions, the result is
                        // "Değerlendirilemedi".
                        applicable = crr > 0m && csr > 0m && safetyFactor > 0m;

                        if (applicable && safetyFactor > 1.10m)
                            exclusions.Add("K");

                        liquefied = applicable
                            && exclusions.Count == 0
                            && safetyFactor <= 1.10m;

                        result0 = liquefied
                            ? "Sıvılaşma riski"
                            : applicable || exclusions.Count > 0
                                ? "Sıvılaşma yok"
                                : "Değerlendirilemedi";
                    }
                }
                else
                {
                    result0 = "Sıvılaşma yok";
                }

                // index increases only for segments that are emitted, so numbering runs on across
                // all profiles. The explanation joins the distinct exclusion codes, or shows "—"
                // when there are none.
                result.Add(new LpiInputSegment(
                    $"Vs-{++index}",
                    top,
                    bottom,
                    middleDepth,
                    soilCode,
                    safetyFactor,
                    applicable,
                    liquefied,
                    result0,
                    exclusions.Count == 0
                        ? "—"
                        : string.Join(" ", exclusions.Distinct())));
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the raw grid rather than SptRecords, so it shows uncommitted edits. It adds one row
    /// for each non-empty raw row, in grid order.
    /// </summary>
    private void RefreshCorrectedSptGrid()
    {
        dgvSptCorrected.Rows.Clear();
        foreach (DataGridViewRow row in dgvSptRaw.Rows)
        {
            if (row.IsNewRow || IsEmptyRow(row))
                continue;
            int rawN = ParseInt(row.Cells[colSpt15_30.Index].Value) + ParseInt(row.Cells[colSpt30_45.Index].Value);
            decimal elevation = ParseDecimal(row.Cells[colSptElevation.Index].Value);
            bool refusal = ParseBool(row.Cells[colSptRefusal.Index].Value);
            SptCalculation calculation = CalculateSptAtDepth(elevation, rawN, refusal);
            dgvSptCorrected.Rows.Add(
                SptRefuGosterim.EtkinNMetni(refusal, calculation.RawN),
                calculation.N60.ToString("0.##"),
                calculation.N1_60.ToString("0.##"),
                calculation.N1_60F.ToString("0.##"));
        }
    }

    /// <summary>
    /// Uses the stored records sorted by elevation and, unlike the liquefaction preview, includes
    /// records deeper than 20 m.
    /// </summary>
    private void RefreshStressPreview()
    {
        dgvStressPreview.Rows.Clear();
        if (_currentBorehole == null) return;
        foreach (SptRecord item in _currentBorehole.SptRecords.OrderBy(item => item.Elevation))
        {
            SptCalculation calculation = CalculateSptAtDepth(item.Elevation, item.N, item.Refusal);
            dgvStressPreview.Rows.Add(
                calculation.Depth.ToString("0.00"),
                calculation.TotalStress.ToString("0.00"),
                calculation.WaterStress.ToString("0.00"),
                calculation.EffectiveStress.ToString("0.00"),
                calculation.Cn.ToString("0.###"),
                calculation.Cr.ToString("0.##"),
                calculation.Cs.ToString("0.##"),
                calculation.Cb.ToString("0.##"),
                calculation.Ce.ToString("0.##"),
                calculation.Alpha.ToString("0.###"),
                calculation.Beta.ToString("0.###"),
                calculation.FineContent.ToString("0.##"),
                calculation.RawN);
        }
    }
}
