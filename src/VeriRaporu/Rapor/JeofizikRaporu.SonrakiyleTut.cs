using System.Xml.Linq;
using VeriRaporu.Metin;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Jeofizik ölçü raporu.</summary>
public static partial class JeofizikRaporu {
    /// <summary>
    /// Öğeleri aynı sayfada tutar: paragraflar ve tablo satırlarındaki paragraflar sonrakiyle
    /// birlikte tutulur (w:keepNext), tablonun son satırı ve dizinin son öğesi hariç.
    /// </summary>
    private static IEnumerable<XElement> BagliOlsun(IEnumerable<XElement> ogeler)
    {
        var liste = ogeler.ToList();
        for (int i = 0; i < liste.Count - 1; i++)
        {
            var oge = liste[i];
            if (oge.Name == DocxOgeleri.W + "p")
                SonrakiyleTut(oge);
            else if (oge.Name == DocxOgeleri.W + "tbl")
                foreach (var satir in oge.Elements(DocxOgeleri.W + "tr").Reverse().Skip(1))
                    foreach (var p in satir.Descendants(DocxOgeleri.W + "p"))
                        SonrakiyleTut(p);
        }
        return liste;
    }

    private static void SonrakiyleTut(XElement paragraf)
    {
        var pPr = paragraf.Element(DocxOgeleri.W + "pPr");
        if (pPr == null) { pPr = new XElement(DocxOgeleri.W + "pPr"); paragraf.AddFirst(pPr); }
        if (pPr.Element(DocxOgeleri.W + "keepNext") == null)
        {
            // keepNext follows pStyle in the schema order of pPr.
            var stil = pPr.Element(DocxOgeleri.W + "pStyle");
            if (stil != null) stil.AddAfterSelf(new XElement(DocxOgeleri.W + "keepNext"));
            else pPr.AddFirst(new XElement(DocxOgeleri.W + "keepNext"));
        }
    }
}
