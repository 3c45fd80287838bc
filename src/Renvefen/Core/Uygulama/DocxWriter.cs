/*
 * Builds a Word .docx package in memory. Each writing call turns its content into a
 * WordprocessingML fragment and appends it to a block list, and most calls also keep a plain-text
 * copy. InsertAt briefly points both lists at side buffers, then splices the buffered blocks into
 * the body at a position taken earlier with Mark. Save writes every package part from this state:
 * content types, relationships, core properties, images, settings, styles, an optional footer and
 * the body. A single media index links each image file name to its rIdImg relationship. Fields
 * carry a cached value and are marked dirty for Word to recompute.
 */
using System.Globalization;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace Renvefen.Core.Uygulama;

/// <summary>Paragraf hizası.</summary>
public enum DocxAlign
{
    /// <summary>
    /// ParagraphXml writes Justify as "both"; Left, and any value it does not list, become "left".
    /// </summary>
    Left,
    Center,
    Right,
    Justify
}

/// <summary>
/// Küçük bir Word (.docx) yazıcısı: paragraf, başlık, tablo, görsel, resim/tablo yazısı,
/// içindekiler ve şekil/tablo listesi alanları, hesap blokları, sayfa sonu ve alt bilgi.
/// Belge gövdesi blok blok tutulur; <see cref="Mark"/> ile alınan yere sonradan
/// <see cref="InsertAt"/> ile blok eklenebilir.
/// </summary>
public sealed class DocxWriter
{
    /// <summary>
    /// Body fragments in document order; Mark positions are indexes into this list.
    /// </summary>
    private readonly List<string> _blocks = new List<string>();
    /// <summary>
    /// Plain text of the blocks written directly to the body. Text written inside InsertAt goes to
    /// a local list that is discarded, so PlainText does not include it.
    /// </summary>
    private readonly List<string> _plain = new List<string>();
    /// <summary>
    /// The image at position i is named image{i+1} and is referenced by the relationship id
    /// rIdImg{i+1}. Save rebuilds the same ids from this order.
    /// </summary>
    private readonly List<(string Name, byte[] Data)> _media = new List<(string, byte[])>();
    /// <summary>
    /// One counter per caption label. Ordinal comparison keeps labels that differ only in case as
    /// separate sequences.
    /// </summary>
    private readonly Dictionary<string, int> _captionCounts = new Dictionary<string, int>(StringComparer.Ordinal);
    /// <summary>
    /// Where Add sends fragments: normally the body, but a temporary buffer while InsertAt runs.
    /// </summary>
    private List<string> _target;
    private List<string> _plainTarget;
    /// <summary>
    /// The last drawing id handed out; Image keeps it strictly increasing.
    /// </summary>
    private int _imageId;
    private int _bookmarkId;

    public DocxWriter()
    {
        _target = _blocks;
        _plainTarget = _plain;
    }

    public string Title { get; set; } = string.Empty;
    public string Author { get; set; } = string.Empty;
    /// <summary>Tablo hücrelerinde sayı olan metinleri ortalar, diğerlerini sola yaslar.</summary>
    public bool SmartAlign { get; set; }
    /// <summary>Belge açılırken alanların (içindekiler, listeler) güncellenmesini ister.</summary>
    public bool UpdateFieldsOnOpen { get; set; }
    /// <summary>Resim/tablo yazısında numara ile metin arasındaki ayraç.</summary>
    public string CaptionSeparator { get; set; } = ". ";
    public string FooterText { get; set; } = string.Empty;
    /// <summary>Alt bilgideki sayfa numarasının önündeki sözcük; boşsa sayfa numarası yazılmaz.</summary>
    public string FooterPageWord { get; set; } = string.Empty;
    /// <summary>
    /// Sonraki <see cref="Table"/> çağrısının hücre gölgeleri: (satır, sütun) → onaltılık renk.
    /// Satır 0 başlık satırıdır.
    /// </summary>
    public Dictionary<(int, int), string>? CellShading { get; set; }

    /// <summary>
    /// The position refers to the block count at this moment. Marks taken before an InsertAt at an
    /// earlier position end up pointing to blocks that are now further back.
    /// </summary>
    public int Mark() => _blocks.Count;

    /// <summary>
    /// <paramref name="write"/> içinde yazılanları gövdenin <paramref name="mark"/> konumuna ekler.
    /// </summary>
    public void InsertAt(int mark, Action write)
    {
        var blocks = new List<string>();
        var plain = new List<string>();
        var oldTarget = _target;
        var oldPlain = _plainTarget;
        _target = blocks;
        _plainTarget = plain;
        try
        {
            write();
        }
        finally
        {
            _target = oldTarget;
            _plainTarget = oldPlain;
        }
        // The mark is clamped into the list, so a mark of 10 on a 4-block body appends at the end
        // and a negative mark inserts at the start.
        _blocks.InsertRange(Math.Max(0, Math.Min(mark, _blocks.Count)), blocks);
    }

    public string PlainText() => string.Join("\n", _plain);

    /// <summary>
    /// A null label reads the same counter as the empty label.
    /// </summary>
    public int CaptionCount(string label) => _captionCounts.TryGetValue(label ?? string.Empty, out int n) ? n : 0;

    /// <summary>
    /// The size is in points and is doubled to half-points. The spacing after is in twentieths of a
    /// point, so the default of 120 is 6 pt. The color applies only when it has exactly six hex
    /// digits.
    /// </summary>
    public void Paragraph(string text, DocxAlign align = DocxAlign.Left, bool bold = false, bool italic = false, int size = 11, string color = "", int after = 120)
    {
        Add(ParagraphXml(null, align, after, false, Run(text, bold, italic, size, color)), text);
    }

    public void Heading(string text, int level)
    {
        // The level is clamped to the three defined heading styles, so 0 becomes Heading1 and 5
        // becomes Heading3. Size 0 leaves the font size to the style.
        int l = Math.Max(1, Math.Min(level, 3));
        Add(ParagraphXml("Heading" + l, null, -1, false, Run(text, false, false, 0, null)), text);
    }

    /// <summary>İçindekilere girmeyen, numarasız başlık (ön sayfalar için).</summary>
    public void FrontHeading(string text)
    {
        // The FrontHeading style has no outline level, which keeps these headings out of the
        // outline-based table of contents.
        Add(ParagraphXml("FrontHeading", null, -1, false, Run(text, false, false, 0, null)), text);
    }

    public void PageBreak()
    {
        Add("<w:p><w:r><w:br w:type=\"page\"/></w:r></w:p>", null);
    }

    public void HorizontalRule()
    {
        Add("<w:p><w:pPr><w:pBdr><w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"1\" w:color=\"808080\"/></w:pBdr><w:spacing w:after=\"120\"/></w:pPr></w:p>", null);
    }

    /// <summary>
    /// Numaralı resim/tablo yazısı: "etiket n{ayraç}metin". Tablo yazıları sonraki tabloya bağlı kalır.
    /// </summary>
    public void Caption(string label, string text, bool keepWithNext)
    {
        label ??= string.Empty;
        // Numbering is counted per label. The third "Tablo" caption reads "Tablo 3. text" with the
        // default separator. The same number is written as the cached result of a SEQ field, so a
        // field update renumbers it consistently.
        int n = CaptionCount(label) + 1;
        _captionCounts[label] = n;
        string number = n.ToString(CultureInfo.InvariantCulture);
        var runs = new StringBuilder();
        runs.Append(Run(label + " ", true, false, 0, null));
        runs.Append(FieldXml("SEQ " + FieldQuote(label) + " \\* ARABIC", number, true));
        runs.Append(Run(CaptionSeparator + text, false, false, 0, null));
        Add(ParagraphXml("Caption", null, -1, keepWithNext, runs.ToString()), label + " " + number + CaptionSeparator + text);
    }

    /// <summary>İçindekiler alanı (başlık düzeyleri 1–3).</summary>
    public void TableOfContents()
    {
        Add("<w:p>" + FieldXml("TOC \\o \"1-3\" \\h \\z \\u", string.Empty, false) + "</w:p>", null);
    }

    /// <summary>Verilen yazı etiketinin (ör. tablo, şekil) listesi; önce başlığı yazar.</summary>
    public void FigureOrTableList(string label, string title, bool pageBreakAfter)
    {
        if (!string.IsNullOrEmpty(title))
            FrontHeading(title);
        // \c lists the paragraphs numbered by SEQ fields with this identifier, so the label must
        // match the one passed to Caption; FieldQuote strips quotes the same way in both places.
        Add("<w:p>" + FieldXml("TOC \\h \\z \\c " + FieldQuote(label ?? string.Empty), string.Empty, false) + "</w:p>", null);
        if (pageBreakAfter)
            PageBreak();
    }

    /// <summary>Başlıklı, çerçeveli ve eş aralıklı yazılan hesap satırları.</summary>
    public void CalcBlock(string title, IEnumerable<string> lines)
    {
        // The block is a single full-width table cell with a grey fill: a bold 10 pt title kept
        // with the next line, then each line in 9 pt Consolas with no spacing after.
        var cell = new StringBuilder();
        if (!string.IsNullOrEmpty(title))
            cell.Append(ParagraphXml(null, DocxAlign.Left, 60, true, Run(title, true, false, 10, null)));
        var plain = new List<string>();
        if (!string.IsNullOrEmpty(title)) plain.Add(title);
        foreach (string line in lines ?? Array.Empty<string>())
        {
            cell.Append(ParagraphXml(null, DocxAlign.Left, 0, false, Run(line ?? string.Empty, false, false, 9, null, "Consolas")));
            plain.Add(line ?? string.Empty);
        }
        // A table cell must contain at least one paragraph, so an empty block still gets an empty
        // one.
        if (cell.Length == 0)
            cell.Append("<w:p/>");
        string tbl = "<w:tbl><w:tblPr><w:tblW w:w=\"5000\" w:type=\"pct\"/>" + Borders("single") +
                     "<w:tblCellMar><w:left w:w=\"100\" w:type=\"dxa\"/><w:right w:w=\"100\" w:type=\"dxa\"/></w:tblCellMar></w:tblPr>" +
                     "<w:tblGrid><w:gridCol w:w=\"9600\"/></w:tblGrid><w:tr><w:tc><w:tcPr><w:tcW w:w=\"5000\" w:type=\"pct\"/><w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"F5F5F5\"/></w:tcPr>" +
                     cell + "</w:tc></w:tr></w:tbl>";
        Add(tbl, string.Join("\n", plain));
        // A spacing paragraph separates the box from whatever follows it.
        Add("<w:p><w:pPr><w:spacing w:after=\"120\"/></w:pPr></w:p>", null);
    }

    /// <summary>
    /// Tablo yazar. <paramref name="widths"/> sütun oranlarıdır (toplamları 100 olmak zorunda değil);
    /// <paramref name="header"/> ilk satırı başlık satırı yapar.
    /// </summary>
    public void Table(IEnumerable<string[]> rows, int[]? widths = null, bool header = true, int size = 10)
    {
        // Null rows become empty, and a call with no rows writes nothing at all.
        var list = (rows ?? Enumerable.Empty<string[]>()).Select(r => r ?? Array.Empty<string>()).ToList();
        if (list.Count == 0)
            return;
        // The column count is the longest row, widened to the length of the widths array when that
        // is longer; shorter rows are padded with empty cells.
        int cols = Math.Max(1, list.Max(r => r.Length));
        if (widths != null && widths.Length > cols)
            cols = widths.Length;
        double[] frac = new double[cols];
        // Widths are used only when their count equals the column count; negative widths count as
        // zero. Widths {2, 1, 1} give fractions 0.5, 0.25 and 0.25, which is 4800, 2400 and 2400
        // twips of 9600. A count mismatch or an all-zero sum gives equal columns.
        double total = widths != null && widths.Length == cols ? widths.Sum(w => Math.Max(0, w)) : 0;
        for (int c = 0; c < cols; c++)
            frac[c] = total > 0 ? Math.Max(0, widths![c]) / total : 1.0 / cols;
        const int tableTwips = 9600;
        // The shading is read at call time and not cleared here, so the same map applies to every
        // later table until it is replaced.
        var shading = CellShading;
        var sb = new StringBuilder();
        sb.Append("<w:tbl><w:tblPr><w:tblW w:w=\"5000\" w:type=\"pct\"/>").Append(Borders("single"))
          .Append("<w:tblLayout w:type=\"fixed\"/><w:tblCellMar><w:left w:w=\"60\" w:type=\"dxa\"/><w:right w:w=\"60\" w:type=\"dxa\"/></w:tblCellMar></w:tblPr><w:tblGrid>");
        foreach (double f in frac)
            sb.Append("<w:gridCol w:w=\"").Append((int)Math.Round(f * tableTwips)).Append("\"/>");
        sb.Append("</w:tblGrid>");
        var plain = new List<string>();
        for (int r = 0; r < list.Count; r++)
        {
            // The header row repeats on each page; no row may split across a page.
            bool isHeader = header && r == 0;
            sb.Append("<w:tr>");
            if (isHeader)
                sb.Append("<w:trPr><w:tblHeader/><w:cantSplit/></w:trPr>");
            else
                sb.Append("<w:trPr><w:cantSplit/></w:trPr>");
            for (int c = 0; c < cols; c++)
            {
                string text = c < list[r].Length ? list[r][c] ?? string.Empty : string.Empty;
                // A valid shading entry overrides the default header fill too, since the header is
                // row 0 in the map.
                string? fill = isHeader ? "D9E2F3" : null;
                if (shading != null && shading.TryGetValue((r, c), out string? color) && IsHexColor(color))
                    fill = color.TrimStart('#');
                sb.Append("<w:tc><w:tcPr><w:tcW w:w=\"").Append((int)Math.Round(frac[c] * tableTwips)).Append("\" w:type=\"dxa\"/>");
                if (fill != null)
                    sb.Append("<w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"").Append(fill).Append("\"/>");
                sb.Append("<w:vAlign w:val=\"center\"/></w:tcPr>");
                DocxAlign align = isHeader ? DocxAlign.Center
                    : SmartAlign && IsNumber(text) ? DocxAlign.Center : DocxAlign.Left;
                sb.Append(ParagraphXml(null, align, 0, false, Run(text, isHeader, false, size, null)));
                sb.Append("</w:tc>");
            }
            sb.Append("</w:tr>");
            // The plain text holds the original cells joined with tabs, without the padding cells.
            plain.Add(string.Join("\t", list[r]));
        }
        sb.Append("</w:tbl>");
        Add(sb.ToString(), string.Join("\n", plain));
        Add("<w:p><w:pPr><w:spacing w:after=\"120\"/></w:pPr></w:p>", null);
    }

    /// <summary>
    /// Görseli <paramref name="widthCm"/> genişliğinde, oranını koruyarak ortalı yerleştirir;
    /// <paramref name="caption"/> doluysa altına italik yazar. <paramref name="id"/> 0 ise sıradaki numara alınır.
    /// </summary>
    public void Image(DocxImage image, string caption = "", double widthCm = 15.0, string description = "", int id = 0)
    {
        if (image?.Data == null || image.Data.Length == 0)
            return;
        // The extension is normalised, because it becomes the image content type: " .JPG" becomes
        // "jpeg" (image/jpeg), and a missing extension becomes png.
        string ext = (image.Extension ?? "png").Trim().TrimStart('.').ToLowerInvariant();
        if (ext.Length == 0) ext = "png";
        if (ext == "jpg") ext = "jpeg";
        // A caller id is honoured only when it is ahead of the running sequence. Ids 0, 0, 10 and
        // 0 give 1, 2, 10 and 11.
        _imageId = Math.Max(_imageId + 1, id);
        int docPrId = _imageId;
        string name = "image" + (_media.Count + 1).ToString(CultureInfo.InvariantCulture) + "." + ext;
        _media.Add((name, image.Data));
        string relId = "rIdImg" + _media.Count.ToString(CultureInfo.InvariantCulture);
        double wCm = widthCm > 0 ? widthCm : 15.0;
        int pw = Math.Max(1, image.PixelWidth);
        int ph = Math.Max(1, image.PixelHeight);
        // 360000 EMU make 1 cm, so 15 cm gives 5,400,000. The height keeps the pixel aspect: an
        // 800×600 image gives 4,050,000. Zero pixel sizes count as 1.
        long cx = (long)Math.Round(wCm * 360000.0);
        long cy = (long)Math.Round(cx * (double)ph / pw);
        string descr = Esc(description ?? string.Empty);
        string drawing =
            "<w:r><w:drawing><wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\">" +
            "<wp:extent cx=\"" + cx + "\" cy=\"" + cy + "\"/>" +
            "<wp:docPr id=\"" + docPrId + "\" name=\"Picture " + docPrId + "\" descr=\"" + descr + "\"/>" +
            "<wp:cNvGraphicFramePr><a:graphicFrameLocks noChangeAspect=\"1\"/></wp:cNvGraphicFramePr>" +
            "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">" +
            "<pic:pic><pic:nvPicPr><pic:cNvPr id=\"" + docPrId + "\" name=\"" + name + "\" descr=\"" + descr + "\"/><pic:cNvPicPr/></pic:nvPicPr>" +
            "<pic:blipFill><a:blip r:embed=\"" + relId + "\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>" +
            "<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"" + cx + "\" cy=\"" + cy + "\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr>" +
            "</pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r>";
        // With a caption, the image paragraph is kept with the caption on the same page. Only the
        // caption adds plain text.
        Add(ParagraphXml(null, DocxAlign.Center, 60, !string.IsNullOrEmpty(caption), drawing), null);
        if (!string.IsNullOrEmpty(caption))
            Paragraph(caption, DocxAlign.Center, false, true, 9, string.Empty, 120);
    }

    public void Save(string path)
    {
        // Creates any missing parent folder; FileMode.Create overwrites an existing file.
        string? dir = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        using var stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        Save(stream);
    }

    public byte[] ToBytes()
    {
        using var ms = new MemoryStream();
        Save(ms);
        return ms.ToArray();
    }

    public void Save(Stream stream)
    {
        // The stream is left open for the caller. The zip directory is written when the archive is
        // disposed at the end of this method, so the stream holds a complete package only after
        // Save returns.
        using var zip = new ZipArchive(stream, ZipArchiveMode.Create, true);
        // The footer part, its content type, its relationship and its section reference are all
        // written only when footer text or a page word is set.
        bool footer = !string.IsNullOrEmpty(FooterText) || !string.IsNullOrEmpty(FooterPageWord);
        var types = new StringBuilder();
        types.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">")
             .Append("<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>")
             .Append("<Default Extension=\"xml\" ContentType=\"application/xml\"/>");
        // One default content type is added per distinct image extension.
        foreach (string ext in _media.Select(m => Path.GetExtension(m.Name).TrimStart('.')).Distinct())
            types.Append("<Default Extension=\"").Append(ext).Append("\" ContentType=\"image/").Append(ext).Append("\"/>");
        types.Append("<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/>")
             .Append("<Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/>")
             .Append("<Override PartName=\"/word/settings.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml\"/>")
             .Append("<Override PartName=\"/docProps/core.xml\" ContentType=\"application/vnd.openxmlformats-package.core-properties+xml\"/>");
        if (footer)
            types.Append("<Override PartName=\"/word/footer1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml\"/>");
        types.Append("</Types>");
        Entry(zip, "[Content_Types].xml", types.ToString());

        Entry(zip, "_rels/.rels",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
            "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/>" +
            "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties\" Target=\"docProps/core.xml\"/>" +
            "</Relationships>");

        // Both the created and the modified times are set to the moment of saving, in UTC.
        string now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        Entry(zip, "docProps/core.xml",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:dcterms=\"http://purl.org/dc/terms/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
            "<dc:title>" + Esc(Title ?? string.Empty) + "</dc:title><dc:creator>" + Esc(Author ?? string.Empty) + "</dc:creator>" +
            "<dcterms:created xsi:type=\"dcterms:W3CDTF\">" + now + "</dcterms:created><dcterms:modified xsi:type=\"dcterms:W3CDTF\">" + now + "</dcterms:modified>" +
            "</cp:coreProperties>");

        var rels = new StringBuilder();
        rels.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">")
            .Append("<Relationship Id=\"rIdStyles\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/>")
            .Append("<Relationship Id=\"rIdSettings\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings\" Target=\"settings.xml\"/>");
        if (footer)
            rels.Append("<Relationship Id=\"rIdFooter1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/footer\" Target=\"footer1.xml\"/>");
        // The ids here must match the order used by Image, rIdImg1 upward.
        for (int i = 0; i < _media.Count; i++)
            rels.Append("<Relationship Id=\"rIdImg").Append(i + 1).Append("\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"media/").Append(_media[i].Name).Append("\"/>");
        rels.Append("</Relationships>");
        Entry(zip, "word/_rels/document.xml.rels", rels.ToString());

        foreach (var (name, data) in _media)
        {
            var e = zip.CreateEntry("word/media/" + name);
            using var s = e.Open();
            s.Write(data, 0, data.Length);
        }

        // updateFields asks Word to refresh the table of contents, lists and caption numbers when
        // the file opens.
        Entry(zip, "word/settings.xml",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:settings xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">" +
            (UpdateFieldsOnOpen ? "<w:updateFields w:val=\"true\"/>" : string.Empty) +
            "<w:defaultTabStop w:val=\"708\"/><w:compat><w:compatSetting w:name=\"compatibilityMode\" w:uri=\"http://schemas.microsoft.com/office/word\" w:val=\"15\"/></w:compat></w:settings>");

        Entry(zip, "word/styles.xml", StylesXml());

        if (footer)
        {
            var f = new StringBuilder();
            // A right tab at 9600 twips sits at the text edge: 11906 minus two margins of 1134
            // leaves 9638.
            f.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:ftr xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:p><w:pPr><w:tabs><w:tab w:val=\"right\" w:pos=\"9600\"/></w:tabs></w:pPr>");
            f.Append(Run(FooterText ?? string.Empty, false, false, 8, "808080"));
            if (!string.IsNullOrEmpty(FooterPageWord))
            {
                // w:sz counts half-points, so 16 is the same 8 pt as the footer text runs.
                f.Append("<w:r><w:rPr><w:sz w:val=\"16\"/></w:rPr><w:tab/></w:r>");
                f.Append(Run(FooterPageWord + " ", false, false, 8, "808080"));
                f.Append(FieldXml("PAGE", "1", false, 8));
            }
            f.Append("</w:p></w:ftr>");
            Entry(zip, "word/footer1.xml", f.ToString());
        }

        var doc = new StringBuilder();
        doc.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>")
           .Append("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" ")
           .Append("xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" ")
           .Append("xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><w:body>");
        foreach (string b in _blocks)
            doc.Append(b);
        // The section properties must close the body: an A4 page of 11906 × 16838 twips with 2 cm
        // margins (1134 twips), plus the footer reference when a footer exists.
        doc.Append("<w:sectPr>");
        if (footer)
            doc.Append("<w:footerReference w:type=\"default\" r:id=\"rIdFooter1\"/>");
        doc.Append("<w:pgSz w:w=\"11906\" w:h=\"16838\"/><w:pgMar w:top=\"1134\" w:right=\"1134\" w:bottom=\"1134\" w:left=\"1134\" w:header=\"567\" w:footer=\"567\" w:gutter=\"0\"/></w:sectPr></w:body></w:document>");
        Entry(zip, "word/document.xml", doc.ToString());
    }

    private void Add(string xml, string? plain)
    {
        _target.Add(xml);
        if (plain != null)
            _plainTarget.Add(plain);
    }

    private static void Entry(ZipArchive zip, string name, string content)
    {
        var e = zip.CreateEntry(name);
        using var s = e.Open();
        // UTF-8 is written without a byte-order mark.
        byte[] bytes = new UTF8Encoding(false).GetBytes(content);
        s.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// A negative spacing value or a null alignment leaves the property out, so the paragraph
    /// style's value applies.
    /// </summary>
    private static string ParagraphXml(string? style, DocxAlign? align, int after, bool keepNext, string runs)
    {
        var sb = new StringBuilder("<w:p><w:pPr>");
        if (style != null)
            sb.Append("<w:pStyle w:val=\"").Append(style).Append("\"/>");
        if (keepNext)
            sb.Append("<w:keepNext/>");
        if (after >= 0)
            sb.Append("<w:spacing w:after=\"").Append(after).Append("\"/>");
        if (align is { } a)
            sb.Append("<w:jc w:val=\"").Append(a switch
            {
                DocxAlign.Center => "center",
                DocxAlign.Right => "right",
                DocxAlign.Justify => "both",
                _ => "left"
            }).Append("\"/>");
        sb.Append("</w:pPr>").Append(runs).Append("</w:p>");
        return sb.ToString();
    }

    /// <summary>
    /// Sizes are doubled into half-points, so 11 pt becomes 22. A font name is set for the ASCII,
    /// high-ANSI and complex-script slots alike.
    /// </summary>
    private static string RunProps(bool bold, bool italic, int size, string? color, string? font = null)
    {
        var sb = new StringBuilder("<w:rPr>");
        if (font != null)
            sb.Append("<w:rFonts w:ascii=\"").Append(font).Append("\" w:hAnsi=\"").Append(font).Append("\" w:cs=\"").Append(font).Append("\"/>");
        if (bold) sb.Append("<w:b/>");
        if (italic) sb.Append("<w:i/>");
        if (IsHexColor(color))
            sb.Append("<w:color w:val=\"").Append(color!.TrimStart('#')).Append("\"/>");
        if (size > 0)
            sb.Append("<w:sz w:val=\"").Append(size * 2).Append("\"/><w:szCs w:val=\"").Append(size * 2).Append("\"/>");
        sb.Append("</w:rPr>");
        return sb.ToString();
    }

    private static string Run(string? text, bool bold, bool italic, int size, string? color, string? font = null)
    {
        string props = RunProps(bold, italic, size, color, font);
        var sb = new StringBuilder();
        // All lines stay in one run: line breaks become w:br and tabs become w:tab, and empty
        // pieces add no text element. For example, "a\tb\nc" gives a, tab, b, break, c.
        string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
        sb.Append("<w:r>").Append(props);
        for (int i = 0; i < lines.Length; i++)
        {
            if (i > 0) sb.Append("<w:br/>");
            string[] parts = lines[i].Split('\t');
            for (int j = 0; j < parts.Length; j++)
            {
                if (j > 0) sb.Append("<w:tab/>");
                if (parts[j].Length > 0)
                    sb.Append("<w:t xml:space=\"preserve\">").Append(Esc(parts[j])).Append("</w:t>");
            }
        }
        sb.Append("</w:r>");
        return sb.ToString();
    }

    /// <summary>
    /// A field is five runs, all with the same properties: begin (marked dirty), instruction,
    /// separate, the cached value and end.
    /// </summary>
    private string FieldXml(string instruction, string shown, bool bold, int size = 0)
    {
        string props = RunProps(bold, false, size, null);
        _bookmarkId++;
        return "<w:r>" + props + "<w:fldChar w:fldCharType=\"begin\" w:dirty=\"true\"/></w:r>" +
               "<w:r>" + props + "<w:instrText xml:space=\"preserve\"> " + Esc(instruction) + " </w:instrText></w:r>" +
               "<w:r>" + props + "<w:fldChar w:fldCharType=\"separate\"/></w:r>" +
               "<w:r>" + props + "<w:t xml:space=\"preserve\">" + Esc(shown) + "</w:t></w:r>" +
               "<w:r>" + props + "<w:fldChar w:fldCharType=\"end\"/></w:r>";
    }

    /// <summary>
    /// Quotes are removed rather than escaped, so a label a"b becomes "ab".
    /// </summary>
    private static string FieldQuote(string s) => "\"" + (s ?? string.Empty).Replace("\"", string.Empty) + "\"";

    private static string Borders(string kind) =>
        "<w:tblBorders><w:top w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/><w:left w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/>" +
        "<w:bottom w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/><w:right w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/>" +
        "<w:insideH w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/><w:insideV w:val=\"" + kind + "\" w:sz=\"4\" w:space=\"0\" w:color=\"808080\"/></w:tblBorders>";

    /// <summary>
    /// Leading '#' characters are ignored, then exactly six hex digits are required: "#1F3864"
    /// passes and "F00" does not.
    /// </summary>
    private static bool IsHexColor(string? s)
    {
        if (string.IsNullOrEmpty(s)) return false;
        string t = s!.TrimStart('#');
        return t.Length == 6 && t.All(Uri.IsHexDigit);
    }

    /// <summary>
    /// Accepts numbers in either the invariant or the current culture, so "3,5" counts as a number
    /// under a comma-decimal culture.
    /// </summary>
    private static bool IsNumber(string s)
    {
        string t = (s ?? string.Empty).Trim();
        return t.Length > 0 && (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                                || double.TryParse(t, NumberStyles.Float, CultureInfo.CurrentCulture, out _));
    }

    /// <summary>
    /// Control characters other than tab, newline and carriage return are dropped, then
    /// SecurityElement.Escape escapes &amp;, &lt;, &gt;, " and '.
    /// </summary>
    private static string Esc(string s)
    {
        var sb = new StringBuilder(s.Length);
        foreach (char ch in s)
        {
            // XML 1.0 forbids most control characters.
            if (ch < 0x20 && ch != '\t' && ch != '\n' && ch != '\r') continue;
            sb.Append(ch);
        }
        return SecurityElement.Escape(sb.ToString()) ?? string.Empty;
    }

    /// <summary>
    /// Each heading style carries outline level level − 1, which the TOC switches rely on. The
    /// defaults are 11 pt Calibri with tr-TR language and headings of 14, 12 and 11 pt.
    /// </summary>
    private static string StylesXml()
    {
        string Heading(int level, int size, string color) =>
            "<w:style w:type=\"paragraph\" w:styleId=\"Heading" + level + "\"><w:name w:val=\"heading " + level + "\"/><w:basedOn w:val=\"Normal\"/><w:next w:val=\"Normal\"/><w:qFormat/>" +
            "<w:pPr><w:keepNext/><w:spacing w:before=\"240\" w:after=\"120\"/><w:outlineLvl w:val=\"" + (level - 1) + "\"/></w:pPr>" +
            "<w:rPr><w:b/><w:color w:val=\"" + color + "\"/><w:sz w:val=\"" + size * 2 + "\"/><w:szCs w:val=\"" + size * 2 + "\"/></w:rPr></w:style>";
        return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:styles xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">" +
               "<w:docDefaults><w:rPrDefault><w:rPr><w:rFonts w:ascii=\"Calibri\" w:hAnsi=\"Calibri\" w:cs=\"Calibri\" w:eastAsia=\"Calibri\"/><w:sz w:val=\"22\"/><w:szCs w:val=\"22\"/><w:lang w:val=\"tr-TR\"/></w:rPr></w:rPrDefault>" +
               "<w:pPrDefault><w:pPr><w:spacing w:after=\"120\" w:line=\"259\" w:lineRule=\"auto\"/></w:pPr></w:pPrDefault></w:docDefaults>" +
               "<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/><w:qFormat/></w:style>" +
               Heading(1, 14, "1F3864") + Heading(2, 12, "2F5496") + Heading(3, 11, "2F5496") +
               "<w:style w:type=\"paragraph\" w:styleId=\"FrontHeading\"><w:name w:val=\"Front Heading\"/><w:basedOn w:val=\"Normal\"/><w:next w:val=\"Normal\"/>" +
               "<w:pPr><w:keepNext/><w:spacing w:before=\"240\" w:after=\"120\"/></w:pPr><w:rPr><w:b/><w:color w:val=\"1F3864\"/><w:sz w:val=\"28\"/><w:szCs w:val=\"28\"/></w:rPr></w:style>" +
               "<w:style w:type=\"paragraph\" w:styleId=\"Caption\"><w:name w:val=\"caption\"/><w:basedOn w:val=\"Normal\"/><w:next w:val=\"Normal\"/><w:qFormat/>" +
               "<w:pPr><w:spacing w:before=\"60\" w:after=\"60\"/></w:pPr><w:rPr><w:i/><w:sz w:val=\"18\"/><w:szCs w:val=\"18\"/></w:rPr></w:style>" +
               "<w:style w:type=\"table\" w:default=\"1\" w:styleId=\"TableNormal\"><w:name w:val=\"Normal Table\"/><w:tblPr><w:tblInd w:w=\"0\" w:type=\"dxa\"/><w:tblCellMar><w:top w:w=\"0\" w:type=\"dxa\"/><w:left w:w=\"108\" w:type=\"dxa\"/><w:bottom w:w=\"0\" w:type=\"dxa\"/><w:right w:w=\"108\" w:type=\"dxa\"/></w:tblCellMar></w:tblPr></w:style>" +
               "</w:styles>";
    }
}
