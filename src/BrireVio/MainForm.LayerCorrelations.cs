/*
 * Derives a soil layer's strength, stiffness and compressibility parameters from SPT records,
 * Atterberg limits, water content and laboratory consolidation points. It writes those values onto
 * the layer and builds a summary text with one note per parameter. ApplyLayerCorrelations does the
 * calculation, with helpers for Poisson ranges, the Stroud–Butler f2 factor and method labels.
 * ApplyStoredCorrelationsToBorehole reruns it over a whole borehole, and the layer editor receives
 * it as a callback. The grid handlers let the user select, edit or delete layers. After any change
 * to the layer list, the layers are renumbered continuously, the project is marked dirty, the
 * inputs are refreshed and the current analysis is marked stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{

    /// <summary>
    /// Each parameter is overwritten only when its Auto flag is set, so user-entered values
    /// survive. The parameters are computed in an order where later steps depend on earlier ones:
    /// c′ and the clay E both read the UndrainedStrength that was just written. The returned text
    /// lists the SPT means, the mid-layer effective stress and every note, and it is produced even
    /// when nothing was changed.
    /// </summary>
    private string ApplyLayerCorrelations(SoilLayer layer, BoreholeData borehole)
    {
        layer.CorrelationBasis = "Rapor korelasyon seti (otomatik)";
        // Only SPT records that the layer's ContainsExclusive accepts are counted. If there are
        // none, every mean becomes 0, and each correlation that needs N > 0 is then skipped.
        var tabakaSpt = borehole.SptRecords.Where(r => layer.ContainsExclusive(r.Elevation)).OrderBy(r => r.Elevation).ToList();
        var nMean = tabakaSpt.Count == 0 ? 0m : tabakaSpt.Average(r => (decimal)r.N);
        var n60Mean = tabakaSpt.Count == 0 ? 0m : tabakaSpt.Average(r => r.N60);
        var n160Values = tabakaSpt.Select(r => r.N1_60).ToList();
        var n160Mean = n160Values.Count == 0 ? 0m : n160Values.Average();
        var midElevation = (layer.TopElevation + layer.BottomElevation) / 2m;
        // Effective stress at the layer midpoint, scaled by Birim.Gm. The notes label it kPa. It
        // feeds the OCDI φ formula, the laboratory mv interpolation and both consolidation-curve
        // fits.
        var sigmaKpa = ReportEffectiveStressForLayerMidpoint(_project, borehole, layer) * Birim.Gm;
        // PI, PL and LL are parsed from the layer's text fields. The checks below treat a value of
        // 0 as missing, and the E branch then uses the low-PI factor.
        var pi = ParseDecimal(layer.PlasticityIndex);
        var pl = ParseDecimal(layer.PlasticLimit);
        var ll = ParseDecimal(layer.LiquidLimit);
        var wn = layer.WaterContent;
        var code = (layer.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
        // The soil classes can overlap, and a code such as "SI…" is both silt and sand. The φ and
        // E chains test clay, then silt, then gravel, then sand, so the first class that matches
        // wins.
        var isGravel = code.StartsWith("G", StringComparison.Ordinal) || code.StartsWith("GR", StringComparison.Ordinal);
        var isSand = code.StartsWith("S", StringComparison.Ordinal) || code.StartsWith("SA", StringComparison.Ordinal) || code.Contains("SA", StringComparison.Ordinal);
        var isSilt = code.StartsWith("M", StringComparison.Ordinal) || code.StartsWith("SI", StringComparison.Ordinal);
        var isClay = code.StartsWith("C", StringComparison.Ordinal) || code.StartsWith("CL", StringComparison.Ordinal) || code.Contains("CL", StringComparison.Ordinal);
        var consolidationSupported = SoilLayerRules.SupportsConsolidation(code);
        var notes = new System.Collections.Generic.List<string>();

        // These select which SPT mean each correlation uses: raw N for φ and mv, and N60 for E.
        var phiN = nMean;
        var elastikN = n60Mean;
        var mvN = nMean;

        // φ — zemin türüne göre korelasyon.
        if (layer.AutoFrictionAngle)
        {
            var phi = layer.FrictionAngle;
            string method;
            // Worked example with PL=20 and PI=15: 0.084·20^1.4 ≈ 5.57, minus 11.25, plus 31.9,
            // gives φ ≈ 26.2°.
            if (isClay && pl > 0 && pi > 0)
            {
                // Michael & Carter — PL/PI.
                phi = (decimal)(0.084 * Math.Pow((double)pl, 1.4)) - 0.75m * pi + 31.9m;
                method = "Michael Carter — PL/PI";
            }
            else if (isSilt && phiN > 0)
            {
                // Schmertmann (1975).
                phi = 20m + 1.5m * (decimal)Math.Log((double)phiN);
                method = "Schmertmann (1975)";
            }
            else if (isGravel && phiN > 0)
            {
                // Clayton (1995).
                phi = 31m + 0.2m * phiN;
                method = "Clayton (1995)";
            }
            else if (isSand && phiN > 0)
            {
                // OCDI Japan (2002); σ'v kPa. Sonuç 0–50° aralığına kırpılır.
                var denom = Math.Max(1m, 70m + sigmaKpa);
                phi = 25m + 3.2m * (decimal)Math.Sqrt((double)(100m * phiN / denom));
                method = "OCDI Japan (2002)";
            }
            else
                method = "girdi yetersiz";

            // When no branch applies, φ keeps its existing value and no φ note is added.
            if (method != "girdi yetersiz")
            {
                layer.FrictionAngle = Math.Clamp(phi, 0m, 50m);
                notes.Add($"φ={layer.FrictionAngle:0.##}° ({method})");
            }
        }

        // Cu — Kulhawy & Mayne (1990): Cu = 5·N60.
        if (layer.AutoUndrainedStrength && consolidationSupported)
        {
            if (n60Mean > 0)
            {
                layer.UndrainedStrength = 5m * n60Mean;
                notes.Add($"Cu={layer.UndrainedStrength:0.##} kPa (5·N60; Kulhawy–Mayne)");
            }
            else
            {
                notes.Add("Cu: N60 bulunamadı");
            }
        }

        // c′ — drenajsız dayanımdan kohezyon.
        if (layer.AutoCohesion)
        {
            // This reads the layer's current Cu. That is either the value just correlated above or
            // the user's own value when AutoUndrainedStrength is off.
            var cu = layer.UndrainedStrength;
            if (cu > 0)
            {
                layer.Cohesion = 0.1m * cu / Birim.Gm;  // Cu(kPa) → c′ (t/m²)
                notes.Add($"c′={layer.Cohesion:0.###} t/m² (0,1·Cu)");
            }
            else
            {
                notes.Add("c′: Cu bulunamadı");
            }
        }

        // E — zemin türüne göre korelasyon.
        if (layer.AutoElasticModulus)
        {
            decimal elasticModulusMPa = 0m;
            var elasticMethod = string.Empty;
            if (isClay && layer.UndrainedStrength > 0)
            {
                // Worked example with PI=20 and Cu=50: 0.67·50 = 33.5 MPa. When PI is above 30,
                // the factor drops to 0.30.
                var fc = pi > 30 ? 0.30m : 0.67m;
                elasticModulusMPa = fc * layer.UndrainedStrength;
                elasticMethod = pi > 30 ? "Bowles: Eu=300·Cu" : "Bowles: Eu=670·Cu";
            }
            else if (isSilt && elastikN > 0)
            {
                // Schultze–Melzer (1965): Es=(800+865·N60)/1000 MPa.
                elasticModulusMPa = (800m + 865m * elastikN) / 1000m;
                elasticMethod = "Schultze–Melzer (1965)";
            }
            else if (isGravel && elastikN > 0)
            {
                // NAVFAC: E=2,75·N60 MPa.
                elasticModulusMPa = 2.75m * elastikN;
                elasticMethod = "NAVFAC (2750·N60)";
            }
            else if (isSand && elastikN > 0)
            {
                // Bowles: E=7·√N60 MPa.
                elasticModulusMPa = 7m * (decimal)Math.Sqrt((double)elastikN);
                elasticMethod = "Bowles (7000·√N60)";
            }

            // A result of zero means no branch matched or its input was missing. In that case the
            // existing ElasticModulus is kept and a "not found" note is added.
            if (elasticModulusMPa > 0)
            {
                layer.ElasticModulus = elasticModulusMPa;
                notes.Add($"E={elasticModulusMPa:0.##} MPa ({elasticMethod})");
            }
            else
            {
                notes.Add("E: korelasyon girdisi bulunamadı");
            }
        }

        // ν — zemin türüne göre aralık tahmini.
        if (layer.AutoPoissonRatio)
        {
            var range = PoissonRangeForSoil(layer.SoilCode);
            var low = range.Min;
            var high = range.Max;
            var (loadedByEmbankment, applicationLevel) = GroundWaterFor(_project, borehole);
            // The upper bound of the Poisson range is used only for consolidating soils that are
            // not loaded by an embankment and whose midpoint is at or above the application level.
            // Otherwise the midpoint of the range is used. For CL, this gives 0.45 or 0.40.
            var undrained = consolidationSupported && !loadedByEmbankment && midElevation >= applicationLevel;
            layer.PoissonRatio = undrained ? high : (low + high) / 2m;
            notes.Add(OrtakDil.K("ν={0:0.###} ({1} aralığı {2:0.##}–{3:0.##})", new object[] { layer.PoissonRatio, layer.SoilCode, low, high }));
        }

        // mv — önce laboratuvar verisi, yoksa Stroud–Butler korelasyonu.
        if (layer.AutoVolumetricCompressibility)
        {
            // The mv step does nothing at all for soil codes that do not support consolidation,
            // not even adding a note.
            if (consolidationSupported)
            {
                // Laboratory points take priority. If interpolating at sigmaKpa fails, the code
                // falls through to the Stroud–Butler estimate.
                if (layer.MvLaboratoryPoints is { Count: > 0 } && AnalysisMath.TryInterpolateLaboratoryMv(layer.MvLaboratoryPoints, sigmaKpa, out var mvLab, out var mvNote))
                {
                    layer.VolumetricCompressibility = mvLab;
                    notes.Add($"mv={mvLab:0.######} cm²/kg (Laboratuvar konsolidasyon deneyi; {mvNote})");
                }
                else if (mvN > 0 && pi > 0)
                {
                    // Stroud & Butler (1975): f2 katsayısı PI'ya göre.
                    var f2 = CorrelationF2FromPi(pi);
                    // Worked example with N=10 and PI=25: f2 = 500, so mv = 1/5000 per kPa. The
                    // result is then scaled by 10·Birim.Gm to match the cm²/kg label. The floor of
                    // 0.000001 keeps the divisor from being zero.
                    var mvPerKpa = 1m / Math.Max(0.000001m, f2 * mvN);
                    layer.VolumetricCompressibility = mvPerKpa * 10m * Birim.Gm;
                    notes.Add($"mv={layer.VolumetricCompressibility:0.####} cm²/kg (Stroud–Butler; f2={f2:0.#})");
                }
                else
                {
                    notes.Add("mv: laboratuvar verisi veya SPT/PI girdisi yetersiz");
                }
            }
        }

        // Cc/Cr — laboratuvar e-log(p) eğrisi; manuel seçim / kullanıcı onaylı otomatik öneri / Azzouz LL-wn yedek.
        if (layer.AutoCompressionIndices && consolidationSupported)
        {
            var lastSelectionMode = layer.ConsolidationLaboratorySelectionMode ?? "Yok";
            // Manual mode needs at least four laboratory points. With fewer points, control drops
            // through to the LL/wn estimate below, even though the mode is "Manuel".
            if (lastSelectionMode == "Manuel" && layer.ConsolidationLaboratoryPoints is { Count: >= 4 } manualLabPoints)
            {
                // The six stored indices pick which laboratory points define the virgin line, the
                // Cc segment and the Cr segment.
                var manualCc = AnalysisMath.CalculateManualConsolidationCurve(
                    layer.ConsolidationLaboratoryPoints,
                    sigmaKpa,
                    layer.ConsolidationVirginPoint1Index,
                    layer.ConsolidationVirginPoint2Index,
                    layer.ConsolidationCcPoint1Index,
                    layer.ConsolidationCcPoint2Index,
                    layer.ConsolidationCrPoint1Index,
                    layer.ConsolidationCrPoint2Index);
                if (manualCc.Success)
                {
                    layer.CompressionIndex = manualCc.CompressionIndex;
                    layer.RecompressionIndex = manualCc.RecompressionIndex;
                    layer.VoidRatio = manualCc.InitialVoidRatio;
                    layer.PreconsolidationPressure = manualCc.PreconsolidationPressureKpa;
                    notes.Add(OrtakDil.K("Cc={0:0.####}; Cr/Cs={1:0.####}; e₀={2:0.####}; σ′p={3:0.##} kPa (Laboratuvar e–log(p), manuel nokta seçimi)", new object[] { manualCc.CompressionIndex, manualCc.RecompressionIndex, manualCc.InitialVoidRatio, manualCc.PreconsolidationPressureKpa }));
                }
                else
                {
                    notes.Add("Cc–Cr manuel laboratuvar hesabı: " + manualCc.Message);
                }
            }
            else if (lastSelectionMode == "Otomatik öneri kabul edildi" && layer.ConsolidationLaboratoryPoints is { Count: >= 4 } autoLabPoints)
            {
                var autoCc = AnalysisMath.CalculateConsolidationCurve(
                    layer.ConsolidationLaboratoryPoints,
                    sigmaKpa,
                    layer.ConsolidationOneriYontemi >= 2);
                if (autoCc.Success)
                {
                    layer.CompressionIndex = autoCc.CompressionIndex;
                    layer.RecompressionIndex = autoCc.RecompressionIndex;
                    layer.VoidRatio = autoCc.InitialVoidRatio;
                    layer.PreconsolidationPressure = autoCc.PreconsolidationPressureKpa;
                    notes.Add(OrtakDil.K("Cc={0:0.####}; Cr/Cs={1:0.####}; e₀={2:0.####}; σ′p={3:0.##} kPa (Laboratuvar e–log(p), kullanıcı tarafından kabul edilen otomatik öneri)", new object[] { autoCc.CompressionIndex, autoCc.RecompressionIndex, autoCc.InitialVoidRatio, autoCc.PreconsolidationPressureKpa }));
                }
                else
                {
                    notes.Add("Cc–Cr otomatik laboratuvar önerisi: " + autoCc.Message);
                }
            }
            else if (wn > 0 || ll > 0)
            {
                // Azzouz/Terzaghi LL-wn yedek tahmini.
                var e0 = 0.0197m * wn + 0.2143m;
                var cc = 0.37m * (e0 + 0.003m * ll + 0.0004m * wn - 0.34m);
                layer.VoidRatio = Math.Max(0m, e0);
                layer.CompressionIndex = Math.Max(0m, cc);
                layer.RecompressionIndex = 0.1m * layer.CompressionIndex;
                notes.Add($"e₀={layer.VoidRatio:0.###}; Cc={layer.CompressionIndex:0.###}; Cr={layer.RecompressionIndex:0.###} (Azzouz/Terzaghi)");
            }
            else if (layer.ConsolidationLaboratoryPoints is { Count: >= 4 })
            {
                notes.Add("Cc–Cr laboratuvar verisi mevcut; fakat manuel seçim veya kullanıcı tarafından kabul edilmiş otomatik öneri yok.");
            }
            else
            {
                notes.Add("Cc–Cr–e₀: laboratuvar veya LL/wn girdisi yetersiz");
            }
        }

        var spt = tabakaSpt.Count == 0 ? "SPT yok" : $"N={nMean:0.##}; N60={n60Mean:0.##}; N1,60={n160Mean:0.##}";
        // The notes are joined with " • " into a single line, for example "N=12; N60=10; N1,60=11
        // | σ′v,orta=85 kPa | φ=… • Cu=…".
        return $"{spt} | σ′v,orta={sigmaKpa:0.##} kPa | {(notes.Count == 0 ? "Uygulanabilir korelasyon bulunamadı." : string.Join(" • ", notes))}";
    }

    /// <summary>Zemin kodu ön ekine göre Poisson oranı aralığı.</summary>
    private static (decimal Min, decimal Max) PoissonRangeForSoil(string soilCode)
    {
        // Only the part of the code before the first '-' is matched, so "CL-ML" uses the CL range.
        // Exact group symbols are tried first, then the longer prefixes. Any other code, including
        // an empty one, gets 0.25–0.35.
        var c = (soilCode ?? string.Empty).Trim().ToUpperInvariant().Split('-')[0];
        return c switch
        {
            "SP" => (0.25m, 0.35m),
            "SW" => (0.25m, 0.35m),
            "SC" => (0.30m, 0.35m),
            "SM" => (0.25m, 0.35m),
            "GP" => (0.20m, 0.30m),
            "GW" => (0.20m, 0.30m),
            "GC" => (0.25m, 0.35m),
            "GM" => (0.20m, 0.35m),
            "ML" => (0.30m, 0.40m),
            "MH" => (0.35m, 0.45m),
            "CL" => (0.35m, 0.45m),
            "CH" => (0.40m, 0.50m),
            _ when c.StartsWith("CL", StringComparison.Ordinal) => (0.35m, 0.45m),
            _ when c.StartsWith("SI", StringComparison.Ordinal) => (0.30m, 0.40m),
            _ when c.StartsWith("SA", StringComparison.Ordinal) => (0.25m, 0.35m),
            _ when c.StartsWith("GR", StringComparison.Ordinal) => (0.20m, 0.35m),
            _ => (0.25m, 0.35m),
        };
    }

    /// <summary>Parametre için kullanılan yöntemin etiketi (otomatik değilse Kullanıcı).</summary>
    private static string CorrelationMethodLabel(SoilLayer layer, string parameter)
    {
        // For any parameter whose Auto flag is off, the label is always "Kullanıcı", whatever data
        // the layer holds.
        if ((parameter == "phi" && !layer.AutoFrictionAngle) ||
            (parameter == "cu" && !layer.AutoUndrainedStrength) ||
            (parameter == "c" && !layer.AutoCohesion) ||
            (parameter == "e" && !layer.AutoElasticModulus) ||
            (parameter == "nu" && !layer.AutoPoissonRatio) ||
            (parameter == "mv" && !layer.AutoVolumetricCompressibility) ||
            (parameter == "cc" && !layer.AutoCompressionIndices))
            return "Kullanıcı";

        var code = (layer.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
        var isGravel = code.StartsWith("G", StringComparison.Ordinal) || code.StartsWith("GR", StringComparison.Ordinal);
        var isSand = code.StartsWith("S", StringComparison.Ordinal) || code.StartsWith("SA", StringComparison.Ordinal) || code.Contains("SA", StringComparison.Ordinal);
        var isSilt = code.StartsWith("M", StringComparison.Ordinal) || code.StartsWith("SI", StringComparison.Ordinal);
        // Unlike ApplyLayerCorrelations, this classification does not consult the consolidation
        // rules or the actual input values. The label is chosen from the soil class alone, in the
        // same clay, silt, gravel, sand order.
        var isClay = code.StartsWith("C", StringComparison.Ordinal) || code.Contains("CL", StringComparison.Ordinal);

        // If laboratory mv points exist, they set the mv label, even when those points would not
        // produce the applied value.
        if (parameter == "mv" && layer.MvLaboratoryPoints is { Count: > 0 })
            return "Laboratuvar konsolidasyon deneyi — Δσ/mv enterpolasyonu";

        if (parameter == "cc" &&
            layer.ConsolidationLaboratorySelectionMode == "Manuel")
            return "Laboratuvar e–log(p) — manuel nokta seçimi";
        if (parameter == "cc" &&
            layer.ConsolidationLaboratorySelectionMode == "Otomatik öneri kabul edildi")
            return "Laboratuvar e–log(p) — otomatik öneri (kullanıcı kabulü)";

        // A φ or E parameter whose soil code matches no class, and any unknown parameter name,
        // fall back to the layer's CorrelationBasis text, or to "Korelasyon" if that text is
        // blank.
        return parameter switch
        {
            "phi" when isClay => "Michael Carter — PL/PI",
            "phi" when isSilt => "Schmertmann (1975)",
            "phi" when isGravel => "Clayton (1995)",
            "phi" when isSand => "OCDI Japan (2002)",
            "cu" => "Kulhawy–Mayne (1990): Cu=5·N60",
            "c" => "c′=0,1·Cu",
            "e" when isClay => "Bowles — Eu/Cu",
            "e" when isSilt => "Schultze–Melzer (1965)",
            "e" when isGravel => "NAVFAC (1982)",
            "e" when isSand => "Bowles — Es/√N60",
            "nu" => "Zemin türü Poisson aralığı",
            "mv" => "Stroud–Butler (1975)",
            "cc" => "Azzouz–Obaji–Terzaghi",
            _ => string.IsNullOrWhiteSpace(layer.CorrelationBasis) ? "Korelasyon" : layer.CorrelationBasis
        };
    }

    /// <summary>
    /// Piecewise-linear lookup of f2 against PI. Values at or below 10 give 800, and values at or
    /// above 40 give 450. Worked example: PI=25 falls between 20 and 30, so ratio = 0.5 and f2 =
    /// 525 − 25 = 500.
    /// </summary>
    private static decimal CorrelationF2FromPi(decimal pi)
    {
        (decimal maxPi, decimal f2)[] table =
        [
            (10m, 800m), (20m, 525m), (30m, 475m), (40m, 450m)
        ];

        if (pi <= table[0].maxPi) return table[0].f2;
        if (pi >= table[^1].maxPi) return table[^1].f2;
        // Starting at i = 1 lets each step interpolate between entry i−1 and entry i. Because of
        // the two bounds checks above it, PI here is strictly between the first and last entries.
        for (var i = 1; i < table.Length; i++)
        {
            if (pi <= table[i].maxPi)
            {
                var left = table[i - 1];
                var right = table[i];
                var ratio = (pi - left.maxPi) / (right.maxPi - left.maxPi);
                return left.f2 + ratio * (right.f2 - left.f2);
            }
        }

        return 450m;
    }

    /// <summary>Otomatik parametreli tabakalara korelasyonları yeniden uygular.</summary>
    private void ApplyStoredCorrelationsToBorehole(BoreholeData borehole)
    {
        // Layers with no Auto flag set are left untouched. The summary text returned for each
        // layer is discarded here; only the values written onto the layer matter.
        foreach (var layer in borehole.Layers)
        {
            if (layer.AutoElasticModulus || layer.AutoFrictionAngle || layer.AutoPoissonRatio || layer.AutoCohesion || layer.AutoUndrainedStrength || layer.AutoVolumetricCompressibility || layer.AutoCompressionIndices)
            {
                layer.CorrelationBasis = "Rapor korelasyon seti (otomatik)";
                ApplyLayerCorrelations(layer, borehole);
            }
        }
    }

    private void OpenLayerEditor(bool editMode)
    {
        // With no current borehole, the editor is not opened. In edit mode, a selected layer row
        // is also required.
        if (_currentBorehole is null) return;
        SoilLayer? source = null;
        if (editMode)
        {
            source = dgvLayerSummary.CurrentRow?.DataBoundItem as SoilLayer;
            if (source is null)
            {
                Mesaj.Show(this, "Düzenlenecek tabakayı tablodan seçin.", "Tabaka Düzenle", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        // The editor gets the borehole's layer list and two callbacks. One runs the full
        // correlation on a layer, and the other gives the layer's mid-point stress on the same
        // scale as sigmaKpa.
        using var editor = new LayerEditorForm(_currentBorehole.Layers, source, editMode, layer => ApplyLayerCorrelations(layer, _currentBorehole), layer => ReportEffectiveStressForLayerMidpoint(_project, _currentBorehole, layer) * Birim.Gm);
        if (editor.ShowDialog(this) != DialogResult.OK) return;

        // Cloned copies of the edited layers replace the borehole's list only after OK. Cancelling
        // leaves the stored layers unchanged.
        _currentBorehole.Layers = editor.Layers.Select(l => l.Clone()).ToList();
        // The layer list is normalised first. Only then is the project marked dirty, the inputs
        // refreshed, the analysis marked stale and the title updated. No recalculation runs here.
        SoilLayerRules.NormalizeContinuous(_currentBorehole.Layers);
        _dirty = true;
        RefreshLayerInputsWithoutRecalculation();
        MarkCurrentAnalysisStale("Tabaka verileri değişti");
        UpdateWindowTitle();
    }

    private void dgvLayerSummary_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Header clicks (row −1) are ignored. The delete column is also ignored because
        // CellContentClick handles it.
        if (e.RowIndex < 0 || e.ColumnIndex == colSumDelete.Index) return;
        OpenLayerEditor(editMode: true);
    }

    private void dgvLayerSummary_SelectionChanged(object? sender, EventArgs e)
    {
        // Selection events raised while _loading is set are ignored, so bulk loading does not
        // reload parameters per row; so are those Mono raises while the window is disposed.
        if (_loading || Disposing || dgvLayerSummary.CurrentRow?.DataBoundItem is not SoilLayer layer) return;
        // The chosen layer is remembered, its parameters are loaded into the inputs, and the soil
        // profile panel is redrawn.
        _selectedLayer = layer;
        LoadSelectedLayerParameters(layer);
        pnlSoilProfile.Invalidate();
    }

    private void dgvLayerSummary_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Only clicks on the delete column of a data row delete a layer. Other cells are handled
        // by the double-click editor.
        if (e.RowIndex < 0 || e.ColumnIndex != colSumDelete.Index) return;
        DeleteLayerAtRow(e.RowIndex);
    }

    private void btnDeleteLayerTop_Click(object? sender, EventArgs e)
    {
        if (dgvLayerSummary.CurrentRow is null)
        {
            Mesaj.Show(this, "Silinecek tabakayı tablodan seçin.", "Tabaka Sil", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Deletion goes through the same confirmation path as the grid's delete column.
        DeleteLayerAtRow(dgvLayerSummary.CurrentRow.Index);
    }

    private void DeleteLayerAtRow(int rowIndex)
    {
        // The row index is checked against the grid, because it may come from either the toolbar
        // button or a cell click.
        if (_currentBorehole is null || rowIndex < 0 || rowIndex >= dgvLayerSummary.Rows.Count) return;
        if (dgvLayerSummary.Rows[rowIndex].DataBoundItem is not SoilLayer layer) return;

        var message = $"{_currentBorehole.Name} içindeki {layer.TopElevation:0.00}–{layer.BottomElevation:0.00} m / {layer.SoilCode} tabakası silinsin mi?\n\nTabakaya ait girilmiş parametreler de kaldırılacaktır.";
        if (Mesaj.Show(this, message, "Tabakayı Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

        // The layer is removed from the borehole by reference to the bound object, not by row
        // position. The remaining layers are then normalised so the profile stays continuous.
        _currentBorehole.Layers.Remove(layer);
        SoilLayerRules.NormalizeContinuous(_currentBorehole.Layers);
        _dirty = true;
        RefreshLayerInputsWithoutRecalculation();
        MarkCurrentAnalysisStale("Tabaka silindi");
        UpdateWindowTitle();
    }
}
