/*
 * Evaluates SPT-based liquefaction at a given depth in the current borehole and drives the
 * result-summary text and the bearing-capacity input panel. CalculateSptAtDepth finds the layer
 * with GetLayerAtDepth, gets stresses from CalculateVerticalStresses, corrects the blow count, and
 * builds CRR and CSR with either the Boulanger & Idriss 2014 path or the rd/MSF path picked from
 * _project.Settings.LiquefactionMethod. RefreshResultSummary reruns that calculation for each SPT
 * record to count risky depths. The combo box and the bearing handlers share the _loading flag, so
 * programmatic control updates do not mark the project dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;
namespace BrireVio;

public partial class MainForm : Form
{
    #region CORE ANALYSIS

    private SptCalculation CalculateSptAtDepth(decimal depth, int rawN, bool refusal = false)
    {
        // A null layer (no borehole, or the depth lies outside every layer) still yields a result:
        // soil code "—", zero fines, and an "S" note further down.
        SoilLayer layer = GetLayerAtDepth(depth);
        string soilCode = layer?.SoilCode ?? "—";
        decimal finesContent = Math.Max(0m, layer?.FineContent ?? 0m);
        var stress = CalculateVerticalStresses(depth);
        decimal sigmaV = stress.Total;
        decimal u = stress.Pore;
        decimal effectiveStress = stress.Effective;
        decimal sigmaPiAtm = effectiveStress * Birim.Gm;
        // cn falls as stress rises and is capped at 1.70, which also covers zero stress. For
        // example, if effectiveStress × Birim.Gm is 100, cn = 9.78 × √0.01 = 0.978.
        decimal cn = sigmaPiAtm > 0m ? Math.Min(1.70m, 9.78m * (decimal)Math.Sqrt(1.0 / (double)sigmaPiAtm)) : 1.70m;
        if (layer != null && BrireVio.Models.SoilLayerRules.CnBirAlinir(layer.SoilCode)) cn = 1.0m;
        // This is a stepped rod-length factor: depth 3 gives 0.75, depth 5 gives 0.85, exactly 10
        // gives 0.95, and below 10 it gives 1.0.
        decimal cr = depth < 4.0m ? 0.75m : depth < 6.0m ? 0.85m : depth <= 10.0m ? 0.95m : 1.0m;
        decimal cs = _project.Settings.CsValue;
        decimal cb = _project.Settings.CbValue;
        decimal ce = _project.Settings.CeValue;
        decimal deltaN, fcFactor = 1m;
        // The fines correction has three bands. At FC = 15, deltaN = e^(1.76 − 190/225) ≈ 2.50 and
        // fcFactor = 0.99 + 15^1.5/1000 ≈ 1.048, so n1_60cs ≈ 2.50 + 1.048·n1_60.
        if (finesContent <= 5m) { deltaN = 0m; fcFactor = 1.0m; }
        else if (finesContent < 35m) { deltaN = (decimal)Math.Exp(1.76 - (190.0 / Math.Pow((double)finesContent, 2.0))); fcFactor = 0.99m + (decimal)(Math.Pow((double)finesContent, 1.5) / 1000.0); }
        else { deltaN = 5.0m; fcFactor = 1.2m; }
        // A refusal record ignores rawN and uses the configured refusal value. Both sources are
        // floored at 0.
        int rawN2 = refusal ? Math.Max(0, _project.Settings.RefusalValue) : Math.Max(0, rawN);
        decimal n60 = AnalysisMath.CalculateN60(rawN2, ce, cr, cs, cb, _project.Settings.UseFullN60Correction);
        decimal n1_60 = AnalysisMath.CalculateN1_60(rawN2, ce, cr, cs, cb, cn);
        decimal n1_60cs = deltaN + fcFactor * n1_60;
        // Magnitude is floored at 0.01 so that the MSF power below never divides by zero.
        double mwValue = Math.Max(0.01, (double)nudMw.Value);
        decimal staticStressRatio, msf, crr75, kSigma = 1.0m, crr, csr;
        bool crrApplicable;
        if (UseBoulangerIdriss2014())
        {
            // This branch receives stresses scaled by Birim.Gm and 0.4 × nudSds.Value as the
            // acceleration term. It then replaces cn, n1_60, deltaN and n1_60cs with its own
            // values, so the earlier corrections only feed n60.
            var bi = AnalysisMath.CalculateBoulangerIdriss2014(
                AnalysisMath.Bi2014N60(rawN2, ce, cr, cs, cb), finesContent,
                sigmaV * Birim.Gm, effectiveStress * Birim.Gm,
                depth, (decimal)mwValue, 0.4m * nudSds.Value,
                layer != null && BrireVio.Models.SoilLayerRules.CnBirAlinir(layer.SoilCode));
            cn = bi.Cn; n1_60 = bi.N1_60; deltaN = bi.DeltaN; fcFactor = 1.0m; n1_60cs = bi.N1_60cs;
            staticStressRatio = bi.Rd; msf = bi.Msf; crr75 = bi.Crr75; kSigma = bi.KSigma;
            crrApplicable = bi.CrrApplicable;
            // CRR and CSR are both multiplied by effectiveStress so that they share a scale with
            // the other branch, where CSR is built from total stress. Their ratio in the safety
            // factor is unchanged.
            crr = crrApplicable ? crr75 * msf * kSigma * effectiveStress : 0m;
            csr = bi.Csr * effectiveStress;
        }
        else
        {
            // The rd reduction is piecewise in depth: 5 gives 0.962, 15 gives 0.774, 25 gives
            // 0.544, and anything deeper than 30 gives 0.5. The later Math.Max keeps it
            // non-negative.
            staticStressRatio = depth <= 9.15m ? 1.0m - 0.00765m * depth
                : depth <= 23.0m ? 1.174m - 0.0267m * depth
                : depth <= 30.0m ? 0.744m - 0.008m * depth : 0.5m;
            staticStressRatio = Math.Max(0m, staticStressRatio);
            if (AnalysisMath.UsesTbdyRd(_project.Settings.LiquefactionMethod))
                staticStressRatio = AnalysisMath.CalculateTbdyRd(depth);
            // MSF = 10^2.24 / Mw^2.56. At Mw 7.5 both terms are about 173.8, so msf ≈ 1.0, and
            // smaller magnitudes raise it.
            msf = (decimal)(Math.Pow(10.0, 2.24) / Math.Pow(mwValue, 2.56));
            // Limiting n1_60cs to 0–33 keeps 34 − n1_60cs positive in the CRR7.5 curve. For
            // example, n1_60cs = 15 gives 1/19 + 15/135 + 50/195² − 0.005 ≈ 0.160.
            crrApplicable = n1_60cs >= 0m && n1_60cs <= 33m && effectiveStress > 0m;
            crr75 = crrApplicable ? 1.0m / (34.0m - n1_60cs) + n1_60cs / 135.0m + 50.0m / (decimal)Math.Pow(10.0 * (double)n1_60cs + 45.0, 2.0) - 0.005m : 0m;
            crr = crrApplicable ? crr75 * msf * effectiveStress : 0m;
            // CSR is 0.65 × total stress × (0.4 × nudSds.Value) × rd. Dividing CRR (scaled by
            // effective stress) by this value gives the usual ratio of normalised resistance to
            // demand.
            csr = 0.65m * sigmaV * (0.4m * nudSds.Value) * staticStressRatio;
        }
        // A safety factor is produced only when CRR applies, the blow-count limits hold and CSR is
        // positive. In every other case it stays 0.
        bool crrCalculated = crrApplicable && n1_60 <= 30m && n1_60cs <= 33m && csr > 0m;
        decimal safetyFactor = crrCalculated ? (crr / csr) : 0m;
        var notes = new List<string>();
        // Each note code marks a reason the depth is excluded from risk: high blow counts, PI ≥
        // 12, non-liquefiable soil, depth not below the water table, or a safety factor above
        // 1.10.
        if (n1_60 > 30m) notes.Add("N");
        if (n1_60cs > 33m) notes.Add("Nf");
        if (ParsePlasticityIndex(layer?.PlasticityIndex) >= 12m) notes.Add("PI");
        if (layer == null || !IsLiquefiableSoil(layer)) notes.Add("S");
        var gw = GroundWaterFor(_currentBorehole);
        if (gw.Absent || depth <= gw.Depth) notes.Add("Y");
        if (crrCalculated && safetyFactor > 1.10m) notes.Add("K");
        // Any note at all forces "Sıvılaşma yok". Otherwise the text is "Sıvılaşma riski" when a
        // safety factor was computed, and "Değerlendirilemedi" when it was not.
        string overallResult = notes.Count > 0 ? "Sıvılaşma yok" : crrCalculated ? "Sıvılaşma riski" : "Değerlendirilemedi";
        string noteText = notes.Count == 0 ? "—" : string.Join(" ", notes.Distinct());
        return new SptCalculation(
            depth, rawN2, soilCode, finesContent, sigmaV, u, effectiveStress,
            cn, cr, cs, cb, ce, deltaN, fcFactor, n60, n1_60, n1_60cs,
            staticStressRatio, crr75, msf, crr, csr, safetyFactor, overallResult, noteText,
            crrApplicable, crrCalculated, kSigma);
    }

    private bool UseBoulangerIdriss2014()
        => string.Equals(_project.Settings.LiquefactionMethod, "BI2014", StringComparison.OrdinalIgnoreCase);

    private string LiquefactionMethodLabel()
    {
        if (UseBoulangerIdriss2014())
            return "Boulanger & Idriss 2014 (SPT)";
        return AnalysisMath.UsesTbdyRd(_project.Settings.LiquefactionMethod)
            ? "TBDY 2018 (rd = 1 − 0,015z)"
            : "TBDY 2018 / NCEER (Youd 2001)";
    }

    /// <summary>
    /// The method writes the stored method into the combo while _loading is set, which prevents the
    /// SelectedIndexChanged handler from writing back or marking the project dirty. The previous
    /// flag is restored in finally.
    /// </summary>
    private void SivilasmaYonteminiEkranaYaz()
    {
        if (cmbLiquefactionMethod.Items.Count <= 1) return;
        bool wasLoading = _loading; _loading = true;
        try
        {
            // "BI2014" maps to index 1, and a TBDY-rd method maps to index 2 only when that item
            // exists. Anything else falls back to index 0.
            cmbLiquefactionMethod.SelectedIndex =
                string.Equals(_project.Settings.LiquefactionMethod, "BI2014", StringComparison.OrdinalIgnoreCase) ? 1
                : AnalysisMath.UsesTbdyRd(_project.Settings.LiquefactionMethod) && cmbLiquefactionMethod.Items.Count > 2 ? 2
                : 0;
        }
        finally { _loading = wasLoading; }
    }

    private void cmbLiquefactionMethod_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_loading) return;
        // Index 1 stores "BI2014" and index 2 stores "TBDY". Every other index, including −1,
        // stores "NCEER".
        _project.Settings.LiquefactionMethod = cmbLiquefactionMethod.SelectedIndex switch { 1 => "BI2014", 2 => "TBDY", _ => "NCEER" };
        _dirty = true;
        MarkCurrentAnalysisStale("Sıvılaşma yöntemi değişti");
        UpdateWindowTitle();
    }

    private static decimal ParsePlasticityIndex(string? value)
    {
        // Blank input and "NP" count as zero plasticity. The method tries the current culture
        // first, then retries with commas turned into dots under the invariant culture, so "12,5"
        // becomes 12.5. Unparseable text returns 0.
        if (string.IsNullOrWhiteSpace(value) || value.Equals("NP", StringComparison.OrdinalIgnoreCase)) return 0m;
        if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out decimal result)) return result;
        return decimal.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0m;
    }

    private string GetLayerPlasticityIndex(decimal depth)
    {
        SoilLayer? layer = GetLayerAtDepth(depth);
        return layer != null && !string.IsNullOrWhiteSpace(layer.PlasticityIndex) ? layer.PlasticityIndex : "—";
    }

    private static bool IsLiquefiableSoil(SoilLayer layer)
    {
        return BrireVio.Models.SoilLayerRules.IsLiquefiableSoil(layer.SoilCode, layer.UseEscs);
    }

    private SoilLayer? GetLayerAtDepth(decimal depth)
    {
        if (_currentBorehole == null) return null;
        var layers = _currentBorehole.Layers.OrderBy(item => item.TopElevation).ToList();
        // Layers match on a half-open interval [top, bottom). For layers 0–3 and 3–7, depth 3
        // picks the second layer, and depth 7, which no interval contains, falls back to the layer
        // whose bottom is 7.
        return layers.FirstOrDefault(item => depth >= item.TopElevation && depth < item.BottomElevation) ?? layers.LastOrDefault(item => depth == item.BottomElevation);
    }

    private (bool Absent, decimal Depth) GroundWaterFor(BoreholeData? borehole) => YeraltiSuyu.Durum(_project, borehole);

    private static (bool Absent, decimal Depth) GroundWaterFor(ProjectData project, BoreholeData? borehole) => YeraltiSuyu.Durum(project, borehole);

    /// <summary>
    /// The method sums unit weight × thickness for the part of each layer above the depth,
    /// switching to saturated weight below the water table. Pore pressure is (depth − water depth)
    /// × WaterUnitWeight, and the effective stress is floored at 0.
    /// </summary>
    private (decimal Total, decimal Pore, decimal Effective) CalculateVerticalStresses(decimal depth)
    {
        if (_currentBorehole == null || depth <= 0m) return (0m, 0m, 0m);
        var gw = GroundWaterFor(_currentBorehole);
        decimal totalKnPerM2 = 0m;
        foreach (var layer in _currentBorehole.Layers.OrderBy(item => item.TopElevation))
        {
            decimal top = Math.Max(0m, layer.TopElevation);
            decimal zBottom = Math.Min(depth, layer.BottomElevation);
            if (zBottom <= top) continue;
            // A layer is treated as dry when water is absent or lies below its clipped bottom, and
            // as saturated when water is at or above its top. Otherwise it is split. For a layer
            // spanning 0–10 with natural weight 18, saturated weight 20, water at 2 and depth 5,
            // the total is 2·18 + 3·20 = 96.
            if (gw.Absent || gw.Depth >= zBottom)
                totalKnPerM2 += (zBottom - top) * layer.NaturalUnitWeight;
            else if (gw.Depth <= top)
                totalKnPerM2 += (zBottom - top) * layer.SaturatedUnitWeight;
            else
            {
                totalKnPerM2 += (gw.Depth - top) * layer.NaturalUnitWeight;
                totalKnPerM2 += (zBottom - gw.Depth) * layer.SaturatedUnitWeight;
            }
            if (zBottom >= depth) break;
        }
        // Depths below the deepest layer's bottom are filled with that last layer's weights, using
        // the same dry/saturated split as the loop.
        var layers = _currentBorehole.Layers.OrderBy(item => item.TopElevation).ToList();
        if (layers.Count > 0)
        {
            var lastLayer = layers[^1];
            decimal lastBottom = Math.Max(0m, lastLayer.BottomElevation);
            if (depth > lastBottom)
            {
                if (gw.Absent || gw.Depth >= depth)
                    totalKnPerM2 += (depth - lastBottom) * lastLayer.NaturalUnitWeight;
                else if (gw.Depth <= lastBottom)
                    totalKnPerM2 += (depth - lastBottom) * lastLayer.SaturatedUnitWeight;
                else
                {
                    totalKnPerM2 += (gw.Depth - lastBottom) * lastLayer.NaturalUnitWeight;
                    totalKnPerM2 += (depth - gw.Depth) * lastLayer.SaturatedUnitWeight;
                }
            }
        }
        decimal pore = gw.Absent ? 0m : Math.Max(0m, depth - gw.Depth) * WaterUnitWeight;
        return (totalKnPerM2, pore, Math.Max(0m, totalKnPerM2 - pore));
    }

    #endregion

    #region RESULT DISPLAY

    private void RefreshResultSummary()
    {
        if (_currentBorehole == null) return;
        UpdateTotalSettlementResult();
        bool hasSiteClass = !string.IsNullOrWhiteSpace(QuadeLin.Ortak.OrtakDil.Geri(cmbSelectedSiteClass.Text)) && QuadeLin.Ortak.OrtakDil.Geri(cmbSelectedSiteClass.Text) != "Belirlenmedi";
        bool hasBuildingGeometry = nudShortSide.Value > 0 && nudLongSide.Value > 0 && nudBuildingWeight.Value > 0;
        // The count covers only records at elevation ≤ 20 and recalculates each one, so it
        // reflects the current settings rather than stored results. A borehole flagged
        // SptNotPerformed counts zero.
        int liquefactionRiskCount = _currentBorehole.SptNotPerformed ? 0 :
            _currentBorehole.SptRecords.Count(record => record.Elevation <= 20m && CalculateSptAtDepth(record.Elevation, record.N, record.Refusal).Result == "Sıvılaşma riski");
        // A design resistance of zero or less means bearing capacity has not been run, so the
        // pressure check is skipped.
        string bearingState = _project.BearingCapacity.DesignResistance <= 0m ? "Hesaplanmadı" : EvaluateBearingPressureCheck(_project.BearingCapacity.DesignResistance).Item1;
        rtbResults.Text = GrSonucOzeti.Metin(_project, _currentBorehole, new GrSonucOzeti.EkranBilgisi(
            txtProjectName.Text, QuadeLin.Ortak.OrtakDil.Geri(cmbSelectedSiteClass.Text), liquefactionRiskCount, bearingState, hasBuildingGeometry, hasSiteClass,
            nudSettlementE.Value > 0 && _project.Settlement.EffectiveDepth > nudSoilFoundationDepth.Value));
    }

    #endregion

    #region BEARING CAPACITY USER INPUTS

    /// <summary>
    /// The handler is ignored while _loading is set, so filling controls from a loaded project does
    /// not mark it dirty.
    /// </summary>
    private void bearingInput_Changed(object? sender, EventArgs e)
    {
        if (_loading) return;
        _dirty = true;
        UpdateWindowTitle();
    }

    private void bearingOption_Changed(object? sender, EventArgs e)
    {
        // Enabled states are refreshed before the dirty check, so they stay correct even during
        // loading.
        UpdateBearingInputStates();
        bearingInput_Changed(sender, e);
    }

    /// <summary>
    /// Control values are copied into _project before OnerilenTasimaDurumu runs, because the status
    /// text reads the checkbox and the numeric entry directly.
    /// </summary>
    private void onerilenTasima_Changed(object? sender, EventArgs e)
    {
        if (_loading) return;
        bool acik = chkOnerilenTasima.Checked;
        nudOnerilenTasima.Enabled = acik;
        txtOnerilenGerekce.Enabled = acik;
        if (_project != null)
        {
            _project.BearingCapacity.OneriKullan = acik;
            _project.BearingCapacity.OnerilenTm2 = nudOnerilenTasima.Value;
            _project.BearingCapacity.OneriGerekce = txtOnerilenGerekce.Text;
        }
        OnerilenTasimaDurumu();
        _dirty = true;
        UpdateWindowTitle();
    }

    private void OnerilenTasimaDurumu()
    {
        // The label has four states: no computed capacity, suggestion off, suggestion rejected by
        // OnerilenTasimaGucu.Denetle, and suggestion accepted.
        decimal tavan = OnerilenTasimaGucu.Tavan(_project);
        if (tavan <= 0m)
        {
            lblOnerilenDurum.ForeColor = Color.FromArgb(120, 120, 120);
            lblOnerilenDurum.Text = QuadeLin.Ortak.OrtakDil.K("Projede henüz hesaplanmış bir tasarım taşıma gücü yok. Önce taşıma gücünü hesaplayın; öneri hesabın ÜSTÜNE kurulur, yerine geçmez.");
            return;
        }
        string hesap = QuadeLin.Ortak.OrtakDil.Sec("Hesaplanan tasarım taşıma gücü (en küçüğü): ", "Computed design bearing capacity (minimum): ")
            + tavan.ToString("0.##", CultureInfo.CurrentCulture) + " t/m².";
        if (!chkOnerilenTasima.Checked)
        {
            lblOnerilenDurum.ForeColor = Color.FromArgb(60, 60, 60);
            lblOnerilenDurum.Text = hesap + " Rapora bu değer girer. Daha DÜŞÜK bir değer önermek için yukarıdaki tiki işaretleyin.";
            return;
        }
        OneriDenetimi karar = OnerilenTasimaGucu.Denetle(tavan, nudOnerilenTasima.Value);
        if (!karar.Kabul)
        {
            lblOnerilenDurum.ForeColor = Color.Firebrick;
            lblOnerilenDurum.Text = "REDDEDİLDİ — " + karar.Mesaj;
            return;
        }
        // The reduction is shown as a percentage of tavan. A tavan of 20 with an accepted value of
        // 17 gives a reduction of 3, or 15%. Differences up to 0.0005 count as equal.
        decimal dusus = tavan - karar.Deger;
        lblOnerilenDurum.ForeColor = Color.FromArgb(0, 110, 60);
        lblOnerilenDurum.Text = dusus <= 0.0005m
            ? hesap + " Öneri hesapla AYNI; rapora bu değer girer."
            : hesap + " Müellif önerisi " + karar.Deger.ToString("0.##", CultureInfo.CurrentCulture) + " t/m² (%" + ((dusus / tavan) * 100m).ToString("0.#", CultureInfo.CurrentCulture) + " daha düşük). Rapor İKİSİNİ DE yazar.";
    }

    /// <summary>
    /// Disabling a field stores the user's value once and zeroes the field, and sifirda prevents a
    /// second disable from overwriting the stored value with 0. Enabling restores the stored value
    /// only if the field had been zeroed. For example, H = 5 is unchecked to 0 and rechecked back
    /// to 5.
    /// </summary>
    private static void TasimaYukAlani(NumericEntry alan, bool acik, ref bool sifirda, ref decimal kullanici)
    {
        if (acik)
        {
            if (sifirda) { SetNumeric(alan, kullanici); sifirda = false; }
        }
        else
        {
            if (!sifirda) { kullanici = alan.Value; sifirda = true; }
            SetNumeric(alan, 0m);
        }
        alan.Enabled = acik;
    }

    private void UpdateBearingInputStates()
    {
        // The vertical load is editable only when inclination or effective dimensions are used.
        // Otherwise it is reset to the building weight.
        bool useEccentricDimensions = chkUseLoadInclination.Checked || chkUseEffectiveDimensions.Checked;
        nudBearingN.Enabled = useEccentricDimensions;
        if (!useEccentricDimensions) SetNumeric(nudBearingN, nudBuildingWeight.Value);
        TasimaYukAlani(nudBearingH, chkUseLoadInclination.Checked, ref _tasimaHSifirda, ref _tasimaHKullanici);
        TasimaYukAlani(nudBearingMx, chkUseEffectiveDimensions.Checked, ref _tasimaMxSifirda, ref _tasimaMxKullanici);
        TasimaYukAlani(nudBearingMy, chkUseEffectiveDimensions.Checked, ref _tasimaMySifirda, ref _tasimaMyKullanici);
        nudManualBearingSurcharge.Enabled = chkManualBearingSurcharge.Checked;
        nudBearingSafetyUser.Enabled = rdoBearingSafetyUser.Checked;
        SoilLayer? contactLayer = GetFoundationContactLayer();
        // With φ = 0 at the contact layer and Hansen or Vesic selected, the Nc options group is
        // disabled. This is the same condition that shows the warning label.
        bool fixedNc = contactLayer != null && contactLayer.FrictionAngle == 0m && (QuadeLin.Ortak.OrtakDil.Geri(cmbBearingMethod.Text) == "Hansen" || QuadeLin.Ortak.OrtakDil.Geri(cmbBearingMethod.Text) == "Vesic");
        grpBearingNcOptions.Enabled = !fixedNc;
        UpdateBearingMethodWarning();
    }

    private void UpdateBearingMethodWarning()
    {
        SoilLayer? contactLayer = GetFoundationContactLayer();
        bool warn = contactLayer != null && contactLayer.FrictionAngle == 0m && (QuadeLin.Ortak.OrtakDil.Geri(cmbBearingMethod.Text) == "Hansen" || QuadeLin.Ortak.OrtakDil.Geri(cmbBearingMethod.Text) == "Vesic");
        lblBearingMethodWarning.Visible = warn;
        // The text is cleared whenever the warning is hidden, so no stale message remains in the
        // label.
        lblBearingMethodWarning.Text = warn
            ? "⚠ φ=0 drenajsız durumda Hansen/Vesic özel toplamsal bağıntısı kullanılır. Bu form, TBDY 2018 Denk. 16.8a'nın çarpımsal genel formundan farklıdır. TBDY 2018 Denk. 16.8a ile doğrudan uyum için Meyerhof tavsiye edilir."
            : string.Empty;
    }
    #endregion
}
