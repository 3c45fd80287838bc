/*
 * Builds one list of located site objects from a project and serialises it as either a GeoJSON
 * FeatureCollection string or a KML document string. Nesneler gathers boreholes, pits, geophysics
 * lines, the parcel and building outlines and section traces, each kept in project plan metres
 * with its attribute pairs. GeoJson and Kml both pass through OnKapi, which builds that list,
 * reads the zone and refuses to produce output when the list is empty or the zone is 0. Each
 * writer converts every plan point to degrees through Geri only as it writes, and hand-escapes
 * text for its own format.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Disari;

/// <summary>
/// Projenin konum katmanını (sondaj / çukur / jeofizik / proje alanı ve
/// kesit güzergâhı) jeoloji ekibinin okuyacağı standart biçimlere — GeoJSON
/// ve KML — döker.
///
/// Koordinat dili: plan koordinatları proje TM3 Doğu/Kuzey metresidir;
/// dışarı yazılan standart biçimlerse (RFC 7946, OGC KML) boylam ve enlem
/// ister ve bunlar derecedir, TM3 metresi değil. Tek kaynak
/// (<see cref="Nesneler"/>) projenin kendi birimindedir, her hedef biçim
/// yazarken dereceye çevirir.
///
/// Dilim 0 ise TM3 çevrimi yapılamaz; biçim vermeden önce bunu söyleriz —
/// geometrisi olmayan çıktı olgu değil, kurgu olduğu için sessizce üretilmez.
/// </summary>
public static class KonumDisari
{
    // Koordinat sayısal dökümü hangi kültürde olursa olsun '.' olmalı.
    private static readonly CultureInfo Kultur = CultureInfo.InvariantCulture;

    /// <summary>
    /// Dışarı patlatılabilecek tüm nesnelerin tek kaynağı: konumu hesaptan
    /// çıkan her kayıt (sondaj, çukur, jeofizik serim, parsel, yapı, kesit
    /// hattı), plan koordinatlarıyla.
    /// </summary>
    public static List<KonumNesnesi> Nesneler(VeriRaporuProjesi p)
    {
        // Objects are appended in a fixed order (boreholes, pits, geophysics, parcel, building,
        // sections), and the KML writer's folder order follows from it.
        var n = new List<KonumNesnesi>();

        foreach (var s in p.Sondajlar)
        {
            PlanKonumu? k = VaziyetHesabi.Konum(p, s);
            // A borehole whose plan position cannot be computed is left out entirely rather than
            // written without geometry.
            if (k is not { } q)
            {
                continue;
            }

            // Attribute values are stored as invariant-culture text through Sayi, so both writers
            // copy them as strings without reformatting.
            var nitelik = new List<(string Ad, string Deger)>
            {
                (KonumDil.AlanTur, KonumDil.SondajTur),
                (KonumDil.AlanAgiz, Sayi(s.AgizKotuM)),
                (KonumDil.AlanDerinlik, Sayi(s.DerinlikM)),
                (KonumDil.AlanKot, Sayi(s.AgizKotuM)),
                (KonumDil.AlanDogu, Sayi(q.Y)),
            };
            // SonGarnerexM is written only when it has a value, so readers must not expect it on every
            // borehole.
            if (s.SonGarnerexM is { } son)
            {
                nitelik.Add((KonumDil.AlanSonGarnerex, Sayi(son)));
            }

            // Points are stored as (Y, X), the same order the writers later hand to Geri.
            n.Add(new KonumNesnesi(KonumDil.SondajTur, s.Ad, KonumDil.Nokta,
                new[] { (q.Y, q.X) }, nitelik));
        }

        foreach (var c in p.Cukurlar)
        {
            PlanKonumu? k = VaziyetHesabi.Konum(p, c);
            if (k is not { } q)
            {
                continue;
            }
            n.Add(new KonumNesnesi(KonumDil.CukurTur, c.Ad, KonumDil.Nokta,
                new[] { (q.Y, q.X) },
                new[]
                {
                    (KonumDil.AlanTur, KonumDil.CukurTurTek),
                    (KonumDil.AlanAgiz, Sayi(c.AgizKotuM)),
                    (KonumDil.AlanDerinlik, Sayi(c.DerinlikM)),
                }));
        }

        foreach (var j in p.Jeofizik)
        {
            (PlanKonumu A, PlanKonumu B)? serim = VaziyetHesabi.SerimKonumu(p, j);
            // A line whose two end positions cannot be resolved is skipped, as with the point
            // objects above.
            if (serim is not { } ses)
            {
                continue;
            }
            n.Add(new KonumNesnesi(KonumDil.SerimTur, j.Ad, KonumDil.Cizgi,
                new[]
                {
                    (ses.A.Y, ses.A.X),
                    (ses.B.Y, ses.B.X),
                },
                new[]
                {
                    (KonumDil.AlanTur, KonumDil.SerimTurTek),
                    (KonumDil.AlanYontem, j.Yontem),
                    (KonumDil.AlanUzunluk, Sayi(j.SerimBoyuM)),
                }));
        }

        List<(double Y, double X)> parsel = VaziyetHesabi.Noktalar(p.Vaziyet.ParselKoseleri);
        // Fewer than three corners cannot enclose an area, so no parcel polygon is added; the same
        // rule applies to the building outline below.
        if (parsel.Count >= 3)
        {
            n.Add(new KonumNesnesi(KonumDil.AlanTurParsel,
                OrtakDil.K("{0}/{1}", p.Kunye.Ada, p.Kunye.Parsel),
                KonumDil.Cokgen,
                parsel,
                new[] { (KonumDil.AlanTur, KonumDil.AlanTurParsel), (KonumDil.AlanAlan, Sayi(VaziyetHesabi.Alan(parsel))) }));
        }
        List<(double Y, double X)> yapi = VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri);
        if (yapi.Count >= 3)
        {
            n.Add(new KonumNesnesi(KonumDil.AlanTurYapi,
                OrtakDil.Sec("Proje Alanı", "Project Area"),
                KonumDil.Cokgen,
                yapi,
                new[] { (KonumDil.AlanTur, KonumDil.AlanTurYapiTek), (KonumDil.AlanAlan, Sayi(VaziyetHesabi.Alan(yapi))) }));
        }

        foreach (KesitHatti h in p.Vaziyet.KesitHatlari)
        {
            KesitModeli k = KesitBaglama.Kur(p, h);
            // A section trace needs at least two plan points to form a line; shorter traces are
            // dropped.
            if (k.HatPlani.Count < 2)
            {
                continue;
            }
            n.Add(new KonumNesnesi(KonumDil.KesitTur, h.Ad, KonumDil.Cizgi,
                k.HatPlani.Select(q => (q.Item1, q.Item2)).ToList(),
                new[]
                {
                    (KonumDil.AlanTur, KonumDil.KesitTurTek),
                    (KonumDil.AlanSondajlar, string.Join(KonumDil.Ayrac, h.Sondajlar)),
                    (KonumDil.AlanHatUzunlugu, Sayi(k.Uzunluk)),
                }));
        }

        return n;
    }

    /// <summary>
    /// Dışarı patlatmadan önceki ortak ön kapı — buradaki kurallar GeoJSON ile
    /// KML'de ayrı ayrı kopyalanmasın diye aynı yerde: nesne yoksa ya da dilim
    /// 0 ise TM3 çevrimi istenemez, sessizce geometrisiz bir çıktı üretilmez.
    /// </summary>
    private static DisariSonucu? OnKapi(VeriRaporuProjesi p, out List<KonumNesnesi> n, out int dilim)
    {
        // The object list is built once here and handed back through the out parameter, so the
        // writers never call Nesneler again.
        n = Nesneler(p);
        dilim = VaziyetHesabi.Dilim(p);
        // Emptiness is checked before the zone, so a project with no located objects reports that,
        // even when its zone is also 0.
        if (n.Count == 0)
        {
            return new DisariSonucu(null, new[] { OrtakDil.Metin("Dışarı patlatılacak konum nesnesi yok.") });
        }
        if (dilim == 0)
        {
            return new DisariSonucu(null, new[]
            {
                OrtakDil.Metin("Dilim 12°.. 0.N (TM3) başlığı boş ya da geçersiz: koordinat dopdoğu/kuzey metresi " +
                               "olarak tutuluyor (düz sınama zemini), TM3 →L çevrimi güvenle istenemez — " +
                               "dışarı patlatma üretilmedi."),
            });
        }
        // Null means both checks passed and the caller may write output.
        return null;
    }

    /// <summary>
    /// Writes every object as one GeoJSON Feature, with its name and attributes as string
    /// properties and its coordinates converted to degrees.
    /// </summary>
    public static DisariSonucu GeoJson(VeriRaporuProjesi p)
    {
        // A non-null result already carries null content and the reason, and it is returned
        // unchanged.
        DisariSonucu? hata = OnKapi(p, out List<KonumNesnesi> n, out int dilim);
        if (hata is { })
        {
            return hata;
        }

        var c = new StringBuilder();
        // An empty project name falls back to a fixed label, so the collection name is never an
        // empty string.
        c.Append("{\"type\":\"FeatureCollection\",")
            .Append("\"name\":").Append(Dizge(p.Kunye.ProjeAdi.Length > 0 ? p.Kunye.ProjeAdi : "VeriRaporu konum katmanı")).Append(',')
            .Append("\"features\":[");
        for (int i = 0; i < n.Count; i++)
        {
            KonumNesnesi k = n[i];
            // Point geometry uses only the first stored point; polygons repeat the first point at
            // the end because a GeoJSON linear ring must be closed, e.g. three corners become four
            // positions.
            string geometri = k.Geometri switch
            {
                KonumDil.Nokta => Jsn(Geri(k.Noktalar[0], dilim)),
                KonumDil.Cizgi => "[" + string.Join(",", k.Noktalar.Select(q => Jsn(Geri(q, dilim)))) + "]",
                _ => "[[" + string.Join(",", k.Noktalar.Append(k.Noktalar[0]).Select(q => Jsn(Geri(q, dilim)))) + "]]",
            };

            c.Append('{')
                .Append("\"type\":\"Feature\",")
                .Append("\"properties\":{")
                .Append("\"ad\":").Append(Dizge(k.Ad));
            // Every attribute becomes a string property, numeric ones included, because Sayi has
            // already turned them into text.
            foreach ((string ad, string deger) in k.Nitelikler)
            {
                c.Append(',').Append(Dizge(ad)).Append(':').Append(Dizge(deger));
            }
            c.Append('}')
                .Append(",\"geometry\":{")
                .Append("\"type\":\"").Append(k.Geometri).Append("\",")
                .Append("\"coordinates\":").Append(geometri)
                .Append("}}");
            // A comma goes after every feature except the last, which keeps the array valid JSON.
            c.Append(i + 1 < n.Count ? "," : "");
        }
        c.Append("]}");
        // Successful output also carries a message giving the object count and the zone used.
        return new DisariSonucu(c.ToString(), new[] { OrtakDil.K("{0} nesne, {1}ª dilimi.", n.Count, dilim) });
    }

    /// <summary>
    /// Writes a KML document with one Folder per object type and one Placemark per object, carrying
    /// its attributes as ExtendedData and its geometry in degrees.
    /// </summary>
    public static DisariSonucu Kml(VeriRaporuProjesi p)
    {
        DisariSonucu? hata = OnKapi(p, out List<KonumNesnesi> n, out int dilim);
        if (hata is { })
        {
            return hata;
        }

        var c = new StringBuilder();
        c.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n")
            .Append("<kml xmlns=\"http://www.opengis.net/kml/2.2\">\n")
            .Append("<Document><name>").Append(Xml(p.Kunye.ProjeAdi.Length > 0 ? p.Kunye.ProjeAdi : "VeriRaporu konum katmanı")).Append("</name>\n");
        // These style ids are the targets of each Placemark's styleUrl, which is built from the
        // object's Tur value.
        c.Append("<Style id=\"sondaj\"><IconStyle><color>ff2f6fd0</color></IconStyle></Style>")
            .Append("<Style id=\"cukur\"><IconStyle><color>ff22a07a</color></IconStyle></Style>")
            .Append("<Style id=\"serim\"><LineStyle><color>ffb85a1a</color><width>2</width></LineStyle></Style>")
            .Append("<Style id=\"parsel\"><LineStyle><color>ff3060d0</color><width>2</width></LineStyle></Style>")
            .Append("<Style id=\"yapi\"><LineStyle><color>ffc04020</color><width>2</width></LineStyle></Style>")
            .Append("<Style id=\"kesit\"><LineStyle><color>ff606060</color><width>2</width></LineStyle></Style>\n");

        // GroupBy keeps the order in which each type first appears, so folders follow the order
        // Nesneler produced.
        foreach (IGrouping<string, KonumNesnesi> grup in n.GroupBy(k => k.Tur))
        {
            // The building outline type and any type not listed here share the default folder
            // name.
            string klasor = grup.Key switch
            {
                KonumDil.SondajTur => OrtakDil.Sec("Sondajlar", "Boreholes"),
                KonumDil.CukurTur => OrtakDil.Sec("Çukurlar", "Pits"),
                KonumDil.SerimTur => OrtakDil.Sec("Jeofizik serimler", "Geophysics lines"),
                KonumDil.AlanTurParsel => OrtakDil.Sec("Proje alanı — parsel", "Site — parcel"),
                KonumDil.KesitTur => OrtakDil.Sec("Kesit güzergâhları", "Section traces"),
                _ => OrtakDil.Sec("Proje Alanı", "Project Area"),
            };
            c.Append("<Folder><name>").Append(Xml(klasor)).Append("</name>\n");
            foreach (KonumNesnesi k in grup)
            {
                // Name and attribute text pass through Xml escaping; the Tur value inside styleUrl
                // is written as is.
                c.Append("<Placemark><name>").Append(Xml(k.Ad)).Append("</name>")
                    .Append("<styleUrl>#").Append(k.Tur).Append("</styleUrl>")
                    .Append("<ExtendedData>");
                foreach ((string ad, string deger) in k.Nitelikler)
                {
                    c.Append("<Data name=\"").Append(Xml(ad)).Append("\"><value>").Append(Xml(deger)).Append("</value></Data>");
                }
                c.Append("</ExtendedData>");
                switch (k.Geometri)
                {
                    case KonumDil.Nokta:
                        c.Append("<Point><coordinates>").Append(KmlKonum(k.Noktalar[0], dilim)).Append("</coordinates></Point>");
                        break;
                    case KonumDil.Cizgi:
                        // KML separates coordinate tuples with spaces, while the numbers inside
                        // one tuple are separated by commas.
                        c.Append("<LineString><coordinates>")
                            .Append(string.Join(" ", k.Noktalar.Select(q => KmlKonum(q, dilim))))
                            .Append("</coordinates></LineString>");
                        break;
                    default:
                        // As in GeoJSON, the ring is closed by repeating the first corner.
                        c.Append("<Polygon><outerBoundaryIs><LinearRing><coordinates>")
                            .Append(string.Join(" ", k.Noktalar.Append(k.Noktalar[0]).Select(q => KmlKonum(q, dilim))))
                            .Append("</coordinates></LinearRing></outerBoundaryIs></Polygon>");
                        break;
                }
                c.Append("</Placemark>\n");
            }
            c.Append("</Folder>\n");
        }
        c.Append("</Document></kml>\n");
        return new DisariSonucu(c.ToString(), new[] { OrtakDil.K("{0} nesne, {1}ª dilimi.", n.Count, dilim) });
    }

    /// <summary>
    /// SecurityElement.Escape replaces the XML special characters &lt;, &gt;, &amp;, quote and
    /// apostrophe with entities; null input becomes an empty string.
    /// </summary>
    private static string Xml(string? s) => System.Security.SecurityElement.Escape(s ?? "") ?? "";

    /// <summary>
    /// Proje TM3 metresini verilen dilimde coğrafi dereceye çevirir.
    /// </summary>
    private static (double Boylam, double Enlem) Geri((double Y, double X) q, int dilim)
    {
        (double b, double l) = Tm3.Geri(q.Y, q.X, dilim);
        // The pair from Tm3.Geri is swapped so that its second value comes first as Boylam,
        // matching the longitude-first order both output formats expect.
        return (l, b);
    }

    /// <summary>
    /// The round-trip "R" format with the invariant culture always uses '.' as the decimal point,
    /// e.g. 12.5 becomes "12.5" in any locale.
    /// </summary>
    internal static string Sayi(double s) => s.ToString("R", Kultur);

    /// <summary>
    /// Degrees keep at most eight decimals and drop trailing zeros, e.g. 30.5 stays "30.5" and
    /// 29.123456789 becomes "29.12345679".
    /// </summary>
    private static string Derece(double d) => d.ToString("0.########", Kultur);

    /// <summary>RFC 7946'nın pozisyon dizisi: sırası proje dilindeki
    /// (Doğu, Kuzey) değil (Boylam, Enlem).</summary>
    private static string Jsn((double Boylam, double Enlem) b) =>
        "[" + Derece(b.Boylam) + "," + Derece(b.Enlem) + "]";

    /// <summary>
    /// Converts one plan point to KML's longitude,latitude,altitude text.
    /// </summary>
    private static string KmlKonum((double Y, double X) q, int dilim)
    {
        (double boylam, double enlem) = Geri(q, dilim);
        // Altitude is always written as 0; elevations are carried only as attributes.
        return Derece(boylam) + "," + Derece(enlem) + ",0";
    }

    /// <summary>
    /// Writes a JSON string literal, quotes included; null becomes "".
    /// </summary>
    private static string Dizge(string? s)
    {
        var c = new StringBuilder("\"");
        string d = s ?? "";
        for (int i = 0; i < d.Length; i++)
        {
            char h = d[i];
            c.Append(h switch
            {
                '"' => "\\\"",
                '\\' => "\\\\",
                '\n' => "\\n",
                '\r' => "\\r",
                '\t' => "\\t",
                < ' ' => "\\u" + ((int)h).ToString("x4"),
                _ => h.ToString(),
            });
        }
        return c.Append('"').ToString();
    }
}

/// <summary>
/// Konum katmanının bir nesnesi — GeoJSON/KML'in ikisi de bu tek biçimden
/// kurulur.
/// </summary>
public sealed record KonumNesnesi(
    string Tur,
    string Ad,
    string Geometri,
    IReadOnlyList<(double Y, double X)> Noktalar,
    IReadOnlyList<(string Ad, string Deger)> Nitelikler);

/// <summary>
/// Icerik is null when OnKapi rejected the export; Uyarilar then holds the reason, and otherwise it
/// holds the summary message.
/// </summary>
public sealed record DisariSonucu(string? Icerik, IReadOnlyList<string> Uyarilar);
