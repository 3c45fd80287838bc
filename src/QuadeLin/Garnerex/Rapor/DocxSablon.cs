/*
 * Fills a Word template by copying it to the target path and editing the copy in place as a zip
 * archive opened in update mode. Each of the listed XML parts is read, then passed through four
 * steps in order: split markers are joined, sections are kept or cut out, rows are cloned from
 * list data, and single fields are filled. The part is then written back. Images are added last,
 * into the main part and its relations. All steps record counters, missing tokens and notes on one
 * shared SablonSonucu. Bolumler only reads the template to list section names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// Bir Word (.docx) rapor sablonunu hedef konuma kopyalar ve icindeki imlecleri
/// rapor verisiyle doldurur. Yazi imlecleri once cozulur, resimler en son eklenir.
/// </summary>
public static class DocxSablon
{
    /// <summary>
    /// Word imleci: |alan|. Alan adi kucuk harfle baslar; basinda istege bagli
    /// bir * bulunabilir.
    /// </summary>
    private const string ImlecDeseni = "\\|\\*?[a-z][A-Za-z0-9_]{1,39}\\|";

    /// <summary>
    /// Sablonu verilen konuma kopyalar, icindeki imlecleri <paramref name="alanlar"/>
    /// ile doldurur, varsa resimleri ekler ve sonucu belge ceviricisine verir.
    /// </summary>
    public static SablonSonucu Uret(
        string sablonYolu,
        string hedefYolu,
        IRaporAlanlari alanlar,
        IReadOnlyDictionary<string, byte[]>? resimler = null,
        IReadOnlyCollection<string>? kapaliBolumler = null)
    {
        // UretOzet disposes the archive before it returns, so the file on disk is complete before
        // the converter opens it.
        SablonSonucu sonuc = UretOzet(sablonYolu, hedefYolu, alanlar, resimler, kapaliBolumler);
        OrtakBelgeCevirici.Dosya(hedefYolu);
        return sonuc;
    }

    /// <summary>
    /// Does all template work and closes the zip, without calling the converter; the result object
    /// is created here and filled by every helper it calls.
    /// </summary>
    private static SablonSonucu UretOzet(
        string sablonYolu,
        string hedefYolu,
        IRaporAlanlari alanlar,
        IReadOnlyDictionary<string, byte[]>? resimler,
        IReadOnlyCollection<string>? kapaliBolumler)
    {
        var sonuc = new SablonSonucu();

        // The template is registered before copying; the copy overwrites any existing file at the
        // target path.
        OrtakSimge.SablonKaydet(sablonYolu);
        OrtakDosyaYaz.Kopyala(sablonYolu, hedefYolu, true);

        using ZipArchive zip = ZipFile.Open(hedefYolu, ZipArchiveMode.Update);

        // The five part names are fixed; a part the package lacks is skipped, so templates without
        // them still work.
        string[] xmlParcalari = { uj.wa.B(), uj.wa.aE(), uj.wa.ae(), uj.wa.aF(), uj.wa.af() };
        foreach (string parca in xmlParcalari)
        {
            // GetEntry returns null for a missing part, which the next line turns into a skip.
            ZipArchiveEntry? girdi = zip.GetEntry(parca);
            if (girdi is null) continue;

            string xml;
            using (var okuyucu = new StreamReader(girdi.Open(), Encoding.UTF8))
                xml = okuyucu.ReadToEnd();

            // Once Word'un parcaladigi imlecler birlestirilir; sonra bolumler,
            // satir klonlari ve tekil alanlar bu sirayla cozulur.
            xml = ImlecParcalariniBirlestir(xml);
            // Sections run first, so rows and fields inside a closed section are removed before
            // they can be cloned, filled or reported as missing.
            xml = BolumleriHesapla(xml, kapaliBolumler, sonuc);
            // Rows are cloned before single fields are filled, so every clone is handled by the
            // field step.
            xml = SatirlariKlonla(xml, alanlar, sonuc);
            xml = AlanlariDoldur(xml, alanlar, sonuc);

            // The entry is deleted and created again rather than overwritten, so no bytes from a
            // longer old text remain after the new text.
            girdi.Delete();
            girdi = zip.CreateEntry(parca);
            // UTF8Encoding(false) writes the part without a byte order mark.
            using var yazici = new StreamWriter(girdi.Open(), new UTF8Encoding(false));
            yazici.Write(xml);
        }

        // Resim imlecleri yaziya dokunmaz; yazi imlecleri cozuldukten sonra eklenir.
        if (resimler is not null && resimler.Count > 0)
            GrafikEkle(zip, resimler, sonuc);

        return sonuc;
    }

    /// <summary>
    /// Sablondaki bolum adlarini dondurur; sablon okunamazsa bos liste.
    /// </summary>
    public static List<string> Bolumler(string sablonYolu)
    {
        // Any failure, such as a missing or damaged file, is caught and turned into an empty list.
        try
        {
            using var zip = ZipFile.OpenRead(sablonYolu);
            // Only the main part is scanned, so a section that appears only in one of the other
            // parts processed by Uret is not listed.
            ZipArchiveEntry? girdi = zip.GetEntry(uj.wa.B());
            if (girdi is null) return new List<string>();
            using var okuyucu = new StreamReader(girdi.Open(), Encoding.UTF8);
            string xml = okuyucu.ReadToEnd();
            // Parcalanmis imlecler birlestirildikten sonra bolum adlari toplanir.
            return Regex.Matches(ImlecParcalariniBirlestir(xml), uj.wa.aG()).Cast<Match>()
                        .Select(m => m.Groups[1].Value)
                        .Distinct()
                        .ToList();
        }
        catch
        {
            return new List<string>();
        }
    }

    /// <summary>
    /// Her bolumu acar (imlecleri siler) ya da kapatir (baslangic ve bitis
    /// imlecleri arasindaki icerik silinir). Bulunamayan ya da sirasi bozuk
    /// imlecler icin not dusulur.
    /// </summary>
    private static string BolumleriHesapla(string xml, IReadOnlyCollection<string>? kapaliBolumler, SablonSonucu sonuc)
    {
        // The distinct names are collected once, before any edits. If a closed section holds
        // another section's markers, those markers are removed with it, and that section later
        // gets the note at 123.
        foreach (string bolum in Regex.Matches(xml, uj.wa.aG()).Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList())
        {
            // A null closed-section list means every section is kept open.
            bool kapaliMi = kapaliBolumler != null ? kapaliBolumler.Contains(bolum) : false;
            // Positions are searched again on every pass, because earlier cuts and replacements
            // shift the text.
            int baslangicImlecindeki = xml.IndexOf(uj.wa.ag() + bolum + uj.wa.aH(), StringComparison.Ordinal);
            int bitisImlecindeki = xml.IndexOf(uj.wa.ah() + bolum + uj.wa.aH(), StringComparison.Ordinal);
            // A section needs both markers, with the end marker after the start marker; otherwise
            // the XML is left as is and only a note is added.
            if (baslangicImlecindeki < 0 || bitisImlecindeki < 0 || bitisImlecindeki < baslangicImlecindeki)
            {
                sonuc.Notlar.Add(OrtakDil.K(uj.wa.aI(), bolum));
                continue;
            }
            if (kapaliMi)
            {
                // The cut is widened to whole enclosing elements. Start is the nearest element
                // opening before the start marker, and end is just past the first closing after
                // the end marker.
                int baslangic = BolumBasi(xml, baslangicImlecindeki);
                int bitis = BolumSonu(xml, bitisImlecindeki);
                if (baslangic < 0 || bitis < 0)
                {
                    sonuc.Notlar.Add(OrtakDil.K(uj.wa.ai(), bolum));
                }
                else
                {
                    // Everything from baslangic up to bitis is dropped; the text before and after
                    // is joined.
                    xml = xml.Substring(0, baslangic) + xml.Substring(bitis, xml.Length - bitis);
                    sonuc.Notlar.Add(OrtakDil.K(uj.wa.aJ(), bolum));
                }
            }
            else
            {
                // Replace changes every occurrence of each marker, while the content between the
                // markers stays.
                xml = xml.Replace(uj.wa.ag() + bolum + uj.wa.aH(), uj.wa.A()).Replace(uj.wa.ah() + bolum + uj.wa.aH(), uj.wa.A());
            }
        }
        return xml;
    }

    /// <summary>
    /// Baslangic imlecinden geriye dogru en yakin oge baslangici; bulunamazsa -1.
    /// </summary>
    private static int BolumBasi(string xml, int konum)
    {
        // LastIndexOf with a start index searches backward from konum, so both opening forms are
        // found at or before the marker.
        int i = xml.LastIndexOf(uj.wa.aj(), konum, StringComparison.Ordinal);
        int j = xml.LastIndexOf(uj.wa.aK(), konum, StringComparison.Ordinal);
        // The later of the two openings is the closer one; if neither is found, both are -1 and so
        // is the result.
        return Math.Max(i, j);
    }

    /// <summary>
    /// Bitis imlecinden sonraki ilk oge kapanisinin sonu; bulunamazsa -1.
    /// </summary>
    private static int BolumSonu(string xml, int konum)
    {
        int i = xml.IndexOf(uj.wa.ak(), konum, StringComparison.Ordinal);
        // The end is moved past the closing text, so the Substring cut in BolumleriHesapla removes
        // the closing itself.
        if (i >= 0) return i + uj.wa.ak().Length;
        return -1;
    }

    /// <summary>
    /// Word'un birden cok metin parcasina boldugu imlecleri tek parcada birlestirir:
    /// birlesik metin ilk parcaya yazilir, diger parcalar bosaltilir.
    /// </summary>
    /// <summary>Word'un parcaladigi imlecleri birlestirir (sablon cogaltan moduller icin).</summary>
    public static string A(string xml) => ImlecParcalariniBirlestir(xml);

    private static string ImlecParcalariniBirlestir(string xml)
    {
        // Each match of the outer pattern is handled alone; Singleline lets it span line breaks.
        return Regex.Replace(xml, uj.wa.aL(), m =>
        {
            string parca = m.Value;
            // A quick exit: a match without any '|' cannot hold part of a marker.
            if (!parca.Contains('|')) return parca;
            List<string> metinler = Regex.Matches(parca, uj.wa.tU()).Cast<Match>().Select(t => t.Groups[1].Value).ToList();
            string birlesik = string.Concat(metinler);
            // If the joined text has no marker, or every marker already lies whole inside one text
            // piece, the match is returned unchanged.
            if (!Regex.IsMatch(birlesik, uj.wa.tu())) return parca;
            if (Regex.Matches(birlesik, uj.wa.tu()).Cast<Match>().All(imlec => metinler.Any(metin => metin.Contains(imlec.Value)))) return parca;
            // ilk is declared inside the outer lambda, so it resets for every outer match.
            bool ilk = true;
            return Regex.Replace(parca, uj.wa.tV(), r =>
            {
                if (ilk)
                {
                    ilk = false;
                    // The first inner run gets the whole joined text in group 4's place, with a
                    // fixed value in group 2's place. Every later run keeps groups 1, 2, 3 and 5
                    // and drops group 4, so its text becomes empty.
                    return $"{r.Groups[1].Value}{uj.wa.tv()}{r.Groups[3].Value}{birlesik}{r.Groups[5].Value}";
                }
                return r.Groups[1].Value + r.Groups[2].Value + r.Groups[3].Value + r.Groups[5].Value;
            });
        }, RegexOptions.Singleline);
    }

    /// <summary>
    /// Satir imlecleri tasiyan her satiri, alanlarin en uzun listesi kadar
    /// klonlar. Hic veri yoksa imlecler eksik olarak kaydedilir ve satir bir
    /// kez "veri yok" metniyle yazilir.
    /// </summary>
    private static string SatirlariKlonla(string xml, IRaporAlanlari alanlar, SablonSonucu sonuc)
    {
        return Regex.Replace(xml, uj.wa.al(), m =>
        {
            string satir = m.Value;
            // Distinct stops the same row field from being counted or replaced twice within one
            // row.
            List<string> adlar = Regex.Matches(satir, uj.wa.tW()).Cast<Match>().Select(t => t.Groups[1].Value).Distinct().ToList();
            // A matched row with no row markers is returned unchanged.
            if (adlar.Count == 0) return satir;
            // The clone count is the longest list among the row's fields. A name missing from
            // Satirlar counts as 0. For example, lists of 3 and 1 give 3 clones.
            int adet = adlar.Max(ad => alanlar.Satirlar.TryGetValue(ad, out var degerler) ? degerler.Count : 0);
            if (adet == 0)
            {
                foreach (string ad in adlar)
                {
                    string imlec = uj.wa.aH() + ad + uj.wa.aH();
                    // Tokens are recorded once, even if several rows use them.
                    if (!sonuc.EksikTokenlar.Contains(imlec))
                        sonuc.EksikTokenlar.Add(imlec);
                }
                string bosSatir = satir;
                bool ilk = true;
                foreach (string ad in adlar)
                {
                    // Only the first field gets the localized no-data text; the others get a fixed
                    // value. The row is still written once.
                    bosSatir = bosSatir.Replace(uj.wa.aH() + ad + uj.wa.aH(), XmlKacis(ilk ? OrtakDil.C(uj.wa.tw()) : uj.wa.Be()));
                    ilk = false;
                }
                return bosSatir;
            }
            var klonlar = new StringBuilder();
            for (int i = 0; i < adet; i++)
            {
                string klon = satir;
                foreach (string ad in adlar)
                {
                    // A field whose list is shorter than the clone count, or that is absent, gets
                    // a fixed fallback value. With lists of 3 and 1, clones 2 and 3 get it for the
                    // shorter field.
                    string deger = alanlar.Satirlar.TryGetValue(ad, out var liste) && i < liste.Count ? liste[i] : uj.wa.bf();
                    klon = klon.Replace(uj.wa.aH() + ad + uj.wa.aH(), XmlKacis(deger));
                }
                klonlar.Append(klon);
                // KlonlananSatir counts every output row across all parts.
                sonuc.KlonlananSatir++;
            }
            return klonlar.ToString();
        }, RegexOptions.Singleline);
    }

    /// <summary>
    /// Tekil alan imleclerini degerleriyle degistirir; degeri olmayan imlec
    /// yerinde kalir ve eksik olarak kaydedilir.
    /// </summary>
    private static string AlanlariDoldur(string xml, IRaporAlanlari alanlar, SablonSonucu sonuc)
    {
        // Group 1 holds the field name used as the key into Skaler.
        return Regex.Replace(xml, uj.wa.aM(), m =>
        {
            string ad = m.Groups[1].Value;
            if (alanlar.Skaler.TryGetValue(ad, out var deger))
            {
                // The count goes up per replaced occurrence, so a field used three times adds 3.
                sonuc.DoldurulanAdet++;
                return XmlKacis(deger);
            }
            // The full matched marker is recorded, and is left in the text so it stays visible in
            // the output.
            if (!sonuc.EksikTokenlar.Contains(m.Value))
                sonuc.EksikTokenlar.Add(m.Value);
            return m.Value;
        });
    }

    /// <summary>
    /// PNG basligindan (ilk 24 bayt) genislik ve yukseklik; PNG degilse null.
    /// </summary>
    private static (int w, int h)? BasPng(byte[] veri)
    {
        // Data shorter than 24 bytes, or with bytes 1 to 3 other than the fixed values, is not
        // treated as PNG.
        if (veri.Length < 24 || veri[1] != 80 || veri[2] != 78 || veri[3] != 71)
            return null;
        // Width is read big-endian from offset 16 and height from offset 20. Bytes 0,0,1,44 give
        // 1×256+44 = 300.
        int genislik = BuyukSonluOku(16);
        int yukseklik = BuyukSonluOku(20);
        // A value of zero, or a negative value from a set top bit, rejects the header.
        if (genislik <= 0 || yukseklik <= 0) return null;
        return (genislik, yukseklik);

        int BuyukSonluOku(int konum) => veri[konum] << 24 | veri[konum + 1] << 16 | veri[konum + 2] << 8 | veri[konum + 3];
    }

    /// <summary>
    /// Resim imlecinin onundeki ve arkasindaki boyut tanimlarinda genisligi
    /// koruyup yuksekligi resmin en-boy oranina gore yeniden hesaplar.
    /// </summary>
    private static string GrafikBoyutunuKoru(string xml, int konum, int genislik, int yukseklik)
    {
        // One size definition is searched before the marker and one after it; each is adjusted
        // only if found.
        int once = xml.LastIndexOf(uj.wa.am(), konum, StringComparison.Ordinal);
        if (once >= 0)
            xml = OraniUygula(xml, once);
        int sonra = xml.IndexOf(uj.wa.aN(), konum, StringComparison.Ordinal);
        if (sonra >= 0)
            xml = OraniUygula(xml, sonra);
        return xml;

        string OraniUygula(string metin, int bas)
        {
            int enKonumu = metin.IndexOf(uj.wa.aS(), bas, StringComparison.Ordinal);
            int boyKonumu = metin.IndexOf(uj.wa.@as(), bas, StringComparison.Ordinal);
            int etiketSonu = metin.IndexOf('>', bas);
            // Both attributes must sit inside the same tag, before its first '>'. Otherwise that
            // definition is left untouched.
            if (enKonumu < 0 || boyKonumu < 0 || etiketSonu < 0 || enKonumu > etiketSonu || boyKonumu > etiketSonu) return metin;
            // Each value is taken to start four characters after the attribute's position and to
            // end at the next quote.
            int enSonu = metin.IndexOf('"', enKonumu + 4);
            int boySonu = metin.IndexOf('"', boyKonumu + 4);
            if (enSonu < 0 || boySonu < 0) return metin;
            if (!long.TryParse(metin.Substring(enKonumu + 4, enSonu - (enKonumu + 4)), out long en) || en <= 0L) return metin;
            // Width stays and height is scaled to the image ratio. Width 5486400 with a 300×150
            // image gives round(5486400×150/300) = 2743200.
            long boy = (long)Math.Round((double)en * yukseklik / genislik);
            return metin.Substring(0, boyKonumu + 4) + boy.ToString() + metin.Substring(boySonu, metin.Length - boySonu);
        }
    }

    /// <summary>
    /// Her resmi medya olarak pakete yazar, imlecin bagli oldugu resim
    /// iliskisini yeni medyaya yonlendirir ve gerekirse icerik turunu ekler.
    /// PNG resimlerde boyut tanimi resmin oranina gore duzeltilir.
    /// </summary>
    private static void GrafikEkle(ZipArchive zip, IReadOnlyDictionary<string, byte[]> resimler, SablonSonucu sonuc)
    {
        ZipArchiveEntry? belgeBileseni = zip.GetEntry(uj.wa.B());
        ZipArchiveEntry? belgeBileseniIliskileri = zip.GetEntry(uj.wa.b());
        // If the main part or its relations part is missing, the method returns before writing
        // anything.
        if (belgeBileseni is null || belgeBileseniIliskileri is null) return;
        string xml;
        using (var okuyucu = new StreamReader(belgeBileseni.Open(), Encoding.UTF8))
            xml = okuyucu.ReadToEnd();
        string rels;
        using (var okuyucu = new StreamReader(belgeBileseniIliskileri.Open(), Encoding.UTF8))
            rels = okuyucu.ReadToEnd();

        int sira = 0;
        foreach (KeyValuePair<string, byte[]> pair in resimler)
        {
            string imleciKey = pair.Key;
            byte[] veri = pair.Value;
            // Only the first occurrence of each image's marker is handled.
            int imlecketim = xml.IndexOf(uj.wa.an() + imleciKey + uj.wa.q(), StringComparison.Ordinal);
            // An image whose marker is absent gets a note and is skipped; no media is written for
            // it.
            if (imlecketim < 0) { sonuc.Notlar.Add(OrtakDil.K(uj.wa.aO(), imleciKey)); continue; }

            (int w, int h)? pngBoyutu = BasPng(veri);
            if (pngBoyutu is not null)
            {
                var (pw, ph) = pngBoyutu.Value;
                xml = GrafikBoyutunuKoru(xml, imlecketim, pw, ph);
                // Resizing can change the text length before the marker, so the position is found
                // again.
                imlecketim = xml.IndexOf(uj.wa.an() + imleciKey + uj.wa.q(), StringComparison.Ordinal);
                if (imlecketim < 0) continue;
            }

            int baslik = xml.IndexOf(uj.wa.ao(), imlecketim, StringComparison.Ordinal);
            if (baslik >= 0)
            {
                int baslikTamam = baslik + uj.wa.ao().Length;
                // The old reference value runs from just after the attribute text up to the next
                // quote.
                int deger = xml.IndexOf('"', baslikTamam);
                if (deger >= 0)
                {
                    // sira increases only when a reference is replaced, so the new ids are
                    // numbered 1, 2, 3 with no gaps.
                    sira++;
                    string iceri_gorsel = $"{uj.wa.aP()}{sira}";
                    string medya = uj.wa.ap() + imleciKey + uj.wa.aQ();
                    // An existing media entry with the same name is deleted first, so the archive
                    // keeps one entry per name.
                    zip.GetEntry(uj.wa.aq() + medya)?.Delete();
                    using (Stream akim = zip.CreateEntry(uj.wa.aq() + medya).Open())
                        akim.Write(veri, 0, veri.Length);

                    xml = xml.Substring(0, baslikTamam) + iceri_gorsel + xml.Substring(deger, xml.Length - deger);
                    // Each occurrence of a fixed fragment in the relations text is replaced with a
                    // new relationship built from the id and the media path.
                    rels = rels.Replace(uj.wa.j(), uj.wa.K() + iceri_gorsel + uj.wa.aR() + medya + uj.wa.ar());
                    sonuc.DegisenResim++;
                }
            }
        }

        // Both parts are written back even when no image was replaced, using the same
        // delete-and-create pattern as above.
        belgeBileseni.Delete();
        using (var yazici = new StreamWriter(zip.CreateEntry(uj.wa.B()).Open(), new UTF8Encoding(false)))
            yazici.Write(xml);
        belgeBileseniIliskileri.Delete();
        using (var yaz = new StreamWriter(zip.CreateEntry(uj.wa.b()).Open(), new UTF8Encoding(false)))
            yaz.Write(rels);
        ZipArchiveEntry? icerik = zip.GetEntry(uj.wa.C());
        if (icerik is not null)
        {
            string icerikxml;
            using (var okuyucu = new StreamReader(icerik.Open(), Encoding.UTF8))
                icerikxml = okuyucu.ReadToEnd();
            // The content-types part is changed only when it lacks the needed text, so repeated
            // runs do not add it twice.
            if (!icerikxml.Contains(uj.wa.D()))
            {
                icerikxml = icerikxml.Replace(uj.wa.d(), uj.wa.E());
                icerik.Delete();
                using (var yaz = new StreamWriter(zip.CreateEntry(uj.wa.C()).Open(), new UTF8Encoding(false)))
                    yaz.Write(icerikxml);
            }
        }
    }

    /// <summary>
    /// Metni XML icine yazmak icin ozel karakterlerini kacis bicimine cevirir.
    /// </summary>
    private static string XmlKacis(string metin) => metin.Replace(uj.wa.n(), uj.wa.O()).Replace(uj.wa.o(), uj.wa.P()).Replace(uj.wa.p(), uj.wa.Q());
}
