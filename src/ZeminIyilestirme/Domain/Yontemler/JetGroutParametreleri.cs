/*
 * Holds the inputs for a jet grout column and derives strength values from them. TasarimCeperi
 * turns a layer's shaft resistance into the final design value. It takes the layer entry from
 * TabakaCeperleri, or the manual value when the source is manual entry or no entry matches that
 * layer. It then applies the optional reduction factor and the upper limit, and returns the capped
 * value with a text explaining each step. The layer list is the only reference-type state, so
 * Kopyala rebuilds it to keep copies independent.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZeminIyilestirme.Domain.Yontemler
{
    /// <summary>
    /// Jet grouting parametreleri.
    /// </summary>
    public sealed class JetGroutParametreleri
    {
        /// <summary>
        /// This is the lower bound used when EtaAzaltma is read. It is the one place to change that
        /// limit.
        /// </summary>
        public const double EtaTabani = 0.8;

        // --- Zemin ---
        private double qu = 3000, e = 500000, c = 539, fi = 50, gamma = 22.6, nu = 0.25, sf = 3, eta = 1.0;
        /// <summary>
        /// pAir and pWater start at 0. TijCekmeHiziMs is stored in tijRound, with a default of
        /// 0.005. RotasyonHiziRps is stored in spacing, with a default of 0.25.
        /// </summary>
        private double pNozzle = 40000, pAir, pWater, tijRound = 0.005, spacing = 0.25;
        private int nozzleCount = 2;
        private double nozzleDia = 0.0022;
        private double wcRatio = 1.0, serbet = 1.5, cement = 450, cementDensity = 3.1;
        private string cementClass = GormeGirdileri.Schmertmann.CimentoStandartlari.Orta;
        private BustamanteEgrisi egri = BustamanteEgrisi.KumCakilIgu;
        private bool idiApply = true, idiTop = true;
        private double fixedCep = 100, ustSinir = 400;
        private List<TabakaCeperi> tabakalar = new();

        // ---------------------------------------------------------------
        // Zemin çekirdeği
        // ---------------------------------------------------------------

        /// <summary>Tek eksenli sıkışma dayanımı Qu (kPa).</summary>
        public double QuKpa { get => qu; set => qu = value; }

        /// <summary>Elastisite modülü E (kPa).</summary>
        public double EKpa { get => e; set => e = value; }

        public double KohezyonKpa { get => c; set => c = value; }
        public double SurtunmeAcisiDerece { get => fi; set => fi = value; }
        public double GamaKnM3 { get => gamma; set => gamma = value; }
        public double Poisson { get => nu; set => nu = value; }
        public double GuvenlikFaktoruSf { get => sf; set => sf = value; }
        /// <summary>
        /// The raw value is stored, but it reads back clamped to [EtaTabani, 1.0].
        /// </summary>
        public double EtaAzaltma { get => System.Math.Clamp(eta, EtaTabani, 1.0); set => eta = value; }

        /// <summary>β_E = E/Qu.</summary>
        public double BetaE => QuKpa < 1e-9 ? 0 : EKpa / QuKpa;

        /// <summary>Kayma modülü G = E / (2(1+ν)).</summary>
        public double GKpa => EKpa / (2.0 * (1.0 + System.Math.Clamp(Poisson, 0, 0.49)));

        public double YapisalTavanKpa => EtaAzaltma * QuKpa;
        /// <summary>
        /// With the defaults: YapisalTavanKpa = 3000, and the allowable stress = 3000/3 = 1000 kPa.
        /// Max guards against a safety factor of zero.
        /// </summary>
        public double IzinVerilenGerilmeKpa => EtaAzaltma * QuKpa / System.Math.Max(1e-9, GuvenlikFaktoruSf);

        // ---------------------------------------------------------------
        // Sistem / süreç
        // ---------------------------------------------------------------

        public JetSistemi Sistem { get; set; }

        /// <summary>Nozul basıncı (kPa).</summary>
        public double EnjeksiyonBasinciKpa { get => pNozzle; set => pNozzle = value; }
        public double HavaBasinciKpa { get => pAir; set => pAir = value; }
        public double SuBasinciKpa { get => pWater; set => pWater = value; }

        /// <summary>Tij çekim hızı (m/s).</summary>
        public double TijCekmeHiziMs { get => tijRound; set => tijRound = value; }

        public double RotasyonHiziRps { get => spacing; set => spacing = value; }
        public int NozulSayisi { get => nozzleCount; set => nozzleCount = value; }
        public double NozulCapiM { get => nozzleDia; set => nozzleDia = value; }

        // ---------------------------------------------------------------
        // Karışım
        // ---------------------------------------------------------------

        public double SuCimentoOrani { get => wcRatio; set => wcRatio = value; }
        public double SerbetSarfiyatKatsayisi { get => serbet; set => serbet = value; }
        public double CimentoDozajiKgM3 { get => cement; set => cement = value; }
        public double CimentoYogunluguTonM3 { get => cementDensity; set => cementDensity = value; }

        public string CimentoSinifi { get => cementClass; set => cementClass = value; }

        // ---------------------------------------------------------------
        // Ceper
        // ---------------------------------------------------------------

        public CeperKaynagi Ceper { get; set; } = CeperKaynagi.BustamanteSpt;
        /// <summary>
        /// The Bustamante curve defaults to KumCakilIgu.
        /// </summary>
        public BustamanteEgrisi VarsayilanEgri { get => egri; set => egri = value; }
        public bool IdiAzaltmasiUygulansin { get => idiApply; set => idiApply = value; }
        public bool IdiUcaDaUygulansin { get => idiTop; set => idiTop = value; }
        public double ElleCeperKpa { get => fixedCep; set => fixedCep = value; }
        public double CeperUstSiniriKpa { get => ustSinir; set => ustSinir = value; }

        /// <summary>Tabaka bazlı ceper kırılımı (boşsa tek değer geçerli).</summary>
        public List<TabakaCeperi> TabakaCeperleri
        {
            // The getter returns the stored list itself. Adding or removing entries through it
            // changes this instance.
            get => tabakalar;
            set => tabakalar = value;
        }

        /// <summary>
        /// Bir tabaka için nihai ceper: tabaka değeri ya da elle girilen değer,
        /// idi azaltmasıyla çarpılır ve üst sınırı aşmaz.
        /// </summary>
        public (double ceper_kpa, string yontem) TasarimCeperi(int tabakaSirasi, double idiCarpani = 1.0)
        {
            // If several entries share a TabakaSirasi, the first one is used. If none matches, t
            // is null and the manual value is used.
            var t = TabakaCeperleri.FirstOrDefault(k => k.TabakaSirasi == tabakaSirasi);
            double taban;
            string yontem;
            // The manual value is also used whenever no entry exists for the layer, whatever the
            // source. A layer entry is used for any source other than ElleGiris.
            if (Ceper == CeperKaynagi.ElleGiris || t is null)
            {
                taban = ElleCeperKpa;
                // The "tabaka bulunamadı" label appears only when the source is Bustamante. Any
                // other source, including the default BustamanteSpt, is labelled "Elle giriş" when
                // the entry is missing.
                yontem = t is null && Ceper == CeperKaynagi.Bustamante ? "Bustamante: tabaka bulunamadı — elle" : "Elle giriş";
            }
            else
            {
                taban = t.CeperKpa;
                yontem = BustamanteAdlari.Ad(t.Egri) + " (Bustamante)";
            }

            // The reduction factor is kept within [0.05, 1.0]. When the reduction is switched off,
            // it is 1 whatever the caller passes.
            var idi = IdiAzaltmasiUygulansin ? System.Math.Clamp(idiCarpani, 0.05, 1.0) : 1.0;
            var nihai = taban * idi;
            // Example: a base of 300 with a factor of 0.8 gives 240, which is under the 400 limit,
            // so 240 is kept. A base of 500 with a factor of 1 is cut to 400.
            var tavan = System.Math.Min(nihai, CeperUstSiniriKpa);

            var aciklama = $"Ceper {taban:F0} kPa ({yontem})";
            // The factor term is added to the text only when the factor is not 1. The limit note
            // is added only when the cap actually lowered the value.
            if (System.Math.Abs(idi - 1.0) > 1e-9)
                aciklama += $" × idi {idi:F3} = {nihai:F0} kPa";
            if (tavan < nihai - 1e-9)
                aciklama += $" → üst sınır {CeperUstSiniriKpa:F0} kPa uygulandı";

            // The second element, named yontem in the signature, carries the full explanation
            // text, not just the method name.
            return (tavan, aciklama);
        }

        public JetGroutParametreleri Kopyala()
        {
            var k = (JetGroutParametreleri)MemberwiseClone();
            // MemberwiseClone would leave both objects sharing one list. Here the copy gets a new
            // list of entries, each copied with TabakaCeperi.Kopyala.
            k.TabakaCeperleri = TabakaCeperleri.Select(t => t.Kopyala()).ToList();
            return k;
        }
    }
}
