using GAg = QuadeLin.Garnerex.Ag;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Radye üçgen ağı: Delaunay üçgenlemesi QuadeLin.Garnerex.Ag.Delaunay ile yapılır; noktalar ve
/// sonuç ağı bu modülün <see cref="Nk"/> / <see cref="UcgenAgi"/> türlerine çevrilir.
/// </summary>
internal static class Delaunay
{
    public static UcgenAgi AgKur(IReadOnlyList<Nk> disHat, IReadOnlyList<IReadOnlyList<Nk>>? delikler, double hedefKenarM)
    {
        var g = GAg.Delaunay.AgKur(
            disHat.Select(n => new GAg.Nk(n.X, n.Y)).ToList(),
            delikler?.Select(d => (IReadOnlyList<GAg.Nk>)d.Select(n => new GAg.Nk(n.X, n.Y)).ToList()).ToList(),
            hedefKenarM);
        var ag = new UcgenAgi
        {
            KapsananAlanM2 = g.KapsananAlanM2,
            GercekAlanM2 = g.GercekAlanM2,
            HedefKenarM = g.HedefKenarM,
        };
        ag.Dugumler.AddRange(g.Dugumler.Select(n => new Nk(n.X, n.Y)));
        ag.Ucgenler.AddRange(g.Ucgenler.Select(u => (u.I, u.J, u.Atk)));
        ag.Notlar.AddRange(g.Notlar);
        return ag;
    }
}
