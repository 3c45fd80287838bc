/*
 * Tests the lab tools and the Tools menu screens. Most tests build an AracGirdi from a tool's
 * defaults, override a few parameters (P) or tables (T, rows of strings), call Hesapla, and check
 * the AracCiktisi: whether it computed, its results, warnings, tables and charts. Results come
 * back as text and are parsed with OrtakDil.Kultur. Some tests call the solver classes directly
 * instead. The last three tests share the static report store AracKayitDeposu, so each one clears
 * it before and after use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using BrireVio.AracEkranlari;
using QuadeLin.Araclar;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Lab test tools and the Tools menu screens (BrireVio.AracEkranlari).</summary>
[Collection("Genel")]
public class AraclarTests
{
    /// <summary>
    /// Bul returning null makes the null-forgiving access throw, so a missing result name fails the
    /// test rather than yielding zero.
    /// </summary>
    private static double Sayi(AracCiktisi c, string ad)
        => double.Parse(c.Bul(ad)!.Deger, QuadeLin.Ortak.OrtakDil.Kultur);

    private static AracGirdi Girdi(IAracTanim t, Action<AracGirdi> ayarla)
    {
        // Starts from the tool's own defaults, so a test only has to state the inputs it changes.
        var g = AracGirdi.Varsayilan(t);
        ayarla(g);
        return g;
    }

    private static List<string[]> Satirlar(params string[][] s) => s.ToList();

    // ---- Sieve analysis with USCS / AASHTO ----

    [Fact]
    public void ElekAnalizi_SiniflandirirVeYuzdeleriHesaplar()
    {
        // Passing percentages are 70 at 4.75 mm and 25 at 0.075 mm, which gives gravel 100 − 70 =
        // 30, sand 70 − 25 = 45 and fines 25. PI is 45 − 22 = 23. The A-line at LL 45 is 0.73 ×
        // (45 − 20) = 18.25, so the fines plot as clay. With sand above gravel and fines above 12
        // %, USCS gives SC. Fines at most 35 %, LL above 40 and PI above 10 give AASHTO A-2-7.
        var t = new ElekAnaliziTanim();
        var g = Girdi(t, g =>
        {
            g.P["wd"] = "45";    // LL
            g.P["w_his"] = "22"; // PL
            g.T["elek_analizi"] = Satirlar(["75", "100"], ["19", "95"], ["4.75", "70"], ["2", "60"], ["0.425", "40"], ["0.075", "25"], ["0.002", "5"]);
        });
        var c = t.Hesapla(g);
        Assert.True(c.Hesaplandi);
        // Each label is matched by either its English or Turkish prefix, so the test passes in
        // either interface language.
        double Yuzde(string en, string tr) => double.Parse(c.Sonuclar.Single(s => s.Ad.StartsWith(en) || s.Ad.StartsWith(tr)).Deger, QuadeLin.Ortak.OrtakDil.Kultur);
        Assert.Equal(30, Yuzde("Gravel", "Çakıl"), 3);
        Assert.Equal(45, Yuzde("Sand", "Kum"), 3);
        Assert.Equal(25, Yuzde("Fines", "Kütle"), 3);
        Assert.Equal(23, Sayi(c, "PI"), 3);
        Assert.Equal("SC", c.Sonuclar.First(s => s.Grup.StartsWith("6.3 USCS")).Deger);
        Assert.Equal("A-2-7", c.Sonuclar.First(s => s.Grup.StartsWith("6.5 AASHTO")).Deger);
        Assert.Equal(7, c.Tablolar[0].Satirlar.Count);
        Assert.Equal(2, c.Grafikler.Count); // grading curve and plasticity chart
        Assert.True(c.Grafikler[0].XLog);
    }

    [Fact]
    public void ElekAnalizi_ACizgisiAltindakiIncelerSiltSayilir()
    {
        // The gradation matches the previous test. At LL 30 the A-line is 0.73 × 10 = 7.3, and PI
        // 2 lies below it, so the fines count as silt and SC becomes SM.
        var t = new ElekAnaliziTanim();
        var c = t.Hesapla(Girdi(t, g =>
        {
            g.P["wd"] = "30";    // LL
            g.P["w_his"] = "28"; // PL, PI 2: below the A-line
            g.T["elek_analizi"] = Satirlar(["75", "100"], ["19", "95"], ["4.75", "70"], ["2", "60"], ["0.425", "40"], ["0.075", "25"], ["0.002", "5"]);
        }));
        Assert.Equal("SM", c.Sonuclar.First(s => s.Grup.StartsWith("6.3 USCS")).Deger);
    }

    [Fact]
    public void ElekAnalizi_IncelereDogruArtanGecenUyarir_TekSatirReddeder()
    {
        var t = new ElekAnaliziTanim();
        // Passing rises from 40 % at 19 mm to 60 % at 4.75 mm, so percentages grow toward the
        // finer sieves. The warning names the 4.75 sieve with either decimal separator.
        var artan = t.Hesapla(Girdi(t, g => g.T["elek_analizi"] = Satirlar(["19", "40"], ["4.75", "60"], ["0.075", "10"])));
        Assert.Contains(artan.Uyarilar, u => u.Contains("4.75") || u.Contains("4,75"));

        // One numeric row plus an unparseable one leaves a single usable sieve. The tool refuses
        // to compute and returns two warnings.
        var tek = t.Hesapla(Girdi(t, g => g.T["elek_analizi"] = Satirlar(["19", "40"], ["x", "y"])));
        Assert.False(tek.Hesaplandi);
        Assert.Equal(2, tek.Uyarilar.Count);
    }

    // ---- Phase relations (the solver the tool runs) ----

    [Fact]
    public void FazIliskileri_BosklukOranindanBirimHacimAgirliklari()
    {
        // With e = 0.7: γd = Gs·γw/(1+e) = 2.7 × 9.81 / 1.7, γsat = (Gs+e)·γw/(1+e) = 3.4 × 9.81 /
        // 1.7, Sr = w·Gs/e = 0.54 / 0.7 and n = e/(1+e) = 0.7 / 1.7.
        var r = FazIliskileri.Coz(new FazIliskileri.Girdi { Gs = 2.7, Gw = 9.81, E = 0.7, W = 0.2 })!;
        Assert.Equal(2.7 * 9.81 / 1.7, r.GamD, 6);
        Assert.Equal(3.4 * 9.81 / 1.7, r.GamSat, 6);
        Assert.Equal(0.2 * 2.7 / 0.7, r.Sr, 6);
        Assert.Equal(0.7 / 1.7, r.N, 6);
        // With only Gs given, the system is underdetermined and Coz returns null.
        Assert.Null(FazIliskileri.Coz(new FazIliskileri.Girdi { Gs = 2.7 }));
    }

    // ---- Atterberg limits and plasticity chart ----

    [Fact]
    public void PlastisiteKarti_SinifVeGrafik()
    {
        // The A-line at LL 60 is 0.73 × 40 = 29.2. PI 35 lies above it and PI 10 below it, while
        // (25, 5) falls in the CL-ML band.
        Assert.Equal("CH / OH / MH", PlastisiteKarti.Sinif(60, 35));
        Assert.Equal("CL-ML", PlastisiteKarti.Sinif(25, 5));
        Assert.Equal("ML / OL / MH / OH", PlastisiteKarti.Sinif(60, 10));
        var g = PlastisiteKarti.Grafik(95, 55, "n");
        // The second point of series 0 is the A-line at LL 110: 0.73 × (110 − 20).
        Assert.Equal((110.0, 0.73 * 90), g.Seriler[0].Noktalar[1]);
        Assert.Contains(g.Seriler, s => s.Noktalar.SequenceEqual(new[] { (95.0, 55.0) }));
    }

    // ---- Proctor compaction ----

    [Fact]
    public void Proktor_OptimumVeSahaKontrolu()
    {
        var t = new ProktorTanim();
        // Five points peak at 12 % and 18.2. The fitted optimum must lie between 11.5 and 12.8 %,
        // and its maximum dry unit weight cannot fall below the highest measured point.
        var g = Girdi(t, g => g.T["veri"] = Satirlar(["8", "17.0"], ["10", "17.8"], ["12", "18.2"], ["14", "18.0"], ["16", "17.4"]));
        var c = t.Hesapla(g);
        Assert.True(c.Hesaplandi);
        double wopt = double.Parse(c.Sonuclar[0].Deger, QuadeLin.Ortak.OrtakDil.Kultur);
        double gk = double.Parse(c.Sonuclar[1].Deger, QuadeLin.Ortak.OrtakDil.Kultur);
        Assert.InRange(wopt, 11.5, 12.8);
        Assert.InRange(gk, 18.2, 18.35);
        Assert.Equal(2, c.Tablolar[0].Satirlar.Count);
        Assert.Equal(5, c.Grafikler[0].Seriler.Count);

        // Two points are too few for a fit. The tool does not compute and returns one warning.
        var az = t.Hesapla(Girdi(t, g => g.T["veri"] = Satirlar(["8", "17"], ["10", "17.8"])));
        Assert.False(az.Hesaplandi);
        Assert.Single(az.Uyarilar);
    }

    // ---- Oedometer: Cc, Cr, σp, cv ----

    [Fact]
    public void Edometre_CcCrSigmaPVeCv()
    {
        var t = new EdometreTanim();
        // Terzaghi settlement curve for cv = 2 mm²/min, Hdr = 9.5 mm, 1 mm final settlement.
        double cv = 2, hdr = 9.5;
        // Terzaghi's average degree of consolidation: U = 1 − Σ 2/M² · e^(−M²·Tv) with M =
        // π(2m+1)/2, truncated at 60 terms. Readings equal U because the final settlement is 1 mm.
        // At t = 1440, Tv = 2 × 1440 / 90.25 ≈ 31.9, so U ≈ 1.
        double U(double tv)
        {
            double u = 1;
            for (int m = 0; m < 60; m++) { double M = Math.PI * (2 * m + 1) / 2; u -= 2 / (M * M) * Math.Exp(-M * M * tv); }
            return u;
        }
        var zaman = new[] { 0.1, 0.25, 0.5, 1, 2, 4, 8, 15, 30, 60, 120, 240, 480, 1440 }
            .Select(tt => new[] { tt.ToString(System.Globalization.CultureInfo.InvariantCulture), U(cv * tt / (hdr * hdr)).ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) }).ToList();
        // Only the time readings and sample height are set. σ'p, Cc and Cr come from the tool's
        // default load table.
        var g = Girdi(t, g => { g.T["zaman"] = zaman; g.P["hnumune"] = "20"; });
        var c = t.Hesapla(g);
        Assert.True(c.Hesaplandi);
        Assert.InRange(Sayi(c, "σ'p (Casagrande)"), 150, 280);
        Assert.InRange(Sayi(c, "Cc"), 0.2, 0.25);
        Assert.InRange(Sayi(c, "Cr"), 0.02, 0.04);
        double beklenen = EdometreHesabi.CvBirimleri(cv).m2Yil;
        // Takes the mean sample height over the stage, 20 − 0.5 × U ≈ 19.5 mm. The √t method is
        // compared on a drainage path of half that height: (9.75 / 9.5)² ≈ 1.053 times the cv used
        // to build the curve, with ±20–25 % tolerance.
        double hOrt = 20 - 0.5 * U(cv * 1440 / (hdr * hdr));
        Assert.InRange(Sayi(c, "cv (√t)") / (beklenen * (hOrt / 2) * (hOrt / 2) / (hdr * hdr)), 0.8, 1.25);
        Assert.InRange(Sayi(c, "cv (log t)") / beklenen, 0.6, 1.6);
        Assert.Equal(3, c.Grafikler.Count);
    }

    [Fact]
    public void Edometre_AzZamanOkumasiYontemMesajiVerir()
    {
        // Three readings at t = 1, 4 and 9 (√t = 1, 2, 3) are too few for the √t construction. The
        // direct call fails, and through the tool the failure reaches the user as a warning in
        // either language.
        var kok = EdometreHesabi.CvKokT(new[] { (1.0, 0.1), (4.0, 0.2), (9.0, 0.3) }, 9);
        Assert.False(kok.Basarili);
        var t = new EdometreTanim();
        var c = t.Hesapla(Girdi(t, g => g.T["zaman"] = Satirlar(["1", "0.1"], ["4", "0.2"], ["9", "0.3"])));
        Assert.Contains(c.Uyarilar, u => u.Contains("Yeterli okuma noktası yok") || u.Contains("Not enough reading points"));
    }

    // ---- Boussinesq and total / effective stresses ----

    [Fact]
    public void Gerilme_ProfilVeSeritYukBoussinesq()
    {
        var t = new GerilmeTanim();
        // Row 2 is z = 3 m: σv = 1.5 × 17 + 0.5 × 18 + 1 × 20 = 54.5 and u = 9.81 × (3 − 2) =
        // 9.81. Under the centre of the strip, α = π/2, so Δσ = q/π·(π/2 + 1) ≈ 81.8. The 2:1
        // method gives q·B/(B+z) = 200/3 ≈ 66.7.
        var c = t.Hesapla(AracGirdi.Varsayilan(t));
        Assert.True(c.Hesaplandi);
        var tablo = c.Tablolar[0];
        var z3 = tablo.Satirlar[2];
        double K(string s) => double.Parse(s, QuadeLin.Ortak.OrtakDil.Kultur);
        Assert.Equal(1.5 * 17 + 0.5 * 18 + 1 * 20, K(z3[2]), 1); // σv at 3 m (fill 1.5 m, water table at 2 m)
        Assert.Equal(9.81, K(z3[3]), 1);                         // u
        Assert.Equal(100 / Math.PI * (Math.PI / 2 + 1), K(tablo.Satirlar[0][7]), 2); // strip q=100, B=2, z=1 under centre
        Assert.Equal(100 * 2 / 3.0, K(tablo.Satirlar[0][8]), 2); // 2:1
        Assert.Equal(2, c.Grafikler.Count);
    }

    [Fact]
    public void Gerilme_NoktaYukteYUzakligiHesabaGirer()
    {
        var t = new GerilmeTanim();
        // With x = 0 and y = 2, r = 2. If y were ignored, r would be 0 and the stress would be
        // 3P/(2π) ≈ 47.7 instead of ≈ 0.854.
        var c = t.Hesapla(Girdi(t, g => { g.P["yukTipi"] = "nokta"; g.P["x"] = "0"; g.P["y"] = "2"; }));
        double K(string s) => double.Parse(s, QuadeLin.Ortak.OrtakDil.Kultur);
        // P = 100 at r = 2 m, z = 1 m: 3·P·z³ / (2π·(r² + z²)^2.5)
        Assert.Equal(3 * 100 / (2 * Math.PI * Math.Pow(5, 2.5)), K(c.Tablolar[0].Satirlar[0][7]), 2);
    }

    [Fact]
    public void Gerilme_TabakasizGirdiReddedilir()
    {
        var t = new GerilmeTanim();
        // A lone layer with zero thickness leaves no layer to compute. The input is rejected with
        // two warnings.
        var c = t.Hesapla(Girdi(t, g => g.T["zemin"] = Satirlar(["a", "0", "18", "", "", ""])));
        Assert.False(c.Hesaplandi);
        Assert.Equal(2, c.Uyarilar.Count);
    }

    // ---- SPT corrections ----

    [Fact]
    public void Spt_DuzeltmelerTbdy()
    {
        var t = new SptTanim();
        // On the default input, column 4 must equal 9.78·√(1/column 3), and column 7 must equal
        // column 4 × column 6, compared to 0 decimals because of rounding in the displayed text.
        var c = t.Hesapla(AracGirdi.Varsayilan(t));
        Assert.True(c.Hesaplandi);
        var ilk = c.Tablolar[0].Satirlar[0];
        double K(string s) => double.Parse(s, QuadeLin.Ortak.OrtakDil.Kultur);
        Assert.Equal(9.78 * Math.Sqrt(1 / K(ilk[3])), K(ilk[4]), 2);
        Assert.Equal(8 * 0.75, K(ilk[6]), 1);
        Assert.Equal(K(ilk[4]) * K(ilk[6]), K(ilk[7]), 0);
        Assert.Single(c.Grafikler);
    }

    // ---- Shear envelope (direct shear, triaxial) ----

    [Fact]
    public void Makaslama_KesmeKutusuVeUceksenliZarf()
    {
        double tan30 = Math.Tan(Math.PI / 6);
        // All three points lie exactly on τ = 10 + σ·tan 30°, so the line fit must return c = 10
        // and φ = 30 to 6 decimals.
        var kutu = MakaslamaHesabi.KesmeKutusu(new[] { (50.0, 10 + 50 * tan30), (100.0, 10 + 100 * tan30), (200.0, 10 + 200 * tan30) }, false)!;
        Assert.Equal(10, kutu.C, 6);
        Assert.Equal(30, kutu.PhiDeg, 6);
        // Triaxial: σ1 = σ3·Kp + 2c√Kp with c = 20, φ = 25°.
        double kp = Math.Pow(Math.Tan(Math.PI / 4 + 12.5 * Math.PI / 180), 2);
        var uc = MakaslamaHesabi.Uceksenli(new[] { 50.0, 100, 200 }.Select(s3 => (s3, s3 * kp + 2 * 20 * Math.Sqrt(kp))).ToList(), false)!;
        Assert.Equal(20, uc.C, 6);
        Assert.Equal(25, uc.PhiDeg, 6);
        // A single point cannot define an envelope, so the fit returns null.
        Assert.Null(MakaslamaHesabi.KesmeKutusu(new[] { (50.0, 40.0) }, false));
    }

    // ---- TBDY site class ----

    [Fact]
    public void TbdyZeminSinifi_ElleVeTablodan()
    {
        var t = new TbdyZeminSinifiTanim();
        // A manual Vs of 300 with an empty layer table gives ZD. With neither Vs nor layers, the
        // tool refuses with one warning.
        var c = t.Hesapla(Girdi(t, g => { g.P["vsOrt"] = "300"; g.T["zemin-katmanlari"] = []; }));
        Assert.True(c.Hesaplandi);
        Assert.Equal("ZD", c.Sonuclar.Last().Deger);

        var bos = t.Hesapla(Girdi(t, g => g.T["zemin-katmanlari"] = []));
        Assert.False(bos.Hesaplandi);
        Assert.Single(bos.Uyarilar);

        // Layers of 10 m at 200 m/s and 20 m at 400 m/s give Vs̄ = 30 / (10/200 + 20/400) = 30 /
        // 0.1 = 300.
        Assert.Equal(300, TbdyZeminSinifi.Ortalamalar(new[] { (10.0, (double?)200, (double?)null, (double?)null, false), (20.0, (double?)400, null, null, false) }).VsBar!.Value, 6);
    }

    // ---- Tools menu, tool screen, Word export, clearing ----

    [Fact]
    public void AracMenusu_HerKatalogAraciIcinBirKayit()
    {
        // One registration per catalogue tool, in catalogue order. Bul returns the same instance
        // the catalogue holds, not a new one.
        var kayitlar = AracKayitlari.Varsayilanlar();
        Assert.Equal(AracKatalogu.Hepsi.Count, kayitlar.Count);
        Assert.Equal(AracKatalogu.Hepsi.Select(a => a.Ad), kayitlar.Select(k => k.Ad()));
        Assert.Equal(30, kayitlar[2].Sira);
        Assert.Same(AracKatalogu.Hepsi.OfType<ProktorTanim>().Single(), AracKatalogu.Bul("proktor"));
    }

    [Fact]
    public void AracForm_AcilistaHesaplar_RaporaEklemekIcinHesaplaIster()
    {
        // AracKayitDeposu is static and shared across tests, so it is emptied before this test and
        // again at its end.
        AracKayitDeposu.Temizle();
        var kayit = AracKayitlari.Varsayilanlar().Single(k => k.Anahtar == "gerilme");
        using var kapatici = new MesajKapatici();
        using var form = kayit.Olustur();
        Assert.IsType<AracForm>(form);
        form.Show();
        var grafikler = Tum(form).OfType<GrafikPanel>().ToList();
        Assert.Equal(2, grafikler.Count);
        var sonuc = Tum(form).OfType<DataGridView>().First(d => d.ReadOnly && d.ColumnCount == 4);
        Assert.True(sonuc.Rows.Count > 5);
        // The rendered chart must begin with the fixed four-byte image header. The null-forgiving
        // Value throws if rendering returned null.
        var png = GrafikCizici.Png(grafikler[0].Grafik!, 400, 300);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png!.Value.Png.Take(4).ToArray());

        Button Dugme(string tr, string en) => Tum(form).OfType<Button>().Single(b => b.Text == tr || b.Text == en);
        // The opening calculation is not the user's: adding to the report is refused until Calculate.
        Dugme("Rapora ekle", "Add to report").PerformClick();
        // The refusal shows one message and adds nothing to the store. Yansima.Bekle polls,
        // because the message may appear only after pending events run.
        Assert.True(Yansima.Bekle(() => kapatici.Metinler.Count == 1));
        Assert.Empty(AracKayitDeposu.Liste);

        // Once the user has pressed Calculate, adding succeeds, with a second message and exactly
        // one stored entry for this tool.
        Dugme("Hesapla", "Calculate").PerformClick();
        Dugme("Rapora ekle", "Add to report").PerformClick();
        Assert.True(Yansima.Bekle(() => kapatici.Metinler.Count == 2));
        Assert.Equal("gerilme", Assert.Single(AracKayitDeposu.Liste).AracAnahtari);
        form.Close();
        AracKayitDeposu.Temizle();
    }

    private static IEnumerable<Control> Tum(Control k)
    {
        foreach (Control c in k.Controls)
        {
            yield return c;
            foreach (var a in Tum(c)) yield return a;
        }
    }

    [Fact]
    public void AracWord_EklenenHesaplarTekBelgede_TemizleListeyiBosaltir()
    {
        AracKayitDeposu.Temizle();
        foreach (var a in new IAracTanim[] { new ProktorTanim(), new GerilmeTanim() })
            AracKayitDeposu.Ekle(new AracRaporKaydi { AracAnahtari = a.Anahtar, Baslik = a.Ad, Girdi = AracGirdi.Varsayilan(a) });
        Assert.Equal(2, AracKayitDeposu.Liste.Count);

        string yol = Path.Combine(Path.GetTempPath(), "araclar-" + Guid.NewGuid().ToString("N") + ".docx");
        try
        {
            AracWord.Yaz(AracKayitDeposu.Liste, yol, g => GrafikCizici.Png(g, 500, 350), "Test");
            using var zip = ZipFile.OpenRead(yol);
            var belge = XDocument.Load(zip.GetEntry("word/document.xml")!.Open());
            string metin = string.Concat(belge.Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
            Assert.Contains(new ProktorTanim().Ad, metin);
            Assert.Contains(new GerilmeTanim().Ad, metin);
            // The two entries' charts must appear as exactly three image parts under word/media.
            Assert.Equal(3, zip.Entries.Count(e => e.FullName.StartsWith("word/media/")));
        }
        finally { File.Delete(yol); }

        AracKayitDeposu.Temizle();
        Assert.Empty(AracKayitDeposu.Liste);
    }
}
