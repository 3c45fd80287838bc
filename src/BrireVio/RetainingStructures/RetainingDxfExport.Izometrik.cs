/*
 * Draws two shaded isometric views of a retaining wall, one from each side, onto a drawing sheet
 * and returns the horizontal width used and the lowest Y reached. It first picks a displayed wall
 * length and builds a 3D mesh from a copy of the wall at that depth. It then turns 2D profiles
 * into prisms: panels and strips plus a wireframe for reinforced fill, one prism per gabion cell,
 * or else the wall, buttress and concrete base parts. For each camera it keeps the faces turned
 * toward the viewer, shades them against a light and finds their outline edges. It projects these
 * to the screen and writes hatch and edge segments clipped by later faces, placing the views left
 * to right.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// DXF (AutoCAD) çıktısı üretir.
/// </summary>
public static partial class RetainingDxfExport
{
    /// <summary>
    /// Duvarın ÖN (pasif taraf) ve ARKA (dolgu tarafı) 3B izometrik görünüşlerini çizer;
    /// kullanılan yatay uzunluğu ve en alt Y değerini döndürür.
    /// </summary>
    private static (double Uzunluk, double MinY) IzometrikCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        // Text height of the sheet; titles and notes are sized as multiples of it.
        double yazi = p.Yazi;
        var boylar = RetainingAno.Boylar(wall, s.DilatasyonAraligiM);
        // The larger spacing of the enabled buttress rows, 0 if none. Example: longest block 10 m
        // and spacing 3 m give min(10, max(9, 6)) = 9 m, which the clamp keeps.
        double baglanti = Math.Max(wall.HasFrontButtress ? wall.FrontButtressSpacing : 0,
            wall.HasRearButtress ? wall.RearButtressSpacing : 0);
        // Gösterilen duvar boyu: en uzun blok boyunu aşmadan en az 3 payanda aralığı / 6 m (3–20 m)
        double kes = Math.Clamp(Math.Min(boylar.Count > 0 ? boylar.Max() : RetainingGeometry.Depth3D(wall),
                                         Math.Max(3.0 * Math.Max(baglanti, 1), 6.0)),
                                3.0, 20.0);
        // Donatılı dolgu: gösterilen boy ≈ 4 şerit yatay aralığı
        var mse0 = MseVeriKur(wall, s);
        // Reinforced fill overrides the length above. Sh = 0.75 gives max(3, 4.5) = 4.5 m; Sh = 2
        // gives 8 m.
        if (mse0 != null) kes = Math.Clamp(Math.Max(4.0 * mse0.Sh, 4.5), 3.0, 12.0);
        bool payandali = IzoPayandali(wall);
        // The mesh is built from this copy with its scene depth set to kes, while bounds and other
        // inputs are read from wall.
        var sim = wall.DeepClone();
        sim.SceneDepth3D = kes;                                    // ağ, gösterilen boyda kurulur
        var ag = RetainingUcBoyutAg.Kur(sim);
        var (minX, maxX, _, _) = RetainingGeometry.WallBounds(wall);
        // Profile width plus shown length; only used to size the gap between the two views.
        double eksenBoy = maxX - minX + kes;
        // solX is the left edge of the next view, baskaYon the rightmost drawn X, and minY the
        // lowest drawn Y.
        double solX = 0, baskaYon = 0, minY = double.PositiveInfinity;
        // Mean X of all wall and buttress vertices (0 when there are none), used below to split
        // buttresses into two shading groups.
        var enAtlanDus = ag.Parcalar.Where(q => q.Tur == KesitParcaTuru.Duvar || q.Tur == KesitParcaTuru.Payanda)
                                    .SelectMany(q => q.Poligon).Select(q => q.X).DefaultIfEmpty(0).Average();
        // Profili z0..z1 arasında prizmaya çevirir
        IzoYuz[] Prizma(IReadOnlyList<RPoint> poly, double z0, double z1)
        {
            var yz = new List<IzoYuz>();
            // The bottom cap is reversed so its winding matches its downward normal.
            yz.Add(new IzoYuz(poly.Select(q => new V3(q.X, q.Y, z0)).Reverse().ToArray(), new V3(0, 0, -1), false));
            yz.Add(new IzoYuz(poly.Select(q => new V3(q.X, q.Y, z1)).ToArray(), new V3(0, 0, 1), false));
            for (int k = 0; k < poly.Count; k++)
            {
                var a = poly[k]; var b = poly[(k + 1) % poly.Count];
                double ux = b.X - a.X, uy = b.Y - a.Y, m = Math.Sqrt(ux * ux + uy * uy);
                // Zero-length edges are skipped so the normal division below never divides by
                // zero.
                if (m < 1e-9) continue;
                // (uy, -ux)/m points outward when the profile runs counterclockwise.
                yz.Add(new IzoYuz(new[] { new V3(a.X, a.Y, z0), new V3(b.X, b.Y, z0), new V3(b.X, b.Y, z1), new V3(a.X, a.Y, z1) }, new V3(uy / m, -ux / m, 0), true));
            }
            return yz.ToArray();
        }

        var cisimler = new List<IzoCisim>();
        var sekil = new List<(V3 a, V3 b)>();                       // donatılı dolgunun tel kafes kenar çizgileri
        if (mse0 != null && ag.Cisimler.Count > 0)
        {
            // Donatılı dolgu: paneller + şeritler + duvar profili çevresinin kenar çizgileri
            double zAlt = ag.Cisimler.Min(c => c.Z0), zUst = ag.Cisimler.Max(c => c.Z1);
            // Each profile edge adds a bottom line, a top line and a vertical at its start vertex,
            // forming an open wireframe of the fill.
            var ofset = wall.WallPolygon;                          // duvar profili çevresi
            for (int k = 0; k < ofset.Count; k++)
            {
                var a = ofset[k]; var b = ofset[(k + 1) % ofset.Count];
                sekil.Add((new V3(a.X, a.Y, zAlt), new V3(b.X, b.Y, zAlt)));
                sekil.Add((new V3(a.X, a.Y, zUst), new V3(b.X, b.Y, zUst)));
                sekil.Add((new V3(a.X, a.Y, zAlt), new V3(a.X, a.Y, zUst)));
            }
            foreach (var pan in mse0.Paneller)
                cisimler.Add(new IzoCisim(Prizma(pan, zAlt, zUst).ToList(),
                    new V3(pan.Average(q => q.X), pan.Average(q => q.Y), (zAlt + zUst) / 2), 1, false));
            // Example: a 4 mm strip gives 0.004·4 = 0.016, raised to the 0.05 minimum.
            double bz = Math.Max(0.08, wall.MseSeritGenisligi), bk = Math.Max(0.05, wall.MseSeritKalinligi / 1000.0 * 4); // şerit kalınlığı görünsün diye büyütülür
            // Rows start half a spacing above zAlt and repeat every Sh while the strip's top stays
            // within zUst. With zAlt 0, zUst 4.5, Sh 0.75 and bz 0.08, rows at 0.375…4.125 give
            // six strips.
            foreach (var (y, xs, xe) in mse0.Seritler)
                for (double z = zAlt + mse0.Sh / 2; z + bz / 2 <= zUst + 1e-9; z += mse0.Sh)
                {
                    // The strip starts T past xs and runs to xe, with thickness bk centred on y.
                    var poly = new[] { new RPoint(xs + mse0.T, y - bk / 2), new RPoint(xe, y - bk / 2), new RPoint(xe, y + bk / 2), new RPoint(xs + mse0.T, y + bk / 2) };
                    cisimler.Add(new IzoCisim(Prizma(poly, z - bz / 2, z + bz / 2).ToList(), new V3((xs + xe) / 2, y, z), 0, true));
                }
        }
        else if (wall.WallType == RetainingWallType.Gabion && RetainingGeometry.BuildGabionCells(wall).Count > 0 && ag.Cisimler.Count > 0)
        {
            // Gabyon: her sepet hücresi ayrı bir prizma olarak çizilir
            double zAlt = ag.Cisimler.Min(c => c.Z0), zUst = ag.Cisimler.Max(c => c.Z1);
            // Cell X and Z bounds become the profile's X and Y; each cell spans the full mesh
            // depth.
            foreach (var (hx0, hx1, hz0, hz1, hy) in RetainingGeometry.BuildGabionCells(wall))
            {
                var kosele = new[] { new RPoint(hx0, hz0), new RPoint(hx1, hz0), new RPoint(hx1, hz1), new RPoint(hx0, hz1) };
                cisimler.Add(new IzoCisim(Prizma(kosele, zAlt, zUst).ToList(), new V3((hx0 + hx1) / 2, (hz0 + hz1) / 2, (zAlt + zUst) / 2), 1, false));
            }
        }
        else
            foreach (var c in ag.Cisimler)
            {
                var pr = ag.Parcalar[c.Parca];
                // Only wall, buttress and concrete base parts are drawn; profiles with fewer than
                // three points are skipped.
                if (!(pr.Tur == KesitParcaTuru.Duvar || pr.Tur == KesitParcaTuru.Payanda || pr.Tur == KesitParcaTuru.BetonTemel)) continue;
                var poly = pr.Poligon; if (poly.Count < 3) continue;
                var yz = new List<IzoYuz>();
                yz.Add(new IzoYuz(poly.Select(q => new V3(q.X, q.Y, c.Z0)).Reverse().ToArray(), new V3(0, 0, -1), false));
                yz.Add(new IzoYuz(poly.Select(q => new V3(q.X, q.Y, c.Z1)).ToArray(), new V3(0, 0, 1), false));
                for (int k = 0; k < poly.Count; k++)
                {
                    var a = poly[k]; var b = poly[(k + 1) % poly.Count];
                    double ux = b.X - a.X, uy = b.Y - a.Y, m = Math.Sqrt(ux * ux + uy * uy);
                    if (m < 1e-9) continue;
                    yz.Add(new IzoYuz(new[] { new V3(a.X, a.Y, c.Z0), new V3(b.X, b.Y, c.Z0), new V3(b.X, b.Y, c.Z1), new V3(a.X, a.Y, c.Z1) },
                                      new V3(uy / m, -ux / m, 0), true));
                }
                double cyx = poly.Average(q => q.X);
                // Buttresses left of the mean X get 2, the rest get 0; all other parts get 1.
                int acikRenk = pr.Tur == KesitParcaTuru.Payanda ? (cyx < enAtlanDus ? 2 : 0) : 1;
                cisimler.Add(new IzoCisim(yz, new V3(cyx, poly.Average(q => q.Y), 0.5 * (c.Z0 + c.Z1)), acikRenk, false));
            }
        // İki görünüş: ön (pasif taraf) ve arka (dolgu tarafı)
        foreach (bool onden in new[] { true, false })
        {
            // Fixed camera: 24° elevation and 38° azimuth.
            const double egim = 24.0 * Math.PI / 180.0, iaz = 38.0 * Math.PI / 180.0;
            double rx = Math.Cos(egim) * Math.Cos(iaz), ry = Math.Cos(egim) * Math.Sin(iaz), rz = Math.Sin(egim);
            // The back view flips the X and Z parts of the direction, so it looks at the wall from
            // the opposite side.
            V3 c = onden ? new V3(-rx, rz, ry) : new V3(rx, rz, -ry);     // görüş yönü (kamera→sahne)
            var gizy = new V3(-c.X, -c.Y, -c.Z);                          // sahneden kameraya
            // Crossing with world up gives a horizontal screen-right axis; the non-zero elevation
            // keeps this cross product from vanishing.
            V3 sag = gizy.Carp(new V3(0, 1, 0)).Birim();                  // kameranın ekrandaki sağı
            V3 yuk = sag.Carp(gizy).Birim();                              // ekranda yukarı
            V3 isik = new V3(-0.35, 0.85, 0.4).Birim();                   // tarama gölgesi ışığı
            // Drawing order matters. A face's segments are clipped only by faces added after it,
            // so the later bodies in this order end up in front.
            var sirali = cisimler.OrderBy(q => q.Sira).ToList();
            var izYuz = new List<(V3[] kos, int gl, List<(V3 a, V3 b)> kenar, bool yan, bool serit)>();
            foreach (var c0 in sirali)
            {
                // Only faces turned toward the camera by more than this threshold are kept; near
                // edge-on faces drop out.
                var uygun = c0.Yuzler.Where(y => y.N.Nokta(c) < -0.5385).ToList();
                // Maps each undirected edge of the kept faces to the normals of every kept face
                // sharing it.
                var kenarSay = new Dictionary<string, List<V3>>(StringComparer.Ordinal);
                foreach (var y in uygun)
                    for (int k = 0; k < y.Koseler.Length; k++)
                    {
                        string anahtar = Ke(y.Koseler[k], y.Koseler[(k + 1) % y.Koseler.Length]);
                        if (!kenarSay.TryGetValue(anahtar, out var liste)) kenarSay[anahtar] = liste = new List<V3>();
                        liste.Add(y.N);
                    }
                // Within a body, faces closest to facing the camera come first.
                foreach (var y in uygun.OrderBy(y => y.N.Nokta(c)))
                {
                    // Light dot product gives shade level 0 (over 0.55), 1 (over 0.15) or 2
                    // (else).
                    double sd = y.N.Nokta(isik); int gl = sd > 0.55 ? 0 : sd > 0.15 ? 1 : 2;
                    var kenar = new List<(V3, V3)>();
                    for (int k = 0; k < y.Koseler.Length; k++)
                    {
                        var a = y.Koseler[k]; var q = y.Koseler[(k + 1) % y.Koseler.Length];
                        var ns = kenarSay[Ke(a, q)];
                        // An edge is drawn if only one kept face owns it, or if a neighbour's
                        // normal differs. Seams between coplanar faces are dropped.
                        if (ns.Count != 1 && !ns.Any(n2 => Math.Abs(n2.Nokta(y.N) - 1) > 1e-6)) continue;
                        kenar.Add((a, q));
                    }
                    izYuz.Add((y.Koseler, gl, kenar, y.Yan, c0.Serit));
                }
            }
            // With no visible faces, this view adds nothing and solX stays put.
            if (izYuz.Count == 0) continue;
            var temel = sekil.Select(q => (q.a, q.b)).ToList();
            // Screen bounds include the wireframe lines, so these lines are never left outside the
            // placement.
            var minx = izYuz.SelectMany(q => q.kos).Concat(temel.SelectMany(q => new[] { q.a, q.b })).Select(q => q.Nokta(sag)).Min();
            var maxx = izYuz.SelectMany(q => q.kos).Concat(temel.SelectMany(q => new[] { q.a, q.b })).Select(q => q.Nokta(sag)).Max();
            var ymin = izYuz.SelectMany(q => q.kos).Concat(temel.SelectMany(q => new[] { q.a, q.b })).Select(q => q.Nokta(yuk)).Min();
            var ymax = izYuz.SelectMany(q => q.kos).Concat(temel.SelectMany(q => new[] { q.a, q.b })).Select(q => q.Nokta(yuk)).Max();
            // Shifts the view so its left edge sits at solX and its bottom at Y = 0.
            double gx = solX - minx, gy = 0 - ymin;
            var ekran = izYuz.Select(f => f.kos.Select(q => (q.Nokta(sag), q.Nokta(yuk))).ToArray()).ToList();
            var kutular = ekran.Select(IzoKutu).ToList();
            // Hatch spacing is 1/70 of the larger screen extent; eps scales the clipping tolerance
            // with the drawing size.
            double bb = Math.Max(maxx - minx, ymax - ymin), eps = Math.Max(bb * 1e-6, 1e-9), hatch = bb / 70.0;
            // Each screen segment is clipped against the faces drawn after it and written shifted.
            var gorunum = new IzoGorunum { onden = onden, c = c, sag = sag, yuk = yuk, ekran = ekran, kutular = kutular, eps = eps, gx = gx, gy = gy };
            var cizici = new IzoCizgiYazici { p = p };
            void Yaz((double, double) a1, (double, double) b1, int ilkOrten, string katman) => gorunum.GorunurParcalariCiz(a1, b1, ilkOrten, katman, ref cizici);
            // Donatılı dolgunun tel kafes kenarları
            foreach (var (a, b) in temel) Yaz((a.Nokta(sag), a.Nokta(yuk)), (b.Nokta(sag), b.Nokta(yuk)), 0, "IZO_DOLGU");
            for (int k = 0; k < izYuz.Count; k++)
            {
                var (_, gl, kenar, yan, serit) = izYuz[k];
                // Level 0 faces get no hatch, level 1 faces get double spacing and level 2 faces
                // single spacing, so darker faces look denser. Strips are never hatched.
                double sk = !serit ? (gl == 1 ? hatch * 2 : gl == 0 ? 0 : hatch) : 0;
                if (sk > 0) foreach (var (p1, p2) in IzoTarama(ekran[k], sk))
                    Yaz(p1, p2, k + 1, "IZO_TARAMA");
                // Segments of face k are tested against faces from k+1 on.
                foreach (var (a, b) in kenar) Yaz((a.Nokta(sag), a.Nokta(yuk)), (b.Nokta(sag), b.Nokta(yuk)), k + 1, serit ? "IZO_SERIT" : "IZO_KENAR");
            }
            // Titles sit three text heights above the view's top.
            double tx = solX, ty = ymax + gy + yazi * 3;
            p.Text(tx, ty + yazi * 1.8, yazi * 1.2, "YAZI", onden ? Dl("ÖN GÖRÜNÜŞ (PASİF TARAF) - 3B İZOMETRİK", "FRONT VIEW (PASSIVE SIDE) - 3D ISOMETRIC")
                : payandali ? "ARKA GORUNUS (PAYANDALAR GORUNUR) - 3B IZOMETRIK"
                : mse0 != null ? Dl("ARKA GÖRÜNÜŞ (DOLGU TARAFI, ŞERİTLER GÖRÜNÜR) - 3B İZOMETRİK", "BACK VIEW (FILL SIDE, STRIPS VISIBLE) - 3D ISOMETRIC") : Dl("ARKA GÖRÜNÜŞ (DOLGU TARAFI) - 3B İZOMETRİK", "BACK VIEW (FILL SIDE) - 3D ISOMETRIC"), 0, true);
            p.Text(tx, ty, yazi * 0.8, "YAZI",
                mse0 != null ? Dl($"Donatılı dolgu tel kafes (şeffaf); paneller ve şeritler dolu, şerit kalınlığı büyütülmüştür; ölçeksiz izometrik; gösterilen duvar boyu {kes:0.##} m",
                $"Reinforced fill shown as wireframe (transparent); panels and strips solid, strip thickness exaggerated; not to scale; wall length shown {kes:0.##} m") : Dl($"Yalnızca duvar gövdesi (donatı yok), ölçeksiz izometrik; gösterilen duvar boyu {kes:0.##} m",
                $"Wall body only (no reinforcement), not to scale; wall length shown {kes:0.##} m"), 0, false);
            minY = Math.Min(minY, ymin + gy);
            baskaYon = Math.Max(baskaYon, maxx + gx);
            // The next view starts after a gap of max(3, 15% of eksenBoy). With eksenBoy 12 the
            // gap is 3.
            solX = maxx + gx + Math.Max(3.0, eksenBoy * 0.15);
        }
        // Rounding to five decimals with invariant formatting makes a vertex shared by two faces
        // give the same key.
        string Kd(V3 v) => string.Create(CultureInfo.InvariantCulture, $"{Math.Round(v.X, 5)},{Math.Round(v.Y, 5)},{Math.Round(v.Z, 5)}");
        // Sorting the two endpoint keys makes the edge key the same in both directions.
        string Ke(V3 a, V3 b) { string ka = Kd(a), kb = Kd(b); return string.CompareOrdinal(ka, kb) < 0 ? ka + "|" + kb : kb + "|" + ka; }
        // If no view was drawn, 0 is reported instead of infinity.
        minY = double.IsInfinity(minY) ? 0 : minY;
        // The first view starts at X = 0, so the rightmost X is also the width used.
        return (baskaYon, minY);
    }
}
