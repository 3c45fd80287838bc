/*
 * Saves and loads a project as indented JSON inside a ProjeZarfi envelope. MetneYaz sets
 * AyarSurumu to 1 and records the local generation time before serializing. MetindenOku
 * deserializes the envelope and then repairs the model in a fixed order: regulation settings, area
 * with a 1e-6 tolerance, renumbering, SPT numbering, and finally settings migration. AyarGocu acts
 * only on models whose AyarSurumu is null, and MetneYaz always writes that value.
 */
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Proje;

/// <summary>Proje dosyası gidiş-dönüş.</summary>
public static class ProjeDosyasi
{
    /// <summary>
    /// Reading and writing share these options, so named float literals round-trip. Null properties
    /// are omitted on write.
    /// </summary>
    private static readonly JsonSerializerOptions Secenek = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    public static string MetneYaz(ProjeModeli proje)
    {
        // Mutates the caller's model. The version written here makes AyarGocu skip this project
        // when it is loaded again.
        proje.AyarSurumu = 1;
        // The time is local and uses the "s" sortable format, which carries no offset.
        ProjeZarfi zarf = new()
        {
            Iyilestirme = proje, UretenProgram = "GeoteknikPro", UretimTarihi = DateTime.Now.ToString("s", CultureInfo.InvariantCulture)
        };
        return JsonSerializer.Serialize(zarf, Secenek);
    }

    public static ProjeModeli? MetindenOku(string metin)
    {
        // Blank text returns null. Malformed JSON still throws from Deserialize.
        if (string.IsNullOrWhiteSpace(metin))
        {
            return null;
        }
        ProjeZarfi? zarf = JsonSerializer.Deserialize<ProjeZarfi>(metin, Secenek);
        // An envelope without a body gives null rather than an empty model.
        if (zarf?.Iyilestirme == null)
        {
            return null;
        }
        zarf.Iyilestirme.Ayarlar?.YonetmelikDuzelt();
        zarf.Iyilestirme.Alan.Duzelt(1e-6);
        zarf.Iyilestirme.NumaralariTazele();
        SptNumaralariniOnar(zarf.Iyilestirme);
        AyarGocu(zarf.Iyilestirme);
        return zarf.Iyilestirme;
    }

    /// <summary>Hiçbir SPT kaydında numara yoksa kayıtlar kota göre yukarıdan aşağıya 1'den numaralanır.</summary>
    private static void SptNumaralariniOnar(ProjeModeli proje)
    {
        List<SptKaydi>? kayitlar = proje.Zemin?.SptKayitlari;
        // If any record already has a positive number, no record is touched, including records
        // numbered 0.
        if (kayitlar == null || kayitlar.Count == 0 || kayitlar.Any(s => s.No > 0))
        {
            return;
        }
        // The highest KotM gets 1; for example, levels 10, 5 and 8 get 1, 3 and 2. The list's own
        // order is kept, and only the No values of the shared record objects change.
        var sirali = kayitlar.OrderByDescending(s => s.KotM).ToList();
        for (int i = 0; i < sirali.Count; i++)
        {
            sirali[i].No = i + 1;
        }
    }

    /// <summary>
    /// Eski projede yürürlükte olan ve artık değiştirilmiş varsayılanlar sessizce
    /// yeni anlamla açılmaz: zarfta (ayarSurumu yok) açık değer yoksa önceki varsayılan yerleştirilir ve
    /// notlara yazılır. Zaten-kaydedilmiş ayar değeri korunur.
    /// </summary>
    public static void AyarGocu(ProjeModeli p)
    {
        // Adds a note for each of two settings values and then sets the version, so the migration
        // runs at most once per model.
        if (p.AyarSurumu.HasValue || p.Ayarlar == null)
        {
            return;
        }
        if (p.Ayarlar.ArPaydasi == ArPaydasi.ToplamAlan)
        {
            p.GocNotlari.Add(OrtakDil.K("goc-ar-paydasi", new object[]{}));
        }
        if (p.Ayarlar.KgYontemi == KgYontemi.IkisiDe)
        {
            p.GocNotlari.Add(OrtakDil.K("goc-kg-yontemi", new object[]{}));
        }
        p.AyarSurumu = 1;
    }
}
