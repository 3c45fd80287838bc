/*
 * Renders charts into an in-memory RGB buffer and returns them as PNG bytes from PngYazici.Uret.
 * An instance holds a width, a height and a row-major pixel array with three bytes per pixel.
 * Every drawing primitive ends in Nokta, which drops out-of-bounds pixels, so shapes may run past
 * the edges. Lines, rectangles, polygons and 5x7 bitmap text build on one another. The static
 * chart builders each create a fresh raster, map data to pixels with local scaling functions, draw
 * grid, frame, data and labels in that order, then encode.
 */
namespace KazikTemelleri.Cizim;

/// <summary>
/// Harici çizim kütüphanesi olmadan RGB bitmap üzerine çizgi, dikdörtgen, çokgen ve
/// küçük piksel yazı çizen, sonucu PNG olarak kodlayan basit raster grafik katmanı.
/// </summary>
public sealed class GrafikRaster
{
    /// <summary>
    /// Width in pixels; the constructor raises anything below 16 to 16.
    /// </summary>
    private readonly int emb;
    /// <summary>
    /// Height in pixels, clamped to at least 16 like the width.
    /// </summary>
    private readonly int emc;
    /// <summary>
    /// Row-major pixel bytes in R, G, B order; pixel (x, y) starts at index (y * width + x) * 3.
    /// </summary>
    private readonly byte[] emd;

    /// <summary>
    /// Zero or negative sizes still give a 16x16 image, and a null background fills the buffer with
    /// white.
    /// </summary>
    public GrafikRaster(int genislik, int yukseklik, (byte R, byte G, byte B)? zemin = null)
    {
        emb = Math.Max(16, genislik);
        emc = Math.Max(16, yukseklik);
        emd = new byte[emb * emc * 3];
        var d = zemin ?? (255, 255, 255);
        for (int f = 0; f < emb * emc; f++)
        {
            emd[f * 3] = d.R;
            emd[f * 3 + 1] = d.G;
            emd[f * 3 + 2] = d.B;
        }
    }

    public int Genislik => emb;
    public int Yukseklik => emc;

    public void Nokta(int x, int y, byte r, byte g, byte b)
    {
        // Out-of-range coordinates are ignored rather than thrown, which lets every other routine
        // draw shapes that run partly off the canvas.
        if (x < 0 || y < 0 || x >= emb || y >= emc) return;
        // For a 100-pixel-wide image, pixel (2, 1) starts at byte (1 * 100 + 2) * 3 = 306.
        int d = (y * emb + x) * 3;
        emd[d] = r;
        emd[d + 1] = g;
        emd[d + 2] = b;
    }

    public void Cizgi(int x0, int y0, int x1, int y1, byte r, byte g, byte b, int kalinlik = 1)
    {
        // Integer Bresenham setup: f is |dx|, i is -|dy|, h and j are the step signs, and k is the
        // running error f + i, so no floating point is involved.
        int f = Math.Abs(x1 - x0), h = x0 < x1 ? 1 : -1, i = -Math.Abs(y1 - y0), j = y0 < y1 ? 1 : -1, k = f + i;
        while (true)
        {
            // Thickness stamps a square brush from the current point toward +x and +y, so thick
            // lines sit right of and below the ideal path rather than centred on it.
            for (int l = 0; l < kalinlik; l++)
                for (int m = 0; m < kalinlik; m++)
                    Nokta(x0 + l, y0 + m, r, g, b);
            // The point is plotted before this check, so both endpoints are included and a
            // zero-length line draws a single stamp.
            if (x0 == x1 && y0 == y1) break;
            int n = 2 * k;
            // The doubled error avoids halves. From (0,0) to (3,1): f=3, i=-1, k=2. The steps are
            // n=4 (x only), then n=2 (x and y), then n=6 (x only), which plots (0,0), (1,0),
            // (2,1), (3,1).
            if (n >= i) { k += i; x0 += h; }
            if (n <= f) { k += f; y0 += j; }
        }
    }

    public void Dikdortgen(int x0, int y0, int x1, int y1, byte r, byte g, byte b, bool dolu = false)
    {
        // Filled mode normalises the corners with Min and Max, so either corner order works and
        // both edge rows and columns are included.
        if (dolu)
        {
            for (int y = Math.Min(y0, y1); y <= Math.Max(y0, y1); y++)
                for (int x = Math.Min(x0, x1); x <= Math.Max(x0, x1); x++) Nokta(x, y, r, g, b);
            return;
        }
        // The outline is four one-pixel lines; no thickness is passed through.
        Cizgi(x0, y0, x1, y0, r, g, b);
        Cizgi(x1, y0, x1, y1, r, g, b);
        Cizgi(x1, y1, x0, y1, r, g, b);
        Cizgi(x0, y1, x0, y0, r, g, b);
    }

    /// <summary>
    /// Glyph table keyed by character, case-sensitive. Each entry is seven rows of five characters,
    /// top row first, where '1' marks a lit cell.
    /// </summary>
    private static readonly Dictionary<char, string[]> eme = new()
    {
        // 5x7 şekil dizgileri
        ['0'] = new[] { "01110", "10001", "10011", "10101", "11001", "10001", "01110" },
        ['1'] = new[] { "00100", "01100", "00100", "00100", "00100", "00100", "01110" },
        ['2'] = new[] { "01110", "10001", "00001", "00010", "00100", "01000", "11111" },
        ['3'] = new[] { "11111", "00010", "00100", "00010", "00001", "10001", "01110" },
        ['4'] = new[] { "00010", "00110", "01010", "10010", "11111", "00010", "00010" },
        ['5'] = new[] { "11111", "10000", "11110", "00001", "00001", "10001", "01110" },
        ['6'] = new[] { "00110", "01000", "10000", "11110", "10001", "10001", "01110" },
        ['7'] = new[] { "11111", "00001", "00010", "00100", "01000", "01000", "01000" },
        ['8'] = new[] { "01110", "10001", "10001", "01110", "10001", "10001", "01110" },
        ['9'] = new[] { "01110", "10001", "10001", "01111", "00001", "00010", "01100" },
        ['-'] = new[] { "00000", "00000", "00000", "11111", "00000", "00000", "00000" },
        [','] = new[] { "00000", "00000", "00000", "00000", "00100", "00100", "01000" },
        ['.'] = new[] { "00000", "00000", "00000", "00000", "00000", "01100", "01100" },
        [' '] = new[] { "00000", "00000", "00000", "00000", "00000", "00000", "00000" },
        ['m'] = new[] { "00000", "00000", "11010", "10101", "10101", "10101", "10101" },
        ['k'] = new[] { "10000", "10000", "10010", "10100", "11000", "10100", "10010" },
        ['N'] = new[] { "10001", "11001", "10101", "10011", "10001", "10001", "10001" },
        ['M'] = new[] { "10001", "10101", "10101", "10101", "10001", "10001", "10001" },
        ['V'] = new[] { "10001", "10001", "10001", "10001", "10001", "01010", "00100" },
        ['y'] = new[] { "00000", "00000", "10001", "10001", "01010", "00100", "01000" },
        ['z'] = new[] { "00000", "00000", "11111", "00010", "00100", "01000", "11111" },
        ['r'] = new[] { "00000", "00000", "01110", "11000", "10000", "10000", "10000" },
        ['%'] = new[] { "11001", "11010", "00010", "00100", "01000", "10011", "10011" }
    };

    /// <summary>
    /// Each glyph advances the pen by six cells (five columns plus a gap) times the scale, so n
    /// characters span 6 * n * olcek pixels. The y argument is the top of the glyph.
    /// </summary>
    public void Yaz(int x, int y, string metin, byte r, byte g, byte b, int olcek = 1)
    {
        int cx = x;
        foreach (char ch in metin)
        {
            // Characters missing from the table still take their advance, so the following text
            // keeps its position.
            if (!eme.TryGetValue(ch, out var sekil))
            {
                cx += 6 * olcek;
                continue;
            }
            for (int satir = 0; satir < 7; satir++)
                for (int sutun = 0; sutun < 5; sutun++)
                {
                    if (sekil[satir][sutun] != '1') continue;
                    // Each lit cell becomes an olcek-by-olcek block; at scale 2 a glyph covers 10
                    // by 14 pixels.
                    for (int dx = 0; dx < olcek; dx++)
                        for (int dy = 0; dy < olcek; dy++)
                            Nokta(cx + sutun * olcek + dx, y + satir * olcek + dy, r, g, b);
                }
            cx += 6 * olcek;
        }
    }

    /// <summary>
    /// Passes width, height and the raw buffer to PngYazici.Uret.
    /// </summary>
    public byte[] Png() => PngYazici.Uret(emb, emc, emd);

    /// <summary>
    /// Derinlik eğrisi grafiği: yatay eksende konum, düşey eksende ölçüt değeri;
    /// yatay aralık sıfırı içerecek biçimde genişletilir ve sıfır çizgisi işaretlenir.
    /// </summary>
    public static byte[] DerinlikEgrisi(IReadOnlyList<(double KonumM, double ZOlcut)> egri, int genislik = 520, int yukseklik = 680, (byte R, byte G, byte B)? renk = null)
    {
        // Even with nothing to plot, a blank image of the requested size is returned.
        var yzl = new GrafikRaster(genislik, yukseklik);
        if (egri.Count < 2) return yzl.Png();
        // Margins are 70 px left for value labels, 26 top, 20 right and 34 bottom; w and h are the
        // inner plot size.
        int sol = 70, ust = 26;
        int w = genislik - sol - 20, h = yukseklik - ust - 34;
        // A null colour falls back to the default blue for each channel.
        byte rr = (renk ?? (28, 86, 148)).R, gg = (renk ?? (28, 86, 148)).G, bb = (renk ?? (28, 86, 148)).B;
        double minX = egri.Min(p => p.KonumM), maxX = egri.Max(p => p.KonumM);
        // A zero-width range is widened by one unit before zero is added, so the scale never
        // divides by zero.
        if (maxX - minX < 1e-12) maxX = minX + 1;
        // Forcing zero into the horizontal range means a curve spanning 2 to 5 is drawn over 0 to
        // 5.
        if (minX > 0) minX = 0; if (maxX < 0) maxX = 0;
        double minY = egri.Min(p => p.ZOlcut), maxY = egri.Max(p => p.ZOlcut);
        if (maxY - minY < 1e-12) maxY = minY + 1;
        // Linear map into [sol, sol + w]: with minX=0, maxX=5 and w=430, a value of 2 lands at 70
        // + 172 = 242.
        int CevirX(double v) => sol + (int)Math.Round(w * (v - minX) / (maxX - minX));
        // The vertical axis is inverted, so the largest criterion value sits on the top edge.
        int CevirY(double v) => ust + (int)Math.Round(h * (maxY - v) / (maxY - minY));

        // ızgara ve eksenler
        for (int satir = 0; satir <= 4; satir++)
        {
            // Four equal divisions from integer arithmetic; the last line falls exactly on the far
            // edge.
            int x = sol + w * satir / 4;
            yzl.Cizgi(x, ust, x, ust + h, 232, 234, 238);
            int y = ust + h * satir / 4;
            yzl.Cizgi(sol, y, sol + w, y, 232, 234, 238);
        }
        // The frame is drawn after the grid so its darker outline is not overwritten.
        yzl.Dikdortgen(sol, ust, sol + w, ust + h, 120, 126, 134);
        // sıfır çizgisi
        if (minX < 0 && maxX > 0)
        {
            // The red zero line appears only when zero lies strictly inside the range, not when it
            // is an end of the axis.
            int ssx = CevirX(0);
            yzl.Cizgi(ssx, ust, ssx, ust + h, 160, 60, 60);
        }
        // eğri
        for (int i = 1; i < egri.Count; i++)
        {
            // Points are joined in list order without sorting, so the caller's order defines the
            // path.
            int x1 = CevirX(egri[i - 1].KonumM);
            int y1 = CevirY(egri[i - 1].ZOlcut);
            int x2 = CevirX(egri[i].KonumM);
            int y2 = CevirY(egri[i].ZOlcut);
            yzl.Cizgi(x1, y1, x2, y2, rr, gg, bb, 2);
        }
        // değer açıklaması
        yzl.Yaz(sol, ust + h + 8, Say(minX), 60, 66, 74);
        // The maximum label starts 40 px left of the right edge so a few glyphs fit before the
        // margin.
        yzl.Yaz(sol + w - 40, ust + h + 8, Say(maxX), 60, 66, 74);
        yzl.Yaz(4, ust, Say(maxY), 60, 66, 74);
        yzl.Yaz(4, ust + h - 7, Say(minY), 60, 66, 74);
        return yzl.Png();
    }

    public static byte[] XyEgrisi(IReadOnlyList<(string Ad, IReadOnlyList<(double X, double Y)> Noktalar, (byte R, byte G, byte B) Renk)> seriler, int genislik = 620, int yukseklik = 440)
    {
        var yzl = new GrafikRaster(genislik, yukseklik);
        // Series with fewer than two points are dropped before the ranges are computed, so they
        // neither draw nor stretch the axes.
        var su = seriler.Where(s => s.Noktalar.Count > 1).ToList();
        if (su.Count == 0) return yzl.Png();
        int sol = 62, ust = 16, x_ = genislik - sol - 16, y_ = yukseklik - ust - 30;
        // Ranges span all remaining series together, giving every series one shared scale.
        double xMin = su.Min(s => s.Noktalar.Min(n => n.X));
        double xMaks = su.Max(s => s.Noktalar.Max(n => n.X));
        double yMin = su.Min(s => s.Noktalar.Min(n => n.Y));
        double yMaks = su.Max(s => s.Noktalar.Max(n => n.Y));
        if (xMaks - xMin < 1e-12) xMaks = xMin + 1;
        if (yMaks - yMin < 1e-12) yMaks = yMin + 1;
        // Only the minimums are pulled down to zero, so an all-negative range keeps its own upper
        // bound, unlike DerinlikEgrisi.
        if (xMin > 0) xMin = 0; if (yMin > 0) yMin = 0;
        int CevirX(double v) => sol + (int)Math.Round(x_ * (v - xMin) / (xMaks - xMin));
        int CevirY(double v) => ust + (int)Math.Round(y_ * (yMaks - v) / (yMaks - yMin));
        for (int s = 0; s <= 4; s++)
        {
            yzl.Cizgi(sol + x_ * s / 4, ust, sol + x_ * s / 4, ust + y_, 232, 234, 238);
            yzl.Cizgi(sol, ust + y_ * s / 4, sol + x_, ust + y_ * s / 4, 232, 234, 238);
        }
        yzl.Dikdortgen(sol, ust, sol + x_, ust + y_, 120, 126, 134);
        // Series are drawn in list order, so later series overwrite earlier ones where they cross;
        // the name field is not used.
        foreach (var (_, noktalar, (rr, gg, bb)) in su)
            for (int i = 1; i < noktalar.Count; i++)
            {
                int x1 = CevirX(noktalar[i - 1].X);
                int y1 = CevirY(noktalar[i - 1].Y);
                int x2 = CevirX(noktalar[i].X);
                int y2 = CevirY(noktalar[i].Y);
                yzl.Cizgi(x1, y1, x2, y2, rr, gg, bb, 2);
            }
        yzl.Yaz(sol, ust + y_ + 8, Say(xMin), 60, 66, 74);
        yzl.Yaz(sol + x_ - 40, ust + y_ + 8, Say(xMaks), 60, 66, 74);
        yzl.Yaz(4, ust, Say(yMaks), 60, 66, 74);
        yzl.Yaz(4, ust + y_ - 7, Say(yMin), 60, 66, 74);
        return yzl.Png();
    }

    public static byte[] PmBulutu(IReadOnlyList<(double N, double M)> zarf, IReadOnlyList<(double N, double M)>? talepler, int genislik = 620, int yukseklik = 460)
    {
        var yzl = new GrafikRaster(genislik, yukseklik);
        if (zarf is null || zarf.Count < 2) return yzl.Png();
        const int sol = 66, ust = 16;
        int gen = genislik - sol - 18;
        int yuk = yukseklik - ust - 30;
        // The horizontal extent is the largest envelope moment, raised to the largest absolute
        // demand moment if demands exist, then padded by 8%.
        double enMaksM = zarf.Max(t => t.M);
        if (talepler is not null && talepler.Count > 0)
            enMaksM = Math.Max(enMaksM, talepler.Max(t => Math.Abs(t.M)));
        // A zero or negative maximum falls back to 1, so CevirX never divides by zero.
        if (enMaksM < 1e-9) enMaksM = 1.0;
        enMaksM *= 1.08;
        // Mmin and Mmax hold the range of axial force N across the envelope and the demands, not
        // moments.
        double Mmin = zarf.Min(z => z.N), Mmax = zarf.Max(z => z.N);
        if (talepler is not null && talepler.Count > 0)
        {
            Mmin = Math.Min(Mmin, talepler.Min(t => t.N));
            Mmax = Math.Max(Mmax, talepler.Max(t => t.N));
        }
        if (Mmax - Mmin < 1e-9) Mmax = Mmin + 1;
        // Padding is 6% per side: a range of 0 to 1000 becomes -60 to 1060.
        double paym = (Mmax - Mmin) * 0.06;
        Mmin -= paym; Mmax += paym;

        // Moments are plotted by absolute value from the left edge, so positive and negative
        // moments fall on the same side.
        int CevirX(double m) => sol + (int)Math.Round(gen * Math.Abs(m) / enMaksM);
        int CevirY(double Nn) => ust + (int)Math.Round(yuk * (Mmax - Nn) / (Mmax - Mmin));

        for (int satir = 0; satir <= 4; satir++)
        {
            yzl.Cizgi(sol + gen * satir / 4, ust, sol + gen * satir / 4, ust + yuk, 232, 234, 238);
            yzl.Cizgi(sol, ust + yuk * satir / 4, sol + gen, ust + yuk * satir / 4, 232, 234, 238);
        }
        yzl.Dikdortgen(sol, ust, sol + gen, ust + yuk, 120, 126, 134);
        if (Mmin < 0 && Mmax > 0)
            yzl.Cizgi(sol, CevirY(0), sol + gen, CevirY(0), 150, 150, 158);

        // The envelope is drawn as a polyline in list order. Horizontal segments from zero moment
        // then close it to the N axis at its first and last points.
        for (int i = 1; i < zarf.Count; i++)
            yzl.Cizgi(CevirX(zarf[i - 1].M), CevirY(zarf[i - 1].N), CevirX(zarf[i].M), CevirY(zarf[i].N), 20, 60, 150, 2);
        yzl.Cizgi(CevirX(0), CevirY(zarf[0].N), CevirX(zarf[0].M), CevirY(zarf[0].N), 20, 60, 150, 2);
        yzl.Cizgi(CevirX(0), CevirY(zarf[^1].N), CevirX(zarf[^1].M), CevirY(zarf[^1].N), 20, 60, 150, 2);

        if (talepler is not null && talepler.Count > 0)
            foreach (var (N, M) in talepler)
            {
                // Each demand becomes a filled disc of radius 3 (dx² + dy² ≤ 9), green when
                // ZarfinIcinde accepts it and red otherwise.
                bool icinde = ZarfinIcinde(zarf, N, M);
                var r = icinde ? ((byte)27, (byte)120, (byte)62) : ((byte)190, (byte)25, (byte)25);
                int sx = CevirX(M), sy = CevirY(N);
                for (int dx = -3; dx <= 3; dx++)
                    for (int dy = -3; dy <= 3; dy++)
                        if (dx * dx + dy * dy <= 9) yzl.Nokta(sx + dx, sy + dy, r.Item1, r.Item2, r.Item3);
            }

        yzl.Yaz(sol, ust + yuk + 8, "M KN.M", 60, 66, 74);
        yzl.Yaz(sol + gen - 46, ust + yuk + 8, Say(enMaksM), 60, 66, 74);
        yzl.Yaz(4, ust, Say(Mmax), 60, 66, 74);
        yzl.Yaz(4, ust + yuk - 7, Say(Mmin), 60, 66, 74);
        return yzl.Png();
    }

    /// <summary>
    /// Verilen eksenel kuvvette zarfın moment sınırını doğrusal ara değerle bulur ve
    /// talebin mutlak momentinin bu sınırı aşıp aşmadığını döndürür.
    /// </summary>
    public static bool ZarfinIcinde(IReadOnlyList<(double N, double M)> zarf, double nKn, double mKnM)
    {
        // With fewer than two envelope points, no demand counts as inside.
        if (zarf is null || zarf.Count < 2) return false;
        // zarf[0].N and zarf[^1].N are used as the lower and upper bounds with a 1e-9 tolerance,
        // which requires points in ascending N.
        if (nKn < zarf[0].N - 1e-9 || nKn > zarf[^1].N + 1e-9) return false;
        double sinir;
        // Just outside either end, within the tolerance, the end moment is used directly.
        if (nKn <= zarf[0].N) sinir = zarf[0].M;
        else if (nKn >= zarf[^1].N) sinir = zarf[^1].M;
        else
        {
            sinir = zarf[^1].M;
            // Finds the first point with N at or above the demand and interpolates from its
            // predecessor. Points (0,100) and (200,60) with N=50 give oran 0.25 and a limit of 90.
            for (int i = 1; i < zarf.Count; i++)
            {
                if (zarf[i].N < nKn) continue;
                var (n0, m0) = zarf[i - 1];
                var (n1, m1) = zarf[i];
                // Math.Max keeps the division finite when two consecutive points share the same N.
                double oran = (nKn - n0) / Math.Max(1e-12, n1 - n0);
                sinir = m0 + (m1 - m0) * oran;
                break;
            }
        }
        // The absolute moment is compared, so a demand of -80 against a limit of 90 counts as
        // inside.
        return Math.Abs(mKnM) <= sinir + 1e-9;
    }

    /// <summary>
    /// Decimals shrink as magnitude grows: under 10 gets three, 10 to 100 gets two, and larger
    /// values get the culture's default. Every '.' then becomes ','.
    /// </summary>
    private static string Say(double d) => (Math.Abs(d) >= 100 ? d.ToString("N") : Math.Abs(d) >= 10 ? d.ToString("N2") : d.ToString("N3")).Replace('.', ',');

    /// <summary>
    /// Basit 3B sahne çizimi: döndürme, ölçekleme, paralel izdüşüm ve yüzlerin derinliğe göre sıralanması.
    /// Ölçek adı varsa sağ tarafa renk skalası bandı eklenir.
    /// </summary>
    public static byte[] Sahne(KazikTemelleri.Plan.UcBoyutSahnesi sahne, int genislik = 720, int yukseklik = 540, double azimutDerece = 35, double egimDerece = 24)
    {
        var yzl = new GrafikRaster(genislik, yukseklik);
        // A scene reporting Var as false yields a blank canvas.
        if (!sahne.Var) return yzl.Png();
        double az = azimutDerece * Math.PI / 180.0, egim = egimDerece * Math.PI / 180.0;
        // D is the horizontal screen coordinate after rotating about the vertical axis. Y tilts
        // the rotated depth by the elevation and subtracts Z so higher points move up. derinlik is
        // used only for sorting.
        double D(KazikTemelleri.Plan.Nk3 d) => d.X * Math.Cos(az) - d.Y * Math.Sin(az);
        double Y(KazikTemelleri.Plan.Nk3 d) => (d.X * Math.Sin(az) + d.Y * Math.Cos(az)) * Math.Sin(egim) - d.Z * Math.Cos(egim);
        double derinlik(KazikTemelleri.Plan.Nk3 d) => (d.X * Math.Sin(az) + d.Y * Math.Cos(az)) * Math.Cos(egim) + d.Z * Math.Sin(egim);

        // Bounding box of all projected corners, used to fit the scene into the canvas.
        double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
        foreach (var y in sahne.Yuzler)
            foreach (var k in y.Koseler)
            {
                double px = D(k), py = Y(k);
                minX = Math.Min(minX, px); maxX = Math.Max(maxX, px);
                minY = Math.Min(minY, py); maxY = Math.Max(maxY, py);
            }
        // Reserves 74 px on the right for the colour band when a scale name is set, otherwise 10.
        int skalaGen = sahne.SkalaAdi.Length > 0 ? 74 : 10;
        int w = genislik - skalaGen - 24, h = yukseklik - 24;
        // One uniform factor, taken from the tighter axis, keeps proportions. The drawing is
        // anchored 12 px from the top-left rather than centred.
        double olcekF = Math.Min(w / Math.Max(1e-9, maxX - minX), h / Math.Max(1e-9, maxY - minY));
        int Cx(double v) => 12 + (int)Math.Round((v - minX) * olcekF);
        int Cy(double v) => 12 + (int)Math.Round((v - minY) * olcekF);

        // Painter's order: faces sorted by ascending mean depth are drawn first, and faces with
        // larger derinlik overwrite them. Faces without corners sort as depth 0.
        foreach (var y in sahne.Yuzler.OrderBy(yuz => yuz.Koseler.Length != 0 ? yuz.Koseler.Average(derinlik) : 0))
        {
            if (y.Koseler.Length < 3) continue;
            var px = y.Koseler.Select(k => (Cx(D(k)), Cy(Y(k)))).ToList();
            yzl.Cokgen(px, (byte)y.R, (byte)y.G, (byte)y.B);
        }

        if (sahne.SkalaAdi.Length > 0)
        {
            // x2 is the colour band height in pixels.
            int sol = genislik - skalaGen + 8, ust = 30, x2 = yukseklik - 24 - 36;
            for (int satir = 0; satir < x2; satir++)
            {
                // Row 0 maps to 1.0 and the last row to 0.0, so the top of the band matches
                // SkalaEnCok. The second argument is fixed at 20 here, where Harita passes its
                // renkBandi.
                var (r, g, b) = RadyeHarita.OturmaRenkRgb(1.0 - (double)satir / Math.Max(1, x2 - 1), 20);
                yzl.Cizgi(sol, ust + satir, sol + 16, ust + satir, (byte)r, (byte)g, (byte)b);
            }
            yzl.Dikdortgen(sol, ust, sol + 16, ust + x2, 120, 126, 134);
            yzl.Yaz(sol, ust - 10, Say(sahne.SkalaEnCok), 60, 66, 74);
            yzl.Yaz(sol, ust + x2 + 4, Say(sahne.SkalaEnAz), 60, 66, 74);
        }
        return yzl.Png();
    }

    /// <summary>Çokgeni yatay tarama çizgileriyle doldurur, kenarlarını daha koyu tonla çizer.</summary>
    public void Cokgen(IReadOnlyList<(int X, int Y)> koseler, byte r, byte g, byte b)
    {
        if (koseler.Count < 3) return;
        // Scan rows are clipped to the image height up front; horizontal clipping is left to
        // Nokta.
        int minY = Math.Max(0, koseler.Min(k => k.Y)), maxY = Math.Min(emc - 1, koseler.Max(k => k.Y));
        var aralik = new List<double>();
        for (int y = minY; y <= maxY; y++)
        {
            aralik.Clear();
            for (int k = 0; k < koseler.Count; k++)
            {
                var (x1, y1) = koseler[k];
                var (x2, y2) = koseler[(k + 1) % koseler.Count];
                // Horizontal edges are skipped, and each edge covers its lower y but not its upper
                // y. A vertex shared by two edges is therefore counted once, and crossings come in
                // pairs.
                if (y1 == y2 || y < Math.Min(y1, y2) || y >= Math.Max(y1, y2)) continue;
                // Crossing x by linear interpolation: edge (0,0)-(10,10) at row 4 gives x = 4.
                aralik.Add(x1 + (double)(y - y1) / (y2 - y1) * (x2 - x1));
            }
            aralik.Sort();
            // Sorted crossings are filled pairwise (even-odd rule); an unpaired last crossing is
            // ignored.
            for (int i2 = 0; i2 + 1 < aralik.Count; i2 += 2)
            {
                int x1 = (int)Math.Round(aralik[i2]), x2 = (int)Math.Round(aralik[i2 + 1]);
                for (int x = x1; x <= x2; x++) Nokta(x, y, r, g, b);
            }
        }
        for (int i2 = 0; i2 < koseler.Count; i2++)
        {
            var (x1, y1) = koseler[i2];
            var (x2, y2) = koseler[(i2 + 1) % koseler.Count];
            // Edges use 72% of each channel, so 200 becomes 144.
            Cizgi(x1, y1, x2, y2, (byte)(r * 0.72), (byte)(g * 0.72), (byte)(b * 0.72));
        }
    }

    /// <summary>
    /// Oturma haritası: ızgara hücrelerini değere göre renklendirir, sağa renk skalası ekler;
    /// hesaplanmış bir açısal distorsiyon varsa iki noktası arasındaki çizgiyi ve değerini işaretler.
    /// </summary>
    public static byte[] Harita(double[,] deger, bool[,] aktif, int hedefGenislik = 620, int renkBandi = 20, KazikTemelleri.Hesap.DistorsiyonSonucu? distorsiyon = null, double x0M = 0, double y0M = 0, double dxM = 0, double dyM = 0)
    {
        // The first dimension runs along x and the second along y.
        int n = deger.GetLength(0), m = deger.GetLength(1);
        // Grids smaller than 2x2 return a blank 64x64 image.
        if (n < 2 || m < 2) return new GrafikRaster(64, 64).Png();

        // Cell size is the target width divided by the first dimension, at least 2 px: 620 over 50
        // gives 12.
        int hucreNoktaM = Math.Max(2, hedefGenislik / n);
        int solPay = 10, gen = n * hucreNoktaM + 90, yuk = m * hucreNoktaM + 40;
        var yzl = new GrafikRaster(gen, yuk);
        double enAz = double.MaxValue, enCok = double.MinValue;
        // The value range covers only active cells; a null aktif treats every cell as active.
        for (int i = 0; i < n; i++) for (int j = 0; j < m; j++)
            { if (aktif is not null && !aktif[i, j]) continue; enAz = Math.Min(enAz, deger[i, j]); enCok = Math.Max(enCok, deger[i, j]); }
        // With no active cells enAz stays above enCok, so the range falls back to 0 to 1.
        if (enAz > enCok) { enAz = 0; enCok = 1; }
        // Flat data widens by 1e-12, so normalisation stays finite and every active cell maps to
        // 0.
        if (enCok - enAz < 1e-12) enCok = enAz + 1e-12;

        for (int i = 0; i < n; i++)
            for (int j = 0; j < m; j++)
            {
                // j is flipped so j=0 is the bottom row: with m=10 and 12 px cells, j=0 is drawn
                // at y = 10 + 108 = 118.
                int x = solPay + i * hucreNoktaM, y = solPay + (m - 1 - j) * hucreNoktaM;
                // Inactive cells are painted light grey and skip colour mapping.
                if (aktif is not null && !aktif[i, j]) { yzl.Dikdortgen(x, y, x + hucreNoktaM - 1, y + hucreNoktaM - 1, 238, 238, 240, dolu: true); continue; }
                var (r, g, b) = RadyeHarita.OturmaRenkRgb((deger[i, j] - enAz) / (enCok - enAz), renkBandi);
                yzl.Dikdortgen(x, y, x + hucreNoktaM - 1, y + hucreNoktaM - 1, (byte)r, (byte)g, (byte)b, dolu: true);
            }

        // The colour bar sits 12 px right of the last cell column and spans the grid height.
        int solPayY = solPay + n * hucreNoktaM + 12;
        int hucreY = m * hucreNoktaM;
        for (int satir = 0; satir < hucreY; satir++)
        {
            // The top row maps to 1.0, so the bar reads from enCok at the top to enAz at the
            // bottom.
            var (r, g, b) = RadyeHarita.OturmaRenkRgb(1.0 - (double)satir / Math.Max(1, hucreY - 1), renkBandi);
            yzl.Cizgi(solPayY, solPay + satir, solPayY + 16, solPay + satir, (byte)r, (byte)g, (byte)b);
        }
        yzl.Yaz(solPayY + 20, solPay, Say(enCok), 60, 66, 74);
        yzl.Yaz(solPayY + 20, solPay + hucreY - 7, Say(enAz), 60, 66, 74);

        // The marker is drawn only when the result has Hesaplandi set and both grid spacings are
        // positive, because X and Y divide by them.
        if (distorsiyon is { Hesaplandi: true } d && dxM > 1e-9 && dyM > 1e-9)
        {
            // Converts metres with the same origin and flipped y as the cells: x0M lands on the
            // left edge of column 0 and y0M on the top edge of the bottom row.
            int X(double v) => solPay + (int)Math.Round((v - x0M) / dxM * hucreNoktaM);
            int Y(double v) => solPay + (int)Math.Round((m - 1 - (v - y0M) / dyM) * hucreNoktaM);
            int x1p = X(d.X1M), y1p = Y(d.Y1M), x2p = X(d.X2M), y2p = Y(d.Y2M);
            // Five white one-pixel lines offset vertically form a halo, so the dark line stays
            // visible over any cell colour.
            for (int o = -2; o <= 2; o++) yzl.Cizgi(x1p, y1p + o, x2p, y2p + o, 255, 255, 255);
            yzl.Cizgi(x1p, y1p, x2p, y2p, 20, 20, 24, 2);
            // Endpoints get 7x7 squares. The β label then sits about 30 px left of the midpoint,
            // kept at least 2 px from the top and left and 80 px from the right edge.
            foreach (var (px, py) in new[] { (x1p, y1p), (x2p, y2p) })
                yzl.Dikdortgen(px - 3, py - 3, px + 3, py + 3, 20, 20, 24, dolu: true);
            // ters beta yazısı
            yzl.Yaz(Math.Min(Math.Max(2, (x1p + x2p) / 2 - 30), yzl.Genislik - 80), Math.Max(2, (y1p + y2p) / 2 - 12), "\u03B2=" + Say(d.TersBeta), 20, 20, 24);
        }
        return yzl.Png();
    }
}
