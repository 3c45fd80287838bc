using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Barbakan (weep hole) row: the hole runs from (X0, Y0) on the front face to (X1, Y1) on
/// the rear face; Kaydirma is the row's horizontal shift when staggered.</summary>
public sealed record RetainingBarbakan(double X0, double Y0, double X1, double Y1, double Kaydirma);

/// <summary>
/// Donatı pozları (metraj listesi), donatı grupları ve izinli çaplar, aralık yuvarlama, drenaj
/// borusu ve barbakan yerleşimi ile beton/grobeton/kalıp/donatı metrajı.
/// </summary>
public static class RetainingDonati
{
    public sealed record Konum(string Kod, string Ad);

    public sealed record Grup(string Kod, string Ad, IReadOnlyList<Konum> Konumlar);

    /// <summary>Donatı grupları ve ayarlardaki çap tablosunun sütunları (konumlar).</summary>
    public static IReadOnlyList<Grup> Gruplar { get; } = new[]
    {
        new Grup("GOVDE", "Gövde", new[] { new Konum("ON", "Ön yüz"), new Konum("ARKA", "Arka yüz"), new Konum("YATAY", "Yatay") }),
        new Grup("TEMEL", "Temel", new[] { new Konum("UST", "Üst yüz"), new Konum("ALT", "Alt yüz"), new Konum("DAGITMA", "Dağıtma") }),
        new Grup("PAYANDA", "Payanda", new[] { new Konum("ANA", "Ana donatı"), new Konum("ON_ANA", "Ön ana donatı"), new Konum("ETRIYE", "Etriye") }),
        new Grup("YAD", "Yük azaltma döşemesi", new[] { new Konum("UST", "Üst yüz"), new Konum("ALT", "Alt yüz") }),
    };

    /// <summary>Çap tablolarında gösterilen standart çaplar (mm).</summary>
    public static IReadOnlyList<int> StandartCaplar { get; } = new[] { 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36 };

    public static string GrupAdi(string kod)
    {
        var g = Gruplar.FirstOrDefault(x => x.Kod == kod);
        if (g != null) return g.Ad;
        return kod switch
        {
            "FILIZ" => "Filiz",
            "CIROZ" => "Çiroz",
            _ => kod ?? string.Empty,
        };
    }

    private static IReadOnlyList<int> CapListesi(string? metin)
        => (metin ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(s => int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int c) ? c : 0)
            .Where(c => c > 0).Distinct().OrderBy(c => c).ToList();

    /// <summary>
    /// Bir grup ve konum için izinli çaplar: ayarlardaki "grup|konum" seçimi varsa o, yoksa grubun
    /// varsayılan çap listesi. Boş liste kısıtsız demektir.
    /// </summary>
    public static IReadOnlyList<int> IzinliCaplar(RetainingModuleSettings settings, string grup, string konum)
    {
        if (settings.DonatiCapIzinleri != null && settings.DonatiCapIzinleri.TryGetValue(grup + "|" + konum, out var secim))
            return CapListesi(secim);
        return grup switch
        {
            "GOVDE" => CapListesi(settings.DonatiCaplariDuvar),
            "TEMEL" => CapListesi(settings.DonatiCaplariTemel),
            "YAD" => CapListesi(settings.DonatiCaplariPalye),
            "PAYANDA" => CapListesi(settings.DonatiCaplariPayanda),
            _ => Array.Empty<int>(),
        };
    }

    /// <summary>Aralığı (cm) aşağı yuvarlar: tam santimetreye ya da istenirse 5 cm katına.</summary>
    public static double AralikYuvarla(double aralikCm, bool besKati)
    {
        if (!double.IsFinite(aralikCm) || aralikCm <= 0) return 0;
        double adim = besKati ? 5.0 : 1.0;
        return Math.Floor(aralikCm / adim + 1e-9) * adim;
    }

    /// <summary>Uygulanabilir en küçük aralık (cm): 8 cm, 5 cm katlarında 10 cm.</summary>
    public static double EnKucukAralik(bool besKati) => besKati ? 10.0 : 8.0;

    public static string Anahtar(RcElemanDetay e, RcYuzTasarim y) => $"{e.Eleman}|{e.Dogrultu}|{y.Yuz}";

    /// <summary>Kullanıcının bir yüz için seçtiği çap/aralığı kaydeder; çap 0 seçimi siler.</summary>
    public static void SecimKaydet(RetainingWallAlternative wall, string anahtar, int capMm, double aralikCm)
    {
        wall.DonatiSecimleri ??= new List<RetainingDonatiSecimi>();
        wall.DonatiSecimleri.RemoveAll(s => s.Anahtar == anahtar);
        if (capMm > 0 && aralikCm > 0)
            wall.DonatiSecimleri.Add(new RetainingDonatiSecimi { Anahtar = anahtar, CapMm = capMm, AralikCm = aralikCm });
    }

    private static string GrupKodu(string eleman)
    {
        string e = (eleman ?? string.Empty).ToUpperInvariant();
        if (e.StartsWith("PAYANDA", StringComparison.Ordinal)) return "PAYANDA";
        if (e.StartsWith("YÜK AZALTMA", StringComparison.Ordinal)) return "YAD";
        if (e.StartsWith("GÖVDE", StringComparison.Ordinal) || e.StartsWith("BİNDİRME", StringComparison.Ordinal)) return "GOVDE";
        return "TEMEL";
    }

    private static (string Kod, string Ad) KonumKodu(string grup, string yuz, string rol)
    {
        string y = (yuz ?? string.Empty).ToUpperInvariant();
        bool ana = (rol ?? string.Empty).StartsWith("ANA", StringComparison.Ordinal);
        switch (grup)
        {
            case "PAYANDA":
                return y.StartsWith("ÇEKME", StringComparison.Ordinal) || ana ? ("ANA", "Ana donatı") : ("ETRIYE", "Etriye");
            case "GOVDE":
                if (!ana && (rol ?? string.Empty).StartsWith("DAĞITMA", StringComparison.Ordinal)) return ("YATAY", "Yatay");
                return y.StartsWith("ÖN", StringComparison.Ordinal) ? ("ON", "Ön yüz") : ("ARKA", "Arka yüz");
            case "YAD":
                return y.StartsWith("ÜST", StringComparison.Ordinal) ? ("UST", "Üst yüz") : ("ALT", "Alt yüz");
            default:
                if (!ana && (rol ?? string.Empty).StartsWith("DAĞITMA", StringComparison.Ordinal)) return ("DAGITMA", "Dağıtma");
                return y.StartsWith("ÜST", StringComparison.Ordinal) ? ("UST", "Üst yüz") : ("ALT", "Alt yüz");
        }
    }

    /// <summary>
    /// Betonarme detay sonucundan donatı pozları: her eleman yüzü bir poz olur; çap/aralık
    /// tasarımın önerisinden, kullanıcının kayıtlı seçimi varsa ondan alınır. Boy, eleman boyu
    /// artı bir 40Φ kenetlenme payıdır.
    /// </summary>
    public static IReadOnlyList<RetainingDonatiPoz> Pozlar(RetainingWallAlternative wall, RcDetaySonucu detay, RetainingModuleSettings settings)
    {
        var liste = new List<RetainingDonatiPoz>();
        if (detay == null || !detay.Basarili || detay.Elemanlar == null) return liste;
        int no = 1;
        foreach (var e in detay.Elemanlar)
        {
            if (e.Yuzler == null) continue;
            foreach (var y in e.Yuzler)
            {
                string anahtar = Anahtar(e, y);
                var secim = wall.DonatiSecimleri?.FirstOrDefault(s => s.Anahtar == anahtar && s.CapMm > 0 && s.AralikCm > 0);
                int cap; double aralik; bool kullanici = secim != null;
                if (kullanici) { cap = secim!.CapMm; aralik = secim.AralikCm; }
                else if (!RetainingDonatiSecimi.Cozumle(y.Tasarim?.Donati, out cap, out aralik)) continue;
                double asSag = RetainingDonatiSecimi.AsCm2PerM(cap, aralik);
                double asGer = Math.Max(0, y.Tasarim?.AsGerekli ?? 0);
                double asMin = Math.Max(0, y.Tasarim?.AsMin ?? 0);
                bool yeterli = asSag + 1e-6 >= Math.Max(asGer, asMin);
                string grup = GrupKodu(e.Eleman);
                var (konumKod, konumAd) = KonumKodu(grup, y.Yuz, y.Rol);
                double boy = Math.Max(0, e.Uzunluk) + 40.0 * cap / 1000.0;
                double kg = 0.00617 * cap * cap;
                string denetim = string.Format(CultureInfo.InvariantCulture, "As = {0:0.00} {1} {2:0.00} cm²/m",
                    asSag, yeterli ? "≥" : "<", Math.Max(asGer, asMin));
                liste.Add(new RetainingDonatiPoz(no++, e.Eleman, e.Dogrultu, y.Yuz, y.Rol, cap, aralik, asSag, asGer, asMin,
                    yeterli, denetim, kullanici, boy, kg,
                    Grup: grup, KonumKod: konumKod, KonumAd: konumAd, AsHesap: asGer,
                    Md: y.Tasarim?.Md ?? 0, Vd: y.Tasarim?.Vd ?? 0, H: grup == "PAYANDA" ? e.Uzunluk : 0, D: e.D,
                    ZonAltM: y.ZonAltM, ZonUstM: y.ZonUstM));
            }
        }
        return liste;
    }

    /// <summary>
    /// Metre başına metraj: gövde kesit alanı (beton / taş / gabion / donatılı dolgu), taban
    /// altına grobeton, betonarme yüzlerin kalıbı ve pozlardan donatı ağırlığı.
    /// </summary>
    public static RetainingMetraj Metraj(RetainingWallAlternative wall, RetainingModuleSettings settings, IReadOnlyList<RetainingDonatiPoz>? pozlar)
    {
        var notlar = new List<string>();
        var poly = wall.WallPolygon ?? new List<RPoint>();
        double beton = poly.Count >= 3 ? Math.Abs(RetainingGeometry.PolygonAreaCentroid(poly).Area) : 0;
        double taban = poly.Count >= 3 ? Math.Max(0, RetainingGeometry.BaseWidthFromPolygon(wall)) : 0;
        bool betonTemel = wall.WallType == RetainingWallType.ReinforcedConcrete
            || (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase);
        double grobeton = betonTemel ? taban * Math.Max(0, settings.GrobetonKalinligi) : 0;

        double kalip = 0;
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && poly.Count >= 3)
        {
            // Every face that is not horizontal needs formwork.
            for (int i = 0; i < poly.Count; i++)
            {
                var a = poly[i]; var b = poly[(i + 1) % poly.Count];
                double dx = b.X - a.X, dy = b.Y - a.Y;
                if (Math.Abs(dy) > 1e-6) kalip += Math.Sqrt(dx * dx + dy * dy);
            }
        }
        else if (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase)
            kalip = 2 * Math.Max(0, wall.ConcreteBaseThickness);

        double donatiKg = 0;
        if (pozlar != null)
        {
            foreach (var p in pozlar)
            {
                double adetM = p.PayandaAna
                    ? p.PayandaAdet / Math.Max(0.5, wall.RearButtressSpacing)
                    : (p.AralikCm > 0 ? 100.0 / p.AralikCm : 0);
                donatiKg += adetM * p.Boy * p.KgPerM;
            }
            donatiKg *= Math.Max(1.0, settings.DonatiBindirmePayi);
        }
        else if (betonTemel)
            notlar.Add(OrtakDil.Sec("Donatı pozları hesaplanmadı; donatı metraja katılmadı.", "Bar positions not computed; rebar left out of the quantities."));
        return new RetainingMetraj(beton, grobeton, kalip, donatiKg, pozlar ?? Array.Empty<RetainingDonatiPoz>(), notlar);
    }

    /// <summary>
    /// Drenaj borusu: topuk arkasında, taban kotundan ayardaki yükseklikte; (X, Y, yarıçap).
    /// Boru kapalıysa ya da duvar gabion/donatılı zemin ise null.
    /// </summary>
    public static (double X, double Y, double R)? DrenajBorusu(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        if (!settings.DrenajBorusuVar || wall.WallPolygon == null || wall.WallPolygon.Count < 3) return null;
        if (wall.WallType is RetainingWallType.Gabion or RetainingWallType.ReinforcedSoil) return null;
        double r = Math.Max(0.02, settings.DrenajBorusuCapMm / 2000.0);
        var (_, maxX, minY, _) = RetainingGeometry.WallBounds(wall);
        return (maxX + 0.10 + r, minY + Math.Max(0, settings.DrenajBorusuKotu) + r, r);
    }

    /// <summary>
    /// Barbakan sıraları: ön zeminin ilk sıra kotu kadar üstünden duvar üstüne kadar düşey aralıkla;
    /// şaşırtmalı yerleşimde her ikinci sıra yarım yatay aralık kaydırılır.
    /// </summary>
    public static IReadOnlyList<RetainingBarbakan> Barbakanlar(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var liste = new List<RetainingBarbakan>();
        if (!settings.BarbakanVar || wall.WallPolygon == null || wall.WallPolygon.Count < 3) return liste;
        if (wall.WallType is RetainingWallType.Gabion or RetainingWallType.ReinforcedSoil) return liste;
        double ust = RetainingGeometry.WallTopY(wall);
        double onZemin = ust - RetainingGeometry.PassiveSurfaceDepth(wall);
        double ara = Math.Max(0.3, settings.BarbakanDuseyAralik);
        double yatay = Math.Max(0.3, settings.BarbakanYatayAralik);
        int sira = 0;
        for (double y = onZemin + Math.Max(0, settings.BarbakanIlkSiraKotu); y < ust - 0.15 && sira < 100; y += ara, sira++)
        {
            double x0 = RetainingGeometry.PassiveBoundaryXAtY(wall, y);
            double x1 = RetainingGeometry.RetainedBoundaryXAtY(wall, y);
            if (!(x1 > x0)) continue;
            double kay = settings.BarbakanSasirtmali && sira % 2 == 1 ? yatay / 2 : 0;
            // The hole falls slightly to the front so it drains.
            liste.Add(new RetainingBarbakan(x0, y, x1, y + 0.02 * (x1 - x0), kay));
        }
        return liste;
    }

    /// <summary>Drenaj düzeninin rapor paragrafı.</summary>
    public static string DrenajParagrafi(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var parcalar = new List<string>();
        if (DrenajBorusu(wall, settings) is { } boru)
            parcalar.Add(OrtakDil.K("Topuk arkasında, taban kotundan {0:0.00} m yukarıda Φ{1:0} mm delikli drenaj borusu (geotekstil sarılı çakıl filtre içinde)",
                settings.DrenajBorusuKotu, settings.DrenajBorusuCapMm));
        var bb = Barbakanlar(wall, settings);
        if (bb.Count > 0)
            parcalar.Add(OrtakDil.K("{0} sıra Φ{1:0} mm barbakan (yatay {2:0.00} m, düşey {3:0.00} m{4}); filtre: {5}",
                bb.Count, settings.BarbakanCapMm, settings.BarbakanYatayAralik, settings.BarbakanDuseyAralik,
                settings.BarbakanSasirtmali ? OrtakDil.Sec(", şaşırtmalı", ", staggered") : "", settings.BarbakanFiltre));
        if (parcalar.Count == 0)
            return OrtakDil.Sec("Drenaj elemanı tanımlanmadı.", "No drainage elements defined.");
        return string.Join("; ", parcalar) + ".";
    }
}
