/*
 * Builds the map from pipe-delimited report tokens to display text for one project's single
 * report, drawing on one selected borehole. Missing project sections are replaced by defaults
 * first. Pressures, capacities, subgrade moduli, settlements, seismic coefficients and sliding
 * resistances are then derived, with stored project values preferred over borehole analysis
 * results. The base dictionary is filled from these values, and module helpers add their own
 * tokens. Rock tokens are blanked when no rock profile exists, cross-check notes are taken from
 * the finished map, and the existing-building rules are applied last. Besides returning the map,
 * the method writes two form fields: the improvement flag and the cross-check notes.
 */
using QuadeLin.Ortak;
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio;

public partial class MainForm
{
    /// <summary>
    /// Returns a new dictionary on each call. sablonYolu only affects which template name is tested
    /// for the existing-building case; when it is null or blank, the report's stored template name
    /// is used instead.
    /// </summary>
    private Dictionary<string, string> BuildSingleReportPlaceholderValues(ProjectData project, string? sablonYolu = null)
    {
        // Null report, settings and project sections are swapped for fresh default objects so
        // later reads need no null checks. project.BearingCapacity, Subgrade, Settlement,
        // Pressuremeter, RockBearing and Boreholes have no such fallback, so they must be
        // non-null.
        var report = project.Report ?? new ReportConfiguration();
        var generalSettings = report.General ?? new ReportGeneralSettings();
        var afad = report.Afad ?? new AfadReportSettings();
        // The AFAD parameter set chosen in the report settings feeds the |rSS| … |rTS| seismic
        // tokens near the end of the map.
        var afadParameters = GetSelectedAfadParameters(afad);
        var site = project.Site ?? new SiteInfo();
        var building = project.Building ?? new BuildingInfo();
        var soil = project.Soil ?? new SoilSettings();
        var foundationDepth = building.FoundationDepth;
        var foundationGeometry = GetReportFoundationGeometry(project);
        // The chosen borehole may be null, for example when the project has none. Every later use
        // goes through ?. or the empty result on the next line.
        var selectedBorehole = YeraltiSuyu.RaporSondaji(project);
        // With no borehole, a blank analysis result stands in, so settlement, SPT and liquefaction
        // tokens show its default values instead of failing.
        var selected = selectedBorehole?.AnalysisResult ?? new BoreholeAnalysisResult();
        // The groundwater state (Absent flag plus Depth) drives the water sentence, the |yass| and
        // |bd_ys| tokens and the sliding water-state sentence.
        var groundWater = GroundWaterFor(project, selectedBorehole);
        // Picks the shallowest layer, ordered by TopElevation, whose BottomElevation lies below
        // the foundation depth and whose bottom exceeds its top. Example: layers 0–2 and 2–5 with
        // a foundation depth of 3 give the 2–5 layer. If no layer qualifies, the last layer in
        // that order is used. The result is null when there is no borehole or no layers.
        var controlLayer = selectedBorehole?.Layers.OrderBy(x => x.TopElevation).FirstOrDefault(z => z.BottomElevation > foundationDepth && z.BottomElevation > z.TopElevation)
                       ?? selectedBorehole?.Layers.OrderBy(x => x.TopElevation).LastOrDefault();
        // F is the shared report number format. F1 always uses one decimal place with the Turkish
        // comma separator, so 12.34 becomes "12,3".
        string F(decimal value) => FormatReportDecimal(value);
        string F1(decimal value) => value.ToString("0.0", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
        // Status turns a special-condition flag into "VAR" or "Yok" for the |OZK…| tokens.
        string Status(bool value) => value ? "VAR" : "Yok";
        // layer is only another name for controlLayer. Poisson ratio, elastic modulus, unit
        // weights and the undrained check all read this same layer.
        var layer = controlLayer;
        // The consolidation lab snapshot is built only when a borehole exists. A null snapshot
        // makes every |elog…| token show "—".
        var consolidationSnapshot = selectedBorehole == null ? null : BuildReportConsolidationLabSnapshot(project, selectedBorehole);

        // Base pressures typed in the report settings win when positive; otherwise the building's
        // pressures are used.
        var averageBasePressure = generalSettings.AverageBasePressure > 0 ? generalSettings.AverageBasePressure : building.AveragePressure;
        var maximumBasePressure = generalSettings.MaximumBasePressure > 0 ? generalSettings.MaximumBasePressure : building.MaximumPressure;
        // The maximum pressure is checked when UseMaximumBasePressure is set or
        // UseAverageBasePressure is not. The average is used only when the average flag alone is
        // set.
        decimal checkPressure = generalSettings.UseMaximumBasePressure || !generalSettings.UseAverageBasePressure ? maximumBasePressure : averageBasePressure;
        // If the chosen pressure is zero or less, the larger of the two is used instead. Example:
        // maximum 0, average 20, UseMaximumBasePressure set gives 0 first and then 20.
        if (checkPressure <= 0m) checkPressure = Math.Max(maximumBasePressure, averageBasePressure);
        // Verdict that follows a capacity in the results text: compared with the checked base pressure.
        string PressureText(decimal kapasite) => kapasite <= 0m
            ? string.Empty
            : kapasite >= checkPressure ? "taşıma gücü yeterlidir." : "taşıma gücü yetersizdir.";

        // Each statistics helper returns an (average, minimum, Kod) triple. An average of zero or
        // less makes the value, class and "Kullanıldı" tokens show "—". Vs statistics depend on
        // the project only, not on the borehole.
        var (rN60Ort, rN60Min, rN60Kod) = CalculateReportN60Statistics(project, selectedBorehole);
        var (rVsOrt, rVsMin, rVsKod) = CalculateReportVsStatistics(project);
        var (rCuOrt, rCuMin, rCuKod) = CalculateReportCuStatistics(project, selectedBorehole);
        var special = EvaluateReportSpecialConditions(selectedBorehole);

        // A site class picked in the soil settings overrides the borehole analysis. If both are
        // blank, the report prints "Belirlenmedi".
        string raporSiteClass = string.IsNullOrWhiteSpace(soil.SelectedSiteClass) ? selected.SiteClass : soil.SelectedSiteClass;
        if (string.IsNullOrWhiteSpace(raporSiteClass)) raporSiteClass = "Belirlenmedi";

        // The bearing calculation always runs so the factor snapshot (flow) can fill the Nc/Sc/Dc…
        // tokens, even when its result is not accepted below.
        var hesap = TasimaGucuHesabi.Hesapla(TasimaGucuHesabi.ProjedenGirdi(project, selectedBorehole));
        var flow = BuildReportBearingSnapshot(hesap);
        // A capacity counts only if the user ran the calculation for this borehole and it
        // succeeded. Otherwise qk and qt stay zero.
        bool kapasiteHesaplandi = TasimaGucuHesabi.KullaniciHesapladi(project, selectedBorehole) && hesap.Basarili;

        // A zero qt blanks the capacity verdicts, makes the |snc_tsSc| token show "—", and keeps
        // bearingInsufficient false.
        decimal qk = kapasiteHesaplandi ? (decimal)hesap.Qk : 0m;
        decimal qt = kapasiteHesaplandi ? hesap.Qt : 0m;
        // Safety factor: 1.40 when the TBDY option is on, otherwise the user factor floored at 1.
        // Example: a user factor of 0.8 is reported as 1.
        decimal rSafety = project.BearingCapacity.UseTbdySafetyFactor ? 1.40m : Math.Max(1m, project.BearingCapacity.UserSafetyFactor);
        // The Terzaghi modulus is the factor times qk only when a calculated modulus exists, the
        // rock elastic method was not used and qk is positive. In every other case the calculated
        // modulus is passed through unchanged.
        decimal rTerzaghiQks = project.Subgrade.CalculatedModulus > 0m && !project.Subgrade.KayaElastikKullanildi && qk > 0m ? project.Subgrade.TerzaghiFactor * qk : project.Subgrade.CalculatedModulus;
        // Modulus shown as selected: a fixed, positive selected modulus wins. Next comes the
        // Terzaghi value when a calculated modulus exists. Otherwise the stored selected modulus
        // is used, even if it is zero.
        decimal rSeciliQks = project.Subgrade.IsSelectedModulusFixed && project.Subgrade.SelectedModulus > 0m ? project.Subgrade.SelectedModulus : project.Subgrade.CalculatedModulus > 0m ? rTerzaghiQks : project.Subgrade.SelectedModulus;
        // For each settlement component, a positive value stored on the project overrides the
        // borehole analysis value. A missing immediate value may be recomputed further down.
        decimal rIceri = project.Settlement.ImmediateSettlementCm > 0m ? project.Settlement.ImmediateSettlementCm : selected.ImmediateSettlementCm;
        decimal rKons = project.Settlement.ConsolidationSettlementCm > 0m ? project.Settlement.ConsolidationSettlementCm : selected.ConsolidationSettlementCm;
        decimal rToplam = project.Settlement.TotalSettlementCm > 0m ? project.Settlement.TotalSettlementCm : selected.TotalSettlementCm;
        decimal rLimit = project.Settlement.TotalAllowableSettlementCm > 0m ? project.Settlement.TotalAllowableSettlementCm : selected.TotalAllowableSettlementCm;
        var slidingInput = project.Sliding ?? new SlidingSettings();
        // Horizontal coefficient kh = 0.40·Sds and vertical kv = 0.5·kh. Example: Sds 1.0 gives kh
        // 0.4 and kv 0.2.
        decimal raporKh = 0.40m * soil.Sds;
        decimal raporKv = 0.50m * raporKh;
        // Seismic angle θ = atan(kh/(1−kv)) in degrees. With kh 0.4 and kv 0.2 that is atan(0.5) ≈
        // 26.57°. The Max keeps the denominator positive when kv reaches 1, which happens from Sds
        // 5.
        decimal raporTetaT = (decimal)(Math.Atan((double)(raporKh / Math.Max(1m / 1000000m, 1m - raporKv))) * 180d / Math.PI);
        // Angle for the downward vertical case, atan(kh/(1+kv)). With the same numbers that is
        // atan(0.333) ≈ 18.43°.
        decimal raporNegatifTetaT = (decimal)(Math.Atan((double)(raporKh / (1m + raporKv))) * 180d / Math.PI);
        decimal raporTemelDerinligi = Math.Max(0m, foundationDepth);
        // Kp and its explanation come from the layers down to the foundation depth, using the
        // seismic angle. The explanation only reaches |ytKp| when SlidingKpHesapla is on.
        var kaymaPasif = TasimaGucuHesabi.KaymaPasifKp(project, selectedBorehole, raporTemelDerinligi, raporTetaT);
        decimal raporKpGenel = kaymaPasif.Kp;
        string raporKpAciklama = kaymaPasif.Bilgi;
        decimal raporPasifGamma = TasimaGucuHesabi.PasifOrtalamaBirimHacim(project, selectedBorehole, raporTemelDerinligi);
        // Passive force per metre = Kp·(1−kv)·0.5·γ·D², with 1−kv clamped at zero. A zero
        // foundation depth therefore gives no passive resistance in either direction.
        decimal raporPasifBirim = raporKpGenel * Math.Max(0m, 1m - raporKv) * 0.5m * raporPasifGamma * raporTemelDerinligi * raporTemelDerinligi;
        decimal raporPasifX = foundationGeometry.B * raporPasifBirim;
        decimal raporPasifY = foundationGeometry.L * raporPasifBirim;
        // The passive force is divided by the 1.4 partial factor that the |ytKp| text names.
        decimal raporCuSlidingShearX = raporPasifX / 1.4m;
        decimal raporCuSlidingShearY = raporPasifY / 1.4m;
        // Sliding resistance = base resistance + 0.3 × reduced passive force. Example: base 100
        // and passive 140 give 140/1.4 = 100, then 100 + 30 = 130.
        decimal raporRSlidingX = slidingInput.BaseResistance + 0.3m * raporCuSlidingShearX;
        decimal raporRSlidingY = slidingInput.BaseResistance + 0.3m * raporCuSlidingShearY;

        bool liquefaction = selected.LiquefactionExists;
        // Depths inside sentences use the same F formatting as the numeric tokens.
        string rGroundWaterText = groundWater.Absent ? "İnceleme alanında yeraltı suyuna rastlanmamıştır." : "Yeraltı su seviyesi zemin yüzeyinden yaklaşık " + FormatReportDecimal(groundWater.Depth) + " m derinlikte kabul edilmiştir.";
        string rRequestedImprovement = string.IsNullOrWhiteSpace(generalSettings.ImprovementMethod) ? "Yok" : generalSettings.ImprovementMethod.Trim();
        // Uses the pressuremeter profile whose borehole name matches the selected borehole,
        // ignoring case, or else the first profile. With no profiles at all, the project-level
        // design resistance and settlement are used.
        var selectedPresurProfile = project.Pressuremeter.Profiles.FirstOrDefault(z => selectedBorehole != null && string.Equals(z.BoreholeName, selectedBorehole.Name, StringComparison.OrdinalIgnoreCase)) ?? project.Pressuremeter.Profiles.FirstOrDefault();
        decimal raporMenardPL = selectedPresurProfile?.DesignResistance ?? project.Pressuremeter.DesignResistance;
        decimal raporMenardS = selectedPresurProfile?.MenardSettlementCm ?? project.Pressuremeter.MenardSettlementCm;
        decimal raporKayaBearingDesign = project.RockBearing.DesignResistance;
        decimal raporSptBearingQa = selected.SptBearingQaTm2;
        // B is floored at 0.000001 so the L/B ratio and the settlement formula never divide by
        // zero.
        decimal yzB = Math.Max(0.000001m, foundationGeometry.B);
        // L is raised to at least B, so L/B is never below 1. Example: B 12 and L 8 are reported
        // as 12 × 12.
        decimal yzL = Math.Max(yzB, foundationGeometry.L);
        // Depth of the compressed zone below the foundation, never negative. When it is zero, the
        // H selection below is skipped.
        decimal compressionDepth = Math.Max(0m, project.Settlement.EffectiveDepth - foundationDepth);
        // The compressible thickness comes from the layer-based H selection over the compressed
        // zone, using B and the rigid-base modulus ratio.
        decimal yzCompressibleThickness = compressionDepth > 0m ? SikisabilirKalinlik.HSec(selectedBorehole?.Layers, foundationDepth,
            compressionDepth, yzB, project.Settings.RigidBaseModulusRatio).H : 0m;
        // Fallback when H selection gives nothing: the stored compressible thickness, capped at
        // 5B. Example: B 2 and a stored 15 m become 10 m.
        if (yzCompressibleThickness <= 0m) yzCompressibleThickness = Math.Min(Math.Max(0m, project.Settlement.CompressibleThickness), 5m * yzB);
        decimal yzCompressibleThicknessForSettlement;
        // When a positive immediate settlement is stored and HSecimi holds a positive H, that H is
        // used as the thickness, so the reported factors match the stored settlement.
        if (project.Settlement.ImmediateSettlementCm > 0m && project.Settlement.HSecimi is { H: > 0m } yzHeffHSec)
        {
            yzCompressibleThicknessForSettlement = yzHeffHSec.H;
        }
        else yzCompressibleThicknessForSettlement = 0m;
        // Thickness priority: the HSecimi H, then the manual thickness when UseManualThickness is
        // set, then the derived value. The result is floored at 0.000001 before it goes into the
        // influence factors.
        decimal yzComputedOrManualThickness = Math.Max(0.000001m, yzCompressibleThicknessForSettlement > 0m ? yzCompressibleThicknessForSettlement : project.Settlement.UseManualThickness ? project.Settlement.CompressibleThickness : yzCompressibleThickness);
        // The stored E and ν (HesapE, HesapNu) are used only when both a positive immediate
        // settlement and a positive HesapE are stored.
        bool yzAutoPoissonImmediate = project.Settlement.ImmediateSettlementCm > 0m && project.Settlement.HesapE > 0m;
        // Poisson ratio order: stored HesapNu, then the weighted average when enabled and
        // positive, then the control layer's value, then 0.30 when there is no layer. Every choice
        // is clamped to 0–0.49.
        decimal yzPoissonRatio = yzAutoPoissonImmediate ? Math.Clamp(project.Settlement.HesapNu, 0m, 0.49m) : project.Settlement.UseWeightedAverageElasticModulus && project.Settlement.WeightedAveragePoissonRatio > 0m ? Math.Clamp(project.Settlement.WeightedAveragePoissonRatio, 0m, 0.49m) : Math.Clamp(layer?.PoissonRatio ?? 0.30m, 0m, 0.49m);
        // The elastic modulus follows the same order as ν but has no default, so it is 0 when no
        // source applies. This raw value, not the floored one, gates the recomputation below.
        decimal yzEsKpa = yzAutoPoissonImmediate ? project.Settlement.HesapE : project.Settlement.UseWeightedAverageElasticModulus && project.Settlement.WeightedAverageElasticModulus > 0m ? project.Settlement.WeightedAverageElasticModulus : layer?.ElasticModulus ?? 0m;
        decimal yzMaxEsKpa = Math.Max(0.000001m, yzEsKpa);
        // Converts the floored modulus with the same factor used for the |ykCe| token. The result
        // is only displayed as |otrEtm|.
        decimal yzEsTm2 = yzMaxEsKpa * 101.971621m;
        // Influence factors (Is, M, N, I1, I2) and the Fox embedment factors are computed in
        // double from B, L, thickness or depth, and ν. Every ratio and factor in the |o…_| tokens
        // comes from these two results.
        var yzInfluence = CalculateImmediateInfluenceFactors((double)yzB, (double)yzL, (double)yzComputedOrManualThickness, (double)yzPoissonRatio);
        var yzFox = CalculateFoxEmbedmentFactor((double)yzB, (double)yzL, (double)foundationDepth, (double)yzPoissonRatio);

        string yzFoundationType = project.Building?.FoundationType?.Trim() ?? string.Empty;
        // Exact string match after trimming. Only "Tekil", "Sürekli" and "Dairesel Tekil" count as
        // single footings.
        bool yzSingleFooting = yzFoundationType == "Tekil" || yzFoundationType == "Sürekli" || yzFoundationType == "Dairesel Tekil";
        // q0 is the stored gross pressure when positive. Otherwise it is zero for single footings
        // and the average base pressure for other foundation types, so single footings without a
        // gross pressure skip the recomputation.
        decimal yzQ0 = project.Settlement.GrossPressure > 0m ? project.Settlement.GrossPressure : yzSingleFooting ? 0m : averageBasePressure;
        // The elastic settlement is recomputed only when no immediate settlement came from the
        // project or the analysis, and all of q0, E, B and L are positive.
        if (rIceri <= 0m && yzQ0 > 0m && yzEsKpa > 0m && yzB > 0m && yzL > 0m)
        {
            // Pressure goes through Birim.Gm and the modulus is multiplied by 1000 so both enter
            // the formula on a common scale.
            decimal yzQ0Kpa = yzQ0 * Birim.Gm;
            decimal yzEsScaled = yzEsKpa * 1000m;
            decimal yzHalfB = yzB / 2m;
            // s = q0·(B/2)·(1−ν²)/E·4·Is·If. The half-width together with the factor 4 are part of
            // the formula, and the Fox factor scales the result for embedment.
            decimal yzSettlement = yzQ0Kpa * yzHalfB * (1m - yzPoissonRatio * yzPoissonRatio) / yzEsScaled * 4m * (decimal)yzInfluence.Is * (decimal)yzFox.Factor;
            // Multiplied by 100 into the centimetre scale of rIceri. Negative results are clamped
            // to zero.
            rIceri = Math.Max(0m, yzSettlement * 100m);
            // The undrained override runs only when the setting is on, a control layer exists, and
            // that layer is classed as undrained clay from its friction angle and undrained
            // strength.
            if (project.Settings.UndrainedImmediateSettlement && layer != null && DrenajsizAniOturma.DrenajsizKilMi((double)layer.FrictionAngle, (double)layer.UndrainedStrength))
            {
                // The effective stress at foundation depth is converted with Birim.Gm before the
                // OCR is computed. The second output of Ocr is discarded.
                double yzEffectiveStress = (double)(TasimaGucuHesabi.EfektifGerilme(project, selectedBorehole, foundationDepth) * Birim.Gm);
                double yzOcr = DrenajsizAniOturma.Ocr((double)layer.PreconsolidationPressure, yzEffectiveStress, out _);
                var yzUndrained = DrenajsizAniOturma.KatmandanHesapla((double)yzQ0Kpa, (double)yzB, (double)yzL, (double)yzComputedOrManualThickness, (double)foundationDepth, layer.UndrainedStrength, layer.PlasticityIndex, yzOcr);
                // The elastic result is replaced only when the undrained calculation reports
                // success. Otherwise the elastic value from above stays.
                if (yzUndrained.Hesaplandi) rIceri = Math.Max(0m, (decimal)yzUndrained.OturmaCm);
            }
        }
        // The total is summed from its components only when no total was stored and at least one
        // component is positive.
        if (rToplam <= 0m && (rIceri > 0m || rKons > 0m)) rToplam = rIceri + rKons;

        // Bearing is flagged insufficient only for a positive qt below the check pressure. A zero
        // qt, meaning not calculated, never triggers it.
        bool bearingInsufficient = qt > 0m && checkPressure > qt;
        // Without a positive allowable limit, settlement is never flagged as exceeded.
        bool settlementExceeded = rLimit > 0m && rToplam > rLimit;
        // Any one of the three problems makes improvement required.
        bool improvementRequired = liquefaction | bearingInsufficient | settlementExceeded;
        // The flag is stored on the form, so it outlives this call.
        _grSonIyilestirmeGerekli = improvementRequired;
        // The improvement sentence combines the problem summary, the flag and the requested
        // method, which reads "Yok" when blank.
        string improvementText = GrRaporKurallari.IyilestirmeCumlesi(GrRaporKurallari.SorunOzeti(liquefaction, bearingInsufficient, settlementExceeded), improvementRequired, rRequestedImprovement);
        // The deep-foundation sentence is chosen when "Kazık" (ignoring case) appears in the
        // foundation type or in the requested improvement method.
        string deepFoundationText = GrRaporKurallari.DerinTemelCumlesi((building.FoundationType ?? string.Empty).Contains("Kazık", StringComparison.OrdinalIgnoreCase) || rRequestedImprovement.Contains("kazık", StringComparison.OrdinalIgnoreCase), improvementRequired);
        // KaymaYeterli returns a nullable result. The same value is passed on to the
        // foundation-system sentence.
        bool? slidingSufficient = GrRaporKurallari.KaymaYeterli(slidingInput, raporRSlidingX, raporRSlidingY);
        string slidingText = GrRaporKurallari.KaymaSonucCumlesi(slidingSufficient, slidingInput.HorizontalLoadX <= raporRSlidingX, slidingInput.HorizontalLoadY <= raporRSlidingY);
        // The foundation-system sentence treats the capacity as known only when it was accepted
        // and qt is positive.
        string foundationSystemText = GrRaporKurallari.TemelSistemiCumlesi(kapasiteHesaplandi && qt > 0m, bearingInsufficient, settlementExceeded, liquefaction, slidingSufficient, rRequestedImprovement);
        var bodrumSnapshot = BuildBasementReportSnapshot(project, selectedBorehole);

        // Keys are compared ordinally, so case matters: |ytVthX| and |ytVthx| are separate tokens
        // with the same value. Several other tokens are aliases too, such as |df| and |YdF|. Empty
        // numeric inputs mostly show "—" or "(girilmedi)". The |rAmn|/|rAmx| tokens call ArsaKotu
        // up to three times each.
        var ph = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["|proje|"] = site.ProjectName,
            ["|il|"] = site.City,
            ["|ilce|"] = site.District,
            ["|mahalle|"] = site.Neighborhood,
            ["|pafta|"] = site.Sheet,
            ["|ada|"] = site.Block,
            ["|parsel|"] = site.Parcel,
            ["|alan|"] = site.Area,
            ["|parsel_kisa_kenar|"] = site.ParcelShortEdge > 0m ? site.ParcelShortEdge.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) : string.Empty,
            ["|parsel_uzun_kenar|"] = site.ParcelLongEdge > 0m ? site.ParcelLongEdge.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) : string.Empty,
            ["|enlem|"] = site.Latitude,
            ["|boylam|"] = site.Longitude,
            ["|a_egim|"] = site.Slope,
            ["|aimar|"] = site.ZoningInfo,
            ["|rTarih|"] = generalSettings.ReportDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|rFirma|"] = generalSettings.ReportCompany,
            ["|rGeo|"] = generalSettings.GeotechnicalAuthor,
            ["|rİs|"] = generalSettings.Employer,
            ["|rMim|"] = generalSettings.Architect,
            ["|rİns|"] = generalSettings.CivilEngineer,
            ["|rJeo|"] = generalSettings.Geologist,
            ["|rJeof|"] = generalSettings.Geophysicist,
            ["|rAltB|"] = string.IsNullOrWhiteSpace(generalSettings.FooterText) ? project.Settings.CompanyInfoText : generalSettings.FooterText,
            ["|rTsy|"] = generalSettings.StructuralSystem,
            ["|rKam|"] = generalSettings.BuildingUse,
            ["|rOld|"] = generalSettings.PreviousUse,
            ["|rAmn|"] = ArsaKotu(generalSettings, project).Item1 != 0m || ArsaKotu(generalSettings, project).Item2 != 0m ? F(ArsaKotu(generalSettings, project).Item1) : "(girilmedi)",
            ["|rAmx|"] = ArsaKotu(generalSettings, project).Item1 != 0m || ArsaKotu(generalSettings, project).Item2 != 0m ? F(ArsaKotu(generalSettings, project).Item2) : "(girilmedi)",
            ["|a_B|"] = F(ArsaBoyutKaynagi.Kisa(generalSettings.SiteShortSide, site.ParcelShortEdge)),
            ["|a_L|"] = F(ArsaBoyutKaynagi.Uzun(generalSettings.SiteLongSide, site.ParcelLongEdge)),
            ["|rAb|"] = ArsaBoyutKaynagi.Kisa(generalSettings.SiteShortSide, site.ParcelShortEdge) > 0m ? F(ArsaBoyutKaynagi.Kisa(generalSettings.SiteShortSide, site.ParcelShortEdge)) : "(girilmedi)",
            ["|rAl|"] = ArsaBoyutKaynagi.Uzun(generalSettings.SiteLongSide, site.ParcelLongEdge) > 0m ? F(ArsaBoyutKaynagi.Uzun(generalSettings.SiteLongSide, site.ParcelLongEdge)) : "(girilmedi)",
            ["|yBKat|"] = building.BasementCount.ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|yKat|"] = building.FloorCount.ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|yB|"] = F(building.ShortSide),
            ["|yL|"] = F(building.LongSide),
            ["|yA|"] = F(generalSettings.BuildingFootprint > 0m ? generalSettings.BuildingFootprint : building.FootprintArea),
            ["|yTA|"] = F(slidingInput.TotalFoundationArea > 0m ? slidingInput.TotalFoundationArea : foundationGeometry.Area > 0m ? foundationGeometry.Area : generalSettings.BuildingFootprint > 0m ? generalSettings.BuildingFootprint : building.FootprintArea),
            ["|rSondaj|"] = string.IsNullOrWhiteSpace(selectedBorehole?.Name) ? "—" : selectedBorehole!.Name.Trim(),
            ["|temel|"] = building.FoundationType ?? string.Empty,
            ["|df|"] = F(building.FoundationDepth),
            ["|YdF|"] = F(building.FoundationDepth),
            ["|w|"] = F(building.BuildingWeight),
            ["|rOg|"] = F(averageBasePressure),
            ["|rMg|"] = F(maximumBasePressure),
            ["|a_sndj|"] = project.Boreholes.Count.ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|yass|"] = groundWater.Absent ? "Yok" : F(groundWater.Depth),
            ["|sptA|"] = F(soil.SptInterval),
            ["|kA|"] = (selectedBorehole?.Layers.Count ?? 0).ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|kD|"] = F(selectedBorehole?.Depth ?? 0m),
            ["|tZmn|"] = controlLayer == null ? "—" : controlLayer.SoilCode + " - " + controlLayer.Description,
            ["|tS|"] = (selectedBorehole?.SptRecords.Count ?? 0).ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")),
            ["|sonD|"] = F(project.Settlement.EffectiveDepth),
            ["|tGdgl|"] = F(layer?.NaturalUnitWeight ?? 0m),
            ["|tGdyg|"] = F(layer?.SaturatedUnitWeight ?? 0m),
            ["|snc_yss|"] = rGroundWaterText,
            ["|elogLayer|"] = consolidationSnapshot == null ? "—" : $"K{consolidationSnapshot.LayerNumber} - {consolidationSnapshot.Layer.SoilCode}",
            ["|elogMode|"] = consolidationSnapshot == null ? "—" : consolidationSnapshot.Mode,
            ["|elogCc|"] = consolidationSnapshot == null ? "—" : F(consolidationSnapshot.Calculation.CompressionIndex),
            ["|elogCr|"] = consolidationSnapshot == null ? "—" : F(consolidationSnapshot.Calculation.RecompressionIndex),
            ["|elogPc|"] = consolidationSnapshot == null ? "—" : F1(consolidationSnapshot.Calculation.PreconsolidationPressureKpa),
            ["|elogE0|"] = consolidationSnapshot == null ? "—" : F(consolidationSnapshot.Calculation.InitialVoidRatio),
            ["|elogSecBaslik|"] = "Seçilen Konsolidasyon Doğruları ve Hesap Parametreleri",
            ["|rYZ|"] = raporSiteClass,
            ["|rSZmn|"] = raporSiteClass,
            ["|n60V|"] = rN60Ort > 0m ? F(rN60Ort) : "—",
            ["|n60Z|"] = rN60Ort > 0m ? ClassFromN60(rN60Ort) : "—",
            ["|n60C|"] = rN60Ort > 0m ? "Kullanıldı" : "—",
            ["|tth_spt|"] = F(rN60Min),
            ["|ttHspt|"] = F(rN60Kod),
            ["|vs30V|"] = rVsOrt > 0m ? F(rVsOrt) : "—",
            ["|vs30Z|"] = rVsOrt > 0m ? ClassFromVs(rVsOrt) : "—",
            ["|vs30C|"] = rVsOrt > 0m ? "Kullanıldı" : "—",
            ["|tth_vs|"] = F(rVsMin),
            ["|tth_Hvs|"] = F(rVsKod),
            ["|cuV|"] = rCuOrt > 0m ? F(rCuOrt) : "—",
            ["|cuZ|"] = rCuOrt > 0m ? ClassFromCu(rCuOrt) : "—",
            ["|cuC|"] = rCuOrt > 0m ? "Kullanıldı" : "—",
            ["|ttHcu|"] = F(rCuMin),
            ["|tth_cu|"] = F(rCuKod),
            ["|OZK2|"] = Status(special.OrganicOver3m),
            ["|OZK3|"] = Status(special.HighPlasticityOver8m),
            ["|OZK4|"] = Status(special.SoftClayOver35m),
            ["|OZK5|"] = Status(special.SoftHighPiWetOver3m),
            ["|OZK6|"] = Status(special.SensitiveClay),
            // Kayaçta karstik boşluk araştırması (TBDY 2018, ZS=F özel durumu).
            ["|OZKkarst|"] = ZeminSinifiOzelKosul.KarstikKayaVar(selectedBorehole)
                ? "Var (Kayaçta karstik boşluk araştırması yapın)"
                : "Yok",
            ["|sivD|"] = liquefaction ? "Sıvılaşma VAR" : "Sıvılaşma Yok",
            ["|sncSvD|"] = liquefaction ? "Sıvılaşma potansiyeli belirlenmiştir." : "Sıvılaşma potansiyeli bulunmamıştır.",
            ["|sivSOtr|"] = F(selected.LiquefactionSettlementCm),
            ["|tYntm|"] = project.BearingCapacity.CorrectionMethod,
            ["|tDf|"] = F(foundationDepth),
            ["|tB|"] = F(foundationGeometry.B),
            ["|tB_|"] = F(flow.BEff),
            ["|tL|"] = F(foundationGeometry.L),
            ["|tL_|"] = F(flow.LEff),
            ["|tFType|"] = string.IsNullOrWhiteSpace(building.FoundationType) ? "—" : building.FoundationType,
            ["|tN|"] = F(project.BearingCapacity.VerticalLoad),
            ["|tMx|"] = GrRaporKurallari.YukDegeri(project.BearingCapacity.MomentX, project.BearingCapacity.UseEffectiveDimensions),
            ["|tMy|"] = GrRaporKurallari.YukDegeri(project.BearingCapacity.MomentY, project.BearingCapacity.UseEffectiveDimensions),
            ["|tH|"] = GrRaporKurallari.YukDegeri(project.BearingCapacity.HorizontalLoad, project.BearingCapacity.UseLoadInclination),
            ["|tEx|"] = project.BearingCapacity.UseEffectiveDimensions && project.BearingCapacity.VerticalLoad > 0m ? F(Math.Abs(project.BearingCapacity.MomentY / project.BearingCapacity.VerticalLoad)) : "0",
            ["|tEy|"] = project.BearingCapacity.UseEffectiveDimensions && project.BearingCapacity.VerticalLoad > 0m ? F(Math.Abs(project.BearingCapacity.MomentX / project.BearingCapacity.VerticalLoad)) : "0",
            ["|tEffUse|"] = project.BearingCapacity.UseEffectiveDimensions ? "Kullanıldı" : "Kullanılmadı",
            ["|tIncUse|"] = project.BearingCapacity.UseLoadInclination ? "Kullanıldı (θ=" + F(project.BearingCapacity.LoadInclination) + "°)" : "Kullanılmadı",
            ["|tFi|"] = F(controlLayer?.FrictionAngle ?? 0m),
            ["|tFi_|"] = F(flow.DesignPhi),
            ["|tC|"] = flow.CuKullanildi ? F(flow.DesignC) : F(controlLayer?.Cohesion ?? 0m),
            ["|tC_|"] = F(flow.DesignC),
            ["|tFiazalt|"] = project.BearingCapacity.ReduceFrictionAngle ? "2/3" : "Yok",
            ["|tCazalt|"] = flow.CuKullanildi ? "Yok" : project.BearingCapacity.ReduceCohesion ? "2/3" : "Yok",
            ["|tNcSec|"] = F(project.BearingCapacity.PhiZeroNc),
            ["|tNc|"] = F(flow.Nc),
            ["|tNq|"] = F(flow.Nq),
            ["|tNg|"] = F(flow.Ng),
            ["|tSc|"] = F(flow.Sc),
            ["|tSq|"] = F(flow.Sq),
            ["|tSg|"] = F(flow.Sg),
            ["|tDc|"] = F(flow.Dc),
            ["|tDq|"] = F(flow.Dq),
            ["|tDg|"] = F(flow.Dg),
            ["|tIc|"] = F(flow.Ic),
            ["|tIq|"] = F(flow.Iq),
            ["|tIg|"] = F(flow.Ig),
            ["|tQ|"] = F(flow.Surcharge),
            ["|tG|"] = F(flow.EffectiveGamma),
            ["|tKts|"] = F(rSafety),
            ["|tQk|"] = F(qk),
            ["|tQt|"] = F(qt),
            ["|tQtkN|"] = F(qt * Birim.Gm),
            ["|snc_ts_ust|"] = F(checkPressure),
            ["|snc_ts1|"] = F(qt),
            ["|snc_ts1i|"] = PressureText(qt),
            ["|snc_oneri|"] = OnerilenTasimaGucu.Cumle(project, qt),
            ["|snc_oneriQ|"] = OnerilenTasimaGucu.RaporDegeri(project, qt) is > 0m and var onerilenQ ? F(onerilenQ) : "—",
            ["|snc_ts0i|"] = qt > 0m ? $"TBDY 2018 taşıma gücü tasarım dayanımı {F(qt)} t/m² olarak hesaplanmıştır. Temel taban basıncı {F(checkPressure)} t/m² ile karşılaştırıldığında {PressureText(qt)}" : string.Empty,
            ["|snc_ts2|"] = raporMenardPL > 0m ? F(raporMenardPL) : "—",
            ["|snc_ts2i|"] = PressureText(raporMenardPL),
            ["|snc_ts3|"] = raporKayaBearingDesign > 0m && project.RockBearing.Method.Contains("Hoek", StringComparison.OrdinalIgnoreCase) ? F(raporKayaBearingDesign) : "—",
            ["|snc_ts3i|"] = project.RockBearing.Method.Contains("Hoek", StringComparison.OrdinalIgnoreCase) ? PressureText(raporKayaBearingDesign) : string.Empty,
            ["|snc_ts4|"] = project.RockBearing.Method.Contains("Nokta", StringComparison.OrdinalIgnoreCase) ? F(raporKayaBearingDesign) : "—",
            ["|snc_ts4i|"] = project.RockBearing.Method.Contains("Nokta", StringComparison.OrdinalIgnoreCase) ? PressureText(raporKayaBearingDesign) : string.Empty,
            ["|snc_ts5|"] = project.RockBearing.Method.Contains("Tek eksenli", StringComparison.OrdinalIgnoreCase) ? F(raporKayaBearingDesign) : "—",
            ["|snc_ts5i|"] = project.RockBearing.Method.Contains("Tek eksenli", StringComparison.OrdinalIgnoreCase) ? PressureText(raporKayaBearingDesign) : string.Empty,
            ["|snc_ts6|"] = raporSptBearingQa > 0m ? F(raporSptBearingQa) : "—",
            ["|snc_ts6i|"] = PressureText(raporSptBearingQa),
            ["|snc_tsSc|"] = qt > 0m ? F(qt) : "—",
            ["|sptTgB|"] = F(foundationGeometry.B),
            ["|sptTgDf|"] = F(foundationDepth),
            ["|sptTgN|"] = F(selected.SptBearingAverageN),
            ["|sptTgKd|"] = F(selected.SptBearingKd),
            ["|sptTgQaKpa|"] = selected.SptBearingQaKpa > 0m ? F(selected.SptBearingQaKpa) : "—",
            ["|sptTgQaTm2|"] = selected.SptBearingQaTm2 > 0m ? F(selected.SptBearingQaTm2) : "—",
            ["|sptOtrB|"] = F(foundationGeometry.B),
            ["|sptOtrL|"] = F(foundationGeometry.L),
            ["|sptOtrN60|"] = F(selected.SptSettlementAverageN60),
            ["|sptOtrN60D|"] = F(selected.SptSettlementAdjustedN60),
            ["|sptOtrIc|"] = F(selected.SptSettlementIc),
            ["|sptOtrFsh|"] = F(selected.SptSettlementFsh),
            ["|sptOtrZ1|"] = F(selected.SptSettlementZ1),
            ["|sptOtrDz|"] = F(selected.SptSettlementDz),
            ["|sptOtrF1|"] = F(selected.SptSettlementF1),
            ["|sptOtrFtc|"] = F(selected.SptSettlementFtc),
            ["|sptOtrQnet|"] = F(selected.SptSettlementQnetKpa),
            ["|sptOtrDf|"] = F(foundationDepth),
            ["|sptOtrZemin|"] = string.IsNullOrWhiteSpace(selected.SptSettlementSoilType) ? "—" : selected.SptSettlementSoilType,
            ["|sptOtrYil|"] = F(selected.SptSettlementYears > 0m ? selected.SptSettlementYears : 40m),
            ["|sptOtrSonuc|"] = F(selected.SptSettlementCm),
            ["|sptOtrSonucMm|"] = F(selected.SptSettlementCm * 10m),
            ["|boQ|"] = F(selected.SptSettlementQnetKpa),
            ["|boFsh|"] = F(selected.SptSettlementFsh),
            ["|boB|"] = F(foundationGeometry.B),
            ["|boF1|"] = F(selected.SptSettlementF1),
            ["|boL|"] = F(foundationGeometry.L),
            ["|boFtc|"] = F(selected.SptSettlementFtc),
            ["|boDf|"] = F(foundationDepth),
            ["|boIc|"] = F(selected.SptSettlementIc),
            ["|boZmn|"] = string.IsNullOrWhiteSpace(selected.SptSettlementSoilType) ? "—" : selected.SptSettlementSoilType,
            ["|boYil|"] = F(selected.SptSettlementYears > 0m ? selected.SptSettlementYears : 40m),
            ["|boN60|"] = F(selected.SptSettlementAverageN60),
            ["|boZ1|"] = F(selected.SptSettlementZ1),
            ["|boSmm|"] = F(selected.SptSettlementCm * 10m),
            ["|boDz|"] = F(selected.SptSettlementDz),
            ["|ykTt|"] = F(project.Subgrade.TerzaghiFactor),
            ["|ykTqk|"] = F(qk),
            ["|ykTks|"] = F(rTerzaghiQks),
            ["|ykYontem|"] = project.Subgrade.KayaElastikKullanildi ? "Kaya — elastik (q/s)" : "Terzaghi (T*·qk)",
            ["|ykKaya|"] = project.Subgrade.YontemGerekcesi ?? string.Empty,
            ["|ykSlc|"] = rSeciliQks > 0m ? F(rSeciliQks) : "—",
            ["|ykSlckN|"] = rSeciliQks > 0m ? F(rSeciliQks * Birim.Gm) : "—",
            ["|ykCe|"] = F((layer?.ElasticModulus ?? 0m) * 101.971621m),
            ["|ykCv|"] = F(layer?.PoissonRatio ?? 0m),
            ["|ykCb|"] = F(foundationGeometry.B),
            ["|ykCıp|"] = F(project.Settlement.InfluenceShapeFactor),
            ["|ykCkv|"] = layer == null || foundationGeometry.B <= 0m ? "—" : F((layer.ElasticModulus * 101.971621m) / Math.Max(0.0001m, project.Settlement.InfluenceShapeFactor * foundationGeometry.B * (1m - layer.PoissonRatio * layer.PoissonRatio))),
            ["|sncOtA|"] = F(rIceri),
            ["|sncOtK|"] = F(rKons),
            ["|sncOtTp|"] = F(rToplam),
            ["|sncOtLmt|"] = F(rLimit),
            ["|sncOtND|"] = GrRaporKurallari.ToplamOturmaDegerlendirmesi(rToplam, rLimit),
            ["|sncOtPD|"] = GrRaporKurallari.PresiyometreOturmaDegerlendirmesi(raporMenardS, rLimit),
            ["|otrTm|"] = F(rIceri),
            ["|otrKnMv|"] = F(project.Settlement.MvConsolidationSettlementCm),
            ["|ccrOtr|"] = F(project.Settlement.IndexConsolidationSettlementCm),
            ["|otrkQ0|"] = F(project.Settlement.GrossPressure),
            ["|otrkQk|"] = F(ReportEffectiveStressAtDepth(project, selectedBorehole, building.FoundationDepth)),
            ["|otrkQnet|"] = F(project.Settlement.NetPressure),
            ["|otrB_|"] = F(yzB),
            ["|otrL_|"] = F(yzL),
            ["|otrM1|"] = F(yzL / yzB),
            ["|otrP|"] = F(yzPoissonRatio),
            ["|otrE|"] = F(yzMaxEsKpa),
            ["|otrEtm|"] = F(yzEsTm2),
            ["|otrQ0|"] = F(yzQ0),
            ["|otrIp|"] = F((decimal)yzInfluence.Is),
            ["|otrIs|"] = F(rIceri),
            ["|otrZH|"] = F(yzComputedOrManualThickness),
            ["|ob1_|"] = F((decimal)yzFox.Beta1),
            ["|ob2_|"] = F((decimal)yzFox.Beta2),
            ["|ob3_|"] = F((decimal)yzFox.Beta3),
            ["|ob4_|"] = F((decimal)yzFox.Beta4),
            ["|ob5_|"] = F((decimal)yzFox.Beta5),
            ["|or_|"] = F((decimal)yzFox.R),
            ["|or1_|"] = F((decimal)yzFox.R1),
            ["|or2_|"] = F((decimal)yzFox.R2),
            ["|or3_|"] = F((decimal)yzFox.R3),
            ["|or4_|"] = F((decimal)yzFox.R4),
            ["|oy1_|"] = F((decimal)yzFox.Y1),
            ["|oy2_|"] = F((decimal)yzFox.Y2),
            ["|oy3_|"] = F((decimal)yzFox.Y3),
            ["|oy4_|"] = F((decimal)yzFox.Y4),
            ["|oy5_|"] = F((decimal)yzFox.Y5),
            ["|om_|"] = F((decimal)yzInfluence.M),
            ["|on_|"] = F((decimal)yzInfluence.N),
            ["|ob2u_|"] = F(yzB / 2m),
            ["|ol2u_|"] = F(yzL / 2m),
            ["|oI1_|"] = F((decimal)yzInfluence.I1),
            ["|oI2_|"] = F((decimal)yzInfluence.I2),
            ["|oIs_|"] = F((decimal)yzInfluence.Is),
            ["|oIf_|"] = F((decimal)yzFox.Factor),
            ["|otrkislem|"] = "Σ(mvᵢ · Δσᵢ · Hᵢ)",
            ["|ytVthX|"] = F(slidingInput.HorizontalLoadX),
            ["|ytVthx|"] = F(slidingInput.HorizontalLoadX),
            ["|ytVthY|"] = F(slidingInput.HorizontalLoadY),
            ["|ytVthy|"] = F(slidingInput.HorizontalLoadY),
            ["|ytRh|"] = F(slidingInput.BaseResistance),
            ["|ytRth|"] = F(slidingInput.BaseResistance),
            ["|ytRpkX|"] = F(raporPasifX),
            ["|ytRpkY|"] = F(raporPasifY),
            ["|ytrptX|"] = F(raporCuSlidingShearX),
            ["|ytrptY|"] = F(raporCuSlidingShearY),
            ["|yt3RptX|"] = F(0.3m * raporCuSlidingShearX),
            ["|yt3RptY|"] = F(0.3m * raporCuSlidingShearY),
            ["|ytS1|"] = F(slidingInput.BaseResistance),
            ["|ytS2|"] = F(slidingInput.BaseResistance),
            ["|ytS3|"] = F(raporRSlidingX),
            ["|ytS4|"] = F(raporRSlidingY),
            ["|ytStt1|"] = slidingInput.HorizontalLoadX <= slidingInput.BaseResistance ? "Uygun" : "Yetersiz",
            ["|ytStt2|"] = slidingInput.HorizontalLoadY <= slidingInput.BaseResistance ? "Uygun" : "Yetersiz",
            ["|ytStt3|"] = slidingInput.HorizontalLoadX <= raporRSlidingX ? "Uygun" : "Yetersiz",
            ["|ytStt4|"] = slidingInput.HorizontalLoadY <= raporRSlidingY ? "Uygun" : "Yetersiz",
            ["|ytPtv|"] = F(building.BuildingWeight),
            ["|ytA|"] = F(slidingInput.TotalFoundationArea > 0m ? slidingInput.TotalFoundationArea : foundationGeometry.Area > 0m ? foundationGeometry.Area : building.FootprintArea),
            ["|ytH|"] = F(raporTemelDerinligi),
            ["|ytG|"] = F(raporPasifGamma),
            ["|ytCu|"] = F(slidingInput.UndrainedStrength),
            ["|ytKh|"] = F(raporKh),
            ["|ytKv|"] = F(raporKv),
            ["|ytTt|"] = F(raporTetaT),
            ["|ytTtNeg|"] = F(raporNegatifTetaT),
            ["|ytArayuz|"] = GrRaporKurallari.KaymaArayuzu(slidingInput),
            ["|ytSuDurum|"] = GrRaporKurallari.KaymaSuDurumu(groundWater.Absent, groundWater.Depth, foundationDepth),
            ["|ytDrenaj|"] = GrRaporKurallari.KaymaDrenaj(slidingInput),
            ["|ytBodrum|"] = GrRaporKurallari.RijitBodrum(building),
            ["|snc_kayma|"] = slidingText,
            ["|snc_temelUygun|"] = foundationSystemText,
            ["|snc_digerHusus|"] = GrRaporKurallari.DigerHususlarCumlesi(project, groundWater.Absent, groundWater.Depth),
            ["|snc_imalat|"] = GrRaporKurallari.ImalatCumlesi(project, improvementRequired),
            ["|ytKp|"] = project.Settings.SlidingKpHesapla ? $"{F(raporKpGenel)} ({OrtakDil.Metin(raporKpAciklama)}; {OrtakDil.Metin("pasif direnç γRp=1,40 ile bölünmüştür")})" : F(raporKpGenel),
            ["|snc_N60Form|"] = project.Settings.UseFullN60Correction ? "N60 = N · CE · CR · CS · CB bağıntısı kullanılmıştır." : "N60 = N · CE bağıntısı kullanılmıştır.",
            ["|snc_cs|"] = F(project.Settings.CsValue),
            ["|snc_cb|"] = F(project.Settings.CbValue),
            ["|sncSis1|"] = selected.SwellingPotential == "Değerlendirilmedi" ? "uygun veri bulunmamaktadır" : "tabakalar için genel değerlendirme " + selected.SwellingPotential + " olarak belirlenmiştir",
            ["|sncSis2|"] = selected.SwellingPressureWarningCount > 0 ? $"Girilen şişme basıncı açısından {selected.SwellingPressureWarningCount} tabakada ayrıca kontrol gerekmektedir." : "Şişme basıncı açısından ilave uyarı bulunmamaktadır.",
            ["|sisInfo|"] = selected.SwellingPotential == "Değerlendirilmedi" ? "Şişme potansiyeli için yeterli veri bulunmadığından ayrıca değerlendirme yapılmamıştır." : "Zemin tabakaları için şişme potansiyeli " + selected.SwellingPotential + " olarak değerlendirilmiştir.",
            ["|sncPiyilestirme|"] = improvementText,
            ["|sncPiyilestirmeDetay|"] = string.Empty,
            ["|snc_kzi|"] = GrRaporKurallari.KaziCumlesi(foundationDepth),
            ["|bd_df|"] = F(foundationDepth),
            ["|bd_tz|"] = F(building.FoundationThickness),
            ["|bd_ys|"] = groundWater.Absent ? "Yok" : F(groundWater.Depth),
            ["|bd_sds|"] = F(soil.Sds),
            ["|bd_q|"] = F(bodrumSnapshot.Surcharge),
            ["|bd_zmn|"] = bodrumSnapshot.SoilDescription,
            ["|bd_bha|"] = F(bodrumSnapshot.GammaNatural),
            ["|bd_hb|"] = F(bodrumSnapshot.WallHeight),
            ["|bd_dsu|"] = F(bodrumSnapshot.WaterHeight),
            ["|bd_blsk_z|"] = bodrumSnapshot.WaterHeight > 0m ? F(bodrumSnapshot.DynamicWaterEffectDepth) : "—",
            ["|bd_blsk|"] = F(bodrumSnapshot.DynamicWaterResultant),
            ["|rKombM|"] = string.IsNullOrWhiteSpace(generalSettings.MaximumPressureCombination) ? "—" : generalSettings.MaximumPressureCombination,
            ["|rKombO|"] = string.IsNullOrWhiteSpace(generalSettings.AveragePressureCombination) ? "—" : generalSettings.AveragePressureCombination,
            ["|ana_mw|"] = F(soil.Mw),
            ["|ana_sds|"] = F(soil.Sds),
            ["|ana_cm|"] = F((decimal)(Math.Pow(10.0, 2.24) / Math.Pow(Math.Max(0.01, (double)soil.Mw), 2.56))),
            ["|rDD|"] = afad.SelectedGroundMotionLevel,
            ["|rBKS|"] = afad.Bks,
            ["|rDTS|"] = afad.Dts,
            ["|rBYS|"] = afad.Bys,
            ["|rSS|"] = F(afadParameters.Ss),
            ["|rS1|"] = F(afadParameters.S1),
            ["|rPGA|"] = F(afadParameters.Pga),
            ["|rPGV|"] = F(afadParameters.Pgv),
            ["|rFS|"] = F(afadParameters.Fs),
            ["|rF1|"] = F(afadParameters.F1),
            ["|rSDS|"] = F(afadParameters.Sds),
            ["|rSD1|"] = F(afadParameters.Sd1),
            ["|rTA|"] = F(afadParameters.Ta),
            ["|rTB|"] = F(afadParameters.Tb),
            ["|rTS|"] = F(afadParameters.Tl),
            ["|rTaTbText|"] = $"T_A = {F(afadParameters.Ta)} s, T_B = {F(afadParameters.Tb)} s ve T_L = {F(afadParameters.Tl)} s olarak belirlenmiştir.",
            ["|sncDerinTemel|"] = deepFoundationText,
            ["|tasarim_yonetmeligi|"] = OrtakYonetmelik.RaporDegeri(OrtakYonetmelik.Duzelt("gr", project.Settings?.TasarimYonetmeligi)),
        };

        // The helper steps run in order after the base entries exist. Any token they write is
        // later subject to the rock blanking, the cross-check and the existing-building step.
        AddPressuremeterReportPlaceholderValues(ph, project, selectedBorehole, checkPressure);
        AddRockReportPlaceholderValues(ph, project, checkPressure);
        AddAdvancedModuleReportPlaceholderValues(ph, project, selectedBorehole);
        // CPT tokens are added from the project alone, without the selected borehole.
        CptRaporBolumleri.TokenlariEkle(ph, project);

        // Bu projede hiç kaya profili yoksa kaya taşıma gücü token'ları sade gösterime iner.
        if (!GrRaporKurallari.ProfildeKayaVar(project))
        {
            // When no profile contains rock, the three rock capacity tokens become "—" and their
            // verdicts become empty. This also replaces whatever the helpers above wrote for those
            // keys.
            foreach (var kayaTok in new[] { "|snc_ts3|", "|snc_ts4|", "|snc_ts5|" })
                ph[kayaTok] = "—";
            foreach (var kayaAciklamaTok in new[] { "|snc_ts3i|", "|snc_ts4i|", "|snc_ts5i|" })
                ph[kayaAciklamaTok] = string.Empty;
        }

        // The cross-check reads the map after the rock blanking but before the existing-building
        // step, and its notes are stored on the form.
        _grCaprazNotlari = GrRaporKurallari.CaprazDenetim(ph);

        // Mevcut Yapı Güçlendirme Raporu (TBDY 2018, seçilen Word şablonuna bağlı)
        bool mevcutYapiSablonu = GrRaporKurallari.MevcutYapiSablonu(
            string.IsNullOrWhiteSpace(sablonYolu) ? report.SelectedTemplateName : Path.GetFileNameWithoutExtension(sablonYolu));
        // The existing-building step gets the map plus the final capacities, settlements and check
        // pressure. The template flag comes from the file name without extension when sablonYolu
        // is given, otherwise from the report's selected template name.
        MevcutYapiRaporu.Uygula(ph, generalSettings, qt, checkPressure,
            rToplam, rLimit, liquefaction, selected.LiquefactionSettlementCm,
            raporMenardPL, raporKayaBearingDesign, raporSptBearingQa, mevcutYapiSablonu);

        // The caller receives the whole map, including everything the helpers added or replaced.
        return ph;
    }
}
