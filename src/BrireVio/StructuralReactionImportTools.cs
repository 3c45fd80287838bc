/*
 * Reads an ASCII DXF plan as group-code/value pairs, converts coordinates to meters from the
 * header unit code, and extracts a foundation (radier) outline plus named column and wall
 * footprints. ReadPlan drives the flow: the pair list feeds separate readers for segments, closed
 * polylines and texts, and those results never share mutable state. The largest closed loop on a
 * RADYE layer (or, failing that, on a non-structural layer) becomes the radier, and its centroid
 * becomes the origin of every returned polygon. Sxx/Pxx labels are matched to nearby structural
 * polygons of the same type, or a rectangle of the label's section size is fitted to that layer's
 * lines. Skipped labels, size mismatches and overlaps become notes, while hard failures throw
 * InvalidDataException.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Reaksiyon aktarım sihirbazının yapısal-plan katmanı: DXF'ten gerçek radye ve
/// gerçek kolon/perde poligonlarını okur.
/// </summary>
internal static class StructuralReactionImportTools
{
    /// <summary>
    /// Result of ReadPlan: every polygon is already shifted so the radier centroid sits at (0,0),
    /// UnitDefined is false when $INSUNITS is 0 or absent, and GeometryNotes carries the
    /// user-facing warnings collected during matching.
    /// </summary>
    internal sealed record DxfStructuralPlanResult(
        List<FoundationPlanPoint> FoundationPolygon,
        string FoundationLayer,
        List<DxfStructuralElement> Elements,
        decimal UnitScaleToMeter,
        string UnitLabel,
        bool UnitDefined,
        string FoundationSelectionMethod,
        List<string>? GeometryNotes = null);

    /// <summary>
    /// One matched column or wall: Name is the normalized form (e.g. "S01"), SourceName the first
    /// whitespace token of the label text, and center and area are computed from the shifted
    /// polygon; SourceLayer is the matched polygon's layer, or the label's layer for a rectangle
    /// fitted from the section size.
    /// </summary>
    internal sealed record DxfStructuralElement(
        string Name,
        string SourceName,
        string ElementType,
        List<FoundationPlanPoint> Polygon,
        decimal CenterX,
        decimal CenterY,
        decimal Area,
        string SourceLayer);

    /// <summary>
    /// One straight edge in meters, tagged with the DXF layer from group code 8; direction carries
    /// no meaning after deduplication.
    /// </summary>
    private sealed record Segment(
        FoundationPlanPoint A,
        FoundationPlanPoint B,
        string Layer);

    /// <summary>
    /// TEXT or MTEXT content with its insertion point (codes 10/20) already scaled to meters; a
    /// missing coordinate reads as 0.
    /// </summary>
    private sealed record TextEntity(
        string Text,
        decimal X,
        decimal Y,
        string Layer);

    /// <summary>
    /// Coordinates rounded to 6 decimals, so endpoints that differ only by parsing noise become the
    /// same dictionary key when edges are chained into loops.
    /// </summary>
    private readonly record struct PointKey(decimal X, decimal Y);

    /// <summary>
    /// Endpoint pair stored in Compare order, so a segment and its reverse produce the same key.
    /// </summary>
    private readonly record struct SegmentKey(PointKey A, PointKey B);

    /// <summary>
    /// Runs the whole import; any exception here aborts the read and no partial result is returned.
    /// </summary>
    internal static DxfStructuralPlanResult ReadPlan(string path)
    {
        // An empty path or a missing file fails before the file is read.
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            throw new FileNotFoundException("DXF dosyası bulunamadı.", path);

        var pairs = ReadPairs(path);
        var insUnits = ReadInsUnits(pairs);
        // An unsupported unit code throws inside UnitScaleToMeter, so the read stops before any
        // geometry is parsed; code 0 (unset) is read as meters.
        var scale = UnitScaleToMeter(insUnits);
        var unitLabel = UnitLabel(insUnits);

        // Segments come from every LWPOLYLINE (open or closed) and from circles approximated as
        // 96-gons, while closedPolylines holds only closed LWPOLYLINEs, so a closed outline
        // appears in both lists.
        var segments = ReadSegments(pairs, scale);
        var closedPolylines = ReadClosedPolylines(pairs, scale);
        var texts = ReadTexts(pairs, scale);

        var radierCandidates = new List<(List<FoundationPlanPoint> Polygon, string Layer)>();
        // First pass: only layers whose name contains RADYE, keeping loops larger than 0.01 m².
        foreach (var layer in segments.GroupBy(x => x.Layer, StringComparer.OrdinalIgnoreCase))
        {
            if (!IsFoundationLayer(layer.Key)) continue;
            foreach (var polygon in BuildClosedPolygons(layer.ToList()))
            {
                var area = Math.Abs(FoundationGeometryTools.PolygonArea(polygon));
                if (area > 0.01m) radierCandidates.Add((polygon, layer.Key));
            }
        }

        var foundOnRadierLayer = radierCandidates.Count > 0;
        // Fallback pass over every non-structural layer with a stricter 1 m² floor; the result's
        // selection method then asks for user confirmation.
        if (radierCandidates.Count == 0)
        {
            foreach (var layer in segments.GroupBy(x => x.Layer, StringComparer.OrdinalIgnoreCase))
            {
                if (IsStructuralLayer(layer.Key)) continue;
                foreach (var polygon in BuildClosedPolygons(layer.ToList()))
                {
                    var area = Math.Abs(FoundationGeometryTools.PolygonArea(polygon));
                    if (area > 1m) radierCandidates.Add((polygon, layer.Key));
                }
            }
        }

        if (radierCandidates.Count == 0)
            throw new InvalidDataException(
                "DXF içinde radye dış sınırı kapalı bir geometri olarak oluşturulamadı. RADYE/Radye Döşeme Kenarı layer'ını kontrol edin.");

        // The largest absolute area wins, e.g. a 200 m² slab edge beats an 8 m² shaft opening
        // drawn on the same layer.
        var built = radierCandidates
            .OrderByDescending(x => Math.Abs(FoundationGeometryTools.PolygonArea(x.Polygon)))
            .First();
        var radier = built.Polygon;
        // Reversal gives the radier a positive signed area; it mutates the candidate list in
        // place, which built.Polygon still references.
        if (FoundationGeometryTools.PolygonArea(radier) < 0)
            radier.Reverse();
        // The self-intersection test runs after orientation is fixed, on the polygon that will be
        // returned.
        if (!FoundationGeometryTools.IsSimplePolygon(radier))
            throw new InvalidDataException("DXF radye dış sınırı kendi kendini kesiyor.");

        // Structural polygons and labels stay in raw drawing coordinates until a match is made, so
        // label distances are measured in one frame; only the stored results are shifted by -c.
        var c = FoundationGeometryTools.PolygonCentroid(radier);
        var shiftedRadier = ShiftPolygon(radier, -c.X, -c.Y);
        var structuralPolygons = new List<(string Type, string Layer, List<FoundationPlanPoint> Points)>();
        var usedStructuralLayers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Closed polylines on KOLON/PANEL/PERDE layers are taken directly; anything under 0.005 m²
        // (a 5×5 cm square is 0.0025) is dropped as noise, and each kept polygon is oriented to a
        // positive area.
        foreach (var (layer, layerPoints) in closedPolylines)
        {
            var type = StructuralTypeForLayer(layer);
            if (type is null) continue;
            var area = Math.Abs(FoundationGeometryTools.PolygonArea(layerPoints));
            if (area < 0.005m) continue;
            if (FoundationGeometryTools.PolygonArea(layerPoints) < 0) layerPoints.Reverse();
            structuralPolygons.Add((type, layer, layerPoints));
            usedStructuralLayers.Add(layer);
        }
        foreach (var layer in segments.GroupBy(x => x.Layer, StringComparer.OrdinalIgnoreCase))
        {
            var type = StructuralTypeForLayer(layer.Key);
            // On a layer that already gave a closed LWPOLYLINE, a loop rebuilt from its segments is
            // skipped when it repeats that outline, so it does not enter structuralPolygons twice.
            if (type is null) continue;
            // Loops rebuilt from segments also catch footprints drawn as separate edges instead of
            // one closed polyline.
            foreach (var p in BuildClosedPolygons(layer.ToList()))
            {
                var area = Math.Abs(FoundationGeometryTools.PolygonArea(p));
                if (area < 0.005m) continue;
                if (FoundationGeometryTools.PolygonArea(p) < 0) p.Reverse();
                // SamePolygon compares only the rounded vertex sets, so the same outline with a
                // different start vertex or direction counts as a repeat.
                if (usedStructuralLayers.Contains(layer.Key) && structuralPolygons.Any(s =>
                        string.Equals(s.Layer, layer.Key, StringComparison.OrdinalIgnoreCase) && SamePolygon(s.Points, p)))
                    continue;
                structuralPolygons.Add((type, layer.Key, p));
            }
        }

        // Each text is reduced to a canonical name, and one text is kept per name, preferring one
        // that carries a parsable section; e.g. "S1" and "S01 60/40" both become S01 and the
        // second wins, while ties keep file order because OrderByDescending is stable.
        var labels = texts
            .Select(t => (Text: t, Name: NormalizeElementName(t.Text)))
            .Where(x => !string.IsNullOrWhiteSpace(x.Name))
            .GroupBy(x => x.Name, StringComparer.OrdinalIgnoreCase)
            .Select(g => g
                .OrderByDescending(x => TryParseSection(x.Text.Text, out _, out _) ? 1 : 0)
                .First())
            .ToList();
        // A drawing with no recognizable Sxx/Pxx text fails here, before any matching.
        if (labels.Count == 0)
            throw new InvalidDataException("DXF içinde Sxx/Pxx kolon-perde isimleri bulunamadı.");

        // Etikette kesit ölçüsü (Bx/By cm) varsa ve etikete yakın, alanı bu ölçüyle
        // uyuşan kapalı bir poligon yoksa eleman, etiket ölçüsünde ve aynı katmanın
        // gerçek dikey/yatay kenarlarına oturtulmuş bir dikdörtgen olarak kurulur.
        // Aksi halde etikete 0.75 m'den yakın en yakın kapalı poligon kullanılır.
        var notes = new List<string>();
        // Counts elements built from a label's section size; it only feeds the explanatory note
        // after the loop.
        var sectionBuiltCount = 0;
        // Keyed by layer name, and looked up with the label's own layer, so rectangle fitting
        // works only when the label and its lines share a layer.
        var layerSegments = segments
            .GroupBy(x => x.Layer, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);
        var elements = new List<DxfStructuralElement>();
        // Indices of structural polygons already claimed in the nearest-polygon pass, so two
        // labels cannot take the same polygon; fitted rectangles never add to it.
        var usedIndex = new HashSet<int>();
        foreach (var (label, name) in labels)
        {
            // Names are S or P after normalization; P maps to "Perde" and everything else to
            // "Kolon", matching the strings from StructuralTypeForLayer.
            var type = name.StartsWith("P", StringComparison.OrdinalIgnoreCase) ? "Perde" : "Kolon";
            var hasMeasure = TryParseSection(label.Text, out var bxM, out var byM);
            // Label area in m², e.g. 60/40 gives 0.60 × 0.40 = 0.24.
            var labelArea = hasMeasure ? bxM * byM : 0m;

            // Etikete yakın ve alanı etiket ölçüsüyle uyuşan bir poligon varsa çizim esas alınır.
            var polygonMatches = false;
            // Looks for any unused same-type polygon whose bounding box lies within 0.75 m of the
            // label; with a section size, the larger-to-smaller area ratio must also be at most
            // 1.5 (e.g. 0.30 against 0.24 is 1.25 and matches, 0.48 against 0.24 is 2 and does
            // not).
            for (var i = 0; i < structuralPolygons.Count && !polygonMatches; i++)
            {
                if (usedIndex.Contains(i)) continue;
                if (!string.Equals(structuralPolygons[i].Type, type, StringComparison.OrdinalIgnoreCase)) continue;
                if (DistanceToPolygonBounds(label.X, label.Y, structuralPolygons[i].Points) >= 0.75) continue;
                if (!hasMeasure)
                {
                    polygonMatches = true;
                    break;
                }
                var polyArea = Math.Abs(FoundationGeometryTools.PolygonArea(structuralPolygons[i].Points));
                if (labelArea <= 0 || polyArea <= 0)
                {
                    polygonMatches = true;
                    break;
                }
                if (Math.Max(polyArea, labelArea) / Math.Min(polyArea, labelArea) <= 1.5m)
                    polygonMatches = true;
            }
            // Rectangle fitting runs only when no nearby polygon agrees with a measured label; if
            // fitting fails, control falls through to the nearest-polygon pass, which ignores the
            // area ratio.
            if (!polygonMatches && hasMeasure && layerSegments.TryGetValue(label.Layer, out var lineSegs)
                && TryRectangleFromSection(label.X, label.Y, bxM, byM, lineSegs, out var rect))
            {
                // The fitted rectangle is moved into the radier-centered frame like every other
                // returned polygon.
                var shifted = ShiftPolygon(rect, -c.X, -c.Y);
                var mid = FoundationGeometryTools.PolygonCentroid(shifted);
                var ra = Math.Abs(FoundationGeometryTools.PolygonArea(shifted));
                elements.Add(new DxfStructuralElement(
                    name, FirstToken(label.Text), type, shifted, mid.X, mid.Y, ra,
                    label.Layer));
                sectionBuiltCount++;
                continue;
            }

            // Çizimden uygun poligonu seç — etikete 0.75 m'den yakın olanların en yakını.
            var bestI = -1;
            var bestD = double.MaxValue;
            // Strict comparisons keep the lowest index among equally distant polygons, and a
            // distance of exactly 0.75 m is rejected.
            for (var i = 0; i < structuralPolygons.Count; i++)
            {
                if (usedIndex.Contains(i)) continue;
                if (!string.Equals(structuralPolygons[i].Type, type, StringComparison.OrdinalIgnoreCase)) continue;
                var dist = DistanceToPolygonBounds(label.X, label.Y, structuralPolygons[i].Points);
                if (dist < bestD && dist < 0.75)
                {
                    bestD = dist;
                    bestI = i;
                }
            }
            // If no unused polygon of this type is left within 0.75 m, the label gets no element.
            // It then shows up in the skipped-label note.
            if (bestI < 0) continue;
            usedIndex.Add(bestI);
            var best = structuralPolygons[bestI];
            var shiftedPoints = ShiftPolygon(best.Points, -c.X, -c.Y);
            var centroid = FoundationGeometryTools.PolygonCentroid(shiftedPoints);
            var area = Math.Abs(FoundationGeometryTools.PolygonArea(shiftedPoints));
            // Etiketteki ölçü ile çizimden ölçülen ayak izi ayrışıyorsa nedeni kullanıcıya yazılır;
            // program çizimi kullanır.
            if (TryParseSection(label.Text, out var labelBx, out var labelBy))
            {
                // Drawn sizes come from the unshifted bounding box; shifting would not change
                // widths. The 0.03 m tolerance means e.g. a drawn 25×150 cm wall with a 25/180
                // label differs by 0.30 m and produces a note.
                var drawnBx = best.Points.Max(q => q.X) - best.Points.Min(q => q.X);
                var drawnBy = best.Points.Max(q => q.Y) - best.Points.Min(q => q.Y);
                if (Math.Abs(drawnBx - labelBx) > 0.03m || Math.Abs(drawnBy - labelBy) > 0.03m)
                {
                    notes.Add(OrtakDil.K(
                        "⚠ '{0}': ÇİZİMDEN ölçülen ayak izi {1:0}/{2:0} cm, ETİKETTE yazan {3:0}/{4:0} cm. Program ÇİZİMİ kullandı. Bu fark çoğu zaman gerçektir: birleşik perde grubunda düşey perdenin iki ucunu yatay perdeler kapatır, etiket ise dış boyu yazar. Etiketi esas almak köşedeki kesişimi İKİ perdeye birden verir ve ayak izini şişirir.",
                        new object[] { name, drawnBx * 100m, drawnBy * 100m, labelBx * 100m, labelBy * 100m }));
                }
            }
            elements.Add(new DxfStructuralElement(
                name,
                FirstToken(label.Text),
                type,
                shiftedPoints,
                centroid.X,
                centroid.Y,
                area,
                best.Layer));
        }

        // The note is added only when at least one element came from a label's section size.
        if (sectionBuiltCount > 0)
            notes.Add(OrtakDil.K(
                "{0} eleman geometrisi ETİKETTEKİ KESİT ÖLÇÜSÜNDEN kuruldu (Bx/By cm) ve aynı katmanın gerçek çizgilerine oturtuldu. Bu yol, birleşik çizilmiş perde gruplarında gerekiyor: katman tek bir kapalı C/U sınırı verir, oysa içinde birden çok perde vardır. Ölçü de kenarlar da çizimden gelir — uydurulmadı.",
                new object[] { sectionBuiltCount }));

        // Geometrisi kurulamayan etiketler tek bir listede verilir.
        var skipped = labels.Select(l => l.Name)
            .Except(elements.Select(e => e.Name), StringComparer.OrdinalIgnoreCase)
            .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
            .ToList();
        // Skipped names are labels with no element, listed alphabetically in a single note.
        if (skipped.Count > 0)
            notes.Add("⚠ GEOMETRİSİ KURULAMAYAN "
                      + skipped.Count
                      + " ETİKET: " + string.Join(", ", skipped)
                      + ". Bu elemanlar için ne kapalı bir poligon eşleşti ne de etikette kesit ölçüsü (Bx/By) vardı. Etikete ölçüyü yazmak ya da elemanı kapalı çizmek yeter.");

        // Çakışma testi: eleman ayak izleri kesişiyorsa yük iki kez yayılır.
        // Düzeltilmez, yalnızca raporlanır.
        var overlapArea = 0m; var overlapPairs = new List<string>();
        // Every pair is tested once (O(n²)) using bounding-box overlap, so non-rectangular
        // footprints can report overlap that the real shapes do not have; overlaps up to 0.001 m²
        // are ignored.
        for (var ai = 0; ai < elements.Count; ai++)
        {
            for (var bi2 = ai + 1; bi2 < elements.Count; bi2++)
            {
                var ov = KutuKesisimAlani(elements[ai].Polygon, elements[bi2].Polygon);
                if (ov <= 0.001m) continue;
                overlapArea += ov;
                overlapPairs.Add($"{elements[ai].Name}↔{elements[bi2].Name} ({ov:0.###} m²)");
            }
        }
        if (overlapPairs.Count > 0)
        {
            var footprintSum = elements.Sum(e => e.Area);
            // Ratio of total overlap to total footprint, e.g. 0.5 m² over 4 m² is 12.5%, which is
            // above 10% and gets the strong warning; only the first six pairs are spelled out.
            var ratio = footprintSum > 0 ? overlapArea / footprintSum : 0m;
            notes.Add((ratio > 0.10m ? "⚠ AYAK İZİ ÇAKIŞMASI BÜYÜK: " : "ⓘ Ayak izi çakışması: ")
                      + $"{overlapPairs.Count} eleman çifti üst üste biniyor, toplam "
                      + $"{overlapArea:0.###} m² (eleman ayak izlerinin %{ratio * 100m:0.#}'i). "
                      + string.Join(" · ", overlapPairs.Take(6)) + (overlapPairs.Count > 6 ? " …" : "")
                      + ". Çakışan alandaki yük İKİ KEZ yayılır. Küçük bir çakışma (birleşik perde köşesi) zararsızdır; büyüğü yük yayılımını bozar. Program bunu DÜZELTMEZ — hangi elemanın hakkı olduğu proje kararıdır.");
        }

        // This check runs after the notes are built; when it throws, those notes are lost with the
        // result.
        if (elements.Count == 0)
            throw new InvalidDataException("DXF kolon/perde geometrileri isimlerle eşleştirilemedi.");

        // A name matched to more than one element aborts the read instead of picking one.
        var duplicateName = elements.GroupBy(x => x.Name, StringComparer.OrdinalIgnoreCase)
            .FirstOrDefault(g => g.Count() > 1);
        if (duplicateName is not null)
            throw new InvalidDataException($"DXF içinde '{duplicateName.Key}' eleman adı birden fazla geometriyle eşleşti.");

        // Elements are ordered by SortKey, so columns come before walls and numbers sort
        // numerically rather than as text.
        return new DxfStructuralPlanResult(
            shiftedRadier,
            built.Layer,
            elements.OrderBy(e => SortKey(e.Name)).ToList(),
            scale,
            unitLabel,
            insUnits != 0,
            foundOnRadierLayer
                ? "RADYE katmanı"
                : "En büyük yapısal-olmayan kapalı sınır (kullanıcı onayı)",
            notes);
    }

    /// <summary>'60/40' · '45 / 150' · '125/50' — cm cinsinden yazılmış kolon-perde kesit ölçüsü. Eksi/anormal değer kabul edilmez.</summary>
    internal static bool TryParseSection(string? text, out decimal bxM, out decimal byM)
    {
        // Outputs start at zero; when the range check at the end fails, they still hold the parsed
        // meter values while the method returns false.
        bxM = byM = 0m;
        if (string.IsNullOrWhiteSpace(text)) return false;
        // Takes the first "digits/digits" pair (2–4 digits each) anywhere in the text, e.g. "S12
        // 60/40" gives 60 and 40, which become 0.60 m and 0.40 m.
        var m = Regex.Match(text, @"(\d{2,4})\s*/\s*(\d{2,4})", RegexOptions.CultureInvariant);
        if (!m.Success) return false;
        if (!int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var a)) return false;
        if (!int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var b)) return false;
        if (a <= 0 || b <= 0) return false;
        bxM = a / 100m;
        byM = b / 100m;
        // Accepts 0.10 m to 30 m on each side; e.g. "10/5000" does not match the pattern, and a
        // value below 10 cm cannot occur since at least two digits are required.
        return bxM >= 0.10m && byM >= 0.10m && bxM <= 30m && byM <= 30m;
    }

    /// <summary>Etiketle aynı ölçüde dikdörtgen kur, çizimdeki dikey/yatay destekleyici kenarlara hizala. Kenar yoksa kurmayı reddet.</summary>
    private static bool TryRectangleFromSection(
        decimal labelX,
        decimal labelY,
        decimal bxM,
        decimal byM,
        List<Segment> layerSegments,
        out List<FoundationPlanPoint> polygon)
    {
        // On failure the out polygon is empty, never null.
        polygon = new List<FoundationPlanPoint>();
        if (layerSegments is null || layerSegments.Count == 0) return false;

        // Edges count as vertical or horizontal when their ends differ by at most 2 cm on the
        // relevant axis; sloped edges never support a rectangle.
        var vertical = layerSegments.Where(s => Math.Abs(s.A.X - s.B.X) <= 0.02m).ToList();
        var horizontal = layerSegments.Where(s => Math.Abs(s.A.Y - s.B.Y) <= 0.02m).ToList();
        // Dikdörtgen için en az 2+2 destekleyici kenar gerekir.
        if (vertical.Count < 2 || horizontal.Count < 2) return false;

        // Candidate side positions are the midpoints of those edges, sorted and deduplicated by
        // exact value.
        var xLines = vertical.Select(s => (s.A.X + s.B.X) / 2m).Distinct().OrderBy(v => v).ToList();
        var yLines = horizontal.Select(s => (s.A.Y + s.B.Y) / 2m).Distinct().OrderBy(v => v).ToList();

        // A side is supported when some edge lies within 2 cm of it and overlaps its span by more
        // than 2 cm past the span's ends; partial overlap is enough, so the edge need not cover
        // the whole side.
        bool VerticalSupported(decimal x, decimal y0, decimal y1) =>
            vertical.Any(s =>
                Math.Abs((s.A.X + s.B.X) / 2m - x) <= 0.02m &&
                Math.Min(s.A.Y, s.B.Y) < y1 - 0.02m &&
                Math.Max(s.A.Y, s.B.Y) > y0 + 0.02m);

        bool HorizontalSupported(decimal y, decimal x0, decimal x1) =>
            horizontal.Any(s =>
                Math.Abs((s.A.Y + s.B.Y) / 2m - y) <= 0.02m &&
                Math.Min(s.A.X, s.B.X) < x1 - 0.02m &&
                Math.Max(s.A.X, s.B.X) > x0 + 0.02m);

        // Manhattan distance from the label to the rectangle, 0 when the label is inside; e.g.
        // label x = 5.0, rectangle 5.2–5.8 and label inside on Y gives 0.2.
        decimal LabelDistance(decimal x0, decimal y0, decimal x1, decimal y1)
        {
            var dx = Math.Max(Math.Max(x0 - labelX, 0m), labelX - x1);
            var dy = Math.Max(Math.Max(y0 - labelY, 0m), labelY - y1);
            return dx + dy;
        }

        var best = decimal.MaxValue;
        var minX = 0m;
        var minY = 0m;
        var maxX = 0m;
        var maxY = 0m;
        // Tries every ordered pair of X lines whose gap equals bxM within 2 cm and every pair of Y
        // lines whose gap equals byM, so bx is always taken along X; the cost grows with the
        // square of both line counts.
        foreach (var x0 in xLines)
        {
            foreach (var x1 in xLines)
            {
                if (x1 <= x0) continue;
                if (Math.Abs(x1 - x0 - bxM) > 0.02m) continue;
                foreach (var y0 in yLines)
                {
                    foreach (var y1 in yLines)
                    {
                        if (y1 <= y0) continue;
                        if (Math.Abs(y1 - y0 - byM) > 0.02m) continue;
                        if (!VerticalSupported(x0, y0, y1) || !VerticalSupported(x1, y0, y1)) continue;
                        if (!HorizontalSupported(y0, x0, x1) || !HorizontalSupported(y1, x0, x1)) continue;
                        var d = LabelDistance(x0, y0, x1, y1);
                        // Strict less-than keeps the first candidate found among equal distances,
                        // in ascending coordinate order.
                        if (d < best)
                        {
                            best = d;
                            minX = x0;
                            minY = y0;
                            maxX = x1;
                            maxY = y1;
                        }
                    }
                }
            }
        }
        // No candidate leaves best at decimal.MaxValue, so both "none found" and "nearest is
        // farther than 1.5 m" return false here.
        if (best > 1.5m) return false;

        // Vertices run counter-clockwise from the lower-left corner, giving a positive signed
        // area.
        polygon = new List<FoundationPlanPoint>
        {
            new() { X = minX, Y = minY },
            new() { X = maxX, Y = minY },
            new() { X = maxX, Y = maxY },
            new() { X = minX, Y = maxY }
        };
        return true;
    }

    /// <summary>İki poligonun sınır kutularının kesişim alanı. Dikdörtgen olmayan geometri için yaklaşık değerdir.</summary>
    private static decimal KutuKesisimAlani(List<FoundationPlanPoint> a, List<FoundationPlanPoint> b)
    {
        // Overlap of the two axis-aligned bounding boxes, e.g. [0,1]×[0,1] and [0.8,2]×[0.5,1]
        // give 0.2 × 0.5 = 0.1; fewer than three points on either side yields 0.
        if (a.Count < 3 || b.Count < 3) return 0m;
        var xInterval = Math.Min(a.Max(p => p.X), b.Max(p => p.X)) - Math.Max(a.Min(p => p.X), b.Min(p => p.X));
        var yInterval = Math.Min(a.Max(p => p.Y), b.Max(p => p.Y)) - Math.Max(a.Min(p => p.Y), b.Min(p => p.Y));
        if (xInterval <= 0m || yInterval <= 0m) return 0m;
        return xInterval * yInterval;
    }

    internal static string NormalizeElementName(string? value)
    {
        if (string.IsNullOrWhiteSpace(value)) return string.Empty;
        var normalized = value.Trim().ToUpperInvariant().Replace("İ", "I");
        // Accepts S or P, an optional Z, and a number with leading zeros dropped, separated by
        // optional spaces; e.g. "s 007" becomes S07, "PZ3" becomes P03 and "P123" stays P123.
        var m = Regex.Match(normalized, @"\b([SP])\s*Z?\s*0*(\d+)\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        // No match, or a number too large for int, gives an empty string, and that label is
        // dropped by the caller.
        if (!m.Success || !int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var no))
            return string.Empty;
        return m.Groups[1].Value.ToUpperInvariant() + no.ToString("00", CultureInfo.InvariantCulture);
    }

    private static string FirstToken(string? value)
    {
        if (string.IsNullOrWhiteSpace(value)) return string.Empty;
        // A null separator array splits on whitespace, e.g. "S01 60/40" gives "S01".
        return value.Trim().Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)
            .FirstOrDefault() ?? value.Trim();
    }

    private static string SortKey(string name)
    {
        // The key is "0" for columns or "1" for walls followed by the number padded to five
        // digits, e.g. S12 → "000012" and P03 → "100003", so S2 sorts before S10; a name without
        // digits falls back to the name itself.
        var type = name.StartsWith("P", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
        var number = new string(name.Where(char.IsDigit).ToArray());
        return type + (int.TryParse(number, out var n) ? n.ToString("00000") : name);
    }

    private static List<(int Code, string Value)> ReadPairs(string path)
    {
        // ASCII DXF alternates a group-code line and a value line; the whole file is loaded into
        // memory.
        var lines = File.ReadAllLines(path);
        var pairs = new List<(int, string)>(lines.Length / 2);
        for (var i = 0; i + 1 < lines.Length; i += 2)
        {
            // A line that is not an integer skips that pair but keeps the two-line stride, so the
            // rest of the file is still read in the same alignment; a trailing odd line is
            // ignored.
            if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var code))
                continue;
            pairs.Add((code, lines[i + 1].Trim()));
        }

        return pairs;
    }

    private static List<Segment> ReadSegments(List<(int Code, string Value)> pairs, decimal scale)
    {
        var result = new List<Segment>();
        for (var i = 0; i < pairs.Count; i++)
        {
            // Entities start at group code 0; only LWPOLYLINE and CIRCLE produce segments, and any
            // other entity type contributes nothing.
            if (pairs[i].Code != 0) continue;
            var type = pairs[i].Value.ToUpperInvariant();
            if (type == "LWPOLYLINE")
            {
                // An entity's data runs until the next code 0, or to the end of the list.
                var end = NextEntityIndex(pairs, i + 1);
                var layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
                var flags = ReadInt(pairs, i + 1, end, 70);
                var points = new List<FoundationPlanPoint>();
                // An X (code 10) is held until its Y (code 20) arrives; a Y with no pending X is
                // ignored.
                decimal? x = null;
                for (var j = i + 1; j < end; j++)
                {
                    if (pairs[j].Code == 10 && TryDecimal(pairs[j].Value, out var dx))
                        x = dx * scale;
                    else if (pairs[j].Code == 20 && x.HasValue && TryDecimal(pairs[j].Value, out var dy))
                    {
                        points.Add(new FoundationPlanPoint { X = x.Value, Y = dy * scale });
                        x = null;
                    }
                }

                for (var j = 1; j < points.Count; j++)
                    AddSegment(result, points[j - 1], points[j], layer);
                // Bit 1 of code 70 marks a closed polyline, which gets the closing edge from last
                // to first point when it has at least three points.
                if ((flags & 1) == 1 && points.Count >= 3)
                    AddSegment(result, points[^1], points[0], layer);
                // Setting i to end - 1 lets the loop's i++ land on the next entity's code 0.
                i = end - 1;
            }
            else if (type == "CIRCLE")
            {
                var end = NextEntityIndex(pairs, i + 1);
                var layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
                var cx = ReadDecimal(pairs, i + 1, end, 10) * scale;
                var cy = ReadDecimal(pairs, i + 1, end, 20) * scale;
                // The radius comes from code 40; a missing or zero radius skips the circle, and
                // otherwise 96 vertices are computed in double and converted to decimal.
                var r = Math.Abs(ReadDecimal(pairs, i + 1, end, 40) * scale);
                if (r > 0m)
                {
                    var ring = new List<FoundationPlanPoint>();
                    for (var j = 0; j < 96; j++)
                    {
                        var angle = Math.PI * 2 * j / 96;
                        ring.Add(new FoundationPlanPoint
                        {
                            X = cx + r * (decimal)Math.Cos(angle),
                            Y = cy + r * (decimal)Math.Sin(angle)
                        });
                    }

                    for (var j = 0; j < ring.Count; j++)
                        AddSegment(result, ring[j], ring[(j + 1) % ring.Count], layer);
                }

                i = end - 1;
            }
        }

        // Deduplication also folds together the edges a closed polyline shares with segments read
        // from other entities on the same layer.
        return DeduplicateSegments(result);
    }

    private static List<(string Layer, List<FoundationPlanPoint> Polygon)> ReadClosedPolylines(List<(int Code, string Value)> pairs, decimal scale)
    {
        var result = new List<(string, List<FoundationPlanPoint>)>();
        for (var i = 0; i < pairs.Count; i++)
        {
            if (pairs[i].Code != 0 || !pairs[i].Value.Equals("LWPOLYLINE", StringComparison.OrdinalIgnoreCase))
                continue;
            var end = NextEntityIndex(pairs, i + 1);
            var layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
            var flags = ReadInt(pairs, i + 1, end, 70);
            // Open polylines are skipped entirely, so this list holds only footprints drawn as
            // closed outlines.
            if ((flags & 1) != 1)
            {
                i = end - 1;
                continue;
            }

            var points = new List<FoundationPlanPoint>();
            decimal? x = null;
            for (var j = i + 1; j < end; j++)
            {
                if (pairs[j].Code == 10 && TryDecimal(pairs[j].Value, out var dx))
                    x = dx * scale;
                else if (pairs[j].Code == 20 && x.HasValue && TryDecimal(pairs[j].Value, out var dy))
                {
                    points.Add(new FoundationPlanPoint { X = x.Value, Y = dy * scale });
                    x = null;
                }
            }

            if (points.Count >= 3)
                result.Add((layer, points));
            i = end - 1;
        }

        return result;
    }

    private static List<TextEntity> ReadTexts(List<(int Code, string Value)> pairs, decimal scale)
    {
        var result = new List<TextEntity>();
        for (var i = 0; i < pairs.Count; i++)
        {
            if (pairs[i].Code != 0) continue;
            if (!pairs[i].Value.Equals("TEXT", StringComparison.OrdinalIgnoreCase)
                && !pairs[i].Value.Equals("MTEXT", StringComparison.OrdinalIgnoreCase))
                continue;
            var end = NextEntityIndex(pairs, i + 1);
            var layer = ReadString(pairs, i + 1, end, 8) ?? string.Empty;
            var x = ReadDecimal(pairs, i + 1, end, 10) * scale;
            var y = ReadDecimal(pairs, i + 1, end, 20) * scale;
            var sb = new StringBuilder();
            for (var j = i + 1; j < end; j++)
            {
                // Codes 1 and 3 are joined in file order, which reassembles MTEXT split across
                // several chunks.
                if (pairs[j].Code != 1 && pairs[j].Code != 3) continue;
                sb.Append(pairs[j].Value);
            }

            // The MTEXT paragraph break "\P" becomes a space; other MTEXT formatting codes stay in
            // the text.
            var text = sb.ToString().Replace("\\P", " ").Trim();
            if (!string.IsNullOrWhiteSpace(text))
                result.Add(new TextEntity(text, x, y, layer));
            i = end - 1;
        }

        return result;
    }

    private static void AddSegment(List<Segment> target, FoundationPlanPoint a, FoundationPlanPoint b, string layer)
    {
        // Zero-length edges (ends within 1e-7) are dropped, e.g. a repeated polyline vertex, so
        // they cannot give a point extra incident edges.
        if (Math.Abs(a.X - b.X) < 0.0000001m && Math.Abs(a.Y - b.Y) < 0.0000001m)
            return;
        target.Add(new Segment(a, b, layer));
    }

    private static List<Segment> DeduplicateSegments(IEnumerable<Segment> source)
    {
        var map = new Dictionary<(string Layer, SegmentKey Key), Segment>();
        foreach (var segment in source)
        {
            var ka = Key(segment.A);
            var kb = Key(segment.B);
            // Direction-independent key with the layer uppercased, so the same edge on "Radye" and
            // "RADYE" counts once; a later duplicate replaces the earlier one.
            var k = Compare(ka, kb) <= 0 ? new SegmentKey(ka, kb) : new SegmentKey(kb, ka);
            map[(segment.Layer.ToUpperInvariant(), k)] = segment;
        }

        return map.Values.ToList();
    }

    private static List<List<FoundationPlanPoint>> BuildClosedPolygons(List<Segment> source)
    {
        // Groups edges into connected components by breadth-first search over shared rounded
        // endpoints.
        var segments = DeduplicateSegments(source);
        var adjacency = new Dictionary<PointKey, List<int>>();
        for (var i = 0; i < segments.Count; i++)
        {
            AddAdjacency(adjacency, Key(segments[i].A), i);
            AddAdjacency(adjacency, Key(segments[i].B), i);
        }

        var unvisited = new HashSet<int>(Enumerable.Range(0, segments.Count));
        var result = new List<List<FoundationPlanPoint>>();
        while (unvisited.Count > 0)
        {
            var start = unvisited.First();
            var component = new HashSet<int>();
            var queue = new Queue<int>();
            queue.Enqueue(start);
            unvisited.Remove(start);
            while (queue.Count > 0)
            {
                var segmentId = queue.Dequeue();
                component.Add(segmentId);
                foreach (var key in new[] { Key(segments[segmentId].A), Key(segments[segmentId].B) })
                {
                    if (!adjacency.TryGetValue(key, out var next)) continue;
                    foreach (var item in next)
                    {
                        if (!unvisited.Remove(item)) continue;
                        queue.Enqueue(item);
                    }
                }
            }

            var counts = new Dictionary<PointKey, int>();
            foreach (var id in component)
            {
                Increment(counts, Key(segments[id].A));
                Increment(counts, Key(segments[id].B));
            }

            // Only a simple cycle survives: at least three vertices, each with exactly two edges;
            // e.g. a rectangle with one extra line from a corner gives that corner three edges,
            // and the whole component is discarded.
            if (counts.Count < 3 || counts.Values.Any(v => v != 2))
                continue;

            var neighbors = new Dictionary<PointKey, List<PointKey>>();
            var original = new Dictionary<PointKey, FoundationPlanPoint>();
            foreach (var id in component)
            {
                var ka = Key(segments[id].A);
                var kb = Key(segments[id].B);
                AddNeighbor(neighbors, ka, kb);
                AddNeighbor(neighbors, kb, ka);
                original[ka] = segments[id].A;
                original[kb] = segments[id].B;
            }

            // The walk starts at the vertex with the lowest X, then Y, and always moves to the
            // neighbor it did not just come from.
            var first = neighbors.Keys.OrderBy(k => k.X).ThenBy(k => k.Y).First();
            PointKey? prev = null;
            var current = first;
            var path = new List<FoundationPlanPoint>();
            // The iteration bound stops the walk even if it never returns to its start.
            for (var i = 0; i <= neighbors.Count + 1; i++)
            {
                path.Add(new FoundationPlanPoint { X = original[current].X, Y = original[current].Y });
                var options = neighbors[current];
                var next = options.Count > 1 && prev is not null && options[0].Equals(prev)
                    ? options[1]
                    : options[0];
                prev = current;
                current = next;
                if (current.Equals(first)) break;
            }

            // A loop is kept only if the walk closes, visits every vertex, and encloses non-zero
            // area; orientation is left as found, and callers reverse it when needed.
            if (current.Equals(first) && path.Count == neighbors.Count && Math.Abs(FoundationGeometryTools.PolygonArea(path)) > 0.0000001m)
                result.Add(path);
        }

        return result;
    }

    internal static List<FoundationPlanPoint> ConvexIntersection(
        IReadOnlyList<FoundationPlanPoint> subjectPolygon,
        IReadOnlyList<FoundationPlanPoint> clipPolygon)
    {
        // Sutherland–Hodgman clipping: the subject is cut by each clip edge in turn, which gives
        // the exact intersection only when the clip polygon is convex. Points are copied, so
        // inputs are not modified.
        var output = subjectPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        if (output.Count < 3 || clipPolygon.Count < 3)
            return new List<FoundationPlanPoint>();

        // Radye sınırı çizim yönünden bağımsız olarak kesim için clip polygon'unu CCW normalize et.
        var clip = clipPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        if (FoundationGeometryTools.PolygonArea(clip) < 0m)
            clip.Reverse();
        if (FoundationGeometryTools.PolygonArea(output) < 0m)
            output.Reverse();

        // With both polygons oriented to positive area, "left of or on edge a→b" means inside; an
        // empty intermediate result ends the loop and yields an empty polygon.
        for (var i = 0; i < clip.Count; i++)
        {
            var a = clip[i];
            var b = clip[(i + 1) % clip.Count];
            var input = output;
            output = new List<FoundationPlanPoint>();
            if (input.Count == 0) break;

            // Starting s at the last vertex makes the edge from the last vertex back to the first
            // part of each pass.
            var s = input[^1];
            foreach (var e in input)
            {
                var currentInside = IsLeftOrOn(a, b, e);
                var previousInside = IsLeftOrOn(a, b, s);
                if (currentInside)
                {
                    // Entering the half-plane adds the crossing and then the vertex, leaving adds
                    // only the crossing; when the lines are parallel, no crossing point is added.
                    if (!previousInside && TryLineIntersection(s, e, a, b, out var entryPoint))
                        output.Add(entryPoint);
                    output.Add(new FoundationPlanPoint { X = e.X, Y = e.Y });
                }
                else if (previousInside && TryLineIntersection(s, e, a, b, out var exitPoint))
                {
                    output.Add(exitPoint);
                }

                s = e;
            }
        }

        return output;
    }

    private static bool IsLeftOrOn(FoundationPlanPoint a, FoundationPlanPoint b, FoundationPlanPoint p) =>
        ((b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X)) >= -0.000000001m;

    private static bool TryLineIntersection(
        FoundationPlanPoint p1,
        FoundationPlanPoint p2,
        FoundationPlanPoint q1,
        FoundationPlanPoint q2,
        out FoundationPlanPoint intersection)
    {
        // Intersects the infinite lines through p1p2 and q1q2; tNum is not clamped to the segment.
        // For example, p (0,0)→(2,0) and q (1,-1)→(1,1) give denom 4, tNum 0.5 and the point
        // (1,0).
        var r = p2.X - p1.X;
        var s = p2.Y - p1.Y;
        var t = q2.X - q1.X;
        var u = q2.Y - q1.Y;
        var denom = r * u - s * t;
        // Near-parallel lines return false with p2 as a placeholder value.
        if (Math.Abs(denom) < 0.000000000001m)
        {
            intersection = new FoundationPlanPoint { X = p2.X, Y = p2.Y };
            return false;
        }

        var dx = q1.X - p1.X;
        var dy = q1.Y - p1.Y;
        var tNum = (dx * u - dy * t) / denom;
        intersection = new FoundationPlanPoint
        {
            X = p1.X + tNum * r,
            Y = p1.Y + tNum * s
        };
        return true;
    }

    private static double DistanceToPolygonBounds(decimal x, decimal y, IReadOnlyList<FoundationPlanPoint> polygon)
    {
        // Euclidean distance to the axis-aligned bounding box, 0 inside; e.g. point (3,4) against
        // box [0,2]×[0,2] gives √(1²+2²) ≈ 2.24 m.
        var (minX, maxX, minY, maxY) = FoundationGeometryTools.Bounds(polygon);
        var dx = x < minX ? minX - x : (x > maxX ? x - maxX : 0m);
        var dy = y < minY ? minY - y : (y > maxY ? y - maxY : 0m);
        return Math.Sqrt((double)(dx * dx + dy * dy));
    }

    private static bool SamePolygon(List<FoundationPlanPoint> a, List<FoundationPlanPoint> b)
    {
        // Compares only the rounded vertex sets, ignoring order, direction and repeated points.
        var keys = new HashSet<PointKey>(a.Select(Key));
        return keys.SetEquals(b.Select(Key));
    }

    private static List<FoundationPlanPoint> ShiftPolygon(IEnumerable<FoundationPlanPoint> polygon, decimal dx, decimal dy)
        => polygon.Select(p => new FoundationPlanPoint { X = p.X + dx, Y = p.Y + dy }).ToList();

    /// <summary>
    /// Coordinates are in meters by this point, so 6 decimals puts equal-looking endpoints within a
    /// micrometer of each other.
    /// </summary>
    private static PointKey Key(FoundationPlanPoint p) => new(Math.Round(p.X, 6), Math.Round(p.Y, 6));

    private static int Compare(PointKey a, PointKey b)
    {
        // Orders keys by X and then by Y; SegmentKey relies on this to store endpoints
        // consistently.
        var c = a.X.CompareTo(b.X);
        return c != 0 ? c : a.Y.CompareTo(b.Y);
    }

    private static void AddAdjacency(Dictionary<PointKey, List<int>> map, PointKey key, int id)
    {
        if (!map.TryGetValue(key, out var list))
            map[key] = list = new List<int>();
        list.Add(id);
    }

    private static void AddNeighbor(Dictionary<PointKey, List<PointKey>> map, PointKey key, PointKey value)
    {
        if (!map.TryGetValue(key, out var list))
            map[key] = list = new List<PointKey>();
        // Neighbor lists never repeat a vertex.
        if (!list.Contains(value))
            list.Add(value);
    }

    private static void Increment(Dictionary<PointKey, int> map, PointKey key)
        => map[key] = map.TryGetValue(key, out var v) ? v + 1 : 1;

    private static bool IsFoundationLayer(string layer) =>
        layer.Contains("RADYE", StringComparison.OrdinalIgnoreCase) ||
        layer.Equals("RADYE_SINIR", StringComparison.OrdinalIgnoreCase);

    private static bool IsStructuralLayer(string layer) =>
        StructuralTypeForLayer(layer) is not null;

    private static string? StructuralTypeForLayer(string layer)
    {
        // KOLON is checked first, so a layer naming both KOLON and PERDE is treated as a column
        // layer.
        if (layer.Contains("KOLON", StringComparison.OrdinalIgnoreCase)) return "Kolon";
        if (layer.Contains("PANEL", StringComparison.OrdinalIgnoreCase) ||
            layer.Contains("PERDE", StringComparison.OrdinalIgnoreCase))
            return "Perde";
        return null;
    }

    private static int NextEntityIndex(List<(int Code, string Value)> pairs, int start)
    {
        // Returns pairs.Count when no later code 0 exists.
        var i = start;
        while (i < pairs.Count && pairs[i].Code != 0) i++;
        return i;
    }

    private static string? ReadString(List<(int Code, string Value)> pairs, int start, int end, int code)
    {
        // Only the first occurrence of the code inside the entity is returned, or null if there is
        // none.
        for (var i = start; i < end; i++)
            if (pairs[i].Code == code) return pairs[i].Value;
        return null;
    }

    private static int ReadInt(List<(int Code, string Value)> pairs, int start, int end, int code)
        => int.TryParse(ReadString(pairs, start, end, code), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;

    private static decimal ReadDecimal(List<(int Code, string Value)> pairs, int start, int end, int code)
        => TryDecimal(ReadString(pairs, start, end, code), out var value) ? value : 0m;

    private static bool TryDecimal(string? s, out decimal value)
        => decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    private static int ReadInsUnits(List<(int Code, string Value)> pairs)
    {
        // Finds the header variable $INSUNITS (code 9) and takes the first code-70 value within
        // the next seven pairs; returns 0 when the variable is absent.
        for (var i = 0; i + 2 < pairs.Count; i++)
        {
            if (pairs[i].Code != 9 || !pairs[i].Value.Equals("$INSUNITS", StringComparison.OrdinalIgnoreCase))
                continue;
            for (var j = i + 1; j < Math.Min(pairs.Count, i + 8); j++)
                if (pairs[j].Code == 70 && int.TryParse(pairs[j].Value, out var unit))
                    return unit;
        }

        return 0;
    }

    /// <summary>
    /// Factors to meters for each supported code; 0 (unset) and 6 both mean meters, and any other
    /// code throws with the list of accepted units.
    /// </summary>
    private static decimal UnitScaleToMeter(int insUnits) => insUnits switch
    {
        0 => 1m,
        1 => 0.0254m,
        2 => 0.3048m,
        4 => 0.001m,
        5 => 0.01m,
        6 => 1m,
        10 => 0.9144m,
        14 => 0.1m,
        _ => throw new InvalidDataException($"DXF $INSUNITS={insUnits} birimi desteklenmiyor. Dosyayı m, cm, mm, in, ft, yd veya dm birimlerinden biriyle dışa aktarın.")
    };

    /// <summary>
    /// Display labels for the same codes that UnitScaleToMeter accepts.
    /// </summary>
    private static string UnitLabel(int insUnits) => insUnits switch
    {
        0 => "tanımsız (metre yalnız kullanıcı onayıyla)",
        1 => "in",
        2 => "ft",
        4 => "mm",
        5 => "cm",
        6 => "m",
        10 => "yd",
        14 => "dm",
        _ => "desteklenmeyen"
    };
}
