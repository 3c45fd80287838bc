/*
 * Shows a tabbed dialog for editing a GenelAyarlar settings object and, when a project is given,
 * some of that project's jet parameters. Each tab has a builder that fills a scrolling panel with
 * rows. Each row registers two things: an apply action that copies its control value into the
 * settings, and a change handler that marks the dialog dirty. Control values reach the settings
 * only when all apply actions run: on Uygula, on saving as defaults, or on answering Yes at the
 * close prompt. The per-page reset buttons and the profile buttons instead write factory or
 * profile values at once and rebuild pages, so the controls show the new values. Builders rely on
 * _etkinSayfa pointing at the page under construction, because it decides which list receives each
 * apply action.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Ui.Dialoglar;

/// <summary>
/// Projeye özel genel ayarlar.
/// </summary>
public sealed class AyarlarFormu : Form
{
    internal const string KaydetAciklamasi = "KAYDET ayarı projeye işler (dosyaya yazmak için ana programda Kaydet / Ctrl+S). VARSAYILAN YAP aynı zamanda bu ayarları saklar: her YENİ proje bunlarla açılır.";
    internal const string UygulaAciklamasi = "UYGULA ayarı projeye işler (dosyaya yazmak için ana programda Kaydet / Ctrl+S). VARSAYILAN OLARAK KAYDET aynı zamanda bu ayarları saklar: her YENİ proje bunlarla açılır.";

    /// <summary>
    /// The settings object is edited in place. Apply actions, reset helpers and profiles all write
    /// into this same instance, so the caller sees the changes through its own reference.
    /// </summary>
    private readonly GenelAyarlar _ayarlar;
    /// <summary>
    /// Optional project. When it is null, the project-only rows on the design and jet pages are not
    /// built, and calibration falls back to Jet2 as its system.
    /// </summary>
    private readonly ProjeModeli? _proje;
    /// <summary>
    /// Per page, the actions that copy control values into the settings. A page's list is cleared
    /// and refilled whenever that page is rebuilt, so discarded controls never write.
    /// </summary>
    private readonly Dictionary<TabPage, List<Action>> _uygulamalar = new();
    /// <summary>
    /// The panel each page's rows live in, kept so a rebuild can clear and refill it.
    /// </summary>
    private readonly Dictionary<TabPage, FlowLayoutPanel> _paneller = new();
    /// <summary>
    /// The builder that fills a page's panel. It is run once in the constructor and again on that
    /// page's reset and on any profile change.
    /// </summary>
    private readonly Dictionary<TabPage, Action<FlowLayoutPanel>> _kurucular = new();
    /// <summary>
    /// The page's reset helper, which writes factory values into the settings before the page is
    /// rebuilt.
    /// </summary>
    private readonly Dictionary<TabPage, Action> _sifirlayicilar = new();
    /// <summary>
    /// The page whose list receives new apply actions. It must be set before a builder runs, and it
    /// stays on the last page built afterwards. While it is null, Kaydedilsin drops actions.
    /// </summary>
    private TabPage? _etkinSayfa;
    /// <summary>
    /// Dirty flag read by the closing handler to decide whether to ask about unsaved changes. Iptal
    /// clears it, so a deliberate cancel closes without asking.
    /// </summary>
    private bool _degisti;
    /// <summary>
    /// True only while a page is being rebuilt, so change events raised by the new controls do not
    /// set the dirty flag.
    /// </summary>
    private bool _yenidenKuruluyor;

    /// <summary>
    /// These controls are created in UiKur, which the constructor calls first. The null! only
    /// silences the nullable warning until then.
    /// </summary>
    private TabControl _sekmeler = null!;
    private TabPage _genelSayfa = null!;
    private FlowLayoutPanel _genelPanel = null!;
    private TabPage _depremSayfa = null!;
    private FlowLayoutPanel _depremPanel = null!;
    private TabPage _yontemlerSayfa = null!;
    private FlowLayoutPanel _yontemlerPanel = null!;
    private TabPage _oturmaSayfa = null!;
    private FlowLayoutPanel _oturmaPanel = null!;
    private TabPage _hesapSayfa = null!;
    private FlowLayoutPanel _hesapPanel = null!;
    private TabPage _tasarimSayfa = null!;
    private FlowLayoutPanel _tasarimPanel = null!;
    private TabPage _jetSayfa = null!;
    private FlowLayoutPanel _jetPanel = null!;
    private TabPage _imalatSayfa = null!;
    private FlowLayoutPanel _imalatPanel = null!;
    private TabPage _maliyetSayfa = null!;
    private FlowLayoutPanel _maliyetPanel = null!;
    private TabPage _ciktiSayfa = null!;
    private FlowLayoutPanel _ciktiPanel = null!;
    private Panel _altPanel = null!;
    private Panel _dugmePaneli = null!;
    private Button _varsayilanKaydetDugmesi = null!;
    private Button _uygulaDugmesi = null!;
    private Button _iptalDugmesi = null!;
    private Label _aciklamaEtiketi = null!;

    /// <summary>
    /// Builds the controls, fits the window to the screen, fills every page in a fixed order, then
    /// optionally selects a tab. acilacakSayfa is matched as an ordinal prefix of each tab's text
    /// after OrtakDil.Geri.
    /// </summary>
    public AyarlarFormu(GenelAyarlar ayarlar, string? acilacakSayfa = null, ProjeModeli? proje = null)
    {
        _ayarlar = ayarlar;
        _proje = proje;
        // UiKur must run first, because the page and panel fields it creates are the keys and
        // targets that SayfaKur uses.
        UiKur();
        // Working area of the screen under the mouse pointer.
        var cs = Screen.FromPoint(Cursor.Position).WorkingArea;
        // The size is the working area minus a 120 px margin, kept between 520x380 and 840x620.
        // Example: a 1366x728 area gives width min(840, max(520, 1246)) = 840 and height min(620,
        // max(380, 608)) = 608. A 600 px high area gives max(380, 480) = 480.
        ClientSize = new Size(
            Math.Min(840, Math.Max(520, cs.Width - 120)),
            Math.Min(620, Math.Max(380, cs.Height - 120)));
        // Each call pairs a page with its builder and its reset helper. This pairing, not the
        // method names, decides what each tab shows: the oturma tab is filled by SayfaYontemler,
        // the hesap tab by SayfaMalzeme, the imalat tab by SayfaDiger and the cikti tab by
        // SayfaBirim.
        SayfaKur(_genelSayfa, _genelPanel, SayfaArGk, ArVarsayilaDon);
        SayfaKur(_depremSayfa, _depremPanel, SayfaDeprem, DepremeVarsayilaDon);
        SayfaKur(_yontemlerSayfa, _yontemlerPanel, YontemlerSayfasi, YontemlereVarsayilaDon);
        SayfaKur(_oturmaSayfa, _oturmaPanel, SayfaYontemler, OturmayaVarsayilaDon);
        SayfaKur(_hesapSayfa, _hesapPanel, SayfaMalzeme, HesapYontemlerineVarsayilaDon);
        SayfaKur(_tasarimSayfa, _tasarimPanel, SayfaTasarim, TasarimVarsayilaDon);
        SayfaKur(_jetSayfa, _jetPanel, SayfaJet, JeteVarsayilaDon);
        SayfaKur(_imalatSayfa, _imalatPanel, SayfaDiger, DigerVarsayilaDon);
        SayfaKur(_maliyetSayfa, _maliyetPanel, SayfaMaliyet, MaliyeteVarsayilaDon);
        SayfaKur(_ciktiSayfa, _ciktiPanel, SayfaBirim, BirimVarsayilaDon);

        // With a null or empty name, the tab control keeps its default selection.
        if (!string.IsNullOrEmpty(acilacakSayfa))
        {
            for (int i = 0; i < _sekmeler.TabPages.Count; i++)
            {
                // The first tab whose converted text starts with the name wins. If no tab matches,
                // the selection is left unchanged.
                if (OrtakDil.Geri(_sekmeler.TabPages[i].Text).StartsWith(acilacakSayfa, StringComparison.Ordinal))
                {
                    _sekmeler.SelectedIndex = i;
                    break;
                }
            }
        }
    }

    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);
        // Başka bir pencereye gömülünce açıklama satırı gömülü metne geçer.
        try
        {
            // Embedded means not top-level and having a parent. Any exception while setting the
            // text is swallowed, and the previous text stays.
            _aciklamaEtiketi.Text = OrtakDil.Metin(!TopLevel && Parent != null ? Diller.Diller.AyarlarGomulu : Diller.Diller.AyarlarAcikla);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Click handlers wired in UiKur; each one only forwards to the method that holds the logic.
    /// </summary>
    private void VarsayilanKaydetTiklandi(object? gonderen, EventArgs s) => FabrikaAyari();
    private void UygulaTiklandi(object? gonderen, EventArgs s) => AktarVeSonraki();
    private void IptalTiklandi(object? gonderen, EventArgs s) => Iptal();

    /// <summary>
    /// Runs on every close. Only a user-initiated close that was not already accepted and that
    /// follows an edit shows the prompt.
    /// </summary>
    private void Kapaniyor(object? gonderen, FormClosingEventArgs s)
    {
        if (DialogResult == DialogResult.OK) return;   // kayıttan gelindi (Uygula)
        if (!_degisti) return;                         // hiçbir şey değişmedi
        // Other reasons, such as application exit or Windows shutdown, close without asking and
        // without running the apply actions.
        if (s.CloseReason != CloseReason.UserClosing) return;

        var cevap = Mesaj.Goster(this,
            Diller.Diller.KaydedilmemisDegisiklikSorusu,
            Diller.Diller.AyarlarBasligi,
            MessageBoxButtons.YesNoCancel,
            MessageBoxIcon.Warning);
        // Cancel keeps the dialog open, with all edits still in the controls.
        if (cevap == DialogResult.Cancel)
        {
            s.Cancel = true;
            return;
        }
        // Yes behaves like Uygula: every page's values are copied in and the result becomes OK.
        if (cevap == DialogResult.Yes)
        {
            AktarEkranlari();
            DialogResult = DialogResult.OK;
            return;
        }
        // No closes with Cancel without running the apply actions. Values already written by reset
        // or profile buttons stay in the settings object.
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>Bütün sayfalardaki kontrol değerlerini ayarlara yazar.</summary>
    private void AktarEkranlari()
    {
        // Runs every registered action of every page, whichever tab is visible. A field shown on
        // two pages, such as SivilasmaGerekliFs (general and methods pages) or
        // GerilmeYogunlasmaUstSiniri (settlement and calculation pages), has a control on each.
        // Each of those controls writes only when its value was edited, so an unchanged control
        // on one page does not write back over an edit or a reset made on the other page.
        foreach (var liste in _uygulamalar.Values)
        {
            // Each action reads its control at this moment, so the copied value is what the
            // control shows now, not what it showed when it was edited.
            foreach (var uygula in liste) uygula();
        }
    }

    /// <summary>
    /// Copies all pages in, then closes with OK. Because DialogResult is OK before Close runs, the
    /// closing handler returns at once without a prompt.
    /// </summary>
    private void AktarVeSonraki()
    {
        AktarEkranlari();
        DialogResult = DialogResult.OK;
        // Setting DialogResult alone closes a form shown with ShowDialog; Close also ends a form
        // shown non-modally.
        Close();
    }

    /// <summary>
    /// Copies all pages in, stores the result as the defaults for new projects, and closes with OK.
    /// </summary>
    private void FabrikaAyari()
    {
        AktarEkranlari();
        // A failed save only warns, showing the path from VarsayilanAyarlar.Yol. The dialog still
        // closes with OK, so the edits still apply to the current project.
        if (!VarsayilanAyarlar.Kaydet(_ayarlar))
        {
            Mesaj.Goster(this, Diller.Diller.VarsayilanKaydedilemediOn + VarsayilanAyarlar.Yol + Diller.Diller.VarsayilanKaydedilemediSon, Diller.Diller.AyarlarBasligi, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Clearing the dirty flag first makes the closing handler skip its prompt. Cancel and Esc
    /// therefore close at once without copying control values.
    /// </summary>
    private void Iptal()
    {
        _degisti = false;
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Shared change handler that OlayAbone attaches to every registered control.
    /// </summary>
    private void Degisti(object? gonderen, EventArgs s)
    {
        if (!_yenidenKuruluyor) _degisti = true;
    }

    /// <summary>
    /// Asks for confirmation, naming the page, then resets that page's settings and rebuilds the
    /// page.
    /// </summary>
    private void VarsayilaHazirla(TabPage sayfa)
    {
        var onay = Mesaj.Goster(this,
            Diller.Diller.VarsayilanaDonSorusuOn + sayfa.Text + Diller.Diller.VarsayilanaDonSorusuSon,
            Diller.Diller.VarsayilanaDonDugmesi,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
        if (onay != DialogResult.Yes) return;

        // The order matters. First the reset helper writes factory values into the settings. Then
        // the page's old actions are cleared, so the discarded controls cannot copy their old
        // values back over the reset. Finally the builder reads the new values into fresh
        // controls.
        _sifirlayicilar[sayfa]();
        _uygulamalar[sayfa].Clear();
        var pb = _paneller[sayfa];
        pb.Controls.Clear();
        // The new controls must register on this page, not on whichever page was built last.
        _etkinSayfa = sayfa;
        // Suppresses the dirty flag for events raised by the new controls. The flag is then set
        // deliberately below, because the reset itself is an unsaved change.
        _yenidenKuruluyor = true;
        // The reset button is added first so it stays at the top of the page, matching the first
        // build in SayfaKur.
        ButonEkle(pb, sayfa);
        _kurucular[sayfa](pb);
        _yenidenKuruluyor = false;
        _degisti = true;
    }

    /// <summary>
    /// The lambda captures the page, so each reset button resets only its own page.
    /// </summary>
    private void ButonEkle(FlowLayoutPanel pb, TabPage sayfa)
    {
        pb.Controls.Add(Tema.Dugme(Diller.Diller.VarsayilanaDonDugmesi, (_, _) => VarsayilaHazirla(sayfa), 170));
    }

    /// <summary>
    /// Records the page's panel, builder and reset helper, and starts an empty action list before
    /// building. This way Kaydedilsin has a list to add to while the builder runs.
    /// </summary>
    private void SayfaKur(TabPage sayfa, FlowLayoutPanel pb, Action<FlowLayoutPanel> kur, Action sifirla)
    {
        _uygulamalar[sayfa] = new List<Action>();
        _paneller[sayfa] = pb;
        _kurucular[sayfa] = kur;
        _sifirlayicilar[sayfa] = sifirla;
        _etkinSayfa = sayfa;
        ButonEkle(pb, sayfa);
        kur(pb);
    }

    /// <summary>
    /// Called by every row helper at creation time. That is why _etkinSayfa must already point at
    /// the right page when a builder runs.
    /// </summary>
    private void Kaydedilsin(Action uygula)
    {
        if (_etkinSayfa == null) return;
        _uygulamalar[_etkinSayfa].Add(uygula);
    }

    /// <summary>
    /// The caller supplies the subscription, for example abone =&gt; num.ValueChanged += abone, so
    /// one helper can attach Degisti to events of different controls.
    /// </summary>
    private void OlayAbone(Action<EventHandler> abone) => abone(Degisti);

    /// <summary>
    /// Builds one 540 px row: the caption label at x 0, the number box at x 304 and the unit label
    /// at x 410. DepremAltBasligiEtiketle relies on the caption being the Label at x 0.
    /// </summary>
    private Control Sayi(string etiket, string birim, double ilkDeger, double alt, double ust, int basamak,
        double adim, Action<double> kaydet)
    {
        var satir = new Panel { Width = 540, Height = 28, Margin = new Padding(0, 1, 0, 1) };
        var lbl = new Label { Text = etiket, Location = new Point(0, 6), Width = 300, Font = Tema.Govde(9f) };
        var num = Tema.Sayi(ilkDeger, alt, ust, basamak, adim, 100);
        num.Location = new Point(304, 2);
        var birimEtiket = new Label { Text = birim, Location = new Point(410, 6), Width = 120, Font = Tema.Govde(8.5f), ForeColor = Tema.SolukMetin };
        satir.Controls.Add(lbl);
        satir.Controls.Add(num);
        satir.Controls.Add(birimEtiket);
        // The box's decimal value is read only when the actions run and is passed on as a double,
        // so edits made after creation are picked up.
        Kaydedilsin(() => kaydet((double)num.Value));
        // Subscribed after the box already holds its start value, so building the row does not
        // itself fire this handler.
        OlayAbone(abone => num.ValueChanged += abone);
        return satir;
    }

    /// <summary>
    /// Checkbox row; its apply action copies Checked at apply time.
    /// </summary>
    private Control Onay(string metin, bool ilkDeger, Action<bool> kaydet)
    {
        var cb = new CheckBox { Text = metin, AutoSize = true, Checked = ilkDeger, Margin = new Padding(0, 4, 0, 4) };
        Kaydedilsin(() => kaydet(cb.Checked));
        OlayAbone(abone => cb.CheckedChanged += abone);
        return cb;
    }

    /// <summary>
    /// Drop-down row whose selected index is passed to kaydet. Callers cast the index to an enum or
    /// use it as an array index, so the option order must follow that enum or array.
    /// </summary>
    private Control Liste(string etiket, string[] secenekler, int ilkDeger, Action<int> kaydet)
    {
        var satir = new Panel { Width = 540, Height = 30, Margin = new Padding(0, 1, 0, 1) };
        var lbl = new Label { Text = etiket, Location = new Point(0, 7), Width = 300, Font = Tema.Govde(9f) };
        var secim = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Location = new Point(304, 3),
            Width = 220,
            Font = Tema.Govde(9f)
        };
        secim.Items.AddRange(secenekler);
        // Out-of-range start values are clamped: with three options, 5 selects index 2 and -1
        // selects 0. The option array must not be empty, because Math.Clamp throws when the upper
        // bound, here -1, is below 0.
        secim.SelectedIndex = Math.Clamp(ilkDeger, 0, secenekler.Length - 1);
        satir.Controls.Add(lbl);
        satir.Controls.Add(secim);
        // An index of -1 (no selection) is saved as 0.
        Kaydedilsin(() => kaydet(Math.Max(0, secim.SelectedIndex)));
        OlayAbone(abone => secim.SelectedIndexChanged += abone);
        return satir;
    }

    /// <summary>Sayfaların varsayılana dönüşü: sayfanın değerlerini fabrika
    /// öntanımlısına döndürür.</summary>
    private void ArVarsayilaDon()
    {
        // Every reset helper works the same way: a fresh GenelAyarlar supplies the factory values,
        // and only the listed fields are copied. All other settings stay as they are.
        var o = new GenelAyarlar();
        _ayarlar.Mevzuat = o.Mevzuat;
        _ayarlar.TasarimYonetmeligi = o.TasarimYonetmeligi;
        _ayarlar.TasimaGucuGkStatik = o.TasimaGucuGkStatik;
        _ayarlar.TasimaGucuGkDeprem = o.TasimaGucuGkDeprem;
        _ayarlar.KolonYapisalGk = o.KolonYapisalGk;
        _ayarlar.IzinVerilenToplamOturmaMm = o.IzinVerilenToplamOturmaMm;
        _ayarlar.IzinVerilenFarkliOturmaMm = o.IzinVerilenFarkliOturmaMm;
        _ayarlar.AcisalDonmeSiniriPayda = o.AcisalDonmeSiniriPayda;
        _ayarlar.SuBirimAgirligiKnM3 = o.SuBirimAgirligiKnM3;
    }

    private void DepremeVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.DepremEtkisiHesabaKatilsin = o.DepremEtkisiHesabaKatilsin;
        _ayarlar.Sds = o.Sds;
        _ayarlar.Sd1 = o.Sd1;
        _ayarlar.PgaG = o.PgaG;
        _ayarlar.Mw = o.Mw;
    }

    /// <summary>
    /// SivilasmaGerekliFs is reset here but also has a control on the genel page. That control
    /// writes only when edited, so the reset value survives a later apply unless the user changes
    /// it there.
    /// </summary>
    private void YontemlereVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.KgYontemi = o.KgYontemi;
        _ayarlar.IkisiDeIkenRayamajhiBelirleyici = o.IkisiDeIkenRayamajhiBelirleyici;
        _ayarlar.ArTanimi = o.ArTanimi;
        _ayarlar.ArPaydasi = o.ArPaydasi;
        _ayarlar.IcAgHesabaKat = o.IcAgHesabaKat;
        _ayarlar.SivilasmaGerekliFs = o.SivilasmaGerekliFs;
        _ayarlar.VsHedefKatsayisi = o.VsHedefKatsayisi;
        _ayarlar.KolonCekmeOrani = o.KolonCekmeOrani;
        _ayarlar.KolonYapisalKontrolFs = o.KolonYapisalKontrolFs;
        _ayarlar.EksenelKatkiSayilsin = o.EksenelKatkiSayilsin;
    }

    /// <summary>
    /// GerilmeYogunlasmaUstSiniri is reset both here and in HesapYontemlerineVarsayilaDon, matching
    /// the two pages that show it.
    /// </summary>
    private void OturmayaVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.Yayilim = o.Yayilim;
        _ayarlar.OturmaYaklasim = o.OturmaYaklasim;
        _ayarlar.EtkiDerinligiOrani = o.EtkiDerinligiOrani;
        _ayarlar.EtkiDerinligiTavanCarpani = o.EtkiDerinligiTavanCarpani;
        _ayarlar.NKolonKapasitesiyleSinirlansin = o.NKolonKapasitesiyleSinirlansin;
        _ayarlar.GerilmeYogunlasmaUstSiniri = o.GerilmeYogunlasmaUstSiniri;
        _ayarlar.EsdegerAyakSekilFaktoru = o.EsdegerAyakSekilFaktoru;
        // The table is replaced by a new default instance rather than reset field by field.
        _ayarlar.OturmaKatsayilari = new OturmaKatsayiTablosu();
    }

    private void HesapYontemlerineVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.Sivilasma = o.Sivilasma;
        _ayarlar.TasimaGucu = o.TasimaGucu;
        _ayarlar.Yataklanma = o.Yataklanma;
        _ayarlar.KaymaGerilmesiAzaltmasiUygulansin = o.KaymaGerilmesiAzaltmasiUygulansin;
        _ayarlar.GerilmeYogunlasmaOrani = o.GerilmeYogunlasmaOrani;
        _ayarlar.GerilmeYogunlasmaAltSiniri = o.GerilmeYogunlasmaAltSiniri;
        _ayarlar.GerilmeYogunlasmaUstSiniri = o.GerilmeYogunlasmaUstSiniri;
    }

    private void JeteVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.CapBekcisiAcik = o.CapBekcisiAcik;
        _ayarlar.JetCapKalibrasyon = o.JetCapKalibrasyon;
        // JetCapTablosu gets a new instance. The jet page's grid is rebuilt from it, and the
        // grid's apply action looks up _ayarlar.JetCapTablosu only when it runs, so it writes into
        // this new table.
        _ayarlar.JetCapTablosu = new JetCapTablosu();
    }

    private void MaliyeteVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.ImalatTlM = o.ImalatTlM;
        _ayarlar.JetImalatTlM = o.JetImalatTlM;
        _ayarlar.DsmImalatTlM = o.DsmImalatTlM;
        _ayarlar.TasKolonImalatTlM = o.TasKolonImalatTlM;
        _ayarlar.CakilTlTon = o.CakilTlTon;
        _ayarlar.SuTlM3 = o.SuTlM3;
        _ayarlar.BosDelgiTlM = o.BosDelgiTlM;
        _ayarlar.CimentoTlTon = o.CimentoTlTon;
        _ayarlar.DenemeKolonuTlAdet = o.DenemeKolonuTlAdet;
        _ayarlar.KarotTlAdet = o.KarotTlAdet;
        _ayarlar.MobilizasyonTl = o.MobilizasyonTl;
    }

    private void DigerVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.FireYuzdesi = o.FireYuzdesi;
        _ayarlar.GunlukImalatMGun = o.GunlukImalatMGun;
        _ayarlar.MakineAdedi = o.MakineAdedi;
        _ayarlar.MobilizasyonGun = o.MobilizasyonGun;
        _ayarlar.DenemeKolonuEnAzAdet = o.DenemeKolonuEnAzAdet;
        _ayarlar.DenemeKolonuOraniYuzde = o.DenemeKolonuOraniYuzde;
        _ayarlar.KarotOraniYuzde = o.KarotOraniYuzde;
        _ayarlar.KolonBasinaKarotAdedi = o.KolonBasinaKarotAdedi;
        _ayarlar.PitOraniYuzde = o.PitOraniYuzde;
        _ayarlar.DuseydenSapmaSiniriYuzde = o.DuseydenSapmaSiniriYuzde;
        _ayarlar.YataySapmaSiniriM = o.YataySapmaSiniriM;
    }

    private void BirimVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.NumaralarSurekli = o.NumaralarSurekli;
        _ayarlar.PlanOlcegi = o.PlanOlcegi;
        _ayarlar.KesitOlcegi = o.KesitOlcegi;
        _ayarlar.ZeminDesenOlcegi = o.ZeminDesenOlcegi;
        // The unit check boxes look up _ayarlar.Birimler only when their actions run, so after
        // this reset they write into the new copy.
        _ayarlar.Birimler = o.Birimler.Kopyala();
        _ayarlar.FirmaAdi = o.FirmaAdi;
        _ayarlar.AcilistaAnalizEt = o.AcilistaAnalizEt;
        _ayarlar.SonucDamgasiAcik = o.SonucDamgasiAcik;
    }

    /// <summary>
    /// The design page's Bustamante rows capture the table instance at build time. The rebuild
    /// after this reset makes them capture the new instance set here.
    /// </summary>
    private void TasarimVarsayilaDon()
    {
        var o = new GenelAyarlar();
        _ayarlar.NqYontemi = o.NqYontemi;
        _ayarlar.JanbuEtaDerece = o.JanbuEtaDerece;
        _ayarlar.UcKohezyonCarpani = o.UcKohezyonCarpani;
        _ayarlar.KritikDerinlikKolonUstundenOlculsun = o.KritikDerinlikKolonUstundenOlculsun;
        _ayarlar.BustamanteSpt = new BustamanteSptTablosu();
        // With a project, the wall-friction and related jet fields of that project are also reset,
        // from a fresh JetGroutParametreleri. Without one, only the settings change.
        if (_proje != null)
        {
            var j = new JetGroutParametreleri();
            _proje.Jet.Ceper = j.Ceper;
            _proje.Jet.ElleCeperKpa = j.ElleCeperKpa;
            _proje.Jet.CeperUstSiniriKpa = j.CeperUstSiniriKpa;
            _proje.Jet.IdiAzaltmasiUygulansin = j.IdiAzaltmasiUygulansin;
            _proje.Jet.IdiUcaDaUygulansin = j.IdiUcaDaUygulansin;
        }
    }

    /// <summary>
    /// Fixed 540x44 label with AutoSize off, so text taller than 44 px is cut off rather than
    /// growing the row.
    /// </summary>
    private static Control Not(string metin)
    {
        return new Label
        {
            Text = metin,
            AutoSize = false,
            Size = new Size(540, 44),
            Font = Tema.Govde(8f),
            ForeColor = Tema.SolukMetin,
            Margin = new Padding(0, 4, 0, 10)
        };
    }

    /// <summary>Hesap profilini onayla uygular ve bütün sayfaları yeniden kurar.</summary>
    private void ProfiliDogrula(string gerceklesecek, Action<GenelAyarlar> profile)
    {
        var onay = Mesaj.Goster(this,
            gerceklesecek + Diller.Diller.ProfilSorusuSon,
            Diller.Diller.ProfilSorusuBasligi,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
        if (onay != DialogResult.Yes) return;
        // The profile writes straight into the settings. Every page is then rebuilt, so all
        // controls show the profile values and the start values captured for the shared fields
        // match them.
        profile(_ayarlar);
        // Set before the rebuild. The rebuild guard only stops events from setting the flag; it
        // never clears it.
        _degisti = true;
        // Each page is rebuilt the same way VarsayilaHazirla does it, with the reset button first.
        // After the loop, _etkinSayfa is left on the last page.
        foreach (var sayfa in _uygulamalar.Keys.ToList())
        {
            _uygulamalar[sayfa].Clear();
            var pb = _paneller[sayfa];
            pb.Controls.Clear();
            _etkinSayfa = sayfa;
            _yenidenKuruluyor = true;
            ButonEkle(pb, sayfa);
            _kurucular[sayfa](pb);
            _yenidenKuruluyor = false;
        }
    }

    /// <summary>
    /// Builds the genel tab: profile buttons, design-regulation selector, safety factors,
    /// settlement limits and water unit weight.
    /// </summary>
    private void SayfaArGk(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.HesapProfiliBasligi, 10f));
        var profilSatiri = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.LeftToRight,
            AutoSize = true,
            WrapContents = false,
            Margin = new Padding(0, 2, 0, 2)
        };
        profilSatiri.Controls.Add(Tema.Dugme(Diller.Diller.PiyasaProfiliDugmesi, (_, _) => ProfiliDogrula(Diller.Diller.PiyasaProfiliAciklamasi, HesapProfili.Piyasa), 170));
        profilSatiri.Controls.Add(Tema.Dugme(Diller.Diller.LiteraturProfiliDugmesi, (_, _) => ProfiliDogrula(Diller.Diller.LiteraturProfiliAciklamasi, HesapProfili.Literatur), 170));
        pb.Controls.Add(profilSatiri);
        pb.Controls.Add(Not(Diller.Diller.ProfilNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.YonetmelikBasligi, 10f));
        var yonetmelik = new OrtakYonetmelikSecici(OrtakYonetmelik.DepremYonetmelikleri, _ayarlar.TasarimYonetmeligi, 540, false);
        // The selector's chosen id is copied on apply, and its SecimDegisti event marks the dialog
        // changed.
        Kaydedilsin(() => _ayarlar.TasarimYonetmeligi = yonetmelik.SeciliKimlik);
        OlayAbone(abone => yonetmelik.SecimDegisti += abone);
        pb.Controls.Add(yonetmelik);
        pb.Controls.Add(Not(Diller.Diller.YonetmelikNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.GuvenlikKatsayilariBasligi, 10f));
        // Safety factors run from 1 to 10 with two decimals, in steps of 0.25.
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.TasimaGucuGkStatikEtiketi, Diller.Diller.Birimsiz, _ayarlar.TasimaGucuGkStatik, 1, 10, 2, 0.25, deger => _ayarlar.TasimaGucuGkStatik = deger)));
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.TasimaGucuGkDepremEtiketi, Diller.Diller.Birimsiz, _ayarlar.TasimaGucuGkDeprem, 1, 10, 2, 0.25, deger => _ayarlar.TasimaGucuGkDeprem = deger)));
        pb.Controls.Add(Sayi(Diller.Diller.KolonYapisalGkEtiketi, Diller.Diller.Birimsiz, _ayarlar.KolonYapisalGk, 1, 10, 2, 0.25, deger => _ayarlar.KolonYapisalGk = deger));
        // The start value is captured once, at build time. The action writes only when the box
        // value differs from it. The start value goes through the same double-to-decimal trip as
        // the box's value, so an untouched box compares equal. Example: start 1.1, untouched,
        // gives 1.1 = 1.1 and nothing is written, so an edit of the same field on the yontemler
        // page is kept.
        var ilkSivilasmaFs = _ayarlar.SivilasmaGerekliFs;
        pb.Controls.Add(Sayi(Diller.Diller.SivilasmaGerekliFsEtiketi, Diller.Diller.Birimsiz, _ayarlar.SivilasmaGerekliFs, 1, 3, 2, 0.05, deger => { if (deger != (double)(decimal)ilkSivilasmaFs) _ayarlar.SivilasmaGerekliFs = deger; }));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.OturmaSinirlariBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.IzinVerilenToplamOturmaEtiketi, Diller.Diller.BirimMm, _ayarlar.IzinVerilenToplamOturmaMm, 1, 200, 0, 5, deger => _ayarlar.IzinVerilenToplamOturmaMm = deger));
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.IzinVerilenFarkliOturmaEtiketi, Diller.Diller.BirimMm, _ayarlar.IzinVerilenFarkliOturmaMm, 1, 200, 0, 5, deger => _ayarlar.IzinVerilenFarkliOturmaMm = deger)));
        // The angular limit is entered as a denominator from 100 to 2000, in steps of 50.
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.AcisalDonmeSiniriEtiketi, Diller.Diller.AcisalDonmeBirimi, _ayarlar.AcisalDonmeSiniriPayda,
            100, 2000, 0, 50, deger => _ayarlar.AcisalDonmeSiniriPayda = deger)));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.DigerBasligi, 10f));
        // Range 9.00 to 10.50, in steps of 0.01.
        pb.Controls.Add(Sayi(Diller.Diller.SuBirimAgirligiEtiketi, Diller.Diller.BirimKnM3, _ayarlar.SuBirimAgirligiKnM3, 9.00, 10.50, 2, 0.01, deger => _ayarlar.SuBirimAgirligiKnM3 = deger));
    }

    /// <summary>Satırın etiketine ek açıklama ekler ve etiketi çift satırlık,
    /// soluk renkli gösterir.</summary>
    private static Control DepremAltBasligiEtiketle(Control satir)
    {
        foreach (Control control in satir.Controls)
        {
            // Only the first Label at x 0 is changed, which is the caption in rows built by Sayi
            // and Liste; the unit label at x 410 is skipped. If no such label exists, only the
            // height grows.
            if (control is Label etiket && etiket.Location.X == 0)
            {
                etiket.Text += Diller.Diller.EkAciklamaEki;
                etiket.Height = 34;
                etiket.ForeColor = Tema.SolukMetin;
                break;
            }
        }
        // The row grows by 14 px to fit the two-line caption: a Sayi row goes from 28 to 42 px, a
        // Liste row from 30 to 44 px.
        satir.Height += 14;
        return satir;
    }

    private void SayfaDeprem(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Onay(Diller.Diller.DepremEtkisiEtiketi, _ayarlar.DepremEtkisiHesabaKatilsin,
            deger => _ayarlar.DepremEtkisiHesabaKatilsin = deger));
        // Sds and Sd1 take three decimals from 0 to 3; PgaG runs from 0 to 2 and Mw from 4 to 9.
        pb.Controls.Add(Sayi(Diller.Diller.SdsEtiketi, Diller.Diller.Birimsiz, _ayarlar.Sds, 0, 3, 3, 0.05, deger => _ayarlar.Sds = deger));
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.Sd1Etiketi, Diller.Diller.Birimsiz, _ayarlar.Sd1, 0, 3, 3, 0.05, deger => _ayarlar.Sd1 = deger)));
        pb.Controls.Add(Sayi(Diller.Diller.PgaEtiketi, Diller.Diller.BirimG, _ayarlar.PgaG, 0, 2, 3, 0.01, deger => _ayarlar.PgaG = deger));
        pb.Controls.Add(Sayi(Diller.Diller.MwEtiketi, Diller.Diller.Birimsiz, _ayarlar.Mw, 4, 9, 1, 0.1, deger => _ayarlar.Mw = deger));
        pb.Controls.Add(Not(Diller.Diller.DepremNotu));
    }

    private void YontemlerSayfasi(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.KgYontemiBasligi, 10f));
        // The four options map by position to KgYontemi values 0 to 3. Reordering the array
        // changes which enum value each choice saves.
        pb.Controls.Add(Liste(Diller.Diller.KgYontemiEtiketi,
            new[] { Diller.Diller.KgSecenegi1, Diller.Diller.KgSecenegi2, Diller.Diller.KgSecenegi3, Diller.Diller.KgSecenegi4 },
            (int)_ayarlar.KgYontemi, deger => _ayarlar.KgYontemi = (KgYontemi)deger));
        pb.Controls.Add(Onay(Diller.Diller.RayamajhiEtiketi, _ayarlar.IkisiDeIkenRayamajhiBelirleyici,
            deger => _ayarlar.IkisiDeIkenRayamajhiBelirleyici = deger));
        // KgAraDegerLambda is limited to 0 to 1, in steps of 0.05.
        pb.Controls.Add(Sayi(Diller.Diller.KgLambdaEtiketi, Diller.Diller.KgLambdaBirimi, _ayarlar.KgAraDegerLambda, 0, 1, 2, 0.05,
            deger => _ayarlar.KgAraDegerLambda = deger));
        pb.Controls.Add(Sayi(Diller.Diller.VsHedefEtiketi, Diller.Diller.VsHedefBirimi, _ayarlar.VsHedefKatsayisi, 1.1, 1.3, 2, 0.05,
            deger => _ayarlar.VsHedefKatsayisi = deger));
        pb.Controls.Add(Not(Diller.Diller.KgNotu1));
        pb.Controls.Add(Not(Diller.Diller.KgNotu2));
        pb.Controls.Add(Not(Diller.Diller.KgNotu3));
        pb.Controls.Add(Not(Diller.Diller.KgNotu4));
        pb.Controls.Add(Not(Diller.Diller.KgNotu5));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.ArBasligi, 10f));
        pb.Controls.Add(Liste(Diller.Diller.ArTanimiEtiketi,
            new[] { Diller.Diller.ArTanimiSecenegi1, Diller.Diller.ArTanimiSecenegi2, Diller.Diller.ArTanimiSecenegi3 },
            (int)_ayarlar.ArTanimi, deger => _ayarlar.ArTanimi = (ArTanimi)deger));
        pb.Controls.Add(Liste(Diller.Diller.ArPaydasiEtiketi,
            new[] { Diller.Diller.ArPaydasiSecenegi1, Diller.Diller.ArPaydasiSecenegi2 },
            (int)_ayarlar.ArPaydasi, deger => _ayarlar.ArPaydasi = (ArPaydasi)deger));
        pb.Controls.Add(Onay(Diller.Diller.IcAgEtiketi, _ayarlar.IcAgHesabaKat, deger => _ayarlar.IcAgHesabaKat = deger));
        pb.Controls.Add(Not(Diller.Diller.ArNotu1));
        pb.Controls.Add(Not(Diller.Diller.ArNotu2));
        // Same write-only-if-edited guard as the genel page's copy of this field, so an edit on
        // either page reaches the settings. If both are edited, whichever action runs last wins.
        var ilkSivilasmaFs = _ayarlar.SivilasmaGerekliFs;
        pb.Controls.Add(Sayi(Diller.Diller.SivilasmaGerekliFsEtiketi, Diller.Diller.Birimsiz, _ayarlar.SivilasmaGerekliFs, 1, 3, 2, 0.05,
            deger => { if (deger != (double)(decimal)ilkSivilasmaFs) _ayarlar.SivilasmaGerekliFs = deger; }));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.KolonYapisalBasligi, 10f));
        // Range 0.020 to 0.300 with three decimals.
        pb.Controls.Add(Sayi(Diller.Diller.KolonCekmeOraniEtiketi, Diller.Diller.Birimsiz, _ayarlar.KolonCekmeOrani, 0.020, 0.300, 3, 0.01,
            deger => _ayarlar.KolonCekmeOrani = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KolonYapisalKontrolFsEtiketi, Diller.Diller.Birimsiz, _ayarlar.KolonYapisalKontrolFs, 1, 3, 2, 0.1,
            deger => _ayarlar.KolonYapisalKontrolFs = deger));
        pb.Controls.Add(Onay(Diller.Diller.EksenelKatkiEtiketi, _ayarlar.EksenelKatkiSayilsin, deger => _ayarlar.EksenelKatkiSayilsin = deger));
        pb.Controls.Add(Not(Diller.Diller.KolonNotu1));
        pb.Controls.Add(Not(Diller.Diller.KolonNotu2));
        pb.Controls.Add(Not(Diller.Diller.KolonNotu3));
    }

    private void SayfaYontemler(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.OturmaYaklasimiBasligi, 10f));
        // The index is cast to OturmaYaklasimi, so option order must follow that enum's values.
        pb.Controls.Add(Liste(Diller.Diller.OturmaYaklasimiEtiketi, new[] { Diller.Diller.OturmaSecenegi1, Diller.Diller.OturmaSecenegi2, Diller.Diller.OturmaSecenegi3 },
            (int)_ayarlar.OturmaYaklasim, deger => _ayarlar.OturmaYaklasim = (OturmaYaklasimi)deger));
        pb.Controls.Add(Not(Diller.Diller.OturmaYaklasimiNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.YayilimBasligi, 10f));
        pb.Controls.Add(Liste(Diller.Diller.YayilimEtiketi, new[] { Diller.Diller.YayilimSecenegi1, Diller.Diller.YayilimSecenegi2 },
            (int)_ayarlar.Yayilim, deger => _ayarlar.Yayilim = (YayilimYontemi)deger));
        pb.Controls.Add(Sayi(Diller.Diller.EtkiDerinligiOraniEtiketi, Diller.Diller.Birimsiz, _ayarlar.EtkiDerinligiOrani, 0.02, 0.50, 2, 0.01,
            deger => _ayarlar.EtkiDerinligiOrani = deger));
        pb.Controls.Add(Sayi(Diller.Diller.EtkiDerinligiTavanEtiketi, Diller.Diller.EtkiDerinligiTavanBirimi, _ayarlar.EtkiDerinligiTavanCarpani, 1, 10, 1, 0.5,
            deger => _ayarlar.EtkiDerinligiTavanCarpani = deger));
        pb.Controls.Add(Not(Diller.Diller.EtkiDerinligiNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.NKolonBasligi, 10f));
        pb.Controls.Add(Onay(Diller.Diller.NKolonEtiketi, _ayarlar.NKolonKapasitesiyleSinirlansin,
            deger => _ayarlar.NKolonKapasitesiyleSinirlansin = deger));
        pb.Controls.Add(Not(Diller.Diller.NKolonNotu));
        // Same guard as the hesap page's copy of this field. An untouched box here does not undo
        // an edit or reset made there.
        var ilkGerilmeUstSiniri = _ayarlar.GerilmeYogunlasmaUstSiniri;
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.GerilmeYogunlasmaUstSiniriEtiketi, Diller.Diller.Birimsiz, _ayarlar.GerilmeYogunlasmaUstSiniri, 1, 50, 2, 0.5,
            deger => { if (deger != (double)(decimal)ilkGerilmeUstSiniri) _ayarlar.GerilmeYogunlasmaUstSiniri = deger; })));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.EsdegerAyakBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.EsdegerAyakEtiketi, Diller.Diller.Birimsiz, _ayarlar.EsdegerAyakSekilFaktoru, 0.5, 1.5, 2, 0.01,
            deger => _ayarlar.EsdegerAyakSekilFaktoru = deger));
        pb.Controls.Add(Not(Diller.Diller.EsdegerAyakNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.YatakKatsayisiBasligi, 10f));
        // The note lists each pair in OrtakYatakKatsayisi.Noktalar as first value, separator, then
        // second value, joined by the list separator. It is read-only text.
        var tum = OrtakYatakKatsayisi.Noktalar;
        pb.Controls.Add(Not(Diller.Diller.YatakKatsayisiNotuOn
            + string.Join(Diller.Diller.ListeAyraci, tum.Select(x => x.Item1.ToString(Diller.Diller.KisaSayiBicimi) + Diller.Diller.NoktaAyraci + x.Item2.ToString(Diller.Diller.SayiBicimi)))
            + Diller.Diller.YatakKatsayisiNotuSon));
        pb.Controls.Add(Not(Diller.Diller.YatakKatsayisiNotu));
    }

    private void SayfaMalzeme(FlowLayoutPanel pb)
    {
        pb.Controls.Add(DepremAltBasligiEtiketle(Liste(Diller.Diller.SivilasmaYontemiEtiketi,
            new[] { Diller.Diller.SivilasmaSecenegi1, Diller.Diller.SivilasmaSecenegi2, Diller.Diller.SivilasmaSecenegi3 },
            (int)_ayarlar.Sivilasma, deger => _ayarlar.Sivilasma = (SivilasmaYontemi)deger)));
        // OrtakYontemSecenegi2 is listed first. Since the index is cast to TasimaGucuYontemi,
        // position 0 saves that enum's value 0, whatever text is shown there.
        pb.Controls.Add(DepremAltBasligiEtiketle(Liste(Diller.Diller.TasimaGucuYontemiEtiketi,
            new[] { Diller.Diller.OrtakYontemSecenegi2, Diller.Diller.OrtakYontemSecenegi1, Diller.Diller.TasimaGucuSecenegi3 },
            (int)_ayarlar.TasimaGucu, deger => _ayarlar.TasimaGucu = (TasimaGucuYontemi)deger)));
        pb.Controls.Add(DepremAltBasligiEtiketle(Liste(Diller.Diller.YataklanmaEtiketi,
            new[] { Diller.Diller.YataklanmaSecenegi1, Diller.Diller.YataklanmaSecenegi2, Diller.Diller.OrtakYontemSecenegi2 },
            (int)_ayarlar.Yataklanma, deger => _ayarlar.Yataklanma = (YataklanmaYontemi)deger)));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.KaymaGerilmesiBasligi, 10f));
        pb.Controls.Add(Onay(Diller.Diller.KaymaGerilmesiAzaltmasiEtiketi, _ayarlar.KaymaGerilmesiAzaltmasiUygulansin,
            deger => _ayarlar.KaymaGerilmesiAzaltmasiUygulansin = deger));
        pb.Controls.Add(Not(Diller.Diller.KaymaGerilmesiNotu));
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.GerilmeYogunlasmaOraniEtiketi, Diller.Diller.GerilmeYogunlasmaOraniBirimi, _ayarlar.GerilmeYogunlasmaOrani, 0, 50, 2, 0.5,
            deger => _ayarlar.GerilmeYogunlasmaOrani = deger)));
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.GerilmeYogunlasmaAltSiniriEtiketi, Diller.Diller.Birimsiz, _ayarlar.GerilmeYogunlasmaAltSiniri, 1, 10, 2, 0.5,
            deger => _ayarlar.GerilmeYogunlasmaAltSiniri = deger)));
        // Same guard as the oturma page's copy of this field.
        var ilkGerilmeUstSiniri = _ayarlar.GerilmeYogunlasmaUstSiniri;
        pb.Controls.Add(DepremAltBasligiEtiketle(Sayi(Diller.Diller.GerilmeUstSiniriEtiketi, Diller.Diller.Birimsiz, _ayarlar.GerilmeYogunlasmaUstSiniri, 1, 50, 2, 0.5,
            deger => { if (deger != (double)(decimal)ilkGerilmeUstSiniri) _ayarlar.GerilmeYogunlasmaUstSiniri = deger; })));
        pb.Controls.Add(Not(Diller.Diller.GerilmeYogunlasmaNotu));
    }

    private void SayfaTasarim(FlowLayoutPanel pb)
    {
        if (_proje != null)
        {
            // The project's Jet object is captured, and the actions below write into it directly
            // when applied.
            var jet = _proje.Jet;
            pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.CeperBasligi, 10f));
            // Maps wall-source values to list positions: ElleGiris to 0, AlfaVeBeta to 2, and
            // every other value to 1. Saving position 1 always yields Bustamante, so any other
            // starting value becomes Bustamante once the actions run.
            int ceperSecimi = jet.Ceper switch
            {
                CeperKaynagi.AlfaVeBeta => 2,
                CeperKaynagi.ElleGiris => 0,
                _ => 1
            };
            pb.Controls.Add(Liste(Diller.Diller.CeperKaynagiEtiketi,
                new[] { Diller.Diller.CeperSecenegiElle, Diller.Diller.CeperSecenegiSinirli, Diller.Diller.CeperSecenegiHesaplanan },
                ceperSecimi,
                deger => jet.Ceper = deger switch
                {
                    0 => CeperKaynagi.ElleGiris,
                    2 => CeperKaynagi.AlfaVeBeta,
                    _ => CeperKaynagi.Bustamante
                }));
            pb.Controls.Add(Not(Diller.Diller.CeperNotu));
            pb.Controls.Add(Sayi(Diller.Diller.ElleCeperEtiketi, Diller.Diller.BirimKpa, jet.ElleCeperKpa, 0, 2000, 1, 5,
                deger => jet.ElleCeperKpa = deger));
            pb.Controls.Add(Sayi(Diller.Diller.CeperUstSiniriEtiketi, Diller.Diller.BirimKpa, jet.CeperUstSiniriKpa, 10, 5000, 0, 10,
                deger => jet.CeperUstSiniriKpa = deger));
            pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.IdiBasligi, 10f));
            pb.Controls.Add(Onay(Diller.Diller.IdiAzaltmasiEtiketi, jet.IdiAzaltmasiUygulansin, deger => jet.IdiAzaltmasiUygulansin = deger));
            pb.Controls.Add(Onay(Diller.Diller.IdiUcaDaEtiketi, jet.IdiUcaDaUygulansin, deger => jet.IdiUcaDaUygulansin = deger));
            pb.Controls.Add(Not(Diller.Diller.IdiNotu));
        }

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.NqBasligi, 10f));
        pb.Controls.Add(Liste(Diller.Diller.NqYontemiEtiketi,
            new[] { Diller.Diller.NqSecenegi1, Diller.Diller.NqSecenegi2, Diller.Diller.OrtakYontemSecenegi1, Diller.Diller.NqSecenegi4 },
            (int)_ayarlar.NqYontemi, deger => _ayarlar.NqYontemi = (NqYontemi)deger));
        pb.Controls.Add(Sayi(Diller.Diller.JanbuEtaEtiketi, Diller.Diller.BirimDerece, _ayarlar.JanbuEtaDerece, 45, 120, 0, 5,
            deger => _ayarlar.JanbuEtaDerece = deger));
        pb.Controls.Add(Not(Diller.Diller.JanbuNotu1));
        pb.Controls.Add(Not(Diller.Diller.JanbuNotu2));
        pb.Controls.Add(Sayi(Diller.Diller.UcKohezyonCarpaniEtiketi, Diller.Diller.Birimsiz, _ayarlar.UcKohezyonCarpani, 1, 9, 2, 0.5,
            deger => _ayarlar.UcKohezyonCarpani = deger));
        pb.Controls.Add(Not(Diller.Diller.UcKohezyonNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.KritikDerinlikBasligi, 10f));
        pb.Controls.Add(Onay(Diller.Diller.KritikDerinlikEtiketi, _ayarlar.KritikDerinlikKolonUstundenOlculsun,
            deger => _ayarlar.KritikDerinlikKolonUstundenOlculsun = deger));
        pb.Controls.Add(Not(Diller.Diller.KritikDerinlikNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.BustamanteBasligi, 10f));
        // The table instance is captured here. TasarimVarsayilaDon replaces it, and the rebuild
        // that follows captures the new one.
        var bustamante = _ayarlar.BustamanteSpt;
        pb.Controls.Add(Sayi(Diller.Diller.SptUstSiniriEtiketi, Diller.Diller.SptBirimi, bustamante.SptUstSiniri, 20, 200, 0, 5,
            deger => bustamante.SptUstSiniri = deger));
        pb.Controls.Add(Not(Diller.Diller.BustamanteNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.SurtunmeBasligi, 9f));
        // Tau values run from 0 to 0.1 with five decimals, in steps of 0.0001.
        pb.Controls.Add(Sayi(Diller.Diller.KumluEtiketi, Diller.Diller.BustamanteBirimi, bustamante.TauKumlu, 0, 0.1, 5, 0.0001, deger => bustamante.TauKumlu = deger));
        pb.Controls.Add(Sayi(Diller.Diller.SiltliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.TauSiltli, 0, 0.1, 5, 0.0001, deger => bustamante.TauSiltli = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KilliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.TauKilli, 0, 0.1, 5, 0.0001, deger => bustamante.TauKilli = deger));
        pb.Controls.Add(Sayi(Diller.Diller.CakilliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.TauCakilli, 0, 0.1, 5, 0.0001, deger => bustamante.TauCakilli = deger));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.LimitBasincBasligi, 9f));
        // Limit-pressure values run from 0 to 1 with five decimals, in steps of 0.001.
        pb.Controls.Add(Sayi(Diller.Diller.KumluEtiketi, Diller.Diller.BustamanteBirimi, bustamante.PlKumlu, 0, 1, 5, 0.001, deger => bustamante.PlKumlu = deger));
        pb.Controls.Add(Sayi(Diller.Diller.SiltliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.PlSiltli, 0, 1, 5, 0.001, deger => bustamante.PlSiltli = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KilliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.PlKilli, 0, 1, 5, 0.001, deger => bustamante.PlKilli = deger));
        pb.Controls.Add(Sayi(Diller.Diller.CakilliEtiketi, Diller.Diller.BustamanteBirimi, bustamante.PlCakilli, 0, 1, 5, 0.001, deger => bustamante.PlCakilli = deger));
        pb.Controls.Add(Sayi(Diller.Diller.UcKatsayisiEtiketi, Diller.Diller.Birimsiz, bustamante.UcKatsayisi, 0, 2, 2, 0.05, deger => bustamante.UcKatsayisi = deger));
        pb.Controls.Add(Not(Diller.Diller.BustamanteSonNotu));
    }

    private void SayfaJet(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Not(Diller.Diller.CapBekcisiNotu));
        pb.Controls.Add(Onay(Diller.Diller.CapBekcisiEtiketi, _ayarlar.CapBekcisiAcik, deger => _ayarlar.CapBekcisiAcik = deger));

        // The jet-system list appears only when a project is given. Without one, calibration uses
        // Jet2.
        if (_proje != null)
        {
            var proje = _proje;
            pb.Controls.Add(Liste(Diller.Diller.JetSistemiEtiketi, new[] { Diller.Diller.JetSistemiSecenegi1, Diller.Diller.JetSistemiSecenegi2, Diller.Diller.JetSistemiSecenegi3 },
                (int)proje.Jet.Sistem, deger => proje.Jet.Sistem = (JetSistemi)deger));
        }
        // Calibration-factor row built by hand in the same layout as Sayi, so the calibrate button
        // below can set the box directly.
        var ayraclanan = new Panel { Width = 540, Height = 28, Margin = new Padding(0, 1, 0, 1) };
        ayraclanan.Controls.Add(new Label { Text = Diller.Diller.JetCapKalibrasyonEtiketi, Location = new Point(0, 6), Width = 300, Font = Tema.Govde(9f) });
        var nudKalib = Tema.Sayi(_ayarlar.JetCapKalibrasyon, 0.5, 2.0, 2, 0.05, 100);
        nudKalib.Location = new Point(304, 2);
        ayraclanan.Controls.Add(nudKalib);
        ayraclanan.Controls.Add(new Label { Text = Diller.Diller.CarpanBirimi, Location = new Point(410, 6), Width = 120, Font = Tema.Govde(8.5f), ForeColor = Tema.SolukMetin });
        // The box is read when the actions run, so a value set by the calibrate button is saved
        // just like a typed one.
        Kaydedilsin(() => _ayarlar.JetCapKalibrasyon = (double)nudKalib.Value);
        OlayAbone(abone => nudKalib.ValueChanged += abone);
        pb.Controls.Add(ayraclanan);

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.KalibrasyonBasligi, 10f));
        pb.Controls.Add(Not(Diller.Diller.KalibrasyonNotu));
        // Measurement grid used only as input for the calibrate button. Its rows are never
        // registered for apply and are lost when the page is rebuilt.
        var dgKalib = new DataGridView
        {
            Width = 540,
            Height = 138,
            ReadOnly = false,
            AllowUserToAddRows = true,
            RowHeadersVisible = false,
            BackgroundColor = Tema.Yuzey,
            BorderStyle = BorderStyle.FixedSingle,
            Margin = new Padding(0, 2, 0, 4)
        };
        TabloDavranisi.SiralamayiKapat(dgKalib);
        dgKalib.Columns.Add(Diller.Diller.NSutunu, Diller.Diller.KalibrasyonNBasligi);
        dgKalib.Columns.Add(Diller.Diller.ZeminSutunu, Diller.Diller.ZeminSutunBasligi);
        dgKalib.Columns.Add(Diller.Diller.CapSutunu, Diller.Diller.CapSutunBasligi);
        var dugmeHesapla = Tema.Dugme(Diller.Diller.KalibreEtDugmesi, null, 280);
        dugmeHesapla.Margin = new Padding(0, 0, 0, 4);
        var lblKalibSonuc = new Label
        {
            AutoSize = false,
            Width = 540,
            Height = 76,
            Font = Tema.Govde(8.5f),
            ForeColor = Tema.SolukMetin
        };
        // Collects the usable measurement rows, runs CapBekcisi.Kalibre against the stored
        // diameter table and the current system, then shows the result below the button.
        dugmeHesapla.Click += delegate
        {
            var olcumler = new List<KalibrasyonOlcumu>();
            foreach (DataGridViewRow satir in dgKalib.Rows)
            {
                if (satir.IsNewRow) continue;
                // Commas become dots and parsing uses the invariant culture, so "12,5" and "12.5"
                // both read as 12.5. A row whose N or diameter does not parse is skipped without
                // notice.
                string nDeger = (satir.Cells[Diller.Diller.NSutunu].Value?.ToString() ?? Diller.Diller.BosMetin).Replace(',', '.');
                string capDeger = (satir.Cells[Diller.Diller.CapSutunu].Value?.ToString() ?? Diller.Diller.BosMetin).Replace(',', '.');
                if (double.TryParse(nDeger, NumberStyles.Float, CultureInfo.InvariantCulture, out var nOlcum)
                    && double.TryParse(capDeger, NumberStyles.Float, CultureInfo.InvariantCulture, out var capOlcum))
                {
                    // The soil cell is trimmed and upper-cased. A row counts as fine-grained when
                    // it starts with either prefix, otherwise as coarse. An empty cell uses
                    // VarsayilanZeminMetni.
                    string zemin = (satir.Cells[Diller.Diller.ZeminSutunu].Value?.ToString() ?? Diller.Diller.VarsayilanZeminMetni).Trim().ToUpperInvariant();
                    bool iri = !zemin.StartsWith(Diller.Diller.InceDaneOneki1) && !zemin.StartsWith(Diller.Diller.InceDaneOneki2);
                    olcumler.Add(new KalibrasyonOlcumu { NSpt = nOlcum, IriDaneli = iri, OlculenCapCm = capOlcum });
                }
            }
            var sistem = _proje?.Jet.Sistem ?? JetSistemi.Jet2;
            // Uses the diameter table as stored in the settings. Unapplied edits in the table grid
            // below do not take part.
            var sonuc = CapBekcisi.Kalibre(_ayarlar.JetCapTablosu, sistem, olcumler);
            // On failure only the notes are shown, in the warning colour, and the factor box keeps
            // its value.
            if (!sonuc.Hesaplandi)
            {
                lblKalibSonuc.Text = string.Join(Diller.Diller.NotAyraci, sonuc.Notlar);
                lblKalibSonuc.ForeColor = Tema.Uyari;
                return;
            }
            // Setting the box raises ValueChanged, which marks the dialog changed. The factor
            // reaches the settings only when the actions run.
            nudKalib.Value = (decimal)sonuc.Katsayi;
            // Builds the result text: the factor, the count of rows used and the system name. It
            // then adds one line per row with items 1, 3, 4 and 5 of each tuple, and any notes
            // last.
            lblKalibSonuc.Text = Diller.Diller.KalibrasyonSonucuOn + sonuc.Katsayi.ToString(Diller.Diller.KisaSayiBicimi)
                + Diller.Diller.KalibrasyonSonucuOlcum + sonuc.Satirlar.Count
                + Diller.Diller.KalibrasyonSonucuSatir + Diller.Diller.KalibrasyonSonucuSistem + CapBekcisi.SistemAdi(sistem)
                + Diller.Diller.KalibrasyonSonucuSon
                + string.Join(Diller.Diller.SatirAyraci, sonuc.Satirlar.Select(s =>
                    Diller.Diller.OlcumSatiriOn + s.Item1.ToString(Diller.Diller.SayiBicimi)
                    + Diller.Diller.OlcumSatiriOlculen + s.Item3.ToString(Diller.Diller.SayiBicimi)
                    + Diller.Diller.OlcumSatiriHesap + s.Item4.ToString(Diller.Diller.SayiBicimi)
                    + Diller.Diller.OlcumSatiriSapma + s.Item5.ToString(Diller.Diller.KisaSayiBicimi)))
                + (sonuc.Notlar.Count > 0 ? Diller.Diller.SatirAyraci + string.Join(Diller.Diller.NotAyraci, sonuc.Notlar) : Diller.Diller.BosMetin);
            // The success colour is used only when Kalibre returned no notes.
            lblKalibSonuc.ForeColor = sonuc.Notlar.Count > 0 ? Tema.Uyari : Tema.Basari;
        };
        pb.Controls.Add(dgKalib);
        pb.Controls.Add(dugmeHesapla);
        pb.Controls.Add(lblKalibSonuc);

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.CapTablosuBasligi, 10f));
        pb.Controls.Add(Not(Diller.Diller.CapTablosuNotu));
        // One row per N value of the stored table. Adding rows is off, so the grid's row count is
        // the table length at build time.
        var dgT = new DataGridView
        {
            Width = 540,
            Height = 176,
            ReadOnly = false,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            BackgroundColor = Tema.Yuzey,
            BorderStyle = BorderStyle.FixedSingle,
            Margin = new Padding(0, 2, 0, 6)
        };
        TabloDavranisi.SiralamayiKapat(dgT);
        dgT.Columns.Add(Diller.Diller.NSutunu, Diller.Diller.CapTablosuNBasligi);
        dgT.Columns.Add(Diller.Diller.KumJet1Sutunu, Diller.Diller.KumJet1Basligi);
        dgT.Columns.Add(Diller.Diller.KumJet2Sutunu, Diller.Diller.KumJet2Basligi);
        dgT.Columns.Add(Diller.Diller.KumJet3Sutunu, Diller.Diller.KumJet3Basligi);
        dgT.Columns.Add(Diller.Diller.KilJet1Sutunu, Diller.Diller.KilJet1Basligi);
        dgT.Columns.Add(Diller.Diller.KilJet2Sutunu, Diller.Diller.KilJet2Basligi);
        dgT.Columns.Add(Diller.Diller.KilJet3Sutunu, Diller.Diller.KilJet3Basligi);
        var t = _ayarlar.JetCapTablosu;
        // Each row takes index i from all seven arrays, so every array must be at least as long as
        // NDegerleri. Columns go N, then three sand, then three clay.
        for (int i = 0; i < t.NDegerleri.Length; i++)
        {
            dgT.Rows.Add(t.NDegerleri[i].ToString(Diller.Diller.SayiBicimi), t.KumJet1Cm[i].ToString(Diller.Diller.SayiBicimi),
                t.KumJet2Cm[i].ToString(Diller.Diller.SayiBicimi), t.KumJet3Cm[i].ToString(Diller.Diller.SayiBicimi),
                t.KilJet1Cm[i].ToString(Diller.Diller.SayiBicimi), t.KilJet2Cm[i].ToString(Diller.Diller.SayiBicimi),
                t.KilJet3Cm[i].ToString(Diller.Diller.SayiBicimi));
        }
        pb.Controls.Add(dgT);

        // Reads one cell, accepting a comma or a dot. A blank, unparsable, zero or negative entry
        // keeps the current table value. Examples: "45,5" gives 45.5; "" or "-3" keeps what was
        // there.
        double TabloHucresi(int satir, int sutun, double varsayilan)
        {
            string ham = (dgT.Rows[satir].Cells[sutun].Value?.ToString() ?? Diller.Diller.BosMetin).Replace(',', '.');
            return double.TryParse(ham, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && v > 0 ? v : varsayilan;
        }
        void TabloyaBasDogrula()
        {
            var hedef = _ayarlar.JetCapTablosu;
            // Every cell is written back on apply into the table current at that moment. n is the
            // smaller of the table length and the grid row count, so a mismatch only leaves extra
            // rows unread.
            int n = Math.Min(hedef.NDegerleri.Length, dgT.Rows.Count);
            for (int i = 0; i < n; i++)
            {
                // Column indexes 0 to 6 follow the order in which the columns were added above.
                hedef.NDegerleri[i] = TabloHucresi(i, 0, hedef.NDegerleri[i]);
                hedef.KumJet1Cm[i] = TabloHucresi(i, 1, hedef.KumJet1Cm[i]);
                hedef.KumJet2Cm[i] = TabloHucresi(i, 2, hedef.KumJet2Cm[i]);
                hedef.KumJet3Cm[i] = TabloHucresi(i, 3, hedef.KumJet3Cm[i]);
                hedef.KilJet1Cm[i] = TabloHucresi(i, 4, hedef.KilJet1Cm[i]);
                hedef.KilJet2Cm[i] = TabloHucresi(i, 5, hedef.KilJet2Cm[i]);
                hedef.KilJet3Cm[i] = TabloHucresi(i, 6, hedef.KilJet3Cm[i]);
            }
        }
        Kaydedilsin(TabloyaBasDogrula);
        // CellValueChanged has its own argument type, so it is wrapped to call Degisti with
        // EventArgs.Empty.
        OlayAbone(abone => dgT.CellValueChanged += (gonderen, _) => abone(gonderen, EventArgs.Empty));
    }

    private void SayfaDiger(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.ImalatBasligi, 10f));
        // Builds the imalat tab: production rates, machine count, mobilisation and inspection
        // ratios.
        pb.Controls.Add(Sayi(Diller.Diller.FireEtiketi, Diller.Diller.BirimYuzde, _ayarlar.FireYuzdesi, 0, 50, 1, 1, deger => _ayarlar.FireYuzdesi = deger));
        pb.Controls.Add(Sayi(Diller.Diller.GunlukImalatEtiketi, Diller.Diller.GunlukImalatBirimi, _ayarlar.GunlukImalatMGun, 10, 1000, 0, 10, deger => _ayarlar.GunlukImalatMGun = deger));
        // Integer fields use zero decimals, and the (int) cast truncates toward zero.
        pb.Controls.Add(Sayi(Diller.Diller.MakineAdediEtiketi, Diller.Diller.BirimAdet, _ayarlar.MakineAdedi, 1, 20, 0, 1, deger => _ayarlar.MakineAdedi = (int)deger));
        pb.Controls.Add(Sayi(Diller.Diller.MobilizasyonGunEtiketi, Diller.Diller.BirimGun, _ayarlar.MobilizasyonGun, 0, 60, 1, 1, deger => _ayarlar.MobilizasyonGun = deger));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.DenetimBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.DenemeKolonuEnAzEtiketi, Diller.Diller.BirimAdet, _ayarlar.DenemeKolonuEnAzAdet, 0, 50, 0, 1, deger => _ayarlar.DenemeKolonuEnAzAdet = (int)deger));
        pb.Controls.Add(Sayi(Diller.Diller.DenemeKolonuOraniEtiketi, Diller.Diller.BirimYuzde, _ayarlar.DenemeKolonuOraniYuzde, 0, 20, 2, 0.5, deger => _ayarlar.DenemeKolonuOraniYuzde = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KarotOraniEtiketi, Diller.Diller.BirimYuzde, _ayarlar.KarotOraniYuzde, 0, 20, 2, 0.5, deger => _ayarlar.KarotOraniYuzde = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KolonBasinaKarotEtiketi, Diller.Diller.BirimAdet, _ayarlar.KolonBasinaKarotAdedi, 1, 10, 0, 1, deger => _ayarlar.KolonBasinaKarotAdedi = (int)deger));
        pb.Controls.Add(Sayi(Diller.Diller.PitOraniEtiketi, Diller.Diller.BirimYuzde, _ayarlar.PitOraniYuzde, 0, 100, 1, 1, deger => _ayarlar.PitOraniYuzde = deger));
        pb.Controls.Add(Sayi(Diller.Diller.DuseydenSapmaEtiketi, Diller.Diller.BirimYuzde, _ayarlar.DuseydenSapmaSiniriYuzde, 0.1, 5, 2, 0.1, deger => _ayarlar.DuseydenSapmaSiniriYuzde = deger));
        pb.Controls.Add(Sayi(Diller.Diller.YataySapmaEtiketi, Diller.Diller.BirimM, _ayarlar.YataySapmaSiniriM, 0.01, 0.5, 3, 0.01, deger => _ayarlar.YataySapmaSiniriM = deger));
    }

    private void SayfaMaliyet(FlowLayoutPanel pb)
    {
        pb.Controls.Add(Not(Diller.Diller.MaliyetNotu));
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.JetMaliyetBasligi, 10f));
        // Builds the maliyet tab. Most unit prices run from 0 to 1,000,000 with two decimals.
        pb.Controls.Add(Sayi(Diller.Diller.JetImalatEtiketi, Diller.Diller.BirimTlM, _ayarlar.JetImalatTlM, 0, 1000000, 2, 50, deger => _ayarlar.JetImalatTlM = deger));
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.DsmMaliyetBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.DsmImalatEtiketi, Diller.Diller.BirimTlM, _ayarlar.DsmImalatTlM, 0, 1000000, 2, 50, deger => _ayarlar.DsmImalatTlM = deger));
        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.TasKolonMaliyetBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.TasKolonImalatEtiketi, Diller.Diller.BirimTlM, _ayarlar.TasKolonImalatTlM, 0, 1000000, 2, 50, deger => _ayarlar.TasKolonImalatTlM = deger));
        pb.Controls.Add(Sayi(Diller.Diller.CakilEtiketi, Diller.Diller.BirimTlTon, _ayarlar.CakilTlTon, 0, 1000000, 2, 50, deger => _ayarlar.CakilTlTon = deger));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.OrtakMaliyetBasligi, 10f));
        pb.Controls.Add(Sayi(Diller.Diller.CimentoEtiketi, Diller.Diller.BirimTlTon, _ayarlar.CimentoTlTon, 0, 1000000, 2, 100, deger => _ayarlar.CimentoTlTon = deger));
        pb.Controls.Add(Sayi(Diller.Diller.SuEtiketi, Diller.Diller.BirimTlM3, _ayarlar.SuTlM3, 0, 100000, 2, 10, deger => _ayarlar.SuTlM3 = deger));
        pb.Controls.Add(Sayi(Diller.Diller.BosDelgiEtiketi, Diller.Diller.BirimTlM, _ayarlar.BosDelgiTlM, 0, 1000000, 2, 50, deger => _ayarlar.BosDelgiTlM = deger));
        pb.Controls.Add(Sayi(Diller.Diller.DenemeKolonuMaliyetEtiketi, Diller.Diller.BirimTlAdet, _ayarlar.DenemeKolonuTlAdet, 0, 10000000, 2, 500, deger => _ayarlar.DenemeKolonuTlAdet = deger));
        pb.Controls.Add(Sayi(Diller.Diller.KarotMaliyetEtiketi, Diller.Diller.BirimTlAdet, _ayarlar.KarotTlAdet, 0, 1000000, 2, 100, deger => _ayarlar.KarotTlAdet = deger));
        // Mobilisation runs up to 100,000,000, in steps of 10,000.
        pb.Controls.Add(Sayi(Diller.Diller.MobilizasyonTlEtiketi, Diller.Diller.BirimTl, _ayarlar.MobilizasyonTl, 0, 100000000, 2, 10000, deger => _ayarlar.MobilizasyonTl = deger));

        pb.Controls.Add(Not(Diller.Diller.MaliyetSonNotu));
    }

    private void SayfaBirim(FlowLayoutPanel pb)
    {
        // Builds the cikti tab: numbering, drawing scales, unit choices and report options.
        pb.Controls.Add(Onay(Diller.Diller.NumaralarSurekliEtiketi, _ayarlar.NumaralarSurekli, deger => _ayarlar.NumaralarSurekli = deger));

        var olcekler = QuadeLin.Cizim.StandartOlcek.Seri;
        string[] olcekYazisi = olcekler.Select(o => Diller.Diller.OlcekOneki + o).ToArray();
        // Maps the stored scale through PaftaUretici.StandartPayda, with the factory scale as
        // second argument, and finds its position in the standard series. A result that is not in
        // the series gives -1, which Liste clamps to 0, the first scale.
        int PaydaSec(int secilen, int Fabrika) => olcekler.ToList().IndexOf(ZeminIyilestirme.Cizim.PaftaUretici.StandartPayda(secilen, Fabrika));
        // Saves the scale found at the chosen position of the same series.
        pb.Controls.Add(Liste(Diller.Diller.PlanOlcegiEtiketi, olcekYazisi, PaydaSec(_ayarlar.PlanOlcegi, QuadeLin.Cizim.StandartOlcek.Plan), deger => _ayarlar.PlanOlcegi = olcekler[deger]));
        pb.Controls.Add(Liste(Diller.Diller.KesitOlcegiEtiketi, olcekYazisi, PaydaSec(_ayarlar.KesitOlcegi, QuadeLin.Cizim.StandartOlcek.Kesit), deger => _ayarlar.KesitOlcegi = olcekler[deger]));
        pb.Controls.Add(Sayi(Diller.Diller.ZeminDesenOlcegiEtiketi, Diller.Diller.Birimsiz, _ayarlar.ZeminDesenOlcegi, 0.1, 10, 2, 0.1, deger => _ayarlar.ZeminDesenOlcegi = deger));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.BirimlerBasligi, 10f));
        // The unit flags look up _ayarlar.Birimler when their actions run, so they update
        // whichever instance is current then.
        pb.Controls.Add(Onay(Diller.Diller.CapVeAralikCmEtiketi, _ayarlar.Birimler.CapVeAralikCm, deger => _ayarlar.Birimler.CapVeAralikCm = deger));
        pb.Controls.Add(Onay(Diller.Diller.DayanimMpaEtiketi, _ayarlar.Birimler.DayanimMpa, deger => _ayarlar.Birimler.DayanimMpa = deger));
        pb.Controls.Add(Onay(Diller.Diller.KohezyonTonM2Etiketi, _ayarlar.Birimler.KohezyonTonM2, deger => _ayarlar.Birimler.KohezyonTonM2 = deger));
        pb.Controls.Add(Onay(Diller.Diller.AgirlikTonM3Etiketi, _ayarlar.Birimler.AgirlikTonM3, deger => _ayarlar.Birimler.AgirlikTonM3 = deger));
        pb.Controls.Add(Onay(Diller.Diller.BasincBarEtiketi, _ayarlar.Birimler.BasincBar, deger => _ayarlar.Birimler.BasincBar = deger));
        pb.Controls.Add(Not(Diller.Diller.BirimlerNotu));

        pb.Controls.Add(Tema.BaslikYazisi(Diller.Diller.RaporBasligi, 10f));
        pb.Controls.Add(Onay(Diller.Diller.SonucDamgasiEtiketi, _ayarlar.SonucDamgasiAcik, deger => _ayarlar.SonucDamgasiAcik = deger));
        pb.Controls.Add(Onay(Diller.Diller.AcilistaAnalizEtiketi, _ayarlar.AcilistaAnalizEt, deger => _ayarlar.AcilistaAnalizEt = deger));
    }

    /// <summary>
    /// The panel fills its page, flows top-down without wrapping and scrolls. Rows therefore stack
    /// in the order added, and long pages get a vertical scroll bar.
    /// </summary>
    private static void SekmeSayfasiDuzenle(TabPage sayfa, FlowLayoutPanel panel, string baslik, string sayfaAdi, string panelAdi, int sira)
    {
        sayfa.Controls.Add(panel);
        sayfa.Text = baslik;
        sayfa.BackColor = Color.White;
        sayfa.Location = new Point(4, 28);
        sayfa.Name = sayfaAdi;
        sayfa.Size = new Size(832, 514);
        sayfa.TabIndex = sira;

        panel.Dock = DockStyle.Fill;
        panel.FlowDirection = FlowDirection.TopDown;
        panel.WrapContents = false;
        panel.AutoScroll = true;
        panel.Padding = new Padding(14, 10, 14, 10);
        panel.Location = new Point(0, 0);
        panel.Name = panelAdi;
        panel.Size = new Size(832, 514);
        panel.TabIndex = 0;
    }

    private void UiKur()
    {
        _sekmeler = new TabControl();
        _genelSayfa = new TabPage();
        _genelPanel = new FlowLayoutPanel();
        _depremSayfa = new TabPage();
        _depremPanel = new FlowLayoutPanel();
        _yontemlerSayfa = new TabPage();
        _yontemlerPanel = new FlowLayoutPanel();
        _oturmaSayfa = new TabPage();
        _oturmaPanel = new FlowLayoutPanel();
        _hesapSayfa = new TabPage();
        _hesapPanel = new FlowLayoutPanel();
        _tasarimSayfa = new TabPage();
        _tasarimPanel = new FlowLayoutPanel();
        _jetSayfa = new TabPage();
        _jetPanel = new FlowLayoutPanel();
        _imalatSayfa = new TabPage();
        _imalatPanel = new FlowLayoutPanel();
        _maliyetSayfa = new TabPage();
        _maliyetPanel = new FlowLayoutPanel();
        _ciktiSayfa = new TabPage();
        _ciktiPanel = new FlowLayoutPanel();
        _altPanel = new Panel();
        _dugmePaneli = new Panel();
        _varsayilanKaydetDugmesi = new Button();
        _uygulaDugmesi = new Button();
        _iptalDugmesi = new Button();
        _aciklamaEtiketi = new Label();

        var duzenlenenler = new Control[]
        {
            _sekmeler, _genelSayfa, _depremSayfa, _yontemlerSayfa, _oturmaSayfa, _hesapSayfa,
            _tasarimSayfa, _jetSayfa, _imalatSayfa, _maliyetSayfa, _ciktiSayfa, _altPanel, _dugmePaneli
        };
        // Layout of every container and of the form is suspended while controls are added, so
        // layout runs once at the end instead of after each change.
        foreach (var kontrol in duzenlenenler) kontrol.SuspendLayout();
        SuspendLayout();

        _sekmeler.Controls.Add(_genelSayfa);
        _sekmeler.Controls.Add(_depremSayfa);
        _sekmeler.Controls.Add(_yontemlerSayfa);
        _sekmeler.Controls.Add(_oturmaSayfa);
        _sekmeler.Controls.Add(_hesapSayfa);
        _sekmeler.Controls.Add(_tasarimSayfa);
        _sekmeler.Controls.Add(_jetSayfa);
        _sekmeler.Controls.Add(_imalatSayfa);
        _sekmeler.Controls.Add(_maliyetSayfa);
        _sekmeler.Controls.Add(_ciktiSayfa);
        _sekmeler.Dock = DockStyle.Fill;
        _sekmeler.Font = new Font(Diller.Diller.VarsayilanYaziTipi, 9f);
        _sekmeler.Location = new Point(0, 0);
        _sekmeler.Name = Diller.Diller.SekmelerAdi;
        _sekmeler.Size = new Size(840, 546);
        _sekmeler.TabIndex = 0;

        SekmeSayfasiDuzenle(_genelSayfa, _genelPanel, Diller.Diller.GenelSekmesi, Diller.Diller.GenelSayfaAdi, Diller.Diller.GenelPanelAdi, 0);
        SekmeSayfasiDuzenle(_depremSayfa, _depremPanel, Diller.Diller.DepremSekmesi, Diller.Diller.DepremSayfaAdi, Diller.Diller.DepremPanelAdi, 1);
        SekmeSayfasiDuzenle(_yontemlerSayfa, _yontemlerPanel, Diller.Diller.YontemlerSekmesi, Diller.Diller.YontemlerSayfaAdi, Diller.Diller.YontemlerPanelAdi, 2);
        SekmeSayfasiDuzenle(_oturmaSayfa, _oturmaPanel, Diller.Diller.OturmaSekmesi, Diller.Diller.OturmaSayfaAdi, Diller.Diller.OturmaPanelAdi, 3);
        SekmeSayfasiDuzenle(_hesapSayfa, _hesapPanel, Diller.Diller.HesapSekmesi, Diller.Diller.HesapSayfaAdi, Diller.Diller.HesapPanelAdi, 4);
        SekmeSayfasiDuzenle(_tasarimSayfa, _tasarimPanel, Diller.Diller.TasarimSekmesi, Diller.Diller.TasarimSayfaAdi, Diller.Diller.TasarimPanelAdi, 5);
        SekmeSayfasiDuzenle(_jetSayfa, _jetPanel, Diller.Diller.JetSekmesi, Diller.Diller.JetSayfaAdi, Diller.Diller.JetPanelAdi, 6);
        SekmeSayfasiDuzenle(_imalatSayfa, _imalatPanel, Diller.Diller.ImalatSekmesi, Diller.Diller.ImalatSayfaAdi, Diller.Diller.ImalatPanelAdi, 7);
        SekmeSayfasiDuzenle(_maliyetSayfa, _maliyetPanel, Diller.Diller.MaliyetSekmesi, Diller.Diller.MaliyetSayfaAdi, Diller.Diller.MaliyetPanelAdi, 8);
        SekmeSayfasiDuzenle(_ciktiSayfa, _ciktiPanel, Diller.Diller.CiktiSekmesi, Diller.Diller.CiktiSayfaAdi, Diller.Diller.CiktiPanelAdi, 9);

        // Bottom strip of 74 px: the help text is docked on top at 30 px, and the button panel
        // fills the remaining 44 px.
        _altPanel.Controls.Add(_dugmePaneli);
        _altPanel.Controls.Add(_aciklamaEtiketi);
        _altPanel.Dock = DockStyle.Bottom;
        _altPanel.BackColor = Color.White;
        _altPanel.Location = new Point(0, 546);
        _altPanel.Name = Diller.Diller.AltPanelAdi;
        _altPanel.Size = new Size(840, 74);
        _altPanel.TabIndex = 1;

        _dugmePaneli.Controls.Add(_varsayilanKaydetDugmesi);
        _dugmePaneli.Controls.Add(_uygulaDugmesi);
        _dugmePaneli.Controls.Add(_iptalDugmesi);
        _dugmePaneli.Dock = DockStyle.Fill;
        _dugmePaneli.Location = new Point(0, 30);
        _dugmePaneli.Name = Diller.Diller.DugmePaneliAdi;
        _dugmePaneli.Size = new Size(840, 44);
        _dugmePaneli.TabIndex = 0;

        _varsayilanKaydetDugmesi.Text = Diller.Diller.VarsayilanKaydetMetni;
        _varsayilanKaydetDugmesi.FlatStyle = FlatStyle.Flat;
        _varsayilanKaydetDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        _varsayilanKaydetDugmesi.ForeColor = Color.White;
        _varsayilanKaydetDugmesi.Font = new Font(Diller.Diller.DugmeYaziTipi, 9.5f);
        _varsayilanKaydetDugmesi.Margin = new Padding(0, 2, 0, 2);
        _varsayilanKaydetDugmesi.UseVisualStyleBackColor = false;
        _varsayilanKaydetDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        _varsayilanKaydetDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        // Anchored bottom-right, so the buttons keep their distance from the right edge when the
        // dialog is resized.
        _varsayilanKaydetDugmesi.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _varsayilanKaydetDugmesi.Location = new Point(336, 4);
        _varsayilanKaydetDugmesi.Name = Diller.Diller.VarsayilanKaydetDugmeAdi;
        _varsayilanKaydetDugmesi.Size = new Size(224, 32);
        _varsayilanKaydetDugmesi.TabIndex = 0;
        _varsayilanKaydetDugmesi.Click += VarsayilanKaydetTiklandi;

        _uygulaDugmesi.Text = Diller.Diller.UygulaMetni;
        _uygulaDugmesi.FlatStyle = FlatStyle.Flat;
        _uygulaDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        _uygulaDugmesi.ForeColor = Color.White;
        _uygulaDugmesi.Font = new Font(Diller.Diller.DugmeYaziTipi, 9.5f);
        _uygulaDugmesi.Margin = new Padding(0, 2, 0, 2);
        _uygulaDugmesi.UseVisualStyleBackColor = false;
        _uygulaDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        _uygulaDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        _uygulaDugmesi.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _uygulaDugmesi.Location = new Point(566, 4);
        _uygulaDugmesi.Name = Diller.Diller.UygulaDugmeAdi;
        _uygulaDugmesi.Size = new Size(130, 32);
        _uygulaDugmesi.TabIndex = 1;
        _uygulaDugmesi.Click += UygulaTiklandi;

        _iptalDugmesi.Text = Diller.Diller.IptalMetni;
        _iptalDugmesi.FlatStyle = FlatStyle.Flat;
        _iptalDugmesi.BackColor = Color.White;
        _iptalDugmesi.ForeColor = Color.FromArgb(32, 36, 42);
        _iptalDugmesi.Font = new Font(Diller.Diller.VarsayilanYaziTipi, 9f);
        _iptalDugmesi.Margin = new Padding(0, 2, 0, 2);
        _iptalDugmesi.UseVisualStyleBackColor = false;
        _iptalDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _iptalDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _iptalDugmesi.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _iptalDugmesi.Location = new Point(702, 4);
        _iptalDugmesi.Name = Diller.Diller.IptalDugmeAdi;
        _iptalDugmesi.Size = new Size(120, 32);
        _iptalDugmesi.TabIndex = 2;
        _iptalDugmesi.Click += IptalTiklandi;

        _aciklamaEtiketi.Dock = DockStyle.Top;
        _aciklamaEtiketi.Text = Diller.Diller.AyarlarAcikla;
        _aciklamaEtiketi.Font = new Font(Diller.Diller.VarsayilanYaziTipi, 8.25f);
        _aciklamaEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        _aciklamaEtiketi.Padding = new Padding(12, 4, 12, 0);
        _aciklamaEtiketi.Location = new Point(0, 0);
        _aciklamaEtiketi.Name = Diller.Diller.AciklamaEtiketiAdi;
        _aciklamaEtiketi.Size = new Size(840, 30);
        _aciklamaEtiketi.TabIndex = 1;

        // Default size only; the constructor then replaces ClientSize with one fitted to the
        // screen. MinimumSize matches the lower bounds used there.
        ClientSize = new Size(840, 620);
        MinimumSize = new Size(520, 380);
        Text = Diller.Diller.AyarlarBasligi;
        StartPosition = FormStartPosition.CenterParent;
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = true;
        BackColor = Color.White;
        Font = new Font(Diller.Diller.VarsayilanYaziTipi, 9f);
        Controls.Add(_sekmeler);
        Controls.Add(_altPanel);
        // Enter triggers Uygula, and Esc triggers Iptal, which closes without prompting.
        AcceptButton = _uygulaDugmesi;
        CancelButton = _iptalDugmesi;
        Name = Diller.Diller.FormAdi;
        // Hooked here so every way out of the dialog passes through Kapaniyor.
        FormClosing += Kapaniyor;

        // Each suspended container is resumed and laid out before the form itself.
        foreach (var kontrol in duzenlenenler)
        {
            kontrol.ResumeLayout(false);
            kontrol.PerformLayout();
        }
        ResumeLayout(false);
        PerformLayout();
    }
}
