using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

/// <summary>
/// Temel planı üretimi için yardımcı geometri (saf, test edilebilir).
/// </summary>
public static class Geometri
{
    public const double Epsilon = 1e-9;

    /// <summary>Noktanın doğru parçasına (a-b) en kısa uzaklığı; parça bittiği yerde kelepçelenir.</summary>
    public static double NoktaDogruUzakligi(Nk p, Nk a, Nk b)
    {
        var dx = b.X - a.X;
        var dy = b.Y - a.Y;
        var boyKare = dx * dx + dy * dy;
        // A segment shorter than about 3e-5 m is treated as the point a.
        if (boyKare < Epsilon) return p.Uzaklik(a);
        // t is the projection along a→b, clamped to [0,1] so points past an end measure to that
        // end. For example, a=(0,0), b=(10,0), p=(12,3) gives t=1.2→1 and a distance of about
        // 3.61.
        var t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / boyKare;
        t = Math.Clamp(t, 0.0, 1.0);
        return p.Uzaklik(new Nk(a.X + t * dx, a.Y + t * dy));
    }

    public static double NoktaDogruUzakligi(Nk p, Dogru d) => NoktaDogruUzakligi(p, d.A, d.B);

    /// <summary>Noktanın doğru parçası üzerindeki en yakın noktası.</summary>
    public static Nk EnYakinNokta(Nk p, Nk a, Nk b)
    {
        var dx = b.X - a.X;
        var dy = b.Y - a.Y;
        var boyKare = dx * dx + dy * dy;
        if (boyKare < Epsilon) return a;
        var t = Math.Clamp(((p.X - a.X) * dx + (p.Y - a.Y) * dy) / boyKare, 0.0, 1.0);
        return new Nk(a.X + t * dx, a.Y + t * dy);
    }

    /// <summary>Sıralı köşelerle (kapalı sayılır) polinyonun <b>imzalı</b> alanı (shoelace). Saat yönünde negatif.</summary>
    public static double IsaretliAlan(IReadOnlyList<Nk> p)
    {
        // Fewer than three vertices enclose no area.
        if (p.Count < 3) return 0;
        double toplam = 0;
        for (int i = 0; i < p.Count; i++)
        {
            var j = (i + 1) % p.Count;
            // For the unit square (0,0),(1,0),(1,1),(0,1) the sum is 2, giving area +1 because the
            // order is counter-clockwise.
            toplam += p[i].X * p[j].Y - p[j].X * p[i].Y;
        }
        return toplam / 2.0;
    }

    /// <summary>Poligon alanı (mutlak).</summary>
    public static double Alan(IReadOnlyList<Nk> p) => Math.Abs(IsaretliAlan(p));

    /// <summary>Poligonun çevresi (kapalı sayılır).</summary>
    public static double Cevre(IReadOnlyList<Nk> p)
    {
        if (p.Count < 2) return 0;
        double toplam = 0;
        for (int i = 0; i < p.Count; i++)
            toplam += p[i].Uzaklik(p[(i + 1) % p.Count]);
        return toplam;
    }

    /// <summary>Poligonu saat yönünün tersine (imzalı alan pozitif) döndürür.</summary>
    public static List<Nk> SaatTersineCevir(IReadOnlyList<Nk> p)
    {
        var liste = p.ToList();
        // Only the copy is reversed; the caller's list is left as it was.
        if (IsaretliAlan(liste) < 0) liste.Reverse();
        return liste;
    }

    /// <summary>Noktanın poligon içinde olup olmadığı (ışın atma; sınırda sonuç tanımsız sayılır).</summary>
    public static bool Iceride(Nk n, IReadOnlyList<Nk> p)
    {
        if (p.Count < 3) return false;
        bool iceride = false;
        for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
        {
            // Only edges that straddle the horizontal line through n count. The half-open > test
            // counts a shared vertex once and skips horizontal edges, which also keeps the divisor
            // below nonzero.
            if ((p[i].Y > n.Y) == (p[j].Y > n.Y)) continue;
            var x = (p[j].X - p[i].X) * (n.Y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X;
            // Each crossing to the right of the point flips the parity.
            if (n.X < x) iceride = !iceride;
        }
        return iceride;
    }

    /// <summary>Noktanın poligon kenarlarına en kısa uzaklığı (kenar üzerindeyken 0'a yakın).</summary>
    public static double KenaraUzaklik(Nk n, IReadOnlyList<Nk> p)
    {
        // MaxValue means there is no edge to measure against.
        if (p.Count < 2) return double.MaxValue;
        double en = double.MaxValue;
        for (int i = 0; i < p.Count; i++)
        {
            var u = NoktaDogruUzakligi(n, p[i], p[(i + 1) % p.Count]);
            if (u < en) en = u;
        }
        return en;
    }

    /// <summary>Köşelerin sınır kutusu: (minX, minY, maxX, maxY). Köşe yoksa sıfırlar.</summary>
    public static (double minX, double minY, double maxX, double maxY) SinirKutusu(IEnumerable<Nk> noktalar)
    {
        double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
        bool bos = true;
        foreach (var n in noktalar)
        {
            bos = false;
            if (n.X < minX) minX = n.X;
            if (n.Y < minY) minY = n.Y;
            if (n.X > maxX) maxX = n.X;
            if (n.Y > maxY) maxY = n.Y;
        }
        // Empty input returns zeros rather than the MaxValue/MinValue seeds.
        return bos ? (0, 0, 0, 0) : (minX, minY, maxX, maxY);
    }

    /// <summary>İki doğru parçası kesişiyor ya da birbirine değiyor mu (tolerans ile).</summary>
    public static bool ParcalarKesisiyorMu(Nk a1, Nk a2, Nk b1, Nk b2, double tolerans = Epsilon)
    {
        double Cross(Nk o, Nk p, Nk q) => (p.X - o.X) * (q.Y - o.Y) - (p.Y - o.Y) * (q.X - o.X);
        var (x, y, z, w) = (Cross(a1, a2, b1), Cross(a1, a2, b2), Cross(b1, b2, a1), Cross(b1, b2, a2));
        // A proper crossing has each segment's ends strictly on opposite sides of the other's
        // line, beyond tolerance.
        if ((x > tolerans && y < -tolerans || x < -tolerans && y > tolerans) &&
            (z > tolerans && w < -tolerans || z < -tolerans && w > tolerans)) return true;
        bool IcindeMi(Nk o, Nk p, Nk q)
            => Math.Abs(Cross(o, p, q)) <= tolerans
               && q.X >= Math.Min(o.X, p.X) - tolerans && q.X <= Math.Max(o.X, p.X) + tolerans
               && q.Y >= Math.Min(o.Y, p.Y) - tolerans && q.Y <= Math.Max(o.Y, p.Y) + tolerans;
        // Otherwise, touching or collinear overlap is reported when any endpoint lies on the other
        // segment within tolerance.
        return IcindeMi(a1, a2, b1) || IcindeMi(a1, a2, b2) || IcindeMi(b1, b2, a1) || IcindeMi(b1, b2, a2);
    }

    /// <summary>
    /// Kapalı bir poligon yolunda, komşu olmayan herhangi bir kenar çifti kesişiyor mu — bozuk
    /// (self-intersecting) poligon tespiti. Ardışık kenarlar paylaştıkları köşeden ötürü her zaman değer,
    /// kesişim sayılmaz.
    /// </summary>
    public static bool KendiniKesiyorMu(IReadOnlyList<Nk> p, double tolerans = Epsilon)
    {
        var n = p.Count;
        if (n < 4) return false; // üçgen ve daha kısa kendini kesemez
        for (int i = 0; i < n; i++)
        {
            var a1 = p[i];
            var a2 = p[(i + 1) % n];
            for (int j = i + 1; j < n; j++)
            {
                // (j + 1) % n == i catches the closing edge p[n-1]→p[0], which neighbours edge 0.
                if (j == i || (j + 1) % n == i || j == (i + 1) % n) continue; // komşu kenarları atla
                if (ParcalarKesisiyorMu(a1, a2, p[j], p[(j + 1) % n], tolerans))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Açık bir zincirde yalnızca son eklenen kenarı (sondaki iki köşe) kendisine komşu olmayan önceki
    /// kenarlarla kıyaslar; her yeni noktada O(n).
    /// </summary>
    public static bool SonParcaKesisiyorMu(IReadOnlyList<Nk> zincir, double tolerans = Epsilon)
    {
        var n = zincir.Count;
        // With four points, only edge 0–1 is tested against the new edge 2–3.
        if (n < 4) return false;
        var a = zincir[n - 2];
        var b = zincir[n - 1];
        // Komşu kenar (n-3, n-2) hariç önceki kenarlar.
        for (int i = 0; i + 1 < n - 2; i++)
        {
            if (ParcalarKesisiyorMu(a, b, zincir[i], zincir[i + 1], tolerans))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Son noktayı <paramref name="adimDerece"/> adımlarına kilitle: önceki noktadan olan mesafeyi
    /// koruyup açıyı bu adımın katına yuvarla.
    /// </summary>
    public static Nk OrtoyaKilitle(Nk onceki, Nk ham, double adimDerece = 45.0)
    {
        var dx = ham.X - onceki.X;
        var dy = ham.Y - onceki.Y;
        var mesafe = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length move has no direction to round.
        if (mesafe < Epsilon) return ham;
        // With a 45° step, a raw angle of 30° gives 30/45 ≈ 0.67, which rounds to 1, so the result
        // is 45°; the distance is kept.
        var aciRad = Math.Round(Math.Atan2(dy, dx) * 180.0 / Math.PI / adimDerece) * adimDerece * Math.PI / 180.0;
        return new Nk(onceki.X + mesafe * Math.Cos(aciRad), onceki.Y + mesafe * Math.Sin(aciRad));
    }

    /// <summary>
    /// "Otomatik zincir": seçilen çizgileri <b>uçtan uca</b> bağlayıp sıralı bir zincir kurar; baş ile son
    /// tolerans içindeyse kapatır. Tolerans boyundan kısa çizgiler atlanır.
    /// </summary>
    public static ZincirSonucu ZincirKur(IReadOnlyList<Dogru> secilenler, double tolerans = 0.05)
    {
        var sonuc = new ZincirSonucu();
        // Tolerans boyundan kısa çizgiler nokta sayılıp atlanır.
        var kullanilabilecekler = secilenler.Where(d => d.Boy > tolerans).Select(d => d.Kopyala()).ToList();
        if (kullanilabilecekler.Count != secilenler.Count)
            sonuc.Notlar.Add(OrtakDil.K("zincir_tolerans_atlanan_cizgi", secilenler.Count - kullanilabilecekler.Count));
        if (kullanilabilecekler.Count == 0)
        {
            sonuc.Notlar.Add("Seçilenlerde kullanılabilecek tek bir ana eksen yok (hepsi tolerans altında kolon olabilir).");
            return sonuc;
        }

        // İlk çizgiyle başla.
        var baslangic = kullanilabilecekler[0];
        kullanilabilecekler.RemoveAt(0);
        sonuc.Noktalar.Add(baslangic.A);
        sonuc.Noktalar.Add(baslangic.B);

        // Sondaki uca eklemeyi, eklenecek çizgi kalmayana kadar sürdür.
        bool buldum = true;
        while (buldum && kullanilabilecekler.Count > 0)
        {
            buldum = false;
            var son = sonuc.Noktalar[^1];
            for (int i = 0; i < kullanilabilecekler.Count; i++)
            {
                var d = kullanilabilecekler[i];
                // Either endpoint may match, so line direction does not matter and the far end is
                // appended; after each hit the scan restarts from the new end.
                if (son.Uzaklik(d.A) <= tolerans) { sonuc.Noktalar.Add(d.B); kullanilabilecekler.RemoveAt(i); buldum = true; break; }
                if (son.Uzaklik(d.B) <= tolerans) { sonuc.Noktalar.Add(d.A); kullanilabilecekler.RemoveAt(i); buldum = true; break; }
            }
        }

        // Baştan da uzatmayı dene.
        buldum = true;
        while (buldum && kullanilabilecekler.Count > 0)
        {
            buldum = false;
            var bas = sonuc.Noktalar[0];
            for (int i = 0; i < kullanilabilecekler.Count; i++)
            {
                var d = kullanilabilecekler[i];
                // This catches lines that join the first line's A end, which the forward pass
                // never looks at.
                if (bas.Uzaklik(d.A) <= tolerans) { sonuc.Noktalar.Insert(0, d.B); kullanilabilecekler.RemoveAt(i); buldum = true; break; }
                if (bas.Uzaklik(d.B) <= tolerans) { sonuc.Noktalar.Insert(0, d.A); kullanilabilecekler.RemoveAt(i); buldum = true; break; }
            }
        }

        // Lines left here touched neither end of the chain and are counted but not used.
        sonuc.KopukAdet = kullanilabilecekler.Count;
        if (sonuc.KopukAdet > 0)
            sonuc.Notlar.Add(OrtakDil.K("zincir_kopuk_cizgi", sonuc.KopukAdet, tolerans * 100));

        // Kapanış: baş-son arası açıklık toleranstaysa kapat (son noktayı çıkar, kapalı olarak işaretle).
        var acilk = sonuc.Noktalar[0].Uzaklik(sonuc.Noktalar[^1]);
        if (acilk <= tolerans)
        {
            // The last point repeats the first within tolerance, so it is dropped and each corner
            // is stored once.
            sonuc.Noktalar.RemoveAt(sonuc.Noktalar.Count - 1);
            sonuc.Kapali = sonuc.Noktalar.Count >= 3;
            sonuc.AciklikM = 0;
            if (!sonuc.Kapali)
                sonuc.Notlar.Add("Uçtan uca bağlanan çizgi üç noktadan azdı.");
        }
        else
        {
            sonuc.Kapali = false;
            sonuc.AciklikM = acilk;
            sonuc.Notlar.Add(OrtakDil.K("zincir_kapanmadi", acilk));
        }

        // Ardışık çakışık noktaları temizle.
        for (int i = sonuc.Noktalar.Count - 1; i > 0; i--)
            if (sonuc.Noktalar[i].Uzaklik(sonuc.Noktalar[i - 1]) <= Geometri.Epsilon)
                sonuc.Noktalar.RemoveAt(i);

        if (sonuc.Kapali)
            sonuc.Notlar.Add(OrtakDil.K("zincir_kapali", sonuc.Noktalar.Count, Geometri.Alan(sonuc.Noktalar)));

        return sonuc;
    }

    /// <summary>Sonuç: köşeler + kapalı mı + açıklık + notlar.</summary>
    public sealed class ZincirSonucu
    {
        public List<Nk> Noktalar { get; } = [];
        public bool Kapali { get; set; }
        public double AciklikM { get; set; }
        public int KopukAdet { get; set; }
        public List<string> Notlar { get; } = [];
        /// <summary>
        /// The count is checked again because duplicate removal runs after Kapali is set.
        /// </summary>
        public bool Gecerli => Kapali && Noktalar.Count >= 3;
    }

    /// <summary>
    /// Başlangıç çizgisinden yola çıkıp uçları toplanan noktalara tolerans içinde değen çizgileri toplar;
    /// tolerans boyundan kısa çizgiler atlanır. Döner: çizgi indeksleri, artan sırada.
    /// </summary>
    public static List<int> ZinciriTopla(IReadOnlyList<Dogru> hepsi, int baslangic, double tolerans = 0.05)
    {
        // This is a flood fill. A line joins if either end is near any collected point, not just
        // the chain ends, so branches are gathered too. The start line is kept even if it is
        // short.
        var secili = new HashSet<int> { baslangic };
        var noktalar = new List<Nk> { hepsi[baslangic].A, hepsi[baslangic].B };
        bool buldum = true;
        var minBoy = tolerans;
        // Full passes repeat until one adds nothing, since a new line can connect lines already
        // skipped in that pass.
        while (buldum)
        {
            buldum = false;
            for (int i = 0; i < hepsi.Count; i++)
            {
                if (secili.Contains(i)) continue;
                var d = hepsi[i];
                if (d.Boy <= minBoy) continue;
                if (noktalar.Any(n => n.Uzaklik(d.A) <= tolerans || n.Uzaklik(d.B) <= tolerans))
                {
                    secili.Add(i);
                    noktalar.Add(d.A);
                    noktalar.Add(d.B);
                    buldum = true;
                }
            }
        }
        // Sorting gives the same output regardless of the order lines were found.
        return secili.OrderBy(x => x).ToList();
    }
}
