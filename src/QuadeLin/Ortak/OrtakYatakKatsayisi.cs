using System.Collections.Generic;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// Yatak katsayısı (kPa/mm) eğrisi – Bowles, Eq. (9-9).
    /// Oturmaya karşılık gelen katsayı için tek kaynak.
    /// </summary>
    public static class OrtakYatakKatsayisi
    {
        /// <summary>Eğrinin düğüm noktaları (oturma cm, katsayı kPa/mm), oturmaya göre artan sırada.</summary>
        public static readonly IReadOnlyList<(decimal TerzaghiCm, decimal KpaPerMm)> Noktalar
            = new (decimal, decimal)[] { (0.60M, 160M), (1.20M, 83M), (2.00M, 50M), (2.54M, 40M) };

        public const string Kaynak    = "Bowles, Foundation Analysis and Design, Denk. 9-9";
        public const string KaynakEn  = "Bowles, Foundation Analysis and Design, Eq. 9-9";

        /// <summary>
        /// Oturmaya (cm) karşılık katsayıyı düğümler arasında doğrusal aradeğerler; uçların dışında
        /// uç değerler sabit kalır.
        /// </summary>
        public static decimal TerzaghiT(decimal oturmaCm)
        {
            // Settlements below 0.60 cm are clamped to 160 kPa/mm, and those above 2.54 cm to 40
            // kPa/mm.
            if (oturmaCm <= Noktalar[0].TerzaghiCm) return Noktalar[0].KpaPerMm;
            if (oturmaCm >= Noktalar[^1].TerzaghiCm) return Noktalar[^1].KpaPerMm;
            // The scan only works if Noktalar stays in ascending order of settlement.
            for (int i = 0; i < Noktalar.Count - 1; i++)
                if (oturmaCm <= Noktalar[i + 1].TerzaghiCm)
                {
                    // For 1.6 cm, w = (1.6−1.2)/(2.0−1.2) = 0.5, which gives 83 + 0.5·(50−83) =
                    // 66.5 kPa/mm.
                    decimal w = (oturmaCm - Noktalar[i].TerzaghiCm) / (Noktalar[i + 1].TerzaghiCm - Noktalar[i].TerzaghiCm);
                    return Noktalar[i].KpaPerMm + w * (Noktalar[i + 1].KpaPerMm - Noktalar[i].KpaPerMm);
                }
            return Noktalar[^1].KpaPerMm;
        }

        /// <summary>double sürümü; NaN en küçük oturma gibi değerlendirilir.</summary>
        public static double T(double oturmaCm)
        {
            // NaN must be tested first, because every comparison with it is false and converting
            // it to decimal throws. The bounds also keep infinities away from the cast.
            if (double.IsNaN(oturmaCm) || oturmaCm <= (double)Noktalar[0].TerzaghiCm) return (double)Noktalar[0].KpaPerMm;
            if (oturmaCm >= (double)Noktalar[^1].TerzaghiCm) return (double)Noktalar[^1].KpaPerMm;
            return (double)TerzaghiT((decimal)oturmaCm);
        }
    }
}
