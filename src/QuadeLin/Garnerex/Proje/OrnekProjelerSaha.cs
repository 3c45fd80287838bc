/*
 * Builds five ready-made field example projects, each returned as a fresh GarnerexProjeModeli with
 * no state shared between calls. Four of them fill a material list through Malzeme, describe the
 * section in a KesitTanimi whose layers point into that list by MalzemeIndeksi, hand it to
 * KesitUretici.Uret and then tune analysis settings, monitoring points and neighbouring
 * structures. IksaAsamali instead starts from the IsSablonu.Iksa template and overwrites the
 * permeabilities of the materials it produced. Material indices must match the order in which
 * materials were added.
 */
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;

namespace QuadeLin.Garnerex.Proje;

/// <summary>Saha örnek senaryoları.</summary>
public static class OrnekProjelerSaha
{
    /// <summary>
    /// Shared source text stamped on every material made by Malzeme and on the template materials
    /// rewritten in IksaAsamali.
    /// </summary>
    private const string OrnekKaynak = "Örnek — Terzaghi–Peck–Mesri 1996 Tablo 3.1 bandı; Ss = γw/Es";
    /// <summary>
    /// Builds one literature-sourced material; every optional value left at NaN stays NaN. KyMs is
    /// kx divided by the anisotropy ratio, so 5e-6 with ratio 2 gives 2.5e-6 and ratio 1 gives an
    /// isotropic soil; the ratio must be nonzero. Specific storage is 9.807 divided by Es only when
    /// Es is given, e.g. Es 15000 kPa gives about 6.54e-4 per metre.
    /// </summary>
    private static ZeminMalzemesi Malzeme(string ad, ZeminSinifi sinif, double kx, double anizotropi, double gamaDoygun, double gamaNemli,
        double inceOrani = double.NaN, double likitLimit = double.NaN, double plastisite = double.NaN, double d10 = double.NaN,
        double es = double.NaN, double cc = double.NaN, double cr = double.NaN, double e0 = double.NaN,
        double onKonsolidasyon = double.NaN, double etkinGozeneklilik = double.NaN) =>
        new()
        {
            Ad = ad,
            ZeminSinifi = sinif,
            KxMs = kx,
            KyMs = kx / anizotropi,
            GamaDoygunKnM3 = gamaDoygun,
            GamaNemliKnM3 = gamaNemli,
            InceOraniYuzde = inceOrani,
            LikitLimit = likitLimit,
            PlastisiteIndisi = plastisite,
            D10Mm = d10,
            EsKpa = es,
            Cc = cc,
            Cr = cr,
            E0 = e0,
            OnKonsolidasyonKpa = onKonsolidasyon,
            OzgulDepolama1M = double.IsNaN(es) ? double.NaN : 9.807 / es,
            EtkinGozeneklilik = etkinGozeneklilik,
            KaynakTuru = KKaynakTuru.Literatur,
            Kaynak = OrnekKaynak,
        };

    public static GarnerexProjeModeli RenvefenYolYarmasi()
    {
        var p = new GarnerexProjeModeli();
        p.Kimlik.ProjeAdi = "Renvefen yolu — yarmadan akış";
        p.Kimlik.IlIlce = "Saha demo";
        p.Kimlik.Kaynak = "Saha v0.3 özellik verifikasyonu";
        var k = p.Kesit;
        k.Ad = "Renvefen kesiti";
        // Positional arguments follow the parameter order: fines 22 %, no Atterberg limits, D10,
        // Cc, Cr, e0 or preconsolidation, Es 15000 kPa and effective porosity 0.12.
        k.Malzemeler.Add(Malzeme("Kum", ZeminSinifi.Kum, 5e-6, 2, 19.5, 18.0, 22.0, double.NaN, double.NaN, double.NaN, 15000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.12));
        k.Malzemeler.Add(Malzeme("Kil",    ZeminSinifi.Kil, 5e-9, 2, 19.2, 18.2, 85.0, 38.0, 18.0, 0.001, 6000.0, 0.20, 0.03, 0.72, double.NaN, 0.03));
        k.Malzemeler.Add(Malzeme("Temel",  ZeminSinifi.Bilinmiyor, 1e-6, 1, 22.0, 21.0, double.NaN, double.NaN, double.NaN, double.NaN, 150000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.05));
        var t = new KesitTanimi
        {
            Tur = KesitTuru.Renvefen,
            SolSuKotuM = 28,
            SagSuKotuM = 17,
            AraziSizmaYuzu = true,
        };
        // Ground stays at 30 up to x 20, falls to 18 at x 38 and stays there; the left water level
        // 28 lies under the high ground and the right level 17 under the low ground.
        t.AraziNoktalari.AddRange(new[] { new Nk(0, 30), new Nk(20, 30), new Nk(38, 18), new Nk(60, 18) });
        // Layer bottoms descend 22, 14, 6 and each MalzemeIndeksi refers to the material added at
        // that position above.
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Dolgu", AltKotuM = 22, MalzemeIndeksi = 0 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kil",    AltKotuM = 14, MalzemeIndeksi = 1 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Temel",  AltKotuM = 6, MalzemeIndeksi = 2 });
        k.Tanim = t;
        // Runs only after materials, layers and Tanim are set, because the generator reads the
        // definition and fills the section from it.
        KesitUretici.Uret(t, k);
        k.Ayarlar.HedefKenarM = 0.5;
        k.Ayarlar.AkimCizgisiSayisi = 12;
        p.IzlemeNoktalari.Add(new() { Ad = "Gözlem kuyusu -1", XM = 10, YM = 24 });
        p.IzlemeNoktalari.Add(new() { Ad = "Gözlem kuyusu -2", XM = 29, YM = 21 });
        return p;
    }

    /// <summary>3 katman, kazı, diyafram perde, su tablosu düşümü.</summary>
    public static GarnerexProjeModeli KaziDiyafram()
    {
        // Object initializer sets the identity fields on the Kimlik instance the model already
        // holds.
        var p = new GarnerexProjeModeli { Kimlik = { ProjeAdi = "Kazı — diyafram perde", IlIlce = "Saha demo", Kaynak = "Saha v0.3 özellik verifikasyonu" } };
        var k = p.Kesit;
        k.Ad = "Diyafram kesiti";
        k.Malzemeler.Add(Malzeme("Kum-1", ZeminSinifi.Kum, 1e-5, 2, 19.0, 17.5, 18.0, double.NaN, double.NaN, double.NaN, 8000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.10));
        k.Malzemeler.Add(Malzeme("Çakıl", ZeminSinifi.Cakil, 5e-4, 3, 21.0, 19.5, 8.0, double.NaN, double.NaN, 0.20, 60000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.20));
        k.Malzemeler.Add(Malzeme("Kil-3", ZeminSinifi.Kil, 1e-9, 2, 18.5, 17.8, 95.0, 58.0, 32.0, 0.0005, 5000.0, 0.38, 0.06, 1.05, 220.0, 0.02));
        // An 80 m wide section with a 20 m wide excavation between x 30 and 50, base at -10 and
        // inside water 0.5 m below that base; both outside water levels sit 1.5 m below ground.
        var t = new KesitTanimi
        {
            GenislikM = 80,
            AraziKotuM = 0,
            SolSuKotuM = -1.5,
            SagSuKotuM = -1.5,
            KaziVar = true, KaziSolXM = 30, KaziSagXM = 50, KaziTabanKotuM = -10.0,
            KaziIciSuKotuM = -10.5,
            PerdeTabanAltiM = 8,
        };
        // Kum-1 ends at -2 just below the -1.5 water table, the gravel runs to -14 and the clay to
        // -26.
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kum-1", AltKotuM = -2, MalzemeIndeksi = 0 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Çakıl", AltKotuM = -14, MalzemeIndeksi = 1 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kil-3", AltKotuM = -26, MalzemeIndeksi = 2 });
        k.Tanim = t;
        KesitUretici.Uret(t, k);
        k.Ayarlar.HedefKenarM = 0.5;
        k.Ayarlar.AkisRejimi = "Geçici rejim";
        k.Ayarlar.ZamanToplamGun = 180;
        k.Ayarlar.ZamanAdimSayisi = 25;
        // Report times 7, 30, 90 and 180 days all fall within the 180-day total, the last one
        // equal to it.
        k.Ayarlar.RaporZamanlariGun = new List<double> { 7, 30, 90, 180 };
        k.Ayarlar.DusurmeOturmasi = "Dolaylı";
        k.Ayarlar.OturmaIstasyonAraligiM = 1.0;
        k.Ayarlar.IstenenKabarmaGuvenligi = 1.5;
        p.BaslangicSuKotuM = -1.5;
        // Building A spans x 8 to 26, just left of the excavation edge at 30, with its foundation
        // at the initial water level -1.5.
        p.KomsuYapilar.Add(new() { Ad = "Komşu A", X1M = 8, X2M = 26, YukseklikM = 12, TemelKotuM = -1.5 });
        // Kazı içi and Kazı altı lie under the excavation base at depths -12 and -16; Arka sits
        // inside building A's span; Uzak sits at x 40, the excavation midpoint.
        p.IzlemeNoktalari.Add(new() { Ad = "Kazı içi", XM = 32, YM = -12 });
        p.IzlemeNoktalari.Add(new() { Ad = "Arka", XM = 17, YM = -8 });
        p.IzlemeNoktalari.Add(new() { Ad = "Kazı altı", XM = 32, YM = -16 });
        p.IzlemeNoktalari.Add(new() { Ad = "Uzak", XM = 40, YM = -12 });
        return p;
    }

    /// <summary>Pompaj kuyusu ile ön drenaj; komşu yapılarda düşüm oturması.</summary>
    public static GarnerexProjeModeli KuyuOnDrenaj()
    {
        var p = new GarnerexProjeModeli { Kimlik = { ProjeAdi = "Çekic kuyu — ön delme", IlIlce = "Saha demo", Kaynak = "Saha v0.3 özellik verifikasyonu" } };
        var k = p.Kesit;
        k.Ad = "Kuyu kesiti";
        k.Malzemeler.Add(Malzeme("Dolgu", ZeminSinifi.Silt, 1e-7, 2, 19.0, 17.5, 70.0, 32.0, 6.0, 0.004, 7000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.05));
        k.Malzemeler.Add(Malzeme("Kil-2", ZeminSinifi.Kil, 5e-9, 2, 17.8, 17.0, 92.0, 44.0, 22.0, 0.001, 3000.0, 0.30, 0.05, 1.10, double.NaN, 0.02));
        k.Malzemeler.Add(Malzeme("Kum-2", ZeminSinifi.Kum, 2e-4, 3, 20.0, 18.0, 7.0, double.NaN, double.NaN, 0.12, 40000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.20));
        k.Malzemeler.Add(Malzeme("Kil-3", ZeminSinifi.Kil, 1e-10, 2, 20.0, 19.5, 96.0, 62.0, 36.0, 0.0005, 25000.0, 0.25, 0.04, 0.70, 400.0, 0.01));
        // Right water level is NaN, so only the left side carries a given level.
        var t = new KesitTanimi { GenislikM = 200, AraziKotuM = 0, SolSuKotuM = -2, SagSuKotuM = double.NaN };
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Dolgu", AltKotuM = -2, MalzemeIndeksi = 0 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kil-2", AltKotuM = -6, MalzemeIndeksi = 1 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kum-2", AltKotuM = -18, MalzemeIndeksi = 2 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kil-3", AltKotuM = -24, MalzemeIndeksi = 3 });
        k.Tanim = t;
        KesitUretici.Uret(t, k);
        // The well at x 190 has its filter from -8 to -17, entirely inside Kum-2 between -6 and
        // -18, so pumping draws on that sand.
        k.Kuyular.Add(new Kuyu { Ad = "Çekic kuyu", XM = 190, FiltreUstKotM = -8, FiltreAltKotM = -17, SuKotuM = -12, AralikM = 8, YaricapM = 0.15 });
        k.Ayarlar.HedefKenarM = 0.75;
        k.Ayarlar.AkisRejimi = "Geçici rejim";
        k.Ayarlar.ZamanToplamGun = 30;
        k.Ayarlar.ZamanAdimSayisi = 24;
        k.Ayarlar.RaporZamanlariGun = new List<double> { 1, 3, 7, 15, 30 };
        k.Ayarlar.DusurmeOturmasi = "Dolaylı";
        k.Ayarlar.OturmaIstasyonAraligiM = 2.0;
        p.BaslangicSuKotuM = -2;
        // B1 (x 157 to 175) is nearer the well at 190 than B2 (x 110 to 130).
        p.KomsuYapilar.Add(new() { Ad = "B1", X1M = 157, X2M = 175, YukseklikM = 9, TemelKotuM = -1.2 });
        p.KomsuYapilar.Add(new() { Ad = "B2", X1M = 110, X2M = 130, YukseklikM = 15, TemelKotuM = -1.5 });
        // The first point at x 199.5 lies 9.5 m right of the well, near the 200 m section edge, at
        // the well's water level -12.
        p.IzlemeNoktalari.Add(new() { Ad = "P-kuyu yeri", XM = 199.5, YM = -12 });
        p.IzlemeNoktalari.Add(new() { Ad = "B1 örn.", XM = 166, YM = -12 });
        p.IzlemeNoktalari.Add(new() { Ad = "B1 temeli", XM = 166, YM = -4 });
        p.IzlemeNoktalari.Add(new() { Ad = "B2 örn.", XM = 120, YM = -12 });
        return p;
    }

    /// <summary>Aşamalı iksa kazısı — üç kazı aşaması, şablondan üretilir.</summary>
    public static GarnerexProjeModeli IksaAsamali()
    {
        // The template builds materials and layers from these template layers; stage depths 4, 8
        // and 11 m give the three excavation stages.
        var p = IsSablonu.Iksa(new IksaSablonu
        {
            AraziKotuM = 0,
            YassDerinligiM = 2,
            KaziGenisligiM = 16,
            AsamaDerinlikleriM = new List<double> { 4, 8, 11 },
            GommeM = 7,
            SuTabanAltiM = 1,
            KaziUzunluguM = 45,
            Tabakalar = new List<SablonTabakasi>
            {
                new() { Ad = "Çakıl", AltKotuM = -13, Sinif = ZeminSinifi.Cakil, GamaDoygunKnM3 = 21.0, GamaNemliKnM3 = 19.5 },
                new() { Ad = "Kum",    AltKotuM = -24, Sinif = ZeminSinifi.Kum, GamaDoygunKnM3 = 20.0, GamaNemliKnM3 = 18.5 },
                new() { Ad = "Kil",    AltKotuM = -34, Sinif = ZeminSinifi.Kil, GamaDoygunKnM3 = 19.5 },
            },
        });
        p.Kimlik.ProjeAdi = "Şablon — üç tanım";
        p.Kimlik.IlIlce = "Saha demo";
        p.Kimlik.Kaynak = "Saha v0.3 özellik verifikasyonu";
        // Permeabilities in layer order: gravel, sand, clay.
        var k = new[] { 3e-4, 2e-5, 1e-9 };
        // Relies on the template having produced at least three materials in the same order as its
        // layers; each gets Ky at half of Kx.
        for (var i = 0; i < 3; i++)
        {
            var m = p.Kesit.Malzemeler[i];
            m.KxMs = k[i];
            m.KyMs = k[i] / 2;
            m.KaynakTuru = KKaynakTuru.Literatur;
            m.Kaynak = OrnekKaynak;
        }
        return p;
    }

    /// <summary>Set — hızlı su düşümü; hava girişi sıfır, geçici rejim.</summary>
    public static GarnerexProjeModeli SetHizliDusum()
    {
        var p = new GarnerexProjeModeli { IsTipi = IsTipi.Renvefen };
        p.Kimlik.ProjeAdi = "Set — hızlı düşüm aşırı noktalı ön drenaj";
        p.Kimlik.IlIlce = "Saha demo";
        p.Kimlik.Kaynak = "Saha v0.3 özellik verifikasyonu";
        var k = p.Kesit;
        k.Ad = "Set kesiti";
        k.Malzemeler.Add(Malzeme("Kum-1",  ZeminSinifi.Kum, 5e-7, 2, 20.0, 18.5, 30.0, double.NaN, double.NaN, double.NaN, 20000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.10));
        k.Malzemeler.Add(Malzeme("Silt-1", ZeminSinifi.Silt, 1e-8, 2, 19.5, 18.5, 60.0, 28.0, 7.0, double.NaN, 15000.0, double.NaN, double.NaN, double.NaN, double.NaN, 0.05));
        // Air entry is set to zero on both materials after creation, since Malzeme has no
        // parameter for it.
        foreach (var m in k.Malzemeler)
        {
            m.HavaGirisKpa = 0.0;
        }

        var t = new KesitTanimi
        {
            Tur = KesitTuru.Renvefen,
            AraziKotuM = 10,
            SolSuKotuM = 9,
            SagSuKotuM = double.NaN,
            AraziSizmaYuzu = true,
        };
        // Embankment profile: slope rising 10 m over 20 m, a 4 m crest at elevation 10, a falling
        // slope to x 44 and flat ground to 60; left water 9 is 1 m below the crest.
        t.AraziNoktalari.Add(new Nk(0, 0));
        t.AraziNoktalari.Add(new Nk(20, 10));
        t.AraziNoktalari.Add(new Nk(24, 10));
        t.AraziNoktalari.Add(new Nk(44, 0));
        t.AraziNoktalari.Add(new Nk(60, 0));
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Kum", AltKotuM = 0, MalzemeIndeksi = 0 });
        t.Tabakalar.Add(new KesitTabakasi { Ad = "Silt", AltKotuM = -4, MalzemeIndeksi = 1 });
        k.Tanim = t;
        // Left level program falls from 9 at day 0 to 2 at day 3; it is added before Uret so the
        // generated section sees it, and BaslangicSuKotuM 9 matches its starting point.
        k.SeviyeProgramlari.Add(new SuSeviyesiProgrami
        {
            Taraf = "Sol",
            Noktalar = new List<SeviyeNoktasi>
            {
                new() { ZamanGun = 0, SuKotuM = 9 },
                new() { ZamanGun = 3, SuKotuM = 2 },
            },
        });
        KesitUretici.Uret(t, k);
        k.Ayarlar.AkisRejimi = "Geçici rejim";
        k.Ayarlar.ZamanToplamGun = 20;
        k.Ayarlar.ZamanAdimSayisi = 30;
        k.Ayarlar.RaporZamanlariGun = new List<double> { 1, 3, 7, 20 };
        k.Ayarlar.HedefKenarM = 0.6;
        p.BaslangicSuKotuM = 9;
        // At x 14 the slope surface is 14/20 × 10 = 7, so Kuyu-1 at y 3 is 4 m deep; Kuyu-3 at x
        // 22 is 7 m below the crest.
        p.IzlemeNoktalari.Add(new() { Ad = "Kuyu-1", XM = 14, YM = 3 });
        p.IzlemeNoktalari.Add(new() { Ad = "Kuyu-3", XM = 22, YM = 3 });
        return p;
    }
}
