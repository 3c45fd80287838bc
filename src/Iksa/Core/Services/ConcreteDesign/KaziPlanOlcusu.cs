/*
 * Measures the excavation plan polygon and turns it into the width and length of a rectangle with
 * the same area and perimeter, for engines that need a single width. When no such rectangle exists
 * a width of 4·area/perimeter is used, and the record's note says which case applied.
 */
using System;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Kazı planı ölçüleri: alan, çevre ve aynı alan/çevreye sahip dikdörtgenin genişlik (b)
    /// ve uzunluğu (L). Dikdörtgen çözülemezse genişlik 4·alan/çevre alınır.
    /// </summary>
    public sealed record KaziPlanOlculeri(double AlanM2, double CevreM, double GenislikM, double UzunlukM, bool DikdortgenCozuldu, string Not)
    {
        /// <summary>
        /// True only when both area and perimeter are above 1e-6, which Olc guarantees for every
        /// solved case.
        /// </summary>
        public bool Var { get => AlanM2 > 1e-6 && CevreM > 1e-6; }
    }

    public static class KaziPlanOlcusu
    {
        public static KaziPlanOlculeri Olc(ProjectModel project)
        {
            System.Collections.Generic.List<PlanParcasi> parcalar = project.Plan?.Parcalar;
            if (parcalar == null || parcalar.Count < 3)
            {
                return new KaziPlanOlculeri(0d, 0d, 0d, 0d, false, aya.bcb.aRx());
            }

            System.Collections.Generic.List<(double X, double Y)> noktalar = parcalar.Select((PlanParcasi p) => (p.X1, p.Y1)).ToList();
            double ikiKatAlan = 0.0;
            double cevre = 0.0;
            for (int i = 0; i < noktalar.Count; i++)
            {
                (double, double) nokta = noktalar[i];
                (double, double) sonraki = noktalar[(i + 1) % noktalar.Count];
                ikiKatAlan += nokta.Item1 * sonraki.Item2 - sonraki.Item1 * nokta.Item2;
                cevre += System.Math.Sqrt(System.Math.Pow(sonraki.Item1 - nokta.Item1, 2.0) + System.Math.Pow(sonraki.Item2 - nokta.Item2, 2.0));
            }

            double alan = System.Math.Abs(ikiKatAlan) / 2.0;
            if (alan <= 1E-6 || cevre <= 1E-6)
            {
                return new KaziPlanOlculeri(0d, 0d, 0d, 0d, false, aya.bcb.aRY());
            }

            double yariCevre = cevre / 2.0;
            // Width and length are the roots of x² − (P/2)x + A = 0. A 10 × 20 plan gives A = 200
            // and P = 60, so the discriminant 900 − 800 = 100 and the roots are 10 and 20.
            double diskriminant = yariCevre * yariCevre - 4.0 * alan;
            if (diskriminant >= 0.0)
            {
                double kok = System.Math.Sqrt(diskriminant);
                double genislik = (yariCevre - kok) / 2.0;
                double uzunluk = (yariCevre + kok) / 2.0;
                return new KaziPlanOlculeri(alan, cevre, genislik, uzunluk, true, Dil.C(aya.bcb.aRy(), genislik, uzunluk));
            }

            // A negative discriminant, as for a regular hexagon of side 10 (A ≈ 259.8, P = 60),
            // gives width 4·259.8/60 ≈ 17.32 and length 259.8/17.32 ≈ 15.0.
            double esdegerGenislik = 4.0 * alan / cevre;
            return new KaziPlanOlculeri(alan, cevre, esdegerGenislik, alan / System.Math.Max(1E-09, esdegerGenislik), false, Dil.C(aya.bcb.aRZ(), esdegerGenislik));
        }
    }
}
