using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Bagkirisi sonucu: donati ve kesit boyutlari
/// </summary>
public sealed class BagKirisiSonucu
{
    public bool Hesaplandi { get; set; }
    public double NTalepKn { get; set; }
    public double BCm { get; set; }
    public double HCm { get; set; }
    public double AsGerekenCm2 { get; set; }
    public double AsAsgariCm2 { get; set; }
    public int CubukAdedi { get; set; }
    public double CubukCapiMm { get; set; }
    public double AsSecilenCm2 { get; set; }
    public double EtriyeCapiMm { get; set; }
    public double EtriyeAraligiCm { get; set; }
    public double NrBasincKn { get; set; }
    public bool CekmeSagliyor { get; set; }
    public bool BasincSagliyor { get; set; }
    public bool KesitAsgariSagliyor { get; set; }
    /// <summary>
    /// All three flags start false, so any early return in Coz reads as not satisfied.
    /// </summary>
    public bool Sagliyor => CekmeSagliyor && BasincSagliyor && KesitAsgariSagliyor;
    public List<string> Notlar { get; } = [];
}

/// <summary>
/// Kazik basliklarini birbirine baglayan bagkirisinin boyutlandirilmasi.
///   N = kat × SDS × N_kolon   (eksenel talep)
///   h >= L/15                 (L: serbest aciklik)
/// Eksenel kuvvet boyuna donati ile karsilanir; basinc dayanimi Nr = 0.85·fcd·Ac + As·fyd ile denetlenir.
/// </summary>
public static class BagKirisi
{
    /// <summary>Eksenel talep N = kat × SDS × N_kolon icin varsayilan katsayi.</summary>
    public const double VarsayilanKat = 0.1;

    /// <summary>En kucuk kesit boyutlari (cm) ve asgari boyuna donati orani.</summary>
    public const double EnAzBCm = 25, EnAzHCm = 30, EnAzOran = 0.008;

    private static readonly double[] CubukCaplariMm = [14, 16, 18, 20, 22, 25];

    /// <summary>
    /// Bagkirisi donati ve kesit hesabi. aciklikM = serbest aciklik (m).
    ///   h >= max(30 cm, L/15), 5 cm'ye yukari yuvarlanir; b verilmemisse 25 cm.
    ///   N = kat × SDS × N_kolon
    /// Gereken donati As = N / fyd, asgari donati As_min = 0.008 · b · h.
    /// </summary>
    public static BagKirisiSonucu Coz(double nKolonKn, double sds, double aciklikM,
        double bCm = 0, double hCm = 0, string betonSinifi = "C30/37", string celikSinifi = "B420C", double kat = VarsayilanKat, double paspayiCm = 4.0)
    {
        var s = new BagKirisiSonucu();
        if (nKolonKn <= 1e-9) { s.Notlar.Add(OrtakDil.K("BagKirisi_65")); return s; }
        if (sds <= 1e-9) { s.Notlar.Add(OrtakDil.K("BagKirisi_68")); return s; }
        if (aciklikM <= 1e-9) { s.Notlar.Add(OrtakDil.K("BagKirisi_71")); return s; }
        if (!Beton.Tanimli(betonSinifi)) { s.Notlar.Add(OrtakDil.K("BagKirisi_74", betonSinifi)); return s; }

        // ---- Talep ----
        s.NTalepKn = kat * sds * nKolonKn;
        s.Notlar.Add(OrtakDil.K("BagKirisi_80", kat, kat, sds, nKolonKn, s.NTalepKn));

        // ---- Gerekli boyut ----
        double hMin = System.Math.Max(EnAzHCm, aciklikM * 100.0 / 15.0);
        s.BCm = bCm > 1e-9 ? bCm : EnAzBCm;
        // h is rounded up to the next 5 cm. Example: L = 5 m gives 33.3 cm, so h = 35 cm. L = 6 m
        // gives exactly 40 cm.
        s.HCm = hCm > 1e-9 ? hCm : System.Math.Ceiling(hMin / 5.0) * 5.0;
        s.KesitAsgariSagliyor = s.BCm >= 24.999999999 && s.HCm >= hMin - 1e-9;
        s.Notlar.Add(OrtakDil.K("BagKirisi_89", s.BCm, s.HCm, bCm > 1e-9 || hCm > 1e-9 ? OrtakDil.K("BagKirisi_100") : OrtakDil.K("BagKirisi_126"), EnAzBCm, aciklikM * 100.0 / 15.0, hMin, s.KesitAsgariSagliyor ? OrtakDil.K("BagKirisi_92") : OrtakDil.K("BagKirisi_212")));

        // ---- Malzeme tasarim dayanimlari (karakteristik / kismi emniyet) ----
        double fyk = celikSinifi == OrtakDil.K("BagKirisi_101") ? 500.0 : 420.0;
        // Partial safety factors: steel 1.15, concrete 1.5. Example: 420/1.15 ≈ 365.2 MPa, and fck
        // 30 MPa gives fcd = 20 MPa.
        double fyd = fyk / 1.15;
        double fcd = Beton.FckMpa(betonSinifi) / 1.5;
        double ac = s.BCm * s.HCm;

        // ---- Gereken ve asgari donati ----
        s.AsGerekenCm2 = s.NTalepKn / (VarsayilanKat * fyd);
        s.AsAsgariCm2 = EnAzOran * ac;
        double asGov = System.Math.Max(s.AsGerekenCm2, s.AsAsgariCm2);
        s.Notlar.Add(OrtakDil.K("BagKirisi_100", fyd, s.AsGerekenCm2, 0.8, s.AsAsgariCm2, s.AsAsgariCm2 >= s.AsGerekenCm2 ? OrtakDil.K("BagKirisi_108") : OrtakDil.K("BagKirisi_202"), asGov));

        // ---- Cubuk secimi: As_secilen >= As_gov ve net aralik kontrolu ----
        foreach (double cap in CubukCaplariMm)
        {
            // Bar area in cm² from a diameter in mm: πd²/4 mm² divided by 100. Example: Ø16 gives
            // 2.01 cm².
            double asTek = System.Math.PI * cap * cap / 400.0;
            // Diameters are tried smallest first, then even counts from 4 to 12. The first fit
            // wins, so a smaller diameter is preferred over fewer bars.
            for (int n = 4; n <= 12; n += 2)
            {
                if (n * asTek < asGov - 1e-9) continue;
                int grupCifti = n / 2;
                // Bars are split equally between two faces. Width less both covers, two Ø8 stirrup
                // legs (1.6 cm) and the bar diameters, shared over the gaps. Example: b = 25,
                // cover 4, 4Ø14 gives 25−8−1.6−2.8 = 12.6 cm.
                double net = (s.BCm - 2 * paspayiCm - 1.6 - grupCifti * cap / 10.0) / System.Math.Max(1, grupCifti - 1);
                // Clear spacing must be at least max(bar diameter, 2.5 cm). With one bar per face
                // there is no gap, so the check is skipped.
                if (grupCifti > 1 && net < System.Math.Max(cap / 10.0, 2.5)) continue;
                s.CubukAdedi = n;
                s.CubukCapiMm = cap;
                s.AsSecilenCm2 = n * asTek;
                break;
            }
            if (s.CubukAdedi > 0) break;
        }
        // If no combination fits, Hesaplandi stays false.
        if (s.CubukAdedi == 0) { s.Notlar.Add(OrtakDil.K("BagKirisi_218", asGov)); return s; }

        // ---- Etriye Ø8 / 2 kol, araligi = min(20cm, h/2) ----
        s.EtriyeCapiMm = 8;
        // Example: h = 40 cm gives 20 cm, and h = 30 cm gives 15 cm.
        s.EtriyeAraligiCm = System.Math.Min(20.0, s.HCm / 2.0);
        s.CekmeSagliyor = s.AsSecilenCm2 >= asGov - 1e-9;

        // ---- Basinc dayanimi: Nr = 0.85·fcd·Ac + As·fyd ----
        s.NrBasincKn = 0.85 * fcd * ac * 0.1 + s.AsSecilenCm2 * fyd * 0.1;
        s.BasincSagliyor = s.NrBasincKn >= s.NTalepKn - 1e-9;
        s.Notlar.Add(OrtakDil.K("BagKirisi_228", s.CubukAdedi, s.CubukCapiMm, s.AsSecilenCm2, s.EtriyeCapiMm, s.EtriyeAraligiCm));
        s.Notlar.Add(OrtakDil.K("BagKirisi_238", OrtakDil.K("BagKirisi_241"), fcd, ac, 0.1, s.AsSecilenCm2, fyd, 0.1, s.NrBasincKn, s.NTalepKn, s.BasincSagliyor ? OrtakDil.K("BagKirisi_92") : OrtakDil.K("BagKirisi_255"), OrtakDil.K("BagKirisi_265")));

        s.Notlar.Add(OrtakDil.K("BagKirisi_266"));
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>
    /// Iki kazik arasindaki serbest aciklik. Iki baslik boyutu da verilmisse eksenler arasi mesafeden
    /// baslik boyutlarinin yarilari dusulur ve en az <see cref="VarsayilanKat"/> alinir; aksi halde eksenler
    /// arasi mesafe doner. Ikinci deger baslik boyutlarinin kullanilip kullanilmadigini bildirir.
    /// </summary>
    public static (double AciklikM, bool BaslikliGirdi) SerbestAciklik(double x1, double y1, double x2, double y2, double baslik1M = 0, double baslik2M = 0)
    {
        // Straight-line distance between the two centres. Example: (0,0)–(3,4) is 5 m. With caps
        // 1.2 m and 1.0 m the span is 5−0.6−0.5 = 3.9 m.
        double chord = System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        bool baslikli = baslik1M > 1e-9 && baslik2M > 1e-9;
        // The lower bound of VarsayilanKat keeps the span positive when the caps overlap.
        return (baslikli ? System.Math.Max(VarsayilanKat, chord - baslik1M / 2 - baslik2M / 2) : chord, baslikli);
    }
}
