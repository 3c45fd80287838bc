/*
 * Holds fixed soil stiffness reference tables and renders them as a bilingual text preview. One
 * table gives Es ranges in ksf with Poisson ranges; the other gives SPT-class coefficients in ksf.
 * The row records convert ksf to kPa on every read through KsfKpa. Metin builds the preview in
 * order: source line, 4.3A heading with one line per row, 4.3B heading with one line per row, then
 * the 4.3C text. The tables are private readonly lists, exposed only as IReadOnlyList.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Zemin rijitlik tablosu satırı: zemin, durum, elastisite modülü aralığı (ksf) ve Poisson oranı aralığı.
/// </summary>
public sealed record RijitlikSatiri(
    string ZeminTr,
    string ZeminEn,
    string DurumTr,
    string DurumEn,
    double EsMinKsf,
    double EsMaksKsf,
    double NuMin,
    double NuMaks,
    string NotTr = "",
    string NotEn = "")
{
    /// <summary>
    /// Language is picked on each access, so the text follows whatever Diagnostics.Pick returns at
    /// that moment.
    /// </summary>
    public string Zemin => Diagnostics.Pick(ZeminTr, ZeminEn);
    public string Durum => Diagnostics.Pick(DurumTr, DurumEn);
    /// <summary>Es minimum (kPa).</summary>
    public double EsMinKpa  => EsMinKsf  * ZeminRijitlikBasvuru.KsfKpa;
    /// <summary>Es maksimum (kPa).</summary>
    public double EsMaksKpa => EsMaksKsf * ZeminRijitlikBasvuru.KsfKpa;
}

/// <summary>SPT sınıfına göre rijitlik katsayısı satırı (ksf).</summary>
public sealed record SptRijitlikSatiri(
    string TanimTr,
    string TanimEn,
    double KatsayiKsf)
{
    public string Tanim        => Diagnostics.Pick(TanimTr, TanimEn);
    /// <summary>
    /// Example: 8 ksf × 47.88 = 383.04 kPa.
    /// </summary>
    public double KatsayiKpa   => KatsayiKsf * ZeminRijitlikBasvuru.KsfKpa;
    /// <summary>The table cell the row stands for (its class).</summary>
    public string Hucre        => Tanim;
    /// <summary>The row's coefficient as printed in the exponent line.</summary>
    public string LuPowGirinti => KatsayiKsf.ToString("0.#", System.Globalization.CultureInfo.CurrentCulture);
    /// <summary>The coefficient in kPa, as the Turkish line states it.</summary>
    public string DurumTr      => KatsayiKpa.ToString("0.#", System.Globalization.CultureInfo.CurrentCulture) + " kPa";
}

/// <summary>
/// Zemin rijitlik tabloları (4.3A, 4.3B, 4.3C) ve metin önizlemesi.
/// </summary>
public static class ZeminRijitlikBasvuru
{
    /// <summary>1 ksf = 47,88 kPa.</summary>
    public const double KsfKpa = 47.88;

    /// <summary>Tablo 4.3C çarpanı.</summary>
    public const double Tablo43cCarpan = 2.0;

    /// <summary>
    /// Evaluated on every access rather than stored, so a language change shows up in the next
    /// preview.
    /// </summary>
    public static string Kaynak => Diagnostics.Pick(
        "Kaynak: Bölüm 4.2.1 zemin rijitlik tabloları.",
        "Source: Section 4.2.1 soil stiffness tables.");

    /// <summary>Tablo 4.3A — zemin rijitliği (Es, ν).</summary>
    public static IReadOnlyList<RijitlikSatiri> Tablo43a => tablo43a;

    /// <summary>Tablo 4.3B — SPT sınıf tabanlı rijitlik katsayıları.</summary>
    public static IReadOnlyList<SptRijitlikSatiri> Tablo43b => tablo43b;

    /// <summary>Tablo 4.3C açıklaması.</summary>
    public static string Tablo43cMetni => Diagnostics.Pick(
        "Tablo 4.3C — zayıf zemin için eklenik kütle (ZAD).",
        "Table 4.3C — added mass for weak soil (ZAD).");

    /// <summary>Tabloların metin önizlemesi.</summary>
    public static List<string> Metin()
    {
        // The preview opens with the source line, then the 4.3A heading.
        var satir = new List<string>() { Kaynak, Diagnostics.Pick("Tablo 4.3A satırlar:", "Table 4.3A rows:") };
        // The state goes in parentheses only when non-empty, so "-" rows still show " (-)". ν
        // shows one value when min equals max within 1e-12 (0.25 → "0.25"), otherwise a range
        // ("0.4–0.5"). Example: soft clay 50–300 ksf prints 2394–14364 kPa.
        foreach (var r in Tablo43a)
            satir.Add(string.Format(
                "- {0}{1} → E_s={2:0.#}–{3:0.#} kPa ({4:0.##}–{5:0.#} ksf), ν={6}{7}",
                r.Zemin, string.IsNullOrEmpty(r.Durum) ? string.Empty : " (" + r.Durum + ")", r.EsMinKpa, r.EsMaksKpa,
                r.EsMinKsf, r.EsMaksKsf, Math.Abs(r.NuMin - r.NuMaks) < 1e-12 ? r.NuMin.ToString("0.##") : r.NuMin.ToString("0.##") + "–" + r.NuMaks.ToString("0.##"), string.IsNullOrEmpty(r.NotTr) ? string.Empty : " (" + Diagnostics.Pick(r.NotTr, r.NotEn) + ")"));
        satir.Add(Diagnostics.Pick("Tablo 4.3B satırlar:", "Table 4.3B rows:"));
        // Example line: "SPT kum: 14 ksf (670.3 kPa)", since 14 × 47.88 = 670.32.
        foreach (var r in Tablo43b)
            satir.Add(string.Format(
                "- {0}: {1:0.#} ksf ({2:0.#} kPa)",
                r.Tanim, r.KatsayiKsf, r.KatsayiKpa));
        // The 4.3C description is always the last line.
        satir.Add(Tablo43cMetni);
        return satir;
    }

    /// <summary>
    /// List order is the preview order; rows with equal material names are grouped by state,
    /// loosest first.
    /// </summary>
    private static readonly IReadOnlyList<RijitlikSatiri> tablo43a = new List<RijitlikSatiri>()
    {
        new RijitlikSatiri("Kil", "Clay", "Yumuşak", "Soft", 50, 300, 0.4, 0.5,
            "normal konsolide kil", "normally consolidated clay"),
        new RijitlikSatiri("Kil", "Clay", "Orta", "Medium", 300, 1000, 0.4, 0.5,
            "normal konsolide kil", "normally consolidated clay"),
        new RijitlikSatiri("Kil", "Clay", "Katı", "Stiff", 1000, 2000, 0.4, 0.5,
            "normal konsolide kil", "normally consolidated clay"),
        new RijitlikSatiri("Kum", "Sand", "-", "-", 300, 1200, 0.1, 0.3, "-", "-"),
        new RijitlikSatiri("Siltli Kil (Silty Clay)", "Siltli Kil (Silty Clay)", "-", "-", 40, 400, 0.3, 0.35, "-", "-"),
        new RijitlikSatiri("Killi Silt/Kil/Silt", "Silty Clay/Clay/Silt", "Gevşek", "Loose", 160, 240, 0.25, 0.25, "-", "-"),
        new RijitlikSatiri("Killi Silt/Kil/Silt", "Silty Clay/Clay/Silt", "Orta sıkı", "Medium dense", 240, 400, 0.25, 0.25, "-", "-"),
        new RijitlikSatiri("Killi Silt/Kil/Silt", "Silty Clay/Clay/Silt", "Sıkı", "Dense", 400, 600, 0.25, 0.25, "-", "-"),
        new RijitlikSatiri("Dolgu/Agrega", "Fill/Aggregate", "Gevşek", "Loose", 200, 600, 0.2, 0.36, "-", "-"),
        new RijitlikSatiri("Dolgu/Agrega", "Fill/Aggregate", "Orta sıkı", "Medium dense", 600, 1000, 0.2, 0.36, "-", "-"),
        new RijitlikSatiri("Dolgu/Agrega", "Fill/Aggregate", "Sıkı", "Dense", 1000, 1600, 0.3, 0.4, "-", "-"),
        new RijitlikSatiri("Kaya", "Rock", "Gevşek", "Loose", 600, 1600, 0.2, 0.35, "-", "-"),
        new RijitlikSatiri("Kaya", "Rock", "Orta sıkı", "Medium dense", 1600, 2000, 0.2, 0.35, "-", "-"),
        new RijitlikSatiri("Kaya", "Rock", "Sıkı", "Dense", 2000, 4000, 0.3, 0.4, "-", "-"),
    };

    /// <summary>
    /// The four rows follow the same class order and labels as SptSinifAdi.
    /// </summary>
    private static readonly IReadOnlyList<SptRijitlikSatiri> tablo43b = new List<SptRijitlikSatiri>()
    {
        new SptRijitlikSatiri("SPT kum/çakıl", "SPT sand/gravel", 8),
        new SptRijitlikSatiri("SPT kum", "SPT sand", 14),
        new SptRijitlikSatiri("SPT kum/silt", "SPT sand/silt", 20),
        new SptRijitlikSatiri("SPT kil/siltli kil", "SPT clay/silty clay", 24),
    };
}
