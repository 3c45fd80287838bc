using QuadeLin.Ortak;
using System;
using System.Windows.Forms;

namespace Dialogs
{
    /// <summary>
    /// Ortak kaydet yardımcıları: PDF seçilen kayıtlarda Word belgesi PDF'e çevrilir,
    /// çevrilemezse Word belgesinin yolu döner.
    /// </summary>
    internal static class PdfSaveHelper
    {
        public static string LocalizeWithSuffix(string metin) => OrtakDil.Metin(metin) + "|PDF (*.pdf)|*.pdf";

        /// <summary>Seçilen dosya PDF mi, ya da diyalogda son filtre (PDF) mi seçili.</summary>
        public static bool HasPdfFilter(SaveFileDialog sfd)
        {
            // A file name that already counts as PDF is enough, whatever filter is selected.
            if (OrtakPdf.PdfMi(sfd.FileName)) return true;
            string[] dilimleri = (sfd.Filter ?? string.Empty).Split('|');
            // Filter pieces come in description|pattern pairs and FilterIndex is 1-based, so the
            // last pair's index is the piece count / 2. For example, 4 pieces give index 2.
            return dilimleri.Length >= 2
                && dilimleri[dilimleri.Length - 1].Trim().Equals("*.pdf", StringComparison.OrdinalIgnoreCase)
                && sfd.FilterIndex == dilimleri.Length / 2;
        }

        /// <summary>PDF seçildiyse Word belgesinin yazılacağı .docx yolu, değilse seçilen yol döner.</summary>
        public static string GetPdfFileName(SaveFileDialog sfd)
        {
            if (!HasPdfFilter(sfd)) return sfd.FileName;
            // Only the extension is replaced, so "rapor.pdf" becomes "rapor.docx" in the same
            // folder.
            return System.IO.Path.ChangeExtension(sfd.FileName, ".docx");
        }

        /// <summary>PDF seçildiyse çeviriyi yapar ve sonuç yolunu döner; değilse seçilen yolu döner.</summary>
        public static string GetPdfFileName(IWin32Window sahip, SaveFileDialog sfd)
        {
            if (!HasPdfFilter(sfd)) return sfd.FileName;

            string hedef = GetPdfFileName(sfd);
            return ConvertDocxToPdf(sahip, hedef, System.IO.Path.ChangeExtension(sfd.FileName, ".pdf"));
        }

        /// <summary>Çeviri başarılıysa ikinci yolu, değilse uyarı gösterip ilk yolu döner.</summary>
        public static string ConvertDocxToPdf(IWin32Window sahip, string docxYolu, string pdfYolu)
        {
            // The wait cursor is restored in finally, so it comes back even if the conversion
            // throws. The exception still reaches the caller.
            Cursor onceki = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            string hata;
            bool ok;
            try
            {
                ok = OrtakPdf.DocxtenPdf(docxYolu, pdfYolu, out hata);
            }
            finally
            {
                Cursor.Current = onceki;
            }

            // On failure the user is warned once, and the first path is returned in place of the
            // second.
            if (ok) return pdfYolu;

            MessageBox.Show(sahip,
                OrtakDil.Sec("PDF üretilemedi:\n¸", "Could not produce PDF:\n¸") + docxYolu + "\n\n" + hata,
                "PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return docxYolu;
        }
    }
}
