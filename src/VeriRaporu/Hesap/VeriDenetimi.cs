/*
 * Checks a project for implausible or inconsistent entries and returns a list of localized warning
 * messages without changing anything. It checks lab results against fixed ranges and against each
 * other, sample and SPT depths against each borehole's end depth, geophysical layer values, and
 * borehole collar levels against the topography at the position VaziyetHesabi.Konum gives.
 */
using aqa;
using VeriRaporu.Model;
using QuadeLin.Ortak;
namespace VeriRaporu.Hesap;
public static class VeriDenetimi
{
    public static IReadOnlyList<string> Denetle(VeriRaporuProjesi p)
    {
        var u = new List<string>();
        foreach (var l in p.LabSonuclari)
        {
            // A fixed label stands in when the lab row has no sample id.
            var k = l.NumuneKimligi.Length > 0 ? l.NumuneKimligi : ath.zs();
            // Values above 9 get an extra note appended to the out-of-range message.
            AralikDenetle(l.DogalBhaTm3, 1.2, 2.6, ath.aBE(), ath.am(),
                l.DogalBhaTm3 > 9 ? OrtakDil.Sec(ath.agF(), ath.agf()) : ath.E(), ref u, ref k);
            AralikDenetle(l.KuruBhaTm3, 0.8, 2.4, ath.aED(), ath.am(),
                l.KuruBhaTm3 > 9 ? OrtakDil.Sec(ath.agF(), ath.agf()) : ath.E(), ref u, ref k);
            AralikDenetle(l.KayaBhaTm3, 1.5, 3.2, OrtakDil.Sec(ath.agG(), ath.agg()), ath.am(), ath.E(), ref u, ref k);
            AralikDenetle(l.SuMuhtevasiYuzde, 0, 300, ath.iQ(), ath.Bs(), ath.E(), ref u, ref k);
            AralikDenetle(l.OzgulAgirlik, 2.2, 3.2, ath.nO(), ath.E(), ath.E(), ref u, ref k);
            AralikDenetle(l.LL, 0, 400, ath.no(), ath.Bs(), ath.E(), ref u, ref k);
            AralikDenetle(l.No4KalanYuzde, 0, 100, ath.agH(), ath.Bs(), ath.E(), ref u, ref k);
            AralikDenetle(l.No200GecenYuzde, 0, 100, ath.agh(), ath.Bs(), ath.E(), ref u, ref k);
            // Retained on No.4 plus passing No.200 may exceed 100 by up to 0.5 before it is
            // reported, allowing for rounding.
            if (l.No4KalanYuzde is { } ot && l.No200GecenYuzde is { } bhel)
            {
                if (ot + bhel > 100.5)
                    u.Add(OrtakDil.K(ath.agI(), k, ot, bhel));
            }
            // doğal birimhacim kuru birimhacimden düşük olamaz (su kütlesi eksisi)
            if (l.DogalBhaTm3 is { } dogal && l.KuruBhaTm3 is { } kuru && kuru > dogal + 1e-9)
                u.Add(OrtakDil.K(ath.agi(), k, kuru, dogal));
            if (l.PlLldenBuyuk)
                u.Add(OrtakDil.K(ath.agJ(), k));
            // An id is reported as unknown only if neither the borehole lookup nor any test pit,
            // compared case-insensitively after trimming, finds it.
            if (l.NumuneKimligi.Length > 0 && p.NumuneBul(l.NumuneKimligi).Numune is null
                && !CukurdaNumuneVarMi(p, l.NumuneKimligi))
                u.Add(OrtakDil.K(ath.agj(), k));
        }
        foreach (var s in p.Sondajlar)
        {
            // The drilled depth is used when set, else the layer depth; when both are zero, no
            // depth checks run for that borehole.
            var eĞzelSonDerinlik = s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
            foreach (var n in s.Numuneler)
                if (eĞzelSonDerinlik > 0 && n.UstM > eĞzelSonDerinlik + 1e-6)
                    u.Add(OrtakDil.K(ath.agK(), s.Ad, n.TurKisaltma + ath.BO() + n.No, n.UstM, eĞzelSonDerinlik));
            foreach (var spt in s.Sptler)
                if (eĞzelSonDerinlik > 0 && spt.DerinlikM > eĞzelSonDerinlik + 1e-6)
                    u.Add(OrtakDil.K(ath.agk(), s.Ad, spt.DerinlikM, eĞzelSonDerinlik));
        }
        foreach (var j in p.Jeofizik)
            foreach (var t in j.Tabakalar)
            {
                if (t.YogunlukTm3 > 9)
                    u.Add(OrtakDil.K(ath.agL(), j.Ad, t.YogunlukTm3));
                // Flags Vp at or below √2·Vs, e.g. Vs 200 m/s with Vp 280 m/s, since √2·200 ≈
                // 282.8.
                if (t.VpMs > 0 && t.VsMs > 0 && t.VpMs <= Math.Sqrt(2) * t.VsMs)
                    u.Add(OrtakDil.K(ath.agl(), j.Ad, t.VpMs, t.VsMs));
            }
        foreach (var s in p.Sondajlar)
        {
            if (VaziyetHesabi.Konum(p, s) is not { } m) continue;
            if (Topografya.TopoKotu(p.Vaziyet, m.Y, m.X) is not { } topo) continue;
            // The collar level is relative, so the project's sea-level datum is added, taken as 0
            // when unset, before comparing with the topography.
            var mutlakSondaj = s.AgizKotuM + (p.Kunye.SifirKotuDenizM ?? 0);
            var fark = mutlakSondaj - topo;
            if (Math.Abs(fark) > p.Vaziyet.KotFarkEsigiM)
                u.Add(OrtakDil.K(ath.agM(), s.Ad, mutlakSondaj, topo, fark, p.Vaziyet.KotFarkEsigiM));
        }
        return u;
    }
    private static bool CukurdaNumuneVarMi(VeriRaporuProjesi proje, string kimlik)
        => proje.Cukurlar.Any(b => b.Numuneler.Any(a
            => string.Equals(a.KimlikCukur(b), kimlik.Trim(), StringComparison.OrdinalIgnoreCase)));
    /// <summary>
    /// A null value is never reported; bounds are inclusive, so only values strictly outside them
    /// produce a message.
    /// </summary>
    private static void AralikDenetle(double? deger, double enAz, double enCok,
        string ad, string birim, string not, ref List<string> liste, ref string kimlik)
    {
        if (deger is { } b && (b < enAz || b > enCok))
            liste.Add(OrtakDil.K(ath.agm(), kimlik, ad, b, birim, enAz, enCok, not));
    }
}
