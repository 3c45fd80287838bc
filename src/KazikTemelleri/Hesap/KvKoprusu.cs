using System.Collections.Generic;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KK = KazikTemelleri.Diller.KazikKelimeler;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Radye–kazık etkileşimi için kazık düşey yay sabiti Kv (kN/m): çalışma yükü
/// altında eksenel yük–oturma çözümünden elde edilen kazık üst deplasmanına
/// göre sekant rijitlik.
/// </summary>
public static class KvKoprusu
{
    /// <summary>
    /// Kv = Q_çalışma / s_üst. s_üst, <see cref="EksenelYukOturma"/> ile çalışma
    /// yükünde çözülür. Yarı yükte ikinci bir çözüm yapılır; iki sekant rijitliğin
    /// oranı 1.3 aralığının dışındaysa not düşülür. Çözüm başarısızsa Kv = 0 ve
    /// düşey kapasiteye göre bilgilendirici not eklenir.
    /// </summary>
    /// <param name="calismaYukuKn">Kazık çalışma yükü (kN). Sıfır/negatif ise
    ///     Kv=0 + not.</param>
    public static (double Kv, List<string> Notlar) Kv(KazikProjesi p, double calismaYukuKn,
                                                         double kilKalici = 0.8,
                                                         double kayaZKritM = 0.0005)
    {
        var notlar = new List<string>();
        if (calismaYukuKn <= 1e-9)
        {
            // Zero or negative load gives Kv = 0. Callers must read 0 as "no spring".
            notlar.Add(KK.KvAA);
            return (0, notlar);
        }

        // sPat[0] is the pile-head settlement in metres. The final note multiplies it by 1000 to
        // report mm.
        var (sonuc, sPat, _, _) = EksenelYukOturma.Coz(p, calismaYukuKn,
                                                              kilKalici: kilKalici,
                                                              kayaZKritM: kayaZKritM);

        // Both a failed solve and zero head settlement give Kv = 0, because a finite secant
        // stiffness cannot be formed.
        if (!sonuc || sPat[0] <= 1e-12)
        {
            notlar.Add(KK.KvAB(calismaYukuKn));
            // Bilgi amaçlı: düşey kapasiteye göre çalışma yükü oranı.
            try
            {
                var kap = DuseyKapasite.Hesapla(p);
                if (kap.Hesaplandi && kap.QtvKn > 1e-9)
                {
                    notlar.Add(KK.KvAC(kap.QsKn, kap.QuKn, kap.QtvKn, calismaYukuKn / kap.QtvKn,
                        calismaYukuKn / kap.QtvKn > 1 ? KK.KvAD(calismaYukuKn / kap.QtvKn) + KK.KvAF : KK.KvAE));
                }
                else
                {
                    notlar.Add(KK.KvAG);
                }
            }
            catch { /* kapasite hesaplanamazsa not eklenmez; Kv=0 zaten */ }
            return (0, notlar);
        }

        double a_top = sPat[0];
        // Example: 1000 kN at 0.005 m gives 200000 kN/m.
        double kvYay = calismaYukuKn / a_top;

        // Yarı yükte sekant rijitlik ile karşılaştırma notu.
        var (sonucYarim, sPatYarim, _, _) = EksenelYukOturma.Coz(p, calismaYukuKn / 2.0,
                                                              kilKalici: kilKalici,
                                                              kayaZKritM: kayaZKritM);
        if (sonucYarim && sPatYarim[0] > 1e-12)
        {
            double kvKutle = calismaYukuKn / 2.0 / sPatYarim[0];
            double oran = kvKutle / kvYay;
            // The result is a note only, and the returned Kv is unchanged. Example: 500 kN at
            // 0.002 m gives 250000, ratio 1.25, so no note. 0.0015 m gives 1.67, so a note is
            // added.
            if (oran > 1.30 || oran < 1.0 / 1.30)
            {
                notlar.Add(KK.KvAH(kvYay, kvKutle, oran));
            }
        }

        notlar.Add(KK.KvAI(calismaYukuKn, a_top * 1000.0, kvYay));
        return (kvYay, notlar);
    }

    /// <summary>
    /// Radye kazığı kaydını Kv ve (temele bağlıysa) başlık dönme rijitliği
    /// KttKnMRad ile üretir; temele bağlı değilse KttKnMRad = 0 ve not.
    /// </summary>
    public static (RadyeKazigi Kazik, List<string> Notlar) Uret(
        KazikProjesi p, double calismaYukuKn, int i, int j,
        double kilKalici = 0.8, double kayaZKritM = 0.0005)
    {
        var (kv, notlar) = Kv(p, calismaYukuKn, kilKalici, kayaZKritM);
        var radyeKaz = new RadyeKazigi { I = i, J = j, KvKnM = kv };

        // Such a pile transfers no moment, so rotational stiffness is forced to 0.
        if (!KazikTipiAdlari.TemeleBaglanir(p.Kazik.Tip))
        {
            // Temele bağlanmayan kazık moment aktarmaz: KttKnM=0.
            radyeKaz.MomentAktarir = false;
            radyeKaz.KttKnMRad = 0;
            notlar.Add(KK.KvAJ);
        }
        else
        {
            var res = BasRijitligi.Hesapla(p);
            if (res.Hesaplandi)
            {
                radyeKaz.KttKnMRad = res.KttKnM;
                notlar.Add(KK.KvAK(res.KttKnM));
            }
            else
            {
                // When head stiffness cannot be computed, KttKnMRad is not set here, and the
                // record keeps its initial value.
                notlar.Add(KK.KvAL);
            }
        }
        return (radyeKaz, notlar);
    }
}
