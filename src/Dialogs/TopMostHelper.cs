/*
 * An "Always on Top" toggle is added to a form's system menu and to Ctrl+Shift+T, and the choice
 * is remembered per form type in a text file under OrtakKullaniciKoku.Conf. InstallTopMostMenu
 * creates one TopMostWindow per form. That object subclasses the form's handle to catch the menu
 * command and registers as an application message filter for the key. Both routes end in
 * UstctKonumlandir, which flips the flag, applies TopMost, rewrites the file and updates the check
 * mark. The file holds a "TypeFullName:1" line for each type kept on top, and turning the toggle
 * off removes that line.
 */
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;            // List<>
using System.IO;                             // Dosya yolu ve okuma/yazma
using System.Linq;                           // Where()
using System.Runtime.InteropServices;       // DllImport — Windows'a yerel komut gönderme
using System.Windows.Forms;                  // Form, NativeWindow, IMessageFilter

namespace Dialogs
{
    internal static class TopMostHelper
    {
        /// <summary>
        /// WndProc masks the low four bits of wParam, so this id must have them zero: 8048 is
        /// 0x1F70, and the values 8048 to 8063 all match it.
        /// </summary>
        private const int CizgiYucx     = 8048;             // menüdeki benzersiz komut no
        private const int WM_SysCommand = 0x112;            // sistem menüsü komutu mesajı
        private const int WM_Tusx       = 0x100;            // tuşa basıldı mesajı
        private const uint MfOdsc       = 0x0000;           // satırı komut numarasıyla seç
        private const uint MfSic     = 0x0800;           // "menü çizgisi" — ayırıcı
        private const uint MfBasligi    = 0x0000;           // normal metin satırı
        private const uint MfTik  = 0x0008;           // "işaretli" durumu
        private const uint MfTiksiz     = 0x0000;           // "işaretsiz" durumu

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        // sistem menüsünü alır veya varsayılana sıfırlar (bRevert true ise)

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool AppendMenu(IntPtr hMenu, uint uFlags, UIntPtr uIDNewItem, string? lpNewItem);
        // sistem menüsüne yeni satır/çizgi ekler

        [DllImport("user32.dll")]
        private static extern uint CheckMenuItem(IntPtr hMenu, uint uIDCheckItem, uint uCheck);
        // menüdeki bir satırın işaretini aç/kapat ("işaretli" tik ✓)

        private static string Ayarx =>
            Path.Combine(OrtakKullaniciKoku.Conf, "ustte_tut.txt");

        /// <summary>
        /// Read only when the item is appended, so the label keeps the language in effect at handle
        /// creation.
        /// </summary>
        private static string MenuMetni => OrtakDil.Sec("Ustte Tut", "Always on Top");

        // ── Ana pencereyi sistem menüsüyle güçlendir ──────────────────────
        public static void InstallTopMostMenu(Form? f)
        {
            if (f == null) return;
            // Any failure during installation is swallowed and leaves the form without the menu
            // item.
            try
            {
                TopMostWindow pd = new TopMostWindow(f);

                // Pencere daha önce Ustte Tut'ta idiyse, açılırken yeniden aktifleştir
                if (!f.IsHandleCreated && f.TopLevel && UsxtteAcikMi(UstteAnahtari(f)))
                {
                    // The saved state is restored only before the handle exists. _acik is set to
                    // match, so the first toggle turns top-most off.
                    f.TopMost = true;
                    pd.EnableTopMost();
                }

                // A recreated handle gets a fresh system menu, so the separator and item are
                // appended again on every HandleCreated.
                f.HandleCreated += pd.OnHandleCreated;
                f.FormClosed += pd.OnFormClosed;
                f.Disposed += pd.OnDisposed;
                // The filter sees messages for the whole application; PreFilterMessage itself
                // restricts handling to this form while it is active.
                Application.AddMessageFilter(pd);

                // When the handle already exists, HandleCreated will not fire for it, so setup
                // runs now.
                if (f.IsHandleCreated) pd.OnHandleCreated(f, EventArgs.Empty);
            }
            catch { }
        }

        /// <summary>
        /// The key is the type name, so all instances of the same form class share one setting.
        /// </summary>
        private static string UstteAnahtari(Form f) => f.GetType().FullName ?? f.GetType().Name;

        private static bool UsxtteAcikMi(string anahtar)
        {
            try
            {
                if (!File.Exists(Ayarx)) return false;
                // Only an exact "key:1" line counts; a missing or unreadable file means off.
                foreach (string satır in File.ReadAllLines(Ayarx))
                    if (satır == anahtar + ":1") return true;
            }
            catch { }
            return false;
        }

        private static void UstteKaydet(string anahtar, bool acik)
        {
            string onek = anahtar + ":";
            try
            {
                string? dizin = Path.GetDirectoryName(Ayarx);
                if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);
                // Example: file lines "A:1" and "B:1" with UstteKaydet("A", false) leave only
                // "B:1"; with true, "A:1" is re-added at the end.
                List<string> satırlar = File.Exists(Ayarx)
                    ? File.ReadAllLines(Ayarx).Where(s => !s.StartsWith(onek, StringComparison.Ordinal)).ToList()
                    : new List<string>();
                if (acik) satırlar.Add(onek + "1");
                File.WriteAllLines(Ayarx, satırlar);
            }
            catch (Exception ex)
            {
                // No owner is passed, so the warning is not tied to the form being toggled.
                MessageHelper.ShowError(null, "OrtakPencere.UstteKaydet", "Ayar kaydedilemedi.", "Could not save setting.", ex);
            }
        }

        // ── Pencere üzerindeki menüye Ustte Tut komutunu ekle ────────────
        // Her pencere için ayrı bir nesne, pencereyi ve üstte tutma durumunu birlikte tutar.
        private sealed class TopMostWindow : NativeWindow, IMessageFilter
        {
            private readonly Form _f;
            /// <summary>
            /// Drives both the TopMost value applied on toggle and the check mark in the menu.
            /// </summary>
            private bool _acik;

            public TopMostWindow(Form f) { _f = f; }

            public void EnableTopMost() => _acik = true;

            public void OnHandleCreated(object? sender, EventArgs e)
            {
                try
                {
                    // Non-top-level forms, such as MDI children, get neither the subclass nor the
                    // menu item.
                    if (!_f.TopLevel) return;
                    // A NativeWindow holds one handle, so the previous one is released before the
                    // new handle is assigned.
                    if (Handle != IntPtr.Zero) ReleaseHandle();
                    AssignHandle(_f.Handle);

                    IntPtr sysMenu = GetSystemMenu(_f.Handle, false);
                    if (sysMenu == IntPtr.Zero) return;

                    // A separator and then the toggle item are appended at the end of the window's
                    // system menu.
                    AppendMenu(sysMenu, MfSic, UIntPtr.Zero, null);
                    AppendMenu(sysMenu, MfBasligi, (UIntPtr)CizgiYucx, MenuMetni);

                    UsssttuIsaretle();
                }
                catch { }
            }

            // Kapanan pencere etkin ve üstteyse üstte tutmayı bırakır; durumu pencereyle eşitler.
            public void OnFormClosed(object? sender, FormClosedEventArgs e)
            {
                try
                {
                    // The saved file is not changed here, so the next launch still restores the
                    // state last chosen by the user.
                    if (_f.TopMost && Form.ActiveForm == _f)
                        _f.TopMost = false;
                }
                catch { }
                try { _acik = _f.TopMost; } catch { _acik = false; }
            }

            // Pencere imha edilirken sistem menü mesajı üzerindeki filtreyi kaldır
            public void OnDisposed(object? sender, EventArgs e)
            {
                // Removing the filter stops this object from receiving application messages after
                // its form is gone.
                try { Application.RemoveMessageFilter(this); } catch { }
                try { if (Handle != IntPtr.Zero) ReleaseHandle(); } catch { }
            }

            private void UstctKonumlandir()
            {
                try
                {
                    if (!_f.TopLevel || _f.IsDisposed) return;
                    // Order matters: flip, apply to the form, persist, then re-tick, so menu and
                    // file follow the new state.
                    _acik = !_acik;
                    _f.TopMost = _acik;
                    UstteKaydet(UstteAnahtari(_f), _acik);
                    UsssttuIsaretle();
                }
                catch { }
            }

            private void UsssttuIsaretle()
            {
                try
                {
                    // Without a handle the menu item does not exist yet; OnHandleCreated sets the
                    // mark later.
                    if (!_f.IsHandleCreated) return;
                    IntPtr sysMenu = GetSystemMenu(_f.Handle, false);
                    if (sysMenu != IntPtr.Zero)
                        CheckMenuItem(sysMenu, CizgiYucx, MfOdsc | (_acik ? MfTik : MfTiksiz));
                }
                catch { }
            }

            protected override void WndProc(ref Message m)
            {
                // Returning without calling base keeps the system from processing the custom
                // command.
                if (m.Msg == WM_SysCommand && (((long)m.WParam) & 0xFFF0) == CizgiYucx)
                {
                    UstctKonumlandir();
                    return;
                }
                base.WndProc(ref m);
            }

            // Klavye kısayolu: CTRL + SHIFT + T
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_Tusx) return false;
                if (((int)m.WParam & 0xFFFF) != (int)Keys.T) return false;
                // The modifiers must be exactly Ctrl+Shift; Ctrl+Shift+Alt+T does not match.
                if ((Control.ModifierKeys & (Keys.Shift | Keys.Control | Keys.Alt)) != (Keys.Shift | Keys.Control))
                    return false;

                try
                {
                    // Returning false passes the key on, so among several installed forms only the
                    // active one toggles.
                    if (_f.IsDisposed || !_f.TopLevel || Form.ActiveForm != _f) return false;
                }
                catch { return false; }

                UstctKonumlandir();
                // True consumes the keystroke, so the focused control never receives the T.
                return true;
            }
        }
    }
}
