using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace KazikTemelleri.Rapor;

/// <summary>Bir .docx gövdesindeki numaralı başlıkları (stil ya da paragraf anahat düzeyinden) okur.</summary>
public static class DocxBasliklari
{
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    /// <summary>
    /// "5.12.1 - Kazık boyu" gives No "5.12.1" and Metin "Kazık boyu". In "3. Giriş" the trailing
    /// dot is optional. Any heading that starts with digits has them taken as its number.
    /// </summary>
    private static readonly Regex NoRegex = new(@"^\s*(\d+(?:\.\d+)*)\.?\s*[-–—:]?\s*(.*)$", RegexOptions.Compiled);

    /// <param name="No">"5.12.1"; numarasız başlıkta boş.</param>
    /// <param name="Metin">Numaradan sonraki başlık metni.</param>
    /// <param name="Duzey">Sıfır tabanlı anahat düzeyi (Heading1 → 0).</param>
    /// <param name="Paragraf">Başlığın w:p öğesi.</param>
    public sealed record Baslik(string No, string Metin, int Duzey, XElement Paragraf);

    /// <summary>styles.xml'deki her paragraf stilinin anahat düzeyi (stil kimliği → düzey, sıfır tabanlı).</summary>
    public static Dictionary<string, int> StilleriOku(ZipArchive zip)
    {
        var sonuc = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        var entry = zip.GetEntry("word/styles.xml");
        if (entry == null) return sonuc;
        XDocument doc;
        using (var s = entry.Open()) doc = XDocument.Load(s);
        var stiller = doc.Root?.Elements(W + "style").ToList() ?? new List<XElement>();
        var dogrudan = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        var taban = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var st in stiller)
        {
            var id = (string?)st.Attribute(W + "styleId");
            if (string.IsNullOrEmpty(id)) continue;
            var lvl = (string?)st.Element(W + "pPr")?.Element(W + "outlineLvl")?.Attribute(W + "val");
            // Only levels 0 to 8 count, because outline level 9 is body text in WordprocessingML.
            // An explicit level overrides the style name.
            if (int.TryParse(lvl, out int d) && d < 9) dogrudan[id!] = d;
            else
            {
                var ad = ((string?)st.Element(W + "name")?.Attribute(W + "val") ?? string.Empty).Trim();
                var m = Regex.Match(ad, @"^(?:heading|başlık|baslik)\s*(\d)$", RegexOptions.IgnoreCase);
                // Only a single digit is accepted, so "heading 1" gives 0 and "heading 10" does
                // not match.
                if (m.Success) dogrudan[id!] = int.Parse(m.Groups[1].Value) - 1;
            }
            var based = (string?)st.Element(W + "basedOn")?.Attribute(W + "val");
            if (!string.IsNullOrEmpty(based)) taban[id!] = based!;
        }
        foreach (var st in stiller)
        {
            var id = (string?)st.Attribute(W + "styleId");
            if (string.IsNullOrEmpty(id)) continue;
            // A style without its own level inherits the level of the style it is based on.
            string? c = id;
            // The basedOn chain is followed at most 10 steps, so a cyclic chain ends. A style with
            // no level anywhere in its chain stays out of the result.
            for (int i = 0; c != null && i < 10; i++)
            {
                if (dogrudan.TryGetValue(c, out int d)) { sonuc[id!] = d; break; }
                c = taban.TryGetValue(c, out var b) ? b : null;
            }
        }
        return sonuc;
    }

    /// <summary>Paragraflardan başlıkları belge sırasıyla döndürür.</summary>
    public static List<Baslik> Oku(IEnumerable<XElement> paragraflar, IReadOnlyDictionary<string, int>? stiller)
    {
        var sonuc = new List<Baslik>();
        foreach (var p in paragraflar)
        {
            var pPr = p.Element(W + "pPr");
            int duzey = -1;
            // The paragraph's own outline level takes precedence over its style.
            if (int.TryParse((string?)pPr?.Element(W + "outlineLvl")?.Attribute(W + "val"), out int od) && od < 9) duzey = od;
            else
            {
                var stil = (string?)pPr?.Element(W + "pStyle")?.Attribute(W + "val");
                // When the style id is not in the table, the id itself is tried by name, so
                // "Heading2" gives 1.
                if (stil != null && stiller != null && stiller.TryGetValue(stil, out int sd)) duzey = sd;
                else if (stil != null)
                {
                    var m = Regex.Match(stil, @"^(?:heading|başlık|baslik)\s*(\d)$", RegexOptions.IgnoreCase);
                    if (m.Success) duzey = int.Parse(m.Groups[1].Value) - 1;
                }
            }
            if (duzey < 0) continue;
            // The text joins every w:t under the paragraph, so split runs are rejoined before the
            // number is matched.
            var metin = string.Concat(p.Descendants(W + "t").Select(t => t.Value)).Trim();
            var n = NoRegex.Match(metin);
            sonuc.Add(n.Success
                ? new Baslik(n.Groups[1].Value, n.Groups[2].Value.Trim(), duzey, p)
                : new Baslik(string.Empty, metin, duzey, p));
        }
        return sonuc;
    }

    /// <summary>Karşılaştırma biçimi: boşluklar teke indirilir, büyük harfe çevrilir (Türkçe İ/I korunur).</summary>
    public static string Sade(string? metin) =>
        Regex.Replace(metin ?? string.Empty, @"\s+", " ").Trim().ToUpper(new System.Globalization.CultureInfo("tr-TR"));
}
