/*
 * Holds one SPT record from a borehole. It keeps an elevation, a blow count that starts at 15, and
 * two kPa values whose ratio is computed on demand.
 */
namespace ZeminIyilestirme.Domain
{
    /// <summary>
    /// Sondajdaki bir SPT kaydı.
    /// </summary>
    public sealed class SptKaydi
    {
        public int No { get; set; }
        public double KotM { get; set; }
        public double N { get; set; } = 15;
        public double TrKpa { get; set; }
        public double TDepremKpa { get; set; }

        /// <summary>
        /// Divides Tr by Tdeprem, but returns 0 when Tdeprem is below 1e-9. For example, 120 and
        /// 100 give 1.2.
        /// </summary>
        public double FsOnce =>
            TDepremKpa < 1e-9 ? 0 : TrKpa / TDepremKpa;

        /// <summary>Tr ve Tdeprem değerleri girilmişse kayıt denetlenir.</summary>
        public bool Denetlenir => TrKpa > 1e-9 && TDepremKpa > 1e-9;

        public string SivilasmazKodu { get; set; }

        public SptKaydi Kopyala()
        {
            return (SptKaydi)MemberwiseClone();
        }
    }
}
