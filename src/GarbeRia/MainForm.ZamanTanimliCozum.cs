/*
 * Advances a layered soil column through one time step of a nonlinear dynamic analysis and
 * evaluates the hysteretic stress–strain state of each layer. SolveTimeHistory builds Newmark
 * average-acceleration predictors. It then alternates SolveSystem, which takes the shared
 * SoilInputs by ref and returns a residual, with a correction from SolveConjugateGradient, backed
 * by a halving line search. Per-layer stress and tangent come from ComputeStateResult, which keeps
 * a stack of reversal points in each BlockItem: entries open on load reversals and close through
 * CollapseHistoryLog once a branch reaches its target strain. ComputeNodalMasses and
 * BuildModalDampingMatrix supply the lumped mass vector and the flattened row-major damping matrix
 * that the solver reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;
namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns true only when the final residual is at most 2e-05. On return, displacements,
        /// velocities and accelerations are reassigned to value.ShearVelocities, value.Stiffnesses
        /// and value.Thicknesses. Callers therefore get those array references, not their original
        /// arrays updated in place. Optional committedRu and degradationV are only forwarded into
        /// value.
        /// </summary>
        private bool SolveTimeHistory(double timeStep, double groundAcceleration, double baseScale, AnalysisOptions4 options, double[] masses, double[] dampingMatrix, double baseInput, ref double[] displacements, ref double[] velocities, ref double[] accelerations, BlockItem[] states, out int iterations, out double residual, out double peakHeight, out double peakWidth, out LayerResult[] layerResults, double[] committedRu = null, double[] degradationV = null)
        {
            SoilInputs value = default(SoilInputs);
            value.Weight = timeStep;
            value.Owner = this;
            value.Frequencies = committedRu;
            value.Foundations = states;
            value.Amplitudes = degradationV;
            value.Strains = dampingMatrix;
            value.Forces = masses;
            value.LayerCount = displacements.Length;
            value.IterationCount = Layers.Count;
            // Newmark constants with beta 0.25 and gamma 0.5: PeakGround is 1/(beta·dt²) and
            // dampingCoefficient is gamma/(beta·dt). For dt 0.01 they are 40000 and 200. They
            // weight mass and damping in the tangent operator passed to SolveConjugateGradient.
            value.PeakGround = 1.0 / (0.25 * value.Weight * value.Weight);
            double dampingCoefficient = 0.5 / (0.25 * value.Weight);
            value.Damping = new double[value.LayerCount];
            value.Periods = new double[value.LayerCount];
            // Predictors per node: displacement u + dt·v + (0.5−beta)·dt²·a, which reduces to
            // 0.25·dt²·a here, and velocity v + (1−gamma)·dt·a, stored in Damping and Periods.
            for (int node = 0; node < value.LayerCount; node++)
            {
                value.Damping[node] = displacements[node] + value.Weight * velocities[node] + value.Weight * value.Weight * 0.25 * accelerations[node];
                value.Periods[node] = velocities[node] + value.Weight * 0.5 * accelerations[node];
            }
            // The iterate starts at the predicted displacements. It is a copy, so Damping keeps
            // the predictor while ShearVelocities is moved by corrections.
            value.ShearVelocities = (double[])value.Damping.Clone();
            value.Stiffnesses = new double[value.LayerCount];
            value.Thicknesses = new double[value.LayerCount];
            value.Moduli = new double[value.LayerCount];
            // Sized by the layer count, one entry per spring between adjacent nodes; it is the
            // spring array handed to the solver.
            value.Stresses = new double[value.IterationCount];
            layerResults = new LayerResult[value.IterationCount];
            iterations = 0;
            residual = double.PositiveInfinity;
            peakHeight = 0.0;
            peakWidth = 0.0;
            value.Loads = new LayerResult[value.IterationCount];
            value.Height = 0.0;
            value.Width = 0.0;
            value.Spectrum = new double[value.LayerCount];
            // When calibrated, only the last node carries the load baseInput·baseScale. Otherwise
            // every node gets the inertial load −m_i·groundAcceleration.
            if (options.GetCalibrated())
            {
                value.Spectrum[value.LayerCount - 1] = baseInput * baseScale;
            }
            else
            {
                for (int i = 0; i < value.LayerCount; i++)
                {
                    value.Spectrum[i] = (0.0 - value.Forces[i]) * groundAcceleration;
                }
            }
            // Pressures is the right-hand side of each correction solve; here it is only allocated
            // as zeros.
            value.Pressures = new double[value.LayerCount];
            // Upper bound on the largest single component of any correction applied in one
            // iteration.
            double maxStep = LastStepScale;
            // Residual at the predictor. If it is already at most 2e-05, the loop exits on its
            // first check and iterations stays 0.
            residual = SolveSystem(ref value);
            int failedSteps = 0;
            // At most 24 correction iterations; two consecutive iterations without improvement
            // also end the loop.
            for (int iteration = 1; iteration <= 24; iteration++)
            {
                if (residual <= 2e-05)
                {
                    break;
                }
                iterations = iteration;
                long timestamp = Stopwatch.GetTimestamp();
                // Solves (PeakGround·M + dampingCoefficient·C + K)·dx = Pressures, where K is
                // assembled from the Stresses springs. Elapsed ticks and the call count are
                // accumulated for profiling.
                double[] correction = SolveConjugateGradient(value.Forces, value.Strains, value.Stresses, value.PeakGround, dampingCoefficient, value.Pressures);
                SolverTicks += Stopwatch.GetTimestamp() - timestamp;
                SolverCalls++;
                double maxComponent;
                // Infinity norm of the correction, used to cap the step size.
                if (correction.Length == 0)
                {
                    maxComponent = 0.0;
                }
                else
                {
                    maxComponent = Math.Abs(correction[0]);
                    for (int k = 1; k < correction.Length; k++)
                    {
                        double component = Math.Abs(correction[k]);
                        // The NaN test lets a later component replace a NaN that came from the
                        // first component.
                        if (component > maxComponent || double.IsNaN(maxComponent))
                        {
                            maxComponent = component;
                        }
                    }
                }
                // Example: maxStep 0.01 and maxComponent 0.04 give stepScale 0.25, so no node
                // moves more than 0.01 in this iteration.
                double stepScale = ((maxComponent > maxStep) ? (maxStep / maxComponent) : 1.0);
                double previousResidual = residual;
                // Snapshot of the current iterate, so each trial is rebuilt from the same starting
                // point.
                double[] startPoint = (double[])value.ShearVelocities.Clone();
                double bestScale = stepScale;
                double bestResidual = double.PositiveInfinity;
                double lastScale = stepScale;
                bool improved = false;
                // Tries stepScale, then 1/2, 1/4 and 1/8 of it. The first trial that lowers the
                // residual is accepted, and value is left holding that trial's state.
                for (int halving = 0; halving < 4; halving++)
                {
                    double trialScale = stepScale * Math.Pow(0.5, halving);
                    lastScale = trialScale;
                    for (int m = 0; m < value.LayerCount; m++)
                    {
                        value.ShearVelocities[m] = startPoint[m] + trialScale * correction[m];
                    }
                    double trialResidual = SolveSystem(ref value);
                    // The best trial is tracked even when it fails to improve, so it can be used
                    // as a fallback.
                    if (trialResidual < bestResidual)
                    {
                        bestResidual = trialResidual;
                        bestScale = trialScale;
                    }
                    if (!(trialResidual < previousResidual))
                    {
                        continue;
                    }
                    improved = true;
                    break;
                }
                // No extra SolveSystem call is needed: the loop broke straight after evaluating
                // the accepted trial, so value already matches bestResidual.
                if (improved)
                {
                    failedSteps = 0;
                    residual = bestResidual;
                    continue;
                }
                failedSteps++;
                // If the best trial was also the last one evaluated, value already reflects it.
                // Otherwise the best scale is reapplied and re-solved, so the state and the
                // residual agree.
                if (bestScale == lastScale)
                {
                    residual = bestResidual;
                }
                else
                {
                    for (int n = 0; n < value.LayerCount; n++)
                    {
                        value.ShearVelocities[n] = startPoint[n] + bestScale * correction[n];
                    }
                    residual = SolveSystem(ref value);
                }
                // failedSteps resets on every success, so only two failures in a row stop the
                // iteration.
                if (failedSteps >= 2)
                {
                    break;
                }
            }
            // Success is judged on the final residual, whether the loop ended by convergence,
            // repeated failures or the 24-iteration limit.
            bool result = residual <= 2e-05;
            layerResults = value.Loads;
            peakHeight = value.Height;
            peakWidth = value.Width;
            displacements = value.ShearVelocities;
            velocities = value.Stiffnesses;
            accelerations = value.Thicknesses;
            return result;
        }

        /// <summary>
        /// Evaluates one layer at a trial strain, taking its model from resultsById by layer
        /// number. The scale factor is thickness/100, floored at 1e-15. Passing NaN density makes
        /// BuildOutputRow omit the degradation note.
        /// </summary>
        private LayerResult EvaluateLayerState(int layerIndex, double strain, BlockItem state)
        {
            SoilLayer3 layer = Layers[layerIndex];
            AnalysisResult4 model = resultsById[layer.GetLayerNumber()];
            double scaleFactor = Math.Max(1e-15, model.Thickness / 100.0);
            double target = strain;
            BlockItem current = state;
            Coefficients coefficients = Coefficients.FromLayer(layer, scaleFactor);
            return ComputeStateResult(target, current, in coefficients, model, double.NaN, 0.0, 0.0);
        }

        /// <summary>
        /// Produces the layer's stress, tangent and next state for a new strain. previous is never
        /// modified, because every update goes to a clone. previous.Top and previous.Bottom hold
        /// the last accepted strain and stress, and Rank holds the last loading direction: −1, 0 or
        /// +1.
        /// </summary>
        private LayerResult ComputeStateResult(double strain, BlockItem previous, in Coefficients scale, AnalysisResult4 model, double density, double velocity, double damping)
        {
            BlockItem state = previous.Clone();
            double delta = strain - previous.Top;
            double tolerance = Math.Max(1e-14, 1e-06 * scale.ReferenceStrain());
            // A change within tolerance keeps the prior direction, so numerical jitter does not
            // open reversals. With reference strain 0.001, the tolerance is 1e-09.
            int direction = ((Math.Abs(delta) <= tolerance) ? previous.Rank : Math.Sign(delta));
            bool reversal = previous.Rank != 0 && direction != 0 && direction != previous.Rank;
            // Counts small opposite moves that the tolerance absorbed instead of treating them as
            // reversals.
            if (Math.Abs(delta) > 1e-14 && Math.Abs(delta) <= tolerance && previous.Rank != 0 && Math.Sign(delta) != 0 && Math.Sign(delta) != previous.Rank)
            {
                ThreadDepthLevel3++;
            }
            string note = string.Empty;
            // Once 96 entries are open, further reversals are ignored and counted instead of
            // growing the stack.
            if (reversal && state.Layers.Count >= 96)
            {
                StepLimitCount++;
                reversal = false;
            }
            if (reversal)
            {
                // Amplitude is the larger of the recorded extent and the current strain magnitude,
                // kept strictly positive.
                double amplitude = Math.Max(previous.MaxAbsExtent, Math.Abs(previous.Top));
                amplitude = Math.Max(amplitude, 1e-16);
                double anchorStrain;
                double anchorStress;
                // The new branch aims back at the most recent open reversal point. On the first
                // reversal, it aims at the mirrored backbone point ±amplitude in the new
                // direction.
                if (previous.Layers.Count > 0)
                {
                    List<HistoryEntry> history = previous.Layers;
                    HistoryEntry last = history[history.Count - 1];
                    anchorStrain = last.Depth;
                    anchorStress = last.Thickness;
                }
                else
                {
                    anchorStrain = ((direction > 0) ? amplitude : (0.0 - amplitude));
                    anchorStress = ComputeTargetStrain(anchorStrain, in scale, model);
                }
                // Entry layout: Depth and Thickness hold the reversal strain and stress,
                // MaterialCode the new direction, Velocity the amplitude, and Density and Damping
                // the target strain and stress. PointCount holds the parent entry's number (0 for
                // none), and LayerNumber is taken from the Spacing counter.
                HistoryEntry entry = new HistoryEntry();
                int number = state.Spacing;
                state.Spacing = number + 1;
                entry.LayerNumber = number;
                int parentNumber;
                if (previous.Layers.Count <= 0)
                {
                    parentNumber = 0;
                }
                else
                {
                    List<HistoryEntry> previousHistory = previous.Layers;
                    parentNumber = previousHistory[previousHistory.Count - 1].LayerNumber;
                }
                entry.PointCount = parentNumber;
                entry.Depth = previous.Top;
                entry.Thickness = previous.Bottom;
                entry.MaterialCode = direction;
                entry.Velocity = amplitude;
                entry.Density = anchorStrain;
                entry.Damping = anchorStress;
                state.Layers.Add(entry);
                state.Mode = previous.Mode + 1;
                // Keeps Scale and Ratio in step with the newly pushed reversal point.
                RestoreLastHistory(state);
                note = $"{Resources.Messages.ReversalOpenedPrefix()}{entry.LayerNumber}";
                // Degradation is Item2 of SolveEquivalentLinear at the amplitude, clamped to
                // [0,1]. MinValue blends it above the floor: floor 0.2 and degradation 0.5 give
                // 0.2 + 0.8·0.5 = 0.6. MaxValue stores amplitude × 100.
                double degradation = global::Dialogs.SegmentMath.SolveEquivalentLinear(amplitude, scale.Modulus(), scale.StressLimit(), scale.ReferenceStrain(), model.ShearModulus, model.Density, model.Depth, model.Velocity, model.Damping).Item2;
                degradation = Math.Clamp(degradation, 0.0, 1.0);
                double floor = ComputeAttenuation(degradation, model.Porosity, model.Saturation, model.YieldStrain);
                state.MinValue = Math.Clamp(floor + (1.0 - floor) * degradation, 0.0, 1.0);
                state.MaxValue = amplitude * 100.0;
            }
            else if (previous.Rank == 0)
            {
                // On loading from rest (Rank 0), any history is dropped so the response starts on
                // the backbone.
                state.Layers.Clear();
                RestoreLastHistory(state);
            }
            double closedExcess;
            // Closes every reversal whose target strain is now reached before stress is evaluated,
            // so the stress comes from the innermost branch still open.
            string closedNote = CollapseHistoryLog(strain, direction, state, in scale, model, out closedExcess);
            if (!string.IsNullOrWhiteSpace(closedNote))
            {
                note = (string.IsNullOrWhiteSpace(note) ? closedNote : (note + Resources.Messages.NoteSeparator() + closedNote));
            }
            Evaluation evaluation = EvaluateHysteresis(strain, direction, state, in scale, model);
            evaluation.Factor = closedExcess;
            evaluation.Label = note;
            double stress = evaluation.Depth;
            // Floor and Limit keep the largest and smallest strains seen so far.
            state.Floor = Math.Max(previous.Floor, strain);
            state.Limit = Math.Min(previous.Limit, strain);
            // Central-difference step. The inner max is always at least the reference strain, so
            // step is 2e-05·(|strain| + ref), floored at 1e-10; ref 0.001 and strain 0.002 give
            // 6e-08.
            double step = Math.Max(1e-10, 2e-05 * Math.Max(scale.ReferenceStrain(), Math.Abs(strain) + scale.ReferenceStrain()));
            // Scratch states are created once and reused across calls. EvaluateStateCopy
            // overwrites them, so the probes never change state.
            BlockItem upState = SensitivityStateUp ?? (SensitivityStateUp = new BlockItem());
            BlockItem downState = SensitivityStateDown ?? (SensitivityStateDown = new BlockItem());
            double stressUp = EvaluateStateCopy(strain + step, direction, state, in scale, model, upState);
            double stressDown = EvaluateStateCopy(strain - step, direction, state, in scale, model, downState);
            double tangent = (stressUp - stressDown) / (2.0 * step);
            // The tangent is clamped to [0.0025·G, G], where G is scale.Modulus(); G 50000 gives
            // [125, 50000]. This keeps the stiffness fed to the solver positive.
            tangent = Math.Clamp(tangent, 0.0025 * scale.Modulus(), scale.Modulus());
            state.Top = strain;
            state.Bottom = stress;
            // A zero direction keeps the previous rank, so a pause does not reset loading history.
            state.Rank = (direction == 0) ? previous.Rank : direction;
            // Thickness carries the stress, Depth the tangent, IsSaturated whether a reversal
            // opened, and LayerIndex the direction used.
            LayerResult result = new LayerResult();
            result.Thickness = stress;
            result.Depth = tangent;
            result.Profile = state;
            result.Material = evaluation;
            result.IsSaturated = reversal;
            result.LayerIndex = direction;
            result.Density = density;
            result.Velocity = velocity;
            result.Damping = damping;
            return result;
        }

        /// <summary>
        /// Copies the top entry's strain and stress into Scale and Ratio, or zeros both for an
        /// empty stack; called after every change to Layers.
        /// </summary>
        private static void RestoreLastHistory(BlockItem state)
        {
            if (state.Layers.Count == 0)
            {
                state.Scale = 0.0;
                state.Ratio = 0.0;
                return;
            }
            List<HistoryEntry> history = state.Layers;
            HistoryEntry last = history[history.Count - 1];
            state.Scale = last.Depth;
            state.Ratio = last.Thickness;
        }

        /// <summary>
        /// Tests whether strain has reached or passed target in the given direction, with a
        /// tolerance of 1e-10 relative to |target| (absolute for |target| below 1). For target
        /// 0.002 and direction +1, any strain ≥ 0.002 − 1e-10 counts. Direction 0 never reaches.
        /// </summary>
        private static bool HasReachedTarget(double strain, int direction, double target)
        {
            if (direction == 0)
            {
                return false;
            }
            double tolerance = Math.Max(1e-14, 1e-10 * Math.Max(1.0, Math.Abs(target)));
            if (direction <= 0)
            {
                return strain <= target + tolerance;
            }
            return strain >= target - tolerance;
        }

        /// <summary>
        /// Pops reversal entries whose target strain has been reached in the current direction and
        /// returns a joined description of what closed. maxExcess is the largest gap, over the
        /// closed entries, between the branch stress at the target strain and the stored target
        /// stress.
        /// </summary>
        private static string CollapseHistoryLog(double strain, int direction, BlockItem state, in Coefficients scale, AnalysisResult4 model, out double maxExcess)
        {
            maxExcess = 0.0;
            if (direction == 0 || state.Layers.Count == 0)
            {
                return string.Empty;
            }
            List<string> notes = null;
            int maxPasses = 100;
            int passes = 0;
            while (state.Layers.Count > 0)
            {
                // Limits the loop to 100 passes and counts an overflow when the limit is hit.
                if (passes++ >= maxPasses)
                {
                    HistoryOverflowCount++;
                    break;
                }
                List<HistoryEntry> history = state.Layers;
                HistoryEntry last = history[history.Count - 1];
                // Stops at an entry opened in another direction, or one whose target has not been
                // reached.
                if ((last.MaterialCode != 0 && direction != last.MaterialCode) || !HasReachedTarget(strain, direction, last.Density))
                {
                    break;
                }
                // Evaluated while the entry is still on the stack, so the stress comes from the
                // branch being closed.
                double excess = EvaluateHysteresis(last.Density, direction, state, in scale, model).Depth - last.Damping;
                maxExcess = Math.Max(maxExcess, Math.Abs(excess));
                int closedNumber = last.LayerNumber;
                // With two or more entries, the closing entry and the one beneath it are removed
                // together, and the response continues on whatever remains. A lone entry is
                // removed by itself, returning the response to the backbone.
                if (state.Layers.Count >= 2)
                {
                    List<HistoryEntry> entries = state.Layers;
                    int pairedNumber = entries[entries.Count - 2].LayerNumber;
                    state.Layers.RemoveRange(state.Layers.Count - 2, 2);
                    string remaining = ((state.Layers.Count > 0) ? $"{Resources.Messages.ActiveReversalPrefix()}{state.Layers[state.Layers.Count - 1].LayerNumber}" : Resources.Messages.BackboneLabel());
                    (notes ?? (notes = new List<string>())).Add($"{Resources.Messages.ReversalClosedPrefix()}{closedNumber}{Resources.Messages.ReversalPairSeparator()}{pairedNumber}{Resources.Messages.RemainingReversalPrefix()}{remaining}");
                }
                else
                {
                    state.Layers.RemoveAt(state.Layers.Count - 1);
                    (notes ?? (notes = new List<string>())).Add($"{Resources.Messages.ReversalClosedPrefix()}{closedNumber}{Resources.Messages.ReversalClosedSuffix()}");
                }
                // Refreshes Scale and Ratio after each removal, so the next pass and the
                // evaluation see the new top.
                RestoreLastHistory(state);
            }
            if (notes != null)
            {
                return string.Join(Resources.Messages.NoteSeparator(), notes);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the stress that ComputeStateResult would produce for this strain, using a clone
        /// so state is left as it was.
        /// </summary>
        private static double ComputeSurfaceValue(double strain, int direction, BlockItem state, in Coefficients scale, AnalysisResult4 model)
        {
            BlockItem copy = state.Clone();
            CollapseHistoryLog(strain, direction, copy, in scale, model, out var _);
            return EvaluateHysteresis(strain, direction, copy, in scale, model).Depth;
        }

        /// <summary>
        /// Does the same work as ComputeSurfaceValue, but copies into a caller-owned target instead
        /// of allocating a clone. Whatever target held before is overwritten.
        /// </summary>
        private static double EvaluateStateCopy(double strain, int direction, BlockItem state, in Coefficients scale, AnalysisResult4 model, BlockItem target)
        {
            target.CopyFrom(state);
            CollapseHistoryLog(strain, direction, target, in scale, model, out var _);
            return EvaluateHysteresis(strain, direction, target, in scale, model).Depth;
        }

        /// <summary>
        /// Evaluates the current branch without closing any reversals; EvaluateHysteresis only
        /// reads state.
        /// </summary>
        private static Evaluation ComputeLayerState(double strain, int direction, BlockItem state, SoilLayer3 layer, AnalysisResult4 model, double scaleFactor)
        {
            double target = strain;
            int targetDirection = direction;
            BlockItem current = state;
            Coefficients coefficients = Coefficients.FromLayer(layer, scaleFactor);
            Evaluation evaluation = EvaluateHysteresis(target, targetDirection, current, in coefficients, model);
            return evaluation;
        }

        /// <summary>
        /// Stress comes from the backbone when no reversal is open. Otherwise it comes from the
        /// branch that starts at the top entry's reversal point. The state is only read, never
        /// changed.
        /// </summary>
        private static Evaluation EvaluateHysteresis(double strain, int direction, BlockItem state, in Coefficients scale, AnalysisResult4 model)
        {
            // The backbone value is always computed and is reported in DepthTop in every case.
            double backbone = ComputeTargetStrain(strain, in scale, model);
            // With no open reversal, the backbone stress is returned, IsValid is false, and Period
            // is the strain offset from Scale, which RestoreLastHistory sets to 0 for an empty
            // stack.
            if (state.Layers.Count == 0)
            {
                return new Evaluation
                {
                    Depth = backbone,
                    DepthTop = backbone,
                    Thickness = state.MaxAbsExtent,
                    ThicknessTop = double.NaN,
                    Velocity = double.NaN,
                    VelocityTop = double.NaN,
                    Density = double.NaN,
                    DensityTop = backbone,
                    Period = strain - state.Scale,
                    PeriodTop = 0.0,
                    Factor = 0.0,
                    IsValid = false,
                    FirstIndex = 0,
                    SecondIndex = 0,
                    ThirdIndex = 0,
                    FactorTop = double.NaN,
                    Ratio = double.NaN,
                    Label = string.Empty,
                    Unit = Resources.Messages.BackboneLabel()
                };
            }
            List<HistoryEntry> history = state.Layers;
            HistoryEntry last = history[history.Count - 1];
            double delta = strain - last.Depth;
            // At the reversal point itself, the stored reversal stress is returned without calling
            // ComputeSiteResponse. It is clamped to ±StressLimit only when ClampsStress is set,
            // and PeriodTop records how much was cut.
            if (Math.Abs(delta) <= 1e-16)
            {
                double anchorStress = (scale.ClampsStress() ? Math.Clamp(last.Thickness, (0.0 - scale.StressLimit()), scale.StressLimit()) : last.Thickness);
                return new Evaluation
                {
                    Depth = anchorStress,
                    DepthTop = backbone,
                    Thickness = last.Velocity,
                    ThicknessTop = double.NaN,
                    Velocity = double.NaN,
                    VelocityTop = 0.0,
                    Density = 0.0,
                    DensityTop = anchorStress,
                    Period = 0.0,
                    PeriodTop = (scale.ClampsStress() ? (anchorStress - last.Thickness) : 0.0),
                    Factor = 0.0,
                    IsValid = true,
                    FirstIndex = last.LayerNumber,
                    SecondIndex = last.PointCount,
                    ThirdIndex = state.Layers.Count,
                    FactorTop = last.Density,
                    Ratio = last.Damping,
                    Label = string.Empty,
                    Unit = Resources.Messages.ReversalPointLabel()
                };
            }
            (double secantModulus, double tangentModulus, double reductionRatio, double hystereticDamping, double branchBase, double branchStress) = global::Dialogs.SegmentMath.ComputeSiteResponse(last.Thickness, delta, last.Velocity, scale.Modulus(), scale.StressLimit(), scale.ReferenceStrain(), model.ShearModulus, model.Density, model.Depth, model.Velocity, model.Damping, model.Porosity, model.Saturation, model.YieldStrain);
            // On a branch, the stress is always clamped to ±StressLimit, regardless of
            // ClampsStress. anchorCorrection reports how far the reversal stress itself lies
            // outside that range.
            double clampedStress = Math.Clamp(branchStress, 0.0 - scale.StressLimit(), scale.StressLimit());
            double anchorCorrection = Math.Clamp(last.Thickness, (0.0 - scale.StressLimit()), scale.StressLimit()) - last.Thickness;
            return new Evaluation
            {
                Depth = clampedStress,
                DepthTop = backbone,
                Thickness = secantModulus,
                ThicknessTop = tangentModulus,
                Velocity = reductionRatio,
                VelocityTop = hystereticDamping,
                Density = branchBase,
                DensityTop = branchStress,
                Period = delta,
                PeriodTop = anchorCorrection,
                Factor = 0.0,
                IsValid = true,
                FirstIndex = last.LayerNumber,
                SecondIndex = last.PointCount,
                ThirdIndex = state.Layers.Count,
                FactorTop = last.Density,
                Ratio = last.Damping,
                Label = string.Empty,
                Unit = Resources.Messages.BranchLabel()
            };
        }

        /// <summary>
        /// Flattens a layer result into a display row. Strain values (Top, Scale and the target
        /// strain) are multiplied by 100, and DisplacementTop is the difference between the stored
        /// stress and the evaluated stress. Notes get the degradation text appended only when
        /// result.Density is not NaN.
        /// </summary>
        private static ListRecord BuildOutputRow(LayerResult result, int layerCount, double maxDepth, SoilLayer3 layer, bool isComplete)
        {
            BlockItem state = result.Profile;
            Evaluation evaluation = result.Material;
            return new ListRecord
            {
                IsComplete = isComplete,
                LayerCount = layerCount,
                MaxDepth = maxDepth,
                Iterations = layer.GetLayerNumber(),
                MaxAcceleration = layer.GetMidpoint(),
                Period = state.Top * 100.0,
                PeriodTop = state.Bottom,
                Displacement = evaluation.Depth,
                DisplacementTop = state.Bottom - evaluation.Depth,
                Stress = state.Scale * 100.0,
                StressTop = state.Ratio,
                Strain = evaluation.Thickness * 100.0,
                StrainTop = evaluation.Period * 100.0,
                Safety = evaluation.ThicknessTop,
                SafetyTop = evaluation.Velocity,
                Damping = evaluation.VelocityTop,
                DampingTop = evaluation.Density,
                Liquefaction = evaluation.DepthTop,
                Status = result.LayerIndex,
                HasWarning = result.IsSaturated,
                HasError = state.HasLayers,
                Rank = state.Mode,
                Settlement = evaluation.PeriodTop,
                Bearing = state.MinValue,
                BearingTop = evaluation.Factor,
                Count = evaluation.FirstIndex,
                Index = evaluation.SecondIndex,
                Total = evaluation.ThirdIndex,
                Moment = (double.IsFinite(evaluation.FactorTop) ? (evaluation.FactorTop * 100.0) : double.NaN),
                MomentTop = evaluation.Ratio,
                Title = (evaluation.Label ?? string.Empty),
                Notes = ((!double.IsNaN(result.Density)) ? ((evaluation.Unit ?? string.Empty) + $"{Resources.Messages.DegradationNotePrefix()}{result.Density.ToString(Resources.Messages.NumberFormat())}{Resources.Messages.DegradationNoteMiddle()}{result.Velocity.ToString(Resources.Messages.NumberFormat())}{Resources.Messages.DegradationNoteTail()}{result.Damping.ToString(Resources.Messages.NumberFormat())}{Resources.Messages.DegradationNoteEnd()}") : (evaluation.Unit ?? string.Empty))
            };
        }

        /// <summary>
        /// Odd-symmetric backbone: the value is computed for |strain| and given the sign of strain.
        /// Strains within 1e-20 of zero return 0 without calling the solver.
        /// </summary>
        private static double ComputeTargetStrain(double strain, in Coefficients scale, AnalysisResult4 model)
        {
            if (Math.Abs(strain) <= 1e-20)
            {
                return 0.0;
            }
            double stress = global::Dialogs.SegmentMath.SolveEquivalentLinear(Math.Abs(strain), scale.Modulus(), scale.StressLimit(), scale.ReferenceStrain(), model.ShearModulus, model.Density, model.Depth, model.Velocity, model.Damping).Item1;
            return Math.Sign(strain) * stress;
        }

        /// <summary>
        /// n layers give n+1 nodes, and each layer's mass is split equally between its top and
        /// bottom nodes. Example: GetAttenuation 19.614 and thickness 2 give 2·2 = 4, so 2 goes to
        /// each node. Every node mass is floored at 1e-10.
        /// </summary>
        private double[] ComputeNodalMasses()
        {
            int count = Layers.Count;
            double[] masses = new double[count + 1];
            for (int i = 0; i < count; i++)
            {
                SoilLayer3 layer = Layers[i];
                double layerMass = Math.Max(1e-12, layer.GetAttenuation() / 9.807) * layer.GetThickness();
                masses[i] += 0.5 * layerMass;
                masses[i + 1] += 0.5 * layerMass;
            }
            for (int j = 0; j < masses.Length; j++)
            {
                masses[j] = Math.Max(masses[j], 1e-10);
            }
            return masses;
        }

        /// <summary>
        /// Builds a classical modal damping matrix C = Σ 2ζω·Mφ·φᵀM from springs between adjacent
        /// nodes. It returns the matrix as a flattened array of nodeCount² values.
        /// </summary>
        private double[] BuildModalDampingMatrix(double[] masses, double[] stiffnesses, double[] dampingRatios)
        {
            ArrayReader reader = new ArrayReader();
            int nodeCount = masses.Length;
            // With n+1 masses and n springs, size is n, so the last node stays out of the
            // eigenproblem and acts as the fixed end.
            int size = Math.Min(nodeCount, stiffnesses.Length);
            // With no springs, the result is an all-zero matrix of the full size.
            if (size <= 0)
            {
                return new double[nodeCount * nodeCount];
            }
            double[,] stiffness = new double[size, size];
            // Spring i joins node i and node i+1. When node i+1 is outside size, only its diagonal
            // term is added, as a spring to a fixed node.
            for (int i = 0; i < stiffnesses.Length; i++)
            {
                int top = i;
                int bottom = i + 1;
                double spring = stiffnesses[i];
                if (top < size)
                {
                    stiffness[top, top] += spring;
                }
                if (bottom < size)
                {
                    stiffness[bottom, bottom] += spring;
                    stiffness[top, bottom] -= spring;
                    stiffness[bottom, top] -= spring;
                }
            }
            // Mass-normalised stiffness M^-1/2·K·M^-1/2, so its eigenvalues are ω² and its
            // eigenvectors are orthonormal.
            double[,] normalized = new double[size, size];
            for (int j = 0; j < size; j++)
            {
                for (int k = 0; k < size; k++)
                {
                    normalized[j, k] = stiffness[j, k] / Math.Sqrt(masses[j] * masses[k]);
                }
            }
            double[,] modes;
            DecomposeJacobi(normalized, out reader.Values, out modes);
            // Modes are visited in ascending eigenvalue order.
            int[] order = (from m in Enumerable.Range(0, size)
                orderby reader.ReadValue(m)
                select m).ToArray();
            double[,] damping = new double[nodeCount, nodeCount];
            foreach (int mode in order)
            {
                // Rigid-body or negative modes, with ω at most 1e-08, contribute no damping.
                double omega = Math.Sqrt(Math.Max(0.0, reader.Values[mode]));
                if (omega <= 1e-08)
                {
                    continue;
                }
                // The modal ratio is the strain-energy-weighted average of the layer ratios, using
                // shapes φ = v/√m. Two layers with equal energy and ratios 0.02 and 0.06 give
                // 0.04.
                double energy = 0.0;
                double weightedEnergy = 0.0;
                for (int layer = 0; layer < stiffnesses.Length; layer++)
                {
                    int top = layer;
                    int bottom = layer + 1;
                    double topShape = ((top < size) ? (modes[top, mode] / Math.Sqrt(masses[top])) : 0.0);
                    double bottomShape = ((bottom < size) ? (modes[bottom, mode] / Math.Sqrt(masses[bottom])) : 0.0);
                    double drift = topShape - bottomShape;
                    double layerEnergy = 0.5 * stiffnesses[layer] * drift * drift;
                    energy += layerEnergy;
                    weightedEnergy += layerEnergy * dampingRatios[layer];
                }
                // If the mode stores no strain energy, the plain average of the layer ratios is
                // used instead. The result is then clamped to [0.0001, 0.3].
                double modalRatio = ((energy > 1e-20) ? (weightedEnergy / energy) : dampingRatios.Average());
                modalRatio = Math.Clamp(modalRatio, 0.0001, 0.3);
                double modalFactor = 2.0 * modalRatio * omega;
                for (int row = 0; row < size; row++)
                {
                    for (int column = 0; column < size; column++)
                    {
                        // √m_row·v_row equals (Mφ)_row, so each term adds 2ζω·Mφ·φᵀM.
                        damping[row, column] += Math.Sqrt(masses[row]) * modes[row, mode] * modalFactor * modes[column, mode] * Math.Sqrt(masses[column]);
                    }
                }
            }
            // Adds the last node so that every row and every column sums to zero. This way,
            // uniform motion of the whole column produces no damping force.
            if (nodeCount > size)
            {
                int lastNode = nodeCount - 1;
                double[] rowSums = new double[nodeCount];
                double totalSum = 0.0;
                for (int row = 0; row < nodeCount; row++)
                {
                    double rowSum = 0.0;
                    for (int column = 0; column < nodeCount; column++)
                    {
                        rowSum += damping[row, column];
                    }
                    rowSums[row] = rowSum;
                    totalSum += rowSum;
                }
                for (int row = 0; row < nodeCount; row++)
                {
                    damping[row, lastNode] -= rowSums[row];
                    damping[lastNode, row] -= rowSums[row];
                }
                damping[lastNode, lastNode] += totalSum;
            }
            // Row-major layout: the entry for (row, column) is at index row·nodeCount + column.
            double[] flattened = new double[nodeCount * nodeCount];
            for (int row = 0; row < nodeCount; row++)
            {
                for (int column = 0; column < nodeCount; column++)
                {
                    flattened[row * nodeCount + column] = damping[row, column];
                }
            }
            return flattened;
        }

        /// <summary>
        /// Jacobi eigen-decomposition of a symmetric matrix. Each pass applies one rotation that
        /// zeros the largest off-diagonal entry, and the input matrix is left unchanged.
        /// </summary>
        private static void DecomposeJacobi(double[,] matrix, out double[] eigenvalues, out double[,] eigenvectors)
        {
            int size = matrix.GetLength(0);
            double[,] work = (double[,])matrix.Clone();
            eigenvectors = new double[size, size];
            for (int i = 0; i < size; i++)
            {
                eigenvectors[i, i] = 1.0;
            }
            // The pass cap is max(50, 20·size²); for size 5, that is 500 rotations.
            int maxSweeps = Math.Max(50, 20 * size * size);
            int sweep = 0;
            while (sweep < maxSweeps)
            {
                int p = 0;
                int q = 1;
                double largest = 0.0;
                for (int j = 0; j < size; j++)
                {
                    for (int k = j + 1; k < size; k++)
                    {
                        double magnitude = Math.Abs(work[j, k]);
                        if (magnitude > largest)
                        {
                            largest = magnitude;
                            p = j;
                            q = k;
                        }
                    }
                }
                // Ends once every off-diagonal entry is below 1e-11. For size 0 or 1, there is no
                // pair, so the loop stops here before p and q are used.
                if (largest < 1E-11)
                {
                    break;
                }
                double app = work[p, p];
                double aqq = work[q, q];
                double apq = work[p, q];
                double angle = 0.5 * Math.Atan2(2.0 * apq, aqq - app);
                double cos = Math.Cos(angle);
                double sin = Math.Sin(angle);
                for (int l = 0; l < size; l++)
                {
                    if (l != p && l != q)
                    {
                        double alp = work[l, p];
                        double alq = work[l, q];
                        work[p, l] = (work[l, p] = cos * alp - sin * alq);
                        work[q, l] = (work[l, q] = sin * alp + cos * alq);
                    }
                }
                work[p, p] = cos * cos * app - 2.0 * sin * cos * apq + sin * sin * aqq;
                work[q, q] = sin * sin * app + 2.0 * sin * cos * apq + cos * cos * aqq;
                work[q, p] = (work[p, q] = 0.0);
                // Accumulates the rotations, so column k of eigenvectors pairs with
                // eigenvalues[k].
                for (int m = 0; m < size; m++)
                {
                    double vp = eigenvectors[m, p];
                    double vq = eigenvectors[m, q];
                    eigenvectors[m, p] = cos * vp - sin * vq;
                    eigenvectors[m, q] = sin * vp + cos * vq;
                }
                sweep++;
            }
            eigenvalues = new double[size];
            for (int n = 0; n < size; n++)
            {
                eigenvalues[n] = work[n, n];
            }
        }

        /// <summary>
        /// Jacobi-preconditioned conjugate gradient for (massFactor·M + dampingFactor·C + K)·x =
        /// rhs, starting from x = 0. The operator must be symmetric positive definite for the
        /// method to hold.
        /// </summary>
        private double[] SolveConjugateGradient(double[] masses, double[] dampingMatrix, double[] stiffnesses, double massFactor, double dampingFactor, double[] rhs)
        {
            int length = rhs.Length;
            // Work buffers are fields reused between calls and reallocated only when the length
            // changes. The solution is therefore copied into a new array before returning.
            double[] solution = EnsureBuffer(ref SolutionBuffer, length);
            double[] residual = EnsureBuffer(ref ResidualBuffer, length);
            double[] preconditioned = EnsureBuffer(ref PreconditionedBuffer, length);
            double[] direction = EnsureBuffer(ref DirectionBuffer, length);
            double[] diagonal = EnsureBuffer(ref DiagonalBuffer, length);
            double[] product = EnsureBuffer(ref ProductBuffer, length);
            Array.Clear(solution, 0, length);
            Array.Copy(rhs, residual, length);
            // The preconditioner diagonal combines the mass term, C's diagonal, and the springs
            // above and below each node, matching the terms ApplyTangentOperator adds on the
            // diagonal.
            for (int i = 0; i < length; i++)
            {
                double springSum = 0.0;
                if (i < stiffnesses.Length)
                {
                    springSum += stiffnesses[i];
                }
                if (i > 0)
                {
                    springSum += stiffnesses[i - 1];
                }
                diagonal[i] = Math.Max(1e-12, massFactor * masses[i] + dampingFactor * dampingMatrix[i * length + i] + springSum);
                preconditioned[i] = residual[i] / diagonal[i];
                direction[i] = preconditioned[i];
            }
            double rho = DotProduct(residual, preconditioned);
            double rhsNorm = Math.Sqrt(Math.Max(1e-30, DotProduct(rhs, rhs)));
            // The iteration cap is max(20, 3·length).
            int maxIterations = Math.Max(20, 3 * length);
            int iterationCount = 0;
            for (int j = 0; j < maxIterations; j++)
            {
                iterationCount = j + 1;
                ApplyTangentOperator(product, direction, masses, dampingMatrix, stiffnesses, massFactor, dampingFactor);
                double curvature = DotProduct(direction, product);
                // A near-zero curvature would make alpha blow up, so the solve stops with the
                // current solution.
                if (Math.Abs(curvature) < 1e-30)
                {
                    break;
                }
                double alpha = rho / curvature;
                for (int k = 0; k < length; k++)
                {
                    solution[k] += alpha * direction[k];
                    residual[k] -= alpha * product[k];
                }
                // Converged when ‖r‖/‖rhs‖ falls below 1e-08. rhsNorm is floored, so an all-zero
                // rhs does not divide by zero.
                if (Math.Sqrt(DotProduct(residual, residual)) / rhsNorm < 1e-08)
                {
                    break;
                }
                for (int l = 0; l < length; l++)
                {
                    preconditioned[l] = residual[l] / diagonal[l];
                }
                double nextRho = DotProduct(residual, preconditioned);
                // beta is the ratio of new to old preconditioned residual products; the old
                // product is floored at 1e-30.
                double beta = nextRho / Math.Max(1e-30, rho);
                for (int m = 0; m < length; m++)
                {
                    direction[m] = preconditioned[m] + beta * direction[m];
                }
                rho = nextRho;
            }
            // Totals are accumulated across calls for reporting; a solve that runs to the cap is
            // counted as non-converged.
            CgIterations += iterationCount;
            if (iterationCount >= maxIterations)
            {
                CgNonConvergence++;
            }
            double[] result = new double[length];
            Array.Copy(solution, result, length);
            return result;
        }

        /// <summary>
        /// Reused buffers keep their old contents, so callers clear or overwrite them before use.
        /// </summary>
        private static double[] EnsureBuffer(ref double[] buffer, int length)
        {
            if (buffer == null || buffer.Length != length)
            {
                buffer = new double[length];
            }
            return buffer;
        }

        /// <summary>
        /// Computes result = massFactor·M·v + dampingFactor·C·v + K·v, with C read as a dense
        /// row-major matrix, taking O(n²) time per call.
        /// </summary>
        private static void ApplyTangentOperator(double[] result, double[] vector, double[] masses, double[] dampingMatrix, double[] stiffnesses, double massFactor, double dampingFactor)
        {
            int length = vector.Length;
            Array.Clear(result, 0, length);
            for (int i = 0; i < length; i++)
            {
                result[i] += massFactor * masses[i] * vector[i];
                double dampingSum = 0.0;
                int rowOffset = i * length;
                for (int j = 0; j < length; j++)
                {
                    dampingSum += dampingMatrix[rowOffset + j] * vector[j];
                }
                result[i] += dampingFactor * dampingSum;
            }
            // Spring k joins node k and node k+1. A missing bottom node is treated as fixed at
            // zero displacement, matching BuildModalDampingMatrix.
            for (int k = 0; k < stiffnesses.Length; k++)
            {
                int top = k;
                int bottom = k + 1;
                if (top < length)
                {
                    double drift = vector[top] - ((bottom < length) ? vector[bottom] : 0.0);
                    double force = stiffnesses[k] * drift;
                    result[top] += force;
                    if (bottom < length)
                    {
                        result[bottom] -= force;
                    }
                }
            }
        }

        /// <summary>
        /// Sums over left's length, so right must be at least as long.
        /// </summary>
        private static double DotProduct(double[] left, double[] right)
        {
            double sum = 0.0;
            for (int i = 0; i < left.Length; i++)
            {
                sum += left[i] * right[i];
            }
            return sum;
        }
    }
}
