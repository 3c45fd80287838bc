using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Dayanma yapıları tahkik raporu metinleri — UI bağımlılığı yok.
/// </summary>
public static partial class RetainingRaporVeri
{
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>Sonuç metni üretimi — UI bağımlılığı yok (test edilebilir).</summary>
    public static string GenelSonucMetni(IReadOnlyList<RetainingTahkikMaddesi> maddeler)
    {

        // Items with an input error are counted only under hata, never as failed or unchecked, so
        // each item lands in at most one count; satisfied items land in none.
        int red = maddeler.Count(m => !m.GirdiHatasi && m.Saglandi == false);
        int edilmedi = maddeler.Count(m => !m.GirdiHatasi && m.Saglandi == null);
        int hata = maddeler.Count(m => m.GirdiHatasi);
        return GenelSonucMetni(red, edilmedi, hata);
    }

    public static string HukumMetni(bool? saglandi) =>
        saglandi == null ? OrtakDil.Sec("tahkik edilmedi", "not checked")
        : (saglandi.Value
            ? OrtakDil.Sec("sağlanmıştır", "is satisfied")
            : OrtakDil.Sec("SAĞLANMAMIŞTIR", "is NOT SATISFIED"));

    /// <summary>
    /// Gerçek hüküm — GirdiHatasi varsa sonuç hükmü verilmez.
    /// </summary>
    public static string HukumMetni(RetainingTahkikMaddesi m) =>
        m.GirdiHatasi ? OrtakDil.Sec("HATA VAR — sonuçlar güvenilmez", "ERRORS FOUND — results are not reliable") : HukumMetni(m.Saglandi);

    /// <summary>
    /// A colon follows the name only for unchecked or erroneous items ("Ad: tahkik edilmedi" but
    /// "Ad sağlanmıştır"); blank details are dropped, and the text always ends with a period.
    /// </summary>
    public static string MaddeMetni(RetainingTahkikMaddesi m) =>
        $"{m.Ad}{(m.Saglandi == null || m.GirdiHatasi ? ": " : " ")}{HukumMetni(m)}" +
        (string.IsNullOrWhiteSpace(m.Ayrinti) ? "" : $" — {m.Ayrinti.Trim()}") + ".";


    // -------- sınıflar / yardımcılar ---------------------------------------

    /// <summary>Sayı biçimi ('—' ile: <paramref name="ond"/> basamak).</summary>
    private static string BirimliSayi(double v, int ond, ref BirimEkiBaglami birim) => !(v > 1e-9) ? "—" : S(v, ond) + birim.ekK;

    /// <summary>
    /// Matching is ordinal and case-sensitive, so each entry must match the produced wording
    /// exactly, such as the uppercase "SAĞLANMAMIŞTIR" and lowercase "güvenilmez" produced by
    /// HukumMetni.
    /// </summary>
    private static readonly string[] _olumsuzHukumler =
    [
        "UYGUN DEĞİL", "SAĞLANMAMIŞTIR", "SAĞLAMIYOR", "YETERSİZ",
        "güvenilmez", "TAHKİK YAPILAMADI",
        "NOT SATISFIED", "not reliable", "INADEQUATE",
    ];

    /// <summary>Sayı biçimi — <see cref="S"/>'ün sarmalayıcısı.</summary>
    internal static string SayiVeyaTire(double v, int ond = 2) => !(v > 1e-9) ? "—" : S(v, ond);

    /// <summary>Dil-duyarlı çift metin seçimi.</summary>
    internal static string CiftDil(string tr, string en) => OrtakDil.Sec(tr, en);

    /// <summary>
    /// Dil-duyarlı çift metin: <paramref name="tr"/> ya da
    /// <paramref name="en"/>.
    /// </summary>
    internal static string CiftDilMetin(string tr, string en) => OrtakDil.Sec(tr, en);

    /// <summary>
    /// Bir sonuç hükmü olumsuz (reddedilen) mi?
    /// </summary>
    internal static bool OlumsuzHukumMu(string v) =>
        !string.IsNullOrEmpty(v) && _olumsuzHukumler.Any(h => v.Contains(h, StringComparison.Ordinal));

    private struct BirimEkiBaglami
    {
        public string ekK;
    }
}
