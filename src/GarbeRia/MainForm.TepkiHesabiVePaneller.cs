/*
 * Computes response spectra for a SeismicRecord with one of three solvers, keeps each solver's
 * curves in a per-method layer slot, and paints cached chart bitmaps into the form's panels.
 * ComputeResponseByMethod sends method 0 to a piecewise-exact recurrence, method 2 to a
 * frequency-domain path and any other value to Newmark stepping; all three start from
 * CreateEmptyResponse and return period, acceleration, velocity and displacement lists.
 * StoreResponseResult files that tuple under record.Layers, and ApplyStoredResult copies a filled
 * slot onto Spectrum, Fit, Picks and Errors, which ReportLowFrequencyWarning later reads. The
 * redraw methods rebuild the ChartBitmap fields that the Paint handlers stretch into their panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Solves matrix·x = values by Gauss-Jordan elimination with partial pivoting on an n×(n+1)
    /// augmented copy, so neither input is changed; n is values.Length and matrix must be at least
    /// n×n. Every failure returns an all-zero vector of length n with singular set to true.
    /// </summary>
    private static double[] SolveLinearSystem(double[,] matrix, double[] values, out bool singular)
    {
        // An all-zero or non-finite coefficient matrix is singular straight away; otherwise the
        // pivot tolerance scales with the largest entry, e.g. a largest entry of 200 gives tol
        // 2e-12.
        int n=values.Length; singular=false; var a=new double[n,n+1]; double maxAbs=0; for(int r=0;r<n;r++){for(int c=0;c<n;c++){a[r,c]=matrix[r,c];maxAbs=Math.Max(maxAbs,Math.Abs(matrix[r,c]));} a[r,n]=values[r];} if(!(maxAbs>0)||!double.IsFinite(maxAbs)){singular=true;return new double[n];} double tol=maxAbs*1e-14;
        // Each column swaps up the row with the largest magnitude at or below the diagonal, scales
        // the pivot row to 1, then clears that column from every other row, leaving the solution
        // in column n. A pivot at or below tol stops with singular.
        for(int col=0;col<n;col++) { int pivot=col; for(int r=col+1;r<n;r++) if(Math.Abs(a[r,col])>Math.Abs(a[pivot,col])) pivot=r; if(pivot!=col) for(int c=col;c<=n;c++) (a[col,c],a[pivot,c])=(a[pivot,c],a[col,c]); double p=a[col,col]; if(Math.Abs(p)<=tol){singular=true;return new double[n];} for(int c=col;c<=n;c++) a[col,c]/=p; for(int r=0;r<n;r++) if(r!=col){ double f=a[r,col]; for(int c=col;c<=n;c++) a[r,c]-=f*a[col,c];} }
        // NaN or infinity in any component also marks singular, and the zero vector then replaces
        // the partial result.
        var result=new double[n]; for(int r=0;r<n;r++){result[r]=a[r,n]; if(!double.IsFinite(result[r])) singular=true;} return singular?new double[n]:result;
    }

    /// <summary>
    /// Refreshes derived series from Samples with ResponseSpectra.IntegrateTwice: Readings feeds
    /// ArrivalTimes and Velocities, Offsets feeds Amplitudes and Residuals.
    /// </summary>
    private static void RebuildSeries(SeismicRecord record)
    {
        var integrated = FitPolynomialPair(record.Samples, record.Readings);
        record.ArrivalTimes = integrated.Item1;
        record.Velocities = integrated.Item2;
        integrated = FitPolynomialPair(record.Samples, record.Offsets);
        record.Amplitudes = integrated.Item1;
        record.Residuals = integrated.Item2;
    }

    private static (List<double>, List<double>) FitPolynomialPair(List<double> times, List<double> values) => global::Dialogs.ResponseSpectra.IntegrateTwice(times, values);

    /// <summary>
    /// Writes a multi-line status summary of one record: sample count, Depth, duration, first
    /// values, the three peaks with the Samples value at which each occurs, and the last
    /// ArrivalTimes and Velocities values.
    /// </summary>
    private void BuildSummaryReport(SeismicRecord record)
    {
        var reader = new AbsoluteSeriesReader();
        reader.Record2 = record;
        // Every series read below needs at least two entries; a shorter one skips the report
        // silently.
        if (record.Samples.Count < 2 || record.Readings.Count < 2 || record.ArrivalTimes.Count < 2 || record.Velocities.Count < 2) return;
        // Peak indices are picked separately over each list's own index range using the reader's
        // selectors, but they are then used to index Samples, so Samples must be at least as long
        // as Readings, ArrivalTimes and Velocities.
        int peakAccelerationIndex = Enumerable.Range(0, record.Readings.Count).MaxBy<int, double>(reader.ReadPrimary);
        int peakVelocityIndex = Enumerable.Range(0, record.ArrivalTimes.Count).MaxBy<int, double>(reader.ReadSecondary);
        int peakDisplacementIndex = Enumerable.Range(0, record.Velocities.Count).MaxBy<int, double>(reader.ReadTertiary);
        var report = new StringBuilder();
        report.AppendLine(Resources.Messages.xA());
        report.AppendLine($"{Resources.Messages.BFj()}{record.Name}");
        report.AppendLine($"{Resources.Messages.BFK()}{9.807.ToString(Resources.Messages.Ee(), System.Globalization.CultureInfo.InvariantCulture)}{Resources.Messages.Bcz()}");
        // Duration is last minus first Samples value, e.g. 0 to 19.99 gives 19.99.
        report.AppendLine($"{Resources.Messages.BcU()}{record.Samples.Count}{Resources.Messages.BeQ()}{FormatValue(record.Depth)}{Resources.Messages.BFk()}{FormatValue2(record.Samples[record.Samples.Count - 1] - record.Samples[0])}{Resources.Messages.Bcl()}");
        report.AppendLine($"{Resources.Messages.BFL()}{FormatValue(record.Samples[0])}{Resources.Messages.BFl()}{FormatAdaptive(record.ArrivalTimes[0] * 100.0)}{Resources.Messages.BDn()}");
        // The peak reading is divided by 9.807 (standard gravity); the next peaks and the final
        // values are scaled by 100. Math.Abs drops the sign of each peak.
        report.AppendLine($"{Resources.Messages.BDZ()}{FormatAdaptive(Math.Abs(record.Readings[peakAccelerationIndex]) / 9.807)}{Resources.Messages.BFM()}{FormatValue(record.Samples[peakAccelerationIndex])}{Resources.Messages.Bcl()}");
        report.AppendLine($"{Resources.Messages.BFm()}{FormatAdaptive(Math.Abs(record.ArrivalTimes[peakVelocityIndex]) * 100.0)}{Resources.Messages.BFN()}{FormatValue(record.Samples[peakVelocityIndex])}{Resources.Messages.Bcl()}");
        report.AppendLine($"{Resources.Messages.BFn()}{FormatAdaptive(Math.Abs(record.Velocities[peakDisplacementIndex]) * 100.0)}{Resources.Messages.BFO()}{FormatValue(record.Samples[peakDisplacementIndex])}{Resources.Messages.Bcl()}");
        report.AppendLine($"{Resources.Messages.BFo()}{FormatAdaptive(record.ArrivalTimes[record.ArrivalTimes.Count - 1] * 100.0)}{Resources.Messages.BFP()}{FormatAdaptive(record.Velocities[record.Velocities.Count - 1] * 100.0)}{Resources.Messages.BDo()}");
        AppendStatus(report.ToString());
    }

    private static List<double> LoadPeriodGrid() => global::Dialogs.ResponseSpectra.BuildPeriodGrid();

    /// <summary>
    /// Uses the same index mapping as ComputeResponseByMethod, so the label matches the solver that
    /// ran: 0, 2, or anything else.
    /// </summary>
    private static string GetModeLabel(int method)
    {
        return method switch
        {
            0 => Resources.Messages.sa(),
            2 => Resources.Messages.BFp(),
            _ => Resources.Messages.BFQ()
        };
    }

    /// <summary>
    /// Non-finite damping falls back to 0.05; finite values are clamped, e.g. 0.5 becomes 0.3 and 0
    /// becomes 0.001. The upper bound keeps the damping ratio below 1, so the damped frequency in
    /// the exact solver stays real.
    /// </summary>
    private static double ClampDamping(double damping)
    {
        if (!double.IsFinite(damping)) return 0.05;
        return Math.Clamp(damping, 0.001, 0.3);
    }

    private static (List<double>, List<double>, List<double>, List<double>) ComputeResponseByMethod(SeismicRecord record, int method, double damping)
    {
        return method switch
        {
            0 => ComputeExactResponse(record, damping),
            2 => ComputeFftResponse(record, damping),
            _ => ComputeNewmarkResponse(record, damping)
        };
    }

    /// <summary>
    /// Seeds every solver's result with a single period-0 point, or returns four empty lists when
    /// Offsets has fewer than two samples or Depth is not positive. Callers test the period list
    /// for emptiness to bail out early.
    /// </summary>
    private static (List<double>, List<double>, List<double>, List<double>) CreateEmptyResponse(SeismicRecord record)
    {
        var periods = new List<double>();
        var accelerations = new List<double>();
        var velocities = new List<double>();
        var displacements = new List<double>();
        if (record.Offsets.Count < 2 || record.Depth <= 0) return (periods, accelerations, velocities, displacements);
        periods.Add(0);
        // At period 0 the spectral acceleration is the peak absolute offset divided by 9.807, e.g.
        // a peak of 4.9035 gives 0.5.
        accelerations.Add(record.Offsets.Max(value => Math.Abs(value)) / 9.807);
        velocities.Add(0);
        displacements.Add(0);
        return (periods, accelerations, velocities, displacements);
    }

    /// <summary>
    /// Steps a unit-mass oscillator through the record for each grid period with Newmark's method.
    /// Only the peak relative displacement is kept, and velocity and acceleration are derived from
    /// it.
    /// </summary>
    private static (List<double>, List<double>, List<double>, List<double>) ComputeNewmarkResponse(SeismicRecord record, double damping)
    {
        var result = CreateEmptyResponse(record);
        if (result.Item1.Count == 0) return result;
        List<double> periods = LoadPeriodGrid();
        // beta 1/4 and gamma 1/2 are the average-acceleration variant of Newmark's method, which
        // is unconditionally stable for linear systems.
        double beta = 0.25;
        double gamma = 0.5;
        // Depth is used as the interval between consecutive Offsets samples.
        double timeStep = record.Depth;
        double zeta = ClampDamping(damping);
        // Grid index 0 is skipped because CreateEmptyResponse already supplied the period-0 point.
        for (int p = 1; p < periods.Count; p++)
        {
            double period = periods[p];
            double omega = 2.0 * Math.PI / period;
            // With unit mass, stiffness is ω² and the damping coefficient is 2ζω.
            double stiffness = omega * omega;
            double dampingCoefficient = 2.0 * zeta * omega;
            // Substeps keep each step at most 2% of the period, e.g. Depth 0.01 and period 0.1
            // give ceil(5) = 5 substeps of 0.002; period 1 gives one step.
            int subSteps = Math.Max(1, (int)Math.Ceiling(timeStep / (0.02 * period)));
            double dt = timeStep / subSteps;
            // a0–a5 are the standard Newmark coefficients for forming the effective load and
            // updating acceleration and velocity from the displacement increment.
            double a0 = 1.0 / (beta * dt * dt);
            double a1 = gamma / (beta * dt);
            double a2 = 1.0 / (beta * dt);
            double a3 = 1.0 / (2.0 * beta) - 1.0;
            double a4 = gamma / beta - 1.0;
            double a5 = dt * (gamma / (2.0 * beta) - 1.0);
            double effectiveStiffness = stiffness + a0 + a1 * dampingCoefficient;
            double displacement = 0;
            double velocity = 0;
            // With zero initial displacement and velocity, the equation of motion leaves only the
            // negated ground value as the starting acceleration.
            double acceleration = -record.Offsets[0];
            double peakDisplacement = 0;
            for (int i = 1; i < record.Offsets.Count; i++)
            {
                double previousGround = record.Offsets[i - 1];
                double currentGround = record.Offsets[i];
                for (int s = 1; s <= subSteps; s++)
                {
                    // Ground input is interpolated linearly within a sample interval; fraction
                    // reaches 1 at the last substep, so each interval ends exactly on
                    // currentGround.
                    double fraction = (double)s / subSteps;
                    // The next displacement is the effective load (negated interpolated ground
                    // plus inertia and damping terms from the current state) divided by the
                    // effective stiffness.
                    double nextDisplacement = (-(previousGround + (currentGround - previousGround) * fraction) + (a0 * displacement + a2 * velocity + a3 * acceleration) + dampingCoefficient * (a1 * displacement + a4 * velocity + a5 * acceleration)) / effectiveStiffness;
                    double nextAcceleration = a0 * (nextDisplacement - displacement) - a2 * velocity - a3 * acceleration;
                    double nextVelocity = velocity + dt * ((1.0 - gamma) * acceleration + gamma * nextAcceleration);
                    displacement = nextDisplacement;
                    velocity = nextVelocity;
                    acceleration = nextAcceleration;
                    peakDisplacement = Math.Max(peakDisplacement, Math.Abs(displacement));
                }
            }
            result.Item1.Add(period);
            result.Item4.Add(peakDisplacement);
            // Velocity and acceleration are pseudo-spectral values, ω·D and ω²·D, with
            // acceleration divided by 9.807 like the period-0 point.
            result.Item3.Add(omega * peakDisplacement);
            result.Item2.Add(omega * omega * peakDisplacement / 9.807);
        }
        return result;
    }

    /// <summary>
    /// Advances the same oscillator with a recurrence that is exact for load varying linearly
    /// within each substep, using the same substep rule as the Newmark solver.
    /// </summary>
    private static (List<double>, List<double>, List<double>, List<double>) ComputeExactResponse(SeismicRecord record, double damping)
    {
        var result = CreateEmptyResponse(record);
        if (result.Item1.Count == 0) return result;
        List<double> periods = LoadPeriodGrid();
        double zeta = ClampDamping(damping);
        double timeStep = record.Depth;
        for (int p = 1; p < periods.Count; p++)
        {
            double period = periods[p];
            int subSteps = Math.Max(1, (int)Math.Ceiling(timeStep / (0.02 * period)));
            double dt = timeStep / subSteps;
            double omega = 2.0 * Math.PI / period;
            // The 1e-16 floor keeps the square root positive, although ClampDamping already caps
            // the damping ratio at 0.3.
            double dampedOmega = omega * Math.Sqrt(Math.Max(1e-16, 1.0 - zeta * zeta));
            double decay = Math.Exp(-zeta * omega * dt);
            double cosine = Math.Cos(dampedOmega * dt);
            double sine = Math.Sin(dampedOmega * dt);
            double ratio = zeta * omega / dampedOmega;
            // a11–a22 form the free-vibration transition matrix over one substep, mapping
            // displacement and velocity at its start to its end.
            double a11 = decay * (cosine + ratio * sine);
            double a12 = decay * (sine / dampedOmega);
            double a21 = -decay * (omega * omega * sine / dampedOmega);
            double a22 = decay * (cosine - ratio * sine);
            // m is the inverse of the state matrix [[0,1],[-ω²,-2ζω]]; multiplying out the two
            // gives the identity.
            double m11 = -2.0 * zeta / omega;
            double m12 = -1.0 / (omega * omega);
            double m21 = 1.0;
            double m22 = 0.0;
            // u, v, x, y and z combine the transition matrix with that inverse to give each state
            // component's response to the load at the start and at the end of a substep.
            double u1 = a12;
            double u2 = a22 - 1.0;
            double v1 = m11 * u1 + m12 * u2;
            double v2 = m21 * u1 + m22 * u2;
            double w1 = a12;
            double w2 = a22;
            double x1 = m11 * w1 + m12 * w2;
            double x2 = m21 * w1 + m22 * w2;
            double y1 = m11 * v1 + m12 * v2;
            double y2 = m21 * v1 + m22 * v2;
            double z1 = dt * x1 - y1;
            double z2 = dt * x2 - y2;
            double b11 = z1 / dt;
            double b21 = z2 / dt;
            // b12 and b22 are defined as v minus the start weight, so for a constant load (start
            // equals end) the two weights add up to v.
            double b12 = v1 - b11;
            double b22 = v2 - b21;
            double displacement = 0;
            double velocity = 0;
            double peakDisplacement = 0;
            for (int i = 1; i < record.Offsets.Count; i++)
            {
                // The load on the oscillator is the negated ground value at each end of the sample
                // interval.
                double previousLoad = -record.Offsets[i - 1];
                double currentLoad = -record.Offsets[i];
                for (int s = 1; s <= subSteps; s++)
                {
                    // startLoad and endLoad are the linearly interpolated load at the two edges of
                    // substep s.
                    double startLoad = previousLoad + (currentLoad - previousLoad) * ((double)(s - 1) / subSteps);
                    double endLoad = previousLoad + (currentLoad - previousLoad) * ((double)s / subSteps);
                    double nextDisplacement = a11 * displacement + a12 * velocity + b11 * startLoad + b12 * endLoad;
                    double nextVelocity = a21 * displacement + a22 * velocity + b21 * startLoad + b22 * endLoad;
                    displacement = nextDisplacement;
                    velocity = nextVelocity;
                    peakDisplacement = Math.Max(peakDisplacement, Math.Abs(displacement));
                }
            }
            result.Item1.Add(period);
            result.Item4.Add(peakDisplacement);
            result.Item3.Add(omega * peakDisplacement);
            result.Item2.Add(omega * omega * peakDisplacement / 9.807);
        }
        return result;
    }

    /// <summary>
    /// Frequency-domain path: transforms Offsets once, precomputes angular frequencies and
    /// transform plans, then evaluates each grid period in parallel through
    /// FftContext.ComputePeaks.
    /// </summary>
    private static (List<double>, List<double>, List<double>, List<double>) ComputeFftResponse(SeismicRecord record, double damping)
    {
        var context = new FftContext();
        context.InputRecord = record;
        var result = CreateEmptyResponse(context.InputRecord);
        if (result.Item1.Count == 0) return result;
        context.SampleTotal = context.InputRecord.Offsets.Count;
        var input = new Complex[context.SampleTotal];
        for (int i = 0; i < context.SampleTotal; i++)
            input[i] = new Complex(context.InputRecord.Offsets[i], 0);
        var transform = new FourierTransform(context.SampleTotal);
        context.ModalAmplitudes = transform.Transform(input, false);
        context.Periods2 = LoadPeriodGrid();
        context.DampingRatio = ClampDamping(damping);
        // Bin spacing is 1/(N·Depth), e.g. 1000 samples at 0.01 give 0.1 Hz.
        double frequencyStep = 1.0 / (context.SampleTotal * context.InputRecord.Depth);
        context.PeakAccelerations = new double[context.Periods2.Count];
        context.PeakVelocities = new double[context.Periods2.Count];
        context.PeakDisplacements = new double[context.Periods2.Count];
        // Index 0 takes the period-0 acceleration from CreateEmptyResponse; the velocity and
        // displacement arrays stay at their default 0 there.
        context.PeakAccelerations[0] = result.Item2[0];
        context.ForcingFrequencies = new double[context.SampleTotal];
        for (int i = 0; i < context.SampleTotal; i++)
        {
            // Bins above N/2 stand for negative frequencies, e.g. with N = 8, index 5 maps to −3
            // steps.
            double frequency = i <= context.SampleTotal / 2 ? i * frequencyStep : (i - context.SampleTotal) * frequencyStep;
            context.ForcingFrequencies[i] = 2.0 * Math.PI * frequency;
        }
        // One core is left free, and the worker count stays between 1 and 8.
        var options = new ParallelOptions { MaxDegreeOfParallelism = Math.Clamp(Environment.ProcessorCount - 1, 1, 8) };
        context.HarmonicCounts = new int[context.Periods2.Count];
        context.FftPlans = new Dictionary<int, FourierTransform> { [1] = transform };
        for (int p = 1; p < context.Periods2.Count; p++)
        {
            int subSteps = Math.Max(1, (int)Math.Ceiling(context.InputRecord.Depth / (0.02 * context.Periods2[p])));
            int factor = 1;
            while (factor < subSteps && factor < 16) factor <<= 1;
            context.HarmonicCounts[p] = factor;
            // Plans are shared by every period with the same factor; factor 1 reuses the forward
            // transform already built.
            if (!context.FftPlans.ContainsKey(factor))
                context.FftPlans[factor] = new FourierTransform(context.SampleTotal * factor);
        }
        // Each period index from 1 upward goes to ComputePeaks; the plans and frequencies above
        // must be complete before this call.
        Parallel.For(1, context.Periods2.Count, options, context.ComputePeaks);
        // Unlike the stepping solvers, this path returns the whole grid from LoadPeriodGrid as its
        // period list, including the grid's own value at index 0.
        result.Item1 = context.Periods2;
        result.Item2 = context.PeakAccelerations.ToList();
        result.Item3 = context.PeakVelocities.ToList();
        result.Item4 = context.PeakDisplacements.ToList();
        return result;
    }

    /// <summary>
    /// Inverts through conjugation: conjugate the input, apply the forward FftInPlace, conjugate
    /// again and divide by the length for the 1/N scaling.
    /// </summary>
    private static void InverseFft(Complex[] values)
    {
        for (int i = 0; i < values.Length; i++)
            values[i] = Complex.Conjugate(values[i]);
        FftInPlace(values);
        for (int i = 0; i < values.Length; i++)
            values[i] = Complex.Conjugate(values[i]) / values.Length;
    }

    /// <summary>
    /// Posts a status warning when the non-FFT solvers were given periods shorter than five sample
    /// intervals, which Depth sets; Spectrum holds the period list once ApplyStoredResult has run.
    /// </summary>
    private void ReportLowFrequencyWarning(SeismicRecord record, int method)
    {
        var test = new BelowLimitTest();
        if (method == 2) return;
        if (record.Depth <= 0 || record.Spectrum.Count < 2) return;
        // For example, Depth 0.01 gives a limit of 0.05.
        test.Limit = 5.0 * record.Depth;
        // If Spectrum has no positive value, DefaultIfEmpty yields 0, which is below the positive
        // limit, so the warning still goes out.
        if (!(record.Spectrum.Where(value => value > 0).DefaultIfEmpty(0).Min() < test.Limit)) return;
        int count = record.Spectrum.Count(test.IsPositiveBelowLimit);
        string message = $"{Resources.Messages.BFq()}{record.Name}{Resources.Messages.HN()}{GetModeLabel(method)}{Resources.Messages.BFR()}{record.Depth.ToString(Resources.Messages.Ee(), b())}{Resources.Messages.BFr()}{Resources.Messages.BFS()}{test.Limit.ToString(Resources.Messages.Cw(), b())}{Resources.Messages.BFs()}{count}{Resources.Messages.BFT()}";
        AppendStatus(message + Resources.Messages.BFt());
    }

    /// <summary>
    /// Method is clamped to 0–2 before indexing Layers, so out-of-range values land in slot 0 or 2.
    /// The result lists are stored by reference, and a slot counts as enabled only when its period
    /// list is non-empty.
    /// </summary>
    private static void StoreResponseResult(SeismicRecord record, int method, (List<double>, List<double>, List<double>, List<double>) result)
    {
        method = Math.Clamp(method, 0, 2);
        LayerCurves curves = record.Layers[method];
        curves.PrimaryCurve = result.Item1;
        curves.SecondaryCurve = result.Item2;
        curves.TertiaryCurve = result.Item3;
        curves.ResidualCurve = result.Item4;
        curves.IsEnabled = result.Item1.Count > 0;
    }

    /// <summary>
    /// Publishes a stored slot onto the record's displayed lists and marks it active and saved. A
    /// slot that is not enabled leaves the record unchanged.
    /// </summary>
    private static void ApplyStoredResult(SeismicRecord record, int method)
    {
        method = Math.Clamp(method, 0, 2);
        LayerCurves curves = record.Layers[method];
        if (!curves.IsEnabled) return;
        record.Spectrum = curves.PrimaryCurve;
        record.Fit = curves.SecondaryCurve;
        record.Picks = curves.TertiaryCurve;
        record.Errors = curves.ResidualCurve;
        record.ActiveLayer = method;
        record.IsSaved = true;
    }

    /// <summary>
    /// Empties every layer slot and the displayed lists, clears all Flags, sets ActiveLayer to -1
    /// (no slot applied) and increments Count.
    /// </summary>
    private static void ResetAnalysis(SeismicRecord record)
    {
        foreach (LayerCurves curves in record.Layers)
        {
            curves.PrimaryCurve.Clear();
            curves.SecondaryCurve.Clear();
            curves.TertiaryCurve.Clear();
            curves.ResidualCurve.Clear();
            curves.IsEnabled = false;
        }
        // Spectrum, Fit, Picks and Errors may be the very layer lists cleared above, since
        // ApplyStoredResult assigns them directly; fresh lists are given here.
        record.Spectrum = new List<double>();
        record.Fit = new List<double>();
        record.Picks = new List<double>();
        record.Errors = new List<double>();
        record.IsSaved = false;
        for (int i = 0; i < record.Flags.Length; i++)
            record.Flags[i] = false;
        record.ActiveLayer = -1;
        record.Count++;
    }

    /// <summary>
    /// Each panel paints its own cached bitmap; a null cache leaves the panel plain white.
    /// </summary>
    private void OnResponsePanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, HeaderPanel.ClientRectangle, ChartBitmap1);
    private void OnDisplacementPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, FooterPanel.ClientRectangle, ChartBitmap2);
    private void OnVelocityPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, LeftPanel.ClientRectangle, ChartBitmap3);
    private void OnAccelerationPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, RightPanel.ClientRectangle, ChartBitmap4);
    private void OnFourierPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, TopRightPanel.ClientRectangle, ChartBitmap5);
    private void OnTransferPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, MidLeftPanel.ClientRectangle, ChartBitmap6);
    private void OnPhasePanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, MidRightPanel.ClientRectangle, ChartBitmap7);
    private void OnRatioPanelPaint(object sender, PaintEventArgs e) => DrawCachedBitmap(e.Graphics, BottomRightPanel.ClientRectangle, ChartBitmap8);

    /// <summary>
    /// The cache is stretched to the panel's client rectangle. Zero-sized bounds paint only the
    /// white background.
    /// </summary>
    private static void DrawCachedBitmap(Graphics graphics, Rectangle bounds, Bitmap? cache)
    {
        graphics.Clear(Color.White);
        if (cache is null || bounds.Width <= 0 || bounds.Height <= 0) return;
        graphics.DrawImage(cache, bounds);
    }

    /// <summary>
    /// Only the visible tab is redrawn; any other tab leaves its bitmaps untouched.
    /// </summary>
    private void RefreshActiveTab()
    {
        if (ReferenceEquals(mainTabs.SelectedTab, RecordTab)) RedrawResponsePanels();
        else if (ReferenceEquals(mainTabs.SelectedTab, ScalingTab)) RedrawFourierPanels();
        else if (ReferenceEquals(mainTabs.SelectedTab, ReportTab)) ResizeChartBuffers();
        else if (ReferenceEquals(mainTabs.SelectedTab, SettingsTab)) RenderPlotIfNeeded();
        else if (ReferenceEquals(mainTabs.SelectedTab, ProfileTab)) RedrawPlots();
    }

    /// <summary>
    /// Redraws the series chart picked by SoilClassCombo into bitmap 1, drops bitmaps 2 and 3, then
    /// refreshes the acceleration panel. Nothing happens while isLayoutSuspended is set.
    /// </summary>
    private void RedrawResponsePanels()
    {
        if (isLayoutSuspended) return;
        // No selection (-1) counts as index 0.
        int selection = Math.Max(0, SoilClassCombo.SelectedIndex);
        string yTitle = selection switch { 1 => Resources.Messages.ZK(), 2 => Resources.Messages.Rh(), _ => Resources.Messages.axV() };
        string xTitle = selection switch { 1 => Resources.Messages.ZH(), 2 => Resources.Messages.Re(), _ => Resources.Messages.axS() };
        Func<SeismicRecord, List<double>> yData = selection switch { 1 => record => record.Amplitudes, 2 => record => record.Residuals, _ => record => record.Offsets };
        // Selections 1 and 2 scale values by 100; any other selection divides Offsets by 9.807.
        double gCoefficient = selection == 1 || selection == 2 ? 100.0 : 1.0 / 9.807;
        ReplaceBitmap(ref ChartBitmap1, RenderSeriesChart(HeaderPanel.ClientSize, yTitle, Resources.Messages.arn(), xTitle, yData, gCoefficient));
        // Disposing and nulling bitmaps 2 and 3 makes their panels paint blank until something
        // rebuilds them.
        ChartBitmap2?.Dispose();
        ChartBitmap2 = null;
        ChartBitmap3?.Dispose();
        ChartBitmap3 = null;
        RedrawAccelerationPanel();
    }

    private void RedrawAccelerationPanel()
    {
        if (isLayoutSuspended) return;
        ReplaceBitmap(ref ChartBitmap4, RenderProfileChart(RightPanel.ClientSize));
    }

    /// <summary>
    /// Draws bitmap 5 for ProfileSelectCombo, with no selection treated as 0: index 3 gives the
    /// frequency chart, other indices compare a Readings-family series with the matching
    /// Offsets-family series, scaled by the same coefficients as RedrawResponsePanels.
    /// </summary>
    private void RedrawFourierPanels()
    {
        if (isLayoutSuspended) return;
        int selection = Math.Max(0, ProfileSelectCombo.SelectedIndex);
        Bitmap bitmap;
        if (selection == 3)
        {
            bitmap = RenderFrequencyChart(TopRightPanel.ClientSize);
        }
        else
        {
            string xTitle = selection switch { 1 => Resources.Messages.xI(), 2 => Resources.Messages.xH(), _ => Resources.Messages.xJ() };
            string yTitle = selection switch { 1 => Resources.Messages.ZH(), 2 => Resources.Messages.Re(), _ => Resources.Messages.axS() };
            Func<SeismicRecord, List<double>> y = selection switch { 1 => record => record.ArrivalTimes, 2 => record => record.Velocities, _ => record => record.Readings };
            Func<SeismicRecord, List<double>> yData = selection switch { 1 => record => record.Amplitudes, 2 => record => record.Residuals, _ => record => record.Offsets };
            double gCoefficient = selection == 1 || selection == 2 ? 100.0 : 1.0 / 9.807;
            bitmap = RenderComparisonChart(TopRightPanel.ClientSize, xTitle, Resources.Messages.arn(), yTitle, y, yData, gCoefficient);
        }
        ReplaceBitmap(ref ChartBitmap5, bitmap);
        // Bitmaps 6–8 are released and left null, so those panels paint white.
        ChartBitmap6?.Dispose();
        ChartBitmap6 = null;
        ChartBitmap7?.Dispose();
        ChartBitmap7 = null;
        ChartBitmap8?.Dispose();
        ChartBitmap8 = null;
    }
}
