/*
 * Adds images to an existing .docx package, which is handled as a zip archive. EkleGruplu reads
 * the document body, the relationships part and the content types. For each usable image it writes
 * the bytes under word/media, adds an image relationship and builds paragraph XML: a section
 * heading, an optional group heading, the drawing, a caption and the name. That XML is inserted
 * near the end of the body, and the three parts are rewritten. The return value is the number of
 * images placed; 0 means nothing was changed.
 */
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// Ekle turns each three-part entry into a four-part one, with the group taken from uj.wa.A(), and
/// hands the list to EkleGruplu.
/// </summary>
public static class DocxResimEkle
{
    // 1 cm = 360000 EMU.
    private const long CmEmu = 360000L;

    /// <summary>Eski tek-bloklu imza; EkleGruplu'yu sarar.</summary>
    public static int Ekle(string docxYolu,
                           IReadOnlyList<(string Aciklama, string Ad, byte[] Resim)> grafikler,
                           string bolumBasligi = "ŞEKİLLER") =>
        EkleGruplu(docxYolu,
                   grafikler.Select(x => (uj.wa.A(), x.Aciklama, x.Ad, x.Resim)).ToList(),
                   bolumBasligi);

    /// <summary>
    /// Grup başlığı farklıysa yeni bir "Şekil Grubu" paragrafı açar (örn. "Kanal — Yanal Zemin
    /// → Yaklaşım A").
    /// </summary>
    public static int EkleGruplu(string docxYolu,
                                 IReadOnlyList<(string Grup, string Aciklama, string Ad, byte[] Resim)> grafikler,
                                 string bolumBasligi = "ŞEKİLLER")
    {
        // An empty list returns before the archive is opened, so the file is left untouched.
        if (grafikler.Count == 0) return 0;

        // The archive is opened in Update mode. Disposing it at the end of the method saves the
        // rewritten entries.
        using var zar = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
        var belge = zar.GetEntry("word/document.xml");
        var iliskiGir = zar.GetEntry("word/_rels/document.xml.rels");
        var ctEntry = zar.GetEntry("[Content_Types].xml");
        // A missing relationships part is allowed and rebuilt below, but a missing document or
        // content-types part returns 0 before anything is written.
        if (belge is null || ctEntry is null) return 0;

        string belgeXml, iliskiXml, ct;
        using (var r = new StreamReader(belge.Open(), Encoding.UTF8)) belgeXml = r.ReadToEnd();
        using (var r = new StreamReader(ctEntry.Open(), Encoding.UTF8)) ct = r.ReadToEnd();

        // rels bulunmuyorsa basitçe oluştur.
        if (iliskiGir is null)
        {
            iliskiXml = uj.wa.c();
        }
        else
        {
            using var r = new StreamReader(iliskiGir.Open(), Encoding.UTF8);
            iliskiXml = r.ReadToEnd();
        }
        // The content-type text is only replaced when the png extension is not already registered,
        // which keeps the entry from being added twice.
        if (!ct.Contains("\"png\""))
            ct = ct.Replace(uj.wa.d(), uj.wa.E());
        if (!ct.Contains("\"jpeg\""))
            ct = ct.Replace(uj.wa.d(), uj.wa.F());

        // Mevcut en yüksek ilişki numarasını bul.
        int taban = 0;
        // Group 1 of each match is parsed, and the largest value becomes the base for new ids.
        foreach (Match m in Regex.Matches(iliskiXml, uj.wa.f()))
            taban = Math.Max(taban, int.Parse(m.Groups[1].Value));

        // Önce sonuç paragraflarını üret: bölüm başlığı bir kez, sonra her şekli
        // bulunduğu gruba ekle (grup değişince yeni bir "Şekil Grubu" paragrafı).
        var yeni = new StringBuilder();
        // The section heading and the second heading are added once, before any image.
        yeni.Append(BaslikXml(bolumBasligi, uj.wa.G()));
        yeni.Append(BaslikXml(OrtakDil.C(uj.wa.g()), uj.wa.H()));

        string sonGrup = uj.wa.A();
        int adet = 0;
        for (int i = 0; i < grafikler.Count; i++)
        {
            var (grup, aciklama, ad, bayt) = grafikler[i];
            // Images under 16 bytes are skipped. Names and ids use the input position i above the
            // highest existing id, so skips leave gaps.
            if (bayt is null || bayt.Length < 16) continue;

            string uzanti = Uzanti(bayt);
            // The numbers come from the base id plus the input position. With a base of 5, the
            // first entry gets 6.
            string parca = uj.wa.h() + (taban + i + 1) + uj.wa.I() + uzanti;
            string rid = uj.wa.i() + (taban + i + 1);

            // Parçayı ekle (üzerine yazma serbest, mesela kapat-aç yapılırsa).
            zar.GetEntry("word/media/" + parca)?.Delete();
            using (var s = zar.CreateEntry("word/media/" + parca).Open())
                s.Write(bayt, 0, bayt.Length);

            // Each new relationship is placed in front of the uj.wa.j() text, so that text stays
            // in the string for the next image.
            iliskiXml = iliskiXml.Replace(uj.wa.j(), $"<Relationship Id=\"{rid}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"media/{parca}\"/>" + uj.wa.j());

            // Boyutları oranı koruyarak hesapla (en çok 16 cm genişlik), EMU cinsinden.
            var (gw, gh) = ResimBoyut(bayt);
            // Pixels are converted at 96 per inch and capped at 16 cm. For example, 1200 px gives
            // 31.75 cm, which becomes 16.
            double genislikCm = Math.Min(16.0, gw / 96.0 * 2.54);     // cm
            // Height keeps the aspect ratio: 1200×800 gives 16 × 800/1200 ≈ 10.67 cm. Math.Max
            // avoids dividing by zero.
            double yukseklikCm = genislikCm * (double)gh / Math.Max(1, gw);
            // 16 cm × 360000 = 5760000 EMU.
            long em = (long)Math.Round(genislikCm * 360000);
            long ey = (long)Math.Round(yukseklikCm * 360000);

            // A heading is added only when the group is non-empty and differs from the previous
            // one. Consecutive images of the same group share one heading.
            if (grup.Length > 0 && !string.Equals(grup, sonGrup, StringComparison.Ordinal))
            {
                yeni.Append(BaslikXml(grup, uj.wa.M()));
                sonGrup = grup;
            }
            // i + 1 becomes the drawing's numeric ids, so each image gets distinct ones.
            yeni.Append(ResimXml(rid, em, ey, aciklama, i + 1));
            yeni.Append(CaptionXml(aciklama));
            if (!string.IsNullOrWhiteSpace(ad))
                yeni.Append(BaslikXml(ad, uj.wa.H()));
            adet++;
        }

        // If every image was skipped, no media entry was created and nothing else is written.
        if (adet == 0) return 0;

        int hedef = belgeXml.LastIndexOf(uj.wa.m(), StringComparison.Ordinal);
        if (hedef < 0) return 0;
        int sonu = belgeXml.LastIndexOf(uj.wa.N(), StringComparison.Ordinal);
        // The second marker is used only when it lies before the first one. Otherwise the text
        // goes at the first marker's last position.
        int yerek = (sonu > 0 && sonu < hedef) ? sonu : hedef;
        belgeXml = belgeXml.Insert(yerek, yeni.ToString());

        Yaz(zar, "word/document.xml", belgeXml);
        Yaz(zar, "word/_rels/document.xml.rels", iliskiXml);
        Yaz(zar, "[Content_Types].xml", ct);
        return adet;
    }

    // ── iç yardımcılar ────────────────────────────────────────────────────

    private static void Yaz(ZipArchive zar, string ad, string icerik)
    {
        // The old entry is deleted first, so the archive does not end up with two entries of the
        // same name.
        zar.GetEntry(ad)?.Delete();
        using var s = zar.CreateEntry(ad).Open();
        // UTF-8 is written without a byte-order mark.
        using var w = new StreamWriter(s, new UTF8Encoding(false));
        w.Write(icerik);
    }

    private static string Acikla(string a) =>
        a.Replace(uj.wa.n(), uj.wa.O()).Replace(uj.wa.o(), uj.wa.P()).Replace(uj.wa.p(), uj.wa.Q())
        .Replace(uj.wa.q(), uj.wa.R());

    private static string CaptionXml(string aciklama)
    {
        string alan = Acikla(uj.wa.r()).Replace(uj.wa.q(), uj.wa.R());

        return uj.wa.S() + Acikla(OrtakDil.C(uj.wa.s())) + uj.wa.T() + alan + uj.wa.t() + Acikla(aciklama)
            + uj.wa.U();
    }

    /// <summary>Verilen stilde bir Word paragrafı xml'i.</summary>
    private static string BaslikXml(string metin, string stiltipi) =>
        uj.wa.u() + stiltipi + uj.wa.V() + uj.wa.v() + Acikla(metin) + uj.wa.U();

    /// <summary>
    /// The width and height appear twice, once for the extent and once for the shape, and must
    /// match. The same holds for the 900 + nv id and the description.
    /// </summary>
    private static string ResimXml(string rid, long em, long ey, string aciklama, int nv)
    {
        return uj.wa.W()
            + uj.wa.w() + em + uj.wa.X() + ey + uj.wa.x()
            + uj.wa.Y() + (900 + nv) + uj.wa.y() + nv + uj.wa.Z() + Acikla(aciklama) + uj.wa.l()
            + uj.wa.z()
            + uj.wa.aA() + (900 + nv) + uj.wa.y() + nv + uj.wa.Z() + Acikla(aciklama) + uj.wa.l()
            + uj.wa.aa() + rid + uj.wa.aB()
            + uj.wa.ab() + em + uj.wa.X() + ey + uj.wa.aC()
            + uj.wa.ac();
    }

    public static (int W, int H) PngBoyut(byte[] png)
    {
        // Data too short to hold the IHDR width and height falls back to 600×400.
        if (png.Length < 24) return (600, 400);
        // PNG stores width at offset 16 and height at offset 20 as big-endian 32-bit values.
        return (Int32Oku(png, 16), Int32Oku(png, 20));
    }

    public static bool JpegMi(byte[] b)
    {
        // Checks for the JPEG SOI marker followed by the start of the next marker.
        return b.Length > 3 && b[0] == 255 && b[1] == 216 && b[2] == 255;
    }

    public static bool PngMi(byte[] b)
    {
        return b.Length > 8 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71;
    }

    /// <summary>
    /// Only JPEG is detected here; every other format gets the uj.wa.aD() extension.
    /// </summary>
    public static string Uzanti(byte[] b)
    {
        if (!JpegMi(b)) return uj.wa.aD();
        return uj.wa.ad();
    }

    /// <summary>JPEG SOF'tan piksel boyutu; yoksa (0, 0).</summary>
    public static (int W, int H) JpegBoyut(byte[] b)
    {
        if (!JpegMi(b)) return (0, 0);
        // Scanning starts just past the SOI marker.
        int i = 2;
        while (i + 9 < b.Length)
        {
            if (b[i] != 255) { i++; continue; }
            byte m = b[i + 1];
            // Repeated 0xFF bytes are padding before a marker.
            if (m == 255) { i++; continue; }
            // SOI, TEM and RST0–7 have no length field, so only the two marker bytes are skipped.
            if (m == 216 || m == 1 || (m >= 208 && m <= 215)) { i += 2; continue; }
            // Scanning stops at EOI or SOS, since compressed data follows SOS.
            if (m == 217 || m == 218) break;
            int len = (b[i + 2] << 8) | b[i + 3];
            if (len < 2) break;
            // These are SOF markers; DHT, JPG and DAC share the range but are excluded.
            if (m >= 192 && m <= 207 && m != 196 && m != 200 && m != 204 && i + 9 < b.Length)
            {
                // In an SOF segment, height comes before width.
                int h = (b[i + 5] << 8) | b[i + 6];
                int w = (b[i + 7] << 8) | b[i + 8];
                return (w, h);
            }
            // The segment length counts its own two bytes, so this moves to the next marker.
            i += 2 + len;
        }
        return (0, 0);
    }

    public static (int W, int H) ResimBoyut(byte[] b)
    {
        if (JpegMi(b))
        {
            var (W, H) = JpegBoyut(b);
            // A JPEG with no readable SOF gets the same 600×400 default as a short PNG.
            if (W <= 0 || H <= 0) return (600, 400);
            return (W, H);
        }

        // Any data that is not JPEG is read as PNG.
        return PngBoyut(b);
    }

    /// <summary>
    /// Reads four bytes as a big-endian integer.
    /// </summary>
    private static int Int32Oku(byte[] d, int i) =>
        (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
}
