/*
 * These are xUnit tests for the retaining-wall module. A shared helper builds one wall alternative
 * from module defaults, and each test then passes that wall through one service and checks its
 * result. The services cover analysis, stability, settlement, seismic displacement, reinforcement
 * and quantities, the design wizard, reinforced-soil internal checks, DXF, Excel, Word and PNG
 * output, JSON saving, input checks, anchors, batch runs, the 3D mesh, PLAXIS export and the
 * workspace layer grid. Tests that write files delete them in finally blocks. Several tests also
 * hold a GeciciKullaniciKoku in a using scope for their whole body.
 */
using System.IO.Compression;
using System.Text.Json;
using BrireVio.RetainingStructures;
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Retaining walls (BrireVio.RetainingStructures): analysis, design, outputs, saving.</summary>
[Collection("Genel")]
public sealed class RetainingTests
{
    /// <summary>
    /// Height and Sds are set before ApplyTemplate, EnsureGround and ProjectSoils run, so anything
    /// those steps derive from the wall uses the chosen values instead of the defaults. With no
    /// arguments, the wall is 4 m high with Sds 0.6.
    /// </summary>
    private static RetainingWallAlternative Duvar(RetainingTemplate sablon, double h = 4.0, double sds = 0.6)
    {
        var veri = new RetainingModuleData();
        // EnsureDefaults is what makes Alternatives hold the entry read at index 0. The same Sds
        // is passed here and again on the wall.
        veri.EnsureDefaults(sds);
        var w = veri.Alternatives[0];
        w.Height = h;
        w.Sds = sds;
        RetainingGeometry.ApplyTemplate(w, sablon);
        RetainingGeometry.EnsureGround(w);
        RetainingGeometry.ProjectSoils(w);
        return w;
    }

    /// <summary>
    /// Each template must give its wall type, and KuyuTemel maps to ReinforcedConcrete just as
    /// RcCantilever does. It must also give a polygon with at least three vertices, and its
    /// analysis must return three cases with finite sliding and overturning ratios.
    /// </summary>
    [Theory]
    [InlineData(RetainingTemplate.RcCantilever, RetainingWallType.ReinforcedConcrete)]
    [InlineData(RetainingTemplate.StoneKgm, RetainingWallType.Stone)]
    [InlineData(RetainingTemplate.GabionStack, RetainingWallType.Gabion)]
    [InlineData(RetainingTemplate.MseStrip, RetainingWallType.ReinforcedSoil)]
    [InlineData(RetainingTemplate.KuyuTemel, RetainingWallType.ReinforcedConcrete)]
    public void Sablon_duvar_tipini_ve_kesitini_kurar_ve_uc_durum_cozulur(RetainingTemplate sablon, RetainingWallType tip)
    {
        var w = Duvar(sablon);
        Assert.Equal(tip, w.WallType);
        Assert.True(w.WallPolygon.Count >= 3);
        var sonuc = RetainingAnalysisService.AnalyzeAll(w, new RetainingModuleSettings());
        Assert.Equal(3, sonuc.Count);
        Assert.All(sonuc, r => Assert.True(double.IsFinite(r.SlidingRatio) && double.IsFinite(r.OverturningRatio)));
    }

    [Fact]
    public void Coulomb_ve_Mononobe_Okabe_katsayilari()
    {
        // Vertical wall, level fill, no friction: Ka = tan²(45 − φ/2) = 1/3 for φ = 30°.
        Assert.Equal(1.0 / 3.0, RetainingAnalysisService.ActiveCoefficient(30, 0, 0, 0), 3);
        // The seismic angle raises the coefficient, passive exceeds active.
        Assert.True(RetainingAnalysisService.ActiveCoefficient(30, 20, 0, 11.3) > RetainingAnalysisService.ActiveCoefficient(30, 20, 0, 0));
        // With all angles zero the passive coefficient is tan²(45 + φ/2), so φ = 30° gives 3. The
        // bound of 2.9 leaves room for rounding.
        Assert.True(RetainingAnalysisService.PassiveCoefficient(30, 0, 0) > 2.9);
        // For these inputs the expected vertical coefficient is exactly half the horizontal one:
        // Kh = 0.2 and Kv = 0.1.
        var s = RetainingAnalysisService.Seismic(1.0, 2.0);
        Assert.Equal(0.2, s.Kh, 6);
        Assert.Equal(0.1, s.Kv, 6);
    }

    [Fact]
    public void Topuk_buyuyunce_devrilme_ve_kayma_artar_tasima_denetlenir()
    {
        // Both walls use the same template, height and Sds, so the heel width is the only
        // difference between them. Index 0 compares the first load case of each wall.
        var ayar = new RetainingModuleSettings();
        var kisa = Duvar(RetainingTemplate.RcCantilever);
        kisa.RcHeelWidth = 0.8;
        // ApplyTemplate runs again after the heel width changes, so that the section is rebuilt
        // with the new heel before it is analysed.
        RetainingGeometry.ApplyTemplate(kisa, RetainingTemplate.RcCantilever);
        var uzun = Duvar(RetainingTemplate.RcCantilever);
        uzun.RcHeelWidth = 2.4;
        RetainingGeometry.ApplyTemplate(uzun, RetainingTemplate.RcCantilever);
        var a = RetainingAnalysisService.AnalyzeAll(kisa, ayar)[0];
        var b = RetainingAnalysisService.AnalyzeAll(uzun, ayar)[0];
        Assert.True(b.OverturningRatio > a.OverturningRatio);
        Assert.True(b.SlidingRatio > a.SlidingRatio);
        Assert.True(b.QMax > 0 && double.IsFinite(b.BearingUtilization));
    }

    [Fact]
    public void Fi_sifir_tabanda_on_egim_ve_taban_egikligi_kohezyon_terimini_azaltir()
    {
        // φ = 0: gc = bc = 1 − 2α/(π + 2), so 10° gives 1 − 2·0.1745/5.14 = 0.932.
        var ayar = new RetainingModuleSettings();
        var kil = new RetainingSoil { Phi = 0, Cu = 5 };
        // Only the last two arguments change. Dividing by Q(0, 0) cancels every other term of the
        // bearing resistance and leaves the single inclination factor that the comment above works
        // out.
        double Q(double beta, double eta) => RetainingAnalysisService.TasimaDirenci(kil, 0, 2, 10, 0, ayar, 0, null, beta, eta);
        Assert.Equal(0.932, Q(10, 0) / Q(0, 0), 3);
        Assert.Equal(0.932, Q(0, 10) / Q(0, 0), 3);
    }

    [Fact]
    public void Toptan_gocme_018_motoruyla_cozulur()
    {
        // Sds is 0 here, so there is no seismic load. The safety-factor band is only a sanity
        // range, and the critical surface must be a polyline of at least two points.
        var w = Duvar(RetainingTemplate.RcCantilever, 3.0, 0);
        var r = RetainingGlobalStability.Run(w, new RetainingModuleSettings());
        Assert.True(r.Success, r.Message);
        Assert.True(r.FactorOfSafety > 0.3 && r.FactorOfSafety < 20);
        Assert.True(r.CriticalSurface.Count >= 2);
    }

    [Fact]
    public void Oturma_hesaplanir()
    {
        var w = Duvar(RetainingTemplate.RcCantilever);
        // Every foundation layer gets Mv and Es values, so the settlement calculation has
        // compressibility input to work with.
        foreach (var z in w.Soils) { z.Mv = 0.01; z.Es = 5000; }
        var r = RetainingSettlement.Hesapla(w, new RetainingModuleSettings());
        Assert.True(r.Basarili, r.Mesaj);
        Assert.True(r.OrtaMm >= 0 && double.IsFinite(r.OrtaMm));
    }

    [Fact]
    public void Newmark_kritik_ivme_ve_otelenme()
    {
        var ayar = new RetainingModuleSettings();
        // With Sds = 1.0 the expected kmax is exactly 0.4. R = 1.5 selects the Tablo167_R15
        // setting as the allowable displacement.
        var w = Duvar(RetainingTemplate.RcCantilever, 4.0, 1.0);
        w.R = 1.5;
        var r = RetainingNewmark.Hesapla(w, ayar, false);
        Assert.True(r.Basarili, r.Mesaj);
        Assert.True(r.Kc > 0 && r.Kc <= 1);
        Assert.Equal(0.4, r.Kmax, 6);
        Assert.Equal(ayar.Tablo167_R15, r.IzinVerilenMm, 6);
        // The same instance must come back, so Hesapla stores its result where OnbellektenAl finds
        // it for the same wall, settings and flag.
        Assert.Same(r, RetainingNewmark.OnbellektenAl(w, ayar, false));
        // Displacement falls as kc/kmax rises and vanishes at 1.
        Assert.True(RetainingNewmark.AmbraseysMm(0.2) > RetainingNewmark.AmbraseysMm(0.6));
        Assert.Equal(0, RetainingNewmark.JibsonMm(1.0));
        // A wall built with Sds 0 has no earthquake, and the Newmark calculation then reports
        // failure instead of a zero result.
        var depremsiz = RetainingNewmark.Hesapla(Duvar(RetainingTemplate.RcCantilever, 4.0, 0), ayar, false);
        Assert.False(depremsiz.Basarili);
    }

    [Fact]
    public void TS500_detay_pozlari_ve_metraj()
    {
        var ayar = new RetainingModuleSettings();
        var w = Duvar(RetainingTemplate.RcCantilever);
        var rc = RetainingRcDetay.Hesapla(w, ayar);
        Assert.True(rc.Basarili, rc.Mesaj);
        var pozlar = RetainingDonati.Pozlar(w, rc, ayar);
        Assert.NotEmpty(pozlar);
        // Every bar mark's provided steel must match the area worked out from its own diameter and
        // spacing.
        Assert.All(pozlar, p => Assert.Equal(RetainingDonatiSecimi.AsCm2PerM(p.CapMm, p.AralikCm), p.AsSaglanan, 6));
        // A user choice replaces the design's bar for that face.
        var ilk = pozlar[0];
        // The choice of 20 mm bars at 10 cm is stored on the wall under the mark's key. Pozlar
        // then returns that bar for the key and marks it as a user choice.
        RetainingDonati.SecimKaydet(w, ilk.Anahtar, 20, 10);
        var secili = RetainingDonati.Pozlar(w, rc, ayar).First(p => p.Anahtar == ilk.Anahtar);
        Assert.Equal(20, secili.CapMm);
        Assert.True(secili.Kullanici);
        // Quantities use the first list of marks. The concrete volume equals the section's
        // absolute polygon area; Abs removes the sign that depends on vertex order.
        var m = RetainingDonati.Metraj(w, ayar, pozlar);
        Assert.Equal(System.Math.Abs(RetainingGeometry.PolygonAreaCentroid(w.WallPolygon).Area), m.BetonM3, 6);
        Assert.True(m.DonatiKg > 0 && m.KalipM2 > 0 && m.GrobetonM3 > 0);
        // For 22.6 cm, the true flag gives 20 and the false flag gives 22, so both modes round
        // down, to different steps.
        Assert.Equal(20.0, RetainingDonati.AralikYuvarla(22.6, true));
        Assert.Equal(22.0, RetainingDonati.AralikYuvarla(22.6, false));
    }

    [Fact]
    public void Maliyet_ve_sihirbaz_kesit_bulur()
    {
        var ayar = new RetainingModuleSettings();
        var zemin = Duvar(RetainingTemplate.RcCantilever).Soils;
        // The wizard starts from the same foundation layers as the default RC wall, and its
        // constructor arguments are passed in positional order.
        var girdi = new RetainingSihirbazGirdi(RetainingWallType.ReinforcedConcrete, 3.0, 0.4, 1.0, true, true, 0, 0, true);
        var s = RetainingSihirbaz.Coz(girdi, ayar, zemin);
        Assert.True(s.Basarili, s.Mesaj);
        Assert.NotEmpty(s.Adimlar);
        var son = s.Adimlar[^1];
        // The last wizard step must be an acceptable section: sliding and overturning ratios of at
        // least 1, and a bearing utilisation of at most 1.
        Assert.True(son.Kayma >= 1 && son.Devrilme >= 1 && son.Tasima <= 1);
        var mm = RetainingMaliyet.Hesapla(s.Duvar, ayar);
        Assert.NotEmpty(mm.Metraj);
    }

    [Fact]
    public void Toprakarme_ic_stabilite()
    {
        // The reinforced-soil wall is 5 m high with no seismic load. The check returns one row per
        // strip that the geometry builds.
        var w = Duvar(RetainingTemplate.MseStrip, 5.0, 0);
        var r = RetainingMseIc.Hesapla(w, new RetainingModuleSettings());
        Assert.True(r.Basarili, r.Mesaj);
        Assert.Equal(RetainingGeometry.BuildMseStrips(w).Count, r.Siralar.Count);
        // Deeper rows carry more tension.
        var sirali = r.Siralar.OrderBy(x => x.Z).ToList();
        Assert.True(sirali[^1].Tmax > sirali[0].Tmax);
    }

    [Fact]
    public void DXF_paftalari_uretilir()
    {
        // DXF text is made of group-code and value lines, so a valid file starts with a SECTION
        // pair and ends with EOF. More than 100 entities and a reinforcement sheet are expected
        // for the default wall.
        using var _ = new GeciciKullaniciKoku();
        var w = Duvar(RetainingTemplate.RcCantilever);
        var r = RetainingDxfExport.Olustur(w, new RetainingModuleSettings());
        Assert.StartsWith("0\nSECTION", r.Icerik);
        Assert.EndsWith("EOF\n", r.Icerik);
        Assert.Contains("\nLINE\n", r.Icerik);
        Assert.True(r.VarlikSayisi > 100);
        Assert.Contains("DONATI PAFTASI", r.Paftalar!);
    }

    [Fact]
    public void DXF_izometrik_paftasi_on_ve_arka_gorunusu_cizer()
    {
        using var _ = new GeciciKullaniciKoku();
        var r = RetainingDxfExport.Olustur(Duvar(RetainingTemplate.RcCantilever), new RetainingModuleSettings());
        Assert.Contains("ON GORUNUS (PASIF TARAF)", r.Icerik);
        Assert.Contains("ARKA GORUNUS (DOLGU TARAFI)", r.Icerik);
    }

    [Fact]
    public void Excel_duvar_listesi_sablonu_yazilir_ve_okunur()
    {
        using var _ = new GeciciKullaniciKoku();
        // A GUID in "N" format makes the temp file name unique, so tests running at the same time
        // cannot collide.
        string yol = Path.Combine(Path.GetTempPath(), "dayanma-" + Guid.NewGuid().ToString("N") + ".xlsx");
        try
        {
            var sayfalar = RetainingExcelListeSema.SablonSayfalari(3, false, null, null);
            // The workbook is written as a zip package. The presence of xl/workbook.xml shows the
            // package structure, and reading it back must give the same sheet count.
            RetainingXlsx.Yaz(yol, sayfalar);
            using (var zip = ZipFile.OpenRead(yol))
                Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
            var kitap = RetainingXlsx.Oku(yol);
            Assert.Equal(sayfalar.Count, kitap.Sayfalar.Count);
            var okuma = RetainingExcelListeSema.Oku(kitap);
            Assert.NotNull(okuma);
            // SayiCoz accepts a comma decimal separator, so "12,5" reads as 12.5. An empty string
            // returns false.
            Assert.True(RetainingXlsx.SayiCoz("12,5", out double d) && d == 12.5);
            Assert.False(RetainingXlsx.SayiCoz("", out double bos));
        }
        finally { File.Delete(yol); }
    }

    [Fact]
    public void Word_raporu_sablondan_uretilir()
    {
        using var _ = new GeciciKullaniciKoku();
        string klasor = Path.Combine(Path.GetTempPath(), "dayanma-word-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(klasor);
        try
        {
            // A minimal docx is built in place. It has content types, a package relationship to
            // word/document.xml, an empty document relationship part, and a body with two
            // paragraphs. Each placeholder sits whole inside a single run.
            string sablon = Path.Combine(klasor, "sablon.docx");
            using (var zip = ZipFile.Open(sablon, ZipArchiveMode.Create))
            {
                void Yaz(string ad, string icerik) { using var sw = new StreamWriter(zip.CreateEntry(ad).Open()); sw.Write(icerik); }
                Yaz("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Yaz("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Yaz("word/_rels/document.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"></Relationships>");
                Yaz("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" +
                    "<w:p><w:r><w:t>|d_duvarAdi|</w:t></w:r></w:p><w:p><w:r><w:t>|d_duvarTipi|</w:t></w:r></w:p></w:body></w:document>");
            }
            var w = Duvar(RetainingTemplate.RcCantilever);
            w.Name = "D-7";
            // The report package maps the placeholder token, bars included, to the wall name.
            var paket = RetainingRaporVeri.Hazirla(new BrireVio.Models.ProjectData(), w, new RetainingModuleSettings());
            Assert.Equal("D-7", paket.Tekil["|d_duvarAdi|"]);
            string cikis = Path.Combine(klasor, "rapor.docx");
            // The output is checked by opening its document part: the name must appear and the
            // placeholder token must be gone.
            var r = RetainingRaporMotoru.Uret(sablon, cikis, paket);
            Assert.True(r.Basarili, r.Mesaj);
            using var z = ZipFile.OpenRead(cikis);
            using var sr = new StreamReader(z.GetEntry("word/document.xml")!.Open());
            string xml = sr.ReadToEnd();
            Assert.Contains("D-7", xml);
            Assert.DoesNotContain("|d_duvarAdi|", xml);
        }
        finally { try { Directory.Delete(klasor, true); } catch (IOException) { } }
    }

    [Fact]
    public void Proje_verisi_kaydedilir_ve_geri_yuklenir()
    {
        // The non-ASCII name and the gabion template must survive a System.Text.Json round trip.
        // The polygon vertex count must also match.
        var veri = new RetainingModuleData();
        veri.EnsureDefaults(0.8);
        var w = veri.Alternatives[0];
        w.Name = "Kıyı duvarı";
        w.Height = 5.5;
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.GabionStack);
        string json = JsonSerializer.Serialize(veri);
        var geri = JsonSerializer.Deserialize<RetainingModuleData>(json)!;
        // The no-argument EnsureDefaults runs on data that already has an alternative.
        // Assert.Single shows it adds no second alternative.
        geri.EnsureDefaults();
        var g = Assert.Single(geri.Alternatives);
        Assert.Equal("Kıyı duvarı", g.Name);
        Assert.Equal(RetainingWallType.Gabion, g.WallType);
        Assert.Equal(RetainingTemplate.GabionStack, g.Template);
        Assert.Equal(w.WallPolygon.Count, g.WallPolygon.Count);
    }

    [Fact]
    public void Yuksekliksiz_duvar_ve_dayanimsiz_zemin_denetimlerde_hata_verir()
    {
        var ayar = new RetainingModuleSettings();
        var w = Duvar(RetainingTemplate.RcCantilever);
        // A zero height must produce at least one error, and one finding must be in the Geometri
        // section.
        w.Height = 0;
        var on = RetainingRaporOnKontrol.Kontrol(w, ayar);
        Assert.True(on.HataSayisi > 0);
        Assert.Contains(on.Bulgular, b => b.Bolum == "Geometri");

        var z = Duvar(RetainingTemplate.RcCantilever);
        // Zero friction and zero cohesion on every retained and foundation layer must produce an
        // error in the Zemin field. OrtakBulgu then raises the shared level to Riskli.
        foreach (var s in z.RetainedSoils.Concat(z.Soils)) { s.Phi = 0; s.Cohesion = 0; s.Cu = 0; }
        var bulgular = RetainingGirdiDenetim.Denetle(z, ayar);
        Assert.Contains(bulgular, b => b.Duzey == RetainingBulguDuzeyi.Hata && b.Alan == "Zemin");
        Assert.Equal(BekciSeviyesi.Riskli, RetainingGirdiDenetim.OrtakBulgu(bulgular).Seviye);
    }
    [Fact]
    public void Ankraj_hukmu_kapasite_ve_serbest_boy()
    {
        // The same row is reused below with only SerbestBoyM changed, from 8 to 0.5, so the free
        // length is the only difference between the two checks.
        var a = new RetainingAnkrajSirasi { DerinlikM = 1.5, SerbestBoyM = 8, KokBoyuM = 8, OngermeTon = 20, CelikAlaniCm2 = 5.6, CelikFykTonCm2 = 16, AderansTonM2 = 15, DelgiCapiM = 0.15 };
        var h = RetainingAnkraj.Hukum(a, 6.0, 30);
        Assert.True(h.Aktif);
        Assert.True(h.TasarimKapasitesiTon > 0);
        // AktifUygun must equal the utilisation test itself, with a 1e-9 tolerance at exactly 1.
        // For this row the overall verdict follows the free-length check.
        Assert.Equal(h.KullanimOrani <= 1.0 + 1e-9, h.AktifUygun);
        Assert.Equal(h.SerbestBoyYeterli, h.Uygun);
        // A free length shorter than the active wedge needs fails the free-length check.
        var kisa = RetainingAnkraj.Hukum(new RetainingAnkrajSirasi { DerinlikM = 1.5, SerbestBoyM = 0.5, KokBoyuM = 8, OngermeTon = 20, CelikAlaniCm2 = 5.6, CelikFykTonCm2 = 16, AderansTonM2 = 15, DelgiCapiM = 0.15 }, 6.0, 30);
        Assert.False(kisa.Uygun);
    }

    [Fact]
    public void Toplu_toptan_gocme_her_duvari_cozer()
    {
        var ayar = new RetainingModuleSettings();
        var duvarlar = new[] { Duvar(RetainingTemplate.RcCantilever, 3.0, 0), Duvar(RetainingTemplate.GabionStack, 2.0, 0) };
        // Both walls have Sds 0, and passing true to Planla puts both in the set to be calculated.
        var plan = RetainingTopluToptanGocme.Planla(duvarlar, ayar, true);
        Assert.Equal(2, plan.Hesaplanacak.Count);
        // With a parallel degree of 1 the batch still returns one result per planned wall, and
        // each result has the Hesaplandi state.
        var sonuc = RetainingTopluToptanGocme.Kos(plan, ayar, paralelDerece: 1);
        Assert.Equal(2, sonuc.Count);
        Assert.All(sonuc, r => Assert.Equal(RetainingTopluToptanDurum.Hesaplandi, r.Durum));
    }

    [Fact]
    public void Uc_boyutlu_ag_duvar_boyunca_kurulur()
    {
        var w = Duvar(RetainingTemplate.RcCantilever);
        w.HasRearButtress = true;
        // ApplyTemplate runs again after the rear buttress is enabled, so the mesh contains a
        // Payanda part next to the wall.
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
        var ag = RetainingUcBoyutAg.Kur(w);
        Assert.Contains(ag.Parcalar, p => p.Tur == KesitParcaTuru.Duvar);
        Assert.Contains(ag.Parcalar, p => p.Tur == KesitParcaTuru.Payanda);
        Assert.NotEmpty(ag.Cisimler);
        // Every solid must have a positive extent along the wall, with Z1 greater than Z0.
        Assert.All(ag.Cisimler, c => Assert.True(c.Z1 > c.Z0));
    }

    [Fact]
    public void Tas_kesiti_DXF_den_okunur_ve_uygulanir()
    {
        string yol = Path.Combine(Path.GetTempPath(), "tas-" + Guid.NewGuid().ToString("N") + ".dxf");
        try
        {
            // A trapezoid 4 m high, 2 m at the base, 0.6 m at the crest, as LINE entities in metres.
            var n = new[] { (0.0, 0.0), (2.0, 0.0), (2.0, 4.0), (1.4, 4.0) };
            var sb = new System.Text.StringBuilder("0\nSECTION\n2\nENTITIES\n");
            // The modulo index joins the last vertex back to the first, so the four lines form a
            // closed outline.
            for (int i = 0; i < n.Length; i++)
            {
                var a = n[i]; var b = n[(i + 1) % n.Length];
                // The values are formatted with the invariant culture, so they always use '.' as
                // the decimal point. Group code 8 is the layer, 10/20/30 the start point, and
                // 11/21/31 the end point.
                sb.Append(System.FormattableString.Invariant($"0\nLINE\n8\nDUVAR\n10\n{a.Item1}\n20\n{a.Item2}\n30\n0\n11\n{b.Item1}\n21\n{b.Item2}\n31\n0\n"));
            }
            sb.Append("0\nENDSEC\n0\nEOF\n");
            File.WriteAllText(yol, sb.ToString());
            var okuma = RetainingDxfIceAktar.Oku(yol);
            Assert.True(okuma.Gecerli);
            // The 4 m height and 2 m base width are read from the outline's extents.
            Assert.Equal(4.0, okuma.YukseklikM, 3);
            Assert.Equal(2.0, okuma.TabanGenisligiM, 3);
            var w = Duvar(RetainingTemplate.StoneManual);
            // Applying the import switches a StoneManual wall to the Dxf template. The imported
            // section must still analyse into three cases.
            RetainingDxfIceAktar.Uygula(w, okuma);
            Assert.Equal(RetainingTemplate.Dxf, w.Template);
            Assert.Equal(3, RetainingAnalysisService.AnalyzeAll(w, new RetainingModuleSettings()).Count);
        }
        finally { File.Delete(yol); }
    }
    [Fact]
    public void Rapor_gorselleri_PNG_olarak_cizilir()
    {
        var w = Duvar(RetainingTemplate.RcCantilever);
        // Three images are requested, but only those with data come back, keyed by the requested
        // names.
        var p = RetainingRaporCizim.TumPaftalar(w, new RetainingModuleSettings(), new[] { "kesit", "basincdiyagrami", "toptangocme" });
        Assert.True(p.ContainsKey("kesit") && p.ContainsKey("basincdiyagrami"));
        // No global-stability result yet, so that field is left out.
        Assert.False(p.ContainsKey("toptangocme"));
        // Each image must begin with the first four bytes of the PNG file signature.
        Assert.All(p.Values, png => Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4).ToArray()));
    }

    [Fact]
    public void PLAXIS_betigi_duvar_kesitinden_kN_birimiyle_yazilir()
    {
        using var gecici = new GeciciKullaniciKoku();
        var w = Duvar(RetainingTemplate.RcCantilever, 3.0, 0);
        var ayar = new RetainingModuleSettings();
        // With no stiffness in the layers the export is blocked, and the bridge says which layer.
        var engel = Assert.Throws<InvalidOperationException>(() => QuadeLin.Korelasyon.Plaxis.PlaxisBridge.RetainingWallToPlaxis(w, ayar));
        Assert.Contains(w.Soils[0].Name, engel.Message);

        // An Es of 30 is written to the script as "Eref" 30000, a factor of 1000.
        foreach (var s in w.Soils) s.Es = 30;
        var sonuc = QuadeLin.Korelasyon.Plaxis.PlaxisBridge.RetainingWallToPlaxis(w, ayar);
        Assert.True(File.Exists(sonuc.ProjeDosyasi));
        string betik = File.ReadAllText(sonuc.ProjeDosyasi);
        Assert.Contains("soilmat", betik);
        Assert.Contains("polygon", betik);
        Assert.Contains("\"Eref\" 30000", betik);
        // Unit weights leave the t/m³ forms as kN/m³ (1 t = 9.807 kN).
        string gamma = (w.Soils[0].Gamma * Birim.TonKuvvetKn).ToString("0.########", System.Globalization.CultureInfo.InvariantCulture);
        Assert.Contains("\"gammaUnsat\" " + gamma, betik);
        Assert.Contains("phase Phase_1", betik);
        // The export also returns warnings for this wall.
        Assert.NotEmpty(sonuc.Uyarilar);

        // The clipboard script of the dialog: without the safety phase no phases are written.
        var yalniz = RetainingPlaxisExport.Build(w, ayar, new RetainingPlaxisExportOptions { IncludeSafetyPhase = false, MeshCoarseness = 0.1 });
        Assert.DoesNotContain("phase", yalniz.Script);
        Assert.Contains("mesh 0.1", yalniz.Script);
    }

    [Fact]
    public void Tabaka_tablosu_yenilenince_sinif_celiskisi_hucrede_gosterilir()
    {
        using var alan = new RetainingWorkspaceControl();
        // The grid and CommitLayerGrid are private, so the test reads the field and calls the
        // method through reflection on the control.
        var grid = Yansima.Alan<DataGridView>(alan, "_soilLayers");
        Assert.True(grid.Rows.Count > 0);
        var yenile = typeof(RetainingWorkspaceControl).GetMethod("CommitLayerGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!;

        grid.Rows[0].Cells[1].Value = "Kil";
        // The value in column 1 and the class entered in column 14 disagree. Committing puts an
        // error on the class cell that names the entered class.
        grid.Rows[0].Cells[14].Value = "GW";
        yenile.Invoke(alan, null);
        Assert.Contains("GW", grid.Rows[0].Cells[14].ErrorText);

        // A matching class clears that cell's error text to empty on the next commit.
        grid.Rows[0].Cells[14].Value = "CL";
        yenile.Invoke(alan, null);
        Assert.Equal(string.Empty, grid.Rows[0].Cells[14].ErrorText);
    }
}
