/*
 * Dialog where the user picks a GSI value, either by typing into the numeric entry or by clicking
 * a cell in a 6 × 5 grid. The grid's rows are rock mass structures and its columns are
 * discontinuity surface conditions. Painting and click handling both call ChartArea, so they agree
 * on cell geometry at the current panel size. Both also map a cell to its value through CellGsi. A
 * click writes that value into nudSelected and repaints. btnUse closes the dialog with OK, after
 * which SelectedGsi reads the entry back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio;

public partial class GsiSelectionForm : Form
{
    /// <summary>
    /// The entry's value is returned as it stands, so a typed value that matches no cell is still
    /// returned.
    /// </summary>
    public decimal SelectedGsi => nudSelected.Value;
    private readonly string[] _structures = new[] { "TAM / MASİF", "BLOKLU", "ÇOK BLOKLU", "BLOKLU / BOZUK", "PARÇALANMIŞ", "ÇOK PARÇALI" };
    private readonly string[] _surfaces = new[] { "ÇOK İYİ\nPürüzlü, ayrışmamış", "İYİ\nHafif ayrışmış", "ORTA\nOrta ayrışmış", "ZAYIF\nKaygan / ayrışmış", "ÇOK ZAYIF\nDolgulu / bozunmuş" };

    public GsiSelectionForm(decimal initialGsi)
    {
        InitializeComponent();
        // The initial value is clamped into the entry's 5–100 range, so 0 becomes 5 and 120
        // becomes 100.
        nudSelected.Value = Math.Clamp(initialGsi, nudSelected.Minimum, nudSelected.Maximum);
    }

    /// <summary>
    /// The origin is fixed at (190, 95), leaving room for the row labels on the left and the column
    /// headers above. The size never drops below 380 × 340, even on a smaller panel.
    /// </summary>
    private Rectangle ChartArea() => new(190, 95, Math.Max(380, pnlChart.ClientSize.Width - 225), Math.Max(340, pnlChart.ClientSize.Height - 125));
    private void pnlChart_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.Clear(Color.White);
        var chart = ChartArea();
        using var gridPen = new Pen(Color.FromArgb(70, 90, 110), 1.2f);
        using var bandPen = new Pen(Color.FromArgb(39, 120, 181), 2f);
        using var headerFont = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold);
        using var cellFont = new Font("Segoe UI", 8.0f);
        float colW = chart.Width / (float)_surfaces.Length;
        float rowH = chart.Height / (float)_structures.Length;
        // The loops use <= so the closing right and bottom grid lines are drawn too.
        for (int c = 0; c <= _surfaces.Length; c++) g.DrawLine(gridPen, chart.Left + c * colW, chart.Top, chart.Left + c * colW, chart.Bottom);
        for (int r = 0; r <= _structures.Length; r++) g.DrawLine(gridPen, chart.Left, chart.Top + r * rowH, chart.Right, chart.Top + r * rowH);
        for (int c = 0; c < _surfaces.Length; c++) g.DrawString(OrtakDil.Metin(_surfaces[c].Replace("\n", "\r\n")), headerFont, Brushes.DarkSlateBlue, new RectangleF(chart.Left + c * colW + 4, 15, colW - 8, 68));
        for (int r = 0; r < _structures.Length; r++) g.DrawString(OrtakDil.Metin(_structures[r]), headerFont, Brushes.DarkSlateBlue, new RectangleF(12, chart.Top + r * rowH + 8, 170, rowH - 8));
        for (int r = 0; r < _structures.Length; r++)
            for (int c = 0; c < _surfaces.Length; c++)
            {
                int gsi = CellGsi(r, c);
                var rect = new RectangleF(chart.Left + c * colW, chart.Top + r * rowH, colW, rowH);
                // Cell colours fall in four bands: 70 and above, 50–69, 30–49, and below 30.
                using var bg = new SolidBrush(gsi >= 70 ? Color.FromArgb(216, 240, 220) : gsi >= 50 ? Color.FromArgb(237, 239, 190) : gsi >= 30 ? Color.FromArgb(249, 220, 164) : Color.FromArgb(244, 192, 192));
                g.FillRectangle(bg, Rectangle.Round(rect));
                g.DrawString(OrtakDil.Metin($"GSI {gsi}"), cellFont, Brushes.Black, rect.Left + 8, rect.Top + rowH / 2 - 8);
            }
        g.DrawRectangle(gridPen, chart);
        int selected = (int)nudSelected.Value;
        g.DrawString(OrtakDil.Metin($"Seçili GSI: {selected}"), new Font("Segoe UI Semibold", 10f, FontStyle.Bold), Brushes.DarkSlateBlue, chart.Left, chart.Bottom + 12);
    }
    /// <summary>
    /// The value is 95 minus 12 per row and 8 per column, clamped to 10–95. Row 2, column 3 gives
    /// 47. Row 5, column 4 gives 3, which is raised to 10.
    /// </summary>
    private static int CellGsi(int row, int column) => Math.Clamp(95 - row * 12 - column * 8, 10, 95);
    private void pnlChart_MouseClick(object? sender, MouseEventArgs e)
    {
        var chart = ChartArea();
        if (!chart.Contains(e.Location)) return;
        // The code multiplies before the integer divide, so pixels map evenly to columns. With a
        // width of 500, an offset of 250 gives column 2. Max(1, …) avoids dividing by zero, and
        // the clamp keeps the right edge in range.
        int column = Math.Clamp((e.X - chart.Left) * _surfaces.Length / Math.Max(1, chart.Width), 0, _surfaces.Length - 1);
        int row = Math.Clamp((e.Y - chart.Top) * _structures.Length / Math.Max(1, chart.Height), 0, _structures.Length - 1);
        nudSelected.Value = CellGsi(row, column);
        // Repainting refreshes the selected-value caption under the grid.
        pnlChart.Invalidate();
    }
    private void btnUse_Click(object? sender, EventArgs e) { DialogResult = DialogResult.OK; Close(); }
}
