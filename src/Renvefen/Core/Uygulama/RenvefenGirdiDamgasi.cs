/*
 * Derives a content stamp from a workspace state and explains, in readable lines, what changed
 * since a stored stamp. Kur builds a JSON tree from the captured project plus the materials,
 * anchors, line loads, settings, seismic, search and water unit weight parts, and drops
 * bookkeeping names and every "Id". Hesapla hashes the tree built with OrtakDamga and adds
 * SurumOneki. A second tree, built with this class's serializer options, goes into a small cache
 * keyed by that stamp. Degisenler later walks the cached tree against a fresh one in Karsilastir,
 * and Aciklama, Etiket and their helpers turn each differing path into a label. Stamps without the
 * prefix, as EskiBicimHesapla gives, get no change lines, and Goc replaces them with a newly
 * computed stamp.
 */
namespace Renvefen.Core.Uygulama;

using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;

/// <summary>
/// RENVEFEN girdisinin kanonik JSON düğümünden türeyen içerik damgası. Saklı bir damga ile
/// güncel girdi arasındaki farklar okunur satırlar olarak da verilir.
/// </summary>
public static class RenvefenGirdiDamgasi
{
    /// <summary>Yeni damganın ön eki.</summary>
    public const string SurumOneki = "SV2:";

    /// <summary>Eski biçimli damgada çalışma durumu düğümünden çıkarılan nitelikler.</summary>
    private static readonly string[] EskiCikarilanlar =
    [
        nameof(WorkspaceState.Name),
        nameof(WorkspaceState.LoadPath),
        nameof(WorkspaceState.Materials),
        nameof(WorkspaceState.Anchors),
        nameof(WorkspaceState.LineLoads),
        nameof(WorkspaceState.Settings),
        nameof(WorkspaceState.Seismic),
        nameof(WorkspaceState.Search),
        nameof(WorkspaceState.WaterUnitWeight),
        nameof(WorkspaceState.CalculationText),
        nameof(WorkspaceState.CalculationId),
        nameof(WorkspaceState.HasResults),
        nameof(WorkspaceState.IsSolved),
        nameof(WorkspaceState.DeflectionDatumDepth),
    ];

    /// <summary>
    /// <see cref="EskiCikarilanlar"/> ile birlikte yeni damgada çalışma durumu düğümünden çıkarılan nitelikler.
    /// </summary>
    private static readonly string[] CikarilanNitelikler =
    [
        nameof(WorkspaceState.Name),
        nameof(WorkspaceState.LoadPath),
        nameof(WorkspaceState.Materials),
        nameof(WorkspaceState.Anchors),
        nameof(WorkspaceState.LineLoads),
        nameof(WorkspaceState.Settings),
        nameof(WorkspaceState.Seismic),
        nameof(WorkspaceState.Search),
        nameof(WorkspaceState.WaterUnitWeight),
        nameof(WorkspaceState.CalculationText),
        nameof(WorkspaceState.CalculationId),
        nameof(WorkspaceState.HasResults),
        nameof(WorkspaceState.IsSolved),
        nameof(WorkspaceState.DeflectionDatumDepth),
        nameof(WorkspaceState.Result),
        nameof(WorkspaceState.SearchResult),
        nameof(WorkspaceState.WorkspaceEditCount),
        nameof(WorkspaceState.WorkspaceResultsEditCount),
        nameof(WorkspaceState.LastMutationWasResultInvalidating),
        nameof(WorkspaceState.RestoredMutationToken),
        nameof(ProjectFile.SavedAt),
        nameof(WorkspaceState.SeismicStatusKey),
        nameof(WorkspaceState.SeismicWarningKey),
        nameof(WorkspaceState.BoardPath),
        nameof(WorkspaceState.HasBoardPath),
        nameof(WorkspaceState.BoardText),
        nameof(WorkspaceState.HasBoard),
        "ActiveView",
        "WindowLayout",
        "RecentFiles",
    ];

    /// <summary>Çalışma durumu düğümünün alt nesnesinden çıkarılan nitelikler.</summary>
    private static readonly string[] AltNesnedenCikarilanlar =
    [
        nameof(WorkspaceState.CalculationText),
        nameof(WorkspaceState.CalculationId),
        nameof(WorkspaceState.DeflectionDatumDepth),
        nameof(WorkspaceState.WaterUnitWeight),
    ];

    /// <summary>Damga ağacının her yerinden çıkarılan nitelikler.</summary>
    private static readonly string[] HerYerdenCikarilanlar =
    [
        "Id",
        nameof(WorkspaceState.Materials),
    ];

    /// <summary>Malzeme düğümünün her yerinden çıkarılan nitelikler.</summary>
    private static readonly string[] MalzemedenCikarilanlar =
    [
        "Color",
        "Hatch",
        "Notes",
        "Source",
        "LibraryName",
        "Description",
        "Tag",
    ];

    /// <summary>
    /// Serializer options for the message-set tree: compact output, enums written as names, NaN and
    /// Infinity written as named literals instead of failing, reference cycles written as null
    /// instead of throwing, and the type resolver trimmed by GereksizNitelikleriAt.
    /// </summary>
    private static readonly JsonSerializerOptions Secenekler = new()
    {
        WriteIndented = false,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers = { GereksizNitelikleriAt },
        },
    };

    /// <summary>
    /// Stamp tree used for the hash. It is built by the same Kur steps as IletiKumesi, but with
    /// OrtakDamga's node conversion.
    /// </summary>
    public static JsonObject Kume(WorkspaceState durum) => Kur(durum, static (nesne, c) => OrtakDamga.Dugum(nesne, c));

    /// <summary>
    /// Saklı damgalar arasındaki farkları okunur satırlara çevirmek için kurulan ileti kümesi.
    /// </summary>
    public static JsonObject IletiKumesi(WorkspaceState durum) => Kur(durum, static (nesne, c) => YerelDugum(nesne, c));

    /// <summary>
    /// Both trees share these steps, so the cached message set and a fresh one have the same shape
    /// when Karsilastir walks them. dugum receives the object and the names to drop.
    /// </summary>
    private static JsonObject Kur(WorkspaceState durum, Func<object, string[], JsonNode> dugum)
    {
        ArgumentNullException.ThrowIfNull(durum);
        // Materials, Anchors, LineLoads, Settings, Seismic, Search and WaterUnitWeight are removed
        // from the captured project here and added below as separate keys read straight from
        // durum. The other names in CikarilanNitelikler (results, counters, board and view state)
        // do not reach the tree at all.
        var anlam = dugum(ProjectStore.Capture(durum, string.Empty), CikarilanNitelikler);
        if (anlam is JsonObject nesne2)
        {
            // When the captured node still carries a CalculationText object, the four names in
            // AltNesnedenCikarilanlar are also stripped inside it.
            if (nesne2[nameof(WorkspaceState.CalculationText)] is JsonObject bodyWrapper)
            {
                foreach (var n in AltNesnedenCikarilanlar)
                {
                    bodyWrapper.Remove(n);
                }
            }

            // A DeflectionDatumDepth object whose HasValue is missing, not a boolean, or false is
            // replaced by just {HasValue:false}, so whatever else an empty value carries cannot
            // change the tree. A true HasValue keeps the node as it is.
            if (nesne2[nameof(WorkspaceState.DeflectionDatumDepth)] is JsonObject dd)
            {
                var have = dd[nameof(Nullable<int>.HasValue)] as JsonValue;
                bool hv = have != null && have.TryGetValue<bool>(out var bv) && bv;
                if (!hv)
                {
                    nesne2[nameof(WorkspaceState.DeflectionDatumDepth)] = new JsonObject
                    {
                        [nameof(Nullable<int>.HasValue)] = false,
                    };
                }
            }
        }

        // Materials are converted with nothing dropped at their top level, then the names in
        // MalzemedenCikarilanlar are stripped throughout their subtree.
        var sayi = dugum(durum.Materials, []);
        OrtakDamga.HerYerdenCikar(sayi, MalzemedenCikarilanlar);
        // The captured project goes under the Result key, next to the seven parts taken directly
        // from durum. Both trees use this key order, which is the order Karsilastir visits them
        // in.
        var sonuc = new JsonObject
        {
            [nameof(WorkspaceState.Result)] = anlam,
            [nameof(WorkspaceState.Materials)] = sayi,
            [nameof(WorkspaceState.Anchors)] = dugum(durum.Anchors, []),
            [nameof(WorkspaceState.LineLoads)] = dugum(durum.LineLoads, []),
            [nameof(WorkspaceState.Settings)] = dugum(durum.Settings, []),
            [nameof(WorkspaceState.Seismic)] = dugum(durum.Seismic, []),
            [nameof(WorkspaceState.Search)] = dugum(durum.Search, []),
            [nameof(WorkspaceState.WaterUnitWeight)] = dugum(durum.WaterUnitWeight, []),
        };
        // Id is removed last, across the whole tree, so identifiers alone do not make two states
        // differ.
        OrtakDamga.HerYerdenCikar(sonuc, ["Id"]);
        return sonuc;
    }

    /// <summary>
    /// Nesne türlerinden temsilci türündeki ve yazılamayan nitelikleri çıkarır.
    /// </summary>
    private static void GereksizNitelikleriAt(JsonTypeInfo bilgi)
    {
        // Only object contracts have properties to trim. Collections, dictionaries and plain
        // values pass through unchanged.
        if (bilgi.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }

        // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
        for (int n = bilgi.Properties.Count - 1; n >= 0; n--)
        {
            var p = bilgi.Properties[n];
            // Delegate-typed members and members without a setter, such as computed ones, are left
            // out of the message set.
            if (typeof(Delegate).IsAssignableFrom(p.PropertyType) || p.Set == null)
            {
                bilgi.Properties.RemoveAt(n);
            }
        }
    }

    /// <summary>
    /// Nesneyi bu sınıfın seçenekleriyle JSON düğümüne çevirir ve verilen nitelikleri üst düzeyden çıkarır.
    /// </summary>
    private static JsonNode YerelDugum(object? nesne, string[] cikarilacaklar)
    {
        // A null object becomes the JSON string "null", not a JSON null, so DegerMetni shows it as
        // that text.
        if (nesne == null) return JsonValue.Create("null")!;
        // The runtime type is used so that members of derived types are written too. A null result
        // is replaced by the string "bos".
        var raw = JsonSerializer.SerializeToNode(nesne, nesne.GetType(), Secenekler)
            ?? JsonValue.Create("bos")!;
        // Only top-level names are removed; nested members with the same names stay.
        if (raw is JsonObject yer) foreach (var n in cikarilacaklar) yer.Remove(n);
        return raw;
    }

    /// <summary>
    /// Hashes the Kume tree and adds SurumOneki. Every stamp computed here also gets its message
    /// set cached for Degisenler.
    /// </summary>
    public static string Hesapla(WorkspaceState durum)
    {
        var d = SurumOneki + OrtakDamga.Ozet([Kume(durum)]);
        // Because caching happens here, Degisenler can explain only stamps made by this method in
        // the current process that are still among the last OnbellekKapasitesi entries.
        Onbellege(d, durum);
        return d;
    }

    /// <summary>
    /// Older stamp form: no prefix, the shorter EskiCikarilanlar list, and no CalculationText or
    /// DeflectionDatumDepth trimming. The names in HerYerdenCikarilanlar are then removed
    /// throughout.
    /// </summary>
    public static string EskiBicimHesapla(WorkspaceState durum)
    {
        ArgumentNullException.ThrowIfNull(durum);
        var anlam = new JsonObject
        {
            [nameof(WorkspaceState.Result)] = OrtakDamga.Dugum(ProjectStore.Capture(durum, string.Empty), EskiCikarilanlar),
            [nameof(WorkspaceState.Materials)] = OrtakDamga.Dugum(durum.Materials),
            [nameof(WorkspaceState.Anchors)] = OrtakDamga.Dugum(durum.Anchors),
            [nameof(WorkspaceState.LineLoads)] = OrtakDamga.Dugum(durum.LineLoads),
            [nameof(WorkspaceState.Settings)] = OrtakDamga.Dugum(durum.Settings),
            [nameof(WorkspaceState.Seismic)] = OrtakDamga.Dugum(durum.Seismic),
            [nameof(WorkspaceState.Search)] = OrtakDamga.Dugum(durum.Search),
            [nameof(WorkspaceState.WaterUnitWeight)] = OrtakDamga.Dugum(durum.WaterUnitWeight),
        };
        OrtakDamga.HerYerdenCikar(anlam, HerYerdenCikarilanlar);
        return OrtakDamga.Ozet([anlam]);
    }

    /// <summary>
    /// Önekini taşımayan eski biçimli bir saklı damga için yeni damgayı hesaplar; diğer durumlarda saklı damgayı döndürür.
    /// </summary>
    public static string Goc(string? sakliDamga, WorkspaceState durum)
        => sakliDamga is not null && !YeniBicim(sakliDamga) ? Hesapla(durum) : sakliDamga!;

    /// <summary>
    /// <paramref name="damga"/> <see cref="SurumOneki"/> ile mi başlıyor?
    /// </summary>
    public static bool YeniBicim(string? damga) => damga is not null && damga.StartsWith(SurumOneki, StringComparison.Ordinal);

    /// <summary>
    /// Guards Onbellek and Sira together so the map and its eviction queue stay in step.
    /// </summary>
    private static readonly object Kilit = new();

    /// <summary>
    /// Hesaplanan damgalara ait ileti kümeleri; yalnız <see cref="Degisenler"/> için tutulur.
    /// </summary>
    private static readonly Dictionary<string, JsonObject> Onbellek = new(StringComparer.Ordinal);

    /// <summary>
    /// Insertion order of cached stamps. Each key is enqueued only once, on first insert, so the
    /// oldest stamp is evicted first.
    /// </summary>
    private static readonly Queue<string> Sira = new();

    /// <summary>
    /// The message set is built outside the lock to keep the lock short. Two threads may both build
    /// one for the same stamp; the second check keeps only the first.
    /// </summary>
    private static void Onbellege(string damga, WorkspaceState durum)
    {
        lock (Kilit)
        {
            if (Onbellek.ContainsKey(damga))
            {
                return;
            }
        }

        var ileti = IletiKumesi(durum);
        lock (Kilit)
        {
            if (!Onbellek.ContainsKey(damga))
            {
                Onbellek[damga] = ileti;
                // Beyond OnbellekKapasitesi (32) entries the oldest stamp is dropped, so the 33rd
                // distinct stamp evicts the first.
                Sira.Enqueue(damga);
                while (Sira.Count > OnbellekKapasitesi) Onbellek.Remove(Sira.Dequeue());
            }
        }
    }

    /// <summary>
    /// Returns at most enFazla change lines plus a remainder line, or nothing when the stored stamp
    /// has no prefix or its message set is no longer cached.
    /// </summary>
    public static IReadOnlyList<string> Degisenler(string? sakliDamga, WorkspaceState durum, int enFazla = 3)
    {
        ArgumentNullException.ThrowIfNull(durum);
        if (!YeniBicim(sakliDamga))
        {
            return [];
        }

        JsonObject? eski;
        lock (Kilit)
        {
            // YeniBicim has already ruled out null here.
            Onbellek.TryGetValue(sakliDamga!, out eski);
        }

        if (eski is not null)
        {
            // The current side is rebuilt on each call; only the stored side comes from the cache.
            return Farklar(eski, IletiKumesi(durum), enFazla);
        }

        // An evicted or unknown stamp yields no lines, which EskimisMetniAyrintili turns into the
        // plain EskimisMetni.
        return [];
    }

    /// <summary>
    /// İki ileti kümesi arasındaki farkları en fazla <paramref name="enFazla"/> satır ve bir kalan sayısı olarak verir.
    /// </summary>
    public static IReadOnlyList<string> Farklar(JsonNode eski, JsonNode yeni, int enFazla = 3)
    {
        var bulunanlar = new List<string>();
        Karsilastir(eski, yeni, string.Empty, bulunanlar);
        // Different paths can give the same text; for example, every changed field under one
        // matched entity gives the same lf line. Duplicates are dropped and first-seen order is
        // kept.
        bulunanlar = [.. bulunanlar.Distinct(StringComparer.Ordinal)];
        if (bulunanlar.Count <= enFazla)
        {
            return bulunanlar;
        }

        // With seven distinct lines and enFazla 3, the result is the first three lines followed by
        // "(+4)".
        var sonuc = bulunanlar.Take(enFazla).ToList();
        sonuc.Add("(+" + (bulunanlar.Count - enFazla).ToString(CultureInfo.CurrentCulture) + ")");
        return sonuc;
    }

    private static void Karsilastir(JsonNode? eski, JsonNode? yeni, string yol, List<string> bulunanlar)
    {
        // Once more than 50 lines exist nothing more is collected, so one walk yields at most 51
        // lines before duplicates are removed.
        if (bulunanlar.Count > 50)
        {
            return;
        }

        // Equal subtrees are skipped whole, so unchanged parts produce no lines.
        if (JsonNode.DeepEquals(eski, yeni))
        {
            return;
        }

        if (eski is JsonObject e && yeni is JsonObject f)
        {
            // Inside a matched entity (a path containing, for example, Anchors[2]), a changed
            // TablesComplete is reported as a single line and the rest of the object is not
            // walked. This applies only when the new value does not read as the status text that
            // DurumMetni gives for Name.
            if (VarlikDeseni.IsMatch(yol + "." + nameof(AnalysisResult.TablesComplete)) &&
                !JsonNode.DeepEquals(e[nameof(AnalysisResult.TablesComplete)], f[nameof(AnalysisResult.TablesComplete)]) &&
                DurumMetni(f[nameof(AnalysisResult.TablesComplete)]) != OrtakDil.C(nameof(OrtakDil.es)))
            {
                bulunanlar.Add(Aciklama(yol + "." + nameof(AnalysisResult.TablesComplete), e[nameof(AnalysisResult.TablesComplete)], f[nameof(AnalysisResult.TablesComplete)]));
                return;
            }

            // Keys are the old object's keys followed by those found only in the new one. A key
            // missing on one side compares against null and ends up in Aciklama.
            foreach (string n in e.Select(static u => u.Key).Concat(f.Select(static u => u.Key)).Distinct(StringComparer.Ordinal).ToList())
            {
                Karsilastir(e[n], f[n], yol.Length == 0 ? n : yol + "." + n, bulunanlar);
            }

            return;
        }

        if (eski is JsonArray x && yeni is JsonArray y)
        {
            // A length change is reported as one added or removed count under the nearest labelled
            // parent, and elements are not compared. For example, going from 2 to 5 elements gives
            // kx with 3.
            if (x.Count != y.Count)
            {
                bulunanlar.Add(y.Count > x.Count
                    ? OrtakDil.K(nameof(OrtakDil.kx), UstEtiket(yol), y.Count - x.Count)
                    : OrtakDil.K(nameof(OrtakDil.kv), UstEtiket(yol), x.Count - y.Count));
                return;
            }

            for (int n = 0; n < x.Count; n++)
            {
                // Elements are compared by position and numbered from 1, so the first anchor is
                // Anchors[1]. VarlikDeseni and Etiket read this same form.
                Karsilastir(x[n], y[n], yol + "[" + (n + 1).ToString(CultureInfo.InvariantCulture) + "]", bulunanlar);
            }

            return;
        }

        // Anything else becomes one line: a changed scalar, or a change of kind such as an object
        // turning into a value.
        bulunanlar.Add(Aciklama(yol, eski, yeni));
    }

    private static string Aciklama(string yol, JsonNode? eski, JsonNode? yeni)
    {
        // The pattern is not anchored, so any path containing a listed section with an index
        // matches. Group 1 is the section name, not the index.
        var eslesme = VarlikDeseni.Match(yol);
        if (eslesme.Success)
        {
            string varlik = eslesme.Groups[1].Value;
            // The last dot segment decides the wording. With no dot, LastIndexOf gives -1 and the
            // whole path is used.
            switch (yol[(yol.LastIndexOf('.') + 1)..])
            {
                case nameof(AnalysisResult.TablesComplete):
                    return OrtakDil.K(nameof(OrtakDil.ky), varlik, DurumMetni(yeni), DurumMetni(eski));
                case nameof(WorkspaceState.Anchors):
                {
                    // TamSayi gives -1 when a side is missing or not a number, and that selects
                    // the removal, addition or move wording. Positions are shown from 1, so old 0
                    // and new 2 read as 1 and 3.
                    int eskiSira = TamSayi(eski), yeniSira = TamSayi(yeni);
                    if (yeniSira < 0)
                    {
                        return OrtakDil.K(nameof(OrtakDil.ki), varlik);
                    }

                    if (eskiSira < 0)
                    {
                        return OrtakDil.K(nameof(OrtakDil.kz), varlik, yeniSira + 1);
                    }

                    return OrtakDil.K(nameof(OrtakDil.la), varlik, eskiSira + 1, yeniSira + 1);
                }
                case nameof(WorkspaceState.LineLoads):
                    return OrtakDil.K(nameof(OrtakDil.lb), varlik, DegerMetni(eski), DegerMetni(yeni));
                default:
                    return OrtakDil.K(nameof(OrtakDil.lf), varlik);
            }
        }

        string etiket = Etiket(yol);
        // A last segment with no known label is reported through its nearest known parent rather
        // than by raw name and values.
        if (BilinmeyenAlan(yol))
        {
            return OrtakDil.K(nameof(OrtakDil.kk), UstEtiket(yol));
        }

        // Example: Settings.Name changing from A to B reads as the Settings label, then › Ad, then
        // ": A → B".
        return etiket + ": " + DegerMetni(eski) + " → " + DegerMetni(yeni);
    }

    /// <summary>
    /// Rounds a numeric node to the nearest integer; any other node gives -1.
    /// </summary>
    private static int TamSayi(JsonNode? deger)
        => deger is JsonValue d && d.TryGetValue<double>(out var e) ? (int)Math.Round(e) : -1;

    /// <summary>Durum değerini dil anahtarı üzerinden okunur metne çevirir.</summary>
    private static string DurumMetni(JsonNode? d)
    {
        // Missing or non-string values are treated as an empty string, so they fall through to the
        // un text.
        var c = d is JsonValue c2 && c2.TryGetValue<string>(out var v) ? v ?? string.Empty : string.Empty;
        return c switch
        {
            nameof(WorkspaceState.Name) => OrtakDil.C(nameof(OrtakDil.es)),
            nameof(WorkspaceState.LoadPath) => OrtakDil.C(nameof(OrtakDil.em)),
            nameof(WorkspaceState.CalculationText) => OrtakDil.C(nameof(OrtakDil.ej)),
            nameof(WorkspaceState.CalculationId) => OrtakDil.C(nameof(OrtakDil.op)),
            nameof(WorkspaceState.Result) => OrtakDil.C(nameof(OrtakDil.nz)),
            _ => OrtakDil.C(nameof(OrtakDil.un)),
        };
    }

    /// <summary>Yolun son kesimi adı bilinmeyen bir alan mı?</summary>
    private static bool BilinmeyenAlan(string yol)
    {
        // A single-segment path never counts as unknown. For Settings.Foo[1], the last name is
        // Foo, which has no label, so the path is unknown.
        string[] parcalar = yol.Split('.');
        if (parcalar.Length < 2)
        {
            return false;
        }

        string son = parcalar[^1];
        int dizin = son.IndexOf('[');
        string ad = dizin < 0 ? son : son[..dizin];
        return ad.Length > 0 && AlanEtiketi(ad) == null;
    }

    /// <summary>Yolun adı bilinen kesimlerine kadar olan kısmının etiketi.</summary>
    private static string UstEtiket(string yol)
    {
        string[] parcalar = yol.Split('.');
        // The first segment is kept without checking. n stops at the first later segment with no
        // label, or at the end of the path.
        int n = 1;
        for (; n < parcalar.Length; n++)
        {
            int dizin = parcalar[n].IndexOf('[');
            if (AlanEtiketi(dizin < 0 ? parcalar[n] : parcalar[n][..dizin]) == null)
            {
                break;
            }
        }

        string ust = string.Join(".", parcalar.Take(n));
        int koseli = ust.LastIndexOf('[');
        // A trailing index on the kept part is cut only when the walk stopped early. For example,
        // Result.Name[2].Foo keeps Result.Name[2] and then trims it to Result.Name.
        if (n < parcalar.Length && koseli > ust.LastIndexOf('.') && koseli > 0 && n > 1)
        {
            ust = ust[..koseli];
        }

        return Etiket(ust);
    }

    /// <summary>JSON değerini en fazla 40 karakterlik okunur metne çevirir.</summary>
    private static string DegerMetni(JsonNode? d)
    {
        if (d == null)
        {
            return "—";
        }

        if (d is JsonValue c)
        {
            // Numbers are tried first and use the current culture, so 0.5 may read as 0,5.
            if (c.TryGetValue<double>(out var sayi))
            {
                return sayi.ToString("G", CultureInfo.CurrentCulture);
            }

            if (c.TryGetValue<bool>(out var mantik))
            {
                return OrtakDil.C(mantik ? nameof(OrtakDil.ev) : nameof(OrtakDil.hy));
            }

            if (c.TryGetValue<string>(out var metin))
            {
                if (!string.IsNullOrEmpty(metin))
                {
                    // Strings longer than 40 characters are cut to 40 characters plus an ellipsis;
                    // an empty string shows as two quotes.
                    return metin.Length <= 40 ? metin : metin[..40] + "…";
                }

                return "\"\"";
            }
        }

        // Objects, arrays and any other values show their compact JSON, cut the same way.
        string json = d.ToJsonString();
        return json.Length <= 40 ? json : json[..40] + "…";
    }

    /// <summary>
    /// Size limit for the first-in, first-out eviction in Onbellege.
    /// </summary>
    private const int OnbellekKapasitesi = 32;

    /// <summary>
    /// Bir durum yolunu okunur etikete çevirir. Adı bilinmeyen kesimler olduğu gibi gösterilir.
    /// </summary>
    public static string Etiket(string yol)
    {
        if (string.IsNullOrEmpty(yol))
        {
            return OrtakDil.C(nameof(OrtakDil.ak));
        }

        // The first segment ends at the first dot or bracket.
        int bitis = yol.IndexOfAny(['.', '[']);
        string baslangic = bitis < 0 ? yol : yol[..bitis];
        string kalan = bitis < 0 ? string.Empty : yol[bitis..];
        string? alan = baslangic switch
        {
            nameof(WorkspaceState.Materials) => nameof(OrtakDil.ih),
            nameof(WorkspaceState.Anchors) => nameof(OrtakDil.bf),
            nameof(WorkspaceState.LineLoads) => nameof(OrtakDil.lc),
            _ => null,
        };

        int dizAcilma = kalan.IndexOf(']');
        string sonuc;
        // An indexed Materials, Anchors or LineLoads entry with a non-empty index is labelled
        // through its format key with the index text. For example, Anchors[2].Name gives the bf
        // text for 2, then › Ad.
        if (alan is not null && kalan.StartsWith('[') && dizAcilma > 1)
        {
            sonuc = OrtakDil.K(alan, kalan[1..dizAcilma]);
            kalan = kalan[(dizAcilma + 1)..];
        }
        else
        {
            // Otherwise the section label is used, and any bracket after it stays in the remaining
            // text.
            sonuc = BolumEtiketi(baslangic);
        }

        kalan = kalan.TrimStart('.');
        if (kalan.Length == 0)
        {
            return sonuc;
        }

        // Remaining segments are labelled one by one and keep any index suffix; names without a
        // label stay as written.
        var alt = kalan.Split('.').Select(static t =>
        {
            int dizin = t.IndexOf('[');
            string ad = dizin < 0 ? t : t[..dizin];
            return (AlanEtiketi(ad) ?? ad) + (dizin >= 0 ? t[dizin..] : string.Empty);
        });
        return sonuc + " › " + string.Join(".", alt);
    }

    private static string BolumEtiketi(string bolum)
    {
        // Unknown section names are returned unchanged.
        return bolum switch
        {
            nameof(WorkspaceState.Result) => OrtakDil.C(nameof(OrtakDil.li)),
            nameof(WorkspaceState.Materials) => OrtakDil.C(nameof(OrtakDil.ig)),
            nameof(WorkspaceState.Anchors) => OrtakDil.C(nameof(OrtakDil.be)),
            nameof(WorkspaceState.LineLoads) => OrtakDil.C(nameof(OrtakDil.ld)),
            nameof(WorkspaceState.Settings) => OrtakDil.C(nameof(OrtakDil.lj)),
            nameof(WorkspaceState.Seismic) => OrtakDil.C(nameof(OrtakDil.lk)),
            nameof(WorkspaceState.Search) => OrtakDil.C(nameof(OrtakDil.ll)),
            nameof(WorkspaceState.WaterUnitWeight) => "γw",
            _ => bolum,
        };
    }

    private static string? AlanEtiketi(string ad)
    {
        // A null result marks a name as unknown for BilinmeyenAlan and UstEtiket. "x" maps to
        // itself, so it counts as known.
        return ad switch
        {
            nameof(WorkspaceState.Name) => "Ad",
            nameof(WorkspaceState.LoadPath) => "Yol",
            nameof(WorkspaceState.SeismicWarningKey) => "Uyarı",
            nameof(WorkspaceState.BoardPath) => "Pano yolu",
            nameof(WorkspaceState.BoardText) => "Pano",
            nameof(WorkspaceState.WorkspaceResultsEditCount) => "Sayaç",
            nameof(WorkspaceState.CalculationId) => OrtakDil.C(nameof(OrtakDil.op)),
            nameof(WorkspaceState.SearchResult) => OrtakDil.C(nameof(OrtakDil.lq)),
            nameof(WorkspaceState.WorkspaceEditCount) => OrtakDil.C(nameof(OrtakDil.lr)),
            nameof(WorkspaceState.LastMutationWasResultInvalidating) => OrtakDil.C(nameof(OrtakDil.me)),
            nameof(WorkspaceState.HasBoard) => OrtakDil.C(nameof(OrtakDil.if_)),
            nameof(WorkspaceState.RestoredMutationToken) => OrtakDil.C(nameof(OrtakDil.ib)),
            nameof(WorkspaceState.DeflectionDatumDepth) => OrtakDil.C(nameof(OrtakDil.lp)),
            nameof(Nullable<int>.HasValue) or nameof(WorkspaceState.IsSolved) => OrtakDil.C(nameof(OrtakDil.lo)),
            nameof(WorkspaceState.CalculationText) => OrtakDil.C(nameof(OrtakDil.ej)),
            nameof(WorkspaceState.SeismicStatusKey) => OrtakDil.C(nameof(OrtakDil.kl)),
            "x" => "x",
            _ => null,
        };
    }

    /// <summary>
    /// Fallback wording used by EskimisMetniAyrintili when no change lines are available.
    /// </summary>
    public static string EskimisMetni => OrtakDil.Pick(nameof(OrtakDil.ks), nameof(OrtakDil.lt));

    /// <summary>
    /// Değişen girdiler biliniyorsa onları sayan ayrıntılı metin; bilinmiyorsa <see cref="EskimisMetni"/>.
    /// </summary>
    public static string EskimisMetniAyrintili(IReadOnlyList<string> degisenler)
        => degisenler is { Count: > 0 } ? OrtakDil.K(nameof(OrtakDil.kt), string.Join(", ", degisenler)) : EskimisMetni;

    /// <summary>
    /// Used by both Karsilastir and Aciklama. It matches a listed section followed by a bracketed
    /// number anywhere in a path.
    /// </summary>
    private static readonly Regex VarlikDeseni = new(@"(Name|Materials|Anchors|LineLoads|Settings|Seismic|Search|WaterUnitWeight)\[(\d+)\]",
        RegexOptions.CultureInvariant);
}
