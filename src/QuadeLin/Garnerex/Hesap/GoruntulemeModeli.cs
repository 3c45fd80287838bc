/*
 * Rates damage to a neighbouring building from a settlement profile. Degerlendir takes the
 * building's span, collects the station settlements that fall inside it, and pins both ends at
 * interpolated values. From those points it computes maximum, minimum and differential settlement,
 * tilt, angular distortion and sagging/hogging deflection ratios. If the criterion matches
 * OG.Ou(), it stops there with a Bjerrum verdict. Otherwise it combines bending and shear strains
 * with the horizontal strain into a limiting tensile strain, which Kategori maps to a damage
 * category from 0 to 4.
 */
namespace QuadeLin.Garnerex.Hesap;


using QuadeLin.Ortak;




/// <summary>Komşu yapı.</summary>

public sealed class KomsuYapi

{

    public string Ad { get; set; } = OG.OT();



    public double X1M { get; set; }



    public double X2M { get; set; }



    public double YukseklikM { get; set; } = 9.0;



    /// <summary>Yapının temelinin kotu; NaN ise belirtilmemiş.</summary>

    public double TemelKotuM { get; set; } = double.NaN;



    public double YatayBirimSekilDegistirme { get; set; }



    public double EGOrani { get; set; } = 2.6;



    public double PoissonOrani { get; set; } = 0.30;

}



/// <summary>Hasar değerlendirmesi sonucu.</summary>

public sealed class HasarSonucu

{

    public string Ad { get; set; } = OG.A();



    public bool Hesaplandi { get; set; }



    public double LM { get; set; }



    public double HM { get; set; }



    public double EnBuyukOturmaMm { get; set; } = double.NaN;



    public double EnKucukOturmaMm { get; set; } = double.NaN;



    public double FarkliOturmaMm { get; set; } = double.NaN;



    /// <summary>Yapının uçları arasındaki eğim (rad).</summary>

    public double Tilt { get; set; } = double.NaN;



    /// <summary>En büyük açısal distorsiyon (rad).</summary>

    public double AcisalDistorsiyon { get; set; } = double.NaN;



    public double SehimOraniSagging { get; set; }



    public double SehimOraniHogging { get; set; }



    public double EgilmeSekilDegistirmesi { get; set; } = double.NaN;



    public double KesmeSekilDegistirmesi { get; set; } = double.NaN;



    public double SinirCekmeYuzde { get; set; } = double.NaN;



    public int Kategori { get; set; } = -1;



    public string KategoriAdi { get; set; } = OG.A();



    public string BjerrumHukmu { get; set; } = OG.A();



    public string Kip { get; set; } = OG.A();



    /// <summary>Değerlendirme notları.</summary>

    public List<string> Notlar { get; set; } = new List<string>();

}



public static class HasarDegerlendirmesi

{

    public static HasarSonucu Degerlendir(KomsuYapi bina, OturmaSonucu sonuc, string olcut)

    {

        // The span is taken as an absolute value, so X1M and X2M may be given in either order.
        HasarSonucu h = new HasarSonucu { Ad = bina.Ad, LM = Math.Abs(bina.X2M - bina.X1M), HM = bina.YukseklikM };

        // An early return leaves Hesaplandi false and the result fields at NaN. Checking for a
        // near-zero span here prevents a later division by zero in the tilt.
        if (!sonuc.Basarili || h.LM < 1e-6)

        {

            h.Notlar.Add(OrtakDil.C(OG.Ot()));

            return h;

        }



        double solX = Math.Min(bina.X1M, bina.X2M);

        double sagX = Math.Max(bina.X1M, bina.X2M);

        // Stations with a NaN settlement are skipped. The 1e-9 tolerance keeps stations that sit
        // exactly on either end.
        List<(double X, double Mm)> nokta = sonuc.Istasyonlar

            .Where(s => !double.IsNaN(s.SecilenMm) && s.X >= solX - 1e-9 && s.X <= sagX + 1e-9)

            .OrderBy(s => s.X).Select(s => (s.X, s.SecilenMm)).ToList();

        double uSol = sonuc.SMm(solX);

        double uSag = sonuc.SMm(sagX);

        if (double.IsNaN(uSol) || double.IsNaN(uSag))

        {

            h.Notlar.Add(OrtakDil.C(OG.OU()));

            return h;

        }

        // An end point is inserted only when no station already lies there. After both checks the
        // list always starts at solX and ends at sagX. The Count check comes first so that
        // nokta[0] is never read from an empty list.
        if (nokta.Count == 0 || Math.Abs(nokta[0].X - solX) > 1e-9)

        {

            nokta.Insert(0, (solX, uSol));

        }

        if (Math.Abs(nokta[nokta.Count - 1].X - sagX) > 1e-9)

        {

            nokta.Add((sagX, uSag));

        }

        h.EnBuyukOturmaMm = nokta.Max(p => p.Mm);

        h.EnKucukOturmaMm = nokta.Min(p => p.Mm);

        h.FarkliOturmaMm = h.EnBuyukOturmaMm - h.EnKucukOturmaMm;

        // Settlements are in mm, so dividing by 1000 gives metres. For example, uSol=10, uSag=30
        // and L=20 give a tilt of 0.02/20 = 0.001.
        h.Tilt = (uSag - uSol) / 1000d / h.LM;

        double DB = 0.0;

        // Angular distortion is the largest absolute difference between any segment's slope and
        // the overall tilt. Segments whose two points share the same X are skipped to avoid
        // dividing by zero.
        for (int i = 0; i + 1 < nokta.Count; i++)

        {

            double gorunenBos = nokta[i + 1].X - nokta[i].X;

            if (gorunenBos < 1e-9)

            {

                continue;

            }

            double egim = (nokta[i + 1].Mm - nokta[i].Mm) / 1000d / gorunenBos;

            DB = Math.Max(DB, Math.Abs(egim - h.Tilt));

        }

        h.AcisalDistorsiyon = DB;

        double WO = 0.0;

        double WH = 0.0;

        foreach ((double X, double Mm) p in nokta)

        {

            // referansMm is the straight chord between the two ends. A point that settles more
            // than the chord counts toward sagging (WO), and one that settles less counts toward
            // hogging (WH). Both start at 0, so neither can be negative.
            double referansMm = uSol + (uSag - uSol) * (p.X - solX) / h.LM;

            double sapma = (p.Mm - referansMm) / 1000d;

            WO = Math.Max(WO, sapma);

            WH = Math.Max(WH, -sapma);

        }

        h.SehimOraniSagging = WO / h.LM;

        h.SehimOraniHogging = WH / h.LM;

        // For this criterion only the Bjerrum verdict is produced. The note reports 1/DB, or
        // infinity when DB is zero.
        if (olcut == OG.Ou())

        {

            h.BjerrumHukmu = Bjerrum(DB);

            h.Hesaplandi = true;

            h.Notlar.Add(OrtakDil.K(OG.OV(), DB > 0 ? 1 / DB : double.PositiveInfinity, h.BjerrumHukmu));

            return h;

        }

        double H = bina.YukseklikM;

        double L = h.LM;

        // A non-positive ratio falls back to the 2.6 default.
        double E = bina.EGOrani > 0 ? bina.EGOrani : 2.6;

        double PNorm = bina.PoissonOrani;

        // Sagging uses H³/12 with the neutral axis at mid-height (t = H/2). Hogging uses H³/3 with
        // t = H.
        double I = H * H * H / 12.0;

        double IHogging = H * H * H / 3.0;

        double eps = bina.YatayBirimSekilDegistirme;

        double Egilme(double oran, double t, double iAtalet) => oran / (L / (12d * t) + 3d * iAtalet * E / (2d * t * L * H));

        double Kesme(double oran, double iAtalet) => oran / (1d + H * L * L / (18d * iAtalet * E));

        // The horizontal strain is added directly to the bending strain, and combined with the
        // shear strain through the square-root term. The larger of the two results is returned.
        double Birlesik(double eb, double ed, out double em, out double es) { em = eb + eps; es = eps * (1 - PNorm) / 2 + Math.Sqrt(eps * eps * (1 + PNorm) * (1 + PNorm) / 4d + ed * ed); return Math.Max(em, es); }

        double ekEgilmeSagging;

        double ekKesmeSagging;

        double ekEgilmeHogging;

        double ekKesmeHogging;

        double epsSagging = Birlesik(Egilme(h.SehimOraniSagging, H / 2d, I), Kesme(h.SehimOraniSagging, I), out ekEgilmeSagging, out ekKesmeSagging);

        double epsHogging = Birlesik(Egilme(h.SehimOraniHogging, H, IHogging), Kesme(h.SehimOraniHogging, IHogging), out ekEgilmeHogging, out ekKesmeHogging);

        // When the two strains are equal, sagging is chosen.
        bool hoggingDaha = epsHogging > epsSagging;

        double epsEnBuyuk = Math.Max(epsSagging, epsHogging);

        h.Kip = hoggingDaha ? OG.OW() : OG.Ov();

        h.EgilmeSekilDegistirmesi = hoggingDaha ? ekEgilmeHogging : ekEgilmeSagging;

        h.KesmeSekilDegistirmesi = hoggingDaha ? ekKesmeHogging : ekKesmeSagging;

        // The strain is converted to percent here because Kategori expects percent.
        h.SinirCekmeYuzde = epsEnBuyuk * 100.0;

        (int Kategori, string Ad) kat = Kategori(h.SinirCekmeYuzde);

        h.Kategori = kat.Kategori;

        h.KategoriAdi = kat.Ad;

        h.BjerrumHukmu = Bjerrum(DB);

        h.Hesaplandi = true;

        h.Notlar.Add(OrtakDil.K(OG.Ow(), L, H, h.EnBuyukOturmaMm, h.FarkliOturmaMm, Math.Abs(h.Tilt) > 0 ? 1 / Math.Abs(h.Tilt) : double.PositiveInfinity, DB > 0 ? 1 / DB : double.PositiveInfinity, hoggingDaha ? h.SehimOraniHogging : h.SehimOraniSagging, h.Kip, h.SinirCekmeYuzde, h.Kategori, h.KategoriAdi, h.BjerrumHukmu));

        // This adds a note when the horizontal strain is effectively zero.
        if (Math.Abs(eps) < 1e-12)

        {

            h.Notlar.Add(OrtakDil.C(OG.OX()));

        }

        h.Notlar.Add(double.IsNaN(bina.TemelKotuM) ? OrtakDil.C(OG.OY()) : OrtakDil.K(OG.Ox(), bina.TemelKotuM));

        return h;

    }



    /// <summary>Bjerrum hükmü: açısal distorsiyonun 1/500, 1/300 ve 1/150 sınırlarına göre.</summary>

    public static string Bjerrum(double beta)

    {

        // Each band's lower limit belongs to the next band up. For example, beta=0.004 is at least
        // 1/300 and below 1/150, so it returns the third message.
        if (beta < 1d / 500)

        {

            return OrtakDil.C(OG.oA());

        }

        if (beta < 1d / 300)

        {

            return OrtakDil.C(OG.Oz());

        }

        if (beta < 1d / 150)

        {

            return OrtakDil.C(OG.OZ());

        }

        return OrtakDil.C(OG.Oy());

    }



    /// <summary>Sınır çekme birim şekil değiştirmesine (%) göre hasar kategorisi.</summary>

    public static (int Kategori, string Ad) Kategori(double epsYuzde)

    {

        // A value exactly on a limit falls into the higher category. For example, 0.1% is at least
        // 0.075 and below 0.15, which gives category 2.
        if (epsYuzde < 0.05)

        {

            return (0, OrtakDil.Sec(OG.oe(), OG.oF()));

        }

        if (epsYuzde < 0.075)

        {

            return (1, OrtakDil.Sec(OG.od(), OG.oE()));

        }

        if (epsYuzde < 0.15)

        {

            return (2, OrtakDil.Sec(OG.oc(), OG.oD()));

        }

        if (epsYuzde < 0.3)

        {

            return (3, OrtakDil.Sec(OG.ob(), OG.oC()));

        }

        return (4, OrtakDil.Sec(OG.oa(), OG.oB()));

    }

}
