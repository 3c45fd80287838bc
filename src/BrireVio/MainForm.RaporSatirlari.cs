using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Tekrarlı rapor satırlarının (|*Ad| yer tutuculu tablo satırları) yardımcıları:
/// BuildReportRepeatRowData'nın (MainForm.ReportRepeatRows) çağırdığı hücre, biçim ve katman yardımcıları ve
/// satırları DOCX tablosuna basan ExpandReportRepeatingTableRows.
/// </summary>
public partial class MainForm
{
    /// <summary>Bir tekrarlı satırın yer tutucu → metin eşlemesi.</summary>
    private static Dictionary<string, string> ReportCells(params (string Key, string Value)[] cells)
    {
        var row = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var (key, value) in cells) row[key] = value ?? string.Empty;
        return row;
    }

    /// <summary>Kot/derinlik: iki ondalık (2.5 → "2,50").</summary>
    private static string FormatElevation(decimal value) =>
        value.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Basınç (kPa): bir ondalık.</summary>
    private static string FormatPressure(decimal value) =>
        value.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>mv (cm²/kg): küçük değerler için dört ondalık.</summary>
    private static string FormatCompressibility(decimal value) =>
        value.ToString("0.####", CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Nokta ayırıcılı sabit ondalıklı sayı.</summary>
    private static string InvariantNumberString(decimal value, int digits) =>
        value.ToString("F" + digits.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

    private static string ReportYesNo(bool value) => value ? "Evet" : "Hayır";

    /// <summary>Raporlanan sondajda (_currentBorehole) üst kota göre 1'den başlayan tabaka numarası.</summary>
    private string GetReportLayerNo(SoilLayer layer) =>
        (((_currentBorehole?.Layers ?? new List<SoilLayer>()).OrderBy(item => item.TopElevation).ToList().IndexOf(layer)) + 1)
            .ToString(CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Tabakadaki SPT kayıtlarının pozitif N60 ortalaması; kayıt yoksa 0.</summary>
    private static decimal ReportLayerAverageSpt(ProjectData project, BoreholeData borehole, SoilLayer layer) =>
        ReportAverageN60ForLayer(project, borehole, layer) ?? 0M;

    /// <summary>Tabaka ortasında toplam düşey gerilme (kPa).</summary>
    private static decimal ReportLayerTotalStressKpa(ProjectData project, BoreholeData borehole, SoilLayer layer) =>
        ReportVerticalStressesAtDepth(project, borehole, (layer.TopElevation + layer.BottomElevation) / 2M).Total * Birim.Gm;

    /// <summary>Sondajda çakıl (USCS/ESCS kodu G ile başlayan) tabaka var mı.</summary>
    private static bool ReportGravellyLayerPresent(BoreholeData borehole) =>
        borehole.Layers.Any(layer => (layer.SoilCode ?? string.Empty).TrimStart().StartsWith("G", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// mv sınıfı (m²/MN'ye çevrilerek): 1 çok yüksek (&gt;1,5), 2 yüksek (0,3–1,5), 3 orta (0,1–0,3),
    /// 4 düşük (0,05–0,1), 5 çok düşük (&lt;0,05). mv girilmemişse 0.
    /// </summary>
    private static decimal GetVolumetricCompressibilityGroup(decimal mvCm2Kg)
    {
        if (mvCm2Kg <= 0M) return 0M;
        var mvM2Mn = mvCm2Kg * 10.197M;
        return mvM2Mn > 1.5M ? 1M : mvM2Mn > 0.3M ? 2M : mvM2Mn > 0.1M ? 3M : mvM2Mn > 0.05M ? 4M : 5M;
    }

    /// <summary>
    /// e–log(p) deney noktasının basıncı (kPa) ve boşluk oranı; eğim, noktadan bir sonrakine
    /// e–log10(p) eğimidir. Geçersiz sıra numarasında sıfırlar.
    /// </summary>
    private static (decimal Pressure, decimal VoidRatio, decimal Slope) GetConsolidationLabPointValue(
        IReadOnlyList<ConsolidationLaboratoryPoint> points, int index)
    {
        if (points == null || index < 0 || index >= points.Count) return (0M, 0M, 0M);
        var point = points[index];
        var slope = 0M;
        if (index + 1 < points.Count && point.PressureKpa > 0M && points[index + 1].PressureKpa > point.PressureKpa)
        {
            var next = points[index + 1];
            slope = (point.VoidRatio - next.VoidRatio) / (decimal)Math.Log10((double)(next.PressureKpa / point.PressureKpa));
        }
        return (point.PressureKpa, point.VoidRatio, slope);
    }

    /// <summary>
    /// Laboratuvar e–log(p) kabulü olmayan tabakanın yedek Cc/Cr/e₀'ı: e₀ doğal su içeriğinden
    /// (MainForm.LayerCorrelations'daki Azzouz bağıntısı), Cc PI'dan (PI/74), PI yoksa Azzouz'un wn terimleri;
    /// Cr = 0,1·Cc.
    /// </summary>
    private static (decimal CompressionIndex, decimal RecompressionIndex, decimal InitialVoidRatio)
        CalculateConsolidationFallbackCompressionParameters(string soilCode, decimal plasticityIndex, decimal averageSpt, decimal moistureContent)
    {
        var e0 = moistureContent > 0M ? 0.0197M * moistureContent + 0.2143M : 0M;
        var cc = plasticityIndex > 0M
            ? plasticityIndex / 74M
            : e0 > 0M ? Math.Max(0M, 0.37M * (e0 + 0.0004M * moistureContent - 0.34M)) : 0M;
        return (cc, 0.1M * cc, e0);
    }

    /// <summary>Bir SPT kaydının rapor satırı: kayıt ve o derinlikteki CalculateSptAtDepth sonucu.</summary>
    private sealed class ReportSptRow
    {
        internal ReportSptRow(SptRecord record, SptCalculation calculation, string plasticityIndex)
        {
            Record = record;
            Calculation = calculation;
            PlasticityIndex = plasticityIndex;
        }

        internal SptRecord Record { get; }
        internal SptCalculation Calculation { get; }
        public decimal Elevation => Record.Elevation;
        public int N => Record.N;
        public bool Refusal => Record.Refusal;
        public int N0_15 => Record.N0_15;
        public int N15_30 => Record.N15_30;
        public int N30_45 => Record.N30_45;
        public decimal N60 => Record.N60;
        public decimal N160 => Calculation.N1_60;
        public decimal N160F => Calculation.N1_60F;
        public decimal Cr => Calculation.Cr;
        public decimal Cs => Calculation.Cs;
        public decimal Cb => Calculation.Cb;
        public decimal Ce => Calculation.Ce;
        public decimal Cn => Calculation.Cn;
        public decimal TotalStress => Calculation.TotalStress;
        public decimal EffectiveStress => Calculation.EffectiveStress;
        /// <summary>İnce dane içeriği (%).</summary>
        public decimal IDI => Calculation.FineContent;
        public decimal Crr => Calculation.Crr;
        public decimal Rd => Calculation.Rd;
        /// <summary>|*TO|: zeminin kayma direnci τ.</summary>
        public decimal NaturalPeriod => Calculation.TauResistance;
        /// <summary>|*TO_DEPREM|: depremin oluşturduğu kayma gerilmesi τ.</summary>
        public decimal EarthquakePeriod => Calculation.TauEarthquake;
        /// <summary>Sıvılaşma güvenlik sayısı.</summary>
        public decimal LiquefactionResistance => Calculation.SafetyFactor;
        public string Result => Calculation.Result;
        public string SoilType => Calculation.SoilCode == "—" ? string.Empty : Calculation.SoilCode;
        public string PlasticityIndex { get; }
        public string Info => Calculation.Explanation;
    }

    private ReportSptRow ReportSptRowOf(SptRecord record) =>
        new(record, CalculateSptAtDepth(record.Elevation, record.N, record.Refusal), GetLayerAtDepth(record.Elevation)?.PlasticityIndex ?? string.Empty);

    /// <summary>
    /// Şablondaki her tekrarlı satırı (|*Ad| yer tutuculu w:tr) BuildReportRepeatRowData'nın aynı
    /// yer tutucu imzalı tablosuyla doldurur: veri satırı başına satırın bir kopyası, yer tutucular
    /// çalışma sınırına dayanıklı değiştirilir; örnek satır kaldırılır. Verisi olmayan satır da
    /// kaldırılır.
    /// </summary>
    private (int TemplateTableRows, int TemplateTableSections, int RenderedRows, int RemovedSampleRows, int TablePlaceholders)
        ExpandReportRepeatingTableRows(string outputPath, ProjectData project, BoreholeData borehole)
    {
        using var zip = System.IO.Compression.ZipFile.Open(outputPath, System.IO.Compression.ZipArchiveMode.Update);
        var entry = zip.GetEntry("word/document.xml");
        if (entry == null) return (0, 0, 0, 0, 0);
        XDocument doc;
        using (var s = entry.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
        var rows = doc.Descendants(Rw + "tr")
            .Select(tr => (Row: tr, Names: GetRepeatingPlaceholdersFromRow(tr)))
            .Where(x => x.Names.Count > 0).ToList();
        if (rows.Count == 0) return (0, 0, 0, 0, 0);

        var data = BuildReportRepeatRowData(project, borehole);
        List<Dictionary<string, string>> Bul(List<string> names)
        {
            if (data.TryGetValue(BuildReportRepeatSignature(names), out var exact)) return exact;
            // Same placeholders in another column order.
            var set = new HashSet<string>(names, StringComparer.Ordinal);
            return data.Where(kv => set.SetEquals(kv.Key.Split('\u001F'))).Select(kv => kv.Value).FirstOrDefault();
        }

        int rendered = 0, removed = 0;
        var bound = new HashSet<string>(StringComparer.Ordinal);
        foreach (var (row, names) in rows)
        {
            var values = Bul(names);
            if (values is { Count: > 0 })
            {
                bound.Add(BuildReportRepeatSignature(names));
                foreach (var cells in values)
                {
                    var copy = new XElement(row);
                    foreach (var p in copy.Descendants(Rw + "p").ToList()) ParagraftaDegistir(p, cells);
                    row.AddBeforeSelf(copy);
                    rendered++;
                }
            }
            else removed++;
            row.Remove();
        }

        entry.Delete();
        using (var yaz = zip.CreateEntry("word/document.xml").Open()) doc.Save(yaz, SaveOptions.DisableFormatting);
        return (rows.Count, bound.Count, rendered, removed, rows.Sum(x => x.Names.Count));
    }
}

/// <summary>Rapor satırlarının eski model adları, bugünkü alanlara bağlı (MainForm.ReportRepeatRows).</summary>
internal static class RaporSatirAdlari
{
    extension(SoilLayer layer)
    {
        /// <summary>Doğal su içeriği wn (%).</summary>
        public decimal MoistureContent => layer.WaterContent;

        /// <summary>Doğal birim hacim ağırlık (kN/m³); girilmemişse null.</summary>
        public decimal? UnitWeight => layer.NaturalUnitWeight > 0M ? layer.NaturalUnitWeight * Birim.Gm : null;
    }
}
