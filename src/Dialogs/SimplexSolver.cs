/*
 * Maximizes c·x under A x ≤ b and x ≥ 0 with a dense tableau simplex that starts from the
 * all-slack basis. Each pass picks an entering column, finds the leaving row by a ratio test, then
 * pivots, and basis records which column each row holds. An unbounded problem returns positive
 * infinity with a zero solution, and running out of iterations leaves optimal false.
 */
using System;

namespace Dialogs
{
    internal static class SimplexSolver
    {
        /// <summary>R^n_{≥0} üzerinde max c·x, A x ≤ b   (b ≥ 0 varsayılır)
        ///   Döndürür: amaç değeri; x çıkışta.  optimal=true ⇒ optimuma ulaşıldı.</summary>
        public static double Maximize(double[,] constraints, double[] rhs, double[] costs, out double[] solution, out bool optimal)
        {
            int rows = constraints.GetLength(0); // m
            int cols = constraints.GetLength(1); // n
            int width = cols + rows + 1;     // değişkenler: x1..xn, s1..sm ; sağ taraf sütunu
            var tableau = new double[rows + 1, width];
            for (int i = 0; i < rows; i++)
            {
                for (int k = 0; k < cols; k++) tableau[i, k] = constraints[i, k];
                tableau[i, cols + i] = 1.0;                      // slack
                // Clamping keeps every starting slack value nonnegative, so the all-slack basis is
                // feasible from the first pass.
                tableau[i, width - 1] = Math.Max(0.0, rhs[i]);     // b_i (≥ 0 varsay)
            }
            for (int k = 0; k < cols; k++) tableau[rows, k] = -costs[k]; // amaç satırı: -c
            // başlangıç tabanı: slack'ler
            var basis = new int[rows];
            for (int i = 0; i < rows; i++) basis[i] = cols + i;

            int degenerateCount = 0;
            // With rows 2 and cols 3 this allows 50 * 5 + 100 = 350 pivots.
            int maxIterations = 50 * (rows + cols) + 100;
            optimal = false;
            for (int iteration = 0; iteration < maxIterations; iteration++)
            {
                // giriş değişkeni: en negatif amaç katsayısı (dejenerasyonda Bland kuralı: ilk negatif)
                bool useBland = degenerateCount > 30;
                int pivotCol = -1;
                // Reduced costs above -1e-10 count as nonnegative, so rounding noise near zero
                // does not trigger another pivot.
                double best = -1e-10;
                for (int k = 0; k < width - 1; k++)
                {
                    double value = tableau[rows, k];
                    if (value < best - (useBland ? 0.0 : 0.0))
                    {
                        if (useBland) { pivotCol = k; break; }
                        best = value; pivotCol = k;
                    }
                }
                if (pivotCol < 0) { optimal = true; break; }
                // çıkan satır: min oran
                int pivotRow = -1; double minRatio = double.PositiveInfinity;
                for (int i = 0; i < rows; i++)
                {
                    double entry = tableau[i, pivotCol];
                    if (entry > 1e-10)
                    {
                        double ratio = tableau[i, width - 1] / entry;
                        // On equal ratios the row whose basic variable has the lower index wins,
                        // which Bland's rule needs to avoid cycling.
                        if (ratio < minRatio - 1e-12 || (Math.Abs(ratio - minRatio) <= 1e-12 && pivotRow >= 0 && basis[i] < basis[pivotRow]))
                        { minRatio = ratio; pivotRow = i; }
                    }
                }
                if (pivotRow < 0) // sınırsız
                {
                    solution = new double[cols]; return double.PositiveInfinity;
                }
                // Any pivot with a positive step resets the count, so Bland's rule only engages
                // after more than 30 consecutive zero-step pivots.
                degenerateCount = minRatio <= 1e-12 ? degenerateCount + 1 : 0; // çok küçük ⇒ dejenerasyon sayacı
                // pivot
                double pivot = tableau[pivotRow, pivotCol];
                for (int k = 0; k < width; k++) tableau[pivotRow, k] /= pivot;
                for (int i = 0; i <= rows; i++)
                {
                    if (i == pivotRow) continue;
                    double factor = tableau[i, pivotCol];
                    if (factor == 0.0) continue;
                    for (int k = 0; k < width; k++) tableau[i, k] -= factor * tableau[pivotRow, k];
                }
                basis[pivotRow] = pivotCol;
            }
            solution = new double[cols];
            // Slack and nonbasic variables stay at zero; only basic original variables take their
            // row's right-hand side.
            for (int i = 0; i < rows; i++) if (basis[i] < cols) solution[basis[i]] = tableau[i, width - 1];
            // The objective row began as -c with a zero right-hand side, so after pivoting its
            // last cell holds c·x.
            return tableau[rows, width - 1];
        }
    }
}
