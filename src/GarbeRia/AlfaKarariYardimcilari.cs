/*
 * Stores manually entered alpha values per record name, checks them, and decides whether the
 * manual value or the automatically computed one applies. Ayarla is the only path that stores a
 * value: it rejects non-finite or non-positive alphas through Reddi and hands back Serh's
 * out-of-range warning as a reason that does not block. Ayrist sends parsed text lines through
 * Ayarla. Karar uses Bul to pick the alpha and builds its log line. A formats every number with
 * the invariant culture and up to three decimals.
 */
namespace GarbeRia;

/// <summary>
/// Otomatik alfa hesabı ile ölçümden gelen elle alfa arasındaki karar. Elle değer her
/// zaman önceliklidir; tek istisna ölçümün anlamsız (sonlu olmayan ya da pozitif olmayan)
/// olması halidir — öyle değerlere dayalı bir hesap raporlanamaz.
/// </summary>
public sealed record AlfaKarari(double Alfa, bool Elle, double ProgramAlfasi, string Satir);

/// <summary>
/// Kayıt adına göre elle girilen alfa katsayılarının listesi: kayıt adı, alfa ve
/// kısa bir gerekçe. Ölçüm başına bir; aynı adla gelen yenisi öncekinin üzerine yazar.
/// </summary>
public sealed class ElleAlfaListesi
{
    /// <summary>
    /// Lower warning bound; values below it are still stored, only flagged by Serh.
    /// </summary>
    public const double ŞerhAltSiniri = .25;

    /// <summary>Sınırların dışındaki değerler için uyarı verilir, engel değil.</summary>
    public const double ŞerhUstSiniri = 4;

    /// <summary>
    /// Keys are trimmed names compared case-insensitively, so "K1" and " k1 " share one entry and
    /// the later Ayarla replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, ElleAlfaKaydi> _kayitlar =
        new(StringComparer.OrdinalIgnoreCase);

    public IReadOnlyCollection<ElleAlfaKaydi> Hepsi => _kayitlar.Values;
    public int Sayi => _kayitlar.Count;

    /// <summary>Sayısal geçerlilik: sonlu ve pozitif olmalı.</summary>
    public static string? Reddi(double alfa)
    {
        if (!double.IsFinite(alfa)) return "Alfa sonlu bir sayı olmalı.";
        if (alfa <= 0) return "Alfa pozitif olmalı.";
        return null;
    }

    /// <summary>Geleneksel aralığın dışındaki değerler için uyarı.</summary>
    public static string Serh(double alfa)
    {
        // Invalid values get no warning text, because Reddi's message already covers them.
        if (Reddi(alfa) is not null) return string.Empty;
        if (alfa > ŞerhUstSiniri)
            return $"α = {A(alfa)} gerileme değil, C ve Vs'nin farklı eğriler üzerindeki değerlerden alındığının belirtisi olabilir (α = {A(alfa)} "
                + $"> {A(ŞerhUstSiniri)}) — sekmedeki değeri kontrol edin"
                + ".";
        // Example: alfa 0.2 is below 0.25, and the message shows 1/α = 5.
        if (alfa < ŞerhAltSiniri)
            return $"α = {A(alfa)} ECE hızını gerçekte olduğundan çok yüksek gösterir (1/α = {A(1 / alfa)}; "
                + $"alt sınır {A(ŞerhAltSiniri)}) — ölçüm raporunda bilinçli olarak elle değer kullanıyorsanız gerekçe olarak not edin"
                + ".";
        return string.Empty;
    }

    public bool Ayarla(string kayitAdi, double alfa, out string sebep, string gerekce = "")
    {
        sebep = string.Empty;
        if (string.IsNullOrWhiteSpace(kayitAdi)) { sebep = "Kayıt adı gerekli."; return false; }
        var red = Reddi(alfa);
        if (red is not null) { sebep = red; return false; }
        // The reason is stored untrimmed; Karar and Ozet trim it only when they write it out.
        _kayitlar[kayitAdi.Trim()] = new ElleAlfaKaydi(kayitAdi.Trim(), alfa, gerekce);
        // A warning still returns true, so callers tell a warning apart from a clean value only by
        // a non-empty sebep.
        sebep = Serh(alfa);
        return true;
    }

    public bool Kaldir(string kayitAdi) => !string.IsNullOrWhiteSpace(kayitAdi) && _kayitlar.Remove(kayitAdi.Trim());

    public void Temizle() => _kayitlar.Clear();

    public double? Bul(string kayitAdi)
        => string.IsNullOrWhiteSpace(kayitAdi)
            ? null
            : _kayitlar.TryGetValue(kayitAdi.Trim(), out var k) ? k.Alfa : null;

    public AlfaKarari Karar(string kayitAdi, double programAlfasi)
    {
        var elle = Bul(kayitAdi);
        if (elle is null)
            return new AlfaKarari(programAlfasi, false, programAlfasi,
                "alfa = " + A(programAlfasi) + " (otomatik)");

        var deger = elle.Value;
        // Example: manual 1.2 against automatic 1.0 gives (1.2/1.0 − 1)·100 = 20, shown as "%+20".
        // An automatic value at or below 1e-12 gives NaN, and the difference text is left out.
        var oran = programAlfasi > 1e-12 ? (deger / programAlfasi - 1) * 100 : double.NaN;
        var oranMetni = !double.IsNaN(oran)
            ? $" (otomatik α={A(programAlfasi)}'a göre %{oran:+0.#;-0.#;0} fark)"
            : string.Empty;
        var serh = Serh(deger);
        // The indexer finds the entry because Bul has just matched the same trimmed key.
        var gerekce = _kayitlar[kayitAdi.Trim()].Gerekce;
        var gerekceMetni = string.IsNullOrWhiteSpace(gerekce) ? string.Empty : $" — {gerekce.Trim()}";
        return new AlfaKarari(deger, true, programAlfasi,
            $"alfa = {A(deger)} (elle){oranMetni}{gerekceMetni}" + (serh.Length > 0 ? " ⚠ " + serh : string.Empty));
    }

    /// <summary>"Kayıt adı = alfa" satırları; boş satırlar ve başında '#' olanlar atlanır.</summary>
    public static (ElleAlfaListesi Liste, List<string> Sorunlar) Ayrist(string? metin)
    {
        var liste = new ElleAlfaListesi();
        var sorunlar = new List<string>();
        if (string.IsNullOrWhiteSpace(metin)) return (liste, sorunlar);

        // CRLF and lone CR both become LF, so the reported line numbers match the source for any
        // line-ending style.
        var satirlar = metin.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        for (var i = 0; i < satirlar.Length; i++)
        {
            var satir = satirlar[i].Trim();
            if (satir.Length == 0 || satir.StartsWith("#", StringComparison.Ordinal)) continue;
            // The last separator wins, so "a=b=1.5" yields the name "a=b". A separator at position
            // 0 (no name), a missing separator (−1) or one at the end (no value) is rejected.
            var ayrac = satir.LastIndexOfAny(['=', ';', '\t']);
            if (ayrac <= 0 || ayrac == satir.Length - 1)
            {
                sorunlar.Add($"Satır {i + 1}: «{satir}» anlaşılmadı.");
                continue;
            }
            var ad = satir[..ayrac].Trim();
            // A comma becomes a dot, so "1,5" parses as 1.5 under the invariant culture.
            var degerMetni = satir[(ayrac + 1)..].Trim().Replace(',', '.');
            if (!double.TryParse(degerMetni, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out var deger))
            {
                sorunlar.Add($"Satır {i + 1}: «{degerMetni}» sayı olarak anlaşılmadı.");
                continue;
            }
            // Only rejections are reported; range warnings from Ayarla are dropped, and lines
            // carry no reason text.
            if (!liste.Ayarla(ad, deger, out var sebep))
                sorunlar.Add($"Satır {i + 1}: {sebep}");
        }
        return (liste, sorunlar);
    }

    /// <summary>Hesaplama günlüğünde saydam kalsın diye değer başına bir satır, ada göre sıralı.</summary>
    public string Ozet()
    {
        // An empty list gives an empty string rather than a header with a count of zero.
        if (_kayitlar.Count == 0) return string.Empty;
        var parcalar = _kayitlar.Values
            .OrderBy(k => k.KayitAdi, StringComparer.OrdinalIgnoreCase)
            .Select(k => $"«{k.KayitAdi}»={A(k.Alfa)}" + (string.IsNullOrWhiteSpace(k.Gerekce) ? string.Empty : "（" + k.Gerekce.Trim() + "）"));
        return $"Elle alfa ({_kayitlar.Count} ölçüm): " + string.Join("\n", parcalar) + ".";
    }

    private static string A(double b) => b.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
}
