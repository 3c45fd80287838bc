/*
 * Draws a seismic response spectrum chart, fills an AFAD summary grid, keeps the building
 * classification fields in step, and checks borehole depths against a computed effective depth.
 * The paint handler plots `_spectrum` as a solid curve in the selected level's colour over dashed
 * curves for the other levels, on a fixed 0–7.5 s period axis. Classification changes write BKS,
 * BYS and the importance factor into the project, re-derive DTS, rebuild the summary and raise
 * `ProjectChanged`. For depth, `CalculateEffectiveDepth` passes a layer-by-layer effective
 * vertical stress function to `AnalysisMath.FindEffectiveDepth`. `RefreshDepthCheck` then stores
 * that depth in the settlement settings and compares every borehole against it, optionally raising
 * it to the 1.5B rule.
 */
using QuadeLin.Ortak;
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    private void pnlSpectrum_Paint(object? sender, PaintEventArgs e)
    {
        e.Graphics.Clear(Color.White);
        var b = pnlSpectrum.ClientRectangle;
        // The plot area has a 55 px left margin and an 18 px top margin. It keeps at least 100×90
        // px even when the panel is smaller.
        var plot = new Rectangle(55, 18, Math.Max(100, b.Width - 80), Math.Max(90, b.Height - 55));
        e.Graphics.DrawRectangle(Pens.Gray, plot);
        // A line needs at least two points, so until a spectrum is calculated only a hint is
        // drawn.
        if (_spectrum.Count < 2)
        {
            e.Graphics.DrawString(OrtakDil.Metin("Ss, S1, PGA ve PGV değerlerini girip HESAPLA'ya basın."), Font, Brushes.DimGray,
                plot.Left + 12, plot.Top + 12);
            return;
        }
        var aktif = OrtakDil.Geri(cmbAfadLevel.Text);
        // Every level except the special earthquake spectrum is drawn as a background curve.
        // Levels with fewer than two points are dropped.
        var visible = DuzeyRenkleri.Where(d => d.Key != "Özel Deprem Spektrumu")
            .Select(d => (Name: d.Key, d.Color, Points: SpektrumNoktalari(LevelData(d.Key)).Select(p => (Period: p.T, Acceleration: p.A)).ToList()))
            .Where(x => x.Points.Count > 1).ToList();
        // The 0.1 floor keeps `maxY` positive, so the divisions in `P` stay finite. For example,
        // if every Sa is 0.05, the axis still tops out at 0.1.
        var maxY = Math.Max(0.1, _spectrum.Max(p => p.Sa));
        foreach (var item in visible) maxY = Math.Max(maxY, item.Points.Max(p => p.Acceleration));
        // There are five divisions on each axis. X labels run 0, 1.5, 3 … 7.5 s. Y labels fall
        // from `maxY` to 0, so with `maxY` = 1.2 they read 1.2, 0.96, 0.72, 0.48, 0.24, 0.
        for (int i = 0; i <= 5; i++)
        {
            var x = plot.Left + i * plot.Width / 5f;
            var y = plot.Top + i * plot.Height / 5f;
            e.Graphics.DrawLine(Pens.Gainsboro, x, plot.Top, x, plot.Bottom);
            e.Graphics.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
            e.Graphics.DrawString(OrtakDil.Metin((7.5 * i / 5).ToString("0.##")), Font, Brushes.DimGray, x - 8, plot.Bottom + 5);
            e.Graphics.DrawString(OrtakDil.Metin((maxY * (5 - i) / 5).ToString("0.##")), Font, Brushes.DimGray, 5, y - 7);
        }
        foreach (var item in visible)
        {
            using var gri = new Pen(item.Color, 1.4f) { DashStyle = DashStyle.Dash };
            for (int i = 1; i < item.Points.Count; i++)
                e.Graphics.DrawLine(gri, P(item.Points[i - 1]), P(item.Points[i]));
        }
        var aktifRenk = DuzeyRenkleri.FirstOrDefault(d => d.Key == aktif).Color;
        // An empty colour falls back to RoyalBlue, so the edited curve is always drawn in a
        // visible colour.
        if (aktifRenk.IsEmpty) aktifRenk = Color.RoyalBlue;
        using var koyu = new Pen(aktifRenk, 2.2f);
        for (int i = 1; i < _spectrum.Count; i++) e.Graphics.DrawLine(koyu, P(_spectrum[i - 1]), P(_spectrum[i]));
        var y0 = plot.Top + 6f;
        // The legend sits at the top right with one 16 px row per entry. The edited level comes
        // first with a solid thicker line, followed by every visible level with a dashed line.
        foreach (var (isim, renk, aktifMi) in new[] { (Name: aktif, Color: aktifRenk, Active: true) }
            .Concat(visible.Select(o => (o.Name, o.Color, Active: false))))
        {
            using var pen = new Pen(renk, aktifMi ? 2.2f : 1.4f) { DashStyle = aktifMi ? DashStyle.Solid : DashStyle.Dash };
            e.Graphics.DrawLine(pen, plot.Right - 120, y0 + 7, plot.Right - 96, y0 + 7);
            e.Graphics.DrawString(isim + (aktifMi ? OrtakDil.Metin(" (düzenlenen)") : ""), Font, Brushes.DimGray, plot.Right - 92, y0);
            y0 += 16;
        }
        e.Graphics.DrawString(OrtakDil.Metin("Sae(T) (g)"), Font, Brushes.DimGray, 5, 2);
        e.Graphics.DrawString(OrtakDil.Metin("T (s)"), Font, Brushes.DimGray, plot.Right - 30, plot.Bottom + 25);
        // Maps period 0–7.5 s onto the plot width and acceleration 0–`maxY` from the bottom edge
        // to the top. For example, with a 500 px width, T = 1.5 s lands 100 px right of the left
        // edge.
        PointF P((double Period, double Acceleration) p) => new((float)(plot.Left + p.Period / 7.5 * plot.Width), (float)(plot.Bottom - p.Acceleration / maxY * plot.Height));
    }

    private void RefreshAfadSummary()
    {
        // The grid is cleared and rebuilt on every call. BKS, DTS and BYS are read from the combo
        // boxes, not from the project.
        var data = CurrentLevelData();
        dgvAfadSummary.Rows.Clear();
        dgvAfadSummary.Rows.Add("Deprem Yer Hareketi", OrtakDil.Geri(cmbAfadLevel.Text));
        dgvAfadSummary.Rows.Add("Yerel Zemin", _project.Soil.SelectedSiteClass);
        dgvAfadSummary.Rows.Add("Ss", FormatDecimal(data.Ss)); dgvAfadSummary.Rows.Add("S1", FormatDecimal(data.S1));
        dgvAfadSummary.Rows.Add("Fs", FormatDecimal(data.Fs)); dgvAfadSummary.Rows.Add("F1", FormatDecimal(data.F1));
        dgvAfadSummary.Rows.Add("SDS", FormatDecimal(data.Sds)); dgvAfadSummary.Rows.Add("SD1", FormatDecimal(data.Sd1));
        dgvAfadSummary.Rows.Add("PGA", FormatDecimal(data.Pga)); dgvAfadSummary.Rows.Add("PGV", FormatDecimal(data.Pgv));
        dgvAfadSummary.Rows.Add("BKS", OrtakDil.Geri(cmbBks.Text)); dgvAfadSummary.Rows.Add("DTS", OrtakDil.Geri(cmbDts.Text));
        dgvAfadSummary.Rows.Add("BYS", OrtakDil.Geri(cmbBys.Text));
        // The importance factor is recomputed from the BKS combo rather than read back from the
        // stored value.
        dgvAfadSummary.Rows.Add("Önem Katsayısı I", FormatDecimal(ImportanceForBks(OrtakDil.Geri(cmbBks.Text))));
    }

    private void classification_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Programmatic combo changes during loading must not write back into the project.
        if (_loading) return;
        _project.Report.Afad.Bks = OrtakDil.Geri(cmbBks.Text);
        _project.Report.Afad.Bys = OrtakDil.Geri(cmbBys.Text);
        _project.Report.Afad.ImportanceFactor = ImportanceForBks(OrtakDil.Geri(cmbBks.Text));
        // `ApplyAutoDts` runs before the summary is rebuilt, because the summary reads the DTS
        // combo that it sets.
        ApplyAutoDts();
        RefreshAfadSummary();
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>BKS ve SDS'den otomatik DTS belirler.</summary>
    private void ApplyAutoDts()
    {
        // The DD-2 level's SDS is used whatever level is selected, and 0 when DD-2 data is absent.
        var dts = TbdyDts.Belirle(OrtakDil.Geri(cmbBks.Text), _project.Report.Afad.Dd2?.Sds ?? 0);
        // `_loading` is raised so that setting `cmbDts` does not re-enter change handlers. The
        // previous value is restored, so a call made during loading leaves loading on.
        var oncesi = _loading;
        _loading = true;
        try
        {
            // An empty DTS result clears the combo selection instead of selecting an item.
            if (string.IsNullOrEmpty(dts))
                cmbDts.SelectedIndex = -1;
            else SelectCombo(cmbDts, dts);
        }
        finally { _loading = oncesi; }
        _project.Report.Afad.Dts = dts;
    }

    /// <summary>
    /// BKS "1" gives 1.5 and "2" gives 1.2. Anything else, including an empty string, gives 1.0.
    /// </summary>
    private static decimal ImportanceForBks(string bks) => bks switch { "1" => 1.5m, "2" => 1.2m, _ => 1.0m };

    /// <summary>
    /// All four parameters must be positive for the current level to count as having data.
    /// </summary>
    private bool CurrentAfadHasData() => CurrentLevelData().Ss > 0 && CurrentLevelData().S1 > 0
        && CurrentLevelData().Sds > 0 && CurrentLevelData().Sd1 > 0;

    // ===================================================================
    // SONDAJ DERİNLİĞİ KONTROLÜ (7.3)
    // ===================================================================
    private void LoadDepth()
    {
        chkDepthOnePointFiveB.Checked = _project.Report.BoreholeDepth.ApplyOnePointFiveBCheck;
        cmbDepthBorehole.Items.Clear();
        foreach (var borehole in _project.Boreholes) cmbDepthBorehole.Items.Add(borehole.Name);
        var current = _project.Report.BoreholeDepth.SelectedBoreholeName;
        SelectCombo(cmbDepthBorehole, current);
        // When the stored borehole name is not found, the first borehole is selected so the check
        // has something to show.
        if (cmbDepthBorehole.SelectedIndex < 0 && cmbDepthBorehole.Items.Count > 0) cmbDepthBorehole.SelectedIndex = 0;
        RefreshDepthCheck();
    }

    private void cmbDepthBorehole_SelectedIndexChanged(object? sender, EventArgs e) { if (!_loading) RefreshDepthCheck(); }
    private void chkDepthOnePointFiveB_CheckedChanged(object? sender, EventArgs e) => RefreshDepthCheck();

    private void btnDepthCalculate_Click(object? sender, EventArgs e)
    {
        // Boreholes are matched by name, ignoring case. The selected item is used when present,
        // otherwise the typed text.
        var selected = _project.Boreholes.FirstOrDefault(b =>
            string.Equals(b.Name, cmbDepthBorehole.SelectedItem?.ToString() ?? cmbDepthBorehole.Text, StringComparison.OrdinalIgnoreCase));
        if (selected is null)
        {
            Mesaj.Show(this, "Etkin derinlik hesabı için sondaj seçin.", "Sondaj Derinliği", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        decimal effective = CalculateEffectiveDepth(selected);
        // `CalculateEffectiveDepth` returns 0 when there is no pressure or there are no layers.
        // Any result not below the foundation level is therefore treated as a failure.
        if (effective <= _project.Building.FoundationDepth)
        {
            Mesaj.Show(this, "Etkin derinlik hesaplanamadı. Temel basıncı ve zemin tabakası verilerini kontrol edin.", "Sondaj Derinliği", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        _project.Settlement.EffectiveDepth = effective;
        if (!_project.Settlement.UseManualThickness)
        {
            // Unless entered manually, the compressible thickness is min(effective − Df, 5B),
            // floored at 0.01. For example, effective 12, Df 2 and B 1.5 give min(10, 7.5) = 7.5.
            decimal selectedWidth = ReportFoundationDimensions().Short;
            _project.Settlement.CompressibleThickness = Math.Max(0.01m,
                Math.Min(effective - _project.Building.FoundationDepth, 5m * Math.Max(0.01m, selectedWidth)));
        }
        ProjectChanged?.Invoke(this, EventArgs.Empty);
        RefreshDepthCheck();
    }

    private decimal DepthAnalysisGrossPressure()
    {
        // A gross pressure entered in the settlement settings takes priority over any derived
        // value.
        if (_project.Settlement.GrossPressure > 0) return _project.Settlement.GrossPressure;
        var foundationDimensions = ReportFoundationDimensions();
        var area = Math.Max(0.000001m, foundationDimensions.Short * foundationDimensions.Long);
        var type = (_project.Building.FoundationType ?? string.Empty).Trim();
        // Isolated, strip and circular footings use the report's average base pressure, or else
        // the building's average pressure. Other types divide building weight by the rectangular
        // plan area.
        if (type is "Tekil" or "Sürekli" or "Dairesel Tekil")
            return _project.Report.General.AverageBasePressure > 0
                ? _project.Report.General.AverageBasePressure
                : Math.Max(0, _project.Building.AveragePressure);
        if (_project.Building.BuildingWeight > 0) return _project.Building.BuildingWeight / area;
        return _project.Report.General.AverageBasePressure > 0
            ? _project.Report.General.AverageBasePressure
            : Math.Max(0, _project.Building.AveragePressure);
    }

    private decimal EffectiveStressAtDepth(BoreholeData borehole, decimal depth)
    {
        // A depth of zero or less, or a borehole without layers, gives zero stress.
        if (depth <= 0 || borehole.Layers.Count == 0) return 0m;
        var (dry, waterLevel) = YeraltiSuyu.Durum(_project, borehole);
        decimal stress = 0m;
        // Layers are taken from the top down, and each one is clipped to the slice from max(0,
        // top) to min(depth, bottom). Soil above water uses the natural unit weight, and soil
        // below uses saturated minus 1. For example, a layer 0–4 m with water at 2 m, γn 1.8, γsat
        // 2.0 and depth 3 gives 2·1.8 + 1·1.0 = 4.6.
        foreach (var layer in borehole.Layers.OrderBy(layer => layer.TopElevation))
        {
            var top = Math.Max(0, layer.TopElevation);
            var bottom = Math.Min(depth, layer.BottomElevation);
            if (bottom <= top) continue;
            if (dry || waterLevel >= bottom) stress += (bottom - top) * layer.NaturalUnitWeight;
            else if (waterLevel <= top) stress += (bottom - top) * Math.Max(0, layer.SaturatedUnitWeight - 1m);
            else
            {
                stress += (waterLevel - top) * layer.NaturalUnitWeight;
                stress += (bottom - waterLevel) * Math.Max(0, layer.SaturatedUnitWeight - 1m);
            }
            // Stops once the slice reaches the requested depth.
            if (bottom >= depth) return stress;
        }
        // Below the last layer, the last layer's weights are extended from its bottom down to the
        // requested depth, split at the water level in the same way.
        var last = borehole.Layers.OrderBy(layer => layer.TopElevation).Last();
        var lastBottom = Math.Max(0, last.BottomElevation);
        if (depth > lastBottom)
        {
            if (dry || waterLevel >= depth) stress += (depth - lastBottom) * last.NaturalUnitWeight;
            else if (waterLevel <= lastBottom) stress += (depth - lastBottom) * Math.Max(0, last.SaturatedUnitWeight - 1m);
            else
            {
                stress += (waterLevel - lastBottom) * last.NaturalUnitWeight;
                stress += (depth - waterLevel) * Math.Max(0, last.SaturatedUnitWeight - 1m);
            }
        }
        return stress;
    }

    private decimal FoundationAreaForDepthAnalysis()
    {
        if ((_project.Building.FoundationType ?? string.Empty).Trim() == "Dairesel Tekil")
        {
            var diameter = Math.Max(0.01m, _project.Building.CircularFoundationDiameter);
            // Circular area is πD²/4, so D = 2 m gives about 3.14 m².
            return (decimal)Math.PI * diameter * diameter / 4m;
        }
        var foundationDimensions = ReportFoundationDimensions();
        return Math.Max(0.000001m, foundationDimensions.Short * foundationDimensions.Long);
    }

    private decimal CalculateEffectiveDepth(BoreholeData borehole)
    {
        decimal foundationDepth = Math.Max(0, _project.Building.FoundationDepth);
        decimal grossPressure = DepthAnalysisGrossPressure();
        if (grossPressure <= 0 || borehole.Layers.Count == 0) return 0m;
        var foundationDimensions = ReportFoundationDimensions();
        decimal foundationWidth = Math.Max(0.01m, foundationDimensions.Short);
        // The length is never taken as less than the width.
        decimal foundationLength = Math.Max(foundationWidth, foundationDimensions.Long);
        decimal foundationArea = FoundationAreaForDepthAnalysis();
        // The search limit is the larger of the borehole depth and Df + max(30, 10B), capped at
        // 300 m. For example, B 2, Df 1.5 and a 15 m borehole give 31.5 m.
        decimal maxDepth = Math.Min(300m, Math.Max(borehole.Depth, foundationDepth + Math.Max(30m, 10m * foundationWidth)));

        // The search uses a 0.10 stress ratio and Boussinesq distribution, and only the resulting
        // depth is kept.
        return AnalysisMath.FindEffectiveDepth(
            grossPressure, foundationWidth, foundationLength, foundationArea,
            _project.Building.FoundationType, foundationDepth, depth => EffectiveStressAtDepth(borehole, depth),
            maxDepth, 0.10m, "Boussinesq").Depth;
    }

    private void RefreshDepthCheck()
    {
        dgvDepthCheck.Rows.Clear();
        // Unlike the label lookup below, the effective depth falls back to the first borehole when
        // nothing matches.
        var seçili = _project.Boreholes.FirstOrDefault(b =>
                     string.Equals(b.Name, cmbDepthBorehole.SelectedItem?.ToString() ?? cmbDepthBorehole.Text, StringComparison.OrdinalIgnoreCase))
                 ?? _project.Boreholes.FirstOrDefault();
        if (seçili is not null)
        {
            decimal hesaplanan = CalculateEffectiveDepth(seçili);
            // A zero result keeps the previously stored effective depth.
            if (hesaplanan > 0) _project.Settlement.EffectiveDepth = hesaplanan;
        }
        var requiredBasedOnData = _project.Settlement.EffectiveDepth;

        var width = ReportFoundationDimensions().Short;
        // The 1.5B rule requires Df + 1.5·B. For example, Df 2 and B 2 require 5 m, which
        // overrides an effective depth of 4.2 when the box is checked.
        decimal oranKural = _project.Building.FoundationDepth + 1.5m * width;
        decimal gerekli = chkDepthOnePointFiveB.Checked ? Math.Max(requiredBasedOnData, oranKural) : requiredBasedOnData;

        foreach (var borehole in _project.Boreholes)
        {
            decimal current = borehole.Depth;
            // Every borehole is judged against the same required depth, which comes from the
            // selected borehole.
            string verdict = gerekli <= 0 ? "Etkin derinlik hesaplanmadı" : DerinlikHukmu(current, gerekli);
            dgvDepthCheck.Rows.Add(borehole.Name, FormatDecimal(current),
                requiredBasedOnData > 0 ? FormatDecimal(requiredBasedOnData) : "—",
                gerekli > 0 ? FormatDecimal(gerekli) : "—", verdict);
        }
        var selected = _project.Boreholes.FirstOrDefault(b =>
            string.Equals(b.Name, cmbDepthBorehole.SelectedItem?.ToString() ?? cmbDepthBorehole.Text, StringComparison.OrdinalIgnoreCase));
        // With no matching selection, the grid still lists every borehole, but the label reports
        // that none is selected.
        if (selected is null)
        {
            lblDepthResult.Text = "Sondaj seçilmedi.";
            pnlDepth.Invalidate();
            return;
        }

        decimal appliedPressure = DepthAnalysisGrossPressure();
        lblDepthResult.Text = requiredBasedOnData <= 0
            ? $"{selected.Name}: Etkin derinlik hesaplanmadı. Yukarıdaki 'Etkin Derinliği Hesapla' düğmesini kullanın. q₀={appliedPressure:0.###} t/m²."
            : $"{selected.Name}: mevcut {selected.Depth:0.##} m | etkin {requiredBasedOnData:0.##} m | gerekli {gerekli:0.##} m → {DerinlikHukmu(selected.Depth, gerekli)}  |  kriter: Δσz = 0,10·σ′v";
        pnlDepth.Invalidate();
    }

    /// <summary>
    /// A depth is sufficient when the existing depth is at least the required one. Otherwise the
    /// shortfall is shown to two decimals, so 10 m against 12.35 m reads 2.35.
    /// </summary>
    private static string DerinlikHukmu(decimal mevcut, decimal gerekli) => mevcut >= gerekli
        ? OrtakDil.C("Yeterli")
        : OrtakDil.K("Yetersiz (eksik {0} m)", new object[] { (gerekli - mevcut).ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) });
}
