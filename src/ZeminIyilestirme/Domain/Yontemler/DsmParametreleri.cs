/*
 * Holds the inputs for a deep soil mixing design and derives the values computed directly from
 * them. The derived values are allowable stress, shear modulus, blade rotation number, mixing
 * energy and K0. Every input is a plain get/set over a field with a default, except EtaAzaltma,
 * which is clamped only when it is read. Derived properties are recomputed on each read, so they
 * always reflect the current inputs. Kopyala gives a shallow copy, so one parameter set can be
 * changed without touching another.
 */
namespace ZeminIyilestirme.Domain.Yontemler
{
    /// <summary>
    /// Derin zemin karıştırma esas girdileri.
    /// </summary>
    public sealed class DsmParametreleri
    {
        /// <summary>
        /// These are the defaults for a new instance. With them, the allowable stress is 1.0·1000/3
        /// ≈ 333.3 kPa.
        /// </summary>
        private double qu = 1000, e = 150000, c = 250, fi = 40, gamma = 19.6, nu = 0.3, sf = 3, eta = 1.0;
        private int bicakSayisi = 4;
        private double enjPoper = 1000, nBlade = 1.0, torque = 125, mixTime = 60, gellikHizi = 0.01;
        private bool cekerken = true;
        private double wcRatio = 0.85, alpha = 0.45, minEnergy = 250;
        private double cement = 300, cementDensity = 3.1;
        private string cementClass = GormeGirdileri.Schmertmann.CimentoStandartlari.Orta;
        private double delta = 0.45, yuklemeK = 0.80;
        private double k0 = 0.5, elleCep = 50, ustSinir = 200;
        private bool k0Elle;

        // ---------------------------------------------------------------
        // Zemin
        // ---------------------------------------------------------------

        public double QuKpa { get => qu; set => qu = value; }
        public double EKpa { get => e; set => e = value; }
        public double KohezyonKpa { get => c; set => c = value; }
        public double SurtunmeAcisiDerece { get => fi; set => fi = value; }
        public double GamaKnM3 { get => gamma; set => gamma = value; }
        public double Poisson { get => nu; set => nu = value; }
        public double GuvenlikFaktoruSf { get => sf; set => sf = value; }
        /// <summary>
        /// The setter stores the raw value, but the getter clamps it to [0.8, 1.0]. Setting 0.5
        /// therefore reads back as 0.8, and every property that uses this one sees the clamped
        /// value.
        /// </summary>
        public double EtaAzaltma { get => System.Math.Clamp(eta, 0.8, 1.0); set => eta = value; }

        /// <summary>β_E = E/Qu.</summary>
        public double BetaE => QuKpa < 1e-9 ? 0 : EKpa / QuKpa;

        /// <summary>
        /// Poisson is clamped to [0, 0.49] so the denominator stays positive. With the defaults, G
        /// = 150000 / (2·1.3) ≈ 57692 kPa.
        /// </summary>
        public double GKpa => EKpa / (2.0 * (1.0 + System.Math.Clamp(Poisson, 0, 0.49)));
        public double YapisalTavanKpa => EtaAzaltma * QuKpa;
        /// <summary>
        /// Max(1e-9, SF) avoids division by zero when the safety factor is set to 0 or below.
        /// </summary>
        public double IzinVerilenGerilmeKpa => EtaAzaltma * QuKpa / System.Math.Max(1e-9, GuvenlikFaktoruSf);

        // ---------------------------------------------------------------
        // Karıştırma yöntemi / enerji
        // ---------------------------------------------------------------

        public DsmYontemi Yontem { get; set; }
        public ZeminKatiligi Katilik { get; set; }

        public int BicakSayisi { get => bicakSayisi; set => bicakSayisi = value; }

        public double EnjeksiyonBasinciKpa { get => enjPoper; set => enjPoper = value; }
        public double DevirSayisiRps { get => nBlade; set => nBlade = value; }
        /// <summary>Ortalama tork (kN·m).</summary>
        public double TorkKnm { get => torque; set => torque = value; }
        public double KaristirmaSuresiSnM { get => mixTime; set => mixTime = value; }
        public double IlerlemeHiziMs { get => gellikHizi; set => gellikHizi = value; }
        public bool CekmedeKaristirma { get => cekerken; set => cekerken = value; }

        public double SuCimentoOrani { get => wcRatio; set => wcRatio = value; }

        public double Alfa { get => alpha; set => alpha = value; }
        public double MinEnerjiMjM3 { get => minEnergy; set => minEnergy = value; }

        public double CimentoDozajiKgM3 { get => cement; set => cement = value; }
        public double CimentoYogunluguTonM3 { get => cementDensity; set => cementDensity = value; }

        public string CimentoSinifi { get => cementClass; set => cementClass = value; }

        /// <summary>
        /// With the defaults, the result is 4·1.0/0.01 = 400. It returns 0 instead of dividing when
        /// the advance speed is 1e-9 or less.
        /// </summary>
        public double BladeRotationNumber => IlerlemeHiziMs <= 1e-9 ? 0 : BicakSayisi * DevirSayisiRps / IlerlemeHiziMs;
        /// <summary>
        /// The method returns the energy per column volume. The numerator is the rotational power
        /// 2π·n·T, in kN·m/s. It is divided by the swept volume rate A·v, then by 1000 to turn
        /// kJ/m³ into MJ/m³.
        /// </summary>
        public double KaristirmaEnerjisiMjM3(double kolonCapiM)
        {
            double alan = System.Math.PI * kolonCapiM * kolonCapiM / 4.0;
            // The method returns 0 for a zero or negative diameter, or for a stalled advance, so
            // it never divides by zero.
            if (alan <= 1e-9 || IlerlemeHiziMs <= 1e-9)
                return 0;
            double tork_N_m = 2.0 * System.Math.PI * DevirSayisiRps * TorkKnm;
            // Worked example with the defaults and a 0.6 m diameter: A ≈ 0.2827 m², 2π·1·125 ≈
            // 785.4, 785.4/(0.2827·0.01)/1000 ≈ 277.8 MJ/m³.
            return tork_N_m / (alan * IlerlemeHiziMs) / 1000.0;
        }

        // ---------------------------------------------------------------
        // Ceper
        // ---------------------------------------------------------------

        public CeperKaynagi Ceper { get; set; }

        /// <summary>
        /// AdezyonAlfa is stored in delta and DeltaFiOrani in yuklemeK. Read and write these values
        /// through the properties.
        /// </summary>
        public double AdezyonAlfa { get => delta; set => delta = value; }
        public double DeltaFiOrani { get => yuklemeK; set => yuklemeK = value; }

        /// <summary>Elle girilen K0 (ceper ve β formülü için). false=otomatik 1−sinφ.</summary>
        public bool K0Elle { get => k0Elle; set => k0Elle = value; }
        public double K0Degeri { get => k0; set => k0 = value; }

        public double ElleCeperKpa { get => elleCep; set => elleCep = value; }
        public double CeperUstSiniriKpa { get => ustSinir; set => ustSinir = value; }

        /// <summary>
        /// When K0Elle is set, the manual value is returned without any clamping. Otherwise the
        /// method uses 1 − sin φ, clamped to [0.20, 1.0]. For example, φ = 40° gives 1 − 0.643 ≈
        /// 0.357, while φ = 90° gives 0, which is raised to 0.20.
        /// </summary>
        public double K0(double surtunmeAcisiDerece)
        {
            if (K0Elle)
                return K0Degeri;
            return System.Math.Clamp(1.0 - System.Math.Sin(surtunmeAcisiDerece * System.Math.PI / 180.0), 0.20, 1.0);
        }

        /// <summary>
        /// This is a memberwise copy. The numeric, bool and string fields end up independent in the
        /// copy.
        /// </summary>
        public DsmParametreleri Kopyala() => (DsmParametreleri)MemberwiseClone();
    }
}
