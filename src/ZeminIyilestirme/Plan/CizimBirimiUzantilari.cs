/*
 * Maps each drawing unit to its metre factor and display label, and any unlisted unit value falls
 * back to metres in both.
 */
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// <see cref="CizimBirimi"/> için metre çarpanı ve gösterim etiketi.
/// </summary>
public static class CizimBirimiUzantilari
{
    /// <summary>
    /// A raw coordinate is multiplied by this factor, so 2500 in millimetres becomes 2500 × 0.001 =
    /// 2.5 m.
    /// </summary>
    public static double MetreCarpani(this CizimBirimi b) => b switch
    {
        CizimBirimi.Metre => 1,
        CizimBirimi.Santimetre => 0.01,
        CizimBirimi.Milimetre => 0.001,
        CizimBirimi.Inc => 0.0254,
        CizimBirimi.Ayak => 0.3048,
        _ => 1
    };

    /// <summary>Ekranda gösterilen birim sembolü.</summary>
    public static string Ad(this CizimBirimi b) => b switch
    {
        CizimBirimi.Metre => S.KbMetre,
        CizimBirimi.Santimetre => S.KbSantimetre,
        CizimBirimi.Milimetre => S.KbMilimetre,
        CizimBirimi.Inc => S.KbInc,
        CizimBirimi.Ayak => S.KbAyak,
        _ => S.KbMetre
    };
}
