using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.AracEkranlari;
using GeoShared;
using QuadeLin.Araclar;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Veri;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The Tools menu, the correlations item and Modules › CPT as the
/// main window joins them, behind the licence gate.
/// </summary>
[Collection("Genel")]
public class ToolsTests
{
    private static MainForm AnaPencere()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    private static ToolStripMenuItem Menu(MainForm form, string ad) => Yansima.Alan<ToolStripMenuItem>(form, ad);

    private static void Ayarla(MainForm form, string alan, object deger) =>
        typeof(MainForm).GetField(alan, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(form, deger);

    /// <summary>
    /// Mono's DataGridView raises SelectionChanged while it is disposed; the layer grid's handler
    /// would then fill the already disposed layer-parameter grid and the window's Dispose throws.
    /// </summary>
    private static void SecimOlayiniAyir(MainForm form) =>
        Yansima.Alan<DataGridView>(form, "dgvLayerSummary").SelectionChanged -=
            (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "dgvLayerSummary_SelectionChanged");

    private static IEnumerable<Control> Tum(Control k)
    {
        foreach (Control c in k.Controls)
        {
            yield return c;
            foreach (var a in Tum(c)) yield return a;
        }
    }

    /// <summary>Answers Mono's open/save file dialog with a path (its file-name box and its Open/Save button).</summary>
    private sealed class DosyaDialogu : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        public int Sayi { get; private set; }

        public DosyaDialogu(string yol)
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name != "DialogForm" || Yansima.Alan<object>(f, "owner") is not FileDialog d) continue;
                    ((ComboBox)Alan(d, "fileNameComboBox")).Text = yol;
                    Sayi++;
                    ((Button)Alan(d, "openSaveButton")).PerformClick();
                }
            };
            _zamanlayici.Start();
        }

        private static object Alan(object nesne, string ad) =>
            typeof(FileDialog).GetField(ad, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(nesne)!;

        public void Dispose()
        {
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    private static Button Dugme(Control form, string tr) => Tum(form).OfType<Button>().Single(b => b.Text == tr);

    private static string BelgeMetni(string yol)
    {
        using var zip = ZipFile.OpenRead(yol);
        using var akis = zip.GetEntry("word/document.xml")!.Open();
        return string.Concat(XDocument.Load(akis).Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
    }

    // ---- The Tools menu ----

    [Fact]
    public void AraclarMenusu_HerAracIcinBirOge_TiklamaAracFormunuAcarVeHesaplar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var ogeler = Menu(form, "mnuTools").DropDownItems.Cast<ToolStripItem>().TakeWhile(o => o is not ToolStripSeparator).ToList();
        Assert.Equal(AracKatalogu.Hepsi.Select(a => a.Ad), ogeler.Select(o => o.Text));

        var ad = new ProktorTanim().Ad;
        ogeler.Single(o => o.Text == ad).PerformClick();
        var arac = Application.OpenForms.OfType<AracForm>().Single(f => f.Text == ad);
        Assert.True(arac.Visible);
        var sonuc = Tum(arac).OfType<DataGridView>().First(d => d.ReadOnly && d.ColumnCount == 4);
        Assert.True(sonuc.Rows.Count > 2);   // computed from the sample input on opening

        // An input the tool rejects: two compaction points give its message, not a curve.
        var veri = Yansima.Alan<Dictionary<string, DataGridView>>(arac, "_tablo")["veri"];
        veri.Rows.Clear();
        veri.Rows.Add("8", "17.0");
        veri.Rows.Add("10", "17.8");
        Dugme(arac, "Hesapla").PerformClick();
        Assert.Contains("en az 3 geçerli nokta", Yansima.Alan<TextBox>(arac, "_uyari").Text);

        // The same menu item brings back the same window.
        int acik = Application.OpenForms.OfType<AracForm>().Count();
        ogeler.Single(o => o.Text == ad).PerformClick();
        Assert.Equal(acik, Application.OpenForms.OfType<AracForm>().Count());
        Assert.Same(arac, Application.OpenForms.OfType<AracForm>().Single(f => f.Text == ad));
        form.Close();
    }

    [Fact]
    public void AraclarMenusu_EklenenHesaplarWordeYazilir_TemizleListeyiBosaltir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        AracKayitDeposu.Temizle();
        var menu = Menu(form, "mnuTools").DropDownItems.OfType<ToolStripMenuItem>().ToList();
        var word = menu.Single(o => o.Text == "Eklenen Hesapları Word'e Yaz...");
        var yol = Path.Combine(kok.Kok, "araclar.docx");

        // Nothing added yet: the item says so and asks for no file.
        using (var dialog = new DosyaDialogu(yol))
        {
            word.PerformClick();
            Assert.True(Yansima.Bekle(() => mesajlar.Metinler.Count == 1));
            Assert.Contains("Henüz rapora eklenmiş araç hesabı yok", mesajlar.Metinler[0]);
            Assert.Equal(0, dialog.Sayi);
        }

        var gerilme = new GerilmeTanim();
        menu.Single(o => o.Text == gerilme.Ad).PerformClick();
        var arac = Application.OpenForms.OfType<AracForm>().Single(f => f.Text == gerilme.Ad);
        Dugme(arac, "Hesapla").PerformClick();
        Dugme(arac, "Rapora ekle").PerformClick();
        Assert.True(Yansima.Bekle(() => mesajlar.Metinler.Count == 2));
        Assert.Single(AracKayitDeposu.Liste);

        using (new DosyaDialogu(yol)) word.PerformClick();
        Assert.True(Yansima.Bekle(() => mesajlar.Metinler.Count == 3));
        Assert.Contains("Word dosyası yazıldı.", mesajlar.Metinler[2]);
        string metin = BelgeMetni(yol);
        Assert.Contains(gerilme.Ad, metin);
        var ilk = gerilme.Hesapla(AracGirdi.Varsayilan(gerilme)).Sonuclar.First(s => s.Deger.Any(char.IsDigit));
        Assert.Contains(ilk.Deger, metin);

        menu.Single(o => o.Text == "Rapora Eklenenleri Temizle").PerformClick();
        Assert.Empty(AracKayitDeposu.Liste);
        Assert.True(Yansima.Bekle(() => mesajlar.Metinler.Count == 4));
        Assert.Contains("temizlendi", mesajlar.Metinler[3]);
        form.Close();
    }

    // ---- The correlations item ----

    /// <summary>
    /// The correlations item builds a KorelasyonForm, whose constructor asks the formula library for
    /// the input rows; the library parses every formula with Ifade, whose comparison tokens are the
    /// hidden fm.ga texts (Ifade.cs:131, empty here), so the first formula already fails and the
    /// form cannot open.
    /// </summary>
    [Fact]
    public void KorelasyonOgesi_KorelasyonFormunuKurar_FormulKutuphanesindeDurur()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var oge = Menu(form, "mnuTools").DropDownItems.OfType<ToolStripMenuItem>().Single(o => o.Text == "Korelasyonlar");
        var hata = Assert.Throws<QuadeLin.Korelasyon.IfadeHatasi>(() => oge.PerformClick());
        Assert.Contains("KorelasyonForm..ctor", hata.StackTrace);
        Assert.Contains("KorelasyonKutuphanesi..ctor", hata.StackTrace);
        form.Close();
    }

    // ---- Modules › CPT ----

    private static CptSondaj Sondaj()
    {
        var s = new CptSondaj { Ad = "CPT-1", YassDerinligi = 2.0 };
        for (int i = 1; i <= 50; i++)
        {
            double z = Math.Round(i * 0.1, 3);
            s.Okumalar.Add(new CptOkuma { Z = z, QcMPa = z < 3 ? 3.0 : 12.0, FsKPa = z < 3 ? 15.0 : 50.0 });
        }
        return s;
    }

    /// <summary>Modules › CPT, then a sounding put into the window (as a GEF import leaves it).</summary>
    private static QuadeLin.Cpt.Ui.MainForm CptSondajla(MainForm form)
    {
        Menu(form, "mnuModuleCpt").PerformClick();
        var cpt = Yansima.Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
        var model = CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz());
        model.Sondajlar.Add(Sondaj());
        cpt.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(model));
        return cpt;
    }

    [Fact]
    public void CptPenceresi_AnaProgramVerisiyleAcilir_ProjeIleKaydedilipGeriYuklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var yol = Path.Combine(kok.Kok, "cpt.geos");
        using (var form = AnaPencere())
        {
            var proje = Yansima.Alan<BrireVio.Models.ProjectData>(form, "_project");
            proje.Boreholes[0].Layers.Add(new BrireVio.Models.SoilLayer { TopElevation = 0, BottomElevation = 10, NaturalUnitWeight = 1.8m });
            Menu(form, "mnuModuleCpt").PerformClick();
            var cpt = Yansima.Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
            Assert.True(cpt.Visible);
            var model = CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz());
            Assert.Equal(1.8 * 9.807, Assert.Single(model.Yorum.Tabakalar).GammaKNm3, 9);   // CptBridge: t/m³ → kN/m³

            // A sounding (as a GEF import leaves it), then File › Save of the main program.
            model.Sondajlar.Add(Sondaj());
            cpt.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(model));
            using (new DosyaDialogu(yol)) Menu(form, "mnuSave").PerformClick();
            Assert.True(File.Exists(yol));
            SecimOlayiniAyir(form);   // see the end of the test
        }

        using (var form = AnaPencere())
        {
            SecimOlayiniAyir(form);
            // A fresh window: no unsaved changes to ask about before File › Open.
            Ayarla(form, "_dirty", false);
            using (new DosyaDialogu(yol)) Menu(form, "mnuOpen").PerformClick();
            Assert.True(Yansima.Bekle(() => Yansima.Alan<BrireVio.Models.ProjectData>(form, "_project").CptModuleJson.Length > 0));
            Menu(form, "mnuModuleCpt").PerformClick();
            var cpt = Yansima.Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
            var geri = CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz());
            // Every reading comes back, the deepest too (the window is filled before it is shown).
            Assert.Equal(50, Assert.Single(geri.Sondajlar).Okumalar.Count);
            Assert.Single(geri.Yorum.Tabakalar);
            Assert.Empty(mesajlar.Metinler);
        }
    }

    private const string Gef =
        "#GEFID= 1, 1, 0\n#COLUMN= 3\n" +
        "#COLUMNINFO= 1, m, penetration length, 1\n" +
        "#COLUMNINFO= 2, MPa, cone resistance, 2\n" +
        "#COLUMNINFO= 3, MPa, local friction, 3\n" +
        "#COLUMNSEPARATOR= ;\n#TESTID= CPT-07\n#EOH=\n" +
        "0.50;1.20;0.015\n0.52;1.30;0.016\n0.54;1.40;0.018\n";

    /// <summary>The CPT window's GEF import (opened from Modules › CPT): a file is read into a new
    /// sounding; a file without its cone-resistance column is reported, not read.</summary>
    [Fact]
    public void CptPenceresi_GefDosyasiOkunur_SutunuEksikDosyaBildirilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        Menu(form, "mnuModuleCpt").PerformClick();
        var cpt = Yansima.Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
        var dugme = Yansima.Alan<Button>(cpt, "gefDosyaDugmesi");
        var iyi = Path.Combine(kok.Kok, "iyi.gef");
        File.WriteAllText(iyi, Gef);
        var qcsiz = Path.Combine(kok.Kok, "qcsiz.gef");
        File.WriteAllText(qcsiz, Gef.Replace("cone resistance, 2", "other, 99"));

        using (new DosyaDialogu(iyi)) dugme.PerformClick();
        var model = CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz());
        Assert.Equal("CPT-07", Assert.Single(model.Sondajlar).Ad);
        Assert.Equal(new[] { 1.2, 1.3, 1.4 }, model.Sondajlar[0].Okumalar.Select(o => o.QcMPa!.Value));
        Assert.Equal("CPT-07", model.AktifSondaj);

        // The summary of a failed file comes in a plain text window.
        var ozet = new List<string>();
        using var kapatici = new System.Windows.Forms.Timer { Interval = 100 };
        kapatici.Tick += (_, _) =>
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form)).ToList())
            {
                ozet.AddRange(f.Controls.OfType<TextBox>().Select(t => t.Text));
                f.Close();
            }
        };
        kapatici.Start();
        using (new DosyaDialogu(qcsiz)) dugme.PerformClick();
        Assert.Contains(ozet, m => m.Contains("qcsiz.gef"));
        Assert.Single(CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz()).Sondajlar);
    }

    /// <summary>The CPT window's output package goes with the data the pile module is handed.</summary>
    [Fact]
    public void CptCiktisi_KazikModulununVerisineGider()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        SecimOlayiniAyir(form);
        Yansima.Alan<BrireVio.Models.ProjectData>(form, "_project").Boreholes[0].Layers.Add(new BrireVio.Models.SoilLayer { TopElevation = 0, BottomElevation = 10 });
        CptSondajla(form);

        var veri = typeof(MainForm).GetMethod("BuildPileTransfer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(form, null)!;
        var json = (string)veri.GetType().GetProperty("CptJson")!.GetValue(veri)!;
        var sondaj = Assert.Single(QuadeLin.Cpt.Kopru.CptCikti.MetindenOku(json)!.Sondajlar);
        Assert.Equal("CPT-1", sondaj.Ad);
        Assert.Contains(sondaj.Okumalar, o => o.Ic.HasValue && o.Sbt > 0);   // interpreted, not only the readings
    }

    /// <summary>
    /// Report › Standalone reports › CPT report: refused until the CPT window has calculated, then
    /// it asks where to write the report. Writing stops on hidden texts:
    /// the built-in template's part names (im.jl, CptSablon.cs:84–90) and, with a selected
    /// template, the figure inserter's content-type texts (uj.wa, DocxResimEkle.cs:55).
    /// </summary>
    [Fact]
    public void CptRaporu_HesapsizReddedilir_HesaptanSonraDosyaSorar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        SecimOlayiniAyir(form);
        var cpt = CptSondajla(form);

        var rapor = Menu(form, "mnuReportCpt");
        rapor.PerformClick();
        Assert.True(Yansima.Bekle(() => mesajlar.Metinler.Count == 1));
        Assert.Contains("Kayıtlı CPT hesabı yok", mesajlar.Metinler[0]);

        Yansima.Alan<Button>(cpt, "hesaplaDugmesi").PerformClick();
        using var dialog = new DosyaDialogu(Path.Combine(kok.Kok, "cpt.docx"));
        rapor.PerformClick();
        Assert.Equal(1, dialog.Sayi);
    }
}
