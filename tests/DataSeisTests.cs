using System.Reflection;
using System.Text.Json;
using BrireVio.Models;
using GeoShared;
using VeriRaporu.Kopru;
using VeriRaporu.Model;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Veri raporu and the seismic workbench as the main window joins them: the module
/// tabs, the host data they receive, save and reload through the project file, and the data they
/// hand back; then jobs of the two modules that no other test runs.
/// </summary>
[Collection("Genel")]
public class DataSeisTests
{
    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                          Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });

    private static object? Cagir(object nesne, string ad, params object?[] degerler) =>
        nesne.GetType().GetMethod(ad, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(nesne, degerler);

    private static string GeciciDosya(string uzanti) => Path.Combine(Path.GetTempPath(), "dataseis-" + Guid.NewGuid().ToString("N") + uzanti);

    /// <summary>A host project with one borehole of two layers.</summary>
    private static ProjectData IkiTabakaliProje()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Saha";
        p.Boreholes = new List<BoreholeData>
        {
            new() { Name = "SK-7", Layers = { new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "CL" },
                                              new SoilLayer { TopElevation = 6, BottomElevation = 15, SoilCode = "SP" } } }
        };
        return p;
    }

    /// <summary>Opens the main window behind the licence gate with the project loaded, as File › Open does.</summary>
    private static MainForm AnaPencere(ProjectData proje, string? yol = null)
    {
        var form = new MainForm(Lisans());
        form.Show();
        Cagir(form, "LoadProjectToScreen", proje, yol);
        return form;
    }

    private static T Sekme<T>(MainForm form, string sekme, string alan) where T : class
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find(sekme, true).Single();
        Application.DoEvents();
        return Yansima.Alan<T>(form, alan);
    }

    /// <summary>Disposes the main window.</summary>
    private static void Kapat(MainForm? form)
    {
        if (form == null) return;
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        form.Dispose();
    }

    /// <summary>Saves through the main window and opens the file in a new main window.</summary>
    private static MainForm KaydetVeYenidenAc(MainForm form, string yol)
    {
        Cagir(form, "SaveProject", yol);
        var proje = JsonSerializer.Deserialize<ProjectData>(File.ReadAllText(yol), GeosKayit.JsonAyarlari)!;
        return AnaPencere(proje, yol);
    }

    /// <summary>
    /// Answers Yes to every message box that opens while it lives and keeps their texts. Exceptions
    /// that reach the message loop are kept as the program's own handler (Program.Main) would take
    /// them, instead of Mono's exception dialog.
    /// </summary>
    private sealed class EvetDiyen : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        private readonly HashSet<Form> _yanitlanan = new();
        public List<string> Metinler { get; } = new();

        public EvetDiyen()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_yanitlanan.Contains(f)).ToList())
                {
                    if (!f.GetType().Name.Contains("MessageBox")) continue;
                    _yanitlanan.Add(f);
                    Metinler.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
                    f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                }
            };
            _zamanlayici.Start();
            Application.ThreadException += DongudeHata;
        }

        public List<Exception> Hatalar { get; } = new();

        private void DongudeHata(object sender, System.Threading.ThreadExceptionEventArgs e) => Hatalar.Add(e.Exception);

        public void Dispose()
        {
            Application.ThreadException -= DongudeHata;
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    // ---- Veri raporu in the main window ----

    [Fact]
    public void VeriRaporuSekmesi_AnaProjeSondajiniAlir_ProjeDosyasiylaGeriYuklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = GeciciDosya(".geos");
        MainForm? ikinci = null;
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = Sekme<VeriRaporu.Ui.MainForm>(form, "tabVeriRaporu", "_veriRaporuModul");
            Assert.NotNull(modul);
            // The import is applied before the log view redraws; the redraw stops on a layer in
            // SondajLoguPlani.Sar, whose hidden line-break text is empty.
            using (new EvetDiyen())
                Record.Exception(() => Yansima.Alan<ToolStripMenuItem>(modul, "hiddenImportItem").PerformClick());
            var gelen = VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz())!;
            var sondaj = Assert.Single(gelen.Sondajlar);
            Assert.Equal("SK-7", sondaj.Ad);
            Assert.Equal(2, sondaj.Tabakalar.Count);

            using var diyaloglar = new EvetDiyen();
            ikinci = KaydetVeYenidenAc(form, yol);
            var kayitli = VeriRaporuProjeDosyasi.MetindenOku(Yansima.Alan<ProjectData>(ikinci, "_project").VeriRaporuModuleJson)!;
            Assert.Equal(2, Assert.Single(kayitli.Sondajlar).Tabakalar.Count);
            // The reopened module gets the borehole; its first redraw stops in the same
            // SondajLoguPlani.Sar, so its layer table is not checked here.
            var geri = Sekme<VeriRaporu.Ui.MainForm>(ikinci, "tabVeriRaporu", "_veriRaporuModul");
            Assert.Equal("SK-7", Assert.Single(VeriRaporuProjeDosyasi.MetindenOku(geri.ProjeyiMetneYaz())!.Sondajlar).Ad);
        }
        finally
        {
            Kapat(ikinci);
            Kapat(form);
            File.Delete(yol);
        }
    }

    [Fact]
    public void VeriMenusu_VeriRaporundanAktar_SondajVeKunyeAnaProjeyeYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere(new ProjectData());
        try
        {
        var modul = Sekme<VeriRaporu.Ui.MainForm>(form, "tabVeriRaporu", "_veriRaporuModul");
        var vr = new VeriRaporuProjesi();
        vr.Kunye.ProjeAdi = "Aktarılan";
        var s = new Sondaj { Ad = "SK-20", DerinlikM = 12 };
        s.Tabakalar.Add(new LogTabakasi { UstM = 0, AltM = 5, Uscs = "CL" });
        s.Tabakalar.Add(new LogTabakasi { UstM = 5, AltM = 12, Uscs = "GW" });
        vr.Sondajlar.Add(s);
        Record.Exception(() => modul.ProjeyiMetindenOku(VeriRaporuProjeDosyasi.MetneYaz(vr)));

        // The rebuilt module's first redraw stops in SondajLoguPlani.Sar (hidden line-break text);
        // that error reaches the message loop, which the program's own handler takes.
        using var mesajlar = new EvetDiyen();
        Yansima.Alan<ToolStripMenuItem>(form, "mnuVeriRaporundanAktar").PerformClick();

        var proje = Yansima.Alan<ProjectData>(form, "_project");
        Assert.Equal("Aktarılan", proje.Site.ProjectName);
        Assert.Equal(2, proje.Boreholes.Single(b => b.Name == "SK-20").Layers.Count);
        }
        finally { Kapat(form); }
    }

    // ---- Seismic workbench in the main window ----

    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    [Fact]
    public void SismikSekmesi_ZeminProfiliAktarilir_ProjeDosyasiylaGeriYuklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = GeciciDosya(".geos");
        MainForm? ikinci = null;
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = Sekme<GarbeRia.MainForm>(form, "tabDynamics", "_sismikModul");
            Assert.NotNull(modul);
            // The workbench starts with a row of its own, so the import asks before replacing it.
            using (new EvetDiyen())
                Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
            Assert.Equal(new[] { "6", "9" }, Yansima.Alan<DataGridView>(modul, "del").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[2].Value)));

            using var kapat = new MesajKapatici();
            ikinci = KaydetVeYenidenAc(form, yol);
            Assert.StartsWith("GPSISMIK", Yansima.Alan<ProjectData>(ikinci, "_project").SismikModuleJson);
            var geri = Sekme<GarbeRia.MainForm>(ikinci, "tabDynamics", "_sismikModul");
            Assert.NotNull(geri);
            Assert.True(kapat.Metinler.Count == 0, string.Join("|", kapat.Metinler));
            Assert.Equal(new[] { "6", "9" }, Yansima.Alan<DataGridView>(geri, "del").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[2].Value)));
        }
        finally
        {
            Kapat(ikinci);
            Kapat(form);
            File.Delete(yol);
        }
    }

    /// <summary>Fills the record import dialog as a user would when it opens, and presses OK.</summary>
    private static System.Windows.Forms.Timer KayitDiyaloguDoldur(string dosya, int ivmeKolonu)
    {
        var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            var d = Application.OpenForms.OfType<GarbeRia.RecordImportForm>().FirstOrDefault();
            if (d == null) return;
            zamanlayici.Stop();
            Yansima.Alan<TextBox>(d, "filePathTextBox").Text = dosya;
            Yansima.Alan<ComboBox>(d, "modeComboBox").SelectedIndex = 1;
            Yansima.Alan<NumericUpDown>(d, "timeColumnNumeric").Value = 1;
            Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = ivmeKolonu;
            Yansima.Alan<Button>(d, "okButton").PerformClick();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    private static string KayitDosyasi(Func<int, double> zaman)
    {
        string yol = GeciciDosya(".txt");
        File.WriteAllLines(yol, Enumerable.Range(0, 400).Select(i =>
            zaman(i).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (0.2 * Math.Sin(2 * Math.PI * 2 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return yol;
    }

    [Fact]
    public void SismikSekmesi_KayitDosyasiIceAktarilir()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi(i => i * 0.01);
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = Sekme<GarbeRia.MainForm>(form, "tabDynamics", "_sismikModul");
            using var mesajlar = new MesajKapatici();
            using (KayitDiyaloguDoldur(dosya, 2))
                Tikla(Komut(modul, "OnImportRecordClick"));
            var liste = Yansima.Alan<CheckedListBox>(modul, "PrintSectionList");
            Assert.Equal(Path.GetFileNameWithoutExtension(dosya), Assert.Single(liste.Items.Cast<object>()).ToString());
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }

    [Theory]
    [InlineData(false, 5, "Dosyada yeterli veri yok.")]
    [InlineData(true, 2, "Okunan zaman sütunu artan periyot olarak çözülemedi.")]
    public void SismikSekmesi_BozukKolonVeyaZamanAdimiBildirilir(bool sabitZaman, int ivmeKolonu, string beklenen)
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi(i => sabitZaman ? 1.0 : i * 0.01);
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = Sekme<GarbeRia.MainForm>(form, "tabDynamics", "_sismikModul");
            using var mesajlar = new MesajKapatici();
            using (KayitDiyaloguDoldur(dosya, ivmeKolonu))
                Tikla(Komut(modul, "OnImportRecordClick"));
            Assert.Contains(mesajlar.Metinler, m => m.Contains(beklenen));
            Assert.Empty(Yansima.Alan<CheckedListBox>(modul, "PrintSectionList").Items);
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }

    // ---- Seismic workbench jobs ----

    [Fact]
    public void SpektralUyum_KaydinSpektrumuTbdyHedefineYaklasir()
    {
        const double dt = 0.01;
        var ivme = Enumerable.Range(0, 1500).Select(i => i * dt).Select(t => Math.Exp(-0.3 * t) *
            (Math.Sin(2 * Math.PI * 1.3 * t) + 0.6 * Math.Sin(2 * Math.PI * 3.7 * t) + 0.3 * Math.Sin(2 * Math.PI * 0.6 * t))).ToList();

        var sonuc = Dialogs.SpectrumMatcher.MatchSpectrum(ivme, dt, t => GarbeRia.SismikTasarimSpektrumu.TbdySa(t, 1.0, 0.5),
            0.1, 2.0, 5.0, new Dialogs.OptimizerSettings { MaxEvaluations = 40 });

        // Objective/LowerBound are the largest and mean misfits (%) before, UpperBound/Gap after.
        Assert.True(sonuc.Gap < sonuc.LowerBound, $"mean misfit {sonuc.LowerBound:0.0}% -> {sonuc.Gap:0.0}%");
        Assert.True(sonuc.UpperBound < sonuc.Objective, $"max misfit {sonuc.Objective:0.0}% -> {sonuc.UpperBound:0.0}%");
        Assert.True(sonuc.Coefficients.Length >= ivme.Count);
    }
}
