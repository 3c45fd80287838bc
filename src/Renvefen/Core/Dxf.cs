/*
 * Reads ASCII DXF text into a flat list of straight segments, each tagged with its layer. ReadFile
 * and the string overload turn input into lines for the main ReadText. ReadText finds the entities
 * section, walks group-code and value pairs two lines at a time, and hands LINE, LWPOLYLINE and
 * POLYLINE records to parsers. Each parser returns the index of the next "0" code line, and the
 * main loop resumes there. Polyline vertices become segments through ChainSegments, and
 * DxfDocument exposes layer names and the extent of what was read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Renvefen.Core;

/// <summary>DXF çiziminden okunan tek doğru parçası.</summary>
/// <param name="layer">Segmentin çizildiği katman.</param>
public readonly struct DxfSegment(double x1, double y1, double x2, double y2, string layer)
{
    public double X1 { get; } = x1;
    public double Y1 { get; } = y1;
    public double X2 { get; } = x2;
    public double Y2 { get; } = y2;
    public string Layer { get; } = layer;
    public double Length => System.Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));
    /// <summary>
    /// Tolerance is an absolute coordinate difference, so its scale must match the drawing units.
    /// </summary>
    public bool IsVertical(double tol) => System.Math.Abs(X2 - X1) <= tol;
    public bool IsHorizontal(double tol) => System.Math.Abs(Y2 - Y1) <= tol;
}

public sealed class DxfDocument
{
    /// <summary>LINE, LWPOLYLINE ve POLYLINE/VERTEX/SEQEND ile çözümlenmiş segmentler – her segment kendi katmanını taşır.</summary>
    public List<DxfSegment> Segments { get; } = new();
    /// <summary>Çizimdeki segmentlerin katman adları – tekrarsız ve alfabetik; uzman hangisinin zemin çizgisi olduğunu seçer.</summary>
    public IReadOnlyList<string> LayerNames => System.Linq.Enumerable.OrderBy(
        System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(Segments, s => s.Layer)), c => c, System.StringComparer.OrdinalIgnoreCase).ToList();
    public (double minX, double minY, double maxX, double maxY) Bounds()
    {
        // With no segments the sentinels are returned unchanged, so min values stay greater than
        // max values; callers must check Segments first.
        double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
        foreach (var s in Segments) { minX = System.Math.Min(minX, System.Math.Min(s.X1, s.X2)); maxX = System.Math.Max(maxX, System.Math.Max(s.X1, s.X2)); minY = System.Math.Min(minY, System.Math.Min(s.Y1, s.Y2)); maxY = System.Math.Max(maxY, System.Math.Max(s.Y1, s.Y2)); }
        return (minX, minY, maxX, maxY);
    }
}
/// <summary>DXF okuyucu — LINE, LWPOLYLINE ve POLYLINE entity, ASCII DXF; bulge/transform yok.
/// Bilinmeyen tipler sessizce atlanır.</summary>
public static class DxfReader
{
    public static DxfDocument ReadFile(string path)
    {
        string[] all = File.ReadAllLines(path);
        return ReadText(all);
    }

    public static DxfDocument ReadText(string content)
    {
        // Line endings are normalised so that "\r\n" and "\n" input split the same way.
        string[] arr = content.Replace("\r\n", "\n").Split('\n');
        return ReadText(arr);
    }

    public static DxfDocument ReadText(IReadOnlyList<string> lines)
    {
        var doc = new DxfDocument();
        int i = 0;
        // ENTITIES bölümünün arkasından başla; o yoksa ilk SECTION başlığından, o da yoksa baştan oku.
        // (Files written with a HEADER first would otherwise stop at the header's ENDSEC.)
        int ilkBolum = -1, varliklar = -1;
        // Scans for a "0"/SECTION pair. Group code 2 right after it names the section, and only
        // ENTITIES stops the search.
        for (int k = 0; k + 1 < lines.Count; k++)
        {
            if (lines[k].Trim() == "0" && lines[k + 1].Trim().Equals("SECTION", StringComparison.OrdinalIgnoreCase))
            {
                // Points at the section's name pair, which the main loop skips as a non-zero code.
                if (ilkBolum < 0) ilkBolum = k + 2;
                if (k + 3 < lines.Count && lines[k + 2].Trim() == "2"
                    && lines[k + 3].Trim().Equals("ENTITIES", StringComparison.OrdinalIgnoreCase))
                {
                    varliklar = k + 2;
                    break;
                }
            }
        }
        if (varliklar >= 0) i = varliklar;
        else if (ilkBolum >= 0) i = ilkBolum;
        // Reading stops at the first ENDSEC, so only one section is ever read.
        while (i + 1 < lines.Count)
        {
            string code = lines[i].Trim();
            string val = lines[i + 1].Trim();
            // A pair whose code is not 0 belongs to an entity that is not handled here and is
            // skipped.
            if (code != "0") { i += 2; continue; }
            if (val.Equals("ENDSEC", StringComparison.OrdinalIgnoreCase)) break;
            if (val.Equals("LINE", StringComparison.OrdinalIgnoreCase)) i = ParseLine(lines, i + 2, doc);
            else if (val.Equals("LWPOLYLINE", StringComparison.OrdinalIgnoreCase)) i = ParseLwPolyline(lines, i + 2, doc);
            else if (val.Equals("POLYLINE", StringComparison.OrdinalIgnoreCase)) i = ParseOldPolyline(lines, i + 2, doc);
            else i += 2;
        }
        return doc;
    }

    private static int ParseLine(IReadOnlyList<string> l, int start, DxfDocument doc)
    {
        // An entity with no layer code is placed on layer "0".
        double x1 = 0, y1 = 0, x2 = 0, y2 = 0; string layer = "0";
        int i = start;
        // Group pairs are read until the next code 0, which starts the next entity.
        for (; i + 1 < l.Count && l[i].Trim() != "0"; i += 2)
        {
            string code = l[i].Trim(), val = l[i + 1].Trim();
            switch (code)
            {
                case "8": layer = val; break;
                case "10": x1 = Dbl(val); break;
                case "20": y1 = Dbl(val); break;
                case "11": x2 = Dbl(val); break;
                case "21": y2 = Dbl(val); break;
            }
        }
        // Zero-length lines are dropped so no degenerate segment is added.
        if (System.Math.Abs(x2 - x1) > 1e-12 || System.Math.Abs(y2 - y1) > 1e-12)
            doc.Segments.Add(new DxfSegment(x1, y1, x2, y2, layer));
        return i;
    }

    private static int ParseLwPolyline(IReadOnlyList<string> l, int start, DxfDocument doc)
    {
        string layer = "0";
        bool closed = false;
        var xs = new List<double>();
        var ys = new List<double>();
        int i = start;
        for (; i + 1 < l.Count && l[i].Trim() != "0"; i += 2)
        {
            string code = l[i].Trim(), val = l[i + 1].Trim();
            switch (code)
            {
                case "8": layer = val; break;
                // Bit 1 of the flag marks a closed polyline, so odd values close it.
                case "70": closed = (int)Dbl(val) % 2 == 1; break;
                // X and Y values are collected in separate lists; ChainSegments pairs them by
                // index and uses the shorter count.
                case "10": xs.Add(Dbl(val)); break;
                case "20": ys.Add(Dbl(val)); break;
            }
        }
        ChainSegments(doc, xs, ys, closed, layer);
        return i;
    }

    /// <summary>Eski biçim POLYLINE: tepe noktaları ayrı VERTEX kayıtlarındadır, SEQEND ile biter. Aynı
    /// segment listesine dönüştürülür — üst kenarın çizilme biçimi (LWPOLYLINE/POLYLINE) önemli değildir.</summary>
    private static int ParseOldPolyline(IReadOnlyList<string> l, int start, DxfDocument doc)
    {
        string layer = "0";
        bool closed = false;
        var xs = new List<double>();
        var ys = new List<double>();
        int i = start;
        for (; i + 1 < l.Count && l[i].Trim() != "0"; i += 2)
        {
            string code = l[i].Trim(), val = l[i + 1].Trim();
            switch (code)
            {
                case "8": layer = val; break;
                case "70": closed = (int)Dbl(val) % 2 == 1; break;
            }
        }
        // Walks the VERTEX records that follow the header until SEQEND, which is consumed with it.
        while (i + 1 < l.Count)
        {
            string val = l[i + 1].Trim();
            if (l[i].Trim() != "0") { i += 2; continue; }
            if (val.Equals("SEQEND", StringComparison.OrdinalIgnoreCase))
            {
                i += 2;
                break;
            }
            // Any other entity ends the vertex list without being consumed, so the main loop
            // parses it next.
            if (!val.Equals("VERTEX", StringComparison.OrdinalIgnoreCase)) break;
            i += 2;
            // A vertex missing a coordinate code takes 0 for that axis.
            double x = 0, y = 0;
            for (; i + 1 < l.Count && l[i].Trim() != "0"; i += 2)
            {
                string code = l[i].Trim();
                if (code == "10") x = Dbl(l[i + 1].Trim());
                else if (code == "20") y = Dbl(l[i + 1].Trim());
            }
            xs.Add(x);
            ys.Add(y);
        }
        ChainSegments(doc, xs, ys, closed, layer);
        return i;
    }

    /// <summary>Bitişik tepe noktalarını A-B, B-C ... segmentlerine dönüştürür; kapalıysa son→ilk bağlanır.</summary>
    private static void ChainSegments(DxfDocument doc, List<double> xs, List<double> ys, bool closed, string layer)
    {
        // With fewer than two points no segment is produced.
        int n = System.Math.Min(xs.Count, ys.Count);
        for (int k = 0; k < n - 1; k++)
            doc.Segments.Add(new DxfSegment(xs[k], ys[k], xs[k + 1], ys[k + 1], layer));
        // Closing needs at least three points, since two would duplicate the single edge
        // backwards.
        if (closed && n > 2) doc.Segments.Add(new DxfSegment(xs[n - 1], ys[n - 1], xs[0], ys[0], layer));
    }

    /// <summary>
    /// Values that cannot be parsed are read as 0 rather than throwing.
    /// </summary>
    private static double Dbl(string s) => double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;
}
