/*
 * Computes the lateral pressures on a basement wall and shows them as a table, a text summary and
 * three charts. The constructor fills the inputs from the project data and runs the calculation
 * once, so the views are filled as soon as the form opens. The calculate handler rebuilds the
 * table rows and the shared point list in 0.10 m depth steps and writes two inputs back to the
 * project. The three chart panels then redraw from that same list, each choosing its own three
 * curves.
 */
using System.Drawing.Drawing2D;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Bodrum perdesi için statik zemin/su ve üniform deprem basınçları.
/// </summary>
public partial class BasementPressureForm : Form
{
    private readonly ProjectData _project;
    /// <summary>
    /// Filled only by the calculate handler and read by every chart Paint handler; it is cleared
    /// and refilled on each run, so the charts always show the last calculation.
    /// </summary>
    private readonly List<PressureChartPoint> _chartPoints = [];

    public BasementPressureForm(ProjectData project)
    {
        _project = project;
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        if (cmbSoilBehavior.SelectedIndex < 0 && cmbSoilBehavior.Items.Count > 0) cmbSoilBehavior.SelectedIndex = 0;
        // NOTE: Rapor kayitli bodrum parametreleri, temel ustu boy ve zemin siniflendirmesi otomatik getirilir.
        var defaultHeight = Math.Max(0.1m, project.Building.FoundationDepth - project.Building.FoundationThickness);
        // Each project value is clamped to the control's own range, so stored values outside the
        // editor limits cannot make the assignment throw.
        nudHeight.Value = Math.Clamp(defaultHeight, nudHeight.Minimum, nudHeight.Maximum);
        nudGwl.Value = Math.Clamp(project.Soil.GroundWaterLevel, nudGwl.Minimum, nudGwl.Maximum);
        nudSds.Value = Math.Clamp(project.Soil.Sds, nudSds.Minimum, nudSds.Maximum);
        chkNoGwl.Checked = project.Soil.NoGroundWater;
        cmbSoilBehavior.SelectedIndex = Math.Clamp(project.Report.General.BasementSoilBehaviorIndex, 0, Math.Max(0, cmbSoilBehavior.Items.Count - 1));
        nudSurcharge.Value = Math.Clamp(project.Report.General.BasementSurcharge, nudSurcharge.Minimum, nudSurcharge.Maximum);
        // Unit weight comes from the first borehole's layer whose top/bottom span contains the
        // foundation depth, falling back to that borehole's first layer. If there are no boreholes
        // or layers, the designer default of 1.8 stays.
        var firstLayer = project.Boreholes.FirstOrDefault()?.Layers.FirstOrDefault(item => project.Building.FoundationDepth >= item.TopElevation && project.Building.FoundationDepth <= item.BottomElevation) ?? project.Boreholes.FirstOrDefault()?.Layers.FirstOrDefault();
        if (firstLayer != null) nudGamma.Value = Math.Clamp(firstLayer.NaturalUnitWeight, nudGamma.Minimum, nudGamma.Maximum);
        // Runs the calculation with a null sender so the table and charts are already filled when
        // the form is shown.
        btnCalculate_Click(null, EventArgs.Empty);
    }

    private void chkNoGwl_CheckedChanged(object? sender, EventArgs e)
    {
        nudGwl.Enabled = !chkNoGwl.Checked;
    }

    private void btnCalculate_Click(object? sender, EventArgs e)
    {
        dgvDistribution.Rows.Clear();
        _chartPoints.Clear();
        var h = Math.Max(0.01m, nudHeight.Value);
        var gamma = nudGamma.Value;
        var sds = nudSds.Value;
        var khEquivalent = 0.4m * sds;
        var q = nudSurcharge.Value;
        // When groundwater is absent, -1 is used as the level, and every water term below is
        // forced to zero by the checkbox tests anyway.
        var gwl = chkNoGwl.Checked ? -1m : Math.Max(0m, nudGwl.Value);
        // Height of wall below the water level. For example, h=3 with the level at 1 gives 2, and
        // a level at 5 gives 0.
        var saturatedHeight = chkNoGwl.Checked ? 0m : Math.Max(0m, h - gwl);
        var dryHeight = h - saturatedHeight;
        // Submerged unit weight takes water as 1 t/m³, so 1.8 becomes 0.8.
        var submGamma = Math.Max(0m, gamma - 1m);
        // Vertical stress at the wall base. With γ=1.8, 1 m dry, 2 m saturated and q=0, it is
        // 1.8·1 + 0.8·2 = 3.4 t/m².
        var staticMax = gamma * dryHeight + submGamma * saturatedHeight + q;
        // Uniform seismic soil pressure. With SDS=1, γ=1.8 and h=3, it is 0.4·1·1.8·3 = 2.16 t/m².
        var dynamicMax = khEquivalent * gamma * h;
        decimal forceTotal = 0m;
        decimal momentTotal = 0m;
        decimal prevTotal = 0m;
        decimal prevDepth = 0m;
        // Decimal steps keep 0.10 exact. Depth is capped at h and the loop breaks once it reaches
        // h, so the last row is exactly h even when h is not a multiple of 0.10. For example,
        // h=3.05 gives rows …3.00 and then 3.05.
        for (var z = 0m; z < h + 0.10m; z += 0.10m)
        {
            var depthFromTop = Math.Min(z, h);
            // Index 1 uses 0.20 for the top fifth of the wall and 0.30 below it. Index 2 uses
            // 0.30, and any other index, including -1, uses 0.20.
            var mononobeCoefficient = cmbSoilBehavior.SelectedIndex switch
            {
                1 => depthFromTop <= 0.20m * h ? 0.20m : 0.30m,
                2 => 0.30m,
                _ => 0.20m
            };
            var ka = mononobeCoefficient;
            // Each row uses the base value staticMax, so within a run this column changes only
            // where the coefficient changes.
            var staticSoil = ka * staticMax;
            // Hydrostatic head below the water level at 1 t/m³, and zero above it. For example, a
            // level at 1 and a depth of 2.5 give 1.5.
            var staticWater = chkNoGwl.Checked ? 0m : Math.Max(0m, depthFromTop - gwl);
            var staticCombined = staticSoil + staticWater;
            var dynSoil = dynamicMax;
            // With kh=0.4 and 2 m saturated, at a depth of 3 the static water is 2, giving
            // 0.875·0.4·√(2·2) = 0.7.
            var dynWater = staticWater <= 0 || saturatedHeight <= 0 ? 0m : (7.0m / 8.0m) * khEquivalent * 1.0m * (decimal)Math.Sqrt((double)(staticWater * saturatedHeight));
            var dynCombined = dynSoil + dynWater;
            dgvDistribution.Rows.Add(
                depthFromTop.ToString("0.00"), ka.ToString("0.00"),
                staticSoil.ToString("0.###"), staticWater.ToString("0.###"), staticCombined.ToString("0.###"),
                dynSoil.ToString("0.###"), dynWater.ToString("0.###"), dynCombined.ToString("0.###"));
            _chartPoints.Add(new(depthFromTop, staticSoil, staticWater, staticCombined, dynSoil, dynWater, dynCombined, staticCombined + dynCombined));
            // Trapezoid integration of the total (static plus dynamic) pressure between
            // consecutive rows. The moment arm is the distance from the strip midpoint to the wall
            // base. The first row only seeds the previous values.
            if (depthFromTop > 0)
            {
                var avgPressure = (prevTotal + staticCombined + dynCombined) / 2m;
                momentTotal += avgPressure * (depthFromTop - prevDepth) * (h - (prevDepth + depthFromTop) / 2m);
                forceTotal += avgPressure * (depthFromTop - prevDepth);
            }
            prevTotal = staticCombined + dynCombined;
            prevDepth = depthFromTop;
            if (depthFromTop >= h) break;
        }
        // Resultant of the seismic water pressure: 7/12·0.4·2² ≈ 0.933 t/m for the example above.
        var waterForce = 7m / 12m * khEquivalent * 1.0m * saturatedHeight * saturatedHeight;
        // Depth from the top at which that resultant acts. For example, 1 + 0.6·2 = 2.2 m.
        var waterHeight = saturatedHeight > 0m ? gwl + 0.6m * saturatedHeight : 0m;
        // The soil choice and surcharge are written back to the project so the constructor
        // restores them next time.
        _project.Report.General.BasementSoilBehaviorIndex = cmbSoilBehavior.SelectedIndex;
        _project.Report.General.BasementSurcharge = q;
        rtbResult.Text = "BODRUM PERDESİ BASINÇ SONUÇLARI\r\n================================\r\n" +
                         $"h / γ / SDS              : {h:0.###} m / {gamma:0.###} t/m³ / {sds:0.###}\r\n" +
                         $"Statik basınç yaklaşımı  : {OrtakDil.Geri(cmbSoilBehavior.Text)}\r\n" +
                         $"Sürşarj q                 : {q:0.###} t/m²\r\n" +
                         $"YASS                      : {(!chkNoGwl.Checked ? nudGwl.Value.ToString("0.###") + " m" : "Yok")}\r\n" +
                         $"Perde arkasındaki su dsu : {saturatedHeight:0.###} m\r\n" +
                         $"Üniform deprem zemin Δp  : {dynamicMax:0.###} t/m²\r\n" +
                         $"Deprem su bileşkesi ΔPsu : {waterForce:0.###} t/m @ z={waterHeight:0.###} m\r\n" +
                         $"Toplam yatay bileşke     : {forceTotal:0.###} t/m\r\n" +
                         $"Perde tabanı momenti     : {momentTotal:0.###} t·m/m\r\n\r\n" +
                         "Basınç tablosu 0,10 m aralıkla statik zemin, statik su, statik zemin + su, dinamik zemin, dinamik su ve dinamik zemin + su bileşenlerini verir.";
        // Forces the charts to repaint from the refreshed point list.
        pnlStaticPressureChart.Invalidate();
        pnlDynamicPressureChart.Invalidate();
        pnlCombinedPressureChart.Invalidate();
    }

    private void pnlStaticPressureChart_Paint(object? sender, PaintEventArgs e)
    {
        DrawPressureChart(e.Graphics, pnlStaticPressureChart.ClientRectangle, "STATİK ZEMİN / SU BASINÇLARI",
            ("Statik zemin", Color.Firebrick, p => p.StaticSoil),
            ("Statik su", Color.RoyalBlue, p => p.StaticWater),
            ("Statik zemin + su", Color.DarkGreen, p => p.StaticCombined));
    }

    private void pnlDynamicPressureChart_Paint(object? sender, PaintEventArgs e)
    {
        DrawPressureChart(e.Graphics, pnlDynamicPressureChart.ClientRectangle, "DİNAMİK ZEMİN / SU BASINÇLARI",
            ("Dinamik zemin Δp", Color.DarkOrange, p => p.DynamicSoil),
            ("Dinamik su Δpₛᵤ", Color.MediumBlue, p => p.DynamicWater),
            ("Dinamik zemin + su", Color.Purple, p => p.DynamicCombined));
    }

    private void pnlCombinedPressureChart_Paint(object? sender, PaintEventArgs e)
    {
        DrawPressureChart(e.Graphics, pnlCombinedPressureChart.ClientRectangle, "STATİK / DİNAMİK BİLEŞKE KARŞILAŞTIRMASI",
            ("Statik bileşke", Color.DarkGreen, p => p.StaticCombined),
            ("Dinamik ek bileşke", Color.Purple, p => p.DynamicCombined),
            ("Toplam tasarım basıncı", Color.Black, p => p.TotalDesign));
    }

    /// <summary>
    /// Depth grows downward on the vertical axis and pressure grows to the right. Every curve
    /// shares one pressure scale, so the three lines can be compared directly.
    /// </summary>
    private void DrawPressureChart(Graphics g, Rectangle client, string title,
        params (string Name, Color Color, Func<PressureChartPoint, decimal> Value)[] curves)
    {
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Clears the panel and then draws nothing when it is too small for the fixed margins.
        if (client.Width < 300 || client.Height < 240) return;
        using var titleFont = new Font("Segoe UI Semibold", 11f, FontStyle.Bold);
        using var rangeFont = new Font("Segoe UI", 8.5f);
        using var labelFont = new Font("Segoe UI", 8.5f);

        // At least two points are needed to draw a line.
        if (_chartPoints.Count < 2)
        {
            g.DrawString(OrtakDil.Metin("Basınç dağılımını görmek için HESAPLA düğmesine basın."), titleFont, Brushes.DimGray, 30f, 35f);
            return;
        }

        var plot = new Rectangle(80, 54, Math.Max(120, client.Width - 120), Math.Max(100, client.Height - 125));
        var maxDepth = Math.Max(0.1m, _chartPoints.Max(p => p.Depth));
        // The largest value over all the curves, with 12% headroom and a 0.1 floor, so a case with
        // all zeros still gives a non-zero divisor.
        var maxPressure = Math.Max(0.1m, curves.SelectMany(c => _chartPoints.Select(c.Value)).Max()) * 1.12m;
        using var axisPen = new Pen(Color.Black, 1.5f);
        using var gridPen = new Pen(Color.Gainsboro, 1f);
        g.DrawString(OrtakDil.Metin(title), titleFont, Brushes.Black, plot.Left, 16f);
        g.DrawRectangle(axisPen, plot);
        for (var i = 0; i <= 5; i++)
        {
            var x = plot.Left + i * plot.Width / 5f;
            g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
            g.DrawString(OrtakDil.Metin((maxPressure * i / 5m).ToString("0.##")), rangeFont, Brushes.Black, x - 12f, plot.Bottom + 5);
        }
        for (var i = 0; i <= 8; i++)
        {
            var y = plot.Top + i * plot.Height / 8f;
            g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
            g.DrawString(OrtakDil.Metin((maxDepth * i / 8m).ToString("0.##")), rangeFont, Brushes.Black, 28, y - 7);
        }
        g.DrawString(OrtakDil.Metin("Basınç (t/m²)"), rangeFont, Brushes.Black, plot.Left + plot.Width / 2 - 35, plot.Bottom + 27);
        g.DrawString(OrtakDil.Metin("Derinlik (m)"), rangeFont, Brushes.Black, 4, plot.Top - 24);
        PointF P(decimal pressure, decimal depth) => new(plot.Left + (float)(pressure / maxPressure * plot.Width), plot.Top + (float)(depth / maxDepth * plot.Height));

        var legendX = plot.Left;
        foreach (var curve in curves)
        {
            using var pen = new Pen(curve.Color, 2.5f);
            var points = _chartPoints.Select(p => P(curve.Value(p), p.Depth)).ToArray();
            if (points.Length > 1) g.DrawLines(pen, points);
            g.DrawLine(pen, legendX, plot.Bottom + 55, legendX + 28, plot.Bottom + 55);
            g.DrawString(OrtakDil.Metin(curve.Name), labelFont, Brushes.Black, legendX + 34, plot.Bottom + 46);
            // Legend entries are spaced at least 180 px apart, or wider when a label is long.
            legendX += Math.Max(180, TextRenderer.MeasureText(OrtakDil.Metin(curve.Name), labelFont).Width + 70);
        }
    }


    /// <summary>
    /// TotalDesign holds the static combined value plus the dynamic combined value.
    /// </summary>
    private sealed record PressureChartPoint(decimal Depth, decimal StaticSoil, decimal StaticWater,
        decimal StaticCombined, decimal DynamicSoil, decimal DynamicWater, decimal DynamicCombined, decimal TotalDesign);

}
