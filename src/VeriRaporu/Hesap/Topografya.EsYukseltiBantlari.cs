/*
 * Splits a contour record into runs of points that A accepts for the given limit, widening each
 * run by one neighbouring point on either side. With no limit, or when every point passes, the
 * record itself is returned whole.
 */
using System.Collections.Generic;
using System.Linq;
using VeriRaporu.Model;
namespace VeriRaporu.Hesap;

public static partial class Topografya
{
    public static IEnumerable<EsYukselti> EsYukseltiBantlari(TopografyaIzohipsKaydi kayit, double? sinir = null)
    {
        if (!sinir.HasValue) { yield return kayit; yield break; }
        int NoktaSayisi = kayit.NoktaSayisi; var icerde = new bool[NoktaSayisi];
        for (int i = 0; i < NoktaSayisi; i++) { var (X, Y) = kayit.Nokta(i); icerde[i] = A(sinir.Value, X, Y); }
        if (icerde.All(x => x)) { yield return kayit; yield break; }
        var parca = new EsYukselti { Z = kayit.Z };
        for (int i = 0; i < NoktaSayisi; i++)
        {
            // A point is kept if it or a direct neighbour passes; with flags F,T,F,F,F,T the
            // output is indices 0–2, then 4–5.
            if (icerde[i] || (i > 0 && icerde[i - 1]) || (i + 1 < NoktaSayisi && icerde[i + 1]))
            { var (X, Y) = kayit.Nokta(i); parca.YX.Add(X); parca.YX.Add(Y); continue; }
            // A rejected point closes the current piece, and pieces with fewer than two points are
            // dropped rather than returned.
            if (parca.NoktaSayisi > 0) { if (parca.NoktaSayisi >= 2) yield return parca; parca = new EsYukselti { Z = kayit.Z }; }
        }
        if (parca.NoktaSayisi >= 2) yield return parca;
    }
}
