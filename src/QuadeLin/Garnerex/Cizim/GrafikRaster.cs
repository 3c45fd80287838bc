/*
 * Keeps an RGB canvas as a flat byte array and draws on it through Nokta, which is the one place
 * pixels are written and which clips anything off the canvas. Cizgi steps a line with integer
 * error terms, and Dikdortgen and the polygon outline are built from Cizgi. Yaz stamps characters
 * from a 5x7 pattern table, and Cokgen fills a polygon by scanlines before optionally outlining
 * it. XyEgrisi builds a whole chart on a fresh canvas (grid, frame, series and axis labels) and
 * returns the bytes that Png gets from PngYazici.Uret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Küçük raster grafik çizici; PNG çıktısı üretir.
/// </summary>
public sealed class GrafikRaster
{
    /// <summary>
    /// Both dimensions are clamped to at least 16 in the constructor, so they are never zero or
    /// negative.
    /// </summary>
    private readonly int _genislik;
    private readonly int _yukseklik;
    /// <summary>
    /// Stored row-major with 3 bytes per pixel in R, G, B order, so pixel (x, y) starts at (y *
    /// _genislik + x) * 3.
    /// </summary>
    private readonly byte[] _piksel;
    /// <summary>
    /// Each entry holds 7 rows of 5 characters. Yaz draws only cells equal to '1' and skips every
    /// other character, and characters missing from the table just advance the cursor.
    /// </summary>
    private static readonly Dictionary<char, string[]> _ufakYazıKalıbı = new()
    {
        ['0'] =
        [
            " 111 ",
            "1   1",
            "1  11",
            "1 1 1",
            "11  1",
            "1   1",
            " 111 ",
        ],
        ['1'] =
        [
            "  1  ",
            " 11  ",
            "1 1  ",
            "  1  ",
            "  1  ",
            "  1  ",
            "11111",
        ],
        ['2'] =
        [
            " 111 ",
            "1   1",
            "HHH11",
            "  11 ",
            "  1  ",
            " 1   ",
            "11111",
        ],
        ['3'] =
        [
            "22222",
            "   2 ",
            "  2  ",
            " 2   ",
            "HHH11",
            "1   1",
            " 111 ",
        ],
        ['4'] =
        [
            "   11",
            "  1 1",
            " 1  1",
            "1   1",
            "1111 ",
            "   1 ",
            "   1 ",
        ],
        ['5'] =
        [
            "2222 ",
            "2   1",
            "2   2",
            " 111 ",
            "   2 ",
            "1   1",
            " 111 ",
        ],
        ['6'] =
        [
            "22222",
            "1    ",
            "1   1",
            " 1 11",
            "1 1 1",
            " 222 ",
            " 222 ",
        ],
        ['7'] =
        [
            "33333",
            "   23",
            "  3  ",
            " 3   ",
            "32222",
            "2222 ",
            "22222",
        ],
        ['8'] =
        [
            " 222 ",
            " 2 22",
            " 222 ",
            " 2 22",
            " 222 ",
            " 2 22",
            " 222 ",
        ],
        ['9'] =
        [
            " 222 ",
            "22 22",
            "111 2",
            "1111 ",
            "  1 1",
            "   1 ",
            "    1",
        ],
        ['-'] =
        [
            "     ",
            "     ",
            "     ",
            "G    ",
            "     ",
            "     ",
            "     ",
        ],
        [','] =
        [
            "     ",
            "     ",
            "     ",
            "     ",
            "bbbbb",
            "bbbb ",
            "aaaa ",
        ],
        ['.'] =
        [
            "     ",
            "     ",
            "     ",
            "     ",
            "     ",
            "aaaa ",
            "bbbbb",
        ],
        [' '] =
        [
            "     ",
            "     ",
            "     ",
            "     ",
            "     ",
            "     ",
            "     ",
        ],
        ['m'] =
        [
            "     ",
            "     ",
            "1 1 1",
            "11111",
            "11111",
            "11111",
            "11111",
        ],
        ['k'] =
        [
            "H    ",
            "H    ",
            "H   1",
            "H   2",
            "HHHH1",
            "H   2",
            "H   1",
        ],
        ['M'] =
        [
            "21  2",
            "12 21",
            "121 1",
            "1   1",
            "2   2",
            "2   2",
            "2   2",
        ],
        ['V'] =
        [
            "2   2",
            "2   2",
            "2   2",
            "2   2",
            "2   2",
            "H  1 ",
            " 1   ",
        ],
        ['y'] =
        [
            "     ",
            "     ",
            "2   2",
            "2   2",
            " 2 2 ",
            "  1  ",
            "2221 ",
        ],
        ['z'] =
        [
            "     ",
            "     ",
            "11111",
            " 1111",
            "  1  ",
            " 1111",
            "11111",
        ],
        ['r'] =
        [
            "     ",
            "     ",
            "11111",
            "11111",
            "H   1",
            "H   1",
            "H   1",
        ],
        ['%'] =
        [
            " 1   ",
            "H 1 1",
            " 11  ",
            "  1  ",
            " 11 1",
            "H1 1 ",
            "     ",
        ],
        ['+'] =
        [
            "     ",
            "  1  ",
            "  1  ",
            "11111",
            "  1  ",
            "  1  ",
            "     ",
        ],
        ['−'] =
        [
            "     ",
            "     ",
            "     ",
            "11111",
            "     ",
            "     ",
            "     ",
        ],
        ['N'] =
        [
            "1   1",
            " 1  1",
            "  1 1",
            " 11 1",
            "1   1",
            "1   1",
            "1   1",
        ],
        ['E'] =
        [
            "11111",
            "H   1",
            "H   1",
            "HHHH1",
            "H   1",
            "H   1",
            "11111",
        ],
        ['/'] =
        [
            "   12",
            "  12 ",
            "  1  ",
            "  1  ",
            " 1   ",
            " 1   ",
            "1H   ",
        ],
        ['q'] =
        [
            "     ",
            "     ",
            " 1111",
            "1   1",
            " 1111",
            "   11",
            "   11",
        ],
        ['h'] =
        [
            "H    ",
            "H    ",
            "H 111",
            " 1   ",
            "1    ",
            "1    ",
            "1    ",
        ],
        ['u'] =
        [
            "     ",
            "     ",
            "1   1",
            "1   1",
            "1   1",
            "  11 ",
            " 111 ",
        ],
        ['i'] =
        [
            "  1  ",
            "     ",
            " 11  ",
            "  1  ",
            "  1  ",
            "  1  ",
            " 111 ",
        ],
        ['P'] =
        [
            "H1111",
            "1   1",
            "1   1",
            "H1111",
            "H   1",
            "H   1",
            "H   1",
        ],
        ['a'] =
        [
            "     ",
            "     ",
            " 111 ",
            "   11",
            " 1111",
            "1   1",
            " 1111",
        ],
    };

    public GrafikRaster(int genislik, int yukseklik, (byte R, byte G, byte B)? zemin = null)
    {
        // A request of 10x300 gives a 16x300 canvas, and the buffer is sized from these clamped
        // values rather than the arguments.
        _genislik = Math.Max(16, genislik);
        _yukseklik = Math.Max(16, yukseklik);
        _piksel = new byte[_genislik * _yukseklik * 3];
        // With no background given, every pixel starts white.
        var renk = zemin ?? (255, 255, 255);
        for (var i = 0; i < _genislik * _yukseklik; i++)
        {
            _piksel[i * 3] = renk.R;
            _piksel[i * 3 + 1] = renk.G;
            _piksel[i * 3 + 2] = renk.B;
        }
    }

    public int Genislik => _genislik;
    public int Yukseklik => _yukseklik;

    public void Nokta(int x, int y, byte r, byte g, byte b)
    {
        // Out-of-range coordinates are ignored rather than thrown, so shapes may extend past the
        // canvas and only their visible part is drawn.
        if (x < 0 || y < 0 || x >= _genislik || y >= _yukseklik) return;
        var i = (y * _genislik + x) * 3;
        _piksel[i] = r;
        _piksel[i + 1] = g;
        _piksel[i + 2] = b;
    }

    /// <summary>
    /// The step point is the top-left of a kalinlik x kalinlik block growing right and down, so
    /// thick lines are not centred on the path, and a thickness of 0 or less draws nothing.
    /// </summary>
    public void Cizgi(int x0, int y0, int x1, int y1, byte r, byte g, byte b, int kalinlik = 1)
    {
        var dx = Math.Abs(x1 - x0);
        var sx = x0 < x1 ? 1 : -1;
        var dy = -Math.Abs(y1 - y0);
        var sy = y0 < y1 ? 1 : -1;
        // dy is kept negative so one error term handles every octant. For (0,0) to (3,1): dx=3,
        // dy=-1, hata=2, and the plotted points are (0,0), (1,0), (2,1), (3,1).
        var hata = dx + dy;
        for (; ; )
        {
            for (var kx = 0; kx < kalinlik; kx++)
                for (var ky = 0; ky < kalinlik; ky++) Nokta(x0 + kx, y0 + ky, r, g, b);
            // The check comes after plotting so the end point itself is drawn.
            if (x0 == x1 && y0 == y1) break;
            var ikiHata = 2 * hata;
            // Both tests can pass in one step, which moves diagonally.
            if (ikiHata >= dy) { hata += dy; x0 += sx; }
            if (ikiHata <= dx) { hata += dx; y0 += sy; }
        }
    }

    public void Dikdortgen(int x0, int y0, int x1, int y1, byte r, byte g, byte b, bool dolu = false)
    {
        // The fill covers both corners inclusively whatever order they are passed in, and the
        // outline is four 1-pixel lines that share their corner pixels.
        if (dolu)
        {
            for (var y = Math.Min(y0, y1); y <= Math.Max(y0, y1); y++)
                for (var x = Math.Min(x0, x1); x <= Math.Max(x0, x1); x++) Nokta(x, y, r, g, b);
            return;
        }
        Cizgi(x0, y0, x1, y0, r, g, b);
        Cizgi(x1, y0, x1, y1, r, g, b);
        Cizgi(x1, y1, x0, y1, r, g, b);
        Cizgi(x0, y1, x0, y0, r, g, b);
    }

    /// <summary>Basit 5x7 bitmap font ile raster üzerine metin yazar.</summary>
    public void Yaz(int x, int y, string metin, byte r, byte g, byte b, int olcek = 1)
    {
        var kursor = x;
        foreach (var karakter in metin)
        {
            if (!_ufakYazıKalıbı.TryGetValue(karakter, out var desen))
            {
                // An unknown character advances the cursor like a known one, leaving a blank gap
                // of the same width.
                kursor += 6 * olcek;
                continue;
            }
            for (var satir = 0; satir < 7; satir++)
            {
                for (var sutun = 0; sutun < 5; sutun++)
                {
                    if (desen[satir][sutun] != '1') continue;
                    for (var kx = 0; kx < olcek; kx++)
                        for (var ky = 0; ky < olcek; ky++)
                            Nokta(kursor + sutun * olcek + kx, y + satir * olcek + ky, r, g, b);
                }
            }
            // Each character takes 6 * olcek pixels, 5 pattern columns plus one spacing column,
            // which matches YaziGenisligi.
            kursor += 6 * olcek;
        }
    }

    public byte[] Png() => PngYazici.Uret(_genislik, _yukseklik, _piksel);

    /// <summary>
    /// Counts UTF-16 chars and includes the trailing spacing column. For example "12" at scale 2
    /// gives 2 * 6 * 2 = 24.
    /// </summary>
    public static int YaziGenisligi(string metin, int olcek = 1) => metin.Length * 6 * olcek;

    /// <summary>Çok seriyli x-y grafiği: eksenler, ızgara, değer etiketleri ve seri çizgileri.</summary>
    public static byte[] XyEgrisi(IReadOnlyList<(string Etiket, IReadOnlyList<(double X, double Y)> Noktalar, (byte R, byte G, byte B) Renk)> seriler, int genislik = 620, int yukseklik = 440)
    {
        var raster = new GrafikRaster(genislik, yukseklik);
        // Series with fewer than two points cannot form a segment and are dropped. If none remain,
        // the result is a blank white PNG.
        var dolu = seriler.Where(s => s.Noktalar.Count > 1).ToList();
        if (dolu.Count == 0) return raster.Png();
        // With the default 620x440 the plot area is 542 by 394 pixels, starting at (62, 16).
        const int solPay = 62, altPay = 30, ustPay = 16, sagPay = 16;
        var genisCizim = genislik - solPay - sagPay;
        var yukseklikCizim = yukseklik - ustPay - altPay;
        var minX = dolu.Min(s => s.Noktalar.Min(n => n.X));
        var maxX = dolu.Max(s => s.Noktalar.Max(n => n.X));
        var minY = dolu.Min(s => s.Noktalar.Min(n => n.Y));
        var maxY = dolu.Max(s => s.Noktalar.Max(n => n.Y));
        // A flat range is widened by 1 so the divisions in KonumX and KonumY never divide by zero.
        if (maxX - minX < 1e-12) maxX = minX + 1;
        if (maxY - minY < 1e-12) maxY = minY + 1;
        // Axes are stretched to include zero only when all values are positive. Since this runs
        // after the widening, all X equal to 5 gives the range 0 to 6.
        if (minX > 0) minX = 0;
        if (minY > 0) minY = 0;

        for (var i = 0; i <= 4; i++)
        {
            // Integer division places the five lines at the quarters. With the defaults, i=1 gives
            // x = 62 + 542/4 = 62 + 135 = 197.
            var x = solPay + genisCizim * i / 4;
            var y = ustPay + yukseklikCizim * i / 4;
            raster.Cizgi(x, ustPay, x, ustPay + yukseklikCizim, 232, 234, 238);
            raster.Cizgi(solPay, y, solPay + genisCizim, y, 232, 234, 238);
        }
        // Drawn after the grid so the frame colour covers the grid's outer lines.
        raster.Dikdortgen(solPay, ustPay, solPay + genisCizim, ustPay + yukseklikCizim, 120, 126, 134);

        int KonumX(double v) => solPay + (int)Math.Round(genisCizim * (v - minX) / (maxX - minX));
        // Y is inverted because pixel rows grow downward, so maxY maps to ustPay and minY to the
        // bottom edge of the plot area.
        int KonumY(double v) => ustPay + (int)Math.Round(yukseklikCizim * (maxY - v) / (maxY - minY));
        foreach (var seri in dolu)
        {
            // Points are joined in list order with 2-pixel lines and are not sorted by X first.
            for (var i = 1; i < seri.Noktalar.Count; i++)
                raster.Cizgi(KonumX(seri.Noktalar[i - 1].X), KonumY(seri.Noktalar[i - 1].Y),
                    KonumX(seri.Noktalar[i].X), KonumY(seri.Noktalar[i].Y), seri.Renk.R, seri.Renk.G, seri.Renk.B, 2);
        }

        // Only the extremes of each axis are labelled. The maxX label is shifted 40 pixels left of
        // the right edge, and the minY label is raised 7 pixels, one glyph height, so it ends at
        // the bottom edge.
        raster.Yaz(solPay, ustPay + yukseklikCizim + 8, Sayi(minX), 60, 66, 74);
        raster.Yaz(solPay + genisCizim - 40, ustPay + yukseklikCizim + 8, Sayi(maxX), 60, 66, 74);
        raster.Yaz(4, ustPay, Sayi(maxY), 60, 66, 74);
        raster.Yaz(4, ustPay + yukseklikCizim - 7, Sayi(minY), 60, 66, 74);
        return raster.Png();
    }

    /// <summary>Kapalı basit çokgeni satır taramasıyla doldurur ve koyulaştırılmış renkle kenarlarını çizer.</summary>
    public void Cokgen(IReadOnlyList<(int X, int Y)> koseler, byte r, byte g, byte b)
        => Cokgen(koseler, r, g, b, true);

    public void Cokgen(IReadOnlyList<(int X, int Y)> koseler, byte r, byte g, byte b, bool kenar)
    {
        // Fewer than three vertices enclose no area, so nothing is drawn, not even an outline.
        if (koseler.Count < 3) return;
        // Only rows are clamped to the canvas here, and columns outside it are clipped later by
        // Nokta.
        var minY = Math.Max(0, koseler.Min(k => k.Y));
        var maxY = Math.Min(_yukseklik - 1, koseler.Max(k => k.Y));
        var kesisimler = new List<double>();
        for (var y = minY; y <= maxY; y++)
        {
            kesisimler.Clear();
            for (var i = 0; i < koseler.Count; i++)
            {
                var (xBas, yBas) = koseler[i];
                var (xSon, ySon) = koseler[(i + 1) % koseler.Count];
                // Horizontal edges never cross a scanline at a single x, so they are skipped, and
                // their row still gets filled between the neighbouring edges.
                if (yBas == ySon) continue;
                // The half-open test [min, max) counts a vertex shared by a rising and a falling
                // edge once. This keeps the crossing count on each row even, so the pairing below
                // stays aligned.
                if (y < Math.Min(yBas, ySon) || y >= Math.Max(yBas, ySon)) continue;
                // Linear interpolation: the edge (0,0) to (10,10) crosses row 4 at x = 0 + 4/10 *
                // 10 = 4.
                kesisimler.Add(xBas + (double)(y - yBas) / (ySon - yBas) * (xSon - xBas));
            }
            kesisimler.Sort();
            // Sorted crossings are filled pairwise (even-odd rule), with both rounded ends
            // included.
            for (var i = 0; i + 1 < kesisimler.Count; i += 2)
            {
                var bas = (int)Math.Round(kesisimler[i]);
                var son = (int)Math.Round(kesisimler[i + 1]);
                for (var x = bas; x <= son; x++) Nokta(x, y, r, g, b);
            }
        }
        if (!kenar) return;
        for (var i = 0; i < koseler.Count; i++)
        {
            var (xBas, yBas) = koseler[i];
            var (xSon, ySon) = koseler[(i + 1) % koseler.Count];
            // The outline uses 72% of each channel, so a fill of 200 gives an edge of 144,
            // truncated by the byte cast.
            Cizgi(xBas, yBas, xSon, ySon, (byte)(r * 0.72), (byte)(g * 0.72), (byte)(b * 0.72));
        }
    }

    /// <summary>
    /// Shows no decimals from 100 up, one decimal from 10 up and two below, using the culture from
    /// OrtakDil.Kultur. For example 12.345 becomes 12.3 with that culture's decimal separator.
    /// </summary>
    private static string Sayi(double b) => b.ToString(Math.Abs(b) >= 100 ? "0" : Math.Abs(b) >= 10 ? "0.0" : "0.00", OrtakDil.Kultur);
}
