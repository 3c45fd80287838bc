/*
 * Runs a target-spectrum match on a seismic record and draws the spectrum and time-history panels
 * of the main form. BuildAnalysisResult feeds one record's offsets and the target spectrum into
 * SpectrumMatcher.MatchSpectrum. It wraps the returned coefficients in a new SeismicRecord and
 * compares input and output spectra on a common period grid. It then packs the matcher's figures,
 * the criteria check and a one-line note into an AnalysisResult2. The paint handlers pass either
 * checked records or the processed records stored in records2 to two static drawing routines that
 * scale and decimate the data before drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dialogs;
using static System.Drawing.Color;
using static System.Drawing.Drawing2D.SmoothingMode;
using static System.Math;

namespace GarbeRia
{
    public partial class MainForm : global::System.Windows.Forms.Form
    {
        /// <summary>
        /// The guard checks selected, but the matcher is fed orientation's offsets and depth, and
        /// the new record's depth comes from orientation. Name, code, remark and colour come from
        /// selected. The match runs with a default token, so it cannot be cancelled from here.
        /// </summary>
        private static AnalysisResult2 BuildAnalysisResult(SeismicRecord selected, SeismicRecord orientation, TargetSpectrumDefinition spectrum, double xScale, double yScale, AnalysisInput2 opt)
        {
            var pipe = new CalculationContext { SpectrumSource = spectrum, ProfileSettings = opt };
            // Fewer than two offsets or a non-positive depth throws before any optimisation work
            // is done.
            if (selected.Offsets.Count < 2 || selected.Depth <= 0) throw new InvalidOperationException(Resources.Messages.co());

            var settings = new OptimizerSettings
            {
                BaseIndex = opt.Rounds,
                InitialStep = opt.Alpha,
                MaxStep = opt.Beta,
                MinStep = opt.Gamma,
                DegenerateLimit = opt.Steps,
                ConvergenceTolerance = opt.Epsilon,
                PopulationSize = opt.Horizon,
                BatchSize = opt.Lag,
                Weight = opt.Bias,
                MaxEvaluations = opt.MaxIterations,
                EnableLogging = opt.Smooth
            };
            var processed = SpectrumMatcher.MatchSpectrum(orientation.Offsets, orientation.Depth, t => pipe.EvaluateAt(t), xScale, yScale, pipe.SpectrumSource.DampingPercent, settings, pipe.SpectrumSource.Periods, default(CancellationToken));
            // IndexStep is set before the record is built because its Depth is read back from
            // pipe.IndexStep.
            pipe.IndexStep = orientation.Depth;

            var result = new SeismicRecord
            {
                Name = selected.Name,
                Code = selected.Code,
                Depth = pipe.IndexStep,
                Remark = selected.Remark,
                Samples = Enumerable.Range(0, processed.Coefficients.Length).Select(i => pipe.ScaleIndex(i)).ToList(),
                Offsets = processed.Coefficients.ToList(),
                Readings = processed.Coefficients.ToList(),
                HighlightColor = selected.HighlightColor
            };
            // RebuildSeries runs before the copies below, so Amplitudes and Residuals are read as
            // it leaves them. Offsets, Amplitudes and Residuals are then copied into fresh lists
            // rather than shared.
            RebuildSeries(result);
            // A Rounds value of exactly 1 picks one method label; any other value picks the
            // alternative.
            string methodLabel = opt.Rounds == 1 ? Resources.Messages.Bfw() : Resources.Messages.BfW();
            result.Name = selected.Name + Resources.Messages.BfX() + methodLabel + Resources.Messages.Bfx();
            result.HighlightColor = selected.HighlightColor;
            result.Readings = new List<double>(result.Offsets);
            result.ArrivalTimes = new List<double>(result.Amplitudes);
            result.Velocities = new List<double>(result.Residuals);

            bool converged = processed.Converged;
            List<double> periods = BuildPeriodGrid(pipe.SpectrumSource);
            List<double> inputSpectrum = ComputeRecordSpectrum(selected, periods, pipe.SpectrumSource.DampingPercent);
            List<double> targetValues = periods.Select(t => pipe.EvaluateSpectrumValue(t)).ToList();
            List<double> scaledTargets = targetValues.Select(v => pipe.ScaleByProfile(v)).ToList();
            // Both spectra use the same period grid and damping as the target values, so the three
            // lists line up index by index for the comparison chart.
            List<double> outputSpectrum = ComputeRecordSpectrum(result, periods, pipe.SpectrumSource.DampingPercent);
            // The criteria use the new record's ArrivalTimes and Velocities, filled just above
            // from Amplitudes and Residuals.
            var status = ComputeCriteria(selected, result, converged);

            var output = new AnalysisResult2
            {
                First = selected,
                Second = result,
                Alpha = 1d,
                Beta = 1d,
                Gamma = xScale,
                Delta = yScale,
                Samples = periods,
                Depths = inputSpectrum,
                Frequencies = targetValues,
                Amplitudes = outputSpectrum,
                Density = processed.Slack,
                Stiffness = processed.Budget,
                Period = processed.Penalty,
                Frequency = processed.Gap,
                Limit = processed.UpperBound,
                MethodLabel = opt.Rounds == 1 ? Resources.Messages.apV() : Resources.Messages.apU(),
                SampleCount = processed.VariableCount,
                IsEnabled = converged,
                Scale = processed.Objective,
                Gain = opt.Alpha,
                Cutoff = opt.Beta,
                MinStep = opt.Gamma,
                DegenerateLimit = opt.Steps,
                ConvergenceTolerance = opt.Epsilon,
                PopulationSize = opt.Horizon,
                BatchSize = opt.Lag,
                Weight = opt.Bias,
                MaxEvaluations = opt.MaxIterations,
                EnableLogging = opt.Smooth,
                Clamp = opt.Clamp,
                Costs = processed.Costs,
                ScaledCosts = processed.Costs.Select(v => pipe.EvaluateSpectrumSample(v)).ToList(),
                Bounds = processed.Bounds,
                Label = processed.Label,
                Target = processed.Target,
                ScaledTargets = scaledTargets,
                Status = status.Status,
                ActualPga = status.ActualPga,
                ActualPgv = status.ActualPgv,
                PgaError = status.PgaError,
                PgvError = status.PgvError
            };

            // The list only ever holds one entry, so the join below returns that single line
            // unchanged.
            var notes = new List<string>();
            // With smoothing off a fixed text is used. With it on, the matcher's Target value is
            // formatted into the text.
            string smoothing = !opt.Smooth
                ? Resources.Messages.zw()
                : Resources.Messages.BGD() + processed.Target.ToString(Resources.Messages.cD()) + Resources.Messages.Bcl();
            notes.Add(methodLabel
                + Resources.Messages.BfY() + xScale.ToString(Resources.Messages.Cw())
                + Resources.Messages.Es() + yScale.ToString(Resources.Messages.Cw())
                + Resources.Messages.Bfy() + opt.Alpha.ToString(Resources.Messages.Cw())
                + Resources.Messages.BfZ() + opt.Beta.ToString(Resources.Messages.Cw())
                + Resources.Messages.Bfz() + opt.Gamma.ToString(Resources.Messages.Cw())
                + Resources.Messages.BGA() + opt.Steps
                + Resources.Messages.BGa() + opt.Epsilon.ToString(Resources.Messages.aO())
                + Resources.Messages.BGB() + processed.Iterations
                + Resources.Messages.BGb() + opt.Horizon
                + Resources.Messages.BGC() + opt.Bias.ToString(Resources.Messages.Cw())
                + Resources.Messages.BGc() + smoothing
                + Resources.Messages.BGd() + processed.VariableCount
                + Resources.Messages.BfY() + SpectrumMatcher.FormatPair(converged, processed.UpperBound, processed.Gap, CultureInfo.InvariantCulture)
                + Resources.Messages.BfY() + processed.Label);
            output.Notes = string.Join(Environment.NewLine, notes);
            return output;
        }

        /// <summary>
        /// Rebuilds the convergence text from the fields BuildAnalysisResult stored: IsEnabled
        /// holds the converged flag, Limit the upper bound and Frequency the gap.
        /// </summary>
        private static string FormatSummary(AnalysisResult2 r)
        {
            return SpectrumMatcher.FormatPair(r.IsEnabled, r.Limit, r.Frequency, GetNumberFormat());
        }

        /// <summary>
        /// Measures how far each series ends from zero, as a percentage of its own peak magnitude,
        /// after scaling both by 100. Example: ArrivalTimes ending at 0.02 with peak |4| gives 2
        /// against 400, an error of 0.5 %, which passes the 1 % limit. Empty series give 0 and 0 %,
        /// so they pass. The success status also needs newmarkSuccess.
        /// </summary>
        private static (string Status, double ActualPga, double ActualPgv, double PgaError, double PgvError) ComputeCriteria(SeismicRecord input, SeismicRecord output, bool newmarkSuccess)
        {
            double targetPga = output.ArrivalTimes.Count > 0 ? output.ArrivalTimes[output.ArrivalTimes.Count - 1] * 100d : 0.0;
            double targetPgv = output.Velocities.Count > 0 ? output.Velocities[output.Velocities.Count - 1] * 100d : 0.0;
            double maxTargetHistoryPga = output.ArrivalTimes.Select(Abs).DefaultIfEmpty(0.0).Max() * 100;
            double maxTargetHistoryPgv = output.Velocities.Select(Abs).DefaultIfEmpty(0.0).Max() * 100;
            // The 1e-9 floor avoids dividing by a zero peak; a flat series reports 0 % error.
            double pgaErrorPercent = maxTargetHistoryPga > 1e-9 ? Abs(targetPga) / maxTargetHistoryPga * 100.0 : 0.0;
            double pgvErrorPercent = maxTargetHistoryPgv > 1e-9 ? Abs(targetPgv) / maxTargetHistoryPgv * 100.0 : 0.0;
            bool converged = pgaErrorPercent <= 1.0 && pgvErrorPercent <= 1.0;
            return ((newmarkSuccess && converged) ? Resources.Messages.BGE() : Resources.Messages.axg(), targetPga, targetPgv, pgaErrorPercent, pgvErrorPercent);
        }

        private void OnSpectrumPanelPaint(object sender, global::System.Windows.Forms.PaintEventArgs e) { DrawSpectrum(e.Graphics, ScaleInfoPanel.ClientRectangle, targetSpectrum); }
        /// <summary>
        /// With nothing checked, the pending record is drawn so the panel is not left empty; if
        /// that is null too, the placeholder text is shown.
        /// </summary>
        private void OnHistoryPanelPaint(object sender, global::System.Windows.Forms.PaintEventArgs e) { var selected = ReportSectionList.CheckedItems.Cast<SeismicRecord>().ToList(); if (selected.Count == 0 && PendingMode != null) selected.Add(PendingMode); DrawTimeHistories(e.Graphics, ScaleLegendPanel.ClientRectangle, selected, Resources.Messages.aAP()); }
        /// <summary>
        /// Draws the processed record (Second) of every stored analysis result.
        /// </summary>
        private void OnSummaryPanelPaint(object sender, global::System.Windows.Forms.PaintEventArgs e) { var selected = records2.Select(r => r.Second).ToList(); DrawTimeHistories(e.Graphics, ScaleNotePanel.ClientRectangle, selected, Resources.Messages.aWf()); }

        private static void DrawSpectrum(Graphics g, global::System.Drawing.Rectangle r, TargetSpectrumDefinition spectrum)
        {
            g.Clear(White); g.SmoothingMode = AntiAlias;
            // The plot area leaves 48 px on the left and 10 px at the top for axis labels and is
            // never narrower or shorter than 20 px.
            var a = new global::System.Drawing.Rectangle(r.Left + 48, r.Top + 10, Max(20, r.Width - 58), Max(20, r.Height - 48));
            using var p = new Pen(Navy, 1.8f);
            using var f = new Font(Resources.Messages.k(), 6.8f);
            // The count check guarantees every period has a matching acceleration, which the
            // indexed lookup below depends on.
            if (spectrum == null || spectrum.Periods.Count < 2 || spectrum.SpectralAccelerations.Count != spectrum.Periods.Count)
            {
                // A placeholder grid of 0–4 by 0–1 is drawn with a message instead of a curve.
                DrawChart(g, a, Resources.Messages.BGe(), Resources.Messages.BGF(), 0, 4, 0, 1, 4, 4, 6.5f, 1);
                g.DrawString(Lang.Translate(Resources.Messages.yG()), f, global::System.Drawing.Brushes.DimGray, a.Left + 8, a.Top + 8);
                return;
            }
            double mx = 4;
            // The y range uses only periods up to 4 s; the tiny tolerance keeps a period of
            // exactly 4 inside despite rounding. The peak gets 8 % headroom and a floor of 0.01: a
            // peak Sa of 1.25 gives a top of 1.35.
            double my = Max(0.01, spectrum.Periods.Select((t, i) => new { Period = t, Sa = spectrum.SpectralAccelerations[i] }).Where(x => x.Period <= 4.000000000001).Select(x => x.Sa).DefaultIfEmpty(0.01).Max() * 1.08);
            DrawChart(g, a, Resources.Messages.BGe(), Resources.Messages.BGF(), 0, mx, 0, my, 4, 4, 6.5f, 1);
            var pts = new List<PointF>();
            for (int i = 0; i < spectrum.Periods.Count; i++)
            {
                // Points beyond the fixed 4 s axis are dropped rather than clipped.
                if (spectrum.Periods[i] > 4.000000000001) continue;
                float x = (float)(a.Left + spectrum.Periods[i] / mx * a.Width);
                float y = (float)(a.Bottom - spectrum.SpectralAccelerations[i] / my * a.Height);
                pts.Add(new PointF(x, y));
            }
            if (pts.Count >= 2) g.DrawLines(p, pts.ToArray());
            g.DrawString(Lang.Translate(Resources.Messages.BGf()), f, global::System.Drawing.Brushes.Navy, a.Left + 4, a.Top + 2);
        }

        private static void DrawTimeHistories(Graphics g, global::System.Drawing.Rectangle r, IReadOnlyList<SeismicRecord> records, string t)
        {
            g.Clear(White); g.SmoothingMode = AntiAlias;
            // A wider left margin (76 px) and bottom margin than the spectrum chart leave room for
            // the time and amplitude labels.
            var a = new global::System.Drawing.Rectangle(r.Left + 76, r.Top + 18, Max(20, r.Width - 96), Max(20, r.Height - 66)); using var f = new Font(Resources.Messages.k(), 8);
            if (records.Count == 0) { DrawChart(g, a, Resources.Messages.arn(), Resources.Messages.axS(), 0, 1, -1, 1, 7, 7, 7.5f, double.NaN); g.DrawString(Lang.Translate(t), f, global::System.Drawing.Brushes.DimGray, a.Left + 12, a.Top + 12); return; }
            // The x range ends at the largest final sample value and the y range is the largest
            // |reading| / 9.807 plus 8 % headroom, drawn symmetric about cy. Non-positive maxima
            // fall back to 1 so the scaling never divides by zero.
            double mx = records.Where(x => x.Samples.Count > 0).Select(x => x.Samples.Last()).DefaultIfEmpty(1).Max(); double my = records.SelectMany(x => x.Readings).Select(v => Abs(v) / 9.807).DefaultIfEmpty(1).Max(); if (mx <= 0) mx = 1; if (my <= 0) my = 1; my *= 1.08; DrawChart(g, a, Resources.Messages.arn(), Resources.Messages.axS(), 0, mx, -my, my, 7, 7, 7.5f, double.NaN); float cy = a.Top + a.Height / 2F;
            foreach (var r2 in records)
            {
                // Only the common prefix of samples and readings is drawn, and records with fewer
                // than two points are skipped.
                int n = Min(r2.Samples.Count, r2.Readings.Count);
                if (n >= 2)
                {
                    // Decimates to roughly max(500, 2 × width) points. Example: 20000 points on a
                    // 400 px area gives max(500, 800) = 800 and a step of 25.
                    int step = Max(1, n / Max(500, a.Width * 2));
                    var pts = new List<PointF>(n / step + 2);
                    for (int i = 0; i < n; i += step)
                    {
                        float x = (float)(a.Left + r2.Samples[i] / mx * a.Width);
                        float y = (float)(cy - r2.Readings[i] / 9.807 / my * (a.Height / 2.0));
                        pts.Add(new PointF(x, y));
                    }
                    // If the stride skips the final index, it is added so the curve reaches the
                    // record's end. With n = 20000 and step 25, index 19999 leaves remainder 24,
                    // so it is added.
                    if ((n - 1) % step != 0)
                    {
                        int last = n - 1;
                        pts.Add(new PointF((float)(a.Left + r2.Samples[last] / mx * a.Width), (float)(cy - r2.Readings[last] / 9.807 / my * (a.Height / 2.0))));
                    }
                    // Each record is drawn in its own highlight colour with a fresh pen that is
                    // disposed after the record is drawn.
                    using var p = new Pen(r2.HighlightColor, 1.2f);
                    if (pts.Count >= 2) g.DrawLines(p, pts.ToArray());
                }
            }
        }
    }
}
