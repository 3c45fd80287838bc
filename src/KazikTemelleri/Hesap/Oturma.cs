/*
 * Estimates pile settlement under a working load as elastic shortening plus a toe movement that
 * scales with mobilization, and also records a separate Poulos-Davis elastic settlement. It uses a
 * vertical-capacity result passed in by the caller or computed on demand.
 */
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık oturma tahkiki sonucu: elastik kısalma + mobilizasyonla orantılı uç oturması;
/// ayrıca <see cref="PoulosDavis"/> elastik oturması.
/// </summary>
public sealed class OturmaSonucu
{
    public bool Hesaplandi { get; set; }
    public double KisalmaM { get; set; }
    public double UcM { get; set; }
    public double ToplamM { get { return KisalmaM + UcM; } }
    public double MobilizasyonOrani { get; set; }
    public double Ksi { get; set; } = 0.5;

    /// <summary>Poulos-Davis elastik oturması (mm); NaN = hesaplanamadı.</summary>
    public double ElastikOturmaMm { get; set; } = double.NaN;
    public List<string> Notlar { get; } = new();
}

public static class Oturma
{
    public static OturmaSonucu Hesapla(KazikProjesi p, double calismaYukuKn, DuseyKapasiteSonucu? kapasite = null)
    {
        var s = new OturmaSonucu();
        var k = p.Kazik;
        if (calismaYukuKn <= 1e-9)
        {
            s.Notlar.Add("Çalışma yükü sıfır: oturma sıfır kabul edilir.");
            return s;
        }
        // A capacity result supplied by the caller is reused; otherwise one is computed from the
        // project.
        var dvk = kapasite ?? DuseyKapasite.Hesapla(p);
        if (!dvk.Hesaplandi)
        {
            s.Notlar.AddRange(dvk.Notlar);
            return s;
        }

        if (calismaYukuKn > dvk.QtvKn + 1e-9)
            s.Notlar.Add($"Çalışma yükü {calismaYukuKn:0} kN > TVK {dvk.QtvKn:0} kN: kısalma değeri sınır-mobilizasyon yük aralığına kelepçelenmiştir{(dvk.QnKn > 1e-9 ? $" (üst sınır: Qn={dvk.QnKn:0} kN [{dvk.QnKaynak}])" : "")} — model kendi sınırını aşan yükte pekiştirme/dökme hareketini temsil edemediğinden tekillik üretme, sonuç kendi limitinde kalır.");
        double qs = dvk.QsKn;
        // qE is the load above shaft capacity and qTip is the remainder. For example, P = 1000 kN
        // and Qs = 800 kN give qE = 200 and qTip = 800.
        double qE = Math.Max(0.0, calismaYukuKn - qs);
        double qE_sinir = Math.Min(qE, calismaYukuKn);                  // mutlak üst sınır
        double qTip = calismaYukuKn - qE_sinir;

        // In the same example, Ksi = 0.5 + 0.5·0.2 = 0.6.
        s.Ksi = calismaYukuKn > 1e-9 ? 0.5 + 0.5 * (qE_sinir / calismaYukuKn) : 0.5;
        // qE acts over the full length and qTip over half of it. With 600 kN, L = 20 m and EA =
        // 1e6 kN, the shortening is 0.012 m.
        s.KisalmaM = (qE_sinir + 0.5 * qTip) * k.BoyM / k.EaKn;

        s.MobilizasyonOrani = dvk.QuKn > 1e-9 ? Math.Clamp(qE / dvk.QuKn, 0.0, 1.0) : 0.0;
        // Toe movement is the mobilization ratio times 5% of the diameter. For example, qE/Qu =
        // 0.1 with a diameter of 0.8 m gives 4 mm.
        s.UcM = s.MobilizasyonOrani * 0.05 * k.CapM;

        s.Notlar.Add($"Kısalma: qE={qE_sinir:0.0} kN, qtip={qTip:0.0} kN, L={k.BoyM:0.0} m, A={k.AlanM2:0.000} m², E={k.EKpa / 1e6:0.0} GPa, Ksi(payı)={s.Ksi:0.00}.");

        (double oes_mm, string oesNot) = PoulosDavis.Hesapla(p, calismaYukuKn);
        s.ElastikOturmaMm = oes_mm;
        s.Notlar.Add(oesNot);

        if (qE <= 1e-9)
            s.Notlar.Add("Sürtünmeye hiç yük düşmüyor (kazık tamamen uç taşıma modunda): sonuç yalnız yarı-kısalmadır.");
        s.Notlar.Add($"Toplam (kısalma + uç) ≈ {s.KisalmaM * 1000:0.0} + {s.UcM * 1000:0.0} = {s.ToplamM * 1000:0.0} mm.");
        s.Hesaplandi = true;
        return s;
    }
}
