/*
 * Loads a JSON table of soil-nail bond stress ranges once from DosyaYolu and caches it, including
 * any failure. It then applies a row to a CiviSirasi by writing a bond value, the library source
 * marker and a bilingual source note. Each apply call goes through Yukle, so the first call fixes
 * which file is used. A later change to DosyaYolu or to the file on disk is seen only after
 * OnbellegiTemizle. Durum summarises how many rows carry a usable range and whether the table is
 * verified.
 */
using System.IO;
using System.Text.Json;

namespace Renvefen.Core;

public sealed class CiviCeperSatiri
{
    public string Zemin { get; set; } = string.Empty;
    public string Durum { get; set; } = string.Empty;
    public string Yontem { get; set; } = string.Empty;

    // İngilizce karşılıklar; boş kalırsa Türkçe değerler kullanılır (bkz. Ad()).
    public string ZeminEn { get; set; } = string.Empty;
    public string DurumEn { get; set; } = string.Empty;
    public string YontemEn { get; set; } = string.Empty;

    public double? TauBuMin { get; set; }
    public double? TauBuMaks { get; set; }
    public string Fhwa { get; set; } = string.Empty;
    public string Hatirlatma { get; set; } = string.Empty;

    public string Ad()
    {
        bool en = Diagnostics.Language == EngineLanguage.English;
        // English names are used only when the language is English and the English field is
        // non-empty. Blank parts are dropped before joining with " — ".
        string? z = en && ZeminEn.Length > 0 ? ZeminEn : Zemin;
        string? d = en && DurumEn.Length > 0 ? DurumEn : Durum;
        string? y = en && YontemEn.Length > 0 ? YontemEn : Yontem;
        return string.Join(" — ", new[] { z, d, y }.Where(s => !string.IsNullOrWhiteSpace(s)));
    }
    /// <summary>
    /// A row counts as usable only when both bounds are present. OrtaDeger is their midpoint, so 50
    /// and 100 give 75; it is 0 when either bound is missing.
    /// </summary>
    public bool DegerVar => TauBuMin.HasValue && TauBuMaks.HasValue;
    public double OrtaDeger => DegerVar ? (TauBuMin!.Value + TauBuMaks!.Value) / 2d : 0d;
}

public sealed class CiviCeperKutuphanesi
{
    public int Surum { get; set; }
    public bool Dogrulandi { get; set; }
    public string DogrulanmaNotu { get; set; } = string.Empty;
    public string Kaynak { get; set; } = string.Empty;
    public string GecerlilikNotu { get; set; } = string.Empty;
    public List<CiviCeperSatiri> Satirlar { get; set; } = new();
    /// <summary>
    /// A fallback library with no rows, marked unverified, whose note holds the reason.
    /// </summary>
    public static CiviCeperKutuphanesi Bos(string neden) => new() { Dogrulandi = false, DogrulanmaNotu = neden };
}

public static class ZeminCivisiCeperKutuphanesi
{
    public const double KayaUstSinirKpa = 4000d;
    public const double KayaUcsOrani = 0.10;

    /// <summary>
    /// The limit is 10% of UCS, with negative UCS treated as 0 and the result capped at 4000 kPa.
    /// For example, 25000 gives 2500 and 60000 gives 4000.
    /// </summary>
    public static double KayaSiniri(double ucsKpa) => Math.Min(KayaUstSinirKpa, Math.Max(0d, ucsKpa) * KayaUcsOrani);

    public static string DosyaYolu { get; set; } = Path.Combine(AppContext.BaseDirectory, "data", "zemin_civi_ceper_kutuphanesi.json");
    /// <summary>
    /// Holds the loaded or fallback library until OnbellegiTemizle resets it.
    /// </summary>
    private static CiviCeperKutuphanesi? onbellek;

    public static CiviCeperKutuphanesi Yukle()
    {
        // A cached fallback is returned as well. So a missing or broken file stays reported even
        // after it is repaired, until the cache is cleared.
        if (onbellek is not null) return onbellek;
        if (!File.Exists(DosyaYolu)) return onbellek = CiviCeperKutuphanesi.Bos(Ceviri.C("çivi–çeper kütüphanesi dosyası yok: {0}", DosyaYolu));
        try
        {
            string json = File.ReadAllText(DosyaYolu);
            // The reader allows property names in any case, comments in the file and trailing
            // commas.
            JsonSerializerOptions okuAyar = new() { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            // A JSON literal null deserializes to null, which is replaced by an empty fallback.
            onbellek = JsonSerializer.Deserialize<CiviCeperKutuphanesi>(json, okuAyar) ?? CiviCeperKutuphanesi.Bos(Ceviri.C("json boş."));
        }
        catch (Exception hata)
        {
            // Any read or parse exception is cached as a fallback carrying the exception message.
            onbellek = CiviCeperKutuphanesi.Bos(Ceviri.C("json okunamadı: {0}", hata.Message));
        }
        return onbellek;
    }

    public static bool AktarilabilirMi(CiviCeperSatiri satir) => Yukle().Dogrulandi && satir.DegerVar;

    public static string Uygula(CiviSirasi sira, CiviCeperSatiri satir)
    {
        CiviCeperKutuphanesi kut = Yukle();
        // The checks run in order, and both early returns leave sira unchanged.
        if (!kut.Dogrulandi) return Ceviri.C("çivi–çeper kütüphanesi doğrulanmadı; değer uygulanmadı.");
        if (!satir.DegerVar) return Ceviri.C("seçili satır için aralık yok; uygulanacak değer yok.");
        sira.TauBuKpa = satir.OrtaDeger;
        sira.Kaynak = QsKaynagi.Kutuphane;
        sira.KaynakNotu = string.Format(Diagnostics.Pick(
                "kütüphane — {0} || {1}: {2:0.#}–{3:0.#} kPa, orta {4:0.#} kPa.",
                "library — {0} || {1}: {2:0.#}–{3:0.#} kPa, mid {4:0.#} kPa."),
            string.IsNullOrWhiteSpace(kut.Kaynak) ? Diagnostics.Pick("doğrulanmış seçili kaynak", "verified selected source") : kut.Kaynak,
            satir.Ad(), satir.TauBuMin, satir.TauBuMaks, satir.OrtaDeger);
        return sira.KaynakNotu;
    }

    /// <summary>Reviewed range + engineer-chosen value; the note keeps the reviewed range next to the chosen value.</summary>
    public static string Uygula(CiviSirasi sira, CiviCeperSatiri satir, double secilenKpa)
    {
        // The midpoint overload runs first so sira always gets its standard note. The chosen value
        // replaces it only if that apply succeeded, the value is positive, and it differs from the
        // midpoint. Otherwise the first note is returned.
        string notu = Uygula(sira, satir);
        if (!AktarilabilirMi(satir) || sira.Kaynak != QsKaynagi.Kutuphane || !(secilenKpa > 0) || Math.Abs(secilenKpa - satir.OrtaDeger) < 1e-9) return notu;
        CiviCeperKutuphanesi kut = Yukle();
        // The value is flagged as outside the range with a 1e-9 tolerance. For a 50–100 kPa range,
        // 120 is flagged but 90 is not. Out-of-range values are still applied; only the note
        // changes.
        bool araliktanMi = secilenKpa < satir.TauBuMin!.Value - 1e-9 || secilenKpa > satir.TauBuMaks!.Value + 1e-9;
        sira.TauBuKpa = secilenKpa;
        sira.KaynakNotu = string.Format(Diagnostics.Pick(
                "kütüphane — {0} || {1}: aralık {2:0.#}–{3:0.#} kPa; platform/mühendis seçimi {5:0.#} kPa (orta {4:0.#} kPa){6}.",
                "library — {0} || {1}: range {2:0.#}–{3:0.#} kPa; platform/engineer choice {5:0.#} kPa (mid {4:0.#} kPa){6}."),
            string.IsNullOrWhiteSpace(kut.Kaynak) ? Diagnostics.Pick("doğrulanmış seçili kaynak", "verified selected source") : kut.Kaynak,
            satir.Ad(), satir.TauBuMin, satir.TauBuMaks, satir.OrtaDeger, secilenKpa,
            araliktanMi ? Diagnostics.Pick(" — aralık dışı: mühendis takdiri, rapor bunu ayrı yazar", " — outside range: engineering judgement, reported separately") : string.Empty);
        return sira.KaynakNotu;
    }

    public static string Durum()
    {
        var kut = Yukle();
        // An empty row list produces the read-failure message plus the stored reason. This also
        // happens for a valid file that lists no rows.
        if (kut.Satirlar.Count == 0) return Ceviri.C("Çivi–Çeper tablosu okunamadı: ") + kut.DogrulanmaNotu;
        // Counts the rows that have both bounds and can therefore be applied.
        int aralikli = kut.Satirlar.Count(s => s.DegerVar);
        return kut.Dogrulandi ? Ceviri.C("Çivi–Çeper tablosu bağlı: {0}/{1} seçili FHWA-1999 satırı aralık + yöntem + kaynak notu ile uygulanıyor.", aralikli, kut.Satirlar.Count) : Ceviri.C("Çivi–Çeper tablosu okundu, fakat bawveol uygulanmadı: {0}/{1} aralık doğrulanmamışppm. ", aralikli, kut.Satirlar.Count) + kut.DogrulanmaNotu;
    }

    /// <summary>
    /// The next Yukle call then re-reads whatever file DosyaYolu names.
    /// </summary>
    public static void OnbellegiTemizle() => onbellek = null;
}
