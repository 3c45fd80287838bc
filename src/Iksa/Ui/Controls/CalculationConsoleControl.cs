/*
 * Keeps an in-memory list of stage-tagged calculation messages and renders them as fixed-width
 * text in a read-only log box. While the list is empty, a project summary is shown instead.
 * ShowReadyState builds that summary and empties the list. Append adds entries and redraws only
 * when the new entry would be visible. RefreshOutput, ClearEntries and the filter, clear and copy
 * handlers all lead to UpdateVisibleText, which rebuilds the whole text from the list each time.
 */
using System.Text;
using Iksa.Core.Domain;

namespace Iksa.Ui.Controls;

/// <summary>
/// Docked log panel that shows a ready summary until entries exist, then the entries, filtered by
/// category.
/// </summary>
public sealed class CalculationConsoleControl : UserControl
{
    private System.ComponentModel.IContainer? components;
    private TableLayoutPanel _root = null!;
    private FlowLayoutPanel _tools = null!;
    private Label _lblFilter = null!;
    private ComboBox _comboFilter = null!;
    private Button _btnClear = null!;
    private Button _btnCopy = null!;
    private RichTextBox _txtLog = null!;

    /// <summary>
    /// Entries in arrival order, never trimmed, so every redraw walks the full list.
    /// </summary>
    private readonly List<ConsoleEntry> _entries = [];
    /// <summary>
    /// Stays empty until ShowReadyState runs, so a new control with no entries shows a blank log.
    /// </summary>
    private string _readySummary = string.Empty;

    public CalculationConsoleControl()
    {
        InitializeComponent();

        // Keeps the filter on the first item if setup left no selection, since Append and
        // UpdateVisibleText both read SelectedIndex.
        if (_comboFilter.SelectedIndex < 0 && _comboFilter.Items.Count > 0)
        {
            _comboFilter.SelectedIndex = 0;
        }
    }

    public void ShowReadyState(ProjectModel project)
    {
        // Drops earlier entries so the new summary is shown.
        _entries.Clear();
        var header = AppStrings.UiCalculationConsoleSummaryHeader;
        // Soil layers and stages are both counted for the active section only, not the whole
        // project.
        var counts = $"{AppStrings.UiCalculationConsoleSummaryLayersPrefix}{project.SoilFor(project.ActiveSection).Count}{AppStrings.UiCalculationConsoleSummaryStagesPrefix}{project.ActiveSection.Stages.Count}{AppStrings.UiCalculationConsoleSummaryStagesSuffix}";
        var mesh = $"{AppStrings.UiCalculationConsoleSummaryMeshPrefix}{project.AnalysisOptions.MeshInterval.ToString(AppStrings.UiCalculationConsoleSummaryMeshFormat)}{AppStrings.UiCalculationConsoleSummaryMeshSuffix}";
        _readySummary = header + counts + mesh + AppStrings.UiCalculationConsoleSummaryFooter;
        RefreshOutput();
    }

    public void Append(string category, int stageNumber, string message, bool renderImmediately = true)
    {
        _entries.Add(new ConsoleEntry(category, stageNumber, message));

        if (renderImmediately)
        {
            // Index 0 shows every category. An entry hidden by the filter is stored without a
            // redraw. Passing false lets callers batch entries and call RefreshOutput once.
            if (_comboFilter.SelectedIndex == 0 || string.Equals(_comboFilter.Text, category, StringComparison.Ordinal))
            {
                RefreshOutput();
            }
        }
    }

    public void RefreshOutput() => UpdateVisibleText();
    public void ClearEntries()
    {
        // The ready summary is kept, so it reappears once the list is empty.
        _entries.Clear();
        UpdateVisibleText();
    }

    private sealed record ConsoleEntry(string Category, int StageNumber, string Message);

    private void OnFilterChanged(object? sender, EventArgs e)
    {
        UpdateVisibleText();
    }

    private void OnClearClicked(object? sender, EventArgs e)
    {
        ClearEntries();
    }

    private void OnCopyClicked(object? sender, EventArgs e)
    {
        // Clipboard.SetText throws on an empty string.
        if (!string.IsNullOrWhiteSpace(_txtLog.Text))
        {
            Clipboard.SetText(_txtLog.Text);
        }
    }

    private void UpdateVisibleText()
    {
        // With no entries, including after a clear, the ready summary shows instead.
        if (_entries.Count == 0)
        {
            _txtLog.Text = _readySummary;
            return;
        }

        // Index 0 or no selection means no filter.
        var activeFilter = _comboFilter.SelectedIndex <= 0 ? null : _comboFilter.Text;
        var builder = new StringBuilder();
        builder.AppendLine(AppStrings.UiCalculationConsoleDateHeader);
        // A rule of 96 box-drawing dashes separates the header from the rows.
        builder.AppendLine(new string('─', 96));

        foreach (var entry in _entries)
        {
            // Ordinal match, so a category must equal the combo item text exactly.
            if (activeFilter is null || string.Equals(activeFilter, entry.Category, StringComparison.Ordinal))
            {
                // Fixed columns: stage 3 becomes "    3". Values longer than 5 or 22 characters
                // are not cut and push later columns right.
                builder.Append(entry.StageNumber.ToString().PadLeft(5));
                builder.Append(AppStrings.UiCalculationConsoleSeparator);
                builder.Append(entry.Category.PadRight(22));
                builder.Append(AppStrings.UiCalculationConsoleSeparator);
                builder.AppendLine(entry.Message);
            }
        }

        _txtLog.Text = builder.ToString();
    }

    protected override void Dispose(bool disposing)
    {
        // The standard Dispose pattern: owned components are released only on an explicit dispose,
        // not from a finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds two rows: a fixed 42-pixel toolbar above a log box filling the rest. Item order in
    /// the combo matters, because index 0 is read as no filter and the other items must equal entry
    /// categories exactly. SelectedIndex is set before the handler is attached, so the initial
    /// selection causes no redraw.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _root = new TableLayoutPanel();
        _tools = new FlowLayoutPanel();
        _lblFilter = new Label();
        _comboFilter = new ComboBox();
        _btnClear = new Button();
        _btnCopy = new Button();
        _txtLog = new RichTextBox();
        _root.SuspendLayout();
        _tools.SuspendLayout();
        SuspendLayout();

        _root.Dock = DockStyle.Fill;
        _root.ColumnCount = 1;
        _root.RowCount = 2;
        _root.Margin = new Padding(0);
        _root.Padding = new Padding(0);
        _root.Location = new System.Drawing.Point(0, 0);
        _root.Size = new System.Drawing.Size(640, 300);
        _root.Name = AppStrings.UiName5A269719;
        _root.TabIndex = 0;
        _root.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
        _root.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _root.Controls.Add(_tools, 0, 0);
        _root.Controls.Add(_txtLog, 0, 1);

        _tools.Dock = DockStyle.Fill;
        _tools.FlowDirection = FlowDirection.LeftToRight;
        _tools.WrapContents = false;
        _tools.AutoScroll = true;
        _tools.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
        _tools.Padding = new Padding(4, 3, 4, 2);
        _tools.Margin = new Padding(0);
        _tools.Location = new System.Drawing.Point(0, 0);
        _tools.Size = new System.Drawing.Size(640, 42);
        _tools.Name = AppStrings.UiName60627BF8;
        _tools.TabIndex = 0;
        _tools.Controls.Add(_lblFilter);
        _tools.Controls.Add(_comboFilter);
        _tools.Controls.Add(_btnClear);
        _tools.Controls.Add(_btnCopy);

        _lblFilter.Text = AppStrings.UiType;
        _lblFilter.AutoSize = true;
        _lblFilter.Margin = new Padding(4, 8, 4, 0);
        _lblFilter.ForeColor = System.Drawing.Color.FromArgb(94, 107, 121);
        _lblFilter.Location = new System.Drawing.Point(8, 11);
        _lblFilter.Size = new System.Drawing.Size(58, 15);
        _lblFilter.Name = AppStrings.UiName8C0C5415;
        _lblFilter.TabIndex = 0;

        _comboFilter.DropDownStyle = ComboBoxStyle.DropDownList;
        _comboFilter.Location = new System.Drawing.Point(74, 6);
        _comboFilter.Size = new System.Drawing.Size(176, 23);
        _comboFilter.Name = AppStrings.UiName321819C5;
        _comboFilter.TabIndex = 1;
        _comboFilter.Items.AddRange([
            AppStrings.UiCategoryOutput,
            AppStrings.UiValidation,
            AppStrings.UiCannotEffectualnessRequirement,
            AppStrings.UiMethod,
            AppStrings.UiStiffness,
            AppStrings.UiEquilibriumState,
            AppStrings.UiStageStabilization,
            AppStrings.UiCapacity,
            AppStrings.UiExport
        ]);
        _comboFilter.SelectedIndex = 0;
        _comboFilter.SelectedIndexChanged += OnFilterChanged;

        _btnClear.Text = AppStrings.UiClean;
        _btnClear.AutoSize = true;
        _btnClear.MinimumSize = new Size(78, 30);
        _btnClear.FlatStyle = FlatStyle.Flat;
        _btnClear.BackColor = System.Drawing.Color.White;
        _btnClear.ForeColor = System.Drawing.Color.FromArgb(31, 43, 55);
        _btnClear.Padding = new Padding(5, 0, 5, 0);
        _btnClear.Cursor = Cursors.Hand;
        _btnClear.Margin = new Padding(4, 1, 2, 1);
        _btnClear.Location = new System.Drawing.Point(244, 4);
        _btnClear.Size = new System.Drawing.Size(78, 30);
        _btnClear.Name = AppStrings.UiNameFFC36430;
        _btnClear.TabIndex = 2;
        _btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(215, 222, 231);
        _btnClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(235, 241, 246);
        _btnClear.Click += OnClearClicked;

        _btnCopy.Text = AppStrings.UiCopy;
        _btnCopy.AutoSize = true;
        _btnCopy.MinimumSize = new Size(72, 30);
        _btnCopy.FlatStyle = FlatStyle.Flat;
        _btnCopy.BackColor = System.Drawing.Color.White;
        _btnCopy.ForeColor = System.Drawing.Color.FromArgb(31, 43, 55);
        _btnCopy.Padding = new Padding(5, 0, 5, 0);
        _btnCopy.Cursor = Cursors.Hand;
        _btnCopy.Margin = new Padding(2, 1, 2, 1);
        _btnCopy.Location = new System.Drawing.Point(328, 4);
        _btnCopy.Size = new System.Drawing.Size(72, 30);
        _btnCopy.Name = AppStrings.UiName938D4ADE;
        _btnCopy.TabIndex = 3;
        _btnCopy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(215, 222, 231);
        _btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(235, 241, 246);
        _btnCopy.Click += OnCopyClicked;

        _txtLog.Dock = DockStyle.Fill;
        _txtLog.ReadOnly = true;
        _txtLog.WordWrap = false;
        _txtLog.DetectUrls = false;
        _txtLog.BorderStyle = BorderStyle.FixedSingle;
        _txtLog.BackColor = System.Drawing.Color.FromArgb(250, 252, 253);
        _txtLog.ForeColor = System.Drawing.Color.FromArgb(34, 44, 54);
        _txtLog.Font = new Font(AppStrings.UiCourierNew, 8.7F);
        _txtLog.ScrollBars = RichTextBoxScrollBars.Both;
        _txtLog.Location = new System.Drawing.Point(3, 45);
        _txtLog.Size = new System.Drawing.Size(634, 252);
        _txtLog.Name = AppStrings.UiName0BEA8DE6;
        _txtLog.TabIndex = 1;

        Dock = DockStyle.Fill;
        BackColor = System.Drawing.Color.White;
        Size = new System.Drawing.Size(640, 300);
        Controls.Add(_root);
        Name = AppStrings.UiNameC476D52D;
        _tools.ResumeLayout(false);
        _tools.PerformLayout();
        _root.ResumeLayout(false);
        _root.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
