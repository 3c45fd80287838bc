using System.Globalization;

namespace QuadeLin.Cizim;

/// <summary>Sabit sembol boyu kot bayrakları: sola bakan dolu üçgen + kot metni.</summary>
public static class KotBayragi
{
    private static readonly CultureInfo M = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Kotu iki basamağa yuvarlayıp F2 ile yazar; <paramref name="isaretli"/> ise
    /// sıfır ve işarete göre önek koyar.</summary>
    public static string Yaz(double kot, bool isaretli)
    {
        // Adding 0.0 turns a negative zero from rounding (for example -0.001) into positive zero.
        double v = Math.Round(kot, 2) + 0.0;
        if (!isaretli) return SifirIsaretsiz(v.ToString("F2", M));
        if (v == 0.0) return "0.00 ";
        // Positive kots get a "-" prefix and negative ones "Tr "; the magnitude is written without
        // its sign.
        return (v > 0 ? "-" : "Tr ") + Math.Abs(v).ToString("F2", M);
    }

    /// <summary>Yalnız sıfırlardan oluşan eksili metinlerde ("-0.00" gibi) baştaki eksiyi atar.</summary>
    public static string SifirIsaretsiz(string s)
        => s.Length > 1 && s[0] == '-' && s.AsSpan(1).Trim("0.").IsEmpty ? s[1..] : s;

    /// <summary>Kot etiketi: dolu sola-bakan üçgen + metin. <paramref name="refX"/> verilince
    /// ve yeterince uzaksa, refX ile x arasına yatay referans çizgisi çekilir.</summary>
    public static void Ciz(IZeminYuzeyi yz, string katman, double x, double y, string etiket,
        double s = 3.0, double yaziYuksekligi = 2.0, double? refX = null)
    {
        // The reference line is drawn only beyond 1.5·s; with the default s = 3 that is 4.5 units.
        if (refX.HasValue && Math.Abs(refX.Value - x) > s * 1.5)
        {
            double a = Math.Min(refX.Value, x), b = Math.Max(refX.Value, x);
            yz.Cizgi(katman, a, y, b, y);
        }
        yz.Cokgen(katman, new[] { (x, y), (x + s, y + s), (x + s, y - s) }, true);
        yz.Metin(katman, x + s * 1.4, y + yaziYuksekligi * 0.3, yaziYuksekligi, etiket);
    }
}
