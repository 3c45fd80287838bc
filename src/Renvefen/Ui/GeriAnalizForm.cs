/*
 * Collects back-analysis inputs for one soil material, runs the back-analysis engine on a
 * background task and shows the results on a canvas, in a results grid, in a trial-section image
 * and as text notes. The constructor builds the controls, lists only soil-kind materials and
 * restores an earlier result through Yukle before drawing any state. Calistir packs a model clone
 * and the search settings into a GeriAnalizGirdisi and runs GeriAnalizMotoru.Calistir off the UI
 * thread. Progress and completion come back through BeginInvoke to IlerlemeBildir and AnalizBitti.
 * Sonuc is the shared state: lab rows, the correlation band and the chosen c–φ pair are written
 * into it, and the canvas, the report, verification and the material writer all read it.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;
using static QuadeLin.Ortak.OrtakDil;
using U = Renvefen.Core.Uygulama.U;

namespace Renvefen.Ui;

/// <summary>
/// <b>Geri analiz</b> parametreleri ve çalıştırma. Seçilen malzemenin c–φ eğrisi taranır
/// ya da sabit c için φ aranır; seçilen çift malzemeye yazılabilir ve raporlanabilir.
/// </summary>
public sealed partial class GeriAnalizForm : Form
{
    #region Alanlar

    /// <summary>
    /// Called again at each use (SonucMetni, Calistir, DenemeKesitiniGuncelle, RaporYaz), so each
    /// use sees the model as it is at that moment. Each caller except SonucMetni checks the
    /// returned model for null.
    /// </summary>
    private readonly Func<SlopeModel> modelKaynak;
    /// <summary>
    /// Base search settings. Calistir changes the quality-dependent fields only on the object
    /// returned by Kopya, not on this field. RaporYaz reads its Solver.
    /// </summary>
    private readonly SearchSettings aramaAyari;
    private readonly IReadOnlyList<SoilLayer> malzemeListesi;
    /// <summary>
    /// Receives the material index, c and φ, in that order. MalzemeyeUygula calls it only after the
    /// user answers Yes in the confirmation box.
    /// </summary>
    private readonly Action<int, double, double> malzemeYazici;

    private readonly ComboBox malzemeKutusu;
    private readonly RadioButton yuzeyRadyo, kritikRadyo;
    private readonly NumericUpDown girisXSayisi, cikisXSayisi;
    private readonly CheckBox derinlikOnay;
    private readonly NumericUpDown derinlikSayisi;
    private readonly RadioButton egriRadyo, sabitCRadyo;
    private readonly NumericUpDown sabitCSayisi;
    /// <summary>
    /// φ scan start, end and step, plus three target values. Calistir removes duplicate targets and
    /// sorts them before use.
    /// </summary>
    private readonly NumericUpDown phiBasSayisi, phiSonSayisi, phiAdimSayisi, hedef1Sayisi, hedef2Sayisi, hedef3Sayisi;
    private readonly NumericUpDown cMaksSayisi;
    private readonly ComboBox aramaKalitesiKutusu;
    private readonly SlopeCanvas tuval;
    private readonly TabControl sekmeler;
    private readonly PictureBox kesitResmi;
    private readonly Label kesitBilgisi;
    private readonly ToolTip ipucu;

    private readonly Button raporDugmesi;
    private readonly DataGridView sonucTablosu;
    private readonly DataGridView labTablosu;
    private readonly TextBox ciktiMetni;
    private readonly ComboBox hedefSecimi;
    private readonly NumericUpDown phiSecimi;
    private readonly Label ozetEtiketi;
    private readonly Button bantDugmesi;
    private readonly CheckBox bantGosterOnay;
    private readonly Label bantEtiketi;
    /// <summary>
    /// The form's own band. It is copied into Sonuc in Turet, AnalizBitti, RaporYaz and
    /// OnFormClosing, so the result always carries the latest band, including null after removal.
    /// </summary>
    private GeriAnalizBandi? korelasyonBandi;

    private readonly Button calistirDugmesi, iptalDugmesi, kapatDugmesi, ciftSecDugmesi, uygulaDugmesi, dogrulaDugmesi;
    private readonly ProgressBar ilerlemeCubugu;
    private readonly Label durumEtiketi;

    /// <summary>
    /// A new source is created for each Calistir run. The Cancel button and OnFormClosing signal
    /// it, and AnalizBitti disposes it and sets it to null. Verification runs do not use it.
    /// </summary>
    private CancellationTokenSource? iptalKaynagi;
    /// <summary>
    /// Set only through MesgulAyarla. It blocks a second run and blocks report writing and
    /// verification while a task is in flight.
    /// </summary>
    private bool calisiyor;
    /// <summary>
    /// Input of the latest started run, reused by IleriDogrula. It stays null for a result restored
    /// from the constructor until Calistir has run once, so verification then does nothing.
    /// </summary>
    private GeriAnalizGirdisi? sonGirdi;
    /// <summary>
    /// True while BandDurumu sets the show-band check box from code. BantGorunurlugu ignores that
    /// change instead of writing Aktif and calling Turet, which would call BandDurumu again.
    /// </summary>
    private bool bantGuncelleniyor;
    #endregion

    /// <summary>Tamamlanan (veya iptal edilmiş) geri analiz sonucu.</summary>
    public GeriAnalizSonucu? Sonuc { get => sonuc; private set => sonuc = value; }
    /// <summary>
    /// Starts as the earlier result passed to the constructor. AnalizBitti replaces it on every
    /// finished run, cancelled runs included. Other handlers change its pair, lab and band fields
    /// in place rather than replacing it.
    /// </summary>
    private GeriAnalizSonucu? sonuc;

    /// <summary>Rapora basılacak proje künyesi.</summary>
    public ReportProjectInfo? RaporBilgisi { get => raporBilgisi; init => raporBilgisi = value; }
    private readonly ReportProjectInfo? raporBilgisi;

    #region Yapıcı

    /// <summary>
    /// girisX and cikisX are used only when finite and are clamped to the spin boxes' range.
    /// onceki, when not null, becomes Sonuc and refills every input through Yukle.
    /// </summary>
    public GeriAnalizForm(Func<SlopeModel> modelKaynagi, SearchSettings arama, IReadOnlyList<SoilLayer> malzemeler,
        GeriAnalizSonucu? onceki, Action<int, double, double> malzemeyeYaz, double girisX, double cikisX)
    {
        // Every control is created here because the fields are readonly. Kur only sets text,
        // positions and event handlers on these instances.
        malzemeKutusu = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        yuzeyRadyo = new RadioButton();
        kritikRadyo = new RadioButton { Checked = true };
        // Sayi arguments are min, max, decimal places and an optional start value. With no start
        // value the value is clamped from 0 to the range, so girisX starts at 0.
        girisXSayisi = Sayi(-100000m, 100000m, 2);
        cikisXSayisi = Sayi(-100000m, 100000m, 2);
        derinlikOnay = new CheckBox();
        derinlikSayisi = Sayi(0.1m, 1000m, 2, 5m);
        egriRadyo = new RadioButton { Checked = true };
        sabitCRadyo = new RadioButton();
        sabitCSayisi = Sayi(0m, 1000m, 2);
        // φ start may lie above φ end. Calistir takes Min and Max of the two, so 40 and 10 still
        // scan 10..40.
        phiBasSayisi = Sayi(1m, 49m, 1, 10m);
        phiSonSayisi = Sayi(2m, 50m, 1, 40m);
        phiAdimSayisi = Sayi(0.5m, 20m, 1, 5m);
        // Default targets 0.95, 1.00 and 1.05, each limited to 0.5–2 with two decimals.
        hedef1Sayisi = Sayi(0.5m, 2m, 2, 0.95m);
        hedef2Sayisi = Sayi(0.5m, 2m, 2, 1.00m);
        hedef3Sayisi = Sayi(0.5m, 2m, 2, 1.05m);
        cMaksSayisi = Sayi(1m, 5000m, 0, 300m);
        aramaKalitesiKutusu = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        tuval = new SlopeCanvas();
        sekmeler = new TabControl { Dock = DockStyle.Fill };
        kesitResmi = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
        kesitBilgisi = new Label { Dock = DockStyle.Bottom, Height = 44, AutoSize = false, Padding = new Padding(4, 2, 4, 2) };
        ipucu = new ToolTip();
        // Stays disabled until a result with at least one point exists and no run is active
        // (MesgulAyarla, SonuclariGoster).
        raporDugmesi = new Button { Enabled = false };
        sonucTablosu = new DataGridView { ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Dock = DockStyle.Fill };
        // Editable grid that lets the user add rows. LabTablosunuOku reads cells 0, 1 and 2 as
        // name, c and φ.
        labTablosu = new DataGridView { AllowUserToAddRows = true, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Dock = DockStyle.Fill };
        ciktiMetni = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        hedefSecimi = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        // Its range of 1–50 is narrowed in SonuclariGoster to the φ values actually computed.
        phiSecimi = Sayi(1m, 50m, 2);
        ozetEtiketi = new Label { AutoSize = true };
        bantDugmesi = new Button();
        bantGosterOnay = new CheckBox { Enabled = false };
        bantEtiketi = new Label { AutoSize = false };
        calistirDugmesi = new Button();
        iptalDugmesi = new Button { Enabled = false };
        kapatDugmesi = new Button();
        // Pair, apply and verify buttons stay disabled until SonuclariGoster finds result points.
        ciftSecDugmesi = new Button { Enabled = false };
        uygulaDugmesi = new Button { Enabled = false };
        dogrulaDugmesi = new Button { Enabled = false };
        ilerlemeCubugu = new ProgressBar { Minimum = 0, Maximum = 100, Dock = DockStyle.Fill };
        durumEtiketi = new Label { AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        modelKaynak = modelKaynagi;
        aramaAyari = arama;
        malzemeListesi = malzemeler;
        malzemeYazici = malzemeyeYaz;
        Sonuc = onceki;

        Text = U.Pick(TR.Ad, EN.Ad);
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1280, 820);
        MinimumSize = new Size(1000, 680);

        // Kur attaches the CheckedChanged handlers, so the radio changes Yukle makes later also
        // run AdimiGuncelle.
        Kur();

        // Only soil-kind layers are offered, but each option keeps its index in the full list. For
        // a list [rock, clay] there is one option "clay" with Indeks 1, and that index is the one
        // written back through malzemeYazici.
        for (var i = 0; i < malzemeler.Count; i++)
        {
            if (malzemeler[i].Kind == MaterialKind.Soil)
                malzemeKutusu.Items.Add(new MalzemeSecenegi(i, malzemeler[i].Name));
        }

        // With no soil layers the combo stays empty, and Calistir shows a message instead of
        // running.
        if (malzemeKutusu.Items.Count > 0)
            malzemeKutusu.SelectedIndex = 0;

        aramaKalitesiKutusu.Items.AddRange(new object[] { U.Pick(TR.AramaDus, EN.AramaDus), U.Pick(TR.AramaStd, TR.AramaStd), U.Pick(TR.AramaYuksek, EN.AramaYuksek) });
        aramaKalitesiKutusu.SelectedIndex = 0;

        // NaN or infinite positions leave the default 0. A finite value of 120000 would be clamped
        // to 100000.
        if (double.IsFinite(girisX)) girisXSayisi.Value = Sinir(girisXSayisi, girisX);
        if (double.IsFinite(cikisX)) cikisXSayisi.Value = Sinir(cikisXSayisi, cikisX);

        // Order matters: Yukle restores inputs and the band first, then the band label, enabled
        // states and result views are drawn from that state.
        if (onceki is not null) Yukle(onceki);
        BandDurumu();
        AdimiGuncelle();
        SonuclariGoster();
    }
    #endregion

    #region Kur

    /// <summary>
    /// Increment follows the decimals: 0 gives 10, 1 gives 0.5, anything else gives 0.05. The start
    /// value is clamped, so Sayi(1m, 50m, 2) starts at 1.
    /// </summary>
    private static NumericUpDown Sayi(decimal min, decimal max, int basamak, decimal deger = 0m) => new()
    {
        Minimum = min,
        Maximum = max,
        DecimalPlaces = basamak,
        Increment = basamak == 0 ? 10 : (basamak == 1 ? 0.5m : 0.05m),
        Value = Math.Min(Math.Max(deger, min), max),
        Width = 90
    };

    /// <summary>
    /// Converts to decimal and clamps to the control's Minimum and Maximum, so assigning the result
    /// to Value never leaves the range. For example, 0.02 on derinlikSayisi gives 0.1.
    /// </summary>
    private static decimal Sinir(NumericUpDown kontrol, double deger) =>
        Math.Min(Math.Max((decimal)deger, kontrol.Minimum), kontrol.Maximum);

    /// <summary>
    /// Builds three docked regions: a bottom bar with progress, status and four buttons; a left
    /// scrolling column of input groups; and a filling area with the drawing and trial-section tabs
    /// above the result, lab and output panes.
    /// </summary>
    private void Kur()
    {
        // Progress and status share the free width 35:65, and the four buttons get fixed widths of
        // 130, 110, 110 and 110.
        var araTahta = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 46, ColumnCount = 6, RowCount = 1, Padding = new Padding(8, 6, 8, 6) };
        araTahta.ColumnStyles.Add(new(SizeType.Percent, 35f));
        araTahta.ColumnStyles.Add(new(SizeType.Percent, 65f));
        araTahta.ColumnStyles.Add(new(SizeType.Absolute, 130f));
        araTahta.ColumnStyles.Add(new(SizeType.Absolute, 110f));
        araTahta.ColumnStyles.Add(new(SizeType.Absolute, 110f));
        araTahta.ColumnStyles.Add(new(SizeType.Absolute, 110f));

        raporDugmesi.Text = U.Pick(TR.Rapor, EN.Rapor);
        raporDugmesi.Dock = DockStyle.Fill;
        raporDugmesi.Click += (_, _) => RaporYaz();
        calistirDugmesi.Text = U.Pick(TR.Calistir, EN.Calistir);
        calistirDugmesi.Dock = DockStyle.Fill;
        calistirDugmesi.Click += (_, _) => Calistir();
        iptalDugmesi.Text = U.Pick(TR.Iptal, EN.Iptal);
        iptalDugmesi.Dock = DockStyle.Fill;
        // Only signals the token. The engine's result still arrives through AnalizBitti, which
        // shows the cancelled text when IptalEdildi is set.
        iptalDugmesi.Click += (_, _) => iptalKaynagi?.Cancel();
        kapatDugmesi.Text = U.Pick(TR.Kapat, EN.Kapat);
        kapatDugmesi.Dock = DockStyle.Fill;
        kapatDugmesi.Click += (_, _) => Close();

        araTahta.Controls.Add(ilerlemeCubugu, 0, 0);
        araTahta.Controls.Add(durumEtiketi, 1, 0);
        araTahta.Controls.Add(raporDugmesi, 2, 0);
        araTahta.Controls.Add(calistirDugmesi, 3, 0);
        araTahta.Controls.Add(iptalDugmesi, 4, 0);
        araTahta.Controls.Add(kapatDugmesi, 5, 0);

        var sol = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 400, FlowDirection = FlowDirection.TopDown,
            WrapContents = false, AutoScroll = true, Padding = new Padding(6) };

        // --- Malzeme
        sol.Controls.Add(Etiket(U.Pick(TR.Malzeme, EN.Malzeme)));
        malzemeKutusu.Width = 360;
        sol.Controls.Add(malzemeKutusu);

        // --- Hedef
        var grupHedef = new GroupBox { Text = U.Pick(TR.Hedef, EN.Hedef), Width = 372, Height = 190 };
        yuzeyRadyo.Text = U.Pick(TR.HedefGk, EN.HedefGk);
        yuzeyRadyo.SetBounds(10, 20, 350, 22);
        kritikRadyo.Text = U.Pick(TR.HedefDk, EN.HedefDk);
        kritikRadyo.SetBounds(10, 44, 350, 22);
        // The two target radios share a container and switch each other, so this one handler fires
        // on every switch between them. The same holds for the unknown radios handled on
        // sabitCRadyo.
        yuzeyRadyo.CheckedChanged += (_, _) => AdimiGuncelle();

        var etGiris = Etiket(U.Pick(TR.GirisX, EN.GirisX));
        etGiris.SetBounds(30, 76, 110, 20);
        girisXSayisi.SetBounds(150, 72, 100, 24);
        var etCikis = Etiket(U.Pick(TR.CikisX, EN.CikisX));
        etCikis.SetBounds(30, 106, 110, 20);
        cikisXSayisi.SetBounds(150, 102, 100, 24);
        derinlikOnay.Text = U.Pick(TR.DerinlikVar, EN.DerinlikVar);
        derinlikOnay.SetBounds(30, 134, 120, 22);
        derinlikOnay.CheckedChanged += (_, _) => AdimiGuncelle();
        derinlikSayisi.SetBounds(150, 132, 100, 24);
        var notGerilme = Etiket(U.Pick(TR.GerilmeNotu, EN.GerilmeNotu));
        notGerilme.SetBounds(10, 162, 352, 20);

        grupHedef.Controls.AddRange(new Control[] { yuzeyRadyo, kritikRadyo, etGiris, girisXSayisi, etCikis, cikisXSayisi, derinlikOnay, derinlikSayisi, notGerilme });
        sol.Controls.Add(grupHedef);

        // --- Bilinmeyen
        var grupBil = new GroupBox { Text = U.Pick(TR.Bilinmeyen, EN.Bilinmeyen), Width = 372, Height = 100 };
        egriRadyo.Text = U.Pick(TR.BilPhi, EN.BilPhi);
        egriRadyo.SetBounds(10, 20, 350, 22);
        sabitCRadyo.Text = U.Pick(TR.BilC, EN.BilC);
        sabitCRadyo.SetBounds(10, 46, 280, 22);
        sabitCSayisi.SetBounds(290, 44, 70, 24);
        sabitCRadyo.CheckedChanged += (_, _) => AdimiGuncelle();
        grupBil.Controls.AddRange(new Control[] { egriRadyo, sabitCRadyo, sabitCSayisi });
        sol.Controls.Add(grupBil);

        // Arama parametreleri
        var grupArama = new GroupBox { Text = U.Pick(TR.AramaBasligi, EN.AramaBasligi), Width = 372, Height = 190 };
        // Running y offset inside the search group. SatirEkle and the rows after it each place one
        // row and advance it by 28 px.
        int si = 22;

        // Local function that captures si and grupArama. Each call adds a label at 10 px and the
        // given spin box at 230 px on the current row.
        void SatirEkle(string tr, string en, NumericUpDown kutu)
        {
            var etiket = Etiket(U.Pick(tr, en));
            etiket.SetBounds(10, si + 3, 210, 20);
            kutu.SetBounds(230, si, 100, 24);
            grupArama.Controls.Add(etiket);
            grupArama.Controls.Add(kutu);
            si += 28;
        }

        SatirEkle(TR.PhiBas, EN.PhiBas, phiBasSayisi);
        SatirEkle(TR.PhiSon, EN.PhiSon, phiSonSayisi);
        SatirEkle(TR.PhiAdim, EN.PhiAdim, phiAdimSayisi);

        Label etEtap = Etiket(U.Pick(TR.Etaplar, EN.Etaplar));
        etEtap.SetBounds(10, si + 3, 150, 20);
        hedef1Sayisi.SetBounds(165, si, 62, 24);
        hedef2Sayisi.SetBounds(230, si, 62, 24);
        hedef3Sayisi.SetBounds(295, si, 62, 24);
        grupArama.Controls.AddRange(new Control[] { etEtap, hedef1Sayisi, hedef2Sayisi, hedef3Sayisi });
        si += 28;

        Label etC = Etiket(U.Pick(TR.CMaks, EN.CMaks));
        etC.SetBounds(10, si + 3, 210, 20);
        cMaksSayisi.SetBounds(230, si, 100, 24);
        si += 28;

        Label etKalite = Etiket(U.Pick(TR.AramaKalitesi, EN.AramaKalitesi));
        etKalite.SetBounds(10, si + 3, 210, 20);
        aramaKalitesiKutusu.SetBounds(230, si, 100, 24);
        grupArama.Controls.AddRange(new Control[] { etC, cMaksSayisi, etKalite, aramaKalitesiKutusu });
        sol.Controls.Add(grupArama);

        // --- Sonuçlar
        var grupSonuc = new GroupBox { Text = U.Pick(TR.Sonuclar, EN.Sonuclar), Width = 372, Height = 150 };
        var etHedef = Etiket(U.Pick(TR.HedefSecim, EN.HedefSecim));
        etHedef.SetBounds(10, 24, 80, 20);
        hedefSecimi.SetBounds(95, 20, 80, 24);
        var etPhi = Etiket(TR.IlgiliPhi);
        etPhi.SetBounds(190, 24, 50, 20);
        phiSecimi.SetBounds(245, 20, 90, 24);
        ozetEtiketi.SetBounds(10, 52, 340, 20);
        ciftSecDugmesi.Text = U.Pick(TR.CiftSec, EN.CiftSec);
        ciftSecDugmesi.SetBounds(10, 78, 110, 28);
        uygulaDugmesi.Text = U.Pick(TR.CiftKabul, EN.CiftKabul);
        uygulaDugmesi.SetBounds(125, 78, 120, 28);
        dogrulaDugmesi.Text = U.Pick(TR.Dogrula, EN.Dogrula);
        dogrulaDugmesi.SetBounds(250, 78, 110, 28);
        var notSolver = Etiket(U.Pick(TR.NotSolver, EN.NotSolver));
        notSolver.SetBounds(10, 114, 350, 20);
        // The summary line is recomputed whenever the chosen target or φ changes.
        phiSecimi.ValueChanged += (_, _) => OzetGuncelle();
        hedefSecimi.SelectedIndexChanged += (_, _) => OzetGuncelle();
        ciftSecDugmesi.Click += (_, _) => CiftiSec();
        uygulaDugmesi.Click += (_, _) => MalzemeyeUygula();
        dogrulaDugmesi.Click += (_, _) => IleriDogrula();
        grupSonuc.Controls.AddRange(new Control[] { etHedef, hedefSecimi, etPhi, phiSecimi, ozetEtiketi, ciftSecDugmesi, uygulaDugmesi, dogrulaDugmesi, notSolver });
        sol.Controls.Add(grupSonuc);

        // --- Korelasyon bandı
        var grupBant = new GroupBox { Text = U.Pick(TR.BantTitle, EN.BantTitle), Width = 372, Height = 128 };
        bantDugmesi.Text = U.Pick(TR.BantDegistir, EN.BantDegistir);
        bantDugmesi.SetBounds(10, 20, 150, 28);
        bantDugmesi.Click += (_, _) => BantDiyalogu();
        bantGosterOnay.Text = U.Pick(TR.BantGoster, EN.BantGoster);
        bantGosterOnay.SetBounds(170, 24, 195, 22);
        bantGosterOnay.CheckedChanged += (_, _) => BantGorunurlugu();
        bantEtiketi.SetBounds(10, 54, 350, 36);
        var notBant = Etiket(U.Pick(TR.BantNotu, EN.BantNotu));
        notBant.SetBounds(10, 94, 350, 28);
        notBant.AutoSize = false;
        grupBant.Controls.AddRange(new Control[] { bantDugmesi, bantGosterOnay, bantEtiketi, notBant });
        sol.Controls.Add(grupBant);

        // --- Ana alan: taslak / deneme kesiti sekmeleri + sonuçlar
        var ust = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
        ust.ColumnStyles.Add(new(SizeType.Percent, 62f));
        ust.ColumnStyles.Add(new(SizeType.Percent, 38f));
        ust.RowStyles.Add(new(SizeType.Percent, 62f));
        ust.RowStyles.Add(new(SizeType.Percent, 38f));

        tuval.Dock = DockStyle.Fill;
        tuval.Show(U.Pick(TR.GeriAciklama, TR.GeriAciklama));

        var sekTaslak = new TabPage(U.Pick(TR.Taslak, EN.Taslak)); sekTaslak.Controls.Add(tuval);
        var sekDeneme = new TabPage(U.Pick(TR.DenemeKesiti, EN.DenemeKesiti)); sekDeneme.Controls.Add(kesitResmi);
        sekDeneme.Controls.Add(kesitBilgisi);

        sekmeler.TabPages.Add(sekTaslak);
        sekmeler.TabPages.Add(sekDeneme);
        ust.Controls.Add(sekmeler, 0, 0);
        ust.SetColumnSpan(sekmeler, 2);

        var grupDiger = new GroupBox { Text = U.Pick(TR.Hedefler, EN.Hedefler), Dock = DockStyle.Fill };
        grupDiger.Controls.Add(sonucTablosu);
        var grupLab = new GroupBox { Text = U.Pick(TR.LabTitle, EN.LabTitle), Dock = DockStyle.Fill };
        // Column order is fixed because LabTablosunuOku reads the cells by index: name, c, φ.
        labTablosu.Columns.Add("Ad", U.Pick(TR.LabAd, EN.LabAd));
        labTablosu.Columns.Add(TR.CSutunu, TR.LabC);
        labTablosu.Columns.Add(TR.PhiSutunu, TR.LabPhi);
        // The result's lab points are refreshed when an edit is committed or a row is deleted, not
        // on every keystroke.
        labTablosu.CellEndEdit += (_, _) => LabDegisti();
        labTablosu.UserDeletedRow += (_, _) => LabDegisti();
        grupLab.Controls.Add(labTablosu);
        var altIzg = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1 };
        altIzg.ColumnStyles.Add(new(SizeType.Percent, 38f));
        altIzg.ColumnStyles.Add(new(SizeType.Percent, 26f));
        altIzg.ColumnStyles.Add(new(SizeType.Percent, 36f));
        var grupCikti = new GroupBox { Text = U.Pick(TR.GeriCikti, EN.GeriCikti), Dock = DockStyle.Fill };
        grupCikti.Controls.Add(ciktiMetni);

        altIzg.Controls.Add(grupDiger, 0, 0);
        altIzg.Controls.Add(grupLab, 1, 0);
        altIzg.Controls.Add(grupCikti, 2, 0);
        ust.Controls.Add(altIzg, 0, 1);
        ust.SetColumnSpan(altIzg, 2);

        // WinForms docks from the last-added control backwards. The bottom bar therefore takes the
        // full width first, the left column takes the left of the rest, and ust fills what
        // remains.
        Controls.Add(ust);
        Controls.Add(sol);
        Controls.Add(araTahta);
    }

    private static Label Etiket(string metin) => new() { Text = metin, AutoSize = true };
    #endregion

    #region Korelasyon bandı

    /// <summary>
    /// Syncs the band check box and label with korelasyonBandi. The box is enabled only for a
    /// usable band and ticked only when the band reports Gorunur.
    /// </summary>
    private void BandDurumu()
    {
        bantGuncelleniyor = true;
        bantGosterOnay.Enabled = korelasyonBandi is not null && korelasyonBandi.Kullanilabilir;
        bantGosterOnay.Checked = korelasyonBandi is not null && korelasyonBandi.Gorunur;
        bantGuncelleniyor = false;

        // No band, or an unusable band, shows the none text and skips the ranges.
        if (korelasyonBandi is null || !korelasyonBandi.Kullanilabilir)
        {
            bantEtiketi.Text = U.Pick(TR.BantHic, EN.BantHic);
            return;
        }

        var parcalar = new List<string>();
        // Each range is shown only when present, with one decimal in the shared culture, for
        // example a φ part and a c part joined by spaces.
        if (korelasyonBandi.PhiVar) parcalar.Add($"φ = {korelasyonBandi.PhiAlt.ToString("0.0", Kultur)} – {korelasyonBandi.PhiUst.ToString("0.0", Kultur)}°");
        if (korelasyonBandi.CVar) parcalar.Add($"c = {korelasyonBandi.CAlt.ToString("0.0", Kultur)} – {korelasyonBandi.CUst.ToString("0.0", Kultur)} kN/m²");
        bantEtiketi.Text = string.Join("    ", parcalar);
    }

    /// <summary>Bant bilgisini sonuca yazıp çizimi ve çıktı metnini yeniler.</summary>
    private void Turet()
    {
        // Before the first run Sonuc is null, so the band lives only on the form. AnalizBitti
        // attaches it to the new result later.
        if (Sonuc is not null)
            Sonuc.KorelasyonBandi = korelasyonBandi;

        BandDurumu();

        tuval.Sonuc = Sonuc;
        tuval.Invalidate();

        // The notes text is rebuilt only when the result has points. Otherwise the text already
        // shown stays.
        if (Sonuc is { Noktalar.Count: > 0 })
            ciktiMetni.Text = SonucMetni(Sonuc);
    }

    /// <summary>Bandı düzenler/siler — <see cref="GeriAnalizBandiDialog"/>.</summary>
    private void BantDiyalogu()
    {
        // The dialog gets the current band, which may be null. Removal clears the band. A returned
        // band replaces it and is made active. Closing without either leaves everything unchanged.
        using (var diyalog = new GeriAnalizBandiDialog(korelasyonBandi))
        {
            diyalog.ShowDialog(this);
            if (diyalog.Kaldirildi)
            {
                korelasyonBandi = null;
                Turet();
                return;
            }

            if (diyalog.Sonuc is not null)
            {
                korelasyonBandi = diyalog.Sonuc;
                // A band just edited is marked active at once, so the redraw in Turet uses it
                // without the user ticking the box.
                korelasyonBandi.Aktif = true;
                Turet();
            }
        }
    }

    private void BantGorunurlugu()
    {
        // Ignores the change made by BandDurumu and does nothing while there is no band.
        if (bantGuncelleniyor || korelasyonBandi is null) return;
        korelasyonBandi.Aktif = bantGosterOnay.Checked;
        Turet();
    }

    /// <summary>
    /// Joins the band notes and then the model warnings from ReportBuilder, each prefixed with "- "
    /// and separated by a blank line.
    /// </summary>
    private string SonucMetni(GeriAnalizSonucu sonuc)
    {
        var model = modelKaynak();

        var metinler = new List<string>();
        metinler.AddRange(ReportBuilder.GeriAnalizBantNotlari(sonuc));
        metinler.AddRange(ReportBuilder.GeriAnalizUyarilari(sonuc, model));
        return string.Join(Environment.NewLine + Environment.NewLine, metinler.Select(madde => "- " + madde));
    }
    #endregion

    #region Durum

    /// <summary>
    /// Enabling rules: entry/exit positions and the depth box only in surface mode; the depth value
    /// only when its box is also ticked; fixed-c mode enables the c value and disables the φ range;
    /// search quality only in critical-circle mode.
    /// </summary>
    private void AdimiGuncelle()
    {
        bool yuzeyKipi = yuzeyRadyo.Checked;
        girisXSayisi.Enabled = yuzeyKipi;
        cikisXSayisi.Enabled = yuzeyKipi;
        derinlikOnay.Enabled = yuzeyKipi;
        derinlikSayisi.Enabled = yuzeyKipi && derinlikOnay.Checked;

        bool sabitC = sabitCRadyo.Checked;
        sabitCSayisi.Enabled = sabitC;
        phiBasSayisi.Enabled = !sabitC;
        phiSonSayisi.Enabled = !sabitC;
        phiAdimSayisi.Enabled = !sabitC;
        aramaKalitesiKutusu.Enabled = !yuzeyKipi;
    }

    /// <summary>
    /// Disables every input while busy. On leaving the busy state it reapplies AdimiGuncelle,
    /// because the blanket enable would otherwise switch on fields that the current mode keeps off.
    /// </summary>
    private void MesgulAyarla(bool mesgul)
    {
        calisiyor = mesgul;
        calistirDugmesi.Enabled = !mesgul;
        // The report needs a result with at least one point and no active task.
        raporDugmesi.Enabled = !mesgul && Sonuc?.Noktalar is { Count: > 0 };
        iptalDugmesi.Enabled = mesgul;

        foreach (var kontrol in new Control[] { malzemeKutusu, yuzeyRadyo, kritikRadyo, egriRadyo, sabitCRadyo, phiBasSayisi, phiSonSayisi, phiAdimSayisi,
                     hedef1Sayisi, hedef2Sayisi, hedef3Sayisi, cMaksSayisi, girisXSayisi, cikisXSayisi, derinlikOnay, derinlikSayisi, sabitCSayisi, aramaKalitesiKutusu })
        {
            kontrol.Enabled = !mesgul;
        }

        if (!mesgul)
            AdimiGuncelle();
    }

    /// <summary>
    /// Restores the inputs from an earlier result so a rerun starts from the same settings.
    /// </summary>
    private void Yukle(GeriAnalizSonucu onceki)
    {
        for (var i = 0; i < malzemeKutusu.Items.Count; i++)
        {
            // Matches by the stored full-list index, not by combo position. If nothing matches,
            // the first option set in the constructor stays selected.
            if (malzemeKutusu.Items[i] is MalzemeSecenegi secenek && secenek.Indeks == onceki.MalzemeIndeksi)
                malzemeKutusu.SelectedIndex = i;
        }

        (onceki.Kip == GeriAnalizKipi.GirisCikis ? yuzeyRadyo : kritikRadyo).Checked = true;
        (onceki.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme ? sabitCRadyo : egriRadyo).Checked = true;

        if (double.IsFinite(onceki.GirisX)) girisXSayisi.Value = Sinir(girisXSayisi, onceki.GirisX);
        if (double.IsFinite(onceki.CikisX)) cikisXSayisi.Value = Sinir(cikisXSayisi, onceki.CikisX);
        // Calistir stores NaN as depth when depth is off, so a finite value means depth was used.
        // The box is ticked and the value is restored.
        if (double.IsFinite(onceki.Derinlik))
        {
            derinlikOnay.Checked = true;
            derinlikSayisi.Value = Sinir(derinlikSayisi, onceki.Derinlik);
        }

        sabitCSayisi.Value = Sinir(sabitCSayisi, onceki.SabitC);
        // Only the smallest and largest stored targets are restored, into the first and third
        // boxes.
        if (onceki.Hedefler.Length >= 3)
        {
            hedef1Sayisi.Value = Sinir(hedef1Sayisi, onceki.Hedefler.Min());
            hedef3Sayisi.Value = Sinir(hedef3Sayisi, onceki.Hedefler.Max());
        }

        korelasyonBandi = onceki.KorelasyonBandi;
        BandDurumu();

        // Lab values are written with the same format and culture that SayiOku tries first, so
        // they read back unchanged.
        labTablosu.Rows.Clear();
        foreach (var lab in onceki.LabNoktalari)
            labTablosu.Rows.Add(lab.Ad, lab.C.ToString(TR.SayiBicimi, Kultur), lab.Phi.ToString(TR.SayiBicimi, Kultur));
    }

    private static CultureInfo Kultur => OrtakDil.Kultur;

    /// <summary>
    /// Null or blank text gives false and 0. It tries the shared culture first, then replaces
    /// commas with dots and parses invariantly. For example, "12,5" fails invariantly, since Float
    /// does not allow thousands separators, but "12.5" then parses to 12.5.
    /// </summary>
    private static bool SayiOku(object? deger, out double sonuc)
    {
        sonuc = 0d;
        var metin = (deger?.ToString() ?? string.Empty).Trim();
        if (metin.Length == 0)
            return false;

        return double.TryParse(metin, NumberStyles.Float, Kultur, out sonuc)
            || double.TryParse(metin.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out sonuc);
    }

    /// <summary>
    /// Keeps only rows that are not the new-row placeholder and have both c and φ parseable. A row
    /// with bad numbers is skipped without a message, and a missing name becomes an empty string.
    /// </summary>
    private List<GeriAnalizLabNoktasi> LabTablosunuOku()
    {
        var noktalar = new List<GeriAnalizLabNoktasi>();
        foreach (DataGridViewRow satir in labTablosu.Rows)
        {
            if (!satir.IsNewRow && SayiOku(satir.Cells[1].Value, out var c) && SayiOku(satir.Cells[2].Value, out var phi))
                noktalar.Add(new GeriAnalizLabNoktasi { Ad = satir.Cells[0].Value?.ToString() ?? string.Empty, C = c, Phi = phi });
        }
        return noktalar;
    }

    private void LabDegisti()
    {
        // Without a result, edits stay only in the grid. AnalizBitti attaches them to the next
        // result.
        if (Sonuc is null) return;

        Sonuc.LabNoktalari = LabTablosunuOku();
        tuval.Sonuc = Sonuc;
        tuval.Invalidate();
    }
    #endregion

    #region Çalıştırma

    /// <summary>
    /// Validates the inputs, builds the engine input and starts the background run. Each check that
    /// fails shows a message and returns before any state changes.
    /// </summary>
    private void Calistir()
    {
        if (calisiyor) return;

        if (malzemeKutusu.SelectedItem is not MalzemeSecenegi secenek)
        {
            QuadeLin.Ortak.Mesaj.Goster(U.Pick(TR.MalzemeSecilmedi, EN.MalzemeSecilmedi), U.Pick(TR.MesajBasligi, EN.MesajBasligi),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var model = modelKaynak();
        if (model is null)
        {
            QuadeLin.Ortak.Mesaj.Goster(U.Pick(TR.ModelYok, EN.ModelYok), U.Pick(TR.MesajBasligi, EN.MesajBasligi),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Duplicates are removed and the rest sorted. For example, 1.05, 0.95, 1.05 becomes [0.95,
        // 1.05], so the engine may get fewer than three targets.
        var hedefler = new[] { (double)hedef1Sayisi.Value, (double)hedef2Sayisi.Value, (double)hedef3Sayisi.Value }
            .Distinct().OrderBy(h => h).ToList();

        bool yuzeyKipi = yuzeyRadyo.Checked;
        // In surface mode, entry and exit closer than 0.05 are rejected. For example, 10.00 and
        // 10.04 are refused, while 10.00 and 10.05 pass.
        if (yuzeyKipi && Math.Abs((double)(girisXSayisi.Value - cikisXSayisi.Value)) < 0.05)
        {
            QuadeLin.Ortak.Mesaj.Goster(U.Pick(TR.GirisCikisAyni, EN.GirisCikisAyni), U.Pick(TR.MesajBasligi, EN.MesajBasligi),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Combo index 1 gives Standard, 2 gives High, and any other index, including -1, gives
        // Low. The five grid and search fields come from the ForQuality preset, and the rest of
        // the user's settings are kept.
        var arama = aramaAyari.Kopya();
        var kalite = aramaKalitesiKutusu.SelectedIndex switch
        {
            1 => SearchQuality.Standard,
            2 => SearchQuality.High,
            _ => SearchQuality.Low
        };
        var temel = SearchSettings.ForQuality(kalite);
        arama.MaximumNodes = temel.MaximumNodes;
        arama.RadiusIncrements = temel.RadiusIncrements;
        arama.GridNx = temel.GridNx;
        arama.GridNy = temel.GridNy;
        arama.RefinePasses = temel.RefinePasses;
        arama.Progress = null;

        // Depth is NaN unless surface mode and the depth box are both on. φ start and end are
        // ordered with Min and Max. The model passed is the result of Clone, not the object
        // modelKaynak returned.
        var girdi = new GeriAnalizGirdisi
        {
            Model = model.Clone(),
            MalzemeIndeksi = secenek.Indeks,
            Kip = yuzeyKipi ? GeriAnalizKipi.GirisCikis : GeriAnalizKipi.GlobalDairesel,
            Bilinmeyen = sabitCRadyo.Checked ? GeriAnalizBilinmeyen.ResidueSurtunme : GeriAnalizBilinmeyen.Koheziyon,
            GirisX = (double)girisXSayisi.Value,
            CikisX = (double)cikisXSayisi.Value,
            Derinlik = yuzeyKipi && derinlikOnay.Checked ? (double)derinlikSayisi.Value : double.NaN,
            Hedefler = hedefler.ToArray(),
            PhiBas = (double)Math.Min(phiBasSayisi.Value, phiSonSayisi.Value),
            PhiSon = (double)Math.Max(phiBasSayisi.Value, phiSonSayisi.Value),
            PhiAdim = (double)phiAdimSayisi.Value,
            CMax = (double)cMaksSayisi.Value,
            SabitC = (double)sabitCSayisi.Value,
            Arama = arama
        };
        // Saved so IleriDogrula can rerun the forward check with the same input later.
        sonGirdi = girdi;

        iptalKaynagi = new CancellationTokenSource();
        var belirtec = iptalKaynagi.Token;

        // Busy is set before the task starts, so a second click on Run or a parameter change
        // cannot slip in.
        MesgulAyarla(true);
        ilerlemeCubugu.Value = 0;
        durumEtiketi.Text = U.Pick(TR.Calisiyor, EN.Calisiyor);

        // The engine runs on the thread pool. The continuation runs whether the task succeeded,
        // failed or was cancelled, returns if the form is disposed, and otherwise posts
        // AnalizBitti to the UI thread. BeginInvoke throws InvalidOperationException when the
        // handle is gone, and that case is dropped.
        Task.Run(() => GeriAnalizMotoru.Calistir(girdi, IlerlemeBildir, belirtec)).ContinueWith(gorev =>
        {
            if (IsDisposed) return;
            try
            {
                BeginInvoke(new Action(() => AnalizBitti(gorev)));
            }
            catch (InvalidOperationException)
            {
            }
        });
    }

    /// <summary>
    /// Called from the background thread. The ratio is mapped to a percentage and clamped: 0.427
    /// gives 42 after truncation, 1.3 gives 100, and NaN gives 0. The update is posted to the UI
    /// thread and dropped if the form or its handle is gone.
    /// </summary>
    private void IlerlemeBildir(double oran, string mesaj)
    {
        try
        {
            if (IsDisposed || !IsHandleCreated) return;

            BeginInvoke(new Action(() =>
            {
                ilerlemeCubugu.Value = double.IsFinite(oran) ? (int)Math.Clamp(oran * 100d, 0d, 100d) : 0;
                durumEtiketi.Text = $"{TR.IlerlemeOnEki}{ilerlemeCubugu.Value}{TR.IlerlemeAyraci}{OrtakDil.Metin(mesaj)}";
            }));
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// Runs on the UI thread. Busy is cleared first, so the inputs come back even when the task
    /// failed.
    /// </summary>
    private void AnalizBitti(Task<GeriAnalizSonucu> gorev)
    {
        MesgulAyarla(false);
        iptalKaynagi?.Dispose();
        iptalKaynagi = null;

        if (gorev.IsFaulted)
        {
            // The innermost exception's message is shown in the status label and in a message box,
            // and the previous Sonuc stays.
            var hata = gorev.Exception?.GetBaseException().Message ?? TR.BilinmeyenHata;
            durumEtiketi.Text = U.Pick(TR.HataDurum, EN.HataDurum) + hata;
            QuadeLin.Ortak.Mesaj.Goster(U.Pick(TR.HataMesaji, EN.HataMesaji) + hata, U.Pick(TR.MesajBasligi, EN.MesajBasligi),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        var sonuc = gorev.Result;
        // The form's current lab rows and band are attached to the new result, so they carry over
        // into the canvas, the report and the caller.
        sonuc.LabNoktalari = LabTablosunuOku();
        sonuc.KorelasyonBandi = korelasyonBandi;
        Sonuc = sonuc;

        ilerlemeCubugu.Value = 100;
        // The status shows completed or cancelled, followed by the point count and duration,
        // formatted with the current culture.
        durumEtiketi.Text = (sonuc.IptalEdildi ? U.Pick(TR.IptalEdildi, EN.IptalEdildi) : U.Pick(TR.Tamamlandi, EN.Tamamlandi))
            + string.Format(CultureInfo.CurrentCulture, U.Pick(TR.NoktaSure, EN.NoktaSure), sonuc.Noktalar.Count, sonuc.SureSn);
        SonuclariGoster();
    }
    #endregion

    #region Sonuçlar

    /// <summary>
    /// Rebuilds every result view from Sonuc: canvas, grid, target list, φ selector, notes,
    /// summary, trial section and button states.
    /// </summary>
    private void SonuclariGoster()
    {
        var sonuc = Sonuc;
        tuval.Sonuc = sonuc;
        tuval.Invalidate();

        sonucTablosu.Columns.Clear();
        sonucTablosu.Rows.Clear();
        hedefSecimi.Items.Clear();
        ciktiMetni.Text = string.Empty;

        bool varMi = sonuc?.Noktalar is { Count: > 0 };
        // Provisional states. They are overridden at the end once the mode is known.
        ciftSecDugmesi.Enabled = uygulaDugmesi.Enabled = dogrulaDugmesi.Enabled = varMi;
        raporDugmesi.Enabled = varMi && !calisiyor;

        DenemeKesitiniGuncelle();

        if (sonuc is null || sonuc.Noktalar.Count == 0)
            return;

        // ResidueSurtunme means c is fixed and φ is solved. The grid then has one row per target:
        // target, φ or unreached text, and the verification value.
        bool phiBilinmeyen = sonuc.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme;
        var hedefler = sonuc.Hedefler.OrderBy(h => h).ToList();

        if (phiBilinmeyen)
        {
            sonucTablosu.Columns.Add(TR.HedefSutunu, U.Pick(TR.HedefBasligi, EN.HedefBasligi));
            sonucTablosu.Columns.Add(TR.PhiSonucSutunu, TR.PhiSonucBasligi);
            sonucTablosu.Columns.Add(TR.DogrulamaSutunu, U.Pick(TR.DogrulamaBasligi, EN.DogrulamaBasligi));

            foreach (var nokta in sonuc.Noktalar.OrderBy(n => n.Hedef))
            {
                sonucTablosu.Rows.Add(
                    nokta.Hedef.ToString(TR.HassasBicim, Kultur),
                    nokta.Ulasildi ? nokta.Phi.ToString(TR.HassasBicim, Kultur) : U.Pick(TR.Ulasilmadi, EN.Ulasilmadi),
                    nokta.DogrulamaGk.ToString(TR.GkBicimi, Kultur));
            }
        }
        else
        {
            sonucTablosu.Columns.Add(TR.PhiSutunu, TR.LabPhi);
            foreach (var hedef in hedefler)
            {
                sonucTablosu.Columns.Add(TR.HedefSutunOnEki + hedef.ToString(TR.HassasBicim, CultureInfo.InvariantCulture),
                    TR.HedefBaslikOnEki + hedef.ToString(TR.HassasBicim, Kultur) + TR.HedefBaslikSonEki);
            }

            // c-unknown layout: one row per distinct finite φ, one column per sorted target. Each
            // cell matches on target and φ within 1e-9 and shows the empty marker, the unreached
            // text, the zero-enough marker or c, and an unverified mark when not verified.
            foreach (var phi in sonuc.Noktalar.Select(n => n.Phi).Where(double.IsFinite).Distinct().OrderBy(p => p))
            {
                var satir = new List<object> { phi.ToString(TR.SayiBicimi, Kultur) };
                foreach (var hedef in hedefler)
                {
                    var nokta = sonuc.Noktalar.FirstOrDefault(n => Math.Abs(n.Hedef - hedef) < 1e-9 && Math.Abs(n.Phi - phi) < 1e-9);
                    satir.Add(nokta is null
                        ? TR.BosHucre
                        : !nokta.Ulasildi
                            ? U.Pick(TR.Ulasilmadi, EN.Ulasilmadi)
                            : (nokta.SifirYeterli ? TR.SifirYeterli : nokta.C.ToString(TR.HassasBicim, Kultur))
                              + (nokta.Dogrulandi ? string.Empty : TR.DogrulanmadiIsareti));
                }
                sonucTablosu.Rows.Add(satir.ToArray());
            }

            foreach (var hedef in hedefler)
                hedefSecimi.Items.Add(hedef.ToString(TR.HassasBicim, Kultur));

            // The default target is the one equal to 1 if present, otherwise the first. For [0.95,
            // 1.00, 1.05] that is index 1.
            var birIndeksi = hedefler.FindIndex(h => Math.Abs(h - 1d) < 1e-9);
            hedefSecimi.SelectedIndex = birIndeksi >= 0 ? birIndeksi : 0;

            var philer = sonuc.Noktalar.Select(n => n.Phi).Where(double.IsFinite).ToArray();
            if (philer.Length != 0)
            {
                // The φ selector is limited to the floor of the smallest and the ceiling of the
                // largest computed φ, within 1..50. For example, 12.5..37.5 gives 12..38. It
                // starts at the chosen pair's φ, or else at the average.
                phiSecimi.Minimum = (decimal)Math.Max(1d, Math.Floor(philer.Min()));
                phiSecimi.Maximum = (decimal)Math.Min(50d, Math.Ceiling(philer.Max()));
                phiSecimi.Value = Sinir(phiSecimi, sonuc.CiftSecildi ? sonuc.SeciliPhi : philer.Average());
            }
        }

        ciktiMetni.Text = SonucMetni(sonuc);
        OzetGuncelle();

        // In φ-unknown mode the pair comes from SeciliCift automatically, so pair selection and
        // the selectors are disabled and apply is always available. In c-unknown mode apply waits
        // for a chosen pair, and verify is enabled in φ-unknown mode or once a pair is chosen.
        ciftSecDugmesi.Enabled = !phiBilinmeyen;
        hedefSecimi.Enabled = phiSecimi.Enabled = !phiBilinmeyen;
        uygulaDugmesi.Enabled = phiBilinmeyen || sonuc.CiftSecildi;
        dogrulaDugmesi.Enabled = (!phiBilinmeyen && sonuc.CiftSecildi) | phiBilinmeyen;
    }

    /// <summary>
    /// Returns (NaN, NaN, NaN) when there is nothing to select, and callers test c or φ with
    /// IsFinite.
    /// </summary>
    private (double Hedef, double Phi, double C) SeciliCift()
    {
        var sonuc = Sonuc;
        if (sonuc is null)
            return (double.NaN, double.NaN, double.NaN);

        if (sonuc.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme)
        {
            // φ-unknown mode takes the reached point whose target is nearest to 1, paired with the
            // fixed c of the result.
            var nokta = sonuc.Noktalar.OrderBy(n => Math.Abs(n.Hedef - 1d)).FirstOrDefault(n => n.Ulasildi);
            return nokta is not null
                ? (nokta.Hedef, nokta.Phi, sonuc.SabitC)
                : (double.NaN, double.NaN, double.NaN);
        }

        if (hedefSecimi.SelectedIndex < 0)
            return (double.NaN, double.NaN, double.NaN);

        // Sorting Hedefler here matches the sorted order used to fill hedefSecimi, so the combo
        // index points at the same target.
        var hedef = sonuc.Hedefler.OrderBy(h => h).ElementAt(hedefSecimi.SelectedIndex);
        var phi = (double)phiSecimi.Value;
        return (hedef, phi, sonuc.CAt(hedef, phi));
    }

    private void OzetGuncelle()
    {
        var (hedef, phi, c) = SeciliCift();
        // A NaN c, whether from no selection or from CAt, shows the no-summary text instead of
        // numbers.
        ozetEtiketi.Text = double.IsFinite(c)
            ? string.Format(Kultur, U.Pick(TR.Ozet, EN.Ozet), c, phi, hedef)
            : U.Pick(TR.OzetYok, EN.OzetYok);
    }

    /// <summary>
    /// Stores the current target, φ and c as the chosen pair on the result. It does nothing if c is
    /// not finite.
    /// </summary>
    private void CiftiSec()
    {
        var sonuc = Sonuc;
        var (hedef, phi, c) = SeciliCift();
        if (sonuc is null || !double.IsFinite(c))
            return;

        sonuc.CiftSecildi = true;
        sonuc.SeciliHedef = hedef;
        sonuc.SeciliPhi = phi;
        sonuc.SeciliC = c;

        uygulaDugmesi.Enabled = true;
        dogrulaDugmesi.Enabled = true;
        // The canvas and the trial section are redrawn, since KritikSecimi may depend on the
        // chosen pair.
        tuval.Sonuc = sonuc;
        tuval.Invalidate();
        DenemeKesitiniGuncelle();
    }

    /// <summary>
    /// Makes sure a pair is chosen, asks for confirmation showing the new and old c and φ, and
    /// writes through malzemeYazici only on Yes.
    /// </summary>
    private void MalzemeyeUygula()
    {
        var sonuc = Sonuc;
        if (sonuc is null)
            return;

        if (sonuc.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme)
        {
            var (hedef, phi, c) = SeciliCift();
            if (!double.IsFinite(phi))
                return;

            sonuc.CiftSecildi = true;
            sonuc.SeciliHedef = hedef;
            sonuc.SeciliPhi = phi;
            sonuc.SeciliC = c;
        }
        else if (!sonuc.CiftSecildi)
        {
            // In c-unknown mode without a chosen pair, the current selection is taken. If its c is
            // NaN, nothing is chosen and the check below returns.
            CiftiSec();
        }

        if (!sonuc.CiftSecildi)
            return;

        if (QuadeLin.Ortak.Mesaj.Goster(
                string.Format(Kultur, U.Pick(TR.UygulaSoru, EN.UygulaSoru), sonuc.MalzemeAdi, sonuc.SeciliC, sonuc.SeciliPhi, sonuc.EskiC, sonuc.EskiPhi),
                U.Pick(TR.CiftKabul, EN.CiftKabul), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        malzemeYazici(sonuc.MalzemeIndeksi, sonuc.SeciliC, sonuc.SeciliPhi);
        durumEtiketi.Text = U.Pick(TR.Uygulandi, EN.Uygulandi);
    }

    /// <summary>
    /// Runs a single forward calculation with the chosen pair, or the current selection, on the
    /// input of the last run and shows the result in the status label.
    /// </summary>
    private void IleriDogrula()
    {
        var sonuc = Sonuc;
        var girdi = sonGirdi;
        if (sonuc is null || girdi is null || calisiyor)
            return;

        // Both values come from the same source: the stored pair, or the same UI selection read
        // twice.
        double c = sonuc.CiftSecildi ? sonuc.SeciliC : SeciliCift().C;
        double phi = sonuc.CiftSecildi ? sonuc.SeciliPhi : SeciliCift().Phi;
        if (!double.IsFinite(c) || !double.IsFinite(phi))
            return;

        durumEtiketi.Text = U.Pick(TR.Dogrulaniyor, EN.Dogrulaniyor);
        MesgulAyarla(true);
        // The forward run gets the default token, so Cancel is kept disabled for it.
        iptalDugmesi.Enabled = false;

        // Same hand-off pattern as Calistir: the continuation posts to the UI thread, and a
        // failure shows the innermost exception's message or the unknown-error text.
        Task.Run(() => GeriAnalizMotoru.IleriGk(girdi, c, phi, out _, default)).ContinueWith(gorev =>
        {
            try
            {
                if (IsDisposed) return;

                BeginInvoke(new Action(() =>
                {
                    MesgulAyarla(false);
                    durumEtiketi.Text = !gorev.IsFaulted
                        ? string.Format(Kultur, U.Pick(TR.DogrulamaSonucu, EN.DogrulamaSonucu), c, phi, gorev.Result)
                        : gorev.Exception?.GetBaseException().Message ?? TR.BilinmeyenHata;
                }));
            }
            catch (InvalidOperationException)
            {
            }
        });
    }

    /// <summary>
    /// The old image is detached before it is disposed, so the PictureBox never holds a disposed
    /// image.
    /// </summary>
    private void DenemeKesitiniGuncelle()
    {
        var eskiResim = kesitResmi.Image;
        kesitResmi.Image = null;
        eskiResim?.Dispose();
        ipucu.SetToolTip(kesitResmi, string.Empty);

        var sonuc = Sonuc;
        // Each missing input has its own text: no result points, no trial surfaces, or no model.
        if (sonuc is null || sonuc.Noktalar.Count == 0)
        {
            kesitBilgisi.Text = U.Pick(TR.DenemeSonucYok, EN.DenemeSonucYok);
            return;
        }

        if (sonuc.DenemeYuzeyleri.Count == 0)
        {
            kesitBilgisi.Text = U.Pick(TR.DenemeYuzeyYok, EN.DenemeYuzeyYok);
            return;
        }

        var model = modelKaynak();
        if (model is null)
        {
            kesitBilgisi.Text = U.Pick(TR.KesitModelYok, EN.KesitModelYok);
            return;
        }

        try
        {
            // Renders a 1400×760 PNG for the critical selection. The decoded image is copied into
            // a new Bitmap, because GDI+ needs the source stream kept open for an image loaded
            // with Image.FromStream, and this stream closes at the end of the block.
            var secilen = GeriAnalizGrafik.KritikSecimi(sonuc).Item2;
            var kesitPng = GeriAnalizGrafik.DenemeKesitPng(model, sonuc, secilen, 1400, 760);
            if (kesitPng != null)
            {
                using var ms = new MemoryStream(kesitPng);
                using var goruntu = Image.FromStream(ms);
                kesitResmi.Image = new Bitmap(goruntu);
            }

            // The description and tooltip are set even when the PNG is null, so the text is still
            // shown without a picture.
            kesitBilgisi.Text = ReportBuilder.GeriAnalizTarananAciklamasi(sonuc, secilen);
            ipucu.SetToolTip(kesitResmi, ReportBuilder.GeriAnalizAramaMetni(sonuc));
        }
        catch (Exception hata)
        {
            // Any rendering error is shown in the info label instead of propagating.
            kesitBilgisi.Text = U.Pick(TR.DenemeHata, EN.DenemeHata) + hata.Message;
        }
    }
    #endregion

    #region Rapor

    /// <summary>
    /// Writes a Word report of the current result after the user picks a file. It refuses while a
    /// run is active or when there are no points.
    /// </summary>
    private void RaporYaz()
    {
        var sonuc = Sonuc;
        if (sonuc is null || sonuc.Noktalar.Count == 0 || calisiyor)
        {
            QuadeLin.Ortak.Mesaj.Goster(
                U.Pick(TR.AciklayacakSonucYok, EN.AciklayacakSonucYok),
                U.Pick(TR.Bilgi, EN.Bilgi), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var model = modelKaynak();
        if (model is null)
        {
            QuadeLin.Ortak.Mesaj.Goster(
                U.Pick(TR.ModelAcik, EN.ModelAcik),
                U.Pick(TR.Bilgi, EN.Bilgi), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        using var parametreDlg = new SaveFileDialog
        {
            Title = U.Pick(TR.RaporBaslik, EN.RaporBaslik),
            Filter = U.T.WordFile.S + "|*.docx",
            FileName = TR.RaporDosyaAdi + DateTime.Now.ToString("yyyy-MM-dd-HHmm", CultureInfo.InvariantCulture) + ".docx"
        };

        if (parametreDlg.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            // The lab rows and band are attached just before writing, so edits made since the last
            // run appear in the report.
            sonuc.LabNoktalari = LabTablosunuOku();
            sonuc.KorelasyonBandi = korelasyonBandi;

            var icerik = new ReportContent
            {
                Model = model,
                Info = RaporBilgisi ?? new ReportProjectInfo(),
                GeriAnaliz = sonuc,
                Solver = aramaAyari.Solver
            };
            ReportBuilder.WriteGeriAnalizRaporu(parametreDlg.FileName, icerik);
            durumEtiketi.Text = U.Pick(TR.TamamRapor, EN.TamamRapor) + Path.GetFileName(parametreDlg.FileName);
            QuadeLin.Ortak.Mesaj.Goster(
                U.Pick(TR.SaveOk, EN.SaveOk) + Environment.NewLine + parametreDlg.FileName,
                U.Pick(TR.Bilgi, EN.Bilgi), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception hata)
        {
            QuadeLin.Ortak.Mesaj.Goster(
                U.Pick(TR.SaveErr, EN.SaveErr) + hata.Message,
                U.Pick(TR.Bilgi, EN.Bilgi), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
    #endregion

    /// <summary>
    /// While a run is active, closing asks first. No keeps the form open. Yes signals cancellation
    /// and closes, and the pending continuation then finds the form disposed or fails BeginInvoke
    /// and is dropped.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (calisiyor)
        {
            if (QuadeLin.Ortak.Mesaj.Goster(
                U.Pick(TR.IptalKapat, EN.IptalKapat),
                U.Pick(TR.MesajBasligi, EN.MesajBasligi), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            iptalKaynagi?.Cancel();
        }

        // The latest lab rows and band are saved into Sonuc, so a caller reading Sonuc after close
        // gets them.
        if (Sonuc is not null)
        {
            Sonuc.LabNoktalari = LabTablosunuOku();
            Sonuc.KorelasyonBandi = korelasyonBandi;
        }

        base.OnFormClosing(e);
    }

    /// <summary>
    /// Disposes the tooltip and the trial-section bitmap, which are not released through the form's
    /// control tree.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ipucu.Dispose();
            kesitResmi.Image?.Dispose();
            kesitResmi.Image = null;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Combo item. ToString returns the name for display, and Indeks is the position in the full
    /// material list, not in the combo.
    /// </summary>
    private sealed record MalzemeSecenegi(int Indeks, string Ad)
    {
        public override string ToString() => Ad;
    }
}
