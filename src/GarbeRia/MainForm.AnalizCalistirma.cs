/*
 * Runs one analysis of a seismic record against the form's Layers and returns everything it
 * produces in one AnalysisResult5. RunAnalysis validates the record and keeps all per-run state in
 * a RunContext: options, matrices, state vectors, per-layer trackers, series and stage results. It
 * then advances through the record one step at a time with context.Subdivide and
 * ComputeLayerResponses. After the step loop it builds a spectrum for each collected key, compares
 * the record with the surface result, and sums tracker and timing counters into an
 * AnalysisSummary. Progress goes through context.Report at rising fractions from 0 to 1, and
 * cancellation is checked once per record step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Needs at least one layer in Layers, since the last layer is read without a count check.
        /// Also reads and writes form fields: resultsById, LastScalingFactor, LastStepScale, the
        /// overflow and step-limit counters, and the thread timing counters. Two runs on the same
        /// form instance would therefore overwrite each other's counters. Throws
        /// InvalidOperationException on an unusable record, a mismatched option, or too many
        /// subdivisions. Throws OperationCanceledException when the token is cancelled between
        /// steps.
        /// </summary>
        private AnalysisResult5 RunAnalysis(
            SeismicRecord record,
            AnalysisOptions4 options,
            IProgress<AnalysisProgress2> runProgress = null,
            CancellationToken cancellationToken = default)
        {
            // RunContext carries every value that Subdivide, Report, ComputeFraction and
            // LookupValue need, so the order of the assignments below matters: each field must be
            // set before the first call that reads it.
            RunContext context = new RunContext();
            context.ProgressSink = runProgress;
            context.Options = options;
            context.Profile = record;
            context.Owner = this;
            // A record with fewer than 4 offsets, or with a step length (Depth) of zero or less,
            // is rejected before any state is built.
            if (context.Profile.Offsets.Count < 4 || context.Profile.Depth <= 0d)
            {
                throw new InvalidOperationException(context.Profile.Name + Resources.Messages.Bqu());
            }

            // If either derived series is out of step with Offsets, both are rebuilt from the
            // record, so later code can index all three lists with the same step index.
            if (context.Profile.Amplitudes.Count != context.Profile.Offsets.Count || context.Profile.Residuals.Count != context.Profile.Offsets.Count)
            {
                RebuildSeries(context.Profile);
            }

            // LastFraction of -1 and LastReportTicks of 0 make the first Report call below count
            // as a fresh report.
            context.LastFraction = -1d;
            context.LastReportTicks = 0L;
            // Number of intervals between offsets. For example, 1001 offsets give 1000 steps, and
            // the value never drops below 1.
            context.StepCount = Math.Max(1, context.Profile.Offsets.Count - 1);
            // MaxSpan is the last sample value when samples exist; otherwise it is StepCount times
            // the step length. For example, 1000 steps of 0.01 give 10.
            context.MaxSpan = context.Profile.Samples.Count <= 0
                ? context.StepCount * context.Profile.Depth
                : context.Profile.Samples[context.Profile.Samples.Count - 1];
            context.Report(0d, Resources.Messages.YN(), 0, 0, 0d, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);

            // One column per layer, plus one extra node. When Options.a() is true, that extra node
            // is also a degree of freedom, so Dimension becomes nodeCount. For example, 5 layers
            // give nodeCount 6, and Dimension is 6 with the correction or 5 without it.
            context.ColumnCount = Layers.Count;
            int nodeCount = context.ColumnCount + 1;
            context.HasCorrection = context.Options.a();
            context.Dimension = context.HasCorrection ? nodeCount : context.ColumnCount;
            double lastLayerBottom = Layers[Layers.Count - 1].GetBottomDepth();
            // Without the correction, the value from GetMinFrequency must equal the bottom depth
            // of the last layer within 1e-06. If it does not, the run stops here with a message
            // that shows both numbers.
            if (!context.HasCorrection && Math.Abs(context.Options.GetMinFrequency() - lastLayerBottom) > 1e-06)
            {
                throw new InvalidOperationException(string.Concat(
                    Resources.Messages.BUx(),
                    context.Options.GetMinFrequency().ToString(Resources.Messages.Cw(), (IFormatProvider)b()),
                    Resources.Messages.BUY(),
                    lastLayerBottom.ToString(Resources.Messages.Cw(), (IFormatProvider)b()),
                    Resources.Messages.BUy()));
            }

            // Node depths run from 0 at the top through the bottom of each layer in order, giving
            // ColumnCount + 1 entries used by ComputeLayerResponses.
            double[] nodeDepths = new double[nodeCount];
            nodeDepths[0] = 0d;
            for (int index = 0; index < context.ColumnCount; index++)
            {
                nodeDepths[index + 1] = Layers[index].GetBottomDepth();
            }

            double[] nodalMasses = ComputeNodalMasses();
            // Without the correction, the nodal array is cut to the first Dimension entries,
            // dropping the extra node.
            context.BaseMatrix = context.HasCorrection ? nodalMasses : nodalMasses.Take(context.Dimension).ToArray();
            double[] layerRatios = Layers.Select(layer => DelegateCache.Instance.GetMeasurementRatio(layer)).ToArray();
            context.Rhs = Layers.Select(layer => context.ComputeFraction(layer)).ToArray();
            // Solution is built from the nodal values, one ratio per layer, and one fraction per
            // layer. Both per-layer arrays follow the order of Layers.
            context.Solution = BuildModalDampingMatrix(context.BaseMatrix, layerRatios, context.Rhs);
            context.Correction = 0d;
            if (context.HasCorrection)
            {
                // The low-cutoff option is divided by 9.807 and floored at 1e-12, then scaled by
                // at least 1. For example, 19.614 with a max frequency of 3 gives 2 × 3 = 6.
                double baseStiffness = Math.Max(1e-12, context.Options.GetLowCutoff() / 9.807);
                context.Correction = baseStiffness * Math.Max(1d, context.Options.GetMaxFrequency());
                // Adds the correction to the last diagonal entry when Solution is read as a
                // row-major Dimension-by-Dimension array. For example, with Dimension 6 that is
                // index 5 × 6 + 5 = 35.
                context.Solution[(context.Dimension - 1) * context.Dimension + (context.Dimension - 1)] += context.Correction;
            }

            // PrevFlows starts at 1 for every column, so the first Subdivide call has a neutral
            // previous value to compare against.
            context.PrevFlows = new double[context.ColumnCount];
            for (int index = 0; index < context.ColumnCount; index++)
            {
                context.PrevFlows[index] = 1d;
            }

            context.Depth = 0;
            double peakOffset = 0d;
            // Peak absolute offset; NaN and infinite samples are skipped so they cannot dominate
            // the scale.
            for (int index = 0; index < context.Profile.Offsets.Count; index++)
            {
                double absolute = Math.Abs(context.Profile.Offsets[index]);
                if (double.IsFinite(absolute) && absolute > peakOffset)
                {
                    peakOffset = absolute;
                }
            }

            double peakAmplitude = 0d;
            for (int index = 0; index < context.Profile.Amplitudes.Count; index++)
            {
                double absolute = Math.Abs(context.Profile.Amplitudes[index]);
                if (double.IsFinite(absolute) && absolute > peakAmplitude)
                {
                    peakAmplitude = absolute;
                }
            }

            // Frobenius-style norm: the square root of the sum of squares over every entry of
            // BaseMatrix.
            double matrixNorm = 0d;
            for (int index = 0; index < context.BaseMatrix.Length; index++)
            {
                matrixNorm += context.BaseMatrix[index] * context.BaseMatrix[index];
            }

            matrixNorm = Math.Sqrt(matrixNorm);
            // The scale is the larger of two products, and 1e-06 of it becomes LastScalingFactor.
            // For example, a norm of 10 with a peak offset of 2 gives 20, and so 2e-05. A zero or
            // non-finite product falls back to 1e-12.
            double scalingBase = Math.Max(matrixNorm * peakOffset, context.Correction * peakAmplitude);
            LastScalingFactor = double.IsFinite(scalingBase) && scalingBase > 0d ? 1e-06 * scalingBase : 1e-12;
            double minimumThickness = double.PositiveInfinity;
            for (int index = 0; index < Layers.Count; index++)
            {
                double thickness = Layers[index].GetThickness();
                if (thickness < minimumThickness)
                {
                    minimumThickness = thickness;
                }
            }

            // Step scale is one fifth of the thinnest layer, floored at 1e-05. For example, a
            // thinnest layer of 0.5 gives 0.1.
            LastStepScale = Layers.Count == 0 ? 1e-05 : Math.Max(1e-05, 0.2 * minimumThickness);
            context.Integrator = BuildSpectrum(context.Profile, context.Options);
            // The 0.015 report marks the end of setup, before the step count and subdivisions are
            // worked out.
            context.Report(0.015, Resources.Messages.XF(), 0, 0, 0d, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);

            // With the window option on, each record step is handled by one adaptive Subdivide
            // call and these defaults stay unused. Otherwise the step is split into equal parts of
            // length subStep.
            int subdivisions = 1;
            double subStep = context.Profile.Depth;
            if (!context.Options.GetUseWindow())
            {
                // minimumStep is the reciprocal of 20 times the time-step option, capped at 1. The
                // split interval is that value when markers are shown; otherwise it is the damping
                // option floored at 1e-06. In both cases it is never longer than the record step.
                double minimumStep = 1d / Math.Max(1d, 20d * context.Options.GetTimeStep());
                double splitInterval = context.Options.GetShowMarkers()
                    ? Math.Min(context.Profile.Depth, minimumStep)
                    : Math.Min(context.Profile.Depth, Math.Max(1e-06, context.Options.GetDamping()));
                // For example, a record step of 0.01 with a split interval of 0.002 gives 5 parts
                // of 0.002. A result above 200 parts stops the run, and the message names the
                // interval and the count.
                subdivisions = Math.Max(1, (int)Math.Ceiling(context.Profile.Depth / splitInterval));
                if (subdivisions > 200)
                {
                    throw new InvalidOperationException(string.Concat(
                        context.Profile.Name,
                        Resources.Messages.BUZ(),
                        splitInterval.ToString(Resources.Messages.aO()),
                        Resources.Messages.BUz(),
                        subdivisions.ToString(),
                        Resources.Messages.BuA(),
                        200.ToString(),
                        Resources.Messages.Bua()));
                }

                subStep = context.Profile.Depth / subdivisions;
            }

            // State vectors of length Dimension start at zero. Subdivide updates them in place,
            // and ComputeLayerResponses reads them after each step.
            context.Velocities = new double[context.Dimension];
            context.Displacements = new double[context.Dimension];
            context.Accelerations = new double[context.Dimension];
            context.Sections = Enumerable.Range(0, context.ColumnCount).Select(index => DelegateCache.Instance.CreateLayer(index)).ToArray();
            // One history list per column. They are later flattened for the min, max and
            // FormatShotIds statistics.
            context.HistoryPerSegment = Enumerable.Range(0, context.ColumnCount).Select(index => new List<double>()).ToArray();
            context.BestFraction = double.NaN;
            context.BestPoint = double.NaN;
            // A BestKey of -1 together with NaN best values means no best point has been recorded
            // yet. These values pass to the summary unchanged if nothing updates them.
            context.BestKey = -1;
            // The output histories start with the first sample time, or 0 when there are no
            // samples. They are later resampled by ResampleSeries with factor 16.
            context.XHistory = new List<double> { context.Profile.Samples.Count > 0 ? context.Profile.Samples[0] : 0d };
            context.YHistory = new List<double>
            {
                context.Options.a()
                    ? (context.Accelerations.Length != 0 ? context.Accelerations[0] : 0d)
                    : (context.Accelerations.Length != 0 ? context.Accelerations[0] : 0d) + context.Profile.Offsets[0]
            };

            // The key set merges the frequency and velocity options, 0, each layer top, and the
            // last layer's bottom. Layer depths are rounded to six decimals so the per-layer
            // lookup at the end finds the same keys. SortedSet drops duplicates.
            SortedSet<double> frequencySet = new SortedSet<double>(context.Options.GetFrequencies());
            frequencySet.UnionWith(context.Options.GetVelocities());
            frequencySet.Add(0d);
            foreach (SoilLayer3 layer in Layers)
            {
                frequencySet.Add(RoundSixDecimals(layer.GetTopDepth()));
            }

            double lastTopKey = RoundSixDecimals(Layers[Layers.Count - 1].GetBottomDepth());
            frequencySet.Add(lastTopKey);
            // One SpectrumPoint per distinct key. ComputeLayerResponses fills these points during
            // the run, and the spectra loop reads them afterwards.
            Dictionary<double, SpectrumPoint> spectrumPoints = frequencySet.ToDictionary(
                frequency => frequency,
                frequency => DelegateCache.Instance.CreateInterval(frequency));

            context.SeriesByKey = new Dictionary<int, Series>();
            int bufferSize = ComputeBufferSize();
            // Each layer tracker gets an equal share of the buffer size, but never fewer than 2000
            // points. For example, 100000 over 10 layers gives 10000, while 10000 over 10 layers
            // gives 2000.
            int trackerCapacity = Math.Max(2000, bufferSize / Math.Max(1, context.ColumnCount));
            context.TrackerByKey = new Dictionary<int, LayerStats>();
            for (int index = 0; index < context.ColumnCount; index++)
            {
                // Trackers and series are keyed by layer number, not list index, so the later
                // lookups by GetLayerNumber must use the same numbers.
                int layerNumber = Layers[index].GetLayerNumber();
                Series series = new Series();
                series.Channel = layerNumber;
                context.SeriesByKey[layerNumber] = series;
                context.TrackerByKey[layerNumber] = new LayerStats(trackerCapacity);
            }

            context.StageByKey = new Dictionary<int, AnalysisResult6>();
            context.ResultByKey = new Dictionary<int, Result>();
            context.Frequencies = new double[context.ColumnCount];
            // Damping starts at 1 for every column. Only layers that get a stage result in the
            // locked branch below have it replaced by that method's factor.
            context.Damping = Enumerable.Repeat(1d, context.ColumnCount).ToArray();

            // Stage results are built only when the options are locked and a reference depth is
            // set.
            if (context.Options.GetIsLocked())
            {
                if (context.Options.GetReferenceDepth().HasValue)
                {
                    double referenceDepth = context.Options.GetReferenceDepth().Value;
                    foreach (SoilLayer3 layer in Layers)
                    {
                        PairContext pair = new PairContext();
                        pair.Target = layer;
                        // A layer qualifies when its midpoint lies deeper than the reference depth
                        // plus 1e-09, its sample count has an enabled entry in the trace table,
                        // and its friction angle is above 1e-09. Any other layer gets no stage
                        // result.
                        if (!(pair.Target.GetMidpoint() <= referenceDepth + 1e-09)
                            && context.Options.GetTraces().TryGetValue(pair.Target.GetSampleCount(), out AnalysisOptions3 method)
                            && method.IsEnabled
                            && !(pair.Target.GetFrictionAngle() <= 1e-09))
                        {
                            var evaluation = EvaluatePoint(pair.Target, method);
                            // With log scale, the value comes from ComputeSiteFactor on the first
                            // evaluation value and the method minimum; otherwise it is the
                            // method's fixed Step. Zero, negative and non-finite results skip the
                            // layer.
                            double friction = method.UseLogScale ? ComputeSiteFactor(evaluation.Item1, method.MinValue) : method.Step;
                            if (double.IsFinite(friction) && !(friction <= 0d))
                            {
                                double referenceValue = SelectReferenceValue(context.Options.GetFilter(), pair.Target.GetFrictionAngle(), pair.Target.GetStiffness());
                                List<string> notes = new List<string>();
                                // The caption is added only when the method is visible and the
                                // caption has text; the evaluation note is added when it has text.
                                // With neither, the fallback message is used, and IsCompleted is
                                // false.
                                if (method.Visible && !string.IsNullOrWhiteSpace(method.Caption))
                                {
                                    notes.Add(method.Caption);
                                }

                                if (!string.IsNullOrWhiteSpace(evaluation.Item6))
                                {
                                    notes.Add(evaluation.Item6);
                                }

                                string comment = notes.Count == 0 ? Resources.Messages.BGE() : string.Join(Resources.Messages.BDE(), notes);
                                context.StageByKey[pair.Target.GetLayerNumber()] = new AnalysisResult6
                                {
                                    Id = pair.Target.GetLayerNumber(),
                                    Rank = pair.Target.GetSampleCount(),
                                    Name = pair.Target.GetTag(),
                                    Depth = pair.Target.GetMidpoint(),
                                    Thickness = pair.Target.GetFrictionAngle(),
                                    Height = pair.Target.GetStiffness(),
                                    IsValid = method.ShowGrid,
                                    Pressure = pair.Target.GetVelocity(),
                                    Stress = evaluation.Item3,
                                    Strain = evaluation.Item4,
                                    Modulus = evaluation.Item2,
                                    IsSaturated = evaluation.Item5,
                                    Porosity = evaluation.Item1,
                                    UnitWeight = method.MinValue,
                                    Cohesion = method.MaxValue,
                                    Friction = friction,
                                    Settings = context.Options.GetFilter(),
                                    Amplitude = referenceValue,
                                    Period = friction / 100d,
                                    Acceleration = method.Weight,
                                    ShearVelocity = method.Factor,
                                    Attenuation = context.Options.GetConfidenceLevel(),
                                    IsRunning = context.Options.GetOptions() == AnalysisMode2.Detailed,
                                    IsCompleted = notes.Count > 0,
                                    Comment = comment
                                };
                                // A stage result and its Result are always stored together under
                                // the same layer number. RecordStep and UpdateExtremes are called
                                // only when both are found.
                                context.ResultByKey[pair.Target.GetLayerNumber()] = new Result();
                                // FindIndex uses the pair's matcher on the target layer. A miss
                                // leaves that column's damping at 1.
                                int layerIndex = Layers.FindIndex(pair.MatchesId);
                                if (layerIndex >= 0)
                                {
                                    context.Damping[layerIndex] = method.Factor;
                                }
                            }
                        }
                    }
                }
            }

            // LastSegments holds the most recent segment per column. Subdivide can replace these,
            // and the step loop reads them to add tracker rows.
            context.LastSegments = new LayerResult[context.ColumnCount];
            // Window mode counts as 4 passes per step, otherwise one per subdivision. Reports are
            // thinned so about 12000 passes produce one each. For example, 6000 offsets × 5 parts
            // = 30000, giving every 2nd.
            int passesPerStep = context.Options.GetUseWindow() ? 4 : subdivisions;
            context.ReportEvery = Math.Max(1, context.Profile.Offsets.Count * passesPerStep / 12000);
            context.EvalCount = 0;
            double[] responseFirst = new double[context.ColumnCount];
            double[] responseSecond = new double[context.ColumnCount];
            double[] responseThird = new double[context.ColumnCount];
            context.PeakPercent = new double[context.ColumnCount];
            context.PeakSlope = new double[context.ColumnCount];
            List<Check> checks = new List<Check>();
            context.FreshStart = true;
            context.MaxIndex = 0;
            context.AcceptedCount = 0;
            int failedSteps = 0;
            // maxIterations starts at 1 in window mode or at the subdivision count, and only grows
            // as the accumulators report larger values.
            int maxIterations = context.Options.GetUseWindow() ? 1 : subdivisions;
            context.RestartCount = 0;
            context.RefineCount = 0;
            context.PendingSteps = 0;
            // These form-level counters and timers are cleared here so the summary at the end
            // reflects this run only.
            HistoryOverflowCount = 0;
            StepLimitCount = 0;
            ResetTimers();
            ThreadDepthLevel3 = 0;
            context.MinValue = context.Profile.Depth;
            context.MaxTime = 0d;
            context.MaxValueSeen = 0d;
            double startTime = context.Profile.Samples.Count > 0 ? context.Profile.Samples[0] : 0d;

            // Seeds each layer at step 0. It computes a starting material state from the model's
            // Thickness value divided by 100, floored at 1e-15. It then adds a zero point at the
            // start time to the layer's series, and two tracker rows built from the same segment,
            // the second with its flag set to true.
            for (int index = 0; index < context.ColumnCount; index++)
            {
                SoilLayer3 layer = Layers[index];
                AnalysisResult4 model = resultsById[layer.GetLayerNumber()];
                double initialStrain = Math.Max(1e-15, model.Thickness / 100d);
                // ComputeLayerState receives the layer's own section. The stored segment keeps a
                // clone, so later changes to context.Sections do not alter this starting row.
                Evaluation material = ComputeLayerState(0d, 0, context.Sections[index], layer, model, initialStrain);
                LayerResult segment = new LayerResult
                {
                    Thickness = 0d,
                    Depth = layer.GetYield(),
                    Profile = context.Sections[index].Clone(),
                    Material = material,
                    IsSaturated = false,
                    LayerIndex = 0
                };
                context.LastSegments[index] = segment;
                context.SeriesByKey[layer.GetLayerNumber()].FirstArrivals.Add(startTime);
                context.SeriesByKey[layer.GetLayerNumber()].Offsets.Add(0d);
                context.SeriesByKey[layer.GetLayerNumber()].Times.Add(0d);
                LayerStats forwardStats = context.TrackerByKey[layer.GetLayerNumber()];
                ListRecord row = BuildOutputRow(segment, 0, startTime, layer, false);
                forwardStats.AddPoint(in row);
                LayerStats reverseStats = context.TrackerByKey[layer.GetLayerNumber()];
                row = BuildOutputRow(segment, 0, startTime, layer, true);
                reverseStats.AddPoint(in row);
                if (context.StageByKey.TryGetValue(layer.GetLayerNumber(), out AnalysisResult6 stage) && context.ResultByKey.TryGetValue(layer.GetLayerNumber(), out Result stageResult))
                {
                    RecordStep(stage, stageResult, startTime);
                }
            }

            // Responses at step 0 are taken before any state change, so each SpectrumPoint starts
            // with the initial values.
            ComputeLayerResponses(context.Profile, 0, context.Options, nodeDepths, context.Velocities, context.Displacements, context.Accelerations, spectrumPoints, responseFirst, responseSecond, responseThird);

            // One pass per interval between offsets; the last pass ends on the final offset.
            for (int step = 0; step < context.Profile.Offsets.Count - 1; step++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Accumulator accumulator = new Accumulator();
                if (context.Options.GetUseWindow())
                {
                    // Window mode hands the whole interval [0, 1] to one Subdivide call, with its
                    // flag set to true and 8 passed as its limit.
                    context.Subdivide(step, 0d, 1d, 0, accumulator, true, 8, double.NaN);
                }
                else
                {
                    // Fixed mode walks equal fractions of the interval in order. For example, 4
                    // parts give [0, 0.25], [0.25, 0.5], [0.5, 0.75], [0.75, 1]. Each part carries
                    // on from the state left by the part before it.
                    for (int part = 1; part <= subdivisions; part++)
                    {
                        double from = (double)(part - 1) / (double)subdivisions;
                        double to = (double)part / (double)subdivisions;
                        context.Subdivide(step, from, to, 0, accumulator, false, 6, subStep);
                    }
                }

                // A fresh Accumulator is made for each step, so failedSteps counts steps, not
                // subdivisions, for which D() returned true.
                if (accumulator.D())
                {
                    failedSteps++;
                }

                maxIterations = Math.Max(maxIterations, accumulator.A());
                ComputeLayerResponses(context.Profile, step + 1, context.Options, nodeDepths, context.Velocities, context.Displacements, context.Accelerations, spectrumPoints, responseFirst, responseSecond, responseThird);
                // The time of the step's end point is the sample value when one exists; otherwise
                // it is (step + 1) times the step length.
                double time = context.Profile.Samples.Count > step + 1 ? context.Profile.Samples[step + 1] : (step + 1) * context.Profile.Depth;
                for (int index = 0; index < context.ColumnCount; index++)
                {
                    LayerResult segment = context.LastSegments[index];
                    // Columns without a segment get no tracker row and no RecordStep call for this
                    // step.
                    if (segment != null)
                    {
                        int layerNumber = Layers[index].GetLayerNumber();
                        LayerStats stats = context.TrackerByKey[layerNumber];
                        ListRecord row = BuildOutputRow(segment, context.EvalCount, time, Layers[index], true);
                        stats.AddPoint(in row);
                        if (context.StageByKey.TryGetValue(layerNumber, out AnalysisResult6 stage) && context.ResultByKey.TryGetValue(layerNumber, out Result stageResult))
                        {
                            RecordStep(stage, stageResult, time);
                        }
                    }
                }

                // A check row is kept every Count/400 steps (at least every step), whenever
                // accumulator.c() is false, and at the last step. For example, 4000 offsets give a
                // row every 10th step.
                if ((step + 1) % Math.Max(1, context.Profile.Offsets.Count / 400) == 0 || !accumulator.c() || step == context.Profile.Offsets.Count - 2)
                {
                    Check check = new Check();
                    check.ShotCount = step + 1;
                    check.Offset = context.Profile.Samples.Count > step + 1 ? context.Profile.Samples[step + 1] : (step + 1) * context.Profile.Depth;
                    check.GeophoneCount = accumulator.a();
                    check.Spacing = accumulator.B();
                    check.StartTime = accumulator.b();
                    check.EndTime = accumulator.C();
                    // The Interval field holds the largest absolute velocity times 100, or 0 when
                    // there are no velocities.
                    check.Interval = context.Velocities.Length == 0 ? 0d : context.Velocities.Max(value => Math.Abs(value)) * 100d;
                    check.Enabled = accumulator.c();
                    checks.Add(check);
                }
            }

            // 0.88 marks the end of the time loop. The spectra loop below moves progress from 0.88
            // to 0.945.
            context.Report(0.88, Resources.Messages.aSb(), context.AcceptedCount, context.StepCount, context.MaxSpan, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            List<double> defaultFrequencies = DefaultFrequencyList();
            List<double> referenceFrequencies = ReferenceFrequencyList();
            SortedDictionary<double, SoilLayer> layerSpectra = new SortedDictionary<double, SoilLayer>();
            // Keys are handled in ascending order, so progress messages and the layerSpectra
            // entries come in a predictable order.
            List<KeyValuePair<double, SpectrumPoint>> orderedPoints = spectrumPoints.OrderBy(entry => entry.Key).ToList();
            int completedPoints = 0;
            long spectraStart = Stopwatch.GetTimestamp();
            foreach (KeyValuePair<double, SpectrumPoint> entry in orderedPoints)
            {
                FrequencyItem item = new FrequencyItem();
                entry.Deconstruct(out double frequency, out SpectrumPoint point);
                item.Value = frequency;
                // The derived record is built from the point's samples at this key. The point's
                // own lists replace the derived defaults only when their lengths match the derived
                // offsets.
                SeismicRecord derived = CreateDerivedRecord(context.Profile, item.Value, point.GetSamples());
                List<double> arrivals = point.GetResiduals().Count == derived.Offsets.Count ? new List<double>(point.GetResiduals()) : new List<double>(derived.ArrivalTimes);
                List<double> velocities = point.GetTimestamps().Count == derived.Offsets.Count ? new List<double>(point.GetTimestamps()) : new List<double>(derived.Velocities);
                (List<double> differences, List<double> residuals) = DifferenceSeries(arrivals, velocities, context.Profile.Amplitudes, context.Profile.Residuals);
                derived.ArrivalTimes = arrivals;
                derived.Velocities = velocities;
                derived.Amplitudes = new List<double>(differences);
                derived.Residuals = new List<double>(residuals);
                derived.Labels.Add(Resources.Messages.ajh());
                // A key is selected when it is 0 (within 1e-08) or near one of the requested
                // frequencies. Only selected keys are passed to SyncRecordData and get response
                // spectra. The others keep empty spectrum and period lists.
                bool isSelected = item.Value <= 1e-08 || context.Options.GetFrequencies().Any(item.IsNear);
                if (isSelected)
                {
                    SyncRecordData(derived);
                }

                // Peaks are absolute maxima times 100. The residual minimum and maximum keep their
                // sign, so the range is the spread between them; for example, -0.02 and 0.03 give
                // a range of 5.
                double peakArrival = arrivals.Count == 0 ? 0d : arrivals.Max(value => Math.Abs(value)) * 100d;
                double peakVelocity = velocities.Count == 0 ? 0d : velocities.Max(value => Math.Abs(value)) * 100d;
                double peakDifference = differences.Count == 0 ? 0d : differences.Max(value => Math.Abs(value)) * 100d;
                double peakResidual = residuals.Count == 0 ? 0d : residuals.Max(value => Math.Abs(value)) * 100d;
                double minimumResidual = residuals.Count == 0 ? 0d : residuals.Min() * 100d;
                double maximumResidual = residuals.Count == 0 ? 0d : residuals.Max() * 100d;
                double residualRange = maximumResidual - minimumResidual;
                double spectrumDamping = context.Options.A();
                bool isDefaultDamping = Math.Abs(spectrumDamping - 5d) < 1e-09;
                List<double> spectrum = isSelected ? ComputeRecordSpectrum(derived, defaultFrequencies, spectrumDamping) : new List<double>();
                // When the damping option is 5 within 1e-09, the spectrum already computed is
                // reused instead of computing the same one a second time.
                List<double> spectrumAtFive = !isSelected ? new List<double>() : isDefaultDamping ? spectrum : ComputeRecordSpectrum(derived, defaultFrequencies, 5d);
                List<double> referenceSpectrum = isSelected ? ComputeRecordSpectrum(derived, referenceFrequencies, 5d) : new List<double>();
                SoilLayer layerSpectrum = new SoilLayer();
                layerSpectrum.Time = item.Value;
                layerSpectrum.Source = derived;
                // Energy is the largest absolute offset of the derived record divided by 9.807, or
                // 0 for an empty record.
                layerSpectrum.Energy = derived.Offsets.Count == 0 ? 0d : derived.Offsets.Max(value => Math.Abs(value)) / 9.807;
                layerSpectrum.Power = peakDifference;
                layerSpectrum.Frequency = peakResidual;
                layerSpectrum.Amplitude = peakArrival;
                layerSpectrum.Phase = peakVelocity;
                layerSpectrum.Damping = peakDifference;
                layerSpectrum.Depth = peakResidual;
                layerSpectrum.Pressure = minimumResidual;
                layerSpectrum.Stress = maximumResidual;
                layerSpectrum.Strain = residualRange;
                layerSpectrum.Depths = differences;
                layerSpectrum.Pressures = residuals;
                layerSpectrum.Stresses = isSelected ? new List<double>(defaultFrequencies) : new List<double>();
                layerSpectrum.Strains = spectrum;
                layerSpectrum.Weights = spectrumAtFive;
                layerSpectrum.Moduli = isSelected ? new List<double>(referenceFrequencies) : new List<double>();
                layerSpectrum.Ratios = referenceSpectrum;
                // The entry is stored under the key even when it is not selected, so every key in
                // the set appears in layerSpectra.
                layerSpectra[item.Value] = layerSpectrum;
                completedPoints++;
                // For example, the 3rd of 12 keys gives 0.25 and a progress value of 0.88 + 0.065
                // × 0.25 = 0.89625.
                double progressFraction = orderedPoints.Count == 0 ? 1d : (double)completedPoints / (double)orderedPoints.Count;
                double progressValue = 0.88 + 0.065 * progressFraction;
                string progressText = string.Concat(
                    Resources.Messages.BuB(),
                    item.Value.ToString(Resources.Messages.cI()),
                    Resources.Messages.BCP());
                context.Report(progressValue, progressText, context.AcceptedCount, context.StepCount, context.MaxSpan, false, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            }

            // Time spent on the per-key spectra is added in Stopwatch ticks. TicksToMilliseconds
            // converts it when the summary is filled.
            ThreadStepCount10 += Stopwatch.GetTimestamp() - spectraStart;
            context.Report(0.948, Resources.Messages.Bub(), context.AcceptedCount, context.StepCount, context.MaxSpan, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            long recordSpectraStart = Stopwatch.GetTimestamp();
            // The input record's own spectra use the same period lists as the per-key spectra, so
            // they can be compared entry by entry.
            List<double> recordSpectrum = ComputeRecordSpectrum(context.Profile, defaultFrequencies, context.Options.A());
            List<double> referenceRecordSpectrum = ComputeRecordSpectrum(context.Profile, referenceFrequencies, 5d);
            ThreadStepCount11 += Stopwatch.GetTimestamp() - recordSpectraStart;
            context.Report(0.968, Resources.Messages.aOP(), context.AcceptedCount, context.StepCount, context.MaxSpan, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            long comparisonStart = Stopwatch.GetTimestamp();
            // Key 0 was added to the key set, so the surface entry is normally present. A missing
            // entry leaves a null record, and the values taken from it fall back to NaN or 0.
            layerSpectra.TryGetValue(0d, out SoilLayer surfaceSpectrum);
            SeismicRecord surfaceRecord = surfaceSpectrum?.Source;
            SeismicRecord resampled = ResampleSeries(context.Profile, context.XHistory, context.YHistory, 16);
            // The filter factor is the ratio of the record step to the resampled step. For
            // example, 0.01 / 0.0025 = 4. It is 1 when nothing was resampled.
            int filterFactor = resampled != null && resampled.Depth > 0d ? Math.Max(1, (int)Math.Round(context.Profile.Depth / resampled.Depth)) : 1;
            SeismicRecord filtered = LowPassFilter(context.Profile, resampled, filterFactor);
            (List<double> transferRatio, List<double> transferPhase) = ComputeTransferRatio(context.Profile, surfaceRecord);
            List<BandResult> bandRatios = ComputeBandRatios(context.Profile, surfaceRecord, filtered);
            (double amplificationLow, double amplificationHigh) = ComputeBandAmplification(defaultFrequencies, recordSpectrum, surfaceSpectrum?.Strains, 0.01, 0.1);
            (double spectralMisfit, double spectralMisfitRatio) = ComputeSpectralMisfit(surfaceRecord, defaultFrequencies, surfaceSpectrum?.Strains, Math.Max(2, context.Integrator.B()));
            ThreadStepCount12 += Stopwatch.GetTimestamp() - comparisonStart;

            double averageDefault = Layers.Count == 0 ? 0d : Layers.Average(layer => DelegateCache.Instance.GetMeasurementDefault(layer));
            double averageLookup = Layers.Count == 0 ? 0d : Layers.Average(layer => context.LookupValue(layer));
            // The first layer holding the largest peak percent, or -1 when there are no columns.
            int peakLayerIndex = context.PeakPercent.Length == 0 ? -1 : Array.IndexOf(context.PeakPercent, context.PeakPercent.Max());
            List<double> historyValues = context.HistoryPerSegment.SelectMany(values => values).Where(double.IsFinite).ToList();
            double historyStatistic = FormatShotIds(historyValues);
            double historyMinimum = historyValues.Count == 0 ? double.NaN : historyValues.Min();
            double historyMaximum = historyValues.Count == 0 ? double.NaN : historyValues.Max();
            double resampledPeak = resampled != null && resampled.Offsets.Count > 0 ? resampled.Offsets.Max(value => Math.Abs(value)) / 9.807 : double.NaN;
            double filteredPeak = filtered != null && filtered.Offsets.Count > 0 ? filtered.Offsets.Max(value => Math.Abs(value)) / 9.807 : double.NaN;
            double surfaceEnergy = surfaceSpectrum?.Energy ?? double.NaN;
            // The Nyquist limits are half the reciprocal of each step. For example, a step of 0.01
            // gives 50, and the RMS of the resampled record is split into a band below and a band
            // above that limit.
            double nyquist = context.Profile.Depth > 0d ? 0.5 / context.Profile.Depth : double.NaN;
            double resampledNyquist = resampled != null && resampled.Depth > 0d ? 0.5 / resampled.Depth : double.NaN;
            double lowBandRms = RootMeanSquareInBand(resampled, 0d, nyquist);
            double highBandRms = RootMeanSquareInBand(resampled, nyquist, resampledNyquist);

            long measuredTotal = 0L;
            long totalCount = 0L;
            long skippedTotal = 0L;
            int versionTotal = 0;
            int maxStride = 1;
            double maxAbsX = double.NaN;
            double maxAbsY = double.NaN;
            double maxAbsZ = double.NaN;
            int maxCode = 0;
            // Counts and the largest stride are summed or maxed over every tracker. The absolute
            // maxima and the code come only from trackers with measured points, so with none they
            // stay NaN and 0.
            foreach (LayerStats stats in context.TrackerByKey.Values)
            {
                measuredTotal += stats.MeasuredCount;
                totalCount += stats.TotalCount;
                skippedTotal += stats.SkippedCount;
                versionTotal += stats.Version;
                maxStride = Math.Max(maxStride, stats.Stride);
                if (stats.MeasuredCount != 0L)
                {
                    maxAbsX = double.IsNaN(maxAbsX) ? stats.MaxAbsX : Math.Max(maxAbsX, stats.MaxAbsX);
                    maxAbsY = double.IsNaN(maxAbsY) ? stats.MaxAbsY : Math.Max(maxAbsY, stats.MaxAbsY);
                    maxAbsZ = double.IsNaN(maxAbsZ) ? stats.MaxAbsZ : Math.Max(maxAbsZ, stats.MaxAbsZ);
                    maxCode = Math.Max(maxCode, stats.MaxCode);
                }
            }

            Dictionary<int, List<ListRecord>> pointsByLayer = new Dictionary<int, List<ListRecord>>();
            Dictionary<int, Series> forwardSeries = new Dictionary<int, Series>();
            Dictionary<int, Series> reverseSeries = new Dictionary<int, Series>();
            long pointCount = 0L;
            foreach (KeyValuePair<int, LayerStats> entry in context.TrackerByKey)
            {
                entry.Deconstruct(out int layerNumber, out LayerStats stats);
                pointsByLayer[layerNumber] = stats.Points;
                pointCount += stats.Points.Count;
                Series forward = new Series();
                forward.Channel = layerNumber;
                Series reverse = new Series();
                reverse.Channel = layerNumber;
                foreach (ListRecord point in stats.Points)
                {
                    // Rows flagged complete go to the reverse series, the others to the forward
                    // series, each keeping the tracker's row order.
                    Series target = point.IsComplete ? reverse : forward;
                    target.FirstArrivals.Add(point.MaxDepth);
                    target.Offsets.Add(point.Period);
                    target.Times.Add(point.PeriodTop);
                }

                forwardSeries[layerNumber] = forward;
                reverseSeries[layerNumber] = reverse;
            }

            context.Report(0.988, Resources.Messages.aKe(), context.AcceptedCount, context.StepCount, context.MaxSpan, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            AnalysisSummary summary = new AnalysisSummary();
            summary.ProjectName = context.Options.GetUseWindow() ? Resources.Messages.BuC() : Resources.Messages.BLQ();
            string integratorText;
            // The integrator text is a fixed message when Integrator.a() is false; otherwise it is
            // a prefix followed by the value of Integrator.B().
            if (!context.Integrator.a())
            {
                integratorText = Resources.Messages.Buc();
            }
            else
            {
                integratorText = string.Concat(Resources.Messages.BuD(), context.Integrator.B().ToString());
            }

            summary.SiteName = integratorText;
            summary.Latitude = context.Profile.Depth;
            summary.Longitude = context.MinValue;
            summary.Zone = maxIterations;
            summary.BoreholeCount = context.AcceptedCount;
            summary.Flags = context.Depth;
            summary.Rows = failedSteps;
            summary.Columns = context.RestartCount;
            summary.PageCount = context.RefineCount;
            summary.StartTicks = totalCount;
            summary.EndTicks = pointCount;
            summary.ElapsedTicks = skippedTotal;
            summary.Revision = maxStride;
            summary.Priority = versionTotal;
            summary.Status = bufferSize;
            // Scales the stored point count by 208 / 1.048576e+06.
            summary.Elevation = pointCount * 208d / 1.048576e+06;
            summary.Sequence = context.PendingSteps;
            summary.Retries = HistoryOverflowCount;
            summary.Rank2 = StepLimitCount;
            summary.Index = ThreadDepthLevel3;
            summary.Pressure = LastScalingFactor;
            summary.C(context.MaxTime);
            summary.c(context.PeakPercent.Length == 0 ? 0d : context.PeakPercent.Max());
            summary.g(context.MaxIndex);
            summary.D(context.MaxValueSeen);
            summary.d(context.Profile.Offsets.Count == 0 ? 0d : context.Profile.Offsets.Max(value => Math.Abs(value)) / 9.807);
            summary.E(surfaceSpectrum?.Energy ?? 0d);
            summary.e(context.Profile.Depth > 0d ? 0.5 / context.Profile.Depth : 0d);
            summary.F(amplificationLow);
            summary.f(amplificationHigh);
            summary.G(spectralMisfit);
            summary.g(spectralMisfitRatio);
            summary.H(context.Options.GetUseWindow() ? context.Options.GetTolerance() : double.NaN);
            // Only in window mode with a positive tolerance is the largest time value divided by
            // the tolerance; otherwise NaN is stored.
            summary.h(context.Options.GetUseWindow() && context.Options.GetTolerance() > 0d ? context.MaxTime / context.Options.GetTolerance() : double.NaN);
            summary.I(0.01);
            summary.i(0.1);
            summary.J(averageDefault);
            summary.j(averageLookup);
            summary.H(peakLayerIndex >= 0 ? Layers[peakLayerIndex].GetLayerNumber() : -1);
            summary.K(peakLayerIndex >= 0 ? Layers[peakLayerIndex].GetMidpoint() : double.NaN);
            summary.k(historyStatistic);
            summary.L(historyMinimum);
            summary.l(historyMaximum);
            summary.h(context.BestKey);
            summary.M(context.BestFraction);
            summary.m(context.BestPoint);
            summary.N(resampledPeak);
            summary.n(filteredPeak);
            // The surface energy is divided by the filtered peak only when that peak is finite and
            // above 1e-15. The band ratio likewise needs a finite low-band RMS above 1e-15 and a
            // finite high-band RMS.
            summary.O(double.IsFinite(filteredPeak) && filteredPeak > 1e-15 ? surfaceEnergy / filteredPeak : double.NaN);
            summary.o(double.IsFinite(lowBandRms) && lowBandRms > 1e-15 && double.IsFinite(highBandRms) ? highBandRms / lowBandRms : double.NaN);
            // The measured total is capped at int.MaxValue before it is narrowed to int, so large
            // totals cannot wrap negative.
            summary.I((int)Math.Min(2147483647L, measuredTotal));
            summary.P(maxAbsX);
            summary.p(maxAbsY);
            summary.Q(maxAbsZ);
            summary.i(maxCode);
            summary.q(TicksToMilliseconds(ThreadStepCount1));
            summary.R(TicksToMilliseconds(SolverTicks));
            summary.r(TicksToMilliseconds(ThreadStepCount3));
            // This elapsed time runs from the stored start timestamp up to now, not from a value
            // summed during the run.
            summary.S(TicksToMilliseconds(Stopwatch.GetTimestamp() - ThreadStepCount9));
            summary.b(ThreadStepCount4);
            summary.C(SolverCalls);
            summary.c(CgIterations);
            summary.D(ThreadStepCount7);
            summary.d(CgNonConvergence);
            summary.s(TicksToMilliseconds(ThreadStepCount10));
            summary.T(TicksToMilliseconds(ThreadStepCount11));
            summary.t(TicksToMilliseconds(ThreadStepCount12));

            // Extremes are updated only for stages that also have a stored Result, which is always
            // the case for entries built in the locked branch.
            foreach (KeyValuePair<int, AnalysisResult6> entry in context.StageByKey)
            {
                entry.Deconstruct(out int layerNumber, out AnalysisResult6 stage);
                if (context.ResultByKey.TryGetValue(layerNumber, out Result stageResult))
                {
                    UpdateExtremes(stage, stageResult);
                }
            }

            AnalysisResult5 analysis = new AnalysisResult5();
            string title;
            AnalysisMode2 mode = context.Options.GetOptions();
            // The title follows the analysis mode: Simple and Detailed have their own messages,
            // and any other mode uses a third.
            if (mode == AnalysisMode2.Simple)
            {
                title = Resources.Messages.aFb();
            }
            else if (mode == AnalysisMode2.Detailed)
            {
                title = Resources.Messages.aFc();
            }
            else
            {
                title = Resources.Messages.Bud();
            }

            analysis.Title = title;
            analysis.Description = context.Profile.Name;
            analysis.Location = context.Profile;
            analysis.IsEnabled = context.Options.a();
            analysis.Scale = context.Options.GetMinFrequency();
            analysis.IsLocked = context.FreshStart;
            analysis.Count = context.MaxIndex;
            analysis.SampleSets = layerSpectra;
            analysis.Xs = transferRatio;
            analysis.Ys = transferPhase;
            analysis.Zs = new List<double>(defaultFrequencies);
            analysis.Offsets = recordSpectrum;
            analysis.Forces = new List<double>(referenceFrequencies);
            analysis.Moments = referenceRecordSpectrum;
            analysis.Loads = context.Options.GetFrequencies().ToList();
            analysis.Heights = context.Options.GetVelocities().ToList();
            analysis.Boreholes = checks;
            analysis.LayerMap = context.SeriesByKey;
            analysis.Profiles = forwardSeries;
            analysis.Groups = reverseSeries;
            analysis.Assignments = pointsByLayer;
            analysis.Mode = maxIterations;
            analysis.Acceleration = context.MinValue;
            analysis.Settings = summary;
            analysis.Rows = bandRatios;
            analysis.Origin = resampled;
            analysis.Target = filtered;
            analysis.IsVisible = context.Options.GetIsLocked();
            analysis.IsValid = context.Options.GetOptions() == AnalysisMode2.Detailed;
            analysis.Code = context.Options.GetOptions().ToString();
            analysis.Lookup = context.StageByKey;

            // Per-layer lists are appended in Layers order, so index i of every list in the result
            // refers to the same layer.
            for (int index = 0; index < context.ColumnCount; index++)
            {
                SoilLayer3 layer = Layers[index];
                // The top depth is rounded exactly as when the keys were added, so the lookup
                // matches. A layer whose key has no entry gets NaN for energy, peak difference and
                // peak residual.
                double key = RoundSixDecimals(layer.GetTopDepth());
                analysis.Levels.Add(layer.GetTopDepth());
                if (layerSpectra.TryGetValue(key, out SoilLayer layerSpectrum))
                {
                    analysis.Factors.Add(layerSpectrum.Energy);
                    analysis.Limits.Add(layerSpectrum.Power);
                    analysis.Areas.Add(layerSpectrum.Frequency);
                }
                else
                {
                    analysis.Factors.Add(double.NaN);
                    analysis.Limits.Add(double.NaN);
                    analysis.Areas.Add(double.NaN);
                }

                analysis.Widths.Add(layer.GetMidpoint());
                analysis.Velocities.Add(context.PeakPercent[index]);
                analysis.Periods.Add(double.NaN);
                analysis.Damping.Add(context.PeakSlope[index]);
                AnalysisResult4 model = resultsById[layer.GetLayerNumber()];
                // The peak percent becomes a strain floored at 1e-12, for example 0.5 gives 0.005.
                // It is solved against the model's reference strain and properties, and the second
                // value returned is used as a modulus ratio.
                double peakStrain = Math.Max(1e-12, context.PeakPercent[index] / 100d);
                double referenceStrain = model.Thickness / 100d;
                double modulusRatio = global::Dialogs.SegmentMath.SolveEquivalentLinear(peakStrain, layer.GetYield(), layer.Distance(), referenceStrain, model.ShearModulus, model.Density, model.Depth, model.Velocity, model.Damping).Item2;
                // The ratio is kept between 0.001 and 1. The reduced velocity is the layer
                // velocity times its square root; for example, 200 × √0.25 = 100.
                modulusRatio = Math.Clamp(modulusRatio, 0.001, 1d);
                analysis.Frequencies.Add(modulusRatio);
                analysis.Phases.Add(layer.GetVelocity() * Math.Sqrt(modulusRatio));
                analysis.Amplitudes.Add(SpectrumAcceleration(model, context.PeakPercent[index], model.MassFactor));
            }

            // The final report at 1 is sent before the result is returned, so the progress sink
            // sees completion even though the caller has not yet received the result.
            context.Report(1d, Resources.Messages.aas(), context.AcceptedCount, context.StepCount, context.MaxSpan, true, double.NaN, 0, double.NaN, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0, double.NaN);
            return analysis;
        }
    }
}
