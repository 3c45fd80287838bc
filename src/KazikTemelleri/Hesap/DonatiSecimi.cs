/*
 * Chooses a reinforcement layout for a pile by brute-force search and returns it with notes. Sec
 * rejects piles with zero diameter and plastic piles, then sets a minimum steel ratio and minimum
 * hoop diameter from the seismic class. For each bar diameter it raises the bar count until the
 * layout fits and meets the ratio, then tries hoop diameter and spacing pairs through
 * KazikBetonarme.Coz until the P-M and shear checks pass. If no candidate is found, a second pass
 * adds an inner ring whose geometry BilgiMlp checks. Each attempt reuses a single copy of the
 * pile, with only its Donati replaced.
 */
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>Donatı adayı seçim sonucu: bulunan adaylar, önerilen aday ve hesap notları.</summary>
public sealed class DonatiSecimSonucu
{
    /// <summary>
    /// Set to true only on the last line of Sec, once a proposal exists; every early return leaves
    /// it false.
    /// </summary>
    public bool Hesaplandi { get; set; }
    public DonatiAdayi? Oneri { get; set; }
    /// <summary>
    /// Holds at most one entry per bar diameter, because both passes stop a diameter after its
    /// first passing layout.
    /// </summary>
    public List<DonatiAdayi> Adaylar { get; } = new();
    public List<string> Notlar { get; } = new();
}

/// <summary>Kazık donatı ön-boyutlandırma ve aday seçim motoru.
/// <para>Algoritma:
/// <list type="number">
/// <item>Deprem sınıfına göre minimum donatı oranı ve en küçük fret çapı belirlenir.</item>
/// <item>Her çubuk çapı için adet 6'dan başlayarak artırılır; kesite sığan ve minimum oranı sağlayan ilk düzende
/// fret çapı ve aralığı, P-M ve kesme kontrollerini geçen ilk kombinasyon aranır.</item>
/// <item>Hiç aday bulunamazsa iç halkalı düzenler denenir.</item>
/// <item>Adaylar donatı alanına göre sıralanır, en hafif aday önerilir ve fret aralığı notu eklenir.</item>
/// </list></para></summary>
public static class DonatiSecimi
{
    // Denenecek boyuna çubuk çapları (mm), küçükten büyüğe.
    private static readonly double[] UstCaplar = { 16, 18, 20, 22, 25, 28, 32 };

    // Denenecek fret çapları (mm)
    private static readonly double[] FretCaplari = { 10, 12, 14, 16 };

    // Fret aralıkları (cm, büyükten küçüğe)
    private static readonly double[] FretAralıkları = { 20, 15, 12.5, 10, 7.5, 5 };

    /// <summary>Boru/imalat kısıtlarına göre donatı adayını seçer.</summary>
    public static DonatiSecimSonucu Sec(KazikTanimi kazik, double ndKn, double mdKnM, double vdKn,
        string dts = "1", double paspayiCm = 7.5, string celikSinifi = "B420C",
        int kullaniciIcHalkaAdedi = 0, double kullaniciIcHalkaCapiMm = 0d)
    {
        var sonuc = new DonatiSecimSonucu();
        // A near-zero diameter returns at once with a single note and no candidates.
        if (kazik.CapM <= 1e-9)
        {
            sonuc.Notlar.Add(Hesap38Metinleri.X1);
            return sonuc;
        }

        // Plastik kazık için donatı seçimi yapılmaz.
        if (kazik.Tip == KazikTipi.PlastikKazik)
        {
            sonuc.Notlar.Add(Hesap38Metinleri.X2);
            return sonuc;
        }

        // Deprem sınıfına göre minimum donatı oranı ve fret çapı.
        bool yuksekBand = dts == DepremSinifi.Sinif1 || dts == DepremSinifi.Sinif1a
            || dts == DepremSinifi.Sinif2 || dts == DepremSinifi.Sinif2a;
        // Classes 1, 1a, 2 and 2a give a 1.0% minimum ratio and a 10 mm hoop; every other class
        // gives 0.8% and 8 mm.
        double minOran = yuksekBand ? 0.010 : 0.008;
        double fretCap = yuksekBand ? 10d : 8d;

        sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X4, ndKn, Math.Abs(mdKnM), Math.Abs(vdKn), dts, minOran * 100d, fretCap));

        // Use a defensive value object to avoid mutating caller-provided KazikTanimi.
        var blnKazik = new KazikTanimi
        {
            Tip = kazik.Tip,
            CapM = kazik.CapM,
            UstKotM = kazik.UstKotM,
            AltKotM = kazik.AltKotM,
            BetonSinifi = kazik.BetonSinifi,
        };

        // These counters record why first-pass attempts failed and are reported only when no
        // candidate is found at all.
        int notEnDar = 0, notOranAz = 0, notPmUsak = 0, notKesmeAsimi = 0;
        // An inner-ring count of 3 or more skips the first pass and fixes the ring count used in
        // the second pass.
        bool kullaniciDetayliDeniyor = kullaniciIcHalkaAdedi >= 3;
        if (kullaniciDetayliDeniyor)
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X5, kullaniciIcHalkaAdedi, kullaniciIcHalkaCapiMm > 0d ? kullaniciIcHalkaCapiMm : 0d));

        foreach (double cubukCap in kullaniciDetayliDeniyor ? Array.Empty<double>() : UstCaplar)
        {
            for (int cubukAdedi = 6; cubukAdedi <= 60; cubukAdedi++)
            {
                var d0 = new KazikDonatisi
                {
                    Var = true,
                    CubukAdedi = cubukAdedi,
                    CubukCapiMm = cubukCap,
                    FretCapiMm = fretCap,
                    FretAraligiCm = 20.0,
                    PaspayiCm = paspayiCm,
                    CelikSinifi = celikSinifi
                };
                // Once a count fails the placement check with argument 4, larger counts cannot fit
                // either, so this diameter is abandoned.
                if (d0.YerlesimUyarisi(kazik.CapM, 4d) != null) { notEnDar++; break; } // daha fazla çubuk kesite sığmaz.
                double oran = d0.Oran(kazik.CapM);
                // A ratio below the minimum moves on to the next count, since more bars raise the
                // ratio.
                if (oran < minOran) { notOranAz++; continue; }
                DonatiAdayi? bulunan = null;
                bool pmYetersiz = false;

                // Fret çapları küçükten büyüğe, aralıklar büyükten küçüğe denenir; kontrolleri geçen ilk düzen alınır.
                var uygunFrets = FretCaplari.Where(x => x >= fretCap - 1e-9);
                foreach (double fretCapM in uygunFrets)
                {
                    foreach (double araliM in FretAralıkları)
                    {
                        d0.FretCapiMm = fretCapM;
                        d0.FretAraligiCm = araliM;
                        blnKazik.Donati = d0;
                        var sonP = KazikBetonarme.Coz(blnKazik, ndKn, mdKnM, vdKn, true);
                        // A failed structural computation ends the whole selection and returns
                        // only the first note from Coz.
                        if (!sonP.Hesaplandi)
                        {
                            sonuc.Notlar.AddRange(sonP.Notlar.Take(1));
                            return sonuc;
                        }
                        // A P-M failure drops every hoop option for this count and moves on to
                        // more bars.
                        if (!sonP.PmSagliyor) { notPmUsak++; pmYetersiz = true; break; }
                        // A shear ratio above 1 tries the next, tighter spacing.
                        if (sonP.KesmeOrani > 1.0) continue;

                        bulunan = new DonatiAdayi
                        {
                            CubukAdedi = cubukAdedi,
                            CubukCapiMm = cubukCap,
                            FretCapiMm = fretCapM,
                            FretAraligiCm = araliM,
                            AsCm2 = d0.AsCm2,
                            Oran = oran,
                            MrKnM = sonP.MrKnM,
                            PmOrani = sonP.PmOrani,
                            VrKn = sonP.VrKn,
                            KesmeOrani = sonP.KesmeOrani
                        };
                        break;
                    }

                    if (bulunan != null || pmYetersiz) break;
                }

                if (pmYetersiz) continue;

                // If no hoop diameter and spacing pair passed the shear check, the count is
                // tallied as a shear failure and a larger count is tried.
                if (bulunan == null)
                {
                    notKesmeAsimi++;
                    continue;
                }

                sonuc.Adaylar.Add(bulunan);
                // The first passing count is the lightest layout for this diameter, so the search
                // moves on to the next diameter.
                break;
            }
        }

        // İlk geçişte aday bulunamazsa iç halkalı düzenler tüm çubuk çapları için denenir.
        if (sonuc.Adaylar.Count == 0)
        {
            foreach (double cubukCap in UstCaplar)
            {
                int stdDonatiAd = 0;
                // Finds the largest outer bar count that still fits; stdDonatiAd stays 0 if even 6
                // bars fail.
                for (int stdDonatiAdTahmin = 6; stdDonatiAdTahmin <= 60; stdDonatiAdTahmin++)
                {
                    var d0 = new KazikDonatisi
                    {
                        Var = true,
                        CubukAdedi = stdDonatiAdTahmin,
                        CubukCapiMm = cubukCap,
                        FretCapiMm = fretCap,
                        PaspayiCm = paspayiCm,
                        CelikSinifi = celikSinifi
                    };
                    if (d0.YerlesimUyarisi(kazik.CapM, 4d) != null) break;
                    stdDonatiAd = d0.CubukAdedi;
                }
                if (stdDonatiAd < 6) continue;
                bool cubukCapCozuldu = false;
                // Inner-ring counts run from 6 up to the outer count, or are fixed at the user's
                // count.
                int mstAd = kullaniciDetayliDeniyor ? kullaniciIcHalkaAdedi : 6;
                int mstAdEn = kullaniciDetayliDeniyor ? kullaniciIcHalkaAdedi : stdDonatiAd;
                while (mstAd <= mstAdEn && !cubukCapCozuldu)
                {
                    var d0 = new KazikDonatisi
                    {
                        Var = true, CubukAdedi = stdDonatiAd, CubukCapiMm = cubukCap, FretCapiMm = fretCap,
                        FretAraligiCm = 20.0,
                        PaspayiCm = paspayiCm, CelikSinifi = celikSinifi,
                        IcHalkaAdedi = mstAd,
                        IcHalkaCapiMm = kullaniciDetayliDeniyor && kullaniciIcHalkaCapiMm > 0d ? kullaniciIcHalkaCapiMm : cubukCap,
                    };
                    // The ring check uses the chord 2r·sin(π/n), which shrinks as n grows, so a
                    // count that fails here makes larger counts fail too.
                    if (!BilgiMlp(d0, kazik.CapM)) break;
                    double o = d0.Oran(kazik.CapM);
                    if (o < minOran) { mstAd++; continue; }

                    bool cozumYok = false;
                    foreach (double fretCapM in FretCaplari.Where(x => x >= fretCap - 1e-9))
                    {
                        foreach (double araliM in FretAralıkları)
                        {
                            d0.FretCapiMm = fretCapM;
                            d0.FretAraligiCm = araliM;
                            blnKazik.Donati = d0;
                            var son = KazikBetonarme.Coz(blnKazik, ndKn, mdKnM, vdKn, true);
                            // Unlike the first pass, a failed computation or P-M check here only
                            // ends the hoop search for this ring count.
                            if (!son.Hesaplandi || !son.PmSagliyor) { cozumYok = true; break; }
                            if (son.KesmeOrani <= 1.0)
                            {
                                sonuc.Adaylar.Add(new DonatiAdayi
                                {
                                    CubukAdedi = stdDonatiAd, CubukCapiMm = cubukCap, FretCapiMm = fretCapM, FretAraligiCm = araliM,
                                    AsCm2 = d0.AsCm2, Oran = o, MrKnM = son.MrKnM, PmOrani = son.PmOrani,
                                    VrKn = son.VrKn, KesmeOrani = son.KesmeOrani,
                                    IcHalkaAdedi = mstAd, IcHalkaCapiMm = d0.IcHalkaCapiMm
                                });
                                cubukCapCozuldu = true;
                                break;
                            }
                        }
                        if (cubukCapCozuldu || cozumYok) break;
                    }
                    // The count increases after every hoop search, including failed ones; the loop
                    // ends once a candidate is added.
                    mstAd++;
                }
            }
            if (sonuc.Adaylar.Count > 0)
            {
                sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X3));
            }
        }

        if (sonuc.Adaylar.Count == 0)
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X11));
            // The counters come only from the first pass, so they stay zero when the user asked
            // for inner rings.
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X6, notEnDar, notOranAz, notPmUsak, notKesmeAsimi));
            return sonuc;
        }

        // Sorting ascending by steel area puts the lightest candidate first, and that candidate
        // becomes the proposal.
        sonuc.Adaylar.Sort((a, b) => a.AsCm2.CompareTo(b.AsCm2));
        sonuc.Oneri = sonuc.Adaylar[0];
        sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X7, sonuc.Oneri.Ad, sonuc.Oneri.AsCm2, sonuc.Oneri.Oran * 100.0, sonuc.Oneri.MrKnM, sonuc.Oneri.PmOrani, sonuc.Oneri.VrKn, sonuc.Oneri.KesmeOrani));

        sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X8, sonuc.Adaylar.Count));

        // A note is added when the proposal sits at the minimum ratio, within a 1e-6 tolerance.
        if (sonuc.Oneri.Oran <= minOran + 1e-6)
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X12));

        // Falls back to the class hoop diameter when the candidate's hoop diameter is zero.
        double fretKullanimDurumu = sonuc.Oneri.FretCapiMm > 1e-9 ? sonuc.Oneri.FretCapiMm : fretCap;
        double aralKullanimDurumu = sonuc.Oneri.FretAraligiCm;
        // The first zone spacing is capped at 10. For example, a spacing of 15 gives a first zone
        // of 10 over a length of 2×CapM, followed by 15; a spacing of 7.5 is not above the cap, so
        // a single-spacing note is added instead.
        double ilkSkl = Math.Min(10d, aralKullanimDurumu);
        if (aralKullanimDurumu > ilkSkl + 1e-9)
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X, 2.0 * kazik.CapM, fretKullanimDurumu, ilkSkl,
                fretKullanimDurumu, aralKullanimDurumu));
        }
        else
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(Hesap38Metinleri.X10, aralKullanimDurumu));
        }

        sonuc.Hesaplandi = true;
        return sonuc;
    }

    /// <summary>
    /// Returns whether an inner ring of IcHalkaAdedi bars fits inside the outer cage, working in
    /// centimetres despite the M suffixes.
    /// </summary>
    internal static bool BilgiMlp(KazikDonatisi d, double dM)
    {
        // İç halka yarıçapı: dış yarıçaptan paspayı, fret, dış çubuk ve halkalar arası boşluk düşülür.
        double cubukM = d.CubukCapiMm / 10.0;
        double icHalkaM = d.IcHalkaCapiEtkin / 10.0;
        // Worked example: with a 1.0 m pile, 7.5 cover, 10 mm hoop, 20 mm bars and a 20 mm ring,
        // the ring radius is 50−7.5−1−1−1−4−1 = 34.5 cm.
        double blnCircs = dM * 100.0 / 2.0 - d.PaspayiCm - d.FretCapiMm / 10.0 - cubukM / 2.0 - cubukM / 2.0
            - Math.Max(4.0, Math.Max(cubukM, icHalkaM)) - icHalkaM / 2.0;
        // A ring radius of 5 cm or less is rejected outright.
        if (blnCircs <= 5.0) return false;
        // Counts below 3 are treated as 3. Continuing the example with n=8: 2·34.5·sin(π/8) ≈
        // 26.4, and subtracting the 2 cm bar leaves 24.4, which is at least 4, so the ring fits.
        double theta = Math.PI / Math.Max(3, d.IcHalkaAdedi);
        double icCapArasiBosluk = 2.0 * blnCircs * Math.Sin(theta) - icHalkaM;
        return icCapArasiBosluk >= Math.Max(icHalkaM, 4.0); // iç halkadaki çubuklar arası boşluk ≥ max(çap, 4 cm)
    }
}
