/*
 * Keeps the current borehole's SPT grid, its SPT-availability and trial-pit checkboxes, the
 * foundation plan outline and the recalculation commands consistent with the project model. SPT
 * grid edits commit the grid to `_currentBorehole`, refresh the corrected SPT grid, set `_dirty`
 * and update the title. The `_loading` and `_loadingSpt` flags are raised around programmatic
 * control changes so the handlers they trigger skip their model writes. The recalculation commands
 * point `_currentBorehole` at each borehole in turn and run one fixed chain of analyses. They then
 * restore the original borehole and run the chain again for it, so the screen shows its results.
 * Report sections are added to the project's selection according to which results exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Builds the foundation outline in plan. A DXF polygon is used only when the mode is "DXF" and
    /// it has at least three points; the points are copied into new objects. Otherwise the shape
    /// comes from the foundation type. An empty list means no usable size was found.
    /// </summary>
    private List<FoundationPlanPoint> TemelPlanPoligonu()
    {
        if (string.Equals(_project.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase) &&
            _project.Building.FoundationPlanPolygon.Count >= 3)
        {
            return _project.Building.FoundationPlanPolygon
                .Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y })
                .ToList();
        }

        var foundationType = (_project.Building.FoundationType ?? string.Empty).Trim();
        // The match is exact and case-sensitive once surrounding spaces are trimmed; any other
        // value falls through to the rectangle.
        if (foundationType == "Dairesel Tekil")
        {
            // With no circular diameter the short side is used, raised to at least 0.10. So a
            // short side of 0.05 gives 0.10, which fails the `<= 0.1` test below and returns an
            // empty list. A short side of 1.5 gives a circle of diameter 1.5.
            var diameter = _project.Building.CircularFoundationDiameter > 0m
                ? _project.Building.CircularFoundationDiameter
                : Math.Max(0.10m, _project.Building.FoundationShortSide);
            return diameter <= 0.1m ? new List<FoundationPlanPoint>() : FoundationGeometryTools.Circle(diameter, 96);
        }

        // Each foundation side falls back to the building side when it is not positive. For
        // example, foundation width 0 with building short side 12 gives width 12. Either side at
        // or below 0.1 yields no outline.
        var width = _project.Building.FoundationShortSide > 0m ? _project.Building.FoundationShortSide : _project.Building.ShortSide;
        var length = _project.Building.FoundationLongSide > 0m ? _project.Building.FoundationLongSide : _project.Building.LongSide;
        return width <= 0.1m || length <= 0.1m ? new List<FoundationPlanPoint>() : FoundationGeometryTools.Rectangle(width, length);
    }

    /// <summary>
    /// The inputs are enabled to match the checkbox even while loading. The borehole is written
    /// only outside loading, and the current X/Y values are stored even when the box is being
    /// cleared.
    /// </summary>
    private void chkPlanCoord_CheckedChanged(object? sender, EventArgs e)
    {
        nudPlanX.Enabled = chkPlanCoord.Checked;
        nudPlanY.Enabled = chkPlanCoord.Checked;
        if (_loading || _currentBorehole == null)
        {
            return;
        }

        _currentBorehole.PlanCoordinateSet = chkPlanCoord.Checked;
        _currentBorehole.PlanX = nudPlanX.Value;
        _currentBorehole.PlanY = nudPlanY.Value;
    }

    private void dgvSptRaw_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_loadingSpt)
        {
            return;
        }

        // When another column is edited and the elevation is blank, a default depth is filled in
        // from the project settings. For example, first elevation 1.5 and interval 1.5 give row 2
        // the value 1.5 + 2 × 1.5 = 4.5.
        if (e.RowIndex >= 0 && e.RowIndex < dgvSptRaw.Rows.Count && !dgvSptRaw.Rows[e.RowIndex].IsNewRow)
        {
            var elevationCell = dgvSptRaw.Rows[e.RowIndex].Cells[colSptElevation.Index];
            if (e.ColumnIndex != colSptElevation.Index && (elevationCell.Value == null || string.IsNullOrWhiteSpace(Convert.ToString(elevationCell.Value))))
            {
                elevationCell.Value = _project.Settings.FirstSptElevation + (e.RowIndex * _project.Settings.SptInterval);
            }
        }

        // The depth-limit check is only queued here; it runs after this handler returns, so the
        // commit below sees the grid as edited.
        SptDerinlikSiniriniErtelenmisUygula();
        CommitSptGridToCurrentBorehole();
        RefreshCorrectedSptGrid();
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Posts the depth-limit check with `BeginInvoke` so it runs after the grid has finished its
    /// current edit. `_sptSinirErtelendi` allows only one pending check at a time. No check is
    /// queued when the form has no handle, because `BeginInvoke` needs one.
    /// </summary>
    private void SptDerinlikSiniriniErtelenmisUygula()
    {
        if (_loadingSpt || _currentBorehole == null || _sptSinirErtelendi)
        {
            return;
        }

        if (!IsHandleCreated || IsDisposed)
        {
            return;
        }

        _sptSinirErtelendi = true;
        BeginInvoke(new Action(() =>
        {
            // The flag is cleared first so later edits can queue again, even if this run returns
            // early.
            _sptSinirErtelendi = false;
            // State is read again because the form may have closed, or a load may have started,
            // between queuing and running.
            if (IsDisposed || Disposing || _loadingSpt || _currentBorehole == null)
            {
                return;
            }

            if (!SptSinirAsanSatirVar())
            {
                return;
            }

            // Any open edit is ended and the current cell cleared before rows are removed, so no
            // row being removed still holds the edit.
            dgvSptRaw.EndEdit();
            dgvSptRaw.CurrentCell = null;
            // When no rows are removed, nothing is committed and the document is not marked
            // changed.
            if (!RemoveSptRowsBeyondBorehole(showWarning: true))
            {
                return;
            }

            CommitSptGridToCurrentBorehole();
            RefreshCorrectedSptGrid();
            _dirty = true;
            UpdateWindowTitle();
        }));
    }

    /// <summary>
    /// Reports whether any filled SPT row lies at or below the borehole bottom. With a depth of 0
    /// or less every filled row counts as beyond it. With depth 15, a row at exactly 15.0 counts,
    /// because the test is `&gt;=`.
    /// </summary>
    private bool SptSinirAsanSatirVar()
    {
        if (_currentBorehole == null)
        {
            return false;
        }

        if (_currentBorehole.Depth <= 0m)
        {
            return dgvSptRaw.Rows.Cast<DataGridViewRow>().Any(row =>
                !row.IsNewRow && !IsEmptyRow(row));
        }

        return dgvSptRaw.Rows.Cast<DataGridViewRow>().Any(row =>
            !row.IsNewRow &&
            !IsEmptyRow(row) &&
            ParseDecimal(row.Cells[colSptElevation.Index].Value) >= _currentBorehole.Depth);
    }

    private void chkSptNotPerformed_CheckedChanged(object? sender, EventArgs e)
    {
        // During loading only the dependent control states are updated; the model is left as
        // loaded.
        if (_loading)
        {
            ApplySptAvailability();
            return;
        }

        if (_currentBorehole == null)
        {
            return;
        }

        if (chkSptNotPerformed.Checked)
        {
            // Existing data is found either in the stored records or in filled grid rows that have
            // not been committed yet.
            var hasSptData = _currentBorehole.SptRecords.Count > 0 ||
                             dgvSptRaw.Rows.Cast<DataGridViewRow>().Any(row => !row.IsNewRow && !IsEmptyRow(row));
            if (hasSptData)
            {
                var answer = Mesaj.Show(this,
                    $"SPT yapılmadı seçeneği açılırsa {_currentBorehole.Name} sondajına ait SPT verileri kalıcı olarak silinecek ve bu sondaj için SPT düzeltmesi ile sıvılaşma analizleri yapılmayacaktır. Onaylıyor musunuz?",
                    $"{_currentBorehole.Name} SPT Verilerini Sil",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (answer != DialogResult.Yes)
                {
                    // The box is reset under `_loading`, so the handler's re-entry only reapplies
                    // availability and does not reach the model.
                    _loading = true;
                    chkSptNotPerformed.Checked = false;
                    _loading = false;
                    ApplySptAvailability();
                    return;
                }

                _currentBorehole.SptRecords.Clear();
                // The grid is cleared under `_loadingSpt`, so `dgvSptRaw_RowsRemoved` does not
                // commit or refresh for each removed row.
                _loadingSpt = true;
                dgvSptRaw.Rows.Clear();
                _loadingSpt = false;
            }
        }

        _currentBorehole.SptNotPerformed = chkSptNotPerformed.Checked;
        // A trial pit is only allowed when SPT was not performed, so turning SPT back on also
        // forces the trial-pit flag off.
        if (!chkSptNotPerformed.Checked)
        {
            _loading = true;
            chkTrialPit.Checked = false;
            _loading = false;
            _currentBorehole.TrialPit = false;
        }
        else
        {
            _currentBorehole.TrialPit = chkTrialPit.Checked;
        }
        ApplySptAvailability();
        RefreshCorrectedSptGrid();
        _dirty = true;
        MarkCurrentAnalysisStale("SPT kullanılabilirlik durumu değişti");
        UpdateWindowTitle();
    }

    private void chkTrialPit_CheckedChanged(object? sender, EventArgs e)
    {
        // This rule is enforced even during loading. Resetting `Checked` re-enters this handler
        // with the box cleared, and the `_loading` guard then stops it.
        if (!chkSptNotPerformed.Checked && chkTrialPit.Checked)
        {
            _loading = true;
            chkTrialPit.Checked = false;
            _loading = false;
            return;
        }

        if (_loading)
        {
            return;
        }

        if (_currentBorehole != null)
        {
            _currentBorehole.TrialPit = _currentBorehole.SptNotPerformed && chkTrialPit.Checked;
        }

        _dirty = true;
        // With no current borehole, the null-conditional leaves the name part of the status text
        // empty.
        statusProject.Text = OrtakDil.Metin(chkTrialPit.Checked
            ? $"{_currentBorehole?.Name}: araştırma çukuru / rapor kapsamı Seviye 3 / önemsiz yapı"
            : $"{_currentBorehole?.Name}: araştırma çukuru kapalı");
    }

    /// <summary>
    /// Availability follows the "not performed" box. The SPT group and the liquefaction tab are
    /// usable only when SPT exists, while the trial-pit box is usable only when it does not.
    /// </summary>
    private void ApplySptAvailability()
    {
        var sptBulunuyor = !chkSptNotPerformed.Checked;
        grpSpt.Enabled = sptBulunuyor;
        tabLiquefaction.Enabled = sptBulunuyor;
        chkTrialPit.Enabled = !sptBulunuyor;
        if (sptBulunuyor && chkTrialPit.Checked)
        {
            _loading = true;
            chkTrialPit.Checked = false;
            _loading = false;
            if (_currentBorehole != null)
            {
                _currentBorehole.TrialPit = false;
            }
        }
    }

    private void dgvLiquefaction_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        dgvLiquefaction.ClearSelection();
    }

    private void chkLiquefactionSettlements_CheckedChanged(object? sender, EventArgs e)
    {
        if (_loading)
        {
            return;
        }

        // This is a project-level setting, not a per-borehole one, so changing it marks the
        // current analysis stale.
        _project.Settlement.CalculateLiquefactionSettlement = chkLiquefactionSettlements.Checked;
        _dirty = true;
        MarkCurrentAnalysisStale("Sıvılaşma oturması seçeneği değişti");
        UpdateWindowTitle();
    }

    private void numericGrid_EditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
    {
        if (e.Control is not TextBox textBox)
        {
            return;
        }

        // The cell's displayed text is captured before editing starts, so the deferred check can
        // tell whether the edit began with a typed character.
        var originalText = (sender as DataGridView)?.CurrentCell?.FormattedValue?.ToString() ?? string.Empty;
        // If the text is unchanged, it is all selected so typing replaces it. If a keystroke
        // already changed it, the caret moves to the end so the next keys append.
        BeginInvoke(new Action(() =>
        {
            if (textBox.IsDisposed)
            {
                return;
            }

            if (textBox.Text == originalText)
            {
                textBox.SelectAll();
            }
            else
            {
                textBox.SelectionStart = textBox.Text.Length;
            }
        }));
    }

    /// <summary>
    /// Delete removes the selected rows, or the current row if none are selected; the new-entry row
    /// is never included.
    /// </summary>
    private void dgvSptRaw_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Delete)
        {
            return;
        }

        var rows = dgvSptRaw.SelectedRows.Cast<DataGridViewRow>()
            .Where(row => !row.IsNewRow)
            .ToList();
        if (rows.Count == 0 && dgvSptRaw.CurrentRow is { IsNewRow: false } currentRow)
        {
            rows.Add(currentRow);
        }

        if (rows.Count == 0)
        {
            return;
        }

        // Rows are removed from the highest index down, so earlier indexes stay valid. For
        // example, with rows 2 and 5 selected, removing 2 first would shift row 5 to index 4.
        rows = rows.OrderByDescending(row => row.Index).ToList();
        foreach (var row in rows)
        {
            dgvSptRaw.Rows.RemoveAt(row.Index);
        }

        // The key is marked handled so the grid does not act on Delete as well. Each removal above
        // also raises `dgvSptRaw_RowsRemoved`, which commits too.
        e.Handled = true;
        e.SuppressKeyPress = true;
        CommitSptGridToCurrentBorehole();
        RefreshCorrectedSptGrid();
        _dirty = true;
        UpdateWindowTitle();
    }

    private void dgvSptRaw_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Only a click in the delete column of a real data row removes that row.
        if (e.RowIndex < 0 || e.ColumnIndex != colSptDelete.Index || dgvSptRaw.Rows[e.RowIndex].IsNewRow)
        {
            return;
        }

        dgvSptRaw.Rows.RemoveAt(e.RowIndex);
        CommitSptGridToCurrentBorehole();
        RefreshCorrectedSptGrid();
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// For rows flagged as refusal, the three blow-count cells display "R" instead of their values;
    /// the stored values are not changed.
    /// </summary>
    private void dgvSptRaw_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
    {
        if (e.RowIndex < 0 || e.RowIndex >= dgvSptRaw.Rows.Count)
        {
            return;
        }

        if (e.ColumnIndex != colSpt0_15.Index && e.ColumnIndex != colSpt15_30.Index && e.ColumnIndex != colSpt30_45.Index)
        {
            return;
        }

        var row = dgvSptRaw.Rows[e.RowIndex];
        if (row.IsNewRow)
        {
            return;
        }

        if (!ParseBool(row.Cells[colSptRefusal.Index].Value))
        {
            return;
        }

        // The cell currently being edited keeps its real value so the user can see and change it.
        if (dgvSptRaw.IsCurrentCellInEditMode &&
            dgvSptRaw.CurrentCell != null &&
            dgvSptRaw.CurrentCell.RowIndex == e.RowIndex &&
            dgvSptRaw.CurrentCell.ColumnIndex == e.ColumnIndex)
        {
            return;
        }

        e.Value = "R";
        e.FormattingApplied = true;
    }

    /// <summary>
    /// A checkbox change in the refusal column is committed at once rather than when the cell loses
    /// focus. The row is then repainted, so the "R" display switches immediately.
    /// </summary>
    private void dgvSptRaw_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (!dgvSptRaw.IsCurrentCellDirty)
        {
            return;
        }

        if (dgvSptRaw.CurrentCell == null || dgvSptRaw.CurrentCell.ColumnIndex != colSptRefusal.Index)
        {
            return;
        }

        var rowIndex = dgvSptRaw.CurrentCell.RowIndex;
        dgvSptRaw.CommitEdit(DataGridViewDataErrorContexts.Commit);
        if (rowIndex >= 0 && rowIndex < dgvSptRaw.Rows.Count)
        {
            dgvSptRaw.InvalidateRow(rowIndex);
        }
    }

    private void dgvSptRaw_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        // Mono removes the new-entry row when the grid's handle is created and meanwhile counts
        // the last SPT row as that row; a removal past the last row is that placeholder, not a
        // test, and must not drop the deepest SPT row.
        if (_loadingSpt || e.RowIndex >= dgvSptRaw.Rows.Count)
        {
            return;
        }

        // Each real row removal, whatever its source, pushes the grid to the borehole and
        // refreshes the corrected values.
        CommitSptGridToCurrentBorehole();
        RefreshCorrectedSptGrid();
        _dirty = true;
    }

    /// <summary>
    /// Only stores the screen values in the project and refreshes the stress preview and summary;
    /// no analysis is run.
    /// </summary>
    private void btnSaveSoilChanges_Click(object sender, EventArgs e)
    {
        CaptureScreenToProject();
        RefreshStressPreview();
        RefreshResultSummary();
        _dirty = true;
        UpdateWindowTitle();
        statusProject.Text = OrtakDil.Metin("Zemin verileri proje belleğine kaydedildi");
    }

    /// <summary>
    /// Recalculates the current borehole. The screen is captured and SPT corrections refreshed
    /// first, because the later analyses read from the model. The subgrade modulus runs after
    /// bearing capacity, since its skip message cites missing bearing capacity. The results are
    /// stored on the borehole before report sections are updated, with user marking enabled.
    /// </summary>
    private void btnCalculate_Click(object sender, EventArgs e)
    {
        CaptureScreenToProject();
        RefreshCorrectedSptGrid();
        if (_currentBorehole != null)
        {
            ApplyStoredCorrelationsToBorehole(_currentBorehole);
        }

        RefreshStressPreview();
        pnlSoilProfile?.Invalidate();
        RefreshSiteClassIndicators();
        var bearingOk = CalculateBearingCapacity(false);
        var settlementOk = CalculateImmediateSettlement(false);
        btnCalculateConsolidation_Click(null, EventArgs.Empty);
        RefreshSwellingGrid(false);
        RefreshLiquefactionPreview();
        var slidingOk = CalculateSlidingResistance(false);
        var modulusOk = CalculateSubgradeModulus(false);
        CaptureCurrentBoreholeAnalysisResult();
        SyncCalculatedReportSelectionsForCurrentBorehole(true);
        RefreshResultSummary();

        // Each analysis that returned false adds a label. For example, if bearing and sliding both
        // fail, the summary reads "Atlananlar: " followed by those two labels.
        var bulunamayan = new List<string>();
        if (!bearingOk)
        {
            bulunamayan.Add("taşıma gücü (Df kotunda tabaka bulunamadı)");
        }
        if (!settlementOk)
        {
            bulunamayan.Add("ani oturma (E/B verisi eksik)");
        }
        if (!slidingOk)
        {
            bulunamayan.Add("yatayda kayma (Cu/alan verisi eksik)");
        }
        if (!modulusOk)
        {
            bulunamayan.Add("yatak katsayısı (taşıma gücü eksik)");
        }
        var ozet = bulunamayan.Count == 0
            ? "Seçili sondaj için tüm bağlı analizler tamamlandı."
            : "Atlananlar: " + string.Join(", ", bulunamayan) + ".";

        if (_currentBorehole != null)
        {
            // The SPT warning is appended only when `SptOrtusu.Uyari` returns non-empty text.
            var sptUyari = SptOrtusu.Uyari(_currentBorehole);
            if (sptUyari.Length > 0)
            {
                ozet += "\r\n\r\n" + sptUyari;
            }
        }

        Mesaj.Show(this, "SPT düzeltmeleri, gerilmeler, yerel zemin sınıfı, taşıma gücü, ani/konsolidasyon oturması, şişme, sıvılaşma, yatayda kayma ve yatak katsayısı tek komutla güncellendi." +
            "\r\n\r\n" + ozet, "Tüm Hesaplar Güncellendi", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Runs the full analysis chain for every borehole and stores each borehole's results. The grid
    /// is committed first so edits on the current borehole reach the model before
    /// `_currentBorehole` is switched.
    /// </summary>
    private void btnCalculateAllBoreholes_Click(object? sender, EventArgs e)
    {
        CaptureScreenToProject();
        CommitSptGridToCurrentBorehole();
        if (_project.Boreholes.Count == 0)
        {
            return;
        }

        var original = _currentBorehole;
        var originalLoading = _loading;
        Cursor = Cursors.WaitCursor;
        btnCalculateAllBoreholes.Enabled = false;
        try
        {
            foreach (var borehole in _project.Boreholes)
            {
                _currentBorehole = borehole;
                RefreshAnalysisLayerLists();
                RefreshSlidingAutomaticValues();
                UpdateSptCorrectionsForCurrentBorehole();
                ApplyStoredCorrelationsToBorehole(borehole);
                RefreshSiteClassIndicators();
                CalculateBearingCapacity(false);
                CalculateImmediateSettlement(false);
                btnCalculateConsolidation_Click(null, EventArgs.Empty);
                RefreshSwellingGrid(false);
                RefreshLiquefactionPreview();
                CalculateSlidingResistance(false);
                CalculateSubgradeModulus(false);
                CaptureCurrentBoreholeAnalysisResult();
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
            }
        }
        finally
        {
            // An original of null falls back to the first borehole, which exists because of the
            // early return on an empty list. The `finally` block reloads the screen, reruns the
            // chain for that borehole, and re-enables the button and cursor even if a calculation
            // throws.
            _currentBorehole = original ?? _project.Boreholes[0];
            _loading = originalLoading;
            LoadBoreholeToScreen(_currentBorehole);
            RefreshAnalysisLayerLists();
            RefreshSlidingAutomaticValues();
            UpdateSptCorrectionsForCurrentBorehole();
            if (_currentBorehole != null)
            {
                ApplyStoredCorrelationsToBorehole(_currentBorehole);
            }
            RefreshSiteClassIndicators();
            CalculateBearingCapacity(false);
            CalculateImmediateSettlement(false);
            btnCalculateConsolidation_Click(null, EventArgs.Empty);
            RefreshSwellingGrid(false);
            RefreshLiquefactionPreview();
            CalculateSlidingResistance(false);
            CalculateSubgradeModulus(false);
            CaptureCurrentBoreholeAnalysisResult();
            SyncCalculatedReportSelectionsForCurrentBorehole(true);
            btnCalculateAllBoreholes.Enabled = true;
            Cursor = Cursors.Default;
        }

        _dirty = true;
        UpdateWindowTitle();
        // The results box is filled with the text for all boreholes, and the results tab is
        // brought forward.
        rtbResults.Text = BuildAllBoreholeResultsText();
        tabSoilSections.SelectedTab = tabResults;
        Mesaj.Show(this, $"{_project.Boreholes.Count} sondaj için tüm bağlı analizler güncellendi ve sondaj bazında kaydedildi.", "Tüm Sondaj Hesapları", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Runs the same per-borehole chain without messages. The screen is neither captured nor
    /// committed first. `_loading` stays raised through the loop and the restore, so
    /// `_loading`-guarded handlers return early. False is passed to the report sync, so
    /// `HesapKutugu` marks nothing. `_loading` is restored only at the very end.
    /// </summary>
    private void RecalculateAllBoreholesSilently()
    {
        if (_project.Boreholes.Count == 0)
        {
            return;
        }

        var original = _currentBorehole;
        var originalLoading = _loading;
        _loading = true;
        try
        {
            foreach (var borehole in _project.Boreholes)
            {
                _currentBorehole = borehole;
                RefreshAnalysisLayerLists();
                RefreshSlidingAutomaticValues();
                UpdateSptCorrectionsForCurrentBorehole();
                ApplyStoredCorrelationsToBorehole(borehole);
                RefreshSiteClassIndicators();
                CalculateBearingCapacity(false);
                CalculateImmediateSettlement(false);
                btnCalculateConsolidation_Click(null, EventArgs.Empty);
                RefreshSwellingGrid(false);
                RefreshLiquefactionPreview();
                CalculateSlidingResistance(false);
                CalculateSubgradeModulus(false);
                CaptureCurrentBoreholeAnalysisResult();
                SyncCalculatedReportSelectionsForCurrentBorehole(false);
            }
        }
        finally
        {
            _currentBorehole = original ?? _project.Boreholes[0];
            LoadBoreholeToScreen(_currentBorehole);
            RefreshAnalysisLayerLists();
            RefreshSlidingAutomaticValues();
            UpdateSptCorrectionsForCurrentBorehole();
            if (_currentBorehole != null)
            {
                ApplyStoredCorrelationsToBorehole(_currentBorehole);
            }
            RefreshSiteClassIndicators();
            CalculateBearingCapacity(false);
            CalculateImmediateSettlement(false);
            btnCalculateConsolidation_Click(null, EventArgs.Empty);
            RefreshSwellingGrid(false);
            RefreshLiquefactionPreview();
            CalculateSlidingResistance(false);
            CalculateSubgradeModulus(false);
            CaptureCurrentBoreholeAnalysisResult();
            SyncCalculatedReportSelectionsForCurrentBorehole(false);
            RefreshResultSummary();
            _loading = originalLoading;
        }
    }

    /// <summary>
    /// Adds to the project report selection the sections that the current borehole's results and
    /// the project values support. The existing selection is matched case-insensitively. "1.3",
    /// "11" and every id in `SecmeliRaporZorunlu.Idler` are always added. Section "9.1.1.3.8" is
    /// the only one removed, and only when the 2D settlement fingerprint is not current. Sections
    /// added for other boreholes stay, because the list is project-wide.
    /// </summary>
    private void SyncCalculatedReportSelectionsForCurrentBorehole(bool kullaniciHesabi)
    {
        if (_currentBorehole == null)
        {
            return;
        }

        var r = _project.Report;
        r.SelectedSections ??= new List<string>();
        var selected = new HashSet<string>(r.SelectedSections, StringComparer.OrdinalIgnoreCase)
        {
            "1.3", "11"
        };
        foreach (var ziyade in SecmeliRaporZorunlu.Idler)
        {
            selected.Add(ziyade);
        }
        var sondaj = _currentBorehole.Name;
        var sonuc = _currentBorehole.AnalysisResult;
        var kazanilan = new List<string>();
        // Only ids new to the set are recorded in `kazanilan`. For example, if "9" and "9.1" are
        // already selected, `Ekle("9", "9.1", "9.1.1")` records only "9.1.1".
        void Ekle(params string[] bolumler)
        {
            foreach (var bolum in bolumler)
            {
                if (selected.Add(bolum))
                {
                    kazanilan.Add(bolum);
                }
            }
        }

        if (_project.Settlement.EffectiveDepth > 0m)
        {
            Ekle("4", "4.1");
        }
        if (sonuc.Calculated &&
            !string.Equals(sonuc.SiteClass, "Belirlenmedi", StringComparison.OrdinalIgnoreCase))
        {
            Ekle("8", "8.1");
        }
        if (sonuc.BearingDesign > 0m || _project.BearingCapacity.DesignResistance > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.1");
        }
        // Pressuremeter results count as present if either the project value or any profile's
        // value is positive.
        var pmetreTasimaDolu = _project.Pressuremeter.DesignResistance > 0m ||
                               _project.Pressuremeter.Profiles.Any(p => p.DesignResistance > 0m);
        var pmetreOtursamaDolu = _project.Pressuremeter.MenardSettlementCm > 0m ||
                                 _project.Pressuremeter.Profiles.Any(p => p.MenardSettlementCm > 0m);
        if (pmetreTasimaDolu)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.2");
        }
        if (pmetreOtursamaDolu)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.3");
        }
        if (_project.RockBearing.HoekAktif())
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.3");
        }
        if (_project.RockBearing.NoktaAktif())
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.4");
        }
        if (_project.RockBearing.UcsAktif())
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.5");
        }
        // The section is added even when the settlement is zero, provided a status other than
        // "Hesaplanmadı" was set.
        if (sonuc.ImmediateSettlementCm > 0m ||
            _project.Settlement.ImmediateSettlementCm > 0m ||
            !string.Equals(sonuc.ImmediateSettlementStatus, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase))
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.2");
        }
        if (sonuc.SptBearingQaTm2 > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.6");
        }
        if (sonuc.SptSettlementCm > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.4");
        }
        if (_project.Settlement.MvConsolidationSettlementCm > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.5", "9.1.1.3.7");
        }
        if (_project.Settlement.IndexConsolidationSettlementCm > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.6", "9.1.1.3.7");
        }
        if (_project.Subgrade.CalculatedModulus > 0m || _project.Subgrade.SelectedModulus > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.2", "9.1.1.2.1");
        }
        if (_project.Sliding.ResultX != "Hesaplanmadı" || _project.Sliding.ResultY != "Hesaplanmadı")
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.4");
        }
        if (sonuc.SwellingPotential != "Değerlendirilmedi")
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.5");
        }
        if (!_currentBorehole.SptNotPerformed && _currentBorehole.SptRecords.Count > 0)
        {
            Ekle("8", "8.1", "8.1.1", "8.3");
        }
        if (sonuc.LiquefactionExists && _project.Settlement.CalculateLiquefactionSettlement)
        {
            Ekle("8.3.1");
        }
        if (!string.Equals(sonuc.LiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase) ||
            !string.Equals(sonuc.VsLiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase))
        {
            Ekle("8", "8.3", "8.3.2");
        }
        if (sonuc.VsLiquefactionCalculated)
        {
            Ekle("8", "8.3", "8.3.3");
        }
        if (_project.RockBearing.Ec7FinalResistanceMpa > 0m)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.7");
        }
        // When the 2D settlement inputs are not current, its section is dropped from the selection
        // here and from `HesapKutugu` below.
        if (TwoDSettlementInputFingerprint.IsCurrent(_project, _project.TwoDSettlement))
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.8");
        }
        else
        {
            selected.Remove("9.1.1.3.8");
        }
        if (_project.HydrostaticUplift.Calculated)
        {
            Ekle("9", "9.1", "9.1.1", "9.1.1.6");
        }
        // Only user-initiated calculations record the newly gained sections against this
        // borehole's name.
        if (kullaniciHesabi && kazanilan.Count > 0)
        {
            BrireVio.Models.HesapKutugu.Isaretle(_project, sondaj, kazanilan.ToArray());
        }
        if (!TwoDSettlementInputFingerprint.IsCurrent(_project, _project.TwoDSettlement))
        {
            BrireVio.Models.HesapKutugu.Kaldir(_project, sondaj, new[] { "9.1.1.3.8" });
        }
        // The result replaces the stored list; its order is the `HashSet` enumeration order.
        r.SelectedSections = selected.ToList();
    }
}
