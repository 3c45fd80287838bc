/*
 * Draws a reinforced-soil wall section into a Pafta and supplies the geometry helpers it uses.
 * IzoGorunurParcalar clips a segment against occluding polygons, using IzoIcinde and one bounding
 * box per occluder at the same index, as IzoKutu yields. IzoTarama fills a polygon with 45° hatch
 * lines. MseVeriKur gathers strip geometry, clamped wall parameters and internal stability rows
 * into an MseVeri. The section, dimension, table, note and summary methods then read that MseVeri.
 * All label text goes through Dl, so Turkish or English follows the shared language setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuadeLin.Cizim;
using QuadeLin.Ortak;   // OrtakDil - DXF'e Türkçe/İngilizce seçili dilde yazılır

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Dayanma yapısı önizleme şeklini DXF'e çıkarır. Çıktı ekrandaki çizimle AYNI
    /// geometriyi kullanır (RetainingGeometry.Wall*); böylece görünen her şey DXF'te
    /// birebir aynıdır.
    /// </summary>
    public static partial class RetainingDxfExport
    {
        /// <summary>Köşe noktalarının sınır kutusu: (minX, minY, maxX, maxY).</summary>
        private static (double, double, double, double) IzoKutu((double X, double Y)[] c)
            => (c.Min(q => q.X), c.Min(q => q.Y), c.Max(q => q.X), c.Max(q => q.Y));

        /// <summary>Nokta çokgenin içinde mi? Kenara eps'ten yakın noktalar içeride sayılmaz.</summary>
        private static bool IzoIcinde((double X, double Y) n, (double X, double Y)[] c, double eps)
        {
            // Even-odd ray casting: the flag flips each time a ray from n toward +X crosses an
            // edge. j trails i, so every edge is visited, including the closing edge from the last
            // vertex back to the first.
            bool ic = false;
            for (int i = 0, j = c.Length - 1; i < c.Length; j = i++)
            {
                var (x1, y1) = c[j];
                var (x2, y2) = c[i];
                double kx = x2 - x1, ky = y2 - y1;
                double l2 = kx * kx + ky * ky;
                // t projects n onto the edge and is clamped to [0,1], so the nearest point lies on
                // the segment itself. A degenerate edge falls back to its start point.
                double t = l2 < 1e-24 ? 0 : Math.Clamp(((n.X - x1) * kx + (n.Y - y1) * ky) / l2, 0, 1);
                double ex = x1 + t * kx - n.X, ey = y1 + t * ky - n.Y;
                // A point within eps of any edge counts as outside. A segment running along an
                // occluder's border is therefore not hidden by that occluder.
                if (ex * ex + ey * ey <= eps * eps) return false;
                // The edge must straddle n.Y in a half-open way, so a vertex lying exactly at n.Y
                // is counted once. The crossing x must also lie to the right of n. Straddling
                // implies y1 ≠ y2, so the division cannot be by zero.
                if ((y2 > n.Y) != (y1 > n.Y) && n.X < (x1 - x2) * (n.Y - y2) / (y1 - y2) + x2)
                    ic = !ic;
            }
            return ic;
        }

        /// <summary>a-b doğru parçasının, ilk indeksinden itibaren verilen örten çokgenlerin
        /// arkasında kalmayan (görünür) parçalarını döndürür.</summary>
        private static List<((double X, double Y) A, (double X, double Y) B)> IzoGorunurParcalar(
            (double X, double Y) a,
            (double X, double Y) b,
            List<(double X, double Y)[]> ortenler,
            List<(double X0, double Y0, double X1, double Y1)> kutular,
            int ilk,
            double eps)
        {
            // Returns the visible sub-segments in order from a to b. The list is empty when a-b is
            // shorter than eps.
            var parcalar = new List<((double X, double Y) A, (double X, double Y) B)>();
            double dx = b.X - a.X, dy = b.Y - a.Y;
            if (dx * dx + dy * dy < eps * eps) return parcalar;

            (double X, double Y) Nokta(double t) => (a.X + dx * t, a.Y + dy * t);

            // The segment's bounding box, widened by eps, selects only occluders whose boxes can
            // overlap it. kutular[m] must belong to ortenler[m].
            double minX = Math.Min(a.X, b.X), maxX = Math.Max(a.X, b.X);
            double minY = Math.Min(a.Y, b.Y), maxY = Math.Max(a.Y, b.Y);
            var adaylar = new List<int>();
            // Occluders before index ilk are ignored entirely.
            for (int m = ilk; m < ortenler.Count; m++)
            {
                var (kx0, ky0, kx1, ky1) = kutular[m];
                if (kx1 < minX - eps || kx0 > maxX + eps || ky1 < minY - eps || ky0 > maxY + eps) continue;
                adaylar.Add(m);
            }
            // If no occluder box overlaps, the whole segment is returned unclipped.
            if (adaylar.Count == 0)
            {
                parcalar.Add((a, b));
                return parcalar;
            }

            // Parçanın örten çokgen kenarlarıyla kesişim parametreleri
            var kesimler = new List<double> { 0, 1 };
            // For each candidate edge, the code solves a + t·(dx,dy) = q[s] + u·(ex,ey). t is the
            // position along a-b and u is the position along the edge.
            foreach (int m in adaylar)
            {
                var q = ortenler[m];
                for (int r = 0, s = q.Length - 1; r < q.Length; s = r++)
                {
                    double ex = q[r].X - q[s].X, ey = q[r].Y - q[s].Y;
                    double det = dx * ey - dy * ex;
                    // Nearly parallel edges give no cut. Any overlap with them is still resolved
                    // by the midpoint test below.
                    if (Math.Abs(det) < 1e-18) continue;
                    double wx = q[s].X - a.X, wy = q[s].Y - a.Y;
                    double t = (wx * ey - wy * ex) / det;
                    double u = (wx * dy - wy * dx) / det;
                    // Only interior t values are added, because 0 and 1 are already in the list. u
                    // has a small tolerance so crossings exactly at edge endpoints are kept.
                    if (t > 0 && t < 1 && u >= -1e-9 && u <= 1.000000001) kesimler.Add(t);
                }
            }
            // After sorting, consecutive cuts bound intervals that are each wholly inside or
            // wholly outside every candidate occluder.
            kesimler.Sort();

            // Aralık ortası hiçbir örtenin içinde değilse görünür; ardışık görünür aralıklar birleştirilir.
            double? bas = null;
            double son = 0;
            // Example: cuts {0, 0.3, 0.6, 1} with only the middle interval hidden give the pieces
            // [0,0.3] and [0.6,1]. If no interval is hidden, they merge into the single piece
            // [0,1].
            for (int z = 0; z + 1 < kesimler.Count; z++)
            {
                double t0 = kesimler[z], t1 = kesimler[z + 1];
                // Near-zero intervals come from duplicate cuts. Skipping them neither starts nor
                // ends a visible run.
                if (t1 - t0 < 1e-12) continue;
                var orta = Nokta(0.5 * (t0 + t1));
                // A midpoint within eps of an occluder edge counts as not inside, so such an
                // interval stays visible.
                bool gizli = adaylar.Any(m => IzoIcinde(orta, ortenler[m], eps));
                if (!gizli)
                {
                    bas ??= t0;
                    son = t1;
                }
                else if (bas.HasValue)
                {
                    parcalar.Add((Nokta(bas.Value), Nokta(son)));
                    bas = null;
                }
            }
            // Closes a visible run that reaches the end of the segment.
            if (bas.HasValue) parcalar.Add((Nokta(bas.Value), Nokta(son)));
            return parcalar;
        }

        /// <summary>Çokgeni 45° eğik, adim aralıklı tarama çizgileriyle doldurur.</summary>
        private static List<((double X, double Y) A, (double X, double Y) B)> IzoTarama((double X, double Y)[] c, double adim)
        {
            var cizgiler = new List<((double X, double Y) A, (double X, double Y) B)>();
            // The list is empty for fewer than three vertices or for a non-positive step. The
            // negated comparison also rejects NaN.
            if (c.Length < 3 || !(adim > 0)) return cizgiler;
            // k is 1/√2. The mapping (U,V) rotates points by 45°, so each hatch line is a line of
            // constant V.
            const double k = 0.7071067811865476;
            var d = c.Select(q => (U: (q.X - q.Y) * k, V: (q.X + q.Y) * k)).ToArray();
            double vMin = d.Min(q => q.V), vMax = d.Max(q => q.V);
            // Hatch V values are whole multiples of adim, so separate polygons with the same step
            // line up. Example: adim 0.5 and vMin 0.3 give a first line at V = 0.5.
            for (double v = Math.Ceiling(vMin / adim) * adim; v < vMax; v += adim)
            {
                var kes = new List<double>();
                for (int i = 0, j = d.Length - 1; i < d.Length; j = i++)
                {
                    var (u1, v1) = d[j];
                    var (u2, v2) = d[i];
                    // A half-open straddling test, with U found by linear interpolation along the
                    // edge. Straddling guarantees v1 ≠ v2.
                    if ((v1 > v) != (v2 > v)) kes.Add(u1 + (v - v1) * (u2 - u1) / (v2 - v1));
                }
                kes.Sort();
                // Sorted crossings are paired as entry and exit, which gives even-odd filling for
                // concave polygons too.
                for (int m = 0; m + 1 < kes.Count; m += 2)
                {
                    double u0 = kes[m], u1 = kes[m + 1];
                    // Pieces shorter than 5% of the step are dropped.
                    if (u1 - u0 < adim * 0.05) continue;
                    // Inverse rotation back to drawing coordinates: x = (u+v)·k and y = (v−u)·k.
                    cizgiler.Add((((u0 + v) * k, (v - u0) * k), ((u1 + v) * k, (v - u1) * k)));
                }
            }
            return cizgiler;
        }

        /// <summary>Metni seçili dile göre (Türkçe/İngilizce) döndürür.</summary>
        private static string Dl(string tr, string en)
            => OrtakDil.Sec(tr, en);

        /// <summary>
        /// English text used where the Turkish wording comes from MseSart.
        /// </summary>
        private static string MseSartMetni => Dl(MseSart, "per project specification");

        private static RetainingDxfExport.MseVeri MseVeriKur(RetainingWallAlternative wall, RetainingModuleSettings s)
        {
            // Returns null unless the wall is reinforced soil with at least three polygon points
            // and at least one strip. Callers must handle null.
            if (wall.WallType != RetainingWallType.ReinforcedSoil || wall.WallPolygon.Count < 3) return null;
            var seritler = RetainingGeometry.BuildMseStrips(wall);
            if (seritler.Count == 0) return null;
            // Only the vertical extent of the wall bounds is used: TabanY is the base and H is the
            // total height.
            var (_, _, y0, y1) = RetainingGeometry.WallBounds(wall);
            // The wall inputs are clamped here: L to at least 0.6 m, Sv to 0.2–2.0, Sh to 0.2–3.0,
            // T to 0.05–1.0 and Hp to 0.2–5.0.
            var v = new MseVeri
            {
                Seritler = seritler,
                Paneller = RetainingGeometry.BuildMseFacing(wall),
                TopY = RetainingGeometry.WallTopY(wall),
                TabanY = y0,
                H = y1 - y0,
                L = Math.Max(0.6, wall.MseStripLength),
                Sv = Math.Clamp(wall.MseStripVerticalSpacing, 0.2, 2.0),
                Sh = Math.Clamp(wall.MseStripHorizontalSpacing, 0.2, 3.0),
                T = Math.Clamp(wall.MseFacingThickness, 0.05, 1.0),
                Hp = Math.Clamp(wall.MseFacingHeight, 0.2, 5.0),
            };
            // Any exception from the internal stability calculation leaves IcSonuc null. The
            // section is still drawn, but without La/Le data.
            try { v.IcSonuc = RetainingMseIc.Hesapla(wall, s); } catch { v.IcSonuc = null; }
            // Ic holds one optional stability row per strip index. Entries stay null where no row
            // matches.
            v.Ic = new RetainingMseSira[v.N];
            // Her şeride derinliği en yakın (5 cm içinde) içsel stabilite sırası eşlenir.
            RetainingMseIcSonucu icSonucu1 = v.IcSonuc;
            if (icSonucu1 != null && icSonucu1.Basarili && icSonucu1.Siralar.Count > 0) for (int i = 0; i < v.N; i++)
                {
                    // The strip's depth below the wall top, compared with each row's Z.
                    double z = v.TopY - seritler[i].Item1;
                    RetainingMseSira en = null; double be = double.MaxValue;
                    // Where is evaluated lazily, so each row is tested against the best distance
                    // so far. Strict < keeps the first row on ties. Example: rows at Z 0.50 and
                    // 1.25 with strip depth 1.22 pick 1.25, and 0.03 < 0.05 assigns it. A strip at
                    // depth 0.90 stays null.
                    foreach (RetainingMseSira q in icSonucu1.Siralar.Where(q => Math.Abs(q.Z - z) < be)) { be = Math.Abs(q.Z - z); en = q; }
                    if (en != null && be < 0.05) v.Ic[i] = en;
                }
            return v;
        }
        private static string MseKot(RetainingWallAlternative wall, double y, double topY)
        {
            // The level relative to the wall top is shifted by DuvarUstuKotu only when an absolute
            // elevation exists.
            double saf = y - topY;
            double kot = RetainingGeometry.MutlakKotVar(wall) ? RetainingGeometry.DuvarUstuKotu(wall) + saf : saf;
            // Magnitudes under 0.005 print as "±0.00", and a plus sign appears only in absolute
            // mode. Example: y 2.0 and top 3.5 give "-1.50"; with an absolute top of 100 they give
            // "98.50".
            return Math.Abs(kot) < 0.005 ? "±0.00"
                : ((kot > 0 && RetainingGeometry.MutlakKotVar(wall)) ? "+" : "") + kot.ToString("0.00", Inv);
        }
        private static double MseOrtu(MseVeri v)
        {
            // En üst şeridin üstündeki dolgu kalınlığının 0.6 katı, en çok 0.30 m.
            return Math.Min(0.3, 0.6 * Math.Max(0.05, v.TopY - v.Seritler[^1].Item1));
        }
        // Verilen maksimum sütun sayısına göre kelime sarar.
        private static List<string> MseSar(string metin, int max)
        {
            // A word longer than max is placed on its own line uncut. Empty or all-space input
            // gives an empty list.
            var satirlar = new List<string>();
            var cur = new StringBuilder();
            foreach (string kelime in metin.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // The line is broken before a word that would push the length, including the
                // separating space, past max.
                if (cur.Length > 0 && cur.Length + 1 + kelime.Length > max)
                {
                    satirlar.Add(cur.ToString());
                    cur.Clear();
                }
                if (cur.Length > 0) cur.Append(' ');
                cur.Append(kelime);
            }
            if (cur.Length > 0) satirlar.Add(cur.ToString());
            return satirlar;
        }
        /// <summary>Kesit çizimi: paneller, şeritler, şerit etiketleri, panel numaraları ve aktif kama sınırı.
        /// (ox,oy) ile çizim öteleme yapar: gerçek DXF export = (0,0).
        /// seviye: bu Y değerinin üstündeki şeritler çizilmez.
        /// panelSayisi: yalnız ilk N panel çizilir.</summary>
        private static void MseKesitElemanlari(Pafta p, RetainingWallAlternative wall, MseVeri v, MseAyar a,
            double ox = 0, double oy = 0, double seviye = double.PositiveInfinity, int panelSayisi = int.MaxValue)
        {
            double yz = p.Yazi;
            for (int i = 0; i < v.Paneller.Count && i < panelSayisi; i++)
            {
                RPoint[] pl = v.Paneller[i];
                // Panel vertices are copied with the offset applied, so the stored MseVeri
                // geometry is not altered.
                var ekplL = pl.Select(pt => new RPoint(pt.X + ox, pt.Y + oy)).ToList();
                p.PolyLine(ekplL, "MSE_PANEL", true);
                if (a.PanelNo)
                {
                    // Panel numbers sit left of the panel's leftmost vertex, at the average height
                    // of its vertices.
                    double ortaYEkH = pl.Average(pt => pt.Y) + oy;
                    double ortaXEkH = pl.Min(pt => pt.X) + ox;
                    p.YaziYerlestir(ortaXEkH - yz * 1.0, ortaYEkH - yz * 0.3, yz * 0.8, "MSE_PANEL", $"P{i + 1}", 2, 0, yz);
                }
            }

            if (a.Yastik) MseYastik(p, wall, v, ox, oy);

            for (int i = 0; i < v.N; i++)
            {
                var (z, x0, x) = v.Seritler[i];
                // Strips above seviye are skipped, with 1e-6 tolerance; the other strip-indexed
                // items still run for the remaining strips.
                if (z > seviye + 1e-6) continue;    // seviyenin üstündeki şerit atlanır
                p.Line(x0 + ox, z + oy, x + ox, z + oy, "MSE_SERIT");
                // The connection mark sits one facing thickness T in from the strip start.
                p.Circle(x0 + v.T + ox, z + oy, yz * 0.2, "MSE_SERIT");     // panel ile bağlantı noktası

                if (a.Etiket || a.Kisa)
                {
                    var r = v.Ic[i];
                    string kot = MseKot(wall, z, v.TopY);
                    // The short label is used when Kisa is set or the strip has no matched row.
                    // Otherwise L, La and Le are added.
                    string etiket = (a.Kisa || r == null)
                        ? FormattableString.Invariant($"S{v.No(i)}  {Dl("kot", "el.")} {kot}")
                        : FormattableString.Invariant($"S{v.No(i)}  {Dl("kot", "el.")} {kot}  L={v.L:0.00}  La={r.La:0.00}  Le={r.Le:0.00}");
                    p.YaziYerlestir(x + ox + yz * 0.9, z + oy - yz * 0.3, yz * 0.8, "MSE_SERIT_BOY", etiket, 0, 0, yz * 1.2);
                }
            }

            // The wedge is drawn only when at least one strip has a matched row, which also makes
            // the Last call below succeed.
            if (a.Kama && v.Ic.Any(r => r != null))
            {
                // Dashed polyline: it starts at the passive boundary at the base, passes each
                // matched strip at start + La, and ends at the top using the last matched strip's
                // La.
                var kama = new List<RPoint>
                {
                    new RPoint(RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6) + ox, v.TabanY + oy)
                };
                for (int i = 0; i < v.N; i++)
                {
                    var r = v.Ic[i];
                    if (r == null) continue;
                    kama.Add(new RPoint(v.Seritler[i].Item2 + r.La + ox, v.Seritler[i].Item1 + oy));
                }
                var son = v.Ic.Last(r => r != null);
                kama.Add(new RPoint(RetainingGeometry.PassiveBoundaryXAtY(wall, v.TopY - 1e-6) + son.La + ox, v.TopY + oy));
                for (int i = 0; i + 1 < kama.Count; i++)
                    p.Kesikli(kama[i].X, kama[i].Y, kama[i + 1].X, kama[i + 1].Y, "MSE_KAMA");
                // Etiket kamanın üst ucundan 7·yz aşağı ofsetle yerleştirilir.
                p.YaziYerlestir(kama[^1].X + yz * 0.8, kama[^1].Y - yz * 7.0, yz * 0.8, "MSE_KAMA", Dl("AKTİF KAMA SINIRI", "ACTIVE WEDGE BOUNDARY"), 0, 0, -yz * 1.2);

                // Tick marks at the end of La on the last and first strips. The La label is
                // centred between strip start and tick, and the Le label between tick and strip
                // end.
                foreach (int i in new[] { v.N - 1, 0 })
                {
                    var r = v.Ic[i];
                    if (r == null) continue;
                    var (z, z2, x) = v.Seritler[i];
                    double ep = z2 + r.La;
                    p.Line(ep + ox, z + oy - yz * 0.5, ep + ox, z + oy + yz * 0.5, "MSE_KAMA");
                    p.Text((z2 + ep) / 2 + ox, z + oy + yz * 0.4, yz * 0.8, "MSE_KAMA", "La", 1);
                    p.Text((ep + x) / 2 + ox, z + oy + yz * 0.4, yz * 0.8, "MSE_KAMA", "Le", 1);
                }
            }
        }

        /// <summary>Panel altındaki temel yastığını çizer; (ox,oy) ile DXF koordinatına öteleme yapar.</summary>
        private static void MseYastik(Pafta p, RetainingWallAlternative wall, MseVeri v, double ox, double oy)
        {
            // The pad extends 0.15 m past the facing thickness on each side and 0.15 m below the
            // base. The open polyline's top is closed by the separate line.
            double xRef = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6);
            double x1 = xRef - 0.15 + ox;
            double x2 = xRef + v.T + 0.15 + ox;
            double y0 = v.TabanY + oy;
            double y1 = y0 - 0.15;
            p.PolyLine(new[] { new RPoint(x1, y0), new RPoint(x1, y1), new RPoint(x2, y1), new RPoint(x2, y0) },
                "MSE_YASTIK", false);
            p.Line(x1, y0, x2, y0, "MSE_YASTIK");   // yastık üstü
        }

        /// <summary>SV/L ölçüleri: L ilk şeridin boyunca; SV şerit/taban/tepe seviyeleri arasındaki dikey aralıklar.</summary>
        private static void MseOlculeri(Pafta p, RetainingWallAlternative wall, MseVeri v)
        {
            double yz = p.Yazi;
            // L: ilk şeridin üstünde yatay ölçü
            var (z, x0, x) = v.Seritler[0];
            p.OlcuYatay(x0, x, z + Math.Max(0.3, yz * 5), z, "L = " + Say(v.L, 2) + " m");

            // SV: şerit seviyeleri + taban/tepe arasındaki dikey aralıklar.
            double mevOlcuX = v.Seritler.Max(s => s.Item3) + Math.Max(0.9, yz * 8);
            // Levels run from base through each strip to top. Intervals under 2 cm are skipped.
            var ys = new List<double> { v.TabanY };
            ys.AddRange(v.Seritler.Select(s => s.Item1));
            ys.Add(v.TopY);
            for (int i = 0; i + 1 < ys.Count; i++)
            {
                double hp = ys[i + 1] - ys[i];
                if (hp < 0.02) continue;
                // Only the first strip-to-strip interval gets the "Sv =" prefix, and only with at
                // least two strips. Example: base 0, strips 0.4 and 1.15, top 1.5 give "40.0", "Sv
                // = 75.0 cm", "35.0".
                string et = i == 1 && ys.Count > 3 ? "Sv = " + Say(hp * 100, 1) + " cm" : Say(hp * 100, 1);
                // The extension line anchors at the end of the strip at the interval's lower
                // level. The base interval uses the first strip.
                double olcuXi = i == 0 ? v.Seritler[0].Item3 : v.Seritler[Math.Min(i - 1, v.N - 1)].Item3;
                p.OlcuDusey(ys[i], ys[i + 1], mevOlcuX, olcuXi, et);
            }
            p.YaziYerlestir(mevOlcuX - 2 * yz, v.TopY + 2.2 * yz, yz * 0.85, "OLCU", Dl("ŞERİT SIRA ARALIKLARI (cm)", "STRIP ROW SPACINGS (cm)"), 0, 0, yz * 1.2);
        }
        /// <summary>Başlık + satırlı tablo çizer; alt sınırı (en alttaki çizgi) döndürür.</summary>
        private static double MseTablo(
            Pafta p,
            double x0,
            double yUst,
            string baslik,
            string[] kolonlar,
            List<string[]> satirlar,
            string katman = "MSE_TABLO")
        {
            double yz = p.Yazi, yak = yz * 0.8, boyut = yz * 1.7;
            // Sütun genişliği: en geniş satır
            var colW = new double[kolonlar.Length];
            for (int s = 0; s < kolonlar.Length; s++)
            {
                int en = Pafta.Harf(OrtakDil.Metin(kolonlar[s]));
                foreach (var r in satirlar) en = Math.Max(en, Pafta.Harf(OrtakDil.Metin(r[s])));
                colW[s] = en * 0.72 * yak + yz * 1.4;
            }
            double tw = colW.Sum();
            p.Text(x0, yUst, yz * 1.1, katman, baslik, 0, true);
            // The header rule sits 1.2 text heights below the title. The header and each row then
            // take one boyut of height.
            double y = yUst - yz * 1.2;
            p.Line(x0, y, x0 + tw, y, katman);
            double x = x0;
            for (int s = 0; s < kolonlar.Length; s++)
            {
                p.Text(x + yz * 0.7, y - boyut * 0.7, yak, katman, kolonlar[s], 0, true);
                x += colW[s];
            }
            y -= boyut;
            p.Line(x0, y, x0 + tw, y, katman);
            foreach (var r in satirlar)
            {
                x = x0;
                for (int s = 0; s < kolonlar.Length; s++)
                {
                    p.Text(x + yz * 0.7, y - boyut * 0.7, yak, katman, r[s]);
                    x += colW[s];
                }
                y -= boyut;
            }
            p.Line(x0, y, x0 + tw, y, katman);
            x = x0;
            double ust = yUst - yz * 1.2;
            // Draws kolonlar.Length + 1 vertical rules, from the top rule down to the bottom rule.
            for (int s = 0; s <= kolonlar.Length; s++)
            {
                p.Line(x, ust, x, y, katman);
                if (s < kolonlar.Length) x += colW[s];
            }
            // The returned bottom y lets callers stack the next block below the table.
            return y;
        }

        /// <summary>Başlık ve maddeleri kelime sarıyla yazar; alt koordinatı döndürür.</summary>
        private static double MseNot(
            Pafta p,
            double x,
            double y,
            string baslik,
            IEnumerable<string> maddeler,
            int sarMax = 92)
        {
            double yz = p.Yazi;
            p.Text(x, y, yz * 1.1, "MSE_TABLO", baslik, 0, true);
            y -= yz * 2;
            foreach (var m in maddeler)
            {
                // Each item is wrapped at sarMax characters. Continuation lines are indented 1.6
                // text heights, and items are separated by an extra 0.3 gap.
                var parcalar = MseSar(m, sarMax);
                for (int i = 0; i < parcalar.Count; i++)
                {
                    p.Text(x + (i == 0 ? 0 : yz * 1.6), y, yz * 0.8, "MSE_TABLO",
                        parcalar[i], 0);
                    y -= yz * 1.5;
                }
                y -= yz * 0.3;
            }
            return y;
        }

        /// <summary>Şeridin donatı tipine göre adı (tablo ve açıklamayla aynı).</summary>
        private static string MseDonatiAdi(RetainingWallAlternative wall)
        {
            switch (wall.MseDonatiTipi)
            {
                case RetainingMseDonati.CelikHasir:
                    // The grid label uses the longitudinal wire diameter when it is positive,
                    // otherwise the general wire diameter.
                    return Dl("ÇELİK HASIR", "STEEL GRID") + FormattableString.Invariant(
                        $" (Ø{(wall.MseHasirBoyTelCapi > 1e-9 ? wall.MseHasirBoyTelCapi : wall.MseHasirTelCapi):0.#} mm, {Dl("enine aralık", "transverse spacing")} {wall.MseHasirEnineAralik:0} mm)");
                case RetainingMseDonati.Geosentetik:
                    return Dl("GEOSENTETİK DONATI (", "GEOSYNTHETIC REINFORCEMENT (") + wall.MsePolimer + ")";
                default:
                    // Strip width is multiplied by 1000 for the mm label, while thickness prints
                    // as stored.
                    return Dl("ÇELİK ŞERİT", "STEEL STRIP") + FormattableString.Invariant(
                        $" b×t = {wall.MseSeritGenisligi * 1000:0}×{wall.MseSeritKalinligi:0.0} mm");
            }
        }

        /// <summary>Tasarım özeti ve içsel stabilite satırları.</summary>
        private static List<string> MseTasarimSatirlari(RetainingWallAlternative wall, RetainingModuleSettings s, MseVeri v)
        {
            // Height is floored at 0.1 so L/H stays finite. Example: H = 0 gives L/0.1.
            double birimDiz = Math.Max(0.1, v.H);
            double yuLkL = v.L / birimDiz;
            string Bicim(double d, string bicim) => d.ToString(bicim, Inv);
            var k = new List<string>
            {
                Dl(
                    $"H = {Bicim(v.H, "0.00")} m   L = {Bicim(v.L, "0.00")} m   L/H = {Bicim(yuLkL, "0.00")}   Sv = {Bicim(v.Sv, "0.00")} m   Sh = {Bicim(v.Sh, "0.00")} m   {v.N} sıra",
                    $"H = {Bicim(v.H, "0.00")} m   L = {Bicim(v.L, "0.00")} m   L/H = {Bicim(yuLkL, "0.00")}   Sv = {Bicim(v.Sv, "0.00")} m   Sh = {Bicim(v.Sh, "0.00")} m   {v.N} rows"
                )
            };
            // Facing types other than block and wrap-around are labelled PANEL.
            string yuz = wall.MseFacingType == RetainingMseFacing.BlockFacing ? Dl("BLOK", "BLOCK")
                : wall.MseFacingType == RetainingMseFacing.WrapAround ? Dl("SARMALI (WRAP-AROUND)", "WRAP-AROUND") : Dl("PANEL", "PANEL");
            k.Add(Dl(
                $"ÖN YÜZ: {yuz}, eleman h = {Bicim(v.Hp, "0.00")} m, t = {Bicim(v.T, "0.00")} m, eğim = {Bicim(wall.MseFacingBatterDeg, "0.0")}° (düşeyden)",
                $"FACING: {yuz}, element h = {Bicim(v.Hp, "0.00")} m, t = {Bicim(v.T, "0.00")} m, batter = {Bicim(wall.MseFacingBatterDeg, "0.0")}° (from vertical)"
            ));
            k.Add((Dl("DONATI: ", "REINFORCEMENT: ")) + MseDonatiAdi(wall));
            // Geosynthetic reinforcement lists strength and reduction factors. Any other type
            // lists steel yield and corrosion allowance.
            if (wall.MseDonatiTipi == RetainingMseDonati.Geosentetik)
                k.Add(Dl(
                        $"Tult = {Bicim(wall.MseGeoTult, "0.0")} t/m, RFid = {Bicim(wall.MseRFid, "0.00")}, RFcr = {Bicim(wall.MseRFcr, "0.00")}, RFd = {Bicim(wall.MseRFd, "0.00")}"
                    , $"Tult = {Bicim(wall.MseGeoTult, "0.0")} t/m, RFid = {Bicim(wall.MseRFid, "0.00")}, RFcr = {Bicim(wall.MseRFcr, "0.00")}, RFd = {Bicim(wall.MseRFd, "0.00")}"));
            else
                k.Add(Dl(
                        $"fy = {Bicim(wall.MseCelikFy, "0")} MPa, korozyon payı = {Bicim(wall.MseKorozyonPayi, "0.0")} mm (tasarım ömrü: {MseSart})"
                        , $"fy = {Bicim(wall.MseCelikFy, "0")} MPa, corrosion allowance = {Bicim(wall.MseKorozyonPayi, "0.0")} mm (design life: {MseSartMetni})"));
            k.Add(Dl(
                $"DOLGU: γr = {Bicim(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Bicim(s.MseDolguPhi, "0.0")}°   YÖNTEM: {wall.MseYontem}"
                , $"FILL: γr = {Bicim(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Bicim(s.MseDolguPhi, "0.0")}°   METHOD: {wall.MseYontem}"));
            var sonuc = v.IcSonuc;
            // Stability lines are added only for a successful result that has rows and
            // EnKritikKopma under 900. Otherwise a single line carries the result's message, or
            // "-" if there is no result.
            if (sonuc != null && sonuc.Basarili && sonuc.Siralar.Count > 0 && sonuc.EnKritikKopma < 900)
            {
                k.Add(Dl(
                    $"İÇ STABİLİTE (FHWA NHI-10-024): en kritik Tmax/Ta = {Bicim(sonuc.EnKritikKopma, "0.00")}   Tmax/(Pr/γ) = {Bicim(sonuc.EnKritikSiyrilma, "0.00")}   (1'in altı güvenli)"
                    , $"INTERNAL STABILITY (FHWA NHI-10-024): governing Tmax/Ta = {Bicim(sonuc.EnKritikKopma, "0.00")}   Tmax/(Pr/γ) = {Bicim(sonuc.EnKritikSiyrilma, "0.00")}   (below 1 is safe)"));
                // The warning is appended when the required L exceeds the provided L by more than
                // 1e-6.
                k.Add(Dl(
                    $"Gerekli L (sıyrılma) = {Bicim(sonuc.GerekliL, "0.00")} m   mevcut L = {Bicim(v.L, "0.00")} m{(sonuc.GerekliL > v.L + 1e-6 ? "   !! mevcut L yetersiz" : "")}"
                    , $"Required L (pullout) = {Bicim(sonuc.GerekliL, "0.00")} m   provided L = {Bicim(v.L, "0.00")} m{(sonuc.GerekliL > v.L + 1e-6 ? "   !! provided L insufficient" : "")}"));
                if (sonuc.BilesikHesaplandi)
                    k.Add(Dl(
                        $"BİLEŞİK STABİLİTE: Fs = {Bicim(sonuc.BilesikFs, "0.00")} (hedef {Bicim(sonuc.BilesikHedef, "0.00")})"
                        , $"COMPOUND STABILITY: FS = {Bicim(sonuc.BilesikFs, "0.00")} (target {Bicim(sonuc.BilesikHedef, "0.00")})"));
            }
            else k.Add(Dl("İÇ STABİLİTE sonucu üretilemedi: " + (sonuc?.Mesaj ?? "-")
                , "INTERNAL STABILITY result unavailable: " + (sonuc?.Mesaj ?? "-")));
            return k;
        }
    }
}
