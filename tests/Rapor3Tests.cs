/*
 * Tests that drive the main window through reflection on a project with two boreholes. Ac builds
 * the project with Proje, loads it through the private LoadProjectToScreen and optionally opens
 * the Soil tab. Each test then clicks menu items or invokes private handlers. The DiyalogSurucu
 * set up in the constructor answers the modal forms these steps open: message boxes, the save
 * dialog and the report pre-check. It records message texts in _mesajlar and writes whatever path
 * _dosya holds into the save dialog, so a test sets _dosya before the step that saves. Dispose
 * closes the window, restores the culture and rethrows any errors collected in dialog handlers.
 */
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The Soil tab and its reports with two boreholes of three layers and 7–8 SPT rows:
/// the report window's PDF, the stand-alone SPT and rock reports, the calculated flag across a save
/// and the SPT rows of an opened project. Driven from the main window behind the licence gate.
/// </summary>
[Collection("Genel")]
public sealed class Rapor3Tests : IDisposable
{
    /// <summary>
    /// Reflection flags for the private instance members that the tests read, set and invoke.
    /// </summary>
    private const BindingFlags Ozel = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Captured at construction, before the constructor replaces it, so that Dispose can restore
    /// the thread's own culture.
    /// </summary>
    private readonly CultureInfo _eskiKultur = Thread.CurrentThread.CurrentCulture;
    private readonly GeciciKullaniciKoku _kok = new();
    private readonly DiyalogSurucu _surucu = new();
    /// <summary>
    /// Title and text of each message box the driver answered, in order; tests search these for
    /// outcomes, and some use them as failure text.
    /// </summary>
    private readonly List<string> _mesajlar = new();
    /// <summary>
    /// Exceptions caught inside dialog handlers, which run within modal loops; Dispose rethrows
    /// them together so they still fail the test.
    /// </summary>
    private readonly List<Exception> _hatalar = new();
    /// <summary>
    /// Set only by Ac; it stays null in any test that never opens the window, and Dispose then
    /// skips the close.
    /// </summary>
    private MainForm? _pencere;
    /// <summary>The path a save dialog is given.</summary>
    private string? _dosya;

    public Rapor3Tests()
    {
        // Invariant culture keeps culture-sensitive formatting and parsing in the window from
        // depending on the machine's settings; report numbers are compared using the report's own
        // culture or formatter.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Message boxes are answered Yes/OK, except "open the report?", answered No.
        _surucu.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), f =>
        {
            // Reads the text from the private msgbox_text field when the form has one; the
            // null-conditional call leaves only the title when it does not.
            var metin = f.Text + " | " + (f.GetType().GetField("msgbox_text", Ozel)?.GetValue(f) as string);
            _mesajlar.Add(metin);
            if (metin.Contains("açılsın mı")) f.DialogResult = DialogResult.No; else DiyalogSurucu.Evet(f);
        });
        // Mono's save dialog: the file name is set and the dialog confirmed.
        _surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog), f =>
        {
            // The dialog form's owner field holds the FileDialog whose FileName the saving code
            // reads once the dialog returns OK.
            var diyalog = (FileDialog)f.GetType().GetField("owner", Ozel)!.GetValue(f)!;
            // Reads _dosya when the dialog opens, not when the handler is registered, so the
            // current test's path is used.
            diyalog.FileName = _dosya;
            typeof(FileDialog).GetField("disable_form_closed_event", Ozel)!.SetValue(diyalog, true);
            f.DialogResult = DialogResult.OK;
        });
        // The report pre-check lists warnings; the user goes on.
        _surucu.Ekle<Form>(f => f.Text.EndsWith("rapor ön kontrolü"), f =>
            DiyalogSurucu.Tumu(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.Yes).PerformClick());
    }

    public void Dispose()
    {
        // When no test called Ac, there is no window to close and only the driver and the
        // temporary root are released.
        if (_pencere != null)
        {
            // _dirty is cleared and _loading set before Close, so the window does not treat the
            // project as changed while it shuts down.
            _pencere.GetType().GetField("_dirty", Ozel)!.SetValue(_pencere, false);
            _pencere.GetType().GetField("_loading", Ozel)!.SetValue(_pencere, true);
            _pencere.Close();
            _pencere.Dispose();
        }
        // The driver is disposed after the window, so it can still answer any dialog raised while
        // the window closes.
        _surucu.Dispose();
        _kok.Dispose();
        Thread.CurrentThread.CurrentCulture = _eskiKultur;
        // Thrown only after all cleanup, so errors from handlers fail the test without leaving the
        // window, the temporary root or the culture behind.
        if (_hatalar.Count > 0) throw new AggregateException(_hatalar);
    }

    /// <summary>Raft 10 × 20 m at 2 m, water at 1 m; SK-1 with 8 SPT rows, SK-2 with 7; the deepest layer rock if asked.</summary>
    private static ProjectData Proje(bool kaya = false)
    {
        // Boreholes gets a fresh list, so the project holds only the two boreholes built below.
        var p = new ProjectData { Boreholes = new() };
        p.Site.ProjectName = "Rapor Parseli";
        p.Building.FoundationType = "Radye";
        p.Building.ShortSide = 10m; p.Building.LongSide = 20m;
        p.Building.FoundationDepth = 2m; p.Building.FoundationThickness = 0.8m;
        p.Building.BuildingWeight = 2000m;
        p.Soil.GroundWaterLevel = 1.0m; p.Soil.FoundationDepth = 2m; p.Soil.Sds = 1.0m; p.Soil.Mw = 7.5m;
        // Each tuple gives a borehole name and its SPT row count: 8 for SK-1 and 7 for SK-2.
        foreach (var (ad, sayi) in new[] { ("SK-1", 8), ("SK-2", 7) })
        {
            var b = new BoreholeData { Name = ad, SectionDistance = ad == "SK-1" ? 0m : 20m };
            b.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 4m, SoilCode = "SM", Description = "Siltli kum", FrictionAngle = 30m, ElasticModulus = 20m, FineContent = 15m });
            b.Layers.Add(new SoilLayer { TopElevation = 4m, BottomElevation = 9m, SoilCode = "SP", Description = "Kum", FrictionAngle = 33m, ElasticModulus = 30m, FineContent = 5m });
            // Only Description depends on kaya; every numeric field of the deepest layer stays the
            // same in both variants.
            b.Layers.Add(new SoilLayer
            {
                TopElevation = 9m, BottomElevation = 15m, SoilCode = "CL", Description = kaya ? "Kireçtaşı kaya" : "Kil", NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m,
                UndrainedStrength = 60m, ElasticModulus = 10m, FineContent = 80m, VolumetricCompressibility = 0.02m,
                LiquidLimit = "45", PlasticLimit = "22", PlasticityIndex = "23",
            });
            // Elevation is 1.5·i, so SK-1 runs from 1.5 to 12 m and SK-2 from 1.5 to 10.5 m. Blow
            // counts rise by one per row; row 1 gives 4, 5 and 6.
            for (int i = 1; i <= sayi; i++)
                b.SptRecords.Add(new SptRecord { Elevation = 1.5m * i, N0_15 = 3 + i, N15_30 = 4 + i, N30_45 = 5 + i });
            p.Boreholes.Add(b);
        }
        return p;
    }

    /// <summary>The main window with the project put on screen as File ▸ Open does.</summary>
    private void Ac(bool zeminSekmesi = true, bool kaya = false)
    {
        // A session with an hour left and the Geo module set to 1 is what the MainForm constructor
        // takes.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        _pencere = new MainForm(lisans);
        // Shown before loading, so the project goes into a window whose form already exists on
        // screen.
        _pencere.Show();
        Cagir(_pencere, "LoadProjectToScreen", Proje(kaya), null);
        // When zeminSekmesi is false, the Soil tab stays unselected, so a test can check what
        // happens when the tab is first shown after loading.
        if (zeminSekmesi) A<TabControl>("tabMain").SelectedTab = A<TabPage>("tabSoil");
        // Lets pending tab-change and layout messages run before the test reads any control.
        Application.DoEvents();
    }

    /// <summary>
    /// Reads a private field of the main window by name through Yansima.
    /// </summary>
    private T A<T>(string ad) => Yansima.Alan<T>(_pencere!, ad);
    /// <summary>
    /// Reads the window's project field on each use, so it always reflects the project object the
    /// window currently holds.
    /// </summary>
    private ProjectData P => A<ProjectData>("_project");
    /// <summary>
    /// A misspelled or missing method name surfaces as a null dereference on GetMethod's result.
    /// </summary>
    private static object? Cagir(object nesne, string ad, params object?[] args) => nesne.GetType().GetMethod(ad, Ozel)!.Invoke(nesne, args);

    /// <summary>
    /// Raises the button's protected OnClick directly, so the handler runs even for a button on a
    /// tab that is not shown. PerformClick acts only on a selectable button.
    /// </summary>
    private static void Bas(Control form, string dugme) =>
        typeof(Button).GetMethod("OnClick", Ozel)!.Invoke(Yansima.Alan<Button>(form, dugme), new object[] { EventArgs.Empty });

    /// <summary>
    /// Returns the raw XML of the main document part, so asserts match stored text, leftover |…
    /// tokens and markup such as w:sectPr.
    /// </summary>
    private static string BelgeMetni(string docx)
    {
        using var zip = ZipFile.OpenRead(docx);
        using var s = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
        return s.ReadToEnd();
    }

    [Fact]
    public void ReportWindowBuildsThePdfBesideTheDocxForItsPdfButton()
    {
        Ac();
        // The constructor's save-dialog handler will hand this path to the report window's save
        // dialog.
        _dosya = Path.Combine(_kok.Kok, "rapor.docx");
        string? pdf = null;
        bool dugme = false;
        // Registered only in this test, so the report setup window is driven only here: it builds
        // the report, records the PDF path and the preview button state, then closes.
        _surucu.Ekle<ReportSetupForm>(_ => true, f =>
        {
            try
            {
                Bas(f, "btnBuildReport");
                pdf = Yansima.Alan<string>(f, "_lastPdfPath");
                var b = Yansima.Alan<Button>(f, "btnPreviewPdf");
                dugme = b.Visible && b.Enabled;
            }
            catch (Exception ex) { _hatalar.Add(ex); }
            finally { f.Close(); }
        });
        // Blocks until the handler above closes the report window, so everything after this line
        // sees finished files and recorded values.
        A<ToolStripMenuItem>("mnuReportGeotechnical").PerformClick();

        // Uses the collected messages as failure text, showing what the window reported when no
        // file was written.
        Assert.True(File.Exists(_dosya), string.Join("\n", _mesajlar));
        Assert.Equal(Path.ChangeExtension(_dosya, ".pdf"), pdf);
        // The first four bytes must be the PDF header, not just any file at the expected path.
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf!), 0, 4));
        Assert.True(dugme);
        // The SPT module has not run: its sections are dropped, up to the page settings at the end.
        var metin = BelgeMetni(_dosya);
        Assert.DoesNotContain("SPT Değerine Göre Taşıma Gücü", metin);
        Assert.Contains("<w:sectPr", metin);
    }

    [Fact]
    public void SptSectionReportFindsItsHeadingsInTheShippedTemplate()
    {
        Ac();
        // Opens the engineering modules window, which the main window keeps in
        // _engineeringModulesForm, so its private calculate handler can be invoked.
        A<ToolStripMenuItem>("mnuModuleSpt").PerformClick();
        var modul = A<EngineeringModulesForm>("_engineeringModulesForm");
        Cagir(modul, "btnSptCalculate_Click", null, EventArgs.Empty);
        var sonuc = P.Boreholes[0].AnalysisResult;
        // Both SPT results must be positive, confirming that SK-1 was calculated before the
        // stand-alone report is built.
        Assert.True(sonuc.SptBearingQaTm2 > 0m && sonuc.SptSettlementCm > 0m);
        modul.Hide();

        _dosya = Path.Combine(_kok.Kok, "spt.docx");
        // This stand-alone report needs no extra handler: the save dialog and message boxes are
        // answered by the constructor's handlers.
        A<ToolStripMenuItem>("mnuReportBagimsizSpt").PerformClick();
        // A message about missing section headings would mean the template lacked the headings
        // this report looks for.
        Assert.DoesNotContain(_mesajlar, m => m.Contains("bölüm başlıkları bulunamadı"));
        Assert.Contains(_mesajlar, m => m.Contains("(2 bölüm)"));
        var metin = BelgeMetni(_dosya);
        Assert.Contains("SPT Değerine Göre Taşıma Gücü", metin);
        Assert.Contains("SPT ile Ani Oturma", metin);
        // Formatted with "0.##" and the report culture, so the number matches the way it is
        // printed in the document.
        Assert.Contains(sonuc.SptSettlementCm.ToString("0.##", QuadeLin.Ortak.OrtakDil.Kultur), metin);
        Assert.DoesNotContain("|spt", metin);
        // The pressuremeter report's two headings are in the same template.
        var kabuk = BolumRaporuMotoru.KabukKur(GeoGurur.SablonYolu("AAGeoteknikPro.docx"), Path.Combine(_kok.Kok, "pmt.docx"), "PMT", BolumRaporuMotoru.Presiyometre.Bolumler);
        Assert.Empty(kabuk.Bulunamayan);
    }

    [Fact]
    public void RockSectionReportFindsItsHeadingsInTheShippedTemplate()
    {
        Ac(kaya: true);
        A<ToolStripMenuItem>("mnuRockHoekBrown").PerformClick();
        var modul = A<EngineeringModulesForm>("_engineeringModulesForm");
        Cagir(modul, "btnHoekCalculate_Click", null, EventArgs.Empty);
        // Read right after the Hoek-Brown calculation, before the uniaxial calculation runs on the
        // same module window.
        decimal hoek = P.RockBearing.DesignResistance;
        A<ToolStripMenuItem>("mnuRockUcs").PerformClick();
        // Sets the private UCS entry to 300 before the simple rock calculation; the assert then
        // checks that 300 was stored as UcsKgCm2.
        Yansima.Alan<NumericEntry>(modul, "nudUcs").Value = 300m;
        Cagir(modul, "btnRockSimpleCalculate_Click", null, EventArgs.Empty);
        Assert.True(hoek > 0m && P.RockBearing.UcsKgCm2 == 300m);
        modul.Hide();

        _dosya = Path.Combine(_kok.Kok, "kaya.docx");
        A<ToolStripMenuItem>("mnuReportBagimsizKayac").PerformClick();
        Assert.DoesNotContain(_mesajlar, m => m.Contains("bölüm başlıkları bulunamadı"));
        Assert.Contains(_mesajlar, m => m.Contains("(2 bölüm)"));
        var metin = BelgeMetni(_dosya);
        Assert.Contains("Hoek-Brown", metin);
        Assert.Contains("Tek Eksenli", metin);
        // FormatReportDecimal gives the same number format the report writes.
        Assert.Contains(MainForm.FormatReportDecimal(hoek), metin);
        Assert.DoesNotContain("|hB", metin);
        Assert.DoesNotContain("|T_kA", metin);
        // The point-load and Eurocode 7 headings are in the same template.
        var kabuk = BolumRaporuMotoru.KabukKur(GeoGurur.SablonYolu("AAGeoteknikPro.docx"), Path.Combine(_kok.Kok, "k.docx"), "Kaya", BolumRaporuMotoru.Kayac.Bolumler);
        Assert.Empty(kabuk.Bulunamayan);
    }

    [Fact]
    public void SavingAfterUpdatingAllBoreholesKeepsThemCalculatedUntilAnSptRowChanges()
    {
        Ac();
        // Bas is used because these buttons sit on the Soil tab; this calculates every borehole,
        // then saves the soil changes.
        Bas(_pencere!, "btnCalculateAllBoreholes");
        Bas(_pencere!, "btnSaveSoilChanges");
        // The borehole name is the failure message, identifying which borehole lost its calculated
        // flag.
        Assert.All(P.Boreholes, b => Assert.True(b.AnalysisResult.Calculated, b.Name));

        // A changed blow count does make the selected borehole's results stale.
        var g = A<DataGridView>("dgvSptRaw");
        // Looks up the column's index from the column field instead of assuming a position in the
        // grid.
        int sutun = A<DataGridViewColumn>("colSpt30_45").Index;
        g.Rows[0].Cells[sutun].Value = 30;
        // Setting a cell in code does not end an edit, so the end-edit handler is invoked directly
        // for column sutun, row 0.
        Cagir(_pencere!, "dgvSptRaw_CellEndEdit", g, new DataGridViewCellEventArgs(sutun, 0));
        Assert.False(A<BoreholeData>("_currentBorehole").AnalysisResult.Calculated);
        // The second borehole keeps its flag, so the edit affects only the borehole on screen,
        // which here is not the second one.
        Assert.True(P.Boreholes[1].AnalysisResult.Calculated);
    }

    [Fact]
    public void OpeningAProjectBeforeTheSoilTabIsShownKeepsEverySptRow()
    {
        // The Soil tab is left unshown, so dgvSptRaw may not yet exist as a window when the
        // project is loaded.
        Ac(zeminSekmesi: false);
        A<TabControl>("tabMain").SelectedTab = A<TabPage>("tabSoil");
        Application.DoEvents();
        // Confirms the tab switch did create the grid, which is the moment the SPT rows could have
        // been affected.
        Assert.True(A<DataGridView>("dgvSptRaw").IsHandleCreated);
        Assert.Equal(8, P.Boreholes[0].SptRecords.Count);
        // All 8 SK-1 rows survive; the deepest is 1.5·8 = 12 m.
        Assert.Equal(12m, P.Boreholes[0].SptRecords.Max(r => r.Elevation));
    }
}
