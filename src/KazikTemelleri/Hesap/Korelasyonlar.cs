using System;
using KazikTemelleri.Domain;
using KK = KazikTemelleri.Diller.KazikKelimeler;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Every method returns 0 or leaves a field unset to mean "no estimate". Callers tell a real value
/// from a missing one by checking &gt; 1e-9, never by null.
/// </summary>
public static class Korelasyonlar
{
    /// <summary>Liao &amp; Whitman (1986):
    ///     <c>c_n = sqrt(100 / σ′(kPa))</c>, en fazla 1.7.
    ///     SPT derinlik düzeltmesinde yaygın bilinen yaklaşım.</summary>
    public static double Cn(double efektifGerilmeKpa)
    {
        // Zero or negative stress would divide by zero, so it returns the 1.7 cap. For example, σ′
        // = 25 kPa gives sqrt(4) = 2, capped to 1.7, and σ′ = 400 kPa gives 0.5.
        if (efektifGerilmeKpa <= 1e-9) return 1.7;
        return Math.Min(1.7, Math.Sqrt(100.0 / efektifGerilmeKpa));
    }

    /// <summary>Stroud (1989): f₁ faktörü — plastisite dizine göre.
    ///     <c>c_u (kPa) = f₁ × N_SPT</c>.
    ///     PI bilinmiyorsa (≤ 0) 4.5 alınır.</summary>
    public static double StroudF1(double pi)
    {
        // A PI of zero or below means unknown and gets the same 4.5 as the 30–50 band. PI 10 gives
        // 5.5 and PI 40 gives 4.5.
        if (pi <= 1e-9) return 4.5;
        return pi switch
        {
            < 15 => 5.5,
            < 30 => 5.0,
            < 50 => 4.5,
            _ => 4.2,
        };
    }

    /// <summary>Kulhawy &amp; Mayne (1990) — *Manual on Estimating Soil Properties
    /// for Foundation Design*:
    ///     <c>φ'(°) = 27.1 + 0.3·N160 − 0.00054·N160²</c></summary>
    public static double PhiSpt(double n160)
        => 27.1 + 0.3 * n160 - 0.00054 * n160 * n160;

    /// <summary>Robertson &amp; Campanella (1983) — kuvars-kum için CPT→φ'
    /// korelasyonu (V1·V2.27):
    ///     <c>φ'(°) = atan(0.1 + 0.38·log₁₀(qc/σ′v))</c>
    /// qc ve σ′v aynı birimde olmalı (kPa önerilir). Sonuç derece.</summary>
    public static double PhiCpt(double qcKpa, double efektifGerilmeKpa)
    {
        // Returns 0 (no estimate) instead of taking the Log10 of zero or a negative ratio.
        // Example: qc = 10000 kPa, σ′ = 100 kPa gives x = 0.86, about 40.7°.
        if (qcKpa <= 1e-9 || efektifGerilmeKpa <= 1e-9) return 0;
        double x = 0.1 + 0.38 * Math.Log10(qcKpa / efektifGerilmeKpa);
        return Math.Atan(x) * 180.0 / Math.PI;
    }

    public static KorelasyonOnerisi Oner(ZeminTabakasi t, double efektifGerilmeKpa,
                                                bool derinlikDuzeltmesi = false,
                                                double toplamGerilmeKpa = 0.0)
    {
        var oneri = new KorelasyonOnerisi { TabakaAdi = t.Ad };
        if (t.Sinif == ZeminSinifi.Kaya)
        {
            oneri.Notlar.Add(KK.KyAA);
            return oneri;
        }

        double nSpt = t.Spt;
        // qc is converted to kPa so that it is in the same unit as the stresses passed in.
        double qcKpa = t.QcMpa * 1000.0;
        if (nSpt <= 1e-9 && qcKpa <= 1e-9)
        {
            oneri.Notlar.Add(KK.KyAC);
            return oneri;
        }

        // V1·V2.03 — derinlik düzeltmesi (Liao & Whitman, 1986). cn =
        // sqrt(100/σ'_v); N60 = N_raw × cn. Sadece kullanıcı isterse
        // (DerinlikDuzeltmesi=true) uygulanır; aksi halde cn=1.
        double nSptDuz = nSpt;
        // Only the φ′ correlation uses the corrected count. c_u and both Es formulas below use the
        // raw nSpt.
        if (derinlikDuzeltmesi && nSpt > 1e-9 && efektifGerilmeKpa > 1e-9)
        {
            double cn = Cn(efektifGerilmeKpa);
            nSptDuz = nSpt * cn;
            oneri.Notlar.Add(KK.KyAD(efektifGerilmeKpa, cn, nSpt, cn, nSptDuz));
        }
        else if (nSpt > 1e-9)
        {
            oneri.Notlar.Add(KK.KyAF(nSpt));
        }

        if (t.Durum == GerilmeDurumu.Drenajsiz)
        {
            // c_u ← SPT (Stroud).
            if (nSpt > 1e-9)
            {
                double f1 = StroudF1(t.PlastisiteIndisi);
                // Example: PI 20 and N 10 give f₁ = 5.0 and c_u = 50 kPa.
                oneri.CuKpa = f1 * nSpt;
                oneri.Kaynak = KK.KyAH;
                oneri.Notlar.Add(KK.KyAF2(f1, nSpt, oneri.CuKpa, t.PlastisiteIndisi, f1));
            }

            if (qcKpa > 1e-9)
            {
                // c_u = (qc - σ_v) / N_kt, ortalama N_kt = 17.
                // Toplam düşey gerilme σ_v varsa onu kullan;
                // yoksa σ'_v; o da yoksa 0.
                bool toplamVar = toplamGerilmeKpa > 1e-9;
                double gerilmeKpa = toplamVar ? toplamGerilmeKpa :
                                     (efektifGerilmeKpa > 1e-9 ? efektifGerilmeKpa : 0);
                // N_kt = 17 is the central value. The note also reports the N_kt = 20 and 15
                // bounds. Example: qc 1500, σ_v 140 gives 1360 / 17 = 80 kPa.
                double cuKpaQc = (qcKpa - gerilmeKpa) / 17.0;
                oneri.Notlar.Add(KK.KyAB(qcKpa, gerilmeKpa, (qcKpa - gerilmeKpa) / 20, (qcKpa - gerilmeKpa) / 15) + (gerilmeKpa <= 1e-9 ? KK.KyAE : (toplamVar ? KK.KyAA2 : KK.KyAF3)));

                // The SPT c_u takes precedence. The CPT value is adopted only when SPT gave none.
                if (oneri.CuKpa <= 1e-9)
                {
                    oneri.CuKpa = cuKpaQc;
                    oneri.Kaynak = KK.KyAG;
                }
                else
                {
                    // tutarlılık kontrolü: %35 eşiğine göre not
                    double fark = Math.Abs(cuKpaQc - oneri.CuKpa) /
                                   Math.Max(1.0, oneri.CuKpa);
                    // The difference is relative to the SPT c_u, with a floor of 1 kPa on the
                    // divisor. SPT 50 against CPT 80 gives 0.6, so 60 % is noted. The c_u itself
                    // is not changed.
                    if (fark > 0.35)
                    {
                        oneri.Notlar.Add(KK.KyAI(fark * 100) +
                            KK.KyAC2(cuKpaQc, oneri.CuKpa) + KK.KyAA3);
                    }
                    else
                    {
                        oneri.Notlar.Add($"SPT ve CPT c_u tahminleri tutarlı (fark %{fark * 100:F0}).");
                    }
                }
            }

            if (oneri.CuKpa > 1e-9)
            {
                // Es (kPa) ≈ α × cu; α = 250 (PI ≥ 30) veya 400
                double alpha = t.PlastisiteIndisi >= 30 ? 250.0 : 400.0;
                // Example: c_u 50 kPa with PI < 30 gives 20000 kPa. The note reports it in MPa.
                oneri.EsKpa = alpha * oneri.CuKpa;
                oneri.Notlar.Add(KK.KyAJ(alpha, oneri.EsKpa / 1000.0) + KK.KyAB3 +
                    (t.PlastisiteIndisi >= 30 ? KK.KyAC3 : KK.KyAD3) + KK.KyAE3);
            }
            oneri.Notlar.Add(KK.KyAJ2);
        }
        else
        {
            if (nSpt > 1e-9)
            {
                oneri.PhiDerece = PhiSpt(nSptDuz);
                oneri.Kaynak = KK.KyAK;
                oneri.Notlar.Add(KK.KyAI2(oneri.PhiDerece, nSptDuz, oneri.PhiDerece - 3, oneri.PhiDerece + 3));
            }
            // V2.27 — CPT φ′ korelasyonu (Robertson & Campanella 1983).
            // qc ve σ′v aynı birim — kPa-kPa (qcMpa × 1000 / σ′v kPa).
            if (qcKpa > 1e-9 && efektifGerilmeKpa > 1e-9)
            {
                double phiQc = PhiCpt(qcKpa, efektifGerilmeKpa);
                oneri.Notlar.Add(KK.KyAN(qcKpa, efektifGerilmeKpa, phiQc));
                // SPT φ′ yoksa CPT φ′ kullanılır; ±3°'den fazla farkta not düşülür.
                if (oneri.PhiDerece <= 1e-9)
                {
                    oneri.PhiDerece = phiQc;
                    oneri.Kaynak = KK.KyAL;
                }
                else if (Math.Abs(phiQc - oneri.PhiDerece) > 3)
                {
                    oneri.Notlar.Add(KK.KyAM(oneri.PhiDerece, phiQc));
                }
            }
            else if (qcKpa > 1e-9)
            {
                // Without σ′_v the qc/σ′_v ratio cannot be formed, so qc gives no φ′ here.
                oneri.Notlar.Add(KK.KyAO);
            }

            if (nSpt > 1e-9)
            {
                // Example: N 15 gives 500 × 30 = 15000 kPa.
                oneri.EsKpa = 500.0 * (nSpt + 15.0);
                oneri.Notlar.Add(KK.KyAP(oneri.EsKpa / 1000.0));
            }
            if (qcKpa > 1e-9)
            {
                double esQc = 2.5 * qcKpa;
                oneri.Notlar.Add(KK.KyAQ(esQc / 1000.0, 2 * qcKpa / 1000.0, 4 * qcKpa / 1000.0));
                // 2.5·qc is used only when SPT produced no Es. The note shows the 2·qc–4·qc range.
                if (oneri.EsKpa <= 1e-9)
                {
                    oneri.EsKpa = esQc;
                }
            }
            oneri.Notlar.Add(KK.KyAR);
        }

        // Var is true if any one parameter was produced, even when the others stay 0.
        oneri.Var = oneri.CuKpa > 1e-9 || oneri.PhiDerece > 1e-9 || oneri.EsKpa > 1e-9;
        oneri.Notlar.Add(KK.KyAS);
        return oneri;
    }
}
