/*
 * Tests load a host project with two boreholes into a licensed main window through its private
 * LoadProjectToScreen. They then open the pile, excavation support and seepage tabs and drive each
 * module's private controls by reflection. Modal windows go to a DiyalogSurucu: message boxes get
 * Evet, helpers add rules for specific dialogs before the clicks that open them, and a modal still
 * open after 30 s is closed. The pile helpers build on each other: KazikSekmesi takes over the
 * host soil and lays out a pile grid, and YukleriGir and KazikRaporu start from that layout.
 * Results are checked in the module project state, the analysis store and the report workbook's
 * XML.
 */
using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.Models;
using GeoShared;
using Iksa.Core.Services;
using Iksa.Ui;
using Iksa.Ui.DesignerPilot;
using KazikTemelleri.Hesap;
using Xunit;
using KazikModulu = KazikTemelleri.Ui.MainForm;
using KazikPlanSekmesi = KazikTemelleri.Ui.Sekmeler.KazikPlanSekmesi;
using SizmaModulu = QuadeLin.Garnerex.Ui.MainForm;

namespace BrireVio.Tests;

/// <summary>
/// Piles, excavation support and seepage from their tabs in the main
/// window, with a host project of two boreholes: the load grid, the strut and surcharge grids, the
/// pile report and its workbook, the flow regime.
/// </summary>
[Collection("Genel")]
public sealed class Moduller4Tests
{
    /// <summary>
    /// Sets DISPLAY to ":99" only when it is unset, so WinForms can open windows where no X display
    /// variable is defined.
    /// </summary>
    static Moduller4Tests()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
    }

    /// <summary>Two boreholes; the first has two described layers and two SPT records.</summary>
    private static ProjectData HostProjesi()
    {
        // Uses the borehole that a new ProjectData already holds at index 0: SM from 0 to 6 and SP
        // from 6 to 30, with SPT records at 3 and 9. SK-2 is clay from 0 to 25 with undrained
        // strength 60, and the groundwater level is set to 2.
        var p = new ProjectData();
        p.Site.ProjectName = "Deneme";
        var b = p.Boreholes[0];
        b.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "SM", Description = "Gevşek kum", FrictionAngle = 30, FineContent = 15 });
        b.Layers.Add(new SoilLayer { TopElevation = 6, BottomElevation = 30, SoilCode = "SP", Description = "Sıkı kum", FrictionAngle = 34 });
        b.SptRecords.Add(new SptRecord { Elevation = 3, N0_15 = 3, N15_30 = 4, N30_45 = 5 });
        b.SptRecords.Add(new SptRecord { Elevation = 9, N0_15 = 10, N15_30 = 14, N30_45 = 16 });
        var ikinci = new BoreholeData { Name = "SK-2" };
        ikinci.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 25, SoilCode = "CL", Description = "Kil", UndrainedStrength = 60 });
        p.Boreholes.Add(ikinci);
        p.Soil.GroundWaterLevel = 2;
        return p;
    }

    private static MainForm AnaPencere(ProjectData proje)
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Iksa = 1, Kazik = 1, Leak = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        // Loads the project with a null second argument; DoEvents then lets the posted UI work run
        // before a tab is selected.
        typeof(MainForm).GetMethod("LoadProjectToScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(form, new object?[] { proje, null });
        Application.DoEvents();
        return form;
    }

    /// <summary>Selects the module's tab (the module is built then) and returns the module.</summary>
    private static T Sekme<T>(MainForm ana, string sekme, string alan) where T : Control
    {
        var sekmeler = (TabControl)ana.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == sekme);
        // Selecting the tab builds the module, so the helper polls until the field is set instead
        // of reading it at once.
        Assert.True(Yansima.Bekle(() => Yansima.Alan<T>(ana, alan) != null));
        return Yansima.Alan<T>(ana, alan);
    }

    private static DiyalogSurucu EvetDiyenSurucu()
    {
        var s = new DiyalogSurucu();
        s.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), DiyalogSurucu.Evet);
        // A dialog that no rule closes is closed after 30 s, so a failing step cannot hang the run.
        var acilis = new Dictionary<Form, DateTime>();
        // Records when each modal form is first checked and matches it once more than 30 s have
        // passed; a form seen at 0 s stays open through checks at 10 s and 29 s and is closed at
        // the first check after 30 s.
        s.Ekle<Form>(f => f.Modal && (DateTime.Now - (acilis.TryGetValue(f, out var t) ? t : acilis[f] = DateTime.Now)).TotalSeconds > 30, f => f.Close());
        return s;
    }

    /// <summary>
    /// The pile tab with the host's soil taken over ("Kuvvet aktar"), an 8 × 6 m area and the
    /// default grid layout of Ø80 piles at 2.4 m laid out from the plan pages.
    /// </summary>
    private static (KazikModulu Modul, KazikPlanSekmesi Plan) KazikSekmesi(MainForm ana, DiyalogSurucu surucu)
    {
        // Registered before the tab opens, so the transferred-data window that the takeover can
        // show gets closed.
        surucu.Ekle<KazikTemelleri.Ui.AktarilanVerilerPenceresi>(_ => true, f => f.Close());
        var modul = Sekme<KazikModulu>(ana, "tabPile", "_kazikModul");
        var akis = Yansima.Alan<FlowLayoutPanel>(modul, "akisCubugu");
        ((Button)akis.Controls[akis.Controls.Count - 1]).PerformClick();
        var plan = Yansima.Alan<KazikPlanSekmesi>(modul, "planSekmesi");
        Assert.True(plan.Durum.Proje.Zemin.Var);
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenGenislikNum").Value = 8;
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenBoyNum").Value = 6;
        // Page 1 builds the 8 × 6 m rectangle; page 2 sets 2.4 m in both directions and lays out
        // the pile array.
        plan.SayfayaGit(1);
        Yansima.Alan<Button>(plan, "dikdortgenOlusturDugmesi").PerformClick();
        plan.SayfayaGit(2);
        Yansima.Alan<NumericUpDown>(plan, "kesitNum1").Value = 2.4m;
        Yansima.Alan<NumericUpDown>(plan, "kesitNum2").Value = 2.4m;
        Yansima.Alan<Button>(plan, "diziDugmesi1").PerformClick();
        Assert.True(plan.Durum.Proje.Kaziklar.Count > 1);
        return (modul, plan);
    }

    /// <summary>Types G and Q (kN) into the D column of the Yükler grid and presses Uygula.</summary>
    private static KazikTemelleri.Ui.Sekmeler.YuklerSekmesi YukleriGir(KazikModulu modul, double g, double q)
    {
        var yukler = Yansima.Alan<KazikTemelleri.Ui.Sekmeler.YuklerSekmesi>(modul, "yuklerSekmesi");
        var tablo = Yansima.Alan<DataGridView>(yukler, "_yukTablosu");
        // Values are written in the current culture so the grid parses them as typed input; column
        // 1 of rows 0 and 1 holds G and Q.
        tablo.Rows[0].Cells[1].Value = g.ToString(System.Globalization.CultureInfo.CurrentCulture);
        tablo.Rows[1].Cells[1].Value = q.ToString(System.Globalization.CultureInfo.CurrentCulture);
        Goster(Yansima.Alan<Button>(yukler, "_uygulaButonu")).PerformClick();
        return yukler;
    }

    /// <summary>Brings the pages that hold the control to the front, as the user does before clicking in it.</summary>
    private static T Goster<T>(T c) where T : Control
    {
        // Walks up from the control and selects each TabPage inside its TabControl, then pumps
        // messages so the selections take effect.
        for (Control? p = c; p != null; p = p.Parent)
            if (p is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
        return c;
    }

    [Fact]
    public void Kazik_YuklerTablosununYukleriUygulaIleKazikZarfinaGider()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());
        var (modul, plan) = KazikSekmesi(ana, surucu);

        // With G = 9000 and Q = 3150, the piles' service loads must add up to 9000 + 3150 = 12150
        // kN.
        var yukler = YukleriGir(modul, 9000, 3150);

        var proje = plan.Durum.Proje;
        Assert.Equal(9000, proje.YapiYukleri.G.VKn, 6);
        Assert.Equal(3150, proje.YapiYukleri.Q.VKn, 6);
        // The load name column keeps its name.
        Assert.Equal("G", Yansima.Alan<DataGridView>(yukler, "_yukTablosu").Rows[0].Cells[0].Value);
        // The pile envelope carries the typed service load G + Q over the piles.
        var zarf = yukler.SonZarf!;
        Assert.True(zarf.Hesaplandi);
        Assert.Equal(12150, zarf.Kaziklar.Sum(k => k.NServisKn), 0);
    }

    /// <summary>Mono's save dialog: the path is typed into its name box and saved.</summary>
    private static void KayitYolu(DiyalogSurucu surucu, string yol) => surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm", f =>
    {
        DiyalogSurucu.Tumu(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = yol;
        DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
    });

    /// <summary>The pile tab's Word report (with its workbook beside it), from the module's report menu.</summary>
    private static string KazikRaporu(MainForm ana, DiyalogSurucu surucu, string klasor)
    {
        // Confirms the report identity dialog and presses "Yine de devam et" on the prompt that
        // offers it; the save path is set before the report menu is clicked.
        surucu.Ekle<KazikTemelleri.Ui.RaporKimlikPenceresi>(_ => true, d => Yansima.Alan<Button>(d, "btn_Tamam").PerformClick());
        surucu.Ekle<Form>(f => DiyalogSurucu.Tumu(f).OfType<Button>().Any(b => b.Text == "Yine de devam et"),
            f => DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Yine de devam et").PerformClick());
        string yol = Path.Combine(klasor, "rapor.docx");
        KayitYolu(surucu, yol);
        var (modul, _) = KazikSekmesi(ana, surucu);
        Yansima.Alan<ToolStripMenuItem>(modul, "raporMenusu").PerformClick();
        Assert.True(File.Exists(yol));
        return yol;
    }

    [Fact]
    public void Kazik_YerlesimTipiSecimiKuralaGider()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());
        var (_, plan) = KazikSekmesi(ana, surucu);

        // Picks the layout type by its enum name and reruns the array, so the rule must store that
        // type.
        Yansima.Alan<ComboBox>(plan, "kesitSecimCb").SelectedItem = nameof(KazikTemelleri.Domain.KazikYerlesimTipi.KitaKatmerli);
        Yansima.Alan<Button>(plan, "diziDugmesi1").PerformClick();
        Assert.Equal(KazikTemelleri.Domain.KazikYerlesimTipi.KitaKatmerli, plan.Durum.Proje.Kural.Tip);
    }

    [Fact]
    public void Kazik_RaporExcelEkiEksenelOturmaSayfasiOturmaVeYukuKendiSutunundaVerir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());

        string rapor = KazikRaporu(ana, surucu, kok.Kok);

        // The workbook sits beside the report under the report's name.
        string ek = Directory.GetFiles(kok.Kok).Single(f => f != rapor && Path.GetFileName(f).StartsWith("rapor"));
        XNamespace x = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        using var z = ZipFile.OpenRead(ek);
        XDocument Oku(string ad) { using var a = z.GetEntry(ad)!.Open(); return XDocument.Load(a); }
        var sayfalar = Oku("xl/workbook.xml").Descendants(x + "sheet").Select(s => (string)s.Attribute("name")!).ToList();
        // The sheet file is chosen by the sheet's position in workbook.xml plus one, so a third
        // sheet maps to sheet3.xml.
        var satirlar = Oku($"xl/worksheets/sheet{sayfalar.IndexOf("Eksenel oturma") + 1}.xml").Descendants(x + "row")
            .Select(r => r.Elements(x + "c").Select(c => string.Concat(c.Descendants(x + "t").Concat(c.Elements(x + "v")).Select(e => e.Value))).ToList()).ToList();
        Assert.Equal(new[] { "Oturma (mm)", "Yük (kN)" }, satirlar[0]);
        var plan = Yansima.Alan<KazikPlanSekmesi>(Yansima.Alan<KazikModulu>(ana, "_kazikModul"), "planSekmesi");
        // Recomputes the load-settlement curve from the plan's project, so the sheet must have one
        // row per point after the header.
        var egri = EksenelYukOturma.Hesapla(plan.Durum.Proje.HesapProjesi()).Egri;
        Assert.Equal(egri.Count, satirlar.Count - 1);
        var son = satirlar[^1].Select(d => double.Parse(d, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        // Settlement is stored in metres, so the sheet's millimetre column equals OturmaM × 1000.
        Assert.Equal(egri[^1].OturmaM * 1000, son[0], 6);
        Assert.Equal(egri[^1].YukKn, son[1], 6);
    }

    // ---- Excavation support ----

    private static IksaWorkspaceControl IksaSekmesi(MainForm ana)
    {
        // Sets a bored-pile wall, 8 m of excavation and a 16 m wall, then rebuilds the stages and
        // calls the private section-change handler so the controls pick up the new section.
        var alan = Sekme<IksaWorkspaceControl>(ana, "tabShoring", "_shoringWorkspace");
        var kesit = alan.Proje.ActiveSection;
        kesit.WallType = Iksa.Core.Domain.WallType.BoredPile;
        kesit.Excavation.Height = 8.0;
        kesit.Wall.Height = 16.0;
        kesit.RebuildStages(alan.Proje.AnalysisOptions);
        typeof(IksaWorkspaceControl).GetMethod("OnSectionStripChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(alan, null);
        return alan;
    }

    /// <summary>
    /// Depth-first search that returns the control itself or its first descendant of type T;
    /// without a match the result is null.
    /// </summary>
    private static T Bul<T>(Control kok) where T : Control =>
        kok is T t ? t : kok.Controls.Cast<Control>().Select(Bul<T>).FirstOrDefault(c => c != null)!;

    private static string Sayi(double d) => d.ToString(System.Globalization.CultureInfo.CurrentCulture);

    [Fact]
    public void Iksa_PayandaVeSursarjTablolariHerDegeriKendiAlaninaYazarPayandaKuvvetAlir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var ana = AnaPencere(HostProjesi());
        var alan = IksaSekmesi(ana);
        var kesit = alan.Proje.ActiveSection;

        var payanda = Bul<StrutSectionControl>(alan);
        Goster(Yansima.Alan<Button>(payanda, "_btnAdd")).PerformClick();
        var tablo = Yansima.Alan<DataGridView>(payanda, "_grid");
        // Cells 1, 2 and 5 must land in depth, length and spacing, while the diameter keeps 0.812.
        tablo.Rows[0].Cells[1].Value = Sayi(3.5);
        tablo.Rows[0].Cells[2].Value = Sayi(18);
        tablo.Rows[0].Cells[5].Value = Sayi(5);
        var destek = Assert.Single(kesit.Struts);
        Assert.Equal((3.5, 18.0, 5.0, 0.812), (destek.Depth, destek.Length, destek.Spacing, destek.Diameter));

        var sursarj = Bul<SurchargeSectionControl>(alan);
        Goster(Yansima.Alan<Button>(sursarj, "_addUniformButton")).PerformClick();
        var yukTablosu = Yansima.Alan<DataGridView>(sursarj, "_uniformGrid");
        // Column 2 of the newest uniform row holds the load, so the last surcharge must carry 15.
        yukTablosu.Rows[yukTablosu.Rows.Count - 1].Cells[2].Value = Sayi(15);
        Assert.Equal(15, kesit.Surcharges.Last().Load, 6);

        alan.SizmaIcinAnalizKos();

        // Reads the outcome stored for this section; its final stage must hold a single strut
        // support at 3.5 m with a nonzero force.
        var sonuc = Yansima.Alan<StampedResultStore<SectionAnalysisOutcome>>(alan, "_analysisStore").Get(kesit)!.Result!;
        var son = sonuc.Stages.Last().Analysis.WallSpringSolution;
        var kuvvet = Assert.Single(son.Supports, s => s.Kind == WallSpringSupportKind.Strut);
        Assert.Equal(3.5, kuvvet.Depth, 2);
        Assert.True(Math.Abs(kuvvet.TotalHorizontalLoad) > 0);
        // The buckling check of the checks page takes the strut's force from the solution.
        var kontroller = Bul<ChecksSectionControl>(alan);
        kontroller.RunAllChecks();
        var satir = Yansima.Alan<DataGridView>(kontroller, "_grid").Rows.Cast<DataGridViewRow>()
            .Single(r => (r.Cells[2].Value as string ?? "").StartsWith("Dikme 1 kuvveti"));
        // A value other than "VARSAYIM" shows that the check took the strut force from the
        // solution.
        Assert.NotEqual("VARSAYIM", satir.Cells[3].Value);
    }

    // ---- Seepage ----

    [Fact]
    public void Sizma_AyarlardaSecilenKararliRejimKararliCozumKosar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());
        var sizma = Sekme<SizmaModulu>(ana, "tabSizma", "_garnerexModul");
        // Clicks this menu first; the settings rule is then registered before ayarlarMenu opens
        // the window, which picks regime index 0 and confirms.
        Yansima.Alan<ToolStripMenuItem>(sizma, "geo5IksaMenu").PerformClick();
        surucu.Ekle<QuadeLin.Garnerex.Ui.AyarlarPenceresi>(_ => true, f =>
        {
            Yansima.Alan<ComboBox>(f, "comboAkisRejimi").SelectedIndex = 0;
            Yansima.Alan<Button>(f, "buttonTamam").PerformClick();
        });
        Yansima.Alan<ToolStripMenuItem>(sizma, "ayarlarMenu").PerformClick();

        var sekme = Yansima.Alan<QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi>(sizma, "analizSekmesi");
        QuadeLin.Garnerex.Fem.SizmaSonucu? sonuc = null;
        // The result arrives through Cozuldu after the private Coz handler is invoked like a
        // button click, and the test waits up to 180000 ms for it.
        sekme.Cozuldu += s => sonuc = s;
        typeof(QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi).GetMethod("Coz", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(sekme, new object?[] { null, EventArgs.Empty });
        Assert.True(Yansima.Bekle(() => sonuc != null, 180000));

        // On failure, the solver's notes become the assertion message.
        Assert.True(sonuc!.Basarili, string.Join("; ", sonuc.Notlar));
        // The steady regime solves once; the time-dependent one would leave its time steps.
        Assert.True(sekme.SonPaket is { Zaman: null }, "no steady package");
    }
}
