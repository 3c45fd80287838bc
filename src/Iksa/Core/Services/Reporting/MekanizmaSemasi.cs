/*
 * Builds a fixed catalogue of fifteen report diagrams, one for each SemaKimlik value listed in
 * TumunuOlustur. Each diagram is drawn in a 200×130 space whose y axis grows downward. Every
 * builder creates a fresh SemaCizici, appends items to its Ogeler list through the drawing helpers
 * in call order, and hands the drawer to Olustur, which wraps the list in a SemaTanim with the
 * default width and height. Most wall-section diagrams first call KaziZemini to lay down the
 * shared soil-and-wall cross-section, then add their own curves, arrows and labels placed relative
 * to the shared constants. The catalogue is built once by the static field initializer; after that
 * it is only read through Tum and Al.
 */
namespace Iksa.Core.Services.Reporting;

/// <summary>
/// Göçme mekanizmalarının rapor şemaları: her mekanizma 200×130 birimlik normalleştirilmiş
/// koordinat sisteminde çizgi, yol, ok, yay, daire ve yazı öğelerinden oluşan bir
/// <see cref="SemaTanim"/> olarak tanımlanır.
/// </summary>
public sealed class MekanizmaSemasi
{
    // Normalleştirilmiş koordinatlar (y aşağı doğru artar).
    private const double DuvarSol = 98.4;   // duvarın sol yüzü
    /// <summary>
    /// The two faces sit 1.6 on either side of Merkez, so their difference equals DuvarKalinligi
    /// (101.6 − 98.4 = 3.2).
    /// </summary>
    private const double DuvarSag = 101.6;  // duvarın sağ yüzü
    internal const double Genislik = 200.0, Yukseklik = 130.0; // model ölçüsü: 200×130
    internal const double ZeminUst = 26.0;          // arka zemin yüzeyi
    internal const double KaziTabani = 76.0;        // kazı tabanı
    internal const double AltSinir = 122.0;         // zemin kesitinin alt sınırı
    internal const double Merkez = 100.0;           // yatay orta eksen
    internal const double DuvarKalinligi = 3.2;     // duvar kalınlığı
    /// <summary>
    /// With ZeminUst at 26 and KaziTabani at 76 the excavation is 50 units deep. DuvarUcu at 106
    /// leaves 30 units of embedment below the floor. These are the two spans that the dimensions in
    /// the rotation diagram measure.
    /// </summary>
    internal const double DuvarUcu = 106.0;         // duvar ucu

    /// <summary>Tüm şema tanımları.</summary>
    public static IReadOnlyDictionary<SemaKimlik, SemaTanim> Tum => Tanimlar;
    /// <summary>
    /// Runs during static initialisation, so the whole catalogue is built once, on first use of the
    /// class. An exception in any builder would surface as a TypeInitializationException on every
    /// later access.
    /// </summary>
    private static readonly Dictionary<SemaKimlik, SemaTanim> Tanimlar = TumunuOlustur();

    /// <summary>
    /// Uses the dictionary indexer, so a SemaKimlik value without an entry in TumunuOlustur throws
    /// KeyNotFoundException rather than returning null.
    /// </summary>
    public static SemaTanim Al(SemaKimlik k) => Tanimlar[k];

    // ---------- ortak tanım oluşturma ----------
    private static SemaTanim Olustur(SemaKimlik kimlik, string ad, string aciklama, string not, SemaCizici cizici,
                                     double genislik = Genislik, double yukseklik = Yukseklik)
        => new(kimlik, ad, aciklama, not, genislik, yukseklik, cizici.Ogeler);

    /// <summary>
    /// Each key maps to its own builder call, so a new SemaKimlik value needs an entry here before
    /// Al can serve it. The initializer assigns through the indexer, so a repeated key would keep
    /// only the last result.
    /// </summary>
    private static Dictionary<SemaKimlik, SemaTanim> TumunuOlustur()
        => new()
        {
            [SemaKimlik.DonmeKonsol] = DonmeKonsolSemasi(),
            [SemaKimlik.OtelemeAnkrajli] = OtelemeAnkrajliSemasi(),
            [SemaKimlik.PasifSeferberlik] = PasifSeferberlikSemasi(),
            [SemaKimlik.ToptanGocme] = ToptanGocmeSemasi(),
            [SemaKimlik.TabanKabarmasi] = TabanKabarmasiSemasi(),
            [SemaKimlik.Borulanma] = BorulanmaSemasi(),
            [SemaKimlik.Kaldirma] = KaldirmaSemasi(),
            [SemaKimlik.AnkrajGocmeBicimleri] = AnkrajGocmeBicimleriSemasi(),
            [SemaKimlik.EksenelTasima] = EksenelTasimaSemasi(),
            [SemaKimlik.EgilmeMafsal] = EgilmeMafsalSemasi(),
            [SemaKimlik.KesmeGocmesi] = KesmeGocmesiSemasi(),
            [SemaKimlik.KaplamaTahtasi] = KaplamaTahtasiSemasi(),
            [SemaKimlik.OturmaProfili] = OturmaProfiliSemasi(),
            [SemaKimlik.DeformasyonBicimleri] = DeformasyonBicimleriSemasi(),
            [SemaKimlik.SuAkisiDuvarHareketi] = SuAkisiDuvarHareketiSemasi()
        };

    // ---------- doğrusal enterpolasyon ----------
    private static double Enterpole(IReadOnlyList<(double X, double Y)> egri, double x)
    {
        // Walks consecutive point pairs in list order and interpolates on the first segment whose
        // x range contains x. This lets the X-descending profile in OturmaProfiliSemasi be sampled
        // without sorting it first.
        for (int j = 1; j < egri.Count; j++)
        {
            var onceki = egri[j - 1];
            var sonraki = egri[j];
            // Orders each pair by X so the range test and the ratio work for ascending and
            // descending curves alike.
            var (sol, sag) = onceki.X <= sonraki.X ? (onceki, sonraki) : (sonraki, onceki);
            // Bounds are inclusive, so an x equal to a shared vertex is resolved by the earlier
            // segment; both segments give the same Y there.
            if (x < sol.X || x > sag.X) continue;
            // A segment with equal X values would divide by zero, so the ratio is forced to 0 and
            // the left point's Y is returned. Example: points (10, 4) and (20, 8) at x = 15 give
            // ratio 0.5 and Y = 6.
            double oran = Math.Abs(sag.X - sol.X) < 1e-9 ? 0 : (x - sol.X) / (sag.X - sol.X);
            return sol.Y + (sag.Y - sol.Y) * oran;
        }

        // Reached when x lies outside every segment or the list holds a single point; the last
        // point's Y is returned whichever end x fell off. An empty list makes the index −1, and
        // the indexer throws.
        return egri[egri.Count - 1].Y;
    }

    // ==========================================================
    // 1) DÖNME — konsol duvarın uç civarında dönmesi
    // ==========================================================
    private static SemaTanim DonmeKonsolSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.Ln());

        // Lays down both soil blocks, their surface lines, the soil below the toe and the wall
        // from y 22 to DuvarUcu, all before any mechanism-specific items.
        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // dönmüş duvar konumu
        c.Yol(new[]
        {
            (109.0, 22.0), (105.0, 50.0), (100.0, 96.0), (97.6, 106.0)
        }, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);

        // üst yer değiştirme oku
        c.Ok(104, 20, 122, 20, SemaRenk.Tehlike, SemaKalem.Kalin, 4.0);
        c.Yazi(124, 21, aya.bcb.LO(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);

        // dönme merkezi
        c.Daire(100, 96, 1.9, SemaRenk.Tehlike, SemaRenk.Tehlike);
        // The centre (100, 96) is a vertex of the dashed displaced-wall path. Above it the path
        // lies right of the wall (x 109 at the top); below it the path lies left (x 97.6 at y
        // 106). That crossing reads as rotation about this point.
        c.Yazi(106, 103, aya.bcb.Lo(), 3.2, SemaRenk.Tehlike, YaziHiza.Sol);

        // aktif basınç
        c.BasincDiyagrami(DuvarSol, ZeminUst, 96, 16, 5, SemaRenk.Vurgu, true);
        // The diagram above covers the retained-side face from ZeminUst to y 96 with five arrows
        // whose tails grow to 16 units left of the face. The widest tail reaches x 82.4, so these
        // right-aligned labels at 80.4 sit just beyond it.
        c.Yazi(80.4, 38, aya.bcb.LP(), 3.4, SemaRenk.Vurgu, YaziHiza.Sag, true);
        c.Yazi(80.4, 42.6, aya.bcb.Lp(), 3.4, SemaRenk.Vurgu, YaziHiza.Sag);

        // pasif basınç
        c.BasincDiyagrami(DuvarSag, KaziTabani, 96, 12, 4, SemaRenk.Tehlike, false);
        // With soldan false the tails lie right of DuvarSag and the arrows point left, onto the
        // excavation-side face between the floor and y 96.
        c.Yazi(116.6, 82.5, aya.bcb.LQ(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);

        // uçtaki karşı basınç
        c.BasincDiyagrami(DuvarSol, DuvarUcu, 96, 9, 3, SemaRenk.Tehlike, true);
        // Here y1 is DuvarUcu and y2 is 96, so the diagram widens upward. The first arrow sits at
        // y ≈ 102.7 with length 3; the last sits at y 96 with the full 9 units.
        c.Yazi(86.4, 112.5, aya.bcb.Lq(), 3.2, SemaRenk.Tehlike, YaziHiza.Sag);

        // kazı derinliği ve gömme boyu ölçüleri
        c.Olcu(147.6, ZeminUst, 147.6, KaziTabani, aya.bcb.LR(), 5, 0.0, 3.2);
        c.Olcu(147.6, KaziTabani, 147.6, DuvarUcu, aya.bcb.Lr(), 5, 0.0, 3.2);

        // Olustur takes the drawer's Ogeler list, so every item must be appended before this call.
        return Olustur(SemaKimlik.DonmeKonsol, aya.bcb.LS(), aya.bcb.Ls(), aya.bcb.LT(), c);
    }

    // ==========================================================
    // 2) ÖTELEME (ANKRAJLI) — ankrajlı duvarın yatay ötelenmesi
    // ==========================================================
    private static SemaTanim OtelemeAnkrajliSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.Lt());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // The anchor runs from the right edge of the head plate (DuvarSag + 3 = 104.6) leftward
        // and downward through the wall into the retained soil, ending at (34, 64).
        var bas = SemaCizici.Nokta(104.6, 40.5);
        var son = SemaCizici.Nokta(34.0, 64.0);
        // Ara returns the point at parameter t along the anchor line: 0 at the head, 1 at the far
        // end.
        SemaNokta Ara(double t) => SemaCizici.Nokta(bas.X + (son.X - bas.X) * t, bas.Y + (son.Y - bas.Y) * t);

        // At t = 0.72 the bond zone starts at about (53.8, 57.4). The very thick path therefore
        // covers only the last 28 percent of the anchor, while the normal line drawn under it
        // spans the whole length.
        var kokBasi = Ara(0.72);
        c.Dogru(bas.X, bas.Y, son.X, son.Y, SemaRenk.Celik, SemaKalem.Normal);                 // ankraj serbest boyu
        c.Yol(new[] { (kokBasi.X, kokBasi.Y), (son.X, son.Y) }, false, SemaRenk.Bos, SemaRenk.Celik, SemaKalem.CokKalin); // kök

        // ankraj başlığı
        c.Dikdortgen(DuvarSag, 38.0, 3.0, 6.0, SemaRenk.Celik, SemaRenk.Cizgi, SemaKalem.Ince);
        c.Yazi(son.X + 4, son.Y + 6.5, aya.bcb.LU(), 3.2, SemaRenk.Celik, YaziHiza.Sol);

        c.Yazi(74.0, 44.0, aya.bcb.Lu(), 3.2, SemaRenk.Celik, YaziHiza.Orta);

        // ötelenmiş duvar konumu
        c.Yol(new[]
        {
            (101.2, 22.0), (101.0, 42.0), (106.5, 72.0), (103.0, 96.0), (98.5, 106.0)
        }, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);
        // The dashed path stays near the wall at the anchor level (x 101 at y 42), bulges to 106.5
        // at y 72, and returns left of the wall at the toe (98.5 at y 106).
        c.Yazi(109.0, 74.0, aya.bcb.LV(), 3.2, SemaRenk.Tehlike, YaziHiza.Sol);

        // This active diagram stops at KaziTabani, whereas the rotation diagram continues to y 96.
        c.BasincDiyagrami(DuvarSol, ZeminUst, KaziTabani, 14, 5, SemaRenk.Vurgu, true);
        c.Yazi(81.4, 32, aya.bcb.Lv(), 3.4, SemaRenk.Vurgu, YaziHiza.Sag, true);

        c.BasincDiyagrami(DuvarSag, KaziTabani, DuvarUcu, 12, 4, SemaRenk.Tehlike, false);
        c.Yazi(117.6, 96.0, aya.bcb.LQ(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);

        // ankraj kuvveti
        c.Ok(104.6, 40.5, 121.6, 40.5, SemaRenk.Vurgu, SemaKalem.Kalin, 4.0);
        c.Yazi(123.6, 39.8, aya.bcb.LW(), 3.4, SemaRenk.Vurgu, YaziHiza.Sol, true);
        return Olustur(SemaKimlik.OtelemeAnkrajli, aya.bcb.Lw(), aya.bcb.LX(), aya.bcb.Lx(), c);
    }

    // ==========================================================
    // 3) PASİF SEFERBERLİK — aktif ve pasif basıncın yer değiştirmeyle değişimi
    // ==========================================================
    private static SemaTanim PasifSeferberlikSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.LY());

        // This diagram is a chart, not a cross-section. The horizontal axis at y 106 is
        // displacement and the vertical axis at x 96 is pressure, so the origin is (96, 106).
        // Because y grows downward, higher pressure is drawn with a smaller y.
        c.Dogru(24, 106, 186, 106, SemaRenk.Cizgi, SemaKalem.Normal);   // yer değiştirme ekseni
        c.Dogru(96, 106, 96, 22, SemaRenk.Cizgi, SemaKalem.Normal);     // basınç ekseni

        c.Yazi(93.5, 20.5, aya.bcb.Ly(), 3.4, SemaRenk.Metin, YaziHiza.Sag, true);
        c.Yazi(186, 118.5, aya.bcb.LZ(), 3.4, SemaRenk.Metin, YaziHiza.Sag);
        c.Yazi(24, 118.5, aya.bcb.Lz(), 3.4, SemaRenk.Metin, YaziHiza.Sol);

        // sükunet basıncı düzeyi
        c.Dogru(24, 76, 186, 76, SemaRenk.Ikincil, SemaKalem.Kesikli);
        // The three dashed levels put passive (y 30) above at-rest (y 76) above active (y 96).
        // Their labels are right-aligned at 22.5, just left of where the lines start.
        c.Yazi(22.5, 75, aya.bcb.lA(), 3.6, SemaRenk.Metin, YaziHiza.Sag, true);

        // aktif basınç düzeyi
        c.Dogru(24, 96, 186, 96, SemaRenk.Ikincil, SemaKalem.Kesikli);
        c.Yazi(22.5, 95, aya.bcb.la(), 3.6, SemaRenk.Metin, YaziHiza.Sag, true);

        // pasif basınç düzeyi
        c.Dogru(24, 30, 186, 30, SemaRenk.Ikincil, SemaKalem.Kesikli);
        c.Yazi(22.5, 29, aya.bcb.lB(), 3.6, SemaRenk.Metin, YaziHiza.Sag, true);

        // aktif taraf eğrisi
        c.Yol(new[]
        {
            (96.0, 76.0), (88.0, 88.0), (78.0, 93.0), (60.0, 95.3), (26.0, 96.0)
        }, false, SemaRenk.Bos, SemaRenk.Vurgu, SemaKalem.Kalin);

        // pasif taraf eğrisi
        c.Yol(new[]
        {
            (96.0, 76.0), (108.0, 62.0), (124.0, 50.0), (144.0, 40.0), (166.0, 33.5), (184.0, 31.0)
        }, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kalin);

        // Both curves start at (96, 76), at-rest pressure with zero displacement. The left curve
        // levels off at the active line within about 70 units; the right one climbs toward the
        // passive line over about 90. The two dotted drops start at curve vertices (88, 88) and
        // (144, 40) and mark those displacements on the axis.
        c.Dogru(88, 88, 88, 106, SemaRenk.Ikincil, SemaKalem.NoktaKesik);
        c.Yazi(88, 110, aya.bcb.lb(), 3.0, SemaRenk.Vurgu, YaziHiza.Orta);
        c.Dogru(144, 40, 144, 106, SemaRenk.Ikincil, SemaKalem.NoktaKesik);
        c.Yazi(146, 110, aya.bcb.lC(), 3.0, SemaRenk.Tehlike, YaziHiza.Orta);

        c.Yazi(58, 88, aya.bcb.LP(), 3.6, SemaRenk.Vurgu, YaziHiza.Orta, true);
        c.Yazi(152, 47, aya.bcb.lc(), 3.6, SemaRenk.Tehlike, YaziHiza.Orta, true);

        return Olustur(SemaKimlik.PasifSeferberlik, aya.bcb.lD(), aya.bcb.ld(), aya.bcb.lE(), c);
    }

    // ==========================================================
    // 4) TOPTAN GÖÇME — duvar ucunun altından geçen dairesel kayma yüzeyi
    // ==========================================================
    private static SemaTanim ToptanGocmeSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.le());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // kayma yüzeyi ve kayan kütle
        var yay = SemaCizici.YayNoktalari(90, 44.75, 67.7, 163.9, 168.6);
        // The 168.6° sweep gives 57 segments (58 points). The start angle 163.9° yields about
        // (24.9, 26.0), on the back surface, and the end angle 332.5° yields about (150.0, 76.0),
        // on the excavation floor. The arc passes near y 112 at x 100, below the toe at 106.
        var kutle = new List<(double X, double Y)> { (yay[0].X, yay[0].Y) };
        kutle.AddRange(yay);
        // The polygon follows the arc, returns along the floor to the wall's excavation-side face,
        // and climbs to the back surface at the retained-side face. The closed fill therefore
        // covers the sliding block, including the wall strip.
        kutle.Add((yay[yay.Count - 1].X, KaziTabani));
        kutle.Add((DuvarSag, KaziTabani));
        kutle.Add((DuvarSol, ZeminUst));

        c.Yol(kutle, true, SemaRenk.ZeminKoyu, SemaRenk.Bos, SemaKalem.Yok);

        c.Yol(yay, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kalin);
        // The wall is appended again after the filled mass so it follows that fill in the item
        // list. Height 84 reproduces the 22–106 span that KaziZemini draws.
        c.Dikdortgen(DuvarSol, 22, 3.2, 84, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);   // duvar
        c.Daire(yay[0].X, yay[0].Y, 1.8, SemaRenk.Tehlike, SemaRenk.Tehlike, SemaKalem.Normal);
        c.Daire(yay[yay.Count - 1].X, yay[yay.Count - 1].Y, 1.8, SemaRenk.Tehlike, SemaRenk.Tehlike);

        c.Yazi(yay[0].X - 4, yay[0].Y - 3.5, aya.bcb.lF(), 3.2, SemaRenk.Tehlike, YaziHiza.Sag);
        c.Yazi(yay[yay.Count - 1].X + 5, yay[yay.Count - 1].Y - 2.0, aya.bcb.lf(), 3.2, SemaRenk.Tehlike, YaziHiza.Sol);

        c.Yazi(44, 44, aya.bcb.lG(), 3.8, SemaRenk.Metin, YaziHiza.Sol, true);

        // hareket yönü
        c.Ok(60, 56, 74, 68, SemaRenk.Tehlike, SemaKalem.Kalin, 4.2);
        c.Yazi(136, 100, aya.bcb.lg(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);

        c.Yazi(4, 20, aya.bcb.lH(), 3.6, SemaRenk.Vurgu, YaziHiza.Sol, true);

        return Olustur(SemaKimlik.ToptanGocme, aya.bcb.lh(), aya.bcb.lI(), aya.bcb.li(), c);
    }

    // ==========================================================
    // 5) TABAN KABARMASI — kazı tabanının yükselmesi
    // ==========================================================
    private static SemaTanim TabanKabarmasiSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.lJ());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // duvar ucunun altından dönen göçme yüzeyi
        var yay = SemaCizici.YayNoktalari(100, 76, 30, 180, 180);
        // Centre (100, 76) is on the floor at the wall axis, with radius 30 and a 180° sweep
        // starting at 180°. With y downward the 60 segments run from (70, 76) through (100, 106),
        // the wall toe, to (130, 76).
        c.Yol(yay, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);

        // arka zeminin çökmesi
        c.Ok(82, 30, 82, 92, SemaRenk.Vurgu, SemaKalem.Kalin, 4.2);
        c.Yazi(78, 52, aya.bcb.lj(), 3.8, SemaRenk.Vurgu, YaziHiza.Sag, true);

        // taban kabarması
        c.Ok(120, 92, 120, 70, SemaRenk.Tehlike, SemaKalem.Kalin, 4.2);
        c.Yazi(124, 72, aya.bcb.lK(), 3.8, SemaRenk.Tehlike, YaziHiza.Sol, true);

        c.Yay(100, 76, 12, 200, 140, SemaRenk.Tehlike, SemaKalem.Ince, true);
        c.Yazi(100, 118, aya.bcb.lk(), 3.6, SemaRenk.Metin, YaziHiza.Orta, true);

        c.Olcu(24, ZeminUst, 24, KaziTabani, aya.bcb.LR(), 5, 0.0, 3.2);

        return Olustur(SemaKimlik.TabanKabarmasi, aya.bcb.lJ(), aya.bcb.lL(), aya.bcb.ll(), c);
    }

    // ==========================================================
    // 6) BORULANMA — duvar altından kazı tabanına yükselen sızma akımı
    // ==========================================================
    private static SemaTanim BorulanmaSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.lM());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // duvar arkasındaki yeraltı suyu
        c.Yol(new[] { (0.0, 34.0), (DuvarSol, 34.0), (DuvarSol, AltSinir), (0.0, AltSinir) }, true, SemaRenk.SuAcik, SemaRenk.Bos, SemaKalem.Yok);
        // The water table sits at y 34, eight units below the back surface. The light fill covers
        // the retained side from there down to AltSinir.
        c.Yol(new[] { (0.0, 34.0), (DuvarSol, 34.0) }, false, SemaRenk.Bos, SemaRenk.Su, SemaKalem.Kalin);
        c.Yazi(4, 32, aya.bcb.lm(), 3.2, SemaRenk.Su, YaziHiza.Sol, true);

        c.Yazi(196, 82, aya.bcb.lN(), 3.2, SemaRenk.Su, YaziHiza.Sag);

        // akım çizgileri
        foreach (var (yaricap, derinlik) in new[] { (16.0, 5.0), (28.0, 9.0), (40.0, 13.0) })
        {
            // Each flow line starts at (100 − r, 37), just under the water table. Its first curve
            // point (100 − r, 106) then forms a vertical drop behind the wall.
            var akis = new List<(double X, double Y)> { (100 - yaricap, 37) };
            for (int adim = 0; adim <= 24; adim++)
            {
                // The angle goes from π to 2π in 24 steps, so sin runs 0 → −1 → 0 and y = 106 −
                // d·sin dips from 106 to 106 + d at x 100. The result is a half-ellipse under the
                // toe with half-width r and depth d. For r 16, d 5 it spans x 84–116 and reaches y
                // 111; the deepest line (r 40, d 13) reaches 119, still above AltSinir.
                double aci = Math.PI * (1.0 + adim / 24.0);
                akis.Add((100 + yaricap * Math.Cos(aci), 106 - derinlik * Math.Sin(aci)));
            }
            // Ends on the excavation floor at (100 + r, 76), so each line rises vertically from
            // the ellipse's end to the floor.
            akis.Add((100 + yaricap, KaziTabani));
            c.Yol(akis, false, SemaRenk.Bos, SemaRenk.Su, SemaKalem.Normal);
        }

        // kazı tabanında yukarı akış
        for (int r = 0; r < 4; r++)
            c.Ok(107.6 + r * 8, 86, 107.6 + r * 8, 74,
                SemaRenk.Tehlike, SemaKalem.Ince, 2.8);
        // The four upward arrows above stand at x 107.6, 115.6, 123.6 and 131.6 and run from y 86
        // to 74, crossing the floor at 76. These labels sit to the right of the last arrow.
        c.Yazi(145.6, 67, aya.bcb.ln(), 3.6, SemaRenk.Tehlike, YaziHiza.Sol, true);
        c.Yazi(145.6, 72, aya.bcb.lO(), 3.2, SemaRenk.Tehlike, YaziHiza.Sol);

        // Measures the 42-unit drop from the water table to the excavation floor.
        c.Olcu(24, 34, 24, KaziTabani, aya.bcb.lo(), 5, 0.0, 3.2);

        c.Yazi(196, 17, aya.bcb.lP(), 3.6, SemaRenk.Metin, YaziHiza.Sag, true);

        return Olustur(SemaKimlik.Borulanma, aya.bcb.lp(), aya.bcb.lQ(), aya.bcb.lq(), c);
    }

    // ==========================================================
    // 7) KALDIRMA — geçirimsiz tabaka altındaki basınçlı suyun kaldırması
    // ==========================================================
    private static SemaTanim KaldirmaSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.lR());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // geçirimsiz tabaka ve altındaki basınçlı su
        c.Dikdortgen(0, 86, Genislik, 12, SemaRenk.ZeminKoyu, SemaRenk.Cizgi, SemaKalem.Normal);
        // The impermeable layer spans y 86–98 across the full width, with pressurised water below
        // it down to 122. Both rectangles are appended after KaziZemini, on top of its soil fills.
        c.Dikdortgen(0, 98, Genislik, 24, SemaRenk.SuAcik, SemaRenk.Cizgi, SemaKalem.Normal);

        // The wall is appended once more, after the two layers, so it follows them in the item
        // list.
        c.Dikdortgen(DuvarSol, 22, 3.2, 84, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);   // duvar

        c.Yazi(4, 84, aya.bcb.lr(), 3.2, SemaRenk.Metin, YaziHiza.Sol, true);
        c.Yazi(4, 119.5, aya.bcb.lS(), 3.2, SemaRenk.Su, YaziHiza.Sol, true);

        // piezometrik düzey
        c.Dogru(DuvarSag, 40, Genislik, 40, SemaRenk.Su, SemaKalem.Kesikli);
        c.Yazi(196, 38.6, aya.bcb.ls(), 3.2, SemaRenk.Su, YaziHiza.Sag);
        // Spans from the dashed piezometric line at y 40 to the layer's underside at y 98, a
        // 58-unit difference.
        c.Olcu(111.6, 40, 111.6, 98, aya.bcb.lT(), 5, 0.0, 3.2);

        // kaldırma basıncı
        for (int j = 0; j < 5; j++)
            c.Ok(127.6 + j * 14, 107, 127.6 + j * 14, 97, SemaRenk.Tehlike, SemaKalem.Normal, 3.2);
        // The five upward arrows above sit 14 apart from x 127.6 to 183.6 and end at y 97, just
        // inside the layer's underside. The downward weight arrow below stops at 84, two units
        // above the layer top at 86.
        c.Yazi(127.6, 113, aya.bcb.lt(), 3.6, SemaRenk.Tehlike, YaziHiza.Sol, true);

        // tabakanın ağırlığı
        c.Ok(155.6, 79, 155.6, 84, SemaRenk.Vurgu, SemaKalem.Kalin, 3.8);
        c.Yazi(159.6, 81, aya.bcb.lU(), 3.6, SemaRenk.Vurgu, YaziHiza.Sol, true);

        c.Yazi(100, 18, aya.bcb.lu(), 3.6, SemaRenk.Metin, YaziHiza.Orta, true);

        return Olustur(SemaKimlik.Kaldirma, aya.bcb.lV(), aya.bcb.lv(), aya.bcb.lW(), c);
    }

    // ==========================================================
    // 8) ANKRAJ GÖÇME BİÇİMLERİ — dört kutuda dört göçme biçimi
    // ==========================================================
    private static SemaTanim AnkrajGocmeBicimleriSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.lw());

        // Kutu draws one 92×46 panel from its top-left corner: the frame, then a bold heading made
        // of the two heading strings joined around a third string, then the panel-specific
        // drawing, then the description at y + 43. The ciz callback receives the same corner, so
        // each local drawing function works in offsets from it.
        void Kutu(double x, double y, string baslik, string altBaslik, string aciklama, Action<double, double> ciz)
        {
            c.Dikdortgen(x, y, 92, 46, SemaRenk.Bos, SemaRenk.Ikincil, SemaKalem.Ince);
            c.Yazi(x + 3, y + 6, baslik + aya.bcb.aKH() + altBaslik, 3.5, SemaRenk.Vurgu, YaziHiza.Sol, true);
            ciz(x, y);
            c.Yazi(x + 3, y + 43, aciklama, 3.2, SemaRenk.Metin, YaziHiza.Sol);
        }

        // çelik tendonun kopması
        void TendonKopmasi(double x, double y)
        {
            // In the first three panels this small block stands for the wall, and the tendon
            // leaves its right face at x + 11.
            c.Dikdortgen(x + 6, y + 14, 5, 18, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Ince);
            c.Dogru(x + 11, y + 22, x + 44, y + 28, SemaRenk.Celik, SemaKalem.Kalin);
            c.Dogru(x + 52, y + 29.5, x + 82, y + 35, SemaRenk.Celik, SemaKalem.Kalin);
            // The tendon is drawn in two pieces with a gap between x + 44 and x + 52. The two red
            // diagonals cross inside that gap, forming an X at the break.
            c.Dogru(x + 44, y + 24, x + 52, y + 33.5, SemaRenk.Tehlike, SemaKalem.Normal);
            c.Dogru(x + 44, y + 32, x + 52, y + 25.5, SemaRenk.Tehlike, SemaKalem.Normal);
            c.Yazi(x + 48, y + 20, aya.bcb.awZ(), 3.0, SemaRenk.Tehlike, YaziHiza.Orta, true);
        }

        // kökün zeminden sıyrılması
        void ZeminSiyrilmasi(double x, double y)
        {
            c.Dikdortgen(x + 6, y + 14, 5, 18, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Ince);
            // The darker 40×10 block at x + 44 is the bond zone. The four arrows on its top edge
            // point left, each with its tail at x + 52 + 8k and its head six units closer to the
            // wall.
            c.Dikdortgen(x + 44, y + 24, 40, 10, SemaRenk.ZeminKoyu, SemaRenk.Cizgi, SemaKalem.Ince);
            c.Dogru(x + 11, y + 22, x + 84, y + 29, SemaRenk.Celik, SemaKalem.Kalin);
            for (int k = 0; k < 4; k++)
                c.Ok(x + 52 + k * 8, y + 24.5, x + 46 + k * 8, y + 24.5, SemaRenk.Tehlike, SemaKalem.Ince, 2.2);
            c.Yazi(x + 88, y + 20.5, aya.bcb.awz(), 2.8, SemaRenk.Tehlike, YaziHiza.Sag);
        }

        // tendonun kök içinden sıyrılması
        void KenetKaybi(double x, double y)
        {
            c.Dikdortgen(x + 6, y + 14, 5, 18, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Ince);
            c.Dikdortgen(x + 44, y + 24, 40, 10, SemaRenk.ZeminKoyu, SemaRenk.Cizgi, SemaKalem.Normal);
            c.Dogru(x + 11, y + 22, x + 84, y + 29, SemaRenk.Celik, SemaKalem.Kalin);
            for (int k = 0; k < 5; k++)
            {
                // Unlike the previous panel, five arrow pairs run just outside both long edges of
                // the bond block: y + 21.5 above its top at y + 24, and y + 36.5 below its bottom
                // at y + 34.
                c.Ok(x + 48 + k * 8, y + 21.5, x + 42 + k * 8, y + 21.5, SemaRenk.Tehlike, SemaKalem.Ince, 2.2);
                c.Ok(x + 48 + k * 8, y + 36.5, x + 42 + k * 8, y + 36.5, SemaRenk.Tehlike, SemaKalem.Ince, 2.2);
            }
            c.Yazi(x + 88, y + 18, aya.bcb.aXA(), 2.8, SemaRenk.Tehlike, YaziHiza.Sag);
        }

        // zemin kamasının göçmesi
        void KamaGocmesi(double x, double y)
        {
            c.Yol(new[] { (x + 10, y + 12), (x + 86, y + 12) }, false, SemaRenk.Bos, SemaRenk.Cizgi, SemaKalem.Normal);
            c.Dikdortgen(x + 10, y + 12, 4, 24, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Ince);
            c.Dogru(x + 14, y + 18, x + 76, y + 30, SemaRenk.Celik, SemaKalem.Kalin);
            // This panel draws its own ground line at y + 12 and a taller wall, 4 wide and 24
            // high. The dashed line runs from the wall base (x + 14, y + 36) up to the surface at
            // x + 52, bounding the soil wedge.
            c.Yol(new[] { (x + 14, y + 36), (x + 52, y + 12) }, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);
            c.Yazi(x + 30, y + 21, aya.bcb.aXa(), 2.8, SemaRenk.Tehlike, YaziHiza.Sol);
            c.Yazi(x + 88, y + 26, aya.bcb.aXB(), 2.8, SemaRenk.Celik, YaziHiza.Sag);
        }

        // The four calls place the panels in a 2×2 grid: columns 6–98 and 102–194, rows 18–64 and
        // 70–116.
        Kutu(6, 18, aya.bcb.lX(), aya.bcb.lx(), aya.bcb.lY(), TendonKopmasi);
        Kutu(102, 18, aya.bcb.ly(), aya.bcb.lZ(), aya.bcb.lz(), ZeminSiyrilmasi);
        Kutu(6, 70, aya.bcb.MA(), aya.bcb.Ma(), aya.bcb.MB(), KenetKaybi);
        Kutu(102, 70, aya.bcb.Mb(), aya.bcb.MC(), aya.bcb.Mc(), KamaGocmesi);

        return Olustur(SemaKimlik.AnkrajGocmeBicimleri, aya.bcb.MD(), aya.bcb.Md(), aya.bcb.ME(), c);
    }

    // ==========================================================
    // 9) EKSENEL TAŞIMA — düşey yük altında eleman, çevre sürtünmesi ve uç direnci
    // ==========================================================
    private static SemaTanim EksenelTasimaSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.Me());

        // Ground fills y 30 to 122 across the full width with a thick surface line at y 30; this
        // diagram does not use KaziZemini.
        c.Dikdortgen(0, 30, Genislik, 92, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);
        c.Dogru(0, 30, Genislik, 30, SemaRenk.Cizgi, SemaKalem.Kalin);

        // The element spans x 94.5–105.5, centred on 100, from the surface down to y 100. The
        // dimension on the left measures that 70-unit length.
        c.Dikdortgen(94.5, 30, 11, 70, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);

        // düşey yük
        c.Ok(100, 14, 100, 29, SemaRenk.Vurgu, SemaKalem.CokKalin, 5.0);
        c.Yazi(106, 20, aya.bcb.MF(), 4.0, SemaRenk.Vurgu, YaziHiza.Sol, true);

        // çevre sürtünmesi
        for (int j = 0; j < 6; j++)
        {
            // Rows are at y 40, 53, 66, 79, 92 and 105. Each pair of arrows points upward from y +
            // 8 to y − 2, three units outside each face of the element.
            double y = 40 + j * 13;
            c.Ok(91.5, y + 8, 91.5, y - 2, SemaRenk.Tehlike, SemaKalem.Ince, 2.8);
            c.Ok(108.5, y + 8, 108.5, y - 2, SemaRenk.Tehlike, SemaKalem.Ince, 2.8);
        }

        c.Yazi(80, 52, aya.bcb.Mf(), 3.8, SemaRenk.Tehlike, YaziHiza.Sag, true);
        c.Yazi(80, 57.5, aya.bcb.MG(), 3.2, SemaRenk.Metin, YaziHiza.Sag);

        // uç direnci
        for (int l = 0; l < 3; l++)
            c.Ok(92 + l * 8, 112, 92 + l * 8, 101, SemaRenk.Tehlike, SemaKalem.Normal, 3.2);
        // The three tip arrows above, at x 92, 100 and 108, point up from y 112 to 101, one unit
        // below the element's base.
        c.Yazi(120, 108, aya.bcb.Mg(), 3.8, SemaRenk.Tehlike, YaziHiza.Sol, true);
        c.Yazi(120, 113, aya.bcb.MH(), 3.2, SemaRenk.Metin, YaziHiza.Sol);

        c.Yazi(100, 120, aya.bcb.Mh(), 4.0, SemaRenk.Metin, YaziHiza.Orta, true);

        c.Olcu(28, 30, 28, 100, aya.bcb.MI(), 4.5, 0.0, 3.2);

        return Olustur(SemaKimlik.EksenelTasima, aya.bcb.Mi(), aya.bcb.MJ(), aya.bcb.Mj(), c);
    }

    // ==========================================================
    // 10) EĞİLME — duvarın sehim eğrisi ve en büyük moment noktasında mafsal
    // ==========================================================
    private static SemaTanim EgilmeMafsalSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.MK());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // Holds 25 samples from y 26 to 106, one every 80/24 ≈ 3.33 units.
        var sehim = new List<(double X, double Y)>();
        for (int l = 0; l <= 24; l++)
        {
            double y = 26.0 + 80.0 * l / 24.0;
            double oran = (y - 26.0) / 80.0;
            // sin(π·oran^0.85) is zero at both ends and peaks where oran^0.85 = 0.5, that is at
            // oran ≈ 0.44. The largest offset therefore falls a little above mid-depth. The
            // 34-unit amplitude is measured to the right of DuvarSag.
            double sapma = Math.Sin(Math.PI * Math.Pow(oran, 0.85)) * 34.0;
            sehim.Add((DuvarSag + sapma, y));
        }

        c.Yol(sehim, false, SemaRenk.Bos, SemaRenk.Vurgu, SemaKalem.Kalin);

        c.Dogru(DuvarSag, ZeminUst, DuvarSag, DuvarUcu, SemaRenk.Ikincil, SemaKalem.Ince);

        // Picks the sample with the largest X. On this grid that is l = 11 (oran ≈ 0.458, sine ≈
        // 0.999), about (135.6, 62.7). OrderByDescending is stable, so an exact tie would keep the
        // shallower sample.
        var enBuyuk = sehim.OrderByDescending(p => p.X).First();
        c.Dogru(DuvarSag, enBuyuk.Y, enBuyuk.X, enBuyuk.Y, SemaRenk.Vurgu, SemaKalem.Kesikli);
        c.Yazi(enBuyuk.X + 3, enBuyuk.Y + 1.2, aya.bcb.Mk(), 4.0, SemaRenk.Vurgu, YaziHiza.Sol, true);

        // plastik mafsal
        c.Daire(100, enBuyuk.Y, 3.4, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kalin);

        // The hinge circle above sits on the wall axis at the depth of the largest offset, and
        // this arrow and label are placed from that same depth. Changing the deflection formula
        // moves all three together.
        c.Ok(78, enBuyuk.Y - 12, 96, enBuyuk.Y - 3, SemaRenk.Tehlike, SemaKalem.Ince, 3.0);
        c.Yazi(76, enBuyuk.Y - 13, aya.bcb.ML(), 3.4, SemaRenk.Tehlike, YaziHiza.Sag, true);

        c.BasincDiyagrami(DuvarSol, ZeminUst, KaziTabani, 14, 5, SemaRenk.Ikincil, true);

        c.Yazi(100, 118, aya.bcb.Ml(), 3.6, SemaRenk.Metin, YaziHiza.Orta, true);

        return Olustur(SemaKimlik.EgilmeMafsal, aya.bcb.MM(), aya.bcb.Mm(), aya.bcb.MN(), c);
    }

    // ==========================================================
    // 11) KESME GÖÇMESİ — kesitte eğik kesme çatlakları ve etriyeler
    // ==========================================================
    private static SemaTanim KesmeGocmesiSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.Mn());

        c.Dikdortgen(62, 30, 76, 66, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);    // eleman kesiti
        // The section spans x 62–138, y 30–96. Both cracks are 45° lines (50 across, 50 up), the
        // second shifted six units right of the first.
        c.Dogru(70, 88, 120, 38, SemaRenk.Tehlike, SemaKalem.Kalin);                        // kesme çatlağı 1
        c.Dogru(76, 88, 126, 38, SemaRenk.Tehlike, SemaKalem.Ince);                         // kesme çatlağı 2
        c.Yazi(144, 44, aya.bcb.MO(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);
        c.Ok(143, 45.5, 126, 50, SemaRenk.Tehlike, SemaKalem.Ince, 3.0);

        // Five stirrup lines at y 40, 52, 64, 76 and 88, each stopping six units inside the
        // section's sides.
        for (int j = 0; j < 5; j++)
            c.Dogru(68, 40 + j * 12, 132, 40 + j * 12, SemaRenk.Celik, SemaKalem.Ince);    // etriyeler

        c.Yazi(144, 92, aya.bcb.Mo(), 3.4, SemaRenk.Celik, YaziHiza.Sol, true);
        c.Ok(143, 90.5, 126, 88, SemaRenk.Celik, SemaKalem.Ince, 3.0);

        // kesme kuvvetleri
        c.Ok(44, 38, 44, 64, SemaRenk.Vurgu, SemaKalem.Kalin, 4.0);
        // The two shear arrows point in opposite directions, down on the left and up on the right.
        // Both are labelled with the same string.
        c.Ok(156, 88, 156, 62, SemaRenk.Vurgu, SemaKalem.Kalin, 4.0);
        c.Yazi(40, 52, aya.bcb.MP(), 4.2, SemaRenk.Vurgu, YaziHiza.Sag, true);
        c.Yazi(160, 74, aya.bcb.MP(), 4.2, SemaRenk.Vurgu, YaziHiza.Sol, true);

        c.Yazi(100, 27, aya.bcb.Mp(), 3.4, SemaRenk.Metin, YaziHiza.Orta);
        c.Yazi(100, 110, aya.bcb.MQ(), 3.8, SemaRenk.Metin, YaziHiza.Orta, true);
        c.Yazi(100, 117, aya.bcb.Mq(), 3.2, SemaRenk.Metin, YaziHiza.Orta);

        return Olustur(SemaKimlik.KesmeGocmesi, aya.bcb.MR(), aya.bcb.Mr(), aya.bcb.MS(), c);
    }

    // ==========================================================
    // 12) KAPLAMA TAHTASI — iki kazık arasında kemerlenme ve kaplama
    // ==========================================================
    private static SemaTanim KaplamaTahtasiSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.Ms());

        // Pile centres are at x 50 and 150. Each pile is a radius-14 circle at y 62, so the faces
        // that face each other are at x 64 and 136.
        var kaziklar = new[] { 50.0, 150.0 };
        c.Dikdortgen(0, 16, Genislik, 46, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);

        foreach (var x in kaziklar)
        {
            c.Daire(x, 62, 14, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);
            c.Yazi(x, 63.4, aya.bcb.Lr(), 4.0, SemaRenk.Metin, YaziHiza.Orta, true);
        }

        // kaplama
        c.Dikdortgen(kaziklar[0] + 12.6, 58, kaziklar[1] - kaziklar[0] - 22.68, 8, SemaRenk.ZeminKoyu, SemaRenk.Cizgi, SemaKalem.Normal);

        // The lagging rectangle above starts at 62.6 and is 100 − 22.68 = 77.32 wide. Its 8-unit
        // height spans y 58–66 around the pile centre line.
        c.Yazi(100, 76, aya.bcb.MT(), 3.4, SemaRenk.Metin, YaziHiza.Orta);

        // kemerlenme
        var kemer = SemaCizici.YayNoktalari(100, 80.45, 40.45, 152.9, -125.8);
        // With decreasing angle the arch runs from about (64, 62) to (136, 62), pile face to pile
        // face. At 90° it reaches the apex at y = 80.45 − 40.45 = 40. The negative sweep still
        // yields ceil(125.8 / 3) = 42 segments, because the step count uses its absolute value.
        c.Yol(kemer, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);
        c.Yazi(100, 37, aya.bcb.Mt(), 3.6, SemaRenk.Tehlike, YaziHiza.Orta, true);

        // Six downward arrows at x 56 to 156, 20 apart, run from y 18 to 26 in the soil above the
        // arch apex.
        for (int o = 0; o < 6; o++)
            c.Ok(56 + o * 20, 18, 56 + o * 20, 26, SemaRenk.Vurgu, SemaKalem.Ince, 2.8);
        c.Yazi(4, 22, aya.bcb.MU(), 3.4, SemaRenk.Vurgu, YaziHiza.Sol, true);
        c.Yazi(4, 27, aya.bcb.Mu(), 3.2, SemaRenk.Vurgu, YaziHiza.Sol);

        c.Yazi(4, 84, aya.bcb.MV(), 3.4, SemaRenk.Metin, YaziHiza.Sol, true);
        // The first dimension gives the centre spacing of 100; the second gives the clear span
        // between pile faces, 150 − 50 − 28 = 72. dy −1.4 lifts each label above its horizontal
        // arrow.
        c.Olcu(kaziklar[0], 90, kaziklar[1], 90, aya.bcb.Mv(), 0.0, -1.4, 3.2);
        c.Olcu(kaziklar[0] + 14, 102, kaziklar[1] - 14, 102, aya.bcb.MW(), 0.0, -1.4, 3.2);

        return Olustur(SemaKimlik.KaplamaTahtasi, aya.bcb.Mw(), aya.bcb.MX(), aya.bcb.Mx(), c);
    }

    // ==========================================================
    // 13) OTURMA PROFİLİ — duvar arkasındaki yüzey oturması ve açısal distorsiyon
    // ==========================================================
    private static SemaTanim OturmaProfiliSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.MY());

        // Retained ground lies left of the wall face at 148.4, with its surface at y 46. The
        // excavation side, right of 151.6, starts at y 92. The third fill below covers the strip
        // under the wall from y 112.
        c.Yol(new[] { (0.0, 46.0), (148.4, 46.0), (148.4, AltSinir), (0.0, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);
        c.Yol(new[] { (151.6, 92.0), (Genislik, 92.0), (Genislik, AltSinir), (151.6, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);

        c.Dogru(0, 46, 148.4, 46, SemaRenk.Cizgi, SemaKalem.Kalin);
        c.Dogru(151.6, 92, Genislik, 92, SemaRenk.Cizgi, SemaKalem.Kalin);
        c.Yol(new[] { (148.4, 112.0), (151.6, 112.0), (151.6, AltSinir), (148.4, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);

        // The wall spans x 148.4–151.6 and y 42–112, rising four units above the retained surface.
        c.Dikdortgen(148.4, 42, 3.2, 70, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal);

        var profil = new List<(double X, double Y)>();
        for (int n = 0; n <= 30; n++)
        {
            // x moves left from the wall face at 148.4 to 56.4 in 30 steps of about 3.07. oran is
            // the normalised distance from the wall.
            double x = 148.4 - 92.0 * n / 30.0;
            double oran = n / 30.0;
            // 17·e^(−3·oran²)·(1 − oran) equals 17 at the wall and 0 at oran 1. Its derivative is
            // negative over the whole range, so settlement only decreases with distance from the
            // wall.
            double oturma = 17.0 * Math.Exp(-3.0 * oran * oran) * (1 - oran);
            profil.Add((x, 46 - oturma));
        }

        // Turns each Y = 46 − s into 92 − Y = 46 + s, so the settlement is drawn below the surface
        // at 46 in the y-down system. The profile therefore starts at y 63 at the wall and returns
        // to 46 at x 56.4.
        profil = profil.Select(p => (X: p.X, Y: 92 - p.Y)).ToList();
        c.Yol(profil, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kalin);

        c.Olcu(172, 46, 172, 92, aya.bcb.LR(), 5, 0.0, 3.2);
        // The horizontal dimension spans the profile's full 92-unit length. The dotted line at x
        // 56.4 drops from it to just below the surface, where the profile ends.
        c.Olcu(148.4, 20, 148.4 - 92.0, 20, aya.bcb.My(), 0.0, -1.4, 3.2);
        c.Dogru(148.4 - 92.0, 20, 148.4 - 92.0, 48, SemaRenk.Ikincil, SemaKalem.NoktaKesik);
        // Samples the flipped profile at x 114.4, between n = 11 (x ≈ 114.7, y ≈ 53.2) and n = 12
        // (x 111.6, y ≈ 52.3), which gives about 53.1. The leader, arrow, tick line and bold label
        // below are all placed from this value.
        double enBuyukY = Enterpole(profil, 114.4);
        c.Dogru(114.4, 44, 114.4, enBuyukY + 3.0, SemaRenk.Ikincil, SemaKalem.NoktaKesik);
        // Covers 148.4 − 114.4 = 34 units, from the wall to the sampled point.
        c.Olcu(148.4, 30, 114.4, 30, aya.bcb.MZ(), 0.0, -1.4, 3.2);

        // en büyük oturma
        c.Ok(101.4, 46, 101.4, enBuyukY, SemaRenk.Vurgu, SemaKalem.Normal, 3.0);
        c.Dogru(99.4, enBuyukY, 114.4, enBuyukY, SemaRenk.Ikincil, SemaKalem.Ince);

        c.Yazi(98.4, enBuyukY + 6, aya.bcb.Mz(), 4.0, SemaRenk.Vurgu, YaziHiza.Sag, true);
        c.Ok(148, 34, 162, 34, SemaRenk.Vurgu, SemaKalem.Normal, 3.0);
        c.Yazi(164, 35.2, aya.bcb.mA(), 4.0, SemaRenk.Vurgu, YaziHiza.Sol, true);

        // açısal distorsiyon üçgeni
        double y1 = Enterpole(profil, 136.0);
        // y1 and y2 are the profile depths at x 136 and 110, 26 units apart. y1 is the deeper of
        // the two because settlement shrinks away from the wall. The horizontal leg runs at y1,
        // the vertical leg at x 110 spans y1 − y2, and the dashed side joins the two profile
        // points.
        double y2 = Enterpole(profil, 110.0);
        c.Dogru(136.0, y1, 110.0, y1, SemaRenk.Tehlike, SemaKalem.Ince);
        c.Dogru(110.0, y1, 110.0, y2, SemaRenk.Tehlike, SemaKalem.Ince);
        c.Dogru(136.0, y1, 110.0, y2, SemaRenk.Tehlike, SemaKalem.Kesikli);
        c.Yazi(123, y1 + 4.2, aya.bcb.ma(), 3.2, SemaRenk.Tehlike, YaziHiza.Orta);
        c.Yazi(108.5, (y1 + y2) / 2, aya.bcb.mB(), 3.2, SemaRenk.Tehlike, YaziHiza.Sag);
        c.Yazi(106, y1 + 14, aya.bcb.mb(), 3.8, SemaRenk.Tehlike, YaziHiza.Sag, true);
        return Olustur(SemaKimlik.OturmaProfili, aya.bcb.mC(), aya.bcb.mc(), aya.bcb.mD(), c);
    }

    // ==========================================================
    // 14) DEFORMASYON BİÇİMLERİ — ankraj sayısına göre üç duvar deformasyon biçimi
    // ==========================================================
    private static SemaTanim DeformasyonBicimleriSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.md());

        // Panel draws one 56-wide section starting at x. Retained ground lies left of the wall
        // from y 26, excavation ground lies right of it from y 74, and both extend to 112. The
        // wall is centred at x + 28, 2.8 thick, running from 26 to 96.
        void Panel(double x, string baslik, string aciklama, int ankrajSayisi)
        {
            c.Yol(new[] { (x, 26.0), (x + 28 - 1.4, 26.0), (x + 28 - 1.4, 112.0), (x, 112.0) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);
            c.Yol(new[] { (x + 28 + 1.4, 74.0), (x + 56, 74.0), (x + 56, 112.0), (x + 28 + 1.4, 112.0) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);
            c.Dogru(x, 26, x + 28 - 1.4, 26, SemaRenk.Cizgi, SemaKalem.Normal);
            c.Dogru(x + 28 + 1.4, 74, x + 56, 74, SemaRenk.Cizgi, SemaKalem.Normal);

            double duvar = x + 28;
            c.Dikdortgen(duvar - 1.4, 26, 2.8, 70, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Ince);

            // Anchors sit at y 38, 60 and 82 for a count of three. Each starts at the wall's
            // excavation-side face and runs 16.4 units left and 8 down into the retained soil. A
            // zero or negative count draws none.
            for (int p = 0; p < ankrajSayisi; p++)
            {
                double y = 38 + p * 22;
                c.Dogru(duvar + 1.4, y, duvar - 15, y + 8, SemaRenk.Celik, SemaKalem.Normal);
            }

            // Chooses the dashed deformed shape by anchor count. 0 gives the largest offset at the
            // top (11 right of the axis), and 1 gives a 7.5 bulge at y 66. Any other value,
            // including the 3 used here, gives a deeper 6-unit bulge at y 80.
            List<(double X, double Y)> sekil = ankrajSayisi switch
            {
                0 => [(duvar + 11, 26), (duvar + 7, 46), (duvar + 2.5, 74), (duvar, 90), (duvar - 1.2, 96)],
                1 => [(duvar + 1.5, 26), (duvar + 1, 38), (duvar + 7.5, 66), (duvar + 3, 88), (duvar - 0.8, 96)],
                _ => [(duvar + 0.8, 26), (duvar + 1, 40), (duvar + 3.2, 62), (duvar + 6, 80), (duvar + 1.2, 96)]
            };

            c.Yol(sekil, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);
            c.Yazi(x + 28, 18, baslik, 3.8, SemaRenk.Vurgu, YaziHiza.Orta, true);
            c.Yazi(x + 28, 118, aciklama, 3.2, SemaRenk.Metin, YaziHiza.Orta);
        }

        // Panels at x 6, 72 and 138 cover 6–62, 72–128 and 138–194.
        Panel(6, aya.bcb.mE(), aya.bcb.me(), 0);
        Panel(72, aya.bcb.mF(), aya.bcb.mf(), 1);
        Panel(138, aya.bcb.mG(), aya.bcb.mg(), 3);

        return Olustur(SemaKimlik.DeformasyonBicimleri, aya.bcb.mH(), aya.bcb.mh(), aya.bcb.mI(), c);
    }

    // ==========================================================
    // 15) SU AKIŞI VE DUVAR HAREKETİ — su basıncı altında duvarın ötelenmesi
    // ==========================================================
    private static SemaTanim SuAkisiDuvarHareketiSemasi()
    {
        var c = new SemaCizici();
        c.Baslik(Merkez, 10, aya.bcb.mi());

        KaziZemini(c, true, KaziTabani, DuvarUcu);

        // duvar arkasındaki yeraltı suyu
        c.Yol(new[] { (0.0, 36.0), (DuvarSol, 36.0), (DuvarSol, AltSinir), (0.0, AltSinir) }, true, SemaRenk.SuAcik, SemaRenk.Bos, SemaKalem.Yok);
        // The water table here is at y 36, ten units below the back surface.
        c.Yol(new[] { (0.0, 36.0), (DuvarSol, 36.0) }, false, SemaRenk.Bos, SemaRenk.Su, SemaKalem.Kalin);
        c.Yazi(4, 34, aya.bcb.lm(), 3.2, SemaRenk.Su, YaziHiza.Sol, true);

        // duvar altından akım çizgisi
        var akis = new List<(double X, double Y)> { (74, 39) };
        // Uses the same half-ellipse construction as the piping flow lines, with half-width 26 and
        // depth 8. The line drops from (74, 39) behind the wall, passes under the toe at y 114 at
        // x 100, and rises to the floor at (126, 76).
        for (int k = 0; k <= 24; k++)
        {
            double aci = Math.PI * (1.0 + k / 24.0);
            akis.Add((100 + 26 * Math.Cos(aci), 106 - 8 * Math.Sin(aci)));
        }

        akis.Add((126, KaziTabani));
        c.Yol(akis, false, SemaRenk.Bos, SemaRenk.Su, SemaKalem.Normal);

        // duvarın yer değiştirmiş konumları
        c.Yol(new[] { (104.0, 22.0), (102.6, 52.0), (101.0, 82.0), (99.4, 106.0) }, false, SemaRenk.Bos, SemaRenk.Ikincil, SemaKalem.Kesikli);
        // The grey position has its top at 104 and the red one at 111. Both converge near the toe
        // (99.4 and 98.4 at y 106), so the larger movement shows at the top.
        c.Yol(new[] { (111.0, 22.0), (107.5, 52.0), (103.0, 82.0), (98.4, 106.0) }, false, SemaRenk.Bos, SemaRenk.Tehlike, SemaKalem.Kesikli);
        c.Yazi(114, 21, aya.bcb.mJ(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);
        c.Yazi(108, 62, aya.bcb.mj(), 3.2, SemaRenk.Metin, YaziHiza.Sol);

        // su basıncı
        c.BasincDiyagrami(DuvarSol, 36, KaziTabani, 20, 5, SemaRenk.Vurgu, true);
        // The diagram above starts at the water table (36), not ZeminUst, and is 20 wide at the
        // floor. Its widest tail at x 78.4 lies just right of these right-aligned labels at 75.4.
        c.Yazi(75.4, 52, aya.bcb.mK(), 3.4, SemaRenk.Vurgu, YaziHiza.Sag, true);
        c.Yazi(75.4, 57, aya.bcb.mk(), 3.0, SemaRenk.Vurgu, YaziHiza.Sag);

        // kazı tabanında yukarı akış
        for (int m = 0; m < 4; m++)
            c.Ok(107.6 + m * 7, 85, 107.6 + m * 7, 74, SemaRenk.Tehlike, SemaKalem.Ince, 2.6);
        // These arrows are 7 apart (107.6 to 128.6) and run from 85 to 74, across the floor at 76.
        c.Yazi(141.6, 84, aya.bcb.mL(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol, true);
        c.Yazi(141.6, 89, aya.bcb.ml(), 3.4, SemaRenk.Tehlike, YaziHiza.Sol);

        // Measures the 40-unit span from the water table to the excavation floor.
        c.Olcu(22, 36, 22, KaziTabani, aya.bcb.lo(), 5, 0.0, 3.2);

        return Olustur(SemaKimlik.SuAkisiDuvarHareketi, aya.bcb.mi(), aya.bcb.mM(), aya.bcb.mm(), c);
    }

    // ---------- ortak kazı kesiti: iki yanda zemin, yüzey çizgileri ve duvar ----------
    internal static void KaziZemini(SemaCizici cizici, bool duvarCiz = true, double sagZeminUst = KaziTabani, double duvarAlt = DuvarUcu)
    {
        double sol = DuvarSol;
        double sag = DuvarSag;
        cizici.Yol(new[] { (0.0, ZeminUst), (sol, ZeminUst), (sol, AltSinir), (0.0, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);                   // arka zemin
        // The excavation-side block starts at sagZeminUst, so a caller can set its surface level;
        // the retained block starts at ZeminUst in every case.
        cizici.Yol(new[] { (sag, sagZeminUst), (Genislik, sagZeminUst), (Genislik, AltSinir), (sag, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok); // kazı tarafı zemin
        cizici.Yol(new[] { (0.0, ZeminUst), (sol, ZeminUst) }, false, SemaRenk.Bos, SemaRenk.Cizgi, SemaKalem.Kalin);
        cizici.Yol(new[] { (sag, sagZeminUst), (Genislik, sagZeminUst) }, false, SemaRenk.Bos, SemaRenk.Cizgi, SemaKalem.Kalin);
        // Fills the strip between the wall faces from duvarAlt down to AltSinir, closing the gap
        // that the two side blocks leave under the toe.
        cizici.Yol(new[] { (sol, duvarAlt), (sag, duvarAlt), (sag, AltSinir), (sol, AltSinir) }, true, SemaRenk.Zemin, SemaRenk.Bos, SemaKalem.Yok);                  // duvar ucu altı

        // A height of duvarAlt − 26 + 4 = duvarAlt − 22 makes the wall run from y 22, four units
        // above ZeminUst, down to exactly duvarAlt. With the default 106 that height is 84, the
        // same value ToptanGocmeSemasi and KaldirmaSemasi pass when they redraw the wall.
        if (duvarCiz) cizici.Dikdortgen(sol, 22, 3.2, duvarAlt - 26 + 4, SemaRenk.Beton, SemaRenk.Cizgi, SemaKalem.Normal); // duvar
    }

    /// <summary>Şema öğelerini sırayla toplayan yardımcı.</summary>
    internal sealed class SemaCizici
    {
        /// <summary>
        /// Items are added in call order and never removed here. Olustur passes this list reference
        /// on.
        /// </summary>
        public readonly List<SemaOge> Ogeler = new();

        public static SemaNokta Nokta(double x, double y) => new(x, y);

        public void Ekle(SemaOge oge) => Ogeler.Add(oge);

        public void Dogru(double x1, double y1, double x2, double y2, SemaRenk renk = SemaRenk.Cizgi, SemaKalem kalem = SemaKalem.Normal)
            => Ekle(new SemaYol(new[] { Nokta(x1, y1), Nokta(x2, y2) }, false, SemaRenk.Bos, renk, kalem));

        /// <summary>
        /// ToList builds the converted point list at call time, so a caller may reuse or change its
        /// own tuple list afterwards without affecting the stored path.
        /// </summary>
        public void Yol(IEnumerable<(double, double)> noktalar, bool kapali = false, SemaRenk dolgu = SemaRenk.Bos,
                        SemaRenk cizgi = SemaRenk.Cizgi, SemaKalem kalem = SemaKalem.Normal)
            => Ekle(new SemaYol(noktalar.Select(p => Nokta(p.Item1, p.Item2)).ToList(), kapali, dolgu, cizgi, kalem));

        /// <summary>
        /// Corners go top-left, top-right, bottom-right, bottom-left in the y-down system, forming
        /// a closed path. Width and height are added to (x, y), so negative values would extend the
        /// rectangle up or left.
        /// </summary>
        public void Dikdortgen(double x, double y, double genislik, double yukseklik, SemaRenk dolgu,
                               SemaRenk cizgi = SemaRenk.Cizgi, SemaKalem kalem = SemaKalem.Normal)
            => Yol(new[] { (x, y), (x + genislik, y), (x + genislik, y + yukseklik), (x, y + yukseklik) }, true, dolgu, cizgi, kalem);

        /// <summary>
        /// ucBoyu and ciftYonlu are passed through unchanged; in this file only Olcu sets ciftYonlu
        /// to true.
        /// </summary>
        public void Ok(double x1, double y1, double x2, double y2, SemaRenk renk = SemaRenk.Vurgu,
                       SemaKalem kalem = SemaKalem.Normal, double ucBoyu = 3.6, bool ciftYonlu = false)
            => Ekle(new SemaOk(Nokta(x1, y1), Nokta(x2, y2), renk, kalem, ucBoyu, ciftYonlu));

        public void Yay(double cx, double cy, double yaricap, double baslangicAci, double taramaAci,
                        SemaRenk renk = SemaRenk.Tehlike, SemaKalem kalem = SemaKalem.Normal, bool okUclu = false)
            => Ekle(new SemaYay(Nokta(cx, cy), yaricap, baslangicAci, taramaAci, renk, kalem, okUclu));

        public void Daire(double cx, double cy, double yaricap, SemaRenk dolgu,
                          SemaRenk cizgi = SemaRenk.Cizgi, SemaKalem kalem = SemaKalem.Normal)
            => Ekle(new SemaDaire(Nokta(cx, cy), yaricap, dolgu, cizgi, kalem));

        public void Yazi(double x, double y, string metin, double boy = 3.6, SemaRenk renk = SemaRenk.Metin,
                         YaziHiza hiza = YaziHiza.Sol, bool kalin = false, bool italik = false)
            => Ekle(new SemaYazi(Nokta(x, y), metin, boy, renk, hiza, kalin, italik));

        /// <summary>
        /// Every diagram title goes through here at size 4.6, in the emphasis colour, bold and
        /// centred, so x is the centre of the text.
        /// </summary>
        public void Baslik(double x, double y, string metin)
            => Yazi(x, y, metin, 4.6, SemaRenk.Vurgu, YaziHiza.Orta, true);

        /// <summary>x konumunda y1–y2 arasında üçgen basınç diyagramı; soldan ise oklar sola doğru açılır.</summary>
        public void BasincDiyagrami(double x, double y1, double y2, double genislik, int okSayisi, SemaRenk renk, bool soldan)
        {
            // yon is +1 when soldan is true, so arrow tails sit at x − length, left of the line,
            // with heads at x. −1 puts the tails to the right.
            double yon = soldan ? 1.0 : -1.0;
            for (int q = 1; q <= okSayisi; q++)
            {
                // q runs from 1 to okSayisi, so there is no zero-length arrow at y1 and the last
                // arrow lands on y2 at full width. With 5 arrows over 26–96 and width 16, the
                // arrows sit at 40, 54, 68, 82 and 96 with lengths 3.2 to 16. A count of zero or
                // less draws only the closing line.
                double oran = (double)q / okSayisi;
                double y = y1 + (y2 - y1) * oran;
                double boy = genislik * oran;
                Ok(x - yon * boy, y, x, y, renk, SemaKalem.Ince, 2.4);
            }
            // Joins the zero-width point (x, y1) to the widest arrow's tail at y2, forming the
            // triangle's sloping side.
            Dogru(x, y1, x - yon * genislik, y2, renk, SemaKalem.Ince);
        }

        /// <summary>Yay üzerindeki noktalar (açılar derece, y aşağı doğru).</summary>
        public static List<(double X, double Y)> YayNoktalari(double cx, double cy, double yaricap, double baslangicAci, double taramaAci)
        {
            // Gives roughly one segment per 3° and never fewer than 4; the absolute value keeps
            // negative sweeps working. For example, a 180° sweep gives 60 segments and 61 points,
            // while a 6° sweep still gets 4.
            int adimSayisi = Math.Max(4, (int)Math.Ceiling(Math.Abs(taramaAci) / 3.0));
            var noktalar = new List<(double X, double Y)>(adimSayisi + 1);
            for (int p = 0; p <= adimSayisi; p++)
            {
                double aci = (baslangicAci + taramaAci * p / adimSayisi) * Math.PI / 180.0;
                // Subtracting the sine adapts standard angles to the y-down system, so increasing
                // angles move upward on the page: 90° lands at y = cy − r.
                noktalar.Add((cx + yaricap * Math.Cos(aci), cy - yaricap * Math.Sin(aci)));
            }
            return noktalar;
        }

        /// <summary>Çift yönlü ölçü oku ve ortasında ölçü yazısı.</summary>
        public void Olcu(double x1, double y1, double x2, double y2, string metin, double dx = 0.0, double dy = -1.4, double boy = 3.2)
        {
            // Drawn as a thin double-headed arrow; the label below is centred at the midpoint,
            // shifted by (dx, dy).
            Ok(x1, y1, x2, y2, SemaRenk.Vurgu, SemaKalem.Ince, 2.6, true);
            Yazi((x1 + x2) / 2 + dx, (y1 + y2) / 2 + dy, metin, boy, SemaRenk.Vurgu, YaziHiza.Orta, true);
        }
    }
}
