using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ag;

/// <summary>
/// Delaunay Üçgenlemesi altyapısı: yerleşim ağı yöntemi için.
/// Dış sınırın içinde (ve deliklerin dışında) grid/aday noktaları üretir,
/// Bowyer–Watson ile Delaunay üçgenlemesi yapar, üçgenleri iç bölgeyle filtreler.
/// </summary>
public static class Delaunay
{
    public static UcgenAgi AgKur(
        IReadOnlyList<Nk> disHat, IReadOnlyList<IReadOnlyList<Nk>>? delikler, double hedefKenarM)
    {
        var su = new UcgenAgi { HedefKenarM = hedefKenarM };
        if (disHat == null || disHat.Count < 3 || hedefKenarM <= 1e-6)
        {
            su.Notlar.Add(Dil.Varsayilan.Px());
            return su;
        }

        // Dış konturu ve delik konturlarını hedef kenar aralığıyla noktalara böl.
        var noktalar = new List<Nk>();
        double gridAdimi = hedefKenarM;
        void kontur_zimbala(IReadOnlyList<Nk> h)
        {
            for (int i = 0; i < h.Count; i++)
            {
                var p1 = h[i];
                var p2 = h[(i + 1) % h.Count];
                double uz = Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
                // At least one segment, so even a zero-length edge keeps its start point. The end
                // point is left out because the next edge starts there. Example: length 10 with d
                // = 3 gives seg = 4 and points at 0, 2.5, 5 and 7.5.
                int seg = Math.Max(1, (int)Math.Ceiling(uz / gridAdimi));
                for (int k = 0; k < seg; k++)
                {
                    double t = (double)k / seg;
                    noktalar.Add(new Nk(p1.X + (p2.X - p1.X) * t, p1.Y + (p2.Y - p1.Y) * t));
                }
            }
        }
        kontur_zimbala(disHat);
        if (delikler != null)
        {
            foreach (var h in delikler)
            {
                if (h.Count >= 3) kontur_zimbala(h);
            }
        }

        // Dış hattın içinde üçgen grid: satır aralığı d·√3/2, sütun aralığı d, tek satırlar d/2 kaydırılır.
        double mnX = disHat.Min(m => m.X), mxX = disHat.Max(m => m.X);
        double mnY = disHat.Min(m => m.Y), mxY = disHat.Max(m => m.Y);
        // A row step of d·√3/2 with every other row shifted by d/2 gives near-equilateral
        // triangles. For d = 2 the step is about 1.732.
        double satirAdimi = gridAdimi * Math.Sqrt(3.0) / 2.0;
        int satirSay = 0;
        for (double y = mnY + satirAdimi * 0.5; y < mxY; y += satirAdimi)
        {
            double xKaydir = satirSay % 2 == 0 ? 0 : gridAdimi * 0.5;
            for (double x = mnX + gridAdimi * 0.5 + xKaydir; x < mxX; x += gridAdimi)
            {
                var aday = new Nk(x, y);
                if (!Geometri.Iceride(aday, disHat)) continue;
                if (delikler != null && delikler.Any(h => h.Count >= 3 && Geometri.Iceride(aday, h))) continue;
                // Dış sınıra fazla yakın (0.35·d'den az) grid noktaları sınır noktasıyla neredeyse
                // çakışıyor — çok küçük/patolojik üçgenler üretir, atla.
                if (Geometri.KenaraUzaklik(aday, disHat) < 0.35 * gridAdimi) continue;
                noktalar.Add(aday);
            }
            satirSay++;
        }

        // Yakın/çakışık noktaları ele (yinelenen noktalar Delaunay'ı bozar)
        var filtreli = new List<Nk>();
        // The tolerance scales with the larger side of the bounding box, with a floor of 1. A 500
        // m extent gives 5e-4 m.
        double kol = 1e-6 * Math.Max(1, Math.Max(mxX - mnX, mxY - mnY));
        foreach (var np in noktalar)
        {
            if (filtreli.Any(f => Math.Abs(f.X - np.X) < kol && Math.Abs(f.Y - np.Y) < kol)) continue;
            filtreli.Add(np);
        }
        if (filtreli.Count < 3)
        {
            su.Notlar.Add(Dil.Varsayilan.tP());
            return su;
        }

        var ucgenler = Ucgenle(filtreli);
        su.Dugumler.AddRange(filtreli);

        double kapsanan = 0;
        foreach (var (i, j, k) in ucgenler)
        {
            var a = filtreli[i]; var b = filtreli[j]; var c = filtreli[k];
            // Ucgenle covers the convex hull of the points. Testing the centroid drops triangles
            // that lie in holes or span concave notches of the outer line.
            var orta = new Nk((a.X + b.X + c.X) / 3.0, (a.Y + b.Y + c.Y) / 3.0);
            if (!Geometri.Iceride(orta, disHat)) continue;
            if (delikler != null && delikler.Any(h => h.Count >= 3 && Geometri.Iceride(orta, h))) continue;
            // This is half the cross product, so it is the signed area itself. It is positive when
            // the order is counterclockwise.
            double ciftAlan = 0.5 * ((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y));
            // Stored triangles are always counterclockwise, with j and k swapped where needed.
            su.Ucgenler.Add(ciftAlan >= 0 ? (i, j, k) : (i, k, j));
            kapsanan += Math.Abs(ciftAlan);
        }
        su.KapsananAlanM2 = kapsanan;
        // This assumes the holes lie inside the outer line and do not overlap.
        double gercek = Geometri.Alan(disHat) - (delikler?.Where(h => h.Count >= 3).Sum(Geometri.Alan) ?? 0);
        su.GercekAlanM2 = gercek;
        // A zero or negative true area gives a ratio of 0 instead of dividing by it.
        double oran = su.GercekAlanM2 > 1e-9 ? kapsanan / su.GercekAlanM2 : 0;
        su.Notlar.Add(OrtakDil.K(
            Dil.Varsayilan.tp(),
            su.Dugumler.Count, su.Ucgenler.Count, gridAdimi, kapsanan, su.GercekAlanM2, oran * 100.0));
        if (oran < 0.97)
        {
            su.Notlar.Add(OrtakDil.K(Dil.Varsayilan.tQ(), oran * 100.0));
        }
        return su;
    }

    /// <summary>
    /// 2B Delaunay üçgenlemesi (Bowyer–Watson; noktalar yatay şerit sırasıyla eklenir, içeren üçgen
    /// komşuluk üzerinden yürüyerek bulunur). Süper üçgene bağlı üçgenler atılır; başka kısıt uygulanmaz.
    /// </summary>
    public static List<(int A, int B, int C)> Ucgenle(IReadOnlyList<Nk> nokta)
    {
        int n = nokta.Count;
        if (n < 3) return new List<(int, int, int)>();

        // Süper-üçgen: tüm noktaları kapsar.
        double mnX = nokta.Min(p => p.X), mxX = nokta.Max(p => p.X);
        double mnY = nokta.Min(p => p.Y), mxY = nokta.Max(p => p.Y);
        // Geniş bir marj: süper üçgenin köşesi veri bbox'unu bol bol kapsasın.
        double dx = Math.Max(1e-6, mxX - mnX), dy = Math.Max(1e-6, mxY - mnY);
        // The super-triangle vertices sit 100 times the larger extent away and take indices n, n+1
        // and n+2. This first triangle is counterclockwise, and each new triangle keeps its cavity
        // edge's direction, so every live triangle stays counterclockwise. The walk and the
        // circumcircle test rely on that.
        double dm = Math.Max(dx, dy) * 100.0;
        double ortaX = (mnX + mxX) / 2.0, ortaY = (mnY + mxY) / 2.0;
        var p = new List<Nk>(nokta)
        {
            new Nk(ortaX - dm, ortaY - dm),
            new Nk(ortaX + dm, ortaY - dm),
            new Nk(ortaX, ortaY + dm),
        };

        // Üçgen başına üç köşe indeksi (ucA) ve kenar komşuları (ucKom; k. kenar: köşe k → köşe k+1).
        var ucA = new List<int>(2 * n + 8);
        // Edge k runs from vertex k to vertex k+1. The neighbour across it is at ucKom[3t+k].
        var ucKom = new List<int>(2 * n + 8); // -1 = komşu yok (dış kenar)
        var ucCanli = new List<bool>(n * 2 + 4);

        int Ekle(int a, int b, int c) { ucA.Add(a); ucA.Add(b); ucA.Add(c); ucKom.Add(-1); ucKom.Add(-1); ucKom.Add(-1); ucCanli.Add(true); return ucCanli.Count - 1; }
        bool CevirirceTesti(int t, Nk d) => CevrelCemberIcinde(p, (ucA[3 * t], ucA[3 * t + 1], ucA[3 * t + 2]), d);
        Ekle(n, n + 1, n + 2);

        // Noktaları yatay şeritler halinde, şeritten şeride yön değiştirerek ekle.
        double hucreBoyu = Math.Sqrt(dx * dy / Math.Max(1, n)) * 4.0;
        int HucreY(int np) => (int)((p[np].Y - mnY) / hucreBoyu);
        // Even strips sort by ascending X and odd strips by descending X. Consecutive points stay
        // close, which keeps the walk short.
        double HucreSiralama(int np) => ((int)((p[np].Y - mnY) / hucreBoyu) % 2 == 0 ? 1 : -1) * p[np].X;

        var siralanmis = Enumerable.Range(0, n).OrderBy(HucreY).ThenBy(HucreSiralama).ToArray();
        int sonUcgen = 0;
        var dokunusPile = new List<int>();
        var girilenler = new HashSet<int>();
        var yigin = new Stack<int>();
        var kenarlar = new List<(int a, int b, int komFaz)>();

        for (int sira = 0; sira < n; sira++)
        {
            int np = siralanmis[sira];
            var noktaBeyan = p[np];

            // Progress is reported once every 1024 points.
            if ((sira & 0x3FF) == 0)
            {
                Ilerleme.Bildir((double)sira / n);
                Ilerleme.Denetle();
            }

            // Son eklenen üçgenden başla; nokta bir kenarın dış tarafındaysa o kenarın komşusuna geçerek
            // noktayı içeren üçgene yürü.
            int tri = sonUcgen;
            if (!ucCanli[tri]) tri = ucCanli.LastIndexOf(true);

            int yuruguiSay = 0;
            while (true)
            {
                bool ilerlet = false;
                for (int k = 0; k < 3; k++)
                {
                    var pA = p[ucA[3 * tri + k]];
                    var pB = p[ucA[3 * tri + (k + 1) % 3]];
                    // A negative value means the point lies right of this counterclockwise edge,
                    // so the walk crosses it.
                    if (CiftAlan(pA, pB, noktaBeyan) < 0 && ucKom[3 * tri + k] >= 0)
                    {
                        tri = ucKom[3 * tri + k];
                        ilerlet = true;
                        break;
                    }
                }
                if (!ilerlet) break;
                if (++yuruguiSay > 4 * n + 100) { tri = -1; break; } // emniyet: takılırsa taramaya düş
            }

            // Yürüyüşle uygun üçgen bulunamadıysa tüm canlı üçgenleri tara.
            if (tri < 0 || !CevirirceTesti(tri, noktaBeyan))
            {
                tri = -1;
                for (int i = 0; i < ucCanli.Count; i++)
                    if (ucCanli[i] && CevirirceTesti(i, noktaBeyan)) { tri = i; break; }
                // A skipped point is still in the input list but ends up in no triangle.
                if (tri < 0) continue; // hiçbir üçgenin çevrel çemberinde değilse noktayı atla
            }

            // Bowyer–Watson boşluğu: çevrel çemberi noktayı içeren komşu üçgenleri DFS ile topla.
            dokunusPile.Clear(); girilenler.Clear(); yigin.Clear();
            yigin.Push(tri); girilenler.Add(tri);
            while (yigin.Count > 0)
            {
                int t = yigin.Pop(); dokunusPile.Add(t);
                for (int k = 0; k < 3; k++)
                {
                    int kom = ucKom[3 * t + k];
                    // Growing only through neighbours keeps the cavity connected.
                    if (kom >= 0 && !girilenler.Contains(kom) && CevirirceTesti(kom, noktaBeyan))
                    {
                        girilenler.Add(kom);
                        yigin.Push(kom);
                    }
                }
            }

            // Boşluğun sınır kenarlarını topla, boşluktaki üçgenleri sil.
            kenarlar.Clear();
            foreach (var t in dokunusPile)
                for (int k = 0; k < 3; k++)
                {
                    int kom = ucKom[3 * t + k];
                    // A neighbour of -1 is never in the set, so outer edges become boundary edges
                    // with no neighbour.
                    if (!girilenler.Contains(kom))
                        kenarlar.Add((ucA[3 * t + k], ucA[3 * t + (k + 1) % 3], kom));
                }
            // Triangles are only marked dead, never removed, so every index stays valid and the
            // lists only grow.
            foreach (var t in dokunusPile) ucCanli[t] = false;

            // Each boundary vertex starts exactly one cavity edge and ends exactly one. New edge 1
            // (b→np) meets the triangle starting at b, and edge 2 (np→a) meets the one ending at
            // a.
            var yeniWszm = new Dictionary<int, int>(kenarlar.Count); // a -> yeni üçgen sırası
            var yeniWszA = new Dictionary<int, int>(kenarlar.Count); // b -> yeni üçgen sırası
            foreach (var (a, b, kom) in kenarlar)
            {
                int yeni = Ekle(a, b, np);
                ucKom[3 * yeni + 0] = kom;
                if (kom >= 0)
                {
                    // komşu üçgende (b,a) kenarını bul ve yeni üçgeni o kenarın komşusu yap
                    for (int k = 0; k < 3; k++) if (ucA[3 * kom + k] == b && ucA[3 * kom + (k + 1) % 3] == a) { ucKom[3 * kom + k] = yeni; break; }
                }
                yeniWszm[a] = yeni; yeniWszA[b] = yeni; sonUcgen = yeni;
            }
            foreach (var (a, b, _) in kenarlar)
            {
                int yeni = yeniWszm[a];
                if (yeniWszm.TryGetValue(b, out var n1)) ucKom[3 * yeni + 1] = n1;
                if (yeniWszA.TryGetValue(a, out var n2)) ucKom[3 * yeni + 2] = n2;
            }
        }
        Ilerleme.Bildir(1.0);

        // Süper üçgen köşesine bağlı üçgenleri at.
        var sonuc = new List<(int A, int B, int C)>();
        for (int i = 0; i < ucCanli.Count; i++)
        {
            if (!ucCanli[i]) continue;
            int a = ucA[3 * i], b = ucA[3 * i + 1], c = ucA[3 * i + 2];
            // Any vertex index of n or above belongs to the super triangle.
            if (a >= n || b >= n || c >= n) continue;
            sonuc.Add((a, b, c));
        }

        return sonuc;
    }

    /// <summary>
    /// Nokta (a,b,c) üçgeninin çevrel çemberinin içinde mi; üçgenin yönüne göre determinantın işareti yorumlanır.
    /// </summary>
    private static bool CevrelCemberIcinde(List<Nk> p, (int, int, int) ucgen, Nk d)
    {
        var a = p[ucgen.Item1];
        var bp = p[ucgen.Item2];
        var cp = p[ucgen.Item3];
        double ax = a.X - d.X, ay = a.Y - d.Y;
        double bx = bp.X - d.X, by = bp.Y - d.Y;
        double cx = cp.X - d.X, cy = cp.Y - d.Y;
        // For a counterclockwise triangle a positive determinant means d is inside. The sign is
        // flipped for clockwise triangles.
        double det = (ax * ax + ay * ay) * (bx * cy - cx * by)
                   - (bx * bx + by * by) * (ax * cy - cx * ay)
                   + (cx * cx + cy * cy) * (ax * by - bx * ay);
        bool saatTersi = CiftAlan(a, bp, cp) > 0;
        // Inside must beat 1e-12. Points on the circle, common on the regular grid, count as
        // outside and do not widen the cavity.
        return saatTersi ? det > 1e-12 : det < -1e-12;
    }

    /// <summary>(a,b,c) üçgeninin işaretli çift alanı; saat yönünün tersinde pozitif.</summary>
    internal static double CiftAlan(Nk a, Nk b, Nk c)
        => (b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y);
}
