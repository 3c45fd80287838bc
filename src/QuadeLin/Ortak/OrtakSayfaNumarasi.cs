/*
 * Adds a centered "Page X / Y" paragraph to a DOCX footer by editing the package's XML parts
 * inside a zip archive. Dosya opens a file in update mode and hands the archive to Ekle. Ekle
 * reads the document relationships: when footer relationships exist, it appends the paragraph to
 * each footer part lacking a PAGE field and stops. Otherwise it creates a new footer part,
 * registers a relationship for it, references it from every sectPr, and adds a content-type
 * override. Each rewritten part goes through Yaz.
 */
using System.IO.Compression;
using System.Xml.Linq;

namespace QuadeLin.Ortak;

/// <summary>
/// Rapor DOCX'inin altbilgisine sayfa numarası ekler (örn. "Sayfa 1 / 34").
/// Belgede altbilgi varsa ve sayfa alanı içermiyorsa ona eklenir; hiç altbilgi yoksa yeni
/// bir altbilgi oluşturulup bütün bölümlere bağlanır.
/// </summary>
public static class OrtakSayfaNumarasi
{
    private const string FooterTuru = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footer";
    private const string FooterIcerik = "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml";

    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";
    private static readonly XNamespace CT = "http://schemas.openxmlformats.org/package/2006/content-types";

    /// <summary>Diskteki bir DOCX dosyasına sayfa numarası ekler; hata olursa dosyaya dokunmadan geçer.</summary>
    public static void Dosya(string yol)
    {
        // A blank or missing path, or a non-.docx extension, returns without opening anything;
        // exceptions during the update are swallowed so the caller carries on.
        if (string.IsNullOrWhiteSpace(yol) || !File.Exists(yol)) return;
        if (!yol.EndsWith(".docx", StringComparison.OrdinalIgnoreCase)) return;
        try
        {
            // Update mode lets Ekle delete and recreate entries; the changes are written when the
            // archive is disposed at the end of the try block.
            using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
            Ekle(zip);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Açık bir DOCX arşivine sayfa numarası ekler.
    /// </summary>
    public static void Ekle(ZipArchive zip)
    {
        ZipArchiveEntry? belgeGirdisi = zip.GetEntry("word/document.xml");
        if (belgeGirdisi is null) return;

        ZipArchiveEntry? iliskiGirdisi = zip.GetEntry("word/_rels/document.xml.rels");
        // When there is no rels part, an empty Relationships root stands in; it is only saved in
        // the new-footer branch.
        XDocument iliskiBelgesi = iliskiGirdisi == null ? new XDocument(new XElement(PR + "Relationships")) : Oku(iliskiGirdisi);
        XElement iliskiler = iliskiBelgesi.Root!;
        // Targets are normalized to zip entry names: "/word/footer1.xml" becomes
        // "word/footer1.xml" after TrimStart, and "footer1.xml" → "word/footer1.xml". Distinct
        // stops a footer used by several relationships from getting two paragraphs.
        var footerlar = iliskiler.Elements(PR + "Relationship")
            .Where(e => ((string?)e.Attribute("Type") ?? string.Empty) == FooterTuru)
            .Select(e => "word/" + ((string?)e.Attribute("Target") ?? string.Empty).TrimStart('/').Replace("word/", string.Empty))
            .Distinct().ToList();

        // Belgenin altbilgileri varsa sayfa alanı içermeyenlere eklenir.
        if (footerlar.Count > 0)
        {
            foreach (string footerYolu in footerlar)
            {
                ZipArchiveEntry? girdi = zip.GetEntry(footerYolu);
                // A relationship whose part is not in the archive is skipped.
                if (girdi == null) continue;
                XDocument footerBelgesi = Oku(girdi);
                if (footerBelgesi.Root != null && !SayfaAlaniVar(footerBelgesi.Root))
                {
                    footerBelgesi.Root.Add(SayfaParagrafi());
                    Yaz(zip, footerYolu, footerBelgesi);
                }
            }
            // Once any footer relationship exists, no new footer is created, even if every
            // existing footer already had a page field.
            return;
        }

        XDocument belge = Oku(belgeGirdisi);
        XElement? govde = belge.Root?.Element(W + "body");
        if (belge.Root == null || govde == null) return;

        var bolumler = belge.Root.Descendants(W + "sectPr").ToList();
        // With no sectPr anywhere, one is appended to the body so the footer reference has a home.
        if (bolumler.Count == 0) { var t = new XElement(W + "sectPr"); govde.Add(t); bolumler.Add(t); }

        string footerAdi = "footer9.xml";
        // Starts at footer9.xml and, if taken, tries footer1, footer2, … in turn; e.g. with
        // footer9 and footer1 present the result is footer2.xml.
        for (int i = 1; zip.GetEntry("word/" + footerAdi) != null; i++) footerAdi = "footer" + i + ".xml";

        var mevcutIdler = iliskiler.Elements(PR + "Relationship").Select(e => (string?)e.Attribute("Id") ?? string.Empty).ToHashSet();
        string iliskiId = "kalolkondor";
        // Suffixes 2, 3, … are appended until the Id is unused in the rels part.
        for (int i = 2; mevcutIdler.Contains(iliskiId); i++) iliskiId = "kalolkondor" + i;

        Yaz(zip, "word/" + footerAdi, new XDocument(
            new XDeclaration("1.0", "UTF-8", "yes"),
            new XElement(W + "ftr",
                new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                SayfaParagrafi())));

        iliskiler.Add(new XElement(PR + "Relationship",
            new XAttribute("Id", iliskiId),
            new XAttribute("Type", FooterTuru),
            new XAttribute("Target", footerAdi)));
        Yaz(zip, "word/_rels/document.xml.rels", iliskiBelgesi);

        // Declaring the r prefix on the root lets the r:id attributes below serialize with that
        // prefix.
        if (belge.Root.Attribute(XNamespace.Xmlns + "r") == null)
            belge.Root.Add(new XAttribute(XNamespace.Xmlns + "r", R.NamespaceName));
        // AddFirst places footerReference at the start of sectPr, where the schema puts header and
        // footer references ahead of other section properties.
        foreach (var bolum in bolumler)
            bolum.AddFirst(new XElement(W + "footerReference",
                new XAttribute(W + "type", "default"),
                new XAttribute(R + "id", iliskiId)));
        Yaz(zip, "word/document.xml", belge);

        // Yeni altbilginin içerik türü [Content_Types].xml'e eklenir.
        var icerikTuru = zip.GetEntry("[Content_Types].xml");
        // The Override is added only if no existing one names the same part, compared
        // case-insensitively.
        if (icerikTuru != null)
        {
            XDocument ctTip = Oku(icerikTuru);
            string parca = "/word/" + footerAdi;
            if (ctTip.Root != null && !ctTip.Root.Elements(CT + "Override")
                    .Any(o => string.Equals((string?)o.Attribute("PartName"), parca, StringComparison.OrdinalIgnoreCase)))
            {
                ctTip.Root.Add(new XElement(CT + "Override",
                    new XAttribute("PartName", parca),
                    new XAttribute("ContentType", FooterIcerik)));
                Yaz(zip, "[Content_Types].xml", ctTip);
            }
        }
    }

    /// <summary>
    /// Altbilgide PAGE alanı (basit alan ya da alan talimatı) var mı.
    /// </summary>
    private static bool SayfaAlaniVar(XElement kok)
    {
        // The check is a plain substring, so a NUMPAGES field alone also counts as a page field.
        if (kok.Descendants(W + "fldSimple").Any(f => ((string?)f.Attribute(W + "instr") ?? string.Empty).Contains("PAGE"))) return true;
        return kok.Descendants(W + "instrText").Any(t => t.Value.Contains("PAGE"));
    }

    /// <summary>
    /// Ortalanmış "Sayfa X / Y" paragrafı; X ve Y Word alanlarıdır.
    /// </summary>
    private static XElement SayfaParagrafi()
    {
        // Size 16 is in half-points (8 pt); xml:space="preserve" keeps the spaces in "Page " and "
        // / ".
        XElement Kosu(string metin) => new(W + "r",
            new XElement(W + "rPr",
                new XElement(W + "rFonts", new XAttribute(W + "val", "Garamond")),
                new XElement(W + "sz", new XAttribute(W + "val", "16"))),
            new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin));
        // Each field carries a run showing "1" until Word recalculates it.
        XElement Alan(string instr) => new(W + "fldSimple", new XAttribute(W + "instr", " " + instr + " "), Kosu("1"));
        return new(W + "p",
            new XElement(W + "pPr",
                new XElement(W + "jc", new XAttribute(W + "val", "center"))),
            Kosu(OrtakDil.Sec("Sayfa ", "Page ")),
            Alan("PAGE"),
            Kosu(" / "),
            Alan("NUMPAGES \\* MERGEFORMAT"));
    }

    private static XDocument Oku(ZipArchiveEntry girdi)
    {
        using var akis = girdi.Open();
        return XDocument.Load(akis);
    }

    private static void Yaz(ZipArchive zip, string yol, XDocument xml)
    {
        // The old entry is deleted first because CreateEntry would otherwise add a second entry
        // with the same name.
        zip.GetEntry(yol)?.Delete();
        using var akis = zip.CreateEntry(yol, CompressionLevel.Optimal).Open();
        using var sw = new StreamWriter(akis, new System.Text.UTF8Encoding(false));
        // Written as UTF-8 without a BOM, and without formatting so no whitespace is inserted
        // between elements.
        xml.Save(sw, SaveOptions.DisableFormatting);
    }
}
