/*
 * Builds the text reports for the analysis tab: the axial force and capacity summary, the tension
 * check, the p–y lateral analysis with its depth chart, and the Broms lateral capacity. Each
 * report method takes the calculation project from bagliPlan through HesapProjesi, runs the
 * calculation classes, collects note lines in a list, builds a one-line summary, and passes both
 * to A. bagliPlan must be non-null before any report method runs, or the first member access
 * throws. PyYanalAnalizi stores its result in the yanalSonuc field, and YpEgrileriniCiz draws only
 * from that field, so redrawing the chart needs no new solve.
 */
using QuadeLin.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;

using QuadeLin.Ortak;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    #region Kuvvet özetleri
    /// <summary>
    /// Compares the recorded axial load from EksenelYukKn with the default load returned by A(out
    /// kaynak), which also fills kaynak. Both loads then feed the drag, capacity, settlement and
    /// buckling calculations in turn, and every result's notes are added in calculation order.
    /// </summary>
    private void KuvvetOzeti()
    {
        NegatifSurtunmeSonucu ns = NegatifSurtunmeyiHesapla();
        KazikProjesi kp = bagliPlan!.Proje.HesapProjesi();
        double kayitliQnKn = EksenelYukKn();
        double varsayilanQnKn;
        string kaynak;
        varsayilanQnKn = A(out kaynak);

        var satirlar = new List<string> { ahl.akr.Mj() };
        satirlar.Add(YukKaynagiOzeti());
        // A 1 kN tolerance keeps rounding noise out of the report: with 500 kN recorded, 501 kN
        // does not add the line (501 > 501 is false) but 502 kN does.
        if (varsayilanQnKn > kayitliQnKn + 1.0)
        {
            satirlar.Add(OrtakDil.K(ahl.akr.MK(), varsayilanQnKn, kaynak, kayitliQnKn));
        }
        // The soil settlement profile becomes (depth, settlement) pairs, and it is passed only
        // when there are at least two points, since with fewer, null is passed instead.
        var noktalar = bagliPlan!.Proje.ZeminOturmaProfili
            .Select(nx => (nx.DerinlikM, nx.OturmaM)).ToList();
        SuruklemeSonucu surTum = SuruklemeKoprusu.GercekQn(kp,
            kayitliQnKn,
            noktalar.Count >= 2 ? noktalar : null,
            bagliPlan.Proje.Ayarlar.KilKaliciOran,
            bagliPlan.Proje.Ayarlar.KayaZKritM,
            A(ns));
        satirlar.AddRange(ns.Notlar);
        if (surTum.Notlar.Count > 0) satirlar.AddRange(surTum.Notlar);
        // The drag load is passed to the capacity calculation only when surTum.Var is set,
        // otherwise null.
        DuseyKapasiteSonucu qs = DuseyKapasite.Hesapla(kp, 0, surTum.Var ? surTum.QnKn : null);
        satirlar.AddRange(qs.Notlar);
        // Adds one line per capacity contribution, with its name, unit friction in kPa, load in kN
        // and source.
        foreach (var k in qs.Katkilar)
            satirlar.Add($"{ahl.akr.B()}{k.Ad}{ahl.akr.Mk()}{k.FsKpa.ToString(ahl.akr.BM())}{ahl.akr.ML()}{k.QsKn.ToString(ahl.akr.BM())}{ahl.akr.lu()}{k.Kaynak}{ahl.akr.BD()}");
        satirlar.Add(ahl.akr.bf());
        satirlar.Add(ahl.akr.Ml());

        var oturma = Oturma.Hesapla(kp, kayitliQnKn, qs);
        satirlar.AddRange(oturma.Notlar);
        var eksen = EksenelYukOturma.Hesapla(kp, kayitliQnKn,
            bagliPlan.Proje.Ayarlar.KilKaliciOran,
            20,
            bagliPlan.Proje.Ayarlar.KayaZKritM);
        satirlar.AddRange(eksen.Notlar);
        satirlar.Add(ahl.akr.bf());
        satirlar.Add(ahl.akr.MM());
        // Microbuckling is checked with the larger of the two loads, e.g. 400 kN recorded and 550
        // kN default gives 550 kN.
        satirlar.AddRange(MikroBurkulma.Hesapla(kp,
            Math.Max(kayitliQnKn, varsayilanQnKn)).Notlar);

        // With no load envelope the largest service load is 0, which selects the second or third
        // summary branch below.
        double maksServis = bagliPlan.SonYukZarfi?.EnBuyukServisNKn ?? 0;
        string kapasiteOzeti;
        // Values at or below 1e-9 count as zero. With a drag load QnKn and a service load, the
        // drag-free capacity is compared with the service load. With a drag load but no service
        // load, the default load is shown. With no drag load, QtvKn is compared with the default
        // load, and the recorded load is named if they differ by more than 1 kN.
        if (qs.QnKn > 1e-9 && maksServis > 1e-9)
        {
            var v = qs.QtvSuruklemesizKn >= maksServis ? ahl.akr.MN() : ahl.akr.Mm();
            kapasiteOzeti = $"{ahl.akr.Mn()}{qs.QtvSuruklemesizKn.ToString(ahl.akr.gn())}{ahl.akr.MO()}{maksServis.ToString(ahl.akr.gn())}{ahl.akr.Mo()}{v}";
        }
        else if (qs.QnKn > 1e-9)
        {
            kapasiteOzeti = $"{ahl.akr.Mp()}{qs.QtvSuruklemesizKn.ToString(ahl.akr.gn())}{ahl.akr.MQ()}{ahl.akr.Mq()}{varsayilanQnKn.ToString(ahl.akr.gn())}{ahl.akr.MR()}"
                + ahl.akr.Mr();
        }
        else
        {
            var v = qs.QtvKn >= varsayilanQnKn ? ahl.akr.MN() : ahl.akr.Mm();
            kapasiteOzeti = $"{ahl.akr.MS()}{qs.QtvKn.ToString(ahl.akr.gn())}{ahl.akr.Ms()}{varsayilanQnKn.ToString(ahl.akr.gn())}{ahl.akr.Mo()}{v}";
            kapasiteOzeti += varsayilanQnKn > kayitliQnKn + 1.0
                ? $"{ahl.akr.MT()}{kayitliQnKn.ToString(ahl.akr.gn())}{ahl.akr.Mt()}"
                : ahl.akr.bf();
        }
        // The extra block of lines on the drag load is written only when QnKn is positive.
        if (qs.QnKn > 1e-9)
        {
            satirlar.Add(ahl.akr.bf());
            satirlar.Add(ahl.akr.MU());
            double maksNotr = maksServis;
            if (maksNotr > 1e-9)
            {
                satirlar.Add($"{ahl.akr.Mu()}{maksNotr.ToString(ahl.akr.BM())}{ahl.akr.le()}{ahl.akr.MV()}{qs.QtvSuruklemesizKn.ToString(ahl.akr.BM())}{ahl.akr.Mo()}"
                    + (qs.QtvSuruklemesizKn >= maksNotr ? ahl.akr.MN() : ahl.akr.Mm()));
            }
            else
            {
                satirlar.Add(OrtakDil.K(ahl.akr.Mv(),
                    qs.QtvSuruklemesizKn, kayitliQnKn));
            }
            satirlar.Add(ahl.akr.MW()
                + (surTum.Var
                    ? $"{surTum.MaksNKn.ToString(ahl.akr.BM())}{ahl.akr.le()}{ahl.akr.aV()}{surTum.TarafsizDerinlikM.ToString(ahl.akr.BM())}{ahl.akr.MX()}"
                    : ahl.akr.Mw())
                + ahl.akr.Mx());
            satirlar.Add(OrtakDil.K(ahl.akr.MY(), qs.QtvKn));
        }

        // Settlement at the pile head is shown in mm, e.g. 0.012 m becomes 12.
        string kupruMesaji = kapasiteOzeti +
            (qs.QnKn > 1e-9
                ? $"{ahl.akr.My()}{qs.QtvKn.ToString(ahl.akr.gn())}{ahl.akr.MZ()}"
                : ahl.akr.bf());
        string oturmaSayisal = $"{ahl.akr.Mz()}{(eksen.OturmaBasM * 1000).ToString(ahl.akr.BM())}{ahl.akr.mA()}";
        A(kupruMesaji + oturmaSayisal, satirlar);
    }

    /// <summary>
    /// Picks the load source from yanalYontemKutusu. Index 0 takes the most loaded pile of the load
    /// envelope, index 3 takes the raft envelope pile with the largest NMaksKn, and index 1 takes
    /// the raft pile with the largest NKn. If the selected source has no piles, the method falls
    /// through to the plain axial load line at the end.
    /// </summary>
    private string YukKaynagiOzeti()
    {
        if (yanalYontemKutusu.SelectedIndex == 0 && bagliPlan?.SonYukZarfi is { } zf && zf.Kaziklar is { Count: > 0 })
        {
            var k = zf.EnYuklu;
            return $"{ahl.akr.ma()}{k.No}{ahl.akr.BZ()}{ahl.akr.mB()}{k.X.ToString(ahl.akr.ai())}{ahl.akr.mb()}{k.Y.ToString(ahl.akr.ai())}{ahl.akr.mC()}"
                + $"{k.NMaksKn.ToString(ahl.akr.BM())}{ahl.akr.mc()}{ahl.akr.mD()}{k.NMaksKombinasyon}{ahl.akr.md()}"
                + $"{zf.EnBuyukHKn.ToString(ahl.akr.BM())}{ahl.akr.mE()}{ahl.akr.me()}{zf.EnBuyukServisNKn.ToString(ahl.akr.BM())}{ahl.akr.mF()}";
        }
        if (yanalYontemKutusu.SelectedIndex == 3 && bagliPlan?.SonRadyeZarfi is { } rf
            && rf.Kaziklar is { Count: > 0 })
        {
            // OrderByDescending is stable, so on equal NMaksKn the first pile in list order is
            // taken.
            var k = rf.Kaziklar.OrderByDescending(a => a.NMaksKn).First();
            string ozet = $"{ahl.akr.mf()}{rf.Kosulan}{ahl.akr.mG()}{ahl.akr.mg()}{k.No}{ahl.akr.mH()}{k.X.ToString(ahl.akr.ai())}{ahl.akr.mb()}{k.Y.ToString(ahl.akr.ai())}{ahl.akr.mh()}"
                + $"{ahl.akr.lc()}{k.NMaksKn.ToString(ahl.akr.BM())}{ahl.akr.mI()}{k.NMaksAd}{ahl.akr.mi()}"
                + $"{ahl.akr.mJ()}{rf.EnKucukNKn.ToString(ahl.akr.BM())}{ahl.akr.BR()}";
            // The count of piles going into tension is mentioned only when it is above zero, and
            // the service combination name only when it is non-empty.
            string notr = rf.CekmeyeGirenKazik > 0
                ? $"{ahl.akr.mj()}{rf.CekmeyeGirenKazik}{ahl.akr.mK()}" : ahl.akr.bf();
            return ozet + notr
                + (rf.ServisAd.Length > 0 ? ahl.akr.mk() + rf.ServisAd + ahl.akr.mL() : ahl.akr.ao());
        }
        var rk = bagliPlan?.SonRadye;
        if (yanalYontemKutusu.SelectedIndex == 1 && rk is { KazikYukleri.Count: > 0 })
        {
            var ky = rk.KazikYukleri.OrderByDescending(a => a.NKn).First();
            return $"{ahl.akr.ml()}{ky.No}{ahl.akr.BZ()}{ahl.akr.mB()}{ky.X.ToString(ahl.akr.ai())}{ahl.akr.mb()}{ky.Y.ToString(ahl.akr.ai())}{ahl.akr.mC()}"
                + $"{ky.NKn.ToString(ahl.akr.BM())}{ahl.akr.mM()}{ahl.akr.mm()}{(ky.OturmaM * 1000).ToString(ahl.akr.BM())}{ahl.akr.mN()}";
        }
        return $"{ahl.akr.mn()}{EksenelYukKn().ToString(ahl.akr.BM())}{ahl.akr.le()}" + ahl.akr.mO();
    }

    /// <summary>
    /// Tension demand is the negated smallest axial force, floored at zero. EnKucukNKn = -120 gives
    /// 120 kN, while +50 gives 0 and the line shows that minimum is still compression. The capacity
    /// versus demand line needs both a computed capacity and a positive demand.
    /// </summary>
    private void CekmeAnalizi()
    {
        DuseyKapasiteSonucu cekme = DuseyKapasite.Cekme(bagliPlan!.Proje.HesapProjesi());
        var satirlar = new List<string> { ahl.akr.mo() };
        ZarfSonucu? zarf = bagliPlan.SonYukZarfi;
        double cekmeKn = 0;
        if (zarf?.Kaziklar is { Count: > 0 })
        {
            cekmeKn = Math.Max(0, -zarf.EnKucukNKn);
            satirlar.Add(cekmeKn > 1e-9
                ? $"{ahl.akr.mQ()}{zarf.EnCokCekilen.No}{ahl.akr.lC()}{cekmeKn.ToString(ahl.akr.BM())}{ahl.akr.le()}{ahl.akr.lF()}{zarf.EnCokCekilen.NMinKombinasyon}{ahl.akr.mq()}"
                : ahl.akr.mP() + zarf.EnKucukNKn.ToString(ahl.akr.BM()) + ahl.akr.mp());
        }
        else
        {
            satirlar.Add(OrtakDil.K(ahl.akr.mR()));
        }
        satirlar.AddRange(cekme.Notlar);
        if (cekme.Hesaplandi && cekmeKn > 1e-9)
        {
            satirlar.Add(cekme.QtvKn >= cekmeKn
                ? $"{ahl.akr.mr()}{cekme.QtvKn.ToString(ahl.akr.BM())}{ahl.akr.mt()}{cekmeKn.ToString(ahl.akr.BM())}{ahl.akr.mU()}"
                : $"{ahl.akr.mr()}{cekme.QtvKn.ToString(ahl.akr.BM())}{ahl.akr.mS()}{cekmeKn.ToString(ahl.akr.BM())}{ahl.akr.ms()}" + ahl.akr.mT());
        }

        string ozetCekme = cekme.Hesaplandi
            ? $"{ahl.akr.mV()}{cekme.QtvKn.ToString(ahl.akr.gn())}{ahl.akr.BR()}"
                + (cekmeKn > 1e-9
                    ? $"{ahl.akr.mW()}{cekmeKn.ToString(ahl.akr.gn())}{ahl.akr.BR()}"
                    : ahl.akr.mv())
            : ahl.akr.mu();
        A(ozetCekme, satirlar);
    }
    #endregion

    #region P–y yanal analizi
    /// <summary>
    /// The p multiplier comes from the pile state and the group result, and its reason is printed.
    /// The solver takes the moment and depth from the input boxes and the head condition.
    /// </summary>
    private void PyYanalAnalizi()
    {
        KazikProjesi kp = bagliPlan!.Proje.HesapProjesi();
        PCarpaniKarari karar = PCarpaniSecimi.Sec(kazikDurumu, grupSonuc);
        double pCarpani = karar.PCarpani;
        YanalSonucu pySonuc = YanalYukCozucu.Coz(kp, (double)momentKutusu.Value,
            (double)derinlikKutusu.Value,
            BasKosulu(), pCarpani, 0, 0);
        // A failed run stores null, so YpEgrileriniCiz draws nothing rather than showing stale results.
        yanalSonuc = pySonuc.Hesaplandi ? pySonuc : null;

        List<string> satirlar = new() { ahl.akr.mw() };
        satirlar.Add(ahl.akr.mX() + karar.Gerekce);
        if (grupSonuc?.Hesaplandi ?? false)
        {
            satirlar.AddRange(grupSonuc.Notlar);
            satirlar.Add(ahl.akr.bf());
        }
        // Section checks use the maximum moment and the absolute shear at the first point, or 0
        // when the shear array is empty. They are appended to pySonuc.Notlar, which is the same
        // list held by yanalSonuc.
        if (pySonuc.Hesaplandi)
        {
            var kesit = KesitKapasitesi.Hesapla(kp.Kazik);
            pySonuc.Notlar.Add(ahl.akr.bf());
            pySonuc.Notlar.Add(ahl.akr.mx());
            pySonuc.Notlar.AddRange(kesit.Notlar);
            pySonuc.Notlar.AddRange(KesitKapasitesi.Denetle(kesit, pySonuc.MaksMomentKnM,
                Math.Abs(pySonuc.KesmeKn.Length > 0 ? pySonuc.KesmeKn[0] : 0)));
        }

        string ozetPy = pySonuc.Hesaplandi
            ? $"{ahl.akr.my()}{(pySonuc.Y0M * 1000).ToString(ahl.akr.gN())}{ahl.akr.mZ()}{pySonuc.MaksMomentKnM.ToString(ahl.akr.gn())}{ahl.akr.mz()}"
                + $"{ahl.akr.NA()}{pySonuc.MaksMomentKotM.ToString(ahl.akr.BM())}{ahl.akr.Na()}"
                + $"{(pySonuc.BasSabit ? ahl.akr.Nb() : ahl.akr.NB())}{ahl.akr.NC()}"
            : ahl.akr.mY();
        // The report lines come first and the solver notes follow. Concat is lazy, so the list is
        // read when A enumerates it.
        A(ozetPy, satirlar.Concat(pySonuc.Notlar));
        // This must run after yanalSonuc is assigned, since YpEgrileriniCiz reads only yanalSonuc.
        YpEgrileriniCiz();
    }

    /// <summary>Analiz sekmesi — y–p çizimi ayrı eğrilerle.</summary>
    private void YpEgrileriniCiz()
    {
        // With no stored result the canvas is left as it was, not cleared.
        if (this.yanalSonuc is null) return;
        YanalSonucu sonuc = this.yanalSonuc;
        this.egriTuvali.Temizle();
        this.egriTuvali.BaslikY = ahl.akr.Nc();
        this.egriTuvali.YAsagiPozitif = true;
        // Depth is measured down from the first level, e.g. a top level of 100.0 and a level of
        // 95.0 plot at 5.0. YAsagiPozitif makes depth grow downward.
        double ustKot = sonuc.KotM.Length > 0 ? sonuc.KotM[0] : 0;

        // Gives one point per level, with x from the selector. Each value array must have at least
        // as many entries as KotM, or the indexing throws.
        List<(double, double)> Egri(Func<int, double> deger)
        {
            var noktalar = new List<(double, double)>(sonuc.KotM.Length);
            for (int i = 0; i < sonuc.KotM.Length; i++)
                noktalar.Add((deger(i), ustKot - sonuc.KotM[i]));
            return noktalar;
        }

        // Index 1 plots moment and 2 plots shear. Any other index plots displacement, with its
        // colour taken from seriRenkleri by the same position.
        switch (grafikKutusu.SelectedIndex)
        {
            case 1:
                this.egriTuvali.BaslikX = ahl.akr.ND();
                this.egriTuvali.SeriEkle(
                    new EgriTuvali.Seri(ahl.akr.Nd(),
                        Egri(i => sonuc.MomentKnM[i]),
                        seriRenkleri[1], false, EgriTuvali.Bicim.Cizgi, 8f, null));
                break;
            case 2:
                this.egriTuvali.BaslikX = ahl.akr.NE();
                this.egriTuvali.SeriEkle(
                    new EgriTuvali.Seri(ahl.akr.Ne(),
                        Egri(i => sonuc.KesmeKn[i]),
                        seriRenkleri[2], false, EgriTuvali.Bicim.Cizgi, 8f, null));
                break;
            // Displacement is converted from m to mm for plotting, e.g. 0.004 becomes 4.
            default:
                this.egriTuvali.BaslikX = ahl.akr.NF();
                this.egriTuvali.SeriEkle(
                    new EgriTuvali.Seri(ahl.akr.Nf(),
                        Egri(i => sonuc.YM[i] * 1000),
                        seriRenkleri[0], false, EgriTuvali.Bicim.Cizgi, 8f, null));
                break;
        }
    }
    #endregion

    #region A2 Broms
    /// <summary>
    /// The string from KazikBetonarme.MyUygula, built from the pile and the axial load, is the
    /// second report line.
    /// </summary>
    private void BromsAnalizi()
    {
        KazikProjesi kp = bagliPlan!.Proje.HesapProjesi();

        string malz = KazikBetonarme.MyUygula(kp.Kazik,
            EksenelYukKn());
        BromsSonucu bs = Broms.Hesapla(kp, 0, BasKosulu());
        var satirlar = new List<string>
        {
            ahl.akr.NG(), malz
        };
        // The short-pile capacity is always printed. The intermediate and long capacities are NaN
        // when not given, and they are then left out.
        satirlar.Add($"{ahl.akr.Ng()}{bs.KisaKn.ToString(ahl.akr.BM())}{ahl.akr.BR()}" +
            (double.IsNaN(bs.AraKn)
                ? ahl.akr.bf()
                : $"{ahl.akr.NH()}{bs.AraKn.ToString(ahl.akr.BM())}{ahl.akr.BR()}") +
            (double.IsNaN(bs.UzunKn)
                ? ahl.akr.bf()
                : $"{ahl.akr.Nh()}{bs.UzunKn.ToString(ahl.akr.BM())}{ahl.akr.BR()}"));
        satirlar.AddRange(bs.Notlar);
        // Gives three summaries. A computed and valid result shows the capacity, mechanism and
        // head condition, a computed but invalid result shows the capacity with a warning, and a
        // result that was not computed shows its own message.
        string ozetBroms = bs.Hesaplandi
            ? (bs.Gecerli
                ? $"{ahl.akr.NI()}{bs.HuKn.ToString(ahl.akr.gn())}{ahl.akr.Ni()}{bs.Mekanizma}{ahl.akr.BZ()}{ahl.akr.aV()}"
                    + $"{(bs.BasSabit ? ahl.akr.Nb() : ahl.akr.NB())}{ahl.akr.NJ()}"
                : $"{ahl.akr.Nj()}{bs.HuKn.ToString(ahl.akr.gn())}{ahl.akr.NK()}" + ahl.akr.Nk())
            : ahl.akr.NL();
        A(ozetBroms, satirlar);
    }
    #endregion
}
