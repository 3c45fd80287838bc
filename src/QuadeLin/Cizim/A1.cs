/*
 * Holds the A1 sheet size in millimetres and derives the inner frame edges from its margins.
 */
namespace QuadeLin.Cizim;

/// <summary>A1 pafta boyutu ve çerçeve payları.</summary>
public static class A1
{
    public const double GenislikMm = 841d;
    public const double YukseklikMm = 594d;
    public const double KenarPayiMm = 10d;
    public const double CiltPayiMm = 20d;

    public static double CerceveSol => CiltPayiMm;

    public static double CerceveAlt => KenarPayiMm;

    /// <summary>
    /// Right edge is 841 − 10 = 831 mm, and the top edge is 594 − 10 = 584 mm.
    /// </summary>
    public static double CerceveSag => GenislikMm - KenarPayiMm;

    public static double CerceveUst => YukseklikMm - KenarPayiMm;
}
