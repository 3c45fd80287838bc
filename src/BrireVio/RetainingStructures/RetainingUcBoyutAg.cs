/*
 * Builds a 3D prism mesh for a retaining structure from its 2D cross-section. Input gathering
 * reads the wall into a Girdi record, which is serialized into a stamp string. That stamp keys a
 * single shared cache of cut pieces guarded by a lock. Cutting splits the section into soil band,
 * backfill, wall, concrete base, buttress and relief-slab pieces, using a slab-sweep polygon
 * boolean that intersects include polygons, subtracts exclude polygons and traces counterclockwise
 * rings. Kur extrudes each piece along the model depth, with buttresses as spaced slices, and
 * emits caps plus side faces; Kesit reads a body's side faces back at a given depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İksa gövdesinin 3B cisim/yüz ağı — geometri motoru.
///
/// Kesit; zemin bantları, dolgu, duvar, beton temel, payanda ve yük azaltma
/// plakası bölgelerine ÇAKIŞMADAN bölünür. Her bölge model derinliği boyunca
/// cisme dönüştürülür (payandalar aralıklı dilimler halinde); her cismin ön/arka
/// kapağı ve yan yüzleri üretilir.
/// </summary>
public static class RetainingUcBoyutAg
{
    // Son kesit parçaları, girdi damgasıyla birlikte önbellekte tutulur.
    private static string _sonDamga;
    /// <summary>
    /// Only the most recent result is cached, as one stamp and the list it produced; both are read
    /// and written together under _kilit.
    /// </summary>
    private static List<KesitParcasi> _sonParcalar;
    private static readonly object _kilit = new object();

    /// <summary>Duvardan kesit girdilerini toplar.</summary>
    private static Girdi GirdileriTopla(RetainingWallAlternative wall)
    {
        var g = new Girdi
        {
            Tip = wall.WallType,
            Derinlik = RetainingGeometry.Depth3D(wall),
        };
        // With fewer than three wall points only type and depth are set and every polygon list
        // stays empty, which makes Kes return no pieces.
        if (wall.WallPolygon.Count < 3)
        {
            return g;
        }

        var (_, sagExt, solExt, _) = RetainingGeometry.ModelSpan(wall);
        double topY = RetainingGeometry.WallTopY(wall);
        g.SolX = solExt;
        g.SagX = sagExt;
        // AltY lies one profile depth below the wall top, and TavanY two units above the highest
        // elevation, giving the box headroom.
        g.AltY = topY - RetainingGeometry.ProfilDerinligi(wall);
        g.TavanY = RetainingGeometry.EnUstKot(wall) + 2.0;
        g.Kutu = new List<RPoint>
        {
            new(g.SolX, g.AltY), new(g.SagX, g.AltY), new(g.SagX, g.TavanY), new(g.SolX, g.TavanY),
        };
        // The voids are built with horizontal limits one unit outside the box, so they reach past
        // its sides.
        g.OnBosluk = RetainingGeometry.OnBoslukPoligonu(wall, g.SolX - 1.0, g.TavanY);
        g.ArkaBosluk = RetainingGeometry.ArkaBoslukPoligonu(wall, g.SagX + 1.0, g.TavanY);
        g.Duvar = wall.WallPolygon.Select(p => p.Clone()).ToList();

        foreach (var (yAlt, yUst, soil) in RetainingGeometry.ZeminBantlari(wall))
        {
            // A band whose first bound equals the wall top within 1e-9 is stretched up to TavanY,
            // so it fills the box to its ceiling; e.g. wall top 5.0 and TavanY 8.0 store (8.0,
            // yUst).
            double alt = Math.Abs(yAlt - topY) < 1e-9 ? g.TavanY : yAlt;
            g.Bantlar.Add((alt, yUst, soil.ColorHex, soil.Name));
        }
        if (wall.HasBackfill)
        {
            g.Dolgu = RetainingGeometry.BackfillPolygon(wall);
            g.DolguHex = wall.Backfill.ColorHex;
            g.DolguAd = wall.Backfill.Name;
        }
        // Beton temel — duvar poligonunun alt kısmı ayrı parça olarak kesilir.
        if (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase)
        {
            // The base top sits the clamped thickness above the wall's lowest point: with lowest Y
            // 0, thickness 0.02 gives 0.05 and 5.0 gives 3.0. Leaving it NaN in every other case
            // tells Kes to keep the wall whole.
            double baseMinY = wall.WallPolygon.Min(p => p.Y);
            g.BetonTemelUstY = baseMinY + Math.Clamp(wall.ConcreteBaseThickness, 0.05, 3.0);
        }
        // Payandalar + yük azaltma plakası.
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            // Each buttress is stored with its spacing and web thickness, front before rear; Kur
            // pairs buttress pieces with these entries by this order.
            var on = RetainingGeometry.Payanda(wall, true);   // ön
            if (on != null) g.Payandalar.Add((on.Poligon, wall.FrontButtressSpacing, wall.FrontButtressWebThickness));
            var ar = RetainingGeometry.Payanda(wall, false);  // arka
            if (ar != null) g.Payandalar.Add((ar.Poligon, wall.RearButtressSpacing, wall.RearButtressWebThickness));
            g.YukAzaltma = YukAzaltmaPoligonu(wall);
        }
        return g;
    }

    /// <summary>Ön veya arka payanda poligonu.</summary>
    public static List<RPoint> PayandaUcgeni(RetainingWallAlternative wall, bool onde) =>
        RetainingGeometry.PayandaPoligonu(wall, onde);

    /// <summary>Yük azaltma plakası poligonu; plaka yoksa boş liste.</summary>
    public static List<RPoint> YukAzaltmaPoligonu(RetainingWallAlternative wall)
    {
        // An empty list makes Kes skip the slab, since it needs at least three points.
        if (wall.WallType != RetainingWallType.ReinforcedConcrete || !wall.HasReliefSlab
            || wall.WallPolygon.Count < 3)
        {
            return new List<RPoint>();
        }
        double topY = RetainingGeometry.WallTopY(wall);
        // bottom lies ReliefSlabDepth below the wall top and top a further thickness lower; e.g.
        // top 5.0, depth 1.0, thickness 0.3 give bottom 4.0 and top 3.7.
        double bottom = topY - wall.ReliefSlabDepth;
        double top = bottom - wall.ReliefSlabThickness;
        // The retained boundary is sampled 1e-6 below bottom, and the slab runs ReliefSlabLength
        // from there toward +X; the last vertex is shifted 0.02 toward -X, so that edge is
        // slightly inclined.
        double rearX = RetainingGeometry.RetainedBoundaryXAtY(wall, bottom - 1e-6);
        double frontX = rearX + wall.ReliefSlabLength;
        return new List<RPoint>
        {
            new(rearX, bottom), new(frontX, bottom), new(frontX, top), new(rearX - 0.02, top),
        };
    }

    /// <summary>Girdilerin imzası — derinlik, profil, bantlar, dolgu ve payandaları kapsar.</summary>
    public static string GirdiDamgasi(RetainingWallAlternative wall)
    {
        // Any change in the gathered inputs changes this string, so it can be compared with the
        // Damga that Kur stores in the mesh.
        return Damga(GirdileriTopla(wall));
    }

    private static string Damga(Girdi g)
    {
        // Numbers use round-trip "R" format with invariant culture, so the text does not depend on
        // locale and distinct doubles give distinct text; each point ends with ';' and each list
        // with '|'.
        var sb = new System.Text.StringBuilder(2048);
        void P(IEnumerable<RPoint> ps)
        {
            foreach (var p in ps)
            {
                sb.Append(p.X.ToString("R", System.Globalization.CultureInfo.InvariantCulture))
                    .Append(',')
                    .Append(p.Y.ToString("R", System.Globalization.CultureInfo.InvariantCulture))
                .Append(';');
            }
            sb.Append('|');
        }
        void D(double v) => sb.Append(v.ToString("R", System.Globalization.CultureInfo.InvariantCulture))
            .Append('|');

        // Field order is fixed; SolX, SagX, AltY and TavanY enter only through Kutu's corners.
        // Empty lists still emit '|', so each list keeps its position in the string.
        sb.Append((int)g.Tip).Append('|');
        D(g.Derinlik);
        D(g.BetonTemelUstY);
        P(g.Kutu);
        P(g.OnBosluk);
        P(g.ArkaBosluk);
        P(g.Duvar);
        P(g.Dolgu);
        P(g.YukAzaltma);
        sb.Append(g.DolguHex).Append('|')
            .Append(g.DolguAd).Append('|');
        foreach (var b in g.Bantlar)
        {
            D(b.Yalt); D(b.Yust);
            sb.Append(b.Hex).Append('|').Append(b.Ad).Append('|');
        }
        foreach (var p in g.Payandalar)
        {
            P(p.Poligon);
            D(p.Aralik);
            D(p.Et);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Kesiti çakışmayan bölgelere böler. Sonuç, girdi damgası değişmedikçe önbellekten döner.
    /// </summary>
    public static List<KesitParcasi> KesitParcalari(RetainingWallAlternative wall)
    {
        var g = GirdileriTopla(wall);
        string damga = Damga(g);
        // The lock covers only the lookup and the store; Kes runs outside it, so concurrent
        // callers with a new stamp may each compute, and the last store wins.
        lock (_kilit)
        {
            if (_sonParcalar != null && damga == _sonDamga)
            {
                // The same list instance goes to every caller with a matching stamp, so changing
                // it would alter later results.
                return _sonParcalar;
            }
        }
        var sonuc = Kes(g);
        lock (_kilit)
        {
            _sonDamga = damga;
            _sonParcalar = sonuc;
        }
        return sonuc;
    }

    private static List<KesitParcasi> Kes(Girdi g)
    {
        var parcalar = new List<KesitParcasi>();
        if (g.Duvar.Count < 3)
        {
            return parcalar;
        }
        // Zeminden çıkarılacaklar: ön boşluk, arka boşluk ve duvar
        var ics = new List<IReadOnlyList<RPoint>> { g.OnBosluk, g.ArkaBosluk, g.Duvar };
        // Soil is the box and band intersection minus voids, wall and, when present, backfill;
        // backfill is cut separately afterwards so soil and backfill do not overlap.
        bool dolgu = g.Dolgu.Count >= 3;
        foreach ((double yalt, double yust, string hex, string ad) in g.Bantlar)
        {
            // A band is kept only when its first bound exceeds the second by more than 1e-9; its
            // box spans from the second bound up to the first.
            if (yalt <= yust + 1e-9)
            {
                continue;
            }
            // The band box reaches one unit past SolX and SagX; intersecting it with Kutu clips it
            // back to the box.
            var bantKutu = new List<RPoint>
            {
                new(g.SolX - 1.0, yust), new(g.SagX + 1.0, yust),
                new(g.SagX + 1.0, yalt), new(g.SolX - 1.0, yalt),
            };
            var dahil = new List<IReadOnlyList<RPoint>>(ics);
            if (dolgu)
            {
                dahil.Add(g.Dolgu);
            }
            // One band can yield several pieces when the wall or voids split it, each carrying the
            // band's colour and name.
            foreach (var region in BolgeKes(new[] { g.Kutu, bantKutu }, dahil))
            {
                parcalar.Add(new KesitParcasi
                {
                    Tur = KesitParcaTuru.Zemin,
                    Poligon = region,
                    RenkHex = hex,
                    Ad = ad,
                });
            }
        }
        if (dolgu)
        {
            // Backfill pieces are Kutu intersected with the backfill polygon, minus both voids and
            // the wall.
            foreach (var region in BolgeKes(new[] { g.Kutu, g.Dolgu }, ics))
            {
                parcalar.Add(new KesitParcasi
                {
                    Tur = KesitParcaTuru.Dolgu,
                    Poligon = region,
                    RenkHex = g.DolguHex,
                    Ad = g.DolguAd,
                });
            }
        }
        if (!double.IsNaN(g.BetonTemelUstY))
        {
            // Beton temel: duvar × [min Y, temel üst] → BetonTemel; gerisi → Duvar
            double minX = g.Duvar.Min(p => p.X) - 1.0, maxX = g.Duvar.Max(p => p.X) + 1.0;
            double minY = g.Duvar.Min(p => p.Y) - 1.0;
            var temelKutusu = new List<RPoint>
            {
                new(minX, minY), new(maxX, minY),
                new(maxX, g.BetonTemelUstY), new(minX, g.BetonTemelUstY),
            };
            // Wall minus base box gives Duvar pieces and wall intersected with it gives
            // BetonTemel, so both share the cut line at BetonTemelUstY.
            foreach (var region in BolgeKes(new[] { g.Duvar }, new[] { temelKutusu }))
            {
                parcalar.Add(new KesitParcasi { Tur = KesitParcaTuru.Duvar, Poligon = region });
            }
            foreach (var region in BolgeKes(new[] { g.Duvar, temelKutusu }, Array.Empty<IReadOnlyList<RPoint>>()))
            {
                parcalar.Add(new KesitParcasi { Tur = KesitParcaTuru.BetonTemel, Poligon = region });
            }
        }
        else
        {
            // Without a base the wall becomes a single counterclockwise piece.
            parcalar.Add(new KesitParcasi { Tur = KesitParcaTuru.Duvar, Poligon = Yonlu(g.Duvar) });
        }
        // One Payanda piece is added per Payandalar entry, in the same order, which Kur relies on
        // to match spacing and thickness; buttresses are not cut against soil or wall.
        foreach (var p in g.Payandalar)
        {
            var pl = p.Poligon;
            parcalar.Add(new KesitParcasi
            {
                Tur = KesitParcaTuru.Payanda,
                Poligon = Yonlu(pl),
            });
        }
        // The relief slab is added only with at least three points, oriented counterclockwise.
        if (g.YukAzaltma.Count >= 3)
        {
            parcalar.Add(new KesitParcasi { Tur = KesitParcaTuru.YukAzaltma, Poligon = Yonlu(g.YukAzaltma) });
        }
        return parcalar;
    }

    /// <summary>
    /// Kesit parçalarından 3B cisim/yüz ağını kurar: her cisim için ön/arka kapak ve
    /// profil noktalarında bölünmüş yan yüzler.
    /// </summary>
    public static UcBoyutAg Kur(RetainingWallAlternative wall)
    {
        var g = GirdileriTopla(wall);
        // A probe counts as soil when inside the box and outside both voids and the wall; backfill
        // is not excluded, so it counts as soil here.
        bool Zeminde(double cx, double cy) =>
            RetainingUcBoyutAg.IcindeMi(g.Kutu, cx, cy)
            && !RetainingUcBoyutAg.IcindeMi(g.OnBosluk, cx, cy)
            && !RetainingUcBoyutAg.IcindeMi(g.ArkaBosluk, cx, cy)
            && !RetainingUcBoyutAg.IcindeMi(g.Duvar, cx, cy);
        bool Duvarda(double dg, double dk) => RetainingUcBoyutAg.IcindeMi(g.Duvar, dg, dk);

        // The stamp comes from this call's own inputs, the same key KesitParcalari computes for
        // the pieces fetched next.
        string damga = Damga(g);
        var parcalar = KesitParcalari(wall);
        double d = g.Derinlik;

        // Cisimler: payanda dışındaki parçalar tüm derinlik boyunca sürer; payandalar
        // aralık adımıyla gövde kalınlığında dilimler olarak yerleşir.
        var cisimler = new List<UcBoyutCisim>();
        // pi walks Payandalar in step with the Payanda pieces met in the loop.
        int pi = 0;
        for (int i = 0; i < parcalar.Count; i++)
        {
            if (parcalar[i].Tur != KesitParcaTuru.Payanda)
            {
                cisimler.Add(new UcBoyutCisim(i, 0.0, d));
            }
            else
            {
                var (_, aralik, et) = g.Payandalar[pi++];
                // Spacing is clamped to [0.5, 12] and web thickness to [0.15, 1.0]; the first
                // slice centres at half a spacing, or at mid-depth when the depth is shorter than
                // one spacing.
                double kalinlik = Math.Clamp(aralik, 0.5, 12.0);
                double gen = Math.Clamp(et, 0.15, 1.0);
                double kapak = d < kalinlik ? d * 0.5 : kalinlik * 0.5;
                // Example: depth 10, spacing 3, thickness 0.4 centre slices at 1.5, 4.5 and 7.5,
                // giving [1.3,1.7], [4.3,4.7] and [7.3,7.7]; 10.5 passes the depth and ends the
                // loop. Ends are clamped to [0, d] and empty slices skipped.
                while (kapak < d - 1e-6)
                {
                    double z0 = Math.Max(0.0, kapak - gen * 0.5);
                    double z1 = Math.Min(d, kapak + gen * 0.5);
                    if (z1 > z0)
                    {
                        cisimler.Add(new UcBoyutCisim(i, z0, z1));
                    }
                    kapak += kalinlik;
                }
            }
        }
        // Yan yüzleri bölmek için kullanılan profil noktaları
        var profilNoktalari = parcalar.SelectMany(p => p.Poligon)
            .Concat(g.OnBosluk).Concat(g.ArkaBosluk).Concat(g.Duvar).Concat(g.Dolgu)
            .ToList();

        var yuzler = new List<UcBoyutYuz>();
        for (int ci = 0; ci < cisimler.Count; ci++)
        {
            var (parcaNo, z0, z1) = cisimler[ci];
            var poli = parcalar[parcaNo].Poligon;
            // A piece with fewer than three points gets a body but no faces.
            if (poli.Count < 3) continue;
            // Soil, backfill, wall and base faces may be flagged hidden; buttress and relief slab
            // faces never are.
            bool zeminYuz = parcalar[parcaNo].Tur is KesitParcaTuru.Zemin or KesitParcaTuru.Dolgu
                or KesitParcaTuru.Duvar or KesitParcaTuru.BetonTemel;
            bool duvarYuz = parcalar[parcaNo].Tur is KesitParcaTuru.Duvar or KesitParcaTuru.BetonTemel;
            // Pieces are counterclockwise, so the front cap at z0 (normal -Z) keeps their order
            // and the back cap at z1 (normal +Z) reverses it, giving both caps the same winding
            // seen from outside.
            yuzler.Add(new UcBoyutYuz
            {
                Cisim = ci, Tur = UcBoyutYuzTuru.OnKapak, Nz = -1.0,
                Koseler = poli.Select(p => new Nokta3(p.X, p.Y, z0)).ToArray(),
            });
            yuzler.Add(new UcBoyutYuz
            {
                Cisim = ci, Tur = UcBoyutYuzTuru.ArkaKapak, Nz = 1.0,
                Koseler = poli.AsEnumerable().Reverse().Select(p => new Nokta3(p.X, p.Y, z1)).ToArray(),
            });
            for (int va = 0; va < poli.Count; va++)
            {
                var ad = poli[va];
                var bd = poli[(va + 1) % poli.Count];
                double ex = bd.X - ad.X, ey = bd.Y - ad.Y;
                double len = Math.Sqrt(ex * ex + ey * ey);
                if (len < 1e-12) continue;
                // For a counterclockwise piece (ey, -ex)/len points outward; e.g. edge (0,0)→(1,0)
                // gives (0,-1).
                double nx = ey / len, ny = -ex / len;
                // Kenar üzerinde kalan profil noktalarında yan yüz parçalara bölünür.
                var kesimler = new List<double> { 0.0, 1.0 };
                foreach (var pn in profilNoktalari)
                {
                    // t is the point's projection along the edge; points strictly inside (0,1) and
                    // within 1e-7 of the edge (squared 1e-14) become cut positions, so faces break
                    // at neighbouring pieces' vertices.
                    double t = ((pn.X - ad.X) * ex + (pn.Y - ad.Y) * ey) / (len * len);
                    if (t <= 1e-9 || t >= 0.999999999) continue;
                    double fx = ad.X + t * ex - pn.X;
                    double fy = ad.Y + t * ey - pn.Y;
                    if (fx * fx + fy * fy < 1e-14)
                    {
                        kesimler.Add(t);
                    }
                }
                kesimler.Sort();
                for (int k = 0; k + 1 < kesimler.Count; k++)
                {
                    double t0 = kesimler[k], t1 = kesimler[k + 1];
                    // Sub-segments shorter than 1e-9 are dropped, which also absorbs duplicate cut
                    // positions.
                    if ((t1 - t0) * len < 1e-9) continue;
                    double x0 = ad.X + t0 * ex, y0 = ad.Y + t0 * ey;
                    double x1 = ad.X + t1 * ex, y1 = ad.Y + t1 * ey;
                    // Yüzün dış tarafı zemin (veya duvar yüzü için duvar) içindeyse yüz gizlidir.
                    bool gizli = false;
                    if (zeminYuz)
                    {
                        // The probe sits 1e-3 outside the midpoint along the normal; a wall or
                        // base face is also hidden when the probe falls in the wall, as on the
                        // line shared by base and wall.
                        double mx = (x0 + x1) * 0.5 + nx * 1e-3;
                        double my = (y0 + y1) * 0.5 + ny * 1e-3;
                        gizli = Zeminde(mx, my)
                        || (duvarYuz && Duvarda(mx, my));
                    }
                    // Corners run (x0,y0,z0), (x1,y1,z0), (x1,y1,z1), (x0,y0,z1); Kesit reads
                    // corners 0 and 3 for the z range.
                    yuzler.Add(new UcBoyutYuz
                    {
                        Cisim = ci, Tur = UcBoyutYuzTuru.Yan, Nx = nx, Ny = ny,
                        Gizli = gizli,
                        Koseler = new[]
                        {
                            new Nokta3(x0, y0, z0), new Nokta3(x1, y1, z0),
                            new Nokta3(x1, y1, z1), new Nokta3(x0, y0, z1),
                        },
                    });
                }
            }
        }
        return new UcBoyutAg { Parcalar = parcalar, Cisimler = cisimler, Yuzler = yuzler, Derinlik = d, Damga = damga };
    }

    /// <summary>Bir cismin yan yüzlerinin z derinliğindeki kesit doğru parçaları.</summary>
    public static List<(RPoint, RPoint)> Kesit(UcBoyutAg ag, int cisim, double z)
    {
        var sonuc = new List<(RPoint, RPoint)>();
        // Only side faces of the given body are used; a body number with no faces yields an empty
        // list.
        foreach (var yuz in ag.Yuzler)
        {
            if (yuz.Cisim != cisim || yuz.Tur != UcBoyutYuzTuru.Yan)
            {
                continue;
            }
            var k = yuz.Koseler;
            double za = k[0].Z, zb = k[3].Z;
            // Faces whose z range, widened by 1e-12, misses z are skipped; a z exactly at a slice
            // end still uses the face.
            if (z < za - 1e-12 || z > zb + 1e-12)
            {
                continue;
            }
            // Corners are interpolated between z0 and z1; side faces are prisms, so X and Y stay
            // those of the edge and each result is the segment (x0,y0)–(x1,y1).
            double t = zb - za < 1e-12 ? 0.0 : (z - za) / (zb - za);
            sonuc.Add((
                new RPoint(k[0].X + (k[3].X - k[0].X) * t, k[0].Y + (k[3].Y - k[0].Y) * t),
                new RPoint(k[1].X + (k[2].X - k[1].X) * t, k[1].Y + (k[2].Y - k[1].Y) * t)));
        }
        return sonuc;
    }

    /// <summary>Nokta poligonun içinde mi (ışın yöntemi).</summary>
    public static bool IcindeMi(IReadOnlyList<RPoint> poly, double x, double y)
    {
        bool icinde = false;
        int n = poly.Count;
        if (n < 3)
        {
            return false;
        }
        // Even-odd rule: toggles for each edge straddling y whose crossing lies right of x; the
        // half-open test counts a vertex at exactly y once and skips horizontal edges, so the
        // division never hits zero.
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            var a = poly[i];
            var b = poly[j];
            if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
            {
                icinde = !icinde;
            }
        }
        return icinde;
    }

    /// <summary>İşaretli alan (saat yönü tersi pozitif).</summary>
    public static double IsaretliAlan(IReadOnlyList<RPoint> p)
    {
        double alan = 0.0;
        for (int i = 0; i < p.Count; i++)
        {
            var a = p[i];
            var b = p[(i + 1) % p.Count];
            // Shoelace sum; the square (0,0),(1,0),(1,1),(0,1) gives 1, reversed gives -1, and an
            // empty list gives 0.
            alan += a.X * b.Y - b.X * a.Y;
        }
        return alan * 0.5;
    }

    private static List<RPoint> Yonlu(IReadOnlyList<RPoint> p)
    {
        var sonuc = p.Select(q => q.Clone()).ToList();
        // Zero-area input keeps its order.
        if (IsaretliAlan(sonuc) < 0.0)
        {
            sonuc.Reverse();
        }
        return sonuc;
    }

    /// <summary>
    /// Tüm "dahil" poligonların kesişiminden "haric" poligonları çıkarır; sonuç
    /// bölgeleri yatay dilimlerle kurulup halkalar halinde döndürür.
    /// </summary>
    internal static List<List<RPoint>> BolgeKes(IReadOnlyList<IReadOnlyList<RPoint>> dahil, IReadOnlyList<IReadOnlyList<RPoint>> haric)
    {
        var sonuc = new List<List<RPoint>>();
        // A degenerate include polygon makes the result empty, while degenerate exclude polygons
        // are just ignored.
        if (dahil.Count == 0 || dahil.Any(p => p.Count < 3))
        {
            return sonuc;
        }
        // Include polygons come first in hepsi, so an index below dahilSayisi marks an include
        // polygon during the sweep.
        var hepsi = dahil.Concat(haric.Where(p => p.Count >= 3)).ToList();
        int dahilSayisi = dahil.Count;

        var kenarlar = new List<List<Kenar>>();
        foreach (var poly in hepsi)
        {
            var liste = new List<Kenar>();
            for (int i = 0; i < poly.Count; i++)
            {
                var a = poly[i];
                var b = poly[(i + 1) % poly.Count];
                // Exactly horizontal edges are left out: the sweep never crosses them at slab
                // mid-heights, and Kenar.XAt would divide by zero on them.
                if (a.Y != b.Y)
                {
                    liste.Add(new Kenar(a.X, a.Y, b.X, b.Y));
                }
            }
            kenarlar.Add(liste);
        }

        // The result can only lie between the highest bottom and the lowest top of the include
        // polygons.
        double yMin = dahil.Max(p => p.Min(q => q.Y));
        double yMax = dahil.Min(p => p.Max(q => q.Y));
        if (yMax <= yMin)
        {
            return sonuc;
        }

        // Dilim seviyeleri: köşe noktaları + kenar kesişimleri
        var seviyeler = new List<double> { yMin, yMax };
        // Slab boundaries sit at every vertex height and crossing height in range, so no edges
        // cross inside a slab and each inside span there is a trapezoid.
        foreach (var poly in hepsi)
        {
            foreach (var p in poly)
            {
                if (p.Y > yMin && p.Y < yMax)
                {
                    seviyeler.Add(p.Y);
                }
            }
        }
        for (int i = 0; i < kenarlar.Count; i++)
        {
            // Only edges of different polygons are tested, so crossings within one polygon add no
            // level; near-parallel pairs (relative cross product at most 1e-12) are skipped.
            for (int j = i + 1; j < kenarlar.Count; j++)
            {
                foreach (var k1 in kenarlar[i])
                {
                    foreach (var k2 in kenarlar[j])
                    {
                        double dx1 = k1.Bx - k1.Ax, dy1 = k1.By - k1.Ay;
                        double dx2 = k2.Bx - k2.Ax, dy2 = k2.By - k2.Ay;
                        double capraz = dx1 * dy2 - dy1 * dx2;
                        double olcek = Math.Sqrt((dx1 * dx1 + dy1 * dy1) * (dx2 * dx2 + dy2 * dy2));
                        if (Math.Abs(capraz) <= 1e-12 * olcek)
                        {
                            continue;
                        }
                        double ox = k2.Ax - k1.Ax, oy = k2.Ay - k1.Ay;
                        double t = (ox * dy2 - oy * dx2) / capraz;
                        double u = (ox * dy1 - oy * dx1) / capraz;
                        // Crossings at or very near an edge end are skipped, since such heights
                        // come from vertex levels.
                        if (t <= 1e-12 || t >= 0.999999999999 || u <= 1e-12 || u >= 0.999999999999)
                        {
                            continue;
                        }
                        double yk = k1.Ay + t * dy1;
                        if (yk > yMin && yk < yMax)
                        {
                            seviyeler.Add(yk);
                        }
                    }
                }
            }
        }
        seviyeler.Sort();
        var dilimler = new List<double>();
        foreach (double y in seviyeler)
        {
            // Levels within 1e-9 of the last kept one merge; the final level is then reset to yMax
            // so the top stays exact.
            if (dilimler.Count == 0 || y - dilimler[dilimler.Count - 1] > 1e-9)
            {
                dilimler.Add(y);
            }
        }
        if (dilimler.Count < 2)
        {
            return sonuc;
        }
        dilimler[dilimler.Count - 1] = yMax;

        var noktalar = new List<(double X, double Y)>();
        var izgara = new Dictionary<(long, long), List<int>>();
        var yatay = new Dictionary<int, List<(double X0, double X1, int Yon)>>();

        // Merges points within 1e-8 on both axes into one id; cells are 1e-7 wide and the 3x3
        // neighbourhood is searched, so matches across a cell border are found.
        int NoktaId(double x, double y)
        {
            long kx = (long)Math.Floor(x / 1e-7), ky = (long)Math.Floor(y / 1e-7);
            for (int ix = -1; ix <= 1; ix++)
            {
                for (int iy = -1; iy <= 1; iy++)
                {
                    if (izgara.TryGetValue((kx + ix, ky + iy), out var hucre))
                    {
                        foreach (int i in hucre)
                        {
                            if (Math.Abs(noktalar[i].X - x) < 1e-8 && Math.Abs(noktalar[i].Y - y) < 1e-8)
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            noktalar.Add((x, y));
            int id = noktalar.Count - 1;
            if (!izgara.TryGetValue((kx, ky), out var liste))
            {
                izgara[(kx, ky)] = liste = new List<int>();
            }
            liste.Add(id);
            return id;
        }

        // Direction +1 marks a trapezoid's bottom edge at level s, -1 its top edge at level s+1.
        void YatayEkle(int seviye, double xa, double xb, int yon)
        {
            if (!yatay.TryGetValue(seviye, out var liste))
            {
                yatay[seviye] = liste = new List<(double X0, double X1, int Yon)>();
            }
            liste.Add((Math.Min(xa, xb), Math.Max(xa, xb), yon));
        }

        // Her dilimde içte kalan yamuklar: dikey kenarlar + yatay aralıklar
        var dikey = new List<(int A, int B)>();
        var kesisen = new List<(double X, int Poly, Kenar Kenar)>();
        var icinde = new bool[hepsi.Count];
        for (int s = 0; s + 1 < dilimler.Count; s++)
        {
            double y0 = dilimler[s], y1 = dilimler[s + 1];
            double ym = (y0 + y1) * 0.5;
            kesisen.Clear();
            for (int pi = 0; pi < kenarlar.Count; pi++)
            {
                foreach (var k in kenarlar[pi])
                {
                    // Edges straddling the slab's mid-height span the whole slab, since no level
                    // lies strictly inside it.
                    if (k.Ay < ym != k.By < ym)
                    {
                        kesisen.Add((k.XAt(ym), pi, k));
                    }
                }
            }
            kesisen.Sort((m, n) => m.X.CompareTo(n.X));
            Array.Clear(icinde);
            bool oncekiIcerde = false;
            Kenar solKenar = default;
            foreach (var (_, pi, kenar) in kesisen)
            {
                // Parity is kept per polygon; a span is inside when it is inside every include
                // polygon and outside every exclude one.
                icinde[pi] = !icinde[pi];
                bool icerde = true;
                for (int q = 0; q < hepsi.Count && icerde; q++)
                {
                    icerde = q < dahilSayisi ? icinde[q] : !icinde[q];
                }
                if (icerde && !oncekiIcerde)
                {
                    solKenar = kenar;
                }
                else if (!icerde && oncekiIcerde)
                {
                    // Leaving the inside closes a trapezoid between the edge where it began and
                    // the current edge, evaluated at both slab ends.
                    double xl0 = solKenar.XAt(y0), xl1 = solKenar.XAt(y1);
                    double xr0 = kenar.XAt(y0), xr1 = kenar.XAt(y1);
                    // Right ends are clamped to the left ones so rounding cannot give negative
                    // width.
                    if (xr0 < xl0) xr0 = xl0;
                    if (xr1 < xl1) xr1 = xl1;
                    if (Math.Max(xr0 - xl0, xr1 - xl1) > 1e-9)
                    {
                        if (xr0 - xl0 > 1e-12)
                        {
                            YatayEkle(s, xl0, xr0, 1);
                        }
                        if (xr1 - xl1 > 1e-12)
                        {
                            YatayEkle(s + 1, xl1, xr1, -1);
                        }
                        // Each trapezoid is recorded counterclockwise: bottom left to right, right
                        // side up, top right to left, left side down.
                        dikey.Add((NoktaId(xr0, y0), NoktaId(xr1, y1)));
                        dikey.Add((NoktaId(xl1, y1), NoktaId(xl0, y0)));
                    }
                }
                oncekiIcerde = icerde;
            }
        }

        // Yatay aralıklar: aynı seviyedeki zıt yönlüler birbirini götürür
        var yonluKenarlar = new List<(int A, int B)>();
        // Per level, intervals are split at all endpoints and directions summed per piece, so a
        // top over a bottom cancels; e.g. top [0,2] (-1) and bottom [1,3] (+1) leave 1→0 and 2→3,
        // nothing on [1,2].
        foreach (var (seviye, araliklar) in yatay)
        {
            double y = dilimler[seviye];
            var xs = araliklar.SelectMany(p => new[] { p.X0, p.X1 }).OrderBy(x => x).ToList();
            var tekil = new List<double>();
            foreach (double x in xs)
            {
                if (tekil.Count == 0 || x - tekil[tekil.Count - 1] > 1e-9)
                {
                    tekil.Add(x);
                }
            }
            for (int i = 0; i + 1 < tekil.Count; i++)
            {
                double xm = (tekil[i] + tekil[i + 1]) * 0.5;
                int toplam = 0;
                foreach (var a in araliklar)
                {
                    if (a.X0 < xm && a.X1 > xm)
                    {
                        toplam += a.Yon;
                    }
                }
                if (toplam > 0)
                {
                    yonluKenarlar.Add((NoktaId(tekil[i], y), NoktaId(tekil[i + 1], y)));
                }
                else if (toplam < 0)
                {
                    yonluKenarlar.Add((NoktaId(tekil[i + 1], y), NoktaId(tekil[i], y)));
                }
            }
        }

        // Dikey kenarlar: ters yönlü çiftler birbirini götürür
        var sayac = new Dictionary<(int, int), int>();
        // A side shared by adjacent trapezoids appears once in each direction and cancels; sides
        // whose ends merged into one point are dropped.
        foreach (var e in dikey)
        {
            if (e.A == e.B)
            {
                continue;
            }
            if (sayac.TryGetValue((e.B, e.A), out int ters) && ters > 0)
            {
                sayac[(e.B, e.A)] = ters - 1;
            }
            else
            {
                sayac[e] = sayac.TryGetValue(e, out int adet) ? adet + 1 : 1;
            }
        }
        foreach (var (e, adet) in sayac)
        {
            for (int i = 0; i < adet; i++)
            {
                yonluKenarlar.Add(e);
            }
        }

        // Halkaları izle
        var cikis = new Dictionary<int, List<int>>();
        // Edges are indexed by start vertex so each step of a walk can find its candidates.
        for (int i = 0; i < yonluKenarlar.Count; i++)
        {
            if (!cikis.TryGetValue(yonluKenarlar[i].A, out var liste))
            {
                cikis[yonluKenarlar[i].A] = liste = new List<int>();
            }
            liste.Add(i);
        }
        var kullanildi = new bool[yonluKenarlar.Count];
        for (int i = 0; i < yonluKenarlar.Count; i++)
        {
            if (kullanildi[i])
            {
                continue;
            }
            int baslangic = yonluKenarlar[i].A;
            var halka = new List<int> { baslangic };
            kullanildi[i] = true;
            int onceki = baslangic;
            int simdiki = yonluKenarlar[i].B;
            bool kapandi = false;
            // The step limit of edge count plus two stops runaway walks; a walk that does not
            // return to its start is dropped, and its edges stay marked used.
            for (int adim = 0; adim < yonluKenarlar.Count + 2; adim++)
            {
                if (simdiki == baslangic)
                {
                    kapandi = true;
                    break;
                }
                halka.Add(simdiki);
                if (!cikis.TryGetValue(simdiki, out var adaylar))
                {
                    break;
                }
                // g points back to the previous point and donus is the clockwise angle from g to a
                // candidate, in (0, 2π]; the smallest is the sharpest left turn, keeping rings
                // that touch at a vertex apart. Arriving eastward, north (π/2) beats east (π) and
                // south (3π/2); going straight back counts as 2π.
                double gx = noktalar[onceki].X - noktalar[simdiki].X;
                double gy = noktalar[onceki].Y - noktalar[simdiki].Y;
                int secilen = -1;
                double enKucuk = double.MaxValue;
                foreach (int aday in adaylar)
                {
                    if (kullanildi[aday])
                    {
                        continue;
                    }
                    double cx = noktalar[yonluKenarlar[aday].B].X - noktalar[simdiki].X;
                    double cy = noktalar[yonluKenarlar[aday].B].Y - noktalar[simdiki].Y;
                    double aci = Math.Atan2(gx * cy - gy * cx, gx * cx + gy * cy);
                    double donus = aci <= 0.0 ? -aci : 2.0 * Math.PI - aci;
                    if (donus < 1e-12)
                    {
                        donus = 2.0 * Math.PI;
                    }
                    if (donus < enKucuk)
                    {
                        enKucuk = donus;
                        secilen = aday;
                    }
                }
                if (secilen < 0)
                {
                    break;
                }
                kullanildi[secilen] = true;
                onceki = simdiki;
                simdiki = yonluKenarlar[secilen].B;
            }
            if (!kapandi)
            {
                continue;
            }
            var poligon = Sadelestir(halka.Select(id => new RPoint(noktalar[id].X, noktalar[id].Y)).ToList());
            // Only rings with signed area of at least 1e-5 are returned, so clockwise rings, whose
            // area is negative, are not.
            if (poligon.Count >= 3 && !(IsaretliAlan(poligon) < 1e-5))
            {
                sonuc.Add(poligon);
            }
        }
        return sonuc;
    }

    /// <summary>Çakışık ve doğrusal ara noktaları kaldırır.</summary>
    private static List<RPoint> Sadelestir(List<RPoint> p)
    {
        bool degisti = true;
        // Passes repeat until nothing changes or fewer than three points remain; the passed list
        // itself is edited and returned.
        while (degisti && p.Count >= 3)
        {
            degisti = false;
            for (int i = 0; i < p.Count && p.Count >= 3; i++)
            {
                var onceki = p[(i - 1 + p.Count) % p.Count];
                var nokta = p[i];
                var sonraki = p[(i + 1) % p.Count];
                double ax = nokta.X - onceki.X, ay = nokta.Y - onceki.Y;
                double bx = sonraki.X - nokta.X, by = sonraki.Y - nokta.Y;
                double la = Math.Sqrt(ax * ax + ay * ay);
                double lb = Math.Sqrt(bx * bx + by * by);
                // A vertex within 1e-9 of a neighbour is removed.
                if (la < 1e-9 || lb < 1e-9)
                {
                    p.RemoveAt(i);
                    degisti = true;
                    i--;
                    continue;
                }
                double capraz = ax * by - ay * bx;
                double cx = sonraki.X - onceki.X, cy = sonraki.Y - onceki.Y;
                double lc = Math.Sqrt(cx * cx + cy * cy);
                // sapma is the vertex's distance from the chord joining its neighbours; below 1e-9
                // the vertex is collinear and removed, and when both neighbours coincide the spike
                // vertex is removed too.
                double sapma = lc < 1e-12 ? 0.0 : Math.Abs(capraz) / lc;
                if (sapma < 1e-9)
                {
                    p.RemoveAt(i);
                    degisti = true;
                    i--;
                }
            }
        }
        return p;
    }

    /// <summary>
    /// Inputs gathered for one cut; polygon lists start empty so a missing part serializes and cuts
    /// as nothing.
    /// </summary>
    private sealed class Girdi
    {
        public double SolX;
        public double SagX;
        public double AltY;
        public double TavanY;
        public string DolguHex;
        public string DolguAd;
        public double Derinlik;
        public RetainingWallType Tip;
        public List<RPoint> Kutu = new List<RPoint>();
        public List<RPoint> OnBosluk = new List<RPoint>();
        public List<RPoint> ArkaBosluk = new List<RPoint>();
        public List<RPoint> Duvar = new List<RPoint>();
        public List<(double Yalt, double Yust, string Hex, string Ad)> Bantlar = new List<(double Yalt, double Yust, string Hex, string Ad)>();
        public List<RPoint> Dolgu = new List<RPoint>();
        /// <summary>
        /// NaN means no concrete base; Kes then keeps the wall as one piece.
        /// </summary>
        public double BetonTemelUstY = double.NaN;
        public List<(List<RPoint> Poligon, double Aralik, double Et)> Payandalar = new List<(List<RPoint> Poligon, double Aralik, double Et)>();
        public List<RPoint> YukAzaltma = new List<RPoint>();
    }

    /// <summary>
    /// A non-horizontal edge from A to B; XAt returns the stored X exactly at either endpoint
    /// height, so trapezoid corners on shared vertices match bit for bit.
    /// </summary>
    private readonly record struct Kenar(double Ax, double Ay, double Bx, double By)
    {
        public double XAt(double y)
        {
            if (y == Ay)
            {
                return Ax;
            }
            if (y == By)
            {
                return Bx;
            }
            // Linear interpolation along the edge; BolgeKes never stores horizontal edges, so By
            // minus Ay is not zero here.
            return Ax + (Bx - Ax) * (y - Ay) / (By - Ay);
        }
    }
}
