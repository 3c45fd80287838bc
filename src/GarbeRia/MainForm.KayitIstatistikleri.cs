/*
 * Computes summary statistics for sampled acceleration, velocity and displacement series, derives
 * band quantities from a record's spectrum, and handles several form events. Analyze is the entry
 * point for the time series: it scans peaks, integrates squared and absolute values with
 * trapezoids, and builds a normalized cumulative curve to read times from. It hands further
 * measures to the private helpers below and to ResponseSpectra. Most helpers take parallel time
 * and value lists and use only the shorter length. ComputeSiteResponse relies on
 * EnsureProfileLoaded to cache a period grid and spectrum on the record, keyed by its selected
 * index, before it integrates over period bands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns an empty CurveStatistics when fewer than two aligned samples exist or dt is not
    /// positive. Otherwise it works over the shortest of the four lists, so trailing samples in
    /// longer lists are ignored. Acceleration results are divided by 9.807, and velocity and
    /// displacement results are multiplied by 100. Later steps read values stored earlier, such as
    /// the peak, the duration and the cumulative curve, so the order of the Set calls matters.
    /// </summary>
    private static CurveStatistics Analyze(List<double> times, List<double> accel, List<double> vel, List<double> disp, double dt)
    {
        CurveStatistics stats = new CurveStatistics();
        int count = Math.Min(times.Count, Math.Min(accel.Count, Math.Min(vel.Count, disp.Count)));
        if (count < 2 || dt <= 0.0)
        {
            return stats;
        }
        // Duration is the last time minus the first, floored at zero so a descending time axis
        // cannot give a negative span.
        stats.SetDuration(Math.Max(0.0, times[count - 1] - times[0]));
        // Absolute peaks start at zero, while the signed extremes start at the infinities so the
        // first sample always replaces them; count is at least two here.
        double peakAccel = 0.0;
        double maxAccel = double.NegativeInfinity;
        double minAccel = double.PositiveInfinity;
        double peakVel = 0.0;
        double peakDisp = 0.0;
        for (int i = 0; i < count; i++)
        {
            peakAccel = Math.Max(peakAccel, Math.Abs(accel[i]));
            maxAccel = Math.Max(maxAccel, accel[i]);
            minAccel = Math.Min(minAccel, accel[i]);
            peakVel = Math.Max(peakVel, Math.Abs(vel[i]));
            peakDisp = Math.Max(peakDisp, Math.Abs(disp[i]));
        }
        stats.SetPeakAcceleration(peakAccel / 9.807);
        stats.SetMaxAcceleration(maxAccel / 9.807);
        stats.SetMinAcceleration(minAccel / 9.807);
        stats.SetPeakVelocity(peakVel * 100.0);
        stats.SetPeakDisplacement(peakDisp * 100.0);
        // Uses raw peak velocity over raw peak acceleration, before any scaling; a zero peak
        // acceleration yields 0 instead of a division by zero.
        stats.SetVelocityToAccelerationRatio((peakAccel > 0.0) ? (peakVel / peakAccel) : 0.0);
        double accelEnergy = IntegrateFunction(times, accel, (double a) => a * a);
        double velEnergy = IntegrateFunction(times, vel, (double v) => v * v);
        double dispEnergy = IntegrateFunction(times, disp, (double d) => d * d);
        // RMS divides each trapezoidal energy by the record span, and taking at least dt keeps
        // that divisor positive when all times are equal. The Max(0, …) below keeps Sqrt off
        // negative integrals. Example: a constant acceleration of 2 over 10 s gives energy 40;
        // 40/10 = 4 and sqrt = 2, which is then divided by 9.807.
        double window = Math.Max(stats.GetDuration(), dt);
        stats.SetRmsAcceleration(Math.Sqrt(Math.Max(0.0, accelEnergy / window)) / 9.807);
        stats.SetRmsVelocity(Math.Sqrt(Math.Max(0.0, velEnergy / window)) * 100.0);
        stats.SetRmsDisplacement(Math.Sqrt(Math.Max(0.0, dispEnergy / window)) * 100.0);
        // Local maxima of |x| are sorted descending so rank 1 is the largest. ValueAtRank then
        // reads the third and fifth entries, falling back to the smallest available peak when
        // fewer exist.
        List<double> accelPeaks = (from a in ExtractPeaks(accel)
            select Math.Abs(a) into a
            orderby a descending
            select a).ToList();
        List<double> velPeaks = (from v in ExtractPeaks(vel)
            select Math.Abs(v) into v
            orderby v descending
            select v).ToList();
        List<double> dispPeaks = (from dv in ExtractPeaks(disp)
            select Math.Abs(dv) into dv
            orderby dv descending
            select dv).ToList();
        stats.SetThirdPeakAcceleration(ValueAtRank(accelPeaks, 3));
        stats.SetFifthPeakAcceleration(ValueAtRank(accelPeaks, 5));
        stats.SetThirdPeakVelocity(ValueAtRank(velPeaks, 3));
        stats.SetFifthPeakVelocity(ValueAtRank(velPeaks, 5));
        stats.SetThirdPeakDisplacement(ValueAtRank(dispPeaks, 3));
        stats.SetFifthPeakDisplacement(ValueAtRank(dispPeaks, 5));
        // This zero-filled list becomes the running integral of acceleration squared times
        // ariasFactor. Index 0 stays 0 and each later entry adds one trapezoid. Example: squared
        // values 0, 4, 0 at 1 s steps add 2 and 2, giving 0, 2·f and 4·f.
        stats.SetOffsets(new List<double>(new double[count]));
        double ariasFactor = 0.16017093166053803;
        for (int j = 1; j < count; j++)
        {
            double step = times[j] - times[j - 1];
            double area = 0.5 * (accel[j - 1] * accel[j - 1] + accel[j] * accel[j]) * step;
            stats.GetOffsets()[j] = stats.GetOffsets()[j - 1] + ariasFactor * area;
        }
        List<double> cumulative = stats.GetOffsets();
        stats.SetAriasIntensity(cumulative[cumulative.Count - 1]);
        // A second zero-filled list holds the cumulative curve as a percentage of its final value.
        // With a zero total it stays all zero, so each InterpolateAt call below returns the last
        // time and both durations come out 0.
        stats.SetTimes(new List<double>(new double[count]));
        if (stats.GetAriasIntensity() > 0.0)
        {
            for (int k = 0; k < count; k++)
            {
                stats.GetTimes()[k] = 100.0 * stats.GetOffsets()[k] / stats.GetAriasIntensity();
            }
        }
        // Example: percentages of 25 at 1 s and 75 at 2 s put the 50% time at 1.5 s. The 5–75 and
        // 5–95 spans below are floored at zero.
        stats.SetTime5(InterpolateAt(times, stats.GetTimes(), 5.0));
        stats.SetTime50(InterpolateAt(times, stats.GetTimes(), 50.0));
        stats.SetTime75(InterpolateAt(times, stats.GetTimes(), 75.0));
        stats.SetTime95(InterpolateAt(times, stats.GetTimes(), 95.0));
        stats.SetDuration575(Math.Max(0.0, stats.GetTime75() - stats.GetTime5()));
        stats.SetDuration595(Math.Max(0.0, stats.GetTime95() - stats.GetTime5()));
        // The stored threshold is 5% of the scaled peak, and multiplying back by 9.807 compares it
        // with raw samples. The peak sample always meets it, so finite data always yields first
        // and last indices. A zero peak gives threshold 0 and a bracket covering the whole record.
        stats.SetBracketThreshold(0.05 * stats.GetPeakAcceleration());
        double threshold = stats.GetBracketThreshold() * 9.807;
        int firstIndex = -1;
        int lastIndex = -1;
        for (int l = 0; l < count; l++)
        {
            if (Math.Abs(accel[l]) >= threshold)
            {
                if (firstIndex < 0)
                {
                    firstIndex = l;
                }
                lastIndex = l;
            }
        }
        if (firstIndex >= 0 && lastIndex >= firstIndex)
        {
            stats.SetBracketStart(times[firstIndex]);
            stats.SetBracketEnd(times[lastIndex]);
            stats.SetBracketedDuration(Math.Max(0.0, stats.GetBracketEnd() - stats.GetBracketStart()));
        }
        // Integral of |a| with sign changes split at the zero crossing, multiplied by 100.
        stats.SetCumulativeAbsoluteVelocity(AbsoluteVelocityIntegral(times, accel) * 100.0);
        stats.SetSpecificEnergy(IntegrateFunction(times, vel, (double v) => v * v));
        // Raises the scaled RMS acceleration to the power 1.5 and multiplies it by the square root
        // of the duration, with both floored at zero.
        stats.SetCharacteristicIntensity(Math.Pow(Math.Max(0.0, stats.GetRmsAcceleration()), 1.5) * Math.Sqrt(Math.Max(0.0, stats.GetDuration())));
        stats.SetAreaPeak(SignedVelocityIntegral(times, accel));
        stats.SetPathLength(WeightedIntegral(times, vel, peakVel));
        stats.SetStandardizedCav(HousnerIntensity(times, accel));
        stats.SetThresholdCav(CumulativeAbsoluteVelocity(times, accel));
        stats.SetEnergyAmplitude(Percent95Amplitude(times, accel));
        stats.SetFilteredPeak(InterpolateTable(accel, dt));
        (double duration, double start, double end) energyWindow = BracketedDuration(times, stats.GetOffsets(), stats.GetAriasIntensity());
        // The window is read from the unnormalized cumulative curve and its total. NaN values are
        // stored when BracketedDuration rejects the record.
        stats.SetEnergyDuration(energyWindow.duration);
        stats.SetEnergyStart(energyWindow.start);
        stats.SetEnergyEnd(energyWindow.end);
        (double, double, double, double, List<SeriesRange>) summary = SpectrumMetrics(accel, 2.0);
        // The values from SpectrumMetrics with factor 2.0 are stored in tuple order.
        stats.SetSummaryValue1(summary.Item1);
        stats.SetSummaryValue2(summary.Item2);
        stats.SetSummaryValue3(summary.Item3);
        stats.SetSummaryValue4(summary.Item4);
        stats.SetRanges(summary.Item5);
        (double dominantHz, double period, double ratio) spectrum = DominantFrequency(accel, dt);
        // The dominant frequency, its reciprocal and the power-weighted mean of 1/f go to Offset,
        // Spacing and Frequency; all three are 0 for fewer than eight samples.
        stats.SetOffset(spectrum.dominantHz);
        stats.SetSpacing(spectrum.period);
        stats.SetFrequency(spectrum.ratio);
        return stats;
    }

    private static double WeightedIntegral(List<double> times, List<double> series, double scale)
    {
        return ResponseSpectra.NormalizedPathLength(times, series, scale);
    }

    private static double SignedVelocityIntegral(List<double> times, List<double> accel)
    {
        return ResponseSpectra.CumulativeAreaPeak(times, accel);
    }

    /// <summary>
    /// Returns NaN for fewer than eight samples or a dt that is not positive, including NaN. When
    /// the Nyquist frequency 0.5/dt is at or below 9, the raw peak |a| is used. Example: dt = 0.1
    /// gives 5, so no filter is applied, while dt = 0.05 gives 10, so the series goes through
    /// ApplyButterworthBandFilter first. The peak is divided by 9.807 either way.
    /// </summary>
    private static double InterpolateTable(List<double> accel, double dt)
    {
        if (accel.Count < 8 || !(dt > 0.0))
        {
            return double.NaN;
        }
        if (0.5 / dt <= 9.0)
        {
            return accel.Max(x => Math.Abs(x)) / 9.807;
        }
        List<double> filtered = ApplyButterworthBandFilter(accel, dt, 1, 1E-06, 9.0, 4, true);
        if (filtered.Count == 0)
        {
            return double.NaN;
        }
        return filtered.Max(x => Math.Abs(x)) / 9.807;
    }

    /// <summary>
    /// Integrates |a| only where it is at or above 0.05 in raw units, treating each interval as
    /// linear. Intervals with non-positive steps are skipped, and the sum is divided by 9.807.
    /// </summary>
    private static double CumulativeAbsoluteVelocity(List<double> times, List<double> accel)
    {
        int count = Math.Min(times.Count, accel.Count);
        if (count < 2)
        {
            return 0.0;
        }
        double sum = 0.0;
        for (int i = 1; i < count; i++)
        {
            double previous = Math.Abs(accel[i - 1]);
            double current = Math.Abs(accel[i]);
            double step = times[i] - times[i - 1];
            if (!(step <= 0.0))
            {
                if (previous >= 0.05 && current >= 0.05)
                {
                    sum += 0.5 * (previous + current) * step;
                }
                else if (!(previous < 0.05) || !(current < 0.05))
                {
                    // Exactly one end of the interval reaches 0.05 here. fraction is where the
                    // straight line through the two absolute values meets 0.05, and only the part
                    // beyond that point is added, as a trapezoid starting at 0.05. Example:
                    // previous 0, current 0.1 and step 1 give fraction 0.5 and add
                    // 0.5·(0.05+0.1)·1·0.5 = 0.0375.
                    double fraction = ((Math.Abs(current - previous) < 1E-30) ? 0.0 : ((0.05 - previous) / (current - previous)));
                    fraction = Math.Clamp(fraction, 0.0, 1.0);
                    if (current >= 0.05)
                    {
                        sum += 0.5 * (0.05 + current) * step * (1.0 - fraction);
                    }
                    else
                    {
                        sum += 0.5 * (previous + 0.05) * step * fraction;
                    }
                }
            }
        }
        return sum / 9.807;
    }

    /// <summary>
    /// Weights each sample by half of its two neighbouring intervals, so end samples get half of
    /// one, and value²·weight is its share of the squared-acceleration integral. Non-finite or
    /// negative shares count as zero. Samples are then sorted by scaled amplitude and their shares
    /// summed from the smallest upward, returning the amplitude where the running sum first reaches
    /// 95% of the total. Example: amplitudes 1, 2, 3 with shares 10, 5, 5 give target 19 and
    /// running sums 10, 15, 20, so 3 is returned. A total at or below 1E-30 returns 0.
    /// </summary>
    private static double Percent95Amplitude(List<double> times, List<double> accel)
    {
        int count = Math.Min(times.Count, accel.Count);
        if (count < 2)
        {
            return double.NaN;
        }
        List<(double, double)> pairs = new List<(double, double)>(count);
        double total = 0.0;
        for (int i = 0; i < count; i++)
        {
            double before = ((i > 0) ? (times[i] - times[i - 1]) : 0.0);
            double after = ((i < count - 1) ? (times[i + 1] - times[i]) : 0.0);
            double weight = 0.5 * (before + after);
            double value = accel[i];
            double energy = value * value * weight;
            if (!double.IsFinite(energy) || energy < 0.0)
            {
                energy = 0.0;
            }
            total += energy;
            pairs.Add((Math.Abs(value) / 9.807, energy));
        }
        if (total <= 1E-30)
        {
            return 0.0;
        }
        pairs.Sort((x, y) => x.Item1.CompareTo(y.Item1));
        double target = 0.95 * total;
        double running = 0.0;
        foreach ((double amplitude, double energy) in pairs)
        {
            running += energy;
            if (running >= target)
            {
                return amplitude;
            }
        }
        // Reached only when rounding keeps the running sum below the target; the largest amplitude
        // is returned.
        return pairs[pairs.Count - 1].Item1;
    }

    /// <summary>
    /// Measures how long |series| stays at or above threshold, splitting any interval that crosses
    /// it at the linearly interpolated crossing point. Returns 0 for fewer than two samples or a
    /// threshold that is not positive. Example: values 0 and 2 with threshold 1 and step 0.5 give
    /// fraction 0.5 and add 0.25.
    /// </summary>
    private static double DurationAboveThreshold(List<double> times, List<double> series, double threshold)
    {
        int count = Math.Min(times.Count, series.Count);
        if (count < 2 || !(threshold > 0.0))
        {
            return 0.0;
        }
        double duration = 0.0;
        for (int i = 1; i < count; i++)
        {
            double previous = Math.Abs(series[i - 1]);
            double current = Math.Abs(series[i]);
            double step = times[i] - times[i - 1];
            if (!(step <= 0.0))
            {
                if (previous >= threshold && current >= threshold)
                {
                    duration += step;
                }
                else if (!(previous < threshold) || !(current < threshold))
                {
                    double fraction = ((Math.Abs(current - previous) < 1E-30) ? 0.0 : ((threshold - previous) / (current - previous)));
                    fraction = Math.Clamp(fraction, 0.0, 1.0);
                    duration += ((current >= threshold) ? (step * (1.0 - fraction)) : (step * fraction));
                }
            }
        }
        return duration;
    }

    /// <summary>
    /// Returns all NaN unless there are at least two samples and the total exceeds 0.135. The
    /// window starts where the cumulative curve reaches 0.01 and ends where it reaches total minus
    /// 0.125, both absolute levels on the same curve. A non-finite or reversed pair of times also
    /// gives NaN.
    /// </summary>
    private static (double duration, double start, double end) BracketedDuration(List<double> times, List<double> cumulative, double total)
    {
        if (Math.Min(times.Count, cumulative.Count) < 2 || !(total > 0.0))
        {
            return (duration: double.NaN, start: double.NaN, end: double.NaN);
        }
        if (total <= 0.135)
        {
            return (duration: double.NaN, start: double.NaN, end: double.NaN);
        }
        double start = TimeAtFraction(times, cumulative, 0.01);
        double end = TimeAtFraction(times, cumulative, total - 0.125);
        if (!double.IsFinite(start) || !double.IsFinite(end) || end < start)
        {
            return (duration: double.NaN, start: double.NaN, end: double.NaN);
        }
        return (duration: end - start, start: start, end: end);
    }

    /// <summary>
    /// Finds the first interval whose upper cumulative value reaches level and interpolates
    /// linearly in time. A flat interval returns its upper time, and the clamp keeps the result
    /// inside the interval. A level never reached returns the last time, and an empty list returns
    /// NaN.
    /// </summary>
    private static double TimeAtFraction(List<double> times, List<double> cumulative, double level)
    {
        int count = Math.Min(times.Count, cumulative.Count);
        for (int i = 1; i < count; i++)
        {
            if (cumulative[i] >= level)
            {
                double lower = cumulative[i - 1];
                double upper = cumulative[i];
                if (upper - lower <= 1E-30)
                {
                    return times[i];
                }
                double fraction = Math.Clamp((level - lower) / (upper - lower), 0.0, 1.0);
                return times[i - 1] + (times[i] - times[i - 1]) * fraction;
            }
        }
        if (count <= 0)
        {
            return double.NaN;
        }
        return times[count - 1];
    }

    /// <summary>
    /// Walks one-second windows from the first sample time, with the last window cut at the final
    /// time. It adds the area under |a|/9.807 inside a window only when that window's peak
    /// |a|/9.807 reaches 0.025. The 1E-12 margin stops a zero-width window from opening when
    /// floating-point stepping lands just short of the end time.
    /// </summary>
    private static double HousnerIntensity(List<double> times, List<double> accel)
    {
        int count = Math.Min(times.Count, accel.Count);
        if (count < 2)
        {
            return 0.0;
        }
        double startTime = times[0];
        double endTime = times[count - 1];
        double result = 0.0;
        int index = 0;
        for (double windowStart = startTime; windowStart < endTime - 1E-12; windowStart += 1.0)
        {
            double windowEnd = Math.Min(windowStart + 1.0, endTime);
            // index only moves forward, to the last sample at or before windowStart, so each
            // window's inner scan begins near its own start rather than at the first sample.
            while (index + 1 < count && times[index + 1] <= windowStart)
            {
                index++;
            }
            double windowPeak = 0.0;
            double windowArea = 0.0;
            for (int i = Math.Max(1, index + 1); i < count && times[i - 1] < windowEnd; i++)
            {
                // Each overlapping interval is clipped to the window and its end values are
                // linearly interpolated. A linear piece peaks at an endpoint, so the two clipped
                // values are enough to find the window peak.
                double segmentStart = Math.Max(times[i - 1], windowStart);
                double segmentEnd = Math.Min(times[i], windowEnd);
                if (!(segmentEnd <= segmentStart))
                {
                    double step = times[i] - times[i - 1];
                    double startFraction = ((step > 0.0) ? ((segmentStart - times[i - 1]) / step) : 0.0);
                    double endFraction = ((step > 0.0) ? ((segmentEnd - times[i - 1]) / step) : 1.0);
                    double startValue = accel[i - 1] + (accel[i] - accel[i - 1]) * startFraction;
                    double endValue = accel[i - 1] + (accel[i] - accel[i - 1]) * endFraction;
                    windowPeak = Math.Max(windowPeak, Math.Max(Math.Abs(startValue), Math.Abs(endValue)) / 9.807);
                    double length = segmentEnd - segmentStart;
                    if (startValue * endValue >= 0.0)
                    {
                        windowArea += 0.5 * (Math.Abs(startValue) + Math.Abs(endValue)) * length / 9.807;
                        continue;
                    }
                    // A sign change splits the clipped piece into two triangles at the zero
                    // crossing. Example: values 0.5 and -0.5 over length 1 give crossing 0.5 and
                    // area (0.125 + 0.125)/9.807, where a plain trapezoid of the absolute values
                    // would give 0.5/9.807.
                    double absStart = Math.Abs(startValue);
                    double absEnd = Math.Abs(endValue);
                    double crossing = absStart / (absStart + absEnd);
                    windowArea += (0.5 * absStart * (crossing * length) + 0.5 * absEnd * ((1.0 - crossing) * length)) / 9.807;
                }
            }
            if (windowPeak >= 0.025)
            {
                result += windowArea;
            }
        }
        return result;
    }

    /// <summary>
    /// Trapezoidal integral of |a| in raw units, skipping intervals whose step is non-positive or
    /// non-finite or whose values are non-finite. When the end values differ in sign, the zero
    /// crossing splits the interval into two triangles. Example: 2 and -1 over step 3 cross at 2/3
    /// of the step and add 0.5·2·2 + 0.5·1·1 = 2.5 instead of 4.5.
    /// </summary>
    private static double AbsoluteVelocityIntegral(IReadOnlyList<double> times, IReadOnlyList<double> accel)
    {
        int count = Math.Min(times.Count, accel.Count);
        double sum = 0.0;
        for (int i = 1; i < count; i++)
        {
            double step = times[i] - times[i - 1];
            if (step > 0.0 && double.IsFinite(step))
            {
                double previous = accel[i - 1];
                double current = accel[i];
                if (double.IsFinite(previous) && double.IsFinite(current))
                {
                    if (previous * current >= 0.0)
                    {
                        sum += 0.5 * (Math.Abs(previous) + Math.Abs(current)) * step;
                        continue;
                    }
                    double absPrevious = Math.Abs(previous);
                    double absCurrent = Math.Abs(current);
                    double crossing = absPrevious / (absPrevious + absCurrent);
                    sum += 0.5 * absPrevious * (crossing * step) + 0.5 * absCurrent * ((1.0 - crossing) * step);
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Plain trapezoidal rule over transform applied to each sample. Steps are not checked, so a
    /// descending time axis contributes negative area.
    /// </summary>
    private static double IntegrateFunction(List<double> times, List<double> series, Func<double, double> transform)
    {
        int count = Math.Min(times.Count, series.Count);
        double sum = 0.0;
        for (int i = 1; i < count; i++)
        {
            double step = times[i] - times[i - 1];
            sum += 0.5 * (transform(series[i - 1]) + transform(series[i])) * step;
        }
        return sum;
    }

    /// <summary>
    /// Collects interior local maxima of |x|. A sample must be at least its predecessor and
    /// strictly above its successor, so a flat top counts once, at its last sample. Example: 1, 3,
    /// 3, 2 yields one peak, 3, at index 2. End samples are never peaks. A series shorter than
    /// three samples, or one with no interior peak, returns the single largest |x|, and an empty
    /// series returns an empty list.
    /// </summary>
    private static List<double> ExtractPeaks(List<double> series)
    {
        List<double> peaks = new List<double>();
        if (series.Count == 0)
        {
            return peaks;
        }
        if (series.Count < 3)
        {
            peaks.Add(series.Max(x => Math.Abs(x)));
            return peaks;
        }
        for (int i = 1; i < series.Count - 1; i++)
        {
            double previous = Math.Abs(series[i - 1]);
            double current = Math.Abs(series[i]);
            double next = Math.Abs(series[i + 1]);
            if (current >= previous && current > next)
            {
                peaks.Add(current);
            }
        }
        if (peaks.Count == 0)
        {
            peaks.Add(series.Max(x => Math.Abs(x)));
        }
        return peaks;
    }

    /// <summary>
    /// Reads a 1-based rank from a descending list, clamping to the last entry when the list is
    /// shorter. Example: ranks 3 and 5 on a two-element list both return the second element. An
    /// empty list returns 0.
    /// </summary>
    private static double ValueAtRank(List<double> sorted, int rank)
    {
        if (sorted.Count == 0)
        {
            return 0.0;
        }
        int index = Math.Clamp(rank - 1, 0, sorted.Count - 1);
        return sorted[index];
    }

    /// <summary>
    /// Inverse lookup on a nondecreasing percentage curve: returns the interpolated time at which
    /// the curve first reaches level. A level at or below the first percentage gives the first
    /// time, and an unreached level gives the last time. An empty input gives 0, and a flat
    /// interval gives its lower time.
    /// </summary>
    private static double InterpolateAt(List<double> times, List<double> percentages, double level)
    {
        int count = Math.Min(times.Count, percentages.Count);
        if (count == 0)
        {
            return 0.0;
        }
        if (level <= percentages[0])
        {
            return times[0];
        }
        for (int i = 1; i < count; i++)
        {
            if (percentages[i] >= level)
            {
                double lower = percentages[i - 1];
                double upper = percentages[i];
                double fraction = ((Math.Abs(upper - lower) < 1E-20) ? 0.0 : ((level - lower) / (upper - lower)));
                return times[i - 1] + fraction * (times[i] - times[i - 1]);
            }
        }
        return times[count - 1];
    }

    private static (double, double, double, double, List<SeriesRange>) SpectrumMetrics(List<double> accel, double factor)
    {
        return ResponseSpectra.ComputeDisplacementSummary(accel, factor);
    }

    /// <summary>
    /// Subtracts the mean so bin 0 does not carry the offset, then scans bins 1 up to the lower of
    /// half the sample count and the last bin within min(25 Hz, Nyquist). Example: 1024 samples at
    /// dt = 0.02 give a spacing of 0.048828125 Hz, a Nyquist of 25 Hz and last bin 512. The
    /// dominant frequency is the largest magnitude at or above 0.1 Hz, with the first bin winning
    /// ties. ratio is Σ(P/f)/ΣP over 0.25–20 Hz, a power-weighted mean of 1/f.
    /// </summary>
    private static (double dominantHz, double period, double ratio) DominantFrequency(List<double> data, double dt)
    {
        if (data.Count < 8 || dt <= 0.0)
        {
            return (dominantHz: 0.0, period: 0.0, ratio: 0.0);
        }
        int count = data.Count;
        Complex[] input = new Complex[count];
        double mean = data.Average();
        for (int i = 0; i < count; i++)
        {
            input[i] = new Complex(data[i] - mean, 0.0);
        }
        FourierTransform transform = new FourierTransform(count);
        Complex[] spectrum = transform.Transform(input, false);
        double frequencyStep = 1.0 / ((double)count * dt);
        double nyquist = 0.5 / dt;
        double maxFrequency = Math.Min(25.0, nyquist);
        int lastBin = Math.Min(count / 2, (int)Math.Floor(maxFrequency / frequencyStep));
        double peakAmplitude = 0.0;
        double dominantHz = 0.0;
        double weightedSum = 0.0;
        double powerSum = 0.0;
        for (int j = 1; j <= lastBin; j++)
        {
            double frequency = (double)j * frequencyStep;
            double power = spectrum[j].Magnitude * spectrum[j].Magnitude;
            if (frequency >= 0.1 && spectrum[j].Magnitude > peakAmplitude)
            {
                peakAmplitude = spectrum[j].Magnitude;
                dominantHz = frequency;
            }
            if (frequency >= 0.25 && frequency <= 20.0 && power > 0.0)
            {
                weightedSum += power / frequency;
                powerSum += power;
            }
        }
        double period = ((dominantHz > 0.0) ? (1.0 / dominantHz) : 0.0);
        double ratio = ((powerSum > 0.0) ? (weightedSum / powerSum) : 0.0);
        return (dominantHz: dominantHz, period: period, ratio: ratio);
    }

    /// <summary>
    /// Iterative radix-2 transform done in place with no scaling: a bit-reversal permutation
    /// followed by butterfly stages of doubling size. Both parts rely on the length being a power
    /// of two, and lengths 0 and 1 leave the array untouched.
    /// </summary>
    private static void FftInPlace(Complex[] data)
    {
        int length = data.Length;
        // reversed is kept as the bit-reversed form of i: each step clears the high set bits and
        // then sets the first clear bit, which adds one counting from the top. Example for length
        // 8: i = 1, 2, 3 give 4, 2, 6, so elements 1↔4 and 3↔6 swap. The i < reversed test makes
        // each pair swap only once.
        int reversed = 0;
        for (int i = 1; i < length; i++)
        {
            int bit = length >> 1;
            while ((reversed & bit) != 0)
            {
                reversed ^= bit;
                bit >>= 1;
            }
            reversed ^= bit;
            if (i < reversed)
            {
                Complex temp = data[i];
                data[i] = data[reversed];
                data[reversed] = temp;
            }
        }
        for (int size = 2; size <= length; size <<= 1)
        {
            // The negative angle gives the forward sign convention. The twiddle factor advances by
            // repeated multiplication with rotation instead of a new Cos and Sin for each k.
            double angle = -6.283185307179586 / (double)size;
            Complex rotation = new Complex(Math.Cos(angle), Math.Sin(angle));
            for (int start = 0; start < length; start += size)
            {
                Complex twiddle = Complex.One;
                int half = size >> 1;
                for (int k = 0; k < half; k++)
                {
                    Complex even = data[start + k];
                    Complex odd = data[start + k + half] * twiddle;
                    data[start + k] = even + odd;
                    data[start + k + half] = even - odd;
                    twiddle *= rotation;
                }
            }
        }
    }

    /// <summary>
    /// Caches a period grid in LowerBound and the spectrum computed with 5.0 in UpperBound, keyed
    /// by SelectedIndex. It does nothing when FirstIndex already equals SelectedIndex and
    /// UpperBound has more than one value. It also does nothing when there are fewer than two
    /// Offsets or Depth is not positive, leaving any earlier lists in place. FirstIndex is set
    /// last, so an exception from ComputeRecordSpectrum leaves the cache marked stale.
    /// </summary>
    private static void EnsureProfileLoaded(SeismicRecord record)
    {
        if (record.FirstIndex == record.SelectedIndex && record.UpperBound.Count > 1)
        {
            return;
        }
        if (record.Offsets.Count < 2 || record.Depth <= 0.0)
        {
            return;
        }
        List<double> periods = LoadPeriodGrid();
        record.LowerBound = periods;
        record.UpperBound = ComputeRecordSpectrum(record, periods, 5.0);
        record.FirstIndex = record.SelectedIndex;
    }

    /// <summary>
    /// Depends on EnsureProfileLoaded having filled LowerBound and UpperBound. It returns without
    /// changes if either has fewer than two values, and otherwise uses the shorter length.
    /// </summary>
    private static void ComputeSiteResponse(SeismicRecord record)
    {
        EnsureProfileLoaded(record);
        List<double> periods = record.LowerBound;
        List<double> spectrum = record.UpperBound;
        if (periods.Count < 2 || spectrum.Count < 2)
        {
            return;
        }
        int count = Math.Min(periods.Count, spectrum.Count);
        List<double> pseudoVelocity = new List<double>(count);
        for (int i = 0; i < count; i++)
        {
            double period = periods[i];
            // Converts each spectral value to pseudo-velocity as value·9.807·T/(2π), with 0 at
            // non-positive periods. Example: 0.5 at T = 1 gives about 0.780.
            pseudoVelocity.Add((period <= 0.0) ? 0.0 : (spectrum[i] * 9.807 * period / (Math.PI * 2.0)));
        }
        // The 0.1–2.5 band of pseudo-velocity, scaled by 100, is stored as Damping and then copied
        // to AccelerationIntensity. Weight integrates the spectrum itself over 0.1–0.5.
        record.SecondaryPick.SetDamping(BandLimitedIntegral(periods, pseudoVelocity, 0.1, 2.5, 100.0));
        record.SecondaryPick.SetWeight(BandLimitedIntegral(periods, spectrum, 0.1, 0.5, 1.0));
        record.SecondaryPick.SetAccelerationIntensity(record.SecondaryPick.GetDamping());
        // The spectrum is recomputed with 20.0 instead of 5.0 and is not cached. The loop stops at
        // the shorter of the two lengths, so dampedVelocity may hold fewer entries.
        List<double> dampedSpectrum = ComputeRecordSpectrum(record, periods, 20.0);
        List<double> dampedVelocity = new List<double>(count);
        for (int j = 0; j < count && j < dampedSpectrum.Count; j++)
        {
            double period = periods[j];
            dampedVelocity.Add((period <= 0.0) ? 0.0 : (dampedSpectrum[j] * 9.807 * period / (Math.PI * 2.0)));
        }
        record.SecondaryPick.SetVelocityIntensity(BandLimitedIntegral(periods, dampedVelocity, 0.1, 2.5, 100.0));
        record.SecondaryPick.SetMeanSpectralAcceleration(IntegrateBetween(periods, spectrum, 0.02, 2.47, 0.05));
        // Finds the period of the largest spectral value among positive periods, with the first
        // winning ties; it stays NaN if no period is positive.
        double peakValue = double.NegativeInfinity;
        double peakPeriod = double.NaN;
        for (int k = 0; k < count; k++)
        {
            if (!(periods[k] <= 0.0) && spectrum[k] > peakValue)
            {
                peakValue = spectrum[k];
                peakPeriod = periods[k];
            }
        }
        record.SecondaryPick.SetThreshold(peakPeriod);
        // PrimaryPick takes all six secondary values when the record has at most one label or its
        // damping is not finite; otherwise its current values are kept.
        if (record.Labels.Count <= 1 || !double.IsFinite(record.PrimaryPick.GetDamping()))
        {
            record.PrimaryPick.SetDamping(record.SecondaryPick.GetDamping());
            record.PrimaryPick.SetWeight(record.SecondaryPick.GetWeight());
            record.PrimaryPick.SetMeanSpectralAcceleration(record.SecondaryPick.GetMeanSpectralAcceleration());
            record.PrimaryPick.SetThreshold(record.SecondaryPick.GetThreshold());
            record.PrimaryPick.SetAccelerationIntensity(record.SecondaryPick.GetAccelerationIntensity());
            record.PrimaryPick.SetVelocityIntensity(record.SecondaryPick.GetVelocityIntensity());
        }
    }

    private static double IntegrateBetween(List<double> periods, List<double> values, double lo, double hi, double step)
    {
        return ResponseSpectra.GeometricMeanOverRange(periods, values, lo, hi, step);
    }

    /// <summary>
    /// Trapezoidal integral of series·scale restricted to [lo, hi], assuming ascending abscissas.
    /// Intervals that are partly inside are clipped, and their ends are linearly interpolated.
    /// Example: points (0, 0) and (1, 10) with lo 0.5 and hi 1 give end values 5 and 10 and add
    /// 0.5·15·0.5 = 3.75.
    /// </summary>
    private static double BandLimitedIntegral(List<double> times, List<double> series, double lo, double hi, double scale)
    {
        int count = Math.Min(times.Count, series.Count);
        double sum = 0.0;
        for (int i = 1; i < count; i++)
        {
            double left = times[i - 1];
            double right = times[i];
            if (!(right < lo) && !(left > hi))
            {
                double start = Math.Max(left, lo);
                double end = Math.Min(right, hi);
                if (!(end <= start))
                {
                    double leftValue = series[i - 1] * scale;
                    double rightValue = series[i] * scale;
                    double width = right - left;
                    double startValue = ((width > 0.0) ? (leftValue + (rightValue - leftValue) * (start - left) / width) : leftValue);
                    double endValue = ((width > 0.0) ? (leftValue + (rightValue - leftValue) * (end - left) / width) : rightValue);
                    sum += 0.5 * (startValue + endValue) * (end - start);
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Ignored while IsExportEnabled is true. Otherwise a SeismicRecord chosen in the combo box is
    /// selected only if it differs from the current one, so choosing the same item again does
    /// nothing.
    /// </summary>
    private void OnProfileChanged(object? sender, EventArgs e)
    {
        if (IsExportEnabled)
        {
            return;
        }
        if (SpectrumPeriodCombo.SelectedItem is SeismicRecord record && record != selectedRecord)
        {
            SelectDataset(record);
        }
    }

    /// <summary>
    /// Headers are refreshed before the plot is rendered, and the panel is invalidated so it
    /// repaints.
    /// </summary>
    private void OnSettingsChanged(object? sender, EventArgs e)
    {
        RefreshDataGridHeaders();
        RenderPlotIfNeeded();
        plotPanel.Invalidate();
    }

    /// <summary>
    /// Runs the same refresh sequence as OnSettingsChanged.
    /// </summary>
    private void OnLayerChanged(object sender, EventArgs e)
    {
        RefreshDataGridHeaders();
        RenderPlotIfNeeded();
        plotPanel.Invalidate();
    }

    /// <summary>
    /// Shows an error and stops when no record is selected. Otherwise it builds the report line by
    /// line from the record's BackSettings values, each formatted by FormatValue2 between localized
    /// labels, and passes the finished text to AppendStatus.
    /// </summary>
    private void OnReportRequested(object sender, EventArgs e)
    {
        if (selectedRecord == null)
        {
            ShowError(Resources.Messages.NoRecordSelected());
            return;
        }
        HvsrResult r = selectedRecord.BackSettings;
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(Resources.Messages.RecordLabel() + selectedRecord.Name);
        stringBuilder.AppendLine(Resources.Messages.SummaryHeading());
        stringBuilder.AppendLine(Resources.Messages.SummaryColumnHeader());
        stringBuilder.AppendLine(Resources.Messages.BiasLabel() + FormatValue2(r.GetBias()) + Resources.Messages.GainLabel() + FormatValue2(r.GetGain()) + Resources.Messages.LineEnd());
        stringBuilder.AppendLine(Resources.Messages.MinValueLabel() + FormatValue2(r.GetMinValue()) + Resources.Messages.MaxValueLabel() + FormatValue2(r.GetMaxValue()) + Resources.Messages.UnitSuffix());
        stringBuilder.AppendLine(Resources.Messages.ScaleLabel() + FormatValue2(r.GetScale()) + Resources.Messages.UnitSuffix());
        stringBuilder.AppendLine(Resources.Messages.ShiftLabel() + FormatValue2(r.GetShift()) + Resources.Messages.RatioLabel() + FormatValue2(r.GetRatio()) + Resources.Messages.LineEnd());
        stringBuilder.AppendLine(Resources.Messages.ToleranceLabel() + FormatValue2(r.GetTolerance()) + Resources.Messages.DecayLabel() + FormatValue2(r.GetDecay()) + Resources.Messages.LimitLabel() + FormatValue2(r.GetLimit()) + Resources.Messages.LineEnd());
        stringBuilder.AppendLine(Resources.Messages.ExponentLabel() + FormatValue2(r.GetExponent()) + Resources.Messages.CutoffLabel() + FormatValue2(r.GetCutoff()) + Resources.Messages.ClosingSuffix());
        AppendStatus(stringBuilder.ToString());
    }
}
