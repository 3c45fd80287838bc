/*
 * Builds a table of candidate longitudinal bar layouts for a circular pile. For each standard bar
 * diameter it finds how many bars fit on the cage circle with the required clear spacing, the
 * resulting steel area and ratio, and the bar count a minimum ratio calls for. Tablo gets its
 * counts from EnCokCubuk and its spacing from NetAralikCm, and both take the cage radius from
 * CemberYaricapiCm. Metin turns Tablo's rows into text lines and adds the standard tie diameters
 * and pitches.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace KazikTemelleri.Domain;

/// <summary>Kazık boyuna donatı ve fret standart çapları + donatı tablosu üretici.
/// Her boyuna çap için çembere sığan en çok adet, As, oran ve gereken adet önerisi üretilir.
/// Çember yarıçapı Rc = r − c − φ_f − φ_s/2 (r=Ø_b/2).</summary>
public static class DonatiUygulama
{
    // Boyuna çap listesi
    public static readonly double[] BoyunaCaplarMm = { 12, 14, 16, 18, 20, 22, 25, 26, 28, 30, 32 };
    public static readonly double[] FretCaplarMm = { 8, 10, 12, 14, 16 };
    public static readonly double[] FretAdimlariCm = { 5, 7.5, 10, 12.5, 15, 17.5, 20 };

    /// <summary>
    /// Converts mm to cm, so a 20 mm bar gives π·2²/4 ≈ 3.142 cm².
    /// </summary>
    public static double TekAlanCm2(double capMm) => Math.PI * Math.Pow(capMm / 10d, 2) / 4d;

    /// <summary>Çember yarıçapı (cm).</summary>
    public static double CemberYaricapiCm(double capM, double paspayiCm, double fretCapiMm, double cubukCapiMm)
    {
        double r = capM * 100d / 2d;
        // Subtracts the cover and the full tie diameter (mm/10), and half the bar diameter
        // (mm/20), so the radius runs to the bar centres. Example: 0.8 m pile, 7.5 cm cover, Ø10
        // tie, Ø20 bar gives 40 − 7.5 − 1 − 1 = 30.5 cm.
        return r - paspayiCm - fretCapiMm / 10d - cubukCapiMm / 20d;
    }

    /// <summary>Çembere sığan en çok boyuna çubuk sayısı; net boşluk ≥ max(boyuna çap, enAz).
    /// Çember yarıçapı yetersizse 0.</summary>
    public static int EnCokCubuk(double capM, double paspayiCm, double fretCapiMm, double cubukCapiMm,
                                 double enAzNetAralikCm = 4.0)
    {
        double rc = CemberYaricapiCm(capM, paspayiCm, fretCapiMm, cubukCapiMm);
        if (rc <= 0.1) return 0;
        double dcm = cubukCapiMm / 10d;
        // v is half the centre-to-centre chord (bar plus clear gap) over rc, which is sin(π/n), so
        // n ≤ π/asin(v). With rc = 30.5, d = 2 and gap max(2, 4) = 4, v ≈ 0.0984 and π/asin(v) ≈
        // 31.9, giving 31 bars.
        double v = (dcm + Math.Max(dcm, enAzNetAralikCm)) / (2d * rc);
        // A chord as long as the diameter means no usable ring, and asin has no real value above
        // 1.
        if (v >= 1.0) return 0;
        int nmax = (int)Math.Floor(Math.PI / Math.Asin(v));
        return Math.Max(0, nmax);
    }

    /// <summary>Net boşluk (cm) — n adette ekvidistant donatı aralığı.</summary>
    public static double NetAralikCm(double capM, double paspayiCm, double fretCapiMm, double cubukCapiMm, int adet)
    {
        // With fewer than two bars there is no neighbour, so the spacing is infinite, and Metin
        // prints "—" for it.
        if (adet < 2) return double.PositiveInfinity;
        double rc = CemberYaricapiCm(capM, paspayiCm, fretCapiMm, cubukCapiMm);
        if (rc <= 0.1) return -1;
        // The chord between adjacent centres minus one bar diameter. For 31 bars on rc = 30.5 this
        // is 61·sin(π/31) − 2 ≈ 4.17 cm.
        return 2 * rc * Math.Sin(Math.PI / adet) - cubukCapiMm / 10d;
    }

    /// <summary>Donatı tablosu satırları: her boyuna çap için en çok adet ve gereken adet önerisi.</summary>
    public static List<DonatiTabloSatiri> Tablo(
        double capM, double paspayiCm, double fretCapiMm, double ronMin,
        int enAzAdet = 6, double enAzNetAralikCm = 4.0)
    {
        var liste = new List<DonatiTabloSatiri>();
        double alan = Math.PI * Math.Pow(capM * 100d, 2) / 4d;
        // A zero diameter gives an empty table.
        if (alan <= 1e-9) return liste;

        foreach (double cap in BoyunaCaplarMm)
        {
            var s = new DonatiTabloSatiri { CapMm = cap, TekAlanCm2 = TekAlanCm2(cap) };
            int nmax = EnCokCubuk(capM, paspayiCm, fretCapiMm, cap, enAzNetAralikCm);
            s.EnCokAdet = nmax;

            // Rows below the minimum count keep only the diameter, single-bar area, maximum count
            // and note. Their ratio, required and spacing fields are left unset.
            if (nmax < enAzAdet)
            {
                s.Not = nmax == 0 ? "Fret boşluğuna sığmıyor n≥enAz" : $"Fret ile sınırlı n={nmax} < {enAzAdet} (enAz)";
                liste.Add(s);
                continue;
            }
            s.EnCokAsCm2 = nmax * s.TekAlanCm2;
            s.EnCokOran = s.EnCokAsCm2 / alan;
            s.NetAralikCm = NetAralikCm(capM, paspayiCm, fretCapiMm, cap, nmax);

            // Öneri: ρ_min · alan → gereken adet (yukarı yuvarla); ≥ enAz; ≤ n_max ise kabul
            int ideal = (int)Math.Ceiling(ronMin * alan / s.TekAlanCm2);
            // Example: a 0.8 m pile at ρ = 1% with Ø22 needs 16π/1.21π ≈ 13.2, rounded up to 14,
            // which is above the minimum of 6.
            ideal = Math.Max(ideal, enAzAdet);
            // When the required count exceeds the maximum, the required fields stay unset and the
            // note reports both counts.
            if (ideal <= nmax)
            {
                s.GerekenAdet = ideal;
                s.GerekenAsCm2 = ideal * s.TekAlanCm2;
                s.GerekenOran = s.GerekenAsCm2 / alan;
                s.Not = "Fret de aynı daire → TS şartı sağlar";
            }
            else
            {
                s.Not = OrtakDil.K("TS için n={0} gerek; fret ile sınırlı n_max={1} (eş.467)", new object[] { ideal, nmax });
            }
            liste.Add(s);
        }
        return liste;
    }

    public static List<string> Metin(
        double capM, double paspayiCm, double fretCapiMm, double ronMin,
        int enAzAdet = 6, double enAzNetAralikCm = 4.0)
    {
        var satirlar = new List<string>
        {
            $"Donatı tablosu (kazık Ø{capM*100:F0}, pas. {paspayiCm:F1}, fret Ø{fretCapiMm:F0}, ρ={ronMin*100:F1}%, enAz n={enAzAdet}, enAz net≥{enAzNetAralikCm:F1} cm",
            "────────────────────────────────────────────────────────────────────────────────────────",
        };
        var tablo = Tablo(capM, paspayiCm, fretCapiMm, ronMin, enAzAdet, enAzNetAralikCm);
        foreach (var s in tablo)
        {
            // Each column falls back to "—" when its value is not positive, or for spacing also
            // not finite.
            satirlar.Add(
                $" │ {s.CapMm,5:F0} │ {s.TekAlanCm2,9:F3} │ {s.EnCokAdet,11} │ " +
                $"{(s.EnCokOran>0? $"%{s.EnCokOran*100:F3}":"—"),7} │ " +
                $"{(s.GerekenAdet>0? s.GerekenAdet.ToString() : "—"),15} │ " +
                $"{(s.GerekenAsCm2>0? s.GerekenAsCm2.ToString("F2") : "—"),8} │ " +
                $"{(s.GerekenOran>0? $"%{s.GerekenOran*100:F3}":"—"),7} │ " +
                $"{(double.IsFinite(s.NetAralikCm) && s.NetAralikCm>0? s.NetAralikCm.ToString("F2") : "—"),10} │ " +
                s.Not);
        }
        satirlar.Add("");
        // These suggestions come from the fixed arrays and do not depend on the inputs.
        satirlar.Add(
            $"Fret Ø önerisi: {string.Join(", ", FretCaplarMm.Select(c => $"Ø{c:F0}"))}  |  Fret adım: {string.Join(", ", FretAdimlariCm.Select(a => $"{a:F1} cm"))}.");
        satirlar.Add(OrtakDil.K("enAz boyuna (Ø) ≤ net aralık ≤ dağ. önerisi: art arda = Ø_b → net = Ø_b.  enAzNetAralikCm = {0:F1} cm.", new object[] { enAzNetAralikCm }));
        return satirlar;
    }
}
