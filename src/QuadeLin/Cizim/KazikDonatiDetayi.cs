using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Cizim;

/// <summary>
/// Kazık donatı detayı çizim parçaları: bindirmeli halka, spiral, ring ve Z-rot
/// açılımları ile serbest çubuk şekilleri.
/// </summary>
public static class KazikDonatiDetayi
{
    /// <summary>
    /// Bindirmeli halkanın noktaları (cx,cy merkezli): tam tur + bindirme açısı kadar
    /// devam eder; tam turdan önceki serbest açı boyunca yarıçap t kadar yumuşakça
    /// içeri iner, bindirme kısmı içteki yarıçapta kalır. lapAngle: bindirme yay açısı.
    /// </summary>
    public static List<(double x, double y)> BindirmeliHalkaNoktalari(
        double cx, double cy, double radius, double t, double lapDraw, out double lapAngle)
    {
        // Lap arc converted to an angle and clamped to 0.15–π/2 rad, so very short or very long
        // laps stay drawable. The Max guards against a zero radius.
        lapAngle = Math.Clamp(lapDraw / Math.Max(1e-6, radius), 0.15, Math.PI / 2);
        // The inward transition spans 1.5 lap angles, held between 0.6 and 1.2 rad.
        double freeAngle = Math.Clamp(lapAngle * 1.5, 0.6, 1.2);
        double total = 2 * Math.PI + lapAngle;
        // About 180 segments per full turn, never fewer than 180.
        int segs = Math.Max(180, (int)(total / (2 * Math.PI) * 180));
        var pts = new List<(double x, double y)>(segs + 1);
        for (int i = 0; i <= segs; i++)
        {
            double th = total * i / segs;
            double r;
            // The radius stays full until freeAngle before the full turn. Past 2π it stays at
            // radius − t, so the lap runs inside the start of the ring.
            if (th <= 2 * Math.PI - freeAngle) r = radius;
            else if (th >= 2 * Math.PI) r = radius - t;
            else
            {
                double frac = (th - (2 * Math.PI - freeAngle)) / freeAngle;
                // Cosine easing has zero slope at both ends. At frac 0.5, r = radius − t/2.
                r = radius - t * (1 - Math.Cos(frac * Math.PI)) / 2;
            }
            pts.Add((cx + r * Math.Cos(th), cy + r * Math.Sin(th)));
        }
        return pts;
    }

    /// <summary>
    /// Spiral etriyenin açılımı: her tur iki eğik çubukla zikzak olarak çizilir;
    /// ilk turda adım ölçüsü, altta kafes çapı ölçüsü ve açıklama satırları yazılır.
    /// Dönüş: en alt noktanın y'si.
    /// </summary>
    public static double SpiralAcilimi(
        IDonatiKalemi c, DonatiKatmanlari kat, double x, double yUst,
        double kafesCapCm, double adimCm, double fretCapMm,
        double k, int tur = 6,
        IReadOnlyList<string>? ekSatirlar = null)
    {
        double birim = c.BirimMm;
        double yarim = kafesCapCm * k, adimD = adimCm * k;
        for (int i = 0; i < tur; i++)
        {
            // Each turn drops one step. The first bar reaches x + yarim at mid-step, and the
            // second returns to x one step lower.
            double y1 = yUst - i * adimD, y2 = y1 - adimD, yE = y1 - adimD / 2d;
            c.Cubuk(kat.Fret, x, y1, x + yarim, yE, fretCapMm, k);
            c.Cubuk(kat.Fret, x + yarim, yE, x, y2, fretCapMm, k);
            if (i == 0)
            {
                // Step dimension and side label are drawn on the first turn only.
                c.OlcuDusey(kat.Olcu, x - 14 * birim, y2, y1, $"{adimCm:0}", 2.5 * birim);
                c.Metin(kat.Yazi, x - 26 * birim, (y1 + y2) / 2, 1.5 * birim, KDS.kr(), 90);
            }
        }
        double yAlt = yUst - tur * adimD;
        c.OlcuYatay(kat.Olcu, x, x + yarim, yAlt - 20 * birim, $"{kafesCapCm:0}", 1.5 * birim);
        double yaziBoyu = 1.5 * birim; c.Metin(kat.Yazi, x, yAlt - 34 * birim, yaziBoyu, c.C(KDS.kS(), adimCm));
        if (ekSatirlar is not null)
        {
            // Extra lines start two text heights below the caption and step down 1.8 heights each.
            double yk = yAlt - 34 * birim - 2 * yaziBoyu;
            foreach (var satir in ekSatirlar) { c.Metin(kat.Yazi, x, yk, yaziBoyu, satir); yk -= 1.8 * yaziBoyu; }
        }
        return yAlt;
    }

    /// <summary>
    /// Ring etriyesinin açılımı: bindirmeli halka, çap ölçüsü ve poz balonu.
    /// Dönüş: halkanın alt y'si.
    /// </summary>
    public static double RingAcilimi(
        IDonatiKalemi c, DonatiKatmanlari kat, double x, double yUst,
        double ringCapCm, double ringCubukMm, double bindirmeCm,
        double aralikCm, double k, string poz = "2")
    {
        // The circle touches yUst at its top and x at its left edge.
        double birim = c.BirimMm, cap = ringCapCm * k, rt = cap / 2d, yMerkez = yUst - rt, xMerkez = x + rt;
        c.BindirmeliHalka(kat.Ring, kat.Olcu, xMerkez, yMerkez, rt, ringCubukMm, bindirmeCm, k);
        c.OlcuYatay(kat.Olcu, x, x + cap, yUst - cap - 16 * birim, $"{ringCapCm:0}", 1.5 * birim);
        double boyM = KazikDonatiHesabi.RingBoyuM(ringCapCm, bindirmeCm);
        c.Balon(kat.Yazi, xMerkez, yUst - cap - 34 * birim, poz, c.C(KDS.ks(), ringCubukMm, aralikCm), c.C(KDS.kT(), boyM), 1d);
        return yUst - cap;
    }

    /// <summary>
    /// Z-rot açılımı: iki çapraz kol (ikincisi kesişimde kesik çizilir) ve dört düşey
    /// kanca kolu; kol ve genişlik ölçüleri, poz balonu ve gerekirse gerçek aralık notu.
    /// Dönüş: alt kanca ucunun y'si.
    /// </summary>
    public static double ZRotAcilimi(
        IDonatiKalemi c, DonatiKatmanlari kat, double x, double yUst,
        double genislikCm, double aralikCm, double kolCm, double capMm,
        double cizimDusmeCm, double k, string poz = "4", int adet = 2)
    {
        double birim = c.BirimMm;
        // A null Z-rot layer falls back to the ring layer.
        string katman = kat.ZRot ?? kat.Ring;
        // The drawn drop is at least 1 cm, whatever cizimDusmeCm is.
        double gen = genislikCm * k, dusme = Math.Max(1, cizimDusmeCm) * k, kol = kolCm * k;
        double yAlt = yUst - dusme;
        c.Cubuk(katman, x, yUst, x + gen, yAlt, capMm, k);
        double xOrta = x + gen / 2d, yOrta = (yUst + yAlt) / 2d;
        // Half-gap at the crossing: at least 1.2 units, or twice the bar diameter (mm→cm) at scale
        // k.
        double bosluk = Math.Max(1.2 * birim, capMm / 10d * k * 2d);
        double dx = gen, dy = yUst - yAlt, uz = Math.Sqrt(dx * dx + dy * dy);
        double ux = dx / uz, uy = dy / uz;
        // The second diagonal stops bosluk short of the shared midpoint on each side, so it reads
        // as passing under the first.
        c.Cubuk(katman, x + gen, yUst, xOrta + ux * bosluk, yOrta + uy * bosluk, capMm, k);
        c.Cubuk(katman, xOrta - ux * bosluk, yOrta - uy * bosluk, x, yAlt, capMm, k);
        c.Cubuk(katman, x, yUst, x, yUst + kol, capMm, k);
        c.Cubuk(katman, x + gen, yUst, x + gen, yUst + kol, capMm, k);
        c.Cubuk(katman, x, yAlt, x, yAlt - kol, capMm, k);
        c.Cubuk(katman, x + gen, yAlt, x + gen, yAlt - kol, capMm, k);
        c.OlcuDusey(kat.Olcu, x - 14 * birim, yUst, yUst + kol, $"{kolCm:0}", 2.5 * birim);
        c.OlcuDusey(kat.Olcu, x + gen + 14 * birim, yAlt - kol, yAlt, $"{kolCm:0}", 2.5 * birim);
        c.OlcuYatay(kat.Olcu, x, x + gen, yAlt - kol - 20 * birim, $"{genislikCm:0}", 1.5 * birim);
        double yaziBoyu = 1.5 * birim;
        // Length uses the real spacing, not the drawn drop. Example: spacing 30, width 40, legs 10
        // gives 50 + 20 = 70 cm, so 0.70 m.
        double boyM = (Math.Sqrt(aralikCm * aralikCm + genislikCm * genislikCm) + 2 * kolCm) / 100d;
        c.Balon(kat.Yazi, xOrta, yAlt - kol - 36 * birim, poz, c.C(KDS.kt(), adet, capMm, aralikCm), c.C(KDS.kT(), boyM), 1d);
        // This note is written only when the drawing shows a shorter drop than the real spacing.
        if (cizimDusmeCm < aralikCm - 1e-6)
            c.Metin(kat.Yazi, x, yAlt - kol - 62 * birim, yaziBoyu, c.C(KDS.kU(), aralikCm));
        return yAlt - kol;
    }

    /// <summary>Çubuk şekli: düz boy + kanca boyu, poz, adet ve not.</summary>
    public sealed record CubukSekli(string Poz, string Ad, double CapMm, int Adet, double DuzCm, double KancaCm, string Not);

    /// <summary>
    /// Serbest donatı çubuklarının şekilleri: en uzun çubuğa göre ölçeklenen düz çubuk,
    /// varsa kanca ucu, boy yazıları, poz dairesi ve açıklama satırı.
    /// Dönüş: sonraki satırın y'si.
    /// </summary>
    public static double CubukSekilleri(
        IDonatiKalemi c, DonatiKatmanlari kat, double x, double yUst, double genislik,
        IReadOnlyList<CubukSekli> sekiller)
    {
        double birim = c.BirimMm, o = 2.5 * birim;
        // An empty list or tiny lengths give 1 here, which prevents division by zero below.
        double enUzun = Math.Max(1, sekiller.Count == 0 ? 1 : sekiller.Max(s => s.DuzCm));
        double yy = yUst;
        c.Metin(kat.Yazi, x, yy, o, c.C(KDS.ku()));
        yy -= 4 * o;
        foreach (var s in sekiller)
        {
            // Bars scale to the longest one but are never shorter than 15 units.
            double len = Math.Max(15 * birim, genislik * s.DuzCm / enUzun);
            c.Cubuk(kat.Boyuna, x + 9 * birim, yy, x + 9 * birim + len, yy, s.CapMm, 1d);
            if (s.KancaCm > 1e-9)
            {
                // The hook uses the same scale as its bar, clamped to 3–9 units.
                double hk = Math.Clamp(len * s.KancaCm / Math.Max(1, s.DuzCm), 3 * birim, 9 * birim);
                c.Cubuk(kat.Boyuna, x + 9 * birim + len, yy, x + 9 * birim + len, yy + hk, s.CapMm, 1d);
                c.Metin(kat.Olcu, x + 10.5 * birim + len, yy + hk / 2, 1.8 * birim, $"{s.KancaCm:0}");
            }
            c.Metin(kat.Olcu, x + 9 * birim + len / 2 - 3 * birim, yy + 1 * birim, 1.8 * birim, $"{s.DuzCm:0}");
            c.Daire(kat.Yazi, x + 3 * birim, yy, 2.6 * birim);
            // Shifted left 0.3 text height per character to roughly centre the mark in its circle.
            c.Metin(kat.Yazi, x + 3 * birim - s.Poz.Length * o * 0.3, yy - o * 0.36, o * 0.9, s.Poz);
            c.Metin(kat.Yazi, x + 9 * birim, yy - 2.4 * o, 1.8 * birim,
                c.C(KDS.kV(), s.Adet, s.CapMm, s.DuzCm + s.KancaCm, s.Ad) +
                (string.IsNullOrWhiteSpace(s.Not) ? string.Empty : KDS.Eh() + s.Not));
            yy -= 6 * o;
        }
        return yy;
    }
}
