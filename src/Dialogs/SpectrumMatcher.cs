/*
 * Reshapes a ground acceleration record so that its response spectrum fits a scaled target
 * spectrum within limits on the largest and mean relative error. Spectrum values come from
 * ResponseSpectra.ComputeResponseSpectrum at one damping. MatchSpectrum drives the work. It builds
 * a logarithmic fit grid and a wider exponential correction grid. On each iteration it finds each
 * correction period's oscillator peak time and centres a Gaussian or two-sided exponential cosine
 * wavelet so that the wavelet's own response peak lands there, padding leading zeros when a
 * wavelet would start too early. Forward differences give a sensitivity matrix,
 * SolveRegularizedLeastSquares (through the Jacobi ComputeEigenDecomposition) turns residuals into
 * wavelet amplitudes, and a halving line search accepts or rejects the summed correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Messages = GarbeRia.Resources.Messages;

namespace Dialogs
{
    /// <summary>
    /// The class has no mutable fields. The shift cache, the working record and the best record all
    /// live inside a single MatchSpectrum call, and the result is packed into an OptimizationModel.
    /// </summary>
    internal static class SpectrumMatcher
    {
        private const double _gCmS2 = 9.807;

            /// <summary>
            /// Both tests are inclusive, with 1e-12 slack against rounding, so a max error of
            /// exactly 5.0 passes a limit of 5.0. Callers pass MaxRelative first and MeanRelative
            /// second, matching the parameter order.
            /// </summary>
            public static bool IsBelowBounds(double maxRelative, double meanRelative, double maxLimit, double meanLimit) {
                return maxRelative <= maxLimit + 1e-12 && meanRelative <= meanLimit + 1e-12;
            }

            /// <summary>
            /// aa picks which of two resource strings leads. ab and ac are each formatted with the
            /// same resource format and provider ad, then joined with fixed resource pieces between
            /// and after them.
            /// </summary>
            public static string FormatPair(bool aa, double ab, double ac, IFormatProvider ad) {
                return (aa ? Messages.cm() : Messages.cM()) + Messages.cN() + ab.ToString(Messages.cK(), ad) + Messages.cn() + ac.ToString(Messages.cK(), ad) + Messages.cO();
            }

            /// <summary>
            /// Used as a floor so that no grid period is shorter than four sample intervals; dt
            /// 0.01 gives 0.04.
            /// </summary>
            public static double Quadruple(double value) {
                return 4.0 * value;
            }

            /// <summary>
            /// Log-spaced periods from max(minPeriod, 4·dt) to maxPeriod, plus breakpoints strictly inside, all
            /// rounded to 10 decimals so equal values merge. The count is ceil(decades·max(5, pointsPerDecade))
            /// + 1, capped at max(10, maxCount); 0.05 to 4 with pointsPerDecade 10 spans 1.903 decades and gives 21
            /// points. The grid is empty when maxPeriod does not exceed the start.
            /// </summary>
            public static List<double> BuildBreakpointGrid(double minPeriod, double maxPeriod, double dt, int pointsPerDecade, int maxCount, IEnumerable<double> kirilmaNoktalari = null) {
                // Example: minPeriod 0.02 with dt 0.01 starts the grid at 0.04, not 0.02.
                double start = Math.Max(minPeriod, Quadruple(dt));
                // A sorted set both orders the periods and drops duplicates. Combined with
                // rounding to 10 decimals, grid points and breakpoints that differ only by
                // floating noise collapse into one entry.
                SortedSet<double> sortedSet = new SortedSet<double>();
                // The negated comparison also returns an empty grid when maxPeriod is NaN.
                if (!(maxPeriod > start)) {
                    return sortedSet.ToList();
                }

                int perDecade = Math.Max(5, pointsPerDecade);
                double decades = Math.Log10(maxPeriod / start);
                // The floor of 2 keeps count − 1 non-zero in the exponent below. Example: 0.04 to
                // 0.4 is one decade, and pointsPerDecade 3 is raised to 5, giving 6 points.
                int count = Math.Max(2, (int)Math.Ceiling(decades * perDecade) + 1);
                // The cap never drops below 10, so maxCount 3 still allows up to 10 points.
                count = Math.Min(count, Math.Max(10, maxCount));
                for (int i = 0; i < count; i++) {
                    // The exponent runs from 0 to 1, so the first point is start and the last is
                    // maxPeriod, up to rounding.
                    sortedSet.Add(Math.Round(start * Math.Pow(maxPeriod / start, (double)i / (double)(count - 1)), 10));
                }

                if (kirilmaNoktalari != null) {
                    foreach (double item in kirilmaNoktalari) {
                        // Breakpoints within 1e-10 of either end are skipped, because the ends
                        // themselves are added below.
                        if (item > start + 1E-10 && item < maxPeriod - 1E-10) {
                            sortedSet.Add(Math.Round(item, 10));
                        }
                    }
                }

                // Re-adding the rounded ends guarantees both are present. The set absorbs them if
                // the loop already produced the same values.
                sortedSet.Add(Math.Round(start, 10));
                sortedSet.Add(Math.Round(maxPeriod, 10));
                return sortedSet.ToList();
            }

            /// <summary>
            /// Periods with natural-log step logStep (floored at 0.001) from max(minPeriod, 4·dt) to maxPeriod, ends
            /// included and unrounded. The count is floor(ln ratio / logStep) + 1, clamped to 2..max(2,
            /// maxCount); 0.05 to 4 with step 0.1 gives 44 points.
            /// </summary>
            public static List<double> BuildExponentialGrid(double minPeriod, double maxPeriod, double dt, double logStep, int maxCount) {
                double start = Math.Max(minPeriod, Quadruple(dt));
                List<double> list = new List<double>();
                // Also empty when maxPeriod is NaN or not above the floored start.
                if (!(maxPeriod > start)) {
                    return list;
                }

                double logRatio = Math.Log(maxPeriod / start);
                // The 0.001 floor keeps a zero or negative logStep from dividing by zero or
                // yielding a negative count.
                int count = (int)Math.Floor(logRatio / Math.Max(0.001, logStep)) + 1;
                // Math.Clamp throws when its minimum exceeds its maximum, which the inner
                // Math.Max(2, maxCount) prevents.
                count = Math.Clamp(count, 2, Math.Max(2, maxCount));
                for (int i = 0; i < count; i++) {
                    // The spacing actually used is logRatio/(count − 1), not logStep. For 0.05 to
                    // 4, ln 80 is 4.382 and step 0.1 floors to 43, so 44 points are spaced
                    // 4.382/43 = 0.1019 apart.
                    list.Add(start * Math.Exp(logRatio * (double)i / (double)(count - 1)));
                }

                return list;
            }

            /// <summary>
            /// targets holds the targets and values the computed values, compared over the shorter length. Relative
            /// errors are percentages, and targets at or below 1e-12 are skipped there but still
            /// add to SumSquared. Target 0.5 with value 0.55 gives 10. Averages are zero when no
            /// target counts.
            /// </summary>
            public static (double SumSquared, double RmsAbsolute, double RmsRelative, double MeanRelative, double MaxRelative) ComputeErrorMetrics(IReadOnlyList<double> targets, IReadOnlyList<double> values) {
                // Extra entries in the longer list are ignored. Two empty lists give all zeros.
                int count = Math.Min(targets.Count, values.Count);
                double sumSquared = 0.0;
                double sumSquaredRelative = 0.0;
                double sumRelative = 0.0;
                double maxRelative = 0.0;
                int relativeCount = 0;
                for (int i = 0; i < count; i++) {
                    double error = values[i] - targets[i];
                    sumSquared += error * error;
                    // Only targets above 1e-12 take part in the relative error and in
                    // relativeCount, so a zero target cannot divide by zero.
                    if (targets[i] > 1E-12) {
                        double relativeError = Math.Abs(error) / targets[i] * 100.0;
                        sumSquaredRelative += relativeError * relativeError;
                        sumRelative += relativeError;
                        maxRelative = Math.Max(maxRelative, relativeError);
                        relativeCount++;
                    }
                }

                // Worked case: targets [0.5, 0] with values [0.55, 0.1]. sumSquared is 0.0025 +
                // 0.01 = 0.0125 and relativeCount is 1, so RmsAbsolute is √0.0125 = 0.118, while
                // MeanRelative, RmsRelative and MaxRelative are all 10.
                return (sumSquared, (relativeCount > 0) ? Math.Sqrt(sumSquared / (double)relativeCount) : 0.0, (relativeCount > 0) ? Math.Sqrt(sumSquaredRelative / (double)relativeCount) : 0.0, (relativeCount > 0) ? (sumRelative / (double)relativeCount) : 0.0, maxRelative);
            }

            /// <summary>
            /// Every spectrum evaluation in the class goes through here. The returned list is
            /// indexed like periods.
            /// </summary>
            private static List<double> ComputeSpectrum(double[] input, double dt, IReadOnlyList<double> periods, double dampingPercent) {
                return ResponseSpectra.ComputeResponseSpectrum(input, dt, periods, dampingPercent);
            }

            /// <summary>
            /// Returns the adjusted record and fit statistics. It throws InvalidOperationException
            /// for fewer than two samples, a dt that is not positive, or a fit grid with fewer than
            /// two periods. Cancellation is checked once per iteration and surfaces as
            /// OperationCanceledException.
            /// </summary>
            public static OptimizationModel MatchSpectrum(IReadOnlyList<double> acceleration, double dt, Func<double, double> targetSpectrum, double minPeriod, double maxPeriod, double dampingPercent, OptimizerSettings settings, IEnumerable<double> hedefKirilmaNoktalari = null, CancellationToken cancellationToken = default(CancellationToken)) {
                // Targets are scaled by settings.InitialStep, and all fit errors are measured against
                // the scaled values.
                Func<double, double> evaluateScaled = (double period) => targetSpectrum(period) * settings.InitialStep;
                // evaluateScaled is used only on the fit grid, whose periods already lie within
                // [minPeriod, maxPeriod]. The clamped form is needed for the correction grid,
                // which can extend past both ends.
                Func<double, double> evaluateClamped = (double period) => targetSpectrum(Math.Clamp(period, minPeriod, maxPeriod)) * settings.InitialStep;
                // The lambdas above are only created, not called, so this check still runs before
                // any target lookup. Writing !(dt > 0.0) also rejects NaN.
                if (acceleration.Count < 2 || !(dt > 0.0)) {
                    throw new InvalidOperationException(Messages.co());
                }

                // The fit grid carries every reported error. settings.WarmupCount serves as the
                // points per decade, MaxEvaluations as the point cap, and the target breakpoints
                // are merged in.
                List<double> periods = BuildBreakpointGrid(minPeriod, maxPeriod, dt, settings.WarmupCount, settings.MaxEvaluations, hedefKirilmaNoktalari);
                // Fewer than two periods means maxPeriod does not exceed max(minPeriod, 4·dt). The
                // message includes 4·dt.
                if (periods.Count < 2) {
                    throw new InvalidOperationException(Messages.cP() + Quadruple(dt).ToString(Messages.Cw()) + Messages.cp());
                }

                // With UseCache, the correction grid reaches beyond [minPeriod, maxPeriod] by
                // exp(Offset·LearningRate) at each end, that is Offset log steps. Offset 2 with
                // step 0.1 widens by 1.221. evaluateClamped holds the target flat outside the
                // range.
                double gridWidening = (settings.UseCache
                    ? Math.Exp(settings.Offset * settings.LearningRate)
                    : 1.0);
                // Each correction period gets one wavelet. LearningRate is the natural-log step
                // and PopulationSize the cap. The lower end is still floored at 4·dt, so widening
                // below that floor has no effect.
                List<double> correctionPeriods = BuildExponentialGrid(minPeriod / gridWidening, maxPeriod * gridWidening, dt, settings.LearningRate, settings.PopulationSize);
                double[] targets = periods.Select(evaluateScaled).ToArray();
                double[] correctionTargets = correctionPeriods.Select(evaluateClamped).ToArray();
                // MaxStep and MinStep act as the limits on the max and mean relative error, both
                // in percent like ComputeErrorMetrics.
                double maxErrorLimit = settings.MaxStep;
                double meanErrorLimit = settings.MinStep;

                // Item5 is MaxRelative and Item4 is MeanRelative. A fit inside both limits beats
                // any fit outside them. Otherwise the worse of the two limit ratios decides. With
                // limits 10 and 5, a candidate at max 12, mean 4 scores 1.2 and beats a reference
                // at max 15, mean 3, which scores 1.5.
                bool IsBetterThan((double, double, double, double, double) candidate, (double, double, double, double, double) reference) {
                    bool candidateInside = IsBelowBounds(candidate.Item5, candidate.Item4, maxErrorLimit, meanErrorLimit);
                    bool referenceInside = IsBelowBounds(reference.Item5, reference.Item4, maxErrorLimit, meanErrorLimit);
                    if (candidateInside != referenceInside) {
                        return candidateInside;
                    }

                    // The 1e-9 floor keeps a zero limit from dividing by zero.
                    double candidateScore = Math.Max(candidate.Item5 / Math.Max(1E-09, maxErrorLimit), candidate.Item4 / Math.Max(1E-09, meanErrorLimit));
                    double referenceScore = Math.Max(reference.Item5 / Math.Max(1E-09, maxErrorLimit), reference.Item4 / Math.Max(1E-09, meanErrorLimit));
                    // The 1e-12 margin makes ties keep the reference.
                    return candidateScore < referenceScore - 1E-12;
                }

                // ToArray copies, so the caller's acceleration list is never written.
                double[] workingRecord = acceleration.ToArray();
                // Shifts depend on period, damping, dt and kernel type. Damping and dt are fixed
                // for the call, so entries stay valid across iterations.
                Dictionary<long, double> shiftCache = new Dictionary<long, double>();
                double paddingTime = 0.0;
                int restartCount = 0;
                int lastIteration = 0;
                string statusLabel = Messages.cQ();
                // The unmodified record's errors are reported as Objective and LowerBound in the
                // result.
                var initialFit = ComputeErrorMetrics(targets, ComputeSpectrum(workingRecord, dt, periods, dampingPercent));
                var currentFit = initialFit;
                int fallbackCount = 0;
                // If the input already meets both limits, the loop never runs and the record comes
                // back unchanged.
                bool withinLimits = IsBelowBounds(initialFit.MaxRelative, initialFit.MeanRelative, maxErrorLimit, meanErrorLimit);
                if (withinLimits) {
                    statusLabel = Messages.cq();
                }

                // BatchSize 0 gives 2, raised to 3. BatchSize 12 gives 5. BatchSize 40 gives 12,
                // capped at 8.
                int maxHalvings = Math.Clamp(2 + settings.BatchSize / 4, 3, 8);
                // bestRecord aliases workingRecord until a better fit is found. The padding step
                // and the final revert both compare the two by reference.
                double[] bestRecord = workingRecord;
                var bestFit = initialFit;
                // DegenerateLimit bounds the iteration count. The loop also ends once the limits
                // are met or when no step is accepted.
                for (int i = 1; i <= settings.DegenerateLimit && !withinLimits; i++) {
                    cancellationToken.ThrowIfCancellationRequested();
                    int count = correctionPeriods.Count;
                    double[] centreTimes = new double[count];
                    double maxLead = 0.0;
                    for (int j = 0; j < count; j++) {
                        double gamma = correctionPeriods[j];
                        // Peak times are taken from the current working record, so the wavelet
                        // positions move as the record changes.
                        double peakTime = ComputePeakTime(workingRecord, dt, gamma, dampingPercent);
                        double frequency = 1.0 / gamma;
                        // BaseIndex 1 selects the two-sided exponential kernels, whose width comes
                        // from ComputeScaleFactor. Any other value selects Gaussian kernels.
                        double width = ((settings.BaseIndex == 1)
                                ? ComputeScaleFactor(frequency)
                                : (1.178 * Math.Pow(frequency, -0.93)));
                        // BaseIndex sits in the top byte and the period, in millionths and
                        // rounded, in the rest. Periods closer than about 5e-7 share one entry.
                        long cacheKey = ((long)settings.BaseIndex << 56) ^ (long)Math.Round(gamma * 1000000.0);
                        double value;
                        if (!shiftCache.TryGetValue(cacheKey, out value)) {
                            value = ((settings.BaseIndex == 1)
                                ? ComputeShiftForPeriod(gamma, dampingPercent, dt)
                                : ComputeBaselineShift(gamma, dampingPercent, dt));
                            shiftCache[cacheKey] = value;
                        }

                        // The shift is the kernel's response peak time minus its centre.
                        // Subtracting it places the wavelet's response peak on this oscillator's
                        // current peak time. The result can be near zero or negative.
                        centreTimes[j] = peakTime - value;
                        // maxLead is the largest lead any wavelet needs: four widths minus its
                        // centre time.
                        maxLead = Math.Max(maxLead, 4.0 * width - centreTimes[j]);
                    }

                    // Prepends zeros when the earliest wavelet would start before time zero. Total
                    // paddingTime stays below 30 plus one step. i is stepped back so padding does
                    // not use up an iteration, and peak times are recomputed on the longer record.
                    // Example: dt 0.01 and a need of 0.235 add 24 samples and 0.24 to paddingTime.
                    if (settings.EnableLogging && maxLead > dt && paddingTime < 30.0) {
                        double padding = Math.Min(maxLead, 30.0 - paddingTime);
                        if (padding > dt) {
                            int padSamples = (int)Math.Ceiling(padding / dt);
                            double[] paddedRecord = new double[padSamples + workingRecord.Length];
                            Array.Copy(workingRecord, 0, paddedRecord, padSamples, workingRecord.Length);
                            // When the best record is the working record, the padded array serves
                            // as both. Otherwise the best record gets the same leading zeros, so
                            // that both stay aligned in time.
                            if (bestRecord == workingRecord) {
                                bestRecord = paddedRecord;
                            } else {
                                double[] paddedBest = new double[padSamples + bestRecord.Length];
                                Array.Copy(bestRecord, 0, paddedBest, padSamples, bestRecord.Length);
                                bestRecord = paddedBest;
                            }

                            workingRecord = paddedRecord;
                            paddingTime += (double)padSamples * dt;
                            i--;
                            continue;
                        }
                    }

                    int recordLength = workingRecord.Length;
                    // One kernel per correction period, each spanning the whole, possibly padded,
                    // record.
                    double[][] array4 = new double[count][];
                    for (int k = 0; k < count; k++) {
                        array4[k] = ((settings.BaseIndex == 1)
                                ? BuildDampedKernel(recordLength, dt, correctionPeriods[k], dampingPercent, centreTimes[k])
                                : BuildGaussianKernel(recordLength, dt, correctionPeriods[k], dampingPercent, centreTimes[k]));
                    }

                    bool useCache = settings.UseCache;
                    // With UseCache, sensitivities and residuals are taken on the fit grid and
                    // expressed relative to each target. Without it, they are taken on the
                    // correction grid as absolute differences.
                    IReadOnlyList<double> readOnlyList = ((!useCache) ? ((IReadOnlyList<double>)correctionPeriods) : ((IReadOnlyList<double>)periods));
                    double[] array5 = ((!useCache) ? correctionTargets : targets);
                    int count2 = readOnlyList.Count;
                    // Baseline spectrum of the current record on the chosen grid. Every finite
                    // difference below subtracts from it.
                    List<double> list3 = ComputeSpectrum(workingRecord, dt, readOnlyList, dampingPercent);
                    int[] array6 = new int[count];
                    for (int l = 0; l < count; l++) {
                        double num22 = double.MaxValue;
                        for (int m = 0; m < count2; m++) {
                            // Each wavelet is mapped to the grid period closest in log ratio. On
                            // ties, the first index is kept.
                            double num23 = Math.Abs(Math.Log(readOnlyList[m] / correctionPeriods[l]));
                            if (num23 < num22) {
                                num22 = num23;
                                array6[l] = m;
                            }
                        }
                    }

                    // Sensitivities come from a forward difference: each wavelet is added with
                    // step num24 and the spectrum change is divided by it. This costs one spectrum
                    // evaluation per wavelet per iteration. Entries away from the wavelet's
                    // nearest fit period are scaled by settings.Weight.
                    double[,] array7 = new double[count2, count];
                    double num24 = 0.09807;
                    // One buffer is reused for every perturbed record, since each is fully
                    // overwritten before use.
                    double[] array8 = new double[recordLength];
                    for (int n = 0; n < count; n++) {
                        double[] array9 = array4[n];
                        for (int num25 = 0; num25 < recordLength; num25++) {
                            array8[num25] = workingRecord[num25] + num24 * array9[num25];
                        }

                        List<double> list4 = ComputeSpectrum(array8, dt, readOnlyList, dampingPercent);
                        for (int num26 = 0; num26 < count2; num26++) {
                            // Finite-difference slope of the spectrum at grid period num26 with
                            // respect to the amplitude of wavelet n.
                            double num27 = (list4[num26] - list3[num26]) / num24;
                            if (num26 != array6[n]) {
                                num27 *= settings.Weight;
                            }

                            if (useCache) {
                                // Dividing by the target turns the slope into a slope of relative
                                // error, matching the relative residuals built below.
                                num27 /= Math.Max(1E-12, array5[num26]);
                            }

                            array7[num26, n] = num27;
                        }
                    }

                    double[] array10 = new double[count2];
                    for (int num28 = 0; num28 < count2; num28++) {
                        // Example: target 0.5 with spectrum 0.45 gives 0.1 in relative mode and
                        // 0.05 in absolute mode.
                        array10[num28] = (useCache ? ((array5[num28] - list3[num28]) / Math.Max(1E-12, array5[num28])) : (array5[num28] - list3[num28]));
                    }

                    // Peak absolute value of the current record. The caps on single amplitudes and
                    // on the summed correction scale with it.
                    double num29 = 0.0;
                    for (int num30 = 0; num30 < recordLength; num30++) {
                        num29 = Math.Max(num29, Math.Abs(workingRecord[num30]));
                    }

                    int[] all = Enumerable.Range(0, count).ToArray();
                    // Anchor selection always ranks on the correction grid. In absolute mode, the
                    // baseline on that grid already exists as list3.
                    List<double> arg = (useCache ? ComputeSpectrum(workingRecord, dt, correctionPeriods, dampingPercent) : list3);
                    // Anchors number at least 3, or a quarter of the wavelets if that is more.
                    int[] anchors = SelectAnchorIndices(correctionPeriods, correctionTargets, arg, Math.Max(3, count / 4));
                    (int[], double)[] array11 = new (int[], double)[4]
                    {
                        (all, settings.ConvergenceTolerance),
                        (all, Math.Max(1E-06, settings.ConvergenceTolerance * 0.1)),
                        (all, Math.Min(0.5, settings.ConvergenceTolerance * 10.0)),
                        (anchors, settings.ConvergenceTolerance)
                    };
                    double[] array12 = null;
                    double[] array13 = null;
                    var value2 = currentFit;
                    var value3 = currentFit;
                    // The four attempts reuse the full wavelet set at the given cutoff, at a tenth
                    // of it (floored at 1e-6) and at ten times it (capped at 0.5), and finally use
                    // only the anchors. The first attempt that yields an accepted step ends the
                    // loop.
                    for (int num31 = 0; num31 < array11.Length && array12 == null; num31++) {
                        if (num31 > 0) {
                            // restartCount accumulates over all iterations, not per iteration.
                            restartCount++;
                        }

                        var (array14, num32) = array11[num31];
                        int num33 = array14.Length;
                        // In absolute mode rows equal the column set, which relies on the fit grid
                        // being correctionPeriods so that count2 equals count.
                        int[] array15 = ((!useCache) ? array14 : Enumerable.Range(0, count2).ToArray());
                        // The design matrix takes rows array15 and columns array14 from the full
                        // sensitivity matrix.
                        double[,] array16 = new double[array15.Length, num33];
                        double[] arg2 = new double[array15.Length];
                        for (int num34 = 0; num34 < array15.Length; num34++) {
                            arg2[num34] = array10[array15[num34]];
                            for (int num35 = 0; num35 < num33; num35++) {
                                array16[num34, num35] = array7[array15[num34], array14[num35]];
                            }
                        }

                        // ConvergenceTolerance acts as a relative singular-value cutoff. Tolerance
                        // 0.01 drops directions whose eigenvalue in AᵀA is below 1e-4 of the
                        // largest.
                        double[] array17 = SolveRegularizedLeastSquares(array16, arg2, num32);
                        // Each amplitude is capped at the larger of 2.45175 and 0.75 times the
                        // record peak. A peak of 10 caps amplitudes at ±7.5.
                        double num36 = Math.Max(2.45175, 0.75 * num29);
                        double[] array18 = new double[recordLength];
                        for (int num37 = 0; num37 < num33; num37++) {
                            double num38 = Math.Clamp(array17[num37], -num36, num36);
                            if (num38 != 0.0) {
                                double[] array19 = array4[array14[num37]];
                                for (int num39 = 0; num39 < recordLength; num39++) {
                                    array18[num39] += num38 * array19[num39];
                                }
                            }
                        }

                        double num40 = 0.0;
                        for (int num41 = 0; num41 < recordLength; num41++) {
                            num40 = Math.Max(num40, Math.Abs(array18[num41]));
                        }

                        // The summed correction is scaled uniformly so that its peak stays within
                        // max(3.43245, 0.9·peak), which keeps its shape. With a peak of 10 the cap
                        // is 9, so a correction peaking at 18 is halved.
                        double num42 = Math.Max(3.43245, 0.9 * num29);
                        if (num40 > num42 && num40 > 0.0) {
                            double num43 = num42 / num40;
                            for (int num44 = 0; num44 < recordLength; num44++) {
                                array18[num44] *= num43;
                            }
                        }

                        // Line search from the full step, halving up to maxHalvings times. A step is
                        // accepted if the max relative error drops by over 1e-6, or if the RMS
                        // drops by over 1e-6 while the max grows by at most 1e-9.
                        double num45 = 1.0;
                        for (int num46 = 0; num46 < maxHalvings; num46++) {
                            // A fresh array is needed on each trial because an accepted trial
                            // becomes the working record.
                            double[] array20 = new double[recordLength];
                            for (int num47 = 0; num47 < recordLength; num47++) {
                                array20[num47] = workingRecord[num47] + num45 * array18[num47];
                            }

                            // Acceptance is always judged on the fit grid, whichever grid produced
                            // the sensitivities.
                            var item3 = ComputeErrorMetrics(targets, ComputeSpectrum(array20, dt, periods, dampingPercent));
                            bool flag2 = item3.MaxRelative < currentFit.MaxRelative - 1E-06;
                            bool flag3 = item3.RmsRelative < currentFit.RmsRelative - 1E-06 && item3.MaxRelative <= currentFit.MaxRelative + 1E-09;
                            if (flag2 || flag3) {
                                array12 = array20;
                                value2 = item3;
                                break;
                            }

                            // Only in the first attempt, the lowest-RMS step whose max error grows
                            // by at most settings.Multiplier is kept as a fallback.
                            if (num31 == 0 && item3.RmsRelative < currentFit.RmsRelative - 1E-06 && item3.MaxRelative <= currentFit.MaxRelative + settings.Multiplier && (array13 == null || item3.RmsRelative < value3.RmsRelative)) {
                                array13 = array20;
                                value3 = item3;
                            }

                            // With three halvings, the trial steps are 1, 0.5 and 0.25.
                            num45 *= 0.5;
                        }
                    }

                    // fallbackCount is never reset, so fallbacks are taken at most settings.RetryCount times in
                    // the whole run.
                    if (array12 == null && array13 != null && fallbackCount < settings.RetryCount) {
                        fallbackCount++;
                        array12 = array13;
                        value2 = value3;
                    }

                    // With no step accepted, the run stops and workingRecord keeps the last accepted
                    // record.
                    if (array12 == null) {
                        statusLabel = Messages.cR();
                        break;
                    }

                    // An accepted step may be a fallback with a larger max error. Best-so-far
                    // tracking therefore uses IsBetterThan rather than acceptance.
                    workingRecord = array12;
                    currentFit = value2;
                    lastIteration = i;
                    if (IsBetterThan(currentFit, bestFit)) {
                        bestRecord = workingRecord;
                        bestFit = currentFit;
                    }

                    withinLimits = IsBelowBounds(currentFit.MaxRelative, currentFit.MeanRelative, maxErrorLimit, meanErrorLimit);
                    if (withinLimits) {
                        statusLabel = Messages.cr();
                    }
                }

                // The run ends on the best record only when it is strictly better than the last
                // accepted one. Both are compared by reference first.
                if (workingRecord != bestRecord && IsBetterThan(bestFit, currentFit)) {
                    workingRecord = bestRecord;
                }

                // The final spectrum is recomputed for whichever record is returned, so the
                // reported errors match it.
                List<double> finalSpectrum = ComputeSpectrum(workingRecord, dt, periods, dampingPercent);
                var finalFit = ComputeErrorMetrics(targets, finalSpectrum);
                withinLimits = IsBelowBounds(finalFit.MaxRelative, finalFit.MeanRelative, maxErrorLimit, meanErrorLimit);
                var result = new OptimizationModel();
                // Can be longer than acceleration by the padding, whose total time goes in Target.
                result.Coefficients = workingRecord;
                // VariableCount holds the last iteration that accepted a step, or 0 when none was
                // accepted.
                result.VariableCount = lastIteration;
                result.Converged = withinLimits;
                result.Objective = initialFit.MaxRelative;
                result.LowerBound = initialFit.MeanRelative;
                result.UpperBound = finalFit.MaxRelative;
                result.Gap = finalFit.MeanRelative;
                result.Penalty = finalFit.RmsRelative;
                result.Slack = finalFit.SumSquared;
                result.Budget = finalFit.RmsAbsolute;
                result.Target = paddingTime;
                // Iterations holds the number of correction periods, not the number of loop
                // passes.
                result.Iterations = correctionPeriods.Count;
                result.Restarts = restartCount;
                result.Label = statusLabel;
                // Costs, History and Bounds share one order: the fit periods, the scaled targets
                // and the final spectrum at those periods.
                result.Costs = periods;
                result.History = targets.ToList();
                result.Bounds = finalSpectrum;
                return result;
            }

            /// <summary>
            /// Picks up to maxCount indices with the largest relative misfit, skipping any within 0.12 in
            /// natural-log period (a ratio of about 1.13) of one already chosen. Targets at or
            /// below 1e-12 are left out, and the result is ascending.
            /// </summary>
            private static int[] SelectAnchorIndices(IReadOnlyList<double> periods, IReadOnlyList<double> targets, IReadOnlyList<double> values, int maxCount) {
                // OrderByDescending is stable, so equal misfits keep ascending index order. The
                // list is empty when no target exceeds 1e-12.
                List<int> ranked = (from index in Enumerable.Range(0, periods.Count)
                                  where targets[index] > 1E-12
                                  orderby Math.Abs(values[index] - targets[index]) / targets[index] descending
                                  select index).ToList();
                List<int> anchors = new List<int>();
                foreach (int item in ranked) {
                    // The selection is greedy. A period is kept only if it is at least 0.12 in log
                    // ratio away from every anchor already chosen, so clustered misfits yield one
                    // anchor.
                    if (!anchors.Any((int other) => Math.Abs(Math.Log(periods[item] / periods[other])) < 0.12)) {
                        anchors.Add(item);
                        if (anchors.Count >= maxCount) {
                            break;
                        }
                    }
                }

                if (anchors.Count == 0 && ranked.Count > 0) {
                    anchors.Add(ranked[0]);
                }

                // Sorting puts the anchor columns in period order.
                anchors.Sort();
                return anchors.ToArray();
            }

            /// <summary>
            /// Time of the largest absolute relative displacement of an oscillator of the given period
            /// and damping dampingPercent percent (clamped to 0.01%..99%) under the ground acceleration sampled
            /// at dt, starting at rest. Uses Newmark average acceleration (γ 0.5, β 0.25), with
            /// input interpolated over substeps of at most 0.02·period; dt 0.01 and period 0.1 give 5
            /// substeps of 0.002. A period up to 1e-12 returns the time of the largest |sample|.
            /// The first of equal peaks wins, and acceleration needs at least one sample.
            /// </summary>
            public static double ComputePeakTime(double[] acceleration, double dt, double period, double dampingPercent) {
                if (period <= 1E-12) {
                    int peakIndex = 0;
                    double peakValue = 0.0;
                    for (int i = 0; i < acceleration.Length; i++) {
                        double magnitude = Math.Abs(acceleration[i]);
                        if (magnitude > peakValue) {
                            peakValue = magnitude;
                            peakIndex = i;
                        }
                    }

                    return (double)peakIndex * dt;
                }

                // Example: 5 percent gives 0.05. Zero damping becomes 0.0001.
                double damping = Math.Clamp(dampingPercent / 100.0, 0.0001, 0.99);
                double omega = 6.2831853071795862 / period;
                double num6 = omega * omega;
                double num7 = 2.0 * damping * omega;
                int substeps = Math.Max(1, (int)Math.Ceiling(dt / (0.02 * period)));
                double subStep = dt / (double)substeps;
                // Per-unit-mass Newmark constants for γ 0.5 and β 0.25. num10 is 1/(βh²), num12 is
                // 1/(βh) and num11 is γ/(βh). For these values num13 and num14 are 1 and num15 is
                // 0, and num16 is the effective stiffness.
                double num10 = 1.0 / (0.25 * subStep * subStep);
                double num11 = 0.5 / (0.25 * subStep);
                double num12 = 1.0 / (0.25 * subStep);
                double num13 = 1.0;
                double num14 = 1.0;
                double num15 = subStep * 0.0;
                double num16 = num6 + num10 + num11 * num7;
                double displacement = 0.0;
                double velocity = 0.0;
                // Starting at rest, the relative acceleration balances the first ground sample.
                double relativeAcceleration = 0.0 - acceleration[0];
                double peakDisplacement = 0.0;
                double result = 0.0;
                for (int j = 1; j < acceleration.Length; j++) {
                    double num21 = acceleration[j - 1];
                    double num22 = acceleration[j];
                    for (int k = 1; k <= substeps; k++) {
                        // New displacement, from the ground acceleration linearly interpolated at
                        // substep k of the interval from sample j − 1 to sample j.
                        double num23 = (0.0 - (num21 + (num22 - num21) * ((double)k / (double)substeps)) + (num10 * displacement + num12 * velocity + num13 * relativeAcceleration) + num7 * (num11 * displacement + num14 * velocity + num15 * relativeAcceleration)) / num16;
                        double num24 = num10 * (num23 - displacement) - num12 * velocity - num13 * relativeAcceleration;
                        double num25 = velocity + subStep * (0.5 * relativeAcceleration + 0.5 * num24);
                        displacement = num23;
                        velocity = num25;
                        relativeAcceleration = num24;
                        // The strict comparison keeps the first of equal peaks. A record of one
                        // sample, or one that never moves the oscillator, returns 0.
                        if (Math.Abs(displacement) > peakDisplacement) {
                            peakDisplacement = Math.Abs(displacement);
                            result = (double)(j - 1) * dt + (double)k * subStep;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Offset from a Gaussian wavelet's centre to its response peak for the given period. The
            /// wavelet is centred 4.5 widths in, on at least 64 samples covering the centre plus
            /// 4.5 widths and 3 periods, or 10 periods if longer. Example: period 1 gives width
            /// 1.178, centre 5.301, length 13.602.
            /// </summary>
            public static double ComputeBaselineShift(double period, double dampingPercent, double dt) {
                double frequency = 1.0 / period;
                double width = 1.178 * Math.Pow(frequency, -0.93);
                double centre = 4.5 * width;
                double duration = Math.Max(centre + 4.5 * width + 3.0 * period, 10.0 * period);
                // The kernel is at least 64 samples long, sampled at the caller's dt, so the shift
                // depends on dt as well as on period and damping.
                return ComputePeakTime(BuildGaussianKernel(Math.Max(64, (int)Math.Ceiling(duration / dt) + 1), dt, period, dampingPercent, centre), dt, period, dampingPercent) - centre;
            }

            /// <summary>
            /// Cosine at the damped frequency 2πf·√(1−ξ²) times a Gaussian of width 1.178·f^-0.93
            /// centred at centre, with f = 1/period; the result is trend-corrected.
            /// </summary>
            public static double[] BuildGaussianKernel(int length, double dt, double period, double dampingPercent, double centre) {
                double frequency = 1.0 / period;
                double damping = Math.Clamp(dampingPercent / 100.0, 0.0001, 0.99);
                // The factor √(1 − ξ²) lowers the frequency slightly. At 5 percent it is 0.99875.
                // The 1e-12 floor keeps the root real.
                double omega = 6.2831853071795862 * frequency * Math.Sqrt(Math.Max(1E-12, 1.0 - damping * damping));
                double width = 1.178 * Math.Pow(frequency, -0.93);
                double[] kernel = new double[length];
                for (int i = 0; i < length; i++) {
                    double time = (double)i * dt - centre;
                    double num6 = time / width;
                    // The envelope falls to e⁻¹ one width from the centre and to about 1.6e-9 at
                    // 4.5 widths.
                    kernel[i] = Math.Cos(omega * time) * Math.Exp(0.0 - num6 * num6);
                }

                // The correcting Gaussian uses this kernel's own centre and width.
                RemoveLeastSquaresTrend(kernel, dt, centre, width);
                return kernel;
            }

            /// <summary>
            /// The coefficient is 1.25 up to 1, falls linearly to 0.25 at 4 and
            /// stays there, and is divided by the frequency; 2 gives 0.9167/2 = 0.458.
            /// </summary>
            public static double ComputeScaleFactor(double frequency) {
                // The 1e-6 floor keeps a zero or negative frequency from dividing by zero.
                double num = Math.Max(1E-06, frequency);
                double num2 = ((!(num <= 1.0)) ? ((!(num >= 4.0)) ? (1.25 + -1.0 * (num - 1.0) / 3.0) : 0.25) : 1.25);
                return Math.Max(0.15 / num, num2 / num);
            }

            /// <summary>
            /// Counterpart of ComputeBaselineShift for the exponential-envelope kernel. The centre
            /// is 5 decay constants plus a quarter period in, and the length covers another 5 decay
            /// constants and 3 periods, or 10 periods if longer, with at least 64 samples. Example:
            /// period 1 gives decay 1.25, centre 6.5 and duration 15.75. The result is the response
            /// peak time minus the centre.
            /// </summary>
            public static double ComputeShiftForPeriod(double period, double dampingPercent, double dt) {
                double decay = ComputeScaleFactor(1.0 / period);
                double centre = 5.0 * decay + 0.25 * period;
                double duration = Math.Max(centre + 5.0 * decay + 3.0 * period, 10.0 * period);
                return ComputePeakTime(BuildDampedKernel(Math.Max(64, (int)Math.Ceiling(duration / dt) + 1), dt, period, dampingPercent, centre), dt, period, dampingPercent) - centre;
            }

            /// <summary>
            /// Two-sided exponential envelope with the decay constant from ComputeScaleFactor. Time is shifted by a quarter period,
            /// so the envelope peak and the trend correction sit at centre − 0.25·period.
            /// </summary>
            public static double[] BuildDampedKernel(int length, double dt, double period, double dampingPercent, double centre) {
                double frequency = 1.0 / period;
                double damping = Math.Clamp(dampingPercent / 100.0, 0.0001, 0.99);
                double omega = 6.2831853071795862 * frequency * Math.Sqrt(Math.Max(1E-12, 1.0 - damping * damping));
                double decay = ComputeScaleFactor(frequency);
                double quarterPeriod = 0.25 * period;
                double[] kernel = new double[length];
                for (int i = 0; i < length; i++) {
                    double time = (double)i * dt - centre + quarterPeriod;
                    // Example: period 1 has decay 1.25, so the envelope falls to e⁻¹ 1.25 seconds
                    // either side of its peak.
                    kernel[i] = Math.Cos(omega * time) * Math.Exp(0.0 - Math.Abs(time) / decay);
                }

                // The correcting Gaussian is centred on the envelope peak, with width equal to the
                // decay constant.
                RemoveLeastSquaresTrend(kernel, dt, centre - quarterPeriod, decay);
                return kernel;
            }

            /// <summary>
            /// Subtracts c1·g + c2·(t−centre)·g, where g is a Gaussian of the given width centred at centre. c1
            /// and c2 make the rectangle-rule sums of series·dt and (T−t)·series·dt zero, with T the last
            /// sample time. These sums are the end velocity and end displacement, so an added
            /// wavelet leaves neither drift. series is left unchanged for fewer than 3 samples, a
            /// non-positive step or width, or a near-singular 2×2 system.
            /// </summary>
            public static void RemoveLeastSquaresTrend(double[] series, double dt, double centre, double width) {
                int count = series.Length;
                if (count < 3 || dt <= 0.0 || width <= 0.0) {
                    return;
                }

                double endTime = (double)(count - 1) * dt;
                double num3 = 0.0;
                double num4 = 0.0;
                double num5 = 0.0;
                double num6 = 0.0;
                double num7 = 0.0;
                double num8 = 0.0;
                // array holds g and array2 holds (t − centre)·g, the two shapes subtracted below.
                double[] array = new double[count];
                double[] array2 = new double[count];
                for (int i = 0; i < count; i++) {
                    double time = (double)i * dt;
                    double offset = time - centre;
                    double gaussian = Math.Exp(0.0 - Math.Pow(offset / width, 2.0));
                    array[i] = gaussian;
                    array2[i] = offset * gaussian;
                    double sample = series[i];
                    double timeToEnd = endTime - time;
                    // num3 and num4 are the end velocity and end displacement of series. num5 to
                    // num8 are the same two sums for each basis shape.
                    num3 += sample * dt;
                    num4 += timeToEnd * sample * dt;
                    num5 += array[i] * dt;
                    num6 += array2[i] * dt;
                    num7 += timeToEnd * array[i] * dt;
                    num8 += timeToEnd * array2[i] * dt;
                }

                // Cramer's rule for the 2×2 system [num5 num6; num7 num8]·[c1; c2] = [num3; num4].
                double determinant = num5 * num8 - num6 * num7;
                if (!(Math.Abs(determinant) < 1E-14)) {
                    double c1 = (num3 * num8 - num6 * num4) / determinant;
                    double c2 = (num5 * num4 - num3 * num7) / determinant;
                    for (int j = 0; j < count; j++) {
                        series[j] -= c1 * array[j] + c2 * array2[j];
                    }
                }
            }

            /// <summary>
            /// Solve the normal equations through an eigen-decomposition, dropping
            /// components whose eigenvalue falls below the relative cutoff.
            /// </summary>

            public static double[] SolveRegularizedLeastSquares(double[,] aa, double[] ab, double ac) {
                // length is the number of rows (equations) and length2 the number of columns
                // (unknowns). Empty or mismatched input yields a zero vector of length2.
                int length = aa.GetLength(0);
                int length2 = aa.GetLength(1);
                if (length == 0 || length2 == 0 || ab.Length != length) {
                    return new double[length2];
                }

                // These are the normal equations: array is AᵀA, of size length2 by length2, and
                // array2 is Aᵀb.
                double[,] array = new double[length2, length2];
                double[] array2 = new double[length2];
                for (int i = 0; i < length2; i++) {
                    for (int j = 0; j < length; j++) {
                        array2[i] += aa[j, i] * ab[j];
                    }

                    for (int k = 0; k < length2; k++) {
                        for (int l = 0; l < length; l++) {
                            array[i, k] += aa[l, i] * aa[l, k];
                        }
                    }
                }

                ComputeEigenDecomposition(array, out var array3, out var array4);
                // An all-zero system gives a largest eigenvalue of 0 and a zero solution.
                double num = array3.Select(Math.Abs).DefaultIfEmpty(0.0).Max();
                if (num <= 1E-30) {
                    return new double[length2];
                }

                // Eigenvalues of AᵀA are squared singular values, so squaring ac makes it a cutoff
                // on the singular-value ratio. With ac 0.1, singular values under a tenth of the
                // largest are dropped.
                double num2 = num * Math.Pow(Math.Max(1E-12, ac), 2.0);
                double[] array5 = new double[length2];
                for (int m = 0; m < length2; m++) {
                    double num3 = array3[m];
                    // Pseudo-inverse sum over the kept eigenvectors: x = Σ v·(vᵀAᵀb)/λ. Dropped
                    // directions add nothing, so the solution has no component along them.
                    if (double.IsFinite(num3) && !(num3 <= num2)) {
                        double num4 = 0.0;
                        for (int n = 0; n < length2; n++) {
                            num4 += array4[n, m] * array2[n];
                        }

                        double num5 = num4 / num3;
                        for (int num6 = 0; num6 < length2; num6++) {
                            array5[num6] += num5 * array4[num6, m];
                        }
                    }
                }

                return array5;
            }

            /// <summary>
            /// Symmetric matrix eigen-decomposition via Jacobi rotations:
            /// <c>aa</c> = <c>ac</c> diag(ab) transpose(ac); eigenvalues are clamped at zero.
            /// </summary>

            public static void ComputeEigenDecomposition(double[,] aa, out double[] ab, out double[,] ac) {
                int num = aa.GetLength(0);
                // A copy is rotated, so aa is left untouched.
                double[,] array = (double[,])aa.Clone();
                // ac starts as the identity and gathers every rotation, so its columns end as the
                // eigenvectors.
                ac = new double[num, num];
                for (int i = 0; i < num; i++) {
                    ac[i, i] = 1.0;
                }

                double num2 = 0.0;
                for (int j = 0; j < num; j++) {
                    num2 = Math.Max(num2, Math.Abs(array[j, j]));
                }

                // Off-diagonal entries below 1e-12 of the largest diagonal magnitude count as
                // zero.
                double num3 = Math.Max(1E-300, 1E-12 * num2);
                // Rotation limit: 4 unknowns allow 1280 rotations, and any size allows at least
                // 40.
                int num4 = Math.Max(40, 80 * num * num);
                for (int k = 0; k < num4; k++) {
                    int num5 = 0;
                    int num6 = 0;
                    double num7 = 0.0;
                    // Classic Jacobi picks the largest off-diagonal entry as the pivot of each
                    // rotation.
                    for (int l = 0; l < num; l++) {
                        for (int m = l + 1; m < num; m++) {
                            if (Math.Abs(array[l, m]) > num7) {
                                num7 = Math.Abs(array[l, m]);
                                num5 = l;
                                num6 = m;
                            }
                        }
                    }

                    if (num7 < num3) {
                        break;
                    }

                    // This angle makes the rotated pivot entry zero.
                    double num8 = 0.5 * Math.Atan2(2.0 * array[num5, num6], array[num6, num6] - array[num5, num5]);
                    double num9 = Math.Cos(num8);
                    double num10 = Math.Sin(num8);
                    double num11 = array[num5, num5];
                    double num12 = array[num6, num6];
                    double num13 = array[num5, num6];
                    array[num5, num5] = num9 * num9 * num11 - 2.0 * num10 * num9 * num13 + num10 * num10 * num12;
                    array[num6, num6] = num10 * num10 * num11 + 2.0 * num10 * num9 * num13 + num9 * num9 * num12;
                    // The pivot pair is set to exactly zero rather than to the rounded result of
                    // the rotation.
                    double num15 = (array[num5, num6] = (array[num6, num5] = 0.0));
                    // Rows and columns num5 and num6 are rotated together, which keeps the matrix
                    // symmetric.
                    for (int n = 0; n < num; n++) {
                        if (n != num5 && n != num6) {
                            double num16 = array[n, num5];
                            double num17 = array[n, num6];
                            double num19 = (array[n, num5] = num9 * num16 - num10 * num17);
                            array[num5, n] = num19;
                            double num22 = (array[n, num6] = num10 * num16 + num9 * num17);
                            array[num6, n] = num22;
                        }
                    }

                    for (int num23 = 0; num23 < num; num23++) {
                        double num24 = ac[num23, num5];
                        double num25 = ac[num23, num6];
                        ac[num23, num5] = num9 * num24 - num10 * num25;
                        ac[num23, num6] = num10 * num24 + num9 * num25;
                    }
                }

                // Eigenvalue i pairs with column i of ac. The order is not sorted.
                ab = new double[num];
                for (int num26 = 0; num26 < num; num26++) {
                    ab[num26] = Math.Max(0.0, array[num26, num26]);
                }
            }
    }
}
