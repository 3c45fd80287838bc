/*
 * Removes the parts of a WordprocessingML report body that the caller excludes, editing the
 * XDocument in place. Uygula maps template heading text to section ids and finds the matching
 * top-level paragraphs. It then deletes marked tables and drawing frames together with their
 * neighbouring caption, note and spacer paragraphs, and after that deletes whole sections.
 * Headings whose sections lost a table or drawing are tracked, so that optional sections left
 * empty can be dropped too. If anything was removed, heading numbers and caption numbers are
 * rewritten through AraligiDegistir, which edits text that is split across runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Perde-duvar raporu seçmeli çıktı. Kullanıcının hariç tuttuğu öğeler rapordan
/// çıkarılır. Seçim: 1) bölüm kimliği; 2) tablo kimliği t:&lt;id&gt; (|*id_
/// işaretli tablo); 3) çizim kimliği g:&lt;id&gt; (|#d_gorsel_&lt;id&gt;| çerçevesi).
/// Şablonda bulunamayan bölüm için uyarı döner. Bir şey çıkarıldığında başlık
/// numaraları ile "Tablo N"/"Şekil N" numaraları yeniden sayılır; boş seçimde
/// belge aynen kalır.
/// </summary>
public static class RetainingRaporBudama
{
    /// <summary>
    /// Every element lookup is qualified with this namespace, so elements in any other namespace
    /// are never matched.
    /// </summary>
    private static readonly XNamespace W =
        "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// Joins every w:t descendant in document order, so text split over several runs is compared as
    /// one string; tables are read the same way as paragraphs.
    /// </summary>
    private static string Metin(XElement p) =>
        string.Concat(p.Descendants(W + "t").Select(x => x.Value));

    /// <summary>Boş biçimlendirme paragrafı (metin/çizim/satır sonu/bölüm özelliği yok).</summary>
    private static bool BosParagraf(XElement e) =>
        e != null && e.Name == W + "p" && Metin(e).Trim().Length == 0
        && !e.Descendants(W + "drawing").Any() && !e.Descendants(W + "br").Any()
        && !e.Descendants(W + "sectPr").Any();

    /// <param name="tip">null iken BİRLEŞİK rapor; aksi halde ilgili yapı
    /// tipinin TEK-HESAP raporu.</param>
    public static IReadOnlyList<string> Uygula(
        XDocument doc, IReadOnlyCollection<string> haric,
        RetainingWallType? tip)
    {
        bool birlesik = tip == null;
        var uyari = new List<string>();
        // An empty or null selection returns before the document is touched, and no warnings are
        // produced.
        if (haric == null || haric.Count == 0) return uyari;

        var body = doc.Root?.Element(W + "body");
        if (body == null) return uyari;
        // Ordinal set: repeated ids collapse and matching is case-sensitive.
        var sec = new HashSet<string>(haric, StringComparer.Ordinal);
        // Rapor bölümleri: tek-hesap raporunda tüm şablon, birleşik raporda
        // birleşik bölümler
        var dilim = birlesik
            ? (IReadOnlyList<RaporBolum>)RetainingRaporSablon.BirlesikBolumler()
            : RetainingRaporSablon.TumBolumler();

        // Rapor başlık metni → bölüm kimliği
        var baslikKimlik = new Dictionary<string, string>(StringComparer.Ordinal);
        // TryAdd keeps the first id when two template sections share the same heading text.
        foreach (var b in dilim)
            baslikKimlik.TryAdd(b.Baslik, birlesik
                ? RetainingRaporBolumKatalogu.BirlesikKimligi(b)
                : RetainingRaporBolumKatalogu.BolumKimligi(b));

        // Only direct body children whose trimmed text exactly equals a template heading count as
        // headings, in document order; headings inside tables are not matched.
        var basliklar = body.Elements(W + "p")
            .Select(p => (p, metin: Metin(p).Trim()))
            .Where(x => baslikKimlik.ContainsKey(x.metin))
            .Select(x => (p: x.p, ad: x.metin, id: baslikKimlik[x.metin]))
            .ToList();
        // Captured before any removal so that renumbering can compare against the original
        // numbering.
        var basliklarMetin = basliklar.Select(b => b.ad).ToList();
        // Used to keep caption removal from taking a heading and to mark where a section's content
        // ends.
        var baslikP = new HashSet<XElement>(basliklar.Select(b => b.p));

        bool degisti = false;
        // Headings of sections that lost a table or drawing but were not themselves selected.
        var kurcalanan = new HashSet<XElement>();

        // A) tablolar (|*id_ ile işaretli gövde tabloları; tablo başlığı, onun
        //    üstündeki boş paragraf ve tablo altı |?id| notu da çıkarılır)
        foreach (var isteklendi in sec.Where(x => x.StartsWith("t:", StringComparison.Ordinal)))
        {
            // For example "t:abc" gives id "abc" and the marker "|*abc_", which is searched
            // anywhere in the table's text.
            string id = isteklendi["t:".Length..];
            string isaret = "|*" + id + "_";
            // The list is a snapshot, so removing elements does not disturb the enumeration.
            foreach (var tbl in body.Elements(W + "tbl").Where(t => Metin(t).Contains(isaret, StringComparison.Ordinal)).ToList())
            {
                // The owning heading is found while the table is still in the tree, because the
                // document-order comparison needs it attached.
                var dahil = OncekiBaslik(tbl);
                var kaldirilacaklar = new List<XElement> { tbl };
                var onceki = tbl.ElementsBeforeSelf().LastOrDefault();
                // The caption must be the immediately preceding sibling, start with "Tablo" and
                // not be a section heading.
                if (onceki?.Name == W + "p" && Metin(onceki).TrimStart().StartsWith("Tablo", StringComparison.Ordinal) && !baslikP.Contains(onceki))
                {
                    kaldirilacaklar.Add(onceki);
                    // Tablo başlığının üstündeki biçimlendirme paragrafı
                    var pre = onceki.ElementsBeforeSelf().LastOrDefault();
                    if (BosParagraf(pre)) kaldirilacaklar.Add(pre);
                }
                var sonraki = tbl.ElementsAfterSelf().FirstOrDefault();
                // The note is taken only from the sibling directly after the table whose text
                // starts with "|?id|".
                if (sonraki?.Name == W + "p" && Metin(sonraki).TrimStart().StartsWith("|?" + id + "|", StringComparison.Ordinal))
                    kaldirilacaklar.Add(sonraki);
                foreach (var x in kaldirilacaklar) x.Remove();
                if (dahil != null) kurcalanan.Add(dahil);
                degisti = true;
            }
        }

        // B) çizimler (çerçeve paragrafı |#d_gorsel_<kimlik>|; ardındaki "Şekil"
        //    açıklaması ve üstündeki boş paragraf da çıkarılır)
        foreach (var isteklendi in sec.Where(x => x.StartsWith("g:", StringComparison.Ordinal)))
        {
            // For example "g:x" gives "|#d_gorsel_x|"; the paragraph's trimmed text must equal it
            // exactly.
            string cerceve = "|#d_gorsel_" + isteklendi["g:".Length..] + "|";
            foreach (var p in body.Elements(W + "p").Where(p => Metin(p).Trim() == cerceve).ToList())
            {
                var dahil = OncekiBaslik(p);
                var kaldirilacaklar = new List<XElement> { p };
                var sonraki = p.ElementsAfterSelf().FirstOrDefault();
                // For drawings the "Şekil" caption follows the frame, unlike table captions, which
                // precede the table.
                if (sonraki?.Name == W + "p" && Metin(sonraki).TrimStart().StartsWith("Şekil", StringComparison.Ordinal) && !baslikP.Contains(sonraki))
                    kaldirilacaklar.Add(sonraki);
                var onceki = p.ElementsBeforeSelf().LastOrDefault();
                if (BosParagraf(onceki)) kaldirilacaklar.Add(onceki);
                foreach (var x in kaldirilacaklar) x.Remove();
                if (dahil != null) kurcalanan.Add(dahil);
                degisti = true;
            }
        }

        // C) bölümler: seçilen bölüm başlığıyla birlikte bir sonraki başlığa
        //    kadar çıkarılır. Seçilmemiş ama tablo/çizimi çıkarılmış, zorunlu
        //    olmayan bölümde tablo ya da çizim kalmadıysa o da çıkarılır.
        var bolumIdleri = new HashSet<string>(
            basliklar.Select(b => b.id), StringComparer.Ordinal);
        // Runs after steps A and B so that kurcalanan is complete.
        foreach (var (p, _, id) in basliklar)
        {
            // Content is collected before any removal; a heading followed directly by another
            // heading has empty content.
            var icerik = BaslikIcerigi(p);
            bool kaldir = sec.Contains(id);
            // Required sections are kept unless selected. For a touched one, empty content or
            // content without tables, drawings or frame markers makes Any false and the section is
            // removed.
            if (!kaldir && kurcalanan.Contains(p) && !RetainingRaporBolumKatalogu.Zorunlu(id))
                kaldir = !icerik.Any(e => e.Name == W + "tbl"
                    || e.DescendantsAndSelf(W + "drawing").Any()
                    || Metin(e).Contains("|#d_gorsel_", StringComparison.Ordinal));
            if (!kaldir) continue;
            foreach (var e in icerik) e.Remove();
            p.Remove();
            degisti = true;
        }

        // D) seçilen ama raporda bulunamayan bölümler için uyarı
        foreach (var id in sec.Where(x =>
            !x.StartsWith("t:", StringComparison.Ordinal)
            && !x.StartsWith("g:", StringComparison.Ordinal)
            && !bolumIdleri.Contains(x)))
        {
            // The id is looked up in the combined template or in the per-type template; ids
            // unknown there produce no warning at all.
            var bolum = (birlesik ? (IEnumerable<RaporBolum>)dilim : RetainingRaporSablon.Bolumler(tip!.Value))
                .FirstOrDefault(x => (birlesik
                    ? RetainingRaporBolumKatalogu.BirlesikKimligi(x)
                    : RetainingRaporBolumKatalogu.BolumKimligi(x)) == id);
            if (bolum != null)
                uyari.Add(OrtakDil.K("Seçmeli rapor: \"{0}\" bölümü şablonda bulunamadı; rapordan çıkarılamadı.",
                    OrtakDil.Metin(bolum.Baslik)));
        }

        // When nothing was removed, numbering is left as it was, although warnings may still be
        // returned.
        if (!degisti) return uyari;

        // E) başlık numaraları kalan başlıklara göre yeniden sayılır
        var kalan = basliklar.Where(b => b.p.Parent != null).Select(b => b.p).ToList();
        // Only headings still attached to the body are renumbered.
        BaslikNumaralari(kalan, basliklarMetin);

        // F) "Tablo N"/"Şekil N" numaraları belgedeki sıraya göre, her cins
        //    için ayrı sayaçla yeniden verilir.
        var adSayac = new Dictionary<string, int>(StringComparer.Ordinal)
            { ["Tablo"] = 0, ["Şekil"] = 0 };
        // Captions are numbered consecutively per kind in body order; Tablo 1, Tablo 3 and Şekil 2
        // become Tablo 1, Tablo 2 and Şekil 1.
        foreach (var p in body.Elements(W + "p").ToList())
        {
            string m = Metin(p).TrimStart();
            var ad = _adNo.Match(m);
            if (ad.Success)
            {
                string cins = ad.Groups[1].Value;
                string yeni = (++adSayac[cins]).ToString(CultureInfo.InvariantCulture);
                if (ad.Groups[2].Value != yeni)
                {
                    // The match index refers to the left-trimmed text, so the length of the
                    // leading whitespace is added to get the offset in the full text.
                    int bas = Metin(p).Length - Metin(p).TrimStart().Length + ad.Groups[2].Index;
                    AraligiDegistir(p, bas, ad.Groups[2].Length, yeni);
                }
            }
        }

        return uyari;

        // Collects the following siblings up to a sectPr or the next recognised heading;
        // heading-like paragraphs that are not in the template do not stop it.
        List<XElement> BaslikIcerigi(XElement baslik)
        {
            var a = new List<XElement>(); // sectPr ya da sonraki başlıkta durulur
            for (var e = baslik.ElementsAfterSelf().FirstOrDefault(); e != null;
                e = e.ElementsAfterSelf().FirstOrDefault())
            {
                if (e.Name == W + "sectPr" || baslikP.Contains(e)) break;
                a.Add(e);
            }
            return a;
        }

        // Returns the last attached heading before e, or null when no heading precedes it. Because
        // basliklar is in document order, the loop stops at the first heading after e.
        XElement OncekiBaslik(XElement e)
        {
            XElement son = null;
            foreach (var (b, _, _) in basliklar)
            {
                if (b.Parent == null) continue;
                if (!b.IsBefore(e)) break;
                son = b;
            }
            return son;
        }
    }

    /// <summary>
    /// Main numbers drop by the count of removed main numbers below them: with sections 1–5 and 3
    /// removed, 4 becomes 3 and 5 becomes 4.
    /// </summary>
    private static void BaslikNumaralari(List<XElement> kalan, List<string> ilkBasliklar)
    {
        // ilk rapordaki tüm başlık numaraları ve kalan başlıkların numaraları
        var hepsi = ilkBasliklar.Select(BaslikNumarasi).Where(n => n.HasValue).Select(n => n!.Value).ToList();
        var kalanBas = kalan.Select(p => BaslikNumarasi(Metin(p).Trim())).Where(n => n.HasValue).Select(n => n!.Value).ToList();
        var anaBas = hepsi.Select(n => n.ana).Distinct().ToList();
        var kalanAna = kalanBas.Select(n => n.ana).ToHashSet();
        // A main number counts as removed when no remaining heading carries it.
        var kaldirilanAna = anaBas.Where(a => !kalanAna.Contains(a)).ToList();

        foreach (var p in kalan)
        {
            string m = Metin(p);
            int bas = m.Length - m.TrimStart().Length;
            var g = _baslikNo.Match(m.TrimStart());
            if (!g.Success) continue;
            int ana = int.Parse(g.Groups[1].Value, CultureInfo.InvariantCulture);
            int anaNo = ana - kaldirilanAna.Count(a => a < ana);
            string alt = g.Groups[2].Success ? g.Groups[2].Value : null;
            // Letter sub-numbers such as "2.A" fail to parse and are kept as they are.
            if (alt != null && int.TryParse(alt, NumberStyles.None, CultureInfo.InvariantCulture, out int rut))
            {
                // Removed sub-numbers are counted under the original main number: with 2.1–2.4 and
                // 2.2 removed, 2.3 becomes 2.2.
                var atlanan = hepsi.Where(n => n.ana == ana && n.alt != null && int.TryParse(n.alt, out _)).Select(n => int.Parse(n.alt!, CultureInfo.InvariantCulture)).Distinct();
                var kalanAlt = kalanBas.Where(n => n.ana == ana && n.alt != null && int.TryParse(n.alt, out _)).Select(n => int.Parse(n.alt!, CultureInfo.InvariantCulture)).ToHashSet();
                alt = (rut - atlanan.Count(a => a < rut && !kalanAlt.Contains(a))).ToString(CultureInfo.InvariantCulture);
            }
            // A heading without a sub-number has a null alt, which concatenates to nothing, giving
            // for example "3.".
            string yeni = anaNo.ToString(CultureInfo.InvariantCulture) + "." + alt;
            if (yeni != g.Value) AraligiDegistir(p, bas, g.Length, yeni);
        }
    }

    // Verilen paragrafın metninde [bas, bas+uzunluk) aralığını yeni metinle
    // değiştirir; değişen parçalara xml:space="preserve" verilir.
    internal static void AraligiDegistir(XElement p, int bas, int uzunluk, string yeni)
    {
        // Each w:t is mapped to its span of the joined text. The first overlapping run receives
        // the new text, and later overlapping runs only lose their share. With runs "Tablo 1" and
        // "2 —", replacing "12" with "3" leaves "Tablo 3" and " —". A range beyond the text
        // changes nothing.
        var runs = p.Descendants(W + "t").ToList();
        int pos = 0;
        bool degistirildi = false;
        foreach (var t in runs)
        {
            string v = t.Value;
            int s = pos, e = pos + v.Length;
            pos = e;
            int x1 = Math.Max(bas, s), x2 = Math.Min(bas + uzunluk, e);
            if (x1 >= x2) continue;
            string son = v.Substring(0, x1 - s) + (degistirildi ? "" : yeni) + v.Substring(x2 - s);
            degistirildi = true;
            t.Value = son;
            // Without preserve, leading or trailing spaces in the edited run could be dropped.
            t.SetAttributeValue(XNamespace.Xml + "space", "preserve");
        }
    }

    // Başlık numarası: "X." ya da "X.Y" (Y sayı ya da büyük harf)
    private static readonly Regex _baslikNo =
        new(@"^(\d+)\.(?:(\d+|[A-Z])(?=\s))?", RegexOptions.CultureInvariant);

    // "Tablo N —" / "Şekil N —" açıklama numarası
    private static readonly Regex _adNo =
        new(@"^(Tablo|Şekil)\s+(\d+)(?=\s*—)", RegexOptions.CultureInvariant);

    /// <summary>
    /// "3. Foo" gives (3, null) and "2.A Foo" gives (2, "A"). "2.10x" gives (2, null), because the
    /// sub-number must be followed by whitespace.
    /// </summary>
    internal static (int ana, string alt)? BaslikNumarasi(string s)
    {
        var m = _baslikNo.Match(s);
        return m.Success ? (int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
            m.Groups[2].Success ? m.Groups[2].Value : null) : null;
    }
}
