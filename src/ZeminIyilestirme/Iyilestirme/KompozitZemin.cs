/*
 * Builds area-averaged composite soil parameters for each soil layer over the depth the columns
 * cover. Hesapla reads the column unit weight, cohesion, friction angle, modulus and qu for the
 * selected method, the area ratio from AlanDegistirme and the stress ratio n from
 * Oturma.GerilmePaylasimi. It clips each layer to the column span and averages γ, c and E by area.
 * φ is combined through the μ shares from GerilmePaylari in FiKompozit. Stone columns get zero
 * cohesion and zero qu.
 */
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Tabaka-bazlı kompozit zemin parametresi + φ_kompozit.</summary>
public sealed class KompozitTabaka
{
    public string TabakaAdi { get; set; } = string.Empty;
    public string ZeminSinifi { get; set; } = string.Empty;
    public double UstKotM { get; set; }
    public double AltKotM { get; set; }
    public double Ar { get; set; }
    // Kompozit yoğunluk & kohezyon (alan ortalaması).
    public double GamaZeminKnM3 { get; set; }
    public double GamaKolonKnM3 { get; set; }
    public double GamaKompKnM3 { get; set; }
    public double CZeminKpa { get; set; }
    public double CKolonKpa { get; set; }
    public double CKompKpa { get; set; }
    public double FiZemin { get; set; }
    public double FiKolon { get; set; }
    public double FiKomp { get; set; }
    // Φ_kompozit denklem sözlüğü bileşenleri.
    public double GerilmeYogunlasmaN { get; set; } = 1.0;
    public double MuKolon { get; set; }
    public double MuZemin { get; set; }
    // Madde 9: modüler oran & beta kompozit parametreleri.
    public double EZeminKpa { get; set; }
    public double EKolonKpa { get; set; }
    public double EKompKpa { get; set; }
    public double QuKolonKpa { get; set; }   // kolon qu
    /// <summary>
    /// Zero whenever qu is zero, as it is for stone columns.
    /// </summary>
    public double BetaE => QuKolonKpa < 1e-9 ? 0 : EKolonKpa / QuKolonKpa;
    public double ModulerOran => EZeminKpa < 1e-9 ? 0 : EKolonKpa / EZeminKpa;
    public double ModulArtisi => EZeminKpa < 1e-9 ? 0 : EKompKpa / EZeminKpa;
}

/// <summary>Sachpazis (2024) kompozit zemin: μ katsayılı Φ_kompozit, alan ortalamalı
/// γ, c ve E.</summary>
public static class KompozitZemin
{
    public static List<KompozitTabaka> Hesapla(ProjeModeli proje)
    {
        // Kompozit hesap engeli varsa boş liste döner.
        var sonuc = new List<KompozitTabaka>();
        // An empty list means no composite result, and so does any non-null KompozitEngeli value
        // on the next line.
        if (proje.Kolonlar.Count == 0 || !proje.Zemin.Var) return sonuc;
        if (AlanDegistirme.KompozitEngeli(proje) != null) return sonuc;
        double ar = AlanDegistirme.Hesapla(proje).Ar;
        bool tasKolon = proje.Yontem == IyilestirmeYontemi.TasKolon;
        bool jg = proje.Yontem == IyilestirmeYontemi.JetGrout;
        double gk = tasKolon ? proje.TasKolon.GamaKnM3 : jg ? proje.Jet.GamaKnM3 : proje.Dsm.GamaKnM3;
        double ck = tasKolon ? 0 : jg ? proje.Jet.KohezyonKpa : proje.Dsm.KohezyonKpa;
        double fik = tasKolon ? proje.TasKolon.SurtunmeAcisiDerece
                   : jg ? proje.Jet.SurtunmeAcisiDerece : proje.Dsm.SurtunmeAcisiDerece;
        double eKolon = proje.Yontem switch
        {
            IyilestirmeYontemi.JetGrout => proje.Jet.EKpa,
            IyilestirmeYontemi.TasKolon => proje.TasKolon.EKpa,
            _ => proje.Dsm.EKpa,
        };
        double qu = tasKolon ? 0 : jg ? proje.Jet.QuKpa : proje.Dsm.QuKpa;

        // The highest column top and lowest column bottom form the span that every layer is
        // clipped to.
        double ustSinir = proje.Kolonlar.Max(k => k.UstKotM);
        double altSinir = proje.Kolonlar.Min(k => k.AltKotM);
        // Gerilme yoğunlaşma + μ: kolon/zemin gerilme oranı m (madde 7).
        double m = Oturma.GerilmePaylasimi(proje, ar).N;
        var (muK, muZ) = GerilmePaylari(ar, m);
        foreach (var t in proje.Zemin.Tabakalar.OrderByDescending(z => z.UstKotM))
        {
            double ust = Math.Min(t.UstKotM, ustSinir);
            double alt = Math.Max(t.AltKotM, altSinir);
            // For example, a layer from 10 to 5 with columns from 8 to 2 keeps 8 to 5; layers with
            // no overlap are dropped.
            if (alt >= ust - 1e-9) continue;
            // Undrained layers use cu as the soil cohesion.
            double cz = t.Durum == GerilmeDurumu.Drenajsiz ? t.CuKpa : t.KohezyonKpa;
            sonuc.Add(new KompozitTabaka
            {
                TabakaAdi = t.Ad, ZeminSinifi = t.Sinif.ToString(), UstKotM = ust, AltKotM = alt, Ar = ar,
                GamaZeminKnM3 = t.GamaKnM3, GamaKolonKnM3 = gk, GamaKompKnM3 = A(ar, gk, t.GamaKnM3),
                CZeminKpa = cz, CKolonKpa = ck, CKompKpa = A(ar, ck, cz),
                FiZemin = t.SurtunmeAcisiDerece, FiKolon = fik, FiKomp = FiKompozit(muZ, t.SurtunmeAcisiDerece, muK, fik),
                GerilmeYogunlasmaN = m, MuKolon = muK, MuZemin = muZ,
                EZeminKpa = t.EKpa, EKolonKpa = eKolon, QuKolonKpa = qu,
                EKompKpa = A(ar, eKolon, t.EKpa)
            });
        }
        return sonuc;
    }

    /// <summary>
    /// Area-weighted mix; with ar 0.2, column 20 and soil 18, the result is 0.2·20 + 0.8·18 = 18.4.
    /// </summary>
    private static double A(double ar, double kolon, double zemin) => ar * kolon + (1 - ar) * zemin;

    /// <summary>Madde 7: μ_kolon = Ar·n/(1+Ar(n−1)), μ_zemin = (1−Ar)/(1+Ar(n−1));
    /// payda ≈ 0 ise (Ar, 1−Ar).</summary>
    public static (double muKolon, double muZemin) GerilmePaylari(double ar, double n)
    {
        // With ar 0.2 and n 3, the denominator is 1.4, so μ_kolon ≈ 0.429 and μ_zemin ≈ 0.571; the
        // two shares always add up to 1.
        double paydali = 1.0 + ar * (n - 1.0);
        // A denominator this close to zero or below it can only come from n well below 1; the code
        // falls back to plain area shares.
        if (paydali <= 1e-12) return (ar, 1 - ar);
        return (ar * n / paydali, (1 - ar) / paydali);
    }

    /// <summary>tan Φ_kompozit = μ_k·tan(Φ_k) + μ_z·tan(Φ_z); φsınırı 0–89°.</summary>
    public static double FiKompozit(double muS, double fiZeminDerece, double muC, double fiKolonDerece)
    {
        // Clamping keeps the tangent finite near 90° and drops negative angles; with μ 0.571 at
        // 30° and 0.429 at 40°, tan Φ ≈ 0.690, so Φ ≈ 34.6°.
        double tz = Math.Tan(Math.Clamp(fiZeminDerece, 0, 89) * Math.PI / 180);
        double tk = Math.Tan(Math.Clamp(fiKolonDerece, 0, 89) * Math.PI / 180);
        return Math.Atan(muS * tz + muC * tk) * 180 / Math.PI;
    }
}
