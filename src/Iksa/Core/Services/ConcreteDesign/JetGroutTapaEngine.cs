/*
 * Finds the jet grout plug thickness for a section with groundwater by solving three failure cases
 * and keeping the thickest. Hesapla takes the plan width from KaziPlanOlcusu, the partial factors
 * and grout values from GlobalSettings, and the wall and soil values from the section, and stores
 * them in one TapaHesapDurumu instance. Each balance method of that instance is passed to
 * KalinlikCoz, which scans thicknesses upward until resistance minus action is no longer negative.
 * The three thicknesses, the governing one and the total plug thickness including the top soil
 * layer are returned in a JetGroutTapaSonucu with notes.
 */
using System;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Jet grout tapa kalınlığı hesabı.
    ///
    /// Üç göçme türü (her biri hjg için 0.1 m adımlarla 30 m'ye kadar çözülür, en elverişsiz alınır):
    /// (1) kaldırma, (2) kesme, (3) eğilme.
    /// </summary>
    public static class JetGroutTapaEngine
    {
        /// <summary>
        /// Unit weight of water in kN/m3, used in the action term of all three balance methods.
        /// </summary>
        private const double SuBirimAgirligi = 9.807;
        private const double BetonBirimAgirligi = 25d;
        /// <summary>
        /// Together with AzamiKalinlik this sets the scan in KalinlikCoz: trial thicknesses 0, 0.1,
        /// 0.2 … up to 30 m.
        /// </summary>
        private const double AramaAdimi = 0.1d;
        private const double AzamiKalinlik = 30d;

        public static JetGroutTapaSonucu Hesapla(ProjectModel project, ShoringSection section)
        {
            var durum = new JetGroutTapaEngine.TapaHesapDurumu();
            GlobalSettings settings = GlobalSettings.Load();
            KaziPlanOlculeri plan = KaziPlanOlcusu.Olc(project);
            // The plan is checked before the groundwater, so a section with no usable plan polygon
            // reports the plan problem even if it also has no water.
            if (!plan.Var)
            {
                return new JetGroutTapaSonucu
                {
                    UygulanabilirMi = false,
                    UygulanmamaNedeni = aya.bcb.aRF() + plan.Not + aya.bcb.aRf()
                };
            }

            durum.KaziDerinligi = section.Excavation.Height;
            // Water height is excavation depth minus the water depth behind the wall; for example
            // 12 m depth with water at 4 m gives 8 m.
            durum.SuYuksekligi = durum.KaziDerinligi - section.Excavation.BackWaterDepth;
            if (!section.Excavation.HasGroundwater)
            {
                return new JetGroutTapaSonucu
                {
                    UygulanabilirMi = false,
                    UygulanmamaNedeni = Dil.C(aya.bcb.aRG())
                };
            }

            // A water level at or below the excavation base gives zero or negative height, so no
            // plug is calculated.
            if (durum.SuYuksekligi <= 1e-6d)
            {
                return new JetGroutTapaSonucu
                {
                    UygulanabilirMi = false,
                    UygulanmamaNedeni = Dil.C(aya.bcb.aRg(), section.Excavation.BackWaterDepth, durum.KaziDerinligi)
                };
            }

            durum.Genislik = plan.GenislikM;
            durum.GammaDst = settings.KaldirmaGammaGDstGecerli;
            durum.GammaStb = settings.KaldirmaGammaGStbGecerli;
            durum.JetGroutBirimAgirlik = settings.JetGroutBirimAgirlikKnM3;
            durum.BasincDayanimi = settings.JetGroutBasincDayanimiKpa;
            // Whatever the settings hold, η and δ stay within 0.1 to 1 and the top soil thickness
            // is never negative.
            durum.Eta = Math.Clamp(settings.JetGroutEtaAzaltma, 0.1d, 1d);
            durum.Delta = Math.Clamp(settings.JetGroutDeltaKaymaOrani, 0.1d, 1d);
            durum.UstZeminKalinligi = Math.Max(0d, settings.JetGroutUstZeminKalinligiM);
            durum.DuvarKesitAlani = JetGroutTapaEngine.DuvarKesitAlaniBul(section);
            durum.ZeminBirimAgirlik = JetGroutTapaEngine.DoygunBirimAgirlik(project, section, durum.KaziDerinligi);
            durum.Adhezyon = JetGroutTapaEngine.OrtalamaAdhezyon(project, section, durum.KaziDerinligi);
            // All fields of durum are set above, because these delegates read them on every trial
            // thickness during the scan.
            double hjgKaldirma = JetGroutTapaEngine.KalinlikCoz(new Func<double, double>(durum.Kaldirma));
            double hjgKesme = JetGroutTapaEngine.KalinlikCoz(new Func<double, double>(durum.Kesme));
            double hjgEgilme = JetGroutTapaEngine.KalinlikCoz(new Func<double, double>(durum.Egilme));
            // On ties the governing type favours uplift, then shear over bending; the total
            // thickness adds the top soil layer to the governing hjg.
            JetGroutTapaSonucu jetGroutTapaSonucu = new JetGroutTapaSonucu
            {
                KaziGenisligiBM = durum.Genislik,
                KaziDerinligiM = durum.KaziDerinligi,
                SuYuksekligiHsuM = durum.SuYuksekligi,
                ZeminTabakasiHzeminM = durum.UstZeminKalinligi,
                JgBirimAgirlikKnM3 = durum.JetGroutBirimAgirlik,
                JgBasincDayanimiKpa = durum.BasincDayanimi,
                EtaAzaltma = durum.Eta,
                DeltaKaymaOrani = durum.Delta,
                BelirleyiciHjgM = Math.Max(hjgKaldirma, Math.Max(hjgKesme, hjgEgilme)),
                BelirleyiciTur = ((hjgKaldirma >= hjgKesme && hjgKaldirma >= hjgEgilme) ? aya.bcb.aRI() : ((hjgKesme >= hjgEgilme) ? aya.bcb.aRh() : aya.bcb.aRH())),
                ToplamTapaKalinligiM = durum.UstZeminKalinligi + Math.Max(hjgKaldirma, Math.Max(hjgKesme, hjgEgilme))
            };
            jetGroutTapaSonucu.GocmeTurleri.Add(new TapaGocmeTuru(aya.bcb.aRi(), hjgKaldirma, aya.bcb.aRJ()));
            jetGroutTapaSonucu.GocmeTurleri.Add(new TapaGocmeTuru(aya.bcb.aRj(), hjgKesme, aya.bcb.aRK()));
            jetGroutTapaSonucu.GocmeTurleri.Add(new TapaGocmeTuru(aya.bcb.aRk(), hjgEgilme, aya.bcb.aRL()));
            jetGroutTapaSonucu.Notlar.Add(plan.Not);
            jetGroutTapaSonucu.Notlar.Add(Dil.C(aya.bcb.aRl(), durum.Genislik, durum.SuYuksekligi, jetGroutTapaSonucu.BelirleyiciTur, jetGroutTapaSonucu.BelirleyiciHjgM, jetGroutTapaSonucu.ToplamTapaKalinligiM));
            jetGroutTapaSonucu.Notlar.Add(Dil.C(aya.bcb.aRM(), durum.Eta, durum.Delta));
            // 29.9 m is the last step below the 30 m cap, so reaching it means at least one case
            // may not have balanced inside the search range; an extra note is added.
            if (jetGroutTapaSonucu.BelirleyiciHjgM >= 29.9)
            {
                jetGroutTapaSonucu.Notlar.Add(aya.bcb.aRm());
            }

            return jetGroutTapaSonucu;
        }

        /// <summary>
        /// Returns the first trial thickness whose balance (resistance minus action) is zero or
        /// positive, or 30 m if none is. Example with b = 10 m, hsu = 5 m, no top soil, wall term
        /// and adhesion zero, grout 20 kN/m3 and both factors 1: resistance 200·hjg against action
        /// 98.07·(5 + hjg) first balances near hjg = 4.81, so the scan returns about 4.9.
        /// </summary>
        private static double KalinlikCoz(Func<double, double> denge)
        {
            for (double hjg = 0d; hjg <= AzamiKalinlik; hjg += AramaAdimi)
            {
                if (denge(hjg) >= 0d)
                {
                    return hjg;
                }
            }
            return AzamiKalinlik;
        }

        /// <summary>
        /// Wall cross-section area per metre of wall. A diaphragm wall uses its thickness and sheet
        /// piles their area, at least 0.01. Berlin walls use a fixed 0.01. Other walls use πD²/4
        /// divided by pile spacing, with spacing at least 0.05; e.g. D = 0.8 m at 1.0 m gives about
        /// 0.503 m2/m.
        /// </summary>
        private static double DuvarKesitAlaniBul(ShoringSection section)
        {
            return section.WallType switch
            {
                WallType.DiaphragmWall => section.Wall.Thickness,
                WallType.SheetPileWall => Math.Max(0.01d, section.Wall.SheetAreaPerMeter),
                WallType.BerlinWall => 0.01d,
                _ => Math.PI * section.Wall.PileDiameter * section.Wall.PileDiameter / 4d / Math.Max(0.05d, section.Wall.PileSpacing),
            };
        }

        /// <summary>
        /// Walks the layers in Number order, adding thicknesses, and returns the saturated unit
        /// weight of the layer whose bottom is at or below the depth. A depth on a boundary takes
        /// the upper layer; layers 3 m and 5 m thick with depth 6 m give the second layer. If no
        /// layer reaches the depth, 19 is returned.
        /// </summary>
        private static double DoygunBirimAgirlik(ProjectModel project, ShoringSection section, double derinlik)
        {
            double tabakaUstu = 0d;
            foreach (SoilLayer tabaka in project.SoilFor(section).OrderBy<SoilLayer, int>((SoilLayer t) => t.Number))
            {
                double tabakaAlti = tabakaUstu + tabaka.Thickness;
                if (derinlik <= tabakaAlti)
                {
                    return tabaka.SaturatedUnitWeight;
                }
                tabakaUstu = tabakaAlti;
            }
            return 19d;
        }

        /// <summary>
        /// Thickness-weighted mean undrained strength of undrained layers over the wall height,
        /// times the adhesion factor clamped to 0..1. Example: wall 10 m, clay 4 m with cu 50,
        /// drained sand 3 m, clay 5 m with cu 80 counts 4 m and 3 m of clay, giving (200 + 240)/7 ≈
        /// 62.9 times the factor.
        /// </summary>
        private static double OrtalamaAdhezyon(ProjectModel project, ShoringSection section, double derinlik)
        {
            double adhezyonKatsayisi = Math.Clamp(GlobalSettings.Load().AdhesionFactor, 0d, 1d);
            if (adhezyonKatsayisi <= 1E-9)
            {
                return 0d;
            }

            double cuKalinlikToplami = 0d;
            double drenajsizKalinlik = 0d;
            double tabakaUstu = 0d;
            foreach (SoilLayer tabaka in project.SoilFor(section).OrderBy<SoilLayer, int>((SoilLayer t) => t.Number))
            {
                double tabakaAlti = tabakaUstu + tabaka.Thickness;
                double etkinKalinlik = Math.Max(0d, Math.Min(tabakaAlti, section.Wall.Height) - tabakaUstu);
                if (etkinKalinlik > 1E-9 && tabaka.StressState == StressState.Undrained)
                {
                    cuKalinlikToplami += tabaka.UndrainedShearStrength * etkinKalinlik;
                    drenajsizKalinlik += etkinKalinlik;
                }

                tabakaUstu = tabakaAlti;
                if (tabakaUstu >= section.Wall.Height)
                {
                    break;
                }
            }

            // No undrained length within the wall height gives zero adhesion rather than a
            // division by zero.
            if (!(drenajsizKalinlik > 1E-9))
            {
                return 0d;
            }

            return adhezyonKatsayisi * cuKalinlikToplami / drenajsizKalinlik;
        }


        /// <summary>
        /// Holds the inputs of one calculation; Hesapla fills it once and its three methods each
        /// return resistance minus action for a trial thickness hjg in kN per metre.
        /// </summary>
        private sealed class TapaHesapDurumu
        {
            public double UstZeminKalinligi, GammaDst, SuYuksekligi, Genislik, ZeminBirimAgirlik, JetGroutBirimAgirlik, DuvarKesitAlani, KaziDerinligi, GammaStb, Adhezyon, Eta, Delta, BasincDayanimi;
            public TapaHesapDurumu() { }

            /// <summary>
            /// Action is γDst·γw·(hsu + top soil + hjg)·b. Resistance is the weight of top soil and
            /// grout over width b, plus 50 times the wall section area times the wall length down
            /// to the plug base, plus twice the adhesion over that length, all multiplied by γStb.
            /// </summary>
            internal double Kaldirma(double hjg)
            {
                double tapaAltiDerinligi = UstZeminKalinligi + hjg;
                double etki = GammaDst * SuBirimAgirligi * (SuYuksekligi + tapaAltiDerinligi) * Genislik;
                double agirlikDirenci = ((ZeminBirimAgirlik * UstZeminKalinligi + JetGroutBirimAgirlik * hjg) * Genislik + 50d * DuvarKesitAlani * (KaziDerinligi + tapaAltiDerinligi)) * GammaStb;
                double adhezyonDirenci = 2d * Adhezyon * (KaziDerinligi + tapaAltiDerinligi) * GammaStb;
                return agirlikDirenci + adhezyonDirenci - etki;
            }

            /// <summary>
            /// Unlike Kaldirma, γStb multiplies the whole resistance: the soil and grout weight
            /// over b plus 2·η·δ·fc·hjg, which grows linearly with the thickness.
            /// </summary>
            internal double Kesme(double hjg)
            {
                double tapaAltiDerinligi = UstZeminKalinligi + hjg;
                double etki = GammaDst * SuBirimAgirligi * (SuYuksekligi + tapaAltiDerinligi) * Genislik;
                double direnc = (ZeminBirimAgirlik * UstZeminKalinligi + JetGroutBirimAgirlik * hjg) * Genislik + 2d * Eta * Delta * BasincDayanimi * hjg;
                return direnc * GammaStb - etki;
            }

            internal double Egilme(double hjg)
            {
                double tapaAltiDerinligi = UstZeminKalinligi + hjg;
                double etki = GammaDst * SuBirimAgirligi * (SuYuksekligi + tapaAltiDerinligi) * Genislik * Genislik / 8d;
                // tapaAltiDerinligi - hjg is the top soil thickness. Both the action and the resisting
                // weight use the b²/8 span moment.
                double agirlikDirenci = (ZeminBirimAgirlik * (tapaAltiDerinligi - hjg) + JetGroutBirimAgirlik * hjg) * Genislik * Genislik / 8d * GammaStb;
                // The bending term grows with hjg², so thin trial plugs add almost no resistance
                // and the balance rises faster as thickness increases.
                double egilmeDirenci = 0.1875 * Eta * BasincDayanimi * hjg * hjg * GammaStb;
                return agirlikDirenci + egilmeDirenci - etki;
            }
        }
    }
}
