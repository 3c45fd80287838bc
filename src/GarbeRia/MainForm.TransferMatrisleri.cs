/*
 * Propagates a recorded motion through a stack of soil layers in the frequency domain and turns
 * the results back into time histories and summary values. ComputeSiteResponse and
 * ComputeTransferSpectra both zero-pad the record's Offsets and take a forward Fourier transform.
 * For each positive frequency they call ComputeLayerMatrices, which chains LayerTransferMatrix
 * products, built from ComplexShearModulus and DampedModulus, into one 2×2 matrix per layer top.
 * Per-frequency results are written together with their complex conjugates at mirrored bins, so
 * the inverse transform is real. The remaining methods read form controls into AnalysisOptions2,
 * choose output depths, interpolate curve values and build derived records.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Builds strain and stress spectra at the middle of each layer and hands them to
    /// ComputeSpectralPeaks, which runs in parallel through the shared SpectrumComputation object.
    /// The result carries that object's Peaks and PeaksB and every non-null series.
    /// </summary>
    private ResultArrays ComputeSiteResponse(SeismicRecord record, IReadOnlyList<LayerState> states, AnalysisOptions2 options)
    {
        // The parallel step receives its inputs and returns its outputs through this one object,
        // so every field it uses is assigned before Parallel.For starts.
        SpectrumComputation state = new SpectrumComputation();
        state.Form = this;
        state.Record = record;
        // SampleLimit is the number of real samples. The transform length Count from
        // EstimateIterations must be at least this large for the copy loop below to stay inside
        // input.
        state.SampleLimit = state.Record.Offsets.Count;
        int layerCount = Layers.Count;
        state.Count = EstimateIterations(state.SampleLimit, state.Record.Depth, states);
        // Entries past SampleLimit stay zero, which pads the record to the transform length.
        Complex[] input = new Complex[state.Count];
        for (int i = 0; i < state.SampleLimit; i++)
        {
            input[i] = new Complex(state.Record.Offsets[i], 0.0);
        }
        state.Transformer = new FourierTransform(state.Count);
        Complex[] spectrum = state.Transformer.Transform(input, false);
        // Each layer gets one strain array (SpectrumA) and one stress array (SpectrumB), created
        // by the state object's allocators.
        state.SpectrumA = Enumerable.Select(Enumerable.Range(0, layerCount), new Func<int, Complex[]>(state.AllocateSpectrum)).ToArray();
        state.SpectrumB = Enumerable.Select(Enumerable.Range(0, layerCount), new Func<int, Complex[]>(state.AllocateSpectrumB)).ToArray();
        // Record.Depth acts as the sample interval here, so the bin spacing is 1/(Count·Depth).
        // For example, Count 4096 and Depth 0.01 give about 0.0244 per bin.
        double frequencyStep = 1.0 / (state.Count * state.Record.Depth);
        int half = state.Count / 2;
        // Bin 0 is skipped, so index 0 of each layer spectrum keeps whatever the allocators put
        // there.
        for (int j = 1; j <= half; j++)
        {
            // Only an even Count has a Nyquist bin, at Count/2. For an odd Count the loop stops at
            // (Count−1)/2, and every bin has a distinct mirror.
            bool isNyquist = state.Count % 2 == 0 && j == state.Count / 2;
            // Angular frequency is 2π·j·frequencyStep. It is positive because j starts at 1, so
            // the division by ω² below never divides by zero.
            double omega = 6.2831853071795862 * (double)j * frequencyStep;
            ComputeLayerMatrices(states, omega, options, out Complex surfaceRatio, out Complex baseInverse, out Complex[] midLayerStresses, out Complex[] moduli, out TransferMatrix[] matrices);
            // Treats the spectrum as acceleration and converts it to displacement by dividing by
            // −ω², since a second time derivative multiplies by (iω)² = −ω².
            Complex displacement = -spectrum[j] / (omega * omega);
            // baseInverse is zero when ComputeLayerMatrices found the reference term too small to
            // invert, and that zeroes every layer's response at this frequency.
            Complex baseMotion = baseInverse * displacement;
            for (int k = 0; k < layerCount; k++)
            {
                // midLayerStresses holds the stress-row term at each layer's mid-depth per unit
                // surface value, so multiplying it by baseMotion gives the stress at that depth.
                Complex stress = midLayerStresses[k] * baseMotion;
                // Strain is stress divided by the complex modulus. A modulus magnitude at or below
                // 1e-20 gives zero strain instead of a huge or infinite value.
                Complex strain = Complex.Abs(moduli[k]) > 1E-20 ? stress / moduli[k] : Complex.Zero;
                // The Nyquist bin has no mirror partner, so its imaginary part is dropped to keep
                // the inverse transform real.
                if (isNyquist)
                {
                    strain = new Complex(strain.Real, 0.0);
                    stress = new Complex(stress.Real, 0.0);
                }
                state.SpectrumA[k][j] = strain;
                state.SpectrumB[k][j] = stress;
                // Writing the conjugate into bin Count−j makes each spectrum Hermitian. Because j
                // ≥ 1, mirror is always below Count; for example, Count 8 and j 3 write bins 3 and
                // 5.
                int mirror = state.Count - j;
                if (!isNyquist && mirror < state.Count)
                {
                    state.SpectrumA[k][mirror] = Complex.Conjugate(strain);
                    state.SpectrumB[k][mirror] = Complex.Conjugate(stress);
                }
            }
        }
        state.Peaks = new double[layerCount];
        state.PeaksB = new double[layerCount];
        // blockLimit works out to 262144, because 8388608/32 exceeds 2000. blockSize divides it
        // among the layers with a floor of 500. For example, 10 layers give 26214, and 40000
        // samples then give Step = ceil(40000/26214) = 2.
        int blockLimit = Math.Max(2000, (int)(8388608.0 / Math.Max(1.0, 32.0)));
        int blockSize = Math.Max(500, blockLimit / Math.Max(1, layerCount));
        state.Step = Math.Max(1, (int)Math.Ceiling((double)state.SampleLimit / (double)blockSize));
        state.Results = new Series[layerCount];
        // The layers run concurrently against the same state object, which is why Peaks, PeaksB,
        // Results and Step are all set beforehand.
        Parallel.For(0, layerCount, new Action<int>(state.ComputeSpectralPeaks));
        Dictionary<int, Series> seriesByChannel = new Dictionary<int, Series>(layerCount);
        for (int n = 0; n < layerCount; n++)
        {
            // Layers without a series are skipped. If two series share a Channel, the map keeps
            // only the one from the later layer.
            if (state.Results[n] != null)
            {
                seriesByChannel[state.Results[n].Channel] = state.Results[n];
            }
        }
        ResultArrays result = new ResultArrays();
        result.Values = state.Peaks;
        result.Weights = state.PeaksB;
        result.Samples = seriesByChannel;
        return result;
    }

    /// <summary>
    /// Computes the motion at each requested depth plus the surface-to-reference amplification
    /// curve. It returns a map from depth to SoilLayer summary, and frequency and amplification
    /// lists with one entry per bin from 0 to Size/2.
    /// </summary>
    private (SortedDictionary<double, SoilLayer>, List<double>, List<double>) ComputeTransferSpectra(SeismicRecord record, IReadOnlyList<LayerState> states, AnalysisOptions2 options, IEnumerable<double> depths)
    {
        PeriodClamp clamp = new PeriodClamp();
        int sampleCount = record.Offsets.Count;
        // Besides the transform length, this call yields three bounds, which are stored on the
        // form together with both sizes.
        clamp.Size = EstimateIterationsDetailed(sampleCount, record.Depth, states, out double lower, out double reference, out double limit);
        CurrentLayerIndex = clamp.Size;
        CurrentRecordIndex = sampleCount;
        PeriodLimit = limit;
        LowerBound = lower;
        ReferenceDepth = reference;
        Complex[] input = new Complex[clamp.Size];
        for (int i = 0; i < sampleCount; i++)
        {
            input[i] = new Complex(record.Offsets[i], 0.0);
        }
        FourierTransform transformer = new FourierTransform(clamp.Size);
        Complex[] spectrum = transformer.Transform(input, false);
        double frequencyStep = 1.0 / (clamp.Size * record.Depth);
        clamp.MaxValue = Layers[Layers.Count - 1].GetBottomDepth();
        // Requested depths pass through ClampToPeriod, duplicates are removed, and the rest are
        // ordered; ToList evaluates the query at once.
        List<double> depthList = Enumerable.ToList(Enumerable.OrderBy(Enumerable.Distinct(Enumerable.Select(depths, new Func<double, double>(clamp.ClampToPeriod))), new Func<double, double>(DelegateCache.Instance.ValueOf)));
        clamp.Target = RoundSixDecimals(clamp.MaxValue);
        // Guarantees the profile bottom is among the output depths: if no listed depth is near it,
        // it is appended and the list is re-sorted.
        if (!Enumerable.Any(depthList, new Func<double, bool>(clamp.IsNearTarget)))
        {
            depthList.Add(clamp.Target);
            depthList.Sort();
        }
        // Creates one spectrum buffer per depth, keyed by KeyOf; the loop below looks the buffers
        // up by the depth values themselves.
        Dictionary<double, Complex[]> spectraByDepth = Enumerable.ToDictionary(depthList, new Func<double, double>(DelegateCache.Instance.KeyOf), new Func<double, Complex[]>(clamp.AllocateBuffer));
        List<double> frequencies = new List<double>();
        List<double> amplifications = new List<double>();
        int half = clamp.Size / 2;
        for (int i = 0; i <= half; i++)
        {
            bool isNyquist = clamp.Size % 2 == 0 && i == clamp.Size / 2;
            // The zero-frequency bin passes through unchanged at every depth and is reported with
            // amplification 1. This also keeps ω = 0 out of ComputeLayerMatrices.
            if (i == 0)
            {
                foreach (double depth in depthList)
                {
                    spectraByDepth[depth][0] = spectrum[0];
                }
                frequencies.Add(0.0);
                amplifications.Add(1.0);
                continue;
            }
            double omega = 6.2831853071795862 * (double)i * frequencyStep;
            ComputeLayerMatrices(states, omega, options, out Complex surfaceRatio, out Complex baseInverse, out Complex[] midLayerStresses, out Complex[] moduli, out TransferMatrix[] matrices);
            frequencies.Add((double)i * frequencyStep);
            // The amplification is the magnitude of surfaceRatio, which is baseInverse times the
            // accumulated scale factor.
            amplifications.Add(Complex.Abs(surfaceRatio));
            foreach (double depth in depthList)
            {
                // The transfer to this depth is divided by the reference term through baseInverse,
                // and the scale factor shared by matrices and baseInverse cancels out. The record
                // spectrum is multiplied directly here, with no displacement conversion.
                Complex transfer = ComputeSurfaceTransfer(states, matrices, depth, omega) * baseInverse;
                Complex value = spectrum[i] * transfer;
                if (isNyquist)
                {
                    value = new Complex(value.Real, 0.0);
                }
                spectraByDepth[depth][i] = value;
                int mirror = clamp.Size - i;
                if (!isNyquist && mirror < clamp.Size)
                {
                    spectraByDepth[depth][mirror] = Complex.Conjugate(value);
                }
            }
        }
        SortedDictionary<double, SoilLayer> sortedDictionary = new SortedDictionary<double, SoilLayer>();
        List<double> defaultPeriods = DefaultFrequencyList();
        List<double> referencePeriods = ReferenceFrequencyList();
        foreach (double current in depthList)
        {
            FrequencyContext frequency = new FrequencyContext();
            frequency.Target = current;
            // Inverse transform; only the real parts of the first sampleCount samples are kept,
            // which drops the zero-padded tail.
            Complex[] timeSignal = transformer.Transform(spectraByDepth[frequency.Target], true);
            List<double> motion = new List<double>(sampleCount);
            for (int j = 0; j < sampleCount; j++)
            {
                motion.Add(timeSignal[j].Real);
            }
            SeismicRecord derived = CreateDerivedRecord(record, frequency.Target, motion);
            (List<double> Item1, List<double> Item2) differences = DifferenceSeries(derived.ArrivalTimes, derived.Velocities, record.Amplitudes, record.Residuals);
            List<double> item = differences.Item1;
            List<double> item2 = differences.Item2;
            // Each peak is the maximum of a PeakValue selector times 100, or 0 for an empty list.
            double num7 = derived.ArrivalTimes.Count == 0 ? 0.0 : Enumerable.Max(derived.ArrivalTimes, new Func<double, double>(DelegateCache.Instance.PeakValue1)) * 100.0;
            double num8 = derived.Velocities.Count == 0 ? 0.0 : Enumerable.Max(derived.Velocities, new Func<double, double>(DelegateCache.Instance.PeakValue2)) * 100.0;
            double num9 = item.Count == 0 ? 0.0 : Enumerable.Max(item, new Func<double, double>(DelegateCache.Instance.PeakValue3)) * 100.0;
            double num10 = item2.Count == 0 ? 0.0 : Enumerable.Max(item2, new Func<double, double>(DelegateCache.Instance.PeakValue4)) * 100.0;
            derived.Amplitudes = new List<double>(item);
            derived.Residuals = new List<double>(item2);
            derived.Labels.Add(Resources.Messages.ajh());
            // Full processing (record sync, response spectra, period lists) happens only at the
            // surface or at a depth near one of options.Frequencies. All other depths get empty
            // lists.
            bool flag2 = frequency.Target <= 1E-08 || Enumerable.Any(options.Frequencies, new Func<double, bool>(frequency.IsNearTargetStrict));
            if (flag2)
            {
                SyncRecordData(derived);
            }
            // Minimum and maximum of the second difference series, each times 100, and the spread
            // between them.
            double num11 = item2.Count == 0 ? 0.0 : item2.Min() * 100.0;
            double num12 = item2.Count == 0 ? 0.0 : item2.Max() * 100.0;
            double range = num12 - num11;
            // Peak of the real motion divided by 9.807, or 0 for no samples.
            double num13 = motion.Count == 0 ? 0.0 : Enumerable.Max(motion, new Func<double, double>(DelegateCache.Instance.PeakValue5)) / 9.807;
            double num14 = options.Damping;
            // When the damping option equals 5 within 1e-9, the spectrum already computed at that
            // damping is reused for Weights instead of being computed twice.
            bool isStandardDamping = Math.Abs(num14 - 5.0) < 1E-09;
            List<double> item3 = flag2 ? ComputeRecordSpectrum(derived, defaultPeriods, num14) : new List<double>();
            List<double> item5 = !flag2 ? new List<double>() : (isStandardDamping ? item3 : ComputeRecordSpectrum(derived, defaultPeriods, 5.0));
            List<double> item4 = flag2 ? ComputeRecordSpectrum(derived, referencePeriods, 5.0) : new List<double>();
            SoilLayer layerMotionState = new SoilLayer();
            layerMotionState.Time = frequency.Target;
            layerMotionState.Source = derived;
            layerMotionState.Energy = num13;
            layerMotionState.Power = num9;
            layerMotionState.Frequency = num10;
            layerMotionState.Amplitude = num7;
            layerMotionState.Phase = num8;
            layerMotionState.Damping = num9;
            layerMotionState.Depth = num10;
            layerMotionState.Pressure = num11;
            layerMotionState.Stress = num12;
            layerMotionState.Strain = range;
            layerMotionState.Depths = item;
            layerMotionState.Pressures = item2;
            layerMotionState.Stresses = flag2 ? new List<double>(defaultPeriods) : new List<double>();
            layerMotionState.Strains = item3;
            layerMotionState.Weights = item5;
            layerMotionState.Moduli = flag2 ? new List<double>(referencePeriods) : new List<double>();
            layerMotionState.Ratios = item4;
            // Keyed by depth, so the SortedDictionary returns entries in ascending depth order.
            sortedDictionary[frequency.Target] = layerMotionState;
        }
        return (sortedDictionary, frequencies, amplifications);
    }

    /// <summary>
    /// Returns element-wise ca−cc and cb−cd. All four lists must share one length, or
    /// InvalidOperationException is thrown. For example, ca [3,5] and cc [1,1] give [2,4].
    /// </summary>
    private static (List<double>, List<double>) DifferenceSeries(IReadOnlyList<double> ca, IReadOnlyList<double> cb, IReadOnlyList<double> cc, IReadOnlyList<double> cd)
    {
        if (ca.Count != cc.Count || cb.Count != cd.Count || ca.Count != cb.Count)
        {
            throw new InvalidOperationException(Resources.Messages.aJI());
        }
        int count = ca.Count;
        List<double> list = new List<double>(count);
        List<double> list2 = new List<double>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ca[i] - cc[i]);
            list2.Add(cb[i] - cd[i]);
        }
        return (list, list2);
    }

    /// <summary>
    /// For angular frequency cb, walks the layers from the top. It outputs ch[i], the cumulative
    /// matrix at the top of layer i; cf[i], the stress-row term at the mid-depth of layer i; cg[i],
    /// the complex modulus; ce, the inverse of the reference term; and cd, which is ce times the
    /// scale factor.
    /// </summary>
    private void ComputeLayerMatrices(IReadOnlyList<LayerState> ca, double cb, AnalysisOptions2 cc, out Complex cd, out Complex ce, out Complex[] cf, out Complex[] cg, out TransferMatrix[] ch)
    {
        int count = Layers.Count;
        ch = new TransferMatrix[count];
        cf = new Complex[count];
        cg = new Complex[count];
        TransferMatrix transferMatrix = TransferMatrix.Identity;
        // num is the product of all rescaling factors applied so far, starting at 1.
        double num = 1.0;
        for (int i = 0; i < count; i++)
        {
            SoilLayer3 layer = Layers[i];
            // Stored before this layer is multiplied in, so ch[i] maps the surface state to the
            // top of layer i.
            ch[i] = transferMatrix;
            Complex complex = ComplexShearModulus(layer, ca[i]);
            cg[i] = complex;
            // Using half the thickness gives the state at the middle of the layer; its Element21
            // goes into cf.
            TransferMatrix halfLayer = MultiplyTransfer(LayerTransferMatrix(layer, ca[i], 0.5 * layer.GetThickness(), cb), transferMatrix);
            cf[i] = halfLayer.Element21;
            transferMatrix = MultiplyTransfer(LayerTransferMatrix(layer, ca[i], layer.GetThickness(), cb), transferMatrix);
            // Rescaling happens only when the largest element magnitude exceeds 1e12 and is
            // finite, and num is still above 1e-280, which keeps the accumulated scale from
            // underflowing.
            double num2 = Math.Max(Math.Max(Complex.Abs(transferMatrix.Element11), Complex.Abs(transferMatrix.Element12)), Math.Max(Complex.Abs(transferMatrix.Element21), Complex.Abs(transferMatrix.Element22)));
            if (num2 <= 1E+12 || !double.IsFinite(num2) || !(num > 1E-280))
            {
                continue;
            }
            // Divides by the largest magnitude. Earlier stored matrices and cf entries get the
            // same factor so they stay consistent with the running product; cg is left unscaled.
            // For example, a largest element of 4e12 gives a factor of 2.5e-13, and num drops from
            // 1 to 2.5e-13.
            double num3 = 1.0 / num2;
            num *= num3;
            transferMatrix = new TransferMatrix(transferMatrix.Element11 * num3, transferMatrix.Element12 * num3, transferMatrix.Element21 * num3, transferMatrix.Element22 * num3);
            for (int j = 0; j <= i; j++)
            {
                ch[j] = new TransferMatrix(ch[j].Element11 * num3, ch[j].Element12 * num3, ch[j].Element21 * num3, ch[j].Element22 * num3);
                cf[j] *= num3;
            }
        }
        // Converged comes from the manual radio in BuildAnalysisOptions2. It puts an elastic
        // half-space below the profile, built from Velocity, Density and Stiffness. Otherwise the
        // reference is the profile response at options.Depth.
        if (cc.Converged)
        {
            // These inputs are floored at 1e-6, and Stiffness is read as a percentage; for
            // example, 2 becomes a ratio of 0.02.
            double num4 = Math.Max(1E-06, cc.Velocity);
            double num5 = Math.Max(1E-06, cc.Density);
            double num6 = Math.Max(0.0, cc.Stiffness) / 100.0;
            double num7 = num4 / 9.807;
            Complex complex3 = DampedModulus(num4 * num5 * num5 / 9.807, num6);
            // Wavenumber of the half-space, ω·√(num7/G), the same form LayerTransferMatrix uses.
            // complex5 is i times this wavenumber times the modulus.
            Complex complex4 = cb * Complex.Sqrt(num7 / complex3);
            Complex complex5 = Complex.ImaginaryOne * complex4 * complex3;
            // Combines the first-column terms of the profile matrix with the half-space term. If
            // that term is vanishingly small, only Element11 is used.
            Complex complex6 = ((Complex.Abs(complex5) > 1E-20) ? (transferMatrix.Element11 + transferMatrix.Element21 / complex5) : transferMatrix.Element11);
            // The 1e-20 threshold is multiplied by num because complex6 carries the same
            // accumulated scale as the matrices.
            double num8 = 1E-20 * num;
            bool flag = !(Complex.Abs(complex6) > num8);
            // Below the threshold the reference is treated as singular, and ce becomes zero
            // instead of being the result of a division.
            ce = ((!flag) ? (Complex.One / complex6) : Complex.Zero);
            // FailedCount rises on every call; ProcessedCount rises only when ce was zeroed.
            FailedCount++;
            if (flag)
            {
                ProcessedCount++;
            }
        }
        else
        {
            // Element11 at the chosen depth serves as the reference term, and ce is its inverse.
            Complex complex7 = ComputeSurfaceTransfer(ca, ch, cc.Depth, cb);
            double num9 = 1E-20 * num;
            bool flag2 = !(Complex.Abs(complex7) > num9);
            ce = ((!flag2) ? (Complex.One / complex7) : Complex.Zero);
            FailedCount++;
            if (flag2)
            {
                ProcessedCount++;
            }
        }
        // ch[0] is the identity times all rescaling factors, so its Element11 equals num; with no
        // layers, num is used directly. cd therefore equals ce·num, which does not depend on the
        // rescaling.
        Complex complex8 = ((count > 0) ? ch[0].Element11 : new Complex(num, 0.0));
        cd = ce * complex8;
    }

    /// <summary>
    /// Returns Element11 of the cumulative matrix at depth cc, per unit surface value and in the
    /// same scale as cb.
    /// </summary>
    private Complex ComputeSurfaceTransfer(IReadOnlyList<LayerState> ca, IReadOnlyList<TransferMatrix> cb, double cc, double cd)
    {
        DepthContext depth = new DepthContext();
        depth.Value = cc;
        // A depth at or below 1e-10 counts as the surface. It returns the top matrix's Element11
        // (the scale factor), or 1 when there are no matrices.
        if (depth.Value <= 1E-10)
        {
            return ((cb.Count > 0) ? cb[0].Element11 : Complex.One);
        }
        double bottom = Layers[Layers.Count - 1].GetBottomDepth();
        // Depths below the profile bottom are clamped to it. If IsWithinRange matches no layer,
        // the last layer is used.
        depth.Value = Math.Clamp(depth.Value, 0.0, bottom);
        int num2 = Layers.FindIndex(new Predicate<SoilLayer3>(depth.IsWithinRange));
        if (num2 < 0)
        {
            num2 = Layers.Count - 1;
        }
        SoilLayer3 layer = Layers[num2];
        // Offset inside the layer, clamped to [0, thickness]; for example, depth 7.5 in a layer
        // from 5 to 10 gives 2.5.
        double num3 = Math.Clamp(depth.Value - layer.GetTopDepth(), 0.0, layer.GetThickness());
        return MultiplyTransfer(LayerTransferMatrix(layer, ca[num2], num3, cd), cb[num2]).Element11;
    }

    /// <summary>
    /// Standard 2×2 product ca·cb. In the callers, cb is the matrix down to a layer top and ca is
    /// the layer's own matrix, so the order cannot be swapped.
    /// </summary>
    private static TransferMatrix MultiplyTransfer(TransferMatrix ca, TransferMatrix cb)
    {
        return new TransferMatrix(ca.Element11 * cb.Element11 + ca.Element12 * cb.Element21, ca.Element11 * cb.Element12 + ca.Element12 * cb.Element22, ca.Element21 * cb.Element11 + ca.Element22 * cb.Element21, ca.Element21 * cb.Element12 + ca.Element22 * cb.Element22);
    }

    /// <summary>
    /// Builds [cos kh, sin kh/(kG); −kG sin kh, cos kh] for thickness cc at angular frequency cd. G
    /// is the complex modulus and k = cd·√(ρ/G), with ρ = max(1e-12, GetAttenuation()/9.807).
    /// </summary>
    private TransferMatrix LayerTransferMatrix(SoilLayer3 ca, LayerState cb, double cc, double cd)
    {
        // Zero thickness or zero frequency yields the identity, which leaves any product
        // unchanged.
        if (cc <= 1E-12 || cd <= 1E-12)
        {
            return TransferMatrix.Identity;
        }
        double num = Math.Max(1E-12, ca.GetAttenuation() / 9.807);
        Complex val = ComplexShearModulus(ca, cb);
        Complex val2 = cd * Complex.Sqrt(num / val);
        Complex val4 = val2 * cc;
        Complex val5 = Complex.Cos(val4);
        Complex val6 = Complex.Sin(val4);
        Complex val7 = val * val2;
        // Guards the division by kG; a near-zero product also yields the identity.
        if (Complex.Abs(val7) < 1E-30)
        {
            return TransferMatrix.Identity;
        }
        return new TransferMatrix(val5, val6 / val7, -val7 * val6, val5);
    }

    /// <summary>
    /// The modulus is GetYield() times Alpha clamped to [0.01, 1], floored at 1e-9. Beta is clamped
    /// to [0.01, 30] and read as a percentage, so the ratio lies in 0.0001..0.3. For example, yield
    /// 80000, Alpha 0.5 and Beta 5 give DampedModulus(40000, 0.05).
    /// </summary>
    private static Complex ComplexShearModulus(SoilLayer3 ca, LayerState cb)
    {
        double num = Math.Max(1E-09, ca.GetYield() * Math.Clamp(cb.Alpha, 0.01, 1.0));
        double num2 = Math.Clamp(cb.Beta, 0.01, 30.0) / 100.0;
        return DampedModulus(num, num2);
    }

    /// <summary>
    /// Returns ca·(1−2ξ²) + i·ca·2ξ√(1−ξ²), with ξ clamped to [0, 0.49]. For example, ξ = 0.05
    /// gives a real part of 0.995·ca and an imaginary part of about 0.0999·ca.
    /// </summary>
    private static Complex DampedModulus(double ca, double cb)
    {
        double num = Math.Clamp(cb, 0.0, 0.49);
        double num2 = ca * (1.0 - 2.0 * num * num);
        double num3 = ca * 2.0 * num * Math.Sqrt(Math.Max(0.0, 1.0 - num * num));
        return new Complex(num2, num3);
    }

    /// <summary>
    /// Uses SolveEquivalentLinear and SpectrumAcceleration on the stored AnalysisResult4 when a
    /// result exists for the layer number, GetYield() and Distance() are positive, and both outputs
    /// are finite. Otherwise it interpolates the layer's own curve.
    /// </summary>
    private (double, double) LayerResponseAt(SoilLayer3 layer, double ca)
    {
        if (resultsById.TryGetValue(layer.GetLayerNumber(), out AnalysisResult4 value) && value != null && layer.GetYield() > 0.0 && layer.Distance() > 0.0)
        {
            // ca is floored at 1e-12 and divided by 100, and the result's Thickness is divided by
            // 100 as well.
            double cb = Math.Max(1E-12, ca) / 100.0;
            double num = value.Thickness / 100.0;
            double num2 = global::Dialogs.SegmentMath.SolveEquivalentLinear(cb, layer.GetYield(), layer.Distance(), num, value.ShearModulus, value.Density, value.Depth, value.Velocity, value.Damping).Item2;
            double num3 = SpectrumAcceleration(value, ca, value.MassFactor);
            if (double.IsFinite(num2) && double.IsFinite(num3))
            {
                return (num2, num3);
            }
        }
        return FindLayerAt(layer.Layers(), ca);
    }

    /// <summary>
    /// Looks up a curve ordered by start frequency. An empty curve gives (1.0, 2.0). A single
    /// point, or a value outside the range, gives the nearest end point's end and center
    /// frequencies.
    /// </summary>
    private static (double, double) FindLayerAt(IReadOnlyList<BoreholeSample> curve, double ca)
    {
        if (curve.Count == 0)
        {
            return (1.0, 2.0);
        }
        if (curve.Count == 1)
        {
            return (curve[0].GetEndFrequency(), curve[0].GetCenterFrequency());
        }
        double strain = Math.Max(1E-12, ca);
        if (strain <= curve[0].GetStartFrequency())
        {
            return (curve[0].GetEndFrequency(), curve[0].GetCenterFrequency());
        }
        BoreholeSample last = curve[curve.Count - 1];
        if (strain >= last.GetStartFrequency())
        {
            return (last.GetEndFrequency(), last.GetCenterFrequency());
        }
        // Interpolation is linear in log10 of the start frequency. For example, points at 1e-4 and
        // 1e-2 with strain 1e-3 give fraction 0.5, the midpoint of both values.
        for (int i = 0; i < curve.Count - 1; i++)
        {
            BoreholeSample lowerPoint = curve[i];
            BoreholeSample upperPoint = curve[i + 1];
            if (!(strain < lowerPoint.GetStartFrequency()) && !(strain > upperPoint.GetStartFrequency()))
            {
                double logLower = Math.Log10(Math.Max(1E-12, lowerPoint.GetStartFrequency()));
                double logUpper = Math.Log10(Math.Max(1E-12, upperPoint.GetStartFrequency()));
                double logStrain = Math.Log10(strain);
                // Equal start values at both ends give fraction 0, which returns the lower point's
                // values.
                double fraction = Math.Abs(logUpper - logLower) < 1E-12 ? 0.0 : (logStrain - logLower) / (logUpper - logLower);
                return (Lerp(lowerPoint.GetEndFrequency(), upperPoint.GetEndFrequency(), fraction), Lerp(lowerPoint.GetCenterFrequency(), upperPoint.GetCenterFrequency(), fraction));
            }
        }
        // Reached only when no adjacent pair brackets the value, which needs start frequencies
        // that are not ascending.
        return (last.GetEndFrequency(), last.GetCenterFrequency());
    }

    /// <summary>
    /// Event handler that discards stored groups and the current result. It does nothing while
    /// loading or when nothing is stored.
    /// </summary>
    private void ResetResults(object sender, EventArgs ca)
    {
        if (isLoading || groupsByName.Count == 0)
        {
            return;
        }
        groupsByName.Clear();
        currentResult = null;
        ClearResultDisplay();
        if (PrintSheetListGrid != null)
        {
            PrintSheetListGrid.Rows.Clear();
        }
        if (PrintSheetMatrixGrid != null)
        {
            PrintSheetMatrixGrid.Rows.Clear();
        }
        PrimaryButton.Enabled = false;
        // The status text embeds FilterFrequencyBox's value, formatted with NumberCulture(), and
        // is shown in orange.
        ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.BRC() + FilterFrequencyBox.Value.ToString(Resources.Messages.cD(), NumberCulture()) + Resources.Messages.BRc());
        ModeDescriptionLabel.ForeColor = Color.DarkOrange;
        InvalidateAllControls();
    }

    /// <summary>
    /// Reads form controls into AnalysisOptions2, clamping each value to a range. Depths are
    /// limited to the bottom of the last layer.
    /// </summary>
    private AnalysisOptions2 BuildAnalysisOptions2()
    {
        double maxDepth = Layers[Layers.Count - 1].GetBottomDepth();
        // Manual mode sets Converged, which sends ComputeLayerMatrices to the half-space branch.
        // Depth then becomes the profile bottom regardless of BedrockDepthBox.
        bool manual = ManualRadio.Checked;
        AnalysisOptions2 options = new AnalysisOptions2
        {
            Iterations = Math.Max(1, (int)MinLayerSplitBox.Value),
            Tolerance = Math.Clamp((double)DampingRatioBox.Value, 0.05, 1.0),
            Damping = Math.Clamp((double)FilterFrequencyBox.Value, 0.1, 50.0),
            Frequency = Math.Max(0.01, (double)PrintPaddingInput.Value),
            Converged = manual,
            Depth = manual ? maxDepth : Math.Clamp((double)BedrockDepthBox.Value, 0.0, maxDepth),
            Density = Math.Max(1.0, (double)CurveSmoothingBox.Value),
            Velocity = Math.Max(1.0, (double)IterationLimitBox.Value),
            Stiffness = Math.Max(0.0, (double)DampingOffsetBox.Value),
            Frequencies = BuildFrequencyPoints(maxDepth),
            Periods = BuildPeriodSet(maxDepth),
        };
        return options;
    }

    /// <summary>
    /// Collects output depths within [0, ca] into a sorted set that always contains 0. The checked
    /// radio button chooses layer tops, one value per layer group, or custom grid rows.
    /// </summary>
    private SortedSet<double> BuildFrequencyPoints(double ca)
    {
        SortedSet<double> sortedSet = new SortedSet<double>();
        sortedSet.Add(0.0);
        if (PrintPortraitRadio.Checked)
        {
            foreach (SoilLayer3 layer in Layers)
            {
                // Rounding to six decimals lets the set merge values that differ only by
                // floating-point noise, such as 12.3000000004 and 12.3.
                sortedSet.Add(RoundSixDecimals(layer.GetTopDepth()));
            }
        }
        else if (PrintDuplexRadio.Checked)
        {
            foreach (double item in Enumerable.Select(Enumerable.OrderBy(Enumerable.GroupBy(Layers, new Func<SoilLayer3, int>(DelegateCache.Instance.LayerGroupKey)), new Func<IGrouping<int, SoilLayer3>, int>(DelegateCache.Instance.GetGroupKey)), new Func<IGrouping<int, SoilLayer3>, double>(DelegateCache.Instance.DescribeGroup)))
            {
                sortedSet.Add(RoundSixDecimals(item));
            }
        }
        else if (PrintSimplexRadio.Checked)
        {
            foreach (DataGridViewRow item2 in CustomDepthsGrid.Rows)
            {
                // Unparseable cells become NaN and are skipped, as are values below 0 or beyond
                // ca.
                double num = ParseDouble(item2.Cells[0].Value, double.NaN);
                if (double.IsFinite(num) && !(num < 0.0) && !(num > ca))
                {
                    sortedSet.Add(RoundSixDecimals(num));
                }
            }
        }
        if (IncludeSurfaceCheck.Checked)
        {
            sortedSet.Add(RoundSixDecimals(ca));
        }
        // When the box exists, it always contributes a value, clamped into [0, ca].
        if (ExtraDepthBox != null)
        {
            double num2 = Math.Clamp((double)ExtraDepthBox.Value, 0.0, ca);
            sortedSet.Add(RoundSixDecimals(num2));
        }
        return sortedSet;
    }

    /// <summary>
    /// Midpoints round away from zero rather than to the nearest even digit.
    /// </summary>
    private static double RoundSixDecimals(double ca)
    {
        return Math.Round(ca, 6, MidpointRounding.AwayFromZero);
    }

    private static List<double> DefaultFrequencyList()
    {
        return LoadPeriodGrid();
    }

    /// <summary>
    /// A fixed ascending list from 0.01 to 10, used in ComputeTransferSpectra for the reference
    /// spectrum at damping 5.
    /// </summary>
    private static List<double> ReferenceFrequencyList()
    {
        return new List<double>(113)
        {
            0.01, 0.0106411999766234, 0.0113234999606735, 0.0120495000692545, 0.0128220999663484, 0.0136442000586291, 0.0145189999771616, 0.0154500000224025, 0.0164405999234098, 0.0174946998494704,
            0.0186164999155742, 0.0198100999853385, 0.0210803000274782, 0.0224319001719428, 0.0238702001532992, 0.0254006998502426, 0.027029299679765, 0.0287624002257503, 0.0306065995419049, 0.0325689997057065,
            0.0346572002603587, 0.0368793994588096, 0.0392440004360793, 0.0417603002198095, 0.0444378004995164, 0.0472870989397901, 0.050318999815279, 0.0535453988144299, 0.0569785992369768, 0.0606319008197918,
            0.064519500696488, 0.0686562987416811, 0.0730583999625941, 0.0777428030183177, 0.082727499175, 0.0880318034256872, 0.0936762007181218, 0.0996825012652201, 0.106073998706534, 0.112874996134031,
            0.120111997230698, 0.127814000975732, 0.136008992914612, 0.144729990282828, 0.154009000594013, 0.163883998317239, 0.174391999732134, 0.185572998386443, 0.197472002913107, 0.210134006658726,
            0.223606995500133, 0.23794397371195, 0.25320000496272, 0.269435021702991, 0.28671097498074, 0.305094033031921, 0.324656035047268, 0.345471950959566, 0.367623001141837, 0.391194065116599,
            0.416276927393395, 0.442966903727788, 0.471369044252126, 0.501593059557153, 0.533754073877969, 0.567976894699924, 0.604393943972681, 0.643145961332779, 0.684383999649595, 0.728264756282558,
            0.774958907803914, 0.824647731105465, 0.877523208295051, 0.933787901283678, 0.993660446352272, 1.05736970826112, 1.12516947865272, 1.19730940630216, 1.27408011415758, 1.35577043010461,
            1.44269957945307, 1.53519982928578, 1.63363991309036, 1.7383806636442, 1.84984100616552, 1.96844968839441, 2.09466196345234, 2.22896856708527, 2.37188275309175, 2.52395867774853,
            2.68579670130449, 2.85800025722002, 3.04125153583203, 3.23624595469256, 3.44375148511783, 3.66456076574662, 3.89951723976572, 4.14954977384954, 4.41561538223775, 4.69874026773422,
            5.0, 5.32059228833354, 5.66174472325392, 6.02474967165114, 6.41103724171534, 6.82212004202426, 7.25952813067151, 7.72499034376207, 8.2203041512536, 8.74737578726382,
            9.3082135676521, 9.90501094503709, 10.0
        };
    }

    /// <summary>
    /// True only when Spectrum and Fit both have 1262 entries and Spectrum holds 0 at index 0, 0.01
    /// at 1, 0.1 at 181, 1.0 at 361 and 10 at the end, each within tolerance. No other entries are
    /// checked.
    /// </summary>
    private static bool HasStandardGrid(SeismicRecord ca)
    {
        if (ca.Spectrum.Count != 1262 || ca.Fit.Count != 1262)
        {
            return false;
        }
        if (Math.Abs(ca.Spectrum[0]) < 1E-12 && Math.Abs(ca.Spectrum[1] - 0.01) < 1E-09 && Math.Abs(ca.Spectrum[181] - 0.1) < 1E-09 && Math.Abs(ca.Spectrum[361] - 1.0) < 1E-09)
        {
            List<double> list = ca.Spectrum;
            return Math.Abs(list[list.Count - 1] - 10.0) < 1E-09;
        }
        return false;
    }

    /// <summary>
    /// Creates a record for depth cb that keeps the original's Code, Depth and highlight color. The
    /// motion is copied separately into Readings and Offsets, so an edit to one does not affect the
    /// other or cc.
    /// </summary>
    private SeismicRecord CreateDerivedRecord(SeismicRecord ca, double cb, List<double> cc)
    {
        SeismicRecord sourceData = new SeismicRecord();
        sourceData.Name = ca.Name + Resources.Messages.BRD() + cb.ToString(Resources.Messages.cI(), NumberCulture()) + Resources.Messages.BCP();
        sourceData.Code = ca.Code;
        sourceData.Depth = ca.Depth;
        sourceData.Remark = Resources.Messages.BRd();
        // The original Samples are reused only when their count matches the motion length.
        // Otherwise BuildLinearValues generates new ones from the count and Depth.
        sourceData.Samples = (ca.Samples.Count == cc.Count) ? new List<double>(ca.Samples) : BuildLinearValues(cc.Count, ca.Depth);
        sourceData.Readings = new List<double>(cc);
        sourceData.Offsets = new List<double>(cc);
        sourceData.HighlightColor = ca.HighlightColor;
        RebuildSeries(sourceData);
        return sourceData;
    }
}
