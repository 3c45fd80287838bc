/*
 * Converts between geographic latitude/longitude in degrees and TM-3° grid metres (Y east, X
 * north), in both directions. Ileri turns latitude into conformal latitude, projects it onto a
 * sphere, then adds six Krüger series terms. Geri subtracts six terms and iterates back to
 * geodetic latitude. Both use the rectifying radius and coefficient arrays built once when the
 * type initialises. The caller chooses the zone, for example with DilimOner, and must pass the
 * same zone to Geri to get the input back.
 */
namespace VeriRaporu.Hesap;

/// <summary>
/// TM-3° dilimli Transvers Merkator projeksiyonu: GRS80 elipsoidi, ölçek faktörü 1,
/// yalancı doğu 500 000 m. Enlem/boylam (derece) ↔ (Y doğu, X kuzey) metre;
/// Krüger serileri altıncı dereceye kadar.
/// </summary>
public static class Tm3
{
    /// <summary>
    /// These are the seven central meridians from 27 to 45 in steps of 3, the same range DilimOner
    /// clamps to.
    /// </summary>
    public static readonly int[] Dilimler = { 27, 30, 33, 36, 39, 42, 45 };
    private const double BuyukYariEksen = 6378137.0;
    private const double Basiklik = 0.003352810681182319;
    private const double OlcekFaktoru = 1.0;
    private const double YalanciDogu = 500000.0;

    private static readonly double Eksantriklik = System.Math.Sqrt(0.006694380022900787);
    private static readonly double UcuncuBasiklik = 0.0016792203946287448;
    /// <summary>
    /// This is the rectifying radius a/(1+n)·(1 + n²/4 + n⁴/64 + n⁶/256). It must be declared after
    /// UcuncuBasiklik, because static fields initialise in textual order.
    /// </summary>
    private static readonly double DogrultucuYaricap = BuyukYariEksen/(1 + UcuncuBasiklik)*
        (1 + UcuncuBasiklik*UcuncuBasiklik/4 + System.Math.Pow(UcuncuBasiklik, 4)/64 + System.Math.Pow(UcuncuBasiklik, 6)/256);
    /// <summary>
    /// Both arrays read UcuncuBasiklik and DogrultucuYaricap's inputs, so they rely on being
    /// declared after them.
    /// </summary>
    private static readonly double[] IleriKatsayilar = Katsayilar(true);
    private static readonly double[] GeriKatsayilar = Katsayilar(false);

    // Boylama en yakın 3°'lik merkez meridyen, 27–45 aralığına sıkıştırılır.
    public static int DilimOner(double boylamDerece) => System.Math.Clamp((int)System.Math.Round(boylamDerece/3)*3, 27,
        45);

    /// <summary>Enlem/boylam (derece) → (Y doğu, X kuzey) m; verilen TM-3° diliminde.</summary>
    public static (double y, double x) Ileri(double enlemDerece, double boylamDerece, int dilim)
    {
        double enlem = enlemDerece*System.Math.PI/180;
        // Longitude is measured from the zone's central meridian. For 35.2° in zone 36 this gives
        // −0.8°, so Y comes out below 500 000.
        double boy = (boylamDerece - dilim)*System.Math.PI/180;
        double sinEnlem = System.Math.Sin(enlem);
        // t is the tangent of the conformal latitude.
        double t = System.Math.Sinh(Atanh(sinEnlem) - Eksantriklik*Atanh(Eksantriklik*sinEnlem));
        double xiP = System.Math.Atan2(t, System.Math.Cos(boy));
        double etaP = Atanh(System.Math.Sin(boy)/System.Math.Sqrt(1 + t*t));
        double xi = xiP, eta = etaP;
        // Index 0 of the coefficient array is a zero placeholder, so k matches the order of the
        // series term.
        for (int k = 1; k <= 6; k++)
        {
            xi += IleriKatsayilar[k]*System.Math.Sin(2*k*xiP)*System.Math.Cosh(2*k*etaP);
            eta += IleriKatsayilar[k]*System.Math.Cos(2*k*xiP)*System.Math.Sinh(2*k*etaP);
        }
        // No false northing is added, so X is the plain scaled meridian distance.
        return (YalanciDogu + OlcekFaktoru*DogrultucuYaricap*eta, OlcekFaktoru*DogrultucuYaricap*xi);
    }

    /// <summary>Ters dönüşüm: (Y doğu, X kuzey) m → enlem/boylam (derece).</summary>
    public static (double enlem, double boy) Geri(double y, double x, int dilim)
    {
        double xi = x/(OlcekFaktoru*DogrultucuYaricap);
        double eta = (y - YalanciDogu)/(OlcekFaktoru*DogrultucuYaricap);
        double xiP = xi, etaP = eta;
        for (int k = 1; k <= 6; k++)
        {
            xiP -= GeriKatsayilar[k]*System.Math.Sin(2*k*xi)*System.Math.Cosh(2*k*eta);
            etaP -= GeriKatsayilar[k]*System.Math.Cos(2*k*xi)*System.Math.Sinh(2*k*eta);
        }
        double chi = System.Math.Asin(System.Math.Sin(xiP)/System.Math.Cosh(etaP));
        double boy = System.Math.Atan2(System.Math.Sinh(etaP), System.Math.Cos(xiP));
        double enlem = chi;
        // Conformal latitude is converted to geodetic latitude by fixed-point iteration. It stops
        // at a change below 1e-14 rad, or after at most 12 passes.
        for (int i = 0; i < 12; i++)
        {
            double es = Eksantriklik*System.Math.Sin(enlem);
            double yeni = 2*System.Math.Atan(System.Math.Tan(System.Math.PI/4 + chi/2)*
                System.Math.Pow((1 + es)/(1 - es), Eksantriklik/2)) - System.Math.PI/2;
            if (System.Math.Abs(yeni - enlem) < 1e-14) { enlem = yeni; break; }
            enlem = yeni;
        }
        return (enlem*180/System.Math.PI, dilim + boy*180/System.Math.PI);
    }

    /// <summary>Koordinat Türkiye'deki bir TM-3° paftası için makul aralıkta mı.</summary>
    public static bool Makul(double y, double x)
    {
        // All four bounds are exclusive.
        return y > 150000 && y < 850000 && (x > 3.9e6 && x < 4.7e6);
    }

    private static double Atanh(double d) => 0.5*System.Math.Log((1 + d)/(1 - d));

    /// <summary>
    /// Returns seven values: a leading 0, then the series coefficients in powers of n up to n⁶.
    /// With ileri true they feed Ileri's additions, and with ileri false Geri's subtractions.
    /// </summary>
    private static double[] Katsayilar(bool ileri)
    {
        double n = UcuncuBasiklik;
        double n2 = n*n;
        double n3 = n2*n;
        double n4 = n3*n;
        double n5 = n4*n;
        double n6 = n5*n;
        if (!ileri)
            return new[]
            {
                0,
                n/2 - 2*n2/3 + 37*n3/96 - n4/360 - 81*n5/512 + 96199*n6/604800,
                n2/48 + n3/15 - 437*n4/1440 + 46*n5/105 - 1118711*n6/3870720,
                17*n3/480 - 37*n4/840 - 209*n5/4480 + 5569*n6/90720,
                4397*n4/161280 - 11*n5/504 - 830251*n6/7257600,
                4583*n5/161280 - 108847*n6/3991680,
                20648693*n6/638668800
            };
        return new[]
        {
            0,
            n/2 - 2*n2/3 + 5*n3/16 + 41*n4/180 - 127*n5/288 + 7891*n6/37800,
            13*n2/48 - 3*n3/5 + 557*n4/1440 + 281*n5/630 - 1983433*n6/1935360,
            61*n3/240 - 103*n4/140 + 15061*n5/26880 + 167603*n6/181440,
            49561*n4/161280 - 179*n5/168 + 6601661*n6/7257600,
            34729*n5/80640 - 3418889*n6/1995840,
            212378941*n6/319334400
        };
    }
}
