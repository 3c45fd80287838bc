using System.Globalization;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Word raporunun yardımcıları: sayı biçimi, çıktı klasörü, şablon incelemesi,
/// çalışma sınırına dayanıklı yer tutucu doldurma ve şekil/tablo numaralama.
/// </summary>
public partial class MainForm : Form
{
    /// <summary>
    /// Rapor sayısı: en çok üç ondalık, virgül ayırıcı, binlik grubu yok (2.5 → "2,5"),
    /// ReportSetupForm.FormatDecimal ile aynı biçim.
    /// </summary>
    internal static string FormatReportDecimal(decimal value) =>
        value.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));

    internal static string FormatReportDecimal(double value) =>
        double.IsNaN(value) || double.IsInfinity(value) ? "—" : FormatReportDecimal((decimal)Math.Round(value, 6));

    /// <summary>Arsa kotları: raporda girilmişse onlar, yoksa sondaj ağzı kotlarının en küçüğü/en büyüğü.</summary>
    private static (decimal Min, decimal Maks) ArsaKotu(ReportGeneralSettings g, ProjectData project) =>
        ArsaBoyutKaynagi.Kot(g.SiteMinElevation, g.SiteMaxElevation, project.Boreholes.Select(b => b.TopElevation));

    /// <summary>Seçili deprem yer hareketi düzeyinin AFAD parametreleri; tanınmayan düzey DD-2 sayılır.</summary>
    private static AfadLevelParameters GetSelectedAfadParameters(AfadReportSettings afad) =>
        (afad.SelectedGroundMotionLevel switch
        {
            "DD-1" => afad.Dd1, "DD-3" => afad.Dd3, "DD-4" => afad.Dd4, _ => afad.Dd2,
        }) ?? new AfadLevelParameters();

    /// <summary>Katmanın laboratuvar mv deney noktası varsa true (rapor 7.2.1'de, korelasyon bölümünde değil).</summary>
    private static bool HasLaboratoryMv(SoilLayer layer) => layer.MvLaboratoryPoints is { Count: > 0 };

    /// <summary>Boş limit değeri (LL/PL/PI metni) raporda tire olarak yazılır.</summary>
    private static string Dash(string? deger) => string.IsNullOrWhiteSpace(deger) ? "—" : deger!.Trim();

    /// <summary>Kayıtlı projenin yanındaki "Rapor" klasörü; proje kaydedilmemişse Belgeler\Rapor.</summary>
    private string GetReportOutputFolder()
    {
        var kok = !string.IsNullOrWhiteSpace(_currentFilePath) && File.Exists(_currentFilePath)
            ? Path.GetDirectoryName(Path.GetFullPath(_currentFilePath))
            : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        if (string.IsNullOrWhiteSpace(kok)) kok = Path.GetTempPath();
        return Path.Combine(kok!, "Rapor");
    }

    private static readonly XNamespace RaporWp = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";

    private static IEnumerable<ZipArchiveEntry> WordMetinParcalari(ZipArchive zip) =>
        zip.Entries.Where(e => e.FullName == "word/document.xml" ||
                               Regex.IsMatch(e.FullName, @"^word/(header|footer|footnotes|endnotes)\d*\.xml$")).ToList();

    /// <summary>
    /// Paragraf metinleri çalışmalar birleştirilerek taranır, böylece Word'ün böldüğü yer tutucular da
    /// bulunur. Resim alanları wp:docPr'nin descr özniteliğinden okunur.
    /// </summary>
    private static ReportTemplateInspection InspectReportTemplate(string docxPath)
    {
        var yerTutucular = new HashSet<string>(StringComparer.Ordinal);
        var sekiller = new HashSet<string>(StringComparer.Ordinal);
        int adet = 0;
        using var zip = ZipFile.OpenRead(docxPath);
        foreach (var entry in WordMetinParcalari(zip))
        {
            XDocument doc;
            using (var s = entry.Open()) doc = XDocument.Load(s);
            foreach (var p in doc.Descendants(Rw + "p"))
            {
                var metin = string.Concat(p.Descendants(Rw + "t").Select(t => t.Value));
                foreach (Match m in ReportPlaceholderRegex.Matches(metin))
                {
                    yerTutucular.Add(m.Value);
                    adet++;
                }
            }
            foreach (var docPr in doc.Descendants(RaporWp + "docPr"))
            {
                var descr = (string?)docPr.Attribute("descr");
                if (!string.IsNullOrWhiteSpace(descr)) sekiller.Add(descr!.Trim());
            }
        }
        return new ReportTemplateInspection(adet, yerTutucular, sekiller);
    }

    /// <summary>
    /// Şablonu çıktıya kopyalar ve sözlükteki yer tutucuları doldurur. Bir yer tutucu birden çok
    /// çalışmaya bölünmüşse değer ilk çalışmaya yazılır, kalan parçalar silinir; biçim ilk
    /// çalışmanınki olur. Dönen değer yapılan değiştirme sayısıdır.
    /// </summary>
    internal static int ReplaceDocxPlaceholdersRunSafe(string templatePath, string outputPath, IReadOnlyDictionary<string, string> values)
    {
        if (!string.Equals(Path.GetFullPath(templatePath), Path.GetFullPath(outputPath), StringComparison.OrdinalIgnoreCase))
            File.Copy(templatePath, outputPath, true);
        int sayac = 0;
        using var zip = ZipFile.Open(outputPath, ZipArchiveMode.Update);
        foreach (var entry in WordMetinParcalari(zip))
        {
            XDocument doc;
            using (var s = entry.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
            int once = sayac;
            foreach (var p in doc.Descendants(Rw + "p").ToList())
                sayac += ParagraftaDegistir(p, values);
            if (sayac == once) continue;
            var ad = entry.FullName;
            entry.Delete();
            using var yaz = zip.CreateEntry(ad).Open();
            doc.Save(yaz, SaveOptions.DisableFormatting);
        }
        return sayac;
    }

    private static int ParagraftaDegistir(XElement p, IReadOnlyDictionary<string, string> values)
    {
        // Only the paragraph's own runs: nested paragraphs (text boxes) are handled on their own.
        var tler = p.Descendants(Rw + "t").Where(t => t.Ancestors(Rw + "p").FirstOrDefault() == p).ToList();
        if (tler.Count == 0) return 0;
        var metin = string.Concat(tler.Select(t => t.Value));
        if (metin.IndexOf('|') < 0) return 0;
        var eslesmeler = ReportPlaceholderRegex.Matches(metin).Cast<Match>()
            .Where(m => values.ContainsKey(m.Value)).ToList();
        if (eslesmeler.Count == 0) return 0;

        // Start offset of every w:t in the joined text.
        var baslar = new int[tler.Count];
        for (int i = 0, k = 0; i < tler.Count; k += tler[i].Value.Length, i++) baslar[i] = k;
        int Bul(int konum)
        {
            int i = tler.Count - 1;
            while (i > 0 && baslar[i] > konum) i--;
            return i;
        }

        // From the last match backwards, so earlier offsets stay valid.
        for (int e = eslesmeler.Count - 1; e >= 0; e--)
        {
            var m = eslesmeler[e];
            int ilk = Bul(m.Index), son = Bul(m.Index + m.Length - 1);
            var deger = values[m.Value] ?? string.Empty;
            string onEk = tler[ilk].Value.Substring(0, m.Index - baslar[ilk]);
            string sonEk = tler[son].Value.Substring(m.Index + m.Length - baslar[son]);
            tler[ilk].Value = onEk + deger + (ilk == son ? sonEk : string.Empty);
            if (ilk != son)
            {
                for (int i = ilk + 1; i < son; i++) tler[i].Value = string.Empty;
                tler[son].Value = sonEk;
            }
            tler[ilk].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        }
        return eslesmeler.Count;
    }

    /// <summary>
    /// Gövdedeki SEQ alanlarının (Şekil, Tablo, …) önbellek değerlerini belge sırasıyla 1, 2, 3 …
    /// yapar; her tanımlayıcı ayrı sayılır. Word açılışta alanları yeniden hesaplasa da Word'süz
    /// görüntüleyicilerde doğru numara görünür.
    /// </summary>
    private static void YazilariNumarala(RaporDocx belge)
    {
        var sayaclar = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        int Sonraki(string instr)
        {
            var m = Regex.Match(instr, @"^\s*SEQ\s+(\S+)", RegexOptions.IgnoreCase);
            if (!m.Success) return 0;
            sayaclar.TryGetValue(m.Groups[1].Value, out var n);
            sayaclar[m.Groups[1].Value] = ++n;
            return n;
        }

        foreach (var el in belge.Body.Descendants().ToList())
        {
            if (el.Name == Rw + "fldSimple")
            {
                int n = Sonraki((string?)el.Attribute(Rw + "instr") ?? string.Empty);
                if (n == 0) continue;
                var t = el.Descendants(Rw + "t").FirstOrDefault();
                if (t != null) t.Value = n.ToString(CultureInfo.InvariantCulture);
            }
            else if (el.Name == Rw + "instrText")
            {
                int n = Sonraki(el.Value);
                if (n == 0) continue;
                // Complex field: the result is the first w:t after fldChar "separate" in the same paragraph.
                var calisma = el.Parent;
                bool ayrildi = false;
                foreach (var r in calisma?.ElementsAfterSelf(Rw + "r") ?? Enumerable.Empty<XElement>())
                {
                    var fc = r.Element(Rw + "fldChar");
                    var tur = (string?)fc?.Attribute(Rw + "fldCharType");
                    if (tur == "end") break;
                    if (tur == "separate") { ayrildi = true; continue; }
                    var t = r.Element(Rw + "t");
                    if (ayrildi && t != null) { t.Value = n.ToString(CultureInfo.InvariantCulture); break; }
                }
            }
        }
    }
}
