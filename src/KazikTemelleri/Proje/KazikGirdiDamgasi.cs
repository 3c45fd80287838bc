/*
 * Builds version-tagged stamps of a pile project's inputs, so that a stored result can be checked
 * against the inputs that produced it. Normal works on a copy of the project: it refreshes the
 * derived values and then serializes the copy to a JSON tree. Kume clones that tree and removes
 * the keys that a given result set does not depend on, and Ozet puts "KZ2:" in front of
 * OrtakDamga.Ozet's output for the pruned tree. Farklar walks two such trees and lists readable,
 * path-labelled differences. The remaining helpers map result fields to sets, upstream fields and
 * user-facing messages.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using QuadeLin.Ortak;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Proje;

public static class KazikGirdiDamgasi
{
    /// <summary>
    /// Only Ozet, and through it the two-argument Hesapla, adds this prefix. YeniBicim tests for
    /// it, so stamps from the single-argument Hesapla, which adds no prefix, can be told apart.
    /// </summary>
    public const string SurumOneki = "KZ2:";

    private const string OtomatikVersiyon = "KinematikBetaGCiftYonZarf";

    private const string ZeminAlani = "Zemin";

    /// <summary>
    /// Names handed to OrtakDamga.Hesapla together with the project by the single-argument,
    /// unprefixed Hesapla.
    /// </summary>
    private static readonly string[] HesapDisi =
    {
        "EnIyisiSaniye", "IlerlemeOrnekAraligi",
    };

    public static string Hesapla(KazikProjeModeli proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        return OrtakDamga.Hesapla(proje, HesapDisi);
    }

    /// <summary>
    /// This is an ordinal prefix test, so a null stamp gives false instead of throwing.
    /// </summary>
    public static bool YeniBicim(string? damga) => damga is not null
        && damga.StartsWith(SurumOneki, StringComparison.Ordinal);

    /// <summary>
    /// This resolver modifier runs on each type contract built for Secenekler. On object contracts
    /// it drops delegate-typed properties and properties without a setter, so callbacks and
    /// read-only computed values stay out of the tree. It walks the list backwards so that RemoveAt
    /// never shifts an index it has not visited yet.
    /// </summary>
    private static void Temizle(JsonTypeInfo ti)
    {
        if (ti.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }

        for (int i = ti.Properties.Count - 1; i >= 0; i--)
        {
            JsonPropertyInfo p = ti.Properties[i];
            if (typeof(Delegate).IsAssignableFrom(p.PropertyType) || p.Set is null)
            {
                ti.Properties.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Kume removes these top-level keys for every result set, before any set-specific pruning.
    /// </summary>
    private static readonly string[] NormalDisi = { "EnIyisiSaniye", "IlerlemeOrnekAraligi", "IlerlemeZamanAraligi", "IlerlemeGeriBildirimi", "GuvenlikKSMvarsayilan", "GuvenlikKSMindirgenmez", "GuvenlikFindirgenmez", "GuvenlikGamaRindirgenmez", "GuvenlikIndirgenmez", "GosterGars", "UyariGars", "LimitGars", };

    /// <summary>
    /// The output is compact and writes enums by name. NaN and Infinity become named literals
    /// instead of throwing. With IgnoreCycles, a reference back to an object already on the current
    /// path is written as null instead of failing. Temizle filters every object contract.
    /// </summary>
    private static readonly JsonSerializerOptions Secenekler = new()
    {
        WriteIndented = false,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Temizle } },
    };

    /// <summary>
    /// The refresh steps run on a copy, so the caller's project is left unchanged. They run before
    /// serialization so that derived fields in the tree match the current inputs.
    /// </summary>
    public static JsonObject Normal(KazikProjeModeli proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        KazikProjeModeli kopya = proje.Kopyala();
        RadyeKademeHesabi.Uygula(kopya);
        kopya.NegatifSurtunmeyiTazele();
        kopya.BysiTazele();
        return (JsonObject)JsonSerializer.SerializeToNode(kopya, Secenekler)!;
    }

    /// <summary>
    /// Key lists used by Kume. DegerDisi, DegerOrtakDisi and DegerSonucDisi prune the "Deger"
    /// sub-object; the other lists prune the top level.
    /// </summary>
    private static readonly string[] DegerDisi = { "Yend", "mz_Y1", "mz_Y2", "mz_YP1", "mz_YP2", "mz_G1", "mz_G2", "mz_bl1", "mz_bl2", "mz_bylY", "mz_Plt", "mz_PLteta", "mz_bfacta", "mz_ifac", "mz_nnx", "mz_nny", "mz_zm", "mz_bag", "mz_bb", "mz_bb_old", "mz_bt", "mz_bt_old", "mz_bt_end", "mz_lx", "mz_ly", "mz_pt", "mz_ptdes", "mz_dt", "mz_TGORT", "mz_abutbilgi", "mz_proje_turu", "mz_parca", "mz_KazikSayisiLimit", "mz_AdimlarHandleOpen", "geriDonme", "NumTries4", "BDegFaktor", "NumFaktorler4", "ZeminTablosuIslensin", "ZeminSkipReason", "LogFile", "DxfLogFile", "TMax", "NihaiSayi", };

    private static readonly string[] OrtakDisi = { "VarsayilanMinMesafe", "VarsayilanMaxMesafe", "VarsayilanMinAdimlar", "VarsayilanMaxAdimlar", "Nx", "Ny", "NumTries", "FFaktor", };

    private static readonly string[] DegerOrtakDisi = { "nx", "ny", "sidx", "sidy", "bsx", "bsy", "zsx", "zsy", "dh", "xmax", "dt", "gabar", };

    private static readonly string[] RadyeCokluDisi = { "NumFaktorler", "NumTries2", "DFaktor", "NumFaktorler2", "PHisOrani", "Ay", };

    private static readonly string[] DegerSonucDisi = { "Sekli", "SekliP1", "SekliP2", };

    private static readonly string[] KinematikDisi = { "KritikKombinasyonlar", "KazikBetaGAraligi", "KinematikDagitimSonuc", "KinematikDagitimKazikSayisi", "RadyeBilgi", "IsSonucu", "KinematikSonuc", };

    /// <summary>
    /// nameof keeps these keys in step if the BBCRHesap members are renamed. The one-argument
    /// Budama removes them.
    /// </summary>
    private static readonly string[] SonucDisi = { nameof(BBCRHesap._BAx), nameof(BBCRHesap._BAy), };

    /// <summary>
    /// The deep clone leaves the caller's tree unchanged, so one Normal result can feed several
    /// Kume calls.
    /// </summary>
    public static JsonObject Kume(JsonObject normal, KazikSonucKumesi kume)
    {
        ArgumentNullException.ThrowIfNull(normal);

        JsonObject d = (JsonObject)normal.DeepClone();
        Budama(d, NormalDisi);

        // deger and controls point at nodes inside d, so removing keys through them prunes d
        // itself. A missing or non-object entry gives null, and the steps that need it are
        // skipped.
        JsonObject? deger = d["Deger"] as JsonObject;
        JsonObject? controls = d["Controls"] as JsonObject;
        if (deger is not null)
        {
            Budama(deger, DegerDisi);
        }

        controls?.Remove(KazikHesap.ZeminTabaniGuvenlikAnahtari);

        // A Kip that is missing, is not a string, or differs from "Kurum" under an ordinal
        // comparison counts as not "Kurum". For example, "kurum" in lower case still causes both
        // Kurum-only keys to be removed.
        JsonValue? kip = deger?["Kip"] as JsonValue;
        if (!string.Equals(kip is not null && kip.TryGetValue<string>(out string? kipDegeri) ? kipDegeri : string.Empty, "Kurum", StringComparison.Ordinal))
        {
            controls?.Remove(AdimVarlikGorevcisi.KurumDisiEtkilenenAnahtari1);
            deger?.Remove(AdimVarlikGorevcisi.KurumDisiEtkilenenAnahtari2);
        }

        // Hands the Zemin subtree and "Aciklama" to OrtakDamga.HerYerdenCikar.
        JsonNode? zemin = d[ZeminAlani];
        if (zemin is not null)
        {
            OrtakDamga.HerYerdenCikar(zemin, new[] { "Aciklama" });
        }

        // Each set removes the inputs it does not depend on, so editing those inputs leaves that
        // set's stamp unchanged. Values not listed here, such as AktifKip from KumeTuru, get only
        // the common pruning above.
        switch (kume)
        {
            case KazikSonucKumesi.YukZarfi:
            case KazikSonucKumesi.Coklu:
                Budama(d, OrtakDisi);
                Budama(d, RadyeCokluDisi);
                d.Remove("RadyeBilgi");
                if (deger is not null)
                {
                    Budama(deger, DegerOrtakDisi);
                    Budama(deger, DegerSonucDisi);
                    deger.Remove(nameof(KazikDegerGevsek.RadyeKritikKombinasyon));
                }

                // YukZarfi also removes the SonucDisi keys and Zemin's "Kind"; Coklu keeps them.
                if (kume == KazikSonucKumesi.YukZarfi)
                {
                    Budama(d);
                }
                break;

            // Unlike Radye, RadyeTekKombinasyon keeps RadyeBilgi. Neither of them removes the
            // OrtakDisi keys.
            case KazikSonucKumesi.RadyeTekKombinasyon:
            case KazikSonucKumesi.Radye:
                Budama(d, RadyeCokluDisi);
                if (kume == KazikSonucKumesi.Radye)
                {
                    d.Remove("RadyeBilgi");
                }

                if (deger is not null)
                {
                    Budama(deger, DegerSonucDisi);
                    deger.Remove(nameof(KazikDegerGevsek.RadyeKritikKombinasyon));
                }

                Budama(d);
                break;

            case KazikSonucKumesi.Kinematik:
            case KazikSonucKumesi.KinematikDagitim:
                Budama(d, OrtakDisi);
                Budama(d, KinematikDisi);
                Budama(d);
                if (deger is not null)
                {
                    Budama(deger, DegerOrtakDisi);
                    Budama(deger, DegerSonucDisi);
                    // KinematikDagitim keeps RadyeKritikKombinasyon in Deger; Kinematik removes
                    // it.
                    if (kume == KazikSonucKumesi.Kinematik)
                    {
                        deger.Remove(nameof(KazikDegerGevsek.RadyeKritikKombinasyon));
                    }
                }
                break;

            // BetaG keeps the RadyeCokluDisi keys and RadyeKritikKombinasyon, but removes
            // KinematikSonuc.
            case KazikSonucKumesi.BetaG:
                Budama(d, OrtakDisi);
                Budama(d);
                d.Remove("KinematikSonuc");
                if (deger is not null)
                {
                    Budama(deger, DegerOrtakDisi);
                    Budama(deger, DegerSonucDisi);
                }
                break;

            // TasarimZarfi keeps the DegerSonucDisi and SonucDisi keys.
            case KazikSonucKumesi.TasarimZarfi:
                Budama(d, OrtakDisi);
                d.Remove("RadyeBilgi");
                if (deger is not null)
                {
                    Budama(deger, DegerOrtakDisi);
                }
                break;
        }

        return d;
    }

    /// <summary>
    /// Removes the SonucDisi keys from the top level and hands Zemin with "Kind" to
    /// OrtakDamga.HerYerdenCikar.
    /// </summary>
    private static void Budama(JsonObject d)
    {
        Budama(d, SonucDisi);
        JsonNode? zemin = d[ZeminAlani];
        if (zemin is not null)
        {
            OrtakDamga.HerYerdenCikar(zemin, new[] { "Kind" });
        }
    }

    /// <summary>
    /// JsonObject.Remove returns false for an absent key, so a list may name keys that a particular
    /// tree lacks.
    /// </summary>
    private static void Budama(JsonObject d, IEnumerable<string> anahtarlar)
    {
        foreach (string a in anahtarlar)
        {
            d.Remove(a);
        }
    }

    public static string Ozet(JsonObject kume) => SurumOneki + OrtakDamga.Ozet(kume);

    /// <summary>
    /// The full pipeline. Normal copies and refreshes the project again on every call.
    /// </summary>
    public static string Hesapla(KazikProjeModeli proje, KazikSonucKumesi kume) => Ozet(Kume(Normal(proje), kume));

    /// <summary>
    /// Both "DegerGevsek" and "Controls" depend on KipB. For example, with KipB true, "Controls"
    /// gives AktifKip, or TasarimZarfi when zarftan is set. The project is read only for these two
    /// fields. Null or unknown fields map to TasarimZarfi.
    /// </summary>
    public static KazikSonucKumesi KumeTuru(string? alan, KazikProjeModeli proje, bool zarftan = false) => alan switch
    {
        "RadyeBilgi" => KazikSonucKumesi.Radye,
        "KritikKombinasyonlar" => KazikSonucKumesi.Coklu,
        "KinematikSonuc" => KazikSonucKumesi.Kinematik,
        "KinematikDagitimSonuc" => KazikSonucKumesi.KinematikDagitim,
        "KazikBetaGAraligi" => KazikSonucKumesi.BetaG,
        "DegerGevsek" => proje.KipB ? KazikSonucKumesi.TasarimZarfi : KazikSonucKumesi.YukZarfi,
        "Controls" => proje.KipB && !zarftan ? KazikSonucKumesi.AktifKip : KazikSonucKumesi.TasarimZarfi,
        _ => KazikSonucKumesi.TasarimZarfi,
    };

    /// <summary>
    /// Only "RadyeBilgi" and "OtomatikFormul" have upstream fields listed; every other field gets
    /// an empty list.
    /// </summary>
    public static IReadOnlyList<string> UstAkis(string? alan) => alan switch
    {
        "RadyeBilgi" => new[] { "IsSonucu", "KritikKombinasyonlar", "KinematikSonuc" },
        "OtomatikFormul" => new[] { "RadyeBilgi", "KritikKombinasyonlar", "KinematikSonuc" },
        _ => Array.Empty<string>(),
    };

    /// <summary>
    /// Karsilastir stops adding once the list holds more than 50 entries, so it returns at most 51.
    /// With 5 differences and enFazla 3, the result is the first three plus "… +2 fark".
    /// </summary>
    public static IReadOnlyList<string> Farklar(JsonNode? eski, JsonNode? yeni, int enFazla = 3)
    {
        List<string> sonuc = new();
        Karsilastir(eski, yeni, string.Empty, sonuc);
        if (sonuc.Count <= enFazla)
        {
            return sonuc;
        }

        List<string> budanmis = sonuc.Take(enFazla).ToList();
        budanmis.Add("… +" + (sonuc.Count - enFazla).ToString(CultureInfo.CurrentCulture) + " fark");
        return budanmis;
    }

    /// <summary>
    /// DeepEquals skips equal subtrees early. Objects are compared over the ordinal union of their
    /// keys, and the key list is materialized before recursing. A key present on only one side is
    /// compared with null and shows as "—".
    /// </summary>
    private static void Karsilastir(JsonNode? eski, JsonNode? yeni, string e, List<string> f)
    {
        if (f.Count > 50)
        {
            return;
        }

        if (JsonNode.DeepEquals(eski, yeni))
        {
            return;
        }

        if (eski is JsonObject eo && yeni is JsonObject yo)
        {
            foreach (string alan in eo.Select(a => a.Key).Concat(yo.Select(a => a.Key)).Distinct(StringComparer.Ordinal).ToList())
            {
                Karsilastir(eo[alan], yo[alan], e.Length == 0 ? alan : e + "." + alan, f);
            }
            return;
        }

        if (eski is JsonArray ea && yeni is JsonArray ya)
        {
            // A length mismatch produces one count line instead of per-element lines. Arrays of
            // equal length are compared by 1-based index, giving paths such as "Zemin[2]".
            if (ea.Count != ya.Count)
            {
                f.Add(OrtakDil.K("{0}: {1} öğeye karşı {2} öğe", Etiket(e), ea.Count, ya.Count));
                return;
            }
            for (int i = 0; i < ea.Count; i++)
            {
                Karsilastir(ea[i], ya[i], e + "[" + (i + 1).ToString() + "]", f);
            }
            return;
        }

        // Type mismatches and differing scalar values each produce a single "label: old → new"
        // line.
        f.Add(Etiket(e) + ": " + DegerMetni(eski) + " → " + DegerMetni(yeni));
    }

    /// <summary>
    /// Numbers are tried first and shown with G6 in the current culture, so 3.14159265 shows as
    /// "3.14159". Booleans become localized Evet or Hayır. An empty string shows as "∅". Longer
    /// strings, and the compact JSON used for objects, arrays and other values, are cut at 40
    /// characters with "…".
    /// </summary>
    private static string DegerMetni(JsonNode? d)
    {
        if (d is null)
        {
            return "—";
        }

        if (d is JsonValue v)
        {
            if (v.TryGetValue<double>(out double sayi))
            {
                return sayi.ToString("G6", CultureInfo.CurrentCulture);
            }

            if (v.TryGetValue<bool>(out bool logic))
            {
                return OrtakDil.C(logic ? "Evet" : "Hayır");
            }

            if (v.TryGetValue<string>(out string? metin))
            {
                return metin.Length == 0 ? "∅" : metin.Length <= 40 ? metin : metin[..40] + "…";
            }
        }

        string? json = d.ToJsonString(null);
        return json.Length <= 40 ? json : json[..40] + "…";
    }

    /// <summary>
    /// Splits the path at the first '.' or '['. The root key becomes a caption, and the rest
    /// follows " › " with a leading dot trimmed. For example, "Deger.Kip" becomes the Deger caption
    /// followed by " › Kip", while "Zemin[2]" stays "Zemin › [2]" because Zemin has no caption.
    /// </summary>
    public static string Etiket(string yol)
    {
        if (yol.Length == 0)
        {
            return OrtakDil.C("proje");
        }

        int sp = yol.IndexOfAny(new[] { '.', '[' });
        string kok = sp < 0 ? yol : yol[..sp];
        string sonek = sp < 0 ? string.Empty : yol.AsSpan(sp).TrimStart('.').ToString();
        string baslik = AlanBasligi(kok);
        return sonek.Length == 0 ? baslik : baslik + " › " + sonek;
    }

    /// <summary>
    /// Unknown names come back unchanged, and null becomes an empty string.
    /// </summary>
    private static string AlanBasligi(string? a) => a switch
    {
        "Controls" => OrtakDil.C("Girdiler"),
        "Deger" => OrtakDil.C("Min-Max Malzeme DBMazlemeleri"),
        "DegerGevsek" => OrtakDil.C("Değerler"),
        "RadyeBilgi" => OrtakDil.C("Radye sonucu"),
        "KritikKombinasyonlar" => OrtakDil.C("En kritik kombinasyonlar"),
        "KinematikSonuc" => OrtakDil.C("Kinematik sonuç"),
        "KinematikDagitimSonuc" => OrtakDil.C("Rastgele kaziklar arası iln sonucu"),
        "IsSonucu" => OrtakDil.C("Etkili fazla iterasyonu"),
        "KazikBetaGAraligi" => OrtakDil.C("BetaG ile yanal zemin etkisi"),
        _ => a ?? string.Empty,
    };

    /// <summary>
    /// This is rebuilt through OrtakDil.K on every access.
    /// </summary>
    public static string EskimisMetni => OrtakDil.K("Bu sonuç eski girdilerle hesaplandı; aşağıdaki sonuç ve raporlar artık geçerli değil. Girdileri geri alın veya Hesapla'ya yeniden basın.");

    /// <summary>
    /// With no reasons, only the result name is returned. Otherwise {0} is the name and {1} is the
    /// reasons joined with " &amp; ", in that order inside the text.
    /// </summary>
    public static string EskimisSatiri(string? alan, IReadOnlyList<string> nedenler) =>
        nedenler.Count == 0
            ? SonucAdi(alan)
            : OrtakDil.K("Bu bölümü 'Hesapla' ile yeniden üretin ({1}):\n{0}.", SonucAdi(alan), string.Join(" & ", nedenler));

    /// <summary>
    /// Unlike AlanBasligi, this goes through OrtakDil.K and uses lower-case names. It also covers
    /// "OtomatikFormul", and unknown fields pass through unchanged.
    /// </summary>
    public static string SonucAdi(string? alan) => alan switch
    {
        "RadyeBilgi" => OrtakDil.K("radye sonucu"),
        "KritikKombinasyonlar" => OrtakDil.K("en kritik kombinasyonlar"),
        "KinematikSonuc" => OrtakDil.K("kinematik sonuç"),
        "KinematikDagitimSonuc" => OrtakDil.K("rastgele kaziklar arası uzaklık sonucu"),
        "OtomatikFormul" => OrtakDil.K("otomatik formül"),
        "KazikBetaGAraligi" => OrtakDil.K("BetaG ile yanal zemin etkisi"),
        _ => alan ?? string.Empty,
    };
}
