/*
 * Reads an ASCII DXF file into layer-tagged line segments. The file is split into (group code,
 * value) pairs, and the main loop stops at each code-0 entity marker. ReadEntity collects that
 * entity's pairs, which become one segment for a LINE or a chain of segments for an LWPOLYLINE;
 * other entity types are passed over.
 */
using System.Globalization;

namespace BrireVio.RetainingStructures;

public sealed record DxfSegment(RPoint A, RPoint B, string Layer);

public static class RetainingDxf
{
    public static List<DxfSegment> ReadAscii(string path)
    {
        var lines = File.ReadAllLines(path);
        var pairs = new List<(int code, string value)>();
        // A pair is kept only when its code line parses as an integer; otherwise both lines are
        // dropped, and an odd trailing line is never read.
        for (var i = 0; i + 1 < lines.Length; i += 2)
        {
            if (int.TryParse(lines[i].Trim(), out var c))
                pairs.Add((c, lines[i + 1].Trim()));
        }
        var segments = new List<DxfSegment>();
        for (var i = 0; i < pairs.Count; i++)
        {
            if (pairs[i].code != 0) continue;
            var type = pairs[i].value.ToUpperInvariant();
            if (type == "LINE")
            {
                var entity = ReadEntity(pairs, ref i);
                // A LINE with any of groups 10/20/11/21 missing or unparsable yields no segment;
                // the layer defaults to "0".
                var layer = Get(entity, 8, "0");
                if (TryD(entity, 10, out var x1) && TryD(entity, 20, out var y1) &&
                    TryD(entity, 11, out var x2) && TryD(entity, 21, out var y2))
                    segments.Add(new DxfSegment(new RPoint(x1, y1), new RPoint(x2, y2), layer));
            }
            else if (type == "LWPOLYLINE")
            {
                var entity = ReadEntity(pairs, ref i);
                var layer = Get(entity, 8, "0");
                var points = new List<RPoint>();
                // Each group 20 is paired with the latest unpaired 10; a 20 with no 10 before it
                // is skipped, and a repeated 10 replaces the earlier one.
                double? px = null;
                foreach (var (code, value) in entity)
                {
                    if (code == 10 && Parse(value, out var v)) px = v;
                    else if (code == 20 && px.HasValue && Parse(value, out var y))
                    {
                        points.Add(new RPoint(px.Value, y));
                        px = null;
                    }
                }
                for (var p = 1; p < points.Count; p++)
                    segments.Add(new DxfSegment(points[p - 1], points[p], layer));
                // Bit 1 of group 70 marks a closed polyline, e.g. 4 points give 3 chained segments
                // plus a closing one from point 4 back to point 1.
                if (int.TryParse(Get(entity, 70, "0"), out var flags) && (flags & 1) != 0 && points.Count > 2)
                    segments.Add(new DxfSegment(points[^1], points[0], layer));
            }
        }
        return segments;
    }

    private static List<(int code, string value)> ReadEntity(List<(int code, string value)> p, ref int i)
    {
        var e = new List<(int code, string value)>();
        i++;
        while (i < p.Count && p[i].code != 0) { e.Add(p[i]); i++; }
        // Steps back one so the caller's i++ lands on the next code-0 marker instead of skipping
        // it.
        i--;
        return e;
    }
    private static string Get(List<(int code, string value)> e, int code, string fallback) =>
        e.FirstOrDefault(p => p.code == code).value ?? fallback;
    private static bool TryD(List<(int code, string value)> e, int code, out double d) =>
        Parse(Get(e, code, ""), out d);
    private static bool Parse(string s, out double d) =>
        double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    private static double Dist(RPoint a, RPoint b) =>
        Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
}
