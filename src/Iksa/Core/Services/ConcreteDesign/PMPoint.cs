namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Bir N-M diyagram noktasında çekme ve donatı sonuçlarını tutar.
    /// </summary>
    public sealed class PMPoint
    {
        /// <summary>
        /// Nokta indeksi.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Tarafsız eksen derinliği.
        /// </summary>
        public double NeutralAxis { get; set; }

        /// <summary>
        /// Eksenel yük.
        /// </summary>
        public double AxialForce { get; set; }

        /// <summary>
        /// Moment.
        /// </summary>
        public double Moment { get; set; }

        /// <summary>
        /// Donatılarda oluşan en büyük şekil değiştirme.
        /// </summary>
        public double MaxSteelStrain { get; set; }

        /// <summary>
        /// Donatılarda oluşan en küçük şekil değiştirme.
        /// </summary>
        public double MinSteelStrain { get; set; }

        /// <summary>
        /// Betondaki en büyük şekil değiştirme.
        /// </summary>
        public double MaxConcreteStrain { get; set; }

        /// <summary>
        /// Eğrilik.
        /// </summary>
        public double Curvature { get; set; }

        /// <summary>
        /// Beton kuvveti.
        /// </summary>
        public double ConcreteForce { get; set; }

        /// <summary>
        /// Donatı kuvveti.
        /// </summary>
        public double SteelForce { get; set; }

        /// <summary>
        /// Beton kaynaklı moment.
        /// </summary>
        public double ConcreteMoment { get; set; }

        /// <summary>
        /// Donatı kaynaklı moment.
        /// </summary>
        public double SteelMoment { get; set; }

        /// <summary>
        /// Donatının akıp akmadığını gösterir.
        /// </summary>
        public bool SteelYielded { get; set; }

        /// <summary>
        /// Diyagram noktasının etiketi.
        /// </summary>
        public string Label { get; set; } = string.Empty;

        /// <summary>
        /// Nokta türü.
        /// </summary>
        public string PointType { get; set; } = string.Empty;

        /// <summary>
        /// Özel nokta olup olmadığını gösterir.
        /// </summary>
        public bool IsSpecial { get; set; }

        /// <summary>
        /// All numeric fields start at zero and every flag starts false. Label and PointType start
        /// as empty strings rather than null, so reporting code can join them without a null check.
        /// Index is not assigned here, so every new point has index zero until the caller numbers
        /// it, and two points left unnumbered share the same index.
        /// </summary>
        public PMPoint() { }
    }
}
