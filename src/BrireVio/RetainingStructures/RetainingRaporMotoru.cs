/*
 * Fills a Word .docx template with one report package and writes the result to a new file. The
 * template is copied to the output path and opened as a zip. Its word/document.xml is loaded once
 * into an XDocument, then passed through a fixed chain of rewrites, then written back into the
 * same zip. The chain covers pruning, multi-column row blocks, conditional paragraphs, repeated
 * rows, the findings list, extra blocks, images, scalar tokens, the sources table, caption fields,
 * TOC placeholders and table layout. Placeholders are pipe-delimited tokens matched against the
 * joined w:t text of a paragraph or row, so a token split across runs still matches. Several steps
 * also delete and recreate other package entries (relationships, content types, footers,
 * settings), and the order of calls matters because later steps read what earlier ones insert.
 */
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Holds no per-call state: every step works on the XDocument and ZipArchive passed to it, and the
/// only static members are constants, a group set, compiled regexes and namespaces.
/// </summary>
public static class RetainingRaporMotoru
{
    /// <summary>
    /// Colour value used in three places: as the header-cell shading fill, as the default run text
    /// colour, and as the marker that Bicimle and SatirOzellikleri use to recognise a header row.
    /// </summary>
    private const string BaslikZemin = "1B2B40";
    /// <summary>
    /// Border colour for tables built by YeniTablo.
    /// </summary>
    private const string KenarRenk = "BFC6CF";
    /// <summary>
    /// Left and right cell margin, in twips, that Bicimle applies to tables with eight or more
    /// columns.
    /// </summary>
    private const int DarPay = 57;
    /// <summary>
    /// Text colour for verdicts of failed checks and for the overall verdict when any check fails.
    /// </summary>
    private const string Kirmizi = "C00000";

    /// <summary>
    /// Bookmark name that IcindekilerBlogu looks for to find where the table-of-contents block
    /// starts.
    /// </summary>
    internal const string IcindekilerYerImi = "GP_Icindekiler";

    /// <summary>
    /// Builds the report and never throws: every outcome, including failure, comes back as a
    /// RetainingRaporCikti carrying a summary text and counts. gorselGenislikCm is the width given
    /// to each placed image; the height follows from the PNG aspect ratio.
    /// </summary>
    public static RetainingRaporCikti Uret(
        string sablonYolu,
        string cikisYolu,
        RetainingRaporPaketi paket,
        IReadOnlyDictionary<string, byte[]>? gorseller = null,
        double gorselGenislikCm = 15.5)
    {
        try
        {
            // A missing template is reported as a failed result with empty counts, before any file
            // is created.
            if (!File.Exists(sablonYolu))
                return new RetainingRaporCikti(false, "Şablon bulunamadı:\n" + sablonYolu,
                    string.Empty, 0, 0, 0, Array.Empty<string>());

            // GetDirectoryName returns an empty string for a bare file name, so a folder is
            // created only when the output path names one.
            var hedefKlasor = Path.GetDirectoryName(cikisYolu);
            if (!string.IsNullOrEmpty(hedefKlasor))
                Directory.CreateDirectory(hedefKlasor);

            QuadeLin.Ortak.OrtakSimge.SablonKaydet(sablonYolu);
            QuadeLin.Ortak.OrtakDosyaYaz.Kopyala(sablonYolu, cikisYolu, ustuneYaz: true);

            // The counters live outside the using block so the summary can read them after the
            // archive has been disposed and written.
            var tekilSayisi = 0;
            var tekrarSayisi = 0;
            var gorselSayisi = 0;
            var kalanlar = new List<string>();
            IReadOnlyList<string> budananlar = Array.Empty<string>();

            // Update mode allows entries to be read, deleted and recreated in the same archive;
            // the changes reach the output file when the archive is disposed at the end of the
            // block.
            using (var zip = ZipFile.Open(cikisYolu, ZipArchiveMode.Update))
            {
                // Throws InvalidDataException when the main part is absent; the catch below turns
                // it into a failed result.
                var belge = zip.GetEntry("word/document.xml")
                    ?? throw new InvalidDataException("word/document.xml bulunamadı — geçerli bir .docx değil.");

                XDocument doc;
                using (var s = belge.Open())
                    doc = XDocument.Load(s);

                // Returns text lines that are appended to the summary. For the combined template
                // named here, null is passed instead of paket.Tip.
                budananlar = RetainingRaporBudama.Uygula(doc, paket.HaricBolumler, paket.SablonAdi == "AADayanmaBirlesik.docx" ? null : paket.Tip);

                // From here on, the returned dictionary replaces paket.Tablolar. For multi-column
                // groups it holds the regrouped rows with suffixed keys, which KosulluParagraflar
                // and TekrarliSatirlar then use.
                var tablolar = CokSutunGruplari(doc, paket.Tablolar);
                // Must run before TekrarliSatirlar, which removes the template rows whose group
                // has no data.
                KosulluParagraflar(doc, tablolar);
                tekrarSayisi = TekrarliSatirlar(doc, tablolar);
                SonucListesi(doc, paket.Tahkikler);
                // EkBloklar inserts |#d_gorsel_…| placeholder paragraphs that Gorseller replaces
                // on the next line, so the two must stay in this order.
                EkBloklar(doc, paket.EkBloklar, gorseller);
                gorselSayisi = Gorseller(zip, doc, paket, gorseller, gorselGenislikCm);
                // Scalar tokens are filled after the row tokens, so a row clone can still receive
                // values for tokens its own row dictionary lacked.
                tekilSayisi = TekilAlanlar(doc, paket.Tekil);
                // Collected after all token filling, so the list holds only tokens that no
                // dictionary supplied.
                kalanlar = KalanTokenlar(doc);
                // Placed after the extra blocks so that its "Tablo n" number follows their
                // captions.
                KaynakTablosu(doc, paket.Kaynaklar);
                // Runs after every caption has been inserted, so generated captions also get SEQ
                // fields.
                AltyaziAlanlari(doc);
                IcindekilerYerTutucu(doc);
                // Runs once all tables exist, including those added by EkBloklar and
                // KaynakTablosu.
                Bicimle(doc);
                OrtakIkiYanaYasla.Belge(doc, OrtakIkiYanaYasla.BicemleriOku(zip));
                // These two steps edit footer, settings, relationship and content-type entries
                // directly in the zip rather than the loaded document.
                SayfaNumarasi(zip);
                AcilistaAlanGuncelle(zip);

                // Deleting and recreating the entry gives a fresh stream, so no bytes of the
                // older, possibly longer XML remain. The encoding writes no BOM, and
                // DisableFormatting adds no indentation whitespace between runs.
                belge.Delete();
                using var s2 = zip.CreateEntry("word/document.xml", CompressionLevel.Optimal).Open();
                using var w = new StreamWriter(s2, new UTF8Encoding(false));
                doc.Save(w, SaveOptions.DisableFormatting);
            }

            var ozet = new StringBuilder();
            ozet.AppendLine("Dayanma yapısı raporu üretildi.");
            ozet.AppendLine();
            ozet.AppendLine("Duvar tipi                  : " + RetainingRaporSablon.TipAdi(paket.Tip));
            ozet.AppendLine("Doldurulan tekil alan       : " + tekilSayisi);
            ozet.AppendLine("Üretilen tekrarlı satır     : " + tekrarSayisi);
            ozet.AppendLine("Yerleştirilen görsel        : " + gorselSayisi);
            ozet.AppendLine("Doldurulmamış yer tutucu    : " + kalanlar.Count);
            // Lists at most 12 leftover tokens; with 15 left the line shows 12 names followed by "
            // ... (+3)".
            if (kalanlar.Count > 0)
                ozet.AppendLine("  " + string.Join(", ", kalanlar.Take(12))
                    + (kalanlar.Count > 12 ? $" ... (+{kalanlar.Count - 12})" : ""));
            foreach (var b in budananlar)
                ozet.AppendLine(b);
            // Warnings are capped the same way at 15, followed by a count of the rest.
            if (paket.Uyarilar.Count > 0)
            {
                ozet.AppendLine();
                ozet.AppendLine("Uyarılar:");
                foreach (var u in paket.Uyarilar.Take(15))
                    ozet.AppendLine("  • " + u);
                if (paket.Uyarilar.Count > 15)
                    ozet.AppendLine($"  ... ve {paket.Uyarilar.Count - 15} adet daha");
            }
            ozet.AppendLine();
            ozet.AppendLine("Dosya:");
            ozet.AppendLine(cikisYolu);

            return new RetainingRaporCikti(true, ozet.ToString(), cikisYolu,
                tekilSayisi, tekrarSayisi, gorselSayisi, kalanlar);
        }
        catch (Exception ex)
        {
            // Any exception from any step, including a malformed package, becomes a failed result
            // whose text is the exception message.
            return new RetainingRaporCikti(false, "Rapor üretilemedi.\n\n" + ex.Message,
                string.Empty, 0, 0, 0, Array.Empty<string>());
        }
    }

    /// <summary>
    /// Works on a snapshot of all paragraphs and returns the total number of tokens replaced.
    /// </summary>
    private static int TekilAlanlar(XDocument doc, IReadOnlyDictionary<string, string> degerler)
    {
        var sayi = 0;
        foreach (var p in doc.Descendants(W + "p").ToList())
            sayi += ParagrafDegistir(p, degerler);
        return sayi;
    }

    /// <summary>
    /// Scans the joined text of every w:t in the paragraph; the dictionary keys include both pipes.
    /// With the key "|x|" mapped to 5, "a |x| b" becomes "a 5 b". For an unknown pair, only the
    /// opening pipe is copied, so its closing pipe can start the next token: "|a|b|" with only
    /// "|b|" known becomes "|a" followed by the value of "|b|". Text with no replacement is left
    /// untouched. Otherwise all text lands in the first w:t, so the first run's formatting covers
    /// the whole paragraph.
    /// </summary>
    private static int ParagrafDegistir(XElement p, IReadOnlyDictionary<string, string> degerler)
    {
        var tler = p.Descendants(W + "t").ToList();
        if (tler.Count == 0) return 0;
        var baglam = string.Concat(tler.Select(x => x.Value));
        if (baglam.IndexOf('|') < 0) return 0;

        var sayi = 0;
        var yeni = new StringBuilder(baglam.Length);
        var i = 0;
        while (i < baglam.Length)
        {
            if (baglam[i] != '|')
            {
                yeni.Append(baglam[i]);
                i++;
                continue;
            }
            var son = baglam.IndexOf('|', i + 1);
            if (son < 0)
            {
                yeni.Append(baglam[i]);
                i++;
                continue;
            }
            var anahtar = baglam.Substring(i, son - i + 1);
            if (degerler.TryGetValue(anahtar, out var deger))
            {
                yeni.Append(deger);
                sayi++;
                i = son + 1;
            }
            else
            {
                yeni.Append(baglam[i]);
                i++;
            }
        }
        if (sayi == 0) return 0;

        Yaz(tler, yeni.ToString());
        return sayi;
    }

    /// <summary>
    /// Requires a non-empty list. It puts the whole text into the first element and empties the
    /// rest. Setting xml:space="preserve" keeps leading and trailing spaces that XML would
    /// otherwise allow readers to drop.
    /// </summary>
    private static void Yaz(List<XElement> tler, string metin)
    {
        tler[0].Value = metin;
        tler[0].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        for (var i = 1; i < tler.Count; i++)
        {
            tler[i].Value = string.Empty;
            tler[i].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        }
    }

    /// <summary>
    /// Returns the first two underscore-separated parts of a |*…| row token. "|*d_dz_X|" gives
    /// "d_dz". Tokens without the "|*" prefix, or with fewer than three parts such as "|*ab_c|",
    /// give null.
    /// </summary>
    internal static string? GrupAdi(string token)
    {
        if (!token.StartsWith("|*", StringComparison.Ordinal) || !token.EndsWith("|", StringComparison.Ordinal))
            return null;
        var parcalar = token.Substring(2, token.Length - 3).Split('_');
        return parcalar.Length < 3 ? null : parcalar[0] + "_" + parcalar[1];
    }

    /// <summary>
    /// A paragraph whose trimmed text starts with "|?group|" is a flag. It is removed when the
    /// group has at least one row. Otherwise only the flag prefix is dropped, so "|?d_dz|No data"
    /// becomes "No data" when d_dz is empty or absent. A "|?" with no closing pipe is left as it
    /// is.
    /// </summary>
    private static void KosulluParagraflar(
        XDocument doc,
        IReadOnlyDictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar)
    {
        foreach (var p in doc.Descendants(W + "p").ToList())
        {
            var tler = p.Descendants(W + "t").ToList();
            if (tler.Count == 0) continue;
            var metin = string.Concat(tler.Select(x => x.Value)).TrimStart();
            if (!metin.StartsWith("|?", StringComparison.Ordinal)) continue;
            var son = metin.IndexOf('|', 2);
            if (son < 0) continue;
            var grup = metin.Substring(2, son - 2);
            if (tablolar.TryGetValue(grup, out var satirlar) && satirlar.Count > 0)
                p.Remove(); // değer var — bayrak paragrafını tamamen kaldır
            else
                Yaz(tler, metin.Substring(son + 1));
        }
    }

    /// <summary>
    /// Block count per row count: 0 to 8 rows give 1 block, 9 to 20 give 2, and 21 or more give 3.
    /// </summary>
    internal static int SutunGrubuSayisi(int satirSayisi)
    {
        if (satirSayisi <= 8) return 1;
        return satirSayisi <= 20 ? 2 : 3;
    }

    /// <summary>
    /// Only groups listed here are split into side-by-side blocks; other groups keep one table row
    /// per data row.
    /// </summary>
    internal static readonly HashSet<string> CokSutunluGruplar = new(StringComparer.Ordinal)
    {
        "d_dz",
    };

    /// <summary>"|*d_dz_X|" → "|*d_dz_X2|" (ikinci blok).</summary>
    private static string TokenEki(string metin, int grupNo) =>
        grupNo <= 1 ? metin : SatirTokeni.Replace(metin, m => "|*" + m.Groups[1].Value + grupNo + "|");

    /// <summary>
    /// Captures the name between "|*" and the closing pipe, limited to ASCII letters, digits and
    /// underscores, so TokenEki("|*d_dz_X|", 3) gives "|*d_dz_X3|". Tokens with other characters
    /// are not suffixed.
    /// </summary>
    private static readonly Regex SatirTokeni = new(@"\|\*([A-Za-z0-9_]+)\|", RegexOptions.Compiled);

    /// <summary>
    /// Çok sütunlu grupların tablolarını aynı gridde yan yana iki ya da üç
    /// bloğa dönüştürür; satırlar bloklara sırayla (önce birinci blok) dağıtılır.
    /// </summary>
    private static IReadOnlyDictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> CokSutunGruplari(
        XDocument doc,
        IReadOnlyDictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar)
    {
        // Copies the input so the caller's dictionary is not changed; only entries of regrouped
        // tables are replaced.
        var sonuc = tablolar.ToDictionary(k => k.Key, k => k.Value, StringComparer.Ordinal);

        // The snapshot is needed because the loop replaces the cells of the rows it visits.
        foreach (var tr in doc.Descendants(W + "tr").ToList())
        {
            var metinler = tr.Descendants(W + "t").Select(x => x.Value).ToArray();
            var birlesik = string.Concat(metinler);
            if (!birlesik.Contains("|*", StringComparison.Ordinal)) continue;

            var gruplar = TokenlariBul(birlesik)
                .Select(GrupAdi)
                .Where(g => g is not null)
                .Distinct()
                .ToList();
            // Rows that mix tokens from several groups, or that hold no valid group token, are
            // skipped here, as they are in TekrarliSatirlar.
            if (gruplar.Count != 1) continue;
            var grup = gruplar[0]!;
            if (!CokSutunluGruplar.Contains(grup)) continue;
            if (!sonuc.TryGetValue(grup, out var satirlar) || satirlar.Count == 0) continue;

            var tablo = tr.Parent;
            if (tablo is null || tablo.Name != W + "tbl") continue;

            // Worked case: 25 data rows give 3 blocks, and bloksatir = (25 + 2) / 3 = 9 rows per
            // block, which is a ceiling division.
            var blok = SutunGrubuSayisi(satirlar.Count);
            if (blok <= 1) continue;

            var bloksatir = (satirlar.Count + blok - 1) / blok;

            // 1) Her satırın hücreleri blok sayısı kadar çoğaltılır; yer tutucu
            //    satırında tokenlara blok numarası eklenir.
            foreach (var satir in tablo.Elements(W + "tr").ToList())
            {
                // Every row of the table, header included, is widened. Only the token row has its
                // tokens suffixed with the block number, so block 1 keeps the original names and
                // blocks 2 and 3 use …2 and …3.
                var hucreler = satir.Elements(W + "tc").ToList();
                if (hucreler.Count == 0) continue;
                var ilkSatir = satir == tr;

                var suffixlenen = new List<XElement>();
                for (int k = 1; k <= blok; k++)
                {
                    for (int h = 0; h < hucreler.Count; h++)
                    {
                        var yeni = new XElement(hucreler[h]);
                        if (ilkSatir)
                            foreach (var t in yeni.Descendants(W + "t"))
                                t.Value = TokenEki(t.Value, k);
                        // The left border is placed after the last tcW, gridSpan or vMerge child,
                        // keeping tcPr children in schema order; any existing tcBorders is dropped
                        // first.
                        if (k > 1 && h == 0)
                        {
                            // Sonraki bloğun sol kenarı bir çizgi olur.
                            var tcPr = yeni.Element(W + "tcPr");
                            if (tcPr is null)
                            {
                                tcPr = new XElement(W + "tcPr");
                                yeni.AddFirst(tcPr);
                            }
                            tcPr.Elements(W + "tcBorders").Remove(); // varsa üzerine yaz
                            var sinir = new XElement(W + "tcBorders",
                                new XElement(W + "left",
                                    new XAttribute(W + "val", "single"),
                                    new XAttribute(W + "sz", 12),
                                    new XAttribute(W + "color", BaslikZemin)));
                            var sonGenislik = tcPr.Elements().LastOrDefault(
                                e => e.Name == W + "tcW" || e.Name == W + "gridSpan" || e.Name == W + "vMerge");
                            if (sonGenislik is not null)
                                sonGenislik.AddAfterSelf(sinir);
                            else
                                tcPr.AddFirst(sinir);
                        }
                        suffixlenen.Add(yeni);
                    }
                }
                // The original cells are removed and the clones are appended, so non-cell children
                // such as trPr stay ahead of the cells.
                foreach (var h in hucreler) h.Remove();
                foreach (var h in suffixlenen) satir.Add(h);
            }

            // 2) tblGrid sütunları blok sayısı kadar çoğaltılır (eşit genişlik).
            var grid = tablo.Element(W + "tblGrid");
            if (grid is not null)
            {
                // The old total width is shared equally among the widened columns: three columns
                // summing to 9000 with 2 blocks become six columns of 9000 / 6 = 1500. Each column
                // gets at least 400, and 1500 is used when no widths can be read.
                var gridler = grid.Elements(W + "gridCol").ToList();
                var toplam = 0;
                foreach (var g in gridler)
                    toplam += int.TryParse((string?)g.Attribute(W + "w"), out var w) ? w : 0;
                var enBirim = gridler.Count > 0 && toplam > 0
                    ? Math.Max(400, toplam / (gridler.Count * blok))
                    : 1500;
                grid.RemoveNodes();
                for (int i = 0; i < gridler.Count * blok; i++)
                    grid.Add(new XElement(W + "gridCol", new XAttribute(W + "w", enBirim)));
            }

            // 3) Satır verileri bloklara dağıtılır; eksik kalan hücreler boş bırakılır.
            var tokenDurusu = satirlar[0].Keys.ToList();
            var sanalSatirlar = new List<IReadOnlyDictionary<string, string>>();
            for (int i = 0; i < bloksatir; i++)
            {
                var sat = new Dictionary<string, string>(StringComparer.Ordinal);
                for (int k = 1; k <= blok; k++)
                {
                    var kolon = (k - 1) * bloksatir + i;
                    foreach (var t in tokenDurusu)
                        sat[TokenEki(t, k)] = kolon < satirlar.Count && satirlar[kolon].TryGetValue(t, out var v) ? v : "";
                }
                sanalSatirlar.Add(sat);
            }
            sonuc[grup] = sanalSatirlar;
        }

        return sonuc;
    }

    /// <summary>
    /// Each row whose tokens all belong to one group is cloned once per data row. Every clone is
    /// filled from that row's dictionary and inserted in order where the template row stood, then
    /// the template row is removed. A group with no data simply loses its template row. Returns the
    /// number of rows produced.
    /// </summary>
    private static int TekrarliSatirlar(
        XDocument doc,
        IReadOnlyDictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar)
    {
        var sayi = 0;
        foreach (var tr in doc.Descendants(W + "tr").ToList())
        {
            var metin = string.Concat(tr.Descendants(W + "t").Select(x => x.Value));
            if (!metin.Contains("|*", StringComparison.Ordinal)) continue;

            var gruplar = TokenlariBul(metin).Select(GrupAdi).Where(g => g is not null).Distinct().ToList();
            if (gruplar.Count != 1) continue; // karma satırı açmıyoruz

            var grup = gruplar[0]!;
            if (!tablolar.TryGetValue(grup, out var satirlar) || satirlar.Count == 0)
            {
                tr.Remove();
                continue;
            }

            XElement? son = null;
            foreach (var satir in satirlar)
            {
                // Tokens the row dictionary lacks stay in the clone, where TekilAlanlar may still
                // fill them from the scalar values.
                var yeni = new XElement(tr);
                foreach (var p in yeni.Descendants(W + "p").ToList())
                    ParagrafDegistir(p, satir);
                if (son is null) tr.AddBeforeSelf(yeni);
                else son.AddAfterSelf(yeni);
                son = yeni;
                sayi++;
            }
            tr.Remove();
        }
        return sayi;
    }

    // ---- tanı -------------------------------------------------------------

    internal static IEnumerable<string> TokenlariBul(string metin)
    {
        // Pairs pipes left to right without overlap. "a|x|b|y|" yields "|x|" and "|y|", never
        // "|b|", and a final unpaired pipe is ignored.
        var bas = 0;
        while (true)
        {
            var a = metin.IndexOf('|', bas);
            if (a < 0) yield break;
            var b = metin.IndexOf('|', a + 1);
            if (b < 0) yield break;
            yield return metin.Substring(a, b - a + 1);
            bas = b + 1;
        }
    }

    /// <summary>
    /// Reports tokens still present after filling. Pairs of two characters ("||") and any pair
    /// containing a space are skipped, so text that merely uses pipes is not reported. The list is
    /// distinct and sorted ordinally.
    /// </summary>
    private static List<string> KalanTokenlar(XDocument doc)
    {
        var liste = new List<string>();
        foreach (var p in doc.Descendants(W + "p"))
        {
            var metin = string.Concat(p.Descendants(W + "t").Select(x => x.Value));
            foreach (var t in TokenlariBul(metin))
                if (t.Length > 2 && !t.Contains(' '))
                    liste.Add(t);
        }
        return liste.Distinct().OrderBy(x => x, StringComparer.Ordinal).ToList();
    }

    private static string ParagrafMetni(XElement p) =>
        string.Concat(p.Descendants(W + "t").Select(x => x.Value));

    /// <summary>
    /// Builds a standalone run with the Segoe UI font. Bold and italic are always stated
    /// explicitly, on or off, so the paragraph style cannot switch them. The sz value is in
    /// half-points, so 19 means 9.5 pt.
    /// </summary>
    private static XElement Kosu(string metin, bool kalin, string renk, int sz, bool italik = false) => new(W + "r",
        new XElement(W + "rPr",
            new XElement(W + "rFonts",
                new XAttribute(W + "ascii", "Segoe UI"),
                new XAttribute(W + "hAnsi", "Segoe UI")),
            kalin ? new XElement(W + "b") : new XElement(W + "b", new XAttribute(W + "val", "0")),
            italik ? new XElement(W + "i") : new XElement(W + "i", new XAttribute(W + "val", "0")),
            new XElement(W + "color", new XAttribute(W + "val", renk)),
            new XElement(W + "sz", new XAttribute(W + "val", sz))),
        new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin));

    /// <summary>
    /// Finds the first paragraph starting with the prefix that contains " — " and no drawing. It
    /// clones that paragraph so a new caption inherits an existing caption's paragraph and run
    /// formatting, and puts the new text in its first w:t. Without such a paragraph it builds a
    /// bold caption with the fallback alignment.
    /// </summary>
    private static XElement BaslikKopyasi(XDocument doc, string onEk, string metin, string yedekHizalama)
    {
        var kaynak = doc.Descendants(W + "p")
            .FirstOrDefault(p =>
            {
                var m = ParagrafMetni(p).Trim();
                return m.StartsWith(onEk, StringComparison.Ordinal) && m.Contains(" — ")
                    && !p.Descendants(W + "drawing").Any();
            });
        if (kaynak is null)
            return new XElement(W + "p",
                new XElement(W + "pPr", new XElement(W + "jc", new XAttribute(W + "val", yedekHizalama))),
                Kosu(metin, true, BaslikZemin, 19));

        var yeni = new XElement(kaynak);
        var tler = yeni.Descendants(W + "t").ToList();
        if (tler.Count == 0) { yeni.Add(Kosu(metin, true, BaslikZemin, 19)); return yeni; }
        tler[0].Value = metin;
        tler[0].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        foreach (var t in tler.Skip(1))
            t.Value = "";
        return yeni;
    }

    /// <summary>
    /// Highest caption number for the prefix anywhere outside tables; returns 0 when there is none.
    /// </summary>
    private static int SonNumara(XDocument doc, string onEk)
    {
        var en = 0;
        foreach (var p in doc.Descendants(W + "p"))
            en = Math.Max(en, AltyaziNumarasi(p, onEk));
        return en;
    }

    /// <summary>Tablo dışındaki "Tablo 3 — …" / "Şekil 3a — …" altyazısının numarası; değilse 0.</summary>
    private static int AltyaziNumarasi(XElement p, string onEk)
    {
        // "Tablo 3a — X" yields 3. "Tablo 3 X" and "Tablo 3ab — X" yield 0 because, after at most
        // one lowercase letter and any spaces, an em dash must follow the number.
        if (p.Ancestors(W + "tbl").Any()) return 0;
        var metin = ParagrafMetni(p).Trim();
        if (!metin.StartsWith(onEk, StringComparison.Ordinal)) return 0;
        var bas = onEk.Length;
        var son = bas;
        while (son < metin.Length && char.IsDigit(metin[son])) son++;
        if (son == bas || !int.TryParse(metin.AsSpan(bas, son - bas), out var no)) return 0;
        var i = son;
        if (i < metin.Length && metin[i] >= 'a' && metin[i] <= 'z') i++;
        while (i < metin.Length && metin[i] == ' ') i++;
        if (i >= metin.Length || metin[i] != '—') return 0;
        return no;
    }

    /// <summary>
    /// Builds an auto-width table with single borders on every edge and inner line, and a header
    /// row marked to repeat. Data rows shorter than the column list are padded with empty cells,
    /// and values beyond it are dropped. The fixed 1000 widths are replaced by Bicimle for any
    /// table it resizes.
    /// </summary>
    private static XElement YeniTablo(IReadOnlyList<string> kolonlar, IEnumerable<IReadOnlyList<string>> satirlar)
    {
        XElement Kenar(string ad) => new(W + ad,
            new XAttribute(W + "val", "single"), new XAttribute(W + "sz", 4),
            new XAttribute(W + "color", KenarRenk));

        var tbl = new XElement(W + "tbl",
            new XElement(W + "tblPr",
                new XElement(W + "tblW", new XAttribute(W + "type", "auto"), new XAttribute(W + "w", 0)),
                new XElement(W + "tblBorders",
                    Kenar("top"), Kenar("left"), Kenar("bottom"), Kenar("right"),
                    Kenar("insideH"), Kenar("insideV"))),
            new XElement(W + "tblGrid", kolonlar.Select(_ => new XElement(W + "gridCol", new XAttribute(W + "w", 1000)))),
            new XElement(W + "tr",
                new XElement(W + "trPr", new XElement(W + "tblHeader")),
                kolonlar.Select(k => Hucre(k, true))));

        foreach (var s in satirlar)
            tbl.Add(new XElement(W + "tr",
                kolonlar.Select((_, i) => Hucre(i < s.Count ? s[i] : "", false))));

        return tbl;
    }

    /// <summary>
    /// Header cells are shaded with BaslikZemin and carry bold white text, and that fill is what
    /// later marks the row as a header. Body cells use BaslikZemin as their text colour.
    /// </summary>
    internal static XElement Hucre(string metin, bool baslik) => new(W + "tc",
        new XElement(W + "tcPr",
            new XElement(W + "tcW", new XAttribute(W + "type", "dxa"), new XAttribute(W + "w", 1000)),
            baslik
                ? new XElement(W + "shd",
                    new XAttribute(W + "val", "clear"),
                    new XAttribute(W + "color", "auto"),
                    new XAttribute(W + "fill", BaslikZemin))
                : null),
        new XElement(W + "p", Kosu(metin, baslik, baslik ? "FFFFFF" : BaslikZemin, 17)));

    // ---- bulgu listesi ----------------------------------------------------

    private static void SonucListesi(XDocument doc, IReadOnlyList<RetainingTahkikMaddesi> maddeler)
    {
        // With no findings the anchor paragraph is left exactly as it is.
        if (maddeler is null || maddeler.Count == 0) return;

        var sonuclar = doc.Descendants(W + "p")
            .FirstOrDefault(p => ParagrafMetni(p).Contains("|d_sonucMetni|", StringComparison.Ordinal));
        if (sonuclar is null) return;

        // The first run properties of the anchor serve as the formatting template for every run
        // built below.
        XElement? ornekRpr = sonuclar.Descendants(W + "rPr").FirstOrDefault();

        // Clones the template properties and replaces its bold setting. It inserts b after rFonts
        // and color before sz, keeping rPr children in schema order, and changes the colour only
        // when one is given.
        XElement Cumle(string metin, bool kalin, string? renk = null)
        {
            var rPr = ornekRpr is null ? new XElement(W + "rPr") : new XElement(ornekRpr);
            rPr.Elements(W + "b").Remove();
            var kalinOgesi = new XElement(W + "b");
            if (!kalin) kalinOgesi.SetAttributeValue(W + "val", "0");
            var rFonts = rPr.Element(W + "rFonts");
            if (rFonts is not null) rFonts.AddAfterSelf(kalinOgesi);
            else rPr.AddFirst(kalinOgesi);
            if (renk is not null)
            {
                rPr.Elements(W + "color").Remove();
                var renkOgesi = new XElement(W + "color", new XAttribute(W + "val", renk));
                var sz = rPr.Element(W + "sz");
                if (sz is not null) sz.AddBeforeSelf(renkOgesi);
                else rPr.Add(renkOgesi);
            }
            return new XElement(W + "r", rPr,
                new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin));
        }

        // A given value sets an equal left indent and hanging indent in twips, so the first line
        // starts at the margin.
        XElement Paragraf(int? asili, params XElement[] kosular)
        {
            var pPr = new XElement(W + "pPr",
                new XElement(W + "spacing", new XAttribute(W + "before", 0), new XAttribute(W + "after", 60)));
            if (asili is { } y)
                pPr.Add(new XElement(W + "ind", new XAttribute(W + "left", y), new XAttribute(W + "hanging", y)));
            pPr.Add(new XElement(W + "jc", new XAttribute(W + "val", "both")));
            return new XElement(W + "p", pPr, kosular);
        }

        // Counts only checks with Saglandi == false. A null (undetermined) result does not make
        // the overall verdict red.
        var saglanmayan = maddeler.Count(m => m.Saglandi == false);
        var genel = Paragraf(null,
            Cumle(QuadeLin.Ortak.OrtakDil.Sec("Genel Değerlendirme: ", "Overall Assessment: "), true),
            Cumle(RetainingRaporVeri.GenelSonucMetni(maddeler), true, saglanmayan > 0 ? Kirmizi : null));
        // Extra space after the overall line, and keepNext keeps it on the same page as the first
        // item.
        genel.Element(W + "pPr")!.Element(W + "spacing")!.SetAttributeValue(W + "after", 120);
        genel.Element(W + "pPr")!.AddFirst(new XElement(W + "keepNext"));

        var giris = new List<XElement> { genel };

        for (var i = 0; i < maddeler.Count; i++)
        {
            var m = maddeler[i];
            var kosular = new List<XElement>
            {
                Cumle((i + 1).ToString(CultureInfo.InvariantCulture) + ".\t", false),
                Cumle(m.Ad + (m.Saglandi == null || m.GirdiHatasi ? ": " : " "), false),
                Cumle(RetainingRaporVeri.HukumMetni(m), m.Saglandi == false, m.Saglandi == false ? Kirmizi : null)
            };
            if (!string.IsNullOrWhiteSpace(m.Ayrinti))
                kosular.Add(Cumle(" — " + m.Ayrinti.Trim(), false));
            kosular.Add(Cumle(".", false));

            // The tab stop and the hanging indent share the 425-twip position, so the numbers hang
            // and the text lines up at 425.
            var p = Paragraf(425, kosular.ToArray());
            p.Element(W + "pPr")!.AddFirst(new XElement(W + "tabs",
                new XElement(W + "tab", new XAttribute(W + "val", "left"), new XAttribute(W + "pos", 425))));
            giris.Add(p);
        }

        // sekmeleri w:tab öğelerine çevir
        foreach (var t in giris.Descendants(W + "t").Where(t => t.Value.Contains('\t')).ToList())
        {
            // A w:t cannot hold a tab, so each one is split and w:tab elements are put between the
            // parts: "1.\t" becomes a w:t "1." followed by a w:tab, and empty parts are dropped.
            var parcalar = t.Value.Split('\t');
            var runs = new List<XNode>();
            for (var i = 0; i < parcalar.Length; i++)
            {
                if (i > 0) runs.Add(new XElement(W + "tab"));
                if (parcalar[i].Length > 0) runs.Add(new XElement(W + "t",
                    new XAttribute(XNamespace.Xml + "space", "preserve"), parcalar[i]));
            }
            t.ReplaceWith(runs);
        }

        // The anchor paragraph is replaced by the overall line followed by one paragraph per
        // finding.
        sonuclar.ReplaceWith(giris);

        // Once the list is in place, the first table containing the |d_genelSonuc| token is
        // removed; when there is none, nothing further changes.
        var deChain = doc.Descendants(W + "tbl")
                .FirstOrDefault(tb => tb.Descendants(W + "p").Any(x => ParagrafMetni(x).Contains("|d_genelSonuc|", StringComparison.Ordinal)));
        if (deChain is not null) deChain.Remove();
    }

    private static void EkBloklar(XDocument doc, IReadOnlyList<RetainingRaporEkBlok> bloklar,
        IReadOnlyDictionary<string, byte[]>? gorseller)
    {
        // The anchor for each block is the first paragraph that contains CapaMetni and starts with
        // "Tablo". Content goes after the first table that follows the anchor among its siblings,
        // or after the anchor itself. Blocks that share an anchor are chained after the previous
        // one and lettered a, b, c…. From the 27th block on, the letter becomes the number sira +
        // 1. A block whose anchor is not found is skipped.
        if (bloklar is null || bloklar.Count == 0) return;

        // Aynı çapaya eklenen bloklar sırayla harflenir (3a, 3b, …) ve bir
        // öncekinin arkasına eklenir.
        var son = new Dictionary<XElement, (XElement son, int sira)>();

        foreach (var blok in bloklar)
        {
            var capa = doc.Descendants(W + "p")
                .FirstOrDefault(p =>
                {
                    var m = ParagrafMetni(p);
                    return m.Contains(blok.CapaMetni, StringComparison.Ordinal)
                        && m.TrimStart().StartsWith("Tablo", StringComparison.Ordinal);  // şekil başlığı değil tablo başlığı olmalı
                });
            if (capa is null) continue;

            var baglam = capa.ElementsAfterSelf().FirstOrDefault(e => e.Name == W + "tbl") ?? capa;
            var sira = 0;
            if (son.TryGetValue(capa, out var onceki)) { baglam = onceki.son; sira = onceki.sira; }
            var harf = sira < 26 ? ((char)('a' + sira)).ToString() : (sira + 1).ToString(CultureInfo.InvariantCulture);

            var icerik = new List<XElement>();
            // The image becomes a centred placeholder paragraph that Gorseller later turns into a
            // drawing. A figure caption is added only when image bytes exist.
            if (!string.IsNullOrWhiteSpace(blok.GorselAd)
                && gorseller is not null
                && gorseller.TryGetValue(blok.GorselAd, out var goruntu) && goruntu.Length > 0)
            {
                icerik.Add(new XElement(W + "p",
                    new XElement(W + "pPr", new XElement(W + "jc", new XAttribute(W + "val", "center"))),
                    Kosu("|#d_gorsel_" + blok.GorselAd + "|", false, BaslikZemin, 17)));
                // Numbers come from the highest caption up to and including the anchor. An anchor
                // "Tablo 3 — …" makes the second block here "Tablo 3b — …", and with no numbered
                // caption the text is "Tablo — …".
                var n = SonNumaraOnce(doc, capa, "Şekil ");
                icerik.Add(BaslikKopyasi(doc, "Şekil ",
                    (n > 0 ? $"Şekil {n}{harf} — " : "Şekil — ") + blok.GorselBaslik,
                    "center"));
            }
            var no = SonNumaraOnce(doc, capa, "Tablo ");
            icerik.Add(BaslikKopyasi(doc, "Tablo ",
                (no > 0 ? $"Tablo {no}{harf} — " : "Tablo — ") + blok.TabloBaslik,
                "left"));
            icerik.Add(YeniTablo(blok.Kolonlar, blok.Satirlar));
            if (!string.IsNullOrWhiteSpace(blok.AltNot))
                icerik.Add(new XElement(W + "p", Kosu(blok.AltNot, false, "6E7884", 15, true)));
            // Bold extra paragraphs get more space before them and keepNext, so they stay with the
            // text that follows; Girinti indents by 284 twips.
            foreach (var ekMetin in blok.Metinler ?? Array.Empty<RetainingRaporMetin>())
            {
                if (string.IsNullOrWhiteSpace(ekMetin.Metin)) continue;
                var pPr = new XElement(W + "pPr");
                if (ekMetin.Kalin) pPr.Add(new XElement(W + "keepNext"));
                pPr.Add(new XElement(W + "spacing", new XAttribute(W + "before", ekMetin.Kalin ? 160 : 0),
                    new XAttribute(W + "after", ekMetin.Kalin ? 60 : 40)));
                if (ekMetin.Girinti) pPr.Add(new XElement(W + "ind", new XAttribute(W + "left", 284)));
                icerik.Add(new XElement(W + "p", pPr, Kosu(ekMetin.Metin, ekMetin.Kalin, BaslikZemin, 17)));
            }

            baglam.AddAfterSelf(icerik);
            // icerik always holds at least a caption and a table, so its last element is where the
            // next block on this anchor is chained.
            son[capa] = (icerik[^1], sira + 1);
        }
    }

    /// <summary>
    /// Like SonNumara but stops after the anchor paragraph, so captions further down do not raise
    /// the number.
    /// </summary>
    private static int SonNumaraOnce(XDocument doc, XElement capa, string onEk)
    {
        var en = 0;
        foreach (var p in doc.Descendants(W + "p"))
        {
            en = Math.Max(en, AltyaziNumarasi(p, onEk));
            if (ReferenceEquals(p, capa)) break;
        }
        return en;
    }

    private static void KaynakTablosu(XDocument doc, IReadOnlyList<RetainingRaporKaynak> kaynaklar)
    {
        // The table number is one above the highest "Tablo" caption. Lettered captions such as
        // "Tablo 3a" count as 3, so blocks added by EkBloklar do not raise it.
        if (kaynaklar is null || kaynaklar.Count == 0) return;
        var body = doc.Root?.Element(W + "body");
        if (body is null) return;
        var kapakSonrasi = SonNumara(doc, "Tablo ") + 1;
        var baslik = BaslikKopyasi(doc, "Tablo ",
            "Tablo " + kapakSonrasi + " — " + QuadeLin.Ortak.OrtakDil.Sec("Kaynaklar ve Madde Referansları", "Sources and Clause References"),
            "left");
        var aciklama = new XElement(W + "p", Kosu(QuadeLin.Ortak.OrtakDil.Sec("Tablolarda köşeli parantezle ([1] …) ya da poz numarasıyla anılan kaynak, madde ve açıklama metinleri.", "Source, clause and explanation texts cited in the tables by bracketed references ([1] …) or by bar mark."), false, "6E7884", 15, true));
        var tablo = YeniTablo(
            new[] { QuadeLin.Ortak.OrtakDil.Sec("Atıf", "Ref."), QuadeLin.Ortak.OrtakDil.Sec("Kullanıldığı Yer", "Used In"), QuadeLin.Ortak.OrtakDil.Sec("Kaynak / Madde / Açıklama", "Source / Clause / Explanation") },
            kaynaklar.Select(k => (IReadOnlyList<string>)new[] { "[" + k.No + "]", k.Yer, k.Metin }));
        var ilk = new XElement(W + "p");
        // The block goes before the final sectPr, which has to stay the last child of the body.
        // The empty paragraph separates it from the content above.
        var sonSierme = body.Elements(W + "sectPr").LastOrDefault();
        if (sonSierme is not null)
            sonSierme.AddBeforeSelf(ilk, baslik, aciklama, tablo);
        else
            body.Add(ilk, baslik, aciklama, tablo);
    }

    // ---- biçim ------------------------------------------------------------

    private static void Bicimle(XDocument doc)
    {
        // Usable width in twips is the page width minus the left and right margins of the last
        // section; the defaults give 12240 − 1247 − 1020 = 9973. A result under 3000 is treated as
        // unreadable and replaced with 9972.
        var body = doc.Root?.Element(W + "body");
        if (body is null) return;

        var sectPr = body.Elements(W + "sectPr").LastOrDefault();
        var pg = sectPr?.Element(W + "pgSz");
        var mg = sectPr?.Element(W + "pgMar");
        var usablePage = Olcu(pg, "w", 12240) - Olcu(mg, "left", 1247) - Olcu(mg, "right", 1020);
        if (usablePage < 3000) usablePage = 9972;

        // Every paragraph holding a drawing is centred, including the image paragraphs that
        // Gorseller emptied of their pPr.
        foreach (var p in body.Descendants(W + "p").Where(p => p.Descendants(W + "drawing").Any()))
            Hizala(p, "center");

        // Tablodan önceki en fazla üç metin paragrafı tabloyla aynı sayfada kalsın.
        foreach (var tbl in body.Elements(W + "tbl").ToList())
        {
            // Walks back from each top-level table over at most three non-empty paragraphs and
            // gives each keepNext. Empty paragraphs are passed over without being counted or
            // marked. The walk stops at a drawing, a page break, a non-paragraph sibling, or after
            // marking a caption that starts with "Tablo" or "Table".
            var geri = 0;
            for (var n = tbl.ElementsBeforeSelf().LastOrDefault(); n is not null && n.Name == W + "p" && geri < 3; n = n.ElementsBeforeSelf().LastOrDefault())
            {
                if (n.Descendants(W + "drawing").Any()) break;          // şekil — dokunma
                if (n.Descendants(W + "br").Any(b => (string?)b.Attribute(W + "type") == "page")) break;
                var m = string.Concat(n.Descendants(W + "t").Select(t => t.Value)).Trim();
                if (m.Length == 0) continue;
                geri++;
                var pPr = n.Element(W + "pPr");
                if (pPr is null) { pPr = new XElement(W + "pPr"); n.AddFirst(pPr); }
                if (pPr.Element(W + "keepNext") is null)
                {
                    var stil = pPr.Element(W + "pStyle");
                    // keepNext goes after pStyle to keep pPr children in schema order.
                    if (stil is not null) stil.AddAfterSelf(new XElement(W + "keepNext"));
                    else pPr.AddFirst(new XElement(W + "keepNext"));
                }
                // Tablo altyazısında zincir biter.
                if (m.StartsWith("Tablo", StringComparison.Ordinal) || m.StartsWith("Table", StringComparison.Ordinal)) break;
            }
        }

        // Every table, nested ones included, is centred and gets row properties. Only tables with
        // no merged cells, no nested tables and equal cell counts per row are measured and
        // resized.
        foreach (var tbl in body.Descendants(W + "tbl").ToList())
        {
            var info = new TabloDuzeni();
            var tblPr = tbl.Element(W + "tblPr");
            if (tblPr is null) { tblPr = new XElement(W + "tblPr"); tbl.AddFirst(tblPr); }
            tblPr.Elements(W + "jc").Remove();
            var jc = new XElement(W + "jc", new XAttribute(W + "val", "center"));
            var tblW = tblPr.Element(W + "tblW");
            if (tblW is not null) tblW.AddAfterSelf(jc); else tblPr.AddFirst(jc);
            info.satirlar = tbl.Elements(W + "tr").ToList();
            if (info.satirlar.Count == 0) continue;
            SatirOzellikleri(info.satirlar);

            info.kolonSayisi = info.satirlar.Max(r => r.Elements(W + "tc").Count());
            if (info.kolonSayisi == 0) continue;
            // Birleşik hücreli, düzensiz ya da iç içe tablolara dokunulmaz.
            if (tbl.Descendants(W + "gridSpan").Any() || tbl.Descendants(W + "vMerge").Any()
                || info.satirlar.Any(r => r.Elements(W + "tc").Count() != info.kolonSayisi)
                || tbl.Descendants(W + "tbl").Any()) continue;

            // Olc uses the narrower padding for such tables, and the matching narrow cell margins
            // are written further down.
            info.darPay = info.kolonSayisi >= 8;                      // çok sütunlu tabloda hücre payı daraltılır
            info.baslikSatiriVar = info.satirlar[0].Descendants(W + "shd").Any(
                s => string.Equals((string?)s.Attribute(W + "fill"), BaslikZemin, StringComparison.OrdinalIgnoreCase));
            info.istenen = new double[info.kolonSayisi];
            info.enAz = new double[info.kolonSayisi];

            // Sığmayan tabloda önce başlık, sonra gövde puntosu kademeli küçültülür;
            // İngilizce çıktıda yine sığmazsa Arial Narrow kullanılır.
            info.dar = 1.0;
            var sigma = usablePage;
            var toplamProjedegi = 1.0;
            var govdeProjedegi = 1.0;
            info.Olc(toplamProjedegi, govdeProjedegi);
            // The ladder is tried until the summed minimum widths fit. Header sizes drop first, to
            // 90, 80 and then 75 percent, and body sizes follow, to 90, 82 and then 75 percent.
            // The header factor applies only when a header row was detected. The factors stay at
            // the last step tried, even if nothing fits.
            foreach (var (basToplam, govdeOlcek) in new[] { (0.90, 1.0), (0.80, 1.0), (0.75, 1.0), (0.75, 0.90), (0.75, 0.82), (0.75, 0.75) })
            {
                if (info.enAz.Sum() <= sigma) break;
                toplamProjedegi = info.baslikSatiriVar ? basToplam : 1.0;
                govdeProjedegi = govdeOlcek;
                info.Olc(toplamProjedegi, govdeProjedegi);
            }

            // For English output only, a width factor of 0.84 is applied, and every rFonts in the
            // table switches to Arial Narrow.
            if (info.enAz.Sum() > sigma && OrtakDil.IngilizceMi)
            {
                info.dar = 0.84;
                info.Olc(toplamProjedegi, govdeProjedegi);
                foreach (var rFonts in tbl.Descendants(W + "rFonts"))
                {
                    rFonts.SetAttributeValue(W + "ascii", "Arial Narrow");
                    rFonts.SetAttributeValue(W + "hAnsi", "Arial Narrow");
                    rFonts.SetAttributeValue(W + "cs", "Arial Narrow");
                }
            }

            // Rewrites sz and szCs in the affected rows. A size of 19 at 0.80 becomes round(15.2)
            // = 15, while 15 at 0.75 would give 11 but is held at the floor of 13.
            if (toplamProjedegi < 1.0 || govdeProjedegi < 1.0)
                for (int satirIndex = 0; satirIndex < info.satirlar.Count; satirIndex++)
                {
                    var katsayi = satirIndex == 0 && info.baslikSatiriVar ? toplamProjedegi : govdeProjedegi;
                    if (katsayi >= 1.0) continue;
                    foreach (var sz in info.satirlar[satirIndex].Descendants().Where(e => e.Name == W + "sz" || e.Name == W + "szCs"))
                    {
                        if (int.TryParse((string?)sz.Attribute(W + "val"), out var p) && p > 0)
                            sz.SetAttributeValue(W + "val", KucukBaslikPuntosu(p, katsayi).ToString());
                    }
                }

            // Sütun genişlikleri: sığıyorsa istenen, hiç sığmıyorsa en az genişlikler
            // orantılı küçültülür, arada kalan pay ise istenen fazlalığa göre dağıtılır.
            var ust = usablePage;
            var istenen = new double[info.kolonSayisi];
            // The desired widths are used when they fit. If even the minimum widths are too wide,
            // they are scaled down proportionally. Otherwise each column gets its minimum plus a
            // share of the spare width in proportion to its surplus. Example: minimum [1000,
            // 1000], desired [3000, 1000], usable 3000 → spare 1000, total surplus 2000 → widths
            // [2000, 1000].
            if (info.istenen.Sum() <= ust) info.istenen.CopyTo(istenen, 0);
            else if (info.enAz.Sum() >= ust)
                for (int i = 0; i < info.kolonSayisi; i++)
                    istenen[i] = info.enAz[i] * ust / info.enAz.Sum();
            else
            {
                var fazla = ust - info.enAz.Sum();
                var watt = Math.Max(1e-6, info.istenen.Sum() - info.enAz.Sum());
                for (int i = 0; i < info.kolonSayisi; i++)
                    istenen[i] = info.enAz[i] + fazla * (info.istenen[i] - info.enAz[i]) / watt;
            }
            // Widths are floored to whole twips, so the table width is the exact sum of its
            // columns.
            var kolon = istenen.Select(g => (int)Math.Floor(g)).ToArray();

            tblPr.Elements(W + "tblLayout").Remove();
            // tblW may have been absent when jc was placed, so it is looked up again and created
            // when still missing.
            if (tblW is null) tblW = tblPr.Element(W + "tblW");
            if (tblW is null) { tblW = new XElement(W + "tblW"); tblPr.AddFirst(tblW); }
            tblW.SetAttributeValue(W + "type", "dxa");
            tblW.SetAttributeValue(W + "w", kolon.Sum());

            tblPr.Elements(W + "tblCellMar").Remove();
            var tblLayout = new XElement(W + "tblLayout", new XAttribute(W + "type", "fixed"));
            // Fixed layout makes the widths take effect. It goes after shd, tblBorders or jc,
            // whichever is found first, to respect tblPr child order. Earlier cell margins are
            // always removed, and the narrow ones are added back only for wide tables.
            var stilAde = tblPr.Element(W + "shd") ?? tblPr.Element(W + "tblBorders") ?? tblPr.Element(W + "jc");
            if (stilAde is not null) stilAde.AddAfterSelf(tblLayout);
            else tblPr.Add(tblLayout);
            if (info.darPay)
                tblLayout.AddAfterSelf(new XElement(W + "tblCellMar",
                    new XElement(W + "left", new XAttribute(W + "w", DarPay), new XAttribute(W + "type", "dxa")),
                    new XElement(W + "right", new XAttribute(W + "w", DarPay), new XAttribute(W + "type", "dxa"))));

            var grid = tbl.Element(W + "tblGrid");
            var yeniGrid = new XElement(W + "tblGrid",
                kolon.Select(g => new XElement(W + "gridCol", new XAttribute(W + "w", g))));
            if (grid is not null) grid.ReplaceWith(yeniGrid);
            else tblPr.AddAfterSelf(yeniGrid);

            // Equal cell counts were checked above, so kolon[i] exists for every cell; each tcW is
            // replaced and put first in tcPr.
            foreach (var tr in info.satirlar)
            {
                var hucreler = tr.Elements(W + "tc").ToList();
                for (int i = 0; i < hucreler.Count; i++)
                {
                    var tcPr = hucreler[i].Element(W + "tcPr");
                    if (tcPr is null) { tcPr = new XElement(W + "tcPr"); hucreler[i].AddFirst(tcPr); }
                    tcPr.Elements(W + "tcW").Remove();
                    tcPr.AddFirst(new XElement(W + "tcW",
                        new XAttribute(W + "type", "dxa"), new XAttribute(W + "w", kolon[i])));
                }
            }
        }
    }

    /// <summary>
    /// Parses an attribute with the invariant culture. A missing element, missing attribute or
    /// unparsable text all give the fallback value.
    /// </summary>
    internal static double Olcu(XElement? e, string ad, double yedek) =>
        double.TryParse((string?)e?.Attribute(W + ad), NumberStyles.Float, CultureInfo.InvariantCulture, out var deger)
            ? deger : yedek;

    /// <summary>Satırlar sayfada bölünmez, tam yükseklikler en az yüksekliğe çevrilir,
    /// başlık satırı her sayfada tekrarlanır.</summary>
    private static void SatirOzellikleri(List<XElement> satirlar)
    {
        // A header is recognised only when the table has more than one row.
        var baslikVar = satirlar.Count > 1 && satirlar[0].Descendants(W + "shd").Any(
            x => string.Equals((string?)x.Attribute(W + "fill"), BaslikZemin, StringComparison.OrdinalIgnoreCase));
        for (var i = 0; i < satirlar.Count; i++)
        {
            var tr = satirlar[i];
            var trPr = tr.Element(W + "trPr");
            if (trPr is null)
            {
                trPr = new XElement(W + "trPr");
                // A new trPr goes after tblPrEx, which comes first in a row.
                var tblPrEx = tr.Element(W + "tblPrEx");
                if (tblPrEx is not null) tblPrEx.AddAfterSelf(trPr);
                else tr.AddFirst(trPr);
            }
            if (trPr.Element(W + "cantSplit") is null)
                trPr.AddFirst(new XElement(W + "cantSplit"));
            foreach (var yukseklik in trPr.Elements(W + "trHeight").Where(x => (string?)x.Attribute(W + "hRule") == "exact"))
                yukseklik.SetAttributeValue(W + "hRule", "atLeast");
            if (i == 0 && baslikVar && trPr.Element(W + "tblHeader") is null)
                trPr.Add(new XElement(W + "tblHeader"));
        }
    }

    /// <summary>
    /// Values are half-points. Scaling never goes below 13, or below the original size when that is
    /// already under 13: 17 at 0.75 gives round(12.75) = 13, and 12 stays 12.
    /// </summary>
    private static int KucukBaslikPuntosu(int yarimPunto, double olcek)
    {
        if (olcek >= 1.0) return yarimPunto;
        return Math.Max(Math.Min(yarimPunto, 13), (int)Math.Round(yarimPunto * olcek));
    }

    private static string CiktiDilinde(string metin)
    {
        // Blank text and non-English output are returned unchanged; otherwise the text is passed
        // through OrtakDil.Metin.
        if (!string.IsNullOrWhiteSpace(metin) && OrtakDil.IngilizceMi)
            return OrtakDil.Metin(metin);
        return metin;
    }

    /// <summary>
    /// Per-table measurement state for Bicimle. satirlar and both arrays must be set before Olc is
    /// called, and Olc assumes every row has kolonSayisi cells. dar is a width factor for the font,
    /// 1.0 normally and 0.84 with Arial Narrow.
    /// </summary>
    private sealed class TabloDuzeni
    {
        public int kolonSayisi;
        public double[] istenen = null!;
        public double[] enAz = null!;
        public List<XElement> satirlar = null!;
        public bool baslikSatiriVar;
        public double dar = 1.0;
        public bool darPay;

        public void Olc(double baslikOlcegi, double govdeOlcegi = 1.0)
        {
            // Both arrays are cleared so each call measures afresh with the current scale factors.
            Array.Clear(istenen);
            Array.Clear(enAz);
            for (int satirIndex = 0; satirIndex < satirlar.Count; satirIndex++)
            {
                var hucreler = satirlar[satirIndex].Elements(W + "tc").ToList();
                var baslikSatiri = satirIndex == 0 && baslikSatiriVar;
                for (int i = 0; i < kolonSayisi; i++)
                {
                    var tc = hucreler[i];
                    var szElement = tc.Descendants(W + "sz").Select(s => (string?)s.Attribute(W + "val")).FirstOrDefault();
                    // Uses the first sz in the cell, or 19 half-points when none is present.
                    // Scaling applies only when an sz element exists.
                    var szVal = int.TryParse(szElement, out var k) && k > 0 ? k : 19;
                    if (szElement is not null)
                        szVal = KucukBaslikPuntosu(szVal, baslikSatiri ? baslikOlcegi : govdeOlcegi);
                    var kalinMi = baslikSatiri || tc.Descendants(W + "b").Any(e =>
                        !string.Equals((string?)e.Attribute(W + "val"), "0", StringComparison.Ordinal)
                        && !string.Equals((string?)e.Attribute(W + "val"), "false", StringComparison.OrdinalIgnoreCase));
                    // Twips per em: half-points / 2 gives points, and × 20 gives twips, with bold
                    // text counted 8 percent wider. A size of 17 gives 170 twips per em.
                    var puntoKatsayisi = szVal / 2.0 * 20.0 * (kalinMi ? 1.08 : 1.0) * dar;
                    var ikiPaydaArasindakiBosluk = darPay ? 174 : 370;

                    // In English output each paragraph is measured as one line of its translated
                    // text; otherwise lines are split at w:br and w:cr.
                    var metinSatirlari = tc.Descendants(W + "p")
                        .SelectMany(p => OrtakDil.IngilizceMi
                            ? new[] { CiktiDilinde(string.Concat(p.Descendants(W + "t").Select(x => x.Value))) }
                            : HucreSatirlari(p))
                        .ToList();
                    var enUzunKelime = metinSatirlari.SelectMany(s => s.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        .Select(KelimeEm).DefaultIfEmpty(0).Max();
                    var enUzunSatir = metinSatirlari.Select(s => s.Trim().Length).DefaultIfEmpty(0).Max();
                    enUzunKelime *= baslikSatiri ? 1.12 : 1.08;

                    // Header cells want room for their longest word, and body cells for their
                    // longest line, capped at 42 characters of 0.62 em. Worked case: body, sz 17,
                    // a 50-character line and a 5 em word, which becomes 5.4 em after the 1.08
                    // factor. Desired width = 26.04 × 170 + 370 = 4796.8, and minimum width = 5.4
                    // × 170 + 370 = 1288 twips.
                    var c = baslikSatiri ? enUzunKelime : Math.Min(enUzunSatir, 42) * 0.62;
                    istenen[i] = Math.Max(istenen[i], c * puntoKatsayisi + ikiPaydaArasindakiBosluk);
                    enAz[i] = Math.Max(enAz[i], Math.Min(enUzunKelime, baslikSatiri ? 14.879999999999999 : 9.6) * puntoKatsayisi + ikiPaydaArasindakiBosluk);
                }
            }

            // The desired width of a column is never left below its minimum.
            for (int i = 0; i < kolonSayisi; i++) istenen[i] = Math.Max(istenen[i], enAz[i]);
        }
    }

    /// <summary>Kelimenin yaklaşık genişliği (em).</summary>
    private static double KelimeEm(string k)
    {
        // Adds per-character em estimates by letter class, with a floor of 0.62 em per character.
        // "Mw1" gives 0.92 + 0.88 + 0.60 = 2.40, while "ill" gives 0.96, which the floor raises to
        // 1.86.
        var em = 0.0;
        foreach (var ch in k)
            em += char.IsUpper(ch) ? (ch == 'M' || ch == 'W' ? 0.92 : 0.72)
                : char.IsDigit(ch) ? 0.60
                : ch is 'm' or 'w' ? 0.88
                : "iljtf.,:;|!'()[]/ ".IndexOf(ch) >= 0 ? 0.32 : 0.57;
        return Math.Max(0.62 * k.Length, em); // genel kural tabanı
    }

    /// <summary>Paragraftaki satır sonlarına göre bölünmüş metin satırları.</summary>
    private static IEnumerable<string> HucreSatirlari(XElement p)
    {
        // Text t, br, t yields two lines. A paragraph without breaks yields one, and an empty
        // paragraph yields a single empty string.
        var sb = new StringBuilder();
        foreach (var e in p.Descendants())
        {
            if (e.Name == W + "t") sb.Append(e.Value);
            else if (e.Name == W + "br" || e.Name == W + "cr") { yield return sb.ToString(); sb.Clear(); }
        }
        yield return sb.ToString();
    }

    /// <summary>Paragrafın yatay hizasını ayarlar; jc, pPr içindeki rPr'den önce gelir.</summary>
    private static void Hizala(XElement p, string deger)
    {
        // Any existing jc is removed first, so the paragraph ends up with exactly one alignment.
        var pPr = p.Element(W + "pPr");
        if (pPr is null) { pPr = new XElement(W + "pPr"); p.AddFirst(pPr); }
        pPr.Elements(W + "jc").Remove();
        var jc = new XElement(W + "jc", new XAttribute(W + "val", deger));
        var rPr = pPr.Element(W + "rPr");
        if (rPr is not null) rPr.AddBeforeSelf(jc); else pPr.Add(jc);
    }

    // ---- alanlar -----------------------------------------------------------

    /// <summary>Word'ün belge açılışında alanları güncellemesini sağlar.</summary>
    internal static void AcilistaAlanGuncelle(ZipArchive zip)
    {
        // When the settings part is missing, it is created along with its document relationship
        // and content-type override.
        var girdi = zip.GetEntry("word/settings.xml");
        XDocument ayar;
        if (girdi is null)
        {
            ayar = new XDocument(new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName)));
            IliskiTipliEkle(zip, "settings.xml",
                "http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings");
            IcerikTipiEkle(zip, "/word/settings.xml",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml");
        }
        else using (var s = girdi.Open()) ayar = XDocument.Load(s);

        var root = ayar.Root;
        if (root is null) return;
        var ekle = root.Element(W + "updateFields");
        // An existing updateFields is switched on. Otherwise the new element goes before the first
        // sibling named in the list, or last when none is present.
        if (ekle is not null) ekle.SetAttributeValue(W + "val", "true");
        else
        {
            // updateFields, şemadaki sırasına göre bu öğelerden önce gelmelidir.
            var izinli = new[] { "hdrShapeDefaults", "footnotePr", "endnotePr", "compat", "docVars", "rsids",
                "mathPr", "attachedSchema", "themeFontLang", "clrSchemeMapping", "doNotIncludeSubdocsInStats",
                "doNotAutoCompressPictures", "forceUpgrade", "captions", "readModeInkLockDown", "smartTagType",
                "schemaLibrary", "shapeDefaults", "doNotEmbedSmartTags", "decimalSymbol", "listSeparator" };
            var yeni = new XElement(W + "updateFields", new XAttribute(W + "val", "true"));
            var sonraki = root.Elements().FirstOrDefault(e => izinli.Contains(e.Name.LocalName));
            if (sonraki is not null) sonraki.AddBeforeSelf(yeni);
            else root.Add(yeni);
        }

        // The old entry exists only when settings were loaded; a new part is simply created.
        girdi?.Delete();
        using var o = zip.CreateEntry("word/settings.xml", CompressionLevel.Optimal).Open();
        using var w = new StreamWriter(o, new UTF8Encoding(false));
        ayar.Save(w, SaveOptions.DisableFormatting);
    }

    /// <summary>Tablo/Şekil önekli paragrafın başındaki numarayı gerçek alana
    /// çevirir. Başka biçimdeki paragraflara dokunmaz.</summary>
    internal static int AltyaziAlanlari(XDocument doc)
    {
        // Only top-level body paragraphs are handled, and those that already contain a field are
        // skipped. Returns the number of captions converted.
        var body = doc.Root?.Element(W + "body");
        if (body is null) return 0;
        var sayi = 0;
        foreach (var p in body.Elements(W + "p").ToList())
        {
            if (p.Descendants(W + "instrText").Any() || p.Descendants(W + "fldSimple").Any()) continue;
            var metin = ParagrafMetni(p);
            // Group 1 is the prefix word, group 2 the number and group 3 the optional letter.
            // Group indexes refer to the joined text, which NumarayiAlanYap maps back to a single
            // w:t. A lettered caption such as "Tablo 3a —" gets \c, so it repeats the current
            // count instead of advancing it.
            var m = AltyaziNo.Match(metin);
            if (m.Success && NumarayiAlanYap(p, m.Groups[2].Index, m.Groups[2].Length, m.Groups[1].Value,
                    m.Groups[3].Length > 0))
                sayi++;
        }
        return sayi;
    }

    private static readonly Regex AltyaziNo = new(
        @"^\s*(Tablo|Şekil)\s+(\d+)([a-z]?)\s*—",
        RegexOptions.CultureInvariant);

    /// <summary>Numarayı içeren çalıştırmayı ön ek, SEQ alanı ve son ek
    /// çalıştırmalarına böler.</summary>
    private static bool NumarayiAlanYap(XElement p, int bas, int uzunluk, string ad, bool tekrar)
    {
        // Finds the w:t that holds the whole number. With texts "Tablo " and "12 — Başlık", the
        // number at 6 with length 2 falls in the second element at offset 0.
        var tler = p.Descendants(W + "t").ToList();
        if (tler.Count == 0) return false;
        XElement? hedef = null;
        int alanBasi = 0;
        {
            int konum = 0;
            foreach (var t in tler)
            {
                var l = t.Value.Length;
                if (bas >= konum && bas + uzunluk <= konum + l) { hedef = t; alanBasi = bas - konum; break; }
                konum += l;
            }
        }
        // Joining the text into the first element drops any formatting that differed between the
        // runs.
        if (hedef is null)
        {
            // Numara birden çok metne bölünmüşse metni ilk öğede birleştir.
            Yaz(tler, string.Concat(tler.Select(x => x.Value)));
            hedef = tler[0];
            alanBasi = bas;
        }

        XElement T(string s) => new(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), s);

        // Yalnız basit metin çalıştırmaları bölünür.
        var calistirma = hedef.Parent;
        // Returns false and leaves the paragraph unchanged unless the run holds only its
        // properties and this one w:t.
        if (calistirma is null || calistirma.Name != W + "r") return false;
        if (calistirma.Elements().Any(e => e.Name != W + "rPr" && e != hedef)) return false;
        var rPr = calistirma.Element(W + "rPr");
        var tam = hedef.Value;
        var onEk = tam.Substring(0, alanBasi);
        var sayi = tam.Substring(alanBasi, uzunluk);
        var sonEk = tam.Substring(alanBasi + uzunluk);

        // Each new run gets its own copy of the original run properties; when there are none, the
        // null child is skipped.
        XElement Kosu(XElement icerik) => new(W + "r",
            rPr is null ? null : new XElement(rPr), // null elemanlar otomatik atlanır
            icerik);

        var yeni = new List<XElement>();
        if (onEk.Length > 0) yeni.Add(Kosu(T(onEk)));
        yeni.Add(Kosu(new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "begin"))));
        // Builds a complex field of begin, instruction, separate, the current number as the
        // visible result, and end. An example instruction is " SEQ Tablo \* ARABIC ".
        yeni.Add(Kosu(new XElement(W + "instrText", new XAttribute(XNamespace.Xml + "space", "preserve"), " SEQ " + ad + (tekrar ? " \\c" : "") + " \\* ARABIC ")));
        yeni.Add(Kosu(new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "separate"))));
        yeni.Add(Kosu(T(sayi)));
        yeni.Add(Kosu(new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "end"))));
        if (sonEk.Length > 0) yeni.Add(Kosu(T(sonEk)));
        calistirma.ReplaceWith(yeni);
        return true;
    }

    /// <summary>SEQ alanlarının görünen sonuçlarını belge sırasına göre yeniden
    /// hesaplar (<c>\r</c> sayacı sıfırlar, <c>\c</c> artırmaz).</summary>
    internal static int SeqOnbellegi(XDocument doc)
    {
        // Counters are kept per sequence name across the whole document, in document order. Field
        // state starts fresh in each paragraph. Instruction text is collected only at depth 1
        // before separate, and result text only at depth 1 after it, so nested fields are left
        // out. Returns the number of results changed.
        var sayaclar = new Dictionary<string, int>(StringComparer.Ordinal);
        var sayi = 0;
        foreach (var p in doc.Descendants(W + "p").ToList())
        {
            var top = new StringBuilder();
            List<XElement>? sonuc = null;
            int derine = 0;
            foreach (var e in p.Descendants())
            {
                if (e.Name == W + "fldChar")
                {
                    var t = (string?)e.Attribute(W + "fldCharType");
                    if (t == "begin") { derine++; if (derine == 1) { top.Clear(); sonuc = null; } }
                    else if (t == "separate" && derine == 1) sonuc = new List<XElement>();
                    else if (t == "end" && derine > 0) { derine--; if (derine == 0) { sayi += SeqUygula(top.ToString(), sonuc, sayaclar); sonuc = null; } }
                }
                else if (e.Name == W + "instrText" && derine == 1 && sonuc is null) top.Append(e.Value);
                else if (e.Name == W + "t" && derine == 1 && sonuc is not null) sonuc.Add(e);
            }
        }
        return sayi;
    }

    /// <summary>
    /// Group 1 is the sequence name, and group 2 everything after it, including switches.
    /// </summary>
    private static readonly Regex SeqTalimat = new(@"^\s*SEQ\s+(\S+)(.*)$",
        RegexOptions.Singleline | RegexOptions.CultureInvariant);

    private static int SeqUygula(string talimat, List<XElement>? sonuc, Dictionary<string, int> sayaclar)
    {
        // With SEQ Tablo fields in order — a plain one, one with \c, then one with \r 5 — the
        // results are 1, 1 and 5. A result already equal to the computed number is not rewritten
        // and does not count.
        var eslesme = SeqTalimat.Match(talimat);
        if (!eslesme.Success || sonuc is null || sonuc.Count == 0) return 0;
        var ad = eslesme.Groups[1].Value;
        var kalan = eslesme.Groups[2].Value;
        sayaclar.TryGetValue(ad, out var deger);
        var yenileme = Regex.Match(kalan, @"\\r\s*(\d+)");  // sayacı yeniden başlat
        if (yenileme.Success) deger = int.Parse(yenileme.Groups[1].Value, CultureInfo.InvariantCulture);
        else if (!Regex.IsMatch(kalan, @"\\c\b"))          // \c yoksa bir artır
            deger++;
        sayaclar[ad] = deger;
        var metin = deger.ToString(CultureInfo.InvariantCulture);
        if (string.Concat(sonuc.Select(t => t.Value)) == metin) return 0;
        Yaz(sonuc, metin);
        return 1;
    }

    /// <summary>İçindekiler / tablolar / şekiller listesi alanının yer tutucu metni.</summary>
    internal static string IcindekilerYerTutucuMetni(string talimat)
    {
        // The instruction is matched by its quoted "Şekil" or "Tablo" caption label. Figures take
        // precedence when both appear, and anything else gets the table-of-contents text.
        bool sekilSemasi = talimat.Contains("\"Şekil\"", StringComparison.Ordinal);
        bool tabloSemasi = talimat.Contains("\"Tablo\"", StringComparison.Ordinal);
        if (!sekilSemasi)
            return !tabloSemasi
                ? QuadeLin.Ortak.OrtakDil.Sec("Alanları güncellemek için F9 — içindekiler Word açılışta kendiliğinden güncellenir.", "Press F9 to update fields — the table of contents is updated automatically when Word opens.")
                : QuadeLin.Ortak.OrtakDil.Sec("Alanları güncellemek için F9 — tablolar listesi Word açılışta kendiliğinden güncellenir.", "Press F9 to update fields — the list of tables is updated automatically when Word opens.");
        return QuadeLin.Ortak.OrtakDil.Sec("Alanları güncellemek için F9 — şekiller listesi Word açılışta kendiliğinden güncellenir.", "Press F9 to update fields — the list of figures is updated automatically when Word opens.");
    }

    internal static int IcindekilerYerTutucu(XDocument doc)
    {
        var sayi = 0;
        // Only paragraphs whose joined instruction text begins with TOC are handled. Only result
        // text inside that same paragraph, between separate and end, is replaced by the update
        // hint.
        foreach (var p in doc.Descendants(W + "p").ToList())
        {
            var alan = string.Concat(p.Descendants(W + "instrText").Select(i => i.Value));
            if (!alan.TrimStart().StartsWith("TOC", StringComparison.Ordinal)) continue;
            var tler = new List<XElement>();
            var gorunum = false;
            foreach (var e in p.Descendants())
            {
                if (e.Name == W + "fldChar")
                {
                    var t = (string?)e.Attribute(W + "fldCharType");
                    if (t == "separate") gorunum = true;
                    else if (t == "end") gorunum = false;
                }
                else if (e.Name == W + "t" && gorunum) tler.Add(e);
            }
            if (tler.Count == 0) continue;
            Yaz(tler, IcindekilerYerTutucuMetni(alan));
            sayi++;
        }
        return sayi;
    }

    /// <summary>
    /// İçindekiler yer imiyle işaretli gövde öğeleri ile TOC alanı içeren paragraflar.
    /// </summary>
    internal static List<XElement> IcindekilerBlogu(XElement govde)
    {
        // Collects body children from the one holding the GP_Icindekiler bookmarkStart up to the
        // one holding the bookmarkEnd with the same id. When no end is found, collection runs to
        // the end of the body. Any TOC paragraph not already collected is added afterwards.
        var blok = new List<XElement>();
        var kalan = govde.Elements().ToList();
        string? kimlik = null;
        foreach (var e in kalan)
        {
            if (kimlik is null)
            {
                var baslik = e.DescendantsAndSelf(W + "bookmarkStart")
                    .FirstOrDefault(b => (string?)b.Attribute(W + "name") == IcindekilerYerImi);
                if (baslik is null) continue;
                kimlik = (string?)baslik.Attribute(W + "id") ?? "";
            }
            blok.Add(e);
            if (e.DescendantsAndSelf(W + "bookmarkEnd").Any(b => (string?)b.Attribute(W + "id") == kimlik)) break;
        }

        // Yer imi kullanmayan şablonlar için TOC talimatı içeren paragraflar da alınır.
        foreach (var e in kalan)
        {
            if (blok.Contains(e) || e.Name != W + "p") continue;
            if (e.Descendants(W + "instrText").Any(i => i.Value.TrimStart().StartsWith("TOC", StringComparison.Ordinal)))
                blok.Add(e);
        }
        return blok;
    }

    private static void IliskiTipliEkle(ZipArchive zip, string hedef, string tip)
    {
        // Adds nothing when the relationships part is missing or a relationship of this type
        // already exists. The id is "rIdAyar" plus the first free number, so rIdAyar2 when
        // rIdAyar1 is taken.
        var rels = zip.GetEntry("word/_rels/document.xml.rels");
        if (rels is null) return;
        XDocument doc;
        using (var s = rels.Open()) doc = XDocument.Load(s);
        var root = doc.Root!;
        if (root.Elements(PR + "Relationship").Any(e => (string?)e.Attribute("Type") == tip)) return;
        var sayi = 1;
        while (root.Elements(PR + "Relationship").Any(e => (string?)e.Attribute("Id") == "rIdAyar" + sayi)) sayi++;
        root.Add(new XElement(PR + "Relationship",
            new XAttribute("Id", "rIdAyar" + sayi),
            new XAttribute("Type", tip),
            new XAttribute("Target", hedef)));
        rels.Delete();
        using var o = zip.CreateEntry("word/_rels/document.xml.rels", CompressionLevel.Optimal).Open();
        using var w = new StreamWriter(o, new UTF8Encoding(false));
        doc.Save(w, SaveOptions.DisableFormatting);
    }

    private static void IcerikTipiEkle(ZipArchive zip, string parca, string tip)
    {
        // Adds an Override only when none exists for the part name, and the content-types entry is
        // recreated to save it.
        var girdi = zip.GetEntry("[Content_Types].xml");
        if (girdi is null) return;
        XDocument doc;
        using (var s = girdi.Open()) doc = XDocument.Load(s);
        var root = doc.Root!;
        if (root.Elements(CT + "Override").Any(e => (string?)e.Attribute("PartName") == parca)) return;
        root.Add(new XElement(CT + "Override",
            new XAttribute("PartName", parca), new XAttribute("ContentType", tip)));
        girdi.Delete();
        using var o = zip.CreateEntry("[Content_Types].xml", CompressionLevel.Optimal).Open();
        using var w = new StreamWriter(o, new UTF8Encoding(false));
        doc.Save(w, SaveOptions.DisableFormatting);
    }

    /// <summary>PAGE alanı içermeyen alt bilgilere sağa hizalı
    /// "Sayfa <c>PAGE</c> / <c>NUMPAGES</c>" satırı ekler.</summary>
    private static void SayfaNumarasi(ZipArchive zip)
    {
        // Footer targets are normalised to zip paths: "footer1.xml" and "/word/footer1.xml" both
        // become "word/footer1.xml".
        var rels = zip.GetEntry("word/_rels/document.xml.rels");
        if (rels is null) return;
        XDocument doc;
        using (var s = rels.Open()) doc = XDocument.Load(s);
        var footerlar = doc.Root?.Elements(PR + "Relationship")
            .Where(e => ((string?)e.Attribute("Type") ?? "").EndsWith("/footer", StringComparison.Ordinal))
            .Select(e => "word/" + ((string?)e.Attribute("Target") ?? "").TrimStart('/').Replace("word/", ""))
            .Distinct().ToList() ?? new List<string>();

        // Uses simple fields whose placeholder result "1" shows until Word updates the fields.
        XElement Alan(string instr) => new(W + "fldSimple", new XAttribute(W + "instr", " " + instr + " "),
            Kosu("1", false, "6E7884", 15));

        foreach (var ad in footerlar)
        {
            var girdi = zip.GetEntry(ad);
            if (girdi is null) continue;
            XDocument parca;
            using (var s = girdi.Open()) parca = XDocument.Load(s);
            var kok = parca.Root;
            if (kok is null) continue;
            // Footers already mentioning PAGE are skipped. NUMPAGES also contains that text, so a
            // footer with only a total is skipped too.
            if (kok.Descendants(W + "fldSimple").Any(f => ((string?)f.Attribute(W + "instr") ?? "").Contains("PAGE"))
                || kok.Descendants(W + "instrText").Any(t => t.Value.Contains("PAGE"))) continue;
            kok.Add(new XElement(W + "p",
                new XElement(W + "pPr", new XElement(W + "jc", new XAttribute(W + "val", "right"))),
                Kosu(QuadeLin.Ortak.OrtakDil.Sec("Sayfa ", "Page "), false, "6E7884", 15), Alan("PAGE"),
                Kosu(" / ", false, "6E7884", 15), Alan("NUMPAGES")));
            girdi.Delete();
            using var o = zip.CreateEntry(ad, CompressionLevel.Optimal).Open();
            using var w = new StreamWriter(o, new UTF8Encoding(false));
            parca.Save(w, SaveOptions.DisableFormatting);
        }
    }

    private static int Gorseller(ZipArchive zip, XDocument doc, RetainingRaporPaketi paket,
        IReadOnlyDictionary<string, byte[]>? gorseller, double genislikCm)
    {
        // sira numbers only the images actually placed, giving the part names media/dayanma1.png,
        // media/dayanma2.png and so on, plus the drawing ids.
        var sayi = 0;
        var sira = 0;
        foreach (var p in doc.Descendants(W + "p").ToList())
        {
            var metin = string.Concat(p.Descendants(W + "t").Select(x => x.Value)).Trim();
            if (!metin.StartsWith("|#d_gorsel_", StringComparison.Ordinal)) continue;

            // The name is the text after the prefix, with trailing pipes trimmed. A missing or
            // empty image removes the whole placeholder paragraph.
            var ad = metin.Substring("|#d_gorsel_".Length).TrimEnd('|');
            if (gorseller is null || !gorseller.TryGetValue(ad, out var baytlar) || baytlar.Length == 0)
            {
                p.Remove();
                continue;
            }

            sira++;
            var hedef = $"media/dayanma{sira}.png";
            using (var st = zip.CreateEntry("word/" + hedef, CompressionLevel.Optimal).Open())
                st.Write(baytlar, 0, baytlar.Length);
            PngIcerikTipiEkle(zip);
            var rid = IliskiEkle(zip, hedef);

            // Width in cm × 360000 EMU per cm, and height from the pixel ratio. At 15.5 cm, cx =
            // 5,580,000; an 800 × 400 image gives a ratio of 0.5 and cy = 2,790,000. A ratio of
            // 0.66 is used when no width can be read.
            var (w, h) = PngOlcu(baytlar);
            var oran = w > 0 ? (double)h / w : 0.66;
            var cx = (long)(genislikCm * 360000);
            var cy = (long)(cx * oran);

            // All children go, pPr included, and the paragraph is left with only the drawing run;
            // Bicimle centres it afterwards.
            p.RemoveNodes();
            p.Add(new XElement(W + "r", CizimOgesi(rid, cx, cy, sira, ad)));
            sayi++;
        }
        return sayi;
    }

    private static void PngIcerikTipiEkle(ZipArchive zip)
    {
        // Adds a png Default entry only when none exists; the extension is compared without regard
        // to case.
        var girdi = zip.GetEntry("[Content_Types].xml");
        if (girdi is null) return;
        XDocument doc;
        using (var st = girdi.Open()) doc = XDocument.Load(st);
        var kok = doc.Root;
        if (kok is null) return;
        if (kok.Elements(CT + "Default").Any(e => string.Equals((string?)e.Attribute("Extension"), "png", StringComparison.OrdinalIgnoreCase))) return;
        kok.AddFirst(new XElement(CT + "Default",
            new XAttribute("Extension", "png"), new XAttribute("ContentType", "image/png")));
        girdi.Delete();
        using var o = zip.CreateEntry("[Content_Types].xml", CompressionLevel.Optimal).Open();
        doc.Save(o, SaveOptions.DisableFormatting);
    }

    private static string IliskiEkle(ZipArchive zip, string hedef)
    {
        // Unlike IliskiTipliEkle, a missing relationships part throws here, and Uret reports it as
        // a failure. The id is "rIdGP" plus the first free number.
        var girdi = zip.GetEntry("word/_rels/document.xml.rels")
            ?? throw new InvalidDataException("word/_rels/document.xml.rels bulunamadı.");
        XDocument doc;
        using (var st = girdi.Open()) doc = XDocument.Load(st);
        var kok = doc.Root!;
        var no = 1;
        while (kok.Elements(PR + "Relationship").Any(e => (string?)e.Attribute("Id") == "rIdGP" + no)) no++;
        var id = "rIdGP" + no;
        kok.Add(new XElement(PR + "Relationship",
            new XAttribute("Id", id),
            new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"),
            new XAttribute("Target", hedef)));
        girdi.Delete();
        using var o = zip.CreateEntry("word/_rels/document.xml.rels", CompressionLevel.Optimal).Open();
        doc.Save(o, SaveOptions.DisableFormatting);
        return id;
    }

    /// <summary>
    /// W is the WordprocessingML main namespace used for every w: element, and the others serve
    /// relationships, DrawingML pictures, content types and package relationships.
    /// </summary>
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
    private static readonly XNamespace PIC = "http://schemas.openxmlformats.org/drawingml/2006/picture";
    private static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
    private static readonly XNamespace CT = "http://schemas.openxmlformats.org/package/2006/content-types";
    private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";

    /// <summary>
    /// Builds an inline DrawingML picture with the same size in the extent and in the shape
    /// transform. It uses docPr id 1000 + sira and links the image through the r:embed relationship
    /// id.
    /// </summary>
    private static XElement CizimOgesi(string rid, long cx, long cy, int sira, string ad) =>
        new(W + "drawing", new XElement(WP + "inline",
            new XAttribute("distT", 0), new XAttribute("distB", 0),
            new XAttribute("distL", 0), new XAttribute("distR", 0),
            new XElement(WP + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
            new XElement(WP + "docPr", new XAttribute("id", 1000 + sira),
                new XAttribute("name", "Dayanma" + sira), new XAttribute("descr", ad)),
            new XElement(A + "graphic", new XElement(A + "graphicData",
                new XAttribute("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture"),
                new XElement(PIC + "pic",
                    new XElement(PIC + "nvPicPr",
                        new XElement(PIC + "cNvPr", new XAttribute("id", 0), new XAttribute("name", ad + ".png")),
                        new XElement(PIC + "cNvPicPr")),
                    new XElement(PIC + "blipFill",
                        new XElement(A + "blip", new XAttribute(R + "embed", rid)),
                        new XElement(A + "stretch", new XElement(A + "fillRect"))),
                    new XElement(PIC + "spPr",
                        new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                            new XElement(A + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))),
                        new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst"))))))));

    /// <summary>
    /// Needs at least 24 bytes and the first two PNG signature bytes; anything else returns (0, 0),
    /// and Gorseller then falls back to its default ratio.
    /// </summary>
    internal static (int g, int y) PngOlcu(byte[] png)
    {
        // IHDR içindeki genişlik (16) ve yükseklik (20), big-endian.
        int Oku(int i) => (png[i] << 24) | (png[i + 1] << 16) | (png[i + 2] << 8) | png[i + 3];
        if (png.Length < 24 || png[0] != 0x89 || png[1] != 0x50) return (0, 0);
        return (Oku(16), Oku(20));
    }
}
