/*
 * UI tests that drive the seismic workbench hosted in the main window's dynamics tab: they build a
 * two-layer borehole project, load it through the window's non-public loader, switch to the tab
 * and reach the workbench and its controls by reflection. They press buttons as a user would and
 * answer message boxes and modal dialogs with WinForms timers that tick inside the modal loop. The
 * profile import has to come before the slicing run. The checks cover the sliced profile and its
 * fits, the run button's redirect when there is no profile, batch record import, and the design
 * target spectrum.
 */
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

[Collection("Genel")]
public class Seis2Tests
{

    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                          Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });

    /// <summary>
    /// One borehole with a clay layer from 0 to 6 and a sand layer from 6 to 15, so the profile
    /// base is at 15 m and there is one layer boundary at 6 m.
    /// </summary>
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

    private static MainForm AnaPencere(ProjectData proje)
    {
        var form = new MainForm(Lisans());
        form.Show();
        // The form is shown first and the project is then passed to the non-public
        // LoadProjectToScreen by reflection, with null as its second argument.
        typeof(MainForm).GetMethod("LoadProjectToScreen", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object?[] { proje, null });
        return form;
    }

    private static void Kapat(MainForm form)
    {
        // Sets the window's private _loading flag before disposing, and swallows an
        // ArgumentException from Dispose so teardown cannot override the test's own result.
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        try { form.Dispose(); } catch (ArgumentException) { }
    }

    private static GarbeRia.MainForm SismikModul(MainForm form)
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find("tabDynamics", true).Single();
        // Lets queued window messages from the tab switch be handled before the workbench field is
        // read.
        Application.DoEvents();
        return Yansima.Alan<GarbeRia.MainForm>(form, "_sismikModul");
    }

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        // Selects every tab page on the path from the button up to the form, because PerformClick
        // does nothing for a button that cannot be selected, such as one on a hidden page.
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Answers Yes to the question the profile import asks before it replaces the starting row.</summary>
    private static void ProfiliAktar(GarbeRia.MainForm modul)
    {
        // The message box is modal, so the click below does not return until it closes; this timer
        // ticks inside that modal loop every 100 ms and sets Yes on any open form whose type name
        // contains "MessageBox". The using disposes it once the click returns.
        using var evet = new System.Windows.Forms.Timer { Interval = 100 };
        evet.Tick += (_, _) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
        };
        evet.Start();
        Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
    }

    /// <summary>
    /// Calls a public parameterless method by name by reflection; a missing method fails at once
    /// with a null dereference.
    /// </summary>
    private static object? Uye(object nesne, string ad) => nesne.GetType().GetMethod(ad)!.Invoke(nesne, null);

    [Fact]
    public void SismikSekmesi_ProfilHesabi_DilimlerVeSonumEgrileriKurulur()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = SismikModul(form);
            ProfiliAktar(modul);
            var tabakalar = Yansima.Alan<DataGridView>(modul, "del");
            var dilimler = Yansima.Alan<System.Collections.IList>(modul, "Layers");

            // The host sends no curve name the workbench knows (its names are hidden texts), so
            // the run is refused until the user picks one; the grid's new-row line is no layer.
            using (var mesajlar = new MesajKapatici())
            {
                // The first run is expected to be refused with the curve-name message and to leave
                // the slice list empty.
                Tikla(Komut(modul, "OnRunClick"));
                Assert.Contains(mesajlar.Metinler, m => m.Contains("İyi derecelenmiş çakıl: Geo model modelAdi seçilmelidir."));
                Assert.DoesNotContain(mesajlar.Metinler, m => m.Contains("Tabaka 3"));
                Assert.Empty(dilimler);
            }

            // Cell 16 of every grid row gets a curve name, and the second run must then open no
            // message box at all.
            foreach (DataGridViewRow satir in tabakalar.Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
            Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
            Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
            Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
            using (var mesajlar = new MesajKapatici())
            {
                Tikla(Komut(modul, "OnRunClick"));
                // The collected message texts become the failure text, so a refusal shows why.
                Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
            }
            // Slices break at the layer boundary (6 m) and at the 10 m curve depth.
            Assert.Equal(new[] { 0.0, 6.0, 10.0 }, dilimler.Cast<object>().Select(d => (double)Uye(d, "GetTopDepth")!));
            // The last slice reaches the profile base: the layers end at 15 m, compared to 9
            // decimal places.
            Assert.Equal(15.0, (double)Uye(dilimler[2]!, "GetBottomDepth")!, 9);
            Assert.All(dilimler.Cast<object>(), d => Assert.NotEmpty((System.Collections.ICollection)Uye(d, "Layers")!));
            // Each slice's fit picks its degradation parameters from the search grid instead of
            // the defaults (0.65, 0.25, 10) kept for a slice that cannot be fitted.
            var sonuclar = Yansima.Alan<System.Collections.IDictionary>(modul, "resultsById").Values.Cast<object>().ToList();
            // One result per slice: the three slices from 0, 6 and 10 m give three entries.
            Assert.Equal(3, sonuclar.Count);
            // The three properties are read in order and compared, boxed, with the defaults; a
            // result fails only if all three equal 0.65, 0.25 and 10.0.
            Assert.All(sonuclar, s => Assert.NotEqual(new object[] { 0.65, 0.25, 10.0 },
                new[] { "Porosity", "Saturation", "YieldStrain" }.Select(ad => s.GetType().GetProperty(ad)!.GetValue(s)!)));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SismikSekmesi_CalistirDugmesi_ProfilYokkenProfilSayfasinaGonderir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = SismikModul(form);
            var sayfalar = Yansima.Alan<TabControl>(modul, "mainTabs2");
            var profilSayfasi = Yansima.Alan<TabPage>(modul, "PrintMarginTab");
            // Starts from any page other than the profile page, so the switch to the profile page
            // can be observed.
            sayfalar.SelectedTab = sayfalar.TabPages.Cast<TabPage>().First(p => p != profilSayfasi);
            using var mesajlar = new MesajKapatici();
            Tikla(Yansima.Alan<Button>(modul, "runButton"));
            // Exactly one message box is expected, and the selection must then have moved to the
            // profile page.
            Assert.Single(mesajlar.Metinler);
            Assert.Same(profilSayfasi, sayfalar.SelectedTab);
        }
        finally { Kapat(form); }
    }

    /// <summary>Presses the dialog's own button once the dialog of type T opens, after fill has set it up.</summary>
    private static System.Windows.Forms.Timer DiyalogOnayla<T>(Action<T> doldur, string dugme) where T : Form
    {
        // ShowDialog blocks the click, so this 100 ms timer finds the first visible open T, stops
        // before filling it so the dialog is handled only once even if filling or pressing pumps
        // messages, then presses the named button. The caller disposes the returned timer.
        var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            var d = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (d == null) return;
            zamanlayici.Stop();
            doldur(d);
            Yansima.Alan<Button>(d, dugme).PerformClick();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    private static string KayitDosyasi(double frekans)
    {
        // A GUID in the temp file name keeps parallel or repeated runs from sharing a file.
        string yol = Path.Combine(Path.GetTempPath(), "seis2-" + Guid.NewGuid().ToString("N") + ".txt");
        // 400 rows at 0.01 s steps (0 to 3.99 s) of a 0.2-amplitude sine, written in invariant
        // culture so the decimal point is always '.'; at 5 Hz the first peak, 0.2, falls on the
        // sample at 0.05 s, at 2 Hz it lies between 0.12 and 0.13 s.
        File.WriteAllLines(yol, Enumerable.Range(0, 400).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (0.2 * Math.Sin(2 * Math.PI * frekans * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return yol;
    }

    [Fact]
    public void SismikSekmesi_TopluKayitAktarimi_IkiKayitListeyeEklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        var dosyalar = new[] { KayitDosyasi(2), KayitDosyasi(5) };
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = SismikModul(form);
            var liste = Yansima.Alan<CheckedListBox>(modul, "ReportSectionList");
            using var mesajlar = new MesajKapatici();
            using (DiyalogOnayla<GarbeRia.ScalingRecordImportForm>(d =>
            {
                foreach (var yol in dosyalar) Yansima.Alan<ListBox>(d, "lstFiles").Items.Add(yol);
                // Import mode index 1 with time in column 1 and acceleration in column 2, matching
                // the two space-separated columns written by KayitDosyasi.
                Yansima.Alan<ComboBox>(d, "cboImportMode").SelectedIndex = 1;
                Yansima.Alan<NumericUpDown>(d, "nudTimeColumn").Value = 1;
                Yansima.Alan<NumericUpDown>(d, "nudAccelerationColumn").Value = 2;
            }, "btnOk"))
            {
                Tikla(Komut(modul, "StartFormShownImport"));
                Assert.True(Yansima.Bekle(() => liste.Items.Count == 2), string.Join(" | ", mesajlar.Metinler));
            }
            // Each list item is named after its file without the extension, in the order the files
            // were added, and both items are checked.
            Assert.Equal(dosyalar.Select(Path.GetFileNameWithoutExtension), liste.Items.Cast<object>().Select(k => (string)k.GetType().GetProperty("Name")!.GetValue(k)!));
            Assert.Equal(2, liste.CheckedItems.Count);
        }
        finally
        {
            Kapat(form);
            // The temp records are deleted only after the window is closed.
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }

    [Fact]
    public void SismikSekmesi_HedefSpektrum_Tbdy2018TasarimSpektrumuAlinir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere(IkiTabakaliProje());
        try
        {
            var modul = SismikModul(form);
            using var mesajlar = new MesajKapatici();
            // The dialog opens with Ss = 1.0, S1 = 0.3 and soil class ZC; the user enters Ss = 0.8
            // and picks ZD.
            using (DiyalogOnayla<GarbeRia.TargetSpectrumForm>(d =>
            {
                Yansima.Alan<NumericUpDown>(d, "_ssNumeric").Value = 0.8m;
                Yansima.Alan<ComboBox>(d, "_soilComboBox").SelectedItem = "ZD";
            }, "_applyButton"))
            {
                Tikla(Komut(modul, "SelectTargetSpectrum"));
                Assert.True(Yansima.Bekle(() => Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum") != null));
            }
            var hedef = Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum");
            Assert.Equal("ZD", hedef.SoilClass);
            // Periods and accelerations pair up index by index.
            Assert.Equal(hedef.Periods.Count, hedef.SpectralAccelerations.Count);
            // ZD at Ss = 0.8: Fs = 1.18 (between 1.2 at 0.75 and 1.1 at 1.0), so the plateau is
            // SDS = 0.944 g; at T = 0 it is 0.4·SDS.
            Assert.Equal(0.944, hedef.SpectralAccelerations.Max(), 3);
            // Fs is found by interpolation: 1.2 + (0.8 − 0.75)/0.25 × (1.1 − 1.2) = 1.18, so SDS =
            // 0.8 × 1.18 = 0.944 and the first value, at T = 0, is 0.4 × 0.944 = 0.3776.
            Assert.Equal(0.3776, hedef.SpectralAccelerations[0], 4);
        }
        finally { Kapat(form); }
    }
}
