/*
 * Solves the beam-on-springs finite-difference system of a pile in symmetric banded form. Kur
 * builds the upper half of the five-diagonal matrix. SagTarafOlcekle must then halve the first and
 * last load entries to match, and Coz factors and solves in place. YogunKurEski and YogunGaussEski
 * build and solve the unhalved system as a full n×n matrix with row pivoting.
 */
namespace KazikTemelleri.Hesap;

/// <summary>
/// Pentadiyagonal (yarı-bant genişliği 2) simetrik doğrusal sistem çözücüsü.
/// Yerinde LDLᵀ ayrıştırma + ileri/geri yerine koyma.
/// </summary>
public static class PentadiyagonalCozucu
{
    /// <summary>
    /// Row j of the band stores columns j to j+2, the diagonal and the two entries to its right.
    /// </summary>
    public const int YariBant = 2;

    /// <summary>
    /// Bant deposu: a[i, j-i] (j ≥ i), j-i ≤ 2, ayrıştırma yerinde;
    /// sonuç çözüm b'ye yazılır, dönüş değeri = b.
    /// Tekil sistemde (eşikten küçük pivotla karşılaşılınca) null döner.
    /// </summary>
    public static double[]? Coz(double[,] bant, double[] b, double eps = 1e-10)
    {
        int d = b.Length;
        double normMaks = 0;
        for (int i = 0; i < d; i++)
            normMaks = Math.Max(normMaks, Math.Abs(bant[i, 0]));
        // The threshold is relative to the largest diagonal. double.Epsilon keeps it positive when
        // all diagonals are zero.
        double tekilEsik = eps * Math.Max(normMaks, double.Epsilon);

        // After factoring, bant[j,0] holds D[j] and bant[j,m] for m>0 holds L[j+m, j]. The input
        // matrix is lost, also when null is returned partway through.
        for (int j = 0; j < d; j++)
        {
            for (int i = j, sonI = Math.Min(d - 1, j + YariBant); i <= sonI; i++)
            {
                double a = bant[j, i - j];
                // Subtracts L[j,k]·L[i,k]·D[k] over the earlier columns k whose band reaches both
                // rows. There is no pivoting, so every pivot met in order must stay above the
                // threshold.
                for (int k = Math.Max(0, Math.Max(j - YariBant, i - YariBant)); k < j; k++)
                    a -= bant[k, j - k] * bant[k, i - k] * bant[k, 0];

                if (i == j)
                {
                    if (Math.Abs(a) < tekilEsik) return null;
                    bant[j, 0] = a;
                }
                else
                {
                    bant[j, i - j] = a / bant[j, 0];
                }
            }
        }

        // L * y = b (ileri yerine koyma)
        for (int i = 0; i < d; i++)
            for (int j = Math.Max(0, i - YariBant); j < i; j++)
                b[i] -= bant[j, i - j] * b[j];

        // Dividing by D between the two unit-triangular sweeps turns y into z = D⁻¹·y.
        for (int i = 0; i < d; i++)
            b[i] /= bant[i, 0];

        // Lᵀ * x = z (geri yerine koyma)
        for (int i = d - 1; i >= 0; i--)
            for (int j = i + 1, son = Math.Min(d - 1, i + YariBant); j <= son; j++)
                b[i] -= bant[i, j - i] * b[j];

        // The solution overwrites the caller's b, and that same array is returned.
        return b;
    }

    /// <summary>
    /// K(EI * D(4..) * D(4..) + k_x * δ) bantını kurar, bant elemanları
    /// [i, j-i] indisleriyle (j ≥ i, j-i ≤ 2). Sağ tarafa DOKUNMAZ —
    /// çağıran <see cref="SagTarafOlcekle"/> ile yarıya bölmelidir.
    /// </summary>
    public static double[,] Kur(double ei, double h, double[] k, bool basSabit)
    {
        int d = k.Length;
        // EI/h⁴ scales the fourth-difference stencil 1, −4, 6, −4, 1. Only the diagonal and the
        // entries to its right are stored because the matrix is symmetric.
        double ekd = ei / Math.Pow(h, 4);
        var bant = new double[d, YariBant + 1];

        for (int i = 0; i < d; i++)
        {
            if (i >= 2 && i <= d - 3)
            {
                Ekle(i, i, 6 * ekd + k[i]);
                Ekle(i, i + 1, -4 * ekd);
                Ekle(i, i + 2, ekd);
            }
            else if (i == 0)
            {
                // The first and last rows are half of the dense rows in YogunKurEski: for example
                // 6, −8, 2 with k becomes 3, −4, 1 with 0.5·k. That halving makes the band
                // symmetric, and it is why the right side's end entries must be halved too.
                if (basSabit)
                {
                    Ekle(0, 0, 3 * ekd + 0.5 * k[0]);
                    Ekle(0, 1, -4 * ekd);
                    Ekle(0, 2, ekd);
                }
                else
                {
                    Ekle(0, 0, ekd + 0.5 * k[0]);
                    Ekle(0, 1, -2 * ekd);
                    Ekle(0, 2, ekd);
                }
            }
            else if (i == 1)
            {
                // 7 or 5 matches the dense form, whose (1,0) entry, −4 or −2, equals row 0's
                // stored second entry.
                Ekle(1, 1, (basSabit ? 7 : 5) * ekd + k[1]);
                Ekle(1, 2, -4 * ekd);
                Ekle(1, 3, ekd);
            }
            else if (i == d - 2)
            {
                // The −2 here is also the last row's entry left of its diagonal, so the last row
                // stores only its diagonal.
                Ekle(i, i, 5 * ekd + k[i]);
                Ekle(i, i + 1, -2 * ekd);
            }
            else
            {
                Ekle(i, i, ekd + 0.5 * k[i]);
            }
        }
        return bant;

        // Entries below the diagonal or past the last column are dropped, so with few nodes the
        // out-of-range stencil terms vanish.
        void Ekle(int i, int j, double deger) { if (j >= i && j < d) bant[i, j - i] += deger; }
    }

    /// <summary>
    /// İlk ve son satırın sağ tarafını yarıya böl.
    /// </summary>
    public static void SagTarafOlcekle(double[] b)
    {
        if (b.Length == 0) return;
        // Call this once per system built by Kur; a second call halves the end entries again.
        b[0] *= 0.5;
        b[^1] *= 0.5;
    }

    /// <summary>
    /// Yoğun matris, kısmi pivotlu gauss eliminasyonu — eski yardımcı; bant
    /// sistemler için <see cref="Coz"/> kullanılır. Tekil pivot (|a[i,i]| &lt; 1e-12) halinde
    /// o değişken 0 bırakılır.
    /// </summary>
    public static double[] YogunGaussEski(double[,] a, double[] b)
    {
        int n = b.Length;
        // Row swaps and elimination change a and b in place; only x is a new array.
        for (int sutun = 0; sutun < n; sutun++)
        {
            int enIyi = sutun;
            for (int satir = sutun + 1; satir < n; satir++)
                if (Math.Abs(a[satir, sutun]) > Math.Abs(a[enIyi, sutun])) enIyi = satir;
            if (enIyi != sutun)
            {
                for (int k = 0; k < n; k++)
                    (a[sutun, k], a[enIyi, k]) = (a[enIyi, k], a[sutun, k]);
                (b[sutun], b[enIyi]) = (b[enIyi], b[sutun]);
            }

            double pivot = a[sutun, sutun];
            // A near-zero pivot skips the column instead of failing, and back-substitution then
            // sets that unknown to 0.
            if (Math.Abs(pivot) < 1e-12) continue;
            for (int satir = sutun + 1; satir < n; satir++)
            {
                double oran = a[satir, sutun] / pivot;
                if (Math.Abs(oran) < 1e-15) continue;
                for (int k = sutun; k < n; k++) a[satir, k] -= oran * a[sutun, k];
                b[satir] -= oran * b[sutun];
            }
        }

        var x = new double[n];
        for (int satir = n - 1; satir >= 0; satir--)
        {
            double deger = b[satir];
            for (int k = satir + 1; k < n; k++) deger -= a[satir, k] * x[k];
            x[satir] = Math.Abs(a[satir, satir]) < 1e-12 ? 0.0 : deger / a[satir, satir];
        }
        return x;
    }

    /// <summary>Yoğun (n×n) katsayı matrisini eski sonlu fark formülasyonuyla kurar.</summary>
    public static double[,] YogunKurEski(double ei, double h, double[] k, bool basSabit)
    {
        int n = k.Length;
        var a = new double[n, n];
        double ekd = ei / Math.Pow(h, 4);
        for (int i = 0; i < n; i++)
        {
            if (i >= 2 && i <= n - 3)
            {
                Ekle(i, i - 2, ekd); Ekle(i, i - 1, -4 * ekd); Ekle(i, i, 6 * ekd + k[i]); Ekle(i, i + 1, -4 * ekd); Ekle(i, i + 2, ekd);
            }
            else if (i == 0)
            {
                // These dense boundary rows are twice the symmetric ones, which is why Kur stores
                // them halved.
                if (basSabit) { Ekle(0, 0, 6 * ekd); Ekle(0, 1, -8 * ekd); Ekle(0, 2, 2 * ekd); }
                else { Ekle(0, 0, 2 * ekd); Ekle(0, 1, -4 * ekd); Ekle(0, 2, 2 * ekd); }
                Ekle(0, 0, k[0]);
            }
            else if (i == 1)
            {
                if (basSabit) { Ekle(1, 0, -4 * ekd); Ekle(1, 1, 7 * ekd); Ekle(1, 2, -4 * ekd); Ekle(1, 3, ekd); }
                else { Ekle(1, 0, -2 * ekd); Ekle(1, 1, 5 * ekd); Ekle(1, 2, -4 * ekd); Ekle(1, 3, ekd); }
                Ekle(1, 1, k[1]);
            }
            else if (i == n - 2)
            {
                Ekle(i, n - 4, ekd); Ekle(i, n - 3, -4 * ekd); Ekle(i, n - 2, 5 * ekd); Ekle(i, n - 1, -2 * ekd); Ekle(i, i, k[i]);
            }
            else
            {
                Ekle(i, n - 3, 2 * ekd); Ekle(i, n - 2, -4 * ekd); Ekle(i, n - 1, 2 * ekd); Ekle(i, i, k[i]);
            }
        }
        return a;

        void Ekle(int i, int j, double d) { if (j >= 0 && j < n) a[i, j] += d; }
    }
}
