using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazik boyunca atalet ve kinematik egilme momenti zarflarini birlestirir. Iki zarfin en buyuk
/// degerleri ayni derinlikte olusmayabilir; bu nedenle birlesim her derinlikte ayri yapilir. Iki kural sunulur:
/// <para>
/// - <b>TBDY 2018 Ek 16C.5 MUTLAK TOPLAM</b> (varsayilan): |M_atalet| + |M_kinematik|/R.
/// - <b>SRSS</b>: iki zarf eszamansiz alinir ve karekok-kareler-toplami ile birlestirilir
///   (bkz. <see cref="SrssKaynagi"/>).
/// </para>
/// </summary>
public static class AtaletKinematikBirlesimi
{
    /// <summary>Ham kinematik momenti tasarim degerine indiren bolen.</summary>
    public const double R = 2.5;

    public const string SrssKaynagi =
        "SRSS kaynağı: Mylonakis, Nikolaou & Gazetas — kinematik ve eylemsizlik tepe değerleri aynı anda oluşmadığı için karekök-kareler-toplamı; Eurocode 8 Bölüm 5 şerhinde de bu birleşim kullanılır. TBDY 2018 Ek 16C.5 ise MUTLAK TOPLAM ister ve bu programın varsayılanıdır.";

    /// <summary>Yapi ve zemin periyotlarinin orani 1'e bu bant icinde yakinsa rezonans yakin sayilir.</summary>
    public const double RezonansBandi = 0.2;

    /// <summary>
    /// Eslesmis derinlik dizileri bekler; <paramref name="mKinematikHamKnM"/> 2.5'a bolunmemis ham degerdir.
    /// Noktada: mutlak toplam al |M_atalet| + |M_kinematik|/2.5, SRSS al karekok(kareler toplami).
    /// </summary>
    public static AtaletKinematikSonucu Birlestir(IReadOnlyList<double> derinlikM,
        IReadOnlyList<double> mAtaletKnM, IReadOnlyList<double> mKinematikHamKnM,
        BirlesimKurali kural = BirlesimKurali.TbdyMutlakToplam, double tYapiS = 0, double tZeminS = 0)
    {
        var s = new AtaletKinematikSonucu { Kural = kural };
        int n = derinlikM.Count;
        // A missing or mismatched list only adds a note, and Hesaplandi stays false, so callers
        // must check it before reading the arrays.
        if (n == 0 || mAtaletKnM.Count != n || mKinematikHamKnM.Count != n)
        {
            s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_93"));
            return s;
        }
        var mBir = new double[n];
        var mKin = new double[n];
        var mAtl = new double[n];

        // Secilmeyen kuralin birlesimi karsilastirma icin ayrica tutulur.
        var digerKnM = new double[n];

        for (int k = 0; k < n; k++)
        {
            mAtl[k] = Math.Abs(mAtaletKnM[k]);
            // Example: inertial 120 kN-m with raw kinematic 200 kN-m gives 80 kN-m. The absolute
            // sum is 200 kN-m and SRSS is √(120²+80²) ≈ 144.2 kN-m.
            mKin[k] = Math.Abs(mKinematikHamKnM[k]) / R;
            double topla = mAtl[k] + mKin[k];
            double karekok = Math.Sqrt(mAtl[k] * mAtl[k] + mKin[k] * mKin[k]);
            // Both rules are computed at every point so the rule that was not chosen can still be
            // reported without a second pass.
            mBir[k] = kural == BirlesimKurali.Srss ? karekok : topla;
            digerKnM[k] = kural == BirlesimKurali.Srss ? topla : karekok;
        }
        s.DerinlikM = derinlikM.ToArray();
        s.MAtaletKnM = mAtl;
        s.MKinematikKnM = mKin;
        s.MKnM = mBir;
        int iMax = 0;
        // Strict > keeps the first index on ties, so equal peaks report the earliest listed depth.
        for (int k = 1; k < n; k++) if (mBir[k] > mBir[iMax]) iMax = k;
        s.EnBuyukKnM = mBir[iMax];
        s.EnBuyukDerinlikM = derinlikM[iMax];
        // The other rule's maximum is taken over all depths and may sit at a different depth from
        // EnBuyukDerinlikM.
        s.DigerKuralEnBuyukKnM = digerKnM.Max();
        s.Hesaplandi = true;
        // Iki zarfin en buyukleri ayni derinlikte olusmayabilir; tavsiye bunu ortaya koyar.
        int iA = 0, iK = 0;
        // The two peaks are tracked separately. Their depths can differ, which is why the
        // point-wise combination can be smaller than the sum of the two peaks.
        for (int k = 1; k < n; k++) { if (mAtl[k] > mAtl[iA]) iA = k; if (mKin[k] > mKin[iK]) iK = k; }

        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_173",
            mKinematikHamKnM.Max(), R, mKin.Max(), mAtl.Max()));
        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_183",
            derinlikM[iA], derinlikM[iK], mAtl[iK], mKin[iK], mBir[iK], s.EnBuyukDerinlikM, s.EnBuyukKnM,
            derinlikM[iK]));
        // For non-negative terms the absolute sum is never below SRSS, so each branch orders its
        // ratio to give a non-negative percentage. Math.Max(1e-9, …) avoids division by zero when
        // every moment is zero.
        s.Notlar.Add(kural != BirlesimKurali.TbdyMutlakToplam
            ? $"Diger sec olan MUTLAK TOPLAM en buyuk ara degeri a={s.DigerKuralEnBuyukKnM:0.##} kN-m " + OrtakDil.K("AtaletKinematikBirlesimi_203") + 100 * (s.DigerKuralEnBuyukKnM / Math.Max(1e-9, s.EnBuyukKnM) - 1) + OrtakDil.K("AtaletKinematikBirlesimi_216")
            : $"Diger sec olan SRSS en buyuk ara degeri a={s.DigerKuralEnBuyukKnM:0.##} kN-m " + OrtakDil.K("AtaletKinematikBirlesimi_230") + 100 * (1 - s.DigerKuralEnBuyukKnM / Math.Max(1e-9, s.EnBuyukKnM)) + OrtakDil.K("AtaletKinematikBirlesimi_242"));
        // The resonance note needs both periods to be positive. The default zeros skip the check.
        if (tYapiS > 1e-9 && tZeminS > 1e-9)
        {
            double oran = tYapiS / tZeminS;
            // Example: 0.9 s / 1.0 s gives 0.9, and |0.9−1| = 0.1 ≤ 0.2, so it is near. 1.25 gives
            // 0.25, which is outside the band.
            bool yakin = Math.Abs(oran - 1) <= RezonansBandi;
            s.Notlar.Add($"Temel ortamı okunurlugu: s_yapı={tYapiS:0.00} sn, s_zemin={tZeminS:0.00} sn, K/m={oran:0.000}" +
                (yakin
                    ? OrtakDil.K("AtaletKinematikBirlesimi_270") + (kural == BirlesimKurali.Srss ? OrtakDil.K("AtaletKinematikBirlesimi_278") : OrtakDil.K("AtaletKinematikBirlesimi_287"))
                    : OrtakDil.K("AtaletKinematikBirlesimi_299")));
        }
        else s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_301"));
        return s;
    }

    /// <summary>
    /// Iki zarfi bir ara yuzey derinliginde (ornegin katman siniri) birlestirir. Atalet momenti o derinlikte
    /// komsu dugumler arasinda dogrusal enterpolasyonla okunur ve mutlak degerle kullanilir; kinematik ham
    /// deger R'ye bolunur. Tasarim degeri, ara yuzeydeki birlesim ile atalet zarfinin tepesinden buyuk olanidir.
    /// </summary>
    public static NoktaBirlesimSonucu AraYuzeydeBirlestir(
        IReadOnlyList<double> derinlikM, IReadOnlyList<double> mAtaletKnM, IReadOnlyList<double> vAtaletKn,
        double araYuzeyDerinlikM, double kinematikHamKnM,
        BirlesimKurali kural = BirlesimKurali.TbdyMutlakToplam)
    {
        var s = new NoktaBirlesimSonucu { Kural = kural, AraYuzeyDerinlikM = araYuzeyDerinlikM };
        int n = derinlikM.Count;
        // Interpolation needs at least two nodes. vAtaletKn is not required here, and its absence
        // only zeroes KesmeKn.
        if (n < 2 || mAtaletKnM.Count != n)
        {
            s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_322"));
            return s;
        }
        double min = derinlikM.Min(), max = derinlikM.Max();
        // The 1e-9 tolerance lets a depth that lands on an end node by rounding still pass.
        if (araYuzeyDerinlikM < min - 1e-9 || araYuzeyDerinlikM > max + 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_327", araYuzeyDerinlikM, min, max));
            return s;
        }
        // Only the magnitude is used, so the sign of the kinematic input never lowers the
        // combination.
        s.KinematikHamKnM = Math.Abs(kinematikHamKnM);
        s.KinematikTasarimKnM = s.KinematikHamKnM / R;

        // Atalet zarfi ara yuzey derinliginde dogrusal enterpolasyonla okunur.
        s.AtaletAraYuzeydeKnM = EnterpoleEt(mAtaletKnM, derinlikM, araYuzeyDerinlikM);
        double topla = s.AtaletAraYuzeydeKnM + s.KinematikTasarimKnM;
        double karekok = Math.Sqrt(s.AtaletAraYuzeydeKnM * s.AtaletAraYuzeydeKnM + s.KinematikTasarimKnM * s.KinematikTasarimKnM);
        s.BirlesikAraYuzeydeKnM = kural == BirlesimKurali.Srss ? karekok : topla;
        s.DigerKuralAraYuzeydeKnM = kural == BirlesimKurali.Srss ? topla : karekok;

        int iMax = 0;
        // The peak is compared by absolute value, matching how the interface value is read.
        for (int k = 1; k < n; k++) if (Math.Abs(mAtaletKnM[k]) > Math.Abs(mAtaletKnM[iMax])) iMax = k;
        s.AtaletTepeKnM = Math.Abs(mAtaletKnM[iMax]);
        s.AtaletTepeDerinlikM = derinlikM[iMax];
        // On a tie (≥) the interface is reported as governing.
        s.AraYuzeyYonetiyor = s.BirlesikAraYuzeydeKnM >= s.AtaletTepeKnM;
        // The design moment is never below the inertial peak, even when the interface combination
        // is smaller.
        s.TasarimKnM = Math.Max(s.BirlesikAraYuzeydeKnM, s.AtaletTepeKnM);
        s.TasarimDerinlikM = s.AraYuzeyYonetiyor ? araYuzeyDerinlikM : s.AtaletTepeDerinlikM;
        // Shear is the largest absolute inertial shear along the whole pile, not the value at the
        // interface. A list of the wrong length gives 0.
        s.KesmeKn = vAtaletKn != null && vAtaletKn.Count > 0 && vAtaletKn.Count == n ? vAtaletKn.Max(Math.Abs) : 0;
        s.Hesaplandi = true;

        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_351", araYuzeyDerinlikM));
        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_355",
            araYuzeyDerinlikM, s.AtaletAraYuzeydeKnM, s.KinematikHamKnM, R, s.KinematikTasarimKnM,
            kural == BirlesimKurali.Srss ? OrtakDil.K("AtaletKinematikBirlesimi_369") : OrtakDil.K("AtaletKinematikBirlesimi_372"), s.BirlesikAraYuzeydeKnM));
        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_377", s.AtaletTepeDerinlikM, s.AtaletTepeKnM));
        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_382",
            s.TasarimKnM, s.TasarimDerinlikM, s.AraYuzeyYonetiyor ? OrtakDil.K("AtaletKinematikBirlesimi_386") : OrtakDil.K("AtaletKinematikBirlesimi_389")));
        s.Notlar.Add(OrtakDil.K("AtaletKinematikBirlesimi_393", s.KesmeKn));
        s.Notlar.Add(kural == BirlesimKurali.TbdyMutlakToplam ? OrtakDil.K("AtaletKinematikBirlesimi_399", s.DigerKuralAraYuzeydeKnM) : OrtakDil.K("AtaletKinematikBirlesimi_403", s.DigerKuralAraYuzeydeKnM));
        return s;
    }

    /// <summary>
    /// Degerlerin mutlaklarini verilen derinlikte, onu iceren komsu iki dugum arasinda dogrusal enterpole eder;
    /// boyle bir aralik bulunmazsa son dugumun degerini dondurur.
    /// </summary>
    private static double EnterpoleEt(IReadOnlyList<double> deger, IReadOnlyList<double> derinlikM, double d)
    {
        int n = derinlikM.Count;
        for (int i = 0; i < n - 1; i++)
        {
            double d1 = derinlikM[i], d2 = derinlikM[i + 1];
            // Taking min/max of each pair accepts depth lists in either increasing or decreasing
            // order.
            double alt = Math.Min(d1, d2), ust = Math.Max(d1, d2);
            if (d < alt - 1e-12 || d > ust + 1e-12) continue;
            double yay = d2 - d1;
            // A zero-length span gives ratio 0, so the first node's value is used.
            double oran = Math.Abs(yay) > 1e-12 ? (d - d1) / yay : 0;
            // Absolute values are interpolated, not signed ones. For depths 2 and 4 m with 100 and
            // −60 kN-m, depth 3 m gives 80, not 20.
            return Math.Abs(deger[i]) + oran * (Math.Abs(deger[i + 1]) - Math.Abs(deger[i]));
        }
        // This is reached when d lies outside every segment, for example just past an end by more
        // than 1e-12 but within the caller's 1e-9.
        return Math.Abs(deger[n - 1]);
    }
}
