/*
 * Adds generated lists and a references section to a .docx report, editing word/document.xml
 * inside the zip in place. Dosya opens the archive for update and hands it to Uygula, which parses
 * the body once. When lists are requested and no TOC field exists yet, it marks table and figure
 * captions with TC fields and inserts a contents block before the first Heading1 paragraph. That
 * block holds a TOC field plus figure and table index fields. When a references list is given and
 * no references heading is found, it appends a numbered section before the final section
 * properties, and only a changed tree is written back.
 */
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace QuadeLin.Ortak;

/// <summary>
/// DOCX raporlarına içindekiler, şekil ve tablo dizini alanlarını ekler; şekil/tablo alt yazılarını
/// TC alanlarıyla işaretler ve gerekirse numaralı bir kaynaklar bölümü ekler.
/// </summary>
public static class OrtakRaporListeleri
{
    /// <summary>
    /// Every element and attribute lookup is qualified with the WordprocessingML main namespace;
    /// unqualified names would match nothing in document.xml.
    /// </summary>
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// Returns without doing anything for a blank, missing or non-.docx path. Any exception is
    /// logged through OrtakSessizHata.Kaydet and not rethrown, so the caller cannot tell a failed
    /// edit from a skipped one.
    /// </summary>
    public static void Dosya(string yol, IReadOnlyList<string>? kaynaklar = null, bool listeler = true)
    {
        if (string.IsNullOrWhiteSpace(yol) || !File.Exists(yol))
        {
            return;
        }

        // Yalnızca docx'te çalış.
        if (!yol.EndsWith(".docx", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        try
        {
            // Disposing the archive at the end of the block is what commits the entry rewritten by
            // Yaz back to the file.
            using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
            Uygula(zip, kaynaklar, listeler);
        }
        catch (Exception hata)
        {
            OrtakSessizHata.Kaydet("OrtakRaporListeleri", "DOCX liste/kaynak: " + yol, hata);
        }
    }

    /// <summary>
    /// The archive must be open in update mode, because Yaz deletes and recreates the document
    /// entry.
    /// </summary>
    public static void Uygula(ZipArchive zip, IReadOnlyList<string>? kaynaklar, bool listeler)
    {
        var giris = zip.GetEntry("word/document.xml");
        if (giris is null)
        {
            return;
        }

        XDocument document;
        using (var akis = giris.Open())
        {
            // Whitespace is preserved so spaces inside text runs survive the round trip.
            document = XDocument.Load(akis, LoadOptions.PreserveWhitespace);
        }
        var govde = document.Root?.Element(W + "body");
        if (govde is null)
        {
            return;
        }

        // Both steps can set this, and document.xml is rewritten only when one of them did.
        var degisti = false;

        if (listeler)
        {
            // Dizin alanı zaten varsa tekrar ekleme (üste üste binmesin).
            var alanVar = govde.Descendants(W + "instrText").Any(e => e.Value.Contains("TOC"));
            if (!alanVar)
            {
                var tablolar = new List<XElement>();
                var sekiller = new List<XElement>();

                // Only direct body paragraphs are scanned, so captions inside table cells are not
                // collected.
                foreach (var p in govde.Elements(W + "p"))
                {
                    var metin = Metin(p).Trim();
                    // The length limit keeps long body sentences that happen to start with "Table
                    // 3 -" from being treated as captions.
                    if (metin.Length == 0 || metin.Length > 170)
                    {
                        continue;
                    }
                    // Paragraphs styled as headings or TOC entries are never captions, even if
                    // their text matches a caption pattern.
                    if (StilVar(p, out var stil) && stil is not null && (stil.StartsWith("Heading") || stil.StartsWith("TOC")))
                    {
                        continue;
                    }
                    if (TabloRe.IsMatch(metin))
                    {
                        tablolar.Add(p);
                    }
                    else if (SekilRe.IsMatch(metin))
                    {
                        sekiller.Add(p);
                    }
                }

                var ic = govde.Elements(W + "p")
                    .FirstOrDefault(p => StilAdi(p) == "Heading1");
                // Without any Heading1 paragraph nothing is inserted and the collected captions
                // are not marked either.
                if (ic is not null)
                {
                    foreach (var t in tablolar)
                    {
                        TcEkle(t, "Table");
                    }
                    foreach (var s in sekiller)
                    {
                        TcEkle(s, "Figure");
                    }

                    var girdiler = govde.Elements(W + "p")
                        .Where(p =>
                        {
                            var stil = StilAdi(p);
                            return stil == "Heading1" || stil == "Heading2" || stil == "Heading3";
                        })
                        .Select(p =>
                        {
                            var stil = StilAdi(p)!;
                            // The level is the last character of the style name, so "Heading2"
                            // gives '2' - '0' = 2.
                            return (stil[stil.Length - 1] - '0', Metin(p).Trim());
                        })
                        .Where(x => x.Item2.Length > 0)
                        .ToList();

                    var eklenecek = new List<XElement>();

                    // A leading page break is added only when the element right before the anchor
                    // does not already end a page or section, which avoids a blank page.
                    var onceki = ic.PreviousNode as XElement;
                    if (!(onceki is not null && SayfaSonuMu(onceki)))
                    {
                        eklenecek.Add(SayfaSonu());
                    }
                    eklenecek.Add(Baslik(OrtakDil.Sec("İçindekiler", "Contents")));
                    // The \o "1-3" switch gathers heading levels 1 to 3 and \h makes entries
                    // hyperlinks; the heading texts collected above are only cached results shown
                    // until Word updates the field.
                    eklenecek.AddRange(Alan(@"TOC \o ""1-3"" \h \z \u", girdiler.Select(x => (x.Item1, x.Item2)).ToList()));
                    if (sekiller.Count > 0)
                    {
                        eklenecek.Add(Baslik(OrtakDil.Sec("Şekiller Dizini", "Figures Index")));
                        // The \f Figure switch collects TC fields carrying the Figure identifier,
                        // which is exactly what TcEkle wrote into each figure caption.
                        eklenecek.AddRange(Alan(@"TOC \h \z \f Figure", sekiller.Select(p => (1, Metin(p).Trim())).ToList()));
                    }
                    if (tablolar.Count > 0)
                    {
                        eklenecek.Add(Baslik(OrtakDil.Sec("Tablolar Dizini", "Tables Index")));
                        eklenecek.AddRange(Alan(@"TOC \h \z \f Table", tablolar.Select(p => (1, Metin(p).Trim())).ToList()));
                    }
                    eklenecek.Add(SayfaSonu());

                    foreach (var el in eklenecek)
                    {
                        // Each element goes directly before the anchor and therefore after the
                        // ones already inserted, so the list order is kept.
                        ic.AddBeforeSelf(el);
                    }
                    degisti = true;
                }
            }
        }

        // This runs independently of the lists flag, and it is skipped when the body already has
        // something that looks like a references heading.
        if (kaynaklar is not null && kaynaklar.Count > 0 && !KaynakBolumuVar(govde))
        {
            // A body-level sectPr holds the final section properties and must stay last, so new
            // paragraphs go before it when it exists.
            var sonBolum = govde.Elements(W + "sectPr").LastOrDefault();
            var baslik = OrtakDil.Sec("Kaynaklar", "References");
            var sonBaslik = SonBaslikNo(govde);
            if (sonBaslik > 0)
            {
                // For example, if the last numbered Heading1 reads "4. Results", the new heading
                // becomes "5. References".
                baslik = $"{sonBaslik + 1}. " + baslik;
            }
            // The Heading1 style is applied only if styles.xml defines it; otherwise the heading
            // gets direct bold formatting instead.
            var eklenecek = new List<XElement> { KaynakBasligi(baslik, StilVarMi(document, zip, "Heading1")) };
            var numara = 1;
            foreach (var kaynak in kaynaklar)
            {
                // Entries are numbered from 1 in list order, giving "[1] first", "[2] second".
                eklenecek.Add(KaynakSatiri($"[{numara++}] {kaynak}"));
            }
            foreach (var el in eklenecek)
            {
                if (sonBolum is not null)
                {
                    sonBolum.AddBeforeSelf(el);
                }
                else
                {
                    govde.Add(el);
                }
            }
            degisti = true;
        }

        if (!degisti)
        {
            return;
        }

        Yaz(zip, "word/document.xml", document);
    }

    /// <summary>
    /// Only text runs whose nearest enclosing paragraph is p are joined, so text from paragraphs
    /// nested inside p is left out.
    /// </summary>
    private static string Metin(XElement p)
    {
        return string.Concat(p.Descendants(W + "t")
            .Where(t => t.Ancestors(W + "p").FirstOrDefault() == p)
            .Select(t => t.Value));
    }

    private static string? StilAdi(XElement p)
    {
        // Gives null when the paragraph has no properties, no style element or no value.
        return (string?)p.Element(W + "pPr")?.Element(W + "pStyle")?.Attribute(W + "val");
    }

    private static bool StilVar(XElement p, out string? ad)
    {
        ad = StilAdi(p);
        return ad is not null;
    }

    /// <summary>
    /// Puts an empty TC field (begin, instruction, end) at the start of the paragraph's runs, at
    /// level 1 under the given identifier. Em dashes in the entry text are replaced by hyphens. The
    /// runs go after pPr when present, because paragraph properties must stay the first child.
    /// </summary>
    private static void TcEkle(XElement p, string kimlik)
    {
        var metin = Metin(p).Trim().Replace("—", "-");

        var alan = new List<XElement>
        {
            new XElement(W + "r",
                new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "begin"))),
            new XElement(W + "r",
                new XElement(W + "instrText", new XAttribute(XNamespace.Xml + "space", "preserve"), $" TC \"{metin}\" \\f {kimlik} \\l 1 ")),
            new XElement(W + "r",
                new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "end"))),
        };

        var pPr = p.Element(W + "pPr");
        // Each insertion lands at the front of the runs, so adding end, instruction, begin in
        // reverse leaves them in the order begin, instruction, end.
        foreach (var el in alan.AsEnumerable().Reverse())
        {
            if (pPr is not null)
            {
                pPr.AddAfterSelf(el);
            }
            else
            {
                p.AddFirst(el);
            }
        }
    }

    /// <summary>
    /// Paragraf bir sayfa sonu ya da bölüm sonu taşıyorsa true döner.
    /// </summary>
    private static bool SayfaSonuMu(XElement p)
    {
        var sayfaSonu = p.Descendants(W + "br")
            .Any(b => (string?)b.Attribute(W + "type") == "page");
        if (sayfaSonu)
        {
            return true;
        }
        // A section break is recognised by section properties inside the paragraph properties.
        return p.Element(W + "pPr")?.Element(W + "sectPr") is not null;
    }

    private static XElement SayfaSonu()
    {
        return new XElement(W + "p",
            new XElement(W + "r", new XElement(W + "br", new XAttribute(W + "type", "page"))));
    }

    /// <summary>
    /// The contents headings use direct formatting: bold at size 28 half-points (14 pt) with 12 pt
    /// before and 6 pt after. Because no paragraph style is set, StilAdi never reports them as
    /// Heading1.
    /// </summary>
    private static XElement Baslik(string metin)
    {
        return new XElement(W + "p",
            new XElement(W + "pPr",
                new XElement(W + "keepNext"),
                new XElement(W + "spacing", new XAttribute(W + "before", "240"), new XAttribute(W + "after", "120")),
                new XElement(W + "outlineLvl", new XAttribute(W + "val", "0"))),
            new XElement(W + "r",
                new XElement(W + "rPr", new XElement(W + "b"), new XElement(W + "sz", new XAttribute(W + "val", "28"))),
                new XElement(W + "t", metin)));
    }

    /// <summary>
    /// A caption needs a label, a number, then a hyphen or em dash followed by a non-space
    /// character, as in "Tablo 2 — Özet" or "Table 3 - Costs". Both patterns are anchored at the
    /// start and are case-sensitive.
    /// </summary>
    private static readonly Regex TabloRe = new(@"^\s*(Table|Tablo)\s+\d+.*(\u2014|-)\s*\S", RegexOptions.Compiled);
    private static readonly Regex SekilRe = new(@"^\s*(Figure|Sekil|\u015eekil)\s+\d+.*(\u2014|-)\s*\S", RegexOptions.Compiled);

    /// <summary>
    /// Builds one complex field that spans several paragraphs. The first paragraph carries begin
    /// (marked dirty so Word refreshes it), the instruction and separate, every paragraph carries
    /// one cached entry, and the last carries end. With one entry, all of these sit in a single
    /// paragraph. An empty list yields a single placeholder line.
    /// </summary>
    private static List<XElement> Alan(string talimat, List<(int Seviye, string Metin)> girdiler)
    {
        var paragraflar = new List<XElement>();
        var temiz = girdiler.Count > 0
            ? girdiler
            : new List<(int, string)> { (1, "(Alanı Word'te F9 ile güncelleyin)") };

        for (var i = 0; i < temiz.Count; i++)
        {
            var (seviye, dugum) = temiz[i];
            // The indent is 280 twips per level below the first, so level 3 is indented 560 twips.
            var girinti = (seviye - 1) * 280;
            var p = new XElement(W + "p",
                new XElement(W + "pPr",
                    new XElement(W + "spacing", new XAttribute(W + "after", "40")),
                    new XElement(W + "ind", new XAttribute(W + "left", girinti.ToString()))));

            if (i == 0)
            {
                p.Add(new XElement(W + "r",
                    new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "begin"), new XAttribute(W + "dirty", "true"))));
                p.Add(new XElement(W + "r",
                    new XElement(W + "instrText", new XAttribute(XNamespace.Xml + "space", "preserve"), talimat)));
                p.Add(new XElement(W + "r",
                    new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "separate"))));
            }

            p.Add(new XElement(W + "r",
                new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), dugum)));

            if (i == temiz.Count - 1)
            {
                p.Add(new XElement(W + "r",
                    new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "end"))));
            }
            paragraflar.Add(p);
        }
        return paragraflar;
    }

    /// <summary>
    /// A paragraph of 1 to 60 characters counts when it is Heading1 or Heading2, or when its text
    /// is unchanged by upper-casing. Its upper-cased text must also contain "KAYNA" or "REFERENCE",
    /// so both "KAYNAKÇA" and a Heading1 "References" match.
    /// </summary>
    private static bool KaynakBolumuVar(XElement govde)
    {
        return govde.Elements(W + "p").Any(p =>
        {
            var m = Metin(p).Trim();
            if (m.Length == 0 || m.Length > 60)
            {
                return false;
            }
            var bas = m.ToUpperInvariant();
            var stil = StilAdi(p);
            return (stil == "Heading1" || stil == "Heading2" || bas == m)
                && (bas.Contains("KAYNA") || bas.Contains("References") || bas.Contains("REFERENCE"));
        });
    }

    /// <summary>
    /// Reads the leading digits of each Heading1 in document order and keeps the last match, not
    /// the largest; returns 0 when none is numbered.
    /// </summary>
    private static int SonBaslikNo(XElement govde)
    {
        var en = 0;
        foreach (var p in govde.Elements(W + "p").Where(p => StilAdi(p) == "Heading1"))
        {
            var m = Regex.Match(Metin(p).Trim(), @"^(\d+)");
            if (m.Success)
            {
                en = int.Parse(m.Groups[1].Value);
            }
        }
        return en;
    }

    /// <summary>
    /// Returns false when the package has no styles part; otherwise it checks for a style whose
    /// styleId equals the given id.
    /// </summary>
    private static bool StilVarMi(XDocument belge, ZipArchive zip, string stilId)
    {
        var giris = zip.GetEntry("word/styles.xml");
        if (giris is null)
        {
            return false;
        }
        using var akis = giris.Open();
        var styles = XDocument.Load(akis);
        return styles.Descendants(W + "style")
            .Any(e => (string?)e.Attribute(W + "styleId") == stilId);
    }

    private static XElement KaynakBasligi(string metin, bool heading1Var)
    {
        var pPr = new XElement(W + "pPr");
        if (heading1Var)
        {
            pPr.Add(new XElement(W + "pStyle", new XAttribute(W + "val", "Heading1")));
        }
        pPr.Add(new XElement(W + "keepNext"));
        pPr.Add(new XElement(W + "spacing", new XAttribute(W + "before", "360"), new XAttribute(W + "after", "240")));
        var calisma = new XElement(W + "r");
        if (!heading1Var)
        {
            calisma.Add(new XElement(W + "rPr",
                new XElement(W + "b"),
                new XElement(W + "sz", new XAttribute(W + "val", "28"))));
        }
        calisma.Add(new XElement(W + "t", metin));
        return new XElement(W + "p", pPr, calisma);
    }

    /// <summary>
    /// A 360-twip hanging indent lines up wrapped lines with the text after the "[n]" label.
    /// Outline level 9 marks the line as body text rather than an outline heading.
    /// </summary>
    private static XElement KaynakSatiri(string metin)
    {
        return new XElement(W + "p",
            new XElement(W + "pPr",
                new XElement(W + "spacing", new XAttribute(W + "after", "60")),
                new XElement(W + "ind", new XAttribute(W + "left", "360"), new XAttribute(W + "hanging", "360")),
                new XElement(W + "outlineLvl", new XAttribute(W + "val", "9"))),
            new XElement(W + "r",
                new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin)));
    }

    private static void Yaz(ZipArchive zip, string ad, XDocument x)
    {
        // The old entry is removed and a fresh one is created, so no bytes of the previous content
        // remain. The XML is saved as UTF-8 without a byte order mark.
        zip.GetEntry(ad)?.Delete();
        using var cikis = zip.CreateEntry(ad, CompressionLevel.Optimal).Open();
        using var yazici = XmlWriter.Create(cikis, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) });
        x.Save(yazici);
    }
}
