/*
 * Post-processes a generated .docx report in place. It opens the document, runs a fixed sequence
 * of enrichment steps, then saves it. The steps rewrite method sentences, replace an image
 * placeholder with rendered section drawings, and insert LPI tables with captions and notes. The
 * private helpers find paragraphs, tables and image placeholders by their text or drawing
 * attributes. They also build WordprocessingML elements (plain paragraphs, SEQ-field captions,
 * fixed-layout tables, inline pictures) and chain new elements after a moving cursor element. Each
 * step is isolated, so a failing step turns into a note in the returned string instead of stopping
 * the others.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.Json;
using System.Xml.Linq;
using Iksa.Ui;
using Garnerex.Ui;
using KazikTemelleri.Ui;
using VeriRaporu.Ui;
using Renvefen.Ui;
using ZeminIyilestirme.Ui;
using DashBoard;
using QuadeLin.Korelasyon.Ui;
using LoadingManager;
using BrireVio.Models;
using Microsoft.Web.WebView2.WinForms;

namespace BrireVio
{
public partial class MainForm : Form
{
    /// <summary>
    /// Returns an empty string when every step succeeded. Otherwise it returns the notes joined
    /// with " · " after a prefix, e.g. "Rapor eklemeleri notu: LPI tablosu: msg · 2B oturma: msg".
    /// If opening the document throws, none of the steps run and only the skip note is returned.
    /// </summary>
    private string RaporuZenginlestir(string docxYolu, ProjectData project, BoreholeData borehole)
    {
        // Collects notes from both the per-step catch inside Dene and the outer catch.
        var notlar = new List<string>();
        try
        {
            // Disposed at the end of the try block, after Kaydet has run.
            using var belge = new RaporDocx(docxYolu);
            // A failing step is noted as "name: message" and the later steps still run.
            void Dene(string ad, Action adim)
            {
                try { adim(); }
                catch (Exception ex) { notlar.Add(ad + ": " + ex.Message); }
            }
            Dene("Nγ yöntem cümlesi", () => NgammaYontemCumlesi(belge, project));
            Dene("rd denklemi", () => GrRaporBelge.RdDenklemleri(belge.Body, project.Settings.LiquefactionMethod));
            Dene("Ani oturma H gerekçesi", () => GrRaporBelge.AniOturmaHParagrafi(belge.Body, SikisabilirKalinlik.RaporMetni(project)));
            Dene("Zemin kesitleri", () => KesitleriEkle(belge, project));
            Dene("LPI tablosu", () => LpiTablolariEkle(belge, project, borehole));
            Dene("Vs sıvılaşma tablosu", () => VsSivilasmaTablosuEkle(belge, project, borehole));
            Dene("Hidrostatik kaldırma", () => HidrostatikBolumunuKur(belge, project, borehole));
            Dene("2B oturma", () => IkiBOturmaBolumunuKur(belge, project));
            // Runs after every insertion step, so the captions those steps added already exist in
            // the body when numbering runs.
            Dene("Şekil/tablo numaraları", () => YazilariNumarala(belge));
            // Reached even when some steps failed, because Dene swallows their exceptions. Only a
            // failure here or in opening the document reaches the outer catch.
            belge.Kaydet();
        }
        catch (Exception ex)
        {
            notlar.Add("Zenginleştirme atlandı: " + ex.Message);
        }
        return notlar.Count > 0 ? "Rapor eklemeleri notu: " + string.Join(" · ", notlar) : string.Empty;
    }

    /// <summary>
    /// Does nothing unless the settings select the method-based Nγ, and the first paragraph
    /// containing "farklı yöntemler" also contains the "16.8b" marker. Replacement works per w:t
    /// run and matches by exact prefix, so the two sentence fragments must each start their own
    /// run. Otherwise the paragraph is left unchanged. A null correction method falls back to
    /// "Meyerhof".
    /// </summary>
    private static void NgammaYontemCumlesi(RaporDocx belge, ProjectData project)
    {
        if (!TasimaGucuHesabi.NgammaYontemeGore(project.Settings)) return;
        var p = ParagrafBul(belge, "farklı yöntemler");
        if (p == null || !Metni(p).Contains("16.8b", StringComparison.Ordinal)) return;
        var bag = TasimaGucuHesabi.NgammaBagintisi(project.BearingCapacity.CorrectionMethod ?? "Meyerhof", project.Settings);
        foreach (var t in p.Descendants(Rw + "t").ToList())
        {
            if (t.Value.StartsWith(" değerleri yönetmeliğin 16.8b", StringComparison.Ordinal))
                t.Value = " değerleri için Nq ve Nc yönetmeliğin 16.8b formülü ile, Nγ ise ayarlardaki “Seçilen yöntem” tercihine göre " + bag + " bağıntısı ile hesaplanmış olup yönetmeliğin Nγ = 2(Nq−1)tanφ tanımı ";
            else if (t.Value.StartsWith(". Yönetmelik bu parametrelerin", StringComparison.Ordinal))
                t.Value = ". Bu tercih TBDY 16.8b'den bilinçli bir sapmadır (yönetmelik Nγ için kendi formülünü esas alır). Şekil faktörleri ise aşağıdaki analizlerde ";
        }
    }

    /// <summary>
    /// Concatenates every w:t under the element with no separator. Text split across runs still
    /// matches, and for a table the search text can even span cell boundaries.
    /// </summary>
    private static string Metni(XElement e) => string.Concat(e.Descendants(Rw + "t").Select(t => t.Value));

    /// <summary>
    /// Ordinal, case-sensitive match. Returns the first paragraph in document order, or null when
    /// none contains the text.
    /// </summary>
    private static XElement ParagrafBul(RaporDocx belge, string metin) =>
        belge.Body.Descendants(Rw + "p").FirstOrDefault(p => Metni(p).Contains(metin, StringComparison.Ordinal));

    /// <summary>
    /// A table matches only when its text contains every given string. With no strings passed, the
    /// first table in the body matches.
    /// </summary>
    private static XElement TabloBul(RaporDocx belge, params string[] metinler) =>
        belge.Body.Descendants(Rw + "tbl").FirstOrDefault(t =>
        {
            var m = Metni(t);
            return metinler.All(x => m.Contains(x, StringComparison.Ordinal));
        });

    /// <summary>
    /// Matches an inline drawing's docPr by its descr or name attribute, ignoring case. A missing
    /// attribute casts to null and never matches.
    /// </summary>
    private static XElement ResimParagrafiBul(RaporDocx belge, string anahtar) =>
        belge.Body.Descendants(Rw + "p").FirstOrDefault(p =>
            p.Descendants(Rwp + "docPr").Any(d =>
                string.Equals((string)d.Attribute("descr"), anahtar, StringComparison.OrdinalIgnoreCase)
                || string.Equals((string)d.Attribute("name"), anahtar, StringComparison.OrdinalIgnoreCase)));

    /// <summary>
    /// Looks only at the immediately following sibling. It is returned only when it is a paragraph
    /// with a caption style, otherwise null.
    /// </summary>
    private static XElement SonrakiYazi(XElement p)
    {
        var n = p.ElementsAfterSelf().FirstOrDefault();
        return n != null && n.Name == Rw + "p" && YaziMi(n) ? n : null;
    }

    /// <summary>
    /// A paragraph without pPr or pStyle yields a null style and is not a caption.
    /// </summary>
    private static bool YaziMi(XElement p)
    {
        var stil = (string)p.Element(Rw + "pPr")?.Element(Rw + "pStyle")?.Attribute(Rw + "val");
        return stil == "ResimYazs" || stil == "Caption" || stil == "ResimYazis";
    }

    /// <summary>
    /// Builds a single-run paragraph. punto2 goes into w:sz/w:szCs, which count half-points, so 16
    /// gives 8 pt. xml:space="preserve" keeps leading and trailing spaces in the text.
    /// </summary>
    private static XElement Par(string metin, bool kalin = false, bool orta = false, bool italik = false, string stil = null, int? punto2 = null)
    {
        var pPr = new XElement(Rw + "pPr");
        if (stil != null) pPr.Add(new XElement(Rw + "pStyle", new XAttribute(Rw + "val", stil)));
        if (orta) pPr.Add(new XElement(Rw + "jc", new XAttribute(Rw + "val", "center")));
        var rPr = new XElement(Rw + "rPr");
        if (kalin) rPr.Add(new XElement(Rw + "b"));
        if (italik) rPr.Add(new XElement(Rw + "i"));
        if (punto2 is { } pt) { rPr.Add(new XElement(Rw + "sz", new XAttribute(Rw + "val", pt))); rPr.Add(new XElement(Rw + "szCs", new XAttribute(Rw + "val", pt))); }
        return new XElement(Rw + "p", pPr, new XElement(Rw + "r", rPr, new XElement(Rw + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), metin)));
    }

    /// <summary>
    /// Builds a centred caption reading "tur N metin". N is a SEQ field keyed by tur, so "Şekil"
    /// and "Tablo" are counted separately. Its cached result is "1" until fields are updated.
    /// </summary>
    private static XElement Yazi(string tur, string metin) => new(Rw + "p",
        new XElement(Rw + "pPr", new XElement(Rw + "pStyle", new XAttribute(Rw + "val", "ResimYazs")),
            new XElement(Rw + "jc", new XAttribute(Rw + "val", "center"))),
        new XElement(Rw + "r", new XElement(Rw + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), tur + " ")),
        new XElement(Rw + "fldSimple", new XAttribute(Rw + "instr", " SEQ " + tur + " \\* ARABIC "),
            new XElement(Rw + "r", new XElement(Rw + "rPr", new XElement(Rw + "noProof")), new XElement(Rw + "t", "1"))),
        new XElement(Rw + "r", new XElement(Rw + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), " " + metin)));

    /// <summary>
    /// Grid column count is the largest row width, where a row's width is the sum of its merge
    /// spans or else its cell count. metinGenisligi is divided evenly with integer division, e.g.
    /// 9638 / 8 gives 1204 per column. Rows below baslikSatiri repeat on each page and are shaded
    /// and bold. Rows in baslikSatirlari are only shaded and bold.
    /// </summary>
    private static XElement Tablo(IReadOnlyList<string[]> satirlar, int baslikSatiri = 1, IReadOnlyList<int[]> birlesim = null, ISet<int> baslikSatirlari = null, int metinGenisligi = 9638)
    {
        XElement Kenar(string ad) => new(Rw + ad, new XAttribute(Rw + "val", "single"), new XAttribute(Rw + "sz", "4"), new XAttribute(Rw + "space", "0"), new XAttribute(Rw + "color", "000000"));
        int toplam = 0;
        for (int r = 0; r < satirlar.Count; r++)
        {
            // The previous running maximum, which the next line compares against this row's width.
            int o = toplam;
            var satir = birlesim != null && r < birlesim.Count ? birlesim[r] : null;
            toplam = Math.Max(o, satir?.Sum() ?? satirlar[r].Length);
        }
        // Keeps the divisor at least 1 when there are no rows or every row is empty.
        toplam = Math.Max(1, toplam);
        int gw = metinGenisligi / toplam;
        var tbl = new XElement(Rw + "tbl",
            new XElement(Rw + "tblPr",
                new XElement(Rw + "tblStyle", new XAttribute(Rw + "val", "TabloKlavuzu")),
                new XElement(Rw + "tblW", new XAttribute(Rw + "w", metinGenisligi), new XAttribute(Rw + "type", "dxa")),
                new XElement(Rw + "jc", new XAttribute(Rw + "val", "center")),
                new XElement(Rw + "tblBorders", Kenar("top"), Kenar("left"), Kenar("bottom"), Kenar("right"), Kenar("insideH"), Kenar("insideV")),
                new XElement(Rw + "tblLayout", new XAttribute(Rw + "type", "fixed")),
                new XElement(Rw + "tblCellMar", new XElement(Rw + "left", new XAttribute(Rw + "w", "70"), new XAttribute(Rw + "type", "dxa")),
                    new XElement(Rw + "right", new XAttribute(Rw + "w", "70"), new XAttribute(Rw + "type", "dxa")))),
            new XElement(Rw + "tblGrid", Enumerable.Range(0, toplam).Select(_ => new XElement(Rw + "gridCol", new XAttribute(Rw + "w", gw)))));
        for (int r = 0; r < satirlar.Count; r++)
        {
            var basliSatiri = r < baslikSatiri || (baslikSatirlari?.Contains(r) ?? false);
            var tr = new XElement(Rw + "tr");
            if (r < baslikSatiri)
                tr.Add(new XElement(Rw + "trPr", new XElement(Rw + "tblHeader")));
            var satir = birlesim != null && r < birlesim.Count ? birlesim[r] : null;
            for (int c = 0; c < satirlar[r].Length; c++)
            {
                // Spans below 1, or cells beyond the span array, count as one grid column. Cell
                // width is gw times the span.
                int span = satir != null && c < satir.Length ? Math.Max(1, satir[c]) : 1;
                var tcPr = new XElement(Rw + "tcPr", new XElement(Rw + "tcW", new XAttribute(Rw + "w", gw * span), new XAttribute(Rw + "type", "dxa")));
                if (span > 1)
                    tcPr.Add(new XElement(Rw + "gridSpan", new XAttribute(Rw + "val", span)));
                if (basliSatiri)
                    tcPr.Add(new XElement(Rw + "shd", new XAttribute(Rw + "val", "clear"), new XAttribute(Rw + "color", "auto"), new XAttribute(Rw + "fill", "DEEAF6")));
                tcPr.Add(new XElement(Rw + "vAlign", new XAttribute(Rw + "val", "center")));
                var rPr = new XElement(Rw + "rPr", new XElement(Rw + "rFonts", new XAttribute(Rw + "ascii", "Arial"), new XAttribute(Rw + "hAnsi", "Arial"), new XAttribute(Rw + "cs", "Arial")));
                if (basliSatiri) rPr.Add(new XElement(Rw + "b"));
                rPr.Add(new XElement(Rw + "sz", new XAttribute(Rw + "val", "18")), new XElement(Rw + "szCs", new XAttribute(Rw + "val", "18")));
                // A non-header cell spanning the whole grid is justified; every other cell is
                // centred. Text is 9 pt Arial, and a null cell value becomes empty.
                tr.Add(new XElement(Rw + "tc",
                    tcPr,
                    new XElement(Rw + "p",
                        new XElement(Rw + "pPr",
                            new XElement(Rw + "spacing", new XAttribute(Rw + "before", "20"), new XAttribute(Rw + "after", "20")),
                            new XElement(Rw + "jc", new XAttribute(Rw + "val", span >= toplam && !basliSatiri ? "both" : "center"))),
                        new XElement(Rw + "r", rPr, new XElement(Rw + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), satirlar[r][c] ?? string.Empty)))));
            }
            tbl.Add(tr);
        }
        return tbl;
    }

    /// <summary>
    /// Registers the PNG with the document and reads its pixel size to keep the aspect ratio.
    /// Height is capped at 21 cm, and width shrinks by the same factor. Example: 2000×1150 px at
    /// 16.5 cm gives 9.4875 cm high, so cx = 5,940,000 and cy = 3,415,500 EMU at 360000 per cm. A
    /// 1000×2000 image would give 33 cm, reduced to 10.5 × 21 cm.
    /// </summary>
    private static XElement ResimParagrafi(RaporDocx belge, byte[] png, double genislikCm)
    {
        var rid = belge.ResimEkle(png);
        using var ms = new MemoryStream(png);
        using var img = Image.FromStream(ms);
        // Math.Max guards against dividing by a zero pixel width.
        double w = genislikCm, h = genislikCm * img.Height / Math.Max(1.0, img.Width);
        if (h > 21) { w *= 21 / h; h = 21; }
        long cx = (long)Math.Round(w * 360000), cy = (long)Math.Round(h * 360000);
        // The same id is used for docPr and the picture's cNvPr. keepNext keeps the picture on the
        // same page as the caption inserted after it.
        int docPrId = belge.YeniDocPr();
        XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";
        XNamespace pic = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        return new XElement(Rw + "p",
            new XElement(Rw + "pPr", new XElement(Rw + "keepNext"), new XElement(Rw + "jc", new XAttribute(Rw + "val", "center"))),
            new XElement(Rw + "r", new XElement(Rw + "drawing", new XElement(Rwp + "inline",
                new XAttribute("distT", 0), new XAttribute("distB", 0), new XAttribute("distL", 0), new XAttribute("distR", 0),
                new XElement(Rwp + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
                new XElement(Rwp + "effectExtent", new XAttribute("l", 0), new XAttribute("t", 0), new XAttribute("r", 0), new XAttribute("b", 0)),
                new XElement(Rwp + "docPr", new XAttribute("id", docPrId), new XAttribute("name", "Zengin" + docPrId)),
                new XElement(Rwp + "cNvGraphicFramePr", new XElement(a + "graphicFrameLocks", new XAttribute("noChangeAspect", 1))),
                new XElement(a + "graphic", new XElement(a + "graphicData",
                    new XAttribute("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture"),
                    new XElement(pic + "pic",
                        new XElement(pic + "nvPicPr", new XElement(pic + "cNvPr", new XAttribute("id", docPrId), new XAttribute("name", "Zengin" + docPrId)), new XElement(pic + "cNvPicPr")),
                        new XElement(pic + "blipFill", new XElement(a + "blip", new XAttribute(Rr + "embed", rid)), new XElement(a + "stretch", new XElement(a + "fillRect"))),
                        new XElement(pic + "spPr", new XElement(a + "xfrm",
                            new XElement(a + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                            new XElement(a + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))),
                        new XElement(a + "prstGeom", new XAttribute("prst", "rect"), new XElement(a + "avLst"))))))))));
    }

    /// <summary>
    /// Inserts after the cursor and then moves the cursor to the new element, so repeated calls
    /// keep insertion order. That is why the cursor is passed by ref.
    /// </summary>
    private static void SonrayaEkle(ref XElement imlec, XElement yeni)
    {
        imlec.AddAfterSelf(yeni);
        imlec = yeni;
    }

    private static byte[] Png(Bitmap bmp)
    {
        using var ms = new MemoryStream();
        bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
        return ms.ToArray();
    }

    /// <summary>
    /// Replaces the "zeminKesitss" image placeholder with one rendered image and caption per
    /// section. It skips this when there is one borehole and an existing attached section image
    /// file. With no sections defined it renders "1-1". If sections exist but none is flagged for
    /// the report, nothing renders and the placeholder stays.
    /// </summary>
    private static void KesitleriEkle(RaporDocx belge, ProjectData project)
    {
        var tutucu = ResimParagrafiBul(belge, "zeminKesitss");
        if (tutucu == null) return;
        if (project.Boreholes.Count == 1 && !string.IsNullOrWhiteSpace(project.Report.Attachments.SoilSectionImagePath)
            && System.IO.File.Exists(project.Report.Attachments.SoilSectionImagePath)) return;

        var kesitAdlari = (project.BoreholeSections != null && project.BoreholeSections.Count > 0)
            ? project.BoreholeSections.Where(k => k.RaporaEkle).Select(k => k.Name).ToList()
            : new List<string> { "1-1" };
        var pngler = new List<(string Ad, byte[] Png)>();
        foreach (var ad in kesitAdlari)
        {
            var png = BoreholeSectionForm.RaporKesitiPng(project, ad, 2000, 1150);
            if (png != null) pngler.Add((ad, png));
        }
        if (pngler.Count == 0) return;

        // Captured before inserting, because afterwards the placeholder's next sibling is the
        // first new image rather than the old caption.
        XNode son = SonrakiYazi(tutucu);
        var imlec = tutucu;
        foreach (var k in pngler)
        {
            SonrayaEkle(ref imlec, ResimParagrafi(belge, k.Png, 16.5));
            SonrayaEkle(ref imlec, Yazi("Şekil", k.Ad + " Kesiti — İdealize Zemin Profili"));
        }
        // Removed only after insertion, because the cursor starts at the placeholder and
        // AddAfterSelf needs it still in the tree.
        tutucu.Remove();
        son?.Remove();
    }

    /// <summary>
    /// The segment builders read _currentBorehole, so it is swapped to the given borehole and
    /// restored in finally, even if a builder throws. The anchor paragraph stays. For SPT and Vs,
    /// each source with segments gets a caption, a table and a formula note after it.
    /// </summary>
    private void LpiTablolariEkle(RaporDocx belge, ProjectData project, BoreholeData borehole)
    {
        var tutucu = ParagrafBul(belge, "LPI Sonuçlarının Karşılaştırılması");
        if (tutucu == null) return;
        var oncekiAktif = _currentBorehole;
        List<LpiInputSegment> segmentlerSpt, segmentlerVs;
        try { _currentBorehole = borehole; segmentlerSpt = BuildLpiInputSegments(); segmentlerVs = BuildVsLpiInputSegments(); }
        finally { _currentBorehole = oncekiAktif; }
        var imlec = tutucu;
        foreach (var (tabanAdi, segmentler) in new[] { ("SPT", segmentlerSpt), ("Vs", segmentlerVs) })
        {
            if (segmentler.Count == 0) continue;
            var tablo = new List<string[]> { new[] { "Aralık", "Derinlik (m)", "z (m)", "Zemin", "FS", "F(z)", "w(z)", "LPI katkısı" } };
            decimal toplam = 0;
            foreach (var s in segmentler.OrderBy(x => x.RepresentativeDepth))
            {
                // Depths are clamped to 0–20 m with alt never below ust. E.g. 18–22 becomes 18–20,
                // and 21–23 becomes 21–20. In the second case alt is not above ust, so the weight
                // is 0.
                decimal ust = Math.Max(0m, s.TopDepth);
                decimal alt = Math.Min(20m, Math.Max(ust, s.BottomDepth));
                // F uses the liquefaction branch only when the segment is both eligible and has an
                // applicable FS.
                bool like = s.EligibleForLpi && s.FsApplicable;
                decimal f = AnalysisMath.CalculateLpiF(s.SafetyFactor, like);
                decimal w = alt > ust ? AnalysisMath.CalculateLpiWeight((ust + alt) / 2m) : 0m;
                decimal katki = AnalysisMath.CalculateLpiSegmentContribution(ust, alt, s.SafetyFactor, like);
                toplam += katki;
                tablo.Add(new[] { s.SptName, RF(ust, "0.00") + " – " + RF(alt, "0.00"), RF(s.RepresentativeDepth, "0.00"), s.SoilCode, s.FsApplicable ? RF(s.SafetyFactor, "0.###") : "—", RF(f, "0.###"), RF(w, "0.###"), RF(katki, "0.###") });
            }
            tablo.Add(new[] { "Toplam LPI", "", "", "", "", "", "", RF(toplam, "0.00") + " (" + AnalysisMath.ClassifyLpi(toplam) + ")" });
            // Every row except the last uses one cell per column. The last row spans 7 grid
            // columns for the label and 1 for the value, which matches the 8-column header.
            var birlesim = Enumerable.Repeat<int[]>(null, tablo.Count - 1).Append(new[] { 7, 1 }).ToList();
            SonrayaEkle(ref imlec, Yazi("Tablo", borehole.Name + " — " + tabanAdi + " tabanlı LPI hesap tablosu"));
            // The 8-cell total row is replaced by a two-cell row carrying the label and the total
            // text from its last cell, to fit the {7, 1} merge.
            var tabloSon = new List<string[]>(tablo.Take(tablo.Count - 1));
            tabloSon.Add(new[] { "Toplam LPI", tablo[^1][7] });
            SonrayaEkle(ref imlec, Tablo(tabloSon, 1, birlesim));
            // Italic note at 8 pt.
            SonrayaEkle(ref imlec, Par("F(z) = 1 − FS (FS < 1,0) aksi hâlde 0 · w(z) = 10 − 0,5·z · LPI = Σ F(z)·w(z)·Δz, 0–20 m (Iwasaki vd. 1982).", false, false, true, null, 16));
        }
    }

}
}
