/*
 * Lets the user edit each soil layer's elastic modulus and Poisson ratio and writes accepted
 * values onto the same SoilLayer objects the caller passed in. The constructor builds the
 * controls, sets localized texts and adds one grid row per layer in list order. Generate parses
 * every row, updates layers only if all rows pass, stores the number of changed parameters in
 * ChangedCount and closes with OK; cancel closes with Cancel and writes nothing.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed class PlaxisStiffnessDialog : Form
{
    /// <summary>
    /// The dialog's own copy of the caller's list, whose order fixes each layer's row index; the
    /// layer objects are shared, so edits reach the caller.
    /// </summary>
    private readonly List<SoilLayer> _layers;
    private int _changed;
    private System.ComponentModel.IContainer? components;
    private Label header = null!;
    private DataGridView grid = null!;
    private DataGridViewTextBoxColumn colName = null!;
    private DataGridViewTextBoxColumn colModel = null!;
    private DataGridViewTextBoxColumn colE = null!;
    private DataGridViewTextBoxColumn colPoisson = null!;
    private Panel buttonPanel = null!;
    private Button btnGenerate = null!;
    private Button btnCancel = null!;
    /// <summary>
    /// Number of parameter values written by the last successful generate; it stays 0 when the
    /// dialog is cancelled.
    /// </summary>
    public int ChangedCount { get => _changed; private set => _changed = value; }

    public PlaxisStiffnessDialog(IReadOnlyList<SoilLayer> layers)
    {
        _layers = layers.ToList();
        InitializeComponent();

        Text = U.Pick(ama.apx.Lg(), ama.apx.LH());
        colName.Name = ama.apx.cs();
        colModel.Name = ama.apx.Lh();
        colE.Name = ama.apx.LI();
        colPoisson.Name = ama.apx.kx();
        header.Text = U.Pick(ama.apx.Li(), ama.apx.LJ());
        colName.HeaderText = U.Pick(ama.apx.Lj(), ama.apx.LK());
        colModel.HeaderText = U.Pick(ama.apx.Lk(), ama.apx.LL());
        // A layer without a stored value gets an empty cell, which TryParse reads back as 0, so
        // that parameter is left as it was.
        foreach (var layer in _layers)
            grid.Rows.Add(layer.Name,
                layer.StrengthModel == StrengthModel.MohrCoulomb ? U.Pick(ama.apx.Gl(), ama.apx.GM()) : U.Pick(ama.apx.Gk(), ama.apx.GL()),
                layer.HasElasticModulus ? ToCell(layer.ElasticModulusMpa) : string.Empty,
                layer.HasPoissonRatio ? ToCell(layer.PoissonRatio) : string.Empty);

        btnGenerate.Text = U.Pick(ama.apx.Ll(), ama.apx.LM());
        btnCancel.Text = U.Pick(ama.apx.P(), ama.apx.p());
    }

    private void OnGenerateClicked(object? sender, EventArgs e)
    {
        // Commits the cell still being edited so its text is read.
        grid.EndEdit();
        var parsed = new List<(SoilLayer Layer, double E, double Poisson)>();
        // Rows are matched to layers by position, which holds because rows were added in _layers
        // order and the user cannot add or delete rows.
        for (var i = 0; i < _layers.Count; i++)
        {
            var row = grid.Rows[i];
            // Bounds are exclusive: E must be above 0 and Poisson strictly between 0 and 0.5. A
            // blank cell passes as 0, which leaves that parameter unchanged. Either failure
            // focuses the E cell.
            if (!TryParse(row.Cells[colE.Index].Value, 0, double.MaxValue, out var modulus) ||
                !TryParse(row.Cells[colPoisson.Index].Value, 0, 0.5, out var poisson))
            {
                QuadeLin.Ortak.Mesaj.Show(U.F(new Ut(ama.apx.Lm(), ama.apx.LN()), _layers[i].Name), U.Pick(ama.apx.Ln(), ama.apx.LO()),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                grid.CurrentCell = row.Cells[colE.Index];
                return;
            }

            parsed.Add((_layers[i], modulus, poisson));
        }

        // Every row is checked before any layer is written, so one bad row leaves all layers
        // unchanged. The count is per parameter, so a layer with both values changed adds 2.
        var changed = 0;
        foreach (var item in parsed)
        {
            // The 1e-12 tolerance keeps an equal value from counting: a layer at E 30 given 30
            // adds nothing, while given 45 it is set to 45 and adds 1.
            if (item.E > 0 && Math.Abs(item.Layer.ElasticModulusMpa - item.E) > 1e-12)
            {
                item.Layer.ElasticModulusMpa = item.E;
                changed++;
            }

            if (item.Poisson > 0 && Math.Abs(item.Layer.PoissonRatio - item.Poisson) > 1e-12)
            {
                item.Layer.PoissonRatio = item.Poisson;
                changed++;
            }
        }

        // Set before closing so a caller that reads it after ShowDialog returns OK sees this run's
        // count.
        ChangedCount = changed;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Accepts a blank value, giving 0, or a number strictly inside (min, max): with bounds 0 and
    /// 0.5, "0.3" passes, while "0" and "0.5" fail.
    /// </summary>
    private static bool TryParse(object? value, double min, double max, out double result)
    {
        result = 0;
        var text = Convert.ToString(value, CultureInfo.CurrentCulture)?.Trim() ?? string.Empty;
        if (text.Length == 0)
        {
            // Bos hucre: o parametre icin guncelleme yapilmaz.
            return true;
        }

        // The current culture is tried first, then commas are read as decimal points: "2,5" fails
        // under en-US with Float style, then parses as 2.5.
        if ((double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result) ||
             double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) &&
            result > min && result < max)
            return true;

        // A number that parsed but fell out of range is still in result here, so it is reset
        // before failing.
        result = 0;
        return false;
    }

    private static string ToCell(double value) => value.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);

    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docking works from the back of the control collection, so header and button panel take the
    /// top and bottom edges and the grid, added first, fills the rest. Read-only name and model
    /// columns and no row adding or deleting keep rows aligned with _layers; Enter triggers
    /// generate and Escape cancels.
    /// </summary>
    private void InitializeComponent()
    {
        header = new Label();
        grid = new DataGridView();
        colName = new DataGridViewTextBoxColumn();
        colModel = new DataGridViewTextBoxColumn();
        colE = new DataGridViewTextBoxColumn();
        colPoisson = new DataGridViewTextBoxColumn();
        buttonPanel = new Panel();
        btnGenerate = new Button();
        btnCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
        buttonPanel.SuspendLayout();
        SuspendLayout();

        header.Dock = DockStyle.Top;
        header.ForeColor = Color.FromArgb(31, 56, 100);
        header.Location = new Point(0, 0);
        header.Name = ama.apx.Lo();
        header.Padding = new Padding(12, 8, 12, 0);
        header.Size = new Size(624, 48);
        header.TabIndex = 2;
        header.Text = ama.apx.Li();

        grid.AllowUserToAddRows = false;
        grid.AllowUserToDeleteRows = false;
        grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        grid.Columns.AddRange(new DataGridViewColumn[] { colName, colModel, colE, colPoisson });
        grid.Dock = DockStyle.Fill;
        grid.Location = new Point(0, 48);
        grid.Name = ama.apx.fU();
        grid.RowHeadersVisible = false;
        grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        grid.Size = new Size(624, 247);
        grid.TabIndex = 0;

        colName.FillWeight = 40f;
        colName.HeaderText = ama.apx.Lj();
        colName.Name = ama.apx.LP();
        colName.ReadOnly = true;

        colModel.FillWeight = 22f;
        colModel.HeaderText = ama.apx.Lk();
        colModel.Name = ama.apx.Lp();
        colModel.ReadOnly = true;

        colE.FillWeight = 19f;
        colE.HeaderText = ama.apx.LQ();
        colE.Name = ama.apx.Lq();

        colPoisson.FillWeight = 19f;
        colPoisson.HeaderText = ama.apx.LR();
        colPoisson.Name = ama.apx.Lr();

        buttonPanel.Controls.Add(btnGenerate);
        buttonPanel.Controls.Add(btnCancel);
        buttonPanel.Dock = DockStyle.Bottom;
        buttonPanel.Location = new Point(0, 295);
        buttonPanel.Name = ama.apx.hV();
        buttonPanel.Padding = new Padding(12, 8, 12, 8);
        buttonPanel.Size = new Size(624, 46);
        buttonPanel.TabIndex = 1;

        btnGenerate.Dock = DockStyle.Right;
        btnGenerate.Location = new Point(312, 8);
        btnGenerate.Name = ama.apx.bS();
        btnGenerate.Size = new Size(200, 30);
        btnGenerate.TabIndex = 0;
        btnGenerate.Text = ama.apx.Ll();
        btnGenerate.Click += OnGenerateClicked;

        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Dock = DockStyle.Right;
        btnCancel.Location = new Point(512, 8);
        btnCancel.Name = ama.apx.bO();
        btnCancel.Size = new Size(100, 30);
        btnCancel.TabIndex = 1;
        btnCancel.Text = ama.apx.P();

        AcceptButton = btnGenerate;
        CancelButton = btnCancel;
        Size = new Size(640, 380);
        Controls.Add(grid);
        Controls.Add(buttonPanel);
        Controls.Add(header);
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(520, 300);
        Name = ama.apx.LS();
        StartPosition = FormStartPosition.CenterParent;
        Text = ama.apx.Lg();
        ((System.ComponentModel.ISupportInitialize)grid).EndInit();
        buttonPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
