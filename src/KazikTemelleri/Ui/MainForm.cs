/*
 * Hosts the pile-foundation workflow in one window. Six tab controls all bind to a single shared
 * KazikPlanDurumu, and their change events come back here so that AltKabugu re-evaluates the
 * seven-step flow bar and refreshes every tab. The scenario, wizard and import actions take a
 * snapshot of that state before changing the project, then publish the model change. The Output
 * menu drives the DXF sheet, design-envelope DXF and Word report writers, and CokluCalistir chains
 * the solvers and all three writers into one chosen folder, collecting a tick, warning or error
 * line for each stage. When created through GomuluOlarakOlustur, the form also raises ModulDegisti
 * on project changes and offers a button that imports force and soil data from an external
 * provider.
 */
using KazikTemelleri.Hesap;
using KazikTemelleri.Cizim;
using KazikTemelleri.Kopru;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;
using KazikTemelleri.Ui.Sekmeler;
using QuadeLin.Ortak;
using XlsxYazici = ZeminIyilestirme.Rapor.XlsxYazici;

namespace KazikTemelleri.Ui;

/// <summary>
/// Kazık temelleri uygulama kök penceresi: plan, yükler, radye, analiz, görseller
/// ve betonarme sekmeleri, iş akışı çubuğu ve çıktı menüleri.
/// </summary>
public sealed class MainForm : Form
{
    /// <summary>
    /// Raised only in embedded mode (see ModulDegistiYayinla), whenever the plan tab reports a
    /// project change or the shared state replaces its project object.
    /// </summary>
    public event EventHandler? ModulDegisti;

    /// <summary>
    /// Builds a normal form, then switches it into embedded mode. The constructor must run first
    /// because binding subscribes to controls that are created in InitializeComponent.
    /// </summary>
    public static MainForm GomuluOlarakOlustur(Func<KazikDisVeri?> veriSaglayici)
    {
        var f = new MainForm();
        f.GomuluyuBagla(veriSaglayici);
        return f;
    }

    /// <summary>
    /// Supplies external force and soil data for the import button. It stays null outside embedded
    /// mode, in which case an import sees no data and shows the empty message.
    /// </summary>
    private Func<KazikDisVeri?>? disVeriSaglayici;
    /// <summary>
    /// Set once by GomuluyuBagla. It guards against double subscription and gates ModulDegisti.
    /// </summary>
    private bool gomulu;
    /// <summary>
    /// Number of workflow steps. It sizes adimEtiketleri and bounds the loop in AltKabugu, so
    /// AkisRehberi.Degerlendir must return at least this many entries.
    /// </summary>
    private const int AdimSayisi = 7;

    /// <summary>
    /// True while AltKabugu sets the scenario box from the project, so the resulting
    /// SelectedIndexChanged neither takes an undo snapshot nor writes the value back.
    /// </summary>
    private bool senaryoYukleniyor;
    /// <summary>
    /// The single project state shared by every tab; undo snapshots, solver results and notes all
    /// live here.
    /// </summary>
    private readonly KazikPlanDurumu durum = new();
    private TabControl sekmeler = null!;
    private TabPage planSayfasi = null!;
    private KazikPlanSekmesi planSekmesi = null!;
    private TabPage yuklerSayfasi = null!;
    private YuklerSekmesi yuklerSekmesi = null!;
    private TabPage radyeSayfasi = null!;
    private RadyeSekmesi radyeSekmesi = null!;
    private TabPage analizSayfasi = null!;
    private AnalizVeYaylar analizSekmesi = null!;
    private TabPage gorsellerSayfasi = null!;
    private GorsellerSekmesi gorsellerSekmesi = null!;
    private TabPage betonarmeSayfasi = null!;
    private BetonarmeSekmesi betonarmeSekmesi = null!;
    private Label durumEtiketi = null!;
    private Label simdiNeEtiketi = null!;
    private FlowLayoutPanel akisCubugu = null!;
    private Button sihirbazDugmesi = null!;
    private Label senaryoEtiketi = null!;
    private ComboBox senaryoKutusu = null!;

    private Label akisEtiketi = null!;
    private Label adim1Etiketi = null!;
    private Label ayrac1Etiketi = null!;
    private Label adim2Etiketi = null!;
    private Label ayrac2Etiketi = null!;
    private Label adim3Etiketi = null!;
    private Label ayrac3Etiketi = null!;
    private Label adim4Etiketi = null!;
    private Label ayrac4Etiketi = null!;
    private Label adim5Etiketi = null!;
    private Label ayrac5Etiketi = null!;
    private Label adim6Etiketi = null!;
    private Label ayrac6Etiketi = null!;
    private Label adim7Etiketi = null!;
    /// <summary>
    /// Step labels in step order, filled by KabuguKur so that AltKabugu can address them by index 0
    /// to 6.
    /// </summary>
    private readonly Label[] adimEtiketleri = new Label[AdimSayisi];
    private MenuStrip menu = null!;
    private ToolStripMenuItem dosyaMenusu = null!;
    private ToolStripMenuItem duzenMenusu = null!;
    private ToolStripMenuItem geriAlMenusu = null!;
    private ToolStripMenuItem yineleMenusu = null!;
    private ToolStripMenuItem ciktiMenusu = null!;
    private ToolStripMenuItem paftaDxfMenusu = null!;
    private ToolStripMenuItem tasarimDxfMenusu = null!;
    private ToolStripMenuItem raporMenusu = null!;
    private ToolStripMenuItem ayarlarMenusu = null!;
    private ToolStripMenuItem sihirbazMenusu = null!;
    private ToolStripMenuItem topluCiktiMenusu = null!;

    private void GomuluyuBagla(Func<KazikDisVeri?> veriSaglayici)
    {
        // A second call returns early, so handlers are not attached twice and a second portal
        // button is not added.
        if (gomulu) return;
        gomulu = true;
        disVeriSaglayici = veriSaglayici;
        planSekmesi.ProjeDegisti += ProjeDegistiGomulu;
        durum.ProjeNesnesiDegisti += ModulDegistiYayinla;
        PortalDugmesiniEkle();
    }

    /// <summary>
    /// Text round trip of the project; ProjeyiMetindenOku loads what this returns back into the
    /// same shared state.
    /// </summary>
    public string ProjeyiMetneYaz() => durum.MetneYaz();

    public void ProjeyiMetindenOku(string metin) => durum.MetindenYukle(metin);

    private void ModulDegistiYayinla()
    {
        if (gomulu) ModulDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Appended after the last step label, so it sits at the right end of the flow bar; its
    /// 24-pixel left margin separates it from step 7.
    /// </summary>
    private void PortalDugmesiniEkle()
    {
        var dugme = new Button
        {
            Text = UiMetin.KuvvetAktarDugmesi,
            AutoSize = true,
            FlatStyle = FlatStyle.Flat,
            BackColor = Color.FromArgb(200, 30, 30),
            ForeColor = Color.White,
            Font = new Font(Tema.Baslik(9f), FontStyle.Bold),
            Cursor = Cursors.Hand,
            Margin = new Padding(24, 0, 0, 0)
        };
        dugme.FlatAppearance.BorderSize = 0;
        dugme.Click += KuvvetAktarTiklandi;
        akisCubugu.Controls.Add(dugme);
    }

    /// <summary>
    /// Order matters here. Controls exist only after InitializeComponent, the module's default
    /// settings are applied before any tab binds and reads them, and the shell is set up before the
    /// first AltKabugu call indexes adimEtiketleri.
    /// </summary>
    public MainForm()
    {
        InitializeComponent();

        OrtakVarsayilanAyar.Uygula("kazik-temelleri", durum.Proje.Ayarlar);

        analizSekmesi.Bagla(durum);
        radyeSekmesi.Bagla(durum);
        yuklerSekmesi.Bagla(durum);
        gorsellerSekmesi.Bagla(durum);
        betonarmeSekmesi.Bagla(durum);
        // Solver events refresh the flow bar and the dependent tabs; for example, a raft solve
        // refreshes the visuals, the shell and the loads tab.
        betonarmeSekmesi.DonatiDegisti += DonatilariYeniden;
        analizSekmesi.AnalizKostu += AltKabugu;
        gorsellerSekmesi.CokluCozuldu += AltKabugu;
        yuklerSekmesi.YuklerDegisti += AltKabugu;
        yuklerSekmesi.YuklerDegisti += gorsellerSekmesi.Tazele;
        radyeSekmesi.RadyeCozuldu += gorsellerSekmesi.Tazele;
        radyeSekmesi.RadyeCozuldu += AltKabugu;
        radyeSekmesi.RadyeCozuldu += yuklerSekmesi.Tazele;
        planSekmesi.ProjeyiBagla(durum);

        KabuguKur();
        // A replaced project object or edited soil reloads every on-screen input from the model.
        durum.ProjeNesnesiDegisti += DonatilariYeniden;
        planSekmesi.Zemin.Degisti += DonatilariYeniden;

        planSekmesi.ProjeDegisti += GirdiDegisti;
        planSekmesi.DurumMetni += DurumEtiketiniAyarla;
        AltKabugu();
    }

    private void KabuguKur()
    {
        // The index is set before the handler is attached, so this initial selection neither
        // snapshots nor changes the project.
        senaryoKutusu.SelectedIndex = 0;
        senaryoKutusu.SelectedIndexChanged += SenaryoSecildi;
        adimEtiketleri[0] = adim1Etiketi;
        adimEtiketleri[1] = adim2Etiketi;
        adimEtiketleri[2] = adim3Etiketi;
        adimEtiketleri[3] = adim4Etiketi;
        adimEtiketleri[4] = adim5Etiketi;
        adimEtiketleri[5] = adim6Etiketi;
        adimEtiketleri[6] = adim7Etiketi;
    }

    private void SenaryoSecildi(object? sender, EventArgs e)
    {
        if (senaryoYukleniyor) return;
        // The snapshot comes first so that the scenario change can be undone.
        durum.AnlikGoruntuAl();
        // SelectedIndex is -1 when nothing is selected, and Math.Max maps that to scenario 0. The
        // index is cast directly, so the box items must stay in enum order.
        durum.Proje.Senaryo = (KazikSenaryo)Math.Max(0, senaryoKutusu.SelectedIndex);
        AltKabugu();
    }

    private void AdimaGt(object? sender, EventArgs e) => AdimaGit(1);
    private void YukeGt(object? sender, EventArgs e) => AdimaGit(2);
    private void RadyeyeGt(object? sender, EventArgs e) => AdimaGit(3);
    private void HesabaGt(object? sender, EventArgs e) => AdimaGit(4);
    private void ZarfaGt(object? sender, EventArgs e) => AdimaGit(5);
    private void RaporaGt(object? sender, EventArgs e) => AdimaGit(6);
    private void AktarGt(object? sender, EventArgs e) => AdimaGit(7);

    /// <summary>
    /// Steps 1 to 3 keep the plan tab (index 0) and switch its inner page 0 to 2. Steps 4, 5 and 6
    /// select tabs 1, 2 and 3, which InitializeComponent fills as loads, raft and analysis.
    /// </summary>
    private void AdimaGit(int adim)
    {
        switch (adim)
        {
            case 1:
                sekmeler.SelectedIndex = 0;
                planSekmesi.SayfayaGit(0);
                break;
            case 2:
                sekmeler.SelectedIndex = 0;
                planSekmesi.SayfayaGit(1);
                break;
            case 3:
                sekmeler.SelectedIndex = 0;
                planSekmesi.SayfayaGit(2);
                break;
            case 4:
                sekmeler.SelectedIndex = 1;
                break;
            case 5:
                sekmeler.SelectedIndex = 2;
                break;
            case 6:
                sekmeler.SelectedIndex = 3;
                break;
        }
    }

    /// <summary>
    /// Re-syncs the shell with the project in this order: scenario box, step labels, the "what now"
    /// hint, then every tab's Tazele.
    /// </summary>
    private void AltKabugu()
    {
        senaryoYukleniyor = true;
        var senaryoNo = (int)durum.Proje.Senaryo;
        // An out-of-range scenario value leaves the box unchanged instead of throwing.
        if (senaryoNo >= 0 && senaryoNo < senaryoKutusu.Items.Count) senaryoKutusu.SelectedIndex = senaryoNo;
        senaryoYukleniyor = false;
        var adimlar = AkisRehberi.Degerlendir(durum.Proje, durum.RadyeCozuldu, durum.AnalizKostu, durum.CokluCozuldu);
        for (var i = 0; i < AdimSayisi; i++)
        {
            var adim = adimlar[i];
            var etiket = adimEtiketleri[i];
            var baslik = OrtakDil.Metin(adim.Ad);
            etiket.Text = adim.Tamam ? $"✓ {adim.No}. {baslik}" : $"{adim.No}. {baslik}";
            var sonrakiCozum = AkisRehberi.Siradaki(durum.Proje);
            var sonrakiHesap = AkisRehberi.SiradakiHesap(durum.Proje, durum.RadyeCozuldu, durum.AnalizKostu, durum.CokluCozuldu);
            // The highlighted next step is the next solution step if one exists; only when none
            // remains does the next calculation step take over. For example, if Siradaki returns
            // step 2, only label 2 is marked, whatever SiradakiHesap says.
            var sonraki = sonrakiCozum is not null ? sonrakiCozum.No == adim.No : sonrakiHesap is not null && sonrakiHesap.No == adim.No;
            // Colour priority is done, then next, then reachable, then faded.
            etiket.ForeColor = adim.Tamam ? Tema.Basari : sonraki ? Tema.Vurgu : adim.Erisilebilir ? Tema.Metin : Tema.SolukMetin;
            // Only an unfinished next step gets the surface background; all other steps use the
            // light accent.
            etiket.BackColor = sonraki && !adim.Tamam ? Tema.Yuzey : Tema.VurguAcik;
        }
        simdiNeEtiketi.Text = AkisRehberi.SimdiNe(durum.Proje, durum.RadyeCozuldu, durum.AnalizKostu, durum.CokluCozuldu);
        analizSekmesi.Tazele();
        radyeSekmesi.Tazele();
        yuklerSekmesi.Tazele();
        gorsellerSekmesi.Tazele();
        betonarmeSekmesi.Tazele();
    }

    private void GeriAlMenu(object? sender, EventArgs e) => durum.GeriAl();

    private void YinelemeMenu(object? sender, EventArgs e) => durum.Yinele();

    private void DxfMenu(object? sender, EventArgs e) => DxfSihirbaz();

    private void SihirbazCalistir(object? sender, EventArgs e) => Sihirbaz();

    /// <summary>
    /// Runs the design wizard; cancelling or choosing nothing leaves the project untouched. On OK
    /// the snapshot comes before Uygula, so the whole wizard result undoes in one step. The wizard
    /// summary replaces the previous notes before listeners are notified.
    /// </summary>
    private void Sihirbaz()
    {
        using var pencere = new KazikTasarimSihirbaziPenceresi(durum.Proje);
        if (pencere.ShowDialog(this) != DialogResult.OK || pencere.Secilen is null) return;
        durum.AnlikGoruntuAl();
        var ozet = KazikTasarimSihirbazi.Uygula(durum.Proje, pencere.Secilen!, pencere.Girdi);
        durum.KullanilabilirAlaniTazele();
        durum.SonNotlar.Clear();
        durum.SonNotlar.AddRange(ozet);
        durum.ModelDegisikliginiYayinla();
        // Shows plan inner page 2, the same target as step 3, before asking whether to run the
        // batch solve.
        sekmeler.SelectedIndex = 0;
        planSekmesi.SayfayaGit(2);
        if (Mesaj.Goster(this, string.Join(Environment.NewLine, ozet) + Environment.NewLine + Environment.NewLine +
            OrtakDil.Metin("Bu taslak verilerle kuvvet çözümü çalıştırılsın mı? Evet, Hayır ile sadece Yükler sekmesini açar."), OrtakDil.Metin("Kazık pafta taslağı"),
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            CokluCalistir();
    }

    private void CokluCalistirMenu(object? sender, EventArgs e) => CokluCalistir();

    /// <summary>
    /// Batch pipeline: runs the solvers in dependency order, then writes the report, the sheet DXF
    /// and, when available, the design DXF into one folder, and finally shows one summary.
    /// </summary>
    private void CokluCalistir()
    {
        // With no piles there is nothing to solve, so it stops before asking for a folder.
        if (durum.Proje.Kaziklar.Count == 0)
        {
            Mesaj.Goster(this, UiMetin.CokluCozumGereksizNokta, UiMetin.CokluCozumDurumAd, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        using var klasor = new FolderBrowserDialog
        {
            Description = OrtakDil.Metin(UiMetin.CokluCozumKlasor),
            UseDescriptionForTitle = true
        };
        if (klasor.ShowDialog(this) != DialogResult.OK) return;

        var sonuclar = new List<string>();
        var p = durum.Proje;

        // Runs one stage. It shows the stage title in the status bar (Refresh paints it at once
        // while the UI thread is busy), runs the action, and records a tick if the success check
        // holds, a warning prefix if it does not, or the exception message. An exception never
        // stops later stages.
        void Calistir(string baslik, Action eylem, Func<bool> basarili)
        {
            durumEtiketi.Text = OrtakDil.K(UiMetin.CokluCozumAdimDurum, baslik);
            durumEtiketi.Refresh();
            try
            {
                eylem();
                sonuclar.Add((basarili() ? "✓ " : UiMetin.CokluCozumUyari) + baslik);
            }
            catch (Exception ex)
            {
                sonuclar.Add(UiMetin.CokluCozumHata + baslik + UiMetin.AciklamaAyraci + ex.Message);
            }
        }

        // Mode B skips load distribution and instead runs the raft envelope after the raft solve.
        // Each stage selects its tab first, so its control is visible while it runs.
        if (!p.KipB)
            Calistir(OrtakDil.Metin(UiMetin.CokluCozumBaglantiBaslik), () =>
            {
                sekmeler.SelectedIndex = 1;
                yuklerSekmesi.DagitKos();
            }, () => durum.SonYukZarfi is { Hesaplandi: true });

        Calistir(OrtakDil.Metin(UiMetin.CokluCozumRadyeBaslik), () =>
        {
            sekmeler.SelectedIndex = 2;
            radyeSekmesi.CozKos();
        }, () => durum.SonRadye is { Hesaplandi: true });

        if (p.KipB) Calistir(OrtakDil.Metin(UiMetin.RadyeZarfBaslik), radyeSekmesi.ZarfKos, () => durum.SonRadyeZarfi is { Hesaplandi: true });

        Calistir(OrtakDil.Metin(UiMetin.CokluCozumUygunlukBaslik), () =>
        {
            sekmeler.SelectedIndex = 3;
            analizSekmesi.AnalizKos();
        }, () => durum.AnalizKostu);

        // Reloads inputs and refreshes the tabs after the solvers and before anything is written.
        DonatilariYeniden();

        // The file base name is the project name, or the module default when the name is empty,
        // with each invalid file-name character replaced by '_'. For example, 'Blok A/B' becomes
        // 'Blok A_B'.
        var baslangic = string.Concat((p.Ad.Length > 0 ? p.Ad : "kazik-temelleri").Select(ch => Path.GetInvalidFileNameChars().Contains(ch) ? '_' : ch));
        var rapor = Path.Combine(klasor.SelectedPath, baslangic + UiMetin.CokluCozumRaporUzanti);
        var dxf = Path.Combine(klasor.SelectedPath, baslangic + UiMetin.PaftaDxfUzanti);
        var tasarimDxf = Path.Combine(klasor.SelectedPath, baslangic + UiMetin.TasarimDxfUzanti);
        var raporYazildi = false;
        var dxfYazildi = false;
        var tasarimDxfYazildi = false;

        // The report stage still shows the identity and pre-check dialogs; only the save dialog is
        // skipped because a path is given. Success is the writer's return value, captured into the
        // local.
        Calistir(OrtakDil.Metin(UiMetin.CokluCozumRaporBaslik), () => raporYazildi = RaporSihirbaz(rapor), () => raporYazildi);
        // Passing true draws the no-rebar detail sheet without asking.
        Calistir(OrtakDil.Metin(UiMetin.CokluCozumPaftaBaslik), () => dxfYazildi = DxfSihirbaz(dxf, true), () => dxfYazildi);
        // The design DXF stage is added only when a design envelope exists, so it does not show up
        // as a failure otherwise.
        if (durum.SonTasarimZarfi is { Hesaplandi: true })
            Calistir(OrtakDil.Metin(UiMetin.CokluCozumTasarimBaslik), () => tasarimDxfYazildi = TasarimDxfSihirbaz(tasarimDxf), () => tasarimDxfYazildi);

        AltKabugu();
        Mesaj.Goster(this, OrtakDil.K(UiMetin.CokluCozumBittiMetin, klasor.SelectedPath) +
            Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, sonuclar) +
            Environment.NewLine + Environment.NewLine + OrtakDil.Metin(UiMetin.CokluCozumDetayNot), OrtakDil.Metin(UiMetin.CokluCozumBittiAd), MessageBoxButtons.OK,
            MessageBoxIcon.Information);
    }

    private void TasarimDxfMenu(object? sender, EventArgs e) => TasarimDxfSihirbaz();

    private void RaporMenu(object? sender, EventArgs e) => RaporSihirbaz();

    private void AyarlarMenu(object? sender, EventArgs e)
    {
        using var pencere = new AyarlarPenceresi(durum);
        pencere.ShowDialog(this);
    }

    public (Form, Action) AyarSayfasiOlustur() => (new AyarlarPenceresi(durum), () => { });

    public bool VarsayilanAyarlariKaydet() => OrtakVarsayilanAyar.Kaydet("kazik-temelleri", durum.Proje.Ayarlar);

    /// <summary>
    /// Pulls data from the external provider. A thrown exception is reported as a warning, and a
    /// null result or one with no layers is treated as empty. The user confirms a summary before
    /// anything changes.
    /// </summary>
    private void KuvvetVerisiniAktar()
    {
        KazikDisVeri? veri;
        try
        {
            veri = disVeriSaglayici?.Invoke();
        }
        catch (Exception ex)
        {
            Mesaj.Goster(this, UiMetin.DisVeriOkumaHata + ex.Message, UiMetin.DisVeriDurumAd,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (veri is null || veri.Tabakalar.Count == 0)
        {
            Mesaj.Goster(this, UiMetin.DisVeriBos, UiMetin.DisVeriDurumAd,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Adds the separate-envelope count only when the source carries envelope records.
        var zarf = veri.ZarfKayitlari.Count > 0 ? $"{veri.ZarfKayitlari.Count} noktada ayrı zarf)" : string.Empty;
        var ozet =
            UiMetin.DisVeriKaynak + veri.Kaynak + UiMetin.DisVeriAyrac + veri.Tabakalar.Count + UiMetin.SivilasmaNoktalari + veri.SivilasmaNoktalari.Count + ")" + Environment.NewLine +
            UiMetin.KonsolidasyonOturma + veri.KonsolidasyonOturmaCm.ToString("F2") + " cm" + zarf + UiMetin.DisVeriAyrac +
            Environment.NewLine + Environment.NewLine +
            UiMetin.DevamUygula;
        if (Mesaj.Goster(this, ozet, UiMetin.DisVeriOnayAd, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
            != DialogResult.Yes) return;

        // The snapshot comes before Uygula so the import undoes as one step; the returned notes
        // are shown with the data afterwards.
        durum.AnlikGoruntuAl();
        var notlar = KazikDisVeriUygula.Uygula(durum.Proje, veri);
        durum.ModelDegisikliginiYayinla();

        // Disposed in finally, so the dialog is released even if ShowDialog throws.
        var analizPenceresi = new AktarilanVerilerPenceresi(veri, notlar);
        try
        {
            analizPenceresi.ShowDialog(this);
        }
        finally
        {
            analizPenceresi.Dispose();
        }
    }

    /// <summary>
    /// Full refresh after a reinforcement or model change. It reloads soil and plan inputs from the
    /// model, refreshes each tab, then updates the status summary and the flow bar; AltKabugu also
    /// refreshes the reinforcement tab.
    /// </summary>
    private void DonatilariYeniden()
    {
        planSekmesi.Zemin.EkranaYukle();
        planSekmesi.EkranaYukle();
        planSekmesi.Tazele();
        yuklerSekmesi.Tazele();
        radyeSekmesi.Tazele();
        analizSekmesi.Tazele();
        gorsellerSekmesi.Tazele();
        OzetiYenile();
        AltKabugu();
    }

    private void OzetiYenile()
    {
        // Shows the first note, such as the first line of a wizard summary, or the default text
        // when there are no notes.
        durumEtiketi.Text = durum.SonNotlar.Count > 0 ? durum.SonNotlar[0] : UiMetin.MenuGercekModelInceleme;
    }

    /// <summary>
    /// Builds the workbook sheets from the current state and writes them through DosyaYazimi. A
    /// failed write becomes an IOException that carries the writer's message. Returns the sheet
    /// count and the total chart count over all sheets.
    /// </summary>
    private (int Sayfa, int Grafik) XlsxSihirbaz(string yol, MetrajSonucu? metraj = null)
    {
        var tabakalar = KazikExcelAktarimi.Kur(durum, metraj);
        var (yazildi, hata) = DosyaYazimi.Yaz(yol, () => XlsxYazici.Kaydet(yol, tabakalar));
        if (!yazildi) throw new IOException(hata);
        return (tabakalar.Count, tabakalar.Sum(t => t.Grafikler.Count));
    }

    private void DxfSihirbaz()
    {
        DxfSihirbaz(null, null);
    }

    /// <summary>
    /// Writes the sheet DXF. From the menu, yol and detayCizilsin are both null and dialogs are
    /// shown; the batch run sets both. Returns true only when the main sheet is written.
    /// </summary>
    private bool DxfSihirbaz(string? yol, bool? detayCizilsin)
    {
        // On-screen reinforcement is written to the model first when needed, so the sheet reflects
        // it.
        if (betonarmeSekmesi.EkranDonatisiniGerekirseYaz())
            durumEtiketi.Text = UiMetin.DonatiEkrandanYazildi;

        var p = durum.Proje;
        var detayCiz = false;
        // With piles but no reinforcement, the detail-sheet choice comes from the caller if given,
        // otherwise from a Yes/No/Cancel prompt in which Cancel aborts the export. With
        // reinforcement, or with no piles, detayCiz stays false.
        if (!p.Kazik.Donati.Var && p.Kaziklar.Count > 0 && detayCizilsin.HasValue)
        {
            detayCiz = detayCizilsin.GetValueOrDefault();
        }
        else if (!p.Kazik.Donati.Var && p.Kaziklar.Count > 0)
        {
            var cevap = Mesaj.Goster(this, UiMetin.DonatisizDetaySor, UiMetin.DonatisizDetayAd, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (cevap == DialogResult.Cancel) return false;
            detayCiz = cevap == DialogResult.Yes;
        }

        string dosya;
        if (yol is not null)
        {
            dosya = yol;
        }
        else
        {
            using var kaydet = new SaveFileDialog
            {
                Title = OrtakDil.Metin(UiMetin.CokluCozumPaftaBaslik),
                Filter = OrtakDil.Metin(UiMetin.DxfFiltresi),
                FileName = UiMetin.PaftaVarsayilanAd
            };
            if (kaydet.ShowDialog(this) != DialogResult.OK) return false;
            dosya = kaydet.FileName;
        }

        // The critical moment is taken here because the head joint check needs it; hook
        // development itself runs only when reinforcement exists.
        var kritikMoment = KancaAcilimi.KritikHal(durum).Item1;
        KancaAcilimSonucu? kanca = null;
        BirlesimSonucu? birlesim = null;
        if (p.Kazik.Donati.Var)
        {
            kanca = KancaAcilimi.DurumdanCoz(durum);
            // Axial force for the joint check: the load envelope maximum, else the raft maximum,
            // else 0.
            var enBuyukN = durum.SonYukZarfi?.EnBuyukNKn ?? durum.SonRadye?.EnBuyukNKn ?? 0d;
            birlesim = BaslikBirlesimi.Denetle(p.Kazik, p.RadyeKalinlikM, p.RadyeBetonSinifi, enBuyukN, kritikMoment, 5d, 20d,
                p.Ayarlar.Ankraj, p.Ayarlar.KancaAzaltmaCarpani, p.Ayarlar.BaslikliAzaltmaCarpani);
        }
        var metraj = KazikMetraji.Kur(p, kanca);
        var icerik = ToplamPafta.Uret(p, durum.KullanilabilirAlan, metraj, kanca, birlesim, detayCiz);
        // The main sheet must succeed. On failure the status bar says so and no extra files are
        // attempted.
        if (!DosyaUyarisi.Dene(this, dosya, () => DxfYazici.Kaydet(dosya, icerik), UiMetin.PaftaDosyaAd))
        {
            durumEtiketi.Text = UiMetin.PaftaYazilamadi;
            return false;
        }

        var ekDosyalar = new List<string>();
        // Per-group detail sheets are written next to the main file when reinforcement exists or a
        // no-rebar detail was requested.
        if (p.Kazik.Donati.Var | detayCiz)
        {
            try
            {
                foreach (var (grup, detay) in KazikDetayPaftasi.UretGruplu(p, kanca, birlesim, detayCiz))
                {
                    // The name is the sheet name plus DetayEki, then GrupAyraci and the group name
                    // when the group name is non-empty, then the DXF extension, all in the main
                    // file's folder.
                    var detayYolu = Path.Combine(Path.GetDirectoryName(dosya) ?? string.Empty,
                        string.Concat(Path.GetFileNameWithoutExtension(dosya), UiMetin.DetayEki,
                            grup.Length > 0 ? string.Concat(UiMetin.GrupAyraci, grup) : string.Empty, UiMetin.DxfUzanti));
                    DxfYazici.Kaydet(detayYolu, detay);
                    ekDosyalar.Add(detayYolu);
                }
            }
            catch
            {
            }
        }
        if (p.Ayarlar.CiftTemel)
        {
            try
            {
                var ciftTemel = CiftTemelPaftasi.Uret(p);
                // An empty result from CiftTemelPaftasi writes no file.
                if (ciftTemel.Length > 0)
                {
                    var ciftTemelYolu = Path.Combine(Path.GetDirectoryName(dosya) ?? string.Empty,
                        string.Concat(Path.GetFileNameWithoutExtension(dosya), UiMetin.CiftTemelEki));
                    DxfYazici.Kaydet(ciftTemelYolu, ciftTemel);
                    ekDosyalar.Add(ciftTemelYolu);
                }
            }
            catch
            {
            }
        }

        // The status line holds the written message, steel tonnage and concrete volume when the
        // quantity takeoff succeeded, the hook length when a hook is required, the path, and the
        // names of any extra files.
        durumEtiketi.Text = string.Concat(
            UiMetin.PaftaYazildi,
            metraj.Hesaplandi
                ? UiMetin.Ara + metraj.CelikSiparisTon.ToString(UiMetin.TonBicimi) + UiMetin.CelikBetonAyraci + metraj.BetonSiparisM3.ToString("F2") + UiMetin.BetonBirimi
                : string.Empty,
            kanca is { KancaGerekli: true }
                ? UiMetin.KancaAcilimBasi + kanca.AcilimBoyuCm.ToString("F2") + UiMetin.SantimEki
                : string.Empty,
            UiMetin.AciklamaAyraci,
            dosya,
            ekDosyalar.Count > 0
                ? string.Concat(UiMetin.EkDosyaBasi, ekDosyalar.Count.ToString(), UiMetin.EkDosyaOrta, string.Join(UiMetin.ListeAyraci, ekDosyalar.Select(Path.GetFileName)))
                : string.Empty);
        return true;
    }

    private void TasarimDxfSihirbaz()
    {
        TasarimDxfSihirbaz(null);
    }

    /// <summary>
    /// Needs a calculated design envelope with at least one pile. In batch mode (yol given) it
    /// returns false without showing a message.
    /// </summary>
    private bool TasarimDxfSihirbaz(string? yol)
    {
        var zarf = durum.SonTasarimZarfi;
        if (zarf is not { Hesaplandi: true } || zarf.Kaziklar is not { Count: > 0 })
        {
            if (yol is not null) return false;
            Mesaj.Goster(this, UiMetin.TasarimZarfiYok, UiMetin.TasarimDxfAd, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        string dosya;
        if (yol is not null)
        {
            dosya = yol;
        }
        else
        {
            using var kaydet = new SaveFileDialog
            {
                Title = OrtakDil.Metin(UiMetin.CokluCozumTasarimBaslik),
                Filter = OrtakDil.Metin(UiMetin.DxfFiltresi),
                FileName = UiMetin.TasarimVarsayilanAd
            };
            if (kaydet.ShowDialog(this) != DialogResult.OK) return false;
            dosya = kaydet.FileName;
        }

        var icerik = ZarfPaftasi.Uret(durum.Proje, zarf);
        if (!DosyaUyarisi.Dene(this, dosya, () => DxfYazici.Kaydet(dosya, icerik), UiMetin.TasarimDxfAd))
        {
            durumEtiketi.Text = UiMetin.TasarimDxfYazilamadi;
            return false;
        }

        // Reports the pile with the largest combined moment; First cannot fail because the check
        // above guarantees a non-empty list.
        var kritik = zarf.Kaziklar.OrderByDescending(k => k.MaksBirlesikKnM).First();
        durumEtiketi.Text = $"{UiMetin.TasarimDxfYazildi}{kritik.No}{UiMetin.Ara}{UiMetin.TasarimMomentBasi}{kritik.MaksBirlesikKnM:F2}{UiMetin.TasarimKesmeBasi}{kritik.MaksVBirlesikKn:F2}{UiMetin.TasarimDxfSonu}" + dosya;
        return true;
    }

    private void RaporSihirbaz()
    {
        RaporSihirbaz(null);
    }

    /// <summary>
    /// Report pipeline: identity dialog, pre-check, target path, visuals, staleness prompt,
    /// calculations, writability check, DOCX generation from the template, figures, conversion,
    /// then notices and an Excel companion file. Any cancellation or failure along the way returns
    /// false.
    /// </summary>
    private bool RaporSihirbaz(string? yol)
    {
        using (var kimlik = new RaporKimlikPenceresi(durum.Proje.Kimlik))
        {
            if (kimlik.ShowDialog(this) != DialogResult.OK) return false;
            // The edited identity is stored on the project even if the report is cancelled later.
            durum.Proje.Kimlik = kimlik.Sonuc;
        }

        var onKontrol = KazikRaporOnKontrol.Kontrol(durum.Proje, durum);
        // The pre-check window can stop the report, in which case no file is written.
        if (!OrtakRaporOnKontrolPenceresi.Goster(this, UiMetin.RaporOnKontrolAd, onKontrol)) return false;

        // The save dialog is kept outside a using block because KayitDiyalogu.Tamamla needs it
        // after the document is written.
        SaveFileDialog? kaydet = null;
        string dosya;
        if (yol is not null)
        {
            dosya = yol;
        }
        else
        {
            kaydet = new SaveFileDialog
            {
                Title = OrtakDil.Metin(UiMetin.RaporKaydetBaslik),
                Filter = KayitDiyalogu.Filtre(UiMetin.RaporFiltresi)
            };
            if (kaydet.ShowDialog(this) != DialogResult.OK)
            {
                kaydet.Dispose();
                return false;
            }
            dosya = KayitDiyalogu.SecilenYol(kaydet);
        }

        // Visuals that still need computing are run before their results are read; the wait cursor
        // is restored even if that throws.
        Cursor = Cursors.WaitCursor;
        try
        {
            gorsellerSekmesi.KosGerekirse();
        }
        finally
        {
            Cursor = Cursors.Default;
        }

        // Each stale input is listed in ordinal key order. The prompt defaults to No, so pressing
        // Enter cancels the report.
        var eskimeler = durum.EskimeNedenleri();
        if (eskimeler.Count > 0)
        {
            var nedenler = string.Join(Environment.NewLine, eskimeler
                .OrderBy(n => n.Key, StringComparer.Ordinal)
                .Select(n => UiMetin.Madde + KazikGirdiDamgasi.EskimisSatiri(n.Key, n.Value)));
            if (Mesaj.Goster(this, string.Concat(KazikGirdiDamgasi.EskimisMetni, Environment.NewLine, Environment.NewLine, nedenler,
                    Environment.NewLine, Environment.NewLine, OrtakDil.K(UiMetin.EskimisDevamSoru)),
                    OrtakDil.K(UiMetin.EskimisAd), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                durumEtiketi.Text = KazikGirdiDamgasi.EskimisMetni;
                return false;
            }
        }

        // Uses the template selected in the shared store, falling back to the module's cached
        // template path.
        var sablon = OrtakSablonDeposu.Secili(UiMetin.SablonAnahtari) ?? KazikSablon.OnbellekYolu(null);
        var hesapProjesi = durum.Proje.HesapProjesi();
        betonarmeSekmesi.EkranDonatisiniGerekirseYaz();

        BetonarmeSonucu? betonarme = null;
        if (durum.Proje.Kazik.Donati.Var)
            betonarme = KazikBetonarme.RaporIcin(durum);

        GrupSonucu? grup = null;
        // Group efficiency needs two or more piles. The block dimensions are the coordinate spans
        // plus one diameter; for example, X from 0 to 3.0 m with 0.8 m piles gives 3.8 m.
        if (durum.Proje.Kaziklar.Count >= 2)
        {
            var cap = durum.Proje.Kazik.CapM;
            var kaziklar = durum.Proje.Kaziklar;
            hesapProjesi.GrupAdet = kaziklar.Count;
            grup = GrupKazik.Hesapla(hesapProjesi,
                kaziklar.Max(k => k.X) - kaziklar.Min(k => k.X) + cap,
                kaziklar.Max(k => k.Y) - kaziklar.Min(k => k.Y) + cap);
        }

        var kanca = KancaAcilimi.DurumdanCoz(durum);
        var metraj = KazikMetraji.Kur(durum.Proje, kanca);
        var dusey = DuseyKapasite.Hesapla(hesapProjesi, 0d, null);
        EksenelSonuc? eksenel = null;
        OturmaSonucu? oturma = null;
        BurkulmaSonucu? burkulma = null;
        // Service axial load is the envelope service maximum, else the raft maximum, else the
        // factored envelope maximum divided by 1.4. For example, 700 kN factored gives 500 kN.
        var servisN = durum.SonYukZarfi?.EnBuyukServisNKn ?? durum.SonRadye?.EnBuyukNKn ?? 0d;
        if (servisN < 1e-09)
            servisN = (durum.SonYukZarfi?.EnBuyukNKn ?? 0d) / 1.4;
        // Axial settlement, settlement and buckling run only with a positive service load, soil
        // data and a pile length.
        if (servisN > 1e-09 && durum.Proje.Zemin.Var && durum.Proje.Kazik.BoyM > 1e-09)
        {
            eksenel = EksenelYukOturma.Hesapla(hesapProjesi, servisN, durum.Proje.Ayarlar.KilKaliciOran, 20, durum.Proje.Ayarlar.KayaZKritM);
            oturma = Oturma.Hesapla(hesapProjesi, servisN, dusey);
            burkulma = MikroBurkulma.Hesapla(hesapProjesi, durum.SonYukZarfi?.EnBuyukNKn ?? servisN);
        }

        // ??= computes the βG combination once and stores it on the state for later reports.
        var betaG = durum.SonBetaGKombinasyon ??= BetaGKombinasyonu.Kur(durum.Proje);
        var alanlar = KazikRaporAlanlari.Kur(durum.Proje, dusey, eksenel, oturma, durum.SonKinematik, burkulma,
            durum.SonYukZarfi, betonarme, grup, durum.SonRadye, durum.SonCokluCozum, durum.SonTasarimZarfi, kanca, metraj, betaG);

        // Names of results that are not available are passed to the template generator.
        var eksikler = new List<string>();
        if (durum.SonKinematik is not { Hesaplandi: true }) eksikler.Add(UiMetin.EksikKinematik);
        if (durum.SonTasarimZarfi is not { Hesaplandi: true }) eksikler.Add(UiMetin.EksikTasarimZarfi);
        if (durum.SonRadye is not { Hesaplandi: true }) eksikler.Add(UiMetin.EksikRadye);
        if (kanca is not { Hesaplandi: true }) eksikler.Add(UiMetin.EksikKanca);
        if (!metraj.Hesaplandi) eksikler.Add(UiMetin.EksikMetraj);
        if (durum.SonBetaGKombinasyon is not { Hesaplandi: true }) eksikler.Add(UiMetin.EksikBetaG);
        if (durum.Proje.Sihirbaz is not { } sihirbaz || sihirbaz.Kapsam != default) eksikler.Add(UiMetin.EksikSihirbaz);
        alanlar.Tamamla();

        // Checks that the target is writable before generating anything, so the user gets a clear
        // reason and can close the file.
        var (yazilabilir, engel) = DosyaYazimi.Denetle(dosya);
        if (!yazilabilir)
        {
            Mesaj.Goster(this, string.Concat(engel, Environment.NewLine, Environment.NewLine, UiMetin.RaporKapatUyari),
                UiMetin.RaporYazilamadiAd, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            durumEtiketi.Text = string.Concat(UiMetin.RaporYazilamadi, engel);
            return false;
        }

        SablonSonucu sonuc;
        try
        {
            // Any generation exception is explained for the target file and aborts the report.
            sonuc = DocxSablon.Uret(sablon, dosya, alanlar, (IReadOnlyDictionary<string, byte[]>?)null, eksikler);
        }
        catch (Exception ex)
        {
            var anlatim = DosyaYazimi.Anlat(ex, dosya);
            Mesaj.Goster(this, anlatim, UiMetin.RaporYazilamadiAd, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            durumEtiketi.Text = string.Concat(UiMetin.RaporYazilamadi, anlatim);
            return false;
        }

        var sekiller = RaporSekilleri.Kur(durum.Proje, dusey, durum.SonCokluCozum, durum.SonKinematik, durum.SonTasarimZarfi,
            durum.SonRadye?.Plak, durum.SonRadye?.Distorsiyon);
        var eklenenSekil = 0;
        // Figures are inserted in groups after the text fields are filled, and the count is
        // reported in the status bar.
        if (sekiller.Count > 0)
            eklenenSekil = DocxResimEkle.EkleGruplu(dosya, sekiller, UiMetin.SekilBasligi);
        OrtakBelgeCevirici.Dosya(dosya);
        // Completes the save through the dialog only when one was shown, then disposes it.
        if (kaydet is not null)
        {
            KayitDiyalogu.Tamamla(this, kaydet);
            kaydet.Dispose();
        }

        // Lists at most 40 fallback values with their reasons and notes when more exist.
        if (alanlar.Yedekler.Count > 0)
        {
            Mesaj.Goster(this, string.Concat(
                    $"{alanlar.Yedekler.Count}{UiMetin.YedekSayisiEki}",
                    UiMetin.YedekAciklama,
                    Environment.NewLine,
                    Environment.NewLine,
                    string.Join(Environment.NewLine, alanlar.Yedekler.Take(40).Select(y =>
                        UiMetin.Madde + y + UiMetin.AciklamaAyraci + OrtakDil.Metin(KazikRaporAlanlari.SebepAciklamasi(y)))),
                    alanlar.Yedekler.Count > 40 ? string.Concat(Environment.NewLine, UiMetin.ListeDevami) : string.Empty,
                    Environment.NewLine,
                    Environment.NewLine,
                    UiMetin.YedekNotu),
                UiMetin.YedekAd, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Template tokens the data did not fill, also capped at 40.
        if (sonuc.EksikTokenlar.Count > 0)
        {
            Mesaj.Goster(this, string.Concat(
                    $"{UiMetin.EksikTokenBasi}{sonuc.EksikTokenlar.Count}{UiMetin.EksikTokenSonu}",
                    Environment.NewLine,
                    Environment.NewLine,
                    string.Join(UiMetin.ListeAyraci, sonuc.EksikTokenlar.Take(40)),
                    sonuc.EksikTokenlar.Count > 40 ? UiMetin.TokenDevami : string.Empty,
                    Environment.NewLine,
                    Environment.NewLine,
                    UiMetin.EksikTokenNotu),
                UiMetin.EksikTokenAd, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // The workbook goes beside the report with the Excel suffix. If it fails, only the status
        // note changes; the report still counts as written.
        var excelYolu = Path.Combine(Path.GetDirectoryName(dosya) ?? UiMetin.VarsayilanKlasor,
            string.Concat(Path.GetFileNameWithoutExtension(dosya), UiMetin.ExcelEki));
        string excelNotu;
        try
        {
            var (sayfa, grafik) = XlsxSihirbaz(excelYolu, metraj);
            excelNotu = $"{UiMetin.ExcelSayfaBasi}{sayfa}{UiMetin.ExcelGrafikBasi}{grafik}{UiMetin.ExcelSonu}";
        }
        catch (Exception ex)
        {
            excelNotu = string.Concat(UiMetin.ExcelHata, ex.Message);
        }

        var ozet = $"{UiMetin.RaporYazildi}{sonuc.DoldurulanAdet}{UiMetin.DoldurulanAlanEki}";
        // The figure note gives the count when any figures were added, a "no figures" note when
        // none were built, and nothing otherwise.
        var sekilNotu = eklenenSekil > 0
            ? $"{UiMetin.Ara}{eklenenSekil}{UiMetin.SekilEklendiEki}"
            : sekiller.Count == 0 ? UiMetin.SekilYok : string.Empty;
        var tokenNotu = sonuc.EksikTokenlar.Count > 0
            ? $"{UiMetin.Ara}{sonuc.EksikTokenlar.Count}{UiMetin.EksikTokenDurumEki}"
            : UiMetin.TokenTamam;
        durumEtiketi.Text = string.Concat(ozet, sekilNotu, tokenNotu, excelNotu);
        return true;
    }

    /// <summary>
    /// Creates all controls and lays them out. Tab pages are added in the order plan, loads, raft,
    /// analysis, visuals, reinforcement, which fixes the indices that AdimaGit and CokluCalistir
    /// select. Top-level controls are added fill-first; WinForms docks later-added controls first,
    /// so the menu, flow bar and hint bar stack at the top and the status label sits at the bottom
    /// around the tabs.
    /// </summary>
    private void InitializeComponent()
    {
        sekmeler = new TabControl();
        planSayfasi = new TabPage();
        planSekmesi = new KazikPlanSekmesi();
        yuklerSayfasi = new TabPage();
        yuklerSekmesi = new YuklerSekmesi();
        radyeSayfasi = new TabPage();
        radyeSekmesi = new RadyeSekmesi();
        analizSayfasi = new TabPage();
        analizSekmesi = new AnalizVeYaylar();
        gorsellerSayfasi = new TabPage();
        gorsellerSekmesi = new GorsellerSekmesi();
        betonarmeSayfasi = new TabPage();
        betonarmeSekmesi = new BetonarmeSekmesi();
        durumEtiketi = new Label();
        simdiNeEtiketi = new Label();
        akisCubugu = new FlowLayoutPanel();
        sihirbazDugmesi = new Button();
        senaryoEtiketi = new Label();
        senaryoKutusu = new ComboBox();
        akisEtiketi = new Label();
        adim1Etiketi = new Label();
        ayrac1Etiketi = new Label();
        adim2Etiketi = new Label();
        ayrac2Etiketi = new Label();
        adim3Etiketi = new Label();
        ayrac3Etiketi = new Label();
        adim4Etiketi = new Label();
        ayrac4Etiketi = new Label();
        adim5Etiketi = new Label();
        ayrac5Etiketi = new Label();
        adim6Etiketi = new Label();
        ayrac6Etiketi = new Label();
        adim7Etiketi = new Label();
        menu = new MenuStrip();
        dosyaMenusu = new ToolStripMenuItem();
        duzenMenusu = new ToolStripMenuItem();
        geriAlMenusu = new ToolStripMenuItem();
        yineleMenusu = new ToolStripMenuItem();
        ciktiMenusu = new ToolStripMenuItem();
        paftaDxfMenusu = new ToolStripMenuItem();
        tasarimDxfMenusu = new ToolStripMenuItem();
        raporMenusu = new ToolStripMenuItem();
        ayarlarMenusu = new ToolStripMenuItem();
        sihirbazMenusu = new ToolStripMenuItem();
        topluCiktiMenusu = new ToolStripMenuItem();
        sekmeler.SuspendLayout();
        planSayfasi.SuspendLayout();
        yuklerSayfasi.SuspendLayout();
        radyeSayfasi.SuspendLayout();
        analizSayfasi.SuspendLayout();
        gorsellerSayfasi.SuspendLayout();
        betonarmeSayfasi.SuspendLayout();
        akisCubugu.SuspendLayout();
        menu.SuspendLayout();
        SuspendLayout();

        sekmeler.Controls.Add(planSayfasi);
        sekmeler.Controls.Add(yuklerSayfasi);
        sekmeler.Controls.Add(radyeSayfasi);
        sekmeler.Controls.Add(analizSayfasi);
        sekmeler.Controls.Add(gorsellerSayfasi);
        sekmeler.Controls.Add(betonarmeSayfasi);
        sekmeler.Dock = DockStyle.Fill;
        sekmeler.Font = new Font(UiMetin.YaziTipi, 9f);
        sekmeler.Size = new Size(1280, 720);
        sekmeler.Location = new Point(0, 76);
        sekmeler.Name = "sekmeler";
        sekmeler.TabIndex = 0;

        planSayfasi.Controls.Add(planSekmesi);
        planSayfasi.Text = UiMetin.PlanSekmesiAd;
        planSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        planSayfasi.Location = new Point(4, 24);
        planSayfasi.Size = new Size(1272, 692);
        planSayfasi.Name = "planSayfasi";
        planSayfasi.TabIndex = 0;

        planSekmesi.Location = new Point(0, 0);
        planSekmesi.Dock = DockStyle.Fill;
        planSekmesi.Size = new Size(1272, 692);
        planSekmesi.Name = "planSekmesi";
        planSekmesi.TabIndex = 0;

        yuklerSayfasi.Controls.Add(yuklerSekmesi);
        yuklerSayfasi.Text = UiMetin.YuklerSekmesiAd;
        yuklerSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        yuklerSayfasi.Location = new Point(4, 24);
        yuklerSayfasi.Size = new Size(1272, 692);
        yuklerSayfasi.Name = "yuklerSayfasi";
        yuklerSayfasi.TabIndex = 1;

        yuklerSekmesi.Location = new Point(0, 0);
        yuklerSekmesi.Dock = DockStyle.Fill;
        yuklerSekmesi.Size = new Size(1272, 692);
        yuklerSekmesi.Name = "yuklerSekmesi";
        yuklerSekmesi.TabIndex = 0;

        radyeSayfasi.Controls.Add(radyeSekmesi);
        radyeSayfasi.Text = UiMetin.RadyeSekmesiAd;
        radyeSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        radyeSayfasi.Location = new Point(4, 24);
        radyeSayfasi.Size = new Size(1272, 692);
        radyeSayfasi.Name = "radyeSayfasi";
        radyeSayfasi.TabIndex = 2;

        radyeSekmesi.Location = new Point(0, 0);
        radyeSekmesi.Dock = DockStyle.Fill;
        radyeSekmesi.Size = new Size(1272, 692);
        radyeSekmesi.Name = "radyeSekmesi";
        radyeSekmesi.TabIndex = 0;

        analizSayfasi.Controls.Add(analizSekmesi);
        analizSayfasi.Text = UiMetin.AnalizSekmesiAd;
        analizSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        analizSayfasi.Location = new Point(4, 24);
        analizSayfasi.Size = new Size(1272, 692);
        analizSayfasi.Name = "analizSayfasi";
        analizSayfasi.TabIndex = 3;

        analizSekmesi.Location = new Point(0, 0);
        analizSekmesi.Dock = DockStyle.Fill;
        analizSekmesi.Size = new Size(1272, 692);
        analizSekmesi.Name = "analizSekmesi";
        analizSekmesi.TabIndex = 0;

        gorsellerSayfasi.Controls.Add(gorsellerSekmesi);
        gorsellerSayfasi.Text = UiMetin.GorsellerSekmesiAd;
        gorsellerSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        gorsellerSayfasi.Location = new Point(4, 24);
        gorsellerSayfasi.Size = new Size(1272, 692);
        gorsellerSayfasi.Name = "gorsellerSayfasi";
        gorsellerSayfasi.TabIndex = 4;

        gorsellerSekmesi.Location = new Point(0, 0);
        gorsellerSekmesi.Dock = DockStyle.Fill;
        gorsellerSekmesi.Size = new Size(1272, 692);
        gorsellerSekmesi.Name = "gorsellerSekmesi";
        gorsellerSekmesi.TabIndex = 0;

        betonarmeSayfasi.Controls.Add(betonarmeSekmesi);
        betonarmeSayfasi.Text = UiMetin.BetonarmeSekmesiAd;
        betonarmeSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        betonarmeSayfasi.Location = new Point(4, 24);
        betonarmeSayfasi.Size = new Size(1272, 692);
        betonarmeSayfasi.Name = "betonarmeSayfasi";
        betonarmeSayfasi.TabIndex = 5;

        betonarmeSekmesi.Location = new Point(0, 0);
        betonarmeSekmesi.Dock = DockStyle.Fill;
        betonarmeSekmesi.Size = new Size(1272, 692);
        betonarmeSekmesi.Name = "betonarmeSekmesi";
        betonarmeSekmesi.TabIndex = 0;

        durumEtiketi.Dock = DockStyle.Bottom;
        durumEtiketi.Size = new Size(1280, 24);
        durumEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        durumEtiketi.Font = new Font(UiMetin.YaziTipi, 8.5f);
        durumEtiketi.Text = UiMetin.MenuGercekModelInceleme;
        durumEtiketi.Location = new Point(0, 796);
        durumEtiketi.Name = "durumEtiketi";
        durumEtiketi.TabIndex = 1;

        simdiNeEtiketi.Dock = DockStyle.Top;
        simdiNeEtiketi.Size = new Size(1280, 22);
        simdiNeEtiketi.BackColor = Color.FromArgb(226, 236, 246);
        simdiNeEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        simdiNeEtiketi.Font = new Font(UiMetin.YaziTipi, 9f);
        simdiNeEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        simdiNeEtiketi.Padding = new Padding(10, 0, 0, 0);
        simdiNeEtiketi.Location = new Point(0, 54);
        simdiNeEtiketi.Name = "simdiNeEtiketi";
        simdiNeEtiketi.TabIndex = 2;

        akisCubugu.Controls.Add(sihirbazDugmesi);
        akisCubugu.Controls.Add(senaryoEtiketi);
        akisCubugu.Controls.Add(senaryoKutusu);
        akisCubugu.Controls.Add(akisEtiketi);
        akisCubugu.Controls.Add(adim1Etiketi);
        akisCubugu.Controls.Add(ayrac1Etiketi);
        akisCubugu.Controls.Add(adim2Etiketi);
        akisCubugu.Controls.Add(ayrac2Etiketi);
        akisCubugu.Controls.Add(adim3Etiketi);
        akisCubugu.Controls.Add(ayrac3Etiketi);
        akisCubugu.Controls.Add(adim4Etiketi);
        akisCubugu.Controls.Add(ayrac4Etiketi);
        akisCubugu.Controls.Add(adim5Etiketi);
        akisCubugu.Controls.Add(ayrac5Etiketi);
        akisCubugu.Controls.Add(adim6Etiketi);
        akisCubugu.Controls.Add(ayrac6Etiketi);
        akisCubugu.Controls.Add(adim7Etiketi);
        akisCubugu.Dock = DockStyle.Top;
        akisCubugu.Size = new Size(1280, 30);
        akisCubugu.BackColor = Color.FromArgb(226, 236, 246);
        akisCubugu.Padding = new Padding(8, 4, 8, 2);
        akisCubugu.WrapContents = false;
        akisCubugu.Location = new Point(0, 24);
        akisCubugu.Name = "akisCubugu";
        akisCubugu.TabIndex = 3;

        sihirbazDugmesi.Location = new Point(0, 0);
        sihirbazDugmesi.AutoSize = true;
        sihirbazDugmesi.FlatStyle = FlatStyle.Flat;
        sihirbazDugmesi.FlatAppearance.BorderSize = 0;
        sihirbazDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        sihirbazDugmesi.ForeColor = Color.White;
        sihirbazDugmesi.Font = new Font(UiMetin.KalinYaziTipi, 9f);
        sihirbazDugmesi.Cursor = Cursors.Hand;
        sihirbazDugmesi.Margin = new Padding(0, 0, 12, 0);
        sihirbazDugmesi.Text = UiMetin.SihirbazDugmesi;
        sihirbazDugmesi.Click += SihirbazCalistir;
        sihirbazDugmesi.Size = new Size(140, 23);
        sihirbazDugmesi.Name = "sihirbazDugmesi";
        sihirbazDugmesi.TabIndex = 16;

        senaryoEtiketi.Location = new Point(0, 0);
        senaryoEtiketi.AutoSize = true;
        senaryoEtiketi.Text = UiMetin.SenaryoEtiketi;
        senaryoEtiketi.Font = new Font(UiMetin.KalinYaziTipi, 9f);
        senaryoEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        senaryoEtiketi.Padding = new Padding(0, 4, 4, 0);
        senaryoEtiketi.Size = new Size(100, 23);
        senaryoEtiketi.Name = "senaryoEtiketi";
        senaryoEtiketi.TabIndex = 0;

        senaryoKutusu.Location = new Point(0, 0);
        senaryoKutusu.Size = new Size(250, 23);
        senaryoKutusu.Font = new Font(UiMetin.YaziTipi, 9f);
        senaryoKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        senaryoKutusu.Items.AddRange(new object[] { UiMetin.SenaryoSecenegi1, UiMetin.SenaryoSecenegi2, UiMetin.SenaryoSecenegi3 });
        senaryoKutusu.Name = "senaryoKutusu";
        senaryoKutusu.TabIndex = 1;

        akisEtiketi.Location = new Point(0, 0);
        akisEtiketi.AutoSize = true;
        akisEtiketi.Text = UiMetin.AkisEtiketi;
        akisEtiketi.Padding = new Padding(4, 3, 4, 3);
        akisEtiketi.Size = new Size(100, 23);
        akisEtiketi.Name = "akisEtiketi";
        akisEtiketi.TabIndex = 2;

        AdimEtiketiniKur(adim1Etiketi, "adim1Etiketi", 3, AdimaGt);
        AyracEtiketiniKur(ayrac1Etiketi, "ayrac1Etiketi", 4);
        AdimEtiketiniKur(adim2Etiketi, "adim2Etiketi", 5, YukeGt);
        AyracEtiketiniKur(ayrac2Etiketi, "ayrac2Etiketi", 6);
        AdimEtiketiniKur(adim3Etiketi, "adim3Etiketi", 7, RadyeyeGt);
        AyracEtiketiniKur(ayrac3Etiketi, "ayrac3Etiketi", 8);
        AdimEtiketiniKur(adim4Etiketi, "adim4Etiketi", 9, HesabaGt);
        AyracEtiketiniKur(ayrac4Etiketi, "ayrac4Etiketi", 10);
        AdimEtiketiniKur(adim5Etiketi, "adim5Etiketi", 11, ZarfaGt);
        AyracEtiketiniKur(ayrac5Etiketi, "ayrac5Etiketi", 12);
        AdimEtiketiniKur(adim6Etiketi, "adim6Etiketi", 13, RaporaGt);
        AyracEtiketiniKur(ayrac6Etiketi, "ayrac6Etiketi", 14);
        AdimEtiketiniKur(adim7Etiketi, "adim7Etiketi", 15, AktarGt);

        menu.Items.AddRange(new ToolStripItem[] { dosyaMenusu, duzenMenusu, sihirbazMenusu, ciktiMenusu, ayarlarMenusu });
        menu.Location = new Point(0, 0);
        menu.Dock = DockStyle.Top;
        menu.Size = new Size(1280, 24);
        menu.Name = "menu";
        menu.TabIndex = 4;

        dosyaMenusu.Text = UiMetin.DosyaMenusu;
        dosyaMenusu.Name = "dosyaMenusu";

        duzenMenusu.DropDownItems.AddRange(new ToolStripItem[] { geriAlMenusu, yineleMenusu });
        duzenMenusu.Text = UiMetin.DuzenMenusu;
        duzenMenusu.Name = "duzenMenusu";

        geriAlMenusu.Text = UiMetin.GeriAlMenusu;
        geriAlMenusu.Click += GeriAlMenu;
        geriAlMenusu.Name = "geriAlMenusu";

        yineleMenusu.Text = UiMetin.YineleMenusu;
        yineleMenusu.Click += YinelemeMenu;
        yineleMenusu.Name = "yineleMenusu";

        ciktiMenusu.DropDownItems.AddRange(new ToolStripItem[] { topluCiktiMenusu, paftaDxfMenusu, tasarimDxfMenusu, raporMenusu });
        ciktiMenusu.Text = UiMetin.CiktiMenusu;
        ciktiMenusu.Name = "ciktiMenusu";

        topluCiktiMenusu.Text = UiMetin.TopluCiktiMenusu;
        topluCiktiMenusu.Click += CokluCalistirMenu;
        topluCiktiMenusu.Name = "topluCiktiMenusu";

        paftaDxfMenusu.Text = UiMetin.PaftaDxfMenusu;
        paftaDxfMenusu.Click += DxfMenu;
        paftaDxfMenusu.Name = "paftaDxfMenusu";

        tasarimDxfMenusu.Text = UiMetin.TasarimDxfMenusu;
        tasarimDxfMenusu.Click += TasarimDxfMenu;
        tasarimDxfMenusu.Name = "tasarimDxfMenusu";

        raporMenusu.Text = UiMetin.RaporMenusu;
        raporMenusu.Click += RaporMenu;
        raporMenusu.Name = "raporMenusu";

        sihirbazMenusu.Text = UiMetin.SihirbazMenusu;
        sihirbazMenusu.Click += SihirbazCalistir;
        sihirbazMenusu.Name = "sihirbazMenusu";

        ayarlarMenusu.Text = UiMetin.AyarlarMenusu;
        ayarlarMenusu.Click += AyarlarMenu;
        ayarlarMenusu.Name = "ayarlarMenusu";

        ClientSize = new Size(1280, 820);
        Text = UiMetin.PencereBasligi;
        BackColor = Color.FromArgb(247, 248, 250);
        StartPosition = FormStartPosition.CenterScreen;
        Controls.Add(sekmeler);
        Controls.Add(durumEtiketi);
        Controls.Add(simdiNeEtiketi);
        Controls.Add(akisCubugu);
        Controls.Add(menu);
        Name = "MainForm";
        planSayfasi.ResumeLayout(false);
        planSayfasi.PerformLayout();
        yuklerSayfasi.ResumeLayout(false);
        yuklerSayfasi.PerformLayout();
        radyeSayfasi.ResumeLayout(false);
        radyeSayfasi.PerformLayout();
        analizSayfasi.ResumeLayout(false);
        analizSayfasi.PerformLayout();
        gorsellerSayfasi.ResumeLayout(false);
        gorsellerSayfasi.PerformLayout();
        betonarmeSayfasi.ResumeLayout(false);
        betonarmeSayfasi.PerformLayout();
        sekmeler.ResumeLayout(false);
        akisCubugu.ResumeLayout(false);
        akisCubugu.PerformLayout();
        menu.ResumeLayout(false);
        menu.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Shared setup for a clickable step label; AltKabugu sets its text later.
    /// </summary>
    private static void AdimEtiketiniKur(Label etiket, string ad, int sira, EventHandler tiklama)
    {
        etiket.Location = new Point(0, 0);
        etiket.AutoSize = true;
        etiket.Font = new Font(UiMetin.KalinYaziTipi, 9f);
        etiket.Padding = new Padding(8, 3, 8, 3);
        etiket.Cursor = Cursors.Hand;
        etiket.Click += tiklama;
        etiket.Size = new Size(100, 23);
        etiket.Name = ad;
        etiket.TabIndex = sira;
    }

    /// <summary>
    /// Shared setup for the separator labels placed between steps.
    /// </summary>
    private static void AyracEtiketiniKur(Label etiket, string ad, int sira)
    {
        etiket.Location = new Point(0, 0);
        etiket.AutoSize = true;
        etiket.Text = UiMetin.AkisAyraci;
        etiket.ForeColor = Color.FromArgb(118, 126, 136);
        etiket.Font = new Font(UiMetin.YaziTipi, 9f);
        etiket.Padding = new Padding(0, 3, 0, 3);
        etiket.Size = new Size(100, 23);
        etiket.Name = ad;
        etiket.TabIndex = sira;
    }

    private void ProjeDegistiGomulu(object? sender, EventArgs e) => ModulDegistiYayinla();

    private void KuvvetAktarTiklandi(object? sender, EventArgs e) => KuvvetVerisiniAktar();

    /// <summary>
    /// Plan edits refresh the status summary and the flow bar.
    /// </summary>
    private void GirdiDegisti(object? sender, EventArgs e)
    {
        OzetiYenile();
        AltKabugu();
    }

    /// <summary>
    /// Lets the plan tab write status messages into the bottom label.
    /// </summary>
    private void DurumEtiketiniAyarla(object? sender, string metin)
    {
        durumEtiketi.Text = metin;
    }
}
