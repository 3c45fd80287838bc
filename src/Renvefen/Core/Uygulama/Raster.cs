/*
 * Draws lines, polylines and filled polygons onto an in-memory RGB canvas and encodes it as a PNG
 * byte array. Every drawing call ends in Set, which clips to the canvas and alpha-blends onto the
 * stored colour. ToPng frames the pixels as unfiltered scanlines and compresses them with a zlib
 * wrapper built around DeflateStream. It then writes IHDR, IDAT and IEND chunks, each closed with
 * a CRC-32 taken from a precomputed table.
 */
using System.IO.Compression;
using System.Text;
namespace Renvefen.Core.Uygulama;

/// <summary>A dependency-free software raster with PNG export.</summary>
public sealed class Raster
{
    /// <summary>
    /// Row-major: pixel (x, y) starts at (y * Width + x) * 3. On a 4-pixel-wide canvas, (2, 1)
    /// starts at index 18.
    /// </summary>
    private readonly byte[] _pixels; // RGB, 3 bytes per pixel
    public Raster(int width, int height, (byte R, byte G, byte B) background)
    {
        Width = width;
        Height = height;
        _pixels = new byte[width * height * 3];
        for (var i = 0; i < _pixels.Length; i += 3)
        {
            _pixels[i] = background.R; _pixels[i + 1] = background.G; _pixels[i + 2] = background.B;
        }
    }

    public int Width { get; }
    public int Height { get; }

    /// <summary>
    /// Out-of-canvas coordinates are ignored silently. Alpha is clamped to [0, 1] and blended
    /// linearly with the existing colour; the cast truncates, so blending 255 and 0 at 0.5 stores
    /// 127.
    /// </summary>
    public void Set(int x, int y, (byte R, byte G, byte B) colour, double alpha = 1.0)
    {
        if (x < 0 || y < 0 || x >= Width || y >= Height) { return; }
        var offset = (y * Width + x) * 3;
        var a = Math.Clamp(alpha, 0.0, 1.0);
        _pixels[offset] = (byte)(_pixels[offset] * (1.0 - a) + colour.R * a);
        _pixels[offset + 1] = (byte)(_pixels[offset + 1] * (1.0 - a) + colour.G * a);
        _pixels[offset + 2] = (byte)(_pixels[offset + 2] * (1.0 - a) + colour.B * a);
    }

    /// <summary>Thick line: stamps soft-edged dots along the segment.</summary>
    public void Line(double x0, double y0, double x1, double y1, (byte R, byte G, byte B) colour, double thickness = 1.0, double alpha = 1.0)
    {
        var dx = x1 - x0;
        var dy = y1 - y0;
        var length = Math.Sqrt(dx * dx + dy * dy);
        if (length < 1e-9) { return; }
        // Two dots per unit of length: a 10-pixel segment gets 20 steps, i.e. 21 dot centres
        // including both ends.
        var steps = (int)Math.Ceiling(length * 2);
        // The minimum of 0.6 keeps very thin lines at least partly visible.
        var radius = Math.Max(thickness, 0.6) / 2.0;
        // Unit normal to the segment; dots are spread across it from -radius to +radius.
        var nx = -dy / length; var ny = dx / length;
        for (var s = 0; s <= steps; s++)
        {
            var t = s / (double)steps;
            var cx = x0 + dx * t; var cy = y0 + dy * t;
            for (var p = -radius; p <= radius; p += 0.5)
            {
                var px = cx + nx * p; var py = cy + ny * p;
                // The weight falls off with distance from the centre line. For thickness 1, p =
                // ±0.5 gives 0.5, boosted ×1.6 to 0.8 of alpha; p = 0 gives full alpha.
                var coverage = 1.0 - Math.Abs(p) / (radius + 0.5);
                var a = alpha * Math.Clamp(coverage * 1.6, 0.0, 1.0);
                Set((int)Math.Round(px), (int)Math.Round(py), colour, a);
            }
        }
    }

    /// <summary>
    /// Draws each consecutive pair of points; the last point is not joined back to the first.
    /// </summary>
    public void Polyline(IReadOnlyList<(double X, double Y)> points, (byte R, byte G, byte B) colour, double thickness = 1.0, double alpha = 1.0)
    {
        for (var i = 0; i + 1 < points.Count; i++)
        {
            Line(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, colour, thickness, alpha);
        }
    }

    /// <summary>Scanline fill of a simple polygon.</summary>
    public void FillPolygon(IReadOnlyList<(double X, double Y)> points, (byte R, byte G, byte B) colour, double alpha = 1.0)
    {
        if (points.Count < 3) { return; }
        var minY = points.Min(p => p.Y); var maxY = points.Max(p => p.Y);
        // Only rows inside the canvas are scanned.
        var yFrom = Math.Max((int)Math.Floor(minY), 0); var yTo = Math.Min((int)Math.Ceiling(maxY), Height - 1);
        var xs = new List<double>();
        for (var y = yFrom; y <= yTo; y++)
        {
            xs.Clear();
            // Each row is sampled at its pixel centre.
            var scan = y + 0.5;
            for (var i = 0; i < points.Count; i++)
            {
                var (xi, yi) = points[i];
                var (xj, yj) = points[(i + 1) % points.Count];
                // Horizontal edges never cross a scanline and would divide by zero below.
                if (yi == yj) { continue; }
                // The half-open test counts a vertex shared by two edges only once, keeping the
                // crossing count even.
                if ((scan >= yi && scan < yj) || (scan >= yj && scan < yi))
                {
                    xs.Add(xi + (scan - yi) / (yj - yi) * (xj - xi));
                }
            }
            xs.Sort();
            // Sorted crossings are filled in pairs (entry, exit), which gives even-odd filling.
            for (var i = 0; i + 1 < xs.Count; i += 2)
            {
                var xFrom = Math.Max((int)Math.Round(xs[i]), 0); var xTo = Math.Min((int)Math.Round(xs[i + 1]), Width - 1);
                for (var x = xFrom; x <= xTo; x++) { Set(x, y, colour, alpha); }
            }
        }
    }

    /// <summary>Serializes the raster as a 8-bit RGB PNG (filter 0 per scanline, deflate-compressed).</summary>
    public byte[] ToPng()
    {
        // Scanlines: filter byte 0 + RGB.
        var raw = new byte[Height * (Width * 3 + 1)];
        // Each row in raw is one filter byte followed by Width * 3 bytes, so a 2×2 image gives 2 ×
        // 7 = 14 bytes.
        var offset = 0;
        for (var y = 0; y < Height; y++)
        {
            raw[offset++] = 0;
            Buffer.BlockCopy(_pixels, y * Width * 3, raw, offset, Width * 3);
            offset += Width * 3;
        }
        var compressed = Zlib(raw);
        using var output = new MemoryStream();
        // The fixed eight-byte PNG signature.
        output.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        using (var ihdr = new MemoryStream())
        {
            // IHDR fields are big-endian, as WriteUInt32 writes them.
            WriteUInt32(ihdr, Width);
            WriteUInt32(ihdr, Height);
            ihdr.Write([8, 2, 0, 0, 0]); // 8-bit, colour type 2 (RGB), compression 0, filter 0, interlace 0
            WriteChunk(output, "IHDR", ihdr.ToArray());
        }
        WriteChunk(output, "IDAT", compressed);
        WriteChunk(output, "IEND", Array.Empty<byte>());
        return output.ToArray();
    }

    /// <summary>
    /// DeflateStream emits raw deflate, so this adds the two-byte zlib header and the trailing
    /// big-endian Adler-32 of the uncompressed data that PNG's IDAT requires.
    /// </summary>
    private static byte[] Zlib(byte[] data)
    {
        using var output = new MemoryStream();
        output.WriteByte(0x78); output.WriteByte(0x01); // zlib header
        // The deflate stream must be disposed, so it flushes, before the checksum is appended;
        // leaveOpen keeps output usable.
        using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, leaveOpen: true))
        {
            deflate.Write(data, 0, data.Length);
        }
        var adler = Adler32(data);
        output.WriteByte((byte)(adler >> 24)); output.WriteByte((byte)(adler >> 16));
        output.WriteByte((byte)(adler >> 8)); output.WriteByte((byte)adler);
        return output.ToArray();
    }

    /// <summary>
    /// Adler-32 over the uncompressed bytes, reducing both sums modulo 65521 after every byte.
    /// </summary>
    private static uint Adler32(byte[] data)
    {
        uint a = 1, b = 0;
        foreach (var value in data) { a = (a + value) % 65521; b = (b + a) % 65521; }
        return (b << 16) | a;
    }

    /// <summary>
    /// Chunk layout: length of the data only, four-byte type, data, then the CRC over type and
    /// data.
    /// </summary>
    private static void WriteChunk(Stream stream, string type, byte[] data)
    {
        WriteUInt32(stream, data.Length);
        var typeBytes = Encoding.ASCII.GetBytes(type);
        stream.Write(typeBytes);
        stream.Write(data);
        var crcInput = new byte[typeBytes.Length + data.Length];
        Buffer.BlockCopy(typeBytes, 0, crcInput, 0, typeBytes.Length);
        Buffer.BlockCopy(data, 0, crcInput, typeBytes.Length, data.Length);
        WriteUInt32(stream, (int)Crc32(crcInput));
    }

    private static void WriteUInt32(Stream stream, int value)
    {
        stream.WriteByte((byte)(value >> 24)); stream.WriteByte((byte)(value >> 16));
        stream.WriteByte((byte)(value >> 8)); stream.WriteByte((byte)value);
    }

    /// <summary>
    /// Standard reflected CRC-32 table, built once when the class is first used.
    /// </summary>
    private static readonly uint[] CrcTable = Crc32Table();
    private static uint[] Crc32Table()
    {
        var table = new uint[256];
        for (uint n = 0; n < 256; n++)
        {
            var c = n;
            for (var k = 0; k < 8; k++) { c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; }
            table[n] = c;
        }
        return table;
    }

    private static uint Crc32(byte[] data)
    {
        // Starts from all ones and inverts at the end, as CRC-32 specifies.
        var c = 0xFFFFFFFFu;
        foreach (var b in data) { c = CrcTable[(c ^ b) & 0xFF] ^ (c >> 8); }
        return c ^ 0xFFFFFFFF;
    }
}
