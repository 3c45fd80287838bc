/*
 * Evaluates how stiff a raft slab is against its subgrade and compares pile shares from a
 * rigid-beam solution with those from a plate solution. Degerlendir computes the plate rigidity D,
 * the characteristic λ and the rigid-cap spacing limit 1.75/λ, then records a verdict and notes on
 * a RadyeRijitlikSonucu. SonuclariKarsilastir works only on the two share lists it is given,
 * pairing piles by number.
 */
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Holds the outcome of Degerlendir; when the input guard fails, Hesaplandi stays false and only
/// one note is present.
/// </summary>
public sealed class RadyeRijitlikSonucu
{
    public bool Hesaplandi { get; set; }
    public double DKnM { get; set; }
    public double Lambda { get; set; }
    public double RijitAralikM { get; set; }
    public double AralikM { get; set; }
    public double BoyM { get; set; }
    public double LambdaL => Lambda * BoyM;
    public bool RijitBaslikGecerli { get; set; }
    public List<string> Notlar { get; } = new();
}

/// <summary>Radye plak rijitliği: D = E·t³/(12(1−ν²)), λ = (k/4D)^(1/4) [1/m];
/// rijit baskı başlığı aralığı l_rijit ≈ 1.75/λ.</summary>
public static class RadyeRijitligi
{
    public const double RijitKatsayisi = 1.75;

    public static RadyeRijitlikSonucu Degerlendir(double kalinlikM, double eKpa, double poisson,
        double yatakKnM3, double aralikM, double boyM)
    {
        var s = new RadyeRijitlikSonucu { AralikM = aralikM, BoyM = boyM };
        // Zero or negative thickness, modulus or subgrade modulus would make D or λ zero or
        // undefined, so the method stops with a single note.
        if (kalinlikM <= 1e-6 || eKpa <= 1e-6 || yatakKnM3 <= 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("0x0348@2408"));
            return s;
        }
        // Worked example: t = 0.5 m, E = 30e6 kPa, ν = 0.2 gives D = 3.75e6 / 11.52 ≈ 325,521
        // kN·m; with k = 20,000 kN/m³, λ = (20,000 / 1,302,083)^0.25 ≈ 0.352 1/m, and the rigid
        // spacing is 1.75 / 0.352 ≈ 4.97 m.
        s.DKnM = eKpa * Math.Pow(kalinlikM, 3) / (12 * (1 - poisson * poisson));
        s.Lambda = Math.Pow(yatakKnM3 / (4 * s.DKnM), 0.25);
        s.RijitAralikM = RijitKatsayisi / s.Lambda;
        // The cap counts as rigid only for a positive spacing strictly below the limit, so a
        // spacing of exactly 4.97 m in the example is not rigid.
        s.RijitBaslikGecerli = aralikM > 1e-9 && aralikM < s.RijitAralikM;
        s.Hesaplandi = true;
        s.Notlar.Add(OrtakDil.K("0x03CF@2408", s.DKnM, s.Lambda, s.Lambda * Math.Sqrt(2), s.RijitAralikM, aralikM, s.LambdaL, boyM));
        if (aralikM <= 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("0x03B8@2408"));
            return s;
        }
        s.Notlar.Add(s.RijitBaslikGecerli
            ? $"0x0341@2408{aralikM:0x0300@2408}0x0342@2408{s.RijitAralikM:0x0300@2408}0x0347@2408" + "0x032A@2408"
            : $"0x0343@2408{aralikM:0x0300@2408}0x0344@2408{s.RijitAralikM:0x0300@2408}0x0347@2408" + "0x0337@2408");
        if (s.LambdaL > 5)
            s.Notlar.Add(OrtakDil.K("0x0310@2408", s.LambdaL));
        return s;
    }

    /// <summary>Rijit kiriş ve plak çözümlerindeki kazık paylarını karşılaştırır; en büyük farkı,
    /// en büyük rijit paya (en az 1) oranla yüzde olarak verir.</summary>
    public static List<string> SonuclariKarsilastir(IReadOnlyList<(int No, double FaktorRijit)> rijitPaylar,
        IReadOnlyList<(int No, double FaktorPlak)> plakPaylar)
    {
        var notlar = new List<string>();
        if (rijitPaylar.Count == 0 || plakPaylar.Count == 0)
            return notlar;

        double minRijit = rijitPaylar.Min(x => x.FaktorRijit);
        double maksRijit = rijitPaylar.Max(x => x.FaktorRijit);
        double minPlak = plakPaylar.Min(x => x.FaktorPlak);
        double maksPlak = plakPaylar.Max(x => x.FaktorPlak);

        double maksFark = 0;
        int maksFarkNo = 0;
        foreach (var (no, faktorRijit) in rijitPaylar)
        {
            // Piles are paired by number with the first plate entry that has the same number.
            var plak = plakPaylar.FirstOrDefault(x => x.No == no);
            if (plak.No != no) continue;
            double fark = Math.Abs(plak.FaktorPlak - faktorRijit);
            if (fark > maksFark)
            {
                maksFark = fark;
                maksFarkNo = no;
            }
        }

        // The divisor is at least 1, so small shares are not inflated: a largest gap of 0.1 with a
        // largest rigid share of 0.4 gives 0.1 / 1 = 10 %, and the verdict switches at 25 %.
        double aralik = Math.Max(1.0, Math.Abs(maksRijit));
        double oran = maksFark / aralik;
        notlar.Add(OrtakDil.K("0x02AD@2408", minRijit, maksRijit, minPlak, maksPlak, maksFark, maksFarkNo, oran * 100.0));
        notlar.Add(oran <= 0.25
            ? "0x0294@2408"
            : "0x026C@2408");
        return notlar;
    }
}
