/*
 * Builds a Word .docx package by hand from a ReportContent. It first collects the image blocks,
 * then writes each OOXML part as UTF-8 XML into a ZIP held in memory, followed by the PNG media.
 * The resulting bytes go to OrtakDosyaYaz.Bayt, and the written path is then passed to
 * OrtakSayfaNumarasi.Dosya and OrtakBelgeCevirici.Dosya. The body is assembled from string
 * fragments produced by Paragraf, Yazi, Tablo, Dipnot and ImajmEtiket, and all report text passes
 * through Kac. Image numbering has to line up across the media entry names, the rIdImg
 * relationship ids and the r:embed references: all are 1-based, in block order, and skip images
 * that are null.
 */
using System.IO.Compression;
using System.Text;
using QuadeLin.Ortak;
namespace Iksa.Core.Services.Reporting;

/// <summary>
/// <see cref="ReportContent"/> icerigini dogrudan OOXML ZIP'ine (.docx) yazar.
/// </summary>
public static class ReportDocumentWriter
{
    private const long EMU = 914400L;
    private const double ICERIK_CM = 6.3;

    /// <summary>
    /// Only content is null-checked here, and path is handed on unchecked. The ZIP has to be
    /// disposed before ms.ToArray is called, which is why the archive lives in its own inner using
    /// block.
    /// </summary>
    public static void Write(string path, ReportContent content)
    {
        ArgumentNullException.ThrowIfNull(content);
        // This filter and the resimNo counter in Belge both skip image blocks whose Image is null.
        // As a result, list entry i corresponds to the (i+1)-th drawing and to rIdImg{i+1}.
        var resimler = content.Blocks.Where(b => b.Kind == BlockKind.Image && b.Image is not null)
            .Select(b => b.Image!).ToList();

        using var ms = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the archive is disposed. Disposal at the
        // end of this block writes the ZIP central directory, so any bytes read before that point
        // would be an incomplete archive.
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: true))
        {
            Gir(zip, "[Content_Types].xml", IcerikTipleri(resimler.Count));
            Gir(zip, "_rels/.rels", Kokrel());
            Gir(zip, "word/styles.xml", Stiller());
            Gir(zip, "word/settings.xml", Ayarlar());
            Gir(zip, "word/_rels/document.xml.rels", Belgerel(resimler.Count));
            Gir(zip, "word/document.xml", Belge(content, resimler));
            // Entries are named image1.png through imageN.png, matching the Target values built in
            // Belgerel. The PNG bytes are copied as they are.
            for (var i = 0; i < resimler.Count; i++)
                using (var e = zip.CreateEntry($"word/media/image{i + 1}.png", CompressionLevel.Fastest).Open())
                    e.Write(resimler[i].Png, 0, resimler[i].Png.Length);
        }
        // The two follow-up calls receive only the path, so the file has to be written first.
        OrtakDosyaYaz.Bayt(path, ms.ToArray());
        OrtakSayfaNumarasi.Dosya(path);
        OrtakBelgeCevirici.Dosya(path);
    }

    /// <summary>
    /// UTF8Encoding(false) emits no byte-order mark, so each part starts directly with its XML
    /// declaration, which already states UTF-8.
    /// </summary>
    private static void Gir(ZipArchive zip, string ad, string icerik)
    {
        using var s = zip.CreateEntry(ad, CompressionLevel.Optimal).Open();
        var b = new UTF8Encoding(false).GetBytes(icerik);
        s.Write(b, 0, b.Length);
    }

    /// <summary>
    /// n only decides whether a png Default is added. With n = 0 the package declares no png type,
    /// which is consistent with there being no media entries.
    /// </summary>
    private static string IcerikTipleri(int n)
    {
        var s = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
          + "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
          + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
          + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
          + (n > 0 ? "<Default Extension=\"png\" ContentType=\"image/png\"/>" : string.Empty)
          + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/>"
          + "<Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/>"
          + "<Override PartName=\"/word/settings.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml\"/>"
          + "</Types>";
        return s;
    }

    private static string Kokrel() =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
      + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
      + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/>"
      + "</Relationships>";

    /// <summary>
    /// Styles and settings use the fixed ids rId900 and rId901, and images get rIdImg1..rIdImgN.
    /// For n = 2 this yields rIdImg1 → media/image1.png and rIdImg2 → media/image2.png, which
    /// ImajmEtiket references through its sira argument.
    /// </summary>
    private static string Belgerel(int n)
    {
        var s = new StringBuilder();
        s.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
        s.Append("<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
        s.Append("<Relationship Id=\"rId900\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/>");
        s.Append("<Relationship Id=\"rId901\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings\" Target=\"settings.xml\"/>");
        for (var i = 1; i <= n; i++)
            s.Append($"<Relationship Id=\"rIdImg{i}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"media/image{i}.png\"/>");
        s.Append("</Relationships>");
        return s.ToString();
    }

    /// <summary>
    /// updateFields asks Word to refresh fields when the file is opened; this matters because the
    /// SEQ caption fields written by Yazi carry a cached result of "1". defaultTabStop is in twips,
    /// so 708 is about 1.25 cm.
    /// </summary>
    private static string Ayarlar() =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
      + "<w:settings xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">"
      + "<w:updateFields w:val=\"true\"/><w:defaultTabStop w:val=\"708\"/>"
      + "<w:characterSpacingControl w:val=\"doNotCompress\"/>"
      + "</w:settings>";

    /// <summary>
    /// Sizes are in half-points, so Normal's 21 is 10.5 pt and Heading1's 32 is 16 pt. The three
    /// heading styles get outline levels 0–2, and only Normal is flagged as the default paragraph
    /// style.
    /// </summary>
    private static string Stiller()
    {
        var s = new StringBuilder();
        s.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
        s.Append("<w:styles xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">");
        s.Append("<w:docDefaults><w:rPrDefault><w:rPr><w:rFonts w:ascii=\"Calibri\" w:hAnsi=\"Calibri\" w:eastAsia=\"Calibri\" w:cs=\"Calibri\"/><w:sz w:val=\"21\"/><w:szCs w:val=\"21\"/><w:lang w:val=\"tr-TR\"/></w:rPr></w:rPrDefault></w:docDefaults>");
        s.Append(StilEkle("Normal", "Normal", null, 21, false, "1F2328", 0, 120, true));
        s.Append(StilEkle("Heading1", "Başlık 1", "Normal", 32, true, "1F3864", 360, 200,
            false, 0));
        s.Append(StilEkle("Heading2", "Başlık 2", "Normal", 26, true, "2F5496", 280, 140,
            false, 1));
        s.Append(StilEkle("Heading3", "Başlık 3", "Normal", 23, true, "44546A", 220, 110,
            false, 2));
        s.Append(StilEkle("Caption", "Caption", "Normal", 19, false, "404040", 120, 120,
            false, null, font: "Cambria Math", align: "center"));
        s.Append(StilEkle("Dipnot", "Dipnot", "Normal", 17, false, "8c8473", 40, 200, false, null,
            align: "center"));
        s.Append(StilEkle("DipnotYazisi", "DipnotYazisi", "Normal", 17, false, "8c8473", 120, 60,
            false, null, align: "left"));
        s.Append("</w:styles>");
        return s.ToString();
    }

    private static string StilEkle(string id, string ad, string? basedOn, int boyut, bool kalin,
        string renk, int once, int sonra, bool varsayilan = false, int? seviye = null, string? font = null,
        string? align = null)
    {
        var b = new StringBuilder();
        b.Append($"<w:style w:type=\"paragraph\" w:styleId=\"{id}\"{(varsayilan ? " w:default=\"1\"" : string.Empty)}>");
        b.Append($"<w:name w:val=\"{ad}\"/>");
        if (basedOn is not null) b.Append($"<w:basedOn w:val=\"{basedOn}\"/>");
        b.Append("<w:pPr>");
        b.Append($"<w:spacing w:before=\"{once}\" w:after=\"{sonra}\" w:line=\"276\" w:lineRule=\"auto\"/>");
        if (seviye.HasValue) b.Append($"<w:outlineLvl w:val=\"{seviye.Value}\"/>");
        if (align is not null) b.Append($"<w:jc w:val=\"{align}\"/>");
        b.Append("</w:pPr>");
        b.Append("<w:rPr>");
        b.Append($"<w:rFonts w:ascii=\"{font ?? "Calibri"}\" w:hAnsi=\"{font ?? "Calibri"}\"/>");
        if (kalin) b.Append("<w:b/>");
        b.Append($"<w:color w:val=\"{renk}\"/>");
        b.Append($"<w:sz w:val=\"{boyut}\"/>");
        b.Append("</w:rPr></w:style>");
        return b.ToString();
    }

    /// <summary>
    /// Writes fixed front matter first: a spacer, the title and subtitle, and a sequence of heading
    /// and fill-in sections, each separated by a page break. After that it renders each block in
    /// order. Kinds with no matching case add nothing. The initial capacity 1 &lt;&lt; 20 reserves
    /// 1,048,576 chars.
    /// </summary>
    private static string Belge(ReportContent content, List<ReportImage> resimler)
    {
        var f = new StringBuilder(1 << 20);
        f.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
        f.Append("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">\n");
        f.Append("<w:body>\n");
        f.Append(Bosluk(2400));
        f.Append(Paragraf(content.Title, "Normal", bold: true, size: 60, color: "1F3864", align: "center"));
        f.Append(Paragraf(content.Subtitle, "Normal", size: 26, color: "556070", align: "center"));
        f.Append(Bosluk(1200));
        f.Append(Paragraf(Dil.C("BAŞLIKLAR"), "Normal", bold: true, size: 30, align: "center"));
        f.Append(SayfaSonu());
        f.Append(Paragraf(Dil.C("Rapor Bilgileri"), "Heading1"));
        f.Append(Paragraf(Dil.C("Belge hazırlama tarihi:"), "Normal", size: 18, color: "8c8473", italic: true));
        f.Append(DoldurmaSatiri("...../...../.........."));
        f.Append(SayfaSonu());
        f.Append(Paragraf(Dil.C("Belgenin Hazırlayanı:"), "Heading1"));
        f.Append(DoldurmaSatiri("........................ " + ResimEtiketi + " ........................"));
        f.Append(SayfaSonu());
        f.Append(Paragraf(Dil.C("Belgenin Kontrol Edeni:"), "Heading1"));
        f.Append(DoldurmaSatiri("........................ " + TabloEtiketi + " ........................"));
        f.Append(SayfaSonu());
        // This counter is incremented only for images that are not null, so it reproduces the
        // 1-based numbering used for the media entries and relationships.
        var resimNo = 0;
        foreach (var b in content.Blocks)
        {
            switch (b.Kind)
            {
                case BlockKind.Heading1:
                    f.Append(Paragraf(b.Text, "Heading1")); break;
                case BlockKind.Heading2:
                    f.Append(Paragraf(b.Text, "Heading2")); break;
                case BlockKind.Heading3:
                    f.Append(Paragraf(b.Text, "Heading3")); break;
                case BlockKind.Paragraph:
                    f.Append(Paragraf(b.Text, "Normal")); break;
                case BlockKind.Formula:
                    f.Append(Paragraf(b.Text, "Caption")); break;
                case BlockKind.Bullet:
                    f.Append(Paragraf("• " + b.Text, "Normal", indent: 340)); break;
                case BlockKind.Note:
                    f.Append(Dipnot(b.Title, b.Text, "1F3864", "FFF8ED")); break;
                case BlockKind.Warning:
                    f.Append(Dipnot(b.Title, b.Text, "C47A2C", "FDF3E7")); break;
                // The caption paragraph is written before the table. It uses the block's Title,
                // or, when the Title is blank, a summary built from the first headers.
                case BlockKind.Table:
                    f.Append(Yazi(TabloEtiketi, string.IsNullOrWhiteSpace(b.Title)
                        ? Ozet(b) : b.Title, "DipnotYazisi"));
                    f.Append(Tablo(b));
                    break;
                case BlockKind.Image:
                    if (b.Image is null) break;
                    resimNo++;
                    f.Append(ImajmEtiket(b.Image!, resimNo));
                    f.Append(Yazi(ResimEtiketi, b.Image!.Caption, "Dipnot"));
                    break;
                case BlockKind.PageBreak:
                    f.Append(SayfaSonu()); break;
            }
        }
        // The page size 11906 × 16838 twips is A4 (210 × 297 mm). The margins are 1134 twips = 2
        // cm at the top, 1021 ≈ 1.8 cm at the sides, and 709 ≈ 1.25 cm at the bottom and for
        // header/footer.
        f.Append("<w:sectPr><w:pgSz w:w=\"11906\" w:h=\"16838\"/><w:pgMar w:top=\"1134\" w:right=\"1021\" w:bottom=\"709\" w:left=\"1021\" w:header=\"709\" w:footer=\"709\" w:gutter=\"0\"/></w:sectPr></w:body></w:document>");
        return f.ToString();
    }

    /// <summary>
    /// Normal paragraphs with no explicit align are justified ("both"). When metin is null or
    /// empty, only the paragraph properties are written, which still produces an empty line. size
    /// is in half-points, so 60 renders as 30 pt.
    /// </summary>
    private static string Paragraf(string metin, string stil, bool bold = false, int? size = null, string? color = null, string? align = null, int indent = 0, bool italic = false)
    {
        if (align is null && stil == "Normal") align = "both";
        var b = new StringBuilder();
        b.Append("<w:p><w:pPr>");
        b.Append($"<w:pStyle w:val=\"{stil}\"/>");
        if (indent > 0) b.Append($"<w:ind w:left=\"{indent}\"/>");
        if (align is not null) b.Append($"<w:jc w:val=\"{align}\"/>");
        b.Append("</w:pPr>");
        if (!string.IsNullOrEmpty(metin))
        {
            b.Append("<w:r><w:rPr>");
            if (bold) b.Append("<w:b/>");
            if (italic) b.Append("<w:i/>");
            if (size.HasValue) b.Append($"<w:sz w:val=\"{size.Value}\"/>");
            if (color is not null) b.Append($"<w:color w:val=\"{color}\"/>");
            b.Append("</w:rPr>");
            b.Append($"<w:t xml:space=\"preserve\">{Kac(metin)}</w:t>");
            b.Append("</w:r>");
        }
        b.Append("</w:p>");
        return b.ToString();
    }

    /// <summary>
    /// Produces an empty paragraph whose only effect is vertical space before it, in twips; for
    /// example, 2400 is 120 pt.
    /// </summary>
    private static string Bosluk(int once) =>
        $"<w:p><w:pPr><w:spacing w:before=\"{once}\"/></w:pPr></w:p>";

    /// <summary>
    /// Joins at most the first three headers. For example, headers A, B, C, D give "A, B, C"; with
    /// no headers the localized table label is used instead.
    /// </summary>
    private static string Ozet(ReportBlock b) =>
        b.Headers.Count > 0 ? string.Join(", ", b.Headers.Take(3)) : Dil.C("Tablo");

    private static string ResimEtiketi => Dil.C("Şekil");

    private static string TabloEtiketi => Dil.C("Tablo");

    /// <summary>
    /// Renders a caption of the form "label N. text", where N comes from a SEQ field whose
    /// identifier is the label itself. Figures and tables are therefore numbered separately. The
    /// cached field result is always 1 until Word updates the fields.
    /// </summary>
    private static string Yazi(string etiket, string metin, string stil)
    {
        var s = new StringBuilder();
        s.Append($"<w:p><w:pPr><w:pStyle w:val=\"{stil}\"/></w:pPr>");
        s.Append($"<w:r><w:t xml:space=\"preserve\">{Kac(etiket)} </w:t></w:r>");
        s.Append("<w:r><w:fldChar w:fldCharType=\"begin\"/></w:r>");
        s.Append($"<w:r><w:instrText xml:space=\"preserve\"> SEQ {Kac(etiket)} \\* ARABIC </w:instrText></w:r>");
        s.Append("<w:r><w:fldChar w:fldCharType=\"separate\"/></w:r>");
        s.Append("<w:r><w:t>1</w:t></w:r>");
        s.Append("<w:r><w:fldChar w:fldCharType=\"end\"/></w:r>");
        s.Append($"<w:r><w:t xml:space=\"preserve\">. {Kac(metin)}</w:t></w:r>");
        s.Append("</w:p>");
        return s.ToString();
    }

    /// <summary>
    /// Writes the placeholder text followed by a grey italic hint run. It has no paragraph style,
    /// so it uses the default Normal style.
    /// </summary>
    private static string DoldurmaSatiri(string metin) =>
        "<w:p><w:r><w:t xml:space=\"preserve\">" + Kac(metin)
      + "</w:t></w:r><w:r><w:rPr><w:i/><w:color w:val=\"8c8473\"/></w:rPr><w:t xml:space=\"preserve\"> "
      + Kac(Dil.C("(doldurunuz)")) + "</w:t></w:r></w:p>";

    private static string SayfaSonu() =>
        "<w:p><w:r><w:br w:type=\"page\"/></w:r></w:p>";

    /// <summary>
    /// Builds one shaded paragraph with a left bar of sz 24 (eighths of a point, so 3 pt) and
    /// 567-twip (1 cm) indents on both sides. A non-blank title is written bold in the bar colour
    /// and followed by a line break; keepLines keeps the box together on one page.
    /// </summary>
    private static string Dipnot(string baslik, string metin, string renk, string dolgu)
    {
        var s = new StringBuilder();
        s.Append("<w:p><w:pPr>");
        s.Append("<w:keepLines/>");
        s.Append($"<w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"{dolgu}\"/>");
        s.Append("<w:pBdr>");
        s.Append($"<w:left w:val=\"single\" w:sz=\"24\" w:space=\"8\" w:color=\"{renk}\"/>");
        s.Append("</w:pBdr>");
        s.Append("<w:spacing w:before=\"180\" w:after=\"280\" w:line=\"276\" w:lineRule=\"auto\"/>");
        s.Append("<w:ind w:left=\"567\" w:right=\"567\"/>");
        s.Append("<w:jc w:val=\"both\"/>");
        s.Append("</w:pPr>");
        if (!string.IsNullOrWhiteSpace(baslik))
        {
            s.Append($"<w:r><w:rPr><w:b/><w:color w:val=\"{renk}\"/></w:rPr>");
            s.Append($"<w:t xml:space=\"preserve\">{Kac(baslik)}</w:t></w:r><w:r><w:br/></w:r>");
        }
        s.Append($"<w:r><w:t xml:space=\"preserve\">{Kac(metin)}</w:t></w:r>");
        s.Append("</w:p>");
        return s.ToString();
    }

    /// <summary>
    /// Splits 9200 twips into n + 0.5 units, giving the first column 1.5 units. For n = 3, birim ≈
    /// 2628.57, so the widths are 3942, 2628 and 2628, which sums to 9198 after truncation. A table
    /// with no headers returns empty.
    /// </summary>
    private static string Tablo(ReportBlock blok)
    {
        if (blok.Headers.Count == 0) return string.Empty;
        var n = blok.Headers.Count;
        var birim = 9200d / (n + 0.5);
        var genislikler = new int[n];
        genislikler[0] = (int)(birim * 1.5);
        for (var i = 1; i < n; i++)
            genislikler[i] = (int)birim;
        var s = new StringBuilder();
        s.Append("<w:tbl><w:tblPr>");
        s.Append($"<w:tblW w:w=\"{9200}\" w:type=\"dxa\"/>");
        s.Append("<w:tblBorders>");
        foreach (var kenar in new[] { "top", "left", "bottom", "right", "insideH", "insideV" })
            s.Append($"<w:{kenar} w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"BFBFBF\"/>");
        s.Append("</w:tblBorders>");
        s.Append("<w:tblLayout w:type=\"fixed\"/>");
        s.Append("</w:tblPr>");
        s.Append("<w:tblGrid>");
        foreach (var genislik in genislikler)
            s.Append($"<w:gridCol w:w=\"{genislik}\"/>");
        s.Append("</w:tblGrid>");
        // tblHeader makes Word repeat the header row at the top of every page the table spans.
        s.Append("<w:tr><w:trPr><w:tblHeader/></w:trPr>");
        for (var i = 0; i < n; i++)
            s.Append(Hucre(blok.Headers[i], genislikler[i], true, i == 0 ? "left" : "center"));
        s.Append("</w:tr>");
        // Every row is forced to n cells: missing cells become empty strings, and values beyond
        // the header count are dropped.
        foreach (var satir in blok.Rows)
        {
            s.Append("<w:tr>");
            for (var i = 0; i < n; i++)
            {
                var deger = i < satir.Count ? satir[i] : string.Empty;
                s.Append(Hucre(deger, genislikler[i], false, i == 0 ? "left" : "center"));
            }
            s.Append("</w:tr>");
        }
        s.Append("</w:tbl>");
        s.Append(Bosluk(80));
        return s.ToString();
    }

    /// <summary>
    /// The cell width has to match the corresponding gridCol value because the layout is fixed.
    /// Header cells get a fill and bold text, and all cell text is sz 18, i.e. 9 pt.
    /// </summary>
    private static string Hucre(string metin, int genislik, bool baslik, string hiza)
    {
        var s = new StringBuilder();
        s.Append("<w:tc><w:tcPr>");
        s.Append($"<w:tcW w:w=\"{genislik}\" w:type=\"dxa\"/>");
        if (baslik) s.Append("<w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"E7ECF3\"/>");
        s.Append("<w:vAlign w:val=\"center\"/>");
        s.Append("</w:tcPr>");
        s.Append("<w:p><w:pPr>");
        s.Append($"<w:jc w:val=\"{hiza}\"/>");
        s.Append("</w:pPr>");
        s.Append("<w:r><w:rPr>");
        if (baslik) s.Append("<w:b/>");
        s.Append("<w:sz w:val=\"18\"/>");
        s.Append("</w:rPr>");
        s.Append($"<w:t xml:space=\"preserve\">{Kac(metin)}</w:t>");
        s.Append("</w:r></w:p></w:tc>");
        return s.ToString();
    }

    /// <summary>
    /// Width starts at 5760720 EMU, which is 6.3 inches at 914400 EMU per inch. Height follows the
    /// image's aspect ratio, with 0.625 used when a dimension is missing. Heights above 7315200 EMU
    /// (8 inches) are capped and the width is shrunk by the same factor. For example, a 1000 × 2000
    /// image gives h = 11521440, which becomes 3657600 × 7315200.
    /// </summary>
    private static string ImajmEtiket(ReportImage resim, int sira)
    {
        var oran = resim.Width > 0 && resim.Height > 0 ? (double)resim.Height / resim.Width : 0.625;
        long w = 5760720; var h = (long)(w * oran);
        long sinir = 7315200;
        if (h > sinir) { w = (long)(w * ((double)sinir / h)); h = sinir; }
        var ad = Kac(resim.Key);
        var s = new StringBuilder();
        s.Append("<w:p><w:pPr><w:keepNext/><w:ind w:firstLine=\"720\"/><w:jc w:val=\"center\"/>");
        s.Append("<w:spacing w:before=\"360\" w:after=\"240\"/></w:pPr>");
        s.Append("<w:r><w:rPr><w:noProof/></w:rPr><w:drawing><wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\">");
        s.Append($"<wp:extent cx=\"{w}\" cy=\"{h}\"/>");
        // sira is used as the drawing id and in r:embed, so it has to equal the image's position
        // in resimler plus one. The name is the escaped Key.
        s.Append("<wp:docPr id=\"#SIRA#\" name=\"#AD#\"/>".Replace("#SIRA#", sira.ToString()).Replace("#AD#", ad));
        s.Append("<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">");
        s.Append("<pic:pic>");
        s.Append($"<pic:nvPicPr><pic:cNvPr id=\"{sira}\" name=\"{ad}\"/><pic:cNvPicPr/></pic:nvPicPr>");
        s.Append($"<pic:blipFill><a:blip r:embed=\"rIdImg{sira}\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>");
        s.Append("<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/>");
        s.Append($"<a:ext cx=\"{w}\" cy=\"{h}\"/></a:xfrm>");
        s.Append("<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr>");
        s.Append("</pic:pic></a:graphicData></a:graphic>");
        s.Append("</wp:inline></w:drawing></w:r></w:p>");
        return s.ToString();
    }

    /// <summary>
    /// Escapes the five XML special characters, removes CR and turns LF into a space so that
    /// multi-line text stays within a single run. Other control characters except tab are dropped,
    /// along with U+FFFE and U+FFFF. For example, "a\r\nb&lt;c" becomes "a b&amp;lt;c". Null or
    /// empty input returns empty.
    /// </summary>
    private static string Kac(string t)
    {
        if (string.IsNullOrEmpty(t)) return string.Empty;
        var s = new StringBuilder(t.Length + 16);
        foreach (var c in t)
        {
            switch (c)
            {
                case '\r':
                    continue;
                case '&': s.Append("&amp;"); break;
                case '<': s.Append("&lt;"); break;
                case '>': s.Append("&gt;"); break;
                case '"': s.Append("&quot;"); break;
                case '\'': s.Append("&apos;"); break;
                case '\n': s.Append(' '); break;
                default:
                    if (c == '\t' || c >= ' ' && c != '\uFFFE' && c != '\uFFFF') s.Append(c);
                    break;
            }
        }
        return s.ToString();
    }
}
