using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// Doldurulmuş CPT raporunun son işlemi: şablonun sondaj bölgesi işaretleri
/// (<see cref="CptSablon.SondajBas"/>, <see cref="CptSablon.SondajSon"/>) çoğaltma yapılmadığında
/// belgede kalır; işaretin bulunduğu paragraf belgeden çıkarılır.
/// </summary>
public static class CptRaporSonIsleme
{
    private const string Govde = "word/document.xml";

    /// <summary>Çıkarılan işaret paragrafı sayısını döndürür; belge gövdesi yoksa 0.</summary>
    public static int Uygula(string docxYolu)
    {
        using var arsiv = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
        var girdi = arsiv.GetEntry(Govde);
        if (girdi == null) return 0;
        string xml;
        using (var okuyucu = new StreamReader(girdi.Open(), Encoding.UTF8)) xml = okuyucu.ReadToEnd();

        int adet = 0;
        // A paragraph is <w:p> or <w:p …> up to its </w:p>; nested paragraphs do not occur in a body.
        string yeni = Regex.Replace(xml, @"<w:p(?:\s[^>]*)?>(?:(?!</w:p>).)*?</w:p>", m =>
        {
            string metin = Regex.Replace(m.Value, "<[^>]+>", string.Empty);
            if (metin.Contains(CptSablon.SondajBas) || metin.Contains(CptSablon.SondajSon)) { adet++; return string.Empty; }
            return m.Value;
        }, RegexOptions.Singleline);
        if (adet == 0) return 0;

        girdi.Delete();
        using var yazici = new StreamWriter(arsiv.CreateEntry(Govde).Open(), new UTF8Encoding(false));
        yazici.Write(yeni);
        return adet;
    }
}
