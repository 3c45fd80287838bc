using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Kopru;

/// <summary>Veri Raporu projesinin JSON zarfı içinde yazılması ve okunması.</summary>
public static class VeriRaporuProjeDosyasi
{
    /// <summary>Bağlı JSON modelinin güncel şema sürümü. Okurken SemaSurumu &lt; değer → göç.</summary>
    public const int GuncelSemaSurumu = 1;

    public static readonly JsonSerializerOptions JsonAyarlari = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        // "NaN"/"Infinity" dizgisi olarak yazılan double alanları geri okunabilsin.
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    /// <summary>Eski dosyadaki bilinen eksikleri güncel kurallara göre onarır:
    /// tasarım yönetmeliği kanonik kimliğe çözümlenir, log ölçeği ≤0 → 10 mm/m,
    /// eksik adlar ve numune numaraları tamamlanır, karot oranları yeniden hesaplanır.
    /// Göç notlarının listesini döner.</summary>
    public static List<string> EskiSurumuGocEttir(VeriRaporuProjesi p)
    {
        List<string> notlar = new();
        p.Ayarlar.TasarimYonetmeligi = OrtakYonetmelik.Duzelt(YonetmelikKapsami.VeriRaporu, p.Ayarlar.TasarimYonetmeligi);
        // A zero or negative scale falls back to 10 mm/m.
        if (p.Ayarlar.LogOlcegiMmPerM <= 0) p.Ayarlar.LogOlcegiMmPerM = 10;
        p.AdlariTamamla();
        foreach (var d in p.Sondajlar)
        {
            NumaralariTamamla(d.Numuneler);
            foreach (var k in d.Karotlar)
                Hesap.KarotOranlari.Hesapla(k);
        }
        foreach (var c in p.Cukurlar)
            NumaralariTamamla(c.Numuneler);
        // This runs on every load, so the schema number can only go up, never down. Newer schemas
        // are refused before they reach this point.
        if (p.SemaSurumu < GuncelSemaSurumu) p.SemaSurumu = GuncelSemaSurumu;
        return notlar;
    }

    public static void NumaralariTamamla(List<Numune> numuneler)
    {
        // Each sample type has its own number sequence. Positive numbers are kept, duplicates
        // included. Samples numbered 0 or below get the smallest free number, in depth order.
        // Example: with 1 and 3 taken, blanks at 2.0 m and 5.0 m get 2 and 4.
        foreach (var grup in numuneler.GroupBy(c => c.Tur))
        {
            var kullanilan = new HashSet<int>(grup
                .Where(c => c.No > 0).Select(c => c.No));
            int sayac = 1;
            foreach (var c in grup.OrderBy(c => c.UstM))
            {
                if (c.No > 0) continue;
                while (kullanilan.Contains(sayac)) sayac++;
                c.No = sayac;
                kullanilan.Add(sayac);
            }
        }
    }

    /// <summary>Ürünün okuyabildiği en yüksek zarf sürümü.</summary>
    public const string GuncelZarfSurumu = "1.0";

    public static string MetneYaz(VeriRaporuProjesi proje, VeriRaporuZarfi? oncekiZarf = null)
    {
        // Reusing the previous envelope keeps its other fields on save. The envelope that is
        // passed in is modified.
        var paket = oncekiZarf ?? new VeriRaporuZarfi();
        paket.VeriRaporu = proje;
        paket.UretenProgram = GeoteknikPro.Aktarim.UygulamaUyarlayicisi.EngineAdi;
        // Local time in a fixed format with the invariant culture, so the stamp does not change
        // with the machine's locale.
        paket.UretimTarihi = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        return JsonSerializer.Serialize(paket, JsonAyarlari);
    }

    /// <summary>İleri sürüm dosyaları zarf üzerinden denetlenir: ana sürüm büyükse
    /// ya da dahili şema daha yeniyse kesin engel iletisi döner; aynı ana sürümde
    /// daha yeni küçük sürüm yalnız uyarı üretir.</summary>
    public static string? IleriSurumEngeli(VeriRaporuZarfi zarf, out string? uyari)
    {
        uyari = null;
        // An empty or unparsable version skips the envelope check. System.Version also rejects a
        // single number such as "2". The schema check below still runs either way.
        if (!string.IsNullOrWhiteSpace(zarf.Surum)
            && System.Version.TryParse(zarf.Surum.Trim(), out var dosyaSurumu)
            && System.Version.TryParse(GuncelZarfSurumu, out var uygulamaSurumu))
        {
            if (dosyaSurumu.Major > uygulamaSurumu.Major)
                return OrtakDil.K("Bu dosya program sürüm {0} ile oluşturulmuş; bu sürümde düzenlenemez. Bu sürümle yeniden kaydedilirse dosyadaki daha yeni alanlar kaybolur — dosya aynen açılamaz.", zarf.Surum, GuncelZarfSurumu);
            // Only reached when the major versions match, so a greater version here means a newer
            // minor version and only produces a warning.
            if (dosyaSurumu > uygulamaSurumu)
                uyari = OrtakDil.K("Bu dosya daha yeni sürümle oluşturulmuş (dosya {0} > program {1}). Daha eski sürümde açıldığı için, daha yeni küçük sürüm alanları bu sefer okunmamış olabilir.", zarf.Surum, GuncelZarfSurumu);
        }
        if (zarf.VeriRaporu != null && zarf.VeriRaporu.SemaSurumu > GuncelSemaSurumu)
            return OrtakDil.K("Bu dosyanın dahili şeması (sürüm {0}) bu programın kullandığından (sürüm {1}) yenidir — eski program sürümünde bazı alanlar bilinmediği için sessizce atlanırdı. " +
                   "Bu sürümle yeniden kaydedilirse dosyadaki daha yeni alanlar kaybolur, dosya aynen açılamaz; daha yeni bir program sürümü kullanılmalıdır.", zarf.VeriRaporu.SemaSurumu, GuncelSemaSurumu);
        return null;
    }

    /// <summary>Doğrudan model okuma; zarf sarımı çözülür. İleri sürüm engelinde
    /// InvalidDataException fırlatılır.</summary>
    public static VeriRaporuProjesi? MetindenOku(string metin, List<string>? gocNotlari = null)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        var paket = JsonSerializer.Deserialize<VeriRaporuZarfi>(metin, JsonAyarlari);
        if (paket == null) return null;
        // This is checked before the null-model test, so a newer envelope is refused even when it
        // has no project.
        if (IleriSurumEngeli(paket, out var gocGuard) is { } rededildi)
            throw new InvalidDataException(rededildi);
        if (paket.VeriRaporu == null) return null;
        if (gocGuard != null) gocNotlari?.Add(gocGuard);
        // Migration runs on every load and edits the deserialized model in place.
        var notlar = EskiSurumuGocEttir(paket.VeriRaporu);
        gocNotlari?.AddRange(notlar);
        return paket.VeriRaporu;
    }
}
