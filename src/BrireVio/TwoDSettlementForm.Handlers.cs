/*
 * Event handlers for the 2D settlement form. They import a foundation outline from DXF or return
 * to the project geometry, import structural reactions, edit a reference load surface, run the
 * calculation, and switch section chart modes and developer tabs. The handlers that change input
 * invalidate the previous 2D result and store the new data in _project. They then derive
 * nudUniformQ0 from the new foundation area where that applies, refresh the foundation UI, repaint
 * the map and both section charts, and set HasChanges. The load mode combo drives
 * UpdateLoadInputState, and CurrentLoadMode turns its index into a LoadDistributionMode.
 */
using BrireVio.Models;
using System.Globalization;
using System.Text.Json;
using QuadeLin.Ortak;

namespace BrireVio;

public partial class TwoDSettlementForm
{
    /// <summary>
    /// Lets the user pick one DXF file and read its foundation boundary, with two confirmations
    /// along the way. Choosing No on either, or cancelling the file dialog, returns before _project
    /// is touched. Any exception from reading or validating the boundary is caught and shown as a
    /// warning with its message.
    /// </summary>
    private void btnFoundationDxf_Click(object? sender, EventArgs e)
    {
        using var picker = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("AutoCAD DXF (*.dxf)|*.dxf"),
            Multiselect = false,
            Title = OrtakDil.Metin("Temel dış sınırı DXF dosyasını seçin")
        };

        if (picker.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            var imported = FoundationGeometryTools.ReadFoundationBoundaryFromDxf(picker.FileName);
            // When the DXF declares no unit, coordinates are taken as metres only after the user
            // agrees. Button2 (No) is the default, so pressing Enter cancels the import.
            if (!imported.UnitDefined)
            {
                var answer = Mesaj.Show(
                    this,
                    "DXF dosyasında $INSUNITS birimi tanımlı değil. Koordinatları METRE kabul ederek devam edilsin mi?",
                    "DXF Birim Onayı",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
                if (answer != DialogResult.Yes)
                    return;
            }

            var polygon = imported.Polygon;
            // The absolute value is taken, so a negative result from PolygonArea is judged by its
            // size. An outline of 0.01 or less throws, and the catch block below reports it as an
            // unreadable boundary.
            var polygonArea = Math.Abs(FoundationGeometryTools.PolygonArea(polygon));
            if (polygonArea <= 0.01M)
                throw new InvalidDataException("DXF temel sınırı geçerli bir alan oluşturmuyor.");

            // A boundary whose selection method does not start with "RADYE" was picked
            // automatically, so the user must confirm it against its layer and area. No is again
            // the default.
            if (!imported.SelectionMethod.StartsWith("RADYE", StringComparison.OrdinalIgnoreCase))
            {
                var autoApproval = Mesaj.Show(
                    this,
                    $"Temel sınırı '{imported.SourceLayer}' katmanındaki {imported.SelectionMethod.ToLowerInvariant()} yöntemiyle seçildi.\r\n" +
                    $"Alan = {polygonArea:0.###} m²\r\n" +
                    "Bu sınır doğru mu?",
                    "Temel Sınırı Onayı",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
                if (autoApproval != DialogResult.Yes)
                    return;
            }

            // The old result is invalidated before the project geometry is overwritten. Only the
            // file name, without its directory, is stored, and the points are copied into new
            // FoundationPlanPoint objects.
            InvalidateTwoDResult("Temel DXF geometrisi değişti.");
            _project.Building.FoundationPlanGeometryMode = "DXF";
            _project.Building.FoundationPlanDxfName = Path.GetFileName(picker.FileName);
            _project.Building.FoundationPlanPolygon = polygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
            // Reference load points are dropped whenever the outline changes, so a new outline
            // always starts without a reference load surface.
            _referenceLoadPoints.Clear();

            // The area is read back through FoundationGeometry() rather than reused from
            // polygonArea. q0 is overwritten only when manual gross pressure is off and both the
            // area and the weight are positive: for example, a weight of 1200 over an area of 100
            // gives 12.
            var importedArea = FoundationGeometry().Area;
            if (!_project.Settlement.UseManualGrossPressure && importedArea > 0m && _project.Building.BuildingWeight > 0m)
                SetValue(nudUniformQ0, _project.Building.BuildingWeight / importedArea);

            RefreshFoundationUi();
            pnlMap.Invalidate();
            pnlSectionBChart.Invalidate();
            pnlSectionLChart.Invalidate();
            HasChanges = true;
            Mesaj.Show(
                this,
                $"DXF temel sınırı alındı.\r\nAlan = {polygonArea:0.###} m²\r\nKaynak = {imported.SourceEntity} / {imported.SourceLayer}\r\nSeçim = {imported.SelectionMethod}\r\nDXF birimi = {imported.UnitLabel}",
                "DXF Temel Geometrisi",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "DXF temel geometrisi okunamadı.\r\n\r\n" + ex.Message, "DXF Temel Geometrisi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Returns the plan to the project's own geometry by clearing the DXF name and polygon. It
    /// follows the same invalidate, clear, q0 and repaint sequence as the DXF import, including the
    /// guard on manual gross pressure.
    /// </summary>
    private void btnFoundationProject_Click(object? sender, EventArgs e)
    {
        InvalidateTwoDResult("Temel hesap geometrisi değişti.");
        _project.Building.FoundationPlanGeometryMode = "Project";
        _project.Building.FoundationPlanDxfName = string.Empty;
        _project.Building.FoundationPlanPolygon.Clear();
        _referenceLoadPoints.Clear();
        var project = FoundationGeometry();
        if (!_project.Settlement.UseManualGrossPressure && project.Area > 0m && _project.Building.BuildingWeight > 0m)
            SetValue(nudUniformQ0, _project.Building.BuildingWeight / project.Area);
        RefreshFoundationUi();
        pnlMap.Invalidate();
        pnlSectionBChart.Invalidate();
        pnlSectionLChart.Invalidate();
        HasChanges = true;
    }

    /// <summary>
    /// _suppressInputInvalidation is raised while CalculateSurface runs and is cleared in finally,
    /// so it resets even when the calculation throws. HasChanges is set only when the calculation
    /// succeeds, and a failure is reported as a warning.
    /// </summary>
    private void btnCalculate_Click(object? sender, EventArgs e)
    {
        try
        {
            _suppressInputInvalidation = true;
            CalculateSurface();
            HasChanges = true;
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "2B oturma hesabı tamamlanamadı.\r\n\r\n" + ex.Message, "2B Oturma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally
        {
            _suppressInputInvalidation = false;
        }
    }

    private void btnClose_Click(object? sender, EventArgs e) => Close();

    private void cmbView_SelectedIndexChanged(object? sender, EventArgs e) => pnlMap.Invalidate();

    private void pnlMap_Resize(object? sender, EventArgs e) => pnlMap.Invalidate();
    /// <summary>
    /// The boolean picks which section is drawn: true for the B chart, false for the L chart.
    /// </summary>
    private void pnlSectionBChart_Paint(object? sender, PaintEventArgs e) =>
        DrawSectionChart(e.Graphics, pnlSectionBChart, true);

    private void pnlSectionLChart_Paint(object? sender, PaintEventArgs e) =>
        DrawSectionChart(e.Graphics, pnlSectionLChart, false);

    private void btnSectionImmediate_Click(object? sender, EventArgs e) =>
        SetSectionSettlementView(SectionSettlementView.Immediate);

    private void btnSectionConsolidation_Click(object? sender, EventArgs e) =>
        SetSectionSettlementView(SectionSettlementView.Consolidation);

    private void btnSectionTotal_Click(object? sender, EventArgs e) =>
        SetSectionSettlementView(SectionSettlementView.Total);

    /// <summary>
    /// Stores the chosen settlement component, restyles the three mode buttons to match, and
    /// repaints both section charts so they show the new component.
    /// </summary>
    private void SetSectionSettlementView(SectionSettlementView view)
    {
        _sectionSettlementView = view;
        UpdateSectionModeButtons();
        pnlSectionBChart.Invalidate();
        pnlSectionLChart.Invalidate();
    }

    private void UpdateSectionModeButtons()
    {
        ConfigureSectionModeButton(btnSectionImmediate, _sectionSettlementView == SectionSettlementView.Immediate);
        ConfigureSectionModeButton(btnSectionConsolidation, _sectionSettlementView == SectionSettlementView.Consolidation);
        ConfigureSectionModeButton(btnSectionTotal, _sectionSettlementView == SectionSettlementView.Total);
    }

    /// <summary>
    /// The selected button gets a blue fill and border with white text. The others get a pale fill,
    /// a grey border and dark text.
    /// </summary>
    private static void ConfigureSectionModeButton(Button button, bool selected)
    {
        button.BackColor = selected ? Color.FromArgb(39, 120, 181) : Color.FromArgb(238, 243, 247);
        button.ForeColor = selected ? Color.White : Color.FromArgb(45, 62, 78);
        button.FlatAppearance.BorderColor = selected ? Color.FromArgb(39, 120, 181) : Color.FromArgb(185, 195, 205);
    }

    private void pnlSectionChart_Resize(object? sender, EventArgs e)
    {
        pnlSectionBChart.Invalidate();
        pnlSectionLChart.Invalidate();
    }

    /// <summary>
    /// Does nothing unless EnableDeveloperUi is set. Otherwise it toggles the advanced panel, then
    /// shows or hides the developer tabs, the button caption and the layout to match the panel's
    /// new visibility.
    /// </summary>
    private void btnDeveloper_Click(object? sender, EventArgs e)
    {
        if (!EnableDeveloperUi) return;
        pnlAdvanced.Visible = !pnlAdvanced.Visible;
        SetDeveloperTabsVisible(pnlAdvanced.Visible);
        btnDeveloper.Text = pnlAdvanced.Visible ? "Geliştirici ayrıntılarını gizle" : "Geliştirici ayrıntıları";
        ApplyDeveloperLayout();
    }

    /// <summary>
    /// Selects the project's concrete class when the combo contains it, and "C30/37" otherwise. If
    /// neither is in the list, it falls back to index 2 when the list has items. The Ec note is
    /// then rewritten for whatever ends up selected.
    /// </summary>
    private void BetonSinifiniYukle()
    {
        string sinif = RadyeBetonu.Sinif(_project);
        cmbBetonSinifi.SelectedItem = cmbBetonSinifi.Items.Contains(sinif) ? sinif : "C30/37";
        if (cmbBetonSinifi.SelectedItem == null && cmbBetonSinifi.Items.Count > 0) cmbBetonSinifi.SelectedIndex = 2;
        EcNotunuYaz();
    }

    private void cmbBetonSinifi_SelectedIndexChanged(object? sender, EventArgs e)
    {
        string sinif = cmbBetonSinifi.SelectedItem?.ToString() ?? "";
        // An empty or blank selection leaves the project's concrete class unchanged, but the Ec
        // note is still refreshed.
        if (!string.IsNullOrWhiteSpace(sinif)) _project.Building.FoundationConcreteClass = sinif;
        EcNotunuYaz();
    }

    private void EcNotunuYaz()
    {
        string sinif = cmbBetonSinifi.SelectedItem?.ToString() ?? "C30/37";
        // The number in the note comes from RadyeBetonu.EcMpa for the selected class. It is
        // formatted with no decimals in the current culture, and "C30/37" is used when nothing is
        // selected.
        lblEcNotu.Text = "Ec = 3250·√fck + 14000 = " + RadyeBetonu.EcMpa(sinif).ToString("0", CultureInfo.CurrentCulture)
            + " MPa (TS 500 — türetildi). Plak rijitliği D = Ec·t³/(12(1−ν²)) bu değerle kurulur; sınıf YALNIZ bu çözümde kullanılır.";
    }

    private void cmbLoadMode_SelectedIndexChanged(object? sender, EventArgs e)
    {
        UpdateLoadInputState();
    }

    /// <summary>
    /// A row header click selects only that row and moves the current cell to its first column.
    /// That way a following Delete key press in dgvProfile_KeyDown acts on exactly this row.
    /// </summary>
    private void dgvProfile_RowHeaderMouseClick(object? sender, DataGridViewCellMouseEventArgs e)
    {
        if (sender is not DataGridView grid || e.RowIndex < 0 || e.RowIndex >= grid.Rows.Count)
            return;

        grid.ClearSelection();
        grid.Rows[e.RowIndex].Selected = true;
        if (grid.Rows[e.RowIndex].Cells.Count > 0)
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[0];
    }

    private void dgvProfile_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Delete || sender is not DataGridView grid)
            return;

        // Deletes the selected rows, skipping the placeholder new row. If nothing is selected, it
        // deletes the current row instead, provided that row is not the new row.
        var rows = grid.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
        if (rows.Count == 0 && grid.CurrentRow is { IsNewRow: false })
            rows.Add(grid.CurrentRow);

        // Rows are removed from the highest index down.
        foreach (var row in rows.Distinct().OrderByDescending(r => r.Index))
            grid.Rows.Remove(row);

        // Marking the key as handled and suppressing it stops the grid from applying its own
        // Delete handling after the rows are removed.
        e.Handled = true;
        e.SuppressKeyPress = true;
    }

    private void dgvProfile_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Only edits to column 0 (the section position) are checked. Text that does not parse is
        // left exactly as typed.
        if (sender is not DataGridView grid || e.RowIndex < 0 || e.ColumnIndex != 0)
            return;

        var row = grid.Rows[e.RowIndex];
        if (row.IsNewRow)
            return;

        if (!TryParseDecimal(row.Cells[0].Value?.ToString(), out var requested))
            return;

        var project = FoundationGeometry();
        // The position is clamped to [0, limit]: the foundation width for dgvProfileB and the
        // length for any other grid. For example, with a width of 12, 15 becomes "12", -3 becomes
        // "0", and 4.12345 becomes "4.123".
        decimal limit = grid == dgvProfileB ? project.Width : project.Length;
        var clamped = Math.Max(0m, Math.Min(limit, requested));
        row.Cells[0].Value = clamped.ToString("0.###");
    }

    /// <summary>
    /// Shows and enables only the inputs for the current load mode. q0 is for Uniform, the editor
    /// button for ReferencePoints, the import button for StructuralReactions, and N, Mx and My with
    /// their labels for Resultants.
    /// </summary>
    private void UpdateLoadInputState()
    {
        var mode = CurrentLoadMode();
        bool isResultant = mode == LoadDistributionMode.Resultants;
        bool isUniform = mode == LoadDistributionMode.Uniform;
        bool isStructural = mode == LoadDistributionMode.StructuralReactions;
        bool isReferencePoints = mode == LoadDistributionMode.ReferencePoints;

        nudUniformQ0.Enabled = isUniform;
        nudUniformQ0.Visible = isUniform;
        lblUniformQ0.Visible = isUniform;
        btnLoadSurfaceEditor.Visible = isReferencePoints;
        btnLoadSurfaceEditor.Enabled = isReferencePoints;
        btnStructuralImport.Visible = isStructural;
        btnStructuralImport.Enabled = isStructural;
        nudServiceN.Enabled = isResultant;
        nudServiceMx.Enabled = isResultant;
        nudServiceMy.Enabled = isResultant;
        nudServiceN.Visible = isResultant;
        nudServiceMx.Visible = isResultant;
        nudServiceMy.Visible = isResultant;
        lblServiceN.Enabled = isResultant;
        lblServiceMx.Enabled = isResultant;
        lblServiceMy.Enabled = isResultant;
        lblServiceN.Visible = isResultant;
        lblServiceMx.Visible = isResultant;
        lblServiceMy.Visible = isResultant;
        // Whatever the mode, the load mode combo stays visible, the rigid target controls stay
        // hidden, and the pressure profile and surface load tabs stay disabled.
        cmbLoadMode.Visible = true;
        cmbRigidTarget.Visible = false;
        lblRigidTarget.Visible = false;
        tabPressureProfiles.Enabled = false;
        tabSurfaceLoad.Enabled = false;
        // Reference points mode brings the map tab to the front when it is present. The view combo
        // gets its first entry if it has none selected.
        if (isReferencePoints && tabOutput.TabPages.Contains(tabMap))
            tabOutput.SelectedTab = tabMap;
        if (cmbView.Items.Count > 0 && cmbView.SelectedIndex < 0)
            cmbView.SelectedIndex = 0;
    }

    /// <summary>
    /// Places the controls at fixed positions. With the advanced panel shown at y=570, the rules
    /// label and the buttons move 180 pixels lower (750 and 806) than when the panel is hidden (570
    /// and 626).
    /// </summary>
    private void ApplyDeveloperLayout()
    {
        if (pnlAdvanced.Visible)
        {
            pnlAdvanced.Location = new Point(18, 570);
            lblRules.Location = new Point(18, 750);
            btnCalculate.Location = new Point(18, 806);
            btnClose.Location = new Point(278, 806);
            return;
        }

        lblRules.Location = new Point(18, 570);
        btnCalculate.Location = new Point(18, 626);
        btnClose.Location = new Point(278, 626);
    }

    /// <summary>
    /// The points, differential and point profile tabs are removed every time. Only the layers and
    /// time tabs follow the flag, at preferred positions 3 and 4.
    /// </summary>
    private void SetDeveloperTabsVisible(bool visible)
    {
        SetTabVisible(tabPoints, false, 0);
        SetTabVisible(tabDifferential, false, 0);
        SetTabVisible(tabPointProfile, false, 0);
        SetTabVisible(tabLayers, visible, 3);
        SetTabVisible(tabTime, visible, 4);
    }

    /// <summary>
    /// Inserts the page at the preferred index, limited to the current tab count, so an index past
    /// the end appends it. When removing the page that is currently selected, selection first moves
    /// to tabMap.
    /// </summary>
    private void SetTabVisible(TabPage page, bool visible, int preferredIndex)
    {
        if (visible)
        {
            if (!tabOutput.TabPages.Contains(page))
                tabOutput.TabPages.Insert(Math.Min(preferredIndex, tabOutput.TabPages.Count), page);
        }
        else if (tabOutput.TabPages.Contains(page))
        {
            if (ReferenceEquals(tabOutput.SelectedTab, page))
                tabOutput.SelectedTab = tabMap;
            tabOutput.TabPages.Remove(page);
        }
    }

    /// <summary>
    /// Indexes 0 to 2 map to Uniform, StructuralReactions and ReferencePoints. Any other index,
    /// including -1 when nothing is selected, means Resultants.
    /// </summary>
    private LoadDistributionMode CurrentLoadMode() => cmbLoadMode.SelectedIndex switch
    {
        0 => LoadDistributionMode.Uniform,
        1 => LoadDistributionMode.StructuralReactions,
        2 => LoadDistributionMode.ReferencePoints,
        _ => LoadDistributionMode.Resultants
    };

    /// <summary>
    /// If the import dialog returns OK, its foundation polygon replaces the plan geometry in DXF
    /// mode, and its reaction elements and unit and convention settings are kept on the form. Those
    /// settings are also written to _project.TwoDSettlement, and the load mode is set to
    /// StructuralReactions.
    /// </summary>
    private void btnStructuralImport_Click(object? sender, EventArgs e)
    {
        using var dialog = new StructuralReactionImportForm();
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        // The geometry is overwritten here, before InvalidateTwoDResult runs further down.
        _project.Building.FoundationPlanGeometryMode = "DXF";
        _project.Building.FoundationPlanDxfName = dialog.ResultDxfName;
        _project.Building.FoundationPlanPolygon = dialog.ResultFoundationPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();

        // The elements are cloned on the way in and cloned again into the project, so the dialog,
        // the form and the project each hold separate element objects.
        _structuralReactionLoads = dialog.ResultElements.Select(CloneStructuralReaction).ToList();
        _structuralReactionDxfName = dialog.ResultDxfName;
        _structuralReactionExcelName = dialog.ResultExcelName;
        _structuralReactionCombination = dialog.ResultCombination;
        _structuralReactionFloor = dialog.ResultFloor;
        _structuralReactionCompressionConvention = dialog.ResultCompressionConvention;
        _structuralReactionMomentConvention = dialog.ResultMomentConvention;
        _structuralReactionForceUnit = dialog.ResultForceUnit;
        _structuralReactionMomentUnit = dialog.ResultMomentUnit;
        _structuralReactionForceScaleToTf = dialog.ResultForceScaleToTf;
        _structuralReactionMomentScaleToTfm = dialog.ResultMomentScaleToTfm;
        _structuralReactionDxfUnit = dialog.ResultDxfUnit;
        _structuralReactionFoundationLayer = dialog.ResultFoundationLayer;
        _structuralReactionFoundationSelectionMethod = dialog.ResultFoundationSelectionMethod;

        InvalidateTwoDResult("Üst yapı reaksiyonları değişti.");
        _project.TwoDSettlement.StructuralReactionDxfName = _structuralReactionDxfName;
        _project.TwoDSettlement.StructuralReactionExcelName = _structuralReactionExcelName;
        _project.TwoDSettlement.StructuralReactionCombination = _structuralReactionCombination;
        _project.TwoDSettlement.StructuralReactionFloor = _structuralReactionFloor;
        _project.TwoDSettlement.StructuralReactionCompressionConvention = _structuralReactionCompressionConvention;
        _project.TwoDSettlement.StructuralReactionMomentConvention = _structuralReactionMomentConvention;
        _project.TwoDSettlement.StructuralReactionForceUnit = _structuralReactionForceUnit;
        _project.TwoDSettlement.StructuralReactionMomentUnit = _structuralReactionMomentUnit;
        _project.TwoDSettlement.StructuralReactionForceScaleToTf = _structuralReactionForceScaleToTf;
        _project.TwoDSettlement.StructuralReactionMomentScaleToTfm = _structuralReactionMomentScaleToTfm;
        _project.TwoDSettlement.StructuralReactionDxfUnit = _structuralReactionDxfUnit;
        _project.TwoDSettlement.StructuralReactionFoundationLayer = _structuralReactionFoundationLayer;
        _project.TwoDSettlement.StructuralReactionFoundationSelectionMethod = _structuralReactionFoundationSelectionMethod;
        _project.TwoDSettlement.StructuralReactionElements = _structuralReactionLoads.Select(CloneStructuralReaction).ToList();
        _project.TwoDSettlement.LoadMode = "StructuralReactions";
        // q0 is set to the total normal force over the foundation area plus the raft self-weight
        // pressure, skipped only when the area is not positive. For example, ΣN=2400 over 200 with
        // a self-weight of 2.5 gives 14.5. Unlike the DXF handler, it does not check
        // UseManualGrossPressure.
        var totalNormal = _structuralReactionLoads.Sum(x => x.NormalForce);
        RefreshFoundationUi();
        var foundation = FoundationGeometry();
        var selfWeightPressure = StructuralRaftSelfWeightPressure();
        if (foundation.Area > 0m)
            SetValue(nudUniformQ0, totalNormal / foundation.Area + selfWeightPressure);

        decimal totalMx = _structuralReactionLoads.Sum(x => x.AppliedMomentX);
        decimal totalMy = _structuralReactionLoads.Sum(x => x.AppliedMomentY);
        // The label sums up the element count, ΣN, the applied moments, the self-weight pressure
        // and the moment convention. It also notes that the map shows N over area while the
        // moments act directly on the rotation DOFs.
        lblPressure.Text = OrtakDil.K("Üst yapı reaksiyonları: {0} eleman | ΣN={1:0.###} tf | ΣMx(dir)={2:0.###}, ΣMy(dir)={3:0.###} tf·m | radye öz ağırlığı p={4:0.###} t/m²\r\n{5} | p haritası N/alanı gösterir; doğrudan momentler dönme DOF'larına uygulanır",
            _structuralReactionLoads.Count, totalNormal, totalMx, totalMy, selfWeightPressure, _structuralReactionMomentConvention);
        pnlMap.Invalidate();
        pnlSectionBChart.Invalidate();
        pnlSectionLChart.Invalidate();
        HasChanges = true;
    }

    /// <summary>
    /// Copies every listed field and builds a new footprint list of new points, so changing one
    /// copy's footprint never changes another's.
    /// </summary>
    private static TwoDStructuralReactionElement CloneStructuralReaction(TwoDStructuralReactionElement e) =>
        new()
        {
            Name = e.Name,
            SourceName = e.SourceName,
            ElementType = e.ElementType,
            NormalForce = e.NormalForce,
            RawF1 = e.RawF1,
            F2 = e.F2,
            F3 = e.F3,
            M1 = e.M1,
            M2 = e.M2,
            M3 = e.M3,
            AppliedMomentX = e.AppliedMomentX,
            AppliedMomentY = e.AppliedMomentY,
            SourceLocation = e.SourceLocation,
            CenterX = e.CenterX,
            CenterY = e.CenterY,
            FootprintArea = e.FootprintArea,
            Footprint = e.Footprint.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList()
        };

    /// <summary>
    /// The editor opens with the foundation polygon, the current reference points and a gross
    /// pressure. That pressure is nudUniformQ0 when it is positive, and GrossPressure of the
    /// foundation area otherwise.
    /// </summary>
    private void btnLoadSurfaceEditor_Click(object? sender, EventArgs e)
    {
        var injectedFoundation = FoundationGeometry();
        var gross = nudUniformQ0.Value > 0m ? nudUniformQ0.Value : GrossPressure(injectedFoundation.Area);
        using var editor = new FoundationLoadEditorForm(FoundationPolygon(), _referenceLoadPoints, gross);
        if (editor.ShowDialog(this) != DialogResult.OK)
            return;

        // Only on OK are the result invalidated and the reference points replaced with copies of
        // the editor's X, Y and pressure values. Only the map is repainted.
        InvalidateTwoDResult("Referans yük yüzeyi değişti.");
        _referenceLoadPoints = editor.ResultPoints.Select(p => new TwoDSurfaceLoadPoint
        {
            X = p.X,
            Y = p.Y,
            Pressure = p.Pressure
        }).ToList();
        pnlMap.Invalidate();
        HasChanges = true;
    }
}
