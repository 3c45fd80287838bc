using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Ui.Sekmeler;

// The plan tab's designer part: the drawing panes on the left, the four input pages on the right
// (soil, area, piles, drawing tools), each page a scrolling column of labelled rows.
public sealed partial class KazikPlanSekmesi
{
    // Buttons for the plan commands that have no place among the page fields above.
    private Button sigdirDugmesi;
    private Button dogrulaDugmesi;
    private Button kesitDugmesi;
    private Button disaAktarDugmesi;
    private Button numaralaDugmesi;
    private Button hizalaDugmesi;
    private Button kopyalaDugmesi;

    private void InitializeComponent()
    {
        anaBolucu = new SplitContainer();
        cizimBolucu = new SplitContainer();
        planPaneli = new Panel();
        planTuvali = new KazikPlanTuvali();
        planDurumEtiketi = new Label();
        kesitPaneli = new Panel();
        kesitTuvali = new KesitTuvali();
        kesitEtiketi = new Label();
        sayfalar = new TabControl();
        zeminSayfasi = new TabPage();
        zeminSekmesi = new ZeminSekmesi();
        alanSayfasi = new TabPage();
        alanTablosu = new TableLayoutPanel();
        alanAkisi = new FlowLayoutPanel();
        alanAracAkisi = new FlowLayoutPanel();
        alanBaslikEtiketi = new Label();
        alanAciklamaEtiketi = new Label();
        alanDugmesi1 = new Button();
        alanDugmesi2 = new Button();
        alanDugmesi3 = new Button();
        dikdortgenPaneli = new Panel();
        dikdortgenBaslikEtiketi = new Label();
        dikdortgenDugmesi1 = new Button();
        dikdortgenDugmesi2 = new Button();
        dikdortgenGenislikAkisi = new FlowLayoutPanel();
        dikdortgenGenislikEtiketi = new Label();
        dikdortgenGenislikNum = new NumericUpDown();
        dikdortgenBoyAkisi = new FlowLayoutPanel();
        dikdortgenBoyEtiketi = new Label();
        dikdortgenBoyNum = new NumericUpDown();
        dikdortgenOlusturDugmesi = new Button();
        dairePaneli = new Panel();
        daireBaslikEtiketi = new Label();
        daireAkisi1 = new FlowLayoutPanel();
        daireEtiketi1 = new Label();
        daireNum1 = new NumericUpDown();
        daireAkisi2 = new FlowLayoutPanel();
        daireEtiketi2 = new Label();
        daireNum2 = new NumericUpDown();
        daireDisAkisi = new FlowLayoutPanel();
        daireDisEtiketi = new Label();
        daireDisNum = new NumericUpDown();
        daireIcAkisi = new FlowLayoutPanel();
        daireIcEtiketi = new Label();
        daireIcNum = new NumericUpDown();
        daireAciklamaEtiketi = new Label();
        daireOlusturDugmesi = new Button();
        kenarBaslikEtiketi = new Label();
        kenarAciklamaEtiketi = new Label();
        kenarDugmesi1 = new Button();
        kenarDugmesi2 = new Button();
        kenarGridi = new DataGridView();
        kazikSayfasi = new TabPage();
        kazikTablosu = new TableLayoutPanel();
        kazikAkisi = new FlowLayoutPanel();
        kazikAracAkisi = new FlowLayoutPanel();
        kazikBaslikEtiketi = new Label();
        urunAkisi = new FlowLayoutPanel();
        urunEtiketi = new Label();
        urunCb = new ComboBox();
        kritikDonatiTopAkisi = new FlowLayoutPanel();
        kritikDonatiTopEtiketi = new Label();
        kritikDonatiTopNum = new NumericUpDown();
        kazikAkisi2 = new FlowLayoutPanel();
        kazikEtiketi2 = new Label();
        kazikNum2 = new NumericUpDown();
        kazikAkisi3 = new FlowLayoutPanel();
        kazikEtiketi3 = new Label();
        kazikNum3 = new NumericUpDown();
        sinifAkisi = new FlowLayoutPanel();
        sinifEtiketi = new Label();
        sinifCb = new ComboBox();
        sinifAciklamaEtiketi = new Label();
        donatiAkisi = new FlowLayoutPanel();
        donatiSinifAkisi = new FlowLayoutPanel();
        donatiSinifEtiketi = new Label();
        donatiSinifCb = new ComboBox();
        anaCapGrupAkisi = new FlowLayoutPanel();
        anaCapAkisi = new FlowLayoutPanel();
        anaCapEtiketi = new Label();
        anaCapNum = new NumericUpDown();
        yatayOlusturChk = new CheckBox();
        donatiEtiketi = new Label();
        donatiAciklamaEtiketi = new Label();
        genisletImkansizAkisi = new FlowLayoutPanel();
        genisletImkansizEtiketi = new Label();
        genisletImkansizChk = new CheckBox();
        genisletMaksAkisi = new FlowLayoutPanel();
        genisletMaksEtiketi = new Label();
        genisletMaksNum = new NumericUpDown();
        yatayToleransAkisi = new FlowLayoutPanel();
        yatayToleransEtiketi = new Label();
        yatayToleransNum = new NumericUpDown();
        etriyeSinifAkisi = new FlowLayoutPanel();
        etriyeSinifEtiketi = new Label();
        etriyeSinifCb = new ComboBox();
        pasoDoldurChk = new CheckBox();
        genisletLimitliChk = new CheckBox();
        limitliLabel = new Label();
        kazikAciklamaEtiketi = new Label();
        gizliEtiket1 = new Label();
        gizliAkis1 = new FlowLayoutPanel();
        gizliEtiket2 = new Label();
        gizliNum1 = new NumericUpDown();
        gizliAkis2 = new FlowLayoutPanel();
        gizliEtiket3 = new Label();
        gizliNum2 = new NumericUpDown();
        gizliAciklamaEtiketi1 = new Label();
        gizliAkis3 = new FlowLayoutPanel();
        gizliEtiket4 = new Label();
        gizliNum3 = new NumericUpDown();
        gizliAciklamaEtiketi2 = new Label();
        cizimAyarAkisi = new FlowLayoutPanel();
        cizimAyarPaneli = new Panel();
        cizimAyarEtiketi = new Label();
        cizimAyarChk = new CheckBox();
        cizimAyarDeger1Akisi = new FlowLayoutPanel();
        cizimAyarDeger1Etiketi = new Label();
        cizimAyarDeger1Num = new NumericUpDown();
        autoAkisi = new FlowLayoutPanel();
        autoEtiketi = new Label();
        autoCb = new ComboBox();
        designerAkisi = new FlowLayoutPanel();
        designerEtiketi = new Label();
        designerCb = new ComboBox();
        cizimAyarDeger2Akisi = new FlowLayoutPanel();
        cizimAyarDeger2Etiketi = new Label();
        cizimAyarDeger2Num = new NumericUpDown();
        ekSecimAkisi = new FlowLayoutPanel();
        ekSecimEtiketi = new Label();
        ekSecimCb = new ComboBox();
        gizliEtiket5 = new Label();
        cizimAyarNotEtiketi = new Label();
        gizliEtiket6 = new Label();
        cizimAyarDugmesi = new Button();
        gizliAciklamaEtiketi3 = new Label();
        cizimAyarSonucEtiketi = new Label();
        kesitSecimAkisi = new FlowLayoutPanel();
        kesitSecimEtiketi = new Label();
        kesitSecimCb = new ComboBox();
        kesitAkisi1 = new FlowLayoutPanel();
        kesitEtiketi1 = new Label();
        kesitNum1 = new NumericUpDown();
        kesitAkisi2 = new FlowLayoutPanel();
        kesitEtiketi2 = new Label();
        kesitNum2 = new NumericUpDown();
        kesitAkisi3 = new FlowLayoutPanel();
        kesitEtiketi3 = new Label();
        kesitNum3 = new NumericUpDown();
        kesitAkisi4 = new FlowLayoutPanel();
        kesitEtiketi4 = new Label();
        kesitNum4 = new NumericUpDown();
        dayanakAkisi = new FlowLayoutPanel();
        dayanakEtiketi = new Label();
        dayanakCb = new ComboBox();
        dayanakNotEtiketi = new Label();
        dayanakAciklamaEtiketi = new Label();
        dayanakMetni = new TextBox();
        tekilAkisi = new FlowLayoutPanel();
        tekilEtiketi = new Label();
        tekilNum = new NumericUpDown();
        tekilChk = new CheckBox();
        tekilAciklamaEtiketi = new Label();
        diziPaneli = new Panel();
        diziDugmesi1 = new Button();
        diziDugmesi2 = new Button();
        diziBaslikEtiketi = new Label();
        diziAciklamaEtiketi = new Label();
        diziDugmesi3 = new Button();
        aralikPaneli = new Panel();
        aralikBaslikEtiketi = new Label();
        aralikAciklamaEtiketi = new Label();
        aralikAkisi1 = new FlowLayoutPanel();
        aralikEtiketi1 = new Label();
        aralikNum1 = new NumericUpDown();
        aralikAkisi2 = new FlowLayoutPanel();
        aralikEtiketi2 = new Label();
        aralikNum2 = new NumericUpDown();
        aralikAkisi3 = new FlowLayoutPanel();
        aralikEtiketi3 = new Label();
        aralikNum3 = new NumericUpDown();
        aralikDugmesi1 = new Button();
        aralikDugmesi2 = new Button();
        aralikNotEtiketi = new Label();
        gizliPanel = new Panel();
        gizliPanelBaslikEtiketi = new Label();
        gizliPanelAciklamaEtiketi = new Label();
        gizliPanelAkisi1 = new FlowLayoutPanel();
        gizliPanelEtiketi1 = new Label();
        gizliPanelNum1 = new NumericUpDown();
        gizliPanelAkisi2 = new FlowLayoutPanel();
        gizliPanelEtiketi2 = new Label();
        gizliPanelNum2 = new NumericUpDown();
        gizliPanelDugmesi1 = new Button();
        gizliPanelDugmesi2 = new Button();
        gizliPanelNotEtiketi = new Label();
        aktarPaneli = new Panel();
        aktarBaslikEtiketi = new Label();
        aktarAciklamaEtiketi = new Label();
        aktarAkisi1 = new FlowLayoutPanel();
        aktarEtiketi1 = new Label();
        aktarMetni1 = new TextBox();
        aktarDugmeAkisi = new FlowLayoutPanel();
        aktarDugmesi1 = new Button();
        aktarDugmesi2 = new Button();
        aktarDugmesi3 = new Button();
        aktarDugmesi4 = new Button();
        aktarAkisi2 = new FlowLayoutPanel();
        aktarEtiketi2 = new Label();
        aktarMetni2 = new TextBox();
        aktarAkisi3 = new FlowLayoutPanel();
        aktarEtiketi3 = new Label();
        aktarMetni3 = new TextBox();
        aktarDugmesi5 = new Button();
        aktarAkisi4 = new FlowLayoutPanel();
        aktarEtiketi4 = new Label();
        aktarMetni4 = new TextBox();
        aktarAkisi5 = new FlowLayoutPanel();
        aktarEtiketi5 = new Label();
        aktarMetni5 = new TextBox();
        aktarDugmesi6 = new Button();
        aktarNotEtiketi = new Label();
        cizimSayfasi = new TabPage();
        cizimTablosu = new TableLayoutPanel();
        cizimAkisi = new FlowLayoutPanel();
        cizimAracAkisi = new FlowLayoutPanel();
        cizimBaslikEtiketi = new Label();
        cizimDugmesi1 = new Button();
        cizimDugmesi2 = new Button();
        cizimDugmesi3 = new Button();
        cizimDugmesi4 = new Button();
        cizimDugmesi5 = new Button();
        cizimNotEtiketi = new Label();
        cizimDugmesi6 = new Button();
        ortoKilidiChk = new CheckBox();
        izgarayaYakalaChk = new CheckBox();
        cizgiUcunaYakalaChk = new CheckBox();
        numaraGosterChk = new CheckBox();
        sigdirDugmesi = new Button();
        dogrulaDugmesi = new Button();
        kesitDugmesi = new Button();
        disaAktarDugmesi = new Button();
        numaralaDugmesi = new Button();
        hizalaDugmesi = new Button();
        kopyalaDugmesi = new Button();

        SuspendLayout();

        // ---- drawing panes ----
        anaBolucu.Dock = DockStyle.Fill;
        anaBolucu.Name = "anaBolucu";
        anaBolucu.Panel1.Controls.Add(cizimBolucu);
        anaBolucu.Panel2.Controls.Add(sayfalar);
        cizimBolucu.Dock = DockStyle.Fill;
        cizimBolucu.Name = "cizimBolucu";
        cizimBolucu.Panel1.Controls.Add(planPaneli);
        cizimBolucu.Panel2.Controls.Add(kesitPaneli);
        planPaneli.Dock = DockStyle.Fill;
        planPaneli.Controls.Add(planTuvali);
        planPaneli.Controls.Add(planDurumEtiketi);
        planTuvali.Dock = DockStyle.Fill;
        planTuvali.Name = "planTuvali";
        planDurumEtiketi.Dock = DockStyle.Bottom;
        planDurumEtiketi.Height = 40;
        planDurumEtiketi.Name = "planDurumEtiketi";
        planDurumEtiketi.Text = "Hazır.";
        kesitPaneli.Dock = DockStyle.Fill;
        kesitPaneli.Controls.Add(kesitTuvali);
        kesitPaneli.Controls.Add(kesitEtiketi);
        kesitTuvali.Dock = DockStyle.Fill;
        kesitTuvali.Name = "kesitTuvali";
        kesitEtiketi.Dock = DockStyle.Bottom;
        kesitEtiketi.Height = 40;
        kesitEtiketi.Name = "kesitEtiketi";

        // ---- pages ----
        sayfalar.Dock = DockStyle.Fill;
        sayfalar.Name = "sayfalar";
        sayfalar.TabPages.Add(zeminSayfasi);
        sayfalar.TabPages.Add(alanSayfasi);
        sayfalar.TabPages.Add(kazikSayfasi);
        sayfalar.TabPages.Add(cizimSayfasi);
        zeminSayfasi.Text = "Zemin";
        zeminSayfasi.Controls.Add(zeminSekmesi);
        zeminSekmesi.Dock = DockStyle.Fill;
        zeminSekmesi.Name = "zeminSekmesi";
        alanSayfasi.Text = "Temel alanı";
        kazikSayfasi.Text = "Kazıklar";
        cizimSayfasi.Text = "Çizim";
        SayfaKur(alanSayfasi, alanTablosu, alanAkisi);
        SayfaKur(kazikSayfasi, kazikTablosu, kazikAkisi);
        SayfaKur(cizimSayfasi, cizimTablosu, cizimAkisi);

        // ---- area page ----
        Baslik(alanBaslikEtiketi, "Temel alanı");
        Aciklama(alanAciklamaEtiketi, "Alanı bir DXF planından okuyun, tuvalde seçilen çizgilerden kurun ya da ölçüleriyle girin.");
        Akis(alanAracAkisi, FlowDirection.LeftToRight);
        Dugme(alanDugmesi1, "DXF'ten oku…", IceAktarClick);
        Dugme(alanDugmesi2, "Seçili çizgilerden alan", AlaniDondurClick);
        Dugme(alanDugmesi3, "Çizimi kaldır", CizimiKaldirClick);
        alanAracAkisi.Controls.AddRange(new Control[] { alanDugmesi1, alanDugmesi2, alanDugmesi3 });

        Baslik(dikdortgenBaslikEtiketi, "Dikdörtgen alan");
        Dugme(dikdortgenDugmesi1, "Çizgi seç", CizgiSecKipiClick);
        Dugme(dikdortgenDugmesi2, "Serbest çiz", CizimeBaslaClick);
        Satir(dikdortgenGenislikAkisi, dikdortgenGenislikEtiketi, "Genişlik (m)", dikdortgenGenislikNum);
        Sayi(dikdortgenGenislikNum, 1, 1000, 2, 20);
        Satir(dikdortgenBoyAkisi, dikdortgenBoyEtiketi, "Boy (m)", dikdortgenBoyNum);
        Sayi(dikdortgenBoyNum, 1, 1000, 2, 30);
        Dugme(dikdortgenOlusturDugmesi, "Dikdörtgen alan kur", DikdortgenOlusturClick);
        Yigin(dikdortgenPaneli, dikdortgenBaslikEtiketi, dikdortgenDugmesi1, dikdortgenDugmesi2,
            dikdortgenGenislikAkisi, dikdortgenBoyAkisi, dikdortgenOlusturDugmesi);

        Baslik(daireBaslikEtiketi, "Dairesel alan");
        Satir(daireAkisi1, daireEtiketi1, "Merkez X (m)", daireNum1);
        Sayi(daireNum1, -100000, 100000, 2, 0);
        Satir(daireAkisi2, daireEtiketi2, "Merkez Y (m)", daireNum2);
        Sayi(daireNum2, -100000, 100000, 2, 0);
        Satir(daireDisAkisi, daireDisEtiketi, "Dış çap (m)", daireDisNum);
        Sayi(daireDisNum, 1, 500, 2, 20);
        Satir(daireIcAkisi, daireIcEtiketi, "İç çap (m)", daireIcNum);
        Sayi(daireIcNum, 0, 499, 2, 0);
        Aciklama(daireAciklamaEtiketi, "İç çap sıfırsa dolu daire, değilse halka kurulur.");
        Dugme(daireOlusturDugmesi, "Dairesel alan kur", DaireOlusturClick);
        Yigin(dairePaneli, daireBaslikEtiketi, daireAkisi1, daireAkisi2, daireDisAkisi, daireIcAkisi,
            daireAciklamaEtiketi, daireOlusturDugmesi);

        Baslik(kenarBaslikEtiketi, "Kenarlar");
        Aciklama(kenarAciklamaEtiketi, "Kenar çekme ve taşırma mesafelerini tabloya yazıp uygulayın.");
        Dugme(kenarDugmesi1, "Tuvalde kenar seç", KenarSecClick);
        Dugme(kenarDugmesi2, "Kenarları uygula", KenarlariUygulaClick);
        kenarGridi.Name = "kenarGridi";
        kenarGridi.Size = new Size(440, 180);
        kenarGridi.AllowUserToAddRows = false;
        kenarGridi.AllowUserToDeleteRows = false;
        kenarGridi.RowHeadersVisible = false;
        kenarGridi.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        kenarGridi.BackgroundColor = Color.White;

        alanAkisi.Controls.AddRange(new Control[]
        {
            alanBaslikEtiketi, alanAciklamaEtiketi, alanAracAkisi, dikdortgenPaneli, dairePaneli,
            kenarBaslikEtiketi, kenarAciklamaEtiketi, kenarDugmesi1, kenarDugmesi2, kenarGridi,
        });

        // ---- pile page ----
        Baslik(kazikBaslikEtiketi, "Kazık tanımı ve yerleşim");
        Akis(kazikAracAkisi, FlowDirection.TopDown);
        kazikAracAkisi.Name = "kazikAracAkisi";

        Satir(urunAkisi, urunEtiketi, "Kazık tipi", urunCb);
        Liste(urunCb, new object[]
        {
            nameof(KazikTipi.ForeKazik), nameof(KazikTipi.Cfa), nameof(KazikTipi.MikroKazik),
            nameof(KazikTipi.CakmaPrekast), nameof(KazikTipi.CakmaCelikBoru), nameof(KazikTipi.PlastikKazik),
            nameof(KazikTipi.Baret), nameof(KazikTipi.Franki),
        });
        Satir(kritikDonatiTopAkisi, kritikDonatiTopEtiketi, "Çap (cm)", kritikDonatiTopNum);
        Sayi(kritikDonatiTopNum, 10, 300, 0, 80);
        Satir(kazikAkisi2, kazikEtiketi2, "Kazık başı derinliği (m)", kazikNum2);
        Sayi(kazikNum2, 0, 50, 2, 1.5m);
        Satir(kazikAkisi3, kazikEtiketi3, "Kazık boyu (m)", kazikNum3);
        Sayi(kazikNum3, 1, 120, 1, 20);
        Satir(sinifAkisi, sinifEtiketi, "Beton sınıfı", sinifCb);
        Liste(sinifCb, Array.Empty<object>());
        Aciklama(sinifAciklamaEtiketi, "");

        // Steel pile: steel class, pipe wall and fill.
        Akis(donatiAkisi, FlowDirection.TopDown);
        Satir(donatiSinifAkisi, donatiSinifEtiketi, "Çelik sınıfı", donatiSinifCb);
        Liste(donatiSinifCb, Array.Empty<object>());
        Akis(anaCapGrupAkisi, FlowDirection.TopDown);
        Satir(anaCapAkisi, anaCapEtiketi, "Boru et kalınlığı (mm)", anaCapNum);
        Sayi(anaCapNum, 0, 200, 1, 0);
        Secim(yatayOlusturChk, "Boru içi beton dolu");
        anaCapGrupAkisi.Controls.AddRange(new Control[] { anaCapAkisi, yatayOlusturChk });
        Aciklama(donatiEtiketi, "");
        Aciklama(donatiAciklamaEtiketi, "Et kalınlığı boş bırakılırsa dolu kesit varsayılır.");
        donatiAkisi.Controls.AddRange(new Control[] { donatiSinifAkisi, anaCapGrupAkisi, donatiEtiketi, donatiAciklamaEtiketi });

        // Micropile: steel pipe and grout.
        Akis(genisletImkansizAkisi, FlowDirection.TopDown);
        Baslik(genisletImkansizEtiketi, "Mikro kazık borusu");
        Secim(genisletImkansizChk, "Çelik boru var");
        Satir(genisletMaksAkisi, genisletMaksEtiketi, "Boru dış çapı (mm)", genisletMaksNum);
        Sayi(genisletMaksNum, 0, 500, 1, 0);
        Satir(yatayToleransAkisi, yatayToleransEtiketi, "Boru et kalınlığı (mm)", yatayToleransNum);
        Sayi(yatayToleransNum, 0, 50, 1, 0);
        Satir(etriyeSinifAkisi, etriyeSinifEtiketi, "Boru çelik sınıfı", etriyeSinifCb);
        Liste(etriyeSinifCb, Array.Empty<object>());
        Secim(pasoDoldurChk, "Boru içi şerbet dolu");
        Secim(genisletLimitliChk, "Boru dışı şerbet dolu");
        Aciklama(limitliLabel, "");
        genisletImkansizAkisi.Controls.AddRange(new Control[]
        {
            genisletImkansizEtiketi, genisletImkansizChk, genisletMaksAkisi, yatayToleransAkisi,
            etriyeSinifAkisi, pasoDoldurChk, genisletLimitliChk, limitliLabel,
        });
        Aciklama(kazikAciklamaEtiketi, "");

        // Section overrides by hand (kept hidden by the tab).
        Aciklama(gizliEtiket1, "Elle kesit");
        Satir(gizliAkis1, gizliEtiket2, "E elle (MPa)", gizliNum1);
        Sayi(gizliNum1, 0, 1000000, 0, 0);
        Satir(gizliAkis2, gizliEtiket3, "Atalet elle (m⁴)", gizliNum2);
        Sayi(gizliNum2, 0, 100, 6, 0);
        Aciklama(gizliAciklamaEtiketi1, "");
        Satir(gizliAkis3, gizliEtiket4, "Ek değer", gizliNum3);
        Sayi(gizliNum3, 0, 1000, 2, 0);
        Aciklama(gizliAciklamaEtiketi2, "");

        // Longitudinal reinforcement.
        Akis(cizimAyarAkisi, FlowDirection.TopDown);
        cizimAyarPaneli.Size = new Size(440, 1);
        cizimAyarPaneli.BackColor = Color.FromArgb(214, 218, 224);
        Baslik(cizimAyarEtiketi, "Donatı");
        Secim(cizimAyarChk, "Donatı tanımlı");
        Satir(cizimAyarDeger1Akisi, cizimAyarDeger1Etiketi, "Çubuk adedi", cizimAyarDeger1Num);
        Sayi(cizimAyarDeger1Num, 3, 80, 0, 16);
        Satir(autoAkisi, autoEtiketi, "Çubuk çapı (mm)", autoCb);
        Liste(autoCb, DonatiUygulama.BoyunaCaplarMm.Select(c => (object)c.ToString("0.0")).ToArray());
        Satir(designerAkisi, designerEtiketi, "Fret çapı (mm)", designerCb);
        Liste(designerCb, DonatiUygulama.FretCaplarMm.Select(c => (object)c.ToString("0.0")).ToArray());
        Satir(cizimAyarDeger2Akisi, cizimAyarDeger2Etiketi, "Fret aralığı (cm)", cizimAyarDeger2Num);
        Sayi(cizimAyarDeger2Num, 4, 30, 1, 10);
        Satir(ekSecimAkisi, ekSecimEtiketi, "Donatı çelik sınıfı", ekSecimCb);
        Liste(ekSecimCb, CelikSinifleri.Adlar.Cast<object>().ToArray());
        Aciklama(gizliEtiket5, "");
        Aciklama(cizimAyarNotEtiketi, "");
        Aciklama(gizliEtiket6, "");
        Dugme(cizimAyarDugmesi, "Donatı uygulama raporu…", RaporuGosterClick);
        Aciklama(gizliAciklamaEtiketi3, "");
        Aciklama(cizimAyarSonucEtiketi, "");
        cizimAyarAkisi.Controls.AddRange(new Control[]
        {
            cizimAyarPaneli, cizimAyarEtiketi, cizimAyarChk, cizimAyarDeger1Akisi, autoAkisi, designerAkisi,
            cizimAyarDeger2Akisi, ekSecimAkisi, gizliEtiket5, cizimAyarNotEtiketi, gizliEtiket6,
            cizimAyarDugmesi, gizliAciklamaEtiketi3, cizimAyarSonucEtiketi,
        });

        // Layout rule.
        Satir(kesitSecimAkisi, kesitSecimEtiketi, "Yerleşim tipi", kesitSecimCb);
        Liste(kesitSecimCb, new object[]
        {
            nameof(KazikYerlesimTipi.Izgara), nameof(KazikYerlesimTipi.KitaSekiz), nameof(KazikYerlesimTipi.KitaKatmerli),
        });
        Satir(kesitAkisi1, kesitEtiketi1, "Aralık X (m)", kesitNum1);
        Sayi(kesitNum1, 0.5m, 30, 2, 2.4m);
        Satir(kesitAkisi2, kesitEtiketi2, "Aralık Y (m)", kesitNum2);
        Sayi(kesitNum2, 0.5m, 30, 2, 2.4m);
        Satir(kesitAkisi3, kesitEtiketi3, "Açı (°)", kesitNum3);
        Sayi(kesitNum3, -180, 180, 1, 0);
        Satir(kesitAkisi4, kesitEtiketi4, "En az net açıklık (m)", kesitNum4);
        Sayi(kesitNum4, 0, 10, 2, 1);
        Satir(dayanakAkisi, dayanakEtiketi, "Dayanak", dayanakCb);
        Liste(dayanakCb, Array.Empty<object>());
        Aciklama(dayanakNotEtiketi, "");
        Aciklama(dayanakAciklamaEtiketi, "Kazık halkaları");
        dayanakMetni.Size = new Size(320, 22);
        dayanakMetni.Name = "dayanakMetni";
        Satir(tekilAkisi, tekilEtiketi, "İlk halka açısı (°)", tekilNum);
        Sayi(tekilNum, -360, 360, 1, 0);
        Secim(tekilChk, "Merkez kazığı");
        tekilAkisi.Controls.Add(tekilChk);
        Aciklama(tekilAciklamaEtiketi, "");

        Dugme(diziDugmesi1, "Kazıkları diz", KaziklariDizClick);
        Dugme(diziDugmesi2, "Kazıkları temizle", KaziklariTemizleClick);
        Baslik(diziBaslikEtiketi, "Yerleşim");
        Aciklama(diziAciklamaEtiketi, "Kazıklar alan içine yukarıdaki kurala göre dizilir.");
        Dugme(diziDugmesi3, "Yerleşim önerisi…", YerlesimOnerisiClick);
        Yigin(diziPaneli, diziBaslikEtiketi, diziAciklamaEtiketi, diziDugmesi1, diziDugmesi2, diziDugmesi3);

        Baslik(aralikBaslikEtiketi, "Rijit inklüzyonlar");
        Aciklama(aralikAciklamaEtiketi, "Kazık gözlerinin ortasına rijit inklüzyon yerleştirir.");
        Satir(aralikAkisi1, aralikEtiketi1, "İnklüzyon çapı (cm)", aralikNum1);
        Sayi(aralikNum1, 10, 200, 0, 60);
        Satir(aralikAkisi2, aralikEtiketi2, "İnklüzyon boyu (m)", aralikNum2);
        Sayi(aralikNum2, 1, 60, 1, 10);
        Satir(aralikAkisi3, aralikEtiketi3, "Yastık kalınlığı (cm)", aralikNum3);
        Sayi(aralikNum3, 0, 300, 0, 50);
        Dugme(aralikDugmesi1, "İnklüzyon üret", InkluzyonlariUretClick);
        Dugme(aralikDugmesi2, "İnklüzyonları temizle", InkluzyonlariTemizleClick);
        Aciklama(aralikNotEtiketi, "");
        Yigin(aralikPaneli, aralikBaslikEtiketi, aralikAciklamaEtiketi, aralikAkisi1, aralikAkisi2, aralikAkisi3,
            aralikDugmesi1, aralikDugmesi2, aralikNotEtiketi);

        Baslik(gizliPanelBaslikEtiketi, "Seçili kazıklar");
        Aciklama(gizliPanelAciklamaEtiketi, "");
        Satir(gizliPanelAkisi1, gizliPanelEtiketi1, "Çap (cm)", gizliPanelNum1);
        Sayi(gizliPanelNum1, 10, 300, 0, 80);
        Satir(gizliPanelAkisi2, gizliPanelEtiketi2, "Boy (m)", gizliPanelNum2);
        Sayi(gizliPanelNum2, 0, 120, 1, 20);
        Dugme(gizliPanelDugmesi1, "Seçililere uygula", OzellikleriUygulaClick);
        Dugme(gizliPanelDugmesi2, "Varsayılana döndür", VarsayilanaDondurClick);
        Aciklama(gizliPanelNotEtiketi, "");
        Yigin(gizliPanel, gizliPanelBaslikEtiketi, gizliPanelAciklamaEtiketi, gizliPanelAkisi1, gizliPanelAkisi2,
            gizliPanelDugmesi1, gizliPanelDugmesi2, gizliPanelNotEtiketi);

        Baslik(aktarBaslikEtiketi, "Kazık taşı");
        Aciklama(aktarAciklamaEtiketi, "Seçili kazıkları adım adım, verilen farkla ya da verilen konuma taşır.");
        Satir(aktarAkisi1, aktarEtiketi1, "Adım (m)", aktarMetni1);
        Akis(aktarDugmeAkisi, FlowDirection.LeftToRight);
        Dugme(aktarDugmesi1, "←", SolaKaydirClick);
        Dugme(aktarDugmesi2, "↑", YukariKaydirClick);
        Dugme(aktarDugmesi3, "↓", AsagiKaydirClick);
        Dugme(aktarDugmesi4, "→", SagaKaydirClick);
        foreach (var d in new[] { aktarDugmesi1, aktarDugmesi2, aktarDugmesi3, aktarDugmesi4 })
        {
            d.Width = 40;
        }

        aktarDugmeAkisi.Controls.AddRange(new Control[] { aktarDugmesi1, aktarDugmesi2, aktarDugmesi3, aktarDugmesi4 });
        Satir(aktarAkisi2, aktarEtiketi2, "dX (m)", aktarMetni2);
        Satir(aktarAkisi3, aktarEtiketi3, "dY (m)", aktarMetni3);
        Dugme(aktarDugmesi5, "Farkla taşı", SeciliKazikHareketEttirClick);
        Satir(aktarAkisi4, aktarEtiketi4, "X (m)", aktarMetni4);
        Satir(aktarAkisi5, aktarEtiketi5, "Y (m)", aktarMetni5);
        Dugme(aktarDugmesi6, "Konuma taşı", SeciliKazigiKonumlaClick);
        Aciklama(aktarNotEtiketi, "");
        Yigin(aktarPaneli, aktarBaslikEtiketi, aktarAciklamaEtiketi, aktarAkisi1, aktarDugmeAkisi, aktarAkisi2,
            aktarAkisi3, aktarDugmesi5, aktarAkisi4, aktarAkisi5, aktarDugmesi6, aktarNotEtiketi);

        kazikAracAkisi.Controls.AddRange(new Control[]
        {
            urunAkisi, kritikDonatiTopAkisi, kazikAkisi2, kazikAkisi3, sinifAkisi, sinifAciklamaEtiketi,
            donatiAkisi, genisletImkansizAkisi, kazikAciklamaEtiketi, gizliEtiket1, gizliAkis1, gizliAkis2,
            gizliAciklamaEtiketi1, gizliAkis3, gizliAciklamaEtiketi2, cizimAyarAkisi, kesitSecimAkisi,
            kesitAkisi1, kesitAkisi2, kesitAkisi3, kesitAkisi4, dayanakAkisi, dayanakNotEtiketi,
            dayanakAciklamaEtiketi, dayanakMetni, tekilAkisi, tekilAciklamaEtiketi, diziPaneli, aralikPaneli,
            gizliPanel, aktarPaneli,
        });
        kazikAkisi.Controls.AddRange(new Control[] { kazikBaslikEtiketi, kazikAracAkisi });

        // ---- drawing tools page ----
        Baslik(cizimBaslikEtiketi, "Plan düzenleme");
        Akis(cizimAracAkisi, FlowDirection.TopDown);
        Dugme(cizimDugmesi1, "Kazık ekle (tıkla)", KazikEkleKipiClick);
        Dugme(cizimDugmesi2, "Tümünü seç", TumunuSecClick);
        Dugme(cizimDugmesi3, "Seçilenleri sil", SecilenleriSilClick);
        Dugme(cizimDugmesi4, "Silinen yerleri unut", SilinenleriUnutClick);
        Dugme(cizimDugmesi5, "Geri al", GeriAlClick);
        Dugme(cizimDugmesi6, "Yinele", YineleClick);
        Dugme(sigdirDugmesi, "Pencereye sığdır", PencereyeSigdirClick);
        Dugme(numaralaDugmesi, "Kazıkları numarala", KaziklariNumaralaClick);
        Dugme(hizalaDugmesi, "Seçilenleri hizala", KaziklariHizalaClick);
        Dugme(kopyalaDugmesi, "Seçilenleri kopyala", KaziklariKopyalaClick);
        Dugme(dogrulaDugmesi, "Kazıkları doğrula", KaziklariDogrulaClick);
        Dugme(kesitDugmesi, "Kesiti güncelle", KesitiGuncelleClick);
        Dugme(disaAktarDugmesi, "Planı DXF olarak kaydet…", DisaAktarClick);
        Aciklama(cizimNotEtiketi, "Tuvalde sürükleyerek seçin; Ctrl ile seçime ekleyin.");
        Secim(ortoKilidiChk, "Orto kilidi");
        ortoKilidiChk.CheckedChanged += OrtoKilidiDegisti;
        Secim(izgarayaYakalaChk, "Izgaraya yakala");
        izgarayaYakalaChk.CheckedChanged += IzgarayaYakalaDegisti;
        Secim(cizgiUcunaYakalaChk, "Çizgi ucuna yakala");
        cizgiUcunaYakalaChk.CheckedChanged += CizgiUcunaYakalaDegisti;
        Secim(numaraGosterChk, "Kazık numaralarını göster");
        numaraGosterChk.Checked = true;
        numaraGosterChk.CheckedChanged += NumaraGosterDegisti;
        cizimAracAkisi.Controls.AddRange(new Control[]
        {
            cizimDugmesi1, cizimDugmesi2, cizimDugmesi3, cizimDugmesi4, cizimDugmesi5, cizimDugmesi6,
            sigdirDugmesi, numaralaDugmesi, hizalaDugmesi, kopyalaDugmesi, dogrulaDugmesi, kesitDugmesi,
            disaAktarDugmesi, cizimNotEtiketi, ortoKilidiChk, izgarayaYakalaChk, cizgiUcunaYakalaChk, numaraGosterChk,
        });
        cizimAkisi.Controls.AddRange(new Control[] { cizimBaslikEtiketi, cizimAracAkisi });

        // Every number box selects its whole text on entry and on click.
        foreach (var sayi in new[]
        {
            dikdortgenGenislikNum, dikdortgenBoyNum, daireNum1, daireNum2, daireDisNum, daireIcNum,
            kritikDonatiTopNum, kazikNum2, kazikNum3, anaCapNum, genisletMaksNum, yatayToleransNum, gizliNum1,
            gizliNum2, gizliNum3, cizimAyarDeger1Num, cizimAyarDeger2Num, kesitNum1, kesitNum2, kesitNum3,
            kesitNum4, tekilNum, aralikNum1, aralikNum2, aralikNum3, gizliPanelNum1, gizliPanelNum2,
        })
        {
            sayi.Enter += SayiOdaklandi;
            sayi.Click += SayiTiklandi;
        }

        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(anaBolucu);
        Name = "KazikPlanSekmesi";
        Size = new Size(1272, 692);
        Resize += BolucuKonumlariniAyarla;
        ResumeLayout(false);
    }

    private static void SayfaKur(TabPage sayfa, TableLayoutPanel tablo, FlowLayoutPanel akis)
    {
        tablo.Dock = DockStyle.Fill;
        tablo.ColumnCount = 1;
        tablo.RowCount = 1;
        tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        tablo.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        tablo.Controls.Add(akis, 0, 0);
        akis.Dock = DockStyle.Fill;
        akis.FlowDirection = FlowDirection.TopDown;
        akis.WrapContents = false;
        akis.AutoScroll = true;
        akis.Padding = new Padding(6);
        sayfa.Controls.Add(tablo);
        sayfa.BackColor = Color.White;
    }

    private static void Akis(FlowLayoutPanel akis, FlowDirection yon)
    {
        akis.FlowDirection = yon;
        akis.WrapContents = false;
        akis.AutoSize = true;
        akis.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        akis.Margin = new Padding(0, 2, 0, 2);
    }

    private static void Satir(FlowLayoutPanel akis, Label etiket, string metin, Control kontrol)
    {
        Akis(akis, FlowDirection.LeftToRight);
        etiket.Text = metin;
        etiket.Width = 170;
        etiket.TextAlign = ContentAlignment.MiddleLeft;
        etiket.Margin = new Padding(0, 4, 4, 0);
        kontrol.Width = 150;
        akis.Controls.Add(etiket);
        akis.Controls.Add(kontrol);
    }

    private static void Sayi(NumericUpDown sayi, decimal enAz, decimal enCok, int ondalik, decimal deger)
    {
        sayi.Minimum = enAz;
        sayi.Maximum = enCok;
        sayi.DecimalPlaces = ondalik;
        sayi.Increment = ondalik == 0 ? 1m : (decimal)Math.Pow(10, -Math.Min(ondalik, 2));
        sayi.Value = deger;
    }

    private static void Liste(ComboBox liste, object[] ogeler)
    {
        liste.DropDownStyle = ComboBoxStyle.DropDownList;
        liste.Items.AddRange(ogeler);
    }

    private static void Dugme(Button dugme, string metin, EventHandler tiklama)
    {
        dugme.Text = metin;
        dugme.AutoSize = true;
        dugme.MinimumSize = new Size(150, 26);
        dugme.Click += tiklama;
    }

    private static void Secim(CheckBox secim, string metin)
    {
        secim.Text = metin;
        secim.AutoSize = true;
    }

    private static void Baslik(Label etiket, string metin)
    {
        etiket.Text = metin;
        etiket.AutoSize = true;
        etiket.Font = new Font(etiket.Font, FontStyle.Bold);
        etiket.Margin = new Padding(0, 8, 0, 2);
    }

    private static void Aciklama(Label etiket, string metin)
    {
        etiket.Text = metin;
        etiket.AutoSize = true;
        etiket.MaximumSize = new Size(440, 0);
    }

    /// <summary>Stacks the controls top to bottom in a panel sized to hold them.</summary>
    private static void Yigin(Panel panel, params Control[] ogeler)
    {
        int y = 0;
        int genislik = 0;
        foreach (Control oge in ogeler)
        {
            oge.Location = new Point(0, y);
            panel.Controls.Add(oge);
            Size boyut = oge.AutoSize ? oge.PreferredSize : oge.Size;
            y += boyut.Height + 4;
            genislik = Math.Max(genislik, boyut.Width);
        }

        panel.Size = new Size(Math.Max(genislik, 440), y);
        panel.Margin = new Padding(0, 6, 0, 6);
    }
}
