using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Tabakaya düşen SPT N değerlerinin **ortanca** değerini o tabakanın temsilî N'i olarak türetir;
/// tabakada yalnız refü varsa temsilî değer 50'dir.
/// </summary>
public static class TemsiliN
{
    public static int? Bul(Sondaj s, LogTabakasi t)
    {
        var (rakamlar, adan10Vurdu) = BagliSayilar(s, t);
        if (rakamlar.Count == 0)
        {
            if (!adan10Vurdu)
                return null;
            // A layer with only refusals gets 50, the same value GrafikN plots for refusal.
            return 50;
        }
        rakamlar.Sort();
        // With an even count this takes the upper median, and no averaging is done. For example,
        // [10, 14, 20, 30] gives 20.
        return rakamlar[rakamlar.Count / 2];
    }

    /// <summary>
    /// Tabakaya düşen SPT'lerin yalnız refüden oluşup oluşmadığı.
    /// </summary>
    public static bool YalnizRefu(Sondaj s, LogTabakasi t)
    {
        var (rakamlar, adan10Vurdu) = BagliSayilar(s, t);
        return rakamlar.Count == 0 && adan10Vurdu;
    }

    /// <summary>
    /// Tabakanın SPT sınıflandırma sözcüğü: yalnız refü varsa refü sözcüğü, temsilî N varsa
    /// kıvam/sıkılık sözcüğü, ölçüm yoksa null.
    /// </summary>
    public static string? Sozcuk(Sondaj s, LogTabakasi t, bool inceDaneli)
    {
        if (YalnizRefu(s, t))
            return Ek5Siniflar.RefuSozcugu(inceDaneli);
        var n = Bul(s, t);
        if (n is null)
            return null;
        return inceDaneli ? Ek5Siniflar.Kivam(n.Value) : Ek5Siniflar.Sikilik(n.Value);
    }

    private static (List<int> Rakamlar, bool Adan10Vurdu) BagliSayilar(Sondaj a, LogTabakasi b)
    {
        var rakamlar = new List<int>();
        var adan10Vurdu = false;
        foreach (var spt in a.Sptler)
        {
            // The test uses the midpoint of the 45 cm drive (0.225 m below its start), so a test
            // straddling a boundary is assigned to a single layer.
            if (!a.TabakadaMi(b, spt.DerinlikM + 0.225))
                continue;
            // Refusals only set the flag and are kept out of the median.
            if (spt.Refu)
                adan10Vurdu = true;
            else
                rakamlar.Add(spt.N);
        }
        return (rakamlar, adan10Vurdu);
    }
}
