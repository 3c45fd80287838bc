using System.Collections.Generic;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// Paketin <c>hesap.yonetmelik</c> satırında bulunması gereken kapsam belirteçleri.
    /// Tüm çağrıcıların ortak kullandığı tek kaynak; böylece belirteç değiştiğinde tüm çağrıcıların güncellenmesi tek yerden sağlanır.
    /// </summary>
    public static class YonetmelikKapsami
    {
        /// <summary>
        /// The token text, not the constant name, is what has to appear in the line.
        /// </summary>
        public const string BrireVio = "gr";
        public const string Dayanma = "dayanma";
        public const string Renvefen = "renvefen";
        public const string ZeminCivisi = "renvefen.civi";
        public const string ZeminIyilestirme = "zi";
        public const string Kazik = "kazik";
        public const string Iksa = "iksa";
        public const string Sismik = "sismik";
        public const string VeriRaporu = "veri";

        /// <summary>
        /// A token added above must also be added here; callers that iterate Tumu see only what is
        /// listed.
        /// </summary>
        public static readonly IReadOnlyList<string> Tumu
            = new[] { BrireVio, Dayanma, Renvefen, ZeminCivisi, ZeminIyilestirme, Kazik, Iksa, Sismik, VeriRaporu };
    }
}
