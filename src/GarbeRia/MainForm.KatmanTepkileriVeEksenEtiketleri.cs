/*
 * Computes per-depth dynamic responses and peak values for the soil layers, interpolates depth
 * profiles and response spectra, and measures spectral and band-RMS ratios between base and
 * surface records. It also upsamples and FFT low-passes records, and supplies the panel caption
 * map, axis tick and label drawing, hatched layer drawing, tab layout binding and a clamped
 * damping value used by the form. ResampleSeries builds the oversampled record that LowPassFilter
 * consumes, so both must use the same effective upsampling factor. ComputeBandRatios and
 * ComputeTransferRatio call UpdateRecordSpectra on any record whose IsVisible is false before
 * reading its BackSettings arrays. The panel caption map is built lazily on first lookup, and
 * CreateAxisTicks leaves a unit pair in PendingSelection for later use.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Numerics;
using System.Windows.Forms;
using QuadeLin.Cizim;
using Dialogs;
using Messages = GarbeRia.Resources.Messages;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Called once per time step: it builds total nodal motion, appends one interpolated sample
        /// per output depth and raises the running layer peaks. depths must be ascending with at
        /// least two nodes, all nodal arrays must share its length, and each peak array must hold
        /// at least Layers.Count entries.
        /// </summary>
        private void ComputeLayerResponses(SeismicRecord record, int step, AnalysisOptions4 options, double[] depths, double[] displacements, double[] velocities, double[] accelerations, IReadOnlyDictionary<double, SpectrumPoint> outputs, double[] peakAccelerations, double[] peakVelocities, double[] peakDisplacements)
        {
            var n = depths.Length;
            var totalDisplacements = new double[n];
            var totalVelocities = new double[n];
            var totalAccelerations = new double[n];
            // The step index is clamped, so a step past the end reuses the last base acceleration.
            // Math.Clamp throws ArgumentException when Offsets is empty, because the upper bound
            // becomes -1.
            var baseAcceleration = record.Offsets[Math.Clamp(step, 0, record.Offsets.Count - 1)];
            // Velocity and displacement fall back to zero once step runs past their lists, whereas
            // acceleration holds its last value.
            var baseVelocity = record.Amplitudes.Count > step ? record.Amplitudes[step] : 0.0;
            var baseDisplacement = record.Residuals.Count > step ? record.Residuals[step] : 0.0;
            // In relative mode the nodal values are used unchanged, with no base motion added.
            if (options.GetRelativeOutput())
            {
                for (var i = 0; i < n; i++)
                {
                    totalDisplacements[i] = displacements[i];
                    totalVelocities[i] = velocities[i];
                    totalAccelerations[i] = accelerations[i];
                }
            }
            else
            {
                // The loop stops before the last node. That node is the deepest one, since depths
                // ascend, and is handled below.
                for (var i = 0; i < n - 1; i++)
                {
                    totalDisplacements[i] = displacements[i] + baseDisplacement;
                    totalVelocities[i] = velocities[i] + baseVelocity;
                    totalAccelerations[i] = accelerations[i] + baseAcceleration;
                }
                // The deepest node is overwritten with the base motion alone, so any relative
                // value at that node is discarded.
                totalDisplacements[totalDisplacements.Length - 1] = baseDisplacement;
                totalVelocities[totalVelocities.Length - 1] = baseVelocity;
                totalAccelerations[totalAccelerations.Length - 1] = baseAcceleration;
            }
            // Each call appends exactly one value to each of the three lists of every output
            // point, so the lists grow in step with the number of calls. Displacement goes to
            // GetTimestamps, velocity to GetResiduals and acceleration to GetSamples.
            foreach (var (depth, point) in outputs)
            {
                var values = InterpolateProfile(depth, depths, totalDisplacements, totalVelocities, totalAccelerations);
                var displacement = values.displacement;
                var velocity = values.velocity;
                var acceleration = values.acceleration;
                point.GetTimestamps().Add(displacement);
                point.GetResiduals().Add(velocity);
                point.GetSamples().Add(acceleration);
            }
            for (var i = 0; i < Layers.Count; i++)
            {
                // Peaks are sampled at each layer midpoint, not at the nodes, so a peak between
                // nodes is smoothed by the interpolation.
                var values = InterpolateProfile(Layers[i].GetMidpoint(), depths, totalDisplacements, totalVelocities, totalAccelerations);
                var displacement = values.displacement;
                var velocity = values.velocity;
                var acceleration = values.acceleration;
                // The arrays keep maxima across calls, so they must start at zero or lower.
                // Acceleration is divided by standard gravity, 9.807, which turns m/s² into g.
                // Velocity and displacement are multiplied by 100, e.g. 0.05 m becomes 5.
                peakAccelerations[i] = Math.Max(peakAccelerations[i], Math.Abs(acceleration) / 9.807);
                peakVelocities[i] = Math.Max(peakVelocities[i], Math.Abs(velocity) * 100.0);
                peakDisplacements[i] = Math.Max(peakDisplacements[i], Math.Abs(displacement) * 100.0);
            }
        }

        /// <summary>
        /// Depths outside the profile are clamped to the end nodes. A linear scan finds the
        /// segment, and the three quantities are interpolated at the same fraction. Example: depths
        /// [0, 2, 5] and depth 3 move the index to 1, which gives upper 2, lower 5 and fraction
        /// (3-2)/(5-2) = 1/3.
        /// </summary>
        private static (double displacement, double velocity, double acceleration) InterpolateProfile(double depth, double[] depths, double[] displacements, double[] velocities, double[] accelerations)
        {
            depth = Math.Clamp(depth, depths[0], depths[depths.Length - 1]);
            var index = 0;
            // The 1e-10 tolerance keeps a depth that equals a node in the upper segment, with
            // fraction 1. The index is capped at Length-2 so that index+1 stays valid.
            while (index < depths.Length - 2 && depth > depths[index + 1] + 1e-10)
                index++;
            var upper = depths[index];
            var lower = depths[index + 1];
            // A zero-thickness segment gives fraction 0, which returns the upper node's values and
            // avoids dividing by zero.
            var fraction = lower - upper <= 1e-12 ? 0.0 : (depth - upper) / (lower - upper);
            return (Lerp(displacements[index], displacements[index + 1], fraction), Lerp(velocities[index], velocities[index + 1], fraction), Lerp(accelerations[index], accelerations[index + 1], fraction));
        }

        /// <summary>
        /// Looks up the Coefficient5 value at a period, treating Porosity as the period axis, with
        /// Neighbours assumed to be sorted ascending. Values outside the range are held flat at the
        /// end points. Inside the range, interpolation is linear in log10 of the period: left 0.1
        /// and right 1.0 with target 0.316 give a fraction of about 0.5.
        /// </summary>
        private static double SpectrumAcceleration(AnalysisResult4 curve, double period, double fallback)
        {
            // An empty curve returns the caller's fallback.
            if (curve.Neighbours.Count == 0) return fallback;
            // Zero or negative periods are raised to 1e-12, so they fall into the first-point
            // branch instead of reaching Log10 of a non-positive value.
            var target = Math.Max(1e-12, period);
            var first = curve.Neighbours[0];
            var last = curve.Neighbours[curve.Neighbours.Count - 1];
            if (target <= first.Porosity) return first.Coefficient5;
            if (target >= last.Porosity) return last.Coefficient5;
            for (var i = 0; i < curve.Neighbours.Count - 1; i++)
            {
                var left = curve.Neighbours[i];
                var right = curve.Neighbours[i + 1];
                if (target < left.Porosity || target > right.Porosity) continue;
                var logLeft = Math.Log10(Math.Max(1e-12, left.Porosity));
                var logRight = Math.Log10(Math.Max(1e-12, right.Porosity));
                var fraction = (Math.Log10(target) - logLeft) / Math.Max(1e-12, logRight - logLeft);
                return Lerp(left.Coefficient5, right.Coefficient5, fraction);
            }
            // This line is reached only when no adjacent pair brackets the target, which cannot
            // happen with ascending periods.
            return last.Coefficient5;
        }

        /// <summary>
        /// Upsamples the record's Offsets, computes its spectrum at 0.01–0.10 and compares each
        /// value with the standard value at the matching period. It returns the mean and the
        /// maximum of the ratios. The pair is NaN when inputs are missing, when there are fewer
        /// than 4 samples, when the interval Depth is not positive, or when no period matched.
        /// </summary>
        private (double fRatio, double maxFRatio) ComputeSpectralMisfit(SeismicRecord record, IReadOnlyList<double> standardPeriods, IReadOnlyList<double> standardValues, int factor)
        {
            if (record == null || standardValues == null || record.Offsets.Count < 4 || record.Depth <= 0) return (double.NaN, double.NaN);
            var upsampling = Math.Clamp(factor, 2, 16);
            while (upsampling > 2 && (long)record.Offsets.Count * upsampling > 1000000L) upsampling /= 2;
            var values = InterpolateSeries(record.Offsets, upsampling);
            var resampled = new SeismicRecord();
            resampled.Name = record.Name + Messages.Buh();
            // Depth is used as the sample interval, so the upsampled record's interval is divided
            // by the factor.
            resampled.Depth = record.Depth / upsampling;
            resampled.Remark = Messages.BRd();
            resampled.Samples = BuildLinearValues(values.Length, record.Depth / upsampling);
            // Readings and Offsets each receive their own list built from the same values.
            resampled.Readings = values.ToList();
            resampled.Offsets = values.ToList();
            var upsampled = resampled;
            var periods = new List<double>();
            // The ten test periods are computed as i*0.01, and that floating-point product is why
            // matching below uses a tolerance rather than equality.
            for (var i = 1; i <= 10; i++) periods.Add(i * 0.01);
            var spectrum = ComputeRecordSpectrum(upsampled, periods, 5.0);
            var fRatio = 0.0;
            var maxFRatio = 0.0;
            var pairCount = 0;
            for (var index = 0; index < periods.Count && index < spectrum.Count; index++)
            {
                var testPeriod = periods[index];
                var nearestStd = -1;
                var smallestGap = double.PositiveInfinity;
                for (var i = 0; i < standardPeriods.Count && i < standardValues.Count; i++)
                {
                    var gap = Math.Abs(standardPeriods[i] - testPeriod);
                    if (gap < smallestGap)
                    {
                        smallestGap = gap;
                        nearestStd = i;
                    }
                }

                // Only standard periods within 1e-7 of the test period count. Standard values of
                // near-zero magnitude are skipped to avoid dividing by zero.
                if (nearestStd < 0 || smallestGap > 1e-07 || Math.Abs(standardValues[nearestStd]) <= 1e-12) continue;
                var ratio = Math.Abs(spectrum[index]) / Math.Abs(standardValues[nearestStd]);
                if (!double.IsFinite(ratio)) continue;
                fRatio += ratio;
                maxFRatio = Math.Max(maxFRatio, ratio);
                pairCount++;
            }

            return pairCount == 0 ? (double.NaN, double.NaN) : (fRatio / pairCount, maxFRatio);
        }

        /// <summary>
        /// Resamples a (times, values) series onto a uniform grid of source.Depth/upsampling. The
        /// grid has (Offsets.Count-1)*upsampling+1 points, so the first and last source grid
        /// instants both land on samples. Example: 5 offsets, factor 4 and interval 0.01 give 17
        /// samples spaced 0.0025 apart. It returns null when fewer than two pairs or source samples
        /// exist, or when the interval is not positive.
        /// </summary>
        private SeismicRecord ResampleSeries(SeismicRecord source, IReadOnlyList<double> times, IReadOnlyList<double> values, int factor)
        {
            var count = Math.Min(times.Count, values.Count);
            if (count < 2 || source.Depth <= 0 || source.Offsets.Count < 2) return null;
            var upsampling = Math.Clamp(factor, 2, 16);
            while (upsampling > 2 && (long)(source.Offsets.Count - 1) * upsampling + 1 > 1000000L) upsampling /= 2;
            var step = source.Depth / upsampling;
            // checked makes an overflowing sample count throw OverflowException instead of
            // wrapping to a wrong size.
            var sampleCount = checked((source.Offsets.Count - 1) * upsampling + 1);
            var resampledValues = new List<double>(sampleCount);
            var resampledTimes = new List<double>(sampleCount);
            var index = 0;
            for (var i = 0; i < sampleCount; i++)
            {
                var time = i * step;
                while (index + 1 < count - 1 && times[index + 1] < time - 1e-12) index++;
                var next = Math.Min(count - 1, index + 1);
                var startTime = times[index];
                var endTime = times[next];
                var startValue = values[index];
                var endValue = values[next];
                // The fraction is clamped to [0, 1]: grid times past the last input hold the last
                // value, and a zero-length segment uses its start value.
                var fraction = endTime - startTime <= 1e-15 ? 0.0 : Math.Clamp((time - startTime) / (endTime - startTime), 0.0, 1.0);
                resampledTimes.Add(time);
                resampledValues.Add(Lerp(startValue, endValue, fraction));
            }
            var record = new SeismicRecord();
            record.Name = source.Name + Messages.BuI() + upsampling.ToString(GetNumberCulture()) + Messages.CB();
            record.Code = source.Code;
            record.Depth = step;
            record.Remark = Messages.BRd();
            record.Samples = resampledTimes;
            record.Readings = new List<double>(resampledValues);
            record.Offsets = new List<double>(resampledValues);
            record.HighlightColor = source.HighlightColor;
            var result = record;
            // The new record is refreshed with RebuildSeries, SyncRecordData and then
            // UpdateRecordSpectra before it is returned.
            RebuildSeries(result);
            SyncRecordData(result);
            UpdateRecordSpectra(result);
            return result;
        }

        /// <summary>
        /// Removes content above the source record's Nyquist frequency from an oversampled record,
        /// then keeps every factor-th sample to return to the source length. factor must equal the
        /// upsampling actually used to build oversampled, which ResampleSeries may have halved, or
        /// the kept samples fall at the wrong times.
        /// </summary>
        private SeismicRecord LowPassFilter(SeismicRecord source, SeismicRecord oversampled, int factor)
        {
            if (oversampled == null || oversampled.Offsets.Count < 4 || oversampled.Depth <= 0 || factor < 2) return null;
            var count = oversampled.Offsets.Count;
            var fft = new FourierTransform(count);
            var spectrum = fft.Transform(oversampled.Offsets.Select(t => new Complex(t, 0)).ToArray(), false);
            // The cutoff is half the source sampling rate, e.g. 50 Hz for a 0.01 interval.
            var cutoff = 0.5 / source.Depth;
            var frequencyStep = 1.0 / (count * oversampled.Depth);
            for (var i = 0; i < count; i++)
            {
                // Bins above count/2 are measured as mirrored frequencies, so both halves of the
                // spectrum are cut symmetrically. Example: N=4000 with oversampled interval 0.0025
                // gives a 0.1 Hz step, and with a 50 Hz cutoff bins 501 to 3499 are zeroed.
                var frequency = i <= count / 2 ? i * frequencyStep : (count - i) * frequencyStep;
                if (frequency > cutoff + 1e-10) spectrum[i] = Complex.Zero;
            }

            var filtered = fft.Transform(spectrum, true);
            var values = new List<double>(source.Offsets.Count);
            for (var i = 0; i < source.Offsets.Count; i++)
            {
                var sourceIndex = Math.Min(count - 1, i * factor);
                // Only the real part is kept, and the index is capped at the last filtered sample.
                values.Add(filtered[sourceIndex].Real);
            }

            var result = CreateDerivedRecord(source, 0.0, values);
            result.Name = source.Name + Messages.Bui();
            SyncRecordData(result);
            UpdateRecordSpectra(result);
            return result;
        }

        /// <summary>
        /// Returns the root mean square of the BackSettings velocities whose positions fall in
        /// [start, end], with a small tolerance at both ends. The result is NaN for a null or
        /// non-visible record, for an empty or reversed band, and when no finite value lies inside.
        /// </summary>
        private static double RootMeanSquareInBand(SeismicRecord record, double start, double end)
        {
            if (record == null || !record.IsVisible || end <= start) return double.NaN;
            var count = Math.Min(record.BackSettings.GetPositions().Count, record.BackSettings.GetVelocities().Count);
            var sum = 0.0;
            var samples = 0;
            for (var i = 0; i < count; i++)
            {
                var position = record.BackSettings.GetPositions()[i];
                if (position < start - 1e-12 || position > end + 1e-12) continue;
                var value = record.BackSettings.GetVelocities()[i];
                if (!double.IsFinite(value)) continue;
                sum += value * value;
                samples++;
            }

            return samples == 0 ? double.NaN : Math.Sqrt(sum / samples);
        }

        /// <summary>
        /// Returns the median of the finite values, or NaN when none are finite. Example: [3, 1,
        /// NaN, 2, 10] sorts to [1, 2, 3, 10], so the result is (2+3)/2 = 2.5.
        /// </summary>
        private static double FormatShotIds(IReadOnlyList<double> values)
        {
            var sorted = values.Where(double.IsFinite).OrderBy(t => t).ToArray();
            if (sorted.Length == 0) return double.NaN;
            var mid = sorted.Length / 2;
            return (sorted.Length % 2) == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2.0;
        }

        /// <summary>
        /// Splits the shared position range into four fixed bands and reports the RMS of base and
        /// surface in each, with their ratio and the ratio to the anti-aliased surface. Entries are
        /// paired by index using the base record's positions, so both records must share the same
        /// position grid.
        /// </summary>
        private List<BandResult> ComputeBandRatios(SeismicRecord baseRecord, SeismicRecord surface, SeismicRecord antiAliasedSurface)
        {
            var result = new List<BandResult>();
            if (surface == null) return result;
            if (!baseRecord.IsVisible) UpdateRecordSpectra(baseRecord);
            if (!surface.IsVisible) UpdateRecordSpectra(surface);
            if (antiAliasedSurface != null && !antiAliasedSurface.IsVisible) UpdateRecordSpectra(antiAliasedSurface);
            var count = Math.Min(baseRecord.BackSettings.GetPositions().Count, surface.BackSettings.GetPositions().Count);
            if (count == 0) return result;
            // Bands are capped at the smaller Bias of the two records. With 12, the bands are
            // (0,5), (5,10), (10,12) and (20,12), and the last is dropped below.
            var maxPosition = Math.Min(baseRecord.BackSettings.GetBias(), surface.BackSettings.GetBias());
            var bands = new[]
            {
                (0.0, Math.Min(5.0, maxPosition)),
                (5.0, Math.Min(10.0, maxPosition)),
                (10.0, Math.Min(20.0, maxPosition)),
                (20.0, maxPosition)
            };
            foreach (var (bandStart, bandEnd) in bands)
            {
                if (bandEnd <= bandStart + 1e-9) continue;
                var baseSum = 0.0;
                var surfaceSum = 0.0;
                var samples = 0;
                for (var i = 0; i < count; i++)
                {
                    var position = baseRecord.BackSettings.GetPositions()[i];
                    // Both band edges are inclusive, so a position lying exactly on a boundary
                    // such as 5.0 counts in both neighbouring bands.
                    if (position < bandStart - 1e-12 || position > bandEnd + 1e-12) continue;
                    var baseValue = baseRecord.BackSettings.GetVelocities()[i];
                    var surfaceValue = surface.BackSettings.GetVelocities()[i];
                    if (!double.IsFinite(baseValue) || !double.IsFinite(surfaceValue)) continue;
                    baseSum += baseValue * baseValue;
                    surfaceSum += surfaceValue * surfaceValue;
                    samples++;
                }

                if (samples == 0) continue;
                var baseRms = Math.Sqrt(baseSum / samples);
                var surfaceRms = Math.Sqrt(surfaceSum / samples);
                // A null or non-visible anti-aliased record gives NaN here, and the anti-aliased
                // ratio then becomes NaN as well.
                var antiAliasedRms = RootMeanSquareInBand(antiAliasedSurface, bandStart, bandEnd);
                var band = new BandResult();
                band.SetBandStart(bandStart);
                band.SetBandEnd(bandEnd);
                band.SetBaseRms(baseRms);
                band.SetSurfaceRms(surfaceRms);
                band.SetRatio(baseRms > 1e-15 ? surfaceRms / baseRms : double.NaN);
                band.SetAntiAliasedRms(antiAliasedRms);
                band.SetAntiAliasedRatio(double.IsFinite(antiAliasedRms) && antiAliasedRms > 1e-15 ? surfaceRms / antiAliasedRms : double.NaN);
                result.Add(band);
            }

            return result;
        }

        /// <summary>
        /// Returns the mean and the maximum of |surface| / |base| spectral values over periods in
        /// [tStart, tEnd]. Points where the base is near zero, or where the ratio is not finite,
        /// are skipped. Only surfaceSa is checked for null.
        /// </summary>
        private static (double mean, double max) ComputeBandAmplification(IReadOnlyList<double> periods, IReadOnlyList<double> baseSa, IReadOnlyList<double> surfaceSa, double tStart, double tEnd)
        {
            if (surfaceSa == null) return (double.NaN, double.NaN);
            var count = Math.Min(periods.Count, Math.Min(baseSa.Count, surfaceSa.Count));
            var sum = 0.0;
            var maxFRatio = 0.0;
            var samples = 0;
            for (var i = 0; i < count; i++)
            {
                var period = periods[i];
                if (period < tStart - 1e-12 || period > tEnd + 1e-12) continue;
                var baseValue = Math.Abs(baseSa[i]);
                if (baseValue <= 1e-12) continue;
                var fRatio = Math.Abs(surfaceSa[i]) / baseValue;
                if (!double.IsFinite(fRatio)) continue;
                sum += fRatio;
                maxFRatio = Math.Max(maxFRatio, fRatio);
                samples++;
            }

            return samples == 0 ? (double.NaN, double.NaN) : (sum / samples, maxFRatio);
        }

        /// <summary>
        /// Builds a point-by-point surface/base velocity ratio at the base record's positions, with
        /// NaN where the base magnitude is 1e-12 or less. Both velocity lists must be at least as
        /// long as the shorter position list.
        /// </summary>
        private (List<double>, List<double>) ComputeTransferRatio(SeismicRecord baseRecord, SeismicRecord surface)
        {
            if (surface == null) return ([], []);
            if (!baseRecord.IsVisible) UpdateRecordSpectra(baseRecord);
            if (!surface.IsVisible) UpdateRecordSpectra(surface);
            var count = Math.Min(baseRecord.BackSettings.GetPositions().Count, surface.BackSettings.GetPositions().Count);
            var positions = new List<double>(count);
            var ratios = new List<double>(count);
            for (var i = 0; i < count; i++)
            {
                var baseValue = baseRecord.BackSettings.GetVelocities()[i];
                var surfaceValue = surface.BackSettings.GetVelocities()[i];
                positions.Add(baseRecord.BackSettings.GetPositions()[i]);
                ratios.Add(Math.Abs(baseValue) > 1e-12 ? surfaceValue / baseValue : double.NaN);
            }

            return (positions, ratios);
        }

        private string GetLocalizedLabel(Panel panel, string key)
        {
            // The map is built on the first call and reused. Panels missing from it fall back to
            // translating key, and key is ignored for panels that are mapped.
            PanelLabelMap ??= BuildLabelMap();
            return PanelLabelMap.TryGetValue(panel, out var value) ? QuadeLin.Ortak.OrtakDil.Sec(value.Item1, value.Item2) : Lang.Translate(key);
        }

        /// <summary>
        /// Pairs each panel with two message strings that OrtakDil.Sec chooses between. The indexer
        /// initializer overwrites a repeated panel rather than throwing, but a null panel field
        /// throws when the map is built.
        /// </summary>
        private Dictionary<Panel, (string, string)> BuildLabelMap()
        {
            return new Dictionary<Panel, (string, string)>
            {
                [PrintZone01Panel] = (Messages.mk(), Messages.mL()),
                [PrintZone02Panel] = (Messages.aAK(), Messages.aAk()),
                [DepthProfilePanel] = (Messages.BuJ(), Messages.Buj()),
                [DensityPanel] = (Messages.acT(), Messages.act()),
                [LayerBarPanel] = (Messages.BuK(), Messages.Buk()),
                [DualStripPanel] = (Messages.BuL(), Messages.Bul()),
                [BandPanel] = (Messages.BuM(), Messages.Bum()),
                [PrintZone13Panel] = (Messages.BuN(), Messages.Bun()),
                [FieldRangePanel] = (Messages.BuO(), Messages.Buo()),
                [PrintZone15Panel] = (Messages.BuP(), Messages.Bup()),
                [PrintZone03Panel] = (Messages.aJP(), Messages.aJp()),
                [PrintZone04Panel] = (Messages.wT(), Messages.wt()),
                [AlternatePointsPanel] = (Messages.BuQ(), Messages.QR()),
                [PrintZone06Panel] = (Messages.Buq(), Messages.BuR()),
                [FallbackPointsPanel] = (Messages.Bur(), Messages.BuS()),
                [GreenDetailPanel] = (Messages.Bus(), Messages.BuT()),
                [PanelMiddle] = (Messages.But(), Messages.BuU()),
                [summaryPanel] = (Messages.Buu(), Messages.BuV()),
                [PrintSummaryPanel] = (Messages.Buv(), Messages.aAm()),
                [PrintRegion2Panel] = (Messages.axR(), Messages.axr()),
                [PrintRegion3Panel] = (Messages.ZF(), Messages.Zf()),
                [PrintRegion4Panel] = (Messages.Rc(), Messages.RD()),
                [PrintRegion5Panel] = (Messages.BuW(), Messages.aCV()),
                [PrintRegion6Panel] = (Messages.uF(), Messages.uf()),
                [PrintRegion7Panel] = (Messages.Buw(), Messages.BuX()),
                [PrintSheetSlot1Panel] = (Messages.axV(), Messages.axy()),
                [PrintSheetSlot4Panel] = (Messages.Bux(), Messages.BuY()),
                [GridlessPanel] = (Messages.Buy(), Messages.BuZ()),
                [PrintSheetSlot6Panel] = (Messages.uF(), Messages.uf()),
                [PrintSheetSlot7Panel] = (Messages.Buz(), Messages.BVA()),
                [ChartPanel4] = (Messages.BVa(), Messages.BVB()),
                [ChartPanel5] = (Messages.BVb(), Messages.BVC()),
                [ChartPanel6] = (Messages.BVc(), Messages.BVD()),
                [ChartPanel7] = (Messages.BVd(), Messages.BVE()),
                [ChartPanel8] = (Messages.BVe(), Messages.BVF()),
                [PrintSheetZone01Panel] = (Messages.BVf(), Messages.BVG()),
                [PrintSheetZone02Panel] = (Messages.BVg(), Messages.Blz()),
                [PrintSheetZone03Panel] = (Messages.BVH(), Messages.BMA()),
                [PrintSheetZone04Panel] = (Messages.BVh(), Messages.BVI()),
                [PrintSheetZone05Panel] = (Messages.BVi(), Messages.BVJ()),
                [PrintSheetZone06Panel] = (Messages.BVj(), Messages.BVK()),
                [PrintSheetZone07Panel] = (Messages.BVk(), Messages.BVL()),
                [PrintSheetZone08Panel] = (Messages.BVl(), Messages.BVM()),
                [PrintSheetZone09Panel] = (Messages.BVm(), Messages.BVN()),
                [PrintSheetZone10Panel] = (Messages.BVn(), Messages.BVO()),
                [PrintSheetZone11Panel] = (Messages.BuW(), Messages.aCV()),
                [PrintSheetZone12Panel] = (Messages.BVo(), Messages.BVP()),
                [NotePanel1] = (Messages.BVp(), Messages.BVQ()),
                [NotePanel4] = (Messages.BVq(), Messages.vc()),
            };
        }

        /// <summary>
        /// Allows one tick per 45 pixels plus one, clamped to 2–8. Width 200 gives floor(4.44)+1 =
        /// 5, width 0 gives 2, and width 400 gives 9, capped to 8.
        /// </summary>
        private static int GetTickCount(float width) => Math.Clamp((int)Math.Floor(Math.Max(0f, width) / 45.0) + 1, 2, 8);

        /// <summary>
        /// Builds the axis scale through TickGenerator, measuring candidate labels with the given
        /// font and graphics. When the scale picks a unit, the pair of extracted and chosen units
        /// is stored in PendingSelection.
        /// </summary>
        private AxisScale CreateAxisTicks(Graphics g, RectangleF bounds, Font font, double minimum, double maximum, bool logScale)
        {
            var unit = TickGenerator.ExtractUnit(lastTag);
            var scale = TickGenerator.BuildAxisScale(minimum, maximum, bounds.Width, text => g.MeasureString(text, font).Width, logScale, unit, GetNumberCulture(), 6.0, 8);
            if (scale.Unit != null)
            {
                PendingSelection = (unit, scale.Unit);
            }

            return scale;
        }

        /// <summary>
        /// Places each tick linearly between the scale's minimum and maximum across the bounds
        /// width, centred 2 pixels below the bottom edge. The span is floored at 1e-300 so that a
        /// flat range does not divide by zero, and ticks with empty labels are skipped.
        /// </summary>
        private static void DrawAxisTicks(Graphics g, RectangleF bounds, Font font, Brush brush, AxisScale scale)
        {
            var span = Math.Max(1e-300, scale.GetMaxValue() - scale.GetMinValue());
            for (var i = 0; i < scale.GetTickValues().Count && i < scale.GetTickLabels().Count; i++)
            {
                var label = scale.GetTickLabels()[i];
                if (string.IsNullOrEmpty(label)) continue;
                var x = bounds.Left + (float)((scale.GetTickValues()[i] - scale.GetMinValue()) / span * bounds.Width);
                var size = g.MeasureString(label, font);
                g.DrawString(label, font, brush, x - size.Width / 2f, bounds.Bottom + 2f);
            }
        }

        /// <summary>
        /// Measures every label and draws only those that ComputeNonOverlapMask keeps, given 4.0 as
        /// spacing. Each label is centred on its x position with its top at y.
        /// </summary>
        private static void DrawNonOverlappingLabels(Graphics g, Font font, Brush brush, IReadOnlyList<float> positions, IReadOnlyList<string> labels, float y)
        {
            var n = Math.Min(positions.Count, labels.Count);
            var widths = new List<double>(n);
            var centers = new List<double>(n);
            for (var i = 0; i < n; i++)
            {
                widths.Add(g.MeasureString(labels[i], font).Width);
                centers.Add(positions[i]);
            }

            var visible = TickGenerator.ComputeNonOverlapMask(centers, widths, 4.0);
            for (var i = 0; i < n; i++)
            {
                if (!visible[i]) continue;
                g.DrawString(labels[i], font, brush, positions[i] - (float)widths[i] / 2f, y);
            }
        }

        /// <summary>
        /// Sorts the labels by vertical position and uses the font line height as each label's
        /// extent for the overlap mask. visible[k] therefore refers to the k-th label in sorted
        /// order and is mapped back through order[k]. Labels are right-aligned at right and
        /// vertically centred on their position.
        /// </summary>
        private static void DrawLabelsByPosition(Graphics g, Font font, Brush brush, IReadOnlyList<float> positions, IReadOnlyList<string> labels, float right)
        {
            var n = Math.Min(positions.Count, labels.Count);
            var order = Enumerable.Range(0, n)
                .OrderBy(i => positions[i])
                .ToList();
            var pitch = font.GetHeight(g);
            var visible = TickGenerator.ComputeNonOverlapMask(order.Select(i => (double)positions[i]).ToList(), order.Select(_ => (double)pitch).ToList(), 1.0);
            for (var k = 0; k < order.Count; k++)
            {
                if (!visible[k]) continue;
                var idx = order[k];
                var size = g.MeasureString(labels[idx], font);
                g.DrawString(labels[idx], font, brush, right - size.Width, positions[idx] - size.Height / 2f);
            }
        }

        /// <summary>
        /// Reads column 15 of a layer grid row. It returns NaN for an out-of-range index, the
        /// new-row placeholder, a row with too few cells, blank text, or text that ParseDouble
        /// cannot read.
        /// </summary>
        private double GetRowValue(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= layerGrid.Rows.Count) return double.NaN;
            var row = layerGrid.Rows[rowIndex];
            if (row.IsNewRow || row.Cells.Count <= 15) return double.NaN;
            var text = Convert.ToString(row.Cells[15].Value)?.Trim() ?? string.Empty;
            return text.Length == 0 ? double.NaN : ParseDouble(row.Cells[15].Value, double.NaN);
        }

        /// <summary>
        /// Draws the layer rows as depth bands scaled by the deepest layer bottom, hatching rows
        /// whose third value is non-zero. Layers must not be empty, because Max throws
        /// InvalidOperationException on an empty sequence. Example: with maxDepth 30 and height
        /// 300, a row from 6 to 9 spans y offsets 60 to 90.
        /// </summary>
        private void DrawHatchedLayers(Graphics g, RectangleF bounds, Font font, Brush brush)
        {
            var label = QuadeLin.Ortak.OrtakDil.Sec(Messages.BVR(), Messages.BVr());
            var rows = Layers.Select(GetLayerRow).ToList();
            var maxDepth = Math.Max(1e-9, Layers.Max(t => t.GetBottomDepth()));
            var ranges = rows
                .Where(t => t.Item1 < t.Item2)
                .Select(t => (t.Item1, t.Item2, t.Item3))
                .ToList();
            using Brush textBrush = new SolidBrush(Color.FromArgb(130, 138, 148));
            // When no row has top above bottom, only a centred caption at 45% height and the value
            // axis are drawn.
            if (ranges.Count == 0)
            {
                var size = g.MeasureString(label, font);
                g.DrawString(label, font, textBrush, bounds.Left + Math.Max(0f, (bounds.Width - size.Width) / 2f), bounds.Top + bounds.Height * 0.45f);
                DrawValueAxis(g, bounds, font, brush, maxDepth);
                return;
            }

            DrawCurveSeries(g, bounds, font, brush, ranges, Messages.cK());
            using var hatch = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(200, 205, 212), Color.FromArgb(246, 247, 249));
            foreach (var (top, bottom, _) in rows.Where(t => t.Item3 != 0))
            {
                var topY = bounds.Top + (float)(top / maxDepth * bounds.Height);
                var bottomY = bounds.Top + (float)(bottom / maxDepth * bounds.Height);
                // Bands thinner than half a pixel are skipped. The caption is drawn only when the
                // band is at least the text height plus 2 pixels.
                if (bottomY - topY < 0.5f) continue;
                g.FillRectangle(hatch, bounds.Left + 1f, topY, bounds.Width - 1f, bottomY - topY);
                var size = g.MeasureString(label, font);
                if (bottomY - topY >= size.Height + 2f)
                {
                    g.DrawString(label, font, textBrush, bounds.Left + Math.Max(0f, (bounds.Width - size.Width) / 2f), (topY + bottomY - size.Height) / 2f);
                }
            }
        }

        private void BindTabLayouts()
        {
            BindTabLayout(PrintImageTab, PrintSideLayout);
            BindTabLayout(PrintTableTab, PrintSummaryLayout);
        }

        /// <summary>
        /// Undocks the layout and pins it at the origin with AutoScroll on, so the tab scrolls when
        /// the layout is larger than the tab. The event subscriptions keep the binding object
        /// reachable, and ApplySize runs once for the initial size.
        /// </summary>
        private static void BindTabLayout(TabPage tab, TableLayoutPanel layout)
        {
            var binding = new TabBinding();
            binding.Layout = layout;
            binding.Tab = tab;
            binding.Layout.Dock = DockStyle.None;
            binding.Layout.Location = new Point(0, 0);
            binding.Tab.AutoScroll = true;
            binding.Tab.Resize += binding.OnTabResized;
            binding.Tab.VisibleChanged += binding.OnTabShown;
            binding.ApplySize();
        }

        /// <summary>
        /// Returns 0.5 when the input control is absent, and otherwise the control's value clamped
        /// to 0.05–2.5.
        /// </summary>
        private double GetDampingRatio() => PrintUnitsInput == null ? 0.5 : Math.Clamp((double)PrintUnitsInput.Value, 0.05, 2.5);
    }
}
