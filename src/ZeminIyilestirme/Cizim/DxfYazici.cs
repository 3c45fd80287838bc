/*
 * Builds the text of a DXF drawing in memory. The drawing methods (lines, dashed lines, circles,
 * text, polylines, hatches and dimensions) turn each entity into group-code/value pairs and append
 * them to one shared body buffer. Each entity takes a handle from a running counter, and most of
 * the methods also widen the XY bounds. Katman collects layer names and colours. Uret must run
 * after all drawing and layer calls: it wraps the body in header, class, table, block and object
 * sections and returns the whole text. The static Kaydet writes such a string to disk.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Cizim;

/// <summary>
/// Yazılımın plan/kesit çizimlerini DXF olarak üretmesini sağlar.
/// </summary>
public sealed class DxfYazici
{
    /* Tarama deseni çizgisi tanımı: açı, baz noktası, ötelenme ve tire dizisi. */
    private sealed record DesenCizgisi(double Aci, double BazX, double BazY, double OfsetX, double OfsetY, double[] Tireler);

    /// <summary>
    /// Local hatch patterns, looked up by name before the shared ZeminDeseni set is tried. The
    /// first pattern is one continuous 45° line family with spacing .125. The second adds a 135°
    /// family to it, giving crossing lines. The third has five dashed families at different angles.
    /// Values are in pattern units and are scaled and rotated in TaramaYaz.
    /// </summary>
    private static readonly Dictionary<string, DesenCizgisi[]> yerelDesenler = new()
    {
        [rn.sz.Ph()] = [new(45, 0, 0, 0, .125, [])],
        [rn.sz.PI()] = [new(45, 0, 0, 0, .125, []), new(135, 0, 0, 0, .125, [])],
        [rn.sz.Pi()] = [new(0, 0, 0, 0, .45, [.22, -.28]), new(62, .10, .14, 0, .48, [.20, -.30]), new(118, .24, .06, 0, .52, [.24, -.26]), new(30, .05, .30, 0, .50, [.16, -.34]), new(95, .18, .22, 0, .47, [.21, -.29])],
    };

    /// <summary>
    /// Holds every entity written so far. Uret copies it as a whole into the section opened just
    /// before it, so entity order is call order.
    /// </summary>
    private readonly StringBuilder govde = new();
    private readonly List<(string Ad, int Renk)> katmanlar = new();
    /// <summary>
    /// Handles are consecutive integers starting at 4096. They are formatted with the same format
    /// string the header uses for its handle seed.
    /// </summary>
    private int sonrakiTanitici = 4096;         // Varlık tanıtıcı (onaltılık) üreteci
    /// <summary>
    /// Post-increment, so the first entity gets 4096 and the next 4097. Each call uses up one value
    /// even if the caller writes nothing else.
    /// </summary>
    private string YeniTanitici() => sonrakiTanitici++.ToString(rn.sz.OF());

    /// <summary>Çizimde geçen bir katmanı tabloya kaydeder (yinelenenleri eler).</summary>
    public void Katman(string ad, int renk)
    {
        // Linear scan by exact name. A repeated name keeps its first colour, so Katman("A", 1)
        // then Katman("A", 3) leaves colour 1.
        if (katmanlar.All(k => k.Ad != ad))
        {
            katmanlar.Add((ad, renk));
        }
    }

    /// <summary>
    /// DXF belgesini Windows-1254 kodlamasıyla dosyaya yazar ve belge çeviricisinden geçirir.
    /// </summary>
    public static void Kaydet(string yol, string icerik)
    {
        // On .NET Core and later, code page 1254 is only available through this provider, and
        // GetEncoding(1254) would fail if it were not registered first.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        OrtakDosyaYaz.Metin(yol, icerik, Encoding.GetEncoding(1254));
        // Runs after the write, so the converter gets a file that already exists on disk.
        OrtakBelgeCevirici.Dosya(yol);
    }
    /// <summary>
    /// Uses the invariant culture so the decimal separator stays a dot. Under a culture such as
    /// tr-TR a comma would be written, which DXF readers would not parse as one number.
    /// </summary>
    private static string Sayi(double deger) => deger.ToString(rn.sz.r(), CultureInfo.InvariantCulture);

    /// <summary>
    /// Every pair becomes two lines, the group code and then its value, separated by '\n' only.
    /// </summary>
    private void Yaz(params (int Grup, string Deger)[] ciftler)
    {
        foreach (var (Grup, Deger) in ciftler)
        {
            // For example, (8, "A") appends "8\nA\n".
            govde.Append(Grup).Append('\n').Append(Deger).Append('\n');
        }
    }

    /// <summary>
    /// Shared start of every entity: type (0), a fresh handle (5), owner (330), subclass marker
    /// (100), layer (8) and an optional linetype name (6).
    /// </summary>
    private void VarlikBasligi(string tur, string katman, string? cizgiTipi = null)
    {
        // The owner is the value from rn.sz.hA(). Uret uses that same value as the handle of the
        // first block record and as the owner of the first block pair, which ties every entity to
        // that record.
        Yaz([(0, tur), (5, YeniTanitici()), (330, rn.sz.hA()), (100, rn.sz.Of()), (8, katman)]);
        if (cizgiTipi != null)
        {
            Yaz((6, cizgiTipi));
        }
    }

    /// <summary>Çizimin XY sınırları (çizilen öğeleri saran gerçek koordinatlar).</summary>
    public double MinX { get; private set; } = double.PositiveInfinity;
    /// <summary>
    /// The bounds start at the opposite infinities, so the first accepted point sets both the
    /// minimum and the maximum.
    /// </summary>
    public double MaxX { get; private set; } = double.NegativeInfinity;
    public double MinY { get; private set; } = double.PositiveInfinity;
    public double MaxY { get; private set; } = double.NegativeInfinity;
    /// <summary>
    /// True only when both axes have positive extent. A single horizontal line from (0,0) to (10,0)
    /// leaves MaxY equal to MinY, so this stays false.
    /// </summary>
    public bool IcerikVar => MaxX > MinX && MaxY > MinY;

    private void SinirGenislet(double x, double y)
    {
        // Points with NaN or infinite coordinates are skipped so they cannot poison the bounds.
        // The entity itself is still written by the caller.
        if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y))
        {
            return;
        }

        if (x < MinX) { MinX = x; }
        if (x > MaxX) { MaxX = x; }
        if (y < MinY) { MinY = y; }
        if (y > MaxY) { MaxY = y; }
    }

    /// <summary>
    /// Writes a two-point line entity: start point in groups 10/20/30 and end point in 11/21/31,
    /// with the same constant for both Z values.
    /// </summary>
    public void Cizgi(string katman, double x1, double y1, double x2, double y2)
    {
        SinirGenislet(x1, y1);
        SinirGenislet(x2, y2);
        VarlikBasligi(rn.sz.HU(), katman);
        Yaz([(100, rn.sz.OG()), (10, Sayi(x1)), (20, Sayi(y1)), (30, rn.sz.aK()), (11, Sayi(x2)), (21, Sayi(y2)), (31, rn.sz.aK())]);
    }

    /// <summary>Kesikli çizgi (genişletme/sınır çizgileri).</summary>
    public void KesikCizgi(string katman, double x1, double y1, double x2, double y2, double parca = 0)
    {
        SinirGenislet(x1, y1);
        SinirGenislet(x2, y2);
        // The linetype named here has to match a record Uret writes. It is the same name as the
        // linetype declared there with the dash pattern 25, -12.
        VarlikBasligi(rn.sz.HU(), katman, rn.sz.Og());
        Yaz([(100, rn.sz.OG()), (10, Sayi(x1)), (20, Sayi(y1)), (30, rn.sz.aK()), (11, Sayi(x2)), (21, Sayi(y2)), (31, rn.sz.aK())]);
    }

    /// <summary>
    /// Widens the bounds by the circle's enclosing square. For centre (5,5) and r 2, that adds the
    /// corners (3,3) and (7,7). The radius goes in group 40.
    /// </summary>
    public void Daire(string katman, double x, double y, double r)
    {
        SinirGenislet(x - r, y - r);
        SinirGenislet(x + r, y + r);
        VarlikBasligi(rn.sz.HW(), katman);
        Yaz([(100, rn.sz.OH()), (10, Sayi(x)), (20, Sayi(y)), (30, rn.sz.aK()), (40, Sayi(r))]);
    }

    /// <summary>
    /// Writes a single-line text entity. It sets the style in group 7 to the name Uret gives its
    /// second text style, and the rotation in group 50 in degrees.
    /// </summary>
    public void Metin(string katman, double x, double y, double yukseklik, string metin, int hiza = 0, double aciDerece = 0)
    {
        // A null text becomes empty. The text is passed through OrtakDil.Metin and then
        // KalanSozcukCevir, and the result is used both for output and for the width estimate.
        string ceviri = OrtakDil.KalanSozcukCevir(OrtakDil.Metin(metin ?? string.Empty));
        SinirGenislet(x, y);
        // Width is estimated as 0.62 × height × character count, and rotation is ignored. Height
        // 2.5 with 10 characters adds the point (x + 15.5, y + 2.5).
        SinirGenislet(x + 0.62 * yukseklik * ceviri.Length, y + yukseklik);
        VarlikBasligi(rn.sz.Oh(), katman);
        Yaz([(100, rn.sz.OI()), (10, Sayi(x)), (20, Sayi(y)), (30, rn.sz.aK()), (40, Sayi(yukseklik)), (1, ceviri), (50, Sayi(aciDerece)), (7, rn.sz.Oi())]);
        // Alignment (72) and its alignment point (11/21/31) are written only for a nonzero hiza.
        // The point is set equal to the insertion point.
        if (hiza > 0)
        {
            Yaz([(72, hiza.ToString()), (11, Sayi(x)), (21, Sayi(y)), (31, rn.sz.aK())]);
        }
        // Repeats the subclass marker after the optional alignment fields, so it closes every text
        // entity whether or not hiza was given.
        Yaz((100, rn.sz.OI()));
    }

    /// <summary>
    /// Always writes both justification codes, horizontal (72) and vertical (73), with fixed
    /// values, using the insertion point as the alignment point. Unlike Metin, it does not widen
    /// the bounds and passes metin on without a null check.
    /// </summary>
    public void MetinOrta(string katman, double x, double y, double yukseklik, string metin)
    {
        VarlikBasligi(rn.sz.Oh(), katman);
        Yaz([(100, rn.sz.OI()), (10, Sayi(x)), (20, Sayi(y)), (30, rn.sz.aK()), (40, Sayi(yukseklik)), (1, OrtakDil.KalanSozcukCevir(OrtakDil.Metin(metin))), (7, rn.sz.Oi()), (72, rn.sz.OJ()), (11, Sayi(x)), (21, Sayi(y)), (31, rn.sz.aK())]);
        Yaz([(100, rn.sz.OI()), (73, rn.sz.Oj())]);
    }

    public void Poligon(string katman, IEnumerable<(double X, double Y)> noktalar, bool kapali = true)
    {
        // Materialised once because the vertex count has to be written before the vertices.
        var liste = noktalar.ToList();
        // With fewer than two points nothing is written and no handle is used.
        if (liste.Count < 2)
        {
            return;
        }

        VarlikBasligi(rn.sz.Hu(), katman);
        // Group 90 declares how many 10/20 pairs follow, so it must equal liste.Count. Group 70
        // chooses between the closed and open flag values.
        Yaz([(100, rn.sz.OK()), (90, liste.Count.ToString()), (70, kapali ? rn.sz.OJ() : rn.sz.aK())]);
        foreach (var (X, Y) in liste)
        {
            SinirGenislet(X, Y);
            Yaz(new[]
            {
                        (10, Sayi(X)), (20, Sayi(Y)),
                    });
        }
    }

    public void Dikdortgen(string katman, double x1, double y1, double x2, double y2)
    {
        // Corners go in order around the rectangle, so x1/x2 and y1/y2 need not be sorted. The
        // polyline is closed through Poligon's default.
        Poligon(katman, [(x1, y1), (x2, y1), (x2, y2), (x1, y2)]);
    }

    /// <summary>
    /// Writes a hatch entity. The order is: header, one boundary path written by the sinir
    /// callback, style and pattern type (75/76), then pattern lines unless solid, then the seed
    /// point. Group 91 is fixed, and each of the three callers writes exactly one 92…97 path, so
    /// the two must stay in step. Hatches do not widen the bounds.
    /// </summary>
    private void TaramaYaz(string katman, string desen, bool dolu, double olcek, double aci, Action sinir, double tohumX, double tohumY)
    {
        VarlikBasligi(rn.sz.Ok(), katman);
        Yaz([(100, rn.sz.OL()), (10, rn.sz.aK()), (20, rn.sz.aK()), (30, rn.sz.aK()), (210, rn.sz.aK()), (220, rn.sz.aK()), (230, rn.sz.OJ()), (2, dolu ? rn.sz.Ol() : desen), (70, dolu ? rn.sz.OJ() : rn.sz.aK()), (71, rn.sz.aK()), (91, rn.sz.OJ())]);
        sinir();
        Yaz(new[]
        {
                        (75, rn.sz.aK()), (76, rn.sz.OJ()),
                    });
        // Solid fills skip pattern data entirely and use the fill name and flag chosen by dolu.
        if (!dolu)
        {
            /* Desen çizgisi tanımları: önce ortak zemin desenleri, yoksa yerel desen tablosu. */
            Yaz(new[]
            {
                        (52, Sayi(aci)), (41, Sayi(olcek)), (77, rn.sz.aK())
                    });
            // The local table wins: ZeminDeseni is used only for names it lacks. olcek and aci are
            // handed to ZeminDeseni.Cizgiler, and its values are written as returned.
            if (!yerelDesenler.ContainsKey(desen) && ZeminDeseni.Var(desen))
            {
                var cizgiler = ZeminDeseni.Cizgiler(desen, olcek, aci);
                Yaz((78, cizgiler.Count.ToString()));
                foreach (var cl in cizgiler)
                {
                    Yaz([(53, Sayi(cl.Aci)), (43, Sayi(cl.Bx)), (44, Sayi(cl.By)), (45, Sayi(cl.Ox)), (46, Sayi(cl.Oy)), (79, cl.Parcalar.Length.ToString())]);
                    foreach (var pc in cl.Parcalar)
                    {
                        Yaz((49, Sayi(pc)));
                    }
                }

                // Seed point (98 count, then 10/20), written here because this branch returns
                // early.
                Yaz([(98, rn.sz.OJ()), (10, Sayi(tohumX)), (20, Sayi(tohumY))]);
                return;
            }

            // A name found in neither table throws KeyNotFoundException here, after part of the
            // entity is already in govde.
            var cs = yerelDesenler[desen];
            Yaz((78, cs.Length.ToString()));
            foreach (var c in cs)
            {
                // Each line family's absolute angle is its pattern angle plus the hatch angle. The
                // base point is rotated by the hatch angle alone, the offset by the absolute
                // angle, and both are multiplied by olcek. For the first local pattern with aci 0
                // and olcek 2, the offset (0, .125) at 45° becomes (-0.1768, 0.1768).
                var honAci = (c.Aci + aci) * Math.PI / 180;
                var donme = aci * Math.PI / 180;
                var bx = (c.BazX * Math.Cos(donme) - c.BazY * Math.Sin(donme)) * olcek;
                var by = (c.BazX * Math.Sin(donme) + c.BazY * Math.Cos(donme)) * olcek;
                var ox = (c.OfsetX * Math.Cos(honAci) - c.OfsetY * Math.Sin(honAci)) * olcek;
                var oy = (c.OfsetX * Math.Sin(honAci) + c.OfsetY * Math.Cos(honAci)) * olcek;
                Yaz([(53, Sayi(c.Aci + aci)), (43, Sayi(bx)), (44, Sayi(by)), (45, Sayi(ox)), (46, Sayi(oy)), (79, c.Tireler.Length.ToString())]);
                foreach (var pc in c.Tireler)
                {
                    // Dash lengths scale with olcek only, so .22 becomes .44 at scale 2.
                    Yaz((49, Sayi(pc * olcek)));
                }
            }
        }

        Yaz([(98, rn.sz.OJ()), (10, Sayi(tohumX)), (20, Sayi(tohumY))]);
    }

    public void Tarama(string katman, double x1, double y1, double x2, double y2, string desen, double olcek, double aciDerece = 0)
    {
        // The boundary is one polyline path with four vertices in corner order. The seed is the
        // centre, so x 0..4 and y 0..2 give (2, 1).
        TaramaYaz(katman, desen, false, olcek, aciDerece, () => Yaz([(92, rn.sz.Oz()), (72, rn.sz.aK()), (73, rn.sz.OJ()), (93, rn.sz.oB()), (10, Sayi(x1)), (20, Sayi(y1)), (10, Sayi(x2)), (20, Sayi(y1)), (10, Sayi(x2)), (20, Sayi(y2)), (10, Sayi(x1)), (20, Sayi(y2)), (97, rn.sz.aK())]), (x1 + x2) / 2, (y1 + y2) / 2);
    }
    public void TaramaCokgen(string katman, IReadOnlyList<(double X, double Y)> koseler, string desen, double olcek, double aciDerece = 0)
    {
        // With fewer than three corners no hatch is written and no handle is used.
        if (koseler.Count < 3)
        {
            return;
        }

        TaramaYaz(katman, desen, false, olcek, aciDerece, () =>
        {
            // Group 93 carries the real vertex count, and the 10/20 pairs that follow must match
            // it.
            Yaz([(92, rn.sz.Oz()), (72, rn.sz.aK()), (73, rn.sz.OJ()), (93, koseler.Count.ToString())]);
            foreach (var (X, Y) in koseler)
            {
                Yaz(new[]
                {
                        (10, Sayi(X)), (20, Sayi(Y)),
                    });
            }

            // Source-object count (97) closes the path.
            Yaz((97, rn.sz.aK()));
        }, koseler.Average(k => k.X), koseler.Average(k => k.Y));
    }

    public void DoluDaire(string katman, double x, double y, double r)
    {
        // The boundary has two vertices at the ends of the horizontal diameter. Each carries a
        // bulge (group 42), so the edges between them are arcs, not straight lines. Scale 1, angle
        // 0 and the seed at the centre are fixed.
        TaramaYaz(katman, rn.sz.Ol(), true, 1, 0, () => Yaz([(92, rn.sz.Oz()), (72, rn.sz.OJ()), (73, rn.sz.OJ()), (93, rn.sz.Oj()), (10, Sayi(x - r)), (20, Sayi(y)), (42, rn.sz.OJ()), (10, Sayi(x + r)), (20, Sayi(y)), (42, rn.sz.OJ()), (97, rn.sz.aK())]), x, y);
    }

    public void OlcuHizali(string katman, double x1, double y1, double x2, double y2, double ofset, string metin, double yaziYuksekligi)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        var uzunluk = Math.Sqrt(dx * dx + dy * dy);
        // Near-zero length would divide by zero when building the unit normal, so nothing is
        // drawn.
        if (uzunluk < 1e-9)
        {
            return;
        }

        // Unit normal to the left of the direction from the first point to the second. A negative
        // ofset puts the dimension on the right side.
        var nx = -dy / uzunluk;
        var ny = dx / uzunluk;
        var ox1 = x1 + nx * ofset;
        var oy1 = y1 + ny * ofset;
        var ox2 = x2 + nx * ofset;
        var oy2 = y2 + ny * ofset;
        // Extension lines run from the measured points to 0.4 text heights beyond the dimension
        // line. For (0,0)-(4,0), ofset 1 and height 0.5, they end at y 1.2, and the dimension line
        // lies at y 1.
        Cizgi(katman, x1, y1, ox1 + nx * yaziYuksekligi * .4, oy1 + ny * yaziYuksekligi * .4);
        Cizgi(katman, x2, y2, ox2 + nx * yaziYuksekligi * .4, oy2 + ny * yaziYuksekligi * .4);
        Cizgi(katman, ox1, oy1, ox2, oy2);
        var aci = Math.Atan2(dy, dx) * 180 / Math.PI;
        // Folds the angle into (-90, 90] so the text never reads upside down. A direction of 180°
        // becomes 0°, and a straight-down -90° becomes 90°.
        if (aci > 90)
        {
            aci -= 180;
        }
        else if (aci <= -90)
        {
            aci += 180;
        }

        // Text sits half a text height past the dimension line at its midpoint, at (2, 1.25) in
        // the example above.
        Metin(katman, (ox1 + ox2) / 2 + nx * yaziYuksekligi * .5, (oy1 + oy2) / 2 + ny * yaziYuksekligi * .5, yaziYuksekligi, metin, hiza: 1, aciDerece: aci);
    }

    /// <summary>
    /// Draws a horizontal dimension at height y, with end ticks of total length cikinti centred on
    /// y. For x1 0, x2 10, y 5 and cikinti 1.5, the ticks span 4.25 to 5.75 and the text sits at
    /// (5, 5.5).
    /// </summary>
    public void Olcu(string katman, double x1, double x2, double y, double cikinti, string metin, double yaziYuksekligi)
    {
        Cizgi(katman, x1, y, x2, y);
        Cizgi(katman, x1, y - cikinti / 2, x1, y + cikinti / 2);
        Cizgi(katman, x2, y - cikinti / 2, x2, y + cikinti / 2);
        Metin(katman, (x1 + x2) / 2, y + cikinti / 3, yaziYuksekligi, metin, hiza: 1);
    }
    /// <summary>
    /// Static counterpart of Yaz that writes into the Yazim buffer instead of govde, in the same
    /// two-line form.
    /// </summary>
    private static void Ekle(int grup, string deger, ref Yazim yazim)
    {
        yazim.Tampon.Append(grup).Append('\n').Append(deger).Append('\n');
    }

    /// <summary>
    /// Writes one class entry: DXF name (1), class name (2), flags (90) and, in group 281, whether
    /// it is an entity class.
    /// </summary>
    private static void SinifYaz(string dxfAdi, string sinifAdi, int bayraklar, bool varlikMi, ref Yazim yazim)
    {
        Ekle(0, rn.sz.PJ(), ref yazim);
        Ekle(1, dxfAdi, ref yazim);
        Ekle(2, sinifAdi, ref yazim);
        Ekle(3, rn.sz.Pj(), ref yazim);
        Ekle(90, bayraklar.ToString(), ref yazim);
        Ekle(280, rn.sz.aK(), ref yazim);
        Ekle(281, varlikMi ? rn.sz.OJ() : rn.sz.aK(), ref yazim);
    }

    /// <summary>
    /// Writes one linetype record. Group 73 is the element count and 40 the total pattern length,
    /// the sum of absolute values, so [25, -12] gives 37. An empty array gives 0 and 0, meaning no
    /// dashes.
    /// </summary>
    private static void CizgiTipiYaz(string tanitici, string ad, string aciklama, double[] tireler, ref Yazim yazim)
    {
        Ekle(0, rn.sz.oa(), ref yazim);
        Ekle(5, tanitici, ref yazim);
        Ekle(330, rn.sz.OP(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.PK(), ref yazim);
        Ekle(2, ad, ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(3, aciklama, ref yazim);
        Ekle(72, rn.sz.Pk(), ref yazim);
        Ekle(73, tireler.Length.ToString(), ref yazim);
        Ekle(40, Sayi(tireler.Sum(t => Math.Abs(t))), ref yazim);
        foreach (var d in tireler)
        {
            // Each dash length is followed by a fixed group 74 value.
            Ekle(49, Sayi(d), ref yazim);
            Ekle(74, rn.sz.aK(), ref yazim);
        }
    }

    /// <summary>
    /// Writes one layer record. Its handle comes from yazim.KatmanTanitici and is post-incremented,
    /// which only carries over to the next layer because yazim is passed by ref. Group 6 names the
    /// linetype that CizgiTipiYaz writes third. Group 390 uses the same handle as the object Uret
    /// writes with the value from rn.sz.Pb().
    /// </summary>
    private static void KatmanYaz(string ad, int renk, ref Yazim yazim)
    {
        Ekle(0, rn.sz.oG(), ref yazim);
        Ekle(5, yazim.KatmanTanitici++.ToString(rn.sz.OF()), ref yazim);
        Ekle(330, rn.sz.Oj(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.PL(), ref yazim);
        Ekle(2, ad, ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(62, renk.ToString(), ref yazim);
        Ekle(6, rn.sz.oE(), ref yazim);
        Ekle(370, rn.sz.Pl(), ref yazim);
        Ekle(390, rn.sz.Pb(), ref yazim);
    }

    /// <summary>
    /// Writes one text style record with height 40 left at a fixed value, so text height comes from
    /// each entity. The font file name goes in group 3.
    /// </summary>
    private static void YaziStiliYaz(string tanitici, string ad, string yaziTipi, ref Yazim yazim)
    {
        Ekle(0, rn.sz.og(), ref yazim);
        Ekle(5, tanitici, ref yazim);
        Ekle(330, rn.sz.Oz(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.PM(), ref yazim);
        Ekle(2, ad, ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(40, rn.sz.aK(), ref yazim);
        Ekle(41, rn.sz.OJ(), ref yazim);
        Ekle(50, rn.sz.aK(), ref yazim);
        Ekle(71, rn.sz.aK(), ref yazim);
        Ekle(42, rn.sz.Pm(), ref yazim);
        Ekle(3, yaziTipi, ref yazim);
        Ekle(4, rn.sz.i(), ref yazim);
    }

    /// <summary>
    /// Writes a block's start and end entities. Each has its own handle and both belong to sahip.
    /// The block name goes in both 2 and 3. Uret passes the two block-record handles, so each block
    /// pair links to its record.
    /// </summary>
    private static void BlokYaz(string sahip, string blokTanitici, string sonTanitici, string ad, ref Yazim yazim)
    {
        Ekle(0, rn.sz.PN(), ref yazim);
        Ekle(5, blokTanitici, ref yazim);
        Ekle(330, sahip, ref yazim);
        Ekle(100, rn.sz.Of(), ref yazim);
        Ekle(8, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.Pn(), ref yazim);
        Ekle(2, ad, ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(10, rn.sz.aK(), ref yazim);
        Ekle(20, rn.sz.aK(), ref yazim);
        Ekle(30, rn.sz.aK(), ref yazim);
        Ekle(3, ad, ref yazim);
        Ekle(1, rn.sz.i(), ref yazim);
        Ekle(0, rn.sz.PO(), ref yazim);
        Ekle(5, sonTanitici, ref yazim);
        Ekle(330, sahip, ref yazim);
        Ekle(100, rn.sz.Of(), ref yazim);
        Ekle(8, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.Po(), ref yazim);
    }

    /// <summary>
    /// Writes a layout object: a fixed plot-settings part, then the layout part with flags (70),
    /// tab order (71) and, last, the owning block record (330). The object type and layout subclass
    /// match the third class entry Uret declares.
    /// </summary>
    private static void YerlesimYaz(string tanitici, string ad, int bayrak, int sira, string blokKaydi, ref Yazim yazim)
    {
        Ekle(0, rn.sz.Os(), ref yazim);
        Ekle(5, tanitici, ref yazim);
        Ekle(330, rn.sz.oy(), ref yazim);
        Ekle(100, rn.sz.PP(), ref yazim);
        Ekle(1, rn.sz.i(), ref yazim);
        Ekle(4, rn.sz.Pp(), ref yazim);
        Ekle(6, rn.sz.i(), ref yazim);
        Ekle(40, rn.sz.PQ(), ref yazim);
        Ekle(41, rn.sz.hA(), ref yazim);
        Ekle(42, rn.sz.PQ(), ref yazim);
        Ekle(43, rn.sz.hA(), ref yazim);
        Ekle(44, rn.sz.Pq(), ref yazim);
        Ekle(45, rn.sz.PR(), ref yazim);
        Ekle(46, rn.sz.aK(), ref yazim);
        Ekle(47, rn.sz.aK(), ref yazim);
        Ekle(48, rn.sz.aK(), ref yazim);
        Ekle(49, rn.sz.aK(), ref yazim);
        Ekle(140, rn.sz.aK(), ref yazim);
        Ekle(141, rn.sz.aK(), ref yazim);
        Ekle(142, rn.sz.OJ(), ref yazim);
        Ekle(143, rn.sz.OJ(), ref yazim);
        Ekle(70, bayrak.ToString(), ref yazim);
        Ekle(72, rn.sz.OJ(), ref yazim);
        Ekle(73, rn.sz.aK(), ref yazim);
        Ekle(74, rn.sz.OP(), ref yazim);
        Ekle(7, rn.sz.i(), ref yazim);
        Ekle(75, rn.sz.od(), ref yazim);
        Ekle(76, rn.sz.aK(), ref yazim);
        Ekle(77, rn.sz.Oj(), ref yazim);
        Ekle(78, rn.sz.Pr(), ref yazim);
        Ekle(147, rn.sz.OJ(), ref yazim);
        Ekle(148, rn.sz.aK(), ref yazim);
        Ekle(149, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OT(), ref yazim);
        Ekle(1, ad, ref yazim);
        Ekle(70, rn.sz.OJ(), ref yazim);
        Ekle(71, sira.ToString(), ref yazim);
        Ekle(10, rn.sz.aK(), ref yazim);
        Ekle(20, rn.sz.aK(), ref yazim);
        Ekle(11, rn.sz.Pq(), ref yazim);
        Ekle(21, rn.sz.PR(), ref yazim);
        Ekle(12, rn.sz.aK(), ref yazim);
        Ekle(22, rn.sz.aK(), ref yazim);
        Ekle(32, rn.sz.aK(), ref yazim);
        Ekle(14, rn.sz.PS(), ref yazim);
        Ekle(24, rn.sz.PS(), ref yazim);
        Ekle(34, rn.sz.PS(), ref yazim);
        Ekle(15, rn.sz.Ps(), ref yazim);
        Ekle(25, rn.sz.Ps(), ref yazim);
        Ekle(35, rn.sz.Ps(), ref yazim);
        Ekle(146, rn.sz.aK(), ref yazim);
        Ekle(13, rn.sz.aK(), ref yazim);
        Ekle(23, rn.sz.aK(), ref yazim);
        Ekle(33, rn.sz.aK(), ref yazim);
        Ekle(16, rn.sz.OJ(), ref yazim);
        Ekle(26, rn.sz.aK(), ref yazim);
        Ekle(36, rn.sz.aK(), ref yazim);
        Ekle(17, rn.sz.aK(), ref yazim);
        Ekle(27, rn.sz.OJ(), ref yazim);
        Ekle(37, rn.sz.aK(), ref yazim);
        Ekle(76, rn.sz.aK(), ref yazim);
        Ekle(330, blokKaydi, ref yazim);
    }

    /// <summary>
    /// Assembles the whole file in a fixed order. It writes six sections, each opened by (0,
    /// rn.sz.Hs()) and closed by (0, rn.sz.Ht()): header, classes, tables, blocks, the entity body
    /// from govde, and objects. An end-of-file marker follows. govde is not cleared, so calling
    /// Uret again repeats all entities.
    /// </summary>
    public string Uret()
    {
        // The struct starts zeroed. The buffer is created here and the layer handle counter is set
        // just before the layer table.
        Yazim yazim = default(Yazim);
        yazim.Tampon = new StringBuilder();
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.OM(), ref yazim);
        Ekle(9, rn.sz.Om(), ref yazim);
        Ekle(1, rn.sz.ON(), ref yazim);
        Ekle(9, rn.sz.On(), ref yazim);
        Ekle(3, rn.sz.OO(), ref yazim);
        Ekle(9, rn.sz.Oo(), ref yazim);
        // Handle seed: the next unused entity handle or 65535, whichever is larger. After 10
        // entities the counter is 4106, so 65535 is written.
        Ekle(5, Math.Max(sonrakiTanitici, 65535).ToString(rn.sz.OF()), ref yazim);
        Ekle(9, rn.sz.HS(), ref yazim);
        Ekle(70, rn.sz.OP(), ref yazim);
        Ekle(9, rn.sz.Op(), ref yazim);
        Ekle(40, rn.sz.OJ(), ref yazim);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.OQ(), ref yazim);
        SinifYaz(rn.sz.Oq(), rn.sz.OR(), 0, false, ref yazim);
        SinifYaz(rn.sz.Or(), rn.sz.OS(), 0, false, ref yazim);
        SinifYaz(rn.sz.Os(), rn.sz.OT(), 0, false, ref yazim);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.Ot(), ref yazim);
        // Nine tables follow, each opened with (0, rn.sz.OU()) and closed with (0, rn.sz.oA()).
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.Ou(), ref yazim);
        Ekle(5, rn.sz.HZ(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.OJ(), ref yazim);
        Ekle(0, rn.sz.Ou(), ref yazim);
        Ekle(5, rn.sz.Ov(), ref yazim);
        Ekle(330, rn.sz.HZ(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.Ow(), ref yazim);
        Ekle(2, rn.sz.OX(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(10, rn.sz.aK(), ref yazim);
        Ekle(20, rn.sz.aK(), ref yazim);
        Ekle(11, rn.sz.OJ(), ref yazim);
        Ekle(21, rn.sz.OJ(), ref yazim);
        Ekle(12, rn.sz.aK(), ref yazim);
        Ekle(22, rn.sz.aK(), ref yazim);
        Ekle(13, rn.sz.aK(), ref yazim);
        Ekle(23, rn.sz.aK(), ref yazim);
        Ekle(14, rn.sz.Hz(), ref yazim);
        Ekle(24, rn.sz.Hz(), ref yazim);
        Ekle(15, rn.sz.Hz(), ref yazim);
        Ekle(25, rn.sz.Hz(), ref yazim);
        Ekle(16, rn.sz.aK(), ref yazim);
        Ekle(26, rn.sz.aK(), ref yazim);
        Ekle(36, rn.sz.OJ(), ref yazim);
        Ekle(17, rn.sz.aK(), ref yazim);
        Ekle(27, rn.sz.aK(), ref yazim);
        Ekle(37, rn.sz.aK(), ref yazim);
        Ekle(40, rn.sz.Ox(), ref yazim);
        Ekle(41, rn.sz.OY(), ref yazim);
        Ekle(42, rn.sz.Oy(), ref yazim);
        Ekle(43, rn.sz.aK(), ref yazim);
        Ekle(44, rn.sz.aK(), ref yazim);
        Ekle(50, rn.sz.aK(), ref yazim);
        Ekle(51, rn.sz.aK(), ref yazim);
        Ekle(71, rn.sz.aK(), ref yazim);
        Ekle(72, rn.sz.OZ(), ref yazim);
        Ekle(73, rn.sz.OJ(), ref yazim);
        Ekle(74, rn.sz.Oz(), ref yazim);
        Ekle(75, rn.sz.aK(), ref yazim);
        Ekle(76, rn.sz.aK(), ref yazim);
        Ekle(77, rn.sz.aK(), ref yazim);
        Ekle(78, rn.sz.aK(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oa(), ref yazim);
        Ekle(5, rn.sz.OP(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.oB(), ref yazim);
        // Four linetypes are written. Only the last has dashes, and its name is the one KesikCizgi
        // asks for.
        CizgiTipiYaz(rn.sz.ob(), rn.sz.oC(), rn.sz.i(), [], ref yazim);
        CizgiTipiYaz(rn.sz.oc(), rn.sz.oD(), rn.sz.i(), [], ref yazim);
        CizgiTipiYaz(rn.sz.od(), rn.sz.oE(), rn.sz.oe(), [], ref yazim);
        CizgiTipiYaz(rn.sz.oF(), rn.sz.Og(), rn.sz.of(), [25.0, -12.0], ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oG(), ref yazim);
        Ekle(5, rn.sz.Oj(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        // The count includes the extra layer written first, so three registered layers give 4.
        Ekle(70, (katmanlar.Count + 1).ToString(), ref yazim);
        // Layer handles climb from 0x60 (96), while entity handles start at 4096.
        yazim.KatmanTanitici = 0x60;
        // An extra layer with colour 7, written ahead of the registered ones and under the name
        // from rn.sz.aK().
        KatmanYaz(rn.sz.aK(), 7, ref yazim);
        foreach (var (ad, renk) in katmanlar)
        {
            KatmanYaz(ad, renk, ref yazim);
        }

        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.og(), ref yazim);
        Ekle(5, rn.sz.Oz(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.Oj(), ref yazim);
        YaziStiliYaz(rn.sz.ha(), rn.sz.oH(), rn.sz.oh(), ref yazim);
        // The second style's name is the one Metin and MetinOrta put in group 7, so that style
        // must stay in this table.
        YaziStiliYaz(rn.sz.oI(), rn.sz.Oi(), rn.sz.oi(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oJ(), ref yazim);
        Ekle(5, rn.sz.oj(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oK(), ref yazim);
        Ekle(5, rn.sz.ok(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oL(), ref yazim);
        Ekle(5, rn.sz.ol(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.OJ(), ref yazim);
        Ekle(0, rn.sz.oL(), ref yazim);
        Ekle(5, rn.sz.oM(), ref yazim);
        Ekle(330, rn.sz.ol(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.om(), ref yazim);
        Ekle(2, rn.sz.oN(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.on(), ref yazim);
        Ekle(5, rn.sz.oO(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.OJ(), ref yazim);
        Ekle(100, rn.sz.oo(), ref yazim);
        Ekle(71, rn.sz.OJ(), ref yazim);
        Ekle(0, rn.sz.on(), ref yazim);
        // This record carries its handle under group 105 rather than 5.
        Ekle(105, rn.sz.oP(), ref yazim);
        Ekle(330, rn.sz.oO(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.op(), ref yazim);
        Ekle(2, rn.sz.oH(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.OU(), ref yazim);
        Ekle(2, rn.sz.oQ(), ref yazim);
        Ekle(5, rn.sz.OJ(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.OV(), ref yazim);
        Ekle(70, rn.sz.Oj(), ref yazim);
        // Two block records with handles from rn.sz.hA() and rn.sz.hB(). Each points through 340
        // to the layout handle that YerlesimYaz later writes, and their names match the blocks
        // written next.
        Ekle(0, rn.sz.oQ(), ref yazim);
        Ekle(5, rn.sz.hA(), ref yazim);
        Ekle(330, rn.sz.OJ(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.oq(), ref yazim);
        Ekle(2, rn.sz.oR(), ref yazim);
        Ekle(340, rn.sz.@or(), ref yazim);
        Ekle(0, rn.sz.oQ(), ref yazim);
        Ekle(5, rn.sz.hB(), ref yazim);
        Ekle(330, rn.sz.OJ(), ref yazim);
        Ekle(100, rn.sz.OW(), ref yazim);
        Ekle(100, rn.sz.oq(), ref yazim);
        Ekle(2, rn.sz.oS(), ref yazim);
        Ekle(340, rn.sz.os(), ref yazim);
        Ekle(0, rn.sz.oA(), ref yazim);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.oT(), ref yazim);
        BlokYaz(rn.sz.hA(), rn.sz.ot(), rn.sz.oU(), rn.sz.oR(), ref yazim);
        BlokYaz(rn.sz.hB(), rn.sz.ou(), rn.sz.oV(), rn.sz.oS(), ref yazim);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.HT(), ref yazim);
        // Entities go here, after the blocks whose first record they name as owner.
        yazim.Tampon.Append(govde);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.Hs(), ref yazim);
        Ekle(2, rn.sz.ov(), ref yazim);
        // The first dictionary, owned by 0, maps names (3) to the handles (350) of the objects
        // written after it.
        Ekle(0, rn.sz.oW(), ref yazim);
        Ekle(5, rn.sz.ie(), ref yazim);
        Ekle(330, rn.sz.aK(), ref yazim);
        Ekle(100, rn.sz.ow(), ref yazim);
        Ekle(281, rn.sz.OJ(), ref yazim);
        Ekle(3, rn.sz.oX(), ref yazim);
        Ekle(350, rn.sz.ox(), ref yazim);
        Ekle(3, rn.sz.oY(), ref yazim);
        Ekle(350, rn.sz.oy(), ref yazim);
        Ekle(3, rn.sz.oZ(), ref yazim);
        Ekle(350, rn.sz.oz(), ref yazim);
        Ekle(3, rn.sz.PA(), ref yazim);
        Ekle(350, rn.sz.Pa(), ref yazim);
        Ekle(0, rn.sz.oW(), ref yazim);
        Ekle(5, rn.sz.ox(), ref yazim);
        Ekle(330, rn.sz.ie(), ref yazim);
        Ekle(100, rn.sz.ow(), ref yazim);
        Ekle(281, rn.sz.OJ(), ref yazim);
        // Object of the type declared by the first class entry. Its handle appears in the root
        // dictionary.
        Ekle(0, rn.sz.Oq(), ref yazim);
        Ekle(5, rn.sz.Pa(), ref yazim);
        Ekle(330, rn.sz.ie(), ref yazim);
        Ekle(100, rn.sz.ow(), ref yazim);
        Ekle(281, rn.sz.OJ(), ref yazim);
        Ekle(3, rn.sz.PB(), ref yazim);
        Ekle(350, rn.sz.Pb(), ref yazim);
        Ekle(100, rn.sz.OR(), ref yazim);
        Ekle(340, rn.sz.Pb(), ref yazim);
        // Object of the type declared by the second class entry. Its handle is the one each layer
        // refers to through 390.
        Ekle(0, rn.sz.Or(), ref yazim);
        Ekle(5, rn.sz.Pb(), ref yazim);
        Ekle(330, rn.sz.Pa(), ref yazim);
        Ekle(0, rn.sz.oW(), ref yazim);
        Ekle(5, rn.sz.oy(), ref yazim);
        Ekle(330, rn.sz.ie(), ref yazim);
        Ekle(100, rn.sz.ow(), ref yazim);
        Ekle(281, rn.sz.OJ(), ref yazim);
        Ekle(3, rn.sz.PC(), ref yazim);
        Ekle(350, rn.sz.os(), ref yazim);
        Ekle(3, rn.sz.Pc(), ref yazim);
        Ekle(350, rn.sz.@or(), ref yazim);
        // Two layouts: the first with flag 1024 and tab order 0, tied to the first block record;
        // the second with flag 0 and tab order 1, tied to the second. Their handles match the
        // entries of the dictionary just above and the 340 links in the block records.
        YerlesimYaz(rn.sz.@or(), rn.sz.Pc(), 1024, 0, rn.sz.hA(), ref yazim);
        YerlesimYaz(rn.sz.os(), rn.sz.PC(), 0, 1, rn.sz.hB(), ref yazim);
        Ekle(0, rn.sz.oW(), ref yazim);
        Ekle(5, rn.sz.oz(), ref yazim);
        Ekle(330, rn.sz.ie(), ref yazim);
        Ekle(100, rn.sz.ow(), ref yazim);
        Ekle(281, rn.sz.OJ(), ref yazim);
        Ekle(3, rn.sz.oH(), ref yazim);
        Ekle(350, rn.sz.PD(), ref yazim);
        Ekle(0, rn.sz.Pd(), ref yazim);
        Ekle(5, rn.sz.PD(), ref yazim);
        Ekle(330, rn.sz.oz(), ref yazim);
        Ekle(100, rn.sz.PE(), ref yazim);
        Ekle(2, rn.sz.oH(), ref yazim);
        Ekle(70, rn.sz.aK(), ref yazim);
        Ekle(3, rn.sz.i(), ref yazim);
        Ekle(62, rn.sz.Pe(), ref yazim);
        Ekle(51, rn.sz.PF(), ref yazim);
        Ekle(52, rn.sz.PF(), ref yazim);
        Ekle(71, rn.sz.Oj(), ref yazim);
        Ekle(49, rn.sz.Pf(), ref yazim);
        Ekle(62, rn.sz.Pe(), ref yazim);
        Ekle(6, rn.sz.PG(), ref yazim);
        Ekle(49, rn.sz.Pg(), ref yazim);
        Ekle(62, rn.sz.Pe(), ref yazim);
        Ekle(6, rn.sz.PG(), ref yazim);
        Ekle(0, rn.sz.Ht(), ref yazim);
        Ekle(0, rn.sz.PH(), ref yazim);
        return yazim.Tampon.ToString();
    }

    /// <summary>
    /// Mutable struct shared by the static writers. It has to be passed by ref, or a KatmanTanitici
    /// increment would land on a copy and every layer would get the same handle.
    /// </summary>
    private struct Yazim
    {
        public StringBuilder Tampon;
        public int KatmanTanitici;
    }
}
