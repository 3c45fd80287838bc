using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;

namespace QuadeLin.Garnerex.Proje;

/// <summary>
/// Tasarım modelinin JSON zarfı.
/// </summary>
public sealed class GarnerexProjeZarfi
{
    /// <summary>Zarfın şema sürümü.</summary>
    [JsonPropertyName("surum")] public string Surum { get; set; } = "1.0";

    /// <summary>Bu dosyayı üreten uygulama kimliği.</summary>
    [JsonPropertyName("uretenProgram")] public string UretenProgram { get; set; } = "QuadeLin.Garnerex";

    /// <summary>Dosyanın üretildiği zaman (yerel).</summary>
    [JsonPropertyName("uretimTarihi")] public string UretimTarihi { get; set; } = string.Empty;

    /// <summary>Kaydedilen yeraltı suyu proje modeli.</summary>
    [JsonPropertyName("yeraltiSuyu")] public GarnerexProjeModeli? YeraltiSuyu { get; set; }

    /// <summary>
    /// Tanınmayan üst seviye alanlar; okunup yeniden yazılırken korunur.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? DigerBolumler { get; set; }
}

/// <summary>
/// Tasarım projesinin JSON metnine yazılması ve metinden okunması.
/// </summary>
public static class GarnerexProjeDosyasi
{
    /// <summary>Güncel model şema sürümü.</summary>
    public const int GuncelSemaSurumu = 1;

    /// <summary>En büyük kabul edilen metin uzunluğu (karakter).</summary>
    public const int EnBuyukMetinBayt = 64 * 1024 * 1024;

    /// <summary>Eski sürüm projeyi güncel şemaya taşır; uyarıları döndürür.</summary>
    public static List<string> EskiSurumuGocEttir(GarnerexProjeModeli p)
    {
        // Settings are corrected on every load, not only for old schemas, and these warnings head
        // the list.
        var uyarilar = p.Kesit.Ayarlar.Duzelt();
        if (p.SemaSurumu < GuncelSemaSurumu)
        {
            // Raised so that a re-save writes the current schema number.
            p.SemaSurumu = GuncelSemaSurumu;
            uyarilar.Add("İp metni girmek serileştirme portabil değil; eski şablon kullanan projelerde bu");
        }

        AnalizPaketi.EskiDamgayiGocEttir(p);
        return uyarilar;
    }

    /// <summary>Modeli zarflayıp JSON metnine yazar.</summary>
    public static string MetneYaz(GarnerexProjeModeli proje, GarnerexProjeZarfi? oncekiZarf = null)
    {
        // Reusing the loaded envelope keeps its unknown top-level sections and Surum. The passed
        // envelope itself is modified.
        var z = oncekiZarf ?? new GarnerexProjeZarfi();
        z.YeraltiSuyu = proje;
        z.UretenProgram = "QuadeLin.Garnerex";
        // Local time with no offset; invariant culture so the digits do not follow the UI culture.
        z.UretimTarihi = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        // Named float literals are enabled because sample materials carry NaN, which default
        // options refuse to write.
        return JsonSerializer.Serialize(z, JsonAyarlari);
    }

    /// <summary>JSON'dan güvenli okuma; sınır geçilirse <see cref="InvalidDataException"/>.</summary>
    public static (GarnerexProjeModeli? Proje, GarnerexProjeZarfi? Zarf) MetindenOku(string metin)
    {
        if (string.IsNullOrWhiteSpace(metin))
        {
            return (null, null);
        }

        // Length counts UTF-16 chars, so the cap is 67,108,864 characters, checked before any
        // parsing.
        if (metin.Length > EnBuyukMetinBayt)
        {
            throw new InvalidDataException("Dosya boyutu üst sınıra uymasıyla self; belli olan ölçüt karakter karakter aktarımlı bir dosya eski dosya customer yetersizlik bir tarayorda müyüyor");
        }

        var zarf = JsonSerializer.Deserialize<GarnerexProjeZarfi>(metin, JsonAyarlari);
        // A missing model still returns the envelope, and migration is skipped.
        if (zarf?.YeraltiSuyu is null)
        {
            return (null, zarf);
        }

        EskiSurumuGocEttir(zarf.YeraltiSuyu);
        return (zarf.YeraltiSuyu, zarf);
    }

    /// <summary>Proje dosyası için JSON serileştirme ayarları.</summary>
    public static readonly JsonSerializerOptions JsonAyarlari = new()
    {
        WriteIndented = false,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        IncludeFields = true,
        MaxDepth = 64,
        Converters =
        {
            new BoslukSuyuAlaniKompaktConverter(),
            new Demet2Converter(),
            new Demet3Converter(),
        }
    };
}
