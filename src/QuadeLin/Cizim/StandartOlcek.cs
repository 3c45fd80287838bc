using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>
/// Standart çizim ölçekleri ve model/kâğıt boyu dönüşümleri.
/// </summary>
public static class StandartOlcek
{
    /// <summary>Standart ölçek paydaları, artan sırada.</summary>
    public static IReadOnlyList<int> Seri { get; } = new[] { 10, 20, 25, 50, 100, 200, 500, 1000 };

    /// <summary>Varsayılan ölçekler — plan 1:50, detay 1:25, kesit 1:50.</summary>
    public static int Plan { get; set; } = 50;

    /// <summary>
    /// These are mutable statics, shared process-wide by every caller.
    /// </summary>
    public static int Detay { get; set; } = 25;

    public static int Kesit { get; set; } = 50;

    /// <summary>Model boyu (m) → kâğıt boyu (mm).</summary>
    public static double KagitMm(double modelM, int payda) => modelM * 1000.0 / payda;

    /// <summary>Kâğıt boyu (mm) → model boyu (m).</summary>
    public static double ModelM(double kagitMm, int payda) => kagitMm * payda / 1000.0;

    /// <summary>Ölçeğin yazılı hali.</summary>
    public static string Metin(int payda) => ma.ox.kg() + payda;

    /// <summary>
    /// Kutuya sığan en büyük standart ölçeğin paydası; hiçbiri sığmazsa serinin son paydası.
    /// </summary>
    public static int SigdiranEnBuyuk(double modelGenislikM, double modelYukseklikM,
        double kutuGenislikMm, double kutuYukseklikMm, int enKucukPayda = 10)
    {
        // Seri is ascending, so the first fit is the largest scale. Denominators below
        // enKucukPayda are skipped.
        foreach (int payda in Seri)
        {
            if (payda < enKucukPayda) continue;
            if (KagitMm(modelGenislikM, payda) <= kutuGenislikMm
                && KagitMm(modelYukseklikM, payda) <= kutuYukseklikMm)
                return payda;
        }
        // The result is 1000 even when the drawing does not fit, or when enKucukPayda exceeds
        // every entry.
        return Seri[^1];
    }
}
