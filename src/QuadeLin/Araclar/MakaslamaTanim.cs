/*
 * Implements a calculation tool that fits a line with intercept C and angle PhiDeg to pairs of
 * values entered in a three-column table, and draws the points or circles plus the fitted line on
 * one chart. Hesapla reads the mode and through-origin choices, filters the rows, and branches by
 * mode. The default mode fits with MakaslamaHesabi.KesmeKutusu; the other modes draw a circle per
 * row and use MakaslamaHesabi.Uceksenli. Results, warnings, notes, tables and the chart all go
 * into one AracCiktisi, and ZarfCizgi and UyariZarf are the shared helpers the branches call after
 * a fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qa;

namespace QuadeLin.Araclar;

public sealed class MakaslamaTanim : AracTanimBase
{
    public override string Anahtar => qg.lm();
    public override string Ad => D.T(qg.lN(), qg.ln());
    public override string Aciklama => D.T(qg.lO(), qg.lo());

    /// <summary>
    /// Declares two options, each defaulting to its first choice. The first picks one of four
    /// modes. The second has two choices, and only the second forces the fit through the origin
    /// (see Hesapla).
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = qg.lP(), Etiket = D.T(qg.lp(), qg.lQ()), Varsayilan = qg.lq(),
            Secenekler = Sec((qg.lq(),D.T(qg.lR(),qg.lr())), (qg.lS(),D.T(qg.ls(),qg.lT())),
                (qg.lt(),D.T(qg.lU(),qg.lu())), (qg.lV(),D.T(qg.lv(),qg.lW()))) },
        new ParamTanim { Anahtar = qg.lw(), Etiket = D.T(qg.lX(),qg.lx()), Varsayilan = qg.eh(),
            Secenekler = Sec((qg.eh(),D.T(qg.eI(),qg.ei())), (qg.eJ(),D.T(qg.iF(),qg.@if()))) }
    };

    /// <summary>
    /// The single input table has three columns. Hesapla requires the first two and uses the third
    /// only in the mode that subtracts it from both.
    /// </summary>
    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim { Anahtar = qg.lY(), Baslik = D.T(qg.ly(),qg.lZ()), Sutunlar = new[] { D.T(qg.lz(),qg.MA()), D.T(qg.Ma(),qg.MB()), D.T(qg.Mb(),qg.Mb()) },
          OrnekSatirlar = new[] { new[] { qg.gt(),qg.MC(),qg.L() }, new[] { qg.GH(),qg.Mc(),qg.L() }, new[] { qg.gV(),qg.MD(),qg.L() } },
          Ipucu = D.T(qg.Md(), qg.ME()) }
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        var mod = g.Secim(qg.lP(), qg.lq());
        var orijin = g.Secim(qg.lw(), qg.eh()) == qg.eJ();

        // Rows missing either of the first two values are dropped silently before any checks run.
        var serilerAll = g.Sayisal(qg.lY(), 3).Where(row => row[0] != null && row[1] != null).ToList();
        // Rows with a negative value are reported once here, then removed on the next line, so the
        // fit never sees them.
        if (serilerAll.Any(row => row[0]! < 0 || row[1]! < 0)) c.Uyar(D.T(qg.Me(), qg.MF()));
        var seriler = serilerAll.Where(row => row[0]! >= 0 && row[1]! >= 0).ToList();
        // With fewer than two usable rows, the method returns before any chart is added, and
        // Hesaplandi is never set.
        if (seriler.Count < 2) { c.Uyar(D.T(qg.Mf(), qg.MG())); return c; }
        if (seriler.Count < 3) c.Uyar(D.T(qg.Mg(), qg.MH()));

        var oznitelik = D.T(qg.Mh(), qg.MI());
        // The title depends on the mode. Equal axis scaling is turned on for every mode except the
        // default.
        var gr = new GrafikTanimi { Baslik = mod == qg.lq() ? D.T(qg.Mj(),qg.MK()) : D.T(qg.Mi(),qg.MJ()), XEtiket = qg.Mk(), YEtiket = qg.ML(),
            EsitOlcek = mod != qg.lq() };

        if (mod == qg.lq())
        {
            var n = seriler.Select(row => (row[0]!.Value, row[1]!.Value)).ToList();
            var k = MakaslamaHesabi.KesmeKutusu(n, orijin);
            if (k == null) { c.Uyar(D.T(qg.Ml(),qg.MM())); return c; }
            c.Ekle(oznitelik, qg.Mm(), k.C, qg.ah(), qg.bD(), qg.L());
            c.Ekle(oznitelik, qg.MN(), k.PhiDeg, qg.au(), qg.bD(), qg.L());
            c.Ekle(oznitelik, qg.FF(), k.R2, qg.L(), qg.Bw(), qg.L());
            UyariZarf(k, qg.Mn(), c);
            // When the free fit gives a negative intercept, the data is refitted through the
            // origin, and that angle is added as an extra result.
            if (!orijin && k.C < 0)
            {
                var orj = MakaslamaHesabi.KesmeKutusu(n, true);
                if (orj != null) c.Ekle(oznitelik, D.T(qg.MO(),qg.Mo()), orj.PhiDeg, qg.au(), qg.bD(), D.T(qg.MP(),qg.Mp()));
            }
            // The fitted line is drawn 15% past the largest first value. For example, a maximum of
            // 200 draws it out to 230.
            var sMax = n.Max(t => t.Item1) * 1.15;
            gr.Ekle(D.T(qg.Fl(),qg.FM()), n, SeriStili.Nokta, 1);
            ZarfCizgi(k, sMax, $"{qg.MQ()}{D.S(k.C,qg.bD())}{qg.Mq()}{D.S(k.PhiDeg,qg.bD())}{qg.MR()}", 0, c, gr);
            c.Notlar.Add(D.T(qg.Mr(), qg.MS()));
        }
        else
        {
            var tbl = new AracTablo { Baslik = D.T(qg.Ms(),qg.MT()), Sutunlar = new[] { qg.Mt(), qg.MU(), qg.Mu(), qg.MV() } };
            var n = seriler.Select(row => (row[0]!.Value, row[1]!.Value)).ToList();
            // Only a warning is given here. Rows whose second value does not exceed the first are
            // still tabulated and drawn.
            if (n.Any(t => t.Item2 <= t.Item1)) c.Uyar(D.T(qg.Mv(),qg.MW()));
            // Each row shows half the difference and the mean. For example, (100, 300) gives 100
            // and 200.
            foreach (var t in n) tbl.Satirlar.Add(new[] { D.S(t.Item1,qg.ba()), D.S(t.Item2,qg.ba()), D.S((t.Item2 - t.Item1)/2,qg.bD()), D.S((t.Item2 + t.Item1)/2,qg.bD()) });
            c.Tablolar.Add(tbl);
            var sMax = n.Max(t => t.Item2) * 1.1;
            int r = 0;
            // Circle styles cycle through 5, 6 and 7 as r increases.
            foreach (var t in n) gr.Ekle($"{qg.Mw()}{D.S(t.Item1,qg.ba())}", MakaslamaHesabi.Daire(t.Item1, t.Item2, 60), SeriStili.Cizgi, 5 + r++ % 3);

            if (mod == qg.lS())
            {
                // Half-differences are averaged. For example, (100, 300) and (200, 420) give 100
                // and 110, so the average is 105.
                var ph = n.Select(t => (t.Item2 - t.Item1) / 2).ToList();
                var ortPh = ph.Average();
                c.Ekle(oznitelik, qg.MX(), ortPh, qg.ah(), qg.bD(), D.F(qg.Mx(),qg.MY(),ph.Count));
                c.Ekle(oznitelik, D.T(qg.My(),qg.MZ()), $"{D.S(ph.Min(),qg.bD())}{qg.Mz()}{D.S(ph.Max(),qg.bD())}", qg.ah(), qg.L());
                var z = MakaslamaHesabi.Uceksenli(n, orijin);
                if (z != null)
                {
                    c.Ekle(oznitelik, D.T(qg.mA(),qg.ma()), z.PhiDeg, qg.au(), qg.bD(), D.T(qg.mB(),qg.mb()));
                    // A fitted angle beyond ±3 degrees is warned about only when the first values
                    // are not all equal.
                    if (Math.Abs(z.PhiDeg) > 3 && n.Select(t => t.Item1).Distinct().Count() > 1) c.Uyar(D.T(qg.mC(),qg.mc()));
                }
                if (n.Select(t => t.Item1).Distinct().Count() == 1) c.Notlar.Add(D.T(qg.mD(),qg.md()));
                // This warns when the spread is wide. For example, half-differences 100 and 160
                // trigger it, because 160 > 150.
                if (ph.Max() > 1.5*ph.Min() && ph.Count>1) c.Uyar(D.T(qg.mE(),qg.me()));
                // Draws a horizontal line at the average, from 0 to sMax.
                gr.Ekle($"{qg.mF()}{D.S(ortPh,qg.bD())}", new[] { (0d, ortPh), (sMax, ortPh) }, SeriStili.Cizgi, 0);
                c.Hesaplandi = true;
            }
            else if (mod == qg.lt())
            {
                var pl = seriler.Select(row => row[2]).ToList();
                var z = MakaslamaHesabi.Uceksenli(n, orijin);
                if (z != null)
                {
                    c.Ekle(D.T(qg.mf(),qg.mG()), qg.mg(), z.C, qg.ah(), qg.bD(), qg.L());
                    c.Ekle(D.T(qg.mf(),qg.mG()), qg.mH(), z.PhiDeg, qg.au(), qg.bD(), qg.L());
                    c.Ekle(D.T(qg.mf(),qg.mG()), qg.FF(), z.R2, qg.L(), qg.Bw(), qg.L());
                    UyariZarf(z, qg.mh(), c);
                }

                if (pl.All(p => p != null))
                {
                    // The third value is subtracted from both of the first two. A negative result
                    // is warned about but kept.
                    var ik = seriler.Select(row => (row[0]!.Value - row[2]!.Value, row[1]!.Value - row[2]!.Value)).ToList();
                    if (ik.Any(t => t.Item1 < 0)) c.Uyar(D.T(qg.mI(),qg.mi()));
                    var zi = MakaslamaHesabi.Uceksenli(ik, orijin);
                    if (zi != null)
                    {
                        c.Ekle(oznitelik, qg.Mm(), zi.C, qg.ah(), qg.bD(), qg.L());
                        c.Ekle(oznitelik, qg.MN(), zi.PhiDeg, qg.au(), qg.bD(), qg.L());
                        c.Ekle(oznitelik, qg.mJ(), zi.R2, qg.L(), qg.Bw(), qg.L());
                        UyariZarf(zi, qg.Mn(), c);
                        var sMaxI = ik.Max(t => t.Item2) * 1.1;
                        foreach (var t in ik) gr.Ekle($"{qg.mj()}{D.S(t.Item1,qg.ba())}", MakaslamaHesabi.Daire(t.Item1, t.Item2, 60), SeriStili.Cizgi, 2);
                        ZarfCizgi(zi, sMaxI, $"{qg.mK()}{D.S(zi.C,qg.bD())}{qg.mk()}{D.S(zi.PhiDeg,qg.bD())}{qg.au()}", 0, c, gr);
                        var tbl2 = new AracTablo { Baslik = D.T(qg.mL(),qg.ml()), Sutunlar = new[] { qg.mM(), qg.mm(), qg.mN(), qg.mn() } };
                        foreach (var t in ik) tbl2.Satirlar.Add(new[] { D.S(t.Item1,qg.ba()), D.S(t.Item2,qg.ba()), D.S((t.Item2 - t.Item1)/2,qg.bD()), D.S((t.Item2 + t.Item1)/2,qg.bD()) });
                        c.Tablolar.Add(tbl2);
                    }
                }
                else c.Uyar(D.T(qg.mO(),qg.mo()));

                // The line fitted on unadjusted values is drawn last, in style 4, so it can be
                // told apart from the adjusted line.
                if (z != null) ZarfCizgi(z, n.Max(t => t.Item2) * 1.1, $"{qg.mP()}{D.S(z.C,qg.bD())}{qg.mp()}{D.S(z.PhiDeg,qg.bD())}{qg.au()}", 4, c, gr);
            }
            else
            {
                var k = MakaslamaHesabi.Uceksenli(n, orijin);
                // If the fit fails, the method returns without adding the chart.
                if (k == null) { c.Uyar(D.T(qg.mQ(),qg.mq())); return c; }
                c.Ekle(oznitelik, qg.Mm(), k.C, qg.ah(), qg.bD(), qg.L());
                c.Ekle(oznitelik, qg.MN(), k.PhiDeg, qg.au(), qg.bD(), qg.L());
                c.Ekle(oznitelik, qg.mR(), k.R2, qg.L(), qg.Bw(), qg.L());
                UyariZarf(k, qg.Mn(), c);
                ZarfCizgi(k, n.Max(t => t.Item2) * 1.1, $"{qg.mK()}{D.S(k.C,qg.bD())}{qg.mk()}{D.S(k.PhiDeg,qg.bD())}{qg.au()}", 0, c, gr);
                if (!orijin && k.C < 0)
                {
                    var orj = MakaslamaHesabi.Uceksenli(n, true);
                    if (orj != null) c.Ekle(oznitelik, D.T(qg.MO(),qg.Mo()), orj.PhiDeg, qg.au(), qg.bD(), D.T(qg.MP(),qg.Mp()));
                }
                c.Notlar.Add(D.T(qg.mr(), qg.mS()));
            }
        }

        c.Grafikler.Add(gr);
        // Hesaplandi becomes true only if at least one result was added. An early return leaves it
        // unset.
        if (c.Sonuclar.Count > 0) c.Hesaplandi = true;
        return c;
    }

    /// <summary>
    /// Draws the fit as a two-point line from (0, C) to (x, C + x·tan(PhiDeg)). For example, C=10,
    /// PhiDeg=30 and x=230 give an end height of about 142.8.
    /// </summary>
    private static void ZarfCizgi(MakaslamaHesabi.Zarf z, double x, string ad, int stil, AracCiktisi c, GrafikTanimi gr)
    {
        var tanB = Math.Tan(Mat.Rad(z.PhiDeg));
        gr.Ekle(ad, new[] { (0d, z.C), (x, z.C + x * tanB) }, SeriStili.Cizgi, stil);
    }

    /// <summary>
    /// Runs three independent checks, each able to add a warning labelled with ad. The R2 check
    /// applies only when the fit used at least three points.
    /// </summary>
    private static void UyariZarf(MakaslamaHesabi.Zarf z, string ad, AracCiktisi c)
    {
        if (z.C < 0 && !z.Orijin) c.Uyar(D.F(qg.ms(), qg.mT(), ad, D.S(z.C, qg.bD())));
        if (z.PhiDeg < 0 || z.PhiDeg > 50) c.Uyar(D.F(qg.mt(), qg.mU(), ad, D.S(z.PhiDeg, qg.bD())));
        if (z.N >= 3 && z.R2 < 0.9) c.Uyar(D.F(qg.mu(), qg.mV(), ad, D.S(z.R2, qg.FS())));
    }
}
