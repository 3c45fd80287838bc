/*
 * Shows candidate failure surfaces in a read-only grid, sorted by ascending factor of safety, and
 * raises SurfaceSelected when the user picks a row. The constructor builds the controls, then
 * fills candidatesByRank and the grid rows in the same order, so a row's 1-based rank minus one is
 * its index in the list. The selection handler relies on that pairing to map a row back to its
 * candidate.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
namespace Renvefen.Ui;

public sealed class SurfaceListDialog : Form
{
    /// <summary>
    /// Candidates in display order; index i belongs to the row whose rank cell shows i + 1.
    /// </summary>
    private readonly List<SearchCandidate> candidatesByRank = new();
    /// <summary>
    /// Listeners get null when no row is selected, otherwise the selected row's candidate.
    /// </summary>
    public event EventHandler<SearchCandidate>? SurfaceSelected;

    private System.ComponentModel.IContainer? components;
    private DataGridView gridSurfaces = null!;
    private DataGridViewTextBoxColumn colRank = null!;
    private DataGridViewTextBoxColumn colSafety = null!;
    private DataGridViewTextBoxColumn colStatus = null!;
    private DataGridViewTextBoxColumn colShape = null!;
    private DataGridViewTextBoxColumn colEntry = null!;
    private DataGridViewTextBoxColumn colExit = null!;
    private DataGridViewTextBoxColumn colWidth = null!;
    private DataGridViewTextBoxColumn colDepth = null!;
    private DataGridViewTextBoxColumn colSlices = null!;
    private Label lblFooter = null!;

    /// <summary>
    /// A candidate whose factor of safety is at or above required is marked safe: with required
    /// 1.50, FS 1.498 is unsafe.
    /// </summary>
    public SurfaceListDialog(IReadOnlyList<SearchCandidate> candidates, double required)
    {
        // Must run first, because the column fields set below are created there.
        InitializeComponent();
        Text = U.Pick("Potential Failure Surfaces", "Muhtemel Kayma Yüzeyleri");
        colRank.Name = "Row";
        colSafety.Name = "FS";
        colShape.Name = "Shape";
        colEntry.Name = "Entry x";
        colExit.Name = "Exit x";
        colWidth.Name = "Width";
        colDepth.Name = "Max depth";
        colSlices.Name = "Slices";
        colStatus.Name = U.Pick("Status", "Durum");
        colStatus.HeaderText = U.Pick("Status", "Durum");
        colShape.HeaderText = U.Pick("Shape", "Şekil");
        colEntry.HeaderText = U.Pick("Entry x", "Giriş x");
        colExit.HeaderText = U.Pick("Exit x", "Çıkış x");

        int rank = 1;
        foreach (var c in candidates.OrderBy(c => c.FactorOfSafety))
        {
            candidatesByRank.Add(c);
            // Width is XExit minus XEntry: entry 4.00 and exit 19.50 give 15.50. The rank goes in
            // as an int, which the selection handler checks for.
            gridSurfaces.Rows.Add(
                rank++,
                c.FactorOfSafety.ToString("0.000", CultureInfo.CurrentCulture),
                c.FactorOfSafety >= required ? U.Pick("safe", "güvenli") : "unsafe",
                c.Generator.ToString(),
                c.XEntry.ToString("0.00", CultureInfo.CurrentCulture),
                c.XExit.ToString("0.00", CultureInfo.CurrentCulture),
                (c.XExit - c.XEntry).ToString("0.00", CultureInfo.CurrentCulture),
                c.MaxDepth.ToString("0.00", CultureInfo.CurrentCulture),
                c.SliceCount);
        }
        lblFooter.Text = (U.English
            ? candidates.Count + " distinct surface(s)"
            : candidates.Count + " farklı yüzey")
            + ", FS ≥ " + required.ToString("0.00", CultureInfo.CurrentCulture) + "."
            + Environment.NewLine
            + U.Pick("Tip: select a surface", "İpucu: yüzey seçip")
            + U.Pick(" and press “Show Surface” to overlay it on the chart.",
                     " “Yüzeyi Göster”e basarak grafiğe bindirin.");
    }

    private void GridSurfaces_SelectionChanged(object? sender, EventArgs e)
    {
        // MultiSelect is off, so only the first selected row matters.
        if (gridSurfaces.SelectedRows.Count == 0) { SurfaceSelected?.Invoke(this, null!); return; }
        // A non-int rank gives -1, and the bounds check skips the event. A row showing rank 3
        // selects candidatesByRank[2].
        int i = gridSurfaces.SelectedRows[0].Cells[0].Value is int shownRank ? shownRank - 1 : -1;
        if (i >= 0 && i < candidatesByRank.Count) SurfaceSelected?.Invoke(this, candidatesByRank[i]);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// BeginInit/EndInit and SuspendLayout/ResumeLayout wrap the setup, so layout runs after all
    /// properties are set.
    /// </summary>
    private void InitializeComponent()
    {
        gridSurfaces = new DataGridView();
        colRank = new DataGridViewTextBoxColumn();
        colSafety = new DataGridViewTextBoxColumn();
        colStatus = new DataGridViewTextBoxColumn();
        colShape = new DataGridViewTextBoxColumn();
        colEntry = new DataGridViewTextBoxColumn();
        colExit = new DataGridViewTextBoxColumn();
        colWidth = new DataGridViewTextBoxColumn();
        colDepth = new DataGridViewTextBoxColumn();
        colSlices = new DataGridViewTextBoxColumn();
        lblFooter = new Label();
        ((System.ComponentModel.ISupportInitialize)gridSurfaces).BeginInit();
        SuspendLayout();
        gridSurfaces.AllowUserToAddRows = false;
        gridSurfaces.AllowUserToDeleteRows = false;
        gridSurfaces.BorderStyle = BorderStyle.None;
        gridSurfaces.Columns.AddRange(new DataGridViewColumn[] { colRank, colSafety, colStatus, colShape, colEntry, colExit, colWidth, colDepth, colSlices });
        gridSurfaces.Dock = DockStyle.Fill;
        gridSurfaces.Location = new Point(0, 0);
        gridSurfaces.MultiSelect = false;
        gridSurfaces.Name = "gridSurfaces";
        gridSurfaces.ReadOnly = true;
        gridSurfaces.RowHeadersVisible = false;
        gridSurfaces.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        gridSurfaces.Size = new Size(844, 469);
        gridSurfaces.TabIndex = 0;
        gridSurfaces.SelectionChanged += GridSurfaces_SelectionChanged;
        colRank.HeaderText = "#";
        colRank.Name = "colRank";
        colRank.Width = 50;
        colSafety.HeaderText = "FS";
        colSafety.Name = "colSafety";
        colSafety.Width = 70;
        colStatus.HeaderText = "Status";
        colStatus.Name = "colStatus";
        colStatus.Width = 70;
        colShape.HeaderText = "Shape";
        colShape.Name = "colShape";
        colShape.Width = 120;
        colEntry.HeaderText = "Entry x";
        colEntry.Name = "colEntry";
        colEntry.Width = 80;
        colExit.HeaderText = "Exit x";
        colExit.Name = "colExit";
        colExit.Width = 80;
        colWidth.HeaderText = "Width";
        colWidth.Name = "colWidth";
        colWidth.Width = 90;
        colDepth.HeaderText = "Max depth";
        colDepth.Name = "colDepth";
        colDepth.Width = 90;
        colSlices.HeaderText = "Slices";
        colSlices.Name = "colSlices";
        colSlices.Width = 60;
        lblFooter.Dock = DockStyle.Bottom;
        lblFooter.Location = new Point(0, 469);
        lblFooter.Name = "lblInfo";
        lblFooter.Padding = new Padding(10, 6, 10, 6);
        lblFooter.Size = new Size(844, 52);
        lblFooter.TabIndex = 1;
        Size = new Size(860, 560);
        Controls.Add(gridSurfaces);
        Controls.Add(lblFooter);
        FormBorderStyle = FormBorderStyle.Sizable;
        Name = "SurfaceListDialog";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Potential Failure Surfaces";
        ((System.ComponentModel.ISupportInitialize)gridSurfaces).EndInit();
        ResumeLayout(false);
    }
}
