/*
 * Turns three kinds of template input, a staged excavation with a wall, a slope and a well, into
 * seepage project models. Each builder first runs its matching Denetle overload and throws
 * ArgumentException with all messages joined by newlines if any check fails, so later code can
 * index the last stage or take the lowest layer bottom without further guards. It then adds one
 * material per layer through Malzemeler, builds a KesitTanimi whose layers refer to those material
 * indices, sets a target edge length from KenarBoyu and calls KesitUretici.Uret before setting the
 * starting water elevation. SayiListesi parses free-text number lists.
 */
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Proje;

/// <summary>
/// Well template inputs given as depths below AraziKotuM; Kuyu turns them into elevations by
/// subtracting from it. The defaults pass the depth checks in Denetle (filter 8 to 16 m, well water
/// at 12 m below a 2 m water table), but Tabakalar starts empty, so validation fails until layers
/// are added.
/// </summary>
public sealed class KuyuSablonu
{
    public double AraziKotuM { get; set; }
    public double YassDerinligiM { get; set; } = 2.0;
    public double EksenUzakligiM { get; set; } = 10.0;
    public double FiltreUstDerinligiM { get; set; } = 8.0;
    public double FiltreAltDerinligiM { get; set; } = 16.0;
    public double KuyuSuDerinligiM { get; set; } = 12.0;
    public double KuyuAraligiM { get; set; } = 8.0;
    public double KuyuYaricapiM { get; set; } = 0.15;
    public List<SablonTabakasi> Tabakalar { get; set; } = new();
}

public static class IsSablonu
{
    /// <summary>Aşamalar sığ→derin; tabakalar yukarıdan aşağıya (bitiş kotu) diziliyor.</summary>
    public static List<string> Denetle(IksaSablonu s)
    {
        // Every failed check adds a message instead of returning early, so the caller sees all
        // problems at once.
        var hatalar = new List<string>();
        if (s.KaziGenisligiM <= 0.5) hatalar.Add(OrtakDil.C("İksa: kazı genişliği makul bir değer olmalı."));
        // The else-if runs the ordering test only on a non-empty, all-positive list; Zip with
        // Skip(1) pairs each depth with the next, so 3, 5, 5 fails because 5 is not greater than
        // 5.
        if (s.AsamaDerinlikleriM.Count == 0 || s.AsamaDerinlikleriM.Any(d => d <= 0))
            hatalar.Add(OrtakDil.C("İksa: en az bir kazı derinliği ve hepsi pozitif olmalı."));
        else if (s.AsamaDerinlikleriM.Zip(s.AsamaDerinlikleriM.Skip(1)).Any(z => z.Second <= z.First))
            hatalar.Add(OrtakDil.C("İksa: kazı derinlikleri artan sırada olmalı."));
        if (s.GommeM < 0) hatalar.Add(OrtakDil.C("İksa: perde bindiriği negatif olamaz."));
        if (s.SuTabanAltiM < 0) hatalar.Add(OrtakDil.C("İksa: kazı içi su seviyesi kazı tabanının altı olmalı."));
        Tabakalar(s.Tabakalar, s.AraziKotuM, hatalar);
        // Runs only when every earlier check passed, which guarantees a non-empty depth list and
        // layer list for [^1] and Min.
        if (hatalar.Count == 0)
        {
            // Wall tip elevation, e.g. ground 100, last stage 8 and embedment 4 give 88; the
            // lowest layer bottom must then be below 87.
            var perde = s.AraziKotuM - s.AsamaDerinlikleriM[^1] - s.GommeM;
            if (s.Tabakalar.Min(t => t.AltKotuM) >= perde - 1.0)
                hatalar.Add(OrtakDil.K("Tabaka sınırları, perde ucu tabanını (~{0:F2} m) 1 m'den derin geçmemeli.", perde));
        }
        return hatalar;
    }

    /// <summary>
    /// Requires at least one layer and bottom elevations strictly falling from ustKot downward,
    /// with a 1e-9 tolerance; it reports only the first out-of-order layer and stops.
    /// </summary>
    private static void Tabakalar(List<SablonTabakasi> tabakalar, double ustKot, List<string> hatalar)
    {
        if (tabakalar.Count == 0) { hatalar.Add(OrtakDil.C("En az bir zemin tabakası gerekli.")); return; }
        double onceki = ustKot;
        foreach (var t in tabakalar)
        {
            if (t.AltKotuM >= onceki - 1e-9) { hatalar.Add(OrtakDil.K("Tabaka sınırları artmıyor: {0}.", t.Ad)); return; }
            onceki = t.AltKotuM;
        }
    }

    /// <summary>
    /// Appends one material per layer and returns each one's index as Count - 1 right after its
    /// add, so indices stay correct even if the list already held materials; result[i] belongs to
    /// tabakalar[i].
    /// </summary>
    private static List<int> Malzemeler(SizmaModeli m, List<SablonTabakasi> tabakalar)
    {
        var indeksler = new List<int>();
        foreach (var t in tabakalar)
        {
            m.Malzemeler.Add(new ZeminMalzemesi { Ad = t.Ad, ZeminSinifi = t.Sinif, GamaDoygunKnM3 = t.GamaDoygunKnM3, GamaNemliKnM3 = t.GamaNemliKnM3 });
            indeksler.Add(m.Malzemeler.Count - 1);
        }
        return indeksler;
    }

    /// <summary>
    /// Side distance from the excavation edge to the model edge: at least 30 m, otherwise three
    /// times wall length, e.g. depth 8 plus embedment 4 gives 36. Needs at least one stage, since
    /// [^1] throws on an empty list.
    /// </summary>
    public static double IksaYanMesafesi(IksaSablonu s)
    {
        double kazi = 30.0;
        double gercek = 3.0 * (s.AsamaDerinlikleriM[^1] + s.GommeM);
        return Math.Max(kazi, gercek);
    }

    public static GarnerexProjeModeli Iksa(IksaSablonu s)
    {
        var hatalar = Denetle(s);
        if (hatalar.Count > 0) throw new ArgumentException(string.Join(Environment.NewLine, hatalar));

        var p = new GarnerexProjeModeli { IsTipi = IsTipi.Iksa, KaziUzunluguM = s.KaziUzunluguM };
        var m = p.Kesit;
        m.Ad = OrtakDil.C("İksa/Perde/Kuyu (Geçici Garnerex Modeli)");
        var malz = Malzemeler(m, s.Tabakalar);

        double yanMesafesi = IksaYanMesafesi(s);
        double suKotu = s.AraziKotuM - s.YassDerinligiM;
        double kazi = s.AsamaDerinlikleriM[^1];
        // The excavation sits between x = yanMesafesi and yanMesafesi + width, so the window is
        // symmetric; its base and inside water level use the final, deepest stage.
        var pencere = new KesitTanimi
        {
            GenislikM = 2 * yanMesafesi + s.KaziGenisligiM,
            AraziKotuM = s.AraziKotuM,
            SolSuKotuM = suKotu,
            SagSuKotuM = suKotu,
            KaziVar = true,
            KaziSolXM = yanMesafesi,
            KaziSagXM = yanMesafesi + s.KaziGenisligiM,
            KaziTabanKotuM = s.AraziKotuM - kazi,
            KaziIciSuKotuM = s.AraziKotuM - kazi - s.SuTabanAltiM,
            PerdeTabanAltiM = s.GommeM
        };
        for (int i = 0; i < s.Tabakalar.Count; i++)
            pencere.Tabakalar.Add(new KesitTabakasi { Ad = s.Tabakalar[i].Ad, AltKotuM = s.Tabakalar[i].AltKotuM, MalzemeIndeksi = malz[i] });
        m.Tanim = pencere;
        m.Ayarlar.AkisRejimi = "İkisi de";
        // KenarBoyu already clamps to 0.30 to 1.00; this also caps the edge at SuTabanAltiM when
        // that is positive, with a 0.30 floor, e.g. KenarBoyu 0.80 and SuTabanAltiM 0.50 give
        // 0.50.
        m.Ayarlar.HedefKenarM = Math.Max(0.30, Math.Min(KenarBoyu(pencere.GenislikM * (s.AraziKotuM - s.Tabakalar.Min(t => t.AltKotuM))),
            s.SuTabanAltiM > 1e-6 ? s.SuTabanAltiM : 1.00));

        KesitUretici.Uret(pencere, m);
        p.BaslangicSuKotuM = suKotu;

        // One stage per depth in input order; inside water is held at or below the initial water
        // table by Math.Min, so a shallow stage above groundwater keeps the water table level.
        for (int i = 0; i < s.AsamaDerinlikleriM.Count; i++)
        {
            double k = s.AsamaDerinlikleriM[i];
            p.IksaAsamalari.Add(new IksaAsamasi
            {
                Ad = OrtakDil.K("Kazı aşaması {0} (−{1} m)", i + 1, k),
                KaziTabanKotuM = s.AraziKotuM - k,
                KaziIciSuKotuM = Math.Min(suKotu, s.AraziKotuM - k - s.SuTabanAltiM)
            });
        }
        return p;
    }

    public static List<string> Denetle(RenvefenSablonu s)
    {
        var hatalar = new List<string>();
        if (s.YukseklikM <= 0) hatalar.Add(OrtakDil.C("Şev: yükseklik pozitif olmalı."));
        if (s.EgimYatayDusey <= 0.05) hatalar.Add(OrtakDil.C("Şev: eğim oranı en az 1/20 ... 1/8 aralığı olmalı."));
        // Layer checking starts from the crest elevation, toe elevation plus height.
        Tabakalar(s.Tabakalar, s.TopukKotuM + s.YukseklikM, hatalar);
        if (hatalar.Count == 0 && s.Tabakalar.Min(t => t.AltKotuM) >= s.TopukKotuM - 1e-9)
            hatalar.Add(OrtakDil.C("Şev: en az bir kuvvetli tabaka şev tabanının altına inmeli."));
        return hatalar;
    }

    public static GarnerexProjeModeli Renvefen(RenvefenSablonu s)
    {
        var hatalar = Denetle(s);
        if (hatalar.Count > 0) throw new ArgumentException(string.Join(Environment.NewLine, hatalar));

        var p = new GarnerexProjeModeli { IsTipi = IsTipi.Renvefen };
        var m = p.Kesit;
        m.Ad = OrtakDil.C("Şev (Aktif/Pasif Yan Basınç)");
        var malz = Malzemeler(m, s.Tabakalar);

        double h = s.YukseklikM;
        // Horizontal run of the slope face from the horizontal-to-vertical ratio, e.g. height 6
        // and ratio 2 give 12 m.
        double gL = s.EgimYatayDusey * h;
        // Despite its name this holds the crest elevation, TopukKotuM + h, used as the ground
        // level on the left side.
        double topuk = s.TopukKotuM + h;
        // Flat length kept on each side of the slope, at least 10 m; with h = 6 it is 12.
        double L = Math.Max(2 * h, 10.0);
        var kesit = new KesitTanimi { Tur = KesitTuru.Renvefen, AraziKotuM = topuk, SolSuKotuM = s.TepeSuKotuM, SagSuKotuM = s.TopukSuKotuM, AraziSizmaYuzu = true };
        // Ground profile: flat crest from 0 to L, slope down to the toe at L + gL, flat toe to 2L
        // + gL; with L = 12 and gL = 12 the points are at x = 0, 12, 24, 36.
        kesit.AraziNoktalari.Add(new Nk(0, topuk));
        kesit.AraziNoktalari.Add(new Nk(L, topuk));
        kesit.AraziNoktalari.Add(new Nk(L + gL, s.TopukKotuM));
        kesit.AraziNoktalari.Add(new Nk(2 * L + gL, s.TopukKotuM));
        for (int i = 0; i < s.Tabakalar.Count; i++)
            kesit.Tabakalar.Add(new KesitTabakasi { Ad = s.Tabakalar[i].Ad, AltKotuM = s.Tabakalar[i].AltKotuM, MalzemeIndeksi = malz[i] });
        m.Tanim = kesit;
        m.Ayarlar.AkisRejimi = "İkisi de";
        m.Ayarlar.HedefKenarM = KenarBoyu((2 * L + gL) * (topuk - s.Tabakalar.Min(t => t.AltKotuM)));

        KesitUretici.Uret(kesit, m);
        p.BaslangicSuKotuM = s.TepeSuKotuM;
        return p;
    }

    public static List<string> Denetle(KuyuSablonu s)
    {
        var hatalar = new List<string>();
        if (s.EksenUzakligiM <= 0) hatalar.Add(OrtakDil.C("Kuyu: eksen uzaklığı (arazi dışıyla) pozitif olmalı."));
        if (s.FiltreAltDerinligiM <= s.FiltreUstDerinligiM) hatalar.Add(OrtakDil.C("Kuyu: filtre tabanı üst uçtan derinde olmalı."));
        if (s.KuyuSuDerinligiM <= s.YassDerinligiM) hatalar.Add(OrtakDil.C("Kuyu: kuyu su derinliği yassı altında olmalı."));
        if (s.KuyuAraligiM <= 0 || s.KuyuYaricapiM <= 0) hatalar.Add(OrtakDil.C("Kuyu: aralık ve yarıçap pozitif olmalı."));
        Tabakalar(s.Tabakalar, s.AraziKotuM, hatalar);
        // Requires the lowest layer bottom to lie more than 1 m below the filter bottom elevation.
        if (hatalar.Count == 0 && s.Tabakalar.Min(t => t.AltKotuM) >= s.AraziKotuM - s.FiltreAltDerinligiM - 1.0)
            hatalar.Add(OrtakDil.C("Kuyu: en az bir tabaka filtre altından derin geçmeli."));
        return hatalar;
    }

    public static GarnerexProjeModeli Kuyu(KuyuSablonu s)
    {
        var hatalar = Denetle(s);
        if (hatalar.Count > 0) throw new ArgumentException(string.Join(Environment.NewLine, hatalar));

        var p = new GarnerexProjeModeli { IsTipi = IsTipi.KuyuDusurme };
        var m = p.Kesit;
        m.Ad = OrtakDil.C("Kuyu/Filtre (Arazi Noktası)");
        var malz = Malzemeler(m, s.Tabakalar);

        // Domain width is at least 200 m, otherwise 20 times the filter bottom depth, e.g. 16 m
        // gives 320 m.
        double genlik = Math.Max(200.0, 20.0 * s.FiltreAltDerinligiM);
        double suKotu = s.AraziKotuM - s.YassDerinligiM;
        // Only the left side gets a water level; the right side is given NaN.
        var alan = new KesitTanimi { GenislikM = genlik, AraziKotuM = s.AraziKotuM, SolSuKotuM = suKotu, SagSuKotuM = double.NaN };
        for (int i = 0; i < s.Tabakalar.Count; i++)
            alan.Tabakalar.Add(new KesitTabakasi { Ad = s.Tabakalar[i].Ad, AltKotuM = s.Tabakalar[i].AltKotuM, MalzemeIndeksi = malz[i] });
        m.Tanim = alan;
        m.Ayarlar.AkisRejimi = "İkisi de";
        m.Ayarlar.HedefKenarM = KenarBoyu(genlik * (s.AraziKotuM - s.Tabakalar.Min(t => t.AltKotuM)));

        KesitUretici.Uret(alan, m);
        // The well is added after the section is generated, and its x is measured back from the
        // right edge, e.g. 320 - 10 = 310.
        m.Kuyular.Add(new QuadeLin.Garnerex.Domain.Kuyu
        {
            Ad = "Kuyu",
            XM = genlik - s.EksenUzakligiM,
            FiltreUstKotM = s.AraziKotuM - s.FiltreUstDerinligiM,
            FiltreAltKotM = s.AraziKotuM - s.FiltreAltDerinligiM,
            SuKotuM = s.AraziKotuM - s.KuyuSuDerinligiM,
            AralikM = s.KuyuAraligiM,
            YaricapM = s.KuyuYaricapiM
        });
        p.BaslangicSuKotuM = suKotu;
        return p;
    }

    /// <summary>
    /// Takes the square root of area / 8660, rounds it to the nearest 0.05 m and clamps it to
    /// 0.30..1.00; e.g. 1640 m² gives sqrt 0.435, times 20 is 8.70, rounded to 9, so 0.45.
    /// </summary>
    public static double KenarBoyu(double alanM2)
        => Math.Clamp(Math.Round(Math.Sqrt(alanM2 / 8660.0) * 20.0) / 20.0, 0.30, 1.00);

    /// <summary>
    /// Splits on semicolon, space, slash and tab; a comma is not a separator but is read as a
    /// decimal point, and parts that fail to parse are skipped, so "2,5; 4 / x" gives 2.5 and 4,
    /// and null gives an empty list.
    /// </summary>
    public static List<double> SayiListesi(string metin)
    {
        var sayilar = new List<double>();
        foreach (var p in (metin ?? string.Empty).Split([';', ' ', '/', '\t'], StringSplitOptions.RemoveEmptyEntries))
            if (double.TryParse(p.Replace(',', '.'), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out double d))
                sayilar.Add(d);
        return sayilar;
    }
}

public sealed class BenchmarkBilgisi
{
    public string Ad { get; set; } = string.Empty;
    public string Kaynak { get; set; } = string.Empty;
    /// <summary>
    /// NaN marks that no expected flow is set.
    /// </summary>
    public double BeklenenDebiM3sM { get; set; } = double.NaN;
    public double KabulFarki { get; set; } = 0.06;      // %6
    public List<string> Aciklama { get; set; } = new();
}
