/*
 * Defines a calculation tool that derives a value `ll` from a parameter or from a two-column table
 * of points, using one of five selectable methods, and then builds further results on top of it.
 * Parameters and the single table are declared here and read back by key in `Hesapla`. `ll` feeds
 * `nem` (either `ll - pl` or a forced zero), and `nem` in turn gates the band text, the
 * `PlastisiteKarti` class and chart, the `il`/`toya` ratios and the `nem / ip` ratio. The result
 * counts as computed only when at least one result row was added.
 */
using QuadeLin.Cizim;
using qa;

namespace QuadeLin.Araclar;
public sealed class AtterbergTanim : AracTanimBase
{
    public override string Anahtar => qg.Er();

    public override string Ad => D.T(qg.ES(), qg.Es());

    public override string Aciklama => D.T(qg.ET(), qg.Et());

    /// <summary>
    /// Each access builds a new array. The option keys of the first parameter are the same `qg`
    /// values that `Hesapla` matches in its switch, so the two must stay in step.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new ParamTanim[]
    {
        new ParamTanim
        {
            Anahtar = qg.EU(), Etiket = D.T(qg.Eu(), qg.EV()), Varsayilan = qg.Ev(),
            Secenekler = Sec((qg.EW(), D.T(qg.Ew(), qg.EX())), (qg.Ex(), D.T(qg.EY(), qg.Ey())), (qg.Ev(), D.T(qg.EZ(), qg.Ez())), (qg.eA(), D.T(qg.ea(), qg.eB())), (qg.eb(), D.T(qg.eC(), qg.ec())))
        },
        new ParamTanim { Anahtar = qg.eD(), Etiket = D.T(qg.ed(), qg.eE()), Birim = qg.By() },
        new ParamTanim { Anahtar = qg.ee(), Etiket = qg.eF(), Birim = qg.By(), Varsayilan = qg.ef() },
        new ParamTanim
        {
            Anahtar = qg.eG(), Etiket = D.T(qg.eg(), qg.eH()), Varsayilan = qg.eh(),
            Secenekler = Sec((qg.eh(), D.T(qg.eI(), qg.ei())), (qg.eJ(), D.T(qg.ej(), qg.eK())))
        },
        new ParamTanim { Anahtar = qg.BP(), Etiket = D.T(qg.ek(), qg.eL()), Birim = qg.By(), Varsayilan = qg.el() },
        new ParamTanim { Anahtar = qg.ca(), Etiket = D.T(qg.eM(), qg.em()), Birim = qg.By(), Ipucu = D.T(qg.eN(), qg.en()) }
    };

    public override IReadOnlyList<TabloTanim> Tablolar => new TabloTanim[]
    {
        new TabloTanim
        {
            // `Hesapla` reads this table by the same key with two numeric columns. Column 0 is the
            // x value and column 1 is the y value of each point.
            Anahtar = qg.eO(), Baslik = D.T(qg.eo(), qg.eP()),
            Sutunlar = new[] { D.T(qg.ep(), qg.eQ()), qg.eq() },
            OrnekSatirlar = new[] { new[] { qg.eR(), qg.er() }, new[] { qg.ef(), qg.eS() }, new[] { qg.es(), qg.eT() }, new[] { qg.et(), qg.eU() } },
            Ipucu = D.T(qg.eu(), qg.eV())
        }
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        var yontem = g.Secim(qg.EU(), qg.EW());
        double? ll = null;

        // Rows missing either value, or with x ≤ 0, are dropped, which keeps `Math.Log10` and `n /
        // 25` defined for every point that is kept.
        var noktalar = g.Sayisal(qg.eO(), 2)
            .Where(f => f[0].HasValue && f[1].HasValue && f[0]!.Value > 0).Select(f => (f[0]!.Value, f[1]!.Value)).ToList();

        var baslik1 = D.T(qg.ev(), qg.eW());
        GrafikTanimi? grafik = null;

        switch (yontem)
        {
            // Case guards are used because `qg` values are method calls rather than compile-time
            // constants, which C# case labels require. If no guard matches, `ll` stays null.
            case var _ when yontem == qg.EW():
                ll = g.Sayi(qg.eD());
                if (ll == null) c.Uyar(D.T(qg.ew(), qg.eX()));
                break;
            case var _ when yontem == qg.Ex():
                if (noktalar.Count == 0) { c.Uyar(D.T(qg.ex(), qg.eY())); break; }
                var (n, w) = noktalar[0];
                // Single-point correction to x = 25. For example, n = 30 and w = 50 give 50 ·
                // 1.2^0.121 ≈ 50 · 1.022 ≈ 51.1. Only the first kept row is used.
                ll = w * Math.Pow(n / 25, 0.121);
                if (n is < 20 or > 30) c.Uyar(D.T(qg.ey() + D.S(n, qg.ba()) + qg.eZ(), qg.ez() + D.S(n, qg.ba()) + qg.eZ()));
                c.Ekle(baslik1, D.T(qg.FA(), qg.Fa()), qg.FB(), qg.L(), qg.L());
                break;
            case var _ when yontem == qg.Ev():
                if (noktalar.Count < 2 || noktalar.Any(p => p.Item1 <= 0)) { c.Uyar(D.T(qg.Fb(), qg.FC())); break; }
                // Fits y against log10(x), so the result at x = 25 must be read at
                // `Math.Log10(25)`, not at 25.
                var fit = Mat.Regresyon(noktalar.Select(p => (Math.Log10(p.Item1), p.Item2)).ToList());
                if (fit == null) { c.Uyar(D.T(qg.Fc(), qg.FD())); break; }
                ll = fit.Y(Math.Log10(25));
                c.Ekle(baslik1, D.T(qg.Fd(), qg.FE()), fit.Egim, qg.Fe(), qg.CD(), qg.L());
                c.Ekle(baslik1, qg.FF(), fit.R2, qg.L(), qg.Bw(), qg.L());
                if (fit.Egim >= 0) c.Uyar(D.T(qg.Ff(), qg.FG()));
                if (fit.R2 < 0.95 && noktalar.Count >= 3) c.Uyar(D.T(qg.Fg(), qg.FH()));
                // Warns when 25 lies outside the span of the points, meaning `ll` is extrapolated.
                // The next check flags any point outside 15–35.
                if (noktalar.Min(p => p.Item1) > 25 || noktalar.Max(p => p.Item1) < 25) c.Uyar(D.T(qg.Fh(), qg.FI()));
                if (noktalar.Any(p => p.Item1 < 15 || p.Item1 > 35)) c.Uyar(D.T(qg.Fi(), qg.FJ()));
                grafik = new GrafikTanimi { Baslik = D.T(qg.Fj(), qg.FK()), XEtiket = D.T(qg.Fk(), qg.FL()), YEtiket = qg.eq(), XLog = true };
                grafik.Ekle(D.T(qg.Fl(), qg.FM()), noktalar, SeriStili.Nokta, 1);
                // The fitted line is drawn at least from 10 to 100 on the log axis, widened if
                // points lie beyond that range.
                var xm = Math.Min(10.0, noktalar.Min(p => p.Item1));
                var xM = Math.Max(100.0, noktalar.Max(p => p.Item1));
                grafik.Ekle(D.T(qg.Fm(), qg.FN()), new[] { (xm, fit.Y(Math.Log10(xm))), (xM, fit.Y(Math.Log10(xM))) }, SeriStili.Cizgi, 0);
                // Draws a vertical dashed marker at x = 25, spanning ±6 around the fitted value.
                grafik.Ekle(qg.Fn(), new[] { (25.0, fit.Y(Math.Log10(25.0)) - 6), (25.0, fit.Y(Math.Log10(25.0)) + 6) }, SeriStili.Kesikli, 4);
                grafik.Etiketler.Add(new GrafikEtiket { X = 25, Y = ll.Value, Metin = qg.FO() + D.S(ll!.Value, qg.ba()), Renk = 2 });
                break;
            case var _ when yontem == qg.eA() || yontem == qg.eb():
                // The linear fit is read at x = 20 or x = 10, depending on which of the two
                // options was chosen.
                var nf = yontem == qg.eA() ? 20 : 10;
                if (noktalar.Count < 2) { c.Uyar(D.T(qg.Fo(), qg.FP())); break; }
                var fit2 = Mat.Regresyon(noktalar);
                if (fit2 == null) { c.Uyar(D.T(qg.Fp(), qg.FQ())); break; }
                ll = fit2.Y(nf);
                c.Ekle(baslik1, D.T(qg.Fq(), qg.FR()), fit2.Egim, qg.Fr(), qg.FS(), qg.L());
                c.Ekle(baslik1, qg.FF(), fit2.R2, qg.L(), qg.Bw(), qg.L());
                if (fit2.Egim <= 0) c.Uyar(D.T(qg.Fs(), qg.FT()));
                if (fit2.R2 < 0.95 && noktalar.Count >= 3) c.Uyar(D.T(qg.Ft(), qg.FU()));
                if (noktalar.Min(p => p.Item1) > nf || noktalar.Max(p => p.Item1) < nf) c.Uyar(D.F(qg.Fu(), qg.FV(), nf));
                grafik = new GrafikTanimi { Baslik = D.T(qg.Fv(), qg.FW()), XEtiket = D.T(qg.Fw(), qg.FX()), YEtiket = qg.eq() };
                grafik.Ekle(D.T(qg.Fl(), qg.FM()), noktalar, SeriStili.Nokta, 1);
                // Widens the plotted range to at least `nf` ± 5. For example, with `nf` = 20 and
                // points from 17 to 22, the line is drawn from 15 to 25.
                double am = Math.Min(nf - 5.0, noktalar.Min(p => p.Item1)), aM = Math.Max(nf + 5.0, noktalar.Max(p => p.Item1));
                grafik.Ekle(D.T(qg.Fm(), qg.FN()), new[] { (am, fit2.Y(am)), (aM, fit2.Y(aM)) }, SeriStili.Cizgi, 0);
                grafik.Ekle(qg.Fx() + nf, new[] { (nf * 1.0, fit2.Y(nf) - 6), (nf * 1.0, fit2.Y(nf) + 6) }, SeriStili.Kesikli, 4);
                grafik.Etiketler.Add(new GrafikEtiket { X = nf, Y = ll.Value, Metin = qg.FO() + D.S(ll.Value, qg.ba()), Renk = 2 });
                if (yontem == qg.eb()) c.Notlar.Add(D.T(qg.FY(), qg.Fy()));
                break;
        }

        var pl = g.Sayi(qg.ee());
        // Automatic mode applies only when the selection equals `eJ`; a missing selection falls
        // back to `eh`.
        bool npOtomatik = g.Secim(qg.eG(), qg.eh()) == qg.eJ();
        var w0m = g.Sayi(qg.BP());
        var ip = g.Sayi(qg.ca());

        if (ll != null)
        {
            c.Ekle(baslik1, qg.FZ(), ll, qg.By(), qg.ba(), qg.L());
            if (ll <= 0 || ll > 300) c.Uyar(D.T(qg.Fz(), qg.fA()));
        }

        double? nem = null;
        var baslik2 = D.T(qg.fa(), qg.fB());
        // In automatic mode `nem` is forced to 0 and `pl` is ignored, even when it was entered.
        // Otherwise `nem = ll - pl`, and a negative result only produces a warning.
        if (npOtomatik) { nem = 0; c.Ekle(baslik2, qg.fb(), qg.cL(), qg.L(), D.T(qg.fC(), qg.fc())); }
        else if (ll != null && pl != null) { c.Ekle(baslik2, qg.eF(), pl, qg.By(), qg.ba(), qg.L()); nem = ll - pl; c.Ekle(baslik2, qg.fD(), nem, qg.By(), qg.ba(), qg.L()); if (nem < 0) c.Uyar(D.T(qg.fd(), qg.fE())); }
        else if (ll != null) c.Uyar(D.T(qg.fe(), qg.fF()));

        if (nem != null)
        {
            double nx = nem.Value;
            // Bands for `nem`: ≤0, (0,5], (5,10], (10,20], (20,40] and >40. For example, 15 falls
            // in the fourth band.
            var yorum = nx <= 0 ? D.T(qg.eg(), qg.eH())
                : nx <= 5 ? D.T(qg.fj(), qg.fK())
                : nx <= 10 ? D.T(qg.fi(), qg.fJ())
                : nx <= 20 ? D.T(qg.fh(), qg.fI())
                : nx <= 40 ? D.T(qg.fg(), qg.fH())
                : D.T(qg.ff(), qg.fG());
            c.Ekle(baslik2, D.T(qg.fk(), qg.fL()), yorum, qg.L(), D.T(qg.fl(), qg.fM()));
        }

        // A negative `nem` skips both branches, so no `PlastisiteKarti` chart is added in that
        // case. A null `nem` adds an empty chart instead.
        if (ll != null && nem is >= 0)
        {
            c.Ekle(baslik2, D.T(qg.fm(), qg.fN()), PlastisiteKarti.Sinif(ll.Value, nem.Value), qg.L(), D.T(qg.fn(), qg.fO()));
            c.Grafikler.Add(PlastisiteKarti.Grafik(ll, nem, D.T(qg.fo(), qg.fP())));
        }
        else if (ll != null && nem == null)
            c.Grafikler.Add(PlastisiteKarti.Grafik(null, null, qg.L()));

        if (w0m != null && nem != null)
        {
            var grBas = D.T(qg.fp(), qg.fQ());
            c.Ekle(grBas, D.T(qg.fq(), qg.fR()), w0m, qg.By(), qg.ba(), qg.L());
            if (nem > 0)
            {
                // `pl` cannot be null here, because `nem > 0` is only reachable through the `ll -
                // pl` branch. For example, `w0m` = 30, `pl` = 20 and `ll` = 50 give `nem` = 30,
                // `il` ≈ 0.333 and `toya` ≈ 0.667. The two ratios always sum to 1.
                double il = (w0m.Value - pl!.Value) / nem.Value, toya = (ll!.Value - w0m.Value) / nem.Value;
                c.Ekle(grBas, qg.fr(), il, qg.Cy(), qg.FS(), qg.L());
                c.Ekle(grBas, qg.fS(), toya, qg.Cy(), qg.FS(), qg.L());
                // Bands for `il`: >1, (0.75,1], (0.5,0.75], (0.25,0.5], [0,0.25] and <0. For
                // example, 0.333 selects the fourth band.
                var durum = il > 1 ? D.T(qg.ft(), qg.fU())
                    : il > 0.75 ? D.T(qg.dW(), qg.dw())
                    : il > 0.5 ? D.T(qg.du(), qg.dV())
                    : il > 0.25 ? D.T(qg.dT(), qg.dt())
                    : il >= 0 ? D.T(qg.dr(), qg.dS())
                    : D.T(qg.fs(), qg.fT());
                c.Ekle(grBas, D.T(qg.fu(), qg.fV()), durum, qg.L(), D.T(qg.fv(), qg.fW()));
                if (il > 1) c.Uyar(D.T(qg.fw(), qg.fX()));
            }
            else if (!npOtomatik) c.Uyar(D.T(qg.fx(), qg.fY()));
        }

        if (ip is > 0 && nem is > 0)
        {
            // For example, `nem` = 30 and `ip` = 20 give 1.5, which is above 1.25 and selects the
            // third text.
            double fa = nem.Value / ip.Value;
            var plaYorum = fa < 0.75 ? D.T(qg.GA(), qg.Ga()) : fa <= 1.25 ? D.T(qg.fz(), qg.fz()) : D.T(qg.fy(), qg.fZ());
            c.Ekle(D.T(qg.GB(), qg.Gb()), qg.GC(), fa, qg.Cy(), qg.CD(), plaYorum + qg.Gc());
        }
        else if (ip is <= 0 && nem != null) c.Uyar(D.T(qg.GD(), qg.Gd()));

        // Inserted first, so the method's fit chart precedes the `PlastisiteKarti` chart.
        if (grafik != null) c.Grafikler.Insert(0, grafik);
        c.Hesaplandi = c.Sonuclar.Count > 0;
        return c;
    }
}
