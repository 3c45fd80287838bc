/*
 * Drives the Soil tab with a project built in code. LoadProjectToScreen puts it on screen; buttons
 * are clicked through their protected OnClick, and grid edits go through the window's private
 * handlers. Results are read back from private fields. Dialog answers are one-shot rules
 * registered with Kural in each test, on top of the message-box rule set in the constructor. A
 * one-second watchdog closes modal forms nobody answered. Every fault met in a dialog is kept and
 * thrown from Dispose. xUnit creates a new instance for each test, so the window, temporary root,
 * driver and culture are set up and torn down around every test.
 */
using System.Globalization;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The main window's Soil tab: the main window opened behind the licence gate, a project
/// put on screen the way File ▸ Open does, and its buttons and menu items driven as a user would.
/// Dialogs are answered by a WinForms timer (DiyalogSurucu); message boxes are answered Yes/OK.
/// </summary>
[Collection("Genel")]
public sealed class SoilTabTests : IDisposable
{
    /// <summary>
    /// Binding flags for reaching private instance fields and methods by reflection.
    /// </summary>
    private const BindingFlags Ozel = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// The thread's culture at construction, restored in Dispose.
    /// </summary>
    private readonly CultureInfo _eskiKultur = Thread.CurrentThread.CurrentCulture;
    private readonly GeciciKullaniciKoku _kok = new();
    private readonly DiyalogSurucu _surucu = new();
    /// <summary>
    /// Each entry is a message box caption and body joined by " | ". Tests look for expected
    /// messages by substring.
    /// </summary>
    private readonly List<string> _mesajlar = new();
    /// <summary>
    /// Faults collected from dialog rules and from the watchdog, thrown together at the end of the
    /// test.
    /// </summary>
    private readonly List<Exception> _hatalar = new();
    private MainForm? _pencere;
    private readonly System.Windows.Forms.Timer _bekci = new() { Interval = 1000 };
    /// <summary>
    /// The time each modal form was first seen by the watchdog.
    /// </summary>
    private readonly Dictionary<Form, DateTime> _gorulen = new();

    public SoilTabTests()
    {
        // With invariant culture, grid and text values use '.' as the decimal separator, so cells
        // read back as "15" and results formatted like "0.###" match the asserted strings.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Every message box is recorded and then passed to DiyalogSurucu.Evet.
        _surucu.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), f =>
        {
            _mesajlar.Add(f.Text + " | " + (f.GetType().GetField("msgbox_text", Ozel)?.GetValue(f) as string));
            DiyalogSurucu.Evet(f);
        });
        // A dialog left unanswered for 20 s is a fault of the test: it is closed and reported.
        _bekci.Tick += (_, _) =>
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // The check runs once a second, so a stuck form is closed between 20 and about 21
                // s after it was first seen. Its type name and caption go into a TimeoutException.
                if (!_gorulen.TryGetValue(f, out var ilk)) _gorulen[f] = DateTime.Now;
                else if ((DateTime.Now - ilk).TotalSeconds > 20) { _hatalar.Add(new TimeoutException(f.GetType().Name + " " + f.Text)); f.Close(); }
            }
        };
        _bekci.Start();
    }

    public void Dispose()
    {
        // The window is closed first, with _dirty set to false and _loading set to true before
        // Close.
        if (_pencere != null)
        {
            _pencere.GetType().GetField("_dirty", Ozel)!.SetValue(_pencere, false);
            _pencere.GetType().GetField("_loading", Ozel)!.SetValue(_pencere, true);
            _pencere.Close();
            _pencere.Dispose();
        }
        _bekci.Dispose();
        _surucu.Dispose();
        _kok.Dispose();
        Thread.CurrentThread.CurrentCulture = _eskiKultur;
        // Collected faults are thrown only after every resource is released and the culture
        // restored, so a failing test still cleans up.
        if (_hatalar.Count > 0) throw new AggregateException(_hatalar);
    }

    /// <summary>
    /// Answers the next dialog of type T once; a fault in the answer is kept and the dialog closed,
    /// so no test hangs.
    /// </summary>
    private void Kural<T>(Func<T, bool> uyar, Action<T> isi) where T : Form
    {
        // Each call captures its own flag, so the rule answers one dialog only. Later dialogs of
        // the same type fall to other rules or to the watchdog.
        bool kullanildi = false;
        _surucu.Ekle<T>(f => !kullanildi && uyar(f), f =>
        {
            kullanildi = true;
            // An exception, including a failed assertion, is kept rather than thrown inside the
            // dialog's loop. The finally then closes the dialog so the test can go on and report
            // it.
            try { isi(f); }
            catch (Exception ex) { _hatalar.Add(ex); }
            finally { if (!f.IsDisposed && f.Visible) f.Close(); }
        });
    }

    // ── The main window and the project on its Soil tab ──────────────────────

    /// <summary>Raft 10 × 20 m at 2 m, water at 1 m; 0–3 m silty sand, 3–15 m clay; SPT every 1.5 m.</summary>
    private static ProjectData Proje(decimal eOlcegi = 1m)
    {
        // eOlcegi scales the elastic modulus of both layers. With 3, for example, they become 60
        // and 30 instead of 20 and 10.
        var p = new ProjectData { Boreholes = new() };
        p.Building.FoundationType = "Radye";
        p.Building.ShortSide = 10m; p.Building.LongSide = 20m;
        p.Building.FoundationDepth = 2m; p.Building.FoundationThickness = 0.8m;
        p.Building.BuildingWeight = 2000m;
        p.Soil.GroundWaterLevel = 1.0m; p.Soil.FoundationDepth = 2m; p.Soil.Sds = 1.0m; p.Soil.Mw = 7.5m;
        p.Boreholes.Add(Sondaj("SK-1", eOlcegi));
        return p;
    }

    /// <summary>
    /// n is used for all three blow increments. With n = 25, for example, N15_30 + N30_45 = 50 at
    /// every depth.
    /// </summary>
    private static BoreholeData Sondaj(string ad, decimal eOlcegi = 1m, int n = 4)
    {
        var b = new BoreholeData { Name = ad };
        b.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 3m, SoilCode = "SM", Description = "Siltli kum", FrictionAngle = 30m, Cohesion = 0m, ElasticModulus = 20m * eOlcegi, FineContent = 10m });
        b.Layers.Add(new SoilLayer
        {
            TopElevation = 3m, BottomElevation = 15m, SoilCode = "CL", Description = "Kil", NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m,
            FrictionAngle = 0m, Cohesion = 0m, UndrainedStrength = 60m, ElasticModulus = 10m * eOlcegi, FineContent = 80m,
            VolumetricCompressibility = 0.02m, CompressionIndex = 0.3m, RecompressionIndex = 0.05m, VoidRatio = 0.8m,
            PreconsolidationPressure = 50m, ConsolidationCoefficientCvM2Year = 2m, LiquidLimit = "45", PlasticLimit = "22", PlasticityIndex = "23",
        });
        foreach (var z in new[] { 1.5m, 3m, 4.5m, 6m })
            b.SptRecords.Add(new SptRecord { Elevation = z, N0_15 = n, N15_30 = n, N30_45 = n });
        return b;
    }

    private MainForm Ac(ProjectData p)
    {
        // Only the Geo module flag is set in this session.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        _pencere = new MainForm(lisans);
        _pencere.Show();
        // What File ▸ Open runs once its file dialog returns OK.
        Cagir("LoadProjectToScreen", p, null);
        Goster(A<TabPage>("tabSoil"));
        // Lets handlers posted by the load and tab selection run before the test reads the screen.
        Application.DoEvents();
        return _pencere;
    }

    /// <summary>
    /// Reads a private field of the window; Ac must have run first.
    /// </summary>
    private T A<T>(string ad) => Yansima.Alan<T>(_pencere!, ad);
    /// <summary>
    /// P and Secili are read again on every access, so they follow the window's current project and
    /// selected borehole.
    /// </summary>
    private ProjectData P => A<ProjectData>("_project");
    private BoreholeData Secili => A<BoreholeData>("_currentBorehole");
    private object? Cagir(string ad, params object?[] args) => _pencere!.GetType().GetMethod(ad, Ozel)!.Invoke(_pencere, args);

    /// <summary>Brings the tab pages that hold the control to the front.</summary>
    private static void Goster(Control c)
    {
        // Walks up from the control and selects every tab page met on the way in its own
        // TabControl. This brings nested pages, such as a sub-tab inside tabSoil, to the front
        // together.
        for (var x = c; x != null; x = x.Parent)
            if (x is TabPage sayfa && sayfa.Parent is TabControl tc) tc.SelectedTab = sayfa;
    }

    /// <summary>Clicks a button of the window (its Click event, as a mouse click raises it).</summary>
    private void Bas(string dugme)
    {
        var b = A<Button>(dugme);
        Goster(b);
        // Button's OnClick is protected, so it is invoked by reflection.
        typeof(Button).GetMethod("OnClick", Ozel)!.Invoke(b, new object[] { EventArgs.Empty });
        // DoEvents runs work posted by the handler before the test checks results.
        Application.DoEvents();
    }

    /// <summary>
    /// A dialog's button is clicked without DoEvents, since the call already runs inside that
    /// dialog's modal loop.
    /// </summary>
    private static void Bas(Form f, string dugme)
    {
        var b = Yansima.Alan<Button>(f, dugme);
        typeof(Button).GetMethod("OnClick", Ozel)!.Invoke(b, new object[] { EventArgs.Empty });
    }

    private static void Yaz(object form, string alan, decimal deger)
    {
        var c = form.GetType().GetField(alan, Ozel)!.GetValue(form)!;
        // Sets Value by reflection, so any control type with a settable Value that accepts a
        // decimal works.
        c.GetType().GetProperty("Value")!.SetValue(c, deger);
    }

    private void SatirSec(int i)
    {
        var g = A<DataGridView>("dgvLayerSummary");
        // Selecting a row of the layer summary grid selects the layer that later edit, split and
        // delete buttons act on. Row 0 is the top layer.
        g.CurrentCell = g.Rows[i].Cells[0];
        Application.DoEvents();
    }

    // ── Boreholes: new, copy, rename, delete ─────────────────────────────────

    [Fact]
    public void Sondajlar_YeniKopyaYenidenAdlandirVeSilDugmeleriyle()
    {
        Ac(Proje());
        // The new borehole gets the next number in sequence, becomes selected, has no layers and
        // has a section distance of 10.
        Bas("btnNewBorehole");
        Assert.Equal(new[] { "SK-1", "SK-2" }, P.Boreholes.Select(b => b.Name));
        Assert.Same(P.Boreholes[1], Secili);
        Assert.Empty(Secili.Layers);
        Assert.Equal(10m, Secili.SectionDistance);

        A<ListBox>("lstBoreholes").SelectedIndex = 0;
        Assert.Equal("SK-1", Secili.Name);
        // The copy is numbered after the existing boreholes, SK-3. Its layers have the same bounds
        // and codes but are new objects. Its SPT list is left empty with a message saying so.
        Bas("btnCopyBorehole");
        var kopya = P.Boreholes[2];
        Assert.Equal("SK-3", kopya.Name);
        Assert.Equal(P.Boreholes[0].Layers.Select(l => (l.TopElevation, l.BottomElevation, l.SoilCode)), kopya.Layers.Select(l => (l.TopElevation, l.BottomElevation, l.SoilCode)));
        Assert.NotSame(P.Boreholes[0].Layers[0], kopya.Layers[0]);
        Assert.Empty(kopya.SptRecords);
        Assert.Contains(_mesajlar, m => m.Contains("SPT tablosu özellikle boş bırakıldı"));

        // Rename: a name already taken is refused by the rule and the dialog asks again.
        foreach (var ad in new[] { "sk-1", "BH-9" })
            Kural<Form>(f => f.Text == "Sondaj Adı" && !f.GetType().Name.Contains("MessageBox"), f =>
            {
                DiyalogSurucu.Tumu(f).OfType<TextBox>().Single().Text = ad;
                DiyalogSurucu.Tumu(f).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            });
        // Two one-shot rules answer the rename dialog twice. "sk-1" is refused because it matches
        // SK-1 regardless of case, and "BH-9" is then accepted.
        Bas("btnRenameBorehole");
        Assert.Contains(_mesajlar, m => m.Contains("adlı başka bir sondaj var"));
        Assert.Equal("BH-9", kopya.Name);
        Assert.Equal("BH-9", A<ListBox>("lstBoreholes").Text);

        // Deleting the selected BH-9 leaves SK-2 selected. The next delete removes SK-2, and the
        // third is refused because one borehole remains.
        Bas("btnDeleteBorehole");
        Assert.Equal(new[] { "SK-1", "SK-2" }, P.Boreholes.Select(b => b.Name));
        Assert.Same(P.Boreholes[1], Secili);
        Bas("btnDeleteBorehole");
        Assert.Single(P.Boreholes);
        // The last borehole stays.
        Bas("btnDeleteBorehole");
        Assert.Single(P.Boreholes);
        Assert.Contains(_mesajlar, m => m.Contains("Son sondaj silinemez"));
    }

    // ── Layers: add / edit in the layer editor, delete, split ────────────────

    [Fact]
    public void Tabakalar_EditorleEklenirDuzenlenirBolunurSilinir()
    {
        Ac(Proje());
        // The rule only answers the editor when it is not in edit mode. It adds a 15–20 m SP layer
        // and saves.
        Kural<LayerEditorForm>(f => !Yansima.Alan<bool>(f, "_editMode"), f =>
        {
            Yaz(f, "nudTop", 15m); Yaz(f, "nudBottom", 20m);
            Yansima.Alan<ComboBox>(f, "cmbSoilCode").SelectedItem = "SP";
            Bas(f, "btnAdd");
            Bas(f, "btnSaveClose");
        });
        Bas("btnAddLayerTop");
        // The new layer is appended below the existing 0–3 and 3–15 layers, as the third entry.
        Assert.Equal(3, Secili.Layers.Count);
        Assert.Equal((15m, 20m, "SP"), (Secili.Layers[2].TopElevation, Secili.Layers[2].BottomElevation, Secili.Layers[2].SoilCode));
        Assert.Equal(3, A<DataGridView>("dgvLayerSummary").Rows.Count);

        // The edit-mode rule changes only the friction angle, to 36, on the layer selected in the
        // grid.
        Kural<LayerEditorForm>(f => Yansima.Alan<bool>(f, "_editMode"), f =>
        {
            Yaz(f, "nudFriction", 36m);
            Bas(f, "btnUpdate");
            Bas(f, "btnSaveClose");
        });
        SatirSec(0);
        Bas("btnEditLayerTop");
        Assert.Equal(36m, Secili.Layers[0].FrictionAngle);

        Kural<LayerSplitForm>(_ => true, f => { Yaz(f, "nudDepth", 9m); Bas(f, "btnOk"); });
        SatirSec(1);
        // Row 1 is the 3–15 m clay. Splitting at 9 gives 3–9 and 9–15, and the lower part keeps
        // CL.
        Bas("btnSplitLayerTop");
        Assert.Equal(new[] { (0m, 3m), (3m, 9m), (9m, 15m), (15m, 20m) }, Secili.Layers.Select(l => (l.TopElevation, l.BottomElevation)));
        Assert.Equal("CL", Secili.Layers[2].SoilCode);

        SatirSec(2);
        // Row 2 is the 9–15 m part. Deleting it is confirmed by the Yes answer to the question
        // box.
        Bas("btnDeleteLayerTop");
        Assert.Equal(3, Secili.Layers.Count);
        Assert.Contains(_mesajlar, m => m.Contains("tabakası silinsin mi"));
        // The remaining profile stays continuous.
        Assert.All(Secili.Layers.Skip(1).Zip(Secili.Layers, (alt, ust) => (alt, ust)), c => Assert.Equal(c.ust.BottomElevation, c.alt.TopElevation));
    }

    [Fact]
    public void TabakaEditoru_DeneyVerisiVeLitolojiKataloguAnaPenceredenAktarilir()
    {
        Ac(Proje());
        // Oedometer mv points in the consolidation data form: mv 0.015 cm²/kg at every ΔP.
        Kural<ConsolidationDataForm>(_ => true, f =>
        {
            var g = Yansima.Alan<DataGridView>(f, "dgvMv");
            g.Rows.Add(null, 1m, 0.015m);
            g.Rows.Add(null, 2m, 0.015m);
            Bas(f, "btnSaveClose");
        });
        Kural<LithologyCatalogForm>(_ => true, f =>
        {
            var liste = Yansima.Alan<ListBox>(f, "lstEntries");
            liste.SelectedIndex = 0;
            Bas(f, "btnSelect");
        });
        Kural<LayerEditorForm>(f => Yansima.Alan<bool>(f, "_editMode"), f =>
        {
            // The laboratory button opens the consolidation form modally inside the editor. Its
            // own rule answers it, and the wait makes sure it has closed before the editor's own
            // buttons are pressed.
            Bas(f, "btnLaboratoryData");
            Assert.True(Yansima.Bekle(() => !Application.OpenForms.OfType<ConsolidationDataForm>().Any()));
            Bas(f, "btnUpdate");
            Bas(f, "btnSaveClose");
        });
        SatirSec(1);
        Bas("btnEditLayerTop");
        var kil = Secili.Layers[1];
        Assert.Equal(2, kil.MvLaboratoryPoints.Count);
        Assert.Equal(0.015m, kil.VolumetricCompressibility);

        // A rock unit picks its pattern from the lithology catalogue.
        Kural<LayerEditorForm>(f => Yansima.Alan<bool>(f, "_editMode"), f =>
        {
            // Choosing the rock code and then the first entry of the lithology catalogue sets
            // LithologyId. The layer's description becomes the catalogue entry's name.
            Yansima.Alan<ComboBox>(f, "cmbSoilCode").SelectedItem = "Kayaç Birimi";
            Bas(f, "btnSelectLithology");
            Assert.True(Yansima.Bekle(() => !Application.OpenForms.OfType<LithologyCatalogForm>().Any()));
            Bas(f, "btnUpdate");
            Bas(f, "btnSaveClose");
        });
        SatirSec(0);
        Bas("btnEditLayerTop");
        var kaya = Secili.Layers[0];
        Assert.Equal("Kayaç Birimi", kaya.SoilCode);
        var secilen = LithologyCatalog.Find(kaya.LithologyId);
        Assert.NotNull(secilen);
        Assert.Contains("Kayaç", secilen!.Group);
        Assert.Equal(secilen.Name, kaya.Description);
    }

    // ── SPT grid ─────────────────────────────────────────────────────────────

    [Fact]
    public void SptIzgarasi_SatirSondajaYazilirDerinlikDisiSatirKaldirilir()
    {
        Ac(Proje());
        var g = A<DataGridView>("dgvSptRaw");
        Goster(g);
        // The row is committed through the private CellEndEdit handler on the last blow column.
        // Its 9 + 11 = 20 blows for the last 30 cm are asserted, and the record count rises from 4
        // to 5.
        int i = g.Rows.Add(null, 7.5m, 5, 9, 11, false);
        Cagir("dgvSptRaw_CellEndEdit", g, new DataGridViewCellEventArgs(A<DataGridViewColumn>("colSpt30_45").Index, i));
        var kayit = Secili.SptRecords.Single(r => r.Elevation == 7.5m);
        Assert.Equal(20, kayit.N15_30 + kayit.N30_45);
        Assert.True(kayit.N60 > 0m);
        Assert.Equal(5, Secili.SptRecords.Count);
        Assert.Equal("5", A<Label>("lblSptCountValue").Text);

        // A test below the borehole's 15 m bottom is dropped by the depth limit.
        i = g.Rows.Add(null, 16.5m, 5, 9, 11, false);
        Cagir("dgvSptRaw_CellEndEdit", g, new DataGridViewCellEventArgs(A<DataGridViewColumn>("colSpt30_45").Index, i));
        // Waits until the count is back at 5 and a message has been recorded.
        Assert.True(Yansima.Bekle(() => Secili.SptRecords.Count == 5 && _mesajlar.Count > 0));
        Assert.DoesNotContain(Secili.SptRecords, r => r.Elevation == 16.5m);
    }

    // ── Borehole on the foundation plan, influence map ───────────────────────

    [Fact]
    public void Plan_SondajPlandaIsaretlenirEtkiHaritasiAcilir()
    {
        var p = Proje();
        p.Boreholes.Add(Sondaj("SK-2"));
        Ac(p);
        // With no plan coordinates on any borehole, the map button only shows a message.
        Bas("btnSondajHaritasi");
        Assert.Contains(_mesajlar, m => m.Contains("Hiçbir sondaja plan koordinatı girilmemiş"));

        Kural<SondajYerlesimFormu>(_ => true, f =>
        {
            // The placement form's private fields are set as if a point at (-3, 4) had been
            // picked, then OK is clicked.
            f.GetType().GetField("_secildi", Ozel)!.SetValue(f, true);
            f.GetType().GetField("_x", Ozel)!.SetValue(f, -3m);
            f.GetType().GetField("_y", Ozel)!.SetValue(f, 4m);
            Yansima.Alan<Button>(f, "btnTamam").PerformClick();
        });
        Bas("btnPlanSec");
        Assert.True(Secili.PlanCoordinateSet);
        Assert.Equal((-3m, 4m), (Secili.PlanX, Secili.PlanY));
        Assert.Equal(-3m, A<NumericEntry>("nudPlanX").Value);

        SondajHaritasiForm? harita = null;
        // The second map click opens the map window, which is captured and closed.
        Kural<SondajHaritasiForm>(_ => true, f => { harita = f; f.Close(); });
        Bas("btnSondajHaritasi");
        Assert.NotNull(harita);
    }

    // ── Update calculations: one borehole, all boreholes ─────────────────────

    [Fact]
    public void HesaplariGuncelle_SeciliSondajSonuclariGirdidenCikar()
    {
        Ac(Proje());
        Bas("btnCalculate");
        Assert.Contains(_mesajlar, m => m.Contains("Tüm Hesaplar Güncellendi"));
        // The selected borehole's result is marked calculated and has positive bearing, immediate
        // settlement and subgrade modulus.
        var r = Secili.AnalysisResult;
        Assert.True(r.Calculated);
        Assert.True(r.BearingDesign > 0m);
        Assert.True(r.ImmediateSettlementCm > 0m);
        Assert.True(r.SubgradeModulus > 0m);
        decimal ani = r.ImmediateSettlementCm, tasima = r.BearingDesign;

        // Stiffer and stronger soil: smaller immediate settlement, higher bearing capacity.
        foreach (var l in Secili.Layers) { l.ElasticModulus *= 2m; l.FrictionAngle += 5m; }
        // The changes were made directly on the model's layers; the second click has to pick them
        // up from there.
        Bas("btnCalculate");
        Assert.True(Secili.AnalysisResult.ImmediateSettlementCm < ani);
        Assert.True(Secili.AnalysisResult.BearingDesign > tasima);
    }

    [Fact]
    public void TumSondajlar_HerSondajKendiGirdisiyleHesaplanirSonuclarListelenir()
    {
        var p = Proje();
        // With eOlcegi 3, SK-2's moduli are 60 and 30 against SK-1's 20 and 10, so its immediate
        // settlement must be smaller.
        p.Boreholes.Add(Sondaj("SK-2", eOlcegi: 3m));
        Ac(p);
        Bas("btnCalculateAllBoreholes");
        var (a, b) = (P.Boreholes[0].AnalysisResult, P.Boreholes[1].AnalysisResult);
        Assert.True(a.Calculated && b.Calculated);
        Assert.True(b.ImmediateSettlementCm > 0m);
        Assert.True(b.ImmediateSettlementCm < a.ImmediateSettlementCm);
        // After the all-borehole run, the results sub-tab is the one selected.
        Assert.Same(A<TabPage>("tabResults"), A<TabControl>("tabSoilSections").SelectedTab);
        var metin = A<RichTextBox>("rtbResults").Text;
        Assert.Contains("TÜM SONDAJ SONUÇLARI", metin);
        // Each borehole has a line: its name padded before the colon, then settlement in "0.###"
        // format with invariant culture.
        Assert.Contains($"SK-2      : {b.ImmediateSettlementCm:0.###} cm", metin);
        Assert.Contains(_mesajlar, m => m.Contains("2 sondaj için tüm bağlı analizler güncellendi"));
    }

    // ── Sub-tabs ─────────────────────────────────────────────────────────────

    [Fact]
    public void ZeminSinifi_VsProfilindenVs30VeSinif()
    {
        // No SPT and a stiff clay, so the Vs profile decides the class.
        var p = Proje();
        p.Boreholes[0].SptRecords.Clear();
        // Without SPT records, and with a clay cu of 300, the Vs profile decides the class.
        p.Boreholes[0].Layers[1].UndrainedStrength = 300m;
        Ac(p);
        // Two one-shot rules answer the Vs form twice, in order: first with 800 m/s and then with
        // 150 m/s, each writing 40 in column 1 of row 0.
        foreach (var vs in new[] { 800m, 150m })
            Kural<VsProfileForm>(_ => true, f =>
            {
                var g = Yansima.Alan<DataGridView>(f, "dgvProfile");
                g.Rows[0].Cells[1].Value = 40m;
                g.Rows[0].Cells[2].Value = vs;
                Bas(f, "btnSave");
            });
        Bas("btnEnterVsProfile");
        Assert.Equal(800m, P.Soil.Vs30);
        Assert.Single(P.Soil.VsProfile);
        // The class chosen after the first entry is kept for comparison with the 150 m/s case.
        var sinifHizli = A<ComboBox>("cmbSelectedSiteClass").Text;
        Assert.Contains("Vs: ZB", A<Label>("lblSiteClassRecommendation").Text);

        // The profile is cleared before the second entry.
        P.Soil.VsProfile.Clear();
        Bas("btnEnterVsProfile");
        Assert.Equal(150m, P.Soil.Vs30);
        // The 150 m/s profile gives ZE, which differs from the class chosen after the 800 m/s
        // entry.
        Assert.Equal("ZE", A<ComboBox>("cmbSelectedSiteClass").Text);
        Assert.NotEqual("ZE", sinifHizli);
    }

    [Fact]
    public void Oturma_DuyarlilikMvCcCrZamanVeSisme()
    {
        Ac(Proje());
        Bas("btnCalculate");
        var s = P.Settlement;
        Assert.True(s.MvConsolidationSettlementCm > 0m);
        Assert.True(s.IndexConsolidationSettlementCm > 0m);
        decimal mv = s.MvConsolidationSettlementCm;

        // s = H · mv · Δσ: twice the mv gives twice the settlement.
        Secili.Layers[1].VolumetricCompressibility = 0.04m;
        // mv goes from 0.02 to 0.04, so the mv settlement doubles; it is compared to 3 decimals.
        Bas("btnCalculate");
        Assert.Equal(2m * mv, P.Settlement.MvConsolidationSettlementCm, 3);

        Bas("btnCalculateConsolidationTime");
        // The consolidation degree must lie between 0.0001 and 1 inclusive, and the time table
        // must have rows.
        Assert.InRange(P.Settlement.ConsolidationTimeDegree, 0.0001m, 1m);
        Assert.True(P.Settlement.ConsolidationTimeSettlementCm > 0m);
        Assert.True(A<DataGridView>("dgvTimeConsolidation").Rows.Count > 0);

        Bas("btnScanSettlementSensitivity");
        Assert.True(P.Settlement.SensitivityMaximumSettlementCm > 0m);
        // The sensitivity scan must fill more than one grid row.
        Assert.True(A<DataGridView>("dgvSettlementSensitivity").Rows.Count > 1);

        // Swelling: a laboratory swelling pressure far above q₀/2 is flagged.
        Secili.Layers[1].SwellingPressure = 20m;
        // With a swelling pressure of 20 on the clay, exactly one layer carries a pressure
        // warning, and the summary label shows that count.
        Bas("btnCalculate");
        Assert.Equal(1, Secili.AnalysisResult.SwellingPressureWarningCount);
        Assert.Contains("Basınç uyarısı bulunan tabaka: 1", A<Label>("lblSwellingSummary").Text);
    }

    [Fact]
    public void SivilasmaKaymaVeYatakKatsayisi_SptVeZemindenHesaplanir()
    {
        var p = Proje();
        // SK-2 is the dense case: 25 blows in every increment and moduli scaled by 3.
        p.Boreholes.Add(Sondaj("SK-2", eOlcegi: 3m, n: 25));
        Ac(p);
        Bas("btnCalculateAllBoreholes");
        // Loose silty sand under water liquefies; the dense one does not.
        Assert.True(P.Boreholes[0].AnalysisResult.LiquefactionExists, string.Join(" / ", A<DataGridView>("dgvLiquefaction").Rows.Cast<DataGridViewRow>().Select(r => string.Join(";", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)))));
        // The test at 1.5 m appears among the liquefying SPT names as "SPT-1 (1.5 m)".
        Assert.Contains("SPT-1 (1.5 m)", P.Boreholes[0].AnalysisResult.LiquefyingSptNames);
        Assert.False(P.Boreholes[1].AnalysisResult.LiquefactionExists);
        Assert.True(A<DataGridView>("dgvLiquefaction").Rows.Count > 0);

        Assert.False(string.IsNullOrWhiteSpace(P.Boreholes[0].AnalysisResult.SlidingResultX));
        // Base sliding resistance: W·μ/1.10 drained, A·Cu/1.10 undrained, from the values on screen.
        decimal rth = A<RadioButton>("rdoSlidingDrained").Checked
            ? A<NumericEntry>("nudBuildingWeight").Value * A<NumericEntry>("nudSlidingInterface").Value / 1.10m
            : A<NumericEntry>("nudFootprint").Value * A<NumericEntry>("nudSlidingCu").Value / 1.10m;
        // The expected value is recomputed from the entries on screen, whichever mode the radio
        // buttons are in. It must equal BaseResistance to 6 decimals.
        Assert.True(rth > 0m);
        Assert.Equal(rth, P.Sliding.BaseResistance, 6);
        Assert.True(P.Boreholes[0].AnalysisResult.SubgradeModulus > 0m);
        // The stiffer borehole settles less and so gets the larger modulus.
        Assert.True(P.Boreholes[1].AnalysisResult.SubgradeModulus > P.Boreholes[0].AnalysisResult.SubgradeModulus);
    }

    [Fact]
    public void Sivilasma_NceerRdDokuzMetreAltindaDerinlikleAzalir()
    {
        Ac(Proje());
        // NCEER (Youd 2001): rd = 1.174 − 0.0267·z between 9.15 and 23 m.
        var nokta = Cagir("CalculateSptAtDepth", 12m, 10, false)!;
        Assert.Equal(1.174m - 0.0267m * 12m, (decimal)nokta.GetType().GetProperty("Rd")!.GetValue(nokta)!);
    }

    [Fact]
    public void SonucOzeti_RaporKontroluDugmesiyleGuncellenir()
    {
        Ac(Proje());
        Bas("btnCalculate");
        // The text box is emptied first, so the text checked below can only come from the refresh
        // button.
        A<RichTextBox>("rtbResults").Text = string.Empty;
        Bas("btnRefreshResults");
        var metin = A<RichTextBox>("rtbResults").Text;
        Assert.False(string.IsNullOrWhiteSpace(metin));
        var k = QuadeLin.Ortak.OrtakDil.Kultur;
        // Results are formatted with "0.###" in OrtakDil.Kultur and followed by their unit.
        Assert.Contains(P.BearingCapacity.DesignResistance.ToString("0.###", k) + " t/m²", metin);
        Assert.Contains(P.Subgrade.CalculatedModulus.ToString("0.###", k) + " t/m³", metin);
        // The check list marks what is ready for the report.
        Assert.Contains("[TAMAM] Taşıma gücü", metin);
        Assert.Contains("[TAMAM] Yatak katsayısı", metin);
    }

    // ── Modules menu ─────────────────────────────────────────────────────────

    [Fact]
    public void ModullerMenusu_HerOgeKendiFormunuAcar()
    {
        var p = Proje();
        p.Boreholes.Add(Sondaj("SK-2"));
        p.Soil.VsProfile.Add(new VsProfileRecord { StartDepth = 2m, EndDepth = 32m, ShearWaveVelocity = 200m });
        Ac(p);
        var acilan = new List<string>();
        // A catch-all rule records the type name of every modal form that is not a message box,
        // then closes it.
        _surucu.Ekle<Form>(f => f.Modal && !f.GetType().Name.Contains("MessageBox"), f => { acilan.Add(f.GetType().Name); f.Close(); });

        // Clicks a menu item, waits until no modal form is open, and returns the one form type
        // opened, or "" if none. SingleOrDefault throws if two forms opened.
        string Ac1(ToolStripMenuItem oge)
        {
            acilan.Clear();
            oge.PerformClick();
            Assert.True(Yansima.Bekle(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal)));
            return acilan.SingleOrDefault() ?? "";
        }

        var beklenen = new Dictionary<string, string>
        {
            ["basement"] = "BasementPressureForm", ["uplift"] = "HydrostaticUpliftForm", ["lpi"] = "LpiForm",
            ["vs-liquefaction"] = "VsLiquefactionForm", ["liquefaction-map"] = "LiquefactionSectionForm",
            ["2d-settlement"] = "TwoDSettlementForm", ["rock-ec7"] = "EurocodeRockBearingForm",
        };
        var sekme = new Dictionary<string, string>
        {
            ["spectrum"] = "tabSpectrum", ["borehole"] = "tabDepth", ["pressuremeter"] = "tabPressuremeter", ["spt"] = "tabSpt",
            ["profiles"] = "tabProfiles", ["rock-hoek"] = "tabRockHoek", ["rock-ucs"] = "tabRockUcs", ["rock-point"] = "tabRockPoint",
        };
        // Items are taken one level deep: a top item with children contributes those children, and
        // one without contributes itself. Only items with a string Tag count, so 7 form tags, 8
        // page tags and "liquefaction" give 16.
        var ogeler = A<ToolStripMenuItem>("mnuModules").DropDownItems.OfType<ToolStripMenuItem>()
            .SelectMany(o => o.DropDownItems.Count > 0 ? o.DropDownItems.OfType<ToolStripMenuItem>() : new[] { o })
            .Where(o => o.Tag is string).ToList();
        Assert.Equal(beklenen.Count + sekme.Count + 1, ogeler.Count);
        foreach (var oge in ogeler)
        {
            var tag = (string)oge.Tag;
            var ad = Ac1(oge);
            if (beklenen.TryGetValue(tag, out var form)) Assert.Equal(form, ad);
            else if (sekme.TryGetValue(tag, out var sayfa))
            {
                var muh = A<EngineeringModulesForm>("_engineeringModulesForm");
                Assert.True(muh.Visible, tag);
                var secili = Yansima.Alan<TabControl>(muh, "tabModules").SelectedTab;
                // Rock pages sit inside tabRock, so for them the selected page of tabRockMethods
                // is compared.
                if (secili == Yansima.Alan<TabPage>(muh, "tabRock")) secili = Yansima.Alan<TabControl>(muh, "tabRockMethods").SelectedTab;
                Assert.Same(Yansima.Alan<TabPage>(muh, sayfa), secili);
            }
            else
            {
                // Liquefaction settlement lives on the Soil tab itself.
                Assert.Equal("liquefaction", tag);
                Assert.Same(A<TabPage>("tabLiquefaction"), A<TabControl>("tabSoilSections").SelectedTab);
            }
        }

        // Any other tag gets the module description window.
        acilan.Clear();
        // The private handler is called with a tag none of the items use.
        Cagir("mnuModule_Click", new ToolStripMenuItem("Yeni Modül") { Tag = "yeni" }, EventArgs.Empty);
        Assert.Equal("ModuleToolForm", acilan.Single());
    }

    // ── Photos for report sections ───────────────────────────────────────────

    [Fact]
    public void SerbestFotograflar_BolumeBaglanipProjeyeYazilir()
    {
        Ac(Proje());
        string foto = Path.Combine(_kok.Kok, "kuyu.png");
        // A small 8 × 8 PNG is written under the temporary root so the photo row points at a real
        // file.
        using (var bmp = new Bitmap(8, 8)) bmp.Save(foto, System.Drawing.Imaging.ImageFormat.Png);
        Kural<SerbestFotografForm>(_ => true, f =>
        {
            var g = Yansima.Alan<DataGridView>(f, "_grid");
            // The second entry of the section column is used, so the saved record gets a non-empty
            // section id.
            var bolum = (string)Yansima.Alan<DataGridViewComboBoxColumn>(f, "colBolum").Items[1];
            g.Rows.Add(bolum, foto, "Kuyu başı");
            Bas(f, "btnTamam");
        });
        A<ToolStripMenuItem>("mnuReportFreePhotos").PerformClick();
        var kayit = Assert.Single(P.Report.Attachments.FreePhotos);
        Assert.Equal(foto, kayit.DosyaYolu);
        Assert.Equal("Kuyu başı", kayit.Aciklama);
        Assert.False(string.IsNullOrEmpty(kayit.BolumId));
        // Adding photos marks the project as changed.
        Assert.True(A<bool>("_dirty"));
    }

    // ── The code's own checks: no layer, a negative thickness ────────────────

    [Fact]
    public void TabakasizSondaj_HesapAtlananlariBildirir()
    {
        var p = Proje();
        p.Boreholes[0].Layers.Clear();
        p.Boreholes[0].SptRecords.Clear();
        Ac(p);
        // With no layers, bearing is skipped: the message names the step and BearingDesign stays
        // 0.
        Bas("btnCalculate");
        Assert.Contains(_mesajlar, m => m.Contains("Atlananlar: taşıma gücü (Df kotunda tabaka bulunamadı)"));
        Assert.Equal(0m, Secili.AnalysisResult.BearingDesign);
        Bas("btnScanSettlementSensitivity");
        Assert.Contains(_mesajlar, m => m.Contains("Tarama için zemin tabakaları tanımlanmalıdır"));
        // The 2D settlement menu item refuses to open and explains why.
        A<ToolStripMenuItem>("mnuModuleTwoDSettlement").PerformClick();
        Assert.Contains(_mesajlar, m => m.Contains("2B oturma hesabı için seçili sondajda zemin tabakaları bulunmalıdır"));
    }

    [Fact]
    public void TabakaParametresi_TersKalinlikReddedilir()
    {
        Ac(Proje());
        // Row 1 selects the clay layer, 3 to 15 m.
        SatirSec(1);
        var g = A<DataGridView>("dgvLayerParameters");
        int sutun = A<DataGridViewColumn>("colParamValue").Index;
        // Row 1 is the layer bottom: 2 m is above its 3 m top.
        g.Rows[1].Cells[sutun].Value = "2";
        // 2 is not below the 3 m top, so the edit is refused. The layer keeps 15, and the cell is
        // written back as "15".
        Cagir("dgvLayerParameters_CellEndEdit", g, new DataGridViewCellEventArgs(sutun, 1));
        Assert.Contains(_mesajlar, m => m.Contains("Bitiş değeri başlangıç değerinden büyük olmalıdır"));
        Assert.Equal(15m, Secili.Layers[1].BottomElevation);
        Assert.Equal("15", g.Rows[1].Cells[sutun].Value);

        g.Rows[1].Cells[sutun].Value = "12";
        // 12 lies below the 3 m top, so this edit is accepted.
        Cagir("dgvLayerParameters_CellEndEdit", g, new DataGridViewCellEventArgs(sutun, 1));
        Assert.Equal(12m, Secili.Layers[1].BottomElevation);
    }
}
