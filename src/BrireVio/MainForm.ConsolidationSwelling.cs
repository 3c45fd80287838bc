/*
 * Computes consolidation settlement under the foundation in two ways and also fills a
 * time-dependent settlement grid and a swelling check grid. The consolidation button takes the
 * current borehole's consolidation-type layers that lie between the foundation depth and an
 * optional effective-depth limit. It fills an mv grid with one row per layer and a Cc–Cr–e₀ grid
 * with one row per 0.5 m segment, and it keeps per-layer totals in _konsolidasyonTabakaToplamlari.
 * The time grid reads only those stored totals, so it is meaningful only after a consolidation
 * run. It is rebuilt when the time value changes, when its button is pressed, and when drainage or
 * Cv cells are edited; those edits are written back to the SoilLayer tagged on each row. The
 * swelling grid also tags rows with layers, writes clay content and swelling pressure back on
 * edit, and flags layers whose pressure exceeds a limit taken from the settlement pressure field.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Runs the whole consolidation calculation for the current borehole and writes the results
    /// into both grids, the summary labels and _project.Settlement. It ends by rebuilding the time
    /// grid, which depends on the per-layer totals collected here.
    /// </summary>
    private void btnCalculateConsolidation_Click(object? sender, EventArgs e)
    {
        // With no borehole nothing is cleared or recalculated, so the grids keep their earlier
        // results.
        if (_currentBorehole is null) return;
        UpdateSettlementPressureModeForFoundationType();
        // When the manual box is clear, the pressure field is overwritten with the automatic gross
        // pressure before it is read below; a manual value is used as entered.
        if (!chkManualSettlementPressure.Checked)
            SetNumeric(nudSettlementPressure, CalculateAutomaticGrossPressure());

        // For foundation types that need a manual q₀, a zero or negative value stops the run
        // before any grid or stored result changes.
        if (FoundationRequiresManualGrossPressure() && nudSettlementPressure.Value <= 0m)
        {
            Mesaj.Show(this, "Tekil / Sürekli / Dairesel Tekil temelde konsolidasyon hesabı için q₀ kullanıcı tarafından sıfırdan büyük girilmelidir.",
                "q₀ Girişi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        decimal foundationPressure = nudSettlementPressure.Value;
        decimal foundationDepth = nudSoilFoundationDepth.Value;
        decimal overburden = CalculateEffectiveVerticalStress(foundationDepth);
        // Net pressure is gross pressure minus the effective vertical stress at foundation depth,
        // clamped at zero. For example, q₀ = 15 with σ′v = 4 gives 11, while q₀ = 3 gives 0 and so
        // no stress increase at all.
        decimal netPressure = Math.Max(0, foundationPressure - overburden);
        var (foundationB, foundationL, foundationArea, _) = GetFoundationGeometry();
        string method = _project.Settings.ConsolidationStressMethod;
        dgvMvSettlement.Rows.Clear();
        dgvIndexSettlement.Rows.Clear();
        decimal totalMvSettlement = 0m, totalIndexSettlement = 0m;
        // This list is cleared before the loop so it holds exactly one entry per processed layer,
        // in the same order as the mv grid rows; the time grid relies on that order.
        _konsolidasyonTabakaToplamlari.Clear();
        // With the limit off, decimal.MaxValue turns both the depth filter and the bottom clamp
        // into no-ops; the stored limit uses 0 to mean none.
        decimal etkinSinir = _project.Settings.ConsolidationEffectiveDepthLimited
            ? CalculateAutomaticEffectiveDepth() : decimal.MaxValue;
        _project.Settlement.ConsolidationDepthLimit = _project.Settings.ConsolidationEffectiveDepthLimited ? etkinSinir : 0m;

        // Only layers whose soil code supports consolidation and that overlap the band between
        // foundation depth and the effective limit are used, shallowest first.
        foreach (var layer in _currentBorehole.Layers
                     .Where(item => SoilLayerRules.SupportsConsolidation(item.SoilCode)
                         && item.BottomElevation > foundationDepth
                         && item.TopElevation < etkinSinir)
                     .OrderBy(item => item.TopElevation))
        {
            // The layer is clipped to that band. For example, a layer from 1.0 to 4.0 with the
            // foundation at 1.5 and the limit at 3.0 becomes 1.5–3.0, with thickness 1.5 and
            // mid-depth 2.25.
            decimal layerTop = Math.Max(foundationDepth, layer.TopElevation);
            decimal layerBottom = Math.Min(layer.BottomElevation, etkinSinir);
            decimal thickness = Math.Max(0, layerBottom - layerTop);
            // A layer that only touches the band at a boundary gets zero thickness and is skipped,
            // with no grid row and no stored total.
            if (thickness <= 0) continue;
            decimal representativeDepth = (layerTop + layerBottom) / 2m;
            // The mv method uses a single stress increase taken at the clipped layer's mid-depth,
            // measured below the foundation base.
            decimal representativeStress = CalculateStressIncrease(netPressure, foundationB, foundationL, foundationArea, OrtakDil.Geri(cmbFoundationType.Text), representativeDepth - foundationDepth, method);
            // Settlement is in metres. For example, 1.5 m × mv 0.02 × Δσ 10 × 0.1 = 0.03 m, which
            // the grid shows as 3 cm.
            decimal settlementMeter = thickness * layer.VolumetricCompressibility * representativeStress * 0.1m;
            totalMvSettlement += settlementMeter;
            decimal layerIndexSettlement = 0m;

            dgvMvSettlement.Rows.Add(
                layer.SoilCode,
                $"{layerTop:0.00}–{layerBottom:0.00}",
                thickness.ToString("0.00"),
                representativeDepth.ToString("0.00"),
                layer.VolumetricCompressibility.ToString("0.####"),
                representativeStress.ToString("0.####"),
                (settlementMeter * 100m).ToString("0.###"));

            // Cc–Cr–e₀ works on sublayers of at most 0.5 m, with the last one shorter; 1.5–3.2
            // gives 1.5–2.0, 2.0–2.5, 2.5–3.0 and 3.0–3.2. The small tolerance keeps a sliver
            // thinner than 0.000001 m from becoming its own segment.
            for (decimal segmentTop = layerTop; segmentTop < layerBottom - 0.000001m; segmentTop = Math.Min(layerBottom, segmentTop + 0.5m))
            {
                decimal segmentBottom = Math.Min(layerBottom, segmentTop + 0.5m);
                decimal segmentThickness = segmentBottom - segmentTop;
                decimal segmentCenter = (segmentTop + segmentBottom) / 2m;
                // Each segment uses its own initial effective stress and stress increase at its
                // centre, so settlement varies with depth within one layer.
                decimal effectiveStress = CalculateEffectiveVerticalStress(segmentCenter);
                decimal stressIncrease = CalculateStressIncrease(netPressure, foundationB, foundationL, foundationArea, OrtakDil.Geri(cmbFoundationType.Text), segmentCenter - foundationDepth, method);
                decimal finalStress = effectiveStress + stressIncrease;
                // The layer's preconsolidation pressure is divided by Birim.Gm before it is
                // compared with the stresses.
                decimal preconsolidation = layer.PreconsolidationPressure / Birim.Gm;
                var submethod = CalculateCompressionIndexSettlement(segmentThickness, effectiveStress, finalStress, preconsolidation, layer.CompressionIndex, layer.RecompressionIndex, layer.VoidRatio);
                totalIndexSettlement += submethod.Settlement;
                layerIndexSettlement += submethod.Settlement;
                dgvIndexSettlement.Rows.Add(
                    layer.SoilCode,
                    $"{segmentTop:0.00}–{segmentBottom:0.00}",
                    segmentThickness.ToString("0.00"),
                    segmentCenter.ToString("0.00"),
                    effectiveStress.ToString("0.###"),
                    stressIncrease.ToString("0.###"),
                    finalStress.ToString("0.###"),
                    preconsolidation.ToString("0.###"),
                    submethod.Case,
                    layer.CompressionIndex.ToString("0.####"),
                    layer.RecompressionIndex.ToString("0.####"),
                    layer.VoidRatio.ToString("0.####"),
                    (submethod.Settlement * 100m).ToString("0.###"));
            }

            // Stores thickness in metres and both settlements in centimetres: the mv value is one
            // figure per layer, and the index value is the sum of that layer's segments.
            _konsolidasyonTabakaToplamlari.Add((layer,
                thickness,
                settlementMeter * 100m,
                layerIndexSettlement * 100m));
        }

        string lblConsolidationMethodText;
        // The caption follows the foundation type text after OrtakDil.Geri; any type other than
        // the two named cases gets the rectangular loaded-area wording.
        switch (OrtakDil.Geri(cmbFoundationType.Text).Trim())
        {
            case "Sürekli": lblConsolidationMethodText = "Şerit temel"; break;
            case "Dairesel Tekil": lblConsolidationMethodText = "Dairesel yüklü alan"; break;
            default: lblConsolidationMethodText = "Dikdörtgen yüklü alan"; break;
        }
        lblConsolidationMethod.Text = OrtakDil.K("Gerilme yayılışı: {0} | {1}", new object[] { method, lblConsolidationMethodText });
        lblConsolidationPressures.Text = OrtakDil.K("q₀ = {0:0.###} t/m²   |   qkazı=σ′v(Df) = {1:0.###} t/m²\r\nqnet = q₀−qkazı = {2:0.###} t/m²",
            new object[] { foundationPressure, overburden, netPressure });
        // The effective-depth line is appended only when a finite limit was applied.
        lblConsolidationSummary.Text = OrtakDil.K("mv toplamı: {0:0.###} cm\r\nCc–Cr–e₀ toplamı: {1:0.###} cm",
                new object[] { totalMvSettlement * 100m, totalIndexSettlement * 100m })
            + (etkinSinir < decimal.MaxValue
                ? OrtakDil.K("\r\nEtkin derinlik sınırı: z = {0:0.00} m (Δσ = 0,10·σ′v)", new object[] { etkinSinir })
                : string.Empty);
        _project.Settlement.GrossPressure = foundationPressure;
        _project.Settlement.NetPressure = netPressure;
        _project.Settlement.MvConsolidationSettlementCm = totalMvSettlement * 100m;
        _project.Settlement.IndexConsolidationSettlementCm = totalIndexSettlement * 100m;
        // The Cc–Cr–e₀ total governs whenever it is positive. If every segment returned zero, for
        // instance because Cc or the stresses are missing, the mv total becomes the governing
        // settlement.
        if (totalIndexSettlement > 0m)
        {
            _project.Settlement.GoverningConsolidationMethod = "Cc–Cr–e₀";
            _project.Settlement.ConsolidationSettlementCm = totalIndexSettlement * 100m;
        }
        else
        {
            _project.Settlement.GoverningConsolidationMethod = "mv";
            _project.Settlement.ConsolidationSettlementCm = totalMvSettlement * 100m;
        }
        // These are called last so the total result and the time grid read the values just stored.
        UpdateTotalSettlementResult();
        RefreshTimeConsolidationGrid();
        _dirty = true; UpdateWindowTitle();
    }

    /// <summary>
    /// Rebuilds the time grid from the stored per-layer totals and the time in years. Each layer's
    /// final settlement is the governing method's value, and KonsolidasyonZaman.Hesapla returns the
    /// per-layer rows and the totals.
    /// </summary>
    private void RefreshTimeConsolidationGrid()
    {
        dgvTimeConsolidation.Rows.Clear();
        decimal t = nudConsolidationTimeYears.Value;
        // The time is stored on the project even when there is nothing to compute.
        _project.Settlement.ConsolidationTimeYears = t;
        // With no consolidation run, the time results are zeroed and only a prompt is shown.
        if (_konsolidasyonTabakaToplamlari.Count == 0)
        {
            _project.Settlement.ConsolidationTimeSettlementCm = 0m;
            _project.Settlement.ConsolidationTimeDegree = 0m;
            lblTimeConsolidationSummary.Text = "Tv = Cv·t/Hdr² — önce \"Konsolidasyon Hesapla\" ile s∞ üretin.";
            return;
        }
        // An ordinal comparison against the exact string stored by btnCalculateConsolidation_Click
        // decides whether the index total (Item4) or the mv total (Item3) is passed as each
        // layer's settlement.
        bool indexGoverns = string.Equals(_project.Settlement.GoverningConsolidationMethod, "Cc–Cr–e₀", StringComparison.Ordinal);
        var zaman = KonsolidasyonZaman.Hesapla(_konsolidasyonTabakaToplamlari
            .Select(x => new KonsolidasyonZamanGirdi($"{x.Item1.TopElevation:0.00}–{x.Item1.BottomElevation:0.00}", x.Item1.SoilCode, x.Item2,
                x.Item1.ConsolidationCoefficientCvM2Year, x.Item1.ConsolidationDrainageCondition, indexGoverns ? x.Item4 : x.Item3)).ToList(), t);
        // Row i is tagged with the layer at index i of the stored list, which relies on Satirlar
        // coming back in the same order and count as the inputs.
        for (int i = 0; i < zaman.Satirlar.Count; i++)
        {
            var s = zaman.Satirlar[i];
            int idx = dgvTimeConsolidation.Rows.Add(s.TabakaAdi, s.ZeminKodu, s.KalinlikM.ToString("0.00"), s.Drenaj,
                s.HdrM > 0 ? s.HdrM.ToString("0.###") : "—", s.CvVar ? s.CvM2Yil.ToString("0.######") : "",
                s.CvVar ? s.Tv.ToString("0.#####") : "—", s.CvVar ? (s.U * 100m).ToString("0.0") : "—",
                s.SonsuzOturmaCm.ToString("0.###"), s.CvVar ? s.ZamanOturmasiCm.ToString("0.###") : "—", s.Aciklama);
            dgvTimeConsolidation.Rows[idx].Tag = _konsolidasyonTabakaToplamlari[i].Item1;     // satır ↔ katman eşlemesi
            // Rows without Cv get dark red text and a bold note so the missing input stands out.
            if (!s.CvVar)
            {
                dgvTimeConsolidation.Rows[idx].DefaultCellStyle.ForeColor = Color.FromArgb(150, 40, 40);
                dgvTimeConsolidation.Rows[idx].Cells[colTcNote.Index].Style.Font = new Font(dgvTimeConsolidation.Font, FontStyle.Bold);
            }
        }
        _project.Settlement.ConsolidationTimeSettlementCm = zaman.ToplamZamanCm;
        _project.Settlement.ConsolidationTimeDegree = zaman.ToplamU;
        string method = indexGoverns ? "Cc–Cr–e₀" : "mv";
        // The warning suffix is added only when some layer had no Cv.
        string missing = zaman.CvEksikTabakaVar
            ? OrtakDil.Sec("   ⚠ Cv girilmemiş tabaka var — o tabakada U ve s(t) HESAPLANMADI (Konsolidasyon Deneyi ekranından Cv girin).",
                "   ⚠ A layer has no Cv entered — U and s(t) were NOT calculated for that layer (enter Cv on the Consolidation Test screen).")
            : "";
        lblTimeConsolidationSummary.Text = OrtakDil.K("Tv = Cv·t/Hdr²  |  t = {0:0.###} yıl  |  esas yöntem: {1}\r\nToplam s∞ = {2:0.###} cm   →   s(t) = {3:0.###} cm   (ortalama U = %{4:0.0}){5}",
            new object[] { t, method, zaman.ToplamSonsuzCm, zaman.ToplamZamanCm, zaman.ToplamU * 100m, missing });
    }

    private void nudConsolidationTimeYears_ValueChanged(object? sender, EventArgs e)
    {
        // Skipped while _loading, so setting the value during project load does not trigger a
        // rebuild.
        if (_loading) return;
        RefreshTimeConsolidationGrid();
    }

    private void btnCalculateConsolidationTime_Click(object? sender, EventArgs e)
    {
        // Unlike the value-change handler, this one tells the user when no consolidation totals
        // exist, and it marks the project modified after refreshing.
        if (_konsolidasyonTabakaToplamlari.Count == 0)
        {
            Mesaj.Show(this, "Önce \"Konsolidasyon Oturması\" hesabını çalıştırın; zaman tablosu s∞ değerlerini oradan alır.",
                "Zamana Bağlı Konsolidasyon", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        RefreshTimeConsolidationGrid();
        _dirty = true; UpdateWindowTitle();
    }

    private void dgvTimeConsolidation_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // Commits a drainage cell as soon as it becomes dirty instead of waiting for the user to
        // leave the cell; other columns commit normally.
        if (!dgvTimeConsolidation.IsCurrentCellDirty) return;
        if (dgvTimeConsolidation.CurrentCell is null || dgvTimeConsolidation.CurrentCell.ColumnIndex != colTcDrainage.Index) return;
        dgvTimeConsolidation.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void dgvTimeConsolidation_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Writes an edited drainage or Cv cell back to the SoilLayer tagged on the row. Other
        // columns are ignored and do not mark the project modified.
        if (e.RowIndex < 0 || e.RowIndex >= dgvTimeConsolidation.Rows.Count) return;
        if (dgvTimeConsolidation.Rows[e.RowIndex].Tag is not SoilLayer layer) return;
        // Drainage text goes through KonsolidasyonZaman.NormalizeDrenaj; Cv is parsed and a
        // negative value becomes 0.
        if (e.ColumnIndex == colTcDrainage.Index)
            layer.ConsolidationDrainageCondition = KonsolidasyonZaman.NormalizeDrenaj(Convert.ToString(dgvTimeConsolidation.Rows[e.RowIndex].Cells[colTcDrainage.Index].Value));
        else if (e.ColumnIndex == colTcCv.Index)
            layer.ConsolidationCoefficientCvM2Year = Math.Max(0m, ParseDecimal(dgvTimeConsolidation.Rows[e.RowIndex].Cells[colTcCv.Index].Value));
        else return;
        _dirty = true; UpdateWindowTitle();
        // Rebuilding clears this grid's rows, which cannot be done inside its own end-edit event,
        // so the refresh is queued with BeginInvoke. The flag lets several quick edits share one
        // pending refresh, and BeginInvoke needs a live window handle.
        if (_zamanIzgarasiErtelendi || !IsHandleCreated || IsDisposed) return;
        _zamanIzgarasiErtelendi = true;
        BeginInvoke(new Action(() =>
        {
            // The flag is cleared first so an edit made during the refresh can queue another one.
            _zamanIzgarasiErtelendi = false;
            if (IsDisposed || Disposing) return;
            RefreshTimeConsolidationGrid();
        }));
    }

    /// <summary>
    /// Returns one sublayer's primary consolidation settlement in metres together with a case
    /// label, from the initial and final effective stress, the preconsolidation pressure, Cc, Cr
    /// and e₀.
    /// </summary>
    private static (decimal Settlement, string Case) CalculateCompressionIndexSettlement(decimal thickness, decimal initialStress, decimal finalStress, decimal preconsolidation, decimal cc, decimal cr, decimal e0)
    {
        // Returns zero with a missing-parameter label when thickness or initial stress is zero or
        // negative, when there is no stress increase, when e₀ is negative, or when Cc is not
        // positive.
        if (thickness <= 0m || initialStress <= 0m || finalStress <= initialStress || e0 < 0m || cc <= 0m)
            return (0m, "Parametre eksik");
        decimal onePlusE0 = 1m + e0;
        // Normally consolidated case, also used when no preconsolidation pressure is given. For
        // example, H 0.5, Cc 0.3, e₀ 1.0 and stress 5 → 10 gives 0.5·0.3/2·log10(2) ≈ 0.0226 m.
        if (preconsolidation <= initialStress || preconsolidation <= 0m)
        {
            // The logarithm is taken in double, so the result carries double rounding before it
            // returns to decimal.
            decimal normal = thickness * cc / onePlusE0 * (decimal)Math.Log10((double)(finalStress / initialStress));
            return (Math.Max(0m, normal), "NC");
        }
        // When the final stress stays at or below preconsolidation, only recompression with Cr
        // applies, and the result is zero if Cr is missing.
        if (finalStress <= preconsolidation)
        {
            if (cr <= 0m) return (0m, "OC-1 / Cr eksik");
            decimal recompression = thickness * cr / onePlusE0 * (decimal)Math.Log10((double)(finalStress / initialStress));
            return (Math.Max(0m, recompression), "OC-1");
        }
        // When the final stress crosses preconsolidation, the result is recompression from σ0 to
        // σp plus virgin compression from σp to σf. For example, H 0.5, Cr 0.05, Cc 0.3, e₀ 1, σ0
        // 5, σp 8 and σf 16 gives 0.5·(0.025·log10 1.6 + 0.15·log10 2) ≈ 0.0251 m.
        if (cr <= 0m) return (0m, "OC-2 / Cr eksik");
        decimal recompressionPart = cr / onePlusE0 * (decimal)Math.Log10((double)(preconsolidation / initialStress));
        decimal compressionPart = cc / onePlusE0 * (decimal)Math.Log10((double)(finalStress / preconsolidation));
        return (Math.Max(0m, thickness * (recompressionPart + compressionPart)), "OC-2");
    }

    /// <summary>
    /// A thin pass-through, so the mv and the index loops call the same stress routine in the same
    /// way.
    /// </summary>
    private static decimal CalculateStressIncrease(decimal qnet, decimal b, decimal l, decimal area, string foundationType, decimal depthBelowFoundation, string method) =>
        AnalysisMath.CalculateFoundationStressIncrease(qnet, b, l, area, foundationType, depthBelowFoundation, method);

    private void dgvSwelling_KeyDown(object? sender, KeyEventArgs e)
    {
        // Enter ends the current edit and suppresses the grid's own Enter move; the flag tells
        // CellEndEdit to move to the next row itself after updating.
        if (e.KeyCode != Keys.Enter || dgvSwelling.CurrentCell is null) return;
        _advanceSwellingAfterEdit = true;
        dgvSwelling.EndEdit();
        e.Handled = true;
        e.SuppressKeyPress = true;
    }

    private void dgvSwelling_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Whatever column was edited, both clay content and swelling pressure are read back from
        // the row into the tagged layer.
        if (e.RowIndex < 0 || dgvSwelling.Rows[e.RowIndex].Tag is not SoilLayer layer) return;
        DataGridViewRow row = dgvSwelling.Rows[e.RowIndex];
        layer.ClayContent = ParseDecimal(row.Cells["clay"].Value);
        layer.LabIzlemeyeGecir();
        // A positive clay content is marked as manually entered; zero or an unparsable value
        // removes that mark.
        if (layer.ClayContent > 0m) layer.ElleIsaretle(nameof(SoilLayer.ClayContent)); else layer.ElleIsaretiniKaldir(nameof(SoilLayer.ClayContent));
        layer.SwellingPressure = ParseDecimal(row.Cells["pressure"].Value);
        _dirty = true;
        UpdateWindowTitle();
        // The flag is read and reset here, so only an edit ended by Enter advances.
        bool advanceToNextRow = _advanceSwellingAfterEdit;
        _advanceSwellingAfterEdit = false;
        // The target is the next row in the same column, clamped to the last row, so Enter on the
        // last row stays there.
        int targetRow = Math.Min(e.RowIndex + 1, dgvSwelling.Rows.Count - 1);
        int targetColumn = Math.Clamp(e.ColumnIndex, 0, dgvSwelling.Columns.Count - 1);
        // Without Enter, the row and the summary are refreshed immediately in place.
        if (!advanceToNextRow)
        {
            UpdateSwellingRow(row, layer);
            UpdateSwellingSummary();
            return;
        }
        // With Enter, updating and moving are queued until the end-edit event has finished,
        // because changing CurrentCell inside it is not allowed. Editing restarts only on a
        // writable cell.
        BeginInvoke(new Action(() =>
        {
            if (dgvSwelling.Rows.Count == 0) return;
            UpdateSwellingRow(dgvSwelling.Rows[e.RowIndex], layer);
            UpdateSwellingSummary();
            dgvSwelling.CurrentCell = dgvSwelling.Rows[targetRow].Cells[targetColumn];
            if (!dgvSwelling.CurrentCell.ReadOnly) dgvSwelling.BeginEdit(true);
        }));
    }

    /// <summary>
    /// Recomputes one row's derived swelling columns from its layer, using the same rules as
    /// RefreshSwellingGrid so an edited row matches a rebuilt grid.
    /// </summary>
    private void UpdateSwellingRow(DataGridViewRow row, SoilLayer layer)
    {
        decimal ll = ParseDecimal(layer.LiquidLimit);
        decimal pi = ParseDecimal(layer.PlasticityIndex);
        decimal clayContent = layer.ClayContent;
        // Works from PI and clay content. When the result is not evaluated, clay is left blank and
        // activity and swelling percent show a dash.
        var swelling = AnalysisMath.CalculateSwelling(pi, clayContent);
        decimal activity = swelling.Activity;
        decimal swellingPercent = swelling.SwellingPercent;
        string activityClass = swelling.ActivityClass;
        string swellingClass = swelling.SwellingClass;
        // LL above 60 or PI above 35 is high; LL of at least 50 or PI of at least 25 is medium;
        // anything else is low. For example, LL 55 with PI 20 is medium.
        string oneil = ll > 60m || pi > 35m
            ? "Yüksek"
            : ll >= 50m || pi >= 25m
                ? "Orta"
                : "Düşük";
        // The limit is q₀ divided by 20, so q₀ = 20 gives 1.0; the summary labels it as q₀/2 in
        // kg/cm².
        decimal pressureLimit = nudSettlementPressure.Value / 20m;
        // A pressure of zero means no test was entered; only a pressure strictly above the limit
        // is a warning.
        string warning = layer.SwellingPressure <= 0m
            ? "Deney girilmedi"
            : layer.SwellingPressure > pressureLimit
                ? "UYARI — q₀/2 aşıldı"
                : "Uygun";

        row.Cells["clay"].Value = swelling.Evaluated ? clayContent.ToString("0.##") : string.Empty;
        row.Cells["activity"].Value = swelling.Evaluated ? activity.ToString("0.###") : "—";
        row.Cells["s"].Value = swelling.Evaluated ? swellingPercent.ToString("0.###") : "—";
        row.Cells["clayton"].Value = activityClass;
        row.Cells["sclass"].Value = swellingClass;
        row.Cells["oneil"].Value = oneil;
        row.Cells["pressure"].Value = layer.SwellingPressure.ToString("0.###");
        row.Cells["warning"].Value = warning;
        // The colour is reset to Color.Empty when the warning clears, so a previously flagged row
        // loses its highlight.
        row.DefaultCellStyle.BackColor = warning.StartsWith("UYARI", StringComparison.Ordinal)
            ? Color.MistyRose
            : Color.Empty;
    }

    private void UpdateSwellingSummary()
    {
        // Recounts warnings over all consolidation-type layers of the borehole, not only over grid
        // rows, using the same limit; with no borehole the count is zero.
        decimal pressureLimit = nudSettlementPressure.Value / 20m;
        int warningCount = (_currentBorehole?.Layers
            .Where(layer => SoilLayerRules.SupportsConsolidation(layer.SoilCode)) ?? Enumerable.Empty<SoilLayer>())
            .Count(layer => layer.SwellingPressure > 0m && layer.SwellingPressure > pressureLimit);
        lblSwellingSummary.Text = OrtakDil.K("q₀/2 sınırı: {0:0.###} kg/cm²\r\nBasınç uyarısı bulunan tabaka: {1}",
            new object[] { pressureLimit, warningCount });
    }

    private void RefreshSwellingGrid(bool showWarning)
    {
        // Rebuilds the swelling grid with one row per consolidation-type layer, shallowest first.
        // When showWarning is set, it also shows a message if any layer exceeds the limit.
        if (_currentBorehole is null) return;
        dgvSwelling.Rows.Clear();
        int warningCount = 0;
        decimal pressureLimit = nudSettlementPressure.Value / 20m;
        foreach (SoilLayer layer in _currentBorehole.Layers.Where(item => SoilLayerRules.SupportsConsolidation(item.SoilCode)).OrderBy(item => item.TopElevation))
        {
            decimal ll = ParseDecimal(layer.LiquidLimit);
            decimal pi = ParseDecimal(layer.PlasticityIndex);
            decimal ic = layer.ClayContent;
            var swelling = AnalysisMath.CalculateSwelling(pi, ic);
            string activityClass = swelling.ActivityClass;
            string swellingClass = swelling.SwellingClass;
            string oneil = ll > 60m || pi > 35m
                ? "Yüksek"
                : ll >= 50m || pi >= 25m
                    ? "Orta"
                    : "Düşük";
            string warning = layer.SwellingPressure <= 0m
                ? "Deney girilmedi"
                : layer.SwellingPressure > pressureLimit
                    ? "UYARI — q₀/2 aşıldı"
                    : "Uygun";
            // Counted with the same test that chooses the warning label.
            if (layer.SwellingPressure > pressureLimit && layer.SwellingPressure > 0m) warningCount++;

            int rowIndex = dgvSwelling.Rows.Add(
                $"{layer.TopElevation:0.00}–{layer.BottomElevation:0.00}",
                layer.SoilCode,
                (layer.BottomElevation - layer.TopElevation).ToString("0.00"),
                layer.LiquidLimit,
                layer.PlasticityIndex,
                swelling.Evaluated ? ic.ToString("0.##") : string.Empty,
                swelling.Evaluated ? swelling.Activity.ToString("0.###") : "—",
                swelling.Evaluated ? swelling.SwellingPercent.ToString("0.###") : "—",
                activityClass,
                swellingClass,
                oneil,
                layer.SwellingPressure.ToString("0.###"),
                warning);
            // The layer tag is what CellEndEdit uses to write edits back.
            dgvSwelling.Rows[rowIndex].Tag = layer;
            // New rows start with the default colour, so only warning rows need setting here.
            if (warning.StartsWith("UYARI", StringComparison.Ordinal)) dgvSwelling.Rows[rowIndex].DefaultCellStyle.BackColor = Color.MistyRose;
        }
        lblSwellingSummary.Text = OrtakDil.K("q₀/2 sınırı: {0:0.###} kg/cm²\r\nBasınç uyarısı bulunan tabaka: {1}",
            new object[] { pressureLimit, warningCount });
        if (showWarning && warningCount > 0)
            Mesaj.Show(this, $"{warningCount} tabakada laboratuvar şişme basıncı ortalama taban basıncının yarısından büyüktür. Şişme basıncı temel davranışında sorun oluşturabilir.",
                "Şişme Basıncı Uyarısı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Both buttons open the layer editor; only the flag passed to it differs.
    /// </summary>
    private void btnLayerEntry_Click(object? sender, EventArgs e) => OpenLayerEditor(false);
    private void btnEditLayerTop_Click(object? sender, EventArgs e) => OpenLayerEditor(true);
}
