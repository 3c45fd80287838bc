/*
 * A Windows Forms main window that holds one CptProjeModeli and, optionally, one CptHesapPaketi
 * produced from it. From here the user imports GEF files, adds or deletes items in Sondajlar, runs
 * CptHesap, exports a delimited text file, and saves or opens project files. Edits made in the
 * tabs call back into DegisiklikOldu, which marks the project unsaved and refreshes titles and
 * buttons. Operations that swap or reload the model go through TumunuTazele, which raises the
 * _guncelleniyor guard so the reloads are not counted as edits. A result is treated as current
 * only while the model's stored HesapDamgasi equals a freshly computed CptProjeDosyasi.Damga.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Text;
using QuadeLin.Cpt.Gef;
using QuadeLin.Cpt.Kopru;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Ui.Sekmeler;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui;

public sealed class MainForm : Form
{
    public const string Surum = "0.1.0";

    /// <summary>
    /// Must stay in the same order as the sayfalar array in SekmeBasliklariniGuncelle, which
    /// indexes this array by page position; index 0 is the data page.
    /// </summary>
    private static readonly string[] SekmeBasliklari = new string[] { StringTable.Ch(), StringTable.CJ(), StringTable.Ck(), StringTable.CM(), StringTable.Cn(), StringTable.CP() };

    /// <summary>
    /// Assigned only by GomuluKur; DisVeriyiAl does nothing while it is null.
    /// </summary>
    private Func<CptDisVeri>? _veriSaglayici;
    /// <summary>
    /// Set once by GomuluKur; it gates the ModulDegisti event and stops a second external-data
    /// button from being added.
    /// </summary>
    private bool _gomulu;
    /// <summary>
    /// Latest computation result, or null. It is cleared when the model is replaced, when a run
    /// fails, and when the item it was computed for is deleted or replaced by an import.
    /// </summary>
    private CptHesapPaketi? _hesapPaketi;
    /// <summary>
    /// Re-entrancy guard. While it is true, DegisiklikOldu and the list selection handler return at
    /// once, so refreshing controls from the model is not mistaken for a user edit.
    /// </summary>
    private bool _guncelleniyor;
    /// <summary>
    /// Path of the project file last opened or saved. While null, Kaydet falls back to the save-as
    /// dialog.
    /// </summary>
    private string? _acik_dosyaYolu;
    /// <summary>
    /// Set by DegisiklikOldu and cleared only after a successful DosyayaKaydet; it drives the
    /// unsaved marker in the title.
    /// </summary>
    private bool _kaydedilmemis;
    /// <summary>
    /// Taken from external data when it carries a non-blank ProjeAdi; it is used only in the window
    /// title.
    /// </summary>
    private string? _projeadi;
    /// <summary>
    /// Replaced as a whole when a project is opened or read, so every tab reaches it through a
    /// getter lambda rather than holding the instance.
    /// </summary>
    private CptProjeModeli _projeModeli = new CptProjeModeli();

    private System.ComponentModel.IContainer? components;
    private MenuStrip anaMenu;
    private ToolStripMenuItem dosyaMenu;
    private ToolStripMenuItem kaydetMenu;
    private ToolStripMenuItem farkliKaydetMenu;
    private ToolStripMenuItem acMenu;
    private ToolStripSeparator ayirici1;
    private ToolStripMenuItem disaAktarMenu;
    private ToolStripSeparator ayirici2;
    private ToolStripMenuItem cikisMenu;
    private FlowLayoutPanel aracCubugu;
    private Button gefDosyaDugmesi;
    private Button gefKlasorDugmesi;
    private Button yeniSondajDugmesi;
    private Button hesaplaDugmesi;
    private Button raporDugmesi;
    private Button disaAktarDugmesi;
    private Label akisEtiketi;
    private Panel sondajPaneli;
    private Label sondajBaslikEtiketi;
    private ListBox sondajListesi;
    private Panel sondajAltPaneli;
    private Button sondajSilDugmesi;
    private Label sondajBilgiEtiketi;
    private TabControl TabKontrol;
    private TabPage veriSayfasi;
    private VeriSekmesi veriSekmesi;
    private TabPage yorumSayfasi;
    private YorumSekmesi yorumSekmesi;
    private TabPage sivilasmaSayfasi;
    private SivilasmaSekmesi sivilasmaSekmesi;
    private TabPage temelSayfasi;
    private TemelSekmesi temelSekmesi;
    private TabPage kabulSayfasi;
    private KabulSekmesi kabulSekmesi;
    private TabPage raporSayfasi;
    private RaporSekmesi raporSekmesi;
    private Label durumEtiketi;

    /// <summary>
    /// Raised only in embedded mode, after edits and after successful runs.
    /// </summary>
    public event EventHandler? ModulDegisti;

    /// <summary>
    /// Chooses between the fixed and the composed window title, and whether a user close hides the
    /// window instead of closing it.
    /// </summary>
    public bool PencereKipi { get; set; }

    public static MainForm GomuluOlarakOlustur(Func<CptDisVeri> veriSaglayici)
    {
        MainForm form = new MainForm();
        form.GomuluKur(veriSaglayici);
        return form;
    }

    public MainForm()
    {
        AppBootstrap.iu();
        InitializeComponent();
        // Tabs receive lambdas rather than values, so they always see the current _projeModeli and
        // selection, even after the model has been replaced. Binding has to happen before
        // TumunuTazele below, because that call asks each tab to refresh.
        veriSekmesi.Bagla(() => _projeModeli, () => SeciliSondaj, DegisiklikOldu);
        veriSekmesi.SondajAdiDegisti += SondajListesiniTazele;
        yorumSekmesi.Bagla(() => _projeModeli, DegisiklikOldu);
        sivilasmaSekmesi.Bagla(() => _projeModeli, DegisiklikOldu);
        temelSekmesi.Bagla(() => _projeModeli, DegisiklikOldu);
        kabulSekmesi.Bagla(() => _projeModeli, DegisiklikOldu);
        // The report tab gets read access to the result and to its freshness, plus a setter that
        // writes its messages to the status label.
        raporSekmesi.Bagla(() => _projeModeli, () => _hesapPaketi, () => HesapGuncel, s => durumEtiketi.Text = s);
        TumunuTazele();
    }

    /// <summary>
    /// Looks up AktifSondaj by exact, case-sensitive name. If that name is null or matches nothing,
    /// the first item is used instead, so the result is null only when Sondajlar is empty.
    /// </summary>
    private CptSondaj? SeciliSondaj =>
        _projeModeli.Sondajlar.FirstOrDefault(s => s.Ad == _projeModeli.AktifSondaj) ?? _projeModeli.Sondajlar.FirstOrDefault();

    /// <summary>
    /// True only when a result exists and the stamp stored at run time equals a stamp recomputed
    /// from the current model. Any model change that alters Damga therefore makes the result stale
    /// without clearing it.
    /// </summary>
    private bool HesapGuncel =>
        _hesapPaketi != null && _projeModeli.HesapDamgasi != null && _projeModeli.HesapDamgasi == CptProjeDosyasi.Damga(_projeModeli);

    private void GomuluKur(Func<CptDisVeri> veriSaglayici)
    {
        // Makes repeated calls harmless, which matters because each call would otherwise add
        // another button.
        if (_gomulu) { return; }
        _gomulu = true;
        _veriSaglayici = veriSaglayici;
        DisVeriDugmesiniEkle();
    }

    public string ProjeyiMetneYaz()
    {
        return CptProjeDosyasi.MetneYaz(_projeModeli);
    }

    /// <summary>
    /// The result package is not part of the text, so it is dropped. A non-null HesapDamgasi means
    /// the text records an earlier run, and the status label reports that.
    /// </summary>
    public void ProjeyiMetindenOku(string metin)
    {
        _projeModeli = CptProjeDosyasi.MetindenOku(metin);
        _hesapPaketi = null;
        TumunuTazele();
        if (_projeModeli.HesapDamgasi != null)
        {
            durumEtiketi.Text = OrtakDil.C(StringTable.@as());
        }
    }

    public string? CiktiyiMetneYaz()
    {
        // Returns null for an empty project, and also when building or serializing the output
        // throws.
        if (_projeModeli.Sondajlar.Count == 0) { return null; }
        try
        {
            return CptCikti.MetneYaz(CptCikti.Kur(_projeModeli));
        }
        catch
        {
            return null;
        }
    }

    private void ModulDegistiBildir()
    {
        if (_gomulu)
        {
            ModulDegisti?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The button is appended after the designer's toolbar buttons; the 24-pixel left margin sets
    /// it apart from them.
    /// </summary>
    private void DisVeriDugmesiniEkle()
    {
        Button dugme = new Button
        {
            Text = OrtakDil.C(StringTable.aT()),
            AutoSize = true,
            FlatStyle = FlatStyle.Flat,
            BackColor = Tema.KabukDugme,
            ForeColor = Color.White,
            Font = Tema.Baslik(9f),
            Cursor = Cursors.Hand,
            Margin = new Padding(24, 0, 0, 0)
        };
        dugme.FlatAppearance.BorderSize = 0;
        dugme.Click += (_, _) => DisVeriyiAl();
        aracCubugu.Controls.Add(dugme);
    }

    /// <summary>
    /// The flow is: fetch under a wait cursor, confirm with the user, resolve locked fields, apply,
    /// then refresh and show the notes. A throw from the provider or a null result stops the flow
    /// with a message, and the model is left untouched.
    /// </summary>
    private void DisVeriyiAl()
    {
        if (_veriSaglayici == null) { return; }
        CptDisVeri? veri;
        try
        {
            Cursor = Cursors.WaitCursor;
            veri = _veriSaglayici();
        }
        catch (Exception ex)
        {
            MessageDialog.A(this, OrtakDil.K(StringTable.at(), ex.Message), StringTable.aU(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        finally
        {
            Cursor = Cursors.Default;
        }

        if (veri == null)
        {
            MessageDialog.A(this, StringTable.au(), StringTable.aU(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The confirmation names the source, and falls back to ProjeAdi when Kaydient is blank.
        if (MessageDialog.A(this, OrtakDil.K(StringTable.aV(), string.IsNullOrWhiteSpace(veri.Kaynak) ? veri.ProjeAdi : veri.Kaynak), StringTable.aU(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }

        bool kilitliAlanlariEz = false;
        // Keeps the KilitAnahtarlari keys that the user has locked by hand, in KilitAnahtarlari
        // order. Only when there is at least one does the three-way question appear: Yes
        // overwrites them, No keeps them, Cancel aborts.
        List<string> kilitliler = CptDisVeriUygula.KilitAnahtarlari.Where(k => _projeModeli.ElleKilitli.Contains(k)).ToList();
        if (kilitliler.Count > 0)
        {
            DialogResult secim = MessageDialog.A(this, OrtakDil.K(StringTable.av(), kilitliler.Count, string.Join(StringTable.aW(), kilitliler.Select(KilitEtiketi))), StringTable.aU(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (secim == DialogResult.Cancel) { return; }
            kilitliAlanlariEz = secim == DialogResult.Yes;
        }

        if (!string.IsNullOrWhiteSpace(veri.ProjeAdi)) { _projeadi = veri.ProjeAdi; }

        List<string> notlar;
        try
        {
            notlar = CptDisVeriUygula.Uygula(_projeModeli, veri, kilitliAlanlariEz);
        }
        catch (Exception ex)
        {
            MessageDialog.A(this, OrtakDil.K(StringTable.aw(), ex.Message), StringTable.aU(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // A default summary is built only when Uygula left AktarimOzeti blank; it uses the project
        // name, the sondaj name and the current time.
        if (string.IsNullOrWhiteSpace(_projeModeli.AktarimOzeti))
        {
            _projeModeli.AktarimOzeti = OrtakDil.K(StringTable.aX(), veri.ProjeAdi, veri.SondajAdi, DateTime.Now.ToString(StringTable.ax()));
        }
        // TumunuTazele reloads the tabs under the guard. DegisiklikOldu comes after it, once the
        // guard has been cleared, so the import is recorded as an unsaved change and ModulDegisti
        // fires.
        TumunuTazele();
        DegisiklikOldu();
        durumEtiketi.Text = OrtakDil.K(StringTable.aY(), _projeModeli.AktarimOzeti);
        MetinPenceresiGoster(OrtakDil.C(StringTable.ay()), notlar.Count == 0 ? OrtakDil.C(StringTable.aZ()) : string.Join(StringTable.d(), notlar));
    }

    /// <summary>
    /// Maps the five known lock keys to display strings; any other key is shown as it is. The
    /// result is always passed through OrtakDil.C.
    /// </summary>
    private static string KilitEtiketi(string anahtar)
    {
        string metin = anahtar == StringTable.az() ? StringTable.BC()
            : anahtar == StringTable.BA() ? StringTable.aC()
            : anahtar == StringTable.Ba() ? StringTable.Bc()
            : anahtar == StringTable.BB() ? StringTable.BB()
            : anahtar == StringTable.Bb() ? StringTable.BD()
            : anahtar;
        return OrtakDil.C(metin);
    }

    /// <summary>
    /// Common callback for every edit. It is skipped while a refresh is in progress, so that
    /// programmatic control updates do not set _kaydedilmemis.
    /// </summary>
    private void DegisiklikOldu()
    {
        if (_guncelleniyor) { return; }
        _kaydedilmemis = true;
        SekmeBasliklariniGuncelle();
        DugmeleriGuncelle();
        BaslikGuncelle();
        ModulDegistiBildir();
    }

    /// <summary>
    /// Reloads the list and every tab from the current model and result. The guard is restored in
    /// finally, so a throwing tab cannot leave later edits ignored.
    /// </summary>
    private void TumunuTazele()
    {
        _guncelleniyor = true;
        try
        {
            SondajListesiniTazele();
            veriSekmesi.Tazele();
            yorumSekmesi.Tazele();
            sivilasmaSekmesi.Tazele();
            temelSekmesi.Tazele();
            kabulSekmesi.Tazele();
            SekmeleriGoster();
            SekmeBasliklariniGuncelle();
            DugmeleriGuncelle();
            BaslikGuncelle();
        }
        finally
        {
            _guncelleniyor = false;
        }
    }

    /// <summary>
    /// Every result tab receives the same package, which may be null; each tab decides how to show
    /// the no-result state.
    /// </summary>
    private void SekmeleriGoster()
    {
        yorumSekmesi.Goster(_hesapPaketi);
        sivilasmaSekmesi.Goster(_hesapPaketi);
        temelSekmesi.Goster(_hesapPaketi);
        kabulSekmesi.Goster(_hesapPaketi);
        raporSekmesi.Goster(_hesapPaketi);
    }

    private void SondajListesiniTazele()
    {
        // Restores the previous guard value instead of forcing false, so a call nested inside
        // TumunuTazele or the selection handler does not end the outer guard early.
        bool onceki = _guncelleniyor;
        _guncelleniyor = true;
        try
        {
            sondajListesi.Items.Clear();
            foreach (CptSondaj sondaj in _projeModeli.Sondajlar)
            {
                sondajListesi.Items.Add(sondaj.Ad);
            }
            CptSondaj? secili = SeciliSondaj;
            // Setting SelectedIndex raises SelectedIndexChanged, which the guard makes the handler
            // ignore; -1 clears the selection when the list is empty.
            sondajListesi.SelectedIndex = secili == null ? -1 : _projeModeli.Sondajlar.IndexOf(secili);
            sondajSilDugmesi.Enabled = secili != null;
            sondajBilgiEtiketi.Text = secili == null
                ? OrtakDil.C(StringTable.BE())
                : OrtakDil.K(StringTable.Bd(), _projeModeli.Sondajlar.Count, secili.Ad, secili.OkumaSayisi, secili.SonDerinlik);
        }
        finally
        {
            _guncelleniyor = onceki;
        }
    }

    private void SekmeBasliklariniGuncelle()
    {
        // The stale suffix appears only when a stamp exists and no longer matches the model. A
        // project opened with a matching stamp but no package gets no suffix, even though
        // HesapGuncel is false in that case.
        string ek = _projeModeli.HesapDamgasi != null && _projeModeli.HesapDamgasi != CptProjeDosyasi.Damga(_projeModeli)
            ? StringTable.K() + OrtakDil.C(StringTable.Be())
            : string.Empty;
        TabPage[] sayfalar = new TabPage[] { veriSayfasi, yorumSayfasi, sivilasmaSayfasi, temelSayfasi, kabulSayfasi, raporSayfasi };
        for (int i = 0; i < sayfalar.Length; i++)
        {
            // Index 0, the data page, never gets the suffix, because its content does not come
            // from the result.
            sayfalar[i].Text = OrtakDil.C(SekmeBasliklari[i]) + (i == 0 ? string.Empty : ek);
        }
    }

    /// <summary>
    /// Compute is enabled only when the selected item has at least one reading with QcVar. The flow
    /// label then picks the first matching state, in this order: no item, no QcVar reading, no
    /// result, stale result, current result.
    /// </summary>
    private void DugmeleriGuncelle()
    {
        CptSondaj? sondaj = SeciliSondaj;
        bool qcVar = sondaj != null && sondaj.Okumalar.Any(o => o.QcVar);
        hesaplaDugmesi.Enabled = qcVar;
        disaAktarDugmesi.Enabled = sondaj != null;
        raporDugmesi.Enabled = _hesapPaketi != null;
        akisEtiketi.Text = OrtakDil.C(sondaj == null ? StringTable.BH()
            : !qcVar ? StringTable.Bg()
            : _hesapPaketi == null ? StringTable.BG()
            : !HesapGuncel ? StringTable.Bf()
            : StringTable.BF());
    }

    private void HesaplaTiklandi(object? sender, EventArgs e)
    {
        Kos();
    }

    /// <summary>
    /// Runs the computation for the selected item and stores the stamp and time on the model. On
    /// failure the tabs are refreshed with a null result and a warning is shown.
    /// </summary>
    private void Kos()
    {
        CptSondaj? sondaj = SeciliSondaj;
        if (sondaj == null)
        {
            durumEtiketi.Text = OrtakDil.C(StringTable.Bh());
            return;
        }
        try
        {
            Cursor = Cursors.WaitCursor;
            // AktifSondaj is written before the stamp is taken, so the stamp is computed on the
            // model as it stands with this item selected.
            _projeModeli.AktifSondaj = sondaj.Ad;
            _hesapPaketi = CptHesap.Kos(_projeModeli, sondaj.Ad);
            _projeModeli.HesapDamgasi = CptProjeDosyasi.Damga(_projeModeli);
            _projeModeli.HesapZamani = DateTime.Now;
        }
        catch (Exception ex)
        {
            _hesapPaketi = null;
            durumEtiketi.Text = OrtakDil.K(StringTable.BI(), ex.Message);
            MessageDialog.A(this, OrtakDil.K(StringTable.Bi(), ex.Message), StringTable.BJ(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            SekmeleriGoster();
            SekmeBasliklariniGuncelle();
            DugmeleriGuncelle();
            return;
        }
        finally
        {
            Cursor = Cursors.Default;
        }
        // Refreshes only the result-dependent parts. ModulDegistiBildir is called directly rather
        // than DegisiklikOldu, so a run does not set _kaydedilmemis.
        SekmeleriGoster();
        SekmeBasliklariniGuncelle();
        DugmeleriGuncelle();
        ModulDegistiBildir();
        // _hesapPaketi is non-null here, because the catch block returns.
        int uyariSayisi = _hesapPaketi.Uyarilar.Count;
        durumEtiketi.Text = _hesapPaketi.Basarili
            ? OrtakDil.K(StringTable.BK(), _hesapPaketi.SondajAdi, uyariSayisi)
            : OrtakDil.K(StringTable.Bj(), uyariSayisi);
        if (_hesapPaketi.Basarili) { TabKontrol.SelectedTab = yorumSayfasi; }
        // A failed run with warnings opens them in a text window; a successful run only switches
        // to the interpretation tab.
        if (!_hesapPaketi.Basarili && _hesapPaketi.Uyarilar.Count > 0)
        {
            MetinPenceresiGoster(OrtakDil.C(StringTable.Bk()), string.Join(StringTable.BL(), _hesapPaketi.Uyarilar));
        }
    }

    /// <summary>
    /// The guard check drops the events raised by SondajListesiniTazele. The bounds check drops the
    /// -1 that is raised when the list is cleared.
    /// </summary>
    private void SondajListesi_SecimDegisti(object? sender, EventArgs e)
    {
        if (_guncelleniyor) { return; }
        int indeks = sondajListesi.SelectedIndex;
        if (indeks < 0 || indeks >= _projeModeli.Sondajlar.Count) { return; }
        _projeModeli.AktifSondaj = _projeModeli.Sondajlar[indeks].Ad;
        // The guard covers both reloads, so the data tab's own change callbacks and the nested
        // list rebuild do not count as edits. DegisiklikOldu afterwards records the selection
        // change once.
        _guncelleniyor = true;
        try
        {
            veriSekmesi.Tazele();
            SondajListesiniTazele();
        }
        finally
        {
            _guncelleniyor = false;
        }
        DegisiklikOldu();
    }

    private void YeniSondajTiklandi(object? sender, EventArgs e)
    {
        // The name is the prefix plus count+1, made unique. For example, with 2 existing items the
        // candidate is prefix+"3"; if that is already taken, BenzersizAd appends a numbered suffix
        // starting at 2.
        string ad = BenzersizAd(StringTable.Bl() + (_projeModeli.Sondajlar.Count + 1).ToString());
        _projeModeli.Sondajlar.Add(new CptSondaj { Ad = ad });
        _projeModeli.AktifSondaj = ad;
        TumunuTazele();
        DegisiklikOldu();
        TabKontrol.SelectedTab = veriSayfasi;
        durumEtiketi.Text = OrtakDil.K(StringTable.BM(), ad);
    }

    /// <summary>
    /// Asks for confirmation, then removes the item and clears its name from both sides of every
    /// CptEslesme. The active item becomes the first remaining one, or null. The result is dropped
    /// only if it belongs to the removed name.
    /// </summary>
    private void SondajSilTiklandi(object? sender, EventArgs e)
    {
        CptSondaj? sondaj = SeciliSondaj;
        if (sondaj == null) { return; }
        if (MessageDialog.A(this, OrtakDil.K(StringTable.Bm(), sondaj.Ad, sondaj.OkumaSayisi), StringTable.BN(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        _projeModeli.Sondajlar.Remove(sondaj);
        foreach (CptEslesme eslesme in _projeModeli.Eslesmeler)
        {
            if (eslesme.OnceSondajAdi == sondaj.Ad) { eslesme.OnceSondajAdi = null; }
            if (eslesme.SonraSondajAdi == sondaj.Ad) { eslesme.SonraSondajAdi = null; }
        }
        _projeModeli.AktifSondaj = _projeModeli.Sondajlar.FirstOrDefault()?.Ad;
        if (_hesapPaketi?.SondajAdi == sondaj.Ad) { _hesapPaketi = null; }
        TumunuTazele();
        DegisiklikOldu();
        durumEtiketi.Text = OrtakDil.K(StringTable.Bn(), sondaj.Ad);
    }

    /// <summary>
    /// Comparison ignores case, matching the duplicate check in GefSonuclariniEkle. Numbered
    /// suffixes 2 to 999 are tried between the BO and Bo strings. If all of those are taken, the
    /// current tick count is appended instead.
    /// </summary>
    private string BenzersizAd(string ad)
    {
        if (!_projeModeli.Sondajlar.Any(s => string.Equals(s.Ad, ad, StringComparison.OrdinalIgnoreCase)))
        {
            return ad;
        }
        for (int i = 2; i < 1000; i++)
        {
            string aday = ad + StringTable.BO() + i.ToString(CultureInfo.InvariantCulture) + StringTable.Bo();
            if (!_projeModeli.Sondajlar.Any(s => string.Equals(s.Ad, aday, StringComparison.OrdinalIgnoreCase)))
            {
                return aday;
            }
        }
        return ad + StringTable.K() + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each selected file is parsed on its own. A file that throws adds its file name and message
    /// to hatalar, and the remaining files are still read.
    /// </summary>
    private void GefDosyalariAcTiklandi(object? sender, EventArgs e)
    {
        using OpenFileDialog dialog = new OpenFileDialog { Filter = OrtakDil.C(StringTable.BP()), Multiselect = true, CheckFileExists = true, Title = OrtakDil.C(StringTable.Bp()) };
        if (dialog.ShowDialog(this) != DialogResult.OK || dialog.FileNames.Length == 0) { return; }
        List<GefSonuc> sonuclar = new List<GefSonuc>();
        List<string> hatalar = new List<string>();
        Cursor = Cursors.WaitCursor;
        try
        {
            foreach (string yol in dialog.FileNames)
            {
                try
                {
                    sonuclar.Add(GefOkuyucu.Oku(yol));
                }
                catch (Exception ex)
                {
                    hatalar.Add(Path.GetFileName(yol) + StringTable.BQ() + ex.Message);
                }
            }
        }
        finally
        {
            Cursor = Cursors.Default;
        }
        GefSonuclariniEkle(sonuclar, hatalar);
    }

    private void GefKlasoruAcTiklandi(object? sender, EventArgs e)
    {
        using FolderBrowserDialog dialog = new FolderBrowserDialog { Description = OrtakDil.C(StringTable.Bq()), UseDescriptionForTitle = true, ShowNewFolderButton = false };
        if (dialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.SelectedPath)) { return; }
        // Yes includes subfolders, No reads only the chosen folder, and Cancel aborts. A throw
        // from reading the folder aborts the whole import with nothing added.
        DialogResult altKlasorler = MessageDialog.A(this, StringTable.BR(), StringTable.Br(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (altKlasorler == DialogResult.Cancel) { return; }
        Cursor = Cursors.WaitCursor;
        List<GefSonuc> sonuclar;
        try
        {
            sonuclar = GefOkuyucu.KlasoruOku(dialog.SelectedPath, altKlasorler == DialogResult.Yes);
        }
        catch (Exception ex)
        {
            MessageDialog.A(this, OrtakDil.K(StringTable.BS(), ex.Message), StringTable.Br(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        finally
        {
            Cursor = Cursors.Default;
        }
        if (sonuclar.Count == 0)
        {
            MessageDialog.A(this, StringTable.Bs(), StringTable.Br(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        GefSonuclariniEkle(sonuclar, new List<string>());
    }

    /// <summary>
    /// Merges parsed results into Sondajlar. Names are compared ignoring case. On a clash, Yes
    /// replaces the existing item at the same index, No adds the new one under a unique name, and
    /// Cancel skips it with a note. Skipped items are not counted in eklenen.
    /// </summary>
    private void GefSonuclariniEkle(List<GefSonuc> sonuclar, List<string> hatalar)
    {
        List<string> notlar = new List<string>();
        int eklenen = 0;
        DialogResult? hepsineUygula = null;
        string? sonAd = null;
        foreach (GefSonuc sonuc in sonuclar)
        {
            CptSondaj yeni = sonuc.Sondaj;
            CptSondaj? mevcut = _projeModeli.Sondajlar.FirstOrDefault(s => string.Equals(s.Ad, yeni.Ad, StringComparison.OrdinalIgnoreCase));
            if (mevcut != null)
            {
                // Once hepsineUygula is set, later clashes reuse it and no further questions are
                // asked.
                DialogResult secim = hepsineUygula ?? MessageDialog.A(this, OrtakDil.K(StringTable.BT(), yeni.Ad, mevcut.OkumaSayisi), StringTable.Bp(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // The apply-to-all question is offered only when more than 3 results arrived and a
                // non-Cancel answer was given. Saying No means it is asked again at the next
                // clash. Example: 5 files; the first clash is answered Yes, then Yes to
                // apply-to-all, so every later clash is replaced silently.
                if (sonuclar.Count > 3 && !hepsineUygula.HasValue && secim != DialogResult.Cancel
                    && MessageDialog.A(this, StringTable.Bt(), StringTable.Bp(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    hepsineUygula = secim;
                }
                if (secim == DialogResult.Cancel)
                {
                    notlar.Add(OrtakDil.K(StringTable.BU(), yeni.Ad));
                    continue;
                }
                if (secim == DialogResult.Yes)
                {
                    int indeks = _projeModeli.Sondajlar.IndexOf(mevcut);
                    _projeModeli.Sondajlar[indeks] = yeni;
                    // A result computed for the replaced name no longer matches its data, so it is
                    // dropped.
                    if (_hesapPaketi?.SondajAdi == yeni.Ad) { _hesapPaketi = null; }
                    notlar.Add(OrtakDil.K(StringTable.Bu(), yeni.Ad, yeni.OkumaSayisi));
                }
                else
                {
                    yeni.Ad = BenzersizAd(yeni.Ad);
                    _projeModeli.Sondajlar.Add(yeni);
                    notlar.Add(OrtakDil.K(StringTable.BV(), yeni.Ad, yeni.OkumaSayisi));
                }
            }
            else
            {
                _projeModeli.Sondajlar.Add(yeni);
                notlar.Add(OrtakDil.K(StringTable.Bv(), yeni.Ad, yeni.OkumaSayisi, yeni.SonDerinlik));
            }
            eklenen++;
            sonAd = yeni.Ad;
            // Parser statistics and warnings are added to the notes only for results that were
            // kept.
            if (sonuc.AtilanSatir > 0) { notlar.Add(OrtakDil.K(StringTable.BW(), sonuc.AtilanSatir)); }
            if (sonuc.BosOkuma > 0) { notlar.Add(OrtakDil.K(StringTable.Bw(), sonuc.BosOkuma)); }
            foreach (string uyari in sonuc.Uyarilar)
            {
                notlar.Add(StringTable.BX() + uyari);
            }
        }
        foreach (string hata in hatalar)
        {
            notlar.Add(OrtakDil.C(StringTable.Bx()) + StringTable.BY() + hata);
        }
        // The last item kept becomes active, so the data tab opens on it.
        if (sonAd != null) { _projeModeli.AktifSondaj = sonAd; }
        TumunuTazele();
        DegisiklikOldu();
        TabKontrol.SelectedTab = veriSayfasi;
        durumEtiketi.Text = OrtakDil.K(StringTable.By(), eklenen, hatalar.Count);
        // The notes window is shown when there are errors, parser warnings, dropped rows or empty
        // readings, or more than one file. A single clean file only updates the status label.
        if (hatalar.Count > 0 || sonuclar.Any(s => s.Uyarilar.Count > 0 || s.AtilanSatir > 0 || s.BosOkuma > 0) || sonuclar.Count > 1)
        {
            MetinPenceresiGoster(OrtakDil.K(StringTable.BZ(), eklenen), string.Join(StringTable.BL(), notlar));
        }
    }

    private void RaporTiklandi(object? sender, EventArgs e)
    {
        TabKontrol.SelectedTab = raporSayfasi;
        raporSekmesi.RaporUret();
    }

    /// <summary>
    /// Writes the selected item as delimited text under one '#' header line. If the current result
    /// belongs to this item, 15 interpretation columns are written per row, with a second '#' line
    /// when that result is stale. Otherwise the item is resampled with the project's Ornekleme and
    /// 4 raw columns are written. Numbers use the current culture.
    /// </summary>
    private void DisaAktarTiklandi(object? sender, EventArgs e)
    {
        CptSondaj? sondaj = SeciliSondaj;
        if (sondaj == null) { return; }
        using SaveFileDialog dialog = new SaveFileDialog
        {
            Filter = OrtakDil.C(StringTable.Bz()),
            DefaultExt = StringTable.bA(),
            AddExtension = true,
            OverwritePrompt = true,
            FileName = StringTable.ba() + sondaj.Ad.Replace(' ', '_') + StringTable.bB(),
            Title = OrtakDil.C(StringTable.bb())
        };
        if (dialog.ShowDialog(this) != DialogResult.OK) { return; }
        try
        {
            StringBuilder metin = new StringBuilder();
            CultureInfo kultur = CultureInfo.CurrentCulture;
            // The result is matched to the item by name only; a result computed for another item
            // falls through to the raw branch.
            YorumSonucu? yorum = _hesapPaketi != null && _hesapPaketi.SondajAdi == sondaj.Ad ? _hesapPaketi.Yorum : null;
            metin.Append('#').Append(OrtakDil.K(StringTable.bC(), StringTable.bc(), sondaj.Ad, Bicim(_projeModeli.Ornekleme.Aralik, StringTable.bD()), DateTime.Now.ToString(StringTable.ax(), kultur))).AppendLine();
            if (yorum != null)
            {
                if (!HesapGuncel)
                {
                    metin.Append('#').Append(OrtakDil.C(StringTable.bd())).AppendLine();
                }
                metin.AppendLine(string.Join(StringTable.bE(), new string[]
                {
                    StringTable.X(), StringTable.x(), StringTable.y(), StringTable.be(), StringTable.bF(), StringTable.z(), StringTable.bf(), StringTable.bG(),
                    StringTable.bg(), StringTable.bH(), StringTable.aB(), StringTable.bh(), StringTable.bI(), StringTable.bi(), OrtakDil.C(StringTable.bJ())
                }));
                foreach (YorumSatiri satir in yorum.Satirlar)
                {
                    metin.AppendLine(string.Join(StringTable.bE(), new string[]
                    {
                        Bicim(satir.Z, StringTable.bD()),
                        Bicim(satir.QcMPa, StringTable.bj()),
                        Bicim(satir.FsKPa, StringTable.bK()),
                        Bicim(satir.U2KPa, StringTable.bK()),
                        Bicim(satir.QtKPa, StringTable.bK()),
                        Bicim(satir.RfYuzde, StringTable.bD()),
                        Bicim(satir.GammaKNm3, StringTable.bk()),
                        Bicim(satir.Sv0KPa, StringTable.bk()),
                        Bicim(satir.Sv0EfKPa, StringTable.bk()),
                        Bicim(satir.FrYuzde, StringTable.bD()),
                        Bicim(satir.Ic, StringTable.bD()),
                        Bicim(satir.N, StringTable.bD()),
                        Bicim(satir.Qtn, StringTable.bk()),
                        satir.SbtBolgesi.ToString(kultur),
                        OrtakDil.C(satir.SbtAdi)
                    }));
                }
            }
            else
            {
                CptSondaj ornekli = CptYenidenOrnekleme.Uygula(sondaj, _projeModeli.Ornekleme);
                metin.Append('#').Append(OrtakDil.C(StringTable.bL())).AppendLine();
                metin.AppendLine(string.Join(StringTable.bE(), new string[] { StringTable.X(), StringTable.x(), StringTable.y(), StringTable.be() }));
                foreach (CptOkuma okuma in ornekli.Okumalar)
                {
                    metin.AppendLine(string.Join(StringTable.bE(), new string[]
                    {
                        Bicim(okuma.Z, StringTable.bD()),
                        Bicim(okuma.QcMPa, StringTable.bj()),
                        Bicim(okuma.FsKPa, StringTable.bK()),
                        Bicim(okuma.U2KPa, StringTable.bK())
                    }));
                }
            }
            // UTF8Encoding(true) writes a byte order mark; project saves use UTF8Encoding(false).
            File.WriteAllText(dialog.FileName, metin.ToString(), new UTF8Encoding(true));
            durumEtiketi.Text = OrtakDil.K(StringTable.bl(), dialog.FileName);

            // Captures kultur from the enclosing block. Null or NaN becomes an empty cell, so
            // columns stay aligned. Example: 1.23456 with "0.###" gives 1.235, with the culture's
            // decimal separator.
            string Bicim(double? deger, string format = "0.###")
            {
                if (deger.HasValue && !double.IsNaN(deger.Value))
                {
                    return deger.Value.ToString(format, kultur);
                }
                return string.Empty;
            }
        }
        catch (Exception ex)
        {
            durumEtiketi.Text = OrtakDil.K(StringTable.bM(), ex.Message);
            MessageDialog.A(this, OrtakDil.K(StringTable.bM(), ex.Message), StringTable.bb(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// The report tab is refreshed each time it is selected, so it reflects the latest run even
    /// though SekmeleriGoster last updated it.
    /// </summary>
    private void Sekme_SecimDegisti(object? sender, EventArgs e)
    {
        if (TabKontrol.SelectedTab == raporSayfasi)
        {
            raporSekmesi.Goster(_hesapPaketi);
        }
    }

    /// <summary>
    /// Modal read-only viewer for notes and warnings. The body passes through OrtakDil.Metin, and
    /// the button is the AcceptButton, so Enter closes the window.
    /// </summary>
    private void MetinPenceresiGoster(string s, string b)
    {
        using Form f = new Form { Text = s, StartPosition = FormStartPosition.CenterParent, Width = 760, Height = 560, MinimizeBox = false, ShowInTaskbar = false, Font = Tema.Govde(9f) };
        TextBox k = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = OrtakDil.Metin(b), BackColor = Color.White, Font = Tema.Govde(9.5f) };
        Button yB = new Button { Text = OrtakDil.C(StringTable.bm()), Dock = DockStyle.Bottom, Height = 32, DialogResult = DialogResult.OK };
        f.Controls.Add(k);
        f.Controls.Add(yB);
        f.AcceptButton = yB;
        k.SelectionStart = 0;
        f.ShowDialog(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout. The form's controls are added fill-first: WinForms docks them from the
    /// last added to the first. So the menu, toolbar and flow label stack at the top, the list
    /// panel docks left, the status label docks at the bottom, and TabKontrol fills what remains.
    /// The event handlers for menus, buttons, the list, the tabs and FormClosing are all wired
    /// here.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        anaMenu = new MenuStrip();
        dosyaMenu = new ToolStripMenuItem();
        kaydetMenu = new ToolStripMenuItem();
        farkliKaydetMenu = new ToolStripMenuItem();
        acMenu = new ToolStripMenuItem();
        ayirici1 = new ToolStripSeparator();
        disaAktarMenu = new ToolStripMenuItem();
        ayirici2 = new ToolStripSeparator();
        cikisMenu = new ToolStripMenuItem();
        aracCubugu = new FlowLayoutPanel();
        gefDosyaDugmesi = new Button();
        gefKlasorDugmesi = new Button();
        yeniSondajDugmesi = new Button();
        hesaplaDugmesi = new Button();
        raporDugmesi = new Button();
        disaAktarDugmesi = new Button();
        akisEtiketi = new Label();
        sondajPaneli = new Panel();
        sondajBaslikEtiketi = new Label();
        sondajListesi = new ListBox();
        sondajAltPaneli = new Panel();
        sondajSilDugmesi = new Button();
        sondajBilgiEtiketi = new Label();
        TabKontrol = new TabControl();
        veriSayfasi = new TabPage();
        veriSekmesi = new VeriSekmesi();
        yorumSayfasi = new TabPage();
        yorumSekmesi = new YorumSekmesi();
        sivilasmaSayfasi = new TabPage();
        sivilasmaSekmesi = new SivilasmaSekmesi();
        temelSayfasi = new TabPage();
        temelSekmesi = new TemelSekmesi();
        kabulSayfasi = new TabPage();
        kabulSekmesi = new KabulSekmesi();
        raporSayfasi = new TabPage();
        raporSekmesi = new RaporSekmesi();
        durumEtiketi = new Label();
        anaMenu.SuspendLayout();
        aracCubugu.SuspendLayout();
        sondajPaneli.SuspendLayout();
        sondajAltPaneli.SuspendLayout();
        TabKontrol.SuspendLayout();
        veriSayfasi.SuspendLayout();
        yorumSayfasi.SuspendLayout();
        sivilasmaSayfasi.SuspendLayout();
        temelSayfasi.SuspendLayout();
        kabulSayfasi.SuspendLayout();
        raporSayfasi.SuspendLayout();
        SuspendLayout();

        anaMenu.BackColor = Color.FromArgb(247, 248, 250);
        anaMenu.Font = new Font(StringTable.bN(), 9f);
        anaMenu.Items.AddRange(new ToolStripItem[] { dosyaMenu });
        anaMenu.Location = new Point(0, 0);
        anaMenu.Name = StringTable.bn();
        anaMenu.Padding = new Padding(6, 2, 0, 2);
        anaMenu.Size = new Size(1280, 24);

        dosyaMenu.DropDownItems.AddRange(new ToolStripItem[] { kaydetMenu, farkliKaydetMenu, acMenu, ayirici1, disaAktarMenu, ayirici2, cikisMenu });
        dosyaMenu.Name = StringTable.bO();
        dosyaMenu.Text = StringTable.bo();

        kaydetMenu.Name = StringTable.bP();
        kaydetMenu.ShortcutKeys = Keys.Control | Keys.S;
        kaydetMenu.Text = StringTable.bp();
        kaydetMenu.Click += KaydetTiklandi;

        farkliKaydetMenu.Name = StringTable.bQ();
        farkliKaydetMenu.Text = StringTable.bq();
        farkliKaydetMenu.Click += FarkliKaydetTiklandi;

        acMenu.Name = StringTable.bR();
        acMenu.ShortcutKeys = Keys.Control | Keys.O;
        acMenu.Text = StringTable.br();
        acMenu.Click += AcTiklandi;

        ayirici1.Name = StringTable.bS();

        disaAktarMenu.Name = StringTable.bs();
        disaAktarMenu.Text = StringTable.bT();
        disaAktarMenu.Click += DisaAktarTiklandi;

        ayirici2.Name = StringTable.bt();

        cikisMenu.Name = StringTable.bU();
        cikisMenu.Text = StringTable.bu();
        cikisMenu.Click += CikisTiklandi;

        aracCubugu.Controls.Add(gefDosyaDugmesi);
        aracCubugu.Controls.Add(gefKlasorDugmesi);
        aracCubugu.Controls.Add(yeniSondajDugmesi);
        aracCubugu.Controls.Add(hesaplaDugmesi);
        aracCubugu.Controls.Add(raporDugmesi);
        aracCubugu.Controls.Add(disaAktarDugmesi);
        aracCubugu.BackColor = Color.FromArgb(226, 236, 246);
        aracCubugu.Dock = DockStyle.Top;
        aracCubugu.Height = 42;
        aracCubugu.Name = StringTable.bV();
        aracCubugu.Padding = new Padding(8, 5, 8, 3);
        aracCubugu.WrapContents = false;

        gefDosyaDugmesi.AutoSize = true;
        gefDosyaDugmesi.BackColor = Color.FromArgb(39, 120, 181);
        gefDosyaDugmesi.FlatAppearance.BorderSize = 0;
        gefDosyaDugmesi.FlatStyle = FlatStyle.Flat;
        gefDosyaDugmesi.Font = new Font(StringTable.bv(), 9f);
        gefDosyaDugmesi.ForeColor = Color.White;
        gefDosyaDugmesi.Location = new Point(0, 0);
        gefDosyaDugmesi.Margin = new Padding(0, 0, 8, 0);
        gefDosyaDugmesi.Name = StringTable.bW();
        gefDosyaDugmesi.Text = StringTable.bw();
        gefDosyaDugmesi.UseVisualStyleBackColor = false;
        gefDosyaDugmesi.Click += GefDosyalariAcTiklandi;

        gefKlasorDugmesi.AutoSize = true;
        gefKlasorDugmesi.BackColor = Color.FromArgb(39, 120, 181);
        gefKlasorDugmesi.FlatAppearance.BorderSize = 0;
        gefKlasorDugmesi.FlatStyle = FlatStyle.Flat;
        gefKlasorDugmesi.Font = new Font(StringTable.bv(), 9f);
        gefKlasorDugmesi.ForeColor = Color.White;
        gefKlasorDugmesi.Location = new Point(0, 0);
        gefKlasorDugmesi.Margin = new Padding(0, 0, 8, 0);
        gefKlasorDugmesi.Name = StringTable.bX();
        gefKlasorDugmesi.Text = StringTable.bx();
        gefKlasorDugmesi.UseVisualStyleBackColor = false;
        gefKlasorDugmesi.Click += GefKlasoruAcTiklandi;

        yeniSondajDugmesi.AutoSize = true;
        yeniSondajDugmesi.FlatStyle = FlatStyle.Flat;
        yeniSondajDugmesi.Font = new Font(StringTable.bN(), 9f);
        yeniSondajDugmesi.Location = new Point(0, 0);
        yeniSondajDugmesi.Margin = new Padding(0, 0, 8, 0);
        yeniSondajDugmesi.Name = StringTable.bY();
        yeniSondajDugmesi.Text = StringTable.by();
        yeniSondajDugmesi.UseVisualStyleBackColor = true;
        yeniSondajDugmesi.Click += YeniSondajTiklandi;

        hesaplaDugmesi.AutoSize = true;
        hesaplaDugmesi.BackColor = Color.FromArgb(75, 176, 80);
        hesaplaDugmesi.FlatAppearance.BorderSize = 0;
        hesaplaDugmesi.FlatStyle = FlatStyle.Flat;
        hesaplaDugmesi.Font = new Font(StringTable.bv(), 9f);
        hesaplaDugmesi.ForeColor = Color.White;
        hesaplaDugmesi.Location = new Point(0, 0);
        hesaplaDugmesi.Margin = new Padding(0, 0, 8, 0);
        hesaplaDugmesi.Name = StringTable.bZ();
        hesaplaDugmesi.Text = StringTable.BJ();
        hesaplaDugmesi.UseVisualStyleBackColor = false;
        hesaplaDugmesi.Click += HesaplaTiklandi;

        raporDugmesi.AutoSize = true;
        raporDugmesi.FlatStyle = FlatStyle.Flat;
        raporDugmesi.Font = new Font(StringTable.bN(), 9f);
        raporDugmesi.Location = new Point(0, 0);
        raporDugmesi.Margin = new Padding(0, 0, 8, 0);
        raporDugmesi.Name = StringTable.bz();
        raporDugmesi.Text = StringTable.CA();
        raporDugmesi.UseVisualStyleBackColor = true;
        raporDugmesi.Click += RaporTiklandi;

        disaAktarDugmesi.AutoSize = true;
        disaAktarDugmesi.FlatStyle = FlatStyle.Flat;
        disaAktarDugmesi.Font = new Font(StringTable.bN(), 9f);
        disaAktarDugmesi.Location = new Point(0, 0);
        disaAktarDugmesi.Margin = new Padding(0, 0, 8, 0);
        disaAktarDugmesi.Name = StringTable.Ca();
        disaAktarDugmesi.Text = StringTable.CB();
        disaAktarDugmesi.UseVisualStyleBackColor = true;
        disaAktarDugmesi.Click += DisaAktarTiklandi;

        akisEtiketi.Padding = new Padding(10, 0, 0, 0);
        akisEtiketi.BackColor = Color.FromArgb(226, 236, 246);
        akisEtiketi.Dock = DockStyle.Top;
        akisEtiketi.Font = new Font(StringTable.bN(), 9f);
        akisEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        akisEtiketi.Name = StringTable.Cb();
        akisEtiketi.Height = 22;
        akisEtiketi.Text = StringTable.BH();
        akisEtiketi.TextAlign = ContentAlignment.MiddleLeft;

        sondajPaneli.Controls.Add(sondajListesi);
        sondajPaneli.Controls.Add(sondajAltPaneli);
        sondajPaneli.Controls.Add(sondajBaslikEtiketi);
        sondajPaneli.BackColor = Color.FromArgb(242, 246, 249);
        sondajPaneli.Dock = DockStyle.Left;
        sondajPaneli.Name = StringTable.CC();
        sondajPaneli.Padding = new Padding(6);
        sondajPaneli.Width = 220;

        sondajBaslikEtiketi.Dock = DockStyle.Top;
        sondajBaslikEtiketi.Font = new Font(StringTable.bv(), 9f);
        sondajBaslikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        sondajBaslikEtiketi.Name = StringTable.Cc();
        sondajBaslikEtiketi.Height = 24;
        sondajBaslikEtiketi.Text = StringTable.CD();
        sondajBaslikEtiketi.TextAlign = ContentAlignment.MiddleLeft;

        sondajListesi.BorderStyle = BorderStyle.None;
        sondajListesi.Dock = DockStyle.Fill;
        sondajListesi.Font = new Font(StringTable.bN(), 9f);
        sondajListesi.FormattingEnabled = true;
        sondajListesi.IntegralHeight = false;
        sondajListesi.ItemHeight = 20;
        sondajListesi.Name = StringTable.Cd();
        sondajListesi.SelectedIndexChanged += SondajListesi_SecimDegisti;

        sondajAltPaneli.Controls.Add(sondajBilgiEtiketi);
        sondajAltPaneli.Controls.Add(sondajSilDugmesi);
        sondajAltPaneli.BackColor = Color.FromArgb(242, 246, 249);
        sondajAltPaneli.Dock = DockStyle.Bottom;
        sondajAltPaneli.Height = 66;
        sondajAltPaneli.Name = StringTable.CE();

        sondajSilDugmesi.Dock = DockStyle.Top;
        sondajSilDugmesi.FlatStyle = FlatStyle.Flat;
        sondajSilDugmesi.Font = new Font(StringTable.bN(), 9f);
        sondajSilDugmesi.Name = StringTable.Ce();
        sondajSilDugmesi.Size = new Size(150, 28);
        sondajSilDugmesi.Text = StringTable.CF();
        sondajSilDugmesi.UseVisualStyleBackColor = true;
        sondajSilDugmesi.Click += SondajSilTiklandi;

        sondajBilgiEtiketi.Dock = DockStyle.Bottom;
        sondajBilgiEtiketi.Font = new Font(StringTable.bN(), 8.5f);
        sondajBilgiEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        sondajBilgiEtiketi.Name = StringTable.Cf();
        sondajBilgiEtiketi.Height = 34;
        sondajBilgiEtiketi.Text = StringTable.CG();

        TabKontrol.Controls.Add(veriSayfasi);
        TabKontrol.Controls.Add(yorumSayfasi);
        TabKontrol.Controls.Add(sivilasmaSayfasi);
        TabKontrol.Controls.Add(temelSayfasi);
        TabKontrol.Controls.Add(kabulSayfasi);
        TabKontrol.Controls.Add(raporSayfasi);
        TabKontrol.Dock = DockStyle.Fill;
        TabKontrol.Font = new Font(StringTable.bN(), 9f);
        TabKontrol.Name = StringTable.Cg();
        TabKontrol.SelectedIndex = 0;
        TabKontrol.SelectedIndexChanged += Sekme_SecimDegisti;

        veriSayfasi.Controls.Add(veriSekmesi);
        veriSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        veriSayfasi.Name = StringTable.CH();
        veriSayfasi.Padding = new Padding(3);
        veriSayfasi.Text = StringTable.Ch();

        veriSekmesi.Dock = DockStyle.Fill;
        veriSekmesi.Name = StringTable.CI();

        yorumSayfasi.Controls.Add(yorumSekmesi);
        yorumSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        yorumSayfasi.Name = StringTable.Ci();
        yorumSayfasi.Padding = new Padding(3);
        yorumSayfasi.Text = StringTable.CJ();

        yorumSekmesi.Dock = DockStyle.Fill;
        yorumSekmesi.Name = StringTable.Cj();

        sivilasmaSayfasi.Controls.Add(sivilasmaSekmesi);
        sivilasmaSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        sivilasmaSayfasi.Name = StringTable.CK();
        sivilasmaSayfasi.Padding = new Padding(3);
        sivilasmaSayfasi.Text = StringTable.Ck();

        sivilasmaSekmesi.Dock = DockStyle.Fill;
        sivilasmaSekmesi.Name = StringTable.CL();

        temelSayfasi.Controls.Add(temelSekmesi);
        temelSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        temelSayfasi.Name = StringTable.Cl();
        temelSayfasi.Padding = new Padding(3);
        temelSayfasi.Text = StringTable.CM();

        temelSekmesi.Dock = DockStyle.Fill;
        temelSekmesi.Name = StringTable.Cm();

        kabulSayfasi.Controls.Add(kabulSekmesi);
        kabulSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        kabulSayfasi.Name = StringTable.CN();
        kabulSayfasi.Padding = new Padding(3);
        kabulSayfasi.Text = StringTable.Cn();

        kabulSekmesi.Dock = DockStyle.Fill;
        kabulSekmesi.Name = StringTable.CO();

        raporSayfasi.Controls.Add(raporSekmesi);
        raporSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        raporSayfasi.Name = StringTable.Co();
        raporSayfasi.Padding = new Padding(3);
        raporSayfasi.Text = StringTable.CP();

        raporSekmesi.Dock = DockStyle.Fill;
        raporSekmesi.Name = StringTable.Cp();

        durumEtiketi.Padding = new Padding(8, 0, 0, 0);
        durumEtiketi.Dock = DockStyle.Bottom;
        durumEtiketi.Font = new Font(StringTable.bN(), 8.5f);
        durumEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        durumEtiketi.Name = StringTable.CQ();
        durumEtiketi.Height = 24;
        durumEtiketi.Text = StringTable.Cq();
        durumEtiketi.TextAlign = ContentAlignment.MiddleLeft;

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        ClientSize = new Size(1280, 820);
        Controls.Add(TabKontrol);
        Controls.Add(durumEtiketi);
        Controls.Add(sondajPaneli);
        Controls.Add(akisEtiketi);
        Controls.Add(aracCubugu);
        Controls.Add(anaMenu);
        Font = new Font(StringTable.bN(), 9f);
        MainMenuStrip = anaMenu;
        MinimumSize = new Size(1100, 700);
        StartPosition = FormStartPosition.CenterScreen;
        Text = StringTable.CR();
        Name = StringTable.Cr();
        FormClosing += Form_Kapaniyor;

        anaMenu.ResumeLayout(false);
        anaMenu.PerformLayout();
        aracCubugu.ResumeLayout(false);
        sondajPaneli.ResumeLayout(false);
        sondajPaneli.PerformLayout();
        sondajAltPaneli.ResumeLayout(false);
        sondajAltPaneli.PerformLayout();
        TabKontrol.ResumeLayout(false);
        veriSayfasi.ResumeLayout(false);
        yorumSayfasi.ResumeLayout(false);
        sivilasmaSayfasi.ResumeLayout(false);
        temelSayfasi.ResumeLayout(false);
        kabulSayfasi.ResumeLayout(false);
        raporSayfasi.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    public void SimgeyiAyarla(Icon? simge)
    {
        // A null icon leaves the current one unchanged, and any exception from assigning it is
        // ignored.
        if (simge == null) { return; }
        try
        {
            Icon = simge;
            ShowIcon = true;
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Outside window mode the title is fixed. In window mode it joins the project name, the
    /// selected item and the file name, using those present. The unsaved marker is appended only
    /// when at least one part exists.
    /// </summary>
    private void BaslikGuncelle()
    {
        if (!PencereKipi)
        {
            Text = OrtakDil.K(StringTable.CS(), StringTable.bc());
            return;
        }
        List<string> k_ = new List<string>();
        if (!string.IsNullOrWhiteSpace(_projeadi)) { k_.Add(_projeadi); }
        CptSondaj? sondaj = SeciliSondaj;
        if (sondaj != null) { k_.Add(sondaj.Ad); }
        if (_acik_dosyaYolu != null) { k_.Add(Path.GetFileName(_acik_dosyaYolu)); }
        Text = k_.Count == 0
            ? OrtakDil.C(StringTable.CU())
            : OrtakDil.K(StringTable.Cs(), string.Join(StringTable.CT(), k_)) + (_kaydedilmemis ? StringTable.Ct() : string.Empty);
    }

    private void Form_Kapaniyor(object? sender, FormClosingEventArgs e)
    {
        // Only a user close in window mode is intercepted. The close is cancelled and the window
        // hidden, so the model and any unsaved edits stay in memory. Other close reasons go ahead
        // normally.
        if (!PencereKipi || e.CloseReason != CloseReason.UserClosing) { return; }
        e.Cancel = true;
        if (_kaydedilmemis)
        {
            durumEtiketi.Text = OrtakDil.C(StringTable.Cu());
        }
        Hide();
    }

    /// <summary>
    /// Saves to the known path, or asks for one when no file has been opened or saved yet.
    /// </summary>
    private void KaydetTiklandi(object? h, EventArgs i) { if (_acik_dosyaYolu == null) { FarkliKaydet(); return; } DosyayaKaydet(_acik_dosyaYolu); }

    private void FarkliKaydetTiklandi(object? h, EventArgs i) { FarkliKaydet(); }

    private void CikisTiklandi(object? h, EventArgs i) { Close(); }

    /// <summary>
    /// Proposes the current file name. With no file yet, it builds one from the selected item's
    /// name with spaces turned into underscores, or a fallback when no item exists.
    /// </summary>
    private void FarkliKaydet()
    {
        using SaveFileDialog k = new SaveFileDialog { Filter = OrtakDil.C(StringTable.CV()), DefaultExt = StringTable.Cv(), AddExtension = true, OverwritePrompt = true, FileName = (_acik_dosyaYolu != null ? Path.GetFileName(_acik_dosyaYolu) : StringTable.ba() + (SeciliSondaj?.Ad.Replace(' ', '_') ?? StringTable.CW()) + StringTable.Cw()), Title = OrtakDil.C(StringTable.CX()) };
        if (k.ShowDialog(this) != DialogResult.OK) { return; }
        DosyayaKaydet(k.FileName);
    }

    private void DosyayaKaydet(string h)
    {
        try
        {
            // The path and the saved state are updated only after the write succeeds; a failed
            // write keeps the old path and the unsaved flag.
            File.WriteAllText(h, CptProjeDosyasi.MetneYaz(_projeModeli), new UTF8Encoding(false));
            _acik_dosyaYolu = h;
            _kaydedilmemis = false;
            BaslikGuncelle();
            durumEtiketi.Text = OrtakDil.K(StringTable.Cx(), h);
        }
        catch (Exception k)
        {
            durumEtiketi.Text = OrtakDil.K(StringTable.CY(), k.Message);
            MessageDialog.A(this, OrtakDil.K(StringTable.CY(), k.Message), StringTable.bp(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void AcTiklandi(object? h, EventArgs i)
    {
        using OpenFileDialog j = new OpenFileDialog { Filter = OrtakDil.C(StringTable.Cy()), CheckFileExists = true, Multiselect = false, Title = OrtakDil.C(StringTable.CZ()) };
        if (j.ShowDialog(this) != DialogResult.OK) { return; }
        // Asks before discarding a model that has any items or foundations; an empty model is
        // replaced without a question.
        if (_projeModeli.Sondajlar.Count > 0 || _projeModeli.Temeller.Count > 0)
        {
            if (MessageDialog.A(this, OrtakDil.K(StringTable.Cz(), _projeModeli.Sondajlar.Count), StringTable.CZ(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }
        }
        CptProjeModeli model;
        try
        {
            // The file is parsed into a local variable first, so a read or parse failure leaves
            // the current model and path untouched.
            model = CptProjeDosyasi.MetindenOku(File.ReadAllText(j.FileName));
        }
        catch (Exception k)
        {
            durumEtiketi.Text = OrtakDil.K(StringTable.cA(), k.Message);
            MessageDialog.A(this, OrtakDil.K(StringTable.ca(), k.Message), StringTable.CZ(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        _projeModeli = model;
        _hesapPaketi = null;
        _acik_dosyaYolu = j.FileName;
        TumunuTazele();
        // Runs after the reload, so the title is rebuilt and, in embedded mode, ModulDegisti fires
        // for the newly loaded project.
        DegisiklikOldu();
        durumEtiketi.Text = _projeModeli.HesapDamgasi != null
            ? OrtakDil.K(StringTable.cb(), j.FileName)
            : OrtakDil.K(StringTable.cB(), j.FileName);
    }

    /// <summary>
    /// Non-interactive entry point for external data. With sessiz set, no dialogs appear and
    /// failures only reach the status label. Unlike DisVeriyiAl, it never asks about locked fields
    /// and calls the two-argument Uygula.
    /// </summary>
    public void DisVeriyiUygula(CptDisVeri? v, bool sessiz)
    {
        if (v == null)
        {
            if (!sessiz)
            {
                MessageDialog.A(this, StringTable.au(), StringTable.aU(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return;
        }
        if (!string.IsNullOrWhiteSpace(v.ProjeAdi)) { _projeadi = v.ProjeAdi; }
        List<string> ay;
        try
        {
            ay = CptDisVeriUygula.Uygula(_projeModeli, v);
        }
        catch (Exception k)
        {
            durumEtiketi.Text = OrtakDil.K(StringTable.cC(), k.Message);
            if (!sessiz)
            {
                MessageDialog.A(this, OrtakDil.K(StringTable.aw(), k.Message), StringTable.aU(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return;
        }
        TumunuTazele();
        DegisiklikOldu();
        // Counts the notes that contain the HA marker string; a non-zero count selects the status
        // message that includes that number.
        int an = ay.Count(s => s.Contains(StringTable.HA()));
        durumEtiketi.Text = an > 0
            ? OrtakDil.K(StringTable.cD(), _projeModeli.AktarimOzeti, an)
            : OrtakDil.K(StringTable.cc(), _projeModeli.AktarimOzeti);
        if (!sessiz)
        {
            MetinPenceresiGoster(OrtakDil.C(StringTable.ay()), ay.Count == 0 ? OrtakDil.C(StringTable.aZ()) : string.Join(StringTable.d(), ay));
        }
    }
}
