/*
 * Builds a versioned fingerprint of the project's calculation inputs and describes how two input
 * sets differ. Kume serializes the model to a JSON tree using KumeSecenek, which drops
 * delegate-typed and setter-less properties through YazilamayanlariAyikla. It then strips the
 * top-level keys in KumeDisi and, under "ayarlar", the keys from AyarDisi and two AyarKullanimi
 * lists. Hesapla and Ozet prefix the OrtakDamga digest of that tree with SurumOneki, which is how
 * YeniBicim tells these stamps apart from EskiBicimHesapla's whole-model stamps. Farklar walks two
 * such trees recursively and returns a short, readable list of changed paths.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using QuadeLin.Ortak;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Proje;

/// <summary>Girdi damgası: hesaba girmeyen alanları ayıklanmış girdi kümesinin özeti ve kümeler arası farklar.</summary>
public static class GirdiDamgasi
{
    /// <summary>
    /// Changing this prefix would make every stored new-format stamp fail YeniBicim and be treated
    /// as old format.
    /// </summary>
    public const string SurumOneki = "ZI2:";

    /// <summary>
    /// A null stamp gives false. The comparison is ordinal, so the current culture cannot affect
    /// the prefix match.
    /// </summary>
    public static bool YeniBicim(string? damga) =>
        damga != null && damga.StartsWith(SurumOneki, StringComparison.Ordinal);

    /// <summary>Temsilci türündeki ve yazılamayan özellikler serileştirmeye alınmaz.</summary>
    private static void YazilamayanlariAyikla(JsonTypeInfo tur)
    {
        // Only object contracts have properties to prune; arrays, dictionaries and primitives pass
        // through unchanged.
        if (tur.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }
        // Iterates backwards so that RemoveAt does not shift indices that are still to be visited.
        for (int i = tur.Properties.Count - 1; i >= 0; i--)
        {
            JsonPropertyInfo p = tur.Properties[i];
            // Get-only properties are removed as well, so only properties that have a setter ever
            // reach the set.
            if (typeof(Delegate).IsAssignableFrom(p.PropertyType) || p.Set == null)
            {
                tur.Properties.RemoveAt(i);
            }
        }
    }

    /// <summary>Hesap-girdi kümesi: proje düğümünden hesaba girmeyen anahtarlar çıkarılır.</summary>
    public static JsonObject Kume(ProjeModeli proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        // AsObject throws if the model's root does not serialize to a JSON object.
        JsonObject node = JsonSerializer.SerializeToNode(proje, KumeSecenek)!.AsObject();
        // Keys are removed by exact name. A listed key that is absent is simply skipped.
        foreach (string k in KumeDisi)
        {
            node.Remove(k);
        }
        // When "ayarlar" is missing or null, no settings keys are removed.
        if (node["ayarlar"] is JsonObject ay)
        {
            foreach (string k in AyarDisi)
            {
                ay.Remove(k);
            }
            foreach (string k in AyarKullanimi.BilgiAmacli)
            {
                ay.Remove(k);
            }
            foreach (string k in AyarKullanimi.ArayuzDavranisi)
            {
                ay.Remove(k);
            }
        }
        return node;
    }

    public static string Hesapla(ProjeModeli proje) => Ozet(Kume(proje));

    /// <summary>
    /// Wraps the set in a one-element array for OrtakDamga.Ozet and prepends SurumOneki, so any
    /// result satisfies YeniBicim.
    /// </summary>
    public static string Ozet(JsonObject kume) =>
        SurumOneki + OrtakDamga.Ozet(new JsonNode[] { kume });

    /// <summary>
    /// Hands the whole model to OrtakDamga.Hesapla with an empty exclusion list and adds no prefix.
    /// </summary>
    public static string EskiBicimHesapla(ProjeModeli proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        return OrtakDamga.Hesapla(proje, Array.Empty<string>());
    }

    /// <summary>
    /// Shows the first enFazla entries plus a remainder line. For example, 5 differences with
    /// enFazla 3 give three entries and then "… ve 2 fark daha". Collection stops past 50 entries,
    /// so the remainder is at most 51 − enFazla.
    /// </summary>
    public static IReadOnlyList<string> Farklar(JsonNode? eski, JsonNode? yeni, int enFazla = 3)
    {
        List<string> farklar = new();
        FarklariTopla(eski, yeni, string.Empty, farklar);
        if (farklar.Count <= enFazla)
        {
            return farklar;
        }
        List<string> kisa = farklar.Take(enFazla).ToList();
        kisa.Add("… ve " + (farklar.Count - enFazla).ToString(CultureInfo.CurrentCulture) + " fark daha");
        return kisa;
    }

    private static void FarklariTopla(JsonNode? eski, JsonNode? yeni, string yol, List<string> farklar)
    {
        // Identical subtrees add nothing. The size check bounds the work done on very different
        // trees.
        if (farklar.Count > 50 || JsonNode.DeepEquals(eski, yeni))
        {
            return;
        }
        // Compares over the union of keys, old keys first. A key missing on one side yields null,
        // which Goster shows as "—". Paths join with dots, for example "a.b".
        if (eski is JsonObject eskiNesne && yeni is JsonObject yeniNesne)
        {
            List<string> anahtarlar = eskiNesne.Select(k => k.Key)
                .Concat(yeniNesne.Select(k => k.Key))
                .Distinct(StringComparer.Ordinal)
                .ToList();
            foreach (string anahtar in anahtarlar)
            {
                FarklariTopla(eskiNesne[anahtar], yeniNesne[anahtar], yol.Length == 0 ? anahtar : yol + "." + anahtar, farklar);
            }
            return;
        }
        if (eski is JsonArray eskiDizi && yeni is JsonArray yeniDizi)
        {
            // A length change is reported as a single entry, and the elements are not compared.
            if (eskiDizi.Count != yeniDizi.Count)
            {
                farklar.Add(OrtakDil.K("damga-fark-dizi-boyu", new object[] { yol, eskiDizi.Count, yeniDizi.Count }));
                return;
            }
            for (int i = 0; i < eskiDizi.Count; i++)
            {
                // Element indices in paths are 1-based, so the first element appears as "a[1]".
                FarklariTopla(eskiDizi[i], yeniDizi[i], yol + "[" + (i + 1) + "]", farklar);
            }
            return;
        }
        // Covers changed values, type changes such as an object against an array, and one side
        // being null. At the root the path is empty, so the entry starts with ": ".
        farklar.Add(yol + ": " + Goster(eski) + " → " + Goster(yeni));
    }

    private static string Goster(JsonNode? dugum)
    {
        if (dugum == null)
        {
            return "—";
        }
        if (dugum is JsonValue deger)
        {
            // Numbers are tried first and formatted with G6 in the current culture, so 3.14159265
            // becomes "3.14159", with the culture's decimal separator.
            if (deger.TryGetValue(out double sayi))
            {
                return sayi.ToString("G6", CultureInfo.CurrentCulture);
            }
            if (deger.TryGetValue(out bool mantiksal))
            {
                return OrtakDil.C(mantiksal ? "evet" : "hayir");
            }
            if (deger.TryGetValue(out string? metin))
            {
                // An empty string is shown as "" so it cannot be confused with a missing value
                // ("—").
                if (metin.Length == 0)
                {
                    return "\"\"";
                }
                return metin.Length <= 40 ? metin : metin[..40] + "…";
            }
        }
        // Objects, arrays and any value not matched above appear as compact JSON, cut to 40
        // characters plus an ellipsis.
        string json = dugum.ToJsonString();
        return json.Length <= 40 ? json : json[..40] + "…";
    }

    /// <summary>
    /// Top-level keys that never affect the stamp. Adding a key here changes the new-format stamp
    /// of every project that has that key.
    /// </summary>
    private static readonly string[] KumeDisi =
    [
        "analyses",
        "degerlendirmeBayrak",
        "gecici",
        "GecAyar",
        "altProjOrtaBbDolguSaha",
        "projAdi",
        "projNo",
        "phase2Results",
        "phase3Results",
        "normalNihaiDolguMMin",
        "normalAsilNihaiDolguMMin",
        "algi",
        "hintYolu",
        "disProje",
        "koduSartnameKaynak",
        "koduTekDuzeyKoduSartname",
        "spt_degerlendirmedeki_eski_spt_ekleme",
        "secilenLabOnceki",
        "sonLabDolguSahaOnceki",
        "sonLabOnceki",
        "secilenCptOnceki",
        "sonCptOnceki",
        "iskeleKaynaginExpected2Yuru",
        "iskeleKaynaginExpected2Tuf6",
        "iskeleKaynagı",
        "tasnifHesaplaTumuSlug",
    ];

    /// <summary>
    /// Keys removed from the "ayarlar" object before the digest is taken.
    /// </summary>
    private static readonly string[] AyarDisi =
    [
        "masterExcelPath",
        "tezgahBazındaRaporIstemcudur",
        "sahaBazındaRaporGrupla",
        "tezgahAgAyXKat2Deneme",
        "basKat12Sil",
        "sagbolNesnesiTokrozGunumundaYasaklandi",
        "rootPath",
        "pythonExe",
        "onCalismaYolu",
        "outputHtml",
        "degerlendirmeBayrak",
        "kazanimSahaBolme",
        "lablaBbajordanlifasizelde",
        "sissYuruDegenlecektirOsi",
        "isletmekVethatasiz",
        "basTisYureteminjemin",
        "varYokSionumInme",
    ];

    /// <summary>
    /// Enums are written as strings, so renaming an enum member changes stamps. NaN and Infinity
    /// are written as named literals instead of throwing, and reference cycles are written as null.
    /// No naming policy is set, so keys follow property names or attributes.
    /// </summary>
    private static readonly JsonSerializerOptions KumeSecenek = new()
    {
        WriteIndented = false,
        Converters = { new JsonStringEnumConverter() },
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { YazilamayanlariAyikla } },
    };
}
