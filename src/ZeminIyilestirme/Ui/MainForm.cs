/*
 * Runs the main editor window: a coloured header, a menu, and three tabs for the soil profile, the
 * plan and the improvement results. All three tabs are bound to the single ProjeModeli held in
 * proje. The constructor builds the controls, then sifirla creates a sample project and
 * projeyiBagla hands it to every tab. Events from the tabs come back here and end in
 * degisiklikleriIsle, which marks any stamped quick result as stale, refreshes the header and,
 * when embedded, raises ModulDegisti. Menu items open the report, the DXF, Excel and CSV exports
 * and the settings dialog. When built through GomuluOlarakOlustur, the form also pulls DisVeri and
 * DisKunye data through delegates supplied by the caller.
 */
using System.Text;
using QuadeLin.Ortak;
using ZeminIyilestirme.Cizim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Kopru;
using ZeminIyilestirme.Proje;
using ZeminIyilestirme.Rapor;
using ZeminIyilestirme.Ui.Dialoglar;
using ZeminIyilestirme.Ui.Sekmeler;
using Iksa.Ui.Controls;

namespace ZeminIyilestirme.Ui;

/// <summary>
/// The form can be used standalone through the public constructor, or embedded through
/// GomuluOlarakOlustur. Only the embedded mode sets the data providers, adds the Lot button and
/// raises ModulDegisti.
/// </summary>
public sealed class MainForm : Form
{
    /// <summary>
    /// Stays null unless gomuluOlarakAyarla has run. lotVerisiniAktar treats a null provider the
    /// same as empty data.
    /// </summary>
    private Func<DisVeri>? disVeriSaglayici;
    /// <summary>
    /// Set only by GomuluOlarakOlustur and may be null. kunyeyiTazele and KunyeSaglayiciVar both
    /// branch on it.
    /// </summary>
    private Func<DisKunye>? disKunyeSaglayici;
    /// <summary>
    /// Guards against embedding the form twice and gates ModulDegisti, so a standalone form never
    /// raises the event.
    /// </summary>
    private bool gomulu;

    private TableLayoutPanel anaDuzen = null!;
    private Panel ustPanel = null!;
    private Label baslikEtiketi = null!;
    private TabControl sekmeler = null!;
    private TabPage zeminSayfasi = null!;
    private ZeminProfiliSekmesi zeminProfiliSekmesi = null!;
    private TabPage planSayfasi = null!;
    private PlanSekmesi planSekmesi = null!;
    private TabPage iyilestirmeSayfasi = null!;
    private IyilestirmeSekmesi iyilestirmeSekmesi = null!;
    private MenuStrip anaMenu = null!;
    private ToolStripMenuItem dosyaMenusu = null!;
    private ToolStripMenuItem geriAlMenuOgesi = null!;
    private ToolStripMenuItem yineleMenuOgesi = null!;
    private ToolStripMenuItem raporMenusu = null!;
    private ToolStripMenuItem raporMenuOgesi = null!;
    private ToolStripMenuItem dxfMenuOgesi = null!;
    private ToolStripMenuItem aktarimMenusu = null!;
    private ToolStripMenuItem iyilestirmeMenuOgesi = null!;
    private ToolStripMenuItem excelMenuOgesi = null!;
    private ToolStripMenuItem csvMenuOgesi = null!;
    private ToolStripMenuItem ayarlarMenusu = null!;
    private ToolStripMenuItem ayarlarMenuOgesi = null!;
    private ToolStripSeparator ayarlarAyirici = null!;
    private ToolStripMenuItem genelAyarMenuOgesi = null!;
    private ToolStripMenuItem zeminAyarMenuOgesi = null!;
    private ToolStripMenuItem raporlamaAyarMenuOgesi = null!;
    private ToolStripMenuItem cizimAyarMenuOgesi = null!;
    private ToolStripMenuItem lisansAyarMenuOgesi = null!;
    private ToolStripMenuItem maliyetAyarMenuOgesi = null!;
    private ToolStripMenuItem yardimMenusu = null!;
    private ToolStripMenuItem bilgiMenuOgesi = null!;

    /// <summary>Gömülü durumda pencere olayları Ana Menü'ye iletilir.</summary>
    public event EventHandler? ModulDegisti;

    /// <summary>
    /// Order matters here: the constructor has already built the header label, so
    /// gomuluOlarakAyarla can place the Lot button next to it. The DisKunye provider is assigned
    /// afterwards and is optional.
    /// </summary>
    public static MainForm GomuluOlarakOlustur(
        Func<DisVeri> veriSaglayici, Func<DisKunye>? kunyeSaglayici = null)
    {
        var pencere = new MainForm();
        pencere.gomuluOlarakAyarla(veriSaglayici);
        pencere.disKunyeSaglayici = kunyeSaglayici;
        return pencere;
    }

    /// <summary>
    /// Pulls fresh DisKunye data into the project before a report or DXF is produced. A missing
    /// provider, or one that throws, leaves the project unchanged without any message. Change
    /// handling runs only when DisVeriUygula.KunyeTazele returns true.
    /// </summary>
    private void kunyeyiTazele()
    {
        if (disKunyeSaglayici is null)
        {
            return;
        }

        DisKunye kunye;
        try
        {
            kunye = disKunyeSaglayici();
        }
        catch
        {
            return;
        }

        if (DisVeriUygula.KunyeTazele(proje, kunye))
        {
            degisiklikleriIsle();
        }
    }

    /// <summary>
    /// Tells RaporFormu whether DisKunye data can be supplied from outside.
    /// </summary>
    private bool KunyeSaglayiciVar => disKunyeSaglayici is not null;

    /// <summary>
    /// A second call returns at once, so the first provider is kept and no second Lot button is
    /// added to the header.
    /// </summary>
    private void gomuluOlarakAyarla(Func<DisVeri> veriSaglayici)
    {
        if (gomulu)
        {
            return;
        }

        gomulu = true;
        disVeriSaglayici = veriSaglayici;
        lotDugmesiEkle();
    }

    /// <summary>
    /// Serialises the current project. It is the counterpart of ProjeyiMetindenOku.
    /// </summary>
    public string ProjeyiMetneYaz() => ProjeDosyasi.MetneYaz(proje);

    /// <summary>
    /// Text that ProjeDosyasi cannot read (a null result) leaves the current project in place.
    /// Otherwise the loaded model replaces proje, is rebound to every tab, and is analysed
    /// immediately when its AcilistaAnalizEt setting is on.
    /// </summary>
    public void ProjeyiMetindenOku(string metin)
    {
        ProjeModeli? okunan = ProjeDosyasi.MetindenOku(metin);
        if (okunan is null)
        {
            return;
        }

        proje = okunan;
        projeyiBagla();
        if (proje.Ayarlar.AcilistaAnalizEt)
        {
            analiziCalistir();
        }
    }

    /// <summary>
    /// Notifies the host only when embedded, so standalone use never raises the event.
    /// </summary>
    private void modulDegistiBildir()
    {
        if (gomulu)
        {
            ModulDegisti?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Relies on the header label already sitting inside ustPanel. If it has no Panel parent, no
    /// button is added. The button is docked to the right inside the same 40-pixel header strip
    /// that the label fills.
    /// </summary>
    private void lotDugmesiEkle()
    {
        if (baslikEtiketi.Parent is not Panel ust)
        {
            return;
        }

        var lot = new Button
        {
            Text = "Lot baglantısı",
            Dock = DockStyle.Right,
            Width = 300,
            FlatStyle = FlatStyle.Flat,
            BackColor = Color.FromArgb(200, 30, 30),
            ForeColor = Color.White,
            Font = new Font(Tema.Baslik(9.5f), FontStyle.Bold),
            Cursor = Cursors.Hand,
        };

        lot.FlatAppearance.BorderSize = 0;
        lot.Click += lotuBagla;
        ust.Controls.Add(lot);
    }

    /// <summary>
    /// Imports outside data in three steps, each of which can stop the flow: read the provider,
    /// reject empty data, and ask the user to confirm.
    /// </summary>
    private void lotVerisiniAktar()
    {
        DisVeri? veri;
        try
        {
            // With no provider the result is null, and the empty-data message below is shown
            // instead of an error.
            veri = disVeriSaglayici?.Invoke();
        }
        catch (Exception hata)
        {
            Mesaj.Goster(this,
                "Lottan işlenmek istenen veri okunamadı: "
                + hata.Message,
                "İşlenik veriler",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Data with no soil layers counts as not yet computed, even if SPT records are present.
        if (veri is null || veri.Tabakalar.Count == 0)
        {
            Mesaj.Goster(this,
                "Islelblik lot sahypozniverleri henuz hesaplanmamis!" +
                "\nºrn. Excel veya DXF antry Firma kikanisi" +
                "\nicin once Lot edildiün acin.",
                "İşlenik veriler",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The settlement shown is the sum of the two earlier components, for example 3.2 cm
        // immediate plus 5.1 cm consolidation gives 8.3 cm. Bearing capacity is divided by 9.807
        // to convert kPa to t/m², so 196.14 kPa is shown as 20.
        if (Mesaj.Goster(this,
                "Lot: " + veri.Kaynak +
                "\nZemin tabakaları:    " + veri.Tabakalar.Count +
                "\nSPT yoklamaları:     " + veri.SptKayitlari.Count +
                "\n\nÖnceki oturma:        " +
                (veri.OncekiAniOturmaCm + veri.OncekiKonsolidasyonOturmaCm).ToString(ZiSayi.Ondalik) +
                " cm (ani + konsolidasyon)\nÖnceki taşıma gücü:   " +
                (veri.OncekiTasimaGucuKpa / 9.807).ToString(ZiSayi.Ondalik) +
                " t/m²" +
                "\n\nBu değerler kolon iyileştirme" +
                "\nçalışmasına taşınsın mı?",
                "İşlenimli veriler",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }

        // Uygula changes proje in place and returns message lines, which are shown one per line
        // after the tabs have been rebound. degisiklikleriIsle also raises ModulDegisti, which
        // projeyiBagla does not.
        List<string> zorDokulenler = DisVeriUygula.Uygula(proje, veri);
        projeyiBagla();
        degisiklikleriIsle();
        Mesaj.Goster(this,
            string.Join(
                "\n", zorDokulenler),
            "İşlenik veri",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// The one project all tabs share. It is replaced by sifirla, ProjeyiMetindenOku and
    /// planProjesiDegisti, and every replacement is followed by rebinding at least the soil tab.
    /// </summary>
    private ProjeModeli proje = new ProjeModeli();
    /// <summary>
    /// Remembers the last quick result text together with the project it was computed for.
    /// ozgunGecikenSonucuEskit compares against it to decide whether that text has gone stale.
    /// </summary>
    private readonly ZeminIyilestirme.Proje.DamgaliSonuc<string> sonucDamgasi = new ZeminIyilestirme.Proje.DamgaliSonuc<string>();

    public MainForm()
    {
        // Must run before sifirla, because projeyiBagla calls methods on the tab controls that are
        // created here.
        bilesenleriKur();
        Tema.SekmeBelirgin(sekmeler);
        sifirla();
    }

    private void geriAlTiklandi(object? gonderen, EventArgs l) => planSekmesi.GeriAl();
    private void yineleTiklandi(object? gonderen, EventArgs l) => planSekmesi.Yinele();

    private void raporTiklandi(object? gonderen, EventArgs l) => raporFormunuAc();

    private void dxfTiklandi(object? gonderen, EventArgs l) => dxfKaydet();
    private void iyilestirmeTiklandi(object? gonderen, EventArgs l) => iyilestirmeSekmesineGec();
    private void excelTiklandi(object? gonderen, EventArgs l) => exceleAktar();
    private void csvTiklandi(object? gonderen, EventArgs l) => csvAktar();

    private void ayarlarTiklandi(object? gonderen, EventArgs l) =>
        ayarlariAc();
    private void genelAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Genel");
    private void zeminAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Zemin");
    private void raporlamaAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Raporlama");
    private void cizimAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Çizim");
    private void lisansAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Lisans");
    private void maliyetAyarTiklandi(object? gonderen, EventArgs l) => ayarlariAc("Maliyet");

    private void bilgiTiklandi(object? gonderen, EventArgs l) => bilgiGoster();

    /// <summary>
    /// Refreshes the DisKunye data first so the report opens with current values. The two image
    /// getters are passed as method groups, so the report form can request the plan and section
    /// images when it needs them. Closing the report triggers change handling only if it reports a
    /// DisKunye change.
    /// </summary>
    private void raporFormunuAc()
    {
        kunyeyiTazele();
        using var form = new RaporFormu(
            proje, planGorseli, kesitGorseli, KunyeSaglayiciVar);
        form.ShowDialog(this);
        if (form.KunyeDegisti)
        {
            degisiklikleriIsle();
        }
    }

    private void dxfKaydet()
    {
        // Without any column there is nothing to draw, so the user is told to run the calculation
        // and no dialog opens.
        if (proje.Kolonlar.Count == 0)
        {
            Mesaj.Goster(this,
                "Dışarı aktaracak henüz bir sonuç yok. " +
                "Önce Hesapla denin.",
                "DXF",
                MessageBoxButtons.OK, MessageBoxIcon.Information); return;
        }
        using SaveFileDialog dlg = new SaveFileDialog
        {
            Title = OrtakDil.Metin("DXF dosyası kaydet"),
            Filter = OrtakDil.Metin("DXF Dosyaları|*.dxf|Tüm Dosyalar|*.*"),
            FileName = YontemAdlari.Ad(proje.Yontem)
                .Replace(" – ", "-")
                + ".dxf",
        };

        // A cancelled dialog returns before the DisKunye data is refreshed, so cancelling changes
        // nothing.
        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        kunyeyiTazele();
        try
        {
            // The drawing is built from the project after the DisKunye refresh. A failure in
            // either building or writing ends up in the warning below instead of propagating.
            DxfYazici.Kaydet(dlg.FileName, PaftaUretici.Uret(proje));
            Mesaj.Goster(this,
                "DXF dosyası kaydedildi.\n\n" + dlg.FileName,
                "DXF", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Goster(this,
                    "DXF dosyası yazılamadı! " +
                    ex.Message,
                "DXF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void iyilestirmeSekmesineGec()
    {
        // Index 2 is the improvement page, because bilesenleriKur adds the pages in the order
        // soil, plan, improvement.
        sekmeler.SelectedIndex = 2;
        iyilestirmeSekmesi.Tazele();
    }

    private void exceleAktar()
    {
        // Same empty-project guard as the DXF export.
        if (proje.Kolonlar.Count == 0)
        {
            Mesaj.Goster(this,
                "Dışarı aktaracak henüz bir sonuç yok. " +
                "Önce Hesapla denin.",
                "Excel çıktı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        using SaveFileDialog dlg = new SaveFileDialog
        {
            Title = OrtakDil.Metin("Excel dosyası kaydet"),
            Filter = OrtakDil.Metin("Excel Dosyaları|*.xlsx|Tüm Dosyalar|*.*"),
            FileName = (string.IsNullOrWhiteSpace(proje.Ad)
                   ? "Lot" : proje.Ad)
                + "-sonuçlar.xlsx",
        };

        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        try
        {
            // Sheets are prepared before writing, so the success message can list the sheet names
            // that were actually produced.
            List<XlsxSayfa> sayfalar = SonucTablolari.Hazirla(proje);
            XlsxYazici.Kaydet(dlg.FileName, sayfalar);
            Mesaj.Goster(this,
                "Excel dosyası kaydedildi.\n\n" + dlg.FileName +
                "\nSayfalar: " +
                   string.Join(", ", sayfalar.Select(l => l.Ad)),
                "Excel çıktı", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Goster(this,
                    "Excel dosyası oluşturulamadı: " + ex.Message,
                   "Excel çıktı", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    // ==================== CSV ====================

    private void csvAktar()
    {
        // Writes several CSV files, not the single file the dialog names. Each one is named from
        // the chosen base name plus a suffix.
        if (proje.Kolonlar.Count == 0)
        {
            Mesaj.Goster(this,
                "Dışarı aktaracak henüz bir sonuç yok. " +
                "Önce Hesapla denin.",
                "CSV dosyalarını kaydet",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        using SaveFileDialog dlg = new SaveFileDialog
        {
            Title = OrtakDil.Metin("CSV dosyalarını kaydet"),
            Filter = OrtakDil.Metin("CSV Dosyaları|*.csv|Tüm Dosyalar|*.*"),
            FileName = (string.IsNullOrWhiteSpace(proje.Ad)
                ? "Lot" : proje.Ad) + ".csv",
        };

        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        try
        {
            // If the user picks Proje.csv, the base is Proje in the same folder, and the files
            // become Proje-kolonlar.csv, Proje-metraj-maliyet.csv and so on. The chosen file name
            // itself is never written.
            string temelYol = Path.Combine(
                Path.GetDirectoryName(dlg.FileName) ?? "",
                Path.GetFileNameWithoutExtension(dlg.FileName));
            // Passing true makes the encoding write a UTF-8 byte order mark at the start of each
            // file.
            var utf8 = new UTF8Encoding(true);
            var yazdirilan = new List<string>();

            // Every file passes its text through OrtakDil.Metin before writing and records its
            // bare file name for the final summary.
            void Yaz(string sonEk, string icerik)
            {
                string hedef = temelYol + "-" + sonEk +
                        ".csv";
                File.WriteAllText(hedef, OrtakDil.Metin(icerik), utf8);
                yazdirilan.Add(Path.GetFileName(hedef));
            }

            Yaz("kolonlar", CsvDisaAktar.Kolonlar(proje));
            Yaz("metraj-maliyet", CsvDisaAktar.MetrajVeMaliyet(proje));

            // The liquefaction file is written only when the check actually ran and produced rows.
            // The settlement file depends on that result and is therefore nested inside this
            // check.
            SivilasmaSonucu sivilasma = Sivilasma.Hesapla(proje);
            if (sivilasma.Denetlendi && sivilasma.Satirlar.Count > 0)
            {
                Yaz("sivilasma",
                    CsvDisaAktar.Sivilasma(sivilasma, proje.Zemin.UstKotM));

                var oturma = SivilasmaOturmasi.Hesapla(proje, sivilasma);
                if (oturma.Hesaplandi && oturma.Satirlar.Count > 0)
                {
                    Yaz("sliq-oturma",
                        CsvDisaAktar.SliqOturma(oturma, proje.Zemin.UstKotM));
                }
            }

            // The drain table applies only to the TasKolon method, and only when its own
            // calculation succeeded.
            if (proje.Yontem == IyilestirmeYontemi.TasKolon)
            {
                TasKolonDren.Sonuc dren = TasKolonDren.Hesapla(proje);
                if (dren.Hesaplandi)
                {
                    Yaz("boru-filtre-drenaji",
                        CsvDisaAktar.Dren(dren));
                }
            }

            Mesaj.Goster(this,
                "CSV dosyaları kaydedildi: " +
                   string.Join(" | ", yazdirilan),
                "CSV dosyalarını kaydet", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            // An exception stops the remaining files. Files already written stay on disk, but none
            // of them is listed.
            Mesaj.Goster(this,
                    "Excel çıktıları oluşturulamadı: " + ex.Message,
                   "CSV dosyalarını kaydet", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void bilgiGoster()
    {
        Mesaj.Goster(this,
                "NLPOINT lasper girişi tarafımızca" +
                " desteklenmemektedir.",
               "Tayin", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    // ==================== Ayarlar dialogi ====================

    private void ayarlariAc(string? l = null)
    {
        // l names the settings section to open first; a null value opens the default section.
        // Settings are pushed to the tabs only when the dialog closes with OK.
        using var form = new AyarlarFormu(
               proje.Ayarlar, l, proje);
        if (form.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        ayarlariAktar();
    }

    /// <summary>
    /// Refreshes everything that depends on settings: the header and host notice, all plan views, a
    /// soil-tab rebind, the improvement tab, and finally the quick result text.
    /// </summary>
    private void ayarlariAktar()
    {
        basligiGuncelle();
        modulDegistiBildir();
        planSekmesi.TazeleTumu();
        zeminProfiliSekmesi.ProjeyiBagla(proje);
        iyilestirmeSekmesi.Tazele();
        hizliIyilestirmeSonucunuYaz();
    }

    /// <summary>
    /// Lets a caller show the settings form itself and run ayarlariAktar after it closes. The form
    /// is not shown here, and whoever receives it must dispose it.
    /// </summary>
    public (Form Pencere, Action Tazele) AyarSayfasiOlustur()
        => (new AyarlarFormu(proje.Ayarlar, null, proje), ayarlariAktar);

    // ==================== Sekmelerden gelen olaylar ====================

    private void zeminProfiliDegisti(object? gonderen, EventArgs l)
    {
        // Soil edits change the plan drawing as well, so the plan tab is redrawn after the common
        // change handling.
        degisiklikleriIsle();
        planSekmesi.TazeleTumu();
    }

    private void planDegisti(object? gonderen, EventArgs l)
    {
        // Plan edits feed the improvement results, so that tab is refreshed.
        degisiklikleriIsle();
        iyilestirmeSekmesi.Tazele();
    }

    private void iyilestirmeAnalizIstendi(object? gonderen, EventArgs l) => analiziCalistir();

    /// <summary>
    /// The plan tab can hand over a different project object. proje is switched to it so the form
    /// and all tabs keep working on the same model, and the stale check then runs against the new
    /// object.
    /// </summary>
    private void planProjesiDegisti(object? gonderen, EventArgs l)
    {
        proje = planSekmesi.Durum.Proje;
        zeminProfiliSekmesi.ProjeyiBagla(proje);
        iyilestirmeSekmesi.Tazele();
        ozgunGecikenSonucuEskit();
        basligiGuncelle();
    }

    private void sihirbazUygulandi(object? gonderen, EventArgs l)
    {
        // Only the soil tab is rebound after the wizard. No other change handling runs here.
        zeminProfiliSekmesi.ProjeyiBagla(proje);
    }

    /// <summary>
    /// Same steps as analiziCalistir, except that it also switches to the improvement page first.
    /// </summary>
    private void planAnalizIstendi(object? gonderen, EventArgs l)
    {
        iyilestirmeSekmesi.Tazele();
        sekmeler.SelectedIndex = 2;
        hizliIyilestirmeSonucunuYaz();
        bekciYardimi();
    }

    private void sekmeDegisti(object? gonderen, EventArgs l)
    {
        // Only selecting the improvement page recomputes. Other pages are left alone.
        if (sekmeler.SelectedIndex != 2)
        {
            return;
        }

        iyilestirmeSekmesi.Tazele();
        hizliIyilestirmeSonucunuYaz();
    }

    /// <summary>
    /// The improvement tab must refresh first, because the quick result reads its SonSivilasma, and
    /// the findings dialogs are shown last.
    /// </summary>
    private void analiziCalistir()
    {
        iyilestirmeSekmesi.Tazele();
        hizliIyilestirmeSonucunuYaz();
        bekciYardimi();
    }

    private void bekciYardimi()
    {
        // Each finding opens its own modal dialog, one after another. If there are no findings,
        // nothing is shown.
        foreach (BekciBulgusu b in BekciNobeti.Gosterilecekler(proje))
        {
            using var form = new BekciFormu(b);
            form.ShowDialog(this);
        }
    }

    /// <summary>
    /// Builds the one-line result summary for the plan tab and reports whether the design counts as
    /// adequate.
    /// </summary>
    private void hizliIyilestirmeSonucunuYaz()
    {
        SivilasmaSonucu s = iyilestirmeSekmesi.SonSivilasma;

        // The Enjeksiyon method uses its own summary and ignores the liquefaction result entirely,
        // even when that result is missing.
        if (proje.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            EnjeksiyonOzetSonucu enjeksiyon = EnjeksiyonOzet.Kur(
                proje, false);
            hizliIyilestirmeSonucunuYaz(enjeksiyon.Metin, enjeksiyon.Uygun);
            return;
        }

        // A null or unchecked liquefaction result yields a fixed notice with the adequacy flag set
        // to false.
        if (s is null || !s.Denetlendi)
        {
            hizliIyilestirmeSonucunuYaz(
                "Elde edinilen veri girilmemis veya " +
                "is hazirligira cbase abilmek icin gerekli " +
                "olanlar eksik.", false);
            return;
        }

        // Each named Kg method shows only its own value. In the Rayamajhi case, Gr multiplied by
        // GamaR(Gr) is shown. Any other method value shows all three Kg values and names whichever
        // of the two methods governs.
        string kgAciklama = s.Yontem switch
        {
            KgYontemi.BaezMartin => "Kg=" +
                      s.KgBaez.ToString(ZiSayi.Ondalik) +
                        " (A,B katsayisiyla)",
            KgYontemi.Rayamajhi => "Kg=" +
                       s.KgRayamajhi.ToString(ZiSayi.Ondalik) +
                       " (Gr=" +
                       (s.Gr * KgYontemiAdlari.GamaR(s.Gr)).ToString(ZiSayi.Ondalik) +
                       ")",
            KgYontemi.AraDeger => "Kg=" +
                        s.Kg.ToString(ZiSayi.Ondalik) +
                        " (λ=" + s.Lambda.ToString(ZiSayi.Ondalik) + ")",
            _ => "Kg=" + s.KgBaez.ToString(ZiSayi.Ondalik) +
                   " | Kg(Rayamajhi)=" +
                   s.KgRayamajhi.ToString(ZiSayi.Ondalik) +
                   " | Kg=" + s.Kg.ToString(ZiSayi.Ondalik) +
                   " (" +
                   (s.RayamajhiBelirleyici ? "Rayamajhi belirleyici"
                       : "Baez belirleyici") +
                   ")",
        };
        string ozet =
            " Ar=" + s.Ar.ToString(ZiSayi.Ondalik) +
                   " m² | Gr=" + s.Gr.ToString(ZiSayi.Ondalik) +
                   " t/m² | γr=" +
                   KgYontemiAdlari.GamaR(s.Gr).ToString(ZiSayi.Ondalik) +
                   " | "
            + kgAciklama + " | ";
        // Three outcomes are possible. An adequate result shows the row count and required Fs.
        // Otherwise, a non-zero KalanIceride or a non-positive KalanDisarida selects the middle
        // message, for example 2 and 0, which omits the outside count. Only KalanIceride 0 with
        // KalanDisarida above 0, for example 0 and 3, reaches the last message.
        ozet += s.Yeterli
            ? "Segih sahipes: " + s.Satirlar.Count + " – " +
              (s.SptKotundan ? "Laboratuvar Deney Tutanağı"
                           : "Laboratuvar Sıktırma (SPT)") +
              "nih) Fs=" +
              s.GerekliFs.ToString(ZiSayi.Ondalik)
            : ((s.KalanIceride != 0 || s.KalanDisarida <= 0)
                ? "İlkpete içerinde kalan segiþ: " + s.KalanIceride +
                  (s.KalanDisarida > 0
                        ? ", dışarıda " + s.KalanDisarida : "") +
                  "; İlk " + s.Satirlar.Count + " – " +
                  (s.SptKotundan ? "Laboratuvar Deney Tutanağı"
                             : "Laboratuvar Sıktırma") + " – " +
                  "nih) Fs=" +
                  s.GerekliFs.ToString(ZiSayi.Ondalik) +
                  "; beseri irdelemek gerekebiliyeğinden " +
                                    "oturma/LPI görselinde denribdegliger kat" +
                                    "shipliktir." +
                  ")"
                : "Nih " + s.KalanDisarida + " – " +
                        (s.SptKotundan ? "Laboratuvar Deney Tutanağı"
                                     : "Laboratuvar Sıktırma") +
                        ", tavyın " +
                        "nih) Fs=" +
                  s.GerekliFs.ToString(ZiSayi.Ondalik) +
                  ", amaç nilmez" +
                  " - bu analiz epayet uygilirlili denilinera yeterizdir");

        string son = ozet;
        // When the project has no columns, a warning is prepended but the summary is still kept
        // after it.
        if (proje.Kolonlar.Count == 0)
        {
            son =
                    "Herhangi bir hiç kolon (djimicitacka) " +
                    "kalasacık tanımlanmamı. Solda klinkange," +
            "bir hiç kolon (djimicitacka) kalmaşacık yaratının, antu isterken" +
            "Yoksa hiç kolon (djimicitacka) kalasacık" +
            "tasarılanmamisi bahsendir. " + son;
        }

        // The flag passed on is always s.Yeterli. The no-columns prefix does not change it.
        hizliIyilestirmeSonucunuYaz(son, s.Yeterli);
    }

    /// <summary>
    /// Every quick result goes through here, so the text shown on the plan tab and the stamped text
    /// always match.
    /// </summary>
    private void hizliIyilestirmeSonucunuYaz(string ozet, bool uygun)
    {
        planSekmesi.HizliSonucuYaz(ozet, uygun);
        sonucDamgasi.Yaz(proje, ozet);
    }

    /// <summary>
    /// Does nothing unless the SonucDamgasiAcik setting is on and the stamp reports that the
    /// project has moved on. The plan tab then shows the changed items joined with "; ", and the
    /// stamp is cleared once they have been reported.
    /// </summary>
    private void ozgunGecikenSonucuEskit()
    {
        if (!proje.Ayarlar.SonucDamgasiAcik)
        {
            return;
        }

        if (!sonucDamgasi.Eskidi(proje))
        {
            return;
        }

        planSekmesi.HizliSonucuEskit(string.Join("; ", sonucDamgasi.Degisenler(proje)));
        sonucDamgasi.Temizle();
    }

    /// <summary>
    /// The common tail of most edits: mark the stale result, refresh the header, and notify the
    /// host when embedded.
    /// </summary>
    private void degisiklikleriIsle()
    {
        ozgunGecikenSonucuEskit();
        basligiGuncelle();
        modulDegistiBildir();
    }

    private void sifirla()
    {
        // A fresh project starts from VarsayilanAyarlar.YeniProjeIcin settings, not from the
        // defaults of ProjeModeli.
        proje = new ProjeModeli
        {
            Ayarlar = VarsayilanAyarlar.YeniProjeIcin(),
        };
        ornekZeminEkle(proje);
        projeyiBagla();
    }

    /// <summary>
    /// Adds three sample layers, 2 m, 8 m and 10 m thick (20 m in total). KotlariZincirle(0) runs
    /// only after all three are added, and the water level is then set to -2.
    /// </summary>
    private static void ornekZeminEkle(ProjeModeli p)
    {
        p.Zemin.Tabakalar.Add(new ZeminTabakasi
            { 
            Ad = "Yüksek kalite tabakası", 
            Sinif = ZeminSinifi.Dolgu, 
            KalinlikM = 2, 
            GamaKnM3 = 17, 
            SurtunmeAcisiDerece = 28 });

        p.Zemin.Tabakalar.Add(new ZeminTabakasi
            { 
            Ad = "Orta yakile tabakası",
            Sinif = ZeminSinifi.Kil, 
            KalinlikM = 8, 
            GamaKnM3 = 18, 
            GamaDoyguKnM3 = 20, 
            SurtunmeAcisiDerece = 30, 
            Spt = 8 });

        p.Zemin.Tabakalar.Add(new ZeminTabakasi
            {
                Ad = "Düşük killi çeşmas",
                Sinif = ZeminSinifi.Kil, 
                KalinlikM = 10, 
                GamaKnM3 = 19, 
                GamaDoyguKnM3 = 21, 
                SurtunmeAcisiDerece = 36, 
                Spt = 30 });

        p.Zemin.KotlariZincirle(0);
        p.Zemin.SuKotuM = -2;
    }

    /// <summary>
    /// Binding order matters: the improvement tab binds to the plan tab's Durum, so the plan tab
    /// must receive the project first. The stale check and the header update run last, against the
    /// newly bound project.
    /// </summary>
    private void projeyiBagla()
    {
        zeminProfiliSekmesi.ProjeyiBagla(proje);
        planSekmesi.ProjeyiBagla(proje);
        iyilestirmeSekmesi.Bagla(planSekmesi.Durum);
        ozgunGecikenSonucuEskit();
        basligiGuncelle();
    }

    private void basligiGuncelle()
    {
        // An empty project name is shown as "Lot" in both the header label and the window title.
        var ad = proje.Ad.Length > 0 ? proje.Ad : "Lot";
        baslikEtiketi.Text = ad + "  -  "
            + ZiDil.C(YontemAdlari.Ad(proje.Yontem));
        Text = "Kolon İyileştirme Modeli v2 – " + ad;
    }

    private void bilesenleriKur()
    {
        // Layout is suspended on every container while the controls are built, and resumed at the
        // end in the same sequence.
        SuspendLayout();

        anaDuzen = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 1,
            RowCount = 2,
            Location = new Point(0, 25),
            Name = "anaDuzen",
            Size = new Size(1520, 875),
            TabIndex = 0,
        };
        anaDuzen.SuspendLayout();
        // Row 0 is a fixed 46-pixel strip for the header panel, and row 1 takes all remaining
        // height for the tabs.
        anaDuzen.RowStyles.Add(new RowStyle(SizeType.Absolute, 46));
        anaDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

        ustPanel = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = Color.FromArgb(28, 86, 148),
            Location = new Point(3, 3),
            Name = "ustPanel",
            Size = new Size(1514, 40),
            TabIndex = 0,
        };
        ustPanel.SuspendLayout();
        baslikEtiketi = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleLeft,
            ForeColor = Color.White,
            Font = new Font("Segoe UI Semibold", 11f),
            Padding = new Padding(16, 0, 0, 0),
            Location = new Point(0, 0),
            Name = "baslikEtiketi",
            Size = new Size(1514, 40),
            TabIndex = 0,
        };
        ustPanel.Controls.Add(baslikEtiketi);

        sekmeler = new TabControl
        {
            Dock = DockStyle.Fill,
            Font = new Font("Segoe UI", 9.5f),
            Padding = new Point(16, 6),
            Location = new Point(3, 49),
            Name = "sekmeler",
            Size = new Size(1514, 823),
            TabIndex = 1,
        };
        sekmeler.SuspendLayout();
        // Subscribed before the pages are added. sekmeDegisti ignores every index except 2, so
        // earlier selection changes have no effect.
        sekmeler.SelectedIndexChanged += sekmeDegisti;

        zeminSayfasi = new TabPage("   Zemin Profili   ")
        {
            BackColor = Color.FromArgb(247, 248, 250),
            Padding = new Padding(2),
            Location = new Point(4, 33),
            Name = "zeminSayfasi",
            Size = new Size(1506, 804),
            TabIndex = 0,
        };
        zeminSayfasi.SuspendLayout();
        zeminProfiliSekmesi = new ZeminProfiliSekmesi
        {
            Dock = DockStyle.Fill,
            Location = new Point(2, 2),
            Name = "zeminProfiliSekmesi",
            Size = new Size(1500, 800),
            TabIndex = 0,
        };
        zeminProfiliSekmesi.ProjeDegisti += zeminProfiliDegisti;
        zeminSayfasi.Controls.Add(zeminProfiliSekmesi);

        planSayfasi = new TabPage("   Planview   ")
        {
            BackColor = Color.FromArgb(247, 248, 250),
            Padding = new Padding(2),
            Location = new Point(4, 33),
            Name = "planSayfasi",
            Size = new Size(1506, 804),
            TabIndex = 1,
        };
        planSayfasi.SuspendLayout();
        planSekmesi = new PlanSekmesi
        {
            Dock = DockStyle.Fill,
            Location = new Point(2, 2),
            Name = "planSekmesi",
            Size = new Size(1500, 800),
            TabIndex = 0,
        };
        planSekmesi.ProjeDegisti += planDegisti;
        planSekmesi.ProjeNesnesiDegisti += planProjesiDegisti;
        planSekmesi.SihirbazUygulandi += sihirbazUygulandi;
        planSekmesi.AnalizIstendi += planAnalizIstendi;
        planSayfasi.Controls.Add(planSekmesi);

        iyilestirmeSayfasi = new TabPage("   Kolon Iyilestirme   ")
        {
            BackColor = Color.FromArgb(247, 248, 250),
            Padding = new Padding(2),
            Location = new Point(4, 33),
            Name = "iyilestirmeSayfasi",
            Size = new Size(1506, 804),
            TabIndex = 2,
        };
        iyilestirmeSayfasi.SuspendLayout();
        iyilestirmeSekmesi = new IyilestirmeSekmesi
        {
            Dock = DockStyle.Fill,
            Location = new Point(2, 2),
            Name = "iyilestirmeSekmesi",
            Size = new Size(1500, 800),
            TabIndex = 0,
        };
        iyilestirmeSekmesi.AnalizIstendi += iyilestirmeAnalizIstendi;
        iyilestirmeSayfasi.Controls.Add(iyilestirmeSekmesi);

        // The order in which the pages are added fixes their indexes at 0, 1 and 2.
        // iyilestirmeSekmesineGec, planAnalizIstendi and sekmeDegisti all rely on the improvement
        // page being at index 2.
        sekmeler.Controls.Add(zeminSayfasi);
        sekmeler.Controls.Add(planSayfasi);
        sekmeler.Controls.Add(iyilestirmeSayfasi);

        // Creates anaMenu, which must exist before Controls.Add(anaMenu) and MainMenuStrip below.
        menuyuKur();

        anaDuzen.Controls.Add(ustPanel, 0, 0);
        anaDuzen.Controls.Add(sekmeler, 0, 1);

        ClientSize = new Size(1520, 900);
        MinimumSize = new Size(1180, 720);
        Text = "Kolon İyileştirme";
        StartPosition = FormStartPosition.CenterScreen;
        BackColor = Color.FromArgb(247, 248, 250);
        Font = new Font("Segoe UI", 9f);
        // Lets the form see key presses before the focused child control does.
        KeyPreview = true;
        // The Fill-docked layout is added before the Top-docked menu. Docking then gives the menu
        // its strip first and lets the layout fill the space that remains.
        Controls.Add(anaDuzen);
        Controls.Add(anaMenu);
        MainMenuStrip = anaMenu;
        Name = "MainForm";

        anaDuzen.ResumeLayout(false);
        anaDuzen.PerformLayout();
        ustPanel.ResumeLayout(false);
        ustPanel.PerformLayout();
        sekmeler.ResumeLayout(false);
        sekmeler.PerformLayout();
        zeminSayfasi.ResumeLayout(false);
        zeminSayfasi.PerformLayout();
        planSayfasi.ResumeLayout(false);
        planSayfasi.PerformLayout();
        iyilestirmeSayfasi.ResumeLayout(false);
        iyilestirmeSayfasi.PerformLayout();
        anaMenu.ResumeLayout(false);
        anaMenu.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Builds five top-level menus and wires their click handlers only after every item exists. The
    /// Ctrl+Z and Ctrl+Y shortcuts reach the plan tab's undo and redo through these items.
    /// </summary>
    private void menuyuKur()
    {
        anaMenu = new MenuStrip
        {
            Dock = DockStyle.Top,
            BackColor = Color.White,
            Font = new Font("Segoe UI", 9.5f),
            Location = new Point(0, 0),
            Name = "anaMenu",
            Size = new Size(1520, 25),
            TabIndex = 1,
        };
        anaMenu.SuspendLayout();

        dosyaMenusu = new ToolStripMenuItem("Dosya") { Name = "dosyaMenusu" };
        geriAlMenuOgesi = new ToolStripMenuItem("Geri al")
        {
            Name = "geriAlMenuOgesi",
            ShortcutKeys = Keys.Control | Keys.Z,
        };
        yineleMenuOgesi = new ToolStripMenuItem("Yinele")
        {
            Name = "yineleMenuOgesi",
            ShortcutKeys = Keys.Control | Keys.Y,
        };
        dosyaMenusu.DropDownItems.AddRange(new ToolStripItem[] { geriAlMenuOgesi, yineleMenuOgesi });

        raporMenusu = new ToolStripMenuItem("Rapor") { Name = "raporMenusu" };
        raporMenuOgesi = new ToolStripMenuItem("Rapor (kapak + sonuçlar)") { Name = "raporMenuOgesi" };
        dxfMenuOgesi = new ToolStripMenuItem("DXF pafta kaydet") { Name = "dxfMenuOgesi" };
        raporMenusu.DropDownItems.AddRange(new ToolStripItem[] { raporMenuOgesi, dxfMenuOgesi });

        aktarimMenusu = new ToolStripMenuItem("Çıktı") { Name = "aktarimMenusu" };
        iyilestirmeMenuOgesi = new ToolStripMenuItem("Kolon iyileştirme") { Name = "iyilestirmeMenuOgesi" };
        excelMenuOgesi = new ToolStripMenuItem("Excel aktar") { Name = "excelMenuOgesi" };
        csvMenuOgesi = new ToolStripMenuItem("CSV aktar") { Name = "csvMenuOgesi" };
        aktarimMenusu.DropDownItems.AddRange(new ToolStripItem[] { iyilestirmeMenuOgesi, excelMenuOgesi, csvMenuOgesi });

        ayarlarMenusu = new ToolStripMenuItem("Ayarlar") { Name = "ayarlarMenusu" };
        ayarlarMenuOgesi = new ToolStripMenuItem("Ayarları aç") { Name = "ayarlarMenuOgesi" };
        ayarlarAyirici = new ToolStripSeparator { Name = "ayarlarAyirici" };
        genelAyarMenuOgesi = new ToolStripMenuItem("Genel") { Name = "genelAyarMenuOgesi" };
        zeminAyarMenuOgesi = new ToolStripMenuItem("Zemin") { Name = "zeminAyarMenuOgesi" };
        raporlamaAyarMenuOgesi = new ToolStripMenuItem("Raporlama") { Name = "raporlamaAyarMenuOgesi" };
        cizimAyarMenuOgesi = new ToolStripMenuItem("Çizim") { Name = "cizimAyarMenuOgesi" };
        lisansAyarMenuOgesi = new ToolStripMenuItem("Lisans") { Name = "lisansAyarMenuOgesi" };
        maliyetAyarMenuOgesi = new ToolStripMenuItem("Maliyet") { Name = "maliyetAyarMenuOgesi" };
        // The separator splits the item that opens the whole dialog from the items that open a
        // named section, each passing its own section name to ayarlariAc.
        ayarlarMenusu.DropDownItems.AddRange(new ToolStripItem[]
        {
                   ayarlarMenuOgesi,
                   ayarlarAyirici,
                   genelAyarMenuOgesi,
                   zeminAyarMenuOgesi,
                   raporlamaAyarMenuOgesi,
                   cizimAyarMenuOgesi,
                   lisansAyarMenuOgesi,
                   maliyetAyarMenuOgesi,
        });

        yardimMenusu = new ToolStripMenuItem("Yardım") { Name = "yardimMenusu" };
        bilgiMenuOgesi = new ToolStripMenuItem("Bilgi") { Name = "bilgiMenuOgesi" };
        yardimMenusu.DropDownItems.AddRange(new ToolStripItem[] { bilgiMenuOgesi });

        anaMenu.Items.AddRange(new ToolStripItem[] { dosyaMenusu, raporMenusu, aktarimMenusu, ayarlarMenusu, yardimMenusu });

        geriAlMenuOgesi.Click += geriAlTiklandi;
        yineleMenuOgesi.Click += yineleTiklandi;
        raporMenuOgesi.Click += raporTiklandi;
        dxfMenuOgesi.Click += dxfTiklandi;
        iyilestirmeMenuOgesi.Click += iyilestirmeTiklandi;
        excelMenuOgesi.Click += excelTiklandi;
        csvMenuOgesi.Click += csvTiklandi;
        ayarlarMenuOgesi.Click += ayarlarTiklandi;
        genelAyarMenuOgesi.Click += genelAyarTiklandi;
        zeminAyarMenuOgesi.Click += zeminAyarTiklandi;
        raporlamaAyarMenuOgesi.Click += raporlamaAyarTiklandi;
        cizimAyarMenuOgesi.Click += cizimAyarTiklandi;
        lisansAyarMenuOgesi.Click += lisansAyarTiklandi;
        maliyetAyarMenuOgesi.Click += maliyetAyarTiklandi;
        bilgiMenuOgesi.Click += bilgiTiklandi;
    }

    private void lotuBagla(object? l, EventArgs m) => lotVerisiniAktar();

    /// <summary>
    /// Returns the plan tab's PNG bytes or null. It is passed to RaporFormu as a getter rather than
    /// called here.
    /// </summary>
    private byte[]? planGorseli() => planSekmesi.PlanGorseliPng();

    /// <summary>
    /// Same as planGorseli, but for the section image.
    /// </summary>
    private byte[]? kesitGorseli() => planSekmesi.KesitGorseliPng();
}
