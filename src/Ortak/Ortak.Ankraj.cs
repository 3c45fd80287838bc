/*
 * Holds anchor helper formulas: a minimum-bounded offset from a height, a bond capacity and a
 * grout volume for a cylindrical bore, and a two-unknown force balance solved in closed form by
 * Cramer's rule, which reports failure instead of dividing by a near-zero determinant.
 */
using System;

namespace Ortak;
public readonly record struct KranzDengeCozumu(
    bool Cozuldu, double Fi, double Qi);

public static class OrtakAnkraj
{
    public const double KamaOtelemesiEnAz = 2.0;
    public const double KamaOtelemesiOrani = 0.20;

    /// <summary>
    /// Negative heights count as zero, so the result is never below 2.0; e.g. 15 gives 0.20·15 =
    /// 3.0, while 5 gives 1.0 and is raised to 2.0.
    /// </summary>
    public static double KamaOtelemesi(double yukseklikM) =>
        Math.Max(KamaOtelemesiEnAz, KamaOtelemesiOrani * Math.Max(0.0, yukseklikM));

    /// <summary>
    /// Shaft surface area π·d·L times the skin friction, in whatever units the inputs use.
    /// </summary>
    public static double KokSiyrilmaKapasitesi(double delgiCapi, double kokBoyu, double ceperSurtunmesi) =>
        Math.PI * delgiCapi * kokBoyu * ceperSurtunmesi;

    /// <summary>
    /// Circular cross-section π·d²/4 times the bonded length.
    /// </summary>
    public static double KokEnjeksiyonHacmi(double delgiCapi, double kokBoyu) =>
        Math.PI * delgiCapi * delgiCapi / 4.0 * kokBoyu;

    public static KranzDengeCozumu KranzDengesi(
        double alfa, double reaksiyonAcisi, double teta,
        double ea, double delta, double ci,
        double eai, double deltai,
        double blokAgirligi,
        double digerYatay, double digerDusey,
        double suAd = 0.0, double suBc = 0.0, double suAb = 0.0)
    {
        double ca = Math.Cos(alfa);
        double cr = Math.Cos(reaksiyonAcisi);
        double sa = Math.Sin(alfa);
        double sr = Math.Sin(reaksiyonAcisi);
        double kalanAci = Math.PI / 2.0 - teta;

        // Known horizontal and vertical force sums; they are the right-hand side of ca·Fi + cr·Qi
        // = yatay and sa·Fi + sr·Qi = dusey.
        double yatay = ea * Math.Cos(delta) + ci * Math.Cos(teta) - eai * Math.Cos(deltai)
                       - digerYatay + suAd - suBc - suAb * Math.Cos(kalanAci);
        double dusey = blokAgirligi + eai * Math.Sin(deltai) - ci * Math.Sin(teta)
                       - ea * Math.Sin(delta) - digerDusey - suAb * Math.Sin(kalanAci);

        // Equals sin(reaksiyonAcisi − alfa), so the system is singular when the two angles
        // coincide, and then Cozuldu is false with zero forces.
        double det = ca * sr - cr * sa;
        if (Math.Abs(det) < 1e-9)
            return new KranzDengeCozumu(false, 0.0, 0.0);
        double fi = (yatay * sr - cr * dusey) / det;
        double qi = (ca * dusey - yatay * sa) / det;
        return new KranzDengeCozumu(true, fi, qi);
    }
}
