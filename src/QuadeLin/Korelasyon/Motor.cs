/*
 * Turns a dictionary of named soil and in-situ test quantities into further derived quantities,
 * and records each result as a row in a log the caller supplies. Turet is the single entry point.
 * It runs thirteen numbered steps in a fixed order, and the dictionary is the shared state: a step
 * reads entries written by the caller or by earlier steps, and most steps add their own. The small
 * static functions (rod-length factor, Cn, fines correction, CPT stress exponent, Ic and Kc) are
 * the formulas those steps call, and Dil wraps the shared language selector.
 */
using System;
using System.Collections.Generic;
using QuadeLin.Ortak;

namespace QuadeLin.Korelasyon;

internal static class Dil
{
    /// <summary>
    /// Forwards to the shared selector, so the choice between the Turkish and English text is made
    /// there.
    /// </summary>
    public static string Sec(string tr, string en) => OrtakDil.Sec(tr, en);
}

public static class OnIslem
{
    /// <summary>SPT tij boyu düzeltme katsayısı.</summary>
    public static double CrTijBoyu(double lt)
    {
        // Steps by rod length: 5 gives 0.85 and 10 or more gives 1.0, while anything below 4,
        // including zero or negatives, gives 0.75.
        if (lt < 4) return 0.75;
        if (lt < 6) return 0.85;
        if (lt < 10) return 0.95;
        return 1.0;
    }

    /// <summary>σ'vo düzeltme katsayısı, üç gelenekten biri.</summary>
    public static double Cn(CnYontemi y, double svo) => y switch
    {
        CnYontemi.Tbdy => Math.Min(1.7, 9.78 / Math.Sqrt(svo)),
        CnYontemi.LiaoWhitman => Math.Min(2.0, Math.Sqrt(Hesaplayici.Pa / svo)),
        _ => Math.Min(2.0, Math.Sqrt(98.0 / svo)),
    };

    /// <summary>İnce dane oranı düzeltmesi.</summary>
    public static double InceDaneDuzeltmesi(double n1, double fc)
    {
        // Three bands by fines content. At 5 or below the count is unchanged, and above 35 it
        // becomes 5 + 1.2·n1. Between them the exponential form joins the two almost without a
        // jump: fc=5 gives about n1 and fc=35 about 4.98 + 1.197·n1. Example: n1=10, fc=10 gives
        // about 0.869 + 10.216 = 11.09.
        if (fc <= 5) return n1;
        if (fc < 35) return Math.Exp(1.76 - 190.0 / (fc * fc)) + (0.99 + Math.Pow(fc, 1.5) / 1000.0) * n1;
        return 5 + 1.2 * n1;
    }

    /// <summary>CPT gerilme üssü n (Ic ve σ'vo'dan).</summary>
    public static double CptUs(double ic, double svo) =>
        Math.Min(1.0, 0.381 * ic + 0.05 * svo / Hesaplayici.Pa - 0.15);

    /// <summary>
    /// Both logarithms need qtn &gt; 0 and fr &gt; 0, and the callers in Turet reach it only under
    /// those conditions.
    /// </summary>
    public static double IcHesapla(double qtn, double fr) =>
        Math.Sqrt(Math.Pow(3.47 - Math.Log10(qtn), 2) + Math.Pow(Math.Log10(fr) + 1.22, 2));

    /// <summary>Ic'ye bağlı ince dane katsayısı Kc.</summary>
    public static double Kc(double ic)
    {
        // Up to 1.64 the factor is fixed at 1, and the polynomial at 1.64 gives about 0.997, so
        // the two branches meet almost without a jump.
        if (ic <= 1.64) return 1.0;
        return -0.403 * Math.Pow(ic, 4) + 5.581 * Math.Pow(ic, 3) - 21.63 * ic * ic + 33.75 * ic - 17.88;
    }

    /// <summary>
    /// Turet calls this right after deriving each value, so the log order follows the step order.
    /// </summary>
    private static void Kaydet(List<TuretilenSatir> log, string sm, double v, string tur, string tr, string en)
        => log.Add(new TuretilenSatir { Sembol = sm, Deger = v, Tur = tur, AciklamaTr = tr, AciklamaEn = en });

    /// <summary>
    /// Verilen sembol sözlüğündeki büyüklüklerden türetilebilenleri adım adım hesaplar ve izini kaydeder.
    /// </summary>
    public static void Turet(Dictionary<string, double> v, CnYontemi cn, List<TuretilenSatir> log)
    {
        // Both entries are overwritten on every call, and the steps below use the constants Pa and
        // Gw instead. Each step reads entries written by earlier steps, so the order of steps
        // matters.
        v["P0"] = Hesaplayici.Pa;
        v["Gamma_w"] = Hesaplayici.Gw;

        // 1) Düşey gerilmeler (yeraltı suyu varsa efektif olana ayırır).
        if (v.TryGetValue("Z", out double z) && v.TryGetValue("Gamma", out double j))
        {
            // Without GammaDoygun the moist weight is also used below the water table. Without Zsu
            // the water table is treated as infinitely deep, so the whole depth counts as dry and
            // u is zero. Example: Z=10, Gamma=18, Zsu=4, GammaDoygun=20 gives σvo = 18·4 + 20·6 =
            // 192 and u = Gw·6.
            double jd = v.TryGetValue("GammaDoygun", out double dj) ? dj : j;
            double zsu = v.TryGetValue("Zsu", out double zs) ? zs : double.PositiveInfinity;
            double svoT = z <= zsu ? j * z : j * zsu + jd * (z - zsu);
            double u = z > zsu ? Hesaplayici.Gw * (z - zsu) : 0.0;
            // Stresses the caller supplied are kept, and each one is written only when it is
            // missing.
            if (!v.ContainsKey("SigmaVoTotal")) { v["SigmaVoTotal"] = svoT; Kaydet(log, "SigmaVoTotal", svoT, "türetilmiş", "γ·Z", "γ·Z"); }
            if (!v.ContainsKey("SigmaVo")) { v["SigmaVo"] = svoT - u; Kaydet(log, "SigmaVo", svoT - u, "türetilmiş", "σ'vo = σvo − u", "σ'vo = σvo − u"); }
        }

        // 2) SPT düzeltilmiş vuruş sayısı N60.
        if (!v.ContainsKey("N60") && v.TryGetValue("N_Ham", out double ns))
        {
            // Missing factors default to neutral values, and an energy ratio of 60 makes er/60
            // equal 1. Example: N_Ham=20, EnerjiOrani=45, SpTijBoyu=5 gives 20·0.75·0.85 = 12.75.
            double er = v.TryGetValue("EnerjiOrani", out double er0) ? er0 : 60.0;
            double hd = v.TryGetValue("HamaracKatsayisi", out double hd0) ? hd0 : 1.0;
            double rl = v.TryGetValue("SpReBoyu", out double rl0) ? rl0 : 1.0;
            double crT = v.TryGetValue("SpTijBoyu", out double tr0) ? CrTijBoyu(tr0) : 1.0;
            double n60 = ns * (er / 60.0) * crT * hd * rl;
            v["N60"] = n60;
            Kaydet(log, "N60", n60, "türetilmiş",
                $"Nₛ·({Bicim.Sayi(er)}/60)·{Bicim.Sayi(crT)}·{Bicim.Sayi(hd)}·{Bicim.Sayi(rl)}",
                $"Nₛ·({Bicim.Sayi(er)}/60)·{Bicim.Sayi(crT)}·{Bicim.Sayi(hd)}·{Bicim.Sayi(rl)}");
        }

        // 3) (N₁)₆₀ = N60·Cn(σ'vo).
        if (!v.ContainsKey("C") && v.TryGetValue("N60", out double c) && v.TryGetValue("SigmaVo", out double svo) && svo > 0)
        {
            // The svo > 0 check keeps Cn away from a zero divisor and a negative root. Cn caps the
            // factor: Tbdy at σ'vo=100 gives 0.978, but at 25 it would be 1.956 and is capped to
            // 1.7.
            double cnv = Cn(cn, svo);
            v["C"] = c * cnv;
            Kaydet(log, "C", c * cnv, "türetilmiş", $"N60·Cn({Bicim.Sayi(cnv)}), {cn}", $"N60·Cn({Bicim.Sayi(cnv)}), {cn}");
        }

        // 4) İnce dane düzeltmesi.
        if (v.TryGetValue("C", out double cc))
        {
            if (v.TryGetValue("InceDane", out double fc))
            {
                double n = InceDaneDuzeltmesi(cc, fc);
                // Unlike the neighbouring steps, this one always overwrites Naj, even when the
                // caller supplied it. Without fines content it simply copies (N₁)₆₀.
                v["Naj"] = n;
                Kaydet(log, "Naj", n, "türetilmiş", $"ince daneli düzeltmesi fc={Bicim.Sayi(fc)}→(N₁)₆₀", $"fines correction fc={Bicim.Sayi(fc)}→(N₁)₆₀");
            }
            else
            {
                v["Naj"] = cc;
                Kaydet(log, "Naj", cc, "türetilmiş", "türetilmiş ((N₁)₆₀)", "derived ((N₁)₆₀)");
            }
        }

        // 5) Plastisite indisi.
        if (!v.ContainsKey("PI") && v.TryGetValue("LL", out double ll) && v.TryGetValue("PL", out double pl))
        {
            v["PI"] = ll - pl;
            Kaydet(log, "PI", ll - pl, "türetilmiş", "LL − PL", "LL − PL");
        }

        // 6) Likidite indisi ve kıvam durumu.
        if (v.TryGetValue("PI", out double pi) && pi > 0 && v.TryGetValue("W", out double w) && v.TryGetValue("PL", out double pl2))
        {
            // The pi > 0 check avoids dividing by zero. Example: w=30, PL=20, PI=20 gives LI=0.5,
            // which is classed as plastic. The class boundaries are LI < 0 and LI ≤ 1.
            double li = (w - pl2) / pi;
            v["LI"] = li;
            string durumTr = li < 0 ? "yarı katı / katı" : li <= 1 ? "plastik" : "sıvı";
            string durumEn = li < 0 ? "semi-solid / solid" : li <= 1 ? "plastic" : "liquid";
            Kaydet(log, "LI", li, "türetilmiş", "(w − PL)/PI → " + durumTr, "(w − PL)/PI → " + durumEn);
        }

        // 7) Plastisite sınıfı.
        if (v.TryGetValue("LL", out double ll2))
            Kaydet(log, "Plastisite", ll2, "türetilmiş",
                ll2 < 50 ? "düşük plastisite (LL < 50)" : "yüksek plastisite (LL ≥ 50)",
                ll2 < 50 ? "low plasticity (LL < 50)" : "high plasticity (LL ≥ 50)");

        // 8) Aktivite.
        if (v.TryGetValue("PI", out double pi2) && v.TryGetValue("KilOrani", out double kil) && kil > 0)
        {
            v["Aktivite"] = pi2 / kil;
            Kaydet(log, "Aktivite", pi2 / kil, "türetilmiş", "PI / kil oranı", "PI / clay fraction");
        }

        // 9) Kuru birim hacim ağırlık.
        if (!v.ContainsKey("GammaKuru") && v.TryGetValue("Gamma", out double g) && v.TryGetValue("W", out double w2))
        {
            // W is taken as a percentage, hence the division by 100. Step 10 reads the GammaKuru
            // written here, so the two steps must stay in this order.
            v["GammaKuru"] = g / (1.0 + w2 / 100.0);
            Kaydet(log, "GammaKuru", g / (1.0 + w2 / 100.0), "türetilmiş", "γ/(1+w)", "γ/(1+w)");
        }

        // 10) Boşluk oranı.
        if (!v.ContainsKey("E0") && v.TryGetValue("Gs", out double gs) && v.TryGetValue("GammaKuru", out double gd))
        {
            double e0 = gs * Hesaplayici.Gw / gd - 1.0;
            v["E0"] = e0;
            Kaydet(log, "E0", e0, "türetilmiş", "Gs·γw/γd − 1", "Gs·γw/γd − 1");
        }

        // 11) Likit limitteki boşluk oranı.
        if (v.TryGetValue("LL", out double ll3) && v.TryGetValue("Gs", out double gs2))
        {
            // LL is a percentage, so it is divided by 100; for example LL=40 and Gs=2.7 give 1.08.
            v["EL"] = ll3 * gs2 / 100.0;
            Kaydet(log, "EL", ll3 * gs2 / 100.0, "türetilmiş", "LL'deki boşluk oranı: LL·Gs/100", "void ratio at LL: LL·Gs/100");
        }

        // 12) CPT: sürtünme oranı, normalize uç direnci ve Ic.
        if (v.TryGetValue("Qt", out double qt) && v.TryGetValue("SigmaVoTotal", out double svt) && qt - svt > 0)
        {
            // Net resistance is positive on this branch, which keeps the divisions in Fr and Qt1
            // and the later logarithms defined.
            double qnet = qt - svt;
            if (!v.ContainsKey("Fr") && v.TryGetValue("Fs", out double fs))
            {
                v["Fr"] = fs / qnet * 100.0;
                Kaydet(log, "Fr", fs / qnet * 100.0, "türetilmiş", "fs/(qt − σvo)·100", "fs/(qt − σvo)·100");
            }
            if (v.TryGetValue("SigmaVo", out double s) && s > 0)
            {
                // Qt1 and Qc1N are rewritten on every call, regardless of any values the caller
                // supplied.
                v["Qt1"] = qnet / s;
                Kaydet(log, "Qt1", qnet / s, "türetilmiş", "(qt − σvo)/σ'vo", "(qt − σvo)/σ'vo");
                if (!v.ContainsKey("Qtn"))
                {
                    if (v.TryGetValue("Ic", out double ic0))
                    {
                        // When Ic is supplied, the stress exponent comes straight from it and no
                        // iteration is needed.
                        double n = CptUs(ic0, s);
                        v["Qtn"] = qnet / Hesaplayici.Pa * Math.Pow(Hesaplayici.Pa / s, n);
                        Kaydet(log, "Qtn", v["Qtn"], "türetilmiş", "Qtn, n=" + Bicim.Sayi(n) + " (Ic'den)", "Qtn, n=" + Bicim.Sayi(n) + " (from Ic)");
                    }
                    else if (v.TryGetValue("Fr", out double fr) && fr > 0)
                    {
                        // Without Ic, the exponent and Qtn depend on each other. The loop starts
                        // at n=1, computes Qtn, derives Ic and a new n, and stops once n moves by
                        // less than 1e-6. After 100 rounds the last n is kept even if it has not
                        // converged.
                        double n = 1.0;
                        double qtn = 0.0;
                        for (int i = 0; i < 100; i++)
                        {
                            qtn = qnet / Hesaplayici.Pa * Math.Pow(Hesaplayici.Pa / s, n);
                            double yeni = CptUs(IcHesapla(qtn, fr), s);
                            if (Math.Abs(yeni - n) < 1e-6) { n = yeni; break; }
                            n = yeni;
                        }
                        // Recomputed because the last qtn inside the loop was built from the
                        // previous n, not the final one.
                        qtn = qnet / Hesaplayici.Pa * Math.Pow(Hesaplayici.Pa / s, n);
                        v["Qtn"] = qtn;
                        Kaydet(log, "Qtn", qtn, "türetilmiş", "Qtn, n=" + Bicim.Sayi(n) + " (iteratif)", "Qtn, n=" + Bicim.Sayi(n) + " (iterative)");
                    }
                }
                // Derives Ic from Qtn when the caller supplied none, so step 13 can use it.
                if (!v.ContainsKey("Ic") && v.TryGetValue("Qtn", out double qtnV) && v.TryGetValue("Fr", out double frV) && qtnV > 0 && frV > 0)
                {
                    v["Ic"] = IcHesapla(qtnV, frV);
                    Kaydet(log, "Ic", v["Ic"], "türetilmiş", "Ic(Qtn, Fr)", "Ic(Qtn, Fr)");
                }
                // This normalisation uses a fixed 100 and a 1.7 cap, not Pa or the selected Cn
                // method. For example, σ'vo=25 gives √4 = 2, which is capped to 1.7.
                double cq = Math.Min(1.7, Math.Sqrt(100.0 / s));
                v["Qc1N"] = qt / 100.0 * cq;
                Kaydet(log, "Qc1N", v["Qc1N"], "türetilmiş", "normalize qc1N, Cn=" + Bicim.Sayi(cq), "normalized qc1N, CN=" + Bicim.Sayi(cq));
            }
        }

        // 13) İnce dane katsayısı ve temiz kum eşdeğeri.
        if (v.TryGetValue("Ic", out double ic))
        {
            // Runs whenever Ic exists, whether supplied or derived in step 12. Qc1Ncs is written
            // only when Qc1N is present.
            double kc = Kc(ic);
            v["Kc"] = kc;
            Kaydet(log, "Kc", kc, "türetilmiş", "ince dane katsayısı Kc(Ic)", "fines factor Kc(Ic)");

            if (v.TryGetValue("Qc1N", out double qc1n))
            {
                v["Qc1Ncs"] = kc * qc1n;
                Kaydet(log, "Qc1Ncs", kc * qc1n, "türetilmiş", "Kc·qc1N", "Kc·qc1N");
            }
        }
    }
}
