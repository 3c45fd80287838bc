using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık uç direnci (Nq yöntemleri, Ql ve qu tavanları), API fs/qs tavanları
/// ve gövde sürtünmesi için alfa katsayısı.
/// </summary>
public static class UcDirenci
{
    // Berezantzev Nq tablosu: fi ve L/D = 5, 20, 70 icin Nq degerleri
    private static readonly (double Fi, double Nqd5, double Nqd20, double Nqd70)[] BerezantzevNqTablosu =
    {
        (25, 12, 10, 8),
        (30, 25, 20, 16),
        (35, 60, 45, 35),
        (40, 160, 120, 90),
        (45, 450, 330, 250)
    };

    // Meyerhof Nq tablosu (fi, Nq)
    private static readonly (double Fi, double Nq)[] MeyerhofNqTablosu =
    {
        (20, 12.4), (21, 13.8), (22, 15.5), (23, 17.9), (24, 21.4), (25, 26.0), (26, 29.5),
        (27, 34.0), (28, 39.7), (29, 46.5), (30, 56.7), (31, 68.2), (32, 81.0), (33, 96.0),
        (34, 115.0), (35, 143.0), (36, 168.0), (37, 194.0), (38, 231.0), (39, 276.0),
        (40, 346.0), (41, 420.0), (42, 525.0), (43, 650.0), (44, 780.0), (45, 930.0)
    };

    /// <summary>
    /// Berezantzev Nq. fi 25-45 derece, L/D 5-70 araligina sinirlanir; L/D yonunde log-log,
    /// fi yonunde logaritmik interpolasyon yapilir.
    /// </summary>
    public static double BerezantzevNq(double fiDerece, double lOverD)
    {
        // Clamping keeps both inputs inside the table, so every logarithm below gets a positive
        // argument. Out-of-range input silently takes the edge value.
        var fi = Math.Clamp(fiDerece, 25.0, 45.0);
        var l = Math.Clamp(lOverD, 5.0, 70.0);

        // Rows are in ascending fi, so the first row whose fi reaches the input brackets it. The
        // 1e-12 slack lets an exact table angle match its own row.
        for (var index = 1; index < BerezantzevNqTablosu.Length; index++)
        {
            if (fi <= BerezantzevNqTablosu[index].Fi + 1e-12)
            {
                var low = BerezantzevNqTablosu[index - 1];
                var high = BerezantzevNqTablosu[index];
                var a = Nq(low, l);
                var b = Nq(high, l);
                var t = (fi - low.Fi) / (high.Fi - low.Fi);

                // ln Nq is interpolated linearly in fi, which blends the two rows geometrically.
                // For example, fi 32.5 at L/D 20 gives sqrt(20 × 45) = 30.
                return Math.Exp(Math.Log(a) + (Math.Log(b) - Math.Log(a)) * t);
            }
        }

        // This is reached only if no row matched, which the clamp to 45 rules out.
        return Nq(BerezantzevNqTablosu[^1], l);
    }

    private static double Nq((double Fi, double Nqd5, double Nqd20, double Nqd70) r, double l)
    {
        var lnL = Math.Log(l);
        var median = Math.Log(20.0);
        var dusuk = Math.Log(5.0);
        var yuksek = Math.Log(70.0);

        // L/D up to 20 uses the 5–20 segment and larger values use the 20–70 segment, both linear
        // in ln L/D. For example, the fi 30 row at L/D 10 sits halfway in log space, so Nq =
        // sqrt(25 × 20) ≈ 22.4.
        if (l <= 20.0)
        {
            return Math.Exp(Math.Log(r.Nqd5) + (Math.Log(r.Nqd20) - Math.Log(r.Nqd5)) * (lnL - dusuk) / (median - dusuk));
        }

        return Math.Exp(Math.Log(r.Nqd20) + (Math.Log(r.Nqd70) - Math.Log(r.Nqd20)) * (lnL - median) / (yuksek - median));
    }

    /// <summary>
    /// Meyerhof Nq degeri fi-derece'den dogrusal interpolasyonla. 20-45 derece sinirina klamplaniyor.
    /// </summary>
    public static double MeyerhofNq(double fiDerece)
    {
        var fi = Math.Clamp(fiDerece, 20.0, 45.0);

        for (var index = 1; index < MeyerhofNqTablosu.Length; index++)
        {
            if (fi <= MeyerhofNqTablosu[index].Fi + 1e-12)
            {
                var (fi0, nq0) = MeyerhofNqTablosu[index - 1];
                var (fi1, nq1) = MeyerhofNqTablosu[index];

                // The value is linear between neighbouring whole degrees. For example, fi 30.5
                // gives 56.7 + 0.5 × 11.5 = 62.45.
                return nq0 + (nq1 - nq0) * (fi - fi0) / (fi1 - fi0);
            }
        }

        return MeyerhofNqTablosu[^1].Nq;
    }

    /// <summary>
    /// Meyerhof sinir uc direnci Ql = 50 * Nq * tan(fi) (kPa).
    /// </summary>
    public static double MeyerhofQlKpa(double fiDerece) =>
        50.0 * MeyerhofNq(fiDerece) * Math.Tan(fiDerece * Math.PI / 180.0);

    /// <summary>
    /// Prandtl Nq = Tan^2(45+fi/2) e^(pi*Tan(fi)).
    /// </summary>
    public static double PrandtlNq(double fiDerece)
    {
        // The 1–60 degree clamp keeps both tangents finite. For example, fi 30 gives tan²60° = 3
        // times e^(π·0.577) ≈ 6.13, so Nq ≈ 18.4.
        var radian = Math.Clamp(fiDerece, 1.0, 60.0) * Math.PI / 180.0;
        return Math.Exp(Math.PI * Math.Tan(radian)) * Math.Pow(Math.Tan(Math.PI / 4.0 + radian / 2.0), 2);
    }

    /// <summary>
    /// Kritik derinlik carpani (kazik capi cinsinden). Ayarda verilmisse o deger kullanilir,
    /// degilse fi 30-40 derece arasinda 10'dan 20'ye dogrusal artar.
    /// </summary>
    public static double KritikDerinlikCarpani(HesapAyarlari ayarlar, double fiDerece)
    {
        // Any configured value above zero overrides the fi-based rule. Zero or a negative value
        // falls back to it.
        if (ayarlar.KritikDerinlikCarpani > 1e-09)
        {
            return ayarlar.KritikDerinlikCarpani;
        }

        // fi 35 gives 15. fi at or below 30 gives 10, and fi at or above 40 gives 20.
        return 10.0 + 10.0 * Math.Clamp((fiDerece - 30.0) / 10.0, 0.0, 1.0);
    }

    /// <summary>
    /// API delta = fi - 5 derece.
    /// </summary>
    public static double ApiDelta(double fiDerece) => fiDerece - 5.0;

    /// <summary>API RP 2A fs ve qs tavanlari (kPa), delta'ya gore.</summary>
    public static (double FsKn, double QsKn, string Kaynak) ApiTavan(double fiDerece)
    {
        var delta = ApiDelta(fiDerece);
        var ara = UcDirenciDil.DeltaAra(delta);

        // Bands are checked in ascending delta with exclusive upper bounds, so delta 25 falls in
        // the 25–30 band. For example, fi 28 gives delta 23, fs 67.0 kPa and qs 2900 kPa.
        if (delta < 20.0)
        {
            return (47.8, 1900.0, UcDirenciDil.Kil() + ara);
        }

        if (delta < 25.0)
        {
            return (67.0, 2900.0, UcDirenciDil.Kum() + ara);
        }
        if (delta < 30.0)
        {
            return (81.3, 4800.0, UcDirenciDil.KumSik() + ara);
        }
        if (delta < 35.0)
        {
            return (95.7, 9600.0, UcDirenciDil.KumOldukcaSik() + ara);
        }
        return (114.8, 12000.0, UcDirenciDil.KumColSik() + ara);
    }

    /// <summary>Ayarlanmis veya API fs tavani (kPa).</summary>
    public static (double Fs, string Kaynak) FsTavani(HesapAyarlari ayarlar, double fiDerece)
    {
        if (!ayarlar.ApiTavanlari)
        {
            // The fixed cap is returned as configured, whatever fi is.
            return (ayarlar.SabitFsTavaniKpa, $"Tasarimci sabit tavanı: {ayarlar.SabitFsTavaniKpa:F1} kPa");
        }
        var (fs, _, kaynak) = ApiTavan(fiDerece);
        return (fs, $"{kaynak} → {fs:F1} kPa");
    }

    /// <summary>Ayarlanmis veya API qu tavani (kPa).</summary>
    public static (double Qu, string Kaynak) QuTavani(HesapAyarlari ayarlar, double fiDerece)
    {
        if (!ayarlar.ApiTavanlari)
        {
            // The returned value stays in kPa; only the text shows MPa.
            return (ayarlar.SabitQuTavaniKpa, $"Tasarimci sabit tavanı: {ayarlar.SabitQuTavaniKpa / 1000.0:F1} MPa");
        }
        var (_, qs, kaynak) = ApiTavan(fiDerece);
        return (qs, $"{kaynak} → {qs / 1000.0:F1} MPa");
    }

    /// <summary>
    /// Uc direnci qu = Nq*sigmaV; secilen Nq yontemine gore Ql ve qu tavani ile sinirlanir.
    /// </summary>
    public static (double Qu, double NqEtkin, string Yontem) Qu(HesapAyarlari ayarlar, KazikTanimi kazik, double fiDerece, double sigmaVUcKpa, double sigmaVKritikKpa)
    {
        // A zero or near-zero diameter yields L/D 0. The Berezantzev lookup clamps that to 5, and
        // the L/D warning fires.
        var boyCap = kazik.CapM > 1e-9 ? kazik.BoyM / kazik.CapM : 0.0;
        var (fsTavan, tavanKaynak) = QuTavani(ayarlar, fiDerece);

        string nqFormulBlok;
        double nq;
        double qlKpa;
        double sigmaVBuyuk;
        double sonuc;
        string kaynak;

        switch (ayarlar.UcNqYontemi)
        {
            case UcNqYontemi.Meyerhof:
            {
                nq = MeyerhofNq(fiDerece);

                // Only the Meyerhof branch caps the vertical stress at its critical-depth value.
                // The other branches use the tip stress directly.
                sigmaVBuyuk = Math.Min(sigmaVUcKpa, sigmaVKritikKpa);
                qlKpa = MeyerhofQlKpa(fiDerece);
                var ham = nq * sigmaVBuyuk;
                // For example, Nq 56.7 with stresses 200 and 150 kPa gives a raw value of 8505
                // kPa. Ql at fi 30 is about 1637 kPa, so with a 4800 kPa cap the Ql limit governs.
                sonuc = Math.Min(Math.Min(ham, qlKpa), fsTavan);
                // This labels the governing term. The tolerance credits a tie to the raw value
                // first, then to Ql, before the cap.
                kaynak = sonuc >= ham - 1e-09 ? UcDirenciDil.HamNqKabul() : sonuc >= qlKpa - 1e-09 ? UcDirenciDil.QlKabul() : tavanKaynak;

                var n = KritikDerinlikCarpani(ayarlar, fiDerece);
                // n times the diameter is the critical depth in metres and is passed for the text
                // only.
                nqFormulBlok = UcDirenciDil.BolumMeyerhof(nq, fiDerece, sigmaVBuyuk, sigmaVUcKpa, n, n*kazik.CapM, sigmaVKritikKpa, ham, qlKpa, fsTavan, sonuc, kaynak);
                break;
            }
            case UcNqYontemi.PrandtlEski:
            {
                nq = PrandtlNq(fiDerece);
                var ham = nq * sigmaVUcKpa;
                sonuc = Math.Min(ham, fsTavan);
                kaynak = tavanKaynak;
                nqFormulBlok = UcDirenciDil.BolumPrandtl(nq, sigmaVUcKpa, ham, fsTavan, kaynak, sonuc);
                break;
            }
            default:
            {
                nq = BerezantzevNq(fiDerece, boyCap);

                // Warnings are built here because the lookup clamps fi and L/D to the table range
                // instead of failing.
                var calarlarFi = fiDerece is >= 25.0 and <= 45.0 ? UcDirenciDil.Yok() : UcDirenciDil.DeltaUyari(fiDerece);
                var calarlarDeltaBoyCap = boyCap is >= 5.0 and <= 70.0? UcDirenciDil.Yok() : UcDirenciDil.DeltaBoyCapUyari(boyCap);
                var calarlar = calarlarFi + calarlarDeltaBoyCap;
                var ham = nq * sigmaVUcKpa;
                sonuc = Math.Min(ham, fsTavan);
                nqFormulBlok = UcDirenciDil.BolumBerezantzev(nq, fiDerece, boyCap, sigmaVUcKpa, ham, fsTavan, tavanKaynak, sonuc, calarlar);
                break;
            }
        }

        // The third element carries the formula text block built in the branch.
        return (sonuc, nq, nqFormulBlok);
    }

    /// <summary>
    /// API alfa: cuKpa/sigmaV &lt;= 1 iken 0,5(cuKpa/sigmaV)^(-0,5);
    /// > 1 iken 0,5(cuKpa/sigmaV)^(-0,25); en fazla 1.
    /// </summary>
    public static double AlfaApi(double cuKpa, double sigmaVKpa)
    {
        // cu is checked first, so zero cu gives zero alpha even when the stress is also zero.
        if (cuKpa <= 1e-09)
        {
            return 0.0;
        }
        // Zero stress means an unbounded ratio, so alpha takes its cap of 1.
        if (sigmaVKpa <= 1e-09)
        {
            return 1.0;
        }
        var oran = cuKpa / sigmaVKpa;
        // Both branches give 0.5 at ratio 1. For example, ratio 0.5 gives 0.707 and ratio 2 gives
        // 0.42. Ratios below 0.25 exceed 1 and are capped.
        var alfa = oran <= 1.0 ? 0.5 * Math.Pow(oran, -0.5) : 0.5 * Math.Pow(oran, -0.25);
        return Math.Min(1.0, alfa);
    }

    /// <summary>Tomlinson cakma kazik alfa tablosu (cu, kPa) uzerinden dogrusal interpolasyon.</summary>
    public static double AlfaTomlinsonCakma(double cuKpa)
    {
        var nokta = new (double Cu, double Alfa)[]
        {
            (25, 1.0), (50, 0.7), (70, 0.5), (100, 0.4), (150, 0.35), (200, 0.3)
        };

        // Values at or below 25 kPa give 1, and values above 200 kPa hold at 0.3. For example, cu
        // 60 gives 0.7 − 0.2 × 10/20 = 0.6.
        if (cuKpa <= nokta[0].Cu)
        {
            return 1.0;
        }
        for (var index = 1; index < nokta.Length; index++)
        {
            if (cuKpa <= nokta[index].Cu)
            {
                var (cu0, a0) = nokta[index - 1];
                var (cu1, a1) = nokta[index];
                return a0 + (a1 - a0) * (cuKpa - cu0) / (cu1 - cu0);
            }
        }
        return nokta[^1].Alfa;
    }

    /// <summary>Fore kazik alfa: cu 25-70 kPa arasinda 1'den ayarlanan degere dogrusal.</summary>
    public static double AlfaTomlinsonFore(double cuKpa, double foreAlfa)
    {
        if (cuKpa <= 25.0)
        {
            return 1.0;
        }
        if (cuKpa >= 70.0)
        {
            return foreAlfa;
        }
        // For example, cu 47.5 with a configured value of 0.45 gives 1 − 0.55 × 0.5 = 0.725.
        return 1.0 - (1.0 - foreAlfa) * (cuKpa - 25.0) / (70.0 - 25.0);
    }

    /// <summary>Eski dogrusal alfa: cu 25-70 kPa arasinda 1'den 0,5'e.</summary>
    public static double AlfaDogrusalEski(double cuKpa)
    {
        if (cuKpa <= 25.0)
        {
            return 1.0;
        }
        if (cuKpa >= 70.0)
        {
            return 0.5;
        }
        // For example, cu 47.5 gives 0.75.
        return 1.0 - 0.5 * (cuKpa - 25.0) / (70.0 - 25.0);
    }

    /// <summary>
    /// Seçilen alfa yöntemi. Otomatikte kil kazik tiplerinde Tomlinson, digerlerinde API kullanilir.
    /// </summary>
    public static (double Alfa, string Kaynak) Alfa(HesapAyarlari ayarlar, KazikTipi tip, double cuKpa, double sigmaVKpa)
    {
        var kil = tip is KazikTipi.ClosedEnded or KazikTipi.DrilledCohesive;
        // Automatic mode sends types not flagged kil to API. Among the kil types, the drilled
        // clay pile reaches the bored-pile Tomlinson rule.
        var mevcutYontem = ayarlar.AlfaYontemi == AlfaYontemi.Otomatik ? kil ? AlfaYontemi.Tomlinson : AlfaYontemi.Api : ayarlar.AlfaYontemi;
        var otomatikEk = ayarlar.AlfaYontemi == AlfaYontemi.Otomatik ? UcDirenciDil.Otomatik() : UcDirenciDil.Yok();

        switch (mevcutYontem)
        {
            case AlfaYontemi.Api:
            {
                var alfa = AlfaApi(cuKpa, sigmaVKpa);
                // Infinity in the text matches the alpha of 1 that AlfaApi returns at zero stress.
                var oran = sigmaVKpa > 1e-9 ? cuKpa / sigmaVKpa : double.PositiveInfinity;
                return (alfa, UcDirenciDil.AlfaApi(oran, alfa) + (kil ? UcDirenciDil.Yok() : UcDirenciDil.EkKum()) + otomatikEk + UcDirenciDil.Parantez());
            }
            case AlfaYontemi.DogrusalEski:
            {
                var alfa = AlfaDogrusalEski(cuKpa);
                return (alfa, UcDirenciDil.AlfaDogrusalEski(AlfaDogrusalEski(cuKpa)) + UcDirenciDil.Parantez() + otomatikEk);
            }
            default:
            {
                // Within Tomlinson, the closed-ended driven pile uses the driven-pile table. All other
                // types use the bored-pile rule with the configured alpha.
                if (tip == KazikTipi.ClosedEnded)
                {
                    var cakmaAlfa = AlfaTomlinsonCakma(cuKpa);
                    return (cakmaAlfa, UcDirenciDil.AlfaTomlinson(AlfaTomlinsonCakma(cuKpa)) + UcDirenciDil.Parantez() + otomatikEk);
                }
                var alfa = AlfaTomlinsonFore(cuKpa, ayarlar.TomlinsonForeAlfa);
                return (alfa, UcDirenciDil.AlfaTomlinsonFore(ayarlar.TomlinsonForeAlfa, AlfaTomlinsonFore(cuKpa, ayarlar.TomlinsonForeAlfa)) + UcDirenciDil.Parantez() + otomatikEk);
            }
        }
    }
}
