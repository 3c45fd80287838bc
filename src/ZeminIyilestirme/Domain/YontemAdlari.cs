/*
 * Extension methods that map each improvement method and injection type to a display text from
 * AdText, and each method to a starting diameter and spacing. YerlesimKurali.YontemiAyarla reads
 * the method's name, diameter and spacing from here whenever a rule's method changes.
 */
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Domain
{
    /// <summary>
    /// Yöntem ve enjeksiyon türleri için kullanıcıya gösterilen adlar ile yönteme göre başlangıç değerleri.
    /// </summary>
    public static class YontemAdlari
    {
        public static string Ad(this IyilestirmeYontemi y)
        {
            switch (y)
            {
                case IyilestirmeYontemi.JetGrout: return AdText.JetGrout;
                case IyilestirmeYontemi.Dsm: return AdText.Dsm;
                case IyilestirmeYontemi.TasKolon: return AdText.TasKolon;
                case IyilestirmeYontemi.Enjeksiyon: return AdText.Enjeksiyon;
            }
            // Values with no case here, including integers cast to the enum, fall back to the
            // enum's name text.
            return y.ToString();
        }

        public static string Ad(this EnjeksiyonTuru t)
        {
            switch (t)
            {
                case EnjeksiyonTuru.Sizdirma: return AdText.Sizdirma;
                case EnjeksiyonTuru.Kompaksiyon: return AdText.Kompaksiyon;
                case EnjeksiyonTuru.Catlatma: return AdText.Catlatma;
            }
            // Injection types without a case fall back to their enum name in the same way.
            return t.ToString();
        }

        /// <summary>
        /// Yönteme göre önerilen başlangıç çapı.
        /// </summary>
        public static double VarsayilanCapM(this IyilestirmeYontemi y)
        {
            switch (y)
            {
                case IyilestirmeYontemi.JetGrout: return 0.6;
                case IyilestirmeYontemi.Dsm: return 0.8;
                case IyilestirmeYontemi.TasKolon: return 1.0;
                // Enjeksiyon starts much narrower than the column methods. On the staged layout
                // with 2 m spacing and the secondary set on, the area ratio is π·0.076²/4 / 1.33 ≈
                // 0.0034.
                case IyilestirmeYontemi.Enjeksiyon: return 0.076;
                default: return 0.6;
            }
        }

        public static double VarsayilanAralikM(this IyilestirmeYontemi y)
        {
            switch (y)
            {
                case IyilestirmeYontemi.JetGrout: return 2.0;
                case IyilestirmeYontemi.Dsm: return 2.0;
                case IyilestirmeYontemi.TasKolon: return 2.0;
                // Every branch returns 2.0, so each method, Enjeksiyon included through the
                // default branch, starts with the same spacing.
                default: return 2.0;
            }
        }
    }
}
