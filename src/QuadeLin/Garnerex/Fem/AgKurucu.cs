/*
 * Builds a triangle mesh for a seepage model from its active outline polygon. Nodes are placed
 * along the outline and region boundaries (as closed rings) and along impermeable lines, internal
 * fixed-head lines and well filters (as open segments); staggered rows then fill the interior, and
 * near-coincident points are merged through a hash grid. The node set is Delaunay-triangulated,
 * and nodes where triangle edges cross vertical impermeable lines are added before triangulating
 * again. Triangles inside the outline are oriented and given a material. Nodes on each vertical
 * impermeable line are then duplicated so triangles on its right side use the copies.
 */
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Fem;

/// <summary>
/// Sızma modeli için düzgün (yaklaşık eşkenar üçgenli) üçgen ağını üretir.
/// Dış hat, malzeme bölgesi sınırları, geçirimsiz çizgiler, iç sabit‑yük çizgileri ve kuyu
/// filtreleri hedef kenar uzunluğunda zorunlu düğümlerle zincirlenir. Düşey geçirimsiz
/// çizgiler boyunca düğümler çoğaltılarak perde ağda bir kesinti olarak modellenir.
/// </summary>
public static class AgKurucu
{
    /// <summary>Modelden ağ üretir.</summary>
    public static SizmaAgi Kur(SizmaModeli m, double hedefKenarM)
    {
        SizmaAgi sonuc = new SizmaAgi();
        IReadOnlyList<Nk> disHat = m.EtkinDisHat;

        // With fewer than three outline points or a non-positive target edge length, only a note
        // is returned and the mesh has no nodes or triangles.
        if (disHat.Count < 3 || hedefKenarM <= 1e-6)
        {
            sonuc.Notlar.Add(Metinler.Sizma_SiniriAgHatasi);
            return sonuc;
        }

        // Zorunlu düğümler: dış hat, malzeme bölgeleri ve çizgiler hedef kenar uzunluğunda
        // zincirlenir.
        List<Nk> zorunlu = new List<Nk>();
        // Treats the polyline as a closed ring, since the index wraps to 0. Each segment adds its
        // start point and its subdivisions but not its end point, which the next segment adds.
        // Example: length 2.5 with H=1 gives adim=3 and points at t=0, 1/3 and 2/3.
        void Zincirle(IReadOnlyList<Nk> cizgi)
        {
            for (int i = 0; i < cizgi.Count; i++)
            {
                Nk a = cizgi[i];
                Nk b = cizgi[(i + 1) % cizgi.Count];
                double uz = a.Uzaklik(b);
                // Math.Max keeps at least one point for a zero-length segment.
                int adim = Math.Max(1, (int)Math.Ceiling(uz / hedefKenarM));
                for (int k = 0; k < adim; k++)
                {
                    double t = k / (double)adim;
                    zorunlu.Add(new Nk(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t));
                }
            }
        }
        Zincirle(disHat);
        foreach (MalzemeBolgesi b in m.Bolgeler)
        {
            if (b.Koseler.Count >= 3) Zincirle(b.Koseler);
        }
        // Each well filter becomes a vertical segment at XM, from the higher filter elevation down
        // to the lower one.
        var ilBaslangicBitis = m.GecirimsizCizgiler.Select(c => (c.Baslangic, c.Bitis))
                             .Concat(m.IcSabitYukCizgileri.Select(c => (c.Baslangic, c.Bitis)))
                             .Concat(m.Kuyular.Select(c => (new Nk(c.XM, Math.Max(c.FiltreUstKotM, c.FiltreAltKotM)), new Nk(c.XM, Math.Min(c.FiltreUstKotM, c.FiltreAltKotM)))))
                             .ToList();
        foreach (var (a, b) in ilBaslangicBitis)
        {
            double uz = a.Uzaklik(b);
            int adim = Math.Max(1, (int)Math.Ceiling(uz / hedefKenarM));
            // Uses k <= adim because these segments are open, so both endpoints are needed.
            for (int k = 0; k <= adim; k++)
            {
                double t = k / (double)adim;
                zorunlu.Add(new Nk(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t));
            }
        }

        // Satır aralığı H·√3/2; tek satırlar yarım kenar kaydırılır.
        double xA = disHat.Min(n => n.X), xB = disHat.Max(n => n.X);
        double yA = disHat.Min(n => n.Y), yB = disHat.Max(n => n.Y);
        double dy = hedefKenarM * Math.Sqrt(3.0) / 2.0;
        int satir = 0;

        var halkalar = new List<IReadOnlyList<Nk>> { disHat };
        halkalar.AddRange(m.Bolgeler.Where(b => b.Koseler.Count >= 3).Select(b => b.Koseler));

        // The first row sits half a row above the lowest outline y, and each x starts half an edge
        // in from the left edge of the bounding box.
        for (double y = yA + dy * 0.5; y < yB; y += dy)
        {
            double yatay = (satir % 2 == 0) ? 0.0 : hedefKenarM * 0.5;
            for (double x = xA + hedefKenarM * 0.5 + yatay; x < xB; x += hedefKenarM)
            {
                Nk p = new Nk(x, y);
                if (!Geometri.Iceride(p, disHat)) continue;
                // Drops fill points closer than 0.35·H to any ring or open segment, so they do not
                // crowd the nodes already chained there.
                if (halkalar.Any(h => Geometri.KenaraUzaklik(p, h) < 0.35 * hedefKenarM)) continue;
                if (ilBaslangicBitis.Any(girdi => AgKurucu.Thk(p, girdi.Item1, girdi.Item2) < 0.35 * hedefKenarM))
                    continue;
                zorunlu.Add(p);
            }
            satir++;
        }

        // Çakışan düğümleri ızgara hücreleriyle ele (komşu 3×3 hücre taranır); O(n²) doğrusal
        // arama büyük ağlarda yavaşlar.
        List<Nk> tum = new List<Nk>();
        // Sets the merge tolerance to 1e-6 of the larger bounding-box side, with a minimum of
        // 1e-6. Example: a 200 m wide outline gives 2e-4.
        double topNokta = 1e-6 * Math.Max(1.0, Math.Max(xB - xA, yB - yA));
        var db = new Dictionary<(long, long), List<int>>();
        // The cell size equals the tolerance, so a point within tolerance of p can lie in a
        // neighbouring cell; that is why all 3×3 cells are checked. The first point added wins.
        // Chained nodes enter before fill points and keep their exact positions.
        void EkleEgerTamam(Nk p)
        {
            double anah = topNokta;
            long ix = (long)Math.Floor(p.X / anah), iy = (long)Math.Floor(p.Y / anah);
            bool var = false;
            for (int dx = -1; dx <= 1 && !var; dx++)
                for (int dy2 = -1; dy2 <= 1 && !var; dy2++)
                    if (db.TryGetValue((ix + dx, iy + dy2), out List<int> kov))
                        foreach (int q in kov)
                        {
                            Nk w = tum[q];
                            if (Math.Abs(w.X - p.X) < anah && Math.Abs(w.Y - p.Y) < anah) { var = true; break; }
                        }
            if (!var)
            {
                if (!db.TryGetValue((ix, iy), out List<int> hucre))
                    db[(ix, iy)] = hucre = new List<int>(1);
                hucre.Add(tum.Count);
                tum.Add(p);
            }
        }
        foreach (Nk p in zorunlu) EkleEgerTamam(p);
        // Fewer than three distinct nodes cannot be triangulated.
        if (tum.Count < 3)
        {
            sonuc.Notlar.Add(Metinler.Sizma_AgNoktaSiniri);
            return sonuc;
        }

        List<(int A, int B, int C)> gecici;
        // Triangulation is reported as the 0.10–0.90 stage of progress.
        using (Ilerleme.Asama(0.10, 0.90, OrtakDil.K(Metinler.Sizma_AgUretiliyorN, tum.Count)))
            gecici = Delaunay.Ucgenle(tum);

        // Düşey geçirimsiz çizgiyi kesen üçgen kenarlarına kesişim düğümü eklenir ve ağ yeniden
        // üçgenlenir; böylece çizgi ağ kenarlarıyla örtüşür. En fazla 10 tur yapılır; yeni
        // kesişim ya da yeni düğüm kalmazsa tarama durur.
        var zorunluKenarlar = m.GecirimsizCizgiler
                                      .Where(l => Math.Abs(l.Baslangic.X - l.Bitis.X) <= 1e-9)
                                      .Select(l => (x: l.Baslangic.X, y0: Math.Min(l.Baslangic.Y, l.Bitis.Y), y1: Math.Max(l.Baslangic.Y, l.Bitis.Y)))
                                      .ToList();
        int eklenen = 0;
        for (int itere = 0; itere < 10 && zorunluKenarlar.Count > 0; itere++)
        {
            List<Nk> eklenecek = new List<Nk>();
            foreach (var (i, j, k) in gecici)
            {
                Nk a0 = tum[i], b0 = tum[j], c0 = tum[k];
                // Skips triangles whose centroid lies outside the outline, which triangulating the
                // whole point set can produce.
                bool iceride = Geometri.Iceride(new Nk((a0.X + b0.X + c0.X) / 3.0, (a0.Y + b0.Y + c0.Y) / 3.0), disHat);
                if (!iceride) continue;
                foreach ((Nk E1, Nk E2) kenar in new[] { (a0, b0), (b0, c0), (c0, a0) })
                {
                    foreach (var (t, y0, y1) in zorunluKenarlar)
                    {
                        // Counts only edges whose ends lie more than the tolerance on opposite
                        // sides of x=t. This rules out edges touching the line and keeps the
                        // denominator below nonzero.
                        if ((kenar.E1.X < t - topNokta && kenar.E2.X > t + topNokta) ||
                            (kenar.E2.X < t - topNokta && kenar.E1.X > t + topNokta))
                        {
                            // Linear interpolation along the edge gives the crossing height. Only
                            // crossings strictly inside the line's vertical extent are kept.
                            double y = kenar.E1.Y + (kenar.E2.Y - kenar.E1.Y) * (t - kenar.E1.X) / (kenar.E2.X - kenar.E1.X);
                            if (y > y0 + topNokta && y < y1 - topNokta)
                                eklenecek.Add(new Nk(t, y));
                        }
                    }
                }
            }
            if (eklenecek.Count == 0) break;

            int eskiTum = tum.Count;
            foreach (Nk n in eklenecek)
                EkleEgerTamam(n);
            // EkleEgerTamam rejects points that already exist, so when no new node results the
            // loop stops instead of repeating the same pass.
            if (tum.Count == eskiTum)
                break;

            eklenen += tum.Count - eskiTum;
            gecici = Delaunay.Ucgenle(tum);
        }
        if (eklenen > 0)
            sonuc.Notlar.Add(OrtakDil.K(Metinler.Sizma_ZorunluNokta, eklenen));
        // Nodes are copied before the duplication step, which appends copies to this same list.
        sonuc.Dugumler.AddRange(tum);

        // Ağırlık merkezi dış hat içinde kalan, dejenere olmayan üçgenler saat yönü tersine alınır.
        double hatAlan = 0;
        foreach (var (i, j, k) in gecici)
        {
            Nk a = tum[i], b = tum[j], c = tum[k];
            Nk cag = new Nk((a.X + b.X + c.X) / 3.0, (a.Y + b.Y + c.Y) / 3.0);
            if (!Geometri.Iceride(cag, disHat)) continue;
            // The sign of this area decides whether j and k are swapped.
            double alan = Cst.Alan(a, b, c);
            if (Math.Abs(alan) < 1e-12) continue;
            sonuc.Ucgenler.Add(alan >= 0 ? (i, j, k) : (i, k, j));
            // Malzeme atama: üçgenin ağırlık merkezini içeren bölge, listenin sonundan başlanarak
            // aranır; hiçbir bölgeye düşmezse -1 atanır.
            int m2 = -1;
            // Searching from the end lets later regions override earlier ones where regions
            // overlap.
            for (int q = m.Bolgeler.Count - 1; q >= 0; q--)
                if (m.Bolgeler[q].Koseler.Count >= 3 &&
                    Geometri.Iceride(cag, m.Bolgeler[q].Koseler))
                { m2 = m.Bolgeler[q].MalzemeIndeksi; break; }
            sonuc.UcgenMalzeme.Add(m2);
            // Sums the absolute areas of kept triangles for the coverage ratio reported below.
            hatAlan += Math.Abs(alan);
        }

        // Düşey geçirimsiz çizgi üzerindeki düğümler (alt ucu hariç) çoğaltılır; ağırlık merkezi
        // çizginin sağında kalan üçgenler kopya düğümlere bağlanır, böylece perde boyunca iki
        // yan birbirinden ayrılır.
        foreach (GecirimsizCizgi cizgi in m.GecirimsizCizgiler)
        {
            Nk p0 = cizgi.Baslangic, p1 = cizgi.Bitis;
            // A line that is not vertical within 1e-9 only produces a note and is not split.
            if (Math.Abs(p0.X - p1.X) > 1e-9)
                { sonuc.Notlar.Add(OrtakDil.C(Metinler.Sizma_GecirimsizCizgiEksendenUzak)); continue; }
            double x = p0.X, yc0 = Math.Min(p0.Y, p1.Y), yc1 = Math.Max(p0.Y, p1.Y);
            Dictionary<int, int> kopya = new Dictionary<int, int>();
            // The node list grows inside this loop. Copies have the same coordinates as their
            // originals, so the Kopyalar check below is what keeps them from being copied again.
            for (int i = 0; i < sonuc.Dugumler.Count; i++)
            {
                Nk n = sonuc.Dugumler[i];
                if (Math.Abs(n.X - x) > topNokta) continue;
                // Nodes at the lower end (y below yc0 plus tolerance) are not copied, so both
                // sides stay joined there; the upper end is included.
                if (n.Y < yc0 + topNokta || n.Y > yc1 + topNokta) continue;
                if (sonuc.Kopyalar.ContainsKey(i)) continue;
                sonuc.Dugumler.Add(n);
                int ynI = sonuc.Dugumler.Count - 1;
                kopya[i] = ynI;
                // Kopyalar records each copy's original index and the line's x. SolTarafOrijinal
                // marks the original as belonging to the left side.
                sonuc.Kopyalar[ynI] = (i, x, true);
                sonuc.SolTarafOrijinal[i] = x;
            }
            const double toleransTasma = 1e-9;
            for (int s = 0; s < sonuc.Ucgenler.Count; s++)
            {
                var (ai, bi, ci) = sonuc.Ucgenler[s];
                Nk A = sonuc.Dugumler[ai], B = sonuc.Dugumler[bi], C = sonuc.Dugumler[ci];
                double ortXSag = (A.X + B.X + C.X) / 3.0;
                double ortYSag = (A.Y + B.Y + C.Y) / 3.0;
                // Triangles whose centroid lies below the bottom of the line are never rewired.
                // There is no corresponding check on the upper end.
                if (ortYSag < yc0 - toleransTasma) continue;
                // Triangles with a centroid right of x have any copied vertex replaced by its
                // copy. Triangles on the left keep the originals.
                bool sagTaraf = ortXSag > x + toleransTasma;
                if (sagTaraf)
                {
                    int ya; if (kopya.TryGetValue(ai, out ya)) ai = ya;
                    int yb; if (kopya.TryGetValue(bi, out yb)) bi = yb;
                    int yc; if (kopya.TryGetValue(ci, out yc)) ci = yc;
                    sonuc.Ucgenler[s] = (ai, bi, ci);
                }
                // Perdenin iki yanında köşesi olan ve ağırlık merkezi perde boyu aralığında kalan
                // üçgenler sayılır.
                bool solIcinde = A.X < x - topNokta || B.X < x - topNokta || C.X < x - topNokta;
                bool sagIcinde = A.X > x + topNokta || B.X > x + topNokta || C.X > x + topNokta;
                if (solIcinde && sagIcinde && ortYSag >= yc0 && ortYSag <= yc1)
                    sonuc.PerdeyiKesenUcgen++;
            }
            sonuc.Notlar.Add(OrtakDil.K(Metinler.Sizma_GecirimsizCizgiBolnur, x, yc1, yc0, kopya.Count));
        }
        if (sonuc.PerdeyiKesenUcgen > 0)
            sonuc.Notlar.Add(OrtakDil.K(Metinler.Sizma_AgPerdeyiKesti, sonuc.PerdeyiKesenUcgen));

        double hullAlanHam = Geometri.Alan(disHat);
        // Ratio of meshed area to outline area, reported as a percentage. Example: 95 m² kept
        // inside a 100 m² outline gives 95. A near-zero outline area gives 0.
        double ortalama = (hullAlanHam > 1e-9) ? (hatAlan / hullAlanHam) : 0;
        sonuc.Notlar.Add(OrtakDil.K(Metinler.Sizma_AgSinir, sonuc.Dugumler.Count, sonuc.Ucgenler.Count, hedefKenarM, ortalama * 100));

        // Triangles whose centroid fell inside no region still carry material -1.
        int atanmaz = sonuc.UcgenMalzeme.Count(d => d < 0);
        if (atanmaz > 0)
            sonuc.Notlar.Add(OrtakDil.K(Metinler.Sizma_AgMalzemesiz, atanmaz));
        return sonuc;
    }

    /// <summary>
    /// Returns the distance from p to segment ab by projecting p onto the line and clamping the
    /// parameter to [0,1]. A degenerate segment uses a. Example: a=(0,0), b=(2,0), p=(3,1) gives
    /// t=1.5, clamped to 1, so the nearest point is (2,0) and the distance is √2.
    /// </summary>
    private static double Thk(Nk p, Nk a, Nk b)
    {
        double l2 = (b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y);
        double t = l2 < 1e-18 ? 0 : Math.Clamp(((p.X - a.X) * (b.X - a.X) + (p.Y - a.Y) * (b.Y - a.Y)) / l2, 0, 1);
        double cx = a.X + t * (b.X - a.X), cy = a.Y + t * (b.Y - a.Y);
        return Math.Sqrt((p.X - cx) * (p.X - cx) + (p.Y - cy) * (p.Y - cy));
    }
}
