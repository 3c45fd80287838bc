/*
 * Collects the findings that apply to a project's improvement method. Jet grout gets the diameter
 * check only when it is enabled in the settings, DSM gets the energy check, and compaction
 * injection gets the grain-size check. Each condition tests a single Yontem value, so the list
 * holds at most one finding, and other methods give an empty list. Gosterilecekler keeps only the
 * findings whose Gosterilmeli is set.
 */
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

public static class BekciNobeti
{
    public static List<BekciBulgusu> Hepsi(Domain.ProjeModeli p)
    {
        ArgumentNullException.ThrowIfNull(p);
        var L = new List<BekciBulgusu>();
        if (p.Yontem == Domain.IyilestirmeYontemi.JetGrout && p.Ayarlar.CapBekcisiAcik)
            L.Add(CapBekcisiKoprusu.Bulgu(p));
        if (p.Yontem == Domain.IyilestirmeYontemi.Dsm)
            L.Add(DsmBekcisi.Bulgu(p));
        if (p.Yontem == Domain.IyilestirmeYontemi.Enjeksiyon && p.EnjeksiyonTuru == Domain.EnjeksiyonTuru.Kompaksiyon)
            L.Add(EnjeksiyonBekcisi.Bulgu(p));
        return L;
    }

    public static List<BekciBulgusu> Gosterilecekler(Domain.ProjeModeli p) => Hepsi(p).Where(b => b.Gosterilmeli).ToList();
}
