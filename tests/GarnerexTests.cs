/*
 * Tests the seepage module from soil parameters through to its windows. Most tests build a section
 * with KaziProjesi or take one of the bundled example projects. They solve it with SizmaCozucu.Coz
 * or AnalizPaketi.Kos and report the solver notes when Basarili is false. Round trips through
 * GarnerexProjeDosyasi.MetneYaz and MetindenOku check that a project or its output survives
 * conversion to text. The UI tests create a tab on its own, bind it to a project through Bagla,
 * edit grid cells and then check the bound model. Tests that write user files or open windows run
 * inside a GeciciKullaniciKoku scope.
 */
using QuadeLin.Garnerex;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Ayarlar;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Kutuphane;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Garnerex.Rapor;
using QuadeLin.Garnerex.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Seepage module: soils, section, FEM, results, wall water, wells, reports, host bridge.</summary>
[Collection("Genel")]
public sealed class GarnerexTests
{
    /// <summary>A 40 m wide, two-layer section with an excavation between x = 15 and 25 m.</summary>
    private static GarnerexProjeModeli KaziProjesi()
    {
        // A new project model whose section is filled in below.
        var p = new GarnerexProjeModeli();
        var k = p.Kesit;
        // Sand and clay permeabilities are three orders apart: 1e-5 and 1e-8 m/s.
        k.Malzemeler.Add(new ZeminMalzemesi { Ad = "Kum", ZeminSinifi = ZeminSinifi.Kum, KxMs = 1e-5, KyMs = 1e-5, GamaDoygunKnM3 = 20, OzgulDepolama1M = 1e-4 });
        k.Malzemeler.Add(new ZeminMalzemesi { Ad = "Kil", ZeminSinifi = ZeminSinifi.Kil, KxMs = 1e-8, KyMs = 1e-8, GamaDoygunKnM3 = 19, OzgulDepolama1M = 1e-4 });
        // Ground is at 0, outside water at -1, the excavation floor at -6 and the inside water at
        // -6.5, half a metre below the floor; PerdeTabanAltiM is 6.
        var t = new KesitTanimi { GenislikM = 40, AraziKotuM = 0, SolSuKotuM = -1, SagSuKotuM = -1, KaziVar = true, KaziSolXM = 15, KaziSagXM = 25, KaziTabanKotuM = -6, KaziIciSuKotuM = -6.5, PerdeTabanAltiM = 6 };
        // Layers are given by their bottom level: sand from 0 to -10, clay from -10 to -20.
        // MalzemeIndeksi points into Malzemeler.
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kum", AltKotuM = -10, MalzemeIndeksi = 0 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kil", AltKotuM = -20, MalzemeIndeksi = 1 });
        k.Tanim = t;
        // Uret builds the regions, outline and boundary conditions of k from the definition; it
        // must be run again after the definition changes, as the floor test does.
        KesitUretici.Uret(t, k);
        // The target element edge length is 1 m.
        k.Ayarlar.HedefKenarM = 1.0;
        // The starting water level equals the outside water level.
        p.BaslangicSuKotuM = -1;
        return p;
    }

    [Fact]
    public void ZeminSinifindanLiteraturKOnerilirVeKutuphaneAyniAraligiVerir()
    {
        // NaN for the four other inputs leaves the soil class alone to decide the suggestion.
        var oneri = KOnerisi.Oner(ZeminSinifi.Kum, double.NaN, double.NaN, double.NaN, double.NaN);
        Assert.Equal(1e-5, oneri.KMinMs, 12);
        Assert.Equal(1e-3, oneri.KMaxMs, 12);
        // The suggestion is the log-midpoint of the range: √(1e-5·1e-3) = 1e-4.
        Assert.Equal(1e-4, oneri.KOneriMs, 12);

        var m = new ZeminMalzemesi { Ad = "Kum", ZeminSinifi = ZeminSiniflamasiKum() };
        // KAta returns true when it assigned a k to the material.
        Assert.True(ZeminSinifiTahmini.KAta(m));
        Assert.Equal(oneri.KOneriMs, m.KxMs, 12);
        Assert.Equal(KKaynakTuru.Literatur, m.KaynakTuru);
        // A measured k is never overwritten.
        Assert.False(ZeminSinifiTahmini.KAta(m));

        // The program library is merged with an empty user library.
        var kutuphane = ParametreKutuphanesi.Birlestir(ParametreKutuphanesi.Program(), new ParametreKutuphanesi());
        var kayit = kutuphane.Kayitlar.Single(k => k.Sinif == ZeminSinifi.Kum && k.Parametre == KutuphaneParametresi.K);
        Assert.Equal(oneri.KOneriMs, ParametreKutuphanesi.OnerilenDeger(kayit), 12);
        var hedef = new ZeminMalzemesi { Ad = "Hedef" };
        // Uygula returns null when it succeeds, and it writes the given value rather than the
        // suggestion.
        Assert.Null(kutuphane.Uygula(hedef, kayit, 2e-4));
        Assert.Equal(2e-4, hedef.KxMs);
        // MalzemeDegerleri lists the parameters whose values are linked to the library.
        Assert.Contains(ParametreKutuphanesi.MalzemeDegerleri(hedef), x => x.Parametre == KutuphaneParametresi.K);
        // Editing the value away from the library value drops the link.
        hedef.KxMs = 3e-4;
        Assert.DoesNotContain(ParametreKutuphanesi.MalzemeDegerleri(hedef), x => x.Parametre == KutuphaneParametresi.K);
    }

    /// <summary>
    /// The USCS code SP stands in here for a sand class.
    /// </summary>
    private static ZeminSinifi ZeminSiniflamasiKum() => ZeminSinifiTahmini.Uscs("SP");

    [Fact]
    public void KutuphaneKaydiTutarsizlikVeKullaniciDosyasi()
    {
        using var kok = new GeciciKullaniciKoku();
        // Inconsistent because the upper bound lies below the lower one.
        Assert.NotNull(ParametreKutuphanesi.Tutarsizlik(new KutuphaneKaydi { Parametre = KutuphaneParametresi.K, Alt = 1e-4, Ust = 1e-6 }));
        // Inconsistent because no range is given at all.
        Assert.NotNull(ParametreKutuphanesi.Tutarsizlik(new KutuphaneKaydi { Parametre = KutuphaneParametresi.K }));
        var kayit = new KutuphaneKaydi { Kod = "K1", Parametre = KutuphaneParametresi.K, Alt = 1e-6, Ust = 1e-4, Oneri = OneriKurali.LogOrta };
        Assert.Null(ParametreKutuphanesi.Tutarsizlik(kayit));
        // LogOrta gives √(1e-6·1e-4) = 1e-5.
        Assert.Equal(1e-5, ParametreKutuphanesi.OnerilenDeger(kayit), 12);

        var kullanici = new ParametreKutuphanesi();
        kullanici.Kayitlar.Add(kayit);
        // Written to the user file under the temporary root.
        Assert.True(ParametreKutuphanesi.KullaniciYaz(kullanici).Basarili);
        var (okunan, hata) = ParametreKutuphanesi.KullaniciOku();
        Assert.Null(hata);
        var birlesik = ParametreKutuphanesi.Birlestir(ParametreKutuphanesi.Program(), okunan);
        // The merged record keeps its user flag.
        Assert.True(birlesik.Kayitlar.Single(k => k.Kod == "K1").Kullanici);
        // Malformed JSON in the user file makes KullaniciOku report an error rather than throw.
        File.WriteAllText(ParametreKutuphanesi.KullaniciDosyasi, "{bozuk");
        Assert.NotNull(ParametreKutuphanesi.KullaniciOku().Hata);
    }

    [Fact]
    public void DoygunOlmayanEgriEmmeArttikcaAzalir()
    {
        var p = new DoygunOlmayanParametreleri { SwccModeli = DoygunOlmayanParametreleri_Vg(), ThetaS = 0.4, ThetaR = 0.05, VgAlfa1M = 1.0, VgN = 2.0 };
        // Zero suction gives full effective saturation.
        Assert.Equal(1.0, SuTutma.SeVg(0.0, 1.0, 2.0));
        double t1 = SuTutma.Theta(p, -0.5), t2 = SuTutma.Theta(p, -5.0);
        // Water content falls as suction rises but stays between ThetaR and ThetaS.
        Assert.True(t1 < 0.4 && t2 < t1 && t2 > 0.05);
        Assert.True(SuTutma.Kr(p, -5.0) < SuTutma.Kr(p, -0.5));
        // Relative permeability never exceeds 1.
        Assert.True(SuTutma.Kr(p, -0.5) <= 1.0);
    }

    /// <summary>
    /// The default retention model name of the parameters class.
    /// </summary>
    private static string DoygunOlmayanParametreleri_Vg() => new DoygunOlmayanParametreleri().SwccModeli;

    [Fact]
    public void KesitUreticiZeminTabakaKaziPerdeVeSuyuKurar()
    {
        var p = KaziProjesi();
        var k = p.Kesit;
        Assert.True(k.GeometriVar);
        // The generated section reports no missing items.
        Assert.Empty(k.Eksikler());
        // Both layers take part, the excavation is cut out and the wall sides are impervious.
        Assert.Contains(k.Bolgeler, b => b.MalzemeIndeksi == 0);
        Assert.Contains(k.Bolgeler, b => b.MalzemeIndeksi == 1);
        // No outline node lies inside the excavation above its floor at -6, within a 0.01 m
        // margin.
        Assert.DoesNotContain(k.DisHat, n => n.X > 15.01 && n.X < 24.99 && n.Y > -5.99);
        // The fixed head of -1 comes from the outside water level.
        Assert.Contains(k.SinirKosullari, s => s.Tur == SinirTuru.SabitYuk && Math.Abs(s.Deger - -1) < 1e-9);
        // The inner water lies below the excavation floor, so the floor is a seepage face.
        Assert.Contains(k.SinirKosullari, s => s.Tur == SinirTuru.SizmaYuzu);
        // One impervious line for each side of the single wall.
        Assert.Equal(2, k.GecirimsizCizgiler.Count);

        // Level programme and rainfall series interpolate linearly in time.
        var program = new SuSeviyesiProgrami { Noktalar = { new SeviyeNoktasi { ZamanGun = 0, SuKotuM = 10 }, new SeviyeNoktasi { ZamanGun = 4, SuKotuM = 14 } } };
        // Day 1 of a rise from 10 to 14 over 4 days: 10 + 4·1/4 = 11.
        Assert.Equal(11, program.Deger(1), 9);
        var seri = YagisSerisiHesap.Temiz(new[] { new YagisNoktasi { ZamanGun = 0, QMs = 0 }, new YagisNoktasi { ZamanGun = 2, QMs = 2e-7 } });
        // Halfway between 0 and 2e-7 at day 1, so 1e-7.
        Assert.Equal(1e-7, YagisSerisiHesap.Deger(seri, 1), 15);
    }

    [Fact]
    public void KaziTabaniTabakaSinirindaysaSuKotunuAlir()
    {
        var k = KaziProjesi().Kesit;
        var t = k.Tanim!;
        // The sand now ends at -6, the floor level, and the inside water at -5 lies above the
        // floor.
        t.Tabakalar[0].AltKotuM = -6;
        t.KaziIciSuKotuM = -5;
        // Uret is run again so the changed definition reaches the model.
        KesitUretici.Uret(t, k);
        // The upper layer ends at the excavation floor; the floor still holds the inside water.
        Assert.Contains(k.SinirKosullari, s => s.Tur == SinirTuru.SabitYuk && Math.Abs(s.Deger - -5) < 1e-9);
    }

    [Fact]
    public void KararliCozumBarajKiyasinaUyarVeAkimCizgisiCizer()
    {
        // The dam example carries its expected flow and tolerance in Benchmark.
        var p = OrnekProjelerKiyas.SeepwBaraj(false);
        var s = SizmaCozucu.Coz(p.Kesit);
        Assert.True(s.Basarili, string.Join("; ", s.Notlar));
        double beklenen = p.Benchmark.BeklenenDebiM3sM;
        // KabulFarki is a fraction: 0.05 would allow ±5 % around the expected flow.
        Assert.InRange(s.ToplamGirisDebisi, beklenen * (1 - p.Benchmark.KabulFarki), beklenen * (1 + p.Benchmark.KabulFarki));
        Assert.NotEmpty(s.AkimCizgileri);
        // Heads stay between the downstream and upstream levels.
        Assert.All(s.H, h => Assert.InRange(h, -1e-6, 11 + 1e-6));
    }

    [Fact]
    public void ZamanaBagliCozumKuyuDusumunuIzler()
    {
        var p = KaziProjesi();
        // Runs 10 days in 6 steps, reporting at days 1 and 10.
        p.Kesit.Ayarlar.AkisRejimi = AkisRejimi.DarcyGenisletilmis;
        p.Kesit.Ayarlar.ZamanToplamGun = 10;
        p.Kesit.Ayarlar.ZamanAdimSayisi = 6;
        p.Kesit.Ayarlar.RaporZamanlariGun = new List<double> { 1, 10 };
        // The monitoring point at x = 20 is the middle of the excavation, 2 m below its floor.
        p.IzlemeNoktalari.Add(new IzlemeNoktasi { Ad = "P", XM = 20, YM = -8 });
        // Kos runs the steady solve, the transient solve and the output package together.
        var a = AnalizPaketi.Kos(p);
        Assert.True(a.Basarili, string.Join("; ", a.Sizma.Notlar));
        Assert.NotNull(a.Zaman);
        Assert.True(a.Zaman!.Basarili, string.Join("; ", a.Zaman.Notlar));
        Assert.NotEmpty(a.Zaman.Anlar);
        Assert.NotEmpty(a.Zaman.IzlemeSerisi);
        Assert.NotNull(a.Cikti);
        // The output field includes a phreatic line.
        Assert.NotEmpty(a.Cikti!.Alan!.Freatik);
    }

    [Fact]
    public void TekrarlananRaporZamaniSonrakiAnlariKaybettirmez()
    {
        var k = KaziProjesi().Kesit;
        k.Ayarlar.AkisRejimi = AkisRejimi.DarcyGenisletilmis;
        k.Ayarlar.ZamanToplamGun = 10;
        k.Ayarlar.ZamanAdimSayisi = 6;
        // Day 1 is listed twice; the later times 5 and 10 must still be reported.
        k.Ayarlar.RaporZamanlariGun = new List<double> { 1, 1, 5, 10 };
        var z = ZamanCozucu.Coz(k, -1);
        Assert.Contains(z.Anlar, a => Math.Abs(a.ZamanGun - 5) < 1e-9);
        // The flow series ends no later than the 10-day total.
        Assert.True(z.DebiSerisi[^1].Item1 <= 10 + 1e-9);
    }

    [Fact]
    public void SonuclarHaritaIzlemeNoktasiVeDxfVerir()
    {
        var p = OrnekProjelerKiyas.SeepwBaraj(false);
        var s = SizmaCozucu.Coz(p.Kesit);
        // A total-head map of the solved dam.
        var alan = HaritaAlani.Kur(s, HaritaDegiskeni.ToplamYuk);
        Assert.NotNull(alan);
        // The point at x = 26, y = 2 lies inside the dam, so its head falls between the water
        // levels.
        var nokta = NoktaDegerleri.Oku(s, 26, 2);
        Assert.True(nokta.Icinde);
        Assert.InRange(nokta.H, 0, 11);
        // x = -50 is outside the section.
        Assert.False(NoktaDegerleri.Oku(s, -50, 2).Icinde);
        string dxf = DxfCizim.Uret(p, p.Kesit, s, alan!, RenkOlcegi.Oto(alan!), 200, "", out _);
        // The DXF contains the frame and soil layer names.
        Assert.Contains("CERCEVE", dxf);
        Assert.Contains("SIZMA-ZEMIN", dxf);
    }

    [Fact]
    public void PerdeSuBasinciVeKabarmaHesaplanirSonucIksayaGonderilir()
    {
        // Every material gets a specific storage of 1e-4 before the excavation-support example
        // runs.
        var p = OrnekProjelerKiyas.Geo5Iksa();
        foreach (var m in p.Kesit.Malzemeler) m.OzgulDepolama1M = 1e-4;
        var a = AnalizPaketi.Kos(p);
        Assert.True(a.Basarili);
        // The example has exactly one support stage.
        var asama = Assert.Single(a.Iksa);
        Assert.True(asama.Basarili, string.Join("; ", asama.Notlar));
        Assert.NotEmpty(asama.Perdeler);
        // Every wall has a positive peak net pressure.
        Assert.All(asama.Perdeler, d => Assert.True(d.EnBuyukNetKpa > 0));
        // At least one of the stage checks was computed.
        Assert.Contains(asama.Hyd, h => h.Hesaplandi);

        // The way back to excavation support: the output carries the wall profiles and the summary.
        Assert.NotNull(a.Cikti);
        Assert.Contains(a.Cikti!.PerdeProfilleri, x => x.ArkaU.Count > 0);
        // The summary is built for the excavation-support target.
        var ozet = GarnerexRaporOzetiKur.Kur(a.Cikti, GarnerexRaporOzetiKur.HedefIksa);
        Assert.False(ozet.Bos);
        Assert.NotEmpty(ozet.Asamalar);
        // The output travels to the host as JSON text and is read back there unchanged.
        string json = System.Text.Json.JsonSerializer.Serialize(a.Cikti, GarnerexProjeDosyasi.JsonAyarlari);
        var okunan = System.Text.Json.JsonSerializer.Deserialize<GarnerexCikti>(json, GarnerexProjeDosyasi.JsonAyarlari)!;
        Assert.Equal(a.Cikti.PerdeProfilleri.Count, okunan.PerdeProfilleri.Count);
        // The pressure lists are compared element by element.
        Assert.Equal(a.Cikti.PerdeProfilleri[0].ArkaU, okunan.PerdeProfilleri[0].ArkaU);
        Assert.Equal(a.Cikti.Alan!.Dugumler.Count, okunan.Alan!.Dugumler.Count);
    }

    [Fact]
    public void KuyuDusumuKomsuYapiOturmasiVerir()
    {
        // The well pre-drainage example, solved in the saturated regime.
        var p = OrnekProjelerSaha.KuyuOnDrenaj();
        p.Kesit.Ayarlar.AkisRejimi = AkisRejimi.Doymus;
        var s = SizmaCozucu.Coz(p.Kesit);
        Assert.True(s.Basarili, string.Join("; ", s.Notlar));
        // One well gives exactly one well result.
        Assert.Single(s.KuyuSonuclari);
        p.Kesit.Ayarlar.DusurmeOturmasi = GarnerexMotoru.YontemHibrit;
        // Settlement is computed from the starting water level and the solved heads under the
        // neighbouring buildings.
        var oturma = OturmaHesabi.Hesapla(p.Kesit, s, p.BaslangicSuKotuM, p.KomsuYapilar);
        Assert.True(oturma.Basarili, string.Join("; ", oturma.Notlar));
        // Settlement is largest near the well (x = 190) and smaller at the far building.
        double Yakin(double x) => oturma.Istasyonlar.OrderBy(i => Math.Abs(i.X - x)).First().SecilenMm;
        // Yakin takes the station nearest to the given x.
        Assert.True(Yakin(185) > Yakin(120));
        var hasar = HasarDegerlendirmesi.Degerlendir(p.KomsuYapilar[0], oturma, p.Kesit.Ayarlar.HasarOlcutu);
        // The first neighbouring building gets a damage assessment.
        Assert.NotNull(hasar);
    }

    [Fact]
    public void HoggingSekilDegistirmesiTabandakiTarafsizEksenleHesaplanir()
    {
        // Ends settle 20 mm and the middle 10 mm: a hogging ratio of 0.01 / 20 = 5e-4. With the
        // neutral axis at the base (t = H, I = H³/3) the bending divisor is 20/120 + 10·2.6/40.
        var oturma = new OturmaSonucu { Basarili = true };
        // Stations at 0, 10 and 20 m; the middle one settles half as much as the ends.
        foreach (var (x, mm) in new[] { (0.0, 20.0), (10.0, 10.0), (20.0, 20.0) })
            oturma.Istasyonlar.Add(new OturmaIstasyonu { X = x, SecilenMm = mm });
        var h = HasarDegerlendirmesi.Degerlendir(new KomsuYapi { X1M = 0, X2M = 20, YukseklikM = 10 }, oturma, "Burland");
        Assert.True(h.Hesaplandi);
        // The strain is in percent: (5e-4 / (20/120 + 0.65))·100.
        Assert.Equal(5e-4 / (20.0 / 120 + 0.65) * 100, h.SinirCekmeYuzde, 6);
    }

    [Fact]
    public void KuyuGrubuTheisUstUsteBindirmesi()
    {
        // A confined layer from -10 to -30, so 20 m thick with K = 1e-4 m/s, storage 1e-4, at 1
        // day.
        KuyuGrubuTanimi Tanim(params PlanKuyusu[] kuyular)
        {
            var t = new KuyuGrubuTanimi { Tur = AkiferTuru.Basincli, KMs = 1e-4, SuKotuM = 0, TabanKotuM = -30, UstKotuM = -10, Depolama = 1e-4, ZamanGun = 1 };
            t.Kuyular.AddRange(kuyular);
            return t;
        }
        // Two wells 30 m apart, each pumping 5 L/s.
        var k1 = new PlanKuyusu { Ad = "K1", XM = 0, YM = 0, DebiLs = 5 };
        var k2 = new PlanKuyusu { Ad = "K2", XM = 30, YM = 0, DebiLs = 5 };
        // Drawdown at x = 10, y = 5, first from each well alone, then from both.
        double s1 = KuyuGrubu.NoktadaDusum(Tanim(k1), 10, 5, double.NaN);
        double s2 = KuyuGrubu.NoktadaDusum(Tanim(k2), 10, 5, double.NaN);
        double s12 = KuyuGrubu.NoktadaDusum(Tanim(k1, k2), 10, 5, double.NaN);
        // Drawdowns superpose linearly, so the pair gives the sum.
        Assert.Equal(s1 + s2, s12, 9);
        // Theis: s = Q/(4πT)·W(u), u = r²S/(4Tt), T = K·b.
        double T = 1e-4 * 20, r2 = 10 * 10 + 5 * 5, u = r2 * 1e-4 / (4 * T * 86400);
        Assert.Equal(0.005 / (4 * Math.PI * T) * KuyuGrubu.W(u), s1, 6);

        var sonuc = KuyuGrubu.Hesapla(Tanim(k1, k2));
        Assert.True(sonuc.Basarili, string.Join("; ", sonuc.Notlar));
        // 5 + 5 = 10 L/s in total.
        Assert.Equal(10, sonuc.ToplamDebiLs, 6);
    }

    [Fact]
    public void OrnekProjelerYuklenirVeCozulur()
    {
        foreach (var p in new[] { OrnekProjelerKiyas.Geo5Baraj(1), OrnekProjelerKiyas.Geo5Palplans(), OrnekProjelerSaha.RenvefenYolYarmasi() })
        {
            var s = SizmaCozucu.Coz(p.Kesit);
            Assert.True(s.Basarili, p.Kesit.Ad + ": " + string.Join("; ", s.Notlar));
            // The flow check is skipped when there is no benchmark or its expected flow is NaN.
            if (p.Benchmark is { } b && !double.IsNaN(b.BeklenenDebiM3sM))
                Assert.InRange(s.ToplamGirisDebisi, b.BeklenenDebiM3sM * (1 - b.KabulFarki), b.BeklenenDebiM3sM * (1 + b.KabulFarki));
        }

        // The window solves a copy read back from the project text; the excavation example then
        // runs both of its stages.
        var kopya = GarnerexProjeDosyasi.MetindenOku(GarnerexProjeDosyasi.MetneYaz(OrnekProjeler.Kazi())).Proje!;
        var a = AnalizPaketi.Kos(kopya);
        Assert.True(a.Basarili, string.Join("; ", a.Sizma.Notlar));
        // The excavation example has two stages.
        Assert.Equal(2, a.Iksa.Count);
    }

    [Fact]
    public void AnaProgramdanIksaVerisiAlinirVeProjeMetniyleGeriOkunur()
    {
        // Excavation-support data in the form a host module would pass it.
        var veri = new GarnerexDisVeri
        {
            KaynakModul = GarnerexKaynakModulKodu.Iksa,
            ProjeAdi = "Deneme",
            Iksa = new GarnerexDisIksa
            {
                CepheAdi = "A", DuvarTipi = "Diyafram", Gecirimsiz = true, DuvarUstKotuM = 0, DuvarBoyuM = 14,
                SonKaziDerinligiM = 8, KaziGenisligiM = 20, SuVar = true, ArkaSuDerinligiM = 2, OnSuDerinligiM = 8.5,
                Asamalar = { new GarnerexDisIksaAsamasi { Ad = "1", KaziDerinligiM = 4 }, new GarnerexDisIksaAsamasi { Ad = "2", KaziDerinligiM = 8 } },
                Tabakalar =
                {
                    new GarnerexDisTabaka { Ad = "Kum", Uscs = "SP", UstDerinlikM = 0, AltDerinlikM = 12, GamaDoygunKnM3 = 20 },
                    new GarnerexDisTabaka { Ad = "Kil", Uscs = "CL", UstDerinlikM = 12, AltDerinlikM = 30, GamaDoygunKnM3 = 19 }
                }
            }
        };
        var proje = new GarnerexProjeModeli();
        var notlar = GarnerexDisVeriUygula.Uygula(proje, veri);
        // Applying the data returns notes.
        Assert.NotEmpty(notlar);
        Assert.Equal("Deneme", proje.Kimlik.ProjeAdi);
        Assert.Equal(IsTipi.Iksa, proje.IsTipi);
        Assert.Equal(2, proje.IksaAsamalari.Count);
        Assert.True(proje.Kesit.GeometriVar);
        // The layers carry no k, so each material gets a valid k from its USCS code.
        Assert.All(proje.Kesit.Malzemeler, m => Assert.True(m.KGecerli));
        // The support block is kept as the same instance.
        Assert.Same(veri.Iksa, proje.Iksa);

        string metin = GarnerexProjeDosyasi.MetneYaz(proje);
        // The project is read back from its own text.
        var (geri, _) = GarnerexProjeDosyasi.MetindenOku(metin);
        Assert.NotNull(geri);
        Assert.Equal(proje.Kesit.Bolgeler.Count, geri!.Kesit.Bolgeler.Count);
        Assert.Equal(proje.IksaAsamalari.Count, geri.IksaAsamalari.Count);
        Assert.Equal(14, geri.Iksa.DuvarBoyuM);
        Assert.Equal("Deneme", geri.Kimlik.ProjeAdi);

        // From the report forms only the borehole comes: its layers become the materials and its
        // water depth the start level.
        var formlar = new GarnerexDisVeri { RaporSondaji = "SK-2" };
        formlar.Sondajlar.Add(new GarnerexDisSondaj
        {
            Ad = "SK-2", AraziKotuM = 100, YassDerinligiM = 3.5,
            Tabakalar =
            {
                new GarnerexDisTabaka { Ad = "Kum", Uscs = "SP", UstDerinlikM = 0, AltDerinlikM = 6, GamaDoygunKnM3 = 20 },
                new GarnerexDisTabaka { Ad = "Kil", Uscs = "CH", UstDerinlikM = 6, AltDerinlikM = 20, GamaDoygunKnM3 = 19, KMs = 2e-9 }
            }
        });
        var proje2 = new GarnerexProjeModeli();
        GarnerexDisVeriUygula.Uygula(proje2, formlar);
        // Two borehole layers become two materials.
        Assert.Equal(2, proje2.Kesit.Malzemeler.Count);
        // The sand layer has no k, so it is given a literature value.
        Assert.Equal(KKaynakTuru.Literatur, proje2.Kesit.Malzemeler[0].KaynakTuru);
        // The clay's given k is used as is and marked as a field test.
        Assert.Equal(2e-9, proje2.Kesit.Malzemeler[1].KxMs);
        Assert.Equal(KKaynakTuru.AraziDeneyi, proje2.Kesit.Malzemeler[1].KaynakTuru);
        // The borehole water depth becomes the starting depth.
        Assert.Equal(3.5, proje2.Yass.BaslangicDerinligiM);
        Assert.Equal("SK-2", proje2.Yass.SondajAdi);
    }

    [Fact]
    public void SeqSonuclariEtiketBasinaSayilirDuzMetinKorunur()
    {
        // A paragraph with a SEQ field whose cached result is 7; it is repeated twice below.
        const string paragraf = "<w:p><w:r><w:t>Kuyu 3</w:t></w:r><w:r><w:fldChar w:fldCharType=\"begin\"/></w:r>"
            + "<w:r><w:instrText xml:space=\"preserve\"> SEQ Tablo \\* ARABIC </w:instrText></w:r>"
            + "<w:r><w:fldChar w:fldCharType=\"separate\"/></w:r><w:r><w:t>7</w:t></w:r><w:r><w:fldChar w:fldCharType=\"end\"/></w:r></w:p>";
        string xml = GarnerexRaporSonIsleme.SeqOnbellegi(paragraf + paragraf);
        // Splitting on "Kuyu 3" gives one more piece than there are occurrences, so the plain text
        // must appear twice.
        Assert.Equal(2, xml.Split(new[] { "Kuyu 3" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("<w:t>1</w:t>", xml);
        // The cached results are renumbered 1 and 2 for their label.
        Assert.Contains("<w:t>2</w:t>", xml);
    }

    [Fact]
    public void KapaliAlanYaDaSabitYukYoksaCozulmezBildirilir()
    {
        // A model with a material but no geometry.
        var bos = new SizmaModeli();
        bos.Malzemeler.Add(new ZeminMalzemesi { Ad = "Kum", KxMs = 1e-5 });
        // The missing geometry is listed before any solve is tried.
        Assert.NotEmpty(bos.Eksikler());
        var s = SizmaCozucu.Coz(bos);
        Assert.False(s.Basarili);
        Assert.NotEmpty(s.Notlar);

        // A closed region with no fixed head anywhere is reported as well.
        var k = KaziProjesi().Kesit;
        // Every fixed-head boundary and every internal fixed-head line is removed.
        k.SinirKosullari.RemoveAll(x => x.Tur == SinirTuru.SabitYuk);
        k.IcSabitYukCizgileri.Clear();
        int eksik = k.Eksikler().Count;
        Assert.True(eksik > 0);
        Assert.False(SizmaCozucu.Coz(k).Basarili);
    }
    [Fact]
    public void SizmaPenceresiGomuluKurulurProjeMetniniTasirVeAyarSayfasiVerir()
    {
        using var kok = new GeciciKullaniciKoku();
        // Host data with one borehole, supplied through the factory.
        var veri = new GarnerexDisVeri { ProjeAdi = "Gömülü", RaporSondaji = "SK-1" };
        veri.Sondajlar.Add(new GarnerexDisSondaj
        {
            Ad = "SK-1", AraziKotuM = 0, YassDerinligiM = 3,
            Tabakalar = { new GarnerexDisTabaka { Ad = "Kum", Uscs = "SP", UstDerinlikM = 0, AltDerinlikM = 8, GamaDoygunKnM3 = 20 } }
        });
        using var pencere = QuadeLin.Garnerex.Ui.MainForm.GomuluOlarakOlustur(() => veri);
        // Not top level, so it can sit inside a host control.
        pencere.TopLevel = false;
        int degisti = 0;
        // Counts module-change events.
        pencere.ModulDegisti += (_, _) => degisti++;

        string metin = GarnerexProjeDosyasi.MetneYaz(OrnekProjelerKiyas.SeepwBaraj(false));
        // The dam example is loaded from its project text.
        pencere.ProjeyiMetindenOku(metin);
        var (geri, _) = GarnerexProjeDosyasi.MetindenOku(pencere.ProjeyiMetneYaz());
        Assert.NotNull(geri);
        Assert.NotEmpty(geri!.Kesit.Bolgeler);
        // With no analysis run, there is no output text.
        Assert.Null(pencere.CiktiyiMetneYaz());

        // AyarSayfasiOlustur returns the settings page and an apply action; applying must raise
        // ModulDegisti.
        var (ayar, uygula) = pencere.AyarSayfasiOlustur();
        using (ayar)
        {
            Assert.IsType<AyarlarPenceresi>(ayar);
            uygula();
        }
        Assert.True(degisti > 0);
    }

    [Fact]
    public void KesitTuvaliSonucuCizerVeTiklananNoktayiBildirir()
    {
        var p = OrnekProjelerKiyas.SeepwBaraj(false);
        var s = SizmaCozucu.Coz(p.Kesit);
        // A 600×300 canvas with mesh and pore-pressure display switched on.
        using var tuval = new KesitTuvali { Width = 600, Height = 300, AgGoster = true, UBasincGoster = true };
        var alan = HaritaAlani.Kur(s, HaritaDegiskeni.ToplamYuk)!;
        tuval.Goster(p.Kesit, s);
        tuval.HaritaAyarla(alan, RenkOlcegi.Oto(alan));
        tuval.DebiEtiketleriAyarla(DebiEtiketleri.Kur(p.Kesit, s));
        using var resim = new Bitmap(600, 300);
        // DrawToBitmap renders the canvas without showing it.
        tuval.DrawToBitmap(resim, new Rectangle(0, 0, 600, 300));
        // Something other than the white background was drawn in the middle of the section.
        bool boyali = false;
        // Samples every 5 px in the middle area.
        for (int x = 100; x < 500 && !boyali; x += 5)
            for (int y = 100; y < 250 && !boyali; y += 5)
                boyali = resim.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
        Assert.True(boyali);
    }
    [Fact]
    public void SizmaPenceresiOrnegiYukleyipAnaliziKosar()
    {
        using var kok = new GeciciKullaniciKoku();
        // Closes any message boxes raised while the window runs.
        using var kapatici = new MesajKapatici();
        using var pencere = new QuadeLin.Garnerex.Ui.MainForm();
        pencere.Show();
        pencere.ProjeyiMetindenOku(GarnerexProjeDosyasi.MetneYaz(OrnekProjeler.BenchmarkBaraj()));
        var sekme = Yansima.Alan<QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi>(pencere, "analizSekmesi");
        SizmaSonucu? sonuc = null;
        // The tab raises Cozuldu with the result once the solve ends.
        sekme.Cozuldu += s => sonuc = s;
        // The private Coz handler is invoked by reflection with a null sender, as a button click
        // would.
        typeof(QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi)
            .GetMethod("Coz", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(sekme, new object?[] { null, EventArgs.Empty });
        // The result may come after Coz returns, so the test waits with a limit of 120000 ms.
        Assert.True(Yansima.Bekle(() => sonuc != null, 120000));
        Assert.True(sonuc!.Basarili, string.Join("; ", sonuc.Notlar));
        Assert.NotEmpty(sonuc.AkimCizgileri);
    }

    [Fact]
    public void MalzemeAdiDuzenleninceKucukKSifirlanmaz()
    {
        var p = KaziProjesi();
        using var sekme = new QuadeLin.Garnerex.Ui.Sekmeler.MalzemeSekmesi();
        // Binds the tab to the project with a no-op change callback; Tazele then fills the grids.
        sekme.Bagla(() => p, () => { });
        sekme.Tazele();
        // The clay's k of 1e-8 m/s shows as "0" in the six-decimal column.
        Yansima.Alan<DataGridView>(sekme, "_dgvDoner").Rows[1].Cells["AdDoner"].Value = "Kil-2";
        // Renaming the material leaves its k untouched instead of reading the shown "0" back in.
        Assert.Equal("Kil-2", p.Kesit.Malzemeler[1].Ad);
        Assert.Equal(1e-8, p.Kesit.Malzemeler[1].KxMs);
        Assert.Equal(1e-8, p.Kesit.Malzemeler[1].KyMs);
    }

    [Fact]
    public void MalzemeSilinceBolgelerVeTabakalarKendiMalzemesindeKalir()
    {
        var p = KaziProjesi();
        // An unused material is inserted at index 0, and every index is shifted up by one so each
        // region and layer still points at its own material.
        p.Kesit.Malzemeler.Insert(0, new ZeminMalzemesi { Ad = "Kullanilmayan" });
        foreach (var b in p.Kesit.Bolgeler) b.MalzemeIndeksi++;
        foreach (var t in p.Kesit.Tanim!.Tabakalar) t.MalzemeIndeksi++;
        using var form = new Form();
        var sekme = new QuadeLin.Garnerex.Ui.Sekmeler.MalzemeSekmesi { Dock = DockStyle.Fill };
        form.Controls.Add(sekme);
        form.Show();
        sekme.Bagla(() => p, () => { });
        sekme.Tazele();
        var tablo = Yansima.Alan<DataGridView>(sekme, "_dgvDoner");
        tablo.CurrentCell = tablo.Rows[0].Cells[0];
        // Removes the selected first row, the unused material.
        Yansima.Alan<Button>(sekme, "_btnCikar").PerformClick();
        // Two materials remain, so the indices must shift back down.
        Assert.Equal(2, p.Kesit.Malzemeler.Count);
        // Regions and layers are named after the material they use.
        Assert.All(p.Kesit.Bolgeler, b => Assert.Equal(b.Ad, p.Kesit.Malzemeler[b.MalzemeIndeksi].Ad));
        Assert.All(p.Kesit.Tanim!.Tabakalar, t => Assert.Equal(t.Ad, p.Kesit.Malzemeler[t.MalzemeIndeksi].Ad));
    }

    [Fact]
    public void AraziNoktasiSiraDegisinceSonrakiDuzenlemeDogruNoktayaGider()
    {
        var p = new GarnerexProjeModeli();
        var t = new KesitTanimi { Tur = KesitTuru.Kazi };
        // Ground points are stored as Nk values of x and y.
        t.AraziNoktalari.AddRange(new[] { new Nk(0, 12), new Nk(15, 12), new Nk(30, 2) });
        p.Kesit.Tanim = t;
        using var sekme = new QuadeLin.Garnerex.Ui.Sekmeler.KesitSekmesi();
        sekme.Bagla(() => p, () => { });
        sekme.Tazele();
        var tablo = Yansima.Alan<DataGridView>(sekme, "araziTablosu");
        // The first point moves to the right end, so the first row then shows the point at x = 15.
        tablo.Rows[0].Cells[Yansima.Alan<DataGridViewColumn>(sekme, "araziXSutunu").Index].Value = "40";
        tablo.Rows[0].Cells[Yansima.Alan<DataGridViewColumn>(sekme, "araziYSutunu").Index].Value = "5";
        // The Y edit changed (15, 12) to (15, 5), while the moved point keeps y = 12.
        Assert.Equal(new[] { new Nk(15, 5), new Nk(30, 2), new Nk(40, 12) }, t.AraziNoktalari.OrderBy(n => n.X));
    }

    [Fact]
    public void YagisBlokSerisiDakikaGirdisiniGunOlarakKurar()
    {
        // Starts with an empty series.
        using var pencere = new YagisSerisiPenceresi(new List<YagisNoktasi>());
        pencere.Show();
        static IEnumerable<Control> Tum(Control c) => c.Controls.Cast<Control>().SelectMany(a => Tum(a).Prepend(a));
        // Generates the block series with the defaults, then accepts it.
        Tum(pencere).OfType<Button>().Single(b => b.Text == "Üret").PerformClick();
        ((Button)pencere.AcceptButton).PerformClick();
        // The defaults are a 15-minute peak within 60 minutes.
        Assert.Equal(15 / 1440.0, pencere.Sonuc[1].ZamanGun, 12);
        // The last point ends the series at 60 minutes.
        Assert.Equal(60 / 1440.0, pencere.Sonuc.Last().ZamanGun, 12);
    }
}
