/*
 * Checks the pile-foundation library without any window. It covers soil and column data import,
 * p-y model choice, DXF and load-table reading, vertical, lateral and group calculations, lap and
 * anchorage lengths, the raft plate finite-element solve, angular distortion, the report and
 * spreadsheet writers and the project text format. The calculation and save tests start from the
 * MustangIsland benchmark through Ornek and HesapProjesi, and the file tests write into folders
 * made by GeciciKlasor. KareDxf is the only input shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Kopru;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Kazıklı temeller: hesap, plan, çıktı ve kayıt işleri.</summary>
public class KazikTests
{
    private static KazikProjeModeli Ornek() => KiyaslamaOrnekleri.MustangIsland().Model;

    private static string GeciciKlasor()
    {
        // The Guid in N format is 32 hex digits with no hyphens, so each call names a new folder
        // under the system temp path. The folder exists before its path is returned.
        string k = Path.Combine(Path.GetTempPath(), "kazik-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(k);
        return k;
    }

    /// <summary>
    /// An ASCII DXF written as alternating group-code and value lines: a four-vertex polyline on
    /// GP_SLAB, a circle on GP_COLUMN and a text K1 on GP_LABEL, inside HEADER and ENTITIES
    /// sections.
    /// </summary>
    private static readonly string[] KareDxf =
    {
        "0", "SECTION", "2", "HEADER", "9", "$INSUNITS", "70", "6", "0", "ENDSEC",
        "0", "SECTION", "2", "ENTITIES",
        "0", "LWPOLYLINE", "8", "GP_SLAB", "90", "4", "70", "1",
        "10", "0", "20", "0", "10", "10", "20", "0", "10", "10", "20", "8", "10", "0", "20", "8",
        "0", "CIRCLE", "8", "GP_COLUMN", "10", "5", "20", "4", "40", "0.3",
        "0", "TEXT", "8", "GP_LABEL", "10", "5.2", "20", "4.2", "1", "K1",
        "0", "ENDSEC", "0", "EOF",
    };

    // ---- Zemin verisi, korelasyon ve sıvılaşma kapısı ----

    [Fact]
    public void DisVeri_ZeminVeKolonYukleriModeleAktarilir()
    {
        var m = new KazikProjeModeli();
        var v = new KazikDisVeri();
        v.Tabakalar.Add(new KazikDisTabaka { Ad = "Kil", ZeminKodu = "CL", UstDerinlikM = 0, AltDerinlikM = 6, GamaDogalKnM3 = 18, GamaDoygunKnM3 = 19, CuKpa = 60, N60 = 8 });
        v.Tabakalar.Add(new KazikDisTabaka { Ad = "Kum", ZeminKodu = "SP", UstDerinlikM = 6, AltDerinlikM = 20, GamaDogalKnM3 = 19, GamaDoygunKnM3 = 20, PhiDerece = 34, N60 = 30 });
        v.KolonYukleri.Add(new KazikDisKolon { Ad = "S1", XM = 2, YM = 3, NKn = 1500 });

        // Applying the data must fill the model with both layers and the one column load, keep its
        // 1500, and return at least one note.
        var notlar = KazikDisVeriUygula.Uygula(m, v);

        Assert.NotEmpty(notlar);
        Assert.Equal(2, m.Zemin.Tabakalar.Count);
        Assert.Single(m.KolonYukleri);
        Assert.Equal(1500, m.KolonYukleri[0].NKn, 6);
    }

    [Fact]
    public void SivilasmaKapisi_SivilasmisTabakaIcinPyModeliRollinsOlur()
    {
        // One sand layer is checked twice. Flagged liquefied, it must get
        // PyModel.RollinsSivilasmis; with the flag cleared, PyModel.ApiKum. So only the flag
        // changes the choice.
        var t = new ZeminTabakasi { Sinif = ZeminSinifi.Kum, SurtunmeAcisiDerece = 32, Sivilasmis = true };
        Assert.Equal(PyModel.RollinsSivilasmis, PyEgrisi.ModelSec(t));
        t.Sivilasmis = false;
        Assert.Equal(PyModel.ApiKum, PyEgrisi.ModelSec(t));
    }

    // ---- Alan: DXF plan, katman eşlemesi ----

    [Fact]
    public void Dxf_KapaliPoliCizgiPoligonVeDaireEtiketOkunur()
    {
        var c = DxfOkuyucu.Ayristir(KareDxf);
        Assert.Single(c.Poligonlar);
        Assert.Single(c.Daireler);
        Assert.Contains(c.Etiketler, e => e.Metin == "K1");
        Assert.Equal(4, c.Poligonlar[0].Noktalar.Count);
        // The polygon's corners span 10 × 8. Once converted with the unit the reader infers, its
        // area must be 80.
        Assert.Equal(80.0, Geometri.Alan(c.PoligonlarMetreye(c.TahminEdilenBirim)[0].Noktalar), 6);
    }

    [Fact]
    public void Dxf_KatmanEslemesiyleKolonVeRadyeCozulur()
    {
        var c = DxfOkuyucu.Ayristir(KareDxf);
        // Automatic mapping must give the slab layer the raft role. Solving with that map must
        // yield a raft boundary and at least one column element.
        var esleme = GpPlanBicimi.OtomatikEsle(c.Katmanlar);
        Assert.Equal(PlanKatmanRolu.Radye, esleme["GP_SLAB"]);
        // Pencerenin adları aynı rollerin ikinci adlarıdır.
        Assert.Equal(PlanKatmanRolu.Radye, PlanKatmanRolu.RadyeDiseKenari);
        var s = EslemeliPlanCozucu.Coz(c, c.TahminEdilenBirim, esleme);
        Assert.NotEmpty(s.Plan.RadyeSiniri);
        Assert.Contains(s.Plan.Elemanlar, e => e.Tip == ElemanTipi.Kolon);
    }

    [Fact]
    public void Dxf_BinaryDosyaSessizceOkunmazNotlanir()
    {
        string yol = Path.Combine(GeciciKlasor(), "ikili.dxf");
        // The content is not group-code text. Reading it must return Var false with at least one
        // note instead of throwing.
        File.WriteAllText(yol, "AutoCAD Binary DXF\r\n\u001a\0");
        var c = DxfOkuyucu.Oku(yol);
        Assert.False(c.Var);
        Assert.NotEmpty(c.Notlar);
    }

    // ---- Yük dosyası ----

    [Fact]
    public void YukDosyasi_BozukDosyaRaporlanir()
    {
        // An empty table and a path to a file never written must both come back not computed, with
        // notes.
        var bos = KolonYukuOkuyucu.Ayristir(new List<IReadOnlyList<string>>());
        Assert.False(bos.Hesaplandi);
        Assert.NotEmpty(bos.Notlar);
        var yok = KolonYukuOkuyucu.Oku(Path.Combine(GeciciKlasor(), "yok.csv"));
        Assert.False(yok.Hesaplandi);
        Assert.NotEmpty(yok.Notlar);
    }

    [Fact]
    public void KombinasyonTablosu_ElemanYukleriVeZarfOkunur()
    {
        var tablo = new List<IReadOnlyList<string>>
        {
            new[] { "Eleman", "Kombinasyon", "X (m)", "Y (m)", "N (kN)", "Mx", "My" },
            new[] { "S1", "G+Q", "0", "0", "1200", "10", "0" },
            new[] { "S1", "ZARF", "0", "0", "1500", "0", "0" },
            new[] { "S2", "G+Q", "6", "0", "900,5", "0", "-5" },
        };
        // S1 has two rows and S2 one, giving two elements and three loads. The comma in 900,5 must
        // read as 900.5, and only the ZARF row is an envelope. S1 and S2 share G+Q, so the real
        // combinations list it once.
        var s = KombinasyonOkuyucu.Coz(new[] { ("Sayfa1", (IReadOnlyList<IReadOnlyList<string>>)tablo) }, null);
        Assert.True(s.Hesaplandi);
        Assert.Equal(2, s.Elemanlar.Count);
        Assert.Equal(3, s.Yukler.Count);
        Assert.True(s.Yukler.Single(y => y.Kombinasyon == "ZARF").Zarf);
        Assert.Equal(900.5, s.Yukler.Single(y => y.Eleman == "S2").NKn, 6);

        var m = new KazikProjeModeli { UstYapiElemanlari = s.Elemanlar, KombinasyonYukleri = s.Yukler };
        Assert.Equal(new[] { "G+Q" }, m.GercekKombinasyonlar());
        Assert.Equal(new[] { "ZARF" }, m.ZarfKombinasyonlari());
    }

    [Fact]
    public void KombinasyonTablosu_KonumsuzElemanReddedilir()
    {
        var tablo = new List<IReadOnlyList<string>>
        {
            new[] { "Eleman", "N" },
            new[] { "S1", "100" },
        };
        // With only name and N columns the element has no X or Y, so the table is refused with
        // notes.
        var s = KombinasyonOkuyucu.Coz(new[] { ("T", (IReadOnlyList<IReadOnlyList<string>>)tablo) }, null);
        Assert.False(s.Hesaplandi);
        Assert.NotEmpty(s.Notlar);
    }

    [Fact]
    public void Kombinasyon_ZarfAdiTaninir()
    {
        // A ZARF prefix and an Envelope name both count as envelopes; a factored combination name
        // does not.
        Assert.True(KombinasyonOkuyucu.ZarfMi("ZARF_MAX"));
        Assert.True(KombinasyonOkuyucu.ZarfMi("Envelope 1"));
        Assert.False(KombinasyonOkuyucu.ZarfMi("1.4G+1.6Q"));
    }

    // ---- Kapasite, yanal, p-y ----

    [Fact]
    public void DuseyKapasite_KumdaUcVeCevreDirenciPozitif()
    {
        var s = DuseyKapasite.Hesapla(Ornek().HesapProjesi());
        Assert.True(s.Hesaplandi);
        Assert.True(s.QsKn > 0);
        Assert.True(s.QuKn > 0);
    }

    [Fact]
    public void PyEgrisi_MatlockTepeNihaiDirenceUlasir()
    {
        var t = new ZeminTabakasi { Sinif = ZeminSinifi.Kil, DurumSecimi = DurumSecimi.Drenajsiz, KohezyonKpa = 40, GamaKnM3 = 17 };
        // An undrained clay layer with cohesion 40 must get PyModel.MatlockYumusakKil.
        Assert.Equal(PyModel.MatlockYumusakKil, PyEgrisi.ModelSec(t));
        double d = 0.6, z = 3.0, sv = 7 * 3;
        // Worked values: pu = min((3·40 + 21 + 0.5·40·3/0.6)·0.6, 9·40·0.6) = min(144.6, 216) =
        // 144.6, and y50 = 2.5·0.02·0.6 = 0.03. So P is expected to give 72.3 at 0.03 and the full
        // 144.6 at 0.3.
        double pu = Math.Min((3 * 40 + sv + 0.5 * 40 * z / d) * d, 9 * 40 * d);
        double y50 = 2.5 * 0.02 * d;
        Assert.Equal(0.5 * pu, PyEgrisi.P(t, z, sv, d, y50), 6);
        Assert.Equal(pu, PyEgrisi.P(t, z, sv, d, 10 * y50), 6);
        // With 20 as the last argument the curve has 21 points. Its last value must be 0.5 times
        // the single-point value at the same Y, matching the 0.5 passed in.
        var e = PyEgrisi.Egri(t, z, sv, d, 0.5, 0, 20);
        Assert.Equal(21, e.Length);
        Assert.Equal(0.5 * PyEgrisi.P(t, z, sv, d, e[^1].Y), e[^1].P, 6);
    }

    [Fact]
    public void PyEgrisi_KumEgrisiMonotonArtar()
    {
        var t = new ZeminTabakasi { Sinif = ZeminSinifi.Kum, SurtunmeAcisiDerece = 35, GamaKnM3 = 19 };
        double onceki = 0;
        // Twenty displacements from 0.002 to 0.04, in steps of 0.002; each value must be at least
        // the one before.
        for (int i = 1; i <= 20; i++)
        {
            double p = PyEgrisi.P(t, 4.0, 40.0, 0.8, 0.002 * i);
            Assert.True(p >= onceki);
            onceki = p;
        }
        Assert.True(PyEgrisi.K0(t, 4.0, 40.0, 0.8) > 0);
    }

    [Fact]
    public void Yanal_YanalYukAltindaBasDeplasmaniPozitif()
    {
        var s = YanalYukCozucu.Coz(Ornek().HesapProjesi(), 100);
        Assert.True(s.Hesaplandi);
        Assert.True(Math.Abs(s.Y0M) > 0);
    }

    [Fact]
    public void Yanal_AzaltilmisRijitliktekiCatlamaUyarisiMomentiVeCarpaniGosterir()
    {
        var p = Ornek().HesapProjesi();
        // Halving the stiffness and loading with 1000 must push the peak moment past McrKnM at
        // zero axial load. The note must quote that moment and the 0.5 factor. The test formats
        // both with F2 in the current culture, so the note must use the same formatting.
        p.Ayarlar.RijitlikAzaltmaCarpani = 0.5;
        var s = YanalYukCozucu.Coz(p, 1000);
        Assert.True(s.Hesaplandi);
        Assert.True(Math.Abs(s.MaksMomentKnM) > CatlamisEi.McrKnM(p.Kazik, 0));
        Assert.Contains(s.Notlar, n => n.Contains(Math.Abs(s.MaksMomentKnM).ToString("F2")) && n.Contains(0.5.ToString("F2")));
    }

    [Fact]
    public void TzQz_KayaUcOraniZBoluDCapIleYerdegistirmeyeCevrilir()
    {
        // z/D = 0.0002 on a 2 m pile is 0.4 mm, below the 0.5 mm full-resistance displacement.
        Assert.Equal(0.0004 / TzQz.KayaUcZMEtkin, TzQz.UcOran(0.0002, true, 2.0), 9);
        // The z/D form and the displacement form must agree at the same head movement on a pile
        // with D = 2.0.
        Assert.Equal(TzQz.UcOranZ(0.0004, 2.0, true), TzQz.UcOran(0.0002, true, 2.0), 9);
    }

    [Fact]
    public void GrupGolgelenmesi_HizaliOnKazikSirayiArttirir()
    {
        var k = new List<KazikYeri>
        {
            new() { No = 1, X = 0, Y = 0, CapM = 0.6 },
            new() { No = 2, X = 1.8, Y = 0, CapM = 0.6 },
            new() { No = 3, X = 3.6, Y = 0, CapM = 0.6 },
        };
        // Three 0.6 piles in one row at 1.8 spacing, three diameters apart. At least one pile must
        // end with a row count of three or more.
        var s = GrupGolgelenmesi.Hesapla(k, 0.6, 0.0);
        Assert.Contains(s, x => x.ToplamSira >= 3);
    }

    [Fact]
    public void GrupDagitim_KosegenDiziliKaziklarDuseyYukuTasir()
    {
        var k = new List<KazikYeri>
        {
            new() { No = 1, X = 0, Y = 0 }, new() { No = 2, X = 1.8, Y = 1.8 }, new() { No = 3, X = 3.6, Y = 3.6 },
        };
        // The piles lie on one diagonal line, so the centroidal sums Σdx² = Σdy² = Σdx·dy = 6.48
        // make the group inertia matrix singular. A result is still expected: only a vertical load
        // is set, and 900 is shared equally as 300 per pile.
        var s = KazikGrupDagitim.Dagit(k, new YapiYuku { VKn = 900 });
        Assert.True(s.Hesaplandi);
        Assert.All(s.Paylar, p => Assert.Equal(300, p.NKn, 6));
    }

    [Fact]
    public void Bindirme_Ts500CapKatiCelikSinifininAkmasiylaBulunur()
    {
        var a = new HesapAyarlari { BindirmeKipi = BindirmeKipi.Ts500 };
        // Kati is the lap length in bar diameters: L0M divided by the 0.020 m bar size. The
        // expected value uses the full development length at fyk 420 or 500, so B420C and B500C
        // must map to those yields.
        double Kati(string celik) => KazikMetraji.BoyunaBindirmeCapKati(a,
            new KazikTanimi { BetonSinifi = "C25", Donati = new KazikDonatisi { CubukCapiMm = 20, CelikSinifi = celik } }).Kati;
        double Beklenen(double fyk) => KazikMetraji.Ts500Bindirme(KancaAcilimi.TamLbM(20, 25, fyk), 20, a).L0M / 0.020;
        Assert.Equal(Beklenen(420), Kati("B420C"), 6);
        Assert.Equal(Beklenen(500), Kati("B500C"), 6);
    }

    [Fact]
    public void Birlesim_B500CAnkrajBoyu500AkmasiylaBulunur()
    {
        double Boy(string celik) => BaslikBirlesimi.Denetle(new KazikTanimi { CapM = 0.8,
            Donati = new KazikDonatisi { Var = true, CubukCapiMm = 25, CelikSinifi = celik } }, 1.5, "C30", 1000).DuzAnkrajBoyuM;
        // With bar, pile and concrete unchanged, the B500C straight anchorage must be exactly
        // 500/420 ≈ 1.1905 times the B420C one, so the length scales linearly with yield.
        Assert.Equal(500.0 / 420.0, Boy("B500C") / Boy("B420C"), 6);
    }

    // ---- Radye plak FEM ----

    [Fact]
    public void RadyeFem_YayTepkileriUygulananYukuDengeler()
    {
        var kose = new List<Nk> { new(0, 0), new(8, 0), new(8, 6), new(0, 6) };
        var yay = new RadyeKazigi { KvKnM = 200000 };
        var r = RadyePlakFem.CozPoligon(kose, null, 0.8, 3.0e7, 0.2, 20000, 0.5, 25, 0,
            new List<(double, double, double)> { (4, 3, 1000) },
            new List<(double, double, RadyeKazigi)> { (4, 3, yay) }, null);
        Assert.True(r.Hesaplandi);
        // An 8 × 6 plate, area 48, carries 25 per unit area plus a 1000 point load at (4, 3), so
        // 25·48 + 1000 = 2200 is applied. The pile spring's KvKnM times its node displacement,
        // plus the soil reaction from the same 20000, must sum to 2200, to the nearest whole unit.
        double uygulanan = 25 * 48 + 1000;
        double kazik = yay.KvKnM * r.WDugum(yay.I, yay.J);
        double zemin = RadyePlakFem.ZeminTepkisiKn(r, 20000);
        Assert.Equal(uygulanan, kazik + zemin, 0);
        Assert.True(r.MaksWM > 0);
    }

    [Fact]
    public void RadyeFem_YatakVeKazikYoksaSistemHazirDegil()
    {
        var ag = RadyePlakFem.AgKur(new List<Nk> { new(0, 0), new(4, 0), new(4, 4), new(0, 4) }, null, 1.0);
        // With both values zero and no piles the plate has no support, so the system must report
        // not ready, with notes, instead of solving.
        var s = RadyePlakFem.KurPoligon(ag, 0.5, 3e7, 0.2, 0, 0, null);
        Assert.False(s.Hazir);
        Assert.NotEmpty(s.Notlar);
    }

    [Fact]
    public void Distorsiyon_KomsuDugumlerArasiEnBuyukEgim()
    {
        var n = new List<DistorsiyonNoktasi> { new(0, 0, 0.010), new(1, 0, 0.012), new(2, 0, 0.020) };
        // Neighbour slopes are (0.012 − 0.010)/1 = 0.002 and (0.020 − 0.012)/1 = 0.008, so Beta is
        // 0.008. With null as the second argument the neighbour method is expected, and with 500
        // as the limit argument the result must fall outside it.
        var s = AcisalDistorsiyon.Hesapla(n, null, 500, "");
        Assert.True(s.KomsuYontemine_Dusuldu);
        Assert.Equal(0.008, s.Beta, 9);
        Assert.False(s.SinirIcinde);
    }

    // ---- Çıktılar ----

    [Fact]
    public void Rapor_SablonDoldurulurVeSatirlarKlonlanir()
    {
        string k = GeciciKlasor();
        string sablon = Path.Combine(k, "s.docx"), hedef = Path.Combine(k, "r.docx");
        // The default template is written first, then filled. The ampersand in the project name
        // must be XML-escaped, the first row token cloned once per value a, b and c, and its
        // |token| marker removed.
        KazikSablon.Varsayilan(sablon);
        var alan = new KazikRaporAlanlari();
        alan.Skaler["proje_adi"] = "Deneme & Co";
        alan.Satirlar[KazikSablon.SatirTokenlari[0]] = new List<string> { "a", "b", "c" };
        var s = DocxSablon.Uret(sablon, hedef, alan);
        Assert.True(s.DoldurulanAdet >= 1);
        Assert.Equal(3, s.KlonlananSatir);
        using var z = ZipFile.OpenRead(hedef);
        string xml = new StreamReader(z.GetEntry("word/document.xml")!.Open()).ReadToEnd();
        Assert.Contains("Deneme &amp; Co", xml);
        Assert.DoesNotContain("|" + KazikSablon.SatirTokenlari[0] + "|", xml);
    }

    [Fact]
    public void Excel_SayfalarYazilirVeAcilir()
    {
        var sayfa = new ZeminIyilestirme.Rapor.XlsxSayfa { Ad = "Geometri" };
        sayfa.Satir("Kazık", "X", "Y");
        sayfa.Satir("K1", 0.0, 1.5);
        // One sheet with a header row and a data row; the bytes must open as a zip holding the
        // workbook part.
        byte[] b = ZeminIyilestirme.Rapor.XlsxYazici.Uret(new[] { sayfa });
        using var z = new ZipArchive(new MemoryStream(b));
        Assert.NotNull(z.GetEntry("xl/workbook.xml"));
    }

    // ---- Kayıt ----

    [Fact]
    public void ProjeMetni_YazilipOkununcaAyniKalir()
    {
        var m = Ornek();
        // A non-default scenario and an added column load make the round trip check changed
        // values, not defaults.
        m.Senaryo = KazikSenaryo.Dairesel7;
        m.KolonYukleri.Add(new KolonYuku { Ad = "S9", XM = 1, YM = 2, NKn = 750 });
        string metin = KazikProjeDosyasi.MetneYaz(m);
        var geri = KazikProjeDosyasi.MetindenOku(metin);
        Assert.NotNull(geri);
        Assert.Equal(KazikSenaryo.Dairesel7, geri!.Senaryo);
        Assert.Equal(m.Kazik.CapM, geri.Kazik.CapM);
        Assert.Equal("S9", geri.KolonYukleri.Single().Ad);
        Assert.Equal(m.Zemin.Tabakalar.Count, geri.Zemin.Tabakalar.Count);
    }

    [Fact]
    public void ProjeMetni_BosMetinNullVerir()
    {
        // Whitespace-only text must give null rather than an empty model.
        Assert.Null(KazikProjeDosyasi.MetindenOku("  "));
    }
}
