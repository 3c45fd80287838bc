/*
 * Turns pages of drawing commands into one R12 DXF text and can save it in Turkish code page 1254.
 * Uret creates one instance per call, sets the horizontal page offset before each page, and passes
 * every command to Yaz. Yaz flips Y from page-down to DXF-up, records the layer, and appends LINE,
 * POLYLINE, SOLID, TEXT or CIRCLE records to a shared entity buffer. Tara expands hatch commands
 * into many small entities inside the hatch rectangle. Bitir wraps the buffer with the header, a
 * style table and a layer table built from the recorded layers, so it must run after every command
 * is written. KesitPaftasi maps section stations and elevations to page millimetres using its two
 * scales.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;

namespace VeriRaporu.Cizim;

/// <summary>
/// Çizim komutlarını AutoCAD'in açtığı R12 DXF metnine çevirir. Bağımlılığı yoktur ve yalnızca metin üretir.
/// Sayfalar, aralarında 10 mm boşluk bırakılarak yan yana dizilir. Tüm çizim XY düzlemindedir (Z = 0).
/// </summary>
public sealed class DxfLogYazici
{
    /// <summary>
    /// The same name goes into the STYLE table and into code 7 of every TEXT, so the two always
    /// match.
    /// </summary>
    public const string YaziStili = "VRYAZI";

    /// <summary>
    /// Entity records collect here in the order the commands arrive, and Bitir copies this buffer
    /// unchanged into the ENTITIES section.
    /// </summary>
    private readonly StringBuilder entiteler = new();
    /// <summary>
    /// Distinct layer names, compared ordinally, so names that differ only in case become separate
    /// LAYER records in Bitir.
    /// </summary>
    private readonly HashSet<string> katmanlar = new(StringComparer.Ordinal);
    /// <summary>
    /// Horizontal shift in mm for the page being written. Dx adds it to every X, and Tara adds it
    /// directly.
    /// </summary>
    private double ofsetMm;

    /// <summary>
    /// Invariant culture keeps '.' as the decimal separator whatever the machine locale, which DXF
    /// readers expect.
    /// </summary>
    private static readonly CultureInfo K = CultureInfo.InvariantCulture;

    public static string Uret(IReadOnlyList<CizimSayfasi> sayfalar)
    {
        // A fresh instance per call means the entity buffer and the layer set never carry over
        // between calls.
        var y = new DxfLogYazici();
        double ofset = 0;
        for (var s = 0; s < sayfalar.Count; s++)
        {
            // The offset is the sum of the widths of all earlier pages, each plus the 10 mm gap.
            // Example: with 210 mm pages, page 2 starts at x = 440.
            y.ofsetMm = ofset;
            // The page height goes with each command because the Y flip depends on the height of
            // the page being drawn.
            foreach (var k in sayfalar[s].Komutlar)
                y.Yaz(k, sayfalar[s].YukseklikMm);
            ofset += sayfalar[s].GenislikMm + 10;
        }
        // The header and tables are written only now, once the layer set holds every layer used.
        return y.Bitir();
    }

    public static void Kaydet(string yol, IReadOnlyList<CizimSayfasi> sayfalar)
        => OrtakDosyaYaz.Metin(yol, Uret(sayfalar), DxfKodlamasi);

    /// <summary>DXF dosyasının yazıldığı Türkçe Windows kod sayfası (1254).</summary>
    public static Encoding DxfKodlamasi
    {
        get
        {
            // On .NET, code page 1254 cannot be looked up until the code-pages provider is
            // registered, so registration comes before each lookup.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // This instance uses the default fallback, unlike the exception-throwing one built in
            // DxfMetni.
            return Encoding.GetEncoding(1254);
        }
    }

    /// <summary>
    /// Metni DXF TEXT varlığına yazılabilir hale getirir. 1254 kod sayfasında karşılığı olmayan
    /// karakterler kaçış dizisine çevrilir.
    /// </summary>
    public static string DxfMetni(string s)
    {
        // Null input yields empty text instead of an exception.
        var b = s ?? string.Empty;
        // The TurkceDil text-flow constants are applied before the encoding test: this sequence is
        // replaced, and the next one is removed.
        b = b.Replace(TurkceDil.DxfHarfAkışi.SatirDegisimi, TurkceDil.DxfHarfAkışi.SatirAralika);
        b = b.Replace(TurkceDil.DxfHarfAkışi.KomutCagrmaUyarinca, string.Empty);
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // The exception fallback makes an unencodable character raise EncoderFallbackException,
        // and the loop below tests each character that way.
        var hedef = Encoding.GetEncoding(1254,
            EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
        var sb = new StringBuilder(b.Length);
        foreach (var ch in b)
        {
            // Characters below 128 are copied without an encoding test.
            if (ch < 128) { sb.Append(ch); continue; }
            try
            {
                // The bytes are discarded; only whether the call throws matters.
                hedef.GetBytes(new[] { ch });
                sb.Append(ch);
            }
            catch (EncoderFallbackException)
            {
                // An unencodable character becomes the TurkceDil escape prefix followed by its
                // UTF-16 code, formatted with TurkceDil's format string.
                sb.Append(TurkceDil.DxfHarfAkışi.KaçisBaslik)
                  .Append(((int)ch).ToString(TurkceDil.DxfHarfAkışi.KaçisKodOkunuslamaHicbelmesi, CultureInfo.InvariantCulture));
            }
        }
        return sb.ToString();
    }

    /// <summary>DXF başlık bölümü: R12 sürümü ve çizim birimi ($INSUNITS).</summary>
    public static string DxfBaslik(int insunits)
        => $"  0\nSECTION\n  2\nHEADER\n  9\n$ACADVER\n  1\nAC1009\n  9\n$INSUNITS\n 70\n{insunits}\n  0\nENDSEC\n";

    /// <summary>Metinlerin kullandığı yazı stilini tanımlayan STYLE tablosu.</summary>
    public static string StilTablosu()
        => $"  0\nTABLE\n  2\nSTYLE\n 70\n1\n  0\nSTYLE\n  2\n{YaziStili}\n 70\n0\n40\n0\n41\n0\n50\n0\n" +
           "  0\nENDTAB\n";

    /// <summary>Sayıyı kültürden bağımsız, en çok iki ondalıkla yazar.</summary>
    private static string Sayi(double b) => b.ToString("0.##", K);

    private void Yaz(CizimKomutu k, double sayfaYukseklikMm)
    {
        // Example: on a 297 mm high page, a point at page y 20 becomes DXF y 277, and its X gains
        // the current page offset.
        double Dx(double v) => v + ofsetMm;
        double Dy(double v) => sayfaYukseklikMm - v;   // DXF'te Y ekseni yukarı doğru artar
        // Commands on the _BILGI layer produce no entity and are kept out of the layer table.
        if (k.Katman == "_BILGI") return;
        // The layer is recorded before the switch, so a command that writes nothing, such as a
        // TaramaCokgen with five points, still adds its layer.
        katmanlar.Add(k.Katman);

        switch (k)
        {
            case Cizgi c:
                {
                    if (c.Kesikli) KesikliCizgi(c.Katman, Dx(c.X1), Dy(c.Y1), Dx(c.X2), Dy(c.Y2), c.Renk);
                    else ECizgi(c.Katman, Dx(c.X1), Dy(c.Y1), Dx(c.X2), Dy(c.Y2), c.Renk);
                    break;
                }
            case TaramaCokgen tc:
                {
                    // Only triangles and quadrilaterals are filled; other point counts write
                    // nothing.
                    if (tc.Noktalar.Count is 3 or 4)
                    {
                        var pts = tc.Noktalar.Select(n => (Dx(n.X), Dy(n.Y))).ToList();
                        // The integer from Ek6Lejant.Aci for the legend entry's RenkAdi becomes
                        // the SOLID colour code 62. A missing entry passes a null RenkAdi.
                        int aci = Ek6Lejant.Aci(Ek6Lejant.Bul(tc.LejantId)?.RenkAdi);
                        if (pts.Count == 3)
                            Doldur(tc.Katman, pts[0].Item1, pts[0].Item2, pts[1].Item1, pts[1].Item2,
                                   pts[2].Item1, pts[2].Item2, aci);
                        else
                            Doldur(tc.Katman, pts, aci);
                    }
                    break;
                }
            case Dikdortgen d:
                {
                    // G is the width and Y2 the height. The fill's RGB becomes a colour index
                    // through DxfRenk.
                    if (d.Dolgu is { } dd)
                        Doldur(d.Katman, Dx(d.X), Dy(d.Y), Dx(d.X + d.G), Dy(d.Y + d.Y2), DxfRenk(dd));
                    // The frame is appended after the fill, so it follows the SOLID in entity
                    // order.
                    if (d.Cerceve) CerceveCiz(d.Katman, Dx(d.X), Dy(d.Y), Dx(d.X + d.G), Dy(d.Y + d.Y2));
                    break;
                }
            // Horizontal text passes Y plus its height to the flip, so the command's Y marks the
            // top of the text while DXF places it at the base. Example: Y 20, height 3, page 297
            // gives DXF y 274. Vertical text is rotated 90° and uses Y as given.
            case Yazi y: Yazi(y.Katman, Dx(y.X), Dy(y.Y + (y.Dikey ? 0 : y.YukseklikMm)), y.YukseklikMm, y.Metin, y.Hiza, y.Dikey ? 90 : 0); break;
            case Tarama t:
                // The background SOLID is written first, and Tara then adds the pattern entities
                // after it.
                Doldur(t.Katman, Dx(t.X), Dy(t.Y), Dx(t.X + t.G), Dy(t.Y + t.Yk), Ek6Lejant.Aci(Ek6Lejant.Bul(t.LejantId)?.RenkAdi));
                Tara(t, sayfaYukseklikMm);
                break;
            case Cokgen cp:
                {
                    // The dashed branch draws only segments between consecutive points, with no
                    // segment back to the first point. Cercevesiz is checked only in the
                    // non-dashed branch.
                    if (cp.Kesikli)
                    {
                        for (int i = 0; i + 1 < cp.Noktalar.Count; i++)
                            KesikliCizgi(cp.Katman, Dx(cp.Noktalar[i].X), Dy(cp.Noktalar[i].Y), Dx(cp.Noktalar[i + 1].X), Dy(cp.Noktalar[i + 1].Y), cp.Renk);
                    }
                    else if (!cp.Cercevesiz) Cokgen(cp.Katman, cp.Noktalar.Select(n => (Dx(n.X), Dy(n.Y))).ToList(), cp.Kapali, cp.Renk);
                    // A four-point fill is written only when Alfa is 255, while a three-point fill
                    // is written at any alpha.
                    if (cp.Dolgu is { } cr && cp.Noktalar.Count == 4 && cp.Alfa == 255)
                        Doldur(cp.Katman, cp.Noktalar.Select(n => (Dx(n.X), Dy(n.Y))).ToList(), DxfRenk(cr));
                    if (cp.Dolgu is { } c3 && cp.Noktalar.Count == 3)
                        Doldur(cp.Katman, Dx(cp.Noktalar[0].X), Dy(cp.Noktalar[0].Y), Dx(cp.Noktalar[1].X), Dy(cp.Noktalar[1].Y), Dx(cp.Noktalar[2].X), Dy(cp.Noktalar[2].Y), DxfRenk(c3));
                    break;
                }
            // Only the centre is shifted and flipped. The radius RMm is written as given, with no
            // colour code.
            case Daire da: entiteler.Append("  0\nCIRCLE\n  8\n").Append(da.Katman)
                .Append("\n 10\n").Append(Sayi(Dx(da.X))).Append("\n 20\n").Append(Sayi(Dy(da.Y)))
                .Append("\n 40\n").Append(Sayi(da.RMm)).Append('\n'); break;
        }
    }

    /// <summary>
    /// Litoloji taramasını, lejanttaki desene göre tek tek çizgi, nokta, daire ve çoklu çizgi
    /// varlıkları olarak tarama alanının içine yazar.
    /// </summary>
    private void Tara(Tarama t, double sayfaYukseklikMm)
    {
        // The legend entry's Kod selects the pattern: d.Cins chooses the case below and d.AralikMm
        // gives the row spacing.
        var d = Ek6Lejant.Desen(Ek6Lejant.Bul(t.LejantId)?.Kod);

        // Tara does not use Dx and Dy, so it repeats the page shift here and the Y flip below.
        double minX = t.X + ofsetMm;
        double maxX = t.X + t.G + ofsetMm;

        // After the flip, minY holds the upper DXF edge and maxY the lower one. Example: page 297,
        // Y 50, Yk 20 gives minY 247 and maxY 227, and the loops climb from maxY while below minY.
        double minY = sayfaYukseklikMm - t.Y;
        double maxY = sayfaYukseklikMm - (t.Y + t.Yk);

        double ara = d.AralikMm;

        switch (d.Cins)
        {
            case TaramaCinsi.Yatay:
            case TaramaCinsi.KisaYatay:
                // Rows start half a spacing above the lower edge. With spacing 2 between 227 and
                // 247, rows fall at 228, 230, … 246.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                {
                    // Full rows are inset 0.3 mm on each side. Short rows are 2 mm dashes every 4
                    // mm, starting 0.5 mm in, and a dash that would pass the right edge is
                    // dropped.
                    if (d.Cins == TaramaCinsi.Yatay) ECizgi(t.Katman, minX + .3, yy, maxX - .3, yy);
                    else for (double x = minX + .5; x + 2 < maxX; x += 4) ECizgi(t.Katman, x, yy, x + 2, yy);
                }
                break;
            case TaramaCinsi.NoktaCizgi:
                // Each 3 mm step draws a 1.5 mm dash plus a short point 2.2 mm from the step's
                // start.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                    for (double x = minX + .5; x + 1.5 < maxX; x += 3) { ECizgi(t.Katman, x, yy, x + 1.5, yy); Nokta(t.Katman, x + 2.2, yy); }
                break;
            case TaramaCinsi.Nokta:
                // A grid of points at the pattern spacing, each offset half a spacing from the
                // lower and left edges.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                    for (double x = minX + ara / 2; x < maxX; x += ara) Nokta(t.Katman, x, yy);
                break;
            case TaramaCinsi.Daire:
                // Same grid as the point pattern, but each mark is a circle of radius 0.1 mm.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                    for (double x = minX + ara / 2; x < maxX; x += ara)
                        entiteler.Append("  0\nCIRCLE\n  8\n").Append(t.Katman)
                            .Append("\n 10\n").Append(Sayi(x)).Append("\n 20\n").Append(Sayi(yy)).Append("\n 40\n0.1\n");
                break;
            case TaramaCinsi.Tugla:
                {
                    int s = 0;
                    // Brick rows start exactly on the lower edge, and s counts rows so the joints
                    // alternate.
                    for (double yy = maxY; yy < minY; yy += ara, s++)
                    {
                        ECizgi(t.Katman, minX, yy, maxX, yy);
                        double k = (s % 2) * ara;
                        // Joints are spaced 2×ara apart, shifted by ara on odd rows, and cut at
                        // the upper edge. With ara 3, even rows have joints at minX, minX+6, … and
                        // odd rows at minX+3, minX+9, …
                        for (double x = minX + k; x < maxX; x += 2 * ara) ECizgi(t.Katman, x, yy, x, Math.Min(yy + ara, minY));
                    }
                    break;
                }
            case TaramaCinsi.Egik:
            case TaramaCinsi.EgikCift:
                // k is where a slope +1 line meets the lower edge. Starting one rectangle height
                // left of minX lets lines that begin outside still cross the bottom-left corner
                // region.
                for (double k = minX - (minY - maxY); k < maxX; k += ara) Cizgi(t.Katman, k, minX, maxX, maxY, minY, +1);
                // Slope −1 lines run past maxX by one height so that lines meeting the lower edge
                // beyond the right side still cross the rectangle.
                if (d.Cins == TaramaCinsi.EgikCift) for (double k = minX; k < maxX + (minY - maxY); k += ara) Cizgi(t.Katman, k, minX, maxX, maxY, minY, -1);
                break;
            case TaramaCinsi.Dalga:
                // Each wave is an open three-point polyline, 2 mm wide with a 0.6 mm peak,
                // repeated every 4 mm.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                    for (double x = minX + .3; x + 2 < maxX; x += 4) Cokgen(t.Katman, new (double, double)[] { (x, yy), (x + 1, yy + .6), (x + 2, yy) }, false);
                break;
            case TaramaCinsi.Cim:
                // Each tuft is a 1 mm vertical stem plus two strokes that start 0.6 mm to each
                // side and 0.4 mm up, meeting at the stem's top. Tufts repeat every 3 mm.
                for (double yy = maxY + ara / 2; yy < minY; yy += ara)
                    for (double x = minX + 1; x + 1 < maxX; x += 3) { ECizgi(t.Katman, x, yy, x, yy + 1); ECizgi(t.Katman, x - .6, yy + .4, x, yy + 1); ECizgi(t.Katman, x + .6, yy + .4, x, yy + 1); }
                break;
        }
    }

    /// <summary>Eğik tarama çizgisini dikdörtgenin sınırlarına kırpıp yazar.</summary>
    private void Cizgi(string katman, double kx, double y1, double y2, double y3, double y4, int egim)
    {
        // Here y1 and y2 are the left and right X edges, and y3 and y4 the lower and upper Y
        // edges. The line passes through (kx, y3) with slope egim.
        var noktalar = new List<(double X, double Y)>();
        foreach (var xk in new[] { y1, y2 })
        {
            // Crossings with the two vertical edges are kept only if they fall within the Y range,
            // with a 1e-9 tolerance.
            double yt = y3 + egim * (xk - kx);
            if (yt >= y3 - 1e-9 && yt <= y4 + 1e-9) noktalar.Add((xk, yt));
        }
        foreach (var yk in new[] { y3, y4 })
        {
            // Crossings with the two horizontal edges are kept only if they fall within the X
            // range.
            double xt = kx + egim * (yk - y3);
            if (xt >= y1 - 1e-9 && xt <= y2 + 1e-9) noktalar.Add((xt, yk));
        }
        if (noktalar.Count >= 2)
        {
            // Example: X 0..10, Y 0..5, kx 2, slope +1. The vertical edges give y −2 and 8, both
            // rejected. The horizontal edges give (2,0) and (7,5), which become the segment.
            var p = noktalar[0]; var q = noktalar[^1];
            // A line that only touches a corner yields coinciding points, and no zero-length LINE
            // is written.
            if (Math.Abs(p.X - q.X) > 1e-6 || Math.Abs(p.Y - q.Y) > 1e-6) ECizgi(katman, p.X, p.Y, q.X, q.Y);
        }
    }

    /// <summary>
    /// A point is drawn as a 0.25 mm horizontal line.
    /// </summary>
    private void Nokta(string katman, double x, double y) => ECizgi(katman, x, y, x + .25, y);

    /// <summary>Renk verilmişse en yakın AutoCAD renk indeksiyle (kod 62) bir LINE yazar.</summary>
    private void ECizgi(string katman, double x1, double y1, double x2, double y2, (byte R, byte G, byte B)? renk)
    {
        // Without a colour the LINE has no code 62, so it takes its layer's colour.
        if (renk is null) { ECizgi(katman, x1, y1, x2, y2); return; }
        entiteler.Append("  0\nLINE\n  8\n").Append(katman).Append("\n 62\n").Append(DxfRenk(renk.Value))
            .Append("\n 10\n").Append(Sayi(x1)).Append("\n 20\n").Append(Sayi(y1))
            .Append("\n 11\n").Append(Sayi(x2)).Append("\n 21\n").Append(Sayi(y2)).Append('\n');
    }

    private void ECizgi(string katman, double x1, double y1, double x2, double y2)
        => entiteler.Append("  0\nLINE\n  8\n").Append(katman)
            .Append("\n 10\n").Append(Sayi(x1)).Append("\n 20\n").Append(Sayi(y1))
            .Append("\n 11\n").Append(Sayi(x2)).Append("\n 21\n").Append(Sayi(y2)).Append('\n');

    private void KesikliCizgi(string katman, double x1, double y1, double x2, double y2, (byte R, byte G, byte B)? renk)
    {
        double uzunluk = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        // A zero-length segment has no direction, so nothing is drawn.
        if (uzunluk < 1e-9) return;
        double ux = (x2 - x1) / uzunluk, uy = (y2 - y1) / uzunluk;
        // Example: a 7 mm segment gives dashes 0–2, 3–5 and 6–7; the last dash is cut at the end
        // point.
        const double kesim = 2.0, bosluk = 1.0, adym = kesim + bosluk;
        for (double konum = 0; konum < uzunluk; konum += adym)
        {
            double bitis = Math.Min(uzunluk, konum + kesim);
            ECizgi(katman, x1 + ux * konum, y1 + uy * konum, x1 + ux * bitis, y1 + uy * bitis, renk);
        }
    }

    /// <summary>Dikdörtgen çerçeveyi kapalı çoklu çizgi olarak yazar.</summary>
    private void CerceveCiz(string katman, double x1, double y1, double x2, double y2)
        => Cokgen(katman, new (double, double)[] { (x1, y1), (x2, y1), (x2, y2), (x1, y2) }, true);

    private void Cokgen(string katman, IReadOnlyList<(double X, double Y)> noktalar, bool kapali, (byte R, byte G, byte B)? renk = null)
    {
        entiteler.Append("  0\nPOLYLINE\n  8\n").Append(katman);
        if (renk is { } r) entiteler.Append("\n 62\n").Append(DxfRenk(r));
        // Code 66 = 1 announces the VERTEX records that follow, and code 70 = 1 closes the
        // polyline back to its first vertex.
        entiteler.Append("\n 66\n1\n 70\n").Append(kapali ? 1 : 0).Append('\n');
        foreach (var (x, y) in noktalar)
            entiteler.Append("  0\nVERTEX\n  8\n").Append(katman)
                .Append("\n 10\n").Append(Sayi(x)).Append("\n 20\n").Append(Sayi(y)).Append('\n');
        // SEQEND ends the vertex list that the POLYLINE header opened.
        entiteler.Append("  0\nSEQEND\n");
    }

    /// <summary>
    /// Corners are written in the order 0, 1, 3, 2 because SOLID's third and fourth corners are
    /// crossed, so a quad given in drawing order fills without a bow-tie. q needs at least four
    /// items.
    /// </summary>
    private void Doldur(string katman, IReadOnlyList<(double X, double Y)> q, int r)
        => entiteler.Append("  0\nSOLID\n  8\n").Append(katman).Append("\n 62\n").Append(r)
            .Append("\n 10\n").Append(Sayi(q[0].X)).Append("\n 20\n").Append(Sayi(q[0].Y))
            .Append("\n 11\n").Append(Sayi(q[1].X)).Append("\n 21\n").Append(Sayi(q[1].Y))
            .Append("\n 12\n").Append(Sayi(q[3].X)).Append("\n 22\n").Append(Sayi(q[3].Y))
            .Append("\n 13\n").Append(Sayi(q[2].X)).Append("\n 23\n").Append(Sayi(q[2].Y)).Append('\n');

    /// <summary>
    /// The rectangle's corners go in the order (x1,y1), (x2,y1), (x1,y2), (x2,y2), which fits
    /// SOLID's crossed corner order.
    /// </summary>
    private void Doldur(string katman, double x1, double y1, double x2, double y2, int r)
        => entiteler.Append("  0\nSOLID\n  8\n").Append(katman).Append("\n 62\n").Append(r)
            .Append("\n 10\n").Append(Sayi(x1)).Append("\n 20\n").Append(Sayi(y1))
            .Append("\n 11\n").Append(Sayi(x2)).Append("\n 21\n").Append(Sayi(y1))
            .Append("\n 12\n").Append(Sayi(x1)).Append("\n 22\n").Append(Sayi(y2))
            .Append("\n 13\n").Append(Sayi(x2)).Append("\n 23\n").Append(Sayi(y2)).Append('\n');

    /// <summary>
    /// A triangle repeats its third corner as the fourth.
    /// </summary>
    private void Doldur(string katman, double x1, double y1, double x2, double y2, double x3, double y3, int r)
        => entiteler.Append("  0\nSOLID\n  8\n").Append(katman).Append("\n 62\n").Append(r)
            .Append("\n 10\n").Append(Sayi(x1)).Append("\n 20\n").Append(Sayi(y1))
            .Append("\n 11\n").Append(Sayi(x2)).Append("\n 21\n").Append(Sayi(y2))
            .Append("\n 12\n").Append(Sayi(x3)).Append("\n 22\n").Append(Sayi(y3))
            .Append("\n 13\n").Append(Sayi(x3)).Append("\n 23\n").Append(Sayi(y3)).Append('\n');

    private void Yazi(string katman, double x, double y, double h, string metin, YaziHiza hiza, int dereceOff)
    {
        // Sola hizalı olmayan metinde hizalama kodu (72) ve hizalama noktası (11/21) da yazılır.
        int qq = hiza == YaziHiza.Orta ? 1 : hiza == YaziHiza.Sag ? 2 : 0;
        // Code 50 holds the rotation in degrees, and code 7 names the shared style.
        entiteler.Append("  0\nTEXT\n  8\n").Append(katman).Append("\n 10\n").Append(Sayi(x))
            .Append("\n 20\n").Append(Sayi(y)).Append("\n 40\n").Append(Sayi(h))
            .Append("\n  1\n").Append(Metin(metin)).Append("\n 50\n").Append(dereceOff).Append("\n  7\n").Append(YaziStili).Append('\n');
        // Left-aligned text omits codes 72 and 11/21. For centre or right alignment, the alignment
        // point equals the insertion point.
        if (qq != 0)
            entiteler.Append(" 72\n").Append(qq).Append("\n 11\n").Append(Sayi(x))
                .Append("\n 21\n").Append(Sayi(y)).Append('\n');
    }

    private static string Metin(string b) => DxfMetni(b);

    /// <summary>
    /// RGB rengi en yakın AutoCAD renk indeksine çevirir: beyaza yakın 255, siyaha yakın 250, griler 8,
    /// kırmızılar 1 ya da 30, yeşiller 3, maviler 5, sarılar 2, morlar 6, geri kalanlar 7.
    /// </summary>
    private static int DxfRenk((byte R, byte G, byte B) c)
    {
        // The checks run in order, so the first match wins. Example: (210, 220, 230) returns 255
        // before the grey test is reached.
        if (c.R > 200 && c.G > 200 && c.B > 200) return 255;
        if (c.R < 60 && c.G < 60 && c.B < 60) return 250;
        // Near-equal channels count as grey, e.g. (100, 100, 100) gives 8.
        if (Math.Abs(c.R - c.G) < 25 && Math.Abs(c.G - c.B) < 25) return 8;
        // (200, 150, 50) gives 30 because G is above 120, while (200, 50, 50) gives 1.
        if (c.R > c.G + 40 && c.R > c.B + 40) return c.G > 120 ? 30 : 1;
        if (c.G > c.R + 20 && c.G > c.B + 20) return 3;
        if (c.B > c.R + 20 && c.B > c.G + 20) return 5;
        // (200, 200, 0) fails the grey test because |G−B| is 200 and has no dominant channel, so
        // it ends here with 2.
        if (c.R > 180 && c.G > 180) return 2;
        if (c.R > 120 && c.B > 120) return 6;
        return 7;
    }

    private string Bitir()
    {
        var b = new StringBuilder();
        // $INSUNITS 4 declares millimetres, matching the page coordinates.
        b.Append(DxfBaslik(4));
        b.Append("  0\nSECTION\n  2\nTABLES\n")
            .Append(StilTablosu());
        // Code 70 carries the table's entry count, equal to the number of LAYER records written
        // below.
        b.Append("  0\nTABLE\n  2\nLAYER\n 70\n").Append(katmanlar.Count).Append('\n');
        // Every layer gets colour 7 and the CONTINUOUS linetype. Entities without code 62 take
        // these values.
        foreach (var kt in katmanlar)
            b.Append("  0\nLAYER\n  2\n").Append(kt).Append("\n 70\n0\n 62\n7\n  6\nCONTINUOUS\n");
        b.Append("  0\nENDTAB\n  0\nENDSEC\n  0\nSECTION\n  2\nENTITIES\n");
        // The entity buffer follows the tables and precedes the closing ENDSEC and EOF.
        b.Append(entiteler);
        b.Append("  0\nENDSEC\n  0\nEOF\n");
        return b.ToString();
    }
}

/// <summary>
/// Kesit paftasının sayfa üzerindeki yerleşimi: yatay ve düşey ölçek, orijin ve üst kot.
/// </summary>
public sealed record KesitPaftasi(
    CizimSayfasi Sayfa,
    int YatayOlcek,
    int DuseyOlcek,
    KesitModeli Model,
    KesitGeometrisi Geometri,
    double OrijinXMm,
    double OrijinYMm,
    double UstKot)
{
    /// <summary>İstasyon mesafesini (m) sayfa üzerinde <see cref="OrijinXMm"/>'den itibaren mm'ye çevirir.</summary>
    public double XMm(double ist) => OrijinXMm + ist * 1000.0 / YatayOlcek;

    /// <summary>Kotu, <see cref="UstKot"/> <see cref="OrijinYMm"/> hizasında olacak şekilde sayfa üzerinde mm'ye çevirir.</summary>
    public double YMm(double kot) => OrijinYMm + (UstKot - kot) * 1000.0 / DuseyOlcek;

    /// <summary>Düşey abartma oranı: yatay ölçeğin düşey ölçeğe oranı.</summary>
    public double Abartma => YatayOlcek / (double)DuseyOlcek;
}
