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
        /// Uses the same 1e-6 limits as the degenerate-outline check in Olc.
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

            System.Collections.Generic.List<(double X, double Y)> list = parcalar.Select((PlanParcasi p) => (p.X1, p.Y1)).ToList();
            double num = 0.0;
            double num2 = 0.0;
            for (int i = 0; i < list.Count; i++)
            {
                (double, double) tuple = list[i];
                (double, double) tuple2 = list[(i + 1) % list.Count];
                num += tuple.Item1 * tuple2.Item2 - tuple2.Item1 * tuple.Item2;
                num2 += System.Math.Sqrt(System.Math.Pow(tuple2.Item1 - tuple.Item1, 2.0) + System.Math.Pow(tuple2.Item2 - tuple.Item2, 2.0));
            }

            double num3 = System.Math.Abs(num) / 2.0;
            if (num3 <= 1E-6 || num2 <= 1E-6)
            {
                return new KaziPlanOlculeri(0d, 0d, 0d, 0d, false, aya.bcb.aRY());
            }

            // b and L are the roots of x² − (P/2)x + A = 0, and b is always the smaller. Example:
            // A = 200 and P = 60 give s = 30, a discriminant of 100, b = 10 and L = 20.
            double num4 = num2 / 2.0;
            double num5 = num4 * num4 - 4.0 * num3;
            if (num5 >= 0.0)
            {
                double num6 = System.Math.Sqrt(num5);
                double num7 = (num4 - num6) / 2.0;
                double num8 = (num4 + num6) / 2.0;
                return new KaziPlanOlculeri(num3, num2, num7, num8, true, Dil.C(aya.bcb.aRy(), num7, num8));
            }

            // A negative discriminant means the outline is more compact than any rectangle with
            // that area and perimeter. 4A/P equals the side of a square, and L = A/b keeps the
            // area.
            double num9 = 4.0 * num3 / num2;
            return new KaziPlanOlculeri(num3, num2, num9, num3 / System.Math.Max(1E-09, num9), false, Dil.C(aya.bcb.aRZ(), num9));
        }
    }
}
