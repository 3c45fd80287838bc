using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ag;

/// <summary>
/// Bağımsız, test edilebilir geometri yardımcıları. Platformdan bağımsız; UI sadece çağırır.
/// </summary>
public static class Geometri
{
    /// <summary>Sayısal karşılaştırmalar için tolerans (metre).</summary>
    public const double Epsilon = 1e-9;

    /// <summary>Bir noktadan (p) bir doğru parçasına (a-b) en kısa mesafe.</summary>
    public static double NoktaDogruUzakligi(Nk p, Nk a, Nk b)
    {
        double abx = b.X - a.X, aby = b.Y - a.Y;
        double uzun = abx * abx + aby * aby;
        // A segment whose squared length is under Epsilon counts as a point, which also avoids
        // dividing by zero below.
        if (uzun < Epsilon) return p.Uzaklik(a);
        // t is where p projects onto the line through a and b, as a fraction of a→b. Clamping to
        // 0..1 keeps the nearest point on the segment. Example: a=(0,0), b=(10,0), p=(15,3) gives
        // t=1.5, clamped to 1, so the distance is to b, √34≈5.83.
        double t = ((p.X - a.X) * abx + (p.Y - a.Y) * aby) / uzun;
        t = Math.Clamp(t, 0, 1);
        var izdusum = new Nk(a.X + t * abx, a.Y + t * aby);
        return p.Uzaklik(izdusum);
    }

    /// <summary>Tek bir doğruya, parçası dahil (A→B) en kısa mesafe.</summary>
    public static double NoktaDogruUzakligi(Nk p, Dogru d) => NoktaDogruUzakligi(p, d.A, d.B);

    public static Nk EnYakinNokta(Nk p, Nk a, Nk b)
    {
        double abx = b.X - a.X, aby = b.Y - a.Y;
        double uzun = abx * abx + aby * aby;
        if (uzun < Epsilon) return a;
        double t = Math.Clamp(((p.X - a.X) * abx + (p.Y - a.Y) * aby) / uzun, 0, 1);
        return new Nk(a.X + t * abx, a.Y + t * aby);
    }

    /// <summary>İmzalı alan (shoelace). Saat yönü tersi pozitif, saat yönü negatif döner.</summary>
    public static double IsaretliAlan(IReadOnlyList<Nk> noktalar)
    {
        if (noktalar.Count < 3) return 0;
        double toplam = 0;
        for (int i = 0; i < noktalar.Count; i++)
        {
            int j = (i + 1) % noktalar.Count;
            // Shoelace: the square (0,0),(1,0),(1,1),(0,1) sums to 2 and gives area 1.
            toplam += noktalar[i].X * noktalar[j].Y - noktalar[j].X * noktalar[i].Y;
        }
        return toplam / 2.0;
    }

    public static double Alan(IReadOnlyList<Nk> noktalar) => Math.Abs(IsaretliAlan(noktalar));

    /// <summary>Kapalı çokgenin çevresi (son nokta ilk noktaya otomatik bağlanır kabul).</summary>
    public static double Cevre(IReadOnlyList<Nk> noktalar)
    {
        if (noktalar.Count < 2) return 0;
        double toplam = 0;
        for (int i = 0; i < noktalar.Count; i++)
        {
            // The closing edge is included, so two points give twice their distance.
            int j = (i + 1) % noktalar.Count;
            toplam += noktalar[i].Uzaklik(noktalar[j]);
        }
        return toplam;
    }

    /// <summary>Noktaları saat yönü TERSİNE (pozitif) yönlendirir.</summary>
    public static List<Nk> SaatTersineCevir(IReadOnlyList<Nk> noktalar)
    {
        var liste = noktalar.ToList();
        // A zero area (degenerate input) leaves the order as it is.
        if (IsaretliAlan(liste) < 0) liste.Reverse();
        return liste;
    }

    /// <summary>
    /// Bir nokta, çokgenin içinde mi? Ray casting (Jordan eğri teoremi).
    /// </summary>
    public static bool Iceride(Nk n, IReadOnlyList<Nk> noktalar)
    {
        if (noktalar.Count < 3) return false;
        bool ic = false;
        int j = noktalar.Count - 1;
        for (int i = 0; i < noktalar.Count; i++)
        {
            // The Y test is half-open, so an edge is counted once even when the ray passes through
            // a shared vertex. It also ensures the two Y values differ, so the division below is
            // never by zero.
            if ((noktalar[i].Y > n.Y) != (noktalar[j].Y > n.Y) &&
                n.X < (noktalar[j].X - noktalar[i].X) * (n.Y - noktalar[i].Y) /
                      (noktalar[j].Y - noktalar[i].Y) + noktalar[i].X)
                ic = !ic;
            j = i;
        }
        return ic;
    }

    /// <summary>
    /// Noktanın çokgenin en yakın kenarına uzaklığı.
    /// </summary>
    public static double KenaraUzaklik(Nk n, IReadOnlyList<Nk> noktalar)
    {
        // MaxValue means there is no edge, and any real distance compares smaller.
        if (noktalar.Count < 2) return double.MaxValue;
        double en = double.MaxValue;
        for (int i = 0; i < noktalar.Count; i++)
        {
            double d = NoktaDogruUzakligi(n, noktalar[i], noktalar[(i + 1) % noktalar.Count]);
            if (d < en) en = d;
        }
        return en;
    }

    /// <summary>x,y sınır kutusu: minX, minY, maxX, maxY.</summary>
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
        // Empty input gives all zeros instead of the MaxValue/MinValue start values.
        return bos ? (0, 0, 0, 0) : (minX, minY, maxX, maxY);
    }

    /// <summary>
    /// İki doğru parçası kesişiyor mu? Gerçek (X) kesişimin yanında, bir parçanın ucunun
    /// toleransla diğer parçanın üzerinde olması da kesişim sayılır.
    /// </summary>
    public static bool ParcalarKesisiyorMu(Nk a1, Nk a2, Nk b1, Nk b2, double tolerans = Epsilon)
    {
        double Cross(Nk c, Nk d, Nk e) => (d.X - c.X) * (e.Y - c.Y) - (d.Y - c.Y) * (e.X - c.X);
        double d1 = Cross(a1, a2, b1);
        double d2 = Cross(a1, a2, b2);
        double d3 = Cross(b1, b2, a1);
        double d4 = Cross(b1, b2, a2);
        // A crossing counts only when both ends fall clearly on opposite sides, beyond tolerance.
        // Touching and collinear cases go to the end-point checks below.
        bool properA = (d1 > tolerans && d2 < -tolerans) || (d1 < -tolerans && d2 > tolerans);
        bool properB = (d3 > tolerans && d4 < -tolerans) || (d3 < -tolerans && d4 > tolerans);
        if (properA && properB) return true;

        bool BuSegmentUzerindeMi(Nk c, Nk d, Nk e)
            => Math.Abs(Cross(c, d, e)) <= tolerans &&
               e.X >= Math.Min(c.X, d.X) - tolerans && e.X <= Math.Max(c.X, d.X) + tolerans &&
               e.Y >= Math.Min(c.Y, d.Y) - tolerans && e.Y <= Math.Max(c.Y, d.Y) + tolerans;
        return BuSegmentUzerindeMi(a1, a2, b1) || BuSegmentUzerindeMi(a1, a2, b2) ||
               BuSegmentUzerindeMi(b1, b2, a1) || BuSegmentUzerindeMi(b1, b2, a2);
    }

    /// <summary>
    /// Kapalı halka kendini kesiyor mu? Her kenar, kendisiyle uç paylaşan komşuları dışındaki
    /// tüm kenarlarla karşılaştırılır.
    /// </summary>
    public static bool KendiniKesiyorMu(IReadOnlyList<Nk> noktalar, double tolerans = Epsilon)
    {
        int n = noktalar.Count;
        // With three points every edge shares an end with the other two, so there is nothing to
        // test.
        if (n < 4) return false;
        for (int i = 0; i < n; i++)
        {
            Nk a1 = noktalar[i], a2 = noktalar[(i + 1) % n];
            for (int j = i + 1; j < n; j++)
            {
                // j always starts above i, so this skips the next edge and the wrap-around pair of
                // the last and first edges.
                if (j == i || (j + 1) % n == i || j == (i + 1) % n) continue; // komşu/aynı
                if (ParcalarKesisiyorMu(a1, a2, noktalar[j], noktalar[(j + 1) % n], tolerans))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Henüz KAPATILMAMIŞ zincir için: yeni eklenen son kenarın, kendisinden önceki kenar
    /// hariç önceki tüm kenarlarla kesişip kesişmediği kontrol edilir.
    /// </summary>
    public static bool SonParcaKesisiyorMu(IReadOnlyList<Nk> zincir, double tolerans = Epsilon)
    {
        int n = zincir.Count;
        if (n < 4) return false;
        Nk yeniA = zincir[n - 2], yeniB = zincir[n - 1];
        // Yeni segmentle ortak uca sahip bir önceki segment kontrol dışı bırakılır.
        for (int j = 0; j + 1 < n - 2; j++)
        {
            if (ParcalarKesisiyorMu(yeniA, yeniB, zincir[j], zincir[j + 1], tolerans))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Önceki noktadan ham noktaya olan yönü en yakın adım açısına yuvarlar, uzaklığı korur.
    /// adimDerece: kaç derecelik adımla kilitlensin (45 = yatay/dikey/45).
    /// </summary>
    public static Nk OrtoyaKilitle(Nk onceki, Nk ham, double adimDerece = 45.0)
    {
        double dx = ham.X - onceki.X, dy = ham.Y - onceki.Y;
        double uzaklik = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length move has no direction, so the raw point is returned unchanged.
        if (uzaklik < Epsilon) return ham;
        double aci = Math.Atan2(dy, dx);               // -pi..pi radyan
        // Rounding goes to the nearest step: 30° with a 45° step gives 0.67, which rounds to 1, so
        // 45°. Math.Round sends exact midpoints to the even step, so 22.5° becomes 0°.
        double yeniAci = Math.Round(aci * 180.0 / Math.PI / adimDerece) * adimDerece * Math.PI / 180.0;
        return new Nk(onceki.X + uzaklik * Math.Cos(yeniAci),
                       onceki.Y + uzaklik * Math.Sin(yeniAci));
    }

    /// <summary>
    /// ZincirKur sonucu: zincirin noktaları, kapanıp kapanmadığı, açıklık, kopuk doğru adeti ve notlar.
    /// </summary>
    public sealed class ZincirSonucu
    {
        public List<Nk> Noktalar { get; set; } = new();

        public bool Kapali { get; set; }

        /// <summary>Kapanmadıysa başlangıç-bitiş arasındaki boşluk (metre).</summary>
        public double AciklikM { get; set; }

        /// <summary>Zincire bağlanamadan kalan doğru adeti.</summary>
        public int KopukAdet { get; set; }

        /// <summary>Kullanıcıya gösterilecek kısa notlar.</summary>
        public List<string> Notlar { get; set; } = new();

        /// <summary>
        /// Checks the count again on top of Kapali, because ZincirKur removes repeated points after
        /// setting Kapali.
        /// </summary>
        public bool Gecerli => Kapali && Noktalar.Count >= 3;
    }

    /// <summary>
    /// Seçilen doğruları (toleranstan kısa olanlar atlanır) ilk doğrudan başlayarak uca uca
    /// ekleyip önce sona, sonra başa doğru zinciri kurar. Uçlar toleransta buluşursa zincir
    /// kapalı sayılır; aksi halde açıklık notu eklenir. Bağlanamayan doğrular sayılır.
    /// </summary>
    public static ZincirSonucu ZincirKur(IReadOnlyList<Dogru> secilenler, double tolerans = 0.05)
    {
        var sonuc = new ZincirSonucu();
        var denk = secilenler.Where(d => d.Boy > tolerans).Select(d => d.Kopyala()).ToList();
        if (denk.Count != secilenler.Count)
            sonuc.Notlar.Add(OrtakDil.K(OrtakDil.Txt.ZincirIciTanimsizAtlanir, secilenler.Count - denk.Count));
        if (denk.Count == 0)
        {
            sonuc.Notlar.Add(OrtakDil.Txt.ZincirTanimsiz);
            return sonuc;
        }

        var bolgeDE = denk[0];
        denk.RemoveAt(0);
        sonuc.Noktalar.Add(bolgeDE.A);
        sonuc.Noktalar.Add(bolgeDE.B);

        bool birSeyTaktik = true;
        // Each pass attaches at most one line and then starts the scan again. The loop ends when a
        // pass attaches nothing.
        while (birSeyTaktik && denk.Count > 0)
        {
            birSeyTaktik = false;

            var son = sonuc.Noktalar[^1];
            for (int i = 0; i < denk.Count; i++)
            {
                var s = denk[i];
                // If s touches at its B end, it is added reversed so the chain keeps one
                // direction.
                if (son.Uzaklik(s.A) <= tolerans) { sonuc.Noktalar.Add(s.B); denk.RemoveAt(i); birSeyTaktik = true; break; }
                if (son.Uzaklik(s.B) <= tolerans) { sonuc.Noktalar.Add(s.A); denk.RemoveAt(i); birSeyTaktik = true; break; }
            }
        }

        birSeyTaktik = true;
        // After the tail stops growing, the chain is extended backwards from its first point.
        while (birSeyTaktik && denk.Count > 0)
        {
            birSeyTaktik = false;

            var ilk = sonuc.Noktalar[0];
            for (int i = 0; i < denk.Count; i++)
            {
                var s = denk[i];
                if (ilk.Uzaklik(s.A) <= tolerans) { sonuc.Noktalar.Insert(0, s.B); denk.RemoveAt(i); birSeyTaktik = true; break; }
                if (ilk.Uzaklik(s.B) <= tolerans) { sonuc.Noktalar.Insert(0, s.A); denk.RemoveAt(i); birSeyTaktik = true; break; }
            }
        }

        sonuc.KopukAdet = denk.Count;
        if (sonuc.KopukAdet > 0)
            sonuc.Notlar.Add(OrtakDil.K(OrtakDil.Txt.Kopuk, sonuc.KopukAdet, tolerans * 100));

        // Kapanış hesapla — uçlar toleransta buluşursa kapalı (en az 3 nokta gerekli).
        var ilkUc = sonuc.Noktalar[0];
        var sonUc = sonuc.Noktalar[^1];
        double acilis = ilkUc.Uzaklik(sonUc);
        if (acilis <= tolerans)
        {
            // The last point repeats the first once the chain closes, so it is dropped. Closure
            // needs at least three points left.
            sonuc.Noktalar.RemoveAt(sonuc.Noktalar.Count - 1); // aynı noktayı ikinci kez yazmayalım
            sonuc.Kapali = sonuc.Noktalar.Count >= 3;
            sonuc.AciklikM = 0;
            if (!sonuc.Kapali) sonuc.Notlar.Add(OrtakDil.Txt.ZincirUcDisi);
        }
        else
        {
            sonuc.Kapali = false;
            sonuc.AciklikM = acilis;
            sonuc.Notlar.Add(OrtakDil.K(OrtakDil.Txt.ZincirSonBaglantinMi, acilis));
        }

        // Ardışık tekrarlanan noktaları temizle.
        for (int i = sonuc.Noktalar.Count - 1; i > 0; i--)
        {
            // Walking backwards keeps RemoveAt from shifting points that are not yet visited. The
            // last point is never compared with the first.
            if (sonuc.Noktalar[i].Uzaklik(sonuc.Noktalar[i - 1]) <= Epsilon)
                sonuc.Noktalar.RemoveAt(i);
        }

        if (sonuc.Kapali) sonuc.Notlar.Add(OrtakDil.K(OrtakDil.Txt.ZincirOldu, sonuc.Noktalar.Count, Alan(sonuc.Noktalar)));
        return sonuc;
    }

    /// <summary>
    /// Başlangıç doğrusuna uçlarından (tolerans içinde) bağlı tüm doğruları toplar ve
    /// bunların sıralı indekslerini döner. Toleranstan kısa doğrular atlanır.
    /// </summary>
    public static List<int> ZinciriTopla(IReadOnlyList<Dogru> hepsi, int baslangic, double tolerans = 0.05)
    {
        // The start line is included whatever its length; only the other lines are
        // length-filtered.
        var ziyaret = new HashSet<int> { baslangic };
        var uc = new List<Nk> { hepsi[baslangic].A, hepsi[baslangic].B };
        bool tamamlandi = true;
        // Passes repeat until none adds a line, so lines reached through newly added ends are also
        // collected.
        while (tamamlandi)
        {
            tamamlandi = false;
            for (int i = 0; i < hepsi.Count; i++)
            {
                if (ziyaret.Contains(i)) continue;
                var d = hepsi[i];
                if (d.Boy <= tolerans) continue;
                if (uc.Any(n => n.Uzaklik(d.A) <= tolerans || n.Uzaklik(d.B) <= tolerans))
                {
                    ziyaret.Add(i);
                    uc.Add(d.A); uc.Add(d.B);
                    tamamlandi = true;
                }
            }
        }
        // The result is sorted by index, not by the order along the chain.
        return ziyaret.OrderBy(i => i).ToList();
    }
}
