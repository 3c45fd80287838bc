/*
 * Turns a soil stiffness class into a critical depth multiplier and scales it by column diameter;
 * an unlisted class uses 15 and its enum name.
 */
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Hughes & Withers (1974) kritik derinlik: çarpan gevşek/yumuşak=10, orta=15,
/// sıkı/katı=20.</summary>
public static class KritikDerinlik
{
    public static double Carpan(ZeminKatiligi k) => k switch
    {
        ZeminKatiligi.GevsekYumusak => 10.0,
        ZeminKatiligi.Orta => 15.0,
        ZeminKatiligi.SikiKati => 20.0,
        _ => 15.0,
    };

    /// <summary>
    /// The diameter is floored at 1e-6; class Orta with 0.6 m gives 9 m.
    /// </summary>
    public static double LcM(ZeminKatiligi k, double capM) => Carpan(k) * Math.Max(1e-6, capM);

    public static string Ad(ZeminKatiligi k) => k switch
    {
        ZeminKatiligi.GevsekYumusak => rn.sz.Ly(),
        ZeminKatiligi.Orta => rn.sz.LZ(),
        ZeminKatiligi.SikiKati => rn.sz.Lz(),
        _ => k.ToString(),
    };
}
