/*
 * Inspects a closed SaveFileDialog to decide whether the chosen target is a PDF case. If it is,
 * the method converts a .docx through OrtakPdf.DocxtenPdf, and falls back to the .docx path with a
 * warning box when conversion fails. HedefYol and the dialog overload of Donustur both branch on
 * EskiWordSecilmisMi.
 */
using QuadeLin.Ortak;
using System;
using System.IO;
using System.Windows.Forms;

namespace Iksa.Ui
{
    /// <summary>
    /// SaveFileDialog'ların "Tümü" seçeneğinde Word kaydediliyordu; o seçenekte artık
    /// PDF önerisi yapılır.
    /// </summary>
    internal static class PdfDialogHelper
    {
        public static string PdfAd(string ad) => OrtakDil.Metin(ad) + BuildStrings.S501[0];

        /// <summary>
        /// True when OrtakPdf.PdfMi accepts the file name, or when the last filter entry is
        /// selected and its pattern equals S502, ignoring case. FilterIndex is 1-based over
        /// description|pattern pairs. For example, "A|x|B|y" splits into 4 parts, and index 4/2 = 2
        /// is the last entry.
        /// </summary>
        public static bool EskiWordSecilmisMi(SaveFileDialog dialog)
        {
            if (OrtakPdf.PdfMi(dialog.FileName))
            {
                return true;
            }
            string[] parcalar = (dialog.Filter ?? string.Empty).Split('|');
            return parcalar.Length >= 2
                && parcalar[^1].Trim().Equals(BuildStrings.S502[0], StringComparison.OrdinalIgnoreCase)
                && dialog.FilterIndex == parcalar.Length / 2;
        }

        public static string HedefYol(SaveFileDialog dialog) =>
            EskiWordSecilmisMi(dialog)
                ? Path.ChangeExtension(dialog.FileName, BuildStrings.S503[0])
                : dialog.FileName;

        /// <summary>
        /// In the PDF case, passes HedefYol's path as the source and the file name with extension
        /// S507 as the target of the overload below; otherwise returns the file name unchanged.
        /// </summary>
        public static string Donustur(IWin32Window sahip, SaveFileDialog dialog) =>
            EskiWordSecilmisMi(dialog)
                ? Donustur(sahip, HedefYol(dialog), Path.ChangeExtension(dialog.FileName, BuildStrings.S507[0]))
                : dialog.FileName;

        /// <summary>
        /// .docx'i PDF'e çevirir; çevrilemezse uyarı gösterip .docx yolunu döndürür.
        /// </summary>
        public static string Donustur(
            IWin32Window sahip,
            string docxYol,
            string hedefYol)
        {
            // The previous cursor is restored in finally, so a throwing conversion does not leave
            // the wait cursor showing; the exception still propagates to the caller.
            Cursor onceki = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            bool basarili;
            string hata;
            try
            {
                basarili = OrtakPdf.DocxtenPdf(docxYol, hedefYol, out hata);
            }
            finally
            {
                Cursor.Current = onceki;
            }

            if (basarili)
            {
                return hedefYol;
            }

            MessageBox.Show(
                sahip,
                OrtakDil.Sec(BuildStrings.S504[0], BuildStrings.S504[1]) + docxYol + BuildStrings.S505[0] + hata,
                BuildStrings.S506[0],
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return docxYol;
        }
    }
}
