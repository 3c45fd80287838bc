using System;
using System.Collections.Generic;

namespace QuadeLin.Araclar;

/// <summary>Zemin içi düşey gerilme dağılımı. Kaynak: GRLM.BAS</summary>
public static class Gerilme
{
    /// <summary>Efektif ve toplam düşey gerilme hesabı (GRLM AJAKS). Kaynak: GRLM.BAS</summary>
    public static Nokta Hesapla(IReadOnlyList<Tabaka> t, double z, double? yass,
                                double gw, double q0, out bool uzatildi)
    {
        uzatildi = false;
        double sigma = q0;
        double ustZ = 0;
        // This name is reported only when t is empty; sigma then stays at q0 and K0 is null.
        string ad = "TABAKA 1";
        Tabaka? son = null;
        foreach (var tb in t)
        {
            if (ustZ >= z - 1e-12) break;
            son = tb;
            double altZ = ustZ + tb.H;
            double ust = ustZ, alt = Math.Min(altZ, z);
            sigma += Agirlik(tb, ust, alt, yass);
            ad = tb.Ad;
            ustZ = altZ;
        }
        // When z lies below the total thickness, the last layer's unit weights carry on down to z.
        if (ustZ < z - 1e-12 && son is not null)
        {   // uzatma: son tabakanın iç özelliklerine göre (sınırın altı)
            uzatildi = true;
            sigma += Agirlik(son, ustZ, z, yass);
        }
        // Pore pressure exists only below the water table. A null yass means no water.
        double u = yass is { } ys && z > ys ? gw * (z - ys) : 0;

        // K0, z derinliğindeki tabakadan
        Tabaka? zt = null;
        double birikim = 0;
        // At an exact boundary the upper layer is taken, and below the last layer the last one is
        // kept.
        foreach (var tb in t) { birikim += tb.H; zt = tb; if (z <= birikim + 1e-12) break; }
        // Jaky with OCR: K0=(1−sinφ)·OCR^sinφ, so φ=30° gives 0.5 at OCR=1 and 1.0 at OCR=4. Ocr
        // is floored at 1e-6 so Pow never sees a zero or negative base.
        double? k0 = zt?.Phi is { } phi
            ? (1 - Math.Sin(phi * Math.PI / 180)) * Math.Pow(Math.Max(zt.Ocr, 1e-6), Math.Sin(phi * Math.PI / 180))
            : null;
        double efektif = sigma - u;
        return new Nokta(z, sigma, u, efektif, k0, k0 is { } k ? k * efektif : null,
                         zt?.Ad ?? ad);
    }

    private static double Agirlik(Tabaka tb, double ust, double alt, double? yass)
    {
        if (alt <= ust) return 0;
        if (yass is not { } ys || ys >= alt) return tb.Gam * (alt - ust);
        if (ys <= ust) return tb.GamSat * (alt - ust);
        // Split at the water table: with ust=0, alt=5 and ys=2 this is 2·Gam + 3·GamSat.
        return tb.Gam * (ys - ust) + tb.GamSat * (alt - ys);
    }

    // ------------------------------------------------ Boussinesq yardımcıları

    /// <summary>Nokta yük etkisi. Kaynak: GRLM.BAS</summary>
    public static double Nokta_Boussinesq(double q, double r, double z)
        => z <= 0 ? 0 : 3 * q * z * z * z / (2 * Math.PI * Math.Pow(r * r + z * z, 2.5));

    /// <summary>Çizgi yük etkisi. Kaynak: GRLM.BAS</summary>
    public static double Cizgi_Boussinesq(double q, double x, double z)
        => z <= 0 ? 0 : 2 * q * z * z * z / (Math.PI * Math.Pow(x * x + z * z, 2));

    /// <summary>Şerit yük etkisi. Kaynak: GRLM.BAS</summary>
    public static double Serit_Boussinesq(double q, double b, double x, double z)
    {
        // On the surface the full load acts inside the strip and nothing acts outside it.
        if (z <= 0) return Math.Abs(x) <= b / 2 ? q : 0;
        double a1 = Math.Atan((x + b / 2) / z), a2 = Math.Atan((x - b / 2) / z);
        return q / Math.PI * (a1 - a2 + Math.Sin(a1) * Math.Cos(a1) - Math.Sin(a2) * Math.Cos(a2));
    }

    /// <summary>Dikdörtgen alan yükü altındaki köşe noktası etki katsayısı.
    /// Kaynak: GRLM.BAS</summary>
    /// <param name="m">Birim kenar (a/z). Boyut: -</param>
    /// <param name="n">Birim kenar (b/z). Boyut: -</param>
    /// <remarks><para>I = 1/(4π)·[2mn√(1+m²+n²)/(1+m²+n²+m²n²)·((2+m²+n²)/(1+m²+n²))
    /// + arctan(2mn√(1+m²+n²) / ((1+m²+n²) − m²n²))].</para>
    /// <para>Arctan terimi, payda negatif olduğunda da doğru çeyreği verecek şekilde Atan2 ile alınır.</para>
    /// </remarks>
    public static double KoseEtki(double m, double n)
    {
        if (m <= 0 || n <= 0) return 0;
        double m2 = m * m, n2 = n * n, m2n2 = m2 * n2;
        double temA = 1 + m2 + n2;
        double temB = Math.Sqrt(temA);
        double temC = temA + m2n2;
        double oran1 = 2 * m * n * temB / temC * (temA + 1) / temA;
        // Atan2 keeps the angle in the right quadrant when 1+m²+n² < m²n², where a plain arctan
        // would turn negative. For example, m=n=1 gives oran1≈1.1547 and oran2≈1.0472, so
        // I≈0.1752.
        double oran2 = Math.Atan2(2 * m * n * temB, temA - m2n2);
        return (oran1 + oran2) / (4 * Math.PI);
    }

    /// <summary>Dikdörtgen alan yük etkisi. Kaynak: GRLM.BAS</summary>
    public static double Dikdortgen_Boussinesq(double q, double b, double l, double x, double y, double z)
    {
        if (z <= 0)
            return Math.Abs(x) <= b / 2 && Math.Abs(y) <= l / 2 ? q : 0;
        double s = Etki(b / 2 - x, l / 2 - y, z) + Etki(b / 2 + x, l / 2 - y, z)
           + Etki(b / 2 - x, l / 2 + y, z) + Etki(b / 2 + x, l / 2 + y, z);
        return q * s;
    }

    /// <summary>İki-Bir metodu. Kaynak: GRLM.BAS</summary>
    public static double IkiBir(double q, double b, double? l, double z)
        => l is not { } ll ? q * b / (b + z) : q * b * ll / ((b + z) * (ll + z));

    /// <summary>
    /// Superposes four corner rectangles; a negative offset means the point is outside on that
    /// side, and the sign product subtracts that rectangle's share.
    /// </summary>
    private static double Etki(double a, double b, double z)
        => Math.Sign(a) * Math.Sign(b) * KoseEtki(Math.Abs(a) / z, Math.Abs(b) / z);

    /// <summary>Gerilme hesabında kullanılan tabaka.</summary>
    /// <param name="Ad">Tabaka adı.</param>
    /// <param name="H">Tabaka kalınlığı (m).</param>
    /// <param name="Gam">Doğal birim hacim ağırlık (kN/m³).</param>
    /// <param name="GamSat">Doygun birim hacim ağırlık (kN/m³).</param>
    /// <param name="Phi">Kayma direnci açısı (derece). null → K0 yok.</param>
    /// <param name="Ocr">Aşırı konsolidasyon oranı.</param>
    public sealed record Tabaka(string Ad, double H, double Gam, double GamSat, double? Phi, double Ocr);

    /// <summary>Tek derinlik için gerilme sonucu.</summary>
    /// <param name="Z">Derinlik (m).</param>
    /// <param name="SigmaV">Düşey gerilme (kPa).</param>
    /// <param name="U">Boşluk suyu basıncı (kPa).</param>
    /// <param name="SigmaEfektif">Efektif düşey gerilme (kPa).</param>
    /// <param name="K0">Sükûnetteki toprak basıncı katsayısı.</param>
    /// <param name="SigmaYatay">Yatay gerilme (kPa). null → K0 hesaplanmadı.</param>
    /// <param name="TabakaAdi">Bulunulan tabaka adı.</param>
    public sealed record Nokta(double Z, double SigmaV, double U, double SigmaEfektif,
        double? K0, double? SigmaYatay, string TabakaAdi);
}
