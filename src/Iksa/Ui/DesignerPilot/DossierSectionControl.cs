/*
 * Edits a bound project's dossier in place: the project tab's text boxes are paired with dossier
 * properties, and grids with side editor panels list neighbouring buildings and other per-section
 * records. Bind stores the project and a dirty callback, then rebuilds the section selectors and
 * loads each tab from the model. A shared loading flag is raised while code writes into controls,
 * so change events fired by those writes do not copy half-loaded values back or mark the project
 * dirty. A user edit goes from a control event to a save or apply method, which copies every
 * editor value into the model object, updates its grid row and calls the dirty callback. Until
 * Bind has run, every method that touches the model returns without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;

namespace Iksa.Ui.DesignerPilot
{
    /// <summary>The dossier tab: project/designer data, lot &amp; soil-report references and the neighbouring-structures
    /// table (each building with its own photograph). Operates on the bound ProjectModel directly: nothing is cloned here.</summary>
    public sealed partial class DossierSectionControl : UserControl
    {
        /// <summary>
        /// Project set by Bind and edited directly; while it is null the load, save, add and remove
        /// methods return early.
        /// </summary>
        private ProjectModel? project;
        /// <summary>
        /// Callback set by Bind and called after a model change; the null-conditional calls make it
        /// a no-op before binding.
        /// </summary>
        private Action? markDirty;
        /// <summary>
        /// True while code is writing model values into controls. Handlers check it and return, so
        /// a value set by code is not taken for a user edit.
        /// </summary>
        private bool loading;
        private System.ComponentModel.IContainer? components;
        private TabControl tabControl;
        private TabPage projectTab;
        private Label projectHeaderLabel;
        private Label employerLabel;
        private TextBox employerTextBox;
        private Label projectTitleLabel;
        private TextBox projectTitleTextBox;
        private Label provinceLabel;
        private TextBox provinceTextBox;
        private Label districtLabel;
        private TextBox districtTextBox;
        private Label neighbourhoodLabel;
        private TextBox neighbourhoodTextBox;
        private Label blockLabel;
        private TextBox blockTextBox;
        private Label sheetLabel;
        private TextBox sheetTextBox;
        private Label parcelLabel;
        private TextBox parcelTextBox;
        private Label designerHeaderLabel;
        private Label designerNameLabel;
        private TextBox designerNameTextBox;
        private Label designerTitleLabel;
        private TextBox designerTitleTextBox;
        private Label designerRegistrationLabel;
        private TextBox designerRegistrationTextBox;
        private Label companyNameLabel;
        private TextBox companyNameTextBox;
        private Label reportNumberLabel;
        private TextBox reportNumberTextBox;
        private Label reportDateLabel;
        private TextBox reportDateTextBox;
        private Label soilReportHeaderLabel;
        private Label soilReportCompanyLabel;
        private TextBox soilReportCompanyTextBox;
        private Label soilReportNumberLabel;
        private TextBox soilReportNumberTextBox;
        private Label soilReportDateLabel;
        private TextBox soilReportDateTextBox;
        private Label boreholeCountLabel;
        private TextBox boreholeCountTextBox;
        private Label maximumBoreholeDepthLabel;
        private TextBox maximumBoreholeDepthTextBox;
        private Label projectNoteLabel;

        // Neighbouring structures tab.
        private TabPage neighboursTab;
        private DataGridView buildingsGrid;
        private DataGridViewTextBoxColumn buildingNumberColumn;
        private DataGridViewTextBoxColumn buildingNameColumn;
        private DataGridViewTextBoxColumn buildingBlockParcelColumn;
        private DataGridViewTextBoxColumn buildingFloorsColumn;
        private DataGridViewTextBoxColumn buildingSystemColumn;
        private DataGridViewTextBoxColumn buildingFoundationColumn;
        private DataGridViewTextBoxColumn buildingDepthColumn;
        private DataGridViewTextBoxColumn buildingSectionColumn;
        private DataGridViewTextBoxColumn buildingDistanceColumn;
        private DataGridViewTextBoxColumn buildingPhotoColumn;
        private Panel buildingEditorPanel;
        private Panel buildingButtonPanel;
        private Button addBuildingButton;
        private Button removeBuildingButton;

        private TabPage sectionContextTab;
        private DataGridView sectionContextGrid;
        private DataGridViewTextBoxColumn sectionContextColumn1;
        private DataGridViewTextBoxColumn sectionContextColumn2;
        private DataGridViewTextBoxColumn sectionContextColumn3;
        private DataGridViewTextBoxColumn sectionContextColumn4;
        private DataGridViewTextBoxColumn sectionContextColumn5;
        private DataGridViewTextBoxColumn sectionContextColumn6;
        private DataGridViewTextBoxColumn sectionContextColumn7;
        private DataGridViewTextBoxColumn sectionContextColumn8;
        private DataGridViewTextBoxColumn sectionContextColumn9;
        private DataGridViewTextBoxColumn sectionContextColumn10;
        private DataGridViewTextBoxColumn sectionContextColumn11;
        private Panel sectionContextEditorPanel;
        private Panel sectionContextButtonPanel;
        private Button addSectionContextButton;
        private Button removeSectionContextButton;
        private TabPage thirdTab;
        private DataGridView thirdGrid;
        private DataGridViewTextBoxColumn thirdColumn1;
        private DataGridViewTextBoxColumn thirdColumn2;
        private DataGridViewTextBoxColumn thirdColumn3;
        private DataGridViewTextBoxColumn thirdColumn4;
        private DataGridViewTextBoxColumn thirdColumn5;
        private DataGridViewTextBoxColumn thirdColumn6;
        private DataGridViewTextBoxColumn thirdColumn7;
        private Panel thirdEditorPanel;
        private Panel thirdButtonPanel;
        private Button thirdAddButton;
        private Button thirdRemoveButton;
        private TextBox buildingNameTextBox;
        private TextBox buildingBlockTextBox;
        private TextBox buildingParcelTextBox;
        private TextBox buildingYearTextBox;
        private ComboBox buildingSystemComboBox;
        private ComboBox buildingFoundationComboBox;
        private ComboBox buildingSectionComboBox;
        private NumericUpDown buildingDepthInput;
        private NumericUpDown buildingLevelInput;
        private NumericUpDown buildingAreaInput;
        private NumericUpDown buildingFloorCountInput;
        private NumericUpDown buildingDistanceInput;
        private CheckBox buildingBasementCheckBox;
        private Label buildingFloorsLabel;
        private TextBox contextTextBox1;
        private ComboBox contextComboBox1;
        private ComboBox contextComboBox2;
        private ComboBox contextSectionComboBox;
        private NumericUpDown contextInput1;
        private NumericUpDown contextInput2;
        private NumericUpDown contextInput3;
        private CheckBox contextCheckBox1;
        private CheckBox contextCheckBox2;
        private CheckBox contextCheckBox3;
        private CheckBox contextCheckBox4;
        private TextBox thirdTextBox1;
        private ComboBox thirdComboBox1;
        private ComboBox thirdSectionComboBox;
        private NumericUpDown thirdInput1;
        private NumericUpDown thirdInput2;
        private TextBox thirdTextBox2;
        private TextBox thirdTextBox3;
        private TextBox thirdTextBox4;
        private TextBox thirdTextBox5;
        private NumericUpDown thirdInput3;
        private NumericUpDown thirdInput4;
        private CheckBox thirdCheckBox1;
        private CheckBox thirdCheckBox2;
        private TextBox fourthTextBox1;
        private TextBox fourthTextBox2;
        private NumericUpDown fourthInput1;
        private TextBox fourthTextBox3;
        private TextBox fourthTextBox4;
        private NumericUpDown fourthInput2;
        private NumericUpDown fourthInput3;
        private NumericUpDown fourthInput4;
        private CheckBox fourthCheckBox1;
        private DataGridView fourthGrid;
        private DataGridViewTextBoxColumn fourthColumn1;
        private DataGridViewTextBoxColumn fourthColumn2;
        private DataGridViewTextBoxColumn fourthColumn3;
        private DataGridViewTextBoxColumn fourthColumn4;
        private DataGridViewTextBoxColumn fourthColumn5;
        private DataGridViewTextBoxColumn fourthColumn6;
        private DataGridViewTextBoxColumn fourthColumn7;
        private DataGridViewTextBoxColumn fourthColumn8;
        private DataGridViewTextBoxColumn fourthColumn9;
        private DataGridViewTextBoxColumn fourthColumn10;
        private Panel fourthEditorPanel;
        private TextBox fifthTextBox1;
        private TextBox fifthTextBox2;
        private TextBox fifthTextBox3;
        private TextBox fifthTextBox4;
        private TextBox fifthTextBox5;
        private TextBox fifthTextBox6;
        private NumericUpDown fifthInput1;
        private NumericUpDown fifthInput2;
        private NumericUpDown fifthInput3;
        private ComboBox fifthSectionComboBox;
        private CheckBox fifthCheckBox1;
        private TextBox fifthTextBox7;
        private TextBox fifthTextBox8;
        private TextBox fifthTextBox9;
        private TextBox fifthTextBox10;
        private CheckBox fifthCheckBox2;
        private CheckBox fifthCheckBox3;
        private CheckBox fifthCheckBox4;
        private CheckBox fifthCheckBox5;
        private DataGridView fifthGrid;
        private DataGridViewTextBoxColumn fifthColumn1;
        private DataGridViewTextBoxColumn fifthColumn2;
        private DataGridViewTextBoxColumn fifthColumn3;
        private DataGridViewTextBoxColumn fifthColumn4;
        private DataGridViewTextBoxColumn fifthColumn5;

        /// <summary>
        /// Pairs each project-tab text box with one ProjectDossier property. RegisterDossierFields
        /// fills it, and LoadDossier and SaveDossier look it up with the same key expressions, so a
        /// box reads and writes the same property.
        /// </summary>
        private readonly Dictionary<string, TextBox> dossierFields = new Dictionary<string, TextBox>();
        private Label buildingCaptionLabel1;
        private Label buildingCaptionLabel2;
        private Label buildingCaptionLabel3;
        private Label buildingCaptionLabel4;
        private Label buildingCaptionLabel5;
        private Label buildingCaptionLabel6;
        private Label buildingCaptionLabel7;
        private Label buildingCaptionLabel8;
        private Label buildingCaptionLabel9;
        private Label buildingCaptionLabel10;
        private Label buildingCaptionLabel11;
        private Label buildingCaptionLabel12;
        private Label buildingCaptionLabel13;
        private Label buildingCaptionLabel14;
        private Label buildingCaptionLabel15;
        private Label buildingCaptionLabel16;
        private Label buildingCaptionLabel17;
        private Label buildingCaptionLabel18;
        private Label buildingCaptionLabel19;
        /// <summary>
        /// Photo editor for the selected building: LoadBuildingEditor fills it from building.Photo,
        /// ApplyBuildingEditor saves it back, and its Changed event goes to OnBuildingEdited.
        /// </summary>
        private PhotoPanel buildingPhoto;
        private Label contextCaptionLabel1;
        private Label contextCaptionLabel2;
        private Label contextCaptionLabel3;
        private Label contextCaptionLabel4;
        private Label contextCaptionLabel5;
        private Label contextCaptionLabel6;
        private Label contextCaptionLabel7;
        private Label contextCaptionLabel8;
        private Label contextCaptionLabel9;
        private Label contextCaptionLabel10;
        private Label contextCaptionLabel11;
        private PhotoPanel contextPhoto;
        private Label thirdCaptionLabel1;
        private Label thirdCaptionLabel2;
        private Label thirdCaptionLabel3;
        private Label thirdCaptionLabel4;
        private Label thirdCaptionLabel5;
        private Label thirdCaptionLabel6;
        private Label thirdCaptionLabel7;
        private Label thirdCaptionLabel8;
        private Label thirdCaptionLabel9;
        private Label thirdCaptionLabel10;
        private Label thirdCaptionLabel11;
        private PhotoPanel thirdPhoto;

        private TabPage fourthTab;
        private Panel fourthButtonPanel;
        private Button fourthAddButton;
        private Button fourthRemoveButton;
        private Label fourthCaptionLabel1;
        private Label fourthCaptionLabel2;
        private Label fourthCaptionLabel3;
        private Label fourthCaptionLabel4;
        private Label fourthCaptionLabel5;
        private Label fourthCaptionLabel6;
        private Label fourthCaptionLabel7;
        private Label fourthCaptionLabel8;
        private Label fourthCaptionLabel9;
        private Label fourthCaptionLabel10;
        private PhotoPanel fourthPhoto;
        private Label fourthCaptionLabel11;

        private TabPage fifthTab;
        private Label fifthCaptionLabel1;
        private Label fifthCaptionLabel2;
        private Label fifthCaptionLabel3;
        private Label fifthCaptionLabel4;
        private Label fifthCaptionLabel5;
        private Label fifthCaptionLabel6;
        private Label fifthCaptionLabel7;
        private PhotoPanel fifthPhoto;
        private Label fifthCaptionLabel8;
        private Label fifthCaptionLabel9;
        private Label fifthCaptionLabel10;
        private Label fifthCaptionLabel11;
        private Label fifthCaptionLabel12;
        private Label fifthCaptionLabel13;
        private Label fifthCaptionLabel14;

        public DossierSectionControl()
        {
            // Must run first: the registration and wiring calls below use controls that only exist
            // once InitializeComponent has created them.
            InitializeComponent();
            RegisterDossierFields();
            WireBuildingEditor();
            HookRoadEvents();
            HookUtilityEvents();
            WireParcelEvents();
            WireEk2AEvents();

            // Bold fonts derived from the control's current Font mark these captions for emphasis.
            foreach (Label emphasis in new[] { buildingCaptionLabel13, contextCaptionLabel8, thirdCaptionLabel6, fifthCaptionLabel2, fifthCaptionLabel7, fifthCaptionLabel9, fifthCaptionLabel11, fifthCaptionLabel13 })
                emphasis.Font = new Font(Font, FontStyle.Bold);
        }

        /// <param name="project">The working project — fields are edited IN PLACE, no clone happens here.</param>
        /// <param name="markDirty">Invoked after every applied change.</param>
        public void Bind(ProjectModel project, Action markDirty)
        {
            this.project = project;
            this.markDirty = markDirty;
            // Selectors are rebuilt before any tab loads, so SelectSection finds one entry per
            // section when an editor shows a record's section.
            RefreshSectionSelectors();
            LoadDossier();
            // Rebuilds the building grid and then loads the editor for the current row, which may
            // be empty if the list is empty.
            RefreshBuildings();
            RefreshRoads();
            RefreshUtilities();
            LoadParcelList();
            LoadEk2AHeaderForm();
        }

        /// <summary>The section list changed — refresh every section selector (the dossier has four of them).</summary>
        private void RefreshSectionSelectors()
        {
            if (project == null)
                return;

            // The previous flag is kept and restored, not simply cleared. SelectSection can call
            // this method while LoadBuildingEditor already holds loading true, and clearing it
            // here would let the rest of that load be taken for user edits.
            bool previous = loading;
            loading = true;

            try
            {
                foreach (ComboBox selector in new[] { buildingSectionComboBox, contextSectionComboBox, thirdSectionComboBox, fifthSectionComboBox })
                {
                    // Clearing Items resets the selection, so the old index is saved first and
                    // then clamped. Example: index 3 with only two sections left becomes index 1.
                    int selectedIndex = selector.SelectedIndex;

                    selector.Items.Clear();
                    // Entries follow the order of project.Sections, so a combo index equals a list
                    // index; SelectedSectionNumber and SelectSection both depend on that.
                    foreach (ShoringSection section in project.Sections)
                        selector.Items.Add($"{section.Number}{afx.ajt.Bf()}{section.Name}");

                    // With no sections the selector stays empty and its SelectedIndex stays -1.
                    if (selector.Items.Count > 0)
                        selector.SelectedIndex = Math.Clamp(selectedIndex, 0, selector.Items.Count - 1);
                }
            }
            finally
            {
                // The finally block restores the flag even if filling a selector throws.
                loading = previous;
            }
        }

        /// <summary>The section number a selector points at (defaults to section 1 when unbound).</summary>
        private int SelectedSectionNumber(ComboBox selector)
        {
            // Falls back to section number 1 when nothing is bound or nothing is selected.
            if (project == null || selector.SelectedIndex < 0)
                return 1;

            // The index is clamped to the section count in case the selector is stale, then turned
            // back into the section's Number, which need not equal position + 1. Example: sections
            // numbered 1, 2, 5 and index 2 give 5.
            return project.Sections[Math.Clamp(selector.SelectedIndex, 0, project.Sections.Count - 1)].Number;
        }

        /// <summary>Selects the combo entry at <paramref name="index"/>, or the first entry when it is out of range.</summary>
        private static void SelectIndex(ComboBox selector, int index)
        {
            // Used for enum-backed combos, where the enum value cast to int is the index, so each
            // combo's item order must match its enum's order.
            if (selector.Items.Count == 0)
            {
                selector.SelectedIndex = -1;
                return;
            }

            // An index out of range, such as an enum value with no matching entry, selects the
            // first item instead of throwing.
            selector.SelectedIndex = index >= 0 && index < selector.Items.Count ? index : 0;
        }

        /// <summary>Rebuilds selector entries if the section list drifted, then selects the entry whose number is
        /// <paramref name="number"/>.</summary>
        private void SelectSection(ComboBox selector, int number)
        {
            if (project == null)
                return;

            // Only the counts are compared. A rename that keeps the count leaves the old entry
            // text until RefreshSectionSelectors runs again.
            if (selector.Items.Count != project.Sections.Count)
                RefreshSectionSelectors();

            if (selector.Items.Count == 0)
            {
                selector.SelectedIndex = -1;
                return;
            }

            // Searches by section number. If no section has that number, for example after the
            // section was deleted, the first entry is selected.
            int index = project.Sections.FindIndex(section => section.Number == number);
            selector.SelectedIndex = index >= 0 && index < selector.Items.Count ? index : 0;
        }

        private void RegisterDossierFields()
        {
            // Each box is registered under the same key expression that LoadDossier and
            // SaveDossier use for its dossier property.
            dossierFields[afx.ajt.QQ()] = employerTextBox;
            dossierFields[afx.ajt.Qq()] = projectTitleTextBox;
            dossierFields[afx.ajt.QR()] = provinceTextBox;
            dossierFields[afx.ajt.Qr()] = districtTextBox;
            dossierFields[afx.ajt.QS()] = neighbourhoodTextBox;
            dossierFields[afx.ajt.Qs()] = blockTextBox;
            dossierFields[afx.ajt.QT()] = sheetTextBox;
            dossierFields[afx.ajt.Qt()] = parcelTextBox;
            dossierFields[afx.ajt.QU()] = designerNameTextBox;
            dossierFields[afx.ajt.Qu()] = designerTitleTextBox;
            dossierFields[afx.ajt.QV()] = designerRegistrationTextBox;
            dossierFields[afx.ajt.Qv()] = companyNameTextBox;
            dossierFields[afx.ajt.QW()] = reportNumberTextBox;
            dossierFields[afx.ajt.Qw()] = reportDateTextBox;
            dossierFields[afx.ajt.QX()] = soilReportCompanyTextBox;
            dossierFields[afx.ajt.Qx()] = soilReportNumberTextBox;
            dossierFields[afx.ajt.QY()] = soilReportDateTextBox;
            dossierFields[afx.ajt.Qy()] = boreholeCountTextBox;
            dossierFields[afx.ajt.QZ()] = maximumBoreholeDepthTextBox;

            // Headers are bold and the note is italic, all derived from the control's current
            // Font.
            projectHeaderLabel.Font = new Font(Font, FontStyle.Bold);
            designerHeaderLabel.Font = new Font(Font, FontStyle.Bold);
            soilReportHeaderLabel.Font = new Font(Font, FontStyle.Bold);
            projectNoteLabel.Font = new Font(Font, FontStyle.Italic);
        }

        /// <summary>
        /// Any single field change saves the whole dossier, because SaveDossier copies every
        /// registered box.
        /// </summary>
        private void OnDossierFieldChanged(object? sender, EventArgs e)
        {
            if (loading)
                return;

            // SaveDossier runs before NotifyChanged, so the model already holds the new text when
            // the dirty callback fires.
            SaveDossier();
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            // Unlike the direct markDirty calls in the building methods, this path is silent while
            // loading is true.
            if (loading)
                return;

            markDirty?.Invoke();
        }

        private void LoadDossier()
        {
            if (project == null)
                return;

            // Without this flag, setting the first box would raise TextChanged, and SaveDossier
            // would copy the other boxes, still holding old or empty text, over properties that
            // have not been loaded yet.
            loading = true;
            ProjectDossier dossier = project.Dossier;
            dossierFields[afx.ajt.QQ()].Text = dossier.Employer;
            dossierFields[afx.ajt.Qq()].Text = dossier.ProjectTitle;
            dossierFields[afx.ajt.QR()].Text = dossier.Province;
            dossierFields[afx.ajt.Qr()].Text = dossier.District;
            dossierFields[afx.ajt.QS()].Text = dossier.Neighbourhood;
            dossierFields[afx.ajt.Qs()].Text = dossier.Block;
            dossierFields[afx.ajt.QT()].Text = dossier.Sheet;
            dossierFields[afx.ajt.Qt()].Text = dossier.Parcel;
            dossierFields[afx.ajt.QU()].Text = dossier.DesignerName;
            dossierFields[afx.ajt.Qu()].Text = dossier.DesignerTitle;
            dossierFields[afx.ajt.QV()].Text = dossier.DesignerRegistration;
            dossierFields[afx.ajt.Qv()].Text = dossier.CompanyName;
            dossierFields[afx.ajt.QW()].Text = dossier.ReportNumber;
            dossierFields[afx.ajt.Qw()].Text = dossier.ReportDate;
            dossierFields[afx.ajt.QX()].Text = dossier.SoilReportCompany;
            dossierFields[afx.ajt.Qx()].Text = dossier.SoilReportNumber;
            dossierFields[afx.ajt.QY()].Text = dossier.SoilReportDate;
            // Zero or negative counts show as an empty box. SaveDossier turns empty text back into
            // 0, so zero round-trips: 0 → "" → TryParse fails → 0.
            dossierFields[afx.ajt.Qy()].Text = dossier.BoreholeCount > 0 ? dossier.BoreholeCount.ToString() : string.Empty;
            // Depth uses the same empty-for-zero rule and is formatted with the same format string
            // the grid uses for depths.
            dossierFields[afx.ajt.QZ()].Text = dossier.MaximumBoreholeDepth > 0 ? dossier.MaximumBoreholeDepth.ToString(afx.ajt.hB()) : string.Empty;
            // The flag is set back to false here, not to a saved earlier value.
            loading = false;
        }

        private void SaveDossier()
        {
            if (project == null)
                return;

            ProjectDossier dossier = project.Dossier;
            dossier.Employer = dossierFields[afx.ajt.QQ()].Text;
            dossier.ProjectTitle = dossierFields[afx.ajt.Qq()].Text;
            dossier.Province = dossierFields[afx.ajt.QR()].Text;
            dossier.District = dossierFields[afx.ajt.Qr()].Text;
            dossier.Neighbourhood = dossierFields[afx.ajt.QS()].Text;
            dossier.Block = dossierFields[afx.ajt.Qs()].Text;
            dossier.Sheet = dossierFields[afx.ajt.QT()].Text;
            dossier.Parcel = dossierFields[afx.ajt.Qt()].Text;
            dossier.DesignerName = dossierFields[afx.ajt.QU()].Text;
            dossier.DesignerTitle = dossierFields[afx.ajt.Qu()].Text;
            dossier.DesignerRegistration = dossierFields[afx.ajt.QV()].Text;
            dossier.CompanyName = dossierFields[afx.ajt.Qv()].Text;
            dossier.ReportNumber = dossierFields[afx.ajt.QW()].Text;
            dossier.ReportDate = dossierFields[afx.ajt.Qw()].Text;
            dossier.SoilReportCompany = dossierFields[afx.ajt.QX()].Text;
            dossier.SoilReportNumber = dossierFields[afx.ajt.Qx()].Text;
            dossier.SoilReportDate = dossierFields[afx.ajt.QY()].Text;
            // Text that is not a number, or is empty, is stored as 0 with no message; parsing uses
            // the current culture.
            dossier.BoreholeCount = int.TryParse(dossierFields[afx.ajt.Qy()].Text, out int holes) ? holes : 0;
            dossier.MaximumBoreholeDepth = double.TryParse(dossierFields[afx.ajt.QZ()].Text, out double depth) ? depth : 0;
        }

        /// <summary>
        /// Button and grid handlers only forward to the matching method, so they can be reused
        /// outside event wiring.
        /// </summary>
        private void OnAddBuildingClick(object? sender, EventArgs e) => AddBuilding();

        private void OnRemoveBuildingClick(object? sender, EventArgs e) => RemoveBuilding();

        private void OnBuildingSelectionChanged(object? sender, EventArgs e) => LoadBuildingEditor();

        /// <summary>
        /// Subscribes the editor controls by kind: text changes, combo selection changes, numeric
        /// value changes and the checkbox, each to its own handler.
        /// </summary>
        private void WireBuildingEditor()
        {
            WireBuildingEvents();
            buildingPhoto.Changed += OnBuildingEdited;

            foreach (Control text in new Control[] { buildingNameTextBox, buildingBlockTextBox, buildingParcelTextBox, buildingYearTextBox })
                text.TextChanged += BuildingFieldChangedA;

            foreach (ComboBox combo in new[] { buildingSystemComboBox, buildingFoundationComboBox, buildingSectionComboBox })
                combo.SelectedIndexChanged += BuildingFieldChangedB;

            foreach (NumericUpDown numeric in new[] { buildingDepthInput, buildingLevelInput, buildingAreaInput, buildingFloorCountInput, buildingDistanceInput })
                numeric.ValueChanged += BuildingFieldChangedC;

            buildingBasementCheckBox.CheckedChanged += BuildingFieldChangedD;
        }

        /// <summary>
        /// The selected grid row's Tag holds the model object itself, so edits through this
        /// property change the project's list directly.
        /// </summary>
        private NeighbouringBuilding? CurrentBuilding => buildingsGrid.CurrentRow?.Tag as NeighbouringBuilding;

        private void AddBuilding()
        {
            if (project == null)
                return;

            List<NeighbouringBuilding> buildings = project.Dossier.Buildings;
            // The next number is the highest existing number plus one, not the count plus one, so
            // numbers stay unique after removals. Example: numbers 1 and 3 give 4, not 3.
            int number = buildings.Count == 0 ? 1 : buildings.Max(building => building.Number) + 1;
            // The new building starts with the first section's number, or 1 if the project has no
            // sections.
            buildings.Add(new NeighbouringBuilding
            {
                Number = number,
                Name = $"{number}{afx.ajt.Qz()}",
                SectionNumber = project.Sections.FirstOrDefault()?.Number ?? 1
            });

            // The grid is rebuilt in list order, so the appended building is the last row; its
            // name cell (column 1) is then made current.
            RefreshBuildings();

            if (buildingsGrid.Rows.Count > 0)
                buildingsGrid.CurrentCell = buildingsGrid.Rows[buildingsGrid.Rows.Count - 1].Cells[1];

            markDirty?.Invoke();
        }

        private void RemoveBuilding()
        {
            // Does nothing when no row is selected.
            if (project == null || CurrentBuilding == null)
                return;

            // List.Remove removes the first entry that equals the selected building; the grid is
            // then rebuilt from the list.
            project.Dossier.Buildings.Remove(CurrentBuilding);
            RefreshBuildings();
            markDirty?.Invoke();
        }

        private void RefreshBuildings()
        {
            if (project == null)
                return;

            // Clearing and adding rows can raise grid events, so the flag is held while the grid
            // is rebuilt.
            loading = true;
            buildingsGrid.Rows.Clear();

            foreach (NeighbouringBuilding building in project.Dossier.Buildings)
            {
                // The cell values follow the column order: number, name, block and parcel, floors,
                // system, foundation, depth, section, distance and photo state.
                int rowIndex = buildingsGrid.Rows.Add(
                    building.Number,
                    building.Name,
                    building.Block + afx.ajt.Ba() + building.Parcel,
                    building.FloorDescription,
                    DossierText.StructuralSystem(building.StructuralSystem),
                    DossierText.Foundation(building.Foundation),
                    building.FoundationDepth.ToString(afx.ajt.hB()),
                    SectionName(building.SectionNumber),
                    building.DistanceToExcavation.ToString(afx.ajt.hB()),
                    building.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh());

                // The Tag links each row back to its model object; CurrentBuilding and
                // RefreshBuildingRow find buildings through it.
                buildingsGrid.Rows[rowIndex].Tag = building;
            }

            loading = false;
            // Called after the flag is cleared; LoadBuildingEditor raises it again for its own
            // writes.
            LoadBuildingEditor();
        }

        /// <summary>
        /// Shows the section's name, or the bare number as text when no section has that number.
        /// </summary>
        private string SectionName(int number) => project?.Sections.FirstOrDefault(section => section.Number == number)?.Name ?? number.ToString();

        private void LoadBuildingEditor()
        {
            NeighbouringBuilding? building = CurrentBuilding;
            // The editor panel is enabled only while a building row is selected.
            buildingEditorPanel.Enabled = building != null;

            if (building == null)
                return;

            // Raised so the editors' change handlers do not apply values back while they are being
            // filled.
            loading = true;
            buildingNameTextBox.Text = building.Name;
            buildingBlockTextBox.Text = building.Block;
            buildingParcelTextBox.Text = building.Parcel;
            buildingYearTextBox.Text = building.ConstructionYear;
            SelectIndex(buildingSystemComboBox, (int)building.StructuralSystem);
            SelectIndex(buildingFoundationComboBox, (int)building.Foundation);
            // A NumericUpDown throws if Value is set outside its range, so stored values are
            // clamped first. Out-of-range values are shown at the bound, and the next applied edit
            // writes the clamped value back. Example: a depth of 120 shows as 100 and is saved as
            // 100 after any edit.
            buildingDepthInput.Value = (decimal)Math.Clamp(building.FoundationDepth, 0, 100);
            buildingLevelInput.Value = (decimal)Math.Clamp(building.FoundationLevel, -100, 100);
            buildingAreaInput.Value = (decimal)Math.Clamp(building.FoundationArea, 0, 100000);
            buildingBasementCheckBox.Checked = building.HasBasement;
            // Floor count is clamped to at least 1, so a stored 0 is shown, and later saved, as 1.
            buildingFloorCountInput.Value = (decimal)Math.Clamp(building.FloorCount, 1, 60);
            // May rebuild the section selectors; RefreshSectionSelectors restores the loading flag
            // it found, so this load stays guarded.
            SelectSection(buildingSectionComboBox, building.SectionNumber);
            buildingDistanceInput.Value = (decimal)Math.Clamp(building.DistanceToExcavation, 0, 1000);
            buildingPhoto.Load(building.Photo);
            ShowBuilding(building);
            buildingFloorsLabel.Text = afx.ajt.qa() + building.FloorDescription;
            loading = false;
        }

        private void ApplyBuildingEditor()
        {
            // Returns while the editor is being filled, so filling it does not write back.
            if (loading)
                return;

            NeighbouringBuilding? building = CurrentBuilding;
            if (building == null)
                return;

            // Every field is copied on each edit, not just the one that changed.
            building.Name = buildingNameTextBox.Text;
            building.Block = buildingBlockTextBox.Text;
            building.Parcel = buildingParcelTextBox.Text;
            building.ConstructionYear = buildingYearTextBox.Text;
            // Math.Max turns "no selection" (-1) into enum value 0.
            building.StructuralSystem = (StructuralSystemType)Math.Max(0, buildingSystemComboBox.SelectedIndex);
            building.Foundation = (FoundationType)Math.Max(0, buildingFoundationComboBox.SelectedIndex);
            building.FoundationDepth = (double)buildingDepthInput.Value;
            building.FoundationLevel = (double)buildingLevelInput.Value;
            building.FoundationArea = (double)buildingAreaInput.Value;
            building.HasBasement = buildingBasementCheckBox.Checked;
            building.FloorCount = (int)buildingFloorCountInput.Value;
            // Stores the section's Number, not the combo index; see SelectedSectionNumber.
            building.SectionNumber = SelectedSectionNumber(buildingSectionComboBox);
            building.DistanceToExcavation = (double)buildingDistanceInput.Value;
            buildingPhoto.Save(building.Photo);
            ReadBuilding(building);
            buildingFloorsLabel.Text = afx.ajt.qa() + building.FloorDescription;
            // Only this row is updated rather than the whole grid rebuilt, so the current row and
            // cell stay selected.
            RefreshBuildingRow(building);
            // Called directly, not through NotifyChanged; the loading check at the top already
            // covers this path.
            markDirty?.Invoke();
        }

        /// <summary>
        /// Finds the row by reference through its Tag, updates it and stops. A building with no row
        /// changes nothing.
        /// </summary>
        private void RefreshBuildingRow(NeighbouringBuilding building)
        {
            foreach (DataGridViewRow row in buildingsGrid.Rows)
            {
                if (!ReferenceEquals(row.Tag, building))
                    continue;

                // Cells are addressed by column name; the number cell is not updated because this
                // editor does not change Number.
                row.Cells[afx.ajt.gK()].Value = building.Name;
                row.Cells[afx.ajt.Qs()].Value = building.Block + afx.ajt.Ba() + building.Parcel;
                row.Cells[afx.ajt.qB()].Value = building.FloorDescription;
                row.Cells[afx.ajt.qb()].Value = DossierText.StructuralSystem(building.StructuralSystem);
                row.Cells[afx.ajt.qC()].Value = DossierText.Foundation(building.Foundation);
                row.Cells[afx.ajt.hn()].Value = building.FoundationDepth.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qc()].Value = SectionName(building.SectionNumber);
                row.Cells[afx.ajt.qD()].Value = building.DistanceToExcavation.ToString(afx.ajt.hB());
                row.Cells[afx.ajt.qd()].Value = building.Photo.HasImage ? afx.ajt.qA() : afx.ajt.hh();
                return;
            }
        }

        /// <summary>
        /// These tab handlers forward to the road methods, in the same pattern as the building
        /// handlers.
        /// </summary>
        private void OnAddSectionContextClick(object? sender, EventArgs e) => AddRoad();

        private void OnRemoveSectionContextClick(object? sender, EventArgs e) => RemoveRoad();

        private void OnSectionContextSelectionChanged(object? sender, EventArgs e) => RefreshRoadEditor();
    }
}
