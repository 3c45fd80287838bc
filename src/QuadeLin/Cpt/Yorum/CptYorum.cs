/*
 * Turns a CPT sounding into one interpretation row per reading. Readings are walked in order while
 * a unit weight is chosen for each, and total stress, hydrostatic pore pressure and effective
 * stress are accumulated. For readings with a positive cone value, the code also derives qt, Rf,
 * Fr, the exponent N, Qtn, Ic and a behaviour zone. Stress is summed across the loop, so readings
 * are expected in increasing Z, and a shallower reading adds a zero interval. Missing-data
 * warnings go into Uyarilar, and the settings choose how the Ic exponent is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cpt.Veri;

namespace QuadeLin.Cpt.Yorum;

/// <summary>
/// CPT verisinden Ic, Qtn ve zemin davranış tipi (SBT) türetir.
/// </summary>
public static class CptYorum
{
    /// <summary>
    /// Reference pressure used when the settings give a non-positive PaKPa.
    /// </summary>
    private const double ATM = 100.0; // kPa

    public static YorumSonucu Hesapla(CptSondaj sondaj, YorumAyari? ayar)
    {
        // A null settings object is replaced by defaults, so later reads of ayar never see null.
        ayar ??= new YorumAyari();
        var sonuc = new YorumSonucu();

        // A null or empty sounding returns a result holding only this warning and no rows.
        if (sondaj is null || sondaj.Okumalar.Count == 0)
        {
            sonuc.Uyarilar.Add(Metinler.YorumVeriYok);
            return sonuc;
        }

        double pa = ayar.PaKPa > 0 ? ayar.PaKPa : ATM;
        double gammaSu = ayar.GammaSuKNm3 > 0 ? ayar.GammaSuKNm3 : 10.0;

        // An area ratio outside (0, 1] falls back to 0.8, so the u2 term below is scaled by a
        // factor in [0, 1).
        double a = sondaj.KoniAlanOrani is > 0 and <= 1.0 ? sondaj.KoniAlanOrani : 0.8;
        // The settings' water table takes priority over the sounding's; if both are null, u0 stays
        // 0 for every row.
        double? yd = ayar.YassDerinligi ?? sondaj.YassDerinligi;

        if (yd is null)
            sonuc.Uyarilar.Add(Metinler.YorumYassDerinYok);
        if (ayar.GammaKaynagi == BirimAgirlikKaynagi.Tabakalar && ayar.Tabakalar.Count == 0)
            sonuc.Uyarilar.Add(Metinler.YorumTabakaYok);

        // gamma carries the previous row's unit weight to rows that have no qc, and z91 holds the
        // previous depth.
        double sv0 = 0, z91 = 0, gamma = ayar.VarsayilanGammaKNm3 > 0 ? ayar.VarsayilanGammaKNm3 : 18.0;
        int nanFr = 0;
        bool ilk = true;

        foreach (var ok in sondaj.Okumalar)
        {
            var satir = new YorumSatiri { Z = ok.Z, QcMPa = ok.QcMPa, FsKPa = ok.FsKPa, U2KPa = ok.U2KPa };

            // The first interval runs from the surface (a first reading at 0.02 m adds 0.02 m),
            // later ones are depth differences, and negative steps count as zero.
            double aralik = ilk ? ok.Z : ok.Z - z91;
            if (aralik < 0) aralik = 0;
            ilk = false;
            z91 = ok.Z;

            bool qcVar = ok.QcMPa is > 0;
            double qc = qcVar ? ok.QcMPa!.Value : 0.0;

            // qc is converted from MPa to kPa; for example fs 50 kPa with qc 5 MPa gives 50 / 5000
            // × 100 = 1 %.
            if (qcVar && ok.FsKPa is > 0)
                satir.RfYuzde = ok.FsKPa.Value / (qc * 1000.0) * 100.0;

            double denominator;
            // Unit weight priority is layers, then the carried value when qc is missing, then the
            // Rf-based estimate clamped to 14–22, then the default; with Rf 1 %, qc 5 MPa, pa 100
            // and water at 10, the estimate is 10 × (0 + 0.36 × 1.699 + 1.236) ≈ 18.5.
            if (ayar.GammaKaynagi == BirimAgirlikKaynagi.Tabakalar && ayar.Tabakalar.Count > 0)
                denominator = TabakaGamma(ayar.Tabakalar, ok.Z, yd, ayar.VarsayilanGammaKNm3);
            else if (!qcVar)
                denominator = gamma;
            else if (satir.RfYuzde is double rfv)
                denominator = Math.Min(22.0, Math.Max(14.0,
                    gammaSu * (0.27 * Math.Log10(rfv) + 0.36 * Math.Log10(qc * 1000.0 / pa) + 1.236)));
            else
                denominator = ayar.VarsayilanGammaKNm3 > 0 ? ayar.VarsayilanGammaKNm3 : 18.0;

            gamma = denominator;
            satir.GammaKNm3 = denominator;

            // The whole interval above a reading is charged at that reading's own unit weight.
            sv0 += denominator * aralik;
            // Hydrostatic pressure counts only below the water table; with the table at 2 m and Z
            // 5 m it is 3 × 10 = 30 kPa.
            double u0 = yd is double ydv ? Math.Max(0, ok.Z - ydv) * gammaSu : 0;

            satir.Sv0KPa = sv0;
            satir.U0KPa = u0;
            satir.Sv0EfKPa = sv0 - u0;

            // Rows without positive qc keep their stresses, but qt, Fr and Ic stay null, the zone
            // stays 0 and SbtAdi stays empty.
            if (!qcVar)
            {
                sonuc.Satirlar.Add(satir);
                continue;
            }

            // With qc 5 MPa, u2 200 kPa and a 0.8, qt = 5000 + 200 × 0.2 = 5040 kPa, and a missing
            // u2 adds nothing.
            double qt = qc * 1000.0 + (ok.U2KPa is double u2 ? u2 * (1.0 - a) : 0);
            satir.QtKPa = qt;

            double paydaRf = qt - sv0;
            // Only a null fs is counted for the warning; a zero fs or a non-positive net
            // resistance just leaves Fr null.
            if (ok.FsKPa is double fsv && fsv > 0 && paydaRf > 0)
                satir.FrYuzde = fsv / paydaRf * 100.0;
            else if (ok.FsKPa is null)
                nanFr++;

            // Ic needs Fr, positive net resistance and positive effective stress, because it takes
            // logs and stress ratios of these.
            if (satir.FrYuzde is double frv && paydaRf > 0 && satir.Sv0EfKPa > 0)
            {
                double C, qtnTry;
                var ctx = new KatsayiHesapContext(Math.Log10(frv), paydaRf / pa, satir.Sv0EfKPa);
                if (ayar.IcYontemi == IcYontemi.RobertsonWride1998)
                {
                    // If Ic with exponent 1 exceeds 2.6, 1 is kept; otherwise 0.5 is used when its
                    // Ic stays at or below 2.6, and 0.75 is used if not.
                    double C1 = SbtNIc(1.0, in pa, in ctx);
                    if (C1 > 2.6) C = 1.0;
                    else
                    {
                        double C0p5 = SbtNIc(0.5, in pa, in ctx);
                        C = C0p5 <= 2.6 ? 0.5 : 0.75;
                    }
                    satir.N = C;
                    satir.Ic = SbtNIc(C, in pa, in ctx);
                    satir.Qtn = ctx.QtnHam * Math.Min(1.7, Math.Pow(pa / ctx.Svef, C));
                }
                else
                {
                    // Fixed-point loop of at most 50 passes that stops once the exponent changes
                    // by less than 1e-6. The exponent is clamped to [0.1, 1], and Qtn is floored
                    // at 1 so its log is never negative.
                    double cTry = 1.0, ic = 0.0, qFin = 1.0;
                    for (int it = 0; it < 50; it++)
                    {
                        qFin = Math.Max(1.0, ctx.QtnHam * Math.Pow(pa / ctx.Svef, cTry));
                        ic = Math.Sqrt(SbtNIc(3.47 - Math.Log10(qFin)) + SbtNIc(ctx.FrLog + 1.22));
                        double next = Math.Clamp(0.381 * ic + 0.05 * ctx.Svef / pa - 0.15, 0.1, 1.0);
                        if (Math.Abs(next - cTry) < 1e-6) { cTry = next; break; }
                        cTry = next;
                    }
                    qtnTry = Math.Max(1.0, ctx.QtnHam * Math.Pow(pa / ctx.Svef, cTry));
                    ic = Math.Sqrt(SbtNIc(3.47 - Math.Log10(qtnTry)) + SbtNIc(ctx.FrLog + 1.22));
                    C = cTry;
                    satir.N = cTry;
                    satir.Ic = ic;
                    satir.Qtn = qtnTry;
                }

                // Both branches set Ic and Qtn, so reading .Value here does not throw.
                satir.SbtBolgesi = SbtBolgesi(satir.Ic!.Value, satir.Qtn!.Value, frv);
                satir.SbtAdi = SbtAdi(satir.SbtBolgesi);
            }

            sonuc.Satirlar.Add(satir);
        }

        // The warning text begins with the count of readings whose fs was null.
        if (nanFr > 0)
            sonuc.Uyarilar.Add($"{nanFr}{Metinler.YorumFsYokUyari}");

        return sonuc;
    }

    /// <summary>
    /// Squares its argument; the three-argument overload below computes Ic.
    /// </summary>
    private static double SbtNIc(double c) => c * c;

    private static double TabakaGamma(IReadOnlyList<ZeminTabakasi> tabakalar, double derinlik, double? yassDer, double varsayilan)
    {
        // Layers are matched as [top, bottom) with a 1e-9 tolerance. When no layer matches, the
        // shallowest layer is used above all layers, or else the deepest layer whose top lies
        // above the depth.
        var aktif = tabakalar.FirstOrDefault(t => derinlik >= t.UstDerinlik - 1e-9 && derinlik < t.AltDerinlik - 1e-9);
        aktif ??= tabakalar.OrderBy(t => t.UstDerinlik).ToList() is var sirali
            ? (derinlik < sirali[0].UstDerinlik
                ? sirali[0]
                : sirali.LastOrDefault(t => derinlik >= t.UstDerinlik - 1e-9) ?? sirali[^1])
            : null!;

        // Below the water table the saturated weight applies, and a non-positive layer value falls
        // back to the default, then to 18.
        double deger = yassDer is double yd && derinlik > yd
            ? aktif.GammaSatKNm3
            : aktif.GammaKNm3;
        return deger > 0 ? deger : (varsayilan > 0 ? varsayilan : 18.0);
    }

    /// <summary>Robertson &amp; Wride 1998 — Ic değerinden SBT bölge no.</summary>
    public static int SbtBolgesi(double ic, double qtn, double frYuzde)
    {
        // NaN input gives zone 0, which SbtAdi maps to its fallback name.
        if (double.IsNaN(ic) || double.IsNaN(qtn)) return 0;

        // Sert / çok sıkı sınır (Fr ile): Qt > 1/(0.005*(Fr-1)-0.0003*(Fr-1)^2-0.0002)
        if (frYuzde > 1.5)
        {
            // With Fr 3 %, x = 2 gives a denominator of 0.01 − 0.0012 − 0.0002 = 0.0086 and a
            // limit of about 116.3, so a larger Qtn returns zone 8.
            double x = frYuzde - 1.0;
            double denom = 0.005 * x - 0.0003 * x * x - 0.0002;
            if (denom > 0 && qtn > 1.0 / denom)
                return frYuzde < 4.5 ? 8 : 9;
        }

        // Hassas ince daneli: Qt < 12*exp(-1.4*Fr)
        if (qtn < 12.0 * Math.Exp(-1.4 * frYuzde))
            return 1;

        // Ic tabanlı standart sınırlar
        if (ic < 1.31) return 7;
        if (ic < 2.05) return 6;
        if (ic < 2.6) return 5;
        if (ic < 2.95) return 4;
        // Ic exactly 2.6 falls to zone 4, and exactly 3.6 stays in zone 3.
        if (ic <= 3.6) return 3;
        return 2;
    }

    /// <summary>Zemin davranış tipi adı.</summary>
    public static string SbtAdi(int bolge) => bolge switch
    {
        1 => Metinler.SbtHassasTaneli,
        2 => Metinler.SbtOrganik,
        3 => Metinler.SbtKil,
        4 => Metinler.SbtSiltliKil,
        5 => Metinler.SbtKilliSilt,
        6 => Metinler.SbtDanesizKarisik,
        7 => Metinler.SbtKumCakil,
        8 => Metinler.SbtKumBakilSert,
        9 => Metinler.SbtSertCokSikiKum,
        _ => Metinler.SbtBelirsiz,
    };

    //─────────────────────────────────────────────────────────────────────────
    // Yardımcılar (denklemi iki kez yazmamak için)
    //─────────────────────────────────────────────────────────────────────────

    private static double SbtNIc(double c, in double pa, in KatsayiHesapContext ctx)
    {
        // The stress factor is capped at 1.7 before Ic is formed from the two squared log terms.
        double qtn = ctx.QtnHam * Math.Min(1.7, Math.Pow(pa / ctx.Svef, c));
        return Math.Sqrt(SbtNIc(3.47 - Math.Log10(qtn)) + SbtNIc(ctx.FrLog + 1.22));
    }

    /// <summary>
    /// Holds the three per-row inputs shared by every exponent trial, and is passed by in so they
    /// are not recomputed.
    /// </summary>
    private readonly struct KatsayiHesapContext
    {
        public readonly double FrLog;
        public readonly double QtnHam;
        public readonly double Svef;

        public KatsayiHesapContext(double frLog, double qtnHam, double svef)
        {
            FrLog = frLog;
            QtnHam = qtnHam;
            Svef = svef;
        }
    }
}
