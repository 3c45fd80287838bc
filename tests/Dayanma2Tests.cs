/*
 * Exercises the retaining-wall module without the main window: Word reports from the installed
 * templates, the Excel wall list, the section wizard form, the relief slab, a weak layer below the
 * base and the well-foundation steps. Nearly every test starts from Duvar, which copies the first
 * default alternative and runs template, ground and soil projection on it, so each test edits its
 * own wall. BelgeMetni turns a generated .docx back into plain text, and the report tests search
 * that text. Tests that change height or soils afterwards repeat ApplyTemplate and ProjectSoils
 * before they analyse.
 */
using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.Models;
using BrireVio.RetainingStructures;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Retaining walls: the shipped Word templates and the retaining-wall jobs not tested elsewhere.</summary>
[Collection("Genel")]
public sealed class Dayanma2Tests
{
    /// <summary>
    /// DeepClone keeps edits off veri.Alternatives[0], and the new Guid makes the copy a distinct
    /// wall. Template, ground and soil projection run in this order. Tests that change Height or
    /// Soils later call ApplyTemplate and ProjectSoils again in the same order.
    /// </summary>
    private static RetainingWallAlternative Duvar(RetainingModuleData veri, RetainingTemplate sablon, string ad)
    {
        var w = veri.Alternatives[0].DeepClone();
        w.Id = Guid.NewGuid();
        w.Name = ad;
        RetainingGeometry.ApplyTemplate(w, sablon);
        RetainingGeometry.EnsureGround(w);
        RetainingGeometry.ProjectSoils(w);
        return w;
    }

    /// <summary>
    /// Joins the text of every w:t element in word/document.xml with no separator, so a word split
    /// across runs is rejoined. Paragraph breaks are lost, so a search can match across two
    /// paragraphs. The null-forgiving GetEntry throws if the entry is missing.
    /// </summary>
    private static string BelgeMetni(string docx)
    {
        using var z = ZipFile.OpenRead(docx);
        using var s = z.GetEntry("word/document.xml")!.Open();
        var doc = XDocument.Load(s);
        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        return string.Concat(doc.Descendants(w + "t").Select(t => t.Value));
    }

    [Fact]
    public void Duvar_raporu_kurulumdaki_sablonla_secimsiz_uretilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.6);
        var w = Duvar(veri, RetainingTemplate.RcCantilever, "D-KURULUM");
        // ApplyTemplate is run again after the height change so the template's dimensions follow
        // the new 4.25 m height.
        w.Height = 4.25;
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
        string sablon = RetainingRaporKopru.SablonYolu(w.WallType);
        // The template path must lie under the installation's template folder, not under the
        // temporary user root created above.
        Assert.StartsWith(GeoGurur.KurulumSablonlari, sablon);
        string cikis = Path.Combine(kok.Kok, "duvar.docx");
        // The callback draws every sheet for the image areas of the wall's type. The test checks
        // that at least one image was placed and that no template token is left unfilled.
        var r = RetainingRaporKopru.WordUretArkaPlan(new ProjectData(), w, veri.Settings, cikis,
            ww => RetainingRaporCizim.TumPaftalar(ww, veri.Settings, RetainingRaporKopru.GorselAlanlari(ww.WallType)), null, CancellationToken.None);
        Assert.True(r.Basarili, r.Mesaj);
        Assert.True(r.YerlestirilenGorsel > 0, r.Mesaj);
        Assert.Empty(r.KalanTokenlar);
        string metin = BelgeMetni(cikis);
        Assert.Contains("D-KURULUM", metin);
        // The height is expected with a comma decimal separator, as the report writes numbers.
        Assert.Contains("4,25", metin);
        Assert.Contains("DEVRİLME GÜVENLİĞİ", metin);
    }

    [Fact]
    public void Toplu_rapor_kurulumdaki_kapakla_her_duvari_birlestirir()
    {
        using var kok = new GeciciKullaniciKoku();
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.6);
        var duvarlar = new List<RetainingWallAlternative>
        {
            Duvar(veri, RetainingTemplate.GabionStack, "D-GAB"),
            Duvar(veri, RetainingTemplate.MseStrip, "D-MSE"),
        };
        string cikis = Path.Combine(kok.Kok, "toplu.docx");
        // The two walls use different templates, gabion and strip-reinforced, and go into one
        // combined document.
        var r = RetainingRaporKopru.TumDuvarlarWordUret(new ProjectData(), duvarlar, veri.Settings, cikis);
        Assert.True(r.Basarili, r.Mesaj);
        string metin = BelgeMetni(cikis);
        Assert.Contains("DAYANMA YAPILARI KARŞILAŞTIRMA ÖZETİ", metin);
        // The walls must appear in the document in the same order as the list.
        Assert.True(metin.IndexOf("D-GAB") < metin.IndexOf("D-MSE"), metin);
        // No text containing "|d_" may survive anywhere in the merged document.
        Assert.DoesNotContain("|d_", metin);
    }
    [Fact]
    public void Excel_listesindeki_doldurulan_satir_duvar_olarak_ice_aktarilir_eksik_satir_aktarilmaz()
    {
        using var kok = new GeciciKullaniciKoku();
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.4);
        var aktif = Duvar(veri, RetainingTemplate.RcCantilever, "D-1");
        var sayfalar = RetainingExcelListeSema.SablonSayfalari(2, false, null, RetainingExcelListeKurucu.OrtakVarsayilanlar(aktif));
        var ana = sayfalar[0];
        // Maps a column enum to its sheet column number, so the test writes to the same cells that
        // Oku reads.
        int Sutun(RetainingExcelSutun c) => RetainingExcelListeSema.SutunNo(c);
        int sat = RetainingExcelListeSema.IlkVeriSatiri;
        ana.Yaz(sat, Sutun(RetainingExcelSutun.Ad), "EX-1", RetainingXlsxStil.GirdiMetin);
        // These seven numeric inputs, together with the name, are enough for the row to be
        // importable.
        foreach (var (c, v) in new[] { (RetainingExcelSutun.Yukseklik, 3.0), (RetainingExcelSutun.Kalinlik, 0.3), (RetainingExcelSutun.TemelKalinlik, 0.5),
                     (RetainingExcelSutun.GammaDolgu, 1.9), (RetainingExcelSutun.GammaZemin, 1.9), (RetainingExcelSutun.Df, 1.0), (RetainingExcelSutun.DolguPhi, 30.0) })
            ana.Yaz(sat, Sutun(c), v, RetainingXlsxStil.Girdi);
        // The second row has only a name: its required cells are empty.
        ana.Yaz(sat + 1, Sutun(RetainingExcelSutun.Ad), "EX-2", RetainingXlsxStil.GirdiMetin);
        string yol = Path.Combine(kok.Kok, "liste.xlsx");
        RetainingXlsx.Yaz(yol, sayfalar);

        // The workbook makes a full write-and-read round trip through the xlsx file before the
        // schema parses it.
        var okuma = RetainingExcelListeSema.Oku(RetainingXlsx.Oku(yol));
        Assert.True(okuma.Gecerli, okuma.Hata);
        Assert.Contains(okuma.Satirlar, s => s.Ad == "EX-1" && s.Aktarilabilir && s.Yukseklik == 3.0);
        Assert.Contains(okuma.Satirlar, s => s.Ad == "EX-2" && !s.Aktarilabilir);
        // The context carries the settings, the active wall, the names already in use and 1.
        var baglam = new RetainingExcelListeBaglam(veri.Settings, aktif, new List<string> { aktif.Name }, 1);
        var sonuclar = new List<RetainingExcelListeSonuc>();
        RetainingExcelListeKurucu.Kos(okuma.Satirlar, okuma.Ortak, baglam, sonuclar, CancellationToken.None);
        // Only one result comes back, so the name-only row EX-2 produces no wall at all.
        var s1 = Assert.Single(sonuclar);
        Assert.Equal("EX-1", s1.Duvar.Name);
        Assert.True(s1.Cozuldu, s1.SihirbazMesaji);
        // The solved base must be wider than the 0.3 entered in the Kalinlik column.
        Assert.True(s1.Duvar.BaseWidth > 0.3);
    }

    [Fact]
    public void Sihirbaz_penceresi_kesit_cozer_ve_duvara_uygulanir()
    {
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.4);
        var w = Duvar(veri, RetainingTemplate.RcCantilever, "D-SIH");
        using var f = new RetainingSihirbazForm(veri.Settings, w.Soils, w.WallType, w.Sds, w.R, w.DonatiSecimleri, RetainingSihirbaz.SonsuzSursarjToplami(w));
        // The form is shown so its controls have handles and PerformClick works; the private
        // buttons and label are reached by reflection.
        f.Show();
        var uygula = Yansima.Alan<Button>(f, "_uygula");
        Yansima.Alan<Button>(f, "_coz").PerformClick();
        // The apply button is enabled only once solving succeeded; the result label text becomes
        // the failure message.
        Assert.True(uygula.Enabled, Yansima.Alan<Label>(f, "_sonuc").Text);
        Assert.NotNull(f.UretilenDuvar);
        uygula.PerformClick();
        // Clicking apply on a non-modal form still sets DialogResult to OK.
        Assert.Equal(DialogResult.OK, f.DialogResult);
        RetainingSihirbaz.Uygula(w, f.UretilenDuvar);
        // The chosen base width is copied onto the wall; the comparison allows 6 decimals.
        Assert.Equal(f.UretilenDuvar.BaseWidth, w.BaseWidth, 6);
        // Every load case of the updated wall must give a positive sliding ratio.
        Assert.All(RetainingAnalysisService.AnalyzeAll(w, veri.Settings), r => Assert.True(r.SlidingRatio > 0));
    }
    [Fact]
    public void Yuk_azaltma_dosemesi_itkiyi_azaltir_ve_konsol_tahkiki_yapilir()
    {
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0);
        var w = Duvar(veri, RetainingTemplate.RcCantilever, "D-YA");
        w.Height = 6.0;
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
        RetainingGeometry.ProjectSoils(w);
        // Baseline horizontal demand for the 6 m wall before any slab is added.
        double itki = RetainingAnalysisService.Governing(w, veri.Settings).HorizontalDemand;
        // Without a slab there is nothing to check, so the check returns null.
        Assert.Null(RetainingYukAzaltma.KonsolTahkiki(w, veri.Settings));
        w.HasReliefSlab = true;
        w.ReliefSlabDepth = 2.0;
        w.ReliefSlabLength = 2.5;
        Assert.True(RetainingYukAzaltma.Yeterli(w).Sayiliyor, RetainingYukAzaltma.Yeterli(w).Gerekce);
        // A slab 2 m down and 2.5 m long must lower the governing horizontal demand.
        Assert.True(RetainingAnalysisService.Governing(w, veri.Settings).HorizontalDemand < itki);
        var d = RetainingYukAzaltma.KonsolTahkiki(w, veri.Settings)!;
        Assert.True(d.MdTonM > 0 && d.VdTon > 0);
        // Above the retained surface the slab cuts no soil and counts for nothing.
        w.ReliefSlabDepth = 0;
        Assert.False(RetainingYukAzaltma.Yeterli(w).Sayiliyor);
    }

    [Fact]
    public void Yuk_azaltma_dosemesinin_kh_W_kolu_doseme_ustu_zemin_ve_doseme_agirlik_merkezindedir()
    {
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.6);
        var w = Duvar(veri, RetainingTemplate.RcCantilever, "D-YA-kh");
        w.Height = 6.0;
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
        RetainingGeometry.ProjectSoils(w);
        w.ReliefSlabDepth = 2.0;
        w.ReliefSlabLength = 2.5;
        // kh·W and its moment of the +kv case, as switching kh·W on adds them.
        (double H, double M) KhW(bool doseme)
        {
            w.HasReliefSlab = doseme;
            veri.Settings.AtaletKhWDahil = true;
            var acik = RetainingAnalysisService.AnalyzeAll(w, veri.Settings)[1];
            veri.Settings.AtaletKhWDahil = false;
            var kapali = RetainingAnalysisService.AnalyzeAll(w, veri.Settings)[1];
            return (acik.HorizontalDemand - kapali.HorizontalDemand, acik.OverturningMoment - kapali.OverturningMoment);
        }
        var ile = KhW(true);
        // Checked before the second call, because KhW(false) turns the slab off again.
        Assert.True(RetainingYukAzaltma.Yeterli(w).Sayiliyor);
        var olmadan = KhW(false);
        // 2 m of soil (γ 1.8) above a 0.3 m slab whose top is 2 m below the 6 m wall top.
        double gc = veri.Settings.ConcreteUnitWeight;
        // Weighted centroid depth: soil 2·1.8 = 3.6 at depth 1.0 and slab 0.3·gc at depth 2.15 (2
        // + 0.3/2). Both weights are per metre of slab length, so the 2.5 m length cancels out. If
        // gc were 2.5: (3.6 + 1.6125) / 4.35 ≈ 1.198, giving an arm of ≈ 4.80 m above the point 6
        // m below the top.
        double beklenen = 6.0 - (2 * 1.8 * 1.0 + 0.3 * gc * 2.15) / (2 * 1.8 + 0.3 * gc);
        // The extra moment divided by the extra force gives the lever arm of the slab's kh·W,
        // checked to 2 decimals.
        Assert.Equal(beklenen, (ile.M - olmadan.M) / (ile.H - olmadan.H), 2);
    }

    [Fact]
    public void Zayif_alt_tabaka_taban_altinda_kritik_olur()
    {
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0);
        var w = Duvar(veri, RetainingTemplate.RcCantilever, "D-AT");
        // The layers are placed relative to the footing base depth: dense sand down to 1 m below
        // the base, then soft clay with Cu 1.5 down to 12 m below it.
        double df = RetainingGeometry.TemelTabanDerinligi(w);
        w.Soils = new List<RetainingSoil>
        {
            new() { Name = "Sıkı kum", TopDepth = 0, BottomDepth = df + 1.0, Phi = 36, Gamma = 1.9, GammaSat = 2.0 },
            new() { Name = "Yumuşak kil", TopDepth = df + 1.0, BottomDepth = df + 12, Phi = 0, Cu = 1.5, Gamma = 1.7, GammaSat = 1.8 },
        };
        // Soils are projected again after replacing the list, and again after the Cu change below.
        RetainingGeometry.ProjectSoils(w);
        var r = RetainingAltTabaka.Hesapla(w, veri.Settings, RetainingAnalysisService.Governing(w, veri.Settings));
        Assert.True(r.Basarili, r.Mesaj);
        Assert.Equal("Yumuşak kil", r.EnKritikTabaka);
        // A stiffer clay at the same level takes a smaller share of its capacity.
        w.Soils[1].Cu = 15;
        RetainingGeometry.ProjectSoils(w);
        Assert.True(RetainingAltTabaka.Hesapla(w, veri.Settings, RetainingAnalysisService.Governing(w, veri.Settings)).EnKritikOran < r.EnKritikOran);
        veri.Settings.AltTabakaKontrolu = false;
        // With the sublayer check switched off in settings, the calculation reports that it did
        // not succeed.
        Assert.False(RetainingAltTabaka.Hesapla(w, veri.Settings, RetainingAnalysisService.Governing(w, veri.Settings)).Basarili);
    }
    [Fact]
    public void Kuyu_temel_kademeleri_kesme_donati_ve_metrajla_cozulur_tasan_kademe_bildirilir()
    {
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.4);
        var w = Duvar(veri, RetainingTemplate.KuyuTemel, "D-KUYU");
        var r = RetainingAnalysisService.Governing(w, veri.Settings);
        Assert.NotNull(r.KuyuSeviyeleri);
        Assert.NotEmpty(r.KuyuSeviyeleri!);
        // Reinforcement is worked out from the solved steps, then quantities from the wall, the
        // steps and that reinforcement.
        var donati = RetainingKuyuTemel.Donati(r.KuyuSeviyeleri!, veri.Settings);
        Assert.NotEmpty(donati);
        Assert.True(RetainingKuyuTemel.Metraj(w, r.KuyuSeviyeleri!, donati).BetonM3 > 0);
        // A step wider than the footing is reported by the code's own input check.
        w.KuyuSeviyeleri[0].GenislikM = w.KuyuTemelGenisligi + 0.5;
        Assert.Contains("KUYU TEMEL: En geniş kademe", RetainingAnalysisService.Governing(w, veri.Settings).GoverningMessage);
    }
}
