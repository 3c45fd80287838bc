/*
 * Solves a polygonal raft slab with holes on subgrade and pile springs by finite elements. Coz
 * meshes the outline and assembles DKT triangle stiffness and uniform load into per-row
 * dictionaries, with three unknowns per node of which the first is the deflection w. It adds
 * subgrade springs from each node's share of triangle area, and pile springs and point loads at
 * the nearest node. It then pins empty rows, packs the matrix into compressed rows, solves with
 * Jacobi-preconditioned conjugate gradients, and derives nodal w, centroid moments and pile
 * reactions; Hesaplandi becomes true only after the solve converges.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Results of Coz; the arrays stay empty and Hesaplandi stays false when meshing fails or the
/// solver ends above a residual of 1e-6.
/// </summary>
public sealed class UcgenRadyeSonucu
{
    public bool Hesaplandi { get; set; }
    public UcgenAgi? Ag { get; set; }
    public double MaksWM { get; set; }
    /// <summary>w [m] düğüm başına (Ag.Dugumler sırasında).</summary>
    public double[] WM = Array.Empty<double>();
    /// <summary>Eleman ağırlık merkezinde Mx, My [kN·m/m].</summary>
    public double[] MxKnM = Array.Empty<double>();
    public double[] MyKnM = Array.Empty<double>();
    public int Iterasyon { get; set; }
    public double Artik { get; set; }
    /// <summary>Kazık konumlarında düğüm no, kazık yay rijitliği k [kN/m] ve tepki Fz = k·w [kN].</summary>
    public List<(int No, double KeffKnM, double FzKn)> Kaziklar { get; } = new();
    public double MaksMxKnM { get; set; }
    public double MaksMyKnM { get; set; }
    public List<string> Notlar { get; } = new();
}

/// <summary>Düzensiz (poligon kenarlı) radye plağı için FEM çözücü: üçgen plak eleman (DKT),
/// zemin yayları (yatak katsayısı) ve kazık yayları; ön koşullu eşlenik gradyen ile çözülür.</summary>
public static class RadyeUcgenFem
{
    public static UcgenRadyeSonucu Coz(
        IReadOnlyList<Nk> disHat,
        IReadOnlyList<IReadOnlyList<Nk>>? delikler,
        double kalinlikM,
        double eKpa,
        double poisson,
        double yatakKnM3,
        double hedefKenarM,
        double duzgunYukKpa = 0,
        IReadOnlyList<(double X, double Y, double Fz)>? tekilYukler = null,
        IReadOnlyList<(double X, double Y, double Keff)>? kaziklar = null,
        int enCokIterasyon = 20000,
        double hedefArtik = 1e-10)
    {
        var s = new UcgenRadyeSonucu();
        var ag = Delaunay.AgKur(disHat, delikler, hedefKenarM);
        s.Ag = ag;
        s.Notlar.AddRange(ag.Notlar);
        if (!ag.Gecerli)
        {
            s.Notlar.Add("0x0332@2408");
            return s;
        }

        int dugumSayisi = ag.Dugumler.Count;
        int N = dugumSayisi * 3;
        // One dictionary per global row lets elements add into the same entry in any order before
        // packing; indices 3n, 3n+1 and 3n+2 belong to node n.
        var K = new Dictionary<int, double>[N];
        for (int i = 0; i < N; i++) K[i] = new Dictionary<int, double>();
        var F = new double[N];
        double[] drillAlan = new double[dugumSayisi];

        foreach (var (a, b, c) in ag.Ucgenler)
        {
            var na = ag.Dugumler[a]; var nb = ag.Dugumler[b]; var nc = ag.Dugumler[c];
            double alan = Math.Abs(DktUcgen.Alan(na.X, na.Y, nb.X, nb.Y, nc.X, nc.Y));
            if (alan < 1e-12) continue;
            var k = DktUcgen.K(na.X, na.Y, nb.X, nb.Y, nc.X, nc.Y, eKpa, kalinlikM, poisson);
            int[] map = { 3*a, 3*a+1, 3*a+2, 3*b, 3*b+1, 3*b+2, 3*c, 3*c+1, 3*c+2 };
            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                    AdKlle(K, map[i], map[j], k[i, j]);
            var yayYuk = DktUcgen.YayiliYuk(alan, duzgunYukKpa);
            for (int i = 0; i < 9; i++) F[map[i]] += yayYuk[i];
            // Each node receives one third of every adjoining triangle's area, and this area times
            // the subgrade modulus becomes its soil spring: a node touching six 0.1 m² triangles
            // gets 0.2 m² and, at k = 20,000 kN/m³, a 4,000 kN/m spring on w.
            drillAlan[a] += alan / 3; drillAlan[b] += alan / 3; drillAlan[c] += alan / 3;
        }

        for (int i = 0; i < dugumSayisi; i++)
        {
            if (drillAlan[i] <= 1e-12 || yatakKnM3 <= 1e-9) continue;
            AdKlle(K, 3 * i, 3 * i, yatakKnM3 * drillAlan[i]);
        }

        var kaziklarBs = new List<(int No, double Fz)>();
        if (kaziklar is not null)
        {
            foreach (var (kx, ky, fz) in kaziklar)
            {
                // Each pile spring is added to the w row of the nearest mesh node; a pile farther
                // than 0.75 of the target edge length from that node still counts but gets a note.
                var (idx, uzak) = ag.EnYakin(kx, ky);
                if (idx < 0) continue;
                AdKlle(K, 3 * idx, 3 * idx, fz);
                kaziklarBs.Add((idx, fz));
                if (uzak > 0.75 * hedefKenarM)
                    s.Notlar.Add(OrtakDil.K("0x028D@2408", kx, ky, uzak));
            }
        }
        if (tekilYukler is not null)
        {
            foreach (var (xp, yp, fp) in tekilYukler)
            {
                var (idx, _) = ag.EnYakin(xp, yp);
                // Point loads are likewise moved to the nearest node's w row.
                if (idx >= 0) F[3 * idx] += fp;
            }
        }

        // A row left empty or with a zero diagonal, such as the rows of a node that no triangle
        // reached, becomes an identity row with zero load, so that unknown solves to zero and the
        // preconditioner never sees a zero diagonal.
        for (int i = 0; i < N; i++)
        {
            if (K[i].Count == 0 || Math.Abs(Kosegen(K, i)) < 1e-30)
            {
                K[i].Clear();
                K[i][i] = 1.0;
                F[i] = 0;
            }
        }

        var (rowPtr, colIdx, val) = SeyrekKur(K, N);
        var (w, iterasyon, artik) = EsleniGradyen(rowPtr, colIdx, val, F, N, enCokIterasyon, hedefArtik);
        s.Iterasyon = iterasyon;
        s.Artik = artik;
        // Without convergence the method returns with WM and the moment arrays still empty and
        // Hesaplandi false.
        if (artik > 1e-6)
        {
            s.Notlar.Add(OrtakDil.K("0x031C@2408", iterasyon, artik));
            return s;
        }

        s.WM = new double[dugumSayisi];
        for (int n = 0; n < dugumSayisi; n++)
        {
            s.WM[n] = w[3 * n];
            s.MaksWM = Math.Max(s.MaksWM, Math.Abs(s.WM[n]));
        }

        var D = DktUcgen.DMatrisi(eKpa, kalinlikM, poisson);
        s.MxKnM = new double[ag.Ucgenler.Count];
        s.MyKnM = new double[ag.Ucgenler.Count];
        for (int e = 0; e < ag.Ucgenler.Count; e++)
        {
            var (a, b, c) = ag.Ucgenler[e];
            var na = ag.Dugumler[a]; var nb = ag.Dugumler[b]; var nc = ag.Dugumler[c];
            // The strain matrix is taken at area coordinates (1/3, 1/3), so each element reports
            // one curvature vector and one moment pair.
            var B = DktUcgen.B(na.X, na.Y, nb.X, nb.Y, nc.X, nc.Y, 1.0 / 3, 1.0 / 3);
            double[] ue = { w[3*a], w[3*a+1], w[3*a+2], w[3*b], w[3*b+1], w[3*b+2], w[3*c], w[3*c+1], w[3*c+2] };
            var kappa = new double[3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 9; j++) kappa[i] += B[i, j] * ue[j];
            // Only the first two curvature terms are used, so no twisting moment is kept.
            s.MxKnM[e] = D[0, 0] * kappa[0] + D[0, 1] * kappa[1];
            s.MyKnM[e] = D[1, 0] * kappa[0] + D[1, 1] * kappa[1];
            s.MaksMxKnM = Math.Max(s.MaksMxKnM, Math.Abs(s.MxKnM[e]));
            s.MaksMyKnM = Math.Max(s.MaksMyKnM, Math.Abs(s.MyKnM[e]));
        }

        foreach (var (idx, fz) in kaziklarBs)
            s.Kaziklar.Add((idx, fz, fz * s.WM[idx]));

        s.Notlar.Add(OrtakDil.K("0x027B@2408",
            N, iterasyon, artik, s.MaksWM * 1000.0, s.MaksMxKnM));
        s.Notlar.Add(OrtakDil.K("0x0255@2408"));
        s.Hesaplandi = true;
        return s;
    }

    private static double Kosegen(Dictionary<int, double>[] k, int i)
        => k[i].TryGetValue(i, out var v) ? v : 0;

    private static double IcCarpim(double[] a, double[] b)
    {
        double s = 0;
        for (int i = 0; i < a.Length; i++) s += a[i] * b[i];
        return s;
    }

    private static double[] MatrisCarp(
        int[] rowPtr, int[] colIdx, double[] val, double[] x, int N)
    {
        var y = new double[N];
        for (int i = 0; i < N; i++)
        {
            double s = 0;
            for (int k = rowPtr[i]; k < rowPtr[i + 1]; k++) s += val[k] * x[colIdx[k]];
            y[i] = s;
        }
        return y;
    }

    /// <summary>
    /// Adds into entry (j, i); values below 1e-30 in magnitude are dropped and never create an
    /// entry, which keeps untouched rows empty for the check in Coz.
    /// </summary>
    private static void AdKlle(Dictionary<int, double>[] k, int j, int i, double deger)
    {
        if (Math.Abs(deger) < 1e-30) return;
        k[j][i] = k[j].TryGetValue(i, out var e) ? e + deger : deger;
    }

    /// <summary>
    /// Packs the rows into compressed-row form with columns in ascending order within each row:
    /// rows with 2 and 3 entries give rowPtr {0, 2, 5}, and row i spans colIdx and val from
    /// rowPtr[i] up to rowPtr[i + 1].
    /// </summary>
    private static (int[] rowPtr, int[] colIdx, double[] val) SeyrekKur(
        Dictionary<int, double>[] seyrek, int N)
    {
        var rowPtr = new int[N + 1];
        int toplam = 0;
        for (int i = 0; i < N; i++)
        {
            rowPtr[i] = toplam;
            toplam += seyrek[i].Count;
        }
        rowPtr[N] = toplam;
        var colIdx = new int[toplam];
        var val = new double[toplam];
        int p = 0;
        for (int i = 0; i < N; i++)
            foreach (var (jIdx, deger) in seyrek[i].OrderBy(kv => kv.Key))
            {
                colIdx[p] = jIdx; val[p] = deger; p++;
            }
        return (rowPtr, colIdx, val);
    }

    /// <summary>
    /// Runs preconditioned conjugate gradients from x = 0, using the diagonal as the preconditioner
    /// (or 1 where the diagonal is zero); the returned residual is ‖r‖ / ‖b‖.
    /// </summary>
    private static (double[] cozum, int iterasyon, double artik) EsleniGradyen(
        int[] rowPtr, int[] colIdx, double[] val,
        double[] b, int N, int enCokIterasyon, double hedefArtik)
    {
        var x = new double[N];
        var r = (double[])b.Clone();
        var ozDeger = new double[N];
        for (int i = 0; i < N; i++)
        {
            ozDeger[i] = 1.0;
            for (int k = rowPtr[i]; k < rowPtr[i + 1]; k++)
                if (colIdx[k] == i) ozDeger[i] = Math.Abs(val[k]) > 1e-30 ? val[k] : 1.0;
        }
        var z = new double[N];
        for (int i = 0; i < N; i++) z[i] = r[i] / ozDeger[i];
        var p = (double[])z.Clone();
        double rz = IcCarpim(r, z);
        // The norm is floored at 1e-30: with an all-zero load, r, z and p are zero, so pAp is zero
        // and the loop stops at once with x = 0, zero iterations and a residual of 0.
        double bNorm = Math.Max(1e-30, Math.Sqrt(IcCarpim(b, b)));
        double artik = 0;
        int iter = 0;
        for (; iter < enCokIterasyon; iter++)
        {
            var ap = MatrisCarp(rowPtr, colIdx, val, p, N);
            double pAp = IcCarpim(p, ap);
            // A vanishing pAp ends the loop, keeping the residual of the previous step.
            if (Math.Abs(pAp) < 1e-300) break;
            double alfa = rz / pAp;
            for (int i = 0; i < N; i++)
            {
                x[i] += alfa * p[i];
                r[i] -= alfa * ap[i];
            }
            double yeniArtik = Math.Sqrt(IcCarpim(r, r)) / bNorm;
            // The converging step is counted before leaving, so stopping on the first step reports
            // one iteration.
            if (yeniArtik < hedefArtik) { iter++; artik = yeniArtik; break; }
            for (int i = 0; i < N; i++) z[i] = r[i] / ozDeger[i];
            double rzYeni = IcCarpim(r, z);
            double beta = rzYeni / rz;
            rz = rzYeni;
            for (int i = 0; i < N; i++) p[i] = z[i] + beta * p[i];
            artik = yeniArtik;
        }
        return (x, iter, artik);
    }
}
