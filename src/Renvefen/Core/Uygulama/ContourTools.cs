/*
 * Intersects a straight A–B section line with contour polylines and uses the crossings, sorted by
 * distance from A, in three ways. It infers missing contour elevations by handing one slot per
 * crossing to ContourElevationSolver. It extracts a distance–elevation profile. It sweeps many
 * section directions through a point to find the steepest one. Crossings of the same contour that
 * lie close together along the section are first averaged into one. AutoAssignAlongSection writes
 * Elevation onto the shared ContourLine objects, so a later ExtractSection or
 * FindSteepestDirection call sees those values.
 */
using System.Globalization;

namespace Renvefen.Core.Uygulama;

// ============================================================
// KONTUR ARACI —— motorlar
//   1. FindCrossings / DefaultJitterTolerance  — kesit çizgisi ile konturların kesişimi
//   2. AutoAssignAlongSection — kesit boyunca konturlara kot atama
//   3. ExtractSection  — kesit profili çıkar (mesafe, kot)
//   4. FindSteepestDirection — eğimin en keskin olduğu yönü bul
//
// Tolerans yalnızca birbirine çok yakın kesişimleri öbekler; kot atamasında
// her kesişim ayrı bir yuva olarak çözülür.
// ============================================================
public static class ContourTools
{
    // ================== 1) YÖNLÜ KONTUR KESİŞİMİ ==================

    /// <summary>
    /// A→B doğrusunu konturlarla kesiştirir. Sonuç kesit üzerindeki mesafeye göre sıralıdır.
    /// Öbekleme toleransı olarak <see cref="DefaultJitterTolerance"/> kullanılır.
    /// </summary>
    public static List<ContourCrossing> FindCrossings(Pt a, Pt b, IEnumerable<ContourLine> contours)
        => FindCrossings(a, b, contours, out _);

    /// <param name="merged">
    /// Tolerans içinde öbeklenerek ortadan kalkan kesişimlerin adedi (ham kesişim sayısı − sonuç sayısı).
    /// </param>
    public static List<ContourCrossing> FindCrossings(
        Pt a, Pt b, IEnumerable<ContourLine> contours, out int merged, double jitterTolerance = -1)
    {
        // Raw crossings are computed once; the tolerance only affects the clustering step that
        // follows.
        var raw = FindCrossingsRaw(a, b, contours);
        double sectionLength = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        // Any negative jitterTolerance (the default -1) selects the length-based default, e.g. a
        // 100 m section gives 0.003 × 100 = 0.3 m, a 10 m section clamps up to 0.1 m and a 1000 m
        // section clamps down to 2 m.
        double tol = jitterTolerance >= 0 ? jitterTolerance : DefaultJitterTolerance(sectionLength);
        var list = MergeCloseCrossings(raw, tol);
        // Each cluster of k raw crossings becomes one, so this counts the k − 1 crossings removed
        // per cluster.
        merged = raw.Count - list.Count;
        return list;
    }

    /// <summary>
    /// Önerilen öbekleme toleransı: 0.003 × kesit uzunluğu, 0.1–2 m aralığına sıkıştırılır.
    /// </summary>
    public static double DefaultJitterTolerance(double sectionLength)
        => Math.Clamp(0.003 * sectionLength, 0.1, 2.0);

    /// <summary>
    /// Öbekleme: aynı konturdaki, ardışık aralığı `tol` metreyi aşmayan kesişimler ortalama mesafe
    /// ve ortalama konumla tek kesişime birleştirilir. Diğer kesişimler olduğu gibi kalır.
    /// </summary>
    private static List<ContourCrossing> MergeCloseCrossings(List<ContourCrossing> raw, double tol)
    {
        // A zero or negative tolerance, or fewer than two crossings, disables clustering and hands
        // back the input list itself.
        if (tol <= 1e-9 || raw.Count < 2) return raw;
        var merged = new List<ContourCrossing>();
        var used = new HashSet<ContourCrossing>();
        foreach (var seg in raw.GroupBy(c => c.Contour))
        {
            var lst = seg.OrderBy(c => c.Distance).ToList();
            int i = 0;
            while (i < lst.Count)
            {
                int j = i;
                while (j + 1 < lst.Count && lst[j + 1].Distance - lst[j].Distance <= tol) j++;
                // A crossing with no close neighbour is not added here; it is picked up from raw
                // at the end because it never enters used.
                if (j == i) { i++; continue; }
                double s = 0, sx = 0, sy = 0; int n = j - i + 1;
                for (int k = i; k <= j; k++) { s += lst[k].Distance; sx += lst[k].PlanPoint.X; sy += lst[k].PlanPoint.Y; used.Add(lst[k]); }
                // The example cluster becomes one crossing at distance (10.0 + 10.05 + 10.3) / 3 ≈
                // 10.117, with the plan point averaged the same way.
                merged.Add(new ContourCrossing { Distance = s / n, PlanPoint = new Pt(sx / n, sy / n), Contour = lst[i].Contour });
                i = j + 1;
            }
        }
        foreach (var c in raw) if (!used.Contains(c)) merged.Add(c);
        // Unmerged crossings are appended after the clusters, so a final sort restores distance
        // order.
        merged.Sort((p, q) => p.Distance.CompareTo(q.Distance));
        return merged;
    }

    private static List<ContourCrossing> FindCrossingsRaw(Pt a, Pt b, IEnumerable<ContourLine> contours)
    {
        var result = new List<ContourCrossing>();
        double dx = b.X - a.X, dy = b.Y - a.Y;
        double sectionLength = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length section has no direction, so it yields no crossings rather than dividing
        // by zero later.
        if (sectionLength < 1e-9) return result;

        foreach (var line in contours)
        {
            for (int i = 0; i + 1 < line.Points.Count; i++)
            {
                // Each polyline segment is tested separately; closed contours are only closed if
                // their point list repeats the first point.
                if (SegmentIntersect(a, b, line.Points[i], line.Points[i + 1], out Pt hit, out double t))
                {
                    // t is the fraction of the way from A to B, so multiplying by the length gives
                    // metres from A.
                    result.Add(new ContourCrossing
                    {
                        Distance = t * sectionLength,
                        PlanPoint = hit,
                        Contour = line,
                    });
                }
            }
        }

        result.Sort((p, q) => p.Distance.CompareTo(q.Distance));

        // Aynı konturun aynı mesafede yinelenen kesişimleri (ör. ortak köşe noktası) tek sayılır.
        var unique = new List<ContourCrossing>();
        // A section passing exactly through a shared vertex hits both adjacent segments at the
        // same t; crossings of the same contour within 1e-6 m of an already kept one are dropped.
        foreach (var c in result)
            if (!unique.Any(u => ReferenceEquals(u.Contour, c.Contour) && Math.Abs(u.Distance - c.Distance) < 1e-6))
                unique.Add(c);

        return unique;
    }

    // İki doğru parçasının kesişimi (t: A→B üzerindeki parametre)
    private static bool SegmentIntersect(Pt a, Pt b, Pt c, Pt d, out Pt hit, out double t)
    {
        hit = default;
        t = 0;
        double r1x = b.X - a.X, r1y = b.Y - a.Y;
        double r2x = d.X - c.X, r2y = d.Y - c.Y;
        double denom = r1x * r2y - r1y * r2x;
        // Parallel or collinear segments are rejected, so a section running along a contour
        // segment produces no crossing there.
        if (Math.Abs(denom) < 1e-12) return false;
        double cax = c.X - a.X, cay = c.Y - a.Y;
        // Cramer's rule on A + t·r1 = C + u·r2, e.g. A(0,0), B(10,0), C(4,−1), D(4,1) gives denom
        // 20, t = 8/20 = 0.4, u = 10/20 = 0.5 and a hit at (4,0).
        t = (cax * r2y - cay * r2x) / denom;
        double u = (cax * r1y - cay * r1x) / denom;
        const double eps = 1e-9;
        // The small eps keeps hits that fall exactly on an endpoint despite rounding.
        if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps) return false;
        hit = new Pt(a.X + t * r1x, a.Y + t * r1y);
        return true;
    }

    // ================== 2) KOT ATAMA ==================

    /// <summary>
    /// A–B kesit çizgisi üzerindeki kesişimleri bulur; her kontur bir anahtarla yuvaya çevrilir
    /// (kullanıcının atadığı kotlar bilinen değer olarak verilir) ve <paramref name="interval"/>
    /// aralığıyla çözülür. Kullanıcı ataması olmayan konturlara çözülen kot yazılır.
    /// </summary>
    public static (int Assigned, List<string> Warnings) AutoAssignAlongSection(
        Pt a, Pt b, IReadOnlyList<ContourLine> contours, double interval)
    {
        var warnings = new List<string>();
        // Clustered crossings mean a contour crossed twice within tolerance contributes one slot,
        // not two.
        var crossings = FindCrossings(a, b, contours, out int n, -1);
        if (n > 0)
            warnings.Add($"{n} yakın kesişim aynı noktaya birleştirildi (öbekleme toleransı içinde) " +
                         "(kot çözümünde her kesişim yine ayrı çözülür).");

        // Fewer than two crossings leaves nothing to solve between, so no contour is changed.
        if (crossings.Count < 2)
        {
            warnings.Add("Kesişim sayısı ikiden az: atama yapılamadı.");
            return (0, warnings);
        }

        // Each distinct contour gets a key K0, K1, … in order of its first crossing from A; a
        // contour crossed several times yields several slots sharing one key.
        var keys = new Dictionary<ContourLine, string>();
        var slots = new List<ContourSlot>(crossings.Count);
        foreach (var c in crossings)
        {
            if (!keys.TryGetValue(c.Contour, out var key))
            {
                key = "K" + keys.Count.ToString(CultureInfo.InvariantCulture);
                keys[c.Contour] = key;
            }
            // Only user-assigned contours that already have an elevation are passed as fixed
            // values; every other slot is left for the solver.
            double? known = c.Contour.UserAssigned && c.Contour.HasElevation ? c.Contour.Elevation : null;
            slots.Add(new ContourSlot(key, known));
        }

        var solved = ContourElevationSolver.Solve(slots, interval);
        warnings.AddRange(solved.Warnings);

        var assigned = 0;
        foreach (var kv in keys)
        {
            var g = kv.Key;
            // User-assigned contours are never overwritten, and contours whose key the solver did
            // not return keep their previous elevation.
            if (!g.UserAssigned && solved.ByKey.TryGetValue(kv.Value, out double z))
            {
                g.Elevation = z;
                assigned++;
            }
        }

        // Checked after writing, so this lists only crossings whose contour still has no
        // elevation.
        var unresolved = crossings.Where(c => !c.Contour.HasElevation).ToList();
        if (unresolved.Count > 0)
            warnings.Add($"{unresolved.Count} kesişimde kontur kot almadı (kontur no: " +
                         string.Join(", ", unresolved.Select(c => c.Contour.Number).Distinct()) +
                         "; mesafe: " +
                         string.Join(", ", unresolved.Select(c => c.Distance.ToString("0.##", CultureInfo.InvariantCulture))) +
                         " m).");

        return (assigned, warnings);
    }

    // ================== 3) KESİT ÇIKAR ==================

    /// <summary>
    /// Kesit üzerindeki kotlu konturlardan (mesafe, kot) profil noktalarını çıkarır.
    /// <paramref name="normaliseToZero"/> verilirse profil x = 0 ve ZMIN = 0 olacak şekilde kaydırılır.
    /// </summary>
    public static SectionExtractionResult ExtractSection(Pt a, Pt b, IReadOnlyList<ContourLine> contours, bool normaliseToZero = false)
    {
        var notes = new List<string>();
        var crossings = FindCrossings(a, b, contours, out int mergedRaw, -1);
        // Crossings are split by whether their contour has an elevation; only the first group can
        // become profile points.
        var assigned = crossings.Where(c => c.Contour.HasElevation).ToList();
        var skipped = crossings.Where(c => !c.Contour.HasElevation).ToList();

        if (mergedRaw > 0)
            notes.Add($"{mergedRaw} yakın kesişim aynı noktaya birleştirildi (öbekleme toleransı içinde) " +
                      "(tolerans GEOMETRİYE ait, kot hesabına girmez — kot atamasında her kesişim " +
                      "ayrı çözülür).");
        if (skipped.Count > 0)
            notes.Add($"Kesitte kotu olmayan {skipped.Count} kesişim nokta olarak alınmadı (kontur no: " +
                      string.Join(", ", skipped.Select(c => c.Contour.Number).Distinct()) +
                      "; mesafe: " +
                      string.Join(", ", skipped.Select(c => c.Distance.ToString("0.##", CultureInfo.InvariantCulture))) +
                      " m).");

        if (assigned.Count < 2)
            return new SectionExtractionResult
            {
                Success = false,
                Message = "Kesitte kotu tanımlı en az 2 kesişim yok.",
                Skipped = skipped,
                Notes = notes
            };

        // xk = kesit üzerindeki mesafe; yk = konturun kotu (Z)
        var ordered = assigned
            .OrderBy(c => c.Distance)
            .ToList();

        // Aynı mesafede (yaklaşık) birden fazla kesişim varsa ilki alınır.
        var profile = new List<Pt>();
        // Starting at negative infinity lets the first point in. Later crossings within 1e-6 m of
        // the last kept one, such as two contours touching at one spot, are dropped.
        double lastX = double.NegativeInfinity;
        foreach (var c in ordered)
        {
            if (c.Distance - lastX < 1e-6) continue;
            profile.Add(new Pt(c.Distance, c.Elevation));
            lastX = c.Distance;
        }
        if (profile.Count < 2)
            return new SectionExtractionResult
            {
                Success = false,
                Message = "Farklı mesafelere konturla kesişen en az 2 kot-girişi olması gerekir."
            };

        double zmin = profile.Min(p => p.Y);
        double zmax = profile.Max(p => p.Y);
        if (normaliseToZero)
        {
            // The shift uses the original first point and minimum, e.g. (12,105), (30,110) becomes
            // (0,0), (18,5).
            profile = profile.Select(p => new Pt(p.X - profile[0].X, p.Y - zmin)).ToList();
            notes.Add($"Kesit başlangıcı x = 0 alındı, kotlar −ZMIN ({zmin:0.00}) ile düzeltildi.");
        }

        // Flat steps are ignored; the first rise or fall sets the direction and any later step the
        // other way marks the profile as non-monotonic.
        bool monotonic = true;
        int dir = 0;
        for (int i = 0; i + 1 < profile.Count; i++)
        {
            int s = Math.Sign(profile[i + 1].Y - profile[i].Y);
            if (s == 0) continue;
            if (dir == 0) dir = s;
            else if (s != dir) { monotonic = false; break; }
        }

        if (!monotonic)
            notes.Add("Çizgi boyunca kotlar artıyor-artıyor şanılıyor (kesit azalmayan). Hatalı mkeski denilerek metimini yok edeceksiniz " +
                      "= sondaj sonuçlarını yok edeceksiniz; görebiliyorsanız FEZ-izin girerken lükslerini doğrultularken?");

        // This is the full A–B length, not the span between the first and last profile points.
        double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        notes.Add($"Kesit uzunluğu {length:0.00} m, {profile.Count} ölçü noktası; " +
                  $"Z aralığı {zmin:0.00} – {zmax:0.00}, " +
                  $"kot farkı {zmax - zmin:0.00} m.");

        var res = new SectionExtractionResult
        {
            Success = true,
            Message = $"{profile.Count} ölçü noktası kesitten çıkarıldı.",
            Profile = profile,
            Crossings = assigned,
            Skipped = skipped,
            Notes = notes
        };
        return res;
    }

    // ================== 4) EĞİMİN EN KESKİN OLDUĞU YÖN ==================

    /// <summary>
    /// Verilen merkez etrafında, yarıçap kadar iki yana uzanan kesitler çekip hangi doğrultuda
    /// kot farkının kesit boyuna oranının (Δh/Δx) en yüksek olduğunu bulur.
    /// </summary>
    public static (double DirectionDeg, double SlopeRise) FindSteepestDirection(
        Pt centre, double radius, IReadOnlyList<ContourLine> contours, int samples = 72)
    {
        double bestDir = 0, bestSlope = 0;
        for (int i = 0; i < samples; i++)
        {
            // Angles run from 0 up to but not including 180°, because a line through the centre at
            // θ + 180° is the same section; 72 samples gives 2.5° steps.
            double ang = Math.PI * i / samples;
            double ux = Math.Cos(ang) * radius, uy = Math.Sin(ang) * radius;
            // Each section is centred on the point and is 2 × radius long.
            var a = new Pt(centre.X - ux, centre.Y - uy);
            var b = new Pt(centre.X + ux, centre.Y + uy);
            var s = ExtractSection(a, b, contours);
            if (!s.Success || s.Profile.Count < 2) continue;
            var last = s.Profile[s.Profile.Count - 1];
            var first = s.Profile[0];
            double dxLen = last.X - first.X;
            if (dxLen < 1e-6) continue;
            // The elevation range is divided by the span between the outermost crossings, not by
            // the section length, e.g. z from 100 to 105 over x 20–80 gives 5 / 60 ≈ 0.083.
            double slope = Math.Abs(s.Profile.Max(p => p.Y) - s.Profile.Min(p => p.Y)) / dxLen;
            // The comparison is strict, so on ties the smaller angle wins, and if no direction
            // succeeds the result stays (0, 0).
            if (slope > bestSlope)
            {
                bestSlope = slope;
                bestDir = ang * 180 / Math.PI;
            }
        }
        return (bestDir, bestSlope);
    }
}
