/*
 * Runs the horizontal sliding check, the settlement limit check and the modulus of subgrade
 * reaction on this form. slidingOption_Changed and RefreshSlidingAutomaticValues keep the sliding
 * inputs and labels in step with CalculateSlidingPassiveComponents. CalculateSlidingResistance
 * adds 0.30 of the seismic passive resistance to the base resistance and stores the results in
 * _project.Sliding. UpdateTotalSettlementResult checks settlements against the limits from
 * DetermineSettlementLimitPolicy. CalculateSubgradeModulus needs a bearing design resistance
 * first, then takes the rock q/s path or the Terzaghi path. The shared state is _project and the
 * _loading and _dirty flags: handlers skip the dirty mark and title update while _loading is set.
 */
using System.Drawing;
using QuadeLin.Ortak;
using BrireVio.Models;
using QuadeLin.Cizim;

namespace BrireVio;

public partial class MainForm : Form
{

    /// <summary>
    /// Runs when the sliding drainage option changes. The friction-type combo is usable only in the
    /// drained case, and the μ box stays disabled because μ is only set through the combo. Cu is
    /// usable only in the undrained case.
    /// </summary>
    private void slidingOption_Changed(object? sender, EventArgs e)
    {
        cmbSlidingInterface.Enabled = rdoSlidingDrained.Checked;
        nudSlidingInterface.Enabled = false;
        nudSlidingCu.Enabled = rdoSlidingUndrained.Checked;
        // The same type names are matched in CalculateSlidingResistance and
        // DetermineSettlementLimitPolicy, so a new foundation type name must be added in each
        // place.
        string foundationType = OrtakDil.Geri(cmbFoundationType.Text).Trim();
        bool footingType = foundationType is "Sürekli" or "Tekil" or "Dairesel Tekil";
        // The total-area input appears only for undrained sliding under strip, single or circular
        // single footings. Other foundation types take their area from the footprint instead.
        bool areaVisible = rdoSlidingUndrained.Checked && footingType;

        nudSlidingArea.Enabled = areaVisible;
        nudSlidingArea.Visible = areaVisible;
        lblSlidingArea.Visible = areaVisible;
        // Only "Sürekli" gets the continuous-footing label; single and circular single footings
        // share the single-footing label.
        lblSlidingArea.Text = foundationType == "Sürekli" ? "Sürekli temeller toplam alanı (m²)" : "Tekil temeller toplam alanı (m²)";

        // Kayma için pasif bileşen H=Df olarak kullanılır.
        chkUsePassiveResistance.Checked = true;
        // The passive height is locked and always mirrors the foundation depth Df, clamped at
        // zero, as the comment above requires.
        nudPassiveHeight.Enabled = false;
        SetNumeric(nudPassiveHeight, Math.Max(0m, nudSoilFoundationDepth.Value));
        // For non-footing types the hidden area box is still filled with the footprint, so it
        // holds a meaningful value if the type changes later.
        if (!footingType)
        {
            SetNumeric(nudSlidingArea, nudFootprint.Value);
        }

        // Labels are refreshed even during loading, so loaded data shows its derived values. Only
        // a user change marks the project dirty.
        RefreshSlidingAutomaticValues();
        if (_loading)
        {
            return;
        }
        _dirty = true;
        UpdateWindowTitle();
    }

    private void cmbSlidingInterface_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Maps the combo index to μ: index 0 gives 0.60 and index 1 gives 0.40. Index 2, any other
        // index and -1 (no selection) give 0.50. The value goes into the disabled μ box that
        // CalculateSlidingResistance reads.
        decimal interfaceCoefficient = cmbSlidingInterface.SelectedIndex switch
        {
            0 => 0.60m,
            1 => 0.40m,
            2 => 0.50m,
            _ => 0.50m
        };
        SetNumeric(nudSlidingInterface, interfaceCoefficient);

        if (_loading)
        {
            return;
        }
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Selects the first combo item whose text starts with condition, ignoring case under the
    /// current culture. If none matches, the index is chosen from the coefficient instead.
    /// </summary>
    private void SelectSlidingInterface(string condition, decimal coefficient)
    {
        int index = -1;
        for (int i = 0; i < cmbSlidingInterface.Items.Count; i++)
        {
            if (cmbSlidingInterface.Items[i]?.ToString()?.StartsWith(condition, StringComparison.CurrentCultureIgnoreCase) == true)
            {
                index = i;
                break;
            }
        }
        if (index < 0)
        {
            // Eşleşen seçenek yoksa μ değerine göre bir seçenek belirlenir.
            index = coefficient switch
            {
                0.60m => 0,
                0.40m => 1,
                _ => 2
            };
        }
        cmbSlidingInterface.SelectedIndex = index;
        // Runs after the index assignment, so the given coefficient replaces whatever the
        // selection-change handler wrote. A coefficient of zero or below is replaced by 0.50.
        SetNumeric(nudSlidingInterface, coefficient > 0 ? coefficient : 0.50m);
    }


    /// <summary>
    /// Builds the seismic passive resistance used by the sliding check. Worked example with
    /// SDS=1.0: kh=0.40 and kv=0.20. θ(+kv)=atan(0.40/0.80)=26.57° and
    /// θ(−kv)=atan(0.40/1.20)=18.43°.
    /// </summary>
    private SlidingPassiveCalculation CalculateSlidingPassiveComponents()
    {
        var geometry = GetFoundationGeometry();
        decimal sds = Math.Max(0m, nudSds.Value);
        decimal kh = 0.40m * sds; // kh = 0.40 SDS
        decimal kv = 0.50m * kh;  // kv = 0.50 kh
        // The denominator is floored at 0.000001 so that kv≥1 (SDS≥5) neither divides by zero nor
        // gives a negative angle; θ then approaches 90°. Atan needs double, so the value is
        // converted there and back.
        decimal thetaPositive = (decimal)(Math.Atan((double)(kh / Math.Max(0.000001m, 1m - kv))) * 180d / Math.PI);
        decimal thetaNegative = (decimal)(Math.Atan((double)(kh / (1m + kv))) * 180d / Math.PI);

        decimal h = Math.Max(0m, nudSoilFoundationDepth.Value);
        // Only θ(+kv) goes into the Kp calculation; θ(−kv) is only returned for display and
        // storage.
        var kpResult = TasimaGucuHesabi.KaymaPasifKp(_project, _currentBorehole, h, thetaPositive);
        decimal kp = kpResult.Kp;

        // γ is the depth-averaged unit weight over H, as the report line describes it.
        decimal gamma = TasimaGucuHesabi.PasifOrtalamaBirimHacim(_project, _currentBorehole, h);

        decimal b = Math.Max(0m, geometry.B), l = Math.Max(0m, geometry.L);
        // Rpk(x)=B Kp(1-kv)(1/2γH²), Rpk(y)=L Kp(1-kv)(1/2γH²).
        decimal commonPassiveStress = kp * Math.Max(0m, 1m - kv) * 0.5m * gamma * h * h;
        // The x direction uses B and the y direction uses L as the passive face width. With B=10
        // m, the 8.64 example gives Rpk(x)=86.4 t.
        decimal rpkX = b * commonPassiveStress, rpkY = l * commonPassiveStress;
        // Dividing by 1.40 (γRp in the report) turns 86.4 t into Rpt(x)=61.714 t.
        decimal rptX = rpkX / 1.40m, rptY = rpkY / 1.40m;
        return new SlidingPassiveCalculation(sds, kh, kv, thetaPositive, thetaNegative, kp, gamma, h, b, l, rpkX, rpkY, rptX, rptY, kpResult.Bilgi);
    }

    /// <summary>
    /// Recomputes the passive components and pushes them to the labels. It also rewrites the
    /// passive height and re-ticks the passive checkbox, so these cannot drift from the
    /// calculation.
    /// </summary>
    private void RefreshSlidingAutomaticValues()
    {
        var geometry = GetFoundationGeometry();
        lblSlidingPtv.Text = $"PTV = W = {nudBuildingWeight.Value:0.##} t";
        lblSlidingB.Text = $"Bf = {geometry.B:0.##} m";
        lblSlidingL.Text = $"Lf = {geometry.L:0.##} m";
        var calc = CalculateSlidingPassiveComponents();
        SetNumeric(nudPassiveHeight, calc.H);
        chkUsePassiveResistance.Checked = true;
        lblSlidingSds.Text = $"SDS = {calc.Sds:0.###}";
        lblSlidingKh.Text = $"kh = 0,40·SDS = {calc.Kh:0.###}";
        lblSlidingKv.Text = $"±kv = ±0,50·kh = ±{calc.Kv:0.###}";
        lblSlidingTheta.Text = $"θ(+kv)={calc.ThetaPositive:0.##}°   θ(−kv)={calc.ThetaNegative:0.##}°";
        // When the Kp setting is off, the label shows fixed text 1,00 and does not read calc.Kp.
        lblSlidingKp.Text = _project.Settings.SlidingKpHesapla ? $"Kp = {calc.Kp:0.00}" : "Kp = 1,00";
        lblSlidingRpkX.Text = $"Rpk(x) = {calc.RpkX:0.###} t";
        lblSlidingRpkY.Text = $"Rpk(y) = {calc.RpkY:0.###} t";
        lblSlidingRptX.Text = $"Rpt(x)=Rpk/1,40 = {calc.RptX:0.###} t";
        lblSlidingRptY.Text = $"Rpt(y)=Rpk/1,40 = {calc.RptY:0.###} t";
    }

    /// <summary>
    /// Returns false only in the undrained case, when area or Cu is not positive; the drained case
    /// is not validated. The "Uygun"/"Yetersiz" strings stored here are later passed to
    /// OrtakDil.Yeterlilik for display.
    /// </summary>
    private bool CalculateSlidingResistance(bool showMessages)
    {
        // T passes a Turkish and an English variant to OrtakDil.Sec.
        static string T(string tr, string en) => OrtakDil.Sec(tr, en);
        decimal ptv = nudBuildingWeight.Value;

        string foundationType = OrtakDil.Geri(cmbFoundationType.Text);
        bool footingType = foundationType is "Sürekli" or "Tekil" or "Dairesel Tekil";
        // Footing types use the user's total contact area; other types use the footprint.
        decimal footprint = footingType ? nudSlidingArea.Value : nudFootprint.Value;

        decimal baseResistance;
        string baseFormula;
        if (rdoSlidingDrained.Checked)
        {
            // Drained base friction is W·μ/1.10. Example: W=1000 t and μ=0.50 give Rth=454.545 t.
            decimal mu = ptv * nudSlidingInterface.Value / 1.10m;
            baseResistance = mu;
            baseFormula = $"Rth = W·μ/γRth = {ptv:0.###}·{nudSlidingInterface.Value:0.###}/1,10 = {baseResistance:0.###} t";
        }
        else
        {
            if (footprint <= 0 || nudSlidingCu.Value <= 0)
            {
                if (showMessages)
                    Mesaj.Show(this, "Drenajsız kontrol için toplam temel oturma alanı ve Cu sıfırdan büyük olmalıdır.", "Yatayda Kayma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Undrained base adhesion is A·Cu/1.10. Example: A=200 m² and Cu=5 t/m² give
            // Rth=909.091 t.
            decimal ca = footprint * nudSlidingCu.Value / 1.10m;
            baseResistance = ca;
            baseFormula = $"Rth = {OrtakDil.Sec("Atoplam", "Atotal")}·Cu/γRth = {footprint:0.###}·{nudSlidingCu.Value:0.###}/1,10 = {baseResistance:0.###} t";
        }

        var passive = CalculateSlidingPassiveComponents();

        // Only 30% of the factored passive resistance is added. Continuing the earlier example,
        // 0.30·61.714=18.514 t goes into the x total.
        decimal actualPassiveX = 0.30m * passive.RptX;
        decimal actualPassiveY = 0.30m * passive.RptY;
        decimal passiveTotalX = baseResistance + actualPassiveX;
        decimal passiveTotalY = baseResistance + actualPassiveY;

        // The grid is cleared first so that repeated runs do not stack rows. It always ends with
        // four rows: base x, base y, then passive-assisted x and y.
        dgvSlidingResults.Rows.Clear();
        AddSlidingResult("Vthx ≤ Rth", nudSlidingVx.Value, baseResistance);
        AddSlidingResult("Vthy ≤ Rth", nudSlidingVy.Value, baseResistance);
        AddSlidingResult("Vthx ≤ Rth + 0,30·Rpt(x)", nudSlidingVx.Value, passiveTotalX);
        AddSlidingResult("Vthy ≤ Rth + 0,30·Rpt(y)", nudSlidingVy.Value, passiveTotalY);

        _project.Sliding.BaseResistance = baseResistance;
        // The passive contribution is always recorded as used, matching the forced checkbox.
        _project.Sliding.UsePassiveResistance = true;
        _project.Sliding.PassiveHeight = passive.H;
        _project.Sliding.RawPassiveResistanceX = passive.RpkX;
        _project.Sliding.RawPassiveResistanceY = passive.RpkY;
        _project.Sliding.PassiveResistanceX = passive.RptX;
        _project.Sliding.PassiveResistanceY = passive.RptY;
        _project.Sliding.SeismicKh = passive.Kh;
        _project.Sliding.SeismicKv = passive.Kv;
        _project.Sliding.ThetaPositive = passive.ThetaPositive;
        _project.Sliding.ThetaNegative = passive.ThetaNegative;
        _project.Sliding.PassiveKp = passive.Kp;
        _project.Sliding.ResultXBase = nudSlidingVx.Value <= baseResistance ? "Uygun" : "Yetersiz";
        _project.Sliding.ResultYBase = nudSlidingVy.Value <= baseResistance ? "Uygun" : "Yetersiz";
        _project.Sliding.ResultXPassive = nudSlidingVx.Value <= passiveTotalX ? "Uygun" : "Yetersiz";
        _project.Sliding.ResultYPassive = nudSlidingVy.Value <= passiveTotalY ? "Uygun" : "Yetersiz";
        // The overall directional results are the passive-assisted checks, not the base-only ones.
        _project.Sliding.ResultX = _project.Sliding.ResultXPassive;
        _project.Sliding.ResultY = _project.Sliding.ResultYPassive;
        // Labels are refreshed after storing, so the display matches the values just saved.
        RefreshSlidingAutomaticValues();

        bool kpHesapli = _project.Settings.SlidingKpHesapla;
        // The whole report passes through OrtakDil.OndalikNokta. The Kp assumption line appears
        // only when the Kp setting is on.
        rtbSliding.Text = OrtakDil.OndalikNokta((T("TBDY 2018 — YATAYDA KAYMA", "TBDY 2018 — HORIZONTAL SLIDING") + "\r\n===========================\r\n" +
            T("Durum : ", "Condition : ") + (rdoSlidingDrained.Checked ? T("Drenajlı / taban sürtünmesi", "Drained / base friction") : T("Drenajsız / taban aderansı", "Undrained / base adhesion")) + "\r\n" +
            $"SDS={passive.Sds:0.###}; kh={passive.Kh:0.###}; ±kv=±{passive.Kv:0.###}; θ(+kv)={passive.ThetaPositive:0.##}°; θ(−kv)={passive.ThetaNegative:0.##}°; {(kpHesapli ? $"Kp={passive.Kp:0.###}" : "Kp=1,00")}\r\n" +
            (kpHesapli ? T($"KABUL (Ayar: \"Kayma — Kp hesaplansın\"): Kp={passive.Kp:0.###} — {passive.KpAciklama}; pasif direnç γRp ile bölünür, kohezyon terimi alınmaz.\r\n", $"ASSUMPTION (Setting: \"Sliding — calculate Kp\"): Kp={passive.Kp:0.###} — {passive.KpAciklama}; the passive resistance is divided by γRp, the cohesion term is not taken.\r\n") : string.Empty) +
            T($"H=Df={passive.H:0.###} m; γ=σ′v(Df)/Df={passive.Gamma:0.###} t/m³ (Df boyunca ağırlıklı, YASS altında γ′); B={passive.B:0.###} m; L={passive.L:0.###} m\r\n\r\n", $"H=Df={passive.H:0.###} m; γ=σ′v(Df)/Df={passive.Gamma:0.###} t/m³ (weighted along Df, γ′ below the GWL); B={passive.B:0.###} m; L={passive.L:0.###} m\r\n\r\n") +
            baseFormula + "\r\n\r\n" +
            $"Rpk(x)=B·Kp·(1−kv)·(1/2·γ·H²) = {passive.RpkX:0.###} t\r\n" +
            $"Rpk(y)=L·Kp·(1−kv)·(1/2·γ·H²) = {passive.RpkY:0.###} t\r\n" +
            $"Rpt(x)=Rpk(x)/γRp = {passive.RpkX:0.###}/1,40 = {passive.RptX:0.###} t\r\n" +
            $"Rpt(y)=Rpk(y)/γRp = {passive.RpkY:0.###}/1,40 = {passive.RptY:0.###} t\r\n\r\n" +
            $"1) Vthx={nudSlidingVx.Value:0.###} ≤ Rth={baseResistance:0.###} → {OrtakDil.Yeterlilik(_project.Sliding.ResultXBase)}\r\n" +
            $"2) Vthy={nudSlidingVy.Value:0.###} ≤ Rth={baseResistance:0.###} → {OrtakDil.Yeterlilik(_project.Sliding.ResultYBase)}\r\n" +
            $"3) Vthx={nudSlidingVx.Value:0.###} ≤ Rth+0,30Rpt(x)={passiveTotalX:0.###} → {OrtakDil.Yeterlilik(_project.Sliding.ResultXPassive)}\r\n" +
            $"4) Vthy={nudSlidingVy.Value:0.###} ≤ Rth+0,30Rpt(y)={passiveTotalY:0.###} → {OrtakDil.Yeterlilik(_project.Sliding.ResultYPassive)}"));
        _dirty = true;
        return true;
    }

    private void UpdateTotalSettlementResult()
    {
        // Negative settlements are clamped to zero before summing. The immediate check below uses
        // the unclamped value, so a negative immediate settlement still passes.
        decimal immediate = Math.Max(0m, _project.Settlement.ImmediateSettlementCm);
        decimal consolidation = Math.Max(0m, _project.Settlement.ConsolidationSettlementCm);
        decimal total = immediate + consolidation;
        _project.Settlement.TotalSettlementCm = total;

        var policy = DetermineSettlementLimitPolicy();
        // When there is no separate immediate check, as for a raft, the stored immediate limit is
        // zero and the status reads "Ayrı kontrol yok".
        _project.Settlement.ImmediateAllowableSettlementCm = policy.CheckImmediateSeparately ? policy.ImmediateLimitCm : 0m;
        _project.Settlement.TotalAllowableSettlementCm = policy.TotalLimitCm;
        // AllowableSettlementCm always carries the same value as the total limit.
        _project.Settlement.AllowableSettlementCm = policy.TotalLimitCm;
        _project.Settlement.SettlementLimitBasis = policy.Basis;

        _project.Settlement.ImmediateSettlementStatus = policy.CheckImmediateSeparately
            ? (_project.Settlement.ImmediateSettlementCm <= policy.ImmediateLimitCm ? "Uygun" : "Sınır aşılıyor")
            : "Ayrı kontrol yok";

        bool immediateOk = !policy.CheckImmediateSeparately || _project.Settlement.ImmediateSettlementCm <= policy.ImmediateLimitCm;
        bool totalOk = total <= policy.TotalLimitCm;

        // Reports both exceedances together first, then the immediate one, then the total one.
        // Example for a single footing: immediate 4 cm (≤5) and consolidation 5 cm give a total of
        // 9 cm over 7.5, so only the total limit fails.
        _project.Settlement.SettlementStatus = immediateOk && totalOk
            ? "Uygun"
            : !immediateOk && !totalOk
                ? "Ani ve toplam sınır aşılıyor"
                : !immediateOk
                    ? "Ani oturma sınırı aşılıyor"
                    : "Toplam oturma sınırı aşılıyor";
    }

    /// TBDY 2018 oturma sınırları.
    private SettlementLimitPolicy DetermineSettlementLimitPolicy()
    {
        // Any type name containing "Radye" is treated as a raft, and this test runs before the
        // exact-name test.
        string foundationType = OrtakDil.Geri(cmbFoundationType.Text).Trim();
        bool raft = foundationType.Contains("Radye", StringComparison.OrdinalIgnoreCase);
        bool singleOrContinuous = foundationType.Equals("Tekil", StringComparison.OrdinalIgnoreCase)
            || foundationType.Equals("Sürekli", StringComparison.OrdinalIgnoreCase)
            || foundationType.Equals("Dairesel Tekil", StringComparison.OrdinalIgnoreCase);
        // The clay check runs for every type, although only the raft branch uses it.
        bool hasConsolidatableClay = HasConsolidatableClayBelowFoundation();

        if (raft)
        {
            // A raft is allowed 12.5 cm total settlement over consolidatable clay and 7.5 cm
            // otherwise, with no separate immediate limit.
            decimal total = hasConsolidatableClay ? 12.5m : 7.5m;
            string basis = hasConsolidatableClay
                ? OrtakDil.Sec("Radye temel + konsolide olabilir kil: toplam (ani+konsolidasyon) ≤ 12,5 cm", "Raft foundation + consolidatable clay: total (immediate + consolidation) ≤ 12.5 cm")
                : OrtakDil.Sec("Radye temel + konsolide olabilir kil yok: toplam (ani+konsolidasyon) ≤ 7,5 cm", "Raft foundation, no consolidatable clay: total (immediate + consolidation) ≤ 7.5 cm");
            return new SettlementLimitPolicy(false, 0m, total, basis);
        }

        // Single, continuous and circular footings, and every other type, get the same 5 cm
        // immediate and 7.5 cm total limits; the branches differ only in the basis text.
        if (singleOrContinuous)
        {
            return new SettlementLimitPolicy(
                true,
                5m,
                7.5m,
                $"{foundationType} temel: ani ≤ 5,0 cm; toplam (ani+konsolidasyon) ≤ 7,5 cm");
        }

        return new SettlementLimitPolicy(
            true,
            5m,
            7.5m,
            $"{foundationType}: otomatik varsayılan — ani ≤ 5,0 cm; toplam ≤ 7,5 cm");
    }

    /// <summary>
    /// Without a borehole the answer is false, which gives the lower raft limit.
    /// </summary>
    private bool HasConsolidatableClayBelowFoundation()
    {
        if (_currentBorehole == null)
        {
            return false;
        }

        // A layer counts if its bottom lies deeper than Df, which includes the layer that contains
        // Df. With Df=2, a clay layer ending at 3 counts, but one ending exactly at 2 does not.
        decimal foundationDepth = nudSoilFoundationDepth.Value;
        return _currentBorehole.Layers.Any(layer =>
            layer.BottomElevation > foundationDepth &&
            SoilLayerRules.IsConsolidatableClay(layer.SoilCode));
    }

    private void AddSlidingResult(string direction, decimal demand, decimal resistance)
    {
        // Adds the demand, the resistance and the verdict, each rounded to three decimals;
        // equality counts as "Uygun".
        dgvSlidingResults.Rows.Add(direction, demand.ToString("0.###"), resistance.ToString("0.###"), demand <= resistance ? "Uygun" : "Yetersiz");
    }

    /// <summary>
    /// Bearing capacity is recalculated silently only when no positive design resistance exists
    /// yet; Ks has no basis without one. Returns false only when that recalculation fails.
    /// </summary>
    private bool CalculateSubgradeModulus(bool showMessages)
    {
        // Ty passes a Turkish and an English variant to OrtakDil.Sec.
        static string Ty(string tr, string en) => OrtakDil.Sec(tr, en);
        if (_project.BearingCapacity.DesignResistance <= 0 && !CalculateBearingCapacity(false))
        {
            if (showMessages)
            {
                Mesaj.Show(this, "Önce taşıma gücü hesabı için gerekli tabaka ve temel verilerini tamamlayın.", "Yatak Katsayısı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        // Temel tabanındaki (Df derinliği) tabaka kaya ise q/s formülü kullanılır.
        var footingLayer = GetLayerAtDepth(nudSoilFoundationDepth.Value);
        // A rock layer at the base uses the elastic q/s method. CalculateImmediateSettlement runs
        // first, before the settlement E, ν, B, Is and If inputs are read.
        if (footingLayer != null && KayaYatakKatsayisi.KayaMi(footingLayer.SoilCode, footingLayer.Description))
        {
            CalculateImmediateSettlement(false);
            var rock = KayaYatakKatsayisi.Hesapla(
                (double)nudSettlementE.Value, (double)nudSettlementNu.Value,
                (double)nudSettlementB.Value, (double)nudSettlementIs.Value, (double)nudSettlementIf.Value);
            if (rock.Hesaplandi)
            {
                // The rock Ks is rounded to three decimals before it is stored and shown.
                decimal ksRock = Math.Round((decimal)rock.KsTonM3, 3);
                _project.Subgrade.KayaElastikKullanildi = true;
                _project.Subgrade.YontemGerekcesi = rock.Gerekce;
                _project.Subgrade.CalculatedModulus = ksRock;
                // A fixed user Ks is never overwritten; only the calculated modulus changes.
                if (!_project.Subgrade.IsSelectedModulusFixed)
                {
                    SetNumeric(nudSelectedSubgrade, ksRock);
                    _project.Subgrade.SelectedModulus = ksRock;
                }
                rtbSubgrade.Text =
                    (OrtakDil.Metin("KAYA — ELASTİK YATAK KATSAYISI (q / s)") + "\r\n==========================================\r\n" +
                    OrtakDil.K("Temel tabanındaki tabaka  : {0}", footingLayer.Description ?? footingLayer.SoilCode ?? "") + "\r\n" +
                    $"E  : {rock.EkPa:0} kPa   ν : {rock.Nu:0.00}   B′ = B/2 : {rock.BYariM:0.00} m   m : 4\r\n" +
                    $"Is : {rock.Is:0.000}   If : {rock.If:0.000}\r\n" +
                    $"Ks = E / [(1−ν²)·m·B′·Is·If] : {rock.KsKnM3:0} kN/m³ = {rock.KsTonM3:0.###} t/m³\r\n" +
                    OrtakDil.K("Kullanıcının seçtiği Ks  : {0:0.###} t/m³", nudSelectedSubgrade.Value) + "\r\n\r\n" +
                    rock.Gerekce);
                _dirty = true;
                return true;
            }
            // If the rock calculation fails, control falls through to Terzaghi. The rock reason
            // and a warning are kept and later appended to the report.
            _project.Subgrade.KayaElastikKullanildi = false;
            _project.Subgrade.YontemGerekcesi = rock.Gerekce + OrtakDil.K(" Terzaghi bağıntısı kullanıldı; kaya için bu bağıntı uygun değildir, ani oturma girdilerini tamamlayın.");
        }
        else
        {
            _project.Subgrade.KayaElastikKullanildi = false;
            _project.Subgrade.YontemGerekcesi = string.Empty;
        }

        // Terzaghi: ani oturma biliniyorsa T* interpolasyonla seçilir; Ks=T*·γRv·qt=T*·qk.
        decimal immediateSettlementCm = Math.Max(0m, _project.Settlement.ImmediateSettlementCm);
        SetNumeric(nudSubgradeSettlement, immediateSettlementCm);
        // T* is 40 when the fixed option is ticked, otherwise it is interpolated from the
        // immediate settlement. The checkbox is read directly, not the stored project flag.
        decimal t = chkFixedTerzaghi40.Checked ? 40m : InterpolateTerzaghiFactor(immediateSettlementCm);
        // γRv is 1.40 under the TBDY option, otherwise the user's value floored at 1.
        decimal gammaRv = rdoBearingSafetyTbdy.Checked ? 1.40m : Math.Max(1m, nudBearingSafetyUser.Value);
        decimal qt = _project.BearingCapacity.DesignResistance;
        // Example: T*=40, γRv=1.40 and qt=20 t/m² give Ks=1120 t/m³. This equals T*·qk because
        // γRv·qt=qk.
        decimal ks = gammaRv * t * qt;

        _project.Subgrade.TerzaghiFactor = t;
        _project.Subgrade.CalculatedModulus = ks;
        if (!_project.Subgrade.IsSelectedModulusFixed)
        {
            SetNumeric(nudSelectedSubgrade, ks);
            _project.Subgrade.SelectedModulus = ks;
        }

        rtbSubgrade.Text = OrtakDil.OndalikNokta(
            Ty("TERZAGHI — YATAK KATSAYISI", "TERZAGHI — MODULUS OF SUBGRADE REACTION") + "\r\n============================\r\n" +
            Ty("Ani oturma              : ", "Immediate settlement  : ") + $"{immediateSettlementCm:0.###} cm\r\n" +
            $"T* ({(chkFixedTerzaghi40.Checked ? Ty("sabit", "fixed") : Ty("enterpolasyon", "interpolated"))})       : {t:0.###}\r\n" +
            $"γRv                      : {gammaRv:0.##}\r\n" +
            $"qt = qk/γRv              : {qt:0.###} t/m²\r\n" +
            $"Ks = γRv·T*·qt           : {ks:0.###} t/m³\r\n" +
            Ty("Kullanıcının seçtiği Ks  : ", "User-selected Ks       : ") + $"{nudSelectedSubgrade.Value:0.###} t/m³\r\n\r\n" +
            Ty("Not: γRv·qt=qk olduğundan tanımlanan bağıntı cebirsel olarak Ks=T*·qk ile aynıdır.", "Note: since γRv·qt=qk, the stated relation is algebraically identical to Ks=T*·qk.") +
            (string.IsNullOrEmpty(_project.Subgrade.YontemGerekcesi) ? "" : "\r\n\r\n⚠ " + _project.Subgrade.YontemGerekcesi));
        _dirty = true;
        return true;
    }

    private void btnFixSubgrade_Click(object? sender, EventArgs e)
    {
        // Fixing is refused while Ks is zero or below; unfixing is always allowed. In both
        // directions the current box value becomes SelectedModulus.
        bool newFixedState = !_project.Subgrade.IsSelectedModulusFixed;
        if (newFixedState && nudSelectedSubgrade.Value <= 0)
        {
            Mesaj.Show(this, "Önce hesaplanan veya kullanıcı tarafından seçilen bir Ks değeri girin.", "Yatak Katsayısı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        _project.Subgrade.IsSelectedModulusFixed = newFixedState;
        _project.Subgrade.SelectedModulus = nudSelectedSubgrade.Value;
        UpdateSubgradeFixState(newFixedState);
        _dirty = true;
        UpdateWindowTitle();
    }

    private void chkFixedTerzaghi40_CheckedChanged(object? sender, EventArgs e)
    {
        // Ignored during loading, so loading a project neither recalculates Ks nor marks it dirty.
        if (_loading)
        {
            return;
        }
        _project.Subgrade.UseFixedTerzaghiFactor40 = chkFixedTerzaghi40.Checked;
        // Recalculation runs silently and its result is ignored; the project is marked dirty
        // either way.
        CalculateSubgradeModulus(false);
        _dirty = true;
        UpdateWindowTitle();
    }

    private void UpdateSubgradeFixState(bool isFixed)
    {
        // A fixed Ks locks the input and greys it; the button switches between fix and unfix text
        // and colour.
        nudSelectedSubgrade.Enabled = !isFixed;
        nudSelectedSubgrade.BackColor = isFixed ? Color.FromArgb(230, 235, 240) : SystemColors.Window;
        btnFixSubgrade.Text = isFixed ? "SABİTİ KALDIR" : "SABİTLE";
        btnFixSubgrade.BackColor = isFixed ? Color.FromArgb(230, 126, 34) : Color.FromArgb(39, 120, 181);
    }

    private static decimal InterpolateTerzaghiFactor(decimal settlementCm)
    {
        // Delegates to OrtakYatakKatsayisi.TerzaghiT, which CalculateSubgradeModulus uses when T*
        // is not fixed at 40.
        return OrtakYatakKatsayisi.TerzaghiT(settlementCm);
    }

    private static (double I1, double I2, double Is, double M, double N) CalculateImmediateInfluenceFactors(double b, double l, double h, double poisson)
    {
        // Returns the Steinbrenner influence factors unchanged as a named tuple.
        return SikisabilirKalinlik.Steinbrenner(b, l, h, poisson);
    }


    private static FoxEmbedmentCalculation CalculateFoxEmbedmentFactor(double a, double b, double c, double poisson)
    {
        // Repacks the Fox result fields into a FoxEmbedmentCalculation in the same order.
        var r = SikisabilirKalinlik.Fox(a, b, c, poisson);
        return new FoxEmbedmentCalculation(r.Factor, r.Beta1, r.Beta2, r.Beta3, r.Beta4, r.Beta5, r.R, r.R1, r.R2, r.R3, r.R4, r.Y1, r.Y2, r.Y3, r.Y4, r.Y5);
    }
}
