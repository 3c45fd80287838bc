/*
 * Every MessageBox.Show overload is wrapped so that the message text and caption pass through
 * OrtakDil.Metin before display, while the owner, buttons, icon, default button and options pass
 * through unchanged. ShowError takes a separate path. It first hands the location, the Turkish
 * text and the exception to OrtakSessizHata.Kaydet, and shows nothing when that returns false.
 * Otherwise it builds a warning from the two language variants plus the exception message. Any
 * exception raised while recording or showing is swallowed, so ShowError can be called from a
 * catch block without throwing again.
 */
using QuadeLin.Ortak;
using System;
using System.Windows.Forms;

namespace Dialogs
{
    internal static class MessageHelper
    {
        /// <summary>
        /// The single place where localization is applied, used for both the text and the caption
        /// of every ShowMessage overload.
        /// </summary>
        private static string Dil(string s) => OrtakDil.Metin(s);
        public static DialogResult ShowMessage(string metin) => MessageBox.Show(Dil(metin));
        public static DialogResult ShowMessage(string metin, string baslik) => MessageBox.Show(Dil(metin), Dil(baslik));
        public static DialogResult ShowMessage(string metin, string baslik, MessageBoxButtons dugmeler) => MessageBox.Show(Dil(metin), Dil(baslik), dugmeler);
        public static DialogResult ShowMessage(string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon) => MessageBox.Show(Dil(metin), Dil(baslik), dugmeler, ikon);
        public static DialogResult ShowMessage(string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon, MessageBoxDefaultButton varsayilan) => MessageBox.Show(Dil(metin), Dil(baslik), dugmeler, ikon, varsayilan);
        public static DialogResult ShowMessage(string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon, MessageBoxDefaultButton varsayilan, MessageBoxOptions secenekler) => MessageBox.Show(Dil(metin), Dil(baslik), dugmeler, ikon, varsayilan, secenekler);
        /// <summary>
        /// Overloads taking an owner window make the box modal to that window; the ones above pass
        /// no owner to MessageBox.
        /// </summary>
        public static DialogResult ShowMessage(IWin32Window sahip, string metin) => MessageBox.Show(sahip, Dil(metin));
        public static DialogResult ShowMessage(IWin32Window sahip, string metin, string baslik) => MessageBox.Show(sahip, Dil(metin), Dil(baslik));
        public static DialogResult ShowMessage(IWin32Window sahip, string metin, string baslik, MessageBoxButtons dugmeler) => MessageBox.Show(sahip, Dil(metin), Dil(baslik), dugmeler);
        public static DialogResult ShowMessage(IWin32Window sahip, string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon) => MessageBox.Show(sahip, Dil(metin), Dil(baslik), dugmeler, ikon);
        public static DialogResult ShowMessage(IWin32Window sahip, string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon, MessageBoxDefaultButton varsayilan) => MessageBox.Show(sahip, Dil(metin), Dil(baslik), dugmeler, ikon, varsayilan);
        public static DialogResult ShowMessage(IWin32Window sahip, string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon ikon, MessageBoxDefaultButton varsayilan, MessageBoxOptions secenekler) => MessageBox.Show(sahip, Dil(metin), Dil(baslik), dugmeler, ikon, varsayilan, secenekler);

        public static void ShowError(IWin32Window? owner, string konum, string metinTr, string metinEn, Exception ex)
        {
            try
            {
                // Kaydet receives only the Turkish text, never metinEn; a false result means no
                // dialog at all.
                if (!OrtakSessizHata.Kaydet(konum, metinTr, ex))
                    return;

                // Example: with texts "Kayıt yok"/"No record" and an exception whose Message is
                // "x", the English variant becomes "No record\nx"; with ex null only the chosen
                // text is shown.
                string metin = OrtakDil.Sec(metinTr, metinEn) + (ex == null ? string.Empty : "\n" + ex.Message);
                // owner may be null here; the caption is picked from a fixed pair instead of going
                // through OrtakDil.Metin.
                MessageBox.Show(owner, metin, OrtakDil.Sec("Uyarı", "Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
            }
        }
    }
}
