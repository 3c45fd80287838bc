/*
 * Builds a printable Turkish/English text summary of a project's integrated analysis results for
 * one borehole. It reads values already stored on the project, the borehole and their settings
 * objects, and does no calculation of its own. Metin appends, to a single StringBuilder, a header,
 * site data, foundation analyses and a data/calculation checklist. EkranBilgisi carries
 * caller-supplied values that are printed as given or used as checklist flags. Missing analysis,
 * bearing or settlement objects are replaced with fresh defaults, so the text can still be built.
 * SivilasmaSatiri and SondajSatiri are public, so other callers can produce the same lines.
 */
using System.Globalization;
using System.Text;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Bütünleşik analiz sonuçlarının tek kaynaklı özeti. Kendi hesabını yapmaz;
/// proje ve sondaj üzerindeki analiz kayıtlarını okur.
/// </summary>
internal static class GrSonucOzeti
{
    private static CultureInfo K => OrtakDil.Kultur;
    /// <summary>
    /// S keeps up to three decimals and drops trailing zeros, so 1.500 prints as 1.5 with the
    /// culture's separator. S2 always prints two decimals, so 3 becomes 3.00.
    /// </summary>
    private static string S(decimal v) => v.ToString("0.###", K);
    private static string S2(decimal v) => v.ToString("0.00", K);
    private static string Sec(string tr, string en) => OrtakDil.Sec(tr, en);
    /// <summary>
    /// A null text becomes an empty string before it reaches OrtakDil.Metin.
    /// </summary>
    private static string M(string? s) => OrtakDil.Metin(s ?? string.Empty);

    /// <summary>
    /// Screen-side values that Metin does not read from the models: the project name, site class,
    /// liquefaction risk count and bearing status are printed as they stand, and the three flags
    /// drive checklist lines.
    /// </summary>
    internal sealed record EkranBilgisi(
        string ProjeAdi,
        string ZeminSinifi,
        int SivilasmaRiskNoktasi,
        string TasimaDurumu,
        bool YapiHazir,
        bool ZeminSinifiHazir,
        bool OturmaHazir);
    /// <summary>
    /// The result is the OK or MISSING tag, chosen through Sec.
    /// </summary>
    public static string Isaret(bool hazir) => hazir ? Sec("[TAMAM]", "[OK]") : Sec("[EKSİK]", "[MISSING]");
    public static string DikkatIsareti => Sec("[DİKKAT]", "[ATTENTION]");

    /// <summary>
    /// This works in three steps. It returns an attention line if there are risk points or either
    /// liquefaction flag is set. Otherwise it returns OK if there are SPT records not declared as
    /// not performed, or if a Vs liquefaction check ran. Otherwise it returns MISSING. Example: 0
    /// risk points, no flags, 3 SPT records and SptNotPerformed false give the OK line.
    /// </summary>
    public static string SivilasmaSatiri(BoreholeData b, decimal sivilasmaOturmasiCm, int riskNoktasi)
    {
        // A null result is read as a default object, so its flags take their default values
        // instead of throwing.
        var a = b.AnalysisResult ?? new BoreholeAnalysisResult();
        if (riskNoktasi > 0 || a.LiquefactionExists || a.VsLiquefactionExists)
            return DikkatIsareti + " " + OrtakDil.K("Sıvılaşma: potansiyel belirlendi ({0} risk noktası, sıvılaşma oturması {1} cm) — zemin iyileştirmesi / temel sistemi ayrıca değerlendirilmeli", riskNoktasi.ToString(K), S(sivilasmaOturmasiCm));
        // A borehole declared as having no SPT does not count as assessed, even if it has records.
        bool sptVarYapilmadi = b.SptRecords.Count > 0 && !b.SptNotPerformed;
        if (sptVarYapilmadi || a.VsLiquefactionCalculated) return Isaret(true) + " " + Sec("Sıvılaşma değerlendirmesi (risk belirlenmedi)", "Liquefaction assessment (no risk identified)");
        return Isaret(false) + " " + Sec("Sıvılaşma değerlendirmesi (SPT / Vs verisi yok)", "Liquefaction assessment (no SPT / Vs data)");
    }

    /// <summary>
    /// The borehole note comes entirely from TasimaGucuHesabi.SondajNotu, so this line matches the
    /// one that method produces.
    /// </summary>
    public static string SondajSatiri(string? hesapSondaji, string? raporSondaji)
        => TasimaGucuHesabi.SondajNotu(hesapSondaji, raporSondaji);

    /// <summary>Ana analiz sonuçlarının salt-okunur, yazdırılabilir özetini Türkçe/İngilizce döndürür.</summary>
    public static string Metin(ProjectData p, BoreholeData b, EkranBilgisi e)
    {
        var sb = new StringBuilder();
        // Labels are padded to 24 characters so the colons line up, and every line ends with a
        // bare '\n'.
        void Satir(string etiket, string deger) => sb.Append(etiket.PadRight(24)).Append(": ").Append(deger).Append('\n');
        void Kontrol(bool hazir, string tr, string en) => sb.Append(Isaret(hazir)).Append(' ').Append(Sec(tr, en)).Append('\n');
        // Zero or negative values print as a dash, so 0 gives "—" and 12.5 gives "12.5 t/m²".
        string SifirYerine(decimal v, string birim) => v <= 0 ? "—" : S(v) + " " + birim;
        // In this tuple, Item1 true means no groundwater and prints "None". Otherwise Item2 is
        // printed as the level in metres.
        var ygs = YeraltiSuyu.Durum(p, b);
        var bearing = p.BearingCapacity ?? new BearingCapacitySettings();
        var settlement = p.Settlement ?? new SettlementSettings();
        var analysis = b.AnalysisResult ?? new BoreholeAnalysisResult();

        sb.Append(Sec("ZALVONIX — BÜTÜNLEŞİK ANALİZ SONUÇLARI", "GEOTECHNICAL REPORT — INTEGRATED ANALYSIS RESULTS")).Append('\n');
        sb.Append("=====================================================\n");
        Satir(Sec("Proje", "Project"), e.ProjeAdi);
        Satir(Sec("Seçili sondaj", "Selected borehole"), b.Name);
        Satir(Sec("Sondaj sayısı", "Number of boreholes"), p.Boreholes.Count.ToString(K));
        Satir(Sec("Tabaka sayısı", "Number of layers"), b.Layers.Count.ToString(K));
        Satir(Sec("Sondaj derinliği", "Borehole depth"), S2(b.Depth) + " m");
        Satir(Sec("SPT sayısı", "Number of SPTs"), b.SptRecords.Count.ToString(K));
        Satir(Sec("Yeraltı su seviyesi", "Groundwater level"), ygs.Item1 ? Sec("Yok", "None") : S2(ygs.Item2) + " m");
        Satir(Sec("Yerel zemin sınıfı", "Local site class"), M(e.ZeminSinifi));
        sb.Append('\n');
        Satir("Vs30", p.Soil.Vs30 > 0 ? p.Soil.Vs30.ToString("0.##", K) + " m/s" : Sec("Belirlenmedi", "Not determined"));
        Satir("(N60)30", p.Soil.N60_30 > 0 ? p.Soil.N60_30.ToString("0.##", K) : Sec("Belirlenmedi", "Not determined"));
        sb.Append('\n');
        sb.Append(Sec("TEMEL ANALİZLERİ", "FOUNDATION ANALYSES")).Append('\n');
        sb.Append("----------------------------------------------------------\n");
        Satir(Sec("Taşıma gücü qk", "Bearing capacity qk"), SifirYerine(bearing.CharacteristicResistance, "t/m²"));
        // The borehole note appears only when a characteristic resistance exists. The ?. passes a
        // null name when there is no report borehole.
        if (bearing.CharacteristicResistance > 0)
            sb.Append(SondajSatiri(bearing.HesapSondaji, YeraltiSuyu.RaporSondaji(p)?.Name)).Append('\n');
        Satir(Sec("Tasarım dayanımı qt", "Design resistance qt"), SifirYerine(bearing.DesignResistance, "t/m²") + "  [" + M(e.TasimaDurumu) + "]");
        // With a positive allowable limit, the line shows the settlement, the limit and its
        // status. With no limit it prints a note that rafts have no separate immediate limit.
        Satir(Sec("Ani oturma", "Immediate settlement"), S(settlement.ImmediateSettlementCm) + " cm" + (settlement.ImmediateAllowableSettlementCm > 0 ? " ≤ " + S(settlement.ImmediateAllowableSettlementCm) + " cm  [" + M(settlement.ImmediateSettlementStatus) + "]" : "  [" + Sec("Radye için ayrı ani oturma sınırı uygulanmıyor", "No separate immediate settlement limit for rafts") + "]"));
        Satir(Sec("Konsolidasyon (mv)", "Consolidation (mv)"), S(settlement.MvConsolidationSettlementCm) + " cm");
        Satir(Sec("Konsolidasyon (indis)", "Consolidation (index)"), S(settlement.IndexConsolidationSettlementCm) + " cm");
        Satir(Sec("Esas konsolidasyon", "Governing consolidation"), M(settlement.GoverningConsolidationMethod) + " / " + S(settlement.ConsolidationSettlementCm) + " cm");
        Satir(Sec("Yapısal toplam", "Structural total"), S(settlement.TotalSettlementCm) + " cm ≤ " + S(settlement.TotalAllowableSettlementCm) + " cm  [" + M(settlement.SettlementStatus) + "]");
        Satir(Sec("Sıvılaşma oturması", "Liquefaction settlement"), S(settlement.LiquefactionSettlementCm) + " cm  [" + Sec("ayrı değerlendirilir", "assessed separately") + "]");
        Satir(Sec("Oturma sınırı esası", "Settlement limit basis"), M(settlement.SettlementLimitBasis));
        Satir(Sec("Yatay kayma X / Y", "Horizontal sliding X / Y"), M(p.Sliding.ResultX) + " / " + M(p.Sliding.ResultY));
        Satir(Sec("Yatak katsayısı Ks", "Subgrade modulus Ks"), S(p.Subgrade.CalculatedModulus) + " t/m³");
        // The SPT bearing pair is shown only when the kPa value is positive; otherwise a dash
        // appears.
        Satir(Sec("SPT ampirik qa", "SPT empirical qa"), analysis.SptBearingQaKpa > 0 ? S(analysis.SptBearingQaKpa) + " kPa / " + S(analysis.SptBearingQaTm2) + " t/m²" : "—");
        Satir(Sec("SPT-Burland oturma", "SPT-Burland settlement"), S(analysis.SptSettlementCm) + " cm");
        Satir(Sec("Presiyometre qt", "Pressuremeter qt"), SifirYerine(p.Pressuremeter.DesignResistance, "t/m²"));
        Satir(Sec("Presiyometre oturma", "Pressuremeter settlement"), S(p.Pressuremeter.MenardSettlementCm) + " cm");
        // The rock bearing line is added only when GrRaporKurallari reports rock in the profile.
        if (GrRaporKurallari.ProfildeKayaVar(p))
            Satir(Sec("Kayaç taşıma qt", "Rock bearing qt"), p.RockBearing.DesignResistance > 0 ? S(p.RockBearing.DesignResistance) + " t/m² (" + M(p.RockBearing.Method) + ")" : "—");
        Satir(Sec("Sıvılaşma risk noktası", "Liquefaction risk points"), e.SivilasmaRiskNoktasi.ToString(K));
        sb.Append('\n');
        sb.Append(Sec("VERİ VE HESAP KONTROLÜ", "DATA AND CALCULATION CHECK")).Append('\n');
        sb.Append("----------------------------------------------------------\n");
        Kontrol(e.YapiHazir, "Yapı / temel geometrisi ve yükler", "Structure / foundation geometry and loads");
        Kontrol(b.Layers.Count > 0, "Sürekli sondaj profili ve tabaka parametreleri", "Continuous borehole profile and layer parameters");
        // This check passes with either SPT records or the declaration that no SPT was done.
        Kontrol(b.SptRecords.Count > 0 || b.SptNotPerformed, "SPT kayıtları veya kayaç / SPT yapılmadı beyanı", "SPT records or rock / no-SPT declaration");
        Kontrol(e.ZeminSinifiHazir, "TBDY 2018 yerel zemin sınıfı", "TBDY 2018 local site class");
        Kontrol(bearing.DesignResistance > 0, "Taşıma gücü", "Bearing capacity");
        Kontrol(e.OturmaHazir, "Ani ve konsolidasyon oturmaları", "Immediate and consolidation settlements");
        Kontrol(p.Subgrade.CalculatedModulus > 0, "Yatak katsayısı", "Subgrade modulus");
        // The checklist reuses SivilasmaSatiri, so this line can carry the attention tag instead
        // of OK or MISSING.
        sb.Append(SivilasmaSatiri(b, settlement.LiquefactionSettlementCm, e.SivilasmaRiskNoktasi)).Append('\n');
        sb.Append('\n');
        sb.Append(Sec("Not: Bu ekran rapor metni değildir; hesapların tek komutla üretilen mühendislik özetidir.", "Note: This screen is not report text; it is the engineering summary of the calculations produced with a single command."));
        return sb.ToString();
    }
}
