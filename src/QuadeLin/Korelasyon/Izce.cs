using QuadeLin.Cizim;

namespace QuadeLin.Korelasyon;

/// <summary>
/// Tipik değer satırı: bir parametre için kaynağın verdiği değer aralığı.
/// </summary>
public sealed class TipikSatir
{
    /// <summary>İlgili zemin tipleri.</summary>
    public IReadOnlyList<ZeminTipi> Zeminler { get; init; } = [];

    /// <summary>Alt başlık (TR).</summary>
    public string AltTr { get; init; } = "";

    /// <summary>Alt başlık (EN).</summary>
    public string AltEn { get; init; } = "";

    /// <summary>Parametre kimi.</summary>
    public string Parametre { get; init; } = "";

    /// <summary>Birim (TR).</summary>
    public string BirimTr { get; init; } = "";

    /// <summary>Birim (EN).</summary>
    public string BirimEn { get; init; } = "";

    /// <summary>Değer aralığı — alt sınır.</summary>
    public double Min { get; init; }

    /// <summary>Üst sınır; yoksa <c>null</c>.</summary>
    public double? Maks { get; init; }

    /// <summary>Kaynak (TR).</summary>
    public string KaynakTr { get; init; } = "";

    /// <summary>Kaynak (EN).</summary>
    public string KaynakEn { get; init; } = "";

    /// <summary>Not (TR).</summary>
    public string NotTr { get; init; } = "";

    /// <summary>Not (EN).</summary>
    public string NotEn { get; init; } = "";

    /// <summary>Şartnamenin deneyle istediği parametre mi.</summary>
    public bool Sartname { get; init; }

    /// <summary>Seçili dile göre alt başlık.</summary>
    public string Alt => Dil.Sec(AltTr, AltEn);

    /// <summary>Seçili dile göre birim.</summary>
    public string Birim => Dil.Sec(BirimTr, BirimEn);

    /// <summary>Seçili dile göre kaynak.</summary>
    public string Kaynak => Dil.Sec(KaynakTr, KaynakEn);

    /// <summary>Seçili dile göre not.</summary>
    public string Not => Dil.Sec(NotTr, NotEn);
}

/// <summary>
/// Zemin tipine bakarak üretilen uyarı ve gereken deney.
/// </summary>
public sealed class UyariTanim
{
    /// <summary>Benzersiz id.</summary>
    public string Id { get; init; } = "";

    /// <summary>Uyarının ilgili olduğu zemin tipleri.</summary>
    public IReadOnlyList<ZeminTipi> Zeminler { get; init; } = [];

    /// <summary>Deney.</summary>
    public string Deney { get; init; } = "\u2014";

    /// <summary>Metin (TR).</summary>
    public string Tr { get; init; } = "";

    /// <summary>Metin (EN).</summary>
    public string En { get; init; } = "";

    /// <summary>Seçili dile göre uyarı metni.</summary>
    public string Metin => Dil.Sec(Tr, En);
}

/// <summary>
/// Sağlama vektörü: bir formülün verilen girdilerle üretmesi beklenen sayı.
/// </summary>
public sealed class SagalamaVektoru
{
    /// <summary>Formül id (<see cref="KorelasyonTanim.Id"/>).</summary>
    public string Id { get; init; } = "";

    /// <summary>Değerlendirilecek ifade.</summary>
    public string Formul { get; init; } = "";

    /// <summary>Değişken → sayı.</summary>
    public Dictionary<string, double> Girdiler { get; init; } = new();

    /// <summary>Beklenen sayı.</summary>
    public double Beklenen { get; init; }

    /// <summary>Mutlak tolerans (bu değerin altındaki sapma geçer).</summary>
    public double Tolerans { get; init; }

    /// <summary>Örneğin kaynağı.</summary>
    public string Kaynak { get; init; } = "";
}

/// <summary>
/// Korelasyon kütüphanesi: formüller, sınıflandırmalar, tipik değerler, uyarılar
/// ve sağlama vektörleri gömülü ham tablolardan ayrıştırılır.
/// </summary>
public sealed class KorelasyonKutuphanesi
{
    /// <summary>Korelasyon formülleri.</summary>
    public IReadOnlyList<KorelasyonTanim> Formuller { get; }

    /// <summary>Eşik tabanlı sınıflandırmalar.</summary>
    public IReadOnlyList<SinifTanim> Siniflar { get; }

    /// <summary>Tipik değer satırları.</summary>
    public IReadOnlyList<TipikSatir> Tipikler { get; }

    /// <summary>Zemin tipine göre otomatik uyarılar.</summary>
    public IReadOnlyList<UyariTanim> Uyarilar { get; }

    /// <summary>Sağlama vektörleri (bkz. <see cref="SagalamaVektoru"/>).</summary>
    public IReadOnlyList<SagalamaVektoru> Sagalama { get; }

    /// <summary>Ada göre doğrusal tablolar.</summary>
    public IReadOnlyDictionary<string, DogrusalTablo> Tablolar { get; }

    /// <summary>
    /// The constructor is private, so the only instance comes through Ornek. The linear tables are
    /// built first because formula parsing looks them up through Tablo, which reads Tablolar. If
    /// that block ran later, the lookup would find Tablolar unset.
    /// </summary>
    private KorelasyonKutuphanesi()
    {
        // ── Doğrusal tablolar ──
        var tablo = new Dictionary<string, List<(double X, double Y)>>(StringComparer.Ordinal);
        // Rows that share a name in field 0 are gathered into one table, and their points keep the
        // order in which the rows appear.
        foreach (var a in Ayir(Ham.Dogrusal))
        {
            if (!tablo.TryGetValue(a[0], out var pn))
                tablo[a[0]] = pn = [];
            pn.Add((Sayi(a[1]), Sayi(a[2])));
        }
        Tablolar = tablo.ToDictionary(x => x.Key, x => new DogrusalTablo(x.Key, x.Value),
            StringComparer.Ordinal);

        // ── Formüller ──
        var kume = new List<KorelasyonTanim>();
        foreach (var a in Ayir(Ham.Formuller))
        {
            var ifade = Ifade.Ayristir(a[4], Tablo);
            // Names that Degiskenler.Sabit reports as constants are not counted as inputs. Ordinal
            // sorting gives each formula the same input order on every run, whatever the culture.
            var girdiler = ifade.Degiskenler.Where(d => !Degiskenler.Sabit(d))
                .OrderBy(d => d, StringComparer.Ordinal).ToArray();
            // The first set wins: a formula that uses names from both sets is tagged
            // SptKohezyonsuz, and one that uses neither gets Bilinmeyen.
            var deney = girdiler.Any(KullanilanNormalGirdiler.Contains) ? Deney.SptKohezyonsuz
                : girdiler.Any(KullanilanTestler.Contains) ? Deney.SptKohezyonlu
                : Deney.Bilinmeyen;
            var araliklar = new List<(string Deger, double? Min, double? Maks)>();
            // Optional field 9 holds ';'-separated "name:min:max" ranges. An empty or missing
            // bound becomes null, so "x:5:" gives ("x", 5, null) and "x" alone gives ("x", null,
            // null).
            foreach (var ar in Alan(a, 9).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var p = ar.Split(':');
                araliklar.Add((p[0], p.Length > 1 && p[1].Length > 0 ? Sayi(p[1]) : null,
                    p.Length > 2 && p[2].Length > 0 ? Sayi(p[2]) : null));
            }
            // Fields 0 to 8 are indexed directly and must exist. Fields 10 to 16 go through Alan
            // and may be absent.
            kume.Add(new KorelasyonTanim
            {
                Id = a[0],
                AnaId = a[1],
                Grup = a[2],
                Zeminler = Zeminler(a[3]),
                Ifade = ifade,
                Cikis = a[5],
                Formul = a[6],
                KosulTr = a[7],
                KosulEn = a[8],
                Araliklar = araliklar,
                NotTr = Alan(a, 10),
                NotEn = Alan(a, 11),
                KaynakTr = Alan(a, 12),
                KaynakEn = Alan(a, 13),
                Rozet = RozetAyir(Alan(a, 14)),
                Supheli = Alan(a, 15) == "1",
                ExcelIfade = Alan(a, 16),
                Girdiler = girdiler,
                Deney = deney,
            });
        }
        // ToDictionary throws on a repeated key, so formula ids must be unique under ordinal,
        // case-sensitive matching.
        Formuller = kume;
        // Id ile hızlı erişim için dizin.
        Onbellek = kume.ToDictionary(k => k.Id, StringComparer.Ordinal);

        // ── Sınıflandırmalar ──
        var sinif = new List<SinifTanim>();
        foreach (var a in Ayir(Ham.Siniflar))
        {
            // Every field up to 15 is indexed directly, so each row needs at least 16 fields.
            // Splitting with None keeps empty entries, which keeps label positions aligned with
            // the class indices from Indeks. An empty extra-info field becomes an empty array
            // rather than an array holding one empty string.
            sinif.Add(new SinifTanim
            {
                Id = a[0],
                Girdi = a[1],
                Esikler = a[2].Split(';', StringSplitOptions.None).Select(Sayi).ToArray(),
                EtiketTr = a[3].Split(';', StringSplitOptions.None),
                EtiketEn = a[4].Split(';', StringSplitOptions.None),
                EkTr = a[5].Length == 0 ? [] : a[5].Split(';', StringSplitOptions.None),
                EkEn = a[6].Length == 0 ? [] : a[6].Split(';', StringSplitOptions.None),
                EkAdTr = a[7],
                EkAdEn = a[8],
                Zeminler = Zeminler(a[9]),
                KaynakTr = a[10],
                KaynakEn = a[11],
                KosulTr = a[12],
                KosulEn = a[13],
                Rozet = RozetAyir(a[14]),
                Supheli = a[15] == "1",
            });
        }
        Siniflar = sinif;

        // ── Tipik değerler ──
        var tipik = new List<TipikSatir>();
        foreach (var a in Ayir(Ham.Tipik))
        {
            // Field 7 may be empty or missing, which leaves Maks null for a range with no upper
            // bound. Fields 6, 8 and 9 are required.
            tipik.Add(new TipikSatir
            {
                Zeminler = Zeminler(a[0]),
                AltTr = a[1],
                AltEn = a[2],
                Parametre = a[3],
                BirimTr = a[4],
                BirimEn = a[5],
                Min = Sayi(a[6]),
                Maks = Alan(a, 7).Length == 0 ? null : Sayi(a[7]),
                KaynakTr = a[8],
                KaynakEn = a[9],
                NotTr = Alan(a, 10),
                NotEn = Alan(a, 11),
                Sartname = Alan(a, 12) == "1",
            });
        }
        Tipikler = tipik;

        // ── Uyarılar ──
        var uyari = new List<UyariTanim>();
        foreach (var a in Ayir(Ham.Uyarilar))
        {
            // A dash in field 1 means the warning applies to no particular soil type and gives an
            // empty list.
            uyari.Add(new UyariTanim
            {
                Id = a[0],
                Zeminler = a[1] == "\u2014" ? [] : Zeminler(a[1]),
                Deney = a[2],
                Tr = a[3],
                En = a[4],
            });
        }
        Uyarilar = uyari;

        // ── Sağlama ──
        var salama = new List<SagalamaVektoru>();
        foreach (var a in Ayir(Ham.Sagalama))
        {
            var gir = new Dictionary<string, double>(StringComparer.Ordinal);
            // Field 2 holds ';'-separated "name=value" pairs, so "a=1.5;b=2" gives {a: 1.5, b: 2}.
            // Each pair must contain '=', and a repeated name keeps its last value.
            foreach (var ig in a[2].Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var k = ig.IndexOf('=');
                gir[ig[..k]] = Sayi(ig[(k + 1)..]);
            }
            salama.Add(new SagalamaVektoru
            {
                Id = a[0],
                Formul = a[1],
                Girdiler = gir,
                Beklenen = Sayi(a[3]),
                Tolerans = Sayi(a[4]),
                Kaynak = Alan(a, 5),
            });
        }
        Sagalama = salama;
    }

    /// <summary>Id → formül dizini.</summary>
    private readonly Dictionary<string, KorelasyonTanim> Onbellek;

    /// <summary>Süreç-ömürlü tekil; kütüphane ilk erişimde bir kez ayrıştırılır.</summary>
    private static readonly Lazy<KorelasyonKutuphanesi> Tekil = new(() => new KorelasyonKutuphanesi());

    /// <summary>Süreç-ömürlü tek örnek.</summary>
    public static KorelasyonKutuphanesi Ornek => Tekil.Value;

    /// <summary>Id'ye göre formül; bulunmazsa <c>null</c>.</summary>
    public KorelasyonTanim? Formul(string id) => Onbellek.TryGetValue(id, out var f) ? f : null;

    /// <summary>
    /// An unknown table name gives null. This is the lookup that is passed to Ifade.Ayristir.
    /// </summary>
    private DogrusalTablo? Tablo(string ad) => Tablolar.TryGetValue(ad, out var t) ? t : null;

    /// <summary>
    /// Records are trimmed and blank ones are dropped (net48 has no TrimEntries, so the trim is
    /// done here). Fields are split without trimming, so spaces inside a record are kept.
    /// </summary>
    private static IEnumerable<string[]> Ayir(string ham) =>
        ham.Split(Ayrac.Kayit).Select(k => k.Trim()).Where(k => k.Length > 0)
            .Select(k => k.Split(Ayrac.Alan, StringSplitOptions.None));

    /// <summary>Dizin dışındaki alan boş dize döner.</summary>
    private static string Alan(string[] a, int i) => i >= a.Length ? "" : a[i];

    /// <summary>Kohezyonsuz zemin SPT deneyini belirten girdi adları.</summary>
    private static readonly HashSet<string> KullanilanNormalGirdiler = new(StringComparer.Ordinal)
    { NormalGirdi.KonusmaReçel, NormalGirdi.merkezi, NormalGirdi.d, NormalGirdi.j };

    /// <summary>Kohezyonlu zemin SPT deneyini belirten girdi adları.</summary>
    private static readonly HashSet<string> KullanilanTestler = new(StringComparer.Ordinal)
    { NormalGirdi.SptKohezyonluDbne, NormalGirdi.CptHansenDbne, NormalGirdi.K };

    /// <summary>
    /// Takes space-separated codes. Codes that KodtanZemin does not resolve are skipped and repeats
    /// are dropped, keeping first-seen order. An empty string gives an empty list.
    /// </summary>
    private static IReadOnlyList<ZeminTipi> Zeminler(string ads)
    {
        var z = new List<ZeminTipi>();
        foreach (var ad in ads.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var t = ZeminBilgi.KodtanZemin(ad);
            if (t is { } tip && !z.Contains(tip))
                z.Add(tip);
        }
        return z;
    }

    /// <summary>Invariant ondalık sayı (nokta ondalık ayracı).</summary>
    private static double Sayi(string s) => double.Parse(s, System.Globalization.NumberStyles.Float,
        System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Matching is exact and case-sensitive. Any other text, including an empty field, maps to
    /// KullaniciKaynagi.
    /// </summary>
    private static Rozet RozetAyir(string ad) => ad switch
    {
        "Teyitli" => Rozet.Teyitli,
        "Teyitsiz" => Rozet.Teyitsiz,
        _ => Rozet.KullaniciKaynagi,
    };
}
