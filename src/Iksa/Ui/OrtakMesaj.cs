/*
 * Wraps MessageBox.Show so that message and caption text pass through OrtakDil.Metin before
 * display. There is one overload for each standard MessageBox.Show signature, with and without an
 * owner window. Buttons, icon, default button and options pass through unchanged, and each
 * overload returns MessageBox's DialogResult as is. Uyari adds a warning path: it first records
 * the problem through OrtakSessizHata.Kaydet and only then may show a box.
 */
using QuadeLin.Ortak;
using System;
using System.Windows.Forms;

namespace Iksa.Ui
{
    internal static class OrtakMesaj
    {
        private static string M(string s) => OrtakDil.Metin(s);
        public static DialogResult Goster(string message) => MessageBox.Show(M(message));
        public static DialogResult Goster(string message, string caption) => MessageBox.Show(M(message), M(caption));
        public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons) => MessageBox.Show(M(message), M(caption), buttons);
        public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(M(message), M(caption), buttons, icon);
        public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(M(message), M(caption), buttons, icon, defaultButton);
        public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options) => MessageBox.Show(M(message), M(caption), buttons, icon, defaultButton, options);
        public static DialogResult Goster(IWin32Window owner, string message) => MessageBox.Show(owner, M(message));
        public static DialogResult Goster(IWin32Window owner, string message, string caption) => MessageBox.Show(owner, M(message), M(caption));
        public static DialogResult Goster(IWin32Window owner, string message, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, M(message), M(caption), buttons);
        public static DialogResult Goster(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, M(message), M(caption), buttons, icon);
        public static DialogResult Goster(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, M(message), M(caption), buttons, icon, defaultButton);
        public static DialogResult Goster(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options) => MessageBox.Show(owner, M(message), M(caption), buttons, icon, defaultButton, options);

        /// <summary>
        /// Shows nothing when Kaydet returns false. The text is the language-selected message, plus
        /// a separator and the exception's Message when an exception is given; the caption is a
        /// fixed language pair. Any exception thrown while recording or showing is caught and
        /// discarded, so Uyari never throws to its caller.
        /// </summary>
        public static void Uyari(IWin32Window owner, string context, string messageTr, string messageEn, Exception? ex)
        {
            try
            {
                if (!OrtakSessizHata.Kaydet(context, messageTr, ex))
                {
                    return;
                }
                string message = OrtakDil.Sec(messageTr, messageEn) + (ex == null ? string.Empty : BuildStrings.S264[0] + ex.Message);
                MessageBox.Show(
                    owner,
                    message,
                    OrtakDil.Sec(BuildStrings.S265[0], BuildStrings.S265[1]),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            catch
            {
            }
        }
    }
}
