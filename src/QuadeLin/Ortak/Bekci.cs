using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Ortak;

/// <summary>
/// Bekçi tablosundaki tek satır: hücre metinleri ve satırın vurgulanıp vurgulanmayacağı.
/// </summary>
public sealed record BekciSatiri(IReadOnlyList<string> Hucreler, bool Vurgulu);

/// <summary>Bekçi tablosunun başlıkları ile satırları.</summary>
public sealed class BekciBulgusu
{
    /// <summary>
    /// An unset Seviye takes the enum's default value. Gosterilmeli and EngelVarMi test only for
    /// Riskli.
    /// </summary>
    public BekciSeviyesi Seviye { get; init; }
    /// <summary>
    /// Only Riskli is shown; Sinirda and Denetlenmedi findings never appear in Gosterilecekler.
    /// </summary>
    public bool Gosterilmeli => Seviye == BekciSeviyesi.Riskli;
    public string Baslik { get; init; } = ".";
    public string Cephe { get; init; } = string.Empty;
    public string Mesaj { get; init; } = string.Empty;
    /// <summary>
    /// These lists are get-only and created here, so they are never null. Callers fill them in
    /// place after construction.
    /// </summary>
    public List<string> Oneriler { get; } = new(); public List<string> Basliklar { get; } = new();
    public List<BekciSatiri> Satirlar { get; } = new();
    /// <summary>Bekçinin fikrini bir cümleye indiren yazılı özet.</summary>
    public string Serh { get; set; } = string.Empty;
}

/// <summary>
/// Sonuç sayfalarının ortak nöbeti: bekçi çıktılarını toplar, "bu sonucu kullanabilir miyim?" sorusunu
/// yanıtlar.
/// </summary>
public sealed class OrtakNobet
{
    /// <summary>
    /// Kept in insertion order. The same finding may be added twice and then counts twice.
    /// </summary>
    private readonly List<BekciBulgusu> _bulgular = new();

    /// <summary>Nöbete verilen bekçi çıktılarının kendi sırasıyla salt-okunur görünümü.</summary>
    public IReadOnlyList<BekciBulgusu> Bulgular => _bulgular;

    /// <summary>Bir bekçi çıktısını nöbete katar. Boş bulguyu nöbet kabul etmez.</summary>
    public OrtakNobet Ekle(BekciBulgusu bulgu)
    {
        // Null is rejected before reaching the list, so the queries below never meet null entries.
        ArgumentNullException.ThrowIfNull(bulgu);
        _bulgular.Add(bulgu);
        return this;
    }

    /// <summary>Birden çok bekçi çıktısını sırayla nöbete katar.</summary>
    public OrtakNobet Ekle(IEnumerable<BekciBulgusu> bulgular)
    {
        ArgumentNullException.ThrowIfNull(bulgular);
        // Each item goes through the single-item overload. A null inside the sequence throws
        // midway, leaving the items before it already added.
        foreach (BekciBulgusu b in bulgular) Ekle(b);
        return this;
    }

    /// <summary>En az bir esaslı engel var mı? (Riskli cephe.)</summary>
    public bool EngelVar => EngelVarMi(_bulgular);

    /// <summary>Kullanıcıya gösterilecek engeller — Gosterilmeli olanlar (sadece "Riskli").</summary>
    public IReadOnlyList<BekciBulgusu> Gosterilecekler => _bulgular.Where(static b => b.Gosterilmeli).ToList();

    /// <summary>Denetlenmemiş cepheler.</summary>
    public IReadOnlyList<BekciBulgusu> Denetlenmeyenler => _bulgular.Where(static b => b.Seviye == BekciSeviyesi.Denetlenmedi).ToList();

    /// <summary>
    /// "Bu sayfadaki sonucu rapora veya başka bir akışa koyabilir miyim?" sorusunu yanıtlar. Yalnızca
    /// <see cref="BekciSeviyesi.Riskli"/> engeller.
    /// </summary>
    public static bool EngelVarMi(IEnumerable<BekciBulgusu> bulgular)
        => bulgular != null && bulgular.Any(static b => b.Seviye == BekciSeviyesi.Riskli);

    /// <summary>
    /// Tek koşullu bekçi: <c>tamam</c> doğru ise <see cref="BekciSeviyesi.Uygun"/>,
    /// değilse <see cref="BekciSeviyesi.Riskli"/> seviyeli bir bulgu üretir.
    /// </summary>
    public static BekciBulgusu Kosul(bool tamam, string metin, string baslik = "Denetim")
        => new()
        {
            Baslik = baslik,
            Seviye = tamam ? BekciSeviyesi.Uygun : BekciSeviyesi.Riskli,
            Mesaj = metin ?? string.Empty
        };

    /// <summary>
    /// Bulguyu seviyesine göre işaretlenmiş tek satırlık metne çevirir.
    /// </summary>
    public static string Satir(BekciBulgusu b)
    {
        ArgumentNullException.ThrowIfNull(b);
        // Any level other than the three named ones, Denetlenmedi included, gets the open circle.
        var isaret = b.Seviye switch
        {
            BekciSeviyesi.Uygun => "✔ ",
            BekciSeviyesi.Riskli => "⚠ ",
            BekciSeviyesi.Sinirda => "· ",
            _ => "○ "
        };
        // A null Mesaj leaves just the mark, since string concatenation treats null as empty.
        return isaret + b.Mesaj;
    }

}

/// <summary>
/// JSON nesnesi üzerinden kanonik damga: nesne bir <see cref="System.Text.Json.Nodes.JsonNode"/>'a
/// çevrilir, istenen alan adları ayıklanır, ondan sonra SHA-256'lanır.
/// </summary>
public static class OrtakDamga
{
    /// <summary>
    /// These options are shared by serialization and by ToJsonString in Ozet. Changing any of them
    /// changes every stamp, so all previously stored stamps would compare as stale.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions Ayar = new()
    {
        // Girintisiz çıktı.
        WriteIndented = false,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
        // NaN, Infinity kabul edilir; reddetmek serileştirmede hata fırlatırdı.
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        // Döngüsel referanslar hata yerine kırpılır.
        ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles,
        // Temsilci tipli özellikler çıkarılır — kanonik damga yalnız veriye bakar, davranışa değil.
        TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver
        {
            Modifiers = { static tip => TemsilcileriAt(tip) }
        }
    };

    /// <summary>Temsilci tipli özellikleri nesnenin tipinden çıkarır — kanonik damga veriye bakar, davranışa değil.</summary>
    private static void TemsilcileriAt(System.Text.Json.Serialization.Metadata.JsonTypeInfo tip)
    {
        // Only object contracts have properties. Collections and primitive contracts pass through
        // unchanged.
        if (tip.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object)
        {
            return;
        }

        // The loop walks backwards so RemoveAt does not shift the indices of entries still to be
        // checked.
        for (int i = tip.Properties.Count - 1; i >= 0; i--)
        {
            // IsAssignableFrom matches Action, Func and any custom delegate type, since all derive
            // from Delegate.
            if (typeof(Delegate).IsAssignableFrom(tip.Properties[i].PropertyType))
            {
                tip.Properties.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Nesneyi JSON düğümüne çevirir; düğüm bir nesneyse <paramref name="cikarilacak"/> listesindeki
    /// üst seviye alanları ondan çıkarır.
    /// </summary>
    public static System.Text.Json.Nodes.JsonNode? Dugum(object nesne, params string[] cikarilacak)
    {
        if (nesne is null)
        {
            // A null object yields the JSON string value "null", not a JSON null literal, and is
            // hashed as such.
            return System.Text.Json.Nodes.JsonValue.Create("null");
        }

        // The runtime type is used rather than object, so properties declared on derived classes
        // are included.
        var node = System.Text.Json.JsonSerializer.SerializeToNode(nesne, nesne.GetType(), Ayar)
                   ?? System.Text.Json.Nodes.JsonValue.Create("JSONsuz");

        // Yalnız üst seviyedeki alanlar çıkarılır.
        if (node is System.Text.Json.Nodes.JsonObject obj)
        {
            // Only top-level keys are removed; same-named nested keys stay (HerYerdenCikar removes
            // those). Absent names are ignored, and a null list removes nothing.
            foreach (var alan in cikarilacak ?? System.Array.Empty<string>())
            {
                obj.Remove(alan);
            }
        }

        return node;
    }

    /// <summary>
    /// Verilen adlara sahip alanları düğümün her seviyesinden (iç nesneler ve diziler dahil) siler
    /// ve aynı düğümü döndürür.
    /// </summary>
    public static System.Text.Json.Nodes.JsonNode HerYerdenCikar(System.Text.Json.Nodes.JsonNode dugum, params string[] adlar)
    {
        ArgumentNullException.ThrowIfNull(dugum);
        // With null or empty names the node is returned as is, without being walked.
        if (adlar is null || adlar.Length == 0)
        {
            return dugum;
        }

        // Matching is ordinal and case-sensitive, so "Tarih" does not remove "tarih".
        var kumeler = new HashSet<string>(adlar, StringComparer.Ordinal);
        Gez(dugum, kumeler);
        return dugum;
    }

    private static void Gez(System.Text.Json.Nodes.JsonNode d, HashSet<string> adlar)
    {
        if (d is System.Text.Json.Nodes.JsonObject o)
        {
            // Keys are copied with ToList first, because removing from a JsonObject while
            // enumerating it throws.
            foreach (var anahtar in o.Select(static p => p.Key).Where(adlar.Contains).ToList())
            {
                o.Remove(anahtar);
            }

            // Recursion runs after removal, so subtrees under removed keys are never walked. JSON
            // null values match neither branch and are skipped.
            foreach (var p in o)
            {
                Gez(p.Value, adlar);
            }
        }
        else if (d is System.Text.Json.Nodes.JsonArray a)
        {
            // Array elements are descended into but never removed; only object properties are
            // deleted.
            foreach (var x in a)
            {
                Gez(x, adlar);
            }
        }
    }

    /// <summary>Düğümlerin SHA-256 kanonik parmakizini üretir.</summary>
    public static string Ozet(params System.Text.Json.Nodes.JsonNode[] dugumler)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var d in dugumler)
        {
            sb.Append(d.ToJsonString(Ayar));
            // The separator keeps node boundaries in the hash. Without it, nodes 1 and 23 would
            // hash the same as 12 and 3, since both concatenate to "123".
            sb.Append('\u001F'); // U+001F birim ayırıcı
        }

        // The result is 64 uppercase hex characters for the 32-byte SHA-256 digest.
        return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(sb.ToString())));
    }

    /// <summary>
    /// Nesneyi tek adımda <see cref="Dugum"/> → <see cref="Ozet"/> hattından geçirir.
    /// </summary>
    public static string Hesapla(object girdi, params string[] cikarilacak)
        => Ozet(Dugum(girdi, cikarilacak)!);
}

/// <summary>
/// Bir sonuç nesnesini, onu üreten girişlerin damgasıyla birlikte tutar; <c>Yaz</c> hem değeri hem
/// damgayı birlikte verir, parçalı bir durum bırakmaz. Güncel damgayla karşılaştırarak sonucun
/// eskiyip eskimediği sorulabilir.
/// </summary>
/// <typeparam name="T">Kaydedilen nesne.</typeparam>
public sealed class DamgaliSonuc<T> where T : class
{
    /// <summary>Son kaydedilen değer (<see langword="null"/> = henüz bir hesap yapılmadı).</summary>
    public T? Deger { get; private set; }

    /// <summary>
    /// Son değerin damgası; çağıranın <see cref="OrtakDamga"/> ile ürettiği değerdir,
    /// buradaki sınıf yalnız karşılaştırır.
    /// </summary>
    public string? Damga { get; private set; }

    /// <summary>
    /// Yeni bir değeri damgasıyla birlikte kaydeder. Damgayı çağıran oluşturur.
    /// </summary>
    public void Yaz(string damga, T deger)
    {
        // Both arguments are checked before either is assigned, so a failed call leaves the
        // previous value and stamp intact.
        ArgumentNullException.ThrowIfNull(damga);
        ArgumentNullException.ThrowIfNull(deger);
        Deger = deger;
        Damga = damga;
    }

    /// <summary>
    /// Kaydedilmiş bir değer var ve damgası şu anki damgayla aynı mı?
    /// </summary>
    public bool Guncel(string simdikiDamga) => Deger is not null && Damga is not null && Damga == simdikiDamga;

    /// <summary>
    /// Elinde eski (damgası eşleşmeyen) sonuç var mı?
    /// </summary>
    public bool Eskidi(string simdikiDamga) => Deger is not null && !Guncel(simdikiDamga);

    /// <summary>Elindeki sonucu ve damgasını siler.</summary>
    public void Temizle()
    {
        // After clearing, both Guncel and Eskidi return false for any stamp.
        Deger = null;
        Damga = null;
    }
}
