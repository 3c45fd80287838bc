using System;

namespace BrireVio.Models
{
    /// <summary>
    /// Deprem tasarım sınıfı (DTS) belirleme (TBDY 2018, Tablo 3.2).
    ///
    /// DTS elle girilmez; bina kullanım sınıfı (BKS) ve SDS değerinden tablodan türetilir.
    /// </summary>
    public static class TbdyDts
    {
        /// <summary>BKS yalnız "1", "2" ya da "3" olabilir.</summary>
        public static bool BksGecerli(string? bks)
        {
            string b = (bks ?? string.Empty).Trim();
            return b == "1" || b == "2" || b == "3";
        }

        /// <summary>
        /// SDS (g) → DTS (TBDY Tablo 3.2).
        ///
        /// SDS&lt;0.33→4, 0.33~&lt;0.50→3, 0.50~&lt;0.75→2, ≥0.75→1.
        /// BKS 1 ise rakama "a" eklenir (1a, 2a, 3a, 4a). Geçersiz BKS ya da SDS ≤ 0 için boş döner.
        /// </summary>
        public static string Belirle(string? bks, decimal sds)
        {
            if (!BksGecerli(bks)) return string.Empty;
            if (sds <= 0m) return string.Empty;
            string rakam = sds < Sinir1 ? "4" : sds < Sinir2 ? "3" : sds < Sinir3 ? "2" : "1";
            return (bks ?? string.Empty).Trim() == "1" ? rakam + "a" : rakam;
        }

        /// <summary>SDS eşiği: altında DTS-4.</summary>
        public const decimal Sinir1 = 0.33m;

        /// <summary>SDS eşiği: altında DTS-3.</summary>
        public const decimal Sinir2 = 0.50m;

        /// <summary>SDS eşiği: altında DTS-2, üstünde DTS-1.</summary>
        public const decimal Sinir3 = 0.75m;

        /// <summary>
        /// Kullanıcıya gösterilen açıklama metni.
        /// </summary>
        public const string Aciklama =
            "DTS elle seçilmez: BKS ve DD-2 SDS değerinden TBDY 2018 Tablo 3.2'ye göre otomatik belirlenir.";
    }
}
