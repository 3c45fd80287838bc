/*
 * Turns the text of a TKGM parcel query response into a TkgmParselVerisi. Dene cleans the body by
 * trimming it, dropping a BOM and cutting out JSON embedded in other text. It parses the result
 * with JsonDocument, and if the root is a JSON string holding JSON it parses that inner text
 * again. OzellikBul walks wrappers, feature collections and arrays to find an object carrying a
 * parcel number, and Duzlestir flattens it into a dictionary keyed by Normalle-normalized names.
 * Metin, AlanSayisi and AlanAyristir then pick fields by prioritized key lists. Geometry goes
 * through GeometriOku, and each ring must pass HalkaKabul before it is stored in Poligonlar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace BrireVio.Tkgm;

/// <summary>
/// TKGM (Tapu ve Kadastro Genel Müdürlüğü) parsel sorgu cevabının
/// ayrıştırılmış hâli. Bu tip yalnızca kendisine verilen cevap metnini okur.
///
/// Ayrıştırma, bilinen iki TKGM cevap biçimini de anlar:
///   1) TKGM / e-Devlet parsel özet nesnesi
///      (idariYapi, pafta, parselNo, yuzolcumu, nitelik, mevkii, ...)
///   2) Mekansal sorgu cevapları: GeoJSON ("properties") ve daha eski
///      ArcGIS tarzı ("attributes" + "geometry.rings")
///
/// Anahtar adları normalize edilerek (büyük/küçük harf, Türkçe karakter,
/// boşluk/tire/nokta) bilinen alanlarla eşleştirilir.
/// </summary>
public sealed class TkgmParselVerisi
{
    // ---- İdari bilgiler -------------------------------------------------
    public string Il { get; set; } = "";
    public string Ilce { get; set; } = "";
    public string Mahalle { get; set; } = "";
    public string Pafta { get; set; } = "";
    public string Ada { get; set; } = "";
    public string Parsel { get; set; } = "";

    /// <summary>Resmî (senet/vasıf) alan, m².</summary>
    public double? AlanM2 { get; set; }

    // ---- Özellikler -----------------------------------------------------
    public string Nitelik { get; set; } = "";
    public string Mevkii { get; set; } = "";
    public string ZeminId { get; set; } = "";
    public string Durum { get; set; } = "";

    // ---- Geometri -------------------------------------------------------
    /// <summary>Poligon halkaları. Her halka (boylam, enlem) çiftlerinden oluşur.</summary>
    public List<List<(double lon, double lat)>> Poligonlar { get; } = new();

    /// <summary>
    /// True as soon as at least one ring has passed HalkaKabul; rings rejected for projected
    /// coordinates or too few points never count.
    /// </summary>
    public bool GeometriVar => Poligonlar.Count > 0;

    // ---- Bilgi notları --------------------------------------------------
    public string KaynakUrl { get; set; } = "";
    /// <summary>
    /// Filled during geometry reading with failures, projected-coordinate rejections and coordinate
    /// swaps; when Dene fails after parsing, it hands back a fresh object, so these notes are
    /// dropped.
    /// </summary>
    public List<string> Notlar { get; } = new();

    public string Ozet
    {
        get
        {
            // With an Ada the summary reads as a block label, the Ada, a slash, then a parcel
            // label and the Parsel. Without an Ada only the parcel label and number appear. The
            // labels come from OrtakDil.Sec, given a Turkish and an English word.
            if (!string.IsNullOrEmpty(Ada))
                return QuadeLin.Ortak.OrtakDil.Sec("Ada", "Block") + " " + Ada + " / " + QuadeLin.Ortak.OrtakDil.Sec("Parsel", "Parcel") + " " + Parsel;
            return QuadeLin.Ortak.OrtakDil.Sec("Parsel", "Parcel") + " " + Parsel;
        }
    }

    // ----------------------------------------------------------------- ana

    static readonly string[] IlAnahtarlari = {
        "ilad", "il", "iladi", "iladı", "ilname", "province", "city", "sehir", "il_ad", "il_adi",
    };
    /// <summary>
    /// In each key list the order is a priority. Metin returns the value of the first listed key
    /// present in the flattened dictionary whose text is not blank, so for example "ilad" wins over
    /// "il" when both exist.
    /// </summary>
    static readonly string[] IlceAnahtarlari = {
        "ilcead", "ilce", "ilceadi", "ilceadı", "ilcename", "district", "county", "ilce_ad", "ilce_adi",
    };
    static readonly string[] MahalleAnahtarlari = {
        "mahallead", "mahalle", "mahalleadi", "mahalleadı", "mahallename", "neighborhood", "neighbourhood",
        "koy", "koyad", "koyadi", "mahalle_ad", "mahalle_adi",
    };
    static readonly string[] PaftaAnahtarlari = {
        "pafta", "paftano", "paftaadi", "sheet", "sheetno", "pafta_no",
    };
    static readonly string[] AdaAnahtarlari = {
        "adano", "ada", "block", "blockno", "ada_no",
    };
    /// <summary>
    /// Besides feeding Parsel, this list is what ParselGibi uses to decide whether a JSON object
    /// looks like parcel data at all.
    /// </summary>
    static readonly string[] ParselAnahtarlari = {
        "parselno", "parsel", "parcel", "parcelno", "parcelnumber", "parsel_no",
    };
    /// <summary>
    /// AlanSayisi and Metin walk this list in the same order and both skip blank values, so the
    /// numeric area and alanMetni always come from the same key.
    /// </summary>
    static readonly string[] AlanAnahtarlari = {
        "alan", "alanm2", "alan_m2", "area", "aream2", "yuzolcumu", "yuzolcum",
        "alanmetrekare", "parselalan", "resmialan", "resmi_alan",
    };
    static readonly string[] NitelikAnahtarlari = {
        "nitelik", "vasfi", "vasif", "cinsi", "cins", "quality", "landtype", "nitelik_ad",
    };
    static readonly string[] MevkiiAnahtarlari = {
        "mevkii", "mevki", "location", "locality", "mevkiadi",
    };
    static readonly string[] ZeminIdAnahtarlari = {
        "zeminid", "zemin_id", "zeminref", "zeminkimlik", "zeminno", "tasinmazid", "atzeminid",
    };
    static readonly string[] DurumAnahtarlari = {
        "durum", "status", "parseldurum",
    };

    /// <summary>
    /// JSON gövdesini ayrıştırmayı dener. Olmayan / geçersiz gövde için
    /// <c>false</c> döner; neden <paramref name="neden"/> içinde verilir.
    /// Asla istisna fırlatmaz.
    /// </summary>
    public static bool Dene(string? url, string? govde, out TkgmParselVerisi? veri, out string? neden)
    {
        // veri is created before any check, so every return path, failures included, hands back a
        // non-null object carrying KaynakUrl, with an empty string when url is null.
        veri = new TkgmParselVerisi { KaynakUrl = url ?? "" };
        neden = null;

        if (string.IsNullOrWhiteSpace(govde))
        {
            neden = "boş gövde";
            return false;
        }
        // The null-forgiving operator is fine here, because IsNullOrWhiteSpace has already
        // returned for null or blank input.
        string g = govde!.Trim();
        // Bayt sırası işareti (BOM).
        if (g.Length > 0 && g[0] == '\uFEFF') g = g.Substring(1);
        // Cevap JSON değil, içinde gömülüyse: ilk '{' ya da '[' … son '}'/']'.
        if (g.Length > 0 && g[0] != '{' && g[0] != '[' && g[0] != '"')
        {
            // For a wrapped reply such as a callback call around an object, the text from the
            // first '{' or '[' up to the last '}' or ']' is kept. A leading '"' is treated as
            // JSON, so a double-encoded reply reaches the string-root branch below.
            int ilkJ = g.IndexOfAny(new[] { '{', '[' });
            if (ilkJ < 0)
            {
                neden = "JSON değil";
                return false;
            }
            g = g.Substring(ilkJ);
            int sonJ = Math.Max(g.LastIndexOf('}'), g.LastIndexOf(']'));
            // If no closing bracket is found (sonJ is -1), the tail is left as it is, and the
            // parser below reports the error.
            if (sonJ > 0) g = g.Substring(0, sonJ + 1);
        }
        // Bodies over 20,000,000 characters are refused before parsing.
        if (g.Length > 20_000_000)
        {
            neden = "gövde çok büyük";
            return false;
        }

        JsonDocument doc;
        try
        {
            // Trailing commas and comments are tolerated. Nesting deeper than 64 makes Parse
            // throw, and that ends up as a "bozuk JSON" reason instead of an exception.
            doc = JsonDocument.Parse(g, new JsonDocumentOptions
            {
                AllowTrailingCommas = true,
                CommentHandling = JsonCommentHandling.Skip,
                MaxDepth = 64,
            });
        }
        catch (Exception ex)
        {
            neden = "bozuk JSON: " + ex.Message;
            return false;
        }

        // Every JsonElement, including those held in the flattened dictionary, is only valid while
        // doc is alive. All reading therefore happens inside this block, and veri keeps only
        // strings, numbers and coordinate tuples.
        using (doc)
        {
            try
            {
                JsonElement kok = doc.RootElement;

                // Cevap çift sarılı olabiliyor: "\"{...}\"" — içerideki metni aç.
                if (kok.ValueKind == JsonValueKind.String)
                {
                    string? ic = kok.GetString();
                    // The inner text goes through the whole of Dene again, including trimming and
                    // extraction. A reply encoded twice is therefore unwrapped one level per call.
                    return Dene(url, ic, out veri, out neden);
                }

                // Parsel özellik nesnesini geniş arama ile bul.
                if (!OzellikBul(kok, out JsonElement ozellik, out JsonElement? geometri))
                {
                    neden = "parsel özelliği bulunamadı";
                    return false;
                }

                var d = Duzlestir(ozellik);

                veri.Il       = Metin(d, IlAnahtarlari);
                veri.Ilce     = Metin(d, IlceAnahtarlari);
                veri.Mahalle  = Metin(d, MahalleAnahtarlari);
                veri.Pafta    = Metin(d, PaftaAnahtarlari);
                // Ada and Parsel are passed through SayiMetni, so a numeric "7331.0" is stored as
                // "7331".
                veri.Ada      = SayiMetni(Metin(d, AdaAnahtarlari));
                veri.Parsel   = SayiMetni(Metin(d, ParselAnahtarlari));
                veri.Nitelik  = Metin(d, NitelikAnahtarlari);
                veri.Mevkii   = Metin(d, MevkiiAnahtarlari);
                veri.ZeminId  = Metin(d, ZeminIdAnahtarlari);
                veri.Durum    = Metin(d, DurumAnahtarlari);

                string alanMetni = Metin(d, AlanAnahtarlari);
                // A JSON number wins. Otherwise the same key's text is parsed by AlanAyristir: for
                // example "1.234,56 m²" gives 1234.56, while a string holding "abc" gives null.
                veri.AlanM2 = AlanSayisi(d) ?? AlanAyristir(alanMetni);

                // Geometri. GeoJSON'da ayrı "geometry" üyesi var; yoksa
                // özellik nesnesinin içindeki geometri alanlarına bakılır.
                if (geometri.HasValue)
                    GeometriOku(geometri.Value, veri);
                else if (d.TryGetValue("geometry", out JsonElement g0))
                    GeometriOku(g0, veri);
                else if (d.TryGetValue("geom", out JsonElement g1))
                    GeometriOku(g1, veri);
                else if (d.TryGetValue("wkt", out JsonElement g2))
                    GeometriOku(g2, veri);

                // Hiçbir parsel alanı okunamadıysa bu büyük ihtimalle parsel
                // cevabı değildir (başka bir API'nin cevabı olabilir).
                if (string.IsNullOrEmpty(veri.Parsel) &&
                    !(veri.GeometriVar && veri.AlanM2.HasValue && !string.IsNullOrEmpty(veri.Ada)))
                {
                    neden = "parsel numarası yok (parsel cevabı değil)";
                    veri = new TkgmParselVerisi { KaynakUrl = url ?? "" };
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                neden = "ayrıştırma hatası: " + ex.Message;
                // Exceptions raised while reading, for example GetString on an unexpected kind,
                // are turned into a reason; Dene itself does not throw them.
                veri = new TkgmParselVerisi { KaynakUrl = url ?? "" };
                return false;
            }
        }
    }

    /// <summary>
    /// Kök düğümden parsel özellik nesnesini bulur. GeoJSON
    /// (<c>features[0].properties</c> + <c>geometry</c>), sarılı cevaplar
    /// (<c>data</c>, <c>result</c>, <c>results[0]</c>), düz TKGM cevabı
    /// (<c>properties</c>) ve ArcGIS (<c>features[0]</c> + <c>geometry</c>)
    /// biçimlerini dener.
    /// </summary>
    static bool OzellikBul(JsonElement kok, out JsonElement ozellik, out JsonElement? geometri, int derinlik = 0)
    {
        ozellik = default;
        geometri = null;
        // The recursion stops beyond depth 6, counting each array level, feature entry and wrapper
        // step.
        if (derinlik > 6) return false;

        switch (kok.ValueKind)
        {
            case JsonValueKind.Array:
                // Inside arrays and features, a candidate only counts when its own object has a
                // parcel number. A feature that only carries geometry is skipped there, although
                // it can be accepted when it is the root itself.
                foreach (var e in kok.EnumerateArray())
                    if (OzellikBul(e, out ozellik, out geometri, derinlik + 1)
                        && ParselGibi(ozellik))
                        return true;
                return false;

            case JsonValueKind.Object:
                // FeatureCollection
                if (AnahtarAl(kok, "features", out JsonElement fc) && fc.ValueKind == JsonValueKind.Array)
                {
                    foreach (var e in fc.EnumerateArray())
                        if (OzellikBul(e, out ozellik, out geometri, derinlik + 1)
                            && ParselGibi(ozellik))
                            return true;
                    // Once a "features" array exists, no other route is tried on this object, even
                    // when no feature matched.
                    return false;
                }

                // Bilinen sarıcılar
                foreach (string sar in new[] { "data", "result", "results", "parsel", "feature", "payload", "value" })
                {
                    if (AnahtarAl(kok, sar, out JsonElement s)
                        && (s.ValueKind == JsonValueKind.Object || s.ValueKind == JsonValueKind.Array)
                        && OzellikBul(s, out ozellik, out geometri, derinlik + 1)
                        && ParselGibi(ozellik))
                        return true;
                }

                // Nesnenin kendisi geometriyi taşıyabiliyor.
                JsonElement? geomYerinde = null;
                // An object or string "geometry" is preferred over "geom". Other value kinds, such
                // as an array, are ignored here.
                if (AnahtarAl(kok, "geometry", out JsonElement gm)
                    && (gm.ValueKind == JsonValueKind.Object || gm.ValueKind == JsonValueKind.String))
                    geomYerinde = gm;
                else if (AnahtarAl(kok, "geom", out JsonElement gmm)
                         && (gmm.ValueKind == JsonValueKind.Object || gmm.ValueKind == JsonValueKind.String))
                    geomYerinde = gmm;

                // GeoJSON Feature
                if (AnahtarAl(kok, "properties", out JsonElement pr) && pr.ValueKind == JsonValueKind.Object)
                {
                    ozellik = pr;
                    geometri = geomYerinde;
                    // A properties object without a parcel number is still accepted at this level
                    // when geometry sits beside it, which leaves the final decision to the check
                    // in Dene.
                    return ParselGibi(pr) || geomYerinde.HasValue;
                }

                // ArcGIS Feature
                if (AnahtarAl(kok, "attributes", out JsonElement at) && at.ValueKind == JsonValueKind.Object)
                {
                    ozellik = at;
                    geometri = geomYerinde;
                    return ParselGibi(at) || geomYerinde.HasValue;
                }

                // Düz özellik nesnesi
                if (ParselGibi(kok))
                {
                    ozellik = kok;
                    geometri = geomYerinde;
                    return true;
                }
                return false;

            default:
                return false;
        }
    }

    /// <summary>Bir nesne parsel özelliği sayılabilir mi (metin ya da sayı olarak parsel numarası).</summary>
    static bool ParselGibi(JsonElement e)
    {
        if (e.ValueKind != JsonValueKind.Object) return false;
        foreach (var p in e.EnumerateObject())
        {
            string ad = Normalle(p.Name);
            // Names are normalized first, so "Parsel No", "PARSEL-NO" and "parsel_no" all match.
            // The value must be a JSON string or number; an object or null is not enough.
            if (Array.IndexOf(ParselAnahtarlari, ad) >= 0
                && (p.Value.ValueKind == JsonValueKind.String
                    || p.Value.ValueKind == JsonValueKind.Number))
                return true;
        }
        return false;
    }

    /// <summary>Üyeyi büyük/küçük harf duyarsız olarak bulur.</summary>
    static bool AnahtarAl(JsonElement nesne, string anahtar, out JsonElement deger)
    {
        deger = default;
        if (nesne.ValueKind != JsonValueKind.Object) return false;
        foreach (var p in nesne.EnumerateObject())
        {
            // The first member whose name matches wins, so a duplicate name later in the object is
            // never seen.
            if (string.Equals(p.Name, anahtar, StringComparison.OrdinalIgnoreCase))
            {
                deger = p.Value;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parsel özellik nesnesini tek seviyeli sözlüğe çevirir
    /// (anahtarlar normalize edilmiş, üst-alt birleştirilmiş).
    /// </summary>
    static Dictionary<string, JsonElement> Duzlestir(JsonElement ozellik)
    {
        var d = new Dictionary<string, JsonElement>(StringComparer.Ordinal);
        foreach (var p in ozellik.EnumerateObject())
        {
            string ad = Normalle(p.Name);
            // The first value seen for a normalized name wins. The wrapper member itself stays in
            // the dictionary under its own name.
            if (!d.ContainsKey(ad)) d[ad] = p.Value;

            // Bir alt nesnenin (ör. "parsel": { "parselNo": ... }) alanlarını da al.
            if (p.Value.ValueKind == JsonValueKind.Object
                && (ad == "properties" || ad == "attributes" || ad == "parsel"
                    || ad == "idari" || ad == "idariyapi"))
            {
                foreach (var q in p.Value.EnumerateObject())
                {
                    string ad2 = Normalle(q.Name);
                    if (!d.ContainsKey(ad2)) d[ad2] = q.Value;
                }
            }
        }
        return d;
    }

    /// <summary>Anahtarı karşılaştırılabilir hâle getirir: küçük harf, boşluk/tire/nokta atılmış, TR-bağımsız.</summary>
    internal static string Normalle(string ad)
    {
        var sb = new StringBuilder(ad.Length);
        foreach (char c in ad)
        {
            // Turkish letters are mapped to ASCII before ToLowerInvariant, so the result does not
            // depend on the current culture; for example "Mahalle-Adı" becomes "mahalleadi".
            // Underscores are kept.
            char k = c switch
            {
                'İ' => 'i', 'I' => 'i', 'ı' => 'i', 'Ş' => 's', 'ş' => 's',
                'Ğ' => 'g', 'ğ' => 'g', 'Ü' => 'u', 'ü' => 'u', 'Ö' => 'o', 'ö' => 'o',
                'Ç' => 'c', 'ç' => 'c',
                _ => char.ToLowerInvariant(c),
            };
            if (k == ' ' || k == '-' || k == '.') continue;
            sb.Append(k);
        }
        return sb.ToString();
    }

    static string Metin(Dictionary<string, JsonElement> d, string[] anahtarlar)
    {
        foreach (string a in anahtarlar)
        {
            string? k0 = a;
            // Each list key is tried as written and again with underscores removed, so "il_ad"
            // also finds a flattened "ilad".
            if (d.TryGetValue(k0, out JsonElement e)
                || d.TryGetValue(k0.Replace("_", ""), out e))
            {
                string m = ElemanMetni(e);
                // A key whose value is blank does not end the search; the next key in the list is
                // tried.
                if (!string.IsNullOrWhiteSpace(m)) return m.Trim();
            }
        }
        return "";
    }

    static string ElemanMetni(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: return e.GetString() ?? "";
            case JsonValueKind.Number:
                if (e.TryGetInt64(out long l)) return l.ToString(CultureInfo.InvariantCulture);
                // Non-integers are written invariantly with at most four decimals, for example
                // 1234.56789 becomes "1234.5679".
                return e.GetDouble().ToString("0.####", CultureInfo.InvariantCulture);
            case JsonValueKind.True:  return "true";
            case JsonValueKind.False: return "false";
            // An object value is read through its "text", "ad" or "name" member in that order,
            // recursively; other objects give an empty string.
            case JsonValueKind.Object:
                // {"text":"..."} ya da {"ad":"..."} biçimleri
                if (AnahtarAl(e, "text", out JsonElement t)) return ElemanMetni(t);
                if (AnahtarAl(e, "ad", out JsonElement a)) return ElemanMetni(a);
                if (AnahtarAl(e, "name", out JsonElement n)) return ElemanMetni(n);
                return "";
            default: return "";
        }
    }

    /// <summary>Alan alanı JSON sayısı ise değerini doğrudan verir; değilse null.</summary>
    static double? AlanSayisi(Dictionary<string, JsonElement> d)
    {
        foreach (string a in AlanAnahtarlari)
        {
            if (d.TryGetValue(a, out JsonElement e)
                || d.TryGetValue(a.Replace("_", ""), out e))
            {
                // Blank values are skipped, just as Metin skips them. The first non-blank key
                // decides: a number of zero or more is returned, while a string, a negative number
                // or an infinite value gives null.
                if (string.IsNullOrWhiteSpace(ElemanMetni(e))) continue;
                if (e.ValueKind == JsonValueKind.Number && e.TryGetDouble(out double v)
                    && v >= 0 && !double.IsInfinity(v))
                    return v;
                return null;
            }
        }
        return null;
    }

    /// <summary>"7331.0" gibi sayıyı "7331" yapar; tam sayı olmayan metni olduğu gibi bırakır.</summary>
    static string SayiMetni(string s)
    {
        // Only whole numbers below 1e12 in magnitude are rewritten, which keeps the long cast in
        // range. "12/3", "A5" and "7331.5" come back unchanged.
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)
            && Math.Abs(v - Math.Round(v)) < 1e-9
            && Math.Abs(v) < 1e12)
            return ((long)Math.Round(v)).ToString(CultureInfo.InvariantCulture);
        return s;
    }

    /// <summary>
    /// "1.234,56 m²", "12345m2", "12,345.67" ve benzeri alan metinlerinden
    /// m² değerini çıkarır. Bilinmeyen ham birim otomatik çevrilmez;
    /// rakam ve ayırıcı ne ise (yalnız sayı) o kabul edilir.
    /// </summary>
    public static double? AlanAyristir(string? ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return null;
        string s = ham.Trim().ToLowerInvariant();
        // "m2" is removed before the regex step, because the regex would otherwise keep its digit
        // 2: "12345m2" would become 123452 instead of 12345. Ordinary and non-breaking spaces are
        // also dropped.
        s = s.Replace("m²", "").Replace("m2", "").Replace("metrekare", "").Replace(" ", "").Replace("\u00A0", "");
        // After this only digits, comma, dot and minus remain. Negative results are rejected
        // below, as are NaN and infinity.
        s = Regex.Replace(s, @"[^0-9,.\-]", "");
        if (s.Length == 0) return null;

        double? v = SayiCoz(s);
        if (v is null || double.IsNaN(v.Value) || double.IsInfinity(v.Value) || v < 0) return null;
        return v;
    }

    /// <summary>"1.234,56", "1,234.56", "7331.25", "7331,25" → double.</summary>
    public static double? SayiCoz(string s)
    {
        int vir = s.LastIndexOf(',');
        int nok = s.LastIndexOf('.');
        string norm;
        // With both separators present, whichever comes last is the decimal mark. "1.234,56" gives
        // 1234.56, and "1,234.56" also gives 1234.56.
        if (vir >= 0 && nok >= 0)
            norm = vir > nok ? s.Replace(".", "").Replace(',', '.') : s.Replace(",", "");
        else if (vir >= 0)
        {
            // Birden çok virgül binlik ayırıcıdır; tek virgül ondalık sayılır.
            norm = (s.IndexOf(',') != vir) ? s.Replace(",", "") : s.Replace(',', '.');
        }
        else if (nok >= 0)
        {
            int noktaSayisi = s.Count(c => c == '.');
            int sonraUzunluk = s.Length - nok - 1;
            string solu = s.Substring(0, nok).TrimStart('-');
            // "1.500.000" ya da "1.500" (binlik) → nokta atılır.
            // "7331.25" ya da tek nokta + 1-2 hane → ondalık kalır.
            bool binlik = noktaSayisi > 1;
            // A single dot is read as a thousands mark only with exactly three digits after it and
            // one to three digits before it, other than "0". So "1.500" gives 1500, while "0.500",
            // "7331.25" and "1234.567" stay decimals.
            if (!binlik && sonraUzunluk == 3 && solu.Length is >= 1 and <= 3 && solu != "0")
                binlik = true;
            norm = binlik ? s.Replace(".", "") : s;
        }
        else
            norm = s;

        // Anything still unparsable, for example "1-2" or "--", gives null.
        return double.TryParse(norm, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)
            ? v : null;
    }

    /// <summary>
    /// Matches a parenthesized run that has no inner parentheses, which in WKT is the innermost
    /// coordinate list of the first ring in the matched text.
    /// </summary>
    static readonly Regex WktHalka = new(@"\(\s*([^()]+?)\s*\)", RegexOptions.Compiled);

    // ---------------------------------------------------------- geometri

    /// <summary>
    /// GeoJSON geometri nesnesini okur. Türler: Polygon, MultiPolygon,
    /// GeometryCollection; ayrıca ArcGIS biçimlerinden <c>rings</c> ve
    /// metin olarak gömülü JSON ya da WKT. Koordinat sırası (lon,lat) veya
    /// (lat,lon) olabilir; sıra <see cref="HalkaKabul"/> içinde denetlenir.
    /// </summary>
    static void GeometriOku(JsonElement g, TkgmParselVerisi veri)
    {
        try
        {
            switch (g.ValueKind)
            {
                case JsonValueKind.String:
                    // Bazı uç noktalar geometriyi JSON metni gibi gömer; ya da WKT verir.
                    string? metin = g.GetString();
                    string ms = (metin ?? "").TrimStart();
                    if (ms.StartsWith("{"))
                    {
                        // Geometri bir JSON belgesi metni olarak gömülü geliyor.
                        using var geometriBelgesi = JsonDocument.Parse(ms);
                        // Clone makes the root independent of geometriBelgesi, which is disposed
                        // when this block ends.
                        GeometriOku(geometriBelgesi.RootElement.Clone(), veri);
                    }
                    else
                        WktOku(metin ?? "", veri);
                    break;

                case JsonValueKind.Object:
                    // A missing type gives an empty string, which leads to the depth-based guess
                    // below. A non-string type makes GetString throw, and the catch turns that
                    // into a note.
                    string tur = AnahtarAl(g, "type", out JsonElement te) ? te.GetString() ?? "" : "";

                    // GeoJSON: {"type": ..., "coordinates": [...]}; ArcGIS: {"rings": [[[x,y],...]]}
                    if (AnahtarAl(g, "coordinates", out JsonElement co))
                    {
                        if (tur.Equals("Polygon", StringComparison.OrdinalIgnoreCase))
                            PoligonEkle(co, veri);
                        else if (tur.Equals("MultiPolygon", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (var p in co.EnumerateArray())
                                PoligonEkle(p, veri);
                        }
                        else if (co.ValueKind == JsonValueKind.Array)
                        {
                            // Tür belirsiz: dizinin derinliğine göre Polygon
                            // ([[[x,y]]]) ya da MultiPolygon ([[[[x,y]]]]).
                            int derinlik = Derinlik(co);
                            // Depth 3 is read as a Polygon and depth 4 as a MultiPolygon.
                            // Shallower arrays, such as Point or LineString coordinates, add
                            // nothing.
                            if (derinlik == 3) PoligonEkle(co, veri);
                            else if (derinlik == 4)
                                foreach (var p in co.EnumerateArray()) PoligonEkle(p, veri);
                        }
                    }
                    else if (AnahtarAl(g, "rings", out JsonElement rg) && rg.ValueKind == JsonValueKind.Array)
                        PoligonEkle(rg, veri);
                    else if (AnahtarAl(g, "geometries", out JsonElement gs) && gs.ValueKind == JsonValueKind.Array)
                        foreach (var gg in gs.EnumerateArray()) GeometriOku(gg, veri);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Rings already added before the exception stay in Poligonlar.
            veri.Notlar.Add(QuadeLin.Ortak.OrtakDil.Sec("geometri okunamadı: ", "geometry could not be read: ") + ex.Message);
        }
    }

    /// <summary>İlk elemanları izleyerek dizi derinliğini tahmin eder.</summary>
    static int Derinlik(JsonElement e)
    {
        int d = 0;
        while (e.ValueKind == JsonValueKind.Array)
        {
            d++;
            JsonElement ilk = e.EnumerateArray().FirstOrDefault();
            // An empty array stops the descent, so [] counts as depth 1 and [[]] as depth 2.
            if (ilk.ValueKind == JsonValueKind.Undefined) break;
            e = ilk;
        }
        return d;
    }

    static void PoligonEkle(JsonElement poligon, TkgmParselVerisi veri)
    {
        // Poligon = [dışHalka, iç1, iç2, ...]; alan için dış halka yeterli.
        if (poligon.ValueKind != JsonValueKind.Array) return;
        // Only the first, outer ring is read; inner rings (holes) are ignored.
        JsonElement halka = poligon.EnumerateArray().FirstOrDefault();
        if (halka.ValueKind != JsonValueKind.Array) return;

        var liste = new List<(double, double)>();
        foreach (var nokta in halka.EnumerateArray())
        {
            if (nokta.ValueKind != JsonValueKind.Array) continue;
            // Take(2) ignores a third coordinate such as height. Points with fewer than two
            // values, or with values that are not numbers, are skipped without a note.
            JsonElement[] cs = nokta.EnumerateArray().Take(2).ToArray();
            if (cs.Length < 2) continue;
            if (!SayiOku(cs[0], out double x) || !SayiOku(cs[1], out double y)) continue;
            liste.Add((x, y));
        }
        HalkaKabul(liste, veri);
    }

    static void HalkaKabul(List<(double, double)> liste, TkgmParselVerisi veri)
    {
        // Rings with fewer than three usable points are dropped without a note.
        if (liste.Count < 3) return;
        // Geodezik değilse (projeksiyonlu koordinat) atla; sahte merkez üretmeyelim.
        if (liste.Any(p => Math.Abs(p.Item1) > 180 || Math.Abs(p.Item2) > 90))
        {
            veri.Notlar.Add(QuadeLin.Ortak.OrtakDil.Sec("geometri derece dışı (projeksiyonlu) koordinat taşıyor; merkez/kenar hesaplanmadı", "geometry carries non-degree (projected) coordinates; centre/edges not computed"));
            return;
        }
        // (enlem, boylam) sırası şüphesi: enlem/boylam aralığına sığmıyorsa çevir.
        double ortX = liste.Average(p => p.Item1), ortY = liste.Average(p => p.Item2);
        // The swap is decided on the averages. Say the average is (39.9, 32.8): the first value is
        // in the latitude band and the second is in the wider band but not the latitude band, so
        // every pair is swapped to (32.8, 39.9). If both averages fall in the 35.8–42.2 band,
        // nothing is swapped.
        bool xEnlemMi = ortX is >= 35.8 and <= 42.2 && ortY is >= 25.5 and <= 45.0;
        bool yEnlemMi = ortY is >= 35.8 and <= 42.2;
        if (xEnlemMi && !yEnlemMi)
        {
            // [lat, lon] geldi → [lon, lat] yap.
            liste = liste.Select(p => (p.Item2, p.Item1)).ToList();
            veri.Notlar.Add(QuadeLin.Ortak.OrtakDil.Sec("koordinat sırası [lat, lon] olarak algılandı ve çevrildi", "coordinate order detected as [lat, lon] and swapped"));
        }
        veri.Poligonlar.Add(liste);
    }

    static bool SayiOku(JsonElement e, out double v)
    {
        v = 0;
        if (e.ValueKind == JsonValueKind.Number) return e.TryGetDouble(out v);
        if (e.ValueKind == JsonValueKind.String)
        {
            string t = (e.GetString() ?? "").Trim();
            // String coordinates are parsed invariantly first; on failure a comma decimal is
            // tried, so "32,85" becomes 32.85.
            return double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out v)
                || double.TryParse(t.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }
        return false;
    }

    /// <summary>WKT: POLYGON ((x y, x y, ...)) ya da MULTIPOLYGON.</summary>
    static void WktOku(string wkt, TkgmParselVerisi veri)
    {
        string s = wkt.ToUpperInvariant();
        // The keyword check uses the uppercased copy, but splitting and parsing run on the
        // original text.
        if (!s.Contains("POLYGON")) return;

        // MULTIPOLYGON çokgenlere bölünür; her parçanın ilk (dış) halkası okunur.
        string[] parcalar = s.Contains("MULTIPOLYGON")
            ? Regex.Split(wkt, @"(?<=\))\s*\)\s*,\s*\(\s*(?=\()")
            : new[] { wkt };
        foreach (string parca in parcalar)
        {
            Match en = WktHalka.Match(parca);
            if (!en.Success) continue;
            var liste = new List<(double, double)>();
            // Points are comma-separated and axes are separated by spaces or tabs. Only the first
            // two numbers of each point are used, and unparsable points are skipped.
            foreach (string ciftPar in en.Groups[1].Value.Split(','))
            {
                string[] p = ciftPar.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 2) continue;
                if (double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x) &&
                    double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
                    liste.Add((x, y));
            }
            // WKT rings go through the same point-count, degree-range and order checks as JSON
            // rings.
            HalkaKabul(liste, veri);
        }
    }
}
