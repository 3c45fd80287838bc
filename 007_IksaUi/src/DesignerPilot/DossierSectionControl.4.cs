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
    /// Handlers are attached with +=, so calling this more than once attaches each handler again.
    /// </summary>
    private void WireBuildingEvents()
    {
        foreach (var control in new Control[] { bnc, bnd, bne, bnf })
        {
            control.TextChanged += BuildingTextChanged;
        }

        foreach (var spin in new[] { bng, bnh })
        {
            spin.ValueChanged += BuildingValueChanged;
        }

        foreach (var check in new[] { bni, bnj })
        {
            check.CheckedChanged += BuildingCheckChanged;
        }
    }

    private void ShowBuilding(NeighbouringBuilding building)
    {
        // Each assignment below raises the change events wired in WireBuildingEvents.
        bnc.Text = building.DamageState;
        bnd.Text = building.DesignYear;
        bne.Text = building.StructuralDescription;
        bnf.Text = building.Notes;
        // Stored values are clamped before being assigned to the spin box. For example, an
        // importance factor of 4.2 shows as 3.
        bng.Value = (decimal)Math.Clamp(building.ImportanceFactor, 0, 3);
        // A distance of 1500 shows as 1000.
        bnh.Value = (decimal)Math.Clamp(building.DistanceFar, 0, 1000);
        bni.Checked = building.HasStructuralProject;
        bnj.Checked = building.HasArchitecturalProject;
    }

    private void ReadBuilding(NeighbouringBuilding building)
    {
        building.DamageState = bnc.Text;
        building.DesignYear = bnd.Text;
        building.StructuralDescription = bne.Text;
        building.Notes = bnf.Text;
        building.ImportanceFactor = (double)bng.Value;
        building.DistanceFar = (double)bnh.Value;
        building.HasStructuralProject = bni.Checked;
        building.HasArchitecturalProject = bnj.Checked;
    }

    private void WireRoadEvents()
    {
        foreach (var control in new Control[] { bnk, bnl })
        {
            control.TextChanged += RoadTextChanged;
        }

        bnm.ValueChanged += RoadValueChanged;
    }

    private void ShowRoad(NeighbouringRoad road)
    {
        bnk.Text = road.LevelDescription;
        bnl.Text = road.Notes;
        bnm.Value = (decimal)Math.Clamp(road.DistanceFar, 0, 1000);
    }

    private void ReadRoad(NeighbouringRoad road)
    {
        road.LevelDescription = bnk.Text;
        road.Notes = bnl.Text;
        road.DistanceFar = (double)bnm.Value;
    }

    private void WireUtilityEvents()
    {
        foreach (var control in new Control[] { bnn, bno })
        {
            control.TextChanged += UtilityTextChanged;
        }

        foreach (var spin in new[] { bnp, bnq, bnr })
        {
            spin.ValueChanged += UtilityValueChanged;
        }

        bns.CheckedChanged += UtilityCheckChanged;
    }

    private void ShowUtility(UtilityLine utility)
    {
        bnn.Text = utility.Authority;
        bno.Text = utility.Notes;
        // Invert levels are held within -200..200 and slopes within -50..50. For example, -250
        // shows as -200.
        bnp.Value = (decimal)Math.Clamp(utility.InvertLevel, -200, 200);
        bnq.Value = (decimal)Math.Clamp(utility.Slope, -50, 50);
        bnr.Value = (decimal)Math.Clamp(utility.DistanceFar, 0, 1000);
        bns.Checked = utility.HasCulvert;
    }

    private void ReadUtility(UtilityLine utility)
    {
        utility.Authority = bnn.Text;
        utility.Notes = bno.Text;
        utility.InvertLevel = (double)bnp.Value;
        utility.Slope = (double)bnq.Value;
        utility.DistanceFar = (double)bnr.Value;
        utility.HasCulvert = bns.Checked;
    }

    private void WireParcelEvents()
    {
        bqe.Click += ParcelAddClicked;
        bqf.Click += ParcelRemoveClicked;
        bnt.SelectionChanged += ParcelSelectionChanged;
        bqg.Changed += OnParcelPhotoChanged;
        foreach (var control in new Control[] { bof, bog, boh, boi, boj, bok })
        {
            control.TextChanged += ParcelTextChanged;
        }

        foreach (var spin in new[] { bol, bom, bon })
        {
            spin.ValueChanged += ParcelValueChanged;
        }

        boo.SelectedIndexChanged += ParcelSectionChanged;
    }

    private NeighbouringParcel? SelectedParcel() => bnt.CurrentRow?.Tag as NeighbouringParcel;

    private void ParcelAdd()
    {
        if (bih is null)
        {
            return;
        }

        var parcels = bih.Dossier.Parcels;
        // New numbers are one above the highest existing number, not Count + 1. For example,
        // numbers 1, 2, 5 give 6, and an empty list gives 1. Removing the top parcel lets its
        // number be reused.
        var number = parcels.Count == 0 ? 1 : parcels.Max(p => p.Number) + 1;
        parcels.Add(new NeighbouringParcel
        {
            Number = number,
            Name = number + ". Malik",
            SectionNumber = bih.Sections.FirstOrDefault()?.Number ?? 1,
        });
        LoadParcelList();
        if (bnt.Rows.Count > 0)
        {
            // Column 1 holds Name, following the Rows.Add order. Moving CurrentCell to the new
            // last row raises SelectionChanged, which loads the new parcel into the form.
            bnt.CurrentCell = bnt.Rows[bnt.Rows.Count - 1].Cells[1];
        }

        bii?.Invoke();
    }

    private void ParcelRemove()
    {
        // SelectedParcel is consulted only when bih is set. Removing the selected parcel rebuilds
        // the whole list.
        var parcel = (bih is not null) ? SelectedParcel() : null;
        if (bih is null || parcel is null)
        {
            return;
        }

        bih.Dossier.Parcels.Remove(parcel);
        LoadParcelList();
        bii?.Invoke();
    }

    private void LoadParcelList()
    {
        if (bih is null)
        {
            return;
        }

        // While bik is set, ParcelDetailChanged returns at once, so the row rebuild below does not
        // copy the grid or form back into a parcel.
        bik = true;
        bnt.Rows.Clear();
        foreach (var parcel in bih.Dossier.Parcels)
        {
            // Numbers are written with the invariant culture, so 1234.5 shows as "1234.5" in every
            // locale. This matches the refresh in ParcelDetailChanged. Block "12" and parcel "7"
            // show as "12/7".
            var row = bnt.Rows.Add(parcel.Number, parcel.Name, parcel.Block + "/" + parcel.Parcel,
                parcel.Area.ToString(CultureInfo.InvariantCulture), parcel.Usage, parcel.Owner,
                A(parcel.SectionNumber),
                parcel.DistanceToExcavation.ToString(CultureInfo.InvariantCulture),
                parcel.DistanceFar.ToString(CultureInfo.InvariantCulture),
                parcel.Photo.HasImage ? "Var" : "Yok");
            // SelectedParcel and the refresh loop in ParcelDetailChanged find the model only
            // through this Tag.
            bnt.Rows[row].Tag = parcel;
        }
        bik = false;
        // This is called after the rebuild so the form matches the current row. With no row
        // selected, boe is disabled and the fields keep their old text.
        ParcelSelectedChanged();
    }

    private void ParcelSelectedChanged()
    {
        var parcel = SelectedParcel();
        boe.Enabled = parcel is not null;
        if (parcel is null)
        {
            return;
        }

        // The writes below raise the parcel change events. The bik check in ParcelDetailChanged
        // keeps them from overwriting the parcel while it is being shown.
        bik = true;
        bof.Text = parcel.Name;
        bog.Text = parcel.Block;
        boh.Text = parcel.Parcel;
        bol.Value = (decimal)Math.Clamp(parcel.Area, 0, 1000000);
        boi.Text = parcel.Usage;
        boj.Text = parcel.Owner;
        bok.Text = parcel.Notes;
        a(boo, parcel.SectionNumber);
        bom.Value = (decimal)Math.Clamp(parcel.DistanceToExcavation, 0, 1000);
        bon.Value = (decimal)Math.Clamp(parcel.DistanceFar, 0, 1000);
        bqg.Load(parcel.Photo);
        bik = false;
    }

    private void ParcelDetailChanged()
    {
        if (bik)
        {
            return;
        }

        var parcel = SelectedParcel();
        if (parcel is null)
        {
            return;
        }

        parcel.Name = bof.Text;
        parcel.Block = bog.Text;
        parcel.Parcel = boh.Text;
        parcel.Area = (double)bol.Value;
        parcel.Usage = boi.Text;
        parcel.Owner = boj.Text;
        parcel.Notes = bok.Text;
        parcel.SectionNumber = A(boo);
        parcel.DistanceToExcavation = (double)bom.Value;
        parcel.DistanceFar = (double)bon.Value;
        // The photo is saved before the row refresh so that the Photo cell shows "Var" or "Yok"
        // for the image just stored.
        bqg.Save(parcel.Photo);
        // The row is found by its Tag reference, not by index, and only the first match is
        // updated. The cell names used here must match the grid's column Names.
        for (var i = 0; i < bnt.Rows.Count; i++)
        {
            if (!ReferenceEquals(bnt.Rows[i].Tag, parcel))
            {
                continue;
            }

            bnt.Rows[i].Cells["Malik"].Value = parcel.Name;
            bnt.Rows[i].Cells["AdaPsf"].Value = parcel.Block + "/" + parcel.Parcel;
            bnt.Rows[i].Cells["Alan"].Value = parcel.Area.ToString(CultureInfo.InvariantCulture);
            bnt.Rows[i].Cells["Usage"].Value = parcel.Usage;
            bnt.Rows[i].Cells["Owner"].Value = parcel.Owner;
            bnt.Rows[i].Cells["Section"].Value = A(parcel.SectionNumber);
            bnt.Rows[i].Cells["ToExc"].Value = parcel.DistanceToExcavation.ToString(CultureInfo.InvariantCulture);
            bnt.Rows[i].Cells["Far"].Value = parcel.DistanceFar.ToString(CultureInfo.InvariantCulture);
            bnt.Rows[i].Cells["Photo"].Value = parcel.Photo.HasImage ? "Var" : "Yok";
            break;
        }
        bii?.Invoke();
    }

    private void WireEk2AEvents()
    {
        bqi.Changed += OnSitePlanChanged;
        boy.CellEndEdit += SectionCellEndEdit;
        boq.TextChanged += InspectionDateChanged;
        bor.TextChanged += PreparedByChanged;
        bos.TextChanged += PreparedByTitleChanged;
        bot.TextChanged += FindingsChanged;
        foreach (var check in new[] { bop, bou, bov, bow, box })
        {
            check.CheckedChanged += Ek2AFlagChanged;
        }
    }

    private void LoadEk2AHeaderForm()
    {
        if (bih is null)
        {
            return;
        }

        // The text and check handlers test bik, so loading the header does not write a half-filled
        // form back into the dossier.
        bik = true;
        var dossier = bih.Dossier;
        bop.Checked = dossier.Ek2AIncluded;
        boq.Text = dossier.InspectionDate;
        bor.Text = dossier.PreparedBy;
        bos.Text = dossier.PreparedByTitle;
        bot.Text = dossier.FindingsAndEvaluation;
        bou.Checked = dossier.NoBuildingsDeclared;
        bov.Checked = dossier.NoRoadsDeclared;
        bow.Checked = dossier.NoUtilitiesDeclared;
        box.Checked = dossier.NoParcelsDeclared;
        bqi.Load(dossier.SitePlanImage);
        // The rows are rebuilt from scratch on every load, so a slope edit still open in the grid
        // is discarded.
        boy.Rows.Clear();
        // Sections are listed by Number. The Tag lets SectionSlopeEdited find the section without
        // relying on row order.
        foreach (var section in bih.Sections.OrderBy(s => s.Number))
        {
            var row = boy.Rows.Add(section.Number, section.Name,
                section.Length.ToString(CultureInfo.InvariantCulture),
                section.Excavation.Height.ToString(CultureInfo.InvariantCulture),
                section.LineSlope);
            boy.Rows[row].Tag = section;
        }
        bik = false;
    }

    /// <summary>
    /// This copies the whole header and the site plan image on every call, not only the field that
    /// changed. It has no bik check of its own; the text and check handlers test it before calling.
    /// </summary>
    private void Ek2AFlagsChanged()
    {
        if (bih is null)
        {
            return;
        }

        var dossier = bih.Dossier;
        dossier.Ek2AIncluded = bop.Checked;
        dossier.InspectionDate = boq.Text;
        dossier.PreparedBy = bor.Text;
        dossier.PreparedByTitle = bos.Text;
        dossier.FindingsAndEvaluation = bot.Text;
        dossier.NoBuildingsDeclared = bou.Checked;
        dossier.NoRoadsDeclared = bov.Checked;
        dossier.NoUtilitiesDeclared = bow.Checked;
        dossier.NoParcelsDeclared = box.Checked;
        bqi.Save(dossier.SitePlanImage);
    }

    private void SectionSlopeEdited(int rowIndex)
    {
        // A row index of -1 or one past the last row is ignored. Edits are also ignored while the
        // grid is being filled.
        if (bik || rowIndex < 0 || rowIndex >= boy.Rows.Count)
        {
            return;
        }

        if (boy.Rows[rowIndex].Tag is not ShoringSection section)
        {
            return;
        }

        // Only the LineSlope cell is copied back to the section. An emptied cell is stored as an
        // empty string, not null.
        section.LineSlope = Convert.ToString(boy.Rows[rowIndex].Cells["LineSlope"].Value) ?? string.Empty;
        bii?.Invoke();
    }

    private void OnBuildingEdited()
    {
        f();
        bii?.Invoke();
    }

    private void BuildingFieldChangedA(object sender, EventArgs e)
    {
        f();
    }

    private void BuildingFieldChangedB(object sender, EventArgs e)
    {
        f();
    }

    private void BuildingFieldChangedC(object sender, EventArgs e)
    {
        f();
    }

    private void BuildingFieldChangedD(object sender, EventArgs e)
    {
        f();
    }

    private void OnRoadEdited()
    {
        J();
        bii?.Invoke();
    }

    private void RoadFieldChangedA(object sender, EventArgs e)
    {
        J();
    }

    private void RoadFieldChangedB(object sender, EventArgs e)
    {
        J();
    }

    private void RoadFieldChangedC(object sender, EventArgs e)
    {
        J();
    }

    private void RoadFieldChangedD(object sender, EventArgs e)
    {
        J();
    }

    private void OnUtilityEdited()
    {
        m();
        bii?.Invoke();
    }

    private void UtilityFieldChangedA(object sender, EventArgs e)
    {
        m();
    }

    private void UtilityFieldChangedB(object sender, EventArgs e)
    {
        m();
    }

    private void UtilityFieldChangedC(object sender, EventArgs e)
    {
        m();
    }

    private void BuildingTextChanged(object sender, EventArgs e)
    {
        f();
    }

    private void BuildingValueChanged(object sender, EventArgs e)
    {
        f();
    }

    private void BuildingCheckChanged(object sender, EventArgs e)
    {
        f();
    }

    private void RoadTextChanged(object sender, EventArgs e)
    {
        J();
    }

    private void RoadValueChanged(object sender, EventArgs e)
    {
        J();
    }

    private void UtilityTextChanged(object sender, EventArgs e)
    {
        m();
    }

    private void UtilityValueChanged(object sender, EventArgs e)
    {
        m();
    }

    private void UtilityCheckChanged(object sender, EventArgs e)
    {
        m();
    }

    private void ParcelAddClicked(object sender, EventArgs e)
    {
        ParcelAdd();
    }

    private void ParcelRemoveClicked(object sender, EventArgs e)
    {
        ParcelRemove();
    }

    private void ParcelSelectionChanged(object sender, EventArgs e)
    {
        ParcelSelectedChanged();
    }

    /// <summary>
    /// bii runs here even when ParcelDetailChanged returns early because no parcel is selected or
    /// bik is set.
    /// </summary>
    private void OnParcelPhotoChanged()
    {
        ParcelDetailChanged();
        bii?.Invoke();
    }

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

    private void OnSitePlanChanged()
    {
        Ek2AFlagsChanged();
        bii?.Invoke();
    }

    private void SectionCellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        SectionSlopeEdited(e.RowIndex);
    }

    private void InspectionDateChanged(object sender, EventArgs e)
    {
        if (!bik)
        {
            Ek2AFlagsChanged();
            bii?.Invoke();
        }
    }

    private void PreparedByChanged(object sender, EventArgs e)
    {
        if (!bik)
        {
            Ek2AFlagsChanged();
            bii?.Invoke();
        }
    }

    private void PreparedByTitleChanged(object sender, EventArgs e)
    {
        if (!bik)
        {
            Ek2AFlagsChanged();
            bii?.Invoke();
        }
    }

    private void FindingsChanged(object sender, EventArgs e)
    {
        if (!bik)
        {
            Ek2AFlagsChanged();
            bii?.Invoke();
        }
    }

    private void Ek2AFlagChanged(object sender, EventArgs e)
    {
        if (!bik)
        {
            Ek2AFlagsChanged();
            bii?.Invoke();
        }
    }
}
