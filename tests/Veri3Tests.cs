/*
 * Tests for the data report module. Most of them build the embedded module from a serialized
 * project, drive its tabs, dialogs and private handlers through reflection, and then read the
 * project text back to see what the module would save. The rest call the engines directly:
 * descriptions, standing parameters, template checks, drawing exports, KML, DXF reading and
 * cross-section binding. Each module test holds a GeciciKullaniciKoku for its whole run and
 * disposes the module in finally. Sharing the "Genel" collection keeps these tests from running in
 * parallel with the others in that collection.
 */
using System.Reflection;
using System.Xml.Linq;
using VeriRaporu.Cizim;
using VeriRaporu.Disari;
using VeriRaporu.Hesap;
using VeriRaporu.Kopru;
using VeriRaporu.Model;
using VeriRaporu.Rapor;
using VeriRaporu.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Veri raporu jobs not yet covered, run through the module as the main window builds it
/// (<c>GomuluOlarakOlustur</c>) or through the engines the way the module calls them.
/// </summary>
[Collection("Genel")]
public class Veri3Tests
{
    /// <summary>
    /// Builds the module the way the main window does and loads the project from its text.
    /// Record.Exception discards any exception from the load, so a failure late in the read does
    /// not fail the test; each test then asserts on whatever state was loaded.
    /// </summary>
    private static VeriRaporu.Ui.MainForm Modul(VeriRaporuProjesi p)
    {
        var modul = VeriRaporu.Ui.MainForm.GomuluOlarakOlustur(() => null);
        modul.TopLevel = false;
        Record.Exception(() => modul.ProjeyiMetindenOku(VeriRaporuProjeDosyasi.MetneYaz(p)));
        return modul;
    }

    private static void Kapat(Form modul) => modul.Dispose();

    /// <summary>
    /// Round-trips through the module's own serializer, so assertions see what would be saved
    /// rather than the objects passed in; the null-forgiving operator assumes the text always
    /// parses.
    /// </summary>
    private static VeriRaporuProjesi Geri(VeriRaporu.Ui.MainForm modul) => VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz())!;

    /// <summary>
    /// Invokes a private instance event handler by name with a null sender and empty args. A
    /// misspelled name throws inside the lambda and is swallowed like any handler exception, so
    /// only the later assertions would catch it.
    /// </summary>
    private static void Cagir(object nesne, string ad) =>
        Record.Exception(() => nesne.GetType().GetMethod(ad, BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(nesne, new object?[] { null, EventArgs.Empty }));

    [Fact]
    public void SondajSihirbazi_OnaydaSondajVeSptKayitlariEklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesaj = new MesajKapatici();
        var modul = Modul(new VeriRaporuProjesi());
        // AddBorehole shows the wizard modally and blocks, so the wizard is filled from a timer
        // that the modal dialog's message loop keeps ticking.
        using var zaman = new System.Windows.Forms.Timer { Interval = 100 };
        zaman.Tick += (_, _) =>
        {
            var f = Application.OpenForms.OfType<SondajSihirbazi>().FirstOrDefault();
            if (f == null) return;
            // Stopping on the first tick that finds the wizard makes sure it is filled and
            // confirmed only once.
            zaman.Stop();
            Yansima.Alan<TextBox>(f, "txtAd").Text = "SK-9";
            Yansima.Alan<TextBox>(f, "txtDerinlik").Text = "10";
            Yansima.Alan<CheckBox>(f, "chkSpt").Checked = true;
            Yansima.Alan<Button>(f, "btnTamam").PerformClick();
        };
        zaman.Start();
        try
        {
            Cagir(modul, "AddBorehole");
            var s = Assert.Single(Geri(modul).Sondajlar);
            Assert.Equal("SK-9", s.Ad);
            // The expected SPT depths are 1.5 m steps that stop inside the 10 m depth: 9.0 is
            // kept, and 10.5 would pass the bottom.
            Assert.Equal(new[] { 1.5, 3.0, 4.5, 6.0, 7.5, 9.0 }, s.Sptler.Select(x => x.DerinlikM));
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void KarotSekmesi_ManevralarOranlarlaProjeyeYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        var s = new Sondaj { Ad = "SK-1", DerinlikM = 15 };
        // The run is 11.5 − 10 = 1.5 m, or 150 cm, so TCR = 135/150 = 90 %, SCR = 90/150 = 60 %
        // and RQD = 60/150 = 40 %.
        s.Karotlar.Add(new KarotManevrasi { UstM = 10, AltM = 11.5, ToplamKarotCm = 135, SaglamKarotCm = 90, Rqd10CmToplamiCm = 60 });
        p.Sondajlar.Add(s);
        var modul = Modul(p);
        try
        {
            var k = Assert.Single(Assert.Single(Geri(modul).Sondajlar).Karotlar);
            Assert.Equal(new[] { 90.0, 60.0, 40.0 }, new[] { k.TcrYuzde, k.ScrYuzde, k.RqdYuzde });
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void OtomatikTanim_BosTanimlarDoldurulurLejantKoduBulunur()
    {
        var p = OrnekProje.Kur();
        var s = p.Sondajlar[0];
        foreach (var t in s.Tabakalar) t.Tanim = "";
        // With every description blanked, Tazele must report a positive count and leave no layer
        // without text.
        Assert.True(Deskripsiyon.Tazele(s, p.LabSonuclari) > 0);
        Assert.All(s.Tabakalar, t => Assert.False(string.IsNullOrWhiteSpace(t.Tanim)));
        // At least one filled layer must carry a legend id that the legend table resolves, and the
        // legend image for those ids must not be empty.
        Assert.Contains(s.Tabakalar, t => VeriRaporu.Litoloji.Ek6Lejant.Bul(t.LejantId) != null);
        Assert.NotEmpty(LogCizici.LejantPng(s.Tabakalar.Select(t => t.LejantId)));
    }

    [Fact]
    public void SurekliParametreler_BosAlanlaraYazilirDoluyaDokunmaz()
    {
        var p = new VeriRaporuProjesi();
        p.Kunye.Il = "Ankara";
        var sp = new SurekliParametreler { Il = "Bursa", Isveren = "X A.Ş." };
        // With the first flag false, only empty fields are written: Il keeps "Ankara", and the
        // empty Isveren takes the parameter's value.
        Assert.True(sp.ProjeyeUygula(p, false, true) > 0);
        Assert.Equal("Ankara", p.Kunye.Il);
        Assert.Equal("X A.Ş.", p.Kunye.Isveren);
        // With the first flag true, filled fields are overwritten, so Il becomes "Bursa".
        sp.ProjeyeUygula(p, true, true);
        Assert.Equal("Bursa", p.Kunye.Il);
    }

    [Fact]
    public void Ayarlar_SayfaUygulanincaProjeAyarlarinaYazilirVeGeriAlinir()
    {
        using var kok = new GeciciKullaniciKoku();
        var modul = Modul(new VeriRaporuProjesi());
        try
        {
            var (pencere, uygula) = modul.AyarSayfasiOlustur();
            using (pencere)
            {
                // The page is shown so its controls exist before they are set; the apply delegate
                // is what writes them into the project.
                pencere.Show();
                Yansima.Alan<ComboBox>(pencere, "_comboLog").SelectedIndex = 0;
                Yansima.Alan<CheckBox>(pencere, "_chkEk5").Checked = true;
                Record.Exception(uygula);
            }
            var a = Geri(modul).Ayarlar;
            // Index 0 of the log combo is expected to give a scale of 20 mm per m.
            Assert.Equal(20, a.LogOlcegiMmPerM);
            Assert.True(a.LogEk5TabloKipi);
            // Applying the settings counts as one undoable edit, so a single undo brings the Ek5
            // flag back to false.
            Cagir(modul, "OnUndo");
            Assert.False(Geri(modul).Ayarlar.LogEk5TabloKipi);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void SablonDenetimi_BilinmeyenTokenVeOkunamayanDosyaBildirilir()
    {
        string yol = Path.Combine(Path.GetTempPath(), "vr3_" + Guid.NewGuid().ToString("N") + ".docx");
        XNamespace w = DocxOgeleri.W;
        // A minimal docx is built: a zip holding only word/document.xml with one run whose text is
        // an unknown token in double braces.
        using (var zip = System.IO.Compression.ZipFile.Open(yol, System.IO.Compression.ZipArchiveMode.Create))
        using (var st = zip.CreateEntry("word/document.xml").Open())
            new XDocument(new XElement(w + "document", new XElement(w + "body",
                new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", "{{ elf_yok_boyle_token }}")))))).Save(st);
        try
        {
            var sonuc = SablonDenetimi.Denetle(yol);
            Assert.True(sonuc.Okundu);
            // The reported token is the name between the braces with the surrounding spaces
            // trimmed.
            Assert.Equal(new[] { "elf_yok_boyle_token" }, sonuc.Bilinmeyen);
            Assert.False(sonuc.Temiz);
        }
        finally { File.Delete(yol); }
        // Checking again after the file is deleted must fail to read, and the summary must then be
        // just the error text.
        var yok = SablonDenetimi.Denetle(yol);
        Assert.False(yok.Okundu);
        Assert.Equal(yok.Hata, yok.Ozet());
    }

    [Fact]
    public void Paftalar_DxfPngSvgKmlAcilir()
    {
        var p = OrnekProje.Kur();
        var sayfa = VaziyetCizimi.Kur(p).Sayfa;
        // The DXF must open with group code 0 and SECTION and close with EOF once surrounding
        // whitespace is trimmed.
        string dxf = DxfLogYazici.Uret(new[] { sayfa });
        Assert.StartsWith("0\nSECTION", dxf.TrimStart());
        Assert.EndsWith("EOF", dxf.TrimEnd());
        // Decoding the PNG bytes through Bitmap proves the output is a readable image.
        using (var bmp = new Bitmap(new MemoryStream(LogCizici.Png(sayfa, 72f))))
            Assert.True(bmp.Width > 0);
        Assert.Equal("svg", XDocument.Parse(SvgYazici.Uret(sayfa)).Root!.Name.LocalName);
        Assert.Equal("kml", XDocument.Parse(KonumDisari.Kml(p).Icerik!).Root!.Name.LocalName);
    }

    [Fact]
    public void KonumDisari_SondajKotVeDoguNitelikleriKotVeSagaDegeriTasir()
    {
        var p = OrnekProje.Kur();
        var s = p.Sondajlar[0];
        // The null-forgiving Value assumes the sample's first borehole has a computed position.
        var q = VaziyetHesabi.Konum(p, s)!.Value;
        XNamespace ns = "http://www.opengis.net/kml/2.2";
        var yer = XDocument.Parse(KonumDisari.Kml(p).Icerik!).Descendants(ns + "Placemark")
            .First(x => (string)x.Element(ns + "name")! == s.Ad);
        // The values are taken in document order, so index 3 must be the collar elevation and
        // index 4 the position's Y. Reordering the fields in the KML breaks this test.
        var degerler = yer.Descendants(ns + "value").Select(v => v.Value).ToList();
        // Both sides go through KonumDisari.Sayi, so the check does not depend on number
        // formatting.
        Assert.Equal(KonumDisari.Sayi(s.AgizKotuM), degerler[3]);
        Assert.Equal(KonumDisari.Sayi(q.Y), degerler[4]);
    }

    [Fact]
    public void LabSekmesi_GerilimCevirmeDugmesi9_80665IleCarpar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesaj = new MesajKapatici();
        var p = new VeriRaporuProjesi();
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "SK-1-UD-1", SerbestBasincQuKpa = 10 });
        var modul = Modul(p);
        try
        {
            // The lab tab is selected first so its grid and columns are live before a cell is
            // selected.
            Yansima.Alan<TabControl>(modul, "mainTabs").SelectedTab = Yansima.Alan<TabPage>(modul, "labTabPage");
            var sekme = Yansima.Alan<VeriRaporu.Ui.Sekmeler.LabSekmesi>(modul, "labTab");
            var izgara = Yansima.Alan<DataGridView>(sekme, "tgvVeri");
            izgara.ClearSelection();
            izgara.Rows[0].Cells[Yansima.Alan<DataGridViewTextBoxColumn>(sekme, "kQu").Index].Selected = true;
            // Calling the protected OnClick raises Click directly, without the checks PerformClick
            // makes on the button.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(Yansima.Alan<Button>(sekme, "uCuKPa"), new object[] { EventArgs.Empty });
            // 10 × 9.80665 = 98.0665, and the stored value is expected to be 98.1, one decimal
            // place.
            Assert.Equal(98.1, Assert.Single(Geri(modul).LabSonuclari).SerbestBasincQuKpa);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void VaziyetDxf_DosyadanParselVeSondajNoktalariOkunurEslenir()
    {
        string yol = Path.Combine(Path.GetTempPath(), "vr3_" + Guid.NewGuid().ToString("N") + ".dxf");
        // A closed LWPOLYLINE (70 = 1) with four vertices, (0,0), (10,0), (10,10) and (0,10), sits
        // on layer PARSEL, and a TEXT at (5,5) reading "SK1 (5m)" sits on layer SONDAJ.
        File.WriteAllText(yol, "0\nSECTION\n2\nENTITIES\n0\nLWPOLYLINE\n8\nPARSEL\n90\n4\n70\n1\n10\n0\n20\n0\n10\n10\n20\n0\n10\n10\n20\n10\n10\n0\n20\n10\n0\nTEXT\n8\nSONDAJ\n10\n5\n20\n5\n1\nSK1 (5m)\n0\nENDSEC\n0\nEOF\n");
        try
        {
            var sonuc = DxfVaziyetOkuyucu.Oku(yol);
            Assert.Single(sonuc.Alanlar);
            // "SK1 (5m)" must match "SK-1" despite the missing hyphen and the depth suffix; SK-2
            // has no text, so it stays unmatched.
            var (eslendi, eslenmedi) = DxfVaziyetOkuyucu.SondajlariEsle(new[] { "SK-1", "SK-2" }, sonuc);
            Assert.Equal(("SK-1", 5.0, 5.0), Assert.Single(eslendi));
            Assert.Equal(new[] { "SK-2" }, eslenmedi);
        }
        finally { File.Delete(yol); }
    }

    [Fact]
    public void CukurVeJeofizik_SekmelerProjeMetniyleKorunur()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        var c = new ArastirmaCukuru { Ad = "AC-1", DerinlikM = 3 };
        c.Tabakalar.Add(new LogTabakasi { UstM = 0, AltM = 3, Uscs = "ML" });
        p.Cukurlar.Add(c);
        var j = new JeofizikSerimi { Ad = "MASW-1", Yontem = "MASW" };
        // Each of the three geophysics lists is filled with distinct values so that a loss in any
        // one of them shows up.
        j.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 10, VpMs = 800, VsMs = 300 });
        j.MaswSeviyeleri.Add(new JeofizikSeviye { KalinlikM = 5, HizMs = 250 });
        j.KirilmaSeviyeleri.Add(new JeofizikSeviye { KalinlikM = 4, HizMs = 900 });
        p.Jeofizik.Add(j);
        var modul = Modul(p);
        try
        {
            var geri = Geri(modul);
            Assert.Equal("ML", Assert.Single(Assert.Single(geri.Cukurlar).Tabakalar).Uscs);
            var gj = Assert.Single(geri.Jeofizik);
            Assert.Equal(300, Assert.Single(gj.Tabakalar).VsMs);
            Assert.Equal(250, Assert.Single(gj.MaswSeviyeleri).HizMs);
            Assert.Equal(900, Assert.Single(gj.KirilmaSeviyeleri).HizMs);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void CukurTabakasiDuzenlenince_TabakaDisindakiNumuneKalir()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        var c = new ArastirmaCukuru { Ad = "AC-1", DerinlikM = 3 };
        c.Tabakalar.Add(new LogTabakasi { UstM = 0, AltM = 1.5, Uscs = "ML" });
        // The sample lies at 2.0–2.5 m, below the only layer (0–1.5 m), so no layer covers it.
        c.Numuneler.Add(new Numune { Tur = NumuneTuru.Torba, No = 1, UstM = 2.0, AltM = 2.5 });
        p.Cukurlar.Add(c);
        var modul = Modul(p);
        try
        {
            var sekme = Yansima.Alan<VeriRaporu.Ui.Sekmeler.CukurJeofizikSekmesi>(modul, "pitGeophysicsTab");
            var uscs = Yansima.Alan<DataGridViewTextBoxColumn>(sekme, "layerUscsColumn");
            // Setting the cell makes the tab sync its grid back into the project; the sample must
            // survive that sync.
            Yansima.Alan<DataGridView>(sekme, "pitLayerGrid").Rows[0].Cells[uscs.Index].Value = "CL";
            var gc = Assert.Single(Geri(modul).Cukurlar);
            Assert.Equal("CL", Assert.Single(gc.Tabakalar).Uscs);
            Assert.Equal(2.0, Assert.Single(gc.Numuneler).UstM);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void SondajAdiDegisince_BaskaSondajinNumuneKimligiKalir()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        // "SK" is a prefix of "SK-1", and "SK-1-UD-1" also begins with "SK-".
        p.Sondajlar.Add(new Sondaj { Ad = "SK", DerinlikM = 10 });
        p.Sondajlar.Add(new Sondaj { Ad = "SK-1", DerinlikM = 10 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "SK-UD-1" });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "SK-1-UD-1" });
        var modul = Modul(p);
        try
        {
            var sekme = Yansima.Alan<VeriRaporu.Ui.Sekmeler.SondajSekmesi>(modul, "boreholeTab");
            // Setting Text applies the rename at once. Only ids owned by SK change: "SK-UD-1"
            // becomes "SK-2-UD-1", while "SK-1-UD-1" stays as it is.
            Yansima.Alan<TextBox>(sekme, "_tAd").Text = "SK-2";
            Assert.Equal(new[] { "SK-2-UD-1", "SK-1-UD-1" }, Geri(modul).LabSonuclari.Select(l => l.NumuneKimligi));
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void VaziyetSekmesi_Tm3DilimiVeKesitHattiKorunur()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        p.Vaziyet.DilimBoylami = 33;
        p.Vaziyet.KesitHatlari.Add(new KesitHatti { Ad = "A-A", Sondajlar = { "SK-1", "SK-2" } });
        var modul = Modul(p);
        try
        {
            var v = Geri(modul).Vaziyet;
            Assert.Equal(33, v.DilimBoylami);
            Assert.Equal(new[] { "SK-1", "SK-2" }, Assert.Single(v.KesitHatlari).Sondajlar);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void BulguListesi_ModulPenceresindeDoldurulur()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        var modul = Modul(p);
        try
        {
            var liste = Yansima.Alan<ListView>(modul, "findingsList");
            // The checker runs on the original empty project; the window must list exactly as many
            // findings, and an empty project must still yield some.
            Assert.Equal(TebligBekcisi.Denetle(p).Count, liste.Items.Count);
            Assert.NotEmpty(liste.Items);
        }
        finally { Kapat(modul); }
    }

    [Fact]
    public void KesitHatti_TabakasizSondajUyarilir()
    {
        var p = OrnekProje.Kur();
        var hat = p.Vaziyet.KesitHatlari[0];
        // The sample project's first section line binds one column for each of its three
        // boreholes.
        Assert.Equal(3, KesitBaglama.Kur(p, hat).Kolonlar.Count);
        // Removing every layer from the line's second borehole must produce at least one warning
        // when the line is bound again.
        p.SondajBul(hat.Sondajlar[1])!.Tabakalar.Clear();
        Assert.NotEmpty(KesitBaglama.Kur(p, hat).Uyarilar);
    }
}
