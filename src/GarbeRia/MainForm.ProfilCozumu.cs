/*
 * Draws analysis charts into bitmaps and advances a layered profile analysis one step at a time;
 * it also keeps the sounding selector and its info label in step with the layers. On each step,
 * IntegrateStep adds a trapezoid integral and checks for a sign change. RecordStep then appends
 * that step's values to the index-aligned lists of an AnalysisResult6, and UpdateExtremes copies
 * the step into that result's summary fields. RenderChartPage plots those lists against Layers,
 * and RenderSummaryPage plots lookup values sorted by UnitWeight. SolveIncrements turns internal,
 * damping and external forces into node accelerations, and EvaluateCandidate and RefineCandidate
 * recompute a layer's result at a given fraction. The combo handlers reset CachedBounds and set
 * autoRefresh, which OnTabSelected checks before rebuilding the result grid.
 */
using Dialogs;
using QuadeLin.Cizim;
using System.Drawing;
using System.IO.Compression;
using System.Text.Json;
using System.Windows.Forms;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Plots yValues against xValues clamped to [0, 1] as dots joined by line segments, then
        /// draws grid and axes for the same ranges. Returns false, drawing nothing, when fewer than
        /// two indices pass series.HasFiniteEntry.
        /// </summary>
        private static bool DrawCurve(Graphics graphics, RectangleF plotArea, Font font, Brush textBrush, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string xLabel, Color color, double? yMaxOverride)
        {
            var series = new SeriesData();
            series.Primary = xValues;
            series.Secondary = yValues;
            // Pairs are taken only up to the shorter list, so extra entries in the longer one are
            // ignored.
            int count = Math.Min(series.Primary.Count, series.Secondary.Count);
            var indices = Enumerable.Range(0, count).Where(series.HasFiniteEntry).ToList();
            if (indices.Count < 2)
            {
                return false;
            }

            double minX = Math.Clamp(indices.Min(series.ReadPrimary), 0d, 1d);
            // The left edge is rounded down to a multiple of 0.05, one step below the smallest x.
            // For example, a smallest x of 0.37 gives floor(0.32 * 20) / 20 = 0.30, and a smallest
            // x of 0 gives 0.
            double xMin = Math.Max(0d, Math.Floor((minX - 0.05d) * 20d) / 20d);
            double xMax = 1d;
            if (xMax <= xMin + 1e-9)
            {
                xMin = Math.Max(0d, xMax - 0.1d);
            }

            double yMin = 0d;
            // The override is used only when it is finite and positive; otherwise the largest
            // plotted y value sets the bottom of the axis.
            double yMax = yMaxOverride.HasValue && double.IsFinite(yMaxOverride.Value) && yMaxOverride.Value > 0d
                ? yMaxOverride.Value
                : indices.Max(series.ReadSecondary);
            // An all-zero or negative series would give a zero or negative span, and dividing by
            // that would send points to infinity. The fallback of 1 prevents this.
            if (yMax <= 0d)
            {
                yMax = 1d;
            }

            using (var pen = new Pen(color, 1.8f))
            using (var pointBrush = new SolidBrush(color))
            {
                // Starts as null so that the first point gets only a dot; each later point is
                // joined to the one before it.
                PointF? previous = null;
                foreach (int index in indices)
                {
                    double x = Math.Clamp(series.Primary[index], 0d, 1d);
                    float px = plotArea.Left + (float)(((x - xMin) / (xMax - xMin)) * plotArea.Width);
                    // yMin maps to plotArea.Top, so larger values are drawn lower. For example,
                    // with yMax 20 a value of 5 lands a quarter of the way down.
                    float py = plotArea.Top + (float)(((series.Secondary[index] - yMin) / (yMax - yMin)) * plotArea.Height);
                    var point = new PointF(px, py);
                    if (previous is PointF last)
                    {
                        graphics.DrawLine(pen, last, point);
                    }

                    // A 4-pixel dot centred on the point.
                    graphics.FillEllipse(pointBrush, px - 2f, py - 2f, 4f, 4f);
                    previous = point;
                }

                // Runs only after at least two points have been plotted, with the same x and y
                // ranges that were used to place them.
                DrawGridAndAxes(graphics, plotArea, font, textBrush, xMin, xMax, yMin, yMax, xLabel, Resources.Messages.BRw(), true, false, false, null, null, 0.05d);
                return true;
            }
        }
        /// <summary>
        /// Reports whether a sample crosses zero between two steps. A previous value within 1e-10
        /// of zero never counts, but a current value within 1e-10 always does, so a series that
        /// lands on zero is counted once, on arrival. For example, -2 then 0 gives true, and 0 then
        /// 3 gives false.
        /// </summary>
        private static bool HasSignChange(double previousValue, double currentValue)
        {
            if (Math.Abs(previousValue) <= 1e-10)
            {
                return false;
            }

            if (Math.Abs(currentValue) <= 1e-10)
            {
                return true;
            }

            return (previousValue < 0d && currentValue > 0d) || (previousValue > 0d && currentValue < 0d);
        }
        /// <summary>
        /// Adds the trapezoid area of this step to step.Minimum. When the value crosses zero, it
        /// closes a pulse and updates the derived values and depth markers. For example, values 2
        /// and 4 over a time step of 0.1 add 0.5 * 6 * 0.1 = 0.3.
        /// </summary>
        private static void IntegrateStep(Result step, AnalysisResult6 analysis, double previousValue, double previousTime, double currentValue, double currentTime, double endDepth, double depthSpan)
        {
            double timeStep = currentTime - previousTime;
            // The total is saved before the increment is added. The pulse area must run only up to
            // the crossing, not across the whole step.
            double previousIntegral = step.Minimum;
            double increment = 0.5d * (previousValue + currentValue) * timeStep;
            step.Minimum = step.Minimum + increment;
            if (!HasSignChange(previousValue, currentValue))
            {
                return;
            }

            double delta = currentValue - previousValue;
            // Linear interpolation of where the value reaches zero. For example, going from 2 to
            // -2 gives a fraction of 2 / 4 = 0.5, so the crossing is at mid-step and the partial
            // area is the triangle 0.5 * 2 * (0.5 * timeStep).
            double fraction = Math.Abs(delta) <= 1e-20d ? 1d : Math.Clamp(-previousValue / delta, 0d, 1d);
            double crossingTime = previousTime + (fraction * timeStep);
            double partialIntegral = 0.5d * previousValue * (crossingTime - previousTime);
            double pulseIntegral = previousIntegral + partialIntegral;
            // Amplitude is floored at 1e-9 so that a zero amplitude does not divide by zero.
            // Negative pulse areas are clipped to 0 before they can raise the running maximum.
            double denominator = Math.Max(1e-9, analysis.Amplitude);
            double normalized = Math.Max(0d, pulseIntegral / denominator);
            step.Maximum = Math.Max(step.Maximum, normalized);
            // Mean is Acceleration * sqrt(Maximum / Period), clamped to the range from 0 to
            // Attenuation, with Attenuation itself held in [0.5, 1]. Maximum never decreases here,
            // so for fixed analysis values Mean never decreases either.
            step.Mean = Math.Clamp(analysis.Acceleration * Math.Sqrt(step.Maximum / Math.Max(1e-12, analysis.Period)), 0d, Math.Clamp(analysis.Attenuation, 0.5d, 1d));
            step.Deviation = step.Mean * Math.Max(0d, analysis.Height);
            // Counts pulses, meaning detected crossings, not time steps.
            step.SampleCount = step.SampleCount + 1;

            // Depth is interpolated back from endDepth by the part of the step after the crossing,
            // and floored at 0. For example, endDepth 10, span 2 and fraction 0.5 give 9.
            double crossingDepth = Math.Max(0d, endDepth - (Math.Max(0d, depthSpan) * (1d - fraction)));
            // Each marker is set only once: at the first crossing where Mean reaches 0.5, 0.8 or
            // 0.95. Later crossings leave it unchanged.
            if (!step.LowerBound.HasValue && step.Mean >= 0.5d)
            {
                step.LowerBound = crossingDepth;
            }

            if (!step.UpperBound.HasValue && step.Mean >= 0.8d)
            {
                step.UpperBound = crossingDepth;
            }

            if (!step.Target.HasValue && step.Mean >= 0.95d)
            {
                step.Target = crossingDepth;
            }
        }
        /// <summary>
        /// Appends one value to each of six lists per call. This keeps them the same length and
        /// index-aligned with Layers, which RenderChartPage uses as the shared x axis.
        /// </summary>
        private static void RecordStep(AnalysisResult6 analysis, Result step, double time)
        {
            analysis.Layers.Add(time);
            analysis.Accelerations.Add(step.Maximum);
            analysis.Displacements.Add(step.Mean);
            analysis.Forces.Add(step.Deviation);

            ComputeRatios(step.Mean, analysis.ShearVelocity, out double firstRatio, out double secondRatio);
            analysis.Samples.Add(firstRatio);
            analysis.Spectrum.Add(secondRatio);
        }
        /// <summary>
        /// Copies the current step into the result's summary fields. Bias and Limit take the larger
        /// of the step value and the recorded history, so the current step is included whether or
        /// not RecordStep ran first; an empty history counts as 0.
        /// </summary>
        private static void UpdateExtremes(AnalysisResult6 analysis, Result step)
        {
            analysis.Ratio = step.Maximum;
            analysis.Bias = Math.Max(step.Mean, analysis.Displacements.Count > 0 ? analysis.Displacements.Max() : 0d);
            analysis.Gain = step.Mean;

            analysis.Limit = Math.Max(step.Deviation, analysis.Forces.Count > 0 ? analysis.Forces.Max() : 0d);
            analysis.Threshold = step.Deviation;

            analysis.MinRatio = step.LowerBound;
            analysis.MaxRatio = step.UpperBound;
            analysis.ExpectedValue = step.Target;
            analysis.RunCount = step.SampleCount;
        }
        /// <summary>
        /// Draws one 1200x620 chart page for the given stage. Indexes 0 to 4 choose a series, and
        /// any other index plots Spectrum. The caller owns the returned bitmap, and only the
        /// Graphics object is disposed here.
        /// </summary>
        private Bitmap RenderChartPage(AnalysisResult6 analysis, int chartIndex)
        {
            var context = new ReportContext();
            context.Stage = analysis;
            var bitmap = new Bitmap(1200, 620);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);

                string depthText = context.Stage.Depth.ToString(Resources.Messages.Cw());
                // Every title shares the same stage id and formatted depth; only the leading
                // message differs by chart index.
                string title = chartIndex switch
                {
                    0 => $"{Resources.Messages.Btx()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}",
                    1 => $"{Resources.Messages.BtY()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}",
                    2 => $"{Resources.Messages.Bty()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}",
                    3 => $"{Resources.Messages.BtZ()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}",
                    4 => $"{Resources.Messages.Btz()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}",
                    _ => $"{Resources.Messages.BUA()}{context.Stage.Id}{Resources.Messages.BoY()}{depthText}{Resources.Messages.BCP()}"
                };

                PrepareChartPanel(graphics, new Rectangle(0, 0, 1200, 620), title, out var plotArea, out var font, out var brush);
                // The early returns inside try still run finally. This disposes the font and brush
                // created by PrepareChartPanel on every path.
                try
                {
                    if (chartIndex == 0)
                    {
                        DrawTimeHistoryPlot(graphics, plotArea, font, brush, context.Stage.Layers, context.Stage.Displacements, Resources.Messages.Ep(), Resources.Messages.BTn(), Color.Firebrick, null, null, false, false, null, null);
                        return bitmap;
                    }

                    if (chartIndex == 1)
                    {
                        DrawTimeHistoryPlot(graphics, plotArea, font, brush, context.Stage.Layers, context.Stage.Forces, Resources.Messages.Ep(), Resources.Messages.aP(), Color.DarkOrange, null, null, false, false, null, null);
                        return bitmap;
                    }

                    if (chartIndex == 2)
                    {
                        // Each recorded force is mapped through context.SlackAfter before
                        // plotting, so this chart shows derived values rather than Forces
                        // directly.
                        var slack = context.Stage.Forces.Select(context.SlackAfter).ToList();
                        DrawLineSeries(graphics, plotArea, font, brush, context.Stage.Layers, slack,
                            Resources.Messages.Ep(), Resources.Messages.aP(), Color.SeaGreen);
                        return bitmap;
                    }

                    if (chartIndex == 3)
                    {
                        DrawTimeHistoryPlot(graphics, plotArea, font, brush, context.Stage.Layers, context.Stage.Accelerations, Resources.Messages.Ep(), Resources.Messages.Blj(), Color.MediumPurple, null, null, false, false, null, null);
                        return bitmap;
                    }

                    if (chartIndex == 4)
                    {
                        DrawClampedSeries(graphics, plotArea, font, brush, context.Stage.Layers, context.Stage.Samples, Resources.Messages.BTo(), Color.RoyalBlue);
                        return bitmap;
                    }

                    DrawClampedSeries(graphics, plotArea, font, brush, context.Stage.Layers, context.Stage.Spectrum, Resources.Messages.BTP(), Color.DarkCyan);
                }
                finally
                {
                    font.Dispose();
                    brush.Dispose();
                }
            }
            return bitmap;
        }
        /// <summary>
        /// Draws one 820x1120 summary page from the lookup values. The values are sorted by
        /// UnitWeight ascending, which sets the order in which points are joined.
        /// </summary>
        private Bitmap RenderSummaryPage(AnalysisResult5 summary, int chartIndex)
        {
            Bitmap bitmap = new Bitmap(820, 1120);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                var ordered = summary.Lookup.Values.OrderBy(item => item.UnitWeight).ToList();

                string title = chartIndex switch
                {
                    0 => Resources.Messages.VX(),
                    1 => Resources.Messages.VY(),
                    2 => Resources.Messages.VZ(),
                    _ => Resources.Messages.vA()
                };
                PrepareChartPanel(graphics, new Rectangle(0, 0, 820, 1120), title, out var plotArea, out var font, out var brush);
                try
                {
                    // The last layer's bottom depth is passed as the y limit, or null when there
                    // are no layers. DrawCurve uses it only when it is finite and positive.
                    double? maxDepth = Layers.Count > 0 ? Layers[Layers.Count - 1].GetBottomDepth() : null;
                    if (chartIndex == 0)
                    {
                        DrawScatterPlot(graphics, plotArea, font, brush, ordered.Select(item => item.Cohesion).ToList(), ordered.Select(item => item.Friction).ToList(), Resources.Messages.Blk(), Color.Firebrick, maxDepth, ChartStyle.Line);
                        return bitmap;
                    }

                    if (chartIndex == 1)
                    {
                        DrawScatterPlot(graphics, plotArea, font, brush, ordered.Select(item => item.Ratio).ToList(), ordered.Select(item => item.Amplitude).ToList(), Resources.Messages.aP(), Color.DarkOrange, maxDepth, ChartStyle.Line);
                        return bitmap;
                    }

                    if (chartIndex == 2)
                    {
                        // DrawCurve's result is not checked. With fewer than two finite points,
                        // the page keeps only the titled panel from PrepareChartPanel, with no
                        // curve or axes.
                        DrawCurve(graphics, plotArea, font, brush, ordered.Select(GetMinFiniteL).ToList(), ordered.Select(item => item.Period).ToList(), Resources.Messages.Bln(), Color.RoyalBlue, maxDepth);
                        return bitmap;
                    }

                    DrawCurve(graphics, plotArea, font, brush, ordered.Select(GetMinFiniteM).ToList(), ordered.Select(item => item.Acceleration).ToList(), Resources.Messages.Blo(), Color.DarkCyan, maxDepth);
                }
                finally
                {
                    font.Dispose();
                    brush.Dispose();
                }
            }
            return bitmap;
        }
        /// <summary>
        /// Forwards to SolveTimeHistory with the same arguments, moving previousForces and
        /// currentForces to the end. The ref arrays may come back as different instances.
        /// </summary>
        private bool SolveProfile(
            double time,
            double timeStep,
            double groundAcceleration,
            AnalysisOptions4 options,
            double[] masses,
            double[] dampingMatrix,
            double forceScale,
            ref double[] displacements,
            ref double[] velocities,
            ref double[] accelerations,
            BlockItem[] states,
            double[] previousForces,
            double[] currentForces,
            out int iterations,
            out double maxDisplacement,
            out double maxVelocity,
            out double maxAcceleration,
            out LayerResult[] results)
        {
            return SolveTimeHistory(time, timeStep, groundAcceleration, options, masses, dampingMatrix, forceScale, ref displacements, ref velocities, ref accelerations, states, out iterations, out maxDisplacement, out maxVelocity, out maxAcceleration, out results, previousForces, currentForces);
        }
        /// <summary>
        /// Returns the layer result at the given fraction, clamped to [0, 1]. A fraction of 1e-14
        /// or less falls back to EvaluateLayerState; otherwise the layer properties are recomputed
        /// for that fraction and the state result is computed from them.
        /// </summary>
        private LayerResult EvaluateCandidate(int layerIndex, double time, BlockItem state, double fraction, double scale)
        {
            double clampedFraction = Math.Clamp(fraction, 0d, 1d);
            if (clampedFraction <= 1e-14)
            {
                return EvaluateLayerState(layerIndex, time, state);
            }

            var layer = Layers[layerIndex];
            // The model is looked up by layer number, not by position in Layers.
            var model = resultsById[layer.GetLayerNumber()];
            ComputeLayerProperties(layerIndex, clampedFraction, scale, out var yieldForce, out var resistance, out var resistanceRatio, out var upperRatio, out var lowerRatio);
            Coefficients coefficients = Coefficients.A(yieldForce, resistance, resistanceRatio);
            return ComputeStateResult(time, state, in coefficients, model, clampedFraction, upperRatio, lowerRatio);
        }
        /// <summary>
        /// Re-evaluates a candidate's history at targetFraction, then estimates the slope at
        /// profile.Top by central difference. If the two clamped fractions differ by at most 1e-14,
        /// the same candidate instance is returned.
        /// </summary>
        private LayerResult RefineCandidate(int layerIndex, LayerResult candidate, double startFraction, double targetFraction, double scale)
        {
            double fromFraction = Math.Clamp(startFraction, 0d, 1d);
            double toFraction = Math.Clamp(targetFraction, 0d, 1d);
            if (Math.Abs(toFraction - fromFraction) <= 1e-14)
            {
                return candidate;
            }

            var layer = Layers[layerIndex];
            var model = resultsById[layer.GetLayerNumber()];
            ComputeLayerProperties(layerIndex, toFraction, scale, out var yieldForce, out var resistance, out var resistanceRatio, out var upperRatio, out var lowerRatio);

            // The work is done on the result of Clone, and entries are replaced in order. Each
            // later entry reads the entry before it after that entry has been rebuilt, so the loop
            // cannot be reordered or run in parallel.
            var profile = candidate.Profile.Clone();
            for (int i = 0; i < profile.Layers.Count; i++)
            {
                var entry = profile.Layers[i];
                if (i == 0)
                {
                    // The first entry has no predecessor, so its Thickness and Damping come
                    // directly from its own Depth and Density.
                    double thickness = EvaluateFactor(entry.Depth, yieldForce, resistance, resistanceRatio, model);
                    double damping = EvaluateFactor(entry.Density, yieldForce, resistance, resistanceRatio, model);
                    profile.Layers[i] = new HistoryEntry
                    {
                        LayerNumber = entry.LayerNumber,
                        PointCount = entry.PointCount,
                        Depth = entry.Depth,
                        Thickness = thickness,
                        MaterialCode = entry.MaterialCode,
                        Velocity = entry.Velocity,
                        Density = entry.Density,
                        Damping = damping
                    };
                }
                else
                {
                    var previous = profile.Layers[i - 1];
                    // The prefix holds only entries 0 to i-1, which have already been rebuilt.
                    // Entry i is evaluated against that history rather than the full profile.
                    var prefix = profile.Clone();
                    prefix.Layers = profile.Layers.Take(i).ToList();
                    RestoreLastHistory(prefix);
                    var evaluation = EvaluateSummary(entry.Depth, previous.MaterialCode, prefix, yieldForce, resistance, resistanceRatio, model);

                    // A rebuilt entry takes its Density and Damping from the previous entry's
                    // Depth and Thickness.
                    profile.Layers[i] = new HistoryEntry
                    {
                        LayerNumber = entry.LayerNumber,
                        PointCount = entry.PointCount,
                        Depth = entry.Depth,
                        Thickness = evaluation.Depth,
                        MaterialCode = entry.MaterialCode,
                        Velocity = entry.Velocity,
                        Density = previous.Depth,
                        Damping = previous.Thickness
                    };
                }
            }

            RestoreLastHistory(profile);
            int rank = profile.Rank;
            var result = EvaluateSummary(profile.Top, rank, profile, yieldForce, resistance, resistanceRatio, model);
            // Appends the two fractions and two ratios to the material's Unit text, using resource
            // format strings. A null Unit counts as empty.
            result.Unit = (result.Unit ?? string.Empty)
                + $"{Resources.Messages.BUa()}{fromFraction.ToString(Resources.Messages.gd())}{Resources.Messages.BUB()}{toFraction.ToString(Resources.Messages.gd())}{Resources.Messages.BUb()}{upperRatio.ToString(Resources.Messages.es())}{Resources.Messages.BUC()}{lowerRatio.ToString(Resources.Messages.es())}{Resources.Messages.CB()}";
            profile.Bottom = result.Depth;

            // The step scales with the ratio and with |Top|, with a floor of 1e-10. For example,
            // Top 0.01 and resistanceRatio 0.002 give 2e-5 * 0.012 = 2.4e-7.
            double step = Math.Max(1e-10, 2e-5 * Math.Max(resistanceRatio, Math.Abs(profile.Top) + resistanceRatio));
            double upperValue = EvaluateValue(profile.Top + step, rank, profile, yieldForce, resistance, resistanceRatio, model);
            double lowerValue = EvaluateValue(profile.Top - step, rank, profile, yieldForce, resistance, resistanceRatio, model);
            double slope = (upperValue - lowerValue) / (2d * step);
            // Keeps the slope between 0.25% of yieldForce and yieldForce. For example, yieldForce
            // 400 limits it to [1, 400].
            slope = Math.Clamp(slope, 0.0025 * yieldForce, yieldForce);
            return new LayerResult
            {
                Thickness = profile.Bottom,
                Depth = slope,
                Profile = profile,
                Material = result,
                IsSaturated = candidate.IsSaturated,
                LayerIndex = candidate.LayerIndex
            };
        }
        /// <summary>
        /// Writes node accelerations in place as (external - damping - internal) / mass. Nothing is
        /// done when there are no nodes.
        /// </summary>
        private void SolveIncrements(AnalysisOptions4 options, double[] masses, double[] dampingMatrix, double baseForce, double groundAcceleration, double forceScale, double[] displacements, double[] velocities, double[] accelerations, BlockItem[] states)
        {
            int size = displacements.Length;
            int layerCount = Math.Min(Layers.Count, states.Length);
            if (size == 0)
            {
                return;
            }

            var internalForces = new double[size];
            // Each layer's force is applied as an equal and opposite pair to nodes i and i+1. For
            // example, layer forces 5 and 3 on two nodes give internal forces 5 and -5 + 3 = -2;
            // the last node has no i+1 partner.
            for (int i = 0; i < layerCount; i++)
            {
                double force = states[i].Bottom;
                internalForces[i] += force;
                if (i + 1 < size)
                {
                    internalForces[i + 1] -= force;
                }
            }

            double[] externalForces = new double[size];
            // When options.a() is true, only the last node is loaded, by baseForce * forceScale.
            // Otherwise every node gets the inertial load -mass * groundAcceleration.
            if (options.a())
            {
                externalForces[size - 1] = baseForce * forceScale;
            }
            else
            {
                for (int i = 0; i < size; i++)
                {
                    externalForces[i] = -masses[i] * groundAcceleration;
                }
            }

            for (int row = 0; row < size; row++)
            {
                double dampingForce = 0d;
                // dampingMatrix is read as a row-major size-by-size array, so row r starts at r *
                // size.
                int offset = row * size;
                for (int column = 0; column < size; column++)
                {
                    dampingForce += dampingMatrix[offset + column] * velocities[column];
                }

                // Mass is floored at 1e-12 so that a zero entry does not divide by zero. For
                // example, external 10, damping 2, internal 3 and mass 5 give an acceleration of
                // 1.
                double mass = Math.Max(1e-12, masses[row]);
                accelerations[row] = (externalForces[row] - dampingForce - internalForces[row]) / mass;
            }
        }
        /// <summary>
        /// Derives yieldForce, resistance and their ratio for a layer at a fraction. For example,
        /// yield 100 with an effective ratio of 0.6 gives 60. Distance 20, a stiffness term of 15
        /// and lowerRatio 0.5 give resistance max(min(20, 15), 10) = 15 and a ratio of 0.25.
        /// </summary>
        private void ComputeLayerProperties(int layerIndex, double fraction, double scale, out double yieldForce, out double resistance, out double resistanceRatio, out double upperRatio, out double lowerRatio)
        {
            var layer = Layers[layerIndex];

            ComputeRatios(fraction, scale, out upperRatio, out lowerRatio);
            // GetUpperRatio sets the lowest ratio allowed, so a small fraction cannot drop
            // yieldForce below that level.
            double effectiveRatio = Math.Max(GetUpperRatio(), upperRatio);
            yieldForce = Math.Max(1e-9, layer.GetYield() * effectiveRatio);

            double baseResistance = Math.Min(layer.Distance(), GetLowerRatio() * Math.Max(0d, layer.GetStiffness()));
            resistance = Math.Max(1e-9, Math.Max(baseResistance, layer.Distance() * lowerRatio));
            resistanceRatio = Math.Max(1e-15, resistance / yieldForce);
        }
        /// <summary>
        /// Builds Coefficients from the three properties and delegates to ComputeSurfaceValue.
        /// EvaluateSummary and EvaluateFactor below follow the same pattern.
        /// </summary>
        private static double EvaluateValue(double value, int index, BlockItem state, double yieldForce, double resistance, double resistanceRatio, AnalysisResult4 model)
        {
            Coefficients coefficients = Coefficients.A(yieldForce, resistance, resistanceRatio);
            return ComputeSurfaceValue(value, index, state, in coefficients, model);
        }
        private static Evaluation EvaluateSummary(double value, int index, BlockItem state, double yieldForce, double resistance, double resistanceRatio, AnalysisResult4 model)
        {
            Coefficients coefficients = Coefficients.A(yieldForce, resistance, resistanceRatio);
            return EvaluateHysteresis(value, index, state, in coefficients, model);
        }
        private static double EvaluateFactor(double value, double yieldForce, double resistance, double resistanceRatio, AnalysisResult4 model)
        {
            Coefficients coefficients = Coefficients.A(yieldForce, resistance, resistanceRatio);
            return ComputeTargetStrain(value, in coefficients, model);
        }
        /// <summary>
        /// Rebuilds the sounding combo with one item per layer and reselects an item. It first
        /// tries the previously selected layer number, then the number in
        /// summary.Settings.RunCount, then the first item. Does nothing when the combo is null.
        /// </summary>
        private void RefreshSoundingList()
        {
            if (PrintSheetTypeCombo == null)
            {
                return;
            }

            int previousNumber = (PrintSheetTypeCombo.SelectedItem as LayerRecord)?.Index ?? -1;
            var summary = aQ();

            // Marks the result grid as stale so that OnTabSelected rebuilds it the next time the
            // final tab is shown.
            autoRefresh = true;
            // BeginUpdate and EndUpdate are paired through finally, so redrawing resumes even if
            // filling the list throws.
            PrintSheetTypeCombo.BeginUpdate();
            try
            {
                PrintSheetTypeCombo.Items.Clear();
                for (int i = 0; i < Layers.Count; i++)
                {
                    SoilLayer3 layer = Layers[i];
                    PrintSheetTypeCombo.Items.Add(new LayerRecord
                    {
                        Index = layer.GetLayerNumber(),
                        Count = i + 1,
                        Depth = layer.GetTopDepth(),
                        Thickness = layer.GetBottomDepth(),
                        Density = layer.GetMidpoint()
                    });
                }

                int selectedIndex = -1;
                if (previousNumber >= 0)
                {
                    for (int i = 0; i < PrintSheetTypeCombo.Items.Count; i++)
                    {
                        LayerRecord item = PrintSheetTypeCombo.Items[i] as LayerRecord;
                        if (item != null && item.Index == previousNumber)
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                }

                if (selectedIndex < 0)
                {
                    if (summary?.Settings != null && summary.Settings.RunCount >= 0)
                    {
                        int targetNumber = summary.Settings.RunCount;
                        for (int i = 0; i < PrintSheetTypeCombo.Items.Count; i++)
                        {
                            LayerRecord item = PrintSheetTypeCombo.Items[i] as LayerRecord;
                            if (item != null && item.Index == targetNumber)
                            {
                                selectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                if (selectedIndex < 0 && PrintSheetTypeCombo.Items.Count > 0)
                {
                    selectedIndex = 0;
                }

                if (selectedIndex >= 0)
                {
                    PrintSheetTypeCombo.SelectedIndex = selectedIndex;
                }
            }
            finally
            {
                PrintSheetTypeCombo.EndUpdate();
            }

            UpdateInfoLabel();
        }
        /// <summary>
        /// Returns the layer whose number matches the selected item; this can be null if no layer
        /// has that number. With no selection, it looks up a sample by a value rounded to six
        /// decimals from the summary, and otherwise returns the first layer, or null when there are
        /// none.
        /// </summary>
        private SoilLayer3 GetSelectedSounding()
        {
            if (PrintSheetTypeCombo.SelectedItem is LayerRecord selected)
            {
                int number = selected.Index;
                return Layers.FirstOrDefault(layer => layer.GetLayerNumber() == number);
            }

            var summary = aQ();
            if (summary != null)
            {
                double value = RoundSixDecimals(A(summary));
                return FindSampleAt(value);
            }

            return Layers.FirstOrDefault();
        }
        private bool IsSecondModeSelected()
        {
            return PrintSheetModeCombo.SelectedIndex == 1;
        }
        /// <summary>
        /// Clears the cached bounds and marks the grid stale, rebuilding it at once if the final
        /// tab is open. Unlike a sounding change, it clears all six zone panels.
        /// </summary>
        private void OnModeChanged2(object sender, EventArgs e)
        {
            CachedBounds = null;
            autoRefresh = true;
            UpdateInfoLabel();
            if (PrintSheetSubTabs.SelectedTab == PrintSheetFinalTab)
            {
                RefreshResultGrid();
            }

            ClearPanelImage(PrintSheetZone01Panel);
            ClearPanelImage(PrintSheetZone02Panel);
            ClearPanelImage(PrintSheetZone03Panel);
            ClearPanelImage(PrintSheetZone04Panel);
            ClearPanelImage(PrintSheetZone05Panel);
            ClearPanelImage(PrintSheetZone06Panel);
        }
        /// <summary>
        /// Same reset as a mode change, but only the first three zone panels are cleared.
        /// </summary>
        private void OnSoundingChanged(object sender, EventArgs e)
        {
            CachedBounds = null;
            autoRefresh = true;
            UpdateInfoLabel();
            if (PrintSheetSubTabs.SelectedTab == PrintSheetFinalTab)
            {
                RefreshResultGrid();
            }

            ClearPanelImage(PrintSheetZone01Panel);
            ClearPanelImage(PrintSheetZone02Panel);
            ClearPanelImage(PrintSheetZone03Panel);
        }
        private void OnTabSelected(object sender, EventArgs e)
        {
            if (PrintSheetSubTabs.SelectedTab == PrintSheetFinalTab && autoRefresh)
            {
                RefreshResultGrid();
            }
        }
        /// <summary>
        /// Shows the selected layer's number, depth range, midpoint and mode, or a translated
        /// message when no layer is found. The velocity part is added only when a summary exists
        /// and the layer's position in Layers is within summary.Velocities.
        /// </summary>
        private void UpdateInfoLabel()
        {
            SoilLayer3 layer = GetSelectedSounding();
            var summary = aQ();
            if (layer == null)
            {
                PrintSheetCommentLabel.Text = Lang.Translate(Resources.Messages.mp());
                return;
            }

            string modeText = IsSecondModeSelected() ? Resources.Messages.Bly() : Resources.Messages.BlY();
            string velocityText = string.Empty;
            if (summary != null)
            {
                // The position is found by layer number, so it is assumed to match the order of
                // summary.Velocities.
                int index = Layers.FindIndex(item => item.GetLayerNumber() == layer.GetLayerNumber());
                if (index >= 0 && index < summary.Velocities.Count)
                {
                    velocityText = Resources.Messages.BUc() + summary.Velocities[index].ToString(Resources.Messages.eN(), b()) + Resources.Messages.eZ();
                }
            }

            PrintSheetCommentLabel.Text =
                Lang.Translate(
                    $"{Resources.Messages.BpW()}{layer.GetLayerNumber()}{Resources.Messages.BUD()}{layer.GetTopDepth().ToString(Resources.Messages.es(), b())}{Resources.Messages.BGg()}{layer.GetBottomDepth().ToString(Resources.Messages.es(), b())}{Resources.Messages.BUd()}{layer.GetMidpoint().ToString(Resources.Messages.es(), b())}{Resources.Messages.BUE()}{modeText}{velocityText}");
        }
    }
}
