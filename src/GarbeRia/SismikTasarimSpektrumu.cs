namespace GarbeRia;

/// <summary>
/// TBDY yatay elastik tasarım spektrumunun ekransız sayısal üretimi ve ilgili yardımcılar
/// (periyot ızgarası, sönüm düzeltmesi, ZE zemin katsayıları, alt sınır eğrisi, tablo satırları).
/// </summary>
public static class SismikTasarimSpektrumu
{
    /// <summary>Uzun periyot geçiş periyodu TL (sn).</summary>
    public const double LongPeriodTransition = 6.0;

    /// <summary>Periyot ızgara adımı (sn).</summary>
    public const double Adim = 0.01;

    /// <summary>Periyot üst sınırı (sn).</summary>
    public const double TMaks = 10.0;

    /// <summary>
    /// TBDY tasarım spektrumu köşe periyotları: TA = 0,2·SD1/SDS ve TB = SD1/SDS.
    /// SDS pozitif değilse (0, 0) döner.
    /// </summary>
    public static (double Ta, double Tb) Koseler(double sds, double sd1)
    {
        // The negated test also sends NaN SDS to (0, 0). For example, SDS = 1.0 and SD1 = 0.5 give
        // TA = 0.1 and TB = 0.5.
        return !(sds > 1e-12) ? (0.0, 0.0) : (0.2 * sd1 / sds, sd1 / sds);
    }

    /// <summary>
    /// Tasarım spektrumu: T=0'da 0,4·SDS; TA'ya kadar doğrusal artış; TA–TB arasında SDS (plato);
    /// TB–TL arasında SD1/T; TL sonrası SD1·TL/T².
    /// </summary>
    public static double TbdySa(double t, double sds, double sd1)
    {
        var (ta, tb) = Koseler(sds, sd1);
        // The TA guard avoids dividing by zero. With no TA, T = 0 falls through to the plateau
        // test.
        if (t <= ta && ta > 1e-12)
        {
            // The ramp gives 0.4·SDS at T = 0 and exactly SDS at T = TA, so it joins the plateau
            // without a step.
            return (0.4 + 0.6 * t / ta) * sds;
        }

        if (t <= tb)
        {
            return sds;
        }

        if (t <= LongPeriodTransition)
        {
            // Math.Max prevents division by zero at T = 0 when TB is negative, which happens with
            // a negative SD1.
            return sd1 / Math.Max(t, 1e-9);
        }

        // Both branches give SD1/TL at T = TL, so the curve is continuous there.
        return sd1 * LongPeriodTransition / (t * t);
    }

    /// <summary>
    /// Periyot ızgarası: 0,00–10,00 aralığında 0,01 sn adımlı 1001 nokta; (0, TMaks] aralığındaki
    /// sonlu köşe periyotlarından ızgarada bulunmayanlar eklenir. Sıralı döner.
    /// </summary>
    public static List<double> PeriyotAgi(IEnumerable<double>? koseler)
    {
        var kume = new SortedSet<double>();
        // Rounding is needed because TMaks / Adim is not exactly 1000 in floating point, and
        // truncation could lose the last point.
        var nAz = (int)Math.Round(TMaks / Adim);
        for (var i = 0; i <= nAz; i++)
        {
            // Each point is computed as i·Adim rather than by summing steps, so no error builds up
            // along the grid.
            kume.Add(i * Adim);
        }

        if (koseler is not null)
        {
            foreach (var k in koseler)
            {
                if (!double.IsFinite(k) || k <= 0.0 || k > TMaks)
                {
                    continue;
                }

                // SortedSet drops only exact duplicates, so a corner within 1e-9 of a grid point
                // is skipped here. Otherwise a near-copy such as 0.5 next to 50·0.01 would become
                // a second point.
                if (Math.Abs(Math.Round(k / Adim) * Adim - k) < 1e-9)
                {
                    continue; // ızgara periyodu zaten var
                }

                kume.Add(k);
            }
        }

        return kume.ToList();
    }

    /// <summary>
    /// Tasarım spektrumu üretimi: TA/TB (ve ek) köşeleri içeren periyot ızgarası ve her noktada TbdySa.
    /// </summary>
    public static (List<double> T, List<double> Sa) Uret(double sds, double sd1, IEnumerable<double>? ekKoseler = null)
    {
        var (cTa, cTb) = Koseler(sds, sd1);
        // Zero corners from an SDS that is not positive are dropped later by PeriyotAgi.
        var koseler = new List<double> { cTa, cTb };
        if (ekKoseler is not null)
        {
            koseler.AddRange(ekKoseler);
        }

        var ag = PeriyotAgi(koseler);
        var sa = ag.Select(c => TbdySa(c, sds, sd1)).ToList();
        return (ag, sa);
    }

    /// <summary>
    /// Sönüm düzeltmeli spektral ivme: η sonlu değilse veya 1 ise sa5 olduğu gibi döner;
    /// TA tanımsızsa T &gt; 0 için η·sa5; T ≤ TA aralığında (0,4 + (η−0,4)·T/TA)·SDS; diğer yerde η·sa5.
    /// </summary>
    public static double SonumDuzeltmeliSa(double t, double sa5, double eta, double sds, double ta)
    {
        if (!double.IsFinite(eta) || Math.Abs(eta - 1.0) < 1e-12)
        {
            return sa5;
        }

        if (ta <= 1e-12)
        {
            // With no TA, the T = 0 ordinate keeps its undamped value.
            return !(t <= 0.0) ? eta * sa5 : sa5;
        }

        if (t <= ta)
        {
            // This gives 0.4·SDS at T = 0 whatever η is, and η·SDS at T = TA, which matches η·sa5
            // on the plateau. Negative T is clamped to 0.
            return (0.4 + (eta - 0.4) * Math.Max(0.0, t) / ta) * sds;
        }

        return eta * sa5;
    }

    /// <summary>
    /// Yakınsamayan kayıtların listesi ve iki dilli not; tüm kayıtlar yakınsadıysa not null döner.
    /// </summary>
    public static (List<string> Maddeler, string? Not) YakinsamamaNotu(
        IEnumerable<(string Bilgi, bool Geldi)> kayitlar, int toplam)
    {
        var kesik = kayitlar.Where(k => !k.Geldi).Select(k => k.Bilgi).ToList();
        if (kesik.Count == 0)
        {
            return (kesik, null);
        }

        var liste = string.Join(" | ", kesik);
        return (kesik, QuadeLin.Ortak.OrtakDil.Sec(
            "Yakınsama kesildi " +
            kesik.Count + "/" + toplam +
            " kayıt için ζ kalibrasyonu en iyi denemede kaldı (küçük hata ≤ 0,10 pp veya iki deneme satırı yok; " +
            liste + "). En iyi değerler rapora yazıldı; " +
            "kayıt başına ζ=5,00 alt kısıtı ulaşılamaz olabilir (asker pratiği).",
            kesik.Count + "/" + toplam + " records could not be calibrated to the target ζ within tolerance (small error ≤ 0.10 pp, or only one trial row; "
            + liste + "). Best values are reported; for some records the ζ=5.00 lower bound may be unreachable (military practice)."));
    }

    /// <summary>Tabloda doğrusal ara değer; tablo dışı uçlar sabit kalır.</summary>
    public static double TabloAradeger(double x, double[] xs, double[] ys)
    {
        // xs must be ascending, non-empty and as long as ys. For example, InterpolateFa(0.6) gives
        // 1.7 + 0.4·(1.3 − 1.7) = 1.54.
        if (x <= xs[0])
        {
            return ys[0];
        }

        if (x >= xs[^1])
        {
            return ys[^1];
        }

        for (var i = 0; i < xs.Length - 1; i++)
        {
            if (x <= xs[i + 1])
            {
                var oran = (x - xs[i]) / (xs[i + 1] - xs[i]);
                return ys[i] + oran * (ys[i + 1] - ys[i]);
            }
        }

        // This line is reached only for NaN x, because every comparison above is false for NaN.
        return ys[^1];
    }

    /// <summary>ZE zemini kısa periyot katsayısı FS (SS: 0,25–1,50); tablo dışı uçlar sabit.</summary>
    public static double InterpolateFa(double ss) => TabloAradeger(ss, TabloSS, TabloFs);

    /// <summary>ZE zemini 1 sn periyot katsayısı F1 (S1: 0,10–0,60); tablo dışı uçlar sabit.</summary>
    public static double InterpolateFv(double s1) => TabloAradeger(s1, TabloS1, TabloF1);

    /// <summary>Alt sınır çarpanlı spektrumun belirli bir periyottaki ordinatı.</summary>
    public static double AltSinirOrdinati(double t, double oran, double zeSds, double zeSd1)
    {
        return oran * TbdySa(t, zeSds, zeSd1);
    }

    /// <summary>
    /// Alt sınır eğrisi: her periyotta oran·TbdySa(T, zeSds, zeSd1). Verilen ızgarada en az iki
    /// geçerli nokta yoksa varsayılan periyot ızgarası kullanılır; ızgarada bulunmayan TA, TB
    /// köşe noktaları eklenir.
    /// </summary>
    public static (List<double> T, List<double> Sde) AltSinirEgrisi(
        IEnumerable<double>? ag, double oran, double zeSds, double zeSd1)
    {
        // The negated comparisons also reject NaN, which yields two empty lists.
        if (!(oran > 0.0) || !(zeSds > 1e-12) || !double.IsFinite(zeSd1))
        {
            return (new List<double>(), new List<double>());
        }

        var (ta, tb) = Koseler(zeSds, zeSd1);
        var kume = new SortedSet<double>();
        if (ag is not null)
        {
            foreach (var t in ag)
            {
                if (double.IsFinite(t) && t >= 0.0)
                {
                    kume.Add(t);
                }
            }
        }

        // Given points are kept, and the default grid is merged in with them.
        if (kume.Count < 2)
        {
            foreach (var t in PeriyotAgi(null))
            {
                kume.Add(t);
            }
        }

        foreach (var kose in new[] { ta, tb })
        {
            // Corners use the same 1e-9 tolerance as PeriyotAgi.
            if (!double.IsFinite(kose) || kose <= 0.0 || kose > TMaks
                || kume.Any(t => Math.Abs(t - kose) < 1e-9))
            {
                continue;
            }

            kume.Add(kose);
        }

        var liste = kume.ToList();
        return (liste, liste.Select(t => AltSinirOrdinati(t, oran, zeSds, zeSd1)).ToList());
    }

    /// <summary>
    /// The ratio becomes a percentage with at most two decimals, using the caller's culture. For
    /// example, 0.125 gives "12.5" or "12,5".
    /// </summary>
    public static string OranYuzdesi(double oran, IFormatProvider kultur)
    {
        return (oran * 100.0).ToString("0.##", kultur);
    }

    /// <summary>
    /// Tasarım tablosu satırları: önce her durum için ham satır (FS/F1 ZE tablosundan hesaplanır),
    /// ardından her durum için döngü özeti satırı.
    /// </summary>
    public static List<IReadOnlyList<string>> TasarimTablosuSatirlari(
        IEnumerable<TasarimTablosuDurumu> durumlar, IFormatProvider kultur)
    {
        // The input is materialised once because it is iterated twice.
        var liste = durumlar.ToList();
        var satirlar = new List<IReadOnlyList<string>>();
        foreach (var d in liste)
        {
            // Raw rows take FS and F1 from the ZE tables rather than from d.Fs and d.F1. The two
            // "-" cells keep ten columns, the same as the summary rows.
            satirlar.Add([
                "Ham satır (553 P-0)",
                d.Dyhd,
                d.Ss.ToString("0.000", kultur),
                d.S1.ToString("0.000", kultur),
                SismikTasarimSpektrumu.InterpolateFa(d.Ss).ToString("0.000", kultur),
                SismikTasarimSpektrumu.InterpolateFv(d.S1).ToString("0.000", kultur),
                d.ZeSds.ToString("0.000", kultur),
                d.ZeSd1.ToString("0.000", kultur),
                "-",
                "-"
            ]);
        }

        // All raw rows come first, then all summary rows, each group in input order.
        foreach (var d in liste)
        {
            satirlar.Add([
                "Döngü özeti (554/555/556/557)",
                d.Dyhd,
                d.Ss.ToString("0.000", kultur),
                d.S1.ToString("0.000", kultur),
                d.Fs.ToString("0.000", kultur),
                d.F1.ToString("0.000", kultur),
                d.Sds.ToString("0.000", kultur),
                d.Sd1.ToString("0.000", kultur),
                d.Kayit.ToString(kultur),
                d.DerinlikM.ToString("0.000", kultur)
            ]);
        }

        return satirlar;
    }

    /// <summary>
    /// ZE zemini FS katsayısı için SS kolonu (ara değer doğrusal, uçlar sabit).
    /// </summary>
    private static readonly double[] TabloSS = [0.25, 0.50, 0.75, 1.00, 1.25, 1.50];

    /// <summary>
    /// Each entry pairs with TabloSS at the same index, so both arrays must keep the same length.
    /// </summary>
    private static readonly double[] TabloFs = [2.4, 1.7, 1.3, 1.1, 0.9, 0.8];

    /// <summary>ZE zemini F1 katsayısı için S1 kolonu (ara değer doğrusal, uçlar sabit).</summary>
    private static readonly double[] TabloS1 = [0.10, 0.20, 0.30, 0.40, 0.50, 0.60];

    /// <summary>
    /// Each entry pairs with TabloS1 at the same index, so both arrays must keep the same length.
    /// </summary>
    private static readonly double[] TabloF1 = [4.2, 3.3, 2.8, 2.4, 2.2, 2.0];

    /// <summary>Tasarım tablosunun bir durumu: deprem yer hareketi düzeyi, katsayılar, kayıt sayısı ve derinlik.</summary>
    public sealed record TasarimTablosuDurumu(
        string Dyhd,
        double Ss,
        double S1,
        double Fs,
        double F1,
        double Sds,
        double Sd1,
        double ZeSds,
        double ZeSd1,
        int Kayit,
        double DerinlikM);
}
