/*
 * Turns project-wide module results into per-borehole snapshots, builds a plain-text report over
 * every borehole, and handles input events that change soil, water-table and building data.
 * CaptureCurrentBoreholeAnalysisResult copies the current values from _project into
 * _currentBorehole.AnalysisResult. It then calls CaptureSptEmpiricalModuleSnapshot, which
 * recomputes the SPT bearing and Burland–Burbidge settlement for that borehole.
 * BuildAllBoreholeResultsText only reads those stored snapshots, so each borehole shows whatever
 * was last captured for it. The event handlers share the _loading guard and the _dirty flag, and
 * most of them call MarkCurrentAnalysisStale so that stored results are treated as out of date.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Refreshes the corrected blow counts stored on each SPT record of the current borehole. Each
    /// record is recomputed from its own elevation, raw N and refusal flag, so no record depends on
    /// another.
    /// </summary>
    private void UpdateSptCorrectionsForCurrentBorehole()
    {
        if (_currentBorehole == null) return;
        foreach (var item in _currentBorehole.SptRecords)
        {
            var calc = CalculateSptAtDepth(item.Elevation, item.N, item.Refusal);
            item.N60 = calc.N60;
            item.N1_60 = calc.N1_60;
            item.N1_60F = calc.N1_60F;
        }
    }

    /// <summary>
    /// Snapshots the current project module results into the current borehole, creating its result
    /// object on first use. The other module outputs are plain copies of _project state, so they
    /// are only as current as the last module run.
    /// </summary>
    private void CaptureCurrentBoreholeAnalysisResult()
    {
        if (_currentBorehole == null)
            return;

        var result = _currentBorehole.AnalysisResult ?? (_currentBorehole.AnalysisResult = new BoreholeAnalysisResult());
        // Takes the records at 20 m depth or shallower, sorts them by elevation, and numbers them
        // 1-based before keeping only those at risk. A label like SPT-2 therefore reflects the
        // record's position among the shallow records, not among the risky ones. When
        // SptNotPerformed is set, every record is filtered out and the list is empty.
        var liquefied = _currentBorehole.SptRecords
            .Where(item => !_currentBorehole.SptNotPerformed && item.Elevation <= 20)
            .OrderBy(item => item.Elevation)
            .Select((item, index) => new { Record = item, Index = index + 1, Calc = CalculateSptAtDepth(item.Elevation, item.N, item.Refusal) })
            .Where(item => item.Calc.Result == "Sıvılaşma riski")
            .ToList();

        result.Calculated = true;
        // An empty or blank site-class selection is stored as "Belirlenmedi" rather than as an
        // empty string.
        result.SiteClass = string.IsNullOrWhiteSpace(OrtakDil.Geri(cmbSelectedSiteClass.Text)) ? "Belirlenmedi" : OrtakDil.Geri(cmbSelectedSiteClass.Text);
        result.N60_30 = _project.Soil.N60_30;

        result.BearingCharacteristic = _project.BearingCapacity.CharacteristicResistance;
        result.BearingDesign = _project.BearingCapacity.DesignResistance;
        // A design resistance of zero or less means bearing was not computed, so the pressure
        // check is skipped and the status reads "Hesaplanmadı".
        result.BearingStatus = result.BearingDesign <= 0 ? "Hesaplanmadı" : EvaluateBearingPressureCheck(result.BearingDesign).Status;

        result.ImmediateSettlementCm = _project.Settlement.ImmediateSettlementCm;
        result.ImmediateSettlementStatus = _project.Settlement.ImmediateSettlementStatus;
        result.MvConsolidationSettlementCm = _project.Settlement.MvConsolidationSettlementCm;
        result.IndexConsolidationSettlementCm = _project.Settlement.IndexConsolidationSettlementCm;
        result.ConsolidationSettlementCm = _project.Settlement.ConsolidationSettlementCm;
        result.ConsolidationMethod = _project.Settlement.GoverningConsolidationMethod;
        result.TotalSettlementCm = _project.Settlement.TotalSettlementCm;
        result.TotalAllowableSettlementCm = _project.Settlement.TotalAllowableSettlementCm;
        result.SettlementStatus = _project.Settlement.SettlementStatus;

        result.SlidingResultX = _project.Sliding.ResultX;
        result.SlidingResultY = _project.Sliding.ResultY;

        // Swelling is evaluated from this borehole's own layers, unlike most other fields, which
        // come from project-level modules.
        var swelling = SummarizeSwellingPotential(_currentBorehole);
        result.SwellingPotential = swelling.LevelText;
        result.SwellingPressureWarningCount = swelling.PressureWarningCount;

        result.LiquefactionExists = liquefied.Count > 0;
        // Labels look like "SPT-3 (4.5 m)", using the shallow-record index assigned above.
        result.LiquefyingSptNames = liquefied.Select(item => $"SPT-{item.Index} ({item.Record.Elevation:0.##} m)").ToList();
        result.LiquefactionSettlementCm = _project.Settlement.LiquefactionSettlementCm;

        result.SubgradeModulus = _project.Subgrade.CalculatedModulus;

        CaptureSptEmpiricalModuleSnapshot(_currentBorehole, result);
    }

    /// <summary>
    /// Returns the highest swelling rank over the consolidation-capable layers as a text label,
    /// together with the count of layers whose swelling pressure exceeds a threshold.
    /// </summary>
    private (string LevelText, int PressureWarningCount) SummarizeSwellingPotential(BoreholeData borehole)
    {
        // The threshold is the settlement pressure divided by 20. For example, 40 gives 2, and a
        // layer with swelling pressure 3 counts as a warning.
        var calculationPressure = nudSettlementPressure.Value / 20m;
        var maximumRank = 0;
        var warningCount = 0;

        foreach (var layer in borehole.Layers.Where(item => SoilLayerRules.SupportsConsolidation(item.SoilCode)))
        {
            var plasticity = ParsePlasticityIndex(layer.PlasticityIndex);
            var assessment = AnalysisMath.CalculateSwelling(plasticity, layer.ClayContent);
            maximumRank = Math.Max(maximumRank, assessment.Rank);
            // Layers with zero or negative swelling pressure are never counted, whatever the
            // threshold.
            if (layer.SwellingPressure > 0m && layer.SwellingPressure > calculationPressure)
            {
                warningCount++;
            }
        }

        // Rank 0, which also covers the case of no qualifying layers, and any rank outside 1–4 are
        // reported as "Değerlendirilmedi".
        var level = maximumRank switch
        {
            4 => "Çok yüksek",
            3 => "Yüksek",
            2 => "Orta",
            1 => "Düşük",
            _ => "Değerlendirilmedi"
        };
        return (level, warningCount);
    }

    /// <summary>
    /// Recomputes the SPT empirical bearing and Burland–Burbidge settlement into result while
    /// keeping the user's manual overrides. Every output is zeroed first, so each early return
    /// leaves zeros behind rather than stale numbers.
    /// </summary>
    private void CaptureSptEmpiricalModuleSnapshot(BoreholeData borehole, BoreholeAnalysisResult result)
    {
        // The user-chosen options are read before the reset below, so manual N values, soil type,
        // years and dynamic loading survive every recomputation.
        var bearingUseManualN = result.SptBearingUseManualN;
        var bearingManualN = result.SptBearingManualN;
        var settlementUseManualN60 = result.SptSettlementUseManualN60;
        var settlementManualN60 = result.SptSettlementManualN60;
        var settlementSoilType = result.SptSettlementSoilType;
        // A stored period of zero or less falls back to 40 years.
        var settlementYears = result.SptSettlementYears > 0m ? result.SptSettlementYears : 40m;
        var settlementDynamicLoading = result.SptSettlementDynamicLoading;

        result.SptBearingQaKpa = 0m;
        result.SptBearingQaTm2 = 0m;
        result.SptBearingAverageN = 0m;
        result.SptBearingKd = 0m;
        result.SptBearingZoneTop = 0m;
        result.SptBearingZoneBottom = 0m;
        result.SptSettlementCm = 0m;
        result.SptSettlementAverageN60 = 0m;
        result.SptSettlementAdjustedN60 = 0m;
        result.SptSettlementIc = 0m;
        result.SptSettlementFsh = 0m;
        result.SptSettlementZ1 = 0m;
        result.SptSettlementDz = 0m;
        result.SptSettlementF1 = 0m;
        result.SptSettlementFtc = 0m;
        result.SptSettlementQnetKpa = 0m;
        // The reset zeroes only numeric outputs. The user's soil-type choice is written back
        // unchanged.
        result.SptSettlementSoilType = settlementSoilType;

        // This default note stays in place if the method returns at the no-data checks below.
        result.SptModuleNote = borehole.SptNotPerformed ? "SPT yapılmadı" : "SPT verisi yok";

        if (borehole.SptNotPerformed || borehole.SptRecords.Count == 0) return;

        // These two flags from HesapKutugu.SptIzni, looked up by borehole name, gate which half of
        // the outputs is kept at the end. When both are off, nothing is computed at all.
        var (enabledForBearing, enabledForSettlement) = HesapKutugu.SptIzni(_project, borehole.Name);
        if (!enabledForBearing && !enabledForSettlement)
        {
            result.SptModuleNote = "Modülde hesaplanmadı";
            return;
        }

        var df = nudSoilFoundationDepth.Value;
        var foundationGeometry = GetFoundationGeometry();
        // Width is floored at 0.01 m so the zone depth and the settlement formula never see a zero
        // width. The longer of B and L is passed as the second dimension.
        var b = Math.Max(0.01m, foundationGeometry.B);
        var foundationDimension = Math.Max(b, foundationGeometry.L);

        var records = borehole.SptRecords.OrderBy(item => item.Elevation).ToList();
        var zoneTop = Math.Max(0m, df);
        // The influence zone runs from Df down to Df + 2B, cut at the borehole depth. For example,
        // Df=1.5, B=2 and depth 10 give 1.5–5.5 m, while a depth of 4 gives 1.5–4 m.
        var zoneBottom = Math.Min(borehole.Depth, df + 2m * b);
        var zoneRecords = records.Where(item => item.Elevation >= zoneTop && item.Elevation <= zoneBottom).ToList();
        // With no records in the zone and no manual value for either check, there is nothing to
        // average, so the outputs stay zero.
        if (zoneRecords.Count == 0 && !bearingUseManualN && !settlementUseManualN60)
        {
            return;
        }

        // Bearing uses the raw N average, not N60. A manual value replaces it and is floored at
        // zero.
        var automaticN = zoneRecords.Count == 0 ? 0m : (decimal)zoneRecords.Average(item => item.N);
        var bearingN = bearingUseManualN ? Math.Max(0m, bearingManualN) : automaticN;
        var bearing = AnalysisMath.CalculateSptBearing(bearingN, b, df, zoneTop, zoneBottom);

        var layers = borehole.Layers.OrderBy(item => item.TopElevation).ToList();
        // The contact layer is the one that contains Df. If none does, it is the last layer
        // starting above Df, which covers a Df below the logged layers. With no layers it is null,
        // which is treated as non-cohesive.
        var foundationContactLayer = layers.FirstOrDefault(item => df >= item.TopElevation && df <= item.BottomElevation) ?? layers.LastOrDefault(item => df >= item.TopElevation);
        var foundationContactIsCohesive = foundationContactLayer != null && IsCohesiveContactForSptBearing(foundationContactLayer.SoilCode);

        var ascending = records.Where(item => item.Elevation >= zoneTop && item.Elevation <= zoneBottom).ToList();
        // This is the same record set as zoneRecords. The flag passed on is true when the deepest
        // record in the zone has a lower N than the shallowest, meaning N falls with depth.
        var z1 = AnalysisMath.BurlandBurbidgeZ1(b, ascending.Count >= 2 && ascending[^1].N < ascending[0].N);

        // N60 is averaged over Df to Df + z1. If no record falls in that band, the bearing zone's
        // records are used instead.
        var n60Zone = records.Where(item => item.Elevation >= df && item.Elevation <= df + z1).ToList();
        if (n60Zone.Count == 0)
            n60Zone = zoneRecords;
        var automaticN60 = n60Zone.Count == 0 ? 0m : n60Zone.Average(item => item.N60);
        var n60 = settlementUseManualN60 ? Math.Max(0m, settlementManualN60) : automaticN60;

        // An explicit user soil type wins. Otherwise the type is inferred from the contact layer's
        // code.
        var soilType = !string.IsNullOrWhiteSpace(settlementSoilType)
            ? settlementSoilType
            : InferBurlandSoilType(foundationContactLayer?.SoilCode);

        var grossPressure = chkManualSettlementPressure.Checked ? nudSettlementPressure.Value : CalculateAutomaticGrossPressure();
        var grossPressureKpa = Math.Max(0m, grossPressure) * Birim.Gm;
        // Net pressure is gross pressure minus the effective vertical stress at Df, both scaled by
        // Birim.Gm, and it is floored at zero so a deep foundation cannot produce a negative load.
        var netPressureKpa = Math.Max(0m, grossPressureKpa - CalculateEffectiveVerticalStress(df) * Birim.Gm);
        // Each layer is passed with the same cohesive test used for the bearing contact.
        var burlandCompressibleThickness = AnalysisMath.BurlandBurbidgeCompressibleThickness(
            borehole.Layers.Select(item => (item.TopElevation, item.BottomElevation, IsCohesiveContactForSptBearing(item.SoilCode))),
            df,
            borehole.Depth);
        var settlement = AnalysisMath.CalculateBurlandBurbidge(
            n60,
            b,
            foundationDimension,
            netPressureKpa,
            burlandCompressibleThickness,
            z1,
            soilType,
            settlementDynamicLoading,
            settlementYears);

        result.SptBearingAverageN = bearingN;
        result.SptBearingUseManualN = bearingUseManualN;
        result.SptBearingManualN = bearingManualN;
        result.SptBearingKd = bearing.Kd;
        result.SptBearingZoneTop = bearing.ZoneTop;
        result.SptBearingZoneBottom = bearing.ZoneBottom;
        // The SPT bearing result is suppressed when the foundation rests on a cohesive layer. The
        // zone and Kd values are still reported.
        result.SptBearingQaKpa = foundationContactIsCohesive ? 0m : bearing.QaKpa;
        result.SptBearingQaTm2 = foundationContactIsCohesive ? 0m : bearing.QaTm2;

        result.SptSettlementAverageN60 = n60;
        result.SptSettlementUseManualN60 = settlementUseManualN60;
        result.SptSettlementManualN60 = settlementManualN60;
        result.SptSettlementAdjustedN60 = settlement.AdjustedN60;
        result.SptSettlementIc = settlement.Ic;
        result.SptSettlementFsh = settlement.Fsh;
        result.SptSettlementZ1 = settlement.Z1;
        result.SptSettlementDz = settlement.Dz;
        result.SptSettlementF1 = settlement.F1;
        result.SptSettlementFtc = settlement.Ftc;
        result.SptSettlementQnetKpa = settlement.QnetKpa;
        result.SptSettlementYears = settlementYears;
        result.SptSettlementDynamicLoading = settlementDynamicLoading;
        result.SptSettlementSoilType = settlement.SoilType;
        result.SptSettlementCm = settlement.SettlementCm;
        result.SptModuleNote = foundationContactIsCohesive
            ? "SPT taşıma gücü kohezyonlu temel temas tabakasında uygulanmadı"
            : "Hesaplandı";

        // Both halves are computed first and only then zeroed according to the permission flags,
        // so a disabled check shows zeros. The module note is left as set above.
        if (!enabledForBearing)
        {
            result.SptBearingQaKpa = 0m;
            result.SptBearingQaTm2 = 0m;
            result.SptBearingAverageN = 0m;
            result.SptBearingKd = 0m;
            result.SptBearingZoneTop = 0m;
            result.SptBearingZoneBottom = 0m;
        }

        if (!enabledForSettlement)
        {
            result.SptSettlementCm = 0m;
            result.SptSettlementAverageN60 = 0m;
            result.SptSettlementAdjustedN60 = 0m;
            result.SptSettlementIc = 0m;
            result.SptSettlementFsh = 0m;
            result.SptSettlementZ1 = 0m;
            result.SptSettlementDz = 0m;
            result.SptSettlementF1 = 0m;
            result.SptSettlementFtc = 0m;
            result.SptSettlementQnetKpa = 0m;
        }
    }

    /// <summary>
    /// Treats codes beginning with C, M or O, exactly PT, or beginning with SI as cohesive,
    /// ignoring case and surrounding spaces. For example, "cl" is cohesive, while "SM" and "SC" are
    /// not, because they start with S but not SI.
    /// </summary>
    private static bool IsCohesiveContactForSptBearing(string code)
    {
        var normalized = code.Trim().ToUpperInvariant();
        return normalized.StartsWith("C") || normalized.StartsWith("M") || normalized.StartsWith("O") || normalized == "PT" || normalized.StartsWith("SI");
    }

    /// <summary>
    /// Gravel codes map to gravelly sand. Sand codes that contain M or C, such as "SM", map to
    /// fine/silty sand, and other sands, such as "SP", map to coarse sand. Null, empty and every
    /// other code fall back to coarse sand.
    /// </summary>
    private static string InferBurlandSoilType(string? code)
    {
        var normalized = (code ?? string.Empty).Trim().ToUpperInvariant();
        if (normalized.StartsWith("G")) return "Çakıllı Kum";
        if (normalized.StartsWith("S")) return normalized.Contains('M') || normalized.Contains('C') ? "İnce / Siltli Kum" : "Kaba Kum";
        return "Kaba Kum";
    }

    private void btnAllBoreholeResults_Click(object? sender, EventArgs e)
    {
        // Screen edits are stored first, so the current borehole's inputs are saved before the
        // report reads the project.
        CaptureScreenToProject();
        rtbResults.Text = BuildAllBoreholeResultsText();
    }

    private string BuildAllBoreholeResultsText()
    {
        // Adds a "[HESAPLANMADI]" marker to every line of a borehole whose snapshot was never
        // captured.
        string State(BoreholeData t) => !t.AnalysisResult.Calculated ? " [HESAPLANMADI]" : string.Empty;
        var sb = new StringBuilder();
        void Header(string title)
        {
            sb.AppendLine(title);
            sb.AppendLine(new string('-', 78));
        }

        sb.AppendLine("TÜM SONDAJ SONUÇLARI");
        sb.AppendLine(new string('=', 78));
        sb.AppendLine($"Proje: {txtProjectName.Text}    Sondaj sayısı: {_project.Boreholes.Count}");
        sb.AppendLine();

        Header("ZEMİN SINIFI");
        foreach (var b in _project.Boreholes)
        {
            var sptText = b.SptNotPerformed ? " | SPT yapılmadı" : string.Empty;
            // Names are left-aligned in a 10-character column so the values line up across
            // boreholes.
            sb.AppendLine($"{b.Name,-10}: {b.AnalysisResult.SiteClass}   (N60)30={b.AnalysisResult.N60_30:0.###}{sptText}{State(b)}");
        }

        sb.AppendLine();
        Header("TAŞIMA GÜCÜ");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: qk={b.AnalysisResult.BearingCharacteristic:0.###} t/m² | qt={b.AnalysisResult.BearingDesign:0.###} t/m² | {b.AnalysisResult.BearingStatus}{State(b)}");

        sb.AppendLine();
        Header("ANI OTURMA");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: {b.AnalysisResult.ImmediateSettlementCm:0.###} cm | {b.AnalysisResult.ImmediateSettlementStatus}{State(b)}");

        sb.AppendLine();
        Header("KONSOLİDASYON / TOPLAM OTURMA");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: mv={b.AnalysisResult.MvConsolidationSettlementCm:0.###} cm | Cc-Cr-e0={b.AnalysisResult.IndexConsolidationSettlementCm:0.###} cm | esas={b.AnalysisResult.ConsolidationMethod} {b.AnalysisResult.ConsolidationSettlementCm:0.###} cm | toplam={b.AnalysisResult.TotalSettlementCm:0.###}/{b.AnalysisResult.TotalAllowableSettlementCm:0.###} cm [{b.AnalysisResult.SettlementStatus}]{State(b)}");

        sb.AppendLine();
        Header("YATAYDA KAYMA");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: X={b.AnalysisResult.SlidingResultX} | Y={b.AnalysisResult.SlidingResultY}{State(b)}");

        sb.AppendLine();
        Header("ŞİŞME POTANSİYELİ");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: {b.AnalysisResult.SwellingPotential} | şişme basıncı uyarılı tabaka={b.AnalysisResult.SwellingPressureWarningCount}{State(b)}");

        sb.AppendLine();
        Header("SIVILAŞMA");
        foreach (var b in _project.Boreholes)
        {
            // Boreholes without SPT print no liquefaction figures, and trial pits are marked as
            // such.
            if (b.SptNotPerformed)
                sb.AppendLine($"{b.Name,-10}: HESAP YOK — SPT yapılmadı{(b.TrialPit ? " / Araştırma çukuru" : string.Empty)}{State(b)}");
            else
            {
                var spt = b.AnalysisResult.LiquefactionExists ? string.Join(", ", b.AnalysisResult.LiquefyingSptNames) : "—";
                sb.AppendLine($"{b.Name,-10}: {(b.AnalysisResult.LiquefactionExists ? "VAR" : "YOK")} | SPT: {spt} | Tokimatsu–Seed oturma={b.AnalysisResult.LiquefactionSettlementCm:0.###} cm{State(b)}");
            }
        }

        sb.AppendLine();
        Header("YATAKLANMA MODÜLÜ");
        foreach (var b in _project.Boreholes)
            sb.AppendLine($"{b.Name,-10}: Ks={b.AnalysisResult.SubgradeModulus:0.###} t/m³{State(b)}");

        sb.AppendLine();
        Header("SPT AMPİRİK TAŞIMA GÜCÜ / BURLAND–BURBIDGE OTURMA");
        foreach (var b in _project.Boreholes)
        {
            var r = b.AnalysisResult;
            // A qa of zero prints as a dash. This covers a cohesive contact, a disabled bearing
            // check and missing zone data.
            var qa = r.SptBearingQaKpa > 0m ? $"{r.SptBearingQaKpa:0.###} kPa / {r.SptBearingQaTm2:0.###} t/m²" : "—";
            var bearingManual = r.SptBearingUseManualN ? " [MANUEL]" : string.Empty;
            var settlementManual = r.SptSettlementUseManualN60 ? " [MANUEL]" : string.Empty;
            sb.AppendLine($"{b.Name,-10}: N={r.SptBearingAverageN:0.###}{bearingManual} | Kd={r.SptBearingKd:0.###} | zon={r.SptBearingZoneTop:0.##}–{r.SptBearingZoneBottom:0.##} m | qa={qa}");
            // The continuation lines are indented by 12 spaces to sit under the values of the
            // first line.
            sb.AppendLine($"            N60ort={r.SptSettlementAverageN60:0.###}{settlementManual} | N60düz={r.SptSettlementAdjustedN60:0.###} | zemin={r.SptSettlementSoilType} | qnet={r.SptSettlementQnetKpa:0.###} kPa");
            sb.AppendLine($"            Ic={r.SptSettlementIc:0.#####} | fsh={r.SptSettlementFsh:0.###} | z1={r.SptSettlementZ1:0.###} m | dz={r.SptSettlementDz:0.###} m | f1={r.SptSettlementF1:0.###} | ftc={r.SptSettlementFtc:0.###} | sBB={r.SptSettlementCm:0.###} cm | {r.SptModuleNote}{State(b)}");
        }

        sb.AppendLine();
        Header("PRESİYOMETRE PROFİLLERİ");
        // Pressuremeter profiles and rock bearing are project-level results, so they are listed
        // once rather than per borehole.
        if (_project.Pressuremeter.Profiles.Count == 0)
        {
            sb.AppendLine("Presiyometre profili tanımlanmadı.");
        }
        else
        {
            foreach (var profile in _project.Pressuremeter.Profiles)
            {
                var borehole = string.IsNullOrWhiteSpace(profile.BoreholeName) ? "Sondaj belirtilmedi" : profile.BoreholeName;
                sb.AppendLine($"{profile.Name,-8} / {borehole,-18}: PLN,E={profile.EquivalentLimitPressure:0.###} kg/cm² | kp={profile.BearingFactor:0.###} | qt={profile.DesignResistance:0.###} t/m² | sMénard={profile.MenardSettlementCm:0.###} cm");
            }
        }

        sb.AppendLine();
        Header("KAYAÇ TAŞIMA GÜCÜ — PROJE MODÜLÜ");
        // A rock result is shown only when its design resistance is positive.
        sb.AppendLine(_project.RockBearing.DesignResistance > 0m ? $"Yöntem={_project.RockBearing.Method} | qk={_project.RockBearing.CharacteristicResistance:0.###} t/m² | qt={_project.RockBearing.DesignResistance:0.###} t/m²" : "Kayaç taşıma gücü modül sonucu bulunmuyor.");
        return sb.ToString();
    }

    private void btnRefreshResults_Click(object? sender, EventArgs e)
    {
        CaptureScreenToProject();
        RefreshResultSummary();
    }

    private void cmbSelectedSiteClass_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // During form loading the control change only reflects loaded data, so nothing is written
        // back and the project is not marked modified.
        if (_loading) return;
        _project.Soil.SelectedSiteClass = OrtakDil.Geri(cmbSelectedSiteClass.Text);
        _project.Soil.SiteClassFixed = chkSiteClassFixed.Checked;
        _dirty = true;
        RefreshResultSummary();
        UpdateWindowTitle();
    }

    private void nudGwl_ValueChanged(object? sender, EventArgs e)
    {
        if (_loading) return;
        _project.Soil.GroundWaterLevel = nudGwl.Value;
        YassGorunumunuTazele();
        _dirty = true;
        // A water-table change invalidates the stored analysis, because stresses depend on it.
        MarkCurrentAnalysisStale("YASS durumu değişti");
        UpdateWindowTitle();
    }

    private void YassGorunumunuTazele()
    {
        pnlSoilProfile?.Invalidate();
        RefreshStressPreview();
    }

    private void chkNoGwl_CheckedChanged(object? sender, EventArgs e)
    {
        // The project is updated only outside loading, but the preview and the enabled state of
        // the level input are refreshed in both cases, so the UI matches a loaded checkbox.
        if (!_loading) _project.Soil.NoGroundWater = chkNoGwl.Checked;
        YassGorunumunuTazele();
        nudGwl.Enabled = !chkNoGwl.Checked;
        if (_loading) return;
        _dirty = true;
        MarkCurrentAnalysisStale("YASS durumu değişti");
        UpdateWindowTitle();
    }

    /// <summary>
    /// Propagates a building or foundation input change through the dependent inputs. The order
    /// matters: geometry first, then the pressure derived from it, then thickness, sliding and
    /// settlement, and finally the redraw.
    /// </summary>
    private void buildingInput_ValueChanged(object? sender, EventArgs e)
    {
        // Skipped while default selections are being applied or before the building and foundation
        // controls are ready.
        if (_kurucuVarsayilanSecimleri || !YapiTemelGirdileriHazir()) return;
        if (sender == nudShortSide || sender == nudLongSide)
        {
            CalculateFootprintArea();
            SyncFoundationGeometryUi(false);
            SetNumeric(nudSettlementB, GetFoundationGeometry().B);
        }
        if (sender == nudFoundationDepth) SetNumeric(nudSoilFoundationDepth, nudFoundationDepth.Value);
        if ((chkAutomaticWeight.Checked && (sender == nudFootprint || sender == nudFloorCount || sender == nudFoundationThickness))) CalculateAutomaticBuildingWeight();
        // The automatic gross pressure is recomputed only when the user has not fixed it manually.
        if (!chkManualSettlementPressure.Checked) SetNumeric(nudSettlementPressure, CalculateAutomaticGrossPressure());
        RefreshAutomaticSettlementThickness();
        // Without load inclination or effective dimensions, the bearing normal force simply
        // follows the building weight.
        if (!chkUseLoadInclination.Checked && !chkUseEffectiveDimensions.Checked) SetNumeric(nudBearingN, nudBuildingWeight.Value);
        if (sender == cmbFoundationType)
        {
            // The previous type is read before it is overwritten below, so the reset can tell
            // whether the type actually changed.
            var previousFoundationType = (_project.Building.FoundationType ?? string.Empty).Trim();
            SyncFoundationGeometryUi(false);
            var selectedFoundationType = OrtakDil.Geri(cmbFoundationType.Text).Trim();
            // Switching to a type that requires a manual gross pressure clears both the field and
            // the stored value. Reselecting the same type, or loading a project, keeps the
            // existing pressure.
            if (!_loading && FoundationRequiresManualGrossPressure() && !selectedFoundationType.Equals(previousFoundationType, StringComparison.OrdinalIgnoreCase))
            {
                SetNumeric(nudSettlementPressure, 0m);
                _project.Settlement.GrossPressure = 0m;
            }
            _project.Building.FoundationType = selectedFoundationType;
            slidingOption_Changed(sender, e);
        }
        RefreshSlidingAutomaticValues();
        UpdateTotalSettlementResult();
        RefreshSettlementFoundationInfo();
        pnlBuildingMap.Invalidate();
        // The derived values above are refreshed even while loading, but the project is marked
        // modified and stale only for user edits.
        if (_loading) return;
        _dirty = true;
        MarkCurrentAnalysisStale("Yapı/temel girdisi değişti");
        UpdateWindowTitle();
    }
    /// <summary>
    /// Shows the foundation geometry, loads and settlement-limit basis used by the settlement
    /// calculation. It returns early when the label has not been created, so it is safe to call
    /// before the control exists.
    /// </summary>
    private void RefreshSettlementFoundationInfo()
    {
        if (lblSettlementFoundationInfo == null) return;
        var (bf, lf, af, autoPressureEligible) = GetFoundationGeometry();
        var policy = DetermineSettlementLimitPolicy();
        lblSettlementFoundationInfo.Text =
            $"TEMEL HESAP GEOMETRİSİ — {OrtakDil.Geri(cmbFoundationType.Text)}   |   Bf = {bf:0.###} m   |   Lf = {lf:0.###} m   |   Af = {af:0.###} m²\r\n" +
            $"Df = {nudFoundationDepth.Value:0.###} m   |   Yapı planı = {nudShortSide.Value:0.###} × {nudLongSide.Value:0.###} m   |   Yapı W = {nudBuildingWeight.Value:0.###} t\r\n" +
            $"q₀: {(FoundationRequiresManualGrossPressure() ? "KULLANICI GİRİŞİ ZORUNLU" : "W/A otomatik veya manuel")}   |   Oturma sınırı: {policy.Basis}";
    }
}
