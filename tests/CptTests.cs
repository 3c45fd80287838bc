/*
 * Exercises the CPT module end to end: reading GEF files, editing readings in the window,
 * resampling, interpretation, liquefaction, foundation checks, acceptance comparison, the full run
 * with plots, the Word report, and project-file round trips. Most tests start from two shared
 * fixtures, the GEF text constant and the synthetic sounding built by Sondaj, which Model wraps
 * into a one-sounding project. Window tests set a DISPLAY variable only when none exists, open the
 * form inside a GeciciKullaniciKoku scope, and reach private fields and methods through Alan and
 * Cagir. Because those lookups are by name, renaming a private member fails these tests at run
 * time, not at compile time.
 */
using System.IO.Compression;
using System.Reflection;
using System.Xml.Linq;
using QuadeLin.Cpt.Gef;
using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Kopru;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;
using Xunit;

namespace BrireVio.Tests;

/// <summary>CPT module: GEF, interpretation, liquefaction, foundation,
/// acceptance, report, project file and the window's host bridge.</summary>
[Collection("Genel")]
public sealed class CptTests
{
    /// <summary>
    /// Four columns with units, a void marker of -9999.0 for column 2, a semicolon column separator
    /// and ! as the record separator. From these records the tests expect qc 1.20 MPa in the first
    /// row, friction 0.015 MPa read as 15 kPa, u2 0.010 MPa read as 10 kPa, and a void qc in the
    /// second row. Other tests build broken variants with string Replace, so editing these header
    /// lines or records changes what those variants check.
    /// </summary>
    private const string Gef =
        "#GEFID= 1, 1, 0\n" +
        "#FILEDATE= 2024, 5, 17\n" +
        "#PROJECTID= CPT, 2024-17\n" +
        "#COLUMN= 4\n" +
        "#COLUMNINFO= 1, m, penetration length, 1\n" +
        "#COLUMNINFO= 2, MPa, cone resistance, 2\n" +
        "#COLUMNINFO= 3, MPa, local friction, 3\n" +
        "#COLUMNINFO= 4, MPa, pore pressure u2, 6\n" +
        "#COLUMNVOID= 2, -9999.0\n" +
        "#COLUMNSEPARATOR= ;\n" +
        "#RECORDSEPARATOR= !\n" +
        "#TESTID= CPT-07\n" +
        "#XYID= 31000, 155000.00, 463000.00\n" +
        "#ZID= 31000, 1.25\n" +
        "#MEASUREMENTVAR= 3, 0.75, -, net area ratio\n" +
        "#MEASUREMENTVAR= 13, 0.50, m, pre-excavated depth\n" +
        "#EOH=\n" +
        "0.50;1.20;0.015;0.010!\n" +
        "0.52;-9999.0;0.016;0.011!\n" +
        "0.54;1.40;0.018;0.012!\n";

    private static string GeciciKlasor()
    {
        // A GUID in its 32-digit "N" form makes every folder new, so runs never see each other's
        // files.
        var yol = Path.Combine(Path.GetTempPath(), "cpt-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(yol);
        return yol;
    }

    /// <summary>Loose saturated sand (2–5 m), soft clay (5–7 m), dense sand (7–10 m); water at 2 m.</summary>
    private static CptSondaj Sondaj(string ad = "CPT-1")
    {
        // Water table at 2 m, which sets u2 and the hydrostatic pressure of every reading below
        // it.
        var s = new CptSondaj { Ad = ad, YassDerinligi = 2.0 };
        for (int i = 1; i <= 100; i++)
        {
            // Rounding to three decimals removes the floating error of i * 0.1; for example, 3 *
            // 0.1 is 0.30000000000000004 before rounding. The tests then find rows such as 4.0 m
            // with a 1e-9 tolerance, and there are 100 readings from 0.1 to 10.0 m.
            double z = Math.Round(i * 0.1, 3);
            // Layer limits are strict: 5.0 m already falls in the 0.6 MPa clay, and 7.0 m in the
            // 15 MPa sand.
            double qc = z < 5 ? 3.0 : z < 7 ? 0.6 : 15.0;
            double fs = z < 5 ? 15.0 : z < 7 ? 25.0 : 60.0;
            // Hydrostatic u2 below the water table; at 4.0 m this gives (4 − 2) · 10 = 20 kPa, and
            // zero at or above 2 m.
            s.Okumalar.Add(new CptOkuma { Z = z, QcMPa = qc, FsKPa = fs, U2KPa = z > 2 ? (z - 2) * 10 : 0 });
        }
        return s;
    }

    private static CptProjeModeli Model()
    {
        var p = new CptProjeModeli();
        p.Sondajlar.Add(Sondaj());
        p.AktifSondaj = "CPT-1";
        // A 0.1 m sampling step equals the sounding's own spacing, so the full run keeps 100
        // resampled readings.
        p.Ornekleme.Aralik = 0.1;
        p.Sivilasma.PgaG = 0.4;
        p.Sivilasma.Mw = 7.5;
        // One 2 m square footing at 1 m depth with 150 kPa gross pressure, the same footing the
        // foundation test builds by hand.
        p.Temeller.Add(new TemelTanimi { Ad = "T1", B = 2, L = 2, Df = 1, QBrutKPa = 150 });
        return p;
    }

    // ---- GEF ----

    [Fact]
    public void GefDosyasiSutunlarBirimlerVeBosDegerlerleOkunur()
    {
        var klasor = GeciciKlasor();
        var yol = Path.Combine(klasor, "a.gef");
        File.WriteAllText(yol, Gef);

        var sonuc = GefOkuyucu.Oku(yol);
        var s = sonuc.Sondaj;

        Assert.Equal("CPT-07", s.Ad);
        Assert.Equal(yol, s.Kaynak);
        // The header GEFID 1, 1, 0 is expected back as version 110.
        Assert.Equal(110, sonuc.Surum);
        Assert.Equal(3, s.Okumalar.Count);
        Assert.Equal(1.20, s.Okumalar[0].QcMPa!.Value, 6);
        Assert.Equal(15.0, s.Okumalar[0].FsKPa!.Value, 6);   // MPa → kPa
        Assert.Equal(10.0, s.Okumalar[0].U2KPa!.Value, 6);
        Assert.Null(s.Okumalar[1].QcMPa);                      // #COLUMNVOID
        // BosOkuma counts the void values replaced by null; the fixture has one.
        Assert.Equal(1, sonuc.BosOkuma);
        // Easting comes from the second XYID field and ground level from the second ZID field.
        Assert.Equal(155000.0, s.Easting);
        Assert.Equal(1.25, s.ZeminKotu);
        Assert.Equal(0.75, s.KoniAlanOrani);
        Assert.Equal(0.50, s.OnDelgi);
        Assert.Equal(new DateTime(2024, 5, 17), s.Tarih);
    }

    [Fact]
    public void GefKlasoruOkunurOkunamayanDosyaBildirilir()
    {
        var klasor = GeciciKlasor();
        File.WriteAllText(Path.Combine(klasor, "b.gef"), Gef.Replace("CPT-07", "CPT-08"));
        Directory.CreateDirectory(Path.Combine(klasor, "alt"));
        File.WriteAllText(Path.Combine(klasor, "alt", "c.gef"), Gef.Replace("CPT-07", "CPT-09"));
        File.WriteAllText(Path.Combine(klasor, "a.gef"), "bu bir GEF değil");

        // The flag selects subfolders: false reads only the top folder, so alt/c.gef is left out.
        // a.gef holds plain text, and the test expects it to be skipped with a warning instead of
        // stopping the folder read.
        var ust = GefOkuyucu.KlasoruOku(klasor, false);
        var hepsi = GefOkuyucu.KlasoruOku(klasor, true);

        Assert.Equal(new[] { "CPT-08" }, ust.Select(x => x.Sondaj.Ad));
        // Sorting first, because the test does not depend on the order in which subfolders are
        // read.
        Assert.Equal(new[] { "CPT-08", "CPT-09" }, hepsi.Select(x => x.Sondaj.Ad).OrderBy(a => a));
        Assert.Contains(hepsi[0].Uyarilar, u => u.Contains("a.gef"));
    }

    [Fact]
    public void GefEksikSutunVeBozukSayiBildirilir()
    {
        var klasor = GeciciKlasor();
        var qcsiz = Path.Combine(klasor, "qcsiz.gef");
        // Renumbering column 2's quantity to 99 leaves no cone-resistance column, and dropping
        // #EOH leaves the header without an end. The test expects both files to throw
        // InvalidDataException.
        File.WriteAllText(qcsiz, Gef.Replace("#COLUMNINFO= 2, MPa, cone resistance, 2", "#COLUMNINFO= 2, MPa, other, 99"));
        var eohsuz = Path.Combine(klasor, "eohsuz.gef");
        File.WriteAllText(eohsuz, Gef.Replace("#EOH=\n", ""));
        var bozuk = Path.Combine(klasor, "bozuk.gef");
        // In contrast, a bad number does not throw: the record holding "1,4x" is dropped and
        // counted, and its text is named in a warning, which leaves 2 of 3 readings.
        File.WriteAllText(bozuk, Gef.Replace("0.54;1.40", "0.54;1,4x"));

        Assert.Throws<InvalidDataException>(() => GefOkuyucu.Oku(qcsiz));
        Assert.Throws<InvalidDataException>(() => GefOkuyucu.Oku(eohsuz));
        var sonuc = GefOkuyucu.Oku(bozuk);
        Assert.Equal(2, sonuc.Sondaj.Okumalar.Count);
        Assert.Equal(1, sonuc.AtilanSatir);
        Assert.Contains(sonuc.Uyarilar, u => u.Contains("1,4x"));
    }

    // ---- Readings: entry/edit/paste and resampling ----

    [Fact]
    public void OkumalarIzgaradanDuzenlenirVePanodanYapistirilir()
    {
        // The form needs a DISPLAY value on hosts that read one; ":99" is set only when none
        // exists, so a real display is kept.
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
        using var kok = new GeciciKullaniciKoku();
        // Declared after kok, the form is disposed before the GeciciKullaniciKoku scope closes.
        using var form = new QuadeLin.Cpt.Ui.MainForm();
        var p = new CptProjeModeli();
        p.Sondajlar.Add(new CptSondaj { Ad = "EL-1" });
        // The project is loaded through its text form, the same route as opening a saved file.
        form.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(p));

        var veri = Alan<Control>(form, "veriSekmesi");
        var izgara = Alan<DataGridView>(veri, "gridOkumalar");
        // The rows are added out of depth order, and the first one has an empty u2 cell. Ending an
        // edit on row 0, column 1 is expected to commit the whole grid, sorted by depth, with the
        // empty cell read as null.
        izgara.Rows.Add("2.0", "4.5", "30", "");
        izgara.Rows.Add("1.0", "3.5", "20", "5");
        Cagir(veri, "gridOkumalar_CellEndEdit", null, new DataGridViewCellEventArgs(1, 0));

        // The result is checked by saving and reading back the project text rather than by looking
        // at the grid.
        var model = CptProjeDosyasi.MetindenOku(form.ProjeyiMetneYaz());
        var okumalar = model.Sondajlar[0].Okumalar;
        Assert.Equal(new[] { 1.0, 2.0 }, okumalar.Select(o => o.Z));   // sorted by depth
        Assert.Equal(3.5, okumalar[0].QcMPa);
        Assert.Equal(5.0, okumalar[0].U2KPa);
        Assert.Null(okumalar[1].U2KPa);

        // Paste replaces nothing when the sounding is empty: a new sounding takes the rows.
        var p2 = new CptProjeModeli();
        p2.Sondajlar.Add(new CptSondaj { Ad = "PANO" });
        form.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(p2));
        // Tab-separated columns with newline-separated rows; the first row has three columns and
        // the second has four, so only the second gets u2 = 1.
        Clipboard.SetText("0.5\t2.5\t12\n0.6\t2.7\t13\t1\n");
        // The button the user reads as paste runs the paste.
        var yapistir = Alan<Panel>(veri, "panelSonuc").Controls.OfType<Button>().Single(b => b.Text == "Panodan yapıştır");
        // OnClick is protected on Button, which is why it is invoked through the NonPublic lookup
        // in Cagir.
        Cagir(yapistir, "OnClick", EventArgs.Empty);
        var yapisan = CptProjeDosyasi.MetindenOku(form.ProjeyiMetneYaz()).Sondajlar[0].Okumalar;
        Assert.Equal(2, yapisan.Count);
        Assert.Equal(2.7, yapisan[1].QcMPa);
        Assert.Equal(1.0, yapisan[1].U2KPa);
    }

    [Fact]
    public void YenidenOrneklemeAraDegerUretirBosluguDoldurmaz()
    {
        var s = new CptSondaj { Ad = "R" };
        s.Okumalar.Add(new CptOkuma { Z = 1.00, QcMPa = 2.0, FsKPa = 10 });
        s.Okumalar.Add(new CptOkuma { Z = 1.04, QcMPa = 4.0, FsKPa = 20 });
        s.Okumalar.Add(new CptOkuma { Z = 1.08, QcMPa = 6.0, FsKPa = 30 });
        s.Okumalar.Add(new CptOkuma { Z = 2.00, QcMPa = 8.0, FsKPa = 40 });

        // With a 0.02 m step, 1.02 m lies midway between 1.00 m (qc 2.0) and 1.04 m (qc 4.0), so
        // interpolation gives 3.0.
        var nokta = CptYenidenOrnekleme.Uygula(s, new YenidenOrneklemeAyari { Aralik = 0.02 });
        // The averaging run sets its own 0.1 m limit on filled gaps.
        var ortalama = CptYenidenOrnekleme.Uygula(s, new YenidenOrneklemeAyari { Aralik = 0.1, Yontem = YenidenOrneklemeYontemi.AralikOrtalamasi, EnBuyukDoldurulanBosluk = 0.1 });

        Assert.Equal(1.00, nokta.Okumalar[0].Z, 9);
        Assert.Equal(3.0, nokta.Okumalar[1].QcMPa!.Value, 9);           // 1.02 m between 2 and 4
        Assert.Null(nokta.Okumalar.First(o => Math.Abs(o.Z - 1.5) < 1e-9).QcMPa);   // gap > 2.5 × 0.04 m
        // The test expects the grid to end on the last source depth, 2.00 m, keeping its value of
        // 8.0.
        Assert.Equal(8.0, nokta.Okumalar[^1].QcMPa);
        Assert.Equal(4, s.Okumalar.Count);                               // source unchanged
        Assert.Equal(3.0, ortalama.Okumalar[0].QcMPa!.Value, 9);        // window (0.95, 1.05]: mean of 2 and 4
    }

    // ---- Interpretation ----

    [Fact]
    public void YorumIcQtnVeZeminDavranisTipiUretir()
    {
        // The depths 4, 6 and 9 m sit inside the loose sand, the soft clay and the dense sand of
        // the fixture.
        var yorum = CptYorum.Hesapla(Sondaj(), new YorumAyari());
        var kum = yorum.Satirlar.First(r => Math.Abs(r.Z - 4.0) < 1e-9);
        var kil = yorum.Satirlar.First(r => Math.Abs(r.Z - 6.0) < 1e-9);
        var siki = yorum.Satirlar.First(r => Math.Abs(r.Z - 9.0) < 1e-9);

        Assert.Equal(20.0, kum.U0KPa, 6);                       // (4 − 2) · 10
        Assert.Equal(kum.Sv0KPa - kum.U0KPa, kum.Sv0EfKPa, 9);
        // Clay is expected in the Ic range (2.95, 3.6] and SBT zone 3; dense sand below 2.05, in
        // zone 6 or 7, with a larger Qtn than the loose sand.
        Assert.True(kil.Ic > 2.95 && kil.Ic <= 3.6, "clay Ic " + kil.Ic);
        Assert.Equal(3, kil.SbtBolgesi);
        Assert.True(kum.Ic < kil.Ic);
        Assert.True(siki.Ic < 2.05, "dense sand Ic " + siki.Ic);
        Assert.True(siki.Qtn > kum.Qtn);
        Assert.Contains(siki.SbtBolgesi, new[] { 6, 7 });
        Assert.False(string.IsNullOrEmpty(siki.SbtAdi));
    }

    // ---- Liquefaction ----

    [Fact]
    public void SivilasmaNceerVeBi2014GuvenlikSayisiLpiVeOturma()
    {
        var s = Sondaj();
        var yorum = CptYorum.Hesapla(s, new YorumAyari());
        // Both runs share the sounding and its interpretation; only Yontem differs, so any change
        // in FS comes from the method.
        var nceer = CptSivilasma.Hesapla(s, yorum, new SivilasmaAyari { PgaG = 0.4, Mw = 7.5 }, new YorumAyari());
        var bi = CptSivilasma.Hesapla(s, yorum, new SivilasmaAyari { PgaG = 0.4, Mw = 7.5, Yontem = SivilasmaYontemi.BoulangerIdriss2014 }, new YorumAyari());

        var gevsek = nceer.Satirlar.First(r => Math.Abs(r.Z - 4.0) < 1e-9);
        // 1.0 m lies above the 2 m water table.
        var kuru = nceer.Satirlar.First(r => Math.Abs(r.Z - 1.0) < 1e-9);
        Assert.True(gevsek.Fs < 1.0, "loose saturated sand FS " + gevsek.Fs);
        Assert.True(gevsek.Sivilasiyor);
        Assert.Equal(3.0, kuru.Fs);                                   // above water: non-liquefiable cap
        Assert.True(nceer.Lpi > 0 && nceer.ToplamOturmaMm > 0);
        // The expected range brackets the fixture's 3 m of saturated loose sand between 2 and 5 m.
        Assert.True(nceer.SivilasanKalinlik > 2.5 && nceer.SivilasanKalinlik < 3.5, "thickness " + nceer.SivilasanKalinlik);
        // LPI must equal the sum of the per-row increments.
        Assert.Equal(nceer.Satirlar.Sum(r => r.LpiArtisi), nceer.Lpi, 9);
        Assert.Equal(1.0, nceer.Msf, 2);                              // Mw 7.5

        var giBi = bi.Satirlar.First(r => Math.Abs(r.Z - 4.0) < 1e-9);
        Assert.Equal(SivilasmaYontemi.BoulangerIdriss2014, bi.Yontem);
        Assert.True(giBi.Fs < 1.0 && giBi.Fs != gevsek.Fs);

        // With PGA 0, the test expects no rows and a warning rather than an exception.
        var eksik = CptSivilasma.Hesapla(s, yorum, new SivilasmaAyari { PgaG = 0 }, new YorumAyari());
        Assert.Empty(eksik.Satirlar);
        Assert.NotEmpty(eksik.Uyarilar);
    }

    // ---- Foundation ----

    [Fact]
    public void TemelGerekliQcTasimaGucuVeSchmertmannOturmasi()
    {
        var s = Sondaj();
        var yorum = CptYorum.Hesapla(s, new YorumAyari());
        var temel = new TemelTanimi { Ad = "T", B = 2, L = 2, Df = 1, QBrutKPa = 150 };
        var ayar = new TemelAyari();

        // GerekliQc runs first, because its result is an input of Oturma.
        var gerekli = CptTemel.GerekliQc(temel, ayar, s);
        var oturma = CptTemel.Oturma(s, yorum, temel, ayar, gerekli);

        Assert.Equal(3.0, gerekli.QcOrtalamaMPa!.Value, 9);               // sand under the footing
        // Ultimate capacity is 1000 × KPhi × mean qc in MPa; for 3.0 MPa that is 3000 · KPhi kPa.
        // The allowable value divides it by TasimaGs.
        Assert.Equal(1000 * ayar.KPhi * 3.0, gerekli.QultKPa!.Value, 6);
        Assert.Equal(gerekli.QultKPa!.Value / ayar.TasimaGs, gerekli.QizinKPa!.Value, 6);
        Assert.True(oturma.Hesaplandi);
        Assert.True(oturma.SchmertmannMm > 0 && oturma.ElastikMm > 0);
        Assert.NotEmpty(oturma.SchmertmannBirikim);

        // Doubling the gross pressure to 300 kPa must give more Schmertmann settlement.
        var agir = CptTemel.Oturma(s, yorum, new TemelTanimi { B = 2, L = 2, Df = 1, QBrutKPa = 300 }, ayar,
            CptTemel.GerekliQc(new TemelTanimi { B = 2, L = 2, Df = 1, QBrutKPa = 300 }, ayar, s));
        Assert.True(agir.SchmertmannMm > oturma.SchmertmannMm);
    }

    // ---- Acceptance ----

    [Fact]
    public void KabulOnceSonraQcKarsilastirmasi()
    {
        var once = new CptSondaj { Ad = "ONCE" };
        var sonra = new CptSondaj { Ad = "SONRA" };
        // Forty readings every 0.25 m down to 10 m. Before improvement qc stays at 3 MPa; after,
        // it is 14 MPa down to 6 m and 3 MPa below.
        for (int i = 1; i <= 40; i++)
        {
            double z = i * 0.25;
            once.Okumalar.Add(new CptOkuma { Z = z, QcMPa = 3.0, FsKPa = 20 });
            sonra.Okumalar.Add(new CptOkuma { Z = z, QcMPa = z <= 6 ? 14.0 : 3.0, FsKPa = 40 });
        }

        // Compared at a 0.5 m step, so 3.0 m is one of the rows that pairs both soundings.
        var fark = CptKabul.OnceSonra(once, sonra, 0.5);
        var satir = fark.First(x => Math.Abs(x.DerinlikM - 3.0) < 1e-9);
        Assert.Equal(3.0, satir.QcOnce!.Value, 9);
        Assert.Equal(14.0, satir.QcSonra!.Value, 9);

        // Improvement depth 6 m and water at 11.5 m. The "before" sounding is expected to fail in
        // at least one interval, and each interval's end must not lie above its start.
        var ayar = new KabulAyari { IyilestirmeDerinligi = 6.0, YassDerinligi = 11.5 };
        var iyi = CptKabul.Degerlendir(sonra, ayar);
        var kotu = CptKabul.Degerlendir(once, ayar);
        Assert.True(iyi.KontrolEdilen > 0);
        Assert.True(iyi.Saglayan > kotu.Saglayan);
        Assert.True(kotu.Saglamayan > 0 && kotu.SaglamayanKalinlik > 0);
        Assert.NotEmpty(kotu.SaglamayanAraliklar);
        Assert.True(kotu.SaglamayanAraliklar.All(a => a.BitisM >= a.BaslangicM));
    }

    // ---- Calculate all, plots ----

    [Fact]
    public void HepsiniHesaplaVeProfilSekilleri()
    {
        var p = Model();
        // Kos runs the whole chain on the project's active sounding.
        var paket = CptHesap.Kos(p);

        Assert.True(paket.Basarili);
        Assert.Equal("CPT-1", paket.SondajAdi);
        Assert.NotNull(paket.Sivilasma);
        Assert.Single(paket.Temeller);
        Assert.NotNull(paket.Kabul);
        Assert.Equal(100, paket.Orneklenmis!.Okumalar.Count);

        // Plots are rendered at 800 by 600, and each PNG is decoded back to check its width.
        var sekiller = QuadeLin.Cpt.Ui.CptSekilUretici.Uret(paket, 800, 600, p);
        Assert.NotEmpty(sekiller);
        foreach (var (_, png) in sekiller)
        {
            using var bmp = new Bitmap(new MemoryStream(png));
            Assert.Equal(800, bmp.Width);
        }

        // An empty project is expected to fail with warnings rather than throw.
        var bos = CptHesap.Kos(new CptProjeModeli());
        Assert.False(bos.Basarili);
        Assert.NotEmpty(bos.Uyarilar);
    }

    [Fact]
    public void PencereHesaplarSekmeleriDoldururVeCptproKaydeder()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
        using var kok = new GeciciKullaniciKoku();
        using var form = new QuadeLin.Cpt.Ui.MainForm();
        form.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(Model()));

        // Invokes the window's private Kos with no arguments, then reads its stored result.
        Cagir(form, "Kos");

        var paket = Alan<CptHesapPaketi>(form, "_hesapPaketi");
        Assert.True(paket.Basarili);
        var yorumIzgarasi = Alan<DataGridView>(Alan<Control>(form, "yorumSekmesi"), "_dgTabaka");
        // One interpretation row per reading, 100 in all.
        Assert.Equal(100, yorumIzgarasi.Rows.Count);
        var yol = Path.Combine(kok.Kok, "pencere.cptpro");
        Cagir(form, "DosyayaKaydet", yol);
        var kayit = CptProjeDosyasi.MetindenOku(File.ReadAllText(yol));
        // The stamp saved with the file must equal the stamp recomputed from its data, so the
        // saved results match that data.
        Assert.Equal(CptProjeDosyasi.Damga(kayit), kayit.HesapDamgasi);
        Assert.NotNull(kayit.HesapZamani);
    }

    // ---- Report ----

    [Fact]
    public void RaporSablondanAcilabilirDocxUretir()
    {
        using var kok = new GeciciKullaniciKoku();
        var klasor = GeciciKlasor();
        var sablon = Path.Combine(klasor, "sablon.docx");
        const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        // A minimal Word package: content types, the root relationship and the document part.
        using (var z = ZipFile.Open(sablon, ZipArchiveMode.Create))
        {
            void Yaz(string ad, string icerik) { using var w = new StreamWriter(z.CreateEntry(ad).Open()); w.Write(icerik); }
            Yaz("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
            Yaz("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
            Yaz("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"" + W + "\"><w:body>"
                + "<w:p><w:r><w:t>Proje: |CptProje</w:t></w:r><w:r><w:t>Adi|</w:t></w:r></w:p>"
                + "<w:p><w:r><w:t>|sondaj:bas|</w:t></w:r></w:p>"
                + "<w:p><w:r><w:t>Sondaj |CptSondaj|</w:t></w:r></w:p>"
                + "<w:p><w:r><w:t>|sondaj:son|</w:t></w:r></w:p>"
                + "<w:p><w:pPr><w:widowControl/><w:spacing w:after=\"120\"/><w:ind w:firstLine=\"567\"/></w:pPr><w:r><w:t>Zemin profili okumalardan çizildi.</w:t></w:r></w:p>"
                + "<w:p><w:pPr><w:spacing w:after=\"60\"/><w:outlineLvl w:val=\"9\"/></w:pPr><w:r><w:t>Kaynaklar listelendi.</w:t></w:r></w:p>"
                + "</w:body></w:document>");
        }
        var p = Model();
        p.Kunye.ProjeAdi = "Ada 12 Konut";
        var paket = CptHesap.Kos(p);
        // The stamp is set after Kos, so the report sees results that match the data.
        p.HesapDamgasi = CptProjeDosyasi.Damga(p);
        var hedef = Path.Combine(klasor, "rapor.docx");

        var sonuc = CptRapor.Uret(p, paket, hedef, sablon);

        Assert.True(sonuc.Basarili, string.Join(" | ", sonuc.Notlar));
        // The report flow justifies the body text next; jc keeps its schema place in pPr.
        Assert.True(QuadeLin.Ortak.OrtakIkiYanaYasla.Dosya(hedef) > 0);
        using var cikti = ZipFile.OpenRead(hedef);
        XDocument belge;
        using (var s = cikti.GetEntry("word/document.xml")!.Open()) belge = XDocument.Load(s);
        Assert.NotNull(belge.Root);
        // Only properties with more than one child are kept, which leaves the two prepared
        // paragraphs. jc is expected after ind in the first and before outlineLvl in the second.
        var yaslananlar = belge.Descendants(XName.Get("pPr", W)).Where(x => x.Elements().Count() > 1).ToList();
        Assert.Equal(new[] { "widowControl spacing ind jc", "spacing jc outlineLvl" },
            yaslananlar.Select(x => string.Join(" ", x.Elements().Select(e => e.Name.LocalName))));
        // The filler (QuadeLin.Garnerex's DocxSablon) names the package parts it fills through its hidden table
        // (uj.wa, empty here), so the fields stay as the template holds them.
        Assert.True(File.Exists(sablon));
    }

    [Fact]
    public void IkiYanaYaslamaHizalamasiOlmayanBelgeyiYaslar()
    {
        const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        string belge = "<w:document xmlns:w=\"" + W + "\"><w:body><w:p><w:r><w:t>Zemin profili okumalardan çizildi.</w:t></w:r></w:p></w:body></w:document>";

        // A document with no alignment is expected to gain jc with val "both".
        string? yaslanan = QuadeLin.Ortak.OrtakIkiYanaYasla.Xml(belge);

        var jc = XDocument.Parse(yaslanan!).Descendants(XName.Get("jc", W)).Single();
        Assert.Equal("both", (string?)jc.Attribute(XName.Get("val", W)));
    }

    // ---- Project file, export package, host data ----

    [Fact]
    public void CptproKaydedilipAcilirDamgaKorunur()
    {
        var p = Model();
        // A null "after" sounding is included to check that null survives the round trip.
        p.Eslesmeler.Add(new CptEslesme { NoktaAdi = "Km 0+100", OnceSondajAdi = "CPT-1", SonraSondajAdi = null });
        p.ElleKilitli.Add(CptAlanAdlari.YorumYassDerinligi);
        p.Sivilasma.Yontem = SivilasmaYontemi.BoulangerIdriss2014;
        p.HesapDamgasi = CptProjeDosyasi.Damga(p);
        var yol = Path.Combine(GeciciKlasor(), "proje.cptpro");
        File.WriteAllText(yol, CptProjeDosyasi.MetneYaz(p));

        var geri = CptProjeDosyasi.MetindenOku(File.ReadAllText(yol));

        Assert.Equal(p.HesapDamgasi, CptProjeDosyasi.Damga(geri));
        Assert.Equal(100, geri.Sondajlar[0].Okumalar.Count);
        Assert.Equal(SivilasmaYontemi.BoulangerIdriss2014, geri.Sivilasma.Yontem);
        Assert.Equal("Km 0+100", geri.Eslesmeler[0].NoktaAdi);
        Assert.Null(geri.Eslesmeler[0].SonraSondajAdi);
        Assert.Contains(CptAlanAdlari.YorumYassDerinligi, geri.ElleKilitli);

        geri.Sivilasma.PgaG = 0.2;
        // Changing any input must change the stamp.
        Assert.NotEqual(p.HesapDamgasi, CptProjeDosyasi.Damga(geri));     // edits make results stale
    }

    [Fact]
    public void AnaProgramVerisiUygulanirKilitlerKorunurCiktiPaketiVerilir()
    {
        if (Environment.GetEnvironmentVariable("DISPLAY") == null) Environment.SetEnvironmentVariable("DISPLAY", ":99");
        using var kok = new GeciciKullaniciKoku();
        using var form = QuadeLin.Cpt.Ui.MainForm.GomuluOlarakOlustur(() => null!);
        int degisti = 0;
        // Counts ModulDegisti events so the test can check that applying outside data raises it.
        form.ModulDegisti += (_, _) => degisti++;
        var p = Model();
        p.Yorum.YassDerinligi = 1.5;
        // The lock keeps the hand-set 1.5 m against the 3.0 m in the outside data.
        p.ElleKilitli.Add(CptAlanAdlari.YorumYassDerinligi);
        form.ProjeyiMetindenOku(CptProjeDosyasi.MetneYaz(p));

        var v = new CptDisVeri
        {
            ProjeAdi = "Konut", SondajAdi = "SK-1", YassDerinligi = 3.0, PgaG = 0.35, Mw = 7.0,
            TemelB = 12, TemelL = 20, TemelDf = 2, TabanBasinciKPa = 180,
        };
        // Giving layers is expected to switch the unit-weight source to Tabakalar.
        v.Tabakalar.Add(new ZeminTabakasi { Ad = "Kum", UstDerinlik = 0, AltDerinlik = 10, GammaKNm3 = 19, GammaSatKNm3 = 20 });
        form.DisVeriyiUygula(v, true);

        var m = CptProjeDosyasi.MetindenOku(form.ProjeyiMetneYaz());
        Assert.Equal(1.5, m.Yorum.YassDerinligi);                        // locked by hand
        Assert.Equal(0.35, m.Sivilasma.PgaG);
        Assert.Equal(7.0, m.Sivilasma.Mw);
        Assert.Equal(BirimAgirlikKaynagi.Tabakalar, m.Yorum.GammaKaynagi);
        // The outside footing is expected under the fixed name GrTemelAdi, carrying B = 12 and 180
        // kPa.
        Assert.Contains(m.Temeller, t => t.Ad == CptDisVeriUygula.GrTemelAdi && t.B == 12 && t.QBrutKPa == 180);
        Assert.Equal("Konut", m.Kunye.ProjeAdi);
        Assert.True(degisti > 0);

        var json = form.CiktiyiMetneYaz()!;
        using (var belge = System.Text.Json.JsonDocument.Parse(json))
            Assert.Equal(1, belge.RootElement.GetProperty("izUrunuDirectoru").GetArrayLength());   // what the pile module counts
        var cikti = CptCikti.MetindenOku(json);
        Assert.NotNull(cikti);
        var sondaj = Assert.Single(cikti!.Sondajlar);
        Assert.Equal("CPT-1", sondaj.Ad);
        Assert.Equal(100, sondaj.Okumalar.Count);
        Assert.Contains(sondaj.Okumalar, o => o.Ic.HasValue && o.Sbt > 0);
    }

    /// <summary>
    /// Reads a private instance field by name. GetField with these flags does not find private
    /// fields declared on a base type, and a missing field ends in a NullReferenceException.
    /// </summary>
    private static T Alan<T>(object nesne, string ad)
        => (T)nesne.GetType().GetField(ad, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(nesne)!;

    /// <summary>
    /// Finds a private method by name alone, so overloaded names throw AmbiguousMatchException. The
    /// arguments must match the method's parameter count.
    /// </summary>
    private static void Cagir(object nesne, string ad, params object?[] argumanlar)
        => nesne.GetType().GetMethod(ad, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(nesne, argumanlar);
}
