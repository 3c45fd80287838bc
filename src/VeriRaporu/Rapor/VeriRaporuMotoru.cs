/*
 * Fills a .docx template by opening its copy at the output path as a zip archive, loading
 * word/document.xml into an XDocument and running a fixed sequence of passes that rewrite
 * paragraphs, table rows and tables carrying pipe-delimited tokens. Every pass reads the same
 * VeriRaporuPaketi and mutates the same tree, and each snapshots its elements with ToList before
 * inserting or removing. Images are written into word/media together with matching content-type
 * and relationship entries in the same archive. After the main part is saved, header and footer
 * parts get the same single-value filling. Counts and a summary text are returned, and any
 * exception becomes a failed result.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;
using QuadeLin.Ortak;
using VeriRaporu.Metin;

namespace VeriRaporu.Rapor;

/// <summary>
/// Parola-doldurma motoru: .docx şablonundaki |...| parolalarını çalışma verisiyle doldurur.
/// <para>
/// Desteklenen parolalar: tekil |kod| değerleri, |@GRUP_alan| satır tabloları, |@sira|,
/// |@tablo AD|, |@resim ALAN|, |@paragraf ALAN| ve veri yoksa görünen bilgilendirme paragrafları.
/// </para>
/// <para>
/// Çıktı, şablonun kopyası üzerinde yazılır; üst ve alt bilgi parçaları da aynı tekil
/// değerlerle doldurulur.
/// </para>
/// </summary>
public static class VeriRaporuMotoru
{
    /// <summary>Çalıştırma anındaki sıra numarası parolası.</summary>
    public const string SiraTokeni = "|@sira|";

    private const string GrupOnEki = "|@";
    private const string AlanOnEki = "|";
    /// <summary>
    /// Marks a paragraph of the form "|!GRUP|message" whose message is shown only when that group
    /// has no rows.
    /// </summary>
    private const string BosVeriOnEki = "|!";
    private const string TabloOnEki = "|@tablo ";
    private const string ResimOnEki = "|@resim ";
    private const string ParagrafOnEki = "|@paragraf ";
    /// <summary>
    /// Relationship ids for inserted images are this prefix followed by the lowest free number.
    /// </summary>
    private const string IliskiOnEki = "rIdVr";
    private const string ResimIliskiTuru = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

    /// <summary>
    /// gorselGenislikCm is the image width used only when the section's page geometry cannot be
    /// read from the document.
    /// </summary>
    public static VeriRaporuCikti Uret(string sablonYolu, string cikisYolu, VeriRaporuPaketi paket, double gorselGenislikCm = 16)
    {
        try
        {
            // A missing template yields a failed result of the same shape as the catch block,
            // without throwing.
            if (!File.Exists(sablonYolu))
                return new VeriRaporuCikti(false, "Şablon bulunamadı: " + sablonYolu, "", 0, 0, 0, 0, Array.Empty<string>());

            string? cikisKlasoru = Path.GetDirectoryName(cikisYolu);
            // GetDirectoryName gives an empty string for a bare file name, and then no directory
            // is created.
            if (!string.IsNullOrEmpty(cikisKlasoru)) Directory.CreateDirectory(cikisKlasoru);

            OrtakSimge.SablonKaydet(sablonYolu);

            // Only the copy at cikisYolu is opened for update below; the template itself is not
            // written to here.
            OrtakDosyaYaz.Kopyala(sablonYolu, cikisYolu, true);

            // Declared outside the using block so the values survive disposal of the archive,
            // which is when its changes are flushed to disk.
            int dikeyTablo, hazirTablo, resim, tekilSayisi;
            List<string> kalanlar;
            using (ZipArchive zip = ZipFile.Open(cikisYolu, ZipArchiveMode.Update))
            {
                // A missing main part throws, and the catch block turns that into a failed result.
                ZipArchiveEntry belgeGirdisi = zip.GetEntry("word/document.xml")
                    ?? throw new InvalidDataException("document.xml bulunamadı.");
                XDocument belge;
                using (Stream s = belgeGirdisi.Open()) belge = XDocument.Load(s);
                // Runs first so that "|!..." lines are already removed or reduced to their message
                // before the later passes scan paragraph text.
                IsaretciParagraflarUygula(belge, paket);
                // Sıra tabloları, satır tablolarından önce açılır.
                dikeyTablo = SiraTablolariniUygula(belge, paket);
                // This pass must follow SiraTablolariniUygula: if ordinary row expansion ran
                // first, the template row that the per-value split looks for would already be
                // replaced.
                dikeyTablo += DikeyTablolariUygula(belge, paket);
                hazirTablo = HazirTablolariUygula(belge, paket);
                resim = ResimleriUygula(zip, belge, paket, gorselGenislikCm);
                DuzMetinleriUygula(belge, paket);
                // Single values come last, after rows and tables have used their own records; any
                // token still unfilled there can still be matched from paket.Tekil.
                tekilSayisi = BelgedeTopluAta(belge, paket.Tekil);
                // Collected before empty sections are removed; a section that still holds a
                // leftover token has text, so it is never treated as empty.
                kalanlar = KalanTokenlariTopla(belge);
                BosBolumleriSil(belge);

                // An entry in update mode is replaced by deleting it and creating a new one under
                // the same name, written as UTF-8 without a byte-order mark.
                belgeGirdisi.Delete();
                using (Stream s = zip.CreateEntry("word/document.xml", CompressionLevel.Optimal).Open())
                using (StreamWriter w = new(s, new UTF8Encoding(false)))
                    belge.Save(w, SaveOptions.DisableFormatting);

                // Üst ve alt bilgi parçalarını da tekil değerlerle doldur.
                foreach (string meta in zip.Entries.Select(e => e.FullName).Where(f =>
                             f.StartsWith("word/header", StringComparison.Ordinal) ||
                             f.StartsWith("word/footer", StringComparison.Ordinal)).ToList())
                {
                    // The name list is materialised with ToList because deleting and creating
                    // entries inside the loop changes zip.Entries.
                    ZipArchiveEntry mg = zip.GetEntry(meta)!;
                    XDocument md;
                    using (Stream s = mg.Open()) md = XDocument.Load(s);
                    // A header or footer part is rewritten only when at least one replacement was
                    // made; other parts keep their original bytes.
                    if (BelgedeTopluAta(md, paket.Tekil) > 0)
                    {
                        mg.Delete();
                        using Stream s = zip.CreateEntry(meta, CompressionLevel.Optimal).Open();
                        using StreamWriter w = new(s, new UTF8Encoding(false));
                        md.Save(w, SaveOptions.DisableFormatting);
                    }
                }
            }

            // Runs on the file path after the using block has closed the archive, so it sees the
            // fully written package.
            OrtakBelgeCevirici.Dosya(cikisYolu);

            StringBuilder ozet = new();
            // OrtakDil.Sec chooses between the two given heading strings.
            ozet.AppendLine(OrtakDil.Sec(
                "Các tham số đã thay thế bằng nội dung VIA thực tế",
                "Çalışma verisiyle doldurulan parolalar"));
            ozet.AppendLine();
            // The "dikey tablo" count is the number of rows produced from group rows, not the
            // number of tables; "tablo" counts inserted sheets and tables.
            ozet.AppendLine($"Tekil parola: {tekilSayisi}\n  • dikey tablo: {dikeyTablo}\n  • resim: {resim}\n  • tablo: {hazirTablo}\nKalan parola: {kalanlar.Count}");
            if (kalanlar.Count > 0)
                ozet.AppendLine("  Örnek: " + string.Join(", ", kalanlar.Take(12)) + (kalanlar.Count > 12 ? $" (+{kalanlar.Count - 12})" : ""));
            if (paket.Uyarilar.Count > 0)
            {
                ozet.AppendLine();
                // Only the first fifteen warnings are printed; the rest are omitted from the
                // summary.
                foreach (string u in paket.Uyarilar.Take(15)) ozet.AppendLine("⚠ " + u);
            }

            ozet.AppendLine();
            ozet.AppendLine(cikisYolu);
            return new VeriRaporuCikti(true, ozet.ToString(), cikisYolu, tekilSayisi, dikeyTablo, resim, hazirTablo, kalanlar);
        }
        catch (Exception ex)
        {
            // Any exception, whether from the archive, XML parsing or a pass, lands here; the
            // copied output file is not deleted.
            return new VeriRaporuCikti(false, "Rapor üretilemedi: " + ex.Message, "", 0, 0, 0, 0, Array.Empty<string>());
        }
    }

    /// <summary>
    /// Works from a snapshot of paragraphs, so copies inserted by a "||" split are not visited a
    /// second time.
    /// </summary>
    private static int BelgedeTopluAta(XDocument d, IReadOnlyDictionary<string, string> degerler)
    {
        int sayac = 0;
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p").ToList())
            sayac += ParagrafiDoldur(paragraf, degerler);
        return sayac;
    }

    /// <summary>Bir paragraftaki parolaları değerleriyle değiştirir; "||" ayracı paragrafı ardışık kopyalara böler.</summary>
    internal static int ParagrafiDoldur(XElement paragraf, IReadOnlyDictionary<string, string> degerler)
    {
        // All w:t texts are joined, so a token that Word has split across several runs still
        // matches as one string.
        List<XElement> txb = paragraf.Descendants(DocxOgeleri.W + "t").ToList();
        if (txb.Count == 0) return 0;
        string metin = string.Concat(txb.Select(t => t.Value));
        // The MetinKaliplari step runs on the whole text only when both spellings occur, and it
        // counts as one replacement.
        bool kalipVar = metin.Contains("{@PR}", StringComparison.Ordinal) && metin.Contains("{@Pr}", StringComparison.Ordinal);
        // A paragraph with no pipe and no pattern is left untouched.
        if (metin.IndexOf('|') < 0 && !kalipVar) return 0;
        if (kalipVar) metin = MetinKaliplari.Doldur(metin, degerler, null, null, null);
        int sayac = (kalipVar ? 1 : 0);
        StringBuilder yeni = new(metin.Length);
        int konum = 0;
        // At each '|', the span up to the next '|' (both pipes included) is looked up. A hit emits
        // the value and skips past the closing pipe; a miss emits only the opening pipe, so the
        // closing one can start the next token. For "a|x|b|y|" with only "|y|" known, "|x|" and
        // "|b|" miss and "|y|" is replaced.
        while (konum < metin.Length)
        {
            if (metin[konum] != '|') { yeni.Append(metin[konum]); konum++; continue; }
            int son = metin.IndexOf('|', konum + 1);
            // A lone '|' with no closing pipe is kept as literal text.
            if (son < 0) { yeni.Append(metin[konum]); konum++; continue; }
            string token = metin.Substring(konum, son - konum + 1);
            if (degerler.TryGetValue(token, out string? deger)) { yeni.Append(deger); sayac++; konum = son + 1; }
            else { yeni.Append(metin[konum]); konum++; }
        }
        // With no replacement, the runs keep their original structure and text.
        if (sayac == 0) return 0;
        // Carriage returns are dropped so CRLF values split into lines only on '\n' in MetinYaz.
        string sonMetin = yeni.ToString().Replace("\r", "");
        // A "||" in the filled text, including one that comes from a value, splits the paragraph:
        // "A||B" becomes two paragraphs, "A" and "B".
        string[] satirlar = System.Text.RegularExpressions.Regex.Split(sonMetin, @"\|\|");
        if (satirlar.Length > 1)
        {
            // The copy is taken before the first piece is written, so every later paragraph starts
            // from the original runs and properties.
            XElement sablon = new(paragraf);
            MetinYaz(txb, satirlar[0]);
            XElement sonParagraf = paragraf;
            for (int i = 1; i < satirlar.Length; i++)
            {
                XElement kopya = new(sablon);
                List<XElement> kopyaTxb = kopya.Descendants(DocxOgeleri.W + "t").ToList();
                if (kopyaTxb.Count == 0) continue;
                MetinYaz(kopyaTxb, satirlar[i]);
                // Each copy goes after the previous one, so the pieces keep their order.
                sonParagraf.AddAfterSelf(kopya);
                sonParagraf = kopya;
            }
            // Returns the number of replacements, not the number of paragraphs created.
            return sayac;
        }
        MetinYaz(txb, sonMetin);
        return sayac;
    }

    /// <summary>Metni paragrafın metin öğelerine yazar; satır sonları <c>w:br</c> ile ayrılır.</summary>
    private static void MetinYaz(List<XElement> metinler, string deger)
    {
        // Without a newline, the runs are kept and only their text changes.
        if (!deger.Contains('\n'))
        {
            IlkMetneYaz(metinler, deger);
            return;
        }
        // With newlines, every w:t is removed and the lines are appended to the first text's run
        // with w:br between them, so all lines take that run's formatting while the other runs
        // stay without text.
        XElement kosu = metinler[0].Parent!;
        foreach (XElement t in metinler)
            t.Remove();
        string[] satirlar = deger.Split('\n');
        for (int i = 0; i < satirlar.Length; i++)
        {
            if (i > 0)
                kosu.Add(new XElement(DocxOgeleri.W + "br"));
            // xml:space="preserve" keeps leading and trailing spaces, which Word would otherwise
            // drop.
            kosu.Add(new XElement(DocxOgeleri.W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), satirlar[i]));
        }
    }

    /// <summary>Metni ilk metin öğesine yazar, diğerlerini boşaltır.</summary>
    private static void IlkMetneYaz(List<XElement> metinler, string deger)
    {
        // The whole value goes into the first w:t, so the first run's formatting applies. The
        // others are emptied but kept, which leaves the run structure intact.
        metinler[0].Value = deger;
        metinler[0].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        for (int i = 1; i < metinler.Count; i++)
        {
            metinler[i].Value = "";
            metinler[i].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        }
    }

    /// <summary><c>|@GRUP_alan|</c> parolasından grup adını döndürür; parola bu biçimde değilse null.</summary>
    public static string? GrupAdi(string token)
    {
        // For "|@KISI_ad|", govde is "KISI_ad" and the text before the first underscore, "KISI",
        // is returned. Tokens with no underscore, such as "|@sira|", or with a leading underscore,
        // give null.
        if (!token.StartsWith(GrupOnEki, StringComparison.Ordinal) || !token.EndsWith("|", StringComparison.Ordinal))
            return null;
        string govde = token.Substring(2, token.Length - 3);
        int ayrac = govde.IndexOf('_');
        if (ayrac <= 0)
            return null;
        return govde.Substring(0, ayrac);
    }

    /// <summary>Veri yoksa görünen bilgilendirme paragraflarını işler: grubun verisi varsa ya da grup gizliyse paragraf silinir.</summary>
    private static void IsaretciParagraflarUygula(XDocument d, VeriRaporuPaketi paket)
    {
        // For "|!KISI|No records", the closing pipe is found at index 6, so alan is "KISI". The
        // paragraph is removed if that group has rows or is hidden; otherwise it keeps only "No
        // records".
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p").ToList())
        {
            List<XElement> txb = paragraf.Descendants(DocxOgeleri.W + "t").ToList();
            if (txb.Count == 0) continue;
            string metin = string.Concat(txb.Select(t => t.Value)).TrimStart();
            if (!metin.StartsWith(BosVeriOnEki, StringComparison.Ordinal))
                continue;
            // A marker without a closing pipe is left unchanged.
            int sonuc = metin.IndexOf('|', 2);
            if (sonuc < 0) continue;
            string alan = metin.Substring(2, sonuc - 2);
            if ((paket.Tablolar.TryGetValue(alan, out List<Dictionary<string, string>>? tl) && tl.Count > 0)
                || paket.GizliGruplar.Contains(alan))
            {
                paragraf.Remove();
                continue;
            }
            // The text written is taken after TrimStart, so any whitespace before the marker is
            // not kept.
            IlkMetneYaz(txb, metin.Substring(sonuc + 1, metin.Length - (sonuc + 1)));
        }
    }

    /// <summary>
    /// Every table row whose tokens name exactly one group is replaced by one filled copy per
    /// record of that group. Returns the total number of rows produced.
    /// </summary>
    private static int DikeyTablolariUygula(XDocument d, VeriRaporuPaketi paket)
    {
        int sayac = 0;
        foreach (XElement satir in d.Descendants(DocxOgeleri.W + "tr").ToList())
        {
            string? grup = SatirGrubu(satir);
            if (grup == null) continue;
            // A group missing from paket.Tablolar is treated as an empty list, so its template row
            // is simply removed.
            paket.Tablolar.TryGetValue(grup, out List<Dictionary<string, string>>? kayitlar);
            // The parent table is captured before the row is removed from it.
            XElement? tablo = satir.Parent;
            sayac += SatirlariCogalt(satir, kayitlar ?? new List<Dictionary<string, string>>());
            if (kayitlar == null || kayitlar.Count == 0)
            {
                // With no records, a table left with at most one row (for example a lone header)
                // is removed, unless it is nested inside a table cell.
                if (tablo != null && tablo.Name == DocxOgeleri.W + "tbl" && tablo.Elements(DocxOgeleri.W + "tr").Count() <= 1)
                {
                    if (!(tablo.Parent?.Name == DocxOgeleri.W + "tc"))
                        tablo.Remove();
                }
            }
        }
        return sayac;
    }

    /// <summary>Satırdaki parolaların tek bir gruba ait olduğunu bulur; yoksa null.</summary>
    private static string? SatirGrubu(XElement satir)
    {
        // The row text is concatenated across runs; rows without "|@" are rejected before any
        // token parsing.
        string metin = string.Concat(satir.Descendants(DocxOgeleri.W + "t").Select(t => t.Value));
        if (!metin.Contains(GrupOnEki, StringComparison.Ordinal))
            return null;
        List<string?> gruplar = VeriRaporuSablon.MetinTokenlariBul(metin)
            .Select(GrupAdi)
            .Where(g => g != null)
            .Distinct()
            .ToList();
        // Rows with no group tokens, or with tokens from two or more groups, give null and are
        // left for the later passes.
        if (gruplar.Count != 1)
            return null;
        return gruplar[0];
    }

    /// <summary>Şablon satırını her kayıt için kopyalayıp doldurur, şablonu siler.</summary>
    private static int SatirlariCogalt(XElement sablonSatir, IReadOnlyList<Dictionary<string, string>> kayitlar)
    {
        // The first copy goes before the template and each later copy after the previous one, so
        // rows follow record order. The template row is removed even when there are no records.
        XElement? son = null;
        int sayac = 0;
        foreach (Dictionary<string, string> kayit in kayitlar)
        {
            XElement kopya = new(sablonSatir);
            foreach (XElement paragraf in kopya.Descendants(DocxOgeleri.W + "p").ToList())
                ParagrafiDoldur(paragraf, kayit);
            if (son == null)
                sablonSatir.AddBeforeSelf(kopya);
            else
                son.AddAfterSelf(kopya);
            son = kopya;
            sayac++;
        }
        sablonSatir.Remove();
        return sayac;
    }

    /// <summary>
    /// Bir alan parolası taşıyan başlık ve ardından gelen grup tablosu, alanın her farklı değeri için
    /// sıra numarasıyla birlikte tekrarlanır.
    /// </summary>
    private static int SiraTablolariniUygula(XDocument d, VeriRaporuPaketi paket)
    {
        // A candidate heading is any paragraph whose first token starting with "|" is not the
        // sequence token; that token becomes the field whose values split the following table.
        int sayac = 0;
        foreach (XElement baslik in d.Descendants(DocxOgeleri.W + "p").ToList())
        {
            // Paragraphs already removed in an earlier iteration, such as a heading or an element
            // between a heading and its table, have no parent and are skipped.
            if (baslik.Parent == null) continue;
            string metin = string.Concat(baslik.Descendants(DocxOgeleri.W + "t").Select(t => t.Value));
            string? alan = VeriRaporuSablon.MetinTokenlariBul(metin)
                .FirstOrDefault(tk => tk.StartsWith(AlanOnEki, StringComparison.Ordinal) && tk != SiraTokeni);
            if (alan == null) continue;

            XElement? tablo = null;
            // The table must be among the three siblings directly after the heading.
            foreach (XElement sonraki in baslik.ElementsAfterSelf().Take(3).ToList())
            {
                if (sonraki.Name == DocxOgeleri.W + "tbl")
                {
                    tablo = sonraki;
                    break;
                }
            }
            if (tablo == null)
            {
                BasligiTemizle(baslik, alan);
                continue;
            }

            XElement? sablonSatir = tablo.Descendants(DocxOgeleri.W + "tr").FirstOrDefault(tr => SatirGrubu(tr) != null);
            string? grup = sablonSatir == null ? null : SatirGrubu(sablonSatir);
            // Without a group row or group records, only the heading is cleaned; the table is left
            // for DikeyTablolariUygula.
            if (grup == null || !paket.Tablolar.TryGetValue(grup, out List<Dictionary<string, string>>? kayitlar) || kayitlar.Count == 0)
            {
                BasligiTemizle(baslik, alan);
                continue;
            }

            // Distinct values keep first-seen order, and a missing field counts as "". Records
            // with values A, B, A give two heading-and-table pairs, numbered 1 and 2; the first
            // table gets both A rows.
            List<string> degerler = kayitlar
                .Select(k => k.TryGetValue(alan, out string? v) ? v : "")
                .Distinct()
                .ToList();
            // The index is taken over all descendant rows, so the deep copy made for each value
            // has its template row at the same position.
            int satirIndeksi = tablo.Descendants(DocxOgeleri.W + "tr").ToList().IndexOf(sablonSatir!);
            XElement son = tablo;
            int sira = 0;
            foreach (string deger in degerler)
            {
                XElement yeniBaslik = new(baslik);
                sira++;
                // Each heading copy is filled only with the field value and its running number.
                ParagrafiDoldur(yeniBaslik, new Dictionary<string, string> { [alan] = deger, [SiraTokeni] = sira.ToString() });
                XElement yeniTablo = new(tablo);
                XElement satir = yeniTablo.Descendants(DocxOgeleri.W + "tr").ElementAt(satirIndeksi);
                sayac += SatirlariCogalt(satir, kayitlar
                    .Where(k => (k.TryGetValue(alan, out string? v) ? v : "") == deger)
                    .ToList());
                // Pairs are chained after the original table, and the originals are removed after
                // the loop.
                son.AddAfterSelf(yeniBaslik);
                yeniBaslik.AddAfterSelf(yeniTablo);
                son = yeniTablo;
            }
            // Elements between the heading and the table are removed, not repeated with each copy.
            foreach (XElement ara in baslik.ElementsAfterSelf().TakeWhile(e => e != tablo).ToList())
                ara.Remove();
            tablo.Remove();
            baslik.Remove();
        }
        return sayac;
    }

    /// <summary>Verisi olmayan başlıktan parolayı siler ve sondaki ayraçları kırpar; sıra parolası varsa başlığı kaldırır.</summary>
    private static void BasligiTemizle(XElement baslik, string alan)
    {
        // A heading that holds the sequence token is removed completely.
        if (string.Concat(baslik.Descendants(DocxOgeleri.W + "t").Select(t => t.Value)).Contains(SiraTokeni, StringComparison.Ordinal))
        {
            baslik.Remove();
            return;
        }
        // The field token is blanked, and trailing spaces, non-breaking spaces, dashes and colons
        // are trimmed from the last non-blank text, so "Region: |bolge|" becomes "Region".
        ParagrafiDoldur(baslik, new Dictionary<string, string> { [alan] = "" });
        XElement? sonMetin = baslik.Descendants(DocxOgeleri.W + "t").LastOrDefault(t => t.Value.Trim().Length > 0);
        if (sonMetin != null)
            sonMetin.Value = sonMetin.Value.TrimEnd(' ', '\u00A0', '—', '–', '-', ':');
    }

    /// <summary>
    /// Tokens are gathered per paragraph, so a token split across two paragraphs is not reported.
    /// The result is distinct and sorted ordinally.
    /// </summary>
    private static List<string> KalanTokenlariTopla(XDocument d)
    {
        List<string> tokenlar = new();
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p"))
            tokenlar.AddRange(VeriRaporuSablon.MetinTokenlariBul(string.Concat(paragraf.Descendants(DocxOgeleri.W + "t").Select(t => t.Value))));
        return tokenlar.Distinct().OrderBy(t => t, StringComparer.Ordinal).ToList();
    }

    private static int HazirTablolariUygula(XDocument d, VeriRaporuPaketi paket)
    {
        int sayac = 0;
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p").ToList())
        {
            string metin = string.Concat(paragraf.Descendants(DocxOgeleri.W + "t").Select(t => t.Value)).Trim();
            if (!metin.StartsWith(TabloOnEki, StringComparison.Ordinal)) continue;
            string ad = metin.Substring(TabloOnEki.Length).TrimEnd('|');
            if (paket.HazirTablolar.TryGetValue(ad, out List<StilliSayfa>? sayfalar))
            {
                List<XElement> yeni = new();
                for (int i = 0; i < sayfalar.Count; i++)
                    yeni.AddRange(StilliSayfaWord.Donustur(sayfalar[i], "", i > 0));
                if (yeni.Count > 0)
                    paragraf.AddAfterSelf(yeni);
                // The placeholder is removed and the sheet count is added even when the conversion
                // produced no elements.
                paragraf.Remove();
                sayac += sayfalar.Count;
            }
            else if (!paket.DogalTablolar.TryGetValue(ad, out List<DogalTablo>? tablolar) || tablolar.Count == 0)
            {
                // A name found in neither dictionary just removes the placeholder paragraph.
                paragraf.Remove();
            }
            else
            {
                List<XElement> yeni = new();
                foreach (DogalTablo tablo in tablolar)
                    yeni.AddRange(DocxOgeleri.Tablo(tablo, true));
                paragraf.AddAfterSelf(yeni);
                paragraf.Remove();
                sayac += tablolar.Count;
            }
        }
        return sayac;
    }

    /// <summary>Paragrafın bulunduğu bölümün kullanılabilir genişliği ve azami yüksekliği (cm).</summary>
    private static (double Genislik, double Yukseklik)? BolumAlani(XElement paragraf)
    {
        // Section properties come from the first later sibling that is a sectPr or a paragraph
        // holding one in its pPr, otherwise from the parent's own sectPr (the body's final
        // section).
        XElement? bolum = paragraf.ElementsAfterSelf()
            .Select(e => e.Name == DocxOgeleri.W + "sectPr" ? e : e.Element(DocxOgeleri.W + "pPr")?.Element(DocxOgeleri.W + "sectPr"))
            .FirstOrDefault(e => e != null) ?? paragraf.Parent?.Element(DocxOgeleri.W + "sectPr");
        XElement? boyut = bolum?.Element(DocxOgeleri.W + "pgSz");
        XElement? kenar = bolum?.Element(DocxOgeleri.W + "pgMar");
        if (boyut == null || kenar == null)
            return null;
        // Twips are divided by 567 per cm. For A4 with 11906 width and 1134 margins: (11906 -
        // 2268) / 567 ≈ 17.0 cm.
        double genislik = (OlcuOku(boyut, "w") - OlcuOku(kenar, "left") - OlcuOku(kenar, "right")) / 567d;
        // 1.6 cm is taken off the usable height; A4 gives 14570 / 567 - 1.6 ≈ 24.1, which the
        // return caps at 24.
        double yukseklik = (OlcuOku(boyut, "h") - OlcuOku(kenar, "top") - OlcuOku(kenar, "bottom")) / 567d - 1.6;
        // Written as !(x > 2) so NaN is rejected too; a null result makes the caller use its
        // fallback size.
        if (!(genislik > 2) || !(yukseklik > 2))
            return null;
        return (genislik, Math.Min(24d, yukseklik));
    }

    /// <summary>İçinde metin, tablo veya çizim olmayan bölümleri bölüm sonu paragrafıyla birlikte siler.</summary>
    private static void BosBolumleriSil(XDocument d)
    {
        // Body children are split into sections, each ending at a paragraph whose pPr holds a
        // sectPr. A section with no table, drawing, pict, object or non-blank text is removed
        // together with its closing paragraph.
        XElement? govde = d.Root?.Element(DocxOgeleri.W + "body");
        if (govde == null)
            return;
        int bas = 0;
        List<XElement> ogeler = govde.Elements().ToList();
        for (int i = 0; i < ogeler.Count; i++)
        {
            XElement oge = ogeler[i];
            if (oge.Name != DocxOgeleri.W + "p") continue;
            if (oge.Element(DocxOgeleri.W + "pPr")?.Element(DocxOgeleri.W + "sectPr") == null) continue;
            bool bos = true;
            for (int k = bas; k <= i && bos; k++)
            {
                XElement aday = ogeler[k];
                if (aday.Name == DocxOgeleri.W + "tbl"
                    || aday.Descendants(DocxOgeleri.W + "drawing").Any()
                    || aday.Descendants(DocxOgeleri.W + "pict").Any()
                    || aday.Descendants(DocxOgeleri.W + "object").Any())
                    bos = false;
                else if (string.Concat(aday.Descendants(DocxOgeleri.W + "t").Select(t => t.Value)).Trim().Length > 0)
                    bos = false;
            }
            // A section whose break paragraph is the first body child is never removed. The final
            // section, closed by the body-level sectPr, is never examined.
            if (bos && i > 0)
            {
                for (int k = bas; k <= i; k++)
                    ogeler[k].Remove();
            }
            bas = i + 1;
        }
    }

    private static int ResimleriUygula(ZipArchive zip, XDocument d, VeriRaporuPaketi paket, double gorselGenislikCm)
    {
        int sayac = 0;
        // The counter runs across the whole document, so media names img_1, img_2 and so on do not
        // repeat between placeholders.
        int resimNo = 0;
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p").ToList())
        {
            string metin = string.Concat(paragraf.Descendants(DocxOgeleri.W + "t").Select(t => t.Value)).Trim();
            if (!metin.StartsWith(ResimOnEki, StringComparison.Ordinal)) continue;
            string alan = metin.Substring(ResimOnEki.Length).TrimEnd('|');
            if (!paket.Gorseller.TryGetValue(alan, out List<RaporGorseli>? gorseller) || gorseller.Count == 0)
            {
                paragraf.Remove();
                continue;
            }
            List<XElement> yeni = new();
            foreach (RaporGorseli gorsel in gorseller)
            {
                // Empty images are skipped and do not consume a number.
                if (gorsel.Bayt.Length == 0) continue;
                resimNo++;
                string dosyaAdi = $"media/img_{resimNo}.{gorsel.Uzanti}";
                using (Stream s = zip.CreateEntry("word/" + dosyaAdi, CompressionLevel.Optimal).Open())
                    s.Write(gorsel.Bayt, 0, gorsel.Bayt.Length);
                // "png" is mapped to image/png and every other extension to image/jpeg.
                IcerikTuruEkle(zip, gorsel.Uzanti, gorsel.Uzanti == "png" ? "image/png" : "image/jpeg");
                string iliskiId = ResimIliskisiEkle(zip, dosyaAdi);
                (int genislik, int yukseklik) = DocxOgeleri.ResimOlcu(gorsel.Bayt);
                // oran is height divided by width; if the width cannot be read, it falls back to
                // 1, a square.
                double oran = genislik > 0 ? (double)yukseklik / genislik : 1d;
                (double enCm, double azamiBoyCm) = BolumAlani(paragraf) ?? (gorselGenislikCm, 24d);
                // A picture that would be too tall is narrowed: width 17 cm with ratio 1.5 gives
                // 25.5 cm > 24, so the width becomes 24 / 1.5 = 16 cm.
                if (enCm * oran > azamiBoyCm)
                    enCm = azamiBoyCm / oran;
                // 360000 EMU per cm: 16 cm gives cx = 5,760,000 and, with ratio 1.5, cy =
                // 8,640,000.
                long cx = (long)(enCm * 360000d);
                long cy = (long)(cx * oran);
                // Each image gets its own centred paragraph with keepNext, which keeps it on the
                // same page as the caption that follows.
                yeni.Add(new XElement(DocxOgeleri.W + "p",
                    new XElement(DocxOgeleri.W + "pPr",
                        new XElement(DocxOgeleri.W + "keepNext"),
                        new XElement(DocxOgeleri.W + "jc", new XAttribute(DocxOgeleri.W + "val", "center"))),
                    new XElement(DocxOgeleri.W + "r", DocxOgeleri.CizimOgesi(iliskiId, cx, cy, resimNo, alan + resimNo.ToString()))));
                if (gorsel.Baslik.Length > 0)
                    yeni.Add(DocxOgeleri.Paragraf(gorsel.Baslik, "Caption", false, 8.5, true, "center", true, 8));
                sayac++;
            }
            // If every image was empty, nothing is inserted and the placeholder is still removed.
            paragraf.AddAfterSelf(yeni);
            paragraf.Remove();
        }
        return sayac;
    }

    /// <summary><c>|@paragraf ALAN|</c> paragrafını, şablonun paragraf ve yazı biçimiyle düz metin paragraflarına çevirir.</summary>
    private static void DuzMetinleriUygula(XDocument d, VeriRaporuPaketi paket)
    {
        foreach (XElement paragraf in d.Descendants(DocxOgeleri.W + "p").ToList())
        {
            string metin = string.Concat(paragraf.Descendants(DocxOgeleri.W + "t").Select(t => t.Value)).Trim();
            if (!metin.StartsWith(ParagrafOnEki, StringComparison.Ordinal)) continue;
            string alan = metin.Substring(ParagrafOnEki.Length).TrimEnd('|');
            if (!paket.DuzMetinler.TryGetValue(alan, out List<RaporParagrafi>? paragraflar) || paragraflar.Count == 0)
            {
                paragraf.Remove();
                continue;
            }
            // The placeholder's pPr and its first run's rPr are cloned for every new paragraph and
            // run, so the output keeps the template's look.
            XElement? paragrafOzelligi = paragraf.Element(DocxOgeleri.W + "pPr");
            XElement? yaziOzelligi = paragraf.Descendants(DocxOgeleri.W + "r")
                .Select(r => r.Element(DocxOgeleri.W + "rPr"))
                .FirstOrDefault(o => o != null);
            List<XElement> yeni = new();
            foreach (RaporParagrafi rp in paragraflar)
            {
                XElement yeniParagraf = new(DocxOgeleri.W + "p");
                if (paragrafOzelligi != null)
                    yeniParagraf.Add(new XElement(paragrafOzelligi));
                foreach (MetinParcasi parca in rp.Parcalar)
                {
                    if (parca.Metin.Length == 0) continue;
                    XElement kosu = new(DocxOgeleri.W + "r");
                    XElement ozellik = yaziOzelligi == null ? new XElement(DocxOgeleri.W + "rPr") : new XElement(yaziOzelligi);
                    if (parca.Kalin && ozellik.Element(DocxOgeleri.W + "b") == null)
                    {
                        // w:b is placed after rStyle or rFonts because the OOXML schema orders
                        // those children before b inside rPr.
                        XElement? onceki = ozellik.Elements().LastOrDefault(e => e.Name == DocxOgeleri.W + "rStyle" || e.Name == DocxOgeleri.W + "rFonts");
                        if (onceki == null)
                            ozellik.AddFirst(new XElement(DocxOgeleri.W + "b"));
                        else
                            onceki.AddAfterSelf(new XElement(DocxOgeleri.W + "b"));
                    }
                    // An empty rPr is left out instead of being written as an empty element.
                    if (ozellik.HasElements)
                        kosu.Add(ozellik);
                    kosu.Add(new XElement(DocxOgeleri.W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), parca.Metin));
                    yeniParagraf.Add(kosu);
                }
                yeni.Add(yeniParagraf);
            }
            paragraf.AddAfterSelf(yeni);
            paragraf.Remove();
        }
    }

    /// <summary>Uzantı için içerik türü tanımı yoksa [Content_Types].xml dosyasına ekler.</summary>
    private static void IcerikTuruEkle(ZipArchive zip, string uzanti, string icerikTuru)
    {
        // A package without [Content_Types].xml, or one with no root, is left unchanged.
        ZipArchiveEntry? girdi = zip.GetEntry("[Content_Types].xml");
        if (girdi == null)
            return;
        XDocument turler;
        using (Stream s = girdi.Open()) turler = XDocument.Load(s);
        XElement? kok = turler.Root;
        if (kok == null)
            return;
        // Extensions are compared case-insensitively; an existing Default entry means nothing is
        // rewritten.
        if (kok.Elements(DocxOgeleri.CT + "Default").Any(e => string.Equals((string?)e.Attribute("Extension"), uzanti, StringComparison.OrdinalIgnoreCase)))
            return;
        kok.AddFirst(new XElement(DocxOgeleri.CT + "Default",
            new XAttribute("Extension", uzanti),
            new XAttribute("ContentType", icerikTuru)));
        girdi.Delete();
        using (Stream s = zip.CreateEntry("[Content_Types].xml", CompressionLevel.Optimal).Open())
            turler.Save(s, SaveOptions.DisableFormatting);
    }

    /// <summary>Belge ilişkilerine yeni bir resim ilişkisi ekler ve kimliğini döndürür.</summary>
    private static string ResimIliskisiEkle(ZipArchive zip, string hedef)
    {
        // The relationships part is loaded and rewritten for every image; if it is missing, the
        // exception reaches Uret's catch block.
        ZipArchiveEntry girdi = zip.GetEntry("word/_rels/document.xml.rels")
            ?? throw new InvalidDataException("document.xml.rels bulunamadı.");
        XDocument iliskiler;
        using (Stream s = girdi.Open()) iliskiler = XDocument.Load(s);
        XElement kok = iliskiler.Root!;
        // Finds the lowest free number: with rIdVr1 and rIdVr2 present, the new id is rIdVr3.
        int no = 1;
        while (kok.Elements(DocxOgeleri.PR + "Relationship").Any(r => (string?)r.Attribute("Id") == IliskiOnEki + no.ToString()))
            no++;
        string id = IliskiOnEki + no.ToString();
        kok.Add(new XElement(DocxOgeleri.PR + "Relationship",
            new XAttribute("Id", id),
            new XAttribute("Type", ResimIliskiTuru),
            new XAttribute("Target", hedef)));
        girdi.Delete();
        using (Stream s = zip.CreateEntry("word/_rels/document.xml.rels", CompressionLevel.Optimal).Open())
            iliskiler.Save(s, SaveOptions.DisableFormatting);
        return id;
    }

    internal static double OlcuOku(XElement oge, string ad)
    {
        // Reads the attribute in the w namespace with the invariant culture; a missing or
        // unparsable value counts as 0.
        if (!double.TryParse((string?)oge.Attribute(DocxOgeleri.W + ad), NumberStyles.Float, CultureInfo.InvariantCulture, out double deger))
            return 0d;
        return deger;
    }
}
