/*
 * A modal dialog that edits a HesapAyarlari and hands a new one back through Sonuc. The
 * constructor builds the designer table and fills each option combo from its AyarKaydi definition.
 * It then loads clamped numeric values and adds three code-built top panels: the transient start,
 * the assumption flags and the interface language. Combo choices pass through
 * Secenek_SelectionChangeCommitted, which rolls back any option that is not Gercek to the index
 * kept in Tag. The OK handler builds the new settings from the controls, copies fields the dialog
 * does not edit from the starting settings, and then saves the language. The static
 * varsayimlarAcik flag carries the advanced-rows state from one dialog to the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ayarlar;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// GARNEREX hesap ayarları penceresi: yöntem seçenekleri, sayısal parametreler, yönetmelik varsayımları ve arayüz dili.
/// Onaylı olmayan seçenekler seçilemez; seçilmeye çalışıldığında uyarı gösterilir.
/// </summary>
public sealed partial class AyarlarPenceresi : Form
{
    /// <summary>
    /// Kept for the OK handler, which copies the fields this dialog does not edit from it and
    /// checks whether a renvefen-emme multiplier was stored before.
    /// </summary>
    private readonly HesapAyarlari baslangicAyarlari;

    /// <summary>Pencere kapandığında geçerli olan ayarlar; iptal edilirse başlangıç ayarları kalır.</summary>
    public HesapAyarlari? Sonuc { get; private set; }

    /// <summary>
    /// This maps each combo to its option definition. It is filled by SecenekleriDoldur and read
    /// when building the source list.
    /// </summary>
    private readonly Dictionary<ComboBox, SecenekTanimi> secenekTanimlari = [];

    /// <summary>
    /// The order inside this constructor matters: the designer controls must exist before they are
    /// filled, and every combo must be filled before the source list is built.
    /// </summary>
    public AyarlarPenceresi(HesapAyarlari mevcut)
    {
        InitializeComponent();
        baslangicAyarlari = mevcut;
        // Sonuc starts as the passed-in settings, so cancelling returns them unchanged.
        Sonuc = mevcut;

        // Each call also registers the combo in secenekTanimlari, so only combos filled here take
        // part in the source list and in the option lookups.
        SecenekleriDoldur(comboAkisRejimi, AyarKaydi.AkisRejimi, mevcut.AkisRejimi);
        SecenekleriDoldur(comboCozucu, AyarKaydi.Cozucu, mevcut.Cozucu);
        SecenekleriDoldur(comboAgTuru, AyarKaydi.AgTuru, mevcut.AgTuru);
        SecenekleriDoldur(comboKuyuYontemi, AyarKaydi.KuyuYontemi, mevcut.KuyuYontemi);
        SecenekleriDoldur(comboKabarmaOlcutu, AyarKaydi.KabarmaOlcutu, mevcut.KabarmaOlcutu);
        SecenekleriDoldur(comboDusurmeOturmasi, AyarKaydi.DusurmeOturmasi, mevcut.DusurmeOturmasi);
        // A NumericUpDown throws when Value is outside its Minimum–Maximum range, so stored values
        // are clamped to the designer limits first. For example, HedefKenarM = 0 shows as 0.01 and
        // 80 shows as 50.
        numHedefKenar.Value = (decimal)Math.Clamp(mevcut.HedefKenarM, 0.01, 50.0);
        numKabarmaGuvenligi.Value = (decimal)Math.Clamp(mevcut.IstenenKabarmaGuvenligi, 1.0, 5.0);
        numAkimCizgisi.Value = Math.Clamp(mevcut.AkimCizgisiSayisi, 0, 200);
        SecenekleriDoldur(comboHasarOlcutu, AyarKaydi.HasarOlcutu, mevcut.HasarOlcutu);
        // A stored total of 0 days shows as 0.01 and 250000 shows as 100000, the limits the
        // designer gives this box.
        numZamanToplam.Value = (decimal)Math.Clamp(mevcut.ZamanToplamGun, 0.01, 100_000.0);
        // The step count is an int and is clamped to 1..5000 before it is converted to decimal for
        // Value.
        numZamanAdim.Value = Math.Clamp(mevcut.ZamanAdimSayisi, 1, 5_000);
        numOturmaAraligi.Value = (decimal)Math.Clamp(mevcut.OturmaIstasyonAraligiM, 0.1, 100.0);
        numHydGammaDst.Value = (decimal)Math.Clamp(mevcut.HydGammaDst, 0.5, 5.0);
        numHydGammaStb.Value = (decimal)Math.Clamp(mevcut.HydGammaStb, 0.5, 2.0);

        // Advanced rows open if they were left open in an earlier dialog, or if any advanced value
        // differs from its default. The defaults checked are the Varsayilan codes, 10 streamlines,
        // 1.35 and 0.9. The gamma values are compared with a 1e-9 tolerance because they are
        // doubles.
        checkVarsayimlar.Checked = varsayimlarAcik || mevcut.Cozucu != AyarKaydi.Cozucu.Varsayilan
            || mevcut.AgTuru != AyarKaydi.AgTuru.Varsayilan
            || mevcut.KuyuYontemi != AyarKaydi.KuyuYontemi.Varsayilan
            || mevcut.AkimCizgisiSayisi != 10
            || Math.Abs(mevcut.HydGammaDst - 1.35) > 1e-9 || Math.Abs(mevcut.HydGammaStb - 0.9) > 1e-9;
        // Scrolling is needed because the advanced rows can open and the top panels take space
        // from the docked table.
        tableAyarlar.AutoScroll = true;
        // The 40-pixel margin leaves room below the last row when the table is scrolled to its
        // end.
        tableAyarlar.AutoScrollMargin = new Size(0, 40);
        // Row visibility is applied once here, because setting Checked in the constructor may
        // happen before the user sees the form.
        GelismisSatirlariGoster(checkVarsayimlar.Checked);

        // This must run after every combo is filled, because it reads their selected items.
        KaynaklariGuncelle();

        // Each of these three methods adds a Top-docked panel after the designer controls and adds
        // its height to the form. The language panel is added last and so sits at the very top.
        ZamanBaslangiciPaneliniKur(mevcut);
        VarsayimPaneliniEkle(mevcut);
        DilPaneliniEkle();
    }

    #region Yönetmelik varsayımları

    /// <summary>Akış, renvefen-emme ve serbest yüzey seçeneklerini içeren üst paneli ekler.</summary>
    private void VarsayimPaneliniEkle(HesapAyarlari ayarlar)
    {
        // The Height of 88 must stay equal to the amount added to the form at the end of this
        // method, or the table below loses or gains space.
        FlowLayoutPanel panel = new()
        {
            Dock = DockStyle.Top, Height = 88, Padding = new Padding(12, 6, 12, 0),
            BackColor = Color.FromArgb(246, 249, 252), WrapContents = true, Name = "panelVarsayimAyar",
        };
        // One font object is shared by every control in this panel.
        Font yaziTipi = new("Segoe UI", 9F);

        // These controls are created here rather than in InitializeComponent, so their fields hold
        // null until the constructor reaches this call. buttonTamam_Click reads all of them.
        checkDoygunOlmayanAkis = new()
        {
            AutoSize = true, Font = yaziTipi, Name = "checkDoygunOlmayanAkis",
            Checked = ayarlar.DoygunOlmayanAkis, Margin = new Padding(0, 3, 14, 0),
            Text = OrtakDil.Sec("Yüzeyde atık su / drenaj akışı (granüler zeminde geçirimlilik ÷ 4 — nizamname Sınıfı 1)", "浸透性土の透水係数を4で割った値になる（規定 分類 1）"),
        };
        checkRenvefenEmme = new()
        {
            AutoSize = true, Font = yaziTipi, Name = "checkRenvefenEmme",
            Checked = ayarlar.RenvefenEmmeAktarimi, Margin = new Padding(0, 3, 8, 0),
            Text = OrtakDil.Sec("Kum/çakıl için renvefen-emme ile özetle:", "砂礫では毛管で要約する:"),
        };
        Label labelCarpan = new()
        {
            AutoSize = true, Font = yaziTipi, Text = "×",
            Margin = new Padding(0, 6, 4, 0),
        };
        // EtkinRenvefenEmmeCarpani must lie between 0 and 1, or assigning Value throws.
        numRenvefenEmmeCarpani = new()
        {
            Width = 70, Font = yaziTipi, Name = "numRenvefenEmmeCarpani",
            DecimalPlaces = 2, Increment = 0.05M, Minimum = 0, Maximum = 1,
            TextAlign = HorizontalAlignment.Right, Value = (decimal)ayarlar.EtkinRenvefenEmmeCarpani,
        };
        // The handler reads the checkNewton field only when it runs, so attaching it before
        // checkNewton is created below works. The Newton option is usable only while unsaturated
        // flow is on.
        checkDoygunOlmayanAkis.CheckedChanged += delegate { checkNewton.Enabled = checkDoygunOlmayanAkis.Checked; };
        // The multiplier box is editable only while renvefen-emme is checked. Its value is still
        // read on OK when a multiplier was stored before.
        checkRenvefenEmme.CheckedChanged += delegate { numRenvefenEmmeCarpani.Enabled = checkRenvefenEmme.Checked; };
        // Its Checked state alone decides DoygunOlmayanYontem on OK. Whether the box is enabled
        // plays no part in that.
        checkNewton = new()
        {
            AutoSize = true, Font = yaziTipi, Name = "checkNewton",
            Checked = ayarlar.NewtonYontemi, Margin = new Padding(0, 3, 14, 0),
            Text = OrtakDil.Sec("Sızma hattı serbest yüzeyli çözülsün ve nizamname s = φ(h/u) düşme oturmasını izin-whitelist'inde seçili yöntemle üret (0 = h A / kh(h+u), L ≈ u, sınavlı doğruluk)", "浸潤線を自由面付きで解き、規定 s = φ(h/u) 低下を、許可対象リストで選択した方法で算出する（0 = h A / kh(h+u)、L ≈ u、検証済精度）"),
        };
        // Checked was set in the initializers before the CheckedChanged handlers were attached, so
        // the starting Enabled states are set by hand.
        checkNewton.Enabled = checkDoygunOlmayanAkis.Checked;
        numRenvefenEmmeCarpani.Enabled = checkRenvefenEmme.Checked;

        panel.Controls.Add(checkDoygunOlmayanAkis);
        panel.Controls.Add(checkNewton);
        // The break starts the renvefen-emme checkbox and its multiplier on a new line.
        panel.SetFlowBreak(checkNewton, true);
        panel.Controls.Add(checkRenvefenEmme);
        panel.Controls.Add(labelCarpan);
        panel.Controls.Add(numRenvefenEmmeCarpani);

        // One ToolTip instance serves all four controls of this panel.
        ToolTip ipucu = new();
        ipucu.SetToolTip(checkDoygunOlmayanAkis, OrtakDil.Sec(
            "İşaretlenirse kır noktasının üst tablası akışı boşaltmaz sayılır (G ölçütü = 1, debi ölçülü alttan). Çakıl/irice çakılda gerçek akış granüldür — bilinçle kullanın; nizamnamenin Sınıf-1 sayılan zeminlerde uyguladığı geçirimlilik ÷ 4 ile çakışır.",
            "チェックすると、折れ点の上位帯水層は流出しないとみなされる（G基準 = 1、下位側の流量を測定）。礫・粗礫では実際の流れは粒状である。規定が分類1として扱う土（透水係数 ÷4）と重なるので、それを踏まえて使用すること。"));
        ipucu.SetToolTip(checkRenvefenEmme, OrtakDil.Sec(
            "Kum/çakıl tabakası renvefen ile: κ_e × h(ML) ile (sžΔh) akış demeti oluşur ve akım çizgileri renvefen içinden iner; çizgi aralığı kör katsayılı formülle akarsu ile aynı bakış açısıyla hesaplanır, alanları devlet yöntemiyle düzeltilir. İşaretsiz: eski davranış (akarsuyun altı boyunca sabit dalma → yön kuralı), koptuktan sonra akım çizgisi çizilmez.",
            "砂礫層を毛管として扱う場合：κ_e × h(ML) による（s×h）流れの束が形成され、流線は毛管内を通る。流線間隔は総数係数で要約して河川と同じ見方で計算し、面積は設計基準による補正を行う。チェックなし：従来の挙動（河川の下まで一定に沈む → 向き規定）、切り離れた後は流線は描かない。"));
        ipucu.SetToolTip(checkNewton, OrtakDil.Sec("Yalnız daralan kanal için sınanmıştır; tersine genişleyen (u < 4/3 ∆y) geçişte denetiminde sessizce genel katsayıya döner.", "狭小化する水路に対してのみ検証済み；広がる（u < 4/3 Δy）区間に適用した場合は、設計チェックの内部で、暗黙のうちに一般係数に戻る。"));
        ipucu.SetToolTip(numRenvefenEmmeCarpani, OrtakDil.Sec("Renvefen-emme çarpanı (0 – 1).", "毛管係数（0 – 1）。"));
        // This ToolTip is not in the components container, so it is disposed when the form closes.
        FormClosed += delegate { ipucu.Dispose(); };

        Controls.Add(panel);
        // The form grows by the panel height, so the docked table keeps the same space.
        Height += 88;
    }

    /// <summary>
    /// Zamana bağlı çözümün başlangıç koşulu paneli: düzgün (başlangıç su kotu) ya da su tablası
    /// başlangıcı; su tablası kotu ve emme sınırı isteğe bağlı verilir.
    /// </summary>
    private void ZamanBaslangiciPaneliniKur(HesapAyarlari ayarlar)
    {
        // WrapContents is false, so all six controls stay on one row of this 36-pixel panel. That
        // height must match the amount added to the form below.
        FlowLayoutPanel panel = new()
        {
            Dock = DockStyle.Top, Height = 36, Padding = new Padding(12, 4, 12, 0),
            BackColor = Color.FromArgb(246, 249, 252), WrapContents = false, Name = "panelZamanBaslangici",
        };
        Font yaziTipi = new("Segoe UI", 9F);
        Label etiket = new()
        {
            AutoSize = true, Font = yaziTipi, Margin = new Padding(0, 6, 6, 0),
            Text = OrtakDil.Sec("Zamanlı çözüm başlangıcı:", "Transient start:"),
        };
        comboZamanBaslangici = new()
        {
            DropDownStyle = ComboBoxStyle.DropDownList, Width = 170, Font = yaziTipi, Name = "comboZamanBaslangici",
        };
        comboZamanBaslangici.Items.AddRange(new object[]
        {
            OrtakDil.Sec("Başlangıç su kotu", "Initial water level"),
            OrtakDil.Sec("Su tablası (emme sınırlı)", "Water table (suction-limited)"),
        });
        // Index 1 means a water-table start. The OK handler maps index 1 back to "NInitialDynamic"
        // and any other index to null, so the item order here must not change.
        comboZamanBaslangici.SelectedIndex = ayarlar.SuTablasiBaslangici ? 1 : 0;
        // The box is checked only when a level was stored, so a null stored value leaves it
        // unchecked.
        checkBaslangicSuTablasi = new()
        {
            AutoSize = true, Font = yaziTipi, Name = "checkBaslangicSuTablasi", Margin = new Padding(12, 5, 4, 0),
            Text = OrtakDil.Sec("Su tablası kotu (m):", "Water table level (m):"),
            Checked = ayarlar.BaslangicSuTablasiKotuM.HasValue,
        };
        // A null stored level shows as 0. The clamp uses the same range as Minimum and Maximum so
        // that assigning Value cannot throw. For example, 12000 shows as 10000.
        numBaslangicSuTablasi = new()
        {
            Width = 70, Font = yaziTipi, Name = "numBaslangicSuTablasi", DecimalPlaces = 2,
            Minimum = -10_000, Maximum = 10_000, TextAlign = HorizontalAlignment.Right,
            Value = (decimal)Math.Clamp(ayarlar.BaslangicSuTablasiKotuM ?? 0d, -10_000d, 10_000d),
        };
        checkBaslangicEmme = new()
        {
            AutoSize = true, Font = yaziTipi, Name = "checkBaslangicEmme", Margin = new Padding(12, 5, 4, 0),
            Text = OrtakDil.Sec("Emme sınırı (kPa):", "Suction limit (kPa):"),
            Checked = ayarlar.BaslangicEmmeSiniriKpa.HasValue,
        };
        // A null stored limit shows as 50 kPa and a stored 0 shows as 0.1, the box minimum.
        numBaslangicEmme = new()
        {
            Width = 70, Font = yaziTipi, Name = "numBaslangicEmme", DecimalPlaces = 1,
            Minimum = 0.1M, Maximum = 100_000, TextAlign = HorizontalAlignment.Right,
            Value = (decimal)Math.Clamp(ayarlar.BaslangicEmmeSiniriKpa ?? 50d, 0.1d, 100_000d),
        };
        // This works out every Enabled state from the current combo index and check states.
        void Etkinlestir()
        {
            // With index 0, all four inputs are disabled whatever their check states. The OK
            // handler also writes null for both values in that case.
            bool suTablasi = comboZamanBaslangici.SelectedIndex == 1;
            checkBaslangicSuTablasi.Enabled = checkBaslangicEmme.Enabled = suTablasi;
            // A numeric box is enabled only when water-table start is selected and its own check
            // box is ticked.
            numBaslangicSuTablasi.Enabled = suTablasi && checkBaslangicSuTablasi.Checked;
            numBaslangicEmme.Enabled = suTablasi && checkBaslangicEmme.Checked;
        }
        comboZamanBaslangici.SelectedIndexChanged += delegate { Etkinlestir(); };
        checkBaslangicSuTablasi.CheckedChanged += delegate { Etkinlestir(); };
        checkBaslangicEmme.CheckedChanged += delegate { Etkinlestir(); };
        // This runs once by hand, because the initial index and Checked values were set before the
        // handlers were attached.
        Etkinlestir();

        panel.Controls.Add(etiket);
        panel.Controls.Add(comboZamanBaslangici);
        panel.Controls.Add(checkBaslangicSuTablasi);
        panel.Controls.Add(numBaslangicSuTablasi);
        panel.Controls.Add(checkBaslangicEmme);
        panel.Controls.Add(numBaslangicEmme);
        Controls.Add(panel);
        // The form grows by the panel height, so the docked table keeps the same space.
        Height += 36;
    }

    /// <summary>
    /// Adds the interface-language row. The choice takes effect only through DiliKaydet when OK is
    /// pressed.
    /// </summary>
    private void DilPaneliniEkle()
    {
        FlowLayoutPanel panelDil = new()
        {
            Dock = DockStyle.Top, Height = 40, Padding = new Padding(12, 7, 12, 0),
            BackColor = Color.FromArgb(234, 240, 246), WrapContents = false,
        };
        Label labelDil = new() { AutoSize = true, Text = "Dil /  言語：", Font = Tema.Baslik(9F), ForeColor = Tema.Vurgu, Margin = new Padding(0, 5, 8, 0) };
        // This combo is not owner-drawn and holds plain strings, unlike the option combos.
        comboDil = new()
        {
            DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, Font = new Font("Segoe UI", 9F), Name = "comboDil",
        };
        // Item order must match the ArayuzDili values, because the selected index and the enum are
        // converted into each other directly.
        comboDil.Items.AddRange(new object[] { "Deutsch", "Türkçe", "English（default）", "English（US / Canada）" });
        // The language saved at open is kept so that DiliKaydet can tell whether it changed.
        kayitliDil = QuadeLin.Ortak.OrtakDil.KayitliDil();
        comboDil.SelectedIndex = (int)kayitliDil;
        // This is an informational note only. Nothing reads it back.
        labelDilNotu = new() { AutoSize = true, ForeColor = Tema.SolukMetin, Font = new Font("Segoe UI", 8.5F), Margin = new Padding(10, 6, 0, 0), Text = OrtakDil.C("Arayüz eleman isimleri (ekran görüntülerinin kayma yapmaması için)") };
        panelDil.Controls.Add(labelDil);
        panelDil.Controls.Add(comboDil);
        panelDil.Controls.Add(labelDilNotu);

        // Disposed on FormClosed like the tooltip of the assumption panel.
        ToolTip ipucu = new();
        ipucu.SetToolTip(comboDil, OrtakDil.C("Arayüz dili; değişiklik pencereler yeniden açıldığında uygulanır."));
        FormClosed += delegate { ipucu.Dispose(); };

        // Added after the other panels, so it docks above them.
        Controls.Add(panelDil);
        // The form grows by this panel's height so the settings table does not shrink.
        Height += 40;
    }

    /// <summary>
    /// Called only from the OK handler, after Sonuc has been set. It persists the chosen language
    /// and tells the user when the change will apply.
    /// </summary>
    private void DiliKaydet()
    {
        // The list index is cast straight to ArayuzDili. Math.Max turns a missing selection (-1)
        // into 0.
        QuadeLin.Ortak.ArayuzDili secilen = (QuadeLin.Ortak.ArayuzDili)Math.Max(0, comboDil.SelectedIndex);
        // If the language is unchanged, nothing is saved and no message is shown.
        if (secilen == kayitliDil)
        {
            return;
        }
        // A failed save only shows a warning. The caller still closes the dialog with OK.
        try
        {
            QuadeLin.Ortak.OrtakDil.Kaydet(secilen);
            // The message depends only on the newly selected language, and any value not named
            // below gets the default text.
            string mesaj = secilen switch
            {
                QuadeLin.Ortak.ArayuzDili.Turkce => "Arayüz dili değiştirilince tüm pencere yeniden açıldığında Türkçe görünür (yayınlanan çeviri 285 cümle; Japonca 以下は機械翻訳 — 公開前に人が確認のこと).",
                QuadeLin.Ortak.ArayuzDili.Ispanyolca => "Native speakers kindly encouraged to update the Japanese.",
                QuadeLin.Ortak.ArayuzDili.Rusca => "界面语言可随时更改，关闭主窗口并重开后全面生效（已发布翻译285句；日语机译内容，发布前需人工校对）。",
                _ => "The interface language can be changed any time; close and reopen the main window to apply everywhere (express published translation - 285 sentences in German)."
            };
            // The dialog is passed as owner, so the message box sits over it.
            QuadeLin.Ortak.Mesaj.Show(this, mesaj, "Dil / 言語 / 语言", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            // Only the exception message is shown. The exception does not leave this method.
            QuadeLin.Ortak.Mesaj.Show(this, ex.Message, "Dil / 言語 / 语言", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// This field is static, so the open or closed state of the advanced rows is shared by every
    /// instance of the dialog for the life of the process.
    /// </summary>
    private static bool varsayimlarAcik;

    /// <summary>
    /// The static flag is updated first, so the next dialog opens with the same rows visible.
    /// </summary>
    private void checkVarsayimlar_CheckedChanged(object? sender, EventArgs e)
    {
        varsayimlarAcik = checkVarsayimlar.Checked;
        GelismisSatirlariGoster(checkVarsayimlar.Checked);
    }

    /// <summary>
    /// Shows or hides the advanced rows. The row numbers here must match the rows the designer
    /// places those controls in.
    /// </summary>
    private void GelismisSatirlariGoster(bool goster)
    {
        // Rows 1, 2, 3, 8 and 13 hold the solver, mesh type, well method, streamline count and
        // gamma pair.
        foreach (int satir in new int[] { 1, 2, 3, 8, 13 })
        {
            // A row is hidden by setting its height to 0 and also hiding both of its cells.
            tableAyarlar.RowStyles[satir].Height = goster ? 34 : 0;
            // Column 1 of row 13 is panelHydGamma, so hiding that one cell hides both gamma boxes
            // and the separator.
            for (int sutun = 0; sutun < 2; sutun++)
            {
                // Empty cells give null and are skipped.
                Control? kontrol = tableAyarlar.GetControlFromPosition(sutun, satir);
                if (kontrol is not null)
                {
                    kontrol.Visible = goster;
                }
            }
        }
        // This forces the table to lay out again at once, so the scroll range follows the new row
        // heights.
        tableAyarlar.PerformLayout();
    }
    #endregion

    #region Seçenek kutuları

    /// <summary>
    /// Fills one owner-drawn combo with the Secenek objects of a definition. Its items must stay
    /// Secenek instances, because the draw, commit and OK handlers cast them.
    /// </summary>
    private void SecenekleriDoldur(ComboBox combo, SecenekTanimi tanim, string mevcutKod)
    {
        // The indexer overwrites any earlier entry, so filling the same combo again does not
        // duplicate it.
        secenekTanimlari[combo] = tanim;
        // Clearing first means a repeated call does not append a second set of items.
        combo.Items.Clear();

        // Options with the Kopya status are hidden, except when one is the saved value;
        // that one is kept so the saved choice still shows.
        List<Secenek> gorunenler = tanim.Secenekler.Where(x => x.Durum != SecenekDurumu.Kopya || x.Kod == mevcutKod).ToList();
        foreach (Secenek secenek in gorunenler)
        {
            combo.Items.Add(secenek);
        }
        // gorunenler and Items share one order, so this list index is also the combo index.
        int indeks = gorunenler.FindIndex(x => x.Kod == mevcutKod);
        // If the saved code is not visible, the default code is selected instead. If that is not
        // visible either, FindIndex returns -1 and the box starts with no selection.
        combo.SelectedIndex = indeks >= 0 ? indeks : gorunenler.FindIndex(x => x.Kod == tanim.Varsayilan);
        // Tag keeps the last accepted index so that a refused choice can be rolled back.
        combo.Tag = combo.SelectedIndex;
    }

    /// <summary>
    /// Draws one option line because the combos use OwnerDrawFixed.
    /// </summary>
    private void Secenek_DrawItem(object? sender, DrawItemEventArgs e)
    {
        // Index is -1 when there is no item to draw.
        if (sender is not ComboBox combo || e.Index < 0)
        {
            return;
        }
        // The cast holds because SecenekleriDoldur adds only Secenek items.
        Secenek secenek = (Secenek)combo.Items[e.Index]!;
        e.DrawBackground();
        // Only approved options use the normal text colour; all others are drawn faded.
        Color renk = secenek.Durum == SecenekDurumu.Gercek ? Tema.Metin : Tema.SolukMetin;
        // Kopya and Yarim options get a suffix after their name. Every other status shows the bare
        // name.
        string metin = secenek.Durum switch
        {
            SecenekDurumu.Kopya => secenek.Ad + OrtakDil.C(" — tüm mevcut tartışmalar kapatıldı"),
            SecenekDurumu.Yarim => secenek.Ad + OrtakDil.C(" — resmî kurallara uymuyor; yalnız gelişmiş kullanıcıya"),
            _ => secenek.Ad,
        };
        // e.Font can be null, in which case the form font is used.
        TextRenderer.DrawText(e.Graphics, metin, e.Font ?? Font, e.Bounds, renk,
            TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        e.DrawFocusRectangle();
    }

    /// <summary>
    /// Accepts or refuses a combo choice the user has just committed.
    /// </summary>
    private void Secenek_SelectionChangeCommitted(object? sender, EventArgs e)
    {
        if (sender is not ComboBox combo || combo.SelectedItem is not Secenek secenek)
        {
            return;
        }
        // Only Gercek options are accepted. Yarim options are drawn in the list but are
        // refused here in the same way.
        if (secenek.Durum != SecenekDurumu.Gercek)
        {
            // SelectionChangeCommitted is raised only by user action, so this rollback does not
            // call the handler again.
            combo.SelectedIndex = (int)(combo.Tag ?? 0);
            // The warning strip stays visible until a later accepted choice hides it. For example,
            // with Tag 2 and a Yarim option chosen at index 4, the box returns to index 2 and the
            // warning names that option.
            panelUyari.Visible = true;
            labelUyari.Text = OrtakDil.K("«{0}» bir varsayımdır: tez/makaleden doğrulanmadan veya mevcut tartışmalar kapatılmadan hesap, kontrol veya statik analiz çalıştırılamaz. Önce ZemGeoPro.Cozucace üzerinden resmî ve deterministik bir matematik çekirdeği validasyonuna alınmalıdır.", secenek.Ad);
            return;
        }
        // Tag moves only after the choice is accepted, so a later refusal returns to this index.
        combo.Tag = combo.SelectedIndex;
        panelUyari.Visible = false;
        // The source list is rebuilt only after an accepted choice, since a refused one leaves the
        // selection as it was.
        KaynaklariGuncelle();
    }

    /// <summary>
    /// Rebuilds the sources label from the selected option of each registered combo.
    /// </summary>
    private void KaynaklariGuncelle()
    {
        // Only combos filled through SecenekleriDoldur, whose selected option has a non-empty
        // Kaynak, appear here. The entries are joined with "; ".
        IEnumerable<string> satirlar = from kayit in secenekTanimlari where kayit.Key.SelectedItem is Secenek { Kaynak.Length: > 0 }
            select kayit.Value.Baslik + ": " + ((Secenek)kayit.Key.SelectedItem!).Kaynak;
        // For example, two combos with sources give "Title A: source A; Title B: source B".
        labelKaynaklar.Text = string.Join("; ", satirlar);
        if (labelKaynaklar.Text.Length == 0)
        {
            // An empty join means no selected option names a source, so fixed text is shown
            // instead.
            labelKaynaklar.Text = OrtakDil.C("Seçilmiş varsayım yok; tüm kararlar teze/madde numarasına bağlı.");
        }
    }
    #endregion

    /// <summary>
    /// The multiplier is written when its box is checked or when one was stored before. With
    /// nothing stored and the box unchecked it stays null, while a stored 0.6 with the box
    /// unchecked takes the box value. The start level and suction limit are null unless water-table
    /// start is chosen and their own box is ticked. Every combo is expected to have a Secenek
    /// selected here.
    /// </summary>
    private void buttonTamam_Click(object? sender, EventArgs e)
    {
        // Values this dialog does not edit are copied from baslangicAyarlari, so they pass through
        // unchanged.
        HesapAyarlari yeni = new()
        {
            TasarimYonetmeligi = baslangicAyarlari.TasarimYonetmeligi,
            AkisRejimi = ((Secenek)comboAkisRejimi.SelectedItem!).Kod,
            Cozucu = ((Secenek)comboCozucu.SelectedItem!).Kod,
            AgTuru = ((Secenek)comboAgTuru.SelectedItem!).Kod,
            KuyuYontemi = ((Secenek)comboKuyuYontemi.SelectedItem!).Kod,
            KabarmaOlcutu = ((Secenek)comboKabarmaOlcutu.SelectedItem!).Kod,
            DusurmeOturmasi = ((Secenek)comboDusurmeOturmasi.SelectedItem!).Kod,
            HedefKenarM = (double)numHedefKenar.Value,
            YakinsamaToleransi = baslangicAyarlari.YakinsamaToleransi,
            EnCokIterasyon = baslangicAyarlari.EnCokIterasyon,
            IstenenKabarmaGuvenligi = (double)numKabarmaGuvenligi.Value,
            AkimCizgisiSayisi = (int)numAkimCizgisi.Value,
            HasarOlcutu = ((Secenek)comboHasarOlcutu.SelectedItem!).Kod,
            ZamanToplamGun = (double)numZamanToplam.Value,
            ZamanAdimSayisi = (int)numZamanAdim.Value,
            RaporZamanlariGun = baslangicAyarlari.RaporZamanlariGun,
            OturmaIstasyonAraligiM = (double)numOturmaAraligi.Value,
            OturmaAltTabakaM = baslangicAyarlari.OturmaAltTabakaM,
            HydGammaDst = (double)numHydGammaDst.Value,
            HydGammaStb = (double)numHydGammaStb.Value,
            DoygunOlmayanAkis = checkDoygunOlmayanAkis.Checked,
            RenvefenEmmeAktarimi = checkRenvefenEmme.Checked,
            RenvefenEmmeCarpani = checkRenvefenEmme.Checked || baslangicAyarlari.RenvefenEmmeCarpani.HasValue ? (double)numRenvefenEmmeCarpani.Value : null,
            DoygunOlmayanYontem = checkNewton.Checked ? "NGranER" : null,
            ZamanBaslangici = comboZamanBaslangici.SelectedIndex == 1 ? "NInitialDynamic" : null,
            BaslangicSuTablasiKotuM = comboZamanBaslangici.SelectedIndex != 1 || !checkBaslangicSuTablasi.Checked ? null : (double)numBaslangicSuTablasi.Value,
            BaslangicEmmeSiniriKpa = comboZamanBaslangici.SelectedIndex != 1 || !checkBaslangicEmme.Checked ? null : (double)numBaslangicEmme.Value,
        };
        // The result is stored before the language is saved, so a failed language save does not
        // lose the edits.
        Sonuc = yeni;
        DiliKaydet();
        // buttonTamam has no DialogResult of its own, so OK is set here before closing. Cancel
        // closes through buttonIptal and leaves Sonuc as the starting settings.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Disposes the components container. The base call then disposes the form and its child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Tasarım

    /// <summary>
    /// Created in InitializeComponent and disposed in Dispose.
    /// </summary>
    private IContainer? components;
    private Label labelBaslik = null!;
    private TableLayoutPanel tableAyarlar = null!;
    private Label labelAkisRejimi = null!, labelCozucu = null!, labelAgTuru = null!;
    private Label labelKuyuYontemi = null!, labelKabarmaOlcutu = null!, labelDusurmeOturmasi = null!, labelHedefKenar = null!, labelKabarmaGuvenligi = null!, labelHasarOlcutu = null!, labelZamanToplam = null!, labelZamanAdim = null!, labelOturmaAraligi = null!, labelAkimCizgisi = null!, labelKaynaklar = null!;
    private ComboBox comboAkisRejimi = null!, comboCozucu = null!, comboAgTuru = null!, comboKuyuYontemi = null!, comboKabarmaOlcutu = null!, comboDusurmeOturmasi = null!, comboHasarOlcutu = null!;
    private NumericUpDown numHedefKenar = null!, numKabarmaGuvenligi = null!, numZamanToplam = null!, numZamanAdim = null!, numOturmaAraligi = null!, numAkimCizgisi = null!, numHydGammaDst = null!, numHydGammaStb = null!;
    private FlowLayoutPanel panelHydGamma = null!, panelButonlar = null!;
    private CheckBox checkDoygunOlmayanAkis = null!, checkRenvefenEmme = null!, checkNewton = null!, checkVarsayimlar = null!, checkBaslangicSuTablasi = null!, checkBaslangicEmme = null!;
    private NumericUpDown numRenvefenEmmeCarpani = null!, numBaslangicSuTablasi = null!, numBaslangicEmme = null!;
    private ComboBox comboZamanBaslangici = null!, comboDil = null!;
    private Label labelHydGamma = null!, labelHydAyrac = null!, labelDilNotu = null!;
    /// <summary>
    /// Hidden at start. Shown only when a choice is refused, and hidden again when a choice is
    /// accepted.
    /// </summary>
    private Panel panelUyari = null!;
    private Label labelUyari = null!;
    /// <summary>
    /// The button panel flows right to left, so buttonTamam, added first, sits rightmost. Enter and
    /// Escape map to these two buttons through AcceptButton and CancelButton.
    /// </summary>
    private Button buttonTamam = null!, buttonIptal = null!;
    /// <summary>
    /// Set in DilPaneliniEkle from the saved language and compared with the new choice in
    /// DiliKaydet.
    /// </summary>
    private ArayuzDili kayitliDil;

    /// <summary>
    /// The table has 17 rows: 15 fixed rows of 34 pixels, an auto-sized row for the sources label
    /// and a filler row. GelismisSatirlariGoster hides rows by these indices. Of the three
    /// code-built panels that DilPaneliniEkle, VarsayimPaneliniEkle and ZamanBaslangiciPaneliniKur
    /// add on top, the first two use Top docking, added after these controls.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        labelBaslik = new()
        {
            Dock = DockStyle.Top, Height = 36, Name = "labelBaslik",
            Font = new Font("Segoe UI", 10F), ForeColor = Color.FromArgb(28, 86, 148), Padding = new Padding(12, 8, 0, 0),
            Text = "GARNEREX varsayımlarına özgü kararlar — kendi soru sürümü referanslı ZGP-37-01 bölüm X / XI-P / XI-S (ENG: bölüm IX-P / IX-S); standart GARNEREX tablosu（taban ZemGeoPro；日本語: 原典PDFの対象範囲照合済み章構成）",
        };

        tableAyarlar = new()
        {
            Dock = DockStyle.Fill, Padding = new Padding(12, 4, 12, 4),
            ColumnCount = 2, RowCount = 17, Name = "tablePanelAyar",
        };
        tableAyarlar.ColumnStyles.Add(new(SizeType.Absolute, 170));
        tableAyarlar.ColumnStyles.Add(new(SizeType.Percent, 100));
        for (int satir = 0; satir < 15; satir++)
        {
            tableAyarlar.RowStyles.Add(new(SizeType.Absolute, 34));
        }
        tableAyarlar.RowStyles.Add(new(SizeType.AutoSize));
        tableAyarlar.RowStyles.Add(new(SizeType.Percent, 100));

        labelAkisRejimi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Akış rejimi:", TextAlign = ContentAlignment.MiddleLeft };
        comboAkisRejimi = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboAkisRejimi",
        };
        comboAkisRejimi.DrawItem += Secenek_DrawItem;
        comboAkisRejimi.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelAkisRejimi, 0, 0);
        tableAyarlar.Controls.Add(comboAkisRejimi, 1, 0);

        labelCozucu = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Çözüm yöntemi:", TextAlign = ContentAlignment.MiddleLeft };
        comboCozucu = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboCozucu",
        };
        comboCozucu.DrawItem += Secenek_DrawItem;
        comboCozucu.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelCozucu, 0, 1);
        tableAyarlar.Controls.Add(comboCozucu, 1, 1);

        labelAgTuru = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Akışın yönü (𝐊 = d𝛏/dΔh):", TextAlign = ContentAlignment.MiddleLeft };
        comboAgTuru = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboAgTuru",
        };
        comboAgTuru.DrawItem += Secenek_DrawItem;
        comboAgTuru.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelAgTuru, 0, 2);
        tableAyarlar.Controls.Add(comboAgTuru, 1, 2);

        labelKuyuYontemi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Kuyucuk yöntemi:", TextAlign = ContentAlignment.MiddleLeft };
        comboKuyuYontemi = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboKuyuYontemi",
        };
        comboKuyuYontemi.DrawItem += Secenek_DrawItem;
        comboKuyuYontemi.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelKuyuYontemi, 0, 3);
        tableAyarlar.Controls.Add(comboKuyuYontemi, 1, 3);

        labelKabarmaOlcutu = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Kabarma ölçütü:", TextAlign = ContentAlignment.MiddleLeft };
        comboKabarmaOlcutu = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboKabarmaOlcutu",
        };
        comboKabarmaOlcutu.DrawItem += Secenek_DrawItem;
        comboKabarmaOlcutu.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelKabarmaOlcutu, 0, 4);
        tableAyarlar.Controls.Add(comboKabarmaOlcutu, 1, 4);

        labelDusurmeOturmasi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Alçalma yüzeyi:", TextAlign = ContentAlignment.MiddleLeft };
        comboDusurmeOturmasi = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboDusurmeOturmasi",
        };
        comboDusurmeOturmasi.DrawItem += Secenek_DrawItem;
        comboDusurmeOturmasi.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelDusurmeOturmasi, 0, 5);
        tableAyarlar.Controls.Add(comboDusurmeOturmasi, 1, 5);

        labelHedefKenar = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Ağ boyutu (m):", TextAlign = ContentAlignment.MiddleLeft };
        numHedefKenar = new() { DecimalPlaces = 3, Font = new("Segoe UI", 9F), Increment = 0.05M, Maximum = 50, Minimum = 0.01M, Name = "numHedefKenarM", Size = new Size(145, 27), Value = 0.5M };
        tableAyarlar.Controls.Add(labelHedefKenar, 0, 6);
        tableAyarlar.Controls.Add(numHedefKenar, 1, 6);

        labelKabarmaGuvenligi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Hasar ölçütü (istenen güvenlik):", TextAlign = ContentAlignment.MiddleLeft };
        numKabarmaGuvenligi = new() { DecimalPlaces = 2, Font = new("Segoe UI", 9F), Increment = 0.1M, Maximum = 5, Minimum = 1, Name = "numKabarmaGuveni", Size = new Size(145, 27), Value = 1.5M };
        tableAyarlar.Controls.Add(labelKabarmaGuvenligi, 0, 7);
        tableAyarlar.Controls.Add(numKabarmaGuvenligi, 1, 7);

        labelAkimCizgisi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Debi hesabı akım çizgisi sayısı (m_f, yalnız ölçütsüz veya alttan modda devrededir):", TextAlign = ContentAlignment.MiddleLeft };
        numAkimCizgisi = new() { Font = new("Segoe UI", 9F), Maximum = 200, Minimum = 0, Name = "numAkimCizgisi", Size = new Size(145, 27), Value = 10 };
        tableAyarlar.Controls.Add(labelAkimCizgisi, 0, 8);
        tableAyarlar.Controls.Add(numAkimCizgisi, 1, 8);

        labelHasarOlcutu = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Zaman penceresi (toplam, gün — 0: noktasal, yaş < 1 ay):", TextAlign = ContentAlignment.MiddleLeft };
        comboHasarOlcutu = new()
        {
            DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Font = new("Segoe UI", 9F), Dock = DockStyle.Fill,
            Margin = new Padding(0, 3, 0, 3), Name = "comboHasarOlcutu",
        };
        comboHasarOlcutu.DrawItem += Secenek_DrawItem;
        comboHasarOlcutu.SelectionChangeCommitted += Secenek_SelectionChangeCommitted;
        tableAyarlar.Controls.Add(labelHasarOlcutu, 0, 9);
        tableAyarlar.Controls.Add(comboHasarOlcutu, 1, 9);

        labelZamanToplam = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Kritik kuyuyu sınarken hesaplanacak süre:", TextAlign = ContentAlignment.MiddleLeft };
        numZamanToplam = new() { DecimalPlaces = 2, Font = new("Segoe UI", 9F), Minimum = 0.01M, Maximum = 100000, Value = 30, Size = new Size(145, 27), Margin = new Padding(0, 3, 0, 3) };
        tableAyarlar.Controls.Add(labelZamanToplam, 0, 10);
        tableAyarlar.Controls.Add(numZamanToplam, 1, 10);

        labelZamanAdim = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Zaman hesabı adım sayısı:", TextAlign = ContentAlignment.MiddleLeft };
        numZamanAdim = new() { DecimalPlaces = 0, Font = new("Segoe UI", 9F), Minimum = 1, Maximum = 5000, Value = 40, Size = new Size(145, 27), Margin = new Padding(0, 3, 0, 3) };
        tableAyarlar.Controls.Add(labelZamanAdim, 0, 11);
        tableAyarlar.Controls.Add(numZamanAdim, 1, 11);

        labelOturmaAraligi = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Oturma istasyon aralığı (m):", TextAlign = ContentAlignment.MiddleLeft };
        numOturmaAraligi = new() { DecimalPlaces = 2, Font = new("Segoe UI", 9F), Minimum = 0.1M, Maximum = 100, Value = 1, Size = new Size(145, 27), Margin = new Padding(0, 3, 0, 3) };
        tableAyarlar.Controls.Add(labelOturmaAraligi, 0, 12);
        tableAyarlar.Controls.Add(numOturmaAraligi, 1, 12);

        labelKaynaklar = new() { Dock = DockStyle.Fill, Font = new("Segoe UI", 8.5F), ForeColor = Color.FromArgb(118, 126, 136), Name = "labelKaynaklar", Text = "Kaynaklar" };

        labelHydGamma = new() { AutoSize = false, Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(32, 36, 42),
            Text = "Görünür su yüzü sınırı (görünür tablanın altında):", TextAlign = ContentAlignment.MiddleLeft };
        panelHydGamma = new() { Dock = DockStyle.Fill, Margin = new Padding(0), Name = "panelGorunurTabla", WrapContents = false };
        numHydGammaDst = new() { DecimalPlaces = 2, Font = new("Segoe UI", 9F), Minimum = 0.5M, Maximum = 5, Value = 1.35M, Size = new Size(80, 27), Margin = new Padding(0, 3, 0, 3), Increment = 0.05M };
        labelHydAyrac = new() { AutoSize = true, Margin = new Padding(6, 8, 6, 0), Text = "M" };
        numHydGammaStb = new() { DecimalPlaces = 2, Font = new("Segoe UI", 9F), Minimum = 0.5M, Maximum = 2, Value = 0.9M, Size = new Size(80, 27), Margin = new Padding(0, 3, 0, 3), Increment = 0.05M };
        panelHydGamma.Controls.Add(numHydGammaDst);
        panelHydGamma.Controls.Add(labelHydAyrac);
        panelHydGamma.Controls.Add(numHydGammaStb);
        tableAyarlar.Controls.Add(labelHydGamma, 0, 13);
        tableAyarlar.Controls.Add(panelHydGamma, 1, 13);

        checkVarsayimlar = new() { AutoSize = true, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(28, 86, 148), Margin = new Padding(3, 8, 3, 3), Name = "checkVarsayimAyar", Text = "Her türlü yönetmelik varsayımlarına özgü ayar kabul edildi" };
        checkVarsayimlar.CheckedChanged += checkVarsayimlar_CheckedChanged;
        tableAyarlar.Controls.Add(checkVarsayimlar, 0, 14);
        tableAyarlar.SetColumnSpan(checkVarsayimlar, 2);
        tableAyarlar.Controls.Add(labelKaynaklar, 0, 15);
        tableAyarlar.SetColumnSpan(labelKaynaklar, 2);

        panelUyari = new() { BackColor = Color.FromArgb(255, 244, 204), Dock = DockStyle.Bottom, Height = 30, Name = "labelVarsayimUyari", Visible = false };
        labelUyari = new() { Dock = DockStyle.Fill, Font = new("Segoe UI", 9F), ForeColor = Color.FromArgb(120, 75, 0), Name = "labelUyariMetni", Padding = new Padding(12, 0, 0, 0), TextAlign = ContentAlignment.MiddleLeft };
        panelUyari.Controls.Add(labelUyari);

        panelButonlar = new() { Dock = DockStyle.Bottom, Height = 44, Padding = new Padding(8), FlowDirection = FlowDirection.RightToLeft, Name = "panelButonlar" };
        buttonTamam = new()
        {
            BackColor = Color.FromArgb(28, 86, 148), FlatStyle = FlatStyle.Flat, Font = new("Segoe UI", 9F), ForeColor = Color.White,
            Name = "buttonTamam", Size = new Size(170, 28), Text = "Kapat", UseVisualStyleBackColor = false,
        };
        buttonTamam.FlatAppearance.BorderSize = 0;
        buttonTamam.Click += buttonTamam_Click;
        buttonIptal = new()
        {
            BackColor = Color.White, DialogResult = DialogResult.Cancel, FlatStyle = FlatStyle.Flat, Font = new("Segoe UI", 9F),
            ForeColor = Color.FromArgb(32, 36, 42), Name = "buttonYeniAyar", Size = new Size(120, 28), UseVisualStyleBackColor = false,
        };
        buttonIptal.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        buttonIptal.Text = "İptal";
        panelButonlar.Controls.Add(buttonTamam);
        panelButonlar.Controls.Add(buttonIptal);

        AcceptButton = buttonTamam;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        CancelButton = buttonIptal;
        ClientSize = new Size(720, 700);
        Controls.Add(tableAyarlar);
        Controls.Add(labelBaslik);
        Controls.Add(panelUyari);
        Controls.Add(panelButonlar);
        Font = new("Segoe UI", 9F);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmVarsayimAyarlari";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "GARNEREX yönetmelik varsayımları (işlenmiş; sınır zorlaması ✗ çıkınca)";
    }
    #endregion
}
