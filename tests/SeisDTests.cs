using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Seismic workbench in the main window's tab: the 1-D run in its time-history mode
/// (mode selector index 1), which steps the record through the layered column.
/// </summary>
[Collection("Genel")]
public class SeisDTests
{
    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                          Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });

    private static MainForm AnaPencere()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Saha";
        p.Boreholes = new List<BoreholeData>
        {
            new() { Name = "SK-7", Layers = { new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "CL" },
                                              new SoilLayer { TopElevation = 6, BottomElevation = 15, SoilCode = "SP" } } }
        };
        var form = new MainForm(Lisans());
        form.Show();
        typeof(MainForm).GetMethod("LoadProjectToScreen", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object?[] { p, null });
        return form;
    }

    private static void Kapat(MainForm form)
    {
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        try { form.Dispose(); } catch (ArgumentException) { }
    }

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Answers Yes to the question a dialog asks, whenever a message box is open.</summary>
    private static System.Windows.Forms.Timer EvetDe()
    {
        var evet = new System.Windows.Forms.Timer { Interval = 100 };
        evet.Tick += (_, _) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
        };
        evet.Start();
        return evet;
    }

    /// <summary>Fills the record import dialog as a user would when it opens, and presses OK.</summary>
    private static System.Windows.Forms.Timer KayitDiyaloguDoldur(string dosya)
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
            Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = 2;
            Yansima.Alan<ComboBox>(d, "accelerationUnitComboBox").SelectedItem = "m/s²";
            Yansima.Alan<Button>(d, "okButton").PerformClick();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    /// <summary>Profile from the host, a curve name typed per layer, the slicing run and one imported record.</summary>
    private static GarbeRia.MainForm KayitliProfil(MainForm form, string dosya)
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find("tabDynamics", true).Single();
        Application.DoEvents();
        var modul = Yansima.Alan<GarbeRia.MainForm>(form, "_sismikModul");
        using (EvetDe()) Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
        foreach (DataGridViewRow satir in Yansima.Alan<DataGridView>(modul, "del").Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
        Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
        using (var mesajlar = new MesajKapatici())
        {
            Tikla(Komut(modul, "OnRunClick"));
            Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
        }
        using (new MesajKapatici())
        using (KayitDiyaloguDoldur(dosya)) Tikla(Komut(modul, "OnImportRecordClick"));
        return modul;
    }

    private static string KayitDosyasi()
    {
        string dosya = Path.Combine(Path.GetTempPath(), "seisd-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(dosya, Enumerable.Range(0, 400).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (0.2 * Math.Sin(2 * Math.PI * 2 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return dosya;
    }

    private static object Ozellik(object nesne, string ad) => nesne.GetType().GetProperty(ad)!.GetValue(nesne)!;

    /// <summary>Presses the run button and waits until no run is active (the button cancels one while it lasts).</summary>
    private static void Calistir(GarbeRia.MainForm modul, MesajKapatici mesajlar, int beklenenMesaj)
    {
        Tikla(Yansima.Alan<Button>(modul, "runButton"));
        Assert.True(Yansima.Bekle(() => Yansima.Alan<object>(modul, "ChartCancellation") == null && mesajlar.Metinler.Count >= beklenenMesaj, 60000),
            string.Join(" | ", mesajlar.Metinler));
        Assert.Equal(beklenenMesaj, mesajlar.Metinler.Count);
    }

    [Fact]
    public void SismikSekmesi_ZamanTanimliAnaliz_EsnekTabanUzerindeYuzeyIvmesiBuyur()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi();
        var form = AnaPencere();
        try
        {
            var modul = KayitliProfil(form, dosya);
            // Mode 1 is the time-history run; the seismic-stage option belongs to it alone.
            Yansima.Alan<ComboBox>(modul, "ModeSelector").SelectedIndex = 1;
            Assert.True(Yansima.Alan<CheckBox>(modul, "ModeEnabledCheck").Enabled);
            // Elastic bedrock (Vs 760 m/s, 22 kN/m³) under the profile, response spectra at 5 %.
            Yansima.Alan<RadioButton>(modul, "ManualRadio").Checked = true;
            Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 760;
            Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 22;
            Yansima.Alan<NumericUpDown>(modul, "FilterFrequencyBox").Value = 5;
            using (var mesajlar = new MesajKapatici()) Calistir(modul, mesajlar, 0);

            object sonuc = Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName").Values.Cast<object>().Single();
            double girdi = ((List<double>)Ozellik(Ozellik(sonuc, "Location"), "Offsets")).Max(Math.Abs) / 9.807;
            var derinlikteki = (System.Collections.IDictionary)Ozellik(sonuc, "SampleSets");
            double yuzey = (double)Ozellik(derinlikteki[0d]!, "Energy"), taban = (double)Ozellik(derinlikteki[15d]!, "Energy");
            // The elastic base lets part of the motion radiate away: the base moves less than the
            // outcrop record, while the soft column amplifies it towards the surface.
            Assert.InRange(taban, 0.5 * girdi, 0.99 * girdi);
            Assert.True(yuzey > 1.5 * girdi, $"{yuzey} / {girdi}");
            var tepeler = (List<double>)Ozellik(sonuc, "Factors");
            Assert.Equal(3, tepeler.Count);
            Assert.Equal(tepeler.OrderByDescending(t => t), tepeler);
            // The surface spectrum at the chosen damping is the 5 % one.
            Assert.Equal((List<double>)Ozellik(derinlikteki[0d]!, "Weights"), (List<double>)Ozellik(derinlikteki[0d]!, "Strains"));
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }

    [Fact]
    public void SismikSekmesi_ZamanTanimliAnaliz_AdimUyarisiVeTabanDerinligi_Reddedilir()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi();
        var form = AnaPencere();
        try
        {
            var modul = KayitliProfil(form, dosya);
            Yansima.Alan<ComboBox>(modul, "ModeSelector").SelectedIndex = 1;
            var gruplar = Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName");
            // A target length other than 0.005 s is warned about and the run does not start.
            Yansima.Alan<NumericUpDown>(modul, "LimitInput").Value = 0.01m;
            using (var mesajlar = new MesajKapatici()) Calistir(modul, mesajlar, 1);
            Assert.Empty(gruplar);
            // A rigid base must lie at the profile base (15 m); at 10 m the record is refused.
            Yansima.Alan<NumericUpDown>(modul, "LimitInput").Value = 0.005m;
            Yansima.Alan<NumericUpDown>(modul, "BedrockDepthBox").Value = 10;
            using (var mesajlar = new MesajKapatici()) Calistir(modul, mesajlar, 1);
            Assert.Empty(gruplar);
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }
}
