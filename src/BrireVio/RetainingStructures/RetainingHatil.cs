using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Yığma duvarın tek bir yatay hatıl seviyesi: duvar üstünden derinlik,
/// kesit yüksekliği ve genişliği (m).
/// </summary>
public sealed record HatilSeviyesi(double DerinlikM, double YukseklikM, double GenislikM);

/// <summary>
/// Yığma duvarın YATAY HATILLARI.
///
/// En üst hatıl her zaman vardır; taban hatılı istenirse en altta da bir
/// hatıl eklenir, aradakiler verilen aralıkla yerleşir. Hatıl zemin itkisini
/// AZALTMAZ; duvarın bağımsız bloklara ayrılmasını engeller. Hatıl, ano
/// derzlerinde kesilir.
/// </summary>
public static class RetainingHatil
{
    /// <summary>Hatıl varsayılan düşey aralığı (m).</summary>
    public const double VarsayilanAralikM = 2.0;

    /// <summary>Hatıl en az düşey aralığı (m).</summary>
    public const double EnAzAralikM = 2.0;

    /// <summary>Hatıl varsayılan kesit yüksekliği (m).</summary>
    public const double VarsayilanYukseklikM = 0.25;

    /// <summary>Hatıl en az kesit yüksekliği (m).</summary>
    public const double EnAzYukseklikM = 0.15;

    /// <summary>Aralığı en az değere kırpar; geçersiz değerde en az değer döner.</summary>
    public static double AralikKirp(double aralikM)
    {
        // The result is always at least the minimum; NaN, infinities and values equal to or below
        // the minimum all return the minimum.
        if (!double.IsFinite(aralikM) || !(aralikM > EnAzAralikM))
            return EnAzAralikM;
        return aralikM;
    }

    /// <summary>Kesit yüksekliğini en az değere kırpar; geçersiz değerde en az değer döner.</summary>
    public static double YukseklikKirp(double yukseklikM)
    {
        if (!double.IsFinite(yukseklikM) || !(yukseklikM > EnAzYukseklikM))
            return EnAzYukseklikM;
        return yukseklikM;
    }

    public static double TasGovdeYuksekligi(RetainingWallAlternative wall)
    {
        return RetainingGeometry.TasGovdeYuksekligi(wall);
    }

    /// <summary>
    /// Duvar alternatifi için hatıl seviyeleri; hatıl yoksa ya da duvar tipi
    /// hatıl almıyorsa boş liste döner.
    /// </summary>
    public static List<HatilSeviyesi> Seviyeler(RetainingWallAlternative wall)
    {
        // Only gravity walls with tie beams switched on get levels; every other wall type yields
        // an empty list.
        if (wall.HatilVar && wall.WallType == RetainingWallType.Stone)
        {
            // Base width is floored at 0.05 m. A bottom beam is placed only when there is no
            // concrete base, which then ties the body at its seat.
            return Seviyeler(
                TasGovdeYuksekligi(wall),
                wall.HatilAralikM,
                wall.HatilYukseklikM,
                Math.Max(0.05, RetainingGeometry.BaseWidthFromPolygon(wall)),
                !wall.HasConcreteBase);
        }
        return new List<HatilSeviyesi>();
    }

    /// <summary>
    /// Verilen gövde yüksekliği için hatıl seviyelerini üretir. Aralık ve
    /// yükseklik en az değerlere kırpılır.
    /// </summary>
    public static List<HatilSeviyesi> Seviyeler(double duvarYuksekligiM, double aralikM, double yukseklikM, double genislikM, bool tabanHatili = true)
    {
        var liste = new List<HatilSeviyesi>();
        // Zero, negative or NaN heights give an empty list.
        if (!(duvarYuksekligiM > 0.0))
            return liste;

        double a = AralikKirp(aralikM);
        double y = YukseklikKirp(yukseklikM);
        double g = Math.Max(0.0, genislikM);

        // Kısa duvar tek hatıla sığar.
        if (duvarYuksekligiM <= y + 1.0e-9)
        {
            // A wall no taller than one beam gets a single beam capped at the wall height; a 0.20
            // m wall with 0.25 m beams gets one 0.20 m beam.
            liste.Add(new HatilSeviyesi(0.0, Math.Min(y, duvarYuksekligiM), g));
            return liste;
        }

        // This is the depth of the bottom beam's top edge. Rounding to 6 decimals removes
        // floating-point noise from depths used in comparisons and text.
        double tepedenAltBaz = Math.Round(duvarYuksekligiM - y, 6);

        // En üst hatıl HER ZAMAN var.
        liste.Add(new HatilSeviyesi(0.0, y, g));

        // Ara hatıllar; taban hatılı varsa onun üstünde, yoksa tabandan bir hatıl boyu yukarıda biter.
        double ortaSonu = tabanHatili ? tepedenAltBaz - y : duvarYuksekligiM - 2.0 * y;
        // Intermediate beams sit at depths a, 2a and so on, strictly above the bottom beam. For
        // example, a 6 m wall with a = 2 and y = 0.25 gives depths 0, 2, 4 and 5.75.
        for (double d = a; d < ortaSonu; d += a)
        {
            // Repeated addition drifts, so each depth is rounded before it is stored.
            liste.Add(new HatilSeviyesi(Math.Round(d, 6), y, g));
        }

        // Taban hatılı.
        if (tabanHatili && tepedenAltBaz > 1.0e-9)
            liste.Add(new HatilSeviyesi(tepedenAltBaz, y, g));

        return liste;
    }

    /// <summary>
    /// Hatılların duvar kesitindeki parçaları: her seviyenin orta yüksekliğinde
    /// duvar poligonu yatay kesilir.
    /// </summary>
    public static List<HatilParcasi> Parcalar(RetainingWallAlternative wall)
    {
        var liste = new List<HatilParcasi>();
        var seviyeler = Seviyeler(wall);
        if (seviyeler.Count == 0 || wall.WallPolygon.Count < 3)
            return liste;

        double tepeY = RetainingGeometry.WallTopY(wall);
        foreach (var s in seviyeler)
        {
            // Slices thinner than 0.05 m are treated as 0.05 m so that their area is never zero.
            double h = Math.Max(0.05, s.YukseklikM);
            // Depth is measured down from the top of the wall, so the cut line is the top
            // elevation minus the depth to the beam's mid-height. Levels the polygon does not
            // reach are skipped.
            var (solX, sagX, kesiyor) = RetainingGeometry.YatayKesim(wall, tepeY - s.DerinlikM - h / 2.0);
            if (!kesiyor)
                continue;
            double en = Math.Max(0.0, sagX - solX);
            if (en <= 1.0e-9)
                continue;
            // Area is the width at mid-height times the height. A cut from 0.3 to 1.1 with h =
            // 0.25 gives 0.20 m² centred at x = 0.7.
            liste.Add(new HatilParcasi(s.DerinlikM, s.DerinlikM + h, en * h, 0.5 * (solX + sagX)));
        }
        return liste;
    }

    /// <summary>
    /// Hatıl parçalarının birim ağırlık farkından gelen ek ağırlık ve momentleri;
    /// yalnız z derinliğine kadar olan kısım sayılır.
    /// </summary>
    public static (double Agirlik, double MomentX, double MomentZ) FarkAgirligi(IReadOnlyList<HatilParcasi> parcalar, double dGama, double z = double.PositiveInfinity)
    {
        double agirlik = 0.0;
        double momentX = 0.0;
        double momentZ = 0.0;
        foreach (var p in parcalar)
        {
            double kalinlik = p.AltZ - p.UstZ;
            if (kalinlik <= 1.0e-9)
                continue;
            // Only the part above depth z counts. A beam from 2.00 to 2.25 with z = 2.10 gives
            // ratio 0.4. An infinite z counts every beam in full.
            double oran = Math.Clamp((z - p.UstZ) / kalinlik, 0.0, 1.0);
            if (oran <= 0.0)
                continue;
            double dw = p.AlanM2 * oran * dGama;
            agirlik += dw;
            momentX += dw * p.Xc;
            // The vertical arm is the centre of the counted part; in the example above it is 2.05.
            momentZ += dw * (p.UstZ + 0.5 * oran * kalinlik);
        }
        return (agirlik, momentX, momentZ);
    }

    /// <summary>Derz derinliği bir hatılın kesit aralığına düşüyor mu.</summary>
    public static bool HatilaDenkGeliyor(double derzDerinligiM, IReadOnlyList<HatilSeviyesi> seviyeler)
    {
        foreach (var s in seviyeler)
        {
            // The 1e-9 tolerance makes a joint exactly on a beam's top or bottom edge count as a
            // hit.
            if (derzDerinligiM >= s.DerinlikM - 1.0e-9 && derzDerinligiM <= s.DerinlikM + s.YukseklikM + 1.0e-9)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Hatılların beton ile yığma birim ağırlık farkından gelen ağırlık katkısı (birim boy başına).
    /// </summary>
    public static double AgirlikKatkisiTonMetre(IReadOnlyList<HatilSeviyesi> seviyeler, double betonBirimAgirligi, double yigmaBirimAgirligi)
    {
        // This uses the stored full width, not the polygon cut. A negative difference reduces the
        // total.
        double fark = betonBirimAgirligi - yigmaBirimAgirligi;
        double toplam = 0.0;
        foreach (var s in seviyeler)
            toplam += s.YukseklikM * s.GenislikM * fark;
        return toplam;
    }

    /// <summary>
    /// Ano (kısma) derzi konumları: n ano elemanı → n−1 kesme çizgisi
    /// (0..toplam aralığında, eleman sınırları).
    /// </summary>
    public static List<double> KesmeYerleri(IReadOnlyList<double> anoBoylari)
    {
        var liste = new List<double>();
        double birikimli = 0.0;
        // n lengths give n-1 cumulative cuts; [3, 4, 5] gives 3 and 7. Empty or single-item input
        // gives an empty list.
        for (int i = 0; i < anoBoylari.Count - 1; i++)
        {
            birikimli += anoBoylari[i];
            liste.Add(Math.Round(birikimli, 6));
        }
        return liste;
    }

    /// <summary>Hesap dökümü için hatıl özet metni.</summary>
    public static string Ozet(IReadOnlyList<HatilSeviyesi> seviyeler, IReadOnlyList<double> kesmeYerleri)
    {
        // An empty string means there are no beams, so callers can leave the section out.
        if (seviyeler.Count == 0)
            return string.Empty;
        // Numbers are formatted with the current culture's decimal separator.
        var inv = CultureInfo.CurrentCulture;
        return $"YATAY HATIL: {seviyeler.Count} seviye "
            + $"(duvar üstünden {string.Join(" · ", seviyeler.Select(x => x.DerinlikM.ToString("0.00", inv) + " m"))}), "
            + $"kesit {seviyeler[0].YukseklikM.ToString("0.00", inv)} × {seviyeler[0].GenislikM.ToString("0.00", inv)} m. "
            + "En ÜST hatıl her zaman vardır (bloklara ayrılma tepeden başlar); en altta hatıl yerine "
            + "betonarme temel plağı gövdeyi oturduğu düzlemde bağlar."
            + "\nHatıl, zemin itkisini ya da kayma gerilmesini AZALTMAZ. Yaptığı iş duvarın bağımsız bloklara ayrılmasını engellemek ve derz sürekliliği sağlamaktır; hesaptaki karşılığı, hatıl seviyelerinin iç kayma düzlemi adayları arasından ÇIKARILMASIDIR. Kayma, devrilme ve taşıma gücü tahkikleri hatıldan ETKİLENMEZ."
            + (kesmeYerleri.Count > 0
                ? "\nHatıl, ano derzlerinde KESİLİR (duvar başından "
                    + string.Join(" · ", kesmeYerleri.Select(x => x.ToString("0.00", inv) + " m"))
                    + "). Ano derzi duvarın bilerek AYRILDIĞI yerdir; hatıl orada kesilmezse anoları birbirine bağlar ve ano derzinin farklı oturmaya ve sıcaklığa uyum işlevini BOZAR."
                : "\nAno derzi tanımlanmadığı için hatılda kesme yeri gösterilmemiştir.");
    }

    /// <summary>
    /// Hatılın duvar kesitindeki parçası. UstZ: üst kenar derinliği,
    /// AltZ: alt kenar derinliği, AlanM2: kesit alanı (m²), Xc: ortalama x.
    /// </summary>
    public readonly record struct HatilParcasi(double UstZ, double AltZ, double AlanM2, double Xc);
}
