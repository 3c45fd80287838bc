/*
 * Checks where pile loads sit against a foundation polygon. It counts the loads outside the
 * polygon, finds the offset of the load-weighted centre from the polygon's bounding-box centre,
 * and counts how many loads fall inside once that offset is removed. From these counts it sets a
 * frame-suspicion flag and a reliability flag and adds notes to a fresh result object. In the same
 * file, ZarfDosyasi parses a text table of elevation or depth against one value per record into a
 * ZarfTakimi, with rows sorted by descending depth.
 */
namespace KazikTemelleri.Hesap;

using QuadeLin.Ortak;
using KazikTemelleri.Plan;

/// <summary>
/// Kazık yük listesinin temel poligonuna göre konum denetimi. Dışarıda kalan
/// yükleri, ağırlıklı merkezin poligon merkezinden kaçıklığını ve bu kaçıklık
/// düşüldükten sonra içeri giren kazık sayısını çıkarır.
/// </summary>
public static class YukKonumDenetimi
{
    /// <summary>
    /// Guvenilir is set true only when the result's DisaridaOran is at or below this share.
    /// </summary>
    public const double GuvenilmezOran = 0.20;

    public static KonumDenetimSonucu Denetle(IReadOnlyList<(double KolonX, double KolonY, double KnPozitif)> yukler,
        IReadOnlyList<Nk> poligon)
    {
        var r = new KonumDenetimSonucu();
        // Fewer than three vertices cannot enclose an area. In that case the method returns with
        // only one note, and Hesaplandi keeps its default value.
        if (yukler == null || yukler.Count == 0 || poligon == null || poligon.Count < 3)
        {
            r.Notlar.Add(TMYk.B("44TKteUKEQnR9IDTpNPqDTQIGFCLCSgZ7RLUbN894RLGqslpO7VlsOvEcQ==", 809825349));
            return r;
        }
        r.Hesaplandi = true;
        r.ToplamAdet = yukler.Count;

        var sk = Geometri.SinirKutusu(poligon);
        // The reference centre is the midpoint of the bounding box, not the area centroid. For x
        // from 0 to 10 and y from 0 to 4 it is (5, 2).
        double cx = (sk.minX + sk.maxX) / 2.0, cy = (sk.minY + sk.maxY) / 2.0;
        double ax = sk.maxX - sk.minX, ay = sk.maxY - sk.minY;

        // Ağırlıklı merkez + dışarı Kn'i.
        double si = 0;
        double mx = 0, my = 0;
        foreach (var (kx, ky, kn) in yukler)
        {
            // The weight is the absolute value of Kn, so loads of opposite sign do not cancel. For
            // example, 100 kN at x = 0 and 300 kN at x = 4 give a weighted x of 3.
            double w = Math.Abs(kn);
            r.ToplamKn += Math.Abs(kn);
            si += w;
            mx += w * kx;
            my += w * ky;
            if (!Geometri.Iceride(new Nk(kx, ky), poligon))
            {
                r.DisaridaAdet++;
                r.DisaridaKn += Math.Abs(kn);
                // The distance is measured to the nearest polygon edge. It is kept only for
                // outside loads, so EnBuyukUzaklikM stays 0 when every load is inside.
                r.EnBuyukUzaklikM = Math.Max(r.EnBuyukUzaklikM, PoligonaUzaklik(kx, ky, poligon));
            }
        }
        // When every Kn is zero, the sums are not divided and stay 0, so the offset becomes the
        // negated box centre.
        if (si > 1e-9)
        {
            mx /= si;
            my /= si;
        }
        r.KacikXM = mx - cx;
        r.KacikYM = my - cy;

        int icerideSayisi = 0;
        foreach (var (kx, ky, _) in yukler)
        {
            // Each load is moved back by the offset, which puts the weighted centre on the box
            // centre. The shifted points are then tested for being inside again.
            if (Geometri.Iceride(new Nk(kx - r.KacikXM, ky - r.KacikYM), poligon))
                icerideSayisi++;
        }
        r.OtelemeSonrasiIceriAdet = icerideSayisi;

        // These are the spreads of the load coordinates on x and y, compared below with the
        // polygon's box sides.
        double xist = yukler.Max(v => v.KolonX) - yukler.Min(v => v.KolonX);
        double yist = yukler.Max(v => v.KolonY) - yukler.Min(v => v.KolonY);
        bool topAstiBb = false;
        if (ax > 1e-6 && ay > 1e-6)
        {
            double oIstX = xist / ax, oIstY = yist / ay;
            // The check requires both ratios to lie strictly between 0.30 and 2.5, meaning the
            // load layout is roughly the size of the polygon. It is skipped, leaving the flag
            // false, when the box is degenerate on either axis.
            topAstiBb = oIstX > 0.30 && oIstX < 2.5 && oIstY > 0.30 && oIstY < 2.5;
        }
        int yaslanan = r.ToplamAdet - r.DisaridaAdet;
        // All of the following must hold: at least one load is outside, the sizes are comparable,
        // the shift raises the inside count, at least 80 % of loads are inside after the shift,
        // and KacikM exceeds 5 % of the longer box side. For a 20 m side that threshold is 1 m.
        r.CerceveSuphesi = r.DisaridaAdet > 0 && topAstiBb
            && icerideSayisi > yaslanan
            && icerideSayisi >= 0.80 * r.ToplamAdet
            && r.KacikM > 0.05 * Math.Max(ax, ay);

        r.Guvenilir = r.DisaridaOran <= GuvenilmezOran;

        // When no load is outside, only this single summary note is added, and the frame and
        // reliability notes are not reached.
        if (r.DisaridaAdet == 0)
        { r.Notlar.Add(OrtakDil.K(TMYk.B("/OFHwfSGaku/ZoeMOal/cD5BSde/iGbsc99xOqJ2yTVvAwurLj0Bpclrw+k5ZChcodTSpNPqDTQIGFCLCSgZ98THN9g17VsWCGyDNOcn", 1586922067), new object[]{r.ToplamAdet, r.KacikM, r.KacikXM, r.KacikYM})); return r; }

        r.Notlar.Add(
            $"{(r.Guvenilir ? TMYk.B("EqYvVJAegys5LSOnczwMkQ==", 617280130) : TMYk.B("lQlyuG3bft9e7IIldGNYMw==", 701169908))} {TMYk.B("2IWsnjFfkEVLreM8RUM23hLUbN894RLGqslpO7VlsOvEcQ==", 1448319527)} {r.ToplamAdet} {TMYk.B("BTHiGBhS09PkVSRBnZ3NxrTqDTQIGFCLCSgZ7RLUbN894RLGqslpO7VlsOvEcQ==", 1970755895)} {r.DisaridaAdet} {TMYk.B("wrqyNwjHFe9tCWIjETTIcxLUbN894RLGqslpO7VlsOvEcQ==", 78732183)} {r.DisaridaKn:0.#} {TMYk.B("joh1BuM1iu86i23D68cX5BLha1ZRJPAsI/Z3mQA/DBIJElKEl4gWTEQB5r2WG8i6", 1728029169)} {r.ToplamKn:0.#} {TMYk.B("GXExrfce3B7OERKmKSbAXw==", 996348515)} %{r.DisaridaOran * 100:0.00} {TMYk.B("8/5Cliu4waeB8/JMxq+RzBLUbN894RLGqslpO7VlsOvEcQ==", 1353876404)} { r.EnBuyukUzaklikM:0.0} {TMYk.B("XzXwSHYc3ga843LD5FckEHhRHfo+AJwZbTe+VtyzclS9", 1755256389)}");
        r.Notlar.Add(OrtakDil.K(TMYk.B("2LQoVSzlUEN1YFN1j4D4OhLUbN894RLGqslpO7VlsOvEcQ==", 680065182)));
        if (r.CerceveSuphesi)
            r.Notlar.Add(OrtakDil.K(TMYk.B("Upmm3Rk7MJLqxuY6A5PWxw4eS5s0fmhaHz4a4vV0HeUqSYKSOORsFQDojSyF64uRi1Gk9vQXHF22gezpUiwmdJPHex49VWqLkqC/S3zDbCrwlHXMp0m1Nw0DH+Kde4wzzgZvuRKKzzPC+d5zfIBGkqqpqL5Fp3k0x0CVzQo8+q7ZBOweBBn28DMqSH6i8Abyyhyh6SvC9F+Q8vFco/84pw==", 1965189004), new object[]{r.KacikM, r.KacikXM, r.KacikYM, r.OtelemeSonrasiIceriAdet, r.ToplamAdet}));
        if (!r.Guvenilir)
            r.Notlar.Add(OrtakDil.K(TMYk.B("WV7hFlq6DIxF/AVoXnKZw6T5eBizD7dajWv2yPi+//4J1ZOqTEc7Qy1b6szP8NNorHG6AzrjX=", 1242617030), new object[]{GuvenilmezOran * 100}));
        return r;
    }

    /// <summary>
    /// Points inside the polygon return 0. Otherwise the loop takes the minimum over every edge,
    /// and the (i + 1) % n index includes the closing edge from the last vertex back to the first.
    /// </summary>
    public static double PoligonaUzaklik(double x, double y, IReadOnlyList<Nk> poligon)
    {
        if (Geometri.Iceride(new Nk(x, y), poligon)) return 0;
        double en = double.MaxValue;
        int n = poligon.Count;
        for (int i = 0; i < n; i++)
        {
            var a = poligon[i];
            var b = poligon[(i + 1) % n];
            en = Math.Min(en, NoktaKenar(x, y, a, b));
        }
        return en;
    }

    /// <summary>
    /// The point is projected onto the segment with t clamped to [0, 1]. For the segment
    /// (0,0)–(10,0) and the point (12,3), t clamps to 1 and the distance is √13 ≈ 3.61. A
    /// zero-length edge falls back to the distance to its start point.
    /// </summary>
    private static double NoktaKenar(double a, double b, Nk c, Nk d)
    {
        double ex = d.X - c.X, ey = d.Y - c.Y;
        double g = ex * ex + ey * ey;
        if (g < 1e-18) return Math.Sqrt((a - c.X) * (a - c.X) + (b - c.Y) * (b - c.Y));
        double t = Math.Clamp(((a - c.X) * ex + (b - c.Y) * ey) / g, 0, 1);
        double px = c.X + t * ex, py = c.Y + t * ey;
        return Math.Sqrt((a - px) * (a - px) + (b - py) * (b - py));
    }
}

/// <summary>
/// Derinliğe göre sıralı, birden çok kayıt için zarf değerleri takımı.
/// </summary>
public sealed class ZarfTakimi
{
    public List<string> KayitAdlari { get; } = new();
    /// <summary>Derinlik azalan sırada; her satırda her kayıt için bir değer.</summary>
    public List<(double DerinlikM, double[] Kayit)> Satirlar { get; } = new();
    public bool DerinlikOkundu { get; set; }
    public List<string> Notlar { get; } = new();
    /// <summary>
    /// The set counts as usable only with at least two rows and at least one record name.
    /// </summary>
    public bool Var => Satirlar.Count >= 2 && KayitAdlari.Count >= 1;

    /// <summary>Bir kaydın derinliğe göre değer dizisini döndürür.</summary>
    public List<(double DerinlikM, double ZarfMax)> Zarf(int i)
    {
        // The index i selects the same column in every row, giving one value per depth in the
        // current row order.
        return Satirlar.Select(s => (s.DerinlikM, s.Kayit[i])).ToList();
    }
}

public static class ZarfDosyasi
{
    public static ZarfTakimi Oku(string yol, double ustKotM = 0)
    {
        var satirlar = File.ReadAllLines(yol);
        return Ayristir(satirlar, ustKotM);
    }

    public static ZarfTakimi Ayristir(IReadOnlyList<string> satirlar, double ustKotM = 0)
    {
        var t = new ZarfTakimi();
        // Semicolon, tab and space all act as separators. Empty entries are dropped, so runs of
        // separators count as one.
        var ayirac = new[] {';', '\t', ' '};
        bool kotmetre = true;
        bool veriBasladi = false;

        foreach (var ham in satirlar)
        {
            var s = ham.Trim();
            if (s.Length == 0 || s.StartsWith('#')) continue;
            var p = s.Split(ayirac, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length < 2) continue;

            // Only a non-numeric first token that appears before any data row is read as a header.
            // Whether the first column is an elevation depends on the prefix of that header token,
            // and the remaining tokens become record names. Non-numeric rows that come later are
            // skipped.
            if (!veriBasladi && !Sayi(p[0]))
            {
                veriBasladi = true;
                kotmetre = !p[0].ToLowerInvariant().StartsWith(TMYk.B("4yb+rEzlIgP+LOf55C0fUepm/b++b+ObV2p7c6qm9FRDF8O5j9T9W3Lx", 2104027629));
                for (int i = 1; i < p.Length; i++) t.KayitAdlari.Add(p[i]);
                continue;
            }
            veriBasladi = true;
            if (!Sayi(p[0], out double d)) continue;
            var kol = new double[p.Length - 1];
            bool hepsi = true;
            for (int i = 1; i < p.Length; i++)
                if (!Sayi(p[i], out kol[i - 1])) { hepsi = false; break; }
            if (!hepsi)
            {
                t.Notlar.Add(OrtakDil.K(TMYk.B("2LIQRQcLmhvDVpjvzzIcquT7wMJvCFDz5G70oXTK20ULkF51ltNqQqEgIqc/8qUKovciHS0oCg==", 100990101), new object[]{s})); continue;
            }
            // An elevation is turned into depth below ustKotM. For example, ustKotM 100 and an
            // elevation of 92.5 give 7.5 m. Without an elevation the value is used directly as
            // depth.
            double derinlik = kotmetre ? ustKotM - d : d;
            t.Satirlar.Add((derinlik, kol));
        }

        t.DerinlikOkundu = kotmetre;
        // When there is no header, names are generated from the width of the first row, numbered
        // from 1.
        if (t.Satirlar.Count > 0 && t.KayitAdlari.Count == 0)
            for (int i = 0; i < t.Satirlar[0].Kayit.Length; i++)
                t.KayitAdlari.Add($"{TMYk.B("QazOKQ==", 624358543)}{i + 1}");
        // A single row whose width differs from the name count discards all rows.
        if (t.Satirlar.Any(s => s.Kayit.Length != t.KayitAdlari.Count))
        {
            t.Notlar.Add(OrtakDil.K(TMYk.B("2LIQRQcLmhvDVpjvzzIcquT7wMJvCFDz5G70oXTK20ULkF51ltNqQqEgIqc/8qUKovciHS0oBtuIVf2CicEbN6NZT+PBhbTBvURD16ySmXQB7OkUHB5NkH86KBdyHvl6CqZdVQ==", 940890332), new object[]{t.KayitAdlari.Count}));
            t.Satirlar.Clear();
            return t;
        }
        // Rows are sorted by descending depth, as Satirlar documents.
        t.Satirlar.Sort((a, b) => b.DerinlikM.CompareTo(a.DerinlikM));
        if (t.Satirlar.Count < 2)
            t.Notlar.Add(TMYk.B("2LlkbM0vk93gKyv0ouMANMD7wMJvCFDz5G70oXTK20ULkF51ltNqQqEgIqc/8qUKovciHS0oPCF3uf7kPhwnlE8jZA==", 734958948));
        else
            t.Notlar.Add(string.Format(TMYk.B("mhsQsyLNoYR+R/+aDBoMPIT7wMJvCFDz5G70oXTK20ULkF51ltNqQqEgIqc/8qUKovciHS0oI9LU8aFOalY75ytIIYJ2vck8k/6hRNHDOhTaWQnzUxV4KCdTS+SIjRPWxyqiBno=", 345642049), t.KayitAdlari.Count, t.Satirlar.Count, kotmetre ? TMYk.B("FhjUAFcfTgwFX+fddgqHjl1wZ8/TsPpSlVJfcIe3YHKxnFT54P6Krx3f80eAn6fp", 1527023374) : TMYk.B("M/KuE/Nnzfc/CzVxKKxftAlig5l2CIAryQ33IvH2mtufM/nVg0Et/pl4CulE7ABr", 1554722624)));
        return t;
    }

    private static bool Sayi(string s) => Sayi(s, out _);

    /// <summary>
    /// A comma is replaced with a dot, and the string is parsed with the invariant culture, so both
    /// "1,5" and "1.5" give 1.5.
    /// </summary>
    private static bool Sayi(string s, out double d) =>
        double.TryParse(s.Replace(',', '.'), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out d);
}
