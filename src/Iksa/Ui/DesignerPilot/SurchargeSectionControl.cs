/*
 * Edits the surcharges of the project's active section in four grids, one per shape, each with its
 * own add and remove buttons and illustration. Bind stores the project and a change callback, then
 * Reload rebuilds every grid from the model list. Cell edits go through SyncRow back into the
 * model object tagged on the row. Add and remove change the model list, rebuild all grids, then
 * report the change. Order matters: InitializeComponent creates the controls, ConfigureGrids adds
 * the columns, and only then can Bind load rows. Resizing spreads the four groups across the width
 * when there is room.
 */
using Iksa.Core.Domain;
using Iksa.Ui.DesignerPilot;

namespace Iksa.Ui.DesignerPilot;

public sealed class SurchargeSectionControl : UserControl
{
    /// <summary>
    /// This stays unset until Bind. Adding, removing or reloading before then fails.
    /// </summary>
    private ProjectModel _project = null!;
    /// <summary>
    /// The change callback is supplied by Bind. Until then it is null, and MarkDirty does nothing.
    /// </summary>
    private Action? _markDirty;
    /// <summary>
    /// This only stops MarkDirty. SyncRow still runs for any cell events raised while the grids are
    /// being filled.
    /// </summary>
    private bool _suppressEvents;

    private System.ComponentModel.IContainer? components;
    private GroupBox _uniformGroup;
    private SurchargeIllustrationControl _uniformIllustration;
    private Button _addUniformButton;
    private Button _removeUniformButton;
    private DataGridView _uniformGrid;
    private GroupBox _strideGroup;
    private SurchargeIllustrationControl _strideIllustration;
    private Button _addStrideButton;
    private Button _removeStrideButton;
    private DataGridView _strideGrid;
    private GroupBox _triangleGroup;
    private SurchargeIllustrationControl _triangleIllustration;
    private Button _addTriangleButton;
    private Button _removeTriangleButton;
    private DataGridView _triangleGrid;
    private GroupBox _trapezoidGroup;
    private SurchargeIllustrationControl _trapezoidIllustration;
    private Button _addTrapezoidButton;
    private Button _removeTrapezoidButton;
    private DataGridView _trapezoidGrid;

    /// <summary>
    /// ConfigureGrids must run after InitializeComponent, because the grids are created there. The
    /// columns must exist before any Reload adds rows. _project stays unset here, so a caller using
    /// this constructor must call Bind before any button or edit touches the model.
    /// </summary>
    public SurchargeSectionControl()
    {
        this.InitializeComponent();
        this.ConfigureGrids();
    }

    /// <summary>
    /// This is the same as the parameterless constructor followed by Bind.
    /// </summary>
    public SurchargeSectionControl(ProjectModel project, Action markDirty)
        : this()
    {
        this.Bind(project, markDirty);
    }

    /// <summary>
    /// Reload runs with MarkDirty suppressed, so binding alone never marks the project changed.
    /// </summary>
    public void Bind(ProjectModel project, Action markDirty)
    {
        _project = project;
        _markDirty = markDirty;
        Theme.CommitCheckAndComboImmediately(_uniformGrid);
        Theme.CommitCheckAndComboImmediately(_strideGrid);
        Theme.CommitCheckAndComboImmediately(_triangleGrid);
        Theme.CommitCheckAndComboImmediately(_trapezoidGrid);
        // Reload comes last so that it reads the newly stored project.
        this.Reload();
    }

    /// <summary>
    /// Only OnResize calls this, so the groups move only when the control's size changes.
    /// </summary>
    private void LayoutSections()
    {
        // The 24 is the 12-pixel margin on each side. The scrollbar width is reserved even when no
        // scrollbar is shown.
        int width = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;

        // Below the threshold nothing is moved. The groups keep whatever positions and widths they
        // last had, and that is the designer layout only if no wider resize came first.
        if (width < 900)
        {
            return; // not enough room – keep the designer-provided layout
        }

        var sections = new[] { _uniformGroup, _strideGroup, _triangleGroup, _trapezoidGroup };
        // The weights pair with the sections by index, so both arrays must keep the same length
        // and order.
        double[] weights = { 4, 7, 6, 6 };
        double total = weights.Sum();

        int gap = 12;
        // Weights 4:7:6:6 share the width left after the three 12-pixel gaps. With width 1150,
        // 1114 pixels are split.
        int remaining = width - (gap * (sections.Length - 1));
        // The first section starts at the same 12-pixel outer margin the designer uses.
        int left = 12;

        for (int i = 0; i < sections.Length; i++)
        {
            // The last section takes whatever width is left, so truncation in the others never
            // leaves a gap. With width 1150, the first three get 193, 339 and 290, and the last
            // gets 292, so its right edge sits at 12 + 1150.
            int sectionWidth = i == sections.Length - 1
                ? 12 + width - left
                : (int)(remaining * weights[i] / total);

            // Only Left and Width change. Top and Height keep their designer values.
            sections[i].Left = left;
            sections[i].Width = sectionWidth;
            // LayoutContent reads section.Width, so it must run after the width is set.
            LayoutContent(sections[i]);

            // Each section starts one gap after the previous one ends. With width 1150, lefts are
            // 12, 217, 568 and 870.
            left += sectionWidth + gap;
        }
    }

    /// <summary>
    /// Only grids and buttons are repositioned. The illustration keeps its designer position. With
    /// a section 339 wide, the grid becomes 319 wide at left 10, and the 182-wide buttons move to
    /// left 147.
    /// </summary>
    private static void LayoutContent(Control section)
    {
        foreach (Control child in section.Controls)
        {
            switch (child)
            {
                case DataGridView grid:
                    // This overrides the designer's left of 16 once the width-based layout
                    // applies.
                    grid.Left = 10;
                    // The grid never gets narrower than 120 pixels, even in a very narrow section.
                    grid.Width = Math.Max(120, section.Width - 20);
                    break;
                case Button button:
                    // Buttons stay right-aligned 10 pixels from the edge but never move left of
                    // 10.
                    button.Left = Math.Max(10, section.Width - 10 - button.Width);
                    break;
            }
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        this.LayoutSections();
    }

    /// <summary>
    /// Clearing first replaces any columns already present, so calling this again does not
    /// duplicate them. Columns.Add with a name and a header creates text columns. The check columns
    /// are created explicitly so their cell values are bools, which SyncRow reads with "as bool?".
    /// </summary>
    private void ConfigureGrids()
    {
        _uniformGrid.Columns.Clear();
        // Column names are the keys SyncRow looks up. The triangle and trapezoid grids reuse the
        // Grid_Load name under other headers, so their edits still land in Load.
        _uniformGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_No, Iksa.Core.Localization.Strings.Grid_No2);
        _uniformGrid.Columns.Add(Iksa.Core.Localization.Strings.Column_Name, Iksa.Core.Localization.Strings.Grid_Name);
        _uniformGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Load, Iksa.Core.Localization.Strings.Grid_Load2);
        _uniformGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = Iksa.Core.Localization.Strings.Columns_Enabled, HeaderText = Iksa.Core.Localization.Strings.Grid_Enabled });

        _strideGrid.Columns.Clear();
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_No, Iksa.Core.Localization.Strings.Grid_No2);
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Column_Name, Iksa.Core.Localization.Strings.Grid_Name);
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Distance, Iksa.Core.Localization.Strings.Grid_Distance2);
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Width, Iksa.Core.Localization.Strings.Grid_Width2);
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Load, Iksa.Core.Localization.Strings.Grid_Load2);
        _strideGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Depth, Iksa.Core.Localization.Strings.Grid_Depth2);
        _strideGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = Iksa.Core.Localization.Strings.Columns_Building, HeaderText = Iksa.Core.Localization.Strings.Grid_Building });
        _strideGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = Iksa.Core.Localization.Strings.Columns_Enabled, HeaderText = Iksa.Core.Localization.Strings.Grid_Enabled });

        _triangleGrid.Columns.Clear();
        _triangleGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_No, Iksa.Core.Localization.Strings.Grid_No2);
        _triangleGrid.Columns.Add(Iksa.Core.Localization.Strings.Column_Name, Iksa.Core.Localization.Strings.Grid_Name);
        _triangleGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Distance, Iksa.Core.Localization.Strings.Grid_Distance2);
        _triangleGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Load, Iksa.Core.Localization.Strings.Grid_MaxLoad);
        _triangleGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Depth, Iksa.Core.Localization.Strings.Grid_Depth2);
        _triangleGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = Iksa.Core.Localization.Strings.Columns_Enabled, HeaderText = Iksa.Core.Localization.Strings.Grid_Enabled });

        _trapezoidGrid.Columns.Clear();
        _trapezoidGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_No, Iksa.Core.Localization.Strings.Grid_No2);
        _trapezoidGrid.Columns.Add(Iksa.Core.Localization.Strings.Column_Name, Iksa.Core.Localization.Strings.Grid_Name);
        _trapezoidGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Distance, Iksa.Core.Localization.Strings.Grid_Distance2);
        _trapezoidGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Load, Iksa.Core.Localization.Strings.Grid_TrapezoidLoad);
        _trapezoidGrid.Columns.Add(Iksa.Core.Localization.Strings.Grid_Depth, Iksa.Core.Localization.Strings.Grid_Depth2);
        _trapezoidGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = Iksa.Core.Localization.Strings.Columns_Enabled, HeaderText = Iksa.Core.Localization.Strings.Grid_Enabled });

        GridHeaderHelper.ApplyTwoLineHeaders(_uniformGrid, _strideGrid, _triangleGrid, _trapezoidGrid);
    }

    private void OnAddUniform(object? sender, EventArgs e) => this.AddSurcharge(SurchargeType.Uniform);
    private void OnAddStride(object? sender, EventArgs e) => this.AddSurcharge(SurchargeType.Stride);
    private void OnAddTriangle(object? sender, EventArgs e) => this.AddSurcharge(SurchargeType.Triangle);
    private void OnAddTrapezoid(object? sender, EventArgs e) => this.AddSurcharge(SurchargeType.Trapezoid);

    /// <summary>
    /// The new model gets a load of 10 and, for a stride, a width of 2. All other fields keep their
    /// defaults, so distance and depth start at 0 until edited.
    /// </summary>
    private void AddSurcharge(SurchargeType type)
    {
        var project = _project;
        // Numbers are shared across all four shapes in the section, not kept per grid. The next
        // one is the highest number plus one, so numbers freed by removal are not reused. With
        // existing numbers 1, 2 and 5, the next surcharge gets 6.
        int nextNo = project.ActiveSection.Surcharges.Count == 0
            ? 1
            : project.ActiveSection.Surcharges.Max(s => s.Number) + 1;
        // The model is added to the list before Reload, so the rebuilt grid already shows the new
        // row. That row's values come from the model, not from any grid input.
        project.ActiveSection.Surcharges.Add(new SurchargeModel
        {
            Number = nextNo,
            Type = type,
            Load = 10,
            Width = type == SurchargeType.Stride ? 2 : 0
        });
        // Reload finishes before MarkDirty, so the suppression flag is already cleared and the
        // change is reported.
        this.Reload();
        this.MarkDirty();
    }

    private void OnRemoveUniform(object? sender, EventArgs e) => this.RemoveSelected(_uniformGrid);
    private void OnRemoveStride(object? sender, EventArgs e) => this.RemoveSelected(_strideGrid);
    private void OnRemoveTriangle(object? sender, EventArgs e) => this.RemoveSelected(_triangleGrid);
    private void OnRemoveTrapezoid(object? sender, EventArgs e) => this.RemoveSelected(_trapezoidGrid);

    /// <summary>
    /// This acts on the grid's current row. With several rows selected, only the current one is
    /// removed.
    /// </summary>
    private void RemoveSelected(DataGridView grid)
    {
        // With no current row, nothing is removed and the project is not marked changed.
        if (grid.CurrentRow?.Tag is SurchargeModel model)
        {
            // The removed model is the same object LoadGrids tagged on the row. Reload then
            // rebuilds all four grids, not just this one.
            _project.ActiveSection.Surcharges.Remove(model);
            this.Reload();
            this.MarkDirty();
        }
    }

    /// <summary>
    /// These handlers are wired to CellValueChanged in InitializeComponent, and each passes its own
    /// grid so SyncRow can check which columns exist.
    /// </summary>
    private void OnUniformCellChanged(object? sender, DataGridViewCellEventArgs e) => this.SyncRow(_uniformGrid, e.RowIndex);
    private void OnStrideCellChanged(object? sender, DataGridViewCellEventArgs e) => this.SyncRow(_strideGrid, e.RowIndex);
    private void OnTriangleCellChanged(object? sender, DataGridViewCellEventArgs e) => this.SyncRow(_triangleGrid, e.RowIndex);
    private void OnTrapezoidCellChanged(object? sender, DataGridViewCellEventArgs e) => this.SyncRow(_trapezoidGrid, e.RowIndex);

    /// <summary>
    /// Every edit re-reads every cell of the row into the model, not just the cell that changed. A
    /// cell holding text that does not parse resets its field to 0 whenever any cell in that row is
    /// edited later.
    /// </summary>
    private void SyncRow(DataGridView grid, int rowIndex)
    {
        // Row index -1 is a header change. Rows without a model Tag are ignored.
        if (rowIndex < 0 || grid.Rows[rowIndex].Tag is not SurchargeModel model)
        {
            return;
        }

        var row = grid.Rows[rowIndex];
        // An empty name cell keeps the previous name instead of clearing it.
        model.Name = row.Cells[Iksa.Core.Localization.Strings.Column_Name].Value?.ToString() ?? model.Name;

        // A field is written only when its grid has that column. Uniform rows leave distance,
        // width and depth untouched, and only stride rows update width.
        if (grid.Columns.Contains(Iksa.Core.Localization.Strings.Grid_Distance))
        {
            model.DistanceFromWall = ParseDouble(Iksa.Core.Localization.Strings.Grid_Distance, grid, row);
        }

        if (grid.Columns.Contains(Iksa.Core.Localization.Strings.Grid_Width))
        {
            model.Width = ParseDouble(Iksa.Core.Localization.Strings.Grid_Width, grid, row);
        }

        // Every grid has a column named Grid_Load, so this runs unchecked. For triangle and
        // trapezoid rows the value shown under the max-load or trapezoid-load header lands here.
        model.Load = ParseDouble(Iksa.Core.Localization.Strings.Grid_Load, grid, row);

        if (grid.Columns.Contains(Iksa.Core.Localization.Strings.Grid_Depth))
        {
            // Negative depths are clamped to zero. An entry of -1.5 stores 0 in the model, and 0
            // is then written back to the cell.
            double depth = Math.Max(0, ParseDouble(Iksa.Core.Localization.Strings.Grid_Depth, grid, row));
            model.DepthFromTop = depth;
            // Writing the clamped depth back raises CellValueChanged again, so SyncRow runs a
            // second time. That pass reads the already-clamped value, skips this branch and stops,
            // but MarkDirty is called twice for one edit.
            if (row.Cells[Iksa.Core.Localization.Strings.Grid_Depth].Value is not null &&
                Math.Abs(ParseDouble(Iksa.Core.Localization.Strings.Grid_Depth, grid, row) - depth) > 1e-9)
            {
                row.Cells[Iksa.Core.Localization.Strings.Grid_Depth].Value = depth;
            }
        }

        // An empty check cell counts as enabled.
        model.Active = row.Cells[Iksa.Core.Localization.Strings.Columns_Enabled].Value as bool? ?? true;
        // This is true only for a stride row with the building box ticked. Every other shape is
        // forced to false.
        model.IsBuilding = grid.Columns.Contains(Iksa.Core.Localization.Strings.Columns_Building)
            && model.Type == SurchargeType.Stride
            && (row.Cells[Iksa.Core.Localization.Strings.Columns_Building].Value as bool?) == true;

        // This runs during Reload too, but the suppression flag stops it there.
        this.MarkDirty();
    }

    /// <summary>
    /// This is the single place the change callback is invoked. All add, remove and edit paths go
    /// through it, so suppression applies to each of them.
    /// </summary>
    private void MarkDirty()
    {
        if (_suppressEvents)
        {
            return;
        }

        _markDirty?.Invoke();
    }

    /// <summary>
    /// This is public, so the owner can rebuild the grids after changing the model elsewhere
    /// without the change being reported back.
    /// </summary>
    public void Reload()
    {
        _suppressEvents = true;
        try
        {
            this.LoadGrids();
        }
        finally
        {
            // Reset in finally so that a failed load does not leave every later edit unable to
            // mark the project changed.
            _suppressEvents = false;
        }
    }

    /// <summary>
    /// Rows are added in the order of the model list, so grid order follows that list, not the
    /// surcharge number.
    /// </summary>
    private void LoadGrids()
    {
        // Clearing every grid drops the current row, so selection does not survive an add, a
        // remove or a Bind.
        _uniformGrid.Rows.Clear();
        _strideGrid.Rows.Clear();
        _triangleGrid.Rows.Clear();
        _trapezoidGrid.Rows.Clear();

        // The values passed for each shape must follow the column order set in ConfigureGrids. A
        // type outside these four gets no row.
        foreach (var surcharge in _project.ActiveSection.Surcharges)
        {
            switch (surcharge.Type)
            {
                case SurchargeType.Uniform:
                    AddRow(_uniformGrid, surcharge,
                        surcharge.Number, surcharge.Name, surcharge.Load,
                        surcharge.Active);
                    break;

                case SurchargeType.Stride:
                    AddRow(_strideGrid, surcharge,
                        surcharge.Number, surcharge.Name, surcharge.DistanceFromWall,
                        surcharge.Width, surcharge.Load, surcharge.DepthFromTop,
                        surcharge.IsBuilding, surcharge.Active);
                    break;

                case SurchargeType.Triangle:
                    AddRow(_triangleGrid, surcharge,
                        surcharge.Number, surcharge.Name, surcharge.DistanceFromWall,
                        surcharge.Load, surcharge.DepthFromTop,
                        surcharge.Active);
                    break;

                case SurchargeType.Trapezoid:
                    AddRow(_trapezoidGrid, surcharge,
                        surcharge.Number, surcharge.Name, surcharge.DistanceFromWall,
                        surcharge.Load, surcharge.DepthFromTop,
                        surcharge.Active);
                    break;
            }
        }
    }

    /// <summary>
    /// The values must match the grid's column count and order. Otherwise Rows.Add puts them under
    /// the wrong headers.
    /// </summary>
    private static void AddRow(DataGridView grid, SurchargeModel model, params object?[] values)
    {
        // The Tag is set only after Rows.Add returns. Any cell event raised while the row is being
        // added therefore finds no Tag, and SyncRow ignores it.
        int index = grid.Rows.Add(values);
        // The Tag links a row to its model by reference. SyncRow and RemoveSelected find the model
        // only through it.
        grid.Rows[index].Tag = model;
    }

    /// <summary>
    /// Disposing the control through the base call also disposes its child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The fixed positions (groups at 12, 388, 764 and 1140, each 364 wide with 12-pixel gaps) are
    /// the layout that remains while LayoutSections finds the width too small. AutoScroll lets that
    /// wider layout scroll. Each BeginInit and SuspendLayout is paired with EndInit and
    /// ResumeLayout at the end.
    /// </summary>
    private void InitializeComponent()
    {
        _uniformGroup = new GroupBox();
        _uniformIllustration = new SurchargeIllustrationControl();
        _addUniformButton = new Button();
        _removeUniformButton = new Button();
        _uniformGrid = new DataGridView();
        _strideGroup = new GroupBox();
        _strideIllustration = new SurchargeIllustrationControl();
        _addStrideButton = new Button();
        _removeStrideButton = new Button();
        _strideGrid = new DataGridView();
        _triangleGroup = new GroupBox();
        _triangleIllustration = new SurchargeIllustrationControl();
        _addTriangleButton = new Button();
        _removeTriangleButton = new Button();
        _triangleGrid = new DataGridView();
        _trapezoidGroup = new GroupBox();
        _trapezoidIllustration = new SurchargeIllustrationControl();
        _addTrapezoidButton = new Button();
        _removeTrapezoidButton = new Button();
        _trapezoidGrid = new DataGridView();
        ((System.ComponentModel.ISupportInitialize)_uniformGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_strideGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_triangleGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_trapezoidGrid).BeginInit();
        _uniformGroup.SuspendLayout();
        _strideGroup.SuspendLayout();
        _triangleGroup.SuspendLayout();
        _trapezoidGroup.SuspendLayout();
        SuspendLayout();

        _uniformGroup.Text = Iksa.Core.Localization.Strings.Group_Uniform;
        _uniformGroup.Location = new Point(12, 12);
        _uniformGroup.Size = new Size(364, 320);
        _uniformGroup.TabStop = false;
        _uniformIllustration.Location = new Point(16, 26);
        _uniformIllustration.Size = new Size(140, 110);
        _uniformIllustration.SurchargeKind = SurchargeType.Uniform;
        _addUniformButton.Text = Iksa.Core.Localization.Strings.Button_AddUniform;
        _addUniformButton.Location = new Point(166, 26);
        _addUniformButton.Size = new Size(182, 26);
        _removeUniformButton.Text = Iksa.Core.Localization.Strings.Button_Remove;
        _removeUniformButton.Location = new Point(166, 58);
        _removeUniformButton.Size = new Size(182, 26);
        _uniformGrid.Location = new Point(16, 146);
        _uniformGrid.Size = new Size(332, 158);
        _uniformGrid.AllowUserToAddRows = false;
        _uniformGrid.AllowUserToDeleteRows = false;
        _uniformGrid.RowHeadersVisible = false;
        _uniformGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _addUniformButton.Click += OnAddUniform;
        _removeUniformButton.Click += OnRemoveUniform;
        _uniformGrid.CellValueChanged += OnUniformCellChanged;
        _uniformGroup.Controls.Add(_uniformIllustration);
        _uniformGroup.Controls.Add(_addUniformButton);
        _uniformGroup.Controls.Add(_removeUniformButton);
        _uniformGroup.Controls.Add(_uniformGrid);

        _strideGroup.Text = Iksa.Core.Localization.Strings.Group_Stride;
        _strideGroup.Location = new Point(388, 12);
        _strideGroup.Size = new Size(364, 320);
        _strideGroup.TabStop = false;
        _strideIllustration.Location = new Point(16, 26);
        _strideIllustration.Size = new Size(140, 110);
        _strideIllustration.SurchargeKind = SurchargeType.Stride;
        _addStrideButton.Text = Iksa.Core.Localization.Strings.Button_AddStride;
        _addStrideButton.Location = new Point(166, 26);
        _addStrideButton.Size = new Size(182, 26);
        _removeStrideButton.Text = Iksa.Core.Localization.Strings.Button_Remove;
        _removeStrideButton.Location = new Point(166, 58);
        _removeStrideButton.Size = new Size(182, 26);
        _strideGrid.Location = new Point(16, 146);
        _strideGrid.Size = new Size(332, 158);
        _strideGrid.AllowUserToAddRows = false;
        _strideGrid.AllowUserToDeleteRows = false;
        _strideGrid.RowHeadersVisible = false;
        _strideGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _addStrideButton.Click += OnAddStride;
        _removeStrideButton.Click += OnRemoveStride;
        _strideGrid.CellValueChanged += OnStrideCellChanged;
        _strideGroup.Controls.Add(_strideIllustration);
        _strideGroup.Controls.Add(_addStrideButton);
        _strideGroup.Controls.Add(_removeStrideButton);
        _strideGroup.Controls.Add(_strideGrid);

        _triangleGroup.Text = Iksa.Core.Localization.Strings.Group_Triangle;
        _triangleGroup.Location = new Point(764, 12);
        _triangleGroup.Size = new Size(364, 320);
        _triangleGroup.TabStop = false;
        _triangleIllustration.Location = new Point(16, 26);
        _triangleIllustration.Size = new Size(140, 110);
        _triangleIllustration.SurchargeKind = SurchargeType.Triangle;
        _addTriangleButton.Text = Iksa.Core.Localization.Strings.Button_AddTriangle;
        _addTriangleButton.Location = new Point(166, 26);
        _addTriangleButton.Size = new Size(182, 26);
        _removeTriangleButton.Text = Iksa.Core.Localization.Strings.Button_Remove;
        _removeTriangleButton.Location = new Point(166, 58);
        _removeTriangleButton.Size = new Size(182, 26);
        _triangleGrid.Location = new Point(16, 146);
        _triangleGrid.Size = new Size(332, 158);
        _triangleGrid.AllowUserToAddRows = false;
        _triangleGrid.AllowUserToDeleteRows = false;
        _triangleGrid.RowHeadersVisible = false;
        _triangleGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _addTriangleButton.Click += OnAddTriangle;
        _removeTriangleButton.Click += OnRemoveTriangle;
        _triangleGrid.CellValueChanged += OnTriangleCellChanged;
        _triangleGroup.Controls.Add(_triangleIllustration);
        _triangleGroup.Controls.Add(_addTriangleButton);
        _triangleGroup.Controls.Add(_removeTriangleButton);
        _triangleGroup.Controls.Add(_triangleGrid);

        _trapezoidGroup.Text = Iksa.Core.Localization.Strings.Group_Trapezoid;
        _trapezoidGroup.Location = new Point(1140, 12);
        _trapezoidGroup.Size = new Size(364, 320);
        _trapezoidGroup.TabStop = false;
        _trapezoidIllustration.Location = new Point(16, 26);
        _trapezoidIllustration.Size = new Size(140, 110);
        _trapezoidIllustration.SurchargeKind = SurchargeType.Trapezoid;
        _addTrapezoidButton.Text = Iksa.Core.Localization.Strings.Button_AddTrapezoid;
        _addTrapezoidButton.Location = new Point(166, 26);
        _addTrapezoidButton.Size = new Size(182, 26);
        _removeTrapezoidButton.Text = Iksa.Core.Localization.Strings.Button_Remove;
        _removeTrapezoidButton.Location = new Point(166, 58);
        _removeTrapezoidButton.Size = new Size(182, 26);
        _trapezoidGrid.Location = new Point(16, 146);
        _trapezoidGrid.Size = new Size(332, 158);
        _trapezoidGrid.AllowUserToAddRows = false;
        _trapezoidGrid.AllowUserToDeleteRows = false;
        _trapezoidGrid.RowHeadersVisible = false;
        _trapezoidGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _addTrapezoidButton.Click += OnAddTrapezoid;
        _removeTrapezoidButton.Click += OnRemoveTrapezoid;
        _trapezoidGrid.CellValueChanged += OnTrapezoidCellChanged;
        _trapezoidGroup.Controls.Add(_trapezoidIllustration);
        _trapezoidGroup.Controls.Add(_addTrapezoidButton);
        _trapezoidGroup.Controls.Add(_removeTrapezoidButton);
        _trapezoidGroup.Controls.Add(_trapezoidGrid);

        AutoScroll = true;
        Size = new Size(1518, 348);
        Controls.Add(_uniformGroup);
        Controls.Add(_strideGroup);
        Controls.Add(_triangleGroup);
        Controls.Add(_trapezoidGroup);
        Name = Iksa.Core.Localization.Strings.Control_SurchargeSection;
        ((System.ComponentModel.ISupportInitialize)_uniformGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_strideGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_triangleGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_trapezoidGrid).EndInit();
        _uniformGroup.ResumeLayout(false);
        _strideGroup.ResumeLayout(false);
        _triangleGroup.ResumeLayout(false);
        _trapezoidGroup.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Parsing uses the current culture, as does the ToString of the doubles stored by LoadGrids,
    /// so values round-trip within one culture. Under a culture that uses a comma for decimals,
    /// "2,5" parses as 2.5.
    /// </summary>
    private static double ParseDouble(string column, DataGridView grid, DataGridViewRow row)
    {
        // A missing column, an empty cell or text that does not parse under the current culture
        // all give 0, so clearing a cell stores 0 rather than keeping the old value.
        if (!grid.Columns.Contains(column) || !double.TryParse(row.Cells[column].Value?.ToString(), out double value))
        {
            return 0;
        }
        // Infinity or NaN typed as text can parse successfully, and it is returned unchanged.
        return value;
    }
}
