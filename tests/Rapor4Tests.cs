using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The full geotechnical report of a raft on two boreholes with pressuremeter rows and
/// no rock calculation, built from the main window's report menu behind the licence gate.
/// </summary>
[Collection("Genel")]
public sealed class Rapor4Tests : IDisposable
{
    private const BindingFlags Ozel = BindingFlags.NonPublic | BindingFlags.Instance;
    private readonly CultureInfo _eskiKultur = Thread.CurrentThread.CurrentCulture;
    private readonly GeciciKullaniciKoku _kok = new();
    private readonly DiyalogSurucu _surucu = new();
    private readonly List<string> _mesajlar = new();
    private readonly List<Exception> _hatalar = new();
    private MainForm? _pencere;

    public Rapor4Tests()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Message boxes are answered Yes/OK, except "open the report?", answered No.
        _surucu.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), f =>
        {
            var metin = f.Text + " | " + (f.GetType().GetField("msgbox_text", Ozel)?.GetValue(f) as string);
            _mesajlar.Add(metin);
            if (metin.Contains("açılsın mı")) f.DialogResult = DialogResult.No; else DiyalogSurucu.Evet(f);
        });
        // Mono's save dialog: the file name is set and the dialog confirmed.
        _surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog), f =>
        {
            var diyalog = (FileDialog)f.GetType().GetField("owner", Ozel)!.GetValue(f)!;
            diyalog.FileName = Path.Combine(_kok.Kok, "rapor.docx");
            typeof(FileDialog).GetField("disable_form_closed_event", Ozel)!.SetValue(diyalog, true);
            f.DialogResult = DialogResult.OK;
        });
        // The report pre-check lists warnings; the user goes on.
        _surucu.Ekle<Form>(f => f.Text.EndsWith("rapor ön kontrolü"), f =>
            DiyalogSurucu.Tumu(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.Yes).PerformClick());
    }

    public void Dispose()
    {
        if (_pencere != null)
        {
            _pencere.GetType().GetField("_dirty", Ozel)!.SetValue(_pencere, false);
            _pencere.GetType().GetField("_loading", Ozel)!.SetValue(_pencere, true);
            _pencere.Close();
            _pencere.Dispose();
        }
        _surucu.Dispose();
        _kok.Dispose();
        Thread.CurrentThread.CurrentCulture = _eskiKultur;
        if (_hatalar.Count > 0) throw new AggregateException(_hatalar);
    }

    /// <summary>Raft 12 × 24 m at 2,5 m; SK-1 SM/CL/SP with 8 SPT rows, SK-2 ML/CH/GW with 7; a pressuremeter profile on SK-1.</summary>
    private static ProjectData Proje()
    {
        var p = new ProjectData { Boreholes = new() };
        p.Site.ProjectName = "Rapor Parseli";
        p.Building.FoundationType = "Radye";
        p.Building.ShortSide = 12m; p.Building.LongSide = 24m;
        p.Building.FoundationDepth = 2.5m; p.Building.FoundationThickness = 0.8m;
        p.Building.BuildingWeight = 3000m;
        p.Soil.GroundWaterLevel = 1.5m; p.Soil.FoundationDepth = 2.5m; p.Soil.Sds = 1.0m; p.Soil.Mw = 7.5m;
        foreach (var (ad, sayi, kodlar) in new[] { ("SK-1", 8, new[] { "SM", "CL", "SP" }), ("SK-2", 7, new[] { "ML", "CH", "GW" }) })
        {
            var b = new BoreholeData { Name = ad, SectionDistance = ad == "SK-1" ? 0m : 20m };
            for (int i = 0; i < 3; i++)
                b.Layers.Add(new SoilLayer { TopElevation = 5m * i, BottomElevation = 5m * (i + 1), SoilCode = kodlar[i], Description = kodlar[i], FrictionAngle = 30m, UndrainedStrength = 50m, ElasticModulus = 20m, FineContent = 30m });
            for (int i = 1; i <= sayi; i++)
                b.SptRecords.Add(new SptRecord { Elevation = 1.5m * i, N0_15 = 3 + i, N15_30 = 4 + i, N30_45 = 5 + i });
            p.Boreholes.Add(b);
        }
        var profil = new PressuremeterProfile { Name = "PT-1", BoreholeName = "SK-1" };
        foreach (var (z, em, pln) in new[] { (1.5m, 40m, 4m), (3m, 60m, 5m), (4.5m, 80m, 6m), (6m, 90m, 7m), (9m, 100m, 8m), (12m, 110m, 9m) })
            profil.TestPoints.Add(new PressuremeterTestPoint { Name = $"PMT-{z}", Depth = z, Em = em, Pln = pln, Pl = pln + 2m });
        p.Pressuremeter.Profiles.Add(profil);
        p.Pressuremeter.SelectedProfileName = "PT-1";
        return p;
    }

    [Fact]
    public void FullReportWithoutRockLeavesNoRockTokenAndGivesPressuremeterSentencesTheirNumbersUnit()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        _pencere = new MainForm(lisans);
        _pencere.Show();
        _pencere.GetType().GetMethod("LoadProjectToScreen", Ozel)!.Invoke(_pencere, new object?[] { Proje(), null });
        Application.DoEvents();
        Yansima.Alan<ToolStripMenuItem>(_pencere, "mnuModulePressuremeter").PerformClick();
        var modul = Yansima.Alan<EngineeringModulesForm>(_pencere, "_engineeringModulesForm");
        typeof(EngineeringModulesForm).GetMethod("btnPressuremeterCalculate_Click", Ozel)!.Invoke(modul, new object?[] { null, EventArgs.Empty });
        var pmt = Yansima.Alan<ProjectData>(_pencere, "_project").Pressuremeter;
        Assert.True(pmt.DesignResistance > 0m);
        modul.Hide();

        _surucu.Ekle<ReportSetupForm>(_ => true, f =>
        {
            try { typeof(Button).GetMethod("OnClick", Ozel)!.Invoke(Yansima.Alan<Button>(f, "btnBuildReport"), new object[] { EventArgs.Empty }); }
            catch (Exception ex) { _hatalar.Add(ex); }
            finally { f.Close(); }
        });
        Yansima.Alan<ToolStripMenuItem>(_pencere, "mnuReportGeotechnical").PerformClick();

        string metin;
        using (var zip = ZipFile.OpenRead(Path.Combine(_kok.Kok, "rapor.docx")))
        using (var s = new StreamReader(zip.GetEntry("word/document.xml")!.Open()))
            metin = s.ReadToEnd();
        // No rock calculation: the rock sections drop as a whole, leaving none of their placeholders.
        Assert.DoesNotContain("|hB", metin);
        Assert.DoesNotContain("|nHny", metin);
        Assert.DoesNotContain("|N_kA", metin);
        Assert.DoesNotContain("|T_kA", metin);
        // The limit pressures are printed ten times the module's kg/cm², that is in t/m².
        Assert.Matches(@"2\. zonda net limit basınç Pl\* = [0-9,]+ t/m²", metin);
        // Zone 1 lies above the base (Df < B/2): it has no sentence, and Ple* is the square root
        // of the two zones the program used, (4·5·6·7)^¼ and √(8·9) kg/cm², with its own value.
        Assert.DoesNotContain("1. zonda", metin);
        Assert.Contains($"Ple* = √(53,84·84,85) = {(pmt.EquivalentLimitPressure * 10m).ToString("0.##", new CultureInfo("tr-TR"))} t/m²", metin);
        Assert.DoesNotContain("kg/cm²'dir", metin);
    }
}
