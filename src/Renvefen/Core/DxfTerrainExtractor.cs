/*
 * Turns DXF line segments into a terrain profile polyline. Extract filters the segments by layer,
 * finds the left, right and bottom edges of the enclosing box, and keeps the remaining long
 * segments as candidate top lines. It then merges their endpoints into one X-sorted point list and
 * applies the unit scale and origin offset. GetBounds supplies the raw extents used for edge
 * matching and the offsets, and Fail ends a run early while keeping the messages gathered so far.
 */
using Lang = Renvefen.Core.Language;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// DXF segment'lerinden zemin profili çıkarır.
/// Algoritma:
///  1. Sol, sağ ve alt kutu kenarlarını bul ve dışarıda bırak
///  2. Kalan yeterince uzun segmentlerin uç noktalarını X'e göre sırala
///  3. Birim ölçeği ve seçilen orijine göre hedef koordinatlara çevir
/// </summary>
public static class DxfTerrainExtractor
{
    /// <summary>
    /// Ayrıştırılmış DXF belgesinden zemin profili çıkarır.
    /// </summary>
    public static DxfImportResult Extract(DxfDocument doc, DxfImportOptions options)
    {
        var messages = new List<string>();

        // A blank or whitespace filter keeps every segment. Otherwise layer names are matched
        // ignoring case.
        var segments = string.IsNullOrWhiteSpace(options.LayerFilter)
            ? doc.Segments.ToList()
            : doc.Segments.Where(s => s.Layer.Equals(options.LayerFilter, StringComparison.OrdinalIgnoreCase)).ToList();

        // With fewer than four segments the run fails before any bounds are computed.
        if (segments.Count < 4)
            return Fail(messages, Lang.ProjeDili.DxfKutuSinir_NotAEnough());

        var (dxfMinX, dxfMinY, dxfMaxX, dxfMaxY) = GetBounds(segments);

        double tol = options.Tolerance;
        double dxfRangeX = dxfMaxX - dxfMinX;

        if (dxfRangeX <= tol)
            return Fail(messages, Lang.ProjeDili.DxfKutuSinir_XZero());

        // --- Kutuyu tanımlayan segmentleri bul ---
        var leftEdges  = segments.Where(s => s.IsVertical(tol) && Math.Abs(Math.Min(s.X1, s.X2) - dxfMinX) <= tol * 10).ToList();
        var rightEdges = segments.Where(s => s.IsVertical(tol) && Math.Abs(Math.Max(s.X1, s.X2) - dxfMaxX) <= tol * 10).ToList();
        var bottomEdges= segments.Where(s => s.IsHorizontal(tol) && Math.Abs(Math.Min(s.Y1, s.Y2) - dxfMinY) <= tol * 10).ToList();

        // A missing edge is only reported; the run still continues.
        if (leftEdges.Count   == 0) messages.Add(Ceviri.C(Lang.ProjeDili.DxfKutuSinir_Left()));
        if (rightEdges.Count  == 0) messages.Add(Ceviri.C(Lang.ProjeDili.DxfKutuSinir_Right()));
        if (bottomEdges.Count == 0) messages.Add(Ceviri.C(Lang.ProjeDili.DxfKutuSinir_Bottom()));

        // Kutu segmentlerini çıkar — kalan yeterince uzun segmentler toprak üst çizgisi
        var boundarySet = new HashSet<int>();
        // A segment found in several edge lists is still recorded once, by its index in segments.
        for (int i = 0; i < segments.Count; i++)
            if (leftEdges.Contains(segments[i]) || rightEdges.Contains(segments[i]) || bottomEdges.Contains(segments[i]))
                boundarySet.Add(i);

        // Candidates must be strictly longer than this value. For example, a range of 100 with
        // ratio 0.05 drops every segment of length 5 or less.
        double minWidth = dxfRangeX * options.MinSegmentRatio;
        var candidates = new List<DxfSegment>();
        for (int i = 0; i < segments.Count; i++)
        {
            if (boundarySet.Contains(i)) continue;
            var s = segments[i];
            if (s.Length > minWidth) candidates.Add(segments[i]);
        }

        if (candidates.Count == 0)
            return Fail(messages, Lang.ProjeDili.DxfModel_Fail());

        // Aday segmentlerin tüm uç noktalarını X'e göre sırala
        // Bu sayede kesik segmentler de doğal olarak birleşir
        var allEndpoints = new List<(double X, double Y)>();
        foreach (var seg in candidates)
        {
            allEndpoints.Add((seg.X1, seg.Y1));
            allEndpoints.Add((seg.X2, seg.Y2));
        }
        // Only X is compared. List.Sort is not stable, so endpoints with equal X may come out in
        // any order.
        allEndpoints.Sort((a, b) => a.X.CompareTo(b.X));

        var sortedPts = new List<(double X, double Y)>();
        foreach (var pt in allEndpoints)
        {
            // Each point is compared with the last kept point, whose X never changes. A run of
            // close X values therefore collapses onto the first one, and a Y difference within
            // tol*10 is dropped without a message.
            if (sortedPts.Count > 0 && Math.Abs(pt.X - sortedPts[^1].X) <= tol)
            {
                // Aynı X — aynı yükseklik varsa ekleme, farklıysa büyük olanı al
                if (Math.Abs(pt.Y - sortedPts[^1].Y) > tol * 10)
                {
                    messages.Add(Ceviri.C(Lang.ProjeDili.DxfBosluk_Width(), pt.X, sortedPts[^1].Y, pt.Y));
                    sortedPts[^1] = (sortedPts[^1].X, Math.Max(sortedPts[^1].Y, pt.Y));
                }
            }
            else
            {
                sortedPts.Add(pt);
            }
        }

        // A profile needs at least two distinct X positions.
        if (sortedPts.Count < 2)
            return Fail(messages, Lang.ProjeDili.DxfKutuSinir_No());

        // --- Birim ölçek ---
        double scale = options.UnitScale;

        // --- Koordinat dönüşümü ---
        double offsetX, offsetY;
        switch (options.Origin)
        {
            // Maps the raw bottom-left corner onto the target point. For example, dxfMinX 10,
            // scale 0.001 and TargetX 0 give offsetX -0.01, so X 10 maps to 0.
            case DxfOrigin.BottomLeft:
                offsetX = options.TargetX - dxfMinX * scale;
                offsetY = options.TargetY - dxfMinY * scale;
                break;
            case DxfOrigin.TopLeft:
                offsetX = options.TargetX - dxfMinX * scale;
                // Anchors the leftmost profile point's Y, rather than the box top, to TargetY.
                offsetY = options.TargetY - sortedPts[0].Y * scale;
                break;
            default:
                // Any other origin applies the scale alone.
                offsetX = 0;
                offsetY = 0;
                break;
        }

        // --- Polyline ---
        var terrain = new Polyline();
        foreach (var (x, y) in sortedPts)
            terrain.Add(x * scale + offsetX, y * scale + offsetY);

        // Diagnostics are appended only on success, after any earlier warnings.
        messages.Add(Ceviri.C(Lang.ProjeDili.DxfDiag_Bulundu(), segments.Count, leftEdges.Count, rightEdges.Count, bottomEdges.Count, candidates.Count));
        messages.Add(Ceviri.C(Lang.ProjeDili.DxfDiag_Model(), dxfMinX, dxfMaxX, dxfMinY, dxfMaxY, scale));

        return new DxfImportResult
        {
            Success           = true,
            Terrain           = terrain,
            SegmentCount      = segments.Count,
            TopSegmentCount   = candidates.Count,
            LeftEdgeX         = dxfMinX * scale + offsetX,
            RightEdgeX        = dxfMaxX * scale + offsetX,
            BottomEdgeY       = dxfMinY * scale + offsetY,
            RawBounds         = (dxfMinX, dxfMinY, dxfMaxX, dxfMaxY),
            Messages          = messages
        };
    }

    /// <summary>
    /// Returns the extents over both endpoints of every segment. An empty list would return the
    /// seed values, but Extract calls this only with at least four segments.
    /// </summary>
    private static (double minX, double minY, double maxX, double maxY) GetBounds(List<DxfSegment> segments)
    {
        double minX = double.MaxValue, minY = double.MaxValue;
        double maxX = double.MinValue, maxY = double.MinValue;
        foreach (var s in segments)
        {
            minX = Math.Min(minX, Math.Min(s.X1, s.X2));
            maxX = Math.Max(maxX, Math.Max(s.X1, s.X2));
            minY = Math.Min(minY, Math.Min(s.Y1, s.Y2));
            maxY = Math.Max(maxY, Math.Max(s.Y1, s.Y2));
        }
        return (minX, minY, maxX, maxY);
    }

    private static DxfImportResult Fail(List<string> messages, string reason)
    {
        // The reason is added to the shared list, so earlier warnings reach the caller. Terrain
        // and the counts keep their default values.
        messages.Add(reason);
        return new DxfImportResult { Success = false, Messages = messages };
    }
}
