/*
 * Adds a remembered "keep on top" toggle to top-level forms, and provides a design-code picker
 * panel plus a dialog that hosts it. Uygula attaches one Izleyici to a form. The Izleyici
 * subclasses the form's handle to catch the system-menu command, joins the application
 * message-filter chain to catch Ctrl+Shift+T, and saves the choice in a text file keyed by the
 * form's type. The picker asks OrtakYonetmelik for a scope's options and stacks one radio-button
 * row per option from top to bottom. The dialog places that picker above a note and OK/Cancel
 * buttons, and sizes itself from the controls' bottom edges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuadeLin.Ortak;

/// <summary>
/// Üst düzey pencerelere sistem menüsünde "Üstte tut" komutu ve Ctrl+Shift+T kısayolu ekler;
/// tercih pencere türüne göre kullanıcı ayarlarında hatırlanır.
/// </summary>
internal static class PencereSabitleme
{
    /// <summary>
    /// WndProc masks off the low four bits of wParam before comparing, so this id must keep those
    /// bits zero; 8048 is 503 × 16.
    /// </summary>
    private const int KomutKimligi = 8048;
    private const int WM_SYSCOMMAND = 0x0112;
    private const int WM_KEYDOWN = 0x0100;
    private const uint MF_STRING = 0x0000;
    private const uint MF_SEPARATOR = 0x0800;
    private const uint MF_BYCOMMAND = 0x0000;
    private const uint MF_CHECKED = 0x0008;
    private const uint MF_UNCHECKED = 0x0000;

    /// <summary>
    /// Each line reads "&lt;type name&gt;\t1". Only types whose toggle is on are stored, so a
    /// missing line means off.
    /// </summary>
    private static string Dosya => Path.Combine(OrtakKullaniciKoku.Conf, "UstteTut.txt");

    private static string Metin => OrtakDil.Sec("Üstte tut\tCtrl+Shift+T", "Keep on top\tCtrl+Shift+T");

    /// <summary>
    /// Formu izlemeye alır: sistem menüsüne komutu ekler, kısayolu dinler ve hatırlanan tercihi uygular.
    /// </summary>
    public static void Uygula(Form form)
    {
        if (form == null) return;
        try
        {
            Izleyici izleyici = new Izleyici(form);
            // The remembered preference is applied only before the handle exists, so the window is
            // created top-most. If the handle already exists, _acik starts false and the
            // remembered value is not applied.
            if (!form.IsHandleCreated && form.TopLevel && Hatirlanan(Anahtar(form)))
            {
                form.TopMost = true;
                izleyici.AcikBasla();
            }
            // A recreated handle raises HandleCreated again, so the watcher re-attaches and
            // re-adds the menu item.
            form.HandleCreated += izleyici.TutamakOlustu;
            form.FormClosed += izleyici.Kapandi;
            form.Disposed += izleyici.Atildi;
            // The filter stays registered until Atildi removes it when the form is disposed.
            Application.AddMessageFilter(izleyici);
            // HandleCreated will not fire for a handle that already exists, so the handler is run
            // directly.
            if (form.IsHandleCreated)
                izleyici.TutamakOlustu(form, EventArgs.Empty);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Every instance of the same form class shares one preference.
    /// </summary>
    private static string Anahtar(Form form)
    {
        return form.GetType().FullName ?? form.GetType().Name;
    }

    private static bool Hatirlanan(string anahtar)
    {
        try
        {
            if (!File.Exists(Dosya)) return false;
            // Only an exact ordinal match counts, so trailing spaces or any value other than 1
            // read as off.
            foreach (string satir in File.ReadAllLines(Dosya))
                if (satir == anahtar + "\t1") return true;
        }
        catch
        {
        }
        return false;
    }

    private static void Hatirla(string anahtar, bool acik)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Dosya));
            // All lines for this key (prefix "key\t") are dropped, and one is re-added only when
            // on, so there is at most one line per key. For example, turning A.F off in a file
            // holding "A.F\t1" and "B.G\t1" leaves only "B.G\t1".
            List<string> satirlar = File.Exists(Dosya)
                ? File.ReadAllLines(Dosya).Where(s => !s.StartsWith(anahtar + "\t", StringComparison.Ordinal)).ToList()
                : new List<string>();
            if (acik) satirlar.Add(anahtar + "\t1");
            File.WriteAllLines(Dosya, satirlar);
        }
        catch (Exception ex)
        {
            // When saving fails, Degistir has already changed TopMost and _acik, so only
            // persistence is lost.
            Mesaj.BirKezUyar(null, "PencereSabitleme.kaydet",
                "\"Üstte tut\" tercihi kaydedilemedi; bu oturumda geçerli, bir sonraki açılışta hatırlanmayabilir.",
                "The \"Keep on top\" preference could not be saved; it applies to this session but may not be remembered at the next start.",
                ex);
        }
    }

    [DllImport("user32.dll")]
    private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool AppendMenu(IntPtr hMenu, uint uFlags, UIntPtr uIDNewItem, string lpNewItem);

    [DllImport("user32.dll")]
    private static extern uint CheckMenuItem(IntPtr hMenu, uint uIDCheckItem, uint uCheck);

    /// <summary>
    /// There is one watcher per form. _acik mirrors both the checkmark and the TopMost value that
    /// this watcher last set.
    /// </summary>
    private sealed class Izleyici : NativeWindow, IMessageFilter
    {
        private readonly Form _form;
        private bool _acik;

        public Izleyici(Form form)
        {
            _form = form;
        }

        public void AcikBasla()
        {
            _acik = true;
        }

        public void TutamakOlustu(object sender, EventArgs e)
        {
            try
            {
                if (!_form.TopLevel) return;
                // NativeWindow holds a single handle, so the old one is released first and the
                // watcher follows the current handle.
                if (Handle != IntPtr.Zero) ReleaseHandle();
                AssignHandle(_form.Handle);
                IntPtr menu = GetSystemMenu(_form.Handle, false);
                if (menu != IntPtr.Zero)
                {
                    AppendMenu(menu, MF_SEPARATOR, UIntPtr.Zero, null);
                    AppendMenu(menu, MF_STRING, new UIntPtr((uint)KomutKimligi), Metin);
                }
                IsaretiYenile();
            }
            catch
            {
            }
        }

        public void Kapandi(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The form drops TopMost only if it is still active while closing. _acik then
                // copies whatever TopMost is left, so in that case it becomes false while the file
                // keeps the preference.
                if (_form.TopMost && Form.ActiveForm == _form)
                    _form.TopMost = false;
            }
            catch
            {
            }
            try
            {
                _acik = _form.TopMost;
            }
            catch
            {
                _acik = false;
            }
        }

        public void Atildi(object sender, EventArgs e)
        {
            try
            {
                Application.RemoveMessageFilter(this);
            }
            catch
            {
            }
            try
            {
                if (Handle != IntPtr.Zero) ReleaseHandle();
            }
            catch
            {
            }
        }

        private void Degistir()
        {
            try
            {
                if (!_form.TopLevel || _form.IsDisposed) return;
                // This flips _acik rather than reading _form.TopMost, so if TopMost changes
                // elsewhere, the toggle follows _acik.
                _acik = !_acik;
                _form.TopMost = _acik;
                Hatirla(Anahtar(_form), _acik);
                IsaretiYenile();
            }
            catch
            {
            }
        }

        private void IsaretiYenile()
        {
            try
            {
                if (!_form.IsHandleCreated) return;
                IntPtr menu = GetSystemMenu(_form.Handle, false);
                if (menu != IntPtr.Zero)
                    CheckMenuItem(menu, KomutKimligi, MF_BYCOMMAND | (_acik ? MF_CHECKED : MF_UNCHECKED));
            }
            catch
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The system uses the low four bits of SC_ command values internally, hence the 0xFFF0
            // mask; wParam 8048 | 3 still matches.
            if (m.Msg == WM_SYSCOMMAND && ((long)m.WParam & 0xFFF0) == KomutKimligi)
            {
                Degistir();
                // The handled command is not passed to default processing.
                return;
            }
            base.WndProc(ref m);
        }

        public bool PreFilterMessage(ref Message m)
        {
            // The virtual-key code sits in the low 16 bits of wParam.
            if (m.Msg != WM_KEYDOWN || ((int)(long)m.WParam & 0xFFFF) != (int)Keys.T) return false;
            // The modifiers must be exactly Ctrl+Shift, so Ctrl+Shift+Alt+T passes through
            // untouched.
            if ((Control.ModifierKeys & (Keys.Control | Keys.Shift | Keys.Alt)) != (Keys.Control | Keys.Shift)) return false;
            try
            {
                // Every form's watcher sees every message in the thread, so only the watcher whose
                // form is active acts, and one key press toggles one window.
                if (_form.IsDisposed || !_form.TopLevel || Form.ActiveForm != _form) return false;
            }
            catch
            {
                return false;
            }
            Degistir();
            // Returning true consumes the key, so the focused control never receives it.
            return true;
        }
    }
}

/// <summary>
/// Modül ekranlarında tasarım yönetmeliği seçimi için ortak seçici paneli.
/// </summary>
internal sealed class OrtakYonetmelikSecici : Panel
{
    private readonly string _kapsam;

    /// <summary>Yönetmelik seçimi değiştiğinde tetiklenir.</summary>
    public event EventHandler SecimDegisti;

    private static string T(string tr, string en) { return OrtakDil.Sec(tr, en); }

    /// <summary>
    /// Holds the buttons paired with their option ids, in option order; SeciliKimlik and
    /// SecimKilitli iterate over it.
    /// </summary>
    private readonly List<(RadioButton dugme, string kimlik)> _dugmeler = new List<(RadioButton, string)>();

    /// <summary>
    /// Kapsamın seçeneklerini seçim düğmeleri olarak, durum notları ve başvuru kaynaklarıyla birlikte dizer.
    /// </summary>
    public OrtakYonetmelikSecici(string kapsam, string secili, int genislik = 540, bool baslikGoster = true)
    {
        _kapsam = kapsam;
        ModulYonetmelikBildirimi b = OrtakYonetmelik.Bildirim(kapsam);
        // The incoming choice is normalised first. A button starts checked only if it is both
        // selectable and equal to that normalised id.
        string secilen = OrtakYonetmelik.Duzelt(kapsam, secili);
        // The width never goes below 300, whatever genislik is passed.
        Width = Math.Max(300, genislik);
        Margin = new Padding(0, 4, 0, 4);
        int y = 0;
        if (baslikGoster)
        {
            Controls.Add(new Label { Text = T("Tasarım yönetmeliği", "Design code"), Location = new Point(0, y), Size = new Size(Width - 8, 20), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.FromArgb(31, 56, 100) });
            y += 24;
        }
        foreach (var s in b.Secenekler)
        {
            bool secilebilir = OrtakYonetmelik.SecilebilirMi(kapsam, s.Kimlik);
            RadioButton dugme = new RadioButton { Text = OrtakYonetmelik.SecenekMetni(s.Kimlik), Location = new Point(8, y), Size = new Size(Width - 16, 22), AutoSize = false, Enabled = secilebilir, Checked = secilebilir && string.Equals(s.Kimlik, secilen, StringComparison.Ordinal) };
            string kimlik = s.Kimlik;
            // CheckedChanged fires on both the unchecked and the checked button, so only the newly
            // checked one raises SecimDegisti, once per change.
            dugme.CheckedChanged += (_, __) => { if (dugme.Checked) SecimDegisti?.Invoke(this, EventArgs.Empty); };
            Controls.Add(dugme);
            _dugmeler.Add((dugme, kimlik));
            y += 24;
            string not = OrtakYonetmelik.DurumNotu(kapsam, s.Kimlik);
            if (not.Length > 0)
            {
                // Notes get a fixed 34-pixel row under their option, indented past the radio
                // button.
                Controls.Add(new Label { Text = not, Location = new Point(28, y - 2), Size = new Size(Width - 36, 34), ForeColor = Color.FromArgb(130, 128, 122), Font = new Font("Segoe UI", 8.25f) });
                y += 34;
            }
        }
        if (b.Basvurular.Count > 0)
        {
            string basvuru = string.Join(" · ", b.Basvurular.Select(k => OrtakYonetmelik.KisaAd(k)));
            Controls.Add(new Label { Text = T("Başvuru kaynakları: ", "Reference documents: ") + basvuru, Location = new Point(8, y + 2), Size = new Size(Width - 16, 20), ForeColor = Color.FromArgb(110, 120, 130), Font = new Font("Segoe UI", 8.25f) });
            y += 24;
        }
        // Height is the stacked rows plus 4. For example, a title (24) and two options (24 + 24),
        // one with a note (34), give y = 106 and height 110.
        Height = y + 4;
    }

    /// <summary>Seçili yönetmelik seçeneğinin kimliği; seçim yoksa kapsamın varsayılanı.</summary>
    public string SeciliKimlik
    {
        get
        {
            // If nothing is checked, for example because the chosen option is disabled, the getter
            // falls back to the scope's default.
            foreach (var (dugme, kimlik) in _dugmeler)
                if (dugme.Checked) return kimlik;
            return OrtakYonetmelik.Varsayilan(_kapsam);
        }
        set
        {
            string durum = OrtakYonetmelik.Duzelt(_kapsam, value);
            foreach (var (dugme, kimlik) in _dugmeler)
                dugme.Checked = dugme.Enabled && string.Equals(kimlik, durum, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Kilitliyken tüm seçenekler devre dışı kalır; kilit kalkınca yalnız seçilebilir seçenekler etkinleşir.
    /// </summary>
    public void SecimKilitli(bool kilitli)
    {
        // Unlocking restores each button's enabled state from SecilebilirMi and leaves the checked
        // state untouched.
        foreach (var (dugme, kimlik) in _dugmeler)
            dugme.Enabled = !kilitli && OrtakYonetmelik.SecilebilirMi(_kapsam, kimlik);
    }
}

/// <summary>
/// Yönetmelik seçicisini Tamam/Vazgeç düğmeleriyle gösteren iletişim penceresi.
/// </summary>
internal sealed class OrtakYonetmelikPenceresi : Form
{
    private readonly OrtakYonetmelikSecici _secici;
    /// <summary>
    /// Read this after ShowDialog returns OK; it reflects the picker's current radio state.
    /// </summary>
    public string SeciliKimlik { get { return _secici.SeciliKimlik; } }

    public OrtakYonetmelikPenceresi(string kapsam, string secili)
    {
        ModulYonetmelikBildirimi b = OrtakYonetmelik.Bildirim(kapsam);
        Text = OrtakDil.Sec("Tasarım yönetmeliği — ", "Design code — ") + OrtakDil.Sec(b.AdTr, b.AdEn);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        MinimizeBox = false;
        Font = new Font("Segoe UI", 9f);
        // The 600-pixel picker at x = 16 leaves a 16-pixel margin inside the 632-pixel client
        // width.
        _secici = new OrtakYonetmelikSecici(kapsam, secili, 600, true) { Location = new Point(16, 14) };
        Controls.Add(_secici);
        Label bilgi = new Label
        {
            Text = OrtakDil.Sec(
                "Seçim projeyle kaydedilir ve rapora yazılır. Gri seçenekler kaynağı gelince etkinleşir; bugün hiçbir hesap sonucu bu seçimle değişmez.",
                "The choice is saved with the project and written to the report. Grey options become active when their source arrives; no result changes with this choice today."),
            Location = new Point(16, _secici.Bottom + 8),
            Size = new Size(600, 36),
            ForeColor = Color.FromArgb(110, 120, 130)
        };
        Controls.Add(bilgi);
        // The buttons sit at 420 and 522 with width 94, so Cancel's right edge (616) lines up with
        // the note's right edge (16 + 600).
        Button tamam = new Button { Text = OrtakDil.Sec("Tamam", "OK"), DialogResult = DialogResult.OK, Location = new Point(420, bilgi.Bottom + 10), Size = new Size(94, 30) };
        Button iptal = new Button { Text = OrtakDil.Sec("Vazgeç", "Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(522, bilgi.Bottom + 10), Size = new Size(94, 30) };
        Controls.Add(tamam);
        Controls.Add(iptal);
        AcceptButton = tamam;
        CancelButton = iptal;
        // Client height follows the button bottoms, which follow the picker's height, so the
        // dialog grows with the number of options.
        ClientSize = new Size(632, tamam.Bottom + 14);
    }
}
