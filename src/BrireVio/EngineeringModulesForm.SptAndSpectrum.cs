/*
 * Runs four engineering tabs: SPT-based bearing capacity and Burland–Burbidge settlement, a
 * horizontal elastic and reduced design spectrum, and an effective-depth curve with its Word/PDF
 * pre-report. The SPT handler averages N values from the selected borehole over depth windows
 * below the foundation. It passes them to AnalysisMath, fills a grid and a text box, and writes
 * every result onto borehole.AnalysisResult while adding report sections. The spectrum handler
 * fills _spectrum, which the paint and export handlers read. The depth handler fills _depthCurve
 * and stores the effective depth in the project, and the report handler reuses that curve,
 * computing it first when it is empty.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO.Compression;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class EngineeringModulesForm : Form
{
    // ══════════════════════════════════════════
    // SPT BURLAND-BURBIDGE HESAP
    // ══════════════════════════════════════════
    private void btnSptCalculate_Click(object? sender, EventArgs e)
    {
        var borehole = CurrentSptBorehole();
        // The grid is cleared before the guard, so an early return never leaves rows from a
        // previously calculated borehole.
        dgvSptIntermediate.Rows.Clear();

        if (borehole == null || borehole.SptNotPerformed || borehole.SptRecords.Count == 0)
        {
            // Comparing with true means a null borehole gets the "no SPT record" message rather
            // than the "not performed" one.
            rtbSptResult.Text = borehole?.SptNotPerformed == true
                ? "Seçilen sondaj için SPT yapılmadı olarak işaretlenmiştir; SPT taşıma gücü ve Burland–Burbidge oturması uygulanmaz."
                : "Seçilen sondajda SPT kaydı bulunmuyor.";
            return;
        }

        SyncSptModuleProjectValues();

        var df = nudSptDf.Value;
        // B is floored at 0.01 m and L is forced to at least B, so L/B is never below 1; for
        // example B=2 and L=1.5 gives L=2.
        var B = Math.Max(0.01m, nudSptB.Value);
        var L = Math.Max(B, nudSptL.Value);
        // Elevation is compared with Df as a depth below ground, so ascending order puts the
        // shallowest record first and the deepest at [^1].
        var records = borehole.SptRecords.OrderBy(item => item.Elevation).ToList();

        // --- 1) TAŞIMA GÜCÜ: Meyerhof–Bowles SPT ampirik ---
        decimal zoneTop = Math.Max(0m, df);
        // The bearing zone runs from Df to Df+2B, clipped to the borehole depth; with Df=1.5, B=2
        // and a 4 m borehole it is 1.5–4.0 m instead of 1.5–5.5 m.
        decimal zoneBottom = Math.Min(borehole.Depth, df + 2 * B);
        var bearingRecords = records.Where(r => r.Elevation >= zoneTop && r.Elevation <= zoneBottom).ToList();
        // This average uses raw N, not N60, and falls to 0 when no record lies in the zone.
        decimal n60Bearing = bearingRecords.Count == 0
            ? 0m
            : bearingRecords.Average(r => (decimal)r.N);
        // A manual N is clamped at zero; the automatic average is still shown beside it in the
        // grid and text.
        decimal bearingN = chkSptManualN.Checked ? Math.Max(0m, nudSptManualN.Value) : n60Bearing;
        var bearingCalc = AnalysisMath.CalculateSptBearing(bearingN, B, df, zoneTop, zoneBottom);

        var foundationLayer = GetLayerAtDepth(borehole, df);
        // A cohesive contact layer at Df suppresses the bearing result in the grid, the text and
        // the stored values, although qa is still computed.
        bool isCohesiveMatBase = foundationLayer != null && IsPredominantlyCohesive(foundationLayer.SoilCode);

        // --- 2) OTURMA: Burland–Burbidge (1985) ani oturma ---
        var settlementRecords = records.Where(r => r.Elevation >= df && r.Elevation <= df + 2 * B).ToList();
        // True only when at least two records lie in Df..Df+2B and the deepest one has a lower N
        // than the shallowest; the flag only feeds BurlandBurbidgeZ1.
        bool sptIncreasing = settlementRecords.Count >= 2 && settlementRecords[^1].N < settlementRecords[0].N;
        decimal z1m = AnalysisMath.BurlandBurbidgeZ1(B, sptIncreasing);
        // The settlement averaging window is Df to Df+z1, clipped to the borehole depth.
        decimal sptSettlementBottom = Math.Min(borehole.Depth, df + z1m);
        var n60Records = records.Where(r => r.Elevation >= df && r.Elevation <= sptSettlementBottom).ToList();
        // When that window holds no record, the bearing-zone records are averaged instead; the
        // text still labels the window Df–z1.
        if (n60Records.Count == 0)
        {
            n60Records = bearingRecords;
        }
        // Unlike the bearing average, this one averages each record's N60.
        decimal n60Avg = n60Records.Count == 0 ? 0m : n60Records.Average(r => r.N60);
        decimal n60Used = chkSptManualN60.Checked ? Math.Max(0m, nudSptManualN60.Value) : n60Avg;
        // The load-condition index 1 is passed as a boolean and is stored the same way as
        // SptSettlementDynamicLoading further down.
        var settlementCalc = AnalysisMath.CalculateBurlandBurbidge(
            n60Used,
            B,
            L,
            nudSptQnet.Value,
            nudSptDz.Value,
            z1m,
            OrtakDil.Geri(cmbSptSoilType.Text),
            cmbSptLoadCondition.SelectedIndex == 1,
            nudSptYears.Value);

        // Each grid row holds a symbol, its formatted value and a note, which for the N rows
        // states whether a manual value or the automatic window was used.
        dgvSptIntermediate.Rows.Add(new object[] { "Taşıma N", bearingN.ToString("0.###"), chkSptManualN.Checked ? $"MANUEL (otomatik ort.={n60Bearing:0.###})" : $"Otomatik: {zoneTop:0.##}–{zoneBottom:0.##} m etki zonu" });
        dgvSptIntermediate.Rows.Add(new object[] { "Kd", bearingCalc.Kd.ToString("0.###"), "1+0,33·Df/B ≤ 1,33" });
        dgvSptIntermediate.Rows.Add(new object[] { "qa", isCohesiveMatBase ? "Uygulanmadı" : $"{bearingCalc.QaKpa:0.###} kPa / {bearingCalc.QaTm2:0.###} t/m²", "Meyerhof–Bowles SPT ampirik" });
        dgvSptIntermediate.Rows.Add(new object[] { "Oturma N60", n60Used.ToString("0.###"), chkSptManualN60.Checked ? $"MANUEL (otomatik ort.={n60Avg:0.###})" : $"Otomatik Df–z1: {df:0.##}–{sptSettlementBottom:0.##} m" });
        dgvSptIntermediate.Rows.Add(new object[] { "N60 düzeltilmiş", settlementCalc.AdjustedN60.ToString("0.###"), OrtakDil.Geri(cmbSptSoilType.Text) });
        dgvSptIntermediate.Rows.Add(new object[] { "Ic", settlementCalc.Ic.ToString("0.#####"), "1,71/N60^1,4" });
        dgvSptIntermediate.Rows.Add(new object[] { "fsh", settlementCalc.Fsh.ToString("0.###"), "Temel L/B şekil faktörü" });
        dgvSptIntermediate.Rows.Add(new object[] { "z1", settlementCalc.Z1.ToString("0.###") + " m", settlementCalc.Trend });
        dgvSptIntermediate.Rows.Add(new object[] { "dz / f1", $"{settlementCalc.Dz:0.###} m / {settlementCalc.F1:0.###}", "Sıkışabilir tabaka düzeltmesi" });
        dgvSptIntermediate.Rows.Add(new object[] { "R3 / Rt / ftc", $"{settlementCalc.R3:0.###} / {settlementCalc.Rt:0.###} / {settlementCalc.Ftc:0.###}", $"t={nudSptYears.Value:0} yıl" });
        dgvSptIntermediate.Rows.Add(new object[] { "qnet", settlementCalc.QnetKpa.ToString("0.###") + " kPa", "q₀ (ana oturma girdisi) − σ′v0(Df)" });
        dgvSptIntermediate.Rows.Add(new object[] { "S", $"{settlementCalc.SettlementMm:0.###} mm = {settlementCalc.SettlementCm:0.###} cm", "Burland–Burbidge (1985)" });

        var sptBearingLine = !isCohesiveMatBase
            ? $"qa = {bearingCalc.QaKpa:0.###} kPa = {bearingCalc.QaTm2:0.###} t/m²"
            : "SPT taşıma gücü uygulanmadı: temel temas tabakası " + (foundationLayer?.SoilCode ?? "") + " ve yöntem killi/kohezyonlu zeminler için önerilmez.";
        rtbSptResult.Text =
            $"SPT İLE AMPİRİK TAŞIMA GÜCÜ / OTURMA\n" +
            $"=========================================\n" +
            $"Sondaj             : {borehole.Name}\n" +
            $"B / L / Df         : {B:0.###} / {L:0.###} / {df:0.###} m\n\n" +
            $"MEYERHOF–BOWLES TAŞIMA GÜCÜ\n" +
            $"N hesap / otomatik : {bearingN:0.###} / {n60Bearing:0.###}{(chkSptManualN.Checked ? "  [MANUEL]" : "")}\n" +
            $"Kd                 : {bearingCalc.Kd:0.###}\n" +
            sptBearingLine +
            $"\n\nBURLAND–BURBIDGE (1985) ANI OTURMA\n" +
            $"N60 hesap / otomatik / düzeltilmiş : {n60Used:0.###} / {n60Avg:0.###} / {settlementCalc.AdjustedN60:0.###}{(chkSptManualN60.Checked ? "  [MANUEL]" : "")}\n" +
            $"Ic / fsh / f1 / ftc   : {settlementCalc.Ic:0.#####} / {settlementCalc.Fsh:0.###} / {settlementCalc.F1:0.###} / {settlementCalc.Ftc:0.###}\n" +
            $"qnet                   : {settlementCalc.QnetKpa:0.###} kPa\n" +
            $"S                      : {settlementCalc.SettlementCm:0.###} cm\n";

        // Manual N and N60 inputs are stored even when their checkboxes are off, and qa is stored
        // as 0 for a cohesive contact layer, so the report-section test below skips it.
        borehole.AnalysisResult.SptBearingAverageN = bearingN;
        borehole.AnalysisResult.SptBearingUseManualN = chkSptManualN.Checked;
        borehole.AnalysisResult.SptBearingManualN = nudSptManualN.Value;
        borehole.AnalysisResult.SptBearingKd = bearingCalc.Kd;
        borehole.AnalysisResult.SptBearingZoneTop = bearingCalc.ZoneTop;
        borehole.AnalysisResult.SptBearingZoneBottom = bearingCalc.ZoneBottom;
        borehole.AnalysisResult.SptBearingQaKpa = isCohesiveMatBase ? 0m : bearingCalc.QaKpa;
        borehole.AnalysisResult.SptBearingQaTm2 = isCohesiveMatBase ? 0m : bearingCalc.QaTm2;
        borehole.AnalysisResult.SptSettlementAverageN60 = n60Used;
        borehole.AnalysisResult.SptSettlementUseManualN60 = chkSptManualN60.Checked;
        borehole.AnalysisResult.SptSettlementManualN60 = nudSptManualN60.Value;
        borehole.AnalysisResult.SptSettlementAdjustedN60 = settlementCalc.AdjustedN60;
        borehole.AnalysisResult.SptSettlementIc = settlementCalc.Ic;
        borehole.AnalysisResult.SptSettlementFsh = settlementCalc.Fsh;
        borehole.AnalysisResult.SptSettlementZ1 = settlementCalc.Z1;
        borehole.AnalysisResult.SptSettlementDz = settlementCalc.Dz;
        borehole.AnalysisResult.SptSettlementF1 = settlementCalc.F1;
        borehole.AnalysisResult.SptSettlementFtc = settlementCalc.Ftc;
        borehole.AnalysisResult.SptSettlementQnetKpa = settlementCalc.QnetKpa;
        borehole.AnalysisResult.SptSettlementYears = nudSptYears.Value;
        borehole.AnalysisResult.SptSettlementDynamicLoading = cmbSptLoadCondition.SelectedIndex == 1;
        borehole.AnalysisResult.SptSettlementSoilType = settlementCalc.SoilType;
        borehole.AnalysisResult.SptSettlementCm = settlementCalc.SettlementCm;
        borehole.AnalysisResult.SptModuleNote = isCohesiveMatBase
            ? "SPT taşıma gücü kohezyonlu temas tabakası nedeniyle uygulanmadı."
            : "Hesaplandı";
        // Sections are only added here, never removed, so a later run with qa or S at zero leaves
        // earlier sections in place.
        if (!isCohesiveMatBase && borehole.AnalysisResult.SptBearingQaTm2 > 0)
        {
            AddReportSections("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.6");
        }
        if (borehole.AnalysisResult.SptSettlementCm > 0)
        {
            AddReportSections("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.4");
        }
        // While calculated views are being restored, the project is not marked changed and
        // ProjectChanged is not raised, so replaying stored results does not dirty the project.
        HasChanges = !_restoringCalculatedViews;
        if (!_restoringCalculatedViews)
        {
            ProjectChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Sums thickness times unit weight for each layer between 0 and depth, then subtracts the
    /// depth below the water table with no multiplier, which is a water unit weight of 1 in the
    /// layer weights' units. Example: one layer 0–5 m, natural 1.8, saturated 2.0, water at 2 m,
    /// depth 4 m gives 2×1.8+2×2.0=7.6, minus 2 = 5.6.
    /// </summary>
    private decimal CalculateEffectiveStressForBorehole(BoreholeData borehole, decimal depth)
    {
        if (depth <= 0) return 0;
        var groundWater = GroundWaterFor(borehole);
        decimal stress = 0;
        foreach (var layer in borehole.Layers.OrderBy(item => item.TopElevation))
        {
            // Each layer is clipped to the interval from 0 to depth; layers wholly outside it give
            // an empty segment and are skipped.
            decimal segmentTop = Math.Max(0, layer.TopElevation);
            decimal segmentBottom = Math.Min(depth, layer.BottomElevation);
            if (segmentBottom <= segmentTop) continue;
            // Water above the segment bottom splits it: the part above water uses natural weight
            // and the part below uses saturated weight, and water at or above the top makes the
            // whole segment saturated.
            if (!groundWater.Dry && groundWater.Elevation < segmentBottom)
            {
                if (groundWater.Elevation <= segmentTop)
                    stress += (segmentBottom - segmentTop) * layer.SaturatedUnitWeight;
                else
                {
                    stress += (groundWater.Elevation - segmentTop) * layer.NaturalUnitWeight;
                    stress += (segmentBottom - groundWater.Elevation) * layer.SaturatedUnitWeight;
                }
            }
            else
                stress += (segmentBottom - segmentTop) * layer.NaturalUnitWeight;
            // Layers are visited in top order, so once a segment reaches depth no later layer can
            // contribute.
            if (segmentBottom >= depth) break;
        }
        decimal waterLoss = groundWater.Dry ? 0 : Math.Max(0, depth - groundWater.Elevation);
        // The result is clamped at zero, for example when no layer covers the depth but the water
        // table lies above it.
        return Math.Max(0, stress - waterLoss);
    }

    private static SoilLayer? GetLayerAtDepth(BoreholeData borehole, decimal depth)
    {
        // Layers are matched on half-open intervals [top, bottom); if none contains the depth, a
        // layer whose bottom equals it is taken, so the base of the deepest layer still resolves.
        // Null when the depth lies outside every layer.
        return borehole.Layers
                   .OrderBy(item => item.TopElevation)
                   .FirstOrDefault(item => depth >= item.TopElevation && depth < item.BottomElevation)
               ?? borehole.Layers
                   .OrderBy(item => item.TopElevation)
                   .LastOrDefault(item => depth == item.BottomElevation);
    }

    private static decimal SptCompressibleThickness(BoreholeData borehole, decimal df)
    {
        // Each layer is reduced to its top, bottom and cohesive flag before being handed to
        // AnalysisMath with Df and the borehole depth.
        return AnalysisMath.BurlandBurbidgeCompressibleThickness(
            borehole.Layers.Select(item => (item.TopElevation, item.BottomElevation, IsPredominantlyCohesive(item.SoilCode))),
            df,
            borehole.Depth);
    }

    private static bool IsPredominantlyCohesive(string soilCode)
    {
        // Trimmed, upper-cased prefix tests: codes starting with C, M, O or SI, or exactly PT,
        // count as cohesive; "cl" becomes "CL" and is cohesive, while "SM" is not.
        var normalized = soilCode.Trim().ToUpperInvariant();
        return normalized.StartsWith("C") || normalized.StartsWith("M") ||
               normalized.StartsWith("O") || normalized == "PT" || normalized.StartsWith("SI");
    }

    private static string InferBurlandSoilType(string? soilCode)
    {
        // A null code is treated as empty and falls through to "Kaba Kum".
        var normalized = (soilCode ?? string.Empty).Trim().ToUpperInvariant();
        if (normalized.StartsWith("G")) return "Çakıllı Kum";
        if (normalized.StartsWith("S"))
        {
            // Any S code that contains M or C anywhere, such as SM or SC, is treated as fine or
            // silty sand.
            if (normalized.Contains('M') || normalized.Contains('C')) return "İnce / Siltli Kum";
            return "Kaba Kum";
        }
        return "Kaba Kum";
    }

    private void btnSpectrumCalculate_Click(object? sender, EventArgs e)
    {
        // SDS=Ss·Fs, SD1=S1·F1, TA=0.2·SD1/SDS and TB=SD1/SDS; SDS=1.0 and SD1=0.5 give TA=0.1 s
        // and TB=0.5 s, and a zero SDS sets both corner periods to 0.
        decimal sds = nudSs.Value * nudFs.Value;
        decimal sd1 = nudS1.Value * nudF1.Value;
        decimal ta = sds <= 0 ? 0 : 0.2m * sd1 / sds;
        decimal tb = sds <= 0 ? 0 : sd1 / sds;
        decimal ri = nudSpectrumR.Value / Math.Max(0.01m, nudSpectrumI.Value);
        lblSpectrumSummary.Text = $"SDS={sds:0.###}   SD1={sd1:0.###}   TA={ta:0.###} s   TB={tb:0.###} s   R/I={ri:0.###}   D={nudSpectrumD.Value:0.###}";
        _spectrum.Clear();
        dgvSpectrum.Rows.Clear();
        decimal maxT = Math.Max(0.01m, nudSpectrumMaxT.Value);
        // Steps of 0.01 s from 0 to maxT; the 0.0001 tolerance keeps maxT itself, and decimal
        // steps add up exactly.
        for (decimal t = 0; t <= maxT + 0.0001m; t += 0.01m)
        {
            // A line from 0.4·SDS at T=0 to SDS at TA, a plateau to TB, SD1/T up to TL, then
            // SD1·TL/T². With SDS=1 and TA=0.1, T=0.05 gives 0.7, and SD1=0.5 at T=1 (below TL)
            // gives 0.5.
            decimal sae = t <= ta && ta > 0
                ? (0.4m + 0.6m * t / ta) * sds
                : t <= tb
                    ? sds
                    : t <= nudTl.Value
                        ? t <= 0 ? sds : sd1 / t
                        : t <= 0 ? sds : sd1 * nudTl.Value / (t * t);
            // The reduction factor rises linearly from D at T=0 to R/I at TB, then stays at R/I;
            // D=2.5, R/I=8, TB=0.5 and T=0.25 give 5.25.
            decimal red = t <= tb && tb > 0
                ? nudSpectrumD.Value + (ri - nudSpectrumD.Value) * t / tb
                : ri;
            decimal sar = sae / Math.Max(0.01m, red);
            // _spectrum is cleared at the start of each run, so paint and export only ever see the
            // latest curve.
            _spectrum.Add((t, sae, sar));
            dgvSpectrum.Rows.Add(new object[] { t.ToString("0.00"), sae.ToString("0.#####"), sar.ToString("0.#####") });
        }
        pnlSpectrumGraph.Invalidate();
    }

    private void pnlSpectrumGraph_Paint(object? sender, PaintEventArgs e)
    {
        DrawSpectrumCurves(e.Graphics, pnlSpectrumGraph.ClientRectangle);
    }

    private void btnSpectrumExport_Click(object? sender, EventArgs e)
    {
        // The spectrum is computed only when the list is empty; otherwise the last computed curve
        // is exported even if inputs have changed.
        if (_spectrum.Count == 0) btnSpectrumCalculate_Click(sender, e);
        var decimalSeparatorResult = Mesaj.Show(this,
            "Ondalık ayracı virgül olsun mu?\r\n\r\nEvet: virgül   •   Hayır: nokta",
            "Ondalık Ayracı", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (decimalSeparatorResult == DialogResult.Cancel) return;
        using var dialog = new SaveFileDialog
        {
            Filter = OrtakDil.Metin("Metin dosyası (*.txt)|*.txt"),
            FileName = "TBDY2018_Yatay_Elastik_Spektrum.txt"
        };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;

        // Yes gives comma decimals through tr-TR, No gives point decimals through the invariant
        // culture.
        var culture = decimalSeparatorResult == DialogResult.Yes
            ? CultureInfo.GetCultureInfo("tr-TR")
            : CultureInfo.InvariantCulture;
        // Pair mode writes period and value separated by a tab; otherwise one value per line.
        // Curve index 1 selects the reduced spectrum.
        bool pair = rdoExportPairs.Checked;
        bool reduced = cmbSpectrumExportCurve.SelectedIndex == 1;
        var lines = _spectrum.Select(item =>
        {
            var value = reduced ? item.SaR : item.Sae;
            return pair
                ? $"{item.T.ToString("0.00", culture)}\t{value.ToString("0.#####", culture)}"
                : value.ToString("0.#####", culture);
        });
        File.WriteAllLines(dialog.FileName, lines);
        Mesaj.Show(this, "Spektrum verileri TXT dosyasına aktarıldı.", "Dışa Aktarım",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnDepthCalculate_Click(object? sender, EventArgs e)
    {
        // The curve and grid are cleared first, so an early return on the q₀ check leaves both
        // empty.
        _depthCurve.Clear();
        dgvDepth.Rows.Clear();
        var ftInput = GetFoundationGeometry();
        decimal B = Math.Max(0.01m, nudDepthB.Value);
        decimal L = Math.Max(0.01m, nudDepthL.Value);
        decimal q = nudDepthQ.Value;
        // The foundation types named in the message need a user-entered q₀; a zero or negative
        // value stops the calculation.
        if (FoundationRequiresManualGrossPressure() && q <= 0)
        {
            Mesaj.Show(this,
                "Tekil / Sürekli / Dairesel Tekil temelde etkin derinlik için q₀ kullanıcı tarafından ana ekranda girilmelidir.",
                "q₀ Girişi",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        decimal effectiveDepth = 0;
        decimal df = Math.Max(0, nudDepthDf.Value);
        string methodTag = rdoDepthClassic.Checked
            ? "2:1 gerilme yayılımı (her kenarda 2 düşey : 1 yatay, yataydan 63,5°) → (B+z)×(L+z)"
            : "Boussinesq";
        var borehole = DepthBorehole();
        // Stresses come from the selected borehole through MainForm when the checkbox is on and a
        // borehole exists, otherwise from the independent calculation.
        Func<decimal, decimal> depthEffectiveStress = borehole != null && chkDepthFromBorehole.Checked
            ? z => MainForm.ReportEffectiveStressAtDepth(_project, borehole, z)
            : CalculateIndependentEffectiveStress;
        // Depths are sampled every 0.25 m starting 0.25 m below Df, and the stress increase is
        // computed for the depth below the foundation base.
        for (decimal z = df + 0.25m; z <= nudDepthMax.Value; z += 0.25m)
        {
            decimal netZ = z - df;
            decimal delta = AnalysisMath.CalculateFoundationStressIncrease(
                q, B, L, ftInput.Area, _project.Building.FoundationType, netZ, methodTag);
            decimal pressure = depthEffectiveStress(z);
            decimal criterion = 0.10m * pressure;
            _depthCurve.Add((z, delta, criterion));
            dgvDepth.Rows.Add(new object[] { z.ToString("0.00"), delta.ToString("0.####"), pressure.ToString("0.####"), criterion.ToString("0.####") });
            // The first sampled depth where the increase drops to 10% of effective stress is kept
            // as a coarse estimate.
            if (effectiveDepth == 0m && delta <= criterion) effectiveDepth = z;
        }
        // The area is floored at 0.000001 before the search; a found depth replaces the coarse
        // estimate, otherwise the coarse value is kept.
        var depthResult = AnalysisMath.FindEffectiveDepth(
            q, B, L, Math.Max(0.000001m, ftInput.Area), _project.Building.FoundationType, df, depthEffectiveStress, nudDepthMax.Value, 0.1m, methodTag);
        if (depthResult.Found) effectiveDepth = depthResult.Depth;
        // Only the label uses this; a null or unlisted foundation type is labelled a rectangular
        // load.
        var effectiveGeometry = _project.Building.FoundationType?.Trim() switch
        {
            "Sürekli" => "şerit temel",
            "Dairesel Tekil" => "dairesel yük",
            _ => "dikdörtgen yük"
        };
        // A zero effective depth is read as no crossing within the maximum depth.
        lblDepthResult.Text = effectiveDepth > 0
            ? $"Etkin derinlik: {effectiveDepth:0.00} m; H={effectiveDepth - df:0.00} m\r\n{methodTag} / {effectiveGeometry} (Δσz ≤ %10·σ′v)"
            : $"{nudDepthMax.Value:0.##} m içinde kesişim bulunamadı.\r\n{methodTag} / {effectiveGeometry}";
        // The value is stored even when it is zero, overwriting any earlier effective depth.
        _project.Settlement.EffectiveDepth = effectiveDepth;
        MarkChanged();
        pnlDepthGraph.Invalidate();
    }

    /// <summary>Ana pencerenin Rapor menüsünden: bu sekmedeki "ön etkin derinlik raporu" düğmesinin işi.</summary>
    internal void EtkinDerinlikRaporuAl() => btnDepthReport_Click(btnDepthReport, EventArgs.Empty);

    private void btnDepthReport_Click(object? sender, EventArgs e)
    {
        try
        {
            // The curve is computed when missing; if it is still empty, for example after the q₀
            // warning or with a maximum depth above the first sample, no report is made.
            if (_depthCurve.Count == 0) btnDepthCalculate_Click(sender, e);
            if (_depthCurve.Count == 0) return;
            string src = GeoGurur.SablonYolu("EtkinDerinlikOnRapor.docx");
            if (!File.Exists(src))
            {
                Mesaj.Show(this, "EtkinDerinlikOnRapor.docx şablonu bulunamadı. Templates klasörünü kontrol edin.", "Etkin Derinlik Raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using var dialog = new SaveFileDialog { Filter = QuadeLin.Ortak.OrtakPdfKaydi.Filtre("Word raporu (*.docx)|*.docx"), FileName = $"Etkin_Derinlik_On_Raporu_{DateTime.Now:yyyyMMdd}.docx" };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            string yol = QuadeLin.Ortak.OrtakPdfKaydi.DocxYolu(dialog);
            // The template is copied to the chosen path and then edited in place; the content and
            // the later formatting, page-numbering, field-update and conversion steps all work on
            // that copy in sequence.
            QuadeLin.Ortak.OrtakDosyaYaz.Kopyala(src, yol, true);
            BuildDepthReportDocx(yol);
            QuadeLin.Ortak.OrtakIkiYanaYasla.Dosya(yol);
            QuadeLin.Ortak.OrtakSayfaNumarasi.Dosya(yol);
            DocxButunluk.AlanlariAcilistaGuncelle(yol);
            QuadeLin.Ortak.OrtakBelgeCevirici.Dosya(yol);
            // The path offered to open is the one returned by Tamamla, not the .docx path.
            var pdfYolu = QuadeLin.Ortak.OrtakPdfKaydi.Tamamla(this, dialog);
            if (Mesaj.Show(this, "2 sayfalık ön etkin derinlik raporu oluşturuldu.\r\n\r\nRapor açılsın mı?", "Etkin Derinlik Raporu", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                Process.Start(new ProcessStartInfo(pdfYolu) { UseShellExecute = true });
            }
        }
        catch (Exception ex)
        {
            // Any failure during computation, copying or conversion ends in this warning with the
            // exception message.
            Mesaj.Show(this, "Etkin derinlik raporu oluşturulamadı.\r\n\r\n" + ex.Message, "Etkin Derinlik Raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
