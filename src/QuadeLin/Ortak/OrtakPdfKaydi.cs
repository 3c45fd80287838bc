using System;
using System.IO;
using System.Windows.Forms;

namespace QuadeLin.Ortak;

/// <summary>
/// Word raporu kaydeden modüllerin ortak PDF kaydı: kayıt iletişim kutusuna PDF seçeneği ekler,
/// PDF istendiyse önce docx yazılır, ardından PDF'e dönüştürülür.
/// </summary>
internal static class OrtakPdfKaydi
{
    /// <summary>Modulun kendi filtresine eklenen "PDF (*.pdf)" ogesi.</summary>
    public static string Filtre(string wordFiltresi) => OrtakDil.Metin(wordFiltresi) + "|PDF (*.pdf)|*.pdf";

    /// <summary>Dosya adı pdf ise ya da filtrede son öğe olan PDF seçildiyse PDF istenmiştir.</summary>
    public static bool PdfIstendi(SaveFileDialog d)
    {
        // A file name ending in .pdf counts as a PDF request whatever filter item is selected.
        if (OrtakPdf.PdfMi(d.FileName)) return true;
        string[] p = (d.Filter ?? "").Split('|');
        // FilterIndex is 1-based, so this matches only when the PDF pair is last. For example,
        // "Word|*.docx|PDF (*.pdf)|*.pdf" splits into 4 parts, and 4 / 2 = 2 is the PDF item.
        return p.Length >= 2 && p[p.Length - 1].Trim().Equals("*.pdf", StringComparison.OrdinalIgnoreCase)
            && d.FilterIndex == p.Length / 2;
    }

    /// <summary>PDF istendiyse Word raporunun yazılacağı docx yolu, değilse seçilen yol.</summary>
    public static string DocxYolu(SaveFileDialog d)
        => PdfIstendi(d) ? Path.ChangeExtension(d.FileName, ".docx") : d.FileName;

    /// <summary>
    /// Docx yazımının ardından PDF istendiyse dönüştürür ve ana çıktı olarak PDF yolunu döndürür;
    /// aksi halde seçilen yol aynen döner.
    /// </summary>
    public static string Tamamla(IWin32Window sahip, SaveFileDialog d)
    {
        if (!PdfIstendi(d)) return d.FileName;
        // The docx and PDF share the chosen base name. Choosing "rapor.pdf" writes "rapor.docx"
        // and then "rapor.pdf" beside it.
        return Cevir(sahip, DocxYolu(d), Path.ChangeExtension(d.FileName, ".pdf"));
    }

    /// <summary>
    /// Docx dosyasını PDF'e dönüştürür. Başarılıysa PDF yolunu, değilse kullanıcıyı uyarıp docx yolunu döndürür.
    /// </summary>
    public static string Cevir(IWin32Window sahip, string docxYolu, string pdfYolu)
    {
        Cursor onceki = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        bool basarili;
        string hata;
        try
        {
            basarili = OrtakPdf.DocxtenPdf(docxYolu, pdfYolu, out hata);
        }
        finally
        {
            // The cursor is restored even if the conversion throws; the exception still propagates
            // to the caller.
            Cursor.Current = onceki;
        }
        if (basarili) return pdfYolu;
        MessageBox.Show(sahip,
            OrtakDil.Sec("PDF oluşturulamadı. Word raporu kaydedildi:\n", "PDF could not be created. The Word report was saved:\n") + docxYolu + "\n\n" + hata,
            "PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        // On failure the docx path is returned, so the caller points at the file that actually
        // exists.
        return docxYolu;
    }
}
