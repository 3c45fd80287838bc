/*
 * Converts a pile-foundation project to and from indented JSON inside an envelope that carries
 * version, producer and timestamp. Writing can reuse an envelope read earlier, so sections this
 * program does not know are written back unchanged. Reading returns the project only after schema
 * migration, area correction and renumbering.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Proje;

/// <summary>Proje dosyasından okunan/yazılan üst zarf. Tanınmayan bölümleri <see cref="DigerBolumler"/> içinde tutar.</summary>
public sealed class KazikProjeZarfi
{
    [JsonPropertyName("surum")]
    public string Surum { get; set; } = SurumBilgisi.ProgramSurumu;

    [JsonPropertyName("uretenProgram")]
    public string UretenProgram { get; set; } = SurumBilgisi.TamUrunAdi;

    [JsonPropertyName("uretimTarihi")]
    public string UretimTarihi { get; set; } = string.Empty;

    [JsonPropertyName("kazikTemelleri")]
    public KazikProjeModeli? KazikTemelleri { get; set; }

    /// <summary>Tanınmayan bölümler; yeniden yazılırken aynen korunur.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? DigerBolumler { get; set; }
}

/// <summary>Proje dosyasını metne yazar ve metinden okur.</summary>
public static class KazikProjeDosyasi
{
    /// <summary>Ayar/zemin şeması sürümü. Artarsa <see cref="EskiSurumuGocEttir"/> ona göre yapar.</summary>
    public const int GuncelSemaSurumu = 2;

    /// <summary>
    /// Used for both reading and writing. Relaxed escaping keeps non-ASCII letters readable, null
    /// properties are omitted, and NaN or Infinity round-trip as named literals.
    /// </summary>
    public static readonly JsonSerializerOptions JsonAyarlari = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    /// <summary>
    /// Eski projeyi yeni şemaya taşır ve yapılan değişiklikler için notlar döner.
    /// </summary>
    public static List<string> EskiSurumuGocEttir(KazikProjeModeli proje)
    {
        List<string> notlar = new();
        proje.Ayarlar.TasarimYonetmeligi = OrtakYonetmelik.Duzelt(
            YerellesmisMetinler.TasarimYonetmeligi,
            proje.Ayarlar.TasarimYonetmeligi);
        // The design code above is normalized on every call. Current projects return an empty note
        // list, and raising the version at the end means the steps below run only once.
        if (proje.SemaSurumu >= GuncelSemaSurumu)
        {
            return notlar;
        }

        // Overwrites whatever the old file held: YanYanaEtkilesim is switched on for the project
        // and KatiKilCevrimsel for every soil layer.
        proje.Ayarlar.YanYanaEtkilesim = true;
        foreach (ZeminTabakasi tabaka in proje.Zemin.Tabakalar)
        {
            tabaka.KatiKilCevrimsel = true;
        }

        proje.SemaSurumu = GuncelSemaSurumu;
        notlar.Add(OrtakDil.Sec(
            "Eski proje yeni hesap şemasına taşındı; solgun yanyana etkilesim ve döngüsel hesap anlamları açıkça kuruldu.",
            "Старый проект перенесен в новую расчетную схему; эффект соседей и циклический расчет включены явно."));
        return notlar;
    }

    public static string MetneYaz(KazikProjeModeli proje, KazikProjeZarfi? oncekiZarf = null)
    {
        // Passing the earlier envelope keeps its DigerBolumler and Surum, so unknown sections
        // survive a save.
        KazikProjeZarfi zarf = oncekiZarf ?? new KazikProjeZarfi();
        zarf.KazikTemelleri = proje;
        zarf.UretenProgram = SurumBilgisi.TamUrunAdi;
        // Local time with its UTC offset, formatted with the invariant culture so the output does
        // not depend on regional settings.
        zarf.UretimTarihi = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture);
        return JsonSerializer.Serialize(zarf, JsonAyarlari);
    }

    /// <summary>Metin boşsa ya da proje bölümü yoksa null döner. Çağrı tarafı durumu yorumlar.</summary>
    public static KazikProjeModeli? MetindenOku(string metin)
    {
        if (string.IsNullOrWhiteSpace(metin))
        {
            return null;
        }

        KazikProjeZarfi? zarf = JsonSerializer.Deserialize<KazikProjeZarfi>(metin, JsonAyarlari);
        // A literal null document or a missing kazikTemelleri section also gives null.
        if (zarf?.KazikTemelleri == null)
        {
            return null;
        }

        // Migration runs first, then Alan.Duzelt with 1e-06, then renumbering.
        EskiSurumuGocEttir(zarf.KazikTemelleri);
        zarf.KazikTemelleri.Alan.Duzelt(1e-06);
        // Dosyadaki sıra numaraları bozuksa yeniden kur.
        zarf.KazikTemelleri.NumaralariTazele();
        return zarf.KazikTemelleri;
    }
}
