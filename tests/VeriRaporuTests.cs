/*
 * Tests the data report library piece by piece, mostly against the project that OrnekProje.Kur
 * builds afresh for each test, so no test sees another's edits. Calculations are checked with
 * small hand-built inputs whose expected values follow from simple arithmetic. Drawings and
 * exports are checked by searching their text output for key markers, not by comparing whole
 * files. The Excel and Word tests write to unique temporary paths and delete them in finally
 * blocks even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using VeriRaporu.Cizim;
using VeriRaporu.Disari;
using VeriRaporu.Hesap;
using VeriRaporu.Kopru;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
using VeriRaporu.Rapor;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Veri raporu: model, hesap, çizim, dışa aktarım, rapor ve pencere işleri.</summary>
[Collection("Genel")]
public class VeriRaporuTests
{
    /// <summary>
    /// Returns only a path and creates no file; the GUID in "N" format (32 hex digits, no hyphens)
    /// keeps parallel or repeated runs from colliding.
    /// </summary>
    private static string GeciciDosya(string uzanti)
        => Path.Combine(Path.GetTempPath(), "veri-raporu-test-" + Guid.NewGuid().ToString("N") + uzanti);

    // ---- Proje, kayıt ve örnek proje ----

    [Fact]
    public void OrnekProje_ProjeMetniyleKaydedilipGeriOkunur()
    {
        var p = OrnekProje.Kur();
        // Text is the form the embedded module also stores, so this checks the same save and read
        // path the main window uses.
        string metin = VeriRaporuProjeDosyasi.MetneYaz(p);
        var geri = VeriRaporuProjeDosyasi.MetindenOku(metin);

        Assert.NotNull(geri);
        // The null-forgiving operator is safe here only because the line above has already failed
        // the test on null.
        Assert.Equal(p.Sondajlar.Count, geri!.Sondajlar.Count);
        Assert.Equal(p.Sondajlar[0].Tabakalar.Count, geri.Sondajlar[0].Tabakalar.Count);
        Assert.Equal(p.Muellifler.JeolojiMuhendisi, geri.Muellifler.JeolojiMuhendisi);
        // Section line names are compared as ordered sequences, so a change of order on reading
        // fails as well as a loss.
        Assert.Equal(p.Vaziyet.KesitHatlari.Select(h => h.Ad), geri.Vaziyet.KesitHatlari.Select(h => h.Ad));
    }

    [Fact]
    public void Lejant_GomuluKaynaktanOkunurVeOrnekProjeninKodlariniBulur()
    {
        Assert.NotEmpty(Ek6Lejant.Tumu);
        // Every layer's legend id in the sample project must resolve; a single id missing from the
        // embedded legend fails the test.
        foreach (var t in OrnekProje.Kur().Sondajlar.SelectMany(s => s.Tabakalar))
            Assert.NotNull(Ek6Lejant.Bul(t.LejantId));
    }

    // ---- Hesaplar ----

    [Fact]
    public void Uscs_PlastisiteKartindaAHatti()
    {
        // The A-line is PI = 0.73 × (LL − 20), so LL 40 gives 0.73 × 20 = 14.6, checked to six
        // decimals.
        Assert.Equal(14.6, UscsSiniflama.ALine(40), 6);
        // PI 20 is above 14.6 and PI 10 is below it, so the two points fall on opposite sides of
        // the line.
        Assert.True(UscsSiniflama.AHattiUstunde(40, 20));
        Assert.False(UscsSiniflama.AHattiUstunde(40, 10));
    }

    [Fact]
    public void Karot_TcrScrRqdManevraBoyunaOranlanir()
    {
        // The run is 11.5 − 10 = 1.5 m, i.e. 150 cm, which is the base that every percentage below
        // is taken against.
        var k = new KarotManevrasi { UstM = 10, AltM = 11.5, ToplamKarotCm = 135, SaglamKarotCm = 90, Rqd10CmToplamiCm = 60 };
        KarotOranlari.Hesapla(k);
        // TCR is 135 / 150 = 90 %, SCR is 90 / 150 = 60 % and RQD is 60 / 150 = 40 %.
        Assert.Equal(90, k.TcrYuzde);
        Assert.Equal(60, k.ScrYuzde);
        Assert.Equal(40, k.RqdYuzde);
    }

    [Fact]
    public void Tm3_IleriVeGeriDonusumAyniNoktayaDoner()
    {
        // The third argument is passed unchanged to both directions; a forward-then-inverse pair
        // must return the start point to six decimals.
        var (y, x) = Tm3.Ileri(41.0, 36.0, 36);
        var (enlem, boylam) = Tm3.Geri(y, x, 36);
        Assert.Equal(41.0, enlem, 6);
        Assert.Equal(36.0, boylam, 6);
    }

    [Fact]
    public void Jeofizik_SerimSonucuKatmanlarVeVs30()
    {
        var serim = new JeofizikSerimi { Ad = "MASW-1" };
        serim.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 10, VpMs = 800, VsMs = 300 });
        // A zero thickness on the last layer leaves its thickness to the calculation; the asserted
        // 20 m equals 30 m less the 10 m above it.
        serim.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 0, VpMs = 1500, VsMs = 600 });

        var sonuc = JeofizikParametreleri.Hesapla(serim);

        Assert.Equal(2, sonuc.Katmanlar.Count);
        // With Vp/Vs = 800/300 ≈ 2.67 the first layer's Poisson ratio is expected to be above
        // zero.
        Assert.True(sonuc.Katmanlar[0].Poisson > 0);
        Assert.Equal(20, sonuc.Katmanlar[1].HesapKalinligiM);
        Assert.NotNull(sonuc.Vs30);
        // Vs30 is checked only to lie between the two layer velocities, not against an exact
        // value.
        Assert.InRange(sonuc.Vs30!.Value, 300, 600);
    }

    [Fact]
    public void DepremSpektrumu_HerDuzeyIcinSonucVerir()
    {
        var p = OrnekProje.Kur();
        var sonuclar = DepremSpektrumu.Hesapla(p);
        // One result per seismic level of the project, whatever its outcome; an SDS may be absent
        // but, when present, must be positive.
        Assert.Equal(p.Kunye.Deprem.Duzeyler.Count, sonuclar.Count);
        Assert.All(sonuclar, s => Assert.True(s.Sds is null || s.Sds > 0));
    }

    [Fact]
    public void Deskripsiyon_TabakaTanimindaUscsSinifiYerAlir()
    {
        var p = OrnekProje.Kur();
        var s = p.Sondajlar[0];
        // The second layer of the first borehole, with the project's lab results, is expected to
        // yield a description naming class CH.
        string tanim = Deskripsiyon.Uret(s, s.Tabakalar[1], p.LabSonuclari);
        Assert.Contains("(CH)", tanim);
    }

    // ---- Denetimler ----

    [Fact]
    public void TebligBekcisi_OrnekProjeIcinBulgularVerir()
    {
        var bulgular = TebligBekcisi.Denetle(OrnekProje.Kur());
        Assert.NotEmpty(bulgular);
        var ozet = TebligBekcisi.Ozet(bulgular);
        // The four summary counts adding up to the number of findings means every finding is
        // counted in one of the four categories.
        Assert.Equal(bulgular.Count, ozet.Uygun + ozet.Uyari + ozet.Hata + ozet.Belirsiz);
    }

    [Fact]
    public void VeriDenetimi_SondajdanDerinNumuneBildirilir()
    {
        var p = new VeriRaporuProjesi();
        var s = new Sondaj { Ad = "SK-1", DerinlikM = 10 };
        // The sample spans 12–12.5 m in a 10 m hole, so it lies below the bottom of the borehole.
        s.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, No = 1, UstM = 12, AltM = 12.5 });
        p.Sondajlar.Add(s);
        Assert.Single(VeriDenetimi.Denetle(p));

        // Moving the same sample to 4 m, inside the hole, must clear the only finding without the
        // project being rebuilt.
        s.Numuneler[0].UstM = 4;
        Assert.Empty(VeriDenetimi.Denetle(p));
    }

    // ---- Vaziyet planı ----

    [Fact]
    public void VaziyetPlani_DxfParselAlaniOkunur()
    {
        // A closed lightweight polyline on layer PARSEL whose four vertices lie on a 10-unit
        // square.
        const string dxf = "0\nSECTION\n2\nENTITIES\n0\nLWPOLYLINE\n8\nPARSEL\n90\n4\n70\n1\n10\n0\n20\n0\n10\n10\n20\n0\n10\n10\n20\n10\n10\n0\n20\n10\n0\nENDSEC\n0\nEOF\n";
        var sonuc = DxfVaziyetOkuyucu.OkuMetin(dxf);
        var alan = Assert.Single(sonuc.Alanlar);
        Assert.Equal(4, alan.Noktalar.Count);
        // Math.Abs makes the check independent of the sign the area returns with; a 10 × 10 square
        // gives 100.
        Assert.Equal(100, Math.Abs(DxfVaziyetOkuyucu.Alan(alan.Noktalar)), 6);
    }

    [Fact]
    public void VaziyetPaftasi_VePaftaListesi_OrnekProjedenKurulur()
    {
        var p = OrnekProje.Kur();
        var vaziyet = VaziyetCizimi.Kur(p);
        Assert.NotEmpty(vaziyet.Sayfa.Komutlar);
        Assert.True(vaziyet.Olcek > 0);
        var paftalar = PaftaListesi.Kur(p);
        // The sheet list must name the first section line's sheet with the same file name that
        // KesitAdi builds for it.
        Assert.Contains(paftalar, x => x.DosyaAdi == PaftaListesi.KesitAdi(p.Vaziyet.KesitHatlari[0]));
    }

    [Fact]
    public void VaziyetPaftasi_KucukParseldeBirBolukOlcekleKurulur()
    {
        var p = new VeriRaporuProjesi();
        // Four corners 8 units apart in both Y and X, giving a parcel small enough to test the
        // smallest drawing scale.
        foreach (var (y, x) in new[] { (500000.0, 4500000.0), (500008.0, 4500000.0), (500008.0, 4500008.0), (500000.0, 4500008.0) })
            p.Vaziyet.ParselKoseleri.Add(new PlanNoktasi { Ad = "D", Y = y, X = x });
        var vaziyet = VaziyetCizimi.Kur(p);
        // For this small parcel the chosen scale is expected to be 100.
        Assert.Equal(100, vaziyet.Olcek);
        Assert.NotEmpty(vaziyet.Sayfa.Komutlar);
    }

    [Fact]
    public void VaziyetDxf_DoluSekillerSolidOlarakYazilir()
    {
        string dxf = DxfLogYazici.Uret(new[] { VaziyetCizimi.Kur(OrnekProje.Kur()).Sayfa });
        // The leading spaces match the padded group code the DXF writer emits, so a SOLID entity
        // is matched only at a group start.
        Assert.Contains("  0\nSOLID\n", dxf);
    }

    // ---- Çizimler ve dışa aktarımlar ----

    [Fact]
    public void KesitVeCitDiyagrami_OrnekProjedenKurulurVeDxfSvgYazilir()
    {
        var p = OrnekProje.Kur();
        var kesit = KesitCizimi.Kur(p, p.Vaziyet.KesitHatlari[0]);
        Assert.NotEmpty(kesit.Sayfa.Komutlar);
        // The first section line of the sample project passes through three boreholes, so the
        // section model holds three columns.
        Assert.Equal(3, kesit.Model.Kolonlar.Count);

        string dxf = DxfLogYazici.Uret(new[] { kesit.Sayfa });
        Assert.Contains("ENTITIES", dxf);
        // The DXF text must close with the EOF marker followed by a newline, not merely contain
        // it.
        Assert.EndsWith("EOF\n", dxf);
        Assert.Contains("<svg", SvgYazici.Uret(kesit.Sayfa));

        var cit = CitDiyagrami.Kur(p);
        Assert.NotNull(cit);
        // The fence diagram may come back null, so non-null is asserted before its panel count is
        // read.
        Assert.True(cit!.PanelSayisi >= 1);
    }

    [Fact]
    public void Kesit_AyniKonumdakiKomsuSondajlarlaGeometriSayiKalir()
    {
        var p = OrnekProje.Kur();
        var s01 = p.Sondajlar.Single(s => s.Ad == "S-01");
        var s03 = p.Sondajlar.Single(s => s.Ad == "S-03");
        (s03.Enlem, s03.Boylam) = (s01.Enlem, s01.Boylam);
        var kesit = KesitCizimi.Kur(p, p.Vaziyet.KesitHatlari[0]);
        // Any NaN coordinate reaching the DXF text would show up as the literal "NaN", which this
        // search catches.
        Assert.DoesNotContain("NaN", DxfLogYazici.Uret(new[] { kesit.Sayfa }));
    }

    [Fact]
    public void KonumDisari_KmlVeGeoJsonGeometriTurleriyleYazilir()
    {
        var p = OrnekProje.Kur();
        var geo = KonumDisari.GeoJson(p);
        Assert.NotNull(geo.Icerik);
        // The match has no spaces, so it relies on compact JSON output from the writer.
        Assert.Contains("\"type\":\"Point\"", geo.Icerik);
        var kml = KonumDisari.Kml(p);
        Assert.NotNull(kml.Icerik);
        Assert.Contains("<styleUrl>#sondaj</styleUrl>", kml.Icerik);
    }

    [Fact]
    public void KoordinatliDxf_OrnekProjedenUretilir()
    {
        var dxf = KoordinatliDxf.Uret(OrnekProje.Kur()).Icerik;
        Assert.NotNull(dxf);
        Assert.Contains("ENTITIES", dxf);
        Assert.Contains("EOF", dxf);
    }

    // ---- Excel ----

    [Fact]
    public void Excel_TumVeriXlsxOlarakYazilir()
    {
        var p = OrnekProje.Kur();
        var sayfalar = VeriRaporuExcel.TumVeri(p);
        string yol = GeciciDosya(".xlsx");
        try
        {
            XlsxYazici.Kaydet(yol, sayfalar);
            using var zip = ZipFile.OpenRead(yol);
            Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
            // Only entries under xl/worksheets/ whose names begin with "sheet" are counted, one
            // for each sheet passed to the writer.
            Assert.Equal(sayfalar.Count, zip.Entries.Count(e => e.FullName.StartsWith("xl/worksheets/sheet", StringComparison.Ordinal)));
        }
        finally { File.Delete(yol); }
    }

    // ---- Tablo okuma ----

    [Fact]
    public void TabloOkuyucu_CsvAyiraciVeTirnakliHucreyiOkur()
    {
        // Semicolon-separated input with a quoted cell whose comma is a decimal mark, not a
        // separator.
        var satirlar = TabloOkuyucu.CsvMetin("Sondaj Adı;Derinlik (m)\nSK-1;\"10,5\"\nSK-2;12\n");
        // The header line counts as a row, so two data lines give three rows.
        Assert.Equal(3, satirlar.Count);
        // The quotes are stripped and "10,5" stays a single cell instead of splitting at the
        // comma.
        Assert.Equal(new[] { "SK-1", "10,5" }, satirlar[1]);
    }

    // ---- Word raporu ----

    [Fact]
    public void RaporMotoru_SablondakiParolaVeTabloyuDoldurur()
    {
        string sablon = GeciciDosya(".docx");
        string cikti = GeciciDosya(".docx");
        try
        {
            XNamespace w = DocxOgeleri.W;
            // A minimal package with content types, the package relationship, an empty document
            // relationship part and a body holding one placeholder and one table marker.
            using (var zip = ZipFile.Open(sablon, ZipArchiveMode.Create))
            {
                void Yaz(string ad, XDocument d)
                {
                    using var s = zip.CreateEntry(ad).Open();
                    d.Save(s);
                }
                Yaz("[Content_Types].xml", new XDocument(new XElement(DocxOgeleri.CT + "Types",
                    new XElement(DocxOgeleri.CT + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(DocxOgeleri.CT + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                    new XElement(DocxOgeleri.CT + "Override", new XAttribute("PartName", "/word/document.xml"),
                        new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml")))));
                Yaz("_rels/.rels", new XDocument(new XElement(DocxOgeleri.PR + "Relationships",
                    new XElement(DocxOgeleri.PR + "Relationship", new XAttribute("Id", "rId1"),
                        new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"),
                        new XAttribute("Target", "word/document.xml")))));
                Yaz("word/_rels/document.xml.rels", new XDocument(new XElement(DocxOgeleri.PR + "Relationships")));
                // The first paragraph carries the |proje_adi| placeholder; the second holds only
                // the |@tablo DENEME| marker that the table replaces.
                Yaz("word/document.xml", new XDocument(new XElement(w + "document", new XElement(w + "body",
                    new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", "Proje: |proje_adi|"))),
                    new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", "|@tablo DENEME|")))))));
            }

            var paket = new VeriRaporuPaketi();
            paket.Tekil["|proje_adi|"] = "Örnek Proje";
            // The key "DENEME" matches the name after |@tablo in the template; the table has a
            // header row and one data row.
            paket.DogalTablolar["DENEME"] = new List<DogalTablo>
            {
                new("Tablo 1", new double[] { 50, 50 },
                    new List<IReadOnlyList<DogalHucre>> { new[] { new DogalHucre("A", true), new DogalHucre("B", true) },
                                                          new[] { new DogalHucre("1"), new DogalHucre("2") } }, false, 9)
            };

            var sonuc = VeriRaporuMotoru.Uret(sablon, cikti, paket);

            // The engine's message is passed as the assertion text, so a failed run reports its
            // reason.
            Assert.True(sonuc.Basarili, sonuc.Mesaj);
            using var oku = ZipFile.OpenRead(cikti);
            var govde = XDocument.Load(oku.GetEntry("word/document.xml")!.Open());
            // Text is joined across all runs, so a placeholder split over several runs would still
            // be found.
            string metin = string.Concat(govde.Descendants(w + "t").Select(t => t.Value));
            Assert.Contains("Proje: Örnek Proje", metin);
            Assert.Single(govde.Descendants(w + "tbl"));
            // Two table rows, the header and one data row, confirm both rows were written.
            Assert.Equal(2, govde.Descendants(w + "tr").Count());
            // The marker must be gone from the output text once the table has taken its place.
            Assert.DoesNotContain("|@tablo", metin);
        }
        finally
        {
            File.Delete(sablon);
            File.Delete(cikti);
        }
    }

    [Fact]
    public void Ek5Tablosu_KarotPresiyometreVeSuDerinligiKendiYerinde()
    {
        var p = OrnekProje.Kur();
        var s01 = p.Sondajlar.Single(s => s.Ad == "S-01");
        var s02 = p.Sondajlar.Single(s => s.Ad == "S-02");
        var k = s02.Karotlar[0];
        (k.TcrYuzde, k.ScrYuzde, k.RqdYuzde) = (80, 60, 40);
        var t1 = VeriRaporuVeri.Ek5Tablosu(p, s01);
        var t2 = VeriRaporuVeri.Ek5Tablosu(p, s02);
        // Column positions come from S-01's header row and are also used for S-02, so both tables
        // must share one header layout.
        var basliklar = t1.Satirlar[0].Select(h => h.Metin).ToList();
        // Row 0 holds the headers and each later row covers 0.5 m, so 4.0 m maps to row 1 + 8 = 9
        // and 6.0 m to row 13.
        string Hucre(DogalTablo t, double ustM, string baslik) => t.Satirlar[1 + (int)(ustM / 0.5)][basliklar.IndexOf(baslik)].Metin;
        // The culture formats the number so the title check matches the decimal separator the
        // table uses.
        Assert.Contains(s01.SonGarnerexM!.Value.ToString("0.00", QuadeLin.Ortak.OrtakDil.Kultur) + " m; ", t1.Baslik);
        Assert.Equal(3.2.ToString("0.0", QuadeLin.Ortak.OrtakDil.Kultur), Hucre(t1, 4.0, "Pressuremeter (kg/cm²)"));
        // S-01 has no core run at 4.0 m, so its RQD cell is empty while the pressuremeter value
        // stays in its own column.
        Assert.Equal("", Hucre(t1, 4.0, "RQD (%)"));
        Assert.Equal("40", Hucre(t2, 6.0, "RQD (%)"));
        Assert.Equal("80", Hucre(t2, 6.0, "TCR (%)"));
        Assert.Equal("60", Hucre(t2, 6.0, "SCR (%)"));
    }

    // ---- Ana projeyle veri alışverişi ----

    [Fact]
    public void Kopru_DisVeriModuleUygulanirVeGeriVerilir()
    {
        var dis = new VeriRaporuDisVeri { Kaynak = "GR", Kunye = new ProjeKunyesi { ProjeAdi = "Köprü" } };
        dis.Sondajlar.Add(new DisSondaj { Ad = "SK-9", AgizKotuM = 12.5, SuDerinligiM = 3 });
        dis.Sondajlar[0].Tabakalar.Add(new DisTabaka { UstM = 0, AltM = 6, Uscs = "CL" });

        var p = OrnekProje.Kur();
        // Applying the outside data replaces the sample project's boreholes, so only SK-9 remains
        // afterwards.
        VeriRaporuDisVeriUygula.Uygula(p, dis);
        Assert.Equal("Köprü", p.Kunye.ProjeAdi);
        var s = Assert.Single(p.Sondajlar);
        Assert.Equal("SK-9", s.Ad);
        Assert.Single(s.Tabakalar);

        // Exporting back must keep the collar elevation and the layer's USCS class that came in.
        var geri = VeriRaporuDisVeriUygula.Ihrac(p);
        var gs = geri.Sondajlar.Single(x => x.Ad == "SK-9");
        Assert.Equal(12.5, gs.AgizKotuM);
        Assert.Equal("CL", Assert.Single(gs.Tabakalar).Uscs);
    }

    // ---- Geri alma ----

    [Fact]
    public void ProjeDurumu_GeriAlVeYinele()
    {
        var durum = new VeriRaporu.Ui.ProjeDurumu();
        durum.ProjeyiAl(new VeriRaporuProjesi());
        // The snapshot is taken before the edit; undo returns to it.
        durum.AnlikGoruntuAl();
        durum.Proje.Kunye.ProjeAdi = "Yeni ad";
        durum.DegisikligiYayinla();

        Assert.True(durum.GeriAlinabilir);
        durum.GeriAl();
        // A new project starts with an empty project name, which undo restores.
        Assert.Equal("", durum.Proje.Kunye.ProjeAdi);
        Assert.True(durum.YinelenebilirMi);
        durum.Yinele();
        Assert.Equal("Yeni ad", durum.Proje.Kunye.ProjeAdi);
    }

    // ---- Log görünümü ----

    [Fact]
    public void LogCizici_LejantTaramasiniVeriDesenKlasorundenYukler()
    {
        // The returned pattern is disposable and is released at the end of the test; "CLAY" is
        // expected to load as a 48-pixel-wide image.
        using var desen = VeriRaporu.Ui.LogCizici.Desen("CLAY");
        Assert.NotNull(desen);
        Assert.Equal(48, desen!.Width);
        // An unknown code yields null rather than an exception.
        Assert.Null(VeriRaporu.Ui.LogCizici.Desen("YOK-BOYLE-KOD"));
    }

    // ---- Modül penceresi ----

    [Fact]
    public void ModulPenceresi_GomuluAcilirVeProjeMetniniKorur()
    {
        using var kok = new GeciciKullaniciKoku();
        var p = new VeriRaporuProjesi();
        p.Kunye.ProjeAdi = "Gömülü";
        p.Muellifler.JeolojiMuhendisi = "Müh. Jeo. Deneme";
        // The factory passed in returns null; the module is disposed by using at the end of the
        // test.
        using var modul = VeriRaporu.Ui.MainForm.GomuluOlarakOlustur(() => null);
        bool degisti = false;
        modul.ModulDegisti += (_, _) => degisti = true;

        // Loading project text is not a user edit, so ModulDegisti must not fire; the flag set
        // above stays false.
        modul.ProjeyiMetindenOku(VeriRaporuProjeDosyasi.MetneYaz(p));
        var geri = VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz());

        Assert.NotNull(geri);
        Assert.Equal("Gömülü", geri!.Kunye.ProjeAdi);
        Assert.Equal("Müh. Jeo. Deneme", geri.Muellifler.JeolojiMuhendisi);
        Assert.False(degisti);
    }
}
