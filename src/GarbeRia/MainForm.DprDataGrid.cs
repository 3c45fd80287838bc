/*
 * Fills the record selector, a fixed summary grid and a virtual-mode spectrum table for the
 * selected seismic record, and redraws the plot when the settings tab is showing.
 * RefreshRecordList computes a record's spectra on first use through UpdateRecordSpectra and
 * writes the ten summary rows from BackSettings. It then calls RefreshDataGridHeaders, which sizes
 * the virtual grid and sets column headers for the chosen view. OnDataGridCellValueNeeded produces
 * the cell text on demand, putting BackSettings values in column 1 and FrontSettings values in
 * column 2 through the same view-index switch.
 */
using Dialogs;
using System;
using System.Collections.Generic;

namespace GarbeRia;

public partial class MainForm
{
    void RefreshRecordList()
    {
        // IsExportEnabled is held true only while the combo is rebuilt; the finally block clears
        // it even when repopulating throws.
        IsExportEnabled = true;
        try
        {
            SpectrumPeriodCombo.Items.Clear();
            foreach (SeismicRecord record in records)
                SpectrumPeriodCombo.Items.Add(record);

            // Reselecting by reference keeps the combo in step with selectedRecord; with no
            // record, index -1 leaves it blank.
            if (selectedRecord != null)
                SpectrumPeriodCombo.SelectedItem = selectedRecord;
            else
                SpectrumPeriodCombo.SelectedIndex = -1;
        }
        finally { IsExportEnabled = false; }

        SpectrumGrid.Rows.Clear();
        if (selectedRecord == null)
        {
            SpectrumNoteLabel.Text = Lang.Translate(Resources.Messages.aak());
            SpectrumSummaryGrid.RowCount = 0;
            // With no record, the plot is still re-rendered when the settings tab is shown, so
            // empty axes replace a stale image.
            if (ReferenceEquals(mainTabs.SelectedTab, SettingsTab)) { RenderPlotIfNeeded(); plotPanel.Invalidate(); }
            return;
        }

        // IsVisible acts as the flag for spectra already computed: UpdateRecordSpectra sets it, so
        // later refreshes reuse the stored results while it stays true.
        if (!selectedRecord.IsVisible) UpdateRecordSpectra(selectedRecord);
        HvsrResult result = selectedRecord.BackSettings;
        SpectrumNoteLabel.Text = Lang.Translate(Resources.Messages.BdR() + selectedRecord.Samples.Count + Resources.Messages.Bdr() + FormatValue(selectedRecord.Depth) + Resources.Messages.BdS() + Resources.Messages.BEv() + FormatValue2(result.GetBias()) + Resources.Messages.BEW() + FormatValue2(result.GetGain()) + Resources.Messages.BEQ());
        // Each row holds a name, the value formatted by FormatValue2, and a unit; every row reads
        // BackSettings, the spectrum built from Offsets.
        AddSummaryRow(SpectrumGrid, Resources.Messages.uK(), result.GetMinValue(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.uM(), result.GetMaxValue(), Resources.Messages.Ep());
        AddSummaryRow(SpectrumGrid, Resources.Messages.aGA(), result.GetScale(), Resources.Messages.Ep());
        AddSummaryRow(SpectrumGrid, Resources.Messages.aLR(), result.GetShift(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.aiG(), result.GetRatio(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.TR(), result.GetTolerance(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.TS(), result.GetDecay(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.TW(), result.GetLimit(), Resources.Messages.Be());
        AddSummaryRow(SpectrumGrid, Resources.Messages.ov(), result.GetExponent(), Resources.Messages.Es());
        AddSummaryRow(SpectrumGrid, Resources.Messages.aLQ(), result.GetCutoff(), Resources.Messages.BEw());

        RefreshDataGridHeaders();
        if (ReferenceEquals(mainTabs.SelectedTab, SettingsTab)) { RenderPlotIfNeeded(); plotPanel.Invalidate(); }
    }

    static void AddSummaryRow(System.Windows.Forms.DataGridView grid, string name, double value, string unit)
    {
        grid.Rows.Add(name, FormatValue2(value), unit);
    }

    void RefreshDataGridHeaders()
    {
        if (selectedRecord == null) { SpectrumSummaryGrid.RowCount = 0; return; }
        // A true return from RefreshSpectrumGrid means that method has handled the grid itself, so
        // the default layout below is skipped.
        if (RefreshSpectrumGrid()) return;

        SpectrumSummaryGrid.Columns[0].HeaderText = Lang.Translate(Resources.Messages.BEX());
        HvsrResult result = selectedRecord.BackSettings;
        // The grid runs in virtual mode: the row count equals the number of frequency bins, and
        // OnDataGridCellValueNeeded supplies the text later.
        SpectrumSummaryGrid.RowCount = result.GetPositions().Count;
        SpectrumSummaryGrid.Columns[2].Visible = ShowSpectrumCheck.Checked;
        // A negative SelectedIndex (nothing chosen) is treated as view 0; the same clamp and
        // switch are used by the cell lookup and by CreatePlotImage, so all three must keep the
        // views in the same order.
        int view = Math.Max(0, SpectrumSoilCombo.SelectedIndex);
        SpectrumSummaryGrid.Columns[1].HeaderText = Lang.Translate(view switch
        {
            1 => Resources.Messages.ahI(),
            2 => Resources.Messages.aHK(),
            3 => Resources.Messages.UL(),
            _ => Resources.Messages.UB()
        });
        SpectrumSummaryGrid.Columns[2].HeaderText = Lang.Translate(view switch
        {
            1 => Resources.Messages.BEx(),
            2 => Resources.Messages.BEY(),
            3 => Resources.Messages.BEy(),
            _ => Resources.Messages.BEZ()
        });
        // Invalidate makes the grid request the visible cells again, so they show the newly chosen
        // view.
        SpectrumSummaryGrid.Invalidate();
    }

    void OnDataGridCellValueNeeded(object sender, System.Windows.Forms.DataGridViewCellValueEventArgs e)
    {
        if (selectedRecord == null || e.RowIndex < 0) return;
        // HandleCellValueNeeded gets the first claim on the cell; a true return means it has
        // already set the value.
        if (this.HandleCellValueNeeded(e)) return;
        HvsrResult back = selectedRecord.BackSettings;
        HvsrResult front = selectedRecord.FrontSettings;
        int row = e.RowIndex;
        // Guards against rows left over from an older RowCount.
        if (row >= back.GetPositions().Count) return;
        int view = Math.Max(0, SpectrumSoilCombo.SelectedIndex);
        if (e.ColumnIndex == 0) { e.Value = FormatValue2(back.GetPositions()[row]); return; }
        List<double> backValues = view switch { 1 => back.GetDepths(), 2 => back.GetFrequencies(), 3 => back.GetPhases(), _ => back.GetVelocities() };
        List<double> frontValues = view switch { 1 => front.GetDepths(), 2 => front.GetFrequencies(), 3 => front.GetPhases(), _ => front.GetVelocities() };
        // The value lists can be shorter than the position list, so a missing entry gets a
        // placeholder instead of an index error.
        if (e.ColumnIndex == 1) e.Value = row < backValues.Count ? FormatAdaptive(backValues[row]) : Resources.Messages.ai();
        else if (e.ColumnIndex == 2) e.Value = row < frontValues.Count ? FormatAdaptive(frontValues[row]) : Resources.Messages.ai();
    }
}
