using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Seismic workbench in the main window's tab: the data export and the calculation
/// report through the workbench's own commands, and the record processing on import.
/// </summary>
[Collection("Genel")]
public class SeisBTests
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

    /// <summary>
    /// Answers the windows that open while it lives, each once and posted, never inside the tick:
    /// message boxes get Yes and their texts are kept, a file dialog gets <see cref="Dosya"/>, the
    /// section choice is accepted without the two heavy sections (as their warning advises), and
    /// the record import dialog is filled with <see cref="Kayit"/> (time and acceleration columns, m/s²).
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public string? Dosya;
        public string? Kayit;

        public Diyaloglar()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    _islenen.Add(f);
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        Mesajlar.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
                        f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else if (f is Estimating.EstimateForm secim)
                        f.BeginInvoke(new Action(() =>
                        {
                            Yansima.Alan<CheckBox>(secim, "_chkLinks").Checked = false;
                            Yansima.Alan<CheckBox>(secim, "_chkRevisions").Checked = false;
                            Yansima.Alan<Button>(secim, "_btnOk").PerformClick();
                        }));
                    else if (f is GarbeRia.RecordImportForm kayit)
                        f.BeginInvoke(new Action(() =>
                        {
                            Yansima.Alan<TextBox>(kayit, "filePathTextBox").Text = Kayit;
                            Yansima.Alan<ComboBox>(kayit, "modeComboBox").SelectedIndex = 1;
                            Yansima.Alan<NumericUpDown>(kayit, "timeColumnNumeric").Value = 1;
                            Yansima.Alan<NumericUpDown>(kayit, "accelerationColumnNumeric").Value = 2;
                            Yansima.Alan<ComboBox>(kayit, "accelerationUnitComboBox").SelectedItem = "m/s²";
                            Yansima.Alan<Button>(kayit, "okButton").PerformClick();
                        }));
                    else _islenen.Remove(f);
                }
            };
            _zamanlayici.Start();
        }

        public void Dispose()
        {
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    /// <summary>A 4 s record of the given amplitude (m/s²) at 2 Hz, sampled every 0.01 s, as time and acceleration columns.</summary>
    private static string KayitDosyasi(double genlik = 0.2)
    {
        string dosya = Path.Combine(Path.GetTempPath(), "seisb-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(dosya, Enumerable.Range(0, 400).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (genlik * Math.Sin(2 * Math.PI * 2 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return dosya;
    }

    /// <summary>Profile from the host, a curve name typed per layer, slicing, the records and the 1-D run to its end.</summary>
    private static GarbeRia.MainForm AnalizHazir(MainForm form, params string[] kayitlar)
    {
        var modul = SismikModul(form);
        using var d = new Diyaloglar();
        Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
        foreach (DataGridViewRow satir in Yansima.Alan<DataGridView>(modul, "del").Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
        Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
        // Equivalent-linear iterations: at most 15, until G and D change by under 5 %, effective strain 0.65·peak.
        Yansima.Alan<NumericUpDown>(modul, "MinLayerSplitBox").Value = 15;
        Yansima.Alan<NumericUpDown>(modul, "PrintPaddingInput").Value = 5;
        Yansima.Alan<NumericUpDown>(modul, "DampingRatioBox").Value = 0.65m;
        Tikla(Komut(modul, "OnRunClick"));
        foreach (string kayit in kayitlar)
        {
            d.Kayit = kayit;
            Tikla(Komut(modul, "OnImportRecordClick"));
        }
        Tikla(Yansima.Alan<Button>(modul, "runButton"));
        var profilSayfasi = Yansima.Alan<TabPage>(modul, "PrintMarginTab");
        Assert.True(Yansima.Bekle(() => profilSayfasi.Enabled && Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName").Count == kayitlar.Length, 60000),
            string.Join(" | ", d.Mesajlar));
        return modul;
    }

    private static string GeciciDosya(string uzanti) => Path.Combine(Path.GetTempPath(), "seisb-" + Guid.NewGuid().ToString("N") + uzanti);

    [Fact]
    public void SismikSekmesi_VeriAktarimi_ExcelCalismaKitabiYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        string kayit = KayitDosyasi();
        string hedef = GeciciDosya(".xlsx");
        var form = AnaPencere();
        try
        {
            var modul = AnalizHazir(form, kayit);
            using var d = new Diyaloglar { Dosya = hedef };
            Tikla(Komut(modul, "ExportResultData"));
            Assert.True(Yansima.Bekle(() => d.Mesajlar.Count > 0 && File.Exists(hedef), 30000), string.Join(" | ", d.Mesajlar));
            using var zip = ZipFile.OpenRead(hedef);
            Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
            var sayfalar = zip.Entries.Where(e => e.FullName.StartsWith("xl/worksheets/", StringComparison.Ordinal))
                .Select(e => new StreamReader(e.Open()).ReadToEnd()).ToList();
            Assert.True(sayfalar.Count > 1);
            // The layer tables write each layer's label, not the method that reads it.
            Assert.DoesNotContain(sayfalar, s => s.Contains("System.Func"));
        }
        finally
        {
            Kapat(form);
            File.Delete(kayit);
            File.Delete(hedef);
        }
    }

    [Fact]
    public void SismikSekmesi_HesapRaporu_WordBelgesiYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        string kayit = KayitDosyasi();
        string hedef = GeciciDosya(".docx");
        var form = AnaPencere();
        try
        {
            var modul = AnalizHazir(form, kayit);
            using var d = new Diyaloglar { Dosya = hedef };
            Tikla(Komut(modul, "ExportCalculationReport"));
            Assert.True(Yansima.Bekle(() => d.Mesajlar.Count > 0 && File.Exists(hedef), 60000), string.Join(" | ", d.Mesajlar));
            using var zip = ZipFile.OpenRead(hedef);
            string belge = new StreamReader(zip.GetEntry("word/document.xml")!.Open()).ReadToEnd();
            Assert.Contains("<w:tbl>", belge);
            Assert.Contains(zip.Entries, e => e.FullName.StartsWith("word/media/", StringComparison.Ordinal));
        }
        finally
        {
            Kapat(form);
            File.Delete(kayit);
            File.Delete(hedef);
        }
    }

    [Theory]
    [InlineData("ExportResultData", ".xlsx")]
    [InlineData("ExportCalculationReport", ".docx")]
    public void SismikSekmesi_AnalizYokken_AktarimUyarirVeDosyaYazmaz(string komut, string uzanti)
    {
        using var kok = new GeciciKullaniciKoku();
        string hedef = GeciciDosya(uzanti);
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            using var d = new Diyaloglar { Dosya = hedef };
            Tikla(Komut(modul, komut));
            Assert.True(Yansima.Bekle(() => d.Mesajlar.Count > 0, 5000));
            Yansima.Bekle(() => false, 500);
            // The warning alone: no section choice, no save dialog, no file.
            Assert.Single(d.Mesajlar);
            Assert.False(File.Exists(hedef));
        }
        finally
        {
            Kapat(form);
            File.Delete(hedef);
        }
    }

    private static object? Oku(object nesne, string ad) =>
        nesne.GetType().GetProperty(ad) is PropertyInfo p ? p.GetValue(nesne) : nesne.GetType().GetMethod(ad, Type.EmptyTypes)!.Invoke(nesne, null);

    [Fact]
    public void SismikSekmesi_KayitIslemesi_HizYerdegistirmeSiddetVeSpektrumHesaplanir()
    {
        using var kok = new GeciciKullaniciKoku();
        string kayit = KayitDosyasi();
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // The import also saves the profiles file, whose name is a hidden text (MainForm.CiftSeriCizimiVeProfilKaydi.cs:357);
            // the message that save shows is answered here.
            using (new Diyaloglar { Kayit = kayit })
                Tikla(Komut(modul, "OnImportRecordClick"));
            var kayitlar = Yansima.Alan<System.Collections.IDictionary>(modul, "entriesByName");
            object k = Assert.Single(kayitlar.Values.Cast<object>());
            const double A = 0.2, w = 2 * Math.PI * 2;

            // Integration from rest: v = A/ω·(1 − cos ωt) peaks at 2A/ω; the displacement grows with the mean velocity A/ω.
            var hiz = (List<double>)Oku(k, "ArrivalTimes")!;
            var yerdegistirme = (List<double>)Oku(k, "Velocities")!;
            Assert.Equal(2 * A / w, hiz.Max(), 3);
            Assert.Equal(A / w * 3.99, yerdegistirme[^1], 2);

            // Intensity measures: PGA in g, PGV in cm/s, Arias = π/(2g)·∫a²dt with ∫a²dt ≈ A²·T/2.
            object olcu = Oku(k, "PrimaryPick")!;
            Assert.InRange((double)Oku(olcu, "GetPeakAcceleration")!, 0.99 * A / 9.807, A / 9.807);
            Assert.Equal(2 * A / w * 100, (double)Oku(olcu, "C")!, 1);
            Assert.Equal(Math.PI / (2 * 9.807) * A * A * 3.99 / 2, (double)Oku(olcu, "GetAriasIntensity")!, 3);

            // 5 % spectrum: the shortest period follows the PGA, the peak sits at the 0.5 s forcing period.
            var periyotlar = (List<double>)Oku(k, "LowerBound")!;
            var sa = (List<double>)Oku(k, "UpperBound")!;
            Assert.Equal(periyotlar.Count, sa.Count);
            Assert.Equal(A / 9.807, sa[periyotlar.IndexOf(periyotlar.Min())], 3);
            Assert.InRange(periyotlar[sa.IndexOf(sa.Max())], 0.45, 0.55);
            Assert.True(sa.Max() > 5 * A / 9.807);
        }
        finally
        {
            Kapat(form);
            File.Delete(kayit);
        }
    }

    [Fact]
    public void SismikSekmesi_TransferMatrisiCozumu_GucluSarsintidaZeminYumusar()
    {
        using var kok = new GeciciKullaniciKoku();
        string zayif = KayitDosyasi(0.2), guclu = KayitDosyasi(1.0);
        var form = AnaPencere();
        try
        {
            // The run's default method: equivalent-linear iterations on the layer transfer matrices.
            var modul = AnalizHazir(form, zayif, guclu);
            var sonuclar = Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName").Values.Cast<object>()
                .ToDictionary(r => (string)Oku(r, "Description")!);
            object z = sonuclar[Path.GetFileNameWithoutExtension(zayif)], g = sonuclar[Path.GetFileNameWithoutExtension(guclu)];
            // Both runs converge; the iterations stop once no layer's G or D changes by more than 5 %.
            Assert.True((bool)Oku(z, "IsLocked")! && (bool)Oku(g, "IsLocked")!);
            var dilimler = Yansima.Alan<System.Collections.IList>(modul, "Layers").Cast<object>().ToList();
            var gZayif = (List<double>)Oku(z, "Frequencies")!;
            var gGuclu = (List<double>)Oku(g, "Frequencies")!;
            var birimDeformasyon = (List<double>)Oku(g, "Velocities")!;
            var vs = (List<double>)Oku(g, "Phases")!;
            Assert.Equal(dilimler.Count, gGuclu.Count);
            for (int i = 0; i < dilimler.Count; i++)
            {
                // Stronger shaking strains every slice more, so its modulus ratio is lower and its shear-wave velocity drops with √(G/Gmax).
                Assert.True(birimDeformasyon[i] > ((List<double>)Oku(z, "Velocities")!)[i]);
                Assert.True(gGuclu[i] < gZayif[i] && gZayif[i] <= 1.0, $"slice {i}: G/Gmax {gZayif[i]} -> {gGuclu[i]}");
                Assert.Equal((double)Oku(dilimler[i], "GetVelocity")! * Math.Sqrt(gGuclu[i]), vs[i], 6);
            }
        }
        finally
        {
            Kapat(form);
            File.Delete(zayif);
            File.Delete(guclu);
        }
    }
}
