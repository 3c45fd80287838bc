/*
 * A raft step region: a polygon and how far it drops. Area, perimeter and the inside test are
 * passed to Geometri only when there are at least three corners; otherwise they give 0 or false.
 */
using KazikTemelleri.Plan;

namespace KazikTemelleri.Domain;

public sealed class RadyeKademesi
{
    public string Ad { get; set; } = baa.bdw.auA();
    public List<Nk> Koseler { get; set; } = [];
    public double DususM { get; set; } = 1.5;

    /// <summary>
    /// A step counts only with a real polygon and a positive drop.
    /// </summary>
    public bool Var => Koseler.Count >= 3 && DususM > 1e-9;
    public double AlanM2 => Koseler.Count < 3 ? 0 : Geometri.Alan(Koseler);
    public double CevreM => Koseler.Count < 3 ? 0 : Geometri.Cevre(Koseler);
    public bool Iceride(Nk n) => Koseler.Count >= 3 && Geometri.Iceride(n, Koseler);

    /// <summary>
    /// Min and max sort the corners, so the two points may come in any order. Example: (5,4),(1,0)
    /// gives (1,0),(5,0),(5,4),(1,4).
    /// </summary>
    public static RadyeKademesi Dikdortgen(string ad, double x1, double y1, double x2, double y2, double dususM)
        => new()
        {
            Ad = ad,
            DususM = dususM,
            Koseler =
            [
                new Nk(Math.Min(x1, x2), Math.Min(y1, y2)),
                new Nk(Math.Max(x1, x2), Math.Min(y1, y2)),
                new Nk(Math.Max(x1, x2), Math.Max(y1, y2)),
                new Nk(Math.Min(x1, x2), Math.Max(y1, y2)),
            ]
        };
}
