/*
 * Manages a layer table (del) and a depth/value point grid (PointGrid) on the main form, together
 * with the enabled state of mode, pressure and override controls. Layer edits all go through
 * RecalculateLayers: it renumbers rows, accumulates thicknesses into top and bottom depths,
 * rebuilds LayerSelector, and then re-bounds the point grid to the new total depth via
 * RefreshProfilePoints and ExtractPeaks. The shared isLoading flag is raised while cells and
 * selectors are written from code, so that the event handlers here return early instead of
 * re-entering. Point edits are normalized so that the first point sits at depth 0 and the last at
 * the bottom of the last layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    private void ApplyModeState()
    {
        // Only index 1 selects the alternative mode; any other index, including -1, falls into the
        // other branch.
        var mobil = ModeSelector.SelectedIndex == 1;
        PathTextBox.Text = mobil ? Resources.Messages.arS() : Resources.Messages.uR();
        OrientationCombo.Enabled=mobil; PrinterCombo.Enabled=mobil; ManualGroup.Enabled=mobil; dir.Enabled=!mobil;
        ModeDescriptionLabel.Text=Lang.Translate(mobil ? Resources.Messages.Bym() : Resources.Messages.tQ()); UpdateOverrideState(); UpdateControlStates3(); DurumEtiketiGuncelle();
    }
    private void OnPressureInputChanged(object? sender, EventArgs e)
    {
        // Returns early during programmatic loads, so filling many fields does not re-run this
        // refresh once per field.
        if (isLoading) return; UpdatePressureInputs(); InvalidateAllControls();
    }
    private void UpdatePressureInputs()
    {
        // Guard for calls made before the controls exist.
        if (BedrockDepthBox==null) return;
        bool tabaka=ManualRadio!=null&&ManualRadio.Checked;
        double zw=ComputeTotalStress();
        BedrockDepthBox.Enabled=!tabaka;
        // When manual is checked and the table has depth, the bedrock box mirrors the table depth
        // clamped to its range; e.g. a total of 42.5 with Maximum 40 writes 40.
        if (tabaka&&zw>0){
            decimal wc=(decimal)Math.Clamp(zw,(double)BedrockDepthBox.Minimum,(double)BedrockDepthBox.Maximum);
            // Assigns only on a real change, so an unchanged value raises no ValueChanged.
            if (BedrockDepthBox.Value!=wc) BedrockDepthBox.Value=wc;
        }
        if (CurveSmoothingBox!=null) CurveSmoothingBox.Enabled=tabaka; if(IterationLimitBox!=null)IterationLimitBox.Enabled=tabaka; if(DampingOffsetBox!=null)DampingOffsetBox.Enabled=tabaka;
        ModulusLabel2.Text=Lang.Translate(tabaka?Resources.Messages.aJO():Resources.Messages.aQA());
    }
    private void OnPrimaryModeChanged(object? sender, EventArgs e)=>UpdateOverrideState();
    private void OnSecondaryModeChanged(object? sender, EventArgs e)=>UpdateOverrideState();
    private void UpdateOverrideState()
    {
        if (PrimaryModeCombo==null||LimitInput==null||OverrideCheck==null||OverrideValueInput==null) return;
        // SelectedIndex <= 0 also treats -1 (nothing selected) as the automatic case.
        bool otomatik=PrimaryModeCombo.SelectedIndex<=0;
        LimitInput.Enabled=otomatik;
        if (PrintFlagCombo!=null) PrintFlagCombo.Enabled=otomatik;
        OverrideCheck.Enabled=!otomatik;
        // The override value is editable only in manual mode and only while the override checkbox
        // is unchecked.
        OverrideValueInput.Enabled=!otomatik&&!OverrideCheck.Checked;
        if (HintLabel!=null) HintLabel.ForeColor=otomatik?Color.Gray:SystemColors.ControlText;
    }
    private void OnCopyClicked(object? sender,EventArgs e)
    {
        if (PrintSheetIndexGrid==null||BottomResultGrid==null) return;
        // Writes both grids one after the other, each under its own heading and separated by a
        // blank line.
        var sb=new System.Text.StringBuilder(); AppendGridText(PrintSheetIndexGrid,sb,Resources.Messages.ByN()); sb.AppendLine(); AppendGridText(BottomResultGrid,sb,Resources.Messages.Byn());
        if (sb.Length>0){Clipboard.SetText(sb.ToString());statusLabel.Text=Lang.Translate(Resources.Messages.aFt());}
    }
    private static void AppendGridText(DataGridView t,System.Text.StringBuilder sb,string baslik)
    {
        // The first line is the column headers joined by the separator; each later line is one
        // row's cells, with null values written as empty text.
        sb.AppendLine(baslik); sb.AppendLine(string.Join(Resources.Messages.BgZ(), t.Columns.Cast<DataGridViewColumn>().Select(c=>c.HeaderText)));
        foreach(DataGridViewRow r in t.Rows) if(!r.IsNewRow) sb.AppendLine(string.Join(Resources.Messages.BgZ(), r.Cells.Cast<DataGridViewCell>().Select(c=>Convert.ToString(c.Value)??"")));
    }
    private void OnAutoDepthChanged(object? sender, EventArgs e)
    {
        // The threshold is editable only while automatic depth is off; stale results are cleared
        // before they are recomputed.
        thresholdInput.Enabled=!AutoDepthCheck.Checked;
        ClearResults();
        RefreshResults2();
    }
    private void OnAddLayerClicked(object? sender, EventArgs e)
    {
        // Numbers the new row one past the current row count.
        int row = del.Rows.Count + 1;
        // Supplies all 22 cells of a fresh layer row; index 16 receives the same default material
        // that LoadLayerDetails falls back to.
        del.Rows.Add(row.ToString(), $"{Resources.Messages.cV()}{row}", Resources.Messages.ByO(), Resources.Messages.ai(), Resources.Messages.ai(), Resources.Messages.q(),
            Resources.Messages.ByK(), Resources.Messages.Byk(), Resources.Messages.ByL(), Resources.Messages.ByL(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(), Resources.Messages.Byj(),
            Resources.Messages.ByJ(), Resources.Messages.BCT(), Resources.Messages.BCn(), Resources.Messages.ez(), Resources.Messages.BCO(), Resources.Messages.BCo(), Resources.Messages.BCn());
        // Recomputes the cumulative depths and the selector before focus moves to the new row's
        // name cell.
        RecalculateLayers();
        if (del.Rows.Count > 0) del.CurrentCell = del.Rows[del.Rows.Count - 1].Cells[1];
    }

    private void OnRemoveLayerClicked(object? sender, EventArgs e)
    {
        if (del.CurrentRow == null) return;
        del.Rows.Remove(del.CurrentRow);
        // The remaining rows are renumbered and their depths re-accumulated without the removed
        // thickness.
        RecalculateLayers();
    }

    private void OnDuplicateLayerClicked(object? sender, EventArgs e)
    {
        if (del.CurrentRow == null) return;
        // Copies every cell of the current row; only the number and the name are replaced, and the
        // depth columns are recomputed afterwards.
        var values = del.CurrentRow.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
        values[0] = (del.Rows.Count + 1).ToString();
        values[1] = $"{Resources.Messages.cV()}{del.Rows.Count + 1}";
        del.Rows.Add(values);
        RecalculateLayers();
    }

    private void OnLayerCellClick2(object? sender, DataGridViewCellEventArgs e)
    {
        // Clicks on the header row (RowIndex -1) are ignored.
        if (isLoading || e.RowIndex < 0) return;
        ClearResults();
        RecalculateLayers();
    }

    private void OnLayerSelectionChanged(object? sender, EventArgs e)
    {
        if (isLoading) return;
        int index = del.CurrentRow?.Index ?? -1;
        // Keeps the detail selector on the same layer as the grid's current row when that index
        // exists in it.
        if (index >= 0 && index < LayerSelector.Items.Count) LayerSelector.SelectedIndex = index;
    }

    /// <summary>
    /// isLoading stays raised for the whole rebuild so that selector and cell events do not
    /// recurse; the finally block lowers it even on failure, and results are refreshed only after
    /// that.
    /// </summary>
    private void RecalculateLayers()
    {
        isLoading = true;
        try
        {
            double cum = 0;
            // Items.Clear resets the selection, so the previous index is saved here and restored
            // below.
            int sel = LayerSelector.SelectedIndex;
            LayerSelector.Items.Clear();
            for (int i = 0; i < del.Rows.Count; i++)
            {
                var row = del.Rows[i];
                row.Cells[0].Value = (i + 1).ToString();
                if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[1].Value))) row.Cells[1].Value = $"{Resources.Messages.cV()}{i + 1}";
                // Unparsable thickness counts as 0 and negative thickness is clamped to 0; e.g.
                // thicknesses 2, -1, 3 give tops 0, 2, 2 and bottoms 2, 2, 5.
                double th = ParseDouble(row.Cells[2].Value, 0);
                row.Cells[3].Value = cum.ToString(Resources.Messages.cI(), DisplayCulture());
                cum += Math.Max(0, th);
                row.Cells[4].Value = cum.ToString(Resources.Messages.cI(), DisplayCulture());
                double above = ParseDouble(row.Cells[12].Value, 0), below = ParseDouble(row.Cells[13].Value, 0);
                // Column 14 holds the non-negative difference of columns 12 and 13; e.g. 10 and 4
                // give 6, while 3 and 5 give 0.
                row.Cells[14].Value = Math.Max(0, above - below).ToString(Resources.Messages.cI(), DisplayCulture());
                FillDefaultCells2(row);
                FillDefaults(row);
                LayerSelector.Items.Add(Convert.ToString(row.Cells[1].Value) ?? $"{Resources.Messages.cV()}{i + 1}");
            }
            // Restores the saved index while it is still in range, otherwise selects the first
            // layer.
            if (LayerSelector.Items.Count > 0 && LayerSelector.SelectedIndex < 0) LayerSelector.SelectedIndex = sel >= 0 && sel < LayerSelector.Items.Count ? sel : 0;
            PrintProgressLabel.Text = Lang.Translate(Resources.Messages.BVu() + cum.ToString(Resources.Messages.cI(), DisplayCulture()) + Resources.Messages.BCP());
            PrintInfoLabel.Text = Lang.Translate(Resources.Messages.md());
            LoadLayerDetails();
            // Passes the new total depth so the point grid's end point follows the bottom of the
            // last layer.
            RefreshProfilePoints(cum);
            UpdatePressureInputs();
        }
        finally { isLoading = false; }
        RefreshResults2();
        InvalidateAllControls();
    }

    /// <summary>
    /// Null becomes empty text and returns the fallback. Text rejected by the display culture is
    /// retried with commas read as decimal points under the invariant culture, so "1,5" can still
    /// give 1.5.
    /// </summary>
    private static double ParseDouble(object? v, double fallback)
    {
        string s = Convert.ToString(v)?.Trim() ?? string.Empty;
        if (double.TryParse(s, NumberStyles.Float, DisplayCulture(), out var value)) return value;
        if (double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var inv)) return inv;
        return fallback;
    }

    private double ComputeTotalStress()
    {
        // An empty table has depth 0; otherwise the result is the last row's bottom depth, never
        // below 0.
        if (del.Rows.Count==0) return 0;
        double zw=0;
        return Math.Max(zw,ParseDouble(del.Rows[del.Rows.Count-1].Cells[4].Value,0));
    }

    /// <summary>
    /// Writes the points into PointGrid, adding or trimming rows to match. The current cell is
    /// moved only when the row count or some depth text changed, so edits that change only values
    /// keep the user's position.
    /// </summary>
    private void ExtractPeaks(List<(double Depth,double V)> points)
    {
        int col=PointGrid.CurrentCell?.ColumnIndex??1, row=PointGrid.CurrentCell?.RowIndex??-1;
        // The depth of the selected row is remembered so the same point can be found again after
        // rows shift.
        double rowD=row>=0&&row<PointGrid.Rows.Count?ParseDouble(PointGrid.Rows[row].Cells[0].Value,double.NaN):double.NaN;
        bool structural=PointGrid.Rows.Count!=points.Count;
        while(PointGrid.Rows.Count>points.Count)PointGrid.Rows.RemoveAt(PointGrid.Rows.Count-1);
        while(PointGrid.Rows.Count<points.Count)PointGrid.Rows.Add();
        for(int i=0;i<points.Count;i++)
        {
            var d=points[i].Depth.ToString(Resources.Messages.cI(),DisplayCulture());var v=points[i].V.ToString(Resources.Messages.cI(),DisplayCulture());var r=PointGrid.Rows[i];
            if(!string.Equals(Convert.ToString(r.Cells[0].Value),d,StringComparison.Ordinal)){r.Cells[0].Value=d;structural=true;}
            if(!string.Equals(Convert.ToString(r.Cells[1].Value),v,StringComparison.Ordinal))r.Cells[1].Value=v;
        }
        if(!structural||PointGrid.Rows.Count==0)return;
        int hedef=-1;
        // Prefers the row whose depth matches the old one within 1e-8; otherwise it keeps the old
        // row index, clamped to the new row count.
        if(double.IsFinite(rowD))for(int i=0;i<points.Count;i++)if(Math.Abs(points[i].Depth-rowD)<1e-8){hedef=i;break;}
        if(hedef<0&&row>=0)hedef=Math.Clamp(row,0,PointGrid.Rows.Count-1);
        if(hedef<0)return;
        int c=Math.Clamp(col,0,PointGrid.ColumnCount-1);var grid=PointGrid.Rows[hedef].Cells[c];
        if(!ReferenceEquals(PointGrid.CurrentCell,grid))PointGrid.CurrentCell=grid;
    }

    /// <summary>
    /// Rebuilds the points for a depth range from 0 to upper: it keeps finite pairs sorted by
    /// depth, replaces the end points with values interpolated at 0 and upper, and drops points
    /// outside that range.
    /// </summary>
    private void RefreshProfilePoints(double? dz = null)
    {
        double upper = dz ?? ComputeTotalStress();
        // With no total depth there is no range to normalize to, so the grid is left untouched.
        if (upper <= 0) return;
        // The caller's flag is saved and restored, because RecalculateLayers calls this while
        // isLoading is already raised.
        bool wasLoading = isLoading;
        isLoading = true;
        try
        {
            var p = PointGrid.Rows.Cast<DataGridViewRow>()
                .Select(r => (ParseDouble(r.Cells[0].Value, double.NaN), ParseDouble(r.Cells[1].Value, double.NaN)))
                .Where(x => double.IsFinite(x.Item1) && double.IsFinite(x.Item2))
                .OrderBy(x => x.Item1)
                .ToList();
            if (p.Count == 0)
            {
                // With no usable points, a flat profile of 200 from 0 to the total depth is
                // created.
                p.Add((0, 200));
                p.Add((upper, 200));
            }
            else
            {
                double top = InterpolateTable(p, 0);
                double bottom = InterpolateTable(p, upper);
                // Removes points at or beyond the bounds and keeps one point per depth, the last
                // in sorted order. E.g. with upper 10 and points (2,150), (5,180), (12,300), the
                // result is (0,top), (2,150), (5,180), (10,bottom).
                p = p.Where(x => x.Item1 > 0 && x.Item1 < upper).GroupBy(x => x.Item1).Select(g => g.Last()).OrderBy(x => x.Item1).ToList();
                p.Insert(0, (0, top));
                p.Add((upper, bottom));
            }
            ExtractPeaks(p);
        }
        finally { isLoading = wasLoading; }
        ClearPanelImage(ChartPanel2);
    }

    /// <summary>
    /// Every index other than 1, including -1, counts as the standard mode.
    /// </summary>
    private bool IsStandardMode() => PrintQualityCombo.SelectedIndex != 1;

    private void OnTypeChanged(object? sender, EventArgs e)
    {
        // The label is updated even during loads; results are cleared only for user changes.
        UpdateTypeLabel();
        if (isLoading) return;
        ClearResults();
        ClearPanelImage(ChartPanel2);
    }

    private void UpdateTypeLabel()
    {
        ModeLabel.Text = Lang.Translate(IsStandardMode() ? Resources.Messages.azH() : Resources.Messages.azI());
    }

    private void OnInsertPointClicked(object? sender, EventArgs e)
    {
        // Normalizes the grid first so that the chosen interval lies between valid bounds.
        RefreshProfilePoints();
        if (PointGrid.Rows.Count < 2) return;
        int index = PointGrid.CurrentRow?.Index ?? 0;
        index = Math.Clamp(index, 0, PointGrid.Rows.Count - 1);
        // Splits the interval below the current row, or above it when the last row is current;
        // e.g. with 4 rows and row 3 current, rows 2 and 3 are used.
        int ust = index >= PointGrid.Rows.Count - 1 ? index - 1 : index;
        int alt = ust + 1;
        if (ust < 0 || alt >= PointGrid.Rows.Count) return;
        double z1 = ParseDouble(PointGrid.Rows[ust].Cells[0].Value, 0);
        double z2 = ParseDouble(PointGrid.Rows[alt].Cells[0].Value, ComputeTotalStress());
        // Values are floored at 1; a missing lower depth falls back to the total depth.
        double v1 = Math.Max(1, ParseDouble(PointGrid.Rows[ust].Cells[1].Value, 200));
        double v2 = Math.Max(1, ParseDouble(PointGrid.Rows[alt].Cells[1].Value, v1));
        // Intervals thinner than 0.02 are not split.
        if (z2 - z1 < 0.02)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.akk()), Lang.Translate(Resources.Messages.aPT()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The new point is the midpoint of the interval; depths 2 and 5 with values 150 and 180
        // insert (3.5, 165).
        double zm = 0.5 * (z1 + z2);
        double vm = 0.5 * (v1 + v2);
        bool wasLoading = isLoading;
        isLoading = true;
        try
        {
            PointGrid.Rows.Insert(alt, zm.ToString(Resources.Messages.cI(), DisplayCulture()), vm.ToString(Resources.Messages.cI(), DisplayCulture()));
        }
        finally { isLoading = wasLoading; }
        PointGrid.CurrentCell = PointGrid.Rows[alt].Cells[1];
        ClearResults();
        ClearPanelImage(ChartPanel2);
    }

    private void OnRemovePointClicked(object? sender, EventArgs e)
    {
        if (PointGrid.CurrentRow == null) return;
        // At least two points must remain to span the depth range.
        if (PointGrid.Rows.Count <= 2)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.aPX()), Lang.Translate(Resources.Messages.aPT()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        int index = PointGrid.CurrentRow.Index;
        // The first and last rows are the fixed 0 and total-depth bounds, so they cannot be
        // removed.
        if (index == 0 || index == PointGrid.Rows.Count - 1)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.KD()), Lang.Translate(Resources.Messages.aPT()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        PointGrid.Rows.RemoveAt(index);
        RefreshProfilePoints();
        ClearResults();
    }

    private void OnResetPointsClicked(object? sender, EventArgs e)
    {
        if (PointGrid.Rows.Count < 2) return;
        if (MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.Qh()), Lang.Translate(Resources.Messages.aPV()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
        double derinlik = ComputeTotalStress();
        // The first row's value, at least 1 and 200 if unparsable, becomes the uniform value of
        // the reset profile.
        double hiz = Math.Max(1, ParseDouble(PointGrid.Rows[0].Cells[1].Value, 200));
        bool wasLoading = isLoading;
        isLoading = true;
        try
        {
            PointGrid.Rows.Clear();
            // Leaves exactly two rows, with the second at the current total depth.
            PointGrid.Rows.Add(Resources.Messages.Byj(), hiz.ToString(Resources.Messages.cI(), DisplayCulture()));
            PointGrid.Rows.Add(derinlik.ToString(Resources.Messages.cI(), DisplayCulture()), hiz.ToString(Resources.Messages.cI(), DisplayCulture()));
        }
        finally { isLoading = wasLoading; }
        ClearResults();
        ClearPanelImage(ChartPanel2);
    }

    private void OnPointCellValidating(object? sender, DataGridViewCellCancelEventArgs e)
    {
        // Cancels validation of depth edits on the first and last rows, pinning the profile
        // bounds.
        if (e.ColumnIndex == 0 && (e.RowIndex == 0 || e.RowIndex == PointGrid.Rows.Count - 1)) e.Cancel = true;
    }

    private void OnPointCellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (isLoading || e.RowIndex < 0) return;
        // Any cell click re-sorts and re-bounds the points before the old results are cleared.
        RefreshProfilePoints();
        ClearResults();
        ClearPanelImage(ChartPanel2);
    }

    private void OnLayerDetailSelectorChanged(object? sender, EventArgs e)
    {
        if (isLoading) return;
        LoadLayerDetails();
    }

    /// <summary>
    /// Shows the selected layer's details; an out-of-range selection does nothing.
    /// </summary>
    private void LoadLayerDetails()
    {
        int index = LayerSelector.SelectedIndex;
        if (index < 0 || index >= del.Rows.Count) return;
        var row = del.Rows[index];
        FillDefaultCells(row);
        string malzeme = Convert.ToString(row.Cells[16].Value) ?? Resources.Messages.BCT();
        // A material missing from the list leaves the selector unchanged.
        int mi = MaterialSelector.Items.IndexOf(malzeme);
        if (mi >= 0) MaterialSelector.SelectedIndex = mi;
        double a = ParseDouble(row.Cells[14].Value, 0);
        double b = ParseDouble(row.Cells[15].Value, 0);
        // Column 15 at or below 30 chooses the first text; otherwise column 14 at or below 15
        // chooses the second; otherwise the third. E.g. 20 and 40 give the third.
        PrintFooterBox.Text = b <= 30 ? Resources.Messages.S() : a <= 15 ? Resources.Messages.r() : Resources.Messages.R();
        LoadRowIntoControls(row);
        UpdateControlStates();
    }

    private void OnMaterialChanged(object? sender, EventArgs e)
    {
        if (isLoading) return;
        int index = LayerSelector.SelectedIndex;
        // Writes the chosen material into column 16 of the selected layer so that it is kept with
        // the row.
        if (index >= 0 && index < del.Rows.Count) del.Rows[index].Cells[16].Value = MaterialSelector.Text;
        ClearResults();
        UpdateControlStates();
    }
}
