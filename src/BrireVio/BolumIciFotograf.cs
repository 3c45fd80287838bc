/*
 * Places field photographs inside matching report sections of a .docx package by editing the zip
 * directly. Ekle takes a backup and calls Yerlestir, which adds media entries, relationships,
 * content types and paragraphs. Ekle then runs Dogrula on the written package. An exception from
 * Yerlestir, zero placements or a failed check copies the backup back over the document. Yerlestir
 * groups photos by section title, finds each section's end with BolumSonu (which splits titles
 * through NoVeBaslik), and chains an image paragraph, a caption and an optional note paragraph
 * after that end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using KazikTemelleri.Rapor;

namespace BrireVio
{
    /// Saha fotoğraflarını KLASÖR/NOKTA ADINA GÖRE bölüm içine yerleştirir:
    /// Excel «5.3. SPT Deney – Yönteme Uygun ZK-1» ise o bölümün İÇİNE; eşleşen bölüm yoksa
    /// o fotoğraflar eklenmez ve bölüm adı sonuç mesajında bildirilir.
    ///
    /// Güvenlik: yedek alınır, ekleme sonrası paket doğrulanır; her aşamadaki hata
    /// YUTULMAZ — belge önceki hâline döndürülür, raporda görünür hata olur.
    public static class BolumIciFotograf
    {
        /// <summary>
        /// Namespaces for WordprocessingML elements, for the r: attribute on a:blip, and for the
        /// package relationships part.
        /// </summary>
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";

        /// <summary>
        /// Result of Ekle: Eklenen is the number of placed photos, GeriAlindi is true whenever the
        /// document was restored from the backup, and Mesaj is the user-facing text, which is empty
        /// only for an empty input list.
        /// </summary>
        public sealed record Sonuc(int Eklenen, bool GeriAlindi, string Mesaj);

        /// (bolum, altyazi, saha notu, bytes) — bolum boşsa atlanır, eşleşmezse bildirilir.
        public static Sonuc Ekle(string docxYolu,
            IReadOnlyList<(string Bolum, string Altyazi, string Not, byte[] Bytes)> fotograflar)
        {
            // An empty list returns at once, without touching the file or taking a backup.
            if (fotograflar.Count == 0) return new Sonuc(0, false, string.Empty);
            if (!File.Exists(docxYolu)) return new Sonuc(0, false, "Rapor dosyası bulunamadı.");

            // Eski hâline dönüş için yedek.
            string yedek = docxYolu + ".yedek";
            // Copy overwrites any older .yedek file. If the copy fails, the method returns before
            // the document is opened, so GeriAlindi stays false.
            try { File.Copy(docxYolu, yedek, true); }
            catch (Exception yedekEx)
            {
                return new Sonuc(0, false, "Yedek alınamadı, bölüm içi ekleme YAPILMADI: " + yedekEx.Message);
            }

            int eklenen;
            var bulunamayanBolumler = new List<string>();
            try
            {
                // Yerlestir adds each trimmed section title that had no matching heading to
                // bulunamayanBolumler. The list is passed in so those names are still available
                // when Yerlestir returns zero.
                eklenen = Yerlestir(docxYolu, fotograflar, bulunamayanBolumler);
            }
            catch (Exception ex)
            {
                GeriAl(docxYolu, yedek);
                return new Sonuc(0, true, "Bölüm içi ekleme sırasında hata: " + ex.Message +
                    " — belge ESKİ HÂLİNE döndürüldü, hiçbir şey kaybolmadı.");
            }

            // Zero means no photo was placed, or the package lacked document.xml,
            // [Content_Types].xml or w:body. The file is restored in every such case, and Distinct
            // lists each unmatched title once.
            if (eklenen == 0)
            {
                GeriAl(docxYolu, yedek);
                return new Sonuc(0, true,
                    "Hiçbir fotoğraf yerleştirilemedi: belgede eşleşen bölüm başlığı bulunamadı" +
                    (bulunamayanBolumler.Count > 0
                        ? " (" + string.Join(", ", bulunamayanBolumler.Distinct()) + ")"
                        : string.Empty) +
                    ". Belge DEĞİŞTİRİLMEDİ.");
            }

            // ÖLÇÜLÜ DOĞRULAMA: yalnız "paket geçerli mi" değil, ilişkiler, r:embed'ler ve sectPr
            // denetlenir.
            string dogrulama = Dogrula(docxYolu);
            // Dogrula returns an empty string on success; otherwise it returns a description,
            // including the message of any exception it caught.
            if (dogrulama.Length > 0)
            {
                GeriAl(docxYolu, yedek);
                return new Sonuc(0, true, "Bölüm içi ekleme sonrası belge doğrulaması DÜŞTÜ (" +
                    dogrulama + "). Belge ESKİ HÂLİNE döndürüldü — bozuk bir Word dosyası teslim " +
                    "edilmedi. Fotoğraflar rapor sonundaki bölüme eklenebilir.");
            }

            // The backup is removed only after validation passes. A failed delete is ignored
            // because the document is already final.
            try { File.Delete(yedek); } catch { }
            string mesaj = eklenen + " fotoğraf bölüm içlerine yerleştirildi ve belge doğrulandı.";
            if (bulunamayanBolumler.Count > 0)
                mesaj += " Şu bölüm başlıkları belgede BULUNAMADI ve o fotoğraflar eklenmedi: " +
                         string.Join(", ", bulunamayanBolumler.Distinct()) + ".";
            return new Sonuc(eklenen, false, mesaj);
        }

        /// <summary>
        /// Overwrites the document with the backup, then deletes the backup. Errors are swallowed,
        /// so if the copy fails, Delete is not reached and the .yedek file remains.
        /// </summary>
        static void GeriAl(string docxYolu, string yedek)
        {
            try { File.Copy(yedek, docxYolu, true); File.Delete(yedek); } catch { }
        }

        static int Yerlestir(string docxYolu,
            IReadOnlyList<(string Bolum, string Altyazi, string Not, byte[] Bytes)> fotograflar,
            List<string> bulunamayan)
        {
            // The archive is opened for update once, and every entry change below is made inside
            // this using scope.
            using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
            var docEntry = zip.GetEntry("word/document.xml");
            var ctEntry = zip.GetEntry("[Content_Types].xml");
            // A package missing either part is left unedited. Ekle still restores from the backup
            // because the count is zero.
            if (docEntry == null || ctEntry == null) return 0;

            XDocument document;
            using (var s = docEntry.Open()) document = XDocument.Load(s);
            var body = document.Root?.Element(W + "body");
            if (body == null) return 0;

            string icerik;
            using (var sr = new StreamReader(ctEntry.Open(), Encoding.UTF8))
                icerik = sr.ReadToEnd();
            // Content types are edited as text. A Default entry is inserted before the closing
            // </Types> tag only when no entry for that extension exists, so repeated runs add no
            // duplicates.
            if (!icerik.Contains("Extension=\"png\""))
                icerik = icerik.Replace("</Types>", "<Default Extension=\"png\" ContentType=\"image/png\"/></Types>");
            if (!icerik.Contains("Extension=\"jpeg\""))
                icerik = icerik.Replace("</Types>", "<Default Extension=\"jpeg\" ContentType=\"image/jpeg\"/></Types>");

            // When the document has no relationships part, an empty Relationships root is built
            // here and Yaz later creates the entry.
            var relEntry = zip.GetEntry("word/_rels/document.xml.rels");
            XDocument ilişkiler;
            if (relEntry != null)
                using (var s = relEntry.Open()) ilişkiler = XDocument.Load(s);
            else ilişkiler = XDocument.Parse(
                $"<Relationships xmlns=\"{PR}\"></Relationships>");

            // Takes the highest numeric suffix among Ids of the form rIdN so new Ids do not
            // collide. A non-numeric suffix counts as 0, and an empty part gives 0. Example: rId1
            // through rId7 gives 7, so the first photo gets rId8.
            int enYuksekRid = (from x in ilişkiler.Root!.Elements()
                               select (string)x.Attribute("Id") into id
                               where id != null && id.StartsWith("rId", StringComparison.Ordinal)
                               select int.TryParse(id[3..], out int k) ? k : 0).DefaultIfEmpty(0).Max();

            // govde holds only body-level w:p elements. Because a trailing w:sectPr is not a
            // paragraph, inserting after the last paragraph keeps w:sectPr last in the body, which
            // Dogrula checks.
            var govde = body.Elements(W + "p").ToList();
            var basliklar = DocxBasliklari.Oku(govde, DocxBasliklari.StilleriOku(zip));

            int eklenen = 0, sira = 0;
            // Photos with null data, data of 16 bytes or less, or a blank section are dropped
            // silently. The rest are grouped by trimmed title with ordinal comparison; groups
            // follow the order of first appearance, and photos keep input order within a group.
            foreach (var bolum in fotograflar
                .Where(f => f.Bytes != null && f.Bytes.Length > 16 && !string.IsNullOrWhiteSpace(f.Bolum))
                .GroupBy(f => f.Bolum.Trim(), StringComparer.Ordinal))
            {
                // An unmatched title is recorded and its whole group skipped; the other groups
                // still proceed.
                var baslik = BolumSonu(govde, basliklar, bolum.Key);
                if (baslik == null) { bulunamayan.Add(bolum.Key); continue; }

                // no is the section number used in captions, e.g. «5.12.1 — Yönteme Uygun ZK-1»
                // gives 5.12.1.
                string no = NoVeBaslik(bolum.Key).no;
                XElement? ekleme = baslik;
                foreach (var f in bolum)
                {
                    sira++;
                    // sira runs across all groups, so rIds, media names and drawing ids stay
                    // distinct within one call. With enYuksekRid 7, the third photo overall gets
                    // rId10.
                    string rid = "rId" + (enYuksekRid + sira);
                    // The extension comes from the image bytes. If sahafoto3.png already exists,
                    // the loop below tries sahafoto3_1.png, then sahafoto3_2.png, until the name
                    // is unused.
                    string ad = $"sahafoto{sira}.{DocxUzanti(f.Bytes)}";
                    // Media from an earlier run keeps its name; a free name is chosen instead.
                    for (int ek = 1; zip.GetEntry("word/media/" + ad) != null; ek++)
                        ad = $"sahafoto{sira}_{ek}.{DocxUzanti(f.Bytes)}";

                    var eskiMedya = zip.GetEntry("word/media/" + ad);
                    eskiMedya?.Delete();
                    // The bytes become a new zip entry, and an image relationship with Target
                    // media/<name> is added. Dogrula later resolves that target under word/.
                    using (var img = zip.CreateEntry("word/media/" + ad).Open())
                        img.Write(f.Bytes, 0, f.Bytes.Length);
                    ilişkiler.Root.Add(new XElement(PR + "Relationship",
                        new XAttribute("Id", rid),
                        new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"),
                        new XAttribute("Target", "media/" + ad)));

                    // The pixel width at 96 DPI is converted to centimetres and capped at 16 cm,
                    // the height follows the aspect ratio, and both become EMUs at 360000 per cm.
                    // Example: 1200×900 px is 31.75 cm, capped to 16 × 12 cm, giving cx 5760000
                    // and cy 4320000.
                    var (px, py) = DocxResimEkle.ResimBoyut(f.Bytes);
                    const double EnEnSantim = 16.0;
                    double gen = Math.Min(EnEnSantim, px / 96.0 * 2.54);
                    // Math.Max avoids a division by zero. A zero pixel width gives a 0×0 extent.
                    double yuk = gen * py / Math.Max(1, (double)px);
                    long cx = (long)Math.Round(gen * 360000.0), cy = (long)Math.Round(yuk * 360000.0);

                    // Each new paragraph is inserted after the previous one and becomes the new
                    // anchor, so a section's photos appear in input order as image, caption, then
                    // optional note.
                    var resimP = XElement.Parse(ResimXml(rid, cx, cy, f.Altyazi, sira));
                    ekleme!.AddAfterSelf(resimP);
                    ekleme = resimP;
                    // Caption numbering restarts per section from the photo's position in its
                    // group, e.g. the second photo of 5.12.1 gets «Foto 5.12.1-2: …».
                    var altyazi = XElement.Parse(AltyaziXml(
                        $"Foto {no}-{bolum.ToList().IndexOf(f) + 1}: {f.Altyazi}"));
                    ekleme.AddAfterSelf(altyazi);
                    ekleme = altyazi;

                    // A note paragraph in the Serh style is added only when the note has non-blank
                    // text.
                    if (!string.IsNullOrWhiteSpace(f.Not))
                    {
                        var notP = XElement.Parse(ParagrafXml(f.Not, "Serh"));
                        ekleme.AddAfterSelf(notP);
                        ekleme = notP;
                    }
                    eklenen++;
                }
            }

            // Nothing is written back when no photo was placed. Otherwise all three parts are
            // rewritten in the same save as the new media entries.
            if (eklenen == 0) return 0;
            Yaz(zip, "word/document.xml", document.ToString(SaveOptions.DisableFormatting));
            Yaz(zip, "word/_rels/document.xml.rels", ilişkiler.ToString(SaveOptions.DisableFormatting));
            Yaz(zip, "[Content_Types].xml", icerik);
            return eklenen;
        }

        /// Bir rapor bölümü/alt bölümü başlığının BİTİŞ noktası: sonraki, AYNI veya ÜST
        /// düzeyde başlık paragrafından önceki paragraf; böyle başlık yoksa belgenin son paragrafı.
        /// Düzey başlık stilinden (Heading1 → 1 …) hesaplanır. «5.11.1» ZK-1 ile «5.11.24»
        /// ZK-24'e kaymaz: başlık metni TAM eşleşmeli, olmazsa no tam eşleşir. Bulunamazsa null.
        static XElement BolumSonu(List<XElement> paragraflar, List<DocxBasliklari.Baslik> basliklar, string bolum)
        {
            var (no, baslik) = NoVeBaslik(bolum);
            // bas indexes basliklar, not paragraflar.
            int bas = -1;
            if (baslik.Length > 0)
            {
                string sade = DocxBasliklari.Sade(baslik);
                // Both sides are compared after DocxBasliklari.Sade. A single match wins outright;
                // among several matches, the one whose number equals no is preferred, otherwise
                // the first.
                var ayni = basliklar.Select((b, i) => (b, i)).Where(x => DocxBasliklari.Sade(x.b.Metin) == sade).ToList();
                if (ayni.Count == 1) bas = ayni[0].i;
                else if (ayni.Count > 1)
                {
                    var tam = ayni.FirstOrDefault(x => x.b.No == no);
                    bas = tam.b != null ? tam.i : ayni[0].i;
                }
            }
            // Without a title, or when no title matched, the number must equal a heading number
            // exactly, so 5.11.1 never selects 5.11.24.
            if (bas < 0) bas = basliklar.FindIndex(b => string.Equals(b.No, no, StringComparison.Ordinal));
            if (bas < 0) return null;

            // Deeper headings are skipped, and the search stops at the next heading of the same or
            // higher level that lies after the start. Example: a level-2 heading at paragraph 20,
            // followed by level-3 subheadings and a level-2 heading at paragraph 41, returns
            // paragraph 40.
            int duzey = basliklar[bas].Duzey;
            int baslangic = paragraflar.IndexOf(basliklar[bas].Paragraf);
            foreach (var sonraki in basliklar.Skip(bas + 1))
            {
                if (sonraki.Duzey > duzey) continue;          // alt başlık → atla
                int konum = paragraflar.IndexOf(sonraki.Paragraf);
                if (konum > baslangic) return paragraflar[konum - 1];
            }
            // With no later heading of the same or higher level, the section runs to the last body
            // paragraph.
            return paragraflar[paragraflar.Count - 1];
        }

        /// «5.12.1 — Yönteme Uygun ZK-1» → ("5.12.1", "Yönteme Uygun ZK-1").
        /// «5.12 Ana» → ("5.12", "").
        static (string no, string baslik) NoVeBaslik(string bolum)
        {
            string b = (bolum ?? string.Empty).Trim();
            // Only the em dash splits number from title. Without it, the number is the text before
            // the first space and the title is empty, so empty input gives two empty strings.
            int t = b.IndexOf('—');
            if (t < 0) return (b.Split(' ')[0], string.Empty);
            return (b[..t].Trim(), b[(t + 1)..].Trim());
        }

        /// Word'ün belgeyi reddedip reddetmeyeceği ÖLÇÜLÜDÜR: paket zip, document.xml XML,
        /// her r:embed/rId hedefi ilişkilendirilmiş mi (external hariç) ve medya dosyası orada mı,
        /// w:sectPr gövdede TEK ve EN SONDA mı. Sorun varsa metin döner.
        public static string Dogrula(string docxYolu)
        {
            try
            {
                // Opened read-only once Yerlestir's update archive is disposed. Any exception,
                // such as an unreadable zip or malformed XML, is returned as its message.
                using var zip = ZipFile.OpenRead(docxYolu);
                var docEntry = zip.GetEntry("word/document.xml");
                if (docEntry == null) return "word/document.xml yok";
                XDocument document;
                using (var s = docEntry.Open()) document = XDocument.Load(s);
                var body = document.Root?.Element(W + "body");
                if (body == null) return "w:body yok";

                var relEntry = zip.GetEntry("word/_rels/document.xml.rels");
                var hedefli = new HashSet<string>(StringComparer.Ordinal);
                var hedefDosya = new Dictionary<string, string>(StringComparer.Ordinal);
                // Every Id is recorded, along with its Target when present, so an embed can be
                // checked for both a relationship and a file.
                if (relEntry != null)
                {
                    XDocument ilişkiler;
                    using (var s = relEntry.Open()) ilişkiler = XDocument.Load(s);
                    foreach (var x in ilişkiler.Root!.Elements())
                    {
                        string? id = (string?)x.Attribute("Id");
                        string? hedef = (string?)x.Attribute("Target");
                        if (id == null) continue;
                        hedefli.Add(id);
                        if (hedef != null) hedefDosya[id] = hedef;
                    }
                }
                // Every blip in document.xml is checked by local name, not only the new ones;
                // blips without r:embed are skipped.
                foreach (var resim in document.Descendants().Where(x => x.Name.LocalName == "blip"))
                {
                    string? rid = (string?)resim.Attribute(R + "embed");
                    if (rid == null) continue;
                    if (!hedefli.Contains(rid)) return $"r:embed {rid} ilişkilerde YOK";
                    // Targets starting with http are treated as external and not looked up. Others
                    // resolve under word/ with backslashes turned into slashes, e.g.
                    // media/sahafoto1.png becomes word/media/sahafoto1.png.
                    if (hedefDosya.TryGetValue(rid, out string? hedefDosya2) &&
                        !hedefDosya2.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        string parca = "word/" + hedefDosya2.Replace("\\", "/");
                        if (zip.GetEntry(parca) == null) return $"{rid} → {hedefDosya2} dosyası zip içinde YOK";
                    }
                }
                // Only direct children of w:body are counted. At most one w:sectPr is allowed, and
                // it must be the body's last child.
                var sectler = body.Elements(W + "sectPr").ToList();
                if (sectler.Count > 1) return "birden çok w:sectPr";
                if (sectler.Count == 1 && body.Elements().Last() != sectler[0])
                    return "w:sectPr gövdenin sonunda değil";
                return string.Empty;
            }
            catch (Exception ex) { return ex.Message; }
        }

        /// <summary>
        /// Replaces an entry by deleting and recreating it, writing UTF-8 without a byte order
        /// mark.
        /// </summary>
        static void Yaz(ZipArchive zip, string ad, string icerik)
        {
            zip.GetEntry(ad)?.Delete();
            using var s = new StreamWriter(zip.CreateEntry(ad).Open(), new UTF8Encoding(false));
            s.Write(icerik);
        }

        static string DocxUzanti(byte[] b) => DocxResimEkle.Uzanti(b);

        /// <summary>
        /// Escapes the four characters that would break element text or a double-quoted attribute.
        /// Apostrophes are left as they are because every attribute built here uses double quotes.
        /// </summary>
        static string Kacir(string s) => s.Replace("&", "&amp;").Replace("<", "&lt;")
            .Replace(">", "&gt;").Replace("\"", "&quot;");

        /// <summary>
        /// Builds a single-run paragraph with the given paragraph style. xml:space preserve keeps
        /// leading and trailing spaces of the text.
        /// </summary>
        static string ParagrafXml(string metin, string bicem) => $@"<w:p xmlns:w=""{W}"">" +
            $@"<w:pPr><w:pStyle w:val=""{bicem}""/></w:pPr>" +
            $@"<w:r><w:t xml:space=""preserve"">{Kacir(metin)}</w:t></w:r></w:p>";

        static string AltyaziXml(string metin) => ParagrafXml(metin, "Caption");

        /// <summary>
        /// Builds an inline picture paragraph: wp:extent and a:ext both carry the computed EMU
        /// size, and a:blip r:embed points at rid. The docPr and cNvPr ids and names derive from
        /// no, the run-wide counter, so each photo in one call gets its own pair, and the escaped
        /// caption text goes into descr.
        /// </summary>
        static string ResimXml(string rid, long cx, long cy, string ad, int no) =>
            $@"<w:p xmlns:w=""{W}"">" +
            @"<w:r><w:drawing>" +
            @"<wp:inline xmlns:wp=""http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"" distT=""0"" distB=""0"" distL=""0"" distR=""0"">" +
            $@"<wp:extent cx=""{cx}"" cy=""{cy}""/><wp:effectExtent l=""0"" t=""0"" r=""0"" b=""0""/>" +
            $@"<wp:docPr id=""{2200 + no}"" name=""SahaFoto{no}"" descr=""{Kacir(ad)}""/>" +
            @"<wp:cNvGraphicFramePr><a:graphicFrameLocks xmlns:a=""http://schemas.openxmlformats.org/drawingml/2006/main"" noChangeAspect=""1""/></wp:cNvGraphicFramePr>" +
            @"<a:graphic xmlns:a=""http://schemas.openxmlformats.org/drawingml/2006/main"">" +
            @"<a:graphicData uri=""http://schemas.openxmlformats.org/drawingml/2006/picture"">" +
            @"<pic:pic xmlns:pic=""http://schemas.openxmlformats.org/drawingml/2006/picture"">" +
            @"<pic:nvPicPr>" +
            $@"<pic:cNvPr id=""{2200 + no}"" name=""SahaFoto{no}"" descr=""{Kacir(ad)}""/>" +
            @"<pic:cNvPicPr/></pic:nvPicPr>" +
            @"<pic:blipFill>" +
            $@"<a:blip xmlns:r=""{R}"" r:embed=""{rid}""/><a:stretch><a:fillRect/></a:stretch>" +
            @"</pic:blipFill>" +
            @"<pic:spPr><a:xfrm><a:off x=""0"" y=""0""/>" +
            $@"<a:ext cx=""{cx}"" cy=""{cy}""/></a:xfrm><a:prstGeom prst=""rect""><a:avLst/></a:prstGeom>" +
            @"</pic:spPr></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r></w:p>";
    }
}
