/*
 * End-to-end UI tests that carry kinematic depth envelopes from the seismic workbench to the pile
 * transfer of the main window. A shared path builds and shows the window with a two-layer project
 * (base at 15 m), imports the profile with its question answered Yes, types a curve name per layer
 * and runs the slicing; a second helper imports one sine record through its dialog, turns on the
 * depth envelope with a chosen step and runs the analysis. The tests then read the envelopes from
 * the workbench and from the window's non-public BuildPileTransfer and compare them, so the
 * profile must be prepared before the analysis runs.
 */
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

[Collection("Genel")]
public class Seis3Tests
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
        // The private _loading flag is set before Dispose, and an ArgumentException from Dispose
        // is swallowed so teardown does not mask the test result.
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        try { form.Dispose(); } catch (ArgumentException) { }
    }

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        // Every tab page between the button and the form is selected first, since PerformClick
        // does nothing for a button that cannot be selected.
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Answers Yes to the question a dialog asks, whenever a message box is open.</summary>
    private static System.Windows.Forms.Timer EvetDe()
    {
        // The returned timer keeps ticking inside any modal loop and sets Yes on every open form
        // whose type name contains "MessageBox"; callers dispose it with using once their click
        // returns.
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
        // The import dialog is modal, so the timer fills the first open RecordImportForm on a
        // tick, stopping first so the dialog is filled once, and presses OK, which lets the import
        // click return.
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
            Yansima.Alan<Button>(d, "okButton").PerformClick();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    /// <summary>Profile from the host, a curve name typed per layer, and the slicing run.</summary>
    private static GarbeRia.MainForm ProfilHazir(MainForm form)
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find("tabDynamics", true).Single();
        Application.DoEvents();
        var modul = Yansima.Alan<GarbeRia.MainForm>(form, "_sismikModul");
        // The Yes-timer lives only while the profile import click runs.
        using (EvetDe()) Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
        foreach (DataGridViewRow satir in Yansima.Alan<DataGridView>(modul, "del").Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
        Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
        using var mesajlar = new MesajKapatici();
        Tikla(Komut(modul, "OnRunClick"));
        // Slicing must finish without a single message box; otherwise the joined texts explain the
        // failure.
        Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
        return modul;
    }

    /// <summary>Imports one record, turns on the depth envelope with the given step and runs the analysis to its end.</summary>
    private static void AnaliziCalistir(GarbeRia.MainForm modul, string dosya, decimal adim)
    {
        using var mesajlar = new MesajKapatici();
        // The dialog timer is disposed once the import click returns.
        using (KayitDiyaloguDoldur(dosya)) Tikla(Komut(modul, "OnImportRecordClick"));
        // Turning the envelope on moves its end to the profile base; the step is the user's.
        Yansima.Alan<CheckBox>(modul, "PrintSheetShowCheck").Checked = true;
        // With the envelope on, its end equals the 15 m profile base of the two layers.
        Assert.Equal(15m, Yansima.Alan<NumericUpDown>(modul, "PrintSheetOffsetInput").Value);
        Yansima.Alan<NumericUpDown>(modul, "PrintSheetIndexInput").Value = adim;
        Tikla(Yansima.Alan<Button>(modul, "runButton"));
        var profilSayfasi = Yansima.Alan<TabPage>(modul, "PrintMarginTab");
        // The condition requires the profile page to be enabled and exactly one entry in
        // groupsByName, with 30000 passed as the wait limit and the message texts as failure text.
        Assert.True(Yansima.Bekle(() => profilSayfasi.Enabled && Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName").Count == 1, 30000),
            string.Join(" | ", mesajlar.Metinler));
    }

    private static string KayitDosyasi()
    {
        string dosya = Path.Combine(Path.GetTempPath(), "seis3-" + Guid.NewGuid().ToString("N") + ".txt");
        // 400 rows at 0.01 s steps of a 0.2-amplitude 2 Hz sine in invariant culture, so the
        // decimal point is always '.'; the GUID keeps the file name unique.
        File.WriteAllLines(dosya, Enumerable.Range(0, 400).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (0.2 * Math.Sin(2 * Math.PI * 2 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return dosya;
    }

    private static System.Collections.ICollection KazikAktarimZarflari(MainForm form)
    {
        // BuildPileTransfer is non-public and takes no arguments; its ZarfKayitlari collection
        // holds the envelopes passed on to the piles.
        var aktarim = typeof(MainForm).GetMethod("BuildPileTransfer", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null)!;
        return (System.Collections.ICollection)aktarim.GetType().GetProperty("ZarfKayitlari")!.GetValue(aktarim)!;
    }

    [Fact]
    public void SismikSekmesi_BirBoyutluAnaliz_KinematikZarflarKazikAktarimina_Gider()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi();
        var form = AnaPencere();
        try
        {
            var modul = ProfilHazir(form);
            // Every slice has its inversion: the slice keeps the shear strength it is given.
            var dilimler = Yansima.Alan<System.Collections.IList>(modul, "Layers");
            // One result per slice, checked before the record analysis.
            Assert.Equal(dilimler.Count, Yansima.Alan<System.Collections.IDictionary>(modul, "resultsById").Count);

            AnaliziCalistir(modul, dosya, 1);
            // The step comes back through an out parameter together with the envelopes.
            var zarflar = modul.KazikKinematikZarflari(out var adim, out _);
            // The record's envelope and the min–max average, each from 0 to 15 m by 1 m.
            Assert.Equal(2, zarflar.Count);
            Assert.Equal(1.0, adim);
            // Range(0, 16) gives the 16 depths 0, 1, …, 15, i.e. 0 to 15 m by 1 m.
            Assert.All(zarflar, z => Assert.Equal(Enumerable.Range(0, 16).Select(d => (double)d), z.Noktalar.Select(n => n.Item1)));
            // The pile transfer receives exactly as many envelopes as the workbench reports.
            Assert.Equal(zarflar.Count, KazikAktarimZarflari(form).Count);
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }

    [Fact]
    public void SismikSekmesi_ZarfAdimiSifirken_KaziğaZarfGitmez()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi();
        var form = AnaPencere();
        try
        {
            var modul = ProfilHazir(form);
            // A step of 0 still runs the analysis to the point where one group exists, yet it
            // leaves no current result, no envelopes, and nothing in the pile transfer.
            AnaliziCalistir(modul, dosya, 0);
            Assert.Null(Yansima.Alan<object>(modul, "currentResult"));
            Assert.Empty(modul.KazikKinematikZarflari(out _, out _));
            Assert.Empty(KazikAktarimZarflari(form));
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }
}
