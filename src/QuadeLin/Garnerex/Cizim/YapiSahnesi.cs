using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Çizim için hazırlanmış sahne: oturma istasyonlarından zemin yüzeyi, abartılmış oturmuş
/// yüzey, en büyük oturma ve komşu yapıların çizim bilgileri. Oturma hesabı başarılı
/// değilse yüzey eğrileri boş kalır.
/// </summary>
public sealed class YapiSahnesi
{
    /// <summary>Oturmuş yüzeyin düşey abartma çarpanı.</summary>
    public double Abartma { get; set; } = 1.0;

    /// <summary>Orijinal ve abartılmış yüzey parçaları. İstasyonlar arasında aralığın
    /// 1,5 katından büyük boşluk varsa yeni bir parça başlar.</summary>
    public List<List<Nk>> Yuzey { get; } = new();
    public List<List<Nk>> OturmusYuzey { get; } = new();
    public double EnBuyukOturmaMm { get; set; } = double.NaN;
    /// <summary>En büyük oturmanın görüldüğü istasyonun yüzeydeki noktası.</summary>
    public Nk? EnBuyukNokta { get; set; }
    public List<YapiCizimi> Yapilar { get; } = new();
    public bool OturmaVar => OturmusYuzey.Count > 0;

    /// <summary>Sahnenin kabullerini bildiren, dile göre seçilmiş metin.</summary>
    public static string KabulNotu =>
        OrtakDil.C(uj.wa.sJ());

    /// <summary>Sahneyi kurar: oturma (başarılıysa) yüzey eğrilerine, yapılar ise oturmadan
    /// bağımsız olarak eklenir. Yapı taban kotu verilmemişse en yakın istasyondan, yoksa
    /// kesitin arazi tanımından alınır.</summary>
    public static YapiSahnesi Kur(SizmaModeli m,
        IReadOnlyList<KomsuYapi> yapilar, OturmaSonucu? oturma,
        IReadOnlyList<HasarSonucu>? hasarlar, double abartma = 0)
    {
        var s = new YapiSahnesi();
        // Otomatik abartma için kesit yüksekliği.
        var disHat = m.EtkinDisHat;
        // With fewer than three outline points, a 10 m height is assumed.
        double mikgUz = disHat.Count >= 3
            ? disHat.Max(c => c.Y) - disHat.Min(c => c.Y) : 10.0;

        bool oturmaGecerli = oturma?.Basarili == true;   // yalnızca dolu eğri çizilir
        if (oturmaGecerli)
        {
            var istasyonlar = oturma!.Istasyonlar
                .Where(i => !double.IsNaN(i.SecilenMm))
                .OrderBy(i => i.X).ToList();
            // Stations with NaN settlement are dropped. If none remain, the maximum stays NaN,
            // EnBuyukNokta stays null and no segments are added, so OturmaVar is false even for a
            // successful result.
            s.EnBuyukOturmaMm = istasyonlar.Count == 0
                ? double.NaN : istasyonlar.Max(i => i.SecilenMm);
            var enb = istasyonlar.Count == 0
                ? null : istasyonlar.OrderByDescending(i => i.SecilenMm).First();
            if (enb != null) s.EnBuyukNokta = new Nk(enb.X, enb.UstKotM);

            // A NaN or non-positive abartma requests the automatic value.
            s.Abartma = double.IsNaN(abartma) || abartma <= 0
                ? OtomatikAbartma(s.EnBuyukOturmaMm, mikgUz) : abartma;

            // The 0.1 m floor keeps the gap threshold positive when the setting is zero or
            // negative.
            double aralik = Math.Max(0.1, m.Ayarlar.OturmaIstasyonAraligiM);
            List<Nk>? kesik = null;
            List<Nk>? kesikO = null;
            for (int i = 0; i < istasyonlar.Count; i++)
            {
                var st = istasyonlar[i];
                // The first station always opens a segment, so the i - 1 lookup only runs from the
                // second station on. A gap wider than 1.5 spacings also starts a new segment, so
                // no line is drawn across missing stations.
                if (kesik == null || st.X - istasyonlar[i - 1].X > 1.5 * aralik + 1e-9)
                {
                    kesik = new List<Nk>();
                    kesikO = new List<Nk>();
                    s.Yuzey.Add(kesik);
                    s.OturmusYuzey.Add(kesikO);
                }
                kesik.Add(new Nk(st.X, st.UstKotM));
                // Millimetres become metres and are then scaled by the exaggeration. For example,
                // 20 mm at Abartma 50 is drawn 1 m below the ground line.
                kesikO!.Add(new Nk(st.X, st.UstKotM - st.SecilenMm / 1000.0 * s.Abartma));
            }
        }
        else
        {
            s.Abartma = double.IsNaN(abartma) || abartma <= 0 ? 1 : abartma;
        }

        for (int k = 0; k < yapilar.Count; k++)
        {
            var yp = yapilar[k];
            // The ends are ordered, so X1M is never greater than X2M whatever the input order.
            double a = Math.Min(yp.X1M, yp.X2M), b = Math.Max(yp.X1M, yp.X2M);
            var cz = new YapiCizimi
            {
                Ad = yp.Ad, X1M = a, X2M = b,
                YukseklikM = Math.Max(0.5, yp.YukseklikM),
            };
            // A NaN foundation level means none was given.
            cz.TabanKotuM = !double.IsNaN(yp.TemelKotuM)
                ? yp.TemelKotuM : AraziKotu(m, (a + b) / 2, oturma);
            // A zero-width building gets no profile. SortedSet merges duplicate nodes and keeps
            // them in ascending X.
            if (oturmaGecerli && b - a > 1e-6)
            {
                // Yapının altındaki oturma profili: uçlar, 16 eşit bölme ve
                // yapı aralığına düşen oturma istasyonları.
                var dugum = new SortedSet<double> { a, b };
                for (int q = 1; q < 16; q++) dugum.Add(a + (b - a) * q / 16.0);
                foreach (var st in oturma!.Istasyonlar)
                    if (st.X > a && st.X < b) dugum.Add(st.X);
                foreach (double u in dugum)
                {
                    double qs = oturma!.SMm(u);
                    // Samples where SMm returns NaN are skipped, so the profile can have gaps.
                    if (!double.IsNaN(qs)) cz.Oturma.Add((u, qs));
                }
            }
            // The building at the same index is used when its name matches. Otherwise the first
            // result with that name is taken, so duplicate names share one result.
            var r = hasarlar != null && k < hasarlar.Count && hasarlar[k].Ad == yp.Ad
                ? hasarlar[k]
                : hasarlar?.FirstOrDefault(h => h.Ad == yp.Ad);
            if (r is { Hesaplandi: true })
            {
                cz.Hesaplandi = true;
                cz.EnBuyukOturmaMm = r.EnBuyukOturmaMm;
                cz.AcisalDistorsiyon = r.AcisalDistorsiyon;
                cz.Kategori = r.Kategori;
                cz.KategoriAdi = r.KategoriAdi;
                cz.BjerrumHukmu = r.BjerrumHukmu;
                // A non-negative category takes precedence. Only a negative category falls back to
                // the β thresholds.
                cz.RenkSinifi = r.Kategori >= 0
                    ? KategoriRengi(r.Kategori)
                    : BetaRengi(r.AcisalDistorsiyon);
            }
            cz.Etiket = YapiEtiketi(cz);
            s.Yapilar.Add(cz);
        }
        return s;
    }

    /// <summary>Kategori → palet sınıfı (0 ve 1 aynı renk, 3'ten büyükler en üst sınıf).</summary>
    public static int KategoriRengi(int kategori) => kategori switch
    { 3 => 2, 2 => 1, > 3 => 3, _ => 0 };

    /// <summary>Açısal distorsiyon β → palet sınıfı: 1/500, 1/300 ve 1/150 eşikleriyle;
    /// β tanımsızsa -1.</summary>
    public static int BetaRengi(double beta)
    {
        if (double.IsNaN(beta)) return -1;
        // For example, β = 0.0025 lies between 1/500 and 1/300 and gives class 1.
        if (beta < 1d / 500) return 0;
        if (beta < 1d / 300) return 1;
        if (beta < 1d / 150) return 2;
        return 3;
    }

    /// <summary>Otomatik abartma: en büyük oturma kesit yüksekliğinin 1/4'üne getirilir,
    /// sonra 1, 2 veya 5 × 10ⁿ biçiminde aşağı yuvarlanır (1 ile 100000 arasında).</summary>
    public static double OtomatikAbartma(double enBuyukMm, double kesitYuksekligiM)
    {
        if (double.IsNaN(enBuyukMm) || enBuyukMm <= 1e-6 || kesitYuksekligiM <= 0)
            return 1;
        // This scales the largest settlement to a quarter of the section height. For example, a 20
        // m section with 25 mm of settlement gives 200, so taban is 100, birim is 2 and the result
        // is 200. A raw value of 370 would also round down to 200.
        double ham = 0.25 * kesitYuksekligiM / (enBuyukMm / 1000.0);
        if (ham <= 1) return 1;
        double taban = Math.Pow(10, Math.Floor(Math.Log10(ham)));
        double birim = ham / taban;
        double yuvarlak = (birim >= 5 ? 5 : birim >= 2 ? 2 : 1) * taban;
        return Math.Clamp(yuvarlak, 1, 100000);
    }

    // En yakın oturma istasyonunun kotu; istasyon yoksa kesit tanımından arazi kotu.
    private static double AraziKotu(SizmaModeli m, double x, OturmaSonucu? o)
    {
        var st = o?.Istasyonlar.OrderBy(i => Math.Abs(i.X - x)).FirstOrDefault();
        if (st != null) return st.UstKotM;
        var kesit = m.Tanim;
        if (kesit == null)
            return m.EtkinDisHat.Count > 0 ? m.EtkinDisHat.Max(c => c.Y) : 0;
        if (kesit.Tur == KesitTuru.Renvefen && kesit.AraziNoktalari.Count > 1)
        {
            var ep = kesit.AraziNoktalari.OrderBy(c => c.X).ToList();
            // Outside the ground points the end elevations are held. Coincident X values return
            // the left point's elevation instead of dividing by zero.
            if (x <= ep[0].X) return ep[0].Y;
            for (int g = 0; g + 1 < ep.Count; g++)
                if (x <= ep[g + 1].X)
                    return ep[g + 1].X - ep[g].X < 1e-12 ? ep[g].Y
                        : ep[g].Y + (ep[g + 1].Y - ep[g].Y) * (x - ep[g].X)
                        / (ep[g + 1].X - ep[g].X);
            return ep[^1].Y;
        }
        return kesit.AraziKotuM;
    }

    private static string YapiEtiketi(YapiCizimi c)
    {
        if (!c.Hesaplandi) return c.Ad;
        // The distortion is shown as its reciprocal, so β = 0.002 appears as 500.
        string oran = c.AcisalDistorsiyon > 1e-12
            ? uj.wa.bX() + (1 / c.AcisalDistorsiyon).ToString(uj.wa.bI(), OrtakDil.Kultur)
            : uj.wa.bI();
        string hukum = c.Kategori >= 0
            ? OrtakDil.K(uj.wa.sj(), c.Kategori, c.KategoriAdi)
            : c.BjerrumHukmu;
        return OrtakDil.K(uj.wa.sK(), c.Ad, c.EnBuyukOturmaMm, oran, hukum);
    }
}
