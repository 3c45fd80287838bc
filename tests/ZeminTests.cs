/*
 * Exercises the ground improvement module without its window: host data import, DXF and corner
 * outlines, rule-based column layout, and the liquefaction, settlement, capacity, cost, export,
 * project-text and default-settings code. Most tests start from HostVerisi, either applied
 * directly or through JetProjesi, which adds one jet-grout rule and lays out its columns, so their
 * expected numbers follow from that one dataset. The class shares the "Genel" collection with the
 * window tests, so xUnit does not run these tests in parallel with them. That matters for the
 * static settings path that the last test swaps.
 */
using System.IO.Compression;
using KesitOgesiTuru = KazikTemelleri.Plan.KesitOgesiTuru;
using Nk = KazikTemelleri.Plan.Nk;
using Xunit;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Kopru;
using ZeminIyilestirme.Plan;
using ZeminIyilestirme.Proje;
using ZeminIyilestirme.Rapor;

namespace BrireVio.Tests;

/// <summary>Ground improvement module: its jobs through the module's own code.</summary>
[Collection("Genel")]
public sealed class ZeminTests
{
    /// <summary>The host's data as the main window's bridge hands it over: two layers, SPT, water, a 10 × 20 m foundation.</summary>
    private static DisVeri HostVerisi()
    {
        // Depths are positive downward here, and the import turns them into elevations, so water
        // at 2 m and a foundation 1 m deep are expected at −2 and −1. The 10 × 20 m foundation
        // gives the 200 m² plan area, and 8 + 4 cm of earlier settlement gives the 12 cm total.
        var v = new DisVeri
        {
            Kaynak = "SK-1",
            SuVar = true,
            SuDerinligiM = 2.0,
            OncekiAniOturmaCm = 8.0,
            OncekiKonsolidasyonOturmaCm = 4.0,
            OncekiTasimaGucuKpa = 150.0,
            Sds = 1.0,
            Mw = 7.5,
            YapiYukuKpa = 100.0,
            TemelDerinligiM = 1.0,
            TemelEnM = 10.0,
            TemelBoyM = 20.0,
            Kunye = new DisKunye { Il = "İzmir", ProjeAdi = "Deneme", KatAdedi = 5 },
        };
        // The sand's 0–8 m and the clay's 8–20 m become elevations 0 to −8 and −8 to −20. The clay
        // has φ = 0 with a Cu of 60 kPa, which the import test expects to find as its cohesion.
        v.Tabakalar.Add(new DisTabaka { Ad = "Kum", ZeminKodu = "SM", UstDerinlikM = 0, AltDerinlikM = 8, GamaDogalKnM3 = 18, GamaDoygunKnM3 = 19, SurtunmeAcisiDerece = 30, EKpa = 10000, Poisson = 0.3, InceDaneYuzde = 15, TemsiliN60 = 8 });
        v.Tabakalar.Add(new DisTabaka { Ad = "Kil", ZeminKodu = "CL", UstDerinlikM = 8, AltDerinlikM = 20, GamaDogalKnM3 = 19, GamaDoygunKnM3 = 20, SurtunmeAcisiDerece = 0, CuKpa = 60, EKpa = 15000, Poisson = 0.35, TemsiliN60 = 12 });
        // The SPT records are added with the deeper one first, so the import's depth sort is
        // visible: the 3 m record becomes No 1, and its N1,60 of 10 is used instead of its N60 of
        // 7.
        v.SptKayitlari.Add(new DisSpt { DerinlikM = 6, N60 = 9, TrKpa = 30, TDepremKpa = 50 });
        v.SptKayitlari.Add(new DisSpt { DerinlikM = 3, N60 = 7, N1_60F = 10, TrKpa = 20, TDepremKpa = 40 });
        return v;
    }

    /// <summary>An imported project with one jet-grout rule laid out over the foundation.</summary>
    private static ProjeModeli JetProjesi()
    {
        // Imports the host data first so the rule has an outline and soil to work in. It then sets
        // up 0.8 m columns on a 2 × 2 m square grid down to elevation −10 m and generates that
        // rule's layout with KuraliUret once those fields are set.
        var p = new ProjeModeli();
        DisVeriUygula.Uygula(p, HostVerisi());
        p.Yontem = IyilestirmeYontemi.JetGrout;
        var kural = p.KuralEkle();
        kural.Tip = YerlesimTipi.Karelaj;
        kural.CapM = 0.8;
        kural.AralikXM = 2.0;
        kural.AralikYM = 2.0;
        kural.AltKotM = -10.0;
        p.KuraliUret(kural.No);
        return p;
    }

    /// <summary>
    /// Checks the import: layer elevations, SPT order and numbering, water level, summed earlier
    /// settlement, foundation level, plan area and the title data. The returned log must not be
    /// empty.
    /// </summary>
    [Fact]
    public void HostVerisi_TabakaSptSuTemelVeKunyeUygulanir()
    {
        var p = new ProjeModeli();
        var gunluk = DisVeriUygula.Uygula(p, HostVerisi());

        Assert.NotEmpty(gunluk);
        Assert.Equal(2, p.Zemin.Tabakalar.Count);
        Assert.Equal(0.0, p.Zemin.Tabakalar[0].UstKotM, 6);
        Assert.Equal(-8.0, p.Zemin.Tabakalar[1].UstKotM, 6);
        Assert.Equal(-20.0, p.Zemin.Tabakalar[1].AltKotM, 6);
        // φ = 0: Cu becomes the cohesion.
        Assert.Equal(60.0, p.Zemin.Tabakalar[1].KohezyonKpa, 6);
        // SPT: depth order, numbered from 1, elevation = −depth, N1,60 preferred.
        Assert.Equal(new[] { 1, 2 }, p.Zemin.SptKayitlari.Select(s => s.No));
        Assert.Equal(-3.0, p.Zemin.SptKayitlari[0].KotM, 6);
        Assert.Equal(10.0, p.Zemin.SptKayitlari[0].N, 6);
        Assert.Equal(-2.0, p.Zemin.SuKotuM, 6);
        Assert.Equal(12.0, p.OncekiOturmaCm, 6);
        // The host's Sds of 1.0 is expected to arrive as a PGA of 0.4 g.
        Assert.Equal(0.4, p.Ayarlar.PgaG, 6);
        Assert.Equal(-1.0, p.Temel.TemelAltKotuM, 6);
        Assert.Equal(200.0, p.Alan.AlanM2, 6);
        Assert.Equal("İzmir", p.Kunye.Il);
        Assert.Equal("Deneme", p.Ad);
    }

    /// <summary>
    /// A refresh trims the incoming province and keeps the user's district when the incoming one is
    /// empty. It reports false when nothing would change.
    /// </summary>
    [Fact]
    public void KunyeTazele_BosGelenAlanKullaniciDegeriniSilmez()
    {
        var p = new ProjeModeli();
        p.Kunye.Il = "Ankara";
        p.Kunye.Ilce = "Çankaya";

        bool degisti = DisVeriUygula.KunyeTazele(p, new DisKunye { Il = " İzmir ", Ilce = "" });

        Assert.True(degisti);
        Assert.Equal("İzmir", p.Kunye.Il);
        Assert.Equal("Çankaya", p.Kunye.Ilce);
        // The second call brings the province that is already stored, so nothing changes.
        Assert.False(DisVeriUygula.KunyeTazele(p, new DisKunye { Il = "İzmir" }));
    }

    /// <summary>
    /// Builds a 10000 × 10000 square as a four-vertex LWPOLYLINE on layer TEMEL, and the header's
    /// unit code is expected to read as millimetres. kapali sets the closed flag, which decides
    /// whether the fourth edge exists.
    /// </summary>
    private static string[] DxfKare(bool kapali) =>
    [
        "0", "SECTION", "2", "HEADER", "9", "$INSUNITS", "70", "4", "0", "ENDSEC",
        "0", "SECTION", "2", "ENTITIES",
        "0", "LWPOLYLINE", "8", "TEMEL", "90", "4", "70", kapali ? "1" : "0",
        "10", "0", "20", "0", "10", "10000", "20", "0", "10", "10000", "20", "10000", "10", "0", "20", "10000",
        "0", "ENDSEC", "0", "EOF",
    ];

    /// <summary>
    /// In the closed square, the 10000 mm sides are 10 m long, so the outline built from all four
    /// selected edges covers 100 m².
    /// </summary>
    [Fact]
    public void DxfPlani_BirimOkunurKapaliSinirdanAlanKurulur()
    {
        var cizim = DxfOkuyucu.Ayristir(DxfKare(kapali: true));
        Assert.Equal(CizimBirimi.Milimetre, cizim.TahminEdilenBirim);
        Assert.True(cizim.BirimDosyadanOkundu);
        Assert.Equal(4, cizim.Dogrular.Count);
        Assert.Contains("TEMEL", cizim.Katmanlar);

        var durum = new PlanDurumu();
        durum.CizimiBagla(cizim, cizim.TahminEdilenBirim);
        // Every drawn line is selected, as a user would do before building the outline from the
        // selection.
        for (int i = 0; i < durum.CizimDogrulari.Count; i++) durum.SeciliDogrular.Add(i);
        var zincir = durum.AlaniSecimdenKur();

        Assert.True(zincir.Gecerli);
        Assert.True(durum.Proje.Alan.Var);
        Assert.Equal(100.0, durum.Proje.Alan.AlanM2, 3);
        Assert.Equal(AlanKaynagi.Cizimden, durum.Proje.Alan.Kaynak);
    }

    /// <summary>
    /// Without the closed flag only three edges come out. The chain cannot close, so it is reported
    /// as invalid with notes and the project keeps no outline.
    /// </summary>
    [Fact]
    public void DxfPlani_KapanmayanSinirReddedilirVeBildirilir()
    {
        var cizim = DxfOkuyucu.Ayristir(DxfKare(kapali: false));
        Assert.Equal(3, cizim.Dogrular.Count);

        var durum = new PlanDurumu();
        durum.CizimiBagla(cizim, cizim.TahminEdilenBirim);
        for (int i = 0; i < durum.CizimDogrulari.Count; i++) durum.SeciliDogrular.Add(i);
        var zincir = durum.AlaniSecimdenKur();

        Assert.False(zincir.Gecerli);
        Assert.NotEmpty(zincir.Notlar);
        Assert.False(durum.Proje.Alan.Var);
    }

    /// <summary>
    /// Corner entry of a 12 × 8 m rectangle (96 m²) lays out columns for the rule already added.
    /// Each column must fall inside the outline and carry that rule's number.
    /// </summary>
    [Fact]
    public void KoseGirisi_KuralaGoreKolonYerlesimiVeKesit()
    {
        var durum = new PlanDurumu();
        DisVeriUygula.Uygula(durum.Proje, HostVerisi());
        durum.Proje.Yontem = IyilestirmeYontemi.JetGrout;
        var kural = durum.Proje.KuralEkle();
        kural.Tip = YerlesimTipi.Karelaj;
        kural.CapM = 0.6;

        bool var = durum.AlaniKoselerdenKur([new Nk(0, 0), new Nk(12, 0), new Nk(12, 8), new Nk(0, 8)]);

        Assert.True(var);
        Assert.Equal(96.0, durum.Proje.Alan.AlanM2, 6);
        var kolonlar = durum.Proje.Kolonlar;
        Assert.NotEmpty(kolonlar);
        Assert.All(kolonlar, k => Assert.True(durum.Proje.Alan.Iceride(k.Nokta)));
        Assert.All(kolonlar, k => Assert.Equal(kural.No, k.KuralNo));
        // The achieved area ratio is the column area over the plan area.
        var sonuc = durum.Proje.KuraliUret(kural.No);
        // A 0.6 m column has π·0.36/4 ≈ 0.283 m² of area. With, say, 30 columns that is 8.48 m²
        // over 96 m², an area ratio of about 0.088.
        Assert.Equal(kolonlar.Count * Math.PI * 0.36 / 4 / 96.0, sonuc.GerceklesenAr(96.0), 9);

        // The section must show the two imported layers as rectangles plus at least one column.
        var kesit = durum.Kesit();
        Assert.True(kesit.Var);
        Assert.Equal(2, kesit.Dikdortgenler.Count(d => d.Tur == KesitOgesiTuru.Tabaka));
        Assert.Contains(kesit.Dikdortgenler, d => d.Tur == KesitOgesiTuru.Kolon);
    }

    /// <summary>
    /// Moving a column to 0.1 m from its neighbour's centre overlaps that neighbour, so the check
    /// refuses the move and names the neighbour.
    /// </summary>
    [Fact]
    public void KolonTasima_BaskaKolonaCakisinca_Reddedilir()
    {
        var p = JetProjesi();
        var durum = new PlanDurumu();
        durum.ProjeyiDegistir(p);
        var a = durum.Proje.Kolonlar[0];
        var b = durum.Proje.Kolonlar[1];

        var denetim = durum.KolonuKoordinataTasi(a.No, new Nk(b.X + 0.1, b.Y));

        Assert.False(denetim.Uygun);
        Assert.Equal(b.No, denetim.CakisanNo);
    }

    /// <summary>
    /// Checks that Kg follows 1/(Ar·Gr + 1 − Ar). With Ar 0.2 and Gr 5 the denominator is 1.8, so
    /// Kg ≈ 0.56; Kg stays below 1 whenever Gr exceeds 1.
    /// </summary>
    [Fact]
    public void Sivilasma_IyilestirmeKgIleKaymaGerilmesiniAzaltir()
    {
        var p = JetProjesi();

        var s = Sivilasma.Hesapla(p);

        Assert.True(s.Denetlendi);
        Assert.InRange(s.Ar, 0.01, 0.5);
        Assert.True(s.Gr > 1);
        Assert.InRange(s.KgBaez, 0.0, 1.0);
        Assert.Equal(1.0 / (s.Ar * s.Gr + 1.0 - s.Ar), s.KgBaez, 9);
    }

    /// <summary>
    /// With no soil layers, both the liquefaction and the settlement calculations decline to run,
    /// and each leaves a note instead.
    /// </summary>
    [Fact]
    public void Sivilasma_ZeminTablosuBosken_HesaplanmazVeNotDuser()
    {
        var p = JetProjesi();
        p.Zemin.Tabakalar.Clear();

        var s = Sivilasma.Hesapla(p);
        var o = Oturma.Hesapla(p);

        Assert.False(s.Denetlendi);
        Assert.NotEmpty(s.Notlar);
        Assert.False(o.Hesaplandi);
        Assert.NotEmpty(o.Notlar);
    }

    /// <summary>
    /// Before improvement the layer settlements add up to the host's 12 cm. Afterwards only the
    /// improved zone is scaled by the stress-sharing reduction, while the part below stays as it
    /// was.
    /// </summary>
    [Fact]
    public void Oturma_BolgedekiTabakalarGerilmePaylasimiylaAzalir()
    {
        var p = JetProjesi();

        var o = Oturma.Hesapla(p);

        Assert.True(o.Hesaplandi);
        Assert.Equal(12.0, o.OncekiToplamCm, 6);
        Assert.Equal(12.0, o.Tabakalar.Sum(t => t.OncekiCm), 6);
        Assert.NotNull(o.Paylasim);
        Assert.True(o.SonrakiToplamCm < o.OncekiToplamCm);
        Assert.Equal(o.OncekiAltCm, o.SonrakiAltCm, 9);
        Assert.Equal(o.OncekiBolgeCm * o.Paylasim!.OturmaAzaltimi, o.SonrakiBolgeCm, 9);
    }

    [Fact]
    public void GerilmePaylasimi_DuseyDengeVeKapasiteSiniri()
    {
        var p = JetProjesi();
        // The capacity cap is turned off so the shares must obey the equilibrium exactly; the test
        // then expects Kirpildi to be false.
        p.Ayarlar.NKolonKapasitesiyleSinirlansin = false;

        var gp = Oturma.GerilmePaylasimi(p, 0.2);

        // q = Ar·σc + (1 − Ar)·σs and σc = n·σs.
        Assert.Equal(p.YapiYukuKpa, 0.2 * gp.KolonKpa + 0.8 * gp.ZeminKpa, 6);
        // σs/q is the settlement reduction. With q = 100 kPa, Ar = 0.2 and n = 5, σs = 100/1.8 ≈
        // 55.6 kPa, a factor of about 0.56.
        Assert.Equal(gp.N, gp.KolonKpa / gp.ZeminKpa, 6);
        Assert.Equal(gp.ZeminKpa / p.YapiYukuKpa, gp.OturmaAzaltimi, 6);
        Assert.False(gp.Kirpildi);

        // With no columns (Ar 0) nothing changes: the reduction is 1 and the column stress equals
        // the structure load.
        var bos = Oturma.GerilmePaylasimi(p, 0.0);
        Assert.Equal(1.0, bos.OturmaAzaltimi);
        Assert.Equal(p.YapiYukuKpa, bos.KolonKpa);
    }

    /// <summary>
    /// With a zero column modulus, the test expects a reduction of exactly 1, unchanged settlement,
    /// and an equivalent modulus equal to the soil's own.
    /// </summary>
    [Fact]
    public void Oturma_KolonModuluSifirken_BolgeDogalZemindenFazlaOturmaz()
    {
        var p = JetProjesi();
        p.Jet.EKpa = 0;

        var o = Oturma.Hesapla(p);

        Assert.True(o.Hesaplandi);
        Assert.Equal(1.0, o.Paylasim!.OturmaAzaltimi, 9);
        Assert.Equal(o.OncekiToplamCm, o.SonrakiToplamCm, 9);
        Assert.Equal(Oturma.ZeminModuluKpa(p), o.EsdegerModulKpa, 9);
    }

    /// <summary>
    /// All columns of the grid form a single group, and its spacing ratio is 2.0 m over 0.8 m =
    /// 2.5. The group's design load may not exceed the sum of single capacities, with 1e-6 allowed
    /// for rounding.
    /// </summary>
    [Fact]
    public void KolonKapasitesi_VeGrupEtkisi()
    {
        var p = JetProjesi();

        var k = KolonKapasitesi.Hesapla(p.Kolonlar[0], p.Zemin, p);
        var gruplar = GrupEtkisi.Hesapla(p);

        Assert.True(k.TasarimKn > 0);
        var g = Assert.Single(gruplar);
        Assert.Equal(p.Kolonlar.Count, g.KolonAdedi);
        Assert.Equal(2.0 / 0.8, g.SD, 9);
        Assert.InRange(g.Eta, 0.3, 1.0);
        Assert.True(g.GrupTasarimKn <= g.TekilToplamKn + 1e-6);
    }

    [Fact]
    public void KompozitZemin_GerilmePaylariDengeyiSaglar()
    {
        // With Ar 0.2 and n 10 the denominator is 1 + 0.2·9 = 2.8. The column then carries 2/2.8 ≈
        // 0.714 of the load and the soil 0.8/2.8 ≈ 0.286.
        var (muKolon, muZemin) = KompozitZemin.GerilmePaylari(0.2, 10.0);

        // Load shares: Ar·n/(1 + Ar(n − 1)) and (1 − Ar)/(1 + Ar(n − 1)), together the whole load.
        Assert.Equal(2.0 / 2.8, muKolon, 9);
        Assert.Equal(0.8 / 2.8, muZemin, 9);
        Assert.Equal(1.0, muKolon + muZemin, 9);
    }

    /// <summary>
    /// Solving for the Vs that gives a CRR of 0.25 and feeding it back must return 0.25 to four
    /// places. At magnitude 7.5 the scaling factor must be exactly 1.
    /// </summary>
    [Fact]
    public void VsHedefi_TersCozumCrryiVerir()
    {
        double vs1Yildiz = VsHedefi.Vs1Yildiz(10.0);
        double vs = VsHedefi.TersCoz(0.25, vs1Yildiz);

        Assert.Equal(0.25, VsHedefi.Crr(vs, vs1Yildiz), 4);
        Assert.Equal(1.0, VsHedefi.MsfHesapla(7.5), 9);
    }

    /// <summary>
    /// The sand gets a Vs of 60 m/s and an injection rule down to −8 m. At least two rows therefore
    /// fall in the targeted range, and the chart must draw the existing-profile line there.
    /// </summary>
    [Fact]
    public void VsGrafigi_MevcutCizgiTabakaVsDegeriniGosterir()
    {
        var p = new ProjeModeli();
        DisVeriUygula.Uygula(p, HostVerisi());
        p.Yontem = IyilestirmeYontemi.Enjeksiyon;
        var kural = p.KuralEkle();
        kural.AltKotM = -8.0;
        p.Zemin.Tabakalar[0].VsMs = 60.0;
        var vs = VsHedefi.Hesapla(p);
        var kapsamIci = vs.Satirlar.Where(s => s.Durum == VsHedefi.SatirDurumu.Hedefli).ToList();
        Assert.True(kapsamIci.Count >= 2);

        byte[]? png = ZeminIyilestirme.Ui.VsGrafik.Png(p);
        Assert.NotNull(png);
        using var resim = new Bitmap(new MemoryStream(png!));
        // The chart's plot area: 1500 × 1100 with margins 110 left, 40 right, 70 top, 80 bottom.
        double xMax = Math.Max(100, kapsamIci.Max(s => s.HedefVsMs) * 1.15);
        double yMax = Math.Max(2, vs.Satirlar.Max(s => s.DerinlikM) + 1);
        // For example, with xMax at 100 the 60 m/s line sits at 110 + 810 = 920 px.
        int x = 110 + (int)Math.Round(60.0 / xMax * 1350);
        int ust = 70 + (int)(kapsamIci.Min(s => s.DerinlikM) / yMax * 950);
        int alt = 70 + (int)(kapsamIci.Max(s => s.DerinlikM) / yMax * 950);
        // The existing profile's dashed blue line runs down the sand's 60 m/s.
        int mavi = 0;
        // Each row between the shallowest and deepest targeted depth counts once if any pixel
        // within two columns of x is clearly blue. The dashes leave gaps, so only more than half
        // of the rows are required.
        for (int y = ust; y <= alt; y++)
            for (int dx = -2; dx <= 2; dx++)
            {
                var c = resim.GetPixel(x + dx, y);
                if (c.B > 150 && c.R < 140 && c.B - c.R > 60) { mavi++; break; }
            }
        Assert.True(mavi > (alt - ust) / 2, $"blue rows {mavi} of {alt - ust}");
    }

    /// <summary>
    /// The diameter watch is switched on, and jet grout and DSM must each yield exactly one
    /// finding. Their titles must differ, so the finding depends on the method.
    /// </summary>
    [Fact]
    public void BekciDenetimleri_JetCapVeDsmEnerjiBulgusuUretir()
    {
        var p = JetProjesi();
        p.Ayarlar.CapBekcisiAcik = true;

        var jet = BekciNobeti.Hepsi(p);
        p.Yontem = IyilestirmeYontemi.Dsm;
        var dsm = BekciNobeti.Hepsi(p);

        Assert.Single(jet);
        Assert.Single(dsm);
        Assert.NotEqual(jet[0].Baslik, dsm[0].Baslik);
    }

    /// <summary>
    /// The total must be the sum of its items and the unit cost the total over the plan area. An
    /// empty project is not costed.
    /// </summary>
    [Fact]
    public void Maliyet_KalemlerinToplami()
    {
        var p = JetProjesi();

        var m = MaliyetHesabi.Hesapla(p);

        Assert.True(m.Hesaplandi);
        Assert.Equal(m.Kalemler.Sum(k => k.TutarTl), m.ToplamTl, 6);
        Assert.Equal(m.ToplamTl / p.Alan.AlanM2, m.BirimTlM2, 6);
        Assert.False(MaliyetHesabi.Hesapla(new ProjeModeli()).Hesaplandi);
    }

    [Fact]
    public void OneriSihirbazi_AdayAraliklarHesaplanir()
    {
        var p = JetProjesi();
        // Asking for a 6 cm settlement target with 0.8 m jet columns must give at least one
        // candidate row.
        var g = new OneriGirdisi { Yontem = IyilestirmeYontemi.JetGrout, CapM = 0.8, OturmaIstendi = true, HedefOturmaCm = 6 };

        var s = OneriPlani.Hesapla(p, g);

        Assert.NotEmpty(s.Satirlar);
    }

    [Fact]
    public void Ciktilar_CsvVeXlsxAcilir()
    {
        // The CSV must have a header plus one line per column. The XLSX is a zip archive that must
        // hold the workbook and content-types entries.
        var p = JetProjesi();

        string csv = CsvDisaAktar.Kolonlar(p);
        var sayfa = new XlsxSayfa { Ad = "Kolonlar" };
        sayfa.Satir("No", "X", "Y");
        foreach (var k in p.Kolonlar) sayfa.Satir(k.No, k.X, k.Y);
        byte[] xlsx = XlsxYazici.Uret([sayfa]);

        // Empty entries are dropped, so a trailing newline does not count as an extra line.
        Assert.Equal(p.Kolonlar.Count + 1, csv.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
        using var zip = new ZipArchive(new MemoryStream(xlsx), ZipArchiveMode.Read);
        Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
        Assert.NotNull(zip.GetEntry("[Content_Types].xml"));
    }

    [Fact]
    public void ProjeMetni_KaydedilipGeriOkunur()
    {
        // Saving to text and reading it back must keep the column and layer counts, the area and
        // the method. Blank text reads back as null.
        var p = JetProjesi();

        string metin = ProjeDosyasi.MetneYaz(p);
        var geri = ProjeDosyasi.MetindenOku(metin);

        Assert.NotNull(geri);
        Assert.Equal(p.Kolonlar.Count, geri!.Kolonlar.Count);
        Assert.Equal(p.Zemin.Tabakalar.Count, geri.Zemin.Tabakalar.Count);
        Assert.Equal(p.Alan.AlanM2, geri.Alan.AlanM2, 6);
        Assert.Equal(IyilestirmeYontemi.JetGrout, geri.Yontem);
        Assert.Null(ProjeDosyasi.MetindenOku("  "));
    }
    [Fact]
    public void VarsayilanAyarlar_KaydedilirVeYeniProjeyeUygulanir()
    {
        using var kok = new GeciciKullaniciKoku();
        // The defaults path is static and shared, so it is pointed at a temporary folder and
        // restored in finally, whatever the assertions do.
        string eski = VarsayilanAyarlar.Yol;
        VarsayilanAyarlar.Yol = Path.Combine(kok.Kok, "conf", "ZeminIyilestirme.varsayilanlar.json");
        try
        {
            var a = new GenelAyarlar { SivilasmaGerekliFs = 1.25, KgYontemi = KgYontemi.Rayamajhi };

            Assert.True(VarsayilanAyarlar.Kaydet(a));
            var yeni = VarsayilanAyarlar.YeniProjeIcin();

            Assert.Equal(1.25, yeni.SivilasmaGerekliFs, 9);
            Assert.Equal(KgYontemi.Rayamajhi, yeni.KgYontemi);
            // A corrupt defaults file must not break a new project: its settings fall back to the
            // values of a fresh GenelAyarlar.
            File.WriteAllText(VarsayilanAyarlar.Yol, "{ bozuk");
            Assert.Equal(new GenelAyarlar().SivilasmaGerekliFs, VarsayilanAyarlar.YeniProjeIcin().SivilasmaGerekliFs, 9);
        }
        finally { VarsayilanAyarlar.Yol = eski; }
    }
}
