/*
 * Writes parts of an MSE retaining wall drawing as DXF text: strip length labels, outlines and
 * labels of the reinforced and retained fill zones, facing step treads, a dashed marker on the
 * first facing panel, and the finished ground line with its coping block. Every drawing call goes
 * through Pafta, which shifts coordinates by a fixed offset, appends LINE, CIRCLE and TEXT
 * entities to one shared StringBuilder, grows the drawn extents and counts the entities. Labels
 * placed with YaziYerlestir are moved by a shared collision tracker, so the order in which labels
 * are placed decides which ones get moved. PaftaYuzeyi lets a drawing-core surface interface draw
 * into a Pafta at a given origin.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace BrireVio.RetainingStructures
{
    /// <summary>Dayanma yapıları için DXF paftası üretir.</summary>
    public static partial class RetainingDxfExport
    {
        /// <summary>
        /// Formats every number with a dot decimal separator, whatever the machine's culture is.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Katman adı ve AutoCAD ACI renk numarası
        static readonly (string Ad, int Renk)[] Katmanlar =
        {
            ("0",7),("DUVAR",7),("DUVAR_ICDERZ",8),("TARAMA",9),("ZEMIN",3),("TABAKA",42),
            ("DOLGU",41),("SU",5),("DRENAJ",4),("OLCU",253),("KOT",253),("YAZI",2),
            ("EKSEN",8),("DONATI",1),("POZ",6),("METRAJ",2),("CERCEVE",5),("ANTET",7),
            ("CEPHE",7),("HATIL",30),("KUYU",140),("ANKRAJ",1),("KRANZ",6),("PAYANDA",7),
            ("IZO_A",9),("IZO_B",8),("IZO_C",252),("IZO_KENAR",7),("IZO_TARAMA",8),
            ("MSE_SERIT",1),("MSE_PANEL",150),("MSE_KAMA",200),("MSE_YASTIK",8),("MSE_DETAY",4),
            ("MSE_TABLO",2),("IZO_SERIT",1),("IZO_DOLGU",8),("MSE_SERIT_BOY",6),("MSE_YUZ_DETAY",4),
            ("MSE_DOLGU_DONATILI",42),("MSE_DOLGU_TUTULAN",33),("MSE_KADEME",30),("MSE_BITMIS",94),
            ("MSE_METRAJ",3),
        };

        /// <summary>
        /// Labels each of the first v.N strips at its X1 end with its number and length. The label
        /// sits 0.6 text heights to the right and 0.25 above the strip, for example x0 = 0.4 and x1
        /// = 5.4 give "L = 5.00 m".
        /// </summary>
        private static void MseSeritBoylari(Pafta p, RetainingWallAlternative wall, MseVeri v)
        {
            double yazi = p.Yazi;
            for (int i = 0; i < v.N; i++)
            {
                var (y, x0, x1) = v.Seritler[i]; double L = Math.Abs(x1 - x0);
                p.YaziYerlestir(x1 + yazi * 0.6, y + yazi * 0.25, yazi * 0.75, "MSE_SERIT_BOY",
                    FormattableString.Invariant($"S{v.No(i)}  L = {L:0.00} m"), 0, 0, yazi * 0.9, false);
            }
        }

        /// <summary>
        /// Outlines and labels the reinforced fill zone, then the retained zone behind it. Seritler
        /// must not be empty, because the first and last strips and the middle pair are indexed
        /// directly.
        /// </summary>
        private static void MseDolguBolgeleri(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s, MseVeri v)
        {
            double yazi = p.Yazi;

            // Donatılı dolgu
            List<RPoint> donBolge;
            // When the facing has step treads, the wall polygon itself is used as the reinforced
            // zone; otherwise a four-corner zone is built from the base and top levels.
            if (MseKademeBasamaklari(wall, v).Count > 0) donBolge = wall.WallPolygon.Select(q => new RPoint(q.X, q.Y)).ToList();
            else
            {
                // The 1e-6 offsets sample the boundaries just inside the base and top levels
                // rather than on them; the left edge is shifted by v.T from the passive boundary.
                double alt = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6) + v.T;
                double ust = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TopY - 1e-6) + v.T;
                // The right edge takes whichever reaches further: the strip end (the first strip
                // at the base, the last at the top) or the retained boundary at that level.
                double sagA = Math.Max(v.Seritler[0].X1, RetainingGeometry.RetainedBoundaryXAtY(wall, v.TabanY + 1e-6));
                double sagU = Math.Max(v.Seritler[^1].X1, RetainingGeometry.RetainedBoundaryXAtY(wall, v.TopY - 1e-6));
                donBolge = new List<RPoint> { new RPoint(alt, v.TabanY), new RPoint(sagA, v.TabanY), new RPoint(sagU, v.TopY), new RPoint(ust, v.TopY) };
            }
            p.PolyLine(donBolge, "MSE_DOLGU_DONATILI", true);
            // Clamps N/2 into [0, N-2] so that ort + 1 is a valid index; N = 7 gives ort = 3, so
            // the label sits between strips 3 and 4, and N = 1 gives ort = 0 with yy falling back
            // to mid-height.
            int ort = Math.Max(0, Math.Min(v.N - 2, v.N / 2));
            double yy = v.N > 1 ? (v.Seritler[ort].Y + v.Seritler[ort + 1].Y) / 2 : (v.TabanY + v.TopY) / 2;
            double xx = (v.Seritler[ort].X0 + v.Seritler[ort].X1) / 2;
            // The zone title goes just above yy and the fill parameters about one text height
            // below it; if the place is taken, both are nudged downward.
            p.YaziYerlestir(xx, yy + yazi * 0.15, yazi * 0.8, "MSE_DOLGU_DONATILI",
                Dl("DONATILI DOLGU BÖLGESİ", "REINFORCED FILL ZONE"), 1, 0, -yazi * 1.0, false);
            p.YaziYerlestir(xx, yy - yazi * 0.95, yazi * 0.65, "MSE_DOLGU_DONATILI",
                Dl($"seçilmiş dolgu γr = {Sayi(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Sayi(s.MseDolguPhi, "0.0")}°",
                   $"select fill γr = {Sayi(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Sayi(s.MseDolguPhi, "0.0")}°"), 1, 0, -yazi * 1.0, false);

            // Tutulan dolgu — modüldeki geri dolgu, yoksa ilk tutulan zemin
            var geri = wall.HasBackfill ? RetainingGeometry.BackfillPolygon(wall) : new List<RPoint>();
            // The rightmost strip end is the left limit for the retained zone label.
            double sagSinirX = v.Seritler.Max(q => q.X1);
            // A backfill polygon with fewer than three points cannot be closed, so the retained
            // soil branch is used instead.
            if (geri.Count >= 3)
            {
                p.PolyLine(geri, "MSE_DOLGU_TUTULAN", true);
                var z = wall.Backfill;
                // Blends 35 % of the backfill's right edge with 65 % of the strip end, for example
                // 12 and 6 give 8.1, and then keeps the label at least 1.2 text heights past the
                // strip end.
                double ex = geri.Max(q => q.X) * 0.35 + sagSinirX * 0.65;
                p.YaziYerlestir(Math.Max(ex, sagSinirX + yazi * 1.2), yy - yazi * 2.6, yazi * 0.8, "MSE_DOLGU_TUTULAN",
                    Dl($"TUTULAN DOLGU (geri dolgu): γ = {Sayi(z.Gamma, "0.00")} t/m³, φ = {Sayi(z.Phi, "0.0")}°",
                       $"RETAINED FILL (backfill): γ = {Sayi(z.Gamma, "0.00")} t/m³, φ = {Sayi(z.Phi, "0.0")}°"),
                    0, 0, -yazi * 1.1, false);
            }
            else
            {
                double sagAlt = Math.Max(v.Seritler[0].X1, RetainingGeometry.RetainedBoundaryXAtY(wall, v.TabanY + 1e-6));
                double sagUst = Math.Max(v.Seritler[^1].X1, RetainingGeometry.RetainedBoundaryXAtY(wall, v.TopY - 1e-6));
                p.Kesikli(sagAlt + yazi * 0.3, v.TabanY, sagUst + yazi * 0.3, v.TopY, "MSE_DOLGU_TUTULAN", 0, 0);
                // Takes the first retained soil, else the first soil; when neither exists the
                // label carries only the fixed caption.
                var z = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils[0] : (wall.Soils.Count > 0 ? wall.Soils[0] : null);
                string ad = z == null ? "" : Temiz(z.Name) + ": ";
                string deg = z == null ? "" : FormattableString.Invariant($"γ = {z.Gamma:0.00} t/m³, φ = {z.Phi:0.0}°");
                p.YaziYerlestir(sagSinirX + yazi * 1.2, yy - yazi * 2.6, yazi * 0.8, "MSE_DOLGU_TUTULAN",
                    Dl("TUTULAN ZEMİN (geri dolgu yok) ", "RETAINED SOIL (no backfill) ") + ad + deg, 0, 0, -yazi * 1.1, false);
            }
        }

        /// <summary>Panel kotlarından (kademe) kaynaklanan yüz basamak yatay parçaları.</summary>
        private static List<(double Y, double X0, double X1)> MseKademeBasamaklari(RetainingWallAlternative wall, MseVeri v)
        {
            // Collects the horizontal edges of the wall polygon that lie strictly between the base
            // and top; the modulo closes the polygon by also testing the last-to-first edge.
            var list = new List<(double Y, double X0, double X1)>();
            var poly = wall.WallPolygon;
            for (int i = 0; i < poly.Count; i++)
            {
                var a = poly[i]; var b = poly[(i + 1) % poly.Count];
                if (Math.Abs(a.Y - b.Y) > 1e-6) continue;               // yalnız yatay kenarlar
                if (Math.Abs(a.X - b.X) < 0.02) continue;               // çok kısa kenarlar hariç
                if (a.Y <= v.TabanY + 0.02 || a.Y >= v.TopY - 0.02) continue; // tabana/başlığa bağlantılar hariç
                list.Add((a.Y, Math.Min(a.X, b.X), Math.Max(a.X, b.X)));
            }
            // Sorting by level and then by left end sets the order of the step numbers drawn by
            // MseKademeleriCiz.
            return list.OrderBy(q => q.Y).ThenBy(q => q.X0).ToList();
        }

        private static void MseKademeleriCiz(Pafta p, RetainingWallAlternative wall, MseVeri v)
        {
            double yazi = p.Yazi;
            var bas = MseKademeBasamaklari(wall, v);
            for (int i = 0; i < bas.Count; i++)
            {
                var (y, x0, x1) = bas[i];
                p.Line(x0, y, x1, y, "MSE_KADEME");                 // basamak yatay parçası
                p.Line(x0, y - yazi * 0.12, x1, y - yazi * 0.12, "MSE_KADEME"); // basamağın hemen altındaki ikinci çizgi
                p.YaziYerlestir((x0 + x1) / 2, y + yazi * 0.35, yazi * 0.75, "MSE_KADEME",
                    Dl($"KADEME {i + 1}: kot {MseKot(wall, y, v.TopY)}, basamak {Say(x1 - x0, 2)} m",
                       $"STEP {i + 1}: level {MseKot(wall, y, v.TopY)}, tread {Say(x1 - x0, 2)} m"), 1, 0, yazi * 1.0, false);
            }
        }

        /// <summary>
        /// Marks the first facing panel with a dashed circle and leads a note from it to the detail
        /// references; it does nothing when there are no panels.
        /// </summary>
        private static void MseYuzDetayIsareti(Pafta p, RetainingWallAlternative wall, MseVeri v)
        {
            if (v.Paneller.Count == 0) return;
            double yazi = p.Yazi;
            var p0 = v.Paneller[0];
            // The circle centre is the average of the first panel's vertices.
            double cx = p0.Average(t => t.X), cy = p0.Average(t => t.Y);
            // The radius is 0.4·Hp clamped to [0.3, 0.6]; Hp = 1.0 gives 0.4 and Hp = 2.0 gives
            // 0.6.
            double r = Math.Max(0.3, Math.Min(0.6, v.Hp * 0.4));
            // ilk panel üzerinde kesikli daire işareti
            for (int k = 0; k < 24; k += 2)
            {
                // The circle is split into 24 arcs of 15° and only the even ones are drawn as
                // chords, which gives 12 dashes.
                double a1 = 2 * Math.PI * k / 24, a2 = 2 * Math.PI * (k + 1) / 24;
                p.Line(cx + r * Math.Cos(a1), cy + r * Math.Sin(a1), cx + r * Math.Cos(a2), cy + r * Math.Sin(a2), "MSE_YUZ_DETAY");
            }
            var gb = RetainingGeometry.WallBounds(wall);
            // The leader starts at the lower left of the circle (0.71 ≈ cos 45°) and ends at least
            // 1.4 left of the wall and 0.6 below the base level.
            p.Kilavuz(cx - r * 0.71, cy - r * 0.71, gb.MinX - Math.Max(1.4, yazi * 10), v.TabanY - Math.Max(0.6, yazi * 5),
                      Dl("ÖN YÜZ DETAYI: bkz. UYGULAMA DETAYLARI D1, D2, D7", "FACING DETAIL: see APPLICATION DETAILS D1, D2, D7"),
                      true, "MSE_YUZ_DETAY");
        }

        /// <summary>
        /// Draws the final state: the front ground line, the top line behind the facing, the
        /// retained ground surface, a coping block and a front ground level mark.
        /// </summary>
        private static void MseBitmisHal(Pafta p, RetainingWallAlternative wall, MseVeri v)
        {
            double yazi = p.Yazi;
            var gb = RetainingGeometry.WallBounds(wall);
            double altYuzey = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6);
            double panelRef = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TopY - 1e-6);
            double sagBitti = RetainingGeometry.RetainedBoundaryXAtY(wall, v.TopY - 1e-6);
            // The front ground lies the passive surface depth below the top; the lookup level is
            // clamped into the wall height so the boundary is always sampled inside it.
            double onZeminY = v.TopY - RetainingGeometry.PassiveSurfaceDepth(wall);
            double onX1 = RetainingGeometry.PassiveBoundaryXAtY(wall, Math.Clamp(onZeminY, v.TabanY + 1e-6, v.TopY - 1e-6));
            var onZemin = new List<RPoint> { new RPoint(altYuzey - 3, onZeminY), new RPoint(onX1, onZeminY) };
            var ust = new List<RPoint>();
            // Samples the retained ground at 13 evenly spaced points, from the retained boundary
            // at the top to 3 past the wall's right bound.
            double uc = Math.Max(gb.MaxX, sagBitti) + 3;
            for (int k = 0; k <= 12; k++)
            {
                double xk = sagBitti + (uc - sagBitti) * k / 12;
                double gy = RetainingGeometry.GroundYAt(wall.RetainedGround, xk);
                // A ground level is never drawn lower than the top minus the retained surface
                // depth (a negative depth counts as zero), and a non-finite level falls back to
                // the top.
                ust.Add(new RPoint(xk, double.IsFinite(gy) ? Math.Max(gy, v.TopY - Math.Max(0, wall.RetainedSurfaceDepth)) : v.TopY));
            }
            p.PolyLine(onZemin, "MSE_BITMIS", false);
            p.Line(panelRef + v.T, v.TopY, sagBitti, v.TopY, "MSE_BITMIS");
            p.PolyLine(ust, "MSE_BITMIS", false);
            // başlık (coping) bloğu
            var baslik = new[] { new RPoint(panelRef - 0.04, v.TopY), new RPoint(panelRef + v.T + 0.12, v.TopY),
                                 new RPoint(panelRef + v.T + 0.12, v.TopY + 0.20), new RPoint(panelRef - 0.04, v.TopY + 0.20) };
            // The coping block is 0.20 high and runs from 0.04 in front of the face to 0.12 behind
            // panelRef + v.T.
            p.PolyLine(baslik, "MSE_BITMIS", true);
            p.Kot(altYuzey - 2.2, onZeminY, Dl("ÖN ZEMİN ", "FRONT GROUND ") + MseKot(wall, onZeminY, v.TopY), false);
            p.YaziYerlestir(altYuzey - 3, onZeminY + yazi * 2.2, yazi * 0.9, "MSE_BITMIS",
                Dl("BİTMİŞ HAL — NİHAİ ZEMİN ÇİZGİSİ, BAŞLIK VE ÜST ÖRTÜ", "FINISHED STATE — FINAL GROUND LINE, COPING AND TOP COVER"),
                0, 0, yazi * 1.2, true);
        }

        /// <summary>Milimetre cinsinden çapın 2,5 katını metre olarak verir (20 mm → 0,05 m).</summary>
        internal static double CapinIkiBucukKati(int capMm) => 2.5 * capMm / 1000.0;

        /// <summary>Metreyi santimetre metnine çevirir: 0.30 => "30".</summary>
        internal static string SantimetreMetni(double m) =>
            FormattableString.Invariant($"{m * 100.0:0}");

        /// <summary>Çoklu çizginin iç köşelerini yay parçalarıyla yuvarlatır; 3'ten az nokta varsa ya da r≤0 ise girdiyi döndürür.
        /// Teğet mesafesi en fazla komşu kenar uzunluğunun %45'i ile sınırlanır.</summary>
        internal static List<RPoint> KoseleriYuvarla(List<RPoint> pts, double r)
        {
            // Returns the same list instance, not a copy, when nothing is rounded.
            if (pts.Count < 3 || r <= 1e-6) return pts;
            var cikti = new List<RPoint> { pts[0] };
            for (int i = 1; i < pts.Count - 1; i++)
            {
                var onceki = pts[i - 1]; var kose = pts[i]; var sonraki = pts[i + 1];
                // Vectors from the corner to its neighbours; after normalisation their dot product
                // gives the interior angle.
                double aX = onceki.X - kose.X, aY = onceki.Y - kose.Y;
                double bX = sonraki.X - kose.X, bY = sonraki.Y - kose.Y;
                double a = Math.Sqrt(aX * aX + aY * aY), b = Math.Sqrt(bX * bX + bY * bY);
                // A neighbour on top of the corner leaves no direction, so the corner is kept
                // sharp.
                if (a < 1e-9 || b < 1e-9) { cikti.Add(kose); continue; }
                aX /= a; aY /= a; bX /= b; bY /= b;
                double aci = Math.Acos(Math.Clamp(aX * bX + aY * bY, -1, 1));
                // A corner within 1e-3 rad of straight is kept as is, since the tangent distance
                // would grow without bound.
                if (aci > Math.PI - 1e-3) { cikti.Add(kose); continue; }
                // The tangent distance is r / tan(θ/2), for example 0.5 at a 90° corner with r =
                // 0.5; if the shorter edge is 0.8 it is capped at 0.36, and irtifa is then
                // recomputed to 0.36, so the arc radius shrinks with it.
                double tanmaMesafesi = r / Math.Tan(aci / 2.0);
                double sinir = 0.45 * Math.Min(a, b);
                if (tanmaMesafesi > sinir) tanmaMesafesi = sinir;
                double irtifa = tanmaMesafesi * Math.Tan(aci / 2.0);
                var bas = new RPoint(kose.X + aX * tanmaMesafesi, kose.Y + aY * tanmaMesafesi);
                var bit = new RPoint(kose.X + bX * tanmaMesafesi, kose.Y + bY * tanmaMesafesi);
                // The centre lies on the angle bisector at a distance radius / sin(θ/2) from the
                // corner.
                double tX = aX + bX, tY = aY + bY, tB = Math.Sqrt(tX * tX + tY * tY);
                double rm = irtifa / Math.Sin(aci / 2.0);
                var merkez = new RPoint(kose.X + tX / tB * rm, kose.Y + tY / tB * rm);
                double acBasla = Math.Atan2(bas.Y - merkez.Y, bas.X - merkez.X);
                // The sweep is folded into (−π, π] so the arc takes the short way between the
                // tangent points.
                double aciSon = Math.Atan2(bit.Y - merkez.Y, bit.X - merkez.X) - acBasla;
                while (aciSon > Math.PI) aciSon -= 2 * Math.PI;
                while (aciSon < -Math.PI) aciSon += 2 * Math.PI;
                const int n = 6; // köşe başına yay parçası sayısı
                // The corner is replaced by 7 points, both tangent points included.
                for (int adim = 0; adim <= n; adim++)
                {
                    double a2 = acBasla + aciSon * adim / n;
                    cikti.Add(new RPoint(merkez.X + irtifa * Math.Cos(a2), merkez.Y + irtifa * Math.Sin(a2)));
                }
            }
            cikti.Add(pts[pts.Count - 1]);
            return cikti;
        }

        sealed partial class Pafta
        {
            /// <summary>
            /// All entities go into this shared buffer; _dx and _dy are added to every coordinate
            /// before it is written or measured.
            /// </summary>
            readonly StringBuilder _sb;
            readonly double _dx, _dy;
            /// <summary>
            /// The extents start inverted so IcerikVar stays false until at least one valid point
            /// has been recorded; they are kept in shifted coordinates.
            /// </summary>
            public double MinX { get; private set; } = double.PositiveInfinity;
            public double MaxX { get; private set; } = double.NegativeInfinity;
            public double MinY { get; private set; } = double.PositiveInfinity;
            public double MaxY { get; private set; } = double.NegativeInfinity;
            public QuadeLin.Cizim.YaziYerlesimi Yerlesim { get; } = new();
            public Pafta(StringBuilder sb, double dx, double dy, double yazi, int payda = 0)
            { _sb = sb; _dx = dx; _dy = dy; Yazi = yazi; Payda = payda; }
            public double Yazi { get; }
            public int Payda { get; }
            /// <summary>
            /// With Payda 50 and ek "KESIT" this gives "OLCEK 1/50 - KESIT"; an empty or blank ek
            /// adds nothing.
            /// </summary>
            public string OlcekSerhi(string ek) { return FormattableString.Invariant($"OLCEK 1/{Payda}") + (string.IsNullOrWhiteSpace(ek) ? "" : " - " + ek); }
            /// <summary>
            /// Counts the entities appended to the buffer.
            /// </summary>
            public int Sayac { get; private set; }
            public double Dx => _dx;
            public double Dy => _dy;
            public bool IcerikVar => MaxX > MinX && MaxY > MinY;
            void Sinir(double x, double y)
            {
                if (!Gecerli(x) || !Gecerli(y)) return;
                if (x < MinX) MinX = x; if (x > MaxX) MaxX = x;
                if (y < MinY) MinY = y; if (y > MaxY) MaxY = y;
            }
            double X(double x) => x + _dx; double Y(double y) => y + _dy;
            public void Line(double x1, double y1, double x2, double y2, string katman)
            {
                if (!Gecerli(x1) || !Gecerli(y1) || !Gecerli(x2) || !Gecerli(y2)) return;
                // Zero-length lines are dropped, so they neither move the extents nor increase
                // Sayac.
                if (Math.Abs(x1 - x2) < 1e-9 && Math.Abs(y1 - y2) < 1e-9) return;
                Sinir(X(x1), Y(y1)); Sinir(X(x2), Y(y2));
                // DXF group codes: 0 entity type, 8 layer, 10/20/30 start point, 11/21/31 end
                // point, with z always 0.
                _sb.Append("0\nLINE\n8\n").Append(katman).Append("\n10\n").Append(N(X(x1))).Append("\n20\n").Append(N(Y(y1))).Append("\n30\n0\n")
                   .Append("11\n").Append(N(X(x2))).Append("\n21\n").Append(N(Y(y2))).Append("\n31\n0\n");
                Sayac++;
            }
            public void Circle(double x, double y, double r, string katman)
            {
                if (!Gecerli(x) || !Gecerli(y) || r <= 0) return;
                // The extents take the circle's bounding box, not only its centre.
                Sinir(X(x) - r, Y(y) - r); Sinir(X(x) + r, Y(y) + r);
                _sb.Append("0\nCIRCLE\n8\n").Append(katman).Append("\n10\n").Append(N(X(x))).Append("\n20\n").Append(N(Y(y))).Append("\n30\n0\n40\n").Append(N(r)).Append('\n');
                Sayac++;
            }
            public static QuadeLin.Cizim.YaziKutusu Kutu(double x, double y, double boy, string metin, int hizalama = 0)
                => QuadeLin.Cizim.YaziYerlesimi.MetinKutusu(x, y, boy, Harf(metin), hizalama);
            /// <summary>
            /// Counts characters for the text box width, with each \U+XXXX escape and each AutoCAD
            /// %%c, %%d or %%p code counted as one character.
            /// </summary>
            public static int Harf(string metin)
            {
                string temiz = Regex.Replace(Temiz(metin), @"\\U\+[0-9A-Fa-f]{4}", "U").Replace("%%c", "O").Replace("%%d", "o").Replace("%%p", "+");
                return temiz.Length;
            }
            /// <summary>
            /// Defaults to dashes of 1.6 and gaps of 0.8 text heights; with Yazi = 1 a length of 5
            /// gives dashes 0–1.6, 2.4–4.0 and a clipped 4.8–5.0.
            /// </summary>
            public void Kesikli(double x1, double y1, double x2, double y2, string katman, double cizgi = 0, double bosluk = 0)
            {
                double uzunluk = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
                if (uzunluk < 1e-9) return;
                double c = cizgi > 0 ? cizgi : Yazi * 1.6, b = bosluk > 0 ? bosluk : Yazi * 0.8;
                double dx = (x2 - x1) / uzunluk, dy = (y2 - y1) / uzunluk;
                double mesafe = 0;
                while (mesafe < uzunluk - 1e-9)
                {
                    double son = Math.Min(uzunluk, mesafe + c);
                    Line(x1 + dx * mesafe, y1 + dy * mesafe, x1 + dx * son, y1 + dy * son, katman);
                    mesafe = son + b;
                }
            }
            /// <summary>
            /// Solid above sinirY and dashed below it; a segment crossing that level is split at
            /// the crossing, for example y1 = 2, y2 = −2 and sinirY = 0 give t = 0.5.
            /// </summary>
            public void GorunenGizli(double x1, double y1, double x2, double y2, double sinirY, string katman)
            {
                if (Math.Min(y1, y2) >= sinirY - 1e-9) { Line(x1, y1, x2, y2, katman); return; }
                if (Math.Max(y1, y2) <= sinirY + 1e-9) { Kesikli(x1, y1, x2, y2, katman); return; }
                double t = (sinirY - y1) / (y2 - y1), xk = x1 + (x2 - x1) * t;
                if (y1 > y2) { Line(x1, y1, xk, sinirY, katman); Kesikli(xk, sinirY, x2, y2, katman); }
                else { Kesikli(x1, y1, xk, sinirY, katman); Line(xk, sinirY, x2, y2, katman); }
            }
            /// <summary>
            /// Asks Yerlesim for a free box near the requested one, shifts the anchor by the same
            /// amount the box moved, and returns the anchor used; invalid coordinates or blank text
            /// draw nothing and return the input point.
            /// </summary>
            public (double X, double Y) YaziYerlestir(double x, double y, double boy, string katman, string metin, int hizalama, double dx, double dy, bool kalin = false)
            {
                if (!Gecerli(x) || !Gecerli(y) || string.IsNullOrWhiteSpace(metin)) return (x, y);
                metin = QuadeLin.Ortak.OrtakDil.Metin(metin);
                QuadeLin.Cizim.YaziKutusu gercek = Kutu(x, y, boy, metin, hizalama), yeni = Yerlesim.Yerlestir(gercek, dx, dy, 40);
                double yx = x + (yeni.X0 - gercek.X0), yy = y + (yeni.Y0 - gercek.Y0);
                YaziHam(yx, yy, boy, katman, metin, hizalama, kalin);
                return (yx, yy);
            }
            /// <summary>
            /// Reserves an area in any corner order so that later placed labels avoid it.
            /// </summary>
            public void Engel(double x0, double y0, double x1, double y1)
                => Yerlesim.Isgal(new QuadeLin.Cizim.YaziKutusu(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1)));
            /// <summary>
            /// Writes at the exact position without moving, but still reserves its box so later
            /// YaziYerlestir calls avoid it.
            /// </summary>
            public void Text(double x, double y, double boy, string katman, string metin, int hizalama = 0, bool kalin = false)
            {
                if (!Gecerli(x) || !Gecerli(y) || string.IsNullOrWhiteSpace(metin)) return;
                metin = QuadeLin.Ortak.OrtakDil.Metin(metin);
                Yerlesim.Isgal(Kutu(x, y, boy, metin, hizalama));
                YaziHam(x, y, boy, katman, metin, hizalama, kalin);
            }
            /// <summary>
            /// The extents grow by the text box rather than by the insertion point alone.
            /// </summary>
            void YaziHam(double x, double y, double boy, string katman, string metin, int hizalama, bool kalin)
            {
                metin = QuadeLin.Ortak.OrtakDil.KalanSozcukCevir(QuadeLin.Ortak.OrtakDil.Metin(metin));
                QuadeLin.Cizim.YaziKutusu kutu = Kutu(x, y, boy, metin, hizalama);
                Sinir(X(kutu.X0), Y(kutu.Y0)); Sinir(X(kutu.X1), Y(kutu.Y1));
                // Group 40 is the height, at least 0.01, and group 1 is the string with newlines
                // turned into spaces; group 7 selects style GEOPROB for bold text and GEOPRO
                // otherwise.
                _sb.Append("0\nTEXT\n8\n").Append(katman).Append("\n10\n").Append(N(X(x))).Append("\n20\n").Append(N(Y(y))).Append("\n30\n0\n")
                    .Append("40\n").Append(N(Math.Max(0.01, boy))).Append("\n1\n").Append(Temiz(metin).Replace('\n', ' ')).Append(kalin ? "\n7\nGEOPROB\n" : "\n7\nGEOPRO\n");
                // A non-zero alignment also needs group 72 and the second alignment point
                // 11/21/31, which here is set to the insertion point.
                if (hizalama != 0) _sb.Append("72\n").Append(hizalama.ToString(Inv)).Append("\n11\n").Append(N(X(x))).Append("\n21\n").Append(N(Y(y))).Append("\n31\n0\n");
                Sayac++;
            }
        }

        /// <summary>Çekirdek yüzeyi → yerel kağıt yüzeyi çevirici.</summary>
        sealed class PaftaYuzeyi : QuadeLin.Cizim.IPaftaYuzeyi
        {
            /// <summary>
            /// Adds the origin to every coordinate, maps layer names through KatmanAdi, and hands
            /// the work to the Pafta's Line and Text.
            /// </summary>
            readonly Pafta _pafta; readonly double _ox, _oy;
            public PaftaYuzeyi(Pafta p, double ox, double oy) { _pafta = p; _ox = ox; _oy = oy; }
            public void Cizgi(string katman, double x1, double y1, double x2, double y2)
                => _pafta.Line(_ox + x1, _oy + y1, _ox + x2, _oy + y2, KatmanAdi(katman));
            public void Metin(string katman, double x, double y, double yukseklik, string metin)
                => _pafta.Text(_ox + x, _oy + y, yukseklik, KatmanAdi(katman), metin);
        }

        /// <summary>
        /// These three helpers format in the same way, with the invariant culture.
        /// </summary>
        internal static string SayiBicim(double d, string f = "0.00") => d.ToString(f, Inv);
        internal static string SayiFormat(double d, string f = "0.00") => d.ToString(f, Inv);
        /// <summary>
        /// A missing value is shown as "-"; otherwise Say formats it with b decimals.
        /// </summary>
        internal static string SayiVeyaTire(double? d, int b = 2) => d.HasValue ? Say(d.Value, b) : "-";

        internal static string Sayi(double d, string f = "0.00") => d.ToString(f, Inv);
    }
}
