/*
 * Builds the report section tree shown in the setup form, deciding each section's availability
 * from what the project holds. It first computes one boolean flag per analysis or data type by
 * scanning boreholes, layers, pressuremeter profiles, rock and settlement data. It then folds
 * those flags into group flags for the parent headings. It declares the section hierarchy with
 * predicates that capture the flags, and rebuilds the tree control from it. The stored selected
 * and deselected section ids are passed to every node as it is created, so the user's earlier
 * choices can be restored.
 */
using BrireVio.Models;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    private void BuildReportTree()
    {
        var anyBorehole = _project.Boreholes.Count > 0;
        var anyLayers = _project.Boreholes.Any(b => b.Layers.Count > 0);
        // Boreholes marked as having no SPT are skipped even if they still hold SPT records; a
        // borehole only counts when the flag is off and at least one record exists.
        var anySpt = _project.Boreholes.Any(b => !b.SptNotPerformed && b.SptRecords.Count > 0);
        // The SPT-based liquefaction flag uses the same test as anySpt, so sections 8.3 and 13.5
        // follow SPT availability.
        var liq = _project.Boreholes.Any(b => !b.SptNotPerformed && b.SptRecords.Count > 0);
        // Bearing counts as done if any borehole has a positive design value or the project-level
        // design resistance is positive; zero or negative values count as not calculated.
        var bearing = _project.Boreholes.Any(b => b.AnalysisResult.BearingDesign > 0) || _project.BearingCapacity.DesignResistance > 0;
        // True if project-level or borehole immediate settlement is positive, or if a calculated
        // borehole reports any status other than "Hesaplanmadı". A zero-centimetre result with a
        // real status therefore still enables the Bowles section.
        var immediate = _project.Settlement.ImmediateSettlementCm > 0 || _project.Boreholes.Any(b => b.AnalysisResult.ImmediateSettlementCm > 0 || (b.AnalysisResult.Calculated && b.AnalysisResult.ImmediateSettlementStatus != "Hesaplanmadı"));
        var mv = _project.Boreholes.Any(b => b.AnalysisResult.MvConsolidationSettlementCm > 0);
        var idx = _project.Boreholes.Any(b => b.AnalysisResult.IndexConsolidationSettlementCm > 0);
        var pressuremeterTest = _project.Pressuremeter.Profiles.Any(p => p.TestPoints.Count > 0) || _project.Pressuremeter.TestPoints.Count > 0;
        var pressuremeterEmPl = _project.Pressuremeter.Profiles.Any(p =>
            p.TestPoints.Count > 0
            && p.TestPoints.Any(x => x.Em > 0)
            && p.TestPoints.Any(x => x.Pln > 0));
        // Pressuremeter bearing and settlement both need Em/Pl data plus a positive result at
        // project level or in any profile.
        var pressuremeterBearingResult = pressuremeterEmPl && (_project.Pressuremeter.DesignResistance > 0 || _project.Pressuremeter.Profiles.Any(p => p.DesignResistance > 0));
        var pressuremeterSettlement = pressuremeterEmPl && (_project.Pressuremeter.MenardSettlementCm > 0 || _project.Pressuremeter.Profiles.Any(p => p.MenardSettlementCm > 0));
        var rock = GrRaporKurallari.ProfildeKayaVar(_project);
        // Each rock method flag is gated by rock being present in the profile, so a method
        // switched on in the rock settings is ignored when the profile has no rock.
        var rockHoek = rock && _project.RockBearing.HoekAktif();
        var rockUcs = rock && _project.RockBearing.UcsAktif();
        var rockPoint = rock && _project.RockBearing.NoktaAktif();
        var sptBearing = _project.Boreholes.Any(b => b.AnalysisResult.SptBearingQaKpa > 0);
        var sptSettlement = _project.Boreholes.Any(b => b.AnalysisResult.SptSettlementCm > 0);
        var subgrade = _project.Boreholes.Any(b => b.AnalysisResult.SubgradeModulus > 0) || _project.Subgrade.SelectedModulus > 0;
        var sliding = _project.Boreholes.Any(b => b.AnalysisResult.SlidingResultX != "Hesaplanmadı" || b.AnalysisResult.SlidingResultY != "Hesaplanmadı");
        var swelling = _project.Boreholes.Any(b => b.AnalysisResult.SwellingPotential != "Değerlendirilmedi");
        // Needs both the project option to calculate liquefaction settlement and a calculated
        // borehole that found liquefaction and has SPT records.
        var liqSettlement = _project.Settlement.CalculateLiquefactionSettlement
                            && _project.Boreholes.Any(b => b.AnalysisResult.Calculated && b.AnalysisResult.LiquefactionExists && b.SptRecords.Count > 0);
        var vs = _project.Soil.VsProfile.Count > 0 || _project.Soil.Vs30 > 0;
        var cu = _project.Boreholes.Any(b => b.Layers.Any(l => l.UndrainedStrength > 0));
        var twoDSettlement = TwoDSettlementInputFingerprint.IsCurrent(_project, _project.TwoDSettlement);
        var hydrostaticUplift = _project.HydrostaticUplift.Calculated;
        // The CPT flags are looked up by section id, and these ids match the ids given to the CPT
        // sections in the tree below.
        var cptSivilasma = CptRaporBolumleri.BolumVar(_project, "8.3.4");
        var cptTemel = CptRaporBolumleri.BolumVar(_project, "9.1.1.1.8");
        // Example: depth 3.0 with thickness 1.0 enables appendix 13.6; depth equal to thickness
        // does not, and neither does a project with no basements.
        var basementPressure = _project.Building.BasementCount > 0 && _project.Building.FoundationDepth > _project.Building.FoundationThickness;
        // Either the SPT-based or the Vs-based potential class being anything but "Hesaplanmadı"
        // (compared case-insensitively) enables the LPI section.
        var lpi = _project.Boreholes.Any(b =>
            !string.Equals(b.AnalysisResult.LiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase)
            || !string.Equals(b.AnalysisResult.VsLiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase));
        var vsLiquefaction = _project.Boreholes.Any(b => b.AnalysisResult.VsLiquefactionCalculated);
        var labMvTestPoints = _project.Boreholes.Any(b => b.Layers.Any(l => l.MvLaboratoryPoints != null && l.MvLaboratoryPoints.Count > 0));
        // A layer qualifies for section 7.2.2 only with at least four consolidation points and an
        // accepted selection: a manual mode, an accepted automatic suggestion, or a selection that
        // KonsolidasyonSecimiGecerli accepts.
        var labConsolidationForMvSection = _project.Boreholes.Any(b => b.Layers.Any(l =>
            l.ConsolidationLaboratoryPoints != null
            && l.ConsolidationLaboratoryPoints.Count >= 4
            && (l.ConsolidationLaboratorySelectionMode == "Manuel"
                || l.ConsolidationLaboratorySelectionMode == "Otomatik öneri kabul edildi"
                || KonsolidasyonSecimiGecerli(l))));
        // The non-short-circuit | operators only combine booleans that are already computed, so no
        // evaluation is skipped or repeated.
        var hasFieldOrLabSummary = anySpt | vs | pressuremeterTest | labMvTestPoints | labConsolidationForMvSection;
        var corrPhi = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoFrictionAngle));
        var corrCu = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoUndrainedStrength));
        var corrC = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoCohesion));
        var corrE = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoElasticModulus));
        var corrNu = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoPoissonRatio));
        // Layers with laboratory Mv points are left out, so a layer's Mv is counted either under
        // 7.2.1 or under correlation 7.3.6, never under both.
        var corrMv = _project.Boreholes.Any(b => b.Layers.Any(l => l.AutoVolumetricCompressibility && (l.MvLaboratoryPoints == null || l.MvLaboratoryPoints.Count == 0)));
        var corrCc = _project.Boreholes.Any(b => b.Layers.Any(l =>
            l.AutoCompressionIndices
            && (l.ConsolidationLaboratoryPoints == null
                || l.ConsolidationLaboratoryPoints.Count < 4
                || (l.ConsolidationLaboratorySelectionMode != "Manuel"
                    && l.ConsolidationLaboratorySelectionMode != "Otomatik öneri kabul edildi"
                    && !KonsolidasyonSecimiGecerli(l)))));
        var anyCorrelation = corrPhi | corrCu | corrC | corrE | corrNu | corrMv | corrCc;
        var anyBearingAnalysis = bearing | pressuremeterBearingResult | rockHoek | rockPoint | rockUcs | sptBearing;
        var anySettlementAnalysis = immediate | pressuremeterSettlement | sptSettlement | mv | idx;
        var anySurfaceFoundationAnalysis = anyBearingAnalysis | subgrade | anySettlementAnalysis | sliding | swelling;
        var ec7Rock = rock && _project.RockBearing.Ec7FinalResistanceMpa > 0;
        anyBearingAnalysis |= ec7Rock;
        anySettlementAnalysis |= twoDSettlement;
        anySurfaceFoundationAnalysis = anySurfaceFoundationAnalysis || ec7Rock || twoDSettlement || hydrostaticUplift;
        anyBearingAnalysis |= cptTemel;
        anySettlementAnalysis |= cptTemel;
        anySurfaceFoundationAnalysis |= cptTemel;


        // Each S call takes an id, a title, an optional availability predicate and child sections.
        // The lambdas capture the local flag variables, not copies of their values, so they see
        // the final values after the widening above whenever they are evaluated. Parent predicates
        // mostly repeat the OR of their children, such as 7.2, 8.3 and 9.1.1.3.7. Entries fixed at
        // () => false are never enabled by project data.
        SectionDef[] tree =
        [
            S("1", "1 GİRİŞ", null,
                S("1.1", "1.1 Konu ve Kapsam"),
                S("1.2", "1.2 Proje Bilgileri"),
                S("1.3", "1.3 Rapor Özet Sonuçları", () => true)),
            S("2", "2 İNŞAAT SAHASI HAKKINDA BİLGİLER"),
            S("3", "3 YAPI HAKKINDA BİLGİLER"),
            S("4", "4 MEVCUT ZEMİN ARAŞTIRMALARI", () => anyBorehole,
                S("4.1", "4.1 Yeterli Sondaj Derinliğinin Belirlenmesi (Etkin Derinlik Analizi)", () => true)),
            S("5", "5 İLAVE ZEMİN ARAŞTIRMALARI"),
            S("6", "6 İDEALİZE ZEMİN PROFİLİ VE YER ALTI SUYU DURUMLARI", () => anyLayers),
            S("7", "7 GEOTEKNİK TASARIM PARAMETRELERİNİN TESPİTİ", () => anyLayers,
                S("7.1", "7.1 Arazi ve Laboratuvar Deneyleri ile Seçilmiş Parametreler", () => hasFieldOrLabSummary),
                S("7.2", "7.2 Deneyler ile Seçilmiş Zemin Parametreleri", () => labMvTestPoints | labConsolidationForMvSection,
                    S("7.2.1", "7.2.1 Hacimsel Sıkışma Katsayısının Konsolidasyon Deneyinden Belirlenmesi", () => labMvTestPoints),
                    S("7.2.2", "7.2.2 Cc – Cr Değerlerinin Konsolidasyon Deneyinden Belirlenmesi", () => labConsolidationForMvSection)),
                S("7.3", "7.3 Korelasyonlar ile Seçilmiş Zemin Parametreleri", () => anyCorrelation,
                    S("7.3.1", "7.3.1 Kayma Dayanım Açısı Seçimi", () => corrPhi),
                    S("7.3.2", "7.3.2 Drenajsız Kayma Mukavemeti Seçimi", () => corrCu),
                    S("7.3.3", "7.3.3 Efektif Kohezyon Değerinin Seçimi", () => corrC),
                    S("7.3.4", "7.3.4 Elastisite Modülü Seçimi", () => corrE),
                    S("7.3.5", "7.3.5 Poisson Oranı Seçimi", () => corrNu),
                    S("7.3.6", "7.3.6 Hacimsel Sıkışma Katsayısının Seçimi", () => corrMv),
                    S("7.3.7", "7.3.7 Sıkışma İndisi – Yeniden Sıkışma İndisi – İlk Boşluk Oranı", () => corrCc)),
                S("7.4", "7.4 Zemin Tabakalarının İncelenmesi", () => anyLayers),
                S("7.5", "7.5 Standart Penetrasyon Testi ve SPT Düzeltmeleri", () => anySpt),
                S("7.6", "7.6 SPT Verilerinin İnce Dane İçeriğine Göre Düzeltilmesi", () => anySpt)),
            S("8", "8 DEPREMSELLİK", null,
                S("8.1", "8.1 Yerel Zemin Sınıfının Değerlendirilmesi", () => true,
                    S("8.1.1", "8.1.1 Ortalama Standart Penetrasyon Darbe Sayısına Göre Değerlendirme", () => anySpt),
                    S("8.1.2", "8.1.2 Ortalama Kayma Dalgası Hızına Göre Değerlendirme", () => vs),
                    S("8.1.3", "8.1.3 Ortalama Drenajsız Kayma Dayanımına Göre Değerlendirme", () => cu)),
                S("8.2", "8.2 Deprem Yer Hareketine İlişkin Veriler (AFAD Verileri)", () => true),
                S("8.3", "8.3 Sıvılaşma Analizi", () => liq | lpi | vsLiquefaction | cptSivilasma,
                    S("8.3.1", "8.3.1 Sıvılaşma Sonrası Beklenen Yaklaşık Düşey Deformasyon", () => liqSettlement),
                    S("8.3.2", "8.3.2 LPI — Sıvılaşma Potansiyel İndeksi", () => lpi),
                    S("8.3.3", "8.3.3 Vs ile Sıvılaşma Analizi", () => vsLiquefaction),
                    S("8.3.4", "8.3.4 CPT ile Sıvılaşma Analizi", () => cptSivilasma))),
            S("9", "9 YAPI ZEMİN ETKİLEŞİMİNİN İRDELENMESİ", null,
                S("9.1", "9.1 Temel Sistemine İlişkin Geoteknik Analiz ve Değerlendirmeler", null,
                    S("9.1.1", "9.1.1 Yüzeysel Temeller", () => anySurfaceFoundationAnalysis,
                        S("9.1.1.1", "9.1.1.1 Taşıma Gücü Analizleri", () => anyBearingAnalysis,
                            S("9.1.1.1.1", "9.1.1.1.1 TBDY 2018’e Göre Taşıma Gücü Analizi", () => bearing),
                            S("9.1.1.1.2", "9.1.1.1.2 Presiyometre Sonuçlarına Göre Taşıma Gücü Analizi", () => pressuremeterBearingResult),
                            S("9.1.1.1.3", "9.1.1.1.3 Hoek-Brown Yöntemiyle Kayaçlar için Taşıma ve Dayanım Parametrelerinin Belirlenmesi", () => rockHoek),
                            S("9.1.1.1.4", "9.1.1.1.4 Kayaç için Nokta Yükleme Deneyi ile Ampirik Taşıma Gücü Analizi", () => rockPoint),
                            S("9.1.1.1.5", "9.1.1.1.5 Kayaç için Tek Eksenli Basınç Deneyi ile Ampirik Taşıma Gücü Analizi", () => rockUcs),
                            S("9.1.1.1.6", "9.1.1.1.6 SPT Değerine Göre Taşıma Gücü Analizi", () => sptBearing),
                            S("9.1.1.1.7", "9.1.1.1.7 Eurocode 7 Annex G ile Kayaç Taşıma Gücü", () => ec7Rock),
                            S("9.1.1.1.8", "9.1.1.1.8 CPT Sonuçlarına Göre Taşıma Gücü Analizi", () => cptTemel)),
                        S("9.1.1.2", "9.1.1.2 Yataklanma Modülü", () => subgrade,
                            S("9.1.1.2.1", "9.1.1.2.1 Zeminler İçin Yataklanma Modülü", () => subgrade),
                            S("9.1.1.2.2", "9.1.1.2.2 Kayaçlar İçin Yataklanma Modülü", () => false)),
                        S("9.1.1.3", "9.1.1.3 Oturma Analizleri", () => anySettlementAnalysis,
                            S("9.1.1.3.1", "9.1.1.3.1 Timoshenko Yarı-Sonsuz Ani Oturma Analizi", () => false),
                            S("9.1.1.3.2", "9.1.1.3.2 Bowles Yöntemi ile Ani Oturma Analizi", () => immediate),
                            S("9.1.1.3.3", "9.1.1.3.3 Presiyometre ile Ani Oturma Analizi", () => pressuremeterSettlement),
                            S("9.1.1.3.4", "9.1.1.3.4 SPT ile Ani Oturma Analizi (Burland and Burbidge 1985)", () => sptSettlement),
                            S("9.1.1.3.5", "9.1.1.3.5 Hacimsel Sıkışma Katsayısı ile Konsolidasyon Analizi", () => mv),
                            S("9.1.1.3.6", "9.1.1.3.6 Sıkışma İndisleri ile Konsolidasyon Analizi", () => idx),
                            S("9.1.1.3.7", "9.1.1.3.7 Toplam Oturmanın Değerlendirilmesi", () => immediate | mv | idx),
                            S("9.1.1.3.8", "9.1.1.3.8 2B Oturma Yüzeyi ve Diferansiyel Oturma", () => twoDSettlement),
                            S("9.1.1.3.9", "9.1.1.3.9 CPT ile Oturma Analizi (Schmertmann 1978 / elastik)", () => cptTemel)),
                        S("9.1.1.4", "9.1.1.4 Temelin Yatayda Kayma Analizi", () => sliding),
                         S("9.1.1.5", "9.1.1.5 Şişme Potansiyelinin İrdelenmesi", () => swelling),
                         S("9.1.1.6", "9.1.1.6 Hidrostatik Kaldırma Kontrolü", () => hydrostaticUplift)),
                    S("9.1.2", "9.1.2 Derin Temeller", () => true)),
                S("9.2", "9.2 Zemin İyileştirme Alternatifleri"),
                S("9.3", "9.3 Önerilen Temel Sistemi"),
                S("9.4", "9.4 Yapı Temelleri ile İlgili Diğer Hususlar")),
            S("10", "10 İKSA SİSTEMLERİ – ŞEV DURAYLILIK ANALİZLERİ VE DEĞERLENDİRİLMESİ"),
            S("11", "11 SONUÇLAR VE ÖNERİLER"),
            S("12", "12 YARARLANILAN KAYNAKLAR"),
            S("13", "13 EKLER", null,
                S("13.1", "13.1 Tüm Sondajların Tabaka Verileri", () => anyLayers),
                S("13.2", "13.2 Tüm Sondajlar İçin Ham SPT Verileri", () => anySpt),
                S("13.3", "13.3 Tüm Sondajlar İçin Düzeltilmiş SPT Değerleri", () => anySpt),
                S("13.4", "13.4 Tüm Sondajlar için SPT'lerin İnce Dane İndeksine Göre Düzeltilmesi", () => anySpt),
                S("13.5", "13.5 Tüm Sondajlar için Sıvılaşma Analizi", () => liq),
                S("13.6", "13.6 Bodrum Perdelerine Etkiyen Statik-Dinamik Zemin ve Su Basınçları", () => basementPressure),
                S("13.7", "13.7 Türkiye Deprem Tehlike Haritası"),
                S("13.8", "13.8 Türkiye Don İndeksi ve Don Penetrasyon Derinliği Haritası"))
        ];

        // Section ids are matched case-insensitively. A null deselection list is treated as empty.
        var sel = new HashSet<string>(_project.Report.SelectedSections, StringComparer.OrdinalIgnoreCase);
        var deselected = new HashSet<string>(_project.Report.DeselectedSections ?? [], StringComparer.OrdinalIgnoreCase);
        // This is computed once from both sets and passed to every CreateNode call, so all nodes
        // share the same decision about stored selections.
        var hasStored = RaporBolumSecimi.KayitVar(sel, deselected);
        // The flag stays true for the whole rebuild. It is cleared in the finally block, so it is
        // reset even if creating a node throws.
        _treeInternal = true;
        try
        {
            // The control is cleared before the roots are added, so calling BuildReportTree again
            // replaces the tree instead of appending a second copy.
            treeSections.Nodes.Clear();
            foreach (var d in tree)
            {
                treeSections.Nodes.Add(CreateNode(d, sel, deselected, hasStored));
            }
            // The tree is expanded after all nodes are added, so every nested section is visible
            // without manual expanding.
            treeSections.ExpandAll();
        }
        finally
        {
            _treeInternal = false;
        }
    }
}
