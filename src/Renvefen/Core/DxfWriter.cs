/*
 * Builds an ASCII DXF drawing in memory and writes it as Windows-1254 bytes. Each drawing call
 * (Line, Text, Polyline, Circle, SolidHatch) starts an entity through Entity and appends
 * group-code/value lines to one shared buffer through Code and Pair. Each call also widens the
 * running MinX…MaxY box through Extend. AddLayer only records layer names and colours. Build wraps
 * the buffer with HEADER (the box becomes the extents), TABLES and ENTITIES sections and leaves
 * the buffer intact, so Build or Save can be called more than once and later drawing calls still
 * show up.
 */
using System.Globalization;
using System.Text;

namespace Renvefen.Core;

/// <summary>
/// Küçük bir ASCII DXF (R12) yazıcısı: katmanlar, çizgi, metin, çoklu çizgi, çember ve dolu
/// tarama. Metin Türkçe karakterler için ANSI_1254 kod sayfasıyla yazılır
/// (<see cref="Cp1254Bytes"/>); çizilen her nokta <see cref="MinX"/>…<see cref="MaxY"/> kapsamını büyütür.
/// </summary>
public sealed class DxfWriter
{
    /// <summary>
    /// Invariant culture keeps '.' as the decimal separator, which a Turkish current culture would
    /// turn into ','.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Names are stored after LayerName normalisation and are unique without regard to case,
    /// because AddLayer checks before adding.
    /// </summary>
    private readonly List<(string Name, int Color)> _layers = new List<(string, int)>();
    /// <summary>
    /// Body of the ENTITIES section; it is only appended to and never cleared.
    /// </summary>
    private readonly StringBuilder _entities = new StringBuilder();

    /// <summary>Yükseklik verilmeyen metinlerin yüksekliği.</summary>
    public double TextHeight { get; set; } = 0.25;

    /// <summary>
    /// The bounds start inverted (+∞ / −∞) so the first Extend sets them outright; Build reads MinX
    /// &gt; MaxX as "nothing drawn".
    /// </summary>
    public double MinX { get; set; } = double.PositiveInfinity;
    public double MaxX { get; set; } = double.NegativeInfinity;
    public double MinY { get; set; } = double.PositiveInfinity;
    public double MaxY { get; set; } = double.NegativeInfinity;

    /// <summary>Katmanı ekler; aynı adlı katman varsa rengi değişmez.</summary>
    public void AddLayer(string name, int color = 7)
    {
        // Normalised first so "  Zemin " and "Zemin" count as the same layer.
        string n = LayerName(name);
        if (_layers.Any(l => string.Equals(l.Name, n, StringComparison.OrdinalIgnoreCase))) return;
        // A colour outside 1…255 falls back to 7, e.g. 0 or 300 → 7.
        _layers.Add((n, color <= 0 || color > 255 ? 7 : color));
    }

    public void Line(string layer, double x1, double y1, double x2, double y2)
    {
        // One non-finite coordinate drops the whole line without writing anything.
        if (!Finite(x1, y1) || !Finite(x2, y2)) return;
        Entity("LINE", layer);
        // Codes 10/20/30 are the start point and 11/21/31 the end point; Z is always 0.
        Pair(10, x1); Pair(20, y1); Pair(30, 0);
        Pair(11, x2); Pair(21, y2); Pair(31, 0);
        Extend(x1, y1); Extend(x2, y2);
    }

    /// <summary>Sol alt köşeden metin; <paramref name="rotation"/> derece.</summary>
    public void Text(string layer, double x, double y, string text, double height = double.NaN, double rotation = 0)
    {
        if (!Finite(x, y) || string.IsNullOrEmpty(text)) return;
        // NaN is the "not given" default; a zero or negative height also falls back, e.g. height
        // -1 → TextHeight.
        double h = double.IsNaN(height) || height <= 0 ? TextHeight : height;
        // A DXF value must fit on one line, or the code/value pairing breaks; "\r\n" is replaced
        // first so a CRLF becomes one space rather than two.
        string t = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        Entity("TEXT", layer);
        Pair(10, x); Pair(20, y); Pair(30, 0);
        Pair(40, h);
        Code(1, t);
        // Rotation (code 50) is written only when it is non-zero and finite.
        if (rotation != 0 && double.IsFinite(rotation)) Pair(50, rotation);
        Extend(x, y);
        // Rough text box: width = characters × height × 0.8, e.g. "ABC" at h = 0.25 reaches x +
        // 0.6 and y + 0.25; rotation is not taken into account.
        Extend(x + t.Length * h * 0.8, y + h);
    }

    /// <summary>Çoklu çizgi; <paramref name="color"/> verilirse katman rengi yerine o ACI rengi kullanılır.</summary>
    public void Polyline(string layer, IEnumerable<Pt> points, bool closed = false, double width = 0, int? color = null)
    {
        // Null points act as an empty list, and non-finite points are dropped one by one instead
        // of rejecting the polyline.
        var pts = (points ?? Enumerable.Empty<Pt>()).Where(p => Finite(p.X, p.Y)).ToList();
        // Fewer than two usable points writes nothing at all, not even the header.
        if (pts.Count < 2) return;
        Entity("POLYLINE", layer);
        // 1…255 are ACI colours and 256 is BYLAYER; anything else leaves the layer colour in
        // effect.
        if (color is > 0 and <= 256) Code(62, color.Value.ToString(Inv));
        // Code 66 = 1 says VERTEX entities follow; the zero point after it is the header's
        // placeholder location, and the real points are in the vertices.
        Code(66, "1");
        Pair(10, 0); Pair(20, 0); Pair(30, 0);
        Code(70, closed ? "1" : "0");
        // Width goes out as both start (40) and end (41) width.
        if (width > 0 && double.IsFinite(width)) { Pair(40, width); Pair(41, width); }
        foreach (var p in pts)
        {
            // Each vertex repeats the layer; the SEQEND below closes the vertex list that code 66
            // opened.
            Entity("VERTEX", layer);
            Pair(10, p.X); Pair(20, p.Y); Pair(30, 0);
            Extend(p.X, p.Y);
        }
        Entity("SEQEND", layer);
    }

    public void Circle(string layer, double cx, double cy, double r)
    {
        // !(r > 0) rejects NaN as well as zero and negative radii.
        if (!Finite(cx, cy) || !(r > 0)) return;
        Entity("CIRCLE", layer);
        Pair(10, cx); Pair(20, cy); Pair(30, 0); Pair(40, r);
        // The circle's bounding square widens the extents, not only its centre.
        Extend(cx - r, cy - r); Extend(cx + r, cy + r);
    }

    /// <summary>Çokgeni dolu SOLID üçgenleriyle (yelpaze) doldurur; dışbükey çokgenler için tamdır.</summary>
    public void SolidHatch(string layer, IReadOnlyList<Pt> polygon)
    {
        if (polygon == null || polygon.Count < 3) return;
        // Fan triangulation from vertex 0: n vertices give n − 2 triangles, e.g. a square gives
        // (0,1,2) and (0,2,3).
        for (int i = 1; i + 1 < polygon.Count; i++)
        {
            Pt a = polygon[0], b = polygon[i], c = polygon[i + 1];
            Entity("SOLID", layer);
            Pair(10, a.X); Pair(20, a.Y); Pair(30, 0);
            Pair(11, b.X); Pair(21, b.Y); Pair(31, 0);
            // SOLID's third and fourth corners are the same point for a triangle.
            Pair(12, c.X); Pair(22, c.Y); Pair(32, 0);
            Pair(13, c.X); Pair(23, c.Y); Pair(33, 0);
            // Extend skips non-finite corners, so they do not corrupt the extents.
            Extend(a.X, a.Y); Extend(b.X, b.Y); Extend(c.X, c.Y);
        }
    }

    /// <summary>Tam DXF metni.</summary>
    public string Build()
    {
        // A new builder on each call leaves _entities untouched; local C uses the same CRLF layout
        // as Code.
        var sb = new StringBuilder();
        void C(int code, string value) => sb.Append(code.ToString(Inv)).Append("\r\n").Append(value).Append("\r\n");
        // With nothing drawn, the header extents fall back to (0,0)–(1,1).
        bool dolu = MinX <= MaxX && MinY <= MaxY;
        C(0, "SECTION"); C(2, "HEADER");
        // AC1009 marks R12, and the code page matches the bytes Save writes; $INSUNITS 6 is
        // metres.
        C(9, "$ACADVER"); C(1, "AC1009");
        C(9, "$DWGCODEPAGE"); C(3, "ANSI_1254");
        C(9, "$INSUNITS"); C(70, "6");
        C(9, "$EXTMIN"); C(10, F(dolu ? MinX : 0)); C(20, F(dolu ? MinY : 0)); C(30, "0");
        C(9, "$EXTMAX"); C(10, F(dolu ? MaxX : 1)); C(20, F(dolu ? MaxY : 1)); C(30, "0");
        C(0, "ENDSEC");
        C(0, "SECTION"); C(2, "TABLES");
        C(0, "TABLE"); C(2, "LTYPE"); C(70, "1");
        // The only linetype, CONTINUOUS; every layer entry below refers to it through code 6.
        C(0, "LTYPE"); C(2, "CONTINUOUS"); C(70, "0"); C(3, "Solid line"); C(72, "65"); C(73, "0"); C(40, "0.0");
        C(0, "ENDTAB");
        // Layer 0 always comes first with colour 7, and an added layer named "0" is skipped, so
        // its colour is ignored.
        var layers = new List<(string Name, int Color)> { ("0", 7) };
        layers.AddRange(_layers.Where(l => l.Name != "0"));
        // Code 70 carries the number of layer entries that follow.
        C(0, "TABLE"); C(2, "LAYER"); C(70, layers.Count.ToString(Inv));
        foreach (var (name, color) in layers)
        {
            C(0, "LAYER"); C(2, name); C(70, "0"); C(62, color.ToString(Inv)); C(6, "CONTINUOUS");
        }
        C(0, "ENDTAB");
        C(0, "TABLE"); C(2, "STYLE"); C(70, "1");
        // A single STANDARD style with font "txt".
        C(0, "STYLE"); C(2, "STANDARD"); C(70, "0"); C(40, "0.0"); C(41, "1.0"); C(50, "0.0"); C(71, "0"); C(42, "0.25"); C(3, "txt"); C(4, "");
        C(0, "ENDTAB");
        C(0, "ENDSEC");
        C(0, "SECTION"); C(2, "ENTITIES");
        // Entity text is copied as written; Build adds no further checks.
        sb.Append(_entities);
        C(0, "ENDSEC");
        C(0, "EOF");
        return sb.ToString();
    }

    /// <summary>
    /// Returns the full drawing text, the same as Build.
    /// </summary>
    public override string ToString() => Build();

    /// <summary>DXF'i ANSI_1254 baytları olarak yazar.</summary>
    public void Save(string path)
    {
        // The full path also resolves relative paths; the folder is created when missing.
        string? dir = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        // Text is built at save time, so everything drawn so far is included.
        File.WriteAllBytes(path, Cp1254Bytes(Build()));
    }

    /// <summary>Metni Windows-1254 (Türkçe) baytlarına çevirir; karşılığı olmayan karakter '?' olur.</summary>
    public static byte[] Cp1254Bytes(string text)
    {
        // Null encodes to an empty byte array.
        text ??= string.Empty;
        try
        {
            // On .NET Core code page 1254 needs a registered code-pages provider; without one
            // GetEncoding throws, and the manual table below is used.
            return Encoding.GetEncoding(1254, EncoderFallback.ReplacementFallback, DecoderFallback.ReplacementFallback).GetBytes(text);
        }
        catch (Exception ex) when (ex is NotSupportedException or ArgumentException)
        {
            // The fallback writes one byte per UTF-16 unit, so a surrogate pair becomes two '?'
            // bytes.
            var bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                bytes[i] = ToCp1254(text[i]);
            return bytes;
        }
    }

    /// <summary>Windows-1254 baytlarını metne çevirir.</summary>
    public static string Cp1254String(byte[] bytes)
    {
        bytes ??= Array.Empty<byte>();
        try
        {
            // Decodes with the default fallback, unlike the explicit replacement fallback used for
            // encoding.
            return Encoding.GetEncoding(1254).GetString(bytes);
        }
        catch (Exception ex) when (ex is NotSupportedException or ArgumentException)
        {
            // Manual decoding, one char per byte.
            var chars = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                chars[i] = FromCp1254(bytes[i]);
            return new string(chars);
        }
    }

    // Windows-1254 differs from Latin-1 in six Turkish letters; the 0x80–0x9F block is left as is.
    private static readonly (char Ch, byte B)[] TurkishMap =
    {
        ('Ğ', 0xD0), ('İ', 0xDD), ('Ş', 0xDE), ('ğ', 0xF0), ('ı', 0xFD), ('ş', 0xFE), ('€', 0x80)
    };

    /// <summary>
    /// Lookup order: table first, then ASCII, then Latin-1 positions not taken by the Turkish
    /// letters. For example 'é' → 0xE9 and 'Ğ' → 0xD0, while 'Ð' (also 0xD0 in Latin-1) → '?'.
    /// </summary>
    private static byte ToCp1254(char ch)
    {
        foreach (var (c, b) in TurkishMap)
            if (c == ch) return b;
        if (ch < 0x80) return (byte)ch;
        if (ch >= 0xA0 && ch <= 0xFF && ch != 0xD0 && ch != 0xDD && ch != 0xDE && ch != 0xF0 && ch != 0xFD && ch != 0xFE)
            return (byte)ch;
        return (byte)'?';
    }

    /// <summary>
    /// Reverse of the table; any other byte maps to the same code point, so 0x81–0x9F come back as
    /// C1 control characters.
    /// </summary>
    private static char FromCp1254(byte b)
    {
        foreach (var (c, bb) in TurkishMap)
            if (bb == b) return c;
        return (char)b;
    }

    /// <summary>
    /// Every entity starts with its type (code 0) and its layer (code 8).
    /// </summary>
    private void Entity(string type, string layer)
    {
        Code(0, type);
        Code(8, LayerName(layer));
    }

    private static string LayerName(string? name)
    {
        // A blank or null name goes to layer "0"; line breaks become spaces so the name stays on
        // one DXF line.
        string n = string.IsNullOrWhiteSpace(name) ? "0" : name!.Trim();
        return n.Replace("\r", " ").Replace("\n", " ");
    }

    private void Code(int code, string value) =>
        _entities.Append(code.ToString(Inv)).Append("\r\n").Append(value).Append("\r\n");

    private void Pair(int code, double value) => Code(code, F(value));

    /// <summary>
    /// Up to six decimals with trailing zeros dropped, e.g. 1.23456789 → "1.234568" and 2.0 → "2".
    /// </summary>
    private static string F(double v) => v.ToString("0.######", Inv);

    private static bool Finite(double x, double y) => double.IsFinite(x) && double.IsFinite(y);

    /// <summary>
    /// Non-finite points are ignored so an infinity never enters the extents.
    /// </summary>
    private void Extend(double x, double y)
    {
        if (!Finite(x, y)) return;
        MinX = Math.Min(MinX, x); MaxX = Math.Max(MaxX, x);
        MinY = Math.Min(MinY, y); MaxY = Math.Max(MaxY, y);
    }
}
