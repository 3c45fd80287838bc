/*
 * Runs a per-depth liquefaction check over interpreted CPT rows: each row gets a demand ratio, a
 * resistance ratio from either the NCEER or the BI2014 branch, a capped factor of safety, and from
 * that a volumetric strain, settlement and LPI share. Hesapla walks the rows in order, takes each
 * row's thickness from the previous depth, and folds the rows into totals and warnings on one
 * SivilasmaSonucu. The remaining methods are pure static formulas it calls, with no shared state.
 * Rows must arrive sorted by increasing depth, or the thickness of the out-of-order rows collapses
 * to zero.
 */
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Sivilasma;

/// <summary>
/// CPT'den sıvılaşma değerlendirmesi: CSR (Seed ve Idriss 1971 / NCEER 1997),
/// CRR (NCEER 1997 q_c1N-cs / I_c veya Boulanger ve Idriss 2014) ve Zhang ve diğ. 2002
/// normalleştirilmiş oturma modeli ile yorum satırları üzerinde hesap üretir.
/// </summary>
public static class CptSivilasma
{
    /// <summary>
    /// Verilen CPT sondajı ve yorum sonucu üzerinde sıvılaşma hesabını çalıştırır.
    /// Sıvılaşma ayarı verilmezse varsayılan değerlerle yapılır; yorum ayarı verilmezse
    /// atmosfer basıncı (Pa = 100 kPa) ve yeraltı su seviyesi için varsayılanlar kullanılır.
    /// </summary>
    public static SivilasmaSonucu Hesapla(
        CptSondaj sondaj,
        YorumSonucu yorum,
        SivilasmaAyari ayar,
        YorumAyari yorumAyari)
    {
        // Null settings are replaced by defaults here, so nothing below needs a null check on ayar
        // or yorumAyari.
        ayar ??= new SivilasmaAyari();
        yorumAyari ??= new YorumAyari();

        var sonuc = new SivilasmaSonucu { Yontem = ayar.Yontem };

        // Without rows the result comes back with only this warning; Msf and every summary stay at
        // their zero defaults.
        if (yorum == null || yorum.Satirlar.Count == 0)
        {
            sonuc.Uyarilar.Add("Hesap için yorum sonucu yok.");
            return sonuc;
        }

        // A zero Mw would make the MSF power below divide by zero, so both inputs must be positive
        // before any row is processed.
        if (ayar.PgaG <= 0 || ayar.Mw <= 0)
        {
            sonuc.Uyarilar.Add("Deprem parametreleri (a_max/g veya Mw) eksik; sıvılaşma hesabı yapılamadı.");
            return sonuc;
        }

        double pa = yorumAyari.PaKPa > 0 ? yorumAyari.PaKPa : 100.0;
        // A groundwater depth in the settings takes precedence over the one on the borehole;
        // sondaj may be null.
        double? yassGirdi = yorumAyari.YassDerinligi ?? sondaj?.YassDerinligi;
        if (!yassGirdi.HasValue)
        {
            sonuc.Uyarilar.Add("Yeraltı su seviyesi girilmedi; fiili gerilme katman ağırlığıyla ilkel hesaplandı.");
        }
        // With no groundwater depth given, infinity makes Z <= yass true for every finite depth,
        // so each row with enough data is treated as above water and gets the capped factor.
        double yass = yassGirdi ?? double.PositiveInfinity;
        double icEsik = ayar.IcEsigi > 0 ? ayar.IcEsigi : 2.6;
        double safety = ayar.SivilasmazFs > 0 ? ayar.SivilasmazFs : 3.0;
        double mw = ayar.Mw;
        bool bi2014 = ayar.Yontem == SivilasmaYontemi.BoulangerIdriss2014;

        // At Mw 7.5, 10^2.24 ≈ 173.8 and 7.5^2.56 ≈ 173.8, so MSF ≈ 1.0; at Mw 6.5 it rises to
        // about 1.44. A manual value bypasses the formula.
        double msf = ayar.MsfElle ?? Math.Pow(10.0, 2.24) / Math.Pow(mw, 2.56);
        sonuc.Msf = msf;

        double oncekiZ = 0;
        bool ilk = true;
        // MaxValue marks "no row contributed yet" and is checked again when FsMin is set.
        double enDusuk = double.MaxValue;
        double enDusukDerinlik = 0;
        double sivilasanKalinlik = 0;
        double gerekliAltinda = 0;
        double toplamOturma = 0;
        double toplamLpi = 0;
        double sumMsf = 0;
        int msfSayi = 0;
        int anlamsizIcSatirlari = 0;

        for (int i = 0; i < yorum.Satirlar.Count; i++)
        {
            var y = yorum.Satirlar[i];
            var satir = new SivilasmaSatiri { Z = y.Z, Ic = y.Ic };

            // The first row's thickness runs from the surface to its own depth; a depth lower than
            // the previous one yields zero thickness instead of a negative one.
            double dz = ilk ? y.Z : y.Z - oncekiZ;
            if (dz < 0) dz = 0;
            ilk = false;
            oncekiZ = y.Z;
            satir.Dz = dz;

            double sv0 = y.Sv0KPa;                       // toplam gerilme [kPa]
            double sv0Ef = y.Sv0EfKPa;                   // efektif gerilme [kPa]
            satir.Rd = bi2014 ? Bi2014Rd(y.Z, mw) : NceerRd(y.Z);
            // CSR — Seed ve Idriss 1971: τav = 0.65 × (a_max/g) × (σv0/σ'v0) × r_d.
            satir.Csr = sv0Ef > 0 ? 0.65 * ayar.PgaG * (sv0 / sv0Ef) * satir.Rd : 0.0;

            // Rows without a positive qc or a positive effective stress get the capped factor and
            // are added before the summary step, so they count in no thickness, settlement, LPI or
            // minimum.
            bool yetersiz = y.QcMPa is not > 0 || !(sv0Ef > 0);
            if (yetersiz)
            {
                satir.Fs = safety;
                satir.Not = "CRR için yetersiz CPT/gerilme verisi; granüler tabakada sıvılaşmayan varsayıldı.";
                satir.Msf = msf;
                sonuc.Satirlar.Add(satir);
                continue;
            }

            // This count only feeds the warning at the end; it does not change the row's
            // calculation.
            if (y.Ic is double icDeger && icDeger >= 2.4 && icDeger <= 2.6)
            {
                anlamsizIcSatirlari++;
            }

            // A row exactly at the water depth counts as above water.
            bool suUstu = y.Z <= yass;
            bool icUstu = y.Ic is double icDegeri && icDegeri > icEsik;
            bool icYok = y.Ic is null;

            if (!bi2014)
            {
                // --- NCEER 1997 / Seed & Idriss (1985) korelasyonu ---
                double nExp = y.N ?? 1.0;
                double qNKPa = y.QcMPa!.Value * 1000.0;            // kPa
                // The stress normalisation is capped at 1.7, and a missing exponent defaults to 1.
                // Example: Pa 100, σ'v0 50, n 0.5, qc 5 MPa gives 2^0.5 ≈ 1.414, so q_c1N ≈ 1.414
                // × 5000 / 100 ≈ 70.7.
                double cn = Math.Min(1.7, Math.Pow(pa / sv0Ef, nExp));
                double qc1N = cn * qNKPa / pa;
                satir.Qc1N = qc1N;

                // İnce tane düzeltmesi (Robertson & Wride 1998, I_c tabanlı).
                double ic = y.Ic ?? 0.0;
                // The fines factor is 1 up to Ic 1.64 and when Ic is missing, and a quartic above
                // that. Example: Ic 2.0 gives −6.448 + 44.648 − 86.52 + 67.5 − 17.88 ≈ 1.30.
                double kc = icYok ? 1.0 : (ic <= 1.64 ? 1.0 : -0.403 * Math.Pow(ic, 4) + 5.581 * Math.Pow(ic, 3) - 21.63 * ic * ic + 33.75 * ic - 17.88);
                satir.Kc = kc;

                double qc1Ncs = kc * qc1N;
                satir.Qc1Ncs = qc1Ncs;

                // CRR — NCEER 1997 / Youd ve diğ.
                satir.Crr75 = qc1Ncs < 50
                    ? 0.833 * qc1Ncs / 1000.0 + 0.05
                    : (qc1Ncs < 160 ? 93 * Math.Pow(qc1Ncs / 1000.0, 3) + 0.08 : (double?)null);
                double f = 0.478 * Math.Pow(qc1Ncs, 0.264) - 1.063;
                double exponent = f <= 0.4 ? 0.8 : (f < 0.8 ? 1.0 - f / 2.0 : 0.6);
                // The exponent lies between 0.6 and 0.8, so K_sigma drops below 1 only when σ'v0
                // exceeds Pa. Example: q_c1N-cs 100 gives f ≈ 0.549 and exponent ≈ 0.726, so σ'v0
                // 200 gives 2^−0.274 ≈ 0.83.
                satir.KSigma = ayar.KSigmaUygula && sv0Ef > pa ? Math.Pow(sv0Ef / pa, exponent - 1.0) : 1.0;

                satir.Msf = msf;
                satir.Crr = satir.Crr75 is { } crr75 ? crr75 * satir.Msf * satir.KSigma : (double?)null;
            }
            else
            {
                // --- Boulanger & Idriss (2014) ---
                double qt = y.QtKPa ?? (y.QcMPa!.Value * 1000.0);
                // İnce taneli yüzde I_c'den; düzeltme Eq. 5.9.
                double fc = icYok ? 0.0 : Math.Clamp(80.0 * y.Ic!.Value - 137.0 + ayar.InceDaneDuzeltmesi, 0.0, 100.0);
                var (qc1n, qc1Ncs) = Bi2014Qc1Ncs(qt, sv0Ef, fc, pa);
                satir.Qc1N = qc1n;
                satir.Qc1Ncs = qc1Ncs;
                satir.Crr75 = Bi2014Crr75(qc1Ncs);
                // MSF is computed per row here, unlike the single value of the NCEER branch, and
                // is summed so the summary can average it.
                satir.Msf = ayar.MsfElle ?? Bi2014Msf(qc1Ncs, mw);
                satir.KSigma = ayar.KSigmaUygula ? Bi2014KSigma(qc1Ncs, sv0Ef, pa) : 1.0;
                satir.Crr = satir.Crr75 is { } crr75b ? crr75b * satir.Msf * satir.KSigma : (double?)null;
                sumMsf += satir.Msf;
                msfSayi++;
            }

            // Each listed condition caps the factor; the note reports the first true reason in the
            // order written, with the water check first.
            if (suUstu || icYok || (ayar.IcIleEle && icUstu) || !satir.Crr.HasValue || satir.Csr <= 0)
            {
                satir.Fs = safety;
                satir.Not = suUstu ? "Yeraltı su seviyesi üstünde; sıvılaşmayan varsayıldı."
                    : icYok ? "CPT değeri güvenilmez (softsoil, artefakt); anlamlı hesap yok."
                    : icUstu ? "Ic eşiği üzeri ince taneli tabakada sıvılaşmayan varsayıldı."
                    : !satir.Crr.HasValue ? "NCEER 1997 CRR geçerli aralıkta tanımsız; granüler tabakada sıvılaşmayan varsayıldı."
                    : "CSR ≤ 0; sıvılaşmayan varsayıldı.";
            }
            else
            {
                // When IcIleEle is off, rows above the Ic threshold still get a real CRR/CSR ratio
                // but carry an advisory note.
                satir.Fs = Math.Min(safety, satir.Crr.Value / satir.Csr);
                if (icUstu)
                {
                    satir.Not = "Ic eşiği üzerinde; CRR advisory olarak hesaplandı.";
                }
            }
            satir.GerekliAltinda = satir.Fs < ayar.GerekliFs;
            // Settlement and LPI skip rows above water, rows without Ic and rows above the Ic
            // threshold, whether IcIleEle is set or not.
            bool oturmaAktif = !suUstu && !icYok && !icUstu;
            satir.OturmaBolgesi = oturmaAktif;
            if (oturmaAktif && satir.Qc1Ncs is { } q)
            {
                satir.EvYuzde = ZhangEv(satir.Fs, q);
                // A strain in percent times a thickness in metres times 10 gives millimetres (1 %
                // of 1 m = 10 mm).
                satir.OturmaMm = satir.EvYuzde * dz * 10.0;
            }

            // LPI ağırlıkları (Iwasaki 1978).
            if (y.Z <= ayar.LpiDerinlik && oturmaAktif && satir.Fs < 1.0)
            {
                // Example: FS 0.6 at z 4 with dz 0.5 adds 0.4 × (10 − 2) × 0.5 = 1.6.
                satir.LpiArtisi = (1.0 - satir.Fs) * (10.0 - 0.5 * y.Z) * dz;
            }

            // Özetler
            if (satir.Fs < enDusuk) { enDusuk = satir.Fs; enDusukDerinlik = y.Z; }
            if (satir.Fs < 1.0) sivilasanKalinlik += dz;
            if (satir.Fs < ayar.GerekliFs) gerekliAltinda += dz;
            toplamOturma += satir.OturmaMm;
            toplamLpi += satir.LpiArtisi;

            sonuc.Satirlar.Add(satir);
        }

        // BI2014 özet m_sf = hesaplanan satırların ortalaması.
        if (bi2014 && msfSayi > 0) sonuc.Msf = sumMsf / msfSayi;
        // If no row reached the summaries, the minimum falls back to the cap and its depth stays
        // 0.
        sonuc.FsMin = enDusuk == double.MaxValue ? safety : enDusuk;
        sonuc.FsMinDerinlik = enDusukDerinlik;
        sonuc.SivilasanKalinlik = sivilasanKalinlik;
        sonuc.GerekliAltiKalinlik = gerekliAltinda;
        sonuc.ToplamOturmaMm = toplamOturma;
        sonuc.Lpi = toplamLpi;
        sonuc.LpiRiski = LpiRiski(toplamLpi);
        if (anlamsizIcSatirlari > 0)
        {
            sonuc.Uyarilar.Add(
                $"{anlamsizIcSatirlari} satır kum-kil geçiş aralığında (Ic 2.4-2.6);" +
                $" CPT değeri softsoil/artefakt sayılıp Ic ≤ {icEsik}" +
                " eşiğiyle anlamlı hesap yapılmadı (Idriss-Boulanger 2008 yaklaşımı).");
        }
        if (bi2014)
        {
            sonuc.Uyarilar.Add("m_sf anlamlı CPT katmanları üzerinden ortalama hesaplandı (BI2014 Eq. 7.1).");
        }

        return sonuc;
    }

    /// <summary>LPI risk sınıflandırması (Iwasaki 1978).</summary>
    public static string LpiRiski(double lpi)
    {
        // Both boundaries are inclusive: exactly 5 reads as low and exactly 15 as high; a negative
        // total falls in the first class.
        if (lpi <= 0) return "Sıvılaşma riski yok (LPI≈0)";
        if (lpi <= 5) return "Düşük sıvılaşma riski (LPI ≤ 5)";
        if (lpi <= 15) return "Yüksek sıvılaşma riski (5 < LPI ≤ 15)";
        return "Çok yüksek sıvılaşma riski (LPI > 15)";
    }

    /// <summary>NCEER 1997 r_d azaltma faktörü (Liao &amp; Whitman form).</summary>
    public static double NceerRd(double z)
    {
        // The pieces meet at their breaks: 9.15 m gives about 0.930 from either side and 23 m
        // gives 0.56. Beyond 30 m the value is a flat 0.5, just under the 0.504 reached at 30 m.
        if (z <= 9.15) return 1.0 - 0.00765 * z;
        if (z <= 23.0) return 1.174 - 0.0267 * z;
        if (z <= 30.0) return 0.744 - 0.008 * z;
        return 0.5;
    }

    /// <summary>Zhang ve diğ. 2002 normalleştirilmiş oturma modeli: tekil düşey deformasyon (%).</summary>
    public static double ZhangEv(double fs, double qc1Ncs)
    {
        // q_c1N-cs is rounded and held to 33–200 before the curve coefficients are built.
        double q = Math.Min(200.0, Math.Max(33.0, Math.Round(qc1Ncs, MidpointRounding.AwayFromZero)));
        double b = 102.0 * Math.Pow(q, -0.82);
        // c[k] is the strain at FS 0.4 + 0.1k, so c[1]…c[9] cover FS 0.5…1.3; index 0 is not used.
        var c = new double[10];
        c[1] = b;
        c[2] = q <= 147 ? b : 2411.0 * Math.Pow(q, -1.45);
        c[3] = q <= 110 ? b : 1701.0 * Math.Pow(q, -1.42);
        c[4] = q <= 80 ? b : 1690.0 * Math.Pow(q, -1.46);
        c[5] = q <= 60 ? b : 1430.0 * Math.Pow(q, -1.48);
        c[6] = 64.0 * Math.Pow(q, -0.93);
        c[7] = 11.0 * Math.Pow(q, -0.65);
        c[8] = 9.7 * Math.Pow(q, -0.69);
        c[9] = 7.6 * Math.Pow(q, -0.71);

        double fsR = Math.Round(fs, 2, MidpointRounding.AwayFromZero);
        // Rounding to 9 places stops a product such as 2.0000000001 from rounding up to the next
        // bucket. FS up to 0.5 maps to bucket 0 and FS above 1.3 to bucket 9.
        int k = fsR <= 0.5 ? 0 : (fsR > 1.3 ? 9 : (int)Math.Ceiling(Math.Round((fsR - 0.5) * 10.0, 9)));
        if (k < 0) k = 0; if (k > 9) k = 9;
        if (k == 0) return c[1];
        if (fsR > 2.0) return 0.0;
        // Above FS 1.3 the strain falls linearly to zero at FS 2.0. Example: q 100 gives c[9] ≈
        // 0.289, so FS 1.65 gives 0.289 × 0.35 / 0.7 ≈ 0.144 %.
        if (k == 9) return c[9] * (2.0 - fsR) / 0.7;
        // Interpolates between c[k] and c[k + 1]. Example: FS 0.55 gives k 1, halfway from c[1] to
        // c[2].
        return c[k] + (c[k + 1] - c[k]) * (fsR - (0.4 + 0.1 * k)) / 0.1;
    }

    // ---------- Boulanger & Idriss (2014) ----------

    /// <summary>BI2014 Eq. (2.5–2.6) ile uyumlu gerilme azaltma faktörü r_d.</summary>
    public static double Bi2014Rd(double z, double mw)
    {
        // Near the surface the sine terms give r_d ≈ 1 (z 0, Mw 7.5 gives about 1.006); below 34 m
        // only Mw matters.
        if (z > 34.0)
        {
            return 0.12 * Math.Exp(0.22 * mw);
        }

        double aRd = -1.012 - 1.126 * Math.Sin(z / 11.73 + 5.133);
        double bRd = 0.106 + 0.118 * Math.Sin(z / 11.28 + 5.142);
        return Math.Exp(aRd + bRd * mw);
    }

    /// <summary>
    /// q_c1N-cs: q önce q_c1N'ye (C_N ile, 1.7 sınırlı) sonra ince taneli içeriğe göre q_c1Ncs'ye dönüşür.
    /// Eq. 5.8–5.9'un iç içe formülü yakınsayana dek iterasyonla çözülür.
    /// </summary>
    public static (double Qc1N, double Qc1Ncs) Bi2014Qc1Ncs(double qtKPa, double sv0EfKPa, double fcYuzde, double pa = 100.0)
    {
        // Non-positive stress or tip resistance returns zeros instead of entering the iteration.
        if (sv0EfKPa <= 0 || qtKPa <= 0)
        {
            return (0.0, 0.0);
        }

        double pr1 = qtKPa / pa;
        double pr2 = pr1;
        const int maxIterasyon = 100;
        for (int iterasyon = 0; iterasyon < maxIterasyon; iterasyon++)
        {
            // The exponent uses the current q_c1N-cs estimate held to 21–254; the first pass
            // starts from qt/Pa.
            double bounded = Math.Clamp(pr1, 21.0, 254.0);
            double cq = 1.338 - 0.249 * Math.Pow(bounded, 0.264);
            pr2 = Math.Min(1.7, Math.Pow(pa / sv0EfKPa, cq)) * qtKPa / pa;
            double nextPr1 = pr2 + Bi2014DeltaQc1N(pr2, fcYuzde);
            double diff = Math.Abs(nextPr1 - pr1);
            pr1 = nextPr1;
            // After 100 passes without the change dropping below 1e-7, the last estimates are
            // returned as they stand.
            if (diff < 1e-7)
            {
                break;
            }
        }

        // pr2 is the normalised value before fines correction and pr1 the corrected one, both from
        // the final pass.
        return (pr2, pr1);
    }

    /// <summary>BI2014 Eq. (5.9) ile uyumlu ince taneli içerik düzeltmesi (Δq_c1N).</summary>
    public static double Bi2014DeltaQc1N(double qc1N, double fcYuzde)
    {
        double xBase = fcYuzde + 2.0;
        // At 0 % fines the exponent is about −64.8, so the correction is about 0. Example: 23 %
        // fines gives e^0.848 ≈ 2.34, and q_c1N 70 gives (11.9 + 4.79) × 2.34 ≈ 39.
        return (11.9 + qc1N / 14.6) * Math.Exp(1.63 - 9.7 / xBase - Math.Pow(15.7 / xBase, 2.0));
    }

    /// <summary>
    /// BI2014 Eq. (7.6): 7.5 büyüklüklü deprem için temiz-kum CRR_75 değeri.
    /// q_c1N-cs değeri 254 ile sınırlanır.
    /// </summary>
    public static double Bi2014Crr75(double qc1Ncs)
    {
        // Example: q 100 gives 0.885 + 0.01 − 0.364 + 0.284 − 2.8 ≈ −1.99 in the exponent, so
        // CRR_75 ≈ 0.137.
        double q = Math.Min(254.0, qc1Ncs);
        return Math.Exp(
            q / 113.0
            + Math.Pow(q / 1000.0, 2.0)
            - Math.Pow(q / 140.0, 3.0)
            + Math.Pow(q / 137.0, 4.0)
            - 2.8);
    }

    /// <summary>BI2014 Eq. (7.9/7.10): büyüklük ölçeklendirme faktörü (q_c1N-cs ve depremin Mw'sine bağlı).</summary>
    public static double Bi2014Msf(double qc1Ncs, double mw)
    {
        double msfMax = Math.Min(2.2, 1.09 + Math.Pow(qc1Ncs / 180.0, 3.0));
        // At Mw 7.5 the bracket is 8.64 × e^−1.875 − 1.325 ≈ 0, so MSF ≈ 1 whatever msfMax is;
        // msfMax itself is capped at 2.2.
        return 1.0 + (msfMax - 1.0) * (8.64 * Math.Exp(-mw / 4.0) - 1.325);
    }

    /// <summary>BI2014 Eq. (5.17–5.18): efektif gerilme düzeltme faktörü K_sigma.</summary>
    public static double Bi2014KSigma(double qc1Ncs, double sv0EfKPa, double pa = 100.0)
    {
        if (sv0EfKPa <= 0)
        {
            return 1.0;
        }

        double xClean = 37.3 - 8.27 * Math.Pow(Math.Max(qc1Ncs, 0.0), 0.264);
        // xClean reaches zero only for very large q_c1N-cs (about 300); that case, like small
        // positive xClean, caps the coefficient at 0.3.
        double cuv = xClean <= 0 ? 0.3 : Math.Min(0.3, 1.0 / xClean);
        // Below Pa the log is negative, so K_sigma exceeds 1 but is capped at 1.1. Example: q 100
        // gives a coefficient ≈ 0.106, so σ'v0 200 gives 1 − 0.106 × 0.693 ≈ 0.93.
        return Math.Min(1.1, 1.0 - cuv * Math.Log(sv0EfKPa / pa));
    }
}
