/*
 * Builds the results half of the wizard window and keeps the preview in step with the inputs.
 * DesenVeSonucPaneliniKur lays out a split view with a painted chart on the left. On the right it
 * places action buttons, a message list and a tab set of read-only grids and text boxes.
 * SekmeDegisti drives step navigation and calls OnizlemeyiGuncelle, which gathers the inputs,
 * rebuilds the model into chv and repaints. KabarmaDenetimleriniGuncelle and OnizlemeyiCiz then
 * read that same chv, while CiktiButonlariniGuncelle gates the output buttons on kosumSonucu,
 * tasarimCiktisi, sonuc and kosumSuruyor.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Configures the form's existing control fields rather than creating new ones, and returns the
    /// SplitContainer for the caller to place. It should run once, because each run adds further
    /// Paint, Click, Tick and SelectionChanged handlers to the same fields.
    /// </summary>
    private Control DesenVeSonucPaneliniKur()
    {
        var sc = new SplitContainer { Orientation = Orientation.Vertical };

        cht.Dock = DockStyle.Fill;
        cht.BackColor = Color.White;
        // Painting is delegated to SonucCiz. The Resize handler invalidates the whole control, so
        // the chart is redrawn for the new client size rather than only in newly exposed areas.
        cht.Paint += (_, e) => SonucCiz(e.Graphics);
        cht.Resize += (_, _) => cht.Invalidate();
        sc.Panel1.Controls.Add(cht);

        var right = new Panel { Dock = DockStyle.Fill };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = true };
        chx.Text = U.Pick("Desen Hesabı (15 yöntem)", "15 Pattern Calculation");
        chx.Size = new Size(210, 30);
        chx.Click += (_, _) => BoySihirbaziniCalistir();
        chy.Size = new Size(200, 22);
        buttons.Controls.Add(chx);
        buttons.Controls.Add(chy);
        chz.Text = U.Pick("Tasarımı Hesapla", "Calculate Design");
        chz.AutoSize = true;
        chz.MinimumSize = new Size(80, 28);
        // Starts disabled and is not enabled anywhere in this method; a click runs TasarimiBaslat.
        chz.Enabled = false;
        chz.Click += (_, _) => TasarimiBaslat();
        cia.AutoSize = true;
        cia.ForeColor = Color.FromArgb(31, 56, 100);
        cia.Padding = new Padding(6, 7, 0, 0);
        // Only the Tick handler is attached here; this method neither sets the timer's interval
        // nor starts it.
        cib.Tick += ZamanlayiciTik;
        buttons.Controls.Add(chz);
        buttons.Controls.Add(cia);

        var result = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = true };
        // Both report buttons call RaporuKaydet. Each minimum width keeps AutoSize from shrinking
        // its button below that width, with a minimum height of 28.
        ButonHazirla(civ, U.Pick("Özet Raporu…", "Summary Report…"), RaporuKaydet, 150);
        ButonHazirla(ciw, U.Pick("Ayrıntılı Rapor…", "Detailed Report…"), RaporuKaydet, 120);
        ButonHazirla(cix, U.Pick("Excel'e Aktar…", "Export to Excel…"), ExcelAktar, 120);
        ButonHazirla(ciy, U.Pick("Önizleme…", "Preview…"), OnizlemePenceresiniAc, 150);
        ButonHazirla(ciz, U.Pick("Test Raporu (dev)…", "Test Report (dev)…"), SeveAktar, 160);
        foreach (var b in new[] { civ, ciw, cix, ciy, ciz })
            result.Controls.Add(b);

        TabloyuHazirla(cif);
        cif.AllowUserToAddRows = false;
        cif.AllowUserToDeleteRows = false;
        cif.ReadOnly = true;
        cif.Dock = DockStyle.Fill;
        // Columns.Add takes the column Name first and the header text second, so lookups by name
        // use the first string whichever header text is shown.
        cif.Columns.Add("Desen", U.Pick("Desen", "Pattern"));
        cif.Columns.Add("Q", U.Pick("Q", "Q"));
        cif.Columns.Add("Ss en iyi mod", U.Pick("Ss en iyi mod", "Ss best mode"));
        cif.Columns.Add("Q en iyi mod", U.Pick("Q en iyi mod", "Q best mode"));
        cif.Columns.Add("Satır/Şev", U.Pick("Satır/Şev", "Rows/Slope"));
        cif.Columns.Add("Kademe OD", U.Pick("Kademe OD", "Tier OD"));
        cif.Columns.Add("Q kontrolü", U.Pick("Q kontrolü", "Q check"));
        cif.Columns.Add("¥'őf kontrolü", U.Pick("¥'őf kontrolü", "¥'őf check"));

        TabloyuHazirla(cil);
        cil.AllowUserToAddRows = false;
        cil.AllowUserToDeleteRows = false;
        cil.ReadOnly = true;
        cil.Dock = DockStyle.Fill;
        // Pairs of column name and header text; the four FS headers are fixed strings, while the
        // rest go through U.Pick.
        foreach (var (isim, baslik) in new[]
        {
            ("Desen", U.Pick("Desen", "Pattern")), ("Q", U.Pick("Q", "Q")), ("FS.Statik", "FS.Static"), ("FS.Bishop", "FS.Bishop"),
            ("FS.Janbu Basit", "FS.Janbu Simp."), ("FS.Janbu Duzeltilmis", "FS.Janbu Corr."),
            ("Sektor Q kontrolu", U.Pick("Q kontrolü", "Q check")), ("Sektor Su kontrolu", U.Pick("¥'őf kontrolü", "¥'őf check")),
        }) cil.Columns.Add(isim, baslik);

        TabloyuHazirla(cim);
        cim.AllowUserToAddRows = false;
        cim.AllowUserToDeleteRows = false;
        cim.ReadOnly = true;
        cim.Dock = DockStyle.Fill;
        foreach (var (isim, baslik) in new[]
        {
            ("Mod (Ss / FS)", U.Pick("Mod (Ss / FS)", "Mode (Ss / FS)")), ("Ss (kPa)", "(kPa)"),
            ("K", "K"), ("Fs", "Fs"), ("Desen", U.Pick("Desen", "Pattern")), ("Duvar >= Desen?", U.Pick("Duvar >= Desen?", "Wall >= Desen?")),
        }) cim.Columns.Add(isim, baslik);

        cin.Multiline = true;
        cin.ReadOnly = true;
        cin.ScrollBars = ScrollBars.Both;
        cin.WordWrap = false;
        cin.Dock = DockStyle.Fill;
        cin.Font = new Font("Consolas", 9F);

        chw.Multiline = true;
        chw.ReadOnly = true;
        chw.ScrollBars = ScrollBars.Vertical;
        chw.Dock = DockStyle.Fill;
        chw.Font = new Font("Consolas", 9F);

        cij.Dock = DockStyle.Fill;
        cij.TabPages.Add(SekmeOlustur(U.Pick("Desen Sonuçları", "Pattern Results"), cif));
        cij.TabPages.Add(SekmeOlustur(U.Pick("ŐF.Statik kırılımı", "ŐF.Static breakdown"), cil));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Ss / çarpanlar", "Ss / factors"), cim));

        TabloyuHazirla(cio);
        cio.AllowUserToAddRows = false;
        cio.AllowUserToDeleteRows = false;
        cio.ReadOnly = true;
        cio.Dock = DockStyle.Fill;

        cip.Multiline = true;
        cip.ReadOnly = true;
        cip.ScrollBars = ScrollBars.Vertical;
        // Takes a fixed 130 px strip at the bottom of wp, and cio fills the space that remains.
        cip.Dock = DockStyle.Bottom;
        cip.Height = 130;

        var wp = new Panel { Dock = DockStyle.Fill };
        // WinForms docks the last-added control first, so cip claims its bottom strip before the
        // Fill-docked cio takes the rest.
        wp.Controls.Add(cio);
        wp.Controls.Add(cip);

        ciq.Multiline = true;
        ciq.ReadOnly = true;
        ciq.ScrollBars = ScrollBars.Both;
        ciq.WordWrap = false;
        ciq.Dock = DockStyle.Fill;
        ciq.Font = new Font("Consolas", 9F);

        TabloyuHazirla(cir);
        cir.AllowUserToAddRows = false;
        cir.AllowUserToDeleteRows = false;
        cir.ReadOnly = true;
        cir.Dock = DockStyle.Fill;
        cir.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        // Every change of selection in cir triggers CizelgeyiGuncelle, including selection changes
        // made by code while rows are loaded.
        cir.SelectionChanged += (_, _) => CizelgeyiGuncelle();

        TabloyuHazirla(cis);
        cis.AllowUserToAddRows = false;
        cis.AllowUserToDeleteRows = false;
        cis.ReadOnly = true;
        cis.Dock = DockStyle.Bottom;
        cis.Height = 170;

        cit.Multiline = true;
        cit.ReadOnly = true;
        cit.ScrollBars = ScrollBars.Vertical;
        cit.Dock = DockStyle.Top;
        cit.Height = 110;

        var kp = new Panel { Dock = DockStyle.Fill };
        // Because of reverse-order docking, cit (Top, 110 px) and cis (Bottom, 170 px) are laid
        // out first, and cir fills the middle.
        kp.Controls.Add(cir);
        kp.Controls.Add(cis);
        kp.Controls.Add(cit);

        ciu.Multiline = true;
        ciu.ReadOnly = true;
        ciu.ScrollBars = ScrollBars.Both;
        ciu.WordWrap = false;
        ciu.Dock = DockStyle.Fill;
        ciu.Font = new Font("Consolas", 9F);

        cij.TabPages.Add(SekmeOlustur(U.Pick("Sonuç ve Çıktı", "Output"), wp));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Hesap Ayrıntıları", "Calculation Details"), ciq));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Sektör", "Sector"), kp));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Sektör Ayrıntıları", "Sector Details"), ciu));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Dize dağılımları", "String profiles"), cin));
        cij.TabPages.Add(SekmeOlustur(U.Pick("Desen kesitleri", "Pattern sections"), chw));

        right.Controls.Add(cij);
        cik.Dock = DockStyle.Top;
        cik.Height = 96;
        cik.IntegralHeight = false;
        cik.Font = new Font("Segoe UI Semibold", 9F);
        cik.ForeColor = Color.FromArgb(185, 28, 28);
        cik.BackColor = Color.FromArgb(255, 245, 245);
        cik.HorizontalScrollbar = true;

        // These are added after cij, so docking stacks buttons at the very top, result beneath it
        // and cik beneath that, and cij fills the remaining area.
        right.Controls.Add(cik);
        right.Controls.Add(result);
        right.Controls.Add(buttons);

        sc.Panel2.Controls.Add(right);

        sc.SizeChanged += (_, _) =>
        {
            // Keeps the divider centred; for example, a width of 1200 puts it at 600. At 400 px or
            // narrower, the previous distance is left unchanged.
            if (sc.Width > 400)
                sc.SplitterDistance = sc.Width / 2;
        };

        // Sets the first enabled state of the five output buttons from whatever run and result
        // state exists at build time.
        CiktiButonlariniGuncelle();
        return sc;
    }

    /// <summary>
    /// Creates a new auto-sizing button with a 28 px minimum height, and runs the action on each
    /// click.
    /// </summary>
    private static Button ButonOlustur(string text, Action action, int minWidth)
    {
        var button = new Button { Text = text, AutoSize = true, MinimumSize = new Size(minWidth, 28) };
        button.Click += (_, _) => action();
        return button;
    }

    /// <summary>
    /// Applies the same setup to an existing button. Calling it twice on one button attaches two
    /// Click handlers, so the action then runs twice per click.
    /// </summary>
    private static void ButonHazirla(Button button, string text, Action action, int minWidth)
    {
        button.Text = text;
        button.AutoSize = true;
        button.MinimumSize = new Size(minWidth, 28);
        button.Click += (_, _) => action();
    }

    private void CiktiButonlariniGuncelle()
    {
        // The detailed report needs both kosumSonucu and tasarimCiktisi; the other four outputs need only a valid
        // sonuc. While kosumSuruyor is set, all five stay disabled.
        bool hazir = kosumSonucu != null && tasarimCiktisi != null && !kosumSuruyor;
        ciw.Enabled = hazir;
        ciy.Enabled = sonuc is { Gecerli: true } && !kosumSuruyor;
        cix.Enabled = sonuc is { Gecerli: true } && !kosumSuruyor;
        civ.Enabled = sonuc is { Gecerli: true } && !kosumSuruyor;
        ciz.Enabled = sonuc is { Gecerli: true } && !kosumSuruyor;
    }

    private void SekmeDegisti()
    {
        // With N tabs, Back is enabled from the second tab on and the last tab shows Finish. With
        // 8 tabs, for example, index 6 calls HedefleriDoldur, and index 7 calls hesapla and hides
        // the drawing panel's parent.
        int s = sekmeler.SelectedIndex;
        geriDugmesi.Enabled = s > 0;
        ileriDugmesi.Text = s == sekmeler.TabCount - 1 ? U.Pick("Bitir", "Finish") : U.Pick("İleri ->", "Next ->");
        adimEtiketi.Text = U.Pick($"Adım {s + 1} / {sekmeler.TabCount}", $"Step {s + 1} / {sekmeler.TabCount}");
        AyarOzetiniGuncelle();
        TmaksKaynaginaGoreGorunumuGuncelle();
        if (s == sekmeler.TabCount - 2)
            HedefleriDoldur();
        if (s == sekmeler.TabCount - 1)
            hesapla();
        // The drawing panel is visible on every step except the last; the null check handles a
        // panel that has not been parented.
        if (cizimPaneli.Parent != null)
            cizimPaneli.Parent.Visible = s < sekmeler.TabCount - 1;
        // OnizlemeyiGuncelle returns immediately on the last tab, so the preview is rebuilt only
        // on the earlier steps.
        OnizlemeyiGuncelle();
    }

    private void DegisiklikOlaylariniBagla(Control ac)
    {
        // Walks the control tree under ac recursively and hooks each input type to its own change
        // handler. Grids react both to cell edits and to row removal.
        foreach (Control c in ac.Controls)
        {
            if (c is NumericUpDown nud)
            {
                nud.ValueChanged += GirdiDegisti1;
                // Skips recursion into the NumericUpDown's own child controls, so its inner parts
                // are not hooked as separate inputs.
                continue;
            }
            else if (c is ComboBox cb)
                cb.SelectedIndexChanged += GirdiDegisti2;
            else if (c is CheckBox cbx)
                cbx.CheckedChanged += GirdiDegisti3;
            else if (c is TextBox tb)
                tb.TextChanged += GirdiDegisti4;
            else if (c is DataGridView dg)
            {
                dg.CellValueChanged += GirdiDegisti;
                dg.RowsRemoved += GirdiDegisti;
            }

            // Containers such as panels match none of the branches but are still searched through
            // this recursive call.
            DegisiklikOlaylariniBagla(c);
        }
    }

    private void OnizlemeyiErtele()
    {
        // Stopping before starting restarts the interval. A burst of calls therefore produces a
        // single Tick, and only after a full interval passes with no further call.
        gecikmeZamanlayicisi.Stop();
        gecikmeZamanlayicisi.Start();
    }

    /// <summary>Secili sekmeye gore onizleme modunu verir.</summary>
    private ZeminCivisiSihirbaziForm.OnizlemeVurgusu OnizlemeModu() => sekmeler.SelectedIndex switch
    {
        1 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.a,
        2 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.B,
        3 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.b,
        4 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.C,
        5 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.c,
        6 => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.D,
        _ => ZeminCivisiSihirbaziForm.OnizlemeVurgusu.a
    };

    private void OnizlemeyiGuncelle()
    {
        // Nothing is rebuilt on the last tab.
        if (sekmeler.SelectedIndex >= sekmeler.TabCount - 1)
            return;
        try
        {
            // veriToplaUi must run first so that girdi reflects the current controls before Kur
            // builds the model from it.
            veriToplaUi();
            chv = ZeminCivisiSihirbazi.Kur(girdi);
        }
        catch (System.Exception ex)
        {
            // A failed build clears chv, so later drawing has no stale model. It shows the
            // exception message, repaints and skips the heave-control update.
            chv = null;
            baslikEtiketi.Text = U.Pick("Model kurulamadı: ", "Could not build the model: ") + ex.Message;
            cizimPaneli.Invalidate();
            return;
        }
        KabarmaDenetimleriniGuncelle();
        // Only the first entry of Hatalar is shown, in Firebrick. When there are none, the label
        // returns to the normal text colour and reports the row and tier counts.
        var uyari = chv.Hatalar.FirstOrDefault();
        baslikEtiketi.ForeColor = uyari is null ? SystemColors.ControlText : Color.Firebrick;
        baslikEtiketi.Text = uyari is not null
            ? "Önizleme: " + uyari
            : U.Pick($"Duvar geçerli: {chv.Duvar.Siralar.Count} sıra, {chv.Duvar.KademeKotlari.Count} kademe.", $"Duvar valid: {chv.Duvar.Siralar.Count} rows, {chv.Duvar.KademeKotlari.Count} kontrol line(s).");
        cizimPaneli.Invalidate();
    }

    private void KabarmaDenetimleriniGuncelle()
    {
        // When chv is null, a fresh empty ZeminCivisiDuvari is passed, so KabarmaGirdisiKur always
        // receives a wall.
        var kabarma = ZeminCivisiTasarim.KabarmaGirdisiKur(girdi, chv?.Duvar ?? new ZeminCivisiDuvari());
        // The three controls follow Uygulanir together, and cfi also requires cfh to be checked.
        cff.Enabled = cfg.Enabled = cfh.Enabled = kabarma.Uygulanir;
        cfi.Enabled = kabarma.Uygulanir && cfh.Checked;
        // Su is shown with at most one decimal in the current culture; for example, 37.46 gives
        // "37.5" and 42.0 gives "42". Otherwise UygulanmazNedeni is shown in parentheses.
        cfe.Text = kabarma.Uygulanir
            ? U.Pick("Taban kabarması: Su = " + kabarma.SuKpa.ToString("0.#", CultureInfo.CurrentCulture) + " kPa",
                     "Base heave: Su = " + kabarma.SuKpa.ToString("0.#", CultureInfo.CurrentCulture) + " kPa")
            : U.Pick("Taban kabarması uygulanmaz (", "Base heave not applicable (") + kabarma.UygulanmazNedeni + ")";
    }

    /// <summary>
    /// Draws only the wall being edited, since no run result is passed. The highlight comes from
    /// OnizlemeModu, which maps tabs 1 to 6 to their own modes and every other index, including 0,
    /// to the same mode as tab 1.
    /// </summary>
    private void OnizlemeyiCiz(Graphics g) =>
        DuvarKesitiniCiz(g, cizimPaneli.ClientSize, chv, (ZeminCivisiKosumSonucu?)null, OnizlemeModu());

    /// <summary>Tabaka tablosuna iki ornek satir ekler.</summary>
    private void OrnekTabakalariEkle()
    {
        // Each row supplies eleven cells, all as strings, in the order of cfj's columns.
        cfj.Rows.Add(new object[] { U.Pick("D1", "D1"), "18", "18", "32", "0", "0", "0", U.Pick("Kil", "Clay"), "0", U.Pick("Çakıl", "Gravel"), "0" });
        cfj.Rows.Add(new object[] { U.Pick("KC", "KC"), "10.5", "32", "0", "50", "3", "0", U.Pick("Kil", "Clay"), "0", U.Pick("Çakıl", "Gravel"), "0" });
    }
}
