/*
 * Holds one soil layer of a profile: its top elevation and thickness, unit weights, strength,
 * stiffness, SPT and liquefaction inputs. Several values are derived rather than stored: the
 * drainage state from the friction angle, Cu from cohesion, the bottom elevation and the shear
 * modulus. The SPT curve also falls back to one chosen by soil class.
 */
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Domain
{
    /// <summary>
    /// Zemin profilindeki bir tabaka.
    /// </summary>
    public sealed class ZeminTabakasi
    {
        private string ad = AdText.Blank;
        public string Ad { get { return ad; } set { ad = value; } }
        public ZeminSinifi Sinif { get; set; }
        public double UstKotM { get; set; }
        public double KalinlikM { get; set; } = 3.0;
        public double GamaKnM3 { get; set; } = 18.0;
        public double GamaDoyguKnM3 { get; set; } = 20.0;
        public double KohezyonKpa { get; set; }
        public double SurtunmeAcisiDerece { get; set; } = 30.0;
        public double Ocr { get; set; } = 1.0;

        public GerilmeDurumu Durum
        {
            // A friction angle below 1e-9 marks the layer as undrained; any larger angle means
            // drained.
            get { return SurtunmeAcisiDerece < 1e-9 ? GerilmeDurumu.Drenajsiz : GerilmeDurumu.Drenajli; }
        }

        public double CuKpa
        {
            // Cohesion counts as Cu only for undrained layers; drained layers report 0 whatever
            // KohezyonKpa holds.
            get { return Durum == GerilmeDurumu.Drenajsiz ? KohezyonKpa : 0.0; }
        }
        public double EfektifFiDerece { get; set; }
        public double EKpa { get; set; } = 20000.0;
        public double Poisson { get; set; } = 0.3;
        public double VsMs { get; set; }
        public double Spt { get; set; } = 15.0;
        public double CvM2Yil { get; set; }

        public double TrKpa { get; set; }
        public double TDepremKpa { get; set; }

        public double SivilasmaFsOnce
        {
            // Gives the same ratio as in the SPT record: 0 when Tdeprem is below 1e-9.
            get { return TDepremKpa < 1e-9 ? 0 : TrKpa / TDepremKpa; }
        }

        /// <summary>
        /// Tr ve Tdeprem değerleri girilmişse tabaka için sıvılaşma denetimi yapılır.
        /// </summary>
        public bool SivilasmaDenetlenir => TrKpa > 1e-9 && TDepremKpa > 1e-9;

        public double Idi { get; set; }

        public ZeminKatiligi Katilik { get; set; } = ZeminKatiligi.Orta;

        /// <summary>Elle seçilen SPT eğrisi; boşsa sınıfa göre eğri kullanılır.</summary>
        public Yontemler.SptEgrisi? SptEgrisiElle { get; set; }

        /// <summary>
        /// A manually chosen curve takes priority over the class-based one.
        /// </summary>
        public Yontemler.SptEgrisi SptEgrisi => SptEgrisiElle ?? SptEgrisiAdlari.Egri(Sinif);
        /// <summary>
        /// Elevations decrease downward, so a top of -3 with a 3 m thickness gives a bottom of -6.
        /// </summary>
        public double AltKotM { get { return UstKotM - KalinlikM; } }

        public double GKpa
        {
            // Uses G = E / (2(1+ν)) with ν clamped to 0–0.49. The defaults of 20000 kPa and 0.3
            // give about 7692 kPa.
            get { return EKpa / (2.0 * (1.0 + Math.Clamp(Poisson, 0.0, 0.49))); }
        }

        public string SivilasmazKodu { get; set; }

        public bool Icinde(double kotM)
        {
            // Both ends are inclusive with a 1e-9 tolerance, so an elevation exactly on a boundary
            // belongs to both adjacent layers.
            return kotM <= UstKotM + 1e-9 && kotM >= AltKotM - 1e-9;
        }

        public ZeminTabakasi Kopyala()
        {
            return (ZeminTabakasi)MemberwiseClone();
        }
    }
}
