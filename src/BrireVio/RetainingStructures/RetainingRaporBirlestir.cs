/*
 * Merges several Word .docx reports into one package: the first file is copied to the output path,
 * and that copy is then opened as a zip in update mode. Each later source's body elements are
 * deep-copied into the backbone body, after a page-break paragraph and an optional Heading1 title;
 * its sectPr and its contents block are skipped. Each source's image parts are copied under
 * index-prefixed names and registered under fresh ids in the backbone's relationships. The copied
 * r:embed attributes are then remapped through a per-source id map. The relationships,
 * document.xml and content types are held in memory and written back only after every source is
 * processed, and any exception becomes an unsuccessful result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Birden çok istinat duvarı raporunu <b>tek bir .docx</b> içinde toplar — ayrı
/// dosyaların yığılması değil, gövdenin tek belgede ardışık birleştirilmesi.
///
/// Yöntem: ilk raporun paketi omurga alınır; diğer raporların gövdesi (sayfa sonlarıyla) alta eklenir.
/// Görseller için her rapor kendi .rels'inden okunur: gövdedeki <c>r:embed</c> id'leri omurgadakiyle
/// çakışmasın diye <b>yeni id</b> verilip ilişki tablosuna eklenir.
/// Eklenen raporların iç içerik tablosu bloğu (<see cref="RetainingRaporMotoru.IcindekilerBlogu"/>) atlanır.
/// </summary>
public static class RetainingRaporBirlestir
{
    /// <summary>
    /// The W namespace qualifies body elements, R the r:embed attribute, PR the entries of .rels
    /// files and CT the entries of [Content_Types].xml.
    /// </summary>
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";
    private static readonly XNamespace CT = "http://schemas.openxmlformats.org/package/2006/content-types";
    /// <summary>
    /// Only relationships of exactly this Type are carried over, so r:embed values pointing at
    /// other relationship kinds are not remapped.
    /// </summary>
    private const string ResimTipi =
        "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

    /// <summary>
    /// bolumBasliklari is indexed by source position, so entry 0 is never used because the first
    /// source is the backbone.
    /// </summary>
    public static RetainingBirlestirmeSonucu Birlestir(
        IReadOnlyList<string> kaynaklar, string cikisYolu,
        IReadOnlyList<string>? bolumBasliklari = null)
    {
        try
        {
            // An empty list returns a failure before anything is created on disk.
            if (kaynaklar.Count == 0)
                return new RetainingBirlestirmeSonucu(false, "Birleştirilecek belge yok.", string.Empty, 0, 0);

            // GetDirectoryName yields an empty string for a bare file name, so no directory is
            // created in that case.
            string? dizin = Path.GetDirectoryName(cikisYolu);
            if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);

            // Paketi olduğu gibi başlat (ilk rapor); gövde parçaları üzerine eklenir
            QuadeLin.Ortak.OrtakDosyaYaz.Kopyala(kaynaklar[0], cikisYolu, ustuneYaz: true);
            // With a single source the plain copy is the result, and zero images are reported as
            // moved.
            if (kaynaklar.Count == 1)
                return new RetainingBirlestirmeSonucu(true,
                    "Tek belge — birleştirme gerekmedi.", cikisYolu, 1, 0);

            int tasinan = 0;
            using var zip = ZipFile.Open(cikisYolu, ZipArchiveMode.Update);
            XDocument anaBelge = BelgeyiOku(zip, out ZipArchiveEntry anaGirdi);
            var anaGovde = anaBelge.Root?.Element(W + "body")
                           ?? throw new InvalidDataException("Temel belgede w:body yok.");
            // When the backbone has no rels entry, RelsOku returns an empty Relationships root and
            // relsGirdi is null, so Yaz later creates the entry without deleting anything.
            XDocument anaRels = RelsOku(zip, out ZipArchiveEntry relsGirdi);

            // sira always equals i and keeps media names distinct across sources: image1.png from
            // the second source becomes media/birlesik1_image1.png.
            int sira = 0;
            for (int i = 1; i < kaynaklar.Count; i++)
            {
                sira++;
                using var kaynak = ZipFile.OpenRead(kaynaklar[i]);
                // A source without w:body is skipped entirely, but its sira value is still
                // consumed.
                var ekGovde = BelgeyiOku(kaynak, out _).Root?.Element(W + "body");
                if (ekGovde == null) continue;

                // Bu kaynağın görsel id'leri → omurgadaki yeni id'ler
                var idHaritasi = new Dictionary<string, string>(StringComparer.Ordinal);
                XDocument ekRels = RelsOku(kaynak, out _);
                foreach (XElement iliski in ekRels.Root?.Elements(PR + "Relationship")
                                            ?? Enumerable.Empty<XElement>())
                {
                    if ((string?)iliski.Attribute("Type") != ResimTipi) continue;
                    string? eskiId = (string?)iliski.Attribute("Id");
                    string? hedef = (string?)iliski.Attribute("Target");
                    if (eskiId == null || hedef == null) continue;

                    // Targets are resolved under word/, with any leading slash dropped, so both
                    // "media/image1.png" and "/media/image1.png" map to "word/media/image1.png"; a
                    // missing part leaves its id unmapped.
                    string parcaYolu = "word/" + hedef.TrimStart('/');
                    ZipArchiveEntry? girdi = kaynak.GetEntry(parcaYolu);
                    if (girdi == null) continue;

                    // Çakışmasın diye kaynağın sırasını taşıyan yeni adla işlenir
                    string yeniAd = $"media/birlesik{sira}_{Path.GetFileName(hedef)}";
                    using (Stream from = girdi.Open())
                    using (Stream to = zip.CreateEntry("word/" + yeniAd,
                                                       CompressionLevel.Optimal).Open())
                        from.CopyTo(to);

                    // YeniRelId rescans anaRels, which already holds the ids added earlier, so
                    // consecutive calls return distinct ids.
                    string yeniId = YeniRelId(anaRels);
                    anaRels.Root!.Add(new XElement(PR + "Relationship",
                        new XAttribute("Id", yeniId),
                        new XAttribute("Type", ResimTipi),
                        new XAttribute("Target", yeniAd)));
                    idHaritasi[eskiId] = yeniId;
                    // Counts copied image parts, not the number of references to them in the body.
                    tasinan++;
                }

                // Sayfa sonu + bu rapora özel başlık
                anaGovde.Add(SayfaSonu());
                // Kaynağın kendi iç içerik tablosu atlanır
                HashSet<XElement> ick = new(RetainingRaporMotoru.IcindekilerBlogu(ekGovde));
                // A missing, blank or whitespace-only title adds no heading paragraph; the page
                // break is added either way.
                string? baslik = bolumBasliklari != null && i < bolumBasliklari.Count
                    ? bolumBasliklari[i] : null;
                if (!string.IsNullOrWhiteSpace(baslik)) anaGovde.Add(BolumBasligi(baslik));
                foreach (XElement ogeEskov in ekGovde.Elements())
                {
                    // Appended sources lose their own section properties, so the backbone's sectPr
                    // governs the merged page layout.
                    if (ogeEskov.Name == W + "sectPr" || ick.Contains(ogeEskov)) continue;
                    // Copying leaves the source tree untouched, and the remapping below edits only
                    // the copy.
                    var oge = new XElement(ogeEskov);
                    // Görsel referanslarını eşle
                    foreach (XElement refOge in oge.Descendants()
                                                  .Where(x => x.Attribute(R + "embed") != null))
                    {
                        var eski = (string?)refOge.Attribute(R + "embed");
                        // Ids absent from the map keep their original value.
                        if (eski != null && idHaritasi.TryGetValue(eski, out string? yeni))
                            refOge.SetAttributeValue(R + "embed", yeni);
                    }
                    anaGovde.Add(oge);
                }
            }

            // Runs once on the complete merged document, after every body has been appended.
            RetainingRaporMotoru.SeqOnbellegi(anaBelge);

            // The backbone's sectPr was the last child of its body, but appended content now
            // follows it, so it is moved back to the end; the NextNode check leaves it alone when
            // nothing was appended.
            XElement? ekSonSectPr = anaGovde.Elements(W + "sectPr").FirstOrDefault();
            if (ekSonSectPr != null && ekSonSectPr.NextNode != null)
            {
                ekSonSectPr.Remove();
                anaGovde.Add(ekSonSectPr);
            }

            PngIcerikTipiEkle(zip);

            // Değişiklikleri pakete işle
            Yaz(zip, relsGirdi, "word/_rels/document.xml.rels", anaRels);
            Yaz(zip, anaGirdi, "word/document.xml", anaBelge);

            // The first document is the backbone (the combined report's cover); the wall reports
            // are the ones appended to it.
            return new RetainingBirlestirmeSonucu(true,
                $"{kaynaklar.Count - 1} duvar raporu tek belgede birleştirildi.\n" +
                $"Taşınan görsel: {tasinan}\n\n{cikisYolu}",
                cikisYolu, kaynaklar.Count, tasinan);
        }
        catch (Exception ex)
        {
            // Any failure, including invalid package data, is reported in the message text rather
            // than thrown.
            return new RetainingBirlestirmeSonucu(false,
                "Raporlar birleştirilemedi.\n\n" + ex.Message, string.Empty, 0, 0);
        }
    }

    private static XElement BolumBasligi(string metin) =>
        new XElement(W + "p",
            new XElement(W + "pPr",
                new XElement(W + "pStyle", new XAttribute(W + "val", "Heading1"))),
            new XElement(W + "r",
                new XElement(W + "t",
                    new XAttribute(XNamespace.Xml + "space", "preserve"), metin)));

    private static XElement SayfaSonu() =>
        new XElement(W + "p",
            new XElement(W + "r",
                new XElement(W + "br", new XAttribute(W + "type", "page"))));

    /// <summary>
    /// PreserveWhitespace keeps the spacing inside text runs exactly as it was loaded.
    /// </summary>
    private static XDocument BelgeyiOku(ZipArchive zip, out ZipArchiveEntry girdi)
    {
        girdi = zip.GetEntry("word/document.xml")
                ?? throw new InvalidDataException("word/document.xml bulunamadı — geçerli bir .docx değil.");
        using Stream s = girdi.Open();
        return XDocument.Load(s, LoadOptions.PreserveWhitespace);
    }

    private static XDocument RelsOku(ZipArchive zip, out ZipArchiveEntry girdi)
    {
        girdi = zip.GetEntry("word/_rels/document.xml.rels");
        if (girdi == null)
            return new XDocument(new XElement(PR + "Relationships"));
        using Stream s = girdi.Open();
        return XDocument.Load(s);
    }

    /// <summary>
    /// Returns "rIdBir" plus the smallest positive number not yet used; with rIdBir1 and rIdBir2
    /// taken, this yields rIdBir3.
    /// </summary>
    private static string YeniRelId(XDocument rels)
    {
        int sayac = 1;
        var kullanilan = rels.Root?.Elements(PR + "Relationship")
                              .Select(x => (string?)x.Attribute("Id"))
                              .Where(x => x != null)
                              .ToHashSet(StringComparer.Ordinal)
                         ?? new HashSet<string>();
        while (kullanilan.Contains("rIdBir" + sayac)) sayac++;
        return "rIdBir" + sayac;
    }

    private static void Yaz(ZipArchive zip, ZipArchiveEntry? eski, string yol, XDocument belge)
    {
        // A null eski means the part did not exist, so only a new entry is created.
        eski?.Delete();
        using Stream s = zip.CreateEntry(yol, CompressionLevel.Optimal).Open();
        belge.Save(s, SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// PNG içerik tipi yoksa ekler — aksi halde eklenen görseller görünmez.
    /// </summary>
    private static void PngIcerikTipiEkle(ZipArchive zip)
    {
        ZipArchiveEntry? girdi = zip.GetEntry("[Content_Types].xml");
        // A package without a content types part is left unchanged.
        if (girdi == null) return;
        XDocument belge;
        using (Stream s = girdi.Open()) belge = XDocument.Load(s);
        XElement? kok = belge.Root;
        if (kok == null) return;
        // The check is case-insensitive, so an existing "PNG" default also counts and nothing is
        // added.
        if (kok.Elements(CT + "Default").Any(e => string.Equals(
                (string?)e.Attribute("Extension"), "png", StringComparison.OrdinalIgnoreCase)))
            return;
        // The png default is added whenever it is missing, whatever formats the copied images
        // actually have.
        kok.AddFirst(new XElement(CT + "Default",
            new XAttribute("Extension", "png"),
            new XAttribute("ContentType", "image/png")));
        Yaz(zip, girdi, "[Content_Types].xml", belge);
    }
}

/// <summary>Birleştirme sonucu.</summary>
public sealed record RetainingBirlestirmeSonucu(
    bool Basarili,
    string Mesaj,
    string DosyaYolu,
    int BirlesenBelge,
    int TasinanGorsel);
