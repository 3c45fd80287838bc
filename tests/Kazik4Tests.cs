using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.Models;
using GeoShared;
using KazikTemelleri.Hesap;
using Xunit;
using KazikModulu = KazikTemelleri.Ui.MainForm;
using KazikPlanSekmesi = KazikTemelleri.Ui.Sekmeler.KazikPlanSekmesi;

namespace BrireVio.Tests;

/// <summary>
/// The pile tab of the main window: the report's smallest spacing of the laid layout and
/// the analysis tab's axial load–settlement curve.
/// </summary>
[Collection("Genel")]
public sealed class Kazik4Tests
{
    static Kazik4Tests()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
    }

    private static ProjectData HostProjesi()
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Deneme";
        var b = p.Boreholes[0];
        b.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "SM", Description = "Gevşek kum", FrictionAngle = 30, FineContent = 15 });
        b.Layers.Add(new SoilLayer { TopElevation = 6, BottomElevation = 30, SoilCode = "SP", Description = "Sıkı kum", FrictionAngle = 34 });
        b.SptRecords.Add(new SptRecord { Elevation = 3, N0_15 = 3, N15_30 = 4, N30_45 = 5 });
        b.SptRecords.Add(new SptRecord { Elevation = 9, N0_15 = 10, N15_30 = 14, N30_45 = 16 });
        p.Soil.GroundWaterLevel = 2;
        return p;
    }

    private static MainForm AnaPencere(ProjectData proje)
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Kazik = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        typeof(MainForm).GetMethod("LoadProjectToScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(form, new object?[] { proje, null });
        Application.DoEvents();
        return form;
    }

    private static DiyalogSurucu EvetDiyenSurucu()
    {
        var s = new DiyalogSurucu();
        s.Ekle<Form>(f => f.GetType().Name.Contains("MessageBox"), DiyalogSurucu.Evet);
        // A dialog that no rule closes is closed after 30 s, so a failing step cannot hang the run.
        var acilis = new Dictionary<Form, DateTime>();
        s.Ekle<Form>(f => f.Modal && (DateTime.Now - (acilis.TryGetValue(f, out var t) ? t : acilis[f] = DateTime.Now)).TotalSeconds > 30, f => f.Close());
        return s;
    }

    /// <summary>The pile tab with the host's soil taken over ("Kuvvet aktar") and an 8 × 6 m area.</summary>
    private static (KazikModulu Modul, KazikPlanSekmesi Plan) KazikSekmesi(MainForm ana, DiyalogSurucu surucu)
    {
        surucu.Ekle<KazikTemelleri.Ui.AktarilanVerilerPenceresi>(_ => true, f => f.Close());
        var sekmeler = (TabControl)ana.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == "tabPile");
        Assert.True(Yansima.Bekle(() => Yansima.Alan<KazikModulu>(ana, "_kazikModul") != null));
        var modul = Yansima.Alan<KazikModulu>(ana, "_kazikModul");
        var akis = Yansima.Alan<FlowLayoutPanel>(modul, "akisCubugu");
        ((Button)akis.Controls[akis.Controls.Count - 1]).PerformClick();
        var plan = Yansima.Alan<KazikPlanSekmesi>(modul, "planSekmesi");
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenGenislikNum").Value = 8;
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenBoyNum").Value = 6;
        plan.SayfayaGit(1);
        Yansima.Alan<Button>(plan, "dikdortgenOlusturDugmesi").PerformClick();
        return (modul, plan);
    }

    /// <summary>Lays Ø80 piles of the chosen layout type at the X / Y spacing from the pile page.</summary>
    private static void Diz(KazikPlanSekmesi plan, string tip, decimal x, decimal y)
    {
        plan.SayfayaGit(2);
        Yansima.Alan<ComboBox>(plan, "kesitSecimCb").SelectedItem = tip;
        Yansima.Alan<NumericUpDown>(plan, "kesitNum1").Value = x;
        Yansima.Alan<NumericUpDown>(plan, "kesitNum2").Value = y;
        Yansima.Alan<Button>(plan, "diziDugmesi1").PerformClick();
        Assert.True(plan.Durum.Proje.Kaziklar.Count > 1);
    }

    /// <summary>The paragraphs of the Word report written from the module's report menu.</summary>
    private static List<string> Rapor(KazikModulu modul, string[] yol, string dosya)
    {
        yol[0] = dosya;
        Yansima.Alan<ToolStripMenuItem>(modul, "raporMenusu").PerformClick();
        Assert.True(File.Exists(dosya));
        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        using var z = ZipFile.OpenRead(dosya);
        using var akis = z.GetEntry("word/document.xml")!.Open();
        return XDocument.Load(akis).Descendants(w + "p").Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))).ToList();
    }

    private static double EnKucukMerkezUzakligi(KazikPlanSekmesi plan)
    {
        var k = plan.Durum.Proje.Kaziklar;
        return k.SelectMany((a, i) => k.Skip(i + 1).Select(b => a.Nokta.Uzaklik(b.Nokta))).Min();
    }

    [Fact]
    public void Kazik_RaporEnKucukAraligiDizilenKaziklardanVerir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());
        var yol = new string[1];
        surucu.Ekle<KazikTemelleri.Ui.RaporKimlikPenceresi>(_ => true, d => Yansima.Alan<Button>(d, "btn_Tamam").PerformClick());
        surucu.Ekle<Form>(f => DiyalogSurucu.Tumu(f).OfType<Button>().Any(b => b.Text == "Yine de devam et"),
            f => DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Yine de devam et").PerformClick());
        surucu.Ekle<Form>(f => f.GetType().Name == "DialogForm", f =>
        {
            DiyalogSurucu.Tumu(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = yol[0];
            DiyalogSurucu.Tumu(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
        });
        var (modul, plan) = KazikSekmesi(ana, surucu);

        // The grid is laid as triangles of the X box's side: 3.00 m apart, not the 2.4 m Y box.
        Diz(plan, "Izgara", 3.0m, 2.4m);
        Assert.Equal(3.0, EnKucukMerkezUzakligi(plan), 6);
        Assert.Contains("en_kucuk_aralik: 3.00 m", Rapor(modul, yol, Path.Combine(kok.Kok, "izgara.docx")));

        // KitaSekiz lays no ring, so the default ring list does not set its spacing.
        Diz(plan, "KitaSekiz", 2.4m, 2.4m);
        Assert.Equal(2.4, EnKucukMerkezUzakligi(plan), 6);
        Assert.Contains("en_kucuk_aralik: 2.40 m", Rapor(modul, yol, Path.Combine(kok.Kok, "kita.docx")));
    }

    [Fact]
    public void Kazik_AnalizYukOturmaEgrisiOturmayiMilimetreVerir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var surucu = EvetDiyenSurucu();
        using var ana = AnaPencere(HostProjesi());
        var (modul, plan) = KazikSekmesi(ana, surucu);
        Diz(plan, "Izgara", 2.4m, 2.4m);

        var sekmeler = Yansima.Alan<TabControl>(modul, "sekmeler");
        sekmeler.SelectedTab = Yansima.Alan<TabPage>(modul, "analizSayfasi");
        Application.DoEvents();
        var analiz = Yansima.Alan<KazikTemelleri.Ui.Sekmeler.AnalizSekmesi>(Yansima.Alan<Control>(modul, "analizSekmesi"), "_analizSekmesi");
        analiz.Tazele();
        // The step button of the load–settlement curve.
        Yansima.Alan<FlowLayoutPanel>(analiz, "adimDugmeleri").Controls.OfType<Button>().Single(c => c.Tag is 6).PerformClick();

        var m = plan.Durum.Proje;
        var a = m.HesapProjesi();
        var (egri, _) = EksenelYukOturma.DeplasmanEgrisi(a, 0, 30, m.Ayarlar.KilKaliciOran, m.Ayarlar.KayaZKritM);
        Assert.NotEmpty(egri);
        // The largest head settlement of the curve is 0.1·D = 80 mm, not its largest load in kN.
        Assert.Contains($"maks. oturma {egri.Max(p => p.WmaseM) * 1000.0:0.0} mm", Yansima.Alan<Label>(analiz, "summaryLabel").Text);
        // The first load–settlement series puts the head settlement in mm on the displacement axis.
        var tuval = Yansima.Alan<KazikTemelleri.Ui.EgriTuvali>(analiz, "chartCanvas");
        var seriler = Yansima.Alan<List<KazikTemelleri.Ui.EgriTuvali.Seri>>(tuval, "seriler");
        var seri = seriler[0];
        var eksenel = EksenelYukOturma.Hesapla(a, 0, m.Ayarlar.KilKaliciOran, 20, m.Ayarlar.KayaZKritM);
        Assert.NotEmpty(eksenel.Egri);
        Assert.Equal(eksenel.Egri.Select(p => Math.Round(p.OturmaM * 1000.0, 6)), seri.Noktalar.Select(p => Math.Round(p.Item1, 6)));
        // So does the second load–settlement series.
        Assert.Equal(egri.Select(p => Math.Round(p.WmaseM * 1000.0, 6)), seriler[1].Noktalar.Select(p => Math.Round(p.Item1, 6)));
        // The vertical axis holds the load, drawn growing downward.
        Assert.Equal(("Deplasman (mm)", "Yük (kN) — pozitif aşağı", "Yük–oturma Pd ="), (tuval.BaslikX, tuval.BaslikY, seri.Ad));
    }
}
