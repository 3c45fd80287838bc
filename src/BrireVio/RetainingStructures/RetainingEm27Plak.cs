using System;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Payandalı duvar paneli: iki payanda ve taban boyunca ankastre, üstte serbest dikdörtgen plak;
/// basınç üstte pUst'ten tabanda pAlt'a doğrusal. Yük yatay (payandalar arası sürekli şerit) ve
/// düşey (tabana konsol şerit) taşıyıcılar arasında, aynı noktadaki sehimleri eşitleyen oranla
/// bölünür: yatay pay α = y⁴ / (y⁴ + s⁴/48), y taban üstü yükseklik. Yatay şeritte mesnet
/// momenti α·p·s²/12, açıklık momenti α·p·s²/24, kesme α·p·s/2; düşey pay (1 − α)·p konsol
/// olarak tabana aktarılır. Oran = taban üstü yüksekliğin panel yüksekliğine oranı (0 taban, 1 üst).
/// Birimler: basınç t/m², boy m, moment t·m/m, kesme t/m.
/// </summary>
public static class RetainingEm27Plak
{
    private const int Adim = 80;

    /// <summary>Plak yaklaşımının geçerli olduğu en/boy aralığı: 0,5 ≤ s/H ≤ 3.</summary>
    public static bool Kapsamda(double s, double zTaban)
    {
        if (s <= 1e-9 || zTaban <= 1e-9) return false;
        double r = s / zTaban;
        return r >= 0.5 - 1e-9 && r <= 3.0 + 1e-9;
    }

    private static double Basinc(double oran, double pUst, double pAlt)
        => pAlt + (pUst - pAlt) * Math.Clamp(oran, 0, 1);

    private static double YatayPay(double oran, double s, double zTaban)
    {
        double y = Math.Clamp(oran, 0, 1) * Math.Max(1e-9, zTaban);
        double y4 = Math.Pow(y, 4), s4 = Math.Pow(Math.Max(1e-9, s), 4);
        return y4 / (y4 + s4 / 48.0);
    }

    public static double YatayMesnet(double oran, double s, double zTaban, double pUst, double pAlt)
        => YatayPay(oran, s, zTaban) * Math.Max(0, Basinc(oran, pUst, pAlt)) * s * s / 12.0;

    public static double YatayAciklik(double oran, double s, double zTaban, double pUst, double pAlt)
        => YatayPay(oran, s, zTaban) * Math.Max(0, Basinc(oran, pUst, pAlt)) * s * s / 24.0;

    public static double YatayKesme(double oran, double s, double zTaban, double pUst, double pAlt)
        => YatayPay(oran, s, zTaban) * Math.Max(0, Basinc(oran, pUst, pAlt)) * s / 2.0;

    public static double EnBuyukYatayMesnet(double s, double zTaban, double pUst, double pAlt)
    {
        double m = 0;
        for (int i = 0; i <= Adim; i++) m = Math.Max(m, YatayMesnet(i / (double)Adim, s, zTaban, pUst, pAlt));
        return m;
    }

    public static double EnBuyukYatayKesme(double s, double zTaban, double pUst, double pAlt)
    {
        double v = 0;
        for (int i = 0; i <= Adim; i++) v = Math.Max(v, YatayKesme(i / (double)Adim, s, zTaban, pUst, pAlt));
        return v;
    }

    /// <summary>Düşey konsol şeridinin, oran yüksekliğindeki kesitte arka yüzü çeken momenti.</summary>
    public static double DuseyZarf(double oran, double s, double zTaban, double pUst, double pAlt)
    {
        double y0 = Math.Clamp(oran, 0, 1) * zTaban;
        double m = 0, dy = (zTaban - y0) / Adim;
        if (dy <= 1e-12) return 0;
        for (int i = 0; i < Adim; i++)
        {
            double y = y0 + (i + 0.5) * dy, o = y / zTaban;
            double q = (1 - YatayPay(o, s, zTaban)) * Math.Max(0, Basinc(o, pUst, pAlt));
            m += q * dy * (y - y0);
        }
        return m;
    }

    /// <summary>
    /// Ön yüzü çeken düşey açıklık momenti: ankastre tabandan yukarıda moment işaret değiştirir;
    /// zarf, taban momentinin dörtte biri tepe değerli yarım sinüs olarak alınır.
    /// </summary>
    public static double DuseyOnYuzZarf(double oran, double s, double zTaban, double pUst, double pAlt)
        => 0.25 * DuseyZarf(0, s, zTaban, pUst, pAlt) * Math.Sin(Math.PI * Math.Clamp(oran, 0, 1));

    /// <summary>Tabana düşey şeritlerle aktarılan kesme (t/m).</summary>
    public static double TabanKesmeZarfi(double s, double zTaban, double pUst, double pAlt)
    {
        double v = 0, dy = zTaban / Adim;
        for (int i = 0; i < Adim; i++)
        {
            double o = (i + 0.5) / Adim;
            v += (1 - YatayPay(o, s, zTaban)) * Math.Max(0, Basinc(o, pUst, pAlt)) * dy;
        }
        return v;
    }
}
