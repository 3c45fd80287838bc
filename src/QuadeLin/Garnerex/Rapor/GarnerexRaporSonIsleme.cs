/*
 * Rewrites a .docx package in place by reading word/document.xml from the zip, renumbering heading
 * paragraphs and cached SEQ field results with regular expressions over the raw XML, and writing
 * the part back. It then reopens that part to insert a table-of-contents field when none is
 * present. Uygula runs these steps in a fixed order: headings, then SEQ results, then the TOC,
 * which reads the part the earlier steps wrote. The two public transforms take and return a
 * string, so they also work on XML outside a package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// OOXML seviyesinde son isleme:
///  - basliklara bolum/alt bolum numarasi (metindeki el ile yazilmis numara yerine);
///  - etiket basina SEQ onbellek numaralarinin yeniden sayilmasi;
///  - belgede yoksa icindekiler (TOC) alani eklenmesi.
/// </summary>
public static class GarnerexRaporSonIsleme
{
    private const string aas = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// Separator written after each counter, so level 1 numbers look like "3." and deeper levels
    /// like "3.2.".
    /// </summary>
    private const string Yer = ".";

    /// <summary>
    /// Update mode writes changes when the archive is disposed at the end of this method. A package
    /// without word/document.xml is left untouched, and no TOC is added.
    /// </summary>
    public static void Uygula(string docxYolu)
    {
        using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
        var docEntry = zip.GetEntry("word/document.xml");
        if (docEntry is null)
            return;

        string xml;
        // The whole part is read as UTF-8 text, and every later step edits this string rather than
        // an XML tree.
        using (var sr = new StreamReader(docEntry.Open(), Encoding.UTF8))
            xml = sr.ReadToEnd();

        xml = SeqOnbellegi(BaslikNumaralari(xml));

        // CreateEntry adds a new entry even when the name already exists, so deleting first keeps
        // a single word/document.xml.
        docEntry.Delete();
        YaziYaz(zip, "word/document.xml", xml);

        // Runs after the renumbered part is written, so the TOC check sees that XML.
        IcindekilerEkle(zip);
    }

    // ---- Gercek otomatik basilik numaralari ------------------------------

    private static readonly Regex BaslikParagrafi = new(
        @"<w:p\b[^>]*>(?:(?!</w:p>).)*?</w:p>",
        RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Captures the digits after the Baslik style id as the heading level. Only "1" is a chapter,
    /// and every other level counts as a subsection.
    /// </summary>
    private static readonly Regex BaslikStiliR = new(
        @"<w:pStyle\s+w:val=""Baslik(\d+)""",
        RegexOptions.Compiled);

    /// <summary>
    /// Matches the first run containing a w:t and captures the markup before the text, the text,
    /// and the closing tag. Only this first text run is renumbered.
    /// </summary>
    private static readonly Regex NumaraliSablon = new(
        @"(<w:r>(?:(?!<w:t\b).)*?<w:t(?:\s[^>]*)?>)([^<]*)(</w:t>)",
        RegexOptions.Compiled);

    /// <summary>
    /// Chapter prefix: optional whitespace, one integer, an optional dot, then required whitespace,
    /// e.g. " 7. Intro".
    /// </summary>
    private static readonly Regex Tokleme = new(
        @"^(\s*)\d+\.?(\s+)",
        RegexOptions.Compiled);

    /// <summary>
    /// Subsection prefix needs at least two dot-separated integers, e.g. "4.12 " or "4.12.3. ". A
    /// bare "4 " does not match.
    /// </summary>
    private static readonly Regex Token = new(
        @"^(\s*)\d+(?:\.\d+)+\.?(\s+)",
        RegexOptions.Compiled);

    /// <summary>
    /// Baslik paragraflarindaki el ile yazilmis numarayi bolum (duzey 1) ve
    /// alt bolum (diger duzeyler) sayaclarindan uretilen numarayla degistirir.
    /// Numarasiz bir birinci duzey baslik, sonraki alt basliklarin
    /// numaralanmasini durdurur.
    /// </summary>
    public static string BaslikNumaralari(string xml)
    {
        // gen counts chapters, chap counts subsections in the current chapter, and inSpecial tells
        // whether the last level 1 heading was numbered. The delegate captures them, and
        // Regex.Replace visits paragraphs in document order.
        int gen = 0, chap = 0;
        bool inSpecial = false;
        return BaslikParagrafi.Replace(xml, delegate (Match pm)
        {
            string p = pm.Value;
            // Paragraphs without a Baslik style or without a text run come back unchanged and
            // leave the counters alone.
            var stil = BaslikStiliR.Match(p);
            if (!stil.Success)
                return p;
            var sablon = NumaraliSablon.Match(p);
            if (!sablon.Success)
                return p;

            string txt = sablon.Groups[2].Value;
            string numTxt;
            if (stil.Groups[1].Value == "1")
            {
                var toc = Tokleme.Match(txt);
                if (!toc.Success)
                {
                    // gen and chap are kept here; only the next numbered chapter resets chap.
                    inSpecial = false;
                    return p;
                }
                gen++;
                chap = 0;
                inSpecial = true;
                // For the third numbered chapter, " 7. Intro" becomes " 3. Intro": the whitespace
                // groups are kept and the old number is dropped.
                numTxt = toc.Groups[1].Value + gen + Yer + toc.Groups[2].Value +
                    txt.Substring(toc.Length);
            }
            else
            {
                var bas = Token.Match(txt);
                // Subsections before any numbered chapter, or after an unnumbered one, keep their
                // text and do not advance chap.
                if (!bas.Success || !inSpecial)
                    return p;
                chap++;
                // The second subsection of chapter 3, "1.5 Scope", becomes "3.2. Scope". All
                // deeper levels share chap, so they all get two-part numbers.
                numTxt = bas.Groups[1].Value + gen + Yer + chap + Yer + bas.Groups[2].Value +
                    txt.Substring(bas.Length);
            }
            // Rebuilds the paragraph from the text before the match, the captured markup around
            // the new text, and the rest, so no other XML changes.
            return p.Substring(0, sablon.Index) +
                sablon.Groups[1].Value + numTxt +
                sablon.Groups[3].Value +
                p.Substring(sablon.Index + sablon.Length);
        });
    }

    // ---- Gercek SEQ alanlari (klasik fldChar) -----------------------------

    private static readonly Regex SeqOlasi = new(
        @"(<w:instrText(?:\s[^>]*)?>\s*SEQ\s+)([^\s<\\]+)([^<]*</w:instrText>(?:(?!</w:p>).)*?<w:fldChar\s+w:fldCharType=""separate""[^>]*>(?:(?!</w:p>|<w:fldChar\b).)*?<w:t(?:\s[^>]*)?>)(\s*\d+)(</w:t>)",
        RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Group 4 holds one run of digits, so this replaces exactly that number and keeps the
    /// whitespace around it.
    /// </summary>
    private const string Deyim = @"(\s*)\d+(\s*)";

    /// <summary>
    /// Her etiket icin gorulme sirasini sayar ve onbellekteki numarayi bu
    /// sira numarasiyla degistirir.
    /// </summary>
    public static string SeqOnbellegi(string xml)
    {
        // Maps each label to how many of its fields have been seen so far.
        var son = new Dictionary<string, int>(
            StringComparer.Ordinal);
        // The SEQ field identifier is the label, and each cached result is counted per label in order. "Tablo 5",
        // "Sekil 8", "Tablo 9" become "Tablo 1", "Sekil 1", "Tablo 2". Labels compare ordinally,
        // so case matters.
        return SeqOlasi.Replace(xml, delegate (Match m)
            {
                string etiket = m.Groups[2].Value;
                int n;
                // The count is incremented before the replacement, so a label's first field gets
                // 1.
                son[etiket] = son.TryGetValue(etiket, out n)
                    ? n + 1
                    : 1;
                // The two-second timeout bounds this inner replacement. If it is hit, a
                // RegexMatchTimeoutException leaves Uygula.
                string yeni = Regex.Replace(
                    m.Groups[4].Value,
                    Deyim,
                    sm => sm.Groups[1].Value + son[etiket] + sm.Groups[2].Value,
                    RegexOptions.None,
                    TimeSpan.FromSeconds(2));
                // Groups 1–3 and 5 are copied as they are, so only the cached number after the
                // separate fldChar changes.
                return m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value + yeni +
                    m.Groups[5].Value;
            });
    }

    // ---- Word TOC alanı --------------------

    private static void IcindekilerEkle(ZipArchive zip)
    {
        var ent = zip.GetEntry("word/document.xml");
        if (ent is not null)
        {
            string xml;
            using (var sr = new StreamReader(ent.Open(), Encoding.UTF8))
                xml = sr.ReadToEnd();
            // The text TOC appearing anywhere in the part, not only in a field instruction, counts
            // as an existing table of contents and skips insertion.
            if (xml.Contains("TOC", StringComparison.Ordinal))
                return;
            // The field goes right after the w:body start tag. A part without w:body
            // gets none.
            int sbP = xml.IndexOf(
                "<w:body", StringComparison.Ordinal);
            int kapPos = sbP < 0
                ? -1
                : xml.IndexOf('>', sbP);
            if (kapPos < 0)
                return;
            string ekle =
                @"<w:p><w:pPr><w:pStyle w:val=""TOCHeading"" /><w:bidi" +
                @" w:val=""0"" /></w:pPr><w:r><w:t xml:space=""prese" +
                @"rve"">İçindekiler</w:t></w:r></w:p><w:p><w:r><w:fl" +
                @"dChar w:fldCharType=""begin"" /><w:instrText xml:sp" +
                @"ace=""preserve"">TOC \h \z \u</w:instrText></w:r><" +
                @"w:r><w:fldChar w:fldCharType=""separate"" /></w:r>" +
                @"<w:r><w:t>TÜM İÇİNDEKİLER'i açınca göremeyiniz: F" +
                @"9’a basınız.</w:t></w:r><w:r><w:fldChar w:fldCharTy" +
                @"pe=""end"" /></w:r></w:p>";
            // Splices the new paragraphs in just after the '>' at kapPos, which ends the w:body
            // start tag, so they become the first content of the body.
            string akis = xml.Substring(0, kapPos + 1);
            akis += ekle;
            akis += xml.Substring(
                kapPos + 1,
                xml.Length - (kapPos + 1));
            ent.Delete();
            YaziYaz(
                zip,
                "word/document.xml",
                akis);
            return;
        }

        YaziYaz(zip, "word/document.xml", "");

        var turEnt = zip.GetEntry("");
        if (turEnt is not null)
        {
            string turXml;
            using (var sr = new StreamReader(turEnt.Open(), Encoding.UTF8))
                turXml = sr.ReadToEnd();
            if (!turXml.Contains("", StringComparison.Ordinal))
            {
                turXml = turXml.Replace("", "");
                turEnt.Delete();
                YaziYaz(zip, "", turXml);
            }
        }

        var iliskiEnt = zip.GetEntry("");
        if (iliskiEnt is not null)
        {
            string iliskiXml;
            using (var sr = new StreamReader(iliskiEnt.Open(), Encoding.UTF8))
                iliskiXml = sr.ReadToEnd();
            if (!iliskiXml.Contains("", StringComparison.Ordinal))
            {
                iliskiXml = iliskiXml.Replace("", "");
                iliskiEnt.Delete();
                YaziYaz(zip, "", iliskiXml);
            }
        }
    }

    /// <summary>
    /// Creates a new entry and writes UTF-8 without a byte order mark. Disposing the writer closes
    /// the entry stream.
    /// </summary>
    private static void YaziYaz(ZipArchive zip, string ad, string icerik)
    {
        using var sw = new StreamWriter(zip.CreateEntry(ad).Open(), new UTF8Encoding(false));
        sw.Write(icerik);
    }
}
