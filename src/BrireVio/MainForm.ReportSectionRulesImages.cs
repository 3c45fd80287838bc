/*
 * Works out which numbered report sections can appear for one borehole, and inserts the report's
 * pictures into a generated Word file. BuildReportSectionRules turns project and borehole data
 * into many yes/no flags. It then builds a fixed list of section rules from those flags and
 * removes availability from gated sections whose calculation box is not ticked.
 * NormalizeReportHeading reduces heading text to a comparable key. ReplaceReportImageShapes
 * collects PNG bytes under placeholder keys, opens the .docx as a zip in update mode and fills
 * every drawing whose alt text matches a key. It then rewrites the document and relationship
 * parts.
 */
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Rapor bölümlerinin uygunluk kurallarını proje ve sondaj verilerine göre üretir.
        /// Hesap kutusu kapısı olan bölümler yalnızca ilgili kutu işaretliyse uygun kalır.
        /// </summary>
        private List<ReportSectionRule> BuildReportSectionRules(ProjectData project, BoreholeData borehole)
        {
            var hasBoreholeLayers = borehole.Layers.Count > 0;
            // SPT counts only when records exist and the borehole is not marked as having no SPT.
            // This one flag drives 7.5, 7.6, 8.1.1, part of 8.3 and the appendices 13.2 to 13.5.
            var hasSpt = !borehole.SptNotPerformed && borehole.SptRecords.Count > 0;

            // Either a measured Vs profile or a positive typed Vs30 value is enough for 8.1.2.
            var hasVs30     = project.Soil.VsProfile.Count > 0 || project.Soil.Vs30 > 0m;
            // Only the first tuple item of the Cu statistics is checked; any positive value makes
            // 8.1.3 available.
            var hasCuStats  = CalculateReportCuStatistics(project, borehole).Item1 > 0m;

            var hasLaboratoryMv     = borehole.Layers.Any(HasLaboratoryMv);
            // A non-null lab snapshot is taken to mean consolidation test data exists for 7.2.2.
            var hasConsolidationLab = BuildReportConsolidationLabSnapshot(project, borehole) is not null;
            // 7.1 needs at least one test source. Pressuremeter points are accepted either at
            // project level or inside any profile.
            var hasParameterSelectionData = hasSpt || hasVs30 || hasLaboratoryMv || hasConsolidationLab ||
                                            project.Pressuremeter.TestPoints.Count > 0 ||
                                            project.Pressuremeter.Profiles.Any(profile => profile.TestPoints.Count > 0);
            // Each flag is true when at least one layer has the automatic (correlation) option for
            // that parameter set. Mv and Cc ignore layers that already have laboratory values, so
            // a layer with auto Mv and a lab Mv does not open 7.3.6.
            var correlation = new
            {
                Phi = borehole.Layers.Any(x => x.AutoFrictionAngle),
                Cu = borehole.Layers.Any(x => x.AutoUndrainedStrength),
                C = borehole.Layers.Any(x => x.AutoCohesion),
                E = borehole.Layers.Any(x => x.AutoElasticModulus),
                Nu = borehole.Layers.Any(x => x.AutoPoissonRatio),
                Mv = borehole.Layers.Any(x => x.AutoVolumetricCompressibility && !HasLaboratoryMv(x)),
                Cc = borehole.Layers.Any(x => x.AutoCompressionIndices && !HasAcceptedLaboratoryCompression(x))
            };
            // The parent heading 7.3 is available when any of its seven child sections is.
            var hasCorelationSections = correlation.Phi || correlation.Cu || correlation.C || correlation.E || correlation.Nu || correlation.Mv || correlation.Cc;

            // A bearing result stored either on the project or in the borehole's analysis result
            // opens 9.1.1.1.1.
            var hasFoundationBearing = project.BearingCapacity.DesignResistance > 0m || borehole.AnalysisResult.BearingDesign > 0m;
            // The Em and Pln checks may be met by different test points of the same profile. A
            // profile with one point having only Em > 0 and another having only Pln > 0 passes.
            var hasPressuremeterBearing = project.Pressuremeter.Profiles.Any(profile =>
                profile.TestPoints.Count > 0 && profile.TestPoints.Any(p => p.Em > 0m) && profile.TestPoints.Any(p => p.Pln > 0m));
            // This flag, not a bearing-only one, gates the pressuremeter bearing section
            // 9.1.1.1.2. It also needs a positive design resistance on the project or on any
            // profile.
            var hasPressuremeterSettlement = hasPressuremeterBearing &&
                                             (project.Pressuremeter.DesignResistance > 0m || project.Pressuremeter.Profiles.Any(x => x.DesignResistance > 0m));
            // The pressuremeter immediate settlement section additionally needs a positive Menard
            // settlement at project or profile level.
            var hasPressuremeterImmediateSettlement = hasPressuremeterBearing &&
                                                      (project.Pressuremeter.MenardSettlementCm > 0m || project.Pressuremeter.Profiles.Any(x => x.MenardSettlementCm > 0m));
            // Every rock bearing section requires rock in the profile first, then the respective
            // method's active flag or a positive EC7 result.
            var hasEc7RockProfile = GrRaporKurallari.ProfildeKayaVar(project);
            var hasHoekBearing = hasEc7RockProfile && project.RockBearing.HoekAktif();
            var hasPointLoadBearing = hasEc7RockProfile && project.RockBearing.NoktaAktif();
            var hasUcsBearing = hasEc7RockProfile && project.RockBearing.UcsAktif();
            var hasSptBearing = borehole.AnalysisResult.SptBearingQaTm2 > 0m;
            var hasEc7RockBearing = hasEc7RockProfile && project.RockBearing.Ec7FinalResistanceMpa > 0m;
            // The 2D settlement section counts only when the stored input fingerprint still
            // matches the current project. Results calculated from changed inputs are therefore
            // treated as absent.
            var hasTwoDSettlement = TwoDSettlementInputFingerprint.IsCurrent(project, project.TwoDSettlement);
            var hasSubgradeModulus = project.Subgrade.SelectedModulus > 0m || project.Subgrade.CalculatedModulus > 0m;
            // Picks the first layer, by TopElevation, whose half-open range [Top, Bottom) contains
            // the foundation depth, else the last layer. With layers 0–2 and 2–5, depth 2 selects
            // the second layer; depth 7 falls back to the 2–5 layer. With no layers the result is
            // null.
            var foundationLayerForRules = borehole.Layers
                                               .OrderBy(x => x.TopElevation)
                                               .FirstOrDefault(x => project.Building.FoundationDepth >= x.TopElevation && project.Building.FoundationDepth < x.BottomElevation)
                                         ?? borehole.Layers.OrderBy(x => x.TopElevation).LastOrDefault();
            var foundationGeometry = GetReportFoundationGeometry(project);
            // Null-safe so the exact text comparisons below never throw.
            var foundationType = (project.Building.FoundationType ?? string.Empty).Trim();
            // The comparison is exact and case-sensitive after trimming, so any other spelling is
            // handled as a non-simple foundation.
            var isSimpleFoundation = foundationType == "Tekil" ||
                                     foundationType == "Sürekli" ||
                                     foundationType == "Dairesel Tekil";
            // Simple foundations accept only the settlement gross pressure. Other types may fall
            // back to the building average pressure or the report's average base pressure.
            var hasFoundationSettlementData =
                isSimpleFoundation
                    ? project.Settlement.GrossPressure > 0m
                    : project.Settlement.GrossPressure > 0m ||
                      project.Building.AveragePressure > 0m ||
                      project.Report.General.AverageBasePressure > 0m;
            // Both geometry items must be positive, and the selected layer must have a positive
            // elastic modulus. A null layer yields 0 and so false.
            var hasElasticSettlement =
                foundationGeometry.Item1 > 0m &&
                foundationGeometry.Item2 > 0m &&
                (foundationLayerForRules?.ElasticModulus ?? 0m) > 0m &&
                hasFoundationSettlementData;

            // The Bowles immediate settlement section opens from a stored result on project or
            // borehole, or when elastic settlement could be computed from the inputs above.
            var hasImmediateSettlement = project.Settlement.ImmediateSettlementCm > 0m ||
                                         borehole.AnalysisResult.ImmediateSettlementCm > 0m ||
                                         hasElasticSettlement;
            var hasSptSettlement = borehole.AnalysisResult.SptSettlementCm > 0m;
            var hasConsolidationSettlement = project.Settlement.ConsolidationSettlementCm > 0m || borehole.AnalysisResult.ConsolidationSettlementCm > 0m;
            var hasMvSettlement = project.Settlement.MvConsolidationSettlementCm > 0m;
            var hasIndexSettlement = project.Settlement.IndexConsolidationSettlementCm > 0m;
            // Sliding counts as present if either direction's result text differs from the
            // not-calculated text.
            var hasSliding = project.Sliding.ResultX != "Hesaplanmadı" || project.Sliding.ResultY != "Hesaplanmadı";
            var hasSwellingPotential = borehole.AnalysisResult.SwellingPotential != "Değerlendirilmedi";
            // The post-liquefaction deformation section needs liquefaction to be found and the
            // project option to calculate liquefaction settlement.
            var hasLiquefactionPotential = borehole.AnalysisResult.LiquefactionExists && project.Settlement.CalculateLiquefactionSettlement;
            var selectedAfad = GetSelectedAfadParameters(project.Report.Afad);
            var hasAfadValues = selectedAfad.Ss > 0m && selectedAfad.S1 > 0m && selectedAfad.Sds > 0m && selectedAfad.Sd1 > 0m;
            // The compare ignores case. Either the SPT-based or the Vs-based potential class being
            // calculated is enough to open 8.3.2.
            var hasLpiSection = !string.Equals(borehole.AnalysisResult.LiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase)
                                || !string.Equals(borehole.AnalysisResult.VsLiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase);
            var hasVsLiquefactionSection = borehole.AnalysisResult.VsLiquefactionCalculated;
            var hasHydrostaticUpliftSection = project.HydrostaticUplift.Calculated;
            // CPT availability is asked per section id. Its bearing answer also gates the CPT
            // settlement section 9.1.1.3.9.
            var hasCptLiquefactionSection = CptRaporBolumleri.BolumVar(project, "8.3.4");
            var hasCptBearingSection = CptRaporBolumleri.BolumVar(project, "9.1.1.1.8");
            var hasAnySettlementSection = hasImmediateSettlement || hasPressuremeterImmediateSettlement || hasSptSettlement ||
                                          hasMvSettlement || hasIndexSettlement || hasConsolidationSettlement || hasTwoDSettlement || hasCptBearingSection;
            var hasBearingSectionContent = hasFoundationBearing || hasPressuremeterSettlement || hasHoekBearing || hasPointLoadBearing || hasUcsBearing || hasSptBearing || hasEc7RockBearing || hasCptBearingSection;
            var hasFoundationDesignSectionContent = hasBearingSectionContent || hasSubgradeModulus || hasAnySettlementSection || hasSliding || hasSwellingPotential || hasHydrostaticUpliftSection;

            // A stored pile module or a ticked pile module box for this borehole opens 9.1.2.
            var hasPileFoundation = !string.IsNullOrWhiteSpace(project.PileModuleJson) ||
                                    BrireVio.Models.HesapKutugu.IsaretliMi(project, borehole.Name, "MODUL:KAZIK");
            var hasShoringSystem = !string.IsNullOrWhiteSpace(project.ShoringModuleJson) ||
                                   BrireVio.Models.HesapKutugu.IsaretliMi(project, borehole.Name, "MODUL:IKSA");

            // Each rule holds id, title, heading level and optionally an availability flag. The
            // level equals the number of id parts, e.g. "9.1.1.1.1" is level 5 and "10" is level
            // 1. Entries given no flag rely on the record's default availability.
            return new List<ReportSectionRule>
            {
                new("1.1", "Konu ve Kapsam", 2),
                new("1.2", "Proje Bilgileri", 2),
                new("9.2", "Zemin İyileştirme Alternatifleri", 2),
                new("9.3", "Önerilen Temel Sistemi", 2),
                new("9.4", "Yapı Temelleri ile İlgili Diğer Hususlar", 2),
                new("1.3", "Rapor Özet Sonuçları", 2),
                new("4.1", "Yeterli Sondaj Derinliğinin Belirlenmesi", 2),
                new("7.1", "Arazi ve Laboratuvar Deneyleri ile Seçilmiş Parametreler", 2, hasParameterSelectionData),
                new("7.2", "Deneyler ile Seçilmiş Zemin Parametreleri", 2, hasLaboratoryMv || hasConsolidationLab),
                new("7.2.1", "Hacimsel Sıkışma Katsayısının Konsolidasyon Deneyinden Belirlenmesi", 3, hasLaboratoryMv),
                new("7.2.2", "Cc – Cr Değerlerinin", 3, hasConsolidationLab),
                new("7.3", "Korelasyonlar ile Seçilmiş Zemin Parametreleri", 2, hasCorelationSections),
                new("7.3.1", "Kayma Dayanım Açısı Seçimi", 3, correlation.Phi),
                new("7.3.2", "Drenajsız Kayma Mukavemeti Seçimi", 3, correlation.Cu),
                new("7.3.3", "Efektif Kohezyon Değerinin Seçimi", 3, correlation.C),
                new("7.3.4", "Elastisite Modülü Seçimi", 3, correlation.E),
                new("7.3.5", "Poisson Oranı Seçimi", 3, correlation.Nu),
                new("7.3.6", "Hacimsel Sıkışma Katsayısının Seçimi", 3, correlation.Mv),
                new("7.3.7", "Sıkışma İndisi", 3, correlation.Cc),
                new("7.4", "Zemin Tabakalarının İncelenmesi", 2, hasBoreholeLayers),
                new("7.5", "Standart Penetrasyon Testi", 2, hasSpt),
                new("7.6", "SPT Verilerinin İnce Dane İçeriğine Göre Düzeltilmesi", 2, hasSpt),
                new("8.1", "Yerel Zemin Sınıfının Değerlendirilmesi", 2),
                new("8.1.1", "Ortalama Standart Penetrasyon Darbe Sayısına Göre Değerlendirme", 3, hasSpt),
                new("8.1.2", "Ortalama Kayma Dalgası Hızına Göre Değerlendirme", 3, hasVs30),
                new("8.1.3", "Ortalama Drenajsız Kayma Dayanımına Göre Değerlendirme", 3, hasCuStats),
                new("8.2", "Deprem Yer Hareketine İlişkin Veriler", 2),
                new("8.3", "Sıvılaşma Analizi", 2, hasSpt || hasLpiSection || hasVsLiquefactionSection || hasCptLiquefactionSection),
                new("8.3.1", "Sıvılaşma Sonrası Beklenen Yaklaşık Düşey Deformasyon", 3, hasLiquefactionPotential),
                new("8.3.2", "LPI — Sıvılaşma Potansiyel İndeksi", 3, hasLpiSection),
                new("8.3.3", "Vs ile Sıvılaşma Analizi", 3, hasVsLiquefactionSection),
                new("8.3.4", CptRaporBolumleri.Baslik("8.3.4"), 3, hasCptLiquefactionSection),
                new("9.1.1", "Yüzeysel Temeller", 3, hasFoundationDesignSectionContent),
                new("9.1.1.1", "Taşıma Gücü Analizleri", 4, hasBearingSectionContent),
                new("9.1.1.1.1", "TBDY 2018’e Göre Taşıma Gücü Analizi", 5, hasFoundationBearing),
                new("9.1.1.1.2", "Presiyometre Sonuçlarına Göre Taşıma Gücü Analizi", 5, hasPressuremeterSettlement),
                new("9.1.1.1.3", "Hoek-Brown", 5, hasHoekBearing),
                new("9.1.1.1.4", "Kayaç için Nokta Yükleme", 5, hasPointLoadBearing),
                new("9.1.1.1.5", "Kayaç için Tek Eksenli", 5, hasUcsBearing),
                new("9.1.1.1.6", "SPT Değerine Göre Taşıma Gücü", 5, hasSptBearing),
                new("9.1.1.1.7", "Eurocode 7 Annex G ile Kayaç Taşıma Gücü", 5, hasEc7RockBearing),
                new("9.1.1.1.8", CptRaporBolumleri.Baslik("9.1.1.1.8"), 5, hasCptBearingSection),
                new("9.1.1.2", "Yataklanma Modülü", 4, hasSubgradeModulus),
                new("9.1.1.2.1", "Zeminler İçin Yataklanma Modülü", 5, hasSubgradeModulus),
                new("9.1.1.2.2", "Kayaçlar İçin Yataklanma Modülü", 5, false),
                new("9.1.1.3", "Oturma Analizleri", 4, hasAnySettlementSection),
                new("9.1.1.3.1", "Timoshenko Yarı-Sonsuz", 5, false),
                new("9.1.1.3.2", "Bowles Yöntemi ile Ani Oturma", 5, hasImmediateSettlement),
                new("9.1.1.3.3", "Presiyometre ile Ani Oturma", 5, hasPressuremeterImmediateSettlement),
                new("9.1.1.3.4", "SPT ile Ani Oturma", 5, hasSptSettlement),
                new("9.1.1.3.5", "Hacimsel Sıkışma Katsayısı ile Konsolidasyon", 5, hasMvSettlement),
                new("9.1.1.3.6", "Sıkışma İndisleri ile Konsolidasyon", 5, hasIndexSettlement),
                new("9.1.1.3.7", "Toplam Oturmanın Değerlendirilmesi", 5, hasImmediateSettlement || hasConsolidationSettlement),
                new("9.1.1.3.8", "2B Oturma Yüzeyi ve Diferansiyel Oturma", 5, hasTwoDSettlement),
                new("9.1.1.3.9", CptRaporBolumleri.Baslik("9.1.1.3.9"), 5, hasCptBearingSection),
                new("9.1.1.4", "Temelin Yatayda Kayma Analizi", 4, hasSliding),
                new("9.1.1.5", "Şişme Potansiyelinin İrdelenmesi", 4, hasSwellingPotential),
                new("9.1.1.6", "Hidrostatik Kaldırma Kontrolü", 4, hasHydrostaticUpliftSection),
                new("9.1.2", "Derin Temeller", 3, hasPileFoundation),
                new("10", "İKSA SİSTEMLERİ", 1),
                new("11", "SONUÇLAR VE ÖNERİLER", 1),
                new("13.1", "Tüm Sondajların Tabaka Verileri", 2, hasBoreholeLayers),
                new("13.2", "Tüm Sondajlar İçin Ham SPT", 2, hasSpt),
                new("13.3", "Tüm Sondajlar için Düzeltilmiş SPT", 2, hasSpt),
                new("13.4", "Tüm Sondajlar için SPT'lerin İnce Dane", 2, hasSpt),
                new("13.5", "Tüm Sondajlar için Sıvılaşma", 2, hasSpt),
                new("13.6", "Bodrum Perdelerine Etkiyen", 2, project.Building.BasementCount > 0 && project.Building.FoundationDepth > project.Building.FoundationThickness),
            }.Select(rule =>
            {
                // Sections without a calculation box gate pass through unchanged.
                if (!HesapKutugu.KapisiVar(rule.Id))
                {
                    return rule;
                }

                // The gate can only remove availability. A gated rule stays available only if its
                // data flag is true and its box is ticked for this borehole; a ticked box cannot
                // revive a rule whose data flag is false. The with-expression returns a modified
                // copy of the record.
                return rule.Available && HesapKutugu.IsaretliMi(project, borehole.Name, rule.Id)
                    ? rule
                    : rule with { Available = false };
            }).ToList();
        }

        /// <summary>
        /// Builds a comparison key: lower-cases with invariant rules and keeps only letters and
        /// digits, then unifies "katman" to "tabaka". Example: "7.4 Zemin Katmanları" gives
        /// "74zeminkatmanları" and then "74zemintabakaları".
        /// </summary>
        private static string NormalizeReportHeading(string text)
        {
            var builder = new StringBuilder(text.Length);
            var lower = text.ToLowerInvariant();
            foreach (var ch in lower)
            {
                // Spaces, dots and dashes are dropped, so the numbering "7.4" turns into "74" and
                // spacing differences do not matter.
                if (char.IsLetterOrDigit(ch))
                {
                    builder.Append(ch);
                }
            }

            // The replacement runs on the already lower-cased text, so an ordinal match is enough.
            return builder.ToString().Replace("katman", "tabaka", StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns how many distinct image keys were prepared and how many drawing placeholders
        /// actually received an image.
        /// </summary>
        private (int ImageShapesFound, int ImagesReplaced) ReplaceReportImageShapes(string docxPath, ProjectData project, BoreholeData borehole)
        {
            // Keys are the alt-text (descr) values of placeholders in the template, matched
            // case-insensitively.
            var images = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            // Failed or empty loads add nothing, so the matching placeholder keeps its template
            // picture.
            void put(string name, string imagePath)
            {
                var bytes = LoadReportImageAsPng(imagePath);
                if (bytes != null) images[name] = bytes;
            }

            put("kapakss", project.Report.Attachments.CoverPhotoPath);
            put("tkgmss", project.Report.Attachments.SitePhotoPath);
            put("vaziyetss", project.Report.Attachments.SitePlanPath);
            // A user attachment takes precedence; a generated picture is used only when no
            // attachment could be loaded.
            var structuralSectionPng = LoadReportImageAsPng(project.Report.Attachments.StructuralSectionPath)
                                       ?? CreateReportBuildingSectionPng(project);
            if (structuralSectionPng != null) images["binaKesitss"] = structuralSectionPng;
            var basePressurePng = LoadReportImageAsPng(project.Report.Attachments.BasePressureImagePath)
                                  ?? CreateReportBasePressurePng(project);
            if (basePressurePng != null) images["tabanPss"] = basePressurePng;
            var soilSectionPng = LoadReportImageAsPng(project.Report.Attachments.SoilSectionImagePath)
                                 ?? CreateReportSoilProfilePng(project, borehole);
            // The same bytes are stored under two keys so both soil section placeholders are
            // filled.
            if (soilSectionPng != null) { images["zeminKesitss"] = soilSectionPng; images["zeminKesitss2"] = soilSectionPng; }
            var boreholeParameterSectionPng = CreateReportBoreholeParameterSectionPng(project, borehole);
            if (boreholeParameterSectionPng != null) images["sondajBilgikesitss"] = boreholeParameterSectionPng;
            // Without an attached soil section image, the borehole parameter section fills the second soil section placeholder.
            if (boreholeParameterSectionPng != null && LoadReportImageAsPng(project.Report.Attachments.SoilSectionImagePath) == null)
                images["zeminKesitss2"] = boreholeParameterSectionPng;
            // Vs30 follows the same attachment-first, generated-fallback pattern.
            var vs30Png = LoadReportImageAsPng(project.Report.Attachments.Vs30ImagePath) ?? CreateReportVs30Png(project);
            if (vs30Png != null) images["vs30ss"] = vs30Png;
            var effectiveDepthPng = CreateReportEffectiveDepthPng(project, borehole);
            if (effectiveDepthPng != null) images["sondajDss"] = effectiveDepthPng;
            var spectrumPng = CreateReportSpectrumPng(project);
            // One spectrum image serves both AFAD placeholders.
            if (spectrumPng != null) { images["afadss"] = spectrumPng; images["afadss2"] = spectrumPng; }
            var consolidationLogPng = CreateReportConsolidationELogPng(project, borehole);
            if (consolidationLogPng != null) images["elogPss"] = consolidationLogPng;
            var correlationCuPng = CreateReportCorrelationCuPng(project, borehole);
            if (correlationCuPng != null) images["corrCuGraphss"] = correlationCuPng;
            var correlationCPng = CreateReportCorrelationCohesionPng(project, borehole);
            if (correlationCPng != null) images["corrCGraphss"] = correlationCPng;
            var correlationMvPng = CreateReportCorrelationMvPng(project, borehole);
            if (correlationMvPng != null) images["corrMvGraphss"] = correlationMvPng;
            var lpiPng = CreateReportLpiPng(project, borehole);
            if (lpiPng != null) images["lpiReportss"] = lpiPng;
            var vsLiqPng = CreateReportVsLiquefactionPng(project, borehole);
            if (vsLiqPng != null) images["vsLiqReportss"] = vsLiqPng;
            var ec7RockPng = CreateReportEurocodeRockPng(project);
            if (ec7RockPng != null) images["ec7RockReportss"] = ec7RockPng;
            var twoDSettlementPng = CreateReportTwoDSettlementPng(project);
            if (twoDSettlementPng != null) images["settlement2dReportss"] = twoDSettlementPng;
            // Basement pressure diagrams are built only for buildings with basements. One snapshot
            // feeds all four diagrams, told apart by title and index 1 to 4.
            if (project.Building.BasementCount > 0)
            {
                var basementSnapshot = BuildBasementReportSnapshot(project, borehole);
                var basementDynamicSoilPng = CreateReportBasementPressurePng(basementSnapshot, "Statik Zemin + Su Basınçları", 1);
                if (basementDynamicSoilPng != null) images["Bds1"] = basementDynamicSoilPng;
                var basementSoilPng = CreateReportBasementPressurePng(basementSnapshot, "Dinamik Zemin Basıncı", 2);
                if (basementSoilPng != null) images["Bds2"] = basementSoilPng;
                var basementWaterPng = CreateReportBasementPressurePng(basementSnapshot, "Dinamik Su Basıncı", 3);
                if (basementWaterPng != null) images["Bds3"] = basementWaterPng;
                var basementTotalPng = CreateReportBasementPressurePng(basementSnapshot, "Dinamik Zemin + Su Basınçları", 4);
                if (basementTotalPng != null) images["Bds4"] = basementTotalPng;
            }

            // Nothing to insert, so the document file is not opened at all.
            if (images.Count == 0)
            {
                return (0, 0);
            }

            // Exclusive share mode means opening fails if another process, such as Word, still
            // holds the file.
            using var stream = File.Open(docxPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            // Update mode allows reading, deleting and creating entries in the same archive. All
            // changes are written back when the archive is disposed.
            using var archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Update);
            var documentEntry = archive.GetEntry("word/document.xml");
            var relsEntry = archive.GetEntry("word/_rels/document.xml.rels");
            // Without the main document part or its relationship part the archive is left
            // untouched. The counts report prepared images with zero replaced.
            if (documentEntry == null || relsEntry == null)
            {
                return (images.Count, 0);
            }

            // Timestamps are kept so the recreated entries can carry the original times.
            var docLastWrite = documentEntry.LastWriteTime;
            var relsLastWrite = relsEntry.LastWriteTime;
            XDocument document;
            using (var docStream = documentEntry.Open())
            {
                // Whitespace is preserved so spaces inside text runs survive the round trip.
                document = XDocument.Load(docStream, LoadOptions.PreserveWhitespace);
            }

            XDocument rels;
            using (var relsStream = relsEntry.Open())
            {
                rels = XDocument.Load(relsStream, LoadOptions.PreserveWhitespace);
            }
            // Finds the highest numeric relationship id so new ids cannot collide. Non-numeric ids
            // count as 0. Example: rId1, rId7 and rIdX give 7, and the first new id is rId8.
            var maxRelId = rels.Root == null
                ? 0
                : rels.Root.Elements(PackageRelationshipNamespace + "Relationship")
                    .Select(x => (string?)x.Attribute("Id"))
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Select(x => int.TryParse(x!.Replace("rId", string.Empty, StringComparison.OrdinalIgnoreCase), out var n) ? n : 0)
                    .DefaultIfEmpty(0)
                    .Max();
            var replaced = 0;
            // Numbers new media files georpt_1.png, georpt_2.png and so on, in placement order.
            var mediaIndex = 0;

            // 1) descr değeri bir görsel anahtarıyla eşleşen docPr yer tutucularına görseli yerleştir.
            foreach (var docPr in document.Descendants(DrawingWordNamespace + "docPr").ToList())
            {
                // The descr attribute holds the drawing's alt text, which serves as the lookup
                // key.
                var name = (string?)docPr.Attribute("descr");
                if (string.IsNullOrWhiteSpace(name) || !images.TryGetValue(name, out var imageBytes))
                {
                    continue;
                }

                // The nearest enclosing w:drawing is searched for its first a:blip, the element
                // that references the picture part.
                var drawing = docPr.Ancestors().FirstOrDefault(x => x.Name == WordprocessingNamespace + "drawing");
                var blip = drawing?.Descendants(DrawingMainNamespace + "blip").FirstOrDefault();
                if (blip == null)
                {
                    continue;
                }

                // Each placement gets its own relationship and media file, even when two keys
                // share the same bytes.
                var relId = $"rId{++maxRelId}";
                var mediaPath = $"media/georpt_{++mediaIndex}.png";
                // Relationship targets are relative to the word folder, which is why the entry
                // below is created under "word/" + mediaPath.
                rels.Root?.Add(new XElement(PackageRelationshipNamespace + "Relationship",
                    new XAttribute("Id", relId),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"),
                    new XAttribute("Target", mediaPath)));
                // Pointing r:embed at the new id swaps the picture. The old relationship entry is
                // not removed.
                blip.SetAttributeValue(OfficeRelationshipNamespace + "embed", relId);
                ReportResminiYerlestir(docPr, name, imageBytes);

                // The image bytes are stored in a new zip entry matching the relationship target.
                var imageEntry = archive.CreateEntry("word/" + mediaPath, System.IO.Compression.CompressionLevel.Optimal);
                using (var entryStream = imageEntry.Open())
                {
                    entryStream.Write(imageBytes, 0, imageBytes.Length);
                }

                // Counts placements, not distinct images, so one image used twice adds 2.
                replaced++;
            }

            // 2) document.xml ve ilişki dosyasını güncellenmiş hâlleriyle yeniden yaz.
            documentEntry.Delete();
            // The part is deleted and recreated rather than overwritten in place. Writing into an
            // existing entry stream in update mode does not truncate it, and shorter new XML would
            // leave old trailing bytes.
            var newDocEntry = archive.CreateEntry("word/document.xml", System.IO.Compression.CompressionLevel.Optimal);
            newDocEntry.LastWriteTime = docLastWrite;
            using (var docStream = newDocEntry.Open())
            {
                // DisableFormatting adds no indentation, so together with PreserveWhitespace the
                // XML text stays as loaded apart from the edits.
                document.Save(docStream, SaveOptions.DisableFormatting);
            }

            // The relationship part is replaced the same way, so the new rIds written into the
            // document resolve.
            relsEntry.Delete();
            var newRelsEntry = archive.CreateEntry("word/_rels/document.xml.rels", System.IO.Compression.CompressionLevel.Optimal);
            newRelsEntry.LastWriteTime = relsLastWrite;
            using (var relsStream = newRelsEntry.Open())
            {
                rels.Save(relsStream, SaveOptions.DisableFormatting);
            }
            // images.Count can differ from replaced: keys without a matching placeholder are not
            // placed, and placeholders without a blip are skipped.
            return (images.Count, replaced);
        }
    }
}
