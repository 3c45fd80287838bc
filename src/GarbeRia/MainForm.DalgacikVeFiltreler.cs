/*
 * Splits a velocity record into a fitted pulse and a residual, and provides the signal helpers
 * this work relies on. AnalyzeSeismicResponse calls BuildFrequencySweep, which runs
 * ComputeSdofPeakResponse over a grid of oscillator periods and picks the period with the largest
 * displacement-velocity product. It then slides Hann-tapered cosine wavelets of that period across
 * the mean-removed velocity with ConvolveValid and keeps the best normalized correlation.
 * ConvolveValid and FindPeakSample multiply spectra of a common length and return through
 * InverseFft2, so FindPeakSample must be given a spectrum already transformed at the size it is
 * told. The other methods build scaled wavelet kernels, taper, filter with cascaded Butterworth
 * sections and remove polynomial trends; every method is static and none keeps state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Fits one Hann-tapered cosine pulse to the velocity record and returns pulse, residual and
    /// fit measures. Three early exits return partial results: a short record, a failed sweep, or a
    /// velocity that is constant after centering. In each, the residual is the whole record and the
    /// pulse is all zeros.
    /// </summary>
    static AnalysisResult AnalyzeSeismicResponse(
        List<double> acceleration,
        List<double> velocity,
        List<double> displacement,
        double timeStep,
        double startTime)
    {
        var offset = new OffsetSubtractor();
        var initial = new AnalysisResult();
        initial.SetTitle(Resources.Messages.BFJ());
        var result = initial;
        // The three series are cut to the shortest of them. With fewer than 64 samples or a
        // non-positive step, the result carries only its title.
        int count = Math.Min(acceleration.Count, Math.Min(velocity.Count, displacement.Count));
        if (count < 64 || timeStep <= 0)
        {
            return result;
        }

        double[] velocityValues = velocity.Take(count).ToArray();
        result.Depths = velocityValues.ToList();
        // This peak absolute velocity is the velocity limit in the constrained pass and the
        // denominator of the residual-peak ratio set later.
        result.SetLeft(velocityValues.Max(static v => Math.Abs(v)));

        // Scaled by 100, the same factor ComputeSdofPeakResponse applies to its outputs, so it can
        // be compared with pulse slopes built from the sweep's pseudo-velocity.
        double peakAcceleration = acceleration.Take(count).Max(static v => Math.Abs(v)) * 100.0;
        double peakDisplacement = displacement.Take(count).Max(static v => Math.Abs(v));
        double duration = (count - 1) * timeStep;
        (List<double> sweepPeriods, List<double> sweepValues, double pulsePeriod, double pseudoVelocity) = BuildFrequencySweep(acceleration.Take(count).ToList(), timeStep);
        result.Times = sweepPeriods;
        result.Frequencies = sweepValues;
        result.SetHeight(pulsePeriod);
        result.SetRotation(pseudoVelocity);

        // A non-positive period or an empty sweep leaves nothing to fit.
        if (pulsePeriod <= 0 || sweepValues.Count == 0)
        {
            result.Velocities = Enumerable.Repeat(0.0, count).ToList();
            result.Amplitudes = velocityValues.ToList();
            return result;
        }

        // Removing the mean makes the correlation below a Pearson-style coefficient, so that a
        // constant offset adds nothing to the match.
        offset.Baseline = velocityValues.Average();
        double[] centered = velocityValues.Select(offset.Subtract).ToArray();
        double centeredEnergy = centered.Sum(v => v * v);
        // A record with no variation would make the correlation normalizer zero.
        if (centeredEnergy <= 1e-20)
        {
            result.Velocities = Enumerable.Repeat(0.0, count).ToList();
            result.Amplitudes = velocityValues.ToList();
            return result;
        }


        double bestCorrelation = double.NegativeInfinity;
        double bestCycles = double.NaN;
        double bestPhaseDegrees = double.NaN;
        double bestAmplitude = double.NaN;
        int bestShift = 0;
        double[] bestWavelet = null!;
        bool usedRelaxedPass = false;
        // The second pass, without peak limits, runs only when the first pass kept no candidate.
        // usedRelaxedPass records which pass produced the winner.
        for (int pass = 0; pass < 2 && bestWavelet is null; pass++)
        {
            bool constrained = pass == 0;
            // Tries window lengths of 1.0 to 6.0 pulse periods in steps of 0.1.
            for (int step = 10; step <= 60; step++)
            {
                double cycles = step / 10.0;
                double windowLength = cycles * pulsePeriod;
                // Window length only grows with step, so the first window longer than the record
                // ends the search.
                if (windowLength > duration + 0.5 * timeStep) break;
                // For cycles = 1, factor = 1 − e^(−0.314) ≈ 0.270, so amplitude ≈ 0.742 ×
                // pseudoVelocity. More cycles raise the factor and lower the amplitude.
                double factor = (1.0 - Math.Exp(-2.0 * Math.PI * cycles * 0.05)) * (1.0 + (cycles - 1.0) * 0.05);
                if (factor <= 1e-12) continue;
                double amplitude = 0.2 * pseudoVelocity / factor;
                // For example, a 1.5 s window with a 0.01 s step gives 151 samples. Windows longer
                // than the record are skipped.
                int length = Math.Max(3, (int)Math.Floor(windowLength / timeStep) + 1);
                if (length > count) continue;

                double halfWidth = 0.5 * windowLength;
                double omega = 2.0 * Math.PI / pulsePeriod;
                double windowOmega = 2.0 * Math.PI / windowLength;
                // The cosine and sine kernels are computed once per window. Any phase φ is then
                // their combination, cos(ωt+φ) = cosφ·cos(ωt) − sinφ·sin(ωt), so each window needs
                // only two FFT correlations.
                var cosKernel = new double[length];
                var sinKernel = new double[length];
                for (int i = 0; i < length; i++)
                {
                    double t = -halfWidth + i * timeStep;
                    double taper = 0.5 * (1.0 + Math.Cos(windowOmega * t));
                    cosKernel[i] = taper * Math.Cos(omega * t);
                    sinKernel[i] = taper * Math.Sin(omega * t);
                }

                // Each output index is a shift; entry s is the dot product of the centered signal
                // starting at sample s with the kernel.
                double[] cosCorrelation = ConvolveValid(centered, cosKernel);
                double[] sinCorrelation = ConvolveValid(centered, sinKernel);
                if (cosCorrelation.Length == 0 || sinCorrelation.Length == 0) continue;
                double cosSum = cosKernel.Sum();
                double sinSum = sinKernel.Sum();
                double cosSquares = cosKernel.Sum(static v => v * v);
                double sinSquares = sinKernel.Sum(static v => v * v);
                double crossSum = 0.0;
                for (int i = 0; i < length; i++) crossSum += cosKernel[i] * sinKernel[i];

                // Phases run from 0 to 355 degrees in steps of 5, giving 72 per window. Each
                // reuses the two correlations above through the identity in the kernel comment.
                for (int phaseDegrees = 0; phaseDegrees < 360; phaseDegrees += 5)
                {
                    double phase = phaseDegrees * Math.PI / 180.0;
                    double cosPhase = Math.Cos(phase);
                    double sinPhase = Math.Sin(phase);
                    double kernelSum = cosPhase * cosSum - sinPhase * sinSum;
                    // The wavelet's sum of squares, expanded from the two kernels, minus its
                    // squared sum over count. A near-zero result means the shape has no usable
                    // variance, and that phase is skipped.
                    double kernelVariance = cosPhase * cosPhase * cosSquares + sinPhase * sinPhase * sinSquares - 2.0 * cosPhase * sinPhase * crossSum - kernelSum * kernelSum / count;
                    if (kernelVariance <= 1e-20) continue;

                    // Rebuilds the phased wavelet sample by sample to measure the pulse it implies
                    // at this amplitude: peak velocity, peak slope and peak running integral.
                    double[] wavelet = new double[length];
                    double pulsePeakVelocity = 0.0, pulsePeakAcceleration = 0.0, pulsePeakDisplacement = 0.0, pulseDisplacement = 0.0, previousValue = 0.0;
                    for (int i = 0; i < length; i++)
                    {
                        double t = -halfWidth + i * timeStep;
                        double windowArgument = windowOmega * t;
                        double taper = 0.5 * (1.0 + Math.Cos(windowArgument));
                        double argument = omega * t + phase;
                        double value = taper * Math.Cos(argument);
                        wavelet[i] = value;
                        double scaled = amplitude * value;
                        pulsePeakVelocity = Math.Max(pulsePeakVelocity, Math.Abs(scaled));
                        // Analytic time derivative of amplitude × taper × cos(argument), used as
                        // the pulse's acceleration.
                        double taperSlope = -0.5 * windowOmega * Math.Sin(windowArgument);
                        double slope = amplitude * (taperSlope * Math.Cos(argument) - taper * omega * Math.Sin(argument));
                        pulsePeakAcceleration = Math.Max(pulsePeakAcceleration, Math.Abs(slope));
                        if (i > 0)
                        {
                            // Trapezoid integration of the scaled pulse, starting from zero at the
                            // window's first sample.
                            pulseDisplacement += 0.5 * (previousValue + scaled) * timeStep;
                            pulsePeakDisplacement = Math.Max(pulsePeakDisplacement, Math.Abs(pulseDisplacement));
                        }
                        previousValue = scaled;
                    }
                    // In the first pass, a phase whose pulse exceeds the record's peak velocity,
                    // acceleration or displacement by more than 1 % is rejected. The 1e-12 floor
                    // keeps a zero peak from rejecting everything by exact comparison.
                    if (constrained && (pulsePeakVelocity > 1.01 * Math.Max(result.GetLeft(), 1e-12) || pulsePeakAcceleration > 1.01 * Math.Max(peakAcceleration, 1e-12) || pulsePeakDisplacement > 1.01 * Math.Max(peakDisplacement, 1e-12)))
                    {
                        continue;
                    }

                    // Dividing by the square roots of both energies bounds the correlation near
                    // the range −1 to 1.
                    double normalizer = Math.Sqrt(centeredEnergy * kernelVariance);
                    for (int shift = 0; shift < Math.Min(cosCorrelation.Length, sinCorrelation.Length); shift++)
                    {
                        double correlation = (cosPhase * cosCorrelation[shift] - sinPhase * sinCorrelation[shift]) / normalizer;
                        // Strict comparison keeps the earliest candidate in loop order on ties:
                        // fewer cycles, then lower phase, then earlier shift. A NaN correlation
                        // never wins.
                        if (correlation > bestCorrelation)
                        {
                            bestCorrelation = correlation; bestCycles = cycles; bestPhaseDegrees = phaseDegrees; bestAmplitude = amplitude; bestShift = shift; bestWavelet = wavelet.ToArray(); usedRelaxedPass = !constrained;
                        }
                    }
                }
            }
        }

        // No candidate survived either pass, so the fit measures are zeroed along with the pulse.
        if (bestWavelet is null || !double.IsFinite(bestCorrelation))
        {
            result.Velocities = Enumerable.Repeat(0.0, count).ToList();
            result.Amplitudes = velocityValues.ToList();
            result.SetWidth(0);
            result.SetScale(0);
            return result;
        }

        // The winning wavelet is scaled and placed at its shift; samples outside the window stay
        // zero.
        var pulse = new double[count];
        for (int i = 0; i < bestWavelet.Length && bestShift + i < count; i++) pulse[bestShift + i] = bestAmplitude * bestWavelet[i];
        var residual = new double[count];
        for (int i = 0; i < count; i++) residual[i] = velocityValues[i] - pulse[i];
        double velocityAbsSum = velocityValues.Sum(static v => Math.Abs(v));
        double residualAbsSum = residual.Sum(static v => Math.Abs(v));
        double pulseAbsSum = pulse.Sum(static v => Math.Abs(v));

        // Peak residual, the ratio of peak residual to peak velocity, and the shares of summed
        // absolute values in the residual and in the pulse. Near-zero velocity falls back to 1.0
        // for the ratios and 0.0 for the pulse share.
        result.SetTop(residual.Max(static v => Math.Abs(v)));
        result.SetRight(result.GetLeft() > 1e-20 ? result.GetTop() / result.GetLeft() : 1.0);
        result.SetBottom(velocityAbsSum > 1e-20 ? residualAbsSum / velocityAbsSum : 1.0);
        result.SetZoom(velocityAbsSum > 1e-20 ? pulseAbsSum / velocityAbsSum : 0.0);
        result.SetWidth(Math.Clamp(bestCorrelation, -1.0, 1.0));
        result.SetScale(result.GetWidth());
        // The clamped correlation is banded: above 0.65 sets IsLocked, and 0.55 to 0.65 inclusive
        // sets the axes flag.
        result.IsLocked = result.GetWidth() > 0.65;
        result.SetShowAxes(result.GetWidth() >= 0.55 && result.GetWidth() <= 0.65);
        result.SetPadding(bestCycles);
        result.SetOpacity(bestPhaseDegrees);
        result.SetSpacing(bestAmplitude);
        // The window length in seconds, for example 2.5 cycles × 0.8 s = 2.0 s.
        result.SetMargin(bestCycles * pulsePeriod);
        result.SetHighlight(usedRelaxedPass);
        // Start and end times of the pulse window on the record's clock, with the end capped at
        // the last sample, and their midpoint.
        result.Frequency = startTime + bestShift * timeStep;
        result.Damping = startTime + Math.Min(count - 1, bestShift + bestWavelet.Length - 1) * timeStep;
        result.Thickness = 0.5 * (result.Frequency + result.Damping);
        result.Velocities = pulse.ToList();
        result.Amplitudes = residual.ToList();
        return result;
    }
    /// <summary>
    /// Sweeps oscillator periods from 0.10 s in steps of 0.01 s. It returns the periods, the
    /// displacement × velocity product at each, and the period and pseudo-velocity of the largest
    /// product. Fewer than three samples or a non-positive step give empty lists and zeros.
    /// </summary>
    static (List<double>, List<double>, double, double) BuildFrequencySweep(List<double> acceleration, double timeStep)
    {
        var periods = new List<double>();
        var values = new List<double>();
        if (acceleration.Count < 3 || timeStep <= 0)
        {
            return (periods, values, 0, 0);
        }

        double duration = (acceleration.Count - 1) * timeStep;
        // The longest period is the record duration, held between 0.1 s and 10 s; a 5.11 s record
        // sweeps 502 periods, 0.10 to 5.11.
        double maxPeriod = Math.Min(10.0, Math.Max(0.1, duration));
        double bestValue = double.NegativeInfinity;
        double bestPeriod = 0, bestPseudoVelocity = 0;
        // An integer counter avoids accumulated rounding in the period, and the 1e-10 margin keeps
        // a period equal to maxPeriod in the sweep.
        for (int step = 10; step * 0.01 <= maxPeriod + 1e-10; step++)
        {
            double period = step * 0.01;
            (double displacement, double velocity, double pseudoVelocity) = ComputeSdofPeakResponse(acceleration, timeStep, period, 0.05);
            double product = displacement * velocity;
            periods.Add(period);
            values.Add(product);
            if (product > bestValue)
            {
                bestValue = product;
                bestPeriod = period;
                bestPseudoVelocity = pseudoVelocity;
            }
        }

        return (periods, values, bestPeriod, bestPseudoVelocity);
    }
    /// <summary>
    /// Integrates a unit-mass damped oscillator driven by the negated ground acceleration, using
    /// Newmark's average-acceleration scheme. It returns peak |displacement|, peak |velocity| and ω
    /// × peak displacement, each multiplied by 100.
    /// </summary>
    static (double, double, double) ComputeSdofPeakResponse(List<double> groundAccMps2, double timeStep, double period, double damping)
    {
        if (groundAccMps2.Count < 2 || timeStep <= 0 || period <= 0)
        {
            return (0, 0, 0);
        }
        double omega = 2.0 * Math.PI / period;
        double stiffness = omega * omega;
        double dampingCoefficient = 2.0 * damping * omega;
        // Each sub-step is at most 2 % of the period; for a 0.01 s step and a 0.1 s period, that
        // gives 5 sub-steps of 0.002 s.
        int subSteps = Math.Max(1, (int)Math.Ceiling(timeStep / (0.02 * period)));
        double subStep = timeStep / subSteps;
        // Newmark constants for β = 1/4 and γ = 1/2 with h = subStep: a1 = 4/h², b1 = 2/h, a2 =
        // 4/h, a3 = 1, b2 = 1 and b3 = 0.
        double a1 = 1.0 / (0.25 * subStep * subStep);
        double b1 = 0.5 / (0.25 * subStep);
        double a2 = 1.0 / (0.25 * subStep);
        double a3 = 1.0;
        double b2 = 1.0;
        double b3 = subStep * 0;
        double effectiveStiffness = stiffness + a1 + b1 * dampingCoefficient;
        // The oscillator starts at rest, so its first acceleration is just the negated ground
        // input.
        double displacement = 0, velocity = 0, accelerationResponse = -groundAccMps2[0], maxDisplacement = 0, maxVelocity = 0;
        for (int i = 1; i < groundAccMps2.Count; i++)
        {
            double previousGround = groundAccMps2[i - 1];
            double currentGround = groundAccMps2[i];
            for (int sub = 1; sub <= subSteps; sub++)
            {
                // Ground acceleration is interpolated linearly between recorded samples at each
                // sub-step.
                double fraction = (double)sub / subSteps;
                double nextDisplacement = (-(previousGround + (currentGround - previousGround) * fraction) + a1 * displacement + a2 * velocity + a3 * accelerationResponse + dampingCoefficient * (b1 * displacement + b2 * velocity + b3 * accelerationResponse)) / effectiveStiffness;
                double nextAcceleration = a1 * (nextDisplacement - displacement) - a2 * velocity - a3 * accelerationResponse;
                double nextVelocity = velocity + subStep * (0.5 * accelerationResponse + 0.5 * nextAcceleration);
                displacement = nextDisplacement; velocity = nextVelocity; accelerationResponse = nextAcceleration;
                maxDisplacement = Math.Max(maxDisplacement, Math.Abs(displacement));
                maxVelocity = Math.Max(maxVelocity, Math.Abs(velocity));
            }
        }

        return (maxDisplacement * 100.0, maxVelocity * 100.0, omega * maxDisplacement * 100.0);
    }
    /// <summary>
    /// Cross-correlates signal with kernel at every shift where the kernel fits fully; entry s is Σ
    /// signal[s+m]·kernel[m], giving signal.Length − kernel.Length + 1 values. An empty input, or a
    /// kernel longer than the signal, returns an empty array.
    /// </summary>
    static double[] ConvolveValid(double[] signal, double[] kernel)
    {
        if (signal.Length == 0 || kernel.Length == 0 || kernel.Length > signal.Length)
        {
            return Array.Empty<double>();
        }

        // Padding to at least the full linear-convolution length keeps the FFT's circular wrap out
        // of the kept samples; for example, 1000 + 151 − 1 = 1150 pads to 2048.
        int size = NextPowerOfTwo(signal.Length + kernel.Length - 1);
        Complex[] signalSpectrum = ToComplexArray(signal, size);
        var kernelSpectrum = new Complex[size];
        // Reversing the kernel turns the FFT convolution into correlation.
        for (int i = 0; i < kernel.Length; i++)
        {
            kernelSpectrum[i] = new Complex(kernel[kernel.Length - 1 - i], 0);
        }

        FftInPlace(kernelSpectrum);
        var product = new Complex[size];
        for (int i = 0; i < size; i++)
        {
            product[i] = signalSpectrum[i] * kernelSpectrum[i];
        }

        InverseFft2(product);
        int outputLength = signal.Length - kernel.Length + 1;
        var output = new double[outputLength];
        // The first kernel.Length − 1 outputs of the full convolution are partial overlaps and are
        // dropped.
        int offset = kernel.Length - 1;
        for (int i = 0; i < outputLength; i++)
        {
            output[i] = product[i + offset].Real;
        }

        return output;
    }
    /// <summary>
    /// Tries each scale, clamped to at least 1, as a resampled smoothing kernel over the whole
    /// signal. It returns the scale, position, signed value and list index of the largest absolute
    /// response. scales must be non-empty; on equal magnitudes the earlier scale is kept.
    /// </summary>
    static (int, int, double, int) FindBestFilterIndex(Complex[] spectrum, int size, int count, double[] baseKernel, List<int> scales)
    {
        int bestScale = scales[0];
        int bestPosition = 0;
        int bestIndex = 0;
        double bestValue = 0;
        double bestMagnitude = double.NegativeInfinity;
        for (int i = 0; i < scales.Count; i++)
        {
            int scale = Math.Max(1, scales[i]);
            (int position, double value) = FindPeakSample(spectrum, size, count, BuildSmoothingKernel(baseKernel, scale), 0, count - 1);
            double magnitude = Math.Abs(value);
            if (magnitude > bestMagnitude)
            {
                bestMagnitude = magnitude;
                bestScale = scale;
                bestPosition = position;
                bestValue = value;
                bestIndex = i;
            }
        }

        return (bestScale, bestPosition, bestValue, bestIndex);
    }

    /// <summary>
    /// Correlates the transformed signal with kernel and returns the position in [start, end] with
    /// the largest absolute response and its signed value. Positions whose aligned sample falls
    /// outside the product are skipped; if all are skipped, start and 0 come back.
    /// </summary>
    static (int, double) FindPeakSample(Complex[] spectrum, int size, int count, double[] kernel, int start, int end)
    {
        var kernelSpectrum = new Complex[size];
        for (int i = 0; i < kernel.Length; i++)
        {
            kernelSpectrum[i] = new Complex(kernel[kernel.Length - 1 - i], 0);
        }

        FftInPlace(kernelSpectrum);
        var product = new Complex[size];
        for (int i = 0; i < size; i++)
        {
            product[i] = spectrum[i] * kernelSpectrum[i];
        }

        InverseFft2(product);
        // The sample index is offset so the kernel's centre tap, (length − 1)/2, lines up with
        // position, the same centre AddScaledKernel uses.
        int center = (kernel.Length - 1) / 2;
        // count must be at least 1, because Math.Clamp throws when its maximum is below its
        // minimum.
        start = Math.Clamp(start, 0, count - 1);
        end = Math.Clamp(end, start, count - 1);
        int bestPosition = start;
        double bestValue = 0;
        double bestMagnitude = double.NegativeInfinity;
        for (int position = start; position <= end; position++)
        {
            int sample = position + kernel.Length - 1 - center;
            if (sample < 0 || sample >= product.Length)
            {
                continue;
            }

            double value = product[sample].Real;
            double magnitude = Math.Abs(value);
            if (magnitude > bestMagnitude)
            {
                bestMagnitude = magnitude;
                bestValue = value;
                bestPosition = position;
            }
        }

        return (bestPosition, bestValue);
    }
    /// <summary>
    /// Zero-pads or truncates values to size, then transforms them in place through FftInPlace.
    /// </summary>
    static Complex[] ToComplexArray(double[] values, int size)
    {
        var result = new Complex[size];
        for (int i = 0; i < values.Length && i < size; i++)
        {
            result[i] = new Complex(values[i], 0);
        }

        FftInPlace(result);
        return result;
    }
    /// <summary>
    /// Gets the inverse from the forward routine by conjugating the input and the output and
    /// dividing by the length.
    /// </summary>
    static void InverseFft2(Complex[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = Complex.Conjugate(data[i]);
        }

        FftInPlace(data);
        double scale = 1.0 / data.Length;
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = Complex.Conjugate(data[i]) * scale;
        }
    }
    /// <summary>
    /// Returns the smallest power of two not below value, and 1 for values of 1 or less. When
    /// doubling overflows int, it returns 2^30.
    /// </summary>
    static int NextPowerOfTwo(int value)
    {
        int result = 1;
        while (result < value && result > 0) result <<= 1;
        return result <= 0 ? 1073741824 : result;
    }
    /// <summary>
    /// Builds a kernel from an eight-tap low-pass table and its mirrored high-pass. The kernel
    /// starts as half the high-pass; each level past the first zero-upsamples it and convolves it
    /// with the low-pass scaled by √2. Lengths grow 8, 22, 50; levels of 1 or less return the
    /// first.
    /// </summary>
    static double[] BuildWaveletKernel(int levels)
    {
        double[] lowPass =
        [
            0.2303778133088964, 0.7148465705529155, 0.6308807679298587, -0.02798376941685985,
            -0.1870348117188811, 0.03084138183556076, 0.0328830116668852, -0.01059740178506903
        ];
        var highPass = new double[lowPass.Length];
        for (int i = 0; i < lowPass.Length; i++)
        {
            // The high-pass is the reversed low-pass with every other sign flipped.
            highPass[i] = ((i & 1) == 0 ? 1.0 : -1.0) * lowPass[lowPass.Length - 1 - i];
        }

        double[] kernel = highPass.Select(static v => v * 0.5).ToArray();
        for (int i = 0; i < levels - 1; i++)
        {
            kernel = ConvolveFull(UpsampleWithZeros(kernel), lowPass.Select(static v => v * Math.Sqrt(2.0)).ToArray());
        }
        return kernel;
    }
    /// <summary>
    /// Inserts a zero between neighbours, so [a, b, c] becomes [a, 0, b, 0, c] of length 2n − 1.
    /// </summary>
    static double[] UpsampleWithZeros(double[] values)
    {
        if (values.Length == 0)
        {
            return Array.Empty<double>();
        }

        var result = new double[values.Length * 2 - 1];
        for (int i = 0; i < values.Length; i++)
        {
            result[2 * i] = values[i];
        }
        return result;
    }
    /// <summary>
    /// Direct full convolution of length first + second − 1, costing first × second
    /// multiplications.
    /// </summary>
    static double[] ConvolveFull(double[] first, double[] second)
    {
        double[] result = new double[first.Length + second.Length - 1];
        for (int i = 0; i < first.Length; i++)
        {
            for (int j = 0; j < second.Length; j++)
            {
                result[i + j] += first[i] * second[j];
            }
        }

        return result;
    }
    /// <summary>
    /// Uses the same length rule as BuildSmoothingKernel: a 50-tap kernel at scale 4 gives ceil(49
    /// × 0.0625 × 4) + 1 = 14.
    /// </summary>
    static int EstimateKernelLength(double[] kernel, int scale)
    {
        const double step = 0.0625;
        double support = (kernel.Length - 1) * step;
        return Math.Max(3, (int)Math.Ceiling(support * scale) + 1);
    }
    /// <summary>
    /// Stretches kernel by linear interpolation so that output sample i reads base position
    /// 16·i/scale; at scale 16 the base taps are copied one to one. Positions past the last tap
    /// become zero. The result is rescaled to unit energy unless its energy is near zero.
    /// </summary>
    static double[] BuildSmoothingKernel(double[] kernel, int scale)
    {
        const double step = 0.0625;
        double support = (kernel.Length - 1) * step;
        int length = Math.Max(3, (int)Math.Ceiling(support * scale) + 1);
        var result = new double[length];
        for (int i = 0; i < length; i++)
        {
            double position = (double)i / scale / step;
            int index = (int)Math.Floor(position);
            double fraction = position - index;
            double value = index < 0 || index >= kernel.Length ? 0 : index == kernel.Length - 1 ? kernel[index] : kernel[index] * (1 - fraction) + kernel[index + 1] * fraction;
            result[i] = value / Math.Sqrt(scale);
        }

        // This normalization cancels the earlier 1/√scale factor whenever it runs, so responses at
        // different scales stay comparable.
        double norm = Math.Sqrt(result.Sum(static v => v * v));
        if (norm > 1e-20)
        {
            for (int i = 0; i < result.Length; i++)
            {
                result[i] /= norm;
            }
        }
        return result;
    }
    /// <summary>
    /// Adds amplitude × kernel into target, centred on center, dropping taps that fall outside
    /// target.
    /// </summary>
    static void AddScaledKernel(double[] target, double[] kernel, int center, double amplitude)
    {
        int half = (kernel.Length - 1) / 2;
        int start = center - half;
        for (int i = 0; i < kernel.Length; i++)
        {
            int index = start + i;
            if (index >= 0 && index < target.Length)
            {
                target[index] += amplitude * kernel[i];
            }
        }
    }
    /// <summary>
    /// Returns the time at which the running sum of squares first reaches fraction of the total
    /// energy. For [1, 2, 2] and 0.5 the threshold is 4.5; the running sum reaches 5 at index 1, so
    /// the result is one time step. Zero total energy returns 0.
    /// </summary>
    static double ComputeEnergyTime(double[] values, double timeStep, double fraction)
    {
        double total = values.Sum(static v => v * v);
        if (total <= 0)
        {
            return 0;
        }

        double threshold = Math.Clamp(fraction, 0.0, 1.0) * total;
        double cumulative = 0.0;
        for (int i = 0; i < values.Length; i++)
        {
            cumulative += values[i] * values[i];
            if (cumulative >= threshold)
            {
                return i * timeStep;
            }
        }
        return (values.Length - 1) * timeStep;
    }
    /// <summary>
    /// Applies raised-cosine ramps in place at both ends, with the outermost samples weighted zero.
    /// For 100 values at fraction 0.05, five weights run 0, 0.095, 0.345, 0.655, 0.905. Ramps are
    /// capped at half the length, so a single value is left unchanged.
    /// </summary>
    static void ApplyTaperWindow(List<double> values, double fraction)
    {
        int taperLength = Math.Min(values.Count / 2, Math.Max(1, (int)Math.Round(values.Count * fraction)));
        for (int i = 0; i < taperLength; i++)
        {
            double weight = 0.5 * (1.0 - Math.Cos(Math.PI * i / taperLength));
            values[i] *= weight;
            values[values.Count - 1 - i] *= weight;
        }
    }
    /// <summary>
    /// Packs the filter settings into FilterOptions and runs ApplyFilters on a copy of values. The
    /// sample rate 1/timeStep goes into Magnitude.
    /// </summary>
    static List<double> ApplyButterworthBandFilter(List<double> values, double timeStep, int filterType, double lowCut, double highCut, int order, bool zeroPhase)
    {
        FilterOptions options = default;
        options.Index = filterType;
        options.MagnitudeTop = lowCut;
        options.Kind = order;
        options.Distance = highCut;
        options.Magnitude = 1.0 / timeStep;

        double nyquist = options.Magnitude / 2;
        // Both cut-offs are kept between 1e-6 and 99.9 % of Nyquist; a 0.01 s step allows up to
        // 49.95.
        options.MagnitudeTop = Math.Clamp(options.MagnitudeTop, 1e-6, nyquist * 0.999);
        options.Distance = Math.Clamp(options.Distance, 1e-6, nyquist * 0.999);
        // When filterType is 2 and the low cut is not below the high cut, the input is returned as
        // an unfiltered copy.
        if (options.MagnitudeTop >= options.Distance && options.Index == 2)
        {
            return new List<double>(values);
        }

        options.Kind = Math.Clamp(options.Kind, 1, 10);
        var filtered = ApplyFilters(new List<double>(values), ref options);
        // Filtering the reversed output again and reversing back cancels the phase shift and
        // squares the magnitude response.
        if (zeroPhase)
        {
            filtered.Reverse();
            filtered = ApplyFilters(filtered, ref options);
            filtered.Reverse();
        }

        return filtered;
    }
    /// <summary>
    /// Q of the index-th second-order section of an order-n Butterworth filter; order 4 gives 1.307
    /// and 0.541.
    /// </summary>
    static double ComputePoleReciprocal(int order, int index)
    {
        return 1.0 / (2.0 * Math.Sin(Math.PI * (2.0 * index + 1.0) / (2.0 * order)));
    }
    /// <summary>
    /// Chains order/2 biquads with Butterworth Q values, plus one first-order stage when order is
    /// odd. Order 0 returns the same list instance.
    /// </summary>
    static List<double> ApplyCascadedBiquads(List<double> values, double sampleRate, double cutoff, bool highPass, int order)
    {
        List<double> result = values;
        for (int i = 0; i < order / 2; i++)
        {
            result = ApplyBiquadSection(result, sampleRate, cutoff, highPass, ComputePoleReciprocal(order, i));
        }

        if (order % 2 == 1)
        {
            result = ApplyFirstOrderFilter(result, sampleRate, cutoff, highPass);
        }

        return result;
    }
    /// <summary>
    /// Runs one normalized second-order low- or high-pass section in direct form. It returns a new
    /// list the length of values.
    /// </summary>
    static List<double> ApplyBiquadSection(List<double> values, double sampleRate, double cutoff, bool highPass, double quality)
    {
        double angularFrequency = 2.0 * Math.PI * cutoff / sampleRate;
        double cosine = Math.Cos(angularFrequency);
        double alpha = Math.Sin(angularFrequency) / (2.0 * quality);
        double b0 = highPass ? (1.0 + cosine) / 2.0 : (1.0 - cosine) / 2.0;
        double b1 = highPass ? -(1.0 + cosine) : 1.0 - cosine;
        double b2 = b0;
        double a0 = 1.0 + alpha;
        double a1 = -2.0 * cosine;
        double a2 = 1.0 - alpha;
        b0 /= a0;
        b1 /= a0;
        b2 /= a0;
        a1 /= a0;
        a2 /= a0;

        var output = new List<double>(new double[values.Count]);
        double first = values.Count > 0 ? values[0] : 0;
        // The history is preset to the steady state of a signal that had always equalled its first
        // sample. The DC gain is 1 for low-pass and 0 for high-pass, so the output starts without
        // a step transient.
        double denominator = 1.0 + a1 + a2;
        double dcGain = Math.Abs(denominator) > 1e-30 ? (b0 + b1 + b2) / denominator : 0;
        if (!double.IsFinite(dcGain))
        {
            dcGain = 0;
        }

        double x1 = first;
        double x2 = first;
        double y1 = dcGain * first;
        double y2 = dcGain * first;
        for (int i = 0; i < values.Count; i++)
        {
            double y = b0 * values[i] + b1 * x1 + b2 * x2 - a1 * y1 - a2 * y2;
            output[i] = y;
            x2 = x1;
            x1 = values[i];
            y2 = y1;
            y1 = y;
        }

        return output;
    }
    /// <summary>
    /// One-pole stage from the bilinear transform with prewarped tan(π·cutoff/rate), started in
    /// steady state on the first sample like the biquad.
    /// </summary>
    static List<double> ApplyFirstOrderFilter(List<double> values, double sampleRate, double cutoff, bool highPass)
    {
        double warped = Math.Tan(Math.PI * cutoff / sampleRate);
        double norm = 1.0 + warped;
        double b0 = highPass ? 1.0 / norm : warped / norm;
        double b1 = highPass ? -1.0 / norm : warped / norm;
        double a1 = (warped - 1.0) / norm;
        var output = new List<double>(new double[values.Count]);
        double first = values.Count > 0 ? values[0] : 0;
        double denominator = 1.0 + a1;
        double dcGain = Math.Abs(denominator) > 1e-30 ? (b0 + b1) / denominator : 0;
        if (!double.IsFinite(dcGain))
        {
            dcGain = 0;
        }

        double x1 = first;
        double y1 = dcGain * first;
        for (int i = 0; i < values.Count; i++)
        {
            double y = b0 * values[i] + b1 * x1 - a1 * y1;
            output[i] = y;
            x1 = values[i];
            y1 = y;
        }

        return output;
    }
    /// <summary>
    /// Fits a least-squares polynomial of the given degree against time and returns values minus
    /// the fit. Degree below zero fits a constant. coefficients are in normalized time, not in the
    /// original time units.
    /// </summary>
    static List<double> FitPolynomialDetrend(List<double> values, List<double> times, int degree, out double[] coefficients)
    {
        int count = Math.Min(values.Count, times.Count);
        int terms = Math.Max(1, degree + 1);
        if (count == 0)
        {
            coefficients = new double[terms];
            return new List<double>(values);
        }

        double start = times[0];
        double end = times[count - 1];
        double center = 0.5 * (start + end);
        double halfSpan = 0.5 * (end - start);
        // Times are mapped onto −1 … 1 about their midpoint to keep the power sums well scaled;
        // for 0 to 10 s, 0 maps to −1 and 10 to 1. A zero, negative or non-finite span falls back
        // to 1.
        if (!(halfSpan > 0) || !double.IsFinite(halfSpan))
        {
            halfSpan = 1.0;
        }

        var normalized = new double[count];
        for (int i = 0; i < count; i++)
        {
            normalized[i] = (times[i] - center) / halfSpan;
        }

        // powerSums[k] = Σx^k up to twice the degree and rightHandSide[k] = Σy·x^k, which fill the
        // normal-equation matrix entry by entry as powerSums[row + column].
        double[] powerSums = new double[2 * (terms - 1) + 1];
        double[] rightHandSide = new double[terms];
        for (int i = 0; i < count; i++)
        {
            double power = 1.0;
            for (int k = 0; k < powerSums.Length; k++)
            {
                powerSums[k] += power;
                if (k < terms)
                {
                    rightHandSide[k] += values[i] * power;
                }
                power *= normalized[i];
            }
        }

        var matrix = new double[terms, terms];
        for (int row = 0; row < terms; row++)
        {
            for (int column = 0; column < terms; column++)
            {
                matrix[row, column] = powerSums[row + column];
            }
        }

        // A singular system falls back to a constant trend at the mean.
        coefficients = SolveLinearSystem(matrix, rightHandSide, out bool singular);
        if (singular)
        {
            double mean = 0.0;
            for (int i = 0; i < count; i++)
            {
                mean += values[i];
            }
            mean /= count;
            coefficients = new double[terms];
            coefficients[0] = mean;
        }

        var result = new List<double>(values.Count);
        for (int i = 0; i < values.Count; i++)
        {
            // Values beyond the last time use the final time sample's position.
            double x = i < count ? normalized[i] : (times[Math.Min(i, times.Count - 1)] - center) / halfSpan;
            double trend = 0.0;
            double power = 1.0;
            for (int k = 0; k < coefficients.Length; k++)
            {
                trend += coefficients[k] * power;
                power *= x;
            }

            result.Add(values[i] - trend);
        }

        return result;
    }
    /// <summary>
    /// Overload that drops the singular flag.
    /// </summary>
    static double[] SolveLinearSystem(double[,] matrix, double[] rightHandSide)
    {
        return SolveLinearSystem(matrix, rightHandSide, out _);
    }
}
