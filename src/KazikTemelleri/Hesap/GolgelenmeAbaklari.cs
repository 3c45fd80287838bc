/*
 * Computes soil stiffness inputs for pile analysis in three independent static classes that share
 * no state. ElastikYatak.Hesapla turns an elastic modulus, plan size, layer thickness, embedment
 * and Poisson ratio into a subgrade reaction modulus by calling SteinbrennerIs and FoxIf and
 * dividing. EsdegerDerinlik.Hesapla builds a per-layer depth offset map, and HesapDerinligi
 * applies that map to a given elevation. GKatsayisi reads a numeric coefficient from a trailing
 * tag in a card name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Hesap;

/// <summary>Elastik yatak reaksiyon modülü sonucu (Steinbrenner + Fox).</summary>
public sealed class ElastikYatakSonucu
{
    /// <summary>
    /// Set true only on the successful path; early exits still fill the inputs and notes but leave
    /// YatakKnM3 at 0.
    /// </summary>
    public bool Hesaplandi { get; set; }
    public double EsKpa { get; set; }
    public double Poisson { get; set; }
    public double HM { get; set; }
    public double BM { get; set; }
    public double LM { get; set; }
    public double DfM { get; set; }
    public double Is { get; set; }
    public double If { get; set; }
    /// <summary>Elastik yatak reaksiyon modülü (kN/m³).</summary>
    public double YatakKnM3 { get; set; }
    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Elastik yatak reaksiyon modülü: Kₛ = Eₛ / (b·(1−ν²)·m·Iₛ·I_f), b = bM/2.
/// </summary>
public static class ElastikYatak
{
    /// <summary>
    /// Multiplier m in the denominator; it also appears in the result note.
    /// </summary>
    public const double SekilCarpani = 4.0;

    /// <summary>Steinbrenner (1934) — temel boyutu, tabaka kalınlığı ve Poisson oranına göre
    /// etki faktörü Iₛ.</summary>
    public static double SteinbrennerIs(double bM, double lM, double hM, double poisson)
    {
        // Half-width is the reference length, and the 1e-6 floors keep the ratios finite for zero
        // inputs. uzunKisa is at least 1 because the longer half-side is max(boyut, lM/2); for
        // example bM=2, lM=4, hM=5 gives boyut=1, uzunKisa=2, derinlikOrani=5.
        double boyut = Math.Max(1e-6, bM / 2.0);
        double uzunKisa = Math.Max(boyut, lM / 2.0) / boyut;
        double derinlikOrani = Math.Max(1e-6, hM / boyut);
        double rUzun = Math.Sqrt(uzunKisa * uzunKisa + 1.0);
        double rDik = Math.Sqrt(uzunKisa * uzunKisa + derinlikOrani * derinlikOrani);
        double rTam = Math.Sqrt(uzunKisa * uzunKisa + derinlikOrani * derinlikOrani + 1.0);

        // Log arguments are floored so degenerate geometry gives a large negative log instead of
        // NaN; the final value is clipped at 0.
        double tutsakTerim = Math.Log(Math.Max(1e-6, (1.0 + rUzun) * rDik
            / (uzunKisa * (1.0 + rTam))));
        double tutsakAktarim = Math.Log(Math.Max(1e-6, (uzunKisa + rUzun)
            * Math.Sqrt(1.0 + derinlikOrani * derinlikOrani) / (uzunKisa + rTam)));
        double esitMukayese = (uzunKisa * tutsakTerim + tutsakAktarim) / Math.PI;
        double formDuzeltmesi = derinlikOrani / (2.0 * Math.PI)
            * Math.Atan(uzunKisa / Math.Max(1e-6, derinlikOrani * rTam));
        // The correction is scaled by (1−2ν)/(1−ν), so at ν=0.5 only esitMukayese remains.
        return Math.Max(0.0, esitMukayese + (1.0 - 2.0 * poisson)
            / Math.Max(1e-6, 1.0 - poisson) * formDuzeltmesi);
    }

    /// <summary>Fox (1948) — temel derinliği için düzeltme faktörü I_f (0..1,5).</summary>
    public static double FoxIf(double aM, double bM, double dfM, double poisson)
    {
        // a is the floored first side and b is forced to at least a, so the side ratios inside the
        // logs are at least 1. Hesapla passes bM and lM here.
        double a = Math.Max(1e-6, aM);
        double b = Math.Max(a, bM);
        // With no embedment the depth factor is 1, meaning no reduction.
        if (dfM <= 0.0)
        {
            return 1.0;
        }

        double c1 = 3.0 - 4.0 * poisson;
        double d1 = 5.0 - 12.0 * poisson + 8.0 * poisson * poisson;
        double e1 = -4.0 * poisson * (1.0 - 2.0 * poisson);
        double f1 = -1.0 + 4.0 * poisson - 8.0 * poisson * poisson;
        double g1 = -4.0 * Math.Pow(1.0 - 2.0 * poisson, 2.0);
        // Depth term m is twice the embedment.
        double m = Math.Max(0.0, 2.0 * dfM);
        double rH1 = Math.Sqrt(a * a + m * m);
        double rH2 = Math.Sqrt(b * b + m * m);
        double rTam = Math.Sqrt(a * a + b * b + m * m);
        double rYatay = Math.Sqrt(a * a + b * b);

        double tH = a * Math.Log((rYatay + b) / a) + b * Math.Log((rYatay + a) / b)
            - Math.Abs((Math.Pow(rYatay, 3) - Math.Pow(a, 3) - Math.Pow(b, 3)) / (3.0 * a * b));
        double tH1 = a * Math.Log((rTam + b) / rH1) + b * Math.Log((rTam + a) / rH2)
            - Math.Abs((Math.Pow(rTam, 3) - Math.Pow(rH2, 3) - Math.Pow(rH1, 3) + Math.Pow(m, 3)) / (3.0 * a * b));
        double lnIssizAlan = m * m / a * Math.Log((b + rH2) * rH1 / ((b + rTam) * m))
            + m * m / b * Math.Log((a + rH1) * rH2 / ((a + rTam) * m));
        double yukseklikFarki = m * m * (rH1 + rH2 - rTam - m) / (a * b);
        double dfManyetik = m * Math.Atan(a * b / (m * rTam));

        double payda = (c1 + d1) * tH;
        // A near-zero denominator returns 1 instead of dividing; otherwise the ratio is clamped to
        // 0..1.5.
        if (Math.Abs(payda) < 1e-6)
        {
            return 1.0;
        }
        return Math.Clamp((c1 * tH + d1 * tH1 + e1 * lnIssizAlan + f1 * yukseklikFarki + g1 * dfManyetik) / payda, 0.0, 1.5);
    }

    public static ElastikYatakSonucu Hesapla(double esKpa, double bM, double lM, double hM, double dfM, double poisson)
    {
        var sonuc = new ElastikYatakSonucu
        {
            EsKpa = esKpa, BM = bM, LM = lM, HM = hM, DfM = dfM, Poisson = poisson,
        };
        // A zero modulus, width or thickness makes the division meaningless, so a note is added
        // and Hesaplandi stays false.
        if (esKpa <= 1e-9 || bM <= 1e-9 || hM <= 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K("baa.bdw.adm"));
            return sonuc;
        }

        sonuc.Is = SteinbrennerIs(bM, lM, hM, poisson);
        sonuc.If = FoxIf(bM, lM, dfM, poisson);
        // b=bM/2 baskın lateral boyutu temsil eder.
        double payda = (bM / 2.0) * (1.0 - poisson * poisson) * SekilCarpani * sonuc.Is * sonuc.If;
        // Catches Is clipped to 0, If clamped to 0, or ν ≥ 1, any of which make the denominator
        // non-positive.
        if (payda <= 1e-9)
        {
            sonuc.Notlar.Add("baa.bdw.adN");
            return sonuc;
        }

        // Example: Es=20000, bM=2, ν=0.3, Is=0.5, If=0.8 give payda = 1·0.91·4·0.5·0.8 = 1.456, so
        // Ks ≈ 13736 kN/m³.
        sonuc.YatakKnM3 = esKpa / payda;
        sonuc.Hesaplandi = true;
        sonuc.Notlar.Add(OrtakDil.K("baa.bdw.adn",
            esKpa, bM / 2.0, 1.0 - poisson * poisson, SekilCarpani, sonuc.Is, sonuc.If, sonuc.YatakKnM3,
            esKpa / 1000.0, poisson, bM, lM, hM, dfM));
        sonuc.Notlar.Add(OrtakDil.K("baa.bdw.adO"));
        return sonuc;
    }
}

/// <summary>
/// Eşdeğer derinlik yöntemi: her tabaka için, üstteki tabakaların birikmiş birim direncine
/// (∫p dz) bu tabakada denk gelen derinlikten tabaka üst kotuna kadar olan ofset.
/// </summary>
public static class EsdegerDerinlik
{
    /// <summary>
    /// Returns an empty map when the profile is absent. The first layer gets offset −(depth of its
    /// top). For each lower layer, its own ultimate resistance is integrated trapezoidally in adimM
    /// steps until it matches the resistance accumulated in the layers above. That equivalent depth
    /// minus the real top depth becomes the offset.
    /// </summary>
    public static Dictionary<ZeminTabakasi, double> Hesapla(ZeminProfili zemin, double capM, double adimM = 0.05)
    {
        var ofset = new Dictionary<ZeminTabakasi, double>();
        if (!zemin.Var)
        {
            return ofset;
        }

        // Top-down order is required because ustLEB accumulates downward.
        var tabakalar = zemin.Tabakalar.OrderByDescending(t => t.UstKotM).ToList();
        double ustKot = zemin.UstKotM;
        double ustLEB = 0.0;
        for (int i = 0; i < tabakalar.Count; i++)
        {
            var t = tabakalar[i];
            double ustGomu = ustKot - t.UstKotM;
            double kalinlik = t.KalinlikM;
            // A rock layer gets an offset that measures depth from its own top, and the loop stops
            // there, so layers below rock have no entry.
            if (t.Sinif == ZeminSinifi.Kaya)
            {
                ofset[t] = -ustGomu;
                break;
            }

            double gamaEf = PyEgrisi.KatmanGamaEf(zemin, t);
            double etki;
            if (i == 0)
            {
                etki = 0.0;
            }
            else
            {
                // Üst tabakaların birikmiş direncine bu tabakada ulaşılan derinlik aranır.
                double birikim = 0.0;
                double yukariTarama = 0.0;
                double onceki = PyEgrisi.PultBirim(t, 0.0, capM, gamaEf);
                // The 200 m cap ends the scan if the resistance never reaches ustLEB. Because the
                // scan is stepwise, the found depth may overshoot by up to one step.
                while (birikim < ustLEB && yukariTarama < 200.0)
                {
                    double yeni = PyEgrisi.PultBirim(t, yukariTarama + adimM, capM, gamaEf);
                    birikim += 0.5 * (onceki + yeni) * adimM;
                    onceki = yeni;
                    yukariTarama += adimM;
                }
                etki = yukariTarama;
            }
            // Example: a layer top 3 m deep with an equivalent depth of 1.8 m gives offset −1.2,
            // so a point 4 m deep is evaluated at 2.8 m.
            ofset[t] = etki - ustGomu;

            // Bu tabakanın kalınlığı boyunca biriken direnç alttaki tabakaya aktarılır.
            double tabakaTarama = 0.0;
            double og = etki;
            double onceki2 = PyEgrisi.PultBirim(t, etki, capM, gamaEf);
            // The last step is shortened so exactly the layer thickness is integrated; the 1e-9
            // tolerance avoids a further tiny step.
            while (og < etki + kalinlik - 1e-9)
            {
                double h = Math.Min(adimM, etki + kalinlik - og);
                double yeni2 = PyEgrisi.PultBirim(t, og + h, capM, gamaEf);
                tabakaTarama += 0.5 * (onceki2 + yeni2) * h;
                onceki2 = yeni2;
                og += h;
            }
            ustLEB += tabakaTarama;
        }
        return ofset;
    }

    /// <summary>Hesap derinliği = (üst kot − kot) + kottaki tabakanın ofseti; negatif değer
    /// sıfıra çekilir.</summary>
    public static double HesapDerinligi(ZeminProfili zemin, Dictionary<ZeminTabakasi, double> ofset, double kotM)
    {
        // Depth below the profile top plus the offset of the layer at that elevation. With no
        // layer or no entry the plain depth is used; negative results become 0.
        double d = zemin.UstKotM - kotM;
        var t = zemin.KottakiTabaka(kotM);
        if (t != null && ofset.TryGetValue(t, out var o))
        {
            d += o;
        }
        return Math.Max(0.0, d);
    }
}

/// <summary>Kart adının sonundaki "(k değeri: x.x)" etiketini okur; ondalık ayırıcı olarak
/// '.' ve ',' kabul edilir.</summary>
public static class GKatsayisi
{
    /// <summary>
    /// The pattern is anchored at the end of the name. It accepts "değeri" or "degeri", an optional
    /// sign, and '.' or ',' as the decimal separator.
    /// </summary>
    private static readonly Regex ReEk = new(
        @"\(\s*k\s+de[ğg]eri:\s*(?<d>[-+]?\d+(?:[.,]\d+)?)\s*\)\s*$",
        RegexOptions.CultureInvariant);

    /// <summary>
    /// Returns the coefficient and whether a tag was recognised; an empty name or no match gives
    /// (1, false).
    /// </summary>
    public static (double Katsayi, bool Var) Oku(string ad)
    {
        if (string.IsNullOrWhiteSpace(ad))
        {
            return (1.0, false);
        }
        var eslesme = ReEk.Match(ad);
        if (!eslesme.Success)
        {
            return (1.0, false);
        }
        if (!eslesme.Groups["baa.bdw.ado"].Success)
        {
            return (1.0, true);
        }
        // Ayrıştırma kültürden bağımsızdır.
        double k = double.Parse(eslesme.Groups["baa.bdw.ado"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
        // Values that are not positive or are 10 or above are rejected as (1, false).
        if (k <= 1e-9 || k >= 10.0)
        {
            return (1.0, false);
        }
        return (k, true);
    }

    /// <summary>Etiketteki katsayıyı döner; etiket yoksa ya da geçersizse 1,0.</summary>
    public static double Katsayi(string ad) => Oku(ad).Katsayi;
}
