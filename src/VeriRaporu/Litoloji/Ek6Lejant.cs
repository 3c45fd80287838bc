/*
 * Loads the Ek 6 legend records once from an embedded JSON array and finds them by id or code. It
 * resolves a layer's unit name, maps colour names to RGB triples and ACI numbers, and maps
 * lithology codes to hatch patterns.
 */
using System.Reflection;
using System.Text.Json;
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Litoloji;

/// <summary>
/// Ek 6 litoloji lejantı: gömülü JSON kaynağından yüklenen kayıtlar ile renk ve tarama eşlemeleri.
/// </summary>
public static class Ek6Lejant
{
    /// <summary>
    /// The default Lazy mode runs Yukle at most once, even under concurrent access. If Yukle
    /// throws, the exception is cached, and every later read of Tumu rethrows it.
    /// </summary>
    private static readonly Lazy<IReadOnlyList<LejantKaydi>> _liste = new(Yukle);

    public static IReadOnlyList<LejantKaydi> Tumu => _liste.Value;

    /// <summary>
    /// A user-entered name takes priority and is returned trimmed. Otherwise the name comes from
    /// the legend entry matching LejantId. If nothing matches, the result is an empty string.
    /// </summary>
    public static string BirimAdi(LogTabakasi t)
    {
        if (!string.IsNullOrWhiteSpace(t.KullaniciBirimAdi)) return t.KullaniciBirimAdi.Trim();
        var le = Bul(t.LejantId);
        return le != null ? OrtakDil.Metin(le.Ad) : string.Empty;
    }

    public static LejantKaydi? Bul(string? id)
    {
        // A null or blank id returns early without touching Tumu, so it never triggers the
        // resource load.
        if (string.IsNullOrWhiteSpace(id)) return null;
        // This is a linear scan with a trimmed, case-insensitive comparison. If ids are
        // duplicated, the first record in file order wins.
        foreach (var x in Tumu)
            if (string.Equals(x.Id, id.Trim(), StringComparison.OrdinalIgnoreCase))
                return x;
        return null;
    }

    public static LejantKaydi? KoddanBul(string? kod)
    {
        // This works like Bul but matches on Kod. A blank code returns null without loading the
        // list.
        if (string.IsNullOrWhiteSpace(kod)) return null;
        foreach (var x in Tumu)
            if (string.Equals(x.Kod, kod.Trim(), StringComparison.OrdinalIgnoreCase))
                return x;
        return null;
    }

    private static IReadOnlyList<LejantKaydi> Yukle()
    {
        // The resource name must match the embedded file exactly. A missing resource fails here
        // with InvalidOperationException.
        using var s = typeof(Ek6Lejant).Assembly.GetManifestResourceStream(
            "VeriRaporu.Litoloji.Lejant.ek6_lejant.json") ?? throw new InvalidOperationException("Ek6Lejant kaynağı yok");
        using var doc = JsonDocument.Parse(s);
        var list = new List<LejantKaydi>();
        // The root must be a JSON array. The properties kod, ad, kategori, cizim_cinsi and renk
        // are required, and GetProperty throws if one is absent. A JSON null in any of them
        // becomes an empty string. The properties sira and aci_derece default to 0, but they must
        // be integers when present.
        foreach (var el in doc.RootElement.EnumerateArray())
        {
            list.Add(new LejantKaydi(
                el.GetProperty("kod").GetString() ?? string.Empty,
                el.GetProperty("ad").GetString() ?? string.Empty,
                el.GetProperty("kategori").GetString() ?? string.Empty,
                el.GetProperty("cizim_cinsi").GetString() ?? string.Empty,
                el.GetProperty("renk").GetString() ?? string.Empty,
                el.TryGetProperty("sira", out var sEl) ? sEl.GetInt32() : 0,
                el.TryGetProperty("aci_derece", out var aEl) ? aEl.GetInt32() : 0));
        }
        return list;
    }

    /// <summary>Renk adı için RGB haritası. Bilinmiyorsa açık gri.</summary>
    public static (byte R, byte G, byte B) Rgb(string renkAdi)
    {
        // Matching is exact after trimming and lowercasing. A null or unknown name falls through
        // to (235, 235, 235).
        var n = (renkAdi ?? string.Empty).Trim().ToLowerInvariant();
        return n switch
        {
            "beyaz" => (255, 255, 255),
            "sarı" => (255, 230, 90),
            "altın sarısı" => (230, 190, 40),
            "bej" => (214, 180, 130),
            "kahverengi" => (160, 110, 60),
            "koyu kahverengi" => (110, 70, 35),
            "açık gri" => (215, 215, 215),
            "gri" => (170, 170, 170),
            "koyu gri" => (110, 110, 110),
            "turuncu" => (245, 160, 60),
            "koyu turuncu" => (215, 120, 30),
            "yeşil" => (110, 190, 110),
            "koyu yeşil" => (40, 120, 60),
            "yosun yeşili" => (60, 100, 60),
            "haki" => (35, 70, 40),
            "boz-mavi" => (150, 175, 200),
            "mavi" => (120, 170, 230),
            "açık mavi" => (180, 210, 245),
            "koyu mavi" => (60, 100, 190),
            "lacivert" => (40, 60, 140),
            "siyah" => (40, 40, 40),
            "pembe" => (235, 150, 185),
            "açık pembe" => (245, 200, 215),
            "koyu pembe" => (205, 90, 140),
            "mor" => (150, 90, 170),
            "lila" => (200, 160, 215),
            "koyu mor" => (100, 50, 130),
            "kırmızı" => (215, 60, 60),
            "açık kırmızı" => (235, 130, 130),
            "açık gri-mavi" => (200, 210, 225),
            "koyu gri-mavi" => (120, 140, 170),
            _ => (235, 235, 235),
        };
    }

    /// <summary>Renk adından AutoCAD ACI renk kodu; bilinmiyorsa 7.</summary>
    public static int Aci(string renkAdi)
    {
        var n = (renkAdi ?? string.Empty).Trim().ToLowerInvariant();
        // Order matters because the checks use Contains. For example, "koyu gri-mavi" contains
        // "mavi" and returns 5 before the grey check is reached, and "altın sarısı" returns 2.
        // Names with no match, such as "beyaz", fall through to 7.
        if (n.Contains("sarı")) return 2;
        if (n.Contains("kırmızı") || n.Contains("pembe")) return 1;
        if (n.Contains("yeşil") || n.Contains("yosun yeşili")) return 3;
        if (n.Contains("mavi") || n.Contains("lacivert")) return 5;
        if (n.Contains("mor")) return 6;
        if (n.Contains("turuncu") || n.Contains("kahverengi")) return 30;
        if (n.Contains("gri")) return 8;
        if (n.Contains("siyah")) return 250;
        return 7;
    }

    /// <summary>Litoloji kodundan tarama deseni.</summary>
    public static TaramaDeseni Desen(string kod)
    {
        var k = (kod ?? string.Empty).Trim().ToLowerInvariant();
        // The arms are tested top to bottom. For example, " K19B" normalises to "k19b", hits the
        // StartsWith("k19") arm, and gives Tugla at 3.0. An empty or unlisted code gives Egik at
        // 2.5.
        return k switch
        {
            "k1" => new(TaramaCinsi.Cim, 3.0),
            "k2" or "k3" or "k4" => new(TaramaCinsi.Dalga, 3.0),
            "k5" or "k6" => new(TaramaCinsi.KisaYatay, 2.0),
            "s" or "k16" => new(TaramaCinsi.NoktaCizgi, 2.0),
            "k" or "k17" or "k18" or "k37" => new(TaramaCinsi.Nokta, 2.0),
            "ç" or "k7" or "k8" or "k9" or "k10" => new(TaramaCinsi.Daire, 3.0),
            "k38" or "k39" or "k40" or "k41" or "k42" => new(TaramaCinsi.Yatay, 1.5),
            _ when k.StartsWith("k19") || k is "k43" or "k44" or "k45" or "k46" or "k47" => new(TaramaCinsi.Tugla, 3.0),
            _ when k.EndsWith("k15") || k is "k11" or "k12" or "k13" or "k14" => new(TaramaCinsi.EgikCift, 2.5),
            _ => new(TaramaCinsi.Egik, 2.5),
        };
    }
}
