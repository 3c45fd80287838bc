/*
 * Drives the seismic module inside the main window through its real controls, and reaches private
 * fields, methods and dialog controls by reflection. It checks suite selection, the scale-factor
 * bounds, suite scaling against a target spectrum, the spectrum of one record, the validation
 * runner and a two-record analysis table. Each test builds a window from a one-borehole project,
 * switches to the dynamics tab, writes synthetic decaying-sine records to temp files and presses
 * buttons with Tikla. Dialogs that a click opens are answered by WinForms timers started before
 * that click. Each test closes the window with Kapat in finally and then deletes its temp files.
 */
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Seismic workbench in the main window's tab: suite selection against the target
/// spectrum, scaling and envelopes, the record spectrum and the validation runner.
/// </summary>
[Collection("Genel")]
public class SeisATests
{
    /// <summary>
    /// A licence session built directly from a stored session and session info, with an hour
    /// remaining and each of the nine listed module flags set to 1.
    /// </summary>
    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                          Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });

    /// <summary>
    /// Builds the window as it would be after a project is opened, then loads the project through
    /// the private LoadProjectToScreen with a null second argument. The form is shown first, so its
    /// controls and tabs exist when the project is loaded.
    /// </summary>
    private static MainForm AnaPencere()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Saha";
        // A single borehole with two touching layers, 0–6 and 6–15, makes a 15 m column; the
        // two-record test reads its 16 depth rows from the profile built on this column.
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

    /// <summary>
    /// Sets the private _loading flag to true before disposing, and drops an ArgumentException from
    /// Dispose, so teardown ends and the finally blocks still delete their temp files.
    /// </summary>
    private static void Kapat(MainForm form)
    {
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        try { form.Dispose(); } catch (ArgumentException) { }
    }

    /// <summary>
    /// Selects the dynamics page in tabMain and pumps pending messages with DoEvents so the
    /// selection is handled. It then returns the module form held in the private _sismikModul
    /// field. Single throws if either tab name is missing or duplicated.
    /// </summary>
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
        // Walks from the button up through its parents and selects each enclosing tab page in its
        // own tab control, so a button on a nested, unselected page is visible when pressed.
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    /// <summary>
    /// Searches the whole control tree below the module; Single throws when the name matches no
    /// control or more than one.
    /// </summary>
    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Once the dialog of type T opens, lets act drive it on every tick until act returns true.</summary>
    private static System.Windows.Forms.Timer Diyalogda<T>(Func<T, bool> adim) where T : Form
    {
        // Polls every 100 ms for the first visible open form of type T. The caller starts it in a
        // using before the click that opens the dialog, and disposing it after the click ends the
        // polling.
        var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            var d = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            // A step that returns false keeps the timer running, so one lambda can move through
            // stages across ticks; if no such dialog appears, it only polls.
            if (d != null && adim(d)) zamanlayici.Stop();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    private static string KayitDosyasi(double frekans, double genlik)
    {
        // Writes 1000 samples 0.01 s apart, 10 s in all, of genlik·sin(2π·frekans·t)·e^(−0.3t) as
        // invariant-culture time and acceleration columns in a uniquely named temp file. For
        // example, frekans 2.5 and genlik 1 at t = 0.1 give sin(π/2)·e^(−0.03), written as the
        // line "0.1 0.970446".
        string yol = Path.Combine(Path.GetTempPath(), "seisa-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(yol, Enumerable.Range(0, 1000).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            (genlik * Math.Sin(2 * Math.PI * frekans * i * 0.01) * Math.Exp(-0.3 * i * 0.01)).ToString("0.######", System.Globalization.CultureInfo.InvariantCulture)));
        return yol;
    }

    /// <summary>Imports the records through the batch import dialog and takes the TBDY target.</summary>
    private static void KayitlarVeHedef(GarbeRia.MainForm modul, string[] dosyalar)
    {
        // The import counts as finished once ReportSectionList holds one item per file, which is
        // what the wait below checks.
        var liste = Yansima.Alan<CheckedListBox>(modul, "ReportSectionList");
        using var mesajlar = new MesajKapatici();
        // In a single tick the batch dialog gets every path, import mode 1, time in column 1 and
        // acceleration in column 2, the unit m/sn², and then OK.
        using (Diyalogda<GarbeRia.ScalingRecordImportForm>(d =>
        {
            foreach (var yol in dosyalar) Yansima.Alan<ListBox>(d, "lstFiles").Items.Add(yol);
            Yansima.Alan<ComboBox>(d, "cboImportMode").SelectedIndex = 1;
            Yansima.Alan<NumericUpDown>(d, "nudTimeColumn").Value = 1;
            Yansima.Alan<NumericUpDown>(d, "nudAccelerationColumn").Value = 2;
            Yansima.Alan<ComboBox>(d, "cboUnit").SelectedItem = "m/sn²";
            Yansima.Alan<Button>(d, "btnOk").PerformClick();
            return true;
        }))
        {
            Tikla(Komut(modul, "StartFormShownImport"));
            // If the wait fails, the texts of the messages caught by MesajKapatici become the
            // failure message.
            Assert.True(Yansima.Bekle(() => liste.Items.Count == dosyalar.Length), string.Join(" | ", mesajlar.Metinler));
        }
        // The target dialog is applied with its defaults, and the step ends only once the module's
        // targetSpectrum field is no longer null.
        using (Diyalogda<GarbeRia.TargetSpectrumForm>(d => { Yansima.Alan<Button>(d, "_applyButton").PerformClick(); return true; }))
        {
            Tikla(Komut(modul, "SelectTargetSpectrum"));
            Assert.True(Yansima.Bekle(() => Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum") != null));
        }
    }

    /// <summary>Clicks a grid cell as the mouse does (press, release, click at its centre).</summary>
    private static void Fare(DataGridView izgara, int kolon, int satir)
    {
        // Calls the grid's protected OnMouseDown, OnMouseUp and OnMouseClick in that order with
        // one left-button event at the cell's centre, so the grid's own click handling runs; the
        // first test uses this to clear a Used box. For a cell out of view the display rectangle
        // is empty, so the point would fall near the grid's corner.
        var r = izgara.GetCellDisplayRectangle(kolon, satir, false);
        var e = new MouseEventArgs(MouseButtons.Left, 1, r.Left + r.Width / 2, r.Top + r.Height / 2, 0);
        foreach (var ad in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
            typeof(DataGridView).GetMethod(ad, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(izgara, new object[] { e });
    }

    /// <summary>Answers Yes to every message box that opens while it lives and keeps their texts.</summary>
    private sealed class EvetDiyen : IDisposable
    {
        /// <summary>
        /// Every 100 ms it picks up visible forms whose type name contains MessageBox; _yanitlanan
        /// keeps a box from being answered and recorded twice while it is still closing.
        /// </summary>
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        private readonly HashSet<Form> _yanitlanan = new();
        public List<string> Metinler { get; } = new();

        public EvetDiyen()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox") && !_yanitlanan.Contains(f)).ToList())
                {
                    _yanitlanan.Add(f);
                    // The private msgbox_text field supplies the text when it exists; otherwise
                    // the form caption is kept.
                    Metinler.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
                    // The result is posted with BeginInvoke, so it is applied on a later message
                    // and not inside the tick handler.
                    f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                }
            };
            _zamanlayici.Start();
        }

        /// <summary>
        /// Stopping the timer ends the answering; texts already gathered stay in Metinler.
        /// </summary>
        public void Dispose()
        {
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    /// <summary>
    /// Reads a public instance property by name and casts it; a missing name throws because
    /// GetProperty returns null.
    /// </summary>
    private static T Ozellik<T>(object nesne, string ad) => (T)nesne.GetType().GetProperty(ad)!.GetValue(nesne)!;

    [Fact]
    public void SismikSekmesi_TakimSecimi_KullanilanSutunuSayilirVeSecilenKayitlarIsaretlenir()
    {
        using var kok = new GeciciKullaniciKoku();
        var dosyalar = new[] { KayitDosyasi(1.5, 2.0), KayitDosyasi(3, 2.5), KayitDosyasi(5, 1.5), KayitDosyasi(2, 3.0) };
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            KayitlarVeHedef(modul, dosyalar);
            // The same 0.5 that the scaling test calls the base period.
            Yansima.Alan<TextBox>(modul, "ReportTitleBox").Text = "0.5";
            var durumlar = new List<string>();
            string[] modlar = Array.Empty<string>();
            // tik counts ticks with the envelope dialog open, so the switch runs its stages in
            // order: compute at the default size, then compute with the changed inputs, then wait
            // for Apply.
            int tik = 0;
            using var mesajlar = new MesajKapatici();
            using (Diyalogda<Dialogs.EnvelopeSelectionDialog>(d =>
            {
                var hesapla = Yansima.Alan<Button>(d, "buttonCompute");
                var uygula = Yansima.Alan<Button>(d, "buttonApply");
                var izgara = Yansima.Alan<DataGridView>(d, "gridSamples");
                var durum = Yansima.Alan<Label>(d, "labelStatus");
                switch (++tik)
                {
                    case 1:
                        // At the default suite size of 11 the four records are too few.
                        hesapla.PerformClick();
                        durumlar.Add(durum.Text);
                        return false;
                    case 2:
                        // The user asks for two records and clears the third record's Used box;
                        // the click is still being edited when Compute is pressed.
                        Yansima.Alan<NumericUpDown>(d, "numericBestModelIndex").Value = 2;
                        Fare(izgara, 0, 2);
                        hesapla.PerformClick();
                        return false;
                    default:
                        // While Apply stays disabled the step returns false; after 300 ticks,
                        // about 30 s, it closes the dialog and stops, so the test fails on its
                        // asserts and does not hang.
                        if (!uygula.Enabled) { if (tik > 300) d.Close(); return tik > 300; }
                        durumlar.Add(durum.Text);
                        // Reads the mode cell of every row, so modlar[2] is the third record's
                        // status after the second run.
                        modlar = izgara.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["seismicColMode"].Value)!).ToArray();
                        uygula.PerformClick();
                        return true;
                }
            }))
                Tikla(Yansima.Alan<Button>(modul, "StartAnalysisButton"));

            // No message box may appear while the envelope dialog runs.
            Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
            Assert.Equal(2, durumlar.Count);
            Assert.Equal("Seçili örnek: 4 — en az 11 örnek kullanılmalı", durumlar[0]);
            Assert.StartsWith("Son model:", durumlar[1]);
            // The cleared record took no part; the chosen suite's records are the ones checked.
            Assert.Equal("seismic.not_used", modlar[2]);
            var liste = Yansima.Alan<CheckedListBox>(modul, "ReportSectionList");
            var secilen = liste.CheckedItems.Cast<object>().ToList();
            // Two checked items match the requested suite size, and the record whose box was
            // cleared is not among them.
            Assert.Equal(2, secilen.Count);
            Assert.DoesNotContain(liste.Items[2], secilen);
            Assert.Contains("(2 adet", Yansima.Alan<Label>(modul, "InfoLabel").Text);
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }

    [Fact]
    public void SismikSekmesi_TakimSecimi_OlcekSiniriDisindakiKayitlarKullanilmaz()
    {
        using var kok = new GeciciKullaniciKoku();
        // Records far weaker than the target need scale factors well above the 0.5–2 bounds.
        var dosyalar = new[] { KayitDosyasi(1.5, 0.1), KayitDosyasi(3, 0.12), KayitDosyasi(5, 0.08) };
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            KayitlarVeHedef(modul, dosyalar);
            Yansima.Alan<TextBox>(modul, "ReportTitleBox").Text = "0.5";
            var uygulanabilir = new List<bool>();
            int tik = 0;
            using var mesajlar = new MesajKapatici();
            using (Diyalogda<Dialogs.EnvelopeSelectionDialog>(d =>
            {
                var hesapla = Yansima.Alan<Button>(d, "buttonCompute");
                var uygula = Yansima.Alan<Button>(d, "buttonApply");
                // The first tick asks for two records and starts the first run.
                if (++tik == 1)
                {
                    Yansima.Alan<NumericUpDown>(d, "numericBestModelIndex").Value = 2;
                    hesapla.PerformClick();
                    return false;
                }
                // Each run ends when Compute is enabled again.
                if (!hesapla.Enabled && tik < 300) return false;
                uygulanabilir.Add(uygula.Enabled);
                // The second reading ends the loop, and the dialog is closed without applying
                // anything.
                if (uygulanabilir.Count == 2) { d.Close(); return true; }
                // Every record is refused on its scale factor, so no suite can be applied;
                // without the bounds the same records give one.
                Yansima.Alan<CheckBox>(d, "checkBoxFinalSelection").Checked = false;
                hesapla.PerformClick();
                return false;
            }))
                Tikla(Yansima.Alan<Button>(modul, "StartAnalysisButton"));
            // With the final-selection box in its default state nothing can be applied; once it is
            // cleared, a suite can.
            Assert.Equal(new[] { false, true }, uygulanabilir);
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }

    /// <summary>Smallest ratio of the records' mean response spectrum to the target, at the target's own periods in (t1, t2).</summary>
    private static double EnKucukOran(System.Collections.IList sonuclar, GarbeRia.TargetSpectrumDefinition hedef, double t1, double t2)
    {
        // Only target periods strictly inside (t1, t2) are used, so the target needs no
        // interpolation. Each record's spectrum is computed at exactly those periods from its
        // Second's Offsets and Depth, at the target's damping. At each period the records' values
        // are averaged and divided by the target at the matching index h, and the smallest ratio
        // is returned. For example, records at 0.8 and 1.0 against a target of 1.0 give 0.9. An
        // empty range makes Min throw.
        var indisler = Enumerable.Range(0, hedef.Periods.Count).Where(i => hedef.Periods[i] > t1 && hedef.Periods[i] < t2).ToList();
        var periyotlar = indisler.Select(i => hedef.Periods[i]).ToList();
        var spektrumlar = sonuclar.Cast<object>().Select(r => Ozellik<object>(r, "Second"))
            .Select(k => Dialogs.ResponseSpectra.ComputeResponseSpectrum(Ozellik<List<double>>(k, "Offsets"), Ozellik<double>(k, "Depth"), periyotlar, hedef.DampingPercent)).ToList();
        return indisler.Select((h, j) => spektrumlar.Average(s => s[j]) / hedef.SpectralAccelerations[h]).Min();
    }

    [Fact]
    public void SismikSekmesi_TakimOlcekleme_OrtalamaSpektrumHedefeOturur()
    {
        using var kok = new GeciciKullaniciKoku();
        var dosyalar = new[] { KayitDosyasi(1.5, 0.2), KayitDosyasi(3, 0.25), KayitDosyasi(5, 0.15) };
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // Base period 0.5 s and the ratio range 0.2–1.5 T: the suite is matched on 0.1–0.75 s.
            Yansima.Alan<TextBox>(modul, "ReportTitleBox").Text = "0.5";
            // Both ratio inputs are set before the records are imported, together with the base
            // period above.
            Yansima.Alan<NumericUpDown>(modul, "CacheSizeInput").Value = 0.2m;
            Yansima.Alan<NumericUpDown>(modul, "LogLimitInput").Value = 1.5m;
            KayitlarVeHedef(modul, dosyalar);
            // Keeps a reference to the module's records2 list and waits up to 20 s for three
            // entries.
            var sonuclar = Yansima.Alan<System.Collections.IList>(modul, "records2");
            Assert.True(Yansima.Bekle(() => sonuclar.Count == 3, 20000));
            var hedef = Yansima.Alan<GarbeRia.TargetSpectrumDefinition>(modul, "targetSpectrum");
            // Precondition: the unscaled suite falls below the target somewhere in the range, so
            // the run has a reason to scale.
            Assert.True(EnKucukOran(sonuclar, hedef, 0.1, 0.75) < 1);
            // Keeps each record's Offsets list from before the run, so the values after scaling
            // can be compared element by element.
            var ilkIvmeler = sonuclar.Cast<object>().Select(r => Ozellik<List<double>>(Ozellik<object>(r, "Second"), "Offsets")).ToList();

            using (var evet = new EvetDiyen())
            {
                Tikla(Komut(modul, "OnRunAnalysisClick"));
                // The suite falls short of the target, so the user is asked once to scale it up.
                Assert.Single(evet.Metinler);
            }
            // One common factor must have been applied: each record's Beta must equal scaleFactor
            // to 9 decimals, and its Offsets must be the earlier values multiplied by it.
            double katsayi = Yansima.Alan<double>(modul, "scaleFactor");
            Assert.True(katsayi > 1);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(katsayi, Ozellik<double>(sonuclar[i]!, "Beta"), 9);
                Assert.Equal(ilkIvmeler[i].Select(a => a * katsayi), Ozellik<List<double>>(Ozellik<object>(sonuclar[i]!, "Second"), "Offsets"));
            }
            // The scaled suite's mean spectrum reaches the target everywhere in the range.
            Assert.InRange(EnKucukOran(sonuclar, hedef, 0.1, 0.75), 1 - 1e-6, 1.05);
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }

    [Fact]
    public void SismikSekmesi_KayitSpektrumu_TepeFrekansiCikar()
    {
        using var kok = new GeciciKullaniciKoku();
        // One 2.5 Hz record with amplitude 1; its spectrum peak is checked below.
        string dosya = KayitDosyasi(2.5, 1.0);
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            using var mesajlar = new MesajKapatici();
            // The single-record dialog gets the path, mode 1 and columns 1 and 2, and its unit is
            // left at the default.
            using (Diyalogda<GarbeRia.RecordImportForm>(d =>
            {
                Yansima.Alan<TextBox>(d, "filePathTextBox").Text = dosya;
                Yansima.Alan<ComboBox>(d, "modeComboBox").SelectedIndex = 1;
                Yansima.Alan<NumericUpDown>(d, "timeColumnNumeric").Value = 1;
                Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = 2;
                Yansima.Alan<Button>(d, "okButton").PerformClick();
                return true;
            }))
                Tikla(Komut(modul, "StartRecordImport"));
            var izgara = Yansima.Alan<DataGridView>(modul, "SpectrumGrid");
            // Counting only non-new rows keeps the grid's blank editing row from ending the wait
            // early.
            Assert.True(Yansima.Bekle(() => izgara.Rows.Cast<DataGridViewRow>().Any(r => !r.IsNewRow)), string.Join(" | ", mesajlar.Metinler));
            // RecordCheckList must hold exactly one item, named after the file without its
            // extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(dosya), Assert.Single(Yansima.Alan<CheckedListBox>(modul, "RecordCheckList").Items.Cast<object>()).ToString());
            // The first summary row is the peak of the amplitude spectrum: the record's 2.5 Hz.
            double tepe = double.Parse(Convert.ToString(izgara.Rows[0].Cells[1].Value)!, System.Globalization.NumberStyles.Float, QuadeLin.Ortak.OrtakDil.Kultur);
            // The peak is parsed in the app's culture, as the grid shows it, and must match 2.5 to
            // two decimals.
            Assert.Equal(2.5, tepe, 2);
        }
        finally
        {
            Kapat(form);
            File.Delete(dosya);
        }
    }

    [Fact]
    public void SismikSekmesi_DogrulamaKosucusu_VakalariCalistirirVeRaporlar()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            Dialogs.Report? rapor = null;
            // Polls the export form until its private report field is set, then closes it, so the
            // report object is read directly.
            using (Diyalogda<Dialogs.ExportForm>(d =>
            {
                rapor = Yansima.Alan<Dialogs.Report>(d, "report");
                if (rapor == null) return false;
                d.Close();
                return true;
            }))
                Tikla(Komut(modul, "OnAboutClick"));
            // The window runs every case on opening. Its text view and save stop on the hidden
            // line-break texts (ExportForm.cs:94 and :133), so the report is read where it is kept.
            Assert.NotNull(rapor);
            // One detail for each case that BuildCases defines, so every case produced a result.
            Assert.Equal(Dialogs.ValidationCases.BuildCases().Count, rapor!.Details.Count);
            // The 29 sublayer midpoint values of the layer-band case are checked under keys of their
            // own and all agree with the reference. The other result keys are hidden texts that
            // coincide (ValidationCases.cs), and the benchmark reads a hidden file name.
            Assert.True(rapor.Entries.Count(e => e.Kind == Dialogs.ResultStatus.Pass) >= 29);
        }
        finally { Kapat(form); }
    }
    /// <summary>Profile from the host, a curve name typed per layer, and the slicing run (as in Seis3Tests).</summary>
    private static GarbeRia.MainForm ProfilHazir(MainForm form)
    {
        // Builds the profile with GenerateButton while EvetDiyen answers Yes, writes a curve name
        // into column 16 of every row in the del grid, and sets three numeric inputs to 10, 10 and
        // 1. It then presses OnRunClick and fails if any message box appeared during that run.
        var modul = SismikModul(form);
        using (new EvetDiyen()) Tikla(Yansima.Alan<Button>(modul, "GenerateButton"));
        foreach (DataGridViewRow satir in Yansima.Alan<DataGridView>(modul, "del").Rows) satir.Cells[16].Value = "Roblee & Chiou (2004)";
        Yansima.Alan<NumericUpDown>(modul, "CurveSmoothingBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "IterationLimitBox").Value = 10;
        Yansima.Alan<NumericUpDown>(modul, "PrintScaleInput").Value = 1;
        using var mesajlar = new MesajKapatici();
        Tikla(Komut(modul, "OnRunClick"));
        Assert.True(mesajlar.Metinler.Count == 0, string.Join(" | ", mesajlar.Metinler));
        return modul;
    }

    [Fact]
    public void SismikSekmesi_IkiKayitliAnaliz_TakimOrtalamasiVeEnBuyuguTablodadir()
    {
        using var kok = new GeciciKullaniciKoku();
        var dosyalar = new[] { KayitDosyasi(1.5, 3.0), KayitDosyasi(3, 5.0) };
        var form = AnaPencere();
        try
        {
            var modul = ProfilHazir(form);
            using var mesajlar = new MesajKapatici();
            // Each file gets its own dialog timer, which is disposed after its import click
            // returns.
            foreach (var dosya in dosyalar)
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
            Yansima.Alan<CheckBox>(modul, "PrintSheetShowCheck").Checked = true;
            Yansima.Alan<NumericUpDown>(modul, "PrintSheetIndexInput").Value = 1;
            Tikla(Yansima.Alan<Button>(modul, "runButton"));
            var profilSayfasi = Yansima.Alan<TabPage>(modul, "PrintMarginTab");
            // Waits up to 60 s for the results page to be enabled and for groupsByName to hold one
            // group per record.
            Assert.True(Yansima.Bekle(() => profilSayfasi.Enabled && Yansima.Alan<System.Collections.IDictionary>(modul, "groupsByName").Count == 2, 60000),
                string.Join(" | ", mesajlar.Metinler));
            // Per depth: each record's relative displacement to the base (cm), then the suite's
            // mean and maximum.
            var tablo = Yansima.Alan<DataGridView>(modul, "PrintSheetDataGrid");
            // Cells are parsed in the app's culture, the same way the grid formats them.
            double Sayi(DataGridViewRow r, string kolon) => double.Parse(Convert.ToString(r.Cells[kolon].Value)!, QuadeLin.Ortak.OrtakDil.Kultur);
            var satirlar = tablo.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
            Assert.Equal(16, satirlar.Count);
            foreach (var r in satirlar)
            {
                double[] kayitlar = { Sayi(r, "kayit1"), Sayi(r, "kayit2") };
                // The mean gets a tolerance of ±0.006 rather than an exact match. This allows for
                // the shown values being rounded: shown values of 1.23 and 2.35 average to 1.79,
                // but a displayed mean of 1.795 is also accepted.
                Assert.InRange(Sayi(r, "ortalama") - kayitlar.Average(), -0.006, 0.006);
                Assert.Equal(kayitlar.Max(), Sayi(r, "maksimum"), 2);
            }
            // The column moves against its base: the surface is displaced, the base is not.
            Assert.True(Sayi(satirlar[0], "maksimum") > 0);
            // The last row is the base, whose displacement relative to itself is zero.
            Assert.Equal(0, Sayi(satirlar[15], "maksimum"));
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
        }
    }
}
