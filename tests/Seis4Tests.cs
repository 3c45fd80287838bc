using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Seismic workbench in the main window's tab: the unit of an imported record, the TBDY design
/// target of the dialog's default soil class, and the kinematic envelopes of the time-history run
/// sent to the piles.
/// </summary>
[Collection("Genel")]
public class Seis4Tests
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

    private static GarbeRia.MainForm SismikModul(MainForm form)
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find("tabDynamics", true).Single();
        Application.DoEvents();
        return Yansima.Alan<GarbeRia.MainForm>(form, "_sismikModul");
    }

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Once the dialog of type T opens, lets act drive it on every tick until act returns true.</summary>
    private static System.Windows.Forms.Timer Diyalogda<T>(Func<T, bool> adim) where T : Form
    {
        var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            var d = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (d != null && adim(d)) zamanlayici.Stop();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    /// <summary>A 4 s record of a 2.5 Hz sine sampled every 0.01 s (its peak falls on a sample), as time and acceleration columns.</summary>
    private static string KayitDosyasi(double genlik)
    {
        string yol = Path.Combine(Path.GetTempPath(), "seis4-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(yol, Enumerable.Range(0, 400).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (genlik * Math.Sin(2 * Math.PI * 2.5 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return yol;
    }

    /// <summary>The stored record's peak acceleration (m/s²).</summary>
    private static double EnBuyuk(object kayit) => ((List<double>)kayit.GetType().GetProperty("Readings")!.GetValue(kayit)!).Max(Math.Abs);

    [Fact]
    public void SismikSekmesi_KayitAktarimi_SecilenBirimOnizlemedekiGibiCevrilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var dosyalar = new[] { KayitDosyasi(0.2), KayitDosyasi(150) };
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            var liste = Yansima.Alan<CheckedListBox>(modul, "RecordCheckList");
            using var mesajlar = new MesajKapatici();
            foreach (var (dosya, birim, tepe) in new[] { (dosyalar[0], "g", 0.2), (dosyalar[1], "mm/s²", 0.0153) })
            {
                double onizleme = double.NaN;
                int onceki = liste.Items.Count;
                using (Diyalogda<GarbeRia.RecordImportForm>(d =>
                {
                    Yansima.Alan<TextBox>(d, "filePathTextBox").Text = dosya;
                    Yansima.Alan<ComboBox>(d, "modeComboBox").SelectedIndex = 1;
                    Yansima.Alan<NumericUpDown>(d, "timeColumnNumeric").Value = 1;
                    Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = 2;
                    Yansima.Alan<ComboBox>(d, "accelerationUnitComboBox").SelectedItem = birim;
                    Yansima.Alan<Button>(d, "previewButton").PerformClick();
                    onizleme = Yansima.Alan<List<double>>(d, "displayAccelerations").Max(Math.Abs);
                    Yansima.Alan<Button>(d, "okButton").PerformClick();
                    return true;
                }))
                {
                    Tikla(Komut(modul, "StartRecordImport"));
                    Assert.True(Yansima.Bekle(() => liste.Items.Count == onceki + 1), string.Join(" | ", mesajlar.Metinler));
                }
                // The preview shows the record in g (150 mm/s² is 0.0153 g); the stored record (m/s²) has that peak.
                Assert.Equal(tepe, onizleme, 4);
                Assert.Equal(1.0, EnBuyuk(liste.Items[onceki]!) / 9.807 / onizleme, 3);
            }

            var takim = Yansima.Alan<CheckedListBox>(modul, "ReportSectionList");
            using (Diyalogda<GarbeRia.ScalingRecordImportForm>(d =>
            {
                Yansima.Alan<ListBox>(d, "lstFiles").Items.Add(dosyalar[1]);
                Yansima.Alan<ComboBox>(d, "cboImportMode").SelectedIndex = 1;
                Yansima.Alan<NumericUpDown>(d, "nudTimeColumn").Value = 1;
                Yansima.Alan<NumericUpDown>(d, "nudAccelerationColumn").Value = 2;
                Yansima.Alan<ComboBox>(d, "cboUnit").SelectedItem = "cm/sn²";
                Yansima.Alan<Button>(d, "btnOk").PerformClick();
                return true;
            }))
            {
                Tikla(Komut(modul, "StartFormShownImport"));
                Assert.True(Yansima.Bekle(() => takim.Items.Count == 1), string.Join(" | ", mesajlar.Metinler));
            }
            // The batch dialog's 150 cm/s² is 1.5 m/s².
            Assert.Equal(1.5, EnBuyuk(takim.Items[0]!), 6);
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }

    [Fact]
    public void SismikSekmesi_HedefSpektrum_ZeminSiniflariTbdyKatsayilariniAlir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            using var mesajlar = new MesajKapatici();
            // The dialog opens with Ss = 1.0, S1 = 0.3 and soil class ZC; the rock class gives its
            // own Fs, then the user goes back to ZC and applies it.
            string? kayaFs = null;
            using (Diyalogda<GarbeRia.TargetSpectrumForm>(d =>
            {
                var sinif = Yansima.Alan<ComboBox>(d, "_soilComboBox");
                sinif.SelectedItem = "A.sert Kaya";
                kayaFs = Yansima.Alan<TextBox>(d, "_fsTextBox").Text;
                sinif.SelectedItem = "ZC";
                Yansima.Alan<Button>(d, "_applyButton").PerformClick();
                return true;
            }))
            {
                Tikla(Komut(modul, "SelectTargetSpectrum"));
                Assert.True(Yansima.Bekle(() => Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum") != null));
            }
            Assert.Equal(0.8, double.Parse(kayaFs!.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture), 3);
            var hedef = Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum");
            // ZC: Fs = 1.2 at Ss = 1.0 and F1 = 1.5 at S1 = 0.3, so SDS = 1.2 g and SD1 = 0.45 g;
            // past the plateau (TB = 0.375 s) Sa = SD1 / T.
            Assert.Equal(1.2, hedef.SpectralAccelerations.Max(), 3);
            Assert.Equal(0.45, hedef.SpectralAccelerations[hedef.Periods.FindIndex(t => Math.Abs(t - 1.0) < 1e-9)], 3);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SismikSekmesi_ZamanTanimliAnaliz_KinematikZarflarKazikAktarimina_Gider()
    {
        using var kok = new GeciciKullaniciKoku();
        string dosya = KayitDosyasi(0.2);
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // Host profile (Yes to the question before it replaces the starting row), a curve name
            // typed per layer, the slicing run and one record.
            using (var evet = new System.Windows.Forms.Timer { Interval = 100 })
            {
                evet.Tick += (_, _) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                        f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                };
                evet.Start();
                Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
            }
            foreach (DataGridViewRow satir in Yansima.Alan<DataGridView>(modul, "del").Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
            Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
            Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
            Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
            using (var mesajlar = new MesajKapatici())
            {
                Tikla(Komut(modul, "OnRunClick"));
                Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
                using (Diyalogda<GarbeRia.RecordImportForm>(d =>
                {
                    Yansima.Alan<TextBox>(d, "filePathTextBox").Text = dosya;
                    Yansima.Alan<ComboBox>(d, "modeComboBox").SelectedIndex = 1;
                    Yansima.Alan<NumericUpDown>(d, "timeColumnNumeric").Value = 1;
                    Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = 2;
                    Yansima.Alan<Button>(d, "okButton").PerformClick();
                    return true;
                }))
                    Tikla(Komut(modul, "OnImportRecordClick"));
            }
            // The time-history run on a rigid base at the profile base, with the depth envelope on
            // from 0 to the base (15 m) by 1 m.
            Yansima.Alan<ComboBox>(modul, "ModeSelector").SelectedIndex = 1;
            Yansima.Alan<NumericUpDown>(modul, "BedrockDepthBox").Value = 15;
            Yansima.Alan<CheckBox>(modul, "PrintSheetShowCheck").Checked = true;
            Yansima.Alan<NumericUpDown>(modul, "PrintSheetIndexInput").Value = 1;
            using (var mesajlar = new MesajKapatici())
            {
                Tikla(Yansima.Alan<Button>(modul, "runButton"));
                Assert.True(Yansima.Bekle(() => Yansima.Alan<object>(modul, "ChartCancellation") == null, 60000), string.Join(" | ", mesajlar.Metinler));
                Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
            }
            Assert.Single(Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName"));
            var zarflar = modul.KazikKinematikZarflari(out var adim, out _);
            // The record's envelope and the min–max average, each from 0 to 15 m by 1 m.
            Assert.Equal(2, zarflar.Count);
            Assert.Equal(1.0, adim);
            Assert.All(zarflar, z => Assert.Equal(Enumerable.Range(0, 16).Select(d => (double)d), z.Noktalar.Select(n => n.Item1)));
            // Displacement relative to the base: none at the base, some at the surface.
            Assert.Equal(0.0, zarflar[0].Noktalar[15].Item2, 9);
            Assert.True(zarflar[0].Noktalar[0].Item2 > 0);
            var aktarim = typeof(MainForm).GetMethod("BuildPileTransfer", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null)!;
            Assert.Equal(2, ((System.Collections.ICollection)aktarim.GetType().GetProperty("ZarfKayitlari")!.GetValue(aktarim)!).Count);
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }
}
