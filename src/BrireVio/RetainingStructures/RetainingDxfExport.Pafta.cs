using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// The sheet's composite entities: polylines, dimensions, level marks, titles, hatches, filled
    /// bar dots and leaders. Each is written through Line, Circle and Text of the other half, so the
    /// bounds and the entity count follow.
    /// </summary>
    sealed partial class Pafta
    {
        public void PolyLine(IReadOnlyList<RPoint> pts, string katman, bool kapali = false)
        {
            if (pts == null || pts.Count < 2) return;
            for (int i = 0; i + 1 < pts.Count; i++)
                Line(pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y, katman);
            if (kapali && pts.Count > 2)
                Line(pts[^1].X, pts[^1].Y, pts[0].X, pts[0].Y, katman);
        }

        /// <summary>Horizontal line at y from x0 to x1.</summary>
        public void YatayAt(double y, double x0, double x1, string katman) => Line(x0, y, x1, y, katman);

        /// <summary>
        /// Horizontal dimension between x1 and x2: the dimension line sits at yOlcu, the extension
        /// lines run from yRef to just past it, the text stands centred above the line.
        /// </summary>
        public void OlcuYatay(double x1, double x2, double yOlcu, double yRef, string metin)
        {
            if (!Gecerli(x1) || !Gecerli(x2) || !Gecerli(yOlcu) || !Gecerli(yRef)) return;
            double yon = yOlcu >= yRef ? 1 : -1, tik = Yazi * 0.4;
            Line(x1, yRef, x1, yOlcu + yon * tik, "OLCU");
            Line(x2, yRef, x2, yOlcu + yon * tik, "OLCU");
            Line(x1, yOlcu, x2, yOlcu, "OLCU");
            Line(x1 - tik, yOlcu - tik, x1 + tik, yOlcu + tik, "OLCU");
            Line(x2 - tik, yOlcu - tik, x2 + tik, yOlcu + tik, "OLCU");
            if (!string.IsNullOrWhiteSpace(metin))
                Text((x1 + x2) / 2, yOlcu + Yazi * 0.3, Yazi * 0.8, "OLCU", metin, 1);
        }

        /// <summary>Vertical dimension between y1 and y2 at xOlcu, extension lines from xRef.</summary>
        public void OlcuDusey(double y1, double y2, double xOlcu, double xRef, string metin)
        {
            if (!Gecerli(y1) || !Gecerli(y2) || !Gecerli(xOlcu) || !Gecerli(xRef)) return;
            double yon = xOlcu >= xRef ? 1 : -1, tik = Yazi * 0.4;
            Line(xRef, y1, xOlcu + yon * tik, y1, "OLCU");
            Line(xRef, y2, xOlcu + yon * tik, y2, "OLCU");
            Line(xOlcu, y1, xOlcu, y2, "OLCU");
            Line(xOlcu - tik, y1 - tik, xOlcu + tik, y1 + tik, "OLCU");
            Line(xOlcu - tik, y2 - tik, xOlcu + tik, y2 + tik, "OLCU");
            if (!string.IsNullOrWhiteSpace(metin))
                Text(xOlcu - Yazi * 0.3, (y1 + y2) / 2, Yazi * 0.8, "OLCU", metin, 2);
        }

        /// <summary>Level mark: a downward triangle on y at x, its text beside it (right when metinSagda).</summary>
        public void Kot(double x, double y, string metin, bool metinSagda = true)
        {
            if (!Gecerli(x) || !Gecerli(y)) return;
            double a = Yazi * 0.5;
            Line(x, y, x - a, y + a, "KOT");
            Line(x - a, y + a, x + a, y + a, "KOT");
            Line(x + a, y + a, x, y, "KOT");
            if (string.IsNullOrWhiteSpace(metin)) return;
            if (metinSagda)
                Text(x + a * 1.4, y + a * 0.2, Yazi * 0.8, "KOT", metin);
            else
                Text(x - a * 1.4, y + a * 0.2, Yazi * 0.8, "KOT", metin, 2);
        }

        /// <summary>Sheet title: the title in bold, then the subtitle and the scale line below it.</summary>
        public void Baslik(double x, double y, string baslik, string altYazi, string olcek)
        {
            Text(x, y, Yazi * 1.6, "YAZI", baslik, 0, true);
            double yy = y - Yazi * 2.0;
            if (!string.IsNullOrWhiteSpace(altYazi)) { Text(x, yy, Yazi * 0.9, "YAZI", altYazi); yy -= Yazi * 1.5; }
            if (!string.IsNullOrWhiteSpace(olcek)) Text(x, yy, Yazi * 0.9, "YAZI", olcek);
        }

        /// <summary>
        /// Parallel hatch lines at aciDeg, aralik apart, clipped to the polygon (even-odd rule).
        /// </summary>
        public void Tarama(IReadOnlyList<RPoint> poly, double aciDeg, double aralik, string katman)
        {
            if (poly == null || poly.Count < 3 || !(aralik > 1e-6)) return;
            double a = aciDeg * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
            // Rotate so the hatch direction is the u axis; scan lines run at constant v.
            var uv = poly.Select(q => (U: q.X * c + q.Y * s, V: -q.X * s + q.Y * c)).ToList();
            double vMin = uv.Min(q => q.V), vMax = uv.Max(q => q.V);
            int sayac = 0;
            for (double v = vMin + aralik / 2; v < vMax && sayac < 5000; v += aralik, sayac++)
            {
                var kes = new List<double>();
                for (int i = 0; i < uv.Count; i++)
                {
                    var p1 = uv[i]; var p2 = uv[(i + 1) % uv.Count];
                    if ((p1.V <= v && p2.V > v) || (p2.V <= v && p1.V > v))
                        kes.Add(p1.U + (v - p1.V) / (p2.V - p1.V) * (p2.U - p1.U));
                }
                kes.Sort();
                for (int k = 0; k + 1 < kes.Count; k += 2)
                {
                    double u1 = kes[k], u2 = kes[k + 1];
                    Line(u1 * c - v * s, u1 * s + v * c, u2 * c - v * s, u2 * s + v * c, katman);
                }
            }
        }

        /// <summary>A bar cross-section: its circle filled with n chords.</summary>
        public void DoluDaire(double x, double y, double r, string katman, int n = 8)
        {
            if (!Gecerli(x) || !Gecerli(y) || !(r > 0)) return;
            Circle(x, y, r, katman);
            n = Math.Max(1, n);
            for (int i = 1; i <= n; i++)
            {
                double dy = -r + 2 * r * i / (n + 1);
                double dx = Math.Sqrt(Math.Max(0, r * r - dy * dy));
                Line(x - dx, y + dy, x + dx, y + dy, katman);
            }
        }

        /// <summary>
        /// Leader from the point (ax, ay) to (tx, ty) with a short shelf and its text: the text
        /// ends at tx when sagaYasli, else starts there.
        /// </summary>
        public void Kilavuz(double ax, double ay, double tx, double ty, string metin, bool sagaYasli, string katman)
        {
            if (!Gecerli(ax) || !Gecerli(ay) || !Gecerli(tx) || !Gecerli(ty)) return;
            double raf = Yazi * 1.2;
            double rafUcu = sagaYasli ? tx + raf : tx - raf;
            Circle(ax, ay, Yazi * 0.12, katman);
            Line(ax, ay, rafUcu, ty, katman);
            Line(rafUcu, ty, tx, ty, katman);
            if (!string.IsNullOrWhiteSpace(metin))
                Text(tx, ty + Yazi * 0.25, Yazi * 0.8, katman, metin, sagaYasli ? 2 : 0);
        }
    }
}

public static partial class RetainingDxfExport
{
    /// <summary>Estimated width of a dimension or level text written at 0.8 of the text height.</summary>
    private static double YaziGenisligi(string metin, double yazi) => Pafta.Harf(metin) * 0.72 * yazi * 0.8;

    /// <summary>Level text of a point goreli metres above the wall top (absolute when the wall has a datum).</summary>
    private static string KotYazisi(RetainingWallAlternative wall, double goreli) => new CepheCizici { wall = wall }.KotYazisi(goreli);
}

public static partial class RetainingDxfExport
{
    /// <summary>Half the drawn thickness of a bar: half its diameter in metres, at least 5 mm.</summary>
    private static double YariKalinlik(int capMm) => Math.Max(0.005, capMm / 2000.0);

    /// <summary>
    /// A bar drawn with its thickness: the centreline offset by ±yari on both sides, joined at the
    /// ends into one closed outline. A line shorter than two points is returned as it is.
    /// </summary>
    private static List<RPoint> CapliCizgi(List<RPoint> merkez, double yari)
    {
        if (merkez == null || merkez.Count < 2 || !(yari > 0)) return merkez ?? new List<RPoint>();
        var sol = new List<RPoint>();
        var sag = new List<RPoint>();
        for (int i = 0; i < merkez.Count; i++)
        {
            // Normal at a vertex: the mean of the adjoining segment normals.
            double nx = 0, ny = 0;
            foreach (int k in new[] { i - 1, i })
            {
                if (k < 0 || k + 1 >= merkez.Count) continue;
                double dx = merkez[k + 1].X - merkez[k].X, dy = merkez[k + 1].Y - merkez[k].Y;
                double L = Math.Sqrt(dx * dx + dy * dy);
                if (L < 1e-12) continue;
                nx += -dy / L; ny += dx / L;
            }
            double m = Math.Sqrt(nx * nx + ny * ny);
            if (m < 1e-12) { nx = 0; ny = 1; m = 1; }
            nx /= m; ny /= m;
            sol.Add(new RPoint(merkez[i].X + nx * yari, merkez[i].Y + ny * yari));
            sag.Add(new RPoint(merkez[i].X - nx * yari, merkez[i].Y - ny * yari));
        }
        sag.Reverse();
        var cevre = new List<RPoint>(sol);
        cevre.AddRange(sag);
        cevre.Add(sol[0]);
        return cevre;
    }

    /// <summary>Inner bend radius of a bar in metres: 2Φ up to Φ16, 3.5Φ above (mandrel 4Φ / 7Φ).</summary>
    private static double KademeKose(int capMm) => (capMm <= 16 ? 2.0 : 3.5) * capMm / 1000.0;
}
