using System;
using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>
/// Pafta boyutu: adı, genişliği ve yüksekliği; çerçeve kenar paylarıyla içte çizilir.
/// </summary>
public readonly record struct PaftaBoyu(string Ad, double GenislikMm, double YukseklikMm)
{
    public static PaftaBoyu A1Boyu => new(ma.ox.kH(), 841, 594);

    public static PaftaBoyu A0Boyu => new(ma.ox.kh(), 1189, 841);

    /// <summary>
    /// Every size uses the A1 margins: 20 mm binding on the left and 10 mm elsewhere.
    /// </summary>
    public double CerceveSol => A1.CiltPayiMm;

    public double CerceveAlt => A1.KenarPayiMm;

    public double CerceveSag => GenislikMm - A1.KenarPayiMm;

    public double CerceveUst => YukseklikMm - A1.KenarPayiMm;

    public static PaftaBoyu SecEnAzA0(double gerekenGenislikMm, double gerekenYukseklikMm)
    {
        var secilen = Sec(gerekenGenislikMm, gerekenYukseklikMm);
        // Sizes are compared by name. An A1 result is promoted, so the sheet is never smaller than
        // A0.
        return secilen.Ad == A1Boyu.Ad ? A0Boyu : secilen;
    }

    /// <summary>
    /// Gereken çizim boyutuna göre pafta seçer: A1, A0 ya da 210 mm adımlarla uzatılmış özel boy.
    /// </summary>
    public static PaftaBoyu Sec(double gerekenGenislikMm, double gerekenYukseklikMm)
    {
        // Width needs 20 + 10 = 30 mm of margin and height 2 × 10 = 20 mm. For example, 800 mm
        // wide needs 830 ≤ 841, so A1.
        double yatayPayMm = A1.CiltPayiMm + A1.KenarPayiMm;
        if (gerekenGenislikMm + yatayPayMm <= A1Boyu.GenislikMm
            && gerekenYukseklikMm + 2 * A1.KenarPayiMm <= A1Boyu.YukseklikMm)
            return A1Boyu;
        if (gerekenGenislikMm + yatayPayMm <= A0Boyu.GenislikMm
            && gerekenYukseklikMm + 2 * A1.KenarPayiMm <= A0Boyu.YukseklikMm)
            return A0Boyu;
        // Sığmayan çizim için genişlik A0'dan 210 mm adımlarla büyütülür, yükseklik en az A0 olur.
        double genislikMm = 1189;
        // Height never drops below the A0 height of 841.
        double yukseklikMm = Math.Max(841d, gerekenYukseklikMm + 2 * A1.KenarPayiMm);
        while (genislikMm < gerekenGenislikMm + yatayPayMm) genislikMm += 210;
        // The name depends only on whether the height grew past A0.
        return new PaftaBoyu(yukseklikMm > 841d ? ma.ox.ki() : ma.ox.kI(), genislikMm, yukseklikMm);
    }
}
