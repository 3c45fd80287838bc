/*
 * Plain wizard data holders for a soil layer, a row of soil nails and a palye, each preset with
 * working default values so a new item is usable before editing. Only the layer carries logic:
 * EoedCoz returns the oedometric modulus to use, either the entered one or one derived from the
 * elastic modulus and Poisson ratio, together with a note saying which.
 */
using System;

namespace Renvefen.Core
{
    // Sihirbaz tabakası için ham veri.
    public sealed class SihirbazTabakasi
    {
        public string Ad { get; set; } = baa.bdm.Vn();
        public double KalinlikM { get; set; } = 3;
        public double GammaKnM3 { get; set; } = 19;
        public double GammaDoygunKnM3 { get; set; } = 20;
        public double KohezyonKpa { get; set; }
        public double SurtunmeAcisiDerece { get; set; } = 30;
        public double CuKpa { get; set; }
        public double CuArtisiKpaM { get; set; }
        public StrengthModel Model { get; set; }
        public double TauBuKpa { get; set; }
        public QsKaynagi Kaynak { get; set; }
        public string KaynakNotu { get; set; } = string.Empty;
        public DeneyKsiEsasi DeneyKsi { get; set; }
        public DeneyZeminSinifi DeneyZemini { get; set; }
        public double ElastisiteModuluKpa { get; set; }
        public double PoissonOrani { get; set; } = 0.3;
        public double EoedKpa { get; set; }
        public double PlastisiteIndisi { get; set; } = double.NaN;
        public double LikitlikIndisi { get; set; } = double.NaN;
        public double SptN160 { get; set; } = double.NaN;
        public string SptNotu { get; set; } = string.Empty;
        public double KayaUcsKpa { get; set; } = double.NaN;
        /// <summary>The test-based basis differs from the SPT hand estimate; manual values are needed.</summary>
        public bool DeneyFarkli { get; set; }

        public (double EoedKpa, string Not) EoedCoz()
        {
            // An entered value above 1e-6 kPa is used as is; anything at or below that threshold
            // counts as not entered.
            if (EoedKpa > 1e-6) return (EoedKpa, Diagnostics.Pick(baa.bdm.Vk(), baa.bdm.VL()));
            // With neither modulus entered, the result is zero with an empty note, so callers get
            // no stiffness at all.
            if (ElastisiteModuluKpa <= 1e-6) return (0.0, string.Empty);
            // Clamping keeps 1 - 2ν away from zero; at the ν = 0.49 limit the denominator is 1.49
            // × 0.02 = 0.0298.
            double nuK = Math.Clamp(PoissonOrani, 0.0, 0.49);
            double payda = (1.0 + nuK) * (1.0 - 2.0 * nuK);
            if (payda <= 1e-9) return (0.0, string.Empty);
            // Eoed = E(1-ν)/((1+ν)(1-2ν)); for E = 10000 kPa and ν = 0.3 this is 7000 / 0.52 ≈
            // 13462 kPa. The note is formatted with the invariant culture from E and the raw,
            // unclamped ratio, and gets an extra text only when that raw ratio exceeded 0.49.
            return (ElastisiteModuluKpa * (1.0 - nuK) / payda,
                string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    Diagnostics.Pick(baa.bdm.Vl(), baa.bdm.VM()), ElastisiteModuluKpa, PoissonOrani,
                    PoissonOrani > 0.49 ? Diagnostics.Pick(baa.bdm.Vm(), baa.bdm.VN()) : string.Empty));
        }
    }

    public sealed class SihirbazCiviSirasi
    {
        public double DerinlikM { get; set; } = 1;
        public double BoyM { get; set; } = 8;
        public double EgimDerece { get; set; } = 15;
        public double DelgiCapiM { get; set; } = 0.15;
        public double DonatiCapiMm { get; set; } = 26;
        public double DonatiFyMpa { get; set; } = 420;
        public double YatayAralikM { get; set; } = 1.5;
        public double EsdegerEMpa { get; set; } = 10000;
        public double TalepTmaksKn { get; set; }
        public double TalepTiMaksKn { get; set; }
    }

    public sealed class SihirbazPalye
    {
        public double DerinlikM { get; set; }
        public double GenislikM { get; set; } = 1.5;
        public double? AltYuzAcisiDerece { get; set; }
    }
}
