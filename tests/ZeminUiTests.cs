using Xunit;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Kopru;
using ZeminIyilestirme.Ui;
using ZeminIyilestirme.Ui.Dialoglar;
using ZeminIyilestirme.Ui.Sekmeler;

namespace BrireVio.Tests;

/// <summary>
/// Ground improvement window, opened as the main window's tab opens it
/// (<c>ZeminIyilestirme.Ui.MainForm.GomuluOlarakOlustur</c>), driven through its plan tab.
/// </summary>
[Collection("Genel")]
public sealed class ZeminUiTests
{
    static ZeminUiTests()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
    }

    private static ZeminIyilestirme.Ui.MainForm PencereAc(Func<DisVeri> veri)
    {
        var form = ZeminIyilestirme.Ui.MainForm.GomuluOlarakOlustur(veri, () => veri().Kunye);
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>The host's data as the main window's bridge hands it over: two layers, SPT, water, a 10 × 20 m foundation.</summary>
    private static DisVeri HostVerisi()
    {
        var v = new DisVeri
        {
            Kaynak = "SK-1",
            SuVar = true,
            SuDerinligiM = 2.0,
            OncekiAniOturmaCm = 8.0,
            OncekiKonsolidasyonOturmaCm = 4.0,
            OncekiTasimaGucuKpa = 150.0,
            Sds = 1.0,
            Mw = 7.5,
            YapiYukuKpa = 100.0,
            TemelDerinligiM = 1.0,
            TemelEnM = 10.0,
            TemelBoyM = 20.0,
            Kunye = new DisKunye { Il = "İzmir", ProjeAdi = "Deneme", KatAdedi = 5 },
        };
        v.Tabakalar.Add(new DisTabaka { Ad = "Kum", ZeminKodu = "SM", UstDerinlikM = 0, AltDerinlikM = 8, GamaDogalKnM3 = 18, GamaDoygunKnM3 = 19, SurtunmeAcisiDerece = 30, EKpa = 10000, Poisson = 0.3, InceDaneYuzde = 15, TemsiliN60 = 8 });
        v.Tabakalar.Add(new DisTabaka { Ad = "Kil", ZeminKodu = "CL", UstDerinlikM = 8, AltDerinlikM = 20, GamaDogalKnM3 = 19, GamaDoygunKnM3 = 20, SurtunmeAcisiDerece = 0, CuKpa = 60, EKpa = 15000, Poisson = 0.35, TemsiliN60 = 12 });
        v.SptKayitlari.Add(new DisSpt { DerinlikM = 6, N60 = 9, TrKpa = 30, TDepremKpa = 50 });
        return v;
    }

    private static PlanSekmesi Plan(ZeminIyilestirme.Ui.MainForm form) => Yansima.Alan<PlanSekmesi>(form, "planSekmesi");

    /// <summary>Brings the control's tab pages to the front (a hidden control takes no input).</summary>
    private static void OneGetir(Control kontrol)
    {
        for (Control? c = kontrol; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
    }

    private static void Tikla(PlanSekmesi plan, string dugme)
    {
        var b = Yansima.Alan<Button>(plan, dugme);
        OneGetir(b);
        b.PerformClick();
    }

    /// <summary>Imports the host's layers through the window's lot button (Yes to its question).</summary>
    private static ZeminIyilestirme.Ui.MainForm IceAktarilmisPencere(DiyalogSurucu surucu)
    {
        surucu.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), DiyalogSurucu.Evet);
        var form = PencereAc(HostVerisi);
        Bul<Button>(form, b => b.Text == "Lot baglantısı")!.PerformClick();
        return form;
    }

    /// <summary>Sets a numeric box of the plan tab as the user does (its ValueChanged handler runs).</summary>
    private static void Sayi(PlanSekmesi plan, string kutu, decimal deger) => Yansima.Alan<NumericUpDown>(plan, kutu).Value = deger;

    /// <summary>
    /// Spacings in cm: X and Y of a square grid, the side of a triangular one and the primary spacing
    /// of staged injection points (the method's layout type decides which applies).
    /// </summary>
    private static void Araliklar(PlanSekmesi plan, decimal cm)
    {
        foreach (var kutu in new[] { "ayar27", "ayar28", "ayar29", "ayar30" }) Sayi(plan, kutu, cm);
    }

    [Fact]
    public void LotVerisi_PlanSekmesineGelir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Assert.Equal(2, plan.Durum.Proje.Zemin.Tabakalar.Count);
        // The host's 10 × 20 m foundation becomes the plan's outline, and the plan tab's foundation
        // boxes show the host's levels.
        Assert.Equal(200.0, plan.Durum.Proje.Alan.AlanM2, 6);
        Assert.Equal((decimal)plan.Durum.Proje.Temel.TemelAltKotuM, Yansima.Alan<NumericUpDown>(plan, "ayar1").Value, 2);
    }

    [Fact]
    public void KoseGirisi_AlaniKurar()
    {
        using var surucu = new DiyalogSurucu();
        surucu.Ekle<KoseGirisDialog>(_ => true, d =>
        {
            Yansima.Alan<TextBox>(d, "_metin").Text = "0 0\n30 0\n30 10\n0 10";
            Yansima.Alan<Button>(d, "_tamam").PerformClick();
        });
        using var form = PencereAc(HostVerisi);
        var plan = Plan(form);
        Tikla(plan, "alanDugmesi8");
        Assert.Equal(300.0, plan.Durum.Proje.Alan.AlanM2, 6);
        Assert.Equal(AlanKaynagi.ElleKoordinat, plan.Durum.Proje.Alan.Kaynak);
        Assert.Equal(4, plan.Durum.Proje.Alan.Kenarlar.Count);
    }

    [Fact]
    public void SablondanTahmin_KolonAksindanDikdortgen()
    {
        using var surucu = new DiyalogSurucu();
        // 5 columns at 6 m along X and 4 at 6 m along Y with 1 m overhang: 26 m × 20 m.
        surucu.Ekle<TemelSablonDialog>(_ => true, d => ((Button)d.AcceptButton!).PerformClick());
        using var form = PencereAc(HostVerisi);
        var plan = Plan(form);
        Tikla(plan, "alanDugmesi6");
        Assert.Equal(520.0, plan.Durum.Proje.Alan.AlanM2, 6);
        Assert.Equal(AlanKaynagi.Dikdortgen, plan.Durum.Proje.Alan.Kaynak);
    }

    [Fact]
    public void KuralIleYerlesim_AralikKolonSayisiniBelirler()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Araliklar(plan, 200);
        Tikla(plan, "yerlesimDugmesi1");
        var proje = plan.Durum.Proje;
        int sik = proje.Kolonlar.Count;
        Assert.True(sik > 10, "columns: " + sik);
        Assert.All(proje.Kolonlar, k => Assert.True(proje.Alan.Iceride(k.Nokta)));
        Assert.Single(proje.Kurallar);
        Assert.Equal(2.0, proje.Kurallar[0].BirincilAralikM, 6);

        // A wider spacing, applied again, replaces the layout with fewer columns.
        Araliklar(plan, 400);
        Tikla(plan, "yerlesimDugmesi1");
        Assert.InRange(proje.Kolonlar.Count, 1, sik - 1);
        Assert.Single(proje.Kurallar);
    }

    [Fact]
    public void Sihirbaz_OnerilenYerlesimUygulanir()
    {
        using var surucu = new DiyalogSurucu();
        surucu.Ekle<OneriSihirbaziFormu>(_ => true, d =>
        {
            // Analyses, then the method, then the calculation; the proposed plan is applied.
            Yansima.Alan<CheckBox>(d, "sivilasmaKutusu").Checked = true;
            for (int i = 0; i < 3; i++) Yansima.Alan<Button>(d, "ileriDugmesi").PerformClick();
            Yansima.Alan<Button>(d, "planiUygulaDugmesi").PerformClick();
            if (!d.Uygula) d.Close();
        });
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi3");
        var proje = plan.Durum.Proje;
        Assert.Equal(IyilestirmeYontemi.JetGrout, proje.Yontem);
        Assert.NotEmpty(proje.Kolonlar);
        Assert.Single(proje.Kurallar);
        Assert.Equal(IyilestirmeYontemi.JetGrout, proje.Kurallar[0].Yontem);
    }

    [Fact]
    public void YerlesimiTemizle_EvetKurallariDaSiler()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        Assert.NotEmpty(plan.Durum.Proje.Kolonlar);
        // The question is answered Yes: columns, forbidden points and the rules go.
        Tikla(plan, "gorunumDugmesi6");
        Assert.Empty(plan.Durum.Proje.Kolonlar);
        Assert.Empty(plan.Durum.Proje.Kurallar);
        // Undo brings the whole layout back.
        Tikla(plan, "gorunumDugmesi7");
        Assert.NotEmpty(plan.Durum.Proje.Kolonlar);
    }

    [Fact]
    public void Analiz_HizliSonucPlanSekmesineYazilir()
    {
        using var surucu = new DiyalogSurucu();
        // The watch findings open one dialog each; they are closed as they come.
        surucu.Ekle<Form>(f => f.GetType().Name == "BekciFormu", f => f.Close());
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        var sonuc = Yansima.Alan<Label>(plan, "hizliSonuc");
        sonuc.Text = string.Empty;
        Tikla(plan, "yerlesimDugmesi2");
        // The window moves to the improvement tab and the plan tab shows the quick result.
        Assert.Equal(2, Yansima.Alan<TabControl>(form, "sekmeler").SelectedIndex);
        Assert.NotEqual(string.Empty, sonuc.Text);
    }

    [Fact]
    public void TasKolon_DrenajHesabiKontrolListesindeGorunur()
    {
        using var surucu = new DiyalogSurucu();
        surucu.Ekle<Form>(f => f.GetType().Name == "BekciFormu", f => f.Close());
        using var form = IceAktarilmisPencere(surucu);
        var yontem = Yansima.Alan<ComboBox>(Yansima.Alan<ZeminProfiliSekmesi>(form, "zeminProfiliSekmesi"), "cmbYontem");
        OneGetir(yontem);
        yontem.SelectedIndex = (int)IyilestirmeYontemi.TasKolon;
        var plan = Plan(form);
        var proje = plan.Durum.Proje;
        Assert.Equal(IyilestirmeYontemi.TasKolon, proje.Yontem);
        proje.Zemin.Tabakalar[1].Sinif = ZeminSinifi.Kil;
        proje.Zemin.Tabakalar[1].CvM2Yil = 2.0;
        Araliklar(plan, 200);
        Tikla(plan, "yerlesimDugmesi1");
        Tikla(plan, "yerlesimDugmesi2");
        var dren = ZeminIyilestirme.Iyilestirme.TasKolonDren.Hesapla(proje);
        Assert.True(dren.Hesaplandi);
        // The stone columns' drainage times stand in the check list.
        var liste = Yansima.Alan<ListBox>(Yansima.Alan<IyilestirmeSekmesi>(form, "iyilestirmeSekmesi"), "ustListe");
        Assert.Contains(liste.Items.Cast<object>(), o => o.ToString()!.Contains(dren.T90KolonluYil.ToString()));
    }

    [Fact]
    public void AcikCizimdenAlan_ReddedilirVeNotYazilir()
    {
        using var surucu = new DiyalogSurucu();
        var mesajlar = new List<string>();
        surucu.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), f => { mesajlar.Add(f.Text); DiyalogSurucu.Evet(f); });
        using var gecici = new GeciciKullaniciKoku();
        string dxf = Path.Combine(gecici.Kok, "acik.dxf");
        // Three sides of a rectangle: the chain does not close.
        File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n"
            + "0\nLINE\n8\n0\n10\n0\n20\n0\n11\n20\n21\n0\n"
            + "0\nLINE\n8\n0\n10\n20\n20\n0\n11\n20\n21\n10\n"
            + "0\nLINE\n8\n0\n10\n20\n20\n10\n11\n0\n21\n10\n"
            + "0\nENDSEC\n0\nEOF\n");
        using var form = PencereAc(HostVerisi);
        var plan = Plan(form);
        plan.Durum.CizimiBagla(ZeminIyilestirme.Plan.DxfOkuyucu.Oku(dxf), ZeminIyilestirme.Plan.CizimBirimi.Metre);
        for (int i = 0; i < plan.Durum.CizimDogrulari.Count; i++) plan.Durum.SeciliDogrular.Add(i);
        Tikla(plan, "alanDugmesi5");
        Assert.Single(mesajlar);
        Assert.False(plan.Durum.Proje.Alan.Var);
        Assert.NotEqual(string.Empty, Yansima.Alan<Label>(plan, "alanEtiketi8").Text);

        // Closing the fourth side builds the outline from the same lines.
        var kapali = ZeminIyilestirme.Plan.DxfOkuyucu.Oku(dxf);
        kapali.Dogrular.Add(new KazikTemelleri.Plan.Dogru { A = new KazikTemelleri.Plan.Nk(0, 10), B = new KazikTemelleri.Plan.Nk(0, 0) });
        plan.Durum.CizimiBagla(kapali, ZeminIyilestirme.Plan.CizimBirimi.Metre);
        for (int i = 0; i < plan.Durum.CizimDogrulari.Count; i++) plan.Durum.SeciliDogrular.Add(i);
        Tikla(plan, "alanDugmesi5");
        Assert.Equal(200.0, plan.Durum.Proje.Alan.AlanM2, 6);
        Assert.Equal(AlanKaynagi.Cizimden, plan.Durum.Proje.Alan.Kaynak);
    }

    [Fact]
    public void GeriAlYinele_YerlesimiGeriGetirir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        int adet = plan.Durum.Proje.Kolonlar.Count;
        Assert.True(adet > 0);
        Tikla(plan, "gorunumDugmesi7");
        Assert.Empty(plan.Durum.Proje.Kolonlar);
        Tikla(plan, "gorunumDugmesi8");
        Assert.Equal(adet, plan.Durum.Proje.Kolonlar.Count);
    }

    [Fact]
    public void KolonKoordinataTasinir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Araliklar(plan, 400);
        Tikla(plan, "yerlesimDugmesi1");
        var kolon = plan.Durum.Proje.Kolonlar.OrderBy(k => k.X).ThenBy(k => k.Y).First();
        var (x, y) = (kolon.X + 0.3, kolon.Y + 0.2);
        surucu.Ekle<KoordinatTasiDialog>(_ => true, d =>
        {
            var kutular = DiyalogSurucu.Tumu(d).OfType<NumericUpDown>().ToList();
            kutular[0].Value = (decimal)x;
            kutular[1].Value = (decimal)y;
            ((Button)d.AcceptButton!).PerformClick();
        });
        plan.Durum.SeciliKolonlar.Clear();
        plan.Durum.SeciliKolonlar.Add(kolon.No);
        Tikla(plan, "gorunumDugmesi3");
        Assert.Equal(x, kolon.X, 3);
        Assert.Equal(y, kolon.Y, 3);
        Assert.True(kolon.ElleTasindi);
    }

    [Fact]
    public void CizimBirimiDegisir_CizgilerYenidenOlceklenir()
    {
        using var surucu = new DiyalogSurucu();
        using var gecici = new GeciciKullaniciKoku();
        string dxf = Path.Combine(gecici.Kok, "plan.dxf");
        // A closed 20000 × 10000 outline of four LINEs in drawing units.
        var sb = new System.Text.StringBuilder("0\nSECTION\n2\nENTITIES\n");
        (double, double)[] p = { (0, 0), (20000, 0), (20000, 10000), (0, 10000) };
        for (int i = 0; i < 4; i++)
        {
            var (ax, ay) = p[i];
            var (bx, by) = p[(i + 1) % 4];
            sb.Append($"0\nLINE\n8\nTEMEL\n10\n{ax}\n20\n{ay}\n11\n{bx}\n21\n{by}\n");
        }
        sb.Append("0\nENDSEC\n0\nEOF\n");
        File.WriteAllText(dxf, sb.ToString());

        using var form = PencereAc(HostVerisi);
        var plan = Plan(form);
        var okunan = ZeminIyilestirme.Plan.DxfOkuyucu.Oku(dxf);
        Assert.True(okunan.Var);
        plan.Durum.CizimiBagla(okunan, ZeminIyilestirme.Plan.CizimBirimi.Milimetre);
        Assert.Equal(20.0, plan.Durum.CizimDogrulari.Max(d => Math.Max(d.A.X, d.B.X)), 6);

        // The unit dialog lists every unit with the drawing's extent under it; centimetres is chosen.
        surucu.Ekle<ZeminIyilestirme.Ui.BirimSecimiFormu>(_ => true, d =>
        {
            DiyalogSurucu.Tumu(d).OfType<ListBox>().First().SelectedIndex = (int)ZeminIyilestirme.Plan.CizimBirimi.Santimetre;
            ((Button)d.AcceptButton!).PerformClick();
        });
        Tikla(plan, "alanDugmesi2");
        Assert.Equal(ZeminIyilestirme.Plan.CizimBirimi.Santimetre, plan.Durum.Proje.CizimBirimi);
        Assert.Equal(200.0, plan.Durum.CizimDogrulari.Max(d => Math.Max(d.A.X, d.B.X)), 6);
    }

    [Fact]
    public void KenarTablosu_CekmeMesafesiModeleYazilir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        var tablo = Yansima.Alan<DataGridView>(plan, "kenarTablosu");
        Assert.Equal(plan.Durum.Proje.Alan.Kenarlar.Count, tablo.Rows.Count);
        double onceki = KazikTemelleri.Plan.Geometri.Alan(plan.Durum.KullanilabilirAlan.Count >= 3 ? plan.Durum.KullanilabilirAlan : plan.Durum.Proje.Alan.Koseler);
        // A comma decimal mark is accepted; the setback narrows the usable area.
        OneGetir(tablo);
        tablo.CurrentCell = tablo.Rows[0].Cells[4];
        Assert.True(tablo.BeginEdit(true));
        tablo.EditingControl!.Text = "2,5";
        tablo.EndEdit();
        Assert.True(Yansima.Bekle(() => plan.Durum.Proje.Alan.Kenarlar[0].CekmeMesafesiM > 0));
        Assert.Equal(2.5, plan.Durum.Proje.Alan.Kenarlar[0].CekmeMesafesiM, 6);
        Assert.True(KazikTemelleri.Plan.Geometri.Alan(plan.Durum.KullanilabilirAlan) < onceki);
    }

    [Fact]
    public void ProjeMetni_PlanYerlesiminiTasir()
    {
        using var surucu = new DiyalogSurucu();
        string metin;
        int adet;
        using (var form = IceAktarilmisPencere(surucu))
        {
            var plan = Plan(form);
            Tikla(plan, "yerlesimDugmesi1");
            adet = plan.Durum.Proje.Kolonlar.Count;
            Assert.True(adet > 0);
            metin = form.ProjeyiMetneYaz();
        }
        using var ikinci = PencereAc(HostVerisi);
        ikinci.ProjeyiMetindenOku(metin);
        var yeni = Plan(ikinci);
        Assert.Equal(adet, yeni.Durum.Proje.Kolonlar.Count);
        Assert.Equal(200.0, yeni.Durum.Proje.Alan.AlanM2, 6);
    }

    [Fact]
    public void PaftaDosyasi_MenudenSecilenYolaYazilir()
    {
        using var surucu = new DiyalogSurucu();
        using var gecici = new GeciciKullaniciKoku();
        string yol = Path.Combine(gecici.Kok, "pafta.dxf");
        string onerilen = string.Empty;
        // Mono's save dialog: the offered name is kept, the typed file name saved.
        surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm", f =>
        {
            var ad = DiyalogSurucu.Tumu(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            onerilen = ad.Text;
            ad.Text = yol;
            DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
        });
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        Yansima.Alan<ToolStripMenuItem>(form, "dxfMenuOgesi").PerformClick();
        // The sheet is offered under a .dxf name and written where the dialog points. Its entity
        // types and section keywords are hidden texts (rn.sz, ZeminIyilestirme's DxfYazici), so its content is not
        // checked as a DXF.
        Assert.EndsWith(".dxf", onerilen);
        Assert.True(File.Exists(yol));
    }

    [Fact]
    public void PlanVeKesitGorseli_RaporIcinPngUretilir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        byte[]? png = plan.PlanGorseliPng();
        Assert.NotNull(png);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png!.Take(4).ToArray());
        using var resim = new Bitmap(new MemoryStream(png));
        // 10 m × 20 m: the height follows the site's aspect at the fixed width of 2200.
        Assert.Equal(2200, resim.Width);
        Assert.Equal(3200, resim.Height);
        Assert.NotNull(plan.KesitGorseliPng());
    }

    [Fact]
    public void PlanGorseli_AyniNoktadakiKolonlarlaUretilir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var plan = Plan(form);
        Tikla(plan, "yerlesimDugmesi1");
        // Two columns on one point leave no room for a label beside them.
        var kolonlar = plan.Durum.Proje.Kolonlar;
        (kolonlar[1].X, kolonlar[1].Y) = (kolonlar[0].X, kolonlar[0].Y);
        Assert.NotNull(plan.PlanGorseliPng());
    }

    [Fact]
    public void Ayarlar_IkiSayfadakiDegerGenelSayfadanDegisir()
    {
        using var surucu = new DiyalogSurucu();
        using var form = PencereAc(HostVerisi);
        var ayarlar = Plan(form).Durum.Proje.Ayarlar;
        decimal eski = (decimal)ayarlar.SivilasmaGerekliFs;
        var (pencere, _) = form.AyarSayfasiOlustur();
        using (pencere)
        {
            pencere.Show();
            // The required safety factor stands on the general and the methods page; only the
            // general page's box is edited.
            var genel = Yansima.Alan<FlowLayoutPanel>(pencere, "_genelPanel");
            DiyalogSurucu.Tumu(genel).OfType<NumericUpDown>().Single(n => n.Value == eski && n.Minimum == 1 && n.Maximum == 3).Value = 1.35m;
            Yansima.Alan<Button>(pencere, "_uygulaDugmesi").PerformClick();
        }
        Assert.Equal(1.35, ayarlar.SivilasmaGerekliFs, 9);
    }

    [Fact]
    public void Dsm_KaristirmaKutusuSaniyeTutar()
    {
        using var surucu = new DiyalogSurucu();
        using var form = IceAktarilmisPencere(surucu);
        var sekme = Yansima.Alan<ZeminProfiliSekmesi>(form, "zeminProfiliSekmesi");
        var yontem = Yansima.Alan<ComboBox>(sekme, "cmbYontem");
        OneGetir(yontem);
        yontem.SelectedIndex = (int)IyilestirmeYontemi.Dsm;
        var satir = Bul<Label>(sekme, l => l.Text == "Karıştırma")!.Parent;
        satir.Controls.OfType<NumericUpDown>().Single().Value = 120;
        // The box writes seconds per metre, and its unit label says so.
        Assert.Equal(120.0, Plan(form).Durum.Proje.Dsm.KaristirmaSuresiSnM, 9);
        Assert.Contains(satir.Controls.OfType<Label>(), l => l.Text == "sn/m");
    }

    private static T? Bul<T>(Control kok, Func<T, bool> kosul) where T : Control
    {
        if (kok is T t && kosul(t)) return t;
        foreach (Control alt in kok.Controls)
        {
            var b = Bul(alt, kosul);
            if (b != null) return b;
        }
        return null;
    }
}

/// <summary>
/// Answers the dialogs that open while it lives: each open form that a rule matches is handed to
/// that rule's action once (a WinForms timer on the test's thread, so it runs inside modal loops).
/// </summary>
public sealed class DiyalogSurucu : IDisposable
{
    private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
    private readonly List<(Func<Form, bool> Uyar, Action<Form> Is)> _kurallar = new();
    private readonly HashSet<Form> _gorulen = new();

    public DiyalogSurucu()
    {
        _zamanlayici.Tick += (_, _) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (_gorulen.Contains(f) || !f.Visible) continue;
                foreach (var (uyar, isi) in _kurallar)
                {
                    if (!uyar(f)) continue;
                    _gorulen.Add(f);
                    // Posted, so the tick returns first: Mono does not tick a timer again while its
                    // handler runs, and the action may open a modal dialog of its own.
                    f.BeginInvoke(new Action(() => isi(f)));
                    break;
                }
            }
        };
        _zamanlayici.Start();
    }

    public void Ekle<T>(Func<T, bool> uyar, Action<T> isi) where T : Form
        => _kurallar.Add((f => f is T t && uyar(t), f => isi((T)f)));

    /// <summary>Answers a message box with Yes (or OK when it has no Yes).</summary>
    public static void Evet(Form f)
    {
        var dugmeler = Tumu(f).OfType<Button>().ToList();
        // Mono's message box leaves DialogResult unset on its Yes button, so the caption decides.
        var evet = dugmeler.FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.Text.Replace("&", "") == "Yes")
            ?? dugmeler.FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.Text.Replace("&", "") == "OK");
        if (evet != null) evet.PerformClick(); else f.Close();
    }

    public static IEnumerable<Control> Tumu(Control c)
    {
        foreach (Control alt in c.Controls)
        {
            yield return alt;
            foreach (var a in Tumu(alt)) yield return a;
        }
    }

    public void Dispose()
    {
        _zamanlayici.Stop();
        _zamanlayici.Dispose();
    }
}
