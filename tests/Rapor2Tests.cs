/*
 * Opens the main window under a licence with every module flag, loads a one-borehole raft project
 * through the window's non-public loader, and clicks items of the Report menu or the settings
 * menu. Each test then checks the files, messages and project values those clicks leave. The
 * nested Diyaloglar class answers the modal windows these clicks open from a timer, so each test
 * sets its file path, queued answers or Uyar/Adim step before the click. Every test closes the
 * window in a finally block through Kapat, which first closes the other open forms and unhooks the
 * layer grid handler.
 */
using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The main window's remaining Report menu items and the retaining-wall page of the
/// settings centre, driven through the window's own menu behind the licence gate.
/// </summary>
[Collection("Genel")]
public class Rapor2Tests
{
    private static MainForm AnaPencere()
    {
        // Every module flag is set, so the window is opened with all modules licensed.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    /// <summary>Takes the layer grid's SelectionChanged off before closing (Mono's disposal order; see ReportsTests).</summary>
    private static void Kapat(Form form)
    {
        // Other open forms are closed first, leaving only the main window to dispose.
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close();
        // CreateDelegate builds a delegate with the same target and method as the one wired in,
        // and delegates compare equal on both, so -= removes it.
        var ozet = (DataGridView)form.Controls.Find("dgvLayerSummary", true).Single();
        var isleyici = form.GetType().GetMethod("dgvLayerSummary_SelectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)!;
        ozet.SelectionChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, isleyici);
        form.Close();
        form.Dispose();
    }

    /// <summary>
    /// Single throws unless menuMain, the mnuReportDrawing menu and the named item each exist once.
    /// </summary>
    private static ToolStripMenuItem Menu(Form form, string ad) =>
        ((MenuStrip)form.Controls.Find("menuMain", true).Single()).Items.OfType<ToolStripMenuItem>()
            .Single(o => o.Name == "mnuReportDrawing").DropDownItems.OfType<ToolStripMenuItem>().Single(o => o.Name == ad);

    /// <summary>
    /// Answers the modal windows that open while it lives: message boxes get the queued answers
    /// (else are closed) and their texts are kept; a file dialog gets <see cref="Dosya"/>; other
    /// windows run the matching step once. Each answer is posted, never run inside the tick.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread from the message loop, which keeps running
        /// inside a modal window, so the tick sees dialogs while the click that opened them is
        /// still waiting.
        /// </summary>
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        /// <summary>
        /// Forms already answered; without it, a dialog still open at the next tick 100 ms later
        /// would be answered again.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public Queue<DialogResult> Cevaplar { get; } = new();
        public List<string> Hatalar { get; } = new();
        public string Dosya;
        public Func<Form, bool> Uyar;
        public Action<Form> Adim;

        public Diyaloglar()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form without a handle or not yet visible is left for a later tick, since
                    // BeginInvoke needs a handle.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        Mesajlar.Add(string.Join(" ", Yazilar(f)));
                        // Answers are used in the order the message boxes appear, and an empty
                        // queue gives None, which closes the box instead: one queued No answers
                        // the first box, and every later one is closed.
                        var cevap = Cevaplar.Count > 0 ? Cevaplar.Dequeue() : DialogResult.None;
                        f.BeginInvoke(new Action(() => { if (cevap == DialogResult.None) f.Close(); else f.DialogResult = cevap; }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        // The file dialog's own form is a nested DialogForm type of CommonDialog,
                        // and its owner field holds the FileDialog.
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Dosya is copied when the dialog is found, so a later change of Dosya
                        // does not affect this dialog.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            // A null Dosya cancels the dialog; otherwise the path is set and OK
                            // returned.
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else if (Uyar != null && Uyar(f))
                    {
                        _islenen.Add(f);
                        // Adim is captured and Uyar cleared, so the step runs for one window only;
                        // a test sets both again before another step.
                        var adim = Adim;
                        Uyar = null;
                        f.BeginInvoke(new Action(() =>
                        {
                            // An exception in the step is recorded in Hatalar and the window is
                            // closed, so the modal call returns and the test can assert that
                            // Hatalar is empty.
                            try { adim(f); }
                            catch (Exception ex) { Hatalar.Add(ex.ToString()); f.Close(); }
                        }));
                    }
                }
            };
            _zamanlayici.Start();
        }

        /// <summary>
        /// Collects the texts of the control and all its children, depth first, plus a non-public
        /// msgbox_text string when the control's type has one.
        /// </summary>
        private static IEnumerable<string> Yazilar(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
            foreach (Control alt in c.Controls)
                foreach (var y in Yazilar(alt)) yield return y;
            var alan = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (alan?.GetValue(c) is string s) yield return s;
        }

        public void Dispose()
        {
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    /// <summary>A raft on one borehole: 0–3 m silty sand, 3–15 m clay, water at 1.5 m.</summary>
    private static ProjectData Proje()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Derinlik Parseli";
        p.Building.FoundationType = "Radye";
        p.Building.ShortSide = 10m;
        p.Building.LongSide = 20m;
        p.Building.FoundationDepth = 3m;
        p.Building.FoundationThickness = 0.8m;
        p.Building.BasementCount = 1;
        p.Building.BuildingWeight = 2000m;
        p.Soil.GroundWaterLevel = 1.5m;
        p.Soil.Sds = 1.0m;
        var b = new BoreholeData { Name = "SK-1" };
        b.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 3m, SoilCode = "SM", NaturalUnitWeight = 1.8m, SaturatedUnitWeight = 1.9m });
        b.Layers.Add(new SoilLayer { TopElevation = 3m, BottomElevation = 15m, SoilCode = "CL", NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m });
        // Cleared first so SK-1 is the project's only borehole.
        p.Boreholes.Clear();
        p.Boreholes.Add(b);
        return p;
    }

    /// <summary>
    /// Loads through the same non-public loader as the window, with an empty string as its second
    /// argument.
    /// </summary>
    private static void Yukle(MainForm form, ProjectData proje) =>
        form.GetType().GetMethod("LoadProjectToScreen", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(form, new object[] { proje, string.Empty });

    [Fact]
    public void BoreholeDepthReportItemWritesThePreReportFromTheDepthModule()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        var form = AnaPencere();
        try
        {
            Yukle(form, Proje());
            // The depth report is saved to etkin.docx through the file dialog.
            d.Dosya = Path.Combine(kok.Kok, "etkin.docx");
            // The first message box during the click gets No, and later ones are closed.
            d.Cevaplar.Enqueue(DialogResult.No);
            Menu(form, "mnuReportBoreholeDepth").PerformClick();

            // The shared engineering window opened on its depth tab, and its curve gave the depth.
            var modul = Yansima.Alan<EngineeringModulesForm>(form, "_engineeringModulesForm");
            // The click must leave the engineering window on its depth tab.
            Assert.Same(Yansima.Alan<TabPage>(modul, "tabDepth"), Yansima.Alan<TabControl>(modul, "tabModules").SelectedTab);
            var etkin = Yansima.Alan<ProjectData>(form, "_project").Settlement.EffectiveDepth;
            // The effective depth must lie below the 3 m foundation depth; on failure the
            // collected messages are shown.
            Assert.True(etkin > 3m, string.Join(" | ", d.Mesajlar));
            Assert.Contains(d.Mesajlar, m => m.Contains("ön etkin derinlik raporu oluşturuldu"));

            using var zip = ZipFile.OpenRead(d.Dosya);
            using var s = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
            var metin = s.ReadToEnd();
            Assert.Contains("Derinlik Parseli", metin);
            // The depth is searched for in the two-decimal form of the current culture.
            Assert.Contains(etkin.ToString("0.00"), metin);
            // No {{ left means every template placeholder was filled.
            Assert.DoesNotContain("{{", metin);
            // The template's graph placeholder was replaced by the drawn curve.
            Assert.True(zip.GetEntry("word/media/image1.png")!.Length > 1000);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void BoreholeDepthReportItemWithoutFoundationPressureMakesNoReport()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        var form = AnaPencere();
        try
        {
            var proje = Proje();
            // A single footing needs q₀ typed in by the user; none is, so the curve stays empty.
            proje.Building.FoundationType = "Tekil";
            proje.Settlement.GrossPressure = 0m;
            Yukle(form, proje);
            d.Dosya = Path.Combine(kok.Kok, "etkin.docx");
            Menu(form, "mnuReportBoreholeDepth").PerformClick();
            Assert.Contains(d.Mesajlar, m => m.Contains("q₀ kullanıcı tarafından ana ekranda girilmelidir"));
            Assert.False(File.Exists(d.Dosya));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void BasementReportItemOpensTheBasementPressuresAndKeepsTheirReportParameters()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        var form = AnaPencere();
        try
        {
            Yukle(form, Proje());
            // Set inside the step, which runs on the UI thread during the click, and read after
            // the click returns.
            string sonuc = null;
            d.Uyar = f => f is BasementPressureForm;
            d.Adim = f =>
            {
                // Index 2 and a surcharge of 1.5 are entered before Calculate, so both the result
                // text and the saved report values can be checked.
                Yansima.Alan<ComboBox>(f, "cmbSoilBehavior").SelectedIndex = 2;
                Yansima.Alan<NumericEntry>(f, "nudSurcharge").Value = 1.5m;
                Yansima.Alan<Button>(f, "btnCalculate").PerformClick();
                sonuc = Yansima.Alan<RichTextBox>(f, "rtbResult").Text;
                f.Close();
            };
            Menu(form, "mnuReportBasement").PerformClick();
            // An empty Hatalar shows that the step ran without throwing.
            Assert.Empty(d.Hatalar);
            Assert.Contains("Sürşarj q", sonuc);
            // The values the report's basement-wall section (13.6) is built from.
            var genel = Yansima.Alan<ProjectData>(form, "_project").Report.General;
            // After the window closes, the chosen index and surcharge are kept in the project's
            // report parameters.
            Assert.Equal(2, genel.BasementSoilBehaviorIndex);
            Assert.Equal(1.5m, genel.BasementSurcharge);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SettingsCentreRetainingPageOpensSavesAndAppliesToTheModule()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        // The defaults folder is fixed when the class is first used; pointed at this test's root.
        var eskiKlasor = OrtakVarsayilanAyar.Klasor;
        OrtakVarsayilanAyar.Klasor = kok.Kok;
        var form = AnaPencere();
        try
        {
            d.Uyar = f => f is AyarMerkeziForm;
            d.Adim = merkez =>
            {
                var sekmeler = merkez.Controls.OfType<TabControl>().Single();
                sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(t => t.Text == "Dayanma Yapıları");
                var sayfa = sekmeler.SelectedTab.Controls.OfType<RetainingStructures.RetainingSettingsForm>().Single();
                Yansima.Alan<TextBox>(sayfa, "txtGw").Text = "1.05";
                // The defaults button saves the page as the module's default before Apply sends it
                // to the module.
                Yansima.Alan<Button>(merkez, "_btnVarsayilan").PerformClick();
                Yansima.Alan<Button>(merkez, "_btnUygula").PerformClick();
                // If Apply leaves the centre open, the failure is recorded and the window closed
                // so the test can end.
                if (merkez.Visible) { d.Hatalar.Add("not applied"); merkez.Close(); }
            };
            Yansima.Alan<ToolStripMenuItem>(form, "mnuSettings").PerformClick();
            // Saved as the module's default (the file it reads back when a new wall is set up).
            Assert.Contains(d.Mesajlar, m => m.Contains("Varsayılan olarak kaydedildi") && m.Contains("Dayanma Yapıları"));
            // The JSON file at OrtakVarsayilanAyar.Yol("Dayanma") under the test root must hold
            // the typed GammaWater value.
            Assert.Contains("\"GammaWater\": 1.05", File.ReadAllText(OrtakVarsayilanAyar.Yol("Dayanma")));
            Assert.True(d.Hatalar.Count == 0, string.Join("\n", d.Hatalar.Concat(d.Mesajlar)));
            // The module's live settings are read from the retaining workspace's _data Settings
            // property, and 1.05 must be there too.
            var modul = Yansima.Alan<object>(form, "_retainingWorkspace");
            var veri = Yansima.Alan<object>(modul, "_data");
            var ayar = (RetainingStructures.RetainingModuleSettings)veri.GetType().GetProperty("Settings")!.GetValue(veri)!;
            Assert.Equal(1.05, ayar.GammaWater, 6);
        }
        finally
        {
            // Restored so that later tests use the folder they had before.
            OrtakVarsayilanAyar.Klasor = eskiKlasor;
            Kapat(form);
        }
    }
}
