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
}

/// <summary>Word belgesinin bütünlük işleri.</summary>
internal static class DocxButunluk
{
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// word/settings.xml'e w:updateFields="true" yazar; Word açılışta SEQ, TOC, PAGE alanlarını
    /// yeniler. settings.xml yoksa oluşturulur (içerik türü ve ilişkisiyle).
    /// </summary>
    internal static void AlanlariAcilistaGuncelle(string yol)
    {
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
        var girdi = zip.GetEntry("word/settings.xml");
        XDocument ayar;
        if (girdi == null)
        {
            ayar = new XDocument(new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName)));
            IliskiVeTurEkle(zip);
        }
        else using (var s = girdi.Open()) ayar = XDocument.Load(s);
        var root = ayar.Root!;
        var mevcut = root.Element(W + "updateFields");
        if (mevcut != null) mevcut.SetAttributeValue(W + "val", "true");
        else root.AddFirst(new XElement(W + "updateFields", new XAttribute(W + "val", "true")));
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
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
        var girdi = zip.GetEntry("word/document.xml");
        if (girdi == null) return;
        XDocument doc;
        using (var s = girdi.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
        bool degisti = false;
        foreach (var tbl in doc.Descendants(W + "tbl").Where(t => !t.Elements(W + "tr").Any()).ToList())
        {
            tbl.Remove();
            degisti = true;
        }
        foreach (var tc in doc.Descendants(W + "tc").Where(c => !c.Elements(W + "p").Any()).ToList())
        {
            tc.Add(new XElement(W + "p"));
            degisti = true;
        }
        if (!degisti) return;
        girdi.Delete();
        using var yaz = zip.CreateEntry("word/document.xml").Open();
        doc.Save(yaz, SaveOptions.DisableFormatting);
    }

    private static void IliskiVeTurEkle(ZipArchive zip)
    {
        XNamespace pr = "http://schemas.openxmlformats.org/package/2006/relationships";
        XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
        var rels = zip.GetEntry("word/_rels/document.xml.rels");
        if (rels != null)
        {
            XDocument d;
            using (var s = rels.Open()) d = XDocument.Load(s);
            if (!d.Root!.Elements(pr + "Relationship").Any(r => ((string?)r.Attribute("Target") ?? "").EndsWith("settings.xml", StringComparison.OrdinalIgnoreCase)))
            {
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
