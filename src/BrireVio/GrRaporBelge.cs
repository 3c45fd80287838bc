/*
 * Edits the body XML of a Word report with LINQ to XML, where W is the WordprocessingML namespace
 * and M is the Office math namespace. TumMetin flattens a paragraph's w:t and m:t text and is the
 * matching key for both edits. RdDenklemleri finds paragraphs that start with one of four fixed rd
 * prefixes. It inserts the method's new rd lines as paragraphs before the first match, reusing
 * that paragraph's properties, and then removes the old ones. AniOturmaHParagrafi locates a fixed
 * heading paragraph and adds the given text after it, or after a nearby "olarak hesaplanmıştır"
 * line.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace BrireVio;

/// <summary>
/// Rapor belgesinin gövdesinde (word/document.xml) iki düzenleme yapar:
/// 1) Eski rd denklemlerini taşıyan paragrafları seçilen yöntemin rd satırlarıyla değiştirir.
/// 2) Oturma paragrafının ardına verilen toplam oturma metnini ekler.
/// </summary>
internal static class GrRaporBelge
{
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace M = "http://schemas.openxmlformats.org/officeDocument/2006/math";

    /// <summary>
    /// Text is concatenated with no separator, so wording split across runs or math elements still
    /// matches as one string.
    /// </summary>
    public static string TumMetin(XElement p) =>
        string.Concat(p.Descendants().Where(e => e.Name == W + "t" || e.Name == M + "t").Select(e => e.Value));

    /// <summary>Eski rd denklemlerinden biriyle başlayan paragraf.</summary>
    private static bool LiaoWhitmanSatiri(XElement p)
    {
        // Spaces are stripped, so "rd = 1.0 - ..." also matches the compact prefixes.
        string metin = TumMetin(p).Replace(" ", "");
        return metin.StartsWith("rd=1.0-0.00765z", StringComparison.Ordinal)
               || metin.StartsWith("rd=1.174-0.0267z", StringComparison.Ordinal)
               || metin.StartsWith("rd=0.744-0.008z", StringComparison.Ordinal)
               || metin.StartsWith("rd=0.50;z", StringComparison.Ordinal);
    }

    /// <summary>
    /// Yöntemin rd'si için belgeye yazılacak denklem satırları; yöntemin kendi satırı yoksa boş liste.
    /// </summary>
    public static IReadOnlyList<string> RdSatirlari(string yontem)
    {
        // The first matching branch wins, so the TBDY check takes precedence over BI2014.
        if (AnalysisMath.UsesTbdyRd(yontem))
            return new[] { "rd = 1 − 0,015·z   (TBDY 2018, z: zemin yüzeyinden derinlik, m)" };
        if (string.Equals(yontem, "BI2014", StringComparison.OrdinalIgnoreCase))
            return new[]
            {
                "rd = exp[α(z) + β(z)·M]   (Idriss 1999; Boulanger ve Idriss 2014)",
                "α(z) = −1,012 − 1,126·sin(z/11,73 + 5,133) ;  β(z) = 0,106 + 0,118·sin(z/11,28 + 5,142)",
            };
        return Array.Empty<string>();
    }

    public static int RdDenklemleri(XElement govde, string yontem)
    {
        IReadOnlyList<string> satirlar = RdSatirlari(yontem);
        // With no lines for the method the body is left untouched and the old equations stay.
        if (satirlar.Count == 0)
            return 0;
        List<XElement> hedef = govde.Descendants(W + "p").Where(LiaoWhitmanSatiri).ToList();
        if (hedef.Count == 0)
            return 0;
        XElement ilk = hedef[0];
        // The new XElement(pPr) constructor makes a deep copy, so each inserted paragraph keeps
        // the old first paragraph's formatting without sharing its node.
        XElement? pPr = ilk.Element(W + "pPr");
        foreach (string satir in satirlar)
        {
            var p = new XElement(W + "p",
                pPr == null ? null : new XElement(pPr),
                new XElement(W + "r",
                    new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), satir)));
            // Inserting before the same anchor keeps order: for lines A and B the result is A, B,
            // then the old paragraph.
            ilk.AddBeforeSelf(p);
        }
        // hedef was materialized with ToList before any change, so removing nodes does not disturb
        // this loop.
        foreach (XElement p in hedef)
        {
            XElement? sonrasi = p.ElementsAfterSelf(W + "p").FirstOrDefault();
            // Son denklem dışında, denklem paragrafının ardından gelen boş satırı da sil.
            if (sonrasi != null && !ReferenceEquals(p, hedef[^1])
                && TumMetin(sonrasi).Trim().Length == 0
                && !sonrasi.Descendants(W + "drawing").Any())
                sonrasi.Remove();
            p.Remove();
        }
        // Returns the number of old paragraphs removed, not the number of lines inserted.
        return hedef.Count;
    }

    /// <summary>
    /// Beklenen yapısal oturma paragrafının (varsa "olarak hesaplanmıştır" satırının) ardına verilen metni ekler.
    /// </summary>
    public static bool AniOturmaHParagrafi(XElement govde, string metin)
    {
        // Blank text adds nothing and returns false.
        if (string.IsNullOrWhiteSpace(metin))
            return false;
        List<XElement> liste = govde.Descendants(W + "p").ToList();
        // The heading must match exactly after trimming, using an ordinal comparison.
        int k = liste.FindIndex(p => TumMetin(p).Trim()
            .Equals("Tüm bu veriler ışığında temel ortasında beklenen yapısal oturma;", StringComparison.Ordinal));
        if (k < 0)
            return false;
        XElement son = liste[k];
        // Checks at most the three paragraphs after the heading: for k=10 these are indices 11 to
        // 13. If none contains the phrase, the heading itself is the anchor.
        for (int i = k + 1; i < Math.Min(liste.Count, k + 4); i++)
        {
            if (TumMetin(liste[i]).Contains("olarak hesaplanmıştır", StringComparison.Ordinal))
            {
                son = liste[i];
                break;
            }
        }
        // Formatting is copied from the heading paragraph, even when the anchor is the later line.
        XElement? pPr = liste[k].Element(W + "pPr");
        son.AddAfterSelf(new XElement(W + "p",
            pPr == null ? null : new XElement(pPr),
            new XElement(W + "r",
                new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin.Trim()))));
        // Each call adds one paragraph, so calling it twice inserts the text twice.
        return true;
    }
}
