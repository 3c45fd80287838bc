/*
 * Click handlers in this part of the form run the rock and pressuremeter bearing calculations and
 * write the results into the shared `_project` model. Each handler follows the same steps: read
 * the numeric and combo inputs, call `AnalysisMath`, store inputs and results on
 * `_project.RockBearing` or `_project.Pressuremeter`, fill a result grid or text box, register
 * report section codes with `AddReportSections`, and call `MarkChanged`. The pressuremeter code
 * keeps several named profiles. `InitializePressuremeterProfiles` fills the profile and borehole
 * combos and then calls `LoadPressuremeterProfile`, which fills the input grid and options.
 * `_loadingPmProfile` is set to true while the controls are being filled and reset afterwards.
 */
using QuadeLin.Ortak;
using System;
using System.Text.Json;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio
{
    public partial class EngineeringModulesForm : Form
    {
        /// <summary>
        /// Runs `CalculateHoekBrown` twice. The first pass uses a fixed σ′3n of 0.25 only to get
        /// `Mb`, `S` and `A`, which the slope-specific σ′3n formula needs. The second pass uses the
        /// chosen σ′3n. For any application other than "ŞEV", both passes get the same inputs.
        /// </summary>
        private void btnHoekCalculate_Click(object sender, EventArgs e)
        {
            // σci in kgf/cm² comes from the point-load inputs (Is50·Kp) when that source is
            // selected, otherwise from `nudSigmaCi`. For example, Is50=4 and Kp=24 give 96
            // kgf/cm².
            decimal sigmaCiKgCm2 = rdoRockPointSource.Checked
                ? nudRockPointIs50.Value * nudRockPointKp.Value
                : nudSigmaCi.Value;
            // Converts kgf/cm² to MPa, the unit `AnalysisMath` expects. For example, 96 kgf/cm² ×
            // 0.0980665 ≈ 9.414 MPa. The kgf/cm² value is written back to `nudSigmaCi` so the
            // control shows the value that was actually used.
            decimal sigmaCiMpa = sigmaCiKgCm2 * 0.0980665m;
            SetValue(nudSigmaCi, sigmaCiKgCm2);

            var preliminary = AnalysisMath.CalculateHoekBrown(
                sigmaCiMpa, nudMi.Value, nudGsi.Value, nudDisturbance.Value,
                nudRockB.Value, nudRockL.Value, nudRockSafety.Value,
                0.25m);

            // The application is compared on what `Geri` returns for the combo text, not on the
            // raw display text. Only "ŞEV" triggers the slope formula, which also uses unit weight
            // and slope height.
            decimal sigma3n = QuadeLin.Ortak.OrtakDil.Geri(cmbHoekApplication.Text) == "ŞEV"
                ? AnalysisMath.CalculateHoekSlopeSigma3Normalized(
                    sigmaCiMpa, preliminary.Mb, preliminary.S, preliminary.A,
                    nudRockUnitWeight.Value, nudRockSlopeH.Value)
                : 0.25m;
            SetValue(nudHoekSigma3n, sigma3n);

            var r = AnalysisMath.CalculateHoekBrown(
                sigmaCiMpa, nudMi.Value, nudGsi.Value, nudDisturbance.Value,
                nudRockB.Value, nudRockL.Value, nudRockSafety.Value, sigma3n);
            // Records the Hoek–Brown result and all of its inputs on the shared rock bearing
            // model. The point-load Is50 and Kp are stored even when σci was typed directly.
            _project.RockBearing.Method = "Hoek–Brown";
            _project.RockBearing.HoekHesaplandi = true;
            _project.RockBearing.CharacteristicResistance = r.CharacteristicResistance;
            _project.RockBearing.DesignResistance = r.DesignResistance;
            _project.RockBearing.HasDetailedInputs = true;
            // The rock name comes from the selected mi list entry when it is a `RockMiOption`.
            // Otherwise it falls back to the rock type combo.
            _project.RockBearing.RockName = lstRockMi.SelectedItem is RockMiOption option ? option.Name : QuadeLin.Ortak.OrtakDil.Geri(cmbRockType.Text);
            _project.RockBearing.StrengthSource = SelectedRockStrengthSource();
            _project.RockBearing.HoekApplication = QuadeLin.Ortak.OrtakDil.Geri(cmbHoekApplication.Text);
            _project.RockBearing.UnitWeight = nudRockUnitWeight.Value;
            _project.RockBearing.SigmaCiKgCm2 = sigmaCiKgCm2;
            _project.RockBearing.Mi = nudMi.Value; _project.RockBearing.Gsi = nudGsi.Value; _project.RockBearing.Disturbance = nudDisturbance.Value;
            _project.RockBearing.HoekFoundationB = nudRockB.Value; _project.RockBearing.HoekFoundationL = nudRockL.Value;
            _project.RockBearing.SafetyFactor = nudRockSafety.Value; _project.RockBearing.HoekSigma3Normalized = r.Sigma3Normalized; _project.RockBearing.SlopeHeight = nudRockSlopeH.Value;
            _project.RockBearing.HoekPointIs50 = nudRockPointIs50.Value; _project.RockBearing.HoekPointKp = nudRockPointKp.Value;

            // The grid is cleared first so that repeated clicks do not pile up rows.
            dgvHoekResults.Rows.Clear();
            dgvHoekResults.Rows.Add("mb", r.Mb.ToString("0.#####"), "Azaltılmış kaya malzemesi sabiti");
            dgvHoekResults.Rows.Add("s", r.S.ToString("0.########"), "Hoek–Brown s sabiti");
            dgvHoekResults.Rows.Add("a", r.A.ToString("0.#####"), "Kaya kütlesi eğri sabiti");
            dgvHoekResults.Rows.Add("c'", r.CohesionMpa.ToString("0.#####") + " MPa", "Eşdeğer Mohr–Coulomb kohezyonu");
            dgvHoekResults.Rows.Add("φ'", r.FrictionAngleDegrees.ToString("0.###") + "°", "Eşdeğer sürtünme açısı");
            dgvHoekResults.Rows.Add("σcm", r.RockMassUcs.ToString("0.###") + " MPa", "Kaya kütlesi tek eksenli dayanımı");
            // B is floored at 0.01 so that a zero width cannot cause a division by zero. For
            // example, L=3 with B=0 shows 300.
            dgvHoekResults.Rows.Add("L/B", (nudRockL.Value / Math.Max(0.01m, nudRockB.Value)).ToString("0.###"), "Temel geometrisi");
            dgvHoekResults.Rows.Add("C₁f", r.FoundationFactor.ToString("0.###"), "Temel tipi katsayısı");
            dgvHoekResults.Rows.Add("qk", r.CharacteristicResistance.ToString("0.###") + " t/m²", "Karakteristik kapasite");
            dgvHoekResults.Rows.Add("qt", r.DesignResistance.ToString("0.###") + " t/m²", "Gk ile tasarım kapasitesi");

            rtbHoekResult.Text =
                "HOEK–BROWN KAYAÇ TEMEL TAŞIMA GÜCÜ\r\n===================================\r\n" +
                $"Kaya / mi                     : {(lstRockMi.SelectedItem is RockMiOption rockOption ? rockOption.Name : "Kullanıcı tanımlı")} / {nudMi.Value:0.##}\r\n" +
                "Dayanım kaynağı                : " + SelectedRockStrengthSource() + "\r\n" +
                $"σci                           : {sigmaCiKgCm2:0.###} kgf/cm² = {sigmaCiMpa:0.###} MPa\r\n" +
                "Uygulama                      : " + QuadeLin.Ortak.OrtakDil.Geri(cmbHoekApplication.Text) + (QuadeLin.Ortak.OrtakDil.Geri(cmbHoekApplication.Text) == "ŞEV" ? $"; H={nudRockSlopeH.Value:0.###} m" : string.Empty) + "\r\n" +
                $"GSI / D / σ′3n                : {nudGsi.Value:0.##} / {nudDisturbance.Value:0.##} / {r.Sigma3Normalized:0.###}\r\n" +
                $"mb                            : {r.Mb:0.#####}\r\n" +
                $"s                             : {r.S:0.#####}\r\n" +
                $"a                             : {r.A:0.#####}\r\n" +
                $"c' / φ'                       : {r.CohesionMpa:0.#####} MPa / {r.FrictionAngleDegrees:0.###}°\r\n" +
                $"σcm = σci·sᵃ                  : {r.RockMassUcs:0.###} MPa\r\n" +
                $"C₁f (L/B enterpolasyonu)      : {r.FoundationFactor:0.###}\r\n" +
                $"qk                            : {r.CharacteristicResistance:0.###} t/m²\r\n" +
                $"qt = qk/Gk                    : {r.DesignResistance:0.00} t/m²\r\n\r\n" +
                "Hesap, rapor örneğindeki genelleştirilmiş " +
                "Hoek–Brown parametreleri ve temel C₁f bağıntısını kullanır.";
            // Passes the chain of section codes from "9" down to the Hoek–Brown subsection.
            // `MarkChanged` follows so that the new results count as an unsaved change.
            AddReportSections("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.3");
            MarkChanged();
        }

        /// <summary>
        /// Simple rock bearing from a laboratory strength reduced by an RQD factor and divided by a
        /// safety factor. The active tab decides whether the point-load inputs or the UCS inputs
        /// are read.
        /// </summary>
        private void btnRockSimpleCalculate_Click(object sender, EventArgs e)
        {
            // Point-load mode is chosen only when the selected tab is exactly `tabRockPoint`. Any
            // other tab uses the UCS inputs.
            bool point = ReferenceEquals(tabRockMethods.SelectedTab, tabRockPoint);
            decimal sigmaLabKgCm2 = point ? nudPointIs50.Value * nudPointKp.Value : nudUcs.Value;
            decimal rqd = point ? nudPointRqd.Value : nudUcsRqd.Value;
            decimal gs = point ? nudPointSafety.Value : nudUcsSafety.Value;
            decimal rqdFactor = AnalysisMath.RockQualityFactor(rqd);
            // ×10 converts kgf/cm² to t/m². Worked example: Is50=5, Kp=20 gives 100 kgf/cm², so
            // qLab=1000 t/m². An RQD factor of 0.5 gives qf=500, and Gs=2.5 gives q_em=200 t/m².
            decimal qLab = sigmaLabKgCm2 * 10m;
            decimal qf = qLab * rqdFactor;
            // A safety factor below 1, including zero, is treated as 1. This prevents division by
            // zero and means q_em is never larger than qf.
            decimal qem = qf / Math.Max(1m, gs);
            _project.RockBearing.Method = point ? "Nokta yükleme + RQD" : "Tek eksenli basınç + RQD";
            // Only the flag for the method just run is set. A flag set earlier for the other
            // method is left as it was.
            if (point) _project.RockBearing.PointHesaplandi = true;
            else _project.RockBearing.UcsHesaplandi = true;
            _project.RockBearing.CharacteristicResistance = qf;
            _project.RockBearing.DesignResistance = qem;
            _project.RockBearing.HasDetailedInputs = true;
            // Only the active method's inputs are stored. The other method's stored inputs stay
            // unchanged.
            if (point) { _project.RockBearing.PointIs50 = nudPointIs50.Value; _project.RockBearing.PointKp = nudPointKp.Value; _project.RockBearing.PointRqd = nudPointRqd.Value; _project.RockBearing.PointSafetyFactor = nudPointSafety.Value; }
            else { _project.RockBearing.UcsKgCm2 = nudUcs.Value; _project.RockBearing.UcsRqd = nudUcsRqd.Value; _project.RockBearing.UcsSafetyFactor = nudUcsSafety.Value; }

            (point ? rtbPointResult : rtbUcsResult).Text =
                $"YÖNTEM                    : {(point ? "NOKTA YÜKLEME + RQD" : "TEK EKSENLİ BASINÇ + RQD")}\r\n" +
                $"=================================================\r\n" +
                (point
                    ? $"Is(50)                    : {nudPointIs50.Value:0.###} kgf/cm²\r\n" +
                      $"Kp                        : {nudPointKp.Value:0.###}\r\n" +
                      $"q_lab=Is(50)·Kp           : {sigmaLabKgCm2:0.###} kgf/cm²\r\n"
                    : $"q_lab=UCS                 : {sigmaLabKgCm2:0.###} kgf/cm²\r\n") +
                $"q_lab                     : {qLab:0.###} t/m²\r\n" +
                $"RQD                       : {rqd:0.##} %\r\n" +
                $"qf/q_lab                  : {rqdFactor:0.###}\r\n" +
                $"qf                        : {qf:0.###} t/m²\r\n" +
                $"Güvenlik katsayısı Gs     : {gs:0.###}\r\n" +
                $"q_em=qf/Gs                : {qem:0.###} t/m²\r\n\r\n" +
                "RQD katsayısı rapor örneğindeki sınırlar ve ara değer enterpolasyonuyla belirlenmiştir.";
            // The last section code depends on the method: .4 for point load, .5 for UCS.
            AddReportSections("9", "9.1", "9.1.1", "9.1.1.1", point ? "9.1.1.1.4" : "9.1.1.1.5");
            MarkChanged();
        }

        /// <summary>
        /// Ménard pressuremeter bearing and settlement for the current profile. It may run the
        /// calculation a second time after detecting the soil condition from the EM/PLN ratio.
        /// </summary>
        private void btnPressuremeterCalculate_Click(object sender, EventArgs e)
        {
            var profile = CurrentPressuremeterProfile();
            // Returns silently when the combo text matches no profile.
            if (profile is null) return;

            // Runs before `TestPoints` is read, so the points used below are those present after
            // this call.
            SavePressuremeterProfileInputs(profile);
            // Keeps points at depth ≥ 0 that have a positive EM or PLN, sorted by depth. A row
            // with only PL filled in is dropped.
            var raw = profile.TestPoints
                .Select(item => new AnalysisMath.PressuremeterPoint(item.Depth, item.Em, item.Pln, item.Pl))
                .Where(item => item.Depth >= 0 && (item.Em > 0 || item.Pln > 0))
                .OrderBy(item => item.Depth).ToList();
            // Needs at least one positive EM and one positive PLN among the kept points. An empty
            // list also stops here, because `All` is true on an empty sequence.
            if (raw.All(item => item.Em <= 0) || raw.All(item => item.Pln <= 0))
            {
                Mesaj.Show(this, "En az bir EM ve PLN değeri girin.", "Presiyometre", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Matches the profile's borehole by name, ignoring case, and falls back to the first
            // borehole. With no boreholes this is null, and the report then shows "—".
            var selectedBorehole = _project.Boreholes.FirstOrDefault(item =>
                item.Name.Equals(profile.BoreholeName, StringComparison.OrdinalIgnoreCase)) ?? _project.Boreholes.FirstOrDefault();
            decimal effective = CalculateProjectEffectiveStress(nudPmDf.Value, selectedBorehole);
            bool manualPressure = FoundationRequiresManualGrossPressure();
            // q₀ is the user's gross pressure, clamped to ≥ 0, for foundation types that need
            // manual input. Otherwise it is W/(B·L) when both sizes are positive, else 0. For
            // example, W=120 t with B=2 m and L=3 m gives 20 t/m².
            decimal honorPressure = manualPressure
                ? Math.Max(0, _project.Settlement.GrossPressure)
                : nudPmB.Value > 0 && nudPmL.Value > 0 ? nudPmW.Value / (nudPmB.Value * nudPmL.Value) : 0;
            // A missing manual q₀ only shows a notice. The calculation still runs with q₀=0, and
            // the report prints "GİRİLMEDİ" in place of the pressure.
            bool manualPressureMissing = manualPressure && honorPressure <= 0;
            if (manualPressureMissing)
                Mesaj.Show(this, "Tekil / Sürekli / Dairesel Tekil temelde q₀ girilmedi. Presiyometre taşıma gücü hesaplanacak; q₀ gerektiren Ménard oturması hesaplanmayacaktır.", "q₀ Girişi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            string honorLabel = manualPressure ? "q₀ kullanıcı girişi" : "q₀=W/(B·L)";
            var calc = AnalysisMath.CalculatePressuremeter(raw, nudPmDf.Value, nudPmB.Value, nudPmL.Value,
                effective, honorPressure, nudPmSafety.Value, QuadeLin.Ortak.OrtakDil.Geri(cmbPmBehavior.Text), QuadeLin.Ortak.OrtakDil.Geri(cmbPmSoil.Text), QuadeLin.Ortak.OrtakDil.Geri(cmbPmCondition.Text));
            // The ratio from the first pass decides the condition. The calculation is repeated
            // only when the detected condition is non-blank and exists in the combo, so an unknown
            // result leaves the user's choice in place.
            if (chkPmUseRatio.Checked)
            {
                SetValue(nudPmEmPlnRatio, calc.EmPlnRatio);
                string detected = DetectPressuremeterCondition(QuadeLin.Ortak.OrtakDil.Geri(cmbPmSoil.Text), calc.EmPlnRatio);
                if (!string.IsNullOrWhiteSpace(detected) && cmbPmCondition.Items.Contains(detected))
                {
                    cmbPmCondition.SelectedItem = detected;
                    profile.Condition = detected;
                    calc = AnalysisMath.CalculatePressuremeter(raw, nudPmDf.Value, nudPmB.Value, nudPmL.Value,
                        effective, honorPressure, nudPmSafety.Value, QuadeLin.Ortak.OrtakDil.Geri(cmbPmBehavior.Text), QuadeLin.Ortak.OrtakDil.Geri(cmbPmSoil.Text), QuadeLin.Ortak.OrtakDil.Geri(cmbPmCondition.Text));
                }
            }
            // Results go both to the profile and to the project-level pressuremeter model. The
            // project-level test points are replaced with a new list built by
            // `ClonePressuremeterPoint`.
            profile.EquivalentLimitPressure = calc.EquivalentPln;
            profile.BearingFactor = calc.Kp;
            profile.UltimateResistance = calc.UltimateResistance;
            profile.DesignResistance = calc.DesignResistance;
            profile.MenardSettlementCm = calc.SettlementCm;
            _project.Pressuremeter.TestPoints = profile.TestPoints.Select(ClonePressuremeterPoint).ToList();
            _project.Pressuremeter.SelectedProfileName = profile.Name;
            _project.Pressuremeter.EquivalentLimitPressure = calc.EquivalentPln;
            _project.Pressuremeter.BearingFactor = calc.Kp;
            _project.Pressuremeter.UltimateResistance = calc.UltimateResistance;
            _project.Pressuremeter.DesignResistance = calc.DesignResistance;
            _project.Pressuremeter.MenardSettlementCm = calc.SettlementCm;
            rtbPmResult.Text =
                "MENARD PRESİYOMETRE ANALİZİ\r\n============================\r\n" +
                $"Profil / sondaj                : {profile.Name} / {selectedBorehole?.Name ?? "—"}\r\n" +
                $"Temel B×L / Df / W             : {nudPmB.Value:0.###}×{nudPmL.Value:0.###} m / {nudPmDf.Value:0.###} m / {nudPmW.Value:0.###} t\r\n" +
                $"{honorLabel,-31}: {(manualPressureMissing ? "GİRİLMEDİ" : calc.AppliedPressure.ToString("0.00") + " t/m²")}\r\n" +
                "Taşıma davranışı               : " + QuadeLin.Ortak.OrtakDil.Geri(cmbPmBehavior.Text) + "\r\n" +
                $"Zemin / durum                  : {QuadeLin.Ortak.OrtakDil.Geri(cmbPmSoil.Text)} / {QuadeLin.Ortak.OrtakDil.Geri(cmbPmCondition.Text)}\r\n" +
                $"PLN,1 / PLN,2 / PLN,3          : {calc.Pln1:0.00} / {calc.Pln2:0.00} / {calc.Pln3:0.00} kg/cm²\r\n" +
                $"Eşdeğer limit basıncı PLN,E    : {calc.EquivalentPln:0.00} kg/cm²\r\n" +
                $"kp                              : {calc.Kp:0.###}\r\n" +
                $"qnet = kp·PLN,E                 : {calc.NetResistance:0.00} t/m²\r\n" +
                $"σ′v0(Df)                        : {effective:0.00} t/m²\r\n" +
                $"qult = qnet + σ′v0              : {calc.UltimateResistance:0.00} t/m²\r\n" +
                $"qt (G={nudPmSafety.Value:0.##})                   : {calc.DesignResistance:0.00} t/m²\r\n\r\n" +
                $"αM / λc / λd                    : {calc.AlphaM:0.###} / {calc.LambdaC:0.###} / {calc.LambdaD:0.###}\r\n" +
                $"E1 / E2 / E3-4-5               : {calc.E1:0.00} / {calc.E2:0.00} / {calc.E345:0.00} kg/cm²\r\n" +
                $"E6-7-8 / E9-16                 : {calc.E678:0.00} / {calc.E916:0.00} kg/cm²\r\n" +
                $"Ec / Ed                         : {calc.Ec:0.00} / {calc.Ed:0.00} kg/cm²\r\n" +
                "Ed bağıntısı                    : " + calc.EdFormula + "\r\n" +
                $"Ménard oturması                 : {calc.SettlementCm:0.###} cm\r\n";
            // The assembled text is passed once through `OrtakDil.Metin` before it is shown.
            rtbPmResult.Text = QuadeLin.Ortak.OrtakDil.Metin(rtbPmResult.Text);
            // The intermediate grid is rebuilt on each run, with one row per value shown in the
            // report.
            dgvPmIntermediate.Rows.Clear();
            AddPmIntermediate(honorLabel, calc.AppliedPressure, "t/m²", "Oturma hesabında kullanılan temel taban basıncı");
            AddPmIntermediate("PLN,1", calc.Pln1, "kg/cm²", "Df−3R … Df−R geometrik ortalama");
            AddPmIntermediate("PLN,2", calc.Pln2, "kg/cm²", "Df−R … Df+R geometrik ortalama");
            AddPmIntermediate("PLN,3", calc.Pln3, "kg/cm²", "Df+R … Df+3R geometrik ortalama");
            AddPmIntermediate("PLN,E", calc.EquivalentPln, "kg/cm²", "PLN zonlarının geometrik ortalaması");
            AddPmIntermediate("kp", calc.Kp, "–", "Ménard taşıma davranışı / 2R-L oranı");
            AddPmIntermediate("EM/PLN,E", calc.EmPlnRatio, "–", "Mekanik durum kontrolü");
            AddPmIntermediate("αM", calc.AlphaM, "–", "Briaud (1992)");
            AddPmIntermediate("λc", calc.LambdaC, "–", "Briaud (1992), L/B enterpolasyonu");
            AddPmIntermediate("λd", calc.LambdaD, "–", "Briaud (1992), L/B enterpolasyonu");
            AddPmIntermediate("E1", calc.E1, "kg/cm²", "Clarke (1995) zonu");
            AddPmIntermediate("E2", calc.E2, "kg/cm²", "Clarke (1995) zonu");
            AddPmIntermediate("E3-4-5", calc.E345, "kg/cm²", "Clarke (1995) zonu");
            AddPmIntermediate("E6-7-8", calc.E678, "kg/cm²", "Veri yoksa 0; komşu zonla doldurulmaz");
            AddPmIntermediate("E9-16", calc.E916, "kg/cm²", "Veri yoksa 0; komşu zonla doldurulmaz");
            AddPmIntermediate("Ec", calc.Ec, "kg/cm²", "Hacimsel modül");
            AddPmIntermediate("Ed", calc.Ed, "kg/cm²", calc.EdFormula);
            // A report section is added only when its result is positive. A zero settlement, for
            // example from a missing q₀, adds no settlement section.
            if (calc.DesignResistance > 0) AddReportSections("9", "9.1", "9.1.1", "9.1.1.1", "9.1.1.1.2");
            if (calc.SettlementCm > 0) AddReportSections("9", "9.1", "9.1.1", "9.1.1.3", "9.1.1.3.3");
            MarkChanged();
        }

        /// <summary>
        /// Makes sure at least one profile exists, fills the borehole and profile combos, selects
        /// the saved profile and loads it.
        /// </summary>
        private void InitializePressuremeterProfiles()
        {
            // With no profiles, "PT-1" is created from the project-level test points and a
            // borehole name. The name comes from the initial borehole, else the first borehole,
            // else an empty string.
            _project.Pressuremeter.Profiles ??= new List<PressuremeterProfile>();
            if (_project.Pressuremeter.Profiles.Count == 0)
            {
                _project.Pressuremeter.Profiles.Add(new PressuremeterProfile
                {
                    Name = "PT-1",
                    BoreholeName = _initialBoreholeName ?? _project.Boreholes.FirstOrDefault()?.Name ?? string.Empty,
                    TestPoints = _project.Pressuremeter.TestPoints.Select(ClonePressuremeterPoint).ToList()
                });
            }
            // The flag is held true while the combo items and selection change, and cleared before
            // the explicit load.
            _loadingPmProfile = true;
            cmbPmBorehole.Items.Clear();
            cmbPmBorehole.Items.AddRange(_project.Boreholes.Select(item => item.Name).Cast<object>().ToArray());
            cmbPmProfile.Items.Clear();
            cmbPmProfile.Items.AddRange(_project.Pressuremeter.Profiles.Select(item => item.Name).Cast<object>().ToArray());
            string selectedName = string.IsNullOrWhiteSpace(_project.Pressuremeter.SelectedProfileName)
                ? "PT-1" : _project.Pressuremeter.SelectedProfileName;
            int index = cmbPmProfile.Items.IndexOf(selectedName);
            // An unknown or blank saved name falls back to the first profile. The list has at
            // least one entry at this point.
            cmbPmProfile.SelectedIndex = index >= 0 ? index : 0;
            _loadingPmProfile = false;
            if (cmbPmProfile.SelectedIndex >= 0) LoadPressuremeterProfile(CurrentPressuremeterProfile());
        }

        /// <summary>
        /// Selects the item equal to `deger` when the combo lists it. Otherwise it puts the value,
        /// or an empty string for null, into the combo text.
        /// </summary>
        private static void OgeSec(ComboBox combo, string deger)
        {
            int indis = combo.Items.IndexOf(deger ?? string.Empty);
            if (indis >= 0) combo.SelectedIndex = indis;
            else combo.Text = deger ?? string.Empty;
        }

        /// <summary>
        /// Looks up the profile by the selected item's text, or by the typed text when nothing is
        /// selected, ignoring case. Returns null when nothing matches.
        /// </summary>
        private PressuremeterProfile CurrentPressuremeterProfile()
            => _project.Pressuremeter.Profiles.FirstOrDefault(item =>
                item.Name.Equals(cmbPmProfile.SelectedItem?.ToString() ?? cmbPmProfile.Text, StringComparison.OrdinalIgnoreCase));

        private PressuremeterProfile PressuremeterProfileByName(string name)
            => _project.Pressuremeter.Profiles.FirstOrDefault(item =>
                item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Copies a profile into the grid and option controls with `_loadingPmProfile` set. It then
        /// clears the flag and calls `pmOption_Changed` once.
        /// </summary>
        private void LoadPressuremeterProfile(PressuremeterProfile profile)
        {
            if (profile is null) return;
            _loadingPmProfile = true;
            _loadedPmProfileName = profile.Name;
            dgvPressuremeter.Rows.Clear();
            // A profile with no points gets one placeholder row at the building foundation depth
            // with zero EM, PLN and PL.
            if (profile.TestPoints.Count == 0)
            {
                dgvPressuremeter.Rows.Add("PMT-1", _project.Building.FoundationDepth, 0m, 0m, 0m);
            }
            else
            {
                // Points are shown sorted by depth. An unnamed point gets "PMT-" plus one more
                // than the grid's current row count.
                foreach (var point in profile.TestPoints.OrderBy(item => item.Depth))
                    dgvPressuremeter.Rows.Add(string.IsNullOrWhiteSpace(point.Name) ? $"PMT-{dgvPressuremeter.Rows.Count + 1}" : point.Name,
                        point.Depth, point.Em, point.Pln, point.Pl);
            }
            OgeSec(cmbPmBehavior, profile.BearingBehavior);
            OgeSec(cmbPmSoil, profile.SoilType);
            OgeSec(cmbPmCondition, profile.Condition);
            chkPmUseRatio.Checked = profile.DetectConditionFromEmPln;
            // A stored safety factor of zero or less is shown as 1.4.
            SetValue(nudPmSafety, profile.SafetyFactor <= 0 ? 1.4m : profile.SafetyFactor);
            string selectedBorehole = !string.IsNullOrWhiteSpace(profile.BoreholeName)
                ? profile.BoreholeName : _initialBoreholeName ?? _project.Boreholes.FirstOrDefault()?.Name ?? string.Empty;
            int boreholeIndex = cmbPmBorehole.Items.IndexOf(selectedBorehole);
            // An unknown borehole name falls back to the first item, or to no selection when the
            // combo is empty.
            cmbPmBorehole.SelectedIndex = boreholeIndex >= 0 ? boreholeIndex : cmbPmBorehole.Items.Count > 0 ? 0 : -1;
            // The profile's borehole name is overwritten with what the combo ended up showing, so
            // a stale name is replaced by the fallback.
            profile.BoreholeName = cmbPmBorehole.SelectedItem?.ToString() ?? cmbPmBorehole.Text;
            _loadingPmProfile = false;
            pmOption_Changed(this, EventArgs.Empty);
        }
    }
}
