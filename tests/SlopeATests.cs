using System.IO.Compression;
using System.Reflection;
using GeoShared;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Slope section jobs reached from the main window's Şev tab: the water line's effect on
/// the factor of safety, back analysis with its Word report, and the PLAXIS export.
/// </summary>
[Collection("Genel")]
public sealed class SlopeATests
{
    /// <summary>
    /// Answers the modal windows that open while it lives: a file dialog gets <see cref="Dosya"/>,
    /// a window whose type has a step in <see cref="Adimlar"/> runs it once (a step that throws closes
    /// the window and keeps the error), message boxes get Yes
    /// where they ask, every other modal window is closed. Answers are posted, never run in the tick.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and it keeps ticking while a modal window
        /// runs its own message loop. That is how it can answer windows the code under test opens
        /// with ShowDialog.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// Each window is answered once. The timer keeps ticking while a posted answer waits, so
        /// without this set the same window would be answered again on every tick.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public List<string> Acilanlar { get; } = new();
        public Dictionary<string, Action<Form>> Adimlar { get; } = new();
        public string? Dosya;

        public Diyaloglar(Form ana)
        {
            _z.Tick += (_, _) =>
            {
                // The open forms are copied first, so the loop never walks OpenForms while a
                // window opens or closes.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Windows without a handle cannot take BeginInvoke yet, and hidden ones have
                    // not been shown. Both are picked up by a later tick.
                    if (f == ana || _islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        // This private field holds the message text. If it is absent, the window
                        // title is kept instead.
                        var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Mesajlar.Add(alan?.GetValue(f) as string ?? f.Text);
                        // Mnemonic ampersands are stripped before comparing. A box with no Yes
                        // button is closed instead.
                        var evet = Denetimler(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        // Posting lets this tick return before the button's handlers run. A
                        // handler that opens another modal window then does not run inside the
                        // tick.
                        f.BeginInvoke(new Action(() => { if (evet != null) evet.PerformClick(); else f.Close(); }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        // The dialog window's private owner field gives the FileDialog whose
                        // FileName the caller will read.
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Dosya is read when the dialog is seen, so later changes to it do not
                        // affect this answer.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            // A null Dosya answers Cancel, as a user dismissing the dialog would.
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else if (Adimlar.TryGetValue(f.GetType().Name, out var adim))
                    {
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name);
                        f.BeginInvoke(new Action(() =>
                        {
                            try { adim(f); }
                            catch (Exception e) { Mesajlar.Add(e.Message); f.Close(); }
                        }));
                    }
                    else if (f.Modal)
                    {
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name);
                        f.BeginInvoke(new Action(f.Close));
                    }
                }
            };
            // The timer starts here, so this object must exist before the action that opens
            // windows.
            _z.Start();
        }

        public void Dispose()
        {
            _z.Stop();
            _z.Dispose();
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    private static IEnumerable<ToolStripItem> Ogeler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            if (c is ToolStrip serit)
                foreach (ToolStripItem o in serit.Items)
                    foreach (var alt in AltOgeler(o)) yield return alt;
            foreach (var o in Ogeler(c)) yield return o;
        }
    }

    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    private static MainForm AnaPencere()
    {
        // AppOptions is static. The language is set so that item texts looked up through U.T come
        // from one language, whatever an earlier test left.
        AppOptions.Language = AppLanguage.Turkish;
        // The session is built by hand, with every module flag set to 1 and an hour remaining.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        // Showing the window creates the handles that PerformClick and the timer's BeginInvoke
        // need.
        form.Show();
        return form;
    }

    /// <summary>Selects the Şev tab and gives the section workspace it hosts.</summary>
    private static SlopeWorkspaceControl SevSekmesi(MainForm form)
    {
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, "tabSlope");
        return Al<RenvefenModulControl>(form, "_slopeWorkspace").Kesit;
    }

    private static void Kapat(MainForm form)
    {
        // These flags are cleared before Close, so closing takes no path that depends on unsaved
        // changes or upload.
        typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        form.Close();
        form.Dispose();
    }

    /// <summary>
    /// Items are found by their current text in the chosen language. First throws if none matches.
    /// </summary>
    private static void Cozumle(SlopeWorkspaceControl kesit) =>
        Ogeler(kesit).First(o => o.Text == U.T.Analyze.S).PerformClick();

    private static void Ornek(SlopeWorkspaceControl kesit) =>
        Ogeler(kesit).First(o => o.Text == U.T.SampleModel.S).PerformClick();

    /// <summary>
    /// Critical is dereferenced, so an analysis must have produced a critical surface first.
    /// </summary>
    private static double Gs(SlopeWorkspaceControl kesit) =>
        Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety;

    /// <summary>A dry 10 m high 2:1 slope in one clay region.</summary>
    private static void KuruSev(SlopeWorkspaceControl kesit)
    {
        var s = kesit.Durum;
        // The outline runs from crest (10, 10) to toe (30, 0): 10 m of fall over 20 m of run, a
        // 2:1 slope, on a base at y = −10.
        var pts = new[] { (0.0, -10.0), (0.0, 10.0), (10.0, 10.0), (30.0, 0.0), (45.0, 0.0), (45.0, -10.0) };
        // The modulo joins the last point (45, −10) back to (0, −10), closing the outline so it
        // forms a region.
        s.AddSegments(pts.Select((a, i) => new DrawingSegment(a.Item1, a.Item2, pts[(i + 1) % pts.Length].Item1, pts[(i + 1) % pts.Length].Item2)).ToList());
        s.Materials.Clear();
        s.Materials.Add(new SoilLayer { Number = 1, Name = "Kil", UnitWeight = 19, SaturatedUnitWeight = 20, Cohesion = 10, FrictionAngle = 28 });
        // The first region formed by the closed outline gets material index 0, the clay just
        // added.
        s.AssignRegion(s.Regions[0], RegionKind.Soil, 0);
        kesit.DurumYuklendi();
    }

    [Fact]
    public void WaterLineGivenToTheSectionLowersTheFactorOfSafety()
    {
        var form = AnaPencere();
        using var d = new Diyaloglar(form);
        try
        {
            var kesit = SevSekmesi(form);
            KuruSev(kesit);
            Cozumle(kesit);
            double kuru = Gs(kesit);

            // Four points give three water segments, and the return value counts them. The line
            // sits 2 m under the crest and reaches the surface at the toe.
            Assert.Equal(3, kesit.SuCizgisiniDistanAl(new[] { (0.0, 8.0), (10.0, 8.0), (30.0, 0.0), (45.0, 0.0) }, "Su"));
            Cozumle(kesit);
            double islak = Gs(kesit);

            // The failure text carries both factors and every message caught, so a failure shows
            // what the analysis reported.
            Assert.True(islak < kuru, $"kuru {kuru:0.000}, ıslak {islak:0.000}; {string.Join(" | ", d.Mesajlar)}");
            // A second line takes the place of the first one.
            kesit.SuCizgisiniDistanAl(new[] { (0.0, 2.0), (45.0, -2.0) }, "Su");
            Assert.Single(kesit.Durum.Segments, s => s.Role == SegmentRole.Water);
            // The line from (0, 2) to (45, −2) is 2.0 high at x = 0, which shows the second line
            // is the one in use.
            Assert.Equal(2.0, kesit.Durum.BuildWaterLevel()!.YAt(0.0), 6);
            // A single point forms no line and leaves the water line as it was.
            Assert.Equal(0, kesit.SuCizgisiniDistanAl(new[] { (0.0, 5.0) }, "Su"));
            Assert.Single(kesit.Durum.Segments, s => s.Role == SegmentRole.Water);
        }
        finally
        {
            Kapat(form);
        }
    }

    [Fact]
    public void BackAnalysisWritesTheStrengthThatGivesTheTargetAndItsWordReport()
    {
        using var kok = new GeciciKullaniciKoku();
        // The Word save dialog gets this path through Dosya.
        string yol = Path.Combine(kok.Kok, "geri.docx");
        var form = AnaPencere();
        using var d = new Diyaloglar(form) { Dosya = yol };
        GeriAnalizSonucu? sonuc = null;
        d.Adimlar["GeriAnalizForm"] = f =>
        {
            // Equal start and end values of 25 fix friction at 25°, so only cohesion is searched.
            // Every target is 1.
            foreach (var (ad, deger) in new[] { ("phiBasSayisi", 25m), ("phiSonSayisi", 25m), ("hedef1Sayisi", 1m), ("hedef2Sayisi", 1m), ("hedef3Sayisi", 1m) })
                Al<NumericUpDown>(f, ad).Value = deger;
            Al<Button>(f, "calistirDugmesi").PerformClick();
            // This waits up to 240000 ms (four minutes) for the run flag to clear.
            Yansima.Bekle(() => !Al<bool>(f, "calisiyor"), 240000);
            // The order matters: pick a pair, write it to the section, then report. The report's
            // save dialog is answered by the timer while this step runs.
            Al<Button>(f, "ciftSecDugmesi").PerformClick();
            Al<Button>(f, "uygulaDugmesi").PerformClick();
            Al<Button>(f, "raporDugmesi").PerformClick();
            // Sonuc is read before the window closes.
            sonuc = ((GeriAnalizForm)f).Sonuc;
            f.Close();
        };
        try
        {
            var kesit = SevSekmesi(form);
            Ornek(kesit);

            // The back-analysis window is modal. The step runs inside its loop, so it has finished
            // when this call returns.
            Al<ToolStripButton>(kesit, "bsx").PerformClick();

            Assert.Contains("GeriAnalizForm", d.Acilanlar);
            var nokta = sonuc?.Noktalar.FirstOrDefault(n => n.Ulasildi);
            Assert.True(nokta != null, $"{sonuc?.Noktalar.Count} nokta; {string.Join(" | ", d.Mesajlar)}");
            Assert.Same(sonuc, kesit.Durum.GeriAnaliz);
            Assert.Equal(sonuc!.SeciliC, kesit.Durum.Materials[0].Cohesion, 6);
            Assert.Equal(25.0, kesit.Durum.Materials[0].FrictionAngle, 6);
            Cozumle(kesit);
            // Once the found cohesion is applied, a fresh analysis should give a factor close to
            // the target of 1.
            Assert.InRange(Gs(kesit), 0.9, 1.1);

            Assert.True(File.Exists(yol), string.Join(" | ", d.Mesajlar));
            using var zip = ZipFile.OpenRead(yol);
            // A .docx file is a zip archive, and word/document.xml holds the body.
            using var r = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
            Assert.Contains("<w:body>", r.ReadToEnd());
        }
        finally
        {
            Kapat(form);
        }
    }

    [Fact]
    public void BackAnalysisOfFrictionOverEntryExitSurfacesWritesItAndReopensInThatMode()
    {
        var form = AnaPencere();
        using var d = new Diyaloglar(form);
        GeriAnalizSonucu? sonuc = null;
        bool? yuzeyKipi = null, sabitC = null;
        d.Adimlar["GeriAnalizForm"] = f =>
        {
            // The same step answers both openings. The first runs the analysis; the second only
            // reads which options the window restored.
            if (sonuc != null)
            {
                yuzeyKipi = Al<RadioButton>(f, "yuzeyRadyo").Checked;
                sabitC = Al<RadioButton>(f, "sabitCRadyo").Checked;
                f.Close();
                return;
            }
            Al<RadioButton>(f, "yuzeyRadyo").Checked = true;
            Al<RadioButton>(f, "sabitCRadyo").Checked = true;
            // Cohesion is fixed at 5, so friction is the value solved for.
            foreach (var (ad, deger) in new[] { ("sabitCSayisi", 5m), ("hedef1Sayisi", 1m), ("hedef2Sayisi", 1m), ("hedef3Sayisi", 1m) })
                Al<NumericUpDown>(f, ad).Value = deger;
            Al<Button>(f, "calistirDugmesi").PerformClick();
            Yansima.Bekle(() => !Al<bool>(f, "calisiyor"), 240000);
            Al<Button>(f, "uygulaDugmesi").PerformClick();
            sonuc = ((GeriAnalizForm)f).Sonuc;
            f.Close();
        };
        try
        {
            var kesit = SevSekmesi(form);
            Ornek(kesit);

            Al<ToolStripButton>(kesit, "bsx").PerformClick();

            var nokta = sonuc?.Noktalar.FirstOrDefault(n => n.Ulasildi);
            Assert.True(nokta != null, $"{sonuc?.Noktalar.Count} nokta; {string.Join(" | ", d.Mesajlar)}");
            Assert.Equal(GeriAnalizKipi.GirisCikis, sonuc!.Kip);
            Assert.Equal(5.0, kesit.Durum.Materials[0].Cohesion, 6);
            Assert.Equal(nokta!.Phi, kesit.Durum.Materials[0].FrictionAngle, 6);
            // The verification factor must lie within 5% of the target of 1.
            Assert.InRange(nokta.DogrulamaGk, 0.95, 1.05);

            Al<ToolStripButton>(kesit, "bsx").PerformClick();
            Assert.True(yuzeyKipi == true && sabitC == true, $"{yuzeyKipi} {sabitC}");
        }
        finally
        {
            Kapat(form);
        }
    }

    [Fact]
    public void PlaxisExportStopsWhenTheStiffnessDialogIsCancelled()
    {
        var form = AnaPencere();
        using var d = new Diyaloglar(form);
        try
        {
            var kesit = SevSekmesi(form);
            Ornek(kesit);

            // No step is registered for the stiffness dialog, so the modal fallback closes it. The
            // export window must then never open, and no modulus may be written.
            Al<ToolStripButton>(kesit, "bub").PerformClick();

            Assert.Equal(new[] { "PlaxisStiffnessDialog" }, d.Acilanlar);
            Assert.All(kesit.Durum.Materials, m => Assert.False(m.HasElasticModulus));
        }
        finally
        {
            Kapat(form);
        }
    }

    [Fact]
    public void PlaxisExportAsksForMissingStiffnessAndCopiesTheScriptOfTheSection()
    {
        var form = AnaPencere();
        using var d = new Diyaloglar(form);
        string durum = "", pano = "";
        d.Adimlar["PlaxisStiffnessDialog"] = f =>
        {
            var tablo = Al<DataGridView>(f, "grid");
            foreach (DataGridViewRow satir in tablo.Rows)
            {
                // Every row is filled. Column 2 is asserted later as ElasticModulusMpa = 20.
                satir.Cells[2].Value = "20";
                satir.Cells[3].Value = "0.3";
            }
            Al<Button>(f, "btnGenerate").PerformClick();
        };
        d.Adimlar["PlaxisExportDialog"] = f =>
        {
            Al<Button>(f, "uretDugmesi").PerformClick();
            durum = Al<Label>(f, "hata").Text;
            // The clipboard is read inside the step, before the window closes.
            pano = Clipboard.GetText();
            f.Close();
        };
        try
        {
            var kesit = SevSekmesi(form);
            Ornek(kesit);

            Al<ToolStripButton>(kesit, "bub").PerformClick();

            Assert.Equal(new[] { "PlaxisStiffnessDialog", "PlaxisExportDialog" }, d.Acilanlar);
            Assert.All(kesit.Durum.Materials, m => Assert.Equal(20.0, m.ElasticModulusMpa, 6));
            Assert.True(pano.Contains("soilmat"), durum + " | " + string.Join(" | ", d.Mesajlar));
            Assert.Contains("setmaterial Polygon_", pano);
        }
        finally
        {
            Kapat(form);
        }
    }
}
