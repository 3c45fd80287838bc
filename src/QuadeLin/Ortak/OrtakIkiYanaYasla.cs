using System.IO.Compression;
using System.Xml.Linq;

namespace QuadeLin.Ortak;

public static class OrtakIkiYanaYasla
{
    private static readonly XNamespace W =
        "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// Yasla inserts w:jc just before the first pPr child named here; if none of them is present,
    /// jc is appended last.
    /// </summary>
    private static readonly string[] JcSonrasi =
        { "textDirection", "textAlignment", "textboxTightWrap", "outlineLvl", "divId", "cnfStyle",
          "rPr", "sectPr", "pPrChange", "tcW", "tblPr", "trPr" };

    /// <summary>
    /// Matched with StartsWith against the lowercased style id, so entries must be lowercase;
    /// "Rapor_Baslik" is skipped through "rapor".
    /// </summary>
    private static readonly string[] BaslikBicemOnEkleri =
        { "rapor", "giriş", "par_baslik", "par_bilgi", "immsapt", "çizelge",
          "ek_a", "ek_b", "ek_c", "toc", "içindekiler", "gg_", "ggb", "metin, giriş",
          "metin_giriş" };

    /// <summary>
    /// Compared case-sensitively with the start of the paragraph's trimmed text.
    /// </summary>
    private static readonly string[] AltyaziOnEkleri = { "tablo_aciklama_1000row", "çizelge_başlık", "çizelge başlık", "table" };

    /// <summary>
    /// Returns how many paragraphs were justified; on 0 the entry is not rewritten. Otherwise it is
    /// replaced, keeping its old timestamp.
    /// </summary>
    public static int Dosya(string docxYolu)
    {
        if (string.IsNullOrWhiteSpace(docxYolu) || !File.Exists(docxYolu)) return 0;
        using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
        ZipArchiveEntry? girdi = zip.GetEntry("word/document.xml");
        if (girdi is null) return 0;
        DateTimeOffset zaman = girdi.LastWriteTime;
        XDocument doc;
        // PreserveWhitespace, with DisableFormatting on save, leaves text-run whitespace as it
        // was.
        using (Stream g = girdi.Open()) doc = XDocument.Load(g, LoadOptions.PreserveWhitespace);
        XDocument? bicemler = BicemleriOku(zip);
        int n = Belge(doc, bicemler);
        if (n == 0) return 0;
        girdi.Delete();
        ZipArchiveEntry yeni = zip.CreateEntry("word/document.xml", CompressionLevel.Optimal);
        yeni.LastWriteTime = zaman;
        using Stream yaz = yeni.Open();
        doc.Save(yaz, SaveOptions.DisableFormatting);
        return n;
    }

    public static string? Xml(string? documentXml, string? stylesXml = null)
    {
        // Input is returned unchanged when empty, unparsable, or when no paragraph qualifies.
        if (string.IsNullOrEmpty(documentXml))
            return documentXml;
        XDocument doc;
        try { doc = XDocument.Parse(documentXml, LoadOptions.PreserveWhitespace); }
        catch { return documentXml; }
        XDocument? bicemler = null;
        if (!string.IsNullOrEmpty(stylesXml))
        {
            // Unparsable styles only turn off style-based skipping.
            try { bicemler = XDocument.Parse(stylesXml); }
            catch { bicemler = null; }
        }
        if (Belge(doc, bicemler) == 0) return documentXml;
        var cikti = new System.Text.StringBuilder(documentXml.Length + 4096);
        // Root.ToString drops the declaration, so it is written back by hand.
        if (doc.Declaration != null) cikti.Append(doc.Declaration).Append('\n');
        cikti.Append(doc.Root!.ToString(SaveOptions.DisableFormatting));
        return cikti.ToString();
    }

    public static XDocument? BicemleriOku(ZipArchive zip)
    {
        ZipArchiveEntry? girdi = zip.GetEntry("word/styles.xml");
        if (girdi is null) return null;
        try
        {
            using Stream g = girdi.Open();
            return XDocument.Load(g);
        }
        catch { return null; }
    }

    public static int Belge(XDocument doc, XDocument? bicemler = null)
    {
        XElement? govde = doc.Root?.Element(W + "body");
        if (govde is null) return 0;

        HashSet<string> atla = AtlanacakBicemler(bicemler);
        int say = 0;
        // Only direct body children are visited; paragraphs inside tables are not touched.
        foreach (XElement par in govde.Elements(W + "p"))
        {
            if (!Uygun(par, atla)) continue;
            Yasla(par);
            say++;
        }
        return say;
    }

    public static void Yasla(XElement p)
    {
        XElement? pPr = p.Element(W + "pPr");
        if (pPr is null)
        {
            pPr = new XElement(W + "pPr");
            p.AddFirst(pPr);
        }

        pPr.Elements(W + "jc").Remove();

        var jc = new XElement(W + "jc", new XAttribute(W + "val", "both"));
        XElement? ilk = pPr.Elements().FirstOrDefault(e =>
            e.Name.Namespace == W && JcSonrasi.Contains(e.Name.LocalName));
        if (ilk != null) ilk.AddBeforeSelf(jc);
        else pPr.Add(jc);
    }

    /// <summary>
    /// Qualifies only if the style is not skipped, the paragraph is not numbered, its own alignment
    /// is absent, left or start, it has no drawing, break or field, and its text is non-blank.
    /// </summary>
    private static bool Uygun(XElement p, HashSet<string> atla)
    {
        XElement? pPr = p.Element(W + "pPr");
        string? stil = (string?)pPr?.Element(W + "pStyle")?.Attribute(W + "val");
        if (!string.IsNullOrEmpty(stil))
        {
            if (atla.Contains(stil)) return false;
            string baslik = stil.ToLowerInvariant();
            if (BaslikBicemOnEkleri.Any(o => baslik.StartsWith(o, StringComparison.Ordinal))) return false;
            // Two-character ids such as "T1" after lowercasing.
            if (baslik.Length == 2 && baslik[0] == 't' && char.IsDigit(baslik[1])) return false;
        }
        if (pPr?.Element(W + "numPr") != null) return false;
        string? el = (string?)pPr?.Element(W + "jc")?.Attribute(W + "val");
        if (el != null && el != "left" && el != "start") return false;
        // Matched by local name in any namespace.
        if (p.Descendants().Any(e =>
        {
            string ad = e.Name.LocalName;
            return ad == "drawing" || ad == "pict" || ad == "object" || ad == "br"
                || ad == "fldSimple" || ad == "fldChar";
        }))
            return false;
        string metin = string.Concat(p.Descendants(W + "t").Select(t => t.Value)).Trim();
        if (metin.Length == 0) return false;
        if (AltyaziOnEkleri.Any(o => metin.StartsWith(o, StringComparison.Ordinal))) return false;
        return true;
    }

    /// <summary>
    /// Collects paragraph style ids whose basedOn chain has numbering anywhere or whose nearest jc
    /// is center, right or end. Duplicate ids keep the first; the visited set stops cycles and a
    /// missing parent ends the walk.
    /// </summary>
    private static HashSet<string> AtlanacakBicemler(XDocument? bicemler)
    {
        var atlanacak = new HashSet<string>(StringComparer.Ordinal);
        if (bicemler?.Root == null) return atlanacak;

        var paragrafBicemleri = bicemler.Root.Elements(W + "style")
            .Where(s => (string?)s.Attribute(W + "type") == "paragraph")
            .Select(s => ((string?)s.Attribute(W + "styleId") ?? "", s))
            .Where(x => x.Item1.Length > 0)
            .GroupBy(x => x.Item1)
            .ToDictionary(g => g.Key, g => g.First().s, StringComparer.Ordinal);

        foreach (string bicemId in paragrafBicemleri.Keys)
        {
            var yol = new HashSet<string>(StringComparer.Ordinal);
            string? simdikiId = bicemId;
            string? hizalama = null;
            bool numarali = false;
            while (simdikiId != null
                   && paragrafBicemleri.TryGetValue(simdikiId, out XElement? bicem)
                   && yol.Add(simdikiId))
            {
                XElement? pPr = bicem.Element(W + "pPr");
                if (pPr?.Element(W + "numPr") != null) numarali = true;
                hizalama ??= (string?)pPr?.Element(W + "jc")?.Attribute(W + "val");
                simdikiId = (string?)bicem.Element(W + "basedOn")?.Attribute(W + "val");
            }
            if (numarali || hizalama == "center" || hizalama == "right" || hizalama == "end")
                atlanacak.Add(bicemId);
        }
        return atlanacak;
    }
}
