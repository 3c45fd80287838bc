/*
 * Builds section-based report .docx files by editing word/document.xml inside the zip package with
 * LINQ to XML. KabukKur copies a master template and rebuilds its body from a cover, the chapters
 * found by heading search and the final section properties, shifting heading levels so the result
 * starts at level 1. CptEkiEkle appends chapters taken from a second template to an existing
 * report, Doldur replaces |token| placeholders in all word/ XML parts, and Tokenlar and Basliklar
 * read back what is left. Heading depth is read only from the Balk1–Balk5 paragraph styles through
 * Duzey, and every change is saved by Yaz replacing the zip entry. The |proje| and |rİs| tokens
 * that KabukKur puts on the cover are filled only by a later Doldur call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BrireVio.Models;

namespace BrireVio
{
    /// <summary>
    /// Bölüm raporu üreticisi. Bölümler baş rapor şablonundan başlık araması ile
    /// çıkarılır; kabuk yalnızca kapak + bulunan bölüm parçalarından kurulur.
    /// </summary>
    public static class BolumRaporuMotoru
    {
        /// <summary>
        /// Every element and attribute lookup uses this namespace, so WordprocessingML nodes with
        /// another namespace are never matched.
        /// </summary>
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// A token is 1 to 100 characters between two pipes with no pipe or line break inside, e.g.
        /// "|rTarih|". Matches do not overlap, so in "|a|b|" only "|a|" is found.
        /// </summary>
        private static readonly Regex Token = new Regex(@"\|[^|\r\n]{1,100}\|",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>Rapor türü tanımı: dosya öneki + bölüm listesi (Id plan dili, BaslikAnahtari baş raporundaki ada dayanır).</summary>
        public sealed record Tanim(string Baslik, string DosyaOnEki, IReadOnlyList<Bolum> Bolumler);
        /// <summary>
        /// Id is the key reported back in Sonuc and passed to HesapKutugu.IsaretliMi.
        /// BaslikAnahtari is compared with template heading text after both go through
        /// Normallestir.
        /// </summary>
        public sealed record Bolum(string Id, string BaslikAnahtari);
        /// <summary>Çıkarma sonucu: neyin bulunduğu + şablonda olmayan (sessizce atlanan) bölümler.</summary>
        public sealed record Sonuc(IReadOnlyList<string> Bulunan, IReadOnlyList<string> Bulunamayan)
        {
            /// <summary>
            /// Counts found sections only; skipped ones are in Bulunamayan.
            /// </summary>
            public int BolumSayisi => Bulunan.Count;
        }

        public const string CptEkBasligi = "EK — CPT Analizleri";

        /// <summary>
        /// The order of each Bolumler array is the order in which sections appear in the built
        /// shell, because HesaplananBolumler and KabukKur keep the given order.
        /// </summary>
        public static readonly Tanim Presiyometre = new("PRESİYOMETRE RAPORU", "Presiyometre_Raporu",
            new[] { new Bolum("9.1.1.1.2", "Presiyometre Sonuçlarına Göre Taşıma Gücü Analizi"),
                    new Bolum("9.1.1.3.3", "Presiyometre ile Ani Oturma") });
        public static readonly Tanim Kayac = new("KAYAÇ TAŞIMA GÜCÜ RAPORU", "Kayac_Tasima_Gucu_Raporu",
            new[] { new Bolum("9.1.1.1.3", "Hoek-Brown"), new Bolum("9.1.1.1.4", "Kayaç için Nokta Yükleme"),
                    new Bolum("9.1.1.1.5", "Kayaç için Tek Eksenli"), new Bolum("9.1.1.1.7", "Eurocode 7 Annex G ile Kayaç Taşıma Gücü") });
        public static readonly Tanim Spt = new("SPT TAŞIMA GÜCÜ VE OTURMA RAPORU", "SPT_Tasima_Gucu_ve_Oturma_Raporu",
            new[] { new Bolum("9.1.1.1.6", "SPT Değerine Göre Taşıma Gücü"), new Bolum("9.1.1.3.4", "SPT ile Ani Oturma") });

        // ================================================================ ÇIKARMA

        /// <summary>Bir sondajın işaretli OLAN bölümleri, istenen sırayla.</summary>
        public static List<Bolum> HesaplananBolumler(ProjectData project, string sondaj, IEnumerable<Bolum> bolumler) =>
            bolumler.Where(b => HesapKutugu.IsaretliMi(project, sondaj, b.Id)).ToList();

        /// <summary>Şablonu hedefe kopyalar; kabuğu kapak + bulunan bölümlerle (başlık düzeyleri 1'den başlayacak şekilde) kurar.</summary>
        public static Sonuc KabukKur(string sablonYolu, string hedefYol, string raporAdi, IEnumerable<Bolum> bolumler)
        {
            // An empty or blank path also ends in FileNotFoundException, before anything is
            // copied.
            if (string.IsNullOrWhiteSpace(sablonYolu) || !File.Exists(sablonYolu))
                throw new FileNotFoundException("Ana rapor şablonu bulunamadı: " + sablonYolu);
            // Every edit below goes into the copy, so the template file stays unchanged and an
            // existing target is replaced.
            File.Copy(sablonYolu, hedefYol, overwrite: true);
            // The archive is written back to disk when it is disposed at the end of the method.
            using var zip = ZipFile.Open(hedefYol, ZipArchiveMode.Update);
            var entry = zip.GetEntry("word/document.xml") ?? throw new InvalidDataException("Şablonda word/document.xml yok.");
            XDocument doc;
            // PreserveWhitespace keeps the spaces inside w:t text exactly as they are.
            using (var s = entry.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
            var body = doc.Root?.Element(W + "body") ?? throw new InvalidDataException("Şablon gövdesi okunamadı.");
            // Snapshot of the original body children. The cover and section searches all read this
            // list, so the body can be emptied later without losing them.
            var cocuklar = body.Elements().ToList();
            // The last direct sectPr holds the document's final section settings; a copy of it is
            // put back at the very end of the new body.
            var sectPr = cocuklar.LastOrDefault(e => e.Name == W + "sectPr");

            var kapak = Kapak(cocuklar, raporAdi);
            var bulunan = new List<string>();
            var bulunamayan = new List<string>();
            var govde = new List<XElement>();
            foreach (var b in bolumler)
            {
                // Each key is searched in the full original list. If two keys hit the same
                // heading, that part is copied twice.
                var parca = BolumParcasi(cocuklar, b.BaslikAnahtari);
                if (parca == null)
                {
                    bulunamayan.Add(b.Id);
                    continue;
                }
                bulunan.Add(b.Id);
                // Deep copies, so the output is separate from the elements in cocuklar.
                govde.AddRange(parca.Select(e => new XElement(e)));
            }
            // All found sections are shifted by one shared offset. E.g. headings at Balk4 and
            // Balk5 give min 4 and offset −3, so they become Balk1 and Balk2.
            DuzeyleriKur(govde, 1);

            var nihai = new List<XElement>();
            nihai.AddRange(kapak);
            nihai.AddRange(govde);
            if (sectPr != null) nihai.Add(new XElement(sectPr));
            // The body is emptied and refilled in the order cover, sections, section settings.
            body.RemoveNodes();
            foreach (var e in nihai) body.Add(e);
            // Cutting out chapters can leave a bookmark start or end without its partner, so such
            // halves are removed.
            YetimYerIsaretleriniTemizle(body);
            Yaz(zip, "word/document.xml", doc);
            return new Sonuc(bulunan, bulunamayan);
        }

        /// <summary>
        /// KAPAK: şablonun ilk sayfa sonuna kadarki kapak paragrafları (tablolar hariç) alınır;
        /// "GEOTEKNİK RAPORU" metni rapor adıyla değiştirilir, tarih paragrafının önüne proje
        /// ve işveren satırları eklenir. Kapak sonu bulunamazsa basit bir başlık + sayfa sonu üretilir.
        /// </summary>
        private static List<XElement> Kapak(List<XElement> cocuklar, string raporAdi)
        {
            var cikti = new List<XElement>();
            // Index of the first heading paragraph; −1 when the template has none.
            int ilkBaslik = cocuklar.FindIndex(e => e.Name == W + "p" && Duzey(e) < 99);
            // The first paragraph that holds a page break is taken as the end of the cover.
            int kapakSonu = cocuklar.FindIndex(e => e.Name == W + "p" &&
                e.Descendants(W + "br").Any(br => (string)br.Attribute(W + "type") == "page"));

            // With no page break, or one that comes after the first heading, there is no cover to
            // reuse, so a centred KonuBal title and a page-break paragraph are built instead.
            if (kapakSonu < 0 || (ilkBaslik >= 0 && kapakSonu > ilkBaslik))
            {
                cikti.Add(new XElement(W + "p",
                    new XElement(W + "pPr",
                        new XElement(W + "pStyle", new XAttribute(W + "val", "KonuBal")),
                        new XElement(W + "jc", new XAttribute(W + "val", "center"))),
                    new XElement(W + "r", new XElement(W + "t", raporAdi))));
                cikti.Add(new XElement(W + "p", new XElement(W + "r",
                    new XElement(W + "br", new XAttribute(W + "type", "page")))));
                return cikti;
            }
            int sonCocuk = kapakSonu;
            // The loop is inclusive, so the page-break paragraph is copied too and the sections
            // start on a new page.
            for (int i = 0; i <= sonCocuk; i++)
            {
                var kopya = new XElement(cocuklar[i]);
                // Tables on the cover are dropped.
                if (kopya.Name == W + "tbl") continue;
                // Section properties inside a paragraph would end a section here; removing them
                // leaves the body's final sectPr in force for the whole document.
                kopya.Element(W + "pPr")?.Element(W + "sectPr")?.Remove();
                cikti.Add(kopya);
            }
            // Only a paragraph whose trimmed text is exactly "GEOTEKNİK RAPORU" gets the report
            // name.
            var baslikP = cikti.FirstOrDefault(p =>
                string.Equals(Metin(p).Trim(), "GEOTEKNİK RAPORU", StringComparison.Ordinal));
            if (baslikP != null) MetniYaz(baslikP, raporAdi);
            var tokenP = cikti.FirstOrDefault(p => Metin(p).Contains("|rTarih|", StringComparison.Ordinal));
            if (tokenP != null)
            {
                // Both new lines are clones of the date paragraph, so they keep its formatting.
                var proje = new XElement(tokenP); MetniYaz(proje, "|proje|");
                var isveren = new XElement(tokenP); MetniYaz(isveren, "İşveren: |rİs|");
                // Both inserts go to the same index, so proje ends up first, then isveren, then
                // the date paragraph.
                int idx = cikti.IndexOf(tokenP);
                cikti.Insert(idx, isveren);
                cikti.Insert(idx, proje);
            }
            return cikti;
        }

        /// <summary>
        /// Başlık anahtarını içeren ilk başlık paragrafından aynı/üst düzey başlığa kadar olan parça.
        /// Boşluksuz karşılaştırma: şablon "katman" yazar, plan "tabaka" der.
        /// </summary>
        public static List<XElement>? BolumParcasi(List<XElement> cocuklar, string baslikAnahtari)
        {
            // Keys and heading text go through the same normalisation, so only letters and digits
            // take part in the match.
            string anahtar = Normallestir(baslikAnahtari);
            // The first heading in document order whose text contains the key wins; it is a
            // substring test, so a short key can match a longer heading.
            int bas = cocuklar.FindIndex(e => e.Name == W + "p" && Duzey(e) < 99 &&
                Normallestir(Metin(e)).Contains(anahtar, StringComparison.Ordinal));
            if (bas < 0) return null;
            int duzey = Duzey(cocuklar[bas]);
            var parca = new List<XElement> { cocuklar[bas] };
            for (int i = bas + 1; i < cocuklar.Count; i++)
            {
                var e = cocuklar[i];
                // The final section settings are never part of a section.
                if (e.Name == W + "sectPr") break;
                // A heading of the same or a higher level ends the part. E.g. from a Balk4
                // heading, Balk5 headings and non-heading blocks are kept, and the next Balk4 or
                // Balk3 stops it.
                if (e.Name == W + "p" && Duzey(e) <= duzey) break;
                parca.Add(e);
            }
            // Returns the original elements; both callers copy them before changing anything.
            return parca;
        }

        /// <summary>Başlık düzeylerini, en üst başlık hedef düzeye gelecek şekilde kaydırır (1–5 aralığında).</summary>
        public static void DuzeyleriKur(List<XElement> parcalar, int hedefUst)
        {
            // Only items of the list itself count; headings nested inside tables are not moved.
            var basliklar = parcalar.Where(e => e.Name == W + "p" && Duzey(e) < 99).ToList();
            if (basliklar.Count == 0) return;
            int min = basliklar.Min(Duzey);
            int fark = hedefUst - min;
            // Nothing to do when the top heading is already at the target level.
            if (fark == 0) return;
            foreach (var p in basliklar)
            {
                // The result is kept in 1–5. E.g. with target 2 and min 1, a Balk5 would go to 6
                // and is clamped to 5, so two levels merge.
                int yeni = Math.Clamp(Duzey(p) + fark, 1, 5);
                // Duzey below 99 means pPr and pStyle are present, so these lookups find elements.
                p.Element(W + "pPr").Element(W + "pStyle").SetAttributeValue(W + "val", "Balk" + yeni);
            }
        }

        // ================================================================ CPT EK BÖLÜMÜ

        /// <summary>
        /// Varsayılan CPT baş raporunun bölümlerini mevcut rapor sonuna "EK — CPT Analizleri"
        /// başlığı altında, yeni sayfadan ekler. Belgede "|cpt…" tokenı varsa hiçbir şey eklenmez.
        /// Düzeyler: ek üst başlık 1, altındaki bölüm başlıkları 2. Eklenen bölüm sayısını döndürür.
        /// </summary>
        public static int CptEkiEkle(string docxYolu, string varsayilanSablonYolu,
            Func<string, bool>? bolumSuzgeci = null)
        {
            // Missing files give 0 rather than an exception, unlike KabukKur.
            if (!File.Exists(docxYolu) || string.IsNullOrWhiteSpace(varsayilanSablonYolu) || !File.Exists(varsayilanSablonYolu))
                return 0;
            XElement sablonBody;
            using (var sz = ZipFile.OpenRead(varsayilanSablonYolu))
            {
                var se = sz.GetEntry("word/document.xml"); if (se == null) return 0;
                // The template is opened read-only. A missing body gives an empty one, so no
                // section is found and the method returns 0.
                using var s = se.Open(); sablonBody = XDocument.Load(s, LoadOptions.PreserveWhitespace).Root?.Element(W + "body") ?? new XElement(W + "body");
            }
            var sablonCocuklar = sablonBody.Elements().ToList();
            using var cpt = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
            var de = cpt.GetEntry("word/document.xml"); if (de == null) return 0;
            XDocument doc; using (var s = de.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
            var docRoot = doc.Root; if (docRoot == null) return 0;
            var body = docRoot.Element(W + "body"); if (body == null) return 0;
            // Any "|cpt" text in a single w:t element stops the method before any change.
            if (body.Descendants(W + "t").Any(t => t.Value.Contains("|cpt", StringComparison.Ordinal))) return 0; // zaten eklenmiş

            var parcalar = new List<XElement>();
            int sayac = 0;
            foreach (var baslik in CptRaporBolumleri.Bolumler)
            {
                // The optional filter gets each heading from CptRaporBolumleri.Bolumler; false
                // skips it.
                if (bolumSuzgeci != null && !bolumSuzgeci(baslik)) continue;
                var parca = BolumParcasi(sablonCocuklar, CptRaporBolumleri.Baslik(baslik));
                if (parca == null) continue;
                var kopya = parca.Select(e => new XElement(e)).ToList();
                // Each section is shifted on its own so its top heading becomes Balk2, under the
                // Balk1 appendix title.
                DuzeyleriKur(kopya, 2);
                parcalar.AddRange(kopya);
                sayac++;
            }
            // When no section is found, the report is not written at all.
            if (sayac == 0) return 0;

            // pageBreakBefore makes the appendix start on a new page.
            var ekBasligi = new XElement(W + "p",
                new XElement(W + "pPr",
                    new XElement(W + "pStyle", new XAttribute(W + "val", "Balk1")),
                    new XElement(W + "pageBreakBefore")),
                new XElement(W + "r", new XElement(W + "t", CptEkBasligi)));
            var sectPr = body.Elements(W + "sectPr").LastOrDefault();
            var eklenecek = new List<XElement> { ekBasligi };
            eklenecek.AddRange(parcalar);
            // Inserting before the final sectPr keeps it as the body's last child; the items stay
            // in order.
            if (sectPr != null) foreach (var e in eklenecek) sectPr.AddBeforeSelf(e);
            else foreach (var e in eklenecek) body.Add(e);
            YetimYerIsaretleriniTemizle(body);
            Yaz(cpt, "word/document.xml", doc);
            return sayac;
        }

        // ================================================================ DOLDURMA + TOKEN

        /// <summary>Paragraftan run bölünmesine dayanıklı token→değer değiştirme (word/ altındaki tüm XML parçalarında). Değiştirilen token sayısını döndürür.</summary>
        public static int Doldur(string docxYolu, IReadOnlyDictionary<string, string> values)
        {
            using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
            int sayac = 0;
            // Entry names are gathered into a list first because Yaz deletes and creates entries,
            // which would change Entries while it is being enumerated.
            foreach (var entryAdi in zip.Entries
                .Where(e => e.FullName.StartsWith("word/", StringComparison.OrdinalIgnoreCase) &&
                            e.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                .Select(e => e.FullName).ToList())
            {
                XDocument doc;
                using (var s = zip.GetEntry(entryAdi)!.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
                bool degisti = false;
                foreach (var p in doc.Descendants(W + "p").ToList())
                {
                    var runtlar = p.Descendants(W + "t").ToList();
                    if (runtlar.Count == 0) continue;
                    // Run texts are joined so a token split across runs, e.g. "|rT" and "arih|",
                    // is still found.
                    string birlesik = string.Concat(runtlar.Select(t => t.Value));
                    if (!birlesik.Contains('|')) continue;
                    string yeni = Token.Replace(birlesik, m =>
                    {
                        // Dictionary keys must include the pipes, e.g. "|proje|". Each replaced
                        // occurrence adds one to the count; unknown tokens stay as they are.
                        if (values.TryGetValue(m.Value, out var v)) { sayac++; return v; }
                        return m.Value;
                    });
                    if (string.Equals(yeni, birlesik, StringComparison.Ordinal)) continue;
                    if (runtlar.Count == 1)
                        runtlar[0].Value = yeni;
                    else
                    {
                        // The whole new text goes into the first w:t and the others are emptied,
                        // so the paragraph's text takes the first run's formatting.
                        runtlar[0].Value = yeni;
                        for (int i = 1; i < runtlar.Count; i++) runtlar[i].Value = string.Empty;
                    }
                    // Leading or trailing whitespace needs xml:space="preserve", or Word drops it.
                    foreach (var t in runtlar)
                        if (t.Value.Length > 0 && (char.IsWhiteSpace(t.Value[0]) || char.IsWhiteSpace(t.Value[^1])))
                            t.SetAttributeValue(XNamespace.Xml + "space", "preserve");
                    degisti = true;
                }
                // Only parts with a changed paragraph are rewritten.
                if (degisti) Yaz(zip, entryAdi, doc);
            }
            return sayac;
        }

        /// <summary>Belge gövdesinde kalan tokenların sıralı, tekil listesi.</summary>
        public static List<string> Tokenlar(string docxYolu)
        {
            // The set keeps each token once; ordinal comparison makes case matter.
            var bulunan = new HashSet<string>(StringComparer.Ordinal);
            using var zip = ZipFile.OpenRead(docxYolu);
            var entry = zip.GetEntry("word/document.xml"); if (entry == null) return new();
            using var s = entry.Open();
            var doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
            // Only word/document.xml is read, so tokens in other parts are not listed.
            foreach (var p in doc.Descendants(W + "p"))
                foreach (Match m in Token.Matches(Metin(p)))
                    bulunan.Add(m.Value);
            // Sorted by ordinal order, so the result does not depend on culture.
            return bulunan.OrderBy(x => x, StringComparer.Ordinal).ToList();
        }

        /// <summary>Test/doğrulama: gövdedeki başlık paragrafları (düzey, metin).</summary>
        public static List<(int Duzey, string Metin)> Basliklar(string docxYolu)
        {
            using var zip = ZipFile.OpenRead(docxYolu);
            var entry = zip.GetEntry("word/document.xml"); if (entry == null) return new();
            using var s = entry.Open();
            // The file is opened read-only and heading text is trimmed, so whitespace handling
            // does not matter here.
            var body = XDocument.Load(s).Root?.Element(W + "body");
            if (body == null) return new();
            // Only direct body paragraphs are checked, in document order.
            return body.Elements(W + "p").Where(p => Duzey(p) < 99)
                       .Select(p => (Duzey(p), Metin(p).Trim())).ToList();
        }

        // ================================================================ ORTAK YARDIMCILAR

        public static string Metin(XElement e) => string.Concat(e.Descendants(W + "t").Select(t => t.Value));

        /// <summary>
        /// Replaces all of a paragraph's text while keeping the first run's formatting; a paragraph
        /// with no w:t gets a new plain run.
        /// </summary>
        private static void MetniYaz(XElement p, string metin)
        {
            var runtlar = p.Descendants(W + "t").ToList();
            if (runtlar.Count == 0) { p.Add(new XElement(W + "r", new XElement(W + "t", metin))); return; }
            runtlar[0].Value = metin;
            for (int i = 1; i < runtlar.Count; i++) runtlar[i].Value = string.Empty;
        }

        /// <summary>
        /// Balk1–Balk5 map to 1–5; any other style, or none, gives 99, which callers read as "not a
        /// heading" through the &lt; 99 test.
        /// </summary>
        public static int Duzey(XElement p)
        {
            string? st = (string?)p.Element(W + "pPr")?.Element(W + "pStyle")?.Attribute(W + "val");
            return st switch
            {
                "Balk1" => 1,
                "Balk2" => 2,
                "Balk3" => 3,
                "Balk4" => 4,
                "Balk5" => 5,
                _ => 99
            };
        }
        /// <summary>
        /// Lowercases with the invariant culture, keeps only letters and digits, then turns
        /// "katman" into "tabaka". E.g. "SPT ile Ani Oturma" becomes "sptileanioturma".
        /// </summary>
        public static string Normallestir(string text)
        {
            var sb = new StringBuilder(text.Length);
            string lower = text.ToLowerInvariant();
            for (int i = 0; i < lower.Length; i++)
            {
                char c = lower[i];
                if (char.IsLetterOrDigit(c)) sb.Append(c);
            }
            return sb.ToString().Replace("katman", "tabaka", StringComparison.Ordinal);
        }

        /// <summary>Eşi (aynı id'li başlangıç/bitiş) gövdede kalmayan bookmarkStart/bookmarkEnd öğelerini kaldırır.</summary>
        private static void YetimYerIsaretleriniTemizle(XElement body)
        {
            var starts = body.Descendants(W + "bookmarkStart").ToList();
            var ends = body.Descendants(W + "bookmarkEnd").ToList();
            // A bookmark without an id is treated as having the empty id on both sides.
            var sid = new HashSet<string>(starts.Select(b => (string?)b.Attribute(W + "id") ?? ""));
            var eid = new HashSet<string>(ends.Select(b => (string?)b.Attribute(W + "id") ?? ""));
            // Starts with no end of the same id are removed, then ends with no start.
            foreach (var b in starts) if (!eid.Contains((string?)b.Attribute(W + "id") ?? "")) b.Remove();
            foreach (var b in ends) if (!sid.Contains((string?)b.Attribute(W + "id") ?? "")) b.Remove();
        }

        private static void Yaz(ZipArchive zip, string ad, XDocument doc)
        {
            // The entry is deleted and created again, keeping its old write time when one exists.
            var eski = zip.GetEntry(ad);
            var mtime = eski?.LastWriteTime;
            eski?.Delete();
            var yeni = zip.CreateEntry(ad, CompressionLevel.Optimal);
            if (mtime.HasValue) yeni.LastWriteTime = mtime.Value;
            using var s = yeni.Open();
            // DisableFormatting avoids adding indentation, which with preserved whitespace would
            // change the document text.
            doc.Save(s, SaveOptions.DisableFormatting);
        }
    }
}
