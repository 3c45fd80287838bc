/*
 * Splits a retaining wall's length into bays (ano) of at most a set size, 10 m by default, and
 * turns bay lists into text, summaries and warnings. A typical flow is this: Boylar uses a valid
 * manual list as given, or else passes the wall length from DuvarBoyu to Oner. Ayristir and Metin
 * read and write the user's text form of the list. Ozet and Uyarilar check the result against
 * EnBuyukM and EnKisaArtikM.
 */
using System.Globalization;

namespace BrireVio.RetainingStructures;

/// <summary>Ano boyları — üst sınır 10 m; altı için tek ölçü üretilir.</summary>
public static class RetainingAno
{
    /// <summary>Anonun en BOY ölçüsü — 10 m. Söz: ano 10&apos;a <b>hiç</b> ulaşmıyorsa bu ölçü tek parça
    /// üretilir; 10&apos;un üstü parçalara bölünür.</summary>
    public const double EnBuyukM = 10.0;

    /// <summary>
    /// Shortest remainder kept as its own bay by Oner; a shorter remainder is added to the last
    /// full bay, and Uyarilar flags bays below it.
    /// </summary>
    public const double EnKisaArtikM = 0.5;

    /// <summary>Toplam boydan önerilen ölçü listesi.</summary>
    public static List<double> Oner(double toplamBoyM, double enBuyukM = EnBuyukM)
    {
        // Negative lengths count as zero, and the bay size is held between 1 and 60 m; the 1e-9
        // slack absorbs floating error at exact multiples.
        var T = Math.Max(0, toplamBoyM);
        var olcu = Math.Clamp(enBuyukM, 1, 60);
        if (T <= 1e-9) return [];
        if (T <= olcu + 1e-9) return [T];
        // Example with T = 23 and size 10: tam = 2, so the list is [10, 10] with artik 3 ≥ 0.5,
        // giving [10, 10, 3]; T = 20.3 leaves 0.3, which joins the last bay as [10, 10.3]; T = 7
        // returns [7].
        var tam = (int)Math.Floor(T / olcu + 1e-9);
        var boylar = Enumerable.Repeat(olcu, tam).ToList();
        var artik = T - tam * olcu;
        if (artik > EnKisaArtikM - 1e-9)
            boylar.Add(artik);
        else if (artik > 1e-9)
            boylar[^1] += artik; // çok kısa parça yalnız oluşmuyor
        return boylar;
    }

    public static double DuvarBoyu(RetainingWallAlternative wall)
    {
        // A positive stored total length wins; otherwise the length comes from the 3D depth of the
        // wall geometry.
        return wall.DuvarToplamUzunlukM > 1e-9 ? wall.DuvarToplamUzunlukM : RetainingGeometry.Depth3D(wall);
    }

    /// <summary>Çalışan duvarın ano boyları: elle girilen liste (geçerliyse) önceliklidir.</summary>
    public static List<double> Boylar(RetainingWallAlternative wall, double enBuyukM = EnBuyukM)
    {
        ArgumentNullException.ThrowIfNull(wall);
        var elle = wall.AnoBoylariM;
        // A manual list is used only when every entry exceeds 0.05 m; one bad entry makes the
        // whole list fall back to the computed split. A copy is returned, so callers can change it
        // without touching the wall.
        if (elle is { Count: > 0 } && elle.All(x => x > 0.05))
            return [.. elle];
        return Oner(DuvarBoyu(wall), enBuyukM);
    }

    /// <summary>UI'dan doğrudan metin: ";" veya "+" ile ayrık sayılar. Anlaşılmazsa null.</summary>
    public static List<double>? Ayristir(string? metin)
    {
        // Blank input gives an empty list, while any unreadable, NaN, infinite or ≤ 0.05 value
        // gives null. Semicolon, plus, space and tab all separate entries, and a comma is read as
        // a decimal point, so "3,5+4" gives [3.5, 4].
        var sonuc = new List<double>();
        if (string.IsNullOrWhiteSpace(metin)) return sonuc;
        foreach (var parca in metin.Split([';', '+', ' ', '\t'], StringSplitOptions.RemoveEmptyEntries))
        {
            if (!double.TryParse(parca.Trim().Replace(',', '.'), NumberStyles.Float,
                    CultureInfo.InvariantCulture, out var v) || double.IsNaN(v) || double.IsInfinity(v) || v <= 0.05)
                return null;
            sonuc.Add(v);
        }
        return sonuc;
    }

    /// <summary>
    /// Numbers keep up to two decimals in the current culture, separated by "; "; an empty or null
    /// list gives an empty string.
    /// </summary>
    public static string Metin(IReadOnlyList<double> boylar) =>
        boylar is { Count: > 0 }
            ? string.Join("; ", boylar.Select(x => x.ToString("0.##", CultureInfo.CurrentCulture)))
            : string.Empty;

    /// <summary>Ekranda dönen özet.</summary>
    public static string Ozet(IReadOnlyList<double> boylar)
    {
        var inv = CultureInfo.InvariantCulture;
        if (boylar.Count == 0) return "Ano bolumu YOK (duvar boyu girilmemis).";
        var toplam = boylar.Sum();
        var parcasiz = string.Join(" + ", boylar.Select(x => x.ToString("0.##", inv)));
        if (boylar.Count != 1)
            return string.Format(inv, QuadeLin.Ortak.OrtakDil.Sec("{0} ANO: {1} = {2} m", "{0} BAYS: {1} = {2} m"), boylar.Count, parcasiz, toplam.ToString("0.##", inv));
        // A single bay gets one of two messages: one for a bay within EnBuyukM, needing no joint,
        // and one for a bay above it, marked as entered by hand.
        return toplam <= EnBuyukM + 1e-9
            ? string.Format(inv, QuadeLin.Ortak.OrtakDil.Sec("TEK ANO - {0} m ({1} m alti, derz gerekmez)", "SINGLE BAY - {0} m (below {1} m, no joint needed)"), toplam.ToString("0.##", inv), EnBuyukM.ToString("0.##", inv))
            : string.Format(inv, QuadeLin.Ortak.OrtakDil.Sec("TEK ANO - {0} m (elle girildi; {1} m ustu)", "SINGLE BAY - {0} m (entered manually; above {1} m)"), toplam.ToString("0.##", inv), EnBuyukM.ToString("0.##", inv));
    }

    /// <summary>Ano boyları toplamı duvar boyunu tutmuyorsa, ano 10 m'yi aşıyor ya da çok kısa kalıyorsa uyarır.</summary>
    public static List<string> Uyarilar(IReadOnlyList<double> boylar, double toplamBoyM)
    {
        var inv = CultureInfo.InvariantCulture;
        var u = new List<string>();
        if (boylar.Count == 0) return u;
        var toplam = boylar.Sum();
        // The sum may differ from the wall length by up to 2 cm without a warning.
        if (Math.Abs(toplam - toplamBoyM) > 0.02)
            u.Add($"Ano boylari toplami {toplam.ToString("0.##", inv)} m, duvar boyu {toplamBoyM.ToString("0.##", inv)} m - BIRBIRINI TUTMUYOR.");
        foreach (var (b, i) in boylar.Select((x, i) => (x, i)))
        {
            // Bays are numbered from 1 in the messages; a too-short bay is flagged only when there
            // is more than one bay, because a lone short wall cannot be merged.
            if (b > EnBuyukM + 1e-6)
                u.Add($"{i + 1}. ano {b.ToString("0.##", inv)} m - {EnBuyukM:0} m ustu; " +
                      "buzulme catlagi riski artar.");
            else if (boylar.Count > 1 && b < EnKisaArtikM - 1e-6)
                u.Add($"{i + 1}. ano {b.ToString("0.##", inv)} m - {EnKisaArtikM:0.0} m alti; " +
                      "cok kisa parca - komsu anoya birlestirilmesi onerilir.");
        }
        return u;
    }
}
