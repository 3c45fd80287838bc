/*
 * Handles the bearing-capacity and immediate-settlement inputs of the main form.
 * CalculateBearingCapacity collects the contact layer, foundation geometry, surcharge, unit weight
 * and UI options and passes them to TasimaGucuHesabi.Hesapla. It then either reports the failure
 * kind or stores the resistances in the project and fills the factor grid and a text report.
 * EvaluateBearingPressureCheck compares the selected applied pressures with qt. The settlement
 * handlers switch between manual E/ν taken from the contact layer and thickness-weighted averages
 * from SikisabilirKalinlik, keeping the read-only styling, the project fields and the dirty flag
 * in step.
 */
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

public partial class MainForm
{
    /// <summary>
    /// Returns false and leaves the project unchanged when no contact layer is found or the
    /// calculation fails. Passing showMessages false allows a silent recalculation. On success it
    /// stores qk, qt and the borehole name, marks the project dirty and copies the effective
    /// breadth B′ into the settlement B field.
    /// </summary>
    private bool CalculateBearingCapacity(bool showMessages)
    {
        var contactLayer = GetFoundationContactLayer();
        // Without a layer at the foundation base there is no φ, c or γ to use, so the method stops
        // before any calculation.
        if (contactLayer is null)
        {
            if (showMessages) Mesaj.Show(this, "Temel alt kotuna temas eden zemin tabakası bulunamadı. Zemin profilini ve Df değerini kontrol edin.", "Taşıma Gücü", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        var geometry = GetFoundationGeometry();
        var breadth = geometry.B;
        var foundationLength = geometry.L;
        var depth = nudSoilFoundationDepth.Value;
        // The manual surcharge wins when ticked. Otherwise q is the effective vertical stress at
        // Df, taken from CalculateVerticalStresses.
        var surcharge = chkManualBearingSurcharge.Checked ? nudManualBearingSurcharge.Value : CalculateEffectiveVerticalStress(depth);
        // Breadth is passed as well as depth, so the unit weight used for the Nγ term can depend
        // on foundation width.
        var soilUnitWeight = EffectiveUnitWeightAtDepth(contactLayer, depth, breadth);
        var method = OrtakDil.Geri(cmbBearingMethod.Text);
        // The TBDY option fixes γRv at 1.40. A user value is floored at 1.00, so an entry of 0.80
        // becomes 1.00.
        var safetyFactor = rdoBearingSafetyTbdy.Checked ? 1.40m : Math.Max(1.00m, nudBearingSafetyUser.Value);
        // The strip flag and the Nc choice (5.7 or 5.14) come from the form. The foundation type
        // text is passed through OrtakDil.Geri before it is compared with "Sürekli".
        var hesap = TasimaGucuHesabi.Hesapla(new TasimaGucuHesabi.Girdi(
            method,
            breadth,
            foundationLength,
            OrtakDil.Geri(cmbFoundationType.Text) == "Sürekli",
            depth,
            contactLayer,
            chkReduceBearingPhi.Checked,
            chkReduceBearingC.Checked,
            rdoNc57.Checked ? 5.7m : 5.14m,
            chkUseLoadInclination.Checked,
            chkUseEffectiveDimensions.Checked,
            nudBearingN.Value,
            nudBearingH.Value,
            nudBearingMx.Value,
            nudBearingMy.Value,
            surcharge,
            soilUnitWeight,
            safetyFactor,
            _project.Settings));
        // Each failure kind has its own message. Only the φ=0 special case also writes its error
        // text into the report box; the other cases leave the previous report text in place.
        if (!hesap.Basarili)
        {
            switch (hesap.Hata)
            {
                case TasimaGucuHesabi.HataTuru.DuseyYukYok:
                    if (showMessages) Mesaj.Show(this, "Seçilen yük/etkin alan seçeneği için N düşey yükü sıfırdan büyük olmalıdır.", "Taşıma Gücü", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case TasimaGucuHesabi.HataTuru.EtkinAlanSifir:
                    if (showMessages) Mesaj.Show(this, "Mx/My etkileri etkin temel alanını sıfıra düşürüyor. B′ ve L′ değerleri pozitif olmalıdır.", "Etkin Temel Alanı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case TasimaGucuHesabi.HataTuru.PhiSifirOzel:
                    if (showMessages) Mesaj.Show(this, hesap.HataMetni, "φ=0 Hansen/Vesic", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    rtbBearing.Text = hesap.HataMetni;
                    break;
                case TasimaGucuHesabi.HataTuru.PhiSifirParantez:
                    if (showMessages) Mesaj.Show(this, "Hansen/Vesic φ=0 özel bağıntısındaki düzeltme parantezi sıfır veya negatif oldu. Yükleme ve geometri değerlerini kontrol edin.", "φ=0 Hansen/Vesic", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
            return false;
        }
        var ex = hesap.Ex;
        var ey = hesap.Ey;
        var bEtkin = hesap.BEtkin;
        var lEtkin = hesap.LEtkin;
        // Item3 and Item4 of the geometry tuple are the contact area and the circular flag, and
        // both are used only in the report text.
        var foundationAreaForCapacity = geometry.Item3;
        var foundationContactIsCircular = geometry.Item4;
        var phiDesign = hesap.PhiTasarim;
        var designCohesionResult = hesap.Kohezyon;
        var designCohesion = designCohesionResult.DegerTm2;
        var nq = hesap.Nq;
        var nc = hesap.Nc;
        var ng = hesap.Ng;
        var phiZeroSpecial = hesap.PhiSifirOzelBagintisi;
        var cTerm = hesap.CTerimi;
        var qTerm = hesap.QTerimi;
        var gammaTerm = hesap.GTerimi;
        var qk = hesap.Qk;
        // Standard s/d/i factors are built only when the φ=0 special relation was not used. The
        // special factors are built whenever the result carries PhiSifir data.
        BearingCorrectionFactors? standardFactors = phiZeroSpecial ? null : new(
            hesap.Sc, hesap.Sq, hesap.Sg,
            hesap.Dc, hesap.Dq, hesap.Dg,
            hesap.Ic, hesap.Iq, hesap.Ig);
        PhiZeroSpecialFactors? specialFactors = hesap.PhiSifir is { } ps ? new(
            ps.ScPrime, ps.DcPrime, ps.IcPrime, ps.BcPrime, ps.GcPrime,
            ps.K, ps.Adhesion, ps.Area) : null;
        var qt = hesap.Qt;
        var (qtStatus, qtDetails) = EvaluateBearingPressureCheck(qt);
        // qk is cast to decimal here. Both resistances are saved before the display is built, so
        // the stored values update even if a later UI step throws.
        _project.BearingCapacity.CharacteristicResistance = (decimal)qk;
        _project.BearingCapacity.DesignResistance = qt;
        _project.BearingCapacity.HesapSondaji = _currentBorehole?.Name ?? string.Empty;
        // The note is built from both the current borehole and the groundwater report borehole, so
        // the report can show which borehole the calculation used.
        var sondajNotu = TasimaGucuHesabi.SondajNotu(_currentBorehole?.Name, YeraltiSuyu.RaporSondaji(_project)?.Name);
        OnerilenTasimaDurumu();
        // Load angle in degrees, atan2(H, N) with N floored at 0.000001 so that N=0 still gives a
        // result. For example, H=10 and N=100 give about 5.71°. Only the standard report prints
        // it.
        var inclinationDeg = chkUseLoadInclination.Checked ? Math.Atan2((double)nudBearingH.Value, Math.Max(0.000001, (double)nudBearingN.Value)) * 180.0 / Math.PI : 0.0;
        lblBearingEffectiveDimensions.Text = $"Etkin temel: ex={ex:0.###} m | ey={ey:0.###} m | B′={bEtkin:0.###} m | L′={lEtkin:0.###} m | A′={bEtkin * lEtkin:0.###} m² | {(chkUseEffectiveDimensions.Checked ? "Etkin alan açık" : "B′=B, L′=L")}";
        // Three cases: undrained cu converted from kPa to t/m² without reduction, c′ used because
        // Cu is missing, or ordinary c′ with its optional reduction.
        var cohesionDetail = designCohesionResult.Drenajsiz
            ? $"cu: {contactLayer.UndrainedStrength:0.##} kPa → {designCohesion:0.###} t/m² (azaltmasız)"
            : designCohesionResult.CuEksik
                ? $"c′ (Cu girilmemiş): {contactLayer.Cohesion:0.###} → {designCohesion:0.###} t/m²"
                : $"c′: {contactLayer.Cohesion:0.###} → {designCohesion:0.###} t/m²";
        lblBearingSoilValues.Text = $"Df={depth:0.###} m | {contactLayer.SoilCode} | φ: {contactLayer.FrictionAngle:0.##}° → {phiDesign:0.##}° | {cohesionDetail} | γ′={soilUnitWeight:0.###} | q={(chkManualBearingSurcharge.Checked ? "manuel" : "σ′v(Df)")}={surcharge:0.###} t/m²";

        // The grid is cleared on every run, so rows from the other branch never remain.
        dgvBearingFactors.Rows.Clear();
        // The special layout needs both the φ=0 flag and its factor set. Any other combination
        // goes to the standard layout, which reads standardFactors.
        if (phiZeroSpecial && specialFactors is not null)
        {
            dgvBearingFactors.Rows.Add("N katsayıları", nc.ToString("0.####"), nq.ToString("0.####"), ng.ToString("0.####"));
            dgvBearingFactors.Rows.Add("s′c — şekil", specialFactors.ScPrime.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("d′c — derinlik", specialFactors.DcPrime.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("i′c — yükleme", specialFactors.IcPrime.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("b′c — temel tabanı eğimi", specialFactors.BcPrime.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("g′c — zemin eğimi", specialFactors.GcPrime.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("k = f(Df/B)", specialFactors.K.ToString("0.####"), "—", "—");
            dgvBearingFactors.Rows.Add("ca = αa·cu", specialFactors.Adhesion.ToString("0.####"), "—", "—");

            // The special relation always uses Nc=5.14, and the report states that the Nc radio
            // choice on the form is ignored here.
            rtbBearing.Text = $@"HANSEN / VESIC — φ = 0 ÖZEL DRENAJSIZ TAŞIMA GÜCÜ
===================================================
{sondajNotu}
Seçilen yöntem         : {method}
Temel geometrisi        : {(foundationContactIsCircular ? "Dairesel Tekil — √A eşdeğer kare" : OrtakDil.Geri(cmbFoundationType.Text) == "Sürekli" ? $"Sürekli — gerçek L/B={foundationLength / Math.Max(0.000001m, breadth):0.###}" : OrtakDil.Geri(cmbFoundationType.Text))}
UYARI                    : Hansen/Vesic'in φ=0 özel bağıntısı, TBDY 2018 Denk. 16.8a'nın
                           çarpımsal genel formundan farklıdır. TBDY 2018 Denk. 16.8a ile
                           doğrudan uyum hedefleniyorsa Meyerhof kullanılması tavsiye edilir.

Özel bağıntı:
q = 5,14·cu·(1 + s′c + d′c − i′c − b′c − g′c) + q̄

Nc                       = 5,14 (özel bağıntıda sabit)
s′c = 0,2·B′/L′          = {specialFactors.ScPrime:0.####}
Df/B                     = {(breadth > 0 ? depth / breadth : 0):0.####}
k                        = {specialFactors.K:0.####}
d′c = 0,4·k              = {specialFactors.DcPrime:0.####}
Af = B′·L′               = {specialFactors.Area:0.####} m²
ca = αa·cu               = {specialFactors.Adhesion:0.####} t/m²
i′c                      = {specialFactors.IcPrime:0.####}
b′c                      = {specialFactors.BcPrime:0.####} (temel tabanı yatay)
g′c                      = {specialFactors.GcPrime:0.####} (zemin yüzeyi yatay)

5,14·cu·(...)            = {cTerm:0.###} t/m²
q̄                        = {qTerm:0.###} t/m²
--------------------------------
q(H/V, φ=0)              = {qk:0.###} t/m²

γRv                      = {safetyFactor:0.##}
qt = q / γRv             = {qt:0.###} t/m²

Yük eğikliği             : {(chkUseLoadInclination.Checked ? $"H={nudBearingH.Value:0.###} t" : "Kapalı; i′c=0")}
Etkin temel alanı         : {(chkUseEffectiveDimensions.Checked ? OrtakDil.Sec("Açık", "On") : OrtakDil.Sec("Kapalı; B′=B ve L′=L", "Off; B′=B and L′=L"))}
{(designCohesionResult.Drenajsiz ? $"cu                       = {contactLayer.UndrainedStrength:0.##} kPa = {designCohesion:0.###} t/m² (Cu; 2/3 azaltması yalnız c′'ye uygulanır)" : "Dayanım azaltması         : c′ " + (chkReduceBearingC.Checked ? "×2/3" : "×1") + " — UYARI: Cu girilmemiş, cu yerine c′ kullanıldı")}
Not: φ=0 özel Hansen/Vesic hesabında soldaki Nc=5,70 / 5,14 seçimi kullanılmaz; Nc=5,14 sabittir.

{qtDetails} → {(qtStatus == "Uygun" ? "TAŞIMA GÜCÜ KAPASİTESİ YETERLİDİR." : "TAŞIMA GÜCÜ KAPASİTESİ YETERSİZDİR.")}";
            // The whole report is passed through OrtakDil.Metin once, after building; the standard
            // branch does the same.
            rtbBearing.Text = OrtakDil.Metin(rtbBearing.Text);
        }
        else
        {
            // The columns are the c, q and γ terms. Each row holds N values or one family of
            // correction factors.
            dgvBearingFactors.Rows.Add("TBDY 2018 N", nc.ToString("0.####"), nq.ToString("0.####"), ng.ToString("0.####"));
            dgvBearingFactors.Rows.Add("Şekil (s)", standardFactors!.Sc.ToString("0.####"), standardFactors.Sq.ToString("0.####"), standardFactors.Sg.ToString("0.####"));
            dgvBearingFactors.Rows.Add("Derinlik (d)", standardFactors.Dc.ToString("0.####"), standardFactors.Dq.ToString("0.####"), standardFactors.Dg.ToString("0.####"));
            dgvBearingFactors.Rows.Add("Yükleme (i)", standardFactors.Ic.ToString("0.####"), standardFactors.Iq.ToString("0.####"), standardFactors.Ig.ToString("0.####"));
            // A circular foundation is reported as an equivalent square of side √A. For strip
            // foundations the real L/B is shown, with B floored at 0.000001 to avoid division by
            // zero.
            var foundationGeometryText = foundationContactIsCircular
                ? $"Dairesel Tekil — A={foundationAreaForCapacity:0.###} m²; B=L=√A eşdeğer kare"
                : OrtakDil.Geri(cmbFoundationType.Text) == "Sürekli"
                    ? $"Sürekli — gerçek Bf={breadth:0.###} m, Lf={foundationLength:0.###} m, L/B={foundationLength / Math.Max(0.000001m, breadth):0.###}"
                    : $"{OrtakDil.Geri(cmbFoundationType.Text)} — Bf={breadth:0.###} m, Lf={foundationLength:0.###} m";
            // The Nγ line depends on NgammaYontemeGore. When it is on, the method-specific formula
            // from NgammaBagintisi is printed together with a note that it differs from
            // 2(Nq−1)tanφ.
            rtbBearing.Text = $@"TBDY 2018 — TEMEL TAŞIMA GÜCÜ
================================
{sondajNotu}
Temel geometrisi       : {foundationGeometryText}
{(OrtakDil.Geri(cmbFoundationType.Text) == "Sürekli" ? "Şekil katsayıları       : Sürekli/şerit temel → sc=sq=sγ=1\n" : string.Empty)}Düzeltme yöntemi       : {method}
Yük eğikliği           : {(chkUseLoadInclination.Checked ? $"θ=atan(H/N)={inclinationDeg:0.####}°" : OrtakDil.Sec("Kapalı; ic=iq=iγ=1", "Off; ic=iq=iγ=1"))}
Etkin temel alanı       : {(chkUseEffectiveDimensions.Checked ? OrtakDil.Sec("Açık", "On") : OrtakDil.Sec("Kapalı; B′=B ve L′=L", "Off; B′=B and L′=L"))}
{(designCohesionResult.Drenajsiz ? $"Dayanım azaltmaları     : φ = 0 — cu = {contactLayer.UndrainedStrength:0.##} kPa = {designCohesion:0.###} t/m² (azaltmasız)" : $"Dayanım azaltmaları     : φ′ {(chkReduceBearingPhi.Checked ? "×2/3" : "×1")}; c′ {(chkReduceBearingC.Checked ? "×2/3" : "×1")}")}
Ayarlar: ca/c={_project.Settings.BearingAdhesionRatio:0.##}; Hansen αq={_project.Settings.HansenAlphaQ:0.##}; αγ={_project.Settings.HansenAlphaGamma:0.##}
Nq = e^(π·tanφ)·tan²(45+φ/2) = {nq:0.####}
Nc = (Nq−1)·cotφ              = {nc:0.####}
{(TasimaGucuHesabi.NgammaYontemeGore(_project.Settings) ? $"Nγ = {TasimaGucuHesabi.NgammaBagintisi(method, _project.Settings)} = {ng:0.####}\n(Ayar: Nγ seçilen yönteme göre — TBDY 16.8b'deki 2(Nq−1)tanφ tanımından farklıdır.)\n\n" : $"Nγ = 2·(Nq−1)·tanφ            = {ng:0.####}\n\n")}c·Nc·sc·dc·ic                 = {cTerm:0.###} t/m²
q·Nq·sq·dq·iq                 = {qTerm:0.###} t/m²
0,5·γ′·B′·Nγ·sγ·dγ·iγ         = {gammaTerm:0.###} t/m²
--------------------------------
qk — karakteristik dayanım    = {qk:0.###} t/m²

γRv — güvenlik katsayısı      = {safetyFactor:0.##}
qt = qk / γRv                 = {qt:0.###} t/m²

Zemin eğimi (g) ve temel taban eğimi (b) katsayıları bu aşamada 1,000 alınmıştır.
q değeri, manuel seçenek kapalıyken Df seviyesindeki efektif düşey gerilmedir.

{qtDetails} → {(qtStatus == "Uygun" ? "TAŞIMA GÜCÜ KAPASİTESİ YETERLİDİR." : "TAŞIMA GÜCÜ KAPASİTESİ YETERSİZDİR.")}";
            rtbBearing.Text = OrtakDil.Metin(rtbBearing.Text);
        }
        // Runs after either report branch so that the method warning matches the method just used.
        UpdateBearingMethodWarning();
        // The settlement input receives the effective breadth B′, not the full B that
        // LoadFoundationLayerSettlementInputs sets.
        SetNumeric(nudSettlementB, bEtkin);
        _dirty = true;
        UpdateWindowTitle();
        return true;
    }
    /// <summary>
    /// Returns ("Hesaplanmadı", …) when qt ≤ 0, so the ratio below never divides by zero. The check
    /// passes only if every selected pressure is ≤ qt. The ratio uses the largest pressure: with
    /// qort=20, qmax=30 and qt=25 the check fails, the ratio is 1.20 and the overrun is shown as
    /// %20.
    /// </summary>
    private (string Status, string Details) EvaluateBearingPressureCheck(decimal designResistance)
    {
        if (designResistance <= 0) return ("Hesaplanmadı", "qt hesaplanmadı");
        var definedPressures = new List<(string Name, decimal Value)>();
        if (chkAveragePressure.Checked) definedPressures.Add(("qort", nudAveragePressure.Value));
        if (chkMaximumPressure.Checked) definedPressures.Add(("qmax", nudMaximumPressure.Value));
        // If neither pressure is ticked, qmax is still checked, so the list is never empty for All
        // and Max.
        if (definedPressures.Count == 0) definedPressures.Add(("qmax", nudMaximumPressure.Value));
        var passed = definedPressures.All(item => item.Value <= designResistance);
        var ratio = definedPressures.Max(item => item.Value) / designResistance;
        // The overrun percentage (ratio−1)·100 is rounded to a whole number and formatted with the
        // current culture.
        var safetyText = ratio > 1m ? OrtakDil.K("q/qt = {0} (%{1} aşım)", ratio.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture), ((ratio - 1m) * 100m).ToString("0", System.Globalization.CultureInfo.CurrentCulture)) : "q/qt = " + ratio.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
        var details = string.Join(" | ", definedPressures.Select(item => $"{item.Name}={item.Value:0.###} t/m² {(item.Value <= designResistance ? "≤" : ">")} qt={designResistance:0.###} t/m²")) + " | " + safetyText;
        return (passed ? "Uygun" : "Yetersiz", details);
    }

    private decimal CalculateEffectiveVerticalStress(decimal depth) =>
        CalculateVerticalStresses(depth).Effective;

    /// <summary>
    /// The default width of 0 is what callers get when they do not pass a foundation width.
    /// </summary>
    private decimal EffectiveUnitWeightAtDepth(SoilLayer? layer, decimal depth, decimal foundationWidth = 0) =>
        TasimaGucuHesabi.NgammaBirimHacim(_project, _currentBorehole, layer, depth, foundationWidth);

    /// <summary>
    /// Shows a short automatic-layer caption. CalculateBearingCapacity later replaces it with the
    /// detailed design values.
    /// </summary>
    private void UpdateBearingSoilCaption()
    {
        var layer = GetFoundationContactLayer();
        lblBearingSoilValues.Text = layer is null ? "Temel alt kotuna temas eden tabaka otomatik bulunamadı." : $"Otomatik tabaka: {layer.TopElevation:0.00}–{layer.BottomElevation:0.00} m | {layer.SoilCode} | φ′={layer.FrictionAngle:0.##}° | c′={layer.Cohesion:0.###} t/m²";
        UpdateBearingMethodWarning();
    }

    /// <summary>
    /// Does nothing when no contact layer exists. Otherwise it loads E and ν from that layer and
    /// sets B to the full geometric breadth.
    /// </summary>
    private void LoadFoundationLayerSettlementInputs()
    {
        var layer = GetFoundationContactLayer();
        if (layer is null) return;
        SetNumeric(nudSettlementE, layer.ElasticModulus);
        SetNumeric(nudSettlementNu, layer.PoissonRatio);
        SetNumeric(nudSettlementB, GetFoundationGeometry().B);
    }

    /// <summary>
    /// The UI state always follows the checkbox with recalculation enabled. While _loading is set,
    /// the project flag and the dirty mark are not touched.
    /// </summary>
    private void chkWeightedSettlementE_CheckedChanged(object? sender, EventArgs e)
    {
        UpdateWeightedSettlementEState(chkWeightedSettlementE.Checked);
        if (_loading) return;
        _project.Settlement.UseWeightedAverageElasticModulus = chkWeightedSettlementE.Checked;
        _dirty = true;
        UpdateWindowTitle();
    }

    private void btnCalculateWeightedSettlementE_Click(object? sender, EventArgs e)
    {
        CalculateWeightedSettlementProperties(true);
    }

    /// <summary>
    /// Recalculates silently only when both manual thickness and weighted E are active. With
    /// automatic H, the thickness handlers drive recalculation instead.
    /// </summary>
    private void nudSettlementH_ValueChanged(object? sender, EventArgs e)
    {
        if (_loading || !chkManualSettlementThickness.Checked || !chkWeightedSettlementE.Checked) return;
        CalculateWeightedSettlementProperties(false);
    }

    /// <summary>
    /// Weighted mode makes E and ν read-only and grey. The button is enabled only with a borehole
    /// selected and H &gt; 0. Leaving weighted mode reloads the manual values from the contact
    /// layer.
    /// </summary>
    private void UpdateWeightedSettlementEState(bool recalculate)
    {
        var useWeighted = chkWeightedSettlementE.Checked;
        nudSettlementE.ReadOnly = useWeighted;
        nudSettlementNu.ReadOnly = useWeighted;
        nudSettlementE.BackColor = useWeighted ? Color.FromArgb(230, 235, 240) : SystemColors.Window;
        nudSettlementNu.BackColor = useWeighted ? Color.FromArgb(230, 235, 240) : SystemColors.Window;
        btnCalculateWeightedSettlementE.Enabled = _currentBorehole is not null && nudSettlementH.Value > 0;
        if (useWeighted && recalculate) CalculateWeightedSettlementProperties(false);
        if (!useWeighted)
        {
            LoadFoundationLayerSettlementInputs();
            lblWeightedSettlementEInfo.Text = "Manuel E / ν";
        }
    }

    /// <summary>
    /// A thin wrapper that unpacks the SikisabilirKalinlik.AgirlikliOrtalama result into out
    /// values. Df is floored at 0 before averaging over thickness h.
    /// </summary>
    private bool TryCalculateWeightedSettlementPropertiesForH(
        decimal h,
        out decimal eAverage,
        out decimal nuAverage,
        out decimal extended,
        out string error,
        out IReadOnlyList<string> missingE)
    {
        var sonuc = SikisabilirKalinlik.AgirlikliOrtalama(
            _currentBorehole?.Layers,
            Math.Max(0m, nudSoilFoundationDepth.Value),
            h);
        eAverage = sonuc.E;
        nuAverage = sonuc.Nu;
        extended = sonuc.Uzatilan;
        error = sonuc.Hata;
        missingE = sonuc.EksikE;
        return sonuc.Hesaplandi;
    }

    /// <summary>
    /// H is floored at 0. On failure the fields and the project stay unchanged and the error is
    /// shown only if requested. For the stated formula, layers of 2 m with E=10 and 3 m with E=30
    /// over H=5 give Σ(hi/Ei)=0.3, so Ē≈16.67 MPa. With ν of 0.3 and 0.4, ν̄=(0.6+1.2)/5=0.36.
    /// </summary>
    private bool CalculateWeightedSettlementProperties(bool showMessage)
    {
        var h = Math.Max(0, nudSettlementH.Value);
        if (!TryCalculateWeightedSettlementPropertiesForH(h, out var eAverage, out var nuAverage, out var extended, out var error, out var missingE))
        {
            if (showMessage) Mesaj.Show(this, error, "Ani Oturma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        SetNumeric(nudSettlementE, eAverage);
        SetNumeric(nudSettlementNu, nuAverage);
        _project.Settlement.WeightedAverageElasticModulus = eAverage;
        _project.Settlement.WeightedAveragePoissonRatio = nuAverage;
        _project.Settlement.UseWeightedAverageElasticModulus = chkWeightedSettlementE.Checked;
        // The label notes how far the last layer was extended to reach H, and it lists any layers
        // that have no E.
        lblWeightedSettlementEInfo.Text = (extended > 0 ? $"Ē={eAverage:0.###} MPa · ν̄={nuAverage:0.###} · son tabaka +{extended:0.##} m uzatıldı" : $"Ē={eAverage:0.###} MPa · ν̄={nuAverage:0.###}") + (missingE.Count > 0 ? " · " + OrtakDil.K("⚠ E'si girilmemiş: {0}", string.Join(", ", missingE)) : string.Empty);
        if (showMessage) Mesaj.Show(this, $"H = {h:0.###} m için Ē = H / Σ(hi/Ei) = {eAverage:0.###} MPa\r\nν̄ = Σ(hi·νi) / H = {nuAverage:0.###}" + (missingE.Count > 0 ? "\r\n\r\n" + SikisabilirKalinlik.EksikEUyarisi(missingE) : string.Empty), "Ağırlıklı Ortalama E / ν", MessageBoxButtons.OK, missingE.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        return true;
    }

    /// <summary>
    /// Unchecking resets the pressure to the automatic gross value. This happens even during
    /// loading; only the dirty mark is skipped then.
    /// </summary>
    private void chkManualSettlementPressure_CheckedChanged(object? sender, EventArgs e)
    {
        nudSettlementPressure.Enabled = chkManualSettlementPressure.Checked;
        nudSettlementPressure.BackColor = chkManualSettlementPressure.Checked ? SystemColors.Window : Color.FromArgb(230, 235, 240);
        if (!chkManualSettlementPressure.Checked) SetNumeric(nudSettlementPressure, CalculateAutomaticGrossPressure());
        if (_loading) return;
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Unchecking restores the automatic thickness before any weighted recalculation, so the
    /// averages use the H that is now shown.
    /// </summary>
    private void chkManualSettlementThickness_CheckedChanged(object? sender, EventArgs e)
    {
        nudSettlementH.Enabled = chkManualSettlementThickness.Checked;
        nudSettlementH.BackColor = chkManualSettlementThickness.Checked ? SystemColors.Window : Color.FromArgb(230, 235, 240);
        if (!chkManualSettlementThickness.Checked) RefreshAutomaticSettlementThickness();
        if (chkWeightedSettlementE.Checked) CalculateWeightedSettlementProperties(false);
        if (_loading) return;
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// H is limited to the distance from Df to the automatic effective depth, floored at 0.01 m,
    /// and B is floored at 0.01 m. For example, an effective depth of 8 m with Df=1.5 m gives 6.5
    /// m. An effective depth at or above Df gives 0.01.
    /// </summary>
    private BrireVio.Models.SikisabilirKalinlikKaydi HSeciminiHesapla(out decimal effectiveDepth)
    {
        effectiveDepth = CalculateAutomaticEffectiveDepth();
        var df = Math.Max(0m, nudSoilFoundationDepth.Value);
        var b = Math.Max(0.01m, GetFoundationGeometry().B);
        var hUzaklik = Math.Max(0.01m,
            effectiveDepth - df);
        return SikisabilirKalinlik.HSec(
            _currentBorehole?.Layers,
            df,
            hUzaklik,
            b,
            _project.Settings.RigidBaseModulusRatio);
    }
}
