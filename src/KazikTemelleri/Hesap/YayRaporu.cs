/*
 * Builds a spring report for a pile project model and samples single spring curves for plotting.
 * Kur makes one pass over the soil profile and pile geometry. It places lateral p-y springs at
 * evenly spaced nodes, side t-z springs at segment boundaries and one tip q-z spring, then adds
 * summary and warning notes. The three curve-point methods recompute the layer, equivalent depth
 * and capacity for a given elevation in the same way as Kur, so a plotted curve matches its report
 * row. All members are static and share no state.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

// -------------------------------------------------
//  YAY RAPORU – seçili kazık projesi için yay sabiti dökümü ve eğri noktaları.
// -------------------------------------------------
public static class YayRaporu
{
    public static YayRaporuSonucu Kur(KazikProjeModeli m)
    {
        var sonuc = new YayRaporuSonucu();
        var kazik = m.Kazik;
        // With no soil profile or a pile length of almost zero, the result holds only this note
        // and Hesaplandi stays false.
        if (!m.Zemin.Var || kazik.BoyM <= 1e-9)
        {
            sonuc.Notlar.Add(Metinler.YY001);
            return sonuc;
        }
        var proje = m.HesapProjesi();
        double zemUst = m.Zemin.UstKotM;
        // The equivalent depth is computed once for the pile diameter and reused for every lateral
        // node.
        var esd = EsdegerDerinlik.Hesapla(m.Zemin, kazik.CapM);

        // ---------- Yanal p-y yayları (üstten alta) ----------
        int q = AgSikligi.YanalDugum(kazik.BoyM);
        sonuc.YanalDugumSayisi = q;
        // The q nodes include both pile ends, so the spacing is length/(q-1); for example, 20 m
        // with 41 nodes gives 0.5 m. This assumes q is at least 2.
        double yanalDa = kazik.BoyM / (q - 1);
        for (int i = 0; i < q; i++)
        {
            double kot = kazik.UstKotM - i * yanalDa;
            var t = m.Zemin.KottakiTabaka(kot);
            // A node whose elevation falls in no layer is skipped, so node numbers in Yanal can
            // have gaps.
            if (t == null) continue;
            // The equivalent depth is floored at 0.01 m, so the curve parameters never get a zero
            // depth.
            double zEsd = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(m.Zemin, esd, kot));
            double sigV = m.Zemin.EfektifGerilmeKpa(kot);
            // Pult here comes from Tepe, and PcModelKnM below is computed separately by PultBirim;
            // the two are compared later to flag differences.
            var (pult, eps50) = PyEgrisi.Tepe(t, zEsd, sigV, kazik.CapM);
            sonuc.Yanal.Add(new YayDugumu
            {
                No = i + 1,
                KotM = kot,
                DerinlikM = zemUst - kot,
                Tabaka = t.Ad,
                Aile = YayAilesi.Py,
                EsdegerDerinlikM = zEsd,
                PultKnM = pult,
                TepeYM = eps50,
                PcModelKnM = PyEgrisi.PultBirim(t, zEsd, kazik.CapM, PyEgrisi.KatmanGamaEf(proje.Zemin, t)),
                K0KnM2 = PyEgrisi.K0(t, zEsd, sigV, kazik.CapM),
                Y50M = Y50(t, kazik.CapM),
                Model = $"{ModelAd(PyEgrisi.ModelSec(t))}{(PyEgrisi.ModelSec(t) == PyModel.ReeseKatiKil ? (t.KatiKilCevrimsel ? OrtakDil.Sec(Metinler.YY061, Metinler.YY060) : OrtakDil.Sec(Metinler.YY059, Metinler.YY058)) : Metinler.M9())}",
                Sivilasmis = t.Sivilasmis,
                Not = t.Sivilasmis ? Metinler.YY057 : Metinler.M9()
            });
        }

        // ---------- Çevre t-z yayları (üstten alta) ----------
        int qa = AgSikligi.EksenelParca(kazik.BoyM);
        sonuc.EksenelParcaSayisi = qa;
        // The qa segments give qa+1 boundary nodes, because the loop runs from 0 to qa inclusive;
        // for example, 20 m with 40 segments gives 0.5 m spacing.
        double eksDa = kazik.BoyM / qa;
        for (int i = 0; i <= qa; i++)
        {
            double kot = kazik.UstKotM - i * eksDa;
            // The layer is looked up just below the node and never above the pile head, so the
            // head node and a node on a layer boundary take the layer underneath.
            var t = m.Zemin.KottakiTabaka(Math.Min(kot - 1e-6, kazik.UstKotM - 1e-6));
            if (t == null) continue;
            var (fu, tkn) = DuseyKapasite.TabakaFs(proje, t, kot);
            // Tributary length: end nodes carry half a segment (0.25 m at 0.5 m spacing). The
            // value is only written into the note and is not applied to TMaksKnM, which is unit
            // friction times the perimeter, per metre of pile.
            double dah = (i == 0 || i == qa) ? eksDa / 2 : eksDa;
            sonuc.Cevre.Add(new YayDugumu
            {
                No = i + 1,
                KotM = kot,
                DerinlikM = zemUst - kot,
                Tabaka = t.Ad,
                Aile = YayAilesi.Tz,
                FsKpa = fu,
                TMaksKnM = fu * kazik.CevreM,
                ZMaksM = TzQz.CevreZMaks(t, kazik.CapM, 0.0005),
                Model = tkn,
                Sivilasmis = t.Sivilasmis,
                NegatifSurtunme = t.NegatifSurtunme,
                Not = (t.Sivilasmis ? Metinler.YY056 : Metinler.M9()) + (t.NegatifSurtunme ? Metinler.YY055 : Metinler.M9()) + $"{Metinler.YY055Parca}{dah.ToString("F3")} m"
            });
        }

        // ---------- Uç q-z yayı ----------
        var uc = m.Zemin.KottakiTabaka(kazik.AltKotM + 0.01);
        var ucSonuc = DuseyKapasite.Hesapla(proje, 0);
        // QuKpa spreads the tip capacity over the cross-section area, and falls back to 0 when the
        // area is almost zero.
        sonuc.Uc = new YayDugumu
        {
            No = 1,
            KotM = kazik.AltKotM,
            DerinlikM = zemUst - kazik.AltKotM,
            Tabaka = uc?.Ad ?? Metinler.S9(),
            Aile = YayAilesi.Qz,
            QuKn = ucSonuc.QuKn,
            QuKpa = kazik.AlanM2 > 1e-9 ? ucSonuc.QuKn / kazik.AlanM2 : 0,
            ZMaksM = TzQz.UcZMaks(uc?.Sinif == ZeminSinifi.Kaya, kazik.CapM),
            Model = uc?.Sinif == ZeminSinifi.Kaya ? Metinler.YY054 : Metinler.YY053
        };

        // The summary note gives node counts and spacings in centimetres.
        sonuc.Notlar.Add(OrtakDil.K(Metinler.YY052, q, yanalDa * 100, qa, eksDa * 100));
        sonuc.Notlar.AddRange(SivilasmaBekcisi.Serhler(m.Zemin));
        foreach (var t in m.Zemin.Tabakalar)
        {
            // Each layer that lacks rock-socket data adds its own note.
            var veriSerhi = KayaSoketi.EksikVeriSerhi(t);
            if (veriSerhi != null) sonuc.Notlar.Add(veriSerhi);
        }
        // One note is added if any layer uses the Reese stiff-clay model without the cyclic flag.
        if (m.Zemin.Tabakalar.Any(a => !a.KatiKilCevrimsel && PyEgrisi.ModelSec(a) == PyModel.ReeseKatiKil))
        {
            sonuc.Notlar.Add(OrtakDil.Sec(Metinler.YY051, Metinler.YY050));
        }
        sonuc.Notlar.Add(OrtakDil.K(Metinler.YY049));
        // Flags lateral nodes where pult differs from the PultBirim value by more than 5%; for
        // example, model 100 and pult 94 differ by 6 > 5 and are flagged. Only the first flagged
        // node is described in detail, together with the count and the ratio.
        var olustur = sonuc.Yanal.Where(d => d.PcModelKnM > 1e-9 && Math.Abs(d.PcModelKnM - d.PultKnM) > 0.05 * d.PcModelKnM).ToList();
        if (olustur.Count > 0)
        {
            var d = olustur[0];
            sonuc.Notlar.Add(OrtakDil.K(Metinler.YY048, olustur.Count, d.DerinlikM, d.Model, d.PultKnM, d.TepeYM * 1000, d.PcModelKnM, d.PultKnM / d.PcModelKnM));
        }
        // Hesaplandi is set only on this full path.
        sonuc.Hesaplandi = true;
        return sonuc;
    }

    public static (double p, double y)[] PyEgrisiNoktalari(KazikProjeModeli m, double kotM, double yMaksM = 0, int nokta = 60, double pCarpani = 1)
    {
        // An elevation in no layer gives an empty array; otherwise the curve uses the same floored
        // equivalent depth as Kur, with yMaksM, nokta and pCarpani passed through to Egri.
        var t = m.Zemin.KottakiTabaka(kotM);
        if (t == null) return Array.Empty<(double p, double y)>();
        var esd = EsdegerDerinlik.Hesapla(m.Zemin, m.Kazik.CapM);
        double zEsd = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(m.Zemin, esd, kotM));
        return PyEgrisi.Egri(t, zEsd, m.Zemin.EfektifGerilmeKpa(kotM), m.Kazik.CapM, pCarpani, yMaksM, nokta);
    }

    public static (double z, double tKn)[] TzEgrisiNoktalari(KazikProjeModeli m, double kotM, double kilKalici, int nokta = 40)
    {
        // Uses the same below-the-node, not-above-the-head layer rule as the t-z loop in Kur.
        var t = m.Zemin.KottakiTabaka(Math.Min(kotM - 1e-6, m.Kazik.UstKotM - 1e-6));
        if (t == null) return Array.Empty<(double z, double tKn)>();
        double fuOran = DuseyKapasite.TabakaFs(m.HesapProjesi(), t, kotM).FsKpa;
        double tDp = fuOran * m.Kazik.CevreM;
        // zMaks is floored at 1e-4 m, and the curve runs from 0 to 3·zMaks in nokta steps (nokta+1
        // points); for example, zMaks 0.01 m with 40 steps gives 0.75 mm steps up to 30 mm.
        double zMaks = Math.Max(1e-4, TzQz.CevreZMaks(t, m.Kazik.CapM, 0.0005));
        var nokt = new (double z, double tKn)[nokta + 1];
        for (int k = 0; k <= nokta; k++)
        {
            double z = 3 * zMaks * k / nokta;
            // Each point is the full side capacity per metre times the mobilised ratio at that
            // displacement, with kilKalici passed to Oran.
            nokt[k] = (z, tDp * TzQz.Oran(t, z, m.Kazik.CapM, kilKalici, 0.0005));
        }
        return nokt;
    }

    public static (double z, double qKn)[] QzEgrisiNoktalari(KazikProjeModeli m, int nokta = 40)
    {
        var ucSonuc = DuseyKapasite.Hesapla(m.HesapProjesi(), 0);
        double qu = ucSonuc.QuKn;
        bool kayaUc = m.Zemin.KottakiTabaka(m.Kazik.AltKotM + 0.01)?.Sinif == ZeminSinifi.Kaya;
        // A rock tip is sampled up to three times KayaUcZMEtkin; otherwise up to 20% of the
        // diameter, so a 1.0 m pile gives 0.2 m in 5 mm steps at 40 points.
        double zMaks = kayaUc ? TzQz.KayaUcZMEtkin * 3 : 0.20 * m.Kazik.CapM;
        var noktalar = new (double z, double qKn)[nokta + 1];
        for (int k = 0; k <= nokta; k++)
        {
            double z = zMaks * k / nokta;
            noktalar[k] = (z, qu * TzQz.UcOranZ(z, m.Kazik.CapM, kayaUc));
        }
        return noktalar;
    }

    /// <summary>
    /// Non-undrained layers use D/60 (0.01 m for a 0.6 m pile). Undrained layers on models other
    /// than Reese stiff clay use 2.5·eps50·D, and stiff clay uses KatiKilEps50·D without the 2.5
    /// factor.
    /// </summary>
    private static double Y50(ZeminTabakasi t, double capM)
    {
        if (t.Durum != GerilmeDurumu.Drenajsiz) return capM / 60.0;
        if (PyEgrisi.ModelSec(t) != PyModel.ReeseKatiKil) return 2.5 * PyEgrisi.Eps50(t.CuKpa, t.Eps50) * capM;
        return PyEgrisi.KatiKilEps50(t.CuKpa, t.Eps50) * capM;
    }

    /// <summary>
    /// Any model not listed falls back to the M570 label.
    /// </summary>
    private static string ModelAd(PyModel m) => m switch
    {
        PyModel.MatlockYumusakKil => Metinler.YY047,
        PyModel.ReeseKatiKil => Metinler.YY046,
        PyModel.ReeseKum => Metinler.YY045,
        PyModel.ApiKum => Metinler.YY044,
        PyModel.ZayifKaya => Metinler.YY043,
        _ => Metinler.M570()
    };
}
