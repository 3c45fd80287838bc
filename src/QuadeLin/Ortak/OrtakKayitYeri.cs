/*
 * Shows the shared export save dialog and returns the chosen path, or null when the user cancels.
 * Sor cleans the suggested name with GuvenliAd and picks the filter from Filtre. It opens in the
 * folder last stored under the caller's key through OrtakSonKlasor, and stores the chosen folder
 * back under that key only after a confirmed choice.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// TÜM modüllerin dışa aktarma diyaloğu; kayıt yeri ve dosya adı için tek kaynak bu sınıftır.
    /// </summary>
    internal static class OrtakKayitYeri
    {
        /// <summary>
        /// Matches the extension case-insensitively, so uzanti must not be null. Word, DXF and
        /// Excel get language-chosen labels, and jpg and jpeg share one filter. Any other value,
        /// such as "csv", yields "*.csv|*.csv".
        /// </summary>
        private static string Filtre(string uzanti)
        {
            string fitre;
            switch (uzanti.ToLowerInvariant())
            {
                case "docx": fitre = OrtakDil.Sec("Word belgesi (*.docx)|*.docx", "Word document (*.docx)|*.docx"); break;
                case "dxf": fitre = OrtakDil.Sec("DXF çizimi (*.dxf)|*.dxf", "DXF drawing (*.dxf)|*.dxf"); break;
                case "xlsx": fitre = OrtakDil.Sec("Excel dosyası (*.xlsx)|*.xlsx", "Excel file (*.xlsx)|*.xlsx"); break;
                case "png": fitre = "PNG (*.png)|*.png"; break;
                case "jpg":
                case "jpeg": fitre = "JPEG (*.jpg)|*.jpg"; break;
                default: fitre = "*." + uzanti + "|*." + uzanti; break;
            }
            return fitre;
        }

        /// <summary>
        /// Kayıt diyaloğu — her yerde aynı. Diyalog açılış klasörünü verilen anahtar altında
        /// hatırlanan son klasörden okur.
        /// </summary>
        public static string Sor(IWin32Window sahip, string onerilenAd, string uzanti, string anahtar, string baslik = null)
        {
            // Any extension on the suggestion is replaced, so "plan.xlsx" with "docx" becomes
            // "plan.docx".
            string varsayilanAd = GuvenliAd(System.IO.Path.GetFileNameWithoutExtension(onerilenAd)) + "." + uzanti;
            using var dlg = new SaveFileDialog
            {
                Title = baslik ?? OrtakDil.Sec("Kayıt yeri ve dosya adı", "Save location and file name"),
                Filter = Filtre(uzanti),
                DefaultExt = uzanti,
                AddExtension = true,
                OverwritePrompt = true,
                FileName = varsayilanAd,
                RestoreDirectory = true
            };
            string son = SonKlasor(anahtar);
            // With no remembered folder, InitialDirectory stays unset and the dialog uses its own
            // default.
            if (son != null) dlg.InitialDirectory = son;
            // A cancelled dialog or a blank name returns null and leaves the remembered folder
            // unchanged.
            if (dlg.ShowDialog(sahip) != DialogResult.OK || string.IsNullOrWhiteSpace(dlg.FileName))
                return null;
            Hatirla(anahtar, System.IO.Path.GetDirectoryName(dlg.FileName));
            return dlg.FileName;
        }

        /// <summary>Dosya adı Windows'un istemediği karakter taşımaz.</summary>
        public static string GuvenliAd(string ad)
        {
            // Each character Windows rejects in file names becomes '_' before trimming, so "a:b"
            // gives "a_b". Null, empty or all-blank input falls back to "Cikti".
            string s = new string((ad ?? "").Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()).Trim();
            return string.IsNullOrWhiteSpace(s) ? "Cikti" : s;
        }

        private static string SonKlasor(string anahtar) => OrtakSonKlasor.Oku(anahtar);
        private static void Hatirla(string anahtar, string klasor) => OrtakSonKlasor.Yaz(anahtar, klasor);
    }
}
