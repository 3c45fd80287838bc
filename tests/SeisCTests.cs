/*
 * Drives the seismic module hosted in the main window as a user would, to check its velocity pulse
 * analysis, its scaling report export and the warning each command gives when no record is loaded.
 * Each test builds a project with one two-layer borehole, shows the main form, switches to the
 * dynamics tab and reads the module from its _sismikModul field. Dialogs that commands open are
 * filled or answered by WinForms timers started before the button is pressed. Synthetic
 * acceleration records go to temporary text files, and every test deletes its files and disposes
 * the form in a finally block.
 */
using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Seismic workbench in the main window's tab: near-fault velocity pulse detection of
/// an imported record, and the scaling report of the scaled suite.
/// </summary>
[Collection("Genel")]
public class SeisCTests
{
    /// <summary>
    /// Session with 3600 s remaining and each module flag it sets at 1, handed to the MainForm
    /// constructor.
    /// </summary>
    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                          Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });

    private static MainForm AnaPencere()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Saha";
        // Layers CL 0–6 m and SP 6–15 m, so the profile base is at 15 m.
        p.Boreholes = new List<BoreholeData>
        {
            new() { Name = "SK-7", Layers = { new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "CL" },
                                              new SoilLayer { TopElevation = 6, BottomElevation = 15, SoilCode = "SP" } } }
        };
        var form = new MainForm(Lisans());
        form.Show();
        // Show comes first, so the project is loaded into a form whose window already exists.
        typeof(MainForm).GetMethod("LoadProjectToScreen", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object?[] { p, null });
        return form;
    }

    private static void Kapat(MainForm form)
    {
        // The form's _loading flag is raised before Dispose, and an ArgumentException from Dispose
        // is swallowed, so the finally blocks that call this do not replace a test's own failure
        // with a teardown error.
        typeof(MainForm).GetField("_loading", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, true);
        try { form.Dispose(); } catch (ArgumentException) { }
    }

    private static GarbeRia.MainForm SismikModul(MainForm form)
    {
        var tab = (TabControl)form.Controls.Find("tabMain", true).Single();
        tab.SelectedTab = (TabPage)form.Controls.Find("tabDynamics", true).Single();
        // The module field is read only after DoEvents has processed the tab change.
        Application.DoEvents();
        return Yansima.Alan<GarbeRia.MainForm>(form, "_sismikModul");
    }

    /// <summary>Brings the button's tab pages to the front, as a user would, and presses it.</summary>
    private static void Tikla(Button dugme)
    {
        // Walks from the button up through its parents and selects every enclosing tab page. For
        // example, a button on a page nested inside a tabMain page gets both pages selected.
        // PerformClick has no effect on a button that cannot be selected, as one on a hidden page
        // would be.
        for (Control? c = dugme; c != null; c = c.Parent)
            if (c is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        dugme.PerformClick();
    }

    /// <summary>
    /// Single throws if no control or more than one control in the module carries the name, and the
    /// cast fails if the control is not a Button.
    /// </summary>
    private static Button Komut(GarbeRia.MainForm modul, string ad) => (Button)modul.Controls.Find(ad, true).Single();

    /// <summary>Once the dialog of type T opens, lets act drive it on every tick until act returns true.</summary>
    private static System.Windows.Forms.Timer Diyalogda<T>(Func<T, bool> adim) where T : Form
    {
        var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            // Only a visible dialog is handed to adim, so a form that is not yet shown is skipped
            // until a later tick.
            var d = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            // The timer stops once adim returns true. If the dialog never opens, it keeps ticking
            // until the caller disposes it.
            if (d != null && adim(d)) zamanlayici.Stop();
        };
        zamanlayici.Start();
        return zamanlayici;
    }

    /// <summary>A 20 s record sampled every 0.01 s, as time and acceleration (m/s²) columns.</summary>
    private static string IvmeDosyasi(Func<double, double> ivme)
    {
        // The GUID in "N" format gives each call its own temporary path.
        string yol = Path.Combine(Path.GetTempPath(), "seisc-" + Guid.NewGuid().ToString("N") + ".txt");
        // Writes 2000 rows, with t running from 0 to 19.99 s. Invariant culture keeps the decimal
        // point a dot, and "0.###" drops trailing zeros, so row 150 starts with "1.5".
        File.WriteAllLines(yol, Enumerable.Range(0, 2000).Select(i =>
            (i * 0.01).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " " +
            ivme(i * 0.01).ToString("0.########", System.Globalization.CultureInfo.InvariantCulture)));
        return yol;
    }

    /// <summary>Reads a record through the record import command, in m/s².</summary>
    private static void KayitAl(GarbeRia.MainForm modul, string dosya)
    {
        var liste = Yansima.Alan<CheckedListBox>(modul, "RecordCheckList");
        int onceki = liste.Items.Count;
        // The texts this collects become the assertion message if the record never appears.
        using var mesajlar = new MesajKapatici();
        // The filler returns true after one pass, so the import dialog is filled only once. It
        // lives until the wait below ends.
        using (Diyalogda<GarbeRia.RecordImportForm>(d =>
        {
            Yansima.Alan<TextBox>(d, "filePathTextBox").Text = dosya;
            Yansima.Alan<ComboBox>(d, "modeComboBox").SelectedIndex = 1;
            Yansima.Alan<NumericUpDown>(d, "timeColumnNumeric").Value = 1;
            Yansima.Alan<NumericUpDown>(d, "accelerationColumnNumeric").Value = 2;
            Yansima.Alan<ComboBox>(d, "accelerationUnitComboBox").SelectedItem = "m/s²";
            Yansima.Alan<Button>(d, "okButton").PerformClick();
            return true;
        }))
        {
            Tikla(Komut(modul, "StartRecordImport"));
            // Succeeds only when exactly one item has been added to the record list since the
            // import began.
            Assert.True(Yansima.Bekle(() => liste.Items.Count == onceki + 1), string.Join(" | ", mesajlar.Metinler));
        }
    }

    /// <summary>Runs the pulse analysis of the selected record and returns the result rows (value column).</summary>
    private static List<double> DarbeAnalizi(GarbeRia.MainForm modul)
    {
        var izgara = Yansima.Alan<DataGridView>(modul, "ScaleRecordGrid");
        using var mesajlar = new MesajKapatici();
        Tikla(Komut(modul, "StartPulseReanalysis"));
        // Waits, with the longer 60000 limit, for any result row other than the grid's new-row
        // placeholder.
        Assert.True(Yansima.Bekle(() => izgara.Rows.Cast<DataGridViewRow>().Any(r => !r.IsNewRow), 60000), string.Join(" | ", mesajlar.Metinler));
        return izgara.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
            .Select(r => double.Parse(Convert.ToString(r.Cells[1].Value)!, System.Globalization.NumberStyles.Float, QuadeLin.Ortak.OrtakDil.Kultur)).ToList();
    }

    /// <summary>
    /// Answers the windows that open while it lives, each once and posted: message boxes get Yes
    /// and their texts are kept, a file dialog gets <see cref="Dosya"/>.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        /// <summary>
        /// Holds the forms already answered, so each dialog is posted only one answer.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public string? Dosya;

        public Diyaloglar()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                // The open forms are copied to a list first, so forms closing during the loop do
                // not disturb the iteration.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // BeginInvoke needs a window handle, so forms without one, or not yet visible,
                    // wait for a later tick.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    _islenen.Add(f);
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        // Takes the message text from the non-public msgbox_text field when
                        // present, and otherwise from the caption.
                        Mesajlar.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
                        // Posted rather than set directly, so the modal box closes through its own
                        // message loop after this tick returns.
                        f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        // The dialog form's owner field holds the FileDialog whose FileName is
                        // set.
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Dosya is copied when the dialog is first seen, so the posted action uses
                        // that path even if Dosya changes later.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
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

    /// <summary>Imports the suite through the batch import dialog and takes the TBDY target; the suite is then matched.</summary>
    private static void TakimVeHedef(GarbeRia.MainForm modul, string[] dosyalar)
    {
        // The ReportSectionList item count is the signal that the batch import is done: one item
        // per file.
        var liste = Yansima.Alan<CheckedListBox>(modul, "ReportSectionList");
        using var mesajlar = new MesajKapatici();
        using (Diyalogda<GarbeRia.ScalingRecordImportForm>(d =>
        {
            foreach (var yol in dosyalar) Yansima.Alan<ListBox>(d, "lstFiles").Items.Add(yol);
            Yansima.Alan<ComboBox>(d, "cboImportMode").SelectedIndex = 1;
            Yansima.Alan<NumericUpDown>(d, "nudTimeColumn").Value = 1;
            Yansima.Alan<NumericUpDown>(d, "nudAccelerationColumn").Value = 2;
            Yansima.Alan<Button>(d, "btnOk").PerformClick();
            return true;
        }))
        {
            Tikla(Komut(modul, "StartFormShownImport"));
            Assert.True(Yansima.Bekle(() => liste.Items.Count == dosyalar.Length), string.Join(" | ", mesajlar.Metinler));
        }
        // The target spectrum dialog is applied with its default settings.
        using (Diyalogda<GarbeRia.TargetSpectrumForm>(d => { Yansima.Alan<Button>(d, "_applyButton").PerformClick(); return true; }))
            Tikla(Komut(modul, "SelectTargetSpectrum"));
        // The list is fetched once, so the wait below sees only items added to this same instance,
        // within a limit of 20000.
        var sonuclar = Yansima.Alan<System.Collections.IList>(modul, "records2");
        Assert.True(Yansima.Bekle(() => sonuclar.Count == dosyalar.Length, 20000), string.Join(" | ", mesajlar.Metinler));
    }

    [Fact]
    public void SismikSekmesi_DarbeAnalizi_HizDarbesiOlanKayitIsaretlenirOlmayanIsaretlenmez()
    {
        using var kok = new GeciciKullaniciKoku();
        // Velocity pulse of 0.8 m/s and 2 s period centred at 4 s, under a weak 7 Hz shaking.
        const double tp = 2.0, s = 0.8;
        string darbeli = IvmeDosyasi(t =>
        {
            // This is the time derivative of v(u) = 0.8·cos(wu)·exp(−(u/s)²) with w = π rad/s, so
            // the record integrates back to a pulse peaking at 0.8 m/s (80 cm/s) at t = 4 s.
            double u = t - 4.0, w = 2 * Math.PI / tp, z = Math.Exp(-(u / s) * (u / s));
            return 0.8 * (-w * Math.Sin(w * u) - 2 * u / (s * s) * Math.Cos(w * u)) * z + 0.5 * Math.Sin(2 * Math.PI * 7 * t) * Math.Exp(-0.2 * t);
        });
        // Broadband shaking of comparable peak velocity with no dominant pulse.
        double[] frekanslar = { 1.1, 1.7, 2.3, 2.9, 3.6, 4.4, 5.3, 6.4, 7.7, 9.1 };
        // The envelope (t/3)·exp(1 − t/3) peaks at 1 when t = 3 s. There, ten sines with phases
        // offset by 1.3 rad each are summed at a scale of 4.
        string darbesiz = IvmeDosyasi(t => 4.0 * (t / 3) * Math.Exp(1 - t / 3)
            * frekanslar.Select((f, k) => Math.Sin(2 * Math.PI * f * t + 1.3 * k)).Sum());
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // The trace method (wavelet pulse extraction) rather than the spectral one.
            Yansima.Alan<ComboBox>(modul, "ScaleMethodCombo").SelectedIndex = 1;
            var etiket = Yansima.Alan<Label>(modul, "ScaleFactorLabel");

            KayitAl(modul, darbeli);
            var sonuc = DarbeAnalizi(modul);
            // Rows: pulse indicator, pulse period (s), peak velocity (cm/s), ...
            Assert.True(sonuc[0] > 0.85 && sonuc[2] > 30, string.Join(" ", sonuc));
            // For tp = 2 s, the detected period must fall between 1.2 s and 2.8 s.
            Assert.InRange(sonuc[1], 0.6 * tp, 1.4 * tp);
            // SeaGreen on the scale factor label marks a detected pulse.
            Assert.Equal(Color.SeaGreen, etiket.ForeColor);

            KayitAl(modul, darbesiz);
            sonuc = DarbeAnalizi(modul);
            // Fast enough to qualify, but no pulse carries its energy.
            Assert.True(sonuc[2] > 30 && sonuc[0] < 0.85, string.Join(" ", sonuc));
            Assert.NotEqual(Color.SeaGreen, etiket.ForeColor);
        }
        finally
        {
            Kapat(form);
            File.Delete(darbeli);
            File.Delete(darbesiz);
        }
    }

    [Fact]
    public void SismikSekmesi_OlceklemeRaporu_WordBelgesiYazilir()
    {
        using var kok = new GeciciKullaniciKoku();
        // Two records, at 1.5 Hz and 3.0 Hz, each with a 0.2 m/s² amplitude decaying as
        // exp(−0.3t).
        var dosyalar = new[] { 1.5, 3.0 }.Select(f => IvmeDosyasi(t => 0.2 * Math.Sin(2 * Math.PI * f * t) * Math.Exp(-0.3 * t))).ToArray();
        string hedef = Path.Combine(Path.GetTempPath(), "seisc-" + Guid.NewGuid().ToString("N") + ".json");
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // Base period 0.5 s and the ratio range 0.2–1.5 T, as the scaling page reads them.
            Yansima.Alan<TextBox>(modul, "ReportTitleBox").Text = "0.5";
            Yansima.Alan<NumericUpDown>(modul, "CacheSizeInput").Value = 0.2m;
            Yansima.Alan<NumericUpDown>(modul, "LogLimitInput").Value = 1.5m;
            TakimVeHedef(modul, dosyalar);
            // Answers the save dialog with the target path and any message box with Yes.
            using var d = new Diyaloglar { Dosya = hedef };
            Tikla(Komut(modul, "OnExportClick"));
            // The first message box, within a 60000 limit, marks the end of the export.
            Assert.True(Yansima.Bekle(() => d.Mesajlar.Count > 0, 60000));
            // The dialog offers a JSON name, and the report is written there as a Word document.
            using var zip = ZipFile.OpenRead(hedef);
            // A Word document is a zip archive whose body lives in word/document.xml.
            string belge = new StreamReader(zip.GetEntry("word/document.xml")!.Open()).ReadToEnd();
            Assert.Contains("<w:tbl>", belge);
            // The second record's file name, without extension, must appear in the report.
            Assert.Contains(Path.GetFileNameWithoutExtension(dosyalar[1]), belge);
        }
        finally
        {
            Kapat(form);
            foreach (var yol in dosyalar) File.Delete(yol);
            File.Delete(hedef);
        }
    }

    [Theory]
    [InlineData("StartPulseReanalysis")]
    [InlineData("OnExportClick")]
    public void SismikSekmesi_KayitYokken_KomutUyarirVeDosyaSormaz(string komut)
    {
        using var kok = new GeciciKullaniciKoku();
        string hedef = Path.Combine(Path.GetTempPath(), "seisc-" + Guid.NewGuid().ToString("N") + ".json");
        var form = AnaPencere();
        try
        {
            var modul = SismikModul(form);
            // The save dialog would be answered with a real path, so a command that asked for a
            // file would leave one behind for the last assertion to catch.
            using var d = new Diyaloglar { Dosya = hedef };
            Tikla(Komut(modul, komut));
            Assert.True(Yansima.Bekle(() => d.Mesajlar.Count > 0, 5000));
            // The condition never holds, so this waits the full 500 limit, giving any later dialog
            // time to appear before the count is checked.
            Yansima.Bekle(() => false, 500);
            // The warning alone: no analysis result, no save dialog, no file.
            Assert.Single(d.Mesajlar);
            Assert.False(Yansima.Alan<DataGridView>(modul, "ScaleRecordGrid").Rows.Cast<DataGridViewRow>().Any(r => !r.IsNewRow));
            Assert.False(File.Exists(hedef));
        }
        finally
        {
            Kapat(form);
            File.Delete(hedef);
        }
    }
}
