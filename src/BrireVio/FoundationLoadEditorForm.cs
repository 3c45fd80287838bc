/*
 * A modal dialog for assigning pressures p to reference points on a foundation outline. The
 * constructor copies the outline and either copies the given points or generates defaults.
 * ResultPoints is the one list that the grid rows and the canvas both read. Only the p column is
 * editable, so SyncFromGrid runs before any step that rebuilds rows or reads pressures. The canvas
 * maps plan coordinates to pixels through Transform, and clicking near a point selects its row. OK
 * needs at least three points and sets DialogResult.OK; the caller then reads ResultPoints.
 */
using System.Globalization;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>Temel planı için yük yüzeyi: referans noktalarında p(x,y) değerleri girilir ve plan üzerinde gösterilir.</summary>
internal sealed class FoundationLoadEditorForm : Form
{
    /// <summary>
    /// Outline vertices in plan units. Nothing here changes them after the constructor, so bounds
    /// and scale depend only on the canvas size.
    /// </summary>
    private readonly List<FoundationPlanPoint> _polygon;
    /// <summary>
    /// Pressure given to points added by the inner-region button. The uniform box only starts at
    /// this value and may be changed afterwards.
    /// </summary>
    private readonly decimal _defaultPressure;
    private System.ComponentModel.IContainer? components;
    private SplitContainer splitMain = null!;
    private Panel _canvas = null!;
    private TableLayoutPanel tlpRight = null!;
    private Label lblTitle = null!;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn colNo = null!;
    private DataGridViewTextBoxColumn colX = null!;
    private DataGridViewTextBoxColumn colY = null!;
    private DataGridViewTextBoxColumn colP = null!;
    private Panel pnlBottom = null!;
    private Label lblUniform = null!;
    private NumericEntry _uniformValue = null!;
    private Button _btnUniform = null!;
    private Button _btnInner = null!;
    private Button _btnOk = null!;
    private Button _btnCancel = null!;
    /// <summary>
    /// Row i of the grid shows element i. The buttons change this list in place, so their changes
    /// stay in it even if the dialog is later cancelled.
    /// </summary>
    internal List<TwoDSurfaceLoadPoint> ResultPoints { get; private set; } = new();
    /// <summary>
    /// Index of the point drawn highlighted on the canvas, or -1 for none. Both grid selection and
    /// canvas clicks set it.
    /// </summary>
    private int _selectedIndex = -1;

    internal FoundationLoadEditorForm(IReadOnlyList<FoundationPlanPoint> polygon, IReadOnlyList<TwoDSurfaceLoadPoint> initial, decimal defaultPressure)
    {
        // Copies the vertices so the plan drawn and tested here is independent of the caller's
        // list.
        _polygon = polygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        _defaultPressure = defaultPressure;
        // Must run before the lines below, which use _uniformValue and _grid.
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        // Keeps the default within the ±1,000,000 range set on the control.
        _uniformValue.Value = Math.Clamp(defaultPressure, _uniformValue.Minimum, _uniformValue.Maximum);
        // A null or empty initial list falls back to generated points. Given points are copied, so
        // edits only reach the caller through ResultPoints.
        ResultPoints = initial != null && initial.Count > 0 ? initial.Select(p => new TwoDSurfaceLoadPoint { X = p.X, Y = p.Y, Pressure = p.Pressure }).ToList() : GenerateDefaultPoints(_polygon, defaultPressure);
        ReloadGrid();
    }

    /// <summary>
    /// Keeps the canvas highlight on the grid's current row. This also fires when CanvasMouseClick
    /// sets CurrentCell.
    /// </summary>
    private void _grid_SelectionChanged(object sender, EventArgs e)
    {
        if (_grid.CurrentRow != null)
        {
            _selectedIndex = _grid.CurrentRow.Index;
            _canvas.Invalidate();
        }
    }

    /// <summary>
    /// Only repaints. Copying the cell text into ResultPoints happens later, in SyncFromGrid.
    /// </summary>
    private void _grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        _canvas.Invalidate();
    }

    private void _btnUniform_Click(object sender, EventArgs e)
    {
        FillUniform();
    }

    private void _btnInner_Click(object sender, EventArgs e)
    {
        AddInnerRegion(_defaultPressure);
    }

    private void _btnOk_Click(object sender, EventArgs e)
    {
        Accept();
    }

    /// <summary>
    /// Rebuilds every row from ResultPoints, so any edit not yet synced is discarded. Numbers in
    /// the first column are 1-based.
    /// </summary>
    private void ReloadGrid()
    {
        _grid.Rows.Clear();
        for (var i = 0; i < ResultPoints.Count; i++)
        {
            var p = ResultPoints[i];
            // Pressures are shown to three decimals, and SyncFromGrid reads this text back. A
            // value like 12.34567 becomes 12.346 after any sync.
            _grid.Rows.Add(i + 1, p.X.ToString("0.###"), p.Y.ToString("0.###"), p.Pressure.ToString("0.###"));
        }
    }

    private void SyncFromGrid()
    {
        // Row i maps to ResultPoints[i] because ReloadGrid adds the rows in list order. A cell
        // that does not parse keeps the previous pressure.
        for (var i = 0; i < ResultPoints.Count && i < _grid.Rows.Count; i++)
            if (TryDecimal(_grid.Rows[i].Cells[3].Value?.ToString(), out var p))
                ResultPoints[i].Pressure = p;
    }

    private void FillUniform()
    {
        // ReloadGrid clears the rows, so pending cell edits are stored first or they would be
        // lost.
        SyncFromGrid();
        // Overwrites every point, whether generated, passed in or added by the inner-region
        // button.
        foreach (var p in ResultPoints)
            p.Pressure = _uniformValue.Value;
        ReloadGrid();
        _canvas.Invalidate();
    }

    /// <summary>
    /// Tries up to five new points: four corners of a box around an interior point, and that point
    /// itself. Every new point gets the given pressure.
    /// </summary>
    private void AddInnerRegion(decimal defaultPressure)
    {
        SyncFromGrid();
        var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(_polygon);
        // A quarter of the bounding box. For a 10 m × 6 m plan the candidates sit 2.5 m and 1.5 m
        // from the interior point.
        var offsetX = (maxX - minX) * 0.25m;
        var offsetY = (maxY - minY) * 0.25m;
        var center = FoundationGeometryTools.FindInteriorPoint(_polygon);
        var candidates = new (decimal X, decimal Y)[]
        {
            (center.X - offsetX, center.Y - offsetY),
            (center.X + offsetX, center.Y - offsetY),
            (center.X + offsetX, center.Y + offsetY),
            (center.X - offsetX, center.Y + offsetY),
            (center.X, center.Y)
        };
        foreach (var (x, y) in candidates)
        {
            // Skips candidates outside the outline, such as in an L-shape notch. Also skips any
            // within 0.001 m of an existing point (squared distance 1e-6), so repeated clicks add
            // nothing twice.
            if (FoundationGeometryTools.PointInPolygon(x, y, _polygon) && !ResultPoints.Any(p => (p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y) < 0.000001m))
                ResultPoints.Add(new TwoDSurfaceLoadPoint { X = x, Y = y, Pressure = defaultPressure });
        }
        // Rebuilds the rows so that any new points appear at the end of the grid.
        ReloadGrid();
        _canvas.Invalidate();
    }

    /// <summary>
    /// Syncs first so that a value still typed in the grid counts toward the result.
    /// </summary>
    private void Accept()
    {
        SyncFromGrid();
        // Fewer than three points keep the dialog open.
        if (ResultPoints.Count < 3)
        {
            Mesaj.Show(this, "En az 3 referans yük noktası gerekir.", "Yük Yüzeyi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // The caller reads ResultPoints only after seeing this result.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Picks the point nearest the click in screen pixels. Comparing squared distances means no
    /// square root is needed, and 28² = 784 px² is the cutoff.
    /// </summary>
    private void CanvasMouseClick(object sender, MouseEventArgs e)
    {
        if (ResultPoints.Count == 0) return;
        // Recomputed on each click so the mapping matches the current canvas size.
        var transform = Transform();
        var best = -1;
        // Starting at float.MaxValue makes the first point the initial best.
        var bestDist = float.MaxValue;
        for (var i = 0; i < ResultPoints.Count; i++)
        {
            var sp = transform.ToScreen(ResultPoints[i].X, ResultPoints[i].Y);
            var dx = sp.X - e.X;
            var dy = sp.Y - e.Y;
            var d = dx * dx + dy * dy;
            if (d < bestDist) { bestDist = d; best = i; }
        }
        // A click counts only within 28 pixels of the nearest point.
        if (best >= 0 && bestDist <= 28 * 28)
        {
            _selectedIndex = best;
            _grid.ClearSelection();
            // Rows[best] is valid because the rows mirror ResultPoints index for index.
            _grid.Rows[best].Selected = true;
            // Focuses the pressure cell so typing edits p. This also raises SelectionChanged.
            _grid.CurrentCell = _grid.Rows[best].Cells[3];
            _canvas.Invalidate();
        }
    }

    /// <summary>
    /// Draws the outline, then each point as a 14 px circle labelled with its 1-based number and
    /// pressure. Labels show two decimals while the grid shows three, and the selected point is
    /// red.
    /// </summary>
    private void CanvasPaint(object sender, PaintEventArgs e)
    {
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        e.Graphics.Clear(Color.White);
        var transform = Transform();
        var poly = _polygon.Select(p => transform.ToScreen(p.X, p.Y)).ToArray();
        using var fill = new SolidBrush(Color.FromArgb(232, 241, 248));
        using var stroke = new Pen(Color.FromArgb(45, 70, 90), 2.5f);
        // Fewer than three vertices cannot form a fillable polygon. The outline is skipped, but
        // the points are still drawn.
        if (poly.Length >= 3)
        {
            e.Graphics.FillPolygon(fill, poly);
            e.Graphics.DrawPolygon(stroke, poly);
        }
        using var label = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold);
        for (var i = 0; i < ResultPoints.Count; i++)
        {
            var p = ResultPoints[i];
            var sp = transform.ToScreen(p.X, p.Y);
            var color = i == _selectedIndex ? Color.FromArgb(200, 60, 40) : Color.FromArgb(39, 120, 181);
            using var brush = new SolidBrush(color);
            // Offsetting by 7, half the 14 px size, centres the circle on the point.
            e.Graphics.FillEllipse(brush, sp.X - 7, sp.Y - 7, 14, 14);
            e.Graphics.DrawString(OrtakDil.Metin($"{i + 1}: {p.Pressure:0.##}"), label, Brushes.Black, sp.X + 9, sp.Y - 10);
        }
    }

    /// <summary>
    /// Example: a 700×720 canvas and a 10×6 m plan. Then zoneW = 610, zoneH = 630 and scale =
    /// min(61, 105) = 61, so drawW = 610 and drawH = 366. That gives x0 = 45 and y0 = 177, and
    /// (minX, minY) maps to (45, 543).
    /// </summary>
    private (Func<decimal, decimal, PointF> ToScreen, decimal MinX, decimal MinY) Transform()
    {
        var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(_polygon);
        // Gives a zero-width or zero-height outline a nonzero extent, avoiding division by zero in
        // the scale.
        var w = Math.Max(1e-3m, maxX - minX);
        var h = Math.Max(1e-3m, maxY - minY);
        const float pad = 45f;
        // The 100 px floor keeps the scale positive when the canvas is tiny or collapsed.
        var zoneW = Math.Max(100f, _canvas.ClientSize.Width - 2 * pad);
        var zoneH = Math.Max(100f, _canvas.ClientSize.Height - 2 * pad);
        // One scale for both axes keeps the plan's proportions, centred with at least 45 px
        // padding.
        var scale = Math.Min(zoneW / (float)w, zoneH / (float)h);
        var drawW = (float)w * scale;
        var drawH = (float)h * scale;
        var x0 = (_canvas.ClientSize.Width - drawW) / 2f;
        var y0 = (_canvas.ClientSize.Height - drawH) / 2f;
        return (
            new Func<decimal, decimal, PointF>((x, y) => new PointF(x0 + (float)(x - minX) * scale, y0 + drawH - (float)(y - minY) * scale)),
            minX,
            minY);
    }

    private static List<TwoDSurfaceLoadPoint> GenerateDefaultPoints(IReadOnlyList<FoundationPlanPoint> polygon, decimal pressure)
    {
        var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(polygon);
        // Dikdörtgenlerde 3×3 referans ızgarası; diğer çokgenlerde iç nokta + çevre boyunca 8 nokta.
        var grid = new (decimal X, decimal Y)[]
        {
            (minX, minY), ((minX + maxX) / 2, minY), (maxX, minY),
            (minX, (minY + maxY) / 2), ((minX + maxX) / 2, (minY + maxY) / 2), (maxX, (minY + maxY) / 2),
            (minX, maxY), ((minX + maxX) / 2, maxY), (maxX, maxY)
        };
        // A rectangle here means exactly four vertices matching the bounding-box corners within
        // 1e-4. Only axis-aligned rectangles pass; rotated ones get the perimeter points.
        if (polygon.Count == 4 && new[] { grid[0], grid[2], grid[6], grid[8] }.All(c => polygon.Any(p => Math.Abs(p.X - c.X) < 1e-4m && Math.Abs(p.Y - c.Y) < 1e-4m)))
            return grid.Select(c => new TwoDSurfaceLoadPoint { X = c.X, Y = c.Y, Pressure = pressure }).ToList();

        // Outlines that are not rectangles get one interior point followed by eight perimeter
        // points, nine in total.
        var result = new List<TwoDSurfaceLoadPoint>();
        var interior = FoundationGeometryTools.FindInteriorPoint(polygon);
        result.Add(new TwoDSurfaceLoadPoint { X = interior.X, Y = interior.Y, Pressure = pressure });
        var lengths = new List<decimal>();
        var total = 0m;
        // The modulo adds the closing edge from the last vertex back to the first, so total is the
        // full perimeter.
        for (var i = 0; i < polygon.Count; i++)
        {
            var a = polygon[i];
            var b = polygon[(i + 1) % polygon.Count];
            var dx = b.X - a.X;
            var dy = b.Y - a.Y;
            // Goes through double because decimal has no square root.
            var len = (decimal)Math.Sqrt((double)(dx * dx + dy * dy));
            lengths.Add(len);
            total += len;
        }
        for (var step = 0; step < 8; step++)
        {
            // Points are spaced evenly along the perimeter. For a 40 m outline the targets are 0,
            // 5, …, 35 m, and step 0 lands on the first vertex.
            var target = total * step / 8;
            var run = 0m;
            for (var i = 0; i < polygon.Count; i++)
            {
                // Walks the edges until the running length reaches the target. Example: a 10 m
                // square, total 40. Target 5 stops on edge 0 with frac 0.5, its midpoint. Target
                // 10 gives 0 + 10 < 10 false, so frac 1, the second vertex.
                if (run + lengths[i] < target) { run += lengths[i]; continue; }
                // Zero-length edges from repeated vertices place the point at the edge start
                // instead of dividing by zero.
                var frac = lengths[i] <= 0 ? 0 : (target - run) / lengths[i];
                var a = polygon[i];
                var b = polygon[(i + 1) % polygon.Count];
                result.Add(new TwoDSurfaceLoadPoint { X = a.X + (b.X - a.X) * frac, Y = a.Y + (b.Y - a.Y) * frac, Pressure = pressure });
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Sets 0 and returns false for null or blank text. SyncFromGrid then keeps the old pressure.
    /// </summary>
    private static bool TryDecimal(string? text, out decimal value)
    {
        value = 0m;
        if (string.IsNullOrWhiteSpace(text)) return false;
        // Tries the current culture first, then each decimal separator swapped, so "1.5" and "1,5"
        // are both accepted.
        return decimal.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) || decimal.TryParse(text.Replace('.', ','), NumberStyles.Float, CultureInfo.CurrentCulture, out value) || decimal.TryParse(text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Base Form disposal also disposes the child controls added in InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a split with the canvas on the left and a fixed-width right panel holding the
    /// title, grid and buttons. X, Y and No are read-only. Sorting is turned off so row order keeps
    /// matching ResultPoints. Cancel closes through its DialogResult without syncing the grid.
    /// </summary>
    private void InitializeComponent()
    {
        splitMain = new SplitContainer();
        _canvas = new Panel();
        tlpRight = new TableLayoutPanel();
        lblTitle = new Label();
        _grid = new DataGridView();
        colNo = new DataGridViewTextBoxColumn();
        colX = new DataGridViewTextBoxColumn();
        colY = new DataGridViewTextBoxColumn();
        colP = new DataGridViewTextBoxColumn();
        pnlBottom = new Panel();
        lblUniform = new Label();
        _uniformValue = new NumericEntry();
        _btnUniform = new Button();
        _btnInner = new Button();
        _btnOk = new Button();
        _btnCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)splitMain).BeginInit();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        tlpRight.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        pnlBottom.SuspendLayout();
        SuspendLayout();

        // splitMain
        splitMain.Dock = DockStyle.Fill;
        splitMain.Location = new Point(0, 0);
        splitMain.Name = "splitMain";
        splitMain.Size = new Size(150, 100);
        splitMain.SplitterDistance = 700;
        splitMain.FixedPanel = FixedPanel.Panel2;
        splitMain.Panel1.Controls.Add(_canvas);
        splitMain.Panel2.Controls.Add(tlpRight);
        splitMain.TabIndex = 0;

        // _canvas
        _canvas.BackColor = Color.White;
        _canvas.Dock = DockStyle.Fill;
        _canvas.Location = new Point(0, 0);
        _canvas.Name = "_canvas";
        _canvas.Size = new Size(700, 720);
        _canvas.TabIndex = 0;
        _canvas.Paint += CanvasPaint;
        _canvas.MouseClick += CanvasMouseClick;

        // tlpRight
        tlpRight.BackColor = Color.FromArgb(244, 247, 249);
        tlpRight.ColumnCount = 1;
        tlpRight.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        tlpRight.Controls.Add(lblTitle, 0, 0);
        tlpRight.Controls.Add(_grid, 0, 1);
        tlpRight.Controls.Add(pnlBottom, 0, 2);
        tlpRight.Dock = DockStyle.Fill;
        tlpRight.Location = new Point(0, 0);
        tlpRight.Name = "tlpRight";
        tlpRight.Padding = new Padding(10);
        tlpRight.RowCount = 3;
        tlpRight.RowStyles.Add(new RowStyle(SizeType.Absolute, 72f));
        tlpRight.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        tlpRight.RowStyles.Add(new RowStyle(SizeType.Absolute, 130f));
        tlpRight.Size = new Size(376, 720);
        tlpRight.TabIndex = 0;

        // lblTitle
        lblTitle.Dock = DockStyle.Fill;
        lblTitle.ForeColor = Color.DimGray;
        lblTitle.Location = new Point(13, 10);
        lblTitle.Name = "lblTitle";
        lblTitle.Size = new Size(350, 72);
        lblTitle.TabIndex = 0;
        lblTitle.Text = "Temel planındaki referans noktalarına uygulanan dış yük p değerlerini girin.\r\nDikdörtgende 3×3; özel geometride çevre + iç referans noktaları otomatik oluşturulur.";

        // _grid
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.Columns.AddRange(new DataGridViewColumn[] { colNo, colX, colY, colP });
        foreach (DataGridViewColumn c in _grid.Columns) c.SortMode = DataGridViewColumnSortMode.NotSortable;
        _grid.Dock = DockStyle.Fill;
        _grid.Location = new Point(13, 85);
        _grid.MultiSelect = false;
        _grid.Name = "_grid";
        _grid.RowHeadersVisible = false;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.Size = new Size(350, 492);
        _grid.TabIndex = 1;
        _grid.SelectionChanged += _grid_SelectionChanged;
        _grid.CellEndEdit += _grid_CellEndEdit;

        // colNo
        colNo.HeaderText = "No";
        colNo.Name = "no";
        colNo.ReadOnly = true;

        // colX
        colX.HeaderText = "X (m)";
        colX.Name = "x";
        colX.ReadOnly = true;

        // colY
        colY.HeaderText = "Y (m)";
        colY.Name = "y";
        colY.ReadOnly = true;

        // colP
        colP.HeaderText = "p (t/m²)";
        colP.Name = "p";

        // pnlBottom
        pnlBottom.Controls.AddRange(new Control[] { lblUniform, _uniformValue, _btnUniform, _btnInner, _btnOk, _btnCancel });
        pnlBottom.Dock = DockStyle.Fill;
        pnlBottom.Location = new Point(13, 580);
        pnlBottom.Name = "pnlBottom";
        pnlBottom.Size = new Size(350, 130);
        pnlBottom.TabIndex = 2;

        // lblUniform
        lblUniform.Location = new Point(4, 10);
        lblUniform.Name = "lblUniform";
        lblUniform.Size = new Size(80, 25);
        lblUniform.TabIndex = 0;
        lblUniform.Text = "Uniform p";

        // _uniformValue
        _uniformValue.DecimalPlaces = 3;
        _uniformValue.Location = new Point(85, 6);
        _uniformValue.Minimum = -1000000m;
        _uniformValue.Maximum = 1000000m;
        _uniformValue.Name = "_uniformValue";
        _uniformValue.Size = new Size(110, 27);
        _uniformValue.TabIndex = 1;

        // _btnUniform
        _btnUniform.Location = new Point(205, 5);
        _btnUniform.Name = "_btnUniform";
        _btnUniform.Size = new Size(150, 34);
        _btnUniform.TabIndex = 2;
        _btnUniform.Text = "Tümünü aynı yap";
        _btnUniform.Click += _btnUniform_Click;

        // _btnInner
        _btnInner.Location = new Point(4, 48);
        _btnInner.Name = "_btnInner";
        _btnInner.Size = new Size(175, 34);
        _btnInner.TabIndex = 3;
        _btnInner.Text = "+ Merkez yük bölgesi";
        _btnInner.Click += _btnInner_Click;

        // _btnOk
        _btnOk.BackColor = Color.FromArgb(39, 120, 181);
        _btnOk.FlatStyle = FlatStyle.Flat;
        _btnOk.ForeColor = Color.White;
        _btnOk.Location = new Point(4, 88);
        _btnOk.Name = "_btnOk";
        _btnOk.Size = new Size(170, 38);
        _btnOk.TabIndex = 4;
        _btnOk.Text = "Yük yüzeyini kullan";
        _btnOk.Click += _btnOk_Click;

        // _btnCancel
        _btnCancel.DialogResult = DialogResult.Cancel;
        _btnCancel.Location = new Point(184, 88);
        _btnCancel.Name = "_btnCancel";
        _btnCancel.Size = new Size(100, 38);
        _btnCancel.TabIndex = 5;
        _btnCancel.Text = "İptal";

        // FoundationLoadEditorForm
        ClientSize = new Size(1080, 720);
        Controls.Add(splitMain);
        Font = new Font("Segoe UI", 9f);
        MinimumSize = new Size(900, 620);
        Name = "FoundationLoadEditorForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Uygulanan Yük p(x,y) — Referans Noktaları";
        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitMain).EndInit();
        splitMain.ResumeLayout(false);
        tlpRight.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        pnlBottom.ResumeLayout(false);
        pnlBottom.PerformLayout();
        ResumeLayout(false);
    }
}
