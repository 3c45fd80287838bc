using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Bir plaka orta çizgisi parçası ve bu parçada ölçülen plaka kalınlığı.
/// </summary>
public sealed record PlateAxisSegment(Pt A, Pt B, double Thickness)
{
    public double Length => Math.Sqrt((B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y));
}

/// <summary>
/// Uzun–ince kırmızı plakaların orta çizgisini çıkarır. Her düz kenara karşı yönde paralel
/// bir kenar aranır; çift yeterince örtüşüyor, kalınlık eşikler arasında kalıyor ve iki uç
/// aynı mesafedeyse, ortası plaka poligonunun içinde kalan orta çizgi parçası eksen olarak
/// üretilir.
/// </summary>
public static class PlateAxis
{
    /// <summary>
    /// Plaka poligonundan eksen parçalarını çıkarır.
    /// </summary>
    /// <param name="polygon">CCW plaka poligonu (dar kırmızı bant).</param>
    /// <param name="maxThickness">Kabul edilen azami plaka kalınlığı (m).</param>
    public static List<PlateAxisSegment> Extract(IReadOnlyList<Pt> polygon, double maxThickness)
    {
        var poly = CleanPolygon(polygon);
        var segments = new List<PlateAxisSegment>();
        // Fewer than four vertices after cleaning cannot hold two opposite edges plus their ends,
        // so the result is empty.
        if (poly.Count < 4) return segments;

        int count = poly.Count;
        // Her kenar, sonraki kenarlardan karşı yönde paralel olanlarla eşlenir.
        for (int i = 0; i < count; i++)
        {
            var p1 = poly[i];
            var p2 = poly[(i + 1) % count];
            double dx1 = p2.X - p1.X;
            double dy1 = p2.Y - p1.Y;
            double len1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
            if (len1 < 1e-6) continue;

            double ux = dx1 / len1;
            double uy = dy1 / len1;

            // Starting at i + 1 tests each edge pair once; the -0.97 cosine check below accepts
            // edges within about 14° of exactly opposite.
            for (int j = i + 1; j < count; j++)
            {
                var q1 = poly[j];
                var q2 = poly[(j + 1) % count];
                double dxq = q2.X - q1.X;
                double dyq = q2.Y - q1.Y;
                double lenq = Math.Sqrt(dxq * dxq + dyq * dyq);
                if (lenq < 1e-6) continue;
                // Antiparalel değilse komşu/ilgisiz kenar; geçilir.
                if (((ux * dxq + uy * dyq) / lenq) > -0.97) continue;

                // q hattının p hattı üzerine izdüşümü
                double tQ1 = (q1.X - p1.X) * ux + (q1.Y - p1.Y) * uy;
                double tQ2 = (q2.X - p1.X) * ux + (q2.Y - p1.Y) * uy;
                // The overlap is measured along p and clamped to [0, len1]. For example, len1 = 5,
                // tQ1 = 4.5 and tQ2 = -1 give an overlap from 0 to 4.5.
                double overlap0 = Math.Max(0.0, Math.Min(tQ1, tQ2));
                double overlap1 = Math.Min(len1, Math.Max(tQ1, tQ2));
                double overlapLen = overlap1 - overlap0;

                double minHeight = Math.Min(len1, lenq);
                // The overlap must be at least 0.15 m or 20% of the shorter edge. Edges of 5 and 3
                // need an overlap of 0.6.
                double minOverlap = Math.Max(0.15, 0.20 * minHeight);
                if (overlapLen < minOverlap) continue;

                // Normal mesafesi = kalınlık tahmini
                double nx = -uy;
                double ny = ux;
                double d1 = (q1.X - p1.X) * nx + (q1.Y - p1.Y) * ny;
                double d2 = (q2.X - p1.X) * nx + (q2.Y - p1.Y) * ny;
                // This is the mean signed distance from p to the opposite edge, so it is the full
                // plate thickness, not half of it.
                double signedHalf = 0.5 * (d1 + d2);
                double thickness = Math.Abs(signedHalf);

                if (thickness < 0.02) continue;                       // çok ince / neredeyse çakışık
                if (thickness > maxThickness) continue;               // azami kalınlığı aşıyor
                // İki uç da aynı çizgiye yaslanmalı (kenar tutarlılığı).
                if (Math.Abs(d1 - d2) > 0.15 * Math.Abs(thickness) + 0.02) continue;

                // Offsetting by half the signed distance puts the axis on the centre line. With d1
                // = d2 = 0.4, the axis lies 0.2 from p.
                var axisA = new Pt(p1.X + ux * overlap0 + nx * signedHalf * 0.5,
                                   p1.Y + uy * overlap0 + ny * signedHalf * 0.5);
                var axisB = new Pt(p1.X + ux * overlap1 + nx * signedHalf * 0.5,
                                   p1.Y + uy * overlap1 + ny * signedHalf * 0.5);

                // Orta çizginin ortası plakanın içinde kalmıyorsa eksen üretilmez.
                var midpoint = new Pt(0.5 * (axisA.X + axisB.X), 0.5 * (axisA.Y + axisB.Y));
                // A midpoint lying exactly on the boundary may be counted as outside.
                if (!PointInPolygon(poly, midpoint))
                    continue;

                segments.Add(new PlateAxisSegment(axisA, axisB, Math.Abs(signedHalf)));
            }
        }

        // Dedup must run first, so that only collinear copies are removed before the wider
        // parallel-band test.
        segments = Dedup(segments);
        DropContained(segments);
        return segments;
    }

    /// <summary>
    /// Daha uzun, paralel bir eksenin bandı içinde kalan kısa eksenleri siler; uzun olan
    /// sağ kalır.
    /// </summary>
    private static void DropContained(List<PlateAxisSegment> segments)
    {
        // Sorting longest first means a longer axis is always kept before any shorter one is
        // tested against it. Equal lengths keep no fixed order.
        segments.Sort((left, right) => right.Length.CompareTo(left.Length));

        var keep = new List<PlateAxisSegment>(segments.Count);
        for (int index = 0; index < segments.Count; index++)
        {
            var shorter = segments[index];

            bool covered = false;
            for (int held = 0; held < keep.Count; held++)
            {
                var longer = keep[held];
                // The absolute value treats reversed directions as parallel.
                double alignment = Math.Abs(Dot(Unit(shorter), Unit(longer)));
                if (alignment < 0.97)
                    continue;

                // Kısa parçanın ortası uzun eksenin boyu ve kalınlığı içinde kalmalı.
                var middle = new Pt(0.5 * (shorter.A.X + shorter.B.X),
                                    0.5 * (shorter.A.Y + shorter.B.Y));
                var direction = Unit(longer);
                var offset = new Pt(middle.X - longer.A.X, middle.Y - longer.A.Y);
                double along = Dot(offset, direction);
                double across = Math.Abs(Cross(direction, offset));

                // The band reaches the longer axis's full Thickness on each side of it.
                if (along < 0 || along > longer.Length || across > longer.Thickness)
                    continue;

                covered = true;
                break;
            }

            if (!covered)
                keep.Add(shorter);
        }

        segments.Clear();
        segments.AddRange(keep);
    }

    /// <summary>
    /// Çakışan eksen parçalarını eler; aksi halde PLAXIS aynı çizgiyi iki kez çizer.
    /// </summary>
    private static List<PlateAxisSegment> Dedup(List<PlateAxisSegment> segments)
    {
        // Uzuna öncelik: aynı hattın küçük parçası daha uzun halinin içinde kalırsa elenir.
        segments.Sort((left, right) => right.Length.CompareTo(left.Length));

        var kept = new List<PlateAxisSegment>(segments.Count);
        foreach (var segment in segments)
        {
            bool contained = false;
            foreach (var other in kept)
            {
                var direction = Unit(other);
                double alignment = Math.Abs(Dot(Unit(segment), direction));
                if (alignment < 0.98)
                    continue;

                var offset0 = new Pt(segment.A.X - other.A.X, segment.A.Y - other.A.Y);
                var offset1 = new Pt(segment.B.X - other.A.X, segment.B.Y - other.A.Y);
                // Only A's distance from the line is checked; the 0.98 alignment check above keeps
                // B close as well.
                double normal = Math.Abs(Cross(direction, offset0));

                if (normal > 0.02)
                    continue;

                double tmin = Math.Min(Dot(offset0, direction), Dot(offset1, direction));
                double tmax = Math.Max(Dot(offset0, direction), Dot(offset1, direction));

                // A 0.02 tolerance at both ends lets nearly identical copies count as contained.
                if (tmin < -0.02 || tmax > other.Length + 0.02)
                    continue;

                contained = true;
                break;
            }

            if (!contained)
                kept.Add(segment);
        }

        return kept;
    }

    private static Pt Unit(PlateAxisSegment segment)
    {
        // Every segment has length of at least 0.15, the minimum overlap, so this never divides by
        // zero.
        double len = segment.Length;
        return new Pt((segment.B.X - segment.A.X) / len, (segment.B.Y - segment.A.Y) / len);
    }

    private static double Dot(Pt left, Pt right)
        => left.X * right.X + left.Y * right.Y;

    /// <summary>
    /// When left is a unit vector, this is the signed perpendicular distance of right from it.
    /// </summary>
    private static double Cross(Pt left, Pt right)
        => left.X * right.Y - left.Y * right.X;

    /// <summary>
    /// Art arda aynı noktayı, ve uzunluğu sıfıra inen kenarları atar.
    /// </summary>
    private static List<Pt> CleanPolygon(IReadOnlyList<Pt> polygon)
    {
        var cleaned = new List<Pt>();
        foreach (var point in polygon)
        {
            if (cleaned.Count > 0)
            {
                var prev = cleaned[cleaned.Count - 1];
                if ((point.X - prev.X) * (point.X - prev.X) + (point.Y - prev.Y) * (point.Y - prev.Y) < 1e-10)
                    continue;
            }
            cleaned.Add(point);
        }
        // Drops closing points that repeat the first vertex, keeping at least two points.
        while (cleaned.Count > 2)
        {
            var first = cleaned[0];
            var last = cleaned[cleaned.Count - 1];
            if ((last.X - first.X) * (last.X - first.X) + (last.Y - first.Y) * (last.Y - first.Y) < 1e-10)
                cleaned.RemoveAt(cleaned.Count - 1);
            else break;
        }
        // Komşu kenarlar neredeyse aynı yöndeyse (< 1°) ara noktayı at.
        bool changed = true;
        // The scan restarts after each removal because the indices shift. It never reduces the
        // polygon below three vertices.
        while (changed && cleaned.Count > 3)
        {
            changed = false;
            for (int i = 0; i < cleaned.Count; i++)
            {
                var prev = cleaned[(i - 1 + cleaned.Count) % cleaned.Count];
                var mid = cleaned[i];
                var next = cleaned[(i + 1) % cleaned.Count];
                double ax = mid.X - prev.X, ay = mid.Y - prev.Y;
                double bx = next.X - mid.X, by = next.Y - mid.Y;
                double la = Math.Sqrt(ax * ax + ay * ay), lb = Math.Sqrt(bx * bx + by * by);
                if (la < 1e-9 || lb < 1e-9)
                    continue;
                double sinAngle = Math.Abs((ax * by - ay * bx) / (la * lb));
                // A value of 0.017 is about sin 1°. A positive dot product keeps reversing spikes,
                // which only nearly straight joins would not.
                if (sinAngle < 0.017 && ax * bx + ay * by > 0.0)
                {
                    cleaned.RemoveAt(i);
                    changed = true;
                    break;
                }
            }
        }
        return cleaned;
    }

    private static bool PointInPolygon(IReadOnlyList<Pt> polygon, Pt point)
    {
        bool inside = false;
        int count = polygon.Count;
        for (int i = 0, j = count - 1; i < count; j = i++)
        {
            var pi = polygon[i];
            var pj = polygon[j];
            // The half-open Y comparison counts a vertex once, and it guarantees pi.Y differs from
            // pj.Y before the division.
            if ((pi.Y > point.Y) != (pj.Y > point.Y)
                && point.X < (pj.X - pi.X) * (point.Y - pi.Y) / (pj.Y - pi.Y) + pi.X)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
