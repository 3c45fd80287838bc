/*
 * Two private iterator helpers: one returns the parts of an interval lying outside a gap, the
 * other wraps text at spaces to a given width.
 */
using System.Collections.Generic;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Plan;

namespace ZeminIyilestirme.Cizim;

public static class PaftaUretici
{
    /// <summary>[bas, son] aralığının [boslukBas, boslukSon] boşluğu dışında kalan parçaları.</summary>
    private static IEnumerable<(double, double)> BosluguCikar(double bas, double son, double boslukBas, double boslukSon)
    {
        // No overlap with the gap, where merely touching counts as none, so the whole interval
        // comes back unchanged; e.g. (0,2) against gap (2,5) yields (0,2).
        if (son <= boslukBas || bas >= boslukSon)
        {
            yield return (bas, son);
            yield break;
        }
        // Overlap yields at most a left piece then a right piece, and a gap covering the whole
        // range yields nothing.
        if (bas < boslukBas)
            yield return (bas, boslukBas);
        if (son > boslukSon)
            yield return (boslukSon, son);
    }

    /// <summary>Metni kelime sınırlarından verilen genişlikte satırlara böler.</summary>
    private static IEnumerable<string> SatirlaraBol(string metin, int genislik)
    {
        if (metin.Length <= genislik)
        {
            yield return metin;
            yield break;
        }

        var satir = "";
        foreach (var kelime in metin.Split(' '))
        {
            // An empty line never breaks, so a word longer than the width still lands alone on a
            // line.
            if (satir.Length + kelime.Length + 1 > genislik && satir.Length > 0)
            {
                yield return satir;
                // Continuation lines carry a two-space indent, which counts toward their length.
                satir = "  " + kelime;
                continue;
            }
            satir = satir.Length == 0 ? kelime : satir + " " + kelime;
        }
        if (satir.Length > 0)
            yield return satir;
    }
}
