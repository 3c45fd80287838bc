/*
 * Moves borehole data, log layers, SPT records, section lines and corner coordinates between a
 * project and a fixed set of tabular sheets. Six sheet templates give each sheet a key, the name
 * fragments that identify it, its columns with Turkish and English headers and aliases, and the
 * columns that must be present. Uret builds header and data rows from the project, and Csvler
 * reuses those rows to write semicolon-separated text. Uygula works in the other direction. Tani
 * picks a template and a header row for each incoming sheet, and the sheets are then applied in a
 * fixed order so that boreholes exist before layers, SPT records and section lines look them up.
 * Sade is the shared normaliser that lets headers, aliases and sheet names compare equal.
 */
using QuadeLin.Ortak;
using System.Globalization;
using System.Linq;
using System.Text;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
using VeriRaporu.Rapor;

namespace VeriRaporu.Disari;

/// <summary>
/// Veri Raporu’nun kendi veri şablonu: sayfa ve sütun tanımları, Excel sayfalarının üretimi,
/// CSV çıktısı ve doldurulmuş sayfaların projeye geri aktarılması.
/// Sütun başlıkları oturum diline göre Türkçe ya da İngilizce yazılır; içe aktarmada her iki dil ve
/// bilinen eş adlar <see cref="Sade"/> biçimine indirgenerek tanınır.
/// </summary>
public static partial class VeriSablonu
{
    /// <summary>
    /// Invariant culture used for integer cells, for doubles when the session is English, and for
    /// numbers quoted in import messages.
    /// </summary>
    private static readonly CultureInfo Yeri = CultureInfo.InvariantCulture;

    /// <summary>
    /// Sutunlar pairs each internal key with its Turkish header, English header and extra aliases.
    /// Their order is the export column order, so the row arrays in Uret must list values in the
    /// same order. Gerekli names the keys Tani must find before it considers the template, and
    /// DosyaAdlari are fragments searched for inside the simplified sheet name.
    /// </summary>
    private sealed record SayfaSablonu(string Anahtar, string[] DosyaAdlari,
        (string Anahtar, string Tr, string En, string[] Adlar)[] Sutunlar, string[] Gerekli);

    /// <summary>
    /// Uret's borehole row writes nine values in exactly this column order. Only the name column is
    /// required, so a sheet with just a name column can still be recognised here.
    /// </summary>
    private static readonly SayfaSablonu Sondajlar = new("sondajlar", ["siralisondajlar", "sondajlar", "boreholes", "borehole", "holes"],
        [
            ("ad", "Sondaj Adı", "Borehole Name", ["sondajlar", "sondaj", "ad", "borehole", "boreholename", "holename", "no"]),
            ("y", "Y (m)", "Y (m)", ["y", "ym", "ykoordinati", "northing", "utmy", "northingm", "kuzey"]),
            ("x", "X (m)", "X (m)", ["x", "xm", "xkoordinati", "easting", "utmx", "eastingm"]),
            ("enlem", "Enlem", "Latitude", ["enlem", "latitude", "lat"]),
            ("boylam", "Boylam", "Longitude", ["boylam", "longitude", "lon", "long"]),
            ("agizkoti", "Ağız Kotu (m)", "Collar Elevation (m)", ["agizkotu", "kotm", "agizkoti", "elevation", "collarelevation", "z", "kot"]),
            ("derinlik", "Derinlik (m)", "Depth (m)", ["derinlikm", "derinlik", "sonderinlik", "depth", "depthm"]),
            ("sonyas", "Son Yaş (m)", "Groundwater Level (m)", ["yass", "sonyas", "yeraltisuyu", "groundwater", "waterlevel", "gwl"]),
            ("tur", "Tür", "Type", ["tur", "sondajturu", "type", "boreholetype"]),
        ],
        ["ad"]);

    /// <summary>
    /// Top and bottom are required alongside the name, since a layer row without them is rejected
    /// on import anyway.
    /// </summary>
    private static readonly SayfaSablonu Logtabakalari = new("logtabakalari", ["tabakalar", "logtabakalari", "log", "strata", "layers", "litoloji"],
        [
            ("ad", "Sondaj Adı", "Borehole Name", ["sondajlar", "sondaj", "borehole", "boreholename", "holename"]),
            ("ust", "Üst (m)", "Top (m)", ["ustm", "ust", "top", "from", "topm"]),
            ("alt", "Alt (m)", "Bottom (m)", ["altm", "alt", "bottom", "base", "to", "bottomm"]),
            ("birimadi", "Birim Adı", "Unit Name", ["birim", "birimadi", "unit", "unitname", "formasyon"]),
            ("lejant", "Lejant Kodu", "Legend Code", ["lejantkodu", "kod", "lejant", "code", "legendcode", "legend", "ek6", "ek6kodu"]),
            ("uscs", "USCS", "USCS", ["uscs", "zeminsinifi"]),
            ("tanim", "Tanım", "Description", ["tanim", "aciklama", "description", "soildescription"]),
        ],
        ["ad", "ust", "alt"]);

    private static readonly SayfaSablonu Spt = new("spt", ["spt", "standartpenetrasyon"],
        [
            ("ad", "Sondaj Adı", "Borehole Name", ["sondajlar", "sondaj", "borehole", "boreholename", "holename"]),
            ("sptderinlik", "Derinlik (m)", "Depth (m)", ["derinlikm", "derinlik", "sonderinlik", "depth", "from", "ustm"]),
            ("n015", "N 0-15", "N 0-15", ["n01515cm", "cone1", "n015"]),
            ("n1530", "N 15-30", "N 15-30", ["n153015cm", "cone2", "n1530"]),
            ("n3045", "N 30-45", "N 30-45", ["n304515cm", "cone3", "n3045"]),
            ("refu", "Refü Pen. (cm)", "Refusal Pen. (cm)", ["refupen", "refu", "refusal", "refusalpen"]),
        ],
        ["ad", "sptderinlik"]);

    /// <summary>
    /// The ordered borehole names share a single cell: they are joined with ", " on export and
    /// split on several separators on import.
    /// </summary>
    private static readonly SayfaSablonu Kesit = new("kesit", ["kesitler", "kesit", "section", "line"],
        [
            ("ad", "Kesit Adı", "Section Name", ["kesitadi", "hat", "kesit", "section", "line"]),
            ("siralisondajlar", "Sıralı Sondajlar *", "Ordered Boreholes *", ["sondajsirasi", "siralisondajlar", "orderedboreholes", "boreholes"]),
            ("uzatmabasm", "Uzatma Baş (m)", "Start Extension (m)", ["uzatmabasi", "basuzatma", "startextension", "startext"]),
            ("uzatmasonm", "Uzatma Son (m)", "End Extension (m)", ["uzatmasonu", "sonuzatma", "endextension", "endext"]),
            ("birbicim", "Biçim", "Style", ["birbicim", "kesitbicimi", "bicim", "style"]),
        ],
        ["ad", "siralisondajlar"]);

    /// <summary>
    /// Both corner templates have identical columns, so only the sheet name can tell them apart;
    /// Tani penalises them heavily when that name does not match.
    /// </summary>
    private static readonly SayfaSablonu ParselKose = new("parselkose", ["parselkose", "property"], KoseSutunlari(), ["y", "x"]);

    private static readonly SayfaSablonu YapiKose = new("yapikose", ["yapikose", "yapi", "building"], KoseSutunlari(), ["y", "x"]);

    /// <summary>
    /// Tani walks this array and replaces its pick only on a strictly higher score, so on a tie the
    /// earlier entry wins.
    /// </summary>
    private static readonly SayfaSablonu[] Sablonlar = [Sondajlar, Logtabakalari, Spt, Kesit, ParselKose, YapiKose];

    /// <summary>Parsel ve yapı köşe sayfalarının ortak sütunları.</summary>
    private static (string Anahtar, string Tr, string En, string[] Adlar)[] KoseSutunlari() => [
        ("ad", "Nokta Adı", "Point Name", ["nokta", "noktaadi", "ad", "pointname"]),
        ("y", "Y (m)", "Y (m)", ["y", "ym", "ykoordinati", "utmy"]),
        ("x", "X (m)", "X (m)", ["x", "xm", "xkoordinati", "utmx"]),
    ];

    /// <summary>
    /// Any key not listed, which here can only be yapikose, falls to the building-corner name. Each
    /// name, once passed through Sade, contains one of its template's DosyaAdlari fragments. For
    /// example, "Log Strata" gives "logstrata", which contains "strata", so exported sheets and CSV
    /// files are recognised again on import.
    /// </summary>
    private static string SayfaAdi(SayfaSablonu s) => s.Anahtar switch
    {
        "sondajlar" => OrtakDil.Sec("Sondajlar", "Boreholes"),
        "logtabakalari" => OrtakDil.Sec("Logtabakaları", "Log Strata"),
        "spt" => "SPT",
        "kesit" => OrtakDil.Sec("Kesit", "Sections"),
        "parselkose" => OrtakDil.Sec("Parsel Köşe", "Property Corners"),
        _ => OrtakDil.Sec("Yapı Köşe", "Building Corners"),
    };

    /// <summary>
    /// CSV ve Excel içe aktarmada ve dosya adı eşlemede kullanılan basit ad: Türkçe harfler ASCII karşılığına
    /// çevrilir, küçük harfe indirilir ve harf-rakam dışı her şey silinir ("Sondaj Adı" → "sondajadi").
    /// </summary>
    public static string Sade(string? s)
    {
        var b = new System.Text.StringBuilder();
        // Lower-casing happens first, so the switch below only needs lower-case Turkish letters.
        foreach (var c in (s ?? "").ToLowerInvariant())
        {
            var ceviri = c switch
            {
                'ş' => 's',
                'ı' or 'i' => 'i',
                'ğ' => 'g',
                'ç' => 'c',
                'ö' => 'o',
                'ü' => 'u',
                'â' => 'a',
                'î' => 'i',
                'û' => 'u',
                _ => c
            };
            // Characters with no ASCII mapping are dropped along with spaces and punctuation, e.g.
            // "Üst (m)" becomes "ustm".
            if (char.IsLetterOrDigit(ceviri) && ceviri < 128)
            {
                b.Append(ceviri);
            }
        }
        return b.ToString();
    }

    /// <summary>
    /// Projenin verisini Excel sayfalarına döker: önce açıklama sayfası, ardından her şablon için
    /// oturum dilinde başlık satırı ve veri satırları.
    /// </summary>
    public static List<XlsxSayfa> Uret(VeriRaporuProjesi p)
    {
        var ingilizce = OrtakDil.IngilizceMi;
        var sayfalar = new List<XlsxSayfa>();
        // The info sheet is always added first, and Csvler skips it by position.
        var bilgi = new XlsxSayfa { Ad = OrtakDil.Sec("Bilgi", "Info") };
        foreach (var satir in AciklamaSatirlari())
        {
            bilgi.Satir(satir);
        }
        sayfalar.Add(bilgi);

        // Each call to the local Sayfa appends a sheet with its header row, so the sheet order
        // follows the order of these calls.
        var sondaj = Sayfa(Sondajlar);
        foreach (var s in p.Sondajlar)
        {
            var tur = s.Tur switch
            {
                SondajTuru.Kaya => OrtakDil.Sec("Kaya", "Rock"),
                SondajTuru.ZeminVeKaya => OrtakDil.Sec("Zemin + Kaya", "Soil + Rock"),
                _ => OrtakDil.Sec("Zemin", "Soil"),
            };
            // Coordinates go through the string overload of Hucre, so numeric text becomes a
            // number cell and blank text an empty cell.
            sondaj.Satir(new object?[] { s.Ad, Hucre(s.Y), Hucre(s.X), Hucre(s.Enlem), Hucre(s.Boylam), Hucre(s.AgizKotuM), Hucre(s.DerinlikM), s.SonGarnerexM, tur });
        }

        var tabaka = Sayfa(Logtabakalari);
        foreach (var s in p.Sondajlar)
        {
            foreach (var t in s.Tabakalar)
            {
                // The legend is written as its code, looked up from LejantId; an unknown id gives
                // an empty cell, and import maps the code back with KoddanBul.
                tabaka.Satir(new object?[] { s.Ad, Hucre(t.UstM), Hucre(t.AltM), t.KullaniciBirimAdi, Ek6Lejant.Bul(t.LejantId)?.Kod ?? "", t.Uscs, t.Tanim });
            }
        }

        var spt = Sayfa(Spt);
        foreach (var s in p.Sondajlar)
        {
            foreach (var k in s.Sptler)
            {
                // A refused record exports at least 1 cm, so that re-import keeps the flag,
                // because it treats any positive penetration as refusal. Records without refusal
                // leave the cell empty.
                spt.Satir(new object?[] { s.Ad, Hucre(k.DerinlikM), k.N0_15, k.N15_30, k.N30_45, k.Refu ? Math.Max(1, k.RefuPenetrasyonCm) : null });
            }
        }

        var kesit = Sayfa(Kesit);
        foreach (var hat in p.Vaziyet.KesitHatlari)
        {
            // These labels are the ones Uygula maps back: a "klasik" or "classic" prefix, an
            // "organ" prefix, and anything else as combined.
            var bicim = hat.Bicim switch
            {
                KesitBicimi.Klasik => OrtakDil.Sec("Klasik", "Classic"),
                KesitBicimi.Organik => OrtakDil.Sec("Organik", "Organic"),
                _ => OrtakDil.Sec("Birleşik", "Combined"),
            };
            kesit.Satir(new object?[] { hat.Ad, string.Join(", ", hat.Sondajlar), Hucre(hat.UzatmaBasM), Hucre(hat.UzatmaSonM), bicim });
        }

        var parsel = Sayfa(ParselKose);
        for (var i = 0; i < p.Vaziyet.ParselKoseleri.Count; i++)
        {
            var n = p.Vaziyet.ParselKoseleri[i];
            // An unnamed corner gets a positional name, e.g. the third parcel corner with an empty
            // name becomes "P3".
            parsel.Satir(new object?[] { n.Ad.Length > 0 ? n.Ad : "P" + (i + 1).ToString(), Hucre(n.Y), Hucre(n.X) });
        }

        var yapi = Sayfa(YapiKose);
        for (var i = 0; i < p.Vaziyet.YapiKoseleri.Count; i++)
        {
            var n = p.Vaziyet.YapiKoseleri[i];
            yapi.Satir(new object?[] { n.Ad.Length > 0 ? n.Ad : "Y" + (i + 1).ToString(), Hucre(n.Y), Hucre(n.X) });
        }

        return sayfalar;

        // Header text follows the session language. Tani accepts both languages, so a file
        // exported in one language can be imported in the other.
        XlsxSayfa Sayfa(SayfaSablonu sablon)
        {
            var sayfa = new XlsxSayfa { Ad = SayfaAdi(sablon) };
            sayfa.Satir(sablon.Sutunlar.Select(c => (object)(ingilizce ? c.En : c.Tr)).ToArray());
            sayfalar.Add(sayfa);
            return sayfa;
        }
    }

    /// <summary>
    /// Açıklama sayfası dışındaki her sayfanın noktalı virgülle ayrılmış CSV metni (UTF-8+BOM);
    /// anahtar, sayfa adının sade biçimi ve ".csv" uzantısıdır.
    /// </summary>
    public static Dictionary<string, string> Csvler(VeriRaporuProjesi p)
    {
        var sonuc = new Dictionary<string, string>();
        foreach (var sayfa in Uret(p).Skip(1))
        {
            var b = new StringBuilder("\uFEFF"); // Excel'de açılsın diye UTF-8+BOM
            foreach (var satir in sayfa.Satirlar)
            {
                // Doubles are written with up to 16 decimals in the session culture, so a Turkish
                // session writes a comma decimal separator, which the semicolon delimiter keeps
                // apart from field boundaries.
                b.Append(string.Join(";", satir.Select(h => h switch
                {
                    null => "",
                    double d => d.ToString("0.################", OrtakDil.IngilizceMi ? Yeri : CultureInfo.GetCultureInfo("tr-TR")),
                    int i => i.ToString(Yeri),
                    _ => Kac(h.ToString() ?? ""),
                }))).Append('\n');
            }
            // Key example: the English borehole sheet "Boreholes" becomes "boreholes.csv".
            sonuc[Sade(sayfa.Ad) + ".csv"] = b.ToString();
        }
        return sonuc;
    }

    /// <summary>
    /// Quotes a field only when it holds the delimiter, a quote or a line break, and doubles any
    /// inner quotes: a"b;c becomes "a""b;c".
    /// </summary>
    private static string Kac(string g) => g.IndexOfAny([';', '"', '\n', '\r']) < 0
        ? g
        : "\"" + g.Replace("\"", "\"\"") + "\"";

    /// <summary>
    /// Doldurulmuş sayfaları tanıyıp projeye aktarır: sondajlar eklenir ya da güncellenir, tabaka, SPT,
    /// kesit hattı ve köşe listeleri okunan sayfalardaki verilerle değiştirilir. Okunamayan satırlar
    /// hata, şüpheli durumlar uyarı olarak sonuca yazılır.
    /// </summary>
    public static IceAktarimSonucu Uygula(VeriRaporuProjesi p, IReadOnlyDictionary<string, List<string[]>> sayfalar)
    {
        var sonuc = new IceAktarimSonucu();

        // ---- 1) Sayfaları tanı

        var gruplar = new Dictionary<SayfaSablonu, (string Ad, List<string[]> Satirlar, Dictionary<string, int> Esleme, int VeriBasi)>();
        // Each sheet is matched on its own. The first sheet in dictionary order that matches a
        // template owns it, and later sheets matching the same template are skipped with a
        // warning.
        foreach (var (ad, s) in sayfalar)
        {
            var (sablon, esleme, veriBasi) = Tani(ad, s);
            if (sablon is null)
            {
                // Unmatched sheets whose simplified name starts with the info sheet's name are
                // dropped quietly, since Uret always writes such a sheet.
                if (!Sade(ad).StartsWith("bilgi") && !Sade(ad).StartsWith("info"))
                    sonuc.Uyarilar.Add(OrtakDil.K("Tanınamayan sayfa atlandı: {0}", ad));
                continue;
            }
            if (gruplar.ContainsKey(sablon)) { sonuc.Uyarilar.Add(OrtakDil.K("Yinelenen sayfa atlandı: {0}", ad)); continue; }
            gruplar[sablon] = (ad, s, esleme, veriBasi);
        }
        // Nothing in the project is changed when no sheet is recognised.
        if (gruplar.Count == 0) { sonuc.Hatalar.Add(OrtakDil.Metin("Tanınan veri sayfası bulunamadı.")); return sonuc; }

        // Yields each non-blank data row below the detected header row, together with a 1-based
        // row number for messages and a lookup. The lookup returns the trimmed cell for a key, or
        // "" when the key was not mapped or the row is shorter than the column index. A template
        // with no recognised sheet yields nothing, so its section below does nothing.
        IEnumerable<(int Satir, Func<string, string> Deger)> On(SayfaSablonu sablon)
        {
            if (!gruplar.TryGetValue(sablon, out var g)) yield break;
            for (var i = g.VeriBasi + 1; i < g.Satirlar.Count; i++)
            {
                var satir = g.Satirlar[i];
                if (satir.All(h => string.IsNullOrWhiteSpace(h))) continue;
                yield return (i + 1, a => !g.Esleme.TryGetValue(a, out var j) || j >= satir.Length ? "" : (satir[j] ?? "").Trim());
            }
        }

        string H(SayfaSablonu sablon, int s) => OrtakDil.K("Sayfa “{0}”, satır {1}", gruplar[sablon].Ad, s);

        // A blank cell returns null without a message, so optional columns may be left empty; only
        // unparsable text is recorded as an error, naming the column a.
        double? Sayi(SayfaSablonu sablon, int s, string h, string a)
        {
            if (h.Length == 0) return null;
            var v = VaziyetHesabi.Sayi(h);
            if (v != null) return v;
            sonuc.Hatalar.Add(OrtakDil.K("{0}: “{1}” sayı değil ({2}).", H(sablon, s), h, a));
            return null;
        }

        // Stored names are trimmed and compared case-insensitively with the already-trimmed cell,
        // so " BH-1" in the project matches "bh-1" in a sheet.
        Sondaj? SondajBul(string ad) => p.Sondajlar.FirstOrDefault(s => string.Equals(s.Ad.Trim(), ad, StringComparison.OrdinalIgnoreCase));

        // ---- 2) Sondajlar

        foreach (var (s, dg) in On(Sondajlar))
        {
            // Boreholes are processed first so that the layer, SPT and section steps can find the
            // rows added here by name.
            var h = dg("ad");
            if (h.Length == 0) { sonuc.Hatalar.Add(OrtakDil.K("{0} boş olduğundan aktarılmadı.", H(Sondajlar, s))); continue; }
            var son = SondajBul(h);
            // A name not yet in the project adds a new borehole. An existing one is updated field
            // by field, and blank cells leave its current values untouched.
            if (son == null) { son = new Sondaj { Ad = h }; p.Sondajlar.Add(son); sonuc.SondajEklenen++; }
            else sonuc.SondajGuncellenen++;

            // Coordinates are kept as the cell text, unlike elevation and depth, which must parse
            // as numbers.
            var y = dg("y"); if (y.Length > 0) son.Y = y;
            var x = dg("x"); if (x.Length > 0) son.X = x;
            var enlem = dg("enlem"); if (enlem.Length > 0) son.Enlem = enlem;
            var boylam = dg("boylam"); if (boylam.Length > 0) son.Boylam = boylam;
            if (Sayi(Sondajlar, s, dg("agizkoti"), OrtakDil.Metin("ağız koti")) is { } ag) son.AgizKotuM = ag;
            if (Sayi(Sondajlar, s, dg("derinlik"), OrtakDil.Metin("derinlik")) is { } d) son.DerinlikM = d;
            // Groundwater is touched only when the value differs from the current SonGarnerexM by more
            // than 1e-6, or none was set. Re-importing an unchanged sheet therefore keeps existing
            // measurements. A different value replaces all of them with a single one.
            if (Sayi(Sondajlar, s, dg("sonyas"), "YASS") is { } y2
                && (son.SonGarnerexM is not double eski || Math.Abs(eski - y2) > 1e-6))
            {
                if (son.GarnerexOlcumleri.Count > 0)
                    sonuc.Uyarilar.Add(OrtakDil.K("Son Yaş (m) eski ölçümler yerine kabul edildi: {0}, {1} m", h, y2.ToString("0.##", Yeri)));
                son.GarnerexOlcumleri = [new GarnerexOlcumu { DerinlikM = y2, Aciklama = OrtakDil.Metin("Son Yaş (m) sütunundan alındı") }];
            }

            // Simplified type text: "Zemin + Kaya" gives "zeminkaya", which holds both words and
            // becomes ZeminVeKaya. A "kaya" or "rock" prefix gives Kaya, and any other non-empty
            // text gives Zemin.
            var tur = Sade(dg("tur"));
            if (tur.Length > 0)
                son.Tur = tur.Contains("zemin") && tur.Contains("kaya") || tur.Contains("soil") && tur.Contains("rock") ? SondajTuru.ZeminVeKaya
                    : tur.StartsWith("kaya") || tur.StartsWith("rock") ? SondajTuru.Kaya
                    : SondajTuru.Zemin;
        }

        // ---- 3) Logtabakaları

        var tabaka = new Dictionary<Sondaj, List<LogTabakasi>>();
        foreach (var (s, dg) in On(Logtabakalari))
        {
            var h = dg("ad");
            // A layer row whose borehole is neither in the project nor added by the borehole sheet
            // is rejected with an error.
            var son = h.Length == 0 ? null : SondajBul(h);
            if (son == null) { sonuc.Hatalar.Add(OrtakDil.K("{0}: sondaj “{1}” bulunamadı; atlandı.", H(Logtabakalari, s), h)); continue; }
            var ust = Sayi(Logtabakalari, s, dg("ust"), OrtakDil.Metin("üst")); var alt = Sayi(Logtabakalari, s, dg("alt"), OrtakDil.Metin("alt"));
            if (ust == null || alt == null) { sonuc.Hatalar.Add(OrtakDil.K("{0}: üst/alt değeri okunamadı; atlandı.", H(Logtabakalari, s))); continue; }
            // Zero-thickness and inverted layers are rejected, e.g. top 3 with bottom 3, or top 3
            // with bottom 2.
            if (alt.Value <= ust.Value) { sonuc.Hatalar.Add(OrtakDil.K("{0}: alt ({1}) üstten ({2}) küçük veya eşit; atlandı.", H(Logtabakalari, s), alt.Value.ToString("0.##", Yeri), ust.Value.ToString("0.##", Yeri))); continue; }

            // TanimElle is set only when the description cell has text.
            var t = new LogTabakasi
            {
                UstM = ust.Value, AltM = alt.Value,
                KullaniciBirimAdi = dg("birimadi"), Uscs = dg("uscs"), Tanim = dg("tanim"), TanimElle = dg("tanim").Length > 0,
            };
            var lejantKod = dg("lejant");
            if (lejantKod.Length > 0)
            {
                // An unknown legend code keeps the layer, leaves its legend empty and only adds a
                // warning.
                var lejant = Ek6Lejant.KoddanBul(lejantKod);
                if (lejant != null) t.LejantId = lejant.Id;
                else sonuc.Uyarilar.Add(OrtakDil.K("{0}: lejant kodu “{1}” tanınmadı; boş geçildi.", H(Logtabakalari, s), lejantKod));
            }
            // Rows are gathered per borehole before anything is written. A borehole's layers are
            // therefore replaced as a whole only if it has at least one valid row in the sheet,
            // and boreholes absent from the sheet keep their layers.
            if (!tabaka.TryGetValue(son, out var l)) tabaka[son] = l = [];
            l.Add(t);
        }
        foreach (var (son, l) in tabaka)
        {
            // Sorting by top lets each neighbouring pair be checked once, with a 1e-6 m tolerance.
            // Layers 0–2 and 2.5–4 warn about an empty 2–2.5 m gap, while 0–2 and 1.5–4 warn about
            // an overlap at 1.5 m.
            l.Sort((a, b) => a.UstM.CompareTo(b.UstM));
            for (var i = 0; i + 1 < l.Count; i++)
                if (l[i + 1].UstM > l[i].AltM + 1e-6) sonuc.Uyarilar.Add(OrtakDil.K("Sondaj “{0}”: {1}–{2} m aralığı boş (tabaka olmadan kalıyor).", son.Ad, l[i].AltM.ToString("0.##", Yeri), l[i + 1].UstM.ToString("0.##", Yeri)));
                else if (l[i + 1].UstM < l[i].AltM - 1e-6) sonuc.Uyarilar.Add(OrtakDil.K("Sondaj “{0}”: {1} m’de tabakalar birbirine giriyor; biri sessizce kırpılacak.", son.Ad, l[i + 1].UstM.ToString("0.##", Yeri)));
            // Each list here holds at least one layer, because it is created only when a row is
            // added, so l[0] and l[^1] exist.
            if (l[0].UstM > 1e-6) sonuc.Uyarilar.Add(OrtakDil.K("Sondaj “{0}”: ilk tabaka {1} m’den başlıyor (baş kısmı kesit/çatı çiziminde boş görünür).", son.Ad, l[0].UstM.ToString("0.##", Yeri)));
            son.Tabakalar = l;
            // Depth is filled only when it is zero or less, taking the bottom of the last layer
            // after sorting by top.
            if (son.DerinlikM <= 0) son.DerinlikM = l[^1].AltM;
            sonuc.Tabaka += l.Count;
        }

        // ---- 4) SPT

        var sptListesi = new Dictionary<Sondaj, List<SptKaydi>>();
        foreach (var (s, dg) in On(Spt))
        {
            var h = dg("ad");
            var son = h.Length == 0 ? null : SondajBul(h);
            if (son == null) { sonuc.Hatalar.Add(OrtakDil.K("{0}: sondaj “{1}” bulunamadı; atlandı.", H(Spt, s), h)); continue; }
            // A blank depth skips the row without a message; a non-numeric depth is reported by
            // Sayi.
            if (Sayi(Spt, s, dg("sptderinlik"), OrtakDil.Metin("derinlik")) is not { } dvd) continue;
            // Refusal penetration is rounded to whole centimetres, and zero, negative or blank
            // values mean no refusal. For example, 7.6 gives Refu true with 8 cm.
            var r = Sayi(Spt, s, dg("refu"), OrtakDil.Metin("refü")) is { } rv && rv > 0 ? (int)Math.Round(rv) : 0;
            var k = new SptKaydi
            {
                DerinlikM = dvd,
                N0_15 = SayiTam("n015"), N15_30 = SayiTam("n1530"), N30_45 = SayiTam("n3045"),
                Refu = r > 0, RefuPenetrasyonCm = r,
            };
            if (!sptListesi.TryGetValue(son, out var l)) sptListesi[son] = l = [];
            l.Add(k);

            // Blow counts are rounded, and a blank count becomes 0.
            int SayiTam(string a) => Sayi(Spt, s, dg(a), a) is { } v ? (int)Math.Round(v) : 0;
        }
        foreach (var (son, l) in sptListesi)
        {
            // Each borehole with rows in the sheet gets its SPT list replaced, ordered by depth;
            // other boreholes keep their lists.
            son.Sptler = l.OrderBy(a => a.DerinlikM).ToList();
            sonuc.Spt += l.Count;
        }

        // ---- 5) Kesit hatları

        foreach (var (s, dg) in On(Kesit))
        {
            var ad = dg("ad");
            // Names may be separated by commas, semicolons, arrows or bars, e.g. "A → B; C" gives
            // three names.
            var sira = dg("siralisondajlar").Split([',', ';', '→', '|'], StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            if (ad.Length == 0 || sira.Count < 2) { sonuc.Hatalar.Add(OrtakDil.K("{0}: kesit adı ya da en az iki sondaj belirtilmemiş; atlandı.", H(Kesit, s))); continue; }
            // Unknown boreholes only add a warning, so a line is still stored before all of its
            // boreholes exist.
            foreach (var tanimsiz in sira.Where(a => SondajBul(a) == null)) sonuc.Uyarilar.Add(OrtakDil.K("{0}: “{1}” adlı sondaj proje planında yok.", H(Kesit, s), tanimsiz));
            // Lines are matched by trimmed, case-insensitive name. Rows with new names add lines,
            // and existing lines missing from the sheet are kept.
            var hat = p.Vaziyet.KesitHatlari.FirstOrDefault(k => string.Equals(k.Ad.Trim(), ad, StringComparison.OrdinalIgnoreCase));
            if (hat == null) { hat = new KesitHatti { Ad = ad }; p.Vaziyet.KesitHatlari.Add(hat); }
            // Ciftler is cleared only when the borehole order actually changes, ignoring case.
            if (!hat.Sondajlar.SequenceEqual(sira, StringComparer.OrdinalIgnoreCase)) { hat.Sondajlar = sira; hat.Ciftler.Clear(); }
            // Extensions are clamped to 0–500 m, e.g. 650 is stored as 500 and -5 as 0.
            if (Sayi(Kesit, s, dg("uzatmabasm"), OrtakDil.Metin("uzatma")) is { } ub) hat.UzatmaBasM = Math.Clamp(ub, 0, 500);
            if (Sayi(Kesit, s, dg("uzatmasonm"), OrtakDil.Metin("uzatma")) is { } us) hat.UzatmaSonM = Math.Clamp(us, 0, 500);
            var bicim = Sade(dg("birbicim"));
            if (bicim.Length > 0) hat.Bicim = bicim.StartsWith("klasik") || bicim.StartsWith("classic") ? KesitBicimi.Klasik
                : bicim.StartsWith("organ") ? KesitBicimi.Organik : KesitBicimi.Birlesmis;
            sonuc.Kesit++;
        }

        // ---- 6-7) Vaziyet planı (köşe koordinat listeleri)

        List<PlanNoktasi>? Kose(SayfaSablonu sablon)
        {
            // Returns null when no point was read, so a missing or empty corner sheet leaves the
            // project's corners unchanged; otherwise the whole list is replaced.
            var l = new List<PlanNoktasi>();
            foreach (var (s, dg) in On(sablon))
            {
                // A row needs both coordinates. If either is blank or unparsable, the row is
                // skipped with an error.
                var y = Sayi(sablon, s, dg("y"), "Y"); var x = Sayi(sablon, s, dg("x"), "X");
                if (y != null && x != null) l.Add(new PlanNoktasi { Ad = dg("ad"), Y = y.Value, X = x.Value });
                else sonuc.Hatalar.Add(OrtakDil.K("{0}: köşede yalnız Y ya da yalnız X var; nokta atlandı.", H(sablon, s)));
            }
            return l.Count == 0 ? null : l;
        }
        // A list with fewer than three points still replaces the stored one, with a warning only.
        if (Kose(ParselKose) is { } parsel) { if (parsel.Count < 3) sonuc.Uyarilar.Add(OrtakDil.Metin("Parsel köşeleri 3’ten az; parsel çizilemez.")); p.Vaziyet.ParselKoseleri = parsel; sonuc.ParselKose = parsel.Count; }
        if (Kose(YapiKose) is { } yapi) { if (yapi.Count < 3) sonuc.Uyarilar.Add(OrtakDil.Metin("Yapı köşeleri 3’ten az; yapı çizilemez.")); p.Vaziyet.YapiKoseleri = yapi; sonuc.YapiKose = yapi.Count; }
        return sonuc;
    }

    /// <summary>
    /// Sayfanın ilk beş satırında başlık satırını arar ve en yüksek puanlı şablonu seçer: tanınan her sütun
    /// 10, dosya/sayfa adının şablonla uyuşması 100 puan; köşe şablonları ad uyuşmadan seçilmez.
    /// </summary>
    private static (SayfaSablonu? Sablon, Dictionary<string, int> Esleme, int VeriBasi) Tani(string ad, List<string[]> s)
    {
        // The sheet name, with any extension removed, is what the DosyaAdlari fragments are
        // matched against.
        var dosya = Sade(Path.GetFileNameWithoutExtension(ad));
        (SayfaSablonu? Sablon, Dictionary<string, int> Esleme, int VeriBasi, int Skor) en = (null, new Dictionary<string, int>(), 0, 0);
        // Only the first five rows are tried as header rows, and data reading starts after the
        // winning row.
        for (var i = 0; i < Math.Min(5, s.Count); i++)
        {
            var h = s[i].Select(Sade).ToArray();
            foreach (var sablon in Sablonlar)
            {
                var e = new Dictionary<string, int>();
                foreach (var (anahtar, tr, en1, adlar) in sablon.Sutunlar)
                {
                    // A header cell is recognised by any alias or by the simplified Turkish or
                    // English header.
                    var taninan = adlar.Append(Sade(tr)).Append(Sade(en1)).ToHashSet();
                    for (var j = 0; j < h.Length; j++)
                    {
                        // A cell already claimed by an earlier key of the same template cannot be
                        // claimed again, and each key takes the leftmost matching cell.
                        if (!e.ContainsValue(j) && taninan.Contains(h[j])) { e[anahtar] = j; break; }
                    }
                }
                if (!sablon.Gerekli.All(e.ContainsKey)) continue;
                var dosyaUyumlu = sablon.DosyaAdlari.Any(a => dosya.Contains(Sade(a)));
                // Score example: a sheet named "Strata" whose header holds name, top and bottom
                // matches three log columns (30) plus the fragment "strata" (100), giving 130.
                // Corner templates lose 1000 without a name match, so their score stays negative.
                // Because the best score starts at 0, a template scoring 0 or less is never
                // chosen, and Sablon stays null.
                var skor = e.Count * 10 + (dosyaUyumlu ? 100 : 0) - (sablon == ParselKose || sablon == YapiKose ? (dosyaUyumlu ? 0 : 1000) : 0);
                if (skor > en.Skor) en = (sablon, e, i, skor);
            }
        }
        return (en.Sablon, en.Esleme, en.VeriBasi);
    }

    /// <summary>
    /// Boxes the number as it is, so it is written as a numeric cell.
    /// </summary>
    internal static object Hucre(double g) => g;

    /// <summary>Sayıya çevrilebilen metni sayı, boş metni boş hücre olarak yazar; kalanı metin kalır.</summary>
    internal static object? Hucre(string g)
    {
        // Text that VaziyetHesabi.Sayi parses becomes a number. Otherwise empty text becomes a
        // blank cell and any other text stays as text.
        if (VaziyetHesabi.Sayi(g) is { } h) return h;
        return g.Length <= 0 ? null : g;
    }
}
