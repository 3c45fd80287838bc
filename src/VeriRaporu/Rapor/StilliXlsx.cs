/*
 * Builds a styled .xlsx workbook by hand. Sayfa renders each StilliSayfa to worksheet XML and, as
 * it goes, registers every cell style in one shared Stiller pool. Kaydet then writes the package
 * parts into an in-memory ZIP: content types, relationships, the workbook with its defined names,
 * one sheet part per page, and styles. It passes the resulting bytes to OrtakDosyaYaz.Bayt. Sheet
 * XML must be produced before styles.xml is serialized, because rendering is what fills the style
 * pool. The same index s ties together a sheet's cleaned name, its sheetN.xml part, its rId and
 * its 0-based localSheetId.
 */
using System.Globalization;
using System.IO.Compression;
using System.Security;
using System.Text;
using QuadeLin.Ortak;

namespace VeriRaporu.Rapor;

/// <summary>
/// Bağımlılıksız (ClosedXML kullanmadan) `.xlsx` üretici. Bir <see cref="StilliSayfa"/>
/// dizisi alır; bunu OOXML çalışma-sayfası XML'lerine (stiller, genişlik/yükseklik,
/// biçimlendirilmiş sayı, dondurma, filtre, birleştir, veri çubuğu, yazdırma
/// ayarları, üst/alt bilgi) çevirir ve bir ZIP yapısında paketler. Sütun adları
/// Excel'in adlandırma kuralıyla aynıdır (A..Z, AA..).
/// </summary>
public static class StilliXlsx
{
    // Sayı→metin dönüşümleri daima sabit kültürle: OOXML XML'i yalnızca '.' ondalık kullanabilir.
    private static readonly CultureInfo Sk = CultureInfo.InvariantCulture;

    /// <summary>1 tabanlı sütun dizinini Excel harf adına çevirir (1=A, 26=Z, 27=AA).</summary>
    public static string SutunAdi(int c)
    {
        var ad = "";
        // Subtracting 1 before each % and / makes Z (26) a digit rather than a carry. For c=28:
        // k=27%26=1 gives "B", and c becomes 27/26=1. Next k=0 prepends "A", giving "AB". Zero or
        // negative input returns an empty string.
        for (; c > 0; c = (c - 1) / 26)
        {
            var k = (c - 1) % 26;
            ad = (char)('A' + k) + ad;
        }
        return ad;
    }

    /// <summary>(satir, sutun) 1 tabanlı hücre koordinatını "C5" A1 başvurusuna çevirir.</summary>
    public static string Adres(int r, int c) => SutunAdi(c) + r.ToString(Sk);

    /// <summary>XML öznitelik kaçış (güvenli string katıştırma).</summary>
    private static string Kacis(string? m) => SecurityElement.Escape(m) ?? "";

    /// <summary>
    /// <paramref name="yol"/> noktasına Excel <c>.xlsx</c> dosyası üretir.
    /// </summary>
    /// <param name="yol">Tam dosya yolu (üst dizin yoksa oluşturulur).</param>
    /// <param name="sayfalar">Çalışma sayfaları. Boş dizi → <see cref="ArgumentException"/>.</param>
    public static void Kaydet(string yol, IReadOnlyList<StilliSayfa> sayfalar)
    {
        // The check runs before any directory is created, so an empty list leaves the disk
        // untouched.
        if (sayfalar.Count == 0) throw new ArgumentException("Excel sayfa listesi boş olamaz!");
        var dizin = Path.GetDirectoryName(yol);
        // A bare file name has no directory part, so directory creation is skipped.
        if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);

        var sti = new Stiller();      // tüm sayfalar arasında paylaşılan cellXfs
        var adlar = Sayfaadlari(sayfalar.Select(s => s.Ad).ToList());
        // ToList renders every sheet up front, before any part is written. Rendering fills sti,
        // which must be complete when styles.xml is serialized at the end.
        var sayfaXml = sayfalar.Select(s => Sayfa(s, sti)).ToList(); // birleşik stil havuzu

        using var bellek = new MemoryStream();
        // leaveOpen is true so the MemoryStream survives disposal of the archive. The ZIP central
        // directory is written on that disposal, which is why the bytes are read only after this
        // block closes.
        using (var zip = new ZipArchive(bellek, ZipArchiveMode.Create, true))
        {
            var sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>");
            sb.Append(@"<Types xmlns=""http://schemas.openxmlformats.org/package/2006/content-types"">");
            sb.Append(@"<Default Extension=""rels"" ContentType=""application/vnd.openxmlformats-package.relationships+xml""/>");
            sb.Append(@"<Default Extension=""xml"" ContentType=""application/xml""/>");
            sb.Append(@"<Override PartName=""/xl/workbook.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml""/>");
            sb.Append(@"<Override PartName=""/xl/styles.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml""/>");
            // Adds one Override per worksheet part. The sheetN.xml names must match the Target
            // paths written to workbook.xml.rels below.
            for (int s = 0; s < sayfalar.Count; s++)
                sb.Append($@"<Override PartName=""/xl/worksheets/sheet{s + 1}.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml""/>");
            sb.Append(@"</Types>");
            Yaz(zip, "[Content_Types].xml", sb.ToString());

            Yaz(zip, "_rels/.rels", @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><Relationships xmlns=""http://schemas.openxmlformats.org/package/2006/relationships""><Relationship Id=""rId1"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"" Target=""xl/workbook.xml""/></Relationships>");

            var wb = new StringBuilder();
            wb.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>");
            wb.Append(@"<workbook xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships""><sheets>");
            for (int s = 0; s < sayfalar.Count; s++)
                wb.Append($@"<sheet name=""{Kacis(adlar[s])}"" sheetId=""{s + 1}"" r:id=""rId{s + 1}""/>");
            wb.Append(@"</sheets>");
            var filtreler = new StringBuilder();
            for (int s = 0; s < sayfalar.Count; s++)
            {
                var ad = sayfalar[s];
                // Defined-name formulas quote the sheet name and double any apostrophe, e.g. Q'1
                // becomes 'Q''1'. The result is then XML-escaped as element text.
                var h = "'" + adlar[s].Replace("'", "''") + "'";
                if (ad.YazdirmaBasliklari is (int r1, int r2))
                    filtreler.Append($@"<definedName name=""_xlnm.Print_Titles"" localSheetId=""{s}"">{Kacis(h)}!${r1}:${r2}</definedName>");
                if (ad.Suzgec is (int fr1, int fc1, int fr2, int fc2))
                    filtreler.Append($@"<definedName name=""_xlnm._FilterDatabase"" localSheetId=""{s}"" hidden=""1"">{Kacis(h)}!${SutunAdi(fc1)}${fr1}:${SutunAdi(fc2)}${fr2}</definedName>");
            }
            // definedNames is emitted only when at least one sheet has print titles or a filter.
            if (filtreler.Length > 0) wb.Append(@"<definedNames>").Append(filtreler).Append(@"</definedNames>");
            wb.Append(@"</workbook>");
            Yaz(zip, "xl/workbook.xml", wb.ToString());

            var rel = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><Relationships xmlns=""http://schemas.openxmlformats.org/package/2006/relationships"">");
            for (int i = 0; i < sayfalar.Count; i++)
                rel.Append($@"<Relationship Id=""rId{i + 1}"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"" Target=""worksheets/sheet{i + 1}.xml""/>");
            // The styles relationship takes the id after the last sheet: with 3 sheets it is rId4.
            rel.Append($@"<Relationship Id=""rId{sayfalar.Count + 1}"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles"" Target=""styles.xml""/>");
            rel.Append(@"</Relationships>");
            Yaz(zip, "xl/_rels/workbook.xml.rels", rel.ToString());

            for (int i = 0; i < sayfalar.Count; i++) Yaz(zip, $"xl/worksheets/sheet{i + 1}.xml", sayfaXml[i]);
            Yaz(zip, "xl/styles.xml", sti.Yaz());
        }
        // Writing happens only after the whole package is built in memory, so an exception while
        // building occurs before anything is written to yol.
        OrtakDosyaYaz.Bayt(yol, bellek.ToArray());
    }

    /// <summary>
    /// Sayfa adları Excel koşullarına uysun diye toplu uygular: ad ≤ 31 karakter,
    /// <c>: \ / ? * [ ]</c> yasak, boşsa "Sayfa", benzersiz.
    /// </summary>
    private static List<string> Sayfaadlari(List<string> ad)
    {
        const string yasak = @":\/?*[]";
        var cikti = new List<string>();
        // Names that differ only by case count as duplicates, so "Rapor" followed by "rapor"
        // yields "Rapor" and "rapor 2".
        var gorul = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var a in ad)
        {
            // A null name is treated as empty. Forbidden characters are removed rather than
            // replaced, and surrounding spaces are then trimmed.
            var temiz = new string((a ?? "").Where(c => !yasak.Contains(c)).ToArray()).Trim();
            if (temiz.Length == 0) temiz = "Sayfa";
            // Truncation comes after the empty check, so the "Sayfa" fallback never needs it.
            if (temiz.Length > 31) temiz = temiz[..31];
            var taban = temiz; var n = 2;
            while (!gorul.Add(temiz))
            {
                // Suffix numbers start at 2 and keep counting until an unused name is found. The
                // base is shortened so base plus suffix still fits 31 characters: a 31-character
                // duplicate keeps 29 characters plus " 2".
                var ek = " " + n++; temiz = (taban.Length + ek.Length > 31 ? taban[..(31 - ek.Length)] : taban) + ek;
            }
            cikti.Add(temiz);
        }
        return cikti;
    }

    /// <summary>Bir sayfayı (worksheet) XML dizgesine çevirir — stiller <paramref name="sti"/>'ye eklenir.</summary>
    private static string Sayfa(StilliSayfa sf, Stiller sti)
    {
        var sb = new StringBuilder();
        sb.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>");
        sb.Append(@"<worksheet xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships"">");
        // fitToPage only switches fitting on. The actual fit comes from fitToWidth and fitToHeight
        // in pageSetup below.
        sb.Append(@"<sheetPr><pageSetUpPr fitToPage=""").Append(sf.GenisligeSigdir ? "1" : "0").Append(@"""/></sheetPr>");
        // Clamping to 1 keeps the dimension valid for an empty sheet, giving A1:A1.
        var son = Math.Max(1, sf.SonSatir); var soni = Math.Max(1, sf.SonSutun);
        sb.Append($@"<dimension ref=""A1:{Adres(son, soni)}""/>");
        sb.Append(@"<sheetViews><sheetView workbookViewId=""0""").Append(sf.KilavuzCizgileri ? "" : @" showGridLines=""0""").Append('>');
        if (sf.DonukSatir > 0 || sf.DonukSutun > 0)
        {
            // This is the first unfrozen cell. With 1 frozen row and 0 frozen columns it is A2,
            // ySplit=1 and the active pane is bottomLeft. Freezing both gives bottomRight;
            // freezing columns only gives topRight.
            var hucre = Adres(sf.DonukSatir + 1, sf.DonukSutun + 1);
            sb.Append(@"<pane");
            if (sf.DonukSutun > 0) sb.Append($@" xSplit=""{sf.DonukSutun}""");
            if (sf.DonukSatir > 0) sb.Append($@" ySplit=""{sf.DonukSatir}""");
            var aktif = sf.DonukSatir > 0 && sf.DonukSutun > 0 ? "bottomRight" : sf.DonukSatir > 0 ? "bottomLeft" : "topRight";
            sb.Append($@" topLeftCell=""{hucre}"" activePane=""{aktif}"" state=""frozen""/><selection pane=""{aktif}"" activeCell=""{hucre}"" sqref=""{hucre}""/>");
        }
        sb.Append(@"</sheetView></sheetViews>");
        sb.Append(@"<sheetFormatPr defaultRowHeight=""15"" customHeight=""1""/>");
        if (sf.Genislik.Count > 0)
        {
            sb.Append(@"<cols>");
            // Columns are sorted by index so col elements ascend. Each width covers a single
            // column, since min equals max.
            foreach (var (c, w) in sf.Genislik.OrderBy(k => k.Key))
                sb.Append($@"<col min=""{c}"" max=""{c}"" width=""{w.ToString($"0.##", Sk)}"" customWidth=""1""/>");
            sb.Append(@"</cols>");
        }
        sb.Append(@"<sheetData>");
        // The SortedSet merges rows that have cells with rows that only have a height. It drops
        // duplicates and yields ascending row numbers for sheetData.
        var satirlar = new SortedSet<int>(sf.Hucreler.Keys);
        foreach (var sat in sf.Yukseklik.Keys) satirlar.Add(sat); // yalnız yüksekliği olanlar da satır açar
        foreach (var sat in satirlar)
        {
            sb.Append($@"<row r=""{sat}""");
            if (sf.Yukseklik.TryGetValue(sat, out var y)) sb.Append($@" ht=""{y.ToString($"0.##", Sk)}"" customHeight=""1""");
            sb.Append(">");
            if (sf.Hucreler.TryGetValue(sat, out var satir))
            {
                foreach (var (kol, h) in satir)
                {
                    // Every cell gets a style index, even an empty one, so empty cells can still
                    // show fills and borders.
                    var stilId = sti.Al(h.Stil);
                    var a1 = Adres(sat, kol);
                    // A null value and an empty string both become a styled cell with no value.
                    // Other strings are written inline with xml:space preserve so leading and
                    // trailing spaces survive.
                    switch (h.Deger)
                    {
                        case null:
                            sb.Append($@"<c r=""{a1}"" s=""{stilId}""/>");
                            break;
                        case string s:
                            if (s.Length == 0) sb.Append($@"<c r=""{a1}"" s=""{stilId}""/>");
                            else sb.Append($@"<c r=""{a1}"" s=""{stilId}"" t=""inlineStr""><is><t xml:space=""preserve"">{Kacis(s)}</t></is></c>");
                            break;
                        case double d when double.IsFinite(d):
                            // The "R" format with the invariant culture writes a round-trippable
                            // value with '.' as the decimal separator.
                            sb.Append($@"<c r=""{a1}"" s=""{stilId}""><v>{d.ToString("R", Sk)}</v></c>");
                            break;
                        case int i:
                            sb.Append($@"<c r=""{a1}"" s=""{stilId}""><v>{i.ToString(Sk)}</v></c>");
                            break;
                        case bool b:
                            // Booleans use t="b" with 1 or 0 as the value.
                            sb.Append($@"<c r=""{a1}"" s=""{stilId}"" t=""b""><v>{(b ? 1 : 0)}</v></c>");
                            break;
                        default:
                            // Beklenmeyen tür (ör. enum ya da sonlu olmayan double) sayı gibi
                            // davranmasın: metin olarak yazılır.
                            sb.Append($@"<c r=""{a1}"" s=""{stilId}"" t=""inlineStr""><is><t xml:space=""preserve"">{Kacis(Convert.ToString(h.Deger, Sk) ?? "")}</t></is></c>");
                            break;
                    }
                }
            }
            sb.Append(@"</row>");
        }
        sb.Append(@"</sheetData>");
        // This is the same Suzgec range the workbook emits as the _FilterDatabase name, so the two
        // stay in step.
        if (sf.Suzgec is var (sr, sc, er, ec))
            sb.Append($@"<autoFilter ref=""{Adres(sr, sc)}:{Adres(er, ec)}""/>");
        if (sf.Birlesikler.Count > 0)
        {
            sb.Append($@"<mergeCells count=""{sf.Birlesikler.Count}"">");
            // Each tuple is (top row, left column, bottom row, right column); for example,
            // (1,1,1,4) gives A1:D1.
            foreach (var (a, b, c, d) in sf.Birlesikler) sb.Append($@"<mergeCell ref=""{Adres(a, b)}:{Adres(c, d)}""/>");
            sb.Append(@"</mergeCells>");
        }
        // Koşullu biçimlendirme: her veri çubuğu kuralı FARKLI priority alır.
        var cbKimliksiz = 1;
        // The counter is local to this call, so priorities restart at 1 on each sheet. Each bar
        // covers one column from Satir1 to Satir2, with fixed numeric minimum En and maximum
        // EnCok.
        foreach (var cb in sf.Cubuklar)
        {
            sb.Append($@"<conditionalFormatting sqref=""{Adres(cb.Satir1, cb.Sutun)}:{Adres(cb.Satir2, cb.Sutun)}""><cfRule type=""dataBar"" priority=""{cbKimliksiz++}""><dataBar{(cb.DegerGoster ? "" : " showValue=\"0\"")}>");
            sb.Append($@"<cfvo type=""num"" val=""{cb.En.ToString("R", Sk)}""/><cfvo type=""num"" val=""{cb.EnCok.ToString("R", Sk)}""/><color rgb=""{cb.Renk}""/></dataBar></cfRule></conditionalFormatting>");
        }
        // Elements in this method are appended in the worksheet schema's sequence: sheetData,
        // autoFilter, mergeCells, conditionalFormatting, pageMargins, pageSetup, headerFooter.
        // Moving a block out of that order makes the part invalid.
        sb.Append(@"<pageMargins left=""0.7"" right=""0.7"" top=""0.75"" bottom=""0.75"" header=""0.3"" footer=""0.3""/>");
        // Orientation is always written explicitly, as portrait when Yatay is false.
        sb.Append(@"<pageSetup paperSize=""9""").Append(sf.Yatay ? @" orientation=""landscape""" : @" orientation=""portrait""");
        // fitToHeight 0 leaves the page count downward unlimited while fitting the sheet to one
        // page across.
        if (sf.GenisligeSigdir) sb.Append(@" fitToWidth=""1"" fitToHeight=""0""");
        sb.Append(@"/>");
        // headerFooter appears only when some header or footer text exists. The text is escaped
        // but otherwise passed as-is, so any header or footer codes inside it are kept.
        if (sf.UstBilgi.Length > 0 || sf.AltBilgi.Length > 0)
        {
            sb.Append(@"<headerFooter>");
            if (sf.UstBilgi.Length > 0) sb.Append(@"<oddHeader>").Append(Kacis(sf.UstBilgi)).Append(@"</oddHeader>");
            if (sf.AltBilgi.Length > 0) sb.Append(@"<oddFooter>").Append(Kacis(sf.AltBilgi)).Append(@"</oddFooter>");
            sb.Append(@"</headerFooter>");
        }
        sb.Append(@"</worksheet>");
        return sb.ToString();
    }

    /// <summary>UTF-8 (BOM'suz) biçiminde ZIP'e bir XML girdi yazar.</summary>
    private static void Yaz(ZipArchive z, string ad, string icerik)
    {
        // The using disposes each entry's stream before the next CreateEntry, since Create mode
        // allows only one open entry at a time. UTF8Encoding(false) omits the byte-order mark.
        using var ak = new StreamWriter(z.CreateEntry(ad, CompressionLevel.Optimal).Open(), new UTF8Encoding(false));
        ak.Write(icerik);
    }

    /// <summary>
    /// Bir çalışma kitabı boyunca paylaşılan yazı tipi/dolgu/kenarlık/sayı biçimi/
    /// hücre-biçimi (<c>cellXfs</c>) havuzu; aynı girdiler yalnızca bir kez yazılır.
    /// </summary>
    private sealed class Stiller
    {
        /// <summary>
        /// Index 0 of each list is the default that the base xf refers to. Fills 0 and 1 are the
        /// two reserved patterns (none and gray125), so custom solid fills start at index 2.
        /// </summary>
        private readonly List<string> yazi = ["<font><sz val=\"11\"/><name val=\"Calibri\"/></font>"];
        private readonly List<string> dolgu = ["<fill><patternFill patternType=\"none\"/></fill>", "<fill><patternFill patternType=\"gray125\"/></fill>"];
        private readonly List<string> kenar = ["<border><left/><right/><top/><bottom/><diagonal/></border>"];
        /// <summary>
        /// Holds custom number formats with their assigned ids; the three built-in formats handled
        /// in Al are never stored here.
        /// </summary>
        private readonly List<(int Kimlik, string Bicim)> bicim = [];
        private readonly List<string> xf = ["<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/>"];
        /// <summary>
        /// Maps a Stil to its cellXfs index so repeated styles skip rebuilding XML. Hits depend on
        /// how Stil defines equality.
        /// </summary>
        private readonly Dictionary<Stil, int> cache = [];

        /// <summary>Dizge listede varsa dizinini, yoksa ekleyip yeni dizinini döndürür.</summary>
        private static int TeklikDizin(List<string> dizgiler, string s)
        {
            // Searches linearly on the exact XML string, so two Stil values that yield identical
            // markup share one entry.
            var d = dizgiler.IndexOf(s);
            if (d >= 0) return d;
            dizgiler.Add(s); return dizgiler.Count - 1;
        }

        // Kenar çizgisi → OOXML kenarlık stili adı.
        private static string Kenar(KenarCizgi k) => k switch
        {
            KenarCizgi.Ince => "thin",
            KenarCizgi.Orta => "medium",
            KenarCizgi.Kalin => "thick",
            _ => ""
        };
        /// <summary>
        /// A side with no line becomes an empty element; any other side is drawn in opaque black.
        /// </summary>
        private static string Kenari(string o, KenarCizgi k) => k == KenarCizgi.Yok ? $"<{o}/>" : $"<{o} style=\"{Kenar(k)}\"><color rgb=\"FF000000\"/></{o}>";

        /// <summary>Bir <see cref="Stil"/>'e karşılık gelen cellXfs endeksini döndürür (yinelenenler tek girdi).</summary>
        public int Al(Stil stil)
        {
            if (cache.TryGetValue(stil, out var kayitli)) return kayitli;
            var yid = TeklikDizin(yazi,
                "<font>" + (stil.Kalin ? "<b/>" : "") + (stil.Italik ? "<i/>" : "") +
                "<sz val=\"" + stil.Boyut.ToString("R", Sk) + "\"/>" +
                (stil.Renk != null ? "<color rgb=\"" + stil.Renk + "\"/>" : "") +
                "<name val=\"" + Kacis(stil.Yazi) + "\"/></font>");
            // No fill maps to index 0, the none pattern.
            var did = stil.Dolgu == null ? 0 : TeklikDizin(dolgu, "<fill><patternFill patternType=\"solid\"><fgColor rgb=\"" + stil.Dolgu + "\"/><bgColor indexed=\"64\"/></patternFill></fill>");
            var kdz = stil.Kenar ?? Kenarlar.Yok;
            var kid = TeklikDizin(kenar, $"<border>{Kenari("left", kdz.Sol)}{Kenari("right", kdz.Sag)}{Kenari("top", kdz.Ust)}{Kenari("bottom", kdz.Alt)}<diagonal/></border>");
            var bid = 0;
            if (stil.Bicim != null)
            {
                // These three formats use built-in ids and need no numFmt entry.
                int yerlesik = stil.Bicim switch
                {
                    "0" => 1,
                    "0.00" => 2,
                    "0.00E+00" => 11,
                    _ => -1
                };
                if (yerlesik >= 0) bid = yerlesik;
                else
                {
                    var njm = bicim.FirstOrDefault(b => b.Bicim == stil.Bicim);
                    // A default tuple (Bicim null) means the format was not found. New custom ids
                    // count up from 164, the first id free for custom formats, so the first two
                    // become 164 and 165.
                    if (njm.Bicim == null) { njm = (164 + bicim.Count, stil.Bicim); bicim.Add(njm); }
                    bid = njm.Kimlik;
                }
            }

            var hiza = new StringBuilder("<alignment");
            // Horizontal is omitted for Genel, leaving general alignment. Vertical is always
            // written and defaults to center unless top or bottom is chosen.
            if (stil.Yatay != YHiza.Genel) hiza.Append(" horizontal=\"").Append(stil.Yatay == YHiza.Sol ? "left" : stil.Yatay == YHiza.Orta ? "center" : "right").Append('"');
            hiza.Append(" vertical=\"").Append(stil.Dikey == DHiza.Ust ? "top" : stil.Dikey == DHiza.Alt ? "bottom" : "center").Append('"');
            if (stil.Sar) hiza.Append(" wrapText=\"1\"");
            if (stil.Dondur != 0) hiza.Append($" textRotation=\"{stil.Dondur}\"");
            hiza.Append("/>");

            // The xf string is deduplicated as well, so different Stil keys that produce the same
            // markup reuse one index.
            var nas = $"<xf numFmtId=\"{bid}\" fontId=\"{yid}\" fillId=\"{did}\" borderId=\"{kid}\" xfId=\"0\" applyNumberFormat=\"1\" applyFont=\"1\" applyFill=\"1\" applyBorder=\"1\" applyAlignment=\"1\">{hiza}</xf>";

            var endeks = TeklikDizin(xf, nas);
            cache[stil] = endeks;
            return endeks;
        }

        /// <summary>
        /// Must run after all Al calls, because it serializes the pools as they stand; each count
        /// attribute comes from the list size.
        /// </summary>
        public string Yaz()
        {
            var sb = new StringBuilder(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><styleSheet xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"">");
            // numFmts is written only when a custom format exists, and it comes first in the order
            // the stylesheet schema requires.
            if (bicim.Count > 0)
            {
                sb.Append("<numFmts count=\"").Append(bicim.Count).Append("\">");
                foreach (var (kimlik, njm) in bicim) sb.Append($"<numFmt numFmtId=\"{kimlik}\" formatCode=\"{Kacis(njm)}\"/>");
                sb.Append(@"</numFmts>");
            }
            sb.Append(@"<fonts count=""").Append(yazi.Count).Append(@""">").Append(string.Concat(yazi)).Append(@"</fonts><fills count=""").Append(dolgu.Count).Append(@""">").Append(string.Concat(dolgu)).Append(@"</fills><borders count=""").Append(kenar.Count).Append(@""">").Append(string.Concat(kenar)).Append(@"</borders>");
            // Declares a single base cell style; every xf in cellXfs points to it through xfId 0.
            sb.Append(@"<cellStyleXfs count=""1""><xf numFmtId=""0"" fontId=""0"" fillId=""0"" borderId=""0""/></cellStyleXfs>");
            sb.Append(@"<cellXfs count=""").Append(xf.Count).Append(@""">").Append(string.Concat(xf)).Append(@"</cellXfs>");
            sb.Append(@"<cellStyles count=""1""><cellStyle name=""Normal"" xfId=""0"" builtinId=""0""/></cellStyles>");
            sb.Append(@"</styleSheet>");
            return sb.ToString();
        }
    }
}
