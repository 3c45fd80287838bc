/*
 * Shows the built-in soil library so the user can pick one soil. The category buttons set
 * _activeFilter, and both they and the search box call RefreshList, which rebuilds _filtered from
 * DefaultSoils as clones and rebinds the list. Selecting a row puts a read-only SoilDetailView of
 * that row into the property grid. Double-click, Ekle or Enter (through AcceptButton) clones the
 * selected row into SelectedSoil, sets DialogResult to OK and closes the form. InitializeComponent
 * has to run before any handler is attached, because it creates every control the handlers use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using static Iksa.Core.Services.EngineeringLibrary;

namespace Iksa.Ui.Dialogs;

/// <summary>
/// Zemin kütüphanesi. Solda kategoriye ve ada göre filtrelenmiş zemin listesi;
/// sağ panelde seçilen zeminin parametreleri salt okunur gösterilir.
/// Çift tıklama/Ekle ile seçilen zeminin kopyası <see cref="SelectedSoil"/> olarak döner.
/// </summary>
public sealed class SoilLibraryForm : Form
{
    private System.ComponentModel.IContainer? _components;
    private TableLayoutPanel _root;
    private SurfacePanel _leftPanel;
    private TableLayoutPanel _leftLayout;
    private Label _leftTitle;
    private FlowLayoutPanel _filterBar;
    private Button _filterAll, _filterCohesiveHard, _filterCohesiveSoft,
        _filterCohesionlessDense, _filterCohesionlessLoose, _filterRock;
    private TextBox _searchBox;
    private ListBox _list;
    private SurfacePanel _rightPanel;
    private TableLayoutPanel _rightLayout;
    private Label _rightTitle;
    private PropertyGrid _grid;
    private FlowLayoutPanel _buttons;
    private Button _okButton, _cancelButton;

    /// <summary>
    /// Null means every category is listed. Only SetFilter changes this field, and both
    /// HighlightFilter and RefreshList read it.
    /// </summary>
    private SoilCategory? _activeFilter;
    /// <summary>
    /// This is the list's current data source: clones of the matching library soils, replaced as a
    /// whole on each refresh.
    /// </summary>
    private List<SoilLayer> _filtered = new();

    public SoilLibraryForm()
    {
        // The control fields are null until this runs, so the event wiring below depends on this
        // call coming first.
        InitializeComponent();
        // This replaces the title set in InitializeComponent with one that includes the library
        // count.
        Text = $"Zemin Kütüphanesi ({DefaultSoils.Count} hazır zemin)";
        // Null means no category filter.
        _filterAll.Click += (_, _) => { SetFilter(null); };
        _filterCohesiveHard.Click += (_, _) => { SetFilter(SoilCategory.CohesiveHard); };
        _filterCohesiveSoft.Click += (_, _) => { SetFilter(SoilCategory.CohesiveSoft); };
        _filterCohesionlessDense.Click += (_, _) => { SetFilter(SoilCategory.CohesionlessDense); };
        _filterCohesionlessLoose.Click += (_, _) => { SetFilter(SoilCategory.CohesionlessLoose); };
        _filterRock.Click += (_, _) => { SetFilter(SoilCategory.Rock); };
        // Each keystroke rebuilds and rebinds the list, so the selection jumps back to the first
        // matching row.
        _searchBox.TextChanged += (_, _) => RefreshList();
        _list.SelectedIndexChanged += (_, _) => UpdateGrid();
        _list.DoubleClick += (_, _) => AcceptSelection();
        _okButton.Click += (_, _) => AcceptSelection();
        _cancelButton.Click += (_, _) => Close();
        RefreshList();
        DilUygulayici.Uygula(this);
    }

    /// <summary>
    /// Stays null unless a soil is accepted. Closing with İptal leaves it unset.
    /// </summary>
    public SoilLayer? SelectedSoil { get; private set; }

    /// <summary>
    /// The field is assigned before both calls because each of them reads _activeFilter.
    /// </summary>
    private void SetFilter(SoilCategory? category)
    {
        _activeFilter = category;
        HighlightFilter();
        RefreshList();
    }

    private void HighlightFilter()
    {
        foreach (Control control in _filterBar.Controls)
        {
            if (control is Button button)
            {
                // Tag holds the boxed category or null. A null Tag casts to a null SoilCategory?,
                // which is how "Tümü" matches the unfiltered state.
                bool active = (SoilCategory?)button.Tag == _activeFilter;
                // A new Font is built from the current one with the style replaced rather than
                // combined, so repeated clicks cannot stack bold on a button.
                button.Font = new Font(button.Font, active ? FontStyle.Bold : FontStyle.Regular);
            }
        }
    }

    private void RefreshList()
    {
        // Trimming keeps stray spaces from blocking matches, and a blank search applies no name
        // filter. The two Where clauses combine as AND: with the Rock filter and the text "kum", a
        // soil must be classed Rock by CategoryOf and also contain "kum" in its name.
        string search = _searchBox.Text.Trim();
        // Category comes from CategoryOf on the soil name, not from a stored field.
        _filtered = DefaultSoils
            .Where(soil => !_activeFilter.HasValue || CategoryOf(soil.Name) == _activeFilter.Value)
            .Where(soil => string.IsNullOrWhiteSpace(search) ||
                           soil.Name.Contains(search, StringComparison.CurrentCultureIgnoreCase))
            .Select(CloneSoil)
            .ToList();
        // Clearing the data source first drops the old binding, so the new list is bound from
        // scratch. DisplayMember is set again afterwards for the fresh binding.
        _list.DataSource = null;
        _list.DataSource = _filtered;
        _list.DisplayMember = nameof(SoilLayer.Name);
        // Selecting the first row raises SelectedIndexChanged, which refreshes the grid for it.
        if (_list.Items.Count > 0)
        {
            // When nothing matches, no row is selected here, and AcceptSelection then shows its
            // message instead of returning a soil.
            _list.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// When nothing is selected the grid is cleared.
    /// </summary>
    private void UpdateGrid()
    {
        // Property grid'e SoilLayer'ın kendisi yerine yalnızca okunan alanları
        // içeren küçük bir görünüm modeli veriliyor.
        _grid.SelectedObject = _list.SelectedItem is SoilLayer soil ? new SoilDetailView(soil) : null;
    }

    /// <summary>
    /// The same path serves double-click, Ekle and Enter, so each of them either returns a soil or
    /// leaves the dialog open with a message.
    /// </summary>
    private void AcceptSelection()
    {
        // Double-click and the Enter key (AcceptButton) can both arrive with no row selected.
        if (_list.SelectedItem is not SoilLayer soil)
        {
            // The box is modal to this form, and after the return the dialog stays open so the
            // user can pick a row.
            MessageBox.Show(this, "Listeden bir zemin seçin.", "Seçim Yok",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The selection is cloned again, so the caller's soil is independent of the item still
        // bound to the list.
        SelectedSoil = CloneSoil(soil);
        // DialogResult must be OK before Close so the caller can tell acceptance from cancel.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Only the component container is disposed here; the child controls belong to the form's
    /// Controls collection and are handled by the base Form disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && _components != null)
        {
            _components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended on each container while it is built and resumed innermost first. The
    /// root grid splits 42/58 between the list and details panels, and its bottom row is a fixed 54
    /// px with the buttons spanning both columns. The left column stacks the title, filter bar,
    /// search box and list, with the list taking the remaining height. Because the button bar flows
    /// right to left, Ekle, which is added first, sits at the far right.
    /// </summary>
    private void InitializeComponent()
    {
        _components = new System.ComponentModel.Container();
        _root = new TableLayoutPanel();
        _leftPanel = new SurfacePanel();
        _leftLayout = new TableLayoutPanel();
        _leftTitle = new Label();
        _filterBar = new FlowLayoutPanel();
        _filterAll = new Button();
        _filterCohesiveHard = new Button();
        _filterCohesiveSoft = new Button();
        _filterCohesionlessDense = new Button();
        _filterCohesionlessLoose = new Button();
        _filterRock = new Button();
        _searchBox = new TextBox();
        _list = new ListBox();
        _rightPanel = new SurfacePanel();
        _rightLayout = new TableLayoutPanel();
        _rightTitle = new Label();
        _grid = new PropertyGrid();
        _buttons = new FlowLayoutPanel();
        _okButton = new Button();
        _cancelButton = new Button();
        _root.SuspendLayout();
        _leftPanel.SuspendLayout();
        _leftLayout.SuspendLayout();
        _rightPanel.SuspendLayout();
        _rightLayout.SuspendLayout();
        _buttons.SuspendLayout();
        SuspendLayout();

        // root
        _root.Dock = DockStyle.Fill;
        _root.ColumnCount = 2;
        _root.RowCount = 2;
        _root.Padding = new Padding(12);
        _root.Location = new Point(0, 0);
        _root.Size = new Size(964, 601);
        _root.Name = "root";
        _root.TabIndex = 0;
        _root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42f));
        _root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58f));
        _root.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _root.RowStyles.Add(new RowStyle(SizeType.Absolute, 54f));
        _root.Controls.Add(_leftPanel, 0, 0);
        _root.Controls.Add(_rightPanel, 1, 0);
        _root.Controls.Add(_buttons, 0, 1);

        // leftPanel
        _leftPanel.Dock = DockStyle.Fill;
        _leftPanel.Padding = new Padding(10);
        _leftPanel.Location = new Point(15, 15);
        _leftPanel.Size = new Size(390, 536);
        _leftPanel.Name = "leftPanel";
        _leftPanel.TabIndex = 0;
        _leftPanel.Controls.Add(_leftLayout);

        // leftLayout
        _leftLayout.Dock = DockStyle.Fill;
        _leftLayout.RowCount = 4;
        _leftLayout.ColumnCount = 1;
        _leftLayout.Location = new Point(10, 10);
        _leftLayout.Size = new Size(370, 516);
        _leftLayout.Name = "leftLayout";
        _leftLayout.TabIndex = 0;
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36f));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _leftLayout.Controls.Add(_leftTitle, 0, 0);
        _leftLayout.Controls.Add(_filterBar, 0, 1);
        _leftLayout.Controls.Add(_searchBox, 0, 2);
        _leftLayout.Controls.Add(_list, 0, 3);

        // leftTitle
        _leftTitle.Text = "Hazır zeminler";
        _leftTitle.AutoSize = true;
        _leftTitle.Font = new Font("Segoe UI Semibold", 11f);
        _leftTitle.ForeColor = Color.FromArgb(22, 67, 97);
        _leftTitle.Margin = new Padding(4, 6, 4, 8);
        _leftTitle.Location = new Point(4, 6);
        _leftTitle.Size = new Size(118, 20);
        _leftTitle.Name = "leftTitle";
        _leftTitle.TabIndex = 0;

        // filterBar
        _filterBar.Dock = DockStyle.Fill;
        _filterBar.FlowDirection = FlowDirection.LeftToRight;
        _filterBar.WrapContents = false;
        _filterBar.AutoScroll = true;
        _filterBar.Margin = new Padding(0);
        _filterBar.Location = new Point(0, 32);
        _filterBar.Size = new Size(370, 34);
        _filterBar.Name = "filterBar";
        _filterBar.TabIndex = 1;
        _filterBar.Controls.Add(_filterAll);
        _filterBar.Controls.Add(_filterCohesiveHard);
        _filterBar.Controls.Add(_filterCohesiveSoft);
        _filterBar.Controls.Add(_filterCohesionlessDense);
        _filterBar.Controls.Add(_filterCohesionlessLoose);
        _filterBar.Controls.Add(_filterRock);

        ConfigureFilterButton(_filterAll, "filterAll", "Tümü", null);
        ConfigureFilterButton(_filterCohesiveHard, "filterCohesiveHard", "Sert kohezyonlu", SoilCategory.CohesiveHard);
        ConfigureFilterButton(_filterCohesiveSoft, "filterCohesiveSoft", "Yumuşak kohezyonlu", SoilCategory.CohesiveSoft);
        ConfigureFilterButton(_filterCohesionlessDense, "filterCohesionlessDense", "Sıkı kohezyonsuz", SoilCategory.CohesionlessDense);
        ConfigureFilterButton(_filterCohesionlessLoose, "filterCohesionlessLoose", "Gevşek kohezyonsuz", SoilCategory.CohesionlessLoose);
        ConfigureFilterButton(_filterRock, "filterRock", "Kaya", SoilCategory.Rock);

        // searchBox
        _searchBox.PlaceholderText = "Zemin adıyla ara...";
        _searchBox.Dock = DockStyle.Fill;
        _searchBox.Location = new Point(3, 69);
        _searchBox.Size = new Size(364, 23);
        _searchBox.Name = "searchBox";
        _searchBox.TabIndex = 2;

        // list
        _list.Dock = DockStyle.Fill;
        _list.BorderStyle = BorderStyle.FixedSingle;
        _list.Font = new Font("Segoe UI", 9.5f);
        _list.Location = new Point(3, 105);
        _list.Size = new Size(364, 408);
        _list.Name = "list";
        _list.TabIndex = 3;

        // rightPanel
        _rightPanel.Dock = DockStyle.Fill;
        _rightPanel.Padding = new Padding(10);
        _rightPanel.Location = new Point(411, 15);
        _rightPanel.Size = new Size(539, 536);
        _rightPanel.Name = "rightPanel";
        _rightPanel.TabIndex = 1;
        _rightPanel.Controls.Add(_rightLayout);

        // rightLayout
        _rightLayout.Dock = DockStyle.Fill;
        _rightLayout.RowCount = 2;
        _rightLayout.ColumnCount = 1;
        _rightLayout.Location = new Point(10, 10);
        _rightLayout.Size = new Size(519, 516);
        _rightLayout.Name = "rightLayout";
        _rightLayout.TabIndex = 0;
        _rightLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36f));
        _rightLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _rightLayout.Controls.Add(_rightTitle, 0, 0);
        _rightLayout.Controls.Add(_grid, 0, 1);

        // rightTitle
        _rightTitle.Text = "Seçilen zeminin parametreleri";
        _rightTitle.AutoSize = true;
        _rightTitle.Font = new Font("Segoe UI Semibold", 11f);
        _rightTitle.ForeColor = Color.FromArgb(22, 67, 97);
        _rightTitle.Margin = new Padding(4, 6, 4, 8);
        _rightTitle.Location = new Point(4, 6);
        _rightTitle.Size = new Size(225, 20);
        _rightTitle.Name = "rightTitle";
        _rightTitle.TabIndex = 0;

        // grid
        _grid.Dock = DockStyle.Fill;
        _grid.HelpVisible = true;
        _grid.ToolbarVisible = false;
        _grid.PropertySort = PropertySort.Categorized;
        _grid.Location = new Point(3, 39);
        _grid.Size = new Size(513, 474);
        _grid.Name = "grid";
        _grid.TabIndex = 1;

        // buttons
        _buttons.Dock = DockStyle.Fill;
        _buttons.FlowDirection = FlowDirection.RightToLeft;
        _buttons.WrapContents = false;
        _buttons.Padding = new Padding(4);
        _buttons.Location = new Point(15, 557);
        _buttons.Size = new Size(935, 48);
        _buttons.Name = "buttons";
        _buttons.TabIndex = 2;
        _root.SetColumnSpan(_buttons, 2);
        _buttons.Controls.Add(_okButton);
        _buttons.Controls.Add(_cancelButton);

        // okButton
        _okButton.Text = "Ekle";
        _okButton.AutoSize = true;
        _okButton.MinimumSize = new Size(112, 34);
        _okButton.FlatStyle = FlatStyle.Flat;
        _okButton.BackColor = Color.FromArgb(31, 92, 132);
        _okButton.ForeColor = Color.White;
        _okButton.Padding = new Padding(10, 2, 10, 2);
        _okButton.Cursor = Cursors.Hand;
        _okButton.Margin = new Padding(4);
        _okButton.Location = new Point(838, 7);
        _okButton.Size = new Size(112, 34);
        _okButton.Name = "okButton";
        _okButton.TabIndex = 0;
        _okButton.FlatAppearance.BorderColor = Color.FromArgb(31, 92, 132);
        _okButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(22, 67, 97);

        // cancelButton
        _cancelButton.Text = "İptal";
        _cancelButton.AutoSize = true;
        _cancelButton.MinimumSize = new Size(112, 34);
        _cancelButton.FlatStyle = FlatStyle.Flat;
        _cancelButton.BackColor = Color.White;
        _cancelButton.ForeColor = Color.FromArgb(31, 43, 55);
        _cancelButton.Padding = new Padding(10, 2, 10, 2);
        _cancelButton.Cursor = Cursors.Hand;
        _cancelButton.Margin = new Padding(4);
        _cancelButton.Location = new Point(718, 7);
        _cancelButton.Size = new Size(112, 34);
        _cancelButton.Name = "cancelButton";
        _cancelButton.TabIndex = 1;
        _cancelButton.FlatAppearance.BorderColor = Color.FromArgb(215, 222, 231);
        _cancelButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 241, 246);

        // SoilLibraryForm
        Font = new Font("Segoe UI", 9.5f);
        BackColor = Color.FromArgb(241, 244, 248);
        ForeColor = Color.FromArgb(31, 43, 55);
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Zemin Kütüphanesi";
        Size = new Size(980, 640);
        MinimumSize = new Size(820, 520);
        ShowInTaskbar = false;
        AcceptButton = _okButton;
        CancelButton = _cancelButton;
        Controls.Add(_root);
        Name = "SoilLibraryForm";

        _buttons.ResumeLayout(false);
        _buttons.PerformLayout();
        _rightLayout.ResumeLayout(false);
        _rightLayout.PerformLayout();
        _rightPanel.ResumeLayout(false);
        _rightPanel.PerformLayout();
        _leftLayout.ResumeLayout(false);
        _leftLayout.PerformLayout();
        _leftPanel.ResumeLayout(false);
        _leftPanel.PerformLayout();
        _root.ResumeLayout(false);
        _root.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// All six filter buttons share this styling; "Tümü" is the only one given a null category.
    /// </summary>
    private static void ConfigureFilterButton(Button button, string name, string text, SoilCategory? category)
    {
        button.Text = text;
        // With AutoSize off, MinimumSize 112×34 still takes precedence over the 62×26 Size, so
        // each filter button is at least 112 wide.
        button.AutoSize = false;
        button.MinimumSize = new Size(112, 34);
        button.FlatStyle = FlatStyle.Flat;
        button.BackColor = Color.White;
        button.ForeColor = Color.FromArgb(31, 43, 55);
        button.Padding = new Padding(10, 2, 10, 2);
        button.Cursor = Cursors.Hand;
        // With the 112 px minimum width and this 4 px right margin, each button takes 116 px, so
        // six of them need 696 px. That is wider than the 370 px bar, which does not wrap, so its
        // AutoScroll lets the user scroll sideways.
        button.Margin = new Padding(0, 2, 4, 2);
        button.Size = new Size(62, 26);
        button.Name = name;
        // HighlightFilter reads this Tag to find the active button.
        button.Tag = category;
        button.FlatAppearance.BorderColor = Color.FromArgb(215, 222, 231);
        button.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 241, 246);
    }

    /// <summary>
    /// Property grid'de seçilen zeminin parametrelerini salt okunur gösteren görünüm modeli.
    /// </summary>
    private sealed class SoilDetailView
    {
        /// <summary>
        /// This holds a reference to the clone bound in the list, not a copy, so each getter reads
        /// that soil's current values. The Category attributes group the rows because the grid
        /// sorts by category.
        /// </summary>
        private readonly SoilLayer _soil;
        /// <summary>
        /// Only getters are exposed, so the property grid cannot write back to the soil.
        /// </summary>
        public SoilDetailView(SoilLayer soil) { _soil = soil; }

        [System.ComponentModel.Category("Genel")]
        [System.ComponentModel.DisplayName("Zemin adı")]
        public string Name => _soil.Name;

        [System.ComponentModel.Category("Genel")]
        [System.ComponentModel.DisplayName("Başlangıç analiz durumu")]
        public string Stress => _soil.StressState == StressState.Drained ? "Drenajlı (c', φ')" : "Drenajsız (Cu)";

        [System.ComponentModel.Category("Birim hacim ağırlık")]
        [System.ComponentModel.DisplayName("Doğal γ (kN/m³)")]
        public double NaturalUnitWeight => _soil.NaturalUnitWeight;

        [System.ComponentModel.Category("Birim hacim ağırlık")]
        [System.ComponentModel.DisplayName("Doygun γsat (kN/m³)")]
        public double SaturatedUnitWeight => _soil.SaturatedUnitWeight;

        [System.ComponentModel.Category("Dayanım")]
        [System.ComponentModel.DisplayName("φ′ (°)")]
        public double FrictionAngle => _soil.FrictionAngle;

        [System.ComponentModel.Category("Dayanım")]
        [System.ComponentModel.DisplayName("c′ (kN/m²)")]
        public double EffectiveCohesion => _soil.EffectiveCohesion;

        /// <summary>
        /// This is shown whatever the stress state, so drained soils also list their Cu value.
        /// </summary>
        [System.ComponentModel.Category("Dayanım")]
        [System.ComponentModel.DisplayName("Cu (kN/m²)")]
        public double Cu => _soil.UndrainedShearStrength;

        [System.ComponentModel.Category("Arayüz")]
        [System.ComponentModel.DisplayName("δ (°)")]
        public double WallFrictionAngle => _soil.WallFrictionAngle;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("K₀")]
        public double K0 => _soil.K0;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("OCR")]
        public double Ocr => _soil.Ocr;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("Eoed (kN/m²)")]
        public double Eoed => _soil.OedometricModulus;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("Eu/Eoed katsayısı (drenajsız)")]
        public double EuEoedFactor => _soil.UndrainedModulusFactor;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("Es′ (kN/m²)")]
        public double EsPrime => _soil.YoungModulus;

        [System.ComponentModel.Category("Gerilme ve rijitlik")]
        [System.ComponentModel.DisplayName("Poisson ν")]
        public double Poisson => _soil.PoissonRatio;
    }
}
