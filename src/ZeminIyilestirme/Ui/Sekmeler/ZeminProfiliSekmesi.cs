/*
 * Edits a project's soil profile and ground-improvement method inside a WinForms user control. The
 * right side holds a layer grid, an SPT grid and spin boxes for groundwater, earlier bearing and
 * settlement values; the left side holds a method picker and per-method parameter panels.
 * ProjeyiBagla swaps in a ProjeModeli and pushes its values into the controls; after that, user
 * edits are written straight into that model and ProjeDegisti is raised. The shared yukleniyor
 * flag is up while the code fills controls itself, so change handlers that check it neither write
 * back nor raise the event. Grids are filled from the model in list order and read back cell by
 * cell, matching grid rows to list items by index, while method panels are rebuilt from scratch
 * whenever the method or injection type changes.
 */
using System.Data;
using QuadeLin.Ortak;
using ZeminIyilestirme.Birim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>Zemin profili (tabakalar + SPT) ile iyileştirme yöntemi ve yönteme özel parametre editörü. Tüm alanlar gerçek SI
/// birimlerinde tutulur; giriş/çıkışta kullanıcı birimine çevrilir.</summary>
public sealed partial class ZeminProfiliSekmesi : UserControl
{
    /// <summary>
    /// Raised while the control fills itself from the model; each handler that checks it returns at
    /// once, so value changes made by code are not written back into the model or reported as user
    /// edits.
    /// </summary>
    bool yukleniyor;
    /// <summary>
    /// Raised after an edit has been written into the bound model, never while yukleniyor is up in
    /// the handlers that check it.
    /// </summary>
    public event EventHandler? ProjeDegisti;
    /// <summary>
    /// The model that every handler reads and writes; it starts as an empty default and
    /// ProjeyiBagla replaces the reference with the project it is given.
    /// </summary>
    ProjeModeli model = new();

    public ZeminProfiliSekmesi()
    {
        // Designer controls must exist before the combo boxes, layout helpers and grid columns
        // below can touch them.
        InitializeComponent();
        // Items are added in enum order, so a combo index equals the enum's integer value;
        // YontemDegisti and ProjeyiBagla cast between the two on that basis.
        foreach (var v in Enum.GetValues<IyilestirmeYontemi>()) cmbYontem.Items.Add(YontemAdlari.Ad(v));
        foreach (var v in Enum.GetValues<EnjeksiyonTuru>()) cmbEnjTur.Items.Add(YontemAdlari.Ad(v));
        // Each labelled spin box is laid out here, after its label text is set, because Htr sizes
        // the panel from the label's preferred width.
        Htr(pnlDerinlik, lblDerinlik, nudDerinlik);
        Htr(pnlSuVar, lblSuVar, nudSuKot);
        Htr(pnlOncTasima, lblOncTasima, nudOncTasima);
        Htr(pnlOncOturmaToplam, lblOncOturmaToplam, nudOncOturmaToplam);
        Htr(pnlOncOturmaAni, lblOncOturmaAni, nudOncOturmaAni);
        Htr(pnlGamaR, lblGamaR, nudGamaR);
        Htr(pnlEsEllePanel, lblEsEllePanel, nudEsEllePanel);
        Htr(pnlSptAralik, lblSptAralik, nudSptAralik);
        // Layer grid columns are built in code; the SPT grid's columns come from
        // InitializeComponent.
        ZeminKolonlariniKur();
        // SptDuzenlemeSonu is handed to TabloDavranisi.Kur as the SPT grid's callback, just as
        // ZeminKolonlariniKur hands over TabloDegisti for the layer grid.
        TabloDavranisi.Kur(dgvSptler, SptDuzenlemeSonu);
    }

    /// <summary>
    /// Runs on Load, when the control has a real size, to place both splitters relative to it.
    /// </summary>
    void Yuklendi(object? g, EventArgs o)
    {
        // Bölücü mesafesi kontrolün boyutuna sığmazsa varsayılan mesafe kalır.
        try { splitTablolar.SplitterDistance = Math.Max(150, (int)(splitTablolar.Height * 0.55)); } catch { }
        // Left pane is a third of the width held between 340 and 480 px: a 1500 px width gives
        // 500, cut to 480; a 900 px width gives 300, raised to 340. The upper table split takes
        // 55% of the height but at least 150 px, so 580 px gives 319.
        try { splitAna.SplitterDistance = Math.Min(480, Math.Max(340, splitAna.Width / 3)); } catch { }
    }

    void OncekiTasimaDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // The box shows t/m² while the model stores kPa, so the value is converted on the way in;
        // ProjeyiBagla converts back with KpaToTonM2.
        model.OncekiTasimaGucuKpa = Birimler.TonM2ToKpa((double)nudOncTasima.Value);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void OncekiOturmaDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // Settlement stays in cm in both the box and the model, so no conversion is needed.
        model.OncekiOturmaCm = (double)nudOncOturmaToplam.Value;
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void OncekiAniOturmaDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        model.OncekiAniOturmaCm = (double)nudOncOturmaAni.Value;
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void GamaRDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // Stored as typed; the box's own range of 1 to 100 bounds the value.
        model.TasimaGamaRv = (double)nudGamaR.Value;
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void EsElleDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // The box shows thousands of kPa while the model keeps kPa: 12.5 in the box stores 12500.
        model.EsElleKpa = (double)nudEsEllePanel.Value * 1000.0;
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SuVarDegisti(object? g, EventArgs o)
    {
        // Enabled is toggled even during loading; only the water-level write inside SuGuncelle is
        // guarded by the flag.
        nudSuKot.Enabled = chkSuVar.Checked;
        SuGuncelle(g, o);
    }

    void DerinlikDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // Levels are re-chained from the new top first, then the water level is recomputed,
        // because both are measured down from the value in nudDerinlik.
        KotZinciriUygula(g, o);
        SuGuncelle(g, o);
    }

    void EsHesapla(object? g, EventArgs o)
    {
        // A result under 1e-9 is treated as no value: a message is shown and neither the box nor
        // the model changes.
        var es = Oturma.AgirlikliEsKpa(model);
        if (es < 1e-9)
        {
            Mesaj.Goster(this, SabitMetin("ZI_Zemin_EsYok"), SabitMetin("ZI_Zemin_EsBaslik"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Assigning the box fires EsElleDegisti, which stores the box value times 1000 and raises
        // ProjeDegisti; the next line then stores es itself, so the model keeps the exact result
        // even when NudAta had to clamp the box to its 0 to 5000 range.
        NudAta(nudEsEllePanel, es / 1000.0);
        model.EsElleKpa = es;
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SptUret(object? g, EventArgs o)
    {
        // Generation needs a soil profile; without one only a message is shown and the records
        // stay as they are.
        if (!model.Zemin.Var)
        {
            Mesaj.Goster(this, SabitMetin("ZI_Zemin_ZeminYok"), SabitMetin("ZI_Zemin_SptMesajBaslik"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The value in nudSptAralik is the same level step that SptEkle uses; the second argument
        // is passed as null.
        model.Zemin.SptUret((double)nudSptAralik.Value, null);
        // The grid is refilled before the summaries so they read the regenerated records.
        SptTablosunuGoster();
        OzetiGuncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SptEkle(object? g, EventArgs o)
    {
        // A new record goes one step below the lowest existing record, or one step below the
        // profile top when there are none: a lowest record at -4.5 with a step of 1.5 gives -6.0.
        var kot = model.Zemin.SptKayitlari.Count > 0
            ? model.Zemin.SptKayitlari.Min(k => k.KotM) - (double)nudSptAralik.Value
            : model.Zemin.UstKotM - (double)nudSptAralik.Value;
        // Refused only when a profile exists and the new level would lie below its bottom level by
        // more than the 1e-9 tolerance; without a profile any level is accepted.
        if (model.Zemin.Var && kot < model.Zemin.AltKotM - 1e-9)
        {
            Mesaj.Goster(this, SabitMetin("ZI_Zemin_SptAltSinir") + model.Zemin.AltKotM.ToString(SabitMetin("ZI_Zemin_KotBicimi")) + SabitMetin("ZI_Zemin_SptAltSinirSon"),
                SabitMetin("ZI_Zemin_SptMesajBaslik"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // New records start with N = 15, and the profile renumbers its records before the grid is
        // refilled.
        model.Zemin.SptKayitlari.Add(new SptKaydi { KotM = kot, N = 15 });
        model.Zemin.SptNumaralariTazele();
        SptTablosunuGoster();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SptSil(object? g, EventArgs o)
    {
        // Rows are filled in list order, so the current row index is also the record's index; with
        // no current cell, or a row past the list, nothing happens.
        var i = dgvSptler.CurrentCell?.RowIndex ?? -1;
        if (i < 0 || i >= model.Zemin.SptKayitlari.Count) return;
        model.Zemin.SptKayitlari.RemoveAt(i);
        model.Zemin.SptNumaralariTazele();
        SptTablosunuGoster();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Copies N, TrKpa and TDepremKpa from the layer that contains each record's level; a record
    /// whose level falls in no layer keeps its own values.
    /// </summary>
    void SptTabakadanAl(object? g, EventArgs o)
    {
        foreach (var k in model.Zemin.SptKayitlari)
        {
            var t = model.Zemin.KottakiTabaka(k.KotM);
            if (t != null)
            {
                k.N = t.Spt;
                k.TrKpa = t.TrKpa;
                k.TDepremKpa = t.TDepremKpa;
            }
        }
        SptTablosunuGoster();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Builds the layer grid's columns in display order. Each column Name comes from a SabitMetin
    /// key, and the same keys are used by TabloyuDoldur, TabloDegisti and DerivedKolonlariYaz to
    /// reach cells, so a key must stay identical in all four places.
    /// </summary>
    void ZeminKolonlariniKur()
    {
        // Local flag shared by the three grid-event lambdas below; it is true while a cell of the
        // name column is being edited.
        var adDuzenleniyor = false;
        // Read-only columns hold derived values that the code rewrites from the model, not user
        // input.
        void Metin(string ad, string baslik, int en, bool salt = false) =>
            dgvZemin.Columns.Add(new DataGridViewTextBoxColumn { Name = ad, HeaderText = baslik, MinimumWidth = en, ReadOnly = salt });
        // The combo items are display strings; TabloDegisti maps a chosen cell back to an enum by
        // comparing against these same strings.
        void Secim(string ad, string baslik, string[] ogeler, int en)
        {
            var s = new DataGridViewComboBoxColumn { Name = ad, HeaderText = baslik, MinimumWidth = en };
            foreach (var oge in ogeler) s.Items.Add(oge);
            ComboSutunu.Hazirla(s);
            dgvZemin.Columns.Add(s);
        }

        // The name column key is kept in a local so the edit and formatting lambdas compare
        // against the same string.
        var adKolonu = SabitMetin("ZI_Ihbar_5ba4");
        Metin(adKolonu, SabitMetin("ZI_Zemin_BaslikAd"), 120);
        // Ad hücresi düzenlenirken çeviri uygulanmaz; kullanıcı ham metni görür.
        dgvZemin.CellBeginEdit += (_, e) => { if (dgvZemin.Columns[e.ColumnIndex].Name == adKolonu) adDuzenleniyor = true; };
        // Cleared when any cell's edit ends, not only the name column's.
        dgvZemin.CellEndEdit += (_, _) => adDuzenleniyor = false;
        dgvZemin.CellFormatting += (_, e) =>
        {
            // Translation applies only in English mode and only to data cells; a negative row or
            // column index means a header.
            if (adDuzenleniyor || e.RowIndex < 0 || e.ColumnIndex < 0 || !OrtakDil.IngilizceMi) return;
            if (dgvZemin.Columns[e.ColumnIndex].Name == adKolonu && e.Value is string metin && metin.Length > 0)
            {
                // Only the displayed text changes; the cell's stored Value, which TabloDegisti
                // reads into t.Ad, keeps the raw name.
                e.Value = OrtakDil.Metin(metin);
                e.FormattingApplied = true;
            }
        };
        // Soil class choices are the ZeminSinifi member names, so TabloDegisti can turn them back
        // with Enum.TryParse.
        Secim(SabitMetin("ZI_Web_a46d"), SabitMetin("ZI_Zemin_BaslikSinif"), Enum.GetValues<ZeminSinifi>().Select(s => s.ToString()).ToArray(), 80);
        Metin(SabitMetin("ZI_Web_c831"), SabitMetin("ZI_Zemin_BaslikKalinlik"), 74);
        Metin(SabitMetin("ZI_Web_6010cec8"), SabitMetin("ZI_Zemin_BaslikUstDerinlik"), 74, true);
        Metin(SabitMetin("ZI_Web_c297"), SabitMetin("ZI_Zemin_BaslikAltDerinlik"), 74, true);
        Metin(SabitMetin("ZI_Web_3b83"), SabitMetin("ZI_Zemin_BaslikGama"), 78);
        Metin(SabitMetin("ZI_Web_a377"), SabitMetin("ZI_Zemin_BaslikGamaDoygun"), 82);
        // This column uses the literal name "Cu" instead of a SabitMetin key, and TabloyuDoldur
        // and TabloDegisti use the same literal.
        Metin("Cu", SabitMetin("ZI_Zemin_BaslikKohezyon"), 82);
        Metin(SabitMetin("ZI_Web_da64"), SabitMetin("ZI_Zemin_BaslikSurtunme"), 58);
        Metin(SabitMetin("ZI_Web_451d"), SabitMetin("ZI_Zemin_BaslikE"), 78);
        Metin(SabitMetin("ZI_Enjeksiyon_3ca7"), SabitMetin("ZI_Zemin_BaslikPoisson"), 52);
        Metin(SabitMetin("ZI_Zemin_622c128f"), SabitMetin("ZI_Zemin_BaslikG"), 78, true);
        Metin(SabitMetin("ZI_Zemin_301ffa15"), SabitMetin("ZI_Zemin_BaslikSpt"), 78);
        // The first choice stands for no manual curve; TabloDegisti maps it, and any text that
        // matches none of the four curves, to null.
        Secim(SabitMetin("ZI_Zemin_239c57f9"), SabitMetin("ZI_Zemin_BaslikSptEgrisi"),
            new[] { SabitMetin("ZI_Zemin_EgriYok"), SabitMetin("ZI_Ihbar_69ec"), SabitMetin("ZI_Web_79a8"), SabitMetin("ZI_Ihbar_6f4e"), SabitMetin("ZI_Web_29e2") }, 86);
        // The middle choice is the literal "Orta"; TabloyuDoldur writes it for the default
        // stiffness, and TabloDegisti maps anything but the two outer choices back to Orta.
        Secim(SabitMetin("ZI_Zemin_41b6359a"), SabitMetin("ZI_Zemin_BaslikKatilik"),
            new[] { SabitMetin("ZI_Enjeksiyon_1eba"), "Orta", SabitMetin("ZI_Web_6b09") }, 96);
        Metin(SabitMetin("ZI_Web_2e90"), SabitMetin("ZI_Zemin_BaslikIdi"), 62);
        Metin(SabitMetin("ZI_Enjeksiyon_5056"), SabitMetin("ZI_Zemin_BaslikTr"), 74);
        Metin(SabitMetin("ZI_Enjeksiyon_55ec"), SabitMetin("ZI_Zemin_BaslikTDeprem"), 90);
        Metin(SabitMetin("ZI_Yardim_805d"), SabitMetin("ZI_Zemin_BaslikFs"), 74, true);
        TabloDavranisi.Kur(dgvZemin, TabloDegisti);
    }

    // Etiketin tercih edilen genişliğine göre paneli ve girdi kutusunu yerleştirir; etikete en az 110 px ayrılır.
    static void Htr(Panel p, Label l, NumericUpDown n)
    {
        // A label preferring 150 px gives 154, so the panel is 240 wide with the box at x = 156; a
        // 60 px label is raised to 110, giving a 196 px panel and the box at 112.
        int en = Math.Max(110, l.PreferredWidth + 4);
        p.Width = en + 86;
        n.Location = new Point(en + 2, 2);
        n.Width = 80;
    }

    public void ProjeyiBagla(ProjeModeli proje)
    {
        // The flag goes up together with the model swap, so every control assignment that follows
        // is ignored by its change handler.
        model = proje; yukleniyor = true;
        // Combo indexes are the enums' integer values because the items were added in enum order.
        cmbYontem.SelectedIndex = (int)proje.Yontem; cmbEnjTur.SelectedIndex = (int)proje.EnjeksiyonTuru;
        // Enabled is also set here because CheckedChanged, and with it SuVarDegisti, does not fire
        // when the box already holds that value.
        chkSuVar.Checked = proje.Zemin.SuVar; nudSuKot.Enabled = chkSuVar.Checked;
        // The box holds depth below the profile top: a top of 0 and a water level of -2.5 give
        // 2.5; a level above the top is clamped to 0, and without a profile the top counts as 0.
        // When SuVar is false the box keeps its previous value.
        if (proje.Zemin.SuVar) NudAta(nudSuKot, Math.Max(0, (proje.Zemin.Var ? proje.Zemin.UstKotM : 0) - proje.Zemin.SuKotuM));
        // The top level goes into nudDerinlik, which SuGuncelle, TabakaEkle and each re-chaining
        // of levels read back.
        NudAta(nudDerinlik, proje.Zemin.Var ? proje.Zemin.UstKotM : 0);
        NudAta(nudOncTasima, Birimler.KpaToTonM2(proje.OncekiTasimaGucuKpa));
        NudAta(nudOncOturmaToplam, proje.OncekiOturmaCm);
        NudAta(nudOncOturmaAni, proje.OncekiAniOturmaCm);
        NudAta(nudGamaR, proje.TasimaGamaRv);
        // The model keeps kPa and the box shows thousands of kPa, the same scaling that
        // EsElleDegisti reverses.
        NudAta(nudEsEllePanel, proje.EsElleKpa / 1000.0);
        // Both fill methods set the flag and reset it to false on exit, so it is already down by
        // the time the explicit reset runs.
        TabloyuGoster(); SptTablosunuGoster(); yukleniyor = false;
        // Panels are built after the flag drops; their controls get handlers only after their
        // initial values are set, so building them reports no edit.
        YontemVeParametreGorunumu();
        YontemPaneliDoldur();
        OzetiGuncelle();
    }
    /// <summary>
    /// Clamps into the box's own Minimum..Maximum before assigning, because NumericUpDown throws
    /// for an out-of-range Value: 250 into nudDerinlik (range ±200) becomes 200.
    /// </summary>
    static void NudAta(NumericUpDown n, double v) => n.Value = (decimal)Math.Clamp(v, (double)n.Minimum, (double)n.Maximum);

    /// <summary>
    /// Reselecting the current method does nothing. When the model reports earlier data for the
    /// change (IzVar), a Yes/No/Cancel question is asked: Cancel puts the combo back and leaves the
    /// model untouched, while Yes and No both switch methods and pass the answer as
    /// YontemiDegistir's second argument.
    /// </summary>
    void YontemDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // An index of -1 (no selection) is read as the first method.
        var yeni = (IyilestirmeYontemi)Math.Max(0, cmbYontem.SelectedIndex);
        var esk = model.Yontem;
        if (yeni == esk) return;
        // The counts returned here only feed the question text; the switch itself happens in
        // YontemiDegistir.
        var s = model.YontemDegisiminiSay(yeni);
        var evet = true;
        if (s.IzVar)
        {
            var eskiAd = ZiDil.C(YontemAdlari.Ad(esk));
            var yeniAd = ZiDil.C(YontemAdlari.Ad(yeni));
            var mesaj =
                ZiDil.K("Yöntem değiştirildiğinde {0} alanı yeni yöntemin varsayılanlarıyla yeniden üretilir", eskiAd)
                + Environment.NewLine + ZiDil.K("Üretilecek: {0} kolon", s.UretilmisKolon) + Environment.NewLine + ZiDil.K("Yeni değeri: {0}", s.Kural) + Environment.NewLine
                + (s.ElleKolon > 0 ? ZiDil.K("El girilmiş: {0} kolon (korunacak)", s.ElleKolon)
                    + Environment.NewLine : string.Empty)
                + Environment.NewLine + ZiDil.K("{0} parametre editörü açılacak.", yeniAd)
                + Environment.NewLine + ZiDil.K(SabitMetin("ZI_Zemin_YeniYontemNotu"), yeniAd)
                + Environment.NewLine
                + ZiDil.K("{0} verilerine geri dönülürse aynı değerler korunacak.", eskiAd)
                + Environment.NewLine + ZiDil.C("Yeni yönteme geçilsin mi?");
            // The extra warning is added only when some columns were entered by hand.
            if (s.ElleKolon > 0) { mesaj += Environment.NewLine + ZiDil.C("Hesap sonuçlarının geçersiz sayılması gerekebilir."); }
            var se = Mesaj.Goster(this, mesaj, ZiDil.C("Hesap Aracısı"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Restoring the index fires SelectedIndexChanged again; the raised flag makes that
            // nested call return, and finally drops the flag even if the assignment throws.
            if (se == DialogResult.Cancel) { yukleniyor = true; try { cmbYontem.SelectedIndex = (int)esk; } finally { yukleniyor = false; } return; }
            evet = se == DialogResult.Yes;
        }
        // Without earlier data the question is skipped and evet stays true; the third argument is
        // false on every path here.
        model.YontemiDegistir(yeni, evet, false);
        // The header must follow the new method, and the panels are rebuilt so their rows capture
        // the new method's parameter object.
        YontemVeParametreGorunumu(); YontemPaneliDoldur();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Panels are rebuilt even though YontemPaneliDoldur chooses by method only, because the header
    /// set in YontemVeParametreGorunumu depends on the injection type.
    /// </summary>
    void EnjeksiyonTuruDegisti(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // An index of -1 is read as the first injection type.
        model.EnjeksiyonTuru = (EnjeksiyonTuru)Math.Max(0, cmbEnjTur.SelectedIndex);
        YontemVeParametreGorunumu();
        YontemPaneliDoldur(); ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void YontemVeParametreGorunumu()
    {
        // The injection-type label and combo are shown only for the injection method.
        var enj = model.Yontem == IyilestirmeYontemi.Enjeksiyon;
        lblEnjTur.Visible = enj; cmbEnjTur.Visible = enj;
        // For injection the heading also depends on the type; every type other than Sizdirma and
        // Kompaksiyon gets the CSG heading, and any method outside the four gets an empty heading.
        lblYontemParametre.Text = model.Yontem switch
        {
            IyilestirmeYontemi.JetGrout => "Jet Grout Parametreleri",
            IyilestirmeYontemi.Dsm => "DSM Parametreleri",
            IyilestirmeYontemi.TasKolon => "Taş-Kolon Parametreleri",
            IyilestirmeYontemi.Enjeksiyon => model.EnjeksiyonTuru switch
            {
                EnjeksiyonTuru.Sizdirma => SabitMetin("ZI_Zemin_PermeasyonBaslik"),
                EnjeksiyonTuru.Kompaksiyon => SabitMetin("ZI_Zemin_KompaksiyonBaslik"),
                _ => "Ters Çamur (CSG) Parametreleri"
            },
            _ => string.Empty
        };
    }

    /// <summary>
    /// Discards the controls of both tabs and rebuilds them for the current method; every method
    /// other than JetGrout, Dsm and TasKolon falls to the injection editor.
    /// </summary>
    void YontemPaneliDoldur()
    {
        // Cleared controls are no longer shown, so their handlers, which captured the previous
        // parameter object, receive no further input.
        pnlYontemParametreleri.Controls.Clear(); pnlYontemAralar.Controls.Clear();
        switch (model.Yontem)
        {
            case IyilestirmeYontemi.JetGrout: YonJet(); break;
            case IyilestirmeYontemi.Dsm: YonDsm(); break;
            case IyilestirmeYontemi.TasKolon: YonTk(); break;
            default: YonEnjeksiyon(); break;
        }
    }

    /// <summary>Değişince modeli güncelleyip proje değişikliğini bildiren onay kutusu satırı.</summary>
    System.Windows.Forms.Control OnaySatiri(string yaz, bool halen, Action<bool> degistir)
    {
        var kk = new CheckBox { Text = yaz, AutoSize = true, Checked = halen, Font = Tema.Govde(8.5f), Margin = new Padding(2, 3, 2, 3) };
        // Checked is set in the initializer before the handler is attached, so creating the row
        // reports no change.
        kk.CheckedChanged += (_, __) => { if (yukleniyor) return; degistir(kk.Checked); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        return kk;
    }

    /// <summary>
    /// Builds one fixed-width row: a label, a spin box from Tema.Sayi with value v, range en..en2,
    /// oNok decimals and step artis, and a unit label. The callback receives the displayed value,
    /// so each caller converts it back to SI inside the lambda: 1.5 typed into a MPa row stores
    /// MpaToKpa(1.5).
    /// </summary>
    System.Windows.Forms.Control YontemSatiri(string yaz, string birim, double v, double en, double en2, int oNok, double artis,
        Action<double> degistir)
    {
        var p = new Panel { Width = 262, Height = 27, Margin = new Padding(0, 1, 0, 1) };
        var l = new Label { Text = yaz, Location = new Point(2, 6), Width = 128, Font = Tema.Govde(8.5f), ForeColor = Tema.Metin };
        // The ValueChanged handler is attached after the box is created with its value, so
        // building the row reports no change.
        var n = Tema.Sayi(v, en, en2, oNok, artis, 78); n.Location = new Point(134, 2); n.ValueChanged += (_, __) => { if (yukleniyor) return; degistir((double)n.Value); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        var bi = new Label { Text = birim, Location = new Point(216, 6), Width = 44, Font = Tema.Govde(8f), ForeColor = Tema.SolukMetin };
        p.Controls.Add(l); p.Controls.Add(n); p.Controls.Add(bi); return p;
    }

    System.Windows.Forms.Control Baslik(string yaz) => Tema.BaslikYazisi(yaz, 9f);
    /// <summary>
    /// Notes have a fixed 258×76 size with AutoSize off, so text is wrapped inside that box and
    /// anything beyond its height is not shown.
    /// </summary>
    System.Windows.Forms.Control Not(string yaz) => new Label { Text = yaz, AutoSize = false, Size = new Size(258, 76), Font = Tema.Govde(7.75f), ForeColor = Tema.SolukMetin, Margin = new Padding(2, 4, 2, 6) };

    /// <summary>
    /// Left tab: material, bearing and safety rows; right tab: application, cement and output rows.
    /// Every row reads and writes model.Jet in SI, converting only for display.
    /// </summary>
    void YonJet()
    {
        // p is captured by every row callback below, so edits go straight into model.Jet.
        var p = model.Jet;
        pnlYontemParametreleri.Controls.Add(Baslik("Uygulama ve Malzeme"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("Qu,hedef", "MPa", Birimler.KpaToMpa(p.QuKpa), 0.1, 30, 2, 0.1, v => p.QuKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("E", "MPa", Birimler.KpaToMpa(p.EKpa), 10, 20000, 0, 50, v => p.EKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("cu", "t/m²", Birimler.KpaToTonM2(p.KohezyonKpa), 0, 2000, 1, 5, v => p.KohezyonKpa = Birimler.TonM2ToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("φ", "°", p.SurtunmeAcisiDerece, 0, 60, 1, 1, v => p.SurtunmeAcisiDerece = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("γ", "t/m³", Birimler.KnM3ToTonM3(p.GamaKnM3), 1, 3, 2, 0.05, v => p.GamaKnM3 = Birimler.TonM3ToKnM3(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("ν", "-", p.Poisson, 0, 0.49, 2, 0.01, v => p.Poisson = v));
        pnlYontemParametreleri.Controls.Add(Baslik("Taşıma ve Güvenlik"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("η azaltma", "-", p.EtaAzaltma, 0.8, 1, 2, 0.05, v => p.EtaAzaltma = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("SF", "-", p.GuvenlikFaktoruSf, 1, 10, 2, 0.25, v => p.GuvenlikFaktoruSf = v));
        // The note text is computed once while the panel is built and is not refreshed when the
        // rows above change.
        pnlYontemParametreleri.Controls.Add(Not($"Yapısal tavan: {Birimler.KpaToMpa(p.YapisalTavanKpa):0.###} MPa (bağlı denetim) "
                                                + $"İzinverilen: {Birimler.KpaToMpa(p.IzinVerilenGerilmeKpa):0.###} MPa | f,límite: {Birimler.KpaToMpa(p.GKpa):0.###} MPa "
                                                + $"Zemin V&P: 0.7×{p.BetaE:0.###}=Qu,zemin×SF ile V&P'nin zemin "
                                                + "asgarîsi. Jet ayrı kapsama: Vjet ≤ 0.7×Qu,hedef. Yapısal eş. zaten dahil."));
        pnlYontemParametreleri.Controls.Add(Not(SabitMetin("ZI_Zemin_JetNotu")));
        pnlYontemAralar.Controls.Add(Baslik("Uygulama ve Çimento"));
        var sist = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Font = Tema.Govde(8.5f) };
        // The combo index is the JetSistemi integer value; SelectedIndex is set before the handler
        // is attached, so this assignment reports no change.
        sist.Items.AddRange(new object[] { "Tek başlık", "Çift başlık", "Üç başlık" }); sist.SelectedIndex = (int)p.Sistem;
        sist.SelectedIndexChanged += (s, e) => { if (yukleniyor) return; p.Sistem = (JetSistemi)Math.Max(0, sist.SelectedIndex); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        pnlYontemAralar.Controls.Add(sist);
        pnlYontemAralar.Controls.Add(YontemSatiri("Pb", "bar", Birimler.KpaToBar(p.EnjeksiyonBasinciKpa), 10, 1000, 0, 10, v => p.EnjeksiyonBasinciKpa = Birimler.BarToKpa(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Pa", "bar", Birimler.KpaToBar(p.HavaBasinciKpa), 0, 100, 1, 0.5, v => p.HavaBasinciKpa = Birimler.BarToKpa(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Pw", "bar", Birimler.KpaToBar(p.SuBasinciKpa), 0, 1000, 0, 10, v => p.SuBasinciKpa = Birimler.BarToKpa(v)));
        // Shown in cm/min but stored in m/s; the callback converts back with CmDkToMs.
        pnlYontemAralar.Controls.Add(YontemSatiri("Vjet (çekme hızı)", "cm/dk", Birimler.MsToCmDk(p.TijCekmeHiziMs), 1, 200, 1, 1, v => p.TijCekmeHiziMs = Birimler.CmDkToMs(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Devir (ωtij)", "rpm", Birimler.RpsToRpm(p.RotasyonHiziRps), 1, 100, 0, 1, v => p.RotasyonHiziRps = Birimler.RpmToRps(v)));
        // The box has zero decimal places, so the int cast stores the whole number shown.
        pnlYontemAralar.Controls.Add(YontemSatiri("Nozul sayısı", "adet", p.NozulSayisi, 1, 8, 0, 1, v => p.NozulSayisi = (int)v));
        pnlYontemAralar.Controls.Add(YontemSatiri("dn", "mm", Birimler.MToMm(p.NozulCapiM), 0.5, 20, 1, 0.1, v => p.NozulCapiM = Birimler.MmToM(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Su/çimento", "-", p.SuCimentoOrani, 0.3, 3, 2, 0.05, v => p.SuCimentoOrani = v));
        pnlYontemAralar.Controls.Add(Baslik("Serbest Hesap Çıktıları"));
        pnlYontemAralar.Controls.Add(YontemSatiri("λs", "-", p.SerbetSarfiyatKatsayisi, 1, 4, 2, 0.05, v => p.SerbetSarfiyatKatsayisi = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("γc (çimento)", "t/m³", p.CimentoYogunluguTonM3, 2.5, 3.5, 2, 0.05, v => p.CimentoYogunluguTonM3 = v));
        pnlYontemAralar.Controls.Add(Not("Hızlar burada cm/dk ya da rpm olarak gösterilir. Hesap motoru SI (m/s, rev/s) kullanır. Hesap sekmesinin kireçli Manov. P, g/cc) hesap sekmesindeki V ve devir-likvor gerimi kayanı od."));
    }

    /// <summary>
    /// Same two-tab layout as the jet editor for model.Dsm, with combos for the DSM method and
    /// stiffness and one checkbox row, each writing into the captured dsm object.
    /// </summary>
    void YonDsm()
    {
        var dsm = model.Dsm;
        pnlYontemParametreleri.Controls.Add(Baslik("Uygulama ve Malzeme"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("Qu,hedef", "MPa", Birimler.KpaToMpa(dsm.QuKpa), 0.1, 20, 2, 0.1, v => dsm.QuKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("E", "MPa", Birimler.KpaToMpa(dsm.EKpa), 10, 10000, 0, 25, v => dsm.EKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("Cu", "t/m²", Birimler.KpaToTonM2(dsm.KohezyonKpa), 0, 1000, 1, 5, v => dsm.KohezyonKpa = Birimler.TonM2ToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("φ", "°", dsm.SurtunmeAcisiDerece, 0, 60, 1, 1, v => dsm.SurtunmeAcisiDerece = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("γ", "t/m³", Birimler.KnM3ToTonM3(dsm.GamaKnM3), 1, 3, 2, 0.05, v => dsm.GamaKnM3 = Birimler.TonM3ToKnM3(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("ν", "-", dsm.Poisson, 0, 0.49, 2, 0.01, v => dsm.Poisson = v));
        pnlYontemParametreleri.Controls.Add(Baslik("Taşıma ve Güvenlik"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("η azaltma", "-", dsm.EtaAzaltma, 0.8, 1, 2, 0.05, v => dsm.EtaAzaltma = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("SF", "-", dsm.GuvenlikFaktoruSf, 1, 10, 2, 0.25, v => dsm.GuvenlikFaktoruSf = v));
        pnlYontemAralar.Controls.Add(Baslik("Uygulama ve Çimento"));
        var yontem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Font = Tema.Govde(8.5f) };
        // SelectedIndex is cast straight to DsmYontemi, so the item order must match that enum's
        // integer order.
        yontem.Items.AddRange(new object[] { "Kuru sistem", "Yaş sistem" }); yontem.SelectedIndex = (int)dsm.Yontem;
        yontem.SelectedIndexChanged += (s, e) => { if (yukleniyor) return; dsm.Yontem = (DsmYontemi)Math.Max(0, yontem.SelectedIndex); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        pnlYontemAralar.Controls.Add(yontem);
        var katilik = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Font = Tema.Govde(8.5f) };
        // The order Yumuşak, Orta, Katı must match ZeminKatiligi's integer order, because the
        // index is cast straight to it both ways.
        katilik.Items.AddRange(new object[] { "Yumuşak", "Orta", "Katı" }); katilik.SelectedIndex = (int)dsm.Katilik;
        katilik.SelectedIndexChanged += (s, e) => { if (yukleniyor) return; dsm.Katilik = (ZeminKatiligi)Math.Max(0, katilik.SelectedIndex); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        pnlYontemAralar.Controls.Add(katilik);
        pnlYontemAralar.Controls.Add(YontemSatiri("Bıçak sayısı", "adet", dsm.BicakSayisi, 1, 12, 0, 1, v => dsm.BicakSayisi = (int)v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Pb", "bar", Birimler.KpaToBar(dsm.EnjeksiyonBasinciKpa), 1, 100, 0, 1, v => dsm.EnjeksiyonBasinciKpa = Birimler.BarToKpa(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Devir (ωb)", "rpm", Birimler.RpsToRpm(dsm.DevirSayisiRps), 5, 200, 0, 5, v => dsm.DevirSayisiRps = Birimler.RpmToRps(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Tork", "kN.m", dsm.TorkKnm, 5, 500, 0, 5, v => dsm.TorkKnm = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Karıştırma", "sn/m", dsm.KaristirmaSuresiSnM, 5, 600, 0, 5, v => dsm.KaristirmaSuresiSnM = v));
        // Advance rate is shown in m/min and stored in m/s through MDkToMs.
        pnlYontemAralar.Controls.Add(YontemSatiri("İlerleme hızı", "m/dk", Birimler.MsToMDk(dsm.IlerlemeHiziMs), 0.05, 10, 2, 0.05, v => dsm.IlerlemeHiziMs = Birimler.MDkToMs(v)));
        pnlYontemAralar.Controls.Add(OnaySatiri("Çekmede karıştırma var", dsm.CekmedeKaristirma, v => dsm.CekmedeKaristirma = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Su/çimento", "-", dsm.SuCimentoOrani, 0.3, 3, 2, 0.05, v => dsm.SuCimentoOrani = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("α", "-", dsm.Alfa, 0.1, 1, 2, 0.05, v => dsm.Alfa = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Çimento dozajı", "kg/m³", dsm.CimentoDozajiKgM3, 50, 800, 0, 10, v => dsm.CimentoDozajiKgM3 = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Enerji eşiği", "MJ/m³", dsm.MinEnerjiMjM3, 50, 1000, 0, 10, v => dsm.MinEnerjiMjM3 = v));
        // The diameter for the energy note comes from the first rule, or 0.8 when the model has no
        // rules.
        var ilkCap = model.Kurallar.Count > 0 ? model.Kurallar[0].CapM : 0.8;
        // Like the jet note, this text is computed once while the panel is built and does not
        // follow later edits.
        pnlYontemAralar.Controls.Add(Not($"Devir sayısı = düşey devir sayısı × kollar ({dsm.BladeRotationNumber:0.##} /m.). Serbest hesap referansı: {dsm.KaristirmaEnerjisiMjM3(ilkCap):0.###} MJ/m³, eşik {dsm.MinEnerjiMjM3:0.##} MJ/m³ — zorunlu yapısal değil."));
    }

    /// <summary>
    /// Builds the editor for model.TasKolon; the checkboxes are made inline with the same flag
    /// guard as OnaySatiri but without its font and margin.
    /// </summary>
    void YonTk()
    {
        var p = model.TasKolon;
        pnlYontemParametreleri.Controls.Add(Baslik("Malzeme"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("φ", "°", p.SurtunmeAcisiDerece, 25, 55, 1, 1, v => p.SurtunmeAcisiDerece = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("γ", "t/m³", Birimler.KnM3ToTonM3(p.GamaKnM3), 1.5, 2.5, 2, 0.05, v => p.GamaKnM3 = Birimler.TonM3ToKnM3(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("E", "MPa", Birimler.KpaToMpa(p.EKpa), 10, 500, 0, 5, v => p.EKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("ν", "-", p.Poisson, 0, 0.49, 2, 0.01, v => p.Poisson = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("SF", "-", p.GuvenlikFaktoruSf, 1, 6, 2, 0.25, v => p.GuvenlikFaktoruSf = v));
        // Kpc is shown only as text, taken from the model when the panel is built.
        pnlYontemParametreleri.Controls.Add(Not($"Kpc: {p.Kpc:0.###}"));
        pnlYontemParametreleri.Controls.Add(Baslik("Kaide Bilgisi"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("Çevre zemini ν", "-", p.CevreZeminiPoisson, 0, 0.49, 3, 0.01, v => p.CevreZeminiPoisson = v));
        // Checked is set before the handler is attached, and the handler skips writing while the
        // flag is up.
        var derinlik = new CheckBox { Text = "Derinlik düzeltmesi sayılsın", AutoSize = true, Checked = p.DerinlikDuzeltmesi }; derinlik.CheckedChanged += (s, e) => { if (!yukleniyor) { p.DerinlikDuzeltmesi = derinlik.Checked; ProjeDegisti?.Invoke(this, EventArgs.Empty); } }; pnlYontemParametreleri.Controls.Add(derinlik);
        var sikisma = new CheckBox { Text = "Sıkışabilirlik düzeltmesi sayılsın", AutoSize = true, Checked = p.SikisabilirlikDuzeltmesi }; sikisma.CheckedChanged += (s, e) => { if (!yukleniyor) { p.SikisabilirlikDuzeltmesi = sikisma.Checked; ProjeDegisti?.Invoke(this, EventArgs.Empty); } }; pnlYontemParametreleri.Controls.Add(sikisma);
        pnlYontemParametreleri.Controls.Add(Not("Kpc ve katsayılar etrafı presiometre deneyi olmadan girilemez — aksi veya kritik. Hesap çıktıları, Formül ima kabul ve kabul edilmedi."));
        pnlYontemAralar.Controls.Add(Baslik("Uygulama"));
        var yontem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220, Font = Tema.Govde(8.5f) };
        // SelectedIndex is cast straight to TasKolonYontemi, so these three items must follow that
        // enum's order.
        yontem.Items.AddRange(new object[] { "Vibro (besleme)", "Vibro (sıkıştırma)", "Yerinde karıştırma (dinamik)" }); yontem.SelectedIndex = (int)p.Yontem;
        yontem.SelectedIndexChanged += (s, e) => { if (yukleniyor) return; p.Yontem = (TasKolonYontemi)Math.Max(0, yontem.SelectedIndex); ProjeDegisti?.Invoke(this, EventArgs.Empty); };
        pnlYontemAralar.Controls.Add(yontem);
        pnlYontemAralar.Controls.Add(YontemSatiri("Malzeme sarfiyatı", "-", p.MalzemeSarfiyatKatsayisi, 1, 3, 2, 0.05, v => p.MalzemeSarfiyatKatsayisi = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Su sarfiyatı", "m³/m", p.SuSarfiyatiM3M, 0, 5, 2, 0.1, v => p.SuSarfiyatiM3M = v));
        pnlYontemAralar.Controls.Add(Baslik("Hesap Çıktıları"));
        pnlYontemAralar.Controls.Add(YontemSatiri("Ceviz (CvORguc)", "cm/yıl", p.ElleCvM2Yil, 0, 1000, 3, 0.5, v => p.ElleCvM2Yil = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("k h/k v", "-", p.KhKvOrani, 0.5, 10, 1, 0.5, v => p.KhKvOrani = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Smear çap oranı", "-", p.SmearCapOrani, 1, 5, 1, 0.5, v => p.SmearCapOrani = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("k h/k s", "-", p.KhKsOrani, 1, 10, 1, 0.5, v => p.KhKsOrani = v));
        var cift = new CheckBox { Text = "Çift yönlü drenaj", AutoSize = true, Checked = p.CiftDrenaj }; cift.CheckedChanged += (s, e) => { if (!yukleniyor) { p.CiftDrenaj = cift.Checked; ProjeDegisti?.Invoke(this, EventArgs.Empty); } }; pnlYontemAralar.Controls.Add(cift);
        pnlYontemAralar.Controls.Add(Not("Ceviz ve Huizinga oranları olan Tr ve Ts sırasıyla 2 rope change yaptıkça (iki kenarlı drenaj) 4 çıkar. Yılda 1/2, ayda 1/4."));
        var drenajKatkisisayilsin = new CheckBox { Text = "Drenaj katkısı sayılsın", AutoSize = true, Checked = p.DrenajKatkisiSayilsin, ForeColor = Tema.SolukMetin };
        drenajKatkisisayilsin.CheckedChanged += (s, e) => { if (!yukleniyor) { p.DrenajKatkisiSayilsin = drenajKatkisisayilsin.Checked; ProjeDegisti?.Invoke(this, EventArgs.Empty); } };
        pnlYontemAralar.Controls.Add(drenajKatkisisayilsin);
        pnlYontemAralar.Controls.Add(Not("Hesap çıktısı denetimi dışı: denetimi çalıştırıp denetler (ek kabul kriteri),"
                                         + "donma şişmesi (ekstra yük olmasa, duyarlıkmasına)."));
    }

    /// <summary>
    /// One editor serves every injection type; only the header chosen in YontemVeParametreGorunumu
    /// differs between types.
    /// </summary>
    void YonEnjeksiyon()
    {
        var p = model.Enjeksiyon;
        pnlYontemParametreleri.Controls.Add(Baslik("Permeasyon Enjeksiyonu"));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("Qu,hedef", "MPa", Birimler.KpaToMpa(p.HedefQuKpa), 0.05, 20, 2, 0.05, v => p.HedefQuKpa = Birimler.MpaToKpa(v)));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("n", "-", p.BoslukOrani, 0.05, 0.9, 3, 0.01, v => p.BoslukOrani = v));
        pnlYontemParametreleri.Controls.Add(YontemSatiri("α", "-", p.DoldurmaVerimi, 0.1, 1, 2, 0.05, v => p.DoldurmaVerimi = v));
        pnlYontemAralar.Controls.Add(Baslik("Enjeksiyon Deliği Yerleşimi"));
        pnlYontemAralar.Controls.Add(YontemSatiri("Delik aralığı", "m", p.DelikAraligiM, 0.3, 10, 2, 0.1, v => p.DelikAraligiM = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Etki yarıçapı", "m", p.EtkiYaricapiM, 0.1, 5, 2, 0.05, v => p.EtkiYaricapiM = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Manşet aralığı", "m", p.MansetAraligiM, 0.2, 3, 2, 0.05, v => p.MansetAraligiM = v));
        pnlYontemAralar.Controls.Add(Baslik("Basınç ve Debi"));
        pnlYontemAralar.Controls.Add(YontemSatiri("Pb", "bar", Birimler.KpaToBar(p.EnjeksiyonBasinciKpa), 1, 200, 1, 1, v => p.EnjeksiyonBasinciKpa = Birimler.BarToKpa(v)));
        pnlYontemAralar.Controls.Add(YontemSatiri("Pk (sınır)", "bar", Birimler.KpaToBar(p.SinirBasinciKpa), 1, 400, 1, 1, v => p.SinirBasinciKpa = Birimler.BarToKpa(v)));
        // Flow is shown in L/min and stored in m³/s: 60 L/min stores 60 / 1000 / 60 = 0.001 m³/s,
        // and reading back gives 0.001 × 1000 × 60 = 60.
        pnlYontemAralar.Controls.Add(YontemSatiri("Q", "L/dk", p.DebiM3S * 1000 * 60, 1, 500, 0, 1, v => p.DebiM3S = v / 1000 / 60));
        pnlYontemAralar.Controls.Add(YontemSatiri("Su/çimento", "-", p.SuCimentoOrani, 0.3, 3, 2, 0.05, v => p.SuCimentoOrani = v));
        pnlYontemAralar.Controls.Add(Baslik("Zemin Sınıflandırması (ASTM D2487)"));
        pnlYontemAralar.Controls.Add(YontemSatiri("Size15", "mm", p.ZeminD15Mm, 0, 50, 3, 0.05, v => p.ZeminD15Mm = v));
        pnlYontemAralar.Controls.Add(Not("Zemin → GW: I ve N sınıfı sistemi uygulanır, k ≥ 10⁻⁴ cm/s → Mikro CSG, 10⁻³–10⁻⁴ → CSG-1, 10⁻³–10⁻² → KSG, < 10⁻³ → Ters Çamur."));
        pnlYontemAralar.Controls.Add(YontemSatiri("Kaba oranı ανρ10", "%", p.KabaOraniYuzde, 0, 100, 1, 1, v => p.KabaOraniYuzde = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("O -eğim D85 oranı", "mm", p.SerbetD85Mm, 0.005, 0.5, 3, 0.005, v => p.SerbetD85Mm = v));
        pnlYontemAralar.Controls.Add(Not("Tane ve karışım deneyi verileri girilmeden sınıflandırılamaz — aksi veya bo&yacute;etikli varsayımlar uygulanır."));
        pnlYontemAralar.Controls.Add(Baslik("Ters Sütun Gömülü Kaya"));
        pnlYontemAralar.Controls.Add(YontemSatiri("1. aşama baş. asgarî", "L/m", p.BirincilAlimLtM, 0, 2000, 0, 10, v => p.BirincilAlimLtM = v));
        pnlYontemAralar.Controls.Add(YontemSatiri("Kabarıcırımı azaltma exp", "-", p.KademeAzalmaKatsayisi, 0.05, 1, 2, 0.05, v => p.KademeAzalmaKatsayisi = v));
        pnlYontemAralar.Controls.Add(Not("Enjeksiyon verimi (a): verim qr × doldurma oranı ölçülüp Ön-Hesap Kriteri — Enjeksiyon penceresinin Serbest Hesap Çıktıları bölümünde ölçülür."));
    }

    // ─── Zemin profili ───
    /// <summary>Yeni tabakayı en alttaki tabakanın altına ekler; tabaka yoksa girilen üst kottan başlatır.</summary>
    void TabakaEkle(object? g, EventArgs o)
    {
        // The new layer's top is the lowest bottom level among existing layers: layers ending at
        // -3 and -7 give a new layer starting at -7.
        var ust = model.Zemin.Tabakalar.Count > 0 ? model.Zemin.Tabakalar.Min(t => t.AltKotM) : (double)nudDerinlik.Value;
        // The default name is a prefix plus the new layer count, so deleting and adding again can
        // repeat an existing name.
        model.Zemin.Tabakalar.Add(new ZeminTabakasi { Ad = $"{SabitMetin("ZI_Enjeksiyon_e050")}{model.Zemin.Tabakalar.Count + 1}", UstKotM = ust });
        // All levels are re-chained from the top in nudDerinlik after the layer is added, so the
        // new layer is placed with the others.
        model.Zemin.KotlariZincirle((double)nudDerinlik.Value);
        TabloyuGoster(); OzetiGuncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void TabakaSil(object? g, EventArgs o)
    {
        // Layer rows are filled in list order, so the current row index is the layer's index; with
        // no current cell, or a row past the list, nothing happens.
        var i = dgvZemin.CurrentCell?.RowIndex ?? -1;
        if (i < 0 || i >= model.Zemin.Tabakalar.Count) return;
        model.Zemin.Tabakalar.RemoveAt(i);
        // Levels are re-chained after removal so the layers below close the gap from the same top.
        model.Zemin.KotlariZincirle((double)nudDerinlik.Value);
        TabloyuGoster(); OzetiGuncelle(); ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs from the chain button and from DerivedKolonlariYaz's caller DerinlikDegisti; it does
    /// not check the flag, so it always writes levels and raises ProjeDegisti.
    /// </summary>
    void KotZinciriUygula(object? g, EventArgs o)
    {
        model.Zemin.KotlariZincirle((double)nudDerinlik.Value);
        TabloyuGoster(); OzetiGuncelle(); ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SptTablosunuGoster()
    {
        // The flag keeps cell writes made during the refill from being read back by
        // SptDuzenlemeSonu.
        yukleniyor = true;
        TabloDavranisi.Koruyarak(dgvSptler, SptleriDoldur);
        // The flag is set to false rather than restored to its earlier state.
        yukleniyor = false;
        SptOzetiGuncelle();
    }

    /// <summary>
    /// Reads every SPT row back into the record at the same index, then rewrites the read-only
    /// layer and FS cells from the updated records.
    /// </summary>
    void SptDuzenlemeSonu()
    {
        if (yukleniyor) return;
        // The grid shows depth below the profile top while records keep levels: with a top of
        // 10.0, a typed depth of 3.5 stores a level of 6.5.
        var derinlik = model.Zemin.UstKotM;
        for (var i = 0; i < dgvSptler.Rows.Count && i < model.Zemin.SptKayitlari.Count; i++)
        {
            var satir = dgvSptler.Rows[i];
            var k = model.Zemin.SptKayitlari[i];
            // If the cell does not parse, the fallback is the old depth, which maps back to the
            // record's old level.
            k.KotM = derinlik - SayiAl(satir.Cells[SabitMetin("ZI_Web_b7c4")].Value, derinlik - k.KotM);
            // Cells that fail to parse keep the record's current N, TrKpa or TDepremKpa.
            k.N = SayiAl(satir.Cells[SabitMetin("ZI_Web_781c")].Value, k.N);
            k.TrKpa = SayiAl(satir.Cells[SabitMetin("ZI_Enjeksiyon_5056")].Value, k.TrKpa);
            k.TDepremKpa = SayiAl(satir.Cells[SabitMetin("ZI_Enjeksiyon_55ec")].Value, k.TDepremKpa);
        }
        // The flag is saved and restored rather than cleared, so the cell writes below are not
        // read back as edits and the caller's state survives.
        var anlEski = yukleniyor;
        yukleniyor = true;
        for (var i = 0; i < dgvSptler.Rows.Count && i < model.Zemin.SptKayitlari.Count; i++)
        {
            var k = model.Zemin.SptKayitlari[i];
            var t = model.Zemin.KottakiTabaka(k.KotM);
            // The layer is looked up from the level just read, so moving a record across a layer
            // boundary updates this cell.
            dgvSptler.Rows[i].Cells[SabitMetin("ZI_Zemin_SptTabaka")].Value = t?.Ad ?? SabitMetin("ZI_Web_637a");
            // FS is shown only for records marked Denetlenir; the rest get a placeholder text.
            dgvSptler.Rows[i].Cells[SabitMetin("ZI_Yardim_805d")].Value = k.Denetlenir ? k.FsOnce.ToString("0.###") : SabitMetin("ZI_Web_637a");
        }
        yukleniyor = anlEski;
        SptOzetiGuncelle();
        OzetiGuncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void SptOzetiGuncelle()
    {
        var z = model.Zemin;
        // With no records, a fixed empty-state text is shown and the count step is skipped.
        if (z.SptKayitlari.Count == 0) { lblSptOzet.Text = OrtakDil.K(SabitMetin("ZI_Zemin_SptOzetBos")); return; }
        // The summary reports the total number of records and how many are marked Denetlenir.
        var denetlenen = z.SptKayitlari.Count(k => k.Denetlenir);
        lblSptOzet.Text = OrtakDil.K(SabitMetin("ZI_Zemin_SptOzet"), z.SptKayitlari.Count, denetlenen);
    }

    void SptleriDoldur()
    {
        // Rows are rebuilt one per record in list order, which lets SptSil and SptDuzenlemeSonu
        // match a row index to a list index.
        dgvSptler.Rows.Clear();
        foreach (var k in model.Zemin.SptKayitlari)
        {
            var satir = dgvSptler.Rows[dgvSptler.Rows.Add()];
            var t = model.Zemin.KottakiTabaka(k.KotM);
            satir.Cells[SabitMetin("ZI_Web_c228")].Value = k.No;
            // Depth is shown below the profile top, the inverse of the level conversion in
            // SptDuzenlemeSonu.
            satir.Cells[SabitMetin("ZI_Web_b7c4")].Value = Sayi(model.Zemin.Derinlik(k.KotM));
            satir.Cells[SabitMetin("ZI_Zemin_SptTabaka")].Value = t?.Ad ?? SabitMetin("ZI_Web_637a");
            satir.Cells[SabitMetin("ZI_Web_781c")].Value = Sayi(k.N);
            satir.Cells[SabitMetin("ZI_Enjeksiyon_5056")].Value = Sayi(k.TrKpa);
            satir.Cells[SabitMetin("ZI_Enjeksiyon_55ec")].Value = Sayi(k.TDepremKpa);
            satir.Cells[SabitMetin("ZI_Yardim_805d")].Value = k.Denetlenir ? Sayi(k.FsOnce) : SabitMetin("ZI_Web_637a");
        }
    }

    /// <summary>
    /// Up to three decimals in the current culture with trailing zeros dropped: 2.50 shows as 2.5,
    /// or 2,5 where the culture uses a comma.
    /// </summary>
    internal static string Sayi(double d) => d.ToString("0.###", System.Globalization.CultureInfo.CurrentCulture);
    /// <summary>
    /// Commas are turned into dots and the text is parsed with the invariant culture, so "2,5" and
    /// "2.5" both give 2.5; null, empty or unparsable text returns the fallback k.
    /// </summary>
    internal static double SayiAl(object? o, double k) => double.TryParse(o?.ToString()?.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : k;

    void TabloyuGoster()
    {
        // The flag keeps cell writes made during the refill from being read back by TabloDegisti.
        yukleniyor = true;
        TabloDavranisi.Koruyarak(dgvZemin, TabloyuDoldur);
        yukleniyor = false;
    }

    /// <summary>
    /// Reads every layer row into the layer at the same index, with each unparsable cell keeping
    /// the layer's current value; levels are then re-chained from the top and the derived cells
    /// rewritten.
    /// </summary>
    void TabloDegisti()
    {
        if (yukleniyor) return;
        for (var i = 0; i < dgvZemin.Rows.Count && i < model.Zemin.Tabakalar.Count; i++)
        {
            var satir = dgvZemin.Rows[i];
            var t = model.Zemin.Tabakalar[i];
            // The raw cell value is used; the translated text from CellFormatting is display only
            // and is never stored.
            t.Ad = satir.Cells[SabitMetin("ZI_Ihbar_5ba4")].Value?.ToString() ?? t.Ad;
            if (Enum.TryParse<ZeminSinifi>(satir.Cells[SabitMetin("ZI_Web_a46d")].Value?.ToString(), out var s)) t.Sinif = s; // parse hatasında mevcut sınıf korunur
            t.KalinlikM = SayiAl(satir.Cells[SabitMetin("ZI_Web_c831")].Value, t.KalinlikM);
            t.GamaKnM3 = SayiAl(satir.Cells[SabitMetin("ZI_Web_3b83")].Value, t.GamaKnM3);
            t.GamaDoyguKnM3 = SayiAl(satir.Cells[SabitMetin("ZI_Web_a377")].Value, t.GamaDoyguKnM3);
            t.KohezyonKpa = SayiAl(satir.Cells["Cu"].Value, t.KohezyonKpa);
            t.SurtunmeAcisiDerece = SayiAl(satir.Cells[SabitMetin("ZI_Web_da64")].Value, t.SurtunmeAcisiDerece);
            t.EKpa = SayiAl(satir.Cells[SabitMetin("ZI_Web_451d")].Value, t.EKpa);
            // Poisson is held between 0 and 0.49, so a typed 0.6 stores 0.49; DerivedKolonlariYaz
            // does not rewrite this cell, so it shows the typed text until the grid is refilled.
            t.Poisson = Math.Clamp(SayiAl(satir.Cells[SabitMetin("ZI_Enjeksiyon_3ca7")].Value, t.Poisson), 0, 0.49);
            t.Spt = SayiAl(satir.Cells[SabitMetin("ZI_Zemin_301ffa15")].Value, t.Spt);
            // Display text is compared with the strings used to fill the combo; the "no curve"
            // item and any other text become null.
            t.SptEgrisiElle = satir.Cells[SabitMetin("ZI_Zemin_239c57f9")].Value?.ToString() switch { var s2 when s2 == SabitMetin("ZI_Ihbar_69ec") => SptEgrisi.Kumlu, var s2 when s2 == SabitMetin("ZI_Web_79a8") => SptEgrisi.Siltli, var s2 when s2 == SabitMetin("ZI_Ihbar_6f4e") => SptEgrisi.Killi, var s2 when s2 == SabitMetin("ZI_Web_29e2") => SptEgrisi.Cakilli, _ => null };
            // Anything but the two outer choices, including the literal "Orta", maps to
            // ZeminKatiligi.Orta.
            t.Katilik = satir.Cells[SabitMetin("ZI_Zemin_41b6359a")].Value?.ToString() switch { var s2 when s2 == SabitMetin("ZI_Enjeksiyon_1eba") => ZeminKatiligi.GevsekYumusak, var s2 when s2 == SabitMetin("ZI_Web_6b09") => ZeminKatiligi.SikiKati, _ => ZeminKatiligi.Orta };
            t.Idi = SayiAl(satir.Cells[SabitMetin("ZI_Web_2e90")].Value, t.Idi);
            t.TrKpa = SayiAl(satir.Cells[SabitMetin("ZI_Enjeksiyon_5056")].Value, t.TrKpa);
            t.TDepremKpa = SayiAl(satir.Cells[SabitMetin("ZI_Enjeksiyon_55ec")].Value, t.TDepremKpa);
        }
        // Re-chaining after all thicknesses are read makes the depth cells written next reflect
        // this edit.
        model.Zemin.KotlariZincirle((double)nudDerinlik.Value);
        DerivedKolonlariYaz();
        OzetiGuncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Salt okunur türetilmiş kolonları (üst/alt derinlik, G, sıvılaşma FS) modelden yeniden yazar;
    /// kullanıcının girdiği kolonlara dokunulmaz.</summary>
    void DerivedKolonlariYaz()
    {
        // The flag is saved and restored so these cell writes do not come back through
        // TabloDegisti.
        var anlEski = yukleniyor;
        yukleniyor = true;
        for (var i = 0; i < dgvZemin.Rows.Count && i < model.Zemin.Tabakalar.Count; i++)
        {
            var t = model.Zemin.Tabakalar[i]; var s = dgvZemin.Rows[i];
            // Top and bottom are shown as depths below the profile top, formatted like the other
            // numeric cells.
            s.Cells[SabitMetin("ZI_Web_6010cec8")].Value = model.Zemin.Derinlik(t.UstKotM).ToString("0.###"); s.Cells[SabitMetin("ZI_Web_c297")].Value = model.Zemin.Derinlik(t.AltKotM).ToString("0.###");
            s.Cells[SabitMetin("ZI_Zemin_622c128f")].Value = t.GKpa.ToString("0.###");
            // FS is shown only for layers marked SivilasmaDenetlenir; the rest get a placeholder
            // text.
            s.Cells[SabitMetin("ZI_Yardim_805d")].Value = t.SivilasmaDenetlenir ? t.SivilasmaFsOnce.ToString("0.###") : SabitMetin("ZI_Web_637a");
        }
        yukleniyor = anlEski;
    }

    void SuGuncelle(object? g, EventArgs o)
    {
        if (yukleniyor) return;
        // Water level is the top level minus the depth in the box: a top of 0 and a depth of 2
        // give -2. When the box is unticked the level is stored as NaN.
        var ust = chkSuVar.Checked ? (double)nudDerinlik.Value - (double)nudSuKot.Value : double.NaN;
        // The summary is refreshed because it reports the water depth and level.
        model.Zemin.SuKotuM = ust; OzetiGuncelle(); ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    void OzetiGuncelle()
    {
        var z = model.Zemin;
        // Without a profile a fixed text is shown and no totals are computed.
        if (!z.Var) { lblOzet.Text = SabitMetin("ZI_Web_a3d4"); return; }
        var kalinlik = z.Tabakalar.Sum(t => t.KalinlikM);
        // Counts layers whose Durum is Drenajsiz, shown in the summary.
        var kilitli = z.Tabakalar.Count(t => t.Durum == GerilmeDurumu.Drenajsiz);
        SptOzetiGuncelle();
        // The water part shows depth below the top (top minus water level) followed by the level
        // itself, or a fixed text when SuVar is false.
        lblOzet.Text = ZiDil.K(SabitMetin("ZI_Web_5864"), z.Tabakalar.Count, kalinlik) + ZiDil.K(SabitMetin("ZI_Web_cf21"), z.UstKotM, z.AltKotM)
                       + (z.SuVar ? ZiDil.K(SabitMetin("ZI_Web_18bd"), z.UstKotM - z.SuKotuM, z.SuKotuM) : ZiDil.C(SabitMetin("ZI_Web_d459"))) + ZiDil.K(SabitMetin("ZI_Zemin_402c6fe4"), kilitli) + Environment.NewLine + ZiDil.C(SabitMetin("ZI_Web_baff")) + Environment.NewLine + ZiDil.C(SabitMetin("ZI_Web_0595")) + Environment.NewLine + ZiDil.C(SabitMetin("ZI_Web_8f3d"));
    }

    void TabloyuDoldur()
    {
        // Rows are rebuilt one per layer in list order, which TabakaSil, TabloDegisti and
        // DerivedKolonlariYaz rely on to match a row index to a list index.
        dgvZemin.Rows.Clear();
        foreach (var t in model.Zemin.Tabakalar)
        {
            var satir = dgvZemin.Rows[dgvZemin.Rows.Add()];
            satir.Cells[SabitMetin("ZI_Ihbar_5ba4")].Value = t.Ad;
            satir.Cells[SabitMetin("ZI_Web_a46d")].Value = t.Sinif.ToString();
            satir.Cells[SabitMetin("ZI_Web_c831")].Value = Sayi(t.KalinlikM);
            satir.Cells[SabitMetin("ZI_Web_6010cec8")].Value = Sayi(model.Zemin.Derinlik(t.UstKotM));
            satir.Cells[SabitMetin("ZI_Web_c297")].Value = Sayi(model.Zemin.Derinlik(t.AltKotM));
            satir.Cells[SabitMetin("ZI_Web_3b83")].Value = Sayi(t.GamaKnM3);
            satir.Cells[SabitMetin("ZI_Web_a377")].Value = Sayi(t.GamaDoyguKnM3);
            satir.Cells["Cu"].Value = Sayi(t.KohezyonKpa);
            satir.Cells[SabitMetin("ZI_Web_da64")].Value = Sayi(t.SurtunmeAcisiDerece);
            satir.Cells[SabitMetin("ZI_Web_451d")].Value = Sayi(t.EKpa);
            satir.Cells[SabitMetin("ZI_Enjeksiyon_3ca7")].Value = Sayi(t.Poisson);
            satir.Cells[SabitMetin("ZI_Zemin_622c128f")].Value = Sayi(t.GKpa);
            satir.Cells[SabitMetin("ZI_Zemin_301ffa15")].Value = Sayi(t.Spt);
            // The combo cell gets the same display strings that TabloDegisti compares against; a
            // null manual curve shows as the "none" item.
            satir.Cells[SabitMetin("ZI_Zemin_239c57f9")].Value = t.SptEgrisiElle switch
            {
                SptEgrisi.Kumlu => SabitMetin("ZI_Ihbar_69ec"),
                SptEgrisi.Siltli => SabitMetin("ZI_Web_79a8"),
                SptEgrisi.Killi => SabitMetin("ZI_Ihbar_6f4e"),
                SptEgrisi.Cakilli => SabitMetin("ZI_Web_29e2"),
                _ => SabitMetin("ZI_Zemin_EgriYok")
            };
            // Stiffness values outside the two outer members show as the literal "Orta".
            satir.Cells[SabitMetin("ZI_Zemin_41b6359a")].Value = t.Katilik switch
            {
                ZeminKatiligi.GevsekYumusak => SabitMetin("ZI_Enjeksiyon_1eba"),
                ZeminKatiligi.SikiKati => SabitMetin("ZI_Web_6b09"),
                _ => "Orta"
            };
            satir.Cells[SabitMetin("ZI_Web_2e90")].Value = Sayi(t.Idi);
            satir.Cells[SabitMetin("ZI_Enjeksiyon_5056")].Value = Sayi(t.TrKpa);
            satir.Cells[SabitMetin("ZI_Enjeksiyon_55ec")].Value = Sayi(t.TDepremKpa);
            satir.Cells[SabitMetin("ZI_Yardim_805d")].Value = t.SivilasmaDenetlenir ? Sayi(t.SivilasmaFsOnce) : SabitMetin("ZI_Web_637a");
        }
    }

    // ─── Tasarım ───
    SplitContainer splitAna;
    Panel pnlSol;
    TabControl tabYontem;
    TabPage tabParametreler;
    FlowLayoutPanel pnlYontemParametreleri;
    TabPage tabAralar;
    FlowLayoutPanel pnlYontemAralar;
    Label lblParametreBaslik;
    FlowLayoutPanel pnlYontemSecimi;
    Label lblYontem;
    ComboBox cmbYontem;
    Label lblEnjTur;
    ComboBox cmbEnjTur;
    Label lblYontemParametre;
    Panel pnlSag;
    SplitContainer splitTablolar;
    /// <summary>
    /// Layer grid; its columns are added in code by ZeminKolonlariniKur rather than here.
    /// </summary>
    DataGridView dgvZemin;
    Panel pnlSpt;
    /// <summary>
    /// SPT grid; its seven columns are the col fields below, named in InitializeComponent with the
    /// keys used by SptleriDoldur and SptDuzenlemeSonu.
    /// </summary>
    DataGridView dgvSptler;
    DataGridViewTextBoxColumn colSptNo;
    DataGridViewTextBoxColumn colSptDerinlik;
    DataGridViewTextBoxColumn colSptTabaka;
    DataGridViewTextBoxColumn colSptN;
    DataGridViewTextBoxColumn colSptTr;
    DataGridViewTextBoxColumn colSptTDeprem;
    DataGridViewTextBoxColumn colSptFs;
    Label lblSptOzet;
    FlowLayoutPanel pnlSptAraclar;
    Label lblSptBaslik;
    Panel pnlSptAralik;
    Label lblSptAralik;
    NumericUpDown nudSptAralik;
    Button btnSptUret;
    Button btnSptEkle;
    Button btnSptSil;
    Button btnSptTabakadan;
    Label lblOzet;
    FlowLayoutPanel pnlZeminAraclar;
    Label lblZeminBaslik;
    Button btnTabakaEkle;
    Button btnTabakaSil;
    Button btnKotZinciri;
    Panel pnlDerinlik;
    Label lblDerinlik;
    NumericUpDown nudDerinlik;
    CheckBox chkSuVar;
    Panel pnlSuVar;
    Label lblSuVar;
    DuzSayiKutusu nudSuKot;
    Panel pnlOncTasima;
    Label lblOncTasima;
    DuzSayiKutusu nudOncTasima;
    Panel pnlOncOturmaToplam;
    Label lblOncOturmaToplam;
    DuzSayiKutusu nudOncOturmaToplam;
    Panel pnlOncOturmaAni;
    Label lblOncOturmaAni;
    DuzSayiKutusu nudOncOturmaAni;
    Panel pnlGamaR;
    Label lblGamaR;
    NumericUpDown nudGamaR;
    Panel pnlEsEllePanel;
    Label lblEsEllePanel;
    DuzSayiKutusu nudEsEllePanel;
    Button btnEsHesapla;

    /// <summary>
    /// Shared colours for headings and muted text labels.
    /// </summary>
    static readonly Color BaslikRengi = Color.FromArgb(28, 86, 148);
    static readonly Color SolukRenk = Color.FromArgb(118, 126, 136);

    /// <summary>
    /// Builds a new Font on every call, using the family name looked up through SabitMetin.
    /// </summary>
    Font GovdeYazi(float boy) => new(SabitMetin("ZI_Font_Govde"), boy);
    Font BaslikYazi(float boy) => new(SabitMetin("ZI_Font_Baslik"), boy);

    /// <summary>
    /// With AutoSize on, the label sizes itself to its text in the heading font and colour.
    /// </summary>
    void BaslikHazirla(Label l, string ad, string yazi, float boy, Size boyut, int sira)
    {
        l.AutoSize = true; l.Text = yazi; l.Font = BaslikYazi(boy); l.ForeColor = BaslikRengi;
        l.Margin = new Padding(0, 8, 0, 4); l.Name = ad; l.Size = boyut; l.TabIndex = sira;
    }

    /// <summary>
    /// Gives every toolbar button the same flat look and height and attaches its click handler.
    /// </summary>
    void ButonHazirla(Button b, string ad, string yazi, int en, int sira, EventHandler tik)
    {
        b.Text = yazi; b.FlatStyle = FlatStyle.Flat; b.BackColor = Color.White; b.ForeColor = Color.FromArgb(32, 36, 42);
        b.Font = GovdeYazi(9f); b.Margin = new Padding(0, 2, 0, 2); b.UseVisualStyleBackColor = false;
        b.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        b.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        b.Name = ad; b.Size = new Size(en, 28); b.TabIndex = sira;
        b.Click += tik;
    }

    /// <summary>
    /// Places a label and a spin box on a panel with the box at x = nX; degisti, when given, goes
    /// onto ValueChanged, and nudSptAralik passes null because it is only read when a button is
    /// pressed.
    /// </summary>
    void SatirHazirla(Panel p, string ad, Size boyut, int sira, Label l, string lAd, string yazi, Size lBoyut, NumericUpDown n, string nAd, int nX, EventHandler? degisti)
    {
        p.Controls.Add(l); p.Controls.Add(n);
        p.Margin = new Padding(8, 2, 0, 2); p.Name = ad; p.Size = boyut; p.TabIndex = sira;
        l.Text = yazi; l.AutoSize = true; l.Font = GovdeYazi(8.5f); l.Location = new Point(0, 6); l.Name = lAd; l.Size = lBoyut; l.TabIndex = 0;
        n.Font = GovdeYazi(9f); n.Margin = new Padding(0, 2, 0, 2); n.Location = new Point(nX, 2); n.Name = nAd; n.Size = new Size(80, 23); n.TabIndex = 1;
        if (degisti != null) n.ValueChanged += degisti;
    }

    /// <summary>
    /// Users cannot add or delete grid rows; rows come only from the fill methods, which keeps
    /// their count and order equal to the model lists.
    /// </summary>
    void TabloHazirla(DataGridView d, string ad, Point yer, Size boyut)
    {
        d.Dock = DockStyle.Fill; d.AllowUserToAddRows = false; d.AllowUserToDeleteRows = false; d.RowHeadersVisible = true;
        d.BackgroundColor = Color.White; d.Font = GovdeYazi(8.5f); d.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        d.MultiSelect = false; d.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        d.Location = yer; d.Name = ad; d.Size = boyut; d.TabIndex = 0;
    }

    /// <summary>
    /// Vertical, non-wrapping, scrolling panel used for both method-parameter tabs, so rows stack
    /// top to bottom.
    /// </summary>
    static void AkisHazirla(FlowLayoutPanel f, string ad)
    {
        f.Dock = DockStyle.Fill; f.FlowDirection = FlowDirection.TopDown; f.WrapContents = false; f.AutoScroll = true;
        f.BackColor = Color.White; f.Location = new Point(0, 0); f.Name = ad; f.Size = new Size(448, 500); f.TabIndex = 0;
    }

    /// <summary>
    /// Columns are unsortable, since a sorted grid would break the row-index-to-record mapping used
    /// on edit and delete.
    /// </summary>
    static void SptKolonu(DataGridViewTextBoxColumn k, string ad, string baslik, int en, bool salt = false)
    {
        k.HeaderText = baslik; k.MinimumWidth = en; k.ReadOnly = salt;
        k.SortMode = DataGridViewColumnSortMode.NotSortable; k.Name = ad;
    }

    /// <summary>
    /// Creates and configures every designer control; the ISupportInitialize controls are wrapped
    /// in BeginInit/EndInit so their settings take effect together, and layout stays suspended
    /// until all controls are added. The change handlers are wired here, before ProjeyiBagla raises
    /// the flag, so the initial Value assignments in this method also reach them.
    /// </summary>
    void InitializeComponent()
    {
        splitAna = new SplitContainer(); pnlSol = new Panel(); tabYontem = new TabControl();
        tabParametreler = new TabPage(); pnlYontemParametreleri = new FlowLayoutPanel();
        tabAralar = new TabPage(); pnlYontemAralar = new FlowLayoutPanel();
        lblParametreBaslik = new Label(); pnlYontemSecimi = new FlowLayoutPanel();
        lblYontem = new Label(); cmbYontem = new ComboBox(); lblEnjTur = new Label(); cmbEnjTur = new ComboBox(); lblYontemParametre = new Label();
        pnlSag = new Panel(); splitTablolar = new SplitContainer(); dgvZemin = new DataGridView(); pnlSpt = new Panel(); dgvSptler = new DataGridView();
        colSptNo = new DataGridViewTextBoxColumn(); colSptDerinlik = new DataGridViewTextBoxColumn(); colSptTabaka = new DataGridViewTextBoxColumn();
        colSptN = new DataGridViewTextBoxColumn(); colSptTr = new DataGridViewTextBoxColumn(); colSptTDeprem = new DataGridViewTextBoxColumn(); colSptFs = new DataGridViewTextBoxColumn();
        lblSptOzet = new Label(); pnlSptAraclar = new FlowLayoutPanel(); lblSptBaslik = new Label();
        pnlSptAralik = new Panel(); lblSptAralik = new Label(); nudSptAralik = new NumericUpDown();
        btnSptUret = new Button(); btnSptEkle = new Button(); btnSptSil = new Button(); btnSptTabakadan = new Button();
        lblOzet = new Label(); pnlZeminAraclar = new FlowLayoutPanel(); lblZeminBaslik = new Label();
        btnTabakaEkle = new Button(); btnTabakaSil = new Button(); btnKotZinciri = new Button();
        pnlDerinlik = new Panel(); lblDerinlik = new Label(); nudDerinlik = new NumericUpDown();
        chkSuVar = new CheckBox();
        pnlSuVar = new Panel(); lblSuVar = new Label(); nudSuKot = new DuzSayiKutusu();
        pnlOncTasima = new Panel(); lblOncTasima = new Label(); nudOncTasima = new DuzSayiKutusu();
        pnlOncOturmaToplam = new Panel(); lblOncOturmaToplam = new Label(); nudOncOturmaToplam = new DuzSayiKutusu();
        pnlOncOturmaAni = new Panel(); lblOncOturmaAni = new Label(); nudOncOturmaAni = new DuzSayiKutusu();
        pnlGamaR = new Panel(); lblGamaR = new Label(); nudGamaR = new NumericUpDown();
        pnlEsEllePanel = new Panel(); lblEsEllePanel = new Label(); nudEsEllePanel = new DuzSayiKutusu();
        btnEsHesapla = new Button();

        var baslatilanlar = new System.ComponentModel.ISupportInitialize[] { splitAna, splitTablolar, dgvZemin, dgvSptler, nudSptAralik, nudDerinlik, nudSuKot, nudOncTasima, nudOncOturmaToplam, nudOncOturmaAni, nudGamaR, nudEsEllePanel };
        foreach (var b in baslatilanlar) b.BeginInit();
        SuspendLayout();

        // Ana bölücü
        splitAna.Panel1.Controls.Add(pnlSol);
        splitAna.Panel2.Controls.Add(pnlSag);
        splitAna.Dock = DockStyle.Fill;
        splitAna.Orientation = Orientation.Vertical;
        splitAna.SplitterWidth = 6;
        splitAna.FixedPanel = FixedPanel.Panel1;
        splitAna.Location = new Point(0, 0);
        splitAna.Name = "splitAna";
        splitAna.Size = new Size(1500, 800);
        splitAna.SplitterDistance = 480;
        splitAna.TabIndex = 0;

        // Sol panel: yöntem seçimi ve parametre sekmeleri
        pnlSol.Controls.Add(tabYontem);
        pnlSol.Controls.Add(lblParametreBaslik);
        pnlSol.Controls.Add(pnlYontemSecimi);
        pnlSol.Dock = DockStyle.Fill;
        pnlSol.BackColor = Color.White;
        pnlSol.Padding = new Padding(12, 10, 12, 10);
        pnlSol.Location = new Point(0, 0);
        pnlSol.Name = "pnlSol";
        pnlSol.Size = new Size(480, 800);
        pnlSol.TabIndex = 0;

        tabYontem.Controls.Add(tabParametreler);
        tabYontem.Controls.Add(tabAralar);
        tabYontem.Dock = DockStyle.Fill;
        tabYontem.Font = GovdeYazi(8.5f);
        tabYontem.Location = new Point(12, 266);
        tabYontem.Name = "tabYontem";
        tabYontem.Size = new Size(456, 524);
        tabYontem.TabIndex = 0;

        tabParametreler.Controls.Add(pnlYontemParametreleri);
        tabParametreler.Text = SabitMetin("ZI_Zemin_SekmeParametre");
        tabParametreler.Location = new Point(4, 28);
        tabParametreler.Name = "tabParametreler";
        tabParametreler.Size = new Size(448, 496);
        tabParametreler.TabIndex = 0;
        AkisHazirla(pnlYontemParametreleri, "pnlYontemParametreleri");

        tabAralar.Controls.Add(pnlYontemAralar);
        tabAralar.Text = SabitMetin("ZI_Zemin_SekmeAralar");
        tabAralar.Location = new Point(4, 28);
        tabAralar.Name = "tabAralar";
        tabAralar.Size = new Size(448, 496);
        tabAralar.TabIndex = 1;
        AkisHazirla(pnlYontemAralar, "pnlYontemAralar");

        BaslikHazirla(lblParametreBaslik, "lblParametreBaslik", SabitMetin("ZI_Zemin_ParametreBaslik"), 11f, new Size(456, 26), 1);
        lblParametreBaslik.Dock = DockStyle.Top;
        lblParametreBaslik.Location = new Point(12, 240);

        pnlYontemSecimi.Controls.Add(lblYontem);
        pnlYontemSecimi.Controls.Add(cmbYontem);
        pnlYontemSecimi.Controls.Add(lblEnjTur);
        pnlYontemSecimi.Controls.Add(cmbEnjTur);
        pnlYontemSecimi.Controls.Add(lblYontemParametre);
        pnlYontemSecimi.Dock = DockStyle.Top;
        pnlYontemSecimi.FlowDirection = FlowDirection.TopDown;
        pnlYontemSecimi.WrapContents = false;
        pnlYontemSecimi.AutoScroll = false;
        pnlYontemSecimi.BackColor = Color.White;
        pnlYontemSecimi.Location = new Point(12, 10);
        pnlYontemSecimi.Name = "pnlYontemSecimi";
        pnlYontemSecimi.Size = new Size(456, 230);
        pnlYontemSecimi.TabIndex = 2;

        BaslikHazirla(lblYontem, "lblYontem", SabitMetin("ZI_Zemin_YontemBaslik"), 11f, new Size(200, 19), 0);

        cmbYontem.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbYontem.Font = GovdeYazi(9f);
        cmbYontem.Name = "cmbYontem";
        cmbYontem.Size = new Size(260, 23);
        cmbYontem.TabIndex = 1;
        cmbYontem.SelectedIndexChanged += YontemDegisti;

        lblEnjTur.Text = SabitMetin("ZI_Zemin_EnjTur");
        lblEnjTur.Font = BaslikYazi(9f);
        lblEnjTur.AutoSize = true;
        lblEnjTur.Margin = new Padding(0, 8, 0, 2);
        lblEnjTur.Name = "lblEnjTur";
        lblEnjTur.Size = new Size(100, 15);
        lblEnjTur.TabIndex = 2;

        cmbEnjTur.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbEnjTur.Font = GovdeYazi(9f);
        cmbEnjTur.Name = "cmbEnjTur";
        cmbEnjTur.Size = new Size(260, 23);
        cmbEnjTur.TabIndex = 3;
        cmbEnjTur.SelectedIndexChanged += EnjeksiyonTuruDegisti;

        lblYontemParametre.AutoSize = false;
        lblYontemParametre.Font = GovdeYazi(8.25f);
        lblYontemParametre.ForeColor = SolukRenk;
        lblYontemParametre.Margin = new Padding(0, 8, 0, 8);
        lblYontemParametre.Name = "lblYontemParametre";
        lblYontemParametre.Size = new Size(300, 78);
        lblYontemParametre.TabIndex = 4;

        // Sağ panel: zemin ve SPT tabloları
        pnlSag.Controls.Add(splitTablolar);
        pnlSag.Controls.Add(lblOzet);
        pnlSag.Controls.Add(pnlZeminAraclar);
        pnlSag.Dock = DockStyle.Fill;
        pnlSag.BackColor = Color.White;
        pnlSag.Padding = new Padding(10);
        pnlSag.Location = new Point(0, 0);
        pnlSag.Name = "pnlSag";
        pnlSag.Size = new Size(1014, 800);
        pnlSag.TabIndex = 0;

        splitTablolar.Panel1.Controls.Add(dgvZemin);
        splitTablolar.Panel2.Controls.Add(pnlSpt);
        splitTablolar.Dock = DockStyle.Fill;
        splitTablolar.Orientation = Orientation.Horizontal;
        splitTablolar.SplitterWidth = 6;
        splitTablolar.FixedPanel = FixedPanel.Panel2;
        splitTablolar.Location = new Point(10, 148);
        splitTablolar.Name = "splitTablolar";
        splitTablolar.Size = new Size(994, 580);
        splitTablolar.SplitterDistance = 320;
        splitTablolar.TabIndex = 0;

        TabloHazirla(dgvZemin, "dgvZemin", new Point(0, 0), new Size(994, 320));

        pnlSpt.Controls.Add(dgvSptler);
        pnlSpt.Controls.Add(lblSptOzet);
        pnlSpt.Controls.Add(pnlSptAraclar);
        pnlSpt.Dock = DockStyle.Fill;
        pnlSpt.BackColor = Color.White;
        pnlSpt.Location = new Point(0, 0);
        pnlSpt.Name = "pnlSpt";
        pnlSpt.Size = new Size(994, 254);
        pnlSpt.TabIndex = 0;

        dgvSptler.Columns.AddRange(colSptNo, colSptDerinlik, colSptTabaka, colSptN, colSptTr, colSptTDeprem, colSptFs);
        TabloHazirla(dgvSptler, "dgvSptler", new Point(0, 34), new Size(994, 188));
        SptKolonu(colSptNo, SabitMetin("ZI_Web_c228"), SabitMetin("ZI_Zemin_BaslikNo"), 62, true);
        SptKolonu(colSptDerinlik, SabitMetin("ZI_Web_b7c4"), SabitMetin("ZI_Zemin_BaslikDerinlik"), 92);
        SptKolonu(colSptTabaka, SabitMetin("ZI_Zemin_SptTabaka"), SabitMetin("ZI_Zemin_BaslikTabaka"), 120, true);
        SptKolonu(colSptN, SabitMetin("ZI_Web_781c"), SabitMetin("ZI_Zemin_BaslikN"), 84);
        SptKolonu(colSptTr, SabitMetin("ZI_Enjeksiyon_5056"), SabitMetin("ZI_Zemin_BaslikTr"), 84);
        SptKolonu(colSptTDeprem, SabitMetin("ZI_Enjeksiyon_55ec"), SabitMetin("ZI_Zemin_BaslikTDeprem"), 100);
        SptKolonu(colSptFs, SabitMetin("ZI_Yardim_805d"), SabitMetin("ZI_Zemin_BaslikFs"), 84, true);

        lblSptOzet.Dock = DockStyle.Bottom;
        lblSptOzet.Font = GovdeYazi(8f);
        lblSptOzet.ForeColor = SolukRenk;
        lblSptOzet.Location = new Point(0, 222);
        lblSptOzet.Name = "lblSptOzet";
        lblSptOzet.Size = new Size(994, 32);
        lblSptOzet.TabIndex = 1;

        pnlSptAraclar.Controls.Add(lblSptBaslik);
        pnlSptAraclar.Controls.Add(pnlSptAralik);
        pnlSptAraclar.Controls.Add(btnSptUret);
        pnlSptAraclar.Controls.Add(btnSptEkle);
        pnlSptAraclar.Controls.Add(btnSptSil);
        pnlSptAraclar.Controls.Add(btnSptTabakadan);
        pnlSptAraclar.Dock = DockStyle.Top;
        pnlSptAraclar.FlowDirection = FlowDirection.LeftToRight;
        pnlSptAraclar.WrapContents = false;
        pnlSptAraclar.Location = new Point(0, 0);
        pnlSptAraclar.Name = "pnlSptAraclar";
        pnlSptAraclar.Size = new Size(994, 34);
        pnlSptAraclar.TabIndex = 2;

        BaslikHazirla(lblSptBaslik, "lblSptBaslik", SabitMetin("ZI_Zemin_SptBaslik"), 10f, new Size(200, 19), 0);

        nudSptAralik.DecimalPlaces = 2;
        nudSptAralik.Minimum = 0.25m;
        nudSptAralik.Maximum = 10m;
        nudSptAralik.Increment = 0.25m;
        nudSptAralik.Value = 1.5m;
        SatirHazirla(pnlSptAralik, "pnlSptAralik", new Size(196, 28), 1, lblSptAralik, "lblSptAralik", SabitMetin("ZI_Zemin_SptAralik"), new Size(106, 15), nudSptAralik, "nudSptAralik", 112, null);

        ButonHazirla(btnSptUret, "btnSptUret", SabitMetin("ZI_Zemin_SptUret"), 110, 2, SptUret);
        ButonHazirla(btnSptEkle, "btnSptEkle", SabitMetin("ZI_Zemin_SptEkle"), 90, 3, SptEkle);
        ButonHazirla(btnSptSil, "btnSptSil", SabitMetin("ZI_Zemin_SatirSil"), 130, 4, SptSil);
        ButonHazirla(btnSptTabakadan, "btnSptTabakadan", SabitMetin("ZI_Zemin_SptTabakadan"), 150, 5, SptTabakadanAl);

        lblOzet.Dock = DockStyle.Bottom;
        lblOzet.Font = GovdeYazi(8.5f);
        lblOzet.ForeColor = SolukRenk;
        lblOzet.Location = new Point(10, 728);
        lblOzet.Name = "lblOzet";
        lblOzet.Size = new Size(994, 62);
        lblOzet.TabIndex = 1;

        // Zemin araç çubuğu
        pnlZeminAraclar.Controls.Add(lblZeminBaslik);
        pnlZeminAraclar.Controls.Add(btnTabakaEkle);
        pnlZeminAraclar.Controls.Add(btnTabakaSil);
        pnlZeminAraclar.Controls.Add(btnKotZinciri);
        pnlZeminAraclar.Controls.Add(pnlDerinlik);
        pnlZeminAraclar.Controls.Add(chkSuVar);
        pnlZeminAraclar.Controls.Add(pnlSuVar);
        pnlZeminAraclar.Controls.Add(pnlOncTasima);
        pnlZeminAraclar.Controls.Add(pnlOncOturmaToplam);
        pnlZeminAraclar.Controls.Add(pnlOncOturmaAni);
        pnlZeminAraclar.Controls.Add(pnlGamaR);
        pnlZeminAraclar.Controls.Add(pnlEsEllePanel);
        pnlZeminAraclar.Controls.Add(btnEsHesapla);
        pnlZeminAraclar.Dock = DockStyle.Top;
        pnlZeminAraclar.FlowDirection = FlowDirection.LeftToRight;
        pnlZeminAraclar.WrapContents = true;
        pnlZeminAraclar.AutoScroll = false;
        pnlZeminAraclar.Location = new Point(10, 10);
        pnlZeminAraclar.Name = "pnlZeminAraclar";
        pnlZeminAraclar.Size = new Size(994, 138);
        pnlZeminAraclar.TabIndex = 2;

        BaslikHazirla(lblZeminBaslik, "lblZeminBaslik", SabitMetin("ZI_Zemin_ProfilBaslik"), 11f, new Size(200, 19), 0);
        ButonHazirla(btnTabakaEkle, "btnTabakaEkle", SabitMetin("ZI_Zemin_TabakaEkle"), 110, 1, TabakaEkle);
        ButonHazirla(btnTabakaSil, "btnTabakaSil", SabitMetin("ZI_Zemin_SatirSil"), 130, 2, TabakaSil);
        ButonHazirla(btnKotZinciri, "btnKotZinciri", SabitMetin("ZI_Zemin_KotZinciri"), 130, 3, KotZinciriUygula);

        nudDerinlik.DecimalPlaces = 2;
        nudDerinlik.Minimum = -200m;
        nudDerinlik.Maximum = 200m;
        nudDerinlik.Increment = 0.5m;
        nudDerinlik.Value = 0m;
        SatirHazirla(pnlDerinlik, "pnlDerinlik", new Size(196, 28), 4, lblDerinlik, "lblDerinlik", SabitMetin("ZI_Zemin_Derinlik"), new Size(106, 15), nudDerinlik, "nudDerinlik", 112, DerinlikDegisti);

        chkSuVar.Text = SabitMetin("ZI_Zemin_SuVar");
        chkSuVar.AutoSize = true;
        chkSuVar.Checked = true;
        chkSuVar.CheckState = CheckState.Checked;
        chkSuVar.Name = "chkSuVar";
        chkSuVar.Size = new Size(120, 19);
        chkSuVar.TabIndex = 5;
        chkSuVar.CheckedChanged += SuVarDegisti;

        nudSuKot.DecimalPlaces = 2;
        nudSuKot.Minimum = 0m;
        nudSuKot.Maximum = 200m;
        nudSuKot.Increment = 0.5m;
        nudSuKot.Value = 2m;
        SatirHazirla(pnlSuVar, "pnlSuVar", new Size(196, 28), 6, lblSuVar, "lblSuVar", SabitMetin("ZI_Zemin_SuDerinligi"), new Size(106, 15), nudSuKot, "nudSuKot", 112, SuGuncelle);

        nudOncTasima.DecimalPlaces = 2;
        nudOncTasima.Minimum = 0m;
        nudOncTasima.Maximum = 2000m;
        nudOncTasima.Increment = 1m;
        nudOncTasima.Value = 0m;
        SatirHazirla(pnlOncTasima, "pnlOncTasima", new Size(202, 28), 7, lblOncTasima, "lblOncTasima", SabitMetin("ZI_Zemin_OncTasima"), new Size(112, 15), nudOncTasima, "nudOncTasima", 118, OncekiTasimaDegisti);

        nudOncOturmaToplam.DecimalPlaces = 2;
        nudOncOturmaToplam.Minimum = 0m;
        nudOncOturmaToplam.Maximum = 100m;
        nudOncOturmaToplam.Increment = 0.1m;
        nudOncOturmaToplam.Value = 0m;
        SatirHazirla(pnlOncOturmaToplam, "pnlOncOturmaToplam", new Size(196, 28), 8, lblOncOturmaToplam, "lblOncOturmaToplam", SabitMetin("ZI_Zemin_OncOturmaToplam"), new Size(106, 15), nudOncOturmaToplam, "nudOncOturmaToplam", 112, OncekiOturmaDegisti);

        nudOncOturmaAni.DecimalPlaces = 2;
        nudOncOturmaAni.Minimum = 0m;
        nudOncOturmaAni.Maximum = 100m;
        nudOncOturmaAni.Increment = 0.1m;
        nudOncOturmaAni.Value = 0m;
        SatirHazirla(pnlOncOturmaAni, "pnlOncOturmaAni", new Size(213, 28), 9, lblOncOturmaAni, "lblOncOturmaAni", SabitMetin("ZI_Zemin_OncOturmaAni"), new Size(123, 15), nudOncOturmaAni, "nudOncOturmaAni", 129, OncekiAniOturmaDegisti);

        nudGamaR.DecimalPlaces = 2;
        nudGamaR.Minimum = 1m;
        nudGamaR.Maximum = 100m;
        nudGamaR.Increment = 0.05m;
        nudGamaR.Value = 1.4m;
        SatirHazirla(pnlGamaR, "pnlGamaR", new Size(207, 28), 10, lblGamaR, "lblGamaR", SabitMetin("ZI_Zemin_GamaR"), new Size(117, 15), nudGamaR, "nudGamaR", 123, GamaRDegisti);

        nudEsEllePanel.DecimalPlaces = 1;
        nudEsEllePanel.Minimum = 0m;
        nudEsEllePanel.Maximum = 5000m;
        nudEsEllePanel.Increment = 5m;
        nudEsEllePanel.Value = 0m;
        SatirHazirla(pnlEsEllePanel, "pnlEsEllePanel", new Size(196, 28), 11, lblEsEllePanel, "lblEsEllePanel", SabitMetin("ZI_Zemin_EsElle"), new Size(106, 15), nudEsEllePanel, "nudEsEllePanel", 112, EsElleDegisti);

        ButonHazirla(btnEsHesapla, "btnEsHesapla", SabitMetin("ZI_Zemin_EsHesapla"), 170, 12, EsHesapla);

        // Kontrolün kendisi
        AutoScaleMode = AutoScaleMode.Inherit;
        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1500, 800);
        Controls.Add(splitAna);
        Name = "ZeminProfiliSekmesi";
        Load += Yuklendi;

        foreach (var b in baslatilanlar) b.EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
