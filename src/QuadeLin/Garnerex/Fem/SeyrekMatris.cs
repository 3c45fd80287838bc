/*
 * A sparse matrix is assembled into one column-to-value dictionary per row, and solved iteratively
 * with either Jacobi-preconditioned CG or BiCGStab. The dictionaries are the only stored form of
 * the matrix. The sorted CSR arrays used by Carp are derived from them on demand by
 * SikistirilmisHazirla and cached until Ekle or DirichletUygula clears satirBaslangic. Both
 * solvers build the inverse diagonal, multiply through Carp, measure convergence with Artik and
 * overwrite the caller's x in place. Every 128 iterations each solver calls Ilerleme.Denetle.
 */
using System.Linq;

namespace QuadeLin.Garnerex.Fem;

/// <summary>
/// Sonlu eleman sızma çözümünde kullanılan seyrek katsayı matrisi. Satırlar
/// sözlüklerde toplanır; çarpım için sütun sırasına dizilmiş sıkıştırılmış satır
/// (CSR) dizileri gerektikçe kurulur.
///
/// Çözüm yinelemelidir: simetrik matrisler için Jacobi önkoşullu eşlenik gradyan
/// (CG), simetrik olmayan matrisler için Jacobi önkoşullu BiCGStab kullanılır.
/// </summary>
public sealed class SeyrekMatris
{
    /// <summary>
    /// Row r maps column index to coefficient, so each row stores only the entries that have been
    /// added.
    /// </summary>
    private readonly Dictionary<int, double>[] satirlar;
    private readonly int boyut;
    /// <summary>
    /// A null value marks the CSR cache as stale; sutunlar and degerler are always rebuilt together
    /// with it, so only this field is checked.
    /// </summary>
    private int[]? satirBaslangic;
    private int[]? sutunlar;
    private double[]? degerler;

    public int N => boyut;
    public SeyrekMatris(int n)
    {
        this.boyut = n;
        this.satirlar = new Dictionary<int, double>[n];
        for (int r = 0; r < n; r++)
        {
            this.satirlar[r] = new Dictionary<int, double>();
        }
    }

    public void Ekle(int r, int c, double v)
    {
        // Zero contributions create no entry, although an existing entry can still sum to zero
        // (adding 2 and then -2 leaves a stored 0).
        if (v == 0.0)
        {
            return;
        }
        // Repeated (r, c) contributions accumulate, as in finite element assembly: Ekle(0,0,2)
        // followed by Ekle(0,0,3) stores 5.
        if (!this.satirlar[r].TryAdd(c, v))
        {
            this.satirlar[r][c] += v;
        }
        this.satirBaslangic = null;
    }

    /// <summary>Matrisin bağımsız bir kopyasını döndürür.</summary>
    public SeyrekMatris Kopya()
    {
        SeyrekMatris kopya = new SeyrekMatris(N);
        for (int i = 0; i < N; i++)
        {
            foreach (KeyValuePair<int, double> kv in this.satirlar[i])
            {
                // Fresh dictionaries are filled, so later edits to either matrix do not reach the
                // other; the copy's CSR cache starts null and is rebuilt on first use.
                kopya.satirlar[i][kv.Key] = kv.Value;
            }
        }
        return kopya;
    }

    /// <summary>(r, c) elemanını döndürür; tanımlı değilse 0.</summary>
    public double Oku(int r, int c)
    {
        return this.satirlar[r].TryGetValue(c, out double v) ? v : 0.0;
    }

    /// <summary>Düğüme sabit potansiyel (Dirichlet) koşulu uygular: ilgili sütun katsayılarını sağ tarafa taşır ve satırı birim satır yapar.</summary>
    public void DirichletUygula(int dugum, double deger, double[] b)
    {
        // Only rows listed as columns of row dugum are adjusted, so the sparsity pattern is
        // assumed symmetric. For each such row k, A[k,dugum]·deger moves to b[k]: A[k,d] = -2 and
        // deger = 5 gives b[k] += 10. The entry is then removed, which keeps a symmetric matrix
        // symmetric for CG.
        foreach (int k in this.satirlar[dugum].Keys)
        {
            if (k != dugum && this.satirlar[k].TryGetValue(dugum, out double akc))
            {
                b[k] -= akc * deger;
                _ = this.satirlar[k].Remove(dugum);
            }
        }
        // Leaving only a unit diagonal and b[dugum] = deger forces the solution to x[dugum] =
        // deger.
        this.satirlar[dugum].Clear();
        this.satirlar[dugum][dugum] = 1.0;
        b[dugum] = deger;
        this.satirBaslangic = null;
    }

    /// <summary>Sözlük satırlarından CSR dizilerini kurar; matris değişmedikçe yeniden kurulmaz.</summary>
    private void SikistirilmisHazirla()
    {
        if (this.satirBaslangic != null)
        {
            return;
        }

        // The first pass turns the row counts into offsets: counts 2, 3, 1 give 0, 2, 5, 6, and
        // the last value is the total nonzero count.
        this.satirBaslangic = new int[N + 1];
        int nnz = 0;
        for (int i = 0; i < N; i++)
        {
            this.satirBaslangic[i] = nnz;
            nnz += this.satirlar[i].Count;
        }
        this.satirBaslangic[N] = nnz;
        this.sutunlar = new int[nnz];
        this.degerler = new double[nnz];
        int p = 0;
        for (int i = 0; i < N; i++)
        {
            // Columns are written in ascending order within each row, so the CSR layout is
            // deterministic no matter in which order the dictionary entries were inserted.
            foreach (KeyValuePair<int, double> kv in this.satirlar[i].OrderBy(static e => e.Key))
            {
                this.sutunlar[p] = kv.Key;
                this.degerler[p] = kv.Value;
                p++;
            }
        }
    }
    /// <summary>y = A·x matris-vektör çarpımını hesaplar.</summary>
    public void Carp(double[] x, double[] y)
    {
        SikistirilmisHazirla();
        for (int i = 0; i < N; i++)
        {
            double toplam = 0.0;
            // The null-forgiving operators rely on SikistirilmisHazirla having just filled the
            // arrays.
            for (int p = this.satirBaslangic![i]; p < this.satirBaslangic![i + 1]; p++)
            {
                toplam += this.degerler![p] * x[this.sutunlar![p]];
            }
            y[i] = toplam;
        }
    }
    /// <summary>A·x = b sistemini Jacobi önkoşullu eşlenik gradyan (CG) yöntemiyle çözer.
    /// x başlangıç tahminidir ve yerinde güncellenir. Artık, önkoşullanmış artığın normunun
    /// max(||x||, 1e-3·sqrt(n)) değerine oranıdır. Dönüş: (yakınsadı, yineleme, artık).</summary>
    public (bool yakinsadi, int yineleme, double artik) CgCoz(double[] b, double[] x, double tol = 1e-10, int enCok = 20000)
    {
        SikistirilmisHazirla();
        int n = N;
        double[] inv = new double[n];
        double[] r = new double[n];
        double[] z = new double[n];
        double[] q = new double[n];
        double[] Ax = new double[n];
        for (int i = 0; i < n; i++)
        {
            double d = Oku(i, i);
            // A near-zero diagonal gets a multiplier of 1 in place of its inverse, which avoids
            // division by zero in the preconditioner.
            inv[i] = Math.Abs(d) > 1e-300 ? 1.0 / d : 1.0;
        }

        Carp(x, Ax);
        for (int i = 0; i < n; i++)
        {
            r[i] = b[i] - Ax[i];
        }

        for (int i = 0; i < n; i++)
        {
            z[i] = inv[i] * r[i];
            q[i] = z[i];
        }

        // rho holds r·z, the preconditioned residual inner product that is reused in alfa and
        // beta.
        double rho = Vek(r, z);
        double artik = Artik(r, x, inv);
        int iter = 0;
        while (artik > tol && iter < enCok)
        {
            if ((iter & 127) == 0)
            {
                Ilerleme.Denetle();
            }
            Carp(q, Ax);
            double qAq = Vek(q, Ax);
            // If q·Aq vanishes, the search direction has collapsed; the loop stops, and the
            // residual is still above tol, so the result is not converged.
            if (Math.Abs(qAq) < 1e-300)
            {
                break;
            }

            double alfa = rho / qAq;
            for (int i = 0; i < n; i++)
            {
                x[i] += alfa * q[i];
                r[i] -= alfa * Ax[i];
            }

            // Convergence is checked straight after the update, before a new direction is built,
            // and this final step still counts as an iteration.
            artik = Artik(r, x, inv);
            if (artik <= tol)
            {
                iter++;
                break;
            }

            for (int i = 0; i < n; i++)
            {
                z[i] = inv[i] * r[i];
            }

            double rhoYeni = Vek(r, z);
            // beta = rhoYeni/rho: the new direction combines the preconditioned residual with the
            // previous direction.
            double beta = rhoYeni / rho;
            rho = rhoYeni;
            for (int i = 0; i < n; i++)
            {
                q[i] = z[i] + beta * q[i];
            }

            iter++;
        }

        // If enCok is exhausted, yakinsadi is false and the last residual is returned.
        return (artik <= tol, iter, artik);
    }

    /// <summary>A·x = b sistemini Jacobi önkoşullu BiCGStab yöntemiyle çözer; simetrik olmayan
    /// matrisler için uygundur. x başlangıç tahminidir ve yerinde güncellenir. Dönüş: (yakınsadı, yineleme, artık).</summary>
    public (bool yakinsadi, int yineleme, double artik) BiCgStabCoz(double[] b, double[] x, double tol = 1e-10, int enCok = 20000)
    {
        SikistirilmisHazirla();
        int n = N;
        double[] inv = new double[n];
        for (int i = 0; i < n; i++)
        {
            double d = Oku(i, i);
            inv[i] = Math.Abs(d) > 1e-300 ? 1.0 / d : 1.0;
        }

        double[] r = new double[n];
        double[] Ax = new double[n];
        Carp(x, Ax);
        for (int i = 0; i < n; i++)
        {
            r[i] = b[i] - Ax[i];
        }

        // r0 is a fixed shadow residual; each rho is measured against it.
        double[] r0 = (double[])r.Clone();
        double[] p = new double[n];
        double[] v = new double[n];
        double[] s = new double[n];
        double[] t = new double[n];
        double[] y = new double[n];
        double[] z = new double[n];
        // The starting values of 1 are never read in the first pass, because iter == 0 sets p = r
        // directly.
        double rho = 1.0;
        double alfa = 1.0;
        double omega = 1.0;
        double artik = Artik(r, x, inv);
        int iter = 0;
        while (artik > tol && iter < enCok)
        {
            if ((iter & 127) == 0)
            {
                Ilerleme.Denetle();
            }

            // If r0·r is zero, the method has broken down and the loop ends early.
            double rhoYeni = Vek(r0, r);
            if (Math.Abs(rhoYeni) < 1e-300)
            {
                break;
            }

            if (iter == 0)
            {
                for (int i = 0; i < n; i++)
                {
                    p[i] = r[i];
                }
            }
            else
            {
                // beta = (rhoYeni/rho)·(alfa/omega), which uses the omega from the previous
                // iteration.
                double beta = rhoYeni / rho * (alfa / omega);
                for (int i = 0; i < n; i++)
                {
                    p[i] = r[i] + beta * (p[i] - omega * v[i]);
                }
            }

            rho = rhoYeni;
            for (int i = 0; i < n; i++)
            {
                // The preconditioner is applied on the right: y = D⁻¹p is multiplied by A and also
                // used to update x.
                y[i] = inv[i] * p[i];
            }

            Carp(y, v);
            double r0v = Vek(r0, v);
            if (Math.Abs(r0v) < 1e-300)
            {
                break;
            }

            alfa = rho / r0v;
            for (int i = 0; i < n; i++)
            {
                s[i] = r[i] - alfa * v[i];
            }

            // If the half-step residual s is already small enough, only the alfa·y part is added
            // to x and the stabilising step is skipped.
            if (Artik(s, x, inv) <= tol)
            {
                for (int i = 0; i < n; i++)
                {
                    x[i] += alfa * y[i];
                }

                artik = Artik(s, x, inv);
                iter++;
                break;
            }

            for (int i = 0; i < n; i++)
            {
                z[i] = inv[i] * s[i];
            }

            Carp(z, t);
            double tt = Vek(t, t);
            // omega = (t·s)/(t·t) minimises ||s − omega·t||; when t is zero it becomes 0, which
            // makes the check after the update end the loop.
            omega = tt > 1e-300 ? Vek(t, s) / tt : 0.0;
            for (int i = 0; i < n; i++)
            {
                x[i] += alfa * y[i] + omega * z[i];
                r[i] = s[i] - omega * t[i];
            }

            artik = Artik(r, x, inv);
            iter++;
            if (Math.Abs(omega) < 1e-300)
            {
                break;
            }
        }

        return (artik <= tol, iter, artik);
    }

    /// <summary>
    /// The sum runs over a.Length, so b must be at least as long as a.
    /// </summary>
    private static double Vek(double[] a, double[] b)
    {
        double sum = 0.0;
        for (int i = 0; i < a.Length; i++)
        {
            sum += a[i] * b[i];
        }
        return sum;
    }
    private static double Artik(double[] r, double[] x, double[] inv)
    {
        int n = inv.Length;
        double rr = 0.0;
        double xx = 0.0;
        for (int i = 0; i < n; i++)
        {
            double z = inv[i] * r[i];
            rr += z * z;
            xx += x[i] * x[i];
        }

        // The measure is ||D⁻¹r|| / max(||x||, 1e-3·√n). With n = 100 and x = 0, the denominator
        // is 0.01 rather than zero.
        return Math.Sqrt(rr) / Math.Max(Math.Sqrt(xx), 1e-3 * Math.Sqrt(n));
    }
}
