// Layout of the workbench: one main tab per group of controls (in the order the partial files
// name them), each holding its controls in a scrolling flow. The secondary tab controls sit on
// their own main tabs; the pages that the code selects in them are theirs.
namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Builds the whole form in a fixed order: page captions, nesting pages into the secondary tab
    /// controls, main pages, group pages, docking into the form, grid columns, then list items and
    /// number ranges, and last the event wiring. The main tab order follows the order of the Add
    /// and AddGroupPage calls, so moving a call moves its tab in the strip.
    /// </summary>
    private void LayoutControls()
    {
        // The client area is set before any child is docked, so the docked children size
        // themselves to this 1280 by 860 area.
        ClientSize = new Size(1280, 860);
        // The strip is a local whose only item is statusLabel, and it reaches the form only near
        // the end of this method, after the main tab control.
        var statusStrip = new StatusStrip();
        statusStrip.Items.Add(statusLabel);
        // The main tab control fills whatever space the status strip leaves; the order of the two
        // Controls.Add calls below decides how that space is split.
        mainTabs.Dock = DockStyle.Fill;
        // Each page's caption is its own field name, and AutoScroll lets a page scroll when its
        // content is wider or taller than the visible tab area.
        DisplayTab.Text = "DisplayTab";
        DisplayTab.AutoScroll = true;
        ImportOptionsTab.Text = "ImportOptionsTab";
        ImportOptionsTab.AutoScroll = true;
        NetworkTab.Text = "NetworkTab";
        NetworkTab.AutoScroll = true;
        PrintChartTab.Text = "PrintChartTab";
        PrintChartTab.AutoScroll = true;
        PrintGeneralTab.Text = "PrintGeneralTab";
        PrintGeneralTab.AutoScroll = true;
        PrintGridTab.Text = "PrintGridTab";
        PrintGridTab.AutoScroll = true;
        PrintHeaderTab.Text = "PrintHeaderTab";
        PrintHeaderTab.AutoScroll = true;
        PrintImageTab.Text = "PrintImageTab";
        PrintImageTab.AutoScroll = true;
        PrintLayoutTab.Text = "PrintLayoutTab";
        PrintLayoutTab.AutoScroll = true;
        PrintMarginTab.Text = "PrintMarginTab";
        PrintMarginTab.AutoScroll = true;
        PrintPreviewTab.Text = "PrintPreviewTab";
        PrintPreviewTab.AutoScroll = true;
        PrintSheetFinalTab.Text = "PrintSheetFinalTab";
        PrintSheetFinalTab.AutoScroll = true;
        PrintSheetTab01.Text = "PrintSheetTab01";
        PrintSheetTab01.AutoScroll = true;
        PrintSheetTab11.Text = "PrintSheetTab11";
        PrintSheetTab11.AutoScroll = true;
        PrintSheetTab17.Text = "PrintSheetTab17";
        PrintSheetTab17.AutoScroll = true;
        PrintTableTab.Text = "PrintTableTab";
        PrintTableTab.AutoScroll = true;
        ProfileTab.Text = "ProfileTab";
        ProfileTab.AutoScroll = true;
        RecordTab.Text = "RecordTab";
        RecordTab.AutoScroll = true;
        ReportTab.Text = "ReportTab";
        ReportTab.AutoScroll = true;
        ScalingTab.Text = "ScalingTab";
        ScalingTab.AutoScroll = true;
        ScheduleTab.Text = "ScheduleTab";
        ScheduleTab.AutoScroll = true;
        SecurityTab.Text = "SecurityTab";
        SecurityTab.AutoScroll = true;
        SettingsTab.Text = "SettingsTab";
        SettingsTab.AutoScroll = true;
        // TableHostPanel is set up like the other pages here and is appended to mainTabs below, so
        // it shows as an ordinary main tab.
        TableHostPanel.Text = "TableHostPanel";
        TableHostPanel.AutoScroll = true;
        TooltipTab.Text = "TooltipTab";
        TooltipTab.AutoScroll = true;
        UpdateTab.Text = "UpdateTab";
        UpdateTab.AutoScroll = true;
        // These seven pages go into secondary tab controls instead of mainTabs. Those tab controls
        // are in turn placed on their own main tabs by the AddGroupPage calls further down, so
        // these pages sit one level deeper than the nineteen added next.
        ExportTabs.TabPages.Add(PrintSheetTab01);
        PrintSheetTabs.TabPages.Add(PrintSheetTab17);
        ShortcutTabs.TabPages.Add(PrintChartTab);
        ShortcutTabs.TabPages.Add(PrintGridTab);
        mainTabs2.TabPages.Add(PrintGeneralTab);
        mainTabs2.TabPages.Add(PrintMarginTab);
        mainTabs2.TabPages.Add(PrintPreviewTab);
        // These nineteen pages are added before any group page, so they come first in the main tab
        // strip, in exactly this order.
        mainTabs.TabPages.Add(DisplayTab);
        mainTabs.TabPages.Add(ImportOptionsTab);
        mainTabs.TabPages.Add(NetworkTab);
        mainTabs.TabPages.Add(PrintHeaderTab);
        mainTabs.TabPages.Add(PrintImageTab);
        mainTabs.TabPages.Add(PrintLayoutTab);
        mainTabs.TabPages.Add(PrintSheetFinalTab);
        mainTabs.TabPages.Add(PrintSheetTab11);
        mainTabs.TabPages.Add(PrintTableTab);
        mainTabs.TabPages.Add(ProfileTab);
        mainTabs.TabPages.Add(RecordTab);
        mainTabs.TabPages.Add(ReportTab);
        mainTabs.TabPages.Add(ScalingTab);
        mainTabs.TabPages.Add(ScheduleTab);
        mainTabs.TabPages.Add(SecurityTab);
        mainTabs.TabPages.Add(SettingsTab);
        mainTabs.TabPages.Add(TableHostPanel);
        mainTabs.TabPages.Add(TooltipTab);
        mainTabs.TabPages.Add(UpdateTab);
        // Each secondary tab control is set to fill and gets a main tab titled with its field
        // name. AddGroupPage puts a TabControl straight onto the page rather than into the flow,
        // so it takes the whole page.
        AdvancedTabs.Dock = DockStyle.Fill;
        AddGroupPage("AdvancedTabs", AdvancedTabs);
        ColorTabs.Dock = DockStyle.Fill;
        AddGroupPage("ColorTabs", ColorTabs);
        ExportTabs.Dock = DockStyle.Fill;
        AddGroupPage("ExportTabs", ExportTabs);
        OptionTabs.Dock = DockStyle.Fill;
        AddGroupPage("OptionTabs", OptionTabs);
        PrintSheetSubTabs.Dock = DockStyle.Fill;
        AddGroupPage("PrintSheetSubTabs", PrintSheetSubTabs);
        PrintSheetTabs.Dock = DockStyle.Fill;
        AddGroupPage("PrintSheetTabs", PrintSheetTabs);
        PrintTabs.Dock = DockStyle.Fill;
        AddGroupPage("PrintTabs", PrintTabs);
        SettingsTabs.Dock = DockStyle.Fill;
        AddGroupPage("SettingsTabs", SettingsTabs);
        ShortcutTabs.Dock = DockStyle.Fill;
        AddGroupPage("ShortcutTabs", ShortcutTabs);
        mainTabs2.Dock = DockStyle.Fill;
        AddGroupPage("mainTabs2", mainTabs2);
        // From here on, each call builds one main tab whose controls wrap in a flow in the order
        // listed. A control can have only one parent, so listing it here moves it onto this page.
        AddGroupPage("Chart",
            ChartHostPanel,
            ChartPanel1,
            ChartPanel2,
            ChartPanel22,
            ChartPanel3,
            ChartPanel4,
            ChartPanel5,
            ChartPanel6,
            ChartPanel7,
            ChartPanel8);
        AddGroupPage("Curve",
            CurveCompareGrid,
            CurveGrid,
            CurveMarkerGroup,
            CurveOffsetInput,
            CurveOutputGrid,
            CurveRangeGrid,
            CurveSampleGrid,
            CurveSmoothingBox,
            CurveSummaryGrid,
            CurveTypeCombo,
            CurveValueGrid,
            CurveYLabel);
        AddGroupPage("Export",
            ExportGroup,
            ExportHostPanel,
            ExportProgress,
            ExportStatusLabel);
        // This is the largest group, and its controls are sized by type in AddGroupPage. The order
        // of this list is the order in which they wrap across the page, left to right and then
        // onto the next row.
        AddGroupPage("Genel",
            AlternatePointsPanel,
            AnalysisProgress,
            AutoDepthCheck,
            AutoThicknessCheck,
            AuxiliaryHostPanel,
            BackupGroup,
            BackupHostPanel,
            BandPanel,
            BedrockDepthBox,
            BottomResultGrid,
            BottomRightPanel,
            BrowseButton,
            CacheGrid,
            CacheHostPanel,
            CacheSizeInput,
            ClearCacheButton,
            CloseReportButton,
            ColorHostPanel,
            ComponentContainer,
            ComponentCombo,
            ConfidenceInput,
            CustomDepthsGrid,
            DampingOffsetBox,
            DampingRatioBox,
            DensityPanel,
            DepthProfilePanel,
            DetailLabel,
            DirectionCombo,
            DistanceLabel,
            DualStripPanel,
            ElapsedLabel,
            EncodingCombo,
            ErrorLabel,
            ExtraDepthBox,
            FallbackPointsPanel,
            FaultLabel,
            FieldRangePanel,
            FilterFrequencyBox,
            FontCombo,
            FooterPanel,
            GraphGrid,
            GraphHostPanel,
            GraphTypeCombo,
            GreenChartPanel,
            GreenDetailPanel,
            GridHostPanel,
            GridlessPanel,
            HeaderPanel,
            HintLabel,
            ImportHostPanel,
            IncludeSurfaceCheck,
            InfoLabel,
            IterationLimitBox,
            LanguageCombo,
            LeftPanel,
            LimitInput,
            LogGrid,
            LogHostPanel,
            LogLimitInput,
            ManualGroup,
            ManualRadio,
            MaterialSelector,
            MidLeftPanel,
            MidRightPanel,
            MinLayerSplitBox,
            ModulusLabel2,
            OrientationCombo,
            OverrideCheck,
            OverrideValueInput,
            PanelMiddle,
            PathTextBox,
            PeriodGrid,
            PinkChartPanel,
            PluginGrid,
            PluginHostPanel,
            PointGrid,
            PreviewReportButton,
            PrimaryButton,
            PrimaryModeCombo,
            PrintAlignLabel,
            PrintBoldCheck,
            PrintBrowseButton,
            PrintChartGrid,
            PrintColorCombo,
            PrintCopyButton,
            PrintCopyProgress,
            PrintCountInput,
            PrintCountLabel,
            PrintDefaultButton,
            PrintDepthInput,
            PrintDeviceCountInput,
            PrintDuplexRadio,
            PrintFlagCombo,
            PrintFontSizeInput,
            PrintFormatLabel,
            PrintHostPanel,
            PrintInfoLabel,
            PrintItemGrid,
            PrintLandscapeRadio,
            PrintLayoutCombo,
            PrintLineInput,
            PrintMarginsInput,
            PrintMediaCountInput,
            PrintModeManualRadio,
            PrintOptionGrid,
            PrintPaddingInput,
            PrintPageProgress,
            PrintPasteButton,
            PrintPortraitRadio,
            PrintProgressLabel,
            PrintQualityCombo,
            PrintRegion2Panel,
            PrintRegion3Panel,
            PrintRegion4Panel,
            PrintRegion5Panel,
            PrintRegion6Panel,
            PrintRegion7Panel,
            PrintReportButton,
            PrintResultLabel,
            PrintSampleButton,
            PrintScaleInput,
            PrintSectionLabel,
            PrintSectionList,
            PrintSelectCombo,
            PrintSideLayout,
            PrintSimplexRadio,
            PrintSpacingInput,
            PrintSummaryLayout,
            PrintSummaryPanel,
            PrintTargetGrid,
            PrintTestButton,
            PrintTextGrid,
            PrintUnitLabel,
            PrintUnitsCheck,
            PrintUnitsInput,
            PrintWarnLabel,
            PrintZone01Panel,
            PrintZone02Panel,
            PrintZone03Panel,
            PrintZone04Panel,
            PrintZone06Panel,
            PrintZone13Panel,
            PrintZone15Panel,
            PrinterCombo,
            ProfileList,
            ProfileSelectCombo,
            ProgressLabel,
            QueueLabel,
            RecordCheckList,
            RecordGrid,
            RecordGroup,
            ResetReportButton,
            ResultGrid,
            RightPanel,
            ScheduleGroup,
            SchedulePanel,
            SecurityHostPanel,
            SettingsHintLabel,
            SettingsNoteLabel,
            ShortcutHostPanel,
            ShowCurveCheck,
            ShowSpectrumCheck,
            SoilClassCombo,
            StartAnalysisButton,
            SummaryHostPanel,
            SummaryGroup,
            TableGrid,
            TableTitleLabel,
            ThemeCombo,
            TopRightPanel,
            UnitCombo,
            UpdateGroup,
            UpdateHostPanel,
            UseFilterCheck,
            WarningLabel,
            cnt,
            day,
            del,
            dir,
            dpi,
            extraSelectCombo,
            layerGrid,
            layerSelectCombo,
            plotPanel,
            resultsGrid,
            runButton,
            sheetRowsGrid,
            sismikPeriyotMinNud,
            summaryPanel,
            thresholdInput,
            PrintCancelButton,
            CalculateButton,
            MethodCombo,
            ModelCombo,
            PrintLeftPanel);
        AddGroupPage("Layer",
            LayerBarPanel,
            LayerGrid,
            LayerGroup,
            LayerSelector,
            LayerTypeCombo);
        AddGroupPage("Mode",
            ModeCombo,
            ModeDescriptionLabel,
            ModeEnabledCheck,
            ModeLabel,
            ModeSelector);
        AddGroupPage("Note",
            NoteHostPanel,
            NotePanel1,
            NotePanel10,
            NotePanel2,
            NotePanel3,
            NotePanel4,
            NotePanel5,
            NotePanel6,
            NotePanel7,
            NotePanel8,
            NotePanel9);
        AddGroupPage("PrintFooter",
            PrintFooterBox,
            PrintFooterCaptionLabel,
            PrintFooterNoteBox,
            PrintFooterPanel);
        AddGroupPage("PrintSheet",
            PrintSheetAlignCombo,
            PrintSheetBodyPanel,
            PrintSheetCanvasPanel,
            PrintSheetColorCombo,
            PrintSheetCommentLabel,
            PrintSheetCountLabel,
            PrintSheetDataGrid,
            PrintSheetDepthInput,
            PrintSheetEnableCheck,
            PrintSheetErrorLabel,
            PrintSheetFontCombo,
            PrintSheetFooterPanel,
            PrintSheetGapInput,
            PrintSheetGrid,
            PrintSheetIndexGrid,
            PrintSheetIndexInput,
            PrintSheetIndexLabel,
            PrintSheetLayerCombo,
            PrintSheetLayoutCombo,
            PrintSheetLimitLabel,
            PrintSheetListGrid,
            PrintSheetMarginInput,
            PrintSheetMatrixGrid,
            PrintSheetModeCombo,
            PrintSheetNoteLabel,
            PrintSheetNotesBox,
            PrintSheetOffsetInput,
            PrintSheetOffsetLabel,
            PrintSheetPauseButton,
            PrintSheetPresetCombo,
            PrintSheetRowGrid,
            PrintSheetRowPanel,
            PrintSheetRowsInput,
            PrintSheetScaleInput,
            PrintSheetSerialLabel,
            PrintSheetShowCheck,
            PrintSheetSidePanel,
            PrintSheetSizeCombo,
            PrintSheetSlot1Panel,
            PrintSheetSlot2Panel,
            PrintSheetSlot3Panel,
            PrintSheetSlot4Panel,
            PrintSheetSlot6Panel,
            PrintSheetSlot7Panel,
            PrintSheetSourceCombo,
            PrintSheetSpanLabel,
            PrintSheetStartInput,
            PrintSheetStopButton,
            PrintSheetStyleCombo,
            PrintSheetSubLabel,
            PrintSheetTraceGrid,
            PrintSheetTypeCombo,
            PrintSheetUnitCombo,
            PrintSheetViewCombo,
            PrintSheetWarnLabel,
            PrintSheetWarningsBox,
            PrintSheetZone01Panel,
            PrintSheetZone02Panel,
            PrintSheetZone03Panel,
            PrintSheetZone04Panel,
            PrintSheetZone05Panel,
            PrintSheetZone06Panel,
            PrintSheetZone07Panel,
            PrintSheetZone08Panel,
            PrintSheetZone09Panel,
            PrintSheetZone10Panel,
            PrintSheetZone11Panel,
            PrintSheetZone12Panel);
        AddGroupPage("Report",
            ReportAuthorBox,
            ReportBrowseButton,
            ReportCancelButton,
            ReportChartGroup,
            ReportClientBox,
            ReportCopiesInput,
            ReportDataGrid,
            ReportDetailLabel,
            ReportDpiInput,
            ReportFormatCombo,
            ReportHeaderGroup,
            ReportHeightInput,
            ReportIncludeGridCheck,
            ReportIncludeNotesCheck,
            ReportLanguageCombo,
            ReportMarginInput,
            ReportMetaGroup,
            ReportNoteGroup,
            ReportOpenButton,
            ReportPageInput,
            ReportPreviewGrid,
            ReportScaleInput,
            ReportSectionList,
            ReportSiteBox,
            ReportTemplateCombo,
            ReportTitleBox,
            ReportWidthInput);
        AddGroupPage("Scale",
            ScaleFactorLabel,
            ScaleGrid,
            ScaleInfoPanel,
            ScaleLegendPanel,
            ScaleMethodCombo,
            ScaleNoteLabel,
            ScaleNotePanel,
            ScaleRangeLabel,
            ScaleRecordGrid,
            ScaleResultGrid,
            ScaleTargetCombo,
            ScaleUnitLabel,
            ScaleCombo,
            ScaleFactorInput);
        AddGroupPage("Spectrum",
            SpectrumGrid,
            SpectrumNoteLabel,
            SpectrumPeriodCombo,
            SpectrumSoilCombo,
            SpectrumStatusPanel,
            SpectrumSummaryGrid,
            SpectrumToolPanel);
        // mainTabs is added before statusStrip. WinForms docks children from the last in the
        // collection to the first, so the strip, which docks to the bottom by default, takes its
        // edge first. The filled tab control then gets only the space above it.
        Controls.Add(mainTabs);
        Controls.Add(statusStrip);
        // This is the target column count per grid. The loop below pads each grid to at least
        // twelve columns, so the entries below 12 behave exactly like 12. Grids missing from this
        // table get no columns here.
        var columnCounts = new Dictionary<DataGridView, int>
        {
            [BottomResultGrid] = 7,
            [CacheGrid] = 4,
            [CurveCompareGrid] = 4,
            [CurveGrid] = 4,
            [CurveOutputGrid] = 4,
            [CurveRangeGrid] = 4,
            [CurveSampleGrid] = 4,
            [CurveSummaryGrid] = 4,
            [CurveValueGrid] = 4,
            [CustomDepthsGrid] = 4,
            [GraphGrid] = 4,
            [GridHostPanel] = 4,
            [LayerGrid] = 31,
            [LogGrid] = 4,
            [PeriodGrid] = 4,
            [PluginGrid] = 4,
            [PointGrid] = 4,
            [PrintChartGrid] = 27,
            [PrintItemGrid] = 13,
            [PrintOptionGrid] = 4,
            [PrintSheetDataGrid] = 4,
            [PrintSheetGrid] = 27,
            [PrintSheetIndexGrid] = 69,
            [PrintSheetListGrid] = 10,
            [PrintSheetMatrixGrid] = 6,
            [PrintSheetRowGrid] = 13,
            [PrintSheetTraceGrid] = 29,
            [PrintTargetGrid] = 4,
            [PrintTextGrid] = 22,
            [RecordGrid] = 4,
            [ReportDataGrid] = 4,
            [ReportPreviewGrid] = 7,
            [ResultGrid] = 4,
            [ScaleGrid] = 4,
            [ScaleRecordGrid] = 4,
            [ScaleResultGrid] = 4,
            [SpectrumGrid] = 4,
            [SpectrumSummaryGrid] = 4,
            [TableGrid] = 4,
            [del] = 34,
            [resultsGrid] = 5,
            [sheetRowsGrid] = 4,
        };
        foreach (var pair in columnCounts)
        {
            // Columns are added from the grid's current count upward, so existing columns are
            // kept, and a grid already at or above its target gets none. For example, an empty
            // LayerGrid gets c0 to c30 (31 columns), while BottomResultGrid's 7 is raised to 12,
            // giving c0 to c11. Every added header text is empty, and the invariant culture keeps
            // the column names free of culture-specific digits.
            for (int i = pair.Key.Columns.Count; i < Math.Max(pair.Value, 12); i++)
                pair.Key.Columns.Add("c" + i.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty);
        }
        // Grids whose row count the code sets cannot keep the new-row line.
        foreach (var grid in new[] { CacheGrid, CurveCompareGrid, CurveGrid, CurveOutputGrid, CurveSummaryGrid, GraphGrid, LayerGrid, PeriodGrid, PointGrid, ScaleResultGrid, SpectrumSummaryGrid, del, RecordGrid, ResultGrid, ScaleGrid, TableGrid })
            grid.AllowUserToAddRows = false;
        // This runs after every control has its final parent. The recursive walk from the form
        // therefore reaches controls on every page, including pages held inside the secondary tab
        // controls, because a TabControl's Controls collection holds its pages.
        PrepareControls(this);
        // This is called last, once all items, number ranges and grid columns are in place.
        WireEvents();
    }

    /// <summary>
    /// Builds one scrolling main tab titled with the given title and appends it after all the tabs
    /// added so far. The controls go on it in argument order.
    /// </summary>
    private void AddGroupPage(string title, params Control[] controls)
    {
        var page = new TabPage(title) { AutoScroll = true };
        // The flow fills the page and wraps its controls into rows. Together with the page's
        // AutoScroll, this lets the content scroll when the rows overflow.
        var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = true };
        foreach (Control control in controls)
        {
            // A TabControl skips both sizing and renaming and sits directly on the page, filling
            // it. When only a TabControl is passed, the flow stays empty and is never added.
            if (control is TabControl) { control.Dock = DockStyle.Fill; page.Controls.Add(control); continue; }
            // The size set for each type overwrites whatever size the control had before. The
            // Panel check matches only the exact Panel type, so panels of derived types keep their
            // own size. Labels size to their text, and all other controls keep their existing
            // size.
            if (control is DataGridView) control.Size = new Size(600, 260);
            else if (control is Panel && control.GetType() == typeof(Panel)) control.Size = new Size(600, 360);
            else if (control is GroupBox || control is ListBox || control is CheckedListBox) control.Size = new Size(300, 160);
            else if (control is Label) ((Label)control).AutoSize = true;
            // A control with an empty Name takes the group title, so several unnamed controls in
            // one group share one name. For example, each unnamed control in "Curve" becomes
            // "Curve".
            control.Name = control.Name.Length == 0 ? title : control.Name;
            // Adding a control to the flow takes it off any earlier parent, so the last group that
            // lists a control is the one that shows it.
            flow.Controls.Add(control);
        }
        // An empty flow is left off the page; this happens when only a tab control, or nothing at
        // all, was passed.
        if (flow.Controls.Count > 0) page.Controls.Add(flow);
        // The page goes to the end of mainTabs, after the nineteen fixed pages and every earlier
        // group page.
        mainTabs.TabPages.Add(page);
    }

    /// <summary>
    /// Gives the lists their items and the number boxes a working range. The code selects combo
    /// items by position only, so each combo gets numbered items; a few carry the values the code
    /// reads from them (soil classes, units).
    /// </summary>
    private void PrepareControls(Control root)
    {
        // Walks the tree depth first: each control is handled, then its children, so controls
        // nested in panels, group boxes, flows and tab pages are all reached.
        foreach (Control control in root.Controls)
        {
            switch (control)
            {
                // Only empty combos are touched. A combo that already has items keeps both its
                // items and its drop-down style.
                case ComboBox combo when combo.Items.Count == 0:
                    // DropDownList lets the user pick only a listed item, never type free text.
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The combos are matched by reference to these fields, not by their Name.
                    // Renaming a control, including the title-based renaming in AddGroupPage,
                    // therefore does not change which list it gets.
                    if (ReferenceEquals(combo, SoilClassCombo) || ReferenceEquals(combo, SpectrumSoilCombo))
                        combo.Items.AddRange(new object[] { "ZA", "ZB", "ZC", "ZD", "ZE", "ZF" });
                    else if (ReferenceEquals(combo, UnitCombo))
                        combo.Items.AddRange(new object[] { "g", "m/s²", "cm/s²" });
                    else
                        combo.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
                    break;
                // Every number box is overwritten, including any range set on it earlier. Each
                // gets three decimal places and limits of minus and plus one million.
                case NumericUpDown number:
                    number.DecimalPlaces = 3;
                    number.Minimum = -1000000m;
                    number.Maximum = 1000000m;
                    break;
            }
            // Recursion runs for every control that has children, whether or not it matched a case
            // above.
            if (control.HasChildren) PrepareControls(control);
        }
    }
}
