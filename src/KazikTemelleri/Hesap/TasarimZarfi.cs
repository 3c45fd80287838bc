/*
 * Builds a per-pile design envelope by combining each pile's inertial moment and shear profile
 * with a kinematic profile, using either the absolute-sum or the SRSS rule. `Kur` picks one
 * kinematic result per pile, either the single shared one or that pile's entry in a distribution.
 * It interpolates that result onto the pile's own elevation grid and passes both profiles to
 * `AtaletKinematikBirlesimi.Birlestir`. The combined arrays are written back onto the pile objects
 * in `coklu`. `TabloSatirlari` reads only the returned result and formats dashboard rows once
 * `Hesaplandi` is true.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using BSx = KazikTemelleri.Domain.BelgeStringleri;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Atalet ve kinematik kazık moment/kesme sonuçlarını her kazık için derinlik boyunca seçilen
/// birleşim kuralıyla (mutlak toplam veya SRSS) birleştirerek tasarım zarfını kurar. Kinematik
/// sonuç kazığın yanal kot ızgarasına doğrusal enterpolasyonla aktarılır; birleşik değerler ve
/// yöneten pay kazık çözümüne de geri yazılır.
/// </summary>
public static class TasarimZarfi
{
    /// <summary>Atalet ve kinematik payların eşit sayıldığı oransal bant.</summary>
    public const double DengeBandi = 0.20;

    /// <summary>
    /// Atalet ve kinematik sonuçları her derinlikte seçilen birleşim kuralıyla üst üste bindirir.
    /// </summary>
    public static TasarimZarfiSonucu Kur(CokluCozumSonucu coklu, CokluKinematikSonucu? kinematik,
                                         BirlesimKurali kural = BirlesimKurali.TbdyMutlakToplam,
                                         double tYapiS = 0, double tZeminS = 0,
                                         double kinematikBoyM = 0, double kinematikAciDerece = 0,
                                         KinematikDagitimSonucu? dagitim = null,
                                         CancellationToken belirtec = default)
    {
        var s = new TasarimZarfiSonucu { Kural = kural };

        // Cancellation is checked before any pile is touched, so an early cancel returns without
        // writing anything back to the piles.
        if (belirtec.IsCancellationRequested)
        {
            s.IptalEdildi = true;
            s.Notlar.Add(BSx.TFIptalNotu());
            return s;
        }

        // Only piles with a lateral solution and more than one moment value take part; the others
        // get neither a row nor a note.
        var aktifler = coklu.Kaziklar.Where(k => k.YanalVar && k.MKnM.Length > 1).ToList();
        if (aktifler.Count == 0)
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFHesapYok));
            return s;
        }

        // Dağıtım varsa her kazık kendi kinematik sonucunu alır; yoksa tek kinematik sonuç kullanılır.
        bool dagitimli = dagitim is { Hesaplandi: true, KazigaGore.Count: > 0 };
        // When a computed distribution exists but no single kinematic result was passed, the worst
        // row stands in for it so later notes have a source.
        if (dagitimli && kinematik == null)
        {
            kinematik = dagitim!.EnKotu;
        }
        // The envelope model is on if there is a distribution or the single result passes the grid
        // check; otherwise every pile falls back to inertial values only.
        bool zarfModeli = dagitimli || KinematikGecerli(kinematik);
        if (!zarfModeli)
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFSonuca0DahilEdildi));
        }
        else if (dagitimli)
        {
            // Only rows whose own result was computed are counted, so rows that failed do not
            // inflate the count shown in the note.
            s.KinematikSiraAdedi = dagitim!.Siralar.Count(r => r.Sonuc is { Hesaplandi: true });
            s.Notlar.Add(OrtakDil.K(BSx.TFDagitimDahilEdildi, dagitim.AciDerece, s.KinematikSiraAdedi, 2.5));
            s.Notlar.AddRange(dagitim.Notlar);
        }
        else
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFKinematikDahilEdildi, kinematik!.Kayitlar.Count, 2.5));
        }

        int disariCikan = 0; // kinematik ızgaranın üstünde/altında kalan (ekstrapolasyon) derinlik adedi
        foreach (var kazik in aktifler)
        {
            // A cancel inside the loop clears the piles already built so no partial envelope is
            // returned, but piles already processed keep the values written back to them.
            if (belirtec.IsCancellationRequested)
            {
                s.Hesaplandi = false;
                s.IptalEdildi = true;
                s.Kaziklar.Clear();
                s.Notlar.Add(BSx.TFIptalNotu());
                s.Notlar.Add(BSx.TFKismiSonuc);
                return s;
            }

            // Elevations are used only when they match the moment array length; otherwise the pile
            // is skipped with a note and gets no row.
            double[]? kotlar = kazik.YanalKotM.Length == kazik.MKnM.Length ? kazik.YanalKotM : null;
            if (kotlar == null || kotlar.Length < 2)
            {
                s.Notlar.Add(OrtakDil.K(BSx.TFPrizmatikDisi, kazik.No));
                continue;
            }

            double ead = kotlar[0];                      // kazık başı kotu
            // Magnitudes are enveloped, so the sign of the inertial moment is dropped before
            // combining.
            var akimlar = kazik.MKnM.Select(Math.Abs).ToList();
            // A shear array whose length does not match is replaced by zeros rather than rejecting
            // the pile.
            var vAkimlar = kazik.VKn.Length == kotlar.Length
                ? kazik.VKn.Select(Math.Abs).ToList()
                : Enumerable.Repeat(0.0, kotlar.Length).ToList();
            // Depth is measured down from the pile head, e.g. head 0.0 and elevation -3.0 give
            // depth 3.0.
            var derinlik = kotlar.Select(y => ead - y).ToList();
            var etk = dagitimli ? dagitim!.Kazik(kazik.No) : kinematik;
            bool etikSinir = dagitimli && etk == null;   // kazığa özgü sonuç yoksa en kötü sıra kullanılır
            if (etikSinir)
            {
                etk = dagitim!.EnKotu;
            }

            // Even under the envelope model, a pile whose chosen result fails the grid check gets
            // zero kinematic values.
            bool kazikZarfi = zarfModeli && KinematikGecerli(etk);
            var mKin = new List<double>(kotlar.Length);
            var vKin = new List<double>(kotlar.Length);
            for (int i = 0; i < kotlar.Length; i++)
            {
                if (!kazikZarfi)
                {
                    mKin.Add(0.0);
                    vKin.Add(0.0);
                    continue;
                }
                var yi = kotlar[i];
                // This counts nodes, not piles, that lie above the top or below the bottom of the
                // kinematic grid; the 1e-9 tolerance keeps nodes exactly on the ends from
                // counting; `LinInterp` clamps such nodes to the end values.
                if (yi > etk!.KotM[0] + 1e-9 || yi < etk!.KotM[etk!.KotM.Length - 1] - 1e-9)
                {
                    disariCikan++;
                }
                mKin.Add(LinInterp(etk!.KotM, etk!.OrtalamaMKnM, yi));
                // Kinematic shear is interpolated only when its array matches the kinematic grid;
                // otherwise it is zero.
                vKin.Add(etk!.OrtalamaVKn.Length == etk!.KotM.Length ? LinInterp(etk.KotM, etk.OrtalamaVKn, yi) : 0.0);
            }

            // Without a kinematic contribution the pile records the neutral defaults BetaG 1, row
            // 0 and one total row.
            var tas = new KazikTasarimZarfi
            {
                No = kazik.No,
                X = kazik.X,
                Y = kazik.Y,
                Kombinasyon = kazik.Kombinasyon,
                Durum = kazik.Durum,
                KotM = kotlar,
                BetaG = kazikZarfi ? etk!.BetaG : 1.0,
                KinematikSiraNo = kazikZarfi ? etk!.SiraNo : 0,
                KinematikToplamSira = kazikZarfi ? etk!.ToplamSira : 1,
            };
            if (etikSinir)
            {
                s.Notlar.Add(OrtakDil.K(BSx.TFDagitimEnKotu, kazik.No));
            }

            if (!kazikZarfi)
            {
                // Kinematik katkı yok: birleşik değerler atalet değerleridir.
                tas.MAtaletKnM = akimlar.ToArray();
                // `MaksKinematikKnM` and the kinematic shear maximum are not assigned on this
                // path, so they keep whatever the new object starts with.
                tas.MKinematikKnM = new double[kotlar.Length];
                tas.MBirlesikKnM = akimlar.ToArray();
                tas.MaksAtaletKnM = akimlar.Count > 0 ? akimlar.Max() : 0.0;
                tas.MaksBirlesikKnM = tas.MaksAtaletKnM;
                // `IndexOf` returns the first node holding the maximum, so on ties the depth comes
                // from the earliest node in grid order.
                int ib = akimlar.IndexOf(tas.MaksAtaletKnM);
                tas.MaksBirlesikDerinlikM = ib >= 0 ? derinlik[ib] : 0.0;
                tas.YonetenPay = BSx.TFYonSinif1Tek;
                tas.KinematikPayi = 0.0;
                tas.VAtaletKn = vAkimlar.ToArray();
                tas.VKinematikKn = new double[kotlar.Length];
                tas.VBirlesikKn = vAkimlar.ToArray();
                tas.MaksVAtaletKn = vAkimlar.Count > 0 ? vAkimlar.Max() : 0.0;
                tas.MaksVBirlesikKn = tas.MaksVAtaletKn;
            }
            else
            {
                // If the combination fails, the pile is skipped before the write-back below, so
                // its solution keeps its previous envelope fields and only the first failure note
                // is reported.
                var ak = AtaletKinematikBirlesimi.Birlestir(derinlik, akimlar, mKin, kural, tYapiS, tZeminS);
                if (!ak.Hesaplandi)
                {
                    s.Notlar.Add($"Kazık {kazik.No}: zarf birleşimi yapılamadı -- " + string.Join(" ", ak.Notlar.Take(1)));
                    continue;
                }

                tas.MAtaletKnM = ak.MAtaletKnM;
                tas.MKinematikKnM = ak.MKinematikKnM;
                tas.MBirlesikKnM = ak.MKnM;
                tas.MaksAtaletKnM = ak.MAtaletKnM.Length > 0 ? ak.MAtaletKnM.Max() : 0.0;
                tas.MaksKinematikKnM = ak.MKinematikKnM.Length > 0 ? ak.MKinematikKnM.Max() : 0.0;
                tas.MaksBirlesikKnM = ak.EnBuyukKnM;
                tas.MaksBirlesikDerinlikM = ak.EnBuyukDerinlikM;

                // The governing share is read at the grid node nearest the depth of the combined
                // maximum; -1 occurs only for an empty depth list.
                int idx = DereceYakin(derinlik, ak.EnBuyukDerinlikM);
                double aO = idx >= 0 ? ak.MAtaletKnM[idx] : 0.0, kO = idx >= 0 ? ak.MKinematikKnM[idx] : 0.0;
                double mutlakOran = aO + kO;
                // The kinematic share is taken from the plain sum even under SRSS, e.g. inertial
                // 100 and kinematic 50 give 50/150 ≈ 0.33.
                tas.KinematikPayi = mutlakOran > 1e-9 ? kO / mutlakOran : 0.0;
                // With the 0.20 band, 100 against 85 differ by 15 ≤ 20 and count as equal; 100
                // against 130 differ by 30 > 26, so kinematic governs.
                tas.YonetenPay = Math.Abs(aO - kO) <= DengeBandi * Math.Max(aO, kO) ? BSx.TFDeger.EsitGrup
                              : kO > aO ? BSx.TFDeger.KinematikGrup : BSx.TFDeger.AtaletGrup;

                // Shear is combined with the same rule and periods; if this fails the shear fields
                // stay unset but the pile is still kept.
                var ak2 = AtaletKinematikBirlesimi.Birlestir(derinlik, vAkimlar, vKin, kural, tYapiS, tZeminS);
                if (ak2.Hesaplandi)
                {
                    tas.VAtaletKn = ak2.MAtaletKnM;
                    tas.VKinematikKn = ak2.MKinematikKnM;
                    tas.VBirlesikKn = ak2.MKnM;
                    tas.MaksVAtaletKn = ak2.MAtaletKnM.Length > 0 ? ak2.MAtaletKnM.Max() : 0.0;
                    tas.MaksVKinematikKn = ak2.MKinematikKnM.Length > 0 ? ak2.MKinematikKnM.Max() : 0.0;
                    tas.MaksVBirlesikKn = ak2.EnBuyukKnM;
                }
            }

            // The length check runs only when a kinematic length is given; a difference over 0.05
            // flags the pile but does not exclude it.
            if (kinematikBoyM > 1e-9 && Math.Abs(kazik.BoyM - kinematikBoyM) > 0.05)
            {
                tas.BoyUyusmuyor = true;
            }

            // Zarf sonuçları kazık çözümüne de yazılır.
            kazik.MKinKnM = tas.MKinematikKnM;
            // The same array references are assigned, so the result row and the pile solution
            // share these arrays.
            kazik.MBirlesikKnM = tas.MBirlesikKnM;
            kazik.MaksMKinKnM = tas.MaksKinematikKnM;
            kazik.MaksMBirlesikKnM = tas.MaksBirlesikKnM;
            kazik.YonetenPay = tas.YonetenPay;
            // With a distribution, its angle overrides the `kinematikAciDerece` argument.
            kazik.KinematikAciDerece = dagitimli ? dagitim!.AciDerece : kinematikAciDerece;
            kazik.VKinKn = tas.VKinematikKn;
            kazik.VBirlesikKn = tas.VBirlesikKn;
            kazik.MaksVKinKn = tas.MaksVKinematikKn;
            kazik.MaksVBirlesikKn = tas.MaksVBirlesikKn;
            kazik.BetaG = tas.BetaG;
            kazik.KinematikSiraNo = tas.KinematikSiraNo;

            // Kinematik yerdeğiştirme ve serbest saha profilleri de kazık ızgarasına aktarılır.
            if (kazikZarfi && etk!.OrtalamaYM.Length == etk.KotM.Length)
            {
                // The displacement and free-field profiles are written only when their arrays
                // match the kinematic grid; otherwise the pile's previous values stay.
                kazik.YKinM = kotlar.Select(yi => LinInterp(etk.KotM, etk.OrtalamaYM, yi)).ToArray();
            }
            if (kazikZarfi && etk!.OrtalamaUffM.Length == etk.KotM.Length)
            {
                kazik.UffM = kotlar.Select(yi => LinInterp(etk.KotM, etk.OrtalamaUffM, yi)).ToArray();
            }

            s.Kaziklar.Add(tas);
        }

        // This is reached when every active pile was skipped, and `Hesaplandi` stays false.
        if (s.Kaziklar.Count == 0)
        {
            s.Notlar.Add(BSx.TFGecerliKazikYok);
            return s;
        }

        // `OrderByDescending` is stable, so on equal maxima the earliest pile in list order
        // governs.
        var yoneten = s.Kaziklar.OrderByDescending(k => k.MaksBirlesikKnM).First();
        s.EnBuyukBirlesikKnM = yoneten.MaksBirlesikKnM;
        s.YonetenKazikNo = yoneten.No;
        s.EnBuyukAtaletKnM = s.Kaziklar.Max(k => k.MaksAtaletKnM);
        s.EnBuyukVBirlesikKn = s.Kaziklar.Max(k => k.MaksVBirlesikKn);
        s.KinematikYonetenAdedi = s.Kaziklar.Count(k => k.YonetenPay == BSx.TFDeger.KinematikGrup);
        // The inertial count matches by prefix while the kinematic count needs an exact match;
        // piles in the equal group fall into neither count.
        s.EylemsizlikYonetenAdedi = s.Kaziklar.Count(k => k.YonetenPay.StartsWith(BSx.TFDeger.AtaletGrup));

        s.Notlar.Add(BSx.TF16EPrati + (kural == BirlesimKurali.Srss ? BSx.TFSrss : BSx.TFMutlakToplam) + BSx.TFTekGenelYoklugu);
        s.Notlar.Add(OrtakDil.K(BSx.TFKaziklarIcinTekGenel, s.Kaziklar.Count, s.EnBuyukBirlesikKnM,
                                yoneten.No, yoneten.MaksBirlesikDerinlikM, yoneten.YonetenPay,
                                yoneten.KinematikPayi * 100.0, yoneten.Kombinasyon));
        // Kesme kuvveti (V) zarfı
        s.Notlar.Add(OrtakDil.K(BSx.TFVZarfi, s.EnBuyukVBirlesikKn, s.Kaziklar.OrderByDescending(k => k.MaksVBirlesikKn).First().No));

        if (dagitimli)
        {
            // Kinematik sıra başına özet
            foreach (var grup in s.Kaziklar.GroupBy(k => k.KinematikSiraNo).OrderBy(g => g.Key).ToList())
            {
                // BetaG is taken from the first pile in each row group, and the other values are
                // group maxima.
                s.Notlar.Add(OrtakDil.K(BSx.TFDurumOzeti,
                                        grup.Key, grup.Count(), grup.First().BetaG,
                                        grup.Max(k => k.MaksKinematikKnM), grup.Max(k => k.MaksBirlesikKnM), grup.Max(k => k.MaksVBirlesikKn)));
            }
        }

        // The summary is written even if every pile individually fell back to inertial values.
        if (zarfModeli)
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFZarfOzeti, s.EnBuyukAtaletKnM, s.EnBuyukBirlesikKnM,
                                    s.KinematikKatkiOrani * 100.0, s.KinematikYonetenAdedi, s.Kaziklar.Count));
        }

        // This is a node count summed over all piles.
        if (disariCikan > 0)
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFIzgaraDisi, disariCikan));
        }

        var boyUyusmayan = s.Kaziklar.Count(k => k.BoyUyusmuyor);
        if (boyUyusmayan > 0)
        {
            s.Notlar.Add(OrtakDil.K(BSx.TFBoyUyusmuyor, boyUyusmayan, kinematikBoyM));
        }

        // This is reached only after at least one pile produced a row.
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>
    /// Azalan sıralı kotlar üzerinde doğrusal enterpolasyon; ızgara dışında uç değerler kullanılır.
    /// </summary>
    private static double LinInterp(double[] kotlar, double[] degerler, double y)
    {
        if (kotlar.Length == 0)
        {
            return 0.0;
        }
        if (kotlar.Length == 1)
        {
            return degerler[0];
        }
        // Above the first elevation or below the last, the end value is returned unchanged, with
        // no extrapolation.
        if (y >= kotlar[0])
        {
            return degerler[0];
        }
        if (y <= kotlar[^1])
        {
            return degerler[^1];
        }
        // The scan assumes descending elevations; for example, elevations [0, -2, -4] with values
        // [10, 20, 40] and y = -3 hit i = 1, t = 0.5, giving 30.
        for (int i = 0; i < kotlar.Length - 1; i++)
        {
            if (y <= kotlar[i] && y >= kotlar[i + 1])
            {
                double aralik = kotlar[i] - kotlar[i + 1];
                // A zero-length interval, from duplicate elevations, returns the upper node's
                // value instead of dividing by zero.
                double t = aralik > 1e-12 ? (kotlar[i] - y) / aralik : 0.0;
                return degerler[i] + t * (degerler[i + 1] - degerler[i]);
            }
        }
        // This is reached only if no interval brackets y, for instance when the elevations are not
        // sorted descending.
        return degerler[^1];
    }

    /// <summary>Izgarada y değerine en yakın düğüm indeksi.</summary>
    private static int DereceYakin(IReadOnlyList<double> kotlar, double y)
    {
        int indeks = -1;
        double enKucukFark = double.MaxValue;
        for (int i = 0; i < kotlar.Count; i++)
        {
            double fark = Math.Abs(kotlar[i] - y);
            // Strict less-than keeps the earlier index when two nodes are equally close.
            if (fark < enKucukFark)
            {
                enKucukFark = fark;
                indeks = i;
            }
        }

        return indeks;
    }

    /// <summary>Pano için kazık başına zarf satırları; enFazla &gt; 0 ise yalnız en büyükler gösterilir.</summary>
    public static List<string> TabloSatirlari(TasarimZarfiSonucu s, int enFazla = 0)
    {
        var satirlar = new List<string>();
        // An unfinished or cancelled result gives an empty list, with not even the header row.
        if (!s.Hesaplandi)
        {
            return satirlar;
        }

        satirlar.Add(BSx.TFPanoAciklama);

        var sirali = s.Kaziklar.OrderByDescending(k => k.MaksBirlesikKnM).ToList();
        // Rows are ranked by combined moment; for example, 12 piles with `enFazla` 5 show the top
        // five.
        var gosterilen = enFazla > 0 ? sirali.Take(enFazla).ToList() : sirali; // en büyükler
        foreach (var k in gosterilen)
        {
            satirlar.Add($"{k.No,5}{BSx.TFPB1}{k.KinematikSiraNo,4}{BSx.TFPB1}{k.BetaG,4:F2}{BSx.TFPB1}{k.MaksAtaletKnM,13:F1}{BSx.TFPB1}{k.MaksKinematikKnM,11:F1}{BSx.TFPB1}{k.MaksBirlesikKnM,10:F1}{BSx.TFPB1}{k.MaksVBirlesikKn,10:F1}{BSx.TFPB1}{k.MaksBirlesikDerinlikM,8:F1}{BSx.TFPB1}{k.YonetenPay,-12}{BSx.TFPB1}{k.Kombinasyon}" +
                         (k.BoyUyusmuyor ? BSx.TFPB2 : BSx.TFVrgAyr));
        }

        // In that example, this row reports the 7 piles left out.
        if (enFazla > 0 && sirali.Count > enFazla)
        {
            satirlar.Add($"{BSx.TFPanoEksikBas}{sirali.Count - enFazla}{BSx.TFPanoEksikSatir}" + BSx.TFPanoEksikSon);
        }

        return satirlar;
    }

    /// <summary>
    /// Kinematik sonucun hesaplanmış olup birden çok kotlu, moment dizisi kotlarla uyumlu bir ızgarası olup olmadığı.
    /// </summary>
    internal static bool KinematikGecerli(CokluKinematikSonucu? b)
    {
        // Both conditions are needed, because `LinInterp` indexes the moment array with the grid
        // indices.
        return b is { Hesaplandi: true, KotM.Length: > 1 } && b.OrtalamaMKnM.Length == b.KotM.Length;
    }
}
