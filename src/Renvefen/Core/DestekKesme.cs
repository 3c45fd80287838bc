/*
 * Computes shear capacity of support elements from a free-text type label. AltTipCoz maps the
 * label to a subtype, and KesitTuru maps that subtype to a circular concrete, rectangular concrete
 * or steel section. The two concrete wrappers derive width, effective depth, gross area and
 * shear-reinforcement area, then delegate to Ts500. CelikKesme is independent and gives the steel
 * plastic shear capacity.
 */
using System;
using System.Globalization;

namespace Renvefen.Core;

/// <summary>Destek elemanlarının kesme dayanımı – TS 500 betonarme ve çelik plastik kesme.</summary>
public static class DestekKesme
{
    /// <summary>
    /// Coefficient on axial stress in Ts500's concrete-contribution multiplier.
    /// </summary>
    public const double EksenelGamma = 0.07;
    public const double OnerilenGammaM0 = 1.0;

    /// <summary>
    /// Checks run in order and the first substring hit wins, so a label containing both "fore" and
    /// "mikro" resolves to ForeKazik; an empty or unmatched label gives Belirtilmedi.
    /// </summary>
    public static DestekAltTipi AltTipCoz(string etiket)
    {
        string n = (etiket ?? string.Empty).Trim().ToLowerInvariant();
        if (n.Length == 0) return DestekAltTipi.Belirtilmedi;
        if (n.Contains("fore") || n.Contains("bored")) return DestekAltTipi.ForeKazik;
        if (n.Contains("mikro") || n.Contains("micropile")) return DestekAltTipi.MikroKazik;
        if (n.Contains("diyafram") || n.Contains("diaphragm")) return DestekAltTipi.DiyaframDuvar;
        if (n.Contains("palplans") || n.Contains("sheet pile")) return DestekAltTipi.CelikPalplans;
        if (n.Contains("berlin")) return DestekAltTipi.BerlinDuvari;
        return DestekAltTipi.Belirtilmedi;
    }

    /// <summary>
    /// Diaphragm walls use a rectangular concrete section, sheet piles and Berlin walls use steel,
    /// and every other subtype, including Belirtilmedi, falls back to a circular concrete section.
    /// </summary>
    public static KesmeKesitTuru KesitTuru(DestekAltTipi t) => t switch
    {
        DestekAltTipi.DiyaframDuvar => KesmeKesitTuru.DikdortgenBetonarme,
        DestekAltTipi.CelikPalplans or DestekAltTipi.BerlinDuvari => KesmeKesitTuru.Celik,
        _ => KesmeKesitTuru.DaireselBetonarme,
    };

    public static bool AralikKilitli(DestekAltTipi t) => t == DestekAltTipi.DiyaframDuvar;

    /// <summary>
    /// Reads the digits right after a leading C: "c30/37" becomes "C30/37", and its digits "30"
    /// give 30. "C", "B25" or "C0" return NaN, which Ts500's fck &gt; 0 check then rejects.
    /// </summary>
    public static double Fck(string sinif)
    {
        var s = (sinif ?? string.Empty).Trim().ToUpperInvariant();
        if (!s.StartsWith('C')) return double.NaN;
        var digits = new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable
            .TakeWhile(System.Linq.Enumerable.Skip(s, 1), char.IsDigit)));
        return double.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out double v) && v > 0 ? v : double.NaN;
    }

    /// <summary>TS 500 – betonarme kiriş/diyafram gövdesi kesme.</summary>
    public static BetonarmeKesmeSonucu Ts500(double bwMm, double dMm, double acMm2, double fckMpa, double fywkMpa,
        double aswMm2, double sMm, double ndKn)
    {
        // Shear reinforcement and axial load may be zero, but missing geometry or concrete
        // strength makes the result invalid.
        if (bwMm <= 0 || dMm <= 0 || acMm2 <= 0 || fckMpa <= 0)
            return new() { Gecerli = false, Hata = Diagnostics.Pick("Girdi eksik.", "Input is incomplete.") };
        double fctk = 0.35 * Math.Sqrt(fckMpa);
        double fctd = fctk / 1.5;
        double fcd = fckMpa / 1.5;
        // A yield strength of zero or less means no stirrup contribution rather than an error.
        double fywd = fywkMpa > 0 ? fywkMpa / 1.15 : 0;
        // Compression in kN becomes N, and tension or negative load is treated as zero so it never
        // lowers capacity.
        double ned = Math.Max(0, ndKn) * 1e3;
        // With Nd = 500 kN and Ac = 100000 mm², the factor is 1 + 0.07·500000/100000 = 1.35. It is
        // floored at 1.
        double eks = Math.Max(1, 1 + EksenelGamma * ned / acMm2);
        double vcr = 0.65 * fctd * bwMm * dMm * eks / 1e3;
        double vc = 0.8 * vcr;
        // The reinforcement term applies only when both Asw and spacing are positive, which also
        // avoids division by zero.
        double vw = aswMm2 > 0 && sMm > 1e-9 ? (aswMm2 / sMm) * fywd * dMm / 1e3 : 0;
        double vmax = 0.22 * fcd * bwMm * dMm / 1e3;
        // Design shear is the concrete plus reinforcement sum, capped by the crushing limit Vmax.
        double vr = Math.Min(vc + vw, vmax);
        return new()
        {
            Gecerli = true, Fck = fckMpa, Fctk = fctk, Fctd = fctd, Fcd = fcd, Fywd = fywd,
            BwMm = bwMm, DMm = dMm, AcMm2 = acMm2, EksenelCarpan = eks,
            AswMm2 = Math.Max(0, aswMm2), VcrKn = vcr, VcKn = vc, VwKn = vw, VmaxKn = vmax, VrKn = vr
        };
    }

    public static BetonarmeKesmeSonucu Ts500Dairesel(double capMm, double k, double fckMpa, double fywkMpa,
        double sargiCapiMm, double sargiAraligiMm, double ndKn)
    {
        // Clamping keeps the effective depth between 1% and 100% of the diameter.
        double kk = Math.Clamp(k, 0.01, 1.0);
        // Counts two legs of the spiral bar crossing the section.
        double aswSpiral = sargiCapiMm > 0 ? 2.0 * Math.PI * sargiCapiMm * sargiCapiMm / 4.0 : 0;
        // The diameter acts as web width, and the full circle area is the gross area for the axial
        // factor.
        return Ts500(capMm, kk * capMm, Math.PI * capMm * capMm / 4.0, fckMpa, fywkMpa, aswSpiral, sargiAraligiMm, ndKn);
    }

    public static BetonarmeKesmeSonucu Ts500Dikdortgen(double kalinlikMm, double pasPayiMm, double fckMpa, double fywkMpa,
        double etriyeCapiMm, double kolSayisiMetrede, double etriyeAraligiMm, double ndKn)
    {
        // Cover must be positive; zero or negative cover is rejected before depth is computed.
        if (pasPayiMm <= 0) return new() { Gecerli = false, Hata = Diagnostics.Pick("Paspayı > 0 olmalı.", "Paspayı must be > 0.") };
        double d = kalinlikMm - pasPayiMm;
        if (d <= 0) return new() { Gecerli = false, Hata = Diagnostics.Pick("d = t − paspayı ≤ 0.", "d = t − paspayı ≤ 0.") };
        double aswEtriye = etriyeCapiMm > 0 && kolSayisiMetrede > 0
            ? kolSayisiMetrede * Math.PI * etriyeCapiMm * etriyeCapiMm / 4.0 : 0;
        // Calculates per metre of wall: width is 1000 mm, and Asw is the bar area times the number
        // of legs per metre.
        return Ts500(1000.0, d, 1000.0 * kalinlikMm, fckMpa, fywkMpa, aswEtriye, etriyeAraligiMm, ndKn);
    }

    public static CelikKesmeSonucu CelikKesme(double avMm2, double fyMpa, double gammaM0)
    {
        if (avMm2 <= 0 || fyMpa <= 0 || gammaM0 <= 0)
            return new() { Gecerli = false, Hata = Diagnostics.Pick("Girdi eksik.", "Input is incomplete.") };
        return new()
        {
            Gecerli = true, AvMm2 = avMm2, FyMpa = fyMpa, GammaM0 = gammaM0,
            VplKn = (avMm2 * fyMpa) / (Math.Sqrt(3.0) * gammaM0) / 1e3
        };
    }
}
