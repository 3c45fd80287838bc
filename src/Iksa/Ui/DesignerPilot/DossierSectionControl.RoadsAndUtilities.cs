/*
 * Keeps two lists in the project dossier, neighbouring roads and utility lines, in sync with a
 * grid and a detail editor for each. A Refresh method rebuilds the grid with one row per model
 * object, stored in the row's Tag, and then loads the current row into the editor. Field-change
 * handlers write the editor values back into that object, update its grid row in place and call
 * markDirty. The shared loading flag is set whenever code fills controls, so the write-back
 * methods ignore the change events this raises. Add and Remove change the dossier list, rebuild
 * the grid and mark the project dirty.
 */
using Iksa.Core.Domain;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class DossierSectionControl : UserControl
{
    #region Tasarımcı
    protected override void Dispose(bool disposing)
    {
        // components is disposed here along with the designer-managed components.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }
    #endregion

    #region Komşu yollar

    /// <summary>
    /// Null when the grid has no current row or the row's Tag is not a road; RefreshRoads sets that
    /// Tag.
    /// </summary>
    private NeighbouringRoad? SelectedRoad => secondItemsGrid.CurrentRow?.Tag as NeighbouringRoad;

    /// <summary>
    /// Each += adds another subscription, so calling this twice would run every handler twice per
    /// change.
    /// </summary>
    private void HookRoadEvents()
    {
        WireRoadEvents();
        secondPhotoPanel.Changed += OnRoadEdited;
        secondField1TextBox.TextChanged += RoadFieldChangedA;
        foreach (var cmb in new[] { secondField2ComboBox, secondField4ComboBox, contextSectionComboBox })
            cmb.SelectedIndexChanged += RoadFieldChangedB;
        foreach (var num in new[] { secondField3Numeric, secondField5Numeric, secondField7Numeric })
            num.ValueChanged += RoadFieldChangedC;
        foreach (var chk in new[] { secondOption1CheckBox, secondOption2CheckBox, secondOption3CheckBox, secondOption4CheckBox })
            chk.CheckedChanged += RoadFieldChangedD;
    }

    private void AddRoad()
    {
        if (project is null) return;
        var list = project.Dossier.Roads;
        // The new number is the highest existing number plus one, not the count plus one, so
        // numbers stay unique after deletions: with roads 1, 2 and 5 the new road gets 6, and an
        // empty list starts at 1.
        int num = list.Count == 0 ? 1 : list.Max(r => r.Number) + 1;
        // Defaults to the first project section's number, or 1 when the project has no sections.
        list.Add(new NeighbouringRoad { Number = num, Name = num + afx.ajt.qf(), SectionNumber = project.Sections.FirstOrDefault()?.Number ?? 1 });
        RefreshRoads();
        // The new road was appended last and rows follow list order, so the last row is the new
        // road; column 1 is its name cell.
        if (secondItemsGrid.Rows.Count > 0) secondItemsGrid.CurrentCell = secondItemsGrid.Rows[^1].Cells[1];
        markDirty?.Invoke();
    }

    private void RemoveRoad()
    {
        // Does nothing without a project or a selected road.
        if (project is null || SelectedRoad is not { } road) return;
        project.Dossier.Roads.Remove(road);
        RefreshRoads();
        markDirty?.Invoke();
    }

    private static string RoadSummary(NeighbouringRoad r)
    {
        var parcels = new System.Collections.Generic.List<string>();
        if (r.HasUnderpass) parcels.Add(afx.ajt.qE());
        if (r.HasOverpass) parcels.Add(afx.ajt.qe());
        if (r.HasUtilities) parcels.Add(afx.ajt.qF());
        // Joins the set flags; with none set, a fixed text is returned instead of an empty string.
        return parcels.Count == 0 ? afx.ajt.hh() : string.Join(afx.ajt.N(), parcels);
    }

    private void RefreshRoads()
    {
        if (project is null) return;
        // Set while rows are cleared and re-added so that any change events raised meanwhile do
        // not write back through OnRoadChanged.
        loading = true;
        secondItemsGrid.Rows.Clear();
        foreach (var r in project.Dossier.Roads)
        {
            int row = secondItemsGrid.Rows.Add(r.Number, r.Name, DossierText.RoadMaterial(r.Material),
                r.Width.ToString(afx.ajt.hB()), DossierText.Traffic(r.Traffic), r.Slope.ToString(afx.ajt.hB()),
                r.HasLighting ? afx.ajt.qA() : afx.ajt.qG(), RoadSummary(r), SectionName(r.SectionNumber),
                r.DistanceToExcavation.ToString(afx.ajt.hB()), r.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh());
            secondItemsGrid.Rows[row].Tag = r;
        }
        loading = false;
        // Runs after the flag is cleared so the editor shows whichever row is now current, or is
        // disabled if there is none.
        RefreshRoadEditor();
    }

    private void RefreshRoadEditor()
    {
        var r = SelectedRoad;
        secondItemDetailPanel.Enabled = r is not null;
        if (r is null) return;
        // Without this, setting the name first would fire a write-back that copies the previous
        // road's remaining control values into this road.
        loading = true;
        secondField1TextBox.Text = r.Name;
        SelectIndex(secondField2ComboBox, (int)r.Material);
        // Clamped before assignment: a stored width of 250 shows as 200, and any later edit to
        // this road writes 200 back into Width.
        secondField3Numeric.Value = (decimal)Math.Clamp(r.Width, 0, 200);
        SelectIndex(secondField4ComboBox, (int)r.Traffic);
        // Slope is held between -50 and 50 in the same way.
        secondField5Numeric.Value = (decimal)Math.Clamp(r.Slope, -50, 50);
        secondOption1CheckBox.Checked = r.HasLighting;
        secondOption2CheckBox.Checked = r.HasUnderpass;
        secondOption3CheckBox.Checked = r.HasOverpass;
        secondOption4CheckBox.Checked = r.HasUtilities;
        SelectSection(contextSectionComboBox, r.SectionNumber);
        secondField7Numeric.Value = (decimal)Math.Clamp(r.DistanceToExcavation, 0, 1000);
        secondPhotoPanel.Load(r.Photo);
        ShowRoad(r);
        loading = false;
    }

    private void OnRoadChanged()
    {
        // Ignores events raised while RefreshRoads or RefreshRoadEditor fill the controls.
        if (loading) return;
        var r = SelectedRoad;
        if (r is null) return;
        r.Name = secondField1TextBox.Text;
        // A SelectedIndex of -1 (nothing selected) becomes 0 through Math.Max rather than an
        // invalid enum value.
        r.Material = (RoadMaterialType)Math.Max(0, secondField2ComboBox.SelectedIndex);
        r.Width = (double)secondField3Numeric.Value;
        r.Traffic = (TrafficLevel)Math.Max(0, secondField4ComboBox.SelectedIndex);
        r.Slope = (double)secondField5Numeric.Value;
        r.HasLighting = secondOption1CheckBox.Checked;
        r.HasUnderpass = secondOption2CheckBox.Checked;
        r.HasOverpass = secondOption3CheckBox.Checked;
        r.HasUtilities = secondOption4CheckBox.Checked;
        r.SectionNumber = SelectedSectionNumber(contextSectionComboBox);
        r.DistanceToExcavation = (double)secondField7Numeric.Value;
        secondPhotoPanel.Save(r.Photo);
        ReadRoad(r);
        // Updates only the matching row in place, found by reference, instead of rebuilding the
        // grid, so the current row and the editor are not reset during typing.
        foreach (DataGridViewRow row in secondItemsGrid.Rows)
            if (ReferenceEquals(row.Tag, r))
            {
                row.Cells[afx.ajt.gK()].Value = r.Name;
                row.Cells[afx.ajt.qg()].Value = DossierText.RoadMaterial(r.Material);
                row.Cells[afx.ajt.qH()].Value = r.Width.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qh()].Value = DossierText.Traffic(r.Traffic);
                row.Cells[afx.ajt.qI()].Value = r.Slope.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qi()].Value = r.HasLighting ? afx.ajt.qA() : afx.ajt.qG();
                row.Cells[afx.ajt.qJ()].Value = RoadSummary(r);
                row.Cells[afx.ajt.qc()].Value = SectionName(r.SectionNumber);
                row.Cells[afx.ajt.qD()].Value = r.DistanceToExcavation.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qd()].Value = r.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh();
                break;
            }
        // Runs on every accepted edit, even when the value did not actually change.
        markDirty?.Invoke();
    }
    #endregion

    #region Altyapı hatları

    private void OnAddUtilityClick(object? sender, EventArgs e) => AddUtility();

    private void OnRemoveUtilityClick(object? sender, EventArgs e) => RemoveUtility();

    private void OnUtilitySelectionChanged(object? sender, EventArgs e) => RefreshUtilityEditor();

    private void HookUtilityEvents()
    {
        WireUtilityEvents();
        thirdPhotoPanel.Changed += OnUtilityEdited;
        thirdField1TextBox.TextChanged += UtilityFieldChangedA;
        foreach (var cmb in new[] { thirdField2ComboBox, thirdSectionComboBox })
            cmb.SelectedIndexChanged += UtilityFieldChangedB;
        foreach (var num in new[] { thirdField3Numeric, thirdField5Numeric })
            num.ValueChanged += UtilityFieldChangedC;
    }

    /// <summary>
    /// Null when nothing is selected or the current row's Tag is not a utility line.
    /// </summary>
    private UtilityLine? SelectedUtility => thirdItemsGrid.CurrentRow?.Tag as UtilityLine;

    private void AddUtility()
    {
        if (project is null) return;
        var list = project.Dossier.Utilities;
        // Same numbering rule as roads: maximum plus one, or 1 when the list is empty.
        int num = list.Count == 0 ? 1 : list.Max(u => u.Number) + 1;
        list.Add(new UtilityLine { Number = num, Name = num + afx.ajt.qj(), SectionNumber = project.Sections.FirstOrDefault()?.Number ?? 1 });
        RefreshUtilities();
        // Selects the appended utility, which is the last row after the rebuild.
        if (thirdItemsGrid.Rows.Count > 0) thirdItemsGrid.CurrentCell = thirdItemsGrid.Rows[^1].Cells[1];
        markDirty?.Invoke();
    }

    private void RemoveUtility()
    {
        // Does nothing without a project or a selected utility.
        if (project is null || SelectedUtility is not { } utility) return;
        project.Dossier.Utilities.Remove(utility);
        RefreshUtilities();
        markDirty?.Invoke();
    }

    private void RefreshUtilities()
    {
        if (project is null) return;
        // Suppresses OnUtilityChanged while the grid rows are rebuilt.
        loading = true;
        thirdItemsGrid.Rows.Clear();
        foreach (var u in project.Dossier.Utilities)
        {
            int row = thirdItemsGrid.Rows.Add(u.Number, u.Name, DossierText.Utility(u.Type),
                u.EstimatedDepth.ToString(afx.ajt.hB()), SectionName(u.SectionNumber),
                u.DistanceToExcavation.ToString(afx.ajt.hB()), u.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh());
            thirdItemsGrid.Rows[row].Tag = u;
        }
        loading = false;
        // Reloads the editor for the current row, or disables it when no row is current.
        RefreshUtilityEditor();
    }

    private void RefreshUtilityEditor()
    {
        var u = SelectedUtility;
        thirdItemDetailPanel.Enabled = u is not null;
        if (u is null) return;
        // Keeps control assignments from triggering a partial write-back into this utility.
        loading = true;
        thirdField1TextBox.Text = u.Name;
        SelectIndex(thirdField2ComboBox, (int)u.Type);
        // Depth is clamped to 0–100 and distance to 0–1000; a clamped value is stored back on the
        // next edit.
        thirdField3Numeric.Value = (decimal)Math.Clamp(u.EstimatedDepth, 0, 100);
        SelectSection(thirdSectionComboBox, u.SectionNumber);
        thirdField5Numeric.Value = (decimal)Math.Clamp(u.DistanceToExcavation, 0, 1000);
        thirdPhotoPanel.Load(u.Photo);
        ShowUtility(u);
        loading = false;
    }

    private void OnUtilityChanged()
    {
        // Skips events caused by filling the controls.
        if (loading) return;
        var u = SelectedUtility;
        if (u is null) return;
        u.Name = thirdField1TextBox.Text;
        // -1 from an empty selection maps to the first UtilityType.
        u.Type = (UtilityType)Math.Max(0, thirdField2ComboBox.SelectedIndex);
        u.EstimatedDepth = (double)thirdField3Numeric.Value;
        u.SectionNumber = SelectedSectionNumber(thirdSectionComboBox);
        u.DistanceToExcavation = (double)thirdField5Numeric.Value;
        thirdPhotoPanel.Save(u.Photo);
        ReadUtility(u);
        // Refreshes the cells of the edited utility's own row only, leaving selection unchanged.
        foreach (DataGridViewRow row in thirdItemsGrid.Rows)
            if (ReferenceEquals(row.Tag, u))
            {
                row.Cells[afx.ajt.gK()].Value = u.Name;
                row.Cells[afx.ajt.qK()].Value = DossierText.Utility(u.Type);
                row.Cells[afx.ajt.hn()].Value = u.EstimatedDepth.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qc()].Value = SectionName(u.SectionNumber);
                row.Cells[afx.ajt.qD()].Value = u.DistanceToExcavation.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qd()].Value = u.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh();
                break;
            }
        // Marks the project dirty after every accepted utility edit.
        markDirty?.Invoke();
    }
    #endregion
}
