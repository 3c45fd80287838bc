/*
 * Writes a list of sheets as a minimal SpreadsheetML zip package and reads any such package back
 * as text cells keyed by (row, column). Yaz walks the sheets once. For each sheet it appends
 * entries to the shared content-types, workbook and workbook-relationship builders, writes the
 * sheet XML, and writes any drawing and PNG parts at once. It writes the package-level parts only
 * after the loop, when those builders are complete. One image counter runs across all sheets so
 * that media file names never clash. Oku first loads shared strings, then finds each sheet's part
 * through the workbook relationships and stores non-empty cell text, marking the cells that hold
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Duvar listesi için küçük .xlsx (SpreadsheetML) yazıcı ve okuyucu: satır içi metinler, sayılar,
/// <see cref="RetainingXlsxStil"/> biçimleri, sütun genişlikleri, gizli satırlar, birleşik alanlar,
/// dondurulmuş satırlar ve PNG resimler. Okuyucu paylaşılan ve satır içi metinleri ve sayıları
/// hücre metni olarak döndürür.
/// </summary>
internal static class RetainingXlsx
{
    /// <summary>
    /// The reader matches element names in the spreadsheet main namespace. R is needed only for the
    /// sheet's r:id attribute in workbook.xml.
    /// </summary>
    private static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

    /// <summary>Sayı metnini çözer: önce değişmez kültür, sonra virgüllü ondalık; boş metin false.</summary>
    public static bool SayiCoz(string? ham, out double deger)
    {
        // Resetting first means every false return leaves deger at 0.
        deger = 0;
        if (string.IsNullOrWhiteSpace(ham)) return false;
        // Plain and non-breaking spaces are removed so that grouped input such as "1 234.5" parses
        // as "1234.5".
        string s = ham!.Trim().Replace(" ", "").Replace("\u00A0", "");
        // NumberStyles.Float allows no thousands separator, so "12.5" succeeds here but "12,5"
        // fails and goes on to the comma form. IsFinite rejects parsed infinities and NaN.
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out deger) && double.IsFinite(deger)) return true;
        // "1.234,5" or "12,5": a comma is the decimal separator, dots are thousands.
        string v = s.Replace(".", "").Replace(',', '.');
        // Example: "1.234,5" loses its dots to become "1234,5", then its comma becomes a dot to
        // give "1234.5", which parses as 1234.5.
        return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out deger) && double.IsFinite(deger);
    }

    /// <summary>
    /// Converts a 1-based column number to letters in bijective base 26. For 28, (27 % 26) = 1
    /// gives 'B' and c becomes 1, then 0 gives 'A', so the result is "AB". Zero or a negative
    /// number gives an empty string.
    /// </summary>
    private static string Sutun(int c)
    {
        var sb = new StringBuilder();
        while (c > 0) { int m = (c - 1) % 26; sb.Insert(0, (char)('A' + m)); c = (c - 1) / 26; }
        return sb.ToString();
    }

    /// <summary>
    /// Builds a cell reference, for example (3, 2) gives "B3".
    /// </summary>
    private static string Ref(int satir, int sutun) => Sutun(sutun) + satir.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Escapes &amp;, &lt;, &gt;, quote and apostrophe so the text is valid both in XML content and
    /// in attributes.
    /// </summary>
    private static string X(string s) => SecurityElement.Escape(s) ?? string.Empty;

    /// <summary>
    /// The writer is disposed before the method returns, which flushes and closes the entry stream.
    /// A ZipArchive in Create mode allows only one open entry at a time. The encoding has no BOM,
    /// so the bytes start directly with the XML declaration.
    /// </summary>
    private static void Girdi(ZipArchive zip, string ad, string icerik)
    {
        var e = zip.CreateEntry(ad, CompressionLevel.Optimal);
        using var w = new StreamWriter(e.Open(), new UTF8Encoding(false));
        w.Write(icerik);
    }

    /// <summary>
    /// The enum value is used directly as the cellXfs index, so the enum members must stay in the
    /// same order as the xf elements in Stiller.
    /// </summary>
    private static int StilNo(RetainingXlsxStil s) => (int)s;

    /// <summary>
    /// Custom number format 164 is "0.###". The fonts are regular, bold, and small grey italic.
    /// Fills 0 and 1 are the none and gray125 patterns, and 2 and 3 are the two solid fills. Border
    /// 1 is thin on all sides. Built-in format 49 is text, so GirdiMetin cells keep typed digits as
    /// text.
    /// </summary>
    private const string Stiller =
        "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
        "<styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">" +
        "<numFmts count=\"1\"><numFmt numFmtId=\"164\" formatCode=\"0.###\"/></numFmts>" +
        "<fonts count=\"3\"><font><sz val=\"10\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"10\"/><name val=\"Calibri\"/></font><font><i/><sz val=\"9\"/><color rgb=\"FF808080\"/><name val=\"Calibri\"/></font></fonts>" +
        "<fills count=\"4\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill>" +
        "<fill><patternFill patternType=\"solid\"><fgColor rgb=\"FFDDE6F0\"/><bgColor indexed=\"64\"/></patternFill></fill>" +
        "<fill><patternFill patternType=\"solid\"><fgColor rgb=\"FFFFF7D6\"/><bgColor indexed=\"64\"/></patternFill></fill></fills>" +
        "<borders count=\"2\"><border><left/><right/><top/><bottom/><diagonal/></border>" +
        "<border><left style=\"thin\"/><right style=\"thin\"/><top style=\"thin\"/><bottom style=\"thin\"/><diagonal/></border></borders>" +
        "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>" +
        "<cellXfs count=\"9\">" +
        // Normal, Kalin, Baslik, Birim, Anahtar, Girdi, GirdiMetin, Sayi, Sarili — the enum order.
        "<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/>" +
        "<xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>" +
        "<xf numFmtId=\"0\" fontId=\"1\" fillId=\"2\" borderId=\"1\" xfId=\"0\" applyFont=\"1\" applyFill=\"1\" applyBorder=\"1\" applyAlignment=\"1\"><alignment horizontal=\"center\" vertical=\"center\" wrapText=\"1\"/></xf>" +
        "<xf numFmtId=\"0\" fontId=\"2\" fillId=\"0\" borderId=\"1\" xfId=\"0\" applyFont=\"1\" applyBorder=\"1\" applyAlignment=\"1\"><alignment horizontal=\"center\"/></xf>" +
        "<xf numFmtId=\"0\" fontId=\"2\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>" +
        "<xf numFmtId=\"164\" fontId=\"0\" fillId=\"3\" borderId=\"1\" xfId=\"0\" applyNumberFormat=\"1\" applyFill=\"1\" applyBorder=\"1\"/>" +
        "<xf numFmtId=\"49\" fontId=\"0\" fillId=\"3\" borderId=\"1\" xfId=\"0\" applyNumberFormat=\"1\" applyFill=\"1\" applyBorder=\"1\"/>" +
        "<xf numFmtId=\"164\" fontId=\"0\" fillId=\"0\" borderId=\"1\" xfId=\"0\" applyNumberFormat=\"1\" applyBorder=\"1\"/>" +
        "<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyAlignment=\"1\"><alignment vertical=\"top\" wrapText=\"1\"/></xf>" +
        "</cellXfs><cellStyles count=\"1\"><cellStyle name=\"Normal\" xfId=\"0\" builtinId=\"0\"/></cellStyles></styleSheet>";

    /// <summary>Sayfaları bir .xlsx dosyasına yazar; dosya varsa üzerine yazılır.</summary>
    public static void Yaz(string yol, IReadOnlyList<RetainingXlsxSayfa> sayfalar)
    {
        // An empty list is rejected because a workbook must contain at least one sheet.
        if (sayfalar == null || sayfalar.Count == 0) throw new ArgumentException("no sheets", nameof(sayfalar));
        // FileMode.Create truncates an existing file, so a failure partway through leaves an
        // incomplete file in its place.
        using var fs = new FileStream(yol, FileMode.Create, FileAccess.Write);
        using var zip = new ZipArchive(fs, ZipArchiveMode.Create);
        var ct = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
            "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
            "<Default Extension=\"png\" ContentType=\"image/png\"/>" +
            "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
            "<Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/>");
        var wb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>");
        var wbRels = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
        // resimNo numbers media files across the whole workbook, for example image1.png and
        // image2.png. The per-sheet counter k restarts because relationship ids are local to each
        // drawing part.
        int resimNo = 0;
        // Name clashes are checked without regard to case.
        var adlar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < sayfalar.Count; i++)
        {
            var sf = sayfalar[i];
            int n = i + 1;
            // Removes the characters [ ] : * ? / \ that sheet names cannot contain. A null name
            // starts as "Sayfa", and a name that ends up empty becomes "Sayfa" plus the sheet
            // number.
            string ad = new string((sf.Ad ?? "Sayfa").Where(ch => "[]:*?/\\".IndexOf(ch) < 0).ToArray());
            if (ad.Length == 0) ad = "Sayfa" + n;
            // Sheet names are limited to 31 characters.
            if (ad.Length > 31) ad = ad.Substring(0, 31);
            while (!adlar.Add(ad)) ad = (ad.Length > 28 ? ad.Substring(0, 28) : ad) + "_" + n;
            // The sheet number n links the content-type override, sheetId, rId{n} and the file
            // sheet{n}.xml, so these four must all use the same number.
            ct.Append($"<Override PartName=\"/xl/worksheets/sheet{n}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
            wb.Append($"<sheet name=\"{X(ad)}\" sheetId=\"{n}\" r:id=\"rId{n}\"/>");
            wbRels.Append($"<Relationship Id=\"rId{n}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{n}.xml\"/>");

            var sx = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">");
            // Freezes the top rows. With DondurSatir = 2 the pane splits after row 2 and the
            // scrolling area starts at "A3".
            if (sf.DondurSatir > 0)
                sx.Append($"<sheetViews><sheetView workbookViewId=\"0\"><pane ySplit=\"{sf.DondurSatir}\" topLeftCell=\"{Ref(sf.DondurSatir + 1, 1)}\" activePane=\"bottomLeft\" state=\"frozen\"/></sheetView></sheetViews>");
            if (sf.SutunGenislikleri.Count > 0)
            {
                sx.Append("<cols>");
                // Keys are 1-based column numbers and are written in ascending order. The
                // invariant format writes widths with a dot.
                foreach (var kv in sf.SutunGenislikleri.OrderBy(k => k.Key))
                    sx.Append(string.Format(CultureInfo.InvariantCulture, "<col min=\"{0}\" max=\"{0}\" width=\"{1}\" customWidth=\"1\"/>", kv.Key, kv.Value));
                sx.Append("</cols>");
            }
            sx.Append("<sheetData>");
            // Rows to write are the union of rows that have cells and hidden rows, in ascending
            // order. A hidden row with no cells therefore still gets an empty row element that
            // carries the hidden flag.
            var satirlar = sf.Hucreler.Keys.Select(k => k.Satir).Concat(sf.GizliSatirlar).Distinct().OrderBy(x => x);
            foreach (int r in satirlar)
            {
                sx.Append($"<row r=\"{r}\"{(sf.GizliSatirlar.Contains(r) ? " hidden=\"1\"" : "")}>");
                foreach (var h in sf.Hucreler.Where(k => k.Key.Satir == r).OrderBy(k => k.Key.Sutun))
                {
                    string refc = Ref(r, h.Key.Sutun);
                    int st = StilNo(h.Value.Stil);
                    // Numeric values are written as bare <v> numbers with no type attribute.
                    // Non-finite doubles drop to the default case and become inline text, so NaN
                    // is written as the string "NaN". A null value becomes an empty inline string.
                    switch (h.Value.Deger)
                    {
                        case double d when double.IsFinite(d):
                            // The "R" format keeps enough digits for the double to read back
                            // exactly.
                            sx.Append($"<c r=\"{refc}\" s=\"{st}\"><v>{d.ToString("R", CultureInfo.InvariantCulture)}</v></c>"); break;
                        case int iv:
                            sx.Append($"<c r=\"{refc}\" s=\"{st}\"><v>{iv.ToString(CultureInfo.InvariantCulture)}</v></c>"); break;
                        case float fv:
                            sx.Append($"<c r=\"{refc}\" s=\"{st}\"><v>{((double)fv).ToString("R", CultureInfo.InvariantCulture)}</v></c>"); break;
                        case decimal mv:
                            sx.Append($"<c r=\"{refc}\" s=\"{st}\"><v>{mv.ToString(CultureInfo.InvariantCulture)}</v></c>"); break;
                        default:
                            string metin = Convert.ToString(h.Value.Deger, CultureInfo.InvariantCulture) ?? string.Empty;
                            // xml:space="preserve" keeps leading and trailing spaces of the text.
                            sx.Append($"<c r=\"{refc}\" s=\"{st}\" t=\"inlineStr\"><is><t xml:space=\"preserve\">{X(metin)}</t></is></c>"); break;
                    }
                }
                sx.Append("</row>");
            }
            sx.Append("</sheetData>");
            if (sf.Birlesik.Count > 0)
            {
                sx.Append($"<mergeCells count=\"{sf.Birlesik.Count}\">");
                // Merge ranges are 1-based and inclusive: (1,1) to (1,3) becomes "A1:C3"'s row-1
                // form "A1:C1".
                foreach (var b in sf.Birlesik) sx.Append($"<mergeCell ref=\"{Ref(b.SatirBas, b.SutunBas)}:{Ref(b.SatirBit, b.SutunBit)}\"/>");
                sx.Append("</mergeCells>");
            }
            if (sf.Resimler.Count > 0)
            {
                // rId1 is safe to hard-code here because the sheet's relationship file written
                // below holds only this drawing link.
                sx.Append("<drawing r:id=\"rId1\"/>");
                Girdi(zip, $"xl/worksheets/_rels/sheet{n}.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    $"<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/drawing\" Target=\"../drawings/drawing{n}.xml\"/></Relationships>");
                ct.Append($"<Override PartName=\"/xl/drawings/drawing{n}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.drawing+xml\"/>");
                var dr = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">");
                var drRels = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
                int k = 0;
                foreach (var res in sf.Resimler)
                {
                    k++; resimNo++;
                    // PNG data is already compressed, so the entry is stored without compression.
                    Girdi2(zip, $"xl/media/image{resimNo}.png", res.Png);
                    drRels.Append($"<Relationship Id=\"rId{k}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"../media/image{resimNo}.png\"/>");
                    // from uses 0-based indexes of the first cell, and to uses SutunBit and
                    // SatirBit unchanged, which as 0-based indexes point one past the last 1-based
                    // cell. SutunBas = 2 and SutunBit = 4 anchor from column B to the left edge of
                    // E, covering B through D. The size comes from the anchor, and the zero xfrm
                    // extent is not used.
                    dr.Append("<xdr:twoCellAnchor editAs=\"oneCell\">" +
                        $"<xdr:from><xdr:col>{res.SutunBas - 1}</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{res.SatirBas - 1}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
                        $"<xdr:to><xdr:col>{res.SutunBit}</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{res.SatirBit}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>" +
                        $"<xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"{k + 1}\" name=\"{X(res.Ad)}\"/><xdr:cNvPicPr><a:picLocks noChangeAspect=\"1\"/></xdr:cNvPicPr></xdr:nvPicPr>" +
                        $"<xdr:blipFill><a:blip r:embed=\"rId{k}\"/><a:stretch><a:fillRect/></a:stretch></xdr:blipFill>" +
                        "<xdr:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></xdr:spPr></xdr:pic><xdr:clientData/></xdr:twoCellAnchor>");
                }
                dr.Append("</xdr:wsDr>"); drRels.Append("</Relationships>");
                Girdi(zip, $"xl/drawings/drawing{n}.xml", dr.ToString());
                Girdi(zip, $"xl/drawings/_rels/drawing{n}.xml.rels", drRels.ToString());
            }
            sx.Append("</worksheet>");
            Girdi(zip, $"xl/worksheets/sheet{n}.xml", sx.ToString());
        }
        wb.Append("</sheets></workbook>");
        // The styles link takes the id after the sheet ids rId1..rIdN, so it cannot collide with
        // them.
        wbRels.Append($"<Relationship Id=\"rId{sayfalar.Count + 1}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
        ct.Append("</Types>");
        // The package-level parts are written only now, because the content types and workbook
        // builders are complete only after every sheet has been processed.
        Girdi(zip, "[Content_Types].xml", ct.ToString());
        Girdi(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
        Girdi(zip, "xl/workbook.xml", wb.ToString());
        Girdi(zip, "xl/_rels/workbook.xml.rels", wbRels.ToString());
        Girdi(zip, "xl/styles.xml", Stiller);
    }

    /// <summary>
    /// Copies raw bytes into a new uncompressed entry. The using disposal closes the stream before
    /// the next entry is created.
    /// </summary>
    private static void Girdi2(ZipArchive zip, string ad, byte[] veri)
    {
        var e = zip.CreateEntry(ad, CompressionLevel.NoCompression);
        using var s = e.Open();
        s.Write(veri, 0, veri.Length);
    }

    /// <summary>
    /// Leading letters give the 1-based column, and the rest gives the row: "AB12" becomes (12,
    /// 28). A reference with no digits, or no reference at all, leaves the row at 0, and Oku skips
    /// those cells.
    /// </summary>
    private static (int Satir, int Sutun) RefCoz(string r)
    {
        int i = 0, c = 0;
        while (i < r.Length && char.IsLetter(r[i])) { c = c * 26 + (char.ToUpperInvariant(r[i]) - 'A' + 1); i++; }
        int.TryParse(r.Substring(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int satir);
        return (satir, c);
    }

    /// <summary>
    /// Returns null when the entry is missing. Malformed XML makes XDocument.Load throw.
    /// </summary>
    private static XDocument? Belge(ZipArchive zip, string ad)
    {
        var e = zip.GetEntry(ad);
        if (e == null) return null;
        using var s = e.Open();
        return XDocument.Load(s);
    }

    /// <summary>Bir .xlsx dosyasının bütün sayfalarını metin hücreleri olarak okur.</summary>
    public static RetainingXlsxKitap Oku(string yol)
    {
        // FileShare.ReadWrite lets the file be read while another process still has it open for
        // writing.
        using var fs = new FileStream(yol, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var zip = new ZipArchive(fs, ZipArchiveMode.Read);
        var kitap = new RetainingXlsxKitap();
        var paylasilan = new List<string>();
        // Each si element is joined from all of its t descendants, so rich-text runs become one
        // string. The position in the list is the shared-string index that t="s" cells refer to.
        var ss = Belge(zip, "xl/sharedStrings.xml");
        if (ss?.Root != null)
            foreach (var si in ss.Root.Elements(S + "si"))
                paylasilan.Add(string.Concat(si.Descendants(S + "t").Select(t => t.Value)));
        var wb = Belge(zip, "xl/workbook.xml");
        var rels = Belge(zip, "xl/_rels/workbook.xml.rels");
        // Without a workbook part the method returns an empty book, even if worksheet files exist.
        if (wb?.Root == null) return kitap;
        XNamespace pr = "http://schemas.openxmlformats.org/package/2006/relationships";
        foreach (var sheet in wb.Root.Descendants(S + "sheet"))
        {
            string ad = (string?)sheet.Attribute("name") ?? string.Empty;
            string? rid = (string?)sheet.Attribute(R + "id");
            // Finds the workbook relationship whose Id equals the sheet's r:id. Sheets with no
            // matching target are skipped and are not added to the book.
            string? hedef = rels?.Root?.Elements(pr + "Relationship").FirstOrDefault(x => (string?)x.Attribute("Id") == rid)?.Attribute("Target")?.Value;
            if (hedef == null) continue;
            // "/xl/worksheets/sheet1.xml" becomes "xl/worksheets/sheet1.xml", and the relative
            // "worksheets/sheet1.xml" gets the "xl/" prefix.
            string yolIc = hedef.StartsWith("/") ? hedef.TrimStart('/') : "xl/" + hedef;
            var sd = Belge(zip, yolIc);
            var sayfa = new RetainingXlsxOkunanSayfa(ad);
            if (sd?.Root != null)
            {
                foreach (var c in sd.Root.Descendants(S + "c"))
                {
                    var (satir, sutun) = RefCoz((string?)c.Attribute("r") ?? string.Empty);
                    if (satir <= 0 || sutun <= 0) continue;
                    string t = (string?)c.Attribute("t") ?? string.Empty;
                    string v = c.Element(S + "v")?.Value ?? string.Empty;
                    string metin;
                    // A shared-string index that does not parse or is out of range gives empty
                    // text, so the cell is dropped.
                    if (t == "s") metin = int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int si) && si >= 0 && si < paylasilan.Count ? paylasilan[si] : string.Empty;
                    else if (t == "inlineStr") metin = string.Concat(c.Descendants(S + "t").Select(x => x.Value));
                    else if (t == "str" || t == "b" || t == "e") metin = v;
                    else { metin = v; if (v.Length > 0) sayfa.SayiHucresi.Add((satir, sutun)); }
                    // Only non-empty text is stored, so a missing key in Metin means an empty
                    // cell.
                    if (metin.Length > 0) sayfa.Metin[(satir, sutun)] = metin;
                }
            }
            // A sheet whose part is missing still appears, with no cells, so the book keeps the
            // workbook's sheet count and order.
            kitap.Sayfalar.Add(sayfa);
        }
        return kitap;
    }
}
