/*
 * Drives the main window and its Tools and CPT screens the way a user would, not through the
 * calculation classes. Each test opens a MainForm under a licence session, clicks menu items or
 * buttons, and reads the results back from the windows' grids, text boxes and labels. Private
 * fields are reached by reflection through Yansima.Alan. The helpers walk the control tree depth
 * first and find a tool window by its title, so each test needs exactly one matching menu item and
 * one open window. Every test holds a GeciciKullaniciKoku and a MesajKapatici for its whole run.
 */
using BrireVio.AracEkranlari;
using GeoShared;
using QuadeLin.Araclar;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Veri;
using Xunit;

namespace BrireVio.Tests;

/// <summary>The main window's log-out, two Tools menu screens and the CPT module's liquefaction warning.</summary>
[Collection("Genel")]
public class Araclar2Tests
{
    private static MainForm AnaPencere()
    {
        // The session has 3600 s left and sets each listed ModulesDto flag to 1. That keeps the
        // session from ending during a test and gives the module menus a licence to check against.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        // The form is shown before it is returned, so its handle and child controls exist before a
        // test clicks into it.
        form.Show();
        return form;
    }

    private static ToolStripMenuItem Menu(MainForm form, string ad) => Yansima.Alan<ToolStripMenuItem>(form, ad);

    /// <summary>
    /// Yields the controls in pre-order: each control comes before its own descendants, recursing
    /// through every level of nesting.
    /// </summary>
    private static IEnumerable<Control> Tum(Control k)
    {
        foreach (Control c in k.Controls)
        {
            yield return c;
            foreach (var a in Tum(c)) yield return a;
        }
    }

    /// <summary>Tools menu item of the tool, clicked; the tool window it opens.</summary>
    private static AracForm AracAc(MainForm form, string ad)
    {
        // Single throws if no Tools item, or more than one, has this text. A tool window with the
        // same title left open by an earlier test makes the second Single fail in the same way.
        Menu(form, "mnuTools").DropDownItems.OfType<ToolStripMenuItem>().Single(o => o.Text == ad).PerformClick();
        return Application.OpenForms.OfType<AracForm>().Single(f => f.Text == ad);
    }

    /// <summary>
    /// Takes the first read-only grid with four columns as the result grid. From it, returns column
    /// 1 of the last row whose column 0 equals the name, so when a label appears twice the later
    /// row wins.
    /// </summary>
    private static string Deger(AracForm arac, string ad) =>
        (string)Tum(arac).OfType<DataGridView>().First(d => d.ReadOnly && d.ColumnCount == 4)
            .Rows.Cast<DataGridViewRow>().Last(r => (string)r.Cells[0].Value == ad).Cells[1].Value;

    /// <summary>
    /// Logging out with the checkbox ticked in the confirm dialog must dispose the main window and
    /// delete the remember-me file.
    /// </summary>
    [Fact]
    public void HesaptanCikis_KayitliEpostaVeSifreSilinsinIsaretliyse_GirisPenceresininDosyasiSilinir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        string dosya = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            GeoBranding.DataFolder, GeoBranding.AppDirAll, "Remember_for_LoadingManager.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(dosya)!);
        File.WriteAllLines(dosya, new[] { "kayitli@ornek.com", "sifre" });
        // The confirm dialog is modal and blocks PerformClick. The timer is started beforehand so
        // its 100 ms ticks run inside the dialog's own message loop and can answer it.
        using var cevap = new System.Windows.Forms.Timer { Interval = 100 };
        cevap.Tick += (_, _) =>
        {
            var soru = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Çıkış" && f.Visible);
            if (soru == null) return;
            cevap.Stop();
            // Single requires the dialog to hold exactly one CheckBox. Setting DialogResult closes
            // the modal dialog with Yes.
            Tum(soru).OfType<CheckBox>().Single().Checked = true;
            soru.DialogResult = DialogResult.Yes;
        };
        cevap.Start();
        try
        {
            var form = AnaPencere();
            Menu(form, "hesaptanÇıkışYapToolStripMenuItem").PerformClick();
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists(dosya));
        }
        finally { File.Delete(dosya); }
    }

    /// <summary>
    /// SPT-N 8/15/28/45 in the layers 0–5, 5–12, 12–20, 20–30 m: N̄60 = 30 / (5/8 + 7/15 + 8/28 + 10/45)
    /// = 18.75, so 15 &lt; N̄60 ≤ 50 gives ZD; the table has no Vs, so there is no average V.
    /// </summary>
    [Fact]
    public void YerelZeminSinifi_KatmanTablosununNDegerleriN60OrtalamasinaDerinlikAraliklariKalinligaGider()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var arac = AracAc(form, new TbdyZeminSinifiTanim().Ad);
        var tablo = Yansima.Alan<Dictionary<string, DataGridView>>(arac, "_tablo")["zemin-katmanlari"];
        // Clearing the rows first removes the default rows, so only these four layers enter the
        // average.
        tablo.Rows.Clear();
        tablo.Rows.Add("0 – 5", "8", "", "", "ng");
        tablo.Rows.Add("5 – 12", "15", "", "", "ng");
        tablo.Rows.Add("12 – 20", "28", "", "", "ng");
        tablo.Rows.Add("20 – 30", "45", "", "", "ng");
        Tum(arac).OfType<Button>().Single(b => b.Text == "Hesapla").PerformClick();

        // The exact value is 30 / 1.59960 = 18.7547. Assert.Equal with precision 3 rounds both
        // sides to 18.755, which is why the expected value is 18.755 rather than the 18.75 in the
        // summary.
        Assert.Equal(18.755, double.Parse(Deger(arac, "Ortalama N"), QuadeLin.Ortak.OrtakDil.Kultur), 3);
        Assert.Equal("<yok>", Deger(arac, "Ortalama V"));
        Assert.Equal("ZD", Deger(arac, "Yerel zemin sınıfı (DBYBHY)"));
        // If the tool did not read the "a – b" depth text as a thickness, a warning naming the
        // row's thickness would appear here.
        Assert.DoesNotContain("satırdaki kalınlık", Yansima.Alan<TextBox>(arac, "_uyari").Text);
        form.Close();
    }

    [Fact]
    public void ElekAnalizi_TurkcedeTurkceAcilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var arac = AracAc(form, "Elek Analizi (ASTM D6913 / TS 1500+A1)");
        var tablo = Yansima.Alan<Dictionary<string, DataGridView>>(arac, "_tablo")["elek_analizi"];
        Assert.Equal("Açıklık (mm)", tablo.Columns[0].HeaderText);
        Assert.Contains("Çakıl (> 4.76 mm), %", Tum(arac).OfType<DataGridView>().First(d => d.ReadOnly && d.ColumnCount == 4)
            .Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value as string));
        form.Close();
    }

    /// <summary>Modules › CPT with a sounding whose Ic runs through the sand–clay transition band (2.4–2.6).</summary>
    [Fact]
    public void CptSivilasma_GecisAraligiUyarisiIcEsiginiYazar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        // Readings are spaced 0.1 m down to 6.0 m with qc fixed at 2 MPa and fs rising from 6.5 to
        // 95 kPa. Rounding i × 0.1 to three places keeps depths such as 0.3 exact rather than
        // 0.30000000000000004.
        Menu(form, "mnuModuleCpt").PerformClick();
        var cpt = Yansima.Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
        // The module's current project is written to text, parsed, extended and read back. The
        // sounding therefore enters through the same file format the module saves, not through its
        // internal state.
        var model = CptProjeDosyasi.MetindenOku(cpt.ProjeyiMetneYaz());
        var s = new CptSondaj { Ad = "CPT-1", YassDerinligi = 1.0 };
        for (int i = 1; i <= 60; i++)
            s.Okumalar.Add(new CptOkuma { Z = Math.Round(i * 0.1, 3), QcMPa = 2.0, FsKPa = 5.0 + i * 1.5 });
        model.Sondajlar.Add(s);
        cpt.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(model));
        Yansima.Alan<Button>(cpt, "hesaplaDugmesi").PerformClick();

        var uyarilar = Yansima.Alan<Label>(Yansima.Alan<Control>(cpt, "sivilasmaSekmesi"), "_uyarilar").Text;
        Assert.Contains("kum-kil geçiş aralığında", uyarilar);
        // The [.,] class accepts either decimal separator, so the check does not depend on the
        // culture that formatted the threshold.
        Assert.Matches(@"Ic ≤ 2[.,]6 eşiğiyle", uyarilar);
    }
}
