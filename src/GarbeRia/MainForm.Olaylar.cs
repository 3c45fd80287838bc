// Event wiring of the workbench. Paint handlers go to the panel they draw, value and selection
// handlers to the control they read, and the commands with no button of their own to the
// command page, one button each.
namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Subscribes every handler with +=, so this must run only once per form. A second call would
    /// make each handler run twice per event and would insert a second command page.
    /// </summary>
    private void WireEvents()
    {
        ThemeCombo.SelectedIndexChanged += OnLeftRecordChanged;
        LanguageCombo.SelectedIndexChanged += OnRightRecordChanged;
        // Paint handlers run on every repaint and draw from the form's state at that moment, so
        // code that changes that state has to invalidate the panel before the change shows.
        SummaryHostPanel.Paint += PaintChart3;
        TableHostPanel.Paint += PaintChart1;
        GraphHostPanel.Paint += PaintChart2;
        PrintSheetCanvasPanel.Paint += OnPlotPaint2;
        // Value, index and check changes fire on every change, including values set from code, so
        // code that sets these controls also runs these handlers.
        LimitInput.ValueChanged += OnLimitInputChanged;
        PrintDepthInput.ValueChanged += OnBufferSizeChanged;
        PrintSheetLayoutCombo.SelectedIndexChanged += OnLayerSelected;
        ModeEnabledCheck.CheckedChanged += OnAnalysisToggled;
        ColorTabs.SelectedIndexChanged += OnTabChanged;
        del.CellValueChanged += OnInputCellChanged;
        FormClosed += OnFormClosedDisposeImages;
        // Virtual mode is set before the handler is attached. With it on, the grid keeps no cell
        // values of its own and raises CellValueNeeded each time it shows an unbound cell, so the
        // handler must answer for any row and column the grid's row count allows.
        RecordGrid.VirtualMode = true;
        RecordGrid.CellValueNeeded += OnGridCellValueNeeded;
        // The layer grid follows the same scheme, so a change to the data behind it shows once the
        // grid repaints and no cells need rewriting.
        LayerGrid.VirtualMode = true;
        LayerGrid.CellValueNeeded += OnResultGridCellValueNeeded;
        ReportSectionList.SelectedIndexChanged += OnDatasetListSelectionChanged;
        HeaderPanel.Paint += OnResponsePanelPaint;
        FooterPanel.Paint += OnDisplacementPanelPaint;
        LeftPanel.Paint += OnVelocityPanelPaint;
        RightPanel.Paint += OnAccelerationPanelPaint;
        TopRightPanel.Paint += OnFourierPanelPaint;
        MidLeftPanel.Paint += OnTransferPanelPaint;
        MidRightPanel.Paint += OnPhasePanelPaint;
        BottomRightPanel.Paint += OnRatioPanelPaint;
        SpectrumPeriodCombo.SelectedIndexChanged += OnProfileChanged;
        PrintSheetBodyPanel.Paint += PaintSelectedChart;
        PrintSheetSidePanel.Paint += PaintFirstChart;
        PrintSheetFooterPanel.Paint += PaintSecondChart;
        // LayerSelector gets two handlers, this one and OnMaterialChanged further down, and both
        // run on each selection change in the order they were attached.
        LayerSelector.SelectedIndexChanged += OnLayerSelectionChanged;
        PointGrid.CellBeginEdit += OnPointCellValidating;
        runButton.Click += OnRunAnalysisClicked;
        ModeSelector.SelectedIndexChanged += OnRefreshRequested;
        // OnSismikDepremSecimiDegisti also gets a command button below, so it is called with the
        // check box as sender and also with a button as sender.
        PrintSheetShowCheck.CheckedChanged += OnSismikDepremSecimiDegisti;
        StartAnalysisButton.Click += OnEnvelopeClick;
        // This is the second subscriber of LayerSelector's selection change, so it runs after
        // OnLayerSelectionChanged.
        LayerSelector.SelectedIndexChanged += OnMaterialChanged;
        PrintSheetRowPanel.Paint += OnChartPaint;
        // Each command with no control of its own gets a button in this panel. The buttons flow in
        // the order they are added, and the panel fills the page and scrolls when they overflow
        // it.
        var commands = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        // Each button's name and caption are the handler's own name, taken with nameof, so
        // renaming a handler renames its button.
        commands.Controls.Add(CommandButton(nameof(CopyGridToClipboard), CopyGridToClipboard));
        commands.Controls.Add(CommandButton(nameof(ExportCsv), ExportCsv));
        commands.Controls.Add(CommandButton(nameof(ExportZip), ExportZip));
        commands.Controls.Add(CommandButton(nameof(OnSelectClick), OnSelectClick));
        commands.Controls.Add(CommandButton(nameof(OnInputChanged2), OnInputChanged2));
        commands.Controls.Add(CommandButton(nameof(OnImportRecordClick), OnImportRecordClick));
        // Methods without (sender, e) parameters are wrapped in a lambda that drops both
        // arguments, so they run the same whichever button raised the click.
        commands.Controls.Add(CommandButton(nameof(StartFormShownImport), (_, _) => StartFormShownImport()));
        commands.Controls.Add(CommandButton(nameof(StartRecordImport), (_, _) => StartRecordImport()));
        commands.Controls.Add(CommandButton(nameof(StartPulseReanalysis), (_, _) => StartPulseReanalysis()));
        commands.Controls.Add(CommandButton(nameof(OnExportClick), OnExportClick));
        commands.Controls.Add(CommandButton(nameof(SelectTargetSpectrum), (_, _) => SelectTargetSpectrum()));
        commands.Controls.Add(CommandButton(nameof(OnRunClick), OnRunClick));
        commands.Controls.Add(CommandButton(nameof(OnRegulationClick), OnRegulationClick));
        commands.Controls.Add(CommandButton(nameof(OnRunAnalysisClick), OnRunAnalysisClick));
        commands.Controls.Add(CommandButton(nameof(OnSettingChanged2), OnSettingChanged2));
        commands.Controls.Add(CommandButton(nameof(OnDampingChanged), OnDampingChanged));
        commands.Controls.Add(CommandButton(nameof(OnScaleChanged), OnScaleChanged));
        commands.Controls.Add(CommandButton(nameof(OnScopeChanged), OnScopeChanged));
        commands.Controls.Add(CommandButton(nameof(OnResetClicked), OnResetClicked));
        commands.Controls.Add(CommandButton(nameof(OnLoadClicked), OnLoadClicked));
        commands.Controls.Add(CommandButton(nameof(OnApplyClicked), OnApplyClicked));
        commands.Controls.Add(CommandButton(nameof(OnModeChanged), OnModeChanged));
        commands.Controls.Add(CommandButton(nameof(OnParameterInputChanged), OnParameterInputChanged));
        commands.Controls.Add(CommandButton(nameof(OnSettingChanged), OnSettingChanged));
        commands.Controls.Add(CommandButton(nameof(OnCurrentCellDirty), OnCurrentCellDirty));
        commands.Controls.Add(CommandButton(nameof(OnClearLogClick), OnClearLogClick));
        commands.Controls.Add(CommandButton(nameof(OnClearStatusClick), OnClearStatusClick));
        commands.Controls.Add(CommandButton(nameof(OnSaveChartClick), OnSaveChartClick));
        commands.Controls.Add(CommandButton(nameof(OnInputChanged3), OnInputChanged3));
        commands.Controls.Add(CommandButton(nameof(OnUpdateSuspended), OnUpdateSuspended));
        commands.Controls.Add(CommandButton(nameof(OnDataChangedRefresh), OnDataChangedRefresh));
        commands.Controls.Add(CommandButton(nameof(OnCheckAllClicked), OnCheckAllClicked));
        commands.Controls.Add(CommandButton(nameof(OnRemoveDatasetClicked), OnRemoveDatasetClicked));
        commands.Controls.Add(CommandButton(nameof(OnClearDatasetsClicked), OnClearDatasetsClicked));
        commands.Controls.Add(CommandButton(nameof(OnAboutClick), OnAboutClick));
        commands.Controls.Add(CommandButton(nameof(OnResultsClick), OnResultsClick));
        commands.Controls.Add(CommandButton(nameof(OnSettingsChanged), OnSettingsChanged));
        commands.Controls.Add(CommandButton(nameof(OnLayerChanged), OnLayerChanged));
        commands.Controls.Add(CommandButton(nameof(OnReportRequested), OnReportRequested));
        commands.Controls.Add(CommandButton(nameof(ExportResultData), (_, _) => ExportResultData()));
        commands.Controls.Add(CommandButton(nameof(ExportCalculationReport), (_, _) => ExportCalculationReport()));
        commands.Controls.Add(CommandButton(nameof(OnModeChanged3), OnModeChanged3));
        commands.Controls.Add(CommandButton(nameof(OnShowClick), OnShowClick));
        commands.Controls.Add(CommandButton(nameof(CommitGridEdit), CommitGridEdit));
        commands.Controls.Add(CommandButton(nameof(OnAddRowClick), OnAddRowClick));
        commands.Controls.Add(CommandButton(nameof(OnRemoveRowClick), OnRemoveRowClick));
        commands.Controls.Add(CommandButton(nameof(OnSismikDepremSecimiDegisti), OnSismikDepremSecimiDegisti));
        commands.Controls.Add(CommandButton(nameof(SismikGrafikPaneliniYenile), SismikGrafikPaneliniYenile));
        commands.Controls.Add(CommandButton(nameof(OnPressureInputChanged), OnPressureInputChanged));
        commands.Controls.Add(CommandButton(nameof(OnPrimaryModeChanged), OnPrimaryModeChanged));
        commands.Controls.Add(CommandButton(nameof(OnSecondaryModeChanged), OnSecondaryModeChanged));
        commands.Controls.Add(CommandButton(nameof(OnCopyClicked), OnCopyClicked));
        commands.Controls.Add(CommandButton(nameof(OnAddLayerClicked), OnAddLayerClicked));
        commands.Controls.Add(CommandButton(nameof(OnRemoveLayerClicked), OnRemoveLayerClicked));
        commands.Controls.Add(CommandButton(nameof(OnDuplicateLayerClicked), OnDuplicateLayerClicked));
        commands.Controls.Add(CommandButton(nameof(OnTypeChanged), OnTypeChanged));
        commands.Controls.Add(CommandButton(nameof(OnInsertPointClicked), OnInsertPointClicked));
        commands.Controls.Add(CommandButton(nameof(OnRemovePointClicked), OnRemovePointClicked));
        commands.Controls.Add(CommandButton(nameof(OnResetPointsClicked), OnResetPointsClicked));
        commands.Controls.Add(CommandButton(nameof(OnLayerDetailSelectorChanged), OnLayerDetailSelectorChanged));
        var page = new TabPage("Komutlar") { AutoScroll = true };
        page.Controls.Add(commands);
        // Inserted at index 0, the command page becomes the first tab, and every page already in
        // mainTabs moves up one index, so code that picks tabs by index sees them shifted.
        mainTabs.TabPages.Insert(0, page);
    }

    /// <summary>
    /// Builds one auto-sized button whose click runs the given handler. The caller adds it to a
    /// control collection, which then owns it and disposes it with the form.
    /// </summary>
    private static Button CommandButton(string name, EventHandler handler)
    {
        var button = new Button { Name = name, Text = name, AutoSize = true };
        button.Click += handler;
        return button;
    }
}
