/*
 * Holds the inputs for grout injection: hole geometry, pressures, flow, cement mix, and the
 * compaction and grain-size values. The class computes nothing itself. Every member is a plain
 * get/set over a field with a default, and Kopyala gives a shallow copy for separate editing.
 */
namespace ZeminIyilestirme.Domain.Yontemler
{
    /// <summary>
    /// Enjeksiyon girdileri.
    /// </summary>
    public sealed class EnjeksiyonParametreleri
    {
        /// <summary>
        /// These are the defaults for a new instance. DoldurmaVerimi is stored in eta, with a
        /// default of 0.75. BoslukOrani is stored in filling, with a default of 0.35.
        /// </summary>
        private double spacing = 1.5, radius = 0.75, sleeve = 0.5, pInj = 1000, pLimit = 2000, q = 0.00025, filling = 0.35, eta = 0.75;
        private double wc = 1.0, rhoC = 3.1;
        private string cementClass = GormeGirdileri.Schmertmann.CimentoStandartlari.Orta;
        /// <summary>
        /// d15, incePct and kaba have no initializer, so they start at 0 until they are set.
        /// </summary>
        private double hedefQu = 500, d15, incePct, kaba;
        /// <summary>
        /// primer also starts at 0. KademeAzalmaKatsayisi defaults to 0.5.
        /// </summary>
        private double serbetD85 = 0.04, primer, kademeK = 0.5;

        /// <summary>Enjeksiyon türü.</summary>
        public EnjeksiyonTuru Tur { get; set; }

        // ---------------------------------------------------------------
        // Geometri ortak
        // ---------------------------------------------------------------

        public double DelikAraligiM { get => spacing; set => spacing = value; }
        public double EtkiYaricapiM { get => radius; set => radius = value; }
        public double MansetAraligiM { get => sleeve; set => sleeve = value; }
        public double EnjeksiyonBasinciKpa { get => pInj; set => pInj = value; }
        public double SinirBasinciKpa { get => pLimit; set => pLimit = value; }
        public double DebiM3S { get => q; set => q = value; }
        public double BoslukOrani { get => filling; set => filling = value; }
        public double DoldurmaVerimi { get => eta; set => eta = value; }

        // ---------------------------------------------------------------
        // Çimento
        // ---------------------------------------------------------------

        public double SuCimentoOrani { get => wc; set => wc = value; }
        public double CimentoYogunluguTonM3 { get => rhoC; set => rhoC = value; }
        public string CimentoSinifi { get => cementClass; set => cementClass = value; }

        // ---------------------------------------------------------------
        // Kompaksiyon
        // ---------------------------------------------------------------

        public double HedefQuKpa { get => hedefQu; set => hedefQu = value; }

        /// <summary>
        /// None of the setters validate anything. Negative or zero values are stored exactly as
        /// given.
        /// </summary>
        public double ZeminD15Mm { get => d15; set => d15 = value; }
        public double InceOraniYuzde { get => incePct; set => incePct = value; }
        public double KabaOraniYuzde { get => kaba; set => kaba = value; }
        public double SerbetD85Mm { get => serbetD85; set => serbetD85 = value; }
        public double BirincilAlimLtM { get => primer; set => primer = value; }
        public double KademeAzalmaKatsayisi { get => kademeK; set => kademeK = value; }
        /// <summary>
        /// The copy is made with MemberwiseClone. Because every field is a value type or a string,
        /// changes to the copy do not affect the original.
        /// </summary>
        public EnjeksiyonParametreleri Kopyala() => (EnjeksiyonParametreleri)MemberwiseClone();
    }
}
