/*
 * These tests drive the piled-foundation window by opening it through GomuluOlarakOlustur and
 * loading the MustangIsland benchmark as project text. Tabs are found by a recursive control
 * search, and their private controls and fields are reached by name through Yansima.Alan. The
 * shared helpers build up state in a fixed order: lay piles on an 8 × 6 m area, optionally
 * distribute loads and solve, then switch to the analysis tab and refresh it. Results are checked
 * against direct calls to the calculation classes with the same inputs. Each test holds a
 * MesajKapatici for its whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using KazikTemelleri.Ui;
using KazikTemelleri.Ui.Sekmeler;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Kazıklı temeller penceresi: pencere ana pencerenin açtığı gibi GomuluOlarakOlustur ile açılır; plan,
/// zemin ve analiz sekmelerinin işleri düğmeleriyle yürütülür.
/// </summary>
[Collection("Genel")]
public class KazikUiTests
{
    private static KazikTemelleri.Ui.MainForm PencereAc()
    {
        // When DISPLAY is unset the window is pointed at display :99; a value that is already set
        // is left alone.
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
        var form = KazikTemelleri.Ui.MainForm.GomuluOlarakOlustur(() => null);
        form.Show();
        // The benchmark model is written to project text and read back, so every test starts from
        // the same project by the same path a saved file takes.
        form.ProjeyiMetindenOku(KazikProjeDosyasi.MetneYaz(KiyaslamaOrnekleri.MustangIsland().Model));
        return form;
    }

    /// <summary>
    /// Depth-first search that checks the root itself before its children, in Controls order. It
    /// returns the first match, or null when nothing matches.
    /// </summary>
    private static T Bul<T>(Control kok) where T : Control
    {
        if (kok is T t) return t;
        foreach (Control alt in kok.Controls)
        {
            var b = Bul<T>(alt);
            if (b != null) return b;
        }
        return null!;
    }

    /// <summary>A button only clicks on its page, as it would for the user.</summary>
    private static void Tikla(KazikPlanSekmesi plan, int sayfa, string dugme)
    {
        // PerformClick does nothing for a button that cannot be selected, so its page is shown
        // first.
        plan.SayfayaGit(sayfa);
        Yansima.Alan<Button>(plan, dugme).PerformClick();
    }

    /// <summary>An 8 × 6 m rectangle on the area page, then the layout from the pile page.</summary>
    private static KazikPlanSekmesi AlanVeKaziklariKur(Form form)
    {
        var plan = Bul<KazikPlanSekmesi>(form);
        // Width 8 and length 6 give the 48 m² area that the tests check.
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenGenislikNum").Value = 8;
        Yansima.Alan<NumericUpDown>(plan, "dikdortgenBoyNum").Value = 6;
        Tikla(plan, 1, "dikdortgenOlusturDugmesi");
        Tikla(plan, 2, "diziDugmesi1");
        return plan;
    }

    private static AnalizSekmesi AnalizeGec(Form form)
    {
        // The analysis tab is selected before it is looked up. Tazele then makes it read the piles
        // and loads laid out so far.
        Yansima.Alan<TabControl>(form, "sekmeler").SelectedTab = Yansima.Alan<TabPage>(form, "analizSayfasi");
        var analiz = Bul<AnalizSekmesi>(form);
        analiz.Tazele();
        return analiz;
    }

    private static void AdimCalistir(AnalizSekmesi analiz, int adim) =>
        Yansima.Alan<FlowLayoutPanel>(analiz, "adimDugmeleri").Controls.OfType<Button>().Single(c => c.Tag is int a && a == adim).PerformClick();

    /// <summary>A manual G load with horizontal parts is distributed to the piles, pile 4 being Ø1.20,
    /// and the multi-pile solve runs.</summary>
    private static KazikPlanSekmesi CokluCozumKur(Form form)
    {
        var plan = AlanVeKaziklariKur(form);
        // Index 3 is the pile that later checks expect as No 4, the governing pile.
        plan.Durum.Proje.Kaziklar[3].CapM = 1.2;
        plan.Durum.Proje.YapiYukleri.G = new YapiYuku { VKn = 4000, HxKn = 300, HyKn = 100 };
        var yukler = Yansima.Alan<YuklerSekmesi>(form, "yuklerSekmesi");
        yukler.Tazele();
        // The tab is refreshed before DagitKos, so the distribution sees the G load just set.
        yukler.DagitKos();
        // KosGerekirse returning true means the multi-pile solve actually ran.
        Assert.True(Yansima.Alan<GorsellerSekmesi>(form, "gorsellerSekmesi").KosGerekirse());
        return plan;
    }

    [Fact]
    public void Plan_DikdortgenAlanaKazikDizilirVeGeriAlinir()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = Bul<KazikPlanSekmesi>(form);
        // The pile count of the loaded benchmark, before the layout, which undo must restore.
        int onceki = plan.Durum.Proje.Kaziklar.Count;

        AlanVeKaziklariKur(form);

        var m = plan.Durum.Proje;
        // 8 m × 6 m = 48 m², checked to six decimals.
        Assert.Equal(48.0, m.Alan.AlanM2, 6);
        Assert.True(m.Kaziklar.Count > 1);
        Assert.All(m.Kaziklar, k => Assert.True(m.Alan.Iceride(k.Nokta)));
        Assert.Contains(m.Kaziklar.Count + " kazık", Yansima.Alan<Label>(plan, "kesitEtiketi").Text);

        // cizimDugmesi5 on page 3 goes back to the count before the layout, and cizimDugmesi6 then
        // brings the laid-out piles back.
        Tikla(plan, 3, "cizimDugmesi5");
        Assert.Equal(onceki, plan.Durum.Proje.Kaziklar.Count);
        Tikla(plan, 3, "cizimDugmesi6");
        Assert.Equal(m.Kaziklar.Count, plan.Durum.Proje.Kaziklar.Count);
    }

    [Fact]
    public void Plan_KaziklarTemizlenirVeNumaralanir()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = AlanVeKaziklariKur(form);
        int adet = plan.Durum.Proje.Kaziklar.Count;

        Tikla(plan, 3, "numaralaDugmesi");
        // After sorting, the numbers must be exactly 1..adet: no gaps and no duplicates.
        Assert.Equal(Enumerable.Range(1, adet), plan.Durum.Proje.Kaziklar.Select(k => k.No).OrderBy(n => n));

        Tikla(plan, 2, "diziDugmesi2");
        Assert.Empty(plan.Durum.Proje.Kaziklar);
        // Clearing forbids no location: the next layout puts the same piles back.
        Tikla(plan, 2, "diziDugmesi1");
        Assert.Equal(adet, plan.Durum.Proje.Kaziklar.Count);
    }

    [Fact]
    public void Zemin_YuklenenProfilTablolaraDoluyor()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = Bul<KazikPlanSekmesi>(form);
        var ust = Yansima.Alan<DataGridView>(plan.Zemin, "ustTablo");
        var alt = Yansima.Alan<DataGridView>(plan.Zemin, "altTablo");
        // Layers ordered top elevation first, the order both grids are expected to show.
        var tabakalar = plan.Durum.Proje.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM).ToList();

        // The grid's blank insert row is excluded from both counts.
        Assert.Equal(tabakalar.Count, ust.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
        Assert.Equal(tabakalar.Select(t => t.Ad), alt.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value as string));
    }

    [Fact]
    public void Analiz_TumBolumlerKosarVeRaporYazilir()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = AlanVeKaziklariKur(form);
        var analiz = AnalizeGec(form);
        var calistir = Yansima.Alan<Button>(analiz, "runButton");
        Assert.True(calistir.Enabled);

        calistir.PerformClick();

        string rapor = Yansima.Alan<TextBox>(analiz, "reportTextBox").Text;
        var adimlar = Yansima.Alan<List<int>>(analiz, "gosterilenAdimlar");
        // The summary is everything before "DETAY". If the marker is missing, IndexOf gives −1 and
        // Substring throws.
        string ozet = rapor.Substring(0, rapor.IndexOf("DETAY", StringComparison.Ordinal));
        // Multiline lets ^ match at each line start, so each shown step must give exactly one
        // indented "N. " line.
        Assert.Equal(adimlar.Count, Regex.Matches(ozet, @"^\s+\d+\. ", RegexOptions.Multiline).Count);
        Assert.DoesNotContain("HATA", ozet);
        Assert.True(plan.Durum.AnalizKostu);
        // The axial capacity section reports the capacity of the project's pile.
        var kapasite = DuseyKapasite.Hesapla(plan.Durum.Proje.HesapProjesi(), 0, null);
        Assert.Contains(string.Join(Environment.NewLine, kapasite.Notlar), rapor);
    }

    [Fact]
    public void Analiz_YanalDugmesiPyCozumunuYazarVeCizer()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = AlanVeKaziklariKur(form);
        var analiz = AnalizeGec(form);
        // H and M0 are read from the same fields the lateral button reads.
        double h = (double)Yansima.Alan<NumericUpDown>(analiz, "row5Numeric").Value;
        double m0 = (double)Yansima.Alan<NumericUpDown>(analiz, "row6Numeric").Value;

        Yansima.Alan<Button>(analiz, "action1Button").PerformClick();

        var m = plan.Durum.Proje;
        // The p-multiplier is chosen from the automatic group solution for this layout and
        // diameter, as the button is expected to do.
        var karar = PCarpaniSecimi.Sec(null, GrupOtomatik.Coz(m.Kaziklar, m.Kazik.CapM));
        var beklenen = YanalYukCozucu.Coz(m.HesapProjesi(), h, m0, null, karar.PCarpani, 0, 0);
        Assert.True(beklenen.Hesaplandi);
        // The label starts with the head deflection in mm, for example Y0M 0.004 gives "4",
        // formatted in the current culture.
        Assert.StartsWith((beklenen.Y0M * 1000).ToString(), Yansima.Alan<Label>(analiz, "summaryLabel").Text);
        var seriler = Yansima.Alan<List<EgriTuvali.Seri>>(Yansima.Alan<EgriTuvali>(analiz, "chartCanvas"), "seriler");
        Assert.Single(seriler);
        // One plotted point per depth of the solution.
        Assert.Equal(beklenen.KotM.Length, seriler[0].Noktalar.Count);
    }

    [Fact]
    public void Analiz_TasarimZarfiEgrisiYonetenKazigiCizer()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = CokluCozumKur(form);
        var analiz = AnalizeGec(form);

        // Step 23 builds the design envelope on the multi-pile solve.
        AdimCalistir(analiz, 23);

        var zarf = plan.Durum.SonTasarimZarfi!;
        Assert.Equal(4, zarf.YonetenKazikNo);
        // The last curve is the combined moment of the governing pile, whose peak is the envelope's.
        var seriler = Yansima.Alan<List<EgriTuvali.Seri>>(Yansima.Alan<EgriTuvali>(analiz, "chartCanvas"), "seriler");
        // Item1 of each point holds the moment, so the largest x of the last curve must equal the
        // envelope's peak.
        Assert.Equal(zarf.EnBuyukBirlesikKnM, seriler[seriler.Count - 1].Noktalar.Max(n => n.Item1), 6);
    }

    [Fact]
    public void Gorseller_GirdiDegisinceCokluCozumYenidenKurulur()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var plan = CokluCozumKur(form);
        var gorseller = Yansima.Alan<GorsellerSekmesi>(form, "gorsellerSekmesi");

        // The window refreshes the tab after an input change; the next solve uses the new diameter.
        plan.Durum.Proje.Kaziklar[3].CapM = 0.9;
        gorseller.Tazele();
        Yansima.Alan<TabControl>(form, "sekmeler").SelectedTab = Yansima.Alan<TabPage>(form, "gorsellerSayfasi");
        Yansima.Alan<Button>(gorseller, "btnTablo").PerformClick();

        // The rebuilt solve must carry the new 0.9 m diameter for pile 4.
        Assert.Equal(0.9, plan.Durum.SonCokluCozum!.Kaziklar.Single(k => k.No == 4).CapM, 6);
    }

    [Fact]
    public void Analiz_BagKirisiKomsuKazikYokkenDurur()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var m = AlanVeKaziklariKur(form).Durum.Proje;
        // Two piles 6 m apart, a column combination and a nonzero SDS.
        m.Kaziklar.RemoveRange(2, m.Kaziklar.Count - 2);
        // The second pile sits 6 m along X from the first, beyond the 5 m search distance.
        m.Kaziklar[1].X = m.Kaziklar[0].X + 6.0;
        m.Kaziklar[1].Y = m.Kaziklar[0].Y;
        m.KombinasyonYukleri.Add(new KombinasyonYuku { Kombinasyon = "G+Q", Eleman = "S1", NKn = 1200 });
        m.SdsG = 0.4;
        var analiz = AnalizeGec(form);

        // With no pile within 5 m the step reports it and stops.
        Assert.Null(Record.Exception(() => AdimCalistir(analiz, 21)));
    }

    [Fact]
    public void Kesit_NotuRadyeAlaniniVeBodrumKotunuVerir()
    {
        using var kapatici = new MesajKapatici();
        using var form = PencereAc();
        var durum = AlanVeKaziklariKur(form).Durum;
        var m = durum.Proje;
        // Single throws unless exactly one note starts with "Radye alanı".
        string not = durum.Kesit().Notlar.Single(n => n.StartsWith("Radye alanı"));
        // The area prints as 48 with no decimals. The basement elevation uses one decimal in the
        // shared culture.
        Assert.StartsWith("Radye alanı 48 m² · bodrum +" + m.Zemin.UstKotM.ToString("f1", QuadeLin.Ortak.OrtakDil.Kultur) + " /", not);
    }

    [Fact]
    public void Durum_ProjeMetniyleKaydedilipYenidenYuklenir()
    {
        using var kapatici = new MesajKapatici();
        string metin;
        int adet;
        // The first window is disposed at the end of this block, so only the saved text carries
        // over.
        using (var form = PencereAc())
        {
            var plan = AlanVeKaziklariKur(form);
            adet = plan.Durum.Proje.Kaziklar.Count;
            metin = form.ProjeyiMetneYaz();
        }

        // The second window is never shown; reading the text alone must rebuild the piles and the
        // 48 m² area.
        using var ikinci = KazikTemelleri.Ui.MainForm.GomuluOlarakOlustur(() => null);
        ikinci.ProjeyiMetindenOku(metin);
        var yeni = Bul<KazikPlanSekmesi>(ikinci);
        Assert.Equal(adet, yeni.Durum.Proje.Kaziklar.Count);
        Assert.Equal(48.0, yeni.Durum.Proje.Alan.AlanM2, 6);
    }
}
