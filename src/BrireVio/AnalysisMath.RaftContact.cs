/*
 * Computes three foundation quantities: the steepest settlement slope between grid points about
 * one column span apart, a linear compression-only pressure plane under a rectangular footing, and
 * contact pressures under a rigid raft from a cell flexibility matrix. Both contact solvers start
 * with every cell in contact, solve equilibrium on the active cells, change the active set from
 * the result, and repeat for at most 80 passes. They return load and moment residuals, and throw
 * InvalidOperationException when no valid contact set is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio;

internal static partial class AnalysisMath
{
    /// <summary>
    /// Finds the pair one span apart (along x, along y or either diagonal) with the largest
    /// settlement difference per metre of real distance; a result whose first field is false comes
    /// back when there are fewer than two points, no positive step or no pair.
    /// </summary>
    internal static SpanDistortionResult CalculateColumnSpanDistortion(
        IReadOnlyList<SettlementSurfacePoint> points,
        decimal spanM)
    {
        var empty = new AngularDistortionResult(false, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);
        if (spanM <= 0m) spanM = 4.0m;
        if (points == null || points.Count < 2)
            return new SpanDistortionResult(empty, spanM, spanM, false);

        // Each distinct coordinate becomes a grid index, so a missing grid node simply yields no
        // pair.
        var distinctX = points.Select(p => p.X).Distinct().OrderBy(v => v).ToList();
        var distinctY = points.Select(p => p.Y).Distinct().OrderBy(v => v).ToList();
        var stepX = GridStep(distinctX);
        var stepY = GridStep(distinctY);
        if (stepX <= 0m && stepY <= 0m)
            return new SpanDistortionResult(empty, spanM, spanM, false);

        var byLoc = points.GroupBy(p => (p.X, p.Y))
                          .ToDictionary(g => g.Key, g => g.Last());
        var (xIndex, yIndex) = (
            distinctX.Select((v, i) => (v, i)).ToDictionary(t => t.v, t => t.i),
            distinctY.Select((v, i) => (v, i)).ToDictionary(t => t.v, t => t.i));
        // Span becomes whole grid steps, rounded half away from zero and at least one; a zero step
        // gives zero, skipping that axis. Example: span 4 m, step 1.5 m gives 2.67, so 3 steps;
        // step 5 m gives 0.8, raised to 1.
        int Steps(decimal stepValue) => stepValue > 0m ? Math.Max(1, (int)Math.Round(
            (double)(spanM / stepValue), MidpointRounding.AwayFromZero)) : 0;
        var kx = Steps(stepX);
        var ky = Steps(stepY);
        var irregular = (stepX > 0m && spanM < stepX) || (stepY > 0m && spanM < stepY);
        // Offsets point only forward in x, up in y, or along the two diagonals, so each pair is
        // visited from one end only.
        var offsets = new List<(int DX, int DY)>();
        if (kx > 0) offsets.Add((kx, 0));
        if (ky > 0) offsets.Add((0, ky));
        if (kx > 0 && ky > 0) { offsets.Add((kx, ky)); offsets.Add((kx, -ky)); }

        SettlementSurfacePoint start = default!;
        SettlementSurfacePoint end = default!;
        // best starts below zero so a pair with zero difference is still recorded; only a strictly
        // larger value replaces it, so the first of equal pairs is kept.
        var best = -1m; decimal bestDiff = 0m, bestDistance = 0m;
        foreach (var p in points)
        {
            var xi = xIndex[p.X]; var yi = yIndex[p.Y];
            foreach (var (offsetX, offsetY) in offsets)
            {
                var ni = xi + offsetX; var nj = yi + offsetY;
                if (ni < 0 || ni >= distinctX.Count || nj < 0 || nj >= distinctY.Count ||
                    !byLoc.TryGetValue((distinctX[ni], distinctY[nj]), out var other))
                    continue;
                var dx = other.X - p.X; var dy = other.Y - p.Y;
                var span = (decimal)Math.Sqrt((double)(dx * dx + dy * dy));
                if (span <= 0m) continue;
                var diff = Math.Abs(other.SettlementCm - p.SettlementCm);
                // Centimetres become metres over the real distance, so diagonals count their true
                // length; 1.5 cm over 3 m gives 0.005, whose reciprocal is 200.
                var value = diff / 100m / span;
                if (value > best)
                {
                    best = value; bestDiff = diff; bestDistance = span;
                    start = p; end = other;
                }
            }
        }
        if (best < 0m)
            return new SpanDistortionResult(empty, spanM, spanM, irregular);

        // With both axes the span used is the mean of the two step lengths; 3 × 1.5 m and 4 × 1.0
        // m give 4.25 m.
        var effectiveSpan = kx > 0 && ky > 0
            ? ((decimal)kx * stepX + (decimal)ky * stepY) / 2m
            : kx > 0 ? kx * stepX : ky * stepY;
        var result = new AngularDistortionResult(
            true, start.X, start.Y, end.X, end.Y,
            bestDiff, bestDistance, best, best > 0m ? 1m / best : 0m,
            0m, 0m);
        // A deviation above a quarter of the requested span marks irregular; with 4 m, 4.25 m
        // passes and 5.1 m does not.
        if (Math.Abs(effectiveSpan - spanM) > 0.25m * spanM)
            irregular = true;
        return new SpanDistortionResult(result, spanM, effectiveSpan, irregular);
    }
    /// <summary>
    /// Fits pressure c0 + cx·x + cy·y over a B by L footing centred at the origin, B along x and L
    /// along y, balancing load and both moments using only cells with positive pressure.
    /// </summary>
    internal static NoTensionPressurePlane CalculateNoTensionPressurePlane(
        decimal verticalLoad,
        decimal momentX,
        decimal momentY,
        decimal foundationB,
        decimal foundationL,
        int cellsX,
        int cellsY)
    {
        if (verticalLoad <= 0m)
            throw new ArgumentOutOfRangeException(nameof(verticalLoad));
        if (foundationB <= 0m || foundationL <= 0m)
            throw new ArgumentOutOfRangeException(nameof(foundationB));
        // Clamping to 3–121 cells per side bounds each pass to at most 14,641 cells.
        cellsX = Math.Clamp(cellsX, 3, 121);
        cellsY = Math.Clamp(cellsY, 3, 121);

        // momentY over load is the resultant's x offset, checked against B/2, and momentX over
        // load its y offset, checked against L/2; a resultant at or past an edge cannot be held by
        // compression alone.
        var resultantY = momentY / verticalLoad;
        var resultantX = momentX / verticalLoad;
        if (Math.Abs(resultantY) >= foundationB / 2m - 0.000001m ||
            Math.Abs(resultantX) >= foundationL / 2m - 0.000001m)
            throw new InvalidOperationException(
                "Yük bileşkesi temel planı dışında/kenarında kalıyor; yalnız basınç taşıyan bir temas alanıyla denge kurulamaz.");

        var cellWidth = foundationB / cellsX;
        var cellLength = foundationL / cellsY;
        var cellArea = cellWidth * cellLength;
        var cells = new List<(decimal X, decimal Y)>(cellsX * cellsY);
        for (var row = 0; row < cellsY; row++)
        {
            var y = -foundationL / 2m + (row + 0.5m) * cellLength;
            for (var col = 0; col < cellsX; col++)
            {
                var x = -foundationB / 2m + (col + 0.5m) * cellWidth;
                cells.Add((x, y));
            }
        }

        var active = Enumerable.Repeat(true, cells.Count).ToArray();
        decimal c0 = 0m, cx = 0m, cy = 0m;
        var it = 0;
        for (; it < 80; it++)
        {
            // Area sums and first and second moments over active cells build the three equations:
            // pressure times area equals the load, its moment with y equals momentX, its moment
            // with x equals momentY.
            decimal n = 0m, sx = 0m, sy = 0m, sxx = 0m, sxy = 0m, syy = 0m;
            var activeCount = 0;
            for (var i = 0; i < cells.Count; i++)
            {
                if (!active[i]) continue;
                activeCount++;
                var (x, y) = cells[i];
                n += cellArea; sx += cellArea * x; sy += cellArea * y;
                sxx += cellArea * x * x; sxy += cellArea * x * y; syy += cellArea * y * y;
            }
            if (activeCount < 3)
                throw new InvalidOperationException("No-tension temas alanı denge için yetersiz kaldı.");

            (c0, cx, cy) = Solve3x3(
                n, sx, sy,
                sy, sxy, syy,
                sx, sxx, sxy,
                verticalLoad, momentX, momentY);

            var updated = new bool[cells.Count];
            var changed = false;
            // The floor is the larger of 1e-7 and 1e-8 of the mean bearing pressure; every cell is
            // re-tested, so a dropped cell can return.
            var threshold = Math.Max(1e-7m, verticalLoad / (foundationB * foundationL) * 0.00000001m);
            for (var i = 0; i < cells.Count; i++)
            {
                var (x, y) = cells[i];
                updated[i] = c0 + cx * x + cy * y > threshold;
                if (updated[i] != active[i]) changed = true;
            }
            active = updated;
            if (!changed)
            {
                it++;
                break;
            }
        }
        if (it >= 80)
            throw new InvalidOperationException("No-tension temas iterasyonu yakınsamadı.");

        // Residuals come from clamped pressures on the final active set and are near zero when the
        // last solve used that same set.
        decimal load = 0m, resultMomentX = 0m, resultMomentY = 0m;
        var supportCount = 0;
        for (var i = 0; i < cells.Count; i++)
        {
            if (!active[i]) continue;
            supportCount++;
            var (x, y) = cells[i];
            var p = Math.Max(0m, c0 + cx * x + cy * y);
            load += p * cellArea;
            resultMomentX += p * cellArea * y;
            resultMomentY += p * cellArea * x;
        }
        var activeRatio = cells.Count > 0 ? supportCount / (decimal)cells.Count : 0m;
        return new NoTensionPressurePlane(
            c0, cx, cy, activeRatio, it,
            load - verticalLoad, resultMomentX - momentX, resultMomentY - momentY);
    }

    /// <summary>
    /// On active cells the flexibility settlement F·p must equal a rigid plane c0 + cx·X + cy·Y
    /// while pressure times area balances load and both moments.
    /// </summary>
    internal static RigidRaftCompatibilityResult CalculateRigidRaftCompatibility(
        IReadOnlyList<RigidRaftCell> cells,
        decimal[,] flexibility,
        decimal verticalLoad,
        decimal momentX,
        decimal momentY)
    {
        if (cells == null || cells.Count < 3)
            throw new ArgumentException("Rijit radye çözümü için en az 3 temas hücresi gerekir.", nameof(cells));
        if (verticalLoad <= 0m)
            throw new ArgumentOutOfRangeException(nameof(verticalLoad));
        var n = cells.Count;
        if (flexibility.GetLength(0) != n || flexibility.GetLength(1) != n)
            throw new ArgumentException("Esneklik matrisi hücre sayısıyla uyumlu değil.", nameof(flexibility));
        if (cells.Any(c => c.Area <= 0m))
            throw new ArgumentException("Temas hücresi alanları sıfırdan büyük olmalıdır.", nameof(cells));

        var totalArea = cells.Sum(c => c.Area);
        // The largest absolute coordinates, floored at 1e-6, scale the moment rows and let the
        // resultant fall up to 10% past the outermost cell.
        var maxAbsX = Math.Max(1e-6m, cells.Max(c => Math.Abs(c.X)));
        var maxAbsY = Math.Max(1e-6m, cells.Max(c => Math.Abs(c.Y)));
        var resultantYAtFoundation = momentY / verticalLoad;
        var resultantXAtFoundation = momentX / verticalLoad;
        if (Math.Abs(resultantYAtFoundation) > maxAbsX * 1.10m ||
            Math.Abs(resultantXAtFoundation) > maxAbsY * 1.10m)
            throw new InvalidOperationException(
                "Yük bileşkesi rijit radye temas alanının dışında kalıyor.");

        var active = Enumerable.Repeat(true, n).ToArray();
        var pressures = new decimal[n];
        decimal c0 = 0m, cx = 0m, cy = 0m;
        var averagePressure = verticalLoad / totalArea;
        var pressureTol = Math.Max(0.0000001m, averagePressure * 0.00000001m);
        var iterations = 0;
        var cycleGuard = new HashSet<string>(StringComparer.Ordinal);

        for (; iterations < 80; iterations++)
        {
            var activeIndices = Enumerable.Range(0, n)
                .Where(i => active[i]).ToList();
            if (activeIndices.Count < 3)
                throw new InvalidOperationException(
                    "Rijit radye aktif temas alanı denge için yetersiz kaldı.");

            // Dividing flexibility by the mean positive active diagonal keeps entries near one;
            // the plane coefficients are rescaled after the solve.
            var localFlex = activeIndices
                .Select(i => flexibility[i, i])
                .Where(v => v > 0m)
                .ToList();
            var flexScale = localFlex.Count > 0 ? localFlex.Average() : 0m;
            if (flexScale <= 0m)
                throw new InvalidOperationException(
                    "Rijit radye esneklik matrisinde pozitif diyagonal rijitlik bulunamadı.");

            var localN = activeIndices.Count;
            var localDim = localN + 3;
            var kkt = new double[localDim, localDim];
            var rhs = new double[localDim];
            for (var row = 0; row < localN; row++)
            {
                var i = activeIndices[row];
                for (var col = 0; col < localN; col++)
                {
                    var j = activeIndices[col];
                    kkt[row, col] = (double)(flexibility[i, j] / flexScale);
                }
                // Each active row sets scaled F·p minus the plane to zero, so the cell settles
                // with the rigid raft.
                kkt[row, localN] = -1.0;
                kkt[row, localN + 1] = -(double)(cells[i].X / maxAbsX);
                kkt[row, localN + 2] = -(double)(cells[i].Y / maxAbsY);
                rhs[row] = 0.0;
            }
            for (var col = 0; col < localN; col++)
            {
                var j = activeIndices[col];
                // Equilibrium rows are divided by total area, and moment rows also by the largest
                // coordinate, keeping the right-hand sides of similar size.
                kkt[localN, col] = (double)(cells[j].Area / totalArea);
                kkt[localN + 1, col] =
                    (double)(cells[j].Area * cells[j].Y / (totalArea * maxAbsY));
                kkt[localN + 2, col] =
                    (double)(cells[j].Area * cells[j].X / (totalArea * maxAbsX));
            }
            rhs[localN] = (double)(verticalLoad / totalArea);
            rhs[localN + 1] = (double)(momentX / (totalArea * maxAbsY));
            rhs[localN + 2] = (double)(momentY / (totalArea * maxAbsX));

            var solution = SolveLinearSystem(kkt, rhs);
            Array.Fill(pressures, 0m);
            for (var row = 0; row < localN; row++)
                pressures[activeIndices[row]] = (decimal)solution[row];
            // c0 takes flexScale back; cx and cy also divide by the coordinate scale folded into
            // their columns.
            c0 = (decimal)solution[localN] * flexScale;
            cx = (decimal)solution[localN + 1] * flexScale / maxAbsX;
            cy = (decimal)solution[localN + 2] * flexScale / maxAbsY;

            var changed = false;
            // All clearly negative cells are removed at once; additions are tried only on a pass
            // that removes nothing.
            var removed = activeIndices.Where(
                i => pressures[i] < -pressureTol).ToList();
            if (removed.Count > 0)
            {
                foreach (var index in removed)
                    active[index] = false;
                changed = true;
            }
            else
            {
                // An inactive cell is re-activated when the plane's settlement there exceeds the
                // settlement forecast from current positive pressures by more than the threshold.
                var addThreshold = Math.Max(1e-10m, flexScale * averagePressure * 0.000001m);
                for (var i = 0; i < n; i++)
                {
                    if (active[i]) continue;
                    var forecast = 0m;
                    for (var j = 0; j < n; j++)
                        if (active[j])
                            forecast += flexibility[i, j] *
                                        Math.Max(0m, pressures[j]);
                    var candidate = c0 + cx * cells[i].X + cy * cells[i].Y;
                    if (candidate > forecast + addThreshold)
                    {
                        active[i] = true;
                        changed = true;
                    }
                }
            }

            // Clearing inactive or slightly negative pressures keeps tension out of the next
            // forecast and the output.
            for (var i = 0; i < n; i++)
            {
                if (!active[i] || pressures[i] < 0m)
                    pressures[i] = 0m;
            }

            // The active flags form a key; if a changed set repeats one already seen, the
            // iteration would loop forever, so it throws.
            var key = new string(active.Select(v => v ? '1' : '0').ToArray());
            if (!changed)
            {
                iterations++;
                break;
            }
            if (!cycleGuard.Add(key))
                throw new InvalidOperationException(
                    "Rijit radye aktif temas iterasyonu çevrime girdi.");
        }
        if (iterations >= 80)
            throw new InvalidOperationException(
                "Rijit radye uyumluluk iterasyonu yakınsamadı.");

        // supportCount counts only pressures above the tolerance, so activeRatio can be lower than
        // the active flags suggest.
        decimal load = 0m, resultMomentX = 0m, resultMomentY = 0m;
        var supportCount = 0;
        for (var i = 0; i < n; i++)
        {
            var p = Math.Max(0m, pressures[i]);
            pressures[i] = p;
            if (p > pressureTol) supportCount++;
            load += p * cells[i].Area;
            resultMomentX += p * cells[i].Area * cells[i].Y;
            resultMomentY += p * cells[i].Area * cells[i].X;
        }
        var activeRatio = n > 0 ? supportCount / (decimal)n : 0m;
        return new RigidRaftCompatibilityResult(
            pressures, active.ToArray(), activeRatio, iterations,
            c0, cx, cy,
            load - verticalLoad,
            resultMomentX - momentX,
            resultMomentY - momentY);
    }

}
