/*
 * Drives the İksa workspace through a live main window. AnaPencere opens it under a licence
 * session, IksaSekmesi selects the shoring tab and waits for the workspace, and KesitGir types a
 * section into its model. SizmaIcinAnalizKos then runs the analysis while a GirdiDenetimiYaniti
 * timer answers the modal input check, and results are read from the workspace's private stores by
 * reflection. The helpers are stacked as using declarations, which dispose in reverse order, so
 * the window closes before the answerer, MesajKapatici and GeciciKullaniciKoku. The report tests
 * build from a ProjectModel with no window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using BrireVio.Models;
using GeoShared;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Reporting;
using Iksa.Ui;
using Iksa.Ui.Controls;
using Iksa.Ui.DesignerPilot;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Jobs of the excavation support workspace as the main window joins it: the İksa tab
/// behind the licence gate, the staged analysis and what follows it, the project file, the settings page.
/// </summary>
[Collection("Genel")]
public class IksaUiTests
{
    /// <summary>
    /// The session carries Iksa = 1 so the licence gate admits the İksa tab. The window is shown
    /// before it is returned, and the caller owns closing and disposing it.
    /// </summary>
    private static MainForm AnaPencere()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Iksa = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    /// <summary>
    /// Selecting the tabShoring page is what the test relies on to bring up the workspace. The
    /// private _shoringWorkspace field is polled until it is non-null, with 10000 as Bekle's limit,
    /// and read again only after that. Single throws if the tab control or page is missing or
    /// duplicated.
    /// </summary>
    private static IksaWorkspaceControl IksaSekmesi(MainForm form)
    {
        var sekmeler = (TabControl)form.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == "tabShoring");
        Assert.True(Yansima.Bekle(() => Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace") != null, 10000));
        return Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace");
    }

    /// <summary>An 8 m bored pile excavation, 16 m wall, one anchor at 3 m, as typed into the pages.</summary>
    private static ShoringSection KesitGir(IksaWorkspaceControl alan)
    {
        // Edits the active section model in place rather than through controls. RebuildStages must
        // run after the heights and the anchor change, so the stages match the 8 m depth and the 3
        // m anchor. Only then is the private OnSectionStripChanged handler invoked, so the
        // workspace takes up the edited section as after an edit in its strip.
        var kesit = alan.Proje.ActiveSection;
        kesit.WallType = WallType.BoredPile;
        kesit.Excavation.Height = 8.0;
        kesit.Wall.Height = 16.0;
        kesit.Anchors.Add(AnchorModel.CreateDefault(1, 3.0));
        kesit.RebuildStages(alan.Proje.AnalysisOptions);
        typeof(IksaWorkspaceControl).GetMethod("OnSectionStripChanged", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(alan, null);
        return kesit;
    }

    /// <summary>
    /// Answers the input check dialog the analysis opens (a WinForms timer, so it runs inside the
    /// modal loop): confirms when it may, else cancels, and keeps whether confirm was allowed. As a
    /// guard against a hanging test, any modal window still open after a minute is closed.
    /// </summary>
    private sealed class GirdiDenetimiYaniti : IDisposable
    {
        /// <summary>
        /// Ticks every 100 ms and keeps ticking after a dialog is answered, so every input check
        /// opened during a test gets an answer.
        /// </summary>
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        /// <summary>
        /// Started at construction, so the one-minute guard counts from when the helper is created,
        /// not from when a dialog opens.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _sure = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// Holds one entry per answered dialog, in order, so a test can assert both how many checks
        /// opened and whether each allowed confirming.
        /// </summary>
        public List<bool> OnayVerilebildi { get; } = new();

        public GirdiDenetimiYaniti()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                // ToList copies the open forms first, because clicking closes the dialog and
                // changes Application.OpenForms during the loop.
                foreach (var d in Application.OpenForms.OfType<InputCheckDialog>().ToList())
                {
                    var onay = Yansima.Alan<Button>(d, "_confirmButton");
                    OnayVerilebildi.Add(onay.Enabled);
                    (onay.Enabled ? onay : Yansima.Alan<Button>(d, "_cancelButton")).PerformClick();
                }
                // Past 60000 ms every tick closes all modal forms, not only input checks, so a
                // dialog nothing answers ends its modal loop and the test can fail instead of
                // hanging.
                if (_sure.ElapsedMilliseconds > 60000)
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close();
            };
            _zamanlayici.Start();
        }

        /// <summary>
        /// Stopping the timer here keeps it from ticking into the dialogs of the next test.
        /// </summary>
        public void Dispose() { _zamanlayici.Stop(); _zamanlayici.Dispose(); }
    }

    /// <summary>
    /// Depth-first search that checks the root before its children and returns the first match in
    /// control order. With no match it returns null despite the non-null annotation.
    /// </summary>
    private static T Bul<T>(Control kok) where T : Control =>
        kok is T t ? t : kok.Controls.Cast<Control>().Select(Bul<T>).FirstOrDefault(c => c != null)!;

    /// <summary>Brings the page that holds the control to the front, as a user would before clicking in it.</summary>
    private static T Goster<T>(T c) where T : Control
    {
        // Walks up from the control and selects every enclosing tab page, so nested tab controls
        // all show the path. DoEvents then lets the selection changes be processed before the
        // caller clicks.
        for (Control? p = c; p != null; p = p.Parent)
            if (p is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
        return c;
    }

    private static T Store<T>(IksaWorkspaceControl alan, string ad) => Yansima.Alan<T>(alan, ad);

    [Fact]
    public void IksaTabBuildsTheWorkspaceAndTheStagedAnalysisGivesSupportForces()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        // The workspace must sit directly in the tab page's own controls.
        Assert.Contains(alan, ((TabPage)alan.Parent).Controls.Cast<Control>());
        var kesit = KesitGir(alan);

        // The section from KesitGir is consistent, so yanit confirms the input check and the
        // analysis runs to the end.
        alan.SizmaIcinAnalizKos();

        Assert.True(alan.SizmaIcinAnalizGuncel(kesit));
        var sonuc = Store<StampedResultStore<SectionAnalysisOutcome>>(alan, "_analysisStore").Get(kesit)!.Result!;
        var son = sonuc.Stages.Last().Analysis.WallSpringSolution;
        // Exactly one anchor support is expected in the last stage: the one KesitGir adds at 3.0
        // m, compared to two decimals. A nonzero horizontal load and a positive peak moment show
        // the spring solution carried load.
        var ankraj = Assert.Single(son.Supports, s => s.Kind == WallSpringSupportKind.Anchor);
        Assert.Equal(3.0, ankraj.Depth, 2);
        Assert.True(Math.Abs(ankraj.TotalHorizontalLoad) > 0);
        Assert.True(son.MaximumMoment > 0);
        form.Close();
    }

    [Fact]
    public void AnalysisRunsOverallStabilityThroughTheSlopeEngineAndDesignsTheBars()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var kesit = KesitGir(alan);
        // Zero bars before the run and a positive count after it show that the analysis designs
        // the pile bars and writes the count back into the section model.
        kesit.Reinforcement.PileBarCount = 0;

        alan.SizmaIcinAnalizKos();

        var stabilite = Store<StampedResultStore<Renvefen.Core.Integration.ShoringStabilityResult>>(alan, "_stabilityStore").Get(kesit);
        Assert.NotNull(stabilite);
        Assert.True(kesit.Reinforcement.PileBarCount > 0);
        form.Close();
    }

    [Fact]
    public void AnInconsistentInputIsReportedAndStopsTheAnalysis()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var kesit = KesitGir(alan);
        // A second anchor at 10 m lies below the 8 m excavation. The test expects the single input
        // check to open with confirm disabled, so yanit records false and cancels, and no analysis
        // result is stored for the section.
        kesit.Anchors.Add(AnchorModel.CreateDefault(2, 10.0));

        alan.SizmaIcinAnalizKos();

        Assert.Equal(new[] { false }, yanit.OnayVerilebildi);
        Assert.False(alan.SizmaIcinAnalizVar(kesit));
        form.Close();
    }

    [Fact]
    public void ProjectFileKeepsTheShoringSectionAndReloadsItInANewMainWindow()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var koruma = new GirdiDenetimiYaniti();
        string yol = Path.Combine(kok.Kok, "proje.geos");
        using (var form = AnaPencere())
        {
            // SaveProject is private and takes the target path. The first window is closed and
            // disposed by the using block before the file is read.
            KesitGir(IksaSekmesi(form));
            typeof(MainForm).GetMethod("SaveProject", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object[] { yol });
            form.Close();
        }

        // The file is read with the same GeosKayit.JsonAyarlari and loaded into a fresh window, so
        // the asserted values can only come from the file.
        var veri = JsonSerializer.Deserialize<ProjectData>(File.ReadAllText(yol), GeosKayit.JsonAyarlari)!;
        using var ikinci = AnaPencere();
        typeof(MainForm).GetMethod("LoadProjectToScreen", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(ikinci, new object[] { veri, yol });
        // The tab is selected after loading, so the workspace built then must hold the loaded
        // section.
        var kesit = IksaSekmesi(ikinci).Proje.ActiveSection;

        Assert.Equal(8.0, kesit.Excavation.Height);
        Assert.Equal(16.0, kesit.Wall.Height);
        Assert.Equal(3.0, Assert.Single(kesit.Anchors).Depth);
        ikinci.Close();
    }

    [Fact]
    public void SettingsPageSavesTheDefaultsAndAppliesThemToTheProject()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var koruma = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        // AyarSayfasiOlustur returns the page and a callback. The callback is called after the
        // save click, which applies the stored defaults to the open project. The page is not
        // placed in the form, so the test disposes it.
        var (sayfa, sonra) = alan.AyarSayfasiOlustur();
        using var _ = sayfa;
        sayfa.Show();
        var ou = Yansima.Alan<CheckBox>(sayfa, "chkOuSurchargeDefault");
        // The checkbox is flipped from whatever it loaded with, so the assertions cannot pass on
        // the default value.
        bool yeni = !ou.Checked;
        ou.Checked = yeni;

        Yansima.Alan<Button>(sayfa, "btnKaydet").PerformClick();
        sonra();

        // Saving one option must leave the language at Türkçe. The new default must both persist
        // in GlobalSettings and reach the project's analysis options.
        Assert.Equal(ProgramDili.Turkce, GlobalSettings.Load().Dil);
        Assert.Equal(yeni, GlobalSettings.Load().UseOuSurchargeMethodDefault);
        Assert.Equal(yeni, alan.Proje.AnalysisOptions.UseOuSurchargeMethod);
        form.Close();
    }

    [Fact]
    public void SettingsPageKeepsTheStoredCappingBeamBarDiameters()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var koruma = new GirdiDenetimiYaniti();
        // The diameters are stored before the window opens so the page loads them. Saving without
        // touching them must keep exactly {20, 25}.
        var kayitli = GlobalSettings.Load();
        kayitli.CappingLongitudinalDiametersMm = new List<int> { 20, 25 };
        kayitli.Save();
        using var form = AnaPencere();
        var (sayfa, sonra) = IksaSekmesi(form).AyarSayfasiOlustur();
        using var _ = sayfa;
        sayfa.Show();

        Yansima.Alan<Button>(sayfa, "btnKaydet").PerformClick();
        sonra();

        Assert.Equal(new List<int> { 20, 25 }, GlobalSettings.Load().CappingLongitudinalDiametersMm);
        form.Close();
    }

    [Fact]
    public void SectionPreviewPaintsInANarrowPane()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var onizleme = Bul<SectionPreviewControl>(IksaSekmesi(form));
        // Undocking and fixing the size at 420 × 480 gives the preview a narrow pane of its own.
        // The test has no assertion and passes if DrawToBitmap paints without throwing.
        onizleme.Dock = DockStyle.None;
        onizleme.Size = new System.Drawing.Size(420, 480);
        using var resim = new System.Drawing.Bitmap(420, 480);

        onizleme.DrawToBitmap(resim, new System.Drawing.Rectangle(0, 0, 420, 480));
        form.Close();
    }

    [Fact]
    public void ChecksPageListsTheChecksOfTheAnalysedSection()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        KesitGir(alan);
        alan.SizmaIcinAnalizKos();
        var kontroller = Bul<ChecksSectionControl>(alan);

        // Runs after the analysis, so the checks have a result to list. The private grid must end
        // with at least one row.
        kontroller.RunAllChecks();

        Assert.NotEmpty(Yansima.Alan<DataGridView>(kontroller, "_grid").Rows.Cast<DataGridViewRow>());
        form.Close();
    }

    [Fact]
    public void PlaxisTextIsCopiedFromTheOutputsPage()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var koruma = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        KesitGir(alan);
        var ciktilar = Goster(Bul<OutputsSectionControl>(alan));
        string? pano = null;
        // Answers each IcmForm: it clicks every button that has no DialogResult, captures the
        // clipboard text and closes the form. Buttons that carry a DialogResult are left alone.
        using var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
        zamanlayici.Tick += (_, _) =>
        {
            foreach (var icm in Application.OpenForms.OfType<IcmForm>().ToList())
            {
                foreach (var b in Tumu(icm).OfType<Button>().Where(b => b.DialogResult == DialogResult.None)) b.PerformClick();
                pano = Clipboard.GetText();
                icm.Close();
            }
        };
        zamanlayici.Start();

        Yansima.Alan<Button>(ciktilar, "_btnDxf").PerformClick();

        // The wall bottom Y from the export dimensions is formatted with the invariant culture to
        // at most four decimals and must appear in the copied text. A null clipboard becomes an
        // empty string, so the check fails rather than throws.
        var olcu = Iksa.Core.Services.ConcreteDesign.PlaxisGeometryExport.ComputeModelDimensions(alan.Proje, alan.Proje.ActiveSection);
        Assert.Contains(olcu.WallBottomYM.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture), pano ?? "");
        form.Close();
    }

    /// <summary>
    /// Yields every descendant in pre-order, excluding the root itself.
    /// </summary>
    private static IEnumerable<Control> Tumu(Control kok) =>
        kok.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Tumu(c)));

    [Fact]
    public void DxfButtonStopsAtItsFileFilterText()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var koruma = new GirdiDenetimiYaniti();
        using var form = AnaPencere();
        var ciktilar = Goster(Bul<OutputsSectionControl>(IksaSekmesi(form)));

        // OutputsSectionControl.cs:211 — the filter text OrtakDil.Metin("rapor.dxfFilter") has no "|" pairs.
        var hata = Assert.ThrowsAny<ArgumentException>(() => Yansima.Alan<Button>(ciktilar, "_btnRapor").PerformClick());
        Assert.Contains("set_Filter", hata.StackTrace);
        form.Close();
    }

    [Fact]
    public void WordReportOfABoredPileSectionStopsAtAHiddenText()
    {
        using var kok = new GeciciKullaniciKoku();
        var proje = ProjectModel.CreateDefault(WallType.BoredPile);
        proje.ActiveSection.Excavation.Height = 6.0;
        proje.ActiveSection.Wall.Height = 12.0;
        proje.ActiveSection.RebuildStages(proje.AnalysisOptions);
        var sonuclar = MultiSectionAnalysis.RunAll(proje);

        // ReportBuilder.PileCaseRows.cs:85 — string.Replace with the empty hidden text aya.bcb.ab().
        var hata = Assert.ThrowsAny<ArgumentException>(() => new ReportBuilder(proje, sonuclar).Build());
        Assert.Contains("String.Replace", hata.StackTrace);
    }

    [Fact]
    public void WordReportOfADiaphragmSectionIsADocx()
    {
        using var kok = new GeciciKullaniciKoku();
        var proje = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        proje.ActiveSection.Excavation.Height = 6.0;
        proje.ActiveSection.Wall.Height = 12.0;
        proje.ActiveSection.RebuildStages(proje.AnalysisOptions);
        // A diaphragm wall with a 6 m excavation and a 12 m wall, stages rebuilt, feeds the
        // multi-section analysis results into the report content.
        var icerik = new ReportBuilder(proje, MultiSectionAnalysis.RunAll(proje)).Build();
        string yol = Path.Combine(kok.Kok, "rapor.docx");

        // The written file must open as a zip holding word/document.xml, as a docx does, and the
        // content must include at least one table.
        ReportDocumentWriter.Write(yol, icerik);

        Assert.True(icerik.TableCount > 0);
        using var zip = System.IO.Compression.ZipFile.OpenRead(yol);
        Assert.NotNull(zip.GetEntry("word/document.xml"));
    }

    [Fact]
    public void StageStepsProfileTableOfADiaphragmSectionIsAtQuarterPointsOfTheExcavation()
    {
        using var kok = new GeciciKullaniciKoku();
        var proje = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        proje.ActiveSection.Excavation.Height = 6.0;
        proje.ActiveSection.Wall.Height = 12.0;
        proje.ActiveSection.RebuildStages(proje.AnalysisOptions);
        // With Excavation.Height 6.0, the expected first column is 6.0 × 0.25, 0.5, 0.75 and 1,
        // printed with two decimals as 1.50, 3.00, 4.50, 6.00, in a table of four rows of four
        // cells.
        var icerik = new ReportBuilder(proje, MultiSectionAnalysis.RunAll(proje)).Build();

        // The profile rows sit at a quarter, half, three quarters and the full excavation height.
        Assert.Contains(icerik.Blocks, b => b.Kind == BlockKind.Table && b.Rows.Count == 4 && b.Rows.All(r => r.Count == 4)
            && b.Rows.Select(r => r[0]).SequenceEqual(new[] { "1.50", "3.00", "4.50", "6.00" }));
    }
}
