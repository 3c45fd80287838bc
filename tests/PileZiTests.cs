/*
 * Drives the pile and ground improvement modules through the main window the way a user would. A
 * window is built under a licence session and a host project with one layered borehole is loaded.
 * A module tab is then selected, its transfer or layout buttons are clicked and the results are
 * read from the module's state. Modal windows are answered by DiyalogSurucu rules, which are
 * registered before the click that opens them. Round-trip tests save through Save As into a
 * temporary root, deserialize the file and load it into a second window to compare. The remaining
 * tests cover the Word, Excel and CSV outputs, the report form, the spring table, the design
 * wizard and the message shown when the borehole has no layers.
 */
using System.IO.Compression;
using System.Text.Json;
using BrireVio.Models;
using GeoShared;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using Xunit;
using KazikModulu = KazikTemelleri.Ui.MainForm;
using KazikPlanSekmesi = KazikTemelleri.Ui.Sekmeler.KazikPlanSekmesi;
using IyilestirmeModulu = ZeminIyilestirme.Ui.MainForm;
using ZiPlanSekmesi = ZeminIyilestirme.Ui.Sekmeler.PlanSekmesi;

namespace BrireVio.Tests;

/// <summary>
/// The pile and ground improvement modules as the main window joins them:
/// its tabs build the modules with the host's transfer, its project file keeps their state and its
/// settings centre embeds their settings pages.
/// </summary>
[Collection("Genel")]
public sealed class PileZiTests
{
    static PileZiTests()
    {
        // Windows Forms on an X11 system needs a display; when DISPLAY is unset the class points
        // it at :99, so a display server is expected there.
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
    }

    /// <summary>A main project with one borehole of two described layers and two SPT records.</summary>
    private static ProjectData HostProjesi()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Deneme";
        p.Site.City = "Bursa";
        // Fills the borehole a new ProjectData already holds; the tests later expect the
        // transferred layer names to be these Description texts, and the 20 m bottom is the
        // profile the pile tip is placed in.
        var b = p.Boreholes[0];
        b.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "SM", Description = "Gevşek kum", FrictionAngle = 30, FineContent = 15 });
        b.Layers.Add(new SoilLayer { TopElevation = 6, BottomElevation = 20, SoilCode = "SP", Description = "Sıkı kum", FrictionAngle = 34 });
        p.Soil.GroundWaterLevel = 2;
        b.SptRecords.Add(new SptRecord { Elevation = 3, N0_15 = 3, N15_30 = 4, N30_45 = 5 });
        b.SptRecords.Add(new SptRecord { Elevation = 9, N0_15 = 10, N15_30 = 14, N30_45 = 16 });
        return p;
    }

    private static MainForm AnaPencere(ProjectData? proje = null)
    {
        // The session carries module flags Geo, Jet and Kazik and an hour of remaining time; every
        // main window in these tests is built under it.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Jet = 1, Kazik = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        // Loading goes through the window's non-public LoadProjectToScreen by reflection, with
        // null as its second argument; if GetMethod finds nothing, the Invoke call throws at once.
        if (proje != null)
            typeof(MainForm).GetMethod("LoadProjectToScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
                .Invoke(form, new object?[] { proje, null });
        // Pending messages from Show and the load are processed before the caller looks at any
        // control.
        Application.DoEvents();
        return form;
    }

    /// <summary>Selects the module's tab (the module is built then) and returns the module window.</summary>
    private static T Sekme<T>(MainForm ana, string sekme, string alan) where T : Form
    {
        // Find searches all nested controls; Single throws unless exactly one tabMain exists, and
        // likewise for the page name.
        var sekmeler = (TabControl)ana.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == sekme);
        // Processing messages after the selection lets the tab's handlers run before the module
        // field is read.
        Application.DoEvents();
        return Yansima.Alan<T>(ana, alan);
    }

    private static ToolStripMenuItem Menu(MainForm ana, string ad) => Yansima.Alan<ToolStripMenuItem>(ana, ad);

    /// <summary>Mono's save dialog: the path is typed into its name box and saved.</summary>
    private sealed class DosyaSecimi
    {
        /// <summary>
        /// Read when the dialog appears, not when the object is built, so setting Yol between two
        /// clicks sends each save to its own path, as the Excel and CSV test does.
        /// </summary>
        public string Yol = string.Empty;

        public DosyaSecimi(DiyalogSurucu surucu) => surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm", f =>
        {
            // The editable name box is taken as the first ComboBox in DropDown style, and the
            // button is matched by its English text Save.
            DiyalogSurucu.Tumu(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Yol;
            DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
        });
    }

    private static DiyalogSurucu EvetDiyenSurucu()
    {
        var s = new DiyalogSurucu();
        // Message boxes are answered with DiyalogSurucu.Evet.
        s.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), DiyalogSurucu.Evet);
        // A dialog that no rule closes is closed after 30 s, so a failing step cannot hang the run.
        // As a rule of the driver, so it stops with it.
        var acilis = new Dictionary<Form, DateTime>();
        // The predicate stamps each modal form with the time it was first checked, through the
        // assignment inside the ternary, so its age counts from that check: a form first seen at
        // 10.0 s returns false then and is closed at the first check after 40.0 s.
        s.Ekle<Form>(f => f.Modal && (DateTime.Now - (acilis.TryGetValue(f, out var t) ? t : acilis[f] = DateTime.Now)).TotalSeconds > 30, f => f.Close());
        return s;
    }

    /// <summary>
    /// The names of the pile module's soil layers, taken from the plan tab's project state.
    /// </summary>
    private static List<string> KazikTabakalari(KazikModulu m) =>
        Yansima.Alan<KazikPlanSekmesi>(m, "planSekmesi").Durum.Proje.Zemin.Tabakalar.Select(t => t.Ad).ToList();

    [Fact]
    public void Kazik_AnaPencereZeminiAktarirKapasiteHesaplanirProjeKaydindanGeriGelir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        // The window that shows the transferred data is closed as soon as it appears, so the run
        // goes on past the transfer.
        surucu.Ekle<KazikTemelleri.Ui.AktarilanVerilerPenceresi>(_ => true, f => f.Close());
        var dosya = new DosyaSecimi(surucu) { Yol = Path.Combine(kok.Kok, "kazik.geos") };
        List<string> tabakalar;
        using (var ana = AnaPencere(HostProjesi()))
        {
            var modul = Sekme<KazikModulu>(ana, "tabPile", "_kazikModul");
            var durum = Yansima.Alan<KazikPlanSekmesi>(modul, "planSekmesi").Durum;
            // Capacity before the transfer, kept to show below that the transferred soil changes
            // the result.
            double onceki = DuseyKapasite.Hesapla(durum.Proje.HesapProjesi()).QuKn;

            // "Kuvvet aktar": the last button of the workflow bar asks, applies and shows the data.
            var akis = Yansima.Alan<FlowLayoutPanel>(modul, "akisCubugu");
            ((Button)akis.Controls[akis.Controls.Count - 1]).PerformClick();

            tabakalar = KazikTabakalari(modul);
            Assert.Equal(new[] { "Gevşek kum", "Sıkı kum" }, tabakalar);
            // The tip is set inside the host's 20 m profile, as the user does on the pile page.
            durum.Proje.Kazik.AltKotM = durum.Proje.Kazik.UstKotM - 15;
            var kapasite = DuseyKapasite.Hesapla(durum.Proje.HesapProjesi());
            Assert.True(kapasite.Hesaplandi && kapasite.QuKn > 0, string.Join("; ", kapasite.Notlar));
            // NotEqual with precision 3 compares the values rounded to three decimals, so a change
            // that vanishes at three decimals would fail the test.
            Assert.NotEqual(onceki, kapasite.QuKn, 3);

            // Save As runs inside the using block, while the window still holds the module state;
            // its file dialog is answered by DosyaSecimi with kazik.geos.
            Menu(ana, "mnuSaveAs").PerformClick();
        }

        var kayit = JsonSerializer.Deserialize<ProjectData>(File.ReadAllText(dosya.Yol), GeosKayit.JsonAyarlari)!;
        // The pile module's state is stored as text in PileModuleJson, so the layer name is found
        // inside that string.
        Assert.Contains("Sıkı kum", kayit.PileModuleJson);

        // A second window built from the saved file must rebuild the same layer list when its pile
        // tab is selected.
        using var ikinci = AnaPencere(kayit);
        Assert.Equal(tabakalar, KazikTabakalari(Sekme<KazikModulu>(ikinci, "tabPile", "_kazikModul")));
    }

    [Fact]
    public void Iyilestirme_AnaPencereVeriVeKunyeAktarirAnalizKosarProjeKaydindanGeriGelir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        var dosya = new DosyaSecimi(surucu) { Yol = Path.Combine(kok.Kok, "iyilestirme.geos") };
        int kolonAdedi;
        // The layout helper has already imported the layers and laid out the columns, so the
        // checks below read its results.
        var (ana, modul) = IyilestirmeYerlesimi();
        using (ana)
        {
            var plan = Yansima.Alan<ZiPlanSekmesi>(modul, "planSekmesi");
            var proje = plan.Durum.Proje;
            Assert.Equal(new[] { "Gevşek kum", "Sıkı kum" }, proje.Zemin.Tabakalar.Select(t => t.Ad));
            // Il comes from the host's Site.City, set to Bursa in HostProjesi.
            Assert.Equal("Bursa", proje.Kunye.Il);
            Assert.Equal(200.0, proje.Alan.AlanM2, 6);
            // The column count is kept to compare with the reloaded project.
            kolonAdedi = proje.Kolonlar.Count;
            Assert.True(kolonAdedi > 0);

            // The improvement tab runs the analysis of the laid-out columns.
            Yansima.Alan<ToolStripMenuItem>(modul, "iyilestirmeMenuOgesi").PerformClick();
            var iyilestirme = Yansima.Alan<ZeminIyilestirme.Ui.Sekmeler.IyilestirmeSekmesi>(modul, "iyilestirmeSekmesi");
            // The analysis result is read right after the click returns, and the plan's
            // quick-result label must no longer be empty.
            Assert.True(iyilestirme.SonSivilasma.Denetlendi);
            Assert.NotEqual(string.Empty, Yansima.Alan<Label>(plan, "hizliSonuc").Text);

            Menu(ana, "mnuSaveAs").PerformClick();
        }

        // The saved file, read as the open menu reads it after its dialog.
        using var ikinci = AnaPencere(JsonSerializer.Deserialize<ProjectData>(File.ReadAllText(dosya.Yol), GeosKayit.JsonAyarlari));
        // Selecting the improvement tab in the new window builds the module from the loaded
        // project.
        var geri = Yansima.Alan<ZiPlanSekmesi>(Sekme<IyilestirmeModulu>(ikinci, "tabImprovement", "_improvementModul"), "planSekmesi").Durum.Proje;
        Assert.Equal(kolonAdedi, geri.Kolonlar.Count);
        Assert.Equal("Sıkı kum", geri.Zemin.Tabakalar[1].Ad);
    }

    [Fact]
    public void Iyilestirme_AyarMerkezindekiSayfaModulAyariniUygular()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere();
        var modul = Sekme<IyilestirmeModulu>(ana, "tabImprovement", "_improvementModul");
        var ayarlar = Yansima.Alan<ZiPlanSekmesi>(modul, "planSekmesi").Durum.Proje.Ayarlar;
        // Kept as decimal because NumericUpDown.Value is decimal; it identifies the boxes that
        // still show the module's current value.
        decimal eski = (decimal)ayarlar.SivilasmaGerekliFs;
        // Registered before the menu click, since the settings centre opens as a modal window
        // during it.
        surucu.Ekle<Form>(f => f.GetType().Name == "AyarMerkeziForm", f =>
        {
            // The embedded settings page may appear after the window itself, so the step waits for
            // it before searching.
            Yansima.Bekle(() => DiyalogSurucu.Tumu(f).OfType<ZeminIyilestirme.Ui.Dialoglar.AyarlarFormu>().Any());
            // Only boxes that show the current value and have the range 1 to 3 are changed.
            var sayfa = DiyalogSurucu.Tumu(f).OfType<ZeminIyilestirme.Ui.Dialoglar.AyarlarFormu>().First();
            // The required safety factor stands on two pages; both boxes get the new value.
            foreach (var kutu in DiyalogSurucu.Tumu(sayfa).OfType<NumericUpDown>().Where(n => n.Value == eski && n.Minimum == 1 && n.Maximum == 3))
                kutu.Value = 1.35m;
            Yansima.Alan<Button>(f, "_btnUygula").PerformClick();
        });

        Menu(ana, "mnuSettings").PerformClick();

        // After the click returns, the value has reached the module's project settings; 1.35 is
        // compared to nine decimals.
        Assert.Equal(1.35, Yansima.Alan<ZiPlanSekmesi>(modul, "planSekmesi").Durum.Proje.Ayarlar.SivilasmaGerekliFs, 9);
    }

    // ---- Outputs ----

    /// <summary>The pile window as the main window builds it, with the sample project, an 8 × 6 m area and its piles.</summary>
    private static KazikModulu KazikliPencere()
    {
        var form = KazikModulu.GomuluOlarakOlustur(() => null);
        form.Show();
        // The sample model is written to project text and read back, the same path a project file
        // takes.
        form.ProjeyiMetindenOku(KazikTemelleri.Proje.KazikProjeDosyasi.MetneYaz(KiyaslamaOrnekleri.MustangIsland().Model));
        var plan = Yansima.Alan<KazikPlanSekmesi>(form, "planSekmesi");
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenGenislikNum").Value = 8;
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenBoyNum").Value = 6;
        plan.SayfayaGit(1);
        Yansima.Alan<Button>(plan, "dikdortgenOlusturDugmesi").PerformClick();
        plan.SayfayaGit(2);
        Yansima.Alan<Button>(plan, "diziDugmesi1").PerformClick();
        Assert.True(plan.Durum.Proje.Kaziklar.Count > 1);
        return form;
    }

    [Fact]
    public void Kazik_WordRaporuMenudenYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        // The report identity window is answered through btn_Tamam so the report goes on.
        surucu.Ekle<KazikTemelleri.Ui.RaporKimlikPenceresi>(_ => true, d => Yansima.Alan<Button>(d, "btn_Tamam").PerformClick());
        // Any window that offers the Yine de devam et button is answered with it, so a question
        // about continuing does not stop the report.
        surucu.Ekle<Form>(f => DiyalogSurucu.Tumu(f).OfType<Button>().Any(b => b.Text == "Yine de devam et"),
            f => DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Yine de devam et").PerformClick());
        var dosya = new DosyaSecimi(surucu) { Yol = Path.Combine(kok.Kok, "rapor.docx") };
        using var form = KazikliPencere();

        Yansima.Alan<ToolStripMenuItem>(form, "raporMenusu").PerformClick();

        // A .docx is a zip package; the word/document.xml entry shows that a Word document was
        // written to the path given to the save dialog.
        using (var z = ZipFile.OpenRead(dosya.Yol))
            Assert.NotNull(z.GetEntry("word/document.xml"));
        // The workbook beside the report takes its name ending, extension included, from the hidden
        // text UiMetin.ExcelEki (KazikTemelleri.Ui MainForm.RaporSihirbaz), so it is not checked.
    }

    /// <summary>The improvement tab of the main window with the host's layers imported and jet grout columns laid out by the plan's rule.</summary>
    private static (MainForm Ana, IyilestirmeModulu Modul) IyilestirmeYerlesimi()
    {
        var ana = AnaPencere(HostProjesi());
        var modul = Sekme<IyilestirmeModulu>(ana, "tabImprovement", "_improvementModul");
        // Single fails unless exactly one button has this text.
        DiyalogSurucu.Tumu(modul).OfType<Button>().Single(b => b.Text == "Lot baglantısı").PerformClick();
        var plan = Yansima.Alan<ZiPlanSekmesi>(modul, "planSekmesi");
        plan.Durum.Proje.Yontem = ZeminIyilestirme.Domain.IyilestirmeYontemi.JetGrout;
        // Column spacings of 2 m (square, triangular and staged layouts).
        foreach (var kutu in new[] { "ayar27", "ayar28", "ayar29", "ayar30" }) Yansima.Alan<NumericUpDown>(plan, kutu).Value = 200;
        var yerlesim = Yansima.Alan<Button>(plan, "yerlesimDugmesi1");
        // Walks up from the button and selects every tab page on the way, because
        // Button.PerformClick does nothing for a control that cannot be selected.
        for (Control? c = yerlesim; c != null; c = c.Parent)
            if (c is TabPage s && s.Parent is TabControl t) t.SelectedTab = s;
        yerlesim.PerformClick();
        return (ana, modul);
    }

    [Fact]
    public void Iyilestirme_ExcelVeCsvMenudenYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        // The first click saves to sonuc.xlsx; Yol is then changed so the CSV dialog gets lot.csv.
        var dosya = new DosyaSecimi(surucu) { Yol = Path.Combine(kok.Kok, "sonuc.xlsx") };
        var (ana, modul) = IyilestirmeYerlesimi();
        using var _ = ana;
        int kolon = Yansima.Alan<ZiPlanSekmesi>(modul, "planSekmesi").Durum.Proje.Kolonlar.Count;

        Yansima.Alan<ToolStripMenuItem>(modul, "excelMenuOgesi").PerformClick();
        dosya.Yol = Path.Combine(kok.Kok, "lot.csv");
        Yansima.Alan<ToolStripMenuItem>(modul, "csvMenuOgesi").PerformClick();

        using (var z = ZipFile.OpenRead(Path.Combine(kok.Kok, "sonuc.xlsx")))
            Assert.NotNull(z.GetEntry("xl/workbook.xml"));
        // The CSV output goes to files named from the chosen base name lot, such as
        // lot-kolonlar.csv; blank lines are dropped before counting.
        var satirlar = File.ReadAllLines(Path.Combine(kok.Kok, "lot-kolonlar.csv")).Where(l => l.Trim().Length > 0).ToList();
        // One line more than there are columns: for 12 columns, 13 non-blank lines.
        Assert.Equal(kolon + 1, satirlar.Count);
        Assert.True(File.Exists(Path.Combine(kok.Kok, "lot-metraj-maliyet.csv")));
    }

    [Fact]
    public void Iyilestirme_RaporFormuAnaProgramKunyesiyleAcilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        var dosya = new DosyaSecimi(surucu) { Yol = Path.Combine(kok.Kok, "rapor.docx") };
        string sablon = Path.Combine(kok.Kok, "sablon.docx");
        // A default template from the pile report code is written into the root, and the step
        // types its path into the report form.
        KazikTemelleri.Rapor.KazikSablon.Varsayilan(sablon);
        string il = string.Empty, sonuc = string.Empty;
        surucu.Ekle<ZeminIyilestirme.Ui.Dialoglar.RaporFormu>(_ => true, d =>
        {
            // The city is read as the form opens, before anything is typed.
            il = Yansima.Alan<TextBox>(d, "ilAlani").Text;
            Yansima.Alan<TextBox>(d, "sablonAlani").Text = sablon;
            Yansima.Alan<Button>(d, "raporOlustur").PerformClick();
            sonuc = Yansima.Alan<Label>(d, "sonucEtiketi").Text;
            d.Close();
        });
        var (ana, modul) = IyilestirmeYerlesimi();
        using var _ = ana;
        // The title block is asked of the main window again when the report opens.
        Yansima.Alan<TextBox>(ana, "txtCity").Text = "Edirne";

        Yansima.Alan<ToolStripMenuItem>(modul, "raporMenuOgesi").PerformClick();

        // HostProjesi's city was Bursa, so Edirne here can only come from the text box changed
        // after the layout.
        Assert.Equal("Edirne", il);
        // The document is written; its field keys are hidden texts (RaporAnahtarlari), so the title
        // block does not reach its fields and they are not checked.
        Assert.StartsWith("Rapor kaydedildi", sonuc);
        using var z = ZipFile.OpenRead(dosya.Yol);
        Assert.NotNull(z.GetEntry("word/document.xml"));
    }

    [Fact]
    public void Kazik_YayTablosuZeminVeKaziktanKurulurZeminsizNotDuser()
    {
        var m = KiyaslamaOrnekleri.MustangIsland().Model;

        // The spring report is built straight from the sample model, with no window.
        var yay = KazikTemelleri.Hesap.YayRaporu.Kur(m);

        Assert.True(yay.Hesaplandi, string.Join("; ", yay.Notlar));
        Assert.NotEmpty(yay.Yanal);
        // The lateral node count must match the rows built.
        Assert.Equal(yay.YanalDugumSayisi, yay.Yanal.Count);
        m.Zemin.Tabakalar.Clear();
        var bos = KazikTemelleri.Hesap.YayRaporu.Kur(m);
        Assert.False(bos.Hesaplandi);
        Assert.Single(bos.Notlar);
    }

    [Fact]
    public void Kazik_TasarimSihirbaziKazikPlaniOnerirVeUygular()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var form = KazikliPencere();
        var m = Yansima.Alan<KazikPlanSekmesi>(form, "planSekmesi").Durum.Proje;
        // G and Q vertical loads of 6000 and 2000 kN give the wizard a load to size the piles for.
        m.YapiYukleri.G.VKn = 6000;
        m.YapiYukleri.Q.VKn = 2000;
        // The wizard input is left at its defaults.
        var g = new TasarimSihirbaziGirdisi();

        var s = KazikTasarimSihirbazi.Hesapla(m, g);

        Assert.True(s.Hesaplandi && s.Oneriler.Count > 0, string.Join("; ", s.Notlar));
        // The first proposal is expected to pass its checks, and it is then applied to the model.
        var aday = s.Oneriler[0];
        Assert.True(aday.Gecer);
        KazikTasarimSihirbazi.Uygula(m, aday, g);
        // Applying copies the proposal's diameter to the pile and lays out piles.
        Assert.Equal(aday.CapM, m.Kazik.CapM, 9);
        Assert.NotEmpty(m.Kaziklar);

        // Without soil the pre-check stops the search with a note.
        m.Zemin.Tabakalar.Clear();
        var bos = KazikTasarimSihirbazi.Hesapla(m, g);
        Assert.False(bos.Hesaplandi);
        Assert.NotEmpty(bos.Notlar);
    }

    [Fact]
    public void AktarimSondajTabakasizken_BildirilirModulDegismez()
    {
        using var kok = new GeciciKullaniciKoku();
        // Its Metinler list is counted after each click.
        using var mesajlar = new MesajKapatici();
        // A new ProjectData with no layers added.
        using var ana = AnaPencere(new ProjectData());
        var kazik = Sekme<KazikModulu>(ana, "tabPile", "_kazikModul");
        var onceki = KazikTabakalari(kazik);
        var akis = Yansima.Alan<FlowLayoutPanel>(kazik, "akisCubugu");

        ((Button)akis.Controls[akis.Controls.Count - 1]).PerformClick();

        // The transfer reports one message and leaves the pile module's layers as they were.
        Assert.Single(mesajlar.Metinler);
        Assert.Equal(onceki, KazikTabakalari(kazik));

        var iyilestirme = Sekme<IyilestirmeModulu>(ana, "tabImprovement", "_improvementModul");
        var tabakalar = Yansima.Alan<ZiPlanSekmesi>(iyilestirme, "planSekmesi").Durum.Proje.Zemin.Tabakalar.Select(t => t.Ad).ToList();
        DiyalogSurucu.Tumu(iyilestirme).OfType<Button>().Single(b => b.Text == "Lot baglantısı").PerformClick();

        // The improvement import adds a second message and leaves its layers unchanged.
        Assert.Equal(2, mesajlar.Metinler.Count);
        Assert.Equal(tabakalar, Yansima.Alan<ZiPlanSekmesi>(iyilestirme, "planSekmesi").Durum.Proje.Zemin.Tabakalar.Select(t => t.Ad));
    }
}
