/*
 * Walks a RaporBolumu's blocks in order and writes each to a DocxWriter; Kaydet creates a writer
 * titled with the section heading, fills it through Ekle and saves it to the given path.
 */
namespace QuadeLin.Korelasyon.Ui;

/// <summary>
/// Korelasyon rapor bölümünü Word (DOCX) belgesine yazar.
/// </summary>
public static class KorelasyonDocx
{
    /// <summary>Bir raporu <paramref name="w"/>'ye blok blok ekler.</summary>
    public static void Ekle(Renvefen.Core.Uygulama.DocxWriter w, RaporBolumu bolum)
    {
        foreach (var b in bolum.Bloklar)
        {
            switch (b.Tur)
            {
                case BlokTuru.Baslik:
                    w.Heading(b.Metin, b.Duzey);
                    break;
                case BlokTuru.Tablo:
                    // Tables with no rows and paragraphs with blank text are skipped, so empty
                    // blocks add nothing to the document.
                    if (b.Satirlar.Count > 0)
                        w.Table(b.Satirlar, b.Genislik, true, 10);
                    break;
                default:
                    if (!string.IsNullOrWhiteSpace(b.Metin))
                        w.Paragraph(b.Metin, Renvefen.Core.Uygulama.DocxAlign.Justify, false, false, 11, App.Text.TextTable.Text018(), 120);
                    break;
            }
        }
    }

    public static void Kaydet(string yol, RaporBolumu bolum)
    {
        var w = new Renvefen.Core.Uygulama.DocxWriter { Title = bolum.Baslik };
        Ekle(w, bolum);
        w.Save(yol);
    }
}
