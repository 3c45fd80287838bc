/*
 * Solves soil phase relationships from specific gravity Gs, water unit weight Gw and any mix of
 * void ratio, porosity, water content, saturation and the three unit weights. Coz first fixes the
 * void ratio e, then the saturation Sr, and derives every other quantity from those two with the
 * static formula helpers. Each input that drives the solution is recorded as a key in a set. That
 * set builds the method string and tells the local Tut check which inputs to skip, while the other
 * given inputs are compared against the solution. FazDonusumuTanim reads tool parameters, turns
 * percentages into fractions, calls Coz and turns the result and its warnings into output rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Araclar;

/// <summary>
/// Zemin Faz İlişkileri çözücüsü.
/// 10 büyüklük: Gs, e, n, w, Sr, gam, gam_d, gam_sat, gam_b, Na
/// Girdi: Gs, Gw ve bilinen büyüklükler
/// Çıktı: tüm büyüklükler + kullanılan yöntem + uyarılar
/// </summary>
public static class FazIliskileri
{
    /// <summary>
    /// Null properties count as unknown. Coz reads them in a fixed priority order, so when several
    /// are given only the first matching ones drive the result and the rest are only cross-checked.
    /// </summary>
    public sealed class Girdi
    {
        public double Gs { get; init; }
        public double Gw { get; init; } = 9.81;
        public double?
            E
        { get; init; } // boşluk oranı (void ratio)
        public double?
            N
        { get; init; } // porozite (0-1)
        public double?
            W
        { get; init; } // su içeriği (0-1)
        public double?
            Sr
        { get; init; } // doygunluk oranı (0-1)
        public double?
            Gam
        { get; init; } // nemli birim hacim ağırlığı
        public double?
            GamD
        { get; init; } // kuru birim hacim ağırlığı
        public double?
            GamSat
        { get; init; } // doygun birim hacim ağırlığı
    }

    /// <summary>
    /// Every numeric field starts as NaN, so a quantity that cannot be derived (W, Sr, Gam or Na
    /// without a saturation) stays NaN rather than zero.
    /// </summary>
    public sealed class Sonuc
    {
        public double Gs { get; init; } = double.NaN;
        public double Gw { get; init; } = double.NaN;
        public double E { get; init; } = double.NaN;
        public double N { get; init; } = double.NaN;
        public double W { get; init; } = double.NaN;
        public double Sr { get; init; } = double.NaN;
        public double Gam { get; init; } = double.NaN;
        public double GamD { get; init; } = double.NaN;
        public double GamSat { get; init; } = double.NaN;
        public double GamBatik { get; init; } = double.NaN;
        public double Na { get; init; } = double.NaN;
        public string Yontem { get; init; } = qa.qg.L();
        public List<string> Uyarilar { get; } = new();
    }

    /// <summary>
    /// Follows from Sr·e = w·Gs; for example Gs 2.70, e 0.8 and Sr 0.5 give w = 0.4/2.7 ≈ 0.148.
    /// </summary>
    public static double WOf(double gs, double e, double sr) => sr * e / gs;
    /// <summary>
    /// For example e 0.8 gives n = 0.8/1.8 ≈ 0.444.
    /// </summary>
    public static double NOf(double e) => e / (1.0 + e);
    /// <summary>
    /// For example Gs 2.70, Gw 9.81 and e 0.8 give 26.487/1.8 ≈ 14.72.
    /// </summary>
    public static double GamDOf(double gs, double gw, double e) => gs * gw / (1.0 + e);
    /// <summary>
    /// With Sr 0 this equals GamDOf, and with Sr 1 it equals GamSatOf.
    /// </summary>
    public static double GamOf(double gs, double gw, double e, double sr) => (gs + sr * e) * gw / (1.0 + e);
    public static double GamSatOf(double gs, double gw, double e) => (gs + e) * gw / (1.0 + e);

    /// <summary>
    /// Returns null when Gs or Gw is not positive or when no branch can fix e. Otherwise the result
    /// always has e, n and the dry, saturated and buoyant unit weights, while w, Sr, Gam and Na
    /// need a finite saturation.
    /// </summary>
    public static Sonuc? Coz(Girdi g)
    {
        double gs = g.Gs;
        double gw = g.Gw;
        if (gs <= 0 || gw <= 0) return null;

        double? e = null, sr = null;
        string yontem = qa.qg.L();
        // Holds the keys of inputs that drove the solution; Tut skips these because they match the
        // solution by construction.
        var used = new HashSet<string>();
        var warn = new List<string>();

        // e comes from the first of E, N, GamD and GamSat that is present, in that order.
        if (g.E is { } eIn)
        {
            e = eIn;
            used.Add(qa.qg.Bl());
        }
        else if (g.N is { } nIn)
        {
            // A porosity of 1 or more only adds a warning, and the conversion still runs; for
            // example n 0.4 gives e ≈ 0.667.
            if (nIn >= 1.0) warn.Add(qa.qg.BM());
            e = nIn / (1.0 - nIn);
            used.Add(qa.qg.Bm());
        }
        else if (g.GamD is { } gamDIn && gamDIn > 0)
        {
            // Inverts GamD = Gs·Gw/(1+e); for example GamD 14.72 with Gs 2.70 gives e ≈ 0.8.
            e = gs * gw / gamDIn - 1.0;
            used.Add(qa.qg.BN());
        }
        else if (g.GamSat is { } gamSatIn && gamSatIn > gw)
        {
            // Rearranges GamSatOf, and GamSat must be above Gw to keep the denominator positive.
            // For example Gs 2.70 and GamSat 19.18 give 7.307/9.37 ≈ 0.78.
            e = (gs * gw - gamSatIn) / (gamSatIn - gw);
            used.Add(qa.qg.Bn());
        }
        else if (g.GamSat is not null)
        {
            // A GamSat that is not above Gw cannot fix e, so only a warning is added and the later
            // branches may still succeed.
            warn.Add(qa.qg.BO());
        }

        if (e is { } eVal)
        {
            // Once e is known, Sr comes from the first of Sr, W and Gam that is present.
            if (g.Sr is { } srIn)
            {
                sr = srIn;
                used.Add(qa.qg.Bo());
            }
            else if (g.W is { } wIn)
            {
                // The 1e-12 guard keeps an e near zero from dividing; in that case Sr stays null
                // and only a warning is added.
                if (eVal > 1e-12)
                {
                    sr = wIn * gs / eVal;
                    used.Add(qa.qg.BP());
                }
                else
                {
                    warn.Add(qa.qg.Bp());
                }
            }
            else if (g.Gam is { } gamIn)
            {
                if (eVal > 1e-12)
                {
                    // Inverts GamOf for Sr, using Gam·(1+e)/Gw − Gs = Sr·e.
                    sr = ((gamIn * (1.0 + eVal) / gw) - gs) / eVal;
                    used.Add(qa.qg.BQ());
                }
                else
                {
                    warn.Add(qa.qg.Bq());
                }
            }
        }
        else if (g.W is { } wIn2 && g.Sr is { } srIn2 && srIn2 > 1e-12)
        {
            // With no direct source for e, it uses e = w·Gs/Sr; for example w 0.20, Gs 2.70 and Sr
            // 0.9 give e = 0.6.
            e = wIn2 * gs / srIn2;
            sr = srIn2;
            used.Add(qa.qg.BP());
            used.Add(qa.qg.Bo());
        }
        else if (g.W is { } wIn3 && g.Gam is { } gamIn2 && gamIn2 > 0)
        {
            // The dry weight is Gam/(1+w), so e = Gs·Gw·(1+w)/Gam − 1. Sr is set to NaN when e is
            // not positive and is later dropped by the finiteness check.
            e = gs * gw * (1.0 + wIn3) / gamIn2 - 1.0;
            sr = e > 1e-12 ? wIn3 * gs / e : double.NaN;
            used.Add(qa.qg.BP());
            used.Add(qa.qg.BQ());
        }
        else if (g.Sr is { } srIn3 && g.Gam is { } gamIn3)
        {
            // Solving Gam·(1+e) = (Gs+Sr·e)·Gw for e gives this denominator, which vanishes when
            // Gam equals Sr·Gw.
            double den = gamIn3 - srIn3 * gw;
            if (Math.Abs(den) > 1e-12)
            {
                e = ((gs * gw) - gamIn3) / den;
                sr = srIn3;
                used.Add(qa.qg.Bo());
                used.Add(qa.qg.BQ());
            }
            else
            {
                warn.Add(qa.qg.BR());
            }
        }

        if (e is null) return null;

        double eV = e.Value;
        double n = NOf(eV);
        // A non-finite saturation, such as NaN from the water-content-and-Gam branch, becomes
        // null, so W, Gam, Sr and Na stay NaN.
        double? sr2 = sr is { } s2 && double.IsFinite(s2) ? s2 : null;

        // The method string joins a fixed leading item with every used key.
        yontem = string.Join(qa.qg.Br(), new[] { qa.qg.BS() }.Concat(used));
        double w = sr2 is { } sr3 ? WOf(gs, eV, sr3) : double.NaN;
        double gamD = GamDOf(gs, gw, eV);
        double gamSat = GamSatOf(gs, gw, eV);
        double gam = sr2 is { } sr4 ? GamOf(gs, gw, eV, sr4) : double.NaN;

        // The buoyant weight is GamSat − Gw, and the air content is Na = n·(1−Sr); for example n
        // 0.444 and Sr 0.5 give 0.222.
        var r = new Sonuc
        {
            Gs = gs,
            Gw = gw,
            E = eV,
            N = n,
            W = w,
            Sr = sr2 ?? double.NaN,
            Gam = gam,
            GamD = gamD,
            GamSat = gamSat,
            GamBatik = gamSat - gw,
            Na = sr2 is { } sr5 ? n * (1 - sr5) : double.NaN,
            Yontem = yontem
        };
        r.Uyarilar.AddRange(warn);

        // Each given but unused input is compared with its solved value. The tolerance is the
        // larger of an absolute and a relative bound, so a Gam solution of 18 allows max(0.05,
        // 0.09) = 0.09.
        Tut(qa.qg.Bl(), g.E, eV, 0.005, 0.010);
        Tut(qa.qg.Bm(), g.N, n, 0.005, 0.010);
        Tut(qa.qg.BP(), g.W, w, 0.002, 0.020);
        Tut(qa.qg.Bo(), g.Sr, sr2 ?? double.NaN, 0.005, 0.010);
        Tut(qa.qg.BQ(), g.Gam, gam, 0.05, 0.005);
        Tut(qa.qg.BN(), g.GamD, gamD, 0.05, 0.005);
        Tut(qa.qg.Bn(), g.GamSat, gamSat, 0.05, 0.005);

        // These checks use the raw sr rather than sr2, and NaN fails every comparison. Sr up to
        // 1.005 passes so that rounding is tolerated, and Gs outside 2.0–3.2 is flagged.
        if (e < 0) r.Uyarilar.Add(qa.qg.Bs());
        if (n <= 0 || n >= 1) r.Uyarilar.Add(qa.qg.BT());
        if (sr is { } srFin)
        {
            if (srFin > 1.005) r.Uyarilar.Add(qa.qg.Bt());
            if (srFin < 0) r.Uyarilar.Add(qa.qg.BU());
        }
        if (!double.IsNaN(w) && w < 0) r.Uyarilar.Add(qa.qg.Bu());
        if (gs < 2.0 || gs > 3.2) r.Uyarilar.Add(qa.qg.BV());

        return r;

        // This local function captures used and r, so it can run only after r is built. It returns
        // silently for absent inputs, used keys and non-finite solutions.
        void Tut(string ad, double? girdi, double cozum, double mutlakTol, double bagliTol)
        {
            if (girdi is not { } d || used.Contains(ad)) return;
            if (!double.IsFinite(cozum)) return;
            if (Math.Abs(d - cozum) > Math.Max(mutlakTol, bagliTol * Math.Abs(cozum)))
            {
                r.Uyarilar.Add(qa.qg.Bv() + ad + qa.qg.BW() + d.ToString(qa.qg.Bw()) + qa.qg.BW() + cozum.ToString(qa.qg.Bw()));
            }
        }
    }
}

/// <summary>
/// Faz dönüşümü aracı tanımı; metinler D.T(TR, EN) ile verilir.
/// </summary>
public sealed class FazDonusumuTanim : AracTanimBase
{
    public override string Anahtar => qa.qg.jL();
    public override string Ad => D.T(qa.qg.jl(), qa.qg.jM());
    public override string Aciklama => D.T(qa.qg.jm(), qa.qg.jN());

    /// <summary>
    /// The E, porosity and water-content keys are the same ones Coz adds to used, so Tut skips
    /// those inputs by name.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = qa.qg.Gr(), Etiket = qa.qg.BS(), Varsayilan = qa.qg.GS() },
        new ParamTanim { Anahtar = qa.qg.jn(), Etiket = qa.qg.jO(), Birim = qa.qg.aO(), Varsayilan = qa.qg.jo() },
        new ParamTanim { Anahtar = qa.qg.BP(), Etiket = D.T(qa.qg.jP(), qa.qg.jp()), Birim = qa.qg.By(), Varsayilan = qa.qg.Gw() },
        new ParamTanim { Anahtar = qa.qg.Bl(), Etiket = D.T(qa.qg.jQ(), qa.qg.jq()), Birim = qa.qg.Cy(), Varsayilan = qa.qg.jR() },
        new ParamTanim { Anahtar = qa.qg.Bm(), Etiket = D.T(qa.qg.jr(), qa.qg.jS()), Birim = qa.qg.By() },
        new ParamTanim { Anahtar = qa.qg.js(), Etiket = D.T(qa.qg.jT(), qa.qg.jt()), Birim = qa.qg.By() },
        new ParamTanim { Anahtar = qa.qg.jU(), Etiket = D.T(qa.qg.ju(), qa.qg.jV()), Birim = qa.qg.aO() },
        new ParamTanim { Anahtar = qa.qg.jv(), Etiket = D.T(qa.qg.jW(), qa.qg.jw()), Birim = qa.qg.aO() },
        new ParamTanim { Anahtar = qa.qg.jX(), Etiket = D.T(qa.qg.jx(), qa.qg.jY()), Birim = qa.qg.aO() }
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        var gs = g.Sayi(qa.qg.Gr());
        // A missing or non-positive Gs stops here with a warning, before Coz is called.
        if (gs is null or <= 0) { c.Uyar(D.T(qa.qg.jy(), qa.qg.jZ())); return c; }

        // Gw defaults to 9.81 when the parameter is absent.
        double gw = g.Sayi(qa.qg.jn(), 9.81);
        // Converts a percentage input to a fraction and keeps null for absent values, because Coz
        // expects n, w and Sr in the 0–1 range.
        double? Yuzde(string k)
        {
            var v = g.Sayi(k);
            return v is { } x ? x / 100.0 : (double?)null;
        }

        var sonuc = FazIliskileri.Coz(new FazIliskileri.Girdi
        {
            Gs = gs.Value, Gw = gw,
            E = g.Sayi(qa.qg.Bl()),
            N = Yuzde(qa.qg.Bm()),
            W = Yuzde(qa.qg.BP()),
            Sr = Yuzde(qa.qg.js()),
            Gam = g.Sayi(qa.qg.jU()),
            GamD = g.Sayi(qa.qg.jv()),
            GamSat = g.Sayi(qa.qg.jX())
        });

        // Coz returns null when Gw is not positive or when no combination of inputs fixes e.
        if (sonuc is null) { c.Uyar(D.T(qa.qg.jz(), qa.qg.KA())); return c; }
        string s = D.T(qa.qg.Ka(), qa.qg.KB());
        c.Ekle(s, D.T(qa.qg.Kb(), qa.qg.KC()), sonuc.Yontem, qa.qg.L(), qa.qg.L());
        c.Ekle(s, D.T(qa.qg.jQ(), qa.qg.jq()), sonuc.E, qa.qg.Cy(), qa.qg.Bw(), qa.qg.L());
        c.Ekle(s, D.T(qa.qg.jr(), qa.qg.jS()), sonuc.N * 100.0, qa.qg.By(), qa.qg.CD(), qa.qg.L());
        // NaN quantities are passed as null so they show as empty, and fractions are scaled back
        // to percent.
        c.Ekle(s, D.T(qa.qg.jP(), qa.qg.jp()), double.IsNaN(sonuc.W) ? null : sonuc.W * 100.0, qa.qg.By(), qa.qg.CD(), qa.qg.L());
        c.Ekle(s, D.T(qa.qg.jT(), qa.qg.jt()), double.IsNaN(sonuc.Sr) ? null : sonuc.Sr * 100.0, qa.qg.By(), qa.qg.CD(), qa.qg.L());
        c.Ekle(s, D.T(qa.qg.Kc(), qa.qg.KD()), double.IsNaN(sonuc.Na) ? null : sonuc.Na * 100.0, qa.qg.By(), qa.qg.CD(), qa.qg.L());
        c.Ekle(s, qa.qg.BQ(), double.IsNaN(sonuc.Gam) ? null : sonuc.Gam, qa.qg.aO(), qa.qg.FS(), qa.qg.L());
        c.Ekle(s, qa.qg.BN(), sonuc.GamD, qa.qg.aO(), qa.qg.FS(), qa.qg.L());
        c.Ekle(s, qa.qg.Bn(), sonuc.GamSat, qa.qg.aO(), qa.qg.FS(), qa.qg.L());
        c.Ekle(s, D.T(qa.qg.Kd(), qa.qg.KE()), sonuc.GamBatik, qa.qg.aO(), qa.qg.FS(), qa.qg.L());
        // Divides the unit weights by 9.80665 to give a second unit line; for example 18.0 becomes
        // about 1.835.
        c.Ekle(D.T(qa.qg.Ke(), qa.qg.KF()), qa.qg.Kf(),
            string.Join(qa.qg.iB(), new[] { sonuc.Gam, sonuc.GamD, sonuc.GamSat, sonuc.GamBatik }.Select(b => D.S(b / 9.80665, qa.qg.FS()))),
            qa.qg.ao(), qa.qg.L());

        // A missing saturation adds its own warning on top of any warnings from Coz.
        if (double.IsNaN(sonuc.Sr)) c.Uyar(D.T(qa.qg.KG(), qa.qg.Kg()));
        foreach (var u in sonuc.Uyarilar)
        {
            // Coz warnings are split on ':', and the first part selects how each message is
            // localized. Matching warnings are rebuilt from their later parts, and any others are
            // passed on unchanged.
            var p = u.Split(':');
            if (p[0] == qa.qg.KH()) c.Uyar(D.F(qa.qg.Kh(), qa.qg.KI(), p[1], p[2], p[3]));
            else if (p[0] == qa.qg.Ki()) c.Uyar(p[1] == qa.qg.KJ() ? D.T(qa.qg.KL(), qa.qg.Kl()) : p[1] == qa.qg.Bm() ? D.T(qa.qg.KM(), qa.qg.Km()) : p[1] == qa.qg.Kj() ? D.T(qa.qg.KN(), qa.qg.Kn()) : p[1] == qa.qg.KK() ? D.T(qa.qg.KO(), qa.qg.Ko()) : p[1] == qa.qg.Kk() ? D.T(qa.qg.KP(), qa.qg.Kp()) : p[1] == qa.qg.BS() ? D.T(qa.qg.KQ(), qa.qg.Kq()) : u);
            else c.Uyar(u);
        }
        return c;
    }
}
