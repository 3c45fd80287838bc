/*
 * Edits the chapter 4 dossier sections of the loaded project through form controls. Each Wire
 * method subscribes its controls once to handlers that write the form back into the model.
 * Buildings, roads and utilities are copied in by Show methods and out by Read methods. Parcels
 * and the Ek-2A header use the shared loading flag so that filling the form does not write back
 * into the model. Handlers that change the model call markDirty when it is set.
 */
using System.Globalization;
using Iksa.Core.Domain;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Chapter 4 dossier editor: adjacent buildings, roads, utility lines and parcels with photos, plus the
/// Ek-2A header flags, the site plan and the section line slopes. Edits live in the <see cref="ProjectModel"/>.
/// </summary>
public sealed partial class DossierSectionControl : UserControl
{
    /// <summary>
    /// Four text boxes, two spins and two checks share three handlers, and all of them end in
    /// ApplyBuildingEditor. Calling this twice would subscribe each handler twice and run every
    /// edit twice.
    /// </summary>
    private void WireBuildingEvents()
    {
        foreach (var control in new Control[] { firstField13TextBox, firstField14TextBox, firstField15TextBox, firstField18TextBox })
        {
            control.TextChanged += BuildingTextChanged;
        }

        foreach (var spin in new[] { firstField16Numeric, firstField17Numeric })
        {
            spin.ValueChanged += BuildingValueChanged;
        }

        foreach (var check in new[] { firstOption2CheckBox, firstOption3CheckBox })
        {
            check.CheckedChanged += BuildingCheckChanged;
        }
    }

    /// <summary>
    /// Copies one building into the form. It does not set loading itself, so each assignment that
    /// changes a control raises the handlers wired in WireBuildingEvents.
    /// </summary>
    private void ShowBuilding(NeighbouringBuilding building)
    {
        firstField13TextBox.Text = building.DamageState;
        firstField14TextBox.Text = building.DesignYear;
        firstField15TextBox.Text = building.StructuralDescription;
        firstField18TextBox.Text = building.Notes;
        // Stored values are clamped before being assigned to the spin extraOption4CheckBox. For example, an
        // importance factor of 4.2 shows as 3.
        firstField16Numeric.Value = (decimal)Math.Clamp(building.ImportanceFactor, 0, 3);
        // A stored distance of 1500 shows as 1000.
        firstField17Numeric.Value = (decimal)Math.Clamp(building.DistanceFar, 0, 1000);
        firstOption2CheckBox.Checked = building.HasStructuralProject;
        firstOption3CheckBox.Checked = building.HasArchitecturalProject;
    }

    /// <summary>
    /// Reverse of ShowBuilding. Spin values go from decimal to double, and a value clamped on
    /// display is written back clamped, so 1500 becomes 1000.
    /// </summary>
    private void ReadBuilding(NeighbouringBuilding building)
    {
        building.DamageState = firstField13TextBox.Text;
        building.DesignYear = firstField14TextBox.Text;
        building.StructuralDescription = firstField15TextBox.Text;
        building.Notes = firstField18TextBox.Text;
        building.ImportanceFactor = (double)firstField16Numeric.Value;
        building.DistanceFar = (double)firstField17Numeric.Value;
        building.HasStructuralProject = firstOption2CheckBox.Checked;
        building.HasArchitecturalProject = firstOption3CheckBox.Checked;
    }

    /// <summary>
    /// Two text boxes share RoadTextChanged and the distance spin uses RoadValueChanged, and both
    /// end in OnRoadChanged.
    /// </summary>
    private void WireRoadEvents()
    {
        foreach (var control in new Control[] { secondField8TextBox, secondField10TextBox })
        {
            control.TextChanged += RoadTextChanged;
        }

        secondField9Numeric.ValueChanged += RoadValueChanged;
    }

    private void ShowRoad(NeighbouringRoad road)
    {
        secondField8TextBox.Text = road.LevelDescription;
        secondField10TextBox.Text = road.Notes;
        // The distance is clamped to 0–1000 like the building distance, so 2000 shows as 1000.
        secondField9Numeric.Value = (decimal)Math.Clamp(road.DistanceFar, 0, 1000);
    }

    /// <summary>
    /// Reverse of ShowRoad. A distance that was clamped on display is stored clamped.
    /// </summary>
    private void ReadRoad(NeighbouringRoad road)
    {
        road.LevelDescription = secondField8TextBox.Text;
        road.Notes = secondField10TextBox.Text;
        road.DistanceFar = (double)secondField9Numeric.Value;
    }

    /// <summary>
    /// Two text boxes, three spins and the culvert check each go through their own handler, and all
    /// three handlers end in OnUtilityChanged.
    /// </summary>
    private void WireUtilityEvents()
    {
        foreach (var control in new Control[] { thirdField6TextBox, thirdField10TextBox })
        {
            control.TextChanged += UtilityTextChanged;
        }

        foreach (var spin in new[] { thirdField7Numeric, thirdField8Numeric, thirdField9Numeric })
        {
            spin.ValueChanged += UtilityValueChanged;
        }

        thirdOptionCheckBox.CheckedChanged += UtilityCheckChanged;
    }

    private void ShowUtility(UtilityLine utility)
    {
        thirdField6TextBox.Text = utility.Authority;
        thirdField10TextBox.Text = utility.Notes;
        // The invert level is limited to −200…200 and the slope to −50…50, so a slope of −60 shows
        // as −50.
        thirdField7Numeric.Value = (decimal)Math.Clamp(utility.InvertLevel, -200, 200);
        thirdField8Numeric.Value = (decimal)Math.Clamp(utility.Slope, -50, 50);
        thirdField9Numeric.Value = (decimal)Math.Clamp(utility.DistanceFar, 0, 1000);
        thirdOptionCheckBox.Checked = utility.HasCulvert;
    }

    /// <summary>
    /// Reverse of ShowUtility. Each spin's decimal is stored as a double.
    /// </summary>
    private void ReadUtility(UtilityLine utility)
    {
        utility.Authority = thirdField6TextBox.Text;
        utility.Notes = thirdField10TextBox.Text;
        utility.InvertLevel = (double)thirdField7Numeric.Value;
        utility.Slope = (double)thirdField8Numeric.Value;
        utility.DistanceFar = (double)thirdField9Numeric.Value;
        utility.HasCulvert = thirdOptionCheckBox.Checked;
    }

    /// <summary>
    /// Text, spin and section edits go to ParcelDetailChanged. Photo edits go to
    /// OnParcelPhotoChanged, which also marks the project dirty. Add, remove and grid selection go
    /// to their own handlers.
    /// </summary>
    private void WireParcelEvents()
    {
        addFourthItemButton.Click += ParcelAddClicked;
        removeFourthItemButton.Click += ParcelRemoveClicked;
        fourthItemsGrid.SelectionChanged += ParcelSelectionChanged;
        fourthPhotoPanel.Changed += OnParcelPhotoChanged;
        foreach (var control in new Control[] { fourthField1TextBox, fourthField2TextBox, fourthField3TextBox, fourthField5TextBox, fourthField6TextBox, fourthField10TextBox })
        {
            control.TextChanged += ParcelTextChanged;
        }

        foreach (var spin in new[] { fourthField4Numeric, fourthField8Numeric, fourthField9Numeric })
        {
            spin.ValueChanged += ParcelValueChanged;
        }

        fifthSectionComboBox.SelectedIndexChanged += ParcelSectionChanged;
    }

    /// <summary>
    /// Returns null when the grid has no current row or when the current row's Tag is not a parcel.
    /// </summary>
    private NeighbouringParcel? SelectedParcel() => fourthItemsGrid.CurrentRow?.Tag as NeighbouringParcel;

    /// <summary>
    /// Does nothing without a loaded project.
    /// </summary>
    private void ParcelAdd()
    {
        if (project is null)
        {
            return;
        }

        var parcels = project.Dossier.Parcels;
        // The new number is one past the highest, not the count, so parcels numbered 1, 2 and 5
        // give 6. An empty list starts at 1.
        var number = parcels.Count == 0 ? 1 : parcels.Max(p => p.Number) + 1;
        parcels.Add(new NeighbouringParcel
        {
            Number = number,
            Name = number + ". Malik",
            SectionNumber = project.Sections.FirstOrDefault()?.Number ?? 1,
        });
        // Rebuilds the grid and then makes the last row current, which is the new parcel because
        // the rebuild follows list order. Changing the current cell raises SelectionChanged, and
        // that shows the new parcel in the form.
        LoadParcelList();
        if (fourthItemsGrid.Rows.Count > 0)
        {
            fourthItemsGrid.CurrentCell = fourthItemsGrid.Rows[fourthItemsGrid.Rows.Count - 1].Cells[1];
        }

        markDirty?.Invoke();
    }

    private void ParcelRemove()
    {
        // SelectedParcel is consulted only when project is set. Removing the selected parcel rebuilds
        // the whole list.
        var parcel = (project is not null) ? SelectedParcel() : null;
        if (project is null || parcel is null)
        {
            return;
        }

        project.Dossier.Parcels.Remove(parcel);
        LoadParcelList();
        markDirty?.Invoke();
    }

    /// <summary>
    /// Rebuilds every row from project.Dossier.Parcels in list order and tags each row with its
    /// parcel, which SelectedParcel and ParcelDetailChanged rely on.
    /// </summary>
    private void LoadParcelList()
    {
        if (project is null)
        {
            return;
        }

        // While loading is set, ParcelDetailChanged returns at once, so the row rebuild below does not
        // copy the grid or form back into a parcel.
        loading = true;
        fourthItemsGrid.Rows.Clear();
        foreach (var parcel in project.Dossier.Parcels)
        {
            // Columns are number, name, block/parcel such as "12/5", area, usage, owner, section
            // name, the two distances and the photo marker. Numbers use the invariant culture, so
            // 1234.5 is never shown as "1234,5".
            var row = fourthItemsGrid.Rows.Add(parcel.Number, parcel.Name, parcel.Block + "/" + parcel.Parcel,
                parcel.Area.ToString(CultureInfo.InvariantCulture), parcel.Usage, parcel.Owner,
                SectionName(parcel.SectionNumber),
                parcel.DistanceToExcavation.ToString(CultureInfo.InvariantCulture),
                parcel.DistanceFar.ToString(CultureInfo.InvariantCulture),
                parcel.Photo.HasImage ? "Var" : "Yok");
            fourthItemsGrid.Rows[row].Tag = parcel;
        }
        loading = false;
        // This is called after the rebuild so the form matches the current row. With no row
        // selected, fourthItemDetailPanel is disabled and the fields keep their old text.
        ParcelSelectedChanged();
    }

    /// <summary>
    /// Fills the detail form from the current row's parcel. The detail panel is enabled only when a
    /// parcel is selected.
    /// </summary>
    private void ParcelSelectedChanged()
    {
        var parcel = SelectedParcel();
        fourthItemDetailPanel.Enabled = parcel is not null;
        if (parcel is null)
        {
            return;
        }

        // The writes below raise the parcel change events. The loading check in ParcelDetailChanged
        // keeps them from overwriting the parcel while it is being shown.
        loading = true;
        fourthField1TextBox.Text = parcel.Name;
        fourthField2TextBox.Text = parcel.Block;
        fourthField3TextBox.Text = parcel.Parcel;
        // Area is clamped to 0–1,000,000, so a larger stored area shows as 1,000,000.
        fourthField4Numeric.Value = (decimal)Math.Clamp(parcel.Area, 0, 1000000);
        fourthField5TextBox.Text = parcel.Usage;
        fourthField6TextBox.Text = parcel.Owner;
        fourthField10TextBox.Text = parcel.Notes;
        SelectSection(fifthSectionComboBox, parcel.SectionNumber);
        fourthField8Numeric.Value = (decimal)Math.Clamp(parcel.DistanceToExcavation, 0, 1000);
        fourthField9Numeric.Value = (decimal)Math.Clamp(parcel.DistanceFar, 0, 1000);
        fourthPhotoPanel.Load(parcel.Photo);
        loading = false;
    }

    /// <summary>
    /// Copies every detail field and the photo into the selected parcel on each change, and not
    /// only the field that changed.
    /// </summary>
    private void ParcelDetailChanged()
    {
        if (loading)
        {
            return;
        }

        var parcel = SelectedParcel();
        if (parcel is null)
        {
            return;
        }

        parcel.Name = fourthField1TextBox.Text;
        parcel.Block = fourthField2TextBox.Text;
        parcel.Parcel = fourthField3TextBox.Text;
        parcel.Area = (double)fourthField4Numeric.Value;
        parcel.Usage = fourthField5TextBox.Text;
        parcel.Owner = fourthField6TextBox.Text;
        parcel.Notes = fourthField10TextBox.Text;
        // The section comes from the combo box through SelectedSectionNumber.
        parcel.SectionNumber = SelectedSectionNumber(fifthSectionComboBox);
        parcel.DistanceToExcavation = (double)fourthField8Numeric.Value;
        parcel.DistanceFar = (double)fourthField9Numeric.Value;
        fourthPhotoPanel.Save(parcel.Photo);
        // Only the row whose Tag is this same parcel object is refreshed, and its cells are found
        // by column name instead of rebuilding the grid. This keeps the current row and the
        // selection in place.
        for (var i = 0; i < fourthItemsGrid.Rows.Count; i++)
        {
            if (!ReferenceEquals(fourthItemsGrid.Rows[i].Tag, parcel))
            {
                continue;
            }

            fourthItemsGrid.Rows[i].Cells["Malik"].Value = parcel.Name;
            fourthItemsGrid.Rows[i].Cells["AdaPsf"].Value = parcel.Block + "/" + parcel.Parcel;
            fourthItemsGrid.Rows[i].Cells["Alan"].Value = parcel.Area.ToString(CultureInfo.InvariantCulture);
            fourthItemsGrid.Rows[i].Cells["Usage"].Value = parcel.Usage;
            fourthItemsGrid.Rows[i].Cells["Owner"].Value = parcel.Owner;
            fourthItemsGrid.Rows[i].Cells["Section"].Value = SectionName(parcel.SectionNumber);
            fourthItemsGrid.Rows[i].Cells["ToExc"].Value = parcel.DistanceToExcavation.ToString(CultureInfo.InvariantCulture);
            fourthItemsGrid.Rows[i].Cells["Far"].Value = parcel.DistanceFar.ToString(CultureInfo.InvariantCulture);
            fourthItemsGrid.Rows[i].Cells["Photo"].Value = parcel.Photo.HasImage ? "Var" : "Yok";
            break;
        }
        markDirty?.Invoke();
    }

    /// <summary>
    /// All five check boxes share Ek2AFlagChanged. Each text box has its own handler, but every one
    /// of them ends in Ek2AFlagsChanged.
    /// </summary>
    private void WireEk2AEvents()
    {
        extraPhotoPanel.Changed += OnSitePlanChanged;
        extraGrid.CellEndEdit += SectionCellEndEdit;
        extraField1TextBox.TextChanged += InspectionDateChanged;
        extraField2TextBox.TextChanged += PreparedByChanged;
        extraField3TextBox.TextChanged += PreparedByTitleChanged;
        extraNotesTextBox.TextChanged += FindingsChanged;
        foreach (var check in new[] { extraEnabledCheckBox, extraOption1CheckBox, extraOption2CheckBox, extraOption3CheckBox, extraOption4CheckBox })
        {
            check.CheckedChanged += Ek2AFlagChanged;
        }
    }

    private void LoadEk2AHeaderForm()
    {
        if (project is null)
        {
            return;
        }

        // The text and check handlers test loading, so loading the header does not write a half-filled
        // form back into the dossier.
        loading = true;
        var dossier = project.Dossier;
        extraEnabledCheckBox.Checked = dossier.Ek2AIncluded;
        extraField1TextBox.Text = dossier.InspectionDate;
        extraField2TextBox.Text = dossier.PreparedBy;
        extraField3TextBox.Text = dossier.PreparedByTitle;
        extraNotesTextBox.Text = dossier.FindingsAndEvaluation;
        extraOption1CheckBox.Checked = dossier.NoBuildingsDeclared;
        extraOption2CheckBox.Checked = dossier.NoRoadsDeclared;
        extraOption3CheckBox.Checked = dossier.NoUtilitiesDeclared;
        extraOption4CheckBox.Checked = dossier.NoParcelsDeclared;
        extraPhotoPanel.Load(dossier.SitePlanImage);
        extraGrid.Rows.Clear();
        // Rows are ordered by section number and tagged with their ShoringSection. The columns are
        // number, name, length, excavation height and line slope.
        foreach (var section in project.Sections.OrderBy(s => s.Number))
        {
            var row = extraGrid.Rows.Add(section.Number, section.Name,
                section.Length.ToString(CultureInfo.InvariantCulture),
                section.Excavation.Height.ToString(CultureInfo.InvariantCulture),
                section.LineSlope);
            extraGrid.Rows[row].Tag = section;
        }
        loading = false;
    }

    /// <summary>
    /// This copies the whole header and the site plan image on every call, not only the field that
    /// changed. It has no loading check of its own; the text and check handlers test it before calling.
    /// </summary>
    private void Ek2AFlagsChanged()
    {
        if (project is null)
        {
            return;
        }

        var dossier = project.Dossier;
        dossier.Ek2AIncluded = extraEnabledCheckBox.Checked;
        dossier.InspectionDate = extraField1TextBox.Text;
        dossier.PreparedBy = extraField2TextBox.Text;
        dossier.PreparedByTitle = extraField3TextBox.Text;
        dossier.FindingsAndEvaluation = extraNotesTextBox.Text;
        dossier.NoBuildingsDeclared = extraOption1CheckBox.Checked;
        dossier.NoRoadsDeclared = extraOption2CheckBox.Checked;
        dossier.NoUtilitiesDeclared = extraOption3CheckBox.Checked;
        dossier.NoParcelsDeclared = extraOption4CheckBox.Checked;
        extraPhotoPanel.Save(dossier.SitePlanImage);
    }

    /// <summary>
    /// Rejects row indexes outside the grid, such as −1, and it does nothing while loading is set.
    /// </summary>
    private void SectionSlopeEdited(int rowIndex)
    {
        if (loading || rowIndex < 0 || rowIndex >= extraGrid.Rows.Count)
        {
            return;
        }

        if (extraGrid.Rows[rowIndex].Tag is not ShoringSection section)
        {
            return;
        }

        // Only the LineSlope cell is written back, so edits ending in any other column leave the
        // section unchanged apart from re-reading its slope. A null cell becomes an empty string.
        section.LineSlope = Convert.ToString(extraGrid.Rows[rowIndex].Cells["LineSlope"].Value) ?? string.Empty;
        markDirty?.Invoke();
    }

    /// <summary>
    /// Same as the building field handlers, and it also marks the project dirty.
    /// </summary>
    private void OnBuildingEdited()
    {
        ApplyBuildingEditor();
        markDirty?.Invoke();
    }

    /// <summary>
    /// Like the other lettered building handlers, this only calls ApplyBuildingEditor and does not
    /// call markDirty.
    /// </summary>
    private void BuildingFieldChangedA(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void BuildingFieldChangedB(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void BuildingFieldChangedC(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void BuildingFieldChangedD(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    /// <summary>
    /// Same as the road field handlers, and it also marks the project dirty.
    /// </summary>
    private void OnRoadEdited()
    {
        OnRoadChanged();
        markDirty?.Invoke();
    }

    /// <summary>
    /// Like the other lettered road handlers, this only calls OnRoadChanged.
    /// </summary>
    private void RoadFieldChangedA(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    private void RoadFieldChangedB(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    private void RoadFieldChangedC(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    private void RoadFieldChangedD(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    /// <summary>
    /// Same as the utility field handlers, and it also marks the project dirty.
    /// </summary>
    private void OnUtilityEdited()
    {
        OnUtilityChanged();
        markDirty?.Invoke();
    }

    /// <summary>
    /// Like the other lettered utility handlers, this only calls OnUtilityChanged.
    /// </summary>
    private void UtilityFieldChangedA(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    private void UtilityFieldChangedB(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    private void UtilityFieldChangedC(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    /// <summary>
    /// The building, road and utility handlers below do not test loading or call markDirty here.
    /// Whatever they do is left to the method they call.
    /// </summary>
    private void BuildingTextChanged(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void BuildingValueChanged(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void BuildingCheckChanged(object sender, EventArgs e)
    {
        ApplyBuildingEditor();
    }

    private void RoadTextChanged(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    private void RoadValueChanged(object sender, EventArgs e)
    {
        OnRoadChanged();
    }

    private void UtilityTextChanged(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    private void UtilityValueChanged(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    private void UtilityCheckChanged(object sender, EventArgs e)
    {
        OnUtilityChanged();
    }

    private void ParcelAddClicked(object sender, EventArgs e)
    {
        ParcelAdd();
    }

    private void ParcelRemoveClicked(object sender, EventArgs e)
    {
        ParcelRemove();
    }

    /// <summary>
    /// Fires on every change of the current row, including the ones caused by rebuilding the grid.
    /// </summary>
    private void ParcelSelectionChanged(object sender, EventArgs e)
    {
        ParcelSelectedChanged();
    }

    /// <summary>
    /// markDirty runs here even when ParcelDetailChanged returns early because no parcel is selected or
    /// loading is set.
    /// </summary>
    private void OnParcelPhotoChanged()
    {
        ParcelDetailChanged();
        markDirty?.Invoke();
    }

    /// <summary>
    /// The parcel text, spin and section handlers rely on the loading check inside
    /// ParcelDetailChanged.
    /// </summary>
    private void ParcelTextChanged(object sender, EventArgs e)
    {
        ParcelDetailChanged();
    }

    private void ParcelValueChanged(object sender, EventArgs e)
    {
        ParcelDetailChanged();
    }

    private void ParcelSectionChanged(object sender, EventArgs e)
    {
        ParcelDetailChanged();
    }

    /// <summary>
    /// Unlike the header text and check handlers, this does not test loading before copying the
    /// header and marking the project dirty.
    /// </summary>
    private void OnSitePlanChanged()
    {
        Ek2AFlagsChanged();
        markDirty?.Invoke();
    }

    /// <summary>
    /// e.RowIndex is passed through unchecked, and SectionSlopeEdited does the range check.
    /// </summary>
    private void SectionCellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        SectionSlopeEdited(e.RowIndex);
    }

    /// <summary>
    /// This handler and the three text handlers below only differ in the control that raises them.
    /// Each one copies the whole header and marks the project dirty, but only when the form is not
    /// loading.
    /// </summary>
    private void InspectionDateChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            Ek2AFlagsChanged();
            markDirty?.Invoke();
        }
    }

    private void PreparedByChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            Ek2AFlagsChanged();
            markDirty?.Invoke();
        }
    }

    private void PreparedByTitleChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            Ek2AFlagsChanged();
            markDirty?.Invoke();
        }
    }

    private void FindingsChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            Ek2AFlagsChanged();
            markDirty?.Invoke();
        }
    }

    /// <summary>
    /// Shared by all five Ek-2A check boxes, so toggling any of them rewrites the whole header and
    /// the site plan image.
    /// </summary>
    private void Ek2AFlagChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            Ek2AFlagsChanged();
            markDirty?.Invoke();
        }
    }
}
