/*
 * Turns analysis flags and values into report sentences, and edits finished .docx packages in
 * place. OrtakDil.Sec is given a Turkish and an English wording; OrtakDil.K is given a Turkish
 * format string and its arguments. Numbers in sentences go through F, so they all share one
 * format. DocxButunluk opens the .docx as a zip archive. It reads an XML part, changes it in
 * memory, deletes the old entry and writes a new one with the same name. Setting updateFields may
 * also have to add the settings part's relationship and content-type override.
 */
using QuadeLin.Ortak;
using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>Geoteknik rapor kuralları.</summary>
internal static class GrRaporKurallari
{
    /// <summary>Projedeki herhangi bir sondajda kaya adlı (dolgu olmayan) tabaka varsa true.</summary>
    internal static bool ProfildeKayaVar(ProjectData project) =>
        project?.Boreholes?.Any(b => b.Layers?.Any(SikisabilirKalinlik.KayaAdli) == true) == true;

    /// <summary>
    /// Up to two decimals, no trailing zeros, Turkish culture so the separator is a comma: 4.50m
    /// gives "4,5", 3m gives "3", 2.456m gives "2,46".
    /// </summary>
    private static string F(decimal d) => d.ToString("0.##", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Rapor üretimi öncesi önkontrol: sondaj yoksa hata, iyileştirme gerekiyorsa uyarı.</summary>
    internal static QuadeLin.Cizim.RaporOnKontrol OnKontrol(ProjectData project, string sablonAdi, bool iyilestirmeGerekli)
    {
        // Each check adds its item on its own, so a project with no boreholes that also needs
        // improvement gets both an error and a warning.
        var k = new QuadeLin.Cizim.RaporOnKontrol();
        // A null project or a null borehole list makes the chain yield null, which is not true, so
        // it counts as having no boreholes.
        if (project?.Boreholes?.Any() != true)
            k.Hata(sablonAdi, OrtakDil.Sec("Projede sondaj yok.", "The project has no boreholes."), OrtakDil.Sec("Sondaj", "Borehole"));
        if (iyilestirmeGerekli)
            k.Uyari(sablonAdi, OrtakDil.Sec("Zemin iyileştirmesi gerekiyor; iyileştirme bölümünü kontrol edin.", "Ground improvement is required; check the improvement section."));
        return k;
    }

    /// <summary>Sıvılaşma, taşıma gücü ve oturma sorunlarının virgüllü özeti; sorun yoksa boş.</summary>
    internal static string SorunOzeti(bool sivilasma, bool tasimaYetersiz, bool oturmaAsildi) =>
        string.Join(", ", new[]
        {
            sivilasma ? OrtakDil.Sec("sıvılaşma", "liquefaction") : null,
            tasimaYetersiz ? OrtakDil.Sec("yetersiz taşıma gücü", "insufficient bearing capacity") : null,
            oturmaAsildi ? OrtakDil.Sec("sınırı aşan oturma", "settlement above the limit") : null
        }.Where(x => x != null));

    /// <summary>
    /// Which sentence is chosen rests on gerekli alone; sorunOzeti (usually from SorunOzeti) and
    /// yontem are only placed into the slots.
    /// </summary>
    internal static string IyilestirmeCumlesi(string sorunOzeti, bool gerekli, string yontem) => gerekli
        ? OrtakDil.K("Zeminde {0} beklendiğinden zemin iyileştirmesi gereklidir (önerilen yöntem: {1}).", sorunOzeti, yontem)
        : OrtakDil.Sec("Zemin iyileştirmesine gerek görülmemiştir.", "No ground improvement is required.");

    /// <summary>
    /// A piled foundation wins over the improvement flag. When neither holds, the result is an
    /// empty string so the caller can leave the sentence out.
    /// </summary>
    internal static string DerinTemelCumlesi(bool kazikli, bool iyilestirmeGerekli) => kazikli
        ? OrtakDil.Sec("Yapı kazıklı (derin) temel üzerine oturtulacaktır.", "The structure will rest on a piled (deep) foundation.")
        : iyilestirmeGerekli
            ? OrtakDil.Sec("Derin temel, zemin iyileştirmesine seçenek olarak değerlendirilebilir.", "A deep foundation may be considered as an alternative to ground improvement.")
            : string.Empty;

    /// <summary>Yatay yük girilmemişse null (değerlendirilmedi); yoksa iki yönde yük ≤ direnç.</summary>
    internal static bool? KaymaYeterli(SlidingSettings kayma, decimal direncX, decimal direncY) =>
        kayma == null || (kayma.HorizontalLoadX <= 0m && kayma.HorizontalLoadY <= 0m)
            ? null
            : kayma.HorizontalLoadX <= direncX && kayma.HorizontalLoadY <= direncY;

    /// <summary>
    /// yeterli is expected from KaymaYeterli: null means no horizontal load was given. The
    /// per-direction flags are read only in the false case to name the failing direction.
    /// </summary>
    internal static string KaymaSonucCumlesi(bool? yeterli, bool xYeterli, bool yYeterli) => yeterli switch
    {
        null => OrtakDil.Sec("Kayma tahkiki yapılmamıştır.", "No sliding check was made."),
        true => OrtakDil.Sec("Temel her iki yönde kaymaya karşı güvenlidir.", "The foundation is safe against sliding in both directions."),
        false => OrtakDil.K("Temel kaymaya karşı güvenli değildir (X: {0}, Y: {1}).",
            xYeterli ? OrtakDil.Sec("yeterli", "sufficient") : OrtakDil.Sec("yetersiz", "insufficient"),
            yYeterli ? OrtakDil.Sec("yeterli", "sufficient") : OrtakDil.Sec("yetersiz", "insufficient"))
    };

    /// <summary>
    /// The order of checks matters. Without a capacity result the other flags are ignored. A
    /// sliding result of null (not checked) does not count as a failure here; only an explicit
    /// false does.
    /// </summary>
    internal static string TemelSistemiCumlesi(bool kapasiteVar, bool tasimaYetersiz, bool oturmaAsildi, bool sivilasma, bool? kaymaYeterli, string iyilestirme)
    {
        if (!kapasiteVar) return OrtakDil.Sec("Taşıma gücü hesaplanmadığından temel sistemi değerlendirilmemiştir.", "The foundation system was not assessed because bearing capacity was not calculated.");
        // Any one problem is enough: for example, bearing is fine but settlement is exceeded, and
        // the improvement text is appended.
        if (tasimaYetersiz || oturmaAsildi || sivilasma || kaymaYeterli == false)
            return OrtakDil.K("Seçilen temel sistemi tek başına yeterli değildir; {0} ile birlikte uygulanmalıdır.", iyilestirme);
        return OrtakDil.Sec("Seçilen temel sistemi yeterlidir.", "The selected foundation system is sufficient.");
    }

    /// <summary>Yük hesapta kullanılıyorsa değeri, kullanılmıyorsa "—".</summary>
    internal static string YukDegeri(decimal deger, bool kullaniliyor) => kullaniliyor ? F(deger) : "—";

    /// <summary>
    /// A limit of zero or below means no limit is defined. A total equal to the limit counts as
    /// below it: 2.5 cm against 2.5 cm gives the "altındadır" sentence.
    /// </summary>
    internal static string ToplamOturmaDegerlendirmesi(decimal toplamCm, decimal sinirCm) => sinirCm <= 0m
        ? OrtakDil.Sec("Oturma sınırı tanımlanmamıştır.", "No settlement limit is defined.")
        : toplamCm <= sinirCm
            ? OrtakDil.K("Toplam oturma {0} cm, sınır değer {1} cm'nin altındadır.", F(toplamCm), F(sinirCm))
            : OrtakDil.K("Toplam oturma {0} cm, sınır değer {1} cm'yi aşmaktadır.", F(toplamCm), F(sinirCm));

    /// <summary>
    /// Unlike the total settlement case, a settlement of zero or below also counts as not assessed,
    /// not just a missing limit.
    /// </summary>
    internal static string PresiyometreOturmaDegerlendirmesi(decimal oturmaCm, decimal sinirCm) => sinirCm <= 0m || oturmaCm <= 0m
        ? OrtakDil.Sec("Presiyometre oturması değerlendirilmemiştir.", "The pressuremeter settlement was not assessed.")
        : oturmaCm <= sinirCm
            ? OrtakDil.K("Presiyometre oturması {0} cm, sınır değer {1} cm'nin altındadır.", F(oturmaCm), F(sinirCm))
            : OrtakDil.K("Presiyometre oturması {0} cm, sınır değer {1} cm'yi aşmaktadır.", F(oturmaCm), F(sinirCm));

    /// <summary>
    /// InterfaceFriction is printed through F: 0.67 gives "(tan δ = 0,67)".
    /// </summary>
    internal static string KaymaArayuzu(SlidingSettings kayma) => OrtakDil.K("{0} (tan δ = {1})", kayma.InterfaceCondition, F(kayma.InterfaceFriction));

    /// <summary>
    /// Depths are measured downward from the surface, so a smaller water depth lies higher. Water
    /// at 1.5 m with a base at 2 m is reported as above the base, and equal depths also count as
    /// above.
    /// </summary>
    internal static string KaymaSuDurumu(bool suYok, decimal suDerinligi, decimal temelDerinligi) =>
        suYok ? OrtakDil.Sec("Yeraltı suyuna rastlanmamıştır.", "No groundwater was encountered.")
        : suDerinligi <= temelDerinligi
            ? OrtakDil.K("Yeraltı suyu {0} m'de, temel tabanının ({1} m) üstündedir.", F(suDerinligi), F(temelDerinligi))
            : OrtakDil.K("Yeraltı suyu {0} m'de, temel tabanının ({1} m) altındadır.", F(suDerinligi), F(temelDerinligi));

    /// <summary>
    /// Drained uses Coulomb friction; anything else is reported as undrained, governed by Cu.
    /// </summary>
    internal static string KaymaDrenaj(SlidingSettings kayma) => kayma.Drained
        ? OrtakDil.Sec("Drenajlı (Coulomb sürtünmesi)", "Drained (Coulomb friction)")
        : OrtakDil.Sec("Drenajsız (Cu)", "Undrained (Cu)");

    /// <summary>
    /// A basement count of zero or below gives the no-basement sentence.
    /// </summary>
    internal static string RijitBodrum(BuildingInfo yapi) => yapi.BasementCount > 0
        ? OrtakDil.K("{0} katlı bodrum rijit kutu olarak çalışır.", yapi.BasementCount)
        : OrtakDil.Sec("Bodrum kat yoktur.", "There is no basement.");

    /// <summary>
    /// Only suYok and suDerinligi choose and fill the sentence.
    /// </summary>
    internal static string DigerHususlarCumlesi(ProjectData project, bool suYok, decimal suDerinligi) => suYok
        ? OrtakDil.Sec("Sondajlarda yeraltı suyuna rastlanmamıştır; mevsimsel değişimler göz önünde tutulmalıdır.", "No groundwater was found in the boreholes; seasonal changes should be borne in mind.")
        : OrtakDil.K("Yeraltı suyu {0} m derinlikte ölçülmüştür; kazı ve temel imalatında drenaj sağlanmalıdır.", F(suDerinligi));

    /// <summary>
    /// Improvement, when needed, must come first; otherwise works start after the foundation base
    /// is inspected.
    /// </summary>
    internal static string ImalatCumlesi(ProjectData project, bool iyilestirmeGerekli) => iyilestirmeGerekli
        ? OrtakDil.Sec("Temel imalatına zemin iyileştirmesi tamamlandıktan sonra başlanmalıdır.", "Foundation works should start after the ground improvement is completed.")
        : OrtakDil.Sec("Temel imalatı, temel tabanı kontrol edildikten sonra yapılmalıdır.", "Foundation works should be done after the foundation base is inspected.");

    internal static string KaziCumlesi(decimal temelDerinligi) =>
        OrtakDil.K("Temel kazısı {0} m derinliğe kadar yapılacaktır.", F(temelDerinligi));

    /// <summary>Şablona yazılan değerlerden boş kalanların notları.</summary>
    internal static IReadOnlyList<string> CaprazDenetim(IReadOnlyDictionary<string, string> degerler) =>
        degerler.Where(d => string.IsNullOrWhiteSpace(d.Value))
            .Select(d => OrtakDil.K("{0} alanı boş.", d.Key)).ToList();

    /// <summary>Şablon adı mevcut yapı şablonunu gösteriyorsa true.</summary>
    internal static bool MevcutYapiSablonu(string sablonAdi) =>
        (sablonAdi ?? string.Empty).IndexOf("MevcutYapi", StringComparison.OrdinalIgnoreCase) >= 0;

    /// <summary>
    /// When both flags are set, the combined sentence is chosen. Otherwise the short-term flag
    /// alone decides between the short-term and the long-term sentence.
    /// </summary>
    internal static string KaldirmaDegerlendirmesi(bool kisaDonemYetersiz, bool uzunDonemYetersiz) =>
        kisaDonemYetersiz && uzunDonemYetersiz
            ? OrtakDil.Sec("Hidrostatik kaldırmaya karşı kısa ve uzun dönem güvenliği yetersizdir.", "Short- and long-term safety against hydrostatic uplift is insufficient.")
            : kisaDonemYetersiz
                ? OrtakDil.Sec("Hidrostatik kaldırmaya karşı kısa dönem güvenliği yetersizdir.", "Short-term safety against hydrostatic uplift is insufficient.")
                : OrtakDil.Sec("Hidrostatik kaldırmaya karşı uzun dönem güvenliği yetersizdir.", "Long-term safety against hydrostatic uplift is insufficient.");

    /// <summary>
    /// Zones with a net limit pressure of zero or below give an empty string, so the caller can
    /// skip them.
    /// </summary>
    internal static string PmtZonCumlesi(int zon, decimal pln) =>
        pln > 0 ? OrtakDil.K("{0}. zonda net limit basınç Pl* = {1} t/m²'dir.", zon, F(pln)) : string.Empty;

    /// <summary>Ple* hesaptaki gibi yalnız değeri olan zonların geometrik ortalamasıdır: iki zonda √, üçte ∛, tek zonda kendisi.</summary>
    internal static string PmtEsdegerCumlesi(decimal pln1, decimal pln2, decimal pln3, decimal esdeger)
    {
        // Only positive zone values take part. They are already formatted, so the formula shows
        // the same rounding as the text.
        var zonlar = new[] { pln1, pln2, pln3 }.Where(p => p > 0).Select(F).ToList();
        // The root sign depends on how many zones remain. Values 12 and 18 give "√(12·18) = ",
        // three values give "∛(…) = ", and a single zone gives no formula. The value after the
        // formula is the esdeger passed in, not computed here.
        string ifade = zonlar.Count < 2 ? string.Empty : (zonlar.Count == 2 ? "√(" : "∛(") + string.Join("·", zonlar) + ") = ";
        return OrtakDil.K("Eşdeğer net limit basınç Ple* = {0}{1} t/m²'dir.", ifade, F(esdeger));
    }
}

/// <summary>Word belgesinin bütünlük işleri.</summary>
internal static class DocxButunluk
{
    /// <summary>
    /// The WordprocessingML main namespace. The elements the code reads and writes (settings,
    /// updateFields, tbl, tr, tc, p) are looked up in it.
    /// </summary>
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// word/settings.xml'e w:updateFields="true" yazar; Word açılışta SEQ, TOC, PAGE alanlarını
    /// yeniler. settings.xml yoksa oluşturulur (içerik türü ve ilişkisiyle).
    /// </summary>
    internal static void AlanlariAcilistaGuncelle(string yol)
    {
        // Update mode lets entries be read, deleted and created in one archive. The changes are
        // written when the archive is disposed at the end of the method.
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
        var girdi = zip.GetEntry("word/settings.xml");
        XDocument ayar;
        // A package without settings.xml gets a fresh settings root with the w prefix declared. It
        // also gets a relationship and a content-type override, because without them the new part
        // is not linked into the package.
        if (girdi == null)
        {
            ayar = new XDocument(new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName)));
            IliskiVeTurEkle(zip);
        }
        else using (var s = girdi.Open()) ayar = XDocument.Load(s);
        // The loaded document is expected to have a root element; a file with none fails here.
        var root = ayar.Root!;
        var mevcut = root.Element(W + "updateFields");
        // If updateFields already exists, it is forced to true; otherwise it is inserted as the
        // first child of settings.
        if (mevcut != null) mevcut.SetAttributeValue(W + "val", "true");
        else root.AddFirst(new XElement(W + "updateFields", new XAttribute(W + "val", "true")));
        // The old entry is removed before a new one with the same name is created, so the archive
        // doesn't hold two settings.xml entries. ayar is already fully in memory, and girdi is
        // null for a newly created part.
        girdi?.Delete();
        using var yaz = zip.CreateEntry("word/settings.xml").Open();
        ayar.Save(yaz, SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Word'ün açamayacağı yapıları onarır: paragrafsız tablo hücresine boş paragraf eklenir,
    /// satırsız tablo silinir. Bir şey değiştiyse belge yeniden yazılır.
    /// </summary>
    internal static void Onar(string yol)
    {
        // The whole package is opened for update here. If it has no word/document.xml, the method
        // returns without changes.
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
        var girdi = zip.GetEntry("word/document.xml");
        if (girdi == null) return;
        XDocument doc;
        // Whitespace is preserved so that spaces inside text runs survive the rewrite.
        using (var s = girdi.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
        bool degisti = false;
        // ToList takes the matches before any removal, because changing the tree while Descendants
        // is still enumerating would break the loop. Tables are removed before cells are padded.
        foreach (var tbl in doc.Descendants(W + "tbl").Where(t => !t.Elements(W + "tr").Any()).ToList())
        {
            tbl.Remove();
            degisti = true;
        }
        // A cell with no direct w:p child gets one empty paragraph.
        foreach (var tc in doc.Descendants(W + "tc").Where(c => !c.Elements(W + "p").Any()).ToList())
        {
            tc.Add(new XElement(W + "p"));
            degisti = true;
        }
        // When nothing was repaired, the package is left as it was and no entries are rewritten.
        if (!degisti) return;
        girdi.Delete();
        using var yaz = zip.CreateEntry("word/document.xml").Open();
        doc.Save(yaz, SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Each of the two parts is rewritten only when an entry is actually added. A package that
    /// lacks either part has that part skipped.
    /// </summary>
    private static void IliskiVeTurEkle(ZipArchive zip)
    {
        XNamespace pr = "http://schemas.openxmlformats.org/package/2006/relationships";
        XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
        var rels = zip.GetEntry("word/_rels/document.xml.rels");
        if (rels != null)
        {
            XDocument d;
            using (var s = rels.Open()) d = XDocument.Load(s);
            // The settings relationship counts as present when any Target ends with settings.xml,
            // whatever its Id or Type.
            if (!d.Root!.Elements(pr + "Relationship").Any(r => ((string?)r.Attribute("Target") ?? "").EndsWith("settings.xml", StringComparison.OrdinalIgnoreCase)))
            {
                // The new Id starts at the relationship count plus one and moves up past any taken
                // Id. With rId1–rId3 it becomes rId4; if rId4 is already used elsewhere, it
                // becomes rId5.
                int n = d.Root.Elements(pr + "Relationship").Count() + 1;
                while (d.Root.Elements(pr + "Relationship").Any(r => (string?)r.Attribute("Id") == "rId" + n)) n++;
                d.Root.Add(new XElement(pr + "Relationship", new XAttribute("Id", "rId" + n),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings"),
                    new XAttribute("Target", "settings.xml")));
                rels.Delete();
                using var w = zip.CreateEntry("word/_rels/document.xml.rels").Open();
                d.Save(w, SaveOptions.DisableFormatting);
            }
        }
        var types = zip.GetEntry("[Content_Types].xml");
        if (types != null)
        {
            XDocument d;
            using (var s = types.Open()) d = XDocument.Load(s);
            // The override is matched by its exact PartName; an existing override for
            // /word/settings.xml is left as it is.
            if (!d.Root!.Elements(ct + "Override").Any(o => (string?)o.Attribute("PartName") == "/word/settings.xml"))
            {
                d.Root.Add(new XElement(ct + "Override", new XAttribute("PartName", "/word/settings.xml"),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml")));
                types.Delete();
                using var w = zip.CreateEntry("[Content_Types].xml").Open();
                d.Save(w, SaveOptions.DisableFormatting);
            }
        }
    }
}
