/*
 * Checks how a slip surface and its slices relate to the edges of the slope model. Kutu builds a
 * bounding box from the ground surface and, for region profiles, the lowest boundary vertex.
 * Degiyor uses that box to report which side or bottom boundaries a surface reaches between its
 * entry and exit. YanDisKenarlar collects steep outer edges on the model's sides, which
 * UcYanSinirda and YanCakismaOrani_ test against using a distance tolerance such as
 * YanCakismaPayi.
 */
using Renvefen.Core;
using System.Text.Json;
using System.IO.Compression;
using QuadeLin.Cizim;
using System.Runtime.CompilerServices;
using System.Numerics;


namespace Renvefen.Core;

/// <summary>Model sınırı denetimleri.</summary>
public static partial class ModelSiniri
{
    /// <summary>En küçük yan çakışma payı.</summary>
    public const double YanCakismaOrani = 0.1;

    public const double NegatifNormalOrani = 0.5;

    public static string Uyari => Diagnostics.Pick(
        "Kayma yüzeyi (ayak) model sınırına değiyor; sınır dışı hiçbir oturum yok — noktalar sınırda konumlandırıldı.",
        "Slip surface (toe) touches model boundary; no session beyond it exists — nodes placed on the boundary.");

    // ------------------------------------------------------ sınır kutusu ---

    public static (double xMin, double xMax, double yMin, double yMax) Kutu(SlopeModel model)
    {
        // Horizontal limits come from the ground surface; yMax is its highest point, or 0 when it
        // has no points.
        double xMin = model.GroundSurface.MinX, xMax = model.GroundSurface.MaxX;
        double yMax = model.GroundSurface.Count > 0 ? model.GroundSurface.Points.Max(p => p.Y) : 0;

        // yMin stays negative infinity unless the profile is a RegionProfile, where it becomes the
        // lowest segment endpoint; callers check double.IsFinite first.
        double yMin = double.NegativeInfinity;
        if (model.Profile is RegionProfile)
            foreach (var (p1, p2) in model.Profile.BoundarySegments())
                yMin = double.IsNegativeInfinity(yMin) ? Math.Min(p1.Y, p2.Y) : Math.Min(yMin, Math.Min(p1.Y, p2.Y));

        return (xMin, xMax, yMin, yMax);
    }

    /// <summary>Yüzey (giriş-çıkış arasında) model çerçevesine değiyor mu? (yan sınırlar + alt sınır)</summary>
    public static bool Degiyor(SlopeModel model, SlipSurface yuzey, double xGiris, double xCikis, out string yer)
    {
        yer = string.Empty;
        // A null surface, a non-finite entry or exit, or fewer than two ground points reports no
        // contact.
        if (yuzey == null || !double.IsFinite(xGiris) || !double.IsFinite(xCikis) || model.GroundSurface.Count < 2) return false;
        var (xMin, xMax, yMin, yMax) = Kutu(model);
        var yer2 = new List<string>();
        // Side tolerance is 1% of model width but at least 0.05: in a 50 m wide model an entry at
        // xMin + 0.4 counts as touching the left side.
        double tol = Math.Max(0.05, 0.01 * (xMax - xMin));
        double x1 = Math.Min(xGiris, xCikis), x2 = Math.Max(xGiris, xCikis);

        if (x1 <= xMin + tol) yer2.Add(Diagnostics.Pick("sol yan sınır (XMin)", "left boundary (XMin)"));
        if (x2 >= xMax - tol) yer2.Add(Diagnostics.Pick("sağ yan sınır (XMax)", "right boundary (XMax)"));

        // Alt sınır: yüzeyin en alt noktası (Hmin) modelin alt sınırına değiyor mu?
        if (double.IsFinite(yMin))
        {
            // Bottom tolerance is 2% of model height, at least 0.05; the lowest point is found
            // from 200 samples, skipping non-finite Y.
            double aykTol = Math.Max(0.05, 0.02 * Math.Max(yMax - yMin, 0));
            double tmp = double.PositiveInfinity;
            foreach (var p in yuzey.Sample(x1, x2, 200)) if (double.IsFinite(p.Y)) { if (p.Y < tmp) tmp = p.Y; }
            // Inserted first so bottom contact leads the joined text.
            if (tmp <= yMin + aykTol) yer2.Insert(0, Diagnostics.Pick("alt sınır (Hmin, ayak)", "lower boundary (Hmin, toe)"));
        }

        yer = string.Join(" + ", yer2);
        return yer2.Count > 0;
    }

    /// <summary>
    /// Entry and exit are the first and last X after sorting; fewer than two points report no
    /// contact.
    /// </summary>
    public static bool Degiyor(SlopeModel model, System.Collections.Generic.IReadOnlyList<(double X, double Y)> noktalar, out string yer)
    {
        yer = string.Empty;
        if (noktalar.Count < 2) return false;
        var pts = noktalar.OrderBy(p => p.X).Select(p => new Pt(p.X, p.Y)).ToList();
        return Degiyor(model, SlipSurface.MakePolygonal(pts), pts[0].X, pts[pts.Count - 1].X, out yer);
    }

    // --------------------------------------------------- Ek sınırlar ---

    /// <summary>Yan sınır çakışma payı: en az YanCakismaOrani ya da model yüksekliğinin %1'i.</summary>
    public static double YanCakismaPayi(SlopeModel model)
    {
        var (_, _, yMin, yMax) = Kutu(model);
        // Without a finite bottom the plain 0.1 applies; a 30 m high model gives max(0.1, 0.3) =
        // 0.3.
        if (!double.IsFinite(yMin)) return YanCakismaOrani;
        return Math.Max(YanCakismaOrani, 0.01 * (yMax - yMin));
    }

    public static string EgikYanUyari => Diagnostics.Pick(
        "Yan sınıra denk gelen kenar egik: katman girdabı yanal düşey arc dlg.cpp SaveProfile/IsVerticalArc).",
        "Lateral edge along the boundary is oblique: layer input treats it as vertical (HS, as in dlg.cpp SaveProfile/IsVerticalArc).");

    public static List<(Pt A, Pt B)> YanDisKenarlar(SlopeModel model)
    {
        var liste = new List<(Pt A, Pt B)>();
        if (!(model.Profile is RegionProfile) || model.GroundSurface.Count < 2) return liste;
        // Segments are counted under an undirected key, so an edge listed by two neighbouring
        // regions gets count 2 and is treated as interior.
        var sayac = new Dictionary<((long, long) A, (long, long) B), int>();
        var tum = new List<(Pt A, Pt B)>();
        foreach (var (p1, p2) in model.Profile.BoundarySegments())
        {
            if (Math.Abs(p1.X - p2.X) < 1e-9 && Math.Abs(p1.Y - p2.Y) < 1e-9) continue;
            var a = Anahtar(p1); var b = Anahtar(p2);
            var k = a.CompareTo(b) <= 0 ? (a, b) : (b, a);
            sayac[k] = sayac.TryGetValue(k, out var n) ? n + 1 : 1;
            tum.Add((p1, p2));
        }
        var yuzey = model.GroundSurface.Points;
        if (tum.Count == 0) return liste;
        double min = tum.Min(k => Math.Min(k.A.X, k.B.X)), max = tum.Max(k => Math.Max(k.A.X, k.B.X));
        double eps = Math.Max(1e-3, 0.0001 * (max - min));
        foreach (var (p1, p2) in tum)
        {
            var a = Anahtar(p1); var b = Anahtar(p2);
            var k = a.CompareTo(b) <= 0 ? (a, b) : (b, a);
            // A single-count edge passes only if steeper than 45 degrees (|dy| > |dx|).
            if (sayac[k] != 1 || Math.Abs(p2.Y - p1.Y) <= Math.Abs(p2.X - p1.X)) continue;   // yalnız düşey
            if (Math.Min(p1.X, p2.X) > min + eps && Math.Max(p1.X, p2.X) < max - eps) continue; // iç gövde
            // An edge whose midpoint lies within 1e-6 of the ground surface belongs to the surface
            // and is dropped.
            var orta = new Pt((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
            bool zatenYuzey = false;
            for (int i = 1; i < yuzey.Count && !zatenYuzey; i++) zatenYuzey = DisKenar(orta, yuzey[i - 1], yuzey[i]) < 1e-6;
            if (zatenYuzey) continue;
            liste.Add((p1, p2));
        }
        // Yüzeyin ucu alt sınırdaysa, uçtaki dik yüzey kenarları da dış yan kenar sayılır.
        var (axMin, axMax, ayMin, ayMax) = Kutu(model);
        if (double.IsFinite(ayMin))
        {
            double ayakTol = Math.Max(1e-3, 0.0001 * (ayMax - ayMin));
            // If the surface ends on the model bottom, steep surface segments are collected from
            // that end inward until the first one no steeper than 45 degrees; the start is handled
            // the same way.
            if (Math.Abs(yuzey[yuzey.Count - 1].Y - ayMin) <= ayakTol)
                for (int k = yuzey.Count - 1; k >= 1; k--)
                {
                    var a = yuzey[k - 1]; var b = yuzey[k];
                    if (Math.Abs(b.Y - a.Y) <= Math.Abs(b.X - a.X)) break;
                    liste.Add((a, b));
                }
            if (Math.Abs(yuzey[0].Y - ayMin) <= ayakTol)
                for (int k = 1; k < yuzey.Count; k++)
                {
                    var a = yuzey[k - 1]; var b = yuzey[k];
                    if (Math.Abs(b.Y - a.Y) <= Math.Abs(b.X - a.X)) break;
                    liste.Add((a, b));
                }
        }
        return liste;
    }

    /// <summary>
    /// True when any lateral edge spans more than 0.001 in X.
    /// </summary>
    public static bool YanKenarEgik(SlopeModel model) => YanDisKenarlar(model).Any(k => Math.Abs(k.B.X - k.A.X) > 1e-3);

    /// <summary>Uç nokta bir dış yan kenar üzerinde mi? (kenarın üst ucu hariç)</summary>
    public static bool UcYanSinirda(Pt uc, IReadOnlyList<(Pt A, Pt B)> yanlar, double pay)
    {
        foreach (var (a, b) in yanlar)
        {
            // altU is the endpoint with the larger Y; a point within pay of it in both X and Y is
            // skipped for that edge.
            var altU = a.Y >= b.Y ? a : b;
            if (Math.Abs(uc.X - altU.X) <= pay && Math.Abs(uc.Y - altU.Y) <= pay) continue;
            if (DisKenar(uc, a, b) <= pay) return true;
        }
        return false;
    }

    /// <summary>
    /// Fraction of total slice base length whose base midpoint lies within pay of any lateral edge;
    /// 0 with no edges or slices.
    /// </summary>
    public static double YanCakismaOrani_(SliceSet set, IReadOnlyList<(Pt A, Pt B)> yanlar, double pay)
    {
        if (yanlar.Count == 0 || set.Slices.Count == 0) return 0.0;
        double toplam = 0, cakisik = 0;
        foreach (var s in set.Slices)
        {
            // Base length is width over |cos alpha|, cosine floored at 1e-6: a 1 m slice at 60
            // degrees gives a 2 m base.
            double genislik = s.Width / Math.Max(Math.Abs(Math.Cos(s.AlphaRad)), 1e-6);
            toplam += genislik;
            var uc = new Pt(s.Xm, s.YBaseMid);
            if (yanlar.Any(k => DisKenar(uc, k.A, k.B) <= pay)) cakisik += genislik;
        }
        return toplam > 1e-12 ? cakisik / toplam : 0.0;
    }

    public static double NegatifNormalOrani_(SliceSet set, double gs)
    {
        if (set.Slices.Count == 0 || !(gs > 0) || !double.IsFinite(gs)) return 0.0;
        double toplam = 0, neg = 0;
        foreach (var s in set.Slices)
        {
            double genislik = s.Width / Math.Max(Math.Abs(Math.Cos(s.AlphaRad)), 1e-6);
            toplam += genislik;
            // With W=100, u·b=20, c·b=30, alpha=30 degrees and gs=1.5 this gives 100-20-10 = 70,
            // so the slice is not counted.
            double normal = s.Weight - s.PoreWaterPressure * s.Width
                          - s.Cohesion * s.Width * Math.Sin(s.AlphaRad) / gs;
            if (normal < 0) neg += genislik;
        }
        return toplam > 1e-12 ? neg / toplam : 0.0;
    }

    /// <summary>
    /// Projection is clamped to [0,1], so points beyond an end measure to that end; a
    /// near-zero-length segment measures to a.
    /// </summary>
    private static double DisKenar(Pt p, Pt a, Pt b)
    {
        double vx = b.X - a.X, vy = b.Y - a.Y;
        double l2 = vx * vx + vy * vy;
        double t = l2 < 1e-18 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * vx + (p.Y - a.Y) * vy) / l2));
        double ex = a.X + t * vx - p.X, ey = a.Y + t * vy - p.Y;
        return Math.Sqrt(ex * ex + ey * ey);
    }

    /// <summary>
    /// Rounding to 1e-5 lets endpoints differing only by floating noise share a key; X = 12.3456789
    /// gives 1234568.
    /// </summary>
    internal static (long, long) Anahtar(Pt p) =>
        ((long)Math.Round(p.X * 100000), (long)Math.Round(p.Y * 100000));
}
