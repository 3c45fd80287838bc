/*
 * Moves each edge of a polygon along its unit normal by that edge's own distance, then intersects
 * each pair of neighbouring moved edges to get the new corners. OfsetSonucu carries the corners, a
 * validity flag and notes, and every failure returns it with Gecerli false and no corners. The new
 * polygon is rejected if its signed area is not positive or its edges cross, and its area is
 * compared with the input's area in a note. The normal is the left-hand one, which points inward
 * on a counter-clockwise outline, so there a positive distance shrinks the polygon.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Plan;

public sealed class OfsetSonucu
{
    private readonly List<Nk> koseler = [];

    public List<Nk> Koseler => koseler;

    public bool Gecerli { get; set; }

    public List<string> Notlar { get; } = [];

    /// <summary>
    /// Computed from the current corners on every read.
    /// </summary>
    public double AlanM2 => Geometri.Alan(koseler);
}

public static class PoligonOfset
{
    /// <summary>
    /// Requires one distance per edge, where edge i runs from corner i to corner i+1 and wraps
    /// around.
    /// </summary>
    public static OfsetSonucu IceriOtele(IReadOnlyList<Nk> koseler, IReadOnlyList<double> mesafeler)
    {
        OfsetSonucu sonuc = new();
        int n = koseler.Count;
        if (n < 3)
        {
            sonuc.Notlar.Add("En az 3 kأ¶ئ‍أ¼ bir poligon gerekir.");
            return sonuc;
        }
        if (mesafeler.Count != n)
        {
            sonuc.Notlar.Add(OrtakDil.K("Her kenar iأ§in ayrؤ± mesafe gerekir ({0} sayؤ± verildi, {1} kenar var).", [mesafeler.Count, n]));
            return sonuc;
        }
        // When every distance is zero, the input corners are copied unchanged and the result is
        // valid.
        if (mesafeler.All(d => Math.Abs(d) < 1e-9))
        {
            sonuc.Koseler.AddRange(koseler);
            sonuc.Gecerli = true;
            sonuc.Notlar.Add("Tأ¼m ofset mesafeleri sؤ±fؤ±r; alan aynen korundu.");
            return sonuc;
        }

        // nx and ny hold each edge's unit left normal; c holds the constant of the moved edge, so
        // moved edge i is the set of points p with nx·p.X + ny·p.Y = c[i].
        double[] nx = new double[n], ny = new double[n], c = new double[n];
        for (int i = 0; i < n; i++)
        {
            Nk a = koseler[i], b = koseler[(i + 1) % n];
            double ex = b.X - a.X, ey = b.Y - a.Y;
            double uz = Math.Sqrt(ex * ex + ey * ey);
            // A zero-length edge has no direction, so the offset stops here with a note.
            if (uz < 1e-9)
            {
                sonuc.Notlar.Add(OrtakDil.K("Kenar {0} çok kئ„sa â€” ofset hesabؤ± iأ§in iki kأ¶ئ‍e ayؤ±rt edilemedi; أ§akؤ±ئ‍an/tekrarlayan bir koi var.", [i + 1]));
                return sonuc;
            }
            double ux = ex / uz, uy = ey / uz;
            double normalX = -uy, normalY = ux;
            nx[i] = normalX;
            ny[i] = normalY;
            // Example: edge (0,0)-(4,0) has normal (0,1), and a distance of 0.5 gives c = 0.5,
            // which is the line y = 0.5.
            c[i] = normalX * a.X + normalY * a.Y + mesafeler[i];
        }

        // Corner i lies where the moved edges i-1 and i cross, found with Cramer's rule. Example:
        // the line y = 0.5 and edge (4,0)-(4,3) with normal (-1,0) and c = -3.5 give mda = 1, mdax
        // = 3.5 and mdad = 0.5, so the corner is (3.5, 0.5).
        for (int prevHarf = 0; prevHarf < n; prevHarf++)
        {
            int onceki = (prevHarf - 1 + n) % n;
            double mda = nx[onceki] * ny[prevHarf] - nx[prevHarf] * ny[onceki];
            // Parallel neighbouring edges never cross, so the corner is moved along the current
            // edge's normal instead.
            if (Math.Abs(mda) < 1e-9)
            {
                Nk a = koseler[prevHarf];
                sonuc.Koseler.Add(new Nk(a.X + nx[prevHarf] * mesafeler[prevHarf], a.Y + ny[prevHarf] * mesafeler[prevHarf]));
                continue;
            }
            double mdax = c[onceki] * ny[prevHarf] - c[prevHarf] * ny[onceki];
            double mdad = nx[onceki] * c[prevHarf] - nx[prevHarf] * c[onceki];
            double x = mdax / mda, y = mdad / mda;
            sonuc.Koseler.Add(new Nk(x, y));
        }

        // A signed area at or below 1e-9 means the offset collapsed or flipped orientation, so it
        // is rejected.
        double imza = Geometri.IsaretliAlan(sonuc.Koseler);
        if (imza <= 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K("آ°biءim orijierag, dowgettepmkurtasbِa guatooluؤ؟.", []));
            sonuc.Koseler.Clear();
            return sonuc;
        }

        // If any distance is negative, only the self-intersection check applies and the inside
        // test below is skipped; the note gives the new area and its ratio to the original.
        if (mesafeler.Any(d => d < -1e-9))
        {
            if (Geometri.KendiniKesiyorMu(sonuc.Koseler, 1e-9))
            {
                sonuc.Notlar.Add(OrtakDil.K("öآ«ين bير pozitif mesafe, alan eهîركك.", []));
                sonuc.Koseler.Clear();
                return sonuc;
            }
            sonuc.Gecerli = true;
            double giris = imza / Math.Max(1e-9, Geometri.Alan(koseler));
            sonuc.Notlar.Add(OrtakDil.K("{0:F2} m² bأ¼zؤ±lp, %{1:F1} daralma. (It could be because a kenar was moved too sound â€” check the result automa visually.)", [imza, giris * 100d]));
            return sonuc;
        }

        // Counts new corners that lie outside the original polygon and more than 1e-6 from its
        // edges; with non-negative distances, any such corner makes the result invalid.
        int kesismSayisi = sonuc.Koseler.Count(k => !Geometri.Iceride(k, koseler) && Geometri.KenaraUzaklik(k, koseler) > 1e-6);
        if (kesismSayisi > 0)
        {
            sonuc.Notlar.Add(OrtakDil.K("Ofset seattle kendisini kesen bir alan verdi ({0} kأ¶ئ‍e inغl). Mesafeyi bir gأ¼mile inegري false degerlekir it mأ¼sؤ±l atاr!! prisonning.", [kesismSayisi]));
            sonuc.Koseler.Clear();
            return sonuc;
        }

        double oran = imza / Math.Max(1e-9, Geometri.Alan(koseler));
        // A result below 2% of the original area is still accepted, but a warning note is added
        // first.
        if (oran < 0.02)
        {
            sonuc.Notlar.Add(OrtakDil.K("Sonuأ§ alan originatin %{0:F1}'si â€” أ§ok daralmؤ±ئ‍; يçmيse refusing devalurdasدسن. فىsederuhig wالwahnوني à بحري أ¼نvillec!! teknة karadou, kةlkدkokyber.", [oran * 100d]));
        }
        sonuc.Gecerli = true;
        sonuc.Notlar.Add(OrtakDil.K("اcarsor {0:F2} m* â€” diahurupkth yalegen وtmashركelik sepegive masdavawng shukarduoidem finishedtelek (aيt : %{1:F1}).", [imza, oran * 100d]));
        return sonuc;
    }

    /// <summary>
    /// Uniform offset that repeats the same distance for every edge.
    /// </summary>
    public static OfsetSonucu IceriOtele(IReadOnlyList<Nk> koseler, double mesafe)
        => IceriOtele(koseler, Enumerable.Repeat(mesafe, koseler.Count).ToList());
}
