/*
 * Helpers for acceleration records sampled at given times: step estimation, trapezoidal
 * integration to velocity and displacement, path-length and area measures, a cycle-counting
 * summary, and an elastic response spectrum. ComputeDisplacementSummary converts the record to g,
 * reduces it with ExtractTurningPoints, and then pairs ranges on a stack. BuildPeriodGrid produces
 * periods that ComputeResponseSpectrum solves one by one, serially or in parallel.
 * InterpolateLinear underlies GeometricMeanOverRange, which averages a spectrum over a period
 * band.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dialogs;

internal static class ResponseSpectra
{
    /// <summary>
    /// Accelerations are divided by this to express them in g.
    /// </summary>
    public const double Gravity = 9.807;

    public static double MedianPositiveStep(List<double> time)
    {
        if (time.Count < 2) return 0;
        // Non-positive differences from repeated or reversed times are dropped. The element at
        // Count/2 of the sorted steps is returned, so steps 0.01, 0.01 and 0.02 give 0.01.
        var d = Enumerable.Range(1, time.Count-1).Select(i => time[i]-time[i-1]).Where(v => v > 0).OrderBy(v => v).ToList();
        return d.Count == 0 ? 0 : d[d.Count/2];
    }

    public static (List<double>, List<double>) IntegrateTwice(List<double> time, List<double> ay)
    {
        int n = Math.Min(time.Count, ay.Count);
        var v = new List<double>(new double[n]); var d = new List<double>(new double[n]);
        // Trapezoidal rule applied twice, starting from zero velocity and displacement. Each step
        // uses its own time difference, so uneven sampling is handled.
        for (int i = 1; i < n; i++) { double dt = time[i]-time[i-1]; v[i]=v[i-1]+.5*(ay[i-1]+ay[i])*dt; d[i]=d[i-1]+.5*(v[i-1]+v[i])*dt; }
        return (v,d);
    }

    public static double NormalizedPathLength(List<double> time, List<double> ay, double ag)
    {
        int n = Math.Min(time.Count, ay.Count); if (n < 2 || ag <= 1e-20) return 0;
        // Arc length of the curve, with acceleration differences scaled by 100, divided by ag *
        // 100. Fewer than two samples or ag at or below 1e-20 give 0.
        double l = 0; for (int i = 1; i < n; i++) { double dt=time[i]-time[i-1]; double da=(ay[i]-ay[i-1])*100; l += Math.Sqrt(dt*dt+da*da); }
        return l / (ag * 100.0);
    }

    public static double CumulativeAreaPeak(List<double> time, List<double> ay)
    {
        int n = Math.Min(time.Count, ay.Count);
        if (n < 2) return 0;

        double max = 0, sum = 0;
        for (int i = 1; i < n; i++)
        {
            double t0 = time[i-1], t1 = time[i];
            double a0 = ay[i-1], a1 = ay[i];

            // The crossing time is found by linear interpolation, so a0 = 2 and a1 = -2 cross at
            // the midpoint. The area up to the crossing closes the current lobe, and the area
            // after it starts the next lobe.
            if (a0 * a1 < 0) // Sign change
            {
                double zero = -a0 / (a1 - a0);
                double tz = t0 + zero * (t1 - t0);
                sum += 0.5 * a0 * (tz - t0);
                max = Math.Max(max, Math.Abs(sum));
                sum = 0.5 * a1 * (t1 - tz);
            }
            else
            {
                // Trapezoidal integration
                sum += 0.5 * (a0 + a1) * (t1 - t0);

                // If acceleration is near zero, peak might have just occurred
                if (Math.Abs(a1) < 1e-15)
                {
                    max = Math.Max(max, Math.Abs(sum));
                    sum = 0;
                }
            }
        }

        // The last open lobe is included, and the largest absolute lobe area is returned
        // multiplied by 100.
        max = Math.Max(max, Math.Abs(sum));
        return max * 100.0;
    }

    public static (double v, double count, double peak, double s, List<SeriesRange> rows)
        ComputeDisplacementSummary(
            List<double> acceleration,
            double exponent)
    {
        var rows = new List<SeriesRange>();
        // Fewer than three samples, fewer than two turning points, or no range above 1e-14 all
        // give zeros and an empty row list.
        if (acceleration.Count < 3) return (0, 0, 0, 0, rows);

        var turningPoints = ExtractTurningPoints(acceleration.Select(value => value / Gravity).ToList());
        if (turningPoints.Count < 2) return (0, 0, 0, 0, rows);

        var rm = new List<double>();
        var allEvents = new List<(double mag, double usedDur, bool recorded)>();

        // Each turning point is pushed onto the stack. While the newest range is at least as large
        // as the one before it, the older range is counted and removed.
        foreach (var val in turningPoints)
        {
            rm.Add(val);
            while (rm.Count >= 3)
            {
                int n = rm.Count;
                double d = Math.Abs(rm[n - 1] - rm[n - 2]);
                double f = Math.Abs(rm[n - 2] - rm[n - 3]);

                // Counting stops when the newest range is smaller: a stack of 0, 3, 1 gives d = 2
                // and f = 3, so the point waits.
                if (d + 1e-14 < f) break;

                if (rm.Count == 3)
                {
                    // Half cycle at the start of the record
                    if (f > 1e-14)
                        allEvents.Add((f, 0.5, false));
                    // With only three points, the older range touches the record start, so it
                    // counts as a half cycle and only the first point is dropped.
                    rm.RemoveAt(0);
                }
                else
                {
                    if (f > 1e-14)
                        allEvents.Add((f, 1.0, false));
                    // Full cycle: remove both points of the closed range
                    rm.RemoveAt(n - 3);
                    // After the first removal the next point shifts down, so removing index n-3
                    // twice deletes the two points rm[n-3] and rm[n-2].
                    rm.RemoveAt(n - 3);
                }
            }
        }

        // Remaining ranges count as half cycles
        for (int i = 1; i < rm.Count; i++)
        {
            double f = Math.Abs(rm[i] - rm[i - 1]);
            if (f > 1e-14)
                allEvents.Add((f, 0.5, true));
        }

        if (allEvents.Count == 0) return (0, 0, 0, 0, rows);

        var maxMag = allEvents.Max(ev => ev.mag);
        var peak = 0.5 * maxMag;
        // The caller's exponent is replaced by a value clamped to 0.1 to 10.
        exponent = Math.Clamp(exponent, 0.1, 10.0);

        double v = 0, count = 0, s = 0;

        foreach (var (mag, weight, _) in allEvents.OrderByDescending(ev => ev.mag))
        {
            double halfMag = 0.5 * mag;
            // Example: a range of 0.2 with the largest range 0.4 and exponent 2 gives a ratio of
            // 0.25, so a half cycle contributes 0.125.
            double ratio = Math.Pow(mag / maxMag, exponent);
            double contribution = weight * ratio;
            v += contribution;
            count += weight;
            s += weight * Math.Pow(mag, exponent);

            // Each row stores the range, half the range, the weight, the ratio and the
            // contribution, in descending order of range.
            var row = new SeriesRange();
            row.SetLower(mag);
            row.SetUpper(halfMag);
            row.SetCenter(weight);
            row.SetWidth(ratio);
            row.SetOffset(contribution);
            rows.Add(row);
        }

        return (v, count, peak, s, rows);
    }

    // Remove consecutive duplicates, then keep only the turning points
    public static List<double> ExtractTurningPoints(List<double> values)
    {
        var u = new List<double>();
        foreach (var val in values)
        {
            // Successive values within 1e-14 collapse into one, so plateaus cannot hide a turning
            // point.
            if (u.Count == 0 || Math.Abs(val - u.Last()) > 1e-14) u.Add(val);
        }
        if (u.Count <= 2) return u;

        var d = new List<double> { u[0] };
        for (int i = 1; i < u.Count - 1; i++)
        {
            double d1 = u[i] - u[i - 1];
            double d2 = u[i + 1] - u[i];
            // Keep only points where the slope changes sign
            if ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) d.Add(u[i]);
        }
        d.Add(u.Last());
        return d;
    }

    public static List<double> BuildPeriodGrid()
    {
        // 1262 periods: 0, then 0.01 to 0.1 in steps of 0.0005, 0.105 to 1.0 in steps of 0.005,
        // and 1.01 to 10 in steps of 0.01. Rounding to 6 places removes floating-point drift.
        var x = new List<double>(1262) { 0 };
        for (int i = 0; i <= 180; i++) x.Add(Math.Round(0.01 + i * 0.0005, 6));
        for (int i = 1; i <= 180; i++) x.Add(Math.Round(0.1 + i * 0.005, 6));
        for (int i = 1; i <= 900; i++) x.Add(Math.Round(1.0 + i * 0.01, 6));
        return x;
    }

    // Spectral acceleration (in g) of damped single-degree-of-freedom oscillators,
    // solved with the average-acceleration Newmark method on sub-divided time steps.
    public static List<double> ComputeResponseSpectrum(IReadOnlyList<double> input, double dt, IReadOnlyList<double> periods, double dampingPercent)
    {
        // The percentage becomes a ratio clamped to 0.0001 to 0.99, so 5 becomes 0.05.
        double damping = Math.Clamp(dampingPercent / 100.0, 0.0001, 0.99);
        int np = input.Count;
        double[] samples = input as double[] ?? (input is List<double> list ? list.ToArray() : input.ToArray());

        double peakAbs = 0;
        for (int i = 0; i < np; i++)
        {
            double v = Math.Abs(samples[i]);
            if (v > peakAbs) peakAbs = v;
        }

        int periodCount = periods.Count;
        var result = new double[periodCount];
        var periodValues = new double[periodCount];
        for (int k = 0; k < periodCount; k++)
        {
            periodValues[k] = periods[k];
        }

        void ComputeResponse(int k)
        {
            double period = periodValues[k];
            // A zero period stands for a rigid oscillator, so the peak absolute input is returned
            // in g.
            if (period <= 1e-12)
            {
                result[k] = peakAbs / Gravity;
                return;
            }

            double omega = 2.0 * Math.PI / period;
            double omegaSq = omega * omega;
            double dampingCoefficient = 2.0 * damping * omega;
            // Sub-steps keep h at or below 2% of the period: dt 0.01 and period 0.1 give ceil(5) =
            // 5 sub-steps of 0.002.
            int subSteps = Math.Max(1, (int)Math.Ceiling(dt / (0.02 * period)));
            double h = dt / subSteps;

            const double beta = 0.25, gamma = 0.5;
            double c0 = 1.0 / (beta * h * h);
            double c1 = gamma / (beta * h);
            double c2 = 1.0 / (beta * h);
            double c3 = 1.0 / (2.0 * beta) - 1.0;
            double c4 = gamma / beta - 1.0;
            double c5 = h * (gamma / (2.0 * beta) - 1.0);
            // Unit mass is assumed. The effective stiffness combines k = omega², the inertia term
            // c0 and the damping term c1 * 2ζω.
            double stiffness = omegaSq + c0 + c1 * dampingCoefficient;

            double u = 0;
            double v = 0;
            // The oscillator starts at rest, so its initial relative acceleration equals the
            // negated first input sample.
            double acc = np > 0 ? -samples[0] : 0;
            double maxU = 0;

            for (int i = 1; i < np; i++)
            {
                double p0 = samples[i - 1];
                double p1 = samples[i];
                for (int j = 1; j <= subSteps; j++)
                {
                    double fraction = (double)j / subSteps;
                    // The ground load is interpolated linearly between the two samples at each
                    // sub-step.
                    double load = -(p0 + (p1 - p0) * fraction);
                    double uNext = (load + (c0 * u + c2 * v + c3 * acc) + dampingCoefficient * (c1 * u + c4 * v + c5 * acc)) / stiffness;
                    double accNext = c0 * (uNext - u) - c2 * v - c3 * acc;
                    double vNext = v + h * (0.5 * acc + 0.5 * accNext);
                    u = uNext;
                    v = vNext;
                    acc = accNext;
                    maxU = Math.Max(maxU, Math.Abs(u));
                }
            }

            // Pseudo-spectral acceleration omega² * max|u|, converted to g.
            result[k] = omega * omega * maxU / Gravity;
        }

        long work = (long)periodCount * Math.Max(1, np);
        // Small jobs run serially. Each ComputeResponse call writes only result[k] and only reads
        // the other shared arrays, so iterations are independent.
        if (periodCount < 8 || work < 2000000L || Environment.ProcessorCount < 2)
        {
            for (int k = 0; k < periodCount; k++)
            {
                ComputeResponse(k);
            }
        }
        else
        {
            Parallel.For(0, periodCount, ComputeResponse);
        }

        var spectrum = new List<double>(periodCount);
        for (int k = 0; k < periodCount; k++)
        {
            spectrum.Add(result[k]);
        }
        return spectrum;
    }

    public static double GeometricMeanOverRange(List<double> periods, List<double> values, double from, double to, double step)
    {
        if (periods.Count < 2 || values.Count < 2 || step <= 0) return double.NaN;

        double logSum = 0;
        int count = 0;
        // The band is sampled from `from` to `to` inclusive, with 1e-10 slack. Non-positive or
        // non-finite values are skipped, and exp of the mean log gives the geometric mean, so
        // values 1 and 4 give 2.
        for (double period = from; period <= to + 1e-10; period += step)
        {
            double value = InterpolateLinear(periods, values, period);
            if (value > 0 && double.IsFinite(value))
            {
                logSum += Math.Log(value);
                count++;
            }
        }

        if (count <= 0) return double.NaN;
        return Math.Exp(logSum / count);
    }

    public static double InterpolateLinear(List<double> x, List<double> y, double at)
    {
        int n = Math.Min(x.Count, y.Count);
        if (n == 0) return double.NaN;
        // The first x not less than `at` is searched in order, so x must ascend. Positions below
        // the first x or beyond the last x return the end values.
        if (at <= x[0]) return y[0];

        for (int i = 1; i < n; i++)
        {
            if (x[i] >= at)
            {
                double width = x[i] - x[i - 1];
                // A zero-width interval returns its right-hand value, which avoids a division by
                // zero.
                if (Math.Abs(width) < 1e-20) return y[i];
                double t = (at - x[i - 1]) / width;
                return y[i - 1] + (y[i] - y[i - 1]) * t;
            }
        }

        return y[n - 1];
    }
}
