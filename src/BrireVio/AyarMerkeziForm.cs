/*
 * Hosts each module's own settings form inside a tab of one dialog, building a form only the first
 * time its tab is selected. Embedded forms have their confirm, cancel and save-as-default buttons
 * hidden, and their own closing is suppressed. The dialog's Apply fires each built form's hidden
 * confirm button through reflection, checks that the form reported OK, then runs that page's
 * completion callback. Save-as-default runs the same apply pass first, then clicks each page's
 * save-as-default button or calls its fallback delegate, and reports the results in one message.
 * If building a form throws, the tab shows buttons built from the module's menu instead. Per-tab
 * state lives in Sayfa objects, which are matched to tabs by reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Tek noktadaki ayar merkezi. Modüllerin ayar pencereleri sekmelere gömülür;
/// "Uygula" ve "Varsayılan olarak kaydet" açılmış tüm sekmeler için birlikte çalışır.
/// </summary>
internal sealed class AyarMerkeziForm : Form
{
    private readonly TabControl _sekmeler;
    /// <summary>
    /// One entry per tab, added in the same order as the TabPages; Secili finds an entry by
    /// comparing tab references.
    /// </summary>
    private readonly List<Sayfa> _sayfalar;
    private readonly Button _btnUygula;
    private readonly Button _btnVarsayilan;
    private readonly Button _btnIptal;
    /// <summary>
    /// Set as soon as this dialog starts closing, so the embedded forms' FormClosing handlers stop
    /// cancelling and FormClosed can dispose them.
    /// </summary>
    private bool _kapaniyor;

    public AyarMerkeziForm(IEnumerable<SayfaTanimi> sayfalar, TabPage? aktifModul)
    {
        _sekmeler = new TabControl { Dock = DockStyle.Fill };
        _sayfalar = [];
        _btnUygula = new Button();
        _btnVarsayilan = new Button();
        _btnIptal = new Button();

        Text = OrtakDil.Metin("Ayarlar");
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1100, 760);
        MinimumSize = new Size(820, 560);
        ShowInTaskbar = false;

        var alt = new Panel { Dock = DockStyle.Bottom, Height = 48, Padding = new Padding(8) };
        _btnUygula.Text = OrtakDil.Metin("Uygula");
        _btnVarsayilan.Text = OrtakDil.Metin("Varsayılan olarak kaydet");
        _btnIptal.Text = OrtakDil.Metin("İptal");
        _btnUygula.Size = new Size(110, 30);
        _btnVarsayilan.Size = new Size(190, 30);
        _btnIptal.Size = new Size(110, 30);
        // The X coordinates are placeholders; the Resize handler below sets the real positions.
        _btnIptal.Location = new Point(0, 8);
        _btnVarsayilan.Location = new Point(0, 8);
        _btnUygula.Location = new Point(0, 8);
        _btnVarsayilan.Anchor = _btnUygula.Anchor = _btnIptal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        alt.Controls.Add(_btnIptal);
        alt.Controls.Add(_btnVarsayilan);
        alt.Controls.Add(_btnUygula);
        // Lays the buttons out from the right edge with 8 px gaps: at a client width of 1000,
        // cancel sits at 882, save-default at 684 (882-190-8) and apply at 566.
        alt.Resize += (_, _) =>
        {
            _btnIptal.Left = alt.ClientSize.Width - _btnIptal.Width - 8;
            _btnVarsayilan.Left = _btnIptal.Left - _btnVarsayilan.Width - 8;
            _btnUygula.Left = _btnVarsayilan.Left - _btnUygula.Width - 8;
        };

        // The tab control is added before the bottom panel, so the panel docks first and the tabs
        // fill only the space that remains.
        Controls.Add(_sekmeler);
        Controls.Add(alt);
        // With no accept button, Enter never triggers Apply; Escape maps to the cancel button.
        AcceptButton = null;
        CancelButton = _btnIptal;

        // Cancel closes without any apply pass; built forms are still disposed in FormClosed.
        _btnIptal.Click += (_, _) => { DialogResult = DialogResult.Cancel; Close(); };
        _btnUygula.Click += (_, _) => Uygula();
        _btnVarsayilan.Click += (_, _) => VarsayilanKaydet();

        // Tabs start empty; SecileniKur fills each one the first time it is selected.
        foreach (var s in sayfalar)
        {
            var tab = new TabPage(OrtakDil.Metin(s.Baslik)) { AutoScroll = false, Padding = new Padding(0) };
            _sayfalar.Add(new Sayfa { Tanim = s, Sekme = tab });
            _sekmeler.TabPages.Add(tab);
        }

        _sekmeler.SelectedIndexChanged += (_, _) => SecileniKur();
        Shown += (_, _) =>
        {
            // Finds the page whose module tab is the same object as aktifModul; a null aktifModul
            // matches nothing.
            var aktif = _sayfalar.FirstOrDefault(s => aktifModul is not null && ReferenceEquals(s.Tanim.ModulSekmesi, aktifModul));
            if (aktif is not null && !ReferenceEquals(_sekmeler.SelectedTab, aktif.Sekme))
            {
                // Changing the selection raises SelectedIndexChanged, which builds the page; when
                // the selection does not change, the already-selected tab is built directly.
                _sekmeler.SelectedTab = aktif.Sekme;
            }
            else
            {
                SecileniKur();
            }
        };

        FormClosing += (_, _) => _kapaniyor = true;
        FormClosed += (_, _) =>
        {
            // Only pages with an embedded form have a Pencere; fallback pages set it to null and
            // are skipped. A dispose that throws is swallowed so the remaining forms are still
            // disposed.
            foreach (var s in _sayfalar)
            {
                try
                {
                    s.Pencere?.Dispose();
                }
                catch
                {
                }
            }
        };
    }

    /// <summary>
    /// Null when no tab is selected or the selected tab has no entry.
    /// </summary>
    private Sayfa? Secili => _sayfalar.FirstOrDefault(s => ReferenceEquals(s.Sekme, _sekmeler.SelectedTab));

    /// <summary>
    /// Builds the selected tab's content at most once.
    /// </summary>
    private void SecileniKur()
    {
        var s = Secili;
        if (s is null || s.Kuruldu)
        {
            return;
        }

        // Kuruldu is set before creation, so a failed build is not retried and the tab keeps its
        // fallback page.
        s.Kuruldu = true;
        try
        {
            Cursor = Cursors.WaitCursor;
            // The placeholder is painted at once with Refresh, because Olustur runs on the UI
            // thread and blocks normal painting.
            s.Sekme.Controls.Add(new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(16, 12, 0, 0), Text = OrtakDil.Metin("Hazırlanıyor…") });
            s.Sekme.Refresh();
            (Form pencere, Action tamam) = s.Tanim.Olustur();
            s.Pencere = pencere;
            s.Tamam = tamam;
            // Removes the placeholder before the real form goes in.
            s.Sekme.Controls.Clear();
            Gom(s, pencere);
        }
        catch (Exception ex)
        {
            // An exception from Olustur or from embedding turns the tab into menu-based buttons
            // that show the exception message.
            YedekSayfa(s, ex.Message);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Gerçek pencere sekmenin içine gömülür. Kendi Onay/İptal/Varsayılan
    /// düğmeleri gizlenir; pencere kapatılmak istendiğinde kapanmaz, DialogResult
    /// OK ise onaylanmış sayılır.
    /// </summary>
    private void Gom(Sayfa s, Form f)
    {
        // A form must stop being top-level before it can be added to another control's Controls
        // collection.
        f.TopLevel = false;
        f.FormBorderStyle = FormBorderStyle.None;
        f.ControlBox = false;
        f.ShowInTaskbar = false;
        f.Dock = DockStyle.Fill;

        // The set of hidden buttons is fixed here so the layout pass can tell which strips held
        // only those buttons.
        var gizlenen = new HashSet<Control>(TumDugmeler(f).Where(OnayIptalMi));
        foreach (var b in gizlenen)
        {
            b.Visible = false;
        }

        // Cancelling keeps the embedded form alive when its own confirm handler calls Close; an OK
        // result at that moment is recorded in Onaylandi, which UygulaHepsi reads. Once the dialog
        // itself is closing, the close goes through.
        f.FormClosing += (_, e) =>
        {
            if (_kapaniyor)
            {
                return;
            }
            if (f.DialogResult == DialogResult.OK)
            {
                s.Onaylandi = true;
            }
            e.Cancel = true;
        };

        s.Sekme.Controls.Add(f);
        GomuluDuzeniSadelestir(f, gizlenen);
        // A non-top-level form stays invisible until shown; BringToFront puts it above anything
        // else in the tab.
        f.Show();
        f.BringToFront();
    }

    /// <summary>
    /// Gömülü pencereyi görsel olarak sadeleştirir:
    /// 1) Gizlenen düğmeleri taşıyan üst/alt şeritlerde görünür içerik kalmadıysa
    /// şerit gizlenir; kalan içerik yalnız üst/alt yerleşimliyse şeridin yüksekliği
    /// kalan denetimlerin toplamına indirilir.
    /// 2) Tek bir dolgu (Dock.Fill) denetimi varsa öne alınır ve panelse
    /// kaydırılabilir yapılır.
    /// 3) Kaydırılabilir panellerin altına boşluk bırakılır.
    /// </summary>
    private static void GomuluDuzeniSadelestir(Form f, HashSet<Control> gizlenen)
    {
        try
        {
            // Works on a snapshot of the top-level children, since visibility and sizes change
            // during the loop.
            foreach (var alt in f.Controls.Cast<Control>().ToList())
            {
                // Only strips docked at the top or bottom that contain a hidden button somewhere
                // beneath them are touched; tab controls are left as they are.
                if (alt.Dock is DockStyle.Bottom or DockStyle.Top
                    && alt is not TabControl
                    && DenetimVarMi(alt))
                {
                    if (!GorunurIcerigiVarMi(alt))
                    {
                        alt.Visible = false;
                        continue;
                    }

                    // Hides each docked direct child that has no visible content; siki records
                    // that something was removed.
                    var siki = false;
                    foreach (Control c in alt.Controls)
                    {
                        if (!GorunurIcerigiVarMi(c)
                            && c.Dock != DockStyle.None)
                        {
                            c.Visible = false;
                            siki = true;
                        }
                    }

                    var kalan = alt.Controls.Cast<Control>()
                        .Where(GorunurIcerigiVarMi).ToList();
                    // Shrinks the strip only when every remaining child is docked top or bottom.
                    // Example: vertical padding 8 with remaining heights 24 and 30 gives 62, which
                    // replaces a height of 90 but never grows a strip.
                    if (siki && kalan.Count > 0
                        && kalan.All(c => c.Dock is DockStyle.Bottom or DockStyle.Top))
                    {
                        var gerek = alt.Padding.Vertical + kalan.Sum(c => c.Height);
                        if (gerek > 0 && gerek < alt.Height)
                        {
                            alt.Height = gerek;
                        }
                    }
                }
            }

            var dolgular = f.Controls.Cast<Control>()
                .Where(c => c.Dock == DockStyle.Fill).ToList();
            // A single fill control is brought to the front so it docks last and takes the space
            // left by the strips.
            if (dolgular.Count == 1)
            {
                dolgular[0].BringToFront();
                // TabPage is excluded because it derives from Panel.
                if (dolgular[0] is Panel dp && !dp.AutoScroll && dp is not TabPage)
                {
                    dp.AutoScroll = true;
                }
            }

            foreach (Control c in f.Controls)
            {
                Bosluk(c);
            }
        }
        catch
        {
            // Sadeleştirme yardımcı bir dokunuştur; hata olursa normal yerleşim kalır.
        }

        return;

        // Counts as visible content a leaf that is not a plain container and not a hidden button;
        // a control with children counts if any descendant does. It checks only the tree and the
        // hidden set, not each control's Visible flag. A Panel holding only a hidden OK button
        // gives false; one holding a Label gives true.
        bool GorunurIcerigiVarMi(Control c)
        {
            if (gizlenen.Contains(c))
            {
                return false;
            }

            if (c.Controls.Count == 0)
            {
                return !KapsayiciMi(c);
            }

            foreach (Control k in c.Controls)
            {
                if (GorunurIcerigiVarMi(k))
                {
                    return true;
                }
            }

            return false;
        }

        // True when any descendant at any depth is one of the hidden buttons.
        bool DenetimVarMi(Control c)
        {
            foreach (Control k in c.Controls)
            {
                if (gizlenen.Contains(k) || DenetimVarMi(k))
                {
                    return true;
                }
            }

            return false;
        }

        // Walks the whole tree; only the height of the margin is raised, and the width is kept.
        static void Bosluk(Control c)
        {
            // Kaydırılabilir panellerin altında en az 40 px boşluk bırakılır.
            if (c is ScrollableControl sx && sx.AutoScroll && c is not Form
                && sx.AutoScrollMargin.Height < 40)
            {
                sx.AutoScrollMargin = new Size(sx.AutoScrollMargin.Width, 40);
            }

            foreach (Control k in c.Controls)
            {
                Bosluk(k);
            }
        }
    }

    /// <summary>
    /// Matches the exact Panel type, so subclasses such as TabPage are not containers here, plus
    /// flow and table layout panels. A container of these kinds with no children counts as empty.
    /// </summary>
    internal static bool KapsayiciMi(Control c) => c.GetType() == typeof(Panel)
                                                   || c is FlowLayoutPanel or TableLayoutPanel;

    /// <summary>
    /// Pencere gömülemezse (ya da modülün tek sayfa ayarı yoksa) modülün ayar
    /// menüsünün yapraklarından düğmeler kurulur; dil öğeleri tek bir açılır
    /// listede toplanır.
    /// </summary>
    private void YedekSayfa(Sayfa s, string hata)
    {
        s.Sekme.Controls.Clear();
        var kok = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            Padding = new Padding(16),
            AutoScroll = true,
        };
        // When the message equals the localized "no single-page settings" text, only the heading
        // changes; no error text is treated differently otherwise.
        var gomulu = hata == OrtakDil.Metin("Bu modülün tek sayfa ayarı yoktur.");

        kok.Controls.Add(new Label
        {
            AutoSize = true,
            MaximumSize = new Size(900, 0),
            Text = gomulu
                ? OrtakDil.Metin("Bu modülün ayarları aşağıdadır.")
                : OrtakDil.Metin("Bu modülün ayarları tek pencereye gömülemedi; aşağıdaki düğmelerle kendi ayar pencereleri açılır.")
                  + (string.IsNullOrWhiteSpace(hata) ? "" : "\n(" + hata + ")"),
            Margin = new Padding(0, 0, 0, 12),
        });

        // A missing YedekMenu delegate, or one that returns null, gives no leaves, so the page
        // shows only the heading.
        var yaprakları = YaprakOgeler(s.Tanim.YedekMenu?.Invoke()).ToList();
        string[] dilAdlari = ["Türkçe", "English", "Español", "Русский"];
        // Language entries are recognized by their text after removing '&' mnemonics and trimming;
        // they go into one combo box, and every other leaf becomes a button.
        var dilOgeleri = yaprakları
            .Where(o => dilAdlari.Contains((o.Text ?? "").Replace("&", "").Trim()))
            .ToList();
        var digerleri = yaprakları.Except(dilOgeleri).ToList();

        if (dilOgeleri.Count > 0)
        {
            var genel = new GroupBox
            {
                Text = OrtakDil.Metin("Genel"),
                AutoSize = true,
                MinimumSize = new Size(420, 60),
                Padding = new Padding(10, 6, 10, 10),
                Margin = new Padding(0, 0, 0, 12),
            };
            var yatay = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                FlowDirection = FlowDirection.LeftToRight,
            };
            yatay.Controls.Add(new Label
            {
                Text = OrtakDil.Metin("Dil"),
                AutoSize = true,
                Margin = new Padding(0, 6, 8, 0),
            });
            var dil = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            foreach (var d in dilOgeleri)
            {
                dil.Items.Add((d.Text ?? "").Replace("&", "").Trim());
            }

            // Preselects the checked language entry, or the first entry if none is checked.
            var i = dilOgeleri.FindIndex(o => o.Checked);
            dil.SelectedIndex = i >= 0 ? i : 0;
            var ilk = true;
            // The handler is attached after the initial index is set, so building the list does
            // not click a menu item.
            dil.SelectedIndexChanged += (_, _) =>
            {
                if (ilk)
                {
                    return;
                }

                try
                {
                    // Combo items were added in the same order as dilOgeleri, so the selected
                    // index picks the matching menu item.
                    dilOgeleri[dil.SelectedIndex].PerformClick();
                }
                catch (Exception ex)
                {
                    Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            ilk = false;
            yatay.Controls.Add(dil);
            genel.Controls.Add(yatay);
            kok.Controls.Add(genel);
        }

        foreach (var o in digerleri)
        {
            var b = new Button
            {
                Text = (o.Text ?? "").Replace("&", "").Replace("…", ""),
                AutoSize = true,
                MinimumSize = new Size(300, 30),
                Margin = new Padding(0, 0, 0, 6),
            };
            b.Click += (_, _) =>
            {
                try
                {
                    o.PerformClick();
                }
                catch (Exception ex)
                {
                    Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            kok.Controls.Add(b);
        }

        s.Sekme.Controls.Add(kok);
        s.Pencere = null; // artık Form nesnesi sayılmaz; Uygula'da dokunulmaz
        s.Tamam = null;
    }

    /// <summary>Menünün görünür yaprak öğelerini, alt menülere inerek döndürür.</summary>
    private static IEnumerable<ToolStripMenuItem> YaprakOgeler(ToolStripMenuItem? menu)
    {
        if (menu is null)
        {
            yield break;
        }

        foreach (var o in menu.DropDownItems.OfType<ToolStripMenuItem>())
        {
            if (!o.Available && !o.Visible)
            {
                continue;
            }

            if (o.HasDropDownItems)
            {
                foreach (var k in YaprakOgeler(o))
                {
                    yield return k;
                }
            }
            else
            {
                yield return o;
            }
        }
    }

    /// <summary>
    /// Yields every button at any depth, depth-first, each parent's buttons before those of its
    /// children.
    /// </summary>
    private static IEnumerable<Button> TumDugmeler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            if (c is Button b)
            {
                yield return b;
            }

            foreach (var d in TumDugmeler(c))
            {
                yield return d;
            }
        }
    }

    /// <summary>
    /// Lowercases and folds Turkish letters to ASCII so labels compare without accents, for example
    /// "Vazgeç" becomes "vazgec".
    /// </summary>
    private static string N(string t) => (t ?? "").ToLowerInvariant()
        .Replace('ı', 'i').Replace('ş', 's').Replace('ç', 'c')
        .Replace('ğ', 'g').Replace('ö', 'o').Replace('ü', 'u');

    /// <summary>
    /// Matches the localized label, or any text containing "varsayilan" together with "kaydet" or
    /// "yap", such as "Varsayılan yap".
    /// </summary>
    private static bool VarsayilanKaydetMi(Button b)
    {
        var s = N(b.Text);
        if (N(OrtakDil.Metin("Varsayılan olarak kaydet")) == s)
        {
            return true;
        }

        return s.Contains("varsayilan") && (s.Contains("kaydet") || s.Contains("yap"));
    }

    private static bool OnayMi(Button b, Form f)
    {
        // Checked first, so a save-as-default button is never taken as a confirm button even if it
        // is the accept button.
        if (VarsayilanKaydetMi(b))
        {
            return false;
        }

        if (f.AcceptButton == b || b.DialogResult == DialogResult.OK)
        {
            return true;
        }

        // The '&' mnemonics and surrounding spaces are removed before comparing against the fixed
        // list and the localized labels.
        var s = N(b.Text).Replace("&", "").Trim();
        return s is "uygula" or "kaydet" or "tamam" or "apply" or "ok"
            or "projeye aktar"
            or "kaydet ve kapat"
            || s == N(OrtakDil.Metin("Uygula")) || s == N(OrtakDil.Metin("Tamam"));
    }

    private static bool IptalMi(Button b, Form f)
    {
        var iptal = f.CancelButton == b || b.DialogResult == DialogResult.Cancel;
        if (!iptal)
        {
            var s = N(b.Text);
            iptal = s is "iptal" or "vazgec" or "kapat" or "cancel";
        }

        return iptal || N(b.Text) == N(OrtakDil.Metin("İptal"));
    }

    /// <summary>
    /// Düğme gömülü pencerenin Onay, İptal ya da Varsayılan kaydet düğmesi mi?
    /// Böyle düğmeler gömülü pencerede gizlenir.
    /// </summary>
    private bool OnayIptalMi(Button b)
    {
        // Uses the form that contains the button; a button that belongs to no form is never
        // hidden.
        var f = b.FindForm();
        return f is not null && (OnayMi(b, f) || IptalMi(b, f) || VarsayilanKaydetMi(b));
    }

    /// <summary>
    /// Picks, in order: the accept button unless it saves defaults, the first button whose
    /// DialogResult is OK, then the first text-matched confirm button that is not also a cancel
    /// button. Example: with no accept button and buttons "Kaydet" and "İptal", "Kaydet" is chosen.
    /// </summary>
    private static Button? OnayDugmesi(Form f)
    {
        var d = TumDugmeler(f).ToList();
        return (f.AcceptButton is Button a && !VarsayilanKaydetMi(a) ? a : null)
               ?? d.FirstOrDefault(b => b.DialogResult == DialogResult.OK && !VarsayilanKaydetMi(b))
               ?? d.FirstOrDefault(b => OnayMi(b, f) && !IptalMi(b, f));
    }

    /// <summary>
    /// Gizlenmiş düğmelerin tıklama olayını tetiklemek için korumalı
    /// Control.OnClick yansımayla çağrılır.
    /// </summary>
    private static readonly MethodInfo? OnClickYontemi = typeof(Control)
        .GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Button.PerformClick does nothing on an invisible button, so the protected OnClick is invoked
    /// directly. An exception from a click handler arrives wrapped in TargetInvocationException,
    /// and if the method lookup failed nothing happens.
    /// </summary>
    private static void Tikla(Button b) => OnClickYontemi?.Invoke(b, [EventArgs.Empty]);

    /// <summary>Her gömülü pencereye kendi Onay düğmesi tetiklensin; False dönerse işlem iptal.</summary>
    private bool UygulaHepsi()
    {
        // Only built pages with an embedded form take part; fallback pages and tabs never opened
        // are skipped, and so are forms with no confirm button.
        foreach (var s in _sayfalar.Where(x => x.Kuruldu && x.Pencere is not null))
        {
            var pencere = s.Pencere!;
            var dugme = OnayDugmesi(pencere);
            if (dugme is null)
            {
                continue;
            }

            // Both signals are reset so that only this click's outcome counts.
            s.Onaylandi = false;
            pencere.DialogResult = DialogResult.None;
            try
            {
                Tikla(dugme);
            }
            catch (Exception ex)
            {
                _sekmeler.SelectedTab = s.Sekme;
                Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Either the form tried to close with OK, which FormClosing recorded, or its handler
            // set DialogResult to OK without closing.
            var tamam = s.Onaylandi || pencere.DialogResult == DialogResult.OK;
            pencere.DialogResult = DialogResult.None;
            // A confirm that did not report OK stops the pass and shows that tab; pages earlier in
            // the list have already had their callbacks run.
            if (!tamam)
            {
                _sekmeler.SelectedTab = s.Sekme;
                return false;
            }

            try
            {
                // The callback runs only after this page's confirm reported OK.
                s.Tamam?.Invoke();
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, ex.Message, s.Tanim.Baslik, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        return true;
    }

    private void Uygula()
    {
        if (!UygulaHepsi())
        {
            return;
        }

        // Closes only when every built page confirmed and its callback succeeded.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void VarsayilanKaydet()
    {
        // Current values are applied first, so the defaults saved match what is shown.
        if (!UygulaHepsi())
        {
            return;
        }

        var tamam = new List<string>();
        var hata = new List<string>();
        foreach (var s in _sayfalar.Where(x => x.Kuruldu))
        {
            var pencere = s.Pencere;
            // Searches every button, including the hidden ones, for a save-as-default button;
            // pages with no form get null.
            var dugme = pencere is null ? null : TumDugmeler(pencere).FirstOrDefault(VarsayilanKaydetMi);
            if (dugme is not null)
            {
                try
                {
                    Tikla(dugme);
                    tamam.Add(s.Tanim.Baslik);
                }
                catch (Exception ex)
                {
                    hata.Add(s.Tanim.Baslik + ": " + ex.Message);
                }

                if (pencere is not null)
                {
                    pencere.DialogResult = DialogResult.None;
                }

                continue;
            }

            // The delegate is used only when no such button exists; an exception counts as
            // failure.
            if (s.Tanim.VarsayilanKaydet is not null)
            {
                bool ok;
                try
                {
                    ok = s.Tanim.VarsayilanKaydet();
                }
                catch
                {
                    ok = false;
                }

                (ok ? tamam : hata).Add(s.Tanim.Baslik);
            }
        }

        // Only built tabs take part, so nothing is saved when no tab with save support has been
        // opened.
        if (tamam.Count == 0 && hata.Count == 0)
        {
            Mesaj.Show(this, OrtakDil.Metin("Varsayılan olarak kaydedilecek ayar yok (önce ilgili sekmeye girin)."), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var ileti = OrtakDil.Metin("Varsayılan olarak kaydedildi:") + " " + string.Join(", ", tamam);
        if (hata.Count > 0)
        {
            ileti += "\n" + OrtakDil.Metin("Kaydedilemedi:") + " " + string.Join(", ", hata);
        }

        Mesaj.Show(this, ileti, Text, MessageBoxButtons.OK, hata.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
    }

    /// <summary>
    /// Olustur returns the form to embed and a callback that UygulaHepsi runs after that form
    /// confirms; the optional YedekMenu feeds the fallback page, and VarsayilanKaydet saves
    /// defaults when the form has no such button.
    /// </summary>
    internal sealed record SayfaTanimi(
        string Baslik,
        TabPage ModulSekmesi,
        Func<(Form Pencere, Action Tamam)> Olustur,
        Func<ToolStripMenuItem?>? YedekMenu = null,
        Func<bool>? VarsayilanKaydet = null);

    private sealed class Sayfa
    {
        public required SayfaTanimi Tanim { get; init; }
        public required TabPage Sekme { get; init; }
        /// <summary>
        /// Null until a form is embedded, and set back to null when the tab falls back to menu
        /// buttons.
        /// </summary>
        public Form? Pencere;
        public Action? Tamam;
        public bool Kuruldu;
        /// <summary>
        /// Set by the embedded form's FormClosing handler when it tries to close with an OK result;
        /// cleared before each confirm click.
        /// </summary>
        public bool Onaylandi;
    }
}
