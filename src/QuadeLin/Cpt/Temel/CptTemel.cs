/*
 * Shallow-foundation calculations from cone penetration data: the depth range and average of qc
 * under the base, the qc a footing needs for bearing and for Schmertmann settlement, and a
 * reading-by-reading settlement check. The sounding-free GerekliQc runs first and fills a result
 * holding qNet, C1, C2 and the I_z curve parameters; its sounding overload reuses that result, and
 * Oturma needs it to be passed in, since it reads qNet, C1, C2 and Iz from it. Effective stress,
 * depth steps, qc smoothing and the Boussinesq centre factor are shared helpers. Exceptions in the
 * public analyses are caught and returned as warning lines.
 */
using QuadeLin.Cpt.Veri;
using QuadeLin.Ortak;
using im;

namespace QuadeLin.Cpt.Temel;

/// <summary>Temel tasima + oturma analizinin durum-siz hesap cekirdegi.</summary>
public static class CptTemel
{
    /// <summary>
    /// Tasima gucu icin qc ortalamasinin alindigi aralik [z0; z0 + d].
    /// Varsayilan d = kat·B (kat verilmemisse 1); elle derinlik verilmisse o kullanilir.
    /// </summary>
    public static (double Ust, double Alt) QcOrtalamaAraligi(TemelTanimi temel, TemelAyari ayar)
    {
        // A null settings object falls back to a fresh TemelAyari. Example: Df = 1.5, B = 2 and no
        // factor set gives d = 1·2 and the range (1.5; 3.5); a manual depth of 3 gives (1.5; 4.5)
        // whatever the factor.
        var ayarlar = ayar ?? new TemelAyari();
        var ust = temel.Df;
        var derinlik = ayarlar.QcOrtalamaElleDerinlik is > 0
            ? ayarlar.QcOrtalamaElleDerinlik.Value
            : (ayarlar.QcOrtalamaKati > 0 ? ayarlar.QcOrtalamaKati : 1.0) * temel.B;
        return (ust, ust + derinlik);
    }

    /// <summary>Qc ortalama araligini raporda okunur metin olarak ver.</summary>
    public static string QcOrtalamaAraligiMetni(TemelAyari ayar)
    {
        var ayarlar = ayar ?? new TemelAyari();
        var kultur = OrtakDil.Kultur;

        // Follows the same order as QcOrtalamaAraligi (manual depth, then factor, then 1), so the
        // text matches the range actually used.
        if (ayarlar.QcOrtalamaElleDerinlik is > 0)
        {
            return jl.m() + ayarlar.QcOrtalamaElleDerinlik.Value.ToString(jl.N(), kultur) + jl.n();
        }

        var kat = ayarlar.QcOrtalamaKati > 0 ? ayarlar.QcOrtalamaKati : 1.0;
        // A factor within 1e-9 of 1 gets its own fixed text instead of a formatted number.
        return Math.Abs(kat - 1.0) < 1e-9
            ? jl.P()
            : jl.m() + kat.ToString(jl.O(), kultur) + jl.o();
    }

    /// <summary>
    /// Ortalama qc (MPa): yalnizca [Df; Df + d] araligindaki qc degeri olan okumalar.
    /// </summary>
    public static double? QcOrtalama(CptSondaj? sondaj, TemelTanimi temel, TemelAyari ayar)
    {
        // Returns null when there is no sounding, the list is null or empty, or no reading in
        // range has qc.
        if (sondaj?.Okumalar is not { Count: > 0 } okumalar)
        {
            return null;
        }
        var (ust, alt) = QcOrtalamaAraligi(temel, ayar);
        // The 1e-9 tolerance keeps readings lying exactly on Df or Df + d despite rounding in the
        // depths.
        var qcDegerleri = okumalar
            .Where(o => o.QcVar && o.Z >= ust - 1e-9 && o.Z <= alt + 1e-9)
            .Select(o => o.QcMPa!.Value)
            .ToList();
        return qcDegerleri.Count > 0 ? qcDegerleri.Average() : null;
    }

    /// <summary>
    /// Sondajsiz gerekli qc hesabi: tasima ve Schmertmann oturma kosullarindan buyuk olani yonetir.
    /// </summary>
    public static GerekliQcSonucu GerekliQc(TemelTanimi temel, TemelAyari ayar)
    {
        var sonuc = new GerekliQcSonucu();
        try
        {
            var b = temel.B;
            var l = temel.L;
            var df = temel.Df;
            // Non-positive width or length, or a non-positive allowed settlement, stops with only
            // a warning; L < B only warns and the calculation goes on.
            if (b <= 0 || l <= 0)
            {
                sonuc.Uyarilar.Add(jl.s());
                return sonuc;
            }
            if (l < b)
            {
                sonuc.Uyarilar.Add(jl.T());
            }
            var izinOturmaMm = temel.IzinVerilenOturmaMm;
            if (izinOturmaMm <= 0)
            {
                sonuc.Uyarilar.Add(jl.t());
                return sonuc;
            }

            // The service load is used when given, otherwise the gross load; qNet removes the
            // effective overburden at the base and is floored at 0.
            var yuk = temel.QServisKPa ?? temel.QBrutKPa;
            var sv0Ef = BaslangicGerilmesi(df, ayar);
            sonuc.Sv0EfTabanKPa = sv0Ef;
            var qNet = Math.Max(0.0, yuk - sv0Ef);
            sonuc.QNetKPa = qNet;

            // Tasima icin gerekli qc: q_brut uzerinden.
            sonuc.QcTasimaMPa = temel.QBrutKPa * ayar.TasimaGs / (1000.0 * ayar.KPhi);

            // With no net load, bearing governs and the influence depth is taken as Df + 2B,
            // without building an I_z curve.
            if (qNet <= 0)
            {
                sonuc.Uyarilar.Add(jl.U());
                sonuc.QcYonetenMPa = sonuc.QcTasimaMPa;
                sonuc.Yoneten = jl.u();
                sonuc.EtkiDerinligi = df + b * 2;
                return sonuc;
            }

            // Example: σ'v0 = 20, qNet = 100 gives C1 = 0.9; C1 stays at 0.5 once σ'v0 reaches
            // qNet.
            sonuc.C1 = Math.Max(0.5, 1.0 - 0.5 * sv0Ef / qNet);
            // Time is floored at 0.1, so C2 ≥ 1; one year gives 1 + 0.2·log10(10) = 1.2.
            var sureOran = Math.Max(0.1, ayar.SureYil);
            sonuc.C2 = 1.0 + 0.2 * Math.Log10(sureOran / 0.1);

            // Kare ile serit I_z egrisi arasinda L/B'ye gore agirlik.
            var serit = Math.Max(0.0, Math.Min(1.0, (l / b - 1.0) / 9.0));
            // Weight 0 at L/B = 1 and 1 at L/B ≥ 10; L/B = 5.5 gives 0.5, so Iz0 = 0.15, the peak
            // at 0.75B and zero at 3B.
            sonuc.SeritAgirligi = serit;
            // Peak values use the effective stress at Df + B/2 (square) and Df + B (strip),
            // floored at 0.1 to avoid division by zero; qNet = 100 over 25 gives 0.5 + 0.1·2 =
            // 0.7.
            sonuc.IzTepeKare = 0.5 + 0.1 * Math.Sqrt(qNet / Math.Max(BaslangicGerilmesi(df + 0.5 * b, ayar), 0.1));
            sonuc.IzTepeSerit = 0.5 + 0.1 * Math.Sqrt(qNet / Math.Max(BaslangicGerilmesi(df + b, ayar), 0.1));
            sonuc.Iz0 = 0.1 + 0.1 * serit;
            sonuc.IzTepe = (1 - serit) * sonuc.IzTepeKare + serit * sonuc.IzTepeSerit;
            sonuc.ZTepe = b * (0.5 + 0.5 * serit);
            sonuc.ZSifir = b * (2.0 + 2.0 * serit);

            // I_z egrisinin 0..4B arasinda trapez kuraliyla sayisal integrali.
            var integral = 0.0;
            // 80 steps of 0.05B cover 0 to 4B with 81 samples; the end samples get half weight.
            const int adim = 80;
            var hB = b * 0.05;
            for (var i = 0; i <= adim; i++)
            {
                var z = i * 0.05 * b;
                var agirlik = (i == 0 || i == adim) ? 0.5 : 1.0;
                var iz = sonuc.Iz(z);
                integral += iz * (hB * agirlik);
                sonuc.IzEgrisi.Add((z, iz));
            }
            sonuc.IzIntegrali = integral;

            // Rearranges settlement = qNet·C1·C2·∫I_z /(α·qc) to solve for the qc that gives
            // exactly the allowed settlement; Meyerhof's value is stored alongside but does not
            // take part in the choice.
            sonuc.QcSchmertmannMPa = (qNet * sonuc.C1 * sonuc.C2 * integral) / (ayar.Alpha * izinOturmaMm);
            sonuc.QcMeyerhofMPa = (qNet * b) / (2.0 * izinOturmaMm);
            // Ties go to the settlement criterion.
            if (sonuc.QcSchmertmannMPa >= sonuc.QcTasimaMPa)
            {
                sonuc.QcYonetenMPa = sonuc.QcSchmertmannMPa;
                sonuc.Yoneten = jl.V();
            }
            else
            {
                sonuc.QcYonetenMPa = sonuc.QcTasimaMPa;
                sonuc.Yoneten = jl.u();
            }
            sonuc.EtkiDerinligi = df + sonuc.ZSifir;
            // If Schmertmann governs this equals the allowed settlement; if bearing governs it is
            // smaller, e.g. 2.5 vs 3 MPa gives izin·2.5/3.
            sonuc.YonetenOturmaMm = sonuc.QcYonetenMPa > 0
                ? (qNet * sonuc.C1 * sonuc.C2 * integral) / (ayar.Alpha * sonuc.QcYonetenMPa)
                : 0.0;
        }
        catch (Exception ex)
        {
            // Fields already set before the exception stay in the result.
            sonuc.Uyarilar.Add(jl.v() + ex.Message);
        }
        return sonuc;
    }

    /// <summary>
    /// Sondajdan alinan ortalama qc ile gerekli qc ve tasima hukmu.
    /// Aralikta qc okumasi yoksa nedeni uyari satirinda gosterilir.
    /// </summary>
    public static GerekliQcSonucu GerekliQc(TemelTanimi temel, TemelAyari ayar, CptSondaj? sondaj)
    {
        // The sounding-free result is computed first and then extended; the averaging range is
        // stored even when no sounding is given.
        var sonuc = GerekliQc(temel, ayar);
        try
        {
            var (ust, alt) = QcOrtalamaAraligi(temel, ayar);
            sonuc.QcOrtalamaUst = ust;
            sonuc.QcOrtalamaAlt = alt;

            if (sondaj is null)
            {
                return sonuc;
            }

            // Same filter and tolerance as QcOrtalama, but the count is also kept for the report.
            var qcOkumalari = sondaj.Okumalar
                .Where(o => o.QcVar && o.Z >= ust - 1e-9 && o.Z <= alt + 1e-9)
                .Select(o => o.QcMPa!.Value)
                .ToList();
            sonuc.QcOrtalamaOkuma = qcOkumalari.Count;

            if (qcOkumalari.Count == 0)
            {
                sonuc.TasimaHukmu = jl.p();
                sonuc.Uyarilar.Add(jl.Q() + QcOrtalamaAraligiMetni(ayar) + jl.q());
                return sonuc;
            }

            var qcOrtalama = qcOkumalari.Average();
            sonuc.QcOrtalamaMPa = qcOrtalama;

            // q_ult = K_phi · qc ortalamasi.
            sonuc.QultKPa = 1000.0 * ayar.KPhi * qcOrtalama;
            // The 1e-9 floor keeps a zero safety factor from dividing by zero. The verdict
            // compares the gross load, not the service load, with q_allow.
            sonuc.QizinKPa = sonuc.QultKPa / Math.Max(1e-9, ayar.TasimaGs);
            sonuc.TasimaHukmu = temel.QBrutKPa <= sonuc.QizinKPa.Value
                ? jl.r()
                : jl.R();
        }
        catch (Exception ex)
        {
            sonuc.Uyarilar.Add(jl.S() + ex.Message);
        }
        return sonuc;
    }

    /// <summary>
    /// Okuma okuma birikimli oturma: Schmertmann (I_z, C1, C2) ve Boussinesq merkez gerilmesi
    /// ile alpha_M tabanli kisitli modulden elastik oturma. Ic, Rf varsa iteratif hesaplanir,
    /// yoksa yorumdaki olculu Ic, o da yoksa varsayilan Ic kullanilir.
    /// </summary>
    public static OturmaSonucu Oturma(CptSondaj? sondaj, QuadeLin.Cpt.Yorum.YorumSonucu? yorum,
        TemelTanimi temel, TemelAyari ayar, GerekliQcSonucu? gerekli)
    {
        var sonuc = new OturmaSonucu();
        try
        {
            // No sounding, no readings or no qc anywhere gives the same message for both verdicts.
            if (sondaj is null || sondaj.Okumalar.Count == 0 || !sondaj.Okumalar.Any(o => o.QcVar))
            {
                sonuc.SchmertmannHukmu = sonuc.ElastikHukmu = jl.W();
                sonuc.Uyarilar.Add(jl.W());
                return sonuc;
            }
            // qNet and C1, C2, Iz come from the earlier GerekliQc result, so a missing one or zero
            // net load stops here.
            if (gerekli is null || gerekli.QNetKPa <= 0)
            {
                sonuc.SchmertmannHukmu = sonuc.ElastikHukmu = jl.w();
                sonuc.Uyarilar.Add(jl.X());
                return sonuc;
            }

            // Sorting by depth is required by QcSerit's forward-moving window and by Dz's
            // neighbour differences.
            var okumalar = sondaj.Okumalar.OrderBy(o => o.Z).ToList();
            var z = okumalar.Select(o => o.Z).ToList();
            var qcDuz = QcSerit(okumalar, ayar.OrtalamaPenceresi);
            var dz = Dz(z);

            var B = temel.B;
            var L_ = temel.L;
            var df = temel.Df;
            var pa = ayar.PaKPa;
            var uygunlukOrani = sondaj.KoniAlanOrani;
            var qNet = gerekli.QNetKPa;

            // Ic sozlugu (yorum satirlarindan).
            Dictionary<double, double>? icSozlugu = null;
            if (yorum?.Satirlar is { Count: > 0 })
            {
                // Keys are depths rounded to 4 decimals, matching the lookup below; a repeated
                // depth keeps the last row's Ic.
                icSozlugu = new Dictionary<double, double>();
                foreach (var satir in yorum.Satirlar)
                {
                    if (satir.Ic is double ic)
                    {
                        icSozlugu[Math.Round(satir.Z, 4)] = ic;
                    }
                }
            }

            var n = 0.0;
            var elastikToplam = 0.0;
            var integralToplam = 0.0;
            var elastikBirikim = 0.0;
            var kullanilan = 0;

            for (var j = 0; j < okumalar.Count; j++)
            {
                var okuma = okumalar[j];
                var zi = okuma.Z;
                var qcj = qcDuz[j];
                if (qcj is double qcVar)
                {
                    sonuc.KullanilanQc.Add((zi, qcVar));
                }

                // Toplam ve etkin dusey gerilme.
                var sv0 = ayar.GammaKNm3 * Math.Min(zi, ayar.YassDerinligi)
                          + ayar.GammaSatKNm3 * Math.Max(0.0, zi - ayar.YassDerinligi);
                // Floored at 1 kPa so the Ic normalisation and alpha_M ratio never divide by zero
                // near the surface.
                var sv0Ef = Math.Max(1.0, BaslangicGerilmesi(zi, ayar));

                var dGer = zi - df;
                // Readings at or above the base are skipped entirely; dGer is depth below the
                // base, the argument of the I_z curve.
                if (dGer <= 0)
                {
                    continue;
                }

                var iz = gerekli.Iz(dGer);
                sonuc.IzEgrisi.Add((zi, iz));
                if (qcj is double qcData && qcData > 0 && iz > 0)
                {
                    // n sums I_z·Δz/(α·qc) only over readings with positive smoothed qc;
                    // integralToplam sums the same weights without qc for the coverage ratio.
                    n += iz * dz[j] / (ayar.Alpha * 1000.0 * qcData);
                    integralToplam += iz * dz[j];
                    kullanilan++;
                }
                // Recorded for every reading below the base, so the cumulative curve stays flat
                // across readings without qc.
                var schIlk = 1000.0 * gerekli.C1 * gerekli.C2 * qNet * n;
                sonuc.SchmertmannBirikim.Add((zi, schIlk));

                if (qcj is null)
                {
                    // qc yoksa elastik birikim onceki degerde kalir.
                    sonuc.ElastikBirikim.Add((zi, elastikBirikim));
                    continue;
                }

                // qt adds pore pressure times (1 − area ratio) when u2 exists; Rf needs positive
                // sleeve friction and qt above total stress.
                var qt = 1000.0 * qcj.Value + (okuma.U2KPa is double u2 ? u2 * (1.0 - uygunlukOrani) : 0.0);
                double? rfOran = okuma.FsKPa is double fs && fs > 0 && qt > sv0
                    ? 100.0 * fs / (qt - sv0)
                    : null;

                double icDegeri;
                if (rfOran is double rf)
                {
                    double IcHesapla(double us) => Math.Sqrt(
                        Math.Pow(3.47 - Math.Log10(Math.Max(1.0, (qt - sv0) / pa * Math.Pow(pa / sv0Ef, us))), 2.0)
                        + Math.Pow(Math.Log10(rf) + 1.22, 2.0));
                    double UsHesapla(double icAra) => Math.Min(1.0, Math.Max(0.1, 0.381 * icAra + 0.05 * sv0Ef / pa - 0.15));

                    // Three Ic evaluations: first with exponent 1, then twice with the exponent
                    // from the previous Ic, clamped to 0.1–1.
                    icDegeri = IcHesapla(UsHesapla(IcHesapla(UsHesapla(IcHesapla(1.0)))));
                }
                else if (icSozlugu is not null && icSozlugu.TryGetValue(Math.Round(zi, 4), out var icOlculu))
                {
                    icDegeri = icOlculu;
                }
                else
                {
                    icDegeri = ayar.VarsayilanIc;
                }

                // Example: Ic = 2.0 gives 0.0188·10^2.78 ≈ 11.3 before the cap; above 2.2 the
                // normalised net cone resistance is used, floored at 0.1.
                var alphaM = icDegeri > 2.2
                    ? Math.Min(ayar.AlphaMTavan, Math.Max(0.1, (qt - sv0) / sv0Ef))
                    : Math.Min(ayar.AlphaMTavan, 0.0188 * Math.Pow(10.0, 0.55 * icDegeri + 1.68));
                // Constrained modulus floored at 100 so a low or negative qt − σv0 cannot make it
                // zero or negative.
                var mModulu = Math.Max(100.0, alphaM * (qt - sv0));
                sonuc.MEgrisi.Add((zi, mModulu));

                // m and n are half-width and half-length over depth below the base, as the centre
                // factor expects.
                var mOran = B / (2.0 * dGer);
                var nOran = L_ / (2.0 * dGer);
                var deltaSigma = BoussinesqMerkez(mOran, nOran);
                sonuc.DeltaSigmaEgrisi.Add((zi, deltaSigma));
                elastikToplam += deltaSigma * dz[j] / mModulu;
                elastikBirikim = 1000.0 * qNet * elastikToplam;
                sonuc.ElastikBirikim.Add((zi, elastikBirikim));
            }

            sonuc.KullanilanOkuma = kullanilan;
            sonuc.SchmertmannMm = 1000.0 * gerekli.C1 * gerekli.C2 * qNet * n;
            sonuc.ElastikMm = 1000.0 * qNet * elastikToplam;
            // Coverage is the share of the full I_z integral met by readings with qc; EsdegerQcMPa
            // is the I_z·Δz-weighted harmonic mean of those qc values.
            sonuc.Kapsama = gerekli.IzIntegrali > 0 ? integralToplam / gerekli.IzIntegrali : 0.0;
            sonuc.EsdegerQcMPa = n > 0 ? integralToplam / (n * ayar.Alpha * 1000.0) : 0.0;
            sonuc.Hesaplandi = kullanilan > 0;

            if (kullanilan == 0)
            {
                sonuc.SchmertmannHukmu = sonuc.ElastikHukmu = jl.W();
                sonuc.Uyarilar.Add(jl.W());
                sonuc.Uyarilar.Add(jl.x());
                return sonuc;
            }

            // Below 99.9% coverage a note is appended to both verdicts and a percentage warning is
            // added.
            var kapsamaNotu = sonuc.Kapsama < 0.999 ? jl.Y() : jl.I();
            sonuc.SchmertmannHukmu = (sonuc.SchmertmannMm <= temel.IzinVerilenOturmaMm ? jl.Z() : jl.y()) + kapsamaNotu;
            sonuc.ElastikHukmu = (sonuc.ElastikMm <= temel.IzinVerilenOturmaMm ? jl.Z() : jl.y()) + kapsamaNotu;
            if (sonuc.Kapsama < 0.999)
            {
                sonuc.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    jl.z(), (100.0 * sonuc.Kapsama).ToString(jl.aA(), System.Globalization.CultureInfo.CurrentCulture)));
            }
        }
        catch (Exception ex)
        {
            sonuc.SchmertmannHukmu = sonuc.ElastikHukmu = jl.w();
            sonuc.Uyarilar.Add(jl.aa() + ex.Message);
        }
        return sonuc;
    }

    /// <summary>Dikdortgen yuklu alanin merkezinde Boussinesq dusey gerilme etki katsayisi.</summary>
    public static double BoussinesqMerkez(double m, double n)
    {
        // Zero or negative ratios (no width, length or depth) give no stress increase.
        if (m <= 0 || n <= 0)
        {
            return 0.0;
        }
        var a2 = m * m;
        var b2 = n * n;
        var kok = Math.Sqrt(a2 + b2 + 1.0);
        var terim = 2.0 * m * n * kok / (a2 + b2 + 1.0 + a2 * b2) * (a2 + b2 + 2.0) / (a2 + b2 + 1.0);
        // Atan2 keeps the angle in (0, π) when a²b² exceeds a² + b² + 1, so no manual π correction
        // is needed; very large m and n give a factor near 1.
        var acos = Math.Atan2(2.0 * m * n * kok, a2 + b2 + 1.0 - a2 * b2);
        return (terim + acos) / Math.PI;
    }

    /// <summary>
    /// Effective vertical stress: dry unit weight above the water depth, buoyant weight below.
    /// Example: 18, 20, 9.81, water at 2 m, depth 4 m gives 36 + 10.19·2 ≈ 56.4.
    /// </summary>
    private static double BaslangicGerilmesi(double derinlik, TemelAyari ayar)
        => ayar.GammaKNm3 * Math.Min(derinlik, ayar.YassDerinligi)
           + (ayar.GammaSatKNm3 - ayar.GammaSuKNm3) * Math.Max(0.0, derinlik - ayar.YassDerinligi);

    /// <summary>
    /// Each reading gets half the distance between its neighbours, ends a one-sided step. Example:
    /// z = 0, 0.02, 0.04, 0.07 gives 0.02, 0.02, 0.025, 0.03; a single reading gets 0.
    /// </summary>
    private static double[] Dz(IReadOnlyList<double> z)
    {
        var n = z.Count;
        var dz = new double[n];
        for (var i = 0; i < n; i++)
        {
            if (i > 0 && i < n - 1)
            {
                dz[i] = (z[i + 1] - z[i - 1]) / 2.0;
            }
            else if (i < n - 1)
            {
                dz[i] = z[i + 1] - z[i];
            }
            else if (i > 0)
            {
                dz[i] = z[i] - z[i - 1];
            }
            else
            {
                dz[i] = 0.0;
            }
        }
        return dz;
    }

    /// <summary>
    /// Her okuma icin ±pencere icindeki qc degerlerinin hareketli ortalamasi; qc yoksa null.
    /// </summary>
    internal static double?[] QcSerit(IReadOnlyList<CptOkuma> okumalar, double penceresi)
    {
        var n = okumalar.Count;
        var sonuc = new double?[n];
        // A window of zero or less returns the raw qc of each reading.
        if (penceresi <= 0)
        {
            for (var i = 0; i < n; i++)
            {
                sonuc[i] = okumalar[i].QcVar ? okumalar[i].QcMPa : null;
            }
            return sonuc;
        }

        var baslangic = 0;
        for (var i = 0; i < n; i++)
        {
            var zi = okumalar[i].Z;
            // The start index only moves forward, which holds only for readings sorted by depth;
            // readings without qc are in the window but not in the mean.
            while (baslangic < n && okumalar[baslangic].Z < zi - penceresi - 1e-9)
            {
                baslangic++;
            }
            var toplam = 0.0;
            var adet = 0;
            for (var j = baslangic; j < n && okumalar[j].Z <= zi + penceresi + 1e-9; j++)
            {
                if (okumalar[j].QcVar)
                {
                    toplam += okumalar[j].QcMPa!.Value;
                    adet++;
                }
            }
            sonuc[i] = adet > 0 ? toplam / adet : null;
        }
        return sonuc;
    }
}
