/*
 * Sorts a lab result into a soil-classification symbol, a readable explanation, or a message
 * naming the missing input. Sinifla first reads the fines percentage. At 50 or more it compares
 * plasticity with the A and U lines. Below 50 it splits gravel from sand, grades the coarse part
 * with Cu and Cc, rates the fines' plasticity, and lets the fines percentage choose a single,
 * composite or dual symbol. Ad turns a symbol into a full name for the language chosen in
 * OrtakDil, and InceDaneliMi tests a symbol's prefix.
 */
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// USCS sınıflama sonucu: sembol, gerekçe ve eksik veri açıklaması.
/// </summary>
public sealed record UscsSonucu(string Sembol, string Gerekce, string Eksik)
{
    /// <summary>Sembol belirlendi mi?</summary>
    public bool Belirlendi => Sembol.Length > 0;
}

/// <summary>
/// USCS sınıflama motoru. %200'den geçen >= 50 ise ince daneli yol (A ve U
/// çizgisi, PI eşikleri), < 50 ise kaba daneli yol (%4 kalan, kum mu çakıl mı,
/// Cu ve Cc kuralları, ince dane oranı) izlenir.
/// </summary>
public static class UscsSiniflama
{
    /// <summary>
    /// Example: LL=40 gives 0.73×20 = 14.6.
    /// </summary>
    public static double ALine(double ll) => 0.73 * (ll - 20.0);
    /// <summary>
    /// Example: LL=40 gives 0.9×32 = 28.8.
    /// </summary>
    public static double ULine(double ll) => 0.9 * (ll - 8.0);

    /// <summary>
    /// A çizgisi üstünde sayılma kuralı. Eşit değer üstünde sayılır; kayan nokta
    /// artıkları için 1e-6 tolerans uygulanır.
    /// </summary>
    public static bool AHattiUstunde(double ll, double pi) => pi >= ALine(ll) - 1e-6;

    /// <summary>
    /// Returns a language-specific note only when PI lies strictly above the U line, otherwise an
    /// empty string. For LL=40 and PI=30, 30 &gt; 28.8, so the note is added.
    /// </summary>
    private static string UCizgisiNotu(double a, double b) =>
        b > ULine(a)
            ? OrtakDil.Sec(Util.KT57, Util.KT100)
            : "";

    public static UscsSonucu Sinifla(LabSonucu l)
    {
        // Without the fines percentage neither the fine nor the coarse path can be chosen, so the
        // symbol stays unset and Eksik explains why.
        if (l.No200GecenYuzde is null) return new(Util.Bos, Util.Bos, Util.KT56);
        if (l.PlLldenBuyuk) return new(Util.Bos, Util.Bos, OrtakDil.Sec(Util.KT9, Util.KT101));

        double f = l.No200GecenYuzde.Value;
        bool nonPlastik = l.NonPlastik; double? ll = l.LL, pi = l.PI;
        // Exactly 50% passing takes the fine-grained path.
        if (f >= 50.0)
        {
            // Non-plastic fines get this symbol without needing LL or PI.
            if (nonPlastik) return new(Util.KT47, Util.KT102, Util.Bos);
            if (ll is null || pi is null) return new(Util.Bos, Util.Bos, Util.KT58);
            bool hatUst = AHattiUstunde(ll.Value, pi.Value);
            string ht = UCizgisiNotu(ll.Value, pi.Value);
            // PI above 7 and on or above the A line gives KT48. PI below 4 or below the line gives
            // KT47, and the rest gives KT49. For LL=30 the line is 7.3, so PI=10 gives KT48 and
            // PI=6 gives KT47. For LL=25 the line is 3.65, so PI=5 gives KT49.
            if (ll.Value < 50.0) return pi.Value > 7.0 && hatUst ? new(Util.KT48, $"LL={ll:f0}, PI={pi:f1} (A çizgisi üstünde){ht}", Util.Bos) : pi.Value < 4.0 || !hatUst ? new(Util.KT47, $"LL={ll:f0}, PI={pi:f1} (A çizgisi altında){ht}", Util.Bos) : new(Util.KT49, $"LL={ll:f0}, PI={pi:f1} (4 ≤ PI ≤ 7; A çizgisi üstünde){ht}", Util.Bos);
            // At LL ≥ 50 only the A line decides; PI thresholds play no part.
            return !hatUst ? new(Util.KT50, $"LL={ll:f0} (PI A çizgisi altında){ht}", Util.Bos) : new(Util.KT51, $"LL={ll:f0} (B-01: A çizgisi üstünde){ht}", Util.Bos);
        }

        if (l.No4KalanYuzde is null) return new(Util.Bos, Util.Bos, Util.KT59);
        double r = l.No4KalanYuzde.Value, kaba = 100 - f;
        // Gravel when No.4 retention is more than half the coarse fraction. With f=20 and r=45,
        // 45/80 = 0.5625 gives gravel. With r=40 the ratio is exactly 0.5, which gives sand.
        bool gravel = kaba > 0 && r / kaba > 0.5;
        string grup = gravel ? Util.KT15 : Util.KT6, grupAdi = gravel ? Util.KT16 : Util.KT52;
        // gw stays null when Cu or Cc is missing. The fines <5% and 5–12% branches then report
        // missing data.
        string? gw = null; string yapi = Util.Bos;
        if (l.Cu is not null && l.Cc is not null)
        {
            // The uniformity threshold is stricter for sand: a sand with Cu=5 fails, while a
            // gravel with Cu=5 passes.
            double c3 = gravel ? 4.0 : 6.0;
            // Cc bounds are inclusive, so Cc=1 and Cc=3 both qualify.
            bool qyapi = l.Cu.Value >= c3 && l.Cc.Value >= 1.0 && l.Cc.Value <= 3.0;
            gw = qyapi ? Util.KT53 : Util.KT4;
            yapi = qyapi ? $"Cu={l.Cu:f0} ≥ {c3:f0}, Cc={l.Cc:f0} (1–3 aralığında)" : $"Cu={l.Cu:f0} ya da Cc={l.Cc:f0} kuralın dışında.";
        }

        // These three bands are exclusive: below 5, 5 to 12 inclusive, and above 12.
        bool lowFines = f < 5.0, midFines = f >= 5.0 && f <= 12.0;
        string? cu = null; string plastikYardimci = Util.Bos;
        // Fines plasticity is only judged when fines reach 5%; below that, cu stays null and is
        // never read.
        if (!lowFines)
        {
            if (nonPlastik) { cu = Util.KT2; plastikYardimci = Util.KT55; }
            else if (ll is null || pi is null) cu = null;
            else
            {
                bool hu = AHattiUstunde(ll.Value, pi.Value);
                string ht = UCizgisiNotu(ll.Value, pi.Value);
                // Same PI and A-line rules as the fine-grained branch, but without the LL=50
                // split.
                if (pi.Value > 7.0 && hu) { cu = Util.KT3; plastikYardimci = $"PI={pi:f1} (> 7; A çizgisi üstünde){ht}"; }
                else if (pi.Value < 4.0 || !hu) { cu = Util.KT2; plastikYardimci = $"PI={pi:f1} (< 4 ya da A çizgisi altında){ht}"; }
                else { cu = Util.KT7; plastikYardimci = $"PI={pi:f1} (4–7 aralığında){ht}"; }
            }
        }

        if (lowFines)
        {
            if (gw is null) return new(Util.Bos, Util.Bos, Util.KT12);
            string sem = grup + gw;
            return new(sem, $"−200 = {f:f1}% (< 5%) → {grupAdi}; {yapi}", Util.Bos);
        }

        // Above 12% fines, gradation is ignored and plasticity alone sets the suffix.
        if (!midFines)
        {
            if (cu is null) return new(Util.Bos, Util.Bos, Util.KT13);
            // Intermediate plasticity yields a composite symbol that repeats the group with both
            // suffixes.
            if (cu == Util.KT7)
            {
                string sem = grup + Util.KT0 + grup + Util.KT2;
                return new(sem, $"−200 = {f:f1}% (> 12%) → {grupAdi}; {plastikYardimci}", Util.Bos);
            }
            string sem2 = grup + cu;
            return new(sem2, $"−200 = {f:f1}% (> 12%) → {grupAdi}; {plastikYardimci}", Util.Bos);
        }

        // A dual symbol needs both gradation and fines plasticity; either missing stops
        // classification.
        if (gw is null) return new(Util.Bos, Util.Bos, Util.KT14);
        if (cu is null) return new(Util.Bos, Util.Bos, "İnce dane plastisite verisi (LL/PI) eksik.");
        // In the dual form, intermediate plasticity is written with the KT3 suffix.
        string cuAd = cu == Util.KT7 ? Util.KT3 : cu;
        string semDual = grup + gw + Util.KT1 + grup + cuAd;
        return new(semDual, $"−200 = {f:f1}% (5–12% arasında) → dual: {yapi}; {plastikYardimci}", Util.Bos);
    }

    /// <summary>
    /// Sembolün okunabilir tam adı (Türkçe ya da İngilizce). Tanınmayan semboller
    /// kırpılmış ve büyük harfe çevrilmiş hâliyle döner.
    /// </summary>
    public static string Ad(string? sembol)
    {
        // Null becomes Util.Bos. Trimming and invariant upper-casing let input such as " sw-sm "
        // match "SW-SM".
        string s = (sembol ?? Util.Bos).Trim().ToUpperInvariant();
        bool tr = !OrtakDil.IngilizceMi;
        string Dil(string trAd, string enAd) => tr ? trAd : enAd;
        return s switch
        {
            "GW" => Dil(Util.KT103, Util.KT114),
            "GP" => Dil(Util.KT104, Util.KT115),
            "GM" => Dil(Util.KT105, Util.KT116),
            "GC" => Dil(Util.KT106, Util.KT117),
            "GW-GM" => Dil(Util.KT107, Util.KT118),
            "GW-GC" => Dil("Killi, iyi derecelenmiş çakıl", "Well-graded gravel with clay"),
            "GP-GM" => Dil("Siltli, kötü derecelenmiş çakıl", "Poorly graded gravel with silt"),
            "GP-GC" => Dil("Killi, kötü derecelenmiş çakıl", "Poorly graded gravel with clay"),
            "GC-GM" => Dil("Siltli killi çakıl", "Silty, clayey gravel"),
            "SW" => Dil(Util.KT109, Util.KT120),
            "SP" => Dil(Util.KT111, Util.KT122),
            "SM" => Dil(Util.KT112, Util.KT123),
            "SC" => Dil("Killi kum", "Clayey sand"),
            "SW-SM" => Dil("Siltli, iyi derecelenmiş kum", "Well-graded sand with silt"),
            "SW-SC" => Dil("Killi, iyi derecelenmiş kum", "Well-graded sand with clay"),
            "SP-SM" => Dil("Siltli, kötü derecelenmiş kum", "Poorly graded sand with silt"),
            "SP-SC" => Dil("Killi, kötü derecelenmiş kum", "Poorly graded sand with clay"),
            "SC-SM" => Dil("Siltli killi kum", "Silty, clayey sand"),
            "CL-ML" => Dil(Util.KT90, Util.KT125),
            "ML" => Dil(Util.KT91, Util.KT126),
            "CL" => Dil(Util.KT92, Util.KT127),
            "OL" => Dil(Util.KT93, Util.KT128),
            "MH" => Dil(Util.KT94, Util.KT129),
            "CH" => Dil(Util.KT95, Util.KT130),
            "OH" => Dil(Util.KT96, Util.KT131),
            "PT" => Dil(Util.KT97, Util.KT132),
            _ => s
        };
    }

    /// <summary>İnce daneli ya da turba sembolü mü? Çakıl/kum grubu ise false.</summary>
    public static bool InceDaneliMi(string? sembol)
    {
        // Uses the same normalization as Ad, then matches by prefix, so dual or composite symbols
        // are judged by their first letter.
        string s = (sembol ?? Util.Bos).Trim().ToUpperInvariant();
        return s.StartsWith(Util.KT3) || s.StartsWith(Util.KT2) || s.StartsWith("O")
            || s == "PT";
    }
}
