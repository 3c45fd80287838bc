/*
 * Builds detached WordprocessingML elements with LINQ to XML: text runs, paragraphs, a page break,
 * bordered tables and inline pictures. It also reads pixel sizes from PNG or JPEG bytes. Paragraf
 * and Tablo both format their text through Run, so line breaks and font sizes are handled the same
 * way in both. The only shared state is the read-only namespace fields, and each call returns new
 * elements for the caller to place. CizimOgesi takes sizes in EMU, while ResimOlcu yields pixels.
 */
using System.Globalization;
using System.Xml.Linq;
using VeriRaporu.Cizim;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Word belgesinin öğeleri.</summary>
public static class DocxOgeleri {
    /// <summary>WordprocessingML ana ad alanı (w:).</summary>
    public static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>Belge ilişkileri ad alanı (r:).</summary>
    public static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

    /// <summary>Word çizim yerleşimi ad alanı (wp:).</summary>
    public static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";

    /// <summary>DrawingML ana ad alanı (a:).</summary>
    public static readonly XNamespace atj = "http://schemas.openxmlformats.org/drawingml/2006/main";

    /// <summary>DrawingML resim ad alanı (pic:).</summary>
    public static readonly XNamespace PIC = "http://schemas.openxmlformats.org/drawingml/2006/picture";

    /// <summary>Paket içerik türleri ad alanı ([Content_Types].xml).</summary>
    public static readonly XNamespace CT = "http://schemas.openxmlformats.org/package/2006/content-types";

    /// <summary>Paket ilişkileri ad alanı (*.rels).</summary>
    public static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";

    /// <summary>
    /// Tek koşulu (run) yazar: metindeki satır sonları w:br olur. <paramref name="punto"/> ve
    /// <paramref name="renk"/> (onaltılık "RRGGBB") verilmezse yazılmaz.
    /// </summary>
    public static XElement Run(string metin, bool kalin, double? punto, string? renk, bool italik)
    {
        // Run properties are added in the order b, i, color, sz, szCs, which is the order the rPr
        // schema sequence requires.
        var r = new XElement(W + "r");
        var rPr = new XElement(W + "rPr");
        if (kalin) rPr.Add(new XElement(W + "b"));
        if (italik) rPr.Add(new XElement(W + "i"));
        if (!string.IsNullOrEmpty(renk)) rPr.Add(new XElement(W + "color", new XAttribute(W + "val", renk)));
        // A null, zero or negative size writes no sz; a size of 9.25 pt doubles to 18.5, which
        // Math.Round takes to the even value 18.
        if (punto is { } pt && pt > 0)
        {
            // Font size is in half points: 9.5 pt is written as 19.
            var yarim = ((int)Math.Round(pt * 2)).ToString(CultureInfo.InvariantCulture);
            rPr.Add(new XElement(W + "sz", new XAttribute(W + "val", yarim)),
                new XElement(W + "szCs", new XAttribute(W + "val", yarim)));
        }
        // An empty rPr is left out, so a plain run is just w:r holding its text.
        if (rPr.HasElements) r.Add(rPr);
        // Null text becomes one empty w:t; "a\r\nb" splits into "a" and "b" and is written as t,
        // br, t.
        var satirlar = (metin ?? string.Empty).Replace("\r\n", "\n").Split('\n');
        for (int i = 0; i < satirlar.Length; i++)
        {
            if (i > 0) r.Add(new XElement(W + "br"));
            // xml:space=preserve keeps leading and trailing spaces that an XML reader could
            // otherwise drop.
            r.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), satirlar[i]));
        }
        return r;
    }

    /// <summary>
    /// Tek koşulu olan paragraf. Paragraf özelliği (w:pPr) her zaman yazılır; stil, hizalama
    /// ("left", "center", "right", "both"), birlikte tutma ve sonraki boşluk (pt; negatifse
    /// yazılmaz) verildiğinde eklenir.
    /// </summary>
    public static XElement Paragraf(string metin, string? stil = null, bool kalin = false, double? punto = null,
        bool italik = false, string? hiza = null, bool birlikteTut = false, int sonraPt = -1)
    {
        // Children are added in the order pStyle, keepLines, spacing, jc, matching the pPr schema
        // sequence; an empty pPr is still written.
        var pPr = new XElement(W + "pPr");
        if (!string.IsNullOrEmpty(stil)) pPr.Add(new XElement(W + "pStyle", new XAttribute(W + "val", stil)));
        if (birlikteTut) pPr.Add(new XElement(W + "keepLines"));
        // Spacing is in twentieths of a point, so sonraPt 4 writes after=80; the default of -1
        // leaves spacing unset.
        if (sonraPt >= 0) pPr.Add(new XElement(W + "spacing", new XAttribute(W + "after", sonraPt * 20)));
        if (!string.IsNullOrEmpty(hiza)) pPr.Add(new XElement(W + "jc", new XAttribute(W + "val", hiza)));
        // The single run is never given a colour.
        return new XElement(W + "p", pPr, Run(metin, kalin, punto, null, italik));
    }

    /// <summary>Yalnız sayfa sonu taşıyan paragraf.</summary>
    public static XElement SayfaSonu()
        => new(W + "p", new XElement(W + "r", new XElement(W + "br", new XAttribute(W + "type", "page"))));

    /// <summary>
    /// Yerli tabloyu yazar: başlığı varsa önce başlık paragrafı, sonra tablo (w:tbl), en sonda
    /// tabloyu sonraki metinden ayıran boş paragraf. <paramref name="baslikSatiri"/> ilk satırı
    /// her sayfada tekrarlanan başlık satırı yapar. Sütunlar 9638 twip (17 cm) metin genişliğine
    /// ağırlıklarıyla orantılanır.
    /// </summary>
    public static IEnumerable<XElement> Tablo(DogalTablo tablo, bool baslikSatiri)
    {
        // The title is bold, half a point larger than the table text, and has 4 pt of space after
        // it.
        var ogeler = new List<XElement>();
        if (!string.IsNullOrEmpty(tablo.Baslik))
            ogeler.Add(Paragraf(tablo.Baslik, null, true, tablo.Punto + 0.5, false, null, false, 4));

        // Only positive weights count toward the total, and negative weights are clamped to zero
        // below; if no weight is positive, every column gets width 0.
        double toplam = tablo.Genislikler.Where(g => g > 0).Sum();
        if (toplam <= 0) toplam = 1;
        // For example, weights 1, 2, 1 give 9638×1/4 = 2409.5, which rounds to the even 2410, then
        // 4819 and 2410; the sum is 9639, so rounding can miss 9638 by a twip or so.
        var sutunlar = tablo.Genislikler.Select(g => (int)Math.Round(9638.0 * Math.Max(0, g) / toplam)).ToList();

        // All six borders are single lines of sz 4, in eighths of a point (half a point), in grey
        // 808080.
        var kenar = new XElement(W + "tblBorders",
            new[] { "top", "left", "bottom", "right", "insideH", "insideV" }.Select(k =>
                new XElement(W + k, new XAttribute(W + "val", "single"), new XAttribute(W + "sz", 4),
                    new XAttribute(W + "space", 0), new XAttribute(W + "color", "808080"))));
        // A tblW of 5000 with type pct is in fiftieths of a percent, so the table spans the full
        // width.
        var tblPr = new XElement(W + "tblPr",
            new XElement(W + "tblW", new XAttribute(W + "w", 5000), new XAttribute(W + "type", "pct")),
            kenar);
        // A fixed layout makes Word keep the grid widths instead of fitting columns to their
        // content.
        if (tablo.Sabit) tblPr.Add(new XElement(W + "tblLayout", new XAttribute(W + "type", "fixed")));
        // Left and right cell margins are 57 twips, about 1 mm.
        tblPr.Add(new XElement(W + "tblCellMar",
            new XElement(W + "left", new XAttribute(W + "w", 57), new XAttribute(W + "type", "dxa")),
            new XElement(W + "right", new XAttribute(W + "w", 57), new XAttribute(W + "type", "dxa"))));

        var tbl = new XElement(W + "tbl", tblPr,
            new XElement(W + "tblGrid", sutunlar.Select(s => new XElement(W + "gridCol", new XAttribute(W + "w", s)))));

        for (int si = 0; si < tablo.Satirlar.Count; si++)
        {
            var tr = new XElement(W + "tr");
            // cantSplit keeps each row on one page; only row 0, and only when baslikSatiri is set,
            // gets tblHeader.
            var trPr = new XElement(W + "trPr", new XElement(W + "cantSplit"));
            if (baslikSatiri && si == 0) trPr.Add(new XElement(W + "tblHeader"));
            tr.Add(trPr);
            int sutun = 0;
            foreach (var h in tablo.Satirlar[si])
            {
                // A Birlesik value of zero or less counts as one column.
                int birlesik = Math.Max(1, h.Birlesik);
                int genislik = 0;
                // A cell's width is the sum of the grid columns it spans; columns past the grid
                // add nothing, so a span of 3 starting at the last of three columns gets only that
                // column's width.
                for (int k = sutun; k < sutun + birlesik && k < sutunlar.Count; k++) genislik += sutunlar[k];
                // The cursor moves by the full span even past the grid, so any later cells in that
                // row get width 0.
                sutun += birlesik;
                var tcPr = new XElement(W + "tcPr",
                    new XElement(W + "tcW", new XAttribute(W + "w", genislik), new XAttribute(W + "type", "dxa")));
                if (birlesik > 1) tcPr.Add(new XElement(W + "gridSpan", new XAttribute(W + "val", birlesik)));
                // Fill and text colours may start with '#', which is stripped because w:fill and
                // w:color take bare hex.
                if (!string.IsNullOrEmpty(h.Dolgu))
                    tcPr.Add(new XElement(W + "shd", new XAttribute(W + "val", "clear"),
                        new XAttribute(W + "color", "auto"), new XAttribute(W + "fill", h.Dolgu!.TrimStart('#'))));
                // Every cell is centred vertically, and its paragraph has no space before or
                // after.
                tcPr.Add(new XElement(W + "vAlign", new XAttribute(W + "val", "center")));
                var pPr = new XElement(W + "pPr",
                    new XElement(W + "spacing", new XAttribute(W + "before", 0), new XAttribute(W + "after", 0)));
                if (h.Ortali) pPr.Add(new XElement(W + "jc", new XAttribute(W + "val", "center")));
                // Cells use the table's Punto rather than a size of their own, and italics are
                // never set.
                tr.Add(new XElement(W + "tc", tcPr,
                    new XElement(W + "p", pPr, Run(h.Metin ?? string.Empty, h.Kalin, tablo.Punto, h.Renk?.TrimStart('#'), false))));
            }
            // Word needs at least one cell in every row.
            if (!tr.Elements(W + "tc").Any())
                tr.Add(new XElement(W + "tc", new XElement(W + "p")));
            tbl.Add(tr);
        }
        ogeler.Add(tbl);
        // The trailing paragraph has zero spacing so it separates the table from what follows
        // without adding a visible gap.
        ogeler.Add(new XElement(W + "p", new XElement(W + "pPr",
            new XElement(W + "spacing", new XAttribute(W + "before", 0), new XAttribute(W + "after", 0)))));
        return ogeler;
    }

    /// <summary>
    /// PNG ya da JPEG baytlarından piksel boyutu; tanınmayan biçimde (0, 0).
    /// </summary>
    public static (int Genislik, int Yukseklik) ResimOlcu(byte[] bayt)
    {
        // Fewer than 24 bytes cannot hold the PNG size fields read at offsets 16 to 23, so short
        // or null input returns (0, 0).
        if (bayt == null || bayt.Length < 24) return (0, 0);
        // PNG: signature, then the IHDR chunk with big-endian width and height at offsets 16 and 20.
        if (bayt[0] == 0x89 && bayt[1] == 0x50 && bayt[2] == 0x4E && bayt[3] == 0x47)
            return (BuyukUc(bayt, 16), BuyukUc(bayt, 20));
        // JPEG: walk the segments to the first start-of-frame marker.
        if (bayt[0] == 0xFF && bayt[1] == 0xD8)
        {
            // Scanning starts right after the two-byte start-of-image marker.
            int i = 2;
            // This bound keeps i+8, the last byte read from a frame header, inside the array.
            while (i + 9 < bayt.Length)
            {
                // Bytes other than 0xFF are skipped one at a time until a marker is found.
                if (bayt[i] != 0xFF) { i++; continue; }
                byte m = bayt[i + 1];
                // C0 to CF, minus C4, C8 and CC, are the start-of-frame markers; their header
                // holds the height at i+5..6 and the width at i+7..8, so the tuple swaps them into
                // width-first order.
                if (m is >= 0xC0 and <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    return ((bayt[i + 7] << 8) | bayt[i + 8], (bayt[i + 5] << 8) | bayt[i + 6]);
                // The segment length counts its own two bytes but not the marker, which is why 2
                // is added.
                int uzunluk = (bayt[i + 2] << 8) | bayt[i + 3];
                i += 2 + uzunluk;
            }
        }
        // Any other input, including a JPEG with no frame marker within reach, gives (0, 0).
        return (0, 0);
    }

    /// <summary>
    /// Reads four bytes at i as a big-endian int; for example, bytes 00 00 02 80 give 640.
    /// </summary>
    private static int BuyukUc(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

    /// <summary>
    /// Satır içi resim (w:drawing): ilişki kimliği, EMU cinsinden boyut, belge içi resim no ve ad.
    /// </summary>
    public static XElement CizimOgesi(string iliskiId, long cx, long cy, int no, string ad)
    {
        // a is a short alias so the DrawingML names read like their prefix.
        var a = atj;
        // The size goes into both wp:extent and a:ext, and no is used for both the docPr and cNvPr
        // ids. The explicit xmlns attributes make the output use the a and pic prefixes. The
        // blip's r:embed must match a relationship id in the document's rels part.
        return new XElement(W + "drawing",
            new XElement(WP + "inline",
                new XAttribute("distT", 0), new XAttribute("distB", 0), new XAttribute("distL", 0), new XAttribute("distR", 0),
                new XElement(WP + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
                new XElement(WP + "docPr", new XAttribute("id", no), new XAttribute("name", ad)),
                new XElement(WP + "cNvGraphicFramePr",
                    new XElement(a + "graphicFrameLocks", new XAttribute(XNamespace.Xmlns + "a", a.NamespaceName), new XAttribute("noChangeAspect", 1))),
                new XElement(a + "graphic", new XAttribute(XNamespace.Xmlns + "a", a.NamespaceName),
                    new XElement(a + "graphicData", new XAttribute("uri", PIC.NamespaceName),
                        new XElement(PIC + "pic", new XAttribute(XNamespace.Xmlns + "pic", PIC.NamespaceName),
                            new XElement(PIC + "nvPicPr",
                                new XElement(PIC + "cNvPr", new XAttribute("id", no), new XAttribute("name", ad)),
                                new XElement(PIC + "cNvPicPr")),
                            new XElement(PIC + "blipFill",
                                new XElement(a + "blip", new XAttribute(R + "embed", iliskiId)),
                                new XElement(a + "stretch", new XElement(a + "fillRect"))),
                            new XElement(PIC + "spPr",
                                new XElement(a + "xfrm",
                                    new XElement(a + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                                    new XElement(a + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))),
                                new XElement(a + "prstGeom", new XAttribute("prst", "rect"), new XElement(a + "avLst"))))))));
    }
}
