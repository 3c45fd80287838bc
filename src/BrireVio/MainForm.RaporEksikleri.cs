/*
 * Helpers called by report generation. They pick the first layer with an accepted laboratory
 * e–log(p) selection and compute its curve, average SPT N60 values per layer, and render depth
 * charts as PNG byte arrays. A small solver gives basement wall pressures at a depth. Both charts
 * go through `DepthChartPng`, which plots value on X and depth downward on Y. Null returns for
 * missing data let callers skip the item.
 */
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>Rapor üretiminin çağırdığı laboratuvar, grafik, bodrum basıncı ve tablo yardımcıları.</summary>
public partial class MainForm
{
    /// <summary>En az 4 deney noktası ve manuel ya da kabul edilmiş otomatik e–log(p) seçimi.</summary>
    private static bool HasAcceptedLaboratoryCompression(SoilLayer layer) =>
        layer.ConsolidationLaboratoryPoints is { Count: >= 4 }
        && (layer.ConsolidationLaboratorySelectionMode == "Manuel" || layer.ConsolidationLaboratorySelectionMode == "Otomatik öneri kabul edildi");

    /// <summary>Kabul edilmiş laboratuvar e–log(p) seçimi olan ilk tabakanın hesabı; yoksa veya hesap başarısızsa null.</summary>
    private static ReportConsolidationLabSnapshot BuildReportConsolidationLabSnapshot(ProjectData project, BoreholeData borehole)
    {
        // Layers are ordered by top elevation, so the first qualifying layer is the shallowest;
        // its list index plus one becomes the 1-based layer number.
        var layers = borehole.Layers.OrderBy(x => x.TopElevation).ToList();
        var layer = layers.FirstOrDefault(HasAcceptedLaboratoryCompression);
        if (layer == null) return null;
        // The mid-layer effective stress is scaled by `Birim.Gm` into the kPa value the curve
        // calculation receives.
        var sigmaKpa = ReportEffectiveStressForLayerMidpoint(project, borehole, layer) * Birim.Gm;
        var mode = layer.ConsolidationLaboratorySelectionMode;
        // Manual mode uses the stored point indices for the virgin, Cc and Cr lines. Any other
        // accepted mode runs the automatic fit, whose flag is set when `ConsolidationOneriYontemi`
        // is 2 or more.
        var calculation = mode == "Manuel"
            ? AnalysisMath.CalculateManualConsolidationCurve(layer.ConsolidationLaboratoryPoints, sigmaKpa,
                layer.ConsolidationVirginPoint1Index, layer.ConsolidationVirginPoint2Index,
                layer.ConsolidationCcPoint1Index, layer.ConsolidationCcPoint2Index,
                layer.ConsolidationCrPoint1Index, layer.ConsolidationCrPoint2Index)
            : AnalysisMath.CalculateConsolidationCurve(layer.ConsolidationLaboratoryPoints, sigmaKpa, layer.ConsolidationOneriYontemi >= 2);
        return calculation.Success ? new ReportConsolidationLabSnapshot(layer, layers.IndexOf(layer) + 1, sigmaKpa, calculation, mode) : null;
    }

    /// <summary>Tabakadaki SPT kayıtlarının pozitif N60 ortalaması; kayıt yoksa null.</summary>
    private static decimal? ReportAverageN60ForLayer(ProjectData project, BoreholeData borehole, SoilLayer layer)
    {
        // Only records inside the layer by `ContainsExclusive` and with positive N60 count; for
        // example, N60 values 12, 0 and 18 average to 15.
        var values = borehole.SptRecords.Where(r => layer.ContainsExclusive(r.Elevation)).Select(r => r.N60).Where(v => v > 0m).ToList();
        return values.Count == 0 ? null : values.Average();
    }

    /// <summary>Sondaj boyunca toplam ve efektif düşey gerilme–derinlik grafiği; tabaka yoksa null.</summary>
    private static byte[] CreateReportEffectiveDepthPng(ProjectData project, BoreholeData borehole)
    {
        // A null borehole or a non-positive depth gives no chart.
        decimal maxD = borehole?.Depth ?? 0m;
        if (maxD <= 0m) return null;
        var pts = new List<(decimal D, decimal Total, decimal Effective)>();
        // Samples every 0.25 m from the surface; a 10 m borehole gives 41 points, the last at 10
        // m.
        for (decimal d = 0m; d <= maxD + 0.0001m; d += 0.25m)
        {
            var s = ReportVerticalStressesAtDepth(project, borehole, Math.Min(d, maxD));
            pts.Add((Math.Min(d, maxD), s.Total, s.Effective));
        }
        // The stress axis is at least 1 t/m² and gets 10% headroom; a maximum total stress of 18
        // gives an axis of 19.8.
        decimal maxS = Math.Max(1m, pts.Max(p => p.Total)) * 1.1m;
        return DepthChartPng(OrtakDil.Metin("Düşey Gerilme – Derinlik"), OrtakDil.Metin("σv, σ′v (t/m²)"), maxD, maxS,
            (OrtakDil.Metin("Toplam σv"), Color.DimGray, pts.Select(p => (p.D, p.Total)).ToList()),
            (OrtakDil.Metin("Efektif σ′v"), Color.RoyalBlue, pts.Select(p => (p.D, p.Effective)).ToList()));
    }

    /// <summary>Bodrum perdesi basınç dağılımı: kip 1 statik, 2 dinamik zemin, 3 dinamik su, 4 dinamik toplam.</summary>
    private static byte[] CreateReportBasementPressurePng(BasementReportSnapshot snapshot, string title, int mode)
    {
        // At least two points are needed to draw a line.
        if (snapshot == null || snapshot.Points.Count < 2) return null;
        decimal Value(BasementPressurePoint p) => mode switch
        {
            1 => Math.Max(p.StaticCombined, Math.Max(p.StaticSoil, p.StaticWater)),
            2 => p.DynamicSoil,
            3 => p.DynamicWater,
            _ => Math.Max(p.DynamicCombined, Math.Max(p.DynamicSoil, p.DynamicWater))
        };
        // The value axis floor of 0.1 and the wall height floor of 0.1 keep both chart scales
        // above zero.
        decimal maxP = Math.Max(0.1m, snapshot.Points.Max(Value)) * 1.1m;
        return DepthChartPng(OrtakDil.Metin(title), OrtakDil.Metin("Basınç (t/m²)"), Math.Max(0.1m, snapshot.WallHeight), maxP,
            (OrtakDil.Metin(title), Color.Firebrick, snapshot.Points.Select(p => (p.Depth, Value(p))).ToList()));
    }

    private static byte[] DepthChartPng(string title, string xLabel, decimal maxD, decimal maxX, params (string Name, Color Color, List<(decimal D, decimal X)> Points)[] curves)
    {
        // Uses a fixed 1200×800 canvas with an 800×640 plot area. Values map linearly from zero,
        // and depth grows downward; `maxD` and `maxX` must be non-zero.
        using var bmp = new Bitmap(1200, 800);
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        var plot = new RectangleF(110, 80, 800, 640);
        float X(decimal v) => plot.Left + (float)(v / maxX) * plot.Width;
        float Y(decimal d) => plot.Top + (float)(d / maxD) * plot.Height;
        using var titleFont = new Font("Arial", 20, FontStyle.Bold);
        using var small = new Font("Arial", 12);
        g.DrawString(title, titleFont, Brushes.Black, 110, 25);
        // Draws six grid lines each way, at fifths of the axis range, labelled with
        // Turkish-culture numbers to one decimal.
        for (int i = 0; i <= 5; i++)
        {
            g.DrawLine(Pens.Gainsboro, plot.Left, Y(maxD * i / 5), plot.Right, Y(maxD * i / 5));
            g.DrawString((maxD * i / 5).ToString("0.#", CultureInfo.GetCultureInfo("tr-TR")), small, Brushes.Black, 60, Y(maxD * i / 5) - 7);
            g.DrawLine(Pens.Gainsboro, X(maxX * i / 5), plot.Top, X(maxX * i / 5), plot.Bottom);
            g.DrawString((maxX * i / 5).ToString("0.#", CultureInfo.GetCultureInfo("tr-TR")), small, Brushes.Black, X(maxX * i / 5) - 12, plot.Bottom + 8);
        }
        g.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);
        g.DrawString(xLabel, small, Brushes.Black, plot.Left + 330, plot.Bottom + 35);
        g.DrawString(OrtakDil.Metin("Derinlik (m)"), small, Brushes.Black, 10, plot.Top - 25);
        float ly = plot.Top;
        foreach (var c in curves)
        {
            using var pen = new Pen(c.Color, 3);
            // A curve with one point or fewer is skipped, but its legend entry is still drawn;
            // entries stack 30 px apart to the right of the plot.
            if (c.Points.Count > 1) g.DrawLines(pen, c.Points.Select(p => new PointF(X(p.X), Y(p.D))).ToArray());
            g.DrawLine(pen, plot.Right + 20, ly + 8, plot.Right + 55, ly + 8);
            g.DrawString(c.Name, small, Brushes.Black, plot.Right + 60, ly);
            ly += 30;
        }
        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png);
        return ms.ToArray();
    }

    /// <summary>Bodrum perdesinde bir derinlikteki statik ve dinamik basınçlar (t/m²).</summary>
    private static class BasementPressureSolver
    {
        /// <summary>
        /// behavior 1: üst %20'de 0.20, altında 0.30; 2: 0.30; diğer: 0.20 katsayısı, taban düşey
        /// efektif gerilmesiyle çarpılır. Su basıncı YASS altında γw·hw; dinamik su
        /// 0.875·kh·γw·√(hw·dsu); dinamik zemin kh·γ·h.
        /// </summary>
        internal static BasementPressurePoint Calculate(decimal depth, decimal h, decimal gamma, decimal gammaWater, decimal surcharge,
            int basementCount, int behavior, decimal kh, decimal ygs, bool noGroundwater)
        {
            // `dsu` is the depth of water above the wall base, `h - ygs`. It is zero when there is
            // no groundwater or the water level lies below the base.
            decimal dsu = noGroundwater ? 0m : Math.Max(0m, h - ygs);
            // The submerged part uses buoyant weight (γ−γw, floored at 0); h=6, ygs=2, γ=1.9,
            // γw=1.0, surcharge 1 gives 1.9·2+0.9·4+1 = 8.4.
            decimal effectiveOverburden = gamma * (h - dsu) + Math.Max(0m, gamma - gammaWater) * dsu + surcharge;
            // Behavior 1 switches on depth alone; with h=6, a depth of 1 (≤1.2) gives 0.20·8.4 =
            // 1.68, and deeper points give 0.30·8.4 = 2.52.
            decimal coefficient = behavior switch { 1 => depth <= 0.20m * h ? 0.20m : 0.30m, 2 => 0.30m, _ => 0.20m };
            decimal staticSoil = coefficient * effectiveOverburden;
            decimal waterHeight = noGroundwater ? 0m : Math.Max(0m, depth - ygs);
            decimal staticWater = gammaWater * waterHeight;
            decimal dynamicSoil = kh * gamma * h;
            // Dynamic water is zero above the water level; kh=0.2 at depth 6 with the values above
            // gives 0.875·0.2·1.0·√(4·4) = 0.7.
            decimal dynamicWater = waterHeight <= 0m || dsu <= 0m ? 0m : 0.875m * kh * gammaWater * (decimal)Math.Sqrt((double)(waterHeight * dsu));
            return new BasementPressurePoint(depth, staticSoil, staticWater, staticSoil + staticWater, dynamicSoil, dynamicWater, dynamicSoil + dynamicWater);
        }
    }
}
